/*
 * Builds and queries per-band flux calibration data for the BSA beams from text files next to the
 * executable. Correction_reading loads a declination-dependent correction table into
 * All_corrections, grouped by whole degree and sorted by declination, and
 * Correction_for_this_source looks up the nearest row and returns its factor for one band number.
 * Calibration_list_by_bands_create needs that table: it precesses each catalogue source, scales
 * its flux by the correction for each band number, assigns it to the nearest band and writes
 * Calibration_list_by_bands.txt. Calibration_list_by_bands_reading parses that file back into
 * Calibration_list_by_bands, and Calibration_sources_for_this_bands serves lists from it, so one
 * of those two must run before any lookup. Correction_debug dumps the correction table as seen
 * through the lookup.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.IO;
using System.Windows.Forms;
using System.Globalization;

namespace bsaips
{
    public partial class Form1
    {
        internal partial class Band_calibration_by_sources
        {
            /// <summary>
            /// Lower flux limit in Jy, used twice: the reading method rejects the whole file if a
            /// listed source is below it, and the create method leaves a source out of a band whose
            /// corrected flux is below it.
            /// </summary>
            private const double min_observation_flux_Jan = 3.0;//ян
            /// <summary>
            /// Sixty, used squared (3600) to turn degrees into arcseconds and hours into seconds of
            /// time. Declinations in this class are therefore in arcseconds.
            /// </summary>
            private const double step_d_sec = 60;// секунд
            /// <summary>
            /// Together with the maximum this gives 89 - (-89) + 1 = 179 degree buckets, and a row
            /// with degrees d goes to index d + 89.
            /// </summary>
            private const int min_degree_quantity = -89; // количество градусов при самом низком склонении, которое может встречаться в файле поправок
            private const int max_degree_quantity = 89; // количество градусов при самом высоком склонении, которое может встречаться в файле поправок

            /// <summary>
            /// Поправки на данной длине волны: 
            /// При определенном склонении только у некоторых полос диаграммы.
            /// В векторам расположены поправки на одно и то же склонение, но разным полосам,
            /// а сами массивы располагаются по возрастанию склонений.
            /// </summary>

            private static Correction_string[][] All_corrections;
            /// <summary>
            /// One entry per band index, up to BSA_parameters.full_band_quantity. It is replaced as
            /// a whole by the reading and create methods, and the lookup method returns its lists.
            /// </summary>
            private static Calibration_list_by_bands_item[] Calibration_list_by_bands;

            /// <summary>
            /// Чтение файла поправок и приведение в вид, удобный для работы
            /// </summary>
            internal static void Correction_reading(out bool input_is_correct, out string mistake_information)
            {
                // The short-data table is the default, and only the long_data type switches to the
                // other file, so the table follows the currently chosen data type.
                string name_of_correction_file = "corrections_short_data";
                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.long_data)
                {
                    name_of_correction_file = "corrections_long_data";
                }

                string[] correction_file;
                // On a read failure the error text is passed on unchanged and All_corrections
                // keeps whatever it held before.
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + name_of_correction_file, out correction_file, out input_is_correct, out mistake_information);
                if (!input_is_correct)
                {
                    return;
                }

                // Temporary buckets, one list per whole degree, so rows can be collected in any
                // order before they are frozen into arrays.
                List<Correction_string>[] corrections_for_certain_degrees = new List<Correction_string>[max_degree_quantity - min_degree_quantity + (1)];
                for (int i = 0; i < corrections_for_certain_degrees.Length; i++)
                    corrections_for_certain_degrees[i] = new List<Correction_string>();

                foreach (string correction_line in correction_file)
                {
                    // Правила игнорирования строки
                    bool is_sucessfull;
                    // Rows the Correction_string constructor reports as unsuccessful are dropped
                    // without any message.
                    Correction_string correction_string = new Correction_string(correction_line, out is_sucessfull);
                    if (!is_sucessfull)
                        continue;

                    // The bucket is chosen by the row's degrees field, for example degrees -5
                    // gives index 84. Every parsed row must have degrees within -89..89, because
                    // the array has no slot outside that range.
                    int i = correction_string.degrees - min_degree_quantity;
                    corrections_for_certain_degrees[i].Add(correction_string);
                }

                // Записываем All_corrections
                All_corrections = new Correction_string[max_degree_quantity - min_degree_quantity + (1)][];
                // Each bucket becomes an array, and empty buckets stay as zero-length arrays
                // rather than null. The lookup relies on that when it checks Length to skip empty
                // degrees.
                for (int i = 0; i < All_corrections.Length; i++)
                {
                    All_corrections[i] = corrections_for_certain_degrees[i].ToArray();

                    // Сортируем по возрастанию дополнительно
                    double[] declinations = new double[All_corrections[i].Length];
                    for (int j = 0; j < declinations.Length; j++)
                    {
                        declinations[j] = All_corrections[i][j].declination_current_yer_sec;
                    }
                    // Array.Sort with a key array reorders the rows in step with their
                    // declinations, so each bucket is in ascending declination order. The binary
                    // search below depends on this order.
                    Array.Sort(declinations, All_corrections[i]);
                }
            }

            /// <summary>
            /// Расчет поправки для определенного источника данной длины волны, прочитанной из файла при помощи метода Correction_reading()
            /// </summary>
            /// <param name="d_current_year_sec">Склонение в текущую эпоху измерений, c</param>
            /// <param name="band_number">Полоса диаграммы направленности (1-5)</param>
            internal static double Correction_for_this_source(double d_current_year_sec, int band_number)
            {
                // Arcseconds are converted to whole degrees by truncation toward zero. For example
                // 150000″ / 3600 = 41.67 gives 41 (bucket 130), and both -3000″ (-0.83°) and
                // +3000″ share degree 0.
                int degree_quantity = (int)(d_current_year_sec / step_d_sec / step_d_sec);
                int degree_quantity_e = degree_quantity - min_degree_quantity;
                int needed_index = 0;

                // В этом градусе строк нет: берем ближайший по склонению из соседних градусов, где они есть
                if (All_corrections[degree_quantity_e].Length == 0)
                {
                    // If the degree has no rows, the search walks outward in both directions to
                    // the nearest non-empty bucket. It stops at the array ends, so lower or upper
                    // may still point at an empty bucket.
                    int lower = degree_quantity_e, upper = degree_quantity_e;
                    while (lower > 0 && All_corrections[lower].Length == 0)
                        lower--;
                    while (upper < All_corrections.Length - 1 && All_corrections[upper].Length == 0)
                        upper++;
                    // The lower bucket wins only if it has rows and its last (highest) declination
                    // is strictly closer than the first (lowest) declination of the upper bucket.
                    // Otherwise, including on a tie, the upper bucket is used.
                    if (All_corrections[upper].Length == 0 || (All_corrections[lower].Length != 0 &&
                        d_current_year_sec - All_corrections[lower][All_corrections[lower].Length - 1].declination_current_yer_sec < All_corrections[upper][0].declination_current_yer_sec - d_current_year_sec))
                        degree_quantity_e = lower;
                    else
                        degree_quantity_e = upper;
                    // degree_quantity is kept in step with the replacement bucket because the
                    // neighbour checks below are based on it.
                    degree_quantity = degree_quantity_e + min_degree_quantity;
                }

                // Центр
                int mid = All_corrections[degree_quantity_e].Length / 2;
                // Binary search keeps left and right as bracketing indices and narrows them until
                // they are adjacent or equal. With a single row both are 0.
                int left = 0;
                int right = All_corrections[degree_quantity_e].Length - 1;

                // Двигаем центр, не забывая проверить крайние значения 
                while (right - left > 1)
                {
                    // Rows with a declination equal to the target move left up, so the bracket
                    // ends with left at or below the target where possible.
                    if (All_corrections[degree_quantity_e][mid].declination_current_yer_sec > d_current_year_sec)
                        right = mid;
                    else
                        left = mid;

                    // Двигаем центр
                    mid = left + (right - left) / 2;
                }


                // Определяем ближайшее
                double right_delta = All_corrections[degree_quantity_e][right].declination_current_yer_sec - d_current_year_sec;
                double left_delta = d_current_year_sec - All_corrections[degree_quantity_e][left].declination_current_yer_sec;

                // The nearer of the two bracketing rows is chosen, and a tie goes to right. For
                // example, with rows at 100″ and 160″ and a target of 130″ both deltas are 30, so
                // index right (160″) is taken.
                if (right_delta > left_delta)
                    needed_index = left;
                else
                    needed_index = right;

                // Проверяем, не попали ли в другой градус 


                if ((degree_quantity + 1) - d_current_year_sec < step_d_sec &&
                    degree_quantity < max_degree_quantity && All_corrections[degree_quantity_e + 1].Length != 0)
                {
                    // Cлучай, когда мы попали в предыдущий градус, а надо брать следующий
                    double prev_result = Math.Abs(All_corrections[degree_quantity_e][needed_index].declination_current_yer_sec - d_current_year_sec);
                    // Compares the chosen row with the first row of the next degree's bucket. The
                    // bucket switches only if that row is strictly closer, so a row that sits just
                    // across the degree boundary can still be found.
                    double cur_result = Math.Abs(All_corrections[degree_quantity_e + 1][0].declination_current_yer_sec - d_current_year_sec);

                    if (prev_result > cur_result)
                    {
                        degree_quantity_e++;
                        needed_index = 0;
                    }
                }
                else if (d_current_year_sec - degree_quantity < step_d_sec &&
                    degree_quantity > min_degree_quantity && All_corrections[degree_quantity_e - 1].Length != 0)
                {
                    // Cлучай, когда мы попали в следующий градус, а надо брать предыдущий
                    double prev_result = Math.Abs(All_corrections[degree_quantity_e][needed_index].declination_current_yer_sec - d_current_year_sec);
                    // Same comparison with the last row of the previous degree's bucket. Because
                    // of else-if, only one neighbour is ever checked.
                    double cur_result = Math.Abs(All_corrections[degree_quantity_e - 1][All_corrections[degree_quantity_e - 1].Length - 1].declination_current_yer_sec - d_current_year_sec);

                    if (prev_result > cur_result)
                    {
                        degree_quantity_e--;
                        needed_index = All_corrections[degree_quantity_e].Length - 1;
                    }
                }

                // ПОЛЕ НАШЛИ --
                return All_corrections[degree_quantity_e][needed_index].Return_correction_by_band_number(band_number);
            }

            /// <summary>
            /// Writes correction_result.txt: the first line of the correction file, then for every
            /// parsable first column a line with that value and the corrections for bands
            /// 1..band_quantity_in_one_beam.
            /// </summary>
            internal static void Correction_debug(out bool input_is_correct, out string mistake_information)
            {
                string name_of_correction_file = "corrections_short_data";
                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.long_data)
                {
                    name_of_correction_file = "corrections_long_data";
                }


                string[] correction_file;
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + name_of_correction_file, out correction_file, out input_is_correct, out mistake_information);
                if (!input_is_correct)
                {
                    mistake_information = "Ошибка чтения поправок: " + mistake_information;
                    return;
                }

                // The table's first line is copied to the output as its header.
                string first_line = correction_file[0];

                // Считываем все эпохи наблюдений
                List<double> epochs = new List<double>();

                foreach (string line in correction_file)
                {
                    if (line == "")
                    {
                        continue;
                    }
                    // Only the first whitespace-separated field of each non-empty line is used. It
                    // is parsed with the current culture, and lines where it is not a number are
                    // skipped silently.
                    string[] components = line.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        // These values are read as degrees and multiplied by 3600 below, so a
                        // value of 41.5 is looked up at 149400″.
                        epochs.Add(double.Parse(components[0]));
                    }
                    catch { }
                }

                // The StreamWriter constructor overwrites any existing result file.
                StreamWriter sw = new StreamWriter(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "correction_result.txt");
                sw.WriteLine(first_line);

                // Записываем результат
                Correction_reading(out input_is_correct, out mistake_information);
                if (!input_is_correct)
                {
                    mistake_information = "Ошибка чтения поправок: " + mistake_information;
                    return;
                }

                // All_corrections has just been reloaded for the current data type, so the dump
                // reflects the same file that was parsed above.
                foreach (double epoch in epochs)
                {
                    // Each line is the value with three decimals followed by one four-decimal
                    // correction per band, separated by two spaces.
                    string print = epoch.ToString("f3");
                    for(int i = 1;i<= BSA_parameters.band_quantity_in_one_beam; i++)
                        print += "  " + Correction_for_this_source(epoch*3600, i).ToString("f4");
                    sw.WriteLine(print);
                }
            
                sw.Close();
            }

            /// <summary>
            /// Считывает список источников для каждой несформированной полосы (обычно из файла Calibration_list_by_bands.txt )
            /// </summary>
            internal static void Calibration_list_by_bands_reading(out bool input_is_correct, out List<string> log)
            {
                // Parses Calibration_list_by_bands.txt. Each header line names a band, and the
                // source lines after it up to the next header belong to that band.
                input_is_correct = true;
                log = new List<string>();
                string mistake_info;

                string[] paths_calibration_list_by_bands;
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "Calibration_list_by_bands.txt", out paths_calibration_list_by_bands, out input_is_correct, out mistake_info);
                if (!input_is_correct)
                {
                    log.Add("При попытке прочитать файл Calibration_list_by_bands.txt произошла ошибка:");
                    log.Add(mistake_info);
                    return;
                }


                // ---
                Calibration_list_by_bands = new Calibration_list_by_bands_item[BSA_parameters.full_band_quantity];
                // Clearing this date makes the Jy/ADC ratios be computed again for the new list.
                Jan_in_ADC_date = default(DateTime); // отношения Ян/АЦП вычисляются заново по новому списку

                // Each key matches its number of one or two digits after the colon, with optional
                // spaces, for example "beam : 3".
                Regex pattern_for_receiver = new Regex("Registrator\\s*:\\s*\\d{1,2}");
                Regex pattern_for_modul = new Regex("modul\\s*:\\s*\\d{1,2}");
                Regex pattern_for_beam = new Regex("beam\\s*:\\s*\\d{1,2}");
                Regex pattern_for_band = new Regex("band\\s*:\\s*\\d{1,2}");
                // Pulls the first one- or two-digit run out of a matched fragment. The key words
                // contain no digits, so it finds the value itself.
                Regex pattern_isol_number = new Regex("\\d{1,2}");

                // A freshly constructed band has module number 0, which marks it as not yet
                // formed. The first header therefore stores nothing for a previous band.
                BSA_parameters.BSA3_band last_band = new BSA_parameters.BSA3_band();
                List<Source.Source_workpiece> sources = new List<Source.Source_workpiece>();

                foreach (string line in paths_calibration_list_by_bands)
                {
                    Match match_receiver = pattern_for_receiver.Match(line);
                    Match match_modul = pattern_for_modul.Match(line);
                    Match match_beam = pattern_for_beam.Match(line);
                    Match match_band = pattern_for_band.Match(line);

                    // A line counts as a header if any one key is present, but all four are
                    // required. A header missing one logs the line and stops reading.
                    if (match_receiver.Success || match_modul.Success || match_beam.Success || match_band.Success)
                    {
                        if (!match_receiver.Success)
                        {
                            log.Add("Возникли проблемы со строкой: ");
                            log.Add(line);
                            log.Add("Не удалось прочитать номер регистратора.");
                            return;
                        }
                        string cur_str = match_receiver.ToString();
                        Match m = pattern_isol_number.Match(cur_str);
                        // For example "Registrator: 12" yields 12. Values of up to two digits are
                        // accepted here and are range-checked only by BSA3_band_return.
                        int receiver = int.Parse(m.ToString());

                        if (!match_modul.Success)
                        {
                            log.Add("Возникли проблемы со строкой: ");
                            log.Add(line);
                            log.Add("Не удалось прочитать номер модуля.");
                            return;
                        }
                        cur_str = match_modul.ToString();
                        m = pattern_isol_number.Match(cur_str);
                        int modul = int.Parse(m.ToString());

                        if (!match_beam.Success)
                        {
                            log.Add("Возникли проблемы со строкой: ");
                            log.Add(line);
                            log.Add("Не удалось прочитать номер луча.");
                            return;
                        }
                        cur_str = match_beam.ToString();
                        m = pattern_isol_number.Match(cur_str);
                        int beam = int.Parse(m.ToString());

                        if (!match_band.Success)
                        {
                            log.Add("Возникли проблемы со строкой: ");
                            log.Add(line);
                            log.Add("Не удалось прочитать номер полосы.");
                            return;
                        }

                        cur_str = match_band.ToString();
                        m = pattern_isol_number.Match(cur_str);
                        int band = int.Parse(m.ToString());

                        // Сохраняем в файл список источников предыдущей полосы
                        if (last_band.modul_number != 0)
                        {
                            // Последняя полоса прочитана успешно
                            Calibration_list_by_bands[last_band.index] = new Calibration_list_by_bands_item(last_band, sources);
                        }

                        sources = new List<Source.Source_workpiece>();
                        // The previous band's sources were saved before this line. The sources of
                        // the last band in the file are saved only after the loop. If a band
                        // appears twice, its later header replaces the earlier list.
                        last_band = BSA_parameters.BSA3_band_return(receiver, modul, beam, band, out input_is_correct, out mistake_info);
                        if (!input_is_correct)
                        {
                            log.Add("Не удалось сформировать полосу по следующему описанию:");
                            log.Add(line);
                            log.Add(mistake_info);
                            return;
                        }
                    }
                    else
                    {
                        // Lines that do not form a source, such as blank or comment lines, are
                        // skipped without a message.
                        Source.Source_workpiece source_workpiece = new Source.Source_workpiece(line);
                        if (!source_workpiece.Workpiece_is_sucesfully_maked)
                            continue;
                        // A single source under the flux limit fails the whole file with
                        // input_is_correct false.
                        if (source_workpiece.flux < min_observation_flux_Jan)
                        {
                            input_is_correct = false;
                            log.Add("Ошибка в обработке строки");
                            log.Add(line);
                            log.Add("Поток равен " + source_workpiece.flux
                                + " Ян, но для калибровки не могут использоваться источники с эффективным потоком меньше "
                                + min_observation_flux_Jan + " Ян.");
                            return;
                        }
                        sources.Add(source_workpiece);
                    }
                }

                // Запись последней
                Calibration_list_by_bands[last_band.index] = new Calibration_list_by_bands_item(last_band, sources);

                // Проверка заполнения
                for (int i = 0; i < Calibration_list_by_bands.Length; i++)
                    if (Calibration_list_by_bands[i].band.modul_number == 0)
                    {
                        // After the final store, every band index must have been filled from a
                        // header. A slot whose band still has module number 0 is reported by the
                        // inscription of the band at that index.
                        log.Add("В файле не удалось найти следующую полосу: ");
                        last_band = BSA_parameters.BSA3_band_return(i, out input_is_correct, out mistake_info);
                        log.Add(last_band.inscription);
                        input_is_correct = false;
                        return;
                    }
            }

            /// <summary>
            /// Создает возможность калиброваться снова по каждой отдельной полосе БСА-3, выбирая из списка всех калибровочных источников (где указан поток, в том числе, на 111 см.)
            /// те, поток которых соответствует данной полосе, с учетом поправки. Записывает список в файл.
            /// </summary>
            internal static void Calibration_list_by_bands_create(int current_year, out bool input_is_correct,out List<string> log)
            {
                // Builds the per-band lists from Calibration_list.txt for the given year and
                // writes them to Calibration_list_by_bands.txt in the layout the reading method
                // parses.
                input_is_correct = true;
                log = new List<string>();

                string mistake_info;
                // Оставляем содержимое штатного файла поправок All_corrections, совершенно не обязательно перечитывать его, а затем и источники
                if (All_corrections == null)
                {
                    // An already loaded correction table is reused, so a change of data type after
                    // the first load is not picked up here.
                    Correction_reading(out input_is_correct, out mistake_info);
                    if (!input_is_correct)
                    {
                        log.Add("При попытке считать поправки из файла произошла ошибка:");
                        log.Add(mistake_info);
                        return;
                    }
                }

                Calibration_list_by_bands = new Calibration_list_by_bands_item[BSA_parameters.full_band_quantity];
                Jan_in_ADC_date = default(DateTime); // отношения Ян/АЦП вычисляются заново по новому списку
                // Every band index starts with an empty list, so bands that receive no source are
                // still written out as a band line with nothing under it.
                for (int i = 0; i < BSA_parameters.full_band_quantity; i++)
                {
                    BSA_parameters.BSA3_band band = BSA_parameters.BSA3_band_return(i, out input_is_correct, out mistake_info);
                    if (!input_is_correct)
                    {
                        log.Add("Не удалось найти полосу с индексом " + i);
                        log.Add(mistake_info);
                        return;
                    }
                    Calibration_list_by_bands[i] = new Calibration_list_by_bands_item(band, new List<Source.Source_workpiece>());
                }

                string[] file_with_calibration_sources;
                // Each line of this catalogue is expected to hold a source description and a "BSA:
                // <flux>" field with the flux in Jy at the BSA frequency.
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "Calibration_list.txt", out file_with_calibration_sources, out input_is_correct, out mistake_info);
                if (!input_is_correct)
                {
                    log.Add("Не удалось прочитать файл Calibration_list.txt");
                    log.Add(mistake_info);
                    return;
                }

                // Выделяем новую калибровку
                bool smth_reded = false;
                foreach (string source in file_with_calibration_sources)
                {
                    // Вычленяем данные в БСА из потока
                    Regex pattern_for_flux_mean = new Regex("BSA\\s*:\\s*\\d+\\.?\\d*");
                    // Lines without a BSA flux are skipped. For example "BSA: 12.5" splits on ':'
                    // into " 12.5", which parses as 12.5 because leading spaces are allowed and
                    // the decimal point is fixed to '.', whatever the current culture.
                    Match match = pattern_for_flux_mean.Match(source);
                    if (!match.Success)
                        continue;   // Не нашли поток в БСА

                    string line = match.ToString();
                    string[] fragments = line.Split(new char[] { ':' });
                    NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
                    nfi.NumberDecimalSeparator = ".";
                    double flux = double.Parse(fragments[1], nfi);

                    Source.Source_workpiece workpice = new Source.Source_workpiece(source);
                    if (!workpice.Workpiece_is_sucesfully_maked)
                        continue;

                    // Пересчитываем прецессию
                    double d_jul;
                    double d_current_year;

                    // Right ascension goes in as seconds of time (h·3600 + m·60 + s) and
                    // declination as arcseconds (d·3600 + m·60 + s). The result is precessed from
                    // Settings.coordinate_year to current_year. A failure skips only this source
                    // and resets the flag so that later sources are still tried.
                    Astrometry.Precess(workpice.A_h * step_d_sec * step_d_sec + workpice.A_m * step_d_sec + workpice.A_s, workpice.D_degrees * step_d_sec * step_d_sec + workpice.D_min * step_d_sec + workpice.D_s, Settings.coordinate_year, current_year, out d_jul, out d_current_year, out input_is_correct, out mistake_info);
                    if (!input_is_correct)
                    {
                        log.Add("При попытке пересчитать склонение источника " + workpice.Name + " на " + current_year + " г. произошла ошибка:");
                        log.Add(mistake_info);
                        input_is_correct = true;
                        continue;
                    }

                    for (int i = 1; i <= BSA_parameters.band_quantity_in_one_beam; i++)
                    {
                        // The catalogue flux is scaled per band number. For example 10 Jy with a
                        // correction of 0.25 gives 2.5 Jy and is dropped, while 0.5 gives 5 Jy and
                        // is kept.
                        double flux_Jan = flux * Correction_for_this_source(d_current_year, i);
                        if (flux_Jan < min_observation_flux_Jan)
                        {
                            continue; // Слишком мал поток для наблюдений на данной полосе
                        }
                        workpice.flux = flux_Jan;

                        // Ищем, какая полоса ближе всего
                        BSA_parameters.BSA3_band band_near;
                        // Among the bands with number i in their beam, the one nearest the
                        // precessed declination receives the source. A failure skips only this
                        // band number.
                        BSA_parameters.Nearest_bands_had_this_number(d_current_year, i, out band_near, out input_is_correct, out mistake_info);
                        if (!input_is_correct)
                        {
                            log.Add("При попытке найти полосу, ближайшую к склонению " + Astrometry.Coordinate_for_print(d_current_year) + " произошла ошибка:");
                            log.Add(mistake_info);
                            input_is_correct = true;
                            continue;
                        }

                        // Заносим источник в список источников для данной полосы
                        int index_of_list = band_near.index;
                        // The source is filed under the index of the band that was found, so one
                        // source can appear in up to band_quantity_in_one_beam lists.
                        Calibration_list_by_bands[index_of_list].sources.Add(workpice);
                        smth_reded = true;
                    }
                }


                // The file is written only if at least one source was assigned to some band.
                // Otherwise the previous file is left untouched.
                if (!smth_reded)
                {
                    input_is_correct = false;
                    log.Add("Не было найдено ни одного пригодного для калибровки источника.");
                    return;
                }

                StreamWriter sw = null;
                string path_to_write = Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "Calibration_list_by_bands.txt";

                try
                {
                    // File.Delete does nothing if the file is absent. A delete or create failure
                    // ends the method with input_is_correct false.
                    File.Delete(path_to_write);
                    sw = new StreamWriter(path_to_write);
                }
                catch
                {
                    input_is_correct = false;
                    log.Add("Не удалось создать файл по адресу " + path_to_write);
                    return;
                }
                // Первая строка - примечание
                sw.WriteLine("В этом файле для каждой полосы диаграммы направленности указан список источников, по которым она калибруется.");
                // These explanatory lines contain none of the Registrator/modul/beam/band keys, so
                // the reading method never treats them as band headers.
                sw.WriteLine("Указывается имя источника, координаты на "+current_year + " г. и эффективный поток в Янских.");
                sw.WriteLine("Эффективный поток рассчитывается следующим образом.");
                sw.WriteLine("Из файла Calibration_list.txt берется поток в Янских на частоте БСА, рассчитанный по данным каталогов.");
                sw.WriteLine("Определяется ближайшая к нему полоса, имеющая в своем луче номер 1, затем ближайшая к нему полоса, имеющая в своем луче номер 2,");
                sw.WriteLine("и так до номера " + BSA_parameters.band_quantity_in_one_beam + ".");
                sw.WriteLine("Поток умножается на поправку, зависящую от полосы, и результат умножения - эффективный поток в данной полосе.");
                sw.WriteLine("Источники с эффективным потоком <" + min_observation_flux_Jan + " Ян не приводятся, т.к. по ним нельзя калиброваться.");

                // Записываем результат
                for (int i = 0; i < Calibration_list_by_bands.Length; i++)
                {
                    // Each band is written as its inscription line, then its sources, then an
                    // empty line. The reading method takes a band line as a header only if it
                    // carries all four Registrator, modul, beam and band fields.
                    sw.WriteLine(Calibration_list_by_bands[i].band.inscription);
                    for (int j = 0; j < Calibration_list_by_bands[i].sources.Count; j++)
                        sw.WriteLine(Calibration_list_by_bands[i].sources[j].Inscription);
                    sw.WriteLine();
                }

                sw.Close();
            }


            /// <summary>
            /// Находит калибровочные источники данной полосы
            /// </summary>
            internal static List<Source.Source_workpiece> Calibration_sources_for_this_bands(BSA_parameters.BSA3_band band, out bool input_is_correct, out string mistake_information)
            {
                // Returns the stored list itself, not a copy, so the caller's changes to it also
                // change Calibration_list_by_bands.
                input_is_correct = true;
                mistake_information = "";

                // A band with module number 0 was never formed, so it is rejected and null is
                // returned instead of indexing with its default index.
                if (band.modul_number == 0)
                {
                    input_is_correct = false;
                    mistake_information = "Методу передана несформированная полоса.";
                    return null;
                }

                // Calibration_list_by_bands must already have been filled by the reading or create
                // method before this lookup.
                return Calibration_list_by_bands[band.index].sources;
            }
        }
    }
}
