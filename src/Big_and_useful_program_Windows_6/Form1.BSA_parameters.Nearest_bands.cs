/*
 * Finds receiver bands and beams near a source's declination, and loads the declination ranges
 * file. Nearest_bands, Nearest_bands_had_this_number and Registrator_number share one approach. A
 * binary search over the shared array bands_sorted_by_declination, which is sorted in ascending
 * order, finds the closest band. The code then walks outward from it. Nearest_beam_BSA2 works on
 * the separate table ideal_beam_declinations_BSA2. Declination_and_bands_file_reading parses the
 * file into ranges, sorts them and checks that they cover the diagram without gaps or overlaps.
 * Most methods report failure through input_is_correct and a message text instead of throwing, and
 * declinations are measured in arcseconds throughout.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        public static partial class BSA_parameters
        {
            /// <summary>
            /// We usually need to find several bands, that lie close 
            /// to the source's declination. This method gets the source's declination 
            /// and find cloosest band to it. Then the method add band to collection, if its number is correct
            /// 
            /// variant == Band_set_variants.location uses distance_sec parameter, that is in up to 3600
            /// variant == Band_set_variants.nearest will find cloosest band always, even if it lies thousand of seconds from declination
            /// </summary>
            internal static void Nearest_bands(
                Declination_diapason_and_bands.Band_set_variants variant,
                double delta_current_year_sec, ref int band_quantity_in_collection, out List<BSA3_band> bands,
                int? start_number, double? distance_sec, out double distance_to_nearest_band_in_this_collection_sec, out BSA3_band next_beam_nearest_band,
                out bool input_is_correct, out string mistake_information)
            {
                // Upper limit on how many declination groups may be requested for every variant
                // except location, whose count is an output.
                int band_quantity_max_without_long_pause = 6;
                // For long rounded data the requested count is replaced before validation, so the
                // override is checked too. Because the parameter is ref, the caller also sees the
                // new value.
                if (choosed_data_type == Date_type.long_rounded)
                {
                    // This assignment ignores whatever count the caller passed in.
                    band_quantity_in_collection = band_quantity_in_long_data;
                }

                // Every out value is set before the first early return. On any failure the caller
                // gets an empty list, a default next-beam band and a zero distance.
                bands = new List<BSA3_band>();
                next_beam_nearest_band = new BSA3_band();
                distance_to_nearest_band_in_this_collection_sec = 0;
                input_is_correct = true;
                mistake_information = "";

                //choosed variant cannot be equal to none (obviously is so) or dates
                if (variant == Declination_diapason_and_bands.Band_set_variants.none ||
                    variant == Declination_diapason_and_bands.Band_set_variants.dates
                    )
                {
                    // The none and dates variants have no meaning for this search.
                    input_is_correct = false;
                    mistake_information = "Параметру variant передано недопустимое значение 'none' или 'dates'. Задайте любое другое значение.";
                    return;
                }

                //If choosed variant is not Band_set_variants.location, proper band quantity is used
                if (variant != Declination_diapason_and_bands.Band_set_variants.location &&
                    (band_quantity_in_collection < 1 || band_quantity_in_collection > band_quantity_max_without_long_pause)
                    )
                {
                    // The location variant skips this range check because it reports its own count
                    // at the end.
                    input_is_correct = false;
                    mistake_information = "Невозможно выдать " + band_quantity_in_collection + " полос. Задайте количество от 1 до " + band_quantity_max_without_long_pause;
                    return;
                }

                // The next variant needs start_number above one. A null start_number makes the
                // lifted comparison false, so null is rejected here as well.
                if (variant == Declination_diapason_and_bands.Band_set_variants.next &&
                    !(start_number > 1)
                    )
                {
                    input_is_correct = false;
                    mistake_information = "Если выбран вариант 'next', параметр start_number должен иметь значение, большее единицы";
                    return;
                }

                // The distance and location variants compare band distances against distance_sec,
                // so it must be present. The nearest and next variants never read it.
                if (
                    (variant == Declination_diapason_and_bands.Band_set_variants.distance ||
                    variant == Declination_diapason_and_bands.Band_set_variants.location) &&
                    distance_sec == null
                    )
                {
                    input_is_correct = false;
                    mistake_information =
                        "Если выбран вариант 'distance' или 'location', параметр distance_sec должен иметь значение";
                    return;
                }

                // The limit is 90 degrees, or 324000 arcseconds, plus one second of tolerance.
                if (Math.Abs(delta_current_year_sec) > 90 * 3600 + 1)
                {
                    input_is_correct = false;
                    mistake_information = "Склонение источника не может равняться " + Astrometry.Coordinate_for_print(delta_current_year_sec);
                    return;
                }

                //We find band, that has the closets declination using binary search
                //bands_sorted_by_declination was sorted by declination, ascending order
                int cloosest_band_index = -1;
                // The binary search keeps index_2 on the lower side and index_3 on the upper side
                // of the source declination, halving the gap until they are adjacent. Example:
                // with eight bands the search starts at index 4, and if that band lies above the
                // source, index_3 becomes 4 and index_1 becomes 2.
                int index_1 = bands_sorted_by_declination.Length / 2;
                int index_2 = 0;
                int index_3 = bands_sorted_by_declination.Length - 1;
                while (index_3 - index_2 > 1)
                {
                    if (bands_sorted_by_declination[index_1].ideal_declination > delta_current_year_sec)
                    {
                        index_3 = index_1;
                    }
                    else
                    {
                        index_2 = index_1;
                    }
                    index_1 = index_2 + (index_3 - index_2) / 2;
                }

                // distance_1 measures upward to index_3 and distance_2 measures downward from
                // index_2. One of them goes negative when the source lies outside the array's
                // range. Below all bands, distance_2 is negative and band 0 is picked. Above all
                // bands, distance_1 is negative and the last band is picked. An exact tie picks
                // the upper band.
                double distance_1 = bands_sorted_by_declination[index_3].ideal_declination - delta_current_year_sec;
                double distance_2 = delta_current_year_sec - bands_sorted_by_declination[index_2].ideal_declination;
                //Declination can due between two numbers, so we compare them
                if (distance_1 > distance_2)
                {
                    cloosest_band_index = index_2;
                }
                else
                {
                    cloosest_band_index = index_3;
                }

                // The distance is recomputed as an absolute value. A closest band more than 3600
                // seconds (one degree) away fails every variant, nearest included.
                distance_1 = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[cloosest_band_index].ideal_declination);
                if (distance_1 > 3600)
                {
                    input_is_correct = false;
                    mistake_information = "Методу передано склонение " + Astrometry.Coordinate_for_print(delta_current_year_sec) +
                        " в то время как склонение ближайшей полосы " + Astrometry.Coordinate_for_print(bands_sorted_by_declination[cloosest_band_index].ideal_declination);
                    mistake_information += "Разница склонений слишком велика.";
                    return;
                }
                else if (variant == Declination_diapason_and_bands.Band_set_variants.location && distance_1 > distance_sec)
                {
                    // For the location variant, if even the closest band lies beyond distance_sec,
                    // no band can qualify, so the method fails.
                    input_is_correct = false;
                    mistake_information = "Методу передано склонение " + Astrometry.Coordinate_for_print(delta_current_year_sec);
                    mistake_information += ". Требуется найти все полосы, лежащие от него не далее чем в " + distance_sec + " секундах,";
                    mistake_information += " но даже склонение ближайшей полосы " + Astrometry.Coordinate_for_print(bands_sorted_by_declination[cloosest_band_index].ideal_declination)
                        + " лежит дальше ( в " + distance_1 + " секундах.)";
                    return;
                }

                // found_bands_quantity_current_year counts declination groups, not bands. A group
                // of several bands at the same declination counts once but adds all its bands to
                // the list.
                int found_bands_quantity_current_year = 0;
                int iterations_number = 0;
                // The value -1 means no band has been added yet. The first band added inside the
                // walk replaces it.
                distance_to_nearest_band_in_this_collection_sec = -1;
                bool next_beam_nearest_band_was_found = false;
                // The beam number of the closest band. The first band found later with a different
                // beam number becomes next_beam_nearest_band.
                int chosen_band_beam_number = bands_sorted_by_declination[cloosest_band_index].beam_number;

                //So we start to search bands that lie up and down to the closest band
                //If variant is Band_set_variants.next, input should contain the closest band at first
                int index_left_btw = cloosest_band_index;
                // The left scan starts on the closest band itself, so that band is the first one
                // added. After both scans, the two indices point just outside the closest group.
                int index_right_btw = cloosest_band_index + 1;

                // Decides whether the closest group enters the result. The location and nearest
                // variants always take it. The distance variant takes it only if the group lies
                // farther than distance_sec from the source.
                bool input_should_contain_the_closest_band = variant == Declination_diapason_and_bands.Band_set_variants.location ||
                   variant == Declination_diapason_and_bands.Band_set_variants.nearest ||
                   (variant == Declination_diapason_and_bands.Band_set_variants.next && start_number == 1) ||
                    (variant == Declination_diapason_and_bands.Band_set_variants.distance && Math.Abs(bands_sorted_by_declination[index_left_btw].ideal_declination - delta_current_year_sec) > distance_sec);

                // Bands whose declinations differ from the closest band's by less than one second
                // form a single group, and the whole group is taken together.
                while (Math.Abs(bands_sorted_by_declination[index_left_btw].ideal_declination - bands_sorted_by_declination[cloosest_band_index].ideal_declination) < 1)
                {
                    if (input_should_contain_the_closest_band)
                    {
                        bands.Add(bands_sorted_by_declination[index_left_btw]);
                    }
                    index_left_btw--;
                    // The scan stops at the array edge, leaving -1 to mark the left side as
                    // exhausted.
                    if (index_left_btw < 0)
                    {
                        break;
                    }
                }

                // This guard is needed when the closest band is the last element, because
                // index_right_btw would then equal Length.
                if (index_right_btw < bands_sorted_by_declination.Length)
                    while (Math.Abs(bands_sorted_by_declination[index_right_btw].ideal_declination - bands_sorted_by_declination[cloosest_band_index].ideal_declination) < 1)
                    {
                        if (input_should_contain_the_closest_band)
                        {
                            bands.Add(bands_sorted_by_declination[index_right_btw]);
                        }
                        index_right_btw++;
                        // A value of Length marks the right side as exhausted.
                        if (index_right_btw == bands_sorted_by_declination.Length)
                        {
                            break;
                        }
                    }

                // The closest group counts as the first group visited. The next variant compares
                // start_number against this counter.
                iterations_number++;
                if (input_should_contain_the_closest_band)
                {
                    found_bands_quantity_current_year++;
                    // Here distance_1 still holds the absolute distance from the source to the
                    // closest band.
                    distance_to_nearest_band_in_this_collection_sec = distance_1;
                }

                //According to the algirothm, description of which is written in met.doc file
                for (int i = 0; i < bands_sorted_by_declination.Length; i++)
                {
                    // For every variant except location, the walk stops only when both conditions
                    // hold: the requested number of groups is found and a band of another beam has
                    // been seen. The for bound caps the number of groups visited at the array
                    // length.
                    if (variant != Declination_diapason_and_bands.Band_set_variants.location &&
                        found_bands_quantity_current_year == band_quantity_in_collection &&
                        next_beam_nearest_band_was_found)
                    { break; }

                    // The walk always moves to whichever unvisited neighbour group is nearer the
                    // source. Only the right side is left when the left side is exhausted.
                    bool direction_to_left = true;
                    if (index_left_btw < 0)
                    {
                        direction_to_left = false;
                        // Both sides are exhausted, so the walk ends with whatever has been found.
                        if (index_right_btw >= bands_sorted_by_declination.Length)//input is not correct for current date (date of observation)
                        { break; }
                    }
                    // Compares the nearest unvisited band on each side. Ties go left.
                    if (index_left_btw >= 0 && index_right_btw < bands_sorted_by_declination.Length)
                    {
                        distance_1 = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[index_left_btw].ideal_declination);
                        distance_2 = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[index_right_btw].ideal_declination);
                        if (distance_1 > distance_2)
                        {
                            direction_to_left = false;
                        }
                    }

                    int current_index = index_left_btw;
                    if (!direction_to_left) { current_index = index_right_btw; }

                    // current_decl is the declination of the group about to be visited, and it
                    // serves as the reference for collecting that group.
                    double current_decl = bands_sorted_by_declination[current_index].ideal_declination;

                    distance_1 = Math.Abs(current_decl - delta_current_year_sec);
                    // The location variant stops once the next group lies beyond distance_sec. It
                    // stops only after a band of another beam has been found, so the walk may
                    // continue past the radius without adding anything.
                    if (variant == Declination_diapason_and_bands.Band_set_variants.location &&
                        distance_1 > distance_sec &&
                        next_beam_nearest_band_was_found)
                    { break; }

                    // Collects every band in the chosen direction whose declination is within one
                    // second of current_decl.
                    while (Math.Abs(current_decl - bands_sorted_by_declination[current_index].ideal_declination) < 1)
                    {
                        input_should_contain_the_closest_band = false;
                        // distance_1, current_decl and the found count stay fixed while one group
                        // is collected, so every band in a group gets the same decision. Example
                        // for next with start_number 3 and a count of 2: the closest group is
                        // visit 1 and is skipped. The first loop group has iterations_number 1,
                        // and 1+1 is less than 3, so it is skipped. The groups at visits 2 and 3
                        // are taken. Location accepts bands closer than distance_sec plus one
                        // second.
                        if (variant == Declination_diapason_and_bands.Band_set_variants.location && distance_1 < distance_sec + 1 ||
                            variant == Declination_diapason_and_bands.Band_set_variants.nearest && found_bands_quantity_current_year < band_quantity_in_collection ||
                            variant == Declination_diapason_and_bands.Band_set_variants.next && iterations_number + 1 >= start_number && found_bands_quantity_current_year < band_quantity_in_collection ||
                            variant == Declination_diapason_and_bands.Band_set_variants.distance && Math.Abs(current_decl - delta_current_year_sec) > distance_sec && found_bands_quantity_current_year < band_quantity_in_collection
                            )
                        { input_should_contain_the_closest_band = true; }

                        if (input_should_contain_the_closest_band)
                        {
                            bands.Add(bands_sorted_by_declination[current_index]);
                            // Only the first band added during the walk sets the distance, and
                            // only when the closest group itself was not taken.
                            if (distance_to_nearest_band_in_this_collection_sec < 0) //Distance to the first band in the collection
                            {
                                distance_to_nearest_band_in_this_collection_sec = distance_1;
                            }
                        }

                        // Only bands outside the closest group are checked here. The first band
                        // met in the walk whose beam number differs from the closest band's is
                        // kept.
                        if (!next_beam_nearest_band_was_found && bands_sorted_by_declination[current_index].beam_number != chosen_band_beam_number)
                        {
                            next_beam_nearest_band = bands_sorted_by_declination[current_index];
                            next_beam_nearest_band_was_found = true;
                        }

                        // The index moves one step further in the chosen direction and stops at
                        // the array edge.
                        if (direction_to_left)
                        {
                            current_index--;
                            if (current_index < 0) break;
                        }
                        else
                        {
                            current_index++;
                            if (current_index > bands_sorted_by_declination.Length - 1)
                            { break; }
                        }
                    }

                    // The side index is left just past the collected group, so the next pass
                    // starts from the next unvisited band on that side.
                    iterations_number++;
                    if (direction_to_left)
                    {
                        index_left_btw = current_index;
                    }
                    else
                    {
                        index_right_btw = current_index;
                    }
                    // The flag holds the decision for the group's last band, which matches the
                    // decision for the whole group, so the count rises by one per accepted group.
                    if (input_should_contain_the_closest_band)
                    {
                        found_bands_quantity_current_year++;
                    }
                }

                if (variant == Declination_diapason_and_bands.Band_set_variants.location)
                {
                    // For the location variant the ref count becomes an output: the number of
                    // groups that fell within distance_sec.
                    band_quantity_in_collection = found_bands_quantity_current_year;
                    return;
                }

                // Other variants should now hold exactly the requested number of groups. A
                // mismatch shows a message box, but the bands found are still returned and
                // input_is_correct stays true.
                if (found_bands_quantity_current_year != band_quantity_in_collection)
                {
                    MessageBox.Show("Unexpected error: the number of pages that are ordered are not the same.");
                }


            }

            /// <summary>
            /// Returns the band carrying the given band_number whose declination is closest to the
            /// source. The closest band is checked first, then the first match found on each side
            /// of it.
            /// </summary>
            internal static void Nearest_bands_had_this_number(
                double delta_current_year_sec, int band_number, out BSA3_band band, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                band = new BSA3_band();

                // band_number must lie between 1 and band_quantity_in_one_beam inclusive.
                if (band_number < 1 || band_number > band_quantity_in_one_beam)
                {
                    input_is_correct = false;
                    mistake_information = "номер полосы не может быть равен " + band_number +
                        ". Он должен лежать в пределах от 1 до " + band_quantity_in_one_beam;
                    return;
                }

                // This is the same 90-degree limit, in arcseconds, that Nearest_bands uses.
                if (Math.Abs(delta_current_year_sec) > 90 * 3600 + 1)
                {
                    input_is_correct = false;
                    mistake_information = "Склонение источника не может равняться " + Astrometry.Coordinate_for_print(delta_current_year_sec);
                    return;
                }

                //We find band, that has the closets declination using binary search
                //bands_sorted_by_declination was sorted by declination, ascending order
                int cloosest_band_index = -1;
                // This binary search and the choice between index_2 and index_3 below work exactly
                // as in Nearest_bands, with ties picking the upper band.
                int index_1 = bands_sorted_by_declination.Length / 2;
                int index_2 = 0;
                int index_3 = bands_sorted_by_declination.Length - 1;
                while (index_3 - index_2 > 1)
                {
                    if (bands_sorted_by_declination[index_1].ideal_declination > delta_current_year_sec)
                    {
                        index_3 = index_1;
                    }
                    else
                    {
                        index_2 = index_1;
                    }
                    index_1 = index_2 + (index_3 - index_2) / 2;
                }

                double distance_1 = bands_sorted_by_declination[index_3].ideal_declination - delta_current_year_sec;
                double distance_2 = delta_current_year_sec - bands_sorted_by_declination[index_2].ideal_declination;
                //Declination can due between two numbers, so we compare them
                if (distance_1 > distance_2)
                {
                    cloosest_band_index = index_2;
                }
                else
                {
                    cloosest_band_index = index_3;
                }

                distance_1 = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[cloosest_band_index].ideal_declination);
                // A closest band more than one degree away makes the input invalid, whatever band
                // number is requested.
                if (distance_1 > 3600)
                {
                    input_is_correct = false;
                    mistake_information = "Методу передано склонение " + Astrometry.Coordinate_for_print(delta_current_year_sec) +
                        " в то время как склонение ближайшей полосы " + Astrometry.Coordinate_for_print(bands_sorted_by_declination[cloosest_band_index].ideal_declination);
                    mistake_information += "Разница склонений слишком велика.";
                    return;
                }

                // When the closest band already has the requested number, no scan is needed.
                if (bands_sorted_by_declination[cloosest_band_index].band_number == band_number)
                {
                    band = bands_sorted_by_declination[cloosest_band_index];
                    return;
                }

                // 1e11 means no match on that side. It is far larger than any real distance, which
                // cannot exceed about 648002 seconds.
                distance_1 = 1e11;
                int left_index = cloosest_band_index - 1;
                // The array is sorted, so the first match met scanning downward is the nearest
                // match below the closest band.
                for (; left_index >= 0; left_index--)
                {
                    if (bands_sorted_by_declination[left_index].band_number == band_number)
                    {
                        distance_1 = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[left_index].ideal_declination);
                        break;
                    }
                }
                distance_2 = 1e11;
                int right_index = cloosest_band_index + 1;
                // Likewise, the first match met scanning upward is the nearest match above the
                // closest band.
                for (; right_index < bands_sorted_by_declination.Length; right_index++)
                {
                    if (bands_sorted_by_declination[right_index].band_number == band_number)
                    {
                        distance_2 = Math.Abs(delta_current_year_sec - bands_sorted_by_declination[right_index].ideal_declination);
                        break;
                    }
                }
                // The side with the smaller distance wins, and ties go left. Example: a match 40
                // seconds below and 25 seconds above gives distances 40 and 25, so the upper band
                // is returned.
                int desired_band_index = left_index;
                if (distance_1 > distance_2)
                {
                    desired_band_index = right_index;
                }
                band = bands_sorted_by_declination[desired_band_index];
            }

            /// <summary>
            /// Asks Nearest_bands for the nearest variant with a count of one and returns the
            /// registrator number of the first band in the list. That band is always the closest
            /// band, because the left scan adds it first. Returns 0 when the search fails.
            /// </summary>
            internal static int Registrator_number
                (double delta_current_year_sec, out bool input_is_correct, out string mistake_information)
            {
                List<BSA3_band> found_bands;
                BSA3_band doesnt_matter;
                double doesnt_matter_;
                int choosed_variant_number;
                // The count has to be a variable because it is passed by ref. Nearest_bands may
                // overwrite it with band_quantity_in_long_data.
                choosed_variant_number = 1;

                Nearest_bands(Declination_diapason_and_bands.Band_set_variants.nearest, delta_current_year_sec,
                    ref choosed_variant_number, out found_bands, null, null, out doesnt_matter_, out doesnt_matter, out input_is_correct, out mistake_information);
                if (input_is_correct == false)
                {
                    return 0;
                }

                // On success the list cannot be empty, because the nearest variant always adds the
                // closest group before the walk.
                return found_bands[0].registrator_number;
            }



            /// <summary>
            /// Finds the two beams whose ideal declinations are closest to the source and reports
            /// each beam's distance in arcseconds.
            /// </summary>
            internal static void Nearest_beam_BSA2(double d_current_year_sec,
                   out int general_beam_number, out int additional_beam_number, out double distance_to_general_beam_sec,
                   out double distance_to_additional_beam_sec,
                   out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                general_beam_number = -1;
                additional_beam_number = -1;
                distance_to_general_beam_sec = 0;
                distance_to_additional_beam_sec = 0;

                // Declinations beyond 90 degrees plus one second of tolerance are rejected. The
                // message shows the value converted to degrees.
                if (Math.Abs(d_current_year_sec) > 90 * 3600 + 1)
                {
                    input_is_correct = false;
                    mistake_information = "Склонение не может быть равно " + d_current_year_sec / 3600d + " градусов.";
                    return;
                }

                // Slots 1 to 16 hold distances to the beams with those numbers, since
                // ideal_beam_declinations_BSA2 is indexed by beam number.
                double[] distances_to_ideal_beams = new double[17];
                for (int i = 1; i < distances_to_ideal_beams.Length; i++)
                {
                    distances_to_ideal_beams[i] = Math.Abs(ideal_beam_declinations_BSA2[i] - d_current_year_sec);
                }
                // Slot 0 gets 100000 seconds and beam number 0. It therefore sorts after any beam
                // closer than that and does not compete with real beams near the source.
                distances_to_ideal_beams[0] = 100000;
                int[] beam_numbers = new int[17];
                for (int i = 1; i < beam_numbers.Length; i++)
                {
                    beam_numbers[i] = i;
                }
                // Array.Sort with a keys array and an items array reorders beam_numbers together
                // with the distances, ascending. Example: distances {100000, 5000, 200, 900} for
                // beams 0 to 3 become {200, 900, 5000, 100000} with beams {2, 3, 1, 0}.
                Array.Sort(distances_to_ideal_beams, beam_numbers);

                general_beam_number = beam_numbers[0];

                // A nearest beam more than one degree away means the source lies outside the
                // diagram, and the outputs keep their defaults apart from general_beam_number.
                if (distances_to_ideal_beams[0] > 3600)
                {
                    input_is_correct = false;
                    double D, M, S;
                    // Coordinate_reduction splits seconds into degrees, minutes and seconds, which
                    // the message prints as two-digit integers.
                    Astrometry.Coordinate_reduction(d_current_year_sec, out D, out M, out S);
                    mistake_information = "Склонение источника на год наблюдения " + ((int)D).ToString("d2") + " " + ((int)M).ToString("d2") + " " + ((int)S).ToString("d2") + ", ";
                    Astrometry.Coordinate_reduction(ideal_beam_declinations_BSA2[general_beam_number], out D, out M, out S);
                    mistake_information += " в то время как склонение ближайшего луча " + ((int)D).ToString("d2") + " " + ((int)M).ToString("d2") + " " + ((int)S).ToString("d2") + ". Вероятно, источник лежит за пределами диаграммы.";
                    return;
                }

                distance_to_general_beam_sec = distances_to_ideal_beams[0];
                // The second entry after sorting is the second closest beam.
                additional_beam_number = beam_numbers[1];
                distance_to_additional_beam_sec = distances_to_ideal_beams[1];
            }

            /// <summary>
            /// Показывает лог работы метода и не отображает появление предупреждения
            /// </summary>
            internal static Declination_diapason_and_bands[] Declination_and_bands_file_reading(out bool input_is_correct, out List<string> log)
            {
                // input_is_correct starts as true but is overwritten by each helper call below.
                // Every failure path returns null and leaves the reason in log.
                input_is_correct = true;
                log = new List<string>();
                string[] declination_and_band_info;
                int begin = 0;
                int end = 0;
                List<string> info;
                string error_caption;
                // The file sits next to the executable under the fixed name declination_and_bands.
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\declination_and_bands", out declination_and_band_info, out input_is_correct, out error_caption);
                if (!input_is_correct)
                {
                    log.Add("При попытке прочитать файл " + Settings.way_to_exe_file_directory + "\\declination_and_bands произошла ошибка:");
                    log.Add(error_caption);
                    return null;
                }

                // An empty or missing line array counts as a failure even when the read itself
                // reported success.
                if (declination_and_band_info == null || declination_and_band_info.Length == 0)
                {
                    input_is_correct = false;
                    log.Add("Файл " + Settings.way_to_exe_file_directory + "\\declination_and_bands пуст или не прочитан.");
                    return null;
                }
                List<Declination_diapason_and_bands> answer = new List<Declination_diapason_and_bands>();

                // Collects lines that mention "from" but do not parse as a header, together with
                // rejected headers and their reasons. These lines are reported only when no range
                // at all is built.
                List<string> string_that_started_looking_like_serface = new List<string>();
                List<string> diapason_info = new List<string>();

                // Records are delimited by header lines. The first valid header opens a record,
                // and each later header closes the open record and opens a new one.
                // new_diapason_begin and new_diapason_end hold the open record's range, and
                // diapason_info holds its header and following lines.
                bool record_diapason_instructions_is_opened = false;
                int new_diapason_begin = 0;
                int new_diapason_end = 0;

                Declination_diapason_and_bands last;
                int[] diapason_variants_ranking;
                int[] sorted_diapason_variants_ranking;
                Declination_diapason_and_bands[] answerArray;

                for (int i = 0; i < declination_and_band_info.Length; i++)
                {
                    string s = declination_and_band_info[i];
                    // Leading whitespace is trimmed first, so blank lines and lines beginning with
                    // '!' are skipped wherever their text starts.
                    if (s == null) continue;
                    s = s.TrimStart();
                    if (s == "") continue;
                    if (s[0] == '!') continue;

                    // A header must contain "from" followed by three numbers of one or two digits,
                    // each optionally preceded by whitespace and dashes, as in "from -10 30 00".
                    System.Text.RegularExpressions.Match m = new System.Text.RegularExpressions.Regex(@"from(\s*-*\d{1,2}){3}").Match(s);
                    if (m.Success == false)
                    {
                        // A non-header line goes into the open record's body. If it contains
                        // "from", it is also kept in the list of near-misses.
                        if (new System.Text.RegularExpressions.Regex("from").IsMatch(s))
                        {
                            string_that_started_looking_like_serface.Add(s);
                        }
                        if (record_diapason_instructions_is_opened)
                        {
                            diapason_info.Add(s);
                        }
                        continue;
                    }

                    string diapason_decl = m.ToString();
                    System.Text.RegularExpressions.Regex reg = new System.Text.RegularExpressions.Regex("-");
                    // Any dash in the matched text makes the whole value negative. "from -00 30
                    // 00" therefore gives -1800, which would be lost if the sign were attached to
                    // the degrees alone.
                    bool decl_diap_is_negative = reg.IsMatch(diapason_decl);
                    // Splitting on "from", dashes and spaces leaves exactly the degree, minute and
                    // second fields.
                    string[] decl = diapason_decl.Split(new string[] { "from", "-", " " }, StringSplitOptions.RemoveEmptyEntries);
                    // Example: 10, 30 and 00 give 10*3600 + 30*60 + 0 = 37800 seconds, or -37800
                    // when a dash was present.
                    begin = int.Parse(decl[0]) * 3600 + int.Parse(decl[1]) * 60 + int.Parse(decl[2]);
                    if (decl_diap_is_negative) begin = -begin;
                    // A rejected header is not a record boundary. It stays in the open record's
                    // body as an ordinary line.
                    if (Math.Abs(begin) > 90 * 3600)
                    {
                        string_that_started_looking_like_serface.Add(s);
                        string_that_started_looking_like_serface.Add("Начало диапазона склонений не может быть равно " + begin / 3600 + " градусов.");
                        if (record_diapason_instructions_is_opened)
                        {
                            diapason_info.Add(s);
                        }
                        continue;
                    }

                    // The end of the range must be on the same line, written as "to" followed by
                    // three numbers in the same format.
                    m = new System.Text.RegularExpressions.Regex(@"to(\s*-*\d{1,2}){3}").Match(s);
                    if (m.Success == false)
                    {
                        string_that_started_looking_like_serface.Add(s);
                        string_that_started_looking_like_serface.Add("Не найден конец диапазона склонений");
                        if (record_diapason_instructions_is_opened)
                        {
                            diapason_info.Add(s);
                        }
                        continue;
                    }

                    diapason_decl = m.ToString();
                    decl_diap_is_negative = reg.IsMatch(diapason_decl);
                    decl = diapason_decl.Split(new string[] { "to", "-", " " }, StringSplitOptions.RemoveEmptyEntries);
                    // The end value is parsed with the same sign rule as the begin value.
                    end = int.Parse(decl[0]) * 3600 + int.Parse(decl[1]) * 60 + int.Parse(decl[2]);
                    if (decl_diap_is_negative) end = -end;

                    if (Math.Abs(end) > 90 * 3600)
                    {
                        string_that_started_looking_like_serface.Add(s);
                        string_that_started_looking_like_serface.Add("Конец диапазона склонений не может быть равен " + end / 3600 + " градусов.");
                        if (record_diapason_instructions_is_opened)
                        {
                            diapason_info.Add(s);
                        }
                        continue;
                    }

                    // The bounds are swapped when needed, so a range may be written in either
                    // order but is always stored with begin not above end.
                    if (begin > end)
                    {
                        int doesnt_matter = begin;
                        begin = end;
                        end = doesnt_matter;
                    }

                    // The first valid header only opens a record. Nothing is built until the next
                    // header or the end of the file.
                    if (record_diapason_instructions_is_opened == false)
                    {
                        record_diapason_instructions_is_opened = true;
                        new_diapason_begin = begin;
                        new_diapason_end = end;
                        diapason_info.Add(s);

                        continue;
                    }
                    // A new header closes the previous record. That record is built from the range
                    // saved when it opened and the lines collected since.
                    Declination_diapason_and_bands current = new Declination_diapason_and_bands
                            (new_diapason_begin, new_diapason_end, diapason_info, out input_is_correct, out info);
                    // A single record that fails to build aborts the whole reading. The log shows
                    // the first and last lines of that record and the constructor's messages.
                    if (input_is_correct == false)
                    {
                        log.Add("При попытке найти предписание начиная со строки");
                        log.Add(diapason_info[0]);
                        log.Add("и заканчивая строкой");
                        log.Add(diapason_info[diapason_info.Count - 1]);
                        log.Add("произошла ошибка:");
                        log.AddRange(info);
                        return null;
                    }
                    // The current header becomes the start of the next record.
                    new_diapason_begin = begin;
                    new_diapason_end = end;
                    answer.Add(current);
                    diapason_info.Clear();
                    diapason_info.Add(s);
                }

                // An empty buffer means no valid header was ever seen.
                if (diapason_info.Count == 0)
                {
                    input_is_correct = false;
                    log.Add("В файле не найдено ни одной строки, которую можно прочитать как задание диапазона склонений.");
                    return null;
                }

                // The last open record is closed after the loop, using begin and end as they stand
                // after the final line.
                last = new Declination_diapason_and_bands(begin, end, diapason_info, out input_is_correct, out info);
                if (input_is_correct == false)
                {
                    log.Add("При попытке найти предписание начиная со строки");
                    log.Add(diapason_info[0]);
                    log.Add("и заканчивая строкой");
                    log.Add(diapason_info[diapason_info.Count - 1]);
                    log.Add("произошла ошибка:");
                    log.AddRange(info);
                    return null;
                }
                answer.Add(last);

                if (answer.Count == 0)
                {
                    log.Add("В файле не найдено ни одной строки, которая могла быть прочитана как задание диапазона склонений.");
                    log.Add("Список похожих, но не подошедших строк:");
                    log.AddRange(string_that_started_looking_like_serface);
                    return null;
                }
                //Sorting instructions in increasing order of decliantion
                diapason_variants_ranking = new int[answer.Count];
                // The keys are the range starts. A parallel index array records where each range
                // sits in the unsorted list.
                for (int i = 0; i < diapason_variants_ranking.Length; i++)
                {
                    diapason_variants_ranking[i] = answer[i].delta_begin_sec;
                }
                sorted_diapason_variants_ranking = new int[diapason_variants_ranking.Length];
                for (int i = 0; i < sorted_diapason_variants_ranking.Length; i++)
                {
                    sorted_diapason_variants_ranking[i] = i;
                }

                // Array.Sort reorders the indices along with the starts, so answerArray ends up
                // sorted by starting declination. The sort is not stable, so ranges with equal
                // starts may come out in any order.
                Array.Sort(diapason_variants_ranking, sorted_diapason_variants_ranking);
                answerArray = new Declination_diapason_and_bands[answer.Count];
                for (int i = 0; i < sorted_diapason_variants_ranking.Length; i++)
                {
                    answerArray[i] = answer[sorted_diapason_variants_ranking[i]];
                }

                // The lowest range must start at or below min_declination_sec, otherwise part of
                // the diagram has no range.
                if (answerArray[0].delta_begin_sec > min_declination_sec)
                {
                    input_is_correct = false;
                    int D, M, S;

                    Astrometry.Coordinate_reduction(answerArray[0].delta_begin_sec, out D, out M, out S);

                    error_caption = "Минимальное указанное в файле склонение равно " + Astrometry.Coordinate_for_print(answerArray[0].delta_begin_sec) +
                        ", в то время как минимальное склонение диаграммы равно " + Astrometry.Coordinate_for_print(min_declination_sec);
                    error_caption += ". Указанные склонения должны покрывать всю диаграмму. Уменьшите минимальное склонение до нужного значения.";
                    log.Add(error_caption);
                    return null;
                }

                for (int i = 0; i < answerArray.Length - 1; i++)
                {
                    // Range ends are inclusive and measured in whole seconds, so each range must
                    // start exactly one second after the previous one ends. Example: an end of
                    // 36000 needs the next start at 36001. A start of 36000 gives a pause of 0,
                    // which is an overlap of 1 second. A start of 36005 gives a gap of 4 seconds.
                    int pause_between_diapasons = answerArray[i + 1].delta_begin_sec - answerArray[i].delta_end_sec;
                    if (pause_between_diapasons != 1)
                    {
                        input_is_correct = false;

                        string end_delta_1 = Astrometry.Coordinate_for_print(answerArray[i].delta_end_sec);
                        string begin_delta_2 = Astrometry.Coordinate_for_print(answerArray[i + 1].delta_begin_sec);
                        log.Add("Один из диапазонов склонений заканчивается склонением " + end_delta_1 + ", а следующий начинается склонением " + begin_delta_2);
                        if (pause_between_diapasons < 1)
                        {
                            log.Add("Эти дапазоны   перекрываются на " + (Math.Abs(pause_between_diapasons) + 1)
                                + " секунд. Диапазоны, указанные в файле, должны в совокупности покрывать всю диаграмму направленности, но не перекрываться.");
                        }
                        else
                        {
                            log.Add("Между этими диапазонами зазор в " + (pause_between_diapasons - 1)
                                + " секунд. Зазор между соседними диапазонами должен составлять ровно 1 секунду.");
                        }
                        return null;
                    }
                }

                // The highest range must end at or above max_declination_sec to cover the top of
                // the diagram.
                if (answerArray[answerArray.Length - 1].delta_end_sec < max_declination_sec)
                {
                    input_is_correct = false;

                    error_caption = "Максимальное указанное в файле склонение равно " + Astrometry.Coordinate_for_print(answerArray[answerArray.Length - 1].delta_end_sec)
                        + ", в то время как максимальное склонение диаграммы равно ";
                    error_caption += Astrometry.Coordinate_for_print(max_declination_sec);
                    error_caption += ". Указанные склонения должны покрывать всю диаграмму. Увеличьте максимальное склонение до нужного значения.";

                    log.Add(error_caption);
                    return null;
                }
                // On success the ranges are returned sorted by starting declination, contiguous,
                // and spanning the diagram's full declination range.
                return answerArray;
            }

        }
    }
}
