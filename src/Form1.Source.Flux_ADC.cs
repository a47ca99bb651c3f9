/*
 * Works out a source's ADC flux and noise sigmas from a cut signal in either the general or the
 * additional band set, and a simpler step height in the general band set. Each method reports
 * through out completed and out log, where log holds Russian messages for the user, and caches its
 * outcome in a nullable success flag. A later call then returns the cached outcome without
 * recomputing. The step method reads and writes the same general-set flux fields and flag as the
 * flux method, so whichever of the two runs first decides what the other returns. Three helpers
 * write -100 into per-band result arrays at one index.
 */
namespace bsaips
{
    using System; 
    using System.Collections.Generic;
    using System.Windows.Forms;
    using System.Threading; //для потоков
    using static System.Double;


    public partial class Form1 : Form 
    {
        public partial class Source
        {
            /// <summary>
            /// Flux is the mean signal in a window centred on the culmination point minus a zero
            /// level, which is the mean of two windows around the left and right zeros. Each of the
            /// three windows also yields a population standard deviation. The enum argument chooses
            /// which band set's signal and cutting indices are read and which fields receive the
            /// results.
            /// </summary>
            internal void Count_flux_ADC_and_sigma(General_or_add_band_set general_or_add_band_set,
                out bool completed, out List<string> log)
            {
                // Defaults are assigned first because out parameters must be set on every path,
                // including the cached-result paths that skip the computation.
                completed = true;
                log = new List<string>();
                // A null flag means no attempt has been made yet for this band set. A true or
                // false value means an earlier call already finished, and its result is reused as
                // is.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set 
                    && flux_ADC_in_general_band_set_is_sucessfully_counted != null)
                {
                    // On a cached success the log stays empty. On a cached failure only a short
                    // note is added, and the original messages are not repeated.
                    completed = flux_ADC_in_general_band_set_is_sucessfully_counted.Value;
                    if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей");
                }
                else if (general_or_add_band_set == General_or_add_band_set.add_band_set 
                    && flux_ADC_in_add_band_set_is_sucessfully_counted != null)
                {
                    completed = flux_ADC_in_add_band_set_is_sucessfully_counted.Value;
                    if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей");
                }
                else
                {
                    // Working values are kept in locals until all checks have run. The instance
                    // fields are written together near the end, so a range failure leaves the
                    // earlier stored values untouched.
                    var culmination_number = 0;
                    double[] initial_signal = null;
                    var left_zero_number = 0;
                    var right_zero_number = 0;
                    double flux_ADC;
                    double zero_level_value_in_source_max_ADC = 0;
                    double sigma_ADC_in_left_zero = 0;
                    double sigma_ADC_in_right_zero = 0;
                    double sigma_ADC_in_culmination_point = 0;
                    double average_signal_in_left_zero = 0;
                    double average_signal_in_right_zero = 0;
                    bool attention_flux_ADC_in_source_less_sigma_in_culmination_point = false;
                    completed = true;
                    log = new List<string>();
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        // This early return happens before the success flag is assigned at the
                        // end, so the flag stays null. A later call, after the source has been
                        // cut, will try again instead of reporting a cached failure.
                        if (!source_is_cutted_from_general_band_set)
                        {
                            log.Add("Источник не вырезан из основного луча");
                            completed = false;
                            // The messages from Log_clone are appended after this method's own
                            // message, so the caller also sees what was logged earlier about the
                            // cutting.
                            foreach (var s in Log_clone) log.Add(s);
                            return;
                        }

                        // The local names point at the chosen band set's array and indices from
                        // here on. The code below is the same for both band sets.
                        initial_signal = initial_signal_in_general_band_set;
                        culmination_number = culmination_number_in_cutting_record;
                        left_zero_number = left_zero_number_in_cutting_record;
                        right_zero_number = right_zero_number_in_cutting_record;
                    }
                    else
                    {
                        if (!source_is_cutted_from_add_band_set)
                        {
                            log.Add("Источник не вырезан из дополнительного луча");
                            completed = false;
                            foreach (var s in Log_clone) log.Add(s);
                            return;
                        }

                        initial_signal = initial_signal_in_add_band_set;
                        culmination_number = culmination_number_in_cutting_record_in_add_band_set;
                        left_zero_number = left_zero_number_in_cutting_record_in_add_band_set;
                        right_zero_number = right_zero_number_in_cutting_record_in_add_band_set;
                    }

