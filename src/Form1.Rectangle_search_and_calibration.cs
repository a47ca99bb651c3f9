/*
 * Builds text reports about rectangular calibration steps found in observation files, plus a
 * picture helper for a source. Rectangle_Search reads each configured observation file and finds
 * the steps in each hour. It groups the results by the date of each hour's start plus one hour and
 * merges step centres that appear in the same set of hours. It then folds dates with identical
 * findings together and rewrites Rectangles.txt in the executable's directory as "hours: centre"
 * lines. Calibration_by_rectanle collects step workpieces for a source from neighbouring-day
 * files, calibrates the source band by band, and writes per-band and averaged sigma and flux
 * tables in ADC and Kelvin units. The failures these checks catch are returned as a problem flag
 * and a list of log lines.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace bsaips
{
    public partial class Form1 : Form
    {
        #region Calibration

        /// <summary>
        /// Draws the source with its general band set and saves it as source_name plus the printed
        /// observation date, as a JPEG in way_to_directory; the out flag and log are exactly what
        /// the drawing call returns.
        /// </summary>
        internal static void Calibration_source_drowing(Scintillating_source source, string source_name, string way_to_directory, out bool there_are_problems, out List<string> log)
        {
            there_are_problems = false;
            log = new List<string>();

            // The target directory is created on demand, so a caller may pass a path that does not
            // exist yet.
            if (!Directory.Exists(way_to_directory))
                Directory.CreateDirectory(way_to_directory);
            
            Scintillating_source.DrawPicture picturer = new Scintillating_source.DrawPicture();
            
            string file_name = source_name + "_" + Servis.Date_for_print(source.observation_datetime_msk);
            Bitmap picture = picturer.Draw_Source_Picture(Scintillating_source.DrawPicture.Picture_height_regime.from_signal, Source.General_or_add_band_set.general_band_set, file_name, true, false, false, false, null, null, source.observation_datetime_msk, source, null, Scintillating_source.DrawPicture.Scint_index_in_picture.none,  out there_are_problems, out log);
            string way_to_picture = way_to_directory + Path.DirectorySeparatorChar + file_name + ".jpg";
            // Any earlier picture with the same name is removed before saving; File.Delete does
            // not throw when the file is absent, so the first run behaves the same as later ones.
            File.Delete(way_to_picture);
            picture.Save(way_to_picture, ImageFormat.Jpeg);
        }

        /// <summary>
        /// Cuts one step workpiece from each hour file found for every initial workpiece over three
        /// days and calibrates every band of the source against them. It then writes a fixed-width
        /// report named Rectangle_calibration_&lt;name&gt;_&lt;date&gt;.txt. A file-name or cutting
        /// failure ends the method at once with nothing written; a band that fails to calibrate is
        /// only logged and left out.
        /// </summary>
        private void Calibration_by_rectanle(List<Current_hour> current_hours, List<Source.Rectangle_workpiece> initial_workpieces, Scintillating_source source, string way_to_directory, string name, out bool there_are_problems, out List<string> log)
        {
            there_are_problems = false;
            log = new List<string>();

            bool mistake;
            string mistake_message;
            List<Source.Rectangle_workpiece> workpieces = new List<Source.Rectangle_workpiece>();
            
            for (int source_i = 0; source_i < initial_workpieces.Count; source_i++)
            {
                int hour_from_file_name = initial_workpieces[source_i].hour_from_file_name;
                int center_point_in_file = initial_workpieces[source_i].center_point_in_file;
                // Each initial workpiece is looked up on the previous, the same and the next day,
                // so one entry yields up to three workpieces, and days whose file is missing are
                // skipped.
                for (int day_delta = -1; day_delta < 2; day_delta++)
                {
                    // Example: a source observed at 23:30 on day D gives 00:30 on D+1, so
                    // day_delta -1, 0 and 1 give the dates D, D+1 and D+2. On each of these dates
                    // the begin time is set to hour_from_file_name:00.
                    DateTime observation_end_datetime = source.observation_datetime_msk.AddHours(1);
                    observation_end_datetime = observation_end_datetime.AddDays(day_delta);
                    DateTime observation_begin_datetime = new DateTime(observation_end_datetime.Year, observation_end_datetime.Month, observation_end_datetime.Day, hour_from_file_name, 0, 0);

                    // The naming format is taken from the source's own file name, so the generated
                    // neighbour names follow the same pattern as the files on disk.
                    Current_hour.File_name_type file_name_type = Current_hour.Format_identifity(source.general_file_name);
                    
                    string file_name = Current_hour.Create_file_name(observation_begin_datetime, source.registrator_number, file_name_type, out mistake, out mistake_message);

                    // Here a false mistake flag from Create_file_name is the branch that logs the
                    // message and returns, leaving the report unwritten.
                    if (!mistake)
                    {
                        there_are_problems = true;
                        log.Add("При попытке сформировать имя файла для поиска ступеньки произошла ошибка:");
                        log.Add(mistake_message);
                        return;
                    }
                    
                    // Neighbour hour files are looked for only in the directory that holds the
                    // source's general file.
                    FileInfo fileinfo = new FileInfo(source.general_file_way);
                    string file_path = fileinfo.DirectoryName + Path.DirectorySeparatorChar + file_name;
                    if (!File.Exists(file_path))
                        continue;

                    // The workpiece is cut around center_point_in_file from the neighbour file; as
                    // above, a false flag is the branch that aborts the whole method.
                    Source.Rectangle_workpiece workpiece = new Source.Rectangle_workpiece(file_path, center_point_in_file, out mistake, out mistake_message);
                    
                    if (!mistake)
                    {
                        there_are_problems = true;
                        log.Add("При попытке вырезать из файла " + file_path);
                        log.Add("ступеньку с центром в точке " + center_point_in_file + " возникли проблемы:");
                        log.Add(mistake_message);
                        return;
                    }
                    
                    workpieces.Add(workpiece);
                }
            }

            // With no workpiece from any day there is nothing to calibrate against, so the method
            // stops before creating the report file.
            if (workpieces.Count == 0)
            {
                there_are_problems = true;
                log.Add("Не сформировано ни одной ступеньки.");
                return;
            }

            // The report name joins the given name with the printed observation date, so a rerun
            // for the same source and date replaces the previous report.
            string way_to_file = way_to_directory + Path.DirectorySeparatorChar + "Rectangle_calibration_" + name + "_" + Servis.Date_for_print(source.observation_datetime_msk) + ".txt";
            StreamWriter writer = null;
            try
            {
                // The writer is opened before any band is calibrated, so a locked file or bad path
                // stops the method without calibrating anything.
                File.Delete(way_to_file);
                writer = new StreamWriter(way_to_file);
            }
            catch
            {
                there_are_problems = true;
                log.Add("Произошла ошибка при попытке обратиться по пути");
                log.Add(way_to_file);
                log.Add("Проверьте корректность пути, а также не занят ли файл другим процессом.");
                return;
            }
            
            bool use_only_one_beam;
            Source.Rectangle_workpiece use_workpiece;
            Source.Rectangle_workpiece not_use_workpiece;
            bool calibration_mistake;
            List<string> calibration_log;
            string working_rectangle_string = "";
            string working_rectangle_string_constant;
            // Bands are those of the source's summed general band set; their order fixes the row
            // order and labels of the report below.
            BSA_parameters.BSA3_band[] bands_in_file = source.General_band_set_sum_as_set;
            for (int band_i = 0; band_i < bands_in_file.Length; band_i++)
            {
                working_rectangle_string_constant = bands_in_file[band_i].inscription + " (ADC)";
                string working_rectangle_string_constant_2 = bands_in_file[band_i].inscription + " (Kelvin)";
                // ступенька вырезается для каждой полосы своя: в списке только ступеньки этой полосы
                List<Scintillating_source> input_sources = new List<Scintillating_source>();

                // Each call receives all collected workpieces plus the shared current_hours. It
                // reports which workpiece it used, and whether a second one was left unused.
                source.Calibration_by_rectangles(workpieces, input_sources, current_hours, bands_in_file[band_i], Rectangle_drowing_checkBox.Checked, way_to_directory, out use_only_one_beam, out use_workpiece, out not_use_workpiece, out calibration_mistake, out calibration_log);
                // A failing band adds its label and the calibration log, then moves on, so the
                // other bands are still calibrated and reported.
                if (calibration_mistake)
                {
                    there_are_problems = true;
                    log.Add("Не удалось откалибровать источник в полосе со следующими характеристиками:");
                    log.Add(bands_in_file[band_i].inscription);
                    log.AddRange(calibration_log);
                    log.Add("");
                    continue;
                }

                // The header line is rebuilt for every successful band, so only the last band that
                // calibrates decides it; it stays empty if no band succeeds.
                working_rectangle_string = "Rectangle files: " + use_workpiece.file_name + " center " + use_workpiece.center_point_in_file;
                if (!use_only_one_beam)
                    working_rectangle_string += ", " + not_use_workpiece.file_name + " center " + not_use_workpiece.center_point_in_file;
            }

            int bands_count = 0;
            double? source_average_flux_ADC = 0;
            double? source_average_sigma_center_ADC = 0;
            double? source_average_sigma_left_zero_ADC = 0;
            double? source_average_sigma_right_zero_ADC = 0;
            double? source_average_flux_KELVIN = 0;
            double? source_average_sigma_center_KELVIN = 0;
            double? source_average_sigma_left_zero_KELVIN = 0;
            double? source_average_sigma_right_zero_KELVIN = 0;
            // Only bands with a non-null, non-negative ADC flux are averaged. Example: fluxes 2.0,
            // null, -1.0 and 4.0 give a sum of 6.0 over 2 bands, an average of 3.0.
            for (int band_i = 0; band_i < source.Flux_ADC_per_band.Length; band_i++)
            {
                if (source.Flux_ADC_per_band[band_i] == null || source.Flux_ADC_per_band[band_i] < 0)
                    continue;

                source_average_flux_ADC += source.Flux_ADC_per_band[band_i];
                source_average_sigma_center_ADC += source.Sigma_in_center_ADC_per_band[band_i];
                source_average_sigma_left_zero_ADC += source.Sigma_in_left_zero_ADC_per_band[band_i];
                source_average_sigma_right_zero_ADC += source.Sigma_in_right_zero_ADC_per_band[band_i];

                // Kelvin values are summed under the ADC validity test, so each band counts for
                // both units or for neither.
                source_average_flux_KELVIN += source.Flux_KELVIN_per_band[band_i];
                source_average_sigma_center_KELVIN += source.Sigma_in_center_KELVIN_per_band[band_i];
                source_average_sigma_left_zero_KELVIN += source.Sigma_in_left_zero_KELVIN_per_band[band_i];
                source_average_sigma_right_zero_KELVIN += source.Sigma_in_right_zero_KELVIN_per_band[band_i];

                bands_count += 1;
            }
            // All eight sums are divided by the same count of bands that passed the test above.
            source_average_flux_ADC = source_average_flux_ADC / bands_count;
            source_average_sigma_center_ADC = source_average_sigma_center_ADC / bands_count;
            source_average_sigma_left_zero_ADC = source_average_sigma_left_zero_ADC / bands_count;
            source_average_sigma_right_zero_ADC = source_average_sigma_right_zero_ADC / bands_count;
            source_average_flux_KELVIN = source_average_flux_KELVIN / bands_count;
            source_average_sigma_center_KELVIN = source_average_sigma_center_KELVIN / bands_count;
            source_average_sigma_left_zero_KELVIN = source_average_sigma_left_zero_KELVIN / bands_count;
            source_average_sigma_right_zero_KELVIN = source_average_sigma_right_zero_KELVIN / bands_count;

            // These padding strings set the gaps between the four numeric columns so the values
            // sit under the header titles.
            string band_used_print_2 = "           ";
            string band_used_print_4 = "                 ";
            string band_used_print_6 = "              ";

            // Bands without a valid flux print this dash row in place of the four numbers, keeping
            // the column layout.
            string print_separator = "  -  " + band_used_print_2 + "  -  " + band_used_print_4 + "  -  " + band_used_print_6 + "  -  ";

            //текстовый вывод
            writer.WriteLine("Source: " + name);
            writer.WriteLine("Date: " + Servis.Date_for_print(source.observation_datetime_msk));
            writer.WriteLine("Source file: " + source.general_file_name);
            writer.WriteLine(working_rectangle_string);
            writer.WriteLine();
            // The column order is sigma at left zero, sigma at right zero, sigma in the centre,
            // then flux density; each row below writes its values in this order.
            writer.WriteLine("                                                                            sigma_left_zero   sigma_right_zero   sigma_center    flux_density");

            double?[] flux_densities = source.Flux_ADC_per_band;
            double?[] sigmas_center = source.Sigma_in_center_ADC_per_band;
            double?[] sigmas_left_zero = source.Sigma_in_left_zero_ADC_per_band;
            double?[] sigmas_right_zero = source.Sigma_in_right_zero_ADC_per_band;
            double?[] kelvin_flux_densities = source.Flux_KELVIN_per_band;
            double?[] kelvin_sigmas_center = source.Sigma_in_center_KELVIN_per_band;
            double?[] kelvin_sigmas_left_zero = source.Sigma_in_left_zero_KELVIN_per_band;
            double?[] kelvin_sigmas_right_zero = source.Sigma_in_right_zero_KELVIN_per_band;
            string band_print;
            // Rows follow the indexes of the flux array while labels come from bands_in_file, so
            // the two must line up band by band and have at least the same length.
            for (int band_i = 0; band_i < flux_densities.Length; band_i++)
            {
                band_print = bands_in_file[band_i].inscription + " (ADC)        ";
                // For a band that passes this test, the three sigma values must also be non-null,
                // since Value is read on each of them.
                if (flux_densities[band_i] == null || flux_densities[band_i] < 0)
                    band_print += print_separator;
                else
                    band_print += sigmas_left_zero[band_i].Value.ToString("f4") + band_used_print_2 + sigmas_right_zero[band_i].Value.ToString("f4") + band_used_print_4 + sigmas_center[band_i].Value.ToString("f4") + band_used_print_6 + flux_densities[band_i].Value.ToString("f4");
                
                writer.WriteLine(band_print);

            }
            // The averages row uses the same column spacing, with four decimals for each value.
            writer.WriteLine("average (ADC)                                                            " + source_average_sigma_left_zero_ADC.Value.ToString("f4") + band_used_print_2 + source_average_sigma_right_zero_ADC.Value.ToString("f4") + band_used_print_4 + source_average_sigma_center_ADC.Value.ToString("f4") + band_used_print_6 + source_average_flux_ADC.Value.ToString("f4"));
            writer.WriteLine();

            

            // The Kelvin table tests each band's Kelvin flux, unlike the averages, which used the
            // ADC flux to choose bands.
            for (int band_i = 0; band_i < kelvin_flux_densities.Length; band_i++)
            {
                band_print = bands_in_file[band_i].inscription + " (KELVIN)   ";
                if (kelvin_flux_densities[band_i] == null || kelvin_flux_densities[band_i] < 0)
                    band_print += print_separator;
                else
                    band_print += kelvin_sigmas_left_zero[band_i].Value.ToString("f4") + band_used_print_2 + kelvin_sigmas_right_zero[band_i].Value.ToString("f4") + band_used_print_4 + kelvin_sigmas_center[band_i].Value.ToString("f4") + band_used_print_6 + kelvin_flux_densities[band_i].Value.ToString("f4");

                writer.WriteLine(band_print);
            }
            writer.WriteLine("average (KELVIN)                                                       " + source_average_sigma_left_zero_KELVIN.Value.ToString("f4") + band_used_print_2 + source_average_sigma_right_zero_KELVIN.Value.ToString("f4") + band_used_print_4 + source_average_sigma_center_KELVIN.Value.ToString("f4") + band_used_print_6 + source_average_flux_KELVIN.Value.ToString("f4"));
            // The writer is closed only on this path; the earlier returns happen before it is
            // opened.
            writer.Close();

            // The no-band message is logged after the report is written, so the file exists even
            // when nothing was calibrated.
            if (bands_count == 0)
            {
                there_are_problems = true;
                log.Add("Не откалибровано ни одной полосы.");
            }
        }
        #endregion

        #region Rectangle_Search
        /// <summary>
        /// Scans every configured observation file for steps and groups the hours by date. It
        /// lists, for each step centre, the hours whose files contain it. With only_not_standart it
        /// reports only what differs from the standard layout. Dates with identical findings share
        /// one block in the rewritten Rectangles.txt. input_dates, when not empty, limits the scan
        /// to those dates.
        /// </summary>
        private void Rectangle_Search(List<DateTime> input_dates, bool only_not_standart, out bool there_are_problems, out List<string> log)
        {
            DateTime start_time = DateTime.Now;

            there_are_problems = false;
            log = new List<string>();

            bool mistake;
            string mistake_mistake;

            // h0_ms is the standard step centre written to the file header; delta is used only to
            // derive the tolerance, and long data has its own pair of values.
            int h0_ms = 3093;
            double delta = 0.0999424;
            if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.long_data)
            {
                h0_ms = 24740;
                delta = 0.0124928;
            }
            // The tolerance in points is round(1/delta): 10 for the default values and 80 for long
            // data.
            int h0_delta = (int)Math.Round(1 / delta);
            
            // The standard hours come from the band parameters; they are the hours where a
            // standard step is expected.
            int[] standart_hours = BSA_parameters.Standart_file_name_hours_contained_rectangle();

            // Without selected files the user is told, and the method returns with the problem
            // flag still false and an empty log.
            if (Settings.way_to_initial_file_mass == null)
            {
                MessageBox.Show("Before clicking the 'Get Started' button, select the files with observational data.");
                return;
            }
            List<List<Scintillating_source>> initial_sources_sample = new List<List<Scintillating_source>>();
            List<DateTime> initial_datetime_sample = new List<DateTime>();
            List<List<int>> initial_hours_sample = new List<List<int>>();
            
            foreach (string input_str in Settings.way_to_initial_file_mass)
            {
                // Each path is parsed into an hour record; an unreadable file is logged with its
                // own log lines and skipped.
                Current_hour current_hour = new Current_hour(input_str);
                if (!current_hour.input_is_correct)
                {
                    there_are_problems = true;
                    log.Add("При попытке считать файл " + input_str + " произошла ошибка:");
                    string[] log_clone = current_hour.Log_clone();
                    for (int str_i = 0; str_i < log_clone.Length; str_i++) log.Add(log_clone[str_i]);
                    log.Add("");
                    continue;
                }
                
                // The date filter applies only when dates are given. An hour is matched by the
                // date of its begin time plus one hour, so a file beginning at 23:00 on day D is
                // compared with day D+1.
                if (input_dates != null && input_dates.Count > 0)
                {
                    DateTime hour_end_datetime = current_hour.begin_of_observation_DateTime;
                    DateTime hour_mean_datetime = hour_end_datetime.AddHours(1);
                    bool is_equal_date = false;
                    for (int date_i = 0; date_i < input_dates.Count; date_i++)
                    {
                        if (hour_mean_datetime.Date == input_dates[date_i].Date)
                        {
                            is_equal_date = true;
                            break;
                        }
                    }
                    if (!is_equal_date)
                        continue;
                }

                // Steps are searched in the whole hour. As in the calibration code, a false
                // mistake flag is the branch that logs and skips this file.
                List<Scintillating_source> scintillating_sources_in_hour = current_hour.Rectangle_search(null, null, 1, 1, BSA_parameters.band_quantity_in_one_beam + 1, out mistake, out mistake_mistake);
                
                if (!mistake)
                {
                    there_are_problems = true;
                    log.Add("При попытке найти ступеньки в файле " + input_str + " возникли проблемы:");
                    log.Add(mistake_mistake);
                    log.Add("");
                    continue;
                }

                // Step pictures are optional; drawing failures add to the log but do not set the
                // problem flag.
                if (Rectangle_drowing_checkBox.Checked)
                {
                    for (int source_i = 0; source_i < scintillating_sources_in_hour.Count; source_i++)
                    {
                        string write_directory = Settings.way_to_result_directory + Path.DirectorySeparatorChar + "Finded_rectangles";

                        if (!Directory.Exists(write_directory))
                            Directory.CreateDirectory(write_directory);
                        
                        bool drowing_mistake;
                        List<string> drowing_log;
                        Rectangle_drowing(scintillating_sources_in_hour[source_i], write_directory, out drowing_mistake, out drowing_log);

                        if (drowing_mistake)
                        {
                            log.AddRange(drowing_log);
                            log.Add("");
                        }
                    }
                }
                // Hours are grouped by the date of begin time plus one hour, and each hour is
                // stored as the hour of that shifted time, matching the "ended at" hours that the
                // file header describes.
                bool equal_beggin_of_day_is_found = false;
                DateTime observation_end_datetime = current_hour.begin_of_observation_DateTime;
                DateTime observation_mean_datetime = observation_end_datetime.AddHours(1);
                int current_hour_from_observation_end = observation_mean_datetime.Hour;

                // The three sample lists are parallel: one entry per date, holding all of that
                // date's sources and the list of its hours.
                for (int date_i = 0; date_i < initial_datetime_sample.Count; date_i++)
                {
                    if (initial_datetime_sample[date_i].Date == observation_mean_datetime.Date)
                    {
                        equal_beggin_of_day_is_found = true;
                        initial_sources_sample[date_i].AddRange(scintillating_sources_in_hour);
                        initial_hours_sample[date_i].Add(current_hour_from_observation_end);
                        break;
                    }
                }
                if (!equal_beggin_of_day_is_found)
                {
                    initial_datetime_sample.Add(observation_mean_datetime);
                    initial_sources_sample.Add(scintillating_sources_in_hour);
                    initial_hours_sample.Add(new List<int>());
                    initial_hours_sample[initial_hours_sample.Count - 1].Add(current_hour_from_observation_end);
                }
            }
            // warnings holds at most one summary message per date; warning_string holds that
            // date's "hours: centres" lines.
            string[] warnings = new string[initial_datetime_sample.Count];
            List<string>[] warning_string = new List<string>[initial_datetime_sample.Count];
            for (int begin_of_observation_DateTime_i = 0; begin_of_observation_DateTime_i < initial_datetime_sample.Count; begin_of_observation_DateTime_i++)
            {
                // Collects each distinct step centre found on this date once, in the order first
                // seen.
                List<int> culmination_number_in_full_record_initial = new List<int>();
                for (int initial_i = 0; initial_i < initial_sources_sample[begin_of_observation_DateTime_i].Count; initial_i++)
                {
                    int culmination_number_in_full_record_initial_i = initial_sources_sample[begin_of_observation_DateTime_i][initial_i].Culmination_number_in_full_record;
                    if (!culmination_number_in_full_record_initial.Contains(culmination_number_in_full_record_initial_i))
                        culmination_number_in_full_record_initial.Add(culmination_number_in_full_record_initial_i);
                }

                // Without any centre within the tolerance of h0_ms, the date gets a warning about
                // missing standard steps.
                if (only_not_standart)
                {
                    bool standart_point_is_find = false;
                    foreach (int current_culmination_number_in_full_record in culmination_number_in_full_record_initial)
                    {
                        if (Math.Abs(current_culmination_number_in_full_record - h0_ms) <= h0_delta)
                        {
                            standart_point_is_find = true;
                            break;
                        }
                    }
                    if (!standart_point_is_find)
                    {
                        warnings[begin_of_observation_DateTime_i] = "Не найдено ступенек со стандартной точкой центра.";
                    }
                }

                // For each distinct centre, gathers the hours on this date whose sources have that
                // centre; sources whose shifted time falls on another date are ignored.
                List<int>[] current_culminations_number_in_full_record_lists = new List<int>[culmination_number_in_full_record_initial.Count];

                for (int merged_i = 0; merged_i < culmination_number_in_full_record_initial.Count; merged_i++)
                {
                    current_culminations_number_in_full_record_lists[merged_i] = new List<int>();
                    for (int current_cym = 0; current_cym < initial_sources_sample[begin_of_observation_DateTime_i].Count; current_cym++)
                    {
                        if (initial_sources_sample[begin_of_observation_DateTime_i][current_cym].Culmination_number_in_full_record != culmination_number_in_full_record_initial[merged_i])
                            continue;
                        DateTime source_mean_datetime = initial_sources_sample[begin_of_observation_DateTime_i][current_cym].observation_datetime_msk.AddHours(1);
                        if (source_mean_datetime.Date != initial_datetime_sample[begin_of_observation_DateTime_i].Date)
                            continue;
                        int hour_from_file_name = source_mean_datetime.Hour;
                        current_culminations_number_in_full_record_lists[merged_i].Add(hour_from_file_name);
                    }
                }

                warning_string[begin_of_observation_DateTime_i] = new List<string>();
                // A copy of the standard hours is kept only in not-standard mode, and standard
                // hours are struck off it as they are found.
                List<int> standart_hours_not_founded = null;
                if (only_not_standart)
                {
                    standart_hours_not_founded = standart_hours.ToList();
                }
                for (int current_cym_list_i = 0; current_cym_list_i < culmination_number_in_full_record_initial.Count; current_cym_list_i++)
                {
                    // Negative centres are skipped; the merge step below marks centres it has
                    // already printed with -1.
                    if (culmination_number_in_full_record_initial[current_cym_list_i] < 0)
                    {
                        continue;
                    }

                    string string_element = "";
                    
                    // In not-standard mode a centre within tolerance of h0_ms loses its standard
                    // hours, and it is printed only if some non-standard hour is left.
                    if (only_not_standart && Math.Abs(culmination_number_in_full_record_initial[current_cym_list_i] - h0_ms) <= h0_delta)
                    {
                        //убираем из списка несовпавших
                        foreach (int k in standart_hours)
                            if (current_culminations_number_in_full_record_lists[current_cym_list_i].Contains(k))
                                standart_hours_not_founded.Remove(k);
                        foreach (int k in standart_hours)
                            current_culminations_number_in_full_record_lists[current_cym_list_i].Remove(k);
                        if (current_culminations_number_in_full_record_lists[current_cym_list_i] == null || current_culminations_number_in_full_record_lists[current_cym_list_i].Count == 0)
                            continue;
                    }
                    
                    // Hours are sorted and printed with two digits. Example: hours 5 and 1 with
                    // centre 3093 give "01, 05: 3093".
                    int[] current_culminations_number_in_full_record_array = current_culminations_number_in_full_record_lists[current_cym_list_i].ToArray();
                    Array.Sort(current_culminations_number_in_full_record_array);
                    for (int sort_cym_i = 0; sort_cym_i < current_culminations_number_in_full_record_array.Length - 1; sort_cym_i++)
                        string_element += (current_culminations_number_in_full_record_array[sort_cym_i]).ToString("d2") + ", ";
                    string_element += (current_culminations_number_in_full_record_array[current_culminations_number_in_full_record_array.Length - 1]).ToString("d2") + ": ";

                    string_element = string_element + culmination_number_in_full_record_initial[current_cym_list_i];
                    // Any later centre with exactly the same set of hours is appended to this line
                    // and marked -1, so "01, 05: 3093, 4000" stands for two steps in both hours.
                    for (int same_cym_list_i = current_cym_list_i + 1; same_cym_list_i < culmination_number_in_full_record_initial.Count; same_cym_list_i++)
                    {
                        if (current_culminations_number_in_full_record_lists[same_cym_list_i].Count != current_culminations_number_in_full_record_array.Length)
                            continue;
                        bool not_same = false;
                        foreach (int current_cym in current_culminations_number_in_full_record_array)
                        {
                            if (!current_culminations_number_in_full_record_lists[same_cym_list_i].Contains(current_cym))
                            {
                                not_same = true;
                                break;
                            }
                        }
                        if (!not_same)
                        {
                            string_element = string_element + ", " + culmination_number_in_full_record_initial[same_cym_list_i];
                            culmination_number_in_full_record_initial[same_cym_list_i] = -1;
                        }
                    }
                    warning_string[begin_of_observation_DateTime_i].Add(string_element);
                }
                // Any missing standard hour replaces the earlier no-standard-centre warning with a
                // list of the missing hours.
                if (standart_hours_not_founded != null && standart_hours_not_founded.Count > 0)
                {
                    warnings[begin_of_observation_DateTime_i] = "Не найдены стандартно расположенные ступеньки в часах: ";
                    foreach (int k in standart_hours_not_founded)
                        warnings[begin_of_observation_DateTime_i] += k.ToString("d2") + " ";
                }
            }
            // Dates are folded together when they have the same number of lines, the same warning,
            // and every line of one found in the other.
            List<DateTime>[] dates_correspondent_to_hours = new List<DateTime>[warning_string.Length];
            // A copy of the dates is kept because folded dates are overwritten below, while the
            // checked-dates list still needs the real values.
            List<DateTime> checked_dates = new List<DateTime>(initial_datetime_sample);
            for (int datetime_i = 0; datetime_i < warning_string.Length; datetime_i++)
            {
                // A date already folded into an earlier one has been reset to the default
                // DateTime, year 1, and this test skips it.
                if (initial_datetime_sample[datetime_i].Year < 2000)
                    continue;
                dates_correspondent_to_hours[datetime_i] = new List<DateTime>();
                dates_correspondent_to_hours[datetime_i].Add(initial_datetime_sample[datetime_i]);

                for (int datetime_i_next = datetime_i + 1; datetime_i_next < warning_string.Length; datetime_i_next++)
                {
                    if (warning_string[datetime_i].Count != warning_string[datetime_i_next].Count || warnings[datetime_i] != warnings[datetime_i_next])
                        continue;
                    bool not_equal = false;
                    foreach (string current_string in warning_string[datetime_i])
                    {
                        if (!warning_string[datetime_i_next].Contains(current_string))
                        {
                            not_equal = true;
                            break;
                        }
                    }
                    if (!not_equal)
                    {
                        dates_correspondent_to_hours[datetime_i].Add(initial_datetime_sample[datetime_i_next]);
                        // Resetting the folded date makes it fail the year test, so its block is
                        // printed only once, under the first matching date.
                        initial_datetime_sample[datetime_i_next] = new DateTime();
                    }
                }
            }
            StreamWriter writer = null;
            // The result always replaces Rectangles.txt in the executable's directory; an open
            // failure is logged and nothing is written.
            string path_string = Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "Rectangles.txt";
            try
            {
                File.Delete(path_string);
                writer = new StreamWriter(path_string);
            }
            catch
            {
                there_are_problems = true;
                log.Add("Не удалось перезаписать файл по адресу " + path_string);
                log.Add("Проверьте, не занят ли файл другим процессом.");
                return;
            }

            // The header explains the file format for manual editing: "hours: centre" lines, with
            // a centre tolerance, and a rule that comment lines containing a colon must start with
            // '!'.
            writer.WriteLine("! В этом файле задается расположение ступенек.");
            writer.WriteLine("! Например, строка");
            writer.WriteLine("! 1, 5, 9, 13, 17, 21: 3093");
            writer.WriteLine("! означает, что в каждом из файлов с наблюдениями,");
            writer.WriteLine("! ЗАКОНЧИВШИМИСЯ в 01:00, 05:00, 09:00 и т.д. ,");
            writer.WriteLine("! есть ровно одна ступенька, и ее центр расположен в точке 3093.");
            writer.WriteLine();
            writer.WriteLine("! При указании центра ступеньки допускается ошибка плюс-минус " + 10 + " секунд,");
            writer.WriteLine("! программа сама определит его точное местоположение.");
            writer.WriteLine();
            writer.WriteLine("! Посторонние строки (комментарии) в этом файле допустимы,");
            writer.WriteLine("! но они должны предваряться восклицательным знаком, если содержат двоеточие");
            writer.WriteLine("! (если не содержат, то могут и не предваряться).");
            writer.WriteLine();
            // In not-standard mode the header also states the standard hours, centre and tolerance
            // in points, since only deviations follow.
            if (only_not_standart)
            {
                writer.WriteLine("! Стандартное расположение ступенек:");
                writer.WriteLine("! Часы: " + Servis.Diapason_print(standart_hours));
                writer.WriteLine("! Центр ступеньки в точке " + h0_ms + " плюс-минус " + h0_delta + " ТОЧЕК.");
                writer.WriteLine("! В файл выводится только информация об отклонениях от стандартной ситуации.");
                writer.WriteLine();
            }
            writer.WriteLine("! Проверенные даты и часы:");
            // Every date read is listed, including folded ones, using the saved copies and the
            // parallel hours lists.
            for (int d = 0; d < initial_datetime_sample.Count; d++)
            {
                string print_2 = "! " + checked_dates[d].ToLongDateString() + " : ";
                int[] loaded_rectangle_hours = initial_hours_sample[d].ToArray();
                print_2 += Servis.Diapason_print(loaded_rectangle_hours);
                writer.WriteLine(print_2);
            }
            writer.WriteLine();
            bool mistake_is_found = false;

            // Each remaining date group prints its date range, then its warning, then its sorted
            // step lines.
            for (int good_point_i = 0; good_point_i < dates_correspondent_to_hours.Length; good_point_i++)
            {       
                if (initial_datetime_sample[good_point_i].Year < 2000)
                    continue;
                // Only groups with a warning or at least one step line are printed; groups with
                // neither are omitted.
                bool warning_is_added = warnings[good_point_i] != null && warnings[good_point_i] != "";
                bool mistake_is_added = warning_string[good_point_i] != null && warning_string[good_point_i].Count > 0;
                if (mistake_is_added || warning_is_added)
                {
                    writer.WriteLine("! по датам: " + Servis.Date_diapason_print(dates_correspondent_to_hours[good_point_i]));
                    mistake_is_found = true;
                }
                if (warning_is_added)
                    writer.WriteLine("! " + warnings[good_point_i]);
                if (mistake_is_added)
                {
                    string[] print_mass_i = warning_string[good_point_i].ToArray();
                    Array.Sort(print_mass_i);
                    foreach (string current_string in print_mass_i)
                        writer.WriteLine(current_string);
                }
            }
            // When no group printed anything, a closing line says either that no deviations or
            // that no steps were found, depending on the mode.
            if (!mistake_is_found)
            {
                writer.WriteLine();
                if (only_not_standart)
                    writer.WriteLine("! Отклонений от стандартной ситуации не обнаружено.");
                else
                    writer.WriteLine("! Ступенек не обнаружено.");
            }
            writer.Close();
        }
        #endregion
    }
}
