/*
 * Measures the height of a rectangular calibration step in ADC units, then uses one or two such
 * steps near a source's observation time to convert the source's per-band ADC flux into Kelvin.
 * Count_rectangle_height_ADC averages the cut signal around the culmination point and the two zero
 * points, and stores a nullable success flag so the work runs only once per object.
 * Calibration_by_rectangles picks the nearest step before and after the source, reuses or cuts
 * each step, and turns each step height into a coefficient. With two steps it interpolates the
 * coefficient in time. Results go into per-band nullable arrays, and -100 marks a band whose
 * computation failed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;


namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {

        public partial class Source
        {
            /// <summary>
            /// Computes flux_ADC_in_general_band_set as the center average minus the mean of the
            /// left and right zero averages. Each average covers the same number of points, about
            /// 1.5 seconds of signal. The outcome is cached in
            /// flux_ADC_in_general_band_set_is_sucessfully_counted. Calibration_by_rectangles calls
            /// this on each step it uses, so a step shared by several calibrations is measured only
            /// once.
            /// </summary>
            internal void Count_rectangle_height_ADC(out bool completed, out List<string> log)
            {
                // Each failing branch below sets completed to false before it returns. Only the
                // path that reaches the end leaves it true.
                completed = true;
                log = new List<string>();

                // When the source was never cut, the cached flag is left null. A later call
                // therefore checks again instead of reusing a failure.
                if (!this.source_is_cutted_from_general_band_set)
                {
                    log.Add("Ступенька не сформирована");
                    completed = false;
                    foreach (string i in this.Log_clone)
                    {
                        log.Add(i);
                    }
                    return;
                }

                // The flag is a nullable bool. Null means no attempt yet, so any earlier attempt,
                // good or bad, is returned at once without recomputing.
                if (this.flux_ADC_in_general_band_set_is_sucessfully_counted != null)
                {
                    completed = (bool)this.flux_ADC_in_general_band_set_is_sucessfully_counted;
                    if (!completed)
                    {
                        log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
                    }
                    return;
                }

                // The window length in points is 1.5 seconds divided by the sampling step. For
                // example, 0.125 s per point gives 12 points, so the half-width used below is 6
                // and indices c-6 through c+5 are summed.
                int number_left_points_to_count_inside_source = (int)(1.5 / this.sec_in_one_point);

                // Rejects a culmination point whose window would start before index 0. Failing
                // here also caches false, so later calls return the failure at once.
                if (this.culmination_number_in_cutting_record - number_left_points_to_count_inside_source / 2 < 0)
                {
                    completed = false;
                    log.Add("Сигнал в центре ступеньки не может быть усреднен по " + number_left_points_to_count_inside_source + 
                        " точек, так как в качестве точки кульминации передана " + this.culmination_number_in_cutting_record + 
                        "-тая точка сигнала");
                    log.Add("Вероятно, ступенька вырезана неправильно");
                    log.Add("");
                    this.flux_ADC_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }
                // The loop's upper bound is exclusive, so c + half equal to Length is still
                // allowed: the last index read is Length-1.
                if (this.culmination_number_in_cutting_record + number_left_points_to_count_inside_source / 2 > this.initial_signal_in_general_band_set.Length)
                {
                    completed = false;
                    log.Add("Сигнал в центре ступеньки не может быть усреднен по " + number_left_points_to_count_inside_source + 
                        " точек, так как в качестве точки кульминации передана " + this.culmination_number_in_cutting_record + "-тая точка массива из " + 
                        this.initial_signal_in_general_band_set.Length + " точек");
                    log.Add("Вероятно, ступенька вырезана неправильно");
                    log.Add("");
                    this.flux_ADC_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }

                // The loop below sums the half-open range [c - half, c + half) and then divides by
                // the window length to get the mean signal at the step's center.
                double average_signal_in_center = 0;

                for (int i = this.culmination_number_in_cutting_record - number_left_points_to_count_inside_source / 2;
                                i < this.culmination_number_in_cutting_record + number_left_points_to_count_inside_source / 2; i++)
                {
                    average_signal_in_center += this.initial_signal_in_general_band_set[i];
                }
                average_signal_in_center /= number_left_points_to_count_inside_source;

                // считаем высоту ступеньки.
                //************************

                // вычисляем поток в левом нуле

                if (this.left_zero_number_in_cutting_record - number_left_points_to_count_inside_source / 2 < 0)
                {
                    // The same two range checks are repeated for the left zero point. Each failure
                    // caches false, because the same indices would fail again on a retry.
                    completed = false;
                    log.Add("Сигнал в левом нуле ступеньки не может быть усреднен по " + number_left_points_to_count_inside_source +
                        " точек, так как в качестве левого нуля передана " + this.left_zero_number_in_cutting_record + "-тая точка сигнала");
                    log.Add("Ступенька должна вырезаться с небольшим запасом слева от левого нуля");
                    log.Add("Вероятно, ступенька вырезана неправильно");
                    log.Add("");
                    this.flux_ADC_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }
                if (this.left_zero_number_in_cutting_record + number_left_points_to_count_inside_source / 2 > this.initial_signal_in_general_band_set.Length)
                {
                    completed = false;
                    log.Add("Сигнал в левом нуле ступеньки не может быть усреднен по " + number_left_points_to_count_inside_source +
                        " точек, так как в качестве левого нуля передана " + this.left_zero_number_in_cutting_record + "-тая точка массива из "
                        + this.initial_signal_in_general_band_set.Length + " точек");
                    log.Add("Вероятно, ступенька вырезана неправильно");
                    log.Add("");
                    this.flux_ADC_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }

                // суммируем значения сигнала в левом нуле

                this.average_signal_in_left_zero = 0;

                // The left-zero average is kept in a field, not a local, so it stays on the object
                // after the call. It uses the same window as the center.
                for (int i = this.left_zero_number_in_cutting_record - number_left_points_to_count_inside_source / 2;
                    i < this.left_zero_number_in_cutting_record + number_left_points_to_count_inside_source / 2; i++)
                {
                    this.average_signal_in_left_zero += this.initial_signal_in_general_band_set[i];
                }

                // The field holds the sum until this division, so the field is not yet a mean
                // until this line has run.
                this.average_signal_in_left_zero /= number_left_points_to_count_inside_source;

                //************************

                // вычисляем поток в правом нуле

                if (this.right_zero_number_in_cutting_record - number_left_points_to_count_inside_source / 2 < 0)
                {
                    // Right zero point, lower bound. The upper-bound branch below also tells the
                    // user to cut with a margin to the right.
                    completed = false;
                    log.Add("Сигнал в правом нуле ступеньки не может быть усреднен по " + number_left_points_to_count_inside_source +
                        " точек, так как в качестве правого нуля передана " + this.right_zero_number_in_cutting_record + "-тая точка сигнала");
                    log.Add("Вероятно, ступенька вырезана неправильно");
                    log.Add("");
                    this.flux_ADC_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }
                if (this.right_zero_number_in_cutting_record + number_left_points_to_count_inside_source / 2 > this.initial_signal_in_general_band_set.Length)
                {
                    completed = false;
                    log.Add("Значение сигнала в правом нуле источника не может быть вычислено усреднением по " 
                        + number_left_points_to_count_inside_source + " точек, так как в качестве правого нуля передана " + 
                        this.right_zero_number_in_cutting_record + "-тая точка массива из " + this.initial_signal_in_general_band_set.Length + " точек");
                    log.Add("Источник должен вырезаться с небольшим запасом справа от правого нуля");
                    log.Add("Вероятно, источник вырезан неправильно");
                    log.Add("");
                    this.flux_ADC_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }

                // суммируем значения сигнала в правом нуле

                this.average_signal_in_right_zero = 0;

                // The right-zero mean is computed exactly like the left one, over the same window
                // size.
                for (int i = this.right_zero_number_in_cutting_record - number_left_points_to_count_inside_source / 2;
                    i < this.right_zero_number_in_cutting_record + number_left_points_to_count_inside_source / 2; i++)
                {
                    this.average_signal_in_right_zero += this.initial_signal_in_general_band_set[i];
                }

                // The two zero means are then averaged into a single baseline. The baseline is
                // taken as a straight level between the two sides of the step.
                this.average_signal_in_right_zero /= number_left_points_to_count_inside_source;

                //************************
                // вычисляем значение нуля

                this.zero_level_value_in_source_max_ADC_in_general_band_set =
                        ((double)this.average_signal_in_left_zero + (double)this.average_signal_in_right_zero) / 2;

                // Height is center minus baseline. For example, a center of 900 with zeros of 180
                // and 220 gives a baseline of 200 and a height of 700.
                this.flux_ADC_in_general_band_set = average_signal_in_center - (double)this.zero_level_value_in_source_max_ADC_in_general_band_set;

                // A height that is zero or negative would make the calibration coefficient
                // 2100/height infinite or negative, so it is treated as a failed cut.
                if (this.flux_ADC_in_general_band_set <= 0 && flux_ADC_in_general_band_set != null)
                {
                    completed = false;
                    log.Add("Высота ступеньки в АЦП приняла значение " + this.flux_ADC_in_general_band_set);
                    log.Add("Вероятно, ступенька вырезана неправильно");
                    log.Add("");
                    this.flux_ADC_in_general_band_set_is_sucessfully_counted = false;
                    return;
                }

                // Reached only when all three windows fit and the height is positive.
                this.flux_ADC_in_general_band_set_is_sucessfully_counted = true;
                return;
            }

            /// <summary>
            /// Writes -100 into the flux and the three sigma slots for one band.
            /// Calibration_by_rectangles treats an ADC flux below -1 as an earlier failure and does
            /// not try again.
            /// </summary>
            private void flux_ADC_per_band_is_failed(int index)
            {
                this.flux_ADC_per_band[index] = -100;
                this.sigma_in_left_zero_ADC_per_band[index] = -100;
                this.sigma_in_right_zero_ADC_per_band[index] = -100;
                this.sigma_in_center_ADC_per_band[index] = -100;
            }

            /// <summary>
            /// Marks the Kelvin results of a band as failed. Because this makes
            /// flux_KELVIN_per_band non-null, any later call of Calibration_by_rectangles for that
            /// band returns early.
            /// </summary>
            private void flux_KELVIN_per_band_is_failed(int index)
            {
                this.flux_KELVIN_per_band[index] = -100;
                this.sigma_in_left_zero_KELVIN_per_band[index] = -100;
                this.sigma_in_right_zero_KELVIN_per_band[index] = -100;
                this.sigma_in_center_KELVIN_per_band[index] = -100;
            }

            /// <summary>
            /// Writes the same -100 marker into the JAN per-band arrays at the given index.
            /// </summary>
            private void flux_JAN_per_band_is_failed(int index)
            {
                this.flux_JAN_per_band[index] = -100;
                this.sigma_in_left_zero_JAN_per_band[index] = -100;
                this.sigma_in_right_zero_JAN_per_band[index] = -100;
                this.sigma_in_center_JAN_per_band[index] = -100;
            }

            /// <summary>
            /// Fills flux_KELVIN_per_band and its three sigmas for one band, scaling the ADC values
            /// by a coefficient taken from nearby steps. The rectangles and current_hours lists are
            /// shared caches: newly cut steps and newly opened files are appended to them so that
            /// later calls can reuse them. The out workpieces report which steps were chosen.
            /// </summary>
            internal void Calibration_by_rectangles(List<Rectangle_workpiece> rectangle_workpieces, 
                 List<Scintillating_source> rectangles, List<Current_hour> current_hours, BSA_parameters.BSA3_band band, bool rectangle_growing,
                 string way_to_pictures_directory, out bool single_rectangle, out Rectangle_workpiece First_rectangle_workpiece,
                 out Rectangle_workpiece Second_rectangle_workpiece, out bool there_are_problems, out List<string> log)
            {
                // The outs get defaults first, so the early returns below still hand back valid
                // objects. single_rectangle stays false until a step has been chosen.
                single_rectangle = false;
                there_are_problems = false;
                log = new List<string>();
                First_rectangle_workpiece = new Rectangle_workpiece();
                Second_rectangle_workpiece = new Rectangle_workpiece();

                // Without candidate workpieces no step can be chosen, so nothing is computed.
                if (rectangle_workpieces == null || rectangle_workpieces.Count == 0)
                {
                    there_are_problems = true;
                    log.Add("Методу не передано никакой информации, в каких файлах можно найти ступеньки.");
                    return;
                }

                // The band numbered one past band_quantity_in_one_beam stands for the summed band,
                // which this method does not accept.
                if (band.band_number == BSA_parameters.band_quantity_in_one_beam + 1)
                {
                    there_are_problems = true;
                    log.Add("Нельзя передавать 'суммарную' (т.е. 7-ю для коротких данных и 33-ю для длинных) полосу. Вызывайте метод отдельно для каждой полосы.");
                    return;
                }

                // A modul_number of 0 marks a band that was never filled in.
                if (band.modul_number == 0)
                {
                    there_are_problems = true;
                    log.Add("Методу передана несформированная полоса.");
                    return;
                }

                bool completed;
                string error;
                List<string> rectangle_log;

                // The band's index in general_band_set_sum_as_set is also the index into every
                // per-band array below, so a band the source was not cut from cannot be
                // calibrated.
                int band_number = -1;
                for (int i = 0; i < this.general_band_set_sum_as_set.Count; i++)
                {
                    if (this.general_band_set_sum_as_set[i] == band)
                    {
                        band_number = i;
                        break;
                    }
                }

                if (band_number < 0)
                {
                    there_are_problems = true;
                    log.Add("Невозможно осуществить калибровку в следующей полосе:");
                    log.Add(band.inscription);
                    log.Add("т.к. источник не был вырезан из этой полосы.");
                    return;
                }

                // Any non-null Kelvin flux, including the -100 failure marker, means the band was
                // already handled. The method returns with no problems flagged and with the
                // default outs.
                if (this.flux_KELVIN_per_band[band_number] != null)
                {
                    return;
                }

                // An ADC flux below -1 can only be the -100 marker left by an earlier failure. The
                // Kelvin values are marked failed as well, so the next call stops at the check
                // above.
                if (this.flux_ADC_per_band[band_number] < -1)
                {
                    log.Add("Ранее уже предпринималась попытка вычислить поток в АЦП в полосе со следующими параметрами:");
                    log.Add(band.inscription);
                    log.Add("Она закончилась неудачей.");
                    flux_KELVIN_per_band_is_failed(band_number);
                    return;
                }
                //*************
                double min_distance_from_te_rectangle_to_be_used_for_calibrqtion_sec = Source.max_distance_source_to_rectangle_to_calibration_sec;
                // Both best distances start at the allowed maximum, and the comparisons are
                // strict. A step exactly at the limit, or farther away, is never chosen.
                int first_rectangle_index = -1;

                // This tracks the closest step at or after the source's observation time. The
                // variable above tracks the closest step before it.
                double max_distance_from_the_rectangle_to_be_used_for_calibrqtion_sec = Source.max_distance_source_to_rectangle_to_calibration_sec;
                int second_rectangle_index = -1;

                // Signed distance is the step center minus the source time. For a source at 12:00
                // with a 3-hour limit and steps at 10:30, 11:30 and 13:00, the first step is 11:30
                // (1800 s before) and the second is 13:00 (3600 s after).
                for (int i = 0; i < rectangle_workpieces.Count; i++)
                {
                    double distance_from_observation_to_be_used_for_calibration_sec =
                        (rectangle_workpieces[i].rectangle_center_datetime_msk - this.observation_datetime_msk).TotalSeconds;
                    // Negative means the step lies before the source. The absolute value is
                    // compared against the best earlier step found so far.
                    if (distance_from_observation_to_be_used_for_calibration_sec < 0)
                    {
                        distance_from_observation_to_be_used_for_calibration_sec *= -1;
                        if (distance_from_observation_to_be_used_for_calibration_sec <
                            min_distance_from_te_rectangle_to_be_used_for_calibrqtion_sec)
                        {
                            min_distance_from_te_rectangle_to_be_used_for_calibrqtion_sec = distance_from_observation_to_be_used_for_calibration_sec;
                            first_rectangle_index = i;
                        }
                    }
                    else if (distance_from_observation_to_be_used_for_calibration_sec <
                            max_distance_from_the_rectangle_to_be_used_for_calibrqtion_sec)
                    {
                        // A distance of exactly zero falls into this branch and counts as a step
                        // after the source.
                        max_distance_from_the_rectangle_to_be_used_for_calibrqtion_sec = distance_from_observation_to_be_used_for_calibration_sec;
                        second_rectangle_index = i;
                    }
                }

                // Neither side has a step inside the limit. The limit in the message is converted
                // from seconds to hours.
                if (first_rectangle_index < 0 && second_rectangle_index < 0)
                {
                    there_are_problems = true;
                    log.Add("Для калибровки требуется, чтбы ступенька была не дальше чем в " + Source.max_distance_source_to_rectangle_to_calibration_sec /
                        (60 * 60) + " часах от источника. В списке переданных методу ступенек  таких ступенек не найдено.");
                    return;
                }

                Scintillating_source first_rectangle = null;
                Scintillating_source second_rectangle = null;

                // With only a later step, it becomes First_rectangle_workpiece. Two steps are used
                // only when one exists on each side of the source.
                single_rectangle = true;
                if (first_rectangle_index < 0)
                {
                    First_rectangle_workpiece = rectangle_workpieces[second_rectangle_index];
                }
                else
                {
                    First_rectangle_workpiece = rectangle_workpieces[first_rectangle_index];

                    if (second_rectangle_index >= 0)
                    {
                        single_rectangle = false;
                        Second_rectangle_workpiece = rectangle_workpieces[second_rectangle_index];
                    }
                }


                /* формируем первую ступеньку
                 */

                int reserve = (int)Math.Round(Source.allowable_deficit_of_reserve_sec / this.sec_in_one_point);

                // First the cache of already cut steps is checked: same file, and culmination
                // index close to the workpiece center. If nothing matches, the search window spans
                // reserve points on each side, where reserve is allowable_deficit_of_reserve_sec
                // converted to points.
                for (int i = 0; i < rectangles.Count; i++)
                {
                    if (rectangles[i].general_file_name == First_rectangle_workpiece.file_name &&
                        Math.Abs(rectangles[i].culmination_moment_number_in_full_record - First_rectangle_workpiece.center_point_in_file) /
                        this.sec_in_one_point < 5)
                    {
                        first_rectangle = rectangles[i];
                        break;
                    }
                }

                // No cached step was found, so the step is cut from its observation file.
                if (first_rectangle == null)
                {
                    int left_area_boarder = First_rectangle_workpiece.center_point_in_file - reserve;
                    int right_area_boarder = First_rectangle_workpiece.center_point_in_file + reserve;

                    // ищем файл, где точно выресана ступенька, в списке переданных наблюдений.
                    Current_hour current_hour = null;
                    // Files are matched by full path, so each hour file is read at most once
                    // across calls that share current_hours.
                    for (int i = 0; i < current_hours.Count; i++)
                    {
                        if (First_rectangle_workpiece.way_to_file == current_hours[i].way)
                        {
                            current_hour = current_hours[i];
                            break;
                        }
                    }

                    // A file not yet loaded is opened and appended to the shared list, even if its
                    // input later turns out to be incorrect.
                    if (current_hour == null)
                    {
                        current_hour = new Current_hour(First_rectangle_workpiece.way_to_file);
                        current_hours.Add(current_hour);
                    }

                    // Unreadable input stops the calibration. Non-fatal problems in the next check
                    // are logged and the work goes on.
                    if (current_hour.input_is_correct == false)
                    {
                        there_are_problems = true;
                        log.Add("При попытке считать данные наблюдений из файла " + First_rectangle_workpiece.way_to_file + " произошла ошибка:");
                        foreach (string i in current_hour.Log_clone())
                        {
                            log.Add(i);
                        }
                        return;
                    }
                    if (current_hour.there_are_problems == true)
                    {
                        there_are_problems = true;
                        log.Add("При попытке считать данные наблюдений из файла " + First_rectangle_workpiece.way_to_file + " возникли проблемы:");
                        foreach (string i in current_hour.Log_clone())
                        {
                            log.Add(i);
                        }
                    }

                    // Rectangle_search looks for steps in the point window for this band's module,
                    // beam and band. Exactly one result is required.
                    List<Scintillating_source> new_rectangles = current_hour.Rectangle_search(left_area_boarder, right_area_boarder,
                        band.modul_number, band.beam_number, band.band_number, out completed, out error);

                    if (completed == false)
                    {
                        there_are_problems = true;
                        log.Add("При попытке найти в фале " + current_hour.name + " ступеньку с центром в точке " +
                            First_rectangle_workpiece.center_point_in_file + " произошла ошибка:");
                        log.Add(error);
                        return;
                    }

                    if (new_rectangles.Count == 0)
                    {
                        there_are_problems = true;
                        log.Add("При попытке найти в фале " + current_hour.name + " ступеньку с центром в точке " +
                                First_rectangle_workpiece.center_point_in_file + " произошла неизвестная ошибка." );
                        return;
                    }
                    else if (new_rectangles.Count > 1)
                    {
                        // More than one step in the window is treated as an error, not resolved by
                        // picking one.
                        there_are_problems = true;
                        log.Add("При попытке найти в фале " + current_hour.name + " ступеньку с центром в точке " +
                                First_rectangle_workpiece.center_point_in_file + " произошла ошибка:");
                        log.Add("Вырезано больше одной ступеньки. Похоже, метод работает неправильно.");
                        return;
                    }

                    // The new step is added to the cache so that other bands or sources can reuse
                    // it and its cached height.
                    first_rectangle = new_rectangles[0];
                    rectangles.Add(first_rectangle);
                }

                // Measures the step height, or returns the result cached from an earlier call on
                // the same object.
                first_rectangle.Count_rectangle_height_ADC(out completed, out rectangle_log);
                if (completed == false)
                {
                    there_are_problems = true;
                    error = "При попытке определить высоту в АЦП ступеньки с центром в точке " + First_rectangle_workpiece.center_point_in_file +
                        ", вырезанной из файла " + First_rectangle_workpiece.file_name + ", произошла ошибка:";
                    log.Add(error);
                    log.AddRange(rectangle_log);
                    return;
                }

                // The coefficient is 2100 divided by the step height in ADC. For example, a height
                // of 700 gives 3.0 per ADC unit.
                double xxx2100_value_to_place_first_rectangle_in_assumed_sequence = 2100;
                double corresponding_coefficient_for_first_rectangle_if_single_rectangle_is_used =
                    xxx2100_value_to_place_first_rectangle_in_assumed_sequence / (double)first_rectangle.Flux_ADC_in_general_band_set;

                // With a single step, this coefficient is used unchanged. The two-step branch
                // below replaces it with an interpolated value.
                double coefficient_to_multiplicate_by_the_flux_in_n_modul_to_take_it_here = corresponding_coefficient_for_first_rectangle_if_single_rectangle_is_used;

                // Drawing problems are logged and flagged, but calibration still goes on.
                if (rectangle_growing == true)
                {
                    bool there_were_problems_222;
                    List<string> log222;
                    Rectangle_drowing(first_rectangle, way_to_pictures_directory, out there_were_problems_222, out log222);
                    if (there_were_problems_222 == true)
                    {
                        there_are_problems = true;
                        log.AddRange(log222);
                        log.Add("");
                    }
                }

                // The second step is looked up, cut and measured the same way as the first.
                if (!single_rectangle)
                {
                    for (int i = 0; i < rectangles.Count; i++)
                    {
                        if (rectangles[i].general_file_name == Second_rectangle_workpiece.file_name &&
                                     Math.Abs(rectangles[i].culmination_moment_number_in_full_record - Second_rectangle_workpiece.center_point_in_file) /
                                     this.sec_in_one_point < 5)
                        {
                            second_rectangle = rectangles[i];
                            break;
                        }
                    }

                    if (second_rectangle == null)
                    {
                        int left_area_boarder = Second_rectangle_workpiece.center_point_in_file - reserve;
                        int right_area_boarder = Second_rectangle_workpiece.center_point_in_file + reserve;

                        // ищем файл, где точно выресана ступенька, в списке переданных наблюдений.
                        Current_hour current_hour = null;
                        for (int i = 0; i < current_hours.Count; i++)
                        {
                            if (Second_rectangle_workpiece.way_to_file == current_hours[i].way)
                            {
                                current_hour = current_hours[i];
                                break;
                            }
                        }

                        if (current_hour == null)
                        {
                            current_hour = new Current_hour(Second_rectangle_workpiece.way_to_file);
                            current_hours.Add(current_hour);
                        }

                        if (current_hour.input_is_correct == false)
                        {
                            there_are_problems = true;
                            log.Add("При попытке считать данные наблюдений из файла " + Second_rectangle_workpiece.way_to_file + " произошла ошибка:");
                            foreach (string i in current_hour.Log_clone())
                            {
                                log.Add(i);
                            }
                            return;
                        }
                        // Here the file's non-fatal problems are copied into the log without
                        // setting there_are_problems.
                        if (current_hour.there_are_problems == true)
                        {
                            log.Add("При попытке считать данные наблюдений из файла " + Second_rectangle_workpiece.way_to_file + " возникли проблемы:");
                            foreach (string i in current_hour.Log_clone())
                            {
                                log.Add(i);
                            }
                        }

                        List<Scintillating_source> new_rectangles = current_hour.Rectangle_search(left_area_boarder, right_area_boarder,
                            band.modul_number, band.beam_number, band.band_number, out completed, out error);

                        if (completed == false)
                        {
                            there_are_problems = true;
                            log.Add("При попытке найти в фале " + current_hour.name + "ступеньку с центром в точке " +
                            Second_rectangle_workpiece.center_point_in_file + " произошла ошибка:");
                            log.Add(error);
                            return;
                        }

                        if (new_rectangles.Count == 0)
                        {
                            there_are_problems = true;
                            log.Add("При попытке найти в фале " + current_hour.name + "ступеньку с центром в точке " +
                                Second_rectangle_workpiece.center_point_in_file + " произошла неизвестная ошибка.");
                            return;
                        }
                        else if (new_rectangles.Count > 1)
                        {
                            there_are_problems = true;
                            log.Add("При попытке найти в фале " + current_hour.name + "ступеньку с центром в точке " +
                                Second_rectangle_workpiece.center_point_in_file + " произошла ошибка:");
                            log.Add("Вырезано больше одной ступеньки. Похоже, метод работает неправильно.");
                            return;
                        }

                        second_rectangle = new_rectangles[0];
                        rectangles.Add(second_rectangle);
                    }

                    // Both step heights must be valid before any interpolation is done.
                    second_rectangle.Count_rectangle_height_ADC(out completed, out rectangle_log);
                    if (completed == false)
                    {
                        there_are_problems = true;
                        error = "При попытке определить высоту в АЦП ступеньки с центром в точке " + Second_rectangle_workpiece.center_point_in_file +
                            ", вырезанной из файла " + Second_rectangle_workpiece.file_name + ", произошла ошибка:";
                        log.Add(error);
                        log.AddRange(rectangle_log);
                        return;
                    }

                    double xxx2100_value_to_place_second_rectangle_in_assumed_sequence = 2100;

                    // This is the coefficient 2100 divided by the height of the second step, the
                    // counterpart of the first one.
                    double corresponding_coefficient_for_first_rectangle_if_single_rectangle_is_used_222 =
                        xxx2100_value_to_place_second_rectangle_in_assumed_sequence / (double)second_rectangle.Flux_ADC_in_general_band_set;

                    // These times come from the cut steps' observation_datetime_msk values, not
                    // from the workpiece centers used for selection. The cast reads them as
                    // TimeSpan differences.
                    double distance_from_the_first_rectangle_to_the_second = ((TimeSpan)(second_rectangle.observation_datetime_msk -
                       first_rectangle.observation_datetime_msk)).TotalSeconds;

                    double distance_from_the_first_rectangle_to_source = ((TimeSpan)(observation_datetime_msk -
                        first_rectangle.observation_datetime_msk)).TotalSeconds;

                    // This is the source's position between the two steps as a fraction of the
                    // gap. It lies between 0 and 1 because the first step is before the source and
                    // the second at or after it.
                    double part_of_the_sequence_pace = distance_from_the_first_rectangle_to_source / distance_from_the_first_rectangle_to_the_second;

                    double div = corresponding_coefficient_for_first_rectangle_if_single_rectangle_is_used_222 - corresponding_coefficient_for_first_rectangle_if_single_rectangle_is_used;

                    // Linear interpolation in time. For example, coefficients of 3.0 and 3.5 with
                    // steps at 11:30 and 13:00 and a source at 12:00 give a fraction of 1800/5400
                    // = 1/3, so 3.0 + 0.5 × 1/3 ≈ 3.167.
                    coefficient_to_multiplicate_by_the_flux_in_n_modul_to_take_it_here = corresponding_coefficient_for_first_rectangle_if_single_rectangle_is_used + div *
                        part_of_the_sequence_pace;

                    if (rectangle_growing == true)
                    {
                        bool there_were_problems_222;
                        List<string> log222;
                        Rectangle_drowing(second_rectangle, way_to_pictures_directory, out there_were_problems_222, out log222);
                        if (there_were_problems_222 == true)
                        {
                            there_are_problems = true;
                            log.AddRange(log222);
                            log.Add("");
                        }
                    }
                }

                // The ADC flux for the band is computed only if it is missing. A value set by an
                // earlier call is reused with the new coefficient.
                if (this.flux_ADC_per_band[band_number] == null)
                {
                    // When the source's own general band set is exactly this band, its own flux
                    // and sigmas are used. Otherwise a separate one-band source is cut.
                    if (general_band_set.Count == 1 && general_band_set[0] == band)
                    {
                        // On failure, both the ADC and the Kelvin slots get -100, so neither is
                        // tried again for this band.
                        this.Count_flux_ADC_and_sigma(Source.General_or_add_band_set.general_band_set, out completed, out log);
                        if (completed == false)
                        {
                            there_are_problems = true;
                            log.Insert(0, "При попытке определить высоту источника в АЦП произошла ошибка:");
                            flux_ADC_per_band_is_failed(band_number);
                            flux_KELVIN_per_band_is_failed(band_number);
                            return;
                        }

                        // The general-band-set results are copied into this band's slot of the
                        // per-band arrays.
                        this.flux_ADC_per_band[band_number] = this.flux_ADC_in_general_band_set;
                        this.sigma_in_left_zero_ADC_per_band[band_number] = this.sigma_ADC_in_left_zero_in_general_band_set;
                        this.sigma_in_right_zero_ADC_per_band[band_number] = this.sigma_ADC_in_right_zero_in_general_band_set;
                        this.sigma_in_center_ADC_per_band[band_number] = this.sigma_ADC_in_culmination_point_in_general_band_set;
                    }
                    else
                    {
                        // A temporary source is cut from the same file at the same culmination
                        // point, with only this band, no Svertka_regime applied and the same
                        // median-filter setting.
                        System.IO.FileInfo file = new FileInfo(this.general_file_way);

                        List<BSA_parameters.BSA3_band> band_set = new List<BSA_parameters.BSA3_band>(1);
                        band_set.Add(band);

                        Scintillating_source one_band_source = new Scintillating_source(file, current_hours, this.culmination_moment_number_in_full_record,
                            band_set, null, Source.Svertka_regime.none, this.median_filter_was_applied);

                        // If the one-band cut fails, its own log is copied in and the band is
                        // marked failed in both ADC and Kelvin.
                        if (one_band_source.Source_is_cutted_from_general_band_set == false)
                        {
                            there_are_problems = true;
                            string[] log_222 = one_band_source.Log_clone;
                            log.Add("При попытке вырезать источник из полосы со следующими параметрами: ");
                            log.Add(band.inscription);
                            log.Add("произошла ошибка:");
                            foreach (string i in log_222)
                            {
                                log.Add(i);
                            }
                            flux_ADC_per_band_is_failed(band_number);
                            flux_KELVIN_per_band_is_failed(band_number);
                            return;
                        }

                        // The flux and sigmas are measured on the temporary source, then copied
                        // into this source's per-band arrays.
                        one_band_source.Count_flux_ADC_and_sigma(Source.General_or_add_band_set.general_band_set, out completed, out log);
                        if (completed == false)
                        {
                            there_are_problems = true;
                            log.Insert(0, "При попытке вычислить поток источника в АЦП в полосе со следующими параметрами: ");
                            log.Insert(1, band.inscription);
                            log.Insert(2, "произошла ошибка:");
                            flux_ADC_per_band_is_failed(band_number);
                            flux_KELVIN_per_band_is_failed(band_number);
                            return;
                        }

                        this.flux_ADC_per_band[band_number] = one_band_source.Flux_ADC_in_general_band_set;
                        this.sigma_in_left_zero_ADC_per_band[band_number] = one_band_source.Sigma_ADC_in_left_zero_in_general_band_set;
                        this.sigma_in_right_zero_ADC_per_band[band_number] = one_band_source.Sigma_ADC_in_right_zero_in_general_band_set;
                        this.sigma_in_center_ADC_per_band[band_number] = one_band_source.Sigma_ADC_in_culmination_point_in_general_band_set;
                    }
                }

                // The ADC flux and all three sigmas are scaled by the same coefficient. For
                // example, a flux of 120 ADC with coefficient 3.0 becomes 360 in the Kelvin array.
                this.flux_KELVIN_per_band[band_number] = this.flux_ADC_per_band[band_number] * coefficient_to_multiplicate_by_the_flux_in_n_modul_to_take_it_here;
                this.sigma_in_left_zero_KELVIN_per_band[band_number] = this.sigma_in_left_zero_ADC_per_band[band_number] * coefficient_to_multiplicate_by_the_flux_in_n_modul_to_take_it_here;
                this.sigma_in_right_zero_KELVIN_per_band[band_number] = this.sigma_in_right_zero_ADC_per_band[band_number] * coefficient_to_multiplicate_by_the_flux_in_n_modul_to_take_it_here;
                this.sigma_in_center_KELVIN_per_band[band_number] = this.sigma_in_center_ADC_per_band[band_number] * coefficient_to_multiplicate_by_the_flux_in_n_modul_to_take_it_here;
            }
        }
    }
}