                    // The zero windows are half the length of the culmination window, rounded down
                    // to an even count. For example, a reserve of 10 s at 0.3 s per point gives 5
                    // / 0.3 = 16.67, which truncates to 16 and stays 16 after /2*2. At 0.1 s per
                    // point it gives 50.
                    int zero_reserve = (int) (Source.lenght_reserve_for_final_cutting_sec / 2 / sec_in_one_point) / 2 * 2; // четное: циклы ниже складывают ровно столько точек
                    // The even count matters because each window runs from center - n/2 up to, but
                    // not including, center + n/2, which holds exactly n points. For example, a
                    // reserve of 10 s at 0.3 s per point gives 33.3, which becomes 33 and then 32.
                    // The window then spans c-16 to c+15.
                    int whole_source_lenght = (int) (Source.lenght_reserve_for_final_cutting_sec / sec_in_one_point) / 2 * 2; // четное: циклы ниже складывают ровно столько точек
                    // The upper bound is exclusive, so center + n/2 equal to Length is still
                    // allowed. These range checks stop the loops below from indexing outside the
                    // array.
                    if (culmination_number - whole_source_lenght / 2 < 0)
                    {
                        completed = false;
                        log.Add("Поток в точке кульминации не может быть вычислен усреднением по " + 
                                whole_source_lenght +
                                " точек, так как в качестве точки кульминации передана " + culmination_number + 
                                "-тая точка сигнала");
                        log.Add("Вероятно, источник вырезан неправильно");
                        log.Add("");
                    }
                    else if (culmination_number + whole_source_lenght / 2 > initial_signal.Length)
                    {
                        completed = false;
                        log.Add("Поток в точке кульминации не может быть вычислен усреднением по " + 
                                whole_source_lenght + " точек, так как в качестве точки кульминации передана " + 
                                culmination_number + "-тая точка массива из " + initial_signal.Length + " точек");
                        log.Add("Вероятно, источник вырезан неправильно");
                        log.Add("");
                    }
                    else
                    {
                        double average_signal_in_source_max = 0;
                        // The first pass sums the window to get its mean. The second pass needs
                        // that mean, so the two loops cannot be merged as written.
                        for (int i = culmination_number - whole_source_lenght / 2;
                            i < culmination_number + whole_source_lenght / 2;
                            i++)
                        {
                            average_signal_in_source_max += initial_signal[i];
                        }

                        average_signal_in_source_max /= whole_source_lenght;

                        double v = 0;
                        for (int i = culmination_number - whole_source_lenght / 2;
                            i < culmination_number + whole_source_lenght / 2;
                            i++)
                        {
                            // Squared deviations are divided by n rather than n - 1, so this is
                            // the population standard deviation of the window.
                            v += Math.Pow(initial_signal[i] - average_signal_in_source_max, 2);
                        }

                        sigma_ADC_in_culmination_point = Math.Sqrt(v / whole_source_lenght);
                        // v is reset after each use because the same accumulator is reused for the
                        // variances of both zero windows.
                        v = 0;
                        
                        // Each zero window is checked only after the previous one succeeded. A
                        // failure at the left zero therefore skips the right zero and the flux
                        // check, and the log holds just one range message.
                        if (left_zero_number - zero_reserve / 2 < 0)
                        {
                            completed = false;
                            log.Add("Значение сигнала в левом нуле источника не может быть вычислено усреднением по " +
                                    zero_reserve +
                                    " точек, так как в качестве левого нуля передана " + left_zero_number + 
                                    "-тая точка сигнала");
                            log.Add("Источник должен вырезаться с небольшим запасом слева от левого нуля");
                            log.Add("Вероятно, источник вырезан неправильно");
                            log.Add("");
                        }
                        else if (left_zero_number + zero_reserve / 2 > initial_signal.Length)
                        {
                            completed = false;
                            log.Add("Значение сигнала в левом нуле источника не может быть вычислено усреднением по " +
                                    zero_reserve + " точек, так как в качестве левого нуля передана " + 
                                    left_zero_number + "-тая точка массива из " + initial_signal.Length + 
                                    " точек");
                            log.Add("Вероятно, источник вырезан неправильно, либо задан слишком большой интервал усреднения");
                            log.Add("");
                        }
                        else
                        {
                            // This local shadows the field of the same name. The field is written
                            // only at the end, and only for the general band set.
                            average_signal_in_left_zero = 0;
                            for (int i = left_zero_number - zero_reserve / 2;
                                i < left_zero_number + zero_reserve / 2;
                                i++)
                            {
                                average_signal_in_left_zero += initial_signal[i];
                            }

                            average_signal_in_left_zero /= zero_reserve;

                            v = 0;
                            for (int i = left_zero_number - zero_reserve / 2;
                                i < left_zero_number + zero_reserve / 2;
                                i++)
                            {
                                v += Math.Pow(initial_signal[i] - average_signal_in_left_zero, 2);
                            }

                            // The left-zero sigma measures the background noise level. Later it is
                            // compared with the flux to decide whether the source stands out from
                            // the noise.
                            sigma_ADC_in_left_zero = Math.Sqrt(v / zero_reserve);
                            v = 0;
                            
                            // The right-zero bounds are checked the same way as the left-zero
                            // bounds, using the same zero_reserve window length.
                            if (right_zero_number - zero_reserve / 2 < 0)
                            {
                                completed = false;
                                log.Add("Значение сигнала в правом нуле источника не может быть вычислено усреднением по "
                                        + zero_reserve + 
                                        " точек, так как в качестве правого нуля передана "
                                        + right_zero_number + "-тая точка сигнала");
                                log.Add("Вероятно, источник вырезан неправильно, либо задан слишком большой интервал усреднения");
                                log.Add("");
                            }
                            else if (right_zero_number + zero_reserve / 2 > initial_signal.Length)
                            {
                                completed = false;
                                log.Add("Значение сигнала в правом нуле источника не может быть вычислено усреднением по " 
                                        + zero_reserve + " точек, так как в качестве правого нуля передана "
                                        + right_zero_number + "-тая точка массива из " + 
                                        initial_signal.Length + " точек");
                                log.Add("Источник должен вырезаться с небольшим запасом справа от правого нуля");
                                log.Add("Вероятно, источник вырезан неправильно");
                                log.Add("");
                            }
                            else
                            {
                                average_signal_in_right_zero = 0;
                                for (int i = right_zero_number - zero_reserve / 2;
                                    i < right_zero_number + zero_reserve / 2;
                                    i++)
                                {
                                    average_signal_in_right_zero += initial_signal[i];
                                }

                                average_signal_in_right_zero /= zero_reserve;

                                v = 0;
                                for (int i = right_zero_number - zero_reserve / 2;
                                    i < right_zero_number + zero_reserve / 2;
                                    i++)
                                {
                                    v += Math.Pow(initial_signal[i] - average_signal_in_right_zero, 2);
                                }

                                sigma_ADC_in_right_zero = Math.Sqrt(v / zero_reserve);
                                // The zero level under the peak is taken as the midpoint of the
                                // two zero means. For example, a left mean of 100 and a right mean
                                // of 120 give a level of 110, and a culmination mean of 150 then
                                // gives a flux of 40.
                                zero_level_value_in_source_max_ADC =
                                    (average_signal_in_left_zero + average_signal_in_right_zero) / 2;
                                flux_ADC = average_signal_in_source_max - zero_level_value_in_source_max_ADC;
                                // None of the checks below return early, so every failed condition
                                // adds its own message. The results are still stored in the fields
                                // even when completed has become false.
                                if (flux_ADC <= 0)
                                {
                                    completed = false;
                                    log.Add("Поток источника в АЦП принял значение " +
                                            flux_ADC.ToString("f1"));
                                    log.Add("Вероятно, источник вырезан неправильно, либо запись искажена, " +
                                            "в результате чего нули и макимум источника находятся не там, где ожидалось");
                                    log.Add("");
                                }

                                // The flux must exceed the noise sigma at each zero. If a zero
                                // sigma is 45 and the flux is 40, this check fails and the run is
                                // recorded as unsuccessful.
                                if(flux_ADC <= sigma_ADC_in_left_zero)
                                {
                                    completed = false;
                                    log.Add("Поток источника в АЦП, равный " + flux_ADC.ToString("f1") +
                                            ", не превосходит сигмы шумов в левом нуле, равной " +
                                            sigma_ADC_in_left_zero.ToString("f1"));
                                    log.Add("Либо на левый нуль попала мощная помеха, либо на месте источника шумовая дорожка. В том и другом случае высота источника не может быть посчитана правильно");
                                    log.Add("");
                                }
                                
                                if(flux_ADC <= sigma_ADC_in_right_zero)
                                {
                                    completed = false;
                                    log.Add("Поток источника в АЦП, равный " + flux_ADC.ToString("f1") +
                                            ", не превосходит сигмы шумов в правом нуле, равной " +
                                            sigma_ADC_in_right_zero.ToString("f1"));
                                    log.Add("Либо на правый нуль попала мощная помеха, либо на месте источника шумовая дорожка. В том и другом случае высота источника не может быть посчитана правильно");
                                    log.Add("");
                                }
                                
                                // Unlike the zero checks, this one does not clear completed. It
                                // only raises an attention flag, because the culmination sigma
                                // also contains the source signal itself.
                                if (flux_ADC <= sigma_ADC_in_culmination_point)
                                {
                                    attention_flux_ADC_in_source_less_sigma_in_culmination_point = true;
                                    log.Add("Поток источника в АЦП, равный " + flux_ADC.ToString("f1") +
                                            ", не превосходит сигмы шумов (и, возможно, мерцаний) в точке кульминации, равной " +
                                            sigma_ADC_in_culmination_point.ToString("f1"));
                                    log.Add("Точность в определени любых параметров источника вызывает сомнения");
                                    log.Add("");
                                }

                                // The values are copied into the fields of the chosen band set.
                                // Only this point and the flag assignment below change object
                                // state.
                                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                                {
                                    flux_ADC_in_general_band_set = flux_ADC;
                                    zero_level_value_in_source_max_ADC_in_general_band_set =
                                        zero_level_value_in_source_max_ADC;
                                    sigma_ADC_in_culmination_point_in_general_band_set =
                                        sigma_ADC_in_culmination_point;
                                    sigma_ADC_in_left_zero_in_general_band_set = sigma_ADC_in_left_zero;
                                    sigma_ADC_in_right_zero_in_general_band_set = sigma_ADC_in_right_zero;
                                    // The two zero averages have one field each, shared by both
                                    // band sets. They are updated only for the general band set,
                                    // so the add-set branch leaves them unchanged.
                                    this.average_signal_in_left_zero = average_signal_in_left_zero;
                                    this.average_signal_in_right_zero = average_signal_in_right_zero;
                                    attention_flux_ADC_in_general_band_set_less_sigma_in_culmination_point =
                                        attention_flux_ADC_in_source_less_sigma_in_culmination_point;
                                }
                                else
                                {
                                    flux_ADC_in_add_band_set = flux_ADC;
                                    zero_level_value_in_source_max_ADC_in_add_band_set =
                                        zero_level_value_in_source_max_ADC;
                                    sigma_ADC_in_culmination_point_in_add_band_set = sigma_ADC_in_culmination_point;
                                    sigma_ADC_in_left_zero_in_add_band_set = sigma_ADC_in_left_zero;
                                    sigma_ADC_in_right_zero_in_add_band_set = sigma_ADC_in_right_zero;
                                    attention_flux_ADC_in_add_band_set_less_sigma_in_culmination_point =
                                        attention_flux_ADC_in_source_less_sigma_in_culmination_point;
                                }
                            }
                        }
                    }

