/*
 * Rectangle_workpiece locates a step (rectangle) in an observation in one of two ways. One is a
 * file path with a point index, validated against that file; the other is only an hour and a point
 * index. Each constructor first gives every field a default, so a failed check returns a value
 * with input_is_correct false, a message, and only the fields set so far. The enums mark where
 * coordinates come from, the convolution regime used for output, and which band set, general or
 * additional, a call works on.
 */
using System;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1
    {
        public partial class Source
        {

            internal struct Rectangle_workpiece
            {
                internal readonly string way_to_file;
                internal readonly string file_name;
                internal readonly int center_point_in_file;
                internal readonly int hour_from_file_name;
                internal readonly DateTime rectangle_center_datetime_msk;

                /// <summary>
                /// Checks run in order: file-name format, positive point index, then the point
                /// lying within the file's length. The first failure stops the rest.
                /// </summary>
                internal Rectangle_workpiece(string way_to_file_in, int center_point_in_file_in, out bool input_is_correct, out string mistake_information)
                {
                    way_to_file = "";
                    file_name = "";
                    center_point_in_file = 0;
                    rectangle_center_datetime_msk = new DateTime();
                    hour_from_file_name = 0;
                    input_is_correct = true;
                    mistake_information = "";
                    // The path is stored only after its name passes
                    // Current_hour.Format_identifity.
                    if (Current_hour.Format_identifity(way_to_file_in) == Current_hour.File_name_type.none)
                    {
                        input_is_correct = false;
                        mistake_information = "Строка '" + way_to_file_in + "' не яляется путем к файлу наблюдений ни в одном из стандартных форматов имен для таких файлов.";
                        return;
                    }
                    else way_to_file = way_to_file_in;

                    if (center_point_in_file_in <= 0)
                    {
                        input_is_correct = false;
                        mistake_information = "В качестве центра ступеньки в файле получено значение " + center_point_in_file_in + ". Значение должно быть положительным.";
                        return;
                    }
                    else center_point_in_file = center_point_in_file_in;

                    Current_hour observation = new Current_hour(way_to_file);
                    file_name = observation.name;
                    // hour_from_file_name is the hour of the observation start moved forward by
                    // one hour, so a start at 23:30 gives 0.
                    DateTime shifted_observation_time = observation.begin_of_observation_DateTime.AddHours(1);
                    hour_from_file_name = shifted_observation_time.Hour;
                    double sec_in_one_point = observation.sec_in_one_point;
                    // The point index is converted to seconds before it is compared with the file
                    // length. For example, 600 points at 0.1 s per point is 60 s, which is
                    // rejected if the file holds only 50 s.
                    if (center_point_in_file_in * sec_in_one_point > observation.real_lenght_sec)
                    {
                        input_is_correct = false;
                        mistake_information = "В качестве центра ступеньки в файле получено значение " + center_point_in_file_in
                            + ", в то время как в файле всего " + observation.real_lenght_sec + " секунд, т.е. " + observation.real_lenght_sec / sec_in_one_point + " точек.";
                        return;
                    }
                    // The center time is the observation start plus the point's offset in seconds.
                    rectangle_center_datetime_msk = observation.begin_of_observation_DateTime.AddSeconds(center_point_in_file * sec_in_one_point);
                }

                /// <summary>
                /// This form has no file: way_to_file and file_name stay empty, and the center time
                /// stays the default DateTime.
                /// </summary>
                internal Rectangle_workpiece(int hour_from_file_name_in, int center_point_in_file_in, out bool input_is_correct, out string mistake_information)
                {
                    way_to_file = "";
                    file_name = "";
                    center_point_in_file = 0;
                    hour_from_file_name = 0;
                    rectangle_center_datetime_msk = new DateTime();
                    input_is_correct = true;
                    mistake_information = "";
                    // Hours outside 0..23 are rejected, and the field keeps 0.
                    if (hour_from_file_name_in < 0 || hour_from_file_name_in > 23) 
                    {
                        input_is_correct = false;
                        mistake_information = "В качестве номера часа передано число " + hour_from_file_name_in + ". Номер часа может принимать значения от 0 до 23.";
                        return;
                    }
                    else hour_from_file_name = hour_from_file_name_in;

                   if (center_point_in_file_in <= 0)
                    {
                        input_is_correct = false;
                        mistake_information = "В качестве центра ступеньки в файле получено значение " + center_point_in_file_in + ". Значение должно быть положительным.";
                        return;
                    }
                    else center_point_in_file = center_point_in_file_in;
                }

                /// <summary>
                /// Equality looks only at the point index and the path, not at the hour or time.
                /// Two workpieces built from hours with the same point index both have an empty
                /// path, so they compare equal even for different hours.
                /// </summary>
                public static bool operator ==(Rectangle_workpiece first, Rectangle_workpiece second)
                {
                    if (first.center_point_in_file == second.center_point_in_file && first.way_to_file == second.way_to_file)
                        return true;
                    else return false;
                }

                /// <summary>
                /// Exact negation of ==, using the same two fields.
                /// </summary>
                public static bool operator !=(Rectangle_workpiece first, Rectangle_workpiece second)
                {
                    if (first.center_point_in_file == second.center_point_in_file && first.way_to_file == second.way_to_file)
                        return false;
                    else return true;
                }
            }


            internal enum Coordinates_from_catalogue_or_observation 
            { from_catalogue, from_observation, none };


            /// <summary>
            /// Свойство важно для функции вывода графиков, спектров и тд.
            /// none стоит для случая когда вырезается все время наблюдений.
            /// </summary>
            internal enum Svertka_regime { initial_signal, scintillations, none };

            public enum General_or_add_band_set { general_band_set, add_band_set };

        }
    }
}
