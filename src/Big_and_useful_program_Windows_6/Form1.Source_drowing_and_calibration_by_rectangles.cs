/*
 * Renders source records as JPEG pictures and writes a text calibration report built from
 * rectangle cut-outs, all as part of the main form. Source_drowing reads the form's radio buttons,
 * check boxes and settings to choose how a DrawPicture draws one source, while Rectangle_drowing
 * and Calibration_source_drowing draw with fixed options and create their output folder first.
 * Calibration_by_rectanle first finds rectangle files on neighbouring days, then calibrates the
 * source band by band, and then reads per-band tables back from the source to print ADC and KELVIN
 * rows with their averages. Each method hands back its trouble through an out flag and a list of
 * log lines, and Source_drowing can also show a message box.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using static Big_and_useful_program_Windows_6.Form1.Scintillating_source;
using static Big_and_useful_program_Windows_6.Form1.Scintillating_source.DrawPicture;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Draws one source into the JPEG file at way and replaces any file already there. The
        /// picture height follows the signal unless the "from source" radio button is set. In that
        /// case the fraction the user typed sets the source's share of the height. A bad fraction
        /// shows a message and returns before anything is drawn or saved.
        /// </summary>
        private void Source_drowing(Source.General_or_add_band_set general_or_add_band_set, Scintillating_source source, string way, string name,
            out bool there_are_problems, out List<String> log)
        {
            there_are_problems = false;
            log = new List<String>();

            // Parsing uses en-US number formatting with "." as the decimal separator, so "2.5/3"
            // reads the same whatever the machine's culture is.
            NumberFormatInfo provider = new NumberFormatInfo();
            provider = (NumberFormatInfo)(new CultureInfo("en-US", false)).NumberFormat.Clone();          
            provider.NumberDecimalSeparator = ".";

            DrawPicture.Picture_height_regime picture_height_regim = DrawPicture.Picture_height_regime.from_signal;
            if (Picture_height_from_sourcse_radioButton.Checked)
            {
                // The text must have the form "numerator/denominator", so "2/3" gives 0.6667. Text
                // without a slash, such as "2", leaves splitted with one element, so reading
                // splitted[1] throws and the catch path is taken.
                String[] splitted = Source_part_in_picture_textBox.Text.Split('/');
                Double doly = 0.6;
                try
                {
                    double numerator = double.Parse(splitted[0], provider);
                    double denominator = double.Parse(splitted[1], provider);
                    doly = numerator / denominator;                    
                }
                catch
                {
                    MessageBox.Show("In the field specifying the source's share in the picture, there must be two numbers through a fraction, for example 2/3, 1/2");
                    return;
                }
                // This is a static field on DrawPicture, so it is set before the drawer is created
                // and keeps its value for later drawings as well.
                DrawPicture.source_part_in_total_picture_height = doly;
                picture_height_regim = DrawPicture.Picture_height_regime.from_source;
            }

            DrawPicture drawer = new DrawPicture();

            Double? averaging = null;
            // Averaging is passed only when the check box is on and the settings hold an interval;
            // otherwise the drawer gets null.
            if (Averaging_in_picture_checkBox.Checked && Settings.interval_for_averaging_in_picture_sec != null) averaging = Settings.interval_for_averaging_in_picture_sec;

            String way_to_theoretical_spectr = "";
            Double? multiplicator_for_spectrum = null;
            // The optimal spectrum takes the source's multiplier for its theoretical spectrum, and
            // when that multiplier is null, multiplicator_for_spectrum stays null. The curved
            // spectrum is always drawn without a multiplier, and when neither button is set the
            // spectrum path stays empty.
            if (Optimal_theoretical_spectr_radioButton.Checked)
            {
                way_to_theoretical_spectr = Settings.way_to_optimal_theoretical_spectr_file;
                if (source.Multiplicator_for_theoretical_spectrum_general_band_set != null)
                {
                    multiplicator_for_spectrum = source.Multiplicator_for_theoretical_spectrum_general_band_set;
                }
                else
                {
                    there_are_problems = true;
                    log.Add("Неизвестен множитель, на который надо умножить поточечно теоретический спектр,");
                    log.Add("чтобы его плато совпадало с реальным спектром.");
                    log.Add("");
                }
            }
            else if (Any_theoretical_spectr_radiobutton.Checked)
            {
                way_to_theoretical_spectr = Settings.way_to_curved_theoretical_spectr_file;
            }

            // The radio buttons are checked in order, so the first one that is set wins; when none
            // is set, the picture shows no scintillation index.
            Scint_index_in_picture scint_index_mode = Scint_index_in_picture.none;
            if (Classic_scint_index_in_picture_radioButton.Checked) scint_index_mode = Scint_index_in_picture.classic;
            else if (Scint_index_form_fragment_in_picture_radioButton.Checked) scint_index_mode = Scint_index_in_picture.from_partial_fragment;
            else if (Scint_index_from_power_spectrum_in_picture_radioButton.Checked) scint_index_mode = Scint_index_in_picture.from_power_spectrum;

            // The drawer fills there_are_problems and log itself through its out parameters.
            System.Drawing.Bitmap bmp = drawer.Draw_Source_Picture(picture_height_regim, general_or_add_band_set, name,
                Marking_checkBox.Checked, Spectr_drowing_checkBox.Checked,
                Break_freaquency_drowing_checkBox.Checked,
                Marking_spectrum_fragment_checkBox.Checked,
                way_to_theoretical_spectr, multiplicator_for_spectrum,
                source.observation_datetime_msk, source, averaging,
                scint_index_mode, 
                out there_are_problems, out log);
            if (there_are_problems)
            {
                // The heading goes in at index 0 so that it reads before the drawer's own
                // messages, and it names the source and its long-form date.
                log.Insert(0, "При рисовании источника " + name + " за " + source.observation_datetime_msk.ToLongDateString() + " произошла ошибка: ");
            }
            // File.Delete does nothing when the file does not exist, so Save always writes a fresh
            // file.
            File.Delete(way);
            bmp.Save(way, System.Drawing.Imaging.ImageFormat.Jpeg);
        }
        internal static void Rectangle_drowing(Scintillating_source rectangle, string way_to_directory, 
            out bool there_are_problems, out List<string> log)
        {
            there_are_problems = false;
            log = new List<string>();

            // CreateDirectory also makes any missing parent folders.
            if (!Directory.Exists(way_to_directory)) Directory.CreateDirectory(way_to_directory);

            DrawPicture drawer = new DrawPicture();

            Double? multiplicator_for_spectrum = null;

            string name_for_picture = "Rectangle_" + rectangle.general_file_name + "_" + rectangle.Culmination_number_in_full_record;
            System.Drawing.Bitmap bmp = drawer.Draw_Source_Picture(DrawPicture.Picture_height_regime.from_signal, Source.General_or_add_band_set.general_band_set, name_for_picture,
                  false, false, false, false,
                  null, multiplicator_for_spectrum,
                  rectangle.observation_datetime_msk, rectangle, null,
                  DrawPicture.Scint_index_in_picture.none,
                  out there_are_problems, out log);
            if (there_are_problems)
            {
                // The heading names the record the rectangle was cut from and its centre point.
                log.Insert(0, "При рисовании ступеньки, вырезанной из файла " + rectangle.general_file_name + " с центром в точке " + rectangle.Culmination_number_in_full_record + " произошла ошибка: ");
            }
            // The folder and file name are joined with a backslash, so a way_to_directory that
            // already ends in one gives a doubled separator.
            string way_to_picture = way_to_directory + "\\" + name_for_picture + ".jpg";
            File.Delete(way_to_picture);
            bmp.Save(way_to_picture, System.Drawing.Imaging.ImageFormat.Jpeg);
        }
        /// <summary>
        /// Draws a calibration source with marking switched on and all other options off. The
        /// picture is saved as "&lt;source_name&gt;_&lt;printed date&gt;.jpg" in way_to_directory,
        /// and the folder is created when it is missing.
        /// </summary>
        internal static void Calibration_source_drowing(Scintillating_source source, string source_name,
          string way_to_directory, out bool there_are_problems, out List<string> log)
        {
            there_are_problems = false;
            log = new List<string>();

            if (!Directory.Exists(way_to_directory)) Directory.CreateDirectory(way_to_directory);

            DrawPicture drawer = new DrawPicture();

            string name_for_picture = source_name + "_" + Servis.Date_for_print(source.observation_datetime_msk);
            System.Drawing.Bitmap bmp = drawer.Draw_Source_Picture(DrawPicture.Picture_height_regime.from_signal, Source.General_or_add_band_set.general_band_set, name_for_picture,
                  true, false, false, false,
                  null, null,
                  source.observation_datetime_msk, source, null,
                  DrawPicture.Scint_index_in_picture.none,
                  out there_are_problems, out log);

            string way_to_picture = way_to_directory + "\\" + name_for_picture + ".jpg";
            File.Delete(way_to_picture);
            bmp.Save(way_to_picture, System.Drawing.Imaging.ImageFormat.Jpeg);
        }


        /// <summary>
        /// Calibrates the source with rectangles found in neighbouring records and writes the
        /// results to "Rectangle_calibration_&lt;name&gt;_&lt;date&gt;.txt". Any failure before the
        /// report file opens returns with the flag set and nothing written. Once the file is open,
        /// a band that fails to calibrate is logged and skipped.
        /// </summary>
        private void Calibration_by_rectanle(List<Current_hour> current_hours, 
            List<Source.Rectangle_workpiece> initial_workpieces,
            Scintillating_source source, string way_to_directory,
            string name,
            out bool there_are_problems, out List<string> log
            )
        {
            there_are_problems = false;
            log = new List<string>();

            List<Source.Rectangle_workpiece> rectangle_workpieces = new List<Source.Rectangle_workpiece>();

            bool success;
            string message;
            // Each initial workpiece gives up to three candidates, at the same hour on the day
            // before, the day of and the day after the observation. For example, an observation at
            // 23:30 on the 10th becomes 00:30 on the 11th after adding an hour, so files for the
            // 10th, 11th and 12th at hour_from_file_name are tried.
            for (int n = 0; n < initial_workpieces.Count; n++)
            {
                int hour_from_file_name = initial_workpieces[n].hour_from_file_name;
                int center_point_in_file = initial_workpieces[n].center_point_in_file;
                for (int day_shift = -1; day_shift < 2; day_shift++)
                {
                    DateTime date = source.observation_datetime_msk.AddHours(1).AddDays(day_shift);
                    DateTime file_datetime = new DateTime(date.Year, date.Month, date.Day, hour_from_file_name, 0, 0);
                    // The candidate name follows the naming format of the source's own file and
                    // uses the source's registrator number.
                    Current_hour.File_name_type file_name_type = Current_hour.Format_identifity(source.general_file_name);
                    string file_name = Current_hour.Create_file_name(file_datetime, source.registrator_number, file_name_type, out success, out message);
                    if (!success)
                    {
                        there_are_problems = true;
                        log.Add("При попытке сформировать имя файла для поиска ступеньки произошла ошибка:");
                        log.Add(message);
                        return;
                    }
                    // Candidates are looked for only in the folder of the source file. A missing
                    // file is skipped without a log line, but a file that cannot be cut stops the
                    // whole calibration.
                    FileInfo source_file_info = new FileInfo(source.general_file_way);
                    string file_way = source_file_info.DirectoryName + "\\" + file_name;
                    if (File.Exists(file_way))
                    {
                        Source.Rectangle_workpiece workpiece = new Source.Rectangle_workpiece(file_way, center_point_in_file, out success, out message);
                        if (!success)
                        {
                            there_are_problems = true;
                            log.Add("При попытке вырезать из файла " + file_way);
                            log.Add("ступеньку с центром в точке " + center_point_in_file + " возникли проблемы:");
                            log.Add(message);
                            return;
                        }
                        rectangle_workpieces.Add(workpiece);
                    }
                }
            }
            if (rectangle_workpieces.Count == 0)
            {
                there_are_problems = true;
                log.Add("Не сформировано ни одной ступеньки.");
                return;
            }
            
            string way = way_to_directory + "\\Rectangle_calibration_" + name + "_" + Servis.Date_for_print(source.observation_datetime_msk) + ".txt";
            StreamWriter sw = null;
            try
            {
                // The writer opens before any band is calibrated, so a wrong or locked path
                // returns before calibration starts.
                File.Delete(way);
                sw = new StreamWriter(way);
            }
            catch
            {
                there_are_problems = true;
                log.Add("Произошла ошибка при попытке обратиться по пути");
                log.Add(way);
                log.Add("Проверьте корректность пути, а также не занят ли файл другим процессом.");
                return;
            }

            // The same list object goes to every band's calibration call, so whatever that call
            // stores in it is seen by later bands.
            List<Scintillating_source> relevan_file_contents = new List<Scintillating_source>();

            // Each successful band overwrites this line, so the report shows the rectangle files
            // of the last band that calibrated without error. If no band did, the line stays
            // empty.
            String inscription1_partial = "";
            
            for (int i = 0; i< source.General_band_set_sum_as_set.Length; i++)
            {
                bool there_are_problems_for_rectangle;
                Source.Rectangle_workpiece rectangle1;
                Source.Rectangle_workpiece rectangle2;
                // Each call takes its band settings from General_band_set_sum_as_set[i], and the
                // Rectangle_drowing check box decides whether rectangle pictures go to
                // way_to_directory.
                source.Calibration_by_rectangles(rectangle_workpieces, relevan_file_contents, current_hours, source.General_band_set_sum_as_set[i],
                    Rectangle_drowing_checkBox.Checked, way_to_directory,
                    out there_are_problems_for_rectangle, out rectangle1, out rectangle2,
                    out bool there_are_problems2, out List<string> log2);
                if (there_are_problems2)
                {
                    there_are_problems = true;
                    log.Add("Не удалось откалибровать источник в полосе со следующими характеристиками:");
                    log.Add(source.General_band_set_sum_as_set[i].inscription);
                    log.AddRange(log2);
                    log.Add("");
                    continue;
                }
                inscription1_partial = "Rectangle files: " + rectangle1.file_name + " center " + rectangle1.center_point_in_file;
                // The second rectangle's file and centre are added only when the callee reports no
                // rectangle problem. rectangle1 is always named once the band itself succeeded.
                if (!there_are_problems_for_rectangle)
                {
                    inscription1_partial += ", " + rectangle2.file_name + " center " + rectangle2.center_point_in_file;
                }
            }

            int counter = 0;

            sw.WriteLine("Source: " + name);
            sw.WriteLine("Date: " + Servis.Date_for_print(source.observation_datetime_msk));
            sw.WriteLine("Source file: " + source.general_file_name);
            sw.WriteLine(inscription1_partial);
            sw.WriteLine();
            sw.WriteLine("                                                                            sigma_left_zero   sigma_right_zero   sigma_center    flux_density");

            // These per-band tables are read from source only after every band has been processed.
            // Each is indexed like General_band_set_sum_as_set, and the loops below take every
            // table to have the ADC flux table's length.
            Double?[] Ksi_in_to_out_table_ADC = source.Flux_ADC_per_band;
            Double? Flux_ksi_in_to_out_average_ADC = new Double?(0);
            Double?[] Sigmas_table_ADC = source.Sigma_in_center_ADC_per_band;
            Double? Sigma_average_normale_ADC = new Double?(0);
            Double?[] Sigmas_table_left_zero_ADC = source.Sigma_in_left_zero_ADC_per_band;
            Double? Sigma_average_left_zero_ADC = new Double?(0);
            Double?[] Sigmas_table_right_zero_ADC = source.Sigma_in_right_zero_ADC_per_band;
            Double? Sigma_average_right_zero_ADC = new Double?(0);
            Double?[] Ksi_in_to_out_table_KELVIN = source.Flux_KELVIN_per_band;
            Double? Flux_ksi_in_to_out_average_KELVIN = new Double?(0);
            Double?[] Sigmas_table_KELVIN = source.Sigma_in_center_KELVIN_per_band;
            Double? Sigma_average_normale_KELVIN = new Double?(0);
            Double?[] Sigmas_table_left_zero_KELVIN = source.Sigma_in_left_zero_KELVIN_per_band;
            Double? Sigma_average_left_zero_KELVIN = new Double?(0);
            Double?[] Sigmas_table_right_zero_KELVIN = source.Sigma_in_right_zero_KELVIN_per_band;
            Double? Sigma_average_right_zero_KELVIN = new Double?(0);
            // A band counts toward the averages when its ADC flux is present and not below -1, and
            // its KELVIN values are summed under the same ADC test. For example, ADC fluxes 2.0,
            // null, -5.0 and 4.0 count two bands, and the flux average is (2.0 + 4.0) / 2 = 3.0.
            for (int j = 0; j < Ksi_in_to_out_table_ADC.Length; j++)
            {
                if (Ksi_in_to_out_table_ADC[j] != null && !(Ksi_in_to_out_table_ADC[j] < (double)-1))
                {
                    Flux_ksi_in_to_out_average_ADC = Flux_ksi_in_to_out_average_ADC + Ksi_in_to_out_table_ADC[j];
                    Sigma_average_normale_ADC = Sigma_average_normale_ADC + Sigmas_table_ADC[j];
                    Sigma_average_left_zero_ADC = Sigma_average_left_zero_ADC + Sigmas_table_left_zero_ADC[j];
                    Sigma_average_right_zero_ADC = Sigma_average_right_zero_ADC + Sigmas_table_right_zero_ADC[j];
                    Flux_ksi_in_to_out_average_KELVIN = Flux_ksi_in_to_out_average_KELVIN + Ksi_in_to_out_table_KELVIN[j];
                    Sigma_average_normale_KELVIN = Sigma_average_normale_KELVIN + Sigmas_table_KELVIN[j];
                    Sigma_average_left_zero_KELVIN = Sigma_average_left_zero_KELVIN + Sigmas_table_left_zero_KELVIN[j];
                    Sigma_average_right_zero_KELVIN = Sigma_average_right_zero_KELVIN + Sigmas_table_right_zero_KELVIN[j];
                    counter++;
                }
            }            
            // When counter is zero the sums stay 0, and dividing by 0.0 gives NaN for every
            // average.
            double counter_double = counter;
            Flux_ksi_in_to_out_average_ADC = Flux_ksi_in_to_out_average_ADC / counter_double;
            Sigma_average_normale_ADC = Sigma_average_normale_ADC / counter_double;
            Sigma_average_left_zero_ADC = Sigma_average_left_zero_ADC / counter_double;
            Sigma_average_right_zero_ADC = Sigma_average_right_zero_ADC / counter_double;
            Flux_ksi_in_to_out_average_KELVIN = Flux_ksi_in_to_out_average_KELVIN / counter_double;
            Sigma_average_normale_KELVIN = Sigma_average_normale_KELVIN / counter_double;
            Sigma_average_left_zero_KELVIN = Sigma_average_left_zero_KELVIN / counter_double;
            Sigma_average_right_zero_KELVIN = Sigma_average_right_zero_KELVIN / counter_double;

            // These spacers set the column widths. A band that did not count gets
            // inscription2_partial, which puts a dash in each of the four columns at the same
            // positions.
            string tab_3 = "           ";
            string tab_4_3 = "                 ";
            string tab_3_3 = "              ";
            string tab_begin = "  -  ";
            string inscription2_partial = tab_begin + tab_3 + tab_begin + tab_4_3 + tab_begin + tab_3_3 + tab_begin;
            for (int i = 0; i < Ksi_in_to_out_table_ADC.Length; i++)
            {
                string ss = source.General_band_set_sum_as_set[i].inscription + " (ADC)        ";
                if (Ksi_in_to_out_table_ADC[i] < (double)-1 || Ksi_in_to_out_table_ADC[i] == null)
                {
                    ss += inscription2_partial;
                }
                else
                {
                    // Values print with four decimals ("f4"), so 1.23456 appears as 1.2346. They
                    // come in the order left-zero sigma, right-zero sigma, centre sigma and flux
                    // density, which matches the header line.
                    ss = ss + ((double)Sigmas_table_left_zero_ADC[i]).ToString("f4") + tab_3 + ((double)Sigmas_table_right_zero_ADC[i]).ToString("f4") + tab_4_3 + ((double)Sigmas_table_ADC[i]).ToString("f4") + tab_3_3 + ((double)Ksi_in_to_out_table_ADC[i]).ToString("f4");
                }
                sw.WriteLine(ss);
            }
            string sums = "average (ADC)                                                            ";
            sums = sums + ((double)Sigma_average_left_zero_ADC).ToString("f4") + tab_3 + ((double)Sigma_average_right_zero_ADC).ToString("f4") + tab_4_3 + ((double)Sigma_average_normale_ADC).ToString("f4") + tab_3_3 + ((double)Flux_ksi_in_to_out_average_ADC).ToString("f4");
            sw.WriteLine(sums);

            sw.WriteLine();
            for (int i = 0; i < Ksi_in_to_out_table_KELVIN.Length; i++)
            {
                string ss = source.General_band_set_sum_as_set[i].inscription + " (KELVIN)   ";
                // KELVIN rows test the KELVIN flux to decide on the dashes, while the KELVIN
                // averages use the bands chosen by the ADC test.
                if (Ksi_in_to_out_table_KELVIN[i] < (double)-1 || Ksi_in_to_out_table_KELVIN[i] == null)
                {
                    ss = ss + inscription2_partial;
                }
                else
                {
                    ss = ss + ((double)Sigmas_table_left_zero_KELVIN[i]).ToString("f4") + tab_3 + ((double)Sigmas_table_right_zero_KELVIN[i]).ToString("f4") + tab_4_3 + ((double)Sigmas_table_KELVIN[i]).ToString("f4") + tab_3_3 + ((double)Ksi_in_to_out_table_KELVIN[i]).ToString("f4");
                }
                sw.WriteLine(ss);
            }
            sums = "average (KELVIN)                                                       ";
            sums = sums + ((double)Sigma_average_left_zero_KELVIN).ToString("f4") + tab_3 + ((double)Sigma_average_right_zero_KELVIN).ToString("f4") + tab_4_3 + ((double)Sigma_average_normale_KELVIN).ToString("f4") + tab_3_3 + ((double)Flux_ksi_in_to_out_average_KELVIN).ToString("f4");
            sw.WriteLine(sums);
            sw.Close();

            // This check runs after the report is written and closed, so the report file still
            // exists on disk, with NaN averages, when no band counted.
            if (counter == 0)
            {
                there_are_problems = true;
                log.Add("Не откалибровано ни одной полосы.");
            }
        }
    }
}
