/*
 * Checks and stores two kinds of input: a source with its general and optional additional beams
 * (Source_workpiece), and the centre of a step in an observation file (Rectangle_workpiece),
 * beside three enums that Source uses elsewhere. Each constructor first gives its fields default
 * values, then checks the inputs one by one in a fixed order. At the first bad value it writes a
 * message and returns at once, so the fields checked later keep their defaults. Source_workpiece
 * reports the result through its own flag and message. Rectangle_workpiece reports it through out
 * parameters. Callers should test that result before they use the stored numbers.
 */
using System;
using System.Windows.Forms;
using static System.Math;
using static System.Diagnostics.Debug;


namespace bsaips
{
    public partial class Form1 : Form
    {
        public partial class Source
        {
            //ЗАГОТОВКА ИСТОЧНИКА - проверенные входные данные об источнике и луче
            internal partial struct Source_workpiece
            {
                internal Source_workpiece(string name_in, int culmination_point_in, int registrator_number_in, int modul_number_in, int general_beam_number_in, int first_band_number_general_beam_in, int last_band_number_general_beam_in, int? add_beam_number_in, int? first_band_number_add_beam_in, int? last_band_number_add_beam_in)
                {
                    // A flux of 0 means Inscription leaves the flux out, because it appends flux
                    // only when it is positive.
                    flux = 0;
                    mistake_information = "";
                    // Starts as true and becomes false only in a failing branch. That branch
                    // returns at once, so true means every check below passed.
                    workpiece_is_sucesfully_maked = true;
                    name = name_in;

                    // This constructor takes no coordinate parameters, so the right ascension and
                    // declination parts stay at zero here.
                    a_h = 0;
                    a_m = 0;
                    a_s = 0;
                    d_degree = 0;
                    d_m = 0;
                    d_s = 0;

                    // These defaults must be set before any early return, so that a rejected
                    // workpiece still has all these fields defined: zero for the numbers and null
                    // for the optional additional beam values.
                    culmination_point = 0;
                    registrator_number = 0;
                    modul_number = 0;
                    general_beam_number = 0;
                    first_band_number_general_beam = 0;
                    last_band_number_general_beam = 0;
                    add_beam_number = null;
                    first_band_number_add_beam = null;
                    last_band_number_add_beam = null;

                    // Band numbers are accepted from 1 up to band_quantity_in_one_beam + 1
                    // inclusive. For example, if band_quantity_in_one_beam were 6, bands 1 to 7
                    // would pass and 8 would be rejected.
                    int max_band_number = BSA_parameters.band_quantity_in_one_beam + 1; //наибольший допустимый номер полосы

                    //точка кульминации
                    if (culmination_point_in <= 0)
                    {
                        // Returning here leaves registrator, module, beams and bands at their zero
                        // or null defaults, while culmination_point is still 0.
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера точки кульминации передано число " + culmination_point_in + ". Значение должно быть положительным.";
                        return;
                    }
                    culmination_point = culmination_point_in;

                    //регистратор и модуль - для данных RK16 не проверяются
                    if (BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16 && registrator_number_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера регистратора передано число " + registrator_number_in + ". Значение должно быть положительным.";
                        return;
                    }
                    // For RK16 data the registrator check is skipped, so a zero or negative
                    // registrator number is stored unchanged. The module number below follows the
                    // same rule.
                    registrator_number = registrator_number_in;

                    if (BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16 && modul_number_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера модуля передано число " + modul_number_in + ". Значение должно быть положительным.";
                        return;
                    }
                    modul_number = modul_number_in;

                    //основной луч
                    if (general_beam_number_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера основного луча передано число " + general_beam_number_in + ". Значение должно быть положительным.";
                        return;
                    }
                    general_beam_number = general_beam_number_in;

                    // The first and last bands are each checked on their own against
                    // 1..max_band_number. Their order is checked only after both have passed.
                    if (first_band_number_general_beam_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера первой полосы основного луча передано число " + first_band_number_general_beam_in + ". Значение должно быть положительным.";
                        return;
                    }
                    if (first_band_number_general_beam_in > max_band_number)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера первой полосы основного луча передано число " + first_band_number_general_beam_in + ". Значение не должно быть больше " + max_band_number;
                        return;
                    }
                    first_band_number_general_beam = first_band_number_general_beam_in;

                    if (last_band_number_general_beam_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера последней полосы основного луча передано число " + last_band_number_general_beam_in + ". Значение должно быть положительным.";
                        return;
                    }
                    if (last_band_number_general_beam_in > max_band_number)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера последней полосы основного луча передано число " + last_band_number_general_beam_in + ". Значение не должно быть больше " + max_band_number;
                        return;
                    }
                    last_band_number_general_beam = last_band_number_general_beam_in;

                    //если полосы перепутаны местами - меняем
                    if (first_band_number_general_beam > last_band_number_general_beam)
                    {
                        // The two bands are swapped so that first is never greater than last. For
                        // example, first 5 and last 2 are stored as first 2 and last 5.
                        int temp = first_band_number_general_beam;
                        first_band_number_general_beam = last_band_number_general_beam;
                        last_band_number_general_beam = temp;
                    }

