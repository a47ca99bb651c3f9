/*
 * Walks the configured observation dates one by one, cuts each listed radio source out of that
 * day's observation files, computes its scintillation indexes and compares them with the indexes
 * from the previous processed day. Source lists are loaded per month from the
 * sources_for_CME_tracing folder beside the executable. For RK16 data a Scintillating_source is
 * built from a whole-day file read by Current_day; for other data types it is built from band
 * files picked by Bands_from_declination. The result then goes to Source_processing. Two outputs
 * come out: a daily table of index ratios and differences against the day before, and per-source
 * monthly files built up in About_source lists. State carried across iterations (the month's
 * source list, the about-source lists, yesterday's indexes and a flag that makes each first day of
 * a month be visited twice) ties the days together, and most problems are logged while processing
 * moves on.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1
    {
        /// <summary>
        /// completed turns false only when the beam declination tables cannot be read. Every later
        /// problem is logged and skipped, so a true completed does not mean every day or source was
        /// processed. sun_djuring_year supplies the Sun's coordinates per date, which are used for
        /// elongation when the elongation box is off.
        /// </summary>
        private void Scint_indexes_for_ejection_tracing_3(Form1.Sun_djuring_year sun_djuring_year, out bool completed, out List<string> log)
        {
            // Both out values are assigned before the folder check because the early return below
            // needs them set; in that case completed stays true and log stays empty.
            completed = true;
            log = new List<string>();
            // flag1 is reused as the success flag of many calls in turn; after Source_processing a
            // true value instead means problems were reported.
            bool flag1;
            List<string> errors1;
            // Monthly source lists are read from this folder under the names sources_MM_YYYY.txt.
            string path = Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "sources_for_CME_tracing";
            // Without the source-list folder nothing can run, so the form is closed right after
            // the message.
            if (!Directory.Exists(path))
            {
                MessageBox.Show("In the same directory as the executable program file, there should be a folder sources_for_CME_tracing, containing lists of sources for tracking CME");
                this.Close();
                return;
            }
            int num2 = 0;
            // Header row for the about-source files, with one column name per enabled option in a
            // fixed order. With only flux and classic index checked it ends in "flux_ADC   m_class
            // ". It becomes the first line of every new About_source list.
            string empty1 = "source_workpiece                date         ";
            if (this.Elongation_checkBox.Checked)
                empty1 += "elong   ";
            if (this.Flux_checkBox.Checked)
                empty1 += "flux_ADC   ";
            if (this.Classic_scint_index_checkBox.Checked)
                empty1 += "m_class   ";
            // Yields the column name "m_3s    ".
            if (this.Scint_index_from_partial_fragment_checkBox.Checked)
                empty1 = empty1 + "m_" + 3 + "s    ";
            if (this.Scint_index_from_power_spectrum_checkBox.Checked)
                empty1 += "m_spectr   ";
            if (this.Assimetry_coefficient_checkBox.Checked)
                empty1 += "asmm   ";
            // Size and turbulence share one checkbox; the radio buttons decide which column name
            // is added.
            if (this.Size_and_turbulence_index_checkBox.Checked)
            {
                if (this.Angle_size_radioButton.Checked)
                    empty1 += "size   ";
                if (this.Turbulence_index_radioButton.Checked)
                    empty1 += "turb   ";
            }
            // The source list persists across days and is replaced only when a monthly list is
            // loaded successfully.
            List<Form1.Source.Source_workpiece> source_workpieceList = new List<Form1.Source.Source_workpiece>();
            string error_message;
            // The declination tables are read once, before the day loop; the data type decides
            // which reader runs.
            if (Form1.BSA_parameters.choosed_data_type == Form1.BSA_parameters.Date_type.RK16)
                Form1.BSA_parameters.Reading_of_beam_declinations_BSA2(out flag1, out error_message);
            else
                Form1.BSA_parameters.Reading_of_beam_declinations_BSA3(out flag1, out error_message);
            // This is the only failure that sets completed to false, and the day loop is then
            // never entered.
            if (!flag1)
            {
                completed = false;
                log.Add("При попытке считать склонения лучей произошла ошибка: ");
                log.Add(error_message);
            }
            else
            {
                // The month name array is indexed directly by DateTime.Month.
                string[] months = Form1.Astrometry.Months;
                // Holds the previous processed day's indexes, matched by catalogue source name. It
                // is empty on the first date, so that day's comparisons are all dashes.
                List<Form1.Scint_indexes_of_given_source_for_given_day> for_given_dayList = new List<Form1.Scint_indexes_of_given_source_for_given_day>();
                // List index 1 selects initial_signal and index 2 selects none; any other
                // selection keeps scintillations.
                Form1.Source.Svertka_regime svertka_regime = Form1.Source.Svertka_regime.scintillations;
                if (this.Svertka_regime_listBox.SelectedIndex == 1)
                    svertka_regime = Form1.Source.Svertka_regime.initial_signal;
                if (this.Svertka_regime_listBox.SelectedIndex == 2)
                    svertka_regime = Form1.Source.Svertka_regime.none;
                // Collects the rows of the month whose about-source files are being built; it is
                // reset whenever a new monthly source list loads.
                List<Form1.About_source> aboutSourceList = new List<Form1.About_source>();
                // flag2 is true only during the second visit of a month's first day. On that visit
                // the new month's sources are loaded and no daily table is produced.
                bool flag2 = false;
                DateTime dateTime = Form1.Settings.first_observation_date;
                // The range includes both ends. The body may move dateTime before the increment:
                // to the last day of the month when a source list is missing, or one day back to
                // repeat the 1st.
                for (; Form1.Settings.last_observation_date.Subtract(dateTime).Days >= 0; dateTime = dateTime.AddDays(1.0))
                {
                    // Rows of today's comparison table, written only on normal passes.
                    List<string> stringList = new List<string>();
                    string month = months[dateTime.Month];
                    // Name of the preceding month, for example December 2020 when the date is 1
                    // January 2021.
                    string moth_name = months[dateTime.AddMonths(-1).Month] + " " + dateTime.AddMonths(-1).Year;
                    string path1 = null;
                    string moth_name1 = month + " " + dateTime.Year;
                    // On the first visit of a 1st other than the first date, about-source output
                    // still belongs to the month just ended, so its folder and file names use the
                    // previous month.
                    if (dateTime.Day == 1 && dateTime != Form1.Settings.first_observation_date && !flag2)
                        moth_name1 = moth_name;
                    // str is the "Об источниках" folder of the month that about-source output is
                    // labelled with.
                    string str = Form1.Settings.way_to_result_directory + Path.DirectorySeparatorChar + moth_name1 + Path.DirectorySeparatorChar + "Об источниках";
                    if (Form1.BSA_parameters.choosed_data_type == Form1.BSA_parameters.Date_type.RK16)
                    {
                        // For RK16 the data folder depends only on the date, so it is built once
                        // per day without a declination.
                        path1 = Form1.BSA_parameters.Way_from_standart_way(Form1.Settings.standart_way, new double?(), dateTime, out flag1, out error_message);
                        if (!flag1)
                        {
                            log.Add("Путь не cформирован по введенному шаблону");
                            log.Add(error_message);
                            log.Add("");
                            // This continue, like the other day-level ones, skips the rotation of
                            // yesterday's indexes at the end of the body. Tomorrow is then
                            // compared with the last day that ran to the end.
                            continue;
                        }
                    }
                    int year = dateTime.Year;
                    // The daily table folder is always named after the calendar month of dateTime,
                    // even when str points to the previous month.
                    string directory = Form1.Settings.way_to_result_directory + Path.DirectorySeparatorChar + month + " " + year;
                    if (!Directory.Exists(directory))
                        Directory.CreateDirectory(directory);
                    string path2 = directory + Path.DirectorySeparatorChar;
                    // Two-digit year used in file names: 2021 gives "21".
                    string str1 = (year - 2000).ToString("d2");
                    // The source list is reloaded on the first date and on the second visit of a
                    // 1st; the non-short-circuit & gives the same result as && here.
                    if (dateTime == Form1.Settings.first_observation_date || dateTime.Day == 1 & flag2)
                    {
                        // For March 2021 the file read is sources_03_2021.txt.
                        Form1.Servis.Reading_of_files(path + Path.DirectorySeparatorChar + "sources_" + dateTime.Month.ToString("d2") + "_" + year + ".txt", out string[] source_lines, out flag1, out error_message);
                        if (!flag1)
                        {
                            log.Add(error_message);
                            // The date jumps to the last day of its month so the loop increment
                            // lands on the next 1st. For example, 15 Jan becomes 15 Feb, then 1
                            // Feb minus one day gives 31 Jan, and the increment gives 1 Feb. The
                            // old source list and about-source lists are kept.
                            dateTime = dateTime.AddMonths(1);
                            dateTime = new DateTime(dateTime.Year, dateTime.Month, 1).AddDays(-1.0);
                            continue;
                        }
                        // A new source list starts a new set of about-source lists.
                        source_workpieceList = Workpiece_collection_from_string_array(source_lines);
                        aboutSourceList = new List<Form1.About_source>();
                    }
                    Form1.Current_day current_day = null;
                    if (Form1.BSA_parameters.choosed_data_type == Form1.BSA_parameters.Date_type.RK16)
                    {
                        // For 5 March 2021: "03" becomes "0.3", and the file name is "surve05" +
                        // "0.3" + "21" = "surve050.321".
                        string str2 = dateTime.Month.ToString("d2");
                        string str3 = str2.Insert(1, ".");
                        int day = dateTime.Day;
                        string str4 = "surve" + day.ToString("d2") + str3 + str1;
                        string path3 = path1 + Path.DirectorySeparatorChar + str4;
                        current_day = new Form1.Current_day(path3);
                        // If the day file cannot be read, the whole day is skipped, including its
                        // comparison table.
                        if (!current_day.Day_is_successfully_read)
                        {
                            log.Add("При попытке считать день наблюдений из файла по адресу " + str4 + " произошла ошибка: ");
                            foreach (string str5 in current_day.Log_clone)
                                log.Add(str5);
                            log.Add("Произведен переход к следующему дню наблюдений");
                            log.Add("");
                            continue;
                        }
                        // After reading the day, its beam declinations are set to the ideal BSA2
                        // table.
                        current_day.real_beam_declinations = Form1.BSA_parameters.Ideal_beam_declinations_BSA2;
                    }
                    // A single list per day is passed to every non-RK16 Scintillating_source of
                    // that day, so whatever the constructor keeps in it is shared by the day's
                    // sources.
                    List<Form1.Current_hour> current_hourList = new List<Form1.Current_hour>();
                    // Collects today's indexes; after all sources it becomes the yesterday list.
                    List<Form1.Scint_indexes_of_given_source_for_given_day> for_given_dayList1 = new List<Form1.Scint_indexes_of_given_source_for_given_day>();
                    for (int index = 0; index < source_workpieceList.Count; ++index)
                    {
                        // flag3 marks the source unusable for today. It gets no about-source row,
                        // no index record and no comparisons, but a row with dashes is still added
                        // to the daily table.
                        bool flag3 = false;
                        Form1.Scintillating_source scintillating_source1 = null;
                        string name = source_workpieceList[index].Name;
                        // num3 and bp hold the precessed coordinates; they stay 0 unless a
                        // precession below succeeds for this source.
                        double num3 = 0.0;
                        double bp = 0.0;
                        string str6 = "";
                        if (this.cutting_from_alpha_and_delta_radioButton.Checked)
                        {
                            // Right ascension is turned into seconds and declination into
                            // arcseconds the same way; 1h 37m 41s gives 3600 + 2220 + 41 = 5861.
                            // Both are precessed from the catalogue year to the year of the date.
                            Form1.Astrometry.Precess(source_workpieceList[index].A_h * 3600.0 + source_workpieceList[index].A_m * 60.0 + source_workpieceList[index].A_s, source_workpieceList[index].D_degrees * 3600.0 + source_workpieceList[index].D_min * 60.0 + source_workpieceList[index].D_s, Form1.Settings.coordinate_year, dateTime.Year, out num3, out bp, out flag1, out error_message);
                            if (!flag1)
                            {
                                flag3 = true;
                                log.Add("При попытке пересчитать координаты источника " + name + " на " + dateTime.Year + "г. произошла ошибка: ");
                                log.Add(error_message);
                                log.Add("");
                            }
                            else
                            {
                                Form1.Astrometry.Coordinate_reduction(num3, out double new_first_value, out double new_second_value, out double new_third_value);
                                // The int casts truncate and d2 pads to two digits, so 5.9 prints
                                // as "05". The text has the form "hh mm ss  dd mm ss".
                                str6 = ((int)new_first_value).ToString("d2") + " " + ((int)new_second_value).ToString("d2") + " " + ((int)new_third_value).ToString("d2") + "  ";
                                Form1.Astrometry.Coordinate_reduction(bp, out new_first_value, out new_second_value, out new_third_value);
                                str6 = str6 + ((int)new_first_value).ToString("d2") + " " + ((int)new_second_value).ToString("d2") + " " + ((int)new_third_value).ToString("d2");
                            }
                        }
                        // For non-RK16 data the folder depends on the source, so the path is built
                        // per source.
                        if (!(Form1.BSA_parameters.choosed_data_type == Form1.BSA_parameters.Date_type.RK16))
                        {
                            double? beam_declination = new double?();
                            // A declination is given to the path template only when the general
                            // beam number is 0. It is the bp from the precession above, which is 0
                            // when the alpha-and-delta mode is off.
                            if (source_workpieceList[index].general_beam_number == 0)
                                beam_declination = new double?(bp);
                            path1 = Form1.BSA_parameters.Way_from_standart_way(Form1.Settings.standart_way, beam_declination, dateTime, out flag1, out error_message);
                            if (!flag1)
                            {
                                log.Add("Путь не может быть сформирован по введенному шаблону. Причина:");
                                log.Add(error_message);
                                log.Add("");
                                // Skipping here drops the source from today's table entirely,
                                // since no row is added.
                                continue;
                            }
                            double num4 = source_workpieceList[index].A_h * 3600.0 + source_workpieceList[index].A_m * 60.0 + source_workpieceList[index].A_s;
                            double num5 = source_workpieceList[index].D_degrees * 3600.0 + source_workpieceList[index].D_min * 60.0 + source_workpieceList[index].D_s;
                            // Two band lists are returned, and both are handed to the
                            // Scintillating_source constructor.
                            Form1.BSA_parameters.Bands_from_declination(num4, num5, dateTime.Year, out List<Form1.BSA_parameters.BSA3_band> product_1, out List<Form1.BSA_parameters.BSA3_band> product_2, out flag1, out errors1);
                            if (!flag1)
                            {
                                log.Add("При попытке определить, из каких полос вырезать источник " + source_workpieceList[index].Name + " за " + dateTime.ToLongDateString() + " произошла ошибка:");
                                log.AddRange(errors1);
                                log.Add("");
                                continue;
                            }
                            scintillating_source1 = new Form1.Scintillating_source(path1, dateTime, current_hourList, num4, num5, product_1, product_2, svertka_regime, this.median_filter_checkBox.Checked);
                            if (!scintillating_source1.Source_is_cutted_from_general_band_set)
                            {
                                log.Add("Источник " + name + " не удалось вырезать из файла за " + dateTime.ToLongDateString() + " по следующей причине:");
                                foreach (string str7 in scintillating_source1.Log_clone)
                                    log.Add(str7);
                                log.Add("");
                                flag3 = true;
                            }
                            else if (scintillating_source1.There_are_problems_in_general_band_set)
                            {
                                log.Add("При вырезании источника " + name + " из файла за " + dateTime.ToLongDateString() + " возникли следующие проблемы:");
                                foreach (string str8 in scintillating_source1.Log_clone)
                                    log.Add(str8);
                                log.Add("");
                            }
                        }
                        else
                            scintillating_source1 = new Form1.Scintillating_source(current_day, source_workpieceList[index].A_h * 3600.0 + source_workpieceList[index].A_m * 60.0 + source_workpieceList[index].A_s, source_workpieceList[index].D_degrees * 3600.0 + source_workpieceList[index].D_min * 60.0 + source_workpieceList[index].D_s, Form1.Settings.coordinate_year, svertka_regime, this.median_filter_checkBox.Checked);
                        // This check applies to the source from either branch; a failed cut sets
                        // flag3 for the steps below.
                        if (!scintillating_source1.Source_is_cutted_from_general_band_set)
                        {
                            log.Add("Источник " + name + " не удалось вырезать из файла за " + dateTime.ToLongDateString() + " по следующей причине:");
                            foreach (string str9 in scintillating_source1.Log_clone)
                                log.Add(str9);
                            log.Add("");
                            flag3 = true;
                        }
                        else if (scintillating_source1.There_are_problems_in_general_band_set)
                        {
                            log.Add("При вырезании источника " + name + " из файла за " + dateTime.ToLongDateString() + " возникли следующие проблемы:");
                            foreach (string str10 in scintillating_source1.Log_clone)
                                log.Add(str10);
                            log.Add("");
                        }
                        ++num2;
                        // str11 becomes the source's about-source row. flag4 tells whether Sun
                        // coordinates were found, and nullable1 and nullable2 hold them.
                        string str11 = "";
                        bool flag4 = false;
                        double? nullable1 = new double?();
                        double? nullable2 = new double?();
                        if (!flag3)
                        {
                            string str12 = name;
                            // The folder and about-source name is the catalogue name when the box
                            // is checked, otherwise the source's B1950 name.
                            if (!this.source_name_checkBox.Checked)
                                str12 = scintillating_source1.Name_B1950;
                            string path4 = str + Path.DirectorySeparatorChar + str12;
                            if (!Directory.Exists(path4))
                                Directory.CreateDirectory(path4);
                            str11 = str12;
                            // The name is padded to 10 characters, so "3C48" gets six spaces;
                            // names of 10 or more characters get none.
                            int num6 = 10 - str12.Length;
                            while (num6 > 0)
                            {
                                str11 += " ";
                                --num6;
                            }
                            str11 = str11 + dateTime.ToLongDateString() + "  ";
                            sun_djuring_year.Solar_coordinates_from_date(dateTime, out nullable1, out nullable2, out flag4);
                            if (!flag4)
                            {
                                flag1 = true;
                                log.Add("Координаты Солнца за " + dateTime.ToLongDateString() + " не найдены.");
                                log.Add("");
                            }
                            // str11 is passed by ref so Source_processing can extend the row
                            // before it is stored. The per-source folder is passed for both path
                            // arguments.
                            Source_processing(Form1.Source.General_or_add_band_set.general_band_set, scintillating_source1, str12, nullable1, nullable2, ref str11, path4, path4, out flag1, out errors1);
                            if (flag1)
                            {
                                log.Add("При обработке источника " + str12 + " за " + dateTime.ToLongDateString() + " возникли проблемы:");
                                foreach (string str13 in errors1)
                                    log.Add(str13);
                                log.Add("");
                            }
                            flag1 = false;
                            // This is a linear search by folder name. Since an entry is created
                            // only when none matches, each name has at most one About_source, and
                            // repeated names add rows to the same list.
                            for (int index1 = 0; index1 < aboutSourceList.Count; ++index1)
                            {
                                if (aboutSourceList[index1].name == str12)
                                {
                                    flag1 = true;
                                    aboutSourceList[index1].information.Add(str11);
                                    break;
                                }
                            }
                            if (!flag1)
                            {
                                // A new entry starts with the header row, followed by today's row.
                                Form1.About_source aboutSource = new Form1.About_source(str12);
                                aboutSource.information.Add(empty1);
                                aboutSource.information.Add(str11);
                                aboutSourceList.Add(aboutSource);
                            }
                            // Today's indexes are stored under the catalogue name, because
                            // tomorrow's lookup compares against name rather than the folder name.
                            Form1.Scint_indexes_of_given_source_for_given_day for_given_day = new Form1.Scint_indexes_of_given_source_for_given_day();
                            for_given_day.source_name = name;
                            for_given_day.classic_scint_index_yesterday = scintillating_source1.Classic_scint_index_in_general_band_set;
                            for_given_day.scint_index_from_partial_fragment_yesterday = scintillating_source1.Scint_index_from_partial_fragment_in_general_band_set;
                            for_given_day.scint_index_from_power_spectrum_yesterday = scintillating_source1.Scint_index_from_power_spectrum_in_general_band_set;
                            for_given_dayList1.Add(for_given_day);
                        }
                        // Comparison rows are built only on normal passes; the second visit of a
                        // 1st writes no daily table.
                        if (!flag2)
                        {
                            // Each ratio and difference stays "-" unless both days pass the range
                            // check below.
                            string str14 = "-";
                            string str15 = "-";
                            string str16 = "-";
                            string str17 = "-";
                            string str18 = "-";
                            string str19 = "-";
                            // In culmination mode the row's coordinates come from the observed
                            // right ascension and the catalogue declination, precessed to the
                            // date's year. A source that already failed gets a placeholder
                            // instead.
                            if (this.cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                            {
                                if (flag3)
                                {
                                    str6 = "-- -- --  -- -- --";
                                }
                                else
                                {
                                    Form1.Astrometry.Precess(scintillating_source1.A_from_observation_sec, scintillating_source1.D_from_catalogues_sec, Form1.Settings.coordinate_year, dateTime.Year, out num3, out bp, out flag1, out error_message);
                                    if (!flag1)
                                    {
                                        // A failed precession here also marks the source, so no
                                        // comparisons are made for its row.
                                        flag3 = true;
                                        log.Add("При попытке пересчитать координаты источника " + name + " на " + dateTime.Year + "г. произошла ошибка: ");
                                        log.Add(error_message);
                                        log.Add("");
                                    }
                                    else
                                    {
                                        Form1.Astrometry.Coordinate_reduction(num3, out double new_first_value, out double new_second_value, out double new_third_value);
                                        str6 = ((int)new_first_value).ToString("d2") + " " + ((int)new_second_value).ToString("d2") + " " + ((int)new_third_value).ToString("d2") + "  ";
                                        Form1.Astrometry.Coordinate_reduction(bp, out new_first_value, out new_second_value, out new_third_value);
                                        str6 = str6 + ((int)new_first_value).ToString("d2") + " " + ((int)new_second_value).ToString("d2") + " " + ((int)new_third_value).ToString("d2");
                                    }
                                }
                            }
                            // Elongation text, "--" when it cannot be given.
                            string str20 = "--";
                            double num7 = 0.0;
                            if (this.Elongation_checkBox.Checked)
                            {
                                if (scintillating_source1.elongation_sec.HasValue)
                                {
                                    // Arcseconds are turned into whole degrees: 162000 / 3600 = 45
                                    // gives "    45". A negative value is shown as ">90".
                                    num7 = (double)scintillating_source1.elongation_sec.Value;
                                    num7 /= 3600.0;
                                    str20 = "    " + ((int)Math.Round(num7)).ToString("d2");
                                    if (num7 < 0.0)
                                        str20 = "   >90";
                                }
                            }
                            // With the box off, elongation is computed from this source's num3 and
                            // bp and the Sun's coordinates, but only when those coordinates were
                            // found.
                            if (!this.Elongation_checkBox.Checked && flag4)
                            {
                                num7 = Form1.Astrometry.Elongation_sec(num3, bp, (double)nullable1.Value, (double)nullable2.Value, out flag1, out error_message);
                                if (!flag1)
                                {
                                    log.Add("Элонгацию истоника " + name + " за " + dateTime.ToLongDateString() + " не удалось вычислить по следующей причине:");
                                    log.Add(error_message);
                                    log.Add("");
                                }
                                else
                                {
                                    num7 /= 3600.0;
                                    str20 = "    " + ((int)Math.Round(num7)).ToString("d2");
                                    if (num7 < 0.0)
                                        str20 = "   >90";
                                }
                            }
                            if (!flag3)
                            {
                                // Only the first entry with the same catalogue name from the
                                // previous processed day is used.
                                for (int index1 = 0; index1 < for_given_dayList.Count; ++index1)
                                {
                                    if (for_given_dayList[index1].source_name == name)
                                    {
                                        // Both values must lie strictly between 0.01 and 1.001.
                                        // With today 0.30 and yesterday 0.25, the ratio is
                                        // "1.2000" and the difference is "0.0500"; a zero or
                                        // unknown index leaves the dashes.
                                        if (for_given_dayList[index1].classic_scint_index_yesterday > 0.01 && for_given_dayList[index1].classic_scint_index_yesterday < 1.001 && scintillating_source1.Classic_scint_index_in_general_band_set > 0.01 && scintillating_source1.Classic_scint_index_in_general_band_set < 1.001)
                                        {
                                            str14 = (scintillating_source1.Classic_scint_index_in_general_band_set / for_given_dayList[index1].classic_scint_index_yesterday).ToString("f4");
                                            str15 = (scintillating_source1.Classic_scint_index_in_general_band_set - for_given_dayList[index1].classic_scint_index_yesterday).ToString("f4");
                                        }
                                        if (for_given_dayList[index1].scint_index_from_partial_fragment_yesterday > 0.01 && for_given_dayList[index1].scint_index_from_partial_fragment_yesterday < 1.001 && scintillating_source1.Scint_index_from_partial_fragment_in_general_band_set > 0.01 && scintillating_source1.Scint_index_from_partial_fragment_in_general_band_set < 1.001)
                                        {
                                            str16 = (scintillating_source1.Scint_index_from_partial_fragment_in_general_band_set / for_given_dayList[index1].scint_index_from_partial_fragment_yesterday).ToString("f4");
                                            str17 = (scintillating_source1.Scint_index_from_partial_fragment_in_general_band_set - for_given_dayList[index1].scint_index_from_partial_fragment_yesterday).ToString("f4");
                                        }
                                        if (for_given_dayList[index1].scint_index_from_power_spectrum_yesterday > 0.01 && for_given_dayList[index1].scint_index_from_power_spectrum_yesterday < 1.001 && scintillating_source1.Scint_index_from_power_spectrum_in_general_band_set > 0.01 && scintillating_source1.Scint_index_from_power_spectrum_in_general_band_set < 1.001)
                                        {
                                            str18 = (scintillating_source1.Scint_index_from_power_spectrum_in_general_band_set / for_given_dayList[index1].scint_index_from_power_spectrum_yesterday).ToString("f4");
                                            str19 = (scintillating_source1.Scint_index_from_power_spectrum_in_general_band_set - for_given_dayList[index1].scint_index_from_power_spectrum_yesterday).ToString("f4");
                                        }
                                        break;
                                    }
                                }
                            }
                            // This order (spectrum, 3 s and classic ratios, then the same
                            // differences) matches the column header of the daily file.
                            string[] strArray1 = new string[6]
                            {
                str18,
                str16,
                str14,
                str19,
                str17,
                str15
                            };
                            for (int index1 = 0; index1 < strArray1.Length; ++index1)
                            {
                                // A dash becomes a fixed 10-character cell. A non-negative number
                                // gets a leading space so it lines up with negative numbers' minus
                                // sign, and every cell is then wrapped in 10 spaces on each side.
                                if (strArray1[index1] == "-")
                                    strArray1[index1] = "     -    ";
                                else if (strArray1[index1][0] != '-')
                                    strArray1[index1] = " " + strArray1[index1];
                                strArray1[index1] = "          " + strArray1[index1] + "          ";
                            }
                            // Tabs and fixed spaces align the row for viewing in a proportional
                            // font, as the file's first line asks.
                            string empty2 = name + "\t" + str6 + str20 + "      " + string.Concat(strArray1);
                            stringList.Add(empty2);
                        }
                    }
                    // Today's records replace yesterday's, so a source that failed today has
                    // nothing to compare against tomorrow.
                    for_given_dayList.Clear();
                    foreach (Form1.Scint_indexes_of_given_source_for_given_day for_given_day in for_given_dayList1)
                        for_given_dayList.Add(for_given_day);
                    for_given_dayList1.Clear();
                    if (!flag2)
                    {
                        // For 5 March 2021 the file is "05 03 21.txt" in the calendar month's
                        // folder; an existing file is overwritten.
                        StreamWriter streamWriter = new StreamWriter(path2 + dateTime.Day.ToString("d2") + " " + dateTime.Month.ToString("d2") + " " + str1 + ".txt");
                        streamWriter.WriteLine("Пожалуйста, читайте файлы в блокноте шрифтом Tahoma!");
                        streamWriter.WriteLine("Здесь приводятся результаты сравнения индексов мерцаний источников за текущий день с теми же индексами за предыдущий день");
                        streamWriter.WriteLine("m/m_вч_спектр - отношение индексов, вычисленных по спектру мощности");
                        streamWriter.WriteLine("m/m_вч_3с - отношение индексов, вычисленных по трехсекундным интервалам");
                        streamWriter.WriteLine("m/m_вч_класс - отношение классических индексов, смешивающих МПП с ионосферой");
                        streamWriter.WriteLine("m-m_вч_спектр,  m-m_вч_3с,  m-m_вч_класс - разности соответствующих индексов");
                        streamWriter.WriteLine("Перед вычислением индексов данные проходили медианную фильтрацию с шагом 1.5 с.");
                        streamWriter.WriteLine("Проверка качества наблюдений перед вычислением индексов мерцаний не проводилась, так что возможны коллизии");
                        streamWriter.WriteLine("Если индекс мерцаний за текущий или предыдущий день неизвестен или явно неправилен (больше единицы или меньше нуля),");
                        streamWriter.WriteLine("вместо отношения или разности ставится прочерк");
                        // The column header states the year the coordinates were precessed to.
                        streamWriter.WriteLine("Имя                     координаты " + dateTime.Year + "г. элонг_гр.      m/m_вч_спектр       m/m_вч_3с       m/m_вч_класс         m-m_вч_спектр             m-m_вч_3с             m-m_вч_класс");
                        foreach (string str21 in stringList)
                            streamWriter.WriteLine(str21);
                        streamWriter.Close();
                    }
                    // About-source files are written when the first visit of a 1st closes the
                    // previous month, and on the last date. In the first case moth_name1 is the
                    // previous month, and its lists already hold the row for this 1st.
                    if (dateTime.Day == 1 && dateTime != Form1.Settings.first_observation_date && !flag2 || dateTime == Form1.Settings.last_observation_date)
                    {
                        for (int index1 = 0; index1 < aboutSourceList.Count; ++index1)
                        {
                            string path3 = str + Path.DirectorySeparatorChar + aboutSourceList[index1].name;
                            if (!Directory.Exists(path3))
                                Directory.CreateDirectory(path3);
                            // The file name is the folder name followed by the month label, inside
                            // that source's folder.
                            StreamWriter streamWriter = new StreamWriter(path3 + Path.DirectorySeparatorChar + aboutSourceList[index1].name + " " + moth_name1 + ".txt");
                            foreach (string str22 in aboutSourceList[index1].information)
                                streamWriter.WriteLine(str22);
                            streamWriter.Close();
                        }
                    }
                    // Trace for 1 April: the first pass uses March labels and sources, writes the
                    // April daily table and the March files, then sets flag2 and steps back to 31
                    // March. The increment returns to 1 April, where the April list is loaded,
                    // flag2 is cleared and the loop moves on to 2 April.
                    if (flag2)
                        flag2 = false;
                    else if (dateTime.Day == 1 && dateTime != Form1.Settings.first_observation_date)
                    {
                        flag2 = true;
                        dateTime = dateTime.AddDays(-1.0);
                    }
                }
            }
        }
    }
}
