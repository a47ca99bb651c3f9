using System;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        internal partial class Current_hour
        {
            // в данном классе - файл с записями  регистратора Pentek
            internal readonly BSA_parameters.Date_type date_type;

            /// <summary>
            /// Long variants end in ".pnthr" and short ones in ".pnt". New variants carry an "_N1_"
            /// or "_N2_" part between the hour and "00"; old ones do not.
            /// </summary>
            internal enum File_name_type { none, short_date_new_format, long_date_new_format, short_date_old_format, long_date_old_format }
            internal readonly File_name_type file_name_type;


            internal const int allowable_difference_of_declared_and_real_lenght_sec = 3;

            internal readonly string way; // имя (возможно, с путем) файла
            internal readonly string name; // имя файла

            // Рассчитываемые во внутренние переменные свойства
            internal readonly System.DateTime begin_of_observation_DateTime; // Дата-время начала 
            internal readonly System.DateTime declared_end_of_observation; // Дата-время окончания, вычисленное от начала через заявленную 
            // длину записи

            internal readonly double declared_lenght_sec; // заявленная длина записи
            internal readonly double real_lenght_sec; // Реальная длина записи
            internal readonly double real_lenght_sec_minus_declared;

            // свойства, присутствующие в названии файла.
            internal readonly int registrator_number; // -1, если в имени файла нет инфы о номере регистратора
            internal readonly int modul_quantity; // количество модулей


            internal readonly int byte_quantity_in_title; // Количество реально имеющихся байтов в заголовке

            // Определение формата имени файла 
            internal static Form1.Current_hour.File_name_type Format_identifity(string way)
            {
                // Returns none for a null or empty path, a name that no pattern matches in full,
                // an impossible calendar date, a year before 2011 or an hour above 23. Otherwise
                // it returns the matched format.
                File_name_type file_name_type = File_name_type.none;
                if (way == null || way == "") { return File_name_type.none; }

                // Only the segment after the last platform directory separator is checked, so
                // folder names never affect the result.
                string[] delimiters = { System.IO.Path.DirectorySeparatorChar.ToString() };
                string[] words = way.Split(delimiters, StringSplitOptions.None);
                string str = words[words.Length-1]; // Имя файла без пути



                // Long patterns are tried before short ones. The short ".pnt" pattern also matches
                // the front of a ".pnthr" name, and the full-match check below would then reject
                // that name.
                System.Text.RegularExpressions.Regex identifier_of_long_date_new_format = new System.Text.RegularExpressions.Regex(@"\d{6}_\d{2}_N[1,2]_00\.pnthr");
                // digits separated by nothing. Format of date digits separated by nothing, exact 2 digits for day, month and exect 2 for year  (DDMMYY)
                // засим след. 2 цифры, через _. Это время начала пачки наблюдений. 
                // След. _N1 или N2 - номер регистратора.

                System.Text.RegularExpressions.Regex identifier_of_long_date_old_format = new System.Text.RegularExpressions.Regex(@"\d{6}_\d{2}_00\.pnthr");
                // digits separated by nothing. Format of date digits separated by nothing, exact 2 digits for day, month and exect 2 for year  (DDMMYY)
                // засим след. 2 цифры, через _. Это время начала пачки наблюдений.

                System.Text.RegularExpressions.Regex identifier_of_short_date_new_format = new System.Text.RegularExpressions.Regex(@"\d{6}_\d{2}_N[1,2]_00\.pnt");
                // digits separated by nothing. Format of date digits separated by nothing, exact 2 digits for day, month and exect 2 for year  (DDMMYY)
                // засим след. 2 цифры, через _. Это время начала пачки наблюдений. След. _N1 или N2 - номер регистратора.

                System.Text.RegularExpressions.Regex identifier_of_short_date_old_format = new System.Text.RegularExpressions.Regex(@"\d{6}_\d{2}_00\.pnt");
                // digits separated by nothing. Format of date digits separated by nothing, exact 2 digits for day, month and exect 2 for year  (DDMMYY)
                // засим след. 2 цифры, через _. Это время начала пачки наблюдений.


                System.Text.RegularExpressions.Match m = identifier_of_long_date_new_format.Match(str);
                if (m.Success)
                {
                    // A match that does not cover the whole name ends the search with none instead
                    // of trying the next pattern. For example, "x010112_05_N1_00.pnthr" is
                    // rejected.
                    if (m.ToString() != str) return File_name_type.none;
                    file_name_type = File_name_type.long_date_new_format;
                }
                if (file_name_type == File_name_type.none)
                {
                    m = identifier_of_long_date_old_format.Match(str);
                    if (m.Success)
                    {
                        if (m.ToString() != str) return File_name_type.none;
                        file_name_type = File_name_type.long_date_old_format;
                    }
                }
                if (file_name_type == File_name_type.none)
                {
                    m = identifier_of_short_date_new_format.Match(str);
                    if (m.Success)
                    {
                        if (m.ToString() != str) return File_name_type.none;
                        file_name_type = File_name_type.short_date_new_format;
                    }
                }
                if (file_name_type == File_name_type.none)
                {
                    m = identifier_of_short_date_old_format.Match(str);
                    if (m.Success)
                    {
                        if (m.ToString() != str) return File_name_type.none;
                        file_name_type = File_name_type.short_date_old_format;
                    }
                    else return File_name_type.none;
                }

                // The name starts with the six digits DDMMYY, read as 20YY. "310112" is 31 January
                // 2012, while "310212" makes the DateTime constructor throw and the name is
                // rejected.
                try // проверка на случайное совпадение
                {
                    int day = Int32.Parse(str.Substring(0, 2));
                    int month = Int32.Parse(str.Substring(2, 2));
                    int year = Int32.Parse(str.Substring(4, 2)) + 2000;
                    System.DateTime d = new DateTime(year, month, day); // При неверной дате здесь возникнет исключение
                    if (year < 2011) return File_name_type.none;
                }
                catch
                {
                    return File_name_type.none;
                }

                string[] strings_of_name = str.Split(new char[] { '_' });
                // The regex guarantees two digits here, so Parse cannot fail. Values up to 99
                // still get through, hence the range check.
                int start_time_hour = Int32.Parse(strings_of_name[1]);
                if (start_time_hour > 23) return File_name_type.none;
                else return file_name_type;
            }

            /// <summary>
            /// Формирует имя файла по дате и часу, номеру регистратора и формату имени.
            /// </summary>
            /// <param name="observation_end_datetime"> Дата и время окончания наблюдений</param>
            /// <param name="registrator_number"> Номер регистратора, регистрирующего сигнал</param>
            /// <param name="final_type"> Тип/формат имени файла </param>
            /// <param name="input_is_correct"> Входные данные корректны?</param>
            /// <param name="mistake_information"> Какие неприятности - если исходные данные не корректны.</param>
            /// <returns></returns>
            internal static string Create_file_name(DateTime observation_end_datetime, int? registrator_number,
                                                    File_name_type final_type,
                                                    out bool input_is_correct, out string mistake_information)
            {
                // With final_type none the flag is cleared but a name is still built. It ends in
                // ".pnt" and has no registrator part.
                input_is_correct = true;
                mistake_information = "";
                if (final_type == File_name_type.none)
                {
                    input_is_correct = false;
                    mistake_information = "Выберите формат имени файла.";
                } 
                string D; string T; string N; string R;
                // The year is appended as Year - 2000 with no padding. 23 March 2012 at 05:xx
                // gives "230312_05_".
                D = observation_end_datetime.Day.ToString("d2") + observation_end_datetime.Month.ToString("d2") + (observation_end_datetime.Year - 2000);
                T = "_" + observation_end_datetime.Hour.ToString("d2") + "_";
                N = "";
                if (final_type == File_name_type.long_date_new_format || final_type == File_name_type.short_date_new_format)
                {
                    // Only the new formats need a registrator. A null value or one outside 0..2
                    // returns an empty name.
                    if ((registrator_number == null) || (registrator_number < 0) || (registrator_number > 2))
                    {
                        input_is_correct = false;
                        mistake_information = "Неверное значение номера регистратора.";
                        return "";
                    }
                    N = "N" + registrator_number + "_";
                }
                R = "00.pnt";
                // Example: registrator 1 in the long new format gives "230312_05_N1_00.pnthr".
                if (final_type == File_name_type.long_date_old_format || final_type == File_name_type.long_date_new_format)
                    R = R + "hr";

                return D + T + N + R;
            }
        }
    }
}
