/*
 * Turns raw ADC readings of one band into calibrated flux by comparing them with calibration
 * sources of known flux. Band_calibration rejects the summed band and unformed bands, then gets
 * the band's source list from Calibration_sources_for_this_bands. It cuts each source out of the
 * observation as a Scintillating_source, can draw it or print it through Source_print_static,
 * measures its ADC flux and collects catalogue flux divided by ADC flux. The ratios are combined
 * into one value, which is kept per band index in a static array shared by all calls.
 * Correction_string parses one line holding a declination and per-band corrections.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.DataVisualization.Charting;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Калиброка сырого сигнала на основе знаний плотности потоков калибровочных источников
        /// </summary>
        internal partial class Band_calibration_by_sources
        {
            // статические массивы для хранения набора отношений и переменная для результата

            private static double?[] Jan_in_ADC_per_band = new double?[BSA_parameters.full_band_quantity];
            
            // параметры

            internal struct Correction_string // позиция и склонение с опроками для дня
            {
                /// <summary>
                /// Declination read as decimal degrees and multiplied by 3600; the token "42.5"
                /// gives 153000.
                /// </summary>
                internal readonly double declination_current_yer_sec;
                /// <summary>
                /// One correction per band of a beam; position i holds band i+1, as read by
                /// Return_correction_by_band_number.
                /// </summary>
                double[] corrections;
                /// <summary>
                /// Whole degrees of the declination; the cast truncates toward zero, so -12.7 gives
                /// -12.
                /// </summary>
                internal readonly int degrees;

                /// <summary>
                /// Expects the declination followed by at least band_quantity_in_one_beam
                /// corrections, and extra tokens are ignored. On null input, too few tokens or a
                /// parse error the flag is false and the fields stay zero, except values parsed
                /// before the failing token.
                /// </summary>
                internal Correction_string(string s, out bool input_is_correct)
                {
                    input_is_correct = true; // проверка на корректность исходной строки
                    corrections = new double[BSA_parameters.band_quantity_in_one_beam];
                    declination_current_yer_sec = 0;
                    degrees = 0;
                    if (s == null) // если строки вообще не оказалось
                    {
                        input_is_correct = false;
                        return;
                    }
                    char[] separators = new char[] { ' ', '\t' };
                    string[] split_string = s.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                    if (split_string.Length < BSA_parameters.band_quantity_in_one_beam + 1) // если значений меньше, чем склонение и коррекции для всех полос, строка точно написана с ошибкой
                    {
                        input_is_correct = false;
                        return;
                    }
                    // A fixed en-US format with a dot separator reads "0.25" the same way whatever
                    // the machine's regional settings are.
                    System.Globalization.NumberFormatInfo format = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                    format.NumberDecimalSeparator = ".";
                    try
                    {
                        double dec = double.Parse(split_string[0], format);
                        degrees = (int)dec;
                        declination_current_yer_sec = dec * 3600;
                        for (int i=0;i< corrections.Length;i++)
                            corrections[i] = double.Parse(split_string[i + 1], format);
                    }
                    catch
                    {
                        input_is_correct = false;
                    }
                }

                /// <summary>
                /// Band numbers are 1-based, so band 1 reads corrections[0]; 0, or a number above
                /// the array length, throws IndexOutOfRangeException.
                /// </summary>
                internal double Return_correction_by_band_number(int band_number)
                {
                    return corrections[band_number - 1];
                }
            }

            /// <summary>
            /// Pairs a band with the list of its calibration sources; the list reference is stored
            /// as given.
            /// </summary>
            internal struct Calibration_list_by_bands_item
            {
                internal readonly BSA_parameters.BSA3_band band;
                internal List<Source.Source_workpiece> sources;
                internal Calibration_list_by_bands_item(BSA_parameters.BSA3_band band_in, List<Source.Source_workpiece> sources_in)
                {
                    band = band_in;
                    sources = sources_in;
                }
            }

            /// <summary>
            /// Печать данных об источнике, для построения подробного графика
            /// </summary>
            internal static void Source_print_static(Source.General_or_add_band_set general_or_add_band_set, Scintillating_source source, string way, string name)
            {
                // Any earlier report at this path is removed before writing; the directory part of
                // the path must exist.
                File.Delete(way);
                StreamWriter sw = new StreamWriter(way);
                string additional_name = "";
                // The B1950 name is added in parentheses only when the caller's name differs from
                // it.
                if (name != source.Name_B1950)
                    additional_name = " (" + source.Name_B1950 + ")";
                sw.WriteLine("The source_workpiece: " + name + additional_name);
                sw.WriteLine("The general file: " + source.general_file_name);
                if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    sw.WriteLine(source.General_band_set_inscription);
                else
                    sw.WriteLine(source.Add_band_set_inscription);
                // Each quantity below comes from the general set unless add_band_set is requested,
                // in which case its add-set counterpart is used.
                int culmination_number = source.Culmination_number_in_full_record;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    culmination_number = source.Culmination_number_in_full_record_in_add_band_set;
                sw.WriteLine("The culmination point number in the observation file: " + culmination_number);

                sw.WriteLine("The coordinates for " + Settings.coordinate_year);
                sw.WriteLine("The right acsention: ");
                int hour, min, sec;
                Astrometry.Coordinate_reduction(source.A_from_catalogues_sec, out hour, out min, out sec);
                sw.WriteLine("From the file 'sources.txt': " + hour.ToString("d2") + " " + min.ToString("d2") + " " + sec.ToString("d2"));
                Astrometry.Coordinate_reduction(source.A_from_observation_sec, out hour, out min, out sec);
                sw.WriteLine("From an apparent culmination point (maybe it was moved by the ionosphere): " + hour.ToString("d2") + " " + min.ToString("d2") + " " + sec.ToString("d2"));
                Astrometry.Coordinate_reduction(source.D_from_catalogues_sec, out hour, out min, out sec);
                sw.WriteLine("The declination_current_yer_sec: " + hour.ToString("d2") + " " + min.ToString("d2") + " " + sec.ToString("d2"));

                // Signal at culmination is flux plus zero level. Lifted nullable addition gives
                // null if either part is null: 120 + 30 = 150, but 120 + null = null.
                double? value = source.Flux_ADC_in_general_band_set + source.Zero_level_value_in_source_max_ADC_in_general_band_set;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    value = source.Flux_ADC_in_add_band_set + source.Zero_level_value_in_source_max_ADC_in_add_band_set;

                if (value.HasValue)
                    sw.WriteLine("The processed_signal value in the culmination point: " + value);
                else
                    sw.WriteLine("The processed_signal value in the culmination point: " + value);

                // Zero level, flux and the three standard deviations are written only when the
                // summed value exists.
                if (value.HasValue)
                {
                    double? zero = source.Zero_level_value_in_source_max_ADC_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        zero = source.Zero_level_value_in_source_max_ADC_in_add_band_set;
                    sw.WriteLine("The zero level in the culmination point: " + zero);

                    double? flux_ADC = source.Flux_ADC_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        flux_ADC = source.Flux_ADC_in_add_band_set;
                    sw.WriteLine("So the flux density (ADC): " + flux_ADC);

                    double? sigma_ADC_in_culmination_point = source.Sigma_ADC_in_culmination_point_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        sigma_ADC_in_culmination_point = source.Sigma_ADC_in_culmination_point_in_add_band_set;
                    sw.WriteLine("The processed_signal standard deviation in the culmination point: " + sigma_ADC_in_culmination_point);

                    // The same variable is reused for the left-zero and right-zero deviations.
                    sigma_ADC_in_culmination_point = source.Sigma_ADC_in_left_zero_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        sigma_ADC_in_culmination_point = source.Sigma_ADC_in_left_zero_in_add_band_set;
                    sw.WriteLine("The processed_signal standard deviation in the left zero point: " + sigma_ADC_in_culmination_point);

                    sigma_ADC_in_culmination_point = source.Sigma_ADC_in_right_zero_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        sigma_ADC_in_culmination_point = source.Sigma_ADC_in_right_zero_in_add_band_set;
                    sw.WriteLine("The processed_signal standard deviation in the right zero point: " + sigma_ADC_in_culmination_point);
                }


                sw.WriteLine("The general point general_beam_bands_numbers in the cutting fragment: ");
                int culm_point = source.Culmination_number_in_cutting_record;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    culm_point = source.Culmination_number_in_cutting_record_in_add_band_set;
                sw.WriteLine("The culmination point number: " + culm_point);
                // Half-width, in points, of the averaging window around culmination: step_d_sec
                // divided by twice the sampling interval, truncated to an integer.
                int shift = (int)(step_d_sec / (source.sec_in_one_point * 2));
                sw.WriteLine("About the culmination point the averaging processed_signal for the flux density estimate and the standard deviation count were from " + (culm_point - shift) + "-th point to " + (culm_point + shift) + "-th point");
                int left_point = source.Left_zero_number_in_cutting_record;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    left_point = source.Left_zero_number_in_cutting_record_in_add_band_set;
                sw.WriteLine("The left zero point number: " + left_point);
                // The zero-point windows use a fixed 30 s instead. With sec_in_one_point = 0.5
                // this is 30/(0.5·2) = 30 points on each side, and the same shift also serves the
                // right zero below.
                shift = (int)(30 / (source.sec_in_one_point * 2));
                sw.WriteLine("About the left zero point the averaging processed_signal for the flux density estimate and the standard deviation count were from " + (left_point - shift) + "-th point to " + (left_point + shift) + "-th point");
                int right_point = source.Right_zero_number_in_cutting_record;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    right_point = source.Right_zero_number_in_cutting_record_in_add_band_set;
                sw.WriteLine("The right zero point number: " + right_point);
                sw.WriteLine("About the right zero point the averaging processed_signal for the flux density estimate and the standard deviation count were from " + (right_point - shift) + "-th point to " + (right_point + shift) + "-th point");

                // The general set is written sample by sample through the source's indexer, the
                // add set from a cloned array of its initial signal, one value per line.
                if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    for (int i = 0; i < source.Signal_lenght; i++)
                        sw.WriteLine((source[i]));
                else
                {
                    double[] initial_set = source.Initial_signal_in_add_band_set_clone();
                    foreach (double d in initial_set)
                        sw.WriteLine(d);
                }

                // Closing flushes the buffered text to the file.
                sw.Close();
            }
            /// <summary>
            /// Returns in Jan_in_ADC the factor that turns an ADC flux into catalogue flux for one
            /// band (flux = factor × ADC). input_is_correct is false when no value was produced.
            /// there_are_problems can be true even when a value is returned, if some sources failed
            /// and were skipped. log collects the messages in order.
            /// </summary>
            internal static void Band_calibration(List<Current_hour> current_hours, string way_to_obserwation_file_directory, DateTime observation_date, BSA_parameters.BSA3_band band,
                                                  bool calibration_source_growing, bool calibration_source_print, string way_to_pictures_directory,
                                                  out double Jan_in_ADC, out List<Source.Source_workpiece> sources, out bool input_is_correct, out bool there_are_problems, out List<string> log)
            {
                // для каждого калибровочного источника полосы вычисляется отношение Ян/АЦП;
                // при нескольких источниках берется среднее или медиана отношений, а при 5 и более значениях
                // отбрасываются значения, существенно расходящиеся с медианой.

                there_are_problems = false;
                log = new List<string>();
                sources = null;
                Jan_in_ADC = 0;
                // The band numbered one past band_quantity_in_one_beam is the summed band,
                // according to the message, and has to be calibrated band by band instead.
                if (band.band_number == BSA_parameters.band_quantity_in_one_beam + 1)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add("Нельзя откалибровать 'суммарную' (т.е. 7-ю для коротких данных и 33-ю для длинных) полосу. Вызывайте метод отдельно для каждой полосы.");
                    return;
                }
                // A module number of 0 is treated as a band that was never filled in.
                if (band.modul_number == 0)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add("Методу передана несформированная полоса");
                    return;
                }

                // формирование списка доступных калибровочных источников
                string string_mistake_inform;
                // input_is_correct comes from reading the source list and stays true on every
                // later successful path, the cached one included.
                sources = Calibration_sources_for_this_bands(band, out input_is_correct, out string_mistake_inform);
                if (!input_is_correct)
                {
                    there_are_problems = true;
                    log.Add("Произошла ошибка при попытке считать список источников, по которым калибруется полоса со следующими параметрами:");
                    log.Add(band.inscription);
                    log.Add("Вид ошибки:");
                    log.Add(string_mistake_inform);
                    return;
                }
                if (sources == null || sources.Count == 0)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add("Не найдено калибровочных источников для полосы со следующими параметрами:");
                    log.Add(band.inscription);
                    return;
                }

                // если калибровка этой полосы ранее производилась, возвращается результат
                if (Jan_in_ADC_per_band[band.index].HasValue)
                {
                    // On a cache hit the stored value is returned with an empty log. The cache key
                    // is band.index only, so the date, directory and flags of this call do not
                    // change the result.
                    Jan_in_ADC = (double)Jan_in_ADC_per_band[band.index];
                    return;
                }

                // обработка каждого калибровочного источника
                List<string> log_in;
                // Holds one ratio for each source that was cut out and measured without problems.
                List<double> jan_in_ADC_while_set = new List<double>();
                for (int i = 0; i < sources.Count; i++)
                {
                    // Only the requested band goes into the general set, and no add set is
                    // requested.
                    List<BSA_parameters.BSA3_band> general_beam_bands_numbers = new List<BSA_parameters.BSA3_band>();
                    general_beam_bands_numbers.Add(band);
                    List<BSA_parameters.BSA3_band> add_beam_bands_numbers = null;
                    // Right ascension and declination are passed as sums of the source's three
                    // coordinate parts, with hours and degrees multiplied by 3600.
                    Scintillating_source scinti = new Scintillating_source(way_to_obserwation_file_directory, observation_date, current_hours,
                        sources[i].A_h * 3600 + sources[i].A_m * step_d_sec + sources[i].A_s, sources[i].D_degrees * 3600 + sources[i].D_min * step_d_sec + sources[i].D_s,
                        general_beam_bands_numbers, add_beam_bands_numbers, Source.Svertka_regime.initial_signal, Settings.median_filter_is_needed);
                    // A source that could not be cut out, or was cut with problems, is logged and
                    // skipped; the remaining sources still count.
                    if (!scinti.Source_is_cutted_from_general_band_set)
                    {
                        there_are_problems = true;
                        log.Add("Калибровочный источник " + sources[i].Name + " не удалось вырезать из полосы с параметрами ");
                        log.Add(band.inscription);
                        log.Add("Из файла " + scinti.general_file_name + " за " + scinti.observation_datetime_msk.ToLongDateString());
                        log.AddRange(scinti.Log_clone);
                        continue;
                    }
                    if (scinti.There_are_problems_in_general_band_set)
                    {
                        there_are_problems = true;
                        log.Add("При вырезании калибровочного источника " + sources[i].Name + " из полосы с параметрами ");
                        log.Add(band.inscription);
                        log.Add("Из файла " + scinti.general_file_name + " за " + scinti.observation_datetime_msk.ToLongDateString());
                        log.Add("возникли проблемы:");
                        log.AddRange(scinti.Log_clone);
                        continue;
                    }
                    // Drawing errors are logged but do not remove the source from the calibration.
                    if (calibration_source_growing)
                    {
                        // отрисовка источника в полосе
                        bool non_critic_mistake_while_processing; List<string> log_while_processing;
                        Calibration_source_drowing(scinti, sources[i].Name, way_to_pictures_directory, out non_critic_mistake_while_processing, out log_while_processing);
                        if (non_critic_mistake_while_processing)
                        {
                            there_are_problems = true;
                            log.Add("При рисовании калибровочного источка " + sources[i].Name + " за "+scinti.observation_datetime_msk.ToLongDateString()+" возникли проблемы:");
                            log.AddRange(log_while_processing);
                            log.Add("");
                        }
                    }
                    // The report is named after the B1950 name and the observation date, so
                    // printing the same source for the same date again replaces the file.
                    if (calibration_source_print)
                    {
                        // печать источника в полосе
                        Source_print_static(Source.General_or_add_band_set.general_band_set, scinti, way_to_pictures_directory + "\\" + scinti.Name_B1950 + "_" + Servis.Date_for_print(observation_date)+".txt", scinti.Name_B1950);
                    }
                    // вычисление плотности потока в отсчетах АЦП
                    bool completeness;
                    // Measures the source's flux in ADC units in the general set; if that fails,
                    // the source is skipped.
                    scinti.Count_flux_ADC_and_sigma(Source.General_or_add_band_set.general_band_set, out completeness, out log_in);
                    if (!completeness)
                    {
                        there_are_problems = true;
                        log.Add("Не удалось вычислить плотность потока в АЦП калибровочного источка " + sources[i].Name + " за " + scinti.observation_datetime_msk.ToLongDateString());
                        log.AddRange(log_in);
                        log.Add("");
                        continue;
                    }
                    // Ratio = catalogue flux / ADC flux, for example 10 / 2000 = 0.005. The cast
                    // throws if the ADC flux is null; this line runs only after completeness was
                    // reported.
                    jan_in_ADC_while_set.Add(sources[i].flux / ((double)scinti.Flux_ADC_in_general_band_set));                  
                }
                // When no ratio was found nothing is cached, so a later call for this band tries
                // again.
                if (jan_in_ADC_while_set.Count == 0)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add("Ни для одного источника полосы не удалось определить отношение АЦП/Ян");
                    return;
                }
                // One ratio is used as is and two are averaged. Three or four give the median.
                // Five or more give the mean of the values within a factor of 1.5 of the median.
                // The result is then stored in the cache.
                if (jan_in_ADC_while_set.Count == 1)
                    Jan_in_ADC = jan_in_ADC_while_set[0];
                else if (jan_in_ADC_while_set.Count == 2)
                    Jan_in_ADC = (jan_in_ADC_while_set[0] + jan_in_ADC_while_set[1]) / 2;
                else
                {
                    double med = Data_processing.Median(jan_in_ADC_while_set.ToArray()); // вычисляется медиана
                    Jan_in_ADC = med; // принимается как ответ, если значений в совокупности не более 4
                    if (jan_in_ADC_while_set.Count >= 5) // а при 5 и более значениях происходит усреднение значений с отброшенными значениями, заметно неудовлетворяющими медиане по разминающемуся критерию
                    {
                        double aver = 0;
                        int count = 0;
                        // Example: ratios 1.0, 1.1, 1.2, 1.3 and 3.0 have median 1.2. Since
                        // 3.0/1.2 = 2.5 > 1.5, 3.0 is dropped and the mean of the other four is
                        // 1.15. A value equal to the median always passes, because its ratio is 1.
                        for (int i = 0; i < jan_in_ADC_while_set.Count; i++)
                            if (!((jan_in_ADC_while_set[i] / med > 1.5) || (med / jan_in_ADC_while_set[i] > 1.5)))
                            {
                                aver += jan_in_ADC_while_set[i];
                                count++;
                            }
                        if (count > 0) // (if count=0 значение, определенное как медиана, уже принадлежит переменной  Jan_in_ADC)
                            Jan_in_ADC = aver / count;
                    }
                }

                // сохранение результатов
                Jan_in_ADC_per_band[band.index] = Jan_in_ADC;
            }
        }
    }
}