                    // The flag is set whenever the computation got past the not-cut checks,
                    // whether it succeeded or failed. A range failure is therefore cached too, and
                    // later calls return false at once.
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                        flux_ADC_in_general_band_set_is_sucessfully_counted = completed;
                    else flux_ADC_in_add_band_set_is_sucessfully_counted = completed;
                }
            }

            /// <summary>
            /// Estimates the height of a step in the general band set as the centre mean minus the
            /// zero level, using one 1.5 s window for the centre and both zeros. It computes no
            /// sigmas. It reuses the general-set flux field and success flag, so the result is also
            /// what Count_flux_ADC_and_sigma returns later for the general band set.
            /// </summary>
            internal void Count_rectangle_height_ADC(
                out bool completed, out List<string> log)
            {
                completed = true;
                log = new List<string>();
                // The not-cut check comes before the cache check here, which is the reverse of the
                // order in the flux method. The Log_clone messages are appended, and the success
                // flag is left null so that a later call can retry.
                if (!source_is_cutted_from_general_band_set)
                {
                    log.Add("Ступенька не сформирована");
                    completed = false;
                    foreach (var s in Log_clone) log.Add(s);
                }
                else if (flux_ADC_in_general_band_set_is_sucessfully_counted != null)
                {
                    completed = flux_ADC_in_general_band_set_is_sucessfully_counted.Value;
                    if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
                }
                else
                {
                    // For example, at 0.04 s per point 1.5 / 0.04 = 37.5, which truncates to 37
                    // and becomes 36 after /2*2. Each window then spans from c-18 to c+17.
                    int whole_rectangle_lenght = (int) (1.5 /*секунды*/ / sec_in_one_point) / 2 * 2; // четное: циклы ниже складывают ровно столько точек
                    // The same window length is used for all three regions. Each zero therefore
                    // needs at least half a window of points between it and the array ends.
                    if (culmination_number_in_cutting_record - whole_rectangle_lenght / 2 < 0)
                    {
                        completed = false;
                        log.Add("Сигнал в центре ступеньки не может быть усреднен по " + whole_rectangle_lenght + 
                                " точек, так как в качестве точки кульминации передана " + culmination_number_in_cutting_record + 
                                "-тая точка сигнала");
                        log.Add("Вероятно, ступенька вырезана неправильно");
                        log.Add("");
                    }
                    else if (culmination_number_in_cutting_record + whole_rectangle_lenght / 2 > initial_signal_in_general_band_set.Length)
                    {
                        completed = false;
                        log.Add("Сигнал в центре ступеньки не может быть усреднен по " + whole_rectangle_lenght
                                + " точек, так как в качестве точки кульминации передана " + culmination_number_in_cutting_record 
                                + "-тая точка массива из " + initial_signal_in_general_band_set.Length + " точек");
                        log.Add("Вероятно, ступенька вырезана неправильно");
                        log.Add("");
                    }
                    else
                    {
                        // The centre mean is computed before the zero checks, but it stays local.
                        // A later range failure therefore leaves no step value stored.
                        double average_signal_in_rectangle_max = 0;
                        for (int i = culmination_number_in_cutting_record - whole_rectangle_lenght / 2; i < culmination_number_in_cutting_record + whole_rectangle_lenght / 2; i++)
                        {
                            average_signal_in_rectangle_max += initial_signal_in_general_band_set[i];
                        }

                        average_signal_in_rectangle_max /= whole_rectangle_lenght;

                        if (left_zero_number_in_cutting_record - whole_rectangle_lenght / 2 < 0)
                        {
                            completed = false;
                            log.Add("Сигнал в левом нуле ступеньки не может быть усреднен по " + whole_rectangle_lenght
                                    + " точек, так как в качестве левого нуля передана " + left_zero_number_in_cutting_record
                                    + "-тая точка сигнала");
                            log.Add("Ступенька должна вырезаться с небольшим запасом слева от левого нуля");
                            log.Add("Вероятно, ступенька вырезана неправильно");
                            log.Add("");
                        }
                        else if (left_zero_number_in_cutting_record + whole_rectangle_lenght / 2 > initial_signal_in_general_band_set.Length)
                        {
                            completed = false;
                            log.Add("Сигнал в левом нуле ступеньки не может быть усреднен по " + whole_rectangle_lenght
                                    + " точек, так как в качестве левого нуля передана " + left_zero_number_in_cutting_record
                                    + "-тая точка массива из "
                                    + initial_signal_in_general_band_set.Length + " точек");
                            log.Add("Вероятно, ступенька вырезана неправильно");
                            log.Add("");
                        }
                        else
                        {
                            // No local shadows this name here, so the left-zero mean goes straight
                            // into the instance field. It stays there even if the right-zero check
                            // fails afterwards.
                            average_signal_in_left_zero = 0;
                            for (int i = left_zero_number_in_cutting_record - whole_rectangle_lenght / 2; i < left_zero_number_in_cutting_record + whole_rectangle_lenght / 2; i++)
                            {
                                average_signal_in_left_zero += initial_signal_in_general_band_set[i];
                            }

                            average_signal_in_left_zero /= whole_rectangle_lenght;

                            if (right_zero_number_in_cutting_record - whole_rectangle_lenght / 2 < 0)
                            {
                                completed = false;
                                log.Add("Сигнал в правом нуле ступеньки не может быть усреднен по " + whole_rectangle_lenght 
                                        + " точек, так как в качестве правого нуля передана " + right_zero_number_in_cutting_record +
                                        "-тая точка сигнала");
                                log.Add("Вероятно, ступенька вырезана неправильно");
                                log.Add("");
                            }
                            else if (right_zero_number_in_cutting_record + whole_rectangle_lenght / 2 > initial_signal_in_general_band_set.Length)
                            {
                                completed = false;
                                log.Add("Значение сигнала в правом нуле источника не может быть вычислено усреднением по " 
                                        + whole_rectangle_lenght + " точек, так как в качестве правого нуля передана "
                                        + right_zero_number_in_cutting_record 
                                        + "-тая точка массива из " + initial_signal_in_general_band_set.Length + " точек");
                                log.Add("Источник должен вырезаться с небольшим запасом справа от правого нуля");
                                log.Add("Вероятно, источник вырезан неправильно");
                                log.Add("");
                            }
                            else
                            {
                                // The right-zero mean is also written straight to the shared
                                // field, replacing any value stored earlier by the flux method.
                                average_signal_in_right_zero = 0;
                                for (int i = right_zero_number_in_cutting_record - whole_rectangle_lenght / 2; i < right_zero_number_in_cutting_record + whole_rectangle_lenght / 2; i++)
                                {
                                    average_signal_in_right_zero += initial_signal_in_general_band_set[i];
                                }

                                average_signal_in_right_zero /= whole_rectangle_lenght;

                                // The zero level and the height are written straight into the
                                // general-set fields. A height of zero or less is therefore stored
                                // even though completed becomes false.
                                zero_level_value_in_source_max_ADC_in_general_band_set =
                                    (average_signal_in_left_zero + average_signal_in_right_zero) / 2;
                                flux_ADC_in_general_band_set = average_signal_in_rectangle_max - zero_level_value_in_source_max_ADC_in_general_band_set;
                                if (flux_ADC_in_general_band_set <= 0)
                                {
                                    completed = false;
                                    // The value is concatenated without a format string, so it
                                    // appears in the log at full precision, unlike the f1
                                    // formatting used in the flux method.
                                    log.Add("Высота ступеньки в АЦП приняла значение " + flux_ADC_in_general_band_set);
                                    log.Add("Вероятно, ступенька вырезана неправильно");
                                    log.Add("");
                                }
                            }
                        }
                    }

                    // Both success and failure are cached in the flag that is shared with the
                    // general band set of Count_flux_ADC_and_sigma.
                    flux_ADC_in_general_band_set_is_sucessfully_counted = completed;
                }
            }
            
