/*
 * Holds the fixed instrument layout of registrators, modules, beams and bands, and loads ideal
 * beam declinations from text files in the executable's directory: a 16-beam table for RK16 data,
 * or a full band table for short or long BSA3 data. choosed_data_type must be set first, because
 * it selects which reader applies and, for BSA3, the band count per beam that fixes
 * full_band_quantity and the flat index layout. Reading_of_beam_declinations_BSA3 fills
 * bands_sorted_by_order at the slots given by BSA3_band_index, which From_i reverses, and then
 * builds a copy sorted by declination. The lookup and print methods read these arrays only after
 * that reader has run. Validation failures are reported through input_is_correct and
 * mistake_information.
 */
using System;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;

namespace bsaips
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        public static partial class BSA_parameters
        {
          // ЗАДАНИЕ ПОСТОЯННЫХ, НЕ МЕНЯЮЩИХСЯ В ТЕЧЕНИИ ВСЕЙ РАБОТЫ ЗНАЧЕНИЙ //////////
            internal const int registrator_quantity = 2;
            /// <summary>
            /// Together with band_quantity_in_one_beam, these counts fix the four-level
            /// registrator, module, beam, band layout that BSA3_band_index flattens and From_i
            /// unflattens; every level is numbered from 1.
            /// </summary>
            internal const int modul_quantity_in_one_registrator = 6;
            internal const int beam_quantity_in_one_modul = 8;

            internal const int band_quantity_in_short_data = 6;
            internal const int band_quantity_in_long_data = 32;

            internal const int min_declination_sec = -28934;
            internal const int max_declination_sec = 152167;

            internal const int beam_quantity_RK16 = 16;
            /// <summary>
            /// beam_quantity has the same value as beam_quantity_RK16, so the daily RK16 file and
            /// the BSA2 declination reader both use 16 beams.
            /// </summary>
            internal const int beam_quantity = beam_quantity_RK16; // лучей в суточном файле РК16
            internal const double sec_in_one_point_RK16 = 0.1;

            internal const double sec_in_one_point_typical_0_1s = 0.0999424;
            internal const double sec_in_one_point_typical_0_01s = 0.0124928;

            internal const double lambda_meter = 2.7;

            //полосу объединяем с лучом, если расстояние от склонения полосы до склонения луча
            //меньше max_distance_for_band_confluence_sec секунд
            internal const double max_distance_for_band_confluence_sec = 1.0;

            // уширение прямоугольника и его высота - как в методичке
            internal const double rectangle_lenght_sec = 5;
            internal const double rectangle_lenght_relative_error = 0.2;
            internal const double min_rectangle_relative_height = 100;

            internal const int standart_rectangle_center_short_date = 3093;
            internal const int standart_rectangle_center_long_date = 24740;
            internal const double T_rectangle = 2100;

            internal const double visual_error_sec = 10;
          // + * + * + * + * + * + * + * + * + * + * + * + * + * + * + * + * + * + * + * + * + * + * +
          
            static BSA3_band[] bands_sorted_by_declination;
            /// <summary>
            /// Filled by Reading_of_beam_declinations_BSA3 in registrator, module, beam, band
            /// order, so each band sits at the slot BSA3_band_index computes; it is null until that
            /// reader has run, and the lookup and print methods depend on it.
            /// </summary>
            static BSA3_band[] bands_sorted_by_order;
            
            /// <summary>
            /// Selects the reader: RK16 is accepted only by Reading_of_beam_declinations_BSA2, and
            /// short_data or long_data only by Reading_of_beam_declinations_BSA3; From_i also reads
            /// it to choose 6 or 32 bands per beam.
            /// </summary>
            internal static Date_type choosed_data_type;
            /// <summary>
            /// Set only by Reading_of_beam_declinations_BSA3 (6 for short data, 32 for long data);
            /// while it is 0, every band number fails the range check in BSA3_band_index.
            /// </summary>
            internal static int band_quantity_in_one_beam;
            internal static int full_band_quantity;

            internal static Declination_diapason_and_bands[] declination_diapason_and_bands_array;
            
            /// <summary>
            /// Hands out a clone so callers cannot alter the stored table; the elements are ints,
            /// so the copy is fully independent.
            /// </summary>
            internal static int[] Standart_file_name_hours_contained_rectangle()
            {
                return (int[])standart_file_name_hours_contained_rectangle.Clone();
            }

            /// <summary>
            /// Validates the four 1-based numbers through BSA3_band_index and, on success, returns
            /// the band at that flat index; on invalid input it returns default(BSA3_band), with
            /// the reason in mistake_information.
            /// </summary>
            internal static BSA3_band BSA3_band_return(int registrator_number, int modul_number, int beam_number, int band_number,
                out bool input_is_correct, out string mistake_information)
            {
                int n = BSA3_band_index(registrator_number, modul_number, beam_number, band_number, out input_is_correct, out mistake_information);
                if (!input_is_correct) return default(BSA3_band);
                return bands_sorted_by_order[n];
            }

            /// <summary>
            /// The valid range 0 to Length-1 comes from bands_sorted_by_order, so after the BSA3
            /// reader it is 0..575 for short data or 0..3071 for long data.
            /// </summary>
            internal static BSA3_band BSA3_band_return(int index, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                if((index < 0)||(index >= bands_sorted_by_order.Length))
                {
                    input_is_correct = false;
                    mistake_information = "Индекс должен иметь значение от 0 до " + (bands_sorted_by_order.Length - 1);
                    return default(BSA3_band);
                }
                return bands_sorted_by_order[index];
            }

            /// <summary>
            /// Returns an element-by-element copy of the BSA2 declinations in arc seconds, so
            /// caller changes never reach the stored array; the BSA2 reader writes only indices 1
            /// to 16.
            /// </summary>
            internal static double[] Ideal_beam_declinations_BSA2
            {
                get
                {
                    double[] result = new double[ideal_beam_declinations_BSA2.Length];
                    for (int i = 0; i < ideal_beam_declinations_BSA2.Length; i++)
                        result[i] = ideal_beam_declinations_BSA2[i];
                    return result;
                }
            }

            /// <summary>
            /// Checks each number against its 1-based range in the order registrator, module, beam,
            /// band, returning -1 at the first failure, and then flattens them row-major. Example
            /// for long data (32 bands): registrator 2, module 3, beam 4, band 5 gives 1*6*8*32 +
            /// 2*8*32 + 3*32 + 4 = 1536 + 512 + 96 + 4 = 2148.
            /// </summary>
            static int BSA3_band_index(int registrator_number, int modul_number, int beam_number,
                int band_number, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                if ((registrator_number < 1) || (registrator_number > registrator_quantity))
                {
                    input_is_correct = false;
                    mistake_information = "Попытка присвоить регистратору номер " + registrator_number +
                        ". Номер регистратора должен быть от 1 до " + registrator_quantity;
                    return -1;
                }
                if ((modul_number < 1) || (modul_number > modul_quantity_in_one_registrator))
                {
                    input_is_correct = false;
                    mistake_information = "Попытка присвоить модулю номер " + modul_number +
                        ". Номер модуля должен быть от 1 до " + modul_quantity_in_one_registrator;
                    return -1;
                }
                if ((beam_number < 1) || (beam_number > beam_quantity_in_one_modul))
                {
                    input_is_correct = false;
                    mistake_information = "Попытка присвоить лучу номер " + beam_number + ". Номер луча должен лежать в диапазоне от 1 до " + beam_quantity_in_one_modul;
                    return -1;
                }
                if ((band_number < 1) || (band_number > band_quantity_in_one_beam))
                {
                    input_is_correct = false;
                    mistake_information = "Попытка присвоить полосе номер " + band_number +
                        ". Номер полосы должен лежать в диапазоне от 1 до " + band_quantity_in_one_beam;
                    return -1;
                }
                int result = (registrator_number - 1) * modul_quantity_in_one_registrator * beam_quantity_in_one_modul *
                    band_quantity_in_one_beam + (modul_number - 1) * beam_quantity_in_one_modul * band_quantity_in_one_beam +
                    (beam_number - 1) * band_quantity_in_one_beam + band_number - 1;
                return result;
            }

           // склонения лучей БСА2 считываются из файла ideal_beam_declinations_BSA2.txt;
           // строка файла имеет вид: номер луча) градусы минуты [секунды]
            internal static void Reading_of_beam_declinations_BSA2(
            out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                // The BSA2 table applies only to RK16 data, and this check runs before any file
                // access.
                if (choosed_data_type != Date_type.RK16)
                {
                    input_is_correct = false;
                    mistake_information = "Следует считать лучи не диаграммы БСА2, а диаграммы БСА3";
                    return;
                }

                string[] lines;

                Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "ideal_beam_declinations_BSA2.txt",
                    out lines, out input_is_correct, out mistake_information);

                // If Servis.Reading_of_files reports failure, the method returns with that message
                // and the stored declinations are left untouched.
                if (!input_is_correct) return;

                // Each beam from 1 to 16 first gets the sentinel -1000000, so beams absent from
                // the file can be recognised by the check after the loop.
                for (int i = 1; i <= beam_quantity_RK16; i++)
                    ideal_beam_declinations_BSA2[i] = -1000000;
                int k = 0;
                while (k < lines.Length)
                {
                    string line = lines[k];


                    // first_regex needs a one- or two-digit beam number, a ')' and three more one-
                    // or two-digit numbers (degrees, minutes, seconds); second_regex needs only
                    // degrees and minutes. The longer pattern is tried first so that seconds are
                    // not dropped. A match may sit anywhere in the line, and only the matched text
                    // is parsed.
                    Regex first_regex = new Regex(@"\s*\d{1,2}\s*\)(\s+\d{1,2}){3}");
                    Regex second_regex = new Regex(@"\s*\d{1,2}\s*\)(\s+\d{1,2}){2}");
                    Match match = null;

                    char[] delimiters = { ' ', ')' };
                    string[] values = null;

                    match = first_regex.Match(line);
                    if (!match.Success)
                    {
                        // если четверного совпадения не найдено, поищем тройное
                        match = second_regex.Match(line);
                        if (!match.Success)
                        {
                            // Lines fitting neither pattern, such as headers or blank lines, are
                            // skipped.
                            k++;
                            continue;
                        }
                    }
                    //если мы здесь, то найденная совокупность точек и чисел - действительно склонения, а не
                    //что-то постороннее
                    line = match.ToString();
                    // Splitting the matched text on spaces and ')' yields the beam number followed
                    // by two or three angle fields.
                    values = line.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                    int beam_number = int.Parse(values[0]);
                    // A beam number of 0, or one above 16, ends the whole read at once, while
                    // values already stored for other beams stay in place.
                    if (beam_number < 1)
                    {
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить склонение лучу номер " + beam_number + " Номер луча должен быть положительным";
                        return;
                    }
                    if (beam_number > beam_quantity_RK16)
                    {
                        input_is_correct = false;
                        mistake_information = "Попытка присвоить склонение лучу номер " + beam_number + ". Лучи БСА2 нумеруются от 1 до " + beam_quantity_RK16;
                        return;
                    }
                    double gradi = 0;
                    double mini = 0;
                    double sec = 0;
                    double declination = 0;
                    NumberFormatInfo point_is_delimiter = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                    point_is_delimiter.NumberDecimalSeparator = ",";
                    gradi = double.Parse(values[1], point_is_delimiter);
                    mini = double.Parse(values[2]);
                    // With the two-field pattern, values has only three entries, so values[3]
                    // throws; the empty catch swallows the exception and sec stays 0.
                    try
                    {
                        sec = double.Parse(values[3]);
                    }
                    catch { }
                    // склонение луча в угловых секундах
                    declination = gradi * 3600 + mini * 60 + sec;
                    // Example: '5) 40 12 30' gives 40*3600 + 12*60 + 30 = 144750 arc seconds for
                    // beam 5; a later line for the same beam overwrites the earlier value.
                    ideal_beam_declinations_BSA2[beam_number] = declination;
                    k++;
                }
                // The loop does not stop at the first unassigned beam, so mistake_information ends
                // up naming the highest-numbered beam that kept its sentinel.
                for(int i = 1; i <= beam_quantity_RK16; i++)
                   if(ideal_beam_declinations_BSA2[i] < -500000) // наличие не определенных лучей может породить ошибку
                  //например, если склонение луча не найдено в файле,
                  //оно останется равным начальному значению, и мы заметим это здесь
                  {
                      input_is_correct = false;
                      mistake_information = "Склонению луча номер " + i + " не присвоено значение. Это может привести к ошибкам";
                  }
            }

            //результаты считывания можно представить в виде одномерного массива с многомерным индексом: 
            //map[r][m][l][b] = i такой, что read_values[i] содержит считанное значение, относящееся к регистратору r, модулю m, лучу l и полосе b
            internal static void Reading_of_beam_declinations_BSA3(
            out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                string[] lines;//содержимое каждой из считанных строк
                string txt_name = "";
                // The data type fixes both the file name and band_quantity_in_one_beam; the band
                // count must be set before full_band_quantity is computed and before any BSA3_band
                // is built.
                if (choosed_data_type == Date_type.short_data)
                {
                    txt_name = "declination_short_data";
                    band_quantity_in_one_beam = band_quantity_in_short_data;
                }
                if(choosed_data_type == Date_type.long_data)
                {
                    txt_name = "declination_long_data";
                    band_quantity_in_one_beam = band_quantity_in_long_data;
                }
                if (choosed_data_type == Date_type.RK16)
                {
                    input_is_correct = false;
                    mistake_information = "Должен быть вызван метод лля считывания склонений диаграммы БСА2.";
                    return;
                }
                // This gives 2*6*8*6 = 576 bands for short data and 2*6*8*32 = 3072 for long data;
                // the array is replaced on every call, discarding earlier results.
                full_band_quantity = registrator_quantity * modul_quantity_in_one_registrator * beam_quantity_in_one_modul * band_quantity_in_one_beam;
                bands_sorted_by_order = new BSA3_band[full_band_quantity];//массив отсортирован по 1)регистратору, 2)модулю, 3)лучу, 4)полосе
                bands_sorted_by_order.Initialize();

                Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + txt_name, out lines,
                    out input_is_correct, out mistake_information);

                if (!input_is_correct) return; //(ошибок совместимости с параметрами здесь не содержится, так как не рассматриваем позиции регистратора, модуля, луча)
              //if next objects are exists, the match is success   
                char[] delimiters = { ' ', '\t' }; //символами-разделителями могут быть пробелы или табуляции
                Regex registrator = new Regex(@"Registrator\s*\d{1,2}");
                Regex module = new Regex(@"modul\s*\d{1,2}");
                Regex beam = new Regex(@"beam\s*\d{1,2}");
                // The two band patterns differ only in the decimal separator: 'band 01: 42,25'
                // matches the first and 'band 01: 42.25' the second; an optional minus sign may
                // precede the degrees.
                Regex declination_with_coma = new Regex(@"band\s*\d{1,2}\s*:\s*-*\s*\d{1,2},\d*");
                Regex declination_with_point = new Regex(@"band\s*\d{1,2}\s*:\s*-*\s*\d{1,2}\.\d*");
                Regex match_is_required = null;
                
                //поиск того, используется в данном файле запятая или точка в качестве десятичного разделителя

                NumberFormatInfo delimiter_in_number = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                delimiter_in_number.NumberDecimalSeparator = ",";
                // The first line matching either pattern decides the separator for the whole file;
                // later lines written with the other separator fail match_is_required and are
                // ignored.
                foreach(string line in lines)
                {
                    if(declination_with_coma.IsMatch(line))
                    {
                        match_is_required = declination_with_coma;
                        break;
                    }
                    if(declination_with_point.IsMatch(line))
                    {
                        match_is_required = declination_with_point;
                        delimiter_in_number.NumberDecimalSeparator = ".";
                        break;
                    }
                }
                // With no band line in either form there is nothing to read, so the method stops
                // before parsing.
                if(match_is_required == null)
                {
                    input_is_correct = false;
                    mistake_information = "В файле не найдено строк типа band 01: 42,2571115996031 ни с точкой, ни с запятой в качестве десятичного разделителя.";
                    return;
                }
                // r, m and l hold the most recent Registrator, modul and beam header values, and
                // each band line is assigned to them, so headers must precede their band lines;
                // band lines before any header pass 0 to the BSA3_band constructor.
                int r = 0;
                int m = 0;
                int l = 0;
 //Считывание и сохранение текущих значений регистратора r, модуля m, луча l
                for (int i = 0; i < lines.Length; i++)
                {
                    string line = lines[i];
                    Match registration = registrator.Match(line);
                    Match module_is_here = module.Match(line);
                    Match beam_is_here = beam.Match(line);
                    //смысл совпадения - построение карты полос (32 в long data)
                    Match declination = null;
                    // The header checks are exclusive and ordered: a line matching Registrator is
                    // not examined for modul, beam or band, and only lines with no header are
                    // searched for a band. Header text splits into the keyword and its number, so
                    // 'beam 03' gives 3.
                    if (registration.Success)
                    {
                        string[] delimitered_values = registration.ToString().Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                        r = int.Parse(delimitered_values[1]);
                    }
                    else
                       if (module_is_here.Success)
                        {
                            string[] delimitered_values = module_is_here.ToString().Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                            m = int.Parse(delimitered_values[1]);
                        }
                    else 
                            if (beam_is_here.Success)
                    {
                        string[] delimitered_values = beam_is_here.ToString().Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                        l = int.Parse(delimitered_values[1]);
                    }
                    else // если здесь, то строка может содержать склонение полосы
                    {
                        declination = match_is_required.Match(line);
                        if (declination.Success)
                        {
                            //сохранение полосы в подходящее место в соответствии с r, m и l
                            string[] parameters = new string[] { "band", ":" };
                            // Splitting on 'band' and ':' leaves the band number in pieces[0] and
                            // the degrees in pieces[1]; the parsers accept the surrounding spaces.
                            // For example, 'band 07: 42,5' gives b = 7 and 42.5 degrees.
                            string[] pieces = line.Split(parameters, StringSplitOptions.RemoveEmptyEntries);
                            int b = int.Parse(pieces[0]);
                            if ((b < 1) || (b > band_quantity_in_one_beam))
                            {
                                input_is_correct = false;
                                mistake_information = "Ошибка в строке " + line + ". Не может быть полосы номер " + b;
                                return;
                            }
                            // Degrees are converted to arc seconds using the separator detected
                            // earlier, so 42.5 becomes 153000.
                            double declination_current = 3600 * double.Parse(pieces[1], delimiter_in_number);
                            
                            // The constructor receives the current r, m and l plus the band. If it
                            // reports invalid input, the line text is prefixed to its message and
                            // reading stops; otherwise the band is stored at its own index field,
                            // so a repeated band line overwrites the earlier one.
                            BSA3_band declination_structure = new BSA3_band(r, m, l, b, 
                                declination_current, out input_is_correct,  out mistake_information);
                            if (!input_is_correct)
                            {
                                mistake_information = "Ошибка в строке " + line + " " + mistake_information;
                                return;
                            }
                            bands_sorted_by_order[declination_structure.index] = declination_structure;
                        }
                    }
                }
                //проверка: все ли полосы были считаны
                for (int i = 0; i < bands_sorted_by_order.Length; i++)
                    if (bands_sorted_by_order[i].inscription == "")
                    {
                        // A slot whose inscription is still empty was not filled by any band line;
                        // the first such slot is reported as four numbers via From_i, and
                        // returning here leaves the declination-sorted copy unbuilt.
                        input_is_correct = false;
                        int regis, modul, beam_number, band;
                        From_i(i, out regis, out modul, out beam_number, out band);
                        mistake_information = "Не была считана следующая полоса: регистратор " + regis + " модуль " + modul + " луч " + beam_number + ", полоса " + band;
                        return;
                    }
                // Sorting a clone leaves bands_sorted_by_order in index order; Array.Sort with a
                // key array reorders the bands in step with their ideal_declination keys,
                // ascending.
                bands_sorted_by_declination = (BSA3_band[])bands_sorted_by_order.Clone();
                double[] massiv = new double[bands_sorted_by_declination.Length];
                for (int i = 0; i < bands_sorted_by_declination.Length; i++)
                    massiv[i] = (bands_sorted_by_declination[i].ideal_declination);
                Array.Sort(massiv, bands_sorted_by_declination);
            }

            internal static void Print_beams()
            {
                // Writes the table back in the Registrator, modul, beam, band layout that the BSA3
                // reader parses, with declinations in degrees; Print_beams_by_decl writes the same
                // file, so whichever runs later replaces the other's output.
                StreamWriter sw = new StreamWriter("C:\\Debug_new" + Path.DirectorySeparatorChar + "debug.txt");
                int done = 0;
                for (int i = 0; i < bands_sorted_by_order.Length; i++)
                {
                    // done holds the last beam number printed; because it starts at 0, the first
                    // band always gets a header. In index order the beam number changes at every
                    // beam boundary, including module and registrator boundaries, so each beam
                    // gets its own header.
                    if (bands_sorted_by_order[i].beam_number != done)
                    {
                        
                        sw.WriteLine("Registrator " + bands_sorted_by_order[i].registrator_number);
                        sw.WriteLine("modul " + bands_sorted_by_order[i].modul_number);
                        sw.WriteLine("beam " + bands_sorted_by_order[i].beam_number.ToString("d2"));
                        done = bands_sorted_by_order[i].beam_number;
                    }
                    // ideal_declination is stored in arc seconds, so dividing by 3600 prints
                    // degrees.
                    double m = bands_sorted_by_order[i].ideal_declination / 3600;
                    sw.WriteLine("band " + bands_sorted_by_order[i].band_number.ToString("d2") + ": " + m);

                     
                }
                sw.Close();

            }

            internal static void Print_beams_by_decl()
            {
                StreamWriter sw = new StreamWriter("C:\\Debug_new" + Path.DirectorySeparatorChar + "debug.txt");
                // Prints one line per band in ascending declination; bands_sorted_by_declination
                // exists only after the BSA3 reader has completed without error.
                for (int i = 0; i < bands_sorted_by_declination.Length; i++)
                {
                    string line = "";
                    line += "R: " + bands_sorted_by_declination[i].registrator_number;
                    line += " m: " + bands_sorted_by_declination[i].modul_number;
                    line += " beam: " + bands_sorted_by_declination[i].beam_number.ToString("d2");
                    line += " band " + bands_sorted_by_declination[i].band_number.ToString("d2") + ": ";
                    line += Astrometry.Coordinate_for_print(bands_sorted_by_declination[i].ideal_declination);
                    sw.WriteLine(line);
                }
                sw.Close();
            } 

            /// <summary>
            /// Inverse of BSA3_band_index: n is made 1-based, then each level takes the ceiling of
            /// n over its block size and subtracts the blocks before it. The band count per beam
            /// comes from choosed_data_type, not from band_quantity_in_one_beam. Example for long
            /// data with index 2148: 2149 over seme 1536 gives registrator 2 with 613 left; over
            /// draste 256 gives modul 3 with 101 left; over 32 gives beam 4; band = 101 - 96 = 5.
            /// </summary>
            private static void From_i(int n, out int registrator, out int modul, out int beam, out int band)
            {
                n++;
                int bands_number = band_quantity_in_short_data;
                if (choosed_data_type == Date_type.long_data) bands_number = band_quantity_in_long_data;
                int seme = modul_quantity_in_one_registrator * beam_quantity_in_one_modul * bands_number;
                int resid;
                Math.DivRem(n, seme, out resid);
                int chet = 0;
                // chet adds one when the division is not exact, turning integer division into a
                // ceiling: index 1535 gives n = 1536, an exact multiple, so registrator is 1
                // rather than 2, and the remaining levels resolve to module 6, beam 8, band 32.
                if (resid > 0) chet++;
                registrator = chet + n / seme;
                n -= (registrator - 1) * seme;

                int draste = beam_quantity_in_one_modul * bands_number;
                Math.DivRem(n, draste, out resid);
                chet = 0;
                if (resid > 0) chet++;
                modul = chet + n / draste;
                n -= (modul - 1) * draste;

                Math.DivRem(n, bands_number, out resid);
                chet = 0;
                if (resid > 0) chet++;
                beam = chet + n / bands_number;
                band = n - (beam - 1) * bands_number;
            }
        }
    }
}
