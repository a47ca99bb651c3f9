/*
 * Calibrates one band of this source against a known flux. It finds the band's slot in the
 * per-band arrays and, if that slot is still empty, obtains the source height and the noise sigmas
 * in ADC units for that band. It then converts them to Jansky. The ADC values come either from
 * this instance, when its general band set is exactly the requested band, or from a new
 * Scintillating_source cut from the same file for that band alone. ADC results are cached per band
 * in flux_ADC_per_band, so later calls only redo the Jansky conversion with that call's Jan_in_ADC
 * and correction.
 */
using System.Collections.Generic;
using System.IO;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1
    {
        public partial class Source
        {
            /// <summary>
            /// Производит калибровку полосы источником с извесвтным потоком.
            /// </summary>
            /// <param name="current_hours">Файлы с наблюдениями, найденными методом Search_current_hours</param>
            /// <param name="band">Полоса, на которой проходила наблюдения источника</param>
            /// <param name="Jan_in_ADC">Множитель, на который надо домножить результат, чтобы перевести данные из АЦП в данные
            /// в янских. См. параметр конструктора с тем же именем</param>
            /// <param name="input_is_correct">(на выходе) "Правильно ЛИ введены данные". Равен true -- все ок, false -- ошибка.
            /// Подробности об ошибке выведутся в log</param>
            /// <param name="log">(на выходе) Подробности об ошибке (если они есть)</param>
            internal void Calibration_by_sources(List<Current_hour> current_hours, BSA_parameters.BSA3_band band, double Jan_in_ADC,
                out bool input_is_correct, out List<string> log)
            {
                // Both outputs are set before any check, so every early return leaves a defined
                // result. A later Count_flux_ADC_and_sigma call replaces log with its own list.
                input_is_correct = true;
                log = new List<string>();
                // The number one past band_quantity_in_one_beam marks the summed band, which has
                // no calibration of its own.
                if (band.band_number == BSA_parameters.band_quantity_in_one_beam + 1)
                {
                    input_is_correct = false;
                    log.Add("Нельзя откалибровать 'суммарную' (т.е. 7-ю для коротких данных и 33-ю для длинных) полосу. Вызывайте метод отдельно для каждой полосы.");
                    return;
                }
                // A modul_number of zero is taken as a band that was never filled in.
                if (band.modul_number == 0)
                {
                    input_is_correct = false;
                    log.Add("Методу передана несформированная полоса.");
                    return;
                }
                // The index found here addresses all the per-band ADC and Jansky arrays. The match
                // uses the band type's == operator, and the first match wins.
                int band_index = -1;
                for (int i = 0; i < general_band_set_sum_as_set.Count; i++)
                {
                    if (general_band_set_sum_as_set[i] == band)
                    {
                        band_index = i;
                        break;
                    }
                }
                if (band_index < 0)
                {
                    input_is_correct = false;
                    log.Add("Невозможно осуществить калибровку в следующей полосе:");
                    log.Add(band.inscription);
                    log.Add("т.к. источник не был вырезан из этой полосы.");
                    return;
                }
                //если метод еще не вызывался
                if (flux_ADC_per_band[band_index] == null)
                {
                    // This instance's own general-band-set results can stand for the band only
                    // when it was cut from that single band; otherwise they would cover several
                    // bands.
                    if (general_band_set.Count == 1 && general_band_set[0] == band)
                    {
                        Count_flux_ADC_and_sigma(General_or_add_band_set.general_band_set, out input_is_correct, out log);
                        if (!input_is_correct)
                        {
                            input_is_correct = false;
                            // Prepending puts this method's context ahead of the messages returned
                            // by the inner call.
                            log.Insert(0, "При попытке определить высоту источника в АЦП произошла ошибка:");
                            flux_ADC_per_band_is_failed(band_index);
                            flux_KELVIN_per_band_is_failed(band_index);
                            return;
                        }
                        flux_ADC_per_band[band_index] = this.flux_ADC_in_general_band_set;
                        sigma_in_left_zero_ADC_per_band[band_index] = this.sigma_ADC_in_left_zero_in_general_band_set;
                        sigma_in_right_zero_ADC_per_band[band_index] = this.sigma_ADC_in_right_zero_in_general_band_set;
                        sigma_in_center_ADC_per_band[band_index] = this.sigma_ADC_in_culmination_point_in_general_band_set;
                    }
                    else
                    {
                        // A new source object is cut from the same general file and culmination
                        // point, restricted to this one band and with no convolution regime, so
                        // its ADC results belong to this band alone.
                        FileInfo Current_hours_from_mutual_period = new FileInfo(general_file_way);
                        List<BSA_parameters.BSA3_band> only_one_band = new List<BSA_parameters.BSA3_band>(1);
                        only_one_band.Add(band);
                        Scintillating_source search_of_square_for_current_band =
                            new Scintillating_source(Current_hours_from_mutual_period, current_hours, culmination_moment_number_in_full_record,
                            only_one_band, null, Svertka_regime.none, median_filter_was_applied);
                        if (!search_of_square_for_current_band.Source_is_cutted_from_general_band_set)
                        {
                            input_is_correct = false;
                            string[] local_log = search_of_square_for_current_band.Log_clone;
                            log.Add("При попытке вырезать источник из полосы со следующими параметрами: ");
                            log.Add(band.inscription);
                            log.Add("произошла ошибка:");
                            foreach (string s in local_log)
                            {
                                log.Add(s);
                            }
                            flux_ADC_per_band_is_failed(band_index);
                            flux_JAN_per_band_is_failed(band_index);
                            return;
                        }
                        search_of_square_for_current_band.Count_flux_ADC_and_sigma(General_or_add_band_set.general_band_set, out input_is_correct, out log);
                        if (!input_is_correct)
                        {
                            // The three inserts go to positions 0, 1 and 2, so the header, the
                            // band inscription and the error line read in order before the inner
                            // messages.
                            log.Insert(0, "При попытке вычислить поток источника в АЦП в полосе со следующими параметрами: ");
                            log.Insert(1, band.inscription);
                            log.Insert(2, "произошла ошибка:");
                            flux_ADC_per_band_is_failed(band_index);
                            flux_JAN_per_band_is_failed(band_index);
                            return;
                        }
                        flux_ADC_per_band[band_index] = search_of_square_for_current_band.Flux_ADC_in_general_band_set;
                        sigma_in_left_zero_ADC_per_band[band_index] = search_of_square_for_current_band.Sigma_ADC_in_left_zero_in_general_band_set;
                        sigma_in_right_zero_ADC_per_band[band_index] = search_of_square_for_current_band.Sigma_ADC_in_right_zero_in_general_band_set;
                        sigma_in_center_ADC_per_band[band_index] = search_of_square_for_current_band.Sigma_ADC_in_culmination_point_in_general_band_set;
                    }
                }
                // Jansky values are the ADC values times Jan_in_ADC, divided by the correction for
                // this source and band number. For example, 500 ADC with Jan_in_ADC 0.02 and
                // correction 1.25 gives 500 * 0.02 / 1.25 = 8. The same factor is applied to all
                // three sigmas.
                double correction = Band_calibration_by_sources.Correction_for_this_source(delta_current_year_sec, band.band_number);
                flux_JAN_per_band[band_index] = flux_ADC_per_band[band_index] * Jan_in_ADC / correction;
                sigma_in_left_zero_JAN_per_band[band_index] = sigma_in_left_zero_ADC_per_band[band_index] * Jan_in_ADC / correction;
                sigma_in_right_zero_JAN_per_band[band_index] = sigma_in_right_zero_ADC_per_band[band_index] * Jan_in_ADC / correction;
                sigma_in_center_JAN_per_band[band_index] = sigma_in_center_ADC_per_band[band_index] * Jan_in_ADC / correction;
            }
        }
    }
}
