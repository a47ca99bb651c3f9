/*
 * Two Form1 routines turn observation files into text reports. Rectangle_Search reads each hour
 * file listed in Settings and can keep only hours whose end falls on the requested dates. It
 * gathers the steps found per date, groups them by centre point into lines of the form "hours:
 * centres", merges dates that have identical results and rewrites Rectangles.txt in the exe
 * folder. Calibration_by_sources takes a source that has already been cut, calibrates it band by
 * band through Band_calibration_by_sources and hands each band's result back to the source. It
 * then writes a table of per-band and averaged sigmas and flux densities in ADC and Jan units.
 * Both routines collect messages in a log list and set there_are_problems instead of stopping at
 * the first bad file or band.
 */
using System;
using System.Runtime.InteropServices;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Little_useful_programs;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        #region Прямоугольники

        /// <summary>
        /// Поиск прямоугольников.
        /// </summary>
        /// <param name="input_dates">Если не null, вычисляет только для часов, лежащих в диапазоне дат. Иначе - все часы,
        /// указанные в Settings.</param>
        /// <param name="only_not_standart">Выводит сообщения только о ситуациях, не соответствующих стандарту.
        /// Прямоугольники при этом, кроме стандартного, ищет весь заданный диапазон.</param>
        private void Rectangle_Search(List<DateTime> input_dates, bool only_not_standart, out bool there_are_problems, out List<string> log)
        {
            DateTime begin = DateTime.Now;
            there_are_problems = false;
            // The out parameters are assigned first so that every early return leaves the caller
            // with a valid, possibly empty log.
            log = new List<string>();
            bool parameter_is_correct;
            string parameter_log;

            //Определим необходимую информацию для вывода стандартного местоположения прямоугольника.
            int standart_rect_center_point = 3093;
            double bsa3_d_point = 0.0999424;
            // The defaults apply to every data type other than Bsa1. Bsa1 switches to its own
            // centre point and a finer step.
            if (BSA_parameters.choosed_data_type == BSA_parameters.data_type.Bsa1)
            {
                standart_rect_center_point = 24740;
                bsa3_d_point = 0.0124928;
            }
            // Tolerance in points, equal to the number of steps in 1.0. With the default 0.0999424
            // it is Round(10.006) = 10 points, and for Bsa1 it is Round(80.05) = 80 points. A step
            // centre within this many points of standart_rect_center_point counts as standard.
            int plus_minus = (int)Math.Round(1.0 / bsa3_d_point);
            // The standard hours are used only when only_not_standart is set. They are removed
            // from a standard centre's hours and are also used to report which expected hours
            // lacked a standard step.
            int[] standart_hours = BSA_parameters.Standart_file_name_hours_contained_rectangle();
            // This check comes before any file is read. Returning here shows only the message box
            // and leaves there_are_problems false and the log empty.
            if (Settings.way_to_initial_file_mass == null)
            {
                MessageBox.Show("Before clicking the 'Get Started' button, select the files with observational data.");
                return;
            }
            // These three lists are parallel and share one index per calendar date. date_list[i]
            // holds the end time of the first file seen for that date, all_rectangles_list[i]
            // holds every step found in that date's files, and hour_list[i] holds the hours read.
            List < List <Scintillating_source> > all_rectangles_list = new List<List<Scintillating_source>>();            // Список прямоугольников для заданного диапазона минут.
            List<DateTime> date_list = new List<DateTime>();                                                        //(и списка часов)
            List<List<int>> hour_list = new List<List<int>>();
            foreach (string path in Settings.way_to_initial_file_mass)
            {
                // A file that cannot be read is logged together with its own log and then skipped,
                // so one bad file does not stop the run.
                Current_hour current_hour = new Current_hour(path);
                if (current_hour.input_is_correct == false)
                {
                    there_are_problems = true;
                    log.Add("При попытке считать файл " + path + " произошла ошибка:");
                    foreach (string record in current_hour.Log_clone())
                        log.Add(record);
                    log.Add("");
                    continue;
                }


                //Случай, когда поиск прямоугольников производится только для заданных дней:
                if (input_dates != null && input_dates.Count > 0)
                {
                    // Adding one hour to the start time gives the hour at which the file ends. The
                    // date filter and the hour keys both use this end time, so a file starting at
                    // 23:00 on the 5th belongs to the 6th as hour 00.
                    DateTime current_date = current_hour.begin_of_observation_DateTime.AddHours(1.0);
                    bool found = false;
                    for (int i = 0; i < input_dates.Count; i++)
                    {
                        if (current_date.Date == input_dates[i].Date)
                        {
                            found = true;
                            break;
                        }
                    }
                    if (found == false)
                        continue;
                }


                // If the step search fails, the file is skipped after logging. Its hour is then
                // not added to hour_list and does not appear among the checked hours.
                List<Scintillating_source> found_rectangles = current_hour.Rectangle_search(null, null, 1, 1, BSA_parameters.band_quantity_in_one_beam + 1,
                    out parameter_is_correct, out parameter_log);
                if (parameter_is_correct == false)
                {
                    there_are_problems = true;
                    log.Add("При попытке найти ступеньки в файле " + path + " возникли проблемы:");
                    log.Add(parameter_log);
                    log.Add("");
                    continue;
                }
                // Each found step is drawn into a Finded_rectangles subfolder, which is created
                // the first time it is needed. A drawing's log is kept only when
                // creation_is_correct is true.
                if (Rectangle_drowing_checkBox.Checked)
                {
                    for (int i = 0; i < found_rectangles.Count; i++)
                    {
                        string directory = Settings.way_to_result_directory + "\\Finded_rectangles";
                        if (!Directory.Exists(directory))
                            Directory.CreateDirectory(directory);
                        
                        Rectangle_drowing(found_rectangles[i], directory, out bool creation_is_correct, out List<string> creation_log);
                        if (creation_is_correct)
                        {  
                            log.AddRange(creation_log);
                            log.Add("");
                        }
                    }
                }

                //Заполняем списки найденных прямоугольников.
                bool record_already_exist = false;
                // The same end-hour shift as in the date filter, so grouping and filtering agree
                // on which date a file belongs to.
                DateTime current_date_time = current_hour.begin_of_observation_DateTime.AddHours(1.0);
                {
                    int hour = current_date_time.Hour;

                    //Если дата уже встречалась, добавляем прямоугольники к определенной записи
                    for (int i = 0; i < date_list.Count; i++)
                    {
                        // This is a linear search by calendar date. On a match, the steps and the
                        // hour are appended, and the time first stored in date_list stays
                        // unchanged.
                        if (date_list[i].Date == current_date_time.Date)
                        {
                            record_already_exist = true;
                            all_rectangles_list[i].AddRange(found_rectangles);
                            hour_list[i].Add(hour);
                            break;
                        }
                    }

                    //Иначе - добавим новую запись
                    if (record_already_exist == false)
                    {
                        date_list.Add(current_date_time);
                        // The list returned by Rectangle_search becomes this date's list itself,
                        // and steps from later files of the same date are appended to it.
                        all_rectangles_list.Add(found_rectangles);
                        hour_list.Add(new List<int>());
                        hour_list[hour_list.Count - 1].Add(hour);
                    }
                }
            }

            // Per-date results use the same index as date_list: an optional warning message and
            // the text lines of that date.
            string[] there_are_not_standart_rects_message = new string[date_list.Count];
            List<string>[] rect_lists = new List<string>[date_list.Count];


            for (int i = 0; i < date_list.Count; i++)
            {
                //Подсчитаем количество ступенек. Если ступенек больше одной, будет выведена лишняя информация.
                List<int> found_rays = new List<int>();
                for (int j = 0; j < all_rectangles_list[i].Count; j++)
                {
                    // Culmination_number_in_full_record serves as the step's centre point.
                    // found_rays collects the distinct centres in first-seen order.
                    int current_ray = all_rectangles_list[i][j].Culmination_number_in_full_record;
                    if (!found_rays.Contains(current_ray))
                        found_rays.Add(current_ray);
                }


                //Удалим все ступеньки, центр которых не попадает в точку, указанную в стандартной величине.
                //По ним потом отдельно ругаемся.
                if (only_not_standart)
                {
                    // In only_not_standart mode, a date gets a warning when none of its centres
                    // lies within plus_minus of the standard point. With tolerance 10, centres
                    // 3090 and 5000 give |3090 - 3093| = 3, so 3090 is standard and no warning is
                    // set.
                    bool must_not_rub = false;
                    foreach (int ray in found_rays)
                    {
                        if (Math.Abs(ray - standart_rect_center_point) <= plus_minus)
                        {
                            must_not_rub = true;
                            break;
                        }
                    }
                    if (must_not_rub == false)
                        there_are_not_standart_rects_message[i] = "Не найдено ступенек со стандартной точкой центра.";
                }

                //Выводить найденные прямоугольники будем построчно. Каждая строка - отдельный луч.
                //Распределим часы по строкам.
                List<int>[] different_rays_hours_list = new List<int>[found_rays.Count];
                // For each distinct centre, the hours come from each step's own
                // observation_datetime_msk plus one hour. An hour counts only if it lands on the
                // date of date_list[i].
                for (int k = 0; k < found_rays.Count; k++)
                {
                    different_rays_hours_list[k] = new List<int>();
                    for (int j = 0; j < all_rectangles_list[i].Count; j++)
                    {
                        if (all_rectangles_list[i][j].Culmination_number_in_full_record == found_rays[k])
                        {
                            DateTime record_date_time = all_rectangles_list[i][j].observation_datetime_msk.AddHours(1.0);
                            if (record_date_time.Date == date_list[i].Date)
                            {
                                int hour = record_date_time.Hour;
                                different_rays_hours_list[k].Add(hour);
                            }
                        }
                    }
                }

                //Выводим для каждого луча.
                List<string> rect_list = new List<string>();

                //Создадим список стандартных часов, чтобы проверять на неопознанные часы в только неправильном варианте.
                List<int> standart_hours_list = null;
                // standart_hours_list starts with every standard hour, and each standard hour seen
                // on a standard centre is removed from it. What remains at the end are standard
                // hours with no standard step. In full mode it stays null, so that message is
                // never produced.
                if (only_not_standart)
                    standart_hours_list = standart_hours.ToList<int>();
                for (int j = 0; j < found_rays.Count; j++)
                {
                    // Centres set to -1 by the merge below are skipped here. This is how a centre
                    // merged into an earlier line is printed only once.
                    if (found_rays[j] >= 0)
                    {
                        string s = "";

                        //Если среди часов есть стандартные, то рассматриваем только нестандартные, если надо.
                        int[] current_hours;
                        // For a standard centre, its standard hours are taken out, and if nothing
                        // else remains the centre produces no line. With standard hours {1, 5, 9}
                        // and centre 3093 seen at {1, 5, 9, 13}, the line is "13: 3093".
                        if (only_not_standart && Math.Abs(found_rays[j] - standart_rect_center_point) <= plus_minus)
                        {
                            foreach (int record in standart_hours)
                            {
                                if (different_rays_hours_list[j].Contains(record))
                                    standart_hours_list.Remove(record);
                            }
                            foreach (int record in standart_hours)
                                different_rays_hours_list[j].Remove(record);
                            if (different_rays_hours_list[j] == null || different_rays_hours_list[j].Count == 0)
                                continue;
                        }

                        // The hours are sorted and formatted as two digits, so hours {13, 1} for
                        // centre 3093 give "01, 13: 3093".
                        current_hours = different_rays_hours_list[j].ToArray();
                        Array.Sort(current_hours);
                        for (int k = 0; k < current_hours.Length - 1; k++)
                            s += current_hours[k].ToString("d2") + ", ";
                        s += current_hours[current_hours.Length - 1].ToString("d2") + ": ";
                        s += found_rays[j];

                        //Перебираем все последующие лучи, ищем лучи с идентичными часами. Если выводим что-либо, то ставим лучу индекс -1.
                        for (int k = j + 1; k < found_rays.Count; k++)
                        {
                            // A later centre joins this line when its hour list has the same count
                            // and contains every hour listed here. For example, 3093 at {1, 5} and
                            // 4100 at {5, 1} give "01, 05: 3093, 4100", and 4100 is then set to
                            // -1.
                            if (different_rays_hours_list[k].Count != current_hours.Length)
                                continue;
                            bool equal_hours = true;
                            foreach(int hour in current_hours)
                            {
                                if (!different_rays_hours_list[k].Contains(hour))
                                {
                                    equal_hours = false;
                                    break;
                                }
                            }
                            if (equal_hours)
                            {
                                s += ", " + found_rays[k];
                                found_rays[k] = -1;
                            }
                        }
                        rect_list.Add(s);
                    }
                }
                // This replaces any earlier warning for the date with the list of standard hours
                // that had no standard step.
                if (standart_hours_list != null && standart_hours_list.Count > 0)
                {
                    there_are_not_standart_rects_message[i] = "Не найдены стандартно расположенные ступеньки в часах: ";
                    foreach (int hour in standart_hours_list)
                        there_are_not_standart_rects_message[i] += hour.ToString("d2") + " ";
                }
                rect_lists[i] = rect_list;
            }

            // Составим список наборов часов с совпадающим содержанием прямоугольников
            List<DateTime>[] date_intervals = new List<DateTime>[rect_lists.Length];
            // The copy is taken before entries of date_list are zeroed below, so the checked-dates
            // section still prints every date.
            List<DateTime> checked_dates = new List<DateTime>(date_list);
            for (int i = 0; i < rect_lists.Length; i++)
            {
                // Year >= 2000 separates real dates from the new DateTime(0) markers, which fall
                // in year 1 and stand for dates already merged into an earlier group.
                if (date_list[i].Year >= 2000)
                {
                    date_intervals[i] = new List<DateTime>();
                    date_intervals[i].Add(date_list[i]);
                    
                    for (int j = i + 1; j < rect_lists.Length; j++)
                    {
                        // Two dates match when their warnings are equal (two nulls count as equal)
                        // and they have the same number of lines, with every line of i also
                        // present in j. Date j then joins group i and is marked, so it neither
                        // starts a group nor is printed on its own.
                        if (rect_lists[i].Count == rect_lists[j].Count && there_are_not_standart_rects_message[i] == there_are_not_standart_rects_message[j])
                        {
                            bool there_is_different_record = false;
                            foreach (string record in rect_lists[i])
                            {
                                if (!rect_lists[j].Contains(record))
                                {
                                    there_is_different_record = true;
                                    break;
                                }
                            }
                            if (there_is_different_record == false)
                            {
                                date_intervals[i].Add(date_list[j]);
                                date_list[j] = new DateTime(0);
                            }
                        }
                    }
                }
            }



            StreamWriter file = null;
            string path_to_exe = Settings.way_to_exe_file_directory;
            string name_of_result_file = path_to_exe + "\\Rectangles.txt";
            try
            {
                // File.Delete does not throw when the file is absent. Any failure in deleting or
                // opening the file is logged, and nothing is written.
                File.Delete(name_of_result_file);
                file = new StreamWriter(name_of_result_file);
            }
            catch
            {
                there_are_problems = true;
                log.Add("Не удалось перезаписать файл по адресу " + name_of_result_file);
                log.Add("Проверьте, не занят ли файл другим процессом.");
                return;
            }

            file.WriteLine("! В этом файле задается расположение ступенек.");
            file.WriteLine("! Например, строка");
            file.WriteLine("! 1, 5, 9, 13, 17, 21: 3093");
            file.WriteLine("! означает, что в каждом из файлов с наблюдениями,");
            file.WriteLine("! ЗАКОНЧИВШИМИСЯ в 01:00, 05:00, 09:00 и т.д. ,");
            file.WriteLine("! есть ровно одна ступенька, и ее центр расположен в точке 3093.");
            file.WriteLine();
            file.WriteLine("! При указании центра ступеньки допускается ошибка плюс-минус " + 10.0 + " секунд,");
            file.WriteLine("! программа сама определит его точное местоположение.");
            file.WriteLine();
            file.WriteLine("! Посторонние строки (комментарии) в этом файле допустимы,");
            file.WriteLine("! но они должны предваряться восклицательным знаком, если содержат двоеточие");
            file.WriteLine("! (если не содержат, то могут и не предваряться).");
            file.WriteLine();

            // The standard settings are listed only in only_not_standart mode, because only in
            // that mode do the lines omit standard steps.
            if (only_not_standart)
            {
                file.WriteLine("! Стандартное расположение ступенек:");
                file.WriteLine("! Часы: " + Servis.Diapason_print(standart_hours));
                file.WriteLine("! Центр ступеньки в точке " + standart_rect_center_point + " плюс-минус " + plus_minus + " ТОЧЕК.");
                file.WriteLine("! В файл выводится только информация об отклонениях от стандартной ситуации.");
                file.WriteLine();
            }

            //Сведения о проверенных файлах
            file.WriteLine("! Проверенные даты и часы:");
            // The loop runs over date_list but reads checked_dates and hour_list, which have the
            // same length and keep the original dates.
            for (int i = 0; i < date_list.Count; i++)
            {
                string s = "! " + checked_dates[i].ToLongDateString() + " : " + Servis.Diapason_print(hour_list[i].ToArray());
                file.WriteLine(s);
            }
            file.WriteLine();

            // all_ok stays true only when no group printed anything. In that case a closing line
            // states, depending on the mode, that no deviations or no steps were found.
            bool all_ok = true;
            for (int i = 0; i < date_intervals.Length; i++)
            {
                // Dates that were merged into an earlier group are skipped here.
                if (date_list[i].Year < 2000)
                    continue;

                // A group header is printed when the group has a warning (shown only in
                // only_not_standart mode) or at least one line. The header's date range covers
                // every date merged into the group.
                if (there_are_not_standart_rects_message[i] != null && only_not_standart && there_are_not_standart_rects_message[i] != "" ||
                    rect_lists[i] != null && rect_lists[i].Count > 0)
                { 
                    file.WriteLine("! по датам: " + Servis.Date_diapason_print(date_intervals[i]));
                    all_ok = false;
                }
                if (there_are_not_standart_rects_message[i] != null && only_not_standart && there_are_not_standart_rects_message[i] != "")
                    file.WriteLine("! " + there_are_not_standart_rects_message[i]);
                if (rect_lists[i] != null && rect_lists[i].Count > 0)
                {
                    // The lines are sorted as text, which works for the two-digit hour prefixes,
                    // for example "01, 05: ..." comes before "13: ...".
                    string[] array = rect_lists[i].ToArray();
                    Array.Sort(array);
                    foreach (string record in array)
                        file.WriteLine(record);
                }
            }
            if (all_ok)
            {
                file.WriteLine();
                if (only_not_standart)
                    file.WriteLine("! Отклонений от стандартной ситуации не обнаружено.");
                else
                    file.WriteLine("! Ступенек не обнаружено.");
            }
            file.Close();
        }
        #endregion

        #region Калибровки (одиночный источник)

        /// <summary>
        /// input_is_correct is false when the source cannot be calibrated at all, either because it
        /// is not cut or because no band gave a result. there_are_problems also reports partial
        /// trouble. current_hours is passed unchanged to both the band calibration and
        /// source.Calibration_by_sources.
        /// </summary>
        private void Calibration_by_sources(List<Current_hour> current_hours, Scintillating_source source, string source_name, string way_to_directory, out bool input_is_correct, out bool there_are_problems, out List<string> log)
        {
            input_is_correct = true;
            there_are_problems = false;
            log = new List<string>();
            bool parameter_is_correct;
            List<string> parameter_log;

            List<string> record_list = new List<string>();


            //Вырежем источник
            if (source.Source_is_cutted_from_general_band_set == false)
            {
                // The source must already be cut, because this method does not cut it. An uncut
                // source returns here with the source's own log and no file is written.
                input_is_correct = false;
                log.Add("Источник невозможно откалибровать, т.к. он не вырезан.");
                log.AddRange(source.Log_clone);
                return;
            }

            //Если источник вырезан, то дальше нужно анализировать его файл.

            //Калибруем источник во всех полосах.
            FileInfo clear_fileInfo = new FileInfo(source.general_file_way);
            // The folder of the source's cut file is the working directory for band calibration,
            // while reports go to way_to_directory.
            string directory_for_work = clear_fileInfo.DirectoryName;

            // The per-band arrays read later from the source are indexed the same way as
            // source_bands, so the table rows can take their labels from source_bands[j].
            BSA_parameters.BSA3_band[] source_bands = source.General_band_set_sum_as_set;
            for (int j = 0; j < source_bands.Length; j++)
            {
                string band_header_ADC = source_bands[j].inscription + " (ADC)";
                string band_header_JAN = source_bands[j].inscription + " (Jan)";

                //Калибруем источник.
                Band_calibration_by_sources.Band_calibration(current_hours, directory_for_work,
                    source.observation_datetime_msk, source_bands[j], Calibration_source_drowing_checkBox.Checked, Calibration_sources_print_checkBox.Checked, way_to_directory,
                    out double sun_temperature, out List<Source.Source_workpiece> sourceReference, out parameter_is_correct,
                    out bool band_problems, out List<string> band_log);
                // The problem flag is raised whether or not the band calibration as a whole
                // succeeded.
                if (band_problems)
                    there_are_problems = true;

                // On failure, the band log is framed with a heading and the band inscription, and
                // the band is skipped, so source.Calibration_by_sources is not called for it. On
                // success with problems, the same framing is used with a different wording and
                // processing continues.
                if (parameter_is_correct == false)
                {
                    band_log.Insert(0, "При попытке откалибровать полосу со следующими параметрами");
                    band_log.Insert(1, source_bands[j].inscription);
                    band_log.Insert(2, "произошла ошибка:");
                    band_log.Add("");
                    log.AddRange(band_log);
                    continue;
                }
                if (band_problems)
                {
                    band_log.Insert(0, "При попытке откалибровать полосу со следующими параметрами");
                    band_log.Insert(1, source_bands[j].inscription);
                    band_log.Insert(2, "возникли проблемы:");
                    band_log.Add("");
                }
                log.AddRange(band_log);

                //Запишем результаты.
                source.Calibration_by_sources(current_hours, source_bands[j], sun_temperature, out parameter_is_correct, out parameter_log);
                if (parameter_is_correct == false)
                {
                    there_are_problems = true;
                    log.Add("Не удалось откалибровать источник в полосе со следующими характеристиками:");
                    log.Add(source_bands[j].inscription);
                    log.AddRange(parameter_log);
                    log.Add("");
                    continue;
                }

                else if (Calibration_source_info_checkBox.Checked)
                { 
                    // The reference inscriptions are grouped under the band inscription, with a
                    // blank line between bands, and are appended to the report when the same
                    // checkbox is set.
                    record_list.Add(source_bands[j].inscription);
                    for (int k = 0; k < sourceReference.Count; k++)
                        record_list.Add(sourceReference[k].Inscription);
                    record_list.Add("");
                }
            }

            //Запишем результат в файл.
            string name_of_file_to_write = way_to_directory + "\\Source_calibration_" + source_name + "_" + Servis.Date_for_print(source.observation_datetime_msk) + ".txt";
            StreamWriter file = null;
            try
            {
                File.Delete(name_of_file_to_write);
                file = new StreamWriter(name_of_file_to_write);
            }
            catch
            {
                there_are_problems = true;
                log.Add("Произошла ошибка при попытке обратиться по пути");
                log.Add(name_of_file_to_write);
                log.Add("Проверьте корректность пути, а также не занят ли файл другим процессом.");
                return;
            }

            int count_of_records = 0;


            file.WriteLine("Source: " + source_name);
            file.WriteLine("Date: " + Servis.Date_for_print(source.observation_datetime_msk));
            file.WriteLine("Source file: " + source.general_file_name);
            file.WriteLine();
            file.WriteLine("                                                                            sigma_left_zero   sigma_right_zero   sigma_center    flux_density");
            var flux_ADC_per_band = source.Flux_ADC_per_band;
            double? flux_ADC_per_band_sum = 0.0;
            var sigma_in_center_ADC_per_band = source.Sigma_in_center_ADC_per_band;
            double? sigma_in_center_ADC_per_band_sum = 0.0;
            var sigma_in_left_zero_ADC_per_band = source.Sigma_in_left_zero_ADC_per_band;
            double? sigma_in_left_zero_ADC_per_band_sum = 0.0;
            var sigma_in_right_zero_ADC_per_band = source.Sigma_in_right_zero_ADC_per_band;
            double? sigma_in_right_zero_ADC_per_band_sum = 0.0;
            var flux_JAN_per_band = source.Flux_JAN_per_band;
            double? flux_JAN_per_band_sum = 0.0;
            var sigma_in_center_JAN_per_band = source.Sigma_in_center_JAN_per_band;
            double? sigma_in_center_JAN_per_band_sum = 0.0;
            var sigma_in_left_zero_JAN_per_band = source.Sigma_in_left_zero_JAN_per_band;
            double? sigma_in_left_zero_JAN_per_band_sum = 0.0;
            var sigma_in_right_zero_JAN_per_band = source.Sigma_in_right_zero_JAN_per_band;
            double? sigma_in_right_zero_JAN_per_band_sum = 0.0;
            // Averages are taken over bands whose ADC flux is non-null and not below -1, and a
            // lifted comparison with null is false, so null is checked separately. The same
            // indices gate the Jan sums, so both averages use the same bands. For example, ADC
            // fluxes {2.0, null, -5.0, 4.0} count two bands and average to 3.0.
            for (int j = 0; j < flux_ADC_per_band.Length; j++)
            {
                // Проверим, считала ли флаг что-либо, или можно этот луч не рассматривать.
                if (flux_ADC_per_band[j] != null && !(flux_ADC_per_band[j] < -1))
                {
                    flux_ADC_per_band_sum += flux_ADC_per_band[j];
                    sigma_in_center_ADC_per_band_sum += sigma_in_center_ADC_per_band[j];
                    sigma_in_left_zero_ADC_per_band_sum += sigma_in_left_zero_ADC_per_band[j];
                    sigma_in_right_zero_ADC_per_band_sum += sigma_in_right_zero_ADC_per_band[j];
                    flux_JAN_per_band_sum += flux_JAN_per_band[j];
                    sigma_in_center_JAN_per_band_sum += sigma_in_center_JAN_per_band[j];
                    sigma_in_left_zero_JAN_per_band_sum += sigma_in_left_zero_JAN_per_band[j];
                    sigma_in_right_zero_JAN_per_band_sum += sigma_in_right_zero_JAN_per_band[j];
                    count_of_records++;
                }
            }
            // Each sum is divided by the number of bands accepted above, turning the totals into
            // averages.
            flux_ADC_per_band_sum /= count_of_records;
            sigma_in_center_ADC_per_band_sum /= count_of_records;
            sigma_in_left_zero_ADC_per_band_sum /= count_of_records;
            sigma_in_right_zero_ADC_per_band_sum /= count_of_records;
            flux_JAN_per_band_sum /= count_of_records;
            sigma_in_center_JAN_per_band_sum /= count_of_records;
            sigma_in_left_zero_JAN_per_band_sum /= count_of_records;
            sigma_in_right_zero_JAN_per_band_sum /= count_of_records;
            
            // The padding strings align values under the header columns. empty_record prints a
            // dash in each of the four columns for a band with no usable result.
            string s0 = "           ";
            string s1 = "                 ";
            string s2 = "              ";
            string empty_record = "  -  " + s0 + "  -  " + s1 + "  -  " + s2 + "  -  ";
            for (int j = 0; j < flux_ADC_per_band.Length; j++)
            {
                // ADC rows use the same test as the averaging, so the dashed rows are exactly the
                // bands left out of the averages.
                string s_row = source_bands[j].inscription + " (ADC)        ";
                if (flux_ADC_per_band[j] < -1 || flux_ADC_per_band[j] == null)
                    s_row += empty_record;
                else
                {
                    s_row += sigma_in_left_zero_ADC_per_band[j].Value.ToString("f4") + s0;
                    s_row += sigma_in_right_zero_ADC_per_band[j].Value.ToString("f4") + s1;
                    s_row += sigma_in_center_ADC_per_band[j].Value.ToString("f4") + s2;
                    s_row += flux_ADC_per_band[j].Value.ToString("f4");
                }
                file.WriteLine(s_row);
            }
            string s_row_ADC = "average (ADC)                                                            ";
            s_row_ADC += sigma_in_left_zero_ADC_per_band_sum.Value.ToString("f4") + s0;
            s_row_ADC += sigma_in_right_zero_ADC_per_band_sum.Value.ToString("f4") + s1;
            s_row_ADC += sigma_in_center_ADC_per_band_sum.Value.ToString("f4") + s2;
            s_row_ADC += flux_ADC_per_band_sum.Value.ToString("f4");
            file.WriteLine(s_row_ADC);
            file.WriteLine();


            file.WriteLine("                                                                            sigma_left_zero   sigma_right_zero   sigma_center    flux_density");
            for (int j = 0; j < flux_JAN_per_band.Length; j++)
            {
                // Проверим, считала ли флаг что-либо, или можно этот луч не рассматривать
                string s_row = source_bands[j].inscription + " (JAN)   ";
                // Jan rows are tested on the Jan flux alone, so a band can show Jan values even
                // though its ADC flux kept it out of both averages.
                if (flux_JAN_per_band[j] < -1 || flux_JAN_per_band[j] == null)
                    s_row += empty_record;
                else
                {
                    s_row += sigma_in_left_zero_JAN_per_band[j].Value.ToString("f4") + s0;
                    s_row += sigma_in_right_zero_JAN_per_band[j].Value.ToString("f4") + s1;
                    s_row += sigma_in_center_JAN_per_band[j].Value.ToString("f4") + s2;
                    s_row += flux_JAN_per_band[j].Value.ToString("f4");
                }
                file.WriteLine(s_row);
            }
            string s_row_JAN = "average (JAN)                                                       ";
            s_row_JAN += sigma_in_left_zero_JAN_per_band_sum.Value.ToString("f4") + s0;
            s_row_JAN += sigma_in_right_zero_JAN_per_band_sum.Value.ToString("f4") + s1;
            s_row_JAN += sigma_in_center_JAN_per_band_sum.Value.ToString("f4") + s2;
            s_row_JAN += flux_JAN_per_band_sum.Value.ToString("f4");
            file.WriteLine(s_row_JAN);


            // The calibration references collected per band are listed after the tables only when
            // the info checkbox is set.
            if (Calibration_source_info_checkBox.Checked)
            {
                file.WriteLine();
                file.WriteLine();
                file.WriteLine();
                file.WriteLine("Список калибровочных источников по полосам:");
                file.WriteLine();
                foreach (string s in record_list)
                    file.WriteLine(s);
            }

            file.Close();
            // The "no band calibrated" case is flagged only after the file has been written, so a
            // report with dashed rows still exists in that case.
            if (count_of_records == 0)
            {
                input_is_correct = false;
                there_are_problems = true;
                log.Add("Не откалибровано ни одной полосы.");
            }
        }
        #endregion
    }
}
