/*
 * Reads one hourly observation file, checks its text header and pulls out per-channel signals and
 * short rectangular bursts from the binary data that follows. Format_change rewrites only the
 * file-name part of a path into one of the four File_name_type forms, and the constructor uses it
 * to look for the same hour under another naming form when the given file is missing. The
 * constructor parses the header keyword by keyword into readonly fields and counts header bytes in
 * byte_quantity_in_title. On a fatal problem it clears input_is_correct, records messages in log
 * and returns early. Signal_clone uses those fields to seek straight to one module, beam and band
 * and read one float per time point, and Rectangle_search scans that signal for jumps of a
 * hundredfold lasting about five seconds. Both reading methods depend on a constructor run that
 * reached its end.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Printing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        internal partial class Current_hour
        {
            /// <summary>
            /// Builds the path of the same hour under another naming form. Format_identifity
            /// classifies the input first. Otherwise the directories are kept and only the last
            /// segment is rebuilt. Its part before the first dot is cut to nine characters plus
            /// "_00" when going from a new form to an old one, and it then gets ".pnthr" for a long
            /// target or ".pnt" for a short one. Example: if ddmmyy_hh_N1_00.pnt is reported as a
            /// new form, turning it into the long old form gives ddmmyy_hh_00.pnthr.
            /// </summary>
            internal static string Format_change(string way, File_name_type final_type, out bool file_name_has_standart_format)
            {
                // The flag stays true for every recognised input, including one returned
                // unchanged; only an unrecognised name clears it, together with the empty-string
                // result.
                file_name_has_standart_format = true;

                File_name_type input_type = Format_identifity(way);

                if (input_type == File_name_type.none)
                {
                    file_name_has_standart_format = false;
                    return "";
                }

                // A name that already has the requested type comes back as the very same string,
                // with no splitting or rebuilding.
                if (final_type == input_type)
                    return way;

                // Splits on backslashes only, so the last element is the file name and all earlier
                // ones are directories that are joined back unchanged below; a path written with
                // forward slashes would be taken whole as the file name.
                string[] separate_directions_array = way.Split(new string[] { "\\" }, StringSplitOptions.None);
                string letter = separate_directions_array[separate_directions_array.Length - 1];

                // old_to_new is true when the input is one of the two new forms, and long_to_short
                // is true when the target is one of the two old forms; only when both hold is the
                // name cut below.
                bool old_to_new = (input_type == File_name_type.short_date_new_format || input_type == File_name_type.long_date_new_format);
                bool short_to_long = (final_type == File_name_type.long_date_new_format || final_type == File_name_type.long_date_old_format); // Переделываем короткий формат записи в длинный.
                bool long_to_short = (final_type == File_name_type.long_date_old_format || final_type == File_name_type.short_date_old_format);

                // Everything from the first dot on is dropped, so the extension is replaced rather
                // than appended to.
                string name_of_file_new_format = letter.Split('.')[0];

                // Keeps the first nine characters, the ddmmyy_hh part, and drops what follows,
                // such as _N1_00, before appending _00.
                if (old_to_new && long_to_short)
                    name_of_file_new_format = name_of_file_new_format.Substring(0, 9) + "_00";

                // .pnt is the default ending and only long targets switch to .pnthr, so the
                // input's own ending never carries over.
                string formatted_ending = ".pnt";

                if (short_to_long)
                    formatted_ending = ".pnthr";

                letter = name_of_file_new_format + formatted_ending;

                string formatted_way = "";

                // Rejoins every directory segment with a trailing backslash, so the result differs
                // from the input only in its last segment.
                for (int i = 0; i < separate_directions_array.Length - 1; i++)
                    formatted_way += separate_directions_array[i] + "\\";

                formatted_way += letter;

                return formatted_way;
            }

            /// <summary>
            /// Starts true and is cleared on each fatal reading or validation problem; the header
            /// fields keep their -1 sentinels when reading stops early, and Signal_clone and
            /// Rectangle_search divide and seek by them.
            /// </summary>
            internal readonly bool input_is_correct = true;

            /// <summary>
            /// Collects the messages in the order problems are met; Log_clone hands out a copy.
            /// </summary>
            private List<string> log = new List<string>();

            /// <summary>
            /// The -1 values are sentinels: after the header loop a value still negative, or for
            /// sec_in_one_point one below 0.000001, is treated as a missing header line.
            /// </summary>
            internal readonly double sec_in_one_point = -1;
            internal readonly int point_quantity = -1;
            /// <summary>
            /// The three arrays stay empty until the modulus, fbands and wbands lines fill them, so
            /// the length checks after the header loop also detect a missing line.
            /// </summary>
            private int[] modul_numbers = new int[0];
            internal readonly int band_quantity = -1;
            internal readonly double central_frequency_MHz = -1;
            internal readonly double total_frequency_width_MHz = -1;
            private double[] frequencies_MHz = new double[0];
            private double[] frequency_widthes_MHz = new double[0];

            /// <summary>
            /// Opens and parses the file at way_in. A failure it detects ends the constructor
            /// early, with input_is_correct false, there_are_problems true and an explanation in
            /// log, instead of an exception reaching the caller.
            /// </summary>
            internal Current_hour(string way_in)
            {
                input_is_correct = true;
                there_are_problems = false;

                log = new List<string>();

                // Parsing uses an en-US number format with '.' as the decimal separator, so header
                // values like 110.25 read the same whatever culture the machine runs under.
                var NFI = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                NFI.NumberDecimalSeparator = ".";

                // SR stays null until one of the open attempts succeeds; both paths that reach the
                // reading block below have it open.
                StreamReader SR = null;

                this.way = way_in;

                // Kept so that after a successful fallback lookup file_information describes the
                // file actually opened, and its Name becomes this.name.
                FileInfo file_information = new FileInfo(this.way);

                file_name_type = Format_identifity(this.way);

                // An unrecognised name aborts before any disk access, and no alternative names are
                // tried, since Format_change needs a known input type.
                if (file_name_type == File_name_type.none)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    log.Add("Имя файла по пути " + this.way + " не соответствует ни одному из известных стандартов. Оно должно иметь вид ддммгг_чч_Nн_00.pnt, ддммгг_чч_00.pnt, ддммгг_чч_Nн_00.pnthr или ддммгг_чч_00.pnthr, где ддммгг - дата не раньше 2011 г., чч - номер часа и н - номер регистратора от 1 до 2.");
                    file_name_type = File_name_type.none;
                    return;
                }

                ///                        ///
                /// Пытаемся открыть файл ///
                ///                        ///

                try
                {
                    // The first attempt uses the given name. Each catch clause maps one failure
                    // type to its own message, and only FileNotFoundException leads to a retry
                    // under other names.
                    SR = new StreamReader(way);
                }
                catch (DirectoryNotFoundException directory_not_found_exception)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    log.Add("Не найден один из каталогов в пути " + way);

                    return;
                }
                catch (NotSupportedException not_supported_yet)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    log.Add("Не удается открыть файл с именем " + way + ". Данный формат пути не поддерживается.");

                    return;
                }
                catch (UnauthorizedAccessException unauthorized_access_exception)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    log.Add("Не удается открыть файл с именем " + way + ". Отказано в доступе по указанному пути. Возможно, полномочий Вашей учетной записи недостаточно для обращения к файлам из указанного каталога");

                    return;
                }
                catch (ArgumentException argument_exception)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    log.Add("Не удается открыть файл с именем " + way + ". Возможно, имя пути пусто или содержит недопустимые знаки, или есть какие-то еще проблемы");

                    return;
                }
                catch (FileNotFoundException file_not_found_exception)
                {
                    // Нужно узнать, имеются ли у нас файлы с другими названиями, соответствующими стандарту. Если этот файл не найден, ищем его с другим именем.
                    bool deformed = false;

                    // Lists the other naming forms to try, in order of preference, since the first
                    // existing one wins. An old form only falls back to the other old form, while
                    // a new form tries the other new form first and then both old forms.
                    List<File_name_type> alternative_types = new List<File_name_type>();

                    if (file_name_type == File_name_type.short_date_old_format)
                        alternative_types.Add(File_name_type.long_date_old_format);

                    if (file_name_type == File_name_type.short_date_new_format)
                    {
                        alternative_types.Add(File_name_type.long_date_new_format);
                        alternative_types.Add(File_name_type.short_date_old_format);
                        alternative_types.Add(File_name_type.long_date_old_format);
                    }

                    if (file_name_type == File_name_type.long_date_old_format)
                        alternative_types.Add(File_name_type.short_date_old_format);

                    if (file_name_type == File_name_type.long_date_new_format)
                    {
                        alternative_types.Add(File_name_type.short_date_new_format);
                        alternative_types.Add(File_name_type.long_date_old_format);
                        alternative_types.Add(File_name_type.short_date_old_format);
                    }

                    List<string> trying_names = new List<string>();
                    // Every name tried, starting with the original, is collected so the log can
                    // list them all if none of them exists.
                    trying_names.Add(way);

                    foreach (var one_name_type in alternative_types)
                    {
                        // The out argument overwrites input_is_correct; because this.way already
                        // has a recognised type, Format_change leaves it true here.
                        string formatted_way = Format_change(this.way, one_name_type, out input_is_correct);

                        file_information = new FileInfo(formatted_way);

                        // The first alternative that exists replaces way and file_name_type, so
                        // Signal_clone later opens this file instead of the one asked for.
                        if (file_information.Exists)
                        {
                            deformed = true;
                            this.file_name_type = one_name_type;
                            this.way = formatted_way;
                            break;
                        }

                        trying_names.Add(formatted_way);
                    }

                    // When no candidate exists, the log gets a header line followed by each tried
                    // path, the original first.
                    if (!deformed)
                    {
                        input_is_correct = false;
                        there_are_problems = true;

                        this.log.Add("Не найдено файлов с именами ");

                        foreach (var one_name in trying_names)
                        {
                            this.log.Add(one_name);
                        }

                        return;
                    }

                    try
                    {
                        // Opens the found file by its full name; a failure here is reported with
                        // no further retry.
                        SR = new System.IO.StreamReader(file_information.FullName);
                    }
                    catch
                    {
                        input_is_correct = false;
                        there_are_problems = true;

                        this.log.Add("Файл " + file_information.FullName + " не удается открыть по неизвестным причинам.");

                        return;
                    }
                }
                catch
                {
                    // Any exception type not caught by the clauses above on the first open lands
                    // here.
                    input_is_correct = false;
                    there_are_problems = true;

                    log.Add("Файл " + way + " не удается открыть по неизвестным причинам.");

                    return;
                }

                // name is the bare file name of the file actually opened; it is matched later for
                // the registrator number and passed to each Scintillating_source.
                this.name = file_information.Name;

                /// Теперь читаем данные из файла ///

                char[] delimiters = new char[] { ' ', '\t' };

                // The finally block closes SR on each return from here on, including the early
                // returns for malformed header lines.
                try
                {
                // The header is plain text read line by line, and byte_quantity_in_title adds each
                // line's length plus one for its line break. Signal_clone later seeks past exactly
                // that many bytes, so the count matches the file only for single-byte characters
                // and one-character line endings.
                string s = SR.ReadLine();

                // Упс, тут-то как раз чтение хедера и стартует. Мы же знаем, что количество строк заголовка предварительно 16. А элементы типа размеров массива - не особо 
                // важны, если мы знаем длину и ширину.

                byte_quantity_in_title += s.Length + 1;

                // Splitting on spaces and tabs with empty entries removed turns "numpar      16"
                // into ["numpar", "16"], so any run of padding between keyword and values is
                // accepted.
                string[] s_split = s.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                int numpar = 0;

                // The first line must start with numpar; otherwise the file is rejected before any
                // other line is read.
                if (s_split[0] != "numpar")
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Первая строка файла наблюдений имела следующий вид:");
                    this.log.Add(s);
                    this.log.Add("Требуется строка следующего вида:");
                    this.log.Add("numpar      16");
                    this.log.Add("где число означает количество строк в заголовке файла");

                    return;
                }

                try
                {
                    // numpar counts all header lines, this one included; a value that isn't an
                    // integer is rejected with the same message as a wrong keyword.
                    numpar = int.Parse(s_split[1]);
                }
                catch
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Первая строка файла наблюдений имела следующий вид:");
                    this.log.Add(s);
                    this.log.Add("Требуется строка следующего вида:");
                    this.log.Add("numpar      16");
                    this.log.Add("где число означает количество строк в заголовке файла");

                    return;
                }

                // A value of 1 is allowed; the loop below then reads nothing, and the first
                // sentinel check, for the central frequency, rejects the file.
                if (numpar < 1)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Первая строка файла наблюдений имела следующий вид:");
                    this.log.Add(s);
                    this.log.Add("где число означает количество строк в заголовке файла");
                    this.log.Add("Число строк в заголовке не может быть меньше 1");

                    return;
                }

                // Date parts start at 0 and time parts at -1, values the DateTime constructor
                // rejects, so a missing date or time line is caught when the DateTime values are
                // built after the loop.
                int day = 0, month = 0, year = 0;
                int hour_begin = -1, minute_begin = -1, second_begin = -1;
                int day_end = 0, month_end = 0, year_end = 0;
                int hour_end_real = -1, minute_end_real = -1, second_end_real = -1;

                char[] date_1point = null;
                string[] date_separated = null;

                // Reads the remaining numpar - 1 lines. Each is counted into
                // byte_quantity_in_title even when its keyword matches no case, so unknown lines
                // are skipped but still included in the data offset. A repeated keyword overwrites
                // the earlier value.
                for (int counter = 1; counter < numpar; counter++)
                {
                    s = SR.ReadLine();

                    byte_quantity_in_title += s.Length + 1;

                    s_split = s.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                    // Only the first token picks the case; single-value keywords take their value
                    // from s_split[1].
                    string first_space_line_word = s_split[0];

                    switch (first_space_line_word)
                    {
                        // Грузим центральную частоту.
                        case "fcentral":
                            {
                                try
                                {
                                    central_frequency_MHz = double.Parse(s_split[1], NFI);
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как строку центральной частоты. Строка центральной частоты должна иметь вид:");
                                    this.log.Add("fcentral    110.25");

                                    return;
                                }

                                break;
                            }

                        // Грузим полную ширину частотного диапазона.
                        case "wb_total":
                            {
                                try
                                {
                                    total_frequency_width_MHz = double.Parse(s_split[1], NFI);
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как строку полной ширины частотного диапазона. Строка полной ширины частотного диапазона должна иметь вид:");
                                    this.log.Add("wb_total    2.5");

                                    return;
                                }

                                break;
                            }

                        // Дата начала наблюдений.
                        case "date_begin":
                            {
                                // dd.mm.yyyy is split on dots into day, month and year; whether
                                // they form a real date is checked only when the DateTime is built
                                // after the loop.
                                date_1point = new char[] { '.' };
                                date_separated = s_split[1].Split(date_1point);

                                try
                                {
                                    day = int.Parse(date_separated[0]);
                                    month = int.Parse(date_separated[1]);
                                    year = int.Parse(date_separated[2]);
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как строку даты начала наблюдений. Строка даты начала наблюдений должна иметь вид:");
                                    this.log.Add("date_begin  22.09.2012");

                                    return;
                                }

                                break;
                            }

                        // Время начала наблюдений.
                        case "time_begin":
                            {
                                // h:mm:ss is split on colons, so 4:00:00 gives hour 4, minute 0
                                // and second 0.
                                date_1point = new char[] { ':' };
                                date_separated = s_split[1].Split(date_1point);

                                try
                                {
                                    hour_begin = int.Parse(date_separated[0]);
                                    minute_begin = int.Parse(date_separated[1]);
                                    second_begin = int.Parse(date_separated[2]);
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как строку времени начала наблюдений. Строка времени начала наблюдений должна иметь вид:");
                                    this.log.Add("time_begin  4:00:00");

                                    return;
                                }

                                break;
                            }

                        // Дата окончания наблюдений.
                        case "date_end":
                            {
                                date_1point = new char[] { '.' };
                                date_separated = s_split[1].Split(date_1point);

                                try
                                {
                                    day_end = int.Parse(date_separated[0]);
                                    month_end = int.Parse(date_separated[1]);
                                    year_end = int.Parse(date_separated[2]);
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как строку даты окончания наблюдений. Строка даты окончания наблюдений должна иметь вид:");
                                    this.log.Add("date_end  22.09.2012");

                                    return;
                                }

                                break;
                            }

                        // Время окончания наблюдений.
                        case "time_end":
                            {
                                date_1point = new char[] { ':' };
                                date_separated = s_split[1].Split(date_1point);

                                try
                                {
                                    hour_end_real = int.Parse(date_separated[0]);
                                    minute_end_real = int.Parse(date_separated[1]);
                                    second_end_real = int.Parse(date_separated[2]);
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как строку времени окончания наблюдений. Строка времени окончания наблюдений должна иметь вид:");
                                    this.log.Add("time_end  4:00:00");

                                    return;
                                }

                                break;
                            }

                        // Грузим номера модулей.
                        case "modulus":
                            {
                                // Tokens that aren't integers are skipped silently, while a number
                                // below 1 is still kept but clears input_is_correct; the whole
                                // line is read before the check below reports it.
                                var numbers_list = new List<int>();

                                for (int index = 1; index < s_split.Length; index++)
                                {
                                    try
                                    {
                                        int one_number = int.Parse(s_split[index]);

                                        if (one_number < 1)
                                            input_is_correct = false;

                                        numbers_list.Add(one_number);
                                    }
                                    catch
                                    {
                                    }
                                }

                                // modul_quantity is later taken from the length of this array, so
                                // the data layout depends on how many integers the line holds, not
                                // on their values.
                                modul_numbers = numbers_list.ToArray();

                                if (!input_is_correct)
                                {
                                    there_are_problems = true;

                                    this.log.Add("Строка");
                                    this.log.Add(s);
                                    this.log.Add("содержит неположительное значение. Номер модуля должен быть положительным. Продолжение работы невозможно.");

                                    return;
                                }

                                break;
                            }

                        // Грузим временное разрешение
                        case "tresolution":
                            {
                                try
                                {
                                    // tresolution is given in milliseconds and stored in seconds:
                                    // 99.9424 becomes 0.0999424 s per point.
                                    sec_in_one_point = double.Parse(s_split[1], NFI) * 0.001;
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как строку временного разрешения. Строка временного разрешения должна иметь вид:");
                                    this.log.Add("tresolution 99.9424");
                                    this.log.Add("или");
                                    this.log.Add("tresolution 12.4928");

                                    return;
                                }

                                // A resolution matches a reference value when their difference is
                                // under 1% of the smaller of the two; 12.4928 ms gives 0.0124928 s
                                // and selects long_data. Any other value sets strange with a
                                // warning but leaves input_is_correct as it is, so reading goes
                                // on.
                                if ((Math.Abs(sec_in_one_point - 0.0999424) / Math.Min(sec_in_one_point, 0.0999424) < 0.01))        // Короткий формат.
                                    date_type = BSA_parameters.Date_type.short_data;
                                else if ((Math.Abs(sec_in_one_point - 0.0124928) / Math.Min(sec_in_one_point, 0.0124928) < 0.01)) // Длинный формат.
                                    date_type = BSA_parameters.Date_type.long_data;
                                else
                                {
                                    date_type = BSA_parameters.Date_type.strange;

                                    there_are_problems = true;

                                    this.log.Add("Файл имеет нетипичную постоянную времени, равную " + this.sec_in_one_point + " с.");
                                    this.log.Add("Для источников не будет вычислен спектр мощности.");
                                    this.log.Add("");
                                }
                                break;
                            }

                        case "npoints":
                            {
                                try
                                {
                                    // Number of time points in the data; together with
                                    // sec_in_one_point it gives the real record length after the
                                    // loop.
                                    point_quantity = int.Parse(s_split[1]);
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как содержащую количество точек. Строка количества точек должна иметь вид:");
                                    this.log.Add("npoints     36019");

                                    return;
                                }

                                break;
                            }

                        case "nbands":
                            {
                                try
                                {
                                    // band_quantity must equal the number of values on the wbands
                                    // and fbands lines, which is checked after the loop.
                                    band_quantity = int.Parse(s_split[1]);
                                }
                                catch
                                {
                                    input_is_correct = false;
                                    there_are_problems = true;

                                    this.log.Add("Строку ");
                                    this.log.Add(s);
                                    this.log.Add("Не удается интерпретировать как содержащую количество полос. Строка количества полос должна иметь вид:");
                                    this.log.Add("nbands      6");

                                    return;
                                }

                                break;
                            }

                        case "wbands":
                            {
                                List<double> doubles_list = new List<double>();
                                double value_causing_mistake = 0;

                                // As with modulus, tokens that fail to parse are dropped. Any
                                // width below 0.001 clears input_is_correct, and
                                // value_causing_mistake keeps the last such value for the message.
                                for (int index = 1; index < s_split.Length; index++)
                                {
                                    try
                                    {
                                        double one_number = double.Parse(s_split[index], NFI);

                                        if (one_number < 0.001)
                                        {
                                            input_is_correct = false;
                                            value_causing_mistake = one_number;
                                        }

                                        doubles_list.Add(one_number);
                                    }
                                    catch
                                    {
                                    }
                                }

                                frequency_widthes_MHz = doubles_list.ToArray();

                                if (!input_is_correct)
                                {
                                    there_are_problems = true;

                                    this.log.Add("Одно из значений в строке ");
                                    this.log.Add(s);
                                    this.log.Add(", а именно " + value_causing_mistake + " , меньше 0.001. Это недопустимое значение для ширины полосы частот");
                                    this.log.Add("Возможно, данные считаны некорректно из-за нарушенного формата строки. Пример правильного формата:");
                                    this.log.Add("wbands      0.4150390625 0.4150390625 0.4150390625 0.4150390625 0.4150390625 0.4248046875");

                                    return;
                                }

                                break;
                            }

                        case "fbands":
                            {
                                List<double> doubles_list = new List<double>();
                                double value_causing_mistake = 0;

                                // Same rules as wbands, applied to the band frequencies.
                                for (int index = 1; index < s_split.Length; index++)
                                {
                                    try
                                    {
                                        double one_number = double.Parse(s_split[index], NFI);

                                        if (one_number < 0.001)
                                        {
                                            input_is_correct = false;
                                            value_causing_mistake = one_number;
                                        }

                                        doubles_list.Add(one_number);
                                    }
                                    catch
                                    {
                                    }
                                }

                                frequencies_MHz = doubles_list.ToArray();

                                if (!input_is_correct)
                                {
                                    there_are_problems = true;

                                    this.log.Add("Одно из значений в строке ");
                                    this.log.Add(s);
                                    this.log.Add(", а именно " + value_causing_mistake + " , меньше 0.001. Это недопустимое значение для частоты");
                                    this.log.Add("Возможно, данные считаны некорректно из-за нарушенного формата строки. Пример правильного формата:");
                                    this.log.Add("fbands      109.20751953125 109.62255859375 110.03759765625 110.45263671875 110.86767578125 111.28759765625");

                                    return;
                                }

                                break;
                            }
                    }

                }

                ///                    ///
                /// Обработаем данные. ///
                ///                    ///

                if (central_frequency_MHz < 0)
                {
                    // From here each required header value is checked against its sentinel in a
                    // fixed order, and the first one missing stops the constructor with its own
                    // message.
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Не удалось прочесть строку центральной частоты. Строка центральной частоты должна иметь вид:");
                    this.log.Add("fcentral    110.25");

                    return;
                }

                if (total_frequency_width_MHz < 0)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Не удается прочесть строку полной ширины частотного диапазона. Строка полной ширины частотного диапазона должна иметь вид:");
                    this.log.Add("wb_total    2.5");

                    return;
                }

                try
                {
                    // A missing date_begin leaves day, month and year at 0, and a missing
                    // time_begin leaves the time parts at -1; either makes the DateTime
                    // constructor throw, so both gaps end up here.
                    begin_of_observation_DateTime = new DateTime(year, month, day, hour_begin, minute_begin, second_begin);
                }
                catch
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Не удалось прочесть дату или время начала наблюдений.");
                    this.log.Add("Строка даты начала наблюдений должна иметь вид:");
                    this.log.Add("date_begin  22.09.2012");
                    this.log.Add("Строка времени начала наблюдений должна иметь вид:");
                    this.log.Add("time_begin  4:00:00");

                    return;
                }

                try
                {
                    // The same rule applies to the end date and time, which only serve to compute
                    // the declared length below.
                    declared_end_of_observation = new DateTime(year_end, month_end, day_end, hour_end_real, minute_end_real, second_end_real);
                }
                catch
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Не удалось прочесть дату или время окончания наблюдений.");
                    this.log.Add("Строка даты окончания наблюдений должна иметь вид:");
                    this.log.Add("date_end  22.09.2012");
                    this.log.Add("Строка времени окончания наблюдений должна иметь вид:");
                    this.log.Add("time_end  4:00:00");

                    return;
                }

                // A missing modulus line, or one where no token parsed, leaves the array empty and
                // is rejected here.
                if (modul_numbers.Length == 0)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Не удалось прочесть ни одного номера модуля. Строка с номерами модулей должна иметь вид:");
                    this.log.Add("modulus      1 2 3 4 5 6");

                    return;
                }

                // The threshold catches the -1 sentinel and also a zero or tiny resolution, since
                // the record length and both reading methods divide by or multiply with
                // sec_in_one_point.
                if (sec_in_one_point < 0.000001)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Не удалось считать временное разрешение. Строка временного разрешения должна иметь вид:");
                    this.log.Add("tresolution 99.9424");

                    return;
                }

                if (point_quantity < 0)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Не удалось считать строку с количеством точек. Строка количества точек должна иметь вид:");
                    this.log.Add("npoints     36019");

                    return;
                }

                if (band_quantity < 0)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("Не удалось считать строку с количеством полос. Строка количества полос должна иметь вид:");
                    this.log.Add("nbands      6");

                    return;
                }

                // Band counts must agree exactly: with nbands 6, a wbands line holding five
                // parsable widths is rejected here.
                if (frequency_widthes_MHz.Length != band_quantity)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("В заголовке файла выявлено противоречие. Указано, что количество частотных полос равно " + band_quantity + ", в то время как ширина указана для " + frequency_widthes_MHz.Length + " полос.");
                    this.log.Add("Возможно, неправильно считаны данные из-за нарушения формата строк. Строка количества полос должна иметь вид:");
                    this.log.Add("nbands      6");
                    this.log.Add("Строка ширины частотных полос должна иметь вид:");
                    this.log.Add("wbands      0.4150390625 0.4150390625 0.4150390625 0.4150390625 0.4150390625 0.4248046875");

                    return;
                }

                if (frequencies_MHz.Length != band_quantity)
                {
                    input_is_correct = false;
                    there_are_problems = true;

                    this.log.Add("В заголовке файла выявлено противоречие. Указано, что количество частотных полос равно " + band_quantity + ", в то время как частота указана для " + frequencies_MHz.Length + " полос.");
                    this.log.Add("Возможно, неправильно считаны данные из-за нарушения формата строк. Строка количества полос должна иметь вид:");
                    this.log.Add("nbands      6");
                    this.log.Add("Строка частот должна иметь вид:");
                    this.log.Add("fbands      109.20751953125 109.62255859375 110.03759765625 110.45263671875 110.86767578125 111.28759765625");

                    return;
                }

                // real_lenght_sec comes from the data itself: 36019 points of 0.0999424 s give
                // about 3599.8 s.
                modul_quantity = modul_numbers.Length;
                real_lenght_sec = point_quantity * sec_in_one_point;

                TimeSpan span_time = declared_end_of_observation.Subtract(begin_of_observation_DateTime);

                // declared_lenght_sec is the span between the header's begin and end times; for a
                // declared hour of 3600 s, the example above gives a difference of about -0.2 s.
                declared_lenght_sec = span_time.TotalSeconds;
                real_lenght_sec_minus_declared = real_lenght_sec - declared_lenght_sec;

                // A difference of over 3 s either way is only a warning: it sets
                // there_are_problems and the disparity flag but leaves input_is_correct true.
                if (Math.Abs(real_lenght_sec_minus_declared) > 3)
                {
                    there_are_problems = true;
                    there_is_disparity_of_real_and_declared_lenght = true;

                    this.log.Add("Декларирована запись с " + begin_of_observation_DateTime.ToString() + " по " + declared_end_of_observation.ToString() + ", что составляет " + declared_lenght_sec + " c.");
                    this.log.Add("В то же время в записи " + point_quantity + " точек по " + sec_in_one_point + " с., что составляет " + real_lenght_sec + " c.");
                    this.log.Add("Разница составляет " + real_lenght_sec_minus_declared + " с.");
                }

                ///                                         ///
                /// Определим номер регистратора по имени   ///
                ///                                         ///

                registrator_number = 1;

                // The registrator number is 2 whenever the file name contains "N2" anywhere, and 1
                // otherwise.
                var x = new Regex("N2");

                if (x.IsMatch(name))
                    registrator_number = 2;
                }
                finally
                {
                    // Closes the header reader on each exit from the try block; Signal_clone opens
                    // its own stream later.
                    SR.Close();
                }
            }

            internal int[] Modul_numbers_clone()
            {
                // Returns a copy, so callers can't change the module list held by this object.
                return (int[])this.modul_numbers.Clone();
            }

            internal double[] Frequencies_MHz_clone()
            {
                // Returns a copy of the band frequencies for the same reason.
                return (double[])this.frequencies_MHz.Clone();
            }

            internal double[] Frequency_widthes_MHz_clone()
            {
                // Returns a copy of the band widths for the same reason.
                return (double[])this.frequency_widthes_MHz.Clone();
            }

            internal string[] Log_clone()
            {
                // ToArray returns a snapshot of the messages collected so far.
                return this.log.ToArray();
            }

            // Хотим скопировать сигнал в диапазоне точек от start_index до end_index (записывается так, что входят оба значения).
            // Не передаем номера начала и конца -> старт будет 0, конец - конец данных. Не указываем ошибки сигнала - сообщим вам в mistake_information.
            internal double[] Signal_clone(int? start_index_in, int? end_index_in, int modul_number, int beam_number, int band_number, out bool input_is_correct, out string mistake_information)
            {
                // A null start means index 0 and a null end means the last point, both inclusive.
                int int_start_index_in = 0;

                if (start_index_in != null)
                    int_start_index_in = (int)start_index_in;

                // The point count is recomputed as real_lenght_sec / sec_in_one_point and
                // truncated to int, so it matches point_quantity only up to floating-point
                // rounding.
                int events_quantity = (int)(this.real_lenght_sec / this.sec_in_one_point);

                int int_end_index_in = events_quantity - 1;

                if (end_index_in != null)
                    int_end_index_in = (int)end_index_in;

                // The message is prepared with both indices before validation and is reset to an
                // empty string once the index checks pass.
                mistake_information = "Попытка скопировать сигнал от точки с индексом " + int_start_index_in + " до точки с индексом " + int_end_index_in + ". ";

                if (int_start_index_in < 0 || int_end_index_in < 0)
                {
                    input_is_correct = false;

                    mistake_information += "Индексы должны быть положительными.";

                    return null;
                }

                // Both indices must be below the point count; with 36019 points, 36018 is the last
                // accepted index.
                if (int_start_index_in >= events_quantity || int_end_index_in >= events_quantity)
                {
                    input_is_correct = false;

                    mistake_information += "максимальное допустимое значение индекса равно " + (events_quantity - 1) + ", т.к. длин записи составляет " + this.real_lenght_sec + " секунд.";

                    return null;
                }

                input_is_correct = true;
                mistake_information = "";

                // Module numbers must lie in 1 to 6 and beam numbers in 1 to 8; both checks use
                // these fixed ranges.
                if (modul_number < 1 || modul_number > 6)
                {
                    input_is_correct = false;

                    mistake_information = "Попытка присвоить модулю номер " + modul_number + ". Номер модуля должен быть от 1 до " + 6;

                    return null;
                }

                if (beam_number < 1 || beam_number > 8)
                {
                    input_is_correct = false;

                    mistake_information = "Попытка присвоить лучу номер " + beam_number + ". Номер луча должен лежать в диапазоне от 1 до " + 8;

                    return null;
                }

                // Turns the 0-based inclusive indices into 1-based point counters for the offset
                // and the loop below.
                int first_counter = int_start_index_in + 1;
                int second_counter = int_end_index_in + 1;

                // Opens a fresh read-only stream on way, which after the constructor's fallback
                // may name a different file than the one first given.
                System.IO.FileStream FileStream_local = new System.IO.FileStream(this.way, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                BinaryReader SR = new System.IO.BinaryReader((Stream)FileStream_local);

                // Each value is a 4-byte float read by ReadSingle, and ADC_freq_parts_quantity
                // sets how many beam blocks each module has in the layout.
                int float_byte_quantity = 4, ADC_freq_parts_quantity = 8;

                // Мы формируем pnt-файл таким образом, что сначала пишим данные по полосам промежутка времени t1, потом по всем полосам t2, и т. д.

                // Чтобы начать читать показания с конкретного модуля, один конкретный луч и конкретную полосу, необходимо имитировать предшествующую дорогу. Входят:
                long predecessing_way = byte_quantity_in_title +                                                            // 1. Пройденная дорога заголовка.
                    ((modul_number - 1) * ADC_freq_parts_quantity * (band_quantity + 1)                                       // 2. Пройденная дорога модуля.
                    + (beam_number - 1) * (band_quantity + 1)                                                                 // 3. Пройденная дорога луча.
                    + (band_number - 1)) * float_byte_quantity;                                                               // 4. Пройденная дорога сигнала.

                // Each beam block holds band_quantity + 1 floats. With 6 modules and 6 bands,
                // step_way, the size of one whole time point, is 6 * 8 * 7 * 4 = 1344 bytes.
                // Module 2, beam 3, band 4 start ((1 * 8 * 7) + (2 * 7) + 3) * 4 = 292 bytes after
                // the header.
                int step_way = modul_quantity * ADC_freq_parts_quantity * (band_quantity + 1) * float_byte_quantity;
                // Skips whole time points before the first requested one, so start index 100
                // begins 100 * step_way bytes after the channel's first value.
                long current_way = predecessing_way + ((first_counter - 1) * step_way);

                SR.BaseStream.Seek(current_way, SeekOrigin.Begin);

                // One entry per point in the inclusive range, that is end minus start plus one
                // values.
                double[] signal = new double[int_end_index_in - int_start_index_in + 1];

                for (int imposed_number = first_counter; imposed_number <= second_counter; imposed_number++)
                {
                    // Reads the channel's float for this time point, then skips the rest of the
                    // time point to land on the same channel in the next one.
                    signal[imposed_number - first_counter] = SR.ReadSingle();

                    SR.BaseStream.Seek(step_way - float_byte_quantity, SeekOrigin.Current);
                }

                // Closing the reader and its stream releases the file before the signal is
                // returned.
                SR.Close();
                FileStream_local.Close();

                return signal;
            }

            internal List<Scintillating_source> Rectangle_search(int? start_index, int? end_index, int modul_number, int beam_number, int band_number, out bool input_is_correct, out string mistake_information)
            {
                // Out-of-range indices are replaced before Signal_clone sees them. A negative or
                // too large start becomes 0, and an end of 0 or less, or one too large, becomes
                // the last point. A null stays null, because comparisons with a null int? are
                // false, and Signal_clone then applies the same defaults.
                int events_quantity = (int)(this.real_lenght_sec / this.sec_in_one_point);

                if (start_index < 0 || start_index >= events_quantity)
                    start_index = 0;

                if (end_index <= 0 || end_index >= events_quantity)
                    end_index = events_quantity - 1;

                // When a check fails, the flags and message from Signal_clone are passed straight
                // out and null is returned.
                double[] z = this.Signal_clone(start_index, end_index, modul_number, beam_number, band_number, out input_is_correct, out mistake_information);

                if (!input_is_correct)
                    return null;

                int length = z.Length;
                double[] z_out = new double[length];

                // After the shift the smallest value is 0.0000001, so a rise from the floor is
                // measured against that tiny value and passes the hundredfold test easily.
                double min_z = z.Min();

                // Shift the data by its minimum plus a small offset to avoid division by zero.
                for (int i = 0; i < z_out.Length; i++)
                {
                    z_out[i] = z[i] - min_z + 0.0000001;
                }

                List<Scintillating_source> scintillating_sources = new List<Scintillating_source>();

                // A plateau longer than six seconds is abandoned; at 0.0999424 s per point that is
                // round(60.03) = 60 points.
                int default_stayout = (int)Math.Round(6d / this.sec_in_one_point);

                for (int i = 1; i < z_out.Length; i++)
                {
                    // A candidate starts where a value is at least a hundred times its
                    // predecessor; min_value is that predecessor, the level the plateau is
                    // measured against.
                    if (z_out[i] / z_out[i - 1] >= 100)
                    {
                        double min_value = z_out[i - 1];
                        double max_value = z_out[i];

                        int j = i;

                        List<double> compatible_signals = new List<double>();

                        bool resign = false;

                        // Collects points from the jump on while they stay more than a hundred
                        // times above min_value. It stops when the count passes default_stayout or
                        // the data runs out. A first value of exactly 100 times passes the test
                        // above but not this one, which gives an empty plateau.
                        while (z_out[j] / min_value > 100)
                        {
                            compatible_signals.Add(z_out[j]);

                            if (compatible_signals.Count > default_stayout)
                            {
                                resign = true;
                                break;
                            }

                            j++;
                            if (j == z_out.Length)
                                break;
                        }

                        // Accepts the plateau only if it wasn't abandoned, ended before the data
                        // did, and lasted from 4 to 6 s. At 0.0999424 s per point that means 41 to
                        // 60 points: 40 points are 3.998 s, just over a second short, and a 61st
                        // point would already have set resign.
                        if (!resign && Math.Abs(compatible_signals.Count * this.sec_in_one_point - 5d) <= 1d && j != z_out.Length)
                        {
                            // The window is cut around the jump at i. width_i_cut is the nominal
                            // plateau in points and stay_after_i_site is 60 s of context. At
                            // 0.0999424 s these are 50 and 600, so the window runs from i - 650 to
                            // i + 700, 1351 points.
                            int width_i_cut = (int)Math.Round(5 / this.sec_in_one_point);
                            int stay_after_i_site = (int)(60 / this.sec_in_one_point);
                            int first_point_number = i - width_i_cut - stay_after_i_site;
                            int last_point_number = i + 2 * width_i_cut + stay_after_i_site;
                            // difference is the position within the window of point i +
                            // width_i_cut / 2, the middle of the nominal plateau: 600 + 150 / 2 =
                            // 675, which lands on i + 25 when the window starts at i - 650.
                            int difference = stay_after_i_site + 3 * width_i_cut / 2;

                            // When the window would start before the data, it is clipped at 0 and
                            // difference shrinks by the same amount, so it still points at the
                            // same sample; clipping the end leaves difference unchanged.
                            if (first_point_number < 0)
                            {
                                difference += first_point_number;
                                first_point_number = 0;
                            }

                            if (last_point_number >= z_out.Length)
                                last_point_number = z_out.Length - 1;

                            double[] signal = new double[last_point_number - first_point_number + 1];

                            // The window is copied from z, the unshifted signal, so the source
                            // gets the original values rather than z_out.
                            Array.Copy(z, first_point_number, signal, 0, signal.Length);

                            int kay;

                            // z starts at start_index within the file, so that offset is added
                            // back; a null start means Signal_clone began at 0.
                            if (start_index == null)
                                kay = 0;
                            else
                                kay = (int)start_index;

                            // Absolute point number in the file of the sample that difference
                            // points at; for start 100, window start 350 and difference 675 this
                            // gives 1125.
                            int index_of_maximum = kay + first_point_number + difference;

                            // Converts that point number into a time by adding its seconds to the
                            // observation start.
                            DateTime ExactDateTime = this.begin_of_observation_DateTime.AddSeconds(index_of_maximum * this.sec_in_one_point);

                            var source = new Scintillating_source(this.name, signal, difference, index_of_maximum, ExactDateTime);

                            // Whether a source is kept depends only on its
                            // There_are_problems_in_general_band_set property.
                            if (!source.There_are_problems_in_general_band_set)
                            {
                                scintillating_sources.Add(source);

                                // Jumping to the window's last point makes the scan resume just
                                // after it, so the next jump is sought beyond the kept window;
                                // after a rejected candidate the scan goes on from i + 1.
                                i = last_point_number;
                            }
                        }

                    }
                }

                // The list may be empty when no plateau qualifies; null is returned only when
                // Signal_clone rejects the arguments.
                return scintillating_sources;
            }
        }
    }
}
