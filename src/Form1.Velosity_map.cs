/*
 * Processes every event description found in the events folder. For each event it reads the flare
 * times, the Dst-minimum time and the scintillation start date, then gathers source names from
 * categorized picture folders. For each source it precesses the catalogue coordinates, derives the
 * Moscow time of culmination, the elongation and velocities, and sorts the source as outrunning
 * (it culminates before the Dst minimum) or lagging. Outrunning sources also get a power spectrum,
 * a signal dump and a picture. Per-event tables and summaries go under a per-event output folder.
 * A failure on an event's inputs stops the run, while a failure on one source only skips that
 * source; the log is always written at the end.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1 : Form
    { 
        /// <summary>
        /// there_are_problems turns true on any logged issue, including warnings that do not stop
        /// processing. The caller gets no other result: everything else goes to files on disk.
        /// </summary>
        private void Velosity_map(out bool there_are_problems)
        {
            // Accumulates, across all events, a header, then per event a date line and the names
            // of sources whose right ascension exceeds the fixed reference. It is written to
            // changes.txt only when the run finishes without a stop and at least one outrunning
            // source was found.
            List<string> changes = new List<string>();
            changes.Add("После исправления кода результаты отличаются для:");
            changes.Add("");
            there_are_problems = false;
            // Every problem message from every stage lands here and is flushed to log.txt after
            // the loop, whether or not processing was stopped.
            List<string> log = new List<string>();

            bool ok;
            string log_string;

            // Selects the beam-declination reader by data type. Its ok and log_string results are
            // overwritten by the next read before anyone checks them.
            if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16) BSA_parameters.Reading_of_beam_declinations_BSA2(out ok, out log_string);
            else BSA_parameters.Reading_of_beam_declinations_BSA3(out ok, out log_string);

            // Collects "event date source" entries for outrunning sources across all events; the
            // final random sample is drawn from this list.
            List<string> sources_for_prove = new List<string>();
            // The events folder is resolved against the current working directory, not the
            // executable location. Launching from elsewhere makes it look missing.
            DirectoryInfo events_directory = new DirectoryInfo(Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "События");
            if (!events_directory.Exists)
            {
                there_are_problems = true;
                log.Add("Не надена папка 'События'");
            }
            else
            {
                // Events are processed in the order the file system returns them. A break anywhere
                // below abandons the remaining events.
                FileInfo[] fi = events_directory.GetFiles();
                bool event_was_finded = false;
                bool processing_was_stopped = false;
                StreamWriter sw3;
                foreach (FileInfo F in fi)
                {
                    char[] separators2 = { ' ' };
                    // Only the file name is tested. Its first space-separated word must be the
                    // event keyword, otherwise the file is skipped silently.
                    string[] fname = F.Name.Split(separators2, StringSplitOptions.RemoveEmptyEntries);
                    if (fname[0] != "Событие") continue;

                    // The event number is the first run of one or two digits in the second word of
                    // the file name. It becomes part of the velocity output path.
                    Regex myreg = new Regex(@"\d{1,2}");
                    string event_number = myreg.Match(fname[1]).ToString();

                    event_was_finded = true;

                    string[] full_text_of_file;

                    // A file that cannot be read stops the whole run, not just this event.
                    Servis.Reading_of_files(F.FullName, out full_text_of_file, out ok, out log_string);
                    if (!ok)
                    {
                        there_are_problems = true;
                        log.Add("Файл " + F.Name + " не был считан по следующей причине:");
                        log.Add(log_string);
                        processing_was_stopped = true;
                        break;
                    }
                    string month_name = "";
                    List<string> fluer_reports = new List<string>();

                    // Both dates start as the default DateTime, whose year is 1. The checks below
                    // rely on that year to detect a missing line.
                    DateTime begin_date = new DateTime();
                    DateTime min_Dst_date = new DateTime();

                    // Each line is keyed by its first word. Lines that are empty or malformed
                    // throw inside the try and are skipped by the empty catch, so a bad line looks
                    // the same as an absent one.
                    foreach (string st in full_text_of_file)
                    {
                        // The colon is a separator, so a line such as "Dst: 06 08 11 04" splits
                        // into Dst, day, month, year, hour.
                        char[] separators = { ' ', '\t', ':' };
                        string[] words = st.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        try
                        {
                            int year = 0;
                            if (words[0] == "month_name")
                                month_name = words[1];
                            if (words[0] == "Scintillation")
                            {
                                // Dates are day, month, year. A two-digit year gets 2000 added, so
                                // "Scintillation 05 08 11" becomes 5 August 2011.
                                year = Int32.Parse(words[3]);
                                if (year < 2000)
                                    year += 2000;

                                begin_date = new DateTime(year, Int32.Parse(words[2]), Int32.Parse(words[1]));
                            }
                            if (words[0] == "Fluer")
                                fluer_reports.Add(st);
                            if (words[0] == "Dst")
                            {
                                year = Int32.Parse(words[3]);
                                if (year < 2000)
                                    year += 2000;

                                // The Dst minimum keeps an hour, taken from the fifth word;
                                // minutes and seconds are zero.
                                min_Dst_date = new DateTime(year, Int32.Parse(words[2]), Int32.Parse(words[1]), Int32.Parse(words[4]), 0, 0);
                            }
                        }
                        catch
                        {
                        };
                    }
                    // Each later failed check overwrites the earlier message, so only the last
                    // missing item is logged, but any of them stops the run.
                    log_string = "";
                    if (month_name == "")
                        log_string = "Не прочитано имя месяца";
                    if (begin_date.Year == 1)
                        log_string = "Не прочитана дата всплеска мерцаний";
                    if (fluer_reports.Count == 0)
                        log_string = "Не найдена информация о вспышках";
                    if (min_Dst_date.Year == 1)
                        log_string = "Не прочитана дата падения Dst";
                    if (log_string != "")
                    {
                        there_are_problems = true;
                        log.Add("При чтении события " + F.Name + " произошла ошибка: ");
                        log.Add(log_string);
                        processing_was_stopped = true;
                        break;
                    }

                    // The observation root is chosen by the start year: 2012 gets its own root,
                    // and every other year falls back to the first one.
                    string pref = @"E:\2011_new" + Path.DirectorySeparatorChar;
                    if (begin_date.Year == 2012) pref = @"E:\2012" + Path.DirectorySeparatorChar;

                    // Each "Fluer" line builds one Fluer. The break leaves only this for loop, so
                    // processing_was_stopped is tested right after to leave the event loop as
                    // well.
                    Fluer[] fluers = new Fluer[fluer_reports.Count];
                    for (int i = 0; i < fluers.Length; i++)
                    {
                        fluers[i] = new Fluer(fluer_reports[i], out ok);
                        if (!ok)
                        {
                            log.Add("При чтении события " + F.Name + " произошла ошибка: ");
                            log.Add("Не удалось сформировать вспышку по строке " + fluer_reports[i]);
                            there_are_problems = true;
                            processing_was_stopped = true;
                            break;
                        };
                    }
                    if (processing_was_stopped)
                        break;
                    // The Dst minimum is read in UT and shifted by four hours to the msk time that
                    // the flare times and culmination moments use. All lead times are differences
                    // against this value.
                    DateTime min_Dst_datetume_msk = min_Dst_date.AddHours(4);
                    DateTime date_for_dirrectory = begin_date.AddDays(-1);
                    // The folder name spans the previous day and the start day, for example
                    // "04-05" followed by month_name and the year for a start on the 5th. The same
                    // pattern is repeated in velosity_address and must stay in step with it.
                    string date_for_save_dirrectory = date_for_dirrectory.Day.ToString("d2") + "-" + begin_date.Day.ToString("d2") + month_name + @" " + begin_date.Year;
                    changes.Add("");
                    changes.Add(date_for_save_dirrectory + ":");
                    changes.Add("");

                    string source_pictures_address = @"C:\pictures_for_maps" + Path.DirectorySeparatorChar + date_for_save_dirrectory;
                    // All per-event outputs go below this path, which includes the event number.
                    // It is created only when a subfolder under it is created later.
                    string velosity_address = @"C:\velocities" + Path.DirectorySeparatorChar + "№" + event_number + Path.DirectorySeparatorChar + date_for_dirrectory.Day.ToString("d2") + "-" + begin_date.Day.ToString("d2") + month_name + @" " + begin_date.Year.ToString();
                    // A sidereal reference of 8 h 0 m 0 s. The code converts it to Moscow solar
                    // time and measures each source's right ascension from it.
                    const double lon = 8;
                    const double lon_min = 0;
                    const double lon_s = 0;
                    //--------------------------------------------------чтение и обработка данных по источникам -----------------------------------------------------------------//
                    string sources_file_address = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "sources 2011-2012" + Path.DirectorySeparatorChar + "sources_" + begin_date.Month.ToString("d2") + "_" + begin_date.Year + ".txt";
                    string[] all_sources_of_current_data;
                    Servis.Reading_of_files(sources_file_address, out all_sources_of_current_data, out ok, out log_string);
                    if (!ok)
                    {
                        there_are_problems = true;
                        log.Add("При чтении файла sources.txt произошла ошибка:");
                        log.Add(log_string);
                        processing_was_stopped = true;
                        break;
                    }
                    //--------------------------------------------------Чтение Sun-файла и извлечение из него даты восхода и захода Солнца--------------------------//
                    double sun_r_t_day1_sec = 0;
                    double sun_s_t_day1_sec = 0;

                    double sun_r_t_day2_sec = 0;
                    double sun_s_t_day2_sec = 0;

                    string sunset_sunrise_of_current_data_file_address = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "Sun 2011-2012" + Path.DirectorySeparatorChar + "Sun_" + begin_date.Month.ToString("d2") + "_" + begin_date.Year + ".txt";
                    string[] sunset_sunrise_of_all_data;
                    Servis.Reading_of_files(sunset_sunrise_of_current_data_file_address, out sunset_sunrise_of_all_data, out ok, out log_string);
                    if (!ok)
                    {
                        there_are_problems = true;
                        log.Add("При чтении файла Sun.txt произошла ошибка:");
                        log.Add(log_string);
                        processing_was_stopped = true;
                        break;
                    }
                    bool sunset_and_sunrise_on_first_day_are_finded = false;
                    bool sunset_and_sunrise_on_second_day_are_finded = false;

                    // ok is reused as a flag: it becomes true once any line parses as a date. This
                    // separates "file has no dates" from "the wanted date is absent".
                    ok = false;
                    foreach (string st in sunset_sunrise_of_all_data)
                    {
                        char[] separators = { ' ', '\t' };
                        string[] words = st.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        try
                        {
                            // Lines are day, month, year, then sunrise h m s and sunset h m s. A
                            // DateTime built from a two-digit year gets 2000 years added, so year
                            // 11 becomes 2011.
                            DateTime date = new DateTime(Int32.Parse(words[2]), Int32.Parse(words[1]), Int32.Parse(words[0]));
                            ok = true;
                            if (date.Year < 2000)
                                date = date.AddYears(2000);

                            if (date == begin_date)
                            {
                                // Times are folded into seconds: sunrise 6 12 30 gives 6*3600 +
                                // 12*60 + 30 = 22350.
                                sun_r_t_day1_sec = Double.Parse(words[3]) * 3600 + Double.Parse(words[4]) * 60 + Double.Parse(words[5]);
                                sun_s_t_day1_sec = Double.Parse(words[6]) * 3600 + Double.Parse(words[7]) * 60 + Double.Parse(words[8]);
                                sunset_and_sunrise_on_first_day_are_finded = true;
                            }
                            if (date == begin_date.AddDays(1))
                            {
                                sun_r_t_day2_sec = Double.Parse(words[3]) * 3600 + Double.Parse(words[4]) * 60 + Double.Parse(words[5]);
                                sun_s_t_day2_sec = Double.Parse(words[6]) * 3600 + Double.Parse(words[7]) * 60 + Double.Parse(words[8]);
                                sunset_and_sunrise_on_second_day_are_finded = true;
                            }
                            // Scanning stops as soon as both days are found. Later duplicate lines
                            // for the same date are never seen.
                            if (sunset_and_sunrise_on_first_day_are_finded && sunset_and_sunrise_on_second_day_are_finded)
                                break;
                        }
                        catch
                        {
                        };
                    }
                    // The three checks stop the run in order: no dates at all, start day missing,
                    // next day missing.
                    if (!ok)
                    {
                        there_are_problems = true;
                        log.Add("Из файла Sun.txt не считано ни одной даты");
                        processing_was_stopped = true;
                        break;
                    }
                    if (!sunset_and_sunrise_on_first_day_are_finded)
                    {
                        there_are_problems = true;
                        log.Add("Дата " + begin_date.ToString() + "в файле Sun не найдена, или при чтении произошла ошибка");
                        processing_was_stopped = true;
                        break;
                    }
                    if (!sunset_and_sunrise_on_second_day_are_finded)
                    {
                        there_are_problems = true;
                        log.Add("Дата " + begin_date.AddDays(1).ToString() + "в файле Sun не найдена, или при чтении произошла ошибка");
                        processing_was_stopped = true;
                        break;
                    }
                    //---------------------------- Чтение информации об изменениях индексов мерцаий --------------------------------------------------------------------------------//
                    string changes_of_CSI_file_address = @"C:\Source_pictures2" + Path.DirectorySeparatorChar + month_name + " " + begin_date.Year.ToString() + Path.DirectorySeparatorChar + "Исходные данные для человека (медианный фильтр 1.5 с)" + Path.DirectorySeparatorChar + "comfortable_" + begin_date.Day.ToString("d2") + " " + begin_date.Month.ToString("d2")
                        + " " + (begin_date.Year - 2000).ToString("d2") + ".txt";
                    string[] changes_of_scint_index_text;
                    Servis.Reading_of_files(changes_of_CSI_file_address, out changes_of_scint_index_text, out ok, out log_string);
                    if (!ok)
                    {
                        there_are_problems = true;
                        log.Add("Файл с изменениями индексов мерцаний не удалось считать по следующей причине:");
                        log.Add(log_string);
                        processing_was_stopped = true;
                        break;
                    }
                    //---------------------------- Чтение скважения лучей обсерватории--------------------------------------------------------------------------------//
                    string month_number = begin_date.Month.ToString("d2")[0].ToString() + "." + begin_date.Month.ToString("d2")[1].ToString();
                    // Day 05, August and 2011 give "surve050.811". The year part is year minus
                    // 2000 without padding.
                    string curve_file_address = "surve" + begin_date.Day.ToString("d2") + month_number + (begin_date.Year - 2000).ToString();
                    // Current_day loads the observation record from the path. Success is reported
                    // through Day_is_successfully_read and its Log_clone, not through ok.
                    Current_day current_day = new Current_day(pref + month_name + Path.DirectorySeparatorChar + curve_file_address);
                    // ok here still holds the result of the scintillation-index read above.
                    if (!ok)
                    {
                        there_are_problems = true;
                        log.Add("Склонения лучей не удалось считать по следующей причине:");
                        log.Add(log_string);
                        processing_was_stopped = true;
                        break;
                    }

                    if (!current_day.Day_is_successfully_read)
                    {
                        there_are_problems = true;
                        log.Add("Наблюдения за " + begin_date.ToLongDateString() + " не считаны по следующей причине:");
                        string[] Log = current_day.Log_clone;
                        foreach (string str in Log)
                            log.Add(str);
                        processing_was_stopped = true;
                        break;
                    }

                    current_day.real_beam_declinations = BSA_parameters.Ideal_beam_declinations_BSA2;
                    // Each candidate is a subfolder name plus the category it came from. Folders
                    // that do not exist are passed over without any message.
                    List<Source_characteristics> source_characteristics = new List<Source_characteristics>();
                    string name_of_SC_clas_direcory = "Явные";
                    DirectoryInfo SC_class_directory = new DirectoryInfo(source_pictures_address + Path.DirectorySeparatorChar + name_of_SC_clas_direcory);

                    DirectoryInfo[] di = null;
                    if (SC_class_directory.Exists)
                    {
                        di = SC_class_directory.GetDirectories();
                        foreach (DirectoryInfo ii in di)
                            source_characteristics.Add(new Source_characteristics(ii.Name, name_of_SC_clas_direcory));
                    }

                    name_of_SC_clas_direcory = "Из сомнительных в явные";
                    SC_class_directory = new DirectoryInfo(source_pictures_address + Path.DirectorySeparatorChar + name_of_SC_clas_direcory);
                    if (SC_class_directory.Exists)
                    {
                        di = SC_class_directory.GetDirectories();
                        foreach (DirectoryInfo ii in di)
                            source_characteristics.Add(new Source_characteristics(ii.Name, name_of_SC_clas_direcory));
                    }

                    name_of_SC_clas_direcory = "Из искаженных в явные";
                    SC_class_directory = new DirectoryInfo(source_pictures_address + Path.DirectorySeparatorChar + "Перерисованные искаженные" + Path.DirectorySeparatorChar + name_of_SC_clas_direcory);
                    if (SC_class_directory.Exists)
                    {
                        di = SC_class_directory.GetDirectories();
                        foreach (DirectoryInfo ii in di)
                            source_characteristics.Add(new Source_characteristics(ii.Name, name_of_SC_clas_direcory));
                    }

                    name_of_SC_clas_direcory = "Выделенные программой";

                    // Only program-selected sources from the "Истинно" subfolder are checked
                    // against names already collected, so they do not duplicate a manual pick. In
                    // the other categories, the same name can be added more than once.
                    SC_class_directory = new DirectoryInfo(source_pictures_address + Path.DirectorySeparatorChar + name_of_SC_clas_direcory + Path.DirectorySeparatorChar + "Истинно");
                    if (SC_class_directory.Exists)
                    {
                        di = SC_class_directory.GetDirectories();
                        foreach (DirectoryInfo ii in di)
                        {
                            bool was_finded = false;
                            for (int i = 0; i < source_characteristics.Count; i++)
                                if (source_characteristics[i].name == ii.Name)
                                {
                                    was_finded = true;
                                    break;
                                }

                            if (!was_finded)
                                source_characteristics.Add(new Source_characteristics(ii.Name, name_of_SC_clas_direcory));
                        }
                    }

                    // This category reuses the plain label, so its rows cannot be told apart from
                    // the first category in the output.
                    name_of_SC_clas_direcory = "Явные";
                    SC_class_directory = new DirectoryInfo(source_pictures_address + Path.DirectorySeparatorChar + "С короткими помехами -перерисованные" + Path.DirectorySeparatorChar + name_of_SC_clas_direcory);
                    if (SC_class_directory.Exists)
                    {
                        di = SC_class_directory.GetDirectories();
                        foreach (DirectoryInfo ii in di)
                            source_characteristics.Add(new Source_characteristics(ii.Name, name_of_SC_clas_direcory));
                    };

                    name_of_SC_clas_direcory = "Из сомнительных в явные";
                    SC_class_directory = new DirectoryInfo(source_pictures_address + Path.DirectorySeparatorChar + "С короткими помехами -перерисованные" + Path.DirectorySeparatorChar + name_of_SC_clas_direcory);
                    if (SC_class_directory.Exists)
                    {
                        di = SC_class_directory.GetDirectories();
                        foreach (DirectoryInfo ii in di)
                            source_characteristics.Add(new Source_characteristics(ii.Name, name_of_SC_clas_direcory));
                    };
                    //---------------- Добавление информации на шапку дирректории" ----------------------//
                    List<string> info_for_all_folder = new List<string>();
                    info_for_all_folder.Add("Дата начала наблюдений: " + begin_date.ToLongDateString());
                    info_for_all_folder.Add("Падение Dst: " + min_Dst_date.ToLongDateString() + " " + min_Dst_date.ToShortTimeString() + " UT");
                    info_for_all_folder.Add("Выделены вспышки: ");
                    string velosity_string_for_tab = "";
                    for (int i = 0; i < fluers.Length; i++)
                    {
                        // Flare-to-Dst velocity: the same distance value as one_astroeginiy times
                        // 1000, divided by travel time in seconds times 1000, which comes to
                        // 149600000 / t. A travel time of 2 days (172800 s) gives about 866,
                        // labelled km/s.
                        TimeSpan ts = min_Dst_datetume_msk.Subtract(fluers[i].Fluer_datetime_msk);
                        double t = ts.TotalSeconds;
                        double v = 149600000000.0 / (t * 1000);
                        fluers[i].average_velosity = v;
                        info_for_all_folder.Add(fluers[i].fluer_class + " " + fluers[i].Fluer_datetime_msk.ToLongDateString() + " " + fluers[i].Fluer_datetime_msk.ToShortTimeString() + " msk (время в пути " + ts.Days + " суток " + ts.Hours + " ч " + ts.Minutes + " м " + ts.Seconds + " c, средняя скорость " + Math.Round(v) + " км/с)");
                        // One extra header column per flare, in flare order, matching the
                        // per-flare velocity columns in each source row.
                        velosity_string_for_tab += "\tскорость по " + fluers[i].fluer_class;
                    }
                    info_for_all_folder.Add("");
                    List<double> all_elongation_of_outrunning_sources = new List<double>();
                    List<double> all_velosity_of_outrunning_sources = new List<double>();
                    List<double> all_elongation_less_80_grad_of_outrunning_sources = new List<double>();
                    List<TimeSpan> all_outrunning_time = new List<TimeSpan>();

                    List<string> choosed_sources_names = new List<string>();
                    List<string> outrunning_sources = new List<string>();
                    List<string> lagging_sources = new List<string>();
                    List<string> choosed_sources_string = new List<string>();
                    List<string> choosed_outrunning_sources_string = new List<string>();
                    List<string> choosed_lagging_sources_string = new List<string>();
                    List<string> choosed_csint_string = new List<string>();
                    List<string> for_proove_lagging = new List<string>();

                    // Each source is handled independently. Every failure before the
                    // outrunning/lagging split logs and continues with the next source, so one bad
                    // source never stops the event.
                    foreach (var ii in source_characteristics)
                    {
                        bool lagging = false;
                        string pref_for_source_pictures_address2 = velosity_address;

                        DateTime date_for_time = begin_date;
                        DateTime date_for_time2 = date_for_time.AddDays(1);
                        bool source_was_cutted_from_general_set_of_bands = true;
                        bool source_was_finded = false;

                        // ----------------------------- получение данных об источнике ---//
                        Source.Source_workpiece sw = new Source.Source_workpiece();
                        // Linear scan for the first line whose parsed name matches. Lines that
                        // fail to parse are skipped, and the raw matching line is kept for
                        // choosed_sources.txt.
                        foreach (string source_line in all_sources_of_current_data)
                        {
                            sw = new Source.Source_workpiece(source_line);
                            if (!sw.Workpiece_is_sucesfully_maked)
                                continue;
                            if (sw.Name == ii.name)
                            {
                                source_was_finded = true;
                                choosed_sources_string.Add(source_line);
                                break;
                            }
                        }
                        if (!source_was_finded)
                        {
                            there_are_problems = true;
                            log.Add("При обработке данных за " + begin_date.ToLongDateString() + " возникла проблема:");
                            log.Add("Источник " + ii.name + " не был найден в файле sources.txt");
                            log.Add("");
                            continue;
                        }
                        //----------- считывание с кат. каталога координат источника и приведение их к эпохе наблюдений -----------------//
                        double alpha1, delta1;
                        // Right ascension goes in as seconds of time and declination as
                        // arcseconds, precessed from 1950 to the observation year. The outputs
                        // alpha1 and delta1 feed every later step.
                        Astrometry.Precess(sw.A_h * 3600 + sw.A_m * 60 + sw.A_s, sw.D_degrees * 3600 + sw.D_min * 60 + sw.D_s, 1950, date_for_time.Year, out alpha1, out delta1, out ok, out log_string);
                        if (!ok)
                        {
                            there_are_problems = true;
                            log.Add("При вычислении координат источника " + sw.Name + " на " + date_for_time.Year + " г. произошла ошибка:");
                            log.Add(log_string);
                            log.Add("Произведен переход к следующему источнику");
                            log.Add("");
                            continue;
                        }
                        //----------- Определение моск. времени кульминации источника -------//
                        double hms, min, s;
                        bool two_value_is_posible;
                        double? hms1, min1, s1;
                        // Converts the sidereal reference on the start date into Moscow solar
                        // time. The result is the base moment to which each source's offset is
                        // added.
                        Astrometry.Moscow_Solar_Time_From_Star_Time(date_for_time, lon, lon_min, lon_s, out hms, out min, out s, out two_value_is_posible, out hms1, out min1, out s1, out ok, out log_string);
                        if (!ok)
                        {
                            there_are_problems = true;
                            log.Add("При попытке вычислить московское время в " + lon + " " + lon_min + " " + lon_s + " звездного времени " + date_for_time.Day + " " + date_for_time.Month + " " + date_for_time.Year + " произошла ошибка:");
                            log.Add(log_string);
                            log.Add("Произведен переход к следующему источнику");
                            log.Add("");
                            continue;
                        }
                        // Near a sidereal-day boundary two solar times may match. The first is
                        // used, and the second is only logged.
                        if (two_value_is_posible)
                        {
                            there_are_problems = true;
                            log.Add("При попытке вычислить московское время в " + lon + " " + lon_min + " " + lon_s + " звездного времени " + date_for_time.Day + " " + date_for_time.Month + " " + date_for_time.Year + " обнаружена неоднозначность, связанная с границей звездных суток");
                            log.Add("Основным считается значение " + hms + " " + min + " " + s);
                            log.Add("Добавочное значение " + hms1 + " " + min1 + " " + s1 + " игнорируется");
                            log.Add("");
                        }
                        //----------------------- вычисление прошлого заднего момента -----------------------------//
                        double sun_rights_sec = lon * 3600 + lon_min * 60 + lon_s;
                        double new_sec_rights = 0;
                        // Seconds of right ascension past the reference, wrapping through 86400.
                        // An alpha1 of 36000 gives 7200; an alpha1 of 3600 gives 86400 - 28800 +
                        // 3600 = 61200. When alpha1 equals 28800 exactly, the offset stays 0.
                        if (alpha1 > sun_rights_sec)
                        {
                            new_sec_rights = alpha1 - sun_rights_sec;
                            changes.Add(sw.Name);
                        };
                        if (alpha1 < sun_rights_sec)
                            new_sec_rights = 86400 - sun_rights_sec + alpha1;

                        // The sidereal offset is scaled by a fixed factor before it is added as
                        // solar seconds.
                        double new_sec_rights_fix = new_sec_rights / 1.0027379;

                        // date_for_time is advanced to the base moment. It is used further down
                        // for picture and file names, so its date part must match the culmination
                        // day it names.
                        date_for_time = date_for_time.AddHours(hms);
                        date_for_time = date_for_time.AddMinutes(min);
                        date_for_time = date_for_time.AddSeconds(s);

                        DateTime last_culmination = date_for_time.AddSeconds(new_sec_rights_fix);

                        // ------------ определение времени захода и восхода за прошлые сутки - относительно кульминации источника----//
                        double sun_r_t_sec = 0;
                        double sun_s_t_sec = 0;
                        // Sunrise and sunset are taken from the day the culmination falls on. A
                        // culmination outside the start day and the next day skips the source.
                        if (last_culmination.Date == date_for_time.Date)
                        {
                            sun_r_t_sec = sun_r_t_day1_sec;
                            sun_s_t_sec = sun_s_t_day1_sec;
                        }
                        else if (last_culmination.Date == date_for_time2.Date)
                        {
                            sun_r_t_sec = sun_r_t_day2_sec;
                            sun_s_t_sec = sun_s_t_day2_sec;
                        }
                        else
                        {
                            there_are_problems = true;
                            log.Add("При вычислении момента кульминации источника " + sw.Name + " произошла ошибка");
                            log.Add("Расчетная дата кульминации " + last_culmination.ToString() + ", что отличается от даты начала наблюдений " + date_for_time.Day + " " + date_for_time.Month + " " + date_for_time.Year + " более чем на сутки");
                            continue;
                        }
                        //----------- определение элонгации источника ------------------//
                        double elongation_sec = Astrometry.Elongation_sec(alpha1, delta1, sun_r_t_sec, sun_s_t_sec, out ok, out log_string);
                        double elongation = elongation_sec / 3600;
                        if (!ok)
                        {
                            there_are_problems = true;
                            log.Add("При вычислении элонгации источника " + sw.Name + " на " + last_culmination.ToString() + " произошла ошибка:");
                            log.Add(log_string);
                            log.Add("");
                            continue;
                        }
                        //----------- определение линейного размера элонгации и скорости мерцателя - предполагается, что все источники ложаться на эклиптики ------------------//
                        double rad_elong = elongation * Math.PI / 180.0;
                        double sin_elong = Math.Sin(rad_elong);
                        double one_astroeginiy = 149600000;
                        // Distance term: one_astroeginiy times (1 - sin e). At 30 degrees, sin is
                        // 0.5, which gives 74800000.
                        double elongation_metri = one_astroeginiy * (1 - sin_elong);

                        string elong_is_less_80 = "";
                        // The "!" mark is appended to the rounded velocity column for elongations
                        // above 80 degrees.
                        if (elongation > 80)
                            elong_is_less_80 = "!";
                        // ss is the lead time from culmination to the Dst minimum. If it is
                        // positive, the source culminated first (outrunning); if it is zero or
                        // negative, the source is lagging.
                        TimeSpan ss = min_Dst_datetume_msk.Subtract(last_culmination);
                        double time_sec = ss.TotalSeconds;
                        // Culmination-to-Dst velocity. 74800000 over 1 day (86400 s) gives about
                        // 866.
                        double velosity = elongation_metri / time_sec;

                        // Only outrunning sources contribute to the averages and get a spectrum,
                        // signal file and picture.
                        if (ss.TotalSeconds > 0)
                        {
                            all_velosity_of_outrunning_sources.Add(velosity);
                            all_outrunning_time.Add(ss);
                            // ----------расчет спектра мощности----------//
                            string beck = Path.DirectorySeparatorChar + "Кульминировавшие до падения Dst - спектры" + Path.DirectorySeparatorChar;

                            // The source is cut from the day's record using its 1950 catalogue
                            // coordinates, with no convolution regime.
                            Scintillating_source scint_sourece = new Scintillating_source(current_day, sw.A_h * 3600 + sw.A_m * 60 + sw.A_s, sw.D_degrees * 3600 + sw.D_min * 60 + sw.D_s, 1950, Source.Svertka_regime.none, false);
                            if (!scint_sourece.Source_is_cutted_from_general_band_set)
                            {
                                // This flag controls the "нет спектра" placeholder in the row
                                // below. It is cleared if either the cut or the spectrum fails.
                                source_was_cutted_from_general_set_of_bands = false;
                                there_are_problems = true;
                                log.Add("Источник " + sw.Name + " не вырезан из файла за " + begin_date.ToLongDateString() + " по следующе причине:");
                                string[] Log = scint_sourece.Log_clone;
                                foreach (string str in Log)
                                    log.Add(str);
                                log.Add("");
                            }
                            else
                            {
                                scint_sourece.PowerSpectrum(Source.General_or_add_band_set.general_band_set, out ok, out log_string);
                                if (!ok)
                                {
                                    source_was_cutted_from_general_set_of_bands = false;
                                    there_are_problems = true;
                                    log.Add("При вычислении спектра мощности источника " + sw.Name + " по фалу c началом наблюдений " + begin_date.ToLongDateString() + " произошла ошибка: ");
                                    log.Add(log_string);
                                    log.Add("");
                                }
                            }

                            string picture_name = sw.Name + "_" + date_for_time.Day.ToString("d2") + "_" + date_for_time.Month.ToString("d2") + "_" + (date_for_time.Year - 2000).ToString("d2") + ".JPG";
                            string spectrum_output_directory_clone = pref_for_source_pictures_address2 + beck + Path.DirectorySeparatorChar + sw.Name + "_spectrum";

                            string signal_directorty_clone = pref_for_source_pictures_address2 + Path.DirectorySeparatorChar + "Кульминировавшие до падения Dst - исходный сигнал";

                            Directory.CreateDirectory(spectrum_output_directory_clone);
                            Directory.CreateDirectory(signal_directorty_clone);
                            //------------- вывод данных о сигнале источника -----//
                            StreamWriter signal_output = new StreamWriter(signal_directorty_clone + Path.DirectorySeparatorChar + sw.Name + "_" + date_for_time.Day.ToString("d2") + "_" + date_for_time.Month.ToString("d2") + "_" + (date_for_time.Year - 2000).ToString("d2") + "_signal.txt");
                            signal_output.WriteLine(sw.Name + "    " + sw.Coordinates_for_print);
                            signal_output.WriteLine("Исходный файл: " + current_day.file_name);
                            signal_output.Write("Применялась ли свертка: ");
                            if (scint_sourece.svertka_was_applied)
                                signal_output.WriteLine("да");
                            else signal_output.WriteLine("нет");
                            signal_output.Write("Применялся ли медианный фильтр: ");
                            if (scint_sourece.median_filter_was_applied)
                                signal_output.WriteLine("да");
                            else signal_output.WriteLine("нет");
                            signal_output.WriteLine("Номер луча: " + scint_sourece.General_beam_number_BSA2);
                            signal_output.WriteLine("Номер точки кульминации в вырезанной записи: " + scint_sourece.Culmination_number_in_cutting_record);
                            signal_output.WriteLine("Номер точки кульминации в исходной записи: " + scint_sourece.Culmination_number_in_full_record);
                            signal_output.WriteLine("Номер точки левого нуля в вырезанной записи: " + scint_sourece.Left_zero_number_in_cutting_record);
                            signal_output.WriteLine("Номер точки правого нуля в вырезанной записи: " + scint_sourece.Right_zero_number_in_cutting_record);
                            signal_output.WriteLine("Точек в чистой длине источника (425s / cos d): " + scint_sourece.purely_source_lenght_point);
                            signal_output.WriteLine("Всего точек в записи: " + scint_sourece.Signal_lenght);

                            double[] mm = scint_sourece.Initial_signal_in_general_band_set_clone;
                            foreach (double mn in mm)
                                signal_output.WriteLine(mn);

                            signal_output.Close();
                            //----------------------------------------------------//
                            string choose_class_name = ii.characteristics;
                            if (choose_class_name == "Выделенные программой")
                                choose_class_name += Path.DirectorySeparatorChar + "Истинно";

                            // One line per spectrum point: frequency in Hz, value, and on some
                            // rows a third column.
                            StreamWriter spectrum_output = new StreamWriter(spectrum_output_directory_clone + Path.DirectorySeparatorChar + "spectrum_" + sw.Name + "_" + date_for_time.Day.ToString("d2") + "_" + date_for_time.Month.ToString("d2") + "_" + date_for_time.Year + ".txt");
                            double[] power_spectrum = scint_sourece.Power_spectrum_in_general_band_set_clone;
                            double p_i = 0.1;
                            for (int i = 0; i < power_spectrum.Length; i++)
                            {
                                // Frequencies start at the first bin, not zero: the bin index plus
                                // one, times Hz_in_spectrum, divided by
                                // point_quantity_in_power_spectrum.
                                double Hz = (i + 1) * scint_sourece.Hz_in_spectrum / scint_sourece.point_quantity_in_power_spectrum;
                                double LogP = power_spectrum[i];

                                string st_LogP = LogP.ToString("f4");
                                // Values above 10000 drop to three decimals.
                                if (LogP / 10000 > 1)
                                    st_LogP = LogP.ToString("f3");
                                string st = Hz.ToString("f4") + "\t" + st_LogP;
                                // p_i grows by repeated addition of 0.1, which reaches
                                // 0.9999999999999999 after nine steps. The third column therefore
                                // appears on the first ten rows, the tenth printed as 1.0000.
                                if (p_i < 1)
                                    st += "\t" + p_i.ToString("f4");
                                p_i += 0.1;

                                if (i == 0) // для удобства сразу вставлю и название источника
                                    st += "\t" + sw.Name + "_" + begin_date.Day.ToString("d2") + "_" + begin_date.Month.ToString("d2") + "_" + begin_date.Year;
                                spectrum_output.WriteLine(st);
                            }
                            spectrum_output.Close();
                            //------------- вывод картинки источника ------------//
                            Scintillating_source.DrawPicture draw_picture = new Scintillating_source.DrawPicture();
                            bool fail_draw = false;
                            List<string> List_for_fail_draw = new List<string>();

                            // The picture is drawn from the general band set using the signal's
                            // own height, with no scintillation index overlaid.
                            Bitmap bm_s = draw_picture.Draw_Source_Picture(
                                Scintillating_source.DrawPicture.Picture_height_regime.from_signal,
                                Source.General_or_add_band_set.general_band_set,
                                "",
                                false,
                                false,
                                false,
                                false,
                                null,
                                null,
                                begin_date,
                                scint_sourece,
                                null,
                                Scintillating_source.DrawPicture.Scint_index_in_picture.none,

                                out fail_draw,
                                out List_for_fail_draw);

                            if (fail_draw)
                            {
                                there_are_problems = true;
                                log.Add("При рисовании картинки источника " + sw.Name + ", вырезанного из файла за " + begin_date.ToLongDateString() + ", возникли следующие проблемы:");
                                for (int i = 0; i < List_for_fail_draw.Count; i++)
                                    log.Add(List_for_fail_draw[i]);
                                log.Add("");
                            }

                            // The bitmap is saved even when drawing reported problems.
                            bm_s.Save(spectrum_output_directory_clone + Path.DirectorySeparatorChar + picture_name);
                            //----------- подготовка к формировании таблицы для вывода в отчет ------------------//
                        }

                        // One velocity per flare, in flare order, matching the header columns
                        // built earlier.
                        string velosity_string = "";
                        for (int i = 0; i < fluers.Length; i++)
                        {
                            double numerator = one_astroeginiy * sin_elong;
                            // Per-flare velocity: one_astroeginiy times sin e, divided by seconds
                            // from flare to culmination. This uses sin, not the (1 - sin e)
                            // distance term used for the Dst velocity.
                            TimeSpan ts = last_culmination.Subtract(fluers[i].Fluer_datetime_msk);
                            double t = ts.TotalSeconds;
                            double v = numerator / t;
                            // Only outrunning sources feed the per-flare lists; the sub-80-degree
                            // list drives all the later statistics.
                            if (ss.TotalSeconds > 0)
                            {
                                fluers[i].velocities_outrunning.Add(v);

                                if (elongation < 80)
                                {
                                    fluers[i].velocities_outrunning_less_80_degrees.Add(v);
                                }
                            }
                            // The value is rounded to tens with Math.Round's default
                            // round-half-to-even: 437 gives 440, and 425 gives 420.
                            double sec = Math.Round(v / 10) * 10;
                            velosity_string += "\t" + sec;
                        }
                        //---------------Расчет лин. скорости если источник опаздывает---------//
                        string unknown_velosity = "нет спектра";
                        if (source_was_cutted_from_general_set_of_bands)
                        {
                            // Only computed when a spectrum exists. For elongations over 90
                            // degrees the cosine is negative and the square root is NaN.
                            double spec_velosity_metri = Math.Sqrt(0.008482300164692442 * one_astroeginiy * Math.Cos(rad_elong)) / 1.04;
                            unknown_velosity = spec_velosity_metri.ToString("f4");
                        }
                        double round_vel = Math.Round(velosity / 10) * 10;
                        // Columns follow header_of_outrunning_file: name, elongation, multiplier,
                        // culmination msk, rounded velocity with the mark, lead time, per-flare
                        // velocities, category.
                        string s2 = sw.Name + "\t" + elongation.ToString("f1") + "\t" + unknown_velosity + "\t" + last_culmination.ToShortDateString() + " " + last_culmination.ToLongTimeString() + "\t" + round_vel + elong_is_less_80 + "\t" + ss.Days + " сут. " + ss.Hours + " ч. " + ss.Minutes + " м " + ss.Seconds + " c " + velosity_string + "\t" + ii.characteristics;
                        if (ss.TotalSeconds > 0)
                            outrunning_sources.Add(s2);
                        else
                        {
                            lagging = true;
                            lagging_sources.Add(s2);
                        }

                        if (lagging)
                        {
                            // Расчет координат момента пересечения экватора источникам-замерцавшим, которые кульминировали после падения Dst-индекса
                            double alpha_moment;
                            double dtt;
                            double secc;
                            // The right ascension is reduced into three parts, each rounded to an
                            // integer and printed with two digits as hours, minutes and seconds
                            // for the lagging explanation file.
                            Astrometry.Coordinate_reduction(alpha1, out alpha_moment, out dtt, out secc);
                            int h_as = (int)Math.Round(alpha_moment);
                            int m_as = (int)Math.Round(dtt);
                            int s_as = (int)Math.Round(secc);
                            for_proove_lagging.Add(sw.Name + "\t" + "альфа " + begin_date.Year + " " + h_as.ToString("d2") + " " + m_as.ToString("d2") + " " + s_as.ToString("d2") + "   замерцал " + last_culmination.ToString() + " msk \t минимум Dst " + min_Dst_datetume_msk.ToLongDateString() + " " + min_Dst_datetume_msk.ToShortTimeString() + " msk\t упреждение " + ss.Days + " сут. " + ss.Hours + " ч. " + ss.Minutes + " м " + ss.Seconds + "\tкатегория:" + ii.characteristics);
                        }

                        //----------------------------------- заполнкение списков оределяющих индексов мерцаний явно замерцавших источников или всех -------------------//
                        string custom_scint_endex_string = "";
                        // The index line is the first one whose first word equals the source name;
                        // blank lines are skipped before splitting.
                        foreach (string item in changes_of_scint_index_text)
                        {
                            if (item == "") continue;

                            char[] separators = { ' ', '\t' };
                            string[] words = item.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                            if (words[0] == sw.Name)
                            {
                                custom_scint_endex_string = item;
                                break;
                            }
                        }
                        if (custom_scint_endex_string == "")
                        {
                            there_are_problems = true;
                            log.Add("Источник " + sw.Name + " не найден в файле индексов мерцаний за " + begin_date.ToLongDateString());
                            log.Add("");
                        }

                        // An empty string is still added when no line was found, so every
                        // processed source has one entry in these lists.
                        choosed_csint_string.Add(custom_scint_endex_string);
                        if (lagging)
                            choosed_lagging_sources_string.Add(custom_scint_endex_string);
                        else
                        {
                            choosed_outrunning_sources_string.Add(custom_scint_endex_string);
                            // Only outrunning sources are eligible for the random sample at the
                            // end of the run.
                            sources_for_prove.Add(event_number + " " + date_for_save_dirrectory + " " + sw.Name);
                        }
                    }
                    // ------------------- общая инфа по доркам ------ //
                    if (outrunning_sources.Count == 0 && lagging_sources.Count == 0)
                    {
                        there_are_problems = true;
                        log.Add("При обработке события " + F.Name + "произошла ошибка:");
                        log.Add("Не обработано ни одного источника");
                        processing_was_stopped = true;
                        break;
                    }
                    sw3 = null;
                    string header_of_outrunning_file = "Источник\tэлонг_град\tМножитель для f\tЗамерцал по msk\tскорость 'мерцания - Dst'\tупреждение" + velosity_string_for_tab + "\tоткуда";

                    // Each outrunning source adds exactly one entry here and one velocity and lead
                    // time at the spectrum step. The Average, Max and Min calls below are
                    // therefore never on empty sequences.
                    if (choosed_outrunning_sources_string.Count != 0)
                    {
                        string[] sorted_outrunning_sources = outrunning_sources.ToArray();
                        // Rows are sorted as whole strings, so they end up ordered by source name.
                        Array.Sort(sorted_outrunning_sources);
                        //----------- определение средней скорости мерцаний --------------------//
                        Directory.CreateDirectory(velosity_address + Path.DirectorySeparatorChar + "Кульминировавшие до падения Dst");
                        sw3 = new StreamWriter(velosity_address + Path.DirectorySeparatorChar + "Кульминировавшие до падения Dst" + Path.DirectorySeparatorChar + "Кульминировавшие до падения Dst.txt");

                        foreach (string item in info_for_all_folder)
                        {
                            sw3.WriteLine(item);
                        }

                        string line = "Все источники кульминировали до достижения минимума Dst-индексом";
                        if (lagging_sources.Count != 0)
                            line = "Здесь приведены только источники, кульминировавшие до достижения минимума Dst-индексом";
                        sw3.WriteLine(line);
                        sw3.WriteLine();
                        sw3.WriteLine(header_of_outrunning_file);
                        foreach (string item in sorted_outrunning_sources)
                        {
                            sw3.WriteLine(item);
                        }
                        string tabs = "";
                        int i = 0;
                        while (i < 4)
                        {
                            tabs += "\t";
                            i++;
                        }
                        double[] arr = all_velosity_of_outrunning_sources.ToArray();
                        // The mean is taken over every outrunning source's Dst velocity, not only
                        // those with small elongation.
                        double v_mid = arr.Average();
                        line = "Среднее (при e<80 гр.):" + tabs + Math.Round(v_mid);

                        tabs = "";
                        int j = 0;
                        while (j < 2)
                        {
                            tabs += "\t";
                            j++;
                        }
                        line += tabs;

                        string percentage_deviation = "";
                        string percentage_difference_to_maximum = "";
                        string maximum = "";
                        string maximum_word = "";
                        string average_for_these_fluers = "";
                        string average_for_these_fluers_word = "";
                        string percentage_deviation_word = "";
                        string standart_deviation_word = "";
                        string standart_deviation = "";

                        string fluer_classes = "";
                        string velocities_in_points = "";
                        string percentage_difference_to_maximum_word = "";

                        // Flare names and values are joined with ", " and " и " before the last:
                        // three flares A, B, C give "A, B и C". The separator variable below does
                        // the same for the statistic strings.
                        for (i = 0; i < fluers.Length; i++)
                        {
                            fluer_classes += fluers[i].fluer_class;
                            velocities_in_points += 10 * Math.Round(fluers[i].average_velosity / 10);
                            if (i == fluers.Length - 2)
                            {
                                fluer_classes += " и ";
                                velocities_in_points += " и ";
                            }
                            else if (i != fluers.Length - 1)
                            {
                                fluer_classes += ", ";
                                velocities_in_points += ", ";
                            }

                            double[] arr2 = fluers[i].velocities_outrunning_less_80_degrees.ToArray();
                            // DefaultIfEmpty makes a flare with no sub-80-degree velocities yield
                            // NaN instead of throwing.
                            double v_mid2 = arr2.DefaultIfEmpty(double.NaN).Average();

                            // Percentage difference from the flare's own average velocity: an
                            // average of 1000 and a mean of 800 give 20.
                            double raz = 100 * (fluers[i].average_velosity - v_mid2) / fluers[i].average_velosity;

                            double dver = 0;
                            foreach (double zz in fluers[i].velocities_outrunning_less_80_degrees)
                            {
                                dver += Math.Pow(zz - v_mid2, 2);
                            }
                            // Sample standard deviation with n-1. With a single value the divisor
                            // is zero, so the result is NaN.
                            double us = Math.Sqrt(dver / (fluers[i].velocities_outrunning_less_80_degrees.Count - 1));


                            double max = arr2.DefaultIfEmpty(double.NaN).Max();
                            double raz2 = 100 * (fluers[i].average_velosity - max) / fluers[i].average_velosity;
                            string separator = ", ";
                            if (i == fluers.Length - 2)
                                separator = " и ";
                            else if (i == fluers.Length - 1)
                            {
                                separator = "";
                            }

                            // Each statistic is built twice: tab-separated for the table rows and
                            // separator-joined for the report sentences.
                            standart_deviation += 10 * Math.Round(us / 10) + " км/с (" + Math.Round(100 * us / v_mid2) + "%)\t";
                            standart_deviation_word += 10 * Math.Round(us / 10) + " км/с (" + Math.Round(100 * us / v_mid2) + "%)" + separator;

                            average_for_these_fluers += 10 * Math.Round(v_mid2 / 10) + "\t";
                            average_for_these_fluers_word += 10 * Math.Round(v_mid2 / 10) + separator;

                            percentage_deviation += Math.Round(raz) + "%\t";
                            percentage_deviation_word += Math.Round(raz) + "%" + separator;

                            maximum += 10 * Math.Round(max / 10) + "\t";
                            maximum_word += 10 * Math.Round(max / 10) + separator;
                            percentage_difference_to_maximum += Math.Round(raz2) + "%\t";
                            percentage_difference_to_maximum_word += Math.Round(raz2) + "%" + separator;

                        }
                        line += average_for_these_fluers + "\t";
                        sw3.WriteLine(line);

                        // Six tabs push the statistic values under the per-flare velocity columns
                        // of the table.
                        tabs = "";
                        int j7 = 0;
                        while (j7 < 6)
                        {
                            tabs += "\t";
                            j7++;
                        }
                        line = "Стандартное отклонение" + tabs + standart_deviation;
                        sw3.WriteLine(line);
                        line = "Разница со скоростю 'рентген-Dst' в процентах от последней:";
                        line += tabs + percentage_deviation;
                        sw3.WriteLine(line);

                        line = "Максимум:" + tabs + maximum;
                        sw3.WriteLine(line);
                        line = "Разница со скоростю 'рентген-Dst' в процентах от последней:" + tabs + percentage_difference_to_maximum;
                        sw3.WriteLine(line);

                        sw3.Close();

                        //------------- формирование шапки папки -----------//
                        line = begin_date.ToLongDateString() + " найдено " + choosed_outrunning_sources_string.Count + " явно замерцавших источников";
                        if (lagging_sources.Count == 0)
                            line += ". Все источники кульминировали до достижения минимума Dst-индексом.";
                        else line += ", кульминировавших до достижения минимума Dst-индексом.";
                        choosed_sources_names.Add(line);
                        // The lead-time range is printed as the maximum first, then the minimum.
                        TimeSpan[] ts1 = all_outrunning_time.ToArray();
                        TimeSpan t1 = ts1.Max();
                        string month_minus_time_max = t1.Days + " сут. " + t1.Hours + " ч. " + t1.Minutes + " м";
                        t1 = ts1.Min();
                        string month_minus_time_min = t1.Days + " сут. " + t1.Hours + " ч. " + t1.Minutes + " м.";
                        choosed_sources_names.Add("Упреждения составляют от " + month_minus_time_max + " до " + month_minus_time_min);
                        choosed_sources_names.Add("Средние ('рентген-Dst') скорости по вспышкам " + fluer_classes + " составляют " + velocities_in_points + " км/с, соответственно.");
                        choosed_sources_names.Add("Скорости 'Рентген-мерцания' составляют в среднем " + average_for_these_fluers_word + " км/с, соответственно.");
                        choosed_sources_names.Add("Стандартные отклонения " + standart_deviation_word + ", соответственно.");
                        choosed_sources_names.Add("Разница с соответствующими скоростями 'рентген-Dst' в процентах от последних составляет " + percentage_deviation_word + ", соответственно.");
                        choosed_sources_names.Add("Максимальные (для элонгаций <80 градусов) скорости 'Рентген-мерцания' " + maximum_word + " км/с, соответственно.");
                        choosed_sources_names.Add("Разница с соответствующими скоростями 'рентген-Dst' в процентах от последних " + percentage_difference_to_maximum_word + ", соответственно.");
                        choosed_sources_names.Add("Скорость 'мерцания-Dst' (для элонгаций <80 градусов) в среднем " + 10 * Math.Round(v_mid / 10) + " км/с.");
                    }
                    //---------------- формирование отчетов для источников, опоздавших -----------//
                    if (lagging_sources.Count != 0)
                    {
                        // The lagging rows are written in the order the sources were processed;
                        // they are not sorted.
                        string[] sorted_lagging_sources = lagging_sources.ToArray();
                        Directory.CreateDirectory(velosity_address + Path.DirectorySeparatorChar + "Кульминировавшие после падения Dst");
                        sw3 = new StreamWriter(velosity_address + Path.DirectorySeparatorChar + "Кульминировавшие после падения Dst" + Path.DirectorySeparatorChar + "Кульминировавшие после падения Dst.txt");
                        foreach (string item in info_for_all_folder)
                        {
                            sw3.WriteLine(item);
                        }
                        string line = "Все источники кульминировали после достижения минимума Dst-индексом";
                        if (choosed_outrunning_sources_string.Count != 0)
                            line = "Здесь приведены только источники, кульминировавшие после достижения минимума Dst-индексом";

                        sw3.WriteLine(line);
                        sw3.WriteLine();
                        sw3.WriteLine(header_of_outrunning_file);
                        foreach (string item in sorted_lagging_sources)
                        {
                            sw3.WriteLine(item);
                        }
                        sw3.Close();

                        if (choosed_outrunning_sources_string.Count == 0)
                            choosed_sources_names.Add(begin_date.ToLongDateString() + " найдено " + lagging_sources.Count + " явно замерцавших источников, но все они кульминировали после достижения минимума Dst-индексом.");
                    }
                    //------------- вывод в файлы -------------//
                    sw3 = new StreamWriter(velosity_address + Path.DirectorySeparatorChar + "Отчет.txt");
                    foreach (string item in choosed_sources_names)
                    {
                        sw3.WriteLine(item);
                    }
                    sw3.Close();

                    sw3 = new StreamWriter(velosity_address + Path.DirectorySeparatorChar + "choosed_sources.txt");
                    string[] sorted_sources = choosed_sources_string.ToArray();
                    Array.Sort(sorted_sources);

                    foreach (string item in sorted_sources)
                    {
                        sw3.WriteLine(item);
                    }
                    sw3.Close();

                    sw3 = new StreamWriter(velosity_address + Path.DirectorySeparatorChar + "csint_indexes_ration.txt");
                    // The header is fixed text. The data lines below are copied verbatim from the
                    // index file, so the columns depend on that file's layout.
                    string csint_header = "Имя                     координаты 2011г. элонг_гр.      m/m_вч_спектр       m/m_вч_3с       m/m_вч_класс         m-m_вч_спектр             m-m_вч_3с             m-m_вч_класс";
                    sw3.WriteLine(csint_header);
                    string[] sorted_csint_strings = choosed_csint_string.ToArray();
                    Array.Sort(sorted_csint_strings);
                    foreach (string item in sorted_csint_strings)
                    {
                        sw3.WriteLine(item);
                    }
                    sw3.Close();

                    if (choosed_outrunning_sources_string.Count != 0)
                    {
                        // This file goes into the outrunning subfolder created earlier, which
                        // exists whenever this list is non-empty.
                        sw3 = new StreamWriter(velosity_address + Path.DirectorySeparatorChar + "Кульминировавшие до падения Dst" + Path.DirectorySeparatorChar + "csint_indexes_ration_for_outrunning.txt");
                        sw3.WriteLine(csint_header);
                        string[] sorted_outrunning_csint_strings = choosed_outrunning_sources_string.ToArray();
                        Array.Sort(sorted_outrunning_csint_strings);
                        foreach (string item in sorted_outrunning_csint_strings)
                        {
                            sw3.WriteLine(item);
                        }
                        sw3.Close();
                    }
                    if (lagging_sources.Count != 0)
                    {
                        sw3 = new StreamWriter(velosity_address + Path.DirectorySeparatorChar + "Кульминировавшие после падения Dst" + Path.DirectorySeparatorChar + "csint_indexes_ration_for_lagging.txt");
                        sw3.WriteLine(csint_header);
                        string[] sorted_lagging_csint_strings = choosed_lagging_sources_string.ToArray();
                        Array.Sort(sorted_lagging_csint_strings);
                        foreach (string item in sorted_lagging_csint_strings)
                        {
                            sw3.WriteLine(item);

                        }
                        sw3.Close();

                        // One explanation line per lagging source, sorted by source name.
                        string[] sorted_lagging_explanations = for_proove_lagging.ToArray();
                        Array.Sort(sorted_lagging_explanations);
                        sw3 = new StreamWriter(velosity_address + Path.DirectorySeparatorChar + "Кульминировавшие после падения Dst" + Path.DirectorySeparatorChar + "Объяснительные от опоздавших.txt");
                        foreach (string item in sorted_lagging_explanations)
                        {
                            sw3.WriteLine(item);
                        }
                        sw3.Close();
                    }
                } // закрытие фитчи для list<FileInfo> fi
                // The sample and change files are written only when no event stopped the run. A
                // stopped run leaves only log.txt.
                if (!processing_was_stopped)
                {
                    sw3 = new StreamWriter("sources_for_prove.txt");
                    Random random = new Random();

                    if (sources_for_prove.Count != 0)
                    {
                        //-------------------------------------------------------------//
                        for (int i = 0; i < 10; i++)
                        {
                            // Ten picks with replacement, so the same entry can appear more than
                            // once, or fewer distinct entries can appear than there are sources.
                            int random_index = random.Next(sources_for_prove.Count);
                            sw3.WriteLine(sources_for_prove[random_index]);
                        }
                        sw3.Close();


                        // changes.txt is written only inside this branch, so it is produced only
                        // when the sample list was non-empty.
                        sw3 = new StreamWriter("changes.txt");
                        foreach (string item in changes)
                        {
                            sw3.WriteLine(item);
                        }
                        sw3.Close();
                    }
                }
            } // закрытие кондиции директория существует

            // log.txt lands in the current working directory and is rewritten on every call,
            // including when the events folder is missing.
            StreamWriter sw2 = new StreamWriter("log.txt");
            foreach (string st in log)
                sw2.WriteLine(st);
            sw2.Close();
        }
    }
}
