/*
 * Reads one block of prescription lines from a settings file and records how a set of bands is to
 * be chosen for one declination range, either as the general set or as the additional set.
 * Variant_choise scans the lines between two indices with one regex per command, checks that
 * exactly one kind of command is present and that its numbers are in range, then fills the
 * struct's fields for the chosen set. Explicit modul, beam and band lists are parsed further into
 * BSA3_band items. Every failure returns early with input_is_correct false and explanatory lines
 * in log. The read-only properties then expose the stored values, handing out copies of the lists.
 */
using System;
using System.Text.RegularExpressions;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        public static partial class BSA_parameters
        {
            /// <summary>Если из файла считается приписание для какого-то диапазона склонений и полос,
            /// то он тут сохраняется в соответствую</summary>
            internal partial struct Declination_diapason_and_bands
            {
                /// <summary>
                /// One member per way of choosing bands: numbers for explicit modul/beam/band
                /// lists, nearest, next, location and distance for the matching commands. none is
                /// only the starting value of the local choise, and every branch that reaches the
                /// final copy replaces it.
                /// </summary>
                internal enum Band_set_variants { numbers, nearest, next, location, distance, none }
                /// <summary>
                /// Получает список строк из файла с кодировой строкой "general_band_set:" или "add_band_set:" в начале(кодовая строка находится в 
                /// коллекции строк по индексу start_index), заполняет приватные поля с номерами начиная идексом с start_index включительно, заканчивая 
                /// end_index
                /// </summary>
                /// <param name="start_index">Индекс элемента массива в file_data[], начиная с которого начинаются строки с предписанием для данного диапазона
                /// склонений </param>
                /// <param name="end_index">Индекс элемента массива в file_data[],  начиная с которого заканчиваются строки с предписанием для данного диапазона
                /// склонений</param>
                void Variant_choise(List<string> input_string_collection, Source.General_or_add_band_set general_or_add_band_set, int start_index, int end_index,
                    out bool input_is_correct, out List<string> log)
                {
                    // Outputs are set first so that each early return below leaves a defined
                    // result; after a successful parse log stays empty.
                    input_is_correct = true;
                    // log collects the human-readable explanation of whatever stopped the parse,
                    // often several lines, including the offending source lines themselves.
                    log = new List<string>();

                    // Only written on the paths that build a message from several parts before
                    // adding it to log; it is also the out target of Registrator_number and
                    // BSA3_band_return.
                    string mistake_information;

                    /// Выбранный вариант из файла для данного диапазона полос
                    Band_set_variants choise = Band_set_variants.none;
                    /// Число полос для найденного варианта choise
                    int band_quantity = 0;
                    /// Расстояние, явно заданное для найденного варианта choise (в чем
                    /// отличие от band_quantity? В одном варианте - они обе могут использоваться)
                    double explicitly_defined_distance = 0;
                    /// Регулярное выражение для распознавания команды "nearest"
                    Regex r_nearest = new Regex(@"(?<!_)nearest\s*:\s*\d+");
                    /// Коллекция выделенных из данной строки фрагмантов
                    /// текста, подходящих под вышеуказанную команду "nearest" (должна быть не длиннее одной строки).
                    List<string> nearest_collection = new List<string>();
                    /// Аналогично для команды "distance"
                    Regex r_distance = new Regex(@"distance\s*:\s*\d+");
                    // Each *_collection holds the matched text of its command from every scanned
                    // line, so its Count tells how often the command occurs in the block.
                    List<string> distance_collection = new List<string>();
                    /// Аналогично для команды "dist_nearest"
                    Regex r_dist_nearest = new Regex(@"dist_nearest\s*:\s*\d+");
                    // dist_nearest is only valid together with distance; the pair is counted as a
                    // single argument further down.
                    List<string> dist_nearest_collection = new List<string>();
                    /// Аналогично для команды "location"
                    Regex r_location = new Regex(@"location\s*:\s*\d+");
                    // location takes a distance in angular minutes; every band within it is used.
                    List<string> location_collection = new List<string>();
                    /// Аналогично для команды "next"
                    Regex r_next = new Regex(@"next\s*:\s*\d+");
                    // next is rejected for the general set and is accepted only in the additional
                    // set's block.
                    List<string> next_collection = new List<string>();
                    /// Аналогично для команды "modul"; ее обрабатывает особым образом 
                    Regex r_modul = new Regex(@"modul\s*:\s*\d+");
                    // Its matches later split the joined text into one piece per module.
                    List<string> modul_collection = new List<string>();
                    /// Аналогично для команды "beam"; ее обрабатывает особым образом 
                    Regex r_beam = new Regex(@"beam\s*:\s*\d+");
                    // Within each modul piece its matches split the text again, one piece per
                    // beam.
                    List<string> beam_collection = new List<string>();
                    /// Аналогично для команды "general_band_set_sum_as_set".
                    Regex r_bands_set = new Regex(@"general_band_set_sum_as_set\s*:\s*(all|(\s*\d+\s*(-\s*\d+)*,*)+)");
                    // теперь этой коллекции могут быть присвоены следующие строки:
                    // general_band_set_sum_as_set: all
                    // general_band_set_sum_as_set: 3, 2 , 5, 9,11
                    // general_band_set_sum_as_set: 3, 2-5, 9,11-12, 5
                    // то есть после этого как ключевого слова нужно двоеточие и 
                    // перечисление полос через запятую. Слово all означает, что нужно
                    // взять все. При этом номер полосы должен быть не больше количества полос
                    // на модуль для заданного типа данных, либо на 1 больше(это последняя дополнительная полоса).
                    List<string> band_set_collection = new List<string>();
                    // Filled only in the explicit-numbers branch; for the other variants it stays
                    // empty and the stored set is left as it was.
                    List<BSA3_band> band_set = new List<BSA3_band>();
                    // Inserted into messages so the user sees whether the general or the
                    // additional block failed.
                    string add = " основного ";
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set) add = " дополнительного ";
                    // Default band count per module; it bounds band numbers (valid values 1 to
                    // this count plus one) and the nearest/next/dist_nearest counts (up to this
                    // count times 8, e.g. 6 * 8 = 48).
                    int band_quantity_in_module = 6;
                    // choosed_data_type is a field of the enclosing class, so the same block can
                    // accept different band numbers depending on the data type chosen elsewhere.
                    if (choosed_data_type == Date_type.long_data) band_quantity_in_module = band_quantity_in_long_data;
                    // An empty or null collection is reported as its own error before any index is
                    // used.
                    if (input_string_collection == null || input_string_collection.Count == 0)
                    {
                        input_is_correct = false;
                        log.Add("Конструктору передана пустая или неинициализированная коллекция строк.");
                        return;
                    }
                    // Both indices must point inside the collection, because the scanning loop
                    // reads every index from start to end inclusive.
                    if (start_index >= input_string_collection.Count || end_index >= input_string_collection.Count)
                    {
                        input_is_correct = false;
                        log.Add("Границы, в которых предлагается искать предписание для" + add + " луча, выходят за рамки исходной коллекции.");
                        // The usual cause is that the code word that marks the block was not
                        // found, so the message names the word for the set being parsed.
                        mistake_information = "вероятно, возникли проблемы с поиском кодового слова ";
                        if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                            mistake_information += "general_band_set";
                        else
                            mistake_information += "add_band_set";
                        log.Add(mistake_information);
                        return;
                    }
                    if (start_index > end_index)
                    {
                        int dummy = start_index;
                        start_index = end_index;
                        end_index = dummy;
                    }

                    // заполняем коллекции совпадений в выделенной подстроке
                    for (int i = start_index; i <= end_index; i++)
                    {
                        // Null entries are tolerated and ignored rather than failing the parse.
                        if (input_string_collection[i] == null) continue;
                        // Leading whitespace is removed so that an indented '!' still marks a
                        // comment line.
                        string s = input_string_collection[i].TrimStart();
                        // Blank lines and lines whose first non-blank character is '!' take no
                        // part in any command.
                        if (s == "" || s[0] == '!') continue;
                        // The lookbehind (?<!_) keeps "dist_nearest: 3" from also matching as a
                        // "nearest" command; without it every dist_nearest line would count twice
                        // and the block would be rejected as mixed.
                        foreach (Match m in r_nearest.Matches(s)) nearest_collection.Add(m.ToString());
                        foreach (Match m in r_distance.Matches(s)) distance_collection.Add(m.ToString());
                        foreach (Match m in r_dist_nearest.Matches(s)) dist_nearest_collection.Add(m.ToString());
                        foreach (Match m in r_location.Matches(s)) location_collection.Add(m.ToString());
                        foreach (Match m in r_next.Matches(s)) next_collection.Add(m.ToString());
                        foreach (Match m in r_modul.Matches(s)) modul_collection.Add(m.ToString());
                        foreach (Match m in r_beam.Matches(s)) beam_collection.Add(m.ToString());
                        // The band-set pattern accepts "all" or a comma list of numbers and
                        // ranges, so "general_band_set_sum_as_set: 3, 2-5, 9" is captured whole.
                        foreach (Match m in r_bands_set.Matches(s)) band_set_collection.Add(m.ToString());
                    }
                    // Checked before counting arguments so the user gets the specific message
                    // about next instead of a generic one.
                    if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set && next_collection.Count > 0)
                    {
                        input_is_correct = false;
                        log.Add("В предписании для основного набора полос присутствуют следующие строки:");
                        log.AddRange(next_collection);
                        log.Add("Предписание для основного набора полос не может содержать команды 'next', она предназначена для дополнительного.");
                        return;
                    }
                    // Анализируем их на предмет корректности
                    int number_of_arguments = nearest_collection.Count + next_collection.Count + location_collection.Count;
                    // Example: "dist_nearest: 3" plus "distance: 10" adds Max(1, 1) = 1, and any
                    // number of modul, beam and band-set lines add 1 in total; adding "nearest: 4"
                    // as well gives 2, which the check below rejects. Two nearest lines also give
                    // 2.
                    number_of_arguments += Math.Max(dist_nearest_collection.Count, distance_collection.Count);// при случае расстояние и число полос - один аргумент
                    if (modul_collection.Count > 0 || beam_collection.Count > 0 || band_set_collection.Count > 0)// и номера полос и луча и номера модулей - один аргумент
                        number_of_arguments++;
                    // Zero means no recognised command survived the comment filter, so the message
                    // explains where the block must sit and that '!' lines are skipped.
                    if (number_of_arguments == 0)
                    {
                        input_is_correct = false;
                        log.Add("В файле не найдено предписания для " + add + " набора полос.");
                        if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                        {
                            log.Add("Оно должно распологаться после строки с кодовым словом 'general_band_set',");
                            log.Add("но до строки с кодовым словом 'add_band_set'");
                        }
                        else
                        {
                            log.Add("Оно должно распологаться после строки с кодовым словом 'add_band_set'");
                        }
                        log.Add("и не начинаться с восклицательного знака, который маркирует комментарий");
                        return;
                    }
                    // All matched commands are echoed so the user can see which ones clash.
                    if (number_of_arguments > 1)
                    {
                        input_is_correct = false;
                        log.Add("В предписании для " + add + " набора полос найдены следующие строки:");
                        log.AddRange(nearest_collection);
                        log.AddRange(dist_nearest_collection);
                        log.AddRange(distance_collection);
                        log.AddRange(location_collection);
                        log.AddRange(next_collection);
                        log.AddRange(modul_collection);
                        log.AddRange(beam_collection);
                        log.AddRange(band_set_collection);
                        log.Add("Предписание не может содержать несколько разнородных команд.");
                        log.Add("Выберите один способ в соответствии с описанным в файле синтаксисом");
                        return;
                    }
                    // dist_nearest without distance: the count of bands is known but not the
                    // distance it is measured from.
                    if (dist_nearest_collection.Count > 0 && distance_collection.Count == 0)
                    {
                        input_is_correct = false;
                        log.Add("В предписании для " + add + " набора полос найдено количество полос, ближайших начиная с заданного расстояния:");
                        log.AddRange(dist_nearest_collection);
                        log.Add("Однако не найдено самого расстояния.");
                        // Теоретически, в код можно заложить, например использование расстояния, равного количеству полос в модуле,
                        // поделенному на 2
                        log.Add("Задайте расстояние в угловых минутах, например 'distance: 10'");
                        log.Add("Расстояние должно быть целым числом.");
                        return;
                    }
                    // The reverse case; together with the check above this guarantees that
                    // dist_nearest_collection[0] exists when the distance branch reads it.
                    if (dist_nearest_collection.Count == 0 && distance_collection.Count > 0)
                    {
                        input_is_correct = false;
                        log.Add("В предписании для " + add + " набора полос найдено расстояние, начиная с которого, нужно вырезать несколько ближайших полос:");
                        log.AddRange(distance_collection);
                        log.Add("Однако не найдено количество полос.");
                        log.Add("Задайте количество полос, например 'dist_nearest: 3'");
                        return;
                    }
                    // The explicit-numbers form is checked structurally here, before any parsing
                    // of its numbers.
                    if (modul_collection.Count > 0 || beam_collection.Count > 0 || band_set_collection.Count > 0)
                    {
                        // Every beam and band list must belong to a module, so at least one modul
                        // line is required; this also makes modul_collection[0] safe to read
                        // later.
                        if (modul_collection.Count == 0)
                        {
                            input_is_correct = false;
                            log.Add("В предписании для " + add + " набора полос найдены следущие строки, описывающие номера лучей или полос:");
                            log.AddRange(beam_collection);
                            log.AddRange(band_set_collection);
                            log.Add("Однако не найдено ни одной строки, задающей номер молуля.");
                            log.Add("Введите строку, задающую номер модуля, например 'modul: 1'");
                            return;
                        }
                        // Each beam carries exactly one band list, so the two counts must agree: 3
                        // beam lines with 2 band-set lines are rejected.
                        if (beam_collection.Count != band_set_collection.Count)
                        {
                            input_is_correct = false;
                            log.Add("В предписании для " + add + " набора полос найдены следущие строки, описывающие номера лучей:");
                            log.AddRange(beam_collection);
                            log.Add("и следущие строки, описывающие номера полос:");
                            log.AddRange(band_set_collection);
                            log.Add("Количество команд 'beam:' и  'general_band_set_sum_as_set:' должно совпадать,");
                            log.Add(" т.к. номера полос задаются по одному разу на луч.");
                            return;
                        }
                        // A module without a beam would be left without bands: 2 modul lines and 1
                        // beam line are rejected, while 2 modul lines with 3 beams pass.
                        if (modul_collection.Count > beam_collection.Count)
                        {
                            input_is_correct = false;
                            log.Add("В предписании для " + add + " набора полос найдены следущие строки, описывающие номера модулей:");
                            log.AddRange(modul_collection);
                            log.Add("и следущие строки, описывающие номера лучей:");
                            log.AddRange(beam_collection);
                            log.Add("Для каждого указанного модуля должен быть указан хотя бы один луч.");
                            return;
                        }

                    }
                    // Пошел сбор добытой информации в переменные, логический конец метода и если ничего не сломается - то
                    // копия наружу.Модуль и луч идем разбирать не в этом методе, тут с этим все, кроме наличия(и это определили),
                    // понятно.
                    inscription.Add("Предписание для" + add + "набора полос:");
                    {
                        // Pulls the first run of digits out of a matched command, e.g. "nearest :
                        // 12" gives 12; only element [0] of each collection is read, because the
                        // count check has already allowed just one.
                        Regex digital_r = new Regex(@"\d+");
                        if (nearest_collection.Count > 0)
                        {
                            // nearest: the number of bands closest to the source, from 1 up to
                            // band_quantity_in_module * 8.
                            choise = Band_set_variants.nearest;
                            Match m = digital_r.Match(nearest_collection[0]);
                            band_quantity = int.Parse(m.ToString());
                            // Zero bands or more than the limit (48 when the module has 6 bands)
                            // is rejected.
                            if (band_quantity == 0 || band_quantity > band_quantity_in_module * 8)
                            {
                                input_is_correct = false;
                                log.Add("В предписании для " + add + " набора полос присутствует строка");
                                log.Add(m.ToString());
                                log.Add("Источник не может быть вырезан из " + band_quantity + " ближайших полос.");
                                return;
                            }
                            inscription.Add("Считать " + band_quantity + " ближайших к источнику попарно различных полос.");
                        }
                        else if (next_collection.Count > 0)
                        {
                            // next: the same count rule as nearest, stored for the additional set,
                            // which may only use bands that are not in the general set.
                            choise = Band_set_variants.next;
                            Match m = digital_r.Match(next_collection[0]);
                            band_quantity = int.Parse(m.ToString());
                            if (band_quantity == 0 || band_quantity > band_quantity_in_module * 8)
                            {
                                input_is_correct = false;
                                log.Add("В предписании для " + add + " набора полос присутствует строка");
                                log.Add(m.ToString());
                                log.Add("Источник не может быть вырезан из " + band_quantity + " полос.");
                                return;
                            }
                            inscription.Add("Считать " + band_quantity + "попарно различных полос, ближайших к источнику среди тех, что не вошли в основной набор.");
                        }
                        // здесь выделяем количество полос и расстояние (в порядке перечня команд, не факт, что это самый удачный порядок)
                        else if (distance_collection.Count > 0)
                        {
                            // distance branch: the minimum distance comes from the distance line
                            // and the band count from the dist_nearest line.
                            choise = Band_set_variants.distance;
                            Match m = digital_r.Match(distance_collection[0]);
                            explicitly_defined_distance = int.Parse(m.ToString());
                            // The distance must be from 1 to 600 angular minutes.
                            if (explicitly_defined_distance == 0 || explicitly_defined_distance > 600)
                            {
                                // 600 произвольное значение
                                input_is_correct = false;
                                log.Add("В предписании для " + add + " набора полос присутствует строка");
                                log.Add(m.ToString());
                                log.Add("Минимальное расстояние не может быть равно " + explicitly_defined_distance + " угловых минут.");
                                return;
                            }
                            // Safe to index because the pairing checks above require a
                            // dist_nearest line whenever a distance line is present.
                            m = digital_r.Match(dist_nearest_collection[0]);
                            band_quantity = int.Parse(m.ToString());
                            if (band_quantity == 0 || band_quantity > band_quantity_in_module * 8)
                            {
                                input_is_correct = false;
                                log.Add("В предписании для " + add + " набора полос присутствует строка");
                                log.Add(m.ToString());
                                log.Add("Источник не может быть вырезан из " + band_quantity + " полос.");
                                return;
                            }
                            inscription.Add("Считать " + band_quantity + "попарно различных полос, ближайших к источнику среди тех, что находятся от него " +
                                "на расстоянии не менее " + explicitly_defined_distance + " угловых минут.");
                            // Converted to angular seconds for storage, e.g. 10 minutes becomes
                            // 600 seconds in distance_*_sec.
                            explicitly_defined_distance *= 60;

                        }
                        else if (location_collection.Count > 0)
                        {
                            // location: every band within the given distance is used, so no band
                            // count is set and band_quantity stays 0.
                            choise = Band_set_variants.location;
                            // можно прочитать расстояние в секундах и сделать парсинг по всем полосам, но численно ответы будут одинаковы
                            Match m = digital_r.Match(location_collection[0]);
                            explicitly_defined_distance = int.Parse(m.ToString());
                            // Same 1 to 600 minute limit as for distance.
                            if (explicitly_defined_distance == 0 || explicitly_defined_distance > 600)
                            {
                                // 600 произвольное значение
                                input_is_correct = false;
                                log.Add("В предписании для " + add + " набора полос присутствует строка");
                                log.Add(m.ToString());
                                log.Add("Расстояние не может быть равно " + explicitly_defined_distance + " угловых минут, это слишком много.");
                                return;
                            }
                            inscription.Add("Считать все полосы, находящиеся не дальше " + explicitly_defined_distance + " угловых минут от источника.");
                            // Minutes to seconds here as well, e.g. 5 becomes 300.
                            explicitly_defined_distance *= 60;
                        }
                        else // случай с явным перечислением номеров полос
                        {
                            /* план работы с этим условием таков:
                             * 1) Проверяем корректность диапазонов склонений, как минимум чтоб каналы регистраторов шли по порядку, 
                             *    с нормальными номерами
                             * 2)Проверяем корректность beam и особым образом считываем полосы, дальше создаем для них переменные, и не забываем,
                             * что тут может быть несколько beam
                             */
                            int registrator_1, registrator_2;
                            // delta_begin_sec and delta_end_sec are fields of the struct holding
                            // the declination range; both ends must map to the same registrator,
                            // because one explicit beam number is used for the whole range.
                            registrator_1 = Registrator_number(delta_begin_sec, out input_is_correct, out mistake_information);
                            if (!input_is_correct) // значит диапазон включает 0
                                if (delta_begin_sec > 0) registrator_1 = 1;
                                else registrator_1 = 2;
                            // input_is_correct is overwritten by this second call, so the fallback
                            // decision below depends only on this call's result.
                            registrator_2 = Registrator_number(delta_end_sec, out input_is_correct, out mistake_information);
                            if (!input_is_correct) // значит диапазон включает 0
                                if (delta_end_sec > 0) registrator_2 = 1;
                                else registrator_2 = 2;
                            // Example: begin maps to registrator 1 and end to registrator 2, so
                            // the range is rejected and the user is asked to narrow it.
                            if (registrator_1 != registrator_2)
                            {
                                input_is_correct = false;
                                mistake_information = "Ближайшие регистраторы для склонений " + Astrometry.Coordinate_for_print(delta_begin_sec);
                                mistake_information += " и " + Astrometry.Coordinate_for_print(delta_end_sec) + " имеют разные номера.";
                                log.Add(mistake_information);
                                log.Add("Такой широкий диапазон склонений нельзя вырезать по одному и тому же явно заданному номеру луча.");
                                log.Add("Ограничьте этот диапазон, а для всех остальных склонений задайте другие способы вырезания.");
                                return;
                            }
                            // All non-comment lines of the block are joined with spaces into one
                            // string, so a modul, beam or band list may be spread over several
                            // lines.
                            string whole_data = "";
                            for (int i = start_index; i <= end_index; i++)
                                if (input_string_collection[i] != null && !input_string_collection[i].TrimStart().StartsWith("!"))
                                    whole_data += " " + input_string_collection[i];
                            // Splitting on ':' and spaces turns "modul: 1 beam: 2" into the tokens
                            // modul, 1, beam, 2, so keywords can be compared by their endings.
                            char[] z = { ':', ' ' };
                            foreach (string s in whole_data.Split(z, StringSplitOptions.RemoveEmptyEntries))
                            {
                                // Tokens are read in order until the first one ending in "modul";
                                // the Length checks keep the character indexing inside the token.
                                if (s.Length > 4 && s[s.Length - 5] == 'm' && s[s.Length - 4] == 'o' &&
                                    s[s.Length - 3] == 'd' && s[s.Length - 2] == 'u' && s[s.Length - 1] == 'l') 
                                    break;
                                // A beam token met before any modul token means a beam was given
                                // outside a module.
                                if (s.Length > 3 && s[s.Length - 4] == 'b' && s[s.Length - 3] == 'e' &&
                                    s[s.Length - 2] == 'a' && s[s.Length - 1] == 'm')
                                {
                                    input_is_correct = false;
                                    log.Add("В предписании для " + add + " набора полос слово 'beam'");
                                    log.Add("встречается раньше строки");
                                    // modul_collection[0] is guaranteed to exist by the earlier
                                    // check for at least one modul line.
                                    log.Add(modul_collection[0]);
                                    log.Add("Луч не может быть задан раньше модуля.");
                                    return;
                                }
                                // A band-list keyword before the first modul is rejected in the
                                // same way; the 27-character suffix is the whole keyword.
                                if (s.Length > 26 && s.Substring(s.Length - 27) == "general_band_set_sum_as_set")
                                {
                                    input_is_correct = false;
                                    log.Add("В предписании для " + add + " набора полос слово 'general_band_set_sum_as_set'");
                                    log.Add("встречается раньше строки");
                                    log.Add(modul_collection[0]);
                                    log.Add("Полосы не могут быть заданы раньше модуля.");
                                    return;
                                }
                            }
                            // modul_parts is read in step with modul_collection: piece
                            // modul_counter belongs to the command at modul_counter - modul_delta.
                            string[] modul_parts = Servis.Split_from_regex_without_empty_strings(r_modul, whole_data);
                            int modul_delta = 0;
                            // When modul_delta is 1 the first piece is skipped and the command
                            // index is shifted by one.
                            if (whole_data.Substring(modul_collection[0].Length) != modul_collection[0])
                                modul_delta++;
                            for(int modul_counter = modul_delta; modul_counter < modul_parts.Length; modul_counter++)
                            {
                                // Each piece holds the text that follows one modul command, i.e.
                                // its beams and band lists.
                                string modul_part = modul_parts[modul_counter];
                                // Тут нужен анализ, нет ли лишнего или плохо написанного, 
                                // сперва до beam, потом после него
                                // Например, из-за невнимательности могут возникнуть конструкции вроде
                                // modul: 1
                                // general_band_set_sum_as_set: all
                                // beam: 1
                                // general_band_set_sum_as_set: all
                                // beam: 2
                                // и небезосновательно спросить, зачем было писать общую полосу в beam: 3?
                                foreach(string s in modul_part.Split(z, StringSplitOptions.RemoveEmptyEntries))
                                {
                                    if (s.Length > 3 && s[s.Length - 4] == 'b' && s[s.Length - 3] == 'e' &&
                                        s[s.Length - 2] == 'a' && s[s.Length - 1] == 'm')
                                    {
                                        // Only the text before the first beam is inspected; the
                                        // beams are handled by the loop further down.
                                        break;
                                    }
                                    if (s.Length > 26 && s.Substring(s.Length - 27) == "general_band_set_sum_as_set")
                                    {
                                        input_is_correct = false;
                                        log.Add("В строке");
                                        log.Add(s);
                                        log.Add("слово 'general_band_set_sum_as_set' встречается раньше описания луча");
                                        log.Add("Полосы не могут быть заданы раньше луча.");
                                        return;
                                    }
                                }
                                // Every module must contain at least one beam; the module's own
                                // command is shown in front of its text in the message.
                                if(!r_beam.IsMatch(modul_part))
                                {
                                    input_is_correct = false;
                                    log.Add("В строке");
                                    log.Add(modul_collection[modul_counter - modul_delta] + modul_part);
                                    log.Add("Не найдено описание луча.");
                                    log.Add("Задайте описание луча, например 'beam: 1'.");
                                    return;
                                }
                                // The module number must be from 1 to 6.
                                int modul_number = int.Parse(digital_r.Match(modul_collection[modul_counter - modul_delta]).ToString());
                                if (modul_number == 0 || modul_number > 6)
                                {
                                    input_is_correct = false;
                                    log.Add("Найдена строка");
                                    log.Add(modul_collection[modul_counter - modul_delta]);
                                    log.Add("Модуль должен иметь номер от 1 до " + 6);
                                    return;
                                }
                                // beam_collection2 holds only the beam commands inside this
                                // module's piece, unlike beam_collection, which covers the whole
                                // block.
                                MatchCollection mc = r_beam.Matches(modul_part);
                                List<string> beam_collection2 = new List<string>(mc.Count);
                                // раньше все beam  обрабатывались один раз, но потом оказалось, что надо анализировать и разбивать
                                // еще раз


                                // осторожно! Числа в двух массивах могут быть не соответствующими!
                                foreach (Match m in mc) beam_collection2.Add(m.ToString());
                                // beam_parts is read in step with beam_collection2 through
                                // beam_counter - beam_delta, the same way modul_parts is read with
                                // modul_collection.
                                string[] beam_parts = Servis.Split_from_regex_without_empty_strings(r_beam, modul_part);
                                int beam_delta = 0;
                                if (modul_part.Substring(beam_collection[0].Length) != beam_collection[0])
                                    beam_delta++;
                                for (int beam_counter = beam_delta; beam_counter < beam_parts.Length; beam_counter++)
                                {
                                    // The beam number must be from 1 to 8.
                                    int beam_number = int.Parse(digital_r.Match(beam_collection2[beam_counter - beam_delta]).ToString());
                                    if (beam_number == 0 || beam_number > 8)
                                    {
                                        input_is_correct = false;
                                        log.Add("Найдена строка");
                                        log.Add(beam_collection[beam_counter - beam_delta]);
                                        log.Add("Луч должен иметь номер от 1 до " + 8);
                                        return;
                                    }
                                    // Each beam piece must hold exactly one band list: none and
                                    // more than one are both reported.
                                    string beam_part = beam_parts[beam_counter];
                                    MatchCollection mc_strings = r_bands_set.Matches(beam_part);
                                    if (mc_strings.Count== 0)
                                    {
                                        input_is_correct = false;
                                        log.Add("В строке");
                                        log.Add(beam_collection2[beam_counter - beam_delta] + beam_part);
                                        log.Add("Не найдено описание полос.");
                                        return;
                                    }
                                    List<string> band_set_collection2 = new List<string>();
                                    foreach (Match m in mc_strings)
                                        band_set_collection2.Add(m.ToString());
                                    if (mc_strings.Count > 1)
                                    {
                                        input_is_correct = false;
                                        log.Add("В строке");
                                        log.Add(beam_collection2[beam_counter - beam_delta] + beam_part);
                                        log.Add("Найдено более одного описания полос:");
                                        log.AddRange(band_set_collection2);
                                        return;
                                    }
                                    List<int> bands = new List<int>();
                                    // Splitting on ':' and ',' leaves the keyword in pars[0] and
                                    // one entry per list item after it:
                                    // "general_band_set_sum_as_set: 3, 2-5" gives the keyword, "
                                    // 3" and " 2-5".
                                    string[] pars = band_set_collection2[0].Split(new char[] { ':', ',' });
                                    Regex r_all = new Regex("all");
                                    // "all" is stored as the single extra band number
                                    // band_quantity_in_module + 1 (7 when the module has 6 bands)
                                    // instead of listing every band.
                                    if (r_all.IsMatch(pars[1]))
                                    {
                                        bands = new List<int>();
                                        bands.Add(band_quantity_in_module + 1);
                                    }
                                    else
                                    {
                                        // для удобства читаемости отдельно обрабатываются переменные и диапазоны переменных
                                        List<string> strings_with_minus = new List<string>();
                                        // Plain numbers are handled first; entries that do not
                                        // parse as one integer are set aside and read as ranges
                                        // afterwards.
                                        for (int i = 1; i < pars.Length; i++)
                                        {
                                            try
                                            {
                                                // int.Parse accepts the spaces around " 3", while "
                                                // 2-5" throws and goes to the catch below.
                                                int number = int.Parse(pars[i]);
                                                // Valid band numbers run from 1 to
                                                // band_quantity_in_module + 1; the top value is the
                                                // extra band.
                                                if (number < 1 || number > band_quantity_in_module + 1)
                                                {
                                                    input_is_correct = false;
                                                    log.Add("В строке");
                                                    log.Add(modul_part);
                                                    log.Add("Найден номер полосы, равный " + number);
                                                    log.Add("номер полосы должен иметь значение от 1 до " + (band_quantity_in_module + 1));
                                                    return;
                                                }
                                                // Naming the extra band replaces whatever was
                                                // collected before and ends the list.
                                                if (number == band_quantity_in_module + 1)
                                                {
                                                    bands = new List<int>();
                                                    bands.Add(band_quantity_in_module + 1);
                                                    // здесь дополнительная полоса относится к тем, которые требуется вырезать. Идея в том, чтобы для разных
                                                    // склонений это всегда была центральная(при просмотре нескольких склонений это пригождается)
                                                    break;
                                                }
                                                // Repeated numbers are dropped: "3, 3, 5" gives
                                                // bands 3 and 5.
                                                if (!bands.Contains(number))
                                                    bands.Add(number);
                                            }
                                            catch
                                            {
                                                // Any entry that fails to parse is kept as a
                                                // possible range; text that is not a range is
                                                // reported when it is split below.
                                                strings_with_minus.Add(pars[i]);
                                            }
                                        }
                                        // Ranges are expanded only while the extra band has not
                                        // been chosen, because it overrides every other entry.
                                        if (!bands.Contains(band_quantity_in_module + 1))
                                        foreach (string s in strings_with_minus)
                                        {
                                            // "2-5" splits into "2" and "5"; an entry without a
                                            // dash leaves pars[1] missing, and that failure is
                                            // reported through the catch below.
                                            pars = s.Split(new char[] { '-' });
                                            int band_begin = 0, band_end = 0;
                                            try
                                            {
                                                band_begin = int.Parse(pars[0]);
                                                band_end = int.Parse(pars[1]);
                                            }
                                            catch
                                            {
                                                input_is_correct = false;
                                                log.Add("По каким-то причинам строка ");
                                                log.Add(s);
                                                log.Add("была воспринята как диапазон номеров полос, но ее не удается прочитать таким образом.");
                                                return;
                                            }
                                            // Both ends of the range must lie in the same 1 to
                                            // band_quantity_in_module + 1 span as single numbers.
                                            if (band_begin < 1 || band_begin > band_quantity_in_module + 1 || band_end < 1 || band_end > band_quantity_in_module + 1)
                                            {
                                                input_is_correct = false;
                                                log.Add("В строке");
                                                log.Add(modul_part);
                                                log.Add("Найден диапазон полос " + s);
                                                log.Add("номер полосы должен иметь значение от 1 до " + (band_quantity_in_module + 1));
                                                return;
                                            }
                                            // A range that reaches the extra band collapses to the
                                            // extra band alone.
                                            if (band_begin == band_quantity_in_module + 1 || band_end == band_quantity_in_module + 1)
                                            {
                                                bands = new List<int>();
                                                bands.Add(band_quantity_in_module + 1);
                                                break;
                                            }
                                            // Reversed ranges are accepted: "5-2" is read as 2 to
                                            // 5.
                                            if (band_begin > band_end)
                                            {
                                                int dummy = band_begin;
                                                band_begin = band_end;
                                                band_end = dummy;
                                            }
                                            // Numbers already in the list are skipped, so
                                            // overlapping ranges add nothing twice.
                                            for (int i = band_begin; i <= band_end; i++)
                                                if (!bands.Contains(i)) bands.Add(i);
                                            // Example with 6 bands per module: "1-3" followed by
                                            // "4-6" fills all six bands, so the list is replaced
                                            // by the extra band 7.
                                            if (bands.Count == band_quantity_in_module)
                                            {
                                                bands = new List<int>();
                                                bands.Add(band_quantity_in_module + 1);
                                                break;
                                            }

                                        }
                                    }
                                    // по этой полосе можно и сформировать набор
                                    foreach (int band in bands)
                                    {
                                        // Each band is built from the shared registrator, this
                                        // module, this beam and the band number; the first failure
                                        // stops the parse and its own message is passed into log.
                                        band_set.Add(BSA3_band_return(registrator_1, modul_number, beam_number, band, out input_is_correct, out mistake_information));
                                        if (!input_is_correct)
                                        {
                                            log.Add("При попытке сформировать следующую полосу:");
                                            log.Add("Регистратор: " + registrator_1 + ", модуль: " + modul_number +
                                                ", луч: " + beam_number + ", полоса: " + band);
                                            log.Add("Возникли проблемы:");
                                            log.Add(mistake_information);
                                            return;
                                        }
                                    }

                                }
                            }

                            // Set after every module and beam has been parsed, so the numbers
                            // variant is recorded only when all explicit bands were built.
                            choise = Band_set_variants.numbers;
                        }

                    }
                    // Скопирую данные из локальных переменных
                    if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    {
                        // The results go into the general or the additional fields depending on
                        // which block was parsed, so one struct holds both prescriptions.
                        general_band_set_variant = choise;
                        // The stored list is replaced only when bands were built here; for the
                        // other variants an earlier list stays in place.
                        if (band_set.Count > 0)
                        {
                            general_band_set = new List<BSA3_band>();
                            general_band_set.AddRange(band_set);
                        }
                        // band_quantity is 0 for the location and numbers variants, which set no
                        // count.
                        band_quantity_general_band_set = band_quantity;
                        // Stored in angular seconds for distance and location, 0 for the other
                        // variants.
                        distance_general_band_set_sec = explicitly_defined_distance;
                    }
                    else
                    {
                        // Mirror of the general branch for the additional set.
                        add_band_set_variant = choise;
                        if (band_set.Count > 0)
                        {
                            add_band_set = new List<BSA3_band>();
                            add_band_set.AddRange(band_set);
                        }
                        band_quantity_add_band_set = band_quantity;
                        distance_add_band_set_sec = explicitly_defined_distance;
                    }
                }
                /// <summary>Какой из вариантов задания основного набора полос</summary>
                internal Band_set_variants General_band_set_variant { get { return general_band_set_variant; } }
                /// <summary>
                /// Явно заданное количество полос для основного набора
                /// </summary>
                internal int Band_quantity_general_band_set { get { return band_quantity_general_band_set; } }
                /// <summary>
                /// Явно заданное расстояние для формирования двух существенно разных коллекций полос
                /// </summary>
                internal double Distance_general_band_set_sec { get { return distance_general_band_set_sec; } }
                /// <summary>
                /// Копия коллекции полос из основного набора
                /// </summary>
                internal List<BSA3_band> General_band_set_clone
                {
                    // A new list holding the same elements, so adding or removing items does not
                    // change the stored general set.
                    get
                    {
                        List<BSA3_band> return_list = new List<BSA3_band>();
                        return_list.AddRange(general_band_set);
                        return return_list;
                    }
                }
                /// <summary>
                /// Какой из вариантов задания дополнительного набора полос
                /// </summary>
                internal Band_set_variants Add_band_set_variant { get { return add_band_set_variant; } }
                /// <summary>
                /// Явно заданное количество полос для дополнительного набора
                /// </summary>
                internal int Band_quantity_add_band_set { get { return band_quantity_add_band_set; } }
                /// <summary>
                /// Явно заданное расстояние, которое нужно поставить между основным и дополнительным набором
                /// </summary>
                internal double Distance_add_band_set_sec { get { return distance_add_band_set_sec; } }
                /// <summary>
                /// Копия коллекции полос из дополнительного набора
                /// </summary>
                internal List<BSA3_band> Add_band_set_clone
                {
                    // Same copying for the additional set.
                    get
                    {
                        List<BSA3_band> return_list = new List<BSA3_band>();
                        return_list.AddRange(add_band_set);
                        return return_list;
                    }
                }

                /// <summary>
                /// Copy of the text lines that Variant_choise appends to inscription, describing
                /// the chosen prescription in readable form.
                /// </summary>
                internal List<string> Inscription_clone
                {
                    get
                    {
                        // Capacity is set to the current count so the copy needs no regrowth while
                        // it is filled.
                        List<string> return_value = new List<string>(inscription.Count);
                        return_value.AddRange(inscription);
                        return return_value;
                    }
                }
            }
            /// <summary>
            /// Variant_choise reads only long_data, which switches the band count per module to
            /// band_quantity_in_long_data; every other value keeps the default of 6.
            /// </summary>
            internal enum Date_type
            { long_data, short_data, RK16, strange };
        }
    }
}
