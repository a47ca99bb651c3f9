/*
 * Static helper routines nested in Form1: reading a file into lines or into a numeric signal,
 * compact printing of number and date sets, and writing a log. The signal reader is built on the
 * line reader. It reports problems through its success and mistake_information outputs instead of
 * throwing, and it leaves an empty result on failure. The range printers sort and deduplicate
 * their input, then merge consecutive values into begin-end runs.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1 : Form
    {
        // Служебные методы: чтение файлов, печать дат и диапазонов, запись лога
        internal static class Servis
        {
            // Чтение всех строк текстового файла; при ошибке - пустой массив и описание ошибки
            internal static void Reading_of_files(string way, out string[] lines, out bool success, out string mistake_information)
            {
                // The outputs are set before the try, so callers get an empty array and an empty
                // message rather than null when reading fails.
                lines = new string[0];
                success = false;
                mistake_information = "";
                try
                {
                    lines = File.ReadAllLines(way);
                    success = true;
                }
                catch (Exception ex)
                {
                    // Any exception from reading, such as a missing file, denied access or a bad
                    // path, is caught and its message stored; nothing is thrown to the caller.
                    mistake_information = "Не удалось прочитать файл " + way + ": " + ex.Message;
                }
            }

            // Чтение сигнала (готового массива): числа, разделенные пробелами, табуляциями или переводами строк; десятичный разделитель - точка или запятая
            internal static void Reading_of_files(string way, out List<double> signal, out bool success, out string mistake_information)
            {
                string[] lines;
                signal = new List<double>();
                Reading_of_files(way, out lines, out success, out mistake_information);
                if (!success)
                    return;

                // A semicolon also separates numbers, and line breaks separate them because each
                // line is split on its own.
                char[] delimiters = { ' ', '\t', ';' };
                for (int i = 0; i < lines.Length; i++)
                    foreach (string word in lines[i].Split(delimiters, StringSplitOptions.RemoveEmptyEntries))
                    {
                        double value;
                        // Commas are turned into dots and parsed with the invariant culture, so
                        // "0,5" and "0.5" both give 0.5 whatever the system locale.
                        if (!double.TryParse(word.Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                        {
                            // The first non-numeric word fails the whole file: the signal is
                            // cleared so no partial array is returned, and the reported line
                            // number counts from 1.
                            success = false;
                            mistake_information = "В файле " + way + " в строке " + (i + 1) + " '" + word + "' не является числом.";
                            signal.Clear();
                            return;
                        }
                        signal.Add(value);
                    }
            }

            // Дата для имен файлов и подписей, например September_20_2016__22_10
            internal static string Date_for_print(DateTime date)
            {
                // The invariant culture makes MMMM an English month name whatever the system
                // language.
                return date.ToString("MMMM_dd_yyyy__HH_mm", CultureInfo.InvariantCulture);
            }

            // Сжатая запись набора чисел: 1-6, 9, 12-14
            internal static string Diapason_print(int[] numbers)
            {
                // Example: {14, 1, 2, 3, 4, 5, 6, 6, 9, 12, 13} sorts and deduplicates to 1..6, 9,
                // 12..14 and prints "1-6, 9, 12-14"; an empty array gives an empty string.
                int[] sorted = numbers.Distinct().OrderBy(n => n).ToArray();
                List<string> parts = new List<string>();
                for (int i = 0; i < sorted.Length; i++)
                {
                    int begin = sorted[i];
                    // The inner loop moves i to the last member of a run of consecutive values,
                    // and the for loop's increment then starts the next run.
                    while (i + 1 < sorted.Length && sorted[i + 1] == sorted[i] + 1)
                        i++;
                    parts.Add(begin == sorted[i] ? "" + begin : begin + "-" + sorted[i]);
                }
                return string.Join(", ", parts);
            }

            // Сжатая запись набора дат: 01.03.2012-05.03.2012, 09.03.2012
            internal static string Date_diapason_print(List<DateTime> dates)
            {
                // Times of day are dropped, so several moments on one day count as one date, and
                // consecutive calendar days merge into a single range.
                DateTime[] sorted = dates.Select(d => d.Date).Distinct().OrderBy(d => d).ToArray();
                List<string> parts = new List<string>();
                for (int i = 0; i < sorted.Length; i++)
                {
                    DateTime begin = sorted[i];
                    while (i + 1 < sorted.Length && sorted[i + 1] == sorted[i].AddDays(1))
                        i++;
                    parts.Add(begin == sorted[i] ? begin.ToString("dd.MM.yyyy") : begin.ToString("dd.MM.yyyy") + "-" + sorted[i].ToString("dd.MM.yyyy"));
                }
                return string.Join(", ", parts);
            }

            // Запись сообщений в файл log.txt
            internal static void Log_print(List<string> log)
            {
                // The relative name resolves against the current working directory, and the file
                // is overwritten on every call.
                StreamWriter log_writer = new StreamWriter("log.txt");
                foreach (string s in log)
                    log_writer.WriteLine(s);
                log_writer.Close();
            }

            internal static string[] Split_from_regex_without_empty_strings(Regex re, string s)
            {
                // Regex.Split returns empty strings where a match is at the start or the end or
                // two matches touch; for example, splitting " a  b " on \s+ gives "", "a", "b",
                // "", and only "a" and "b" are kept.
                return re.Split(s).Where(str => str != "").ToArray();
            }
        }
    }
}
