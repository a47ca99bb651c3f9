/*
 * Finds the receiver bands whose ideal declinations lie closest to a source declination, and loads
 * the declination ranges file that must cover the whole diagram. Nearest_bands,
 * Nearest_bands_had_this_number and Registrator_number all read the shared static array
 * bands_sorted_by_declination, and their binary searches need it sorted ascending by
 * ideal_declination. Registrator_number simply calls Nearest_bands with the nearest variant and
 * one group. Nearest_beam_BSA2 works on the separate table ideal_beam_declinations_BSA2.
 * Declinations are whole arcseconds, so 3600 is one degree and 324000 is 90 degrees. Input
 * problems are reported through input_is_correct with a message or log text, so callers must check
 * the flag before using the other outputs.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;


namespace bsaips {
    public partial class Form1 : System.Windows.Forms.Form {
        public static partial class BSA_parameters {

            /// <summary>
            /// Находит полосы, ближайшие к склонению delta_current_year_sec, в соответствии с вариантом variant.
            /// Также возвращает расстояние до ближайшей полосы в коллекции и ближайшую полосу другой диаграммы.
            /// </summary>
            internal static void Nearest_bands(Declination_diapason_and_bands.Band_set_variants variant, double delta_current_year_sec,//входные параметры, одинаковые во всех перегрузках
                ref int band_quantity_in_collection, out List<BSA3_band> bands, int? start_number, double? distance_sec, //выходной параметр; start_number больше 1; distance - секунды
               out double distance_to_nearest_band_in_this_collection_sec, out BSA3_band next_beam_nearest_band, //выходной параметр
               out bool input_is_correct, out string mistake_information) { //выходной параметр

                // Every output gets a default first, because the validation branches below end the
                // method without assigning them; a caller that ignores input_is_correct gets an
                // empty list and a default band.
                bands = new List<BSA3_band>(); next_beam_nearest_band = new BSA3_band();
                distance_to_nearest_band_in_this_collection_sec = 0;
                input_is_correct = true; mistake_information = "";
                // Upper limit for band_quantity_in_collection in every variant except location,
                // where the count is returned through the ref parameter instead.
                int biggest_band_quantity = 6;
                // The checks run in this order and only the first failing one sets the message;
                // none and numbers are the variants this method cannot serve.
                if (variant == Declination_diapason_and_bands.Band_set_variants.none || variant == Declination_diapason_and_bands.Band_set_variants.numbers) {
                    input_is_correct = false; mistake_information = "Параметру variant передано недопустимое значение 'none' или 'dates'. Задайте любое другое значение.";

                } else if (variant != Declination_diapason_and_bands.Band_set_variants.location && (band_quantity_in_collection < 1 || band_quantity_in_collection > biggest_band_quantity)) {
                    // The count is measured in groups of bands sharing a declination, not in
                    // single bands, as the search loop below shows.
                    input_is_correct = false;
                    mistake_information = "Невозможно выдать " + band_quantity_in_collection + " полос. Задайте количество от 1 до " + biggest_band_quantity;

                } else if (variant == Declination_diapason_and_bands.Band_set_variants.next && !(start_number > 1)) {
                    // start_number is nullable, so a null value also fails here, because a lifted
                    // comparison with null is false.
                    input_is_correct = false;
                    mistake_information = "Если выбран вариант 'next', параметр start_number должен иметь значение, большее единицы";

                } else if ((variant == Declination_diapason_and_bands.Band_set_variants.distance || variant == Declination_diapason_and_bands.Band_set_variants.location) && !distance_sec.HasValue) {
                    // distance mode keeps groups farther than distance_sec and location mode keeps
                    // groups within it, so both need the value.
                    input_is_correct = false; mistake_information = "Если выбран вариант 'distance' или 'location', параметр distance_sec должен иметь значение";

                } else if (Math.Abs(delta_current_year_sec) > 324001) {
                    // 324001 arcseconds is one second past 90 degrees, the largest possible
                    // absolute declination.
                    input_is_correct = false; mistake_information = "Склонение источника не может равняться " + Astrometry.Coordinate_for_print(delta_current_year_sec);

                } else {

                    //сначала ищем самую близкую к нашему источнику полосу:
                    int nearest_band_index = -1;
                    //бинарный поиск:
                    int index = bands_sorted_by_declination.Length / 2, from = 0, till = bands_sorted_by_declination.Length - 1;
                    // Binary search over the ascending table: from and till close in until they
                    // are neighbours, bracketing the declination when it lies inside the table.
                    // For declinations 100, 200, 300, 400 and a source at 260, index 2 (300 > 260)
                    // sets till to 2, index becomes 1, 200 is not above 260 so from becomes 1, and
                    // the loop stops with from 1 and till 2.
                    while (till - from > 1) {
                        if (bands_sorted_by_declination[index].ideal_declination > delta_current_year_sec) till = index;
                        else from = index;
                        index = from + (till - from) / 2;
                    }
                    // The two distances are signed; outside the table one of them goes negative,
                    // and the comparison then still picks the end band.
                    double till_distance = bands_sorted_by_declination[till].ideal_declination - delta_current_year_sec;
                    double from_distance = delta_current_year_sec - bands_sorted_by_declination[from].ideal_declination;
                    // Ties go to till; in the 260 example, 40 against 60 picks index 2
                    // (declination 300), and the distance is 40.
                    if (till_distance > from_distance) nearest_band_index = from;
                    else nearest_band_index = till;
                    double distance = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[nearest_band_index].ideal_declination);

                    // A source more than one degree from every band lies outside the diagram.
                    if (distance > 3600) {
                        input_is_correct = false;
                        mistake_information = "Методу передано склонение " + Astrometry.Coordinate_for_print(delta_current_year_sec) + " в то время как склонение ближайшей полосы " + Astrometry.Coordinate_for_print(bands_sorted_by_declination[nearest_band_index].ideal_declination);
                        mistake_information += "Разница склонений слишком велика.";

                    } else if (variant == Declination_diapason_and_bands.Band_set_variants.location && distance > distance_sec) {
                        // In location mode even the nearest band lies beyond the requested radius,
                        // so no band could be returned.
                        input_is_correct = false;
                        mistake_information = "Методу передано склонение " + Astrometry.Coordinate_for_print(delta_current_year_sec);
                        mistake_information += ". Требуется найти все полосы, лежащие от него не далее чем в " + distance_sec + " секундах,";
                        mistake_information += " но даже склонение ближайшей полосы " + Astrometry.Coordinate_for_print(bands_sorted_by_declination[nearest_band_index].ideal_declination) + " лежит дальше ( в " + distance + " секундах.)";
                    } else {

                        // Both counters measure groups of bands with equal declination (within 1
                        // second): seeked counts groups visited in order of growing distance,
                        // added counts groups copied into bands.
                        int added_bands_quantity = 0 ; int seeked_bands_quantity = 0;
                        // -1 marks that no group has been added yet; the first added group
                        // replaces it, so on success it holds the distance of the closest returned
                        // group.
                        distance_to_nearest_band_in_this_collection_sec = -1;
                        // Stays false until a band whose beam_number differs from the nearest
                        // band's is met in the outward walk; the loop does not stop before that,
                        // even when enough groups are collected.
                        bool next_beam_had_been_found_yet = false;
                        #region Определим диапазон полос, из которого потом будем выбирать ближайшие:

                        int beam_number_of_nearest_band = bands_sorted_by_declination[nearest_band_index].beam_number;

                        // These indices bound the groups already visited: the first moves down,
                        // the second up, and after the two walks below they point at the first
                        // band outside the nearest group on each side, or at -1 and Length.
                        int from_another_array_index = nearest_band_index; int till_another_array_index = nearest_band_index + 1;

                        //нужно ли добавлять в ответ полосы с тем же склонением, что и у ближайшей:
                        bool band_must_be_added;
                        // Decides whether the nearest group itself is returned: yes for location
                        // and nearest, for next only when start_number is 1, and for distance only
                        // when that group lies farther than distance_sec.
                        if (variant == Declination_diapason_and_bands.Band_set_variants.location || variant == Declination_diapason_and_bands.Band_set_variants.nearest || (variant == Declination_diapason_and_bands.Band_set_variants.next && start_number == 1))
                            band_must_be_added = true;
                        else
                            band_must_be_added = variant == Declination_diapason_and_bands.Band_set_variants.distance && Math.Abs(bands_sorted_by_declination[from_another_array_index].ideal_declination - delta_current_year_sec) > distance_sec;

                        //вниз:
                        while (Math.Abs(bands_sorted_by_declination[from_another_array_index].ideal_declination - bands_sorted_by_declination[nearest_band_index].ideal_declination) < 1) {
                            // The downward walk starts at the nearest band itself, so whenever the
                            // group is added bands[0] is exactly that band; Registrator_number
                            // relies on this.
                            if (band_must_be_added) bands.Add(bands_sorted_by_declination[from_another_array_index]);
                            from_another_array_index--;
                            // At the bottom of the array the index stays at -1, which the loop
                            // below treats as nothing left below.
                            if (from_another_array_index < 0) break;
                        }
                        //вверх:
                        if (till_another_array_index < bands_sorted_by_declination.Length)
                            while (Math.Abs(bands_sorted_by_declination[till_another_array_index].ideal_declination - bands_sorted_by_declination[nearest_band_index].ideal_declination) < 1) {
                                // Same walk upward over the bands within 1 second of the nearest
                                // declination.
                                if (band_must_be_added) bands.Add(bands_sorted_by_declination[till_another_array_index]);
                                till_another_array_index++;
                                // At the top of the array the index stays equal to Length, marking
                                // that side as spent.
                                if (till_another_array_index == bands_sorted_by_declination.Length) break;
                            }

                        // The nearest group counts as the first visited group whether or not it
                        // was added.
                        seeked_bands_quantity++;
                        if (band_must_be_added) {
                            added_bands_quantity++; distance_to_nearest_band_in_this_collection_sec = distance;
                        }

                        //for из-за неопределенности количества ближайших полос:
                        for (int nearest_index = 0; nearest_index < bands_sorted_by_declination.Length; nearest_index++) {
                            // Outside location mode the search ends only when the requested number
                            // of groups is reached and a band of another beam has been seen. The
                            // loop bound is the table length because each pass consumes at least
                            // one band, which is enough to exhaust the array.
                            if (variant != Declination_diapason_and_bands.Band_set_variants.location && added_bands_quantity == band_quantity_in_collection && next_beam_had_been_found_yet)
                                break;
                            bool looking_from_less_declinations = true; //полосы с меньшими склонениями.
                            // With nothing left below the search turns upward, and if both sides
                            // are spent it stops.
                            if (from_another_array_index < 0) {
                                looking_from_less_declinations = false;
                                if (till_another_array_index > bands_sorted_by_declination.Length - 1) {
                                    break; //достигли наибольшего индекса - нечего брать больше:
                                }
                            }
                            //выбираем, какие полосы - с меньшими склонениями или с большими брать:
                            if (from_another_array_index >= 0 && till_another_array_index < bands_sorted_by_declination.Length) {
                                // Both sides remain, so the closer group is taken, with ties going
                                // to the lower declinations. In the 260 example, after the group
                                // at 300, the band at 200 (60 away) beats the one at 400 (140
                                // away).
                                double distance1 = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[from_another_array_index].ideal_declination);
                                double distance2 = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[till_another_array_index].ideal_declination);
                                if (distance1 > distance2) //полоса с меньшим склонением дальше:
                                    looking_from_less_declinations = false;
                            }
                            // Start of the chosen group, on the side picked above.
                            int array_index_of_choosed_band = from_another_array_index;
                            if (!looking_from_less_declinations)
                                array_index_of_choosed_band = till_another_array_index;
                            double choosen_band_declination = bands_sorted_by_declination[array_index_of_choosed_band].ideal_declination;
                            // One distance serves the whole group, because its bands share
                            // choosen_band_declination within 1 second.
                            double current_distance = Math.Abs(choosen_band_declination - delta_current_year_sec);
                            // Groups are visited in order of growing distance, so once one lies
                            // beyond the radius the rest do too; the walk still goes on until a
                            // band of another beam is found, so next_beam_nearest_band may lie
                            // outside the radius.
                            if (variant == Declination_diapason_and_bands.Band_set_variants.location && current_distance > distance_sec && next_beam_had_been_found_yet) 
                                break;//мы проверяли полосы со всё более далёкими склонениями - и они уже дальше distance_sec - хватит их проверять.


                            //добавление идёт не по отдельности, а целыми блоками полос с одинаковым склонением:
                            while (Math.Abs(choosen_band_declination - bands_sorted_by_declination[array_index_of_choosed_band].ideal_declination) < 1) {
                                // The rule is evaluated per band, but its inputs do not change
                                // inside a block, so a whole group is taken or skipped. For next,
                                // the current group is number seeked_bands_quantity + 1, so with
                                // start_number 3 and a count of 2 the first two groups are skipped
                                // and the third and fourth taken. For distance, only groups
                                // strictly farther than distance_sec are taken; for location,
                                // groups within distance_sec plus a 1 second allowance.
                                band_must_be_added = (variant == Declination_diapason_and_bands.Band_set_variants.location && current_distance < distance_sec + 1) ||
                                    (variant == Declination_diapason_and_bands.Band_set_variants.nearest && added_bands_quantity < band_quantity_in_collection) ||
                                    (variant == Declination_diapason_and_bands.Band_set_variants.next && seeked_bands_quantity + 1 >= start_number && added_bands_quantity < band_quantity_in_collection) ||
                                    (variant == Declination_diapason_and_bands.Band_set_variants.distance && Math.Abs(choosen_band_declination - delta_current_year_sec) > distance_sec && added_bands_quantity < band_quantity_in_collection);
                                //добавляем в ответ:
                                if (band_must_be_added) {
                                    bands.Add(bands_sorted_by_declination[array_index_of_choosed_band]);
                                    // Set only while no group has been added, which makes it the
                                    // distance of the closest added group.
                                    if (distance_to_nearest_band_in_this_collection_sec < 0) distance_to_nearest_band_in_this_collection_sec = current_distance;
                                }

                                // The first band of a different beam met in this walk becomes
                                // next_beam_nearest_band; bands of the nearest group are never
                                // examined for this, since the walks above do not check
                                // beam_number.
                                if (!next_beam_had_been_found_yet && bands_sorted_by_declination[array_index_of_choosed_band].beam_number != beam_number_of_nearest_band) {        //находим ближайшую полосу другой диаграммы:
                                    next_beam_nearest_band = bands_sorted_by_declination[array_index_of_choosed_band];
                                    next_beam_had_been_found_yet = true;
                                }

                                //сдвигаемся на одну позицию вправо или влево в массиве с полосами:
                                if (looking_from_less_declinations) {
                                    // Stepping outward leaves the index one past the group, which
                                    // is where the next pass must resume on this side.
                                    array_index_of_choosed_band--;
                                    if (array_index_of_choosed_band < 0) {
                                        break;  //достигли самого левого элемента в массиве - нечего выбирать дальше влево
                                    }
                                } else {
                                    array_index_of_choosed_band++;
                                    // Reaching either end of the table ends the group; the stored
                                    // index is then -1 or Length, which marks that side as spent.
                                    if (array_index_of_choosed_band > bands_sorted_by_declination.Length - 1) {
                                        break;//достигли самого правого элемента в массиве  - нечего выбирать дальше вправо
                                    }
                                }


                            }
                            //нужно изменить эти переменные, иначе зациклимся:
                            seeked_bands_quantity++;
                            // Store the position just past the consumed group on the side that was
                            // used.
                            if (looking_from_less_declinations)
                                from_another_array_index = array_index_of_choosed_band;
                            else till_another_array_index = array_index_of_choosed_band;
                            // Counted once per group, because band_must_be_added holds the value
                            // from the group's last band, which equals that of all its bands.
                            if (band_must_be_added) added_bands_quantity++;
                        }

                        // In location mode the number of groups found goes back to the caller
                        // through the ref parameter.
                        if (variant == Declination_diapason_and_bands.Band_set_variants.location)
                            band_quantity_in_collection = added_bands_quantity;
                        else if(added_bands_quantity != band_quantity_in_collection)
                            System.Windows.Forms.MessageBox.Show("Unexpected error: the number of pages that are ordered are not the same.");


                        #endregion

                    }//склонение ближе 3600 секунд.

                }

            }
            /// <summary>
            /// Возвращает полосу с заданным номером, склонение которой наиболее близко к заданному склонению (то есть возвращает полосу, определяемую данным номером и данным склонением).
            /// </summary>
            internal static void Nearest_bands_had_this_number(double delta_current_year_sec, int band_number, out BSA3_band band, out bool input_is_correct, out string mistake_information) {

                input_is_correct = true; mistake_information = ""; band = new BSA3_band();
                // band_number must be a position within one beam, from 1 to
                // band_quantity_in_one_beam.
                if (band_number < 1 || band_number > band_quantity_in_one_beam) {
                    input_is_correct = false;
                    mistake_information = "номер полосы не может быть равен " + band_number + ". Он должен лежать в пределах от 1 до " + band_quantity_in_one_beam;
                } else if (Math.Abs(delta_current_year_sec) > 324001) {
                    input_is_correct = false; mistake_information = "Склонение источника не может равняться " + Astrometry.Coordinate_for_print(delta_current_year_sec);
                } else {
                    int nearest_band_index = -1;
                    //бинарный поиск:
                    int index = bands_sorted_by_declination.Length / 2, from = 0, till = bands_sorted_by_declination.Length - 1;
                    // Same binary search and nearest-band choice as in Nearest_bands, with the
                    // same tie rule.
                    while (till - from > 1) {
                        if (bands_sorted_by_declination[index].ideal_declination > delta_current_year_sec) till = index;
                        else from = index;
                        index = from + (till - from) / 2;
                    }
                    double till_distance = bands_sorted_by_declination[till].ideal_declination - delta_current_year_sec;
                    double from_distance = delta_current_year_sec - bands_sorted_by_declination[from].ideal_declination;
                    if (till_distance > from_distance) nearest_band_index = from;
                    else nearest_band_index = till;
                    double distance = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[nearest_band_index].ideal_declination);

                    // More than one degree from every band means the source is outside the
                    // diagram.
                    if (distance > 3600) {
                        input_is_correct = false;
                        mistake_information = "Методу передано склонение " + Astrometry.Coordinate_for_print(delta_current_year_sec) + " в то время как склонение ближайшей полосы " + Astrometry.Coordinate_for_print(bands_sorted_by_declination[nearest_band_index].ideal_declination);
                        mistake_information += "Разница склонений слишком велика.";

                    } else if (bands_sorted_by_declination[nearest_band_index].band_number == band_number) {//ближайшая полоса имеет нужный номер:
                        // The nearest band already carries the wanted number, so no scan is
                        // needed.
                        band = bands_sorted_by_declination[nearest_band_index];
                    } else {//ближайшая полоса не является искомой: - значит нужно ближайшую искомую:
                        #region поиск ближайшей полосы с заданным номером

                        // The large value means not found on this side; if only one side finds the
                        // number, its real distance is smaller and wins the comparison below.
                        double from_distance_new = 100000000000; //инициализируем большим числом:

                        // Scans downward from just below the nearest band to the first band with
                        // the wanted number, which, the table being sorted, is the closest such
                        // band below.
                        int index1 = nearest_band_index - 1;
                        //поиск в сторону меньших склонений:
                        while (index1 >= 0) {
                            if (bands_sorted_by_declination[index1].band_number == band_number) {
                                from_distance_new = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[index1].ideal_declination);
                                break;
                            }
                            index1--;
                        }
                        //поиск в сторону больших склонений:
                        double till_distance_new = 100000000000; //инициализируем большим числом:
                        // Same scan upward from just above the nearest band.
                        int index2 = nearest_band_index + 1;
                        while (index2 < bands_sorted_by_declination.Length) {
                            if (bands_sorted_by_declination[index2].band_number == band_number) {
                                till_distance_new = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[index2].ideal_declination);
                                break;
                            }
                            index2++;
                        }

                        int chosen_index;
                        // Ties go to the lower side. With matching bands at 200 and 330 and a
                        // source at 260, 60 against 70 picks the band at 200.
                        if (from_distance_new > till_distance_new)
                            chosen_index = index2;  //ближайшая полоса с искомым номером - выше по массиву
                        else chosen_index = index1;//ближайшая полоса с искомым номером - ниже по массиву

                        band = bands_sorted_by_declination[chosen_index];
                        #endregion
                    }

                }

            }
            /// <summary>
            /// Определяет номер регистратора приёмника для ближайшей к склонению полосы.
            /// </summary>
            internal static int Registrator_number(double delta_current_year_sec, out bool input_is_correct, out string mistake_information) {

                List<BSA3_band> bands; BSA3_band next_beam_nearest_band; double distance_to_nearest_band_in_this_collection_sec;
                // One group of the nearest variant; start_number and distance_sec are not used by
                // that variant, so null passes validation.
                int band_quantity_in_collection = 1;
                Nearest_bands(Declination_diapason_and_bands.Band_set_variants.nearest, delta_current_year_sec, ref band_quantity_in_collection, out bands, null, null, out distance_to_nearest_band_in_this_collection_sec, out next_beam_nearest_band, out input_is_correct, out mistake_information);
                // bands[0] is the nearest band itself, because Nearest_bands adds the nearest
                // group starting from that band; 0 is returned on failure.
                if (!input_is_correct) return 0;
                else return bands[0].registrator_number;

            }

            /// <summary>
            /// Finds, among beams 1 to 16 of ideal_beam_declinations_BSA2, the closest beam to a
            /// declination in arcseconds (general) and the second closest (additional), with their
            /// distances. Rejected input leaves the numbers at -1 and the distances at 0; when the
            /// closest beam is over one degree away, only general_beam_number is filled.
            /// </summary>
            internal static void Nearest_beam_BSA2(double d_current_year_sec, out int general_beam_number, out int additional_beam_number, out double distance_to_general_beam_sec, out double distance_to_additional_beam_sec, out bool input_is_correct, out string mistake_information) {
                input_is_correct = true; mistake_information = "";

                general_beam_number = -1; additional_beam_number = -1; distance_to_general_beam_sec = 0; distance_to_additional_beam_sec = 0;
                if (Math.Abs(d_current_year_sec) > 324001) {
                    // The message shows the declination converted to degrees.
                    input_is_correct = false; mistake_information = "Склонение не может быть равно " + (d_current_year_sec / 3600) + " градусов.";
                } else {

                    //посчитаем расстояние до ближайших диаграмм:
                    double[] distances = new double[17];
                    for (int i = 1; i < distances.Length; i++) {
                        // Index i is the beam number, so slot 0 holds no beam.
                        distances[i] = Math.Abs(ideal_beam_declinations_BSA2[i] - d_current_year_sec);
                    }
                    // Slot 0 gets 100000 seconds so that it sorts after every beam nearer than
                    // that; its beam number stays 0.
                    distances[0] = 100000;

                    int[] beam_numbers = new int[17];
                    for (int i = 1; i < beam_numbers.Length; i++) beam_numbers[i] = i;
                    // Sorts the distances ascending and reorders beam_numbers the same way, so
                    // beam_numbers[k] is the beam at distances[k]. Beam 4 at 50 seconds and beam 5
                    // at 2000, with no other beam nearer, end up at positions 0 and 1.
                    Array.Sort(distances, beam_numbers);
                    general_beam_number = beam_numbers[0];
                    // The general beam number is kept even on rejection, so the message can show
                    // its declination.
                    if (distances[0] > 3600) {
                        input_is_correct = false;
                        double degree, minute, second;
                        // Coordinate_reduction splits arcseconds into degrees, minutes and
                        // seconds, each printed with at least two digits.
                        Astrometry.Coordinate_reduction(d_current_year_sec, out degree, out minute, out second);
                        mistake_information = "Склонение источника на год наблюдения " + ((int)degree).ToString("d2") + " " + ((int)minute).ToString("d2") + " " + ((int)second).ToString("d2") + ", ";
                        Astrometry.Coordinate_reduction(ideal_beam_declinations_BSA2[general_beam_number], out degree, out minute, out second);
                        mistake_information += " в то время как склонение ближайшего луча " + ((int)degree).ToString("d2") + " " + ((int)minute).ToString("d2") + " " + ((int)second).ToString("d2") + ". Вероятно, источник лежит за пределами диаграммы.";
                    } else {
                        distance_to_general_beam_sec = distances[0];
                        additional_beam_number = beam_numbers[1];
                        distance_to_additional_beam_sec = distances[1];
                    }
                }

            }
            /// <summary>
            /// Вычитывает из файла данные о полосах, расположении регистраторов, о времени отвлечения регистратора для записей выбранного типа (SHORT или LONG)
            /// </summary>
            internal static Declination_diapason_and_bands[] Declination_and_bands_file_reading(out bool input_is_correct, out List<string> log) {

                input_is_correct = true;
                log = new List<string>();
                List<string> mistake;
                // Bounds of the header line being parsed, in arcseconds.
                int from = 0; int till = 0;
                string mistake_information_loc;
                string[] lines;
                // Reads the file named declination_and_bands from the program's directory into
                // lines.
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + System.IO.Path.DirectorySeparatorChar + "declination_and_bands", out lines, out input_is_correct, out mistake_information_loc);

                if (!input_is_correct) {
                    log.Add("При попытке прочитать файл " + Settings.way_to_exe_file_directory + "\\declination_and_bands произошла ошибка:");
                    log.Add(mistake_information_loc);
                    return null;
                }
                // An empty file is rejected before any parsing.
                if (lines == null || lines.Length == 0) {
                    input_is_correct = false;
                    log.Add("Файл " + Settings.way_to_exe_file_directory + "\\declination_and_bands пуст или не прочитан.");
                    return null;
                }

                // ans collects built prescriptions; similar_strings keeps lines that look like
                // range headers but failed, for the final log; found_string holds the lines of the
                // prescription being collected, its header first.
                List<Declination_diapason_and_bands> ans = new List<Declination_diapason_and_bands>();
                List<string> similar_strings = new List<string>();
                List<string> found_string = new List<string>();
                // Turns true at the first valid header; opened_from and opened_till keep that
                // header's range until the next header closes it.
                bool opened_diapason = false;
                int opened_from = 0;
                int opened_till = 0;

                foreach (string line in lines) {
                    if (line == null) continue;
                    string l = line.TrimStart();
                    // Leading spaces are dropped first, so a line whose first visible character is
                    // ! is a comment.
                    if (l == "" || l[0] == '!') continue;//в этой строке ничего нет или это комментарий - нам эта строка не нужна

                    //есть ли начало диапазона склонений?
                    Regex reg = new Regex("from(\\s*-*\\d{1,2}){3}");
                    // A header needs from followed by three numbers of one or two digits, each
                    // with optional spaces and minus signs before it, as in from -05 30 00.
                    Match match = reg.Match(l);
                    // A non-header line belongs to the open prescription, if any; before the first
                    // header it is dropped, and if it merely contains from it is kept as a near
                    // miss.
                    if (!match.Success) {
                        Regex reg1 = new Regex("from");
                        if (reg1.IsMatch(l)) similar_strings.Add(l);
                        if (opened_diapason) found_string.Add(l);
                        continue; // шаблон не найден
                    }

                    string m = match.ToString();
                    Regex reg0 = new Regex("-");
                    // Any minus inside the match negates the whole value, so only the degrees need
                    // to carry the sign.
                    bool less0 = reg0.IsMatch(m);
                    string[] parts = m.Split(new string[] { "from", "-", " " }, StringSplitOptions.RemoveEmptyEntries);
                    // Parts are degrees, minutes and seconds: from -05 30 00 splits into 05, 30
                    // and 00, giving 5*3600 + 30*60 + 0 = 19800, and the minus makes it -19800.
                    from = int.Parse(parts[0]) * 3600 + int.Parse(parts[1]) * 60 + int.Parse(parts[2]);
                    if (less0) from = -from;
                    // A range start beyond 90 degrees rejects this line as a header only; it still
                    // joins the open prescription as a body line.
                    if (Math.Abs(from) > 324000) {
                        similar_strings.Add(l); similar_strings.Add("Начало диапазона склонений не может быть равно " + (from / 3600) + " градусов.");
                        if (opened_diapason) found_string.Add(l);
                        continue;//эта строка не прочитана - плохие данные - не в диапазоне
                    }

                    //look other part of diapason:
                    reg = new Regex("to(\\s*-*\\d{1,2}){3}");
                    // The end of the range is parsed with the same pattern after to.
                    match = reg.Match(l);
                    if (!match.Success) {
                        similar_strings.Add(l); similar_strings.Add("Не найден конец диапазона склонений");
                        if (opened_diapason) found_string.Add(l);
                        continue;//эта строка не прочитана - нет границы диапазона склонений
                    }

                    m = match.ToString();
                    less0 = reg0.IsMatch(m);
                    parts = m.Split(new string[] { "to", "-", " " }, StringSplitOptions.RemoveEmptyEntries);
                    till = int.Parse(parts[0]) * 3600 + int.Parse(parts[1]) * 60 + int.Parse(parts[2]);
                    if (less0) till = -till;
                    if (Math.Abs(till) > 324000) {
                        similar_strings.Add(l); similar_strings.Add("Конец диапазона склонений не может быть равен " + (till / 3600) + " градусов.");
                        if (opened_diapason) found_string.Add(l);
                        continue;//эта строка не прочитана - плохие данные - не в диапазоне
                    }
                    // Bounds may be written in either order; they are swapped so that from is the
                    // smaller.
                    if (from > till) {
                        int temp = from;
                        from = till;
                        till = temp;
                    }

                    // The first header only opens a prescription; nothing is built until the next
                    // header or the end of the file.
                    if (!opened_diapason) {
                        opened_diapason = true;
                        opened_from = from;
                        opened_till = till;
                        found_string.Add(l);
                        continue;
                    }


                    //Открыто другое предписание - строки предыдущего предписания собраны целиком -
                    // надо считать данные из этих строк:
                    Declination_diapason_and_bands opened_command =
                    new Declination_diapason_and_bands(opened_from, opened_till, found_string, out input_is_correct, out mistake);
                    // A new header closes the previous prescription, built from its header and
                    // body lines; an error there aborts the whole reading with null, logging the
                    // first and last of its lines and the constructor's messages.
                    if (!input_is_correct) {
                        log.Add("При попытке найти предписание начиная со строки"); log.Add(found_string[0]);
                        log.Add("и заканчивая строкой"); log.Add(found_string[found_string.Count - 1]);
                        log.Add("произошла ошибка:"); log.AddRange(mistake);
                        return null;
                    }
                    // The new header becomes the open prescription with a fresh line list.
                    opened_from = from; opened_till = till;
                    ans.Add(opened_command);
                    found_string.Clear(); found_string.Add(l);

                }
                // found_string is empty only when no valid header was ever met, because body lines
                // are kept only after one.
                if (found_string.Count == 0) {
                    input_is_correct = false;
                    log.Add("В файле не найдено ни одной строки, которую можно прочитать как задание диапазона склонений.");
                    return null;
                }
                //последнее открытое предписание:
                Declination_diapason_and_bands last_command =
                        new Declination_diapason_and_bands(opened_from, opened_till, found_string, out input_is_correct, out mistake);
                // The last prescription has no following header, so it is built here after the
                // loop, with the same error handling.
                if (!input_is_correct) {
                    log.Add("При попытке найти предписание начиная со строки"); log.Add(found_string[0]);
                    log.Add("и заканчивая строкой"); log.Add(found_string[found_string.Count - 1]);
                    log.Add("произошла ошибка:"); log.AddRange(mistake);
                    return null;
                }
                ans.Add(last_command);

                if (ans.Count == 0) {
                    log.Add("В файле не найдено ни одной строки, которая могла быть прочитана как задание диапазона склонений.");
                    log.Add("Список похожих, но не подошедших строк:");
                    log.AddRange(similar_strings);
                    return null;
                }
                //отсортируем ответ по началам диапазонов склонений:
                int[] to_sort_by_release_amount = new int[ans.Count];
                // Sorting keys are the range starts; remember_new_indexes, sorted along with them,
                // records where each prescription came from.
                for (int ll = 0; ll < to_sort_by_release_amount.Length; ll++) to_sort_by_release_amount[ll] = ans[ll].delta_begin_sec;
                int[] remember_new_indexes = new int[to_sort_by_release_amount.Length];
                for (int ll = 0; ll < remember_new_indexes.Length; ll++) remember_new_indexes[ll] = ll;
                // Array.Sort reorders both arrays by the keys, so output[ll] becomes the
                // prescription with the ll-th smallest start.
                Array.Sort(to_sort_by_release_amount, remember_new_indexes);

                Declination_diapason_and_bands[] output = new Declination_diapason_and_bands[ans.Count];
                for (int ll = 0; ll < remember_new_indexes.Length; ll++) output[ll] = ans[remember_new_indexes[ll]];

                //сбор данных сделан
                //проверяем, что все данные о склонениях собраны - покрыт весь диапазон возможных склонений
                if (output[0].delta_begin_sec > min_declination_sec) { //input error
                    // The ranges must reach down to min_declination_sec, the lowest declination of
                    // the diagram.
                    input_is_correct = false;
                    int deg, min, sec;
                    Astrometry.Coordinate_reduction(output[0].delta_begin_sec, out deg, out min, out sec);
                    mistake_information_loc = "Минимальное указанное в файле склонение равно " + Astrometry.Coordinate_for_print(output[0].delta_begin_sec) + ", в то время как минимальное склонение диаграммы равно " + Astrometry.Coordinate_for_print(min_declination_sec);
                    mistake_information_loc += ". Указанные склонения должны покрывать всю диаграмму. Уменьшите минимальное склонение до нужного значения.";
                    log.Add(mistake_information_loc);
                    return null;
                }

                //нет ли разрывов и перекрытий между диапазонами склонений:
                for (int ll = 0; ll < output.Length - 1; ll++) {
                    // Ranges hold whole seconds with inclusive ends, so each must begin exactly
                    // one second after the previous ends. An end of 3599 with a next start of 3600
                    // gives 1 and passes; a start of 3590 gives -9, an overlap of 10 seconds (3590
                    // to 3599); a start of 3610 gives 11, a gap of 10 seconds (3600 to 3609).
                    int diapason_distance = output[ll + 1].delta_begin_sec - output[ll].delta_end_sec;
                    if (diapason_distance != 1) {//внутри файла произошла ошибка
                        input_is_correct = false;
                        string str1 = Astrometry.Coordinate_for_print(output[ll].delta_end_sec);
                        string str2 = Astrometry.Coordinate_for_print(output[ll + 1].delta_begin_sec);
                        log.Add("Один из диапазонов склонений заканчивается склонением " + str1 + ", а следующий начинается склонением " + str2);
                        if (diapason_distance < 1) log.Add("Эти дапазоны   перекрываются на " + (Math.Abs(diapason_distance) + 1)+ " секунд. Диапазоны, указанные в файле, должны в совокупности покрывать всю диаграмму направленности, но не перекрываться.");
                        else log.Add("Между этими диапазонами зазор в " + (diapason_distance - 1) + " секунд. Зазор между соседними диапазонами должен составлять ровно 1 секунду.");
                        return null;
                    }
                }
                // The last range must reach up to max_declination_sec.
                if (output[output.Length - 1].delta_end_sec < max_declination_sec) { //input error
                    input_is_correct = false;
                    mistake_information_loc = "Максимальное указанное в файле склонение равно " + Astrometry.Coordinate_for_print(output[output.Length - 1].delta_end_sec) + ", в то время как максимальное склонение диаграммы равно ";
                    mistake_information_loc += Astrometry.Coordinate_for_print(max_declination_sec) + ". Указанные склонения должны покрывать всю диаграмму. Увеличьте максимальное склонение до нужного значения.";
                    log.Add(mistake_information_loc);
                    return null;
                }
                // The returned array is sorted by range start, runs from the diagram's lowest to
                // highest declination without gaps or overlaps, and input_is_correct is true at
                // this point.
                return output;

            }
        }
    }
}
