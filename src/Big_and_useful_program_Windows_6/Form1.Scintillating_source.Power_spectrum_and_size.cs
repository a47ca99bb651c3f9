/*
 * Computes statistics of a source's record for either the general or the additional band set,
 * chosen by an enum argument, and stores each result in the matching per-band field. PowerSpectrum
 * cuts a fragment around the culmination point, takes the magnitude of its FFT, smooths it,
 * measures plateau and noise levels and fits two log-log lines whose crossing gives a break
 * frequency. Its bool? flags make it run at most once per band. SizeSource_from_power_spectrum and
 * Count_scint_index_from_spectrum reuse the stored spectrum: the first matches it against
 * theoretical spectra read by Theoretical_spectra_reading, and the second integrates it into an
 * index. Count_assymerty_coefficient works on the time signal directly, and failures are reported
 * through out flags and message strings or lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        public partial class Scintillating_source : Source
        {
            /// <summary>
            /// Computes a third-moment asymmetry of the signal inside a window about 60 seconds
            /// wide, centred on the culmination point. Each sample minus the zero level is compared
            /// with the ADC flux, and the cubed and squared deviations are each averaged; the third
            /// moment is then divided by the second raised to asymmetry_exponent. Sets completed
            /// false and fills log when the source is not cut, the flux calculation fails or the
            /// window leaves the array. Otherwise it writes the per-band asymmetry field.
            /// </summary>
            internal void Count_assymerty_coefficient(General_or_add_band_set general_or_add_band_set, out bool completed, out List<string> log)
            {
                int culmination_number = 0;
                double[] initial_signal = null;

                completed = true;
                log = new List<string>();

                // Picks the chosen band's signal and culmination index. The two bands keep
                // separate fields, so their results never mix.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    if (!source_is_cutted_from_general_band_set)
                    {
                        log.Add("Источник не вырезан из основного луча");
                        completed = false;
                        // Messages gathered in Log_clone are appended after the local reason, so
                        // the caller sees both.
                        foreach (string s in Log_clone) log.Add(s);
                        return;
                    }

                    initial_signal = initial_signal_in_general_band_set;
                    culmination_number = culmination_number_in_cutting_record;
                    int left_zero_number = left_zero_number_in_cutting_record;
                    int right_zero_number = right_zero_number_in_cutting_record;
                }
                else
                {
                    if (!source_is_cutted_from_add_band_set)
                    {
                        log.Add("Источник не вырезан из дополнительного луча");
                        completed = false;
                        foreach (string s in Log_clone) log.Add(s);
                        return;
                    }

                    initial_signal = initial_signal_in_add_band_set;
                    culmination_number = culmination_number_in_cutting_record_in_add_band_set;
                    int left_zero_number = left_zero_number_in_cutting_record_in_add_band_set;
                    int right_zero_number = right_zero_number_in_cutting_record_in_add_band_set;
                }

                double flux_ADC = 0;
                double zero_level = 0;

                // The call supplies fresh completed and log values and replaces the list created
                // above. That list is still empty here, because every earlier failure has already
                // returned.
                Count_flux_ADC_and_sigma(general_or_add_band_set, out completed, out log);

                if (!completed)
                {
                    log.Insert(0, "Индекс асимметрии не может быть вычислен, т.к. произошла ошибка в вычислении его потока в АЦП.");
                    return;
                }

                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    // These per-band fields are read only after the flux calculation has reported
                    // success. The casts turn them into plain doubles.
                    flux_ADC = (double)flux_ADC_in_general_band_set;
                    zero_level = (double)zero_level_value_in_source_max_ADC_in_general_band_set;
                }
                else
                {
                    flux_ADC = (double)flux_ADC_in_add_band_set;
                    zero_level = (double)zero_level_value_in_source_max_ADC_in_add_band_set;
                }

                double sum = 0;
                double sum_2 = 0;

                // Converts 60 seconds into a sample count and forces it to be odd, so the window
                // has one centre sample. For example, 0.5 s per point gives 120, which is raised
                // to 121 (half_interval 60). 4 s per point gives 15, which stays 15 (half_interval
                // 7).
                double interval_for_rectangle_in_point = 60.0 / sec_in_one_point;
                int interval_for_rectangle_count_point = (Int32)(interval_for_rectangle_in_point);
                int remainder;
                Math.DivRem(interval_for_rectangle_count_point, 2, out remainder);
                if (remainder == 0)
                {
                    interval_for_rectangle_count_point++;
                }

                // half_interval samples lie on each side of the centre. The loop below visits
                // 2*half_interval of them, from culmination_number − half_interval up to one
                // before culmination_number + half_interval, and that count is also the divisor.
                int half_interval = (interval_for_rectangle_count_point - 1) / 2;

                // Left-edge guard. With half_interval 60, a culmination at index 50 would need
                // index −10, so the method stops and logs both numbers.
                if (culmination_number - (half_interval) < 0)
                {
                    completed = false;
                    log.Add("коэф. асимметрии (методика: нет поправки на диаграмму направленности )не вычислен, так как вычисления вышли за левую границу массива");
                    log.Add("положение центра: " + culmination_number + ", интервал вычисления: " + (half_interval));
                    return;
                }

                // Right-edge guard. The loop's highest index is culmination_number + half_interval
                // − 1, so a sum of at most initial_signal.Length keeps every read at or below the
                // last index.
                if (culmination_number + (half_interval) > initial_signal.Length)
                {
                    completed = false;
                    log.Add("коэф. асимметрии (методика: нет поправки на диаграмму направленности )не вычислен, так как вычисления вышли за правую границу массива");
                    log.Add("положение центра: " + culmination_number + ", интервал вычисления: " + (half_interval));
                    return;

                }

                // Worked example at 4 s per point: half_interval is 7, so culmination 100 uses
                // indices 93 to 106 (14 samples), and both sums are divided by 14.
                for (int i = culmination_number - (half_interval); i < culmination_number + (half_interval); i++)
                {
                    double data = initial_signal[i] - zero_level;
                    sum_2 = sum_2 + Math.Pow((data - flux_ADC), 2);
                    sum = sum + Math.Pow((data - flux_ADC), 3);
                }

                // When one point covers more than 30 s, the count truncates to 0 or 1 and
                // half_interval becomes 0. The loop then adds nothing, and both averages become
                // NaN (0 divided by 0).
                sum_2 = sum_2 / (2 * (half_interval));
                sum = sum / (2 * (half_interval));

                // Moments are taken about flux_ADC, not about the window's own mean, and
                // asymmetry_exponent sets the power of the second moment. For example, with
                // exponent 1.5, m3 = 8 and m2 = 4 give 8 / 4^1.5 = 1.
                double result = sum / Math.Pow(sum_2, asymmetry_exponent);

                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    asymmetry_coefficient_in_general_band_set = result;
                }
                else
                {
                    asymmetry_coefficient_in_add_band_set = result;
                }
            }

            /// <summary>
            /// Builds the smoothed amplitude spectrum of the chosen band's record. From it the
            /// method derives the plateau and noise means, the last point above twice the noise,
            /// the plateau scatter, two log-log line fits and the frequency where they cross. A
            /// bool? flag per band caches the outcome: null means not yet tried, and once the flag
            /// is set the method returns the stored verdict without recomputing. Setting errors
            /// mark both bands as failed, because they do not depend on the band.
            /// </summary>
            internal void PowerSpectrum(General_or_add_band_set general_or_add_band_set, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";

                // A repeat call for the same band returns at once. A stored false produces a
                // message; a stored true leaves mistake_information empty.
                if ((general_or_add_band_set == General_or_add_band_set.general_band_set && power_spectrum_in_general_band_set_is_sucessfully_counted != null))
                {
                    input_is_correct = (bool)power_spectrum_in_general_band_set_is_sucessfully_counted;
                    if (!input_is_correct) mistake_information = "Попытка вычисления уже предпринималась ранее и закончилась неудачей.";
                    return;
                }

                if ((general_or_add_band_set == General_or_add_band_set.add_band_set && power_spectrum_in_add_band_set_is_sucessfully_counted != null))
                {
                    input_is_correct = (bool)power_spectrum_in_add_band_set_is_sucessfully_counted;
                    if (!input_is_correct) mistake_information = "Попытка вычисления уже предпринималась ранее и закончилась неудачей.";
                    return;
                }

                double[] initial_signal = null;
                int culmination_number = 0;

                // The time-constant check and the two point-count checks set both band flags.
                // Later calls for either band then fail at once, without checking again.
                if (date_type == BSA_parameters.Date_type.strange)
                {
                    input_is_correct = false;
                    mistake_information = "Постоянная времени составляет " + sec_in_one_point + " секунд. Это значение нетипично. Спектр мощности не может быть вычислен.";
                    power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                    power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }

                // The plateau starts at index ionosphere_point_quantity_in_power_spectrum, so this
                // count gives the number of low-frequency points kept out of the plateau. A count
                // below one stops the calculation.
                if (ionosphere_point_quantity_in_power_spectrum < 1)
                {
                    input_is_correct = false;
                    mistake_information = "При заданной длине спектра в " + Hz_in_spectrum.ToString("f2") + " Гц и заданном числе точек в нем " +
                        point_quantity_in_power_spectrum + " на участок влияния ионосферы, равный " + Hz_for_ionosphere.ToString("f2") +
                        " Гц, приходится меньше одной точки. Нужно уменьшить длину спектра или увеличить число точек в нем.";
                    power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                    power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }

                // At least two plateau points are required. The plateau mean, its scatter and the
                // plateau line fit below all run over this count.
                if (point_quantity_for_average_signal_power_density < 2)
                {
                    input_is_correct = false;
                    mistake_information = "При заданной длине спектра в " + Hz_in_spectrum.ToString("f2") + " Гц и заданном числе точек в нем " +
                        point_quantity_in_power_spectrum + " на плато, равное " + 0.2.ToString("f2") + " Гц, приходится всего " + point_quantity_for_average_signal_power_density + " точек, а нужно как минимум " +
                        min_point_quantity_for_average_signal_power_density + ". Нужно уменьшить длину спектра или увеличить число точек в нем.";
                    power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                    power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }

                // Selects the general band's record and culmination index. The cut check that
                // follows records a failure for this band only.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    culmination_number = culmination_number_in_cutting_record;
                    initial_signal = initial_signal_in_general_band_set;

                    if (!source_is_cutted_from_general_band_set)
                    {
                        input_is_correct = false;
                        mistake_information = "Источник из основного луча не вырезан";
                        power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }

                }
                else
                {
                    if (!source_is_cutted_from_add_band_set)
                    {
                        mistake_information = "Источник не вырезан из дополнительного луча";
                        input_is_correct = false;
                        power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                        return;
                    }

                    culmination_number = culmination_number_in_cutting_record_in_add_band_set;
                    initial_signal = initial_signal_in_add_band_set;
                }

                // log here is the instance's own list, not an out parameter, so this message also
                // stays on the object.
                if (initial_signal == null)
                {
                    input_is_correct = false;
                    mistake_information = "в качестве сигнала передан неинициализированный массив. Вероятно, источник не вырезан";
                    log.Add(mistake_information);

                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    else
                    {
                        power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                        return;
                    }
                }

                // The length of this array fixes the FFT length. The array starts zero-filled, so
                // any part the copy below does not overwrite stays 0.
                double[] signal_for_power_spectra_counting = new double[lenght_of_signal_fragment_for_power_spectrum_count_point];

                // Bounds check for the copy. With L the fragment length, the fragment starts at
                // culmination_number − L/2 − 1, which must not be negative, and the copied count
                // measured from there must fit in the record. For example, L = 1024 needs
                // culmination_number of at least 513, giving start index 0.
                if (culmination_number < signal_for_power_spectra_counting.Length / 2 + 1 || culmination_number - lenght_of_signal_fragment_for_power_spectrum_count_point / 2 - 1 + lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s > initial_signal.Length)
                {
                    input_is_correct = false;
                    mistake_information = "В качестве сигнала источника передан массив длиной " + initial_signal.Length +
                        " точек, а в качестве точки кульминации - " + culmination_number + "-точка этого массива. Центр не может находиться так близко к краю записи. Вероятно, источник вырезан неправильно";
                    log.Add(mistake_information);

                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    else
                    {
                        power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                        return;
                    }
                }

                // The culmination sample lands at offset L/2 + 1 of the fragment. For example,
                // with L = 1024 and culmination 2000, the copy starts at index 1487.
                Array.Copy(initial_signal, culmination_number - lenght_of_signal_fragment_for_power_spectrum_count_point / 2 - 1, signal_for_power_spectra_counting, 0, lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s);

                alglib.complex[] спектр;
                // alglib.fftr1d takes a real array and returns the full complex spectrum of the
                // same length. Only the first half is kept below, because for real input the upper
                // half mirrors the lower.
                alglib.fftr1d(signal_for_power_spectra_counting, out спектр);
                double[] graf = new double[спектр.Length / 2];
                double[] hyperbola = new double[спектр.Length];

                for (int i = 0; i < спектр.Length; i++)
                {
                    hyperbola[i] = Math.Sqrt(спектр[i].x * спектр[i].x + спектр[i].y * спектр[i].y);
                }
                for (int i = 0; i < спектр.Length / 2; i++)
                {
                    // Takes the plain magnitude of each bin, not its square, so graf is an
                    // amplitude spectrum.
                    graf[i] = Math.Sqrt(спектр[i].x * спектр[i].x + спектр[i].y * спектр[i].y);
                }
                // Bin 0 is the zero-frequency term, the sum of the fragment, which reflects its
                // mean level rather than its fluctuations. Copying bin 1 over it keeps the first
                // point in line with its neighbours.
                graf[0] = graf[1];

                double Hz_in_one_point;
                // Works out the frequency step per kept bin, then how many bins cover
                // Hz_in_spectrum. For example, full_Hz_in_power_spectrum 5 over 512 bins gives
                // about 0.00977 Hz per bin, and Hz_in_spectrum 2 then keeps round(204.8) = 205
                // bins.
                Hz_in_one_point = full_Hz_in_power_spectrum / graf.Length;
                int piece_boundaries = (int)Math.Round(Hz_in_spectrum / (Hz_in_one_point));
                // A count beyond the available bins, or a negative one, falls back to all bins, so
                // the copy never asks for more than graf holds.
                if (piece_boundaries > graf.Length || piece_boundaries < 0) piece_boundaries = graf.Length;
                double[] graf_clone = new double[piece_boundaries];
                Array.Copy(graf, 0, graf_clone, 0, piece_boundaries);
                graf = null;

                // Smooths the truncated amplitude spectrum with a moving average over
                // moving_averaging_power_spectrum_point_quantity points. The unsmoothed copy is
                // released afterwards.
                double[] filters_graf = Data_processing.Moving_averaging(graf_clone, moving_averaging_power_spectrum_point_quantity, out input_is_correct, out mistake_information);
                graf_clone = null;

                // Averaging condenses the smoothed curve using
                // point_quantity_for_averaging_power_spectrum. The array it returns is the one
                // stored per band and later compared point by point with theoretical spectra.
                double[] averaged_spectrum = Data_processing.Averaging(filters_graf, point_quantity_for_averaging_power_spectrum, out input_is_correct, out mistake_information);
                if (!input_is_correct)
                {
                    mistake_information = "При попытке усреднения произошла ошибка: " + mistake_information;
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    else
                    {
                        power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                        return;
                    }
                }

               
                // Values below 0.000001 count as empty. The first point has no predecessor to
                // borrow from, so an empty first point ends the calculation.
                if(averaged_spectrum[0] < 0.000001)
                {
                    input_is_correct = false;
                    mistake_information = "Уже первая точка спектра оказалась равна " + averaged_spectrum[0];
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set) power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                    else power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                    return;
                }

                // Each later empty point copies its left neighbour, so every value stays positive
                // and the log10 calls below stay finite. A run of empty points all take the last
                // non-empty value.
                for (int i = 1; i < averaged_spectrum.Length; i++)
                {
                    if(averaged_spectrum[i] < 0.000001) averaged_spectrum[i] = averaged_spectrum[i - 1];
                }

                double averaging_signal_power_density = 0;

                // The plateau mean covers the point_quantity_for_average_signal_power_density
                // points that follow the first ionosphere_point_quantity_in_power_spectrum points.
                // For example, with 3 ionosphere points and 4 plateau points, indices 3 to 6 are
                // averaged.
                for (int i = 0; i < point_quantity_for_average_signal_power_density; i++)
                {
                    averaging_signal_power_density += averaged_spectrum[ionosphere_point_quantity_in_power_spectrum + i];
                }

                averaging_signal_power_density = averaging_signal_power_density / point_quantity_for_average_signal_power_density;

                double averaging_noise_power_density = 0;

                // The noise mean covers the last point_quantity_for_average_noise_power_density
                // points, the high-frequency tail of the spectrum.
                for (int i = averaged_spectrum.Length - point_quantity_for_average_noise_power_density; i < averaged_spectrum.Length; i++)
                {
                    averaging_noise_power_density += averaged_spectrum[i];
                }

                averaging_noise_power_density = averaging_noise_power_density / point_quantity_for_average_noise_power_density;

                // Walks from index 0 and stops at the first point that is not above twice the
                // noise mean; last_point_of_signal is the index just before the stop. For example,
                // values 9, 8, 5, 3, 1 with noise mean 2 give 2, because 5 > 4 but 3 is not. If
                // the very first point fails, the value stays 0.
                int last_point_of_signal = 0;
                for (int i = 0; i < averaged_spectrum.Length; i++)
                {
                    if(!(averaged_spectrum[i] > 2 * averaging_noise_power_density)) break;
                    last_point_of_signal = i;
                }

                // The slope must start after the ionosphere points, the plateau and the
                // intermediate zone. It must still hold at least
                // min_point_quantity_in_slope_fragment points before the signal sinks into the
                // noise. For example, counts 3 + 4 + 5 + 6 require last_point_of_signal of at
                // least 18.
                if(last_point_of_signal < ionosphere_point_quantity_in_power_spectrum + point_quantity_for_average_signal_power_density + point_quantity_in_intermediate_zone +
                    min_point_quantity_in_slope_fragment)
                {
                    input_is_correct = false;
                    mistake_information = "Уже " + (last_point_of_signal + 1) + "-я (считая с нуля)точка спектра оказалась ниже среднего уровня шумов. Вероятно, используется некачественная запись";
                    log.Add(mistake_information);

                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        power_spectrum_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    else
                    {
                        power_spectrum_in_add_band_set_is_sucessfully_counted = false;
                        return;
                    }
                }


                // Computes the population standard deviation (divided by the count, not count − 1)
                // of the plateau points about their mean. SizeSource_from_power_spectrum uses it
                // as the unit for shifting the plateau level.
                double sigma_of_power_spectrum_plato = 0;

                for (int i = 0; i < point_quantity_for_average_signal_power_density; i++)
                {
                    sigma_of_power_spectrum_plato += (averaged_spectrum[ionosphere_point_quantity_in_power_spectrum + i] - averaging_signal_power_density) * (averaged_spectrum[ionosphere_point_quantity_in_power_spectrum + i] - averaging_signal_power_density);
                }
                
                sigma_of_power_spectrum_plato = sigma_of_power_spectrum_plato / point_quantity_for_average_signal_power_density;
                sigma_of_power_spectrum_plato = Math.Sqrt(sigma_of_power_spectrum_plato);

                // Point i gets frequency (i + 1) steps, so index 0 is one step above zero and
                // log10 never sees 0 Hz. For example, Hz_in_spectrum 2 over 200 points gives 0.01
                // Hz per step: index 0 sits at 0.01 Hz and index 199 at 2 Hz.
                double Hz_for_one_point_in_spectr = Hz_in_spectrum / point_quantity_in_power_spectrum;

                double[] frequency_vector = new double[point_quantity_in_power_spectrum];

                for (int i = 0; i < frequency_vector.Length; i++)
                {
                    frequency_vector[i] = ((i + 1) * Hz_for_one_point_in_spectr);
                }

                List<double> x_plato = new List<double>();
                List<double> y_plato = new List<double>();

                // The plateau line is fitted in log10-log10 coordinates over the same indices used
                // for the plateau mean.
                for (int i = 0; i < point_quantity_for_average_signal_power_density; i++)
                {
                    x_plato.Add(Math.Log10((frequency_vector[ionosphere_point_quantity_in_power_spectrum + i])));
                    y_plato.Add(Math.Log10(averaged_spectrum[ionosphere_point_quantity_in_power_spectrum + i]));
                }

                double k_plato;
                double b_plato;

                Data_processing.Least_squares_method(x_plato, y_plato, out k_plato, out b_plato, out input_is_correct, out mistake_information);

                // The two lists are cleared and reused for the slope points.
                x_plato.Clear();
                y_plato.Clear();

                // Slope points run from the end of the intermediate zone up to, but not including,
                // last_point_of_signal. The guard above leaves at least
                // min_point_quantity_in_slope_fragment of them.
                for (int i = ionosphere_point_quantity_in_power_spectrum + point_quantity_for_average_signal_power_density + 
                    point_quantity_in_intermediate_zone; i < last_point_of_signal; i++)
                {
                    x_plato.Add(Math.Log10((frequency_vector[i])));
                    y_plato.Add(Math.Log10(averaged_spectrum[i]));
                }

                double k_slope;
                double b_slope;

                Data_processing.Least_squares_method(x_plato, y_plato, out k_slope, out b_slope, out input_is_correct, out mistake_information);

                // Solves k_plato·x + b_plato = k_slope·x + b_slope for x, the log10 of frequency,
                // then raises 10 to x to get Hz. For example, plateau k 0, b 2 and slope k −3, b 1
                // give x = −1/3, about 0.464 Hz. Parallel lines (equal k) have no crossing, and
                // the division then gives an infinity or NaN.
                double break_frequency = (b_slope - b_plato) / (k_plato - k_slope);
                double break_frequency_in_Hz = Math.Pow(10, break_frequency);

                // All results and the true flag are stored together per band. Only this branch
                // sets the flag true, so a true flag means these fields have been filled.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    power_spectrum_in_general_band_set = averaged_spectrum;
                    averaging_signal_power_density_in_general_band_set = averaging_signal_power_density;
                    averaging_noise_power_density_in_general_band_set = averaging_noise_power_density;
                    last_point_of_signal_in_power_spectra_in_general_band_set = last_point_of_signal;
                    sigma_of_power_spectrum_plato_in_general_band_set = sigma_of_power_spectrum_plato;
                    k_plato_general_band_set = k_plato;
                    k_slope_general_band_set = k_slope;
                    b_plato_general_band_set = b_plato;
                    b_slope_general_band_set = b_slope;
                    break_frequency_general_band_set = break_frequency_in_Hz;
                    power_spectrum_in_general_band_set_is_sucessfully_counted = true;
                }
                else
                {
                    power_spectrum_in_add_band_set = averaged_spectrum;
                    averaging_signal_power_density_in_add_band_set = averaging_signal_power_density;
                    averaging_noise_power_density_in_add_band_set = averaging_noise_power_density;
                    last_point_of_signal_in_power_spectra_in_add_band_set = last_point_of_signal;
                    sigma_of_power_spectrum_plato_in_add_band_set = sigma_of_power_spectrum_plato;
                    k_plato_add_band_set = k_plato;
                    k_slope_add_band_set = k_slope;
                    b_plato_add_band_set = b_plato;
                    b_slope_add_band_set = b_slope;
                    break_frequency_add_band_set = break_frequency_in_Hz;
                    power_spectrum_in_add_band_set_is_sucessfully_counted = true;
                }
            }

            /// <summary>
            /// Finds the theoretical spectrum file that best matches the chosen band's observed
            /// spectrum. Files come from a subdirectory named "n=" or "theta=" followed by text. A
            /// file takes part only if its name carries theta=, n= and velocity= values and the
            /// selected value equals text. For each such file, the observed plateau level is
            /// shifted in steps of sigma_plato within about ±3σ, both spectra are normalised by
            /// their plateau means, and the sum of squared log10 differences is minimised over all
            /// files and shifts.
            /// </summary>
            internal void SizeSource_from_power_spectrum(General_or_add_band_set general_or_add_band_set, Size_or_turbulence_parameter_count size_or_turbulence_parameter_count, string text, out string fileTheorySpectr, out bool input_is_correct, out List<string> log)
            {
                double[] averaged_power_spectra = null;
                double averaging_signal_power_density = 0;
                double averaging_noise_power_density = 0;
                int last_point_of_signal = 0;

                double optimal_size = 0;
                double optimal_velosity = 0;
                double optimal_turbulence_parameter = 0;
                double optimal_multiplicator = 0;
                double sigma_plato = 0;
                input_is_correct = true;
                string mistake_information = "";
                log = new List<string>();
                double optimal_difference = 0;
                fileTheorySpectr = "";
                double turbulence_parameter = 0;


                // Parsing uses a dot decimal separator whatever the machine's culture is.
                NumberFormatInfo number_format = new CultureInfo("en-US", false).NumberFormat;
                number_format.NumberDecimalSeparator = ".";

                // Each pattern finds "key=" with optional spaces and a number: velocity takes
                // digits only, while the other two also allow a fractional part. For example, a
                // name containing "theta=0.5 n=2 velocity=300" yields the matches "theta=0.5",
                // "n=2" and "velocity=300".
                System.Text.RegularExpressions.Regex regex_turb = new System.Text.RegularExpressions.Regex(@"theta= *\d+\.*\d*");
                System.Text.RegularExpressions.Regex regex_size = new System.Text.RegularExpressions.Regex(@"n= *\d+\.*\d*");
                System.Text.RegularExpressions.Regex regex_velosity = new System.Text.RegularExpressions.Regex(@"velocity= *\d+");
                string turb_or_size = "";

                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    if (!source_is_cutted_from_general_band_set)
                    {
                        log.Add("Источник не вырезан из основного луча");
                        input_is_correct = false;
                        foreach (string s in Log_clone) log.Add(s);
                        return;
                    }

                    // The spectrum is computed on demand if it has never been tried. PowerSpectrum
                    // sets this flag on each of its return paths, so the cast below finds a value.
                    if(power_spectrum_in_general_band_set_is_sucessfully_counted == null)
                    {
                        PowerSpectrum(General_or_add_band_set.general_band_set, out input_is_correct, out mistake_information);
                    }

                    if (!(bool)power_spectrum_in_general_band_set_is_sucessfully_counted)
                    {
                        input_is_correct = false;
                        log.Add("Не удалось вычислить спектр мощности");
                        log.Add(mistake_information);
                        return;
                    }

                    averaged_power_spectra = power_spectrum_in_general_band_set;
                    averaging_signal_power_density = averaging_signal_power_density_in_general_band_set;
                    averaging_noise_power_density = averaging_noise_power_density_in_general_band_set;
                    last_point_of_signal = last_point_of_signal_in_power_spectra_in_general_band_set;
                    sigma_plato = sigma_of_power_spectrum_plato_in_general_band_set;
                }
                else
                {
                    if (!source_is_cutted_from_add_band_set)
                    {
                        log.Add("Источник не вырезан из дополнительного луча");
                        input_is_correct = false;
                        foreach (string s in Log_clone) log.Add(s);
                        return;
                    }

                    if(power_spectrum_in_add_band_set_is_sucessfully_counted == null)
                    {
                        PowerSpectrum(General_or_add_band_set.add_band_set, out input_is_correct, out mistake_information);
                    }

                    if (!(bool)power_spectrum_in_add_band_set_is_sucessfully_counted)
                    {
                        log.Add("Не удалось вычислить спектр мощности");
                        input_is_correct = false;
                        log.Add(mistake_information);
                        return;
                    }

                    averaged_power_spectra = power_spectrum_in_add_band_set;
                    averaging_signal_power_density = averaging_signal_power_density_in_add_band_set;
                    averaging_noise_power_density = averaging_noise_power_density_in_add_band_set;
                    last_point_of_signal = last_point_of_signal_in_power_spectra_in_add_band_set;
                    sigma_plato = sigma_of_power_spectrum_plato_in_add_band_set;
                }

                // The ratio goes into one field shared by both bands, so the latest call decides
                // its value. For example, plateau 50 and noise 0.5 give log10(100) = 2.
                signal_noise_ratio_from_power_spectrum = Math.Log10(averaging_signal_power_density / averaging_noise_power_density);

                if(signal_noise_ratio_from_power_spectrum < min_log_signal_noise_ratio_to_work_with_power_spectra)
                {
                    input_is_correct = false;
                    log.Add("логарифм отношения сигнал/шум составляет" + Math.Log10(averaging_signal_power_density / averaging_noise_power_density) + " Минимальное значение для обраюотки спектра составляет " + min_log_signal_noise_ratio_to_work_with_power_spectra);
                    return;
                }

                // The comparison loop below runs up to last_point_of_signal, so the signal must
                // reach at least to the plateau length.
                if(last_point_of_signal < point_quantity_for_average_signal_power_density)
                {
                    input_is_correct = false;
                    log.Add("Уже " + (last_point_of_signal + 1) + "-я (считая с нуля)точка спектра оказалась ниже среднего ур"+
                        "овня шумов. Вероятно, используется некачественная запись");
                    return;
                }

                turb_or_size = "";
                if (size_or_turbulence_parameter_count == Size_or_turbulence_parameter_count.size_count) turb_or_size = "n=";
                else turb_or_size = "theta=";

                // For example, size counting with text "2" looks in the subdirectory "n=2" under
                // Settings.way_to_theoretical_spectra_directory.
                string way_to_optimal = Settings.way_to_theoretical_spectra_directory + "\\" + turb_or_size + text;

                if (!System.IO.Directory.Exists(way_to_optimal))
                {
                    input_is_correct = false;
                    log.Add("Директории " + way_to_optimal + " не существует.");
                    return;
                }

                DirectoryInfo dinfo = new DirectoryInfo(way_to_optimal);
                FileInfo[] files = dinfo.GetFiles();

                // The starting value lies far above realistic sums, so the first finite difference
                // replaces it.
                optimal_difference = 1e+42;
                string fileNameTurb = "",fileNameSize = "", fileNameVelosity = "";
                string filePath = "";

                foreach (FileInfo s in files)
                {
                    string file_name = s.Name;
                    System.Text.RegularExpressions.Match m_turb = regex_turb.Match(file_name);

                    if (m_turb.Success)
                    {
                        System.Text.RegularExpressions.Match m_size = regex_size.Match(file_name);
                        if (m_size.Success) 
                        {
                            System.Text.RegularExpressions.Match m_velosity = regex_velosity.Match(file_name);
                            if (m_velosity.Success)
                            {
                                string m = "";
                                if (size_or_turbulence_parameter_count == Size_or_turbulence_parameter_count.size_count)
                                {
                                    m = m_size.ToString();
                                }
                                else
                                {
                                    m = m_turb.ToString();
                                }
                                // The selected value must equal text character for character,
                                // because the comparison is on strings; "2" and "2.0" therefore
                                // differ.
                                if (m.Split('=')[1] != text) continue;
                                

                                bool read_correct;

                                double[] theoretical_spectra = Theoretical_spectra_reading(s.FullName, out read_correct, out mistake_information);

                                // A read failure skips only this file, and the search continues
                                // with the next one.
                                if (!read_correct)
                                {
                                    log.Add("При попытке прочитать теоретический спектр из файла " + s.FullName + " произошла ошибка:");
                                    log.Add(mistake_information);
                                    log.Add("Совершен переход к следующему файлу с теоретическим спектром");
                                    continue;
                                }

                                // A length mismatch ends the whole search with failure, because
                                // the comparison pairs the two spectra point by point by index.
                                if (theoretical_spectra.Length != averaged_power_spectra.Length)
                                {
                                    input_is_correct = false;
                                    log.Add("В теоретическом спектре по адресу " + s.FullName + " " +
                                        theoretical_spectra.Length + " точек, в то время как в наблюдательном спектре " +
                                        "источника " + averaged_power_spectra.Length + " точек.");
                                    return;
                                }

                                // Takes the mean of the theoretical spectrum over the same plateau
                                // indices used for the observation, and uses it to normalise that
                                // spectrum.
                                double theory_spectra_summ_in_ionosphere = 0;

                                for (int i = 0; i < point_quantity_for_average_signal_power_density; i++)
                                {
                                    theory_spectra_summ_in_ionosphere += theoretical_spectra[ionosphere_point_quantity_in_power_spectrum + i];
                                }

                                theory_spectra_summ_in_ionosphere = theory_spectra_summ_in_ionosphere / point_quantity_for_average_signal_power_density;

                                // Hz_for_spectrum_moving_averaging is used as the step, in units
                                // of sigma_plato. For example, step 0.5 gives i from −6 to 6: 13
                                // shifts from −3σ to +3σ in 0.5σ steps. The casts truncate, so
                                // step 0.4 gives i from −7 to 7, reaching only ±2.8σ.
                                double iteration = Hz_for_spectrum_moving_averaging;

                                for (int i = (Int32)(-3.0 / iteration); 
                                    i <= (Int32)(3.0 / iteration); i++)
                                {

                                    // The shift of the observed plateau level is i·step multiples
                                    // of sigma_plato; negative i lowers the level.
                                    double sigma_multiplicator = i * iteration * sigma_plato;

                                    double difference = 0;

                                    // The comparison starts one point past the ionosphere points
                                    // and includes last_point_of_signal itself. A shifted level of
                                    // zero makes the sum infinite and a negative one makes it NaN,
                                    // and neither passes the strict comparison below.
                                    for (int j = ionosphere_point_quantity_in_power_spectrum + 1; j <= last_point_of_signal; j++)
                                    {
                                        double temp_4 = Math.Abs(Math.Log10((theoretical_spectra[j] / theory_spectra_summ_in_ionosphere)) - Math.Log10(averaged_power_spectra[j] / (averaging_signal_power_density + sigma_multiplicator)));

                                        difference += Math.Pow(temp_4, 2);
                                    }

                                    // Because the comparison is strict, the first of equal minima
                                    // in file-enumeration order is kept.
                                    if(optimal_difference > difference)
                                    {
                                        optimal_difference = difference;
                                        fileNameTurb = m_turb.ToString();
                                        fileNameSize = m_size.ToString();
                                        fileNameVelosity = m_velosity.ToString();
                                        filePath = s.FullName;
                                        fileTheorySpectr = s.Name;

                                        // The scale factor is the shifted plateau level divided by
                                        // the theoretical plateau mean. For example, level 50 and
                                        // theoretical mean 25 give 2.
                                        turbulence_parameter = (averaging_signal_power_density + sigma_multiplicator) / theory_spectra_summ_in_ionosphere;
                                    }
                                }
                            }
                        }
                    }
                }

                // An empty name means that no file passed the name filters or that no trial
                // produced a finite sum.
                if (fileNameTurb == "")
                {
                    input_is_correct = false;
                    log.Add("В директории " + way_to_optimal + " не найдено подходящих теоретических спектров.");
                    return;
                }

                // Each stored match has the form "key=number", and the part after "=" is parsed
                // with the dot-separator format.
                optimal_size = double.Parse(fileNameTurb.Split('=')[1], number_format);
                optimal_multiplicator = turbulence_parameter;
                optimal_turbulence_parameter = double.Parse(fileNameSize.Split('=')[1], number_format);
                optimal_velosity = double.Parse(fileNameVelosity.Split('=')[1], number_format);

                // The winning path is kept in the shared Settings, so a later call for either band
                // replaces it.
                Settings.way_to_optimal_theoretical_spectr_file = filePath;

                if(general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    size_of_source_from_power_spectrum_in_general_band_set = optimal_size;
                    turbulence_parameter_from_obs_in_general_band_set = optimal_turbulence_parameter;
                    velosity_from_power_spectrum_in_general_band_set = optimal_velosity;
                    multiplicator_for_theoretical_spectrum_general_band_set = optimal_multiplicator;
                }
                else
                {
                    size_of_source_from_power_spectrum_in_add_band_set = optimal_size;
                    turbulence_parameter_from_obs_in_add_band_set = optimal_turbulence_parameter;
                    velosity_from_power_spectrum_in_add_band_set = optimal_velosity;
                    multiplicator_for_theoretical_spectrum_add_band_set = optimal_multiplicator;
                }
            }

            /// <summary>
            /// Integrates the chosen band's power spectrum above the noise mean and turns the sum
            /// into an index: the square root of (sum / 2π), divided by the ADC flux. Like
            /// PowerSpectrum, it caches the outcome in a bool? flag per band and returns the stored
            /// verdict on later calls. It calls Count_flux_ADC_and_sigma for the flux and then
            /// PowerSpectrum for the spectrum.
            /// </summary>
            internal void Count_scint_index_from_spectrum(General_or_add_band_set general_or_add_band_set, out bool completed, out List<string> local_log)
            {
                double averaging_signal_power_density = 0;
                double averaging_noise_power_density = 0;
                double[] power_spectrum = null;
                int last_point_of_signal = 0;
                double? F_ADC_general;

                completed = true;
                local_log = new List<string>();
                string message = "";

                // On a repeat call the stored verdict is returned, and the note about an earlier
                // failure goes to the instance's log rather than local_log.
                if ((general_or_add_band_set == General_or_add_band_set.general_band_set) && scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted != null)
                {
                    completed = (bool)scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted;
                    if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
                    return;
                }

                if ((general_or_add_band_set == General_or_add_band_set.add_band_set) && scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted != null)
                {
                    completed = (bool)scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted;
                    if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
                    return;
                }

                // log here is the instance's list, not the local_log parameter, so the flux
                // routine's messages and the leading note inserted below end up there.
                Count_flux_ADC_and_sigma(general_or_add_band_set, out completed, out log);

                if(!completed)
                {
                    log.Insert(0, "Индекс мерцаний не может быть вычислен, т.к. произошла ошибка в вычислении его потока в АЦП.");
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    else
                    {
                        scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted = false;
                        return;
                    }
                }


                // PowerSpectrum returns at once if this band was already tried, so repeated index
                // requests do not redo the FFT.
                PowerSpectrum(general_or_add_band_set, out completed, out message);

                if (!completed)
                {
                    // A spectrum failure is logged in local_log and cached as a failed index for
                    // this band.
                    local_log.Add("Не удалось вычислить спектр мощности");
                    local_log.Add(message);
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    else
                    {
                        scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted = false;
                        return;
                    }
                }

                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    power_spectrum = power_spectrum_in_general_band_set;
                    averaging_signal_power_density = averaging_signal_power_density_in_general_band_set;
                    averaging_noise_power_density = averaging_noise_power_density_in_general_band_set;
                    last_point_of_signal = last_point_of_signal_in_power_spectra_in_general_band_set;
                    F_ADC_general = flux_ADC_in_general_band_set;
                }
                else
                {
                    power_spectrum = power_spectrum_in_add_band_set;
                    averaging_signal_power_density = averaging_signal_power_density_in_add_band_set;
                    averaging_noise_power_density = averaging_noise_power_density_in_add_band_set;
                    last_point_of_signal = last_point_of_signal_in_power_spectra_in_add_band_set;
                    F_ADC_general = flux_ADC_in_add_band_set;
                }

                double sigma = 0;

                // The ionosphere points are not summed from the spectrum. Each is counted as if it
                // sat at the plateau level, giving (plateau − noise) × their count; for example,
                // plateau 5, noise 1 and 3 points contribute 12.
                sigma = (averaging_signal_power_density - averaging_noise_power_density) * ionosphere_point_quantity_in_power_spectrum;
                // The remaining points, up to but not including last_point_of_signal, each add
                // their excess over the noise mean.
                for (int i = ionosphere_point_quantity_in_power_spectrum; i < last_point_of_signal; i++)
                {
                    sigma = sigma + (power_spectrum[i] - averaging_noise_power_density);
                }

                // For example, a sum of 2π·100 gives sqrt(100) = 10, and with ADC flux 200 the
                // index is 0.05.
                double our_index = Math.Sqrt(sigma / (2 * Math.PI)) / (double)F_ADC_general;

                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    scint_index_from_power_spectrum_in_general_band_set = our_index;
                    scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted = true;
                }
                else
                {
                    scint_index_from_power_spectrum_in_add_band_set = our_index;
                    scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted = true;
                }
            }

            /// <summary>
            /// Reads a theoretical spectrum file as one value per line: it skips the first 10
            /// characters of each line and parses the rest with a dot decimal separator. Any line
            /// with fewer than 10 characters, or with no number after them, fails the whole read
            /// with a message and null; so does a near-zero first value. The method is static, so
            /// it uses no state of the source.
            /// </summary>
            internal static double[] Theoretical_spectra_reading(string way_to_theoretical_spectra_file, out bool input_is_correct, out string mistake_information)
            {
                string[] plain_string_from_file;
                Servis.Reading_of_files(way_to_theoretical_spectra_file, out plain_string_from_file, out input_is_correct, out mistake_information);

                if (!input_is_correct)
                {
                    mistake_information = "При попытке прочитать теоретический спектр из файла " + way_to_theoretical_spectra_file + " произошла ошибка: " + mistake_information;
                    return null;
                }

                // There is one element per line, in file order, so line j is spectrum point j.
                // This is why the caller checks the length against the observed spectrum.
                double[] theoretical_spectra = new double[plain_string_from_file.Length];
                NumberFormatInfo number_format = new CultureInfo("en-US", false).NumberFormat;
                number_format.NumberDecimalSeparator = ".";

                for (int j = 0; j < plain_string_from_file.Length; j++)
                {
                    string temp = plain_string_from_file[j];
                    try
                    {
                        // The catch covers both a short line, where Substring throws, and text
                        // that does not parse.
                        temp = temp.Substring(10);
                        theoretical_spectra[j] = double.Parse(temp, number_format);
                    }
                    catch
                    {
                        input_is_correct = false;
                        mistake_information = "Ошибка при чтении файла " + way_to_theoretical_spectra_file +
                            ". Примененный метод записи и чтения чувствителен к изменениям в файле. Пожалуйста, используйте " +
                            "файлы, сформированные специальной программой, не изменяя их.";
                        return null;
                    }
                }

                // Uses the same 0.000001 emptiness threshold as the observed spectrum; later empty
                // points copy their predecessor, so the ratios and logarithms in
                // SizeSource_from_power_spectrum stay finite.
                if (theoretical_spectra[0] < 0.000001)
                {
                    input_is_correct = false;
                    mistake_information = "Уже первая точка теоретического спектра оказалась равна " + theoretical_spectra[0];
                    return null;
                }

                for (int i = 1; i < theoretical_spectra.Length; i++)
                {
                    if(theoretical_spectra[i] < 0.000001) theoretical_spectra[i] = theoretical_spectra[i - 1];
                }

                return theoretical_spectra;
            }

            internal partial class Scintillating_source_for_catalogue
            {
                /// <summary>
                /// These compile-time constants are implicitly static as const, so all instances
                /// share them.
                /// </summary>
                const double difference_filter_step_by_VS_SA_sec = 1.5;
                const double averaging_step_by_VS_SA_sec = 0.5;
                const int quantity_point_in_median_filter_window_by_VS_SA = 3;
                const double step_for_median_filter_window_creating_by_VS_SA_sec = 10;
                const double coefficient_near_filtered_sigma_noise_in_case_sigma_count_before_filtration = 2.88;
                const double lenght_of_zone_which_use_same_sigma_noise_value_sec = 1800;

                const double lehght_of_adjacent_zone_overlaping_sec = 300;
                const int coefficient_of_final_averaging_by_VS_SA_sec = 21;
                const double coefficient_within_sigma_and_R0 = 0.5;
                const double max_acceptable_source_lenght_exceeding_sec = 30.0;

                /// <summary>
                /// The fields are private, since no modifier is given, and hold null, 0 or false
                /// until they are assigned.
                /// </summary>
                string name_B1950;
                double a_from_observation_sec;
                double d_from_observation_sec;
                int beam_number;
                double culmination_point_in_R;
                int culmination_point_in_initial_record;
                int zone_number;
                double R_norm_on_noise_sigma;
                string catalogue_string;
                bool there_are_problems_with_source;

                const int x_screen = 1625;
                const int y_screen = 500;
            }
        }

    }
}
