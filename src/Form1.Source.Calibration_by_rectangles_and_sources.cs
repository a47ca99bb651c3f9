/*
 * Converts a source's per-band flux from ADC units into calibrated values and stores them in
 * per-band arrays on the Source. Calibration_by_rectangles does this by comparison with the
 * nearest reference steps (rectangles) before and after the source, and Calibration_by_sources
 * does it with a supplied Jan_in_ADC factor and a per-band correction. Both methods first find the
 * band's index in general_band_set_sum_as_set, and that index addresses every per-band array. The
 * ADC flux is computed once per band, either on this instance or on a freshly cut single-band
 * Scintillating_source, and then cached. Current_hour and rectangle objects created here are
 * appended to the caller's lists so later calls can reuse them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;


namespace bsaips
{
    public partial class Form1:Form
    {
        public partial class Source
        {
            //=================================================================================
            //                      Методы, делегируемые из класса Account:
            //=================================================================================


            //---------------------------------------------------------------------------------
            internal void Calibration_by_rectangles(List<Rectangle_workpiece> rectangle_workpieces,
                                                    List<Scintillating_source> rectangles,
                                                    List<Current_hour> current_hours, BSA_parameters.BSA3_band band,
                                                    Boolean rectangle_growing,
                                                    string way_to_pictures_directory,
                                                    out Boolean single_rectangle, 
                                                    out Rectangle_workpiece First_rectangle_workpiece, out Rectangle_workpiece Second_rectangle_workpiece,
                                                    out Boolean there_are_problems, out List<string> log)
            {
                // The out parameters must be set before any return, so an early exit before the
                // rectangle choice leaves single_rectangle false and both workpieces as new empty
                // objects.
                single_rectangle = false;
                there_are_problems = false;
                log =new  List<string>();
                Boolean file_reading_lag;
                String stab_error_information;
                First_rectangle_workpiece = new Rectangle_workpiece();
                Second_rectangle_workpiece = new Rectangle_workpiece();
    

                // Without at least one candidate rectangle nothing can be calibrated, so the
                // method aborts with a flagged problem.
                if (rectangle_workpieces == null || rectangle_workpieces.Count==0)
                { 
                    there_are_problems = true;
                    log.Add("Методу не передано никакой информации, в каких файлах можно найти ступеньки.");
                    return;
                }
                // A band number one past band_quantity_in_one_beam is the summed band, which the
                // log text says has to be calibrated band by band.
                if (band.band_number == BSA_parameters.band_quantity_in_one_beam + 1)
                { 
                    there_are_problems = true;
                    log.Add("Нельзя передавать \'суммарную\' (т.е. 7-ю для коротких данных и 33-ю для длинных) полосу. Вызывайте метод отдельно для каждой полосы.");
                    return;
                }
                // A modul_number of zero is treated as a band whose fields were never filled in.
                if (band.modul_number == 0)
                {
                    there_are_problems = true;
                    log.Add("Методу передана несформированная полоса.");
                    return;
                }


                // This linear search uses the band type's == operator, and the first match wins.
                // The resulting index addresses every *_per_band array below, and -1 means the
                // source was never cut from this band.
                Int32 band_number_in_bands = -1;
                for (Int32 i = 0; i < (Int32)general_band_set_sum_as_set.Count; i++)
                {
                    if (general_band_set_sum_as_set[i] == band)
                    {
                        band_number_in_bands = i;
                        break;
                    }
                }
                if (band_number_in_bands < 0)
                {
                    there_are_problems = true;
                    log.Add("Невозможно осуществить калибровку в следующей полосе:");
                    log.Add(band.inscription);
                    log.Add("т.к. источник не был вырезан из этой полосы.");
                    return;
                }


                // If a Kelvin value already exists for this band, the method returns at once with
                // no problem flagged and an empty log, so repeated calls for the same band cost
                // nothing.
                if (flux_KELVIN_per_band[band_number_in_bands] != null)
                    return;



                // A stored ADC flux below -1 is read as the mark of an earlier failed attempt. The
                // Kelvin slot is then marked failed as well, and the method returns without
                // setting there_are_problems.
                if (flux_ADC_per_band[band_number_in_bands] < -1)
                {
                    log.Add("Ранее уже предпринималась попытка вычислить поток в АЦП в полосе со следующими параметрами:");
                    log.Add(band.inscription);
                    log.Add("Она закончилась неудачей.");
                    flux_KELVIN_per_band_is_failed(band_number_in_bands);
                    return;
                }
   

                //Нельзя откалиброваться по ступенькам, от которых источник слишком далеко. Ближайший момент ступеньки не должен удаляться от источника больше, чем на 5 часов.
                Double current_min_distance_in_sec = max_distance_source_to_rectangle_to_calibration_sec;
                // Both running minima start at the distance limit, so a rectangle is accepted only
                // if it is strictly closer than
                // max_distance_source_to_rectangle_to_calibration_sec. The "min" pair tracks the
                // closest rectangle before the source and the "max" pair tracks the closest one
                // after it.
                Double current_max_distance_in_sec = max_distance_source_to_rectangle_to_calibration_sec;
                Int32 number_of_min_distance_rectangle = -1;
                Int32 number_of_max_distance_rectangle = -1;
                // A negative time difference means the rectangle centre is earlier than the
                // source. For example, with the source at 12:00 and rectangles at 10:00 and 13:00,
                // the before-side keeps 7200 s and the after-side keeps 3600 s.
                for (int i = 0; i < rectangle_workpieces.Count; i++)
                {
                    Double distance = (rectangle_workpieces[i].rectangle_center_datetime_msk - this.observation_datetime_msk).TotalSeconds;
                    if (distance < 0)
                    {
                        distance = -distance;
                        if (distance < current_min_distance_in_sec)
                        {
                            number_of_min_distance_rectangle = i;
                            current_min_distance_in_sec = distance;
                        }
                    }
                    else
                    {
                        if (distance < current_max_distance_in_sec)
                        {
                            number_of_max_distance_rectangle = i;
                            current_max_distance_in_sec = distance;
                        }
                    }
                }
                // If no rectangle falls within the limit on either side, the method aborts. The
                // hour count in the message is written into the text and is not taken from the
                // limit variable.
                if (number_of_min_distance_rectangle < 0 && number_of_max_distance_rectangle < 0)
                {
                    there_are_problems = true;
                    log.Add("Для калибровки требуется, чтбы ступенька была не дальше чем в " + 5 + " часах от источника. В списке переданных методу ступенек" +
                            "  таких ступенек не найдено.");
                    return;
                }
                else
                  { 
                   Scintillating_source first_rectangle_scintillating_source = null;
                   Scintillating_source second_rectangle_scintillating_source = null;

                   single_rectangle = true;
                   // When only a later rectangle exists, it becomes First and the result is
                   // single. When both sides have one, First is the earlier rectangle and Second
                   // the later, and the interpolation below relies on this order.
                   if (number_of_min_distance_rectangle < 0)
                    { First_rectangle_workpiece = rectangle_workpieces[number_of_max_distance_rectangle]; }
                    else
                    { First_rectangle_workpiece = rectangle_workpieces[number_of_min_distance_rectangle];
                      if (number_of_max_distance_rectangle > -1)
                      { single_rectangle = false; Second_rectangle_workpiece = rectangle_workpieces[number_of_max_distance_rectangle]; }
                    }



                    //Ищем ступеньку среди обработанных ранее:
                    Int32 allowable_deficit_of_reserve_point = (Int32)Math.Round(allowable_deficit_of_reserve_sec / sec_in_one_point);// полуширина области поиска ступенек



                    // A rectangle already cut earlier counts as the same one when it comes from
                    // the same file and passes the closeness test against the workpiece centre
                    // point. Reusing it avoids reading the file again.
                    for (int i = 0; i < rectangles.Count; i++)
                    {
                        if (rectangles[i].general_file_name == First_rectangle_workpiece.file_name && Math.Abs(rectangles[i].culmination_moment_number_in_full_record - First_rectangle_workpiece.center_point_in_file) / sec_in_one_point < 5)
                        {
                            first_rectangle_scintillating_source = rectangles[i];
                            break;
                        }
                    }
                    if (first_rectangle_scintillating_source == null)
                    {//Если не нашли, будем вырезать нужную ступеньку из файла
                        Int32 reserve_number_of_points_for_interrupt = (Int32)Math.Round(137.5 / sec_in_one_point);
                        // The cut window is centred on the workpiece centre and reaches
                        // allowable_deficit_of_reserve_point points to each side. For instance,
                        // were the reserve 600 s at 0.1 s per point, the window would span 6000
                        // points either side.
                        Int32 first_position_of_rectangle_in_full_record = First_rectangle_workpiece.center_point_in_file - allowable_deficit_of_reserve_point;
                        Int32 last_position_of_rectangle_in_full_record = First_rectangle_workpiece.center_point_in_file + allowable_deficit_of_reserve_point;


                        // Current_hour objects are matched by file path. A new one is created only
                        // on a miss and is added to the shared list, so later rectangles from the
                        // same file reuse it.
                        Current_hour current_hour_where_we_find_rectangle = null;
                        for (int i = 0; i < current_hours.Count; i++)
                        {
                            if (First_rectangle_workpiece.way_to_file == current_hours[i].way)
                            {
                                current_hour_where_we_find_rectangle = current_hours[i];
                                break;
                            }
                        }
                        if (current_hour_where_we_find_rectangle == null)
                        {
                            current_hour_where_we_find_rectangle = new Current_hour(First_rectangle_workpiece.way_to_file);
                            current_hours.Add(current_hour_where_we_find_rectangle);
                        }




                        // A file that could not be read is fatal, and its own log is copied into
                        // the output.
                        if (!current_hour_where_we_find_rectangle.input_is_correct)
                        {
                            there_are_problems = true;
                            log.Add("При попытке считать данные наблюдений из файла " + First_rectangle_workpiece.way_to_file + " произошла ошибка:");
                            String[] logs_information = current_hour_where_we_find_rectangle.Log_clone();
                            foreach (String condition in logs_information)
                                log.Add(condition);
                            return;
                        }
                        else
                        {
                            // Problems reported while reading are logged and flagged, but the
                            // search still goes ahead on the data that was read.
                            if (current_hour_where_we_find_rectangle.there_are_problems)
                            {
                                there_are_problems = true;
                                log.Add("При попытке считать данные наблюдений из файла " + First_rectangle_workpiece.way_to_file + " возникли проблемы:");
                                String[] logs_information = current_hour_where_we_find_rectangle.Log_clone();
                                foreach (String condition in logs_information)
                                    log.Add(condition);
                            }
                        }

                        





                        //----------------------------------------------------------
                        List<Scintillating_source> result_of_search =
                               current_hour_where_we_find_rectangle.Rectangle_search(first_position_of_rectangle_in_full_record, last_position_of_rectangle_in_full_record,
                                                                                     band.modul_number, band.beam_number, band.band_number,
                                                                                     out file_reading_lag, out stab_error_information);
                        //----------------------------------------------------------


                        if (!file_reading_lag)
                        {
                            // Rectangle_search reports success through its out flag, which is true
                            // when the search worked. A false value aborts with the search's own
                            // error text.
                            there_are_problems = true;
                            log.Add("При попытке найти в фале " + current_hour_where_we_find_rectangle.name + " ступеньку с центром в точке " + First_rectangle_workpiece.center_point_in_file + " произошла ошибка:");
                            log.Add(stab_error_information);
                            return;
                        }
                        else
                        {
                            // Exactly one rectangle is expected from the window. Zero or more than
                            // one aborts the calibration.
                            if (result_of_search.Count == 0)
                            {
                                there_are_problems = true;
                                log.Add("При попытке найти в фале " + current_hour_where_we_find_rectangle.name + " ступеньку с центром в точке " + First_rectangle_workpiece.center_point_in_file + " произошла неизвестная ошибка.");
                                return;
                            }
                            else
                            {
                                if (result_of_search.Count > 1)
                                {
                                    there_are_problems = true;
                                    log.Add("При попытке найти в фале " + current_hour_where_we_find_rectangle.name + " ступеньку с центром в точке " + First_rectangle_workpiece.center_point_in_file + " произошла ошибка:");
                                    log.Add("Вырезано больше одной ступеньки. Похоже, метод работает неправильно.");
                                    return;
                                }
                                else
                                {//Заносим результат в список rectangles
                                    // Appending the result to the caller's rectangles list is what
                                    // lets the lookup at the top of this branch find it next time.
                                    first_rectangle_scintillating_source = result_of_search[0];
                                    rectangles.Add(first_rectangle_scintillating_source);
                                }

                            }
                        }
                    }
                    //---------------------------------------------------------
                    List<string> transferred_logs;
                    // The rectangle's ADC height must be computed before
                    // Flux_ADC_in_general_band_set is read. A failure aborts with the height
                    // routine's log.
                    first_rectangle_scintillating_source.Count_rectangle_height_ADC(out file_reading_lag, out transferred_logs);
                    if (!file_reading_lag)
                    {
                        there_are_problems = true;
                        stab_error_information = "При попытке определить высоту в АЦП ступеньки с центром в точке " + First_rectangle_workpiece.center_point_in_file + ", вырезанной из файла " + First_rectangle_workpiece.file_name +  ", произошла ошибка:";
                        log.Add(stab_error_information);
                        log.AddRange(transferred_logs);
                        return;
                    }
                    Double numerator = 2100;//Это стандартная высота ступеньки. В ней имеют стандартный ввид все источники с потоком в 2100.
                    Double denominator = first_rectangle_scintillating_source.Flux_ADC_in_general_band_set.Value;
                    //Здесь np+(nc-np)*alfa = n  и  np=numerator/denominator
                    //            интерполяция                      n - высота 'стандартного' источника в этой ступеньке.
                    Double ratio = numerator / denominator;
                    // For a single rectangle the scale factor is just 2100 divided by that
                    // rectangle's height. For example, a height of 700 ADC gives a ratio of 3.
                    Double interpolated_ratio = ratio;

                    //--------------------------
                    //Рисуем ступеньку
                    Boolean drowing_problems;
                    // Drawing runs only when rectangle_growing is set. A drawing failure is logged
                    // and flagged but does not stop the calibration.
                    if (rectangle_growing)
                    {
                        Rectangle_drowing(first_rectangle_scintillating_source, way_to_pictures_directory, out drowing_problems, out transferred_logs);
                        if (drowing_problems)
                        {
                            there_are_problems = true;
                            log.AddRange(transferred_logs);
                            log.Add("");
                        }
                    }
                    //--------------------------


                    if (single_rectangle == false)
                    {//Вторая ступенька
                        //Ищем ступеньку среди обработанных ранее:
                        for (Int32 i = 0; i < rectangles.Count; i++)
                        {
                            // The second, later rectangle is looked up, cut if needed, and
                            // measured in the same way as the first, using the same search window
                            // half-width.
                            if (rectangles[i].general_file_name == Second_rectangle_workpiece.file_name && Math.Abs(rectangles[i].culmination_moment_number_in_full_record - Second_rectangle_workpiece.center_point_in_file) / sec_in_one_point < 5)
                            {
                                second_rectangle_scintillating_source = rectangles[i];
                                break;
                            }
                        }
                        // On a cache miss the same read-and-cut path as for the first rectangle
                        // runs. Any failure returns before the interpolation.
                        if (second_rectangle_scintillating_source == null)
                        {//Если не нашли, будем вырезать нужную ступеньку из файла
                            Int32 reserve_number_of_points_for_interrupt = (Int32)Math.Round(137.5 / sec_in_one_point);
                            Int32 first_position_of_rectangle_in_full_record = Second_rectangle_workpiece.center_point_in_file - allowable_deficit_of_reserve_point;
                            Int32 last_position_of_rectangle_in_full_record = Second_rectangle_workpiece.center_point_in_file + allowable_deficit_of_reserve_point;


                            Current_hour current_hour_where_we_find_rectangle = null;
                            for (int i = 0; i < current_hours.Count; i++)
                            {
                                if (Second_rectangle_workpiece.way_to_file == current_hours[i].way)
                                {
                                    current_hour_where_we_find_rectangle = current_hours[i];
                                    break;
                                }
                            }
                            if (current_hour_where_we_find_rectangle == null)
                            {
                                current_hour_where_we_find_rectangle = new Current_hour(Second_rectangle_workpiece.way_to_file);
                                current_hours.Add(current_hour_where_we_find_rectangle);
                            }

                            if (!current_hour_where_we_find_rectangle.input_is_correct)
                            {
                                there_are_problems = true;
                                log.Add("При попытке считать данные наблюдений из файла " + Second_rectangle_workpiece.way_to_file + " произошла ошибка:");
                                String[] logs_information = current_hour_where_we_find_rectangle.Log_clone();
                                foreach (String condition in logs_information)
                                    log.Add(condition);
                                return;
                            }
                            else
                            {
                                // In this branch, reading problems are appended to the log and the
                                // search proceeds.
                                if (current_hour_where_we_find_rectangle.there_are_problems)
                                {
                                    log.Add("При попытке считать данные наблюдений из файла " + Second_rectangle_workpiece.way_to_file + " возникли проблемы:");
                                    String[] logs_information = current_hour_where_we_find_rectangle.Log_clone();
                                    foreach (String condition in logs_information)
                                        log.Add(condition);
                                }
                            }

                            //----------------------------------------------------------
                            List<Scintillating_source> result_of_search =
                                   current_hour_where_we_find_rectangle.Rectangle_search(first_position_of_rectangle_in_full_record, last_position_of_rectangle_in_full_record,
                                                                                         band.modul_number, band.beam_number, band.band_number,
                                                                                         out file_reading_lag, out stab_error_information);
                            //----------------------------------------------------------


                            if (!file_reading_lag)
                            {
                                // These messages differ from the first-rectangle ones only in
                                // wording. Each of these failures still returns before Second's
                                // ratio is known.
                                there_are_problems = true;
                                log.Add("При попытке найти в фале " + current_hour_where_we_find_rectangle.name + "ступеньку с центром в точке " + Second_rectangle_workpiece.center_point_in_file + " произошла ошибка:");
                                log.Add(stab_error_information);
                                return;
                            }
                            else
                            {
                                if (result_of_search.Count == 0)
                                {
                                    there_are_problems = true;
                                    log.Add("При попытке найти в фале " + current_hour_where_we_find_rectangle.name + "ступеньку с центром в точке " + Second_rectangle_workpiece.center_point_in_file + " произошла неизвестная ошибка.");
                                    return;
                                }
                                else
                                {
                                    if (result_of_search.Count > 1)
                                    {
                                        there_are_problems = true;
                                        log.Add("При попытке найти в фале " + current_hour_where_we_find_rectangle.name + "ступеньку с центром в точке " + Second_rectangle_workpiece.center_point_in_file + " произошла ошибка:");
                                        log.Add("Вырезано больше одной ступеньки. Похоже, метод работает неправильно.");
                                        return;
                                    }
                                    else
                                    {//Заносим результат в список rectangles
                                        second_rectangle_scintillating_source = result_of_search[0];
                                        rectangles.Add(second_rectangle_scintillating_source);
                                    }

                                }
                            }
                        }
                        // The second rectangle's height gives ratio_2 = 2100 / height, computed
                        // exactly as for the first.
                        second_rectangle_scintillating_source.Count_rectangle_height_ADC(out file_reading_lag, out transferred_logs);
                        if (!file_reading_lag)
                        {
                            there_are_problems = true;
                            stab_error_information = "При попытке определить высоту в АЦП ступеньки с центром в точке " + Second_rectangle_workpiece.center_point_in_file + ", вырезанной из файла " + Second_rectangle_workpiece.file_name + ", произошла ошибка:";
                            log.Add(stab_error_information);
                            log.AddRange(transferred_logs);
                            return;
                        }
                        numerator = 2100;//Это стандартная высота ступеньки. В ней имеют стандартный ввид все источники с потоком в 2100.
                        denominator = second_rectangle_scintillating_source.Flux_ADC_in_general_band_set.Value;
                        //Здесь np+(nc-np)*alfa = n  и  np=numerator/denominator
                        //            интерполяция                      n - высота 'стандартного' источника в этой ступеньке.
                        Double ratio_2 = numerator / denominator;

                        // The times used here are the cut rectangles' observation times and not
                        // the workpiece centre times. The first difference is the time span
                        // between the two rectangles, and the second is how far the source lies
                        // past the first rectangle.
                        Double sec_diff_pr_1_pr = (second_rectangle_scintillating_source.observation_datetime_msk - first_rectangle_scintillating_source.observation_datetime_msk).TotalSeconds;
                        Double sec_diff_nabl_1_pr = (this.observation_datetime_msk - first_rectangle_scintillating_source.observation_datetime_msk).TotalSeconds;

                        // alfa is the fraction of the way from the first rectangle to the second,
                        // and it lies between 0 and 1 when the source falls between them. Example:
                        // rectangles at 10:00 and 13:00 with the source at 12:00 give 7200 / 10800
                        // ≈ 0.667.
                        Double alfa = sec_diff_nabl_1_pr / sec_diff_pr_1_pr;
                        // This is linear interpolation of the scale factor. Continuing the
                        // example, ratios 3 and 3.6 give 3 + 0.6 × 0.667 = 3.4.
                        interpolated_ratio = ratio + (ratio_2 - ratio) * alfa;



                        //--------------------------
                        //Рисуем ступеньку
                        if (rectangle_growing)
                        {
                            Rectangle_drowing(second_rectangle_scintillating_source, way_to_pictures_directory, out drowing_problems, out transferred_logs);
                            if (drowing_problems)
                            {
                                there_are_problems = true;
                                log.AddRange(transferred_logs);
                                log.Add("");
                            }
                        }
                        //--------------------------
                    }




                    /////////////////////
                    /////////////////////
                    /////////////////////
                    ///////Теперь интерполяция высоты источника в АЦП между выбранными ступеньками//////////
                    ///////был вычислен коэффициент ( n ) между значением высоты источника в АЦП и
                    ///////'модельным стандартным источником'(он имеет в АЦП поток в 2100 ед.)
                    //////Все остальное - с плотностью потока судить.

                    if (flux_ADC_per_band[band_number_in_bands] == null)
                    {
                        // The ADC flux is computed only if it is not cached for this band. If the
                        // source was cut from exactly this one band, this instance computes it
                        // directly; otherwise a new single-band source is cut from the same file.
                        if (general_band_set.Count == 1 && general_band_set[0] == band)
                        {
                            // Count_flux_ADC_and_sigma writes its results into this instance's
                            // *_in_general_band_set fields, which are copied into the per-band
                            // slots below.
                            General_or_add_band_set numerator_for_flux = General_or_add_band_set.general_band_set;
                            Count_flux_ADC_and_sigma(numerator_for_flux, out file_reading_lag, out log);
                            if (!file_reading_lag)
                            {
                                there_are_problems = true;
                                log.Insert(0, "При попытке определить высоту источника в АЦП произошла ошибка:");
                                flux_ADC_per_band_is_failed(band_number_in_bands);
                                flux_KELVIN_per_band_is_failed(band_number_in_bands);
                                return;
                            }
                            // The flux and its three sigmas (left zero, right zero, centre) are
                            // cached together under the same band index.
                            flux_ADC_per_band[band_number_in_bands] = flux_ADC_in_general_band_set;
                            sigma_in_left_zero_ADC_per_band[band_number_in_bands] = sigma_ADC_in_left_zero_in_general_band_set;
                            sigma_in_right_zero_ADC_per_band[band_number_in_bands] = sigma_ADC_in_right_zero_in_general_band_set;
                            sigma_in_center_ADC_per_band[band_number_in_bands] = sigma_ADC_in_culmination_point_in_general_band_set;
                        }
                        else
                        {//Полоса из входных параметров не равна 'общей полосе'. Значит нужно пересчитывать поток источника.
                            // A new Scintillating_source is built from the source's own file, at
                            // the same culmination point, with a band list holding only the
                            // requested band. The shared current_hours list and the median-filter
                            // setting are passed through.
                            FileInfo BSA_file = new FileInfo(general_file_way);
                            List<BSA_parameters.BSA3_band> new_general_bands_set = new List<BSA_parameters.BSA3_band>(1);
                            new_general_bands_set.Add(band);
                            Scintillating_source new_Source = new Scintillating_source(BSA_file, current_hours, 
                                this.culmination_moment_number_in_full_record, new_general_bands_set, null, Svertka_regime.none, median_filter_was_applied);
                            // If the cut fails, both the ADC and Kelvin slots are marked failed. A
                            // later call then hits the below -1 check near the top and stops
                            // early.
                            if (!new_Source.Source_is_cutted_from_general_band_set)
                            {
                                there_are_problems = true;
                                String[] logs_information = new_Source.Log_clone;
                                log.Add("При попытке вырезать источник из полосы со следующими параметрами: ");
                                log.Add(band.inscription);
                                log.Add("произошла ошибка:");
                                foreach (String condition in logs_information)
                                    log.Add(condition);
                                flux_ADC_per_band_is_failed(band_number_in_bands);
                                flux_KELVIN_per_band_is_failed(band_number_in_bands);
                                return;
                            }
                            General_or_add_band_set numerator_for_flux = General_or_add_band_set.general_band_set;
                            // The new source's log becomes the method's log. Context lines are
                            // inserted at the front on failure.
                            new_Source.Count_flux_ADC_and_sigma(numerator_for_flux, out file_reading_lag, out log);
                            if (!file_reading_lag)
                            {
                                there_are_problems = true;
                                log.Insert(0, "При попытке вычислить поток источника в АЦП в полосе со следующими параметрами: ");
                                log.Insert(1, band.inscription);
                                log.Insert(2, "произошла ошибка:");
                                flux_ADC_per_band_is_failed(band_number_in_bands);
                                flux_KELVIN_per_band_is_failed(band_number_in_bands);
                                return;
                            }
                            // The cached values come from the temporary source, which is not kept
                            // after this call.
                            flux_ADC_per_band[band_number_in_bands] = new_Source.Flux_ADC_in_general_band_set;
                            sigma_in_left_zero_ADC_per_band[band_number_in_bands] = new_Source.Sigma_ADC_in_left_zero_in_general_band_set;
                            sigma_in_right_zero_ADC_per_band[band_number_in_bands] = new_Source.Sigma_ADC_in_right_zero_in_general_band_set;
                            sigma_in_center_ADC_per_band[band_number_in_bands] = new_Source.Sigma_ADC_in_culmination_point_in_general_band_set;
                        }
                    }


                    // The flux and all three sigmas are scaled by the same factor. Example: an ADC
                    // flux of 500 with a factor of 3.4 gives 1700.
                    flux_KELVIN_per_band[band_number_in_bands] = flux_ADC_per_band[band_number_in_bands] * interpolated_ratio;
                    sigma_in_left_zero_KELVIN_per_band[band_number_in_bands] = sigma_in_left_zero_ADC_per_band[band_number_in_bands] * interpolated_ratio;
                    sigma_in_right_zero_KELVIN_per_band[band_number_in_bands] =  sigma_in_right_zero_ADC_per_band[band_number_in_bands] * interpolated_ratio;
                    sigma_in_center_KELVIN_per_band[band_number_in_bands] = sigma_in_center_ADC_per_band[band_number_in_bands] * interpolated_ratio;
                }  
            }


            //-----------------------------------------------------------------------------------------------------
            internal void Calibration_by_sources(List<Current_hour> current_hours, BSA_parameters.BSA3_band band,
                                                 Double Jan_in_ADC,
                                                 out Boolean input_is_correct, out List<string> log)
            {
                // There are no rectangles here. The guards match those of
                // Calibration_by_rectangles, but failures are reported through input_is_correct.
                input_is_correct = true;
                log = new List<String>();
                // The summed band and unfilled bands are rejected in the same way as in the
                // rectangle method.
                if (band.band_number == BSA_parameters.band_quantity_in_one_beam + 1)
                { input_is_correct = false;
                  log.Add("Нельзя откалибровать \'суммарную\' (т.е. 7-ю для коротких данных и 33-ю для длинных) полосу. Вызывайте метод отдельно для каждой полосы.");
                  return; 
                }
                if (band.modul_number == 0)
                {
                    input_is_correct = false;
                    log.Add("Методу передана несформированная полоса.");
                    return;
                }

                // The index search is the same as in the rectangle method. It must succeed because
                // every per-band array is addressed by its result.
                Int32 band_number_in_bands=-1;
                for (Int32 i = 0; i < (Int32)general_band_set_sum_as_set.Count; i++)
                {
                    if (general_band_set_sum_as_set[i]==band)
                    {
                        band_number_in_bands=i;
                        break;
                    }
                }
                if (band_number_in_bands < 0)
                {
                    input_is_correct = false;
                    log.Add("Невозможно осуществить калибровку в следующей полосе:");
                    log.Add(band.inscription);
                    log.Add("т.к. источник не был вырезан из этой полосы.");
                    return;
                }


                // An existing ADC flux is reused. Nothing checks whether a Jan value already
                // exists, so every call recomputes the four *_JAN_per_band values.
                if (flux_ADC_per_band[band_number_in_bands] == null)
                { 
                    // The choice between computing on this instance and cutting a single-band copy
                    // is the same as in the rectangle method.
                    if (general_band_set.Count == 1 && general_band_set[0] == band)
                    {
                        General_or_add_band_set numerator_for_flux = General_or_add_band_set.general_band_set;
                        Count_flux_ADC_and_sigma(numerator_for_flux, out input_is_correct, out log);
                        if (!input_is_correct)
                        {
                            input_is_correct = false;
                            log.Insert(0, "При попытке определить высоту источника в АЦП произошла ошибка:");
                            flux_ADC_per_band_is_failed(band_number_in_bands);
                            flux_KELVIN_per_band_is_failed(band_number_in_bands);
                            return;
                        }
                        flux_ADC_per_band[band_number_in_bands] = flux_ADC_in_general_band_set;
                        sigma_in_left_zero_ADC_per_band[band_number_in_bands] = sigma_ADC_in_left_zero_in_general_band_set;
                        sigma_in_right_zero_ADC_per_band[band_number_in_bands] = sigma_ADC_in_right_zero_in_general_band_set;
                        sigma_in_center_ADC_per_band[band_number_in_bands] = sigma_ADC_in_culmination_point_in_general_band_set;
                    }
                    else
                    {//Полоса из входных параметров не равна 'общей полосе'. Значит нужно пересчитывать поток источника.
                        FileInfo BSA_file = new FileInfo(general_file_way);
                        List<BSA_parameters.BSA3_band> new_general_bands_set = new List<BSA_parameters.BSA3_band>(1);
                        new_general_bands_set.Add(band);
                        Scintillating_source new_Source = new Scintillating_source(BSA_file, 
                            current_hours, this.culmination_moment_number_in_full_record, 
                            new_general_bands_set, null,  Svertka_regime.none,median_filter_was_applied);
                        // On failure here the ADC and JAN slots are marked failed; the Kelvin slot
                        // is not touched.
                        if (!new_Source.Source_is_cutted_from_general_band_set)
                        {
                            input_is_correct = false;                      
                            String[] logs_information = new_Source.Log_clone;
                            log.Add("При попытке вырезать источник из полосы со следующими параметрами: ");
                            log.Add(band.inscription);
                            log.Add("произошла ошибка:");
                            foreach (String condition in logs_information)
                                log.Add(condition);
                            flux_ADC_per_band_is_failed(band_number_in_bands);
                            flux_JAN_per_band_is_failed(band_number_in_bands);
                            return;                           
                        }
                        General_or_add_band_set numerator_for_flux = General_or_add_band_set.general_band_set;
                        // The out flag from Count_flux_ADC_and_sigma becomes the method's result,
                        // so false here has already been returned to the caller.
                        new_Source.Count_flux_ADC_and_sigma(numerator_for_flux, out input_is_correct, out log);
                        if (!input_is_correct)
                        {
                            log.Insert(0, "При попытке вычислить поток источника в АЦП в полосе со следующими параметрами: ");
                            log.Insert(1, band.inscription);
                            log.Insert(2, "произошла ошибка:");
                            flux_ADC_per_band_is_failed(band_number_in_bands);
                            flux_JAN_per_band_is_failed(band_number_in_bands);
                            return;
                        }
                        flux_ADC_per_band[band_number_in_bands] = new_Source.Flux_ADC_in_general_band_set;
                        sigma_in_left_zero_ADC_per_band[band_number_in_bands] = new_Source.Sigma_ADC_in_left_zero_in_general_band_set;
                        sigma_in_right_zero_ADC_per_band[band_number_in_bands] = new_Source.Sigma_ADC_in_right_zero_in_general_band_set;
                        sigma_in_center_ADC_per_band[band_number_in_bands] = new_Source.Sigma_ADC_in_culmination_point_in_general_band_set;
                    }
                }


                // The correction depends on delta_current_year_sec and the band number, and the
                // ADC values are divided by it after scaling.
                Double correction = Band_calibration_by_sources.Correction_for_this_source(delta_current_year_sec, band.band_number);
                // Example: an ADC flux of 500 with Jan_in_ADC = 0.02 and a correction of 1.25
                // gives 500 × 0.02 / 1.25 = 8. The three sigmas use the same factor.
                flux_JAN_per_band[band_number_in_bands] = flux_ADC_per_band[band_number_in_bands] * Jan_in_ADC / correction;
                sigma_in_left_zero_JAN_per_band[band_number_in_bands] = sigma_in_left_zero_ADC_per_band[band_number_in_bands] * Jan_in_ADC / correction;
                sigma_in_right_zero_JAN_per_band[band_number_in_bands] =  sigma_in_right_zero_ADC_per_band[band_number_in_bands] * Jan_in_ADC / correction;
                sigma_in_center_JAN_per_band[band_number_in_bands] = sigma_in_center_ADC_per_band[band_number_in_bands] * Jan_in_ADC / correction;
            }
            
        }
    }
}