                    //дополнительный луч - может отсутствовать
                    if (add_beam_number_in.HasValue && add_beam_number_in.Value <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера дополнительного луча передано число " + add_beam_number_in + ". Значение должно быть положительным.";
                        return;
                    }
                    // A null additional beam passes the check and is stored as null. Only a value
                    // that is present must be positive.
                    add_beam_number = add_beam_number_in;

                    // The additional band numbers are checked whether or not add_beam_number has a
                    // value. So a band range can be stored with no additional beam, and the
                    // reverse is also possible.
                    if (first_band_number_add_beam_in.HasValue && first_band_number_add_beam_in.Value <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера первой полосы дополнительного луча передано число " + first_band_number_add_beam_in + ". Значение должно быть положительным.";
                        return;
                    }
                    if (first_band_number_add_beam_in.HasValue && first_band_number_add_beam_in.Value > max_band_number)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера первой полосы дополнительного луча передано число " + first_band_number_add_beam_in + ". Значение не должно быть больше " + max_band_number;
                        return;
                    }
                    first_band_number_add_beam = first_band_number_add_beam_in;

                    if (last_band_number_add_beam_in.HasValue && last_band_number_add_beam_in.Value <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера последней полосы дополнительного луча передано число " + last_band_number_add_beam_in + ". Значение должно быть положительным.";
                        return;
                    }
                    if (last_band_number_add_beam_in.HasValue && last_band_number_add_beam_in.Value > max_band_number)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера последней полосы дополнительного луча передано число " + last_band_number_add_beam_in + ". Значение не должно быть больше " + max_band_number;
                        return;
                    }
                    last_band_number_add_beam = last_band_number_add_beam_in;

