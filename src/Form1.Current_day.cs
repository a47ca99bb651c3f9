using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;
using System.Globalization;


namespace bsaips
{
    /// <summary>
    /// Summary description for Form1.
    /// </summary>
    /// 
    public partial class Form1 : System.Windows.Forms.Form
    {

        internal partial class Current_day
        {
            // в этом классе - данные полного суточного массива (регистрация всего неба)

            private bool day_is_successfully_read = true;  // удалось ли прочесть суточные данные
            /// <summary>
            /// Messages pile up in order and leave the object only as a copy through Log_clone. An
            /// atypical start time adds lines here without clearing day_is_successfully_read, so a
            /// non-empty log does not by itself mean the day failed to load.
            /// </summary>
            private System.Collections.Generic.List<string> log = new List<string>(); //  журнал ошибок
            /// <summary>
            /// Number of data rows that parsed completely. Rows are stored from index 1, so this is
            /// also the highest filled index in every beam array, and every accessor bounds point
            /// numbers by it rather than by the array capacity.
            /// </summary>
            private int real_point_quantity_in_file = 0; // Реально считанное полное число строк числовых данных из файла

            internal double[] real_beam_declinations = new double[17];
            
            // Текстовый файл, который читается, содержит данные за сутки, непрерывно записанные регистратором Pentek. 
            // В головных строках файла записаны паспорт и параметры записи. Данные наблюдений начинаются после заголовка,
            // включающего слово "survey" 
            //     файл имеет вид: 
            // число строк, формат которых определяется Преамбулой_1-й заголовок
            // 1 2 3 (номер столбца)
            // Название эксперимента 
            // Номера сеансов - пригодных для анализа
            // 08 06 13 (ДД ММ ГГ)
            // Длительность и пригодность определяется файлом с каталогом эксперимента
            // начало наблюдения survey - 13 40 11 (ЧЧ ММ СС)
            // 2-й заголовок (в файлах, возможно, до 2011 года отсутствовал)с параметрами записи
            // Название параметра Значения параметров вдоль по строке.

            // 7-е число в строке - это номер регистратора 
            /// <summary>
            /// Constructor
            /// </summary>
            /// <param name="file_name_in"> имя файла с путем </param>
            internal Current_day(string file_name_in)
            {
                // Stored before any check so every log message below can name the file.
                file_name = file_name_in;
                // One array per beam, with the count taken from BSA_parameters, while the data
                // loop below fills exactly beams 0 through 15.
                initial_signal = new double[BSA_parameters.beam_quantity][];
                for (int beam_count = 0; beam_count < BSA_parameters.beam_quantity; beam_count++)
                {
                    // 864001 slots: index 0 stays unused and rows occupy 1..864000. A row beyond
                    // the 864000th makes the write throw, and the empty catch in the data loop
                    // skips it.
                    initial_signal[beam_count] = new double[864001];
                }
                string str = "";

                // читаем файл
                StreamReader reader = null;
                // An empty path is rejected before opening; the arrays are already allocated, so
                // the object keeps zero points.
                if (file_name == "")
                {
                    day_is_successfully_read = false;
                    log.Add("Чтобы прочесть файл наблюдений, нужно задать имя пути. Пустое имя пути не допускается");
                    return;
                }
                // Each known open failure clears the success flag, logs its own message and leaves
                // the constructor; the final bare catch covers any other exception thrown while
                // opening.
                try
                {
                    // StreamReader with only a path detects the encoding from a byte order mark
                    // and otherwise reads UTF-8.
                    reader = new StreamReader(file_name);
                }
                catch (FileNotFoundException) { day_is_successfully_read = false; log.Add("Файл " + file_name + "не найден"); return; }
                catch (DirectoryNotFoundException) { day_is_successfully_read = false; log.Add("Не найден один из каталогов в пути " + file_name); return; }
                catch (ArgumentException) { day_is_successfully_read = false; log.Add("При попытке открыть файл " + file_name + " произошла ошибка. Возможно, путь содержит недопустимые знаки."); return; }
                catch (NotSupportedException) { day_is_successfully_read = false; log.Add("Формат пути вида "+  file_name + " не поддерживается."); return; }
                catch { day_is_successfully_read = false; log.Add("При попытке открыть файл " + file_name + " произошла неизвестная программе ошибка. Проверьте правильность пути и имени файла "); return; }

                // Zero-based index of the line just read during the header scan.
                int count = 0;
                // Sentinel far below zero, so the offset tests count == identifier_of_line_number
                // + 5 and + 6 cannot fire before a source line has been found.
                int identifier_of_line_number = -100000;
                string source_name = "survey"; 
                // The source name is used as a regular expression and matches anywhere inside a
                // line, not only a whole line.
                Regex identifier_of_source_name = new Regex(source_name);

                // Header scan. Every line is tested for the source pattern, and a later match
                // moves the anchor, so the date and time are read relative to the last matching
                // line seen so far. If no line ever matches, this loop consumes the whole file and
                // the data loop gets nothing to read.
                while ((str = reader.ReadLine()) != null)
                {
                    // Чтение паспорта идет формально независимо от текста функции в расчете на то, что в всех файлах (в рамках
                    // строки - всех, включающих строки survey и begin) паспорт и параметры записи на 6-ой и 15-ой строках.

                    Regex identifier_of_date_form = new Regex(@"\d\d \d\d \d\d"); // digits separated by whitespaces and with offset 6.


                    // Anchor: with the source line at index c, the date is read at c+5 and the
                    // start time at c+6, that is the 6th and 7th lines when the source line counts
                    // as the 1st.
                    if (identifier_of_source_name.IsMatch(str)) identifier_of_line_number = count;
                    if (count == identifier_of_line_number + 6 - 1)
                    {
                        // Match returns the first 'dd dd dd' group anywhere in the line, so
                        // surrounding text is ignored.
                        Match m = identifier_of_date_form.Match(str);
                        if (m.Success)
                        {
                            string m_as_string = m.ToString();
                            // The matched group has exactly two single spaces, so Split yields
                            // three two-digit parts.
                            string[] parsing_of_m_as_string = m_as_string.Split(new char[] { ' ' });
                            try
                            {
                                day = Int32.Parse(parsing_of_m_as_string[0]);
                                month = Int32.Parse(parsing_of_m_as_string[1]);
                                // The two-digit year is offset into this century: '08 06 13' gives
                                // day 8, month 6, year 2013.
                                year = Int32.Parse(parsing_of_m_as_string[2]) + 2000;
                            }
                            catch
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось считать дату наблюдений из паспорта файла " + file_name + ". Вероятно, дата не находится на своем месте - в " + (identifier_of_line_number + 6 - 1) + "-ой строке от начала файла");
                                log.Add("Эта строка в данном файле имеет вид: "); log.Add(str);
                                return;
                            }
                            // Only ranges are checked, not the calendar, so '31 02' is accepted. A
                            // year before 2006 is treated as a misplaced or wrong date and stops
                            // reading.
                            if ((day > 31) || (day < 1) || (month < 1) || month > 12 || year < 2006)
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось корректно считать дату наблюдений из паспорта файла " + file_name + ". Возможно, дата не находится на своем месте - в " + (identifier_of_line_number + 6 - 1) + "-ой строке от начала файла");
                                log.Add("Считано: день: " + day + ", месяц: " + month + ", год: " + year);
                                return;
                            }
                        }
                        else
                        {
                            // No date group on the expected line means the header layout differs,
                            // and reading stops with failure.
                            day_is_successfully_read = false;
                            log.Add("Не удалось считать дату наблюдений из паспорта файла " + file_name + ". Вероятно, дата не находится на своем месте - в " + (identifier_of_line_number + 6 - 1) + "-ой строке от начала файла");
                            log.Add("Эта строка в данном файле имеет вид: "); log.Add(str);
                            return;
                        }
                    }

