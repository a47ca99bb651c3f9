using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Sets there_are_problems to true whenever any checked step fails, for a whole event or
        /// for one source; the reasons go to log.txt, so a caller learns only that something went
        /// wrong, not what. The flag starts false and is never set back to false.
        /// </summary>
        private void Velosity_map(out bool there_are_problems)
        {
            // Collects, across all events, a header line, then for each event a blank line, the
            // event's date text, and the names of sources whose precessed right ascension exceeds
            // the fixed star time; it is written to changes.txt only if some event produced an
            // outrunning source.
            List<string> changes = new List<string>(); 
            changes.Add("После исправления кода результаты отличаются для:");
            changes.Add("");

            there_are_problems = false;
            // Shared by every event and source; entries are appended in processing order, a
            // failure usually as a heading line followed by details and a blank line, and the
            // whole list goes to log.txt after the loop.
            List<string> log = new List<string>(); //для ошибок и прочей дребедени

            
            bool successfully; string message;
            // The data type picks which beam-declination table is loaded before any event is
            // processed: RK16 selects the BSA2 reader, any other type the BSA3 reader.
            if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16) 
                    BSA_parameters.Reading_of_beam_declinations_BSA2(out successfully, out message);
                else BSA_parameters.Reading_of_beam_declinations_BSA3(out successfully, out message);
            // Gathers one line per outrunning source over all events, as project number, date text
            // and source name; ten random lines are drawn from it at the end.
            List<string> to_prove = new List<string>();

            // Events are looked up in the 'События' folder under the current working directory, so
            // the program has to be started from the folder that holds it; a missing folder skips
            // all processing, but log.txt is still written.
            DirectoryInfo projects_dinfo = new DirectoryInfo(Directory.GetCurrentDirectory() + @"\События");
        
            if (projects_dinfo.Exists == false) { there_are_problems = true; log.Add("Не надена папка 'События'"); }
            else
            {
            // Each file is one event; a file whose first space-separated word is not exactly
            // 'Событие' is skipped.
            foreach (FileInfo file in projects_dinfo.GetFiles())
            {
                string[] bits = file.Name.Split(" ".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                string number_of_project = ""; if (bits[0]!="Событие") continue;
                    // The project number is the first run of one or two digits in the second word
                    // of the file name, so 'Событие №7 ...' gives '7' and '№123' gives '12'; with
                    // no digits it stays an empty string.
                    Regex re = new Regex(@"\d{1,2}");
                    number_of_project = re.Match(bits[1]).ToString(); //считали номер проекта
//---считывание данных начинается-----
                string[] for_months;
                // Reads the event file as lines; a failed read logs the file name and the reason
                // and moves on to the next event.
                Servis.Reading_of_files(file.FullName, out for_months, out successfully, out message);
                if (!successfully) { there_are_problems = true; log.Add("Файл " + file.Name + " не был считан по следующей причине:"); log.Add(message);  continue; }
                // The four values start empty or at DateTime's default (year 1), which the checks
                // after the loop use as the 'not read' marker.
                string month = ""; List<string> fluers_string = new List<string>();
                DateTime Scintillation = new DateTime(); DateTime Dst_datetime = new DateTime();
                foreach (string for_month in for_months)
                {
                    // Lines are split on spaces, tabs and colons, so 'Scintillation: 5 3 12'
                    // yields the key followed by day, month and year, and a Dst line carries the
                    // hour as a fifth token. Any parse or index error on a line is swallowed by
                    // the empty catch, which leaves that value unset.
                    string[] bits1 = for_month.Split(" \t:".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        int Year; 
                        // A later month_name or Scintillation line replaces an earlier one; only
                        // the last value is kept.
                        if (bits1[0] == "month_name") month = bits1[1];
                        if (bits1[0] == "Scintillation") //дата всплеска мерцаний
                        {
                            // Two-digit years are moved into the 2000s: 12 becomes 2012, while
                            // 2012 is left as it is.
                            Year = int.Parse(bits1[3]); if (Year < 2000) Year = Year + 2000;
                            Scintillation = new DateTime(Year, int.Parse(bits1[2]), int.Parse(bits1[1]));
                        }
                        // Flare lines are kept whole, in file order, and parsed later by the Fluer
                        // constructor.
                        if (bits1[0] == "Fluer") fluers_string.Add(for_month); //информация о вспышках
                        if (bits1[0] == "Dst") //дата падения Dst
                        {
                            // The Dst date gets the same year correction plus an hour from the
                            // fifth token; minutes and seconds are zero, so 'Dst 7 3 12 14' gives
                            // 7 March 2012, 14:00.
                            Year = int.Parse(bits1[3]); if (Year < 2000) Year = Year + 2000;
                            Dst_datetime = new DateTime(Year, int.Parse(bits1[2]), int.Parse(bits1[1]), int.Parse(bits1[4]), 0, 0);
                        }
                    }
                    catch { }
                }//месяц и данные конкретного события считаны
                // Each check overwrites message, so when several items are missing only the last
                // failing check is reported, in the order Dst before flares before scintillation
                // before month.
                message = ""; if (month == "") message = "Не прочитано имя месяца";
                if (Scintillation.Year == 1) message = "Не прочитана дата всплеска мерцаний";
                if (fluers_string.Count == 0) message = "Не найдена информация о вспышках";
                if (Dst_datetime.Year == 1) message = "Не прочитана дата падения Dst";
                if (message != "") { there_are_problems = true; log.Add("При чтении события " + file.Name + " произошла ошибка: "); log.Add(message); continue; }
                // The observation data root depends only on the scintillation year: 2012 uses its
                // own folder, and every other year uses the 2011 folder.
                string folder_data_way = @"E:\2011_new\"; if (Scintillation.Year == 2012) folder_data_way = @"E:\2012\";

                // Every flare line must parse. The first failure logs the offending line and
                // abandons the whole event instead of going on with fewer flares.
                Fluer[] fluers = new Fluer[fluers_string.Count];
                bool fluers_are_read = true;
                for (int i = 0; i < fluers.Length; i++) 
                { 
                    fluers[i] = new Fluer(fluers_string[i], out successfully);
                    if (!successfully) { log.Add("При чтении события " + file.Name + " произошла ошибка: "); log.Add("Не удалось сформировать вспышку по строке " + fluers_string[i]); there_are_problems = true; fluers_are_read = false; break; }
                }
                if (!fluers_are_read) continue;
                // All later time differences use this shifted value, while the log header still
                // prints the unshifted Dst_datetime labelled UT.
                DateTime Dst = Dst_datetime.AddHours(4); //время минимума Dst в МСК!
                DateTime day_to_proceed_BSA2 = Scintillation.AddDays(-1); //день, который нужно считать файлом если используется БСА-2 (т.к. исправляются кульминации)
                // The date text spans the previous and the current day: scintillation on 5 March
                // 2012 with month 'март' gives '04-05 март 2012', and on 1 March the first day
                // comes from February, giving '29-01 март 2012' in a leap year. It names both the
                // pictures folder and the output folder.
                string text = day_to_proceed_BSA2.Day.ToString("d2") + "-" + Scintillation.Day.ToString("d2") + " " + month + " " + Scintillation.Year;
                    changes.Add(""); changes.Add(text + ":"); changes.Add("");
                string folder_for_pictures = @"C:\pictures_for_maps\" + text;
                // The output folder is grouped by project number, for example
                // C:\velocities\№7\04-05 март 2012; every file this event writes lands under it.
                string folder_for_velocities = "C:\\velocities\\№" + number_of_project + "\\" + text;
                //считали данные для карты скоростей

                double ly_azimut = 008;
                // Together with ly_azimut these give the fixed star time of 8 h 0 m 0 s, used both
                // for the Moscow-time conversion and as the 28800-second reference point below.
                double ly_wide1 = 0;
                double ly_wide2 = 0;
                string[] sources;
                // The source list is chosen by the month and year of the scintillation date, for
                // example sources_03_2012.txt in the 'sources 2011-2012' subfolder of the current
                // directory.
                Servis.Reading_of_files(Directory.GetCurrentDirectory() + "\\sources 2011-2012\\sources_" + Scintillation.Month.ToString("d2") + "_" + Scintillation.Year + ".txt", out sources, out successfully, out message);
                if (!successfully) { there_are_problems = true; log.Add("При чтении файла sources.txt произошла ошибка:"); log.Add(message); continue; }
                double moonrise_time1 = 0, moonset_time1 = 0; double moonrise_time2 = 0, moonset_time2 = 0; //время восхода и захода для дат Scintillation и Scintillation+1
                string[] all_moonrise_moonset;
                // Rise and set times come from a monthly table with the same naming pattern; each
                // usable line holds day, month and year, then rise and set as hours, minutes and
                // seconds.
                Servis.Reading_of_files(Directory.GetCurrentDirectory() + @"\Sun 2011-2012\Sun_" + Scintillation.Month.ToString("d2") + "_" + Scintillation.Year + ".txt", out all_moonrise_moonset, out successfully, out message);
                if (!successfully) { there_are_problems = true; log.Add("При чтении файла Sun.txt произошла ошибка:"); log.Add(message); continue; }
                bool moon1_found = false; bool moon2_found = false;
                // successfully is reused here to mean that at least one line parsed into a date,
                // so a file with no parsable line is told apart from one that only lacks the
                // wanted dates.
                successfully = false;
                foreach (string s in all_moonrise_moonset)
                {
                    string[] bits4 = s.Split(" \t".ToCharArray(), StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                        // DateTime accepts a two-digit year such as 12 as year 12, and the
                        // correction below adds 2000 to reach 2012, so both short and full years
                        // can match Scintillation.
                        DateTime ptr = new DateTime(int.Parse(bits4[2]), int.Parse(bits4[1]), int.Parse(bits4[0]));
                        successfully = true; //была считана хотя бы одна дата из файла
                        if (ptr.Year<2000) ptr = ptr.AddYears(2000); //исправление для файла Sun, если года кратки
                        if (ptr == Scintillation) //moonrise
                        {
                            // Times become seconds of the day: a rise of 6 30 15 becomes 6*3600 +
                            // 30*60 + 15 = 23415.
                            moonrise_time1 = double.Parse(bits4[3]) * 3600 + double.Parse(bits4[4]) * 60 + double.Parse(bits4[5]);
                            moonset_time1 = double.Parse(bits4[6]) * 3600 + double.Parse(bits4[7]) * 60 + double.Parse(bits4[8]);
                            moon1_found = true;
                        }
                        if (ptr == Scintillation.AddDays(1))
                        {
                            moonrise_time2 = double.Parse(bits4[3]) * 3600 + double.Parse(bits4[4]) * 60 + double.Parse(bits4[5]);
                            moonset_time2 = double.Parse(bits4[6]) * 3600 + double.Parse(bits4[7]) * 60 + double.Parse(bits4[8]);
                            moon2_found = true;
                        }
                        // Scanning stops once both the scintillation day and the following day
                        // have been found.
                        if (moon1_found && moon2_found) break;
                    }
                    catch {}
                    
                }
                // Three failures are told apart: no readable date at all, the scintillation day
                // missing, or the following day missing. Each of them abandons the event.
                if (successfully==false) 
                {
                    there_are_problems = true; log.Add("Из файла Sun.txt не считано ни одной даты");
                    continue;
                }
                if (moon1_found == false) 
                {
                    there_are_problems = true; log.Add("Дата " + Scintillation.ToString() + "в файле Sun не найдена, или при чтении произошла ошибка");
                    continue;
                }
                if (moon2_found == false) 
                {
                    there_are_problems = true; log.Add("Дата " + Scintillation.AddDays(1).ToString() + "в файле Sun не найдена, или при чтении произошла ошибка");
                    continue; 
                }
                string[] modifications;
                // The scintillation-index table sits under a month-and-year folder, with day,
                // month and two-digit year in the file name, for example comfortable_05 03 12.txt
                // for 5 March 2012.
                Servis.Reading_of_files(@"C:\Source_pictures2\" + month + " " + Scintillation.Year +                                               
                    @"\Исходные данные для человека (медианный фильтр 1.5 с)\comfortable_" + Scintillation.Day.ToString("d2") + " " + Scintillation.Month.ToString("d2") + " " + (Scintillation.Year-2000).ToString("d2") + ".txt", out modifications, out successfully, out message);
//из файла что есть на C:\Source_pictures2\
                if (!successfully) { there_are_problems = true; log.Add("Файл с изменениями индексов мерцаний не удалось считать по следующей причине:"); log.Add(message); continue; }
                // The month digits are joined with a dot, so March ('03') gives '0.3' and the
                // observation name for 5 March 2012 becomes 'surve050.312'. The year part is not
                // zero-padded, so 2005 would give '5'.
                string horizontal_coordinate1 = Scintillation.Month.ToString("d2")[0].ToString() + "." + Scintillation.Month.ToString("d2")[1].ToString();
                string number_1 = "surve" + Scintillation.Day.ToString("d2") + horizontal_coordinate1 + (Scintillation.Year - 2000).ToString();

                // Loads one observation day from folder_data_way, the month name and the
                // constructed name; success is reported through Day_is_successfully_read and the
                // reasons through Log_clone.
                Current_day observations_1 = new Current_day(folder_data_way + month + "\\" + number_1);
                if (!successfully) { there_are_problems = true; log.Add("Склонения лучей не удалось считать по следующей причине:"); log.Add(message); continue; }
                if (!observations_1.Day_is_successfully_read) 
                { 
                    there_are_problems = true; 
                    log.Add("Наблюдения за " + Scintillation.ToLongDateString() + " не считаны по следующей причине:"); 
                    foreach (string s in observations_1.Log_clone) log.Add(s);  continue; 
                }

                // The day's beam declinations are replaced by the ideal BSA2 table, whichever
                // reader ran at the start, before any source is cut from this day.
                observations_1.real_beam_declinations = BSA_parameters.Ideal_beam_declinations_BSA2; 
                // Source names come from subfolder names in several categorised folders of the
                // pictures folder; each is stored with the category folder name it came from,
                // which is later printed in the 'откуда' column.
                List<Source_characteristics> explisit_and_questionable_claimed_by_human = new List<Source_characteristics>();
                string directory_with_sourcies = "Явные"; DirectoryInfo dir_inf = new DirectoryInfo(folder_for_pictures+ @"\" + directory_with_sourcies); 
                    if (dir_inf.Exists) foreach (DirectoryInfo subdir in dir_inf.GetDirectories()) explisit_and_questionable_claimed_by_human.Add(new Source_characteristics(subdir.Name, directory_with_sourcies));
                directory_with_sourcies = "Из сомнительных в явные"; dir_inf = new DirectoryInfo(folder_for_pictures + @"\" + directory_with_sourcies); 
                    if (dir_inf.Exists) foreach (DirectoryInfo subdir in dir_inf.GetDirectories()) explisit_and_questionable_claimed_by_human.Add(new Source_characteristics(subdir.Name, directory_with_sourcies));         
                directory_with_sourcies = "Из искаженных в явные"; dir_inf = new DirectoryInfo(folder_for_pictures + @"\Перерисованные искаженные\" + directory_with_sourcies); 
                    if (dir_inf.Exists) foreach (DirectoryInfo subdir in dir_inf.GetDirectories()) explisit_and_questionable_claimed_by_human.Add(new Source_characteristics(subdir.Name, directory_with_sourcies));
                // Program-selected sources come from the 'Истинно' subfolder and are added only if
                // no entry with the same name has been collected yet. The other folders are added
                // without such a check, so a name found in two of them is processed twice.
                directory_with_sourcies = "Выделенные программой"; dir_inf = new DirectoryInfo(folder_for_pictures + @"\" + directory_with_sourcies + @"\Истинно");
                    if (dir_inf.Exists) 
                        foreach (DirectoryInfo subdir in dir_inf.GetDirectories()) 
                        { 
                            bool its_yet_here = false; for (int i = 0; i < explisit_and_questionable_claimed_by_human.Count; i++) if (explisit_and_questionable_claimed_by_human[i].name == subdir.Name) 
                                { its_yet_here = true; break; }
                            if (!its_yet_here)  explisit_and_questionable_claimed_by_human.Add(new Source_characteristics(subdir.Name, directory_with_sourcies));
                        }
                directory_with_sourcies = "Явные"; dir_inf = new DirectoryInfo(folder_for_pictures + @"\С короткими помехами -перерисованные\" + directory_with_sourcies);
                    if (dir_inf.Exists) foreach (DirectoryInfo subdir in dir_inf.GetDirectories()) explisit_and_questionable_claimed_by_human.Add(new Source_characteristics(subdir.Name, directory_with_sourcies));
                directory_with_sourcies = "Из сомнительных в явные"; dir_inf = new DirectoryInfo(folder_for_pictures + @"\С короткими помехами -перерисованные\" + directory_with_sourcies);
                    if (dir_inf.Exists) foreach (DirectoryInfo subdir in dir_inf.GetDirectories()) explisit_and_questionable_claimed_by_human.Add(new Source_characteristics(subdir.Name, directory_with_sourcies));
                // Header lines shared by both per-event result files: the scintillation date, the
                // Dst drop, then one line per flare.
                List<string> today_log = new List<string>(); 
                    today_log.Add("Дата начала наблюдений: " + Scintillation.ToLongDateString()); today_log.Add("Падение Dst: " + Dst_datetime.ToLongDateString() + " " + Dst_datetime.ToShortTimeString() + " UT");
                    today_log.Add("Выделены вспышки: ");
                // Builds one header column per flare, in flare order, to match the per-flare
                // velocity columns added to each source row.
                string point_string_for_velocities = ""; 
                for (int i = 0; i <fluers.Length; i++) 
                { 
                    // Travel time runs from the flare to the shifted Dst time. A flare 2 days
                    // earlier gives 172800 s and 1.496e+11/(172800*1000) ≈ 865.7, logged as 866
                    // km/s; a flare after that time gives a negative speed. The value is stored on
                    // the flare for the report's percentage comparisons.
                    TimeSpan for_velocities = Dst.Subtract(fluers[i].Fluer_datetime_msk);
                    double seconds = for_velocities.TotalSeconds;
                    double velocity = 1.496e+11 / (seconds * 1000);
                    fluers[i].average_velosity = velocity;
                    today_log.Add(fluers[i].fluer_class + " " + fluers[i].Fluer_datetime_msk.ToLongDateString() + " " + fluers[i].Fluer_datetime_msk.ToShortTimeString() + " msk (время в пути " + for_velocities.Days + " суток " + for_velocities.Hours + " ч " + for_velocities.Minutes + " м " + for_velocities.Seconds + " c, средняя скорость " + Math.Round(velocity) + " км/с)"); 
                    point_string_for_velocities = point_string_for_velocities + "\tскорость по " + fluers[i].fluer_class;
                }
                today_log.Add("");
                // Both lists grow together and only for sources with a positive lead over the Dst
                // time, so they always have as many entries as only_outrunning_sources_82; the
                // average and the minimum and maximum below rely on that.
                List<double> average_velocities_outrunning_may_03_2012 = new List<double>();
                List<TimeSpan> time_delta_may_03_2012 = new List<TimeSpan>();

                // report holds the summary sentences for Отчет.txt. The _82 lists hold full table
                // rows split by the sign of the lead, the _80 lists the matching
                // scintillation-index lines, sources_information all such lines,
                // outrunning_and_highoutrunning_observed the raw source-list line of every matched
                // source, and lagging_to_mail the note lines for lagging sources.
                List<string> report = new List<string>();
                List<string> only_outrunning_sources_82 = new List<string>();
                List<string> only_lagging_sources_82 = new List<string>();
                List<string> outrunning_sources_80 = new List<string>();
                List<string> lagging_sources_80 = new List<string>();
                List<string> sources_information = new List<string>();
                List<string> outrunning_and_highoutrunning_observed = new List<string>();
                List<string> lagging_to_mail = new List<string>();
                // Each collected source is handled on its own; a failure for one logs and
                // continues with the next, so the event still produces output from the rest.
                foreach (Source_characteristics source in explisit_and_questionable_claimed_by_human)
                {
                    bool lagging = false;
                    string directory = folder_for_velocities; //this directory contains two subdirectories: one for outrunning one for lagging
                    // Starts at midnight of the scintillation day and is later moved by the
                    // Moscow-time offset; that shifted date is what names the signal, spectrum and
                    // picture files.
                    DateTime currentday_for_sources = Scintillation; DateTime next_day = currentday_for_sources.AddDays(1);
                    bool success_flag = true; //it's false when some source can't be cutted from full record, but we should try to cut others
                    bool thereaere_some_sources = false;
                    Source.Source_workpiece source_at_the_beginning = default(Source.Source_workpiece);
                    // Searches the month's source list for the first line that parses into a
                    // workpiece with the same name. That line is also saved for
                    // choosed_sources.txt, whatever the source's lead turns out to be.
                    foreach (string s in sources)
                    {
                        source_at_the_beginning = new Source.Source_workpiece(s);
                        if (source_at_the_beginning.Workpiece_is_sucesfully_maked && source_at_the_beginning.Name == source.name) { thereaere_some_sources = true; outrunning_and_highoutrunning_observed.Add(s); break; }
                    }
                    // A source with no match in the list is logged and skipped; nothing else is
                    // written for it.
                    if (thereaere_some_sources == false)
                    {
                        there_are_problems = true; log.Add("При обработке данных за " + Scintillation.ToLongDateString() + " возникла проблема:");
                        log.Add("Источник " + source.name + " не был найден в файле sources.txt");

                        log.Add(""); continue;
                    }
                    double precessed_A_sec, precessed_D_sec;
                    // Right ascension is passed as seconds of time (h*3600 + m*60 + s) and
                    // declination as seconds of arc, precessed from epoch 1950 to the observation
                    // year.
                    Astrometry.Precess(source_at_the_beginning.A_h * 3600 + source_at_the_beginning.A_m * 60 + source_at_the_beginning.A_s,
                                      source_at_the_beginning.D_degrees * 3600 + source_at_the_beginning.D_min * 60 + source_at_the_beginning.D_s,
                                      1950, currentday_for_sources.Year, out precessed_A_sec, out precessed_D_sec, out successfully, out message);
                    if (!successfully)
                    {
                        there_are_problems = true; log.Add("При вычислении координат источника " + source_at_the_beginning.Name + " на " + currentday_for_sources.Year + " г. произошла ошибка:"); log.Add(message); log.Add("Произведен переход к следующему источнику"); log.Add(""); continue;
                    }
                    double change_H, change_M, change_S; bool ambiguity; double? add_H, add_M, add_S;
                    // Converts the fixed star time of 8 h 0 m 0 s on this date into a Moscow-time
                    // offset, returned as hours, minutes and seconds.
                    Astrometry.Moscow_Solar_Time_From_Star_Time(currentday_for_sources, ly_azimut, ly_wide1, ly_wide2, out change_H, out change_M, out change_S, out ambiguity,
                          out add_H, out add_M, out add_S, out successfully, out message);
                    if (!successfully)
                    {
                        there_are_problems = true;
                        log.Add("При попытке вычислить московское время в " + ly_azimut + " " + ly_wide1 + " " + ly_wide2 + " звездного времени " + currentday_for_sources.Day + " " + currentday_for_sources.Month + " " + currentday_for_sources.Year + " произошла ошибка:");
                        log.Add(message); log.Add("Произведен переход к следующему источнику"); log.Add(""); continue;
                    }
                    // Near the boundary of a sidereal day two times can match. The main value is
                    // kept, the extra one is only logged, and processing continues.
                    if (ambiguity)
                    {
                        there_are_problems = true;
                        log.Add("При попытке вычислить московское время в " + ly_azimut + " " + ly_wide1 + " " + ly_wide2 + " звездного времени " + currentday_for_sources.Day + " " + currentday_for_sources.Month + " " + currentday_for_sources.Year + " обнаружена неоднозначность, связанная с границей звездных суток");
                        log.Add("Основным считается значение " + change_H + " " + change_M + " " + change_S);
                        log.Add("Добавочное значение " + add_H + " " + add_M + " " + add_S + " игнорируется");
                        log.Add("");
                    }

                    // With a star time of 28800 s, time_to_rest2000 is how far ahead the precessed
                    // right ascension lies: 36000 s gives 7200, 7200 s wraps around to 86400 -
                    // 28800 + 7200 = 64800, and an equal value leaves 0.
                    double star_time_without_change = ly_azimut * 3600 + ly_wide1 * 60 + ly_wide2;
                    double time_to_rest2000 = 0;
                    if (precessed_A_sec > star_time_without_change)
                    {
                        time_to_rest2000 = precessed_A_sec - star_time_without_change;
                        changes.Add(source_at_the_beginning.Name);
                    }
                    if (precessed_A_sec < star_time_without_change) time_to_rest2000 = 86400 - star_time_without_change + precessed_A_sec;
                    // The gap is divided by 1.0027379 before it is added to clock time, so 7200
                    // becomes about 7180.3.
                    double time_to_rest1950 = time_to_rest2000 / 1.0027379;
                    // The offset is added in three steps, moving currentday_for_sources from
                    // midnight to the moment of the fixed star time; the culmination time then
                    // follows by adding the scaled gap.
                    currentday_for_sources = currentday_for_sources.AddHours(change_H);
                    currentday_for_sources = currentday_for_sources.AddMinutes(change_M);
                    currentday_for_sources = currentday_for_sources.AddSeconds(change_S);
                    DateTime elongation_datetime = currentday_for_sources.AddSeconds(time_to_rest1950); //время кульминации в московском времени (в общем случае разных дат)

                    //STOP! теперь необходимо определить, к какой дате относится вычисленное московское время
                    double moonrise = 0, moonset = 0;
                    // Rise and set times are taken from the day on which culmination falls. A
                    // culmination on neither the shifted start date nor the day after
                    // scintillation is logged, and the source is skipped.
                    if (elongation_datetime.Date == currentday_for_sources.Date) { moonrise = moonrise_time1; moonset = moonset_time1; }
                    else if (elongation_datetime.Date == next_day.Date) { moonrise = moonrise_time2; moonset = moonset_time2; }
                    else
                    {
                        there_are_problems = true; log.Add("При вычислении момента кульминации источника " + source_at_the_beginning.Name + " произошла ошибка");
                        log.Add("Расчетная дата кульминации " + elongation_datetime.ToString() + ", что отличается от даты начала наблюдений " + currentday_for_sources.Day + " " + currentday_for_sources.Month + " " + currentday_for_sources.Year + " более чем на сутки");
                        continue;
                    }//Нашли дату для Scintillation или Scintillation.AddDays(1)
                     //определение элонгации источника
                    double elongation = Astrometry.Elongation_sec(precessed_A_sec, precessed_D_sec, moonrise, moonset, out successfully, out message) / 3600;
                    // Elongation_sec returns seconds, which are divided by 3600 above to give
                    // degrees; a failure logs the reason and skips the source.
                    if (!successfully) { there_are_problems = true; log.Add("При вычислении элонгации источника " + source_at_the_beginning.Name + " на " + elongation_datetime.ToString() + " произошла ошибка:"); log.Add(message); log.Add(""); continue; }
                    double radiuses = elongation * Math.PI / 180;
                    double sin_elongation = Math.Sin(radiuses);//вычисление элонгации
                    // velocity2 is a distance: 1.496e+08 times one minus the sine of the
                    // elongation. At 30 degrees the sine is 0.5, so it equals 7.48e+07.
                    double disrance = 1.496e+08; double velocity2 = disrance * (1 - sin_elongation);
                    string delta_sign = "";
                    // Rows for elongations above 80 degrees get a '!' after their speed.
                    if (elongation > 80) { delta_sign = "!"; }
                    // A positive time_delta means culmination came before the shifted Dst time (an
                    // outrunning source); zero or negative means lagging. velocity3 divides
                    // velocity2 by it, so 7.48e+07 over one day (86400 s) gives about 865.7.
                    TimeSpan time_delta = Dst.Subtract(elongation_datetime);
                    double velocity3 = velocity2 / time_delta.TotalSeconds;
                    if (time_delta.TotalSeconds > 0)
                    {
                        average_velocities_outrunning_may_03_2012.Add(velocity3);
                        time_delta_may_03_2012.Add(time_delta);
                        string spectrum_folder = @"\Кульминировавшие до падения Dst - спектры\";
                        // The source is cut from the day's record using its 1950 coordinates, not
                        // the precessed ones, with Svertka_regime.none.
                        Scintillating_source scint_source = new Scintillating_source(observations_1, source_at_the_beginning.A_h * 3600 + source_at_the_beginning.A_m * 60 + source_at_the_beginning.A_s, source_at_the_beginning.D_degrees * 3600 + source_at_the_beginning.D_min * 60 + source_at_the_beginning.D_s, 1950, Source.Svertka_regime.none, false);
                        // A cutting or spectrum failure clears success_flag, which later prints
                        // 'нет спектра' instead of the multiplier. The signal, spectrum and
                        // picture files below are still written for this source.
                        if (scint_source.Source_is_cutted_from_general_band_set == false)
                        {
                            success_flag = false; there_are_problems = true; 
                            log.Add("Источник " + source_at_the_beginning.Name + " не вырезан из файла за " + Scintillation.ToLongDateString() + " по следующе причине:"); 
                            foreach (string s in scint_source.Log_clone) log.Add(s); log.Add("");
                        }
                        else
                        {
                            scint_source.PowerSpectrum(Source.General_or_add_band_set.general_band_set, out successfully, out message);
                            if (!successfully)
                            {
                                success_flag = false; there_are_problems = true;
                                log.Add("При вычислении спектра мощности источника " + source_at_the_beginning.Name + " по фалу c началом наблюдений " + Scintillation.ToLongDateString() + " произошла ошибка: ");
                                log.Add(message); log.Add("");
                            }
                        }
                        // File names use the shifted date with a two-digit year, so a source X
                        // culminating on 5 March 2012 gives X_05_03_12.JPG.
                        string source_name = source_at_the_beginning.Name + "_" + currentday_for_sources.Day.ToString("d2") + "_" +
                            currentday_for_sources.Month.ToString("d2") + "_" +
                            (currentday_for_sources.Year-2000).ToString("d2") + ".JPG";

                        string picture_name_6 = source_name;
                        string directory_spectrum = directory + spectrum_folder + @"\" + source_at_the_beginning.Name + "_spectrum";
                        // Signal files for all outrunning sources share one folder, while each
                        // source gets its own spectrum folder that holds both the spectrum text
                        // and the picture.
                        string directory_signal = folder_for_velocities + @"\Кульминировавшие до падения Dst - исходный сигнал";
                        Directory.CreateDirectory(directory_spectrum); Directory.CreateDirectory(directory_signal);

                        // The signal file starts with a header: source name and coordinates,
                        // source file, svertka and median-filter flags, beam number, culmination
                        // and zero positions, and lengths. After that comes one sample per line of
                        // the initial signal.
                        StreamWriter file_with_signal_bounds_and_other_parameters = new StreamWriter(directory_signal + @"\" + source_at_the_beginning.Name + "_" + currentday_for_sources.Day.ToString("d2") + "_" + currentday_for_sources.Month.ToString("d2") + "_" + (currentday_for_sources.Year - 2000).ToString("d2") + "_signal.txt");
                        file_with_signal_bounds_and_other_parameters.WriteLine(source_at_the_beginning.Name + "    " + source_at_the_beginning.Coordinates_for_print);
                        file_with_signal_bounds_and_other_parameters.WriteLine("Исходный файл: " + observations_1.file_name);
                        file_with_signal_bounds_and_other_parameters.Write("Применялась ли свертка: "); if (scint_source.svertka_was_applied == true) file_with_signal_bounds_and_other_parameters.WriteLine("да"); else file_with_signal_bounds_and_other_parameters.WriteLine("нет");
                        file_with_signal_bounds_and_other_parameters.Write("Применялся ли медианный фильтр: "); if (scint_source.median_filter_was_applied == true) file_with_signal_bounds_and_other_parameters.WriteLine("да"); else file_with_signal_bounds_and_other_parameters.WriteLine("нет");
                        file_with_signal_bounds_and_other_parameters.WriteLine("Номер луча: " + scint_source.General_beam_number_BSA2);
                        file_with_signal_bounds_and_other_parameters.WriteLine("Номер точки кульминации в вырезанной записи: " + scint_source.Culmination_number_in_cutting_record);
                        file_with_signal_bounds_and_other_parameters.WriteLine("Номер точки кульминации в исходной записи: " + scint_source.Culmination_number_in_full_record);
                        file_with_signal_bounds_and_other_parameters.WriteLine("Номер точки левого нуля в вырезанной записи: " + scint_source.Left_zero_number_in_cutting_record);
                        file_with_signal_bounds_and_other_parameters.WriteLine("Номер точки правого нуля в вырезанной записи: " + scint_source.Right_zero_number_in_cutting_record);
                        file_with_signal_bounds_and_other_parameters.WriteLine("Точек в чистой длине источника (425s / cos d): " + scint_source.purely_source_lenght_point);
                        file_with_signal_bounds_and_other_parameters.WriteLine("Всего точек в записи: " + scint_source.Signal_lenght);
                        foreach (double s in scint_source.Initial_signal_in_general_band_set_clone) file_with_signal_bounds_and_other_parameters.WriteLine(s);
                        file_with_signal_bounds_and_other_parameters.Close();

                        // Unlike the other names here, the spectrum file uses the full four-digit
                        // year.
                        StreamWriter file_with_power_spectrum = new StreamWriter(directory_spectrum + @"\spectrum_" + source_at_the_beginning.Name + "_" + currentday_for_sources.Day.ToString("d2") + "_" +
                            currentday_for_sources.Month.ToString("d2") + "_" +
                            currentday_for_sources.Year + ".txt");
                        double[] power_spectrum = scint_source.Power_spectrum_in_general_band_set_clone; double current_frequency = 0.1;
                        for (int k = 0; k < power_spectrum.Length; k++)
                        {
                            // Row k's frequency is (k+1) times Hz_in_spectrum divided by
                            // point_quantity_in_power_spectrum, so the first row is one step above
                            // zero, not zero.
                            double frequency = (k + 1) * scint_source.Hz_in_spectrum / scint_source.point_quantity_in_power_spectrum;
                            double intensity = power_spectrum[k];
                            // Intensities above 10000 are printed with three decimals instead of
                            // four.
                            string intensity_as_string = intensity.ToString("f4"); if ((intensity / 10000) > 1) intensity_as_string = intensity.ToString("f3");
                            string line_to_print = frequency.ToString("f4") + "\t" + intensity_as_string;
                            // A third column of reference values 0.1, 0.2, ... is added while the
                            // running value stays below 1; later rows have only two columns.
                            if (current_frequency < 1) line_to_print = line_to_print + "\t" + current_frequency.ToString("f4");
                            current_frequency = current_frequency + 0.1;
                            // Only the first row carries a label with the source name and the
                            // scintillation date, and that date uses the full year.
                            if (k == 0) line_to_print = line_to_print + "\t" + source_at_the_beginning.Name + "_" + Scintillation.Day.ToString("d2") + "_" + Scintillation.Month.ToString("d2") + "_" + Scintillation.Year;

                            file_with_power_spectrum.WriteLine(line_to_print);
                        }
                        file_with_power_spectrum.Close();
                        Scintillating_source.DrawPicture drawer = new Scintillating_source.DrawPicture();

                        bool something_wrong_for_picture;
                        List<string> log_for_picture; //код для цветной картинки мерцаний
                        // The picture is drawn from the cut signal with
                        // Picture_height_regime.from_signal and Scint_index_in_picture.none.
                        // Problems are logged, but the returned bitmap is saved regardless.
                        Bitmap picture = drawer.Draw_Source_Picture(Scintillating_source.DrawPicture.Picture_height_regime.from_signal,
                                      Source.General_or_add_band_set.general_band_set, "", false, false, false, false, null, null, Scintillation,
                                      scint_source, null, Scintillating_source.DrawPicture.Scint_index_in_picture.none, out something_wrong_for_picture, out log_for_picture);
                        if (something_wrong_for_picture)
                        {
                            there_are_problems = true; log.Add("При рисовании картинки источника " + source_at_the_beginning.Name + ", вырезанного из файла за " + Scintillation.ToLongDateString() + ", возникли следующие проблемы:");
                            foreach (string s in log_for_picture) log.Add(s); log.Add("");
                        }
                        picture.Save(directory_spectrum + @"\" + picture_name_6);
                    }
                        //теперь остались скорости
                        string point_string_for_velosity = "";
                        // For each flare the speed is the distance times the sine of the
                        // elongation, divided by the seconds from flare to culmination. At 30
                        // degrees, 7.48e+07 over 2 days (172800 s) gives about 432.9, shown in the
                        // row as 430.
                        foreach (Fluer fluer in fluers)
                        {
                            double profile_length = disrance * sin_elongation;
                            TimeSpan for_velosity = elongation_datetime.Subtract(fluer.Fluer_datetime_msk);
                            double seconds = for_velosity.TotalSeconds;
                            double velosity = profile_length / seconds;
                            // Only outrunning sources feed the per-flare lists; those below 80
                            // degrees also feed the list used for the report's means, deviations
                            // and maxima.
                            if (time_delta.TotalSeconds > 0)
                            {
                                fluer.velocities_outrunning.Add(velosity);
                                if (elongation < 80)
                                    fluer.velocities_outrunning_less_80_degrees.Add(velosity);
                            }
                            double velosity_moody = Math.Round(velosity / 10) * 10;
                            point_string_for_velosity = point_string_for_velosity + "\t" + velosity_moody;
                        }
                            string mnojitel = "нет спектра";
                            if (success_flag)
                            {
                                // The multiplier is the square root of a fixed factor times
                                // disrance times the cosine of the elongation, divided by 1.04 and
                                // printed with four decimals. success_flag only changes for
                                // outrunning sources, so lagging ones always get a number.
                                double velocity1 = Math.Sqrt(0.008482300164692442528 * disrance * Math.Cos(radiuses)) / 1.04;
                                mnojitel = velocity1.ToString("f4");
                            }
                            double velocity_Moodyfied = Math.Round(velocity3 / 10) * 10;
                            // Row columns follow the header written later: name, elongation in
                            // degrees, multiplier, culmination date and time, rounded speed with
                            // the optional '!', lead in days, hours, minutes and seconds, one
                            // rounded speed per flare, then the category folder name.
                            string long_string = source_at_the_beginning.Name + "\t" +
                                        elongation.ToString("f1") + "\t" +
                                        mnojitel + "\t" +
                                        elongation_datetime.ToShortDateString() + " " + elongation_datetime.ToLongTimeString() + "\t" +
                                        velocity_Moodyfied + delta_sign + "\t" +
                                        time_delta.Days + " сут. " + time_delta.Hours +
                                        " ч. " + time_delta.Minutes + " м " + time_delta.Seconds + " c " + point_string_for_velosity + "\t" + source.characteristics;
                            
                            // A lead of exactly zero counts as lagging.
                            if (time_delta.TotalSeconds > 0) {only_outrunning_sources_82.Add(long_string); }
                            else {lagging = true; only_lagging_sources_82.Add(long_string); }

                            if (lagging)
                            {
                                double horizontal;

                                 double equatorial_ascention;
                                 double equatorial_declination;
                                
                                 
                                 // Each lagging source gets a note line with its reduced
                                 // coordinates rounded to whole numbers and printed with two
                                 // digits, the culmination and Dst times, and the lead; the notes
                                 // are saved later in the lagging folder.
                                 Astrometry.Coordinate_reduction(precessed_A_sec, out equatorial_ascention, out equatorial_declination, out horizontal);
                                 int horizontal1 = (int)Math.Round(equatorial_ascention);
                                 int vertical1 = (int)Math.Round(equatorial_declination);
                                 int horizontal_1 = (int)Math.Round(horizontal);
                                lagging_to_mail.Add(source_at_the_beginning.Name + "\tальфа " + Scintillation.Year.ToString() + " " + horizontal1.ToString("d2") + " " + vertical1.ToString("d2") + " " + horizontal_1.ToString("d2") + "   замерцал " + elongation_datetime.ToString() + " msk \t минимум Dst " + Dst.ToLongDateString() + " " + Dst.ToShortTimeString() + " msk" + "\t упреждение " + time_delta.Days + " сут. " + time_delta.Hours +" ч. " + time_delta.Minutes + " м " + time_delta.Seconds + "\tкатегория:" + source.characteristics);

                            }
                            string sources_information_from_file = ""; //Здесь перерасхода памяти нет (строка ссылка)
                            // The matching scintillation-index line is the first non-empty line
                            // whose first word equals the source name. If none matches, this is
                            // logged and the empty string is still added to the lists, which
                            // leaves a blank row in the tables.
                            foreach (string s in modifications) 
                                if (s != "")
                                {
                                    char[] delims0 = " \t".ToCharArray();
                                    string sorc = s.Split(delims0, StringSplitOptions.RemoveEmptyEntries)[0];
                                    if (sorc == source_at_the_beginning.Name)
                                    {
                                        sources_information_from_file = s;
                                        break;
                                    }
                                }
                            if (sources_information_from_file == "")
                            {
                                there_are_problems = true; log.Add("Источник " + source_at_the_beginning.Name + " не найден в файле индексов мерцаний за " + Scintillation.ToLongDateString());
                                log.Add("");
                            }

                            sources_information.Add(sources_information_from_file);
                            // Outrunning sources are also queued for the random sample as 'number
                            // date-text name'.
                            if (lagging == false)
                            {
                                outrunning_sources_80.Add(sources_information_from_file);
                                to_prove.Add(number_of_project + " " + text + " " + source_at_the_beginning.Name);
                            }
                            else lagging_sources_80.Add(sources_information_from_file);
                        
                }//конец foreach source
                // If every source was skipped, no result file is written for this event.
                if (only_outrunning_sources_82.Count == 0 && only_lagging_sources_82.Count == 0)
                { there_are_problems = true; log.Add("При обработке события " + file.Name + "произошла ошибка:"); log.Add("Не обработано ни одного источника"); continue; }
                // The header gets one velocity column per flare through
                // point_string_for_velocities, matching the per-flare values in each row.
                StreamWriter file_to_save; string header = "Источник\tэлонг_град\tМножитель для f\tЗамерцал по msk\tскорость 'мерцания - Dst'\tупреждение" +  point_string_for_velocities + "\tоткуда";
                if (only_outrunning_sources_82.Count != 0) //кульминировавшие источники
                {
                    // Rows are sorted as strings, so by source name first; lagging rows below are
                    // written in processing order.
                    string[] for_sorting = only_outrunning_sources_82.ToArray(); Array.Sort(for_sorting);
                    Directory.CreateDirectory(folder_for_velocities + @"\Кульминировавшие до падения Dst");
                    file_to_save = new StreamWriter(folder_for_velocities + @"\Кульминировавшие до падения Dst\Кульминировавшие до падения Dst.txt");
                    foreach (string s in today_log) file_to_save.WriteLine(s);
                    // The intro sentence says whether lagging sources also exist and were placed
                    // in the other file.
                    string word = "Все источники кульминировали до достижения минимума Dst-индексом"; if (only_lagging_sources_82.Count != 0) word = "Здесь приведены только источники, кульминировавшие до достижения минимума Dst-индексом";
                    file_to_save.WriteLine(word); file_to_save.WriteLine(); file_to_save.WriteLine(header); foreach (string s in for_sorting) file_to_save.WriteLine(s);
                    // Runs of tabs line the summary values up with the table columns: four tabs
                    // put the mean under the speed column, and two more lead to the per-flare
                    // means.
                    string point_string = ""; for (int i = 0; i < 4; i++) point_string = point_string + "\t";
                    // The average of velocity3 over all outrunning sources, whatever their
                    // elongation. The list is non-empty here because it grows together with
                    // only_outrunning_sources_82.
                    double average_velocity = average_velocities_outrunning_may_03_2012.ToArray().Average();
                    string first_string = "Среднее (при e<80 гр.):" + point_string + Math.Round(average_velocity);
                    point_string = ""; for (int i = 0; i < 2; i++) point_string = point_string + "\t";
                    first_string = first_string + point_string;
                    string standart_deviation = "";
                    string standart_deviation_word = "";
                    string percentage_deviation = "";
                    string percentage_deviation_word = "";
                    string maximum = "";
                    string maximum_word = "";
                    string percentage_difference_to_maximum = "";
                    string percentage_difference_to_maximum_word = "";
                    string average_for_these_fluers = "";
                    string average_for_these_fluers_word = "";
                    string fluer_classes = "";
                    string velocities_in_points = "";
                    // For each flare, joined text is built with ', ' between items and ' и '
                    // before the last, so three flares give 'X1, M2 и C3'. The tab-separated
                    // strings go to the file and the joined ones to the report.
                    for (int i = 0; i < fluers.Length; i++)
                    {
                        fluer_classes += fluers[i].fluer_class;
                        velocities_in_points += 10 * Math.Round(fluers[i].average_velosity / 10);
                        if (i == fluers.Length - 2) { fluer_classes += " и "; velocities_in_points += " и "; }
                        else if (i != fluers.Length - 1) { fluer_classes += ", "; velocities_in_points += ", "; }

                        double[] velocities_array = fluers[i].velocities_outrunning_less_80_degrees.ToArray();
                        // These statistics use only outrunning speeds below 80 degrees; an empty
                        // list makes the mean and the maximum NaN through DefaultIfEmpty.
                        double average_velosity_ineration = velocities_array.DefaultIfEmpty(double.NaN).Average();
                        // The percentage is taken against the flare's flare-to-Dst speed: 866
                        // against a mean of 433 gives 100*(866 - 433)/866 = 50%.
                        double average_difference_millage = 100 * (fluers[i].average_velosity - average_velosity_ineration) / fluers[i].average_velosity;
                        double sum = 0;
                        foreach (double velosity in fluers[i].velocities_outrunning_less_80_degrees) sum = sum + Math.Pow(velosity - average_velosity_ineration, 2);
                        // The standard deviation divides by the count minus one, so a single value
                        // gives 0/0, which is NaN and is printed as such.
                        double st_devation = Math.Sqrt(sum / (fluers[i].velocities_outrunning_less_80_degrees.Count - 1));
                        double maximum_iteration = velocities_array.DefaultIfEmpty(double.NaN).Max();
                        double np_max = 100 * (fluers[i].average_velosity - maximum_iteration) / fluers[i].average_velosity;
                        string zpt_ititer = ", "; if (i==fluers.Length -2) zpt_ititer = " и ";
                        if (i== fluers.Length -1) zpt_ititer = "";
                        // The deviation is shown rounded to tens and as a percentage of the mean:
                        // 43 km/s on a mean of 430 prints '40 км/с (10%)'.
                        standart_deviation += 10 * Math.Round(st_devation / 10) + " км/с (" + Math.Round(100 * st_devation / average_velosity_ineration) + "%)\t";
                        standart_deviation_word += 10 * Math.Round(st_devation / 10) + " км/с (" + Math.Round(100 * st_devation / average_velosity_ineration) + "%)" + zpt_ititer;
                        average_for_these_fluers += 10 * Math.Round(average_velosity_ineration / 10) + "\t";
                        average_for_these_fluers_word += 10 * Math.Round(average_velosity_ineration / 10) + zpt_ititer;
                        percentage_deviation += Math.Round(average_difference_millage) + "%\t";
                        percentage_deviation_word += Math.Round(average_difference_millage) + "%" + zpt_ititer;

                        maximum += 10 * Math.Round(maximum_iteration / 10) + "\t";
                        maximum_word += 10 * Math.Round(maximum_iteration / 10) + zpt_ititer;
                        percentage_difference_to_maximum += Math.Round(np_max) + "%\t";
                        percentage_difference_to_maximum_word += Math.Round(np_max) + "%" + zpt_ititer;
                    }
                    // The mean line holds the overall mean first, then each flare's mean.
                    first_string = first_string + average_for_these_fluers + "\t";
                    file_to_save.WriteLine(first_string);

                    // Six tabs move the per-flare values of the remaining rows under the per-flare
                    // columns.
                    point_string = ""; for (int i = 0; i < 6; i++) point_string = point_string + "\t";
                    first_string = "Стандартное отклонение" + point_string + standart_deviation;
                    file_to_save.WriteLine(first_string);
                    first_string = "Разница со скоростю 'рентген-Dst' в процентах от последней:"; first_string = first_string + point_string + percentage_deviation;
                    file_to_save.WriteLine(first_string);
                    first_string = "Максимум:" + point_string + maximum;
                    file_to_save.WriteLine(first_string);
                    first_string = "Разница со скоростю 'рентген-Dst' в процентах от последней:" + point_string + percentage_difference_to_maximum;
                    file_to_save.WriteLine(first_string);
                    // The report opens with the count of outrunning sources and says whether any
                    // lagging ones exist.
                    file_to_save.Close(); first_string = Scintillation.ToLongDateString() + " найдено " + only_outrunning_sources_82.Count + " явно замерцавших источников";
                    if (only_lagging_sources_82.Count == 0) first_string = first_string + ". Все источники кульминировали до достижения минимума Dst-индексом.";
                    else first_string = first_string + ", кульминировавших до достижения минимума Dst-индексом.";
                    report.Add(first_string);

                    // delta_max is reused to hold the minimum, so the sentence gives the range
                    // from the longest lead to the shortest.
                    TimeSpan[] deltas = time_delta_may_03_2012.ToArray();
                    TimeSpan delta_max = deltas.Max();
                    string delta_max_str = delta_max.Days + " сут. " + delta_max.Hours + " ч. " + delta_max.Minutes + " м";
                    delta_max = deltas.Min();
                    string delta_min_str = delta_max.Days + " сут. " + delta_max.Hours + " ч. " + delta_max.Minutes + " м.";
                    report.Add("Упреждения составляют от " + delta_max_str + " до " + delta_min_str);
                    report.Add("Средние ('рентген-Dst') скорости по вспышкам " + fluer_classes + " составляют " + velocities_in_points + " км/с, соответственно.");
                    report.Add("Скорости 'Рентген-мерцания' составляют в среднем " + average_for_these_fluers_word + " км/с, соответственно.");
                    report.Add("Стандартные отклонения " + standart_deviation_word + ", соответственно.");
                    report.Add("Разница с соответствующими скоростями 'рентген-Dst' в процентах от последних составляет " + percentage_deviation_word + ", соответственно.");
                    report.Add("Максимальные (для элонгаций <80 градусов) скорости 'Рентген-мерцания' " + maximum_word + " км/с, соответственно.");
                    report.Add("Разница с соответствующими скоростями 'рентген-Dst' в процентах от последних " + percentage_difference_to_maximum_word + ", соответственно.");
                    // The last report line repeats the overall mean of velocity3, rounded to tens.
                    report.Add("Скорость 'мерцания-Dst' (для элонгаций <80 градусов) в среднем " + 10 * Math.Round(average_velocity / 10) + " км/с.");
                }  
                if (only_lagging_sources_82.Count != 0)//отставшие источники
                {
                    string[] for_sorting = only_lagging_sources_82.ToArray();
                    Directory.CreateDirectory(folder_for_velocities + @"\Кульминировавшие после падения Dst");
                    file_to_save = new StreamWriter(folder_for_velocities + @"\Кульминировавшие после падения Dst\Кульминировавшие после падения Dst.txt");
                    foreach (string s in today_log) file_to_save.WriteLine(s);
                    string word = "Все источники кульминировали после достижения минимума Dst-индексом"; if (only_outrunning_sources_82.Count != 0) word = "Здесь приведены только источники, кульминировавшие после достижения минимума Dst-индексом";
                    file_to_save.WriteLine(word); file_to_save.WriteLine(); file_to_save.WriteLine(header); foreach (string s in for_sorting) file_to_save.WriteLine(s);
                    file_to_save.Close();
                    // When every source lagged, this is the only report sentence for the event.
                    if (only_outrunning_sources_82.Count == 0) report.Add(Scintillation.ToLongDateString() + " найдено " + only_lagging_sources_82.Count + " явно замерцавших источников, но все они кульминировали после достижения минимума Dst-индексом.");
                }  //для отставших
                // The report and the sorted list of matched source-list lines are written for
                // every event that gets this far.
                file_to_save = new StreamWriter(folder_for_velocities + @"\Отчет.txt");
                    foreach (string s in report) file_to_save.WriteLine(s); file_to_save.Close(); //отчет - заключительное слово
                    file_to_save = new StreamWriter(folder_for_velocities + @"\choosed_sources.txt");
                    string[] for_sort2 = outrunning_and_highoutrunning_observed.ToArray(); Array.Sort(for_sort2);
                    foreach (string s in for_sort2) file_to_save.WriteLine(s);
                    file_to_save.Close();
                    //для всех источников, прошедших через точку кульминировавшие, отснявшиеся и не кульинировавшие
                    file_to_save = new StreamWriter(folder_for_velocities + @"\csint_indexes_ration.txt");
                    // Fixed header for the scintillation-index tables; the rows are the matched
                    // lines copied unchanged and sorted as strings.
                    string words = "Имя                     координаты 2011г. элонг_гр.      m/m_вч_спектр       m/m_вч_3с       m/m_вч_класс         m-m_вч_спектр             m-m_вч_3с             m-m_вч_класс";
                    file_to_save.WriteLine(words); string[] array_for_sorting = sources_information.ToArray(); Array.Sort(array_for_sorting);
                    foreach (string s in array_for_sorting) file_to_save.WriteLine(s); file_to_save.Close();
                    // The split tables go into the folders created above, so each is written only
                    // when its group of sources is non-empty.
                    if (only_outrunning_sources_82.Count != 0)
                    {
                        file_to_save = new StreamWriter(folder_for_velocities + @"\Кульминировавшие до падения Dst\csint_indexes_ration_for_outrunning.txt");
                        file_to_save.WriteLine(words);
                        string[] for_sorting = outrunning_sources_80.ToArray(); Array.Sort(for_sorting);
                        foreach (string s in for_sorting) file_to_save.WriteLine(s);
                        file_to_save.Close();
                    }
                    if (only_lagging_sources_82.Count != 0)
                    {
                        file_to_save = new StreamWriter(folder_for_velocities + @"\Кульминировавшие после падения Dst\csint_indexes_ration_for_lagging.txt");
                        file_to_save.WriteLine(words);
                        string[] for_sorting = lagging_sources_80.ToArray(); Array.Sort(for_sorting);
                        foreach (string s in for_sorting) file_to_save.WriteLine(s);
                        file_to_save.Close();
                        // The notes for lagging sources are sorted and saved next to their table.
                        string[] words_for_savings = lagging_to_mail.ToArray(); Array.Sort(words_for_savings);
                        file_to_save = new StreamWriter(folder_for_velocities + @"\Кульминировавшие после падения Dst\Объяснительные от опоздавших.txt");
                        foreach (string s in words_for_savings) file_to_save.WriteLine(s);
                        file_to_save.Close();
                    }
            }//конец foreach file
            // After all events, ten lines are drawn at random from to_prove with repetition
            // allowed, so the same source can appear more than once; the file is in the current
            // directory.
            StreamWriter out_stream = new StreamWriter("sources_for_prove.txt");
            Random rand = new Random();
            if (to_prove.Count != 0)
            {
                for (int i = 0; i < 10; i++)
                {
                    int index = rand.Next(to_prove.Count);
                    out_stream.WriteLine(to_prove[index]);
                }
                out_stream.Close();
                // changes.txt is written only when at least one event produced an outrunning
                // source.
                out_stream = new StreamWriter("changes.txt");
                foreach (string s in changes) out_stream.WriteLine(s);
                out_stream.Close();
            }
            }
            // log.txt is written even when the events folder is missing, and it replaces the
            // previous file on each run.
            StreamWriter log_stream = new StreamWriter("log.txt");
            foreach (string s in log) log_stream.WriteLine(s);
            log_stream.Close();
        }

    }
}