                    //если полосы перепутаны местами - меняем
                    if (first_band_number_add_beam.HasValue && last_band_number_add_beam.HasValue && first_band_number_add_beam.Value > last_band_number_add_beam.Value)
                    {
                        // The swap happens only when both additional band numbers are present. If
                        // one of them is null, both are kept as given.
                        int temp = first_band_number_add_beam.Value;
                        first_band_number_add_beam = last_band_number_add_beam;
                        last_band_number_add_beam = temp;
                    }
                }

                internal bool Workpiece_is_sucesfully_maked
                {
                    get { return workpiece_is_sucesfully_maked; }
                }

                //координаты в виде 00 00 00    55 55 55
                internal string Coordinates_for_print
                {
                    get
                    {
                        // Each part is rounded with Math.Round, which rounds halves to even, and
                        // then printed with at least two digits. For example, a_s = 2.5 prints
                        // "02", a_s = 59.6 prints "60", and d_degree = -5 prints "-05".
                        string coordinates = ((int)Round(a_h)).ToString("d2") + " " + ((int)Round(a_m)).ToString("d2") + " " + ((int)Round(a_s)).ToString("d2") + "    " +
                            ((int)Round(d_degree)).ToString("d2") + " " + ((int)Round(d_m)).ToString("d2") + " " + ((int)Round(d_s)).ToString("d2");
                        return coordinates;
                    }
                }

                //имя, координаты и, если известен, поток
                internal string Inscription
                {
                    get
                    {
                        string inscription = name + "   " + Coordinates_for_print;
                        if (flux > 0)
                            inscription = inscription + "   " + flux;
                        return inscription;
                    }
                }

                internal string Name
                {
                    get { return name; }
                }

                internal double A_h
                {
                    get { return a_h; }
                }

                internal double A_m
                {
                    get { return a_m; }
                }

                internal double A_s
                {
                    get { return a_s; }
                }

                internal double D_degrees
                {
                    get { return d_degree; }
                }

                internal double D_min
                {
                    get { return d_m; }
                }

                internal double D_s
                {
                    get { return d_s; }
                }
            }


            //ЗАГОТОВКА СТУПЕНЬКИ - центр ступеньки в файле наблюдений
            internal struct Rectangle_workpiece
            {
                /// <summary>
                /// These fields are readonly, so they are set only in the constructors and stay
                /// fixed afterwards.
                /// </summary>
                internal readonly string way_to_file;
                internal readonly string file_name;
                internal readonly int center_point_in_file;
                internal readonly int hour_from_file_name;
                internal readonly DateTime rectangle_center_datetime_msk;

                internal Rectangle_workpiece(string way_to_file_in, int center_point_in_file_in, out bool input_is_correct, out string mistake_information)
                {
                    // The defaults come first so that every early return below still leaves each
                    // field and out value assigned. A rejected input gives an empty path and name,
                    // centre 0 and a default DateTime.
                    way_to_file = "";
                    file_name = "";
                    center_point_in_file = 0;
                    rectangle_center_datetime_msk = default(DateTime);
                    hour_from_file_name = 0;
                    input_is_correct = true;
                    mistake_information = "";

                    //путь должен вести к файлу наблюдений в одном из стандартных форматов
                    if (Current_hour.Format_identifity(way_to_file_in) == Current_hour.File_name_type.none)
                    {
                        // The path is rejected if its name matches none of the known
                        // observation-file name formats. This check is made before a Current_hour
                        // is created from the path.
                        input_is_correct = false;
                        mistake_information = "Строка '" + way_to_file_in + "' не яляется путем к файлу наблюдений ни в одном из стандартных форматов имен для таких файлов.";
                        return;
                    }
                    way_to_file = way_to_file_in;

                    if (center_point_in_file_in <= 0)
                    {
                        input_is_correct = false;
                        mistake_information = "В качестве центра ступеньки в файле получено значение " + center_point_in_file_in + ". Значение должно быть положительным.";
                        return;
                    }
                    // Zero and negative centres are rejected, so a stored centre is always at
                    // least 1.
                    center_point_in_file = center_point_in_file_in;

                    // The file name, start time, sampling step and real length all come from a
                    // Current_hour built from the path that has just been checked.
                    Current_hour current_hour = new Current_hour(way_to_file);
                    file_name = current_hour.name;
                    // The hour is the hour after the observation start, and it wraps past
                    // midnight. For example, a start at 13:20 gives 14, and a start at 23:40 gives
                    // 0.
                    hour_from_file_name = current_hour.begin_of_observation_DateTime.AddHours(1).Hour;

                    double sec_in_point = current_hour.sec_in_one_point;

                    //центр ступеньки должен лежать внутри файла
                    if (center_point_in_file_in * sec_in_point > current_hour.real_lenght_sec)
                    {
                        // The centre is compared with the file length in seconds, not in points,
                        // and a centre exactly at the end still passes. For example, with a 0.1 s
                        // step and a real length of 3600 s, point 36000 passes and point 36001 is
                        // rejected.
                        input_is_correct = false;
                        mistake_information = "В качестве центра ступеньки в файле получено значение " + center_point_in_file_in + ", в то время как в файле всего " + current_hour.real_lenght_sec + " секунд, т.е. " + current_hour.real_lenght_sec / sec_in_point + " точек.";
                        return;
                    }

                    // The centre time is the file start plus centre × step in seconds. For
                    // example, point 1200 at a 0.1 s step falls 120 s after the start.
                    rectangle_center_datetime_msk = current_hour.begin_of_observation_DateTime.AddSeconds(center_point_in_file * sec_in_point);
                }

                /// <summary>
                /// This constructor has no file, so way_to_file and file_name stay empty and
                /// rectangle_center_datetime_msk keeps its default value. Only the hour and the
                /// centre are checked and stored.
                /// </summary>
                internal Rectangle_workpiece(int hour_from_file_name_in, int center_point_in_file_in, out bool input_is_correct, out string mistake_information)
                {
                    way_to_file = "";
                    file_name = "";
                    center_point_in_file = 0;
                    hour_from_file_name = 0;
                    rectangle_center_datetime_msk = default(DateTime);
                    input_is_correct = true;
                    mistake_information = "";

                    // The hour must lie between 0 and 23 inclusive, the same range that the
                    // path-based constructor takes from DateTime.Hour.
                    if (hour_from_file_name_in < 0 || hour_from_file_name_in > 23)
                    {
                        input_is_correct = false;
                        mistake_information = "В качестве номера часа передано число " + hour_from_file_name_in + ". Номер часа может принимать значения от 0 до 23.";
                        return;
                    }
                    hour_from_file_name = hour_from_file_name_in;

                    if (center_point_in_file_in <= 0)
                    {
                        input_is_correct = false;
                        mistake_information = "В качестве центра ступеньки в файле получено значение " + center_point_in_file_in + ". Значение должно быть положительным.";
                        return;
                    }
                    center_point_in_file = center_point_in_file_in;
                }

                //ступеньки совпадают, если совпадают файл и центр ступеньки
                public static bool operator ==(Rectangle_workpiece first, Rectangle_workpiece second)
                {
                    // Equality compares only the centre point and the path; the hour and the
                    // date-time are ignored. So two workpieces made by the hour-based constructor
                    // with the same centre are equal even if their hours differ, because both
                    // paths are empty.
                    return first.center_point_in_file == second.center_point_in_file && first.way_to_file == second.way_to_file;
                }

                public static bool operator !=(Rectangle_workpiece first, Rectangle_workpiece second)
                {
                    // This is the exact negation of ==, so the two operators always disagree on
                    // any pair of workpieces.
                    return !(first.center_point_in_file == second.center_point_in_file && first.way_to_file == second.way_to_file);
                }
            }


            internal enum Coordinates_from_catalogue_or_observation
            {
                from_catalogue,
                from_observation,
                none
            }

            /// <summary>
            /// This enum chooses between the paired general and additional band-set results.
            /// Scintillating_source keeps those results in parallel fields, for example the general
            /// and additional power spectra, scintillation indices and break frequencies.
            /// </summary>
            public enum General_or_add_band_set
            {
                general_band_set,
                add_band_set
            }

            /// <summary>
            /// Scintillating_source takes this value in its constructors and passes it to Source
            /// unchanged.
            /// </summary>
            internal enum Svertka_regime
            {
                initial_signal,
                scintillations,
                none
            }
        }
    }
}