                    // The line after the date holds the sidereal start time in the same three-pair
                    // shape, read as hours, minutes and seconds.
                    if (count == identifier_of_line_number + 7 - 1)
                    {
                        uint hours = 0;
                        uint minutes = 0;
                        uint secs = 0;

                        // The date pattern is reused because the time has the same 'dd dd dd'
                        // shape.
                        Match m = identifier_of_date_form.Match(str);
 
                        if (m.Success)
                        {
                            string m_as_string = m.ToString();
                            string[] parsing_of_m_as_string = m_as_string.Split(new char[] { ' ' });
                            try
                            {
                                hours = UInt32.Parse(parsing_of_m_as_string[0]);
                                minutes = UInt32.Parse(parsing_of_m_as_string[1]);
                                secs = UInt32.Parse(parsing_of_m_as_string[2]);
                            }
                            catch
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось считать момент начала наблюдений по звездному времени из паспорта файла " + file_name + ". Вероятно, он не находится на своем месте - в " + (identifier_of_line_number + 15 - 1) + "-ой строке от начала файла");
                                log.Add("Эта строка в данном файле имеет вид: "); log.Add(str);
                                return;
                            }
                            // Out-of-range clock fields are fatal, unlike the atypical-value check
                            // below, which only warns.
                            if ((hours > 23) || (minutes > 59) || secs > 59)
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось корректно считать момент начала наблюдений по звездному времени из паспорта файла " + file_name + ". Возможно, он не находится на своем месте - в " + (identifier_of_line_number + 7 - 1) + "-ой строке от начала файла");
                                log.Add("Считано: число часов: " + hours + ", минут: " + minutes + ", секунд: " + secs);
                                return;
                            }

                            // && binds tighter than ||, so this warns when the hour is not 7, 8,
                            // 20 or 21, or when the minute is neither 0 nor 59. For example, 13 40
                            // 11 is logged as atypical but still accepted, and the success flag
                            // stays true.
                            if ((hours != 7) && (hours != 8) && (hours != 20) && (hours != 21) ||
                                minutes != 0 && minutes != 59)
                            {
                                log.Add("Начало наблюдений по звездному времени: " + hours + "h, " + minutes + " m, " + secs + "s");
                                log.Add("Это значение нетипично.");
                            }

