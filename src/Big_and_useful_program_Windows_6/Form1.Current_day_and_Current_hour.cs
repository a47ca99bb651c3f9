/*
 * Loads one day of sixteen-beam observations from a text file and hands out values, whole beams
 * and fragments of it, with helpers for Sun coordinates and hourly file names. Current_day's
 * reading constructors allocate the beam arrays, scan a header block anchored on a marker line for
 * the date and start time, then parse every later row into the arrays from index 1 and count good
 * rows in real_point_quantity_in_file. The accessors take beam numbers 1 to 16 and, where they
 * take point numbers, 1-based ones checked against that count. Problems are recorded in a log list
 * and the Day_is_successfully_read flag, or returned through out parameters, rather than thrown.
 * Sun right ascension and declination come from Sun.txt, keyed by month and day, and Current_hour
 * recognises and builds hourly file names in four shapes that differ by registrator tag and
 * extension.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Globalization;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        internal partial class Current_day
        {
            /// <summary>
            /// показ успешности прочтения файла
            /// </summary>
            private bool day_is_successfully_read = true;
            /// <summary>
            /// журнал, в котором фиксируются некритические ошибки в ходе работы
            /// </summary>
            private List<string> log = new List<string>();
            /// <summary>
            /// склонения лучей
            /// </summary>
            internal double[] real_beam_declinations = new double[17];

            /// <summary>
            /// конструктор для записи в текущие переменные прочитанного файла времени 400 неименнованных записей
            /// </summary>
            /// <param name="file_name_in"></param>
            internal Current_day(string file_name_in)
            {
                // All reading happens inside this constructor. Afterwards Day_is_successfully_read
                // and Log_clone tell the caller whether it worked, because open and parse failures
                // are logged instead of thrown.
                file_name = file_name_in;
                // Sixteen arrays of 864001 values are allocated before the path is checked. Index
                // 0 of each is never written, so a stored value's index equals its 1-based point
                // number and at most 864000 rows fit.
                initial_signal = new double[16][];
                for (int i = 0; i < 16; i++)
                {
                    initial_signal[i] = new double[864 * 1000 + 1];
                }
                string s = "";
                StreamReader ss = null;
                // A null path is not caught by this test. It reaches StreamReader, whose
                // ArgumentNullException is an ArgumentException and lands in that catch below.
                if (file_name == "")
                {
                    day_is_successfully_read = false;
                    log.Add("Чтобы прочесть файл наблюдений, нужно задать имя пути. Пустое имя пути не допускается");
                    return;
                }
                // Each catch clears the success flag, logs a message naming the path and returns,
                // leaving the arrays allocated but empty and the point count unchanged.
                try
                {
                    ss = new StreamReader(file_name);
                }
                catch (FileNotFoundException)
                {
                    day_is_successfully_read = false;
                    log.Add("Файл "+file_name + "не найден");
                    return;
                }
                catch (DirectoryNotFoundException)
                {
                    day_is_successfully_read = false;
                    log.Add("Не найден один из каталогов в пути " + file_name);
                    return;
                }
                catch (ArgumentException)
                {
                    day_is_successfully_read = false;
                    log.Add("При попытке открыть файл " + file_name + " произошла ошибка. Возможно, путь содержит недопустимые знаки.");
                    return;
                }
                catch (NotSupportedException)
                {
                    day_is_successfully_read = false;
                    log.Add("Формат пути вида " + file_name + " не поддерживается.");
                    return;
                }
                catch
                {
                    // The bare catch takes every other open failure, for example
                    // UnauthorizedAccessException or IOException.
                    day_is_successfully_read = false;
                    log.Add("При попытке открыть файл " + file_name + " произошла неизвестная программе ошибка. Проверьте правильность пути и имени файла " );
                    return;
                }
    
                // lineQuantity is the 0-based index of the current header line. string_with_date
                // starts far negative so that none of the offset tests below (+5, +6, +13) can
                // equal a real line index until a marker line has been seen.
                int lineQuantity = 0;
                /// <summary>
                ///  номер строки, с которой начинаются данные в паспорте файла (первая строка файла имеет номер 0) 
                /// </summary>
                int string_with_date = -100000;

                // Every line containing "survey" moves the anchor to itself. A marker seen within
                // 13 lines of the previous one therefore restarts the block. If no marker exists,
                // this loop reads to the end of the file and the data loop gets nothing.
                while ((s = ss.ReadLine()) != null) //читаем хитрый паспорт файла
                {
                    // par1 finds the first three two-digit groups separated by single spaces. On
                    // the sample date line "05 07 15 0.0 -49.40 ..." it yields "05 07 15".
                    Regex par1 = new Regex(@"\d\d \d\d \d\d");

                    Regex par2 = new Regex(@"survey");
                    if (par2.IsMatch(s))
                    {
                        string_with_date = lineQuantity;
                    }


                    // Anchor + 5 is the sixth line of the block. Its first par1 match is read as
                    // day, month and two-digit year, so "05 07 15" gives day 5, month 7, year
                    // 2015.
                    if (lineQuantity == string_with_date + 6 - 1) // пример пятой строки с датой:  05 07 15 0.0 -49.40  2.60 76.67  4.74  0.00
                    {
                        Match m_1 = par1.Match(s);
                        if (m_1.Success)
                        {
                            string[] ss1 = m_1.ToString().Split(' ');
                            try
                            {
                                day = Int32.Parse(ss1[0]);
                                month = Int32.Parse(ss1[1]);
                                year = Int32.Parse(ss1[2])+2000;
                            }
                            catch
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось считать дату наблюдений из паспорта файла " + file_name + ". Вероятно, дата не находится на своем месте - в "+ (string_with_date + 6 - 1) + "-ой строке от начала файла");
                                log.Add("Эта строка в данном файле имеет вид: ");
                                log.Add(s);
                                return;
                            }

                            // Day is only checked against 1..31, whatever the month, so 31 04
                            // passes here. The year must be 2006 or later, meaning two-digit years
                            // from 06 up. Day, month and year keep the rejected numbers because
                            // they are assigned before this check.
                            if (day >31 || day < 1 || month < 1 || month > 12 || year < 2006)
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось корректно считать дату наблюдений из паспорта файла "
                                    + file_name + ". Возможно, дата не находится на своем месте - в "
                                    + (string_with_date + 6 - 1) + "-ой строке от начала файла");
                                log.Add("Считано: день: "+day+", месяц: "+month+", год: "+year);
                                return;
                            }
                        }
                        else
                        {
                            day_is_successfully_read = false;
                            log.Add("Не удалось считать дату наблюдений из паспорта файла "
                                    + file_name + ". Вероятно, дата не находится на своем месте - в "
                                    + (string_with_date + 6 - 1) + "-ой строке от начала файла");
                            log.Add("Эта строка в данном файле имеет вид: ");
                            log.Add(s);
                            return;
                        }
                    }

                    // Anchor + 6 holds the start time as hours, minutes and seconds (the log calls
                    // it star time). Values beyond 23/59/59 fail the read. Hours other than 7, 8,
                    // 20 or 21, or minutes other than 0 or 59, only add a warning and are still
                    // used.
                    if (lineQuantity == string_with_date + 7 - 1) //пример седьмой строки с началом наблюдения: 8 2 13 0 1  -5.17 76.6 107 4.76 0
                    {
                        uint hour_begin, minute_begin, sec_begin;
                        hour_begin = 0;
                        minute_begin = 0;
                        sec_begin = 0;
                        Match m_1 = par1.Match(s);
                        if (m_1.Success)
                        {
                            string[] ss1 = m_1.ToString().Split(' ');
                            try
                            {
                                hour_begin = UInt32.Parse(ss1[0]);
                                minute_begin = UInt32.Parse(ss1[1]);
                                sec_begin = UInt32.Parse(ss1[2]);
                            }
                            catch
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось считать момент начала наблюдений по звездному времени из паспорта файла "
                                    + file_name + ". Вероятно, он не находится на своем месте - в "
                                    + (string_with_date + 15 - 1) + "-ой строке от начала файла");
                                log.Add("Эта строка в данном файле имеет вид: ");
                                log.Add(s);
                                return;
                            }

                            if (hour_begin > 23 || minute_begin > 59 || sec_begin > 59)
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось корректно считать момент начала наблюдений по звездному времени из паспорта файла "
                                    + file_name + ". Возможно, он не находится на своем месте - в "
                                    + (string_with_date + 7 - 1) + "-ой строке от начала файла");
                                log.Add("Считано: число часов: " + hour_begin + ", минут: " + minute_begin + ", секунд: " + sec_begin);
                                return;
                            }
                            if ((hour_begin != 8 && hour_begin != 7 && hour_begin != 20 && hour_begin != 21)
                                || (minute_begin != 0 && minute_begin != 59))
                            {
                                log.Add("Начало наблюдений по звездному времени: " + hour_begin + "h, "
                                    + minute_begin + " m, " + sec_begin + "s");
                                log.Add("Это значение нетипично.");
                            }
                            // Seconds since 0h. For example, "08 00 13" gives 8·3600 + 0·60 + 13 =
                            // 28813.
                            begin_in_star_time_sec = (int)hour_begin * 3600 + (int)minute_begin * 60 + (int)sec_begin;
                        }
                        else
                        {
                            day_is_successfully_read = false;
                            log.Add("Не удалось считать момент начала наблюдений по звездному времени из паспорта файла "
                                        + file_name + ". Вероятно, он не находится на своем месте - в "
                                        + (string_with_date + 7 - 1) + "-ой строке от начала файла");
                            log.Add("Эта строка в данном файле имеет вид: ");
                            log.Add(s);
                            return;
                        }
                    }

                    // At anchor + 13 the loop breaks before incrementing, so that line is consumed
                    // as header. The data loop then begins with anchor + 14, the fifteenth line of
                    // the block.
                    if (lineQuantity == string_with_date + 15 - 2) //в нашем хитром паспорте имеется 15 строчек информации, заканчивающейся данными o склонениях лучей
                    {
                        break;
                    }
                    lineQuantity++;
                                    
                }
                

                // An en-US number format with '.' as the decimal separator makes parsing of values
                // like "-49.40" independent of the machine's culture, for instance one that uses a
                // comma.
                NumberFormatInfo format = new CultureInfo("en-US", false).NumberFormat;
                format.NumberDecimalSeparator = ".";

                // Each row is split on spaces and tabs with empty entries dropped. Field 0 is
                // skipped (the log message calls it the point number), and fields 1–16 go to beams
                // 1–16 at index count + 1, so the first good row fills index 1.
                while ((s = ss.ReadLine()) != null)
                {
                    // Any exception on a row skips that row silently: fewer than 17 fields, a
                    // non-number, or a row past index 864000. Beams already written for a skipped
                    // row stay in place but are overwritten by the next good row, because the
                    // count was not advanced.
                    try
                    {
                        char[] separators = { ' ', '\t' };
                        string[] lineParts = s.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        for (int beam = 1; beam <= 16; beam++)
                        {
                            initial_signal[beam - 1][real_point_quantity_in_file + 1] = double.Parse(lineParts[beam], format);
                        }
                        real_point_quantity_in_file++;
                    }
                    catch
                    {
                    }
                }

                // A zero count means no row was parsed. This also covers a file with no marker
                // line, since the header loop then consumed everything.
                if (real_point_quantity_in_file == 0)
                {
                    day_is_successfully_read = false;
                    log.Add("В файле " + file_name + " не найдено ни одной строки, которую можно интетрпретировать"
                        + " как содержащую номер точки и данные в 16 каналах. Вероятно, файл имеет неверный формат.");
                }
                // The reader is closed only on this path; the early returns above leave the method
                // before reaching it.
                ss.Close();
            }


            /// <summary>
            /// второй перегруженный конструктор. собственно прочитывает файл
            /// </summary>
            /// <param name="file_name">
            /// первый параметр состоит из имени пути
            /// </param>
            /// <param name="source_name">
            /// второй из имени источника, например GCutA
            /// проверить - потому что может случиться такая ситуация, когда в файле указана параметром survey 
            /// группа исходных данных с одним именем, а спутся на следующую строку непонятного содержания и метасимволом survey начинается
            /// группа исходных данных ).
            /// </param>
            internal Current_day(string file_name, string source_name)
            {
                // Works the same way as the single-path constructor, except that the header anchor
                // is any line matched by source_name, not by "survey".
                initial_signal = new double[16][];
                for (int i = 0; i < 16; i++)
                {
                    initial_signal[i] = new double[864 * 1000 + 1];
                }
                string s = "";
                StreamReader ss = null;
                if (file_name == "")
                {
                    day_is_successfully_read = false;
                    log.Add("Чтобы прочесть файл наблюдений, нужно задать имя пути. Пустое имя пути не допускается");
                    return;
                }
                try
                {
                    ss = new StreamReader(file_name);
                }
                catch (FileNotFoundException)
                {
                    day_is_successfully_read = false;
                    log.Add("Файл " + file_name + "не найден");
                    return;
                }
                catch (DirectoryNotFoundException)
                {
                    day_is_successfully_read = false;
                    log.Add("Не найден один из каталогов в пути " + file_name);
                    return;
                }
                catch (ArgumentException)
                {
                    day_is_successfully_read = false;
                    log.Add("При попытке открыть файл " + file_name + " произошла ошибка. Возможно, путь содержит недопустимые знаки.");
                    return;
                }
                catch (NotSupportedException)
                {
                    day_is_successfully_read = false;
                    log.Add("Формат пути вида " + file_name + " не поддерживается.");
                    return;
                }
                catch 
                {
                    day_is_successfully_read = false;
                    log.Add("При попытке открыть файл " + file_name + " произошла неизвестная программе ошибка. Проверьте правильность пути и имени файла ");
                    return;
                }
    
                int lineQuantity = 0;
                int string_with_date = -100000;

                while ((s = ss.ReadLine()) != null)
                {
                    Regex par1 = new Regex(@"\d\d \d\d \d\d");


                    // source_name is compiled as a regular expression, not a literal, so
                    // characters such as '.', '+' or '(' change what it matches. A null name makes
                    // the Regex constructor throw ArgumentNullException, which is not caught here.
                    Regex par2 = new Regex(source_name);
                    if (par2.IsMatch(s))
                    {
                        string_with_date = lineQuantity;
                    }


                    if (lineQuantity == string_with_date + 6 - 1) 
                    {
                        Match m_1 = par1.Match(s);
                        if (m_1.Success)
                        {
                            string[] ss1 = m_1.ToString().Split(' ');
                            try
                            {
                                day = Int32.Parse(ss1[0]);
                                month = Int32.Parse(ss1[1]);
                                year = Int32.Parse(ss1[2])+2000;
                            }
                            catch
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось считать дату наблюдений из паспорта файла " + file_name + ". Вероятно, дата не находится на своем месте - в " + (string_with_date + 6 - 1) + "-ой строке от начала файла");
                                log.Add("Эта строка в данном файле имеет вид: ");
                                log.Add(s);
                                return;
                            }

                            if (day >31 || day < 1 || month < 1 || month > 12 || year < 2006)
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось корректно считать дату наблюдений из паспорта файла "
                                    + file_name + ". Возможно, дата не находится на своем месте - в "
                                    + (string_with_date + 6 - 1) + "-ой строке от начала файла");
                                log.Add("Считано: день: "+day+", месяц: "+month+", год: "+year);
                                return;
                            }
                        }
                        else
                        {
                            day_is_successfully_read = false;
                            log.Add("Не удалось считать дату наблюдений из паспорта файла " + file_name + ". Вероятно, дата не находится на своем месте - в " + (string_with_date + 6 - 1) + "-ой строке от начала файла");
                            log.Add("Эта строка в данном файле имеет вид: ");
                            log.Add(s);
                            return;
                        }
                    }

                    if (lineQuantity == string_with_date + 7 - 1) 
                    {
                        uint hour_begin, minute_begin, sec_begin;
                        hour_begin = 0;
                        minute_begin = 0;
                        sec_begin = 0;
                        Match m_1 = par1.Match(s);
                        if (m_1.Success)
                        {
                            string[] ss1 = m_1.ToString().Split(' ');
                            try
                            {
                                hour_begin = UInt32.Parse(ss1[0]);
                                minute_begin = UInt32.Parse(ss1[1]);
                                sec_begin = UInt32.Parse(ss1[2]);
                            }
                            catch
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось считать момент начала наблюдений по звездному времени из паспорта файла "
                                    + file_name + ". Вероятно, он не находится на своем месте - в "
                                    + (string_with_date + 15 - 1) + "-ой строке от начала файла");
                                log.Add("Эта строка в данном файле имеет вид: ");
                                log.Add(s);
                                return;
                            }

                            if (hour_begin > 23 || minute_begin > 59 || sec_begin > 59)
                            {
                                day_is_successfully_read = false;
                                log.Add("Не удалось корректно считать момент начала наблюдений по звездному времени из паспорта файла "
                                    + file_name + ". Возможно, он не находится на своем месте - в "
                                    + (string_with_date + 7 - 1) + "-ой строке от начала файла");
                                log.Add("Считано: число часов: " + hour_begin + ", минут: " + minute_begin + ", секунд: " + sec_begin);
                                return;
                            }
                            if ((hour_begin != 8 && hour_begin != 7 && hour_begin != 20 && hour_begin != 21)
                                || (minute_begin != 0 && minute_begin != 59))
                            {
                                log.Add("Начало наблюдений по звездному времени: " + hour_begin + "h, "
                                    + minute_begin + " m, " + sec_begin + "s");
                                log.Add("Это значение нетипично.");
                            }
                            begin_in_star_time_sec = (int)hour_begin * 3600 + (int)minute_begin * 60 + (int)sec_begin;
                        }
                        else
                        {
                            day_is_successfully_read = false;
                            log.Add("Не удалось считать момент начала наблюдений по звездному времени из паспорта файла "
                                        + file_name + ". Вероятно, он не находится на своем месте - в "
                                        + (string_with_date + 7 - 1) + "-ой строке от начала файла");
                            log.Add("Эта строка в данном файле имеет вид: ");
                            log.Add(s);
                            return;
                        }
                    } 

                    if (lineQuantity == string_with_date + 15 - 2)
                    {
                        break;
                    }
                    lineQuantity++;
                                    
                }
                

                NumberFormatInfo format = new CultureInfo("en-US", false).NumberFormat;
                format.NumberDecimalSeparator = ".";

                while ((s = ss.ReadLine()) != null)
                {
                    try
                    {
                        char[] separators = { ' ', '\t' };
                        string[] lineParts = s.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        for (int beam = 1; beam <= 16; beam++)
                        {
                            initial_signal[beam - 1][real_point_quantity_in_file + 1] = double.Parse(lineParts[beam], format);
                        }
                        real_point_quantity_in_file++;
                    }
                    catch
                    {}
                }

                if (real_point_quantity_in_file == 0)
                {
                    day_is_successfully_read = false;
                    log.Add("В файле " + file_name + " не найдено ни одной строки, которую можно интетрпретировать"
                        + " как содержащую номер точки и данные в 16 каналах. Вероятно, файл имеет неверный формат.");
                    // This extra hint is logged only by this constructor, because a metacharacter
                    // in the name can keep the anchor from ever being set, leaving no data rows.
                    log.Add("Возможно, имя источника " + source_name + "содержит метасимволы, и потому не распознается при поиске посредством регулярных выражений");
                }
                ss.Close();
            }


            /// <summary>
            /// третий конструктор, в котором, помимо имени пути из имени файла и второго параметра - 
            /// координат Солнца из файла
            /// </summary>
            /// <param name="file_name">
            /// первый параметр - имя файла вместе с путем
            /// </param>
            /// <param name="a_Sun_for_current_day_sec">
            /// наибольше распространенный второй параметр - среднесуточное прямое восхождение Солсца на дату по его имени, полученное из файла
            /// </param>
            /// <param name="d_Sun_for_current_day_sec">
            /// второй по распространённости параметр - среднесуточное склонение Солнца на данную дату по его имени, полученное из файла.
            /// Prvlm - отрицательное значение склонения просто вычитается из параметра, принимаемого за 76, 6 у.с. 
            /// Для правильно работы необходимо следить, чтобы отрицательное значение передавалось с минусом=)
            /// </param>
            internal Current_day(string file_name, double a_Sun_for_current_day_sec, double d_Sun_for_current_day_sec) :
                this(file_name)
            {
                // The file is read first through the chained single-path constructor. The Sun
                // values are then checked separately: an out-of-range value is logged and leaves
                // the field as it was, and neither case changes Day_is_successfully_read. Right
                // ascension must lie from −0.01 to 86400.01 s, which allows 0.01 s of slack around
                // 0h and 24h.
                if (a_Sun_for_current_day_sec < -0.01)
                {
                    log.Add("Попытка присвоить прямому восхождению Солнца отрицательное значение в " + a_Sun_for_current_day_sec + "s.");
                    log.Add("Значение не присвоено");
                }
                else if (a_Sun_for_current_day_sec > 24 * 3600 + 0.01)
                {
                    log.Add("Попытка присвоить прямому восхождению Солнца отрицательное значение в " + a_Sun_for_current_day_sec + "s., что превышает количество секунд в 24 h. ");
                    log.Add("Значение не присвоено");
                }
                else
                {
                    a_Sun_sec = a_Sun_for_current_day_sec;
                }

                // The declination limit is ±90000 arcseconds, which is 25°, a little wider than
                // the 23.5° (84600″) named in the messages. A southern value must arrive already
                // negative, as Coordinates_Sun produces it.
                if (d_Sun_for_current_day_sec < -90 * 1000)
                {
                    log.Add("Попытка присвоить склонению Солнца значение в " + d_Sun_for_current_day_sec + " угловых секунд. Солнце на наших широтах не опускается ниже -23 с половиной градусов");
                    log.Add("Значение не присвоено");
                    return;
                }
                else if (d_Sun_for_current_day_sec > 90 * 1000)
                {
                    log.Add("Попытка присвоить склонению Солнца значение в " + d_Sun_for_current_day_sec + " угловых секунд. Солнце на наших широтах не поднимается выше 23 с половиной градусов");
                    log.Add("Значение не присвоено");
                    return;                
                }
                else
                {
                    d_Sun_sec = d_Sun_for_current_day_sec;
                }
            }
            /// <summary>
            /// четвертый из перегруженных конструкторов, задающий текущие день, месяц и год.
            /// </summary>
            internal Current_day(int d, int m, int y)
            {
                // Stores the date without checks, and reads no file or allocates no signal arrays.
                // This is enough for the instance Coordinates_Sun, which uses only month and day.
                day = d;
                month = m;
                year = y;
            }
            
            /// <summary>
            /// статический метод, читает координаты для нового текущего дня, соответственно, файла с именем xxmmdd
            /// </summary>
            /// <param name="fileName"></param>
            /// <param name="alfaSun_sek"></param>
            /// <param name="deltaSun_sek"></param>
            internal static void Coordinates_Sun(string fileName, out double alfaSun_sek, out double deltaSun_sek)
            {
                alfaSun_sek = 0;
                deltaSun_sek = 0;
                StreamReader file = new StreamReader("Sun.txt");
                string someString = "";
                for (int i = 0; i <= 5; i++) //удаление ненужных нам строк
                {
                    someString = file.ReadLine();
                }
                someString = file.ReadLine();
                int numberStr = 0;
                while (someString != null)
                {
                    // The key is built from characters of fileName in the File_name_from_date
                    // shape. For "surve130.215", characters 7 and 9 give "02" and characters 5–6
                    // give "13", so the key is "02 13". Any line shorter than five characters
                    // makes Substring throw. The whole file is scanned without an early exit, so
                    // when several lines match, the last one sets the outputs.
                    if (someString.Substring(0, 5) == fileName.Substring(7,1) + fileName.Substring(9,1) + " " + fileName.Substring(5, 2))
                    {
                        string rH, rM, rS, dSgn, dD, dM, dS;
                        // Right ascension is read from columns 7–8 (hours), 10–11 (minutes) and
                        // 13–14 (seconds) and converted to seconds of time. For example, "21 45
                        // 30" gives 75600 + 2700 + 30 = 78330. Whole numbers this small are exact
                        // in float.
                        rH = someString.Substring(7, 2);
                        rM = someString.Substring(10, 2);
                        rS = someString.Substring(13, 2);
                        alfaSun_sek = (float.Parse(rH) * 3600 + float.Parse(rM) * 60 + float.Parse(rS));
                        // Declination is read as a three-character signed degree field at 20–22,
                        // arcminutes at 24–25 and arcseconds at 27–28, giving arcseconds. The sign
                        // is taken from the text, not from the parsed degrees, so "-00 30 15"
                        // gives −1815 rather than +1815. Likewise "-12 30 15" gives −43200 − 1800
                        // − 15 = −45015.
                        dSgn = someString.Substring(20, 3);
                        dM = someString.Substring(24, 2);
                        dS = someString.Substring(27, 2);
                        if (dSgn.Substring(0, 1) == "-")
                        {
                            deltaSun_sek = (float.Parse(dSgn) * 3600 - float.Parse(dM) * 60 - float.Parse(dS));
                        }
                        else
                        {
                            deltaSun_sek = (float.Parse(dSgn) * 3600 + float.Parse(dM) * 60 + float.Parse(dS));
                        }
                    }
                    someString = file.ReadLine();
                    numberStr++;
                }
                file.Close();
            }
            /// <summary>
            /// метод, читающий солнечные сектуру средние значения для дня - прямое восхождение и склонение.
            /// </summary>
            /// <param name="alfaSun_sek"></param>
            /// <param name="deltaSun_sek"></param>
            internal void Coordinates_Sun(out double alfaSun_sek, out double deltaSun_sek)
            {
                // Same search as the static overload, but the key comes from the month and day
                // fields. Month is padded to two digits and day is preceded by a space and padded,
                // so month 2, day 13 gives "02 13" and day 5 gives "02 05". These fields must
                // already be set by a reading constructor or the date constructor.
                alfaSun_sek = 0;
                deltaSun_sek = 0;
                StreamReader file = new StreamReader("Sun.txt");
                string someString = "";
                for (int i = 0; i <= 5; i++)
                {
                    someString = file.ReadLine();
                }
                someString = file.ReadLine();
                int numberStr = 0;
                while (someString != null)
                {
                    if (someString.Substring(0, 5) == (month < 10 ? "0" : "") + month.ToString() + (day < 10 ? " 0" : " ") +  day.ToString() )
                    {
                        string rH, rM, rS, dSgn, dD, dM, dS;
                        rH = someString.Substring(7, 2);
                        rM = someString.Substring(10, 2);
                        rS = someString.Substring(13, 2);
                        alfaSun_sek = (float.Parse(rH) * 3600 + float.Parse(rM) * 60 + float.Parse(rS));
                        dSgn = someString.Substring(20, 3);
                        dM = someString.Substring(24, 2);
                        dS = someString.Substring(27, 2);
                        if (dSgn.Substring(0, 1) == "-")
                        {
                            deltaSun_sek = (float.Parse(dSgn) * 3600 - float.Parse(dM) * 60 - float.Parse(dS));
                        }
                        else
                        {
                            deltaSun_sek = (float.Parse(dSgn) * 3600 + float.Parse(dM) * 60 + float.Parse(dS));
                        }
                    }
                    someString = file.ReadLine();
                    numberStr++;
                }
                file.Close();
            }

            /// <summary>
            /// метод для ручного ввода координат Солнца для текущего тогда дня
            /// </summary>
            /// <param name="a_Sun_sec_input"></param>
            /// <param name="d_Sun_sec_input"></param>
            /// <param name="mistake_information"></param>
            /// <param name="complete"></param>
            internal void Solar_coordinates_input(double a_Sun_sec_input, double d_Sun_sec_input, out bool complete,out string mistake_information)
            {
                // Unlike the three-argument constructor, this does no range checking. complete is
                // always true and mistake_information is always empty.
                complete = true;
                mistake_information = "";
                a_Sun_sec = a_Sun_sec_input;
                d_Sun_sec = d_Sun_sec_input;
            }
            /// <summary>
            /// поля класса Current_day (свойство)
            /// </summary>
            internal bool Day_is_successfully_read
            {
                // False after a failed open, a rejected header line or a file with no parsed rows.
                // Warnings such as an atypical start time or a refused Sun value do not clear it.
                get
                {
                    return day_is_successfully_read;
                }
            }
            /// <summary>
            /// Returns a new array on each call, so callers cannot change the internal log.
            /// Messages appear in the order they were added.
            /// </summary>
            internal string[] Log_clone
            {
                get
                {
                    return log.ToArray();
                }
            }
            /// <summary>
            /// метод, выдающий в виде дбл значение в соответствующей точке луча соответствующего бита
            /// есть проблема, поскольку она выводит при отрицательном значении 0, не знак ошибки, в котором кавычки
            /// </summary>
            /// <param name="point_number"></param>
            /// <param name="beam_number"></param>
            /// <param name="input_is_correct"></param>
            /// <param name="mistake_information"></param>
            /// <returns></returns>
            internal double Point_of_signal(int point_number, int beam_number, out bool input_is_correct, out string mistake_information)
            {
                // Point numbers 1..count map straight to array indices, since index 0 is unused.
                // Bad input returns 0 with the flag cleared; because 0 is also a valid sample,
                // callers must test the flag. The point is checked before the beam, so when both
                // are wrong only the point message is returned.
                input_is_correct = true;
                mistake_information = "";
                if (point_number <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к строке массива данных под номером " + point_number + ". Данные начинаются с 1-й строки";
                    return 0;
                }
                if (point_number > real_point_quantity_in_file)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к строке массива данных номер " + point_number + ". Такой строки не существует. Максимальный номер строки в массиве данных - " + real_point_quantity_in_file;
                    return 0;
                }
                if (beam_number < 1 || beam_number > 16)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к лучу номер "+beam_number +". Нумерация лучей - с 1 по "+16;
                    return 0;
                }
                return initial_signal[beam_number - 1][point_number];
            }
            /// <summary>
            /// копия массива, содержащего данные по лучу, по его номеру в массиве лучему
            /// </summary>
            /// <param name="beam_number"></param>
            /// <param name="input_is_correct"></param>
            /// <param name="mistake_information"></param>
            /// <returns></returns>
            internal double[] Beam_clone(int beam_number, out bool input_is_correct, out string mistake_information)
            {
                // The copy is shifted down by one: result[0] is point 1. With a count of 3,
                // indices 1–3 of the stored beam go to positions 0–2. A bad beam number returns
                // null.
                input_is_correct = true;
                mistake_information = "";
                if (beam_number < 1 || beam_number > 16)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к лучу номер " + beam_number + ". Лучи нумеруются от 1 до " + 16;
                    return null;
                }
                double[] beam = new double[real_point_quantity_in_file];
                Array.Copy(initial_signal[beam_number - 1], 1, beam, 0, real_point_quantity_in_file);
                return beam;
            }
            /// <summary>
            /// число точек в текущем дне
            /// </summary>
            internal int Real_point_quantity_in_file
            {
                get
                {
                    return real_point_quantity_in_file;
                }
            }
            /// <summary>
            /// метод, позволяющий определить интересующий фрагмент записи.
            /// обе точки меньше must be shown on screen, - параметр в виде логической переменной - потому что этот показатель зависит как от размера ока,
            /// в котором рисовали источник, так и величины интересующего источника, потому что первоначально выбрана точка источника, а программа, определенная в классе Big_segmentation,
            /// организует поиск точек какого-то 99% конечного амплитудного ответа, потом все точки между ними переводятся со шкалы амплитуд линейный шкалу времени.
            /// </summary>
            /// <param name="beam_number"></param>
            /// <param name="center"></param>
            /// <param name="lenght_in_point"></param>
            /// <param name="copy"></param>
            /// <param name="input_is_correct"></param>
            /// <param name="source_is_on_the_edge"></param>
            /// <param name="mistake_information"></param>
            /// <param name="start_index"></param>
            internal void Copy_fragment_of_beam_by_center_and_lenght_of_fragment(int beam_number, int center, int lenght_in_point,
                out double[] copy, out bool input_is_correct, out bool source_is_on_the_edge, out string mistake_information,
                out int start_index)
            {
                // center must lie in 1..count−1 and the length must be positive. start_index
                // returns the 1-based point number of copy[0], and stays 0 when input is rejected.
                input_is_correct = true;
                source_is_on_the_edge = false;
                mistake_information = "";
                copy = null;
                start_index = 0;
                if (beam_number < 1 || beam_number > 16)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к лучу номер " + beam_number + ". Лучи нумеруются от 1 до " + 16;
                    return;
                }
                if (center <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник с номером центральной точки " + center + ". Номер точки должен быть положительным";
                    return;
                }
                if (center >= real_point_quantity_in_file)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник с номером центральной точки " + center + " при общей длине записи на "
                        + day.ToString("d2") + " " + month.ToString("d2") + " " + year + " в "
                        + real_point_quantity_in_file + " точек. Вероятно, день прописан не полностью, либо источнику задано нереальное прямое восхождение";
                    return;
                }
                if (lenght_in_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник длиной " + lenght_in_point + " точек. Число точек должен быть положительным";
                    return;
                }
                int remainder;
                // Only the remainder is used. An even length is raised by one so the center sits
                // in the middle, so 20 becomes 21.
                Math.DivRem(lenght_in_point, 2, out remainder);
                if (remainder == 0)
                {
                    lenght_in_point = lenght_in_point + 1;
                }
                // For center 100 and length 21, the half-width is 10, so start_index is 90 and the
                // fragment covers points 90..110.
                start_index = center - (lenght_in_point - 1) / 2;
                if (start_index <= 0)
                {
                    // A window running past the first point is clamped to start at 1 while keeping
                    // its right end. Center 5 with length 21 gives start_index 1 and length 5 + 10
                    // = 15, covering points 1..15.
                    source_is_on_the_edge = true;
                    start_index = 1;
                    lenght_in_point = center + (lenght_in_point - 1) / 2;
                }
                else if (center + (lenght_in_point - 1) / 2 > real_point_quantity_in_file)
                {
                    // A window running past the last point keeps its start and is cut at the
                    // count. With count 1000, center 995 and length 21, start_index is 985 and the
                    // length becomes 1000 − 985 + 1 = 16.
                    source_is_on_the_edge = true;
                    lenght_in_point = real_point_quantity_in_file - start_index + 1;
                }

                copy = new double[lenght_in_point];
                Array.Copy(initial_signal[beam_number - 1], start_index, copy, 0, lenght_in_point);
            }
            /// <summary>
            /// второй из вырезающих методов, использующихся при сегментации
            /// </summary>
            /// <param name="beam_number"></param>
            /// <param name="begin_point"></param>
            /// <param name="end_point"></param>
            /// <param name="copy"></param>
            /// <param name="input_is_correct"></param>
            /// <param name="source_is_on_the_edge"></param>
            /// <param name="mistake_information"></param>
            internal void Copy_fragment_of_beam_by_begin_and_end_of_fragment(int beam_number, int begin_point, int end_point,
                out double[] copy, out bool input_is_correct, out bool source_is_on_the_edge, out string mistake_information)
            {
                // begin_point must lie in 1..count−1 and end_point must be greater than it. An end
                // beyond the count is cut to the count and sets the edge flag instead of failing.
                input_is_correct = true;
                mistake_information = "";
                source_is_on_the_edge = false;
                copy = null;
                if (beam_number < 1 || beam_number > 16)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка обратиться к лучу номер " + beam_number + ". Лучи нумеруются от 1 до " + 16;
                    return;
                }
                if (begin_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник начиная с точки номер " + begin_point + ". Номер точки должен быть положительным";
                    return;
                }
                if (end_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "попытка вырезать источник начиная с точки номер " + begin_point + " до точки номер "+end_point+". Номер точки должен быть положительным";
                    return;
                }
                if (begin_point >= end_point)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка вырезать источник начиная с точки номер " + begin_point + " до точки номер "+ end_point + ". Номер конечной точки должна быть больше номера начальной.";
                    return;
                }
                if (begin_point >= real_point_quantity_in_file)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка вырезать источник начиная с точки номер " + begin_point + " при общей длине записи за данный день в "
                        + real_point_quantity_in_file + " точек. Вероятно, день записан не полностью, либо номер начальной точки вычислен неверно.";
                    return;
                }
                if (end_point > real_point_quantity_in_file)
                {
                    source_is_on_the_edge = true;
                    end_point = real_point_quantity_in_file;
                }
                // Both ends are inclusive: begin 10 and end 20 give 11 values, with copy[0]
                // holding point 10.
                int lenght = end_point - begin_point + 1;

                copy = new double[lenght];
                Array.Copy(initial_signal[beam_number - 1], begin_point, copy, 0, lenght);
                
            }

            /// <summary>
            /// Set by the header's date line or by the date constructor. After a date that failed
            /// the range check, these still return the rejected numbers.
            /// </summary>
            internal int Day
            {
                get
                {
                    return day;
                }
            }
            internal int Month
            {
                get
                {
                    return month;
                }
            }
            internal int Year
            {
                get
                {
                    return year;
                }
            }

            /// <summary>
            /// Seconds since 0h, in 0..86399, assigned only when the start-time line passes its
            /// range checks.
            /// </summary>
            internal int Begin_in_star_time_sec
            {
                get
                {
                    return this.begin_in_star_time_sec;
                }
            }

            /// <summary>
            /// Exposed as a nullable double, in seconds of time. Within this class it is set by the
            /// three-argument constructor when in range, and by Solar_coordinates_input.
            /// </summary>
            internal double? A_Sun_sec___Attebtion_being_value_check_is_necessary
            {
                get
                {
                    return a_Sun_sec;
                }
            }
            /// <summary>
            /// Exposed as a nullable double, in arcseconds, and set by the same two members as the
            /// right ascension.
            /// </summary>
            internal double? D_Sun_sec___Attebtion_being_value_check_is_necessary
            {
                get
                {
                    return d_Sun_sec;
                }
            }
            /// <summary>
            /// Builds "surve" + two-digit day + first month digit + "." + second month digit +
            /// two-digit year. 13 February 2015 gives "surve130.215", the shape the static
            /// Coordinates_Sun reads its key from. The year field has two digits for years
            /// 2000–2099.
            /// </summary>
            internal static string File_name_from_date(DateTime date)
            {
                string buffer = date.Month.ToString("d2");
                string month_of_file_name = buffer[0] + "." + buffer[1];
                return "surve" + date.Day.ToString("d2") + month_of_file_name + (date.Year - 2000).ToString("d2");
            }
        }


        internal partial class Current_hour
        {
            /// <summary>
            /// Every per-file field here is readonly, so it can only be assigned during
            /// construction and stays fixed for the object's life.
            /// </summary>
            internal readonly BSA_parameters.Date_type date_type;
            internal readonly File_name_type file_name_type;
            internal const int allowable_difference_of_declared_and_real_lenght_sec = 3;
            internal readonly string way;//полный путь к файлу.
            internal readonly string name;
            internal readonly bool there_are_problems;
            internal readonly DateTime begin_of_observation_DateTime;
            internal readonly DateTime declared_end_of_observation;
            internal readonly double declared_lenght_sec;
            internal readonly double real_lenght_sec;
            internal readonly bool there_is_disparity_of_real_and_declared_lenght;
            internal readonly double real_lenght_sec_minus_declared;
            internal readonly int registrator_number;
            internal readonly int modul_quantity;
            internal readonly int byte_quantity_in_title;



            /// <summary>
            /// Classifies a path by its last component. It returns none unless that name equals one
            /// of four patterns exactly, has a real calendar date in 2011 or later and an hour of
            /// at most 23.
            /// </summary>
            internal static File_name_type Format_identifity(string way)
            {
                File_name_type buffer = File_name_type.none;
                if (way == null || way == "")
                {
                    return File_name_type.none;
                }
                // Only the backslash is treated as a separator, so "C:\data\130215_08_00.pnt"
                // yields "130215_08_00.pnt". A path using '/' keeps its directories in the name
                // and fails the whole-name test.
                string[] split_char = { "\\" };
                string[] way_part = way.Split(split_char, StringSplitOptions.None);
                string name_in_work = way_part[way_part.Length - 1];//последняя часть way, то есть собственно имя в чистом виде
                // The shapes are ddmmyy_hh_, an optional N-tag, then 00 and .pnthr or .pnt. The
                // .pnthr patterns come first because a .pnt pattern would also match the front of
                // a .pnthr name.
                Regex par1 = new Regex(@"\d{6}_\d{2}_N[1,2]_00\.pnthr");
                Regex par2 = new Regex(@"\d{6}_\d{2}_00\.pnthr");
                Regex par3 = new Regex(@"\d{6}_\d{2}_N[1,2]_00\.pnt");
                Regex par4 = new Regex(@"\d{6}_\d{2}_00\.pnt");
                Match m_1 = par1.Match(name_in_work);
                // A match that covers only part of the name ends the search with none, instead of
                // trying the next pattern. "130215_08_N1_00.pnthr.bak" matches par1 partly and is
                // rejected.
                if (m_1.Success)
                {
                    if (m_1.ToString() == name_in_work)
                    {
                        buffer = File_name_type.long_date_new_format;
                    }
                    else
                    {
                        return File_name_type.none;
                    }
                }
                if (buffer == File_name_type.none)
                {
                    m_1 = par2.Match(name_in_work);
                    if (m_1.Success)
                    {
                        if (m_1.ToString() == name_in_work)
                        {
                            buffer = File_name_type.long_date_old_format;
                        }
                        else
                        {
                            return File_name_type.none;
                        }
                    }

                }
                if (buffer == File_name_type.none)
                {
                    m_1 = par3.Match(name_in_work);
                    if (m_1.Success)
                    {
                        if (m_1.ToString() == name_in_work)
                        {
                            buffer = File_name_type.short_date_new_format;
                        }
                        else
                        {
                            return File_name_type.none;
                        }
                    }
                }
                if (buffer == File_name_type.none)
                {
                    m_1 = par4.Match(name_in_work);
                    if (m_1.Success)
                    {
                        if (m_1.ToString() == name_in_work)
                        {
                            buffer = File_name_type.short_date_old_format;
                        }
                        else
                        {
                            return File_name_type.none;
                        }
                    }
                    else
                    {
                        return File_name_type.none;
                    }
                }
                // Characters 0–1 are the day, 2–3 the month and 4–5 the year since 2000. Building
                // the DateTime throws for impossible dates such as 310415 (31 April); that is
                // caught and returns none.
                try
                {
                    int day = int.Parse(name_in_work.Substring(0, 2));
                    int month = int.Parse(name_in_work.Substring(2, 2));
                    int year = int.Parse(name_in_work.Substring(4, 2)) + 2000;
                    DateTime date = new DateTime(year, month, day); //без этой строчки дни выходят за границы месяца - проверяется только здесь
                    if (year < 2011)
                    {
                        return File_name_type.none;
                    }
                }
                catch
                {
                    return File_name_type.none;
                }

                // The hour is the second '_' field, always two digits after the pattern match.
                // "130215_08_N1_00.pnthr" passes every test as long_date_new_format.
                if (int.Parse(name_in_work.Split('_')[1]) > 23)
                {
                    return File_name_type.none;
                }

                return buffer;
            }

            /// <summary>
            /// Builds a name in the layout Format_identifity recognises. An end time of 13 February
            /// 2015 08:47 with registrator 1 gives "130215_08_N1_00.pnthr" in long new format and
            /// "130215_08_00.pnt" in short old format. Only the hour of the time is used.
            /// </summary>
            internal static string Create_file_name(DateTime observation_end_datetime, int? registrator_number, File_name_type final_type,
                out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                // none clears the flag but does not return, so a name without a registrator tag
                // and ending ".pnt" is still returned. Callers must check input_is_correct.
                if (final_type == File_name_type.none)
                {
                    input_is_correct = false;
                    mistake_information = "Выберите формат имени файла.";
                }
                // Day and month are padded to two digits, but year − 2000 is not, so the date part
                // has six digits only for years 2010–2099.
                string day_month_year = observation_end_datetime.Day.ToString("d2") + observation_end_datetime.Month.ToString("d2")
                    + (observation_end_datetime.Year - 2000);
                string hour = "_" + observation_end_datetime.Hour.ToString("d2") + "_";;
                string reg_N = "";
                if (final_type == File_name_type.long_date_new_format || final_type == File_name_type.short_date_new_format)
                {
                    // New formats accept registrator numbers 0 to 2. Null or any other value
                    // returns an empty string with the flag cleared.
                    if (registrator_number == null || registrator_number < 0 || registrator_number > 2)
                    {
                        input_is_correct = false;
                        mistake_information = "Неверное значение номера регистратора.";
                        return "";
                    }
                    reg_N = "N" + registrator_number + "_";
                }
                // Long formats differ from short ones only by the "hr" appended to the extension.
                string tail = "00.pnt";
                if (final_type == File_name_type.long_date_old_format || final_type == File_name_type.long_date_new_format)
                {
                    tail = tail + "hr";
                }
                return day_month_year + hour + reg_N + tail;
            }
        }

    }

}
