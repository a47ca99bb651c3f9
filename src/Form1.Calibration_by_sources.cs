/*
 * Calibrates one scintillating source band by band and writes a text report of the results. For
 * each band in the source's summed band set, a per-band calibration yields a noise value and the
 * reference sources it used, and the source then uses that value in its own calibration for the
 * band. Status returns through the out flags and a list of log lines, in which each band's
 * messages are framed by headers naming the band. After the band loop, per-band flux and sigma
 * values read from the source are written as ADC and JAN tables. Each table ends with an average
 * over the bands whose ADC flux is usable.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace bsaips {
    public partial class Form1 : Form {
        /// <summary>
        /// All three out values are assigned at the start, so every return path leaves them set.
        /// The report file goes into way_to_directory, not next to the source data.
        /// </summary>
        private void Calibration_by_sources(List<Current_hour> current_hours, Scintillating_source source, string source_name, string way_to_directory, out bool input_is_correct, out bool there_are_problems, out List<string> log) {
            input_is_correct = true; // В процессе работы функции может стать false.
            there_are_problems = false; // В процессе работы функции может стать true.
            log = new List<string>();
            bool is_OK;
            List<string> inserted_log;
            List<string> info_inscriptions = new List<string>();
            if (source.Source_is_cutted_from_general_band_set == false) { // Т.е. у источника еще не вырезались полосы.
                input_is_correct = false;
                log.Add("Источник невозможно откалибровать, т.к. он не вырезан.");
                // The source's own accumulated log follows the message.
                log.AddRange(source.Log_clone);
            }
            else {
                // Band calibration reads its data from the folder that holds the source's general
                // file, so only that folder is passed on.
                var general_file_name_obj = new FileInfo(source.general_file_way);
                string way_to_data = general_file_name_obj.DirectoryName;
                var bands = source.General_band_set_sum_as_set;
                foreach (var band in bands) {
                    // Drawing and printing choices come from the form's checkboxes. sigma_wfp and
                    // right_sources are only used below when is_OK is true.
                    Band_calibration_by_sources.Band_calibration(current_hours, way_to_data, source.observation_datetime_msk, band,
                                                                 Calibration_source_drowing_checkBox.Checked,
                                                                 Calibration_sources_print_checkBox.Checked, way_to_directory,
                                                                 out double sigma_wfp,
                                                                 out List<Source.Source_workpiece> right_sources,
                                                                 out is_OK, out bool band_problems, out List<string> band_log);
                    if (is_OK == false) { // При калибровке данной полосы произошла ошибка.
                        there_are_problems = true;
                        // Indices 0, 1 and 2 put the header, the band's inscription and the error
                        // line ahead of the band's own messages. The trailing empty line separates
                        // this block from the next band's.
                        band_log.Insert(0, "При попытке откалибровать полосу со следующими параметрами");
                        band_log.Insert(1, band.inscription);
                        band_log.Insert(2, "произошла ошибка:");
                        band_log.Add("");
                        log.AddRange(band_log);
                    }
                    else {
                        if (band_problems) { // Обнаружены проблемы при калибровке
                            there_are_problems = true;
                            band_log.Insert(0, "При попытке откалибровать полосу со следующими параметрами");
                            band_log.Insert(1, band.inscription);
                            band_log.Insert(2, "возникли проблемы:");
                            band_log.Add("");
                        }
                        // The band log is kept even when it reports no problems, so informational
                        // lines from a clean band still reach the caller.
                        log.AddRange(band_log);
                        // The source is calibrated in this band with the sigma_wfp just obtained.
                        // A failed band calibration above skips this call, leaving that band
                        // uncalibrated in the source.
                        source.Calibration_by_sources(current_hours, band, sigma_wfp, out is_OK, out inserted_log);
                        if (is_OK == false) {
                            there_are_problems = true;
                            log.Add("Не удалось откалибровать источник в полосе со следующими характеристиками:");
                            log.Add(band.inscription);
                            log.AddRange(inserted_log);
                            log.Add("");
                        }
                        else if (Calibration_source_info_checkBox.Checked == true) {
                            // Only bands whose source calibration succeeded are listed. Each entry
                            // is the band's inscription, then the inscriptions of the reference
                            // sources used, then a blank line.
                            info_inscriptions.Add(band.inscription);
                            for (int i = 0; i < right_sources.Count; i++)
                                info_inscriptions.Add(right_sources[i].Inscription);
                            info_inscriptions.Add("");
                        }
                    }
                }
                // For example, directory D, name N and date text T give D, the separator, then
                // Source_calibration_N_T.txt. The date text comes from Servis.Date_for_print.
                string way_to_report = way_to_directory + Path.DirectorySeparatorChar + "Source_calibration_" + source_name + "_" + Servis.Date_for_print(source.observation_datetime_msk) + ".txt";
                StreamWriter writer = null;
                try {
                    // Any earlier report with the same name is removed first. An exception from
                    // deleting or opening lands in the catch, which flags a problem and leaves
                    // writer null.
                    File.Delete(way_to_report);
                    writer = new StreamWriter(way_to_report);
                }
                catch {
                    there_are_problems = true;
                    log.Add("Произошла ошибка при попытке обратиться по пути");
                    log.Add(way_to_report);
                    log.Add("Проверьте корректность пути, а также не занят ли файл другим процессом.");
                }
                // Without a writer the method returns here, before the len check, so
                // input_is_correct stays true.
                if (writer == null)
                    return;
                // Counts the bands whose ADC flux is usable. It is the divisor for all eight
                // averages and the test for the final "no band calibrated" message.
                int len = 0;
                writer.WriteLine("Source: " + source_name);
                writer.WriteLine("Date: " + Servis.Date_for_print(source.observation_datetime_msk));
                writer.WriteLine("Source file: " + source.general_file_name);
                writer.WriteLine();
                writer.WriteLine("                                                                            sigma_left_zero   sigma_right_zero   sigma_center    flux_density");
                var jy_adc_sum = source.Flux_ADC_per_band;
                // The nullable totals start at zero so the sums begin from a value rather than
                // from null.
                double? total_jy_adc = 0;
                var sigma_adc_sum = source.Sigma_in_center_ADC_per_band;
                double? total_sigma_y_adc = 0;
                var sigma_adc_lz_sum = source.Sigma_in_left_zero_ADC_per_band;
                double? total_sigma_adc_lz = 0;
                var sigma_adc_rz_sum = source.Sigma_in_right_zero_ADC_per_band;
                double? total_sigma_adc_rz = 0;
                var jy_jan_sum = source.Flux_JAN_per_band;
                double? total_jy_jan = 0;
                var sigma_jan_sum = source.Sigma_in_center_JAN_per_band;
                double? total_sigma_y_jan = 0;
                var sigma_jan_lz_sum = source.Sigma_in_left_zero_JAN_per_band;
                double? total_sigma_jan_lz = 0;
                var sigma_jan_rz_sum = source.Sigma_in_right_zero_JAN_per_band;
                double? total_sigma_jan_rz = 0;
                for (int i = 0; i < jy_adc_sum.Length; i++) {
                    // A band is skipped when its ADC flux is null or below -1, so -1 itself still
                    // counts. All eight totals, the JAN ones included, are summed in this one loop
                    // under this ADC test.
                    if (jy_adc_sum[i] == null || jy_adc_sum[i] < -1) continue;
                    total_jy_adc += jy_adc_sum[i];
                    total_sigma_y_adc += sigma_adc_sum[i];
                    total_sigma_adc_lz += sigma_adc_lz_sum[i];
                    total_sigma_adc_rz += sigma_adc_rz_sum[i];
                    total_jy_jan += jy_jan_sum[i];
                    total_sigma_y_jan += sigma_jan_sum[i];
                    total_sigma_jan_lz += sigma_jan_lz_sum[i];
                    total_sigma_jan_rz += sigma_jan_rz_sum[i];
                    len++;
                }
                // Example: usable ADC fluxes 2.0 and 4.0 plus one null band give len 2 and an
                // average of 3.0. With len 0 the sums stay 0, and 0 divided by 0 yields NaN, which
                // then appears in the average rows.
                total_jy_adc = total_jy_adc / len;
                total_sigma_y_adc = total_sigma_y_adc / len;
                total_sigma_adc_lz = total_sigma_adc_lz / len;
                total_sigma_adc_rz = total_sigma_adc_rz / len;
                total_jy_jan = total_jy_jan / len;
                total_sigma_y_jan = total_sigma_y_jan / len;
                total_sigma_jan_lz = total_sigma_jan_lz / len;
                total_sigma_jan_rz = total_sigma_jan_rz / len;
                string string1 = "           ";
                string string2 = "                 ";
                string string3 = "              ";
                // Four dashes, separated by the same spacer strings, stand in for the four numeric
                // columns of a skipped band and keep the columns aligned.
                string for_error_prints = "  -  " + string1 + "  -  " + string2 + "  -  " + string3 + "  -  ";
                // Each row indexes bands with the same i as the per-band arrays, so those arrays
                // are read in band-set order. The columns are left-zero sigma, right-zero sigma,
                // center sigma and flux, each with four decimals.
                for (int i = 0; i < jy_adc_sum.Length; i++) {
                    string print = bands[i].inscription + " (ADC)        ";
                    if (jy_adc_sum[i] == null || jy_adc_sum[i] < -1) print += for_error_prints;
                    else {
                        print += ((double)sigma_adc_lz_sum[i]).ToString("f4") + string1;
                        print += ((double)sigma_adc_rz_sum[i]).ToString("f4") + string2;
                        print += ((double)sigma_adc_sum[i]).ToString("f4") + string3;
                        print += ((double)jy_adc_sum[i]).ToString("f4");
                    }
                    writer.WriteLine(print);
                }
                {
                    // The fixed label takes the place of a band inscription so that the averages
                    // line up under the column headers.
                    string print = "average (ADC)                                                            ";
                    print += ((double)total_sigma_adc_lz).ToString("f4") + string1;
                    print += ((double)total_sigma_adc_rz).ToString("f4") + string2;
                    print += ((double)total_sigma_y_adc).ToString("f4") + string3;
                    print += ((double)total_jy_adc).ToString("f4");
                    writer.WriteLine(print);
                }
                writer.WriteLine();
                writer.WriteLine("                                                                            sigma_left_zero   sigma_right_zero   sigma_center    flux_density");
                for (int i = 0; i < jy_jan_sum.Length; i++) {
                    // The JAN table repeats the ADC layout with the source's JAN values, and its
                    // dash test looks at the JAN flux.
                    string print = bands[i].inscription + " (JAN)   ";
                    if (jy_jan_sum[i] == null || jy_jan_sum[i] < -1) print += for_error_prints;
                    else {
                        print += ((double)sigma_jan_lz_sum[i]).ToString("f4") + string1;
                        print += ((double)sigma_jan_rz_sum[i]).ToString("f4") + string2;
                        print += ((double)sigma_jan_sum[i]).ToString("f4") + string3;
                        print += ((double)jy_jan_sum[i]).ToString("f4");
                    }
                    writer.WriteLine(print);
                }
                {
                    string print = "average (JAN)                                                       ";
                    print += ((double)total_sigma_jan_lz).ToString("f4") + string1;
                    print += ((double)total_sigma_jan_rz).ToString("f4") + string2;
                    print += ((double)total_sigma_y_jan).ToString("f4") + string3;
                    print += ((double)total_jy_jan).ToString("f4");
                    writer.WriteLine(print);
                }
                // The reference-source list gathered in the band loop is appended after three
                // blank lines, and only when the info checkbox is on.
                if (Calibration_source_info_checkBox.Checked == true) {
                    writer.WriteLine();
                    writer.WriteLine();
                    writer.WriteLine();
                    writer.WriteLine("Список калибровочных источников по полосам:");
                    writer.WriteLine();
                    foreach (string inscription in info_inscriptions)
                        writer.WriteLine(inscription);
                }
                // Closing flushes the report. The len check comes after it, so the report is
                // written even when no band qualified.
                writer.Close();
                // When no band is usable, the whole input is marked incorrect, not merely
                // problematic.
                if (len == 0) {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add("Не откалибровано ни одной полосы.");
                }
            }
        }
    }
}
