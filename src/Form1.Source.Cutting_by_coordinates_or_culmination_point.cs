/*
 * Cuts a radio source out of a single beam of one observation day and labels the band sets it came
 * from. The first constructor starts from catalogue coordinates. It checks them, precesses them to
 * 1950 for the B1950 name, predicts the culmination point and picks the nearest beam. The second
 * constructor starts from a given culmination point and beam and derives coordinates from them.
 * Both constructors can refine the culmination point by convolving a preliminary fragment, then
 * make the final cut, shift it to a non-negative baseline and mark the source edges. Everything is
 * written into shared Source fields, and problems go to log and the problem and success flags.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace bsaips
{
    public partial class Form1 : Form
    {
        public partial class Source
        {
            //бывшая в Form1.cs функция Band_set_inscription_BSA3. По сути, заполняет строки про бэнды, которые появляются в правом нижнем углу формы
            private void Band_set_inscription_BSA3(General_or_add_band_set general_or_add_band_set)
            {
                // Accumulates the whole inscription, for example "2-th registrator, 1-th modul,
                // 4-th beam, bands: 17".
                string str = "";
                // Only the short_data and RK16 date types build an inscription; for any other type
                // the stored inscription is left untouched.
                if (!((date_type == BSA_parameters.Date_type.short_data) || (date_type == BSA_parameters.Date_type.RK16))) return;

                // A working copy of whichever band set was requested, so the grouping below never
                // changes the field itself.
                List<BSA_parameters.BSA3_band> all_bands = new List<BSA_parameters.BSA3_band>();
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    all_bands.AddRange(general_band_set);
                else
                    all_bands.AddRange(add_band_set);

                List<List<BSA_parameters.BSA3_band>> groups = new List<List<BSA_parameters.BSA3_band>>();
                groups.Add(new List<BSA_parameters.BSA3_band>());
                // The set must hold at least one band, because indexing element 0 of an empty list
                // throws ArgumentOutOfRangeException.
                groups[0].Add(all_bands[0]);

                BSA_parameters.BSA3_band temp_band;
                // Groups bands that share registrator, modul and beam; the first band of a group
                // is its key, and bands keep their original order within a group. Each band is
                // checked against every existing group, so the cost grows with bands times groups.
                for (int a = 1; a < all_bands.Count; a++)
                {
                    temp_band = all_bands[a];
                    bool found = false;
                    for (int g = 0; g < groups.Count; g++)
                    {
                        if (temp_band.registrator_number == groups[g][0].registrator_number && temp_band.modul_number == groups[g][0].modul_number && temp_band.beam_number == groups[g][0].beam_number)
                        {
                            found = true;
                            groups[g].Add(temp_band);
                            break;
                        } // if - blok
                    }
                    // A band that matched a group has already been added, so only an unmatched
                    // band opens a new group.
                    if (found) continue;
                    else
                    {
                        groups.Add(new List<BSA_parameters.BSA3_band>());
                        groups[groups.Count - 1].Add(temp_band);
                    }
                }

                // Parallel arrays: group indices, and the index field of each group's first band,
                // which is used as the sort key.
                int[] group_numbers_i = new int[groups.Count];
                int[] group_first_indexes_elements_i = new int[groups.Count];
                for (int g = 0; g < groups.Count; g++)
                {
                    group_numbers_i[g] = g;
                    group_first_indexes_elements_i[g] = groups[g][0].index;
                }


                // Array.Sort(keys, items) reorders group_numbers_i in step with the keys, so
                // groups print in order of their first band's index; first indexes 7, 2, 5 give
                // group order 1, 2, 0.
                Array.Sort(group_first_indexes_elements_i, group_numbers_i);

                // Starting at 0 means the first group always prints its registrator, modul and
                // beam unless a number is 0. Later groups print only the numbers that changed from
                // the group before.
                int tmp_reg_number = 0;
                int tmp_mod_number = 0;
                int tmp_beam_number = 0;

                for (int g = 0; g < group_numbers_i.Length; g++)
                {
                    if (groups[group_numbers_i[g]][0].registrator_number != tmp_reg_number)
                    {
                        tmp_reg_number = groups[group_numbers_i[g]][0].registrator_number;
                        str += tmp_reg_number + "-th registrator, ";
                    }
                    if (groups[group_numbers_i[g]][0].modul_number != tmp_mod_number)
                    {
                        tmp_mod_number = groups[group_numbers_i[g]][0].modul_number;
                        str += tmp_mod_number + "-th modul, ";
                    }
                    if (groups[group_numbers_i[g]][0].beam_number != tmp_beam_number)
                    {
                        tmp_beam_number = groups[group_numbers_i[g]][0].beam_number;
                        str += tmp_beam_number + "-th beam, ";
                    }
                    str += "bands: ";
                    // Collects the band_number of every band in the current group, in group order.
                    int[] band_numbers_v = new int[groups[group_numbers_i[g]].Count];
                    for (int j = 0; j < band_numbers_v.Length; j++) band_numbers_v[j] = groups[group_numbers_i[g]][j].band_number;



                    if (band_numbers_v.Length == 1)
                    {
                        // A lone band numbered band_quantity_in_one_beam + 1 is printed as the
                        // word "all" instead of its number.
                        if (band_numbers_v[0] == BSA_parameters.band_quantity_in_one_beam + 1)
                            // 33-й бэнд - это все бэнды, для которых нету кода
                        {
                            str += "all ";
                        }
                        else
                            str += band_numbers_v[0];

                    }
                    else
                        str += Servis.Diapason_print(band_numbers_v) + " ";
                }

                // The finished string goes to the inscription field that matches the band set that
                // was processed.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    general_band_set_inscription = str;
                else
                    add_band_set_inscription = str;

                //Логика в том, что  str выдает информацию вида "2-th registrator, 1-th modul, 4-th beam, bands: 17" , например.
            }


            /// <summary>
            /// Builds a source from catalogue coordinates a_sec (seconds of time) and d_sec (arc
            /// seconds) given for coordinate_year. Any failed check logs a message and returns
            /// early, leaving the rest of the fields at their defaults.
            /// </summary>
            internal Source(Current_day current_day, double a_sec, double d_sec, int coordinate_year, Svertka_regime svertka_regime, bool median_filter_1_5_s_is_need)
            {
                // Marks the coordinates as catalogue input; the second constructor marks them as
                // from_observation.
                coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_catalogue;

                // Records whether convolution was requested, which is later read through
                // svertka_was_applied.
                svertka_was_applied = true;
                if (svertka_regime == Svertka_regime.none)
                    svertka_was_applied = false;

                median_filter_was_applied = median_filter_1_5_s_is_need;

                // Without a day there is nothing to cut, so only the general set flag is cleared
                // before returning.
                if (current_day == null)
                {
                    source_is_cutted_from_general_band_set = false;

                    log.Add("Перед вырезанием источника нужно считать из файла день наблюдений");
                    return;
                }

                if (!current_day.Day_is_successfully_read)
                {

                    source_is_cutted_from_general_band_set = false;

                    log.Add("Соответствующий день наблюдений не прочитан из файла");
                    return;
                }


                // Only the calendar date is kept, so the time of day is midnight.
                general_file_name = current_day.file_name;
                observation_datetime_msk = new DateTime(current_day.Year, current_day.Month, current_day.Day);


                // Fixed RK16 sampling of 0.1 s per point; every point count below is derived from
                // it.
                sec_in_one_point = 0.1;
                date_type = BSA_parameters.Date_type.RK16;


                d_from_catalogues_sec = d_sec;
                a_from_catalogues_sec = a_sec;


                // 324000 arc seconds is 90°, so any larger magnitude is rejected and both band
                // sets are flagged.
                if (Math.Abs(d_from_catalogues_sec) > 324000) // склонение не может превышать по модулю 90 градусов
                {
                    source_is_cutted_from_general_band_set = false;
                    source_is_cutted_from_add_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    there_are_problems_in_add_band_set = true;

                    log.Add("Попытка присвоить источнику склонение, равное " + (d_from_catalogues_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() + " градусов. Склонение не может превышать по модулю 90 градусов");
                    return;
                }
                // Right ascension in seconds of time must lie between 0 and 86400, which is 24 h,
                // inclusive.
                if ((a_from_catalogues_sec > 86400) || (a_from_catalogues_sec < 0)) // прямое вохождение должно расти то нуля до 24 ч.
                {
                    source_is_cutted_from_general_band_set = false;
                    source_is_cutted_from_add_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    there_are_problems_in_add_band_set = true;


                    log.Add("Попытка присвоить источнику прямое восхождение, равное " + (a_from_catalogues_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() + " часов. Прямое восхождение должно быть больше нуля и меньше 24 ч.");
                    return;
                }


                // A non-positive year is only flagged and logged; processing still goes on and
                // passes this year to Precess and the culmination calculation.
                if (!(coordinate_year > 0))
                {
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("Год, на который приведены координаты, не может иметь значение ' " + coordinate_year + " '");
                }

                // Defaults used for the name when the coordinates are already for 1950 and no
                // precession is needed.
                double a_input_initial_epoch = a_from_catalogues_sec;
                double d_input_initial_epoch = d_from_catalogues_sec;
                bool success;
                string note;
                if (coordinate_year != 1950)
                {
                    // If Precess fails, the error is logged and the name is still built from
                    // whatever values Precess wrote to its out parameters.
                    Astrometry.Precess(a_from_catalogues_sec, d_from_catalogues_sec, coordinate_year, 1950, out a_input_initial_epoch, out d_input_initial_epoch, out success, out note);
                    if (!success)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("Попытка рассчитать координаты источника на 1950 г. не удалась по следующей причине:"); log.Add(note);
                    }
                }



                double hour_from_obs_epoch, min_from_obs_epoch;
                double sec_from_obs_epoch;
                // The first two parts of the reduced right ascension give HHMM. For example, parts
                // 12 and 34 give "B1234".
                Astrometry.Coordinate_reduction(a_input_initial_epoch, out hour_from_obs_epoch, out min_from_obs_epoch, out sec_from_obs_epoch);
                name_B1950 = "B" + ((int)hour_from_obs_epoch).ToString("d2") + ((int)min_from_obs_epoch).ToString("d2");
                string sign = "+";

                // The small negative tolerance keeps values within 1e-8 of zero positive. The
                // absolute value is taken so the reduction below works on a non-negative number.
                if (d_input_initial_epoch < -1e-8) { sign = "-"; d_input_initial_epoch = Math.Abs(d_input_initial_epoch); }

                Astrometry.Coordinate_reduction(d_input_initial_epoch, out hour_from_obs_epoch, out min_from_obs_epoch, out sec_from_obs_epoch);

                // Appends the sign, two-digit degrees and one digit of tenths of a degree from
                // minutes / 6. For example, 5° 47' gives 47 / 6 = 7.83, truncated to 7, so a
                // negative declination yields "-057".
                name_B1950 += sign + ((int)hour_from_obs_epoch).ToString("d2") + ((int)(min_from_obs_epoch / 6.0)).ToString("d1");


                double culmination_moment_sec, a_current_year_sec;
                // Predicts the culmination point index in the day's record from the catalogue
                // coordinates carried to the observation year. It also sets
                // delta_current_year_sec, which drives the beam choice and the length of the
                // source.
                Astrometry.Apparent_culmination_moment_from_coordinates(sec_in_one_point, a_from_catalogues_sec, coordinate_year, current_day.Year, d_from_catalogues_sec, current_day.Begin_in_star_time_sec, out culmination_moment_number_from_a, out culmination_moment_sec, out a_current_year_sec, out delta_current_year_sec);
                double general_beam_offset_sec, additional_beam_offset_sec;
                // Picks the general and additional beams nearest to the current-year declination.
                // Without a beam nothing can be cut, so a failure aborts processing for both band
                // sets.
                BSA_parameters.Nearest_beam_BSA2(delta_current_year_sec, out general_beam_number_BSA2, out additional_beam_number_BSA2, out general_beam_offset_sec, out additional_beam_offset_sec, out success, out note);
                if (!success)
                {
                    source_is_cutted_from_general_band_set = false;
                    source_is_cutted_from_add_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    there_are_problems_in_add_band_set = true;

                    log.Add("При попытке определить луч, из которого должен быть вырезан источник, произошла ошибка:");
                    log.Add(note);
                    return;
                }

                // 648000 arc seconds equal π radians.
                double d_rad = delta_current_year_sec * Math.PI / 648000;//склонение в радианах

                // The transit length in points grows as 1 / cos(declination). For a coefficient of
                // 60 s at a declination of 60°, this gives 60 / (0.1 × 0.5) = 1200 points.
                purely_source_lenght_point = (int)Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(d_rad)));
                int extra_length = 0;//дополнительная длина

                // Adds 0.75 of the source length on each side, so the preliminary cut is 2.5 times
                // the source length. With 1200 points, extra_length is 900 and
                // lenght_for_operation is 3000.
                extra_length = (int)Math.Round(1.5 * purely_source_lenght_point / 2);
                int lenght_for_operation = purely_source_lenght_point + 2 * extra_length;


                // обработка данных!!!

                double[] beam_copy = null;
                int offset_from_start_of_cut_in_full_record = 0;
                double[] differential_copy = null;
                double[] svertka_input = null;

                bool isSuccess = true;


                // The median window spans 1.5 s, which is 15 points. Any even width is bumped to
                // the next odd number so the window has a center point.
                int filter_width_point = (int)(1.5 / sec_in_one_point);
                int rem;
                Math.DivRem(filter_width_point, 2, out rem);
                if (rem == 0)
                    filter_width_point++;
                int trend_order = 1;

                int svertka_result = 0;
                // The final cut is the source length plus 120 s of margin, which is 1200 more
                // points; for example, 1200 + 1200 = 2400.
                int lenght_for_final_cut = purely_source_lenght_point + (int)Math.Round(120 / sec_in_one_point);
                double minimum = 0;
                bool final_cut_is_on_the_edge;

                int lenght_for_svertka_diap;

                double shift_for_svertka_sec;

                // With convolution, the predicted culmination point is replaced by the position of
                // the convolution peak, found in a preliminary fragment around the prediction.
                if (svertka_regime != Svertka_regime.none)
                {
                    // Copies lenght_for_operation points centred on the predicted point. The
                    // offset tells where this fragment starts in the full record and is needed to
                    // map the peak back.
                    current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(general_beam_number_BSA2, culmination_moment_number_from_a, lenght_for_operation, out beam_copy, out source_is_cutted_from_general_band_set, out source_is_on_the_edge_in_general_band_set, out note, out offset_from_start_of_cut_in_full_record);
                    if (!source_is_cutted_from_general_band_set)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("При предварительном (до свертки) вырезании источника из исходной записи в основном луче по заданной точке кульминации произошла ошибка: ");
                        log.Add(note);
                        return;
                    }
                    // Being near the record edge is only a warning; convolution still runs on the
                    // shorter fragment.
                    if (source_is_on_the_edge_in_general_band_set)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("Внимание! Источник в основном луче находится слишком близко к концу или началу записи. Это может привести к ошибкам в его обработке.");
                    }

                    // Shifts the fragment up by its minimum when that minimum is negative, so
                    // every sample becomes non-negative.
                    minimum = beam_copy.Min();
                    if (minimum < 0)
                        for (int k = 0; k < beam_copy.Length; k++)
                            beam_copy[k] -= minimum;


                    // A median filter with a linear trend (order 1) smooths the fragment. If it
                    // fails, the unfiltered copy is used instead and the failure is logged.
                    differential_copy = Data_processing.Median_filter(beam_copy, filter_width_point, trend_order,
                        out isSuccess, out note);
                    if (!isSuccess)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("При попытке медианной фильтрации в основном луче произошла ошибка: ");
                        log.Add(note);
                        log.Add("Медианная фильтрация не произведена");

                        differential_copy = beam_copy;
                    }

                    // Drops references to the intermediate arrays as soon as they are no longer
                    // needed, here and after each later stage.
                    beam_copy = null;

                    // The default shift is 2 × round(30 / 0.1) = 600 points, which is 60 s. The
                    // pattern width is the source length in points.
                    shift_for_svertka_sec = 2 * Math.Round(30 / sec_in_one_point);
                    lenght_for_svertka_diap = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(d_rad) * sec_in_one_point));

                    // After averaging over round(1 / 0.1) = 10 points, shift and width are
                    // recomputed with 1 s in place of 0.1 s, giving a shift of 60 and a width of
                    // coefficient / cos(d). They are therefore counted in averaged samples, not
                    // raw points.
                    if (svertka_regime == Svertka_regime.initial_signal)
                    {
                        svertka_input = Data_processing.Averaging(differential_copy, (int)Math.Round(1 / sec_in_one_point),
                            out isSuccess, out note);
                        if (!isSuccess)
                        {
                            source_is_cutted_from_general_band_set = false;
                            there_are_problems_in_general_band_set = true;
                            log.Add("При попытке усреднить сигнал перед сверткой произошла ошибка: ");
                            log.Add(note);
                            return;
                        }
                        shift_for_svertka_sec = 2 * Math.Round(30.0);
                        lenght_for_svertka_diap = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(d_rad) * 1));
                    }
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        // Scintillation mode applies a 15-point difference filter and keeps its
                        // absolute values, so both signs of fluctuation add to the convolution.
                        svertka_input = Data_processing.Difference_filter(differential_copy, (int)Math.Round(1.5 / (sec_in_one_point)));
                        for (int r = 0; r < svertka_input.Length; r++) // взятие по модулю для корректности (см обсуждение результатов после собрания 20.04.2017)
                            svertka_input[r] = Math.Abs(svertka_input[r]);
                    }
                    differential_copy = null;

                    //свертка
                    svertka_result = Data_processing.Svertka(svertka_input,
                        (int)shift_for_svertka_sec, lenght_for_svertka_diap, out isSuccess, out note);
                    svertka_input = null;


                    if (!isSuccess)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add("При попытке свернуть сигнал с диаграммой направленности произошла ошибка: ");
                        log.Add(note);
                        log.Add("Источник из основного луча не вырезан");
                        return;
                    }
                    // An averaged-sample peak index is scaled by 10 back to raw points before the
                    // fragment offset is added. For example, peak 150 with offset 40000 gives
                    // point 41500. In scintillation mode the peak is already in raw points.
                    if (svertka_regime == Svertka_regime.initial_signal)
                        culmination_moment_number_in_full_record = svertka_result * (int)Math.Round(1.0 / sec_in_one_point) + offset_from_start_of_cut_in_full_record;
                    if (svertka_regime == Svertka_regime.scintillations)
                        culmination_moment_number_in_full_record = svertka_result + offset_from_start_of_cut_in_full_record;

                    // Derives observed coordinates from the refined point and the beam's
                    // declination. It uses the global Settings.coordinate_year, not the
                    // coordinate_year argument.
                    Astrometry.Coordinates_from_apparent_culmination_moment(culmination_moment_number_in_full_record, sec_in_one_point, current_day.Year, Settings.coordinate_year, delta_current_year_sec, current_day.Begin_in_star_time_sec, out a_from_observation_sec, out d_from_observation_sec, out success, out note);

                    if (!success)
                    {
                        there_are_problems_in_general_band_set = true;
                        source_is_cutted_from_general_band_set = false;

                        log.Add("При попытке рассчитать координаты источника на " + Settings.coordinate_year + " г. по точке кульминации в основном луче и склонению этого луча произошла ошибка: ");
                        log.Add(note);
                        log.Add("Источник из основного луча не вырезан");
                        return;
                    }

                    // The gap between observed and catalogue right ascension, in seconds of time,
                    // shows how far convolution moved the source.
                    differense_a_from_observ_a_from_cat_sec = a_from_observation_sec - a_from_catalogues_sec;
                }
                else
                    culmination_moment_number_in_full_record = culmination_moment_number_from_a;

                // Makes the final cut centred on the chosen point and overwrites the offset with
                // the start of this new fragment. An edge position here goes only into a local
                // flag and is not logged.
                current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(general_beam_number_BSA2, culmination_moment_number_in_full_record, lenght_for_final_cut, out initial_signal_in_general_band_set, out source_is_cutted_from_general_band_set, out final_cut_is_on_the_edge, out note, out offset_from_start_of_cut_in_full_record);
                if (!source_is_cutted_from_general_band_set)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("При окончательном вырезании (после свертки) источника из основного луча по моменту кульминации произошла ошибка: ");
                    log.Add(note);
                    log.Add("Источник из основного луча не вырезан");
                }
                else
                {
                    // Applies the same non-negative baseline shift as the preliminary fragment
                    // received.
                    minimum = initial_signal_in_general_band_set.Min();
                    if (minimum < 0)
                        for (int k = 0; k < initial_signal_in_general_band_set.Length; k++)
                            initial_signal_in_general_band_set[k] -= minimum;

                    // This optional median filter is a separate, final smoothing. A failure is
                    // only logged and does not clear source_is_cutted_from_general_band_set.
                    if (median_filter_1_5_s_is_need)
                    {
                        initial_signal_in_general_band_set = Data_processing.Median_filter(initial_signal_in_general_band_set, filter_width_point, trend_order,
                            out isSuccess, out note);
                        if (!isSuccess)
                        {
                            log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
                            log.Add(note);
                        }
                    }

                    // Converts the culmination point to an index within the cut. For example,
                    // point 41500 with offset 40300 gives 1200; with a 1200-point source, the
                    // zeros fall at 600 and 1800.
                    culmination_number_in_cutting_record = culmination_moment_number_in_full_record - offset_from_start_of_cut_in_full_record;
                    left_zero_number_in_cutting_record = culmination_number_in_cutting_record - (int)Math.Round(purely_source_lenght_point / 2.0);
                    right_zero_number_in_cutting_record = culmination_number_in_cutting_record + (int)Math.Round(purely_source_lenght_point / 2.0);

                    // After a successful cut, the inscriptions name only the beam, replacing any
                    // per-band text. The additional inscription is written only when an additional
                    // set exists.
                    general_band_set_inscription = general_beam_number_BSA2 + "-th beam";
                    if (there_is_add_band_set)
                        add_band_set_inscription = additional_beam_number_BSA2 + "-th beam";
                }
            }// конец конструктора базового события 


            // второй возможный конструктор - для подготовки искусственных вырезок
            internal Source(Current_day current_day, Svertka_regime svertka_regime, int coordinate_year, 
                            int appear_culmination_number, int beam_number, bool median_filter_1_5_s_is_need)
            {
                // Builds an artificial cut from a given culmination point in a given beam;
                // coordinates are derived instead of being read from a catalogue.
                svertka_was_applied = true;
                if (svertka_regime == Svertka_regime.none)
                    svertka_was_applied = false;

                coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_observation;

                median_filter_was_applied = median_filter_1_5_s_is_need;

                // current_day is dereferenced directly with no null check, so callers must pass a
                // day object.
                if (!current_day.Day_is_successfully_read)
                {

                    source_is_cutted_from_general_band_set = false;

                    log.Add("Соответствующий день наблюдений не прочитан из файла");
                    return;
                }

                observation_datetime_msk = new DateTime(current_day.Year, current_day.Month, current_day.Day);
                // Point 0 and negative point indices are rejected before any coordinate or cut
                // work.
                if (!(appear_culmination_number > 0))
                {
                    source_is_cutted_from_general_band_set = false;

                    there_are_problems_in_general_band_set = true;
                    log.Add("Попытка вырезать источник с точкой кульминации " + appear_culmination_number + ""); 
                    return;
                }
                
                // Valid beams run from 1 up to
                // part_quantity_for_source_split_and_averaging_in_zero, inclusive.
                if (beam_number <= 0 || beam_number > part_quantity_for_source_split_and_averaging_in_zero)
                {
                    source_is_cutted_from_general_band_set = false;

                    there_are_problems_in_general_band_set = true;
                    log.Add("Попытка обратиться к лучу номер " + beam_number + "Диаграмма, использованная с приемником RK16, имеет " + part_quantity_for_source_split_and_averaging_in_zero + " лучей.");
                    return;
                }
                
                general_beam_number_BSA2 = beam_number;

                // As in the catalogue constructor, a non-positive year is flagged and logged but
                // does not stop processing.
                if (!(coordinate_year > 0))
                {
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("Год, на который приведены координаты, не может иметь значение ' " + coordinate_year + " '");
                }

                sec_in_one_point = 0.1;
                date_type = BSA_parameters.Date_type.RK16;


                // The beam's own declination, indexed by the 1-based beam number, stands in for
                // the source declination.
                delta_current_year_sec = current_day.real_beam_declinations[beam_number];


                // The given point takes the role the catalogue prediction plays in the first
                // constructor.
                culmination_moment_number_from_a = appear_culmination_number;
                bool success;
                string note;
                // Writes coordinates derived from the given point into the catalogue fields. A
                // failure is logged, but processing continues with whatever the call returned.
                Astrometry.Coordinates_from_apparent_culmination_moment(culmination_moment_number_from_a, sec_in_one_point, current_day.Year, coordinate_year, delta_current_year_sec, current_day.Begin_in_star_time_sec, out a_from_catalogues_sec, out d_from_catalogues_sec, out success, out note);

                if (!success)
                {
                    there_are_problems_in_general_band_set = true;

                    log.Add("При попытке определить прямое восхождение по введенному номеру точки кульминации, равному " + culmination_moment_number_from_a +", произошла ошибка:");
                    log.Add(note); log.Add("");

                }

                // Observed coordinates start equal to the derived ones, and convolution overwrites
                // them below.
                a_from_observation_sec = a_from_catalogues_sec;
                d_from_observation_sec = d_from_catalogues_sec;


                double d_rad = delta_current_year_sec * Math.PI / 648000;//склонение в радианах
                // Uses the same length rules as the catalogue constructor: source length ∝ 1 /
                // cos(declination) plus 0.75 of that length on each side.
                purely_source_lenght_point = (int)Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(d_rad)));
                int extra_length = 0;//дополнительная длина

                extra_length = (int)Math.Round(1.5 * purely_source_lenght_point / 2);
                double minimum = 0;
                double[] beam_copy = null;

                // Это блок обработки данных
                int lenght_for_operation = purely_source_lenght_point + 2 * extra_length; 
                int offset_from_start_of_cut_in_full_record = 0;
                double[] differential_copy = null;
                double[] svertka_input = null;

                bool isSuccess;


                // Gives the same odd 15-point median window as in the catalogue constructor.
                int filter_width_point = (int)(1.5 / sec_in_one_point);
                int rem;
                Math.DivRem(filter_width_point, 2, out rem);
                if (rem == 0)
                    filter_width_point++;
                int trend_order = 1;

                // конец блока обработки данных

                int svertka_result = 0;
                // Final cut length is the source length plus 1200 points.
                int lenght_for_final_cut = purely_source_lenght_point + (int)Math.Round(120 / sec_in_one_point);
                bool final_cut_is_on_the_edge;
                int lenght_for_svertka_diap;
                double shift_for_svertka_sec;

                // Refines the given point by convolution, exactly as the catalogue constructor
                // refines its predicted point.
                if (svertka_regime != Svertka_regime.none)
                {
                    // Preliminary fragment centred on the given point; the offset maps the
                    // convolution peak back into the full record.
                    current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(general_beam_number_BSA2, culmination_moment_number_from_a, lenght_for_operation, out beam_copy, out source_is_cutted_from_general_band_set, out source_is_on_the_edge_in_general_band_set, out note, out offset_from_start_of_cut_in_full_record);
                    if (!source_is_cutted_from_general_band_set)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("При предварительном (до свертки) вырезании источника из исходной записи в основном луче по заданной точке кульминации произошла ошибка: ");
                        log.Add(note);
                        return;
                    }
                    if (source_is_on_the_edge_in_general_band_set)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("Внимание! Источник в основном луче находится слишком близко к концу или началу записи. Это может привести к ошибкам в его обработке.");
                    }


                    // Shifts the fragment to a non-negative baseline before filtering.
                    minimum = beam_copy.Min();
                    if (minimum < 0)
                        for (int k = 0; k < beam_copy.Length; k++)
                            beam_copy[k] -= minimum;


                    // Median filter with trend order 1; on failure the unfiltered copy is used.
                    differential_copy = Data_processing.Median_filter(beam_copy, filter_width_point, trend_order,
                        out isSuccess, out note);
                    if (!isSuccess)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("При попытке медианной фильтрации в основном луче произошла ошибка: ");
                        log.Add(note);
                        log.Add("Медианная фильтрация не произведена");

                        differential_copy = beam_copy;
                    }

                    beam_copy = null;

                    // Default shift of 600 points and a width equal to the source length in
                    // points.
                    shift_for_svertka_sec = 2 * Math.Round(30 / sec_in_one_point);
                    lenght_for_svertka_diap = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(d_rad) * sec_in_one_point));

                    if (svertka_regime == Svertka_regime.initial_signal)
                    {
                        // Averages over 10 points and switches shift and width to averaged-sample
                        // units.
                        svertka_input = Data_processing.Averaging(differential_copy, (int)Math.Round(1 / sec_in_one_point),
                            out isSuccess, out note);
                        shift_for_svertka_sec = 2 * Math.Round(30.0);
                        lenght_for_svertka_diap = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(d_rad) * 1));
                    }
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        // Absolute values of a 15-point difference filter feed the scintillation
                        // convolution.
                        svertka_input = Data_processing.Difference_filter(differential_copy, (int)Math.Round(1.5 / (sec_in_one_point)));
                        for (int r = 0; r < svertka_input.Length; r++) // взятие по модулю для корректности (см обсуждение результатов после собрания 20.04.2017)
                            svertka_input[r] = Math.Abs(svertka_input[r]);
                    }
                    differential_copy = null;

                    //свертка
                    svertka_result = Data_processing.Svertka(svertka_input,
                        (int)shift_for_svertka_sec, lenght_for_svertka_diap, out isSuccess, out note);
                    svertka_input = null;


                    if (!isSuccess)
                    {
                        source_is_cutted_from_general_band_set = false;
                        there_are_problems_in_general_band_set = true;
                        log.Add("При попытке свернуть сигнал с диаграммой направленности произошла ошибка: ");
                        log.Add(note);
                        log.Add("Источник из основного луча не вырезан");
                        return;
                    }
                    // Maps the peak back to raw points: multiplied by 10 for averaged input, taken
                    // as is for scintillations.
                    if (svertka_regime == Svertka_regime.initial_signal)
                        culmination_moment_number_in_full_record = svertka_result * (int)Math.Round(1.0 / sec_in_one_point) + offset_from_start_of_cut_in_full_record;
                    if (svertka_regime == Svertka_regime.scintillations)
                        culmination_moment_number_in_full_record = svertka_result + offset_from_start_of_cut_in_full_record;

                    // Observed coordinates come from the refined point, again using
                    // Settings.coordinate_year.
                    Astrometry.Coordinates_from_apparent_culmination_moment(culmination_moment_number_in_full_record, sec_in_one_point, current_day.Year, Settings.coordinate_year, delta_current_year_sec, current_day.Begin_in_star_time_sec, out a_from_observation_sec, out d_from_observation_sec, out success, out note);

                    if (!success)
                    {
                        there_are_problems_in_general_band_set = true;
                        source_is_cutted_from_general_band_set = false;

                        log.Add("При попытке рассчитать координаты источника на " + Settings.coordinate_year + " г. по точке кульминации в основном луче и склонению этого луча произошла ошибка: ");
                        log.Add(note);
                        log.Add("Источник из основного луча не вырезан");
                        return;
                    }

                    // Because the catalogue value here was derived from the given point, this
                    // difference is exactly the shift produced by convolution.
                    differense_a_from_observ_a_from_cat_sec = a_from_observation_sec - a_from_catalogues_sec;
                }// конец случая для свертки
                else
                    culmination_moment_number_in_full_record = culmination_moment_number_from_a;


                // так как уже произведена свертка (или не произведена), то может быть произведено вырезание в ОДИН интервал в записи основного луча
                current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(general_beam_number_BSA2, culmination_moment_number_in_full_record, lenght_for_final_cut, out initial_signal_in_general_band_set, out source_is_cutted_from_general_band_set, out final_cut_is_on_the_edge, out note, out offset_from_start_of_cut_in_full_record);
                // Failure of the final cut is logged; the problem flag marks the general set.
                if (!source_is_cutted_from_general_band_set)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("При окончательном вырезании (после свертки) источника из основного луча по моменту кульминации произошла ошибка: ");
                    log.Add(note);
                    log.Add("Источник из основного луча не вырезан");
                }
                else
                {
                    // Baseline shift so the final cut holds no negative samples.
                    minimum = initial_signal_in_general_band_set.Min();
                    if (minimum < 0)
                        for (int k = 0; k < initial_signal_in_general_band_set.Length; k++)
                            initial_signal_in_general_band_set[k] -= minimum;

                    // Optional final median smoothing; a failure is only logged.
                    if (median_filter_1_5_s_is_need)
                    {
                        initial_signal_in_general_band_set = Data_processing.Median_filter(initial_signal_in_general_band_set, filter_width_point, trend_order,
                            out isSuccess, out note);
                        if (!isSuccess)
                        {
                            log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
                            log.Add(note);
                        }
                    }

                    // Culmination index within the cut, with the source edges half a source length
                    // on each side.
                    culmination_number_in_cutting_record = culmination_moment_number_in_full_record - offset_from_start_of_cut_in_full_record;
                    left_zero_number_in_cutting_record = culmination_number_in_cutting_record - (int)Math.Round(purely_source_lenght_point / 2.0);
                    right_zero_number_in_cutting_record = culmination_number_in_cutting_record + (int)Math.Round(purely_source_lenght_point / 2.0);

                    // The name is built from the observed coordinates, which must first be
                    // precessed from coordinate_year to 1950.
                    double a_initial_epoch = a_from_observation_sec;
                    double d_initial_epoch = d_from_observation_sec;
                    if (coordinate_year != 1950)
                    {
                        Astrometry.Precess(a_from_observation_sec, d_from_observation_sec, coordinate_year, 1950, out a_initial_epoch, out d_initial_epoch, out success, out note);
                        if (!success)
                        {
                            there_are_problems_in_add_band_set = true;
                            log.Add("При попытке пересчитать координаты источника на 1950 г. для формирования имени В1950 произошла ошибка:");
                            log.Add(note);
                        }
                    }

                    double hour_from_obs_epoch, min_from_obs_epoch, sec_from_obs_epoch;
                    // Same naming scheme as the catalogue constructor: "B", HHMM, sign, two-digit
                    // degrees and a tenths digit.
                    Astrometry.Coordinate_reduction(a_initial_epoch, out hour_from_obs_epoch, out min_from_obs_epoch, out sec_from_obs_epoch);
                    name_B1950 = "B" + ((int)hour_from_obs_epoch).ToString("d2") + ((int)min_from_obs_epoch).ToString("d2");
                    string sign = "+";

                    // Values within 1e-8 of zero count as positive; a negative declination is made
                    // positive for the reduction.
                    if (d_initial_epoch < -1e-8) { sign = "-"; d_initial_epoch = Math.Abs(d_initial_epoch); }

                    Astrometry.Coordinate_reduction(d_initial_epoch, out hour_from_obs_epoch, out min_from_obs_epoch, out sec_from_obs_epoch);
                    name_B1950 += sign + ((int)hour_from_obs_epoch).ToString("d2") + ((int)(min_from_obs_epoch / 6.0)).ToString("d1");

                    // After a successful cut, the inscriptions are reset to the beam labels.
                    general_band_set_inscription = general_beam_number_BSA2 + "-th beam";
                    if (there_is_add_band_set)
                        add_band_set_inscription = additional_beam_number_BSA2 + "-th beam";
                }
            }
        }
    }
}
