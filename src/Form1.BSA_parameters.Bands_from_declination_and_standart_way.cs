/*
 * Chooses which BSA3 receiving bands to use for a source position in a given observation year,
 * builds file paths from path templates, and defines the band and declination-range records used
 * for that choice. Bands_from_declination precesses the coordinates, then either derives bands
 * from the nearest computed band, optionally with a neighbour as the add set, or looks the
 * declination up in a range table. That table is read once from the declination_and_bands file and
 * cached in a shared array. Way_from_standart_way fills one concrete path from a template for a
 * given date. All_exist_ways_from_standart_way walks a template level by level, expanding each
 * template token through Subway and Fragments and keeping only directories that exist. BSA3_band
 * validates its numbers when constructed, and Declination_diapason_and_bands parses the general
 * and add band-set prescriptions of one range from text lines.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1 : Form
    {
        /// <summary>Методы параметров радиотелескопа</summary>
        public static partial class BSA_parameters
        {
            /// <summary>Проверить корректность начала и конца интервала</summary>
            /// <param name="a_coordinate_year_sec">Прямое восхождение в секундах</param>
            /// <param name="d_coordinate_year_sec">Склонение в секундах</param>
            /// <param name="observation_year">Год в который хочется узнать диаграммы приема</param>
            /// <param name="general_band_set">Основной набор полос/лучей</param>
            /// <param name="add_band_set">Дополнительный набор полос/лучей</param>
            /// <param name="input_is_correct">Корректен ли ввод</param>
            /// <param name="log">Информация об отказах</param>
            internal static void Bands_from_declination(double a_coordinate_year_sec, double d_coordinate_year_sec,
                                         int observation_year, out List<BSA3_band> general_band_set, out List<BSA3_band> add_band_set,
                                                                                 out bool input_is_correct, out List<string> log)
            {
                // Outputs are assigned up front so the early returns below still hand back empty
                // band lists and a log; the null assignments are replaced by empty lists at once.
                general_band_set = null;
                add_band_set = null;
                input_is_correct = true;
                // Receives the failure text from each callee in turn and is copied into the log
                // only after that callee reports failure.
                string mistake_information = "";
                log = new List<string>();
                general_band_set = new List<BSA3_band>();
                add_band_set = new List<BSA3_band>();
                
                
                //прецессия
                double delta_year_sec_i;
                double acsention_i_year_sec_i;

                // Coordinates are in arc seconds and are moved from the catalogue year in
                // Settings.coordinate_year to the observation year; only the precessed declination
                // delta_year_sec_i is read afterwards in this method.
                Astrometry.Precess(a_coordinate_year_sec, d_coordinate_year_sec, Settings.coordinate_year, observation_year,
                                                           out acsention_i_year_sec_i, out delta_year_sec_i, out input_is_correct, out mistake_information);
                
                // On a precession failure nothing else runs: both band lists stay empty and the
                // log gets a header line followed by the callee's message.
                if (!input_is_correct)
                {
                    log.Add("При попытке пересчитать координаты на " + observation_year + " г. произошла ошибка:");
                    log.Add(mistake_information);
                }
                else
                {
                    // The number and nearest regimes derive bands from the nearest computed band;
                    // any other regime falls through to the range table read from the
                    // declination_and_bands file.
                    if (Settings.band_choice_regime == Settings.Band_choice_regime.number || Settings.band_choice_regime == Settings.Band_choice_regime.nearest)
                    {
                        BSA3_band nearest_band;
                        List<BSA3_band> near_bands_list;
                        double distance_to_nearest_band_sec;
                        BSA3_band next_band_for_calculate_add_band;
                        // Passed by ref and asking for one band; the same variable, as this call
                        // leaves it, is passed again to the second Nearest_bands call below.
                        int near_bands_quantity = 1;
                        //find next and current band of description for add band
                        BSA_parameters.Nearest_bands(Declination_diapason_and_bands.Band_set_variants.nearest, delta_year_sec_i,
                                            ref near_bands_quantity,out near_bands_list, null,null, out distance_to_nearest_band_sec,
                                                                        out next_band_for_calculate_add_band, out input_is_correct, out mistake_information);
                        
                        // The first search returns the nearest band in near_bands_list and,
                        // through next_band_for_calculate_add_band, the band that nearest mode
                        // later uses as the add-band neighbour.
                        if (!input_is_correct)
                        {
                            log.Add("При попытке определить ближайшую полосу произошла ошибка: ");
                            log.Add(mistake_information);
                        }
                        else 
                        {
                            // Only the registrator, module and beam of the nearest band are kept;
                            // the band number is chosen separately below.
                            nearest_band = near_bands_list[0];
                            int chosen_band_number = 0;
                            int standard_band_number;

                            // standard_band_number is one past the per-beam band quantity for the
                            // current data type, so a quantity of 32 would give 33. Nearest mode
                            // always uses this number, while number mode accepts 1 up to it.
                            if (choosed_data_type == Date_type.short_data)
                                standard_band_number = Settings.short_band_quantity_in_one_beam + 1;
                            else
                                standard_band_number = Settings.long_band_quantity_in_one_beam + 1;

                            //chosen band for construct
                            if (Settings.band_choice_regime == Settings.Band_choice_regime.number)
                            {
                                // In number mode the band number comes from Settings; 0, a
                                // negative value or anything above standard_band_number ends the
                                // method with input_is_correct false and no general band.
                                chosen_band_number = Settings.chosen_band_number;
                                if (chosen_band_number < 1 || chosen_band_number > standard_band_number)
                                {
                                    input_is_correct = false;
                                    log.Add("Номер полосы не может быть равен " + chosen_band_number);
                                    return;
                                }
                            }
                            else //Band_choice_regime == nearest
                                chosen_band_number = standard_band_number;
                            //Номер полосы задан


                            BSA3_band general_band = new BSA3_band();

                            //------------общее--------------
                            if (Settings.band_choice_regime == Settings.Band_choice_regime.number)
                                general_band = BSA3_band_return(nearest_band.registrator_number,
                                            nearest_band.modul_number, nearest_band.beam_number,
                                                                   chosen_band_number,out input_is_correct, out mistake_information);
                            else
                                general_band = new BSA3_band(nearest_band.registrator_number,
                                            nearest_band.modul_number, nearest_band.beam_number,
                                                    chosen_band_number, 0,out input_is_correct,out mistake_information);
                            // Number mode gets the band through BSA3_band_return, while nearest
                            // mode builds it directly with declination 0, which lies inside the
                            // constructor's allowed range; both branches report through
                            // input_is_correct and mistake_information.
                            if (!input_is_correct)
                            {
                                // A failed general band leaves both sets empty and skips the
                                // add-band step entirely.
                                log.Add("При попытке сконструировать полосу с номером " + chosen_band_number + " произошла ошибка: ");
                                log.Add(mistake_information);
                            }
                            else
                            {
                                    // In these two regimes the general set holds only this single
                                    // band.
                                    general_band_set.Add(general_band);
                                //-------------------------------

                                //----------add-----------
                                if (Settings.add_beam_cutting_regime == Settings.Add_beam_cutting_regimes.never)
                                    return;

                                // In nearest mode the add band is the neighbour returned by the
                                // first search; number mode overwrites it with the result of a
                                // second search below.
                                BSA3_band next_band = next_band_for_calculate_add_band; 

                                // For a chosen number the neighbour is searched again with the
                                // next variant and 2 as start; the first element of that list
                                // becomes next_band and, at the end, the whole list becomes the
                                // add set.
                                if (Settings.band_choice_regime == Settings.Band_choice_regime.number)//for chosen number
                                {
                                    //find the next band of the found one
                                    BSA_parameters.Nearest_bands(Declination_diapason_and_bands.Band_set_variants.next, delta_year_sec_i,
                                                  ref near_bands_quantity, out near_bands_list, 2, null,
                                                                                       out distance_to_nearest_band_sec,
                                                                                           out next_band, out input_is_correct,
                                                                                                                 out mistake_information);
                                    if (!input_is_correct)
                                    {
                                        log.Add("При попытке определить следующую полосу произошла ошибка: ");
                                        log.Add(mistake_information);
                                        // Returning here leaves the general band already stored in
                                        // general_band_set while input_is_correct is false.
                                        return;
                                    }
                                    else
                                        next_band = near_bands_list[0];
                                }

                                // Distance in arc seconds between the precessed declination and
                                // the neighbour's ideal declination; for example 1000 and 1450
                                // give 450.
                                double delineare_distance = Math.Abs(delta_year_sec_i - next_band.ideal_declination);

                                // In by_distance mode a neighbour farther than the limit leaves
                                // the add set empty: with a limit of 400 the distance 450 above
                                // returns early. The other cutting regimes do not check the
                                // distance.
                                if (Settings.add_beam_cutting_regime == Settings.Add_beam_cutting_regimes.by_distance)
                                    if (delineare_distance > Settings.min_distanse_to_add_beam_sec)
                                        return;
                                
                                //simple add beam
                                if (Settings.band_choice_regime == Settings.Band_choice_regime.nearest)
                                {
                                        // The add band reuses the neighbour's registrator, module
                                        // and beam but takes the standard band number and
                                        // declination 0, the same way the general band is built in
                                        // nearest mode.
                                        add_band_set.Add(new BSA3_band(next_band.registrator_number, next_band.modul_number,
                                                                             next_band.beam_number, standard_band_number,
                                                                                           0, out input_is_correct, out mistake_information));
                                    if (!input_is_correct)
                                        log.Add("При попытке сконструировать полосу с номером " + standard_band_number + " произошла ошибка: ");
                                    log.Add(mistake_information);
                                }
                                // Number mode replaces the add set with the whole list from the
                                // second search rather than a single constructed band.
                                if (Settings.band_choice_regime == Settings.Band_choice_regime.number)//simple add beam for chosen number
                                    add_band_set = near_bands_list;
                            }//---------------------------
                        }
                    }
                    else
                    {
                        // The range table is read on the first call that needs it, or again when
                        // the shared array is empty, and then kept for later calls.
                        if (declination_diapason_and_bands_array == null || declination_diapason_and_bands_array.Length == 0)
                        {
                            // The file reader's log replaces this method's log, so on failure its
                            // lines follow the header inserted at index 0.
                            declination_diapason_and_bands_array = Declination_and_bands_file_reading(out input_is_correct, out log);
                            if (!input_is_correct)
                            {
                                log.Insert(0,"При попытке прочитать файл declination_and_bands произошла ошибка:");
                                return;
                            }
                        }




                        // Placeholder value that is only read after the search below has found a
                        // matching range.
                        Declination_diapason_and_bands chosen = new Declination_diapason_and_bands();

                        // Declination is rounded to whole arc seconds because the range bounds are
                        // integers; Math.Round rounds halves to even, so 3600.5 becomes 3600 and
                        // 3601.5 becomes 3602.
                        int rounded_d_coordinate_now_sec = (int)Math.Round(delta_year_sec_i);

                        // input_is_correct doubles as the found flag: it stays false until a range
                        // contains the rounded declination.
                        input_is_correct = false;

                        // Bounds are inclusive at both ends, so when two ranges share a bound the
                        // earlier entry in the array wins, because the loop stops at the first
                        // match.
                        for (int i = 0; i < declination_diapason_and_bands_array.Length; i++)
                            if (rounded_d_coordinate_now_sec >= declination_diapason_and_bands_array[i].delta_begin_sec &&
                                     rounded_d_coordinate_now_sec <= declination_diapason_and_bands_array[i].delta_end_sec)
                            {
                                chosen = declination_diapason_and_bands_array[i];
                                input_is_correct = true;
                                break;
                            }

                        // With no matching range both band sets stay empty and the log holds only
                        // this line.
                        if (!input_is_correct)
                            log.Add("В файле не найден диапазон, содержащий склонение в " + rounded_d_coordinate_now_sec
                                                                                                     + " секунд.");
                        else
                        {
                            //General band set
                            int band_quantity = chosen.Band_quantity_general_band_set;

                            // A numbers prescription supplies its listed bands through
                            // General_band_set_clone; the other variants compute the set from the
                            // declination with the prescribed count and distance.
                            if (chosen.General_band_set_variant == Declination_diapason_and_bands.Band_set_variants.numbers)
                                general_band_set = chosen.General_band_set_clone;
                            else
                            {
                                // A local copy is needed because Nearest_bands takes the count by
                                // ref.
                                int bands_quantity = chosen.Band_quantity_general_band_set;
                                double bands_distance;
                                BSA3_band dummy_band;


                                Nearest_bands(chosen.General_band_set_variant, delta_year_sec_i, ref bands_quantity, out general_band_set,
                                    null, chosen.Distance_general_band_set_sec,
                                                                           out bands_distance, out dummy_band, out input_is_correct, out mistake_information);
                            }


                            // For a numbers prescription input_is_correct is still true from the
                            // range search, so this branch only catches a failed Nearest_bands
                            // call; the log then quotes the range's prescription text between
                            // header lines.
                            if (!input_is_correct)
                            {
                                log.Add("При попытке сформировать полосы основного набора согласно предписанию:");
                                // The prescription text lets the log show which range and rule
                                // produced the failure.
                                log.AddRange(chosen.Inscription_clone);
                                log.Add("произошла ошибка:");
                                log.Add(mistake_information);
                                return;
                            }
                            //-----------------------------------
                            if(Settings.add_beam_cutting_regime==Settings.Add_beam_cutting_regimes.never||!chosen.there_is_add_band_set)
                                return;
                            //Add band set
                            if (chosen.Add_band_set_variant == Declination_diapason_and_bands.Band_set_variants.numbers)
                            {
                                // Explicit add bands are taken as listed; in by_distance mode the
                                // whole set is dropped only when even the closest listed band is
                                // farther than the limit. For example, distances 500 and 300 with
                                // a limit of 400 keep both bands, because the minimum of 300 is
                                // within it.
                                add_band_set = chosen.Add_band_set_clone;
                                if(Settings.add_beam_cutting_regime==Settings.Add_beam_cutting_regimes.by_distance)
                                {
                                    // One distance per add band, in arc seconds from the precessed
                                    // declination.
                                    double[] distilas_arr = new double[add_band_set.Count];
                                    for(int j=0;j<distilas_arr.Length;j++)
                                        distilas_arr[j] = Math.Abs(add_band_set[j].ideal_declination - delta_year_sec_i);
                                    if (distilas_arr.Min() > Settings.min_distanse_to_add_beam_sec)
                                        add_band_set.Clear();
                                }
                                    
                            }
                            else
                            {
                                // start is passed to Nearest_bands as the start position: 1 for
                                // most variants, but for next it is one past the general band
                                // count, for example 4 when the general set has 3 bands.
                                int start = 1;
                                if (chosen.Add_band_set_variant == Declination_diapason_and_bands.Band_set_variants.next)
                                    start = band_quantity + 1;

                                // Copied for the same reason as the general count: Nearest_bands
                                // takes it by ref.
                                int bands_quantity = chosen.Band_quantity_add_band_set;
                                double distance_to_closest_band;
                                BSA3_band dummy_band;

                                Nearest_bands(chosen.Add_band_set_variant, delta_year_sec_i, ref bands_quantity, out add_band_set,
                                                                     start, chosen.Distance_add_band_set_sec,
                                                             out distance_to_closest_band, out dummy_band, out input_is_correct, out mistake_information);
                                // A failure logs the prescription the same way as for the general
                                // set; the method ends after this step in either case.
                                if (!input_is_correct)
                                {
                                    log.Add("При попытке сформировать полосы дополнительного набора согласно предписанию:");
                                    log.AddRange(chosen.Inscription_clone);
                                    log.Add("произошла ошибка:");
                                    log.Add(mistake_information);
                                }
                                else
                                    //addition work
                                    if (Settings.add_beam_cutting_regime == Settings.Add_beam_cutting_regimes.by_distance)
                                {
                                    // Computed add sets are judged by the closest band only: the
                                    // whole set is dropped when that distance exceeds the limit.
                                    if (distance_to_closest_band > Settings.min_distanse_to_add_beam_sec)
                                        add_band_set.Clear();
                                }
                                //-----------------------------------
                            }
                        }
                    }
                }
            }

            /// <summary>Получить путь из шаблона пути</summary>
            /// <param name="standart_way">Шаблон пути</param>
            /// <param name="d_current_year_sec">Склонение источника на текущий год в секундах</param>
            /// <param name="observation_date">Дата наблюдения</param>
            /// <param name="input_is_correct">Корректен ли ввод</param>
            /// <param name="mistake_information">Информация об отказе</param>
            internal static string Way_from_standart_way(string standart_way, double? d_current_year_sec, DateTime observation_date,
                                                                             out bool input_is_correct, out string mistake_information)
            {
                // On any failure the method returns an empty string with input_is_correct false
                // and a message; a successful result contains no * at all.
                input_is_correct = true;
                mistake_information = "";

                // Null and empty templates are rejected before any replacement is tried.
                if (standart_way == null || standart_way == "")
                {
                    input_is_correct = false;
                    mistake_information = "В качестве шаблона пути методу передана пустая или неинициализированная строка";
                    return "";
                }

                string way = standart_way;

                // Each token is replaced at every occurrence; the month name comes from
                // Astrometry.Months, indexed by the month number 1 to 12.
                if (way.Contains("*month"))
                    way = way.Replace("*month", Astrometry.Months[observation_date.Month]);

                if (way.Contains("*year"))
                    way = way.Replace("*year", observation_date.Year.ToString());

                // Day and month are padded to two digits, so day 5 gives 05 and month 3 gives 03,
                // while the year is written in full.
                if (way.Contains("*dd"))
                    way = way.Replace("*dd", observation_date.Day.ToString("d2"));

                if (way.Contains("*mm"))
                    way = way.Replace("*mm", observation_date.Month.ToString("d2"));

                // *registrator needs a declination: without one the template cannot be filled, and
                // with one the number comes from Registrator_number.
                if (way.Contains("*registrator"))
                {
                    if (!d_current_year_sec.HasValue)
                    {
                        input_is_correct = false;
                        mistake_information = "В шаблоне присутствует номер регистратора, однако методу не передано склонения источника";
                        return "";
                    }

                    int registrator = Registrator_number(d_current_year_sec.Value, out input_is_correct, out mistake_information);
                    if (!input_is_correct)
                    {
                        // The callee's message is kept and prefixed, so the caller sees both the
                        // context and the cause.
                        mistake_information = "при попытке определить номер регистратора произошла ошибка: " + mistake_information;
                        return "";
                    }
                    way = way.Replace("*registrator", registrator.ToString());
                }

                //остался символ *, не являющийся шаблоном
                if (way.Contains("*"))
                {
                    input_is_correct = false;
                    mistake_information = "Фрагменту " + way.Split('*')[1] + " предшествует *, но он не является шаблоном. * не может присутсвовать в пути к файлу.";
                    return "";
                }

                return way;
            }

            /// <summary>Заменить первое вхождение разделителя в каждом фрагменте на каждое из значений</summary>
            /// <param name="fragments">Исходные фрагменты</param>
            /// <param name="separator">Заменяемый шаблон</param>
            /// <param name="values">Значения для подстановки</param>
            internal static List<string> Fragments(List<string> fragments, string separator, string[] values)
            {
                // Each fragment containing separator becomes one copy per value, with only the
                // first occurrence replaced; fragments without it pass through once. For example,
                // a*x-*x with separator *x and values 1 and 2 gives a1-*x and a2-*x, so callers
                // repeat the call to reach later occurrences.
                List<string> result = new List<string>();

                foreach (string fragment in fragments)
                {
                    int position = fragment.IndexOf(separator, StringComparison.Ordinal);
                    if (position < 0)
                    {
                        result.Add(fragment);
                        continue;
                    }

                    string head = fragment.Substring(0, position);
                    string tail = fragment.Substring(position + separator.Length);
                    // An empty values array drops a matching fragment entirely, since nothing is
                    // added for it.
                    foreach (string value in values)
                        result.Add(head + value + tail);
                }

                return result;
            }

            /// <summary>Существующие подкаталоги, соответствующие фрагменту шаблона</summary>
            /// <param name="previous_ways">Уже найденные каталоги</param>
            /// <param name="fragment">Фрагмент шаблона пути</param>
            internal static List<string> Subway(List<string> previous_ways, string fragment)
            {
                // Candidate values for the tokens: years 2000 to 2049, days 01 to 31, months 01 to
                // 12, registrators 1 and 2, and the month names from Astrometry.Months. A
                // directory named with a value outside these lists is never found.
                string[] years = new string[50];
                for (int i = 0; i < years.Length; i++)
                    years[i] = (2000 + i).ToString();

                string[] days = new string[31];
                for (int i = 0; i < days.Length; i++)
                    days[i] = (i + 1).ToString("d2");

                string[] months = new string[12];
                for (int i = 0; i < months.Length; i++)
                    months[i] = (i + 1).ToString("d2");

                string[] templates = { "*year", "*month", "*registrator", "*dd", "*mm" };
                string[][] template_values = { years, Astrometry.Months, new string[] { "1", "2" }, days, months };

                List<string> variants = new List<string>();
                variants.Add(fragment);

                // Each token is expanded until no variant still contains it, so a fragment holding
                // the token twice gets every combination; *dd_*mm, for example, grows to 31 times
                // 12, that is 372, variants.
                for (int t = 0; t < templates.Length; t++)
                {
                    // Regex.Escape is needed because * is a regular-expression quantifier and
                    // would not match literally.
                    Regex template_match = new Regex(Regex.Escape(templates[t]));
                    bool template_found;
                    do
                    {
                        variants = Fragments(variants, templates[t], template_values[t]);
                        template_found = false;
                        foreach (string variant in variants)
                            if (template_match.IsMatch(variant))
                                template_found = true;
                    } while (template_found);
                }

                // Every variant is joined to every directory found so far and only existing
                // directories are kept, so the result can be empty.
                List<string> existing_ways = new List<string>();
                foreach (string previous_way in previous_ways)
                    foreach (string variant in variants)
                        if (Directory.Exists(previous_way + Path.DirectorySeparatorChar + variant))
                            existing_ways.Add(previous_way + Path.DirectorySeparatorChar + variant);

                return existing_ways;
            }

            /// <summary>Все существующие каталоги, соответствующие шаблону пути</summary>
            /// <param name="standart_way">Шаблон пути</param>
            /// <param name="input_is_correct">Корректен ли ввод</param>
            /// <param name="mistake_information">Информация об отказе</param>
            internal static List<string> All_exist_ways_from_standart_way(string standart_way, out bool input_is_correct, out string mistake_information)
            {
                // Splits the template into path levels and keeps the leading levels without * as a
                // fixed base that must exist. Each remaining level is then resolved through Subway
                // against all directories found for the previous level.
                input_is_correct = true;
                mistake_information = "";

                // Empty entries are removed, so doubled or trailing separators add no levels; a
                // leading separator is put back separately below.
                string[] parts = standart_way.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.RemoveEmptyEntries);

                //неизменная часть пути до первого шаблона
                Regex star_match = new Regex("\\*");
                // fixed_way gains a separator after each appended level; a relative template whose
                // first level holds * leaves it empty.
                string fixed_way = standart_way.StartsWith(Path.DirectorySeparatorChar.ToString()) ? Path.DirectorySeparatorChar.ToString() : "";
                int part_index = 0;
                while (part_index < parts.Length && !star_match.IsMatch(parts[part_index]))
                {
                    fixed_way += parts[part_index] + Path.DirectorySeparatorChar;
                    part_index++;
                }

                // An empty or missing base directory stops the search and returns null rather than
                // an empty list.
                if (!Directory.Exists(fixed_way))
                {
                    input_is_correct = false;
                    mistake_information = "Не существует директории с адресом " + fixed_way;
                    return null;
                }

                List<string> current_ways = new List<string>();
                current_ways.Add(fixed_way);
                // If no level contains *, the loop below does not run and the result is just the
                // base directory.
                List<string> found_ways = new List<string>(current_ways);

                for (; part_index < parts.Length; part_index++)
                {
                    // Each level replaces the set of current directories, so once a level finds
                    // nothing, every later level also finds nothing.
                    found_ways = Subway(current_ways, parts[part_index]);
                    current_ways = new List<string>(found_ways);
                }

                return found_ways;
            }

            private static int[] standart_file_name_hours_contained_rectangle = new int[] { 1, 5, 9, 13, 17, 21 };

            private static double[] ideal_beam_declinations_BSA2 = new double[17];

            /// <summary>Полоса диаграммы БСА3</summary>
            public struct BSA3_band
            {
                /// <summary>
                /// Identity numbers checked by the constructor: registrator 1 to 2, module 1 to 6,
                /// beam 1 to 8, and band 1 to one past band_quantity_in_one_beam.
                /// </summary>
                internal readonly int registrator_number;
                internal readonly int modul_number;
                internal readonly int beam_number;
                internal readonly int band_number;
                /// <summary>
                /// Readable label built last in the constructor; it stays empty whenever a check
                /// fails.
                /// </summary>
                internal readonly string inscription;
                /// <summary>
                /// Arc seconds; it stays 0 for the top band number and after a failed construction.
                /// </summary>
                internal readonly double ideal_declination;
                /// <summary>
                /// Position from BSA3_band_index for ordinary bands; -1 for the top band number and
                /// whenever construction fails before the lookup.
                /// </summary>
                internal readonly int index;

                internal BSA3_band(int registrator_number_in, int modul_number_in, int beam_number_in, int band_number_in,
                                          double declination_sec_in, out bool input_is_correct, out string mistake_information)
                {
                    // A struct constructor must assign every readonly field, so defaults come
                    // first and each failed check returns with these values plus a message.
                    input_is_correct = true;
                    mistake_information = "";

                    registrator_number = 0;
                    modul_number = 0;
                    beam_number = 0;
                    band_number = 0;
                    ideal_declination = 0;
                    inscription = "";
                    index = -1;

                    if (registrator_number_in < 1 || registrator_number_in > 2)
                    {
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить регистратору номер " + registrator_number_in
                                                                                  + ". Номер регистратора должен быть от 1 до " + 2;
                        return;
                    }
                    if (modul_number_in < 1 || modul_number_in > 6)
                    {
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить модулю номер " + modul_number_in
                                                                                  + ". Номер модуля должен быть от 1 до " + 6;
                        return;
                    }
                    if (beam_number_in < 1 || beam_number_in > 8)
                    {
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить лучу номер " + beam_number_in
                                                                                  + ". Номер луча должен лежать в диапазоне от 1 до " + 8;
                        return;
                    }
                    // Band numbers go up to one past band_quantity_in_one_beam; that top number is
                    // handled differently below.
                    if (band_number_in < 1 || band_number_in > BSA_parameters.band_quantity_in_one_beam + 1)
                    {
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить полосе номер " + band_number_in
                                       + ". Номер полосы должен лежать в диапазоне от 1 до " + (BSA_parameters.band_quantity_in_one_beam + 1);
                        return;
                    }

                    // Only bands below the top number get an index; a failing lookup returns
                    // before any identity field is stored.
                    if (band_number_in < BSA_parameters.band_quantity_in_one_beam + 1)
                    {
                        index = BSA_parameters.BSA3_band_index(registrator_number_in, modul_number_in, beam_number_in, band_number_in,
                                                                                          out input_is_correct, out mistake_information);
                        if (!input_is_correct)
                            return;
                    }

                    // Identity numbers are stored before the declination check, so a declination
                    // outside the range returns a band with its numbers set but an empty label.
                    registrator_number = registrator_number_in;
                    modul_number = modul_number_in;
                    beam_number = beam_number_in;
                    band_number = band_number_in;

                    // The declination range is checked for every band number, even though the top
                    // band does not keep the value.
                    if (declination_sec_in < -28934 || declination_sec_in > 152167)
                    {
                        input_is_correct = false;
                        mistake_information = "Полоса не может иметь склонение " + Astrometry.Coordinate_for_print(declination_sec_in)
                                              + ", т.к. минимальное склонение диаграммы БСА3 равно " + Astrometry.Coordinate_for_print(-28934)
                                              + ", а максимальное равно " + Astrometry.Coordinate_for_print(152167);
                        return;
                    }

                    if (band_number < BSA_parameters.band_quantity_in_one_beam + 1)
                        ideal_declination = declination_sec_in;

                    // Beam and band are zero-padded to two digits, so beam 3 and band 7 appear as
                    // 03 and 07.
                    inscription = "Registrator: " + registrator_number + ", modul: " + modul_number + ", beam: "
                                         + beam_number.ToString("d2") + ", band: " + band_number.ToString("d2");
                }

                /// <summary>
                /// Equality compares only the four identity numbers; declination, index and label
                /// are ignored, so bands built with different declinations compare equal.
                /// </summary>
                public static bool operator ==(BSA3_band first, BSA3_band second)
                {
                    return first.registrator_number == second.registrator_number && first.modul_number == second.modul_number &&
                           first.beam_number == second.beam_number && first.band_number == second.band_number;
                }

                public static bool operator !=(BSA3_band first, BSA3_band second)
                {
                    return !(first == second);
                }
            }


            internal partial struct Declination_diapason_and_bands
            {
                //field-variables

                /// <summary>
                /// Variants of band sets distribution 
                /// </summary>
                Band_set_variants general_band_set_variant;

                /// <summary>
                /// Prescription variant for the add set; it stays none unless an add_band_set block
                /// is found and parsed.
                /// </summary>
                Band_set_variants add_band_set_variant;

                /// <summary>
                /// Bands which must be in current declination gap  
                /// </summary>
                List<BSA3_band> general_band_set;
                int band_quantity_general_band_set;
                double distance_general_band_set_sec;
                /// <summary>
                /// True only when an add_band_set line follows the general_band_set line in the
                /// input; Bands_from_declination skips the add set when it is false.
                /// </summary>
                internal readonly bool there_is_add_band_set;

                /// <summary>
                /// Bands which mustn`t be in current declination gap
                /// </summary>
                List<BSA3_band> add_band_set;
                int band_quantity_add_band_set;
                double distance_add_band_set_sec;


                /// <summary>
                /// Inclusive range bounds in arc seconds, limited to plus or minus 324000, that is
                /// 90 degrees, and ordered begin before end once construction succeeds;
                /// Bands_from_declination matches the rounded declination against them.
                /// </summary>
                internal readonly int delta_begin_sec;
                internal readonly int delta_end_sec;

                /// <summary>
                /// Text lines describing this range, starting with its bounds written in degrees,
                /// minutes and seconds.
                /// </summary>
                List<string> inscription;

                internal Declination_diapason_and_bands(int delta_begin_sec_in, int delta_end_sec_in, List<string> input_string_collection,
                                                                       out bool input_is_correct, out List<string> log)
                {
                    //input is corrected
                    input_is_correct = true;
                    // Messages from every check collect here; input_is_correct turns false on any
                    // error.
                    log = new List<string>();

                    //initializate fields
                    general_band_set_variant = Band_set_variants.none;
                    general_band_set = null;
                    band_quantity_general_band_set = 0;
                    distance_general_band_set_sec = 0;

                    add_band_set_variant = Band_set_variants.none;
                    add_band_set = null;
                    band_quantity_add_band_set = 0;
                    distance_add_band_set_sec = 0;

                    there_is_add_band_set = false;

                    delta_begin_sec = 0;
                    delta_end_sec = 0;

                    // Created before any check, so the label list exists even when construction
                    // fails.
                    inscription = new List<string>();

                    //check constructor args
                    if (input_string_collection == null || input_string_collection.Count == 0)
                    {
                        // Null or empty input fails before the bounds are read, so the range stays
                        // 0 to 0.
                        input_is_correct = false;
                        log.Add("An empty or uninitialized collection of strings has been passed to the constructor.");
                        return;
                    }


                    // 324000 arc seconds is 90 degrees; the message shows whole degrees through
                    // integer division, so 330000 is reported as 91.
                    if (Math.Abs(delta_begin_sec_in) > 324000)
                    {
                        input_is_correct = false;
                        log.Add("Начало диапазона склонений не может быть равно " + delta_begin_sec_in / 3600 + " градусов.");
                        return;
                    }
                    else
                        delta_begin_sec = delta_begin_sec_in;
                    if (Math.Abs(delta_end_sec_in) > 324000)
                    {
                        input_is_correct = false;
                        log.Add("Конец диапазона склонений не может быть равен " + delta_end_sec_in / 3600 + " градусов.");
                        return;
                    }
                    else
                        delta_end_sec = delta_end_sec_in;

                    // Equal bounds are rejected without a return; parsing is skipped only because
                    // the rest of the work sits in the else branch.
                    if (delta_begin_sec == delta_end_sec)
                    {
                        input_is_correct = false;
                        log.Add("Начало диапазона склонений не может быть равно его концу.");
                    }
                    else
                    {
                        // Reversed bounds are swapped, so a range given as 7200 to 3600 is stored
                        // as 3600 to 7200.
                        if (delta_end_sec < delta_begin_sec)
                        {
                            int dummy = delta_begin_sec;
                            delta_begin_sec = delta_end_sec;
                            delta_end_sec = dummy;
                        }

                        //Inscription
                        string inscription_only_angles = "Диапазон склонений от ";

                        int angle_degrees;
                        int angle_minutes;
                        int angle_seconds;

                        Astrometry.Coordinate_reduction(delta_begin_sec, out angle_degrees, out angle_minutes,
                                                                                                   out angle_seconds);
                        // Each bound is written as degrees, minutes and seconds separated by
                        // spaces, as split by Astrometry.Coordinate_reduction.
                        inscription_only_angles += angle_degrees + " " + angle_minutes + " " + angle_seconds + " до ";

                        Astrometry.Coordinate_reduction(delta_end_sec, out angle_degrees, out angle_minutes,
                                                                               out angle_seconds);
                        inscription_only_angles += angle_degrees + " " + angle_minutes + " " + angle_seconds;

                        inscription.Add(inscription_only_angles);


                        //find codeword "general_band_set"
                        bool is_find_general_band_set = false;

                        // Codewords are found by substring match, so any non-comment line
                        // containing general_band_set counts, wherever the word sits in it.
                        Regex for_match = new Regex("general_band_set");
                        Regex for_add_match = new Regex("add_band_set");

                        int iter = 0;

                        // First scan: skips null lines, blank lines and lines starting with !
                        // after leading spaces, stops at the general codeword, and gives up if
                        // add_band_set appears first.
                        while (iter < input_string_collection.Count)
                        {
                            string expression = input_string_collection[iter];
                            iter++;
                            if (expression == null)
                                continue;
                            expression = expression.TrimStart();

                            if (expression == "" || expression[0] == '!')//comment or empty string
                                continue;

                            if (for_match.IsMatch(expression))
                            {
                                is_find_general_band_set = true;
                                break;
                            }


                            if (for_add_match.IsMatch(expression))
                                break;
                        }
                        if (!is_find_general_band_set)
                        {
                            input_is_correct = false;
                            log.Add("Не надено кодовое слово 'general_band_set'");
                            log.Add("С него должно начинаться предписание, какие полосы включать в основной набор.");
                            log.Add("Оно должно встретиться раньше кодового слова 'add_band_set'");
                        }
                        else
                        {
                            // iter is one past the general line, so the general block starts at
                            // iter - 1; without an add codeword it runs to the last line.
                            int general_band_set_beginning = iter - 1;
                            int general_band_set_ending = input_string_collection.Count - 1;

                            // Stepping back rescans the general line itself, which cannot end the
                            // block early because general_band_set does not contain the text
                            // add_band_set.
                            iter--;
                            while (iter < input_string_collection.Count)
                            {
                                string expression = input_string_collection[iter];
                                iter++;
                                if (expression == null)
                                    continue;
                                expression = expression.TrimStart();

                                if (expression == "" || expression[0] == '!')//comment or empty string
                                    continue;

                                //find codeword "add_band_set"
                                if (for_add_match.IsMatch(expression))
                                {
                                    // iter is one past the add line here, so iter - 2 is the line
                                    // just before it; the add block then starts at the add line
                                    // itself.
                                    general_band_set_ending = iter - 2;
                                    there_is_add_band_set = true;
                                    break;
                                }
                            }

                            // Variant_choise replaces both log and input_is_correct; a general
                            // variant still none afterwards is treated as a failure.
                            Variant_choise(input_string_collection, Source.General_or_add_band_set.general_band_set,
                                            general_band_set_beginning, general_band_set_ending, out input_is_correct, out log);
                            if (!input_is_correct)
                                return;
                            else
                                if (general_band_set_variant == Band_set_variants.none)
                            {
                                input_is_correct = false;
                                log.Add("По неизвестной причине не было считано предписание для основного набора полос.");
                                return;
                            }

                            if (there_is_add_band_set)
                            {
                                // The add block runs from the add codeword line to the last line
                                // of the input.
                                Variant_choise(input_string_collection, Source.General_or_add_band_set.add_band_set, general_band_set_ending + 1
                                                             , input_string_collection.Count - 1, out input_is_correct, out log);
                                if (add_band_set_variant == Band_set_variants.none)
                                {
                                    input_is_correct = false;
                                    log.Add("По неизвестной причине не было считано предписание для дополнительного набора полос.");
                                    return;
                                }
                            }

                        }

                    }

                    
                }
            }
        }
    }
}
