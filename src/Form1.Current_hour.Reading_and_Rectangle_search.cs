/*
 * Reads one hour of observations from a file: the constructor parses and checks the text header,
 * Signal_clone pulls one channel's samples out of the binary body that follows it, and
 * Rectangle_search scans those samples for short rectangular bursts. Format_change rewrites a file
 * path from one of four known naming styles into another, and the constructor uses it when the
 * given file is missing. Header problems go into the log and set input_is_correct and
 * there_are_problems; on a fatal problem the constructor returns early and leaves the rest of the
 * fields at their -1 or empty defaults. Signal_clone and Rectangle_search depend on values the
 * constructor computed, so they give meaningful results only when input_is_correct is true.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;//Для Process
using System.Drawing.Imaging;//Для работы с цветом
using System.IO;
using System.Globalization;//Для возможности интерпретировать "," как разделитель целой и дробной частей числа
using System.Threading;//Для возможности остановить выполнение потока
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

using Form = System.Windows.Forms.Form;

namespace bsaips
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Текущий час наблюдений
        /// </summary>
        internal partial class Current_hour
        {
            /// <summary>
            /// Приведение пути к файлу наблюдений к требуемому формату имени
            /// </summary>
            /// <param name="way"></param>
            /// <returns></returns>
            internal static string Format_change(string way, File_name_type final_type, out bool file_name_has_standart_format)
            {
                // Only an unrecognised name sets the out flag to false. Every other path,
                // including one that needs rewriting, reports a standard format.
                file_name_has_standart_format = true;
                // Format_identifity returns File_name_type.none for any name it does not
                // recognise. That is the only case that stops the conversion.
                File_name_type current_type = Format_identifity(way);
                if (current_type == File_name_type.none)
                {
                    file_name_has_standart_format = false;
                    // With an unknown format the result is an empty string, not the input. Callers
                    // must check the out flag before using the returned path.
                    return "";
                }
                else
                {
                    // A path already in the target style comes back unchanged, so everything below
                    // runs only when the style actually has to change.
                    if (final_type == current_type) return way;
                    //Теперь мы будем входить сюда только тогда, когда формат пути не соответствует требуемому
                    //Теперь мы знаем, что текущий формат пути не final
                    #region формируем имя файла
                    String[] way_elements = way.Split(new char[] { Path.DirectorySeparatorChar }, StringSplitOptions.None);
                    // The file name is the last piece after splitting on
                    // Path.DirectorySeparatorChar. The earlier pieces are reused below to rebuild
                    // the directory part.
                    String name = way_elements[way_elements.Length - 1];
                    // new_in marks a source name that carries a registrator number, such as the Nн
                    // part of ддммгг_чч_Nн_00.
                    Boolean new_in = (current_type == File_name_type.short_date_new_format) || (current_type == File_name_type.long_date_new_format);
                    // old marks a target style without a registrator number. The number is
                    // stripped only when both new_in and old are true.
                    Boolean old = (final_type == File_name_type.long_date_old_format) || (final_type == File_name_type.short_date_old_format);
                    String final_name;
                    String[] name_and_extention = name.Split('.');
                    // Only the text before the first dot is kept, so the old extension is dropped
                    // and chosen again below. In the standard names the first 9 characters are
                    // ддммгг_чч. Converting ддммгг_чч_N2_00.pnt to an old style gives
                    // ддммгг_чч_00. Converting an old-style name to a new style only changes the
                    // extension and inserts no registrator number.
                    final_name = name_and_extention[0];
                    //Если текущий формат включает номер регистратора, а требуемый - нет, номер удаляется
                    if (new_in && old) final_name = final_name.Substring(0, 9) + @"_00";
                    //Приводим расширение к требуемому формату
                    String extention = ".pnt";
                    // Both long-date styles use .pnthr and both short-date styles use .pnt. For
                    // example, ддммгг_чч_N2_00.pnt converted to long_date_old_format becomes
                    // ддммгг_чч_00.pnthr.
                    if ((final_type == File_name_type.long_date_new_format) || (final_type == File_name_type.long_date_old_format)) extention = ".pnthr";
                    final_name = final_name + extention;
                    #endregion
                    #region формируем путь
                    String final_way = "";
                    for (int i = 0; i < way_elements.Length - 1; i++)
                    {
                        // Each directory element gets the separator appended back, so the result
                        // keeps the original directory. A leading empty element from a path that
                        // starts with the separator is kept as well.
                        final_way = final_way + way_elements[i] + Path.DirectorySeparatorChar;
                    }
                    final_way = final_way + final_name;
                    #endregion
                    // The result names a file that may or may not exist. The constructor checks
                    // for it with FileInfo.Exists before using it.
                    return final_way;
                }


            }

            /// <summary>
            /// Корректны ли входные данные
            /// </summary>
            internal readonly bool input_is_correct = true;
            /// <summary>
            /// Set for every problem, fatal or not. A non-standard time resolution or a length
            /// mismatch sets it while input_is_correct stays true, so this flag alone does not mean
            /// the data is unusable.
            /// </summary>
            internal readonly bool there_are_problems = false;
            /// <summary>
            /// Collects the user-facing messages in reading order. Log_clone hands out a copy of
            /// them.
            /// </summary>
            List<String> log = new List<String>();
            /// <summary>
            /// Секунд в одной точке
            /// </summary>
            internal readonly double sec_in_one_point = -1;
            /// <summary>
            /// Количество точек
            /// </summary>
            internal readonly int point_quantity = -1;
            /// <summary>
            /// Set when the length computed from the sample count differs from the declared start
            /// and end times by more than 3 seconds. It is informational only.
            /// </summary>
            internal readonly Boolean there_is_disparity_of_real_and_declared_lenght = false;
            /// <summary>
            /// Filled from the "modulus" header line. The constructor treats an empty array after
            /// the header as fatal.
            /// </summary>
            int[] modul_numbers = new int[] { };
            /// <summary>
            /// -1 means the "nbands" line was not read. The checks after the header loop treat any
            /// negative value as missing.
            /// </summary>
            internal readonly int band_quantity = -1;
            /// <summary>
            /// -1 marks "not read". A parsed value of 0 or more passes the later presence check.
            /// </summary>
            internal readonly double central_frequency_MHz = -1;
            internal readonly double total_frequency_width_MHz = -1;
            /// <summary>
            /// After a successful parse, both band arrays must hold exactly band_quantity entries.
            /// The constructor rejects the file otherwise.
            /// </summary>
            double[] frequencies_MHz = new double[] { };
            double[] frequency_widthes_MHz = new double[] { };
            /// <summary>
            /// Opens the file and reads its header line by line, storing each known key. It then
            /// checks that every required value is present and consistent and derives the record
            /// length and registrator number. Every fatal problem appends a message, clears
            /// input_is_correct and returns, so a partly built object is the normal result for bad
            /// input.
            /// </summary>
            internal Current_hour(String way_in)
            {
                input_is_correct = true;
                there_are_problems = false;
                log = new List<String>();

                // A fixed en-US format with '.' as the decimal separator lets header values like
                // 110.25 or 99.9424 parse the same way whatever the system locale is.
                NumberFormatInfo provider = new CultureInfo("en-US", false).NumberFormat;
                provider.NumberDecimalSeparator = ".";

                // The reader stays null until one of the open attempts below succeeds. The using
                // block further down disposes it on every later return.
                StreamReader sr = null;
                this.way = way_in;
                // fi is replaced in the fallback search below, so that Name and FullName later
                // refer to the file actually opened.
                FileInfo fi = new FileInfo(this.way);
                file_name_type = Format_identifity(this.way);
                // The name is checked before the disk is touched, because the fallback search
                // needs a known style to convert from.
                if (file_name_type == File_name_type.none)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add(@"Имя файла по пути " + this.way + @" не соответствует ни одному из известных стандартов. Оно должно иметь вид ддммгг_чч_Nн_00.pnt, ддммгг_чч_00.pnt, ддммгг_чч_Nн_00.pnthr или ддммгг_чч_00.pnthr, где ддммгг - дата не раньше 2011 г., чч - номер часа и н - номер регистратора от 1 до 2.");
                    file_name_type = File_name_type.none;
                    return;
                }
                try
                {
                    // A missing file is not fatal here. FileNotFoundException leads to the search
                    // for the same hour under the other naming styles.
                    sr = new StreamReader(this.way);
                }
                catch (DirectoryNotFoundException)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add(@"Не найден один из каталогов в пути " + this.way);
                    return;
                }
                catch (NotSupportedException)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add(@"Не удается открыть файл с именем " + this.way + @". Данный формат пути не поддерживается.");
                    return;
                }
                catch (UnauthorizedAccessException)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add(@"Не удается открыть файл с именем " + this.way + @". Отказано в доступе по указанному пути. Возможно, полномочий Вашей учетной записи недостаточно для обращения к файлам из указанного каталога");
                    return;
                }
                catch (ArgumentException)
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add(@"Не удается открыть файл с именем " + this.way + @". Возможно, имя пути пусто или содержит недопустимые знаки, или есть какие-то еще проблемы");
                    return;
                }
                catch (FileNotFoundException)
                {
                    // When the given name does not exist, other spellings of the same hour are
                    // tried in a fixed order. The first one found on disk wins.
                    Boolean standart_name_at_last_try = false;
                    // An old-style name has only one alternative, the other extension. A new-style
                    // name also tries both old styles, because dropping the registrator number
                    // still identifies the hour.
                    List<File_name_type> possible_types = new List<File_name_type>();
                    //Если файл с исходным именем не найден, стоит перебрать все другие возможные имена файлов
                    if (file_name_type == File_name_type.short_date_old_format) possible_types.Add(File_name_type.long_date_old_format);
                    // Order for a short new-style name: long new, then short old, then long old.
                    if (file_name_type == File_name_type.short_date_new_format)
                    {
                        possible_types.Add(File_name_type.long_date_new_format);
                        possible_types.Add(File_name_type.short_date_old_format);
                        possible_types.Add(File_name_type.long_date_old_format);
                    }
                    if (file_name_type == File_name_type.long_date_old_format) possible_types.Add(File_name_type.short_date_old_format);
                    // Order for a long new-style name: short new, then long old, then short old.
                    if (file_name_type == File_name_type.long_date_new_format)
                    {
                        possible_types.Add(File_name_type.short_date_new_format);
                        possible_types.Add(File_name_type.long_date_old_format);
                        possible_types.Add(File_name_type.short_date_old_format);
                    }

                    List<string> standart_ways = new List<string>();
                    // Every path tried, starting with the original, is kept so that the failure
                    // message can list them all.
                    standart_ways.Add(way);

                    foreach (File_name_type final_file_name_type in possible_types)
                    {
                        // The out argument writes straight into the input_is_correct field, which
                        // a constructor may assign. Since the original name was recognised, this
                        // always sets it to true.
                        String standart_way = Format_change(way, final_file_name_type, out input_is_correct);
                        fi = new FileInfo(standart_way);
                        if (fi.Exists)
                        {
                            // Once a file exists, way and file_name_type are switched to it. That
                            // makes Signal_clone read the found file later, not the missing one.
                            standart_name_at_last_try = true;
                            file_name_type = final_file_name_type;
                            way = standart_way;
                            break;
                        }
                        standart_ways.Add(standart_way);
                    }

                    // No variant exists, so every tried path is logged after the heading and
                    // construction stops.
                    if (standart_name_at_last_try == false)
                    {
                        input_is_correct = false;
                        there_are_problems = true;
                        log.Add(@"Не найдено файлов с именами ");
                        foreach (String standart_way in standart_ways) log.Add(standart_way);
                        return;
                    }
                    else
                    {
                        try
                        {
                            // The found file is opened by its full path. Any failure here is
                            // reported as unknown and ends construction.
                            sr = new StreamReader(fi.FullName);
                        }
                        catch
                        {
                            input_is_correct = false;
                            there_are_problems = true;
                            log.Add(@"Файл " + fi.FullName + @" не удается открыть по неизвестным причинам.");
                            return;
                        }
                    }


                }
                catch
                {
                    // Any exception not handled above ends up here and is treated as fatal.
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add(@"Файл " + this.way + @" не удается открыть по неизвестным причинам.");
                    return;
                }



                // Disposes the reader whenever the constructor leaves this block, including every
                // early return inside the header parsing.
                using (sr)
                {
                // The name comes from fi, so after a fallback it is the name of the file that was
                // found. Rectangle_search passes it on, and the registrator check below searches
                // it.
                this.name = fi.Name;

                // Fields may be separated by any mix of spaces and tabs. Empty entries are
                // dropped, so index 0 is the key and index 1 is the first value.
                char[] space_tab = new char[] { ' ', '\t' };
                String info = sr.ReadLine();
                // Each header line adds its character count plus one for the line break.
                // Signal_clone later uses the total as the byte offset where binary data begins,
                // which matches the file only if every header character takes one byte and each
                // line ends in a single byte.
                byte_quantity_in_title += info.Length + 1;
                String[] info_mas = info.Split(space_tab, StringSplitOptions.RemoveEmptyEntries);

                // The first line must read "numpar N", where N counts all header lines including
                // this one. A wrong key is logged without an early return, and because the rest of
                // the parsing sits in the else branch, construction simply ends.
                int lines_in_title = 0;
                //Анализ первой строки
                if (info_mas[0] != "numpar")
                {
                    input_is_correct = false;
                    there_are_problems = true;
                    log.Add(@"Первая строка файла наблюдений имела следующий вид:");
                    log.Add(info);
                    log.Add(@"Требуется строка следующего вида:");
                    log.Add(@"numpar      16");
                    log.Add(@"где число означает количество строк в заголовке файла");
                }
                else
                {
                    try
                    {
                        // A missing or non-integer count is caught below. The count must also be
                        // at least 1.
                        lines_in_title = Int32.Parse(info_mas[1]);
                    }
                    catch
                    {
                        input_is_correct = false;
                        there_are_problems = true;
                        log.Add(@"Первая строка файла наблюдений имела следующий вид:");
                        log.Add(info);
                        log.Add(@"Требуется строка следующего вида:");
                        log.Add(@"numpar      16");
                        log.Add(@"где число означает количество строк в заголовке файла");
                        return;
                    }

                    //Строка, содержащая количество строк в заголовке, содержит заведомо неправильную информацию
                    if (lines_in_title < 1)
                    {
                        input_is_correct = false;
                        there_are_problems = true;
                        log.Add(@"Первая строка файла наблюдений имела следующий вид:");
                        log.Add(info);
                        log.Add(@"где число означает количество строк в заголовке файла");
                        log.Add(@"Число строк в заголовке не может быть меньше 1");
                    }
                    else
                    {
                        // Date parts start at 0 and time parts at -1, which the DateTime
                        // constructor rejects. A header without date_begin, time_begin, date_end
                        // or time_end therefore fails when the dates are built after the loop, and
                        // is reported there.
                        int day_begin = 0;
                        int month_begin = 0;
                        int year_begin = 0;
                        int hour_begin = -1;
                        int minute_begin = -1;
                        int second_begin = -1;
                        int day_end = 0;
                        int month_end = 0;
                        int year_end = 0;
                        int hour_end = -1;
                        int minute_end = -1;
                        int second_end = -1;
                        char[] mas_dot = null;
                        String[] string_mas = null;

                        // The count includes the numpar line already read, so the loop reads N-1
                        // more lines. With "numpar 16" that is 15 more lines.
                        for (int i = 1; i < lines_in_title; i++)
                        {
                            info = sr.ReadLine();
                            byte_quantity_in_title += info.Length + 1;
                            info_mas = info.Split(space_tab, StringSplitOptions.RemoveEmptyEntries);

                            // Keys are matched exactly. Unknown keys are ignored, and a repeated
                            // key overwrites the earlier value.
                            switch (info_mas[0])
                            {
                                case "fcentral":
                                    #region Центральная частота
                                    try
                                    {
                                        // Parsed with the invariant-style provider. A negative
                                        // value would later be treated as missing, because -1 is
                                        // the sentinel.
                                        central_frequency_MHz = Double.Parse(info_mas[1], provider);
                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как строку центральной частоты. Строка центральной частоты должна иметь вид:");
                                        log.Add(@"fcentral    110.25");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "wb_total":
                                    #region Полная ширина частотного диапазона
                                    try
                                    {
                                        total_frequency_width_MHz = Double.Parse(info_mas[1], provider);
                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как строку полной ширины частотного диапазона. Строка полной ширины частотного диапазона должна иметь вид:");
                                        log.Add(@"wb_total    2.5");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "date_begin":
                                    #region Дата начала наблюдений
                                    mas_dot = new char[] { '.' };
                                    // Dates are day.month.year separated by dots, for example the
                                    // form 22.09.2012. A part missing after the split throws
                                    // inside the try and is reported as a bad date line.
                                    string_mas = info_mas[1].Split(mas_dot);

                                    try
                                    {
                                        day_begin = Int32.Parse(string_mas[0]);
                                        month_begin = Int32.Parse(string_mas[1]);
                                        year_begin = Int32.Parse(string_mas[2]);
                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как строку даты начала наблюдений. Строка даты начала наблюдений должна иметь вид:");
                                        log.Add(@"date_begin  22.09.2012");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "time_begin":
                                    #region Время начала наблюдений
                                    char[] delimiters = { ':' };
                                    // Times are hour:minute:second. All three parts are required,
                                    // and range checks are left to the DateTime constructor after
                                    // the loop.
                                    string_mas = info_mas[1].Split(delimiters);

                                    try
                                    {
                                        hour_begin = Int32.Parse(string_mas[0]);
                                        minute_begin = Int32.Parse(string_mas[1]);
                                        second_begin = Int32.Parse(string_mas[2]);

                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как строку времени начала наблюдений. Строка времени начала наблюдений должна иметь вид:");
                                        log.Add(@"time_begin  4:00:00");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "date_end":
                                    #region Дата окончания наблюдений
                                    mas_dot = new char[] { '.' };
                                    string_mas = info_mas[1].Split(mas_dot);

                                    try
                                    {
                                        day_end = Int32.Parse(string_mas[0]);
                                        month_end = Int32.Parse(string_mas[1]);
                                        year_end = Int32.Parse(string_mas[2]);
                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как строку даты окончания наблюдений. Строка даты окончания наблюдений должна иметь вид:");
                                        log.Add(@"date_end  22.09.2012");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "time_end":
                                    #region Время окончания наблюдений
                                    char[] delimiters2 = { ':' };
                                    string_mas = info_mas[1].Split(delimiters2);

                                    try
                                    {
                                        hour_end = Int32.Parse(string_mas[0]);
                                        minute_end = Int32.Parse(string_mas[1]);
                                        second_end = Int32.Parse(string_mas[2]);

                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как строку времени окончания наблюдений. Строка времени окончания наблюдений должна иметь вид:");
                                        log.Add(@"time_end  4:00:00");
                                        return;
                                    }
                                    break;
                                #endregion

                                case "modulus":
                                    #region Номера модулей
                                    // Tokens that do not parse as integers are skipped without a
                                    // message. A value below 1 is still added, but then aborts
                                    // construction.
                                    List<int> list1 = new List<int>();
                                    for (int j = 1; j < info_mas.Length; j++)
                                    {
                                        try
                                        {
                                            int mod_number = Int32.Parse(info_mas[j]);
                                            if (mod_number < 1) input_is_correct = false;
                                            list1.Add(mod_number);
                                        }
                                        catch { }
                                    }
                                    modul_numbers = list1.ToArray();

                                    // Every earlier failure has already returned, so a false flag
                                    // here can only come from a non-positive module number on this
                                    // line.
                                    if (input_is_correct == false)
                                    {
                                        there_are_problems = true;
                                        log.Add(@"Строка");
                                        log.Add(info);
                                        log.Add(@"содержит неположительное значение. Номер модуля должен быть положительным. Продолжение работы невозможно.");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "tresolution":
                                    #region Время одной точки
                                    try
                                    {
                                        // The header gives the resolution in milliseconds, and
                                        // multiplying by 0.001 converts it to seconds. For
                                        // example, 99.9424 becomes 0.0999424 s per point.
                                        sec_in_one_point = Double.Parse(info_mas[1], provider) * 0.001;
                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как строку временного разрешения. Строка временного разрешения должна иметь вид:");
                                        log.Add(@"tresolution 99.9424");
                                        log.Add(@"или");
                                        log.Add(@"tresolution 12.4928");
                                        return;
                                    }
                                    Double difference1 = Math.Abs(sec_in_one_point - 0.0999424);
                                    // A value is classed as short_data if it lies within 1% of
                                    // 0.0999424 s, measured against the smaller of the two. For
                                    // example, 99.9 ms gives 0.0999 s and a relative difference of
                                    // about 0.04%.
                                    if (difference1 / Math.Min(sec_in_one_point, 0.0999424) < 0.01) date_type = BSA_parameters.Date_type.short_data;
                                    else
                                    {
                                        Double difference2 = Math.Abs(sec_in_one_point - 0.0124928);
                                        // Next, a value is classed as long_data if it lies within
                                        // 1% of 0.0124928 s, which is 12.4928 ms in the header.
                                        if (difference2 / Math.Min(sec_in_one_point, 0.0124928) < 0.01) date_type = BSA_parameters.Date_type.long_data;
                                        else
                                        {
                                            // Any other resolution is accepted but marked strange
                                            // and logged, so input_is_correct stays true. A zero
                                            // or negative value is rejected anyway by the
                                            // sec_in_one_point check after the loop.
                                            date_type = BSA_parameters.Date_type.strange;
                                            there_are_problems = true;
                                            log.Add(@"Файл имеет нетипичную постоянную времени, равную " + sec_in_one_point + " с.");
                                            log.Add(@"Для источников не будет вычислен спектр мощности.");
                                            log.Add(@"");
                                        }
                                    }
                                    break;
                                #endregion
                                case "npoints":
                                    #region Количество точек
                                    try
                                    {
                                        // -1 stays as the sentinel if this line is missing. The
                                        // check after the loop reports that.
                                        point_quantity = Int32.Parse(info_mas[1]);
                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как содержащую количество точек. Строка количества точек должна иметь вид:");
                                        log.Add(@"npoints     36019");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "nbands":
                                    #region Количество полос
                                    try
                                    {
                                        band_quantity = Int32.Parse(info_mas[1]);
                                    }
                                    catch
                                    {
                                        input_is_correct = false;
                                        there_are_problems = true;
                                        log.Add(@"Строку ");
                                        log.Add(info);
                                        log.Add(@"Не удается интерпретировать как содержащую количество полос. Строка количества полос должна иметь вид:");
                                        log.Add(@"nbands      6");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "wbands":
                                    #region Ширина полосы частот
                                    List<double> list2 = new List<double>();
                                    // Remembers the last width below 0.001 so that it can be
                                    // quoted in the message. Non-numeric tokens are skipped
                                    // without a message, which can leave fewer widths than bands.
                                    Double problem_width = 0;
                                    for (int j = 1; j < info_mas.Length; j++)
                                    {
                                        try
                                        {
                                            double width = Double.Parse(info_mas[j], provider);
                                            if (width < 0.001)
                                            {
                                                input_is_correct = false;
                                                problem_width = width;
                                            }
                                            list2.Add(width);
                                        }
                                        catch { }
                                    }
                                    // The array keeps every parsed width, including any too small.
                                    // The count is compared with band_quantity only after the
                                    // whole header has been read.
                                    frequency_widthes_MHz = list2.ToArray();

                                    if (input_is_correct == false)
                                    {
                                        there_are_problems = true;
                                        log.Add(@"Одно из значений в строке ");
                                        log.Add(info);
                                        log.Add(@", а именно " + problem_width + @" , меньше 0.001. Это недопустимое значение для ширины полосы частот");
                                        log.Add(@"Возможно, данные считаны некорректно из-за нарушенного формата строки. Пример правильного формата:");
                                        log.Add(@"wbands      0.4150390625 0.4150390625 0.4150390625 0.4150390625 0.4150390625 0.4248046875");
                                        return;
                                    }
                                    break;
                                #endregion
                                case "fbands":
                                    #region Частота в полосе
                                    // Same rules as the widths: values below 0.001 are fatal and
                                    // unparsable tokens are silently dropped.
                                    List<double> list3 = new List<double>();
                                    Double problem_frequency = 0;
                                    for (int j = 1; j < info_mas.Length; j++)
                                    {
                                        try
                                        {
                                            double frequency = Double.Parse(info_mas[j], provider);
                                            if (frequency < 0.001)
                                            {
                                                input_is_correct = false;
                                                problem_frequency = frequency;
                                            }
                                            list3.Add(frequency);
                                        }
                                        catch { }
                                    }
                                    frequencies_MHz = list3.ToArray();
                                    if (input_is_correct == false)
                                    {
                                        there_are_problems = true;
                                        log.Add(@"Одно из значений в строке ");
                                        log.Add(info);
                                        log.Add(@", а именно " + problem_frequency + @" , меньше 0.001. Это недопустимое значение для частоты");
                                        log.Add(@"Возможно, данные считаны некорректно из-за нарушенного формата строки. Пример правильного формата:");
                                        log.Add(@"fbands      109.20751953125 109.62255859375 110.03759765625 110.45263671875 110.86767578125 111.28759765625");
                                        return;
                                    }
                                    break;
                                    #endregion
                            }
                        }

                        // Missing values are reported one at a time. The else-if chain stops at
                        // the first absent item, so a header missing several lines needs several
                        // runs to see them all.
                        if (central_frequency_MHz < 0)
                        {
                            input_is_correct = false;
                            there_are_problems = true;
                            log.Add(@"Не удалось прочесть строку центральной частоты. Строка центральной частоты должна иметь вид:");
                            log.Add(@"fcentral    110.25");
                        }
                        else if (total_frequency_width_MHz < 0)
                        {
                            input_is_correct = false;
                            there_are_problems = true;
                            log.Add(@"Не удается прочесть строку полной ширины частотного диапазона. Строка полной ширины частотного диапазона должна иметь вид:");
                            log.Add(@"wb_total    2.5");
                        }
                        else
                        {
                            try
                            {
                                // DateTime throws for impossible values, such as day 0 or hour -1
                                // left over when a line was missing, and that is reported as an
                                // unreadable start date or time.
                                begin_of_observation_DateTime = new DateTime(year_begin, month_begin, day_begin, hour_begin, minute_begin, second_begin);
                            }
                            catch
                            {
                                input_is_correct = false;
                                there_are_problems = true;
                                log.Add(@"Не удалось прочесть дату или время начала наблюдений.");
                                log.Add(@"Строка даты начала наблюдений должна иметь вид:");
                                log.Add(@"date_begin  22.09.2012");
                                log.Add(@"Строка времени начала наблюдений должна иметь вид:");
                                log.Add(@"time_begin  4:00:00");
                                return;
                            }
                            try
                            {
                                // Same check for the end date and time. Nothing requires the end
                                // to come after the start, and a reversed pair only shows up as a
                                // large length mismatch below.
                                declared_end_of_observation = new DateTime(year_end, month_end, day_end, hour_end, minute_end, second_end);
                            }
                            catch
                            {
                                input_is_correct = false;
                                there_are_problems = true;
                                log.Add(@"Не удалось прочесть дату или время окончания наблюдений.");
                                log.Add(@"Строка даты окончания наблюдений должна иметь вид:");
                                log.Add(@"date_end  22.09.2012");
                                log.Add(@"Строка времени окончания наблюдений должна иметь вид:");
                                log.Add(@"time_end  4:00:00");
                                return;
                            }

                            // From here on the checks run in order and report only the first
                            // failure. Resolution, point count and band count are tested against
                            // their sentinels, then both band arrays against band_quantity.
                            if (modul_numbers.Length == 0)
                            {
                                input_is_correct = false;
                                there_are_problems = true;
                                log.Add(@"Не удалось прочесть ни одного номера модуля. Строка с номерами модулей должна иметь вид:");
                                log.Add(@"modulus      1 2 3 4 5 6");
                            }
                            else if (sec_in_one_point < .000001)
                            {
                                // Values below one microsecond, including the unread default of
                                // -1, count as missing. This guards the divisions by
                                // sec_in_one_point in Signal_clone and Rectangle_search.
                                input_is_correct = false;
                                there_are_problems = true;
                                log.Add(@"Не удалось считать временное разрешение. Строка временного разрешения должна иметь вид:");
                                log.Add(@"tresolution 99.9424");
                            }
                            else if (point_quantity < 0)
                            {
                                input_is_correct = false;
                                there_are_problems = true;
                                log.Add(@"Не удалось считать строку с количеством точек. Строка количества точек должна иметь вид:");
                                log.Add(@"npoints     36019");
                            }
                            else if (band_quantity < 0)
                            {
                                input_is_correct = false;
                                there_are_problems = true;
                                log.Add(@"Не удалось считать строку с количеством полос. Строка количества полос должна иметь вид:");
                                log.Add(@"nbands      6");
                            }
                            else if (frequency_widthes_MHz.Length != band_quantity)
                            {
                                // The wbands line gave a different number of widths than nbands
                                // declared, possibly because tokens that would not parse were
                                // dropped.
                                input_is_correct = false;
                                there_are_problems = true;
                                log.Add(@"В заголовке файла выявлено противоречие. Указано, что количество частотных полос равно " + band_quantity + @", в то время как ширина указана для " + frequency_widthes_MHz.Length + @" полос.");
                                log.Add(@"Возможно, неправильно считаны данные из-за нарушения формата строк. Строка количества полос должна иметь вид:");
                                log.Add(@"nbands      6");
                                log.Add(@"Строка ширины частотных полос должна иметь вид:");
                                log.Add(@"wbands      0.4150390625 0.4150390625 0.4150390625 0.4150390625 0.4150390625 0.4248046875");
                            }
                            else if (frequencies_MHz.Length != band_quantity)
                            {
                                input_is_correct = false;
                                there_are_problems = true;
                                log.Add(@"В заголовке файла выявлено противоречие. Указано, что количество частотных полос равно " + band_quantity + @", в то время как частота указана для " + frequencies_MHz.Length + @" полос.");
                                log.Add(@"Возможно, неправильно считаны данные из-за нарушения формата строк. Строка количества полос должна иметь вид:");
                                log.Add(@"nbands      6");
                                log.Add(@"Строка частот должна иметь вид:");
                                log.Add(@"fbands      109.20751953125 109.62255859375 110.03759765625 110.45263671875 110.86767578125 111.28759765625");
                            }
                            else
                            {

                                //Здесь все проблемы уже выявлены и не возникнет исключений!!

                                modul_quantity = modul_numbers.Length;
                                // The real length is point count times seconds per point. For
                                // example, 36019 points at 0.0999424 s give about 3599.8 s.
                                real_lenght_sec = point_quantity * sec_in_one_point;
                                TimeSpan difference = declared_end_of_observation.Subtract(begin_of_observation_DateTime);
                                // The declared length comes from the header times. From 4:00:00 to
                                // 5:00:00 on the same day it is 3600 s, so the example above
                                // differs by about -0.2 s and passes the 3-second tolerance.
                                declared_lenght_sec = difference.TotalSeconds;
                                real_lenght_sec_minus_declared = real_lenght_sec - declared_lenght_sec;

                                // A mismatch beyond 3 seconds in either direction is logged and
                                // flagged but not fatal.
                                if (Math.Abs(real_lenght_sec_minus_declared) > 3)
                                {
                                    there_are_problems = true;
                                    there_is_disparity_of_real_and_declared_lenght = true;
                                    log.Add(@"Декларирована запись с " + begin_of_observation_DateTime.ToString() + @" по " + declared_end_of_observation.ToString() + @", что составляет " + declared_lenght_sec + @" c.");
                                    log.Add(@"В то же время в записи " + point_quantity + @" точек по " + sec_in_one_point + @" с., что составляет " + real_lenght_sec + @" c.");
                                    log.Add(@"Разница составляет " + real_lenght_sec_minus_declared + @" с.");
                                }
                                // Registrator 1 is the default. It becomes 2 if "N2" appears
                                // anywhere in the file name, not only in the registrator position.
                                registrator_number = 1;
                                Regex regex = new Regex(@"N2");
                                //в файле в имени была цифра 2
                                if (regex.IsMatch(this.name)) registrator_number = 2;


                            }
                        }



                    }
                }
                }
            }

            internal int[] Modul_numbers_clone()
            {
                // Returns a copy, so callers cannot change the stored module numbers.
                return (int[])modul_numbers.Clone();
            }
            internal double[] Frequencies_MHz_clone()
            {
                // Returns a copy of the band centre frequencies, in MHz.
                return (double[])frequencies_MHz.Clone();
            }
            internal double[] Frequency_widthes_MHz_clone()
            {
                // Returns a copy of the band widths, in MHz.
                return (double[])frequency_widthes_MHz.Clone();
            }
            internal string[] Log_clone()
            {
                // Returns a snapshot. Messages logged later do not appear in an array already
                // handed out.
                return log.ToArray();
            }

            /// <summary>
            /// Reads the samples of one channel, chosen by module, beam and band, for the inclusive
            /// index range start..end. A null start means 0 and a null end means the last point.
            /// Index, module and beam errors set the out flag, describe the problem and return
            /// null. The file is reopened here, by the way field, so a successfully built object is
            /// needed.
            /// </summary>
            internal double[] Signal_clone(int? start_index_in, int? end_index_in, int modul_number, int beam_number, int band_number, out bool input_is_correct, out string mistake_information)
            {
                int start_index = 0;
                if (start_index_in != null) start_index = start_index_in.Value;
                // The point count is recovered from real_lenght_sec, and the cast truncates toward
                // zero. Valid indices run from 0 to index_count - 1.
                int index_count = (int)(real_lenght_sec / sec_in_one_point);
                int end_index = index_count - 1;
                if (end_index_in != null) end_index = end_index_in.Value;
                // This prefix naming the requested range is kept only for index errors. It is
                // cleared further down, so the module and beam messages replace it.
                mistake_information = @"Попытка скопировать сигнал от точки с индексом " + start_index + @" до точки с индексом " + end_index + @". ";
                if (start_index < 0 || end_index < 0)
                {
                    input_is_correct = false;
                    mistake_information = mistake_information + @"Индексы должны быть положительными.";
                    return null;
                }
                if (start_index >= index_count || end_index >= index_count)
                {
                    input_is_correct = false;
                    mistake_information = mistake_information + @"максимальное допустимое значение индекса равно " + (index_count - 1) + @", т.к. длин записи составляет " + real_lenght_sec + @" секунд.";
                    return null;
                }

                input_is_correct = true;
                mistake_information = @"";

                // Module numbers must be 1 to 6 and beam numbers 1 to 8, whatever the modulus
                // header listed.
                if ((modul_number < 1) || (modul_number > 6))
                {
                    input_is_correct = false;
                    mistake_information = @"Попытка присвоить модулю номер " + modul_number + @". Номер модуля должен быть от 1 до " + 6;
                    return null;
                }

                if ((beam_number < 1) || (beam_number > 8))
                {
                    input_is_correct = false;
                    mistake_information = @"Попытка присвоить лучу номер " + beam_number + @". Номер луча должен лежать в диапазоне от 1 до " + 8;
                    return null;
                }

                // The search counters are 1-based, so startsearch - 1 equals start_index, the
                // number of records to skip.
                int startsearch = start_index + 1;
                int finishsearch = end_index + 1;
                FileStream fs = new FileStream(way, FileMode.Open, FileAccess.Read);
                var br = new BinaryReader(fs);

                int Max_in_modul_total_beam_and_draw_quantity = 8;
                int Max_band_quantity_plus = band_quantity + 1;
                // The body is a sequence of records, one per time point. Inside a record, 4-byte
                // values are ordered by module, then by beam (8 per module), then by band, with
                // band_quantity + 1 slots per beam. For example, with 6 bands, module 2, beam 3
                // and band 1 sit at ((1*8*7) + (2*7) + 0) * 4 = 280 bytes after the header.
                long byte_number_for_identify_of_first_point_identify = byte_quantity_in_title + ((modul_number - 1) * Max_in_modul_total_beam_and_draw_quantity * Max_band_quantity_plus + (beam_number - 1) * Max_band_quantity_plus + (band_number - 1)) * 4;
                // Record size in bytes. With 6 modules and 6 bands it is 6 * 8 * 7 * 4 = 1344,
                // which is the stride from one time point to the next for the same channel.
                int byte_quantity_between_modul_for_one_point = modul_quantity * Max_in_modul_total_beam_and_draw_quantity * (Max_band_quantity_plus) * 4;
                // Jumps over start_index whole records to reach the first requested sample.
                long byte_number_for_identify_of_first_element = byte_number_for_identify_of_first_point_identify + ((startsearch - 1) * byte_quantity_between_modul_for_one_point);
                br.BaseStream.Seek(byte_number_for_identify_of_first_element, SeekOrigin.Begin);
                double[] amplitude_mas = new double[end_index - start_index + 1];

                //Считывание по одной точке
                for (int jj = startsearch; jj <= finishsearch; jj++)
                {
                    // ReadSingle reads one 4-byte float, and it is widened to double.
                    amplitude_mas[jj - startsearch] = br.ReadSingle();
                    // Skips the rest of the record, minus the 4 bytes just read, to land on the
                    // same channel in the next record. After the last sample this seek may point
                    // past the end, which a read-only FileStream allows.
                    br.BaseStream.Seek(byte_quantity_between_modul_for_one_point - 4, SeekOrigin.Current);
                }
                br.Close();
                fs.Close();
                return amplitude_mas;
            }

            /// <summary>
            /// Finds rectangular bursts in one channel: stretches where the signal jumps by a
            /// factor of more than 100 over the point before, stays there for about 5 seconds, and
            /// then drops. Around each burst a window of about 65 seconds before and 70 seconds
            /// after is cut from the raw samples and wrapped in a Scintillating_source. Errors from
            /// Signal_clone come back through the out parameters with a null result.
            /// </summary>
            internal List<Scintillating_source> Rectangle_search(int? start_index, int? end_index, int modul_number, int beam_number, int band_number, out bool input_is_correct, out string mistake_information)
            {
                int start_index_in_file = 0;
                int end_index_in_file = (int)(real_lenght_sec / sec_in_one_point) - 1;
                double[] one_beam_points, beam_points_plus_noise;
                double current_min;
                List<Scintillating_source> scintillating_sources;
                int recess_in_indexes;

                Scintillating_source scintillating_source;

                // An out-of-range start falls back to 0. A null start passes both comparisons
                // unchanged, because lifted comparisons with null are false, and Signal_clone then
                // treats it as 0.
                if (start_index < start_index_in_file || start_index > end_index_in_file)
                    start_index = 0;
                // An end of 0 or below, or one past the last point, is replaced by the last point.
                // A null end stays null, and Signal_clone again reads up to the last point.
                if (end_index <= start_index_in_file || end_index > end_index_in_file)
                    end_index = end_index_in_file;

                one_beam_points = Signal_clone(start_index, end_index, modul_number, beam_number, band_number, out input_is_correct, out mistake_information);
                if (input_is_correct == false) return null;
                beam_points_plus_noise = new double[one_beam_points.Length];
                // The minimum is needed to shift the whole series upward so that ratios of
                // neighbouring points can be taken.
                current_min = one_beam_points.Min();

                #region Выделение сигнала и сетки
                // After the shift the smallest point equals 1e-7 and every point is positive. For
                // example, -2, -1.9 and 5 with minimum -2 become 1e-7, 0.1000001 and 7.0000001.
                // Values near the minimum become tiny, so ratios against them are large.
                for (int i = 0; i < beam_points_plus_noise.Length; i++) beam_points_plus_noise[i] = one_beam_points[i] - current_min + .0000001;
                scintillating_sources = new List<Scintillating_source>();
                // Number of points in 6 seconds, the longest plateau allowed. At 0.0999424 s this
                // is round(60.03) = 60, and at 0.0124928 s it is round(480.27) = 480.
                recess_in_indexes = (int)Math.Round(6 / sec_in_one_point);
                for (int i = 1; i < beam_points_plus_noise.Length; i++)
                {

                    #region Признак начала прямоугольного выброса - отношение кванторов не меньше 100
                    // A candidate starts where a point is at least 100 times the one before it.
                    // Scanning starts at index 1 so that i - 1 always exists.
                    if (beam_points_plus_noise[i] / beam_points_plus_noise[i - 1] < 100)
                        continue;
                    //Анализ только точек, являющихся переходом через 100 множитель

                    //получаем указатель на точку начала сильного отличия сигнала от шума
                    double previous_value = beam_points_plus_noise[i - 1];
                    int k = i;
                    List<double> strong_disparity = new List<double>();
                    Boolean there_are_too_much_strong_disparity = false;
                    // Each following point is compared with the fixed point before the jump, not
                    // with its own neighbour. A ratio of exactly 100 passes the test above but
                    // fails this one, which leaves a plateau of zero length that the duration test
                    // rejects.
                    while (beam_points_plus_noise[k] / previous_value > 100)
                    {
                        strong_disparity.Add(beam_points_plus_noise[k]);
                        // A plateau longer than 6 seconds is not a rectangular burst, and the
                        // candidate is dropped.
                        if (strong_disparity.Count > recess_in_indexes)
                        {
                            there_are_too_much_strong_disparity = true;
                            break;
                        }
                        k++;

                        // Stops at the end of the data. The k == Length check after the duration
                        // test then drops this candidate.
                        if (k == beam_points_plus_noise.Length)
                        {
                            break;
                        }
                    }
                    if (there_are_too_much_strong_disparity) continue;

                    int length_of_strong_disparity = strong_disparity.Count;
                    // The plateau must last 5 seconds, plus or minus 1. At 0.0999424 s per point,
                    // 41 points give 4.098 s and pass, while 40 points give 3.998 s and fail. More
                    // than 60 points were already dropped above, so 41 to 60 points are accepted.
                    double duration_of_strong_disparity = length_of_strong_disparity * sec_in_one_point;
                    if (Math.Abs(duration_of_strong_disparity - 5) > 1)
                        continue;
                    // сигнал оказался слишком длинным или слишком коротким

                    //ЕСЛИ ДОШЛИ СЮДА, НАЙДЕНЫ ТОЧКИ ВЕРШИНЫ СИГНАЛА!!!

                    //если анализируемый источник - последний на записи, его запись была бы произведена неполной
                    if (k == beam_points_plus_noise.Length)
                        continue;

                    double[] dampend_2n_impulse_mas;
                    int source_place_in_array;
                    // 5 seconds in points: round(50.03) = 50 at the short resolution.
                    int indexes_in_beam_array_for_5_sec = (int)Math.Round(5 / sec_in_one_point);
                    //Количество индексов, соответствующее 60 с
                    int mass_index_in_source_array_for_disappearance_of_100_modul = +(int)(60 / sec_in_one_point);
                    // The window starts 5 seconds plus 60 seconds of points before the jump. At
                    // the short resolution 60 / 0.0999424 truncates to 600, so the window starts
                    // at i - 650. It ends at i + 2*50 + 600 = i + 700, which makes 1351 points
                    // when nothing is clipped.
                    int index_before_source_appearance = i - indexes_in_beam_array_for_5_sec - mass_index_in_source_array_for_disappearance_of_100_modul;

                    //Индекс конца вырезаемого участка
                    int index_after_source = i + 2 * indexes_in_beam_array_for_5_sec + mass_index_in_source_array_for_disappearance_of_100_modul;
                    //Индекс источника от начала вырезаемого участка
                    int index_of_source = mass_index_in_source_array_for_disappearance_of_100_modul + 3 * indexes_in_beam_array_for_5_sec / 2;

                    // If the window would start before the data, it is clipped to 0. The source
                    // offset is moved back by the same amount, so it still points at the same
                    // sample. Without clipping the offset is 600 + 150/2 = 675, which is i + 25,
                    // the middle of a 5-second plateau.
                    if (index_before_source_appearance < 0)
                    {
                        index_of_source = index_of_source + index_before_source_appearance;
                        index_before_source_appearance = 0;
                    }

                    // A window reaching past the last point is shortened to end there.
                    if (index_after_source >= beam_points_plus_noise.Length)
                        index_after_source = beam_points_plus_noise.Length - 1;
                    int t = index_after_source - index_before_source_appearance + 1;
                    dampend_2n_impulse_mas = new double[t];
                    // The window is copied from the raw samples, not the shifted series, so the
                    // source receives the original amplitudes.
                    Array.Copy(one_beam_points, index_before_source_appearance, dampend_2n_impulse_mas, 0, dampend_2n_impulse_mas.Length);
                    //НАЙДЕНЫ НАЧАЛО И КОНЕЦ СИГНАЛА И ЗАНЕСЕНЫ В МАССИВ dampend_2n_impulse_mas!!

                    int zero;
                    // start_index turns positions relative to the requested range into positions
                    // in the file. A null start means the range began at 0.
                    if (start_index != null) zero = (int)start_index;
                    else zero = 0;
                    // Absolute point index of the source in the file: range start, plus window
                    // start, plus the offset of the source inside the window.
                    source_place_in_array = zero + index_before_source_appearance + index_of_source;
                    // The time of the source is the header start time plus its index times the
                    // seconds per point.
                    DateTime source_time = begin_of_observation_DateTime.AddSeconds(source_place_in_array * sec_in_one_point);



                    // The new source gets the file name, the cut window, the source position
                    // inside the window, the absolute index and the time.
                    scintillating_source = new Scintillating_source(this.name, dampend_2n_impulse_mas, index_of_source, source_place_in_array, source_time);
                    //Источник добавляется, только если с его набором полос не возникло проблем
                    if (scintillating_source.There_are_problems_in_general_band_set == false)
                    {
                        // Only sources that report no band-set problems are kept.
                        scintillating_sources.Add(scintillating_source);
                        // After a kept source, the scan continues past its window, because the
                        // loop increment moves one beyond it, so the same burst is not found
                        // twice. A rejected candidate does not skip, and the scan goes on from the
                        // next point.
                        i = index_after_source;
                    }

                    #endregion
                }
                #endregion


                // The list is empty, not null, when no burst qualifies.
                return scintillating_sources;

            }
        }
    }
}