            /// <summary>
            /// Writes -100 into the flux array and the three sigma arrays for one band index. The
            /// index must be valid for all four arrays, otherwise an IndexOutOfRangeException is
            /// thrown.
            /// </summary>
            private void flux_ADC_per_band_is_failed(int index)
            {
                flux_ADC_per_band[index] = -100;
                sigma_in_left_zero_ADC_per_band[index] = -100;
                sigma_in_right_zero_ADC_per_band[index] = -100;
                sigma_in_center_ADC_per_band[index] = -100;
            }

            /// <summary>
            /// Writes -100 into the four KELVIN per-band arrays at the given index, the same way
            /// the ADC helper does for its arrays.
            /// </summary>
            private void flux_KELVIN_per_band_is_failed(int index)
            {
                flux_KELVIN_per_band[index] = -100;
                sigma_in_left_zero_KELVIN_per_band[index] = -100;
                sigma_in_right_zero_KELVIN_per_band[index] = -100;
                sigma_in_center_KELVIN_per_band[index] = -100;
            }

            /// <summary>
            /// Writes -100 into the four JAN per-band arrays at the given index. It has the same
            /// index requirement as the other two helpers.
            /// </summary>
            private void flux_JAN_per_band_is_failed(int index)
            {
                flux_JAN_per_band[index] = -100;
                sigma_in_left_zero_JAN_per_band[index] = -100;
                sigma_in_right_zero_JAN_per_band[index] = -100;
                sigma_in_center_JAN_per_band[index] = -100;
            }
        }
    }
}
