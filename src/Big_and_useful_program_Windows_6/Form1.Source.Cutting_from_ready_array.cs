/*
 * Cuts a radio source out of a beam's signal record and stores where its left zero, culmination
 * point and right zero fall, both in the full record and in the cut fragment. The first
 * constructor takes a raw array with optional zeros, culmination point, length, declination and
 * seconds per point. It checks and corrects these, can refine the culmination by median filtering
 * and a Svertka pass, and then copies the fragment with reserve margins. The second constructor
 * takes a day, a beam number and a culmination point, derives sky coordinates, asks the day object
 * for the fragment and builds a B1950 name. Both constructors append human-readable messages to
 * log and set the cut and problem flags, and they return early on fatal input, which leaves later
 * fields unset.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {

        #region Источник
        /// <summary>
        /// Источник, вырезанный из записи сигнала луча: момент кульминации, нули и вырезанный фрагмент сигнала.
        /// </summary>
        public partial class Source
        {
            /// <summary>
            /// Конструктор источника по указанным пользователем параметрам.
            /// </summary>
            /// <param name="sec_in_one_point_in">
            /// Если ввести null, то это означает, что ввода не произошло и ставится значение по умолчанию, 0.1s.
            /// </param>
            internal Source(double[] input_array, int? left_zero_number_in, int? right_zero_number_in, int? culmination_number_for_a_in, int? purely_source_lenght_point_in, double? d_current_year_sec, double? sec_in_one_point_in, Svertka_regime svertka_regime, bool median_filter_1_5_s_is_need)
            {
                // This constructor works only with array indices and never derives sky
                // coordinates, so the coordinate origin is marked none.
                coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.none;
                // The flag stays true for every regime except none, which is the same test that
                // later decides whether the Svertka refinement runs.
                svertka_was_applied = true;
                if (svertka_regime == Svertka_regime.none)
                {
                    svertka_was_applied = false;
                }
                median_filter_was_applied = median_filter_1_5_s_is_need;
                // Corrections below go to these local copies, and the caller's left_zero_number_in
                // and right_zero_number_in stay untouched: the Svertka refinement later checks
                // whether the caller supplied any zero at all.
                int? left_zero_number = left_zero_number_in;
                int? right_zero_number = right_zero_number_in;
                delta_current_year_sec = 0;
                purely_source_lenght_point = 0;
                string report = "";
                // A null array is rejected before sec_in_one_point is assigned, so that field
                // keeps whatever value it had before.
                if (input_array == null)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Массиву сигнала, переданному в констуктор источника, не присвоено значения");
                    return;
                }
                // A null input means the user entered nothing, so 0.1 s per point is used. The
                // point counts in the examples below use this default.
                if (sec_in_one_point_in != null)
                {
                    sec_in_one_point = (double)sec_in_one_point_in;
                }
                else
                {
                    sec_in_one_point = 0.1;
                }
                date_type = BSA_parameters.Date_type.RK16;
                // Without a declination, delta_current_year_sec stays 0, and the length fallback
                // below also skips the declination branch because it tests the original nullable
                // argument.
                if (d_current_year_sec != null)
                {
                    delta_current_year_sec = (double)d_current_year_sec;
                }
                // 90*60*60 = 324000 is 90 degrees in arc seconds. The test uses the current value
                // of the catalogue declination field, and failing it rejects both band sets at
                // once.
                if (Math.Abs(d_from_catalogues_sec) > (90 * 60 * 60))
                {
                    source_is_cutted_from_general_band_set = false;
                    source_is_cutted_from_add_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    there_are_problems_in_add_band_set = true;
                    log.Add("Попытка присвоить источнику склонение, равное " + (d_from_catalogues_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec + " градусов. Склонение не может превышать по модулю 90 градусов"));
                    return;
                }
                // The array must cover more than 120 s. At 0.1 s per point that is 120/0.1 = 1200,
                // so an array needs at least 1201 points.
                if (input_array.Length <= 120 / sec_in_one_point)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("В массиве сигнала, переданного в констуктор источника, всего " + input_array.Length + " точек,");
                    log.Add("то есть, при заданном значении в " + sec_in_one_point + " секунд в точке, " + input_array.Length / sec_in_one_point + " с.");
                    log.Add("Для оценки потока сигнал должен усредняться в нулях источника по " + 30.0 + " с., а на вершине источника по " + lenght_reserve_for_final_cutting_sec + " с.");
                    log.Add("Либо конструктору передан не тот массив, либо неправильно установлено количество секунд в точке");
                    return;
                }
                // Lifted comparisons on int? return false when either side is null, and the
                // explicit null tests make the same restriction visible. Each zero-pair check here
                // acts only when both zeros are given.
                if (left_zero_number > right_zero_number && left_zero_number != null && right_zero_number != null)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Конструктору источника передан номер левого нуля, равный " + left_zero_number + ", и номер правого нуля, равный " + right_zero_number);
                    log.Add("Номер правого нуля должен быть больше номера левого.");
                    return;
                }
                // The zeros must be more than 90 s apart. At 0.1 s per point, left 500 needs right
                // above 1400.
                if (right_zero_number <= left_zero_number + 90 / sec_in_one_point && left_zero_number != null && right_zero_number != null)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Конструктору источника передан номер левого нуля, равный " + left_zero_number + ", и номер правого нуля, равный " + right_zero_number);
                    log.Add("Разница между ними слишком мала.");
                    log.Add("Для оценки потока сигнал должен усредняться в нулях источника по " + 30.0 + " с., а на вершине источника по " + lenght_reserve_for_final_cutting_sec + " с.");
                    return;
                }
                if (left_zero_number < 0 && left_zero_number != null)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Конструктору источника передан номер левого нуля, равный " + left_zero_number);
                    log.Add("Номер левого нуля не может быть отрицательным");
                    return;
                }
                if (right_zero_number >= input_array.Length && right_zero_number != null)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Конструктору источника передан номер правого нуля, равный " + right_zero_number);
                    log.Add("В массиве источника всего " + input_array.Length + " точек.");
                    return;
                }
                // Half of the 30 s zero-averaging window has to fit before the left zero. At 0.1 s
                // that is 30/0.2 = 150 points, so a left zero of 150 or less becomes 151. This
                // correction only flags a problem and processing continues.
                if (left_zero_number <= 30 / (2 * sec_in_one_point) && left_zero_number != null)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Констуктору передан номер левого нуля, равный " + left_zero_number + ",");
                    log.Add("Что слишком мало для усреднения сигнала в нуле по " + 30.0 + "c. (при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");
                    left_zero_number = (int)(30 / (2 * sec_in_one_point)) + 1;
                    log.Add("Номер левого нуля исправлен на " + left_zero_number + ", что является минимальным допустимым значением.");
                }
                // The same half-window has to fit after the right zero. For a 3000-point array the
                // threshold is 3000-150 = 2850, and any right zero at or past it becomes
                // 3000-150-1 = 2849.
                if (right_zero_number != null && right_zero_number >= input_array.Length - 30 / (2 * sec_in_one_point))
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Констуктору передан номер правого нуля, равный " + right_zero_number + ",");
                    log.Add("Что при длине массива в " + input_array.Length + " точек слишком много (точка правого нуля должна умещаться в массиве и еще проходить усреднение сигнала  по " + 30.0 + "c. при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");
                    right_zero_number = input_array.Length - (int)(30 / (2 * sec_in_one_point)) - 1;
                    log.Add("Номер правого нуля исправлен на " + right_zero_number + ", что является минимальным допустимым значением.");
                }
                // When both zeros are known, they define the source length. Otherwise it is still
                // 0 here and the fallback chain below supplies it.
                if (left_zero_number != null && right_zero_number != null)
                {
                    purely_source_lenght_point = (int)(right_zero_number - left_zero_number);
                }
                // The fallback order is: an explicit length, then a length computed from the
                // declination, and finally the array length minus 30 s. The report string keeps
                // the reason for any error message below.
                if (purely_source_lenght_point == 0)
                {
                    if (purely_source_lenght_point_in != null)
                    {
                        purely_source_lenght_point = (int)purely_source_lenght_point_in;
                        report = "Конструктору передана длина источника, равная " + purely_source_lenght_point_in;
                    }
                    else
                    {
                        if (d_current_year_sec != null)
                        {
                            // Arc seconds become radians through pi/648000, since 180*3600 =
                            // 648000. The length is the coefficient divided by (seconds per point
                            // times cos(declination)), so a source at higher declination gets more
                            // points. At declination 0 and 0.1 s per point, the length is the
                            // coefficient times 10.
                            double txr = delta_current_year_sec * Math.PI / 648000.0;
                            purely_source_lenght_point = (int)(Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(txr))));
                            // The declination is split into degrees, minutes and seconds only to
                            // print it with two digits each in the report.
                            Astrometry.Coordinate_reduction((double)d_current_year_sec, out int coordinate_d, out int coordinate_m, out int coordinate_s);
                            report = "Конструктору передано склонение источника, равное " + coordinate_d.ToString("d2") + " " + coordinate_m.ToString("d2") + " " + coordinate_s.ToString("d2") + ", что при " + sec_in_one_point + " секунд в точке означает длину источника в " + purely_source_lenght_point + " точек.";
                        }
                        else
                        {
                            // For example, a 3000-point array at 0.1 s gives 3000-300 = 2700
                            // points.
                            purely_source_lenght_point = input_array.Length - (int)(30 / sec_in_one_point); //если нет информации о расчетной длине, она считается равной длине массива минус типичная длина усреднения в нулях
                        }
                    }

                    // The checks below apply to whichever fallback produced the length. This one
                    // rejects a negative explicit length only.
                    if (purely_source_lenght_point_in < 0 && purely_source_lenght_point_in != null)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add(report);
                        log.Add("Длина не может быть отрицательной");
                        return;
                    }
                    // A source shorter than 90 s, which is 900 points at 0.1 s, leaves no room for
                    // averaging at the zeros and at the top.
                    if (purely_source_lenght_point < 90 / sec_in_one_point)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add(report);
                        log.Add("При заданном значении в " + sec_in_one_point + " секунд в точке это слишком мало.");
                        log.Add("Для оценки потока сигнал должен усредняться в нулях источника по " + 30.0 + " с., а на вершине источника по " + lenght_reserve_for_final_cutting_sec + " с.");
                        return;
                    }
                    if (purely_source_lenght_point > input_array.Length)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add(report);
                        log.Add("Что при длине пассива в " + input_array.Length + " точек слишком много.");
                        return;
                    }
                    // If the source plus 15 s on each side does not fit, the zeros are pushed to
                    // their widest allowed values. For 3000 points at 0.1 s they become 151 and
                    // 2849, and the length becomes 2698.
                    if (purely_source_lenght_point + 30 / sec_in_one_point > input_array.Length)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add(report);
                        log.Add("Эта длина слишком велика, чтобы в массиве уместился источник + " + 15 + " c. с каждой стороны на усреднение в нулях.");                        
                        left_zero_number = (int)(30 / (2 * sec_in_one_point)) + 1;
                        right_zero_number = input_array.Length - (int)(30 / (2 * sec_in_one_point)) - 1;
                        purely_source_lenght_point = (int)(right_zero_number - left_zero_number);
                        log.Add("Она автоматически исправлена на " + purely_source_lenght_point + ", что при " + sec_in_one_point + " секунд в точке и длине массива в " + input_array.Length + " точек является максимально возможным значением");
                    }
                }

                // When only the left zero is known, the right zero is derived from the length. For
                // example, 200 + 2700 = 2900 in a 3000-point array passes the first test but fails
                // the margin test and is clipped to 2849, with the length recomputed to 2649.
                if (left_zero_number != null && right_zero_number == null)
                {
                    right_zero_number = left_zero_number + purely_source_lenght_point;
                    if (right_zero_number >= input_array.Length)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add("По номеру левого нуля " + left_zero_number + " и длине источника в " + purely_source_lenght_point + " точек вычислен номер правого нуля, равный " + right_zero_number + ",");
                        log.Add("Что при длине массива в " + input_array.Length + " точек слишком много");
                        return;
                    }
                    if (right_zero_number >= input_array.Length - 30 / (2 * sec_in_one_point))
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("По номеру левого нуля " + left_zero_number + " и длине источника в " + purely_source_lenght_point + " точек вычислен номер правого нуля, равный " + right_zero_number + ",");
                        log.Add("Что при длине массива в " + input_array.Length + " точек слишком много (точка правого нуля должна умещаться в массиве и еще проходить усреднение сигнала  по " + 30.0 + "c. при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");
                        right_zero_number = input_array.Length - (int)(30 / (2 * sec_in_one_point)) - 1;
                        purely_source_lenght_point = (int)(right_zero_number - left_zero_number);
                        log.Add("Номер правого нуля исправлен на " + right_zero_number + ", что является минимальным допустимым значением.");
                    }
                }
                // When only the right zero is known, the left zero is derived from the length. A
                // negative result is fatal.
                if (right_zero_number != null && left_zero_number == null)
                {
                    left_zero_number = right_zero_number - purely_source_lenght_point;
                    if (left_zero_number < 0)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_add_band_set = true;
                        log.Add("По номеру правого нуля " + right_zero_number + " и длине источника в " + purely_source_lenght_point + " точек вычислен номер левого нуля, равный " + left_zero_number + ".");
                        log.Add("Номер левого нуля не может быть отрицательным.");
                        return;
                    }
                }

                // The culmination point comes from the given value if there is one, otherwise from
                // the left zero plus half the length, otherwise from the middle of the array. When
                // a culmination is given without a left zero, the zeros are centred on it, and
                // integer halving drops the odd point.
                if (culmination_number_for_a_in != null)
                {
                    culmination_moment_number_from_a = (int)culmination_number_for_a_in;
                    report = "Конструктору источника передан номер точки кульминации, равный " + culmination_number_for_a_in;
                    if (left_zero_number == null)
                    {
                        left_zero_number = culmination_moment_number_from_a - purely_source_lenght_point / 2;
                        right_zero_number = culmination_moment_number_from_a + purely_source_lenght_point / 2;
                    }
                }
                else if (left_zero_number != null)
                {
                    culmination_moment_number_from_a = (int)left_zero_number + purely_source_lenght_point / 2;
                    report = "По номеру левого нуля, равному " + left_zero_number + ", и длине источника, равной " + purely_source_lenght_point + " точек, восстановлен номер точки кульминации, равный " + culmination_moment_number_from_a;
                }
                else
                {
                    culmination_moment_number_from_a = input_array.Length / 2;
                    left_zero_number = culmination_moment_number_from_a - purely_source_lenght_point / 2;
                    right_zero_number = culmination_moment_number_from_a + purely_source_lenght_point / 2;
                }
                // The culmination must lie more than the final-cutting reserve, converted to
                // points, from each end of the array.
                if (culmination_moment_number_from_a <= 0)
                {
                    log.Add(report);
                    log.Add("Момент кульминации должен быть положительным");
                    return;
                }
                if (culmination_moment_number_from_a <= lenght_reserve_for_final_cutting_sec / sec_in_one_point)
                {
                    log.Add(report);
                    log.Add("При заданном значении в " + sec_in_one_point + " секунд в точке это слишком мало.");
                    log.Add("Для оценки потока сигнал должен усредняться в нулях источника по " + 30.0 + " с., а на вершине источника по " + lenght_reserve_for_final_cutting_sec + " с.");
                    return;
                }
                if (culmination_moment_number_from_a >= input_array.Length)
                {
                    log.Add(report);
                    log.Add("В то время как длина входного массива " + input_array.Length + " точек");
                    log.Add("Номер точки кульминации не может быть больше длины массива");
                    return;
                }
                if (culmination_moment_number_from_a >= input_array.Length - lenght_reserve_for_final_cutting_sec / sec_in_one_point)
                {
                    log.Add(report);
                    log.Add("В то время как длина входного массива " + input_array.Length + " точек");
                    log.Add("Расстояние от точки кульминации до конца массива слишком мало");
                    return;
                }
                Math.Round(1.5 * Convert.ToDouble(purely_source_lenght_point) / 2);
                double[] convolved_array = null;
                double[] prepared_array = null;
                bool BACK_median_filter_worked_without_problems = true;
                // The median filter half-window covers 1.5 s, which is 15 points at 0.1 s. An even
                // count is bumped by one, so 30 points at 0.05 s becomes 31.
                int median_filter_half_window_for_points = (int)(1.5 / sec_in_one_point);
                int median_filter_rest_for_half_window_if_window_even = Math.DivRem(median_filter_half_window_for_points, 2, out int ost);
                if (ost == 0)
                {
                    median_filter_half_window_for_points += 1;
                }
                int cutted_smoothed_prepared_array_for_nonlinear_svertka_point_middle = (int)0;
                double minus_for_nonnegative = 0;
                // Shifting by the minimum makes every value non-negative. Because arrays are
                // reference types, this rewrites the caller's array in place as well.
                minus_for_nonnegative = input_array.Min();
                if (minus_for_nonnegative < 0)
                {
                    for (int x = 0; x < input_array.Length; x++)
                    {
                        input_array[x] = input_array[x] - minus_for_nonnegative;
                    }
                }
                // The Svertka refinement runs only in a non-none regime. It finds the culmination
                // point again from the signal instead of trusting the index derived above.
                if (svertka_regime != Svertka_regime.none)
                {
                    // The whole record is median filtered before the convolution. If filtering
                    // fails, the shifted unfiltered array is used and a problem is flagged.
                    convolved_array = Data_processing.Median_filter(input_array, median_filter_half_window_for_points, 1, out BACK_median_filter_worked_without_problems, out report); //формальное значение эпсилон
                    if (BACK_median_filter_worked_without_problems == false)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("При попытке медианной фильтрации в основном луче произошла ошибка: ");
                        log.Add(report);
                        log.Add("Медианная фильтрация не произведена");
                        convolved_array = input_array;
                    }
                    // The convolution window spans 2*30 s. At 0.1 s per point that is 600 points.
                    int window_by_constants = 2 * (int)Math.Round(30 / sec_in_one_point);
                    int source_corrected_use_enum_value_lenght = purely_source_lenght_point;
                    // In this regime the signal is averaged over round(1/sec) points, which is 10
                    // at 0.1 s. The window and source length are therefore rescaled to one value
                    // per second: the window becomes 60, and a 2700-point length becomes 270.
                    if (svertka_regime == Svertka_regime.initial_value)
                    {
                        prepared_array = Data_processing.Averaging(convolved_array, (int)Math.Round(1 / sec_in_one_point), out bool BACK_averaging_was_successfull, out report);
                        if (BACK_averaging_was_successfull == false)
                        {
                            source_is_cutted_from_general_band_set = false;
                            there_are_problems_in_general_band_set = true;
                            log.Add("При попытке усреднить сигнал перед сверткой произошла ошибка: ");
                            log.Add(report);
                            return;
                        }
                        window_by_constants = 2 * (int)Math.Round(30.0);
                        source_corrected_use_enum_value_lenght = (int)Math.Round(purely_source_lenght_point * sec_in_one_point);
                    }
                    // In this regime a difference filter over 1.5 s (15 points) is followed by
                    // taking absolute values. Window and length stay in original points, so no
                    // index rescaling is needed afterwards.
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        prepared_array = Data_processing.Difference_filter(convolved_array, (int)Math.Round(1.5 / sec_in_one_point));
                        for (int x = 0; x < prepared_array.Length; x++)
                        {
                            prepared_array[x] = Math.Abs(prepared_array[x]);
                        }
                    }
                    convolved_array = null;
                    // Svertka returns the middle point of the best match, in the index scale of
                    // prepared_array, and reports failure through its out flag.
                    cutted_smoothed_prepared_array_for_nonlinear_svertka_point_middle = Data_processing.Svertka(prepared_array, window_by_constants, source_corrected_use_enum_value_lenght, out bool BACK_svertka_worked_without_problems, out report);
                    prepared_array = null;
                    if (BACK_svertka_worked_without_problems == false)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add("При попытке свернуть сигнал с диаграммой направленности произошла ошибка: ");
                        log.Add(report);
                        return;
                    }
                    if (svertka_regime == Svertka_regime.initial_value)
                    {
                        // The averaged index is scaled back to the full record. For example, index
                        // 150 at 0.1 s becomes 150*10 = 1500.
                        culmination_moment_number_in_full_record = (int)(cutted_smoothed_prepared_array_for_nonlinear_svertka_point_middle * Math.Round(1 / sec_in_one_point)); //смещение из-за того, что перед сверткой еще выполнено усреднение, 10 точек -> одна, поэтому средняя точка меняется на для этой стадии.
                    }
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        culmination_moment_number_in_full_record = cutted_smoothed_prepared_array_for_nonlinear_svertka_point_middle;
                    }
                }
                else
                {
                    // Without convolution, the culmination found from the inputs is used
                    // unchanged.
                    culmination_moment_number_in_full_record = culmination_moment_number_from_a;
                }
                int right_border_for_cutting = 0;
                // Re-centring on the refined culmination happens only when the caller supplied
                // neither zero. For example, culmination 1500 and length 2700 give zeros 150 and
                // 2850 in a 3000-point array. The checks below then move them to 151 and 2849, and
                // the length becomes 2698.
                if (svertka_regime != Svertka_regime.none && left_zero_number_in == null && right_zero_number_in == null) //только в том случае, если своих значений не ввел, то мы фильтруем. Иначе мы считаем, что мы сами соптимизировали под то, что нам нужно.
                {
                    left_zero_number = culmination_moment_number_in_full_record - purely_source_lenght_point / 2;
                    right_zero_number = culmination_moment_number_in_full_record + purely_source_lenght_point / 2;
                    if (left_zero_number < 0)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add("После уточнения сверткой момент кульминации оказался равен " + culmination_moment_number_in_full_record);
                        log.Add("С учетом длины источника в " + purely_source_lenght_point + " точек номер левого нуля оказался равен " + left_zero_number + ",");
                        log.Add("Номер левого нуля не может быть отрицательным");
                        return;
                    }
                    if (right_zero_number >= input_array.Length)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add("После уточнения сверткой момент кульминации оказался равен " + culmination_moment_number_in_full_record);
                        log.Add("С учетом длины источника в " + purely_source_lenght_point + " точек номер правого нуля оказался равен " + right_zero_number + ",");
                        log.Add("В массиве источника всего " + input_array.Length + " точек.");
                        return;
                    }
                    // The left correction here does not recompute purely_source_lenght_point. Only
                    // the right correction below does.
                    if (left_zero_number <= 30 / (2 * sec_in_one_point))
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("После уточнения сверткой момент кульминации оказался равен " + culmination_moment_number_in_full_record);
                        log.Add("С учетом длины источника в " + purely_source_lenght_point + " точек номер левого нуля оказался равен " + left_zero_number + ",");
                        log.Add("Что слишком мало для усреднения сигнала в нуле по " + 30.0 + "c. (при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");
                        left_zero_number = (int)(30 / (2 * sec_in_one_point)) + 1;
                        log.Add("Номер левого нуля исправлен на " + left_zero_number + ", что является минимальным допустимым значением.");
                    }
                    if (right_zero_number >= input_array.Length - 30 / (2 * sec_in_one_point))
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("После уточнения сверткой момент кульминации оказался равен " + culmination_moment_number_in_full_record);
                        log.Add("С учетом длины источника в " + purely_source_lenght_point + " точек номер правого нуля оказался равен " + right_zero_number + ",");
                        log.Add("Что при длине массива в " + input_array.Length + " точек слишком много (точка правого нуля должна умещаться в массиве и еще проходить усреднение сигнала  по " + 30.0 + "c. при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");
                        right_zero_number = input_array.Length - (int)(30 / (2 * sec_in_one_point)) - 1;
                        purely_source_lenght_point = (int)(right_zero_number - left_zero_number);
                        log.Add("Номер правого нуля исправлен на " + right_zero_number + ", что является минимальным допустимым значением.");
                    }
                }
                // right_border_for_cutting ends up as the start index of the copy. If the left
                // zero lies farther from the start than the reserve R (in points), copying starts
                // at left zero minus R, and exactly R points precede the left zero. Otherwise
                // copying starts at 0 and keeps all left_zero_number points before it.
                int left_border_for_cutting = (int)left_zero_number;
                if (left_zero_number > lenght_reserve_for_final_cutting_sec / sec_in_one_point)
                {
                    right_border_for_cutting = (int)left_zero_number - (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point);
                    left_border_for_cutting = (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point);
                }
                // The trailing margin is R points when the record has room for them. Otherwise it
                // is everything from the right zero to the end.
                int right_border_for_stoping = input_array.Length - (int)right_zero_number;
                if (right_zero_number < input_array.Length - (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point))
                {
                    right_border_for_stoping = (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point);
                }
                // The fragment length is the leading margin plus the source length plus the
                // trailing margin. With a reserve of 100 points, an array of 3000, zeros 151 and
                // 2849 and length 2698, the copy takes 100+2698+100 = 2898 points starting at
                // index 51.
                initial_signal_in_general_band_set = new double[left_border_for_cutting + purely_source_lenght_point + right_border_for_stoping];
                Array.Copy(input_array, right_border_for_cutting, initial_signal_in_general_band_set, 0, left_border_for_cutting + purely_source_lenght_point + right_border_for_stoping);
                // The left zero's position in the fragment is its full-record index minus the copy
                // start: 151-51 = 100 in the example.
                left_border_for_cutting = (int)left_zero_number - right_border_for_cutting;
                left_zero_number_in_cutting_record = left_border_for_cutting;
                // The culmination keeps its distance from the left zero. With culmination 1500
                // that distance is 1349, so the culmination lands at 100+1349 = 1449 in the
                // fragment.
                int cult_num_rel_to_left_zero = culmination_moment_number_in_full_record - (int)left_zero_number;
                culmination_number_in_cutting_record = left_zero_number_in_cutting_record + cult_num_rel_to_left_zero;
                // The right zero keeps its distance from the culmination: 2849-1500 = 1349, so it
                // lands at 1449+1349 = 2798, which matches 2849-51.
                int source_lenght = (int)right_zero_number - (int)culmination_moment_number_in_full_record;
                right_zero_number_in_cutting_record = culmination_number_in_cutting_record + source_lenght;
                // The optional 1.5 s median filter is applied to the cut fragment only. A failure
                // just adds log lines and changes no flag.
                if (median_filter_1_5_s_is_need)
                {
                    initial_signal_in_general_band_set = Data_processing.Median_filter(initial_signal_in_general_band_set, median_filter_half_window_for_points, 1, out BACK_median_filter_worked_without_problems, out report); //формальное значение эпсилон
                    if (BACK_median_filter_worked_without_problems == false)
                    {
                        log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:"); //то есть, в данном случае фильтрации не произошло
                        log.Add(report);
                    }
                }
            }

            #region provided_by_time
            /// <summary>
            /// Cuts a source around a culmination point chosen by time in one beam of an already
            /// read day. It derives the source's observed coordinates from that point, copies a
            /// window of source length plus 120 s centred on it, and names the source in B1950
            /// form.
            /// </summary>
            internal Source(Current_day current_day, int beam_number, int apparent_culmination_point, bool there_are_problems_on_input, List<string> log_input)
            {
                coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_observation;
                // An unread day stops construction with only the general cut flag cleared.
                if (current_day.Day_is_successfully_read == false)
                {
                    source_is_cutted_from_general_band_set = false;
                    log.Add("Соответствующий день наблюдений не прочитан из файла");
                    return;
                }
                // Only the calendar date of the day is stored, with no time of day.
                observation_datetime_msk = new DateTime(current_day.Year, current_day.Month, current_day.Day);
                // Seconds per point are fixed here rather than passed in, and all point counts
                // below assume 0.1 s.
                sec_in_one_point = 0.1; //а также 1 с за 10 точек в не сжатом по времени файле
                // Beam numbers are accepted from 1 up to the value of
                // part_quantity_for_source_split_and_averaging_in_zero, and the same number
                // indexes real_beam_declinations directly.
                if (beam_number <= 0 || beam_number > part_quantity_for_source_split_and_averaging_in_zero)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Попытка вырезать источник из луча номер " + beam_number + ". Лучи нумеруются с 1 по " + part_quantity_for_source_split_and_averaging_in_zero + ".");
                    return;
                }
                general_beam_number_BSA2 = (int)beam_number;
                delta_current_year_sec = current_day.real_beam_declinations[beam_number];
                culmination_moment_number_in_full_record = apparent_culmination_point;
                // Right ascension and declination are computed from the culmination index, the
                // seconds per point, the observation year, the target coordinate year, the beam
                // declination and the day's start in sidereal time. The same call decides the cut
                // flag.
                Astrometry.Coordinates_from_apparent_culmination_moment(culmination_moment_number_in_full_record, sec_in_one_point, current_day.Year, Settings.coordinate_year, delta_current_year_sec, current_day.Begin_in_star_time_sec, out a_from_observation_sec, out d_from_observation_sec, out source_is_cutted_from_general_band_set, out string report);
                if (source_is_cutted_from_general_band_set == false)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("При попытке определить прямое восхождение источника по введенному номеру точки кульминации (" + culmination_moment_number_in_full_record + ") произошла ошибка: ");
                    log.Add(report);
                    return;
                }
                // The source length uses the same formula as the array constructor: arc seconds to
                // radians through pi/648000, then the coefficient divided by
                // (0.1*cos(declination)).
                double alpha = delta_current_year_sec * Math.PI / 648000.0;
                purely_source_lenght_point = (int)(Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(alpha))));
                // The requested window adds 120 s to the source, which is 1200 points at 0.1 s. A
                // 2700-point source asks for 3900 points.
                int reserve = purely_source_lenght_point + (int)Math.Round(120 / sec_in_one_point);
                // The day object copies the window centred on the culmination. It reports whether
                // the source touches the record edge and returns the offset needed to map
                // full-record indices into the fragment.
                current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(general_beam_number_BSA2, culmination_moment_number_in_full_record, reserve, out initial_signal_in_general_band_set, out source_is_cutted_from_general_band_set, out source_is_on_the_edge_in_general_band_set, out report, out int where_culmination_from_left_zero_read);
                if (source_is_cutted_from_general_band_set == false)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("При попытке вырезать источник из луча по введенной точке кульминаци произошла ошибка:");
                    log.Add(report);
                    return;
                }
                // Unlike the array constructor, only the copied fragment is shifted to be
                // non-negative, so the day's own data is not rewritten here.
                double minus_for_nonnegative = initial_signal_in_general_band_set.Min();
                if (minus_for_nonnegative < 0)
                {
                    for (int x = 0; x < initial_signal_in_general_band_set.Length; x++)
                    {
                        initial_signal_in_general_band_set[x] = initial_signal_in_general_band_set[x] - minus_for_nonnegative;
                    }
                }
                // Messages from the caller's log are copied only when the caller reports input
                // problems. A null log_input makes foreach throw NullReferenceException, which is
                // caught so construction continues without them.
                if (there_are_problems_on_input == true)
                {
                    there_are_problems_in_general_band_set = true;
                    try
                    {
                        foreach (var item in log_input)
                        {
                            log.Add(item);
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // A source on the record edge is still kept, but it is flagged and a warning is
                // logged.
                if (source_is_on_the_edge_in_general_band_set == true)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Внимание! источник находится на краю записи. Возможны проблемы с его обработкой.");
                }
                // The culmination position in the fragment is the full-record index minus the
                // offset returned by the copy.
                culmination_number_in_cutting_record = culmination_moment_number_in_full_record - where_culmination_from_left_zero_read;
                // The zeros sit round(length/2) points on each side. Math.Round rounds halves to
                // even, so a 2701-point length gives 1350 on each side, and the span between the
                // zeros is 2700, not 2701.
                left_zero_number_in_cutting_record = culmination_number_in_cutting_record - (int)Math.Round(Convert.ToDouble(purely_source_lenght_point) / 2);
                right_zero_number_in_cutting_record = culmination_number_in_cutting_record + (int)Math.Round(Convert.ToDouble(purely_source_lenght_point) / 2);
                // The name is always built from B1950 coordinates. Observed coordinates are used
                // as they are when the coordinate year is already 1950, and are precessed
                // otherwise. A precession failure only flags the additional band set and logs the
                // error.
                double source_coordinate_a_in_1950 = a_from_observation_sec, source_coordinate_d_in_1950 = d_from_observation_sec;
                if (Settings.coordinate_year != 1950)
                {
                    Astrometry.Precess(a_from_observation_sec, d_from_observation_sec, Settings.coordinate_year, 1950, out source_coordinate_a_in_1950, out source_coordinate_d_in_1950, out bool report_on_precession_for_name_went_well, out report);
                    if (report_on_precession_for_name_went_well == false)
                    {
                        there_are_problems_in_add_band_set = true;
                        log.Add("При попытке пересчитать координаты источника на 1950 г. для формирования имени В1950 произошла ошибка:");
                        log.Add(report);
                    }
                }
                // The name starts with "B" followed by the right ascension hours and minutes, two
                // digits each, truncated rather than rounded.
                Astrometry.Coordinate_reduction(source_coordinate_a_in_1950, out double a_hour, out double a_min, out double a_sec);
                name_B1950 = "B" + ((int)a_hour).ToString("d2") + ((int)a_min).ToString("d2");
                string znak_d = "+";
                // The small tolerance keeps a declination that is zero up to rounding from being
                // printed with a minus sign. The sign is taken before the absolute value is split
                // into degrees, minutes and seconds.
                if (source_coordinate_d_in_1950 < -0.00000001)
                {
                    znak_d = "-";
                    source_coordinate_d_in_1950 = Math.Abs(source_coordinate_d_in_1950);
                }
                Astrometry.Coordinate_reduction(source_coordinate_d_in_1950, out double d_deg, out double d_min, out double d_sec);
                // The name ends with two digits of degrees and one digit of tenths of a degree
                // from minutes/6. For example, 41 minutes gives (int)(6.83) = 6.
                name_B1950 = name_B1950 + znak_d + ((int)d_deg).ToString("d2") + ((int)(d_min / 6.0)).ToString("d1");
                // The inscription is just the beam number followed by "-th beam".
                general_band_set_inscription = general_beam_number_BSA2 + "-th beam";
            }
            #endregion
        }
        #endregion
    }
}