                            // Start in seconds of sidereal time: 13 40 11 gives 13*3600 + 40*60 +
                            // 11 = 49211.
                            begin_in_star_time_sec = (int)hours * 3600 + (int)minutes * 60 + (int)secs;
                        }
                        else
                        {
                            day_is_successfully_read = false;
                            log.Add("Не удалось считать момент начала наблюдений по звездному времени из паспорта файла " + file_name + ". Вероятно, он не находится на своем месте - в " + (identifier_of_line_number + 7 - 1) + "-ой строке от начала файла");
                            log.Add("Эта строка в данном файле имеет вид: "); log.Add(str);
                            return;
                        }
                    }

                    // Stops right after reading the line at anchor+13 (the 14th line counting the
                    // source line) because the break comes before count++. The data loop then
                    // starts with the next line, and header lines after the time are never parsed.
                    if (count == identifier_of_line_number + 15 - 2) break;
                    count++;
                }

                // A fresh en-US culture with '.' as the decimal separator makes number parsing
                // independent of the machine's regional settings.
                NumberFormatInfo provider2 = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                provider2.NumberDecimalSeparator = ".";

                // Data loop: each remaining line is one time point.
                while ((str = reader.ReadLine()) != null)
                {
                    try
                    {
                        char[] delimiters = new char[] { ' ', '\t' };
                        // Runs of spaces or tabs separate columns; RemoveEmptyEntries drops
                        // leading blanks, so index 0 is the first token.
                        string[] parsedString = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                        // Column 0 is skipped (the log below calls it the point number). Columns
                        // 1..16 go to beams 0..15 at index real_point_quantity_in_file + 1.
                        for (int i = 1; i <= 16; i++)
                        {
                            initial_signal[i - 1][real_point_quantity_in_file + 1] = Double.Parse(parsedString[i], provider2);
                        }
                        // The counter advances only after all 16 columns parsed. A short,
                        // non-numeric or over-capacity row lands in the empty catch. If column k
                        // fails, beams before k were already written at the next index, but the
                        // counter has not moved, so the next good row overwrites them.
                        real_point_quantity_in_file++;
                    }
                    catch
                    {
                    }
                }
                // Zero parsed rows covers both a file where no source line matched and a data
                // section in another layout.
                if (real_point_quantity_in_file == 0)
                {
                    day_is_successfully_read = false;
                    log.Add("В файле " + file_name + " не найдено ни одной строки, которую можно интетрпретировать как содержащую номер точки и данные в " + BSA_parameters.beam_quantity + " каналах. Вероятно, файл имеет неверный формат.");
                }
                reader.Close();
            }

            /// <summary>
            /// Модифицированный конструктор: теперь пользователь сам задает имя программного источника 
            /// </summary>
            /// <param name="file_name"> Имя файла 
            /// </param>
            /// <param name="source_name"> Имя источника </param>
            internal Current_day(string file_name, string source_name)
            {
                // Same allocation, opening and reading as the one-argument constructor, except
                // that the anchor pattern comes from the caller; every use of file_name in this
                // constructor refers to the parameter.
                initial_signal = new double[BSA_parameters.beam_quantity][];
                for (int beam_count = 0; beam_count < BSA_parameters.beam_quantity; beam_count++)
                {
                    initial_signal[beam_count] = new double[864001];
                }
                string str = "";

                // читаем файл
                StreamReader reader = null;
                if (file_name == "")
                {
                    day_is_successfully_read = false;
                    log.Add("Чтобы прочесть файл наблюдений, нужно задать имя пути. Пустое имя пути не допускается");
                    return;
                }
                try
                {
                    reader = new StreamReader(file_name);
                }
                catch (FileNotFoundException) { day_is_successfully_read = false; log.Add("Файл " + file_name + "не найден"); return; }
                catch (DirectoryNotFoundException) { day_is_successfully_read = false; log.Add("Не найден один из каталогов в пути " + file_name); return; }
                catch (ArgumentException) { day_is_successfully_read = false; log.Add("При попытке открыть файл " + file_name + " произошла ошибка. Возможно, путь содержит недопустимые знаки."); return; }
                catch (NotSupportedException) { day_is_successfully_read = false; log.Add("Формат пути вида " + file_name + " не поддерживается."); return; }
                catch { day_is_successfully_read = false; log.Add("При попытке открыть файл " + file_name + " произошла неизвестная программе ошибка. Проверьте правильность пути и имени файла "); return; }

                // The header scan and checks below mirror the first constructor step for step,
                // including the anchor offsets +5, +6 and +13.
                int count = 0;
                int identifier_of_line_number = -100000;
                // source_name is compiled as a regular expression, so characters such as '.', '+'
                // or '(' act as metacharacters; passing "survey" reproduces the first
                // constructor's search.
                Regex identifier_of_source_name = new Regex(source_name);

                while ((str = reader.ReadLine()) != null)
                {
                    // Чтение паспорта идет формально независимо от текста функции в расчете на то, что в всех файлах (в рамках
                    // строки - всех, включающих строки survey и begin) паспорт и параметры записи на 6-ой и 15-ой строках.

                    Regex identifier_of_date_form = new Regex(@"\d\d \d\d \d\d"); // digits separated by whitespaces and with offset 6.

                    // As before, a later matching line moves the anchor, so a pattern that also
                    // matches data-header text shifts where the date is sought.
                    if (identifier_of_source_name.IsMatch(str)) identifier_of_line_number = count;
                    if (count == identifier_of_line_number + 6 - 1)
                    {
                        Match m = identifier_of_date_form.Match(str);
                        if (m.Success)
                        {
                            string m_as_string = m.ToString();
                            string[] parsing_of_m_as_string = m_as_string.Split(new char[] { ' ' });
                            try
                            {
                                day = Int32.Parse(parsing_of_m_as_string[0]);
                                month = Int32.Parse(parsing_of_m_as_string[1]);
                                year = Int32.Parse(parsing_of_m_as_string[2]) + 2000;
                            }
                            catch
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось считать дату наблюдений из паспорта файла " + file_name + ". Вероятно, дата не находится на своем месте - в " + (identifier_of_line_number + 6 - 1) + "-ой строке от начала файла");
                                log.Add("Эта строка в данном файле имеет вид: "); log.Add(str);
                                return;
                            }
                            if ((day > 31) || (day < 1) || (month < 1) || month > 12 || year < 2006)
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось корректно считать дату наблюдений из паспорта файла " + file_name + ". Возможно, дата не находится на своем месте - в " + (identifier_of_line_number + 6 - 1) + "-ой строке от начала файла");
                                log.Add("Считано: день: " + day + ", месяц: " + month + ", год: " + year);
                                return;
                            }
                        }
                        else
                        {
                            day_is_successfully_read = false;
                            log.Add("Не удалось считать дату наблюдений из паспорта файла " + file_name + ". Вероятно, дата не находится на своем месте - в " + (identifier_of_line_number + 6 - 1) + "-ой строке от начала файла");
                            log.Add("Эта строка в данном файле имеет вид: "); log.Add(str);
                            return;
                        }
                    }

                    if (count == identifier_of_line_number + 7 - 1)
                    {
                        uint hours = 0;
                        uint minutes = 0;
                        uint secs = 0;

                        Match m = identifier_of_date_form.Match(str);

                        if (m.Success)
                        {
                            string m_as_string = m.ToString();
                            string[] parsing_of_m_as_string = m_as_string.Split(new char[] { ' ' });
                            try
                            {
                                hours = UInt32.Parse(parsing_of_m_as_string[0]);
                                minutes = UInt32.Parse(parsing_of_m_as_string[1]);
                                secs = UInt32.Parse(parsing_of_m_as_string[2]);
                            }
                            catch
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось считать момент начала наблюдений по звездному времени из паспорта файла " + file_name + ". Вероятно, он не находится на своем месте - в " + (identifier_of_line_number + 15 - 1) + "-ой строке от начала файла");
                                log.Add("Эта строка в данном файле имеет вид: "); log.Add(str);
                                return;
                            }
                            if ((hours > 23) || (minutes > 59) || secs > 59)
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось корректно считать момент начала наблюдений по звездному времени из паспорта файла " + file_name + ". Возможно, он не находится на своем месте - в " + (identifier_of_line_number + 7 - 1) + "-ой строке от начала файла");
                                log.Add("Считано: число часов: " + hours + ", минут: " + minutes + ", секунд: " + secs);
                                return;
                            }

                            if ((hours != 7) && (hours != 8) && (hours != 20) && (hours != 21) ||
                                minutes != 0 && minutes != 59)
                            {
                                log.Add("Начало наблюдений по звездному времени: " + hours + "h, " + minutes + " m, " + secs + "s");
                                log.Add("Это значение нетипично.");
                            }

                            // Same conversion as in the first constructor, e.g. 07 59 30 gives
                            // 7*3600 + 59*60 + 30 = 28770 s.
                            begin_in_star_time_sec = (int)hours * 3600 + (int)minutes * 60 + (int)secs;
                        }
                        else
                        {
                            day_is_successfully_read = false;
                            log.Add("Не удалось считать момент начала наблюдений по звездному времени из паспорта файла " + file_name + ". Вероятно, он не находится на своем месте - в " + (identifier_of_line_number + 7 - 1) + "-ой строке от начала файла");
                            log.Add("Эта строка в данном файле имеет вид: "); log.Add(str);
                            return;
                        }
                    }

                    // Same stopping point as the first constructor, so the data loop starts on the
                    // 15th line counting the matched line as the 1st.
                    if (count == identifier_of_line_number + 15 - 2) break;
                    count++;
                }

                NumberFormatInfo provider2 = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                provider2.NumberDecimalSeparator = ".";

                while ((str = reader.ReadLine()) != null)
                {
                    try
                    {
                        char[] delimiters = new char[] { ' ', '\t' };
                        string[] parsedString = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);

                        for (int i = 1; i <= 16; i++)
                        {
                            // Same storage layout: column 0 skipped, beams 0..15 filled from index
                            // 1.
                            initial_signal[i - 1][real_point_quantity_in_file + 1] = Double.Parse(parsedString[i], provider2);
                        }
                        real_point_quantity_in_file++;
                    }
                    catch
                    {
                    }
                }
                if (real_point_quantity_in_file == 0)
                {
                    day_is_successfully_read = false;
                    log.Add("В файле " + file_name + " не найдено ни одной строки, которую можно интетрпретировать как содержащую номер точки и данные в " + BSA_parameters.beam_quantity + " каналах. Вероятно, файл имеет неверный формат.");
                    // The extra hint covers a pattern that never matched, which leaves the data
                    // loop with nothing to read.
                    log.Add("Возможно, имя источника " + source_name + "содержит метасимволы, и потому не распознается при поиске посредством регулярных выражений");
                }
                reader.Close();
            }


            /// <summary>
            /// Третий конструктор: как первый, но к нему добавлено задание координат Солнца.
            /// </summary>
            internal Current_day(string file_name,
                               double a_Sun_for_current_day_sec,
                               double d_Sun_for_current_day_sec)
                : this(file_name)
            {
                // The chained constructor has already run, so these checks apply whether or not
                // the file was read. Values up to 0.01 s outside 0..86400 pass as rounding error.
                // A rejected value only adds log lines and leaves a_Sun_sec as it was, without
                // clearing the success flag.
                if (a_Sun_for_current_day_sec < -0.01) // малое отрицательное число - погрешность
                {
                    log.Add("Попытка присвоить прямому восхождению Солнца отрицательное значение в "
                            + a_Sun_for_current_day_sec + "s.");
                    log.Add("Значение не присвоено");
                }
                else if (a_Sun_for_current_day_sec > 86400.01) // малое число больше числа секунд в сутках- погрешность
                {
                    log.Add("Попытка присвоить прямому восхождению Солнца отрицательное значение в "
                            + a_Sun_for_current_day_sec + "s., что превышает количество секунд в 24 h. ");
                    log.Add("Значение не присвоено");
                }
                else a_Sun_sec = a_Sun_for_current_day_sec;

                // ±90000 arcseconds is ±25 degrees; a rejected declination likewise leaves
                // d_Sun_sec unchanged and only adds log lines.
                if (d_Sun_for_current_day_sec < -90000)
                {
                    log.Add("Попытка присвоить склонению Солнца значение в "
                            + d_Sun_for_current_day_sec + " угловых секунд. Солнце на наших широтах не опускается ниже -23 с половиной градусов");
                    log.Add("Значение не присвоено");
                }
                else if (d_Sun_for_current_day_sec > 90000)
                {
                    log.Add("Попытка присвоить склонению Солнца значение в "
                            + d_Sun_for_current_day_sec + " угловых секунд. Солнце на наших широтах не поднимается выше 23 с половиной градусов");
                    log.Add("Значение не присвоено");
                }
                else d_Sun_sec = d_Sun_for_current_day_sec;
            }

            /// <summary>
            /// Четвертый конструктор: создает объект current_day, не связанный с чтением файла - задается только дата.
            /// </summary>
            internal Current_day(int d, int m, int y)
            {
                // No file is read and no signal arrays are allocated. real_point_quantity_in_file
                // stays 0, so Point_of_signal rejects every point number, and
                // day_is_successfully_read keeps its initializer true.
                day = d;
                month = m;
                year = y;
            }

            /// <summary>
            /// Эта функция  вычисляет прямое восхождение и склонение Солнца по имени файла и таблице Sun.txt 
            /// </summary>
            /// <param name="fileName"> Имя файла со временем наблюдений </param>
            /// <param name="alfaSun_sek"> Выходной параметр - прямое восхождение, в секундах
            /// </param>
            /// <param name="deltaSun_sek"> Выходной параметр - Склонение Солнца в угловых секундах</param>
            internal static void Coordinates_Sun(string fileName,
                                      out double alfaSun_sek, out double deltaSun_sek)
            {
                // Both outputs default to 0 and stay 0 if no table row matches.
                alfaSun_sek = 0;
                deltaSun_sek = 0;
                // Sun.txt is opened relative to the current working directory; this method catches
                // nothing, so a missing file throws out of it.
                StreamReader Readdat = new StreamReader("Sun.txt");

                string str;
                string aS_str;
                string aMin1_str;
                string aMin2_str;
                string dS_str;
                string dMin_str;
                string dSec_str;
                int nDay = 0;

                // Six header lines precede the first day row of the table.
                for (int i = 0; i < 6; i++)
                {
                    str = Readdat.ReadLine(); // считываю шапку файла
                }

                str = Readdat.ReadLine(); // Читаю первую строку таблицы координат Солнца по дням
                int nVar = 0; // счетчик строк таблицы регистрации  
                while (str != null) // пока не дошел до конца файла
                {
                    // The key comes from fixed character positions of a name shaped like
                    // File_name_from_date output. For 'surve080.613' (8 June 2013), characters 7
                    // and 9 give '06' and characters 5..6 give '08', so the key is '06 08', month
                    // then day. Every row must have at least five characters, and a matching one
                    // at least 29, or Substring throws.
                    if (str.Substring(0, 5) == (fileName.Substring(7, 1) + fileName.Substring(9, 1) + " " + fileName.Substring(5, 2)))
                    {
                        // Right ascension sits in columns 7-8, 10-11 and 13-14 as hours, minutes
                        // and seconds: 05 02 30 gives 5*3600 + 2*60 + 30 = 18150 s.
                        aS_str = str.Substring(7, 2);  // прямое восхождение: часы
                        aMin1_str = str.Substring(10, 2); // минуты
                        aMin2_str = str.Substring(13, 2); // секунды
                        alfaSun_sek = float.Parse(aS_str) * 3600 + float.Parse(aMin1_str) * 60 + float.Parse(aMin2_str);

                        // Declination degrees take three columns, sign included, at 20-22; minutes
                        // and seconds follow at 24-25 and 27-28.
                        dS_str = str.Substring(20, 3); // склонение: градусы
                        dMin_str = str.Substring(24, 2); // минуты
                        dSec_str = str.Substring(27, 2); // секунды
                        // For a negative degree field, minutes and seconds are subtracted so the
                        // sign covers the whole angle: -12 30 15 gives -43200 - 1800 - 15 = -45015
                        // arcsec. Testing the character rather than the parsed value keeps '-00 30
                        // 00' at -1800 instead of +1800.
                        if (dS_str.Substring(0, 1) == "-")
                        {
                            deltaSun_sek = float.Parse(dS_str) * 3600 - float.Parse(dMin_str) * 60 - float.Parse(dSec_str);
                        }
                        else
                        {
                            deltaSun_sek = float.Parse(dS_str) * 3600 + float.Parse(dMin_str) * 60 + float.Parse(dSec_str);
                        }

                        nDay = nVar; // сохраняю номер дня, соответствующий данным файла 
                    }
                    // The scan always runs to the end of the table, so if several rows match, the
                    // last one wins.
                    str = Readdat.ReadLine(); // считываю следующую строку 
                    nVar++; // увеличение номера строки прочитанного файла
                }
                Readdat.Close();
            }

            /// <summary>
            /// Прямое восхождение и склонение Солнца для даты данного объекта. 
            /// </summary>
            /// <param name="alfaSun_sek"></param>
            /// <param name="deltaSun_sek"></param>
            internal void Coordinates_Sun(out double alfaSun_sek,
                                      out double deltaSun_sek)
            {
                // Same table walk as the static overload; only the way the key is formed differs.
                alfaSun_sek = 0;
                deltaSun_sek = 0;
                System.IO.StreamReader Readdat = new System.IO.StreamReader("Sun.txt");

                string str;
                string aS_str;
                string aMin1_str;
                string aMin2_str;
                string dS_str;
                string dMin_str;
                string dSec_str;
                int nDay = 0;

                // Пропуск заголовочных строк таблицы  календаря солнечных прямых восхождений и склонений
                for (int i = 0; i < 6; i++)
                {
                    str = Readdat.ReadLine(); // считываю шапку файла
                }

                str = Readdat.ReadLine(); // Читаю первую строку таблицы координат Солнца по дням
                int nVar = 0; // счетчик строк таблицы регистрации  

                while (str != null) // пока не дошел до конца файла
                {
                    // Key 'MM DD', zero-padded: month 6 and day 8 give '06 08'. The year is not
                    // part of the key, so the table holds one row per calendar day.
                    if (str.Substring(0, 5) == ((month < 10) ? "0" : "") + (month).ToString() + ((day < 10) ? " 0" : " ") + (day).ToString())
                    // Совпала дата
                    {
                        // Анализ строки, содержащей прямое восхождение
                        aS_str = str.Substring(7, 2);  // прямое восхождение: часы
                        aMin1_str = str.Substring(10, 2); // минуты
                        aMin2_str = str.Substring(13, 2); // секунды
                        alfaSun_sek = float.Parse(aS_str) * 3600 + float.Parse(aMin1_str) * 60 + float.Parse(aMin2_str);

                        // Анализ строки, содержащей склонение того же дня
                        dS_str = str.Substring(20, 3); // склонение: градусы
                        dMin_str = str.Substring(24, 2); // минуты
                        dSec_str = str.Substring(27, 2); // секунды
                        if (dS_str.Substring(0, 1) == "-")
                        {
                            // Same sign rule as the static overload: the minus on the degrees
                            // applies to minutes and seconds too.
                            deltaSun_sek = float.Parse(dS_str) * 3600 - float.Parse(dMin_str) * 60 - float.Parse(dSec_str);
                        }
                        else
                        {
                            deltaSun_sek = float.Parse(dS_str) * 3600 + float.Parse(dMin_str) * 60 + float.Parse(dSec_str);
                        }

                        nDay = nVar; // сохраняю номер дня, соответствующий данным файла 
                    }
                    str = Readdat.ReadLine(); // считываю следующую строку 
                    nVar++; // увеличение номера строки прочитанного файла
                }
                Readdat.Close();
            }

            /// <summary>
            /// Unlike the third constructor, this stores both values with no range check, and
            /// complete is always true.
            /// </summary>
            internal void Solar_coordinates_input(double a_Sun_sec_input, double d_Sun_sec_input,
                                                   out bool complete, out string mistake_information)
            {
                complete = true;
                mistake_information = "";
                a_Sun_sec = a_Sun_sec_input;
                d_Sun_sec = d_Sun_sec_input;
            }

            // Свойство
            internal bool Day_is_successfully_read { get { return day_is_successfully_read; } }

            // Свойство: копия журнала ошибок; изменение копии не меняет сам журнал
            internal string[] Log_clone {  get { return log.ToArray(); } }

            // Метод вывода поточечного значения - по номеру в файле и номеру канала (ячейка неба)
            internal double Point_of_signal(int point_number, int beam_number, // Реально - номер ячейки неба от 1 до 16
                                      out bool input_is_correct, // успешно ли произошел вывод
                                      out string mistake_information)  // Информация об ошибке
            // Номера начинаются с 1.
            {
                // Both numbers are 1-based. Row k is stored at index k, so after the checks
                // point_number is used directly as the array index and beam_number is shifted down
                // by one.
                input_is_correct = true;
                mistake_information = "";
                if (point_number <= 0) // точки должен быть положительным
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к строке массива данных под номером " + point_number + ". Данные начинаются с 1-й строки";
                    return 0;
                }
                else if (point_number > real_point_quantity_in_file) // нельзя заказывать точки, не существующие в файле
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к строке массива данных номер " + point_number + ". Такой строки не существует. Максимальный номер строки в массиве данных - " + real_point_quantity_in_file;
                    return 0;
                }
                else if (beam_number < 1 || beam_number > BSA_parameters.beam_quantity) // нулевого луча нет
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к лучу номер " + beam_number + ". Нумерация лучей - с 1 по " + (BSA_parameters.beam_quantity);
                    return 0;
                }
                else return initial_signal[beam_number - 1][point_number];
            }

            /// <summary>
            /// Вывод копии сигнала всех точек, которые имеет файл. 
            /// </summary>
            /// <param name="beam_number"> номер ячейки неба 
            /// </param>
            /// <returns>Копия сигнала луча</returns>
            internal double[] Beam_clone( int beam_number,
                                      out bool input_is_correct, 
                                      out string mistake_information)
            {
                // On success this copies indices 1..N of the beam into a new zero-based array, so
                // copy[k] is point k+1 and the length equals Real_point_quantity_in_file. When a
                // file yielded no rows, the result is an empty array.
                input_is_correct = true;
                mistake_information = "";
                if (beam_number < 1 || beam_number > BSA_parameters.beam_quantity) // нулевого луча нет
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к лучу номер " + beam_number + ". Лучи нумеруются от 1 до " + BSA_parameters.beam_quantity;
                    return null;
                }
                else
                {
                    double[] copy = new double[real_point_quantity_in_file];
                    Array.Copy(initial_signal[beam_number - 1], 1, copy, 0, real_point_quantity_in_file);
                    return copy; 
                }
            }

            // Свойство: можно посмотреть число точек в файле
            internal int Real_point_quantity_in_file { get { return real_point_quantity_in_file; } }

            /// <summary>
            /// Вырезка фрагмента луча вокруг заданной центральной точки
            /// </summary>
            /// <param name="beam_number"> номер ячейки неба </param>
            /// <param name="center"> Номер точки, в которой ожидается центр рассматриваемого выреза</param>
            /// <param name="lenght_in_point"> Количество точек, которые надо вырезать </param>
            /// <param name="copy"> Выходной параметр - копия фрагмента канала beam_number. </param>
            /// <param name="input_is_correct"> Выходной параметр - false, если с входными параметрами что-то не так</param>
            /// <param name="source_is_on_the_edge">  Выходной параметр - true, если окрестность источника не влезла целиком
            ///  в запись. Проблемы возникают, когда  
            ///  либо (1) начало фрагмента не больше 0,
            /// или (2) конец фрагмента больше Real_point_quantity_in_file.  
            /// В первом случае фрагмент начинается с 1-й точки,
            /// во втором - заканчивается последней точкой записи.
            /// </param>
            /// <param name="mistake_information">  Выходной параметр - чем именно не отработал запрос </param>
            /// <param name="start_index">  Первая точка исходного массива, скопированная в выходной  массив </param>
            internal void Copy_fragment_of_beam_by_center_and_lenght_of_fragment(int beam_number, int center, int lenght_in_point,
                                      out double[] copy,
                                      out bool input_is_correct, out bool source_is_on_the_edge, out string mistake_information,
                                      out int start_index)
            {
                // Every output gets its default first, so on any rejected input copy stays null
                // and start_index stays 0.
                input_is_correct = true;
                source_is_on_the_edge = false;
                mistake_information = "";
                copy = null;
                start_index = 0;

                if (beam_number < 1 || beam_number > BSA_parameters.beam_quantity) // нулевого луча нет
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к лучу номер " + beam_number + ". Лучи нумеруются от 1 до " + BSA_parameters.beam_quantity;
                }
                else if (center <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник с номером центральной точки " + center + ". Номер точки должен быть положительным";
                }
                else if (center >= real_point_quantity_in_file)
                {
                    // A center equal to the last read point is rejected as well, because the test
                    // is >=.
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник с номером центральной точки " + center + " при общей длине записи на " + day.ToString("d2") + " " +  month.ToString("d2") + " " + year + " в " + real_point_quantity_in_file + " точек. Вероятно, день прописан не полностью, либо источнику задано нереальное прямое восхождение";
                }
                else if (lenght_in_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник длиной " + lenght_in_point + " точек. Число точек должен быть положительным";
                }
                else
                {
                    int count2;
                    int ost;
                    // Only the remainder is used, as a parity test.
                    count2 = Math.DivRem(lenght_in_point, 2, out ost);
                    if (ost == 0) // длина фрагмента в точках - четная. 
                        // Длину фрагмента выбираем всегда нечетной
                        lenght_in_point++;


                    // The odd length keeps the window symmetric: center 100 and length 10 become
                    // length 11 with start 95, covering points 95..105.
                    start_index = center - (lenght_in_point - 1) / 2;
                    if (start_index <= 0)
                    {
                        // Фрагмент выходит за начало записи
                        source_is_on_the_edge = true;

                        // Clamped to the first stored point, and the length becomes everything
                        // from 1 to center + half. E.g. center 3 and length 11: start -2 becomes
                        // 1, length 3 + 5 = 8, points 1..8.
                        start_index = 1;
                        lenght_in_point = center + (lenght_in_point - 1) / 2;
                    }
                    else if (center + (lenght_in_point - 1) / 2 > real_point_quantity_in_file)
                    {
                        // Фрагмент выходит за конец записи
                        source_is_on_the_edge = true;
                        // Trimmed to end on the last read point: with 1000 points, center 998 and
                        // length 11, start is 993 and the length is 1000 - 993 + 1 = 8.
                        lenght_in_point = real_point_quantity_in_file - start_index +  1;
                    }

                    // start_index is handed back so the caller can map copy[0] to its point
                    // number.
                    copy = new double[lenght_in_point]; 
                    Array.Copy(initial_signal[beam_number - 1], start_index, 
                                    copy, 0, lenght_in_point);
                }
            }

            // Тот же метод копирует от начала до конца
            internal void Copy_fragment_of_beam_by_begin_and_end_of_fragment(int beam_number, int begin_point, int end_point,
                                      out double[] copy,
                                      out bool input_is_correct, out bool source_is_on_the_edge, out string mistake_information)
            {
                // Both ends are 1-based and inclusive; begin must be positive, below end and below
                // the number of points read.
                input_is_correct = true;
                mistake_information = "";
                source_is_on_the_edge = false;
                copy = null;

                if (beam_number < 1 || beam_number > BSA_parameters.beam_quantity) // нулевого луча нет
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к лучу номер " + beam_number + ". Лучи нумеруются от 1 до " + BSA_parameters.beam_quantity;
                }
                else if (begin_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник начиная с точки номер " + begin_point + ". Номер точки должен быть положительным";
                }
                else if (end_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник начиная с точки номер " + begin_point + " до точки номер " + end_point + ". Номер точки должен быть положительным";
                }
                else if (begin_point >= end_point)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка вырезать источник начиная с точки номер " + begin_point + " до точки номер " + end_point + ". Номер конечной точки должна быть больше номера начальной.";
                }
                else if (begin_point >= real_point_quantity_in_file)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка вырезать источник начиная с точки номер " + begin_point + " при общей длине записи за данный день в " + real_point_quantity_in_file + " точек. Вероятно, день записан не полностью, либо номер начальной точки вычислен неверно.";
                }
                else
                {
                    if (end_point > real_point_quantity_in_file)
                    {
                        // Only the end is clamped; the flag tells the caller that the request ran
                        // past the record.
                        source_is_on_the_edge = true;
                        end_point = real_point_quantity_in_file;
                    }
                    // Inclusive count: begin 10 and end 20 give 11 points, with copy[0] being
                    // point 10.
                    int lenght_in_point = end_point - begin_point + 1;
                    copy = new double[lenght_in_point]; 
                    // The source index equals the point number because rows are stored from index
                    // 1.
                    Array.Copy(initial_signal[beam_number - 1], begin_point, 
                               copy, 0, lenght_in_point);

                }
            }

            // Свойства, соответствующие дате и началу наблюдений
            internal int Day { get { return day; } }
            internal int Month { get { return month; } }
            internal int Year { get { return year; } }
            /// <summary>
            /// Seconds of sidereal time parsed from the header, e.g. 49211 for 13 40 11; 0 if no
            /// file supplied it.
            /// </summary>
            internal int Begin_in_star_time_sec { get { return begin_in_star_time_sec; } }
            /// <summary>
            /// The name asks callers to check the value before use. It is set by the third
            /// constructor only after its range check, and by Solar_coordinates_input with no
            /// check.
            /// </summary>
            internal Nullable<double> A_Sun_sec___Attebtion_being_value_check_is_necessary { get { return a_Sun_sec; } }
            internal Nullable<double> D_Sun_sec___Attebtion_being_value_check_is_necessary { get { return d_Sun_sec; } }

            /// <summary>
            /// Формирует имя файла по дате.   
            /// </summary>
            /// <param name="date"></param>
            /// <returns></returns>
            internal static string File_name_from_date(DateTime date)
            {
                // Month is always two digits, so the indexing below cannot go out of range.
                string month_as_string_2 = date.Month.ToString("d2");
                // The two month digits are split by a dot: June gives '0.6'.
                string month_as_string = month_as_string_2[0] + "." + month_as_string_2[1];
                // For 8 June 2013 this yields 'surve080.613'; characters 5..6, 7 and 9 of that
                // name are what the static Coordinates_Sun reads back as day and month.
                return "surve" + (date.Day).ToString("d2") + month_as_string + (date.Year - 2000).ToString("d2");
            }
        }
    }
}
