/*
 * Chooses the BSA-3 bands (registrator, module, beam, band) to observe a source at its
 * declination, and turns path templates into real directory paths. Bands_from_declination
 * precesses the source coordinates to the observation year. It then either builds bands around the
 * nearest beam through Nearest_bands and the Settings regimes, or looks the declination up in
 * ranges read once from a declination_and_bands file. Each of those ranges is parsed by the
 * Declination_diapason_and_bands constructor, which splits its text into general and add
 * instructions. BSA3_band checks its numbers on construction and reports problems through out
 * flags and messages. Way_from_standart_way fills one date into a template, while
 * All_exist_ways_from_standart_way expands a template level by level through Subway and Fragments
 * and keeps only directories that exist on disk.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Linq;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1
    {
        public static partial class BSA_parameters
        {
            private static int[] standart_file_name_hours_contained_rectangle = { 1, 5, 9, 13, 17, 21 };
            //Массив склонений идеальных полос (7-ой полосы) лучей БСА-2 в секундах.
            private static double[] ideal_beam_declinations_BSA2 = new double[17];

            //Структура: одна полоса БСА-3.
            public struct BSA3_band
            {
                /// <summary>
                /// Registrator number, 1 or 2 once validated; a band rejected by any of the four
                /// number checks keeps 0 here and in the other three numbers.
                /// </summary>
                internal readonly int registrator_number;
                /// <summary>
                /// Module number, 1 to 6 once validated.
                /// </summary>
                internal readonly int modul_number;
                /// <summary>
                /// Beam number, 1 to 8 once validated.
                /// </summary>
                internal readonly int beam_number;
                /// <summary>
                /// Band number from 1 to band_quantity_in_one_beam + 1; the top value is accepted
                /// but gets no index and no ideal declination.
                /// </summary>
                internal readonly int band_number;
                /// <summary>
                /// Label built last in the constructor, e.g. "Registrator: 2, modul: 4, beam: 03,
                /// band: 07"; it stays empty if any check failed.
                /// </summary>
                internal readonly String inscription;
                /// <summary>
                /// Ideal declination in arcseconds; set only for bands below
                /// band_quantity_in_one_beam + 1, so the extra top band keeps 0.
                /// </summary>
                internal readonly double ideal_declination;
                /// <summary>
                /// Position from BSA3_band_index; -1 for the extra top band or for a rejected band.
                /// </summary>
                internal readonly int index;
                //Конструктор.
                internal BSA3_band(int registrator_number_in, int modul_number_in, int beam_number_in, int band_number_in, double declination_sec_in, out bool input_is_correct, out String mistake_information)
                {
                    // Every field and out parameter gets a default before any check, because a
                    // struct constructor must assign all of them before each early return; a
                    // rejected band is therefore all zeros with index -1 and an empty inscription.
                    input_is_correct = true;
                    mistake_information = "";
                    registrator_number = 0;
                    modul_number = 0;
                    beam_number = 0;
                    band_number = 0;
                    ideal_declination = 0;
                    inscription = "";
                    index = -1;

                    //Если переданный регистратор не равен ни 1, ни 2:
                    if (registrator_number_in < 1 || registrator_number_in > 2)
                    {
                        // A registrator outside 1..2 leaves the band at its defaults, and the
                        // reason is returned in mistake_information.
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить регистратору номер " + registrator_number_in + ". Номер регистратора должен быть от 1 до " + 2;
                        return;
                    }
                    //Если переданный номер модуля не лежит в диапазоне номеров модулей:
                    if (modul_number_in < 1 || modul_number_in > 6)
                    {
                        // Modules are numbered 1 to 6; out-of-range values are rejected the same
                        // way.
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить модулю номер " + modul_number_in + ". Номер модуля должен быть от 1 до " + 6;
                        return;
                    }
                    //Если переданный номер луча не лежит в диапазоне номеров лучей:
                    if (beam_number_in < 1 || beam_number_in > 8)
                    {
                        // Beams are numbered 1 to 8.
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить лучу номер " + beam_number_in + ". Номер луча должен лежать в диапазоне от 1 до " + 8;
                        return;
                    }
                    //Если переданный номер полосы не лежит в диапазоне номеров полос:
                    if (band_number_in < 1 || band_number_in > band_quantity_in_one_beam + 1)
                    {
                        // The allowed range is one larger than band_quantity_in_one_beam, so
                        // band_quantity_in_one_beam + 1 passes here and the next number is
                        // rejected.
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить полосе номер " + band_number_in + ". Номер полосы должен лежать в диапазоне от 1 до " + (band_quantity_in_one_beam + 1);
                        return;
                    }
                    // Only regular bands get an index; the extra top band skips BSA3_band_index
                    // and keeps index -1.
                    if (band_number_in < band_quantity_in_one_beam + 1)
                    {

                        // BSA3_band_index can still reject the combination; its out flag and
                        // message become this constructor's own, and on failure the four numbers
                        // stay 0.
                        index = BSA3_band_index(registrator_number_in, modul_number_in, beam_number_in, band_number_in, out input_is_correct, out mistake_information);
                        if (!input_is_correct)
                        {
                            return;
                        }
                    }

                    // The numbers are stored only after the range checks and the index lookup have
                    // all succeeded.
                    registrator_number = registrator_number_in;
                    modul_number = modul_number_in;
                    beam_number = beam_number_in;
                    band_number = band_number_in;


                    //Первая проверка: корректность склонения.
                    if (declination_sec_in < -28934 || declination_sec_in > 152167)
                    {
                        // Declinations outside -28934..152167 arcseconds are rejected. By this
                        // point the numbers are already stored, but ideal_declination stays 0 and
                        // inscription stays empty, so callers must read input_is_correct rather
                        // than the fields.
                        input_is_correct = false;
                        mistake_information = "Полоса не может иметь склонение " + Astrometry.Coordinate_for_print(declination_sec_in) + ", т.к. минимальное склонение диаграммы БСА3 равно " + Astrometry.Coordinate_for_print(-28934) + ", а максимальное равно " + Astrometry.Coordinate_for_print(152167);
                        return;
                    }

                    if (band_number < band_quantity_in_one_beam + 1)
                    {
                        // The declination passed in is kept only for regular bands; for
                        // band_quantity_in_one_beam + 1 it is range-checked and then dropped.
                        ideal_declination = declination_sec_in;
                    }

                    // Beam and band are padded to two digits with "d2", so beam 3 and band 7 print
                    // as "beam: 03, band: 07".
                    inscription = "Registrator: " + registrator_number + ", modul: " + modul_number + ", beam: " + beam_number.ToString("d2") + ", band: " + band_number.ToString("d2");
                }
                /// <summary>
                /// Two bands are equal when their registrator, module, beam and band numbers match.
                /// ideal_declination, inscription and index are ignored, so a band built with
                /// declination 0 equals one built with its real declination.
                /// </summary>
                public static bool operator ==(BSA3_band first, BSA3_band second)
                {
                    if
                    (
                        first.registrator_number == second.registrator_number
                        &&
                        first.modul_number == second.modul_number
                        &&
                        first.beam_number == second.beam_number
                        &&
                        first.band_number == second.band_number
                    )
                    {
                        return true;
                    }
                    return false;
                }
                /// <summary>
                /// Defined as the negation of ==, so it also compares only the four numbers.
                /// </summary>
                public static bool operator !=(BSA3_band first, BSA3_band second)
                {
                    if (first == second)
                    {
                        return false;
                    }
                    return true;
                }
            }
            //Метод, определяющий основной и добавочный наборы полос БСА-3 для склонения источника на год наблюдения.
            internal static void Bands_from_declination(double a_coordinate_year_sec, double d_coordinate_year_sec, int observation_year, out List<BSA3_band> general_band_set, out List <BSA3_band> add_band_set, out bool input_is_correct, out List<String> log)
            {
                // The outputs are assigned first so that every early return leaves them defined;
                // log collects Russian messages describing any failure.
                general_band_set = null;
                add_band_set = null;
                input_is_correct = true;
                String mistake_information = "";
                log = new List<string>();

                // Failures that happen before the band search return these empty lists together
                // with input_is_correct = false.
                general_band_set = new List<BSA3_band>();
                add_band_set = new List<BSA3_band>();

                //Посчитаем склонение на выбранный год.
                double a, d;
                // The coordinates are given for Settings.coordinate_year and moved to
                // observation_year; the band choice below reads only the precessed declination d.
                Astrometry.Precess(a_coordinate_year_sec, d_coordinate_year_sec, Settings.coordinate_year, observation_year, out a, out d, out input_is_correct, out mistake_information);
                if (!input_is_correct)
                {
                    log.Add("При попытке пересчитать координаты на " + observation_year + " г. произошла ошибка:");
                    log.Add(mistake_information);
                    return;
                }

                // The nearest and number regimes derive bands from the nearest beam; any other
                // regime uses the per-range instructions from the declination_and_bands file.
                if (Settings.band_choice_regime == Settings.Band_choice_regime.nearest || Settings.band_choice_regime == Settings.Band_choice_regime.number)
                {
                    // Passed by ref to Nearest_bands, so its value can change across calls; it
                    // starts at 1.
                    int registrator_number = 1;
                    BSA3_band nearest_band;
                    List<BSA3_band> next_band = null;
                    //Рассчитываем ближайшую полосу.
                    Nearest_bands(Declination_diapason_and_bands.Band_set_variants.nearest, d, ref registrator_number, out next_band, null, null, out double distance_next_bands, out nearest_band, out input_is_correct, out mistake_information);

                    // Nearest_bands returns both a list (next_band) and a single band
                    // (nearest_band). The first element of the list feeds the main set, and
                    // nearest_band is kept for the add set.
                    if (!input_is_correct)
                    {
                        log.Add("При попытке определить ближайшую полосу произошла ошибка: ");
                        log.Add(mistake_information);
                        return;
                    }

                    // Only the registrator, module and beam of this candidate are used; the band
                    // number is chosen below.
                    BSA3_band nearest_band_canditate = next_band[0];

                    int selected_band_number = 0;
                    // Upper limit of band numbers: 7 by default, 33 when choosed_data_type is
                    // Date_type.day. In the nearest regime this top number itself becomes the
                    // chosen band.
                    int nearest_band_number = 7;
                    if (choosed_data_type == Date_type.day)
                    {
                        nearest_band_number = 33;
                    }

                    if (Settings.band_choice_regime == Settings.Band_choice_regime.number)
                    {
                        // In the number regime the user's Settings.chosen_band_number must lie
                        // within 1..nearest_band_number, e.g. 1..7 unless day data is chosen.
                        selected_band_number = Settings.chosen_band_number;

                        if (selected_band_number < 1 || selected_band_number > nearest_band_number)
                        {
                            input_is_correct = false;
                            log.Add("Номер полосы не может быть равен " + selected_band_number);
                            return;
                        }
                    }
                    else
                    {
                        selected_band_number = nearest_band_number;
                    }


                    BSA3_band selected_band = new BSA3_band();
                    if (Settings.band_choice_regime == Settings.Band_choice_regime.number)
                    {
                        // The band is obtained through BSA3_band_return, using the candidate's
                        // registrator, module and beam together with the chosen number.
                        selected_band = BSA3_band_return
                        (
                            nearest_band_canditate.registrator_number,
                            nearest_band_canditate.modul_number,
                            nearest_band_canditate.beam_number,
                            selected_band_number,
                            out input_is_correct,
                            out mistake_information
                        );
                    }
                    else
                    {
                        // In the nearest regime the band is built directly with declination 0,
                        // which lies inside the constructor's allowed range.
                        selected_band = new BSA3_band
                        (
                            nearest_band_canditate.registrator_number,
                            nearest_band_canditate.modul_number,
                            nearest_band_canditate.beam_number,
                            selected_band_number,
                            0,
                            out input_is_correct,
                            out mistake_information
                        );
                    }

                    // Covers failures from either branch above; nothing has been added to
                    // general_band_set yet.
                    if (!input_is_correct)
                    {
                        log.Add("При попытке сконструировать полосу с номером " + selected_band_number + " произошла ошибка: ");
                        log.Add(mistake_information);
                        return;
                    }

                    // In these two regimes the main set holds exactly one band.
                    general_band_set.Add(selected_band);


                    // With the never regime the add set stays empty.
                    if (Settings.add_beam_cutting_regime == Settings.Add_beam_cutting_regimes.never)
                    {
                        return;
                    }

                    // In the nearest regime the add candidate is the single band returned by the
                    // first Nearest_bands call.
                    BSA3_band next_band_canditate = nearest_band;


                    if (Settings.band_choice_regime == Settings.Band_choice_regime.number)
                    {
                        // In the number regime a second search with variant next and the extra
                        // argument 2 supplies the add candidates. The list it returns becomes the
                        // add set below, and its first element is used for the distance check.
                        Nearest_bands(Declination_diapason_and_bands.Band_set_variants.next, d, ref registrator_number, out next_band, 2, null, out double add_distance, out nearest_band, out input_is_correct, out mistake_information);

                        if (!input_is_correct)
                        {
                            log.Add("При попытке определить следующую полосу произошла ошибка: ");
                            log.Add(mistake_information);
                            return;
                        }

                        next_band_canditate = next_band[0];
                    }

                    //Проверка расстояния до ближайшей полосы добавочного набора.
                    double distance_to_add_beam = Math.Abs(d - next_band_canditate.ideal_declination);

                    // In the by_distance regime the add set is dropped when d lies farther than
                    // Settings.min_distanse_to_add_beam_sec from the candidate's ideal
                    // declination. For example, d = 3600 and an ideal declination of 4000 give
                    // 400; with a threshold of 300 the add set stays empty.
                    if (Settings.add_beam_cutting_regime == Settings.Add_beam_cutting_regimes.by_distance && distance_to_add_beam > Settings.min_distanse_to_add_beam_sec)
                    {
                        return;
                    }
                    
                    if (Settings.band_choice_regime == Settings.Band_choice_regime.nearest)
                    {
                        // The add band reuses the candidate's registrator, module and beam, with
                        // the same top band number that was chosen for the main set.
                        add_band_set.Add(new BSA3_band(next_band_canditate.registrator_number, next_band_canditate.modul_number, next_band_canditate.beam_number, nearest_band_number, 0, out input_is_correct, out mistake_information));
                        if (!input_is_correct)
                        {
                            log.Add("При попытке сконструировать полосу с номером " + nearest_band_number + " произошла ошибка: ");
                        }
                        log.Add(mistake_information);
                    }
                    if (Settings.band_choice_regime == Settings.Band_choice_regime.number)
                    {
                        // In the number regime the whole list from the second Nearest_bands call
                        // replaces the empty add set.
                        add_band_set = next_band;

                    }
                }
                else
                {
                    // The ranges are read from the file and cached in
                    // declination_diapason_and_bands_array; the file is read again only while that
                    // array is null or empty.
                    if (declination_diapason_and_bands_array == null || declination_diapason_and_bands_array.Length == 0)
                    {
                        // If reading fails, the reader's own log becomes this method's log, with a
                        // heading inserted at the front.
                        declination_diapason_and_bands_array = Declination_and_bands_file_reading(out input_is_correct, out log);
                        if (!input_is_correct)
                        {
                            log.Insert(0, "При попытке прочитать файл declination_and_bands произошла ошибка:");
                            return;
                        }
                    }

                    Declination_diapason_and_bands current_declination_diapason_and_bands = new Declination_diapason_and_bands();
                    // The declination is rounded to whole arcseconds so it can be compared with
                    // the integer range bounds, e.g. 3599.6 becomes 3600.
                    int integer_d = (int)Math.Round(d);

                    // Set to false until a matching range is found, so a search with no match is
                    // reported below.
                    input_is_correct = false;
                    for (int i = 0; i < declination_diapason_and_bands_array.Length; i++)
                    {
                        // Both bounds are inclusive and the first match wins, so a value on a
                        // shared boundary goes to the range that comes earlier in the array.
                        if (integer_d >= declination_diapason_and_bands_array[i].delta_begin_sec && integer_d <= declination_diapason_and_bands_array[i].delta_end_sec)
                        {
                            current_declination_diapason_and_bands = declination_diapason_and_bands_array[i];
                            input_is_correct = true;
                            break;
                        }
                    }

                    if (!input_is_correct)
                    {
                        log.Add("В файле не найден диапазон, содержащий склонение в " + integer_d + " секунд.");
                        return;
                    }

                    Declination_diapason_and_bands cdab = current_declination_diapason_and_bands;

                    // Here registrator_number carries the general set's band quantity into
                    // Nearest_bands by ref. Whatever value it holds afterwards is used later when
                    // the add set uses the next variant.
                    int registrator_number = cdab.Band_quantity_general_band_set;
                    if (cdab.General_band_set_variant == Declination_diapason_and_bands.Band_set_variants.whole)
                    {
                        // The whole variant takes the fixed band list stored for this range.
                        general_band_set = cdab.General_band_set_clone;
                    }
                    else
                    {
                        // Other variants are resolved around d, using the range's band quantity
                        // and distance.
                        Nearest_bands(cdab.General_band_set_variant, d, ref registrator_number, out general_band_set, null, cdab.Distance_general_band_set_sec, out double distance_nearest_bands, out BSA3_band banber, out input_is_correct, out mistake_information);
                    }

                    // On failure the range's inscription lines are copied into the log, so the
                    // prescription that failed can be identified.
                    if (!input_is_correct)
                    {
                        log.Add("При попытке сформировать полосы основного набора согласно предписанию:");
                        log.AddRange(cdab.Inscription_clone);
                        log.Add("произошла ошибка:");
                        log.Add(mistake_information);
                        return;
                    }

                    // There is no add set when cutting is disabled or the range has no
                    // add_band_set instruction; the empty list created above is returned.
                    if (Settings.add_beam_cutting_regime == Settings.Add_beam_cutting_regimes.never || !cdab.there_is_add_band_set)
                    {
                        return;
                    }

                    if (cdab.Add_band_set_variant == Declination_diapason_and_bands.Band_set_variants.whole)
                    {
                        // A whole add set is taken as stored. In by_distance mode it is dropped
                        // only if even its closest band is farther from d than the threshold;
                        // otherwise every band is kept.
                        add_band_set = cdab.Add_band_set_clone;
                        if (Settings.add_beam_cutting_regime == Settings.Add_beam_cutting_regimes.by_distance)
                        {
                            double[] distances = new double[add_band_set.Count];
                            for (int i = 0; i < distances.Length; i++)
                            {
                                distances[i] = Math.Abs(add_band_set[i].ideal_declination - d);
                            }
                            // Example: ideal declinations 1000 and 2000 with d = 1500 give
                            // distances of 500 and 500. With a threshold of 400 the set is
                            // cleared; with 600 it is kept.
                            if (distances.Min() > Settings.min_distanse_to_add_beam_sec)
                            {
                                add_band_set.Clear();
                            }
                        }
                        return;
                    }

                    // For the next variant the add search starts one past the value the general
                    // search left in registrator_number, e.g. 3 becomes 4; other variants start at
                    // 1.
                    int number = 1;
                    if (cdab.Add_band_set_variant == Declination_diapason_and_bands.Band_set_variants.next)
                    {
                        number = registrator_number + 1;
                    }
                    // The variable is reloaded with the add set's band quantity before it is
                    // passed by ref again.
                    registrator_number = cdab.Band_quantity_add_band_set;
                    Nearest_bands(cdab.Add_band_set_variant, d, ref registrator_number, out add_band_set, number, cdab.Distance_add_band_set_sec, out double distance_add, out BSA3_band bb, out input_is_correct, out mistake_information);

                    if (!input_is_correct)
                    {
                        log.Add("При попытке сформировать полосы дополнительного набора согласно предписанию:");
                        log.AddRange(cdab.Inscription_clone);
                        log.Add("произошла ошибка:");
                        log.Add(mistake_information);
                        return;
                    }

                    // Unlike the whole case, the cut here uses the distance returned by
                    // Nearest_bands.
                    if (Settings.add_beam_cutting_regime == Settings.Add_beam_cutting_regimes.by_distance && distance_add > Settings.min_distanse_to_add_beam_sec)
                    {
                        add_band_set.Clear();
                    }

                }
            }
            //Метод, подставляющий в шаблон пути дату наблюдения и номер регистратора.
            internal static String Way_from_standart_way(String standart_way, double? d_current_year_sec, DateTime observation_date, out bool input_is_correct, out String mistake_information)
            {
                // Fills the placeholders of a path template for one observation date. On any
                // problem it returns an empty string with input_is_correct = false.
                input_is_correct = true;
                mistake_information = "";

                // Null or empty templates are rejected before any Replace call.
                if (standart_way == "" || standart_way == null)
                {
                    input_is_correct = false;
                    mistake_information = "В качестве шаблона пути методу передана пустая или неинициализированная строка";
                    return "";
                }

                String way = standart_way;
                // *month becomes the entry of Astrometry.Months at the month number 1 to 12, *year
                // the year, and *dd and *mm the two-digit day and month. For 5 March 2021,
                // "D:\*year\*mm\*dd" becomes "D:\2021\03\05".
                way = way.Replace("*month", Astrometry.Months[observation_date.Month]);
                way = way.Replace("*year", observation_date.Year.ToString());
                way = way.Replace("*dd", observation_date.Day.ToString("d2"));
                way = way.Replace("*mm", observation_date.Month.ToString("d2"));

                // Both spellings, *registraror and *registrator, are accepted. The registrator
                // number depends on the source declination, so d_current_year_sec is required only
                // when one of them is present.
                if (way.Contains("*registraror") || way.Contains("*registrator"))
                {
                    if (!d_current_year_sec.HasValue)
                    {
                        input_is_correct = false;
                        mistake_information = "В шаблоне присутствует номер регистратора, однако методу не передано склонения источника";
                        return "";
                    }
                    // Registrator_number derives the number from the declination; if it fails, its
                    // error text is returned with a prefix.
                    int registrator_number = Registrator_number(d_current_year_sec.Value, out input_is_correct, out mistake_information);
                    if (!input_is_correct)
                    {
                        mistake_information = "при попытке определить номер регистратора произошла ошибка: " + mistake_information;
                        return "";
                    }
                    way = way.Replace("*registraror", registrator_number.ToString()).Replace("*registrator", registrator_number.ToString());
                }

                //Оставшаяся * не относится ни к одному шаблону.
                String[] fragments = way.Split('*');
                // Any * left after all replacements marks an unknown placeholder. For example,
                // "D:\*yr\data" splits into "D:\" and "yr\data", and "yr\data" is named in the
                // message.
                if (fragments.Length > 1)
                {
                    input_is_correct = false;
                    mistake_information = "Фрагменту " + fragments[1] + " предшествует *, но он не является шаблоном. * не может присутсвовать в пути к файлу.";
                    return "";
                }
                return way;
            }
            //Метод, заменяющий первое вхождение шаблона в каждом фрагменте каждым из допустимых значений.
            internal static List<String> Fragments(List<String> fragments, String separator, String[] values)
            {
                // Each fragment containing separator becomes values.Length strings, one per value,
                // with only its first occurrence replaced; fragments without separator are copied
                // unchanged.
                List<String> result = new List<String>();
                String[] separators = { separator };
                foreach (String fragment in fragments)
                {
                    // Splitting keeps empty parts, so the text after the first occurrence,
                    // including any later occurrences, can be rebuilt exactly.
                    String[] parts = fragment.Split(separators, StringSplitOptions.None);
                    if (parts.Length == 1)
                    {
                        result.Add(fragment);
                        continue;
                    }
                    // Example: "a*ddb*dd" with separator "*dd" splits into "a", "b" and "", so
                    // tail is "b*dd"; the values {"01","02"} then give "a01b*dd" and "a02b*dd".
                    String tail = String.Join(separator, parts, 1, parts.Length - 1);
                    foreach (String value in values)
                    {
                        result.Add(parts[0] + value + tail);
                    }
                }
                return result;
            }
            //Метод, возвращающий существующие директории, полученные добавлением к каждому из путей всех вариантов фрагмента-шаблона.
            internal static List<String> Subway(List<String> previous_ways, String fragment)
            {
                // Calls Fragments until no variant contains template. Each pass replaces one
                // occurrence, so a template that appears k times yields values.Length to the power
                // k variants.
                List<String> Substitute_all(List<String> source, String template, String[] values)
                {
                    do
                    {
                        source = Fragments(source, template, values);
                    }
                    while (source.Any(s => s.Contains(template)));
                    return source;
                }

                // Candidate values are years 2000 to 2049, days 01 to 31 and months 01 to 12, with
                // no check that a day exists in a given month; directories that do not exist are
                // filtered out below.
                String[] years = new String[50];
                for (int i = 0; i < years.Length; i++)
                {
                    years[i] = (2000 + i).ToString();
                }
                String[] days = new String[31];
                for (int i = 0; i < days.Length; i++)
                {
                    days[i] = (i + 1).ToString("d2");
                }
                String[] months = new String[12];
                for (int i = 0; i < months.Length; i++)
                {
                    months[i] = (i + 1).ToString("d2");
                }

                // Placeholders are expanded in this fixed order, starting from the single
                // fragment; "*year_*mm_*dd" yields 50 × 12 × 31 = 18600 variants.
                List<String> variants = new List<String> { fragment };
                variants = Substitute_all(variants, "*year", years);
                variants = Substitute_all(variants, "*month", Astrometry.Months);
                // *registrator takes only the values 1 and 2.
                variants = Substitute_all(variants, "*registrator", new String[] { "1", "2" });
                variants = Substitute_all(variants, "*dd", days);
                variants = Substitute_all(variants, "*mm", months);

                // Each variant is checked under each previous path with Directory.Exists, so there
                // are previous_ways.Count times variants.Count checks, and only directories that
                // exist are returned.
                List<String> exist_ways = new List<String>();
                foreach (String previous_way in previous_ways)
                {
                    foreach (String variant in variants)
                    {
                        if (Directory.Exists(previous_way + "\\" + variant))
                        {
                            exist_ways.Add(previous_way + "\\" + variant);
                        }
                    }
                }
                return exist_ways;
            }
            //Метод, возвращающий все существующие директории, соответствующие шаблону пути.
            internal static List<String> All_exist_ways_from_standart_way(String standart_way, out bool input_is_correct, out String mistake_information)
            {
                // Finds every existing directory that matches a template by walking it level by
                // level from its longest fixed prefix.
                input_is_correct = true;
                mistake_information = "";

                // Empty entries are dropped, so doubled or trailing backslashes produce no empty
                // segments.
                String[] directories = standart_way.Split(new String[] { "\\" }, StringSplitOptions.RemoveEmptyEntries);
                int directory_index = 0;
                String constant_part = "";
                // The leading segments without * form constant_part, each followed by a backslash;
                // "D:\obs\*year\*mm" gives "D:\obs\" and stops at "*year".
                for (; directory_index < directories.Length; directory_index++)
                {
                    if (directories[directory_index].Contains("*"))
                    {
                        break;
                    }
                    constant_part += directories[directory_index] + "\\";
                }

                // If the fixed prefix does not exist, no further search is made and null is
                // returned, unlike the empty list returned when a templated level finds nothing.
                if (!Directory.Exists(constant_part))
                {
                    input_is_correct = false;
                    mistake_information = "Не существует директории с адресом " + constant_part;
                    return null;
                }

                List<String> ways = new List<String> { constant_part };
                List<String> found_ways = new List<String>();
                // Each remaining segment, templated or not, filters the current paths through
                // Subway; once a level finds no directory, the list stays empty for every later
                // level.
                for (; directory_index < directories.Length; directory_index++)
                {
                    found_ways = Subway(ways, directories[directory_index]);
                    ways = new List<String>(found_ways);
                }
                // With no templated segment, the result holds only constant_part.
                return ways;
            }
            //Структура, в которой хранятся варианты определения полос в основном и добавочном наборах согласно склонению.
            internal partial struct Declination_diapason_and_bands
            {
                //Выбранный вариант определения полос в основном наборе.
                private Band_set_variants general_band_set_variant;
                //Выбранный вариант определения полос в добавочном наборе.
                private Band_set_variants add_band_set_variant;
                //Набор полос
                private List<BSA3_band> general_band_set;
                //Количество полос основного набора.
                private int band_quantity_general_band_set;
                //Расстояние в секундах для определения полос основного набора.
                private double distance_general_band_set_sec;
                //Есть ли добавочный набор полос.
                internal readonly bool there_is_add_band_set;
                //Набор полос
                private List<BSA3_band> add_band_set;
                //Количество полос добавочного набора.
                private int band_quantity_add_band_set;
                //Расстояние в секундах для определения полос добавочного набора.
                private double distance_add_band_set_sec;
                //Начало диапазона склонений в секундах.
                internal readonly int delta_begin_sec;
                //Конец диапазона склонений в секундах.
                internal readonly int delta_end_sec;
                /// <summary>
                /// Lines describing this range, starting with its bounds in degrees, minutes and
                /// seconds; Bands_from_declination copies them into error logs through
                /// Inscription_clone.
                /// </summary>
                private List<String> inscription;
                /// <summary>
                /// Parses one declination range and the instruction lines for its general and add
                /// band sets.
                /// </summary>
                internal Declination_diapason_and_bands(int delta_begin_sec_in, int delta_end_sec_in, List<String> input_string_collection, out bool input_is_correct, out List<String> log)
                {
                    // Every field is assigned before any check because each early return must
                    // leave the struct fully set; a range rejected at the first check has variants
                    // none and bounds 0.
                    input_is_correct = true;
                    log = new List<String>();

                    //Инициализируем выбранный вариант определения полос значением не_из_вариантов
                    general_band_set_variant = Declination_diapason_and_bands.Band_set_variants.none;
                    //Инициализируем полный набор полос значением null
                    general_band_set = null;
                    band_quantity_general_band_set = 0;
                    distance_general_band_set_sec = 0;

                    //Инициализируем выбранный вариант определения полос в добавочном наборе значением Declination_diapason_and_bands.Band_set_variants.none
                    add_band_set_variant = Declination_diapason_and_bands.Band_set_variants.none;
                    //Инициализируем полный набор полос в добавочном наборе значением null
                    add_band_set = null;
                    band_quantity_add_band_set = 0;
                    distance_add_band_set_sec = 0;

                    //там логическое значение, показывающее, есть ли дополнительный набор
                    there_is_add_band_set = false;

                    delta_begin_sec = 0;
                    delta_end_sec = 0;

                    inscription = new List<string>();

                    // A null or empty collection is rejected before the bounds are examined, so
                    // the bounds stay 0.
                    if (input_string_collection == null || input_string_collection.Count == 0)
                    {
                        input_is_correct = false;
                        log.Add("An empty or uninitialized collection of strings has been passed to the constructor.");
                        return;
                    }

                    //Первая проверка: начало диапазона. По модулю оно не должно быть больше 90 градусов.
                    if (Math.Abs(delta_begin_sec_in) > 324000)
                    {
                        input_is_correct = false;
                        // The absolute value of the start may not exceed 324000 arcseconds, i.e.
                        // 90 degrees. The message shows whole degrees by integer division, so
                        // 330000 prints as 91.
                        log.Add("Начало диапазона склонений не может быть равно " + delta_begin_sec_in / 3600 + " градусов.");
                        return;
                    }
                    delta_begin_sec = delta_begin_sec_in;

                    //Вторая проверка: конец диапазона. По модулю он не должен быть больше 90 градусов.
                    if (Math.Abs(delta_end_sec_in) > 324000)
                    {
                        input_is_correct = false;
                        log.Add("Конец диапазона склонений не может быть равен " + delta_end_sec_in / 3600 + " градусов.");
                        return;
                    }
                    // The end bound is checked the same way before it is stored.
                    delta_end_sec = delta_end_sec_in;

                    //Третья проверка: начало и конец диапазона не должны быть одинаковыми.
                    if (delta_begin_sec == delta_end_sec)
                    {
                        input_is_correct = true;
                        log.Add("Начало диапазона склонений не может быть равно его концу.");
                        return;
                    }



                    //Четвёртая проверка: в случае, если начало диапазона больше его конца, приходится их поменять местами.
                    if (delta_end_sec < delta_begin_sec)
                    {
                        // Reversed bounds are swapped so that begin ≤ end holds for the inclusive
                        // search in Bands_from_declination; begin 36000 and end -7200 become -7200
                        // and 36000.
                        int intermediate = delta_begin_sec;
                        delta_begin_sec = delta_end_sec;
                        delta_end_sec = intermediate;
                    }

                    #region getting band instructions
                    String cur = "Диапазон склонений от ";
                    // Coordinate_reduction splits arcseconds into degrees, minutes and seconds for
                    // this first inscription line.
                    Astrometry.Coordinate_reduction(delta_begin_sec, out int degre, out int arcminute, out int arcsec);
                    cur += degre + " " + arcminute + " " + arcsec + " до ";
                    Astrometry.Coordinate_reduction(delta_end_sec, out degre, out arcminute, out arcsec);
                    cur += degre + " " + arcminute + " " + arcsec;
                    inscription.Add(cur);
                    //Теперь опишем методику получения двух наборов полос. Строковая коллекция, переданная конструктору, должна содержать записи, из которых конструктору станет известно, какие полосы включать в основной набор, и следует ли включать в добавочный, а если включать, то какие.
                    //Строки находим аналогично строкам, в которых содержатся пути к наборам таблиц в методе Table_file_path.
                    //Для этого проверяем, встречается ли кодовое слово general_band_set.
                    bool code_word_was_found = false;
                    // Neither pattern has special characters, so IsMatch finds the code word
                    // anywhere in a line, not only at its start.
                    Regex reg_x_general = new Regex("general_band_set");
                    Regex reg_x_add = new Regex("add_band_set");
                    int general_line_number = 0;
                    while (general_line_number < input_string_collection.Count)
                    {
                        // Post-increment: after a break, general_line_number points one past the
                        // line that matched.
                        String si = input_string_collection[general_line_number++];
                        if (si != null)
                        {
                            //Отбрасываем пробельные символы в начале строки.
                            si = si.TrimStart();
                            if (si != "")
                            {
                                // Lines that are null, blank, or start with ! after leading
                                // whitespace are skipped as comments.
                                if (si[0] != '!')
                                {
                                    if (reg_x_general.IsMatch(si))
                                    {
                                        code_word_was_found = true;
                                        break;
                                    }
                                    else if (reg_x_add.IsMatch(si))
                                    {
                                        // Meeting add_band_set before general_band_set ends the
                                        // scan without a match, which is reported below.
                                        break;
                                    }
                                }
                            }
                        }
                    }
                    //В том случае, если кодового слова general_band_set не найдено ни в одной строке, выходим из конструктора.
                    if (!code_word_was_found)
                    {
                        input_is_correct = false;
                        log.Add("Не надено кодовое слово 'general_band_set'");
                        log.Add("С него должно начинаться предписание, какие полосы включать в основной набор.");
                        log.Add("Оно должно встретиться раньше кодового слова 'add_band_set'");
                        return;
                    }


                    //В противном случае предписание для основного набора начинается со строки с кодовым словом и продолжается до строки с кодовым словом add_band_set либо до конца коллекции.
                    int first_general_set_instruction_line_number = general_line_number - 1;

                    //Определим, есть ли дополнительный набор.
                    int last_general_set_instruction_line_number = input_string_collection.Count - 1;
                    general_line_number--;
                    while (general_line_number < input_string_collection.Count)
                    {
                        String si = input_string_collection[general_line_number++];
                        if (si != null)
                        {
                            //Отбрасываем пробельные символы в начале строки.
                            si = si.TrimStart();
                            if (si != "")
                            {
                                if (si[0] != '!')
                                {
                                    if (reg_x_add.IsMatch(si))
                                    {
                                        last_general_set_instruction_line_number = general_line_number - 2;
                                        there_is_add_band_set = true;
                                        break;
                                    }
                                }
                            }
                        }
                    }

                    // Variant_choise reads the lines in the given inclusive range and is expected
                    // to set general_band_set_variant; its out flag and log replace the ones built
                    // so far.
                    Variant_choise(input_string_collection, Source.General_or_add_band_set.general_band_set, first_general_set_instruction_line_number, last_general_set_instruction_line_number, out input_is_correct, out log);

                    if (!input_is_correct)
                    {
                        return;
                    }

                    // A variant still set to none after a successful call is treated as an error.
                    if (general_band_set_variant == Declination_diapason_and_bands.Band_set_variants.none)
                    {
                        input_is_correct = false;
                        log.Add("По неизвестной причине не было считано предписание для основного набора полос.");
                        return;
                    }

                    //Теперь определим, есть ли записи отностительно добавочного набора.
                    if (there_is_add_band_set)
                    {
                        // The add instructions start on the add_band_set line and run to the end
                        // of the collection.
                        Variant_choise(input_string_collection, Source.General_or_add_band_set.add_band_set, last_general_set_instruction_line_number + 1, input_string_collection.Count - 1, out input_is_correct, out log);

                        // As with the general set, an add variant left at none is reported as an
                        // error.
                        if (add_band_set_variant == Declination_diapason_and_bands.Band_set_variants.none)
                        {
                            input_is_correct = false;
                            log.Add("По неизвестной причине не было считано предписание для дополнительного набора полос.");
                            return;
                        }

                    }
                    #endregion
                }
            }
        }
    }
}
