/*
 * Loads the Sun's daily right ascension and declination from text files and looks them up by date.
 * The first constructor keeps only files whose name carries the requested year, in two-digit or
 * four-digit form. The second reads every .txt file and stamps each entry with year 2000, so
 * matching rests on month and day alone. Both report through completed, there_are_problems and
 * log, and silently skip lines that do not parse. Solar_coordinates_from_date then scans the
 * loaded entries and returns the first one for the given month and day, converted to seconds.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        internal class Sun_djuring_year
        {
            /// <summary>
            /// The year is kept both as an offset from 2000 and as a full year, so 11 and 2011 both
            /// give 11 and 2011. Both fields stay 0 if the year is rejected.
            /// </summary>
            internal readonly int year_00;
            internal readonly int year_2000;
            internal readonly List<Solar_coordinates_in_this_day> Solar_coordinates_in_this_day_collection;

            internal Sun_djuring_year(int year, FileInfo[] files, out bool completed, out bool there_are_problems, out List<string> log)
            {
                completed = true;
                there_are_problems = false;
                log = new List<string>();
                // On this early return the coordinate collection is still null, so completed must
                // be checked before calling Solar_coordinates_from_date.
                if (year <= 0)
                {
                    there_are_problems = true;
                    completed = false;
                    log.Add("В конструктор введен номер года, равный " + year);
                    return;
                }

                if (year >= 2000)
                {
                    year_2000 = year;
                    year_00 = year_2000 - 2000;
                }
                else
                {
                    year_00 = year;
                    year_2000 = 2000 + year;
                }

                Solar_coordinates_in_this_day_collection = new List<Solar_coordinates_in_this_day>();
                bool sun_files_were_finded = false;
                bool needed_year_was_finded = false;

                Solar_coordinates_in_this_day_collection = new List<Solar_coordinates_in_this_day>();
                foreach (FileInfo f in files)
                    if (f.Extension == ".txt")
                    {
                        bool there_are_string_with_coordinates_in_this_file = false;
                        string name = f.Name;
                        // Names are split on space, underscore and dot. "01_2011.txt" gives month
                        // 1 and year 2011 on the first try. "Sun_01_2011.txt" fails on "Sun" and
                        // is read from tokens 1 and 2 by the fallback. The month, kept in min,
                        // only validates the name, because each line supplies its own month.
                        char[] separators = new char[] { ' ', '_', '.' };
                        string[] split_name = name.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        int min = 0;
                        int day = 0;
                        int year_in = 0;
                        try
                        {
                            min = int.Parse(split_name[0]);
                            year_in = int.Parse(split_name[1]);
                        }
                        catch
                        {
                            try
                            {
                                min = int.Parse(split_name[1]);
                                year_in = int.Parse(split_name[2]);
                            }
                            catch
                            {
                                there_are_problems = true;
                                log.Add("имя файла " + name + " невозможно интерпретировать как содержащее месяц и год. Поддерживаются имена вида 01_2011.txt, Sun_01_2011.txt или с пробелами вместо знаков подчеркивания");
                                continue;
                            }
                        }
                        // Set for every parseable name, even one of another year, so the later
                        // checks can tell "no files" apart from "no files of this year".
                        sun_files_were_finded = true;
                        // A file matches when its year equals either form, for example 11 or 2011.
                        if (year_in == year_00 || year_in == year_2000)
                        {
                            needed_year_was_finded = true;
                            string[] sun_file;
                            bool input_is_correct;
                            string mistake_description;
                            Servis.Reading_of_files(f.FullName, out sun_file, out input_is_correct, out mistake_description);
                            if (!input_is_correct)
                            {
                                there_are_problems = true;
                                log.Add("При считывании файла " + name + " произошла ошибка:");
                                log.Add(mistake_description);
                                continue;
                            }
                            // Each line needs at least nine tokens: day, month, year, right
                            // ascension in hours/minutes/seconds and declination in
                            // degrees/minutes/seconds. Shorter or non-numeric lines, such as
                            // headers, are skipped.
                            separators = new char[] { ' ', '\t' };
                            foreach (string line in sun_file)
                            {
                                split_name = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                                double a_h = 0;
                                double a_min = 0;
                                double a_sec = 0;
                                double d_g = 0;
                                double d_m = 0;
                                double d_sec = 0;
                                try
                                {
                                    day = int.Parse(split_name[0]);
                                    min = int.Parse(split_name[1]);
                                    year = int.Parse(split_name[2]);
                                    a_h = double.Parse(split_name[3]);
                                    a_min = double.Parse(split_name[4]);
                                    a_sec = double.Parse(split_name[5]);
                                    d_g = double.Parse(split_name[6]);
                                    d_m = double.Parse(split_name[7]);
                                    d_sec = double.Parse(split_name[8]);
                                }
                                catch
                                {
                                    continue;
                                }
                                // Declination is built from absolute values and made negative if
                                // any part is negative; degrees -1, minutes 35, seconds 40 give
                                // -(1 + 35/60 + 40/3600) ≈ -1.5944.
                                double d = Math.Abs(d_g) + Math.Abs(d_m) / 60 + Math.Abs(d_sec) / 3600;
                                if (d_g < 0 || d_m < 0 || d_sec < 0)
                                    d = -d;
                                // Right ascension in decimal hours: 23 37 12.5 gives 23 + 0.61667
                                // + 0.00347 ≈ 23.6201.
                                double a = a_h + a_min / 60 + a_sec / 3600;
                                // The date uses the year written in the line, not the
                                // constructor's year argument.
                                DateTime day_in = new DateTime(year, min, day);
                                if (input_is_correct)
                                {
                                    Solar_coordinates_in_this_day solar_coord = new Solar_coordinates_in_this_day(day_in, a, d);
                                    Solar_coordinates_in_this_day_collection.Add(solar_coord);
                                    there_are_string_with_coordinates_in_this_file = true;
                                }
                            }
                            // A readable file with no usable lines is reported but does not make
                            // the constructor fail.
                            if (!there_are_string_with_coordinates_in_this_file)
                            {
                                there_are_problems = true;
                                log.Add("В файле " + name + " не найдено ни одной строки, которую можно интерпретировать как дату и координаты Солнца");
                            }
                        }
                    }
                // Failure checks run in this order: no parseable file name, no file of the
                // requested year, no coordinates at all.
                if (!sun_files_were_finded)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Не найдено ни одного файла Sun");
                    return;
                }
                if (!needed_year_was_finded)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Файлы Sun найдены, однако не найдено ни одного за " + year_2000 + " год.");
                    return;
                }
                if (Solar_coordinates_in_this_day_collection.Count == 0)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Во всем массиве файлов не найдено ни одной строки, которую можно интерпретировать как дату и координаты Солнца");
                    return;
                }
            }

            /// <summary>
            /// Reads every .txt file whatever year its name carries and stamps every entry with
            /// year 2000, so lookups by month and day serve any year.
            /// </summary>
            internal Sun_djuring_year(FileInfo[] files, out bool completed, out bool there_are_problems, out List<string> log)
            {
                completed = true;
                there_are_problems = false;
                log = new List<string>();
                Solar_coordinates_in_this_day_collection = new List<Solar_coordinates_in_this_day>();
                bool sun_files_were_finded = false;

                Solar_coordinates_in_this_day_collection = new List<Solar_coordinates_in_this_day>();
                foreach (FileInfo f in files)
                    if (f.Extension == ".txt")
                    {
                        bool there_are_string_with_coordinates_in_this_file = false;
                        string name = f.Name;
                        char[] separators = new char[] { ' ', '_', '.' };
                        string[] split_name = name.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        int min = 0;
                        int day = 0;
                        try
                        {
                            // Only checks that the second name token is an integer.
                            // "Sun_01_2011.txt" passes, and "01_2011.txt" also passes by reading
                            // 2011. The value is then replaced by each line's month.
                            min = int.Parse(split_name[1]);
                        }
                        catch
                        {
                                there_are_problems = true;
                                log.Add("имя файла " + name + " невозможно интерпретировать как содержащее номер месяца. Существенно, чтобы первым символом после подчеркивания или пробела шел номер месяца. Поддерживаются, например, имена вида Sun_01_2011.txt");
                                continue;
                            
                        }
                        sun_files_were_finded = true;
                        string[] sun_file;
                        bool input_is_correct;
                        string mistake_description;
                        Servis.Reading_of_files(f.FullName, out sun_file, out input_is_correct, out mistake_description);
                        if (!input_is_correct)
                        {
                            there_are_problems = true;
                            log.Add("При считывании файла " + name + " произошла ошибка:");
                            log.Add(mistake_description);
                            continue;
                        }
                        separators = new char[] { ' ', '\t' };
                        foreach (string line in sun_file)
                        {
                            split_name = line.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                            double a_h = 0;
                            double a_min = 0;
                            double a_sec = 0;
                            double d_g = 0;
                            double d_m = 0;
                            double d_sec = 0;
                            try
                            {
                                day = int.Parse(split_name[0]);
                                min = int.Parse(split_name[1]);
                                // Token 2, the year, is not parsed here but must still be present
                                // so that tokens 3 to 8 line up.
                                a_h = double.Parse(split_name[3]);
                                a_min = double.Parse(split_name[4]);
                                a_sec = double.Parse(split_name[5]);
                                d_g = double.Parse(split_name[6]);
                                d_m = double.Parse(split_name[7]);
                                d_sec = double.Parse(split_name[8]);
                            }
                            catch
                            {
                                continue;
                            }
                            double d = Math.Abs(d_g) + Math.Abs(d_m) / 60 + Math.Abs(d_sec) / 3600;
                            if (d_g < 0 || d_m < 0 || d_sec < 0)
                                d = -d;
                            double a = a_h + a_min / 60 + a_sec / 3600;
                            // 2000 is a leap year, so a 29 February line can still be stored.
                            DateTime day_in = new DateTime(2000, min, day);
                            if (input_is_correct)
                            {
                                Solar_coordinates_in_this_day solar_coord = new Solar_coordinates_in_this_day(day_in, a, d);
                                Solar_coordinates_in_this_day_collection.Add(solar_coord);
                                there_are_string_with_coordinates_in_this_file = true;
                            }
                        }
                        if (!there_are_string_with_coordinates_in_this_file)
                        {
                            there_are_problems = true;
                            log.Add("В файле " + name + " не найдено ни одной строки, которую можно интерпретировать как дату и координаты Солнца");
                        }
                    }
                if (!sun_files_were_finded)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Не найдено ни одного файла Sun");
                    return;
                }
                if (Solar_coordinates_in_this_day_collection.Count == 0)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Во всем массиве файлов не найдено ни одной строки, которую можно интерпретировать как дату и координаты Солнца");
                    return;
                }
            }

            /// <summary>
            /// Linear scan that returns the first entry with the same month and day, ignoring the
            /// year. If several loaded files cover that day, the one earlier in the files array
            /// wins. When nothing matches, both outputs stay null and day_is_finded stays false.
            /// </summary>
            internal void Solar_coordinates_from_date(DateTime date, out double? a_Sun_sec, out double? d_Sun_sec, out bool day_is_finded)
            {
                a_Sun_sec = null;
                d_Sun_sec = null;
                day_is_finded = false;
                foreach (Solar_coordinates_in_this_day s_in_d in this.Solar_coordinates_in_this_day_collection)
                    if (s_in_d.date.Month == date.Month)
                        if (s_in_d.date.Day == date.Day)
                        {
                            // Hours and degrees are turned into seconds: 23.62014 h gives about
                            // 85032.5 s, and declination degrees times 3600 give arcseconds.
                            a_Sun_sec = s_in_d.a_Sun_h * 3600;
                            d_Sun_sec = s_in_d.d_Sun_g * 3600;
                            day_is_finded = true;
                            return;
                        }
            }

            /// <summary>
            /// One day's Sun position, with right ascension in decimal hours and declination in
            /// decimal degrees.
            /// </summary>
            internal class Solar_coordinates_in_this_day
            {
                internal readonly DateTime date;
                internal readonly double a_Sun_h;
                internal readonly double d_Sun_g;
                internal Solar_coordinates_in_this_day(DateTime date_in, double a_Sun_in, double d_Sun_in)
                {
                    date = date_in;
                    a_Sun_h = a_Sun_in;
                    d_Sun_g = d_Sun_in;
                }
            }
        }
    }
}
