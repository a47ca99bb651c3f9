using System;
using System.Windows.Forms;
namespace bsaips
{
    public partial class Form1 : Form
    {
        public partial class Source
        {
            /// <summary>
            /// Конструктор объекта внутреннего типа источника
            /// </summary>
            /// <param name="input_array_rectangle">массив длиной кратной двум измерений БСА</param>
            /// <param name="point_center_rectangle_cutting_record">положение вершины ступеньки в массиве input_array_rectangle</param>
            /// <param name="retangle_center_datetime_msk_in">московский момент времени в положении вершины ступеньки</param>
            internal Source(double[] input_array_rectangle, int point_center_rectangle_cutting_record, DateTime retangle_center_datetime_msk_in)
            {
                // определяем по и типу заданному
                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.short_data)
                {
                    // Seconds per sample for short data. Every length below is converted from
                    // seconds to points with this value, e.g. 4 s gives (int)(4 / 0.0999424) = 40
                    // points.
                    sec_in_one_point = 0.0999424;
                }
                else if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.long_data)
                {
                    // Seconds per sample for long data. Here 4 s gives (int)(4 / 0.0124928) = 320
                    // points, eight times the short-data count.
                    sec_in_one_point = 0.0124928;
                }
                else
                {
                    // Any other data type stops here before sec_in_one_point is set, so none of
                    // the lengths below could be computed. Both flags are written so a rejected
                    // cut can be told apart from one never attempted.
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("Ступенька может быть вырезана из длинных или коротких данных, иные типы данных не допускаются.");
                    return;
                }

                // проверка наличия данных
                if (input_array_rectangle == null)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Незможно вырезать ступеньку из неинициализированного массива.");
                    return;
                }

                // примерная длина фрагмента с нулем, участком ступеньки и ее половиной, вычисляется в точках
                int lenght_for_comparisons_point = (int)(4 / sec_in_one_point);
                // минимально необходимая длина фрагмента для вырезания ступеньки
                if (input_array_rectangle.Length < 3 * lenght_for_comparisons_point)
                {
                    // The array must hold three 4-second spans: 120 points for short data, 960 for
                    // long. The log gives both the actual and the required length.
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Длина переданного массива составляет " + input_array_rectangle.Length + " точек.");
                    log.Add("При постоянной времени " + sec_in_one_point + " секунд для вырезания ступеньки требуется не менее " + (3 * lenght_for_comparisons_point) + " точек.");
                    return;
                }

                // проверка положения заданной вершины ступеньки
                if (point_center_rectangle_cutting_record <= 0)
                {
                    // Zero is rejected too, so the step centre can never be at index 0.
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("В качестве номера центральной точки ступеньки в массиве передано число " + point_center_rectangle_cutting_record);
                    log.Add("Значение должно быть положительным");
                    return;
                }
                if (point_center_rectangle_cutting_record >= input_array_rectangle.Length)
                {
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("В качестве номера центральной точки ступеньки в массиве передано число " + point_center_rectangle_cutting_record);
                    log.Add("Значение должно быть меньше длины массива, равной " + input_array_rectangle.Length + " точек.");
                    return;
                }

                // номер точки, расстояние которого до начала массива не может быть меньше, чем первая половина ступеньки и участок нуля
                int lenght_for_comparisons_point_1 = (int)(1.5 * lenght_for_comparisons_point);
                // проверка номера точки со вторым условием
                if (point_center_rectangle_cutting_record < lenght_for_comparisons_point_1)
                {
                    // One and a half spans must fit before the centre: (int)(1.5 * 40) = 60 points
                    // for short data, 480 for long. Together with the check on the right, this
                    // keeps both zero points computed at the end inside the cut.
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("В качестве номера центральной точки ступеньки в массиве передано число " + point_center_rectangle_cutting_record);
                    log.Add("Между началом массива и заданным центром ступеньки должен поместиться участок нулевого сигнала и половина самой ступеньки,");
                    log.Add("так что значение не должно быть меньше " + lenght_for_comparisons_point_1 + " точек.");
                    return;
                }

                // проверка номера точки со вторым условием
                if (input_array_rectangle.Length - point_center_rectangle_cutting_record < lenght_for_comparisons_point_1)
                {
                    // The same 60 or 480 point margin must remain between the centre and the end
                    // of the array, counting the centre itself.
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("В качестве номера центральной точки ступеньки в массиве передано число " + point_center_rectangle_cutting_record + " при длине массива " + input_array_rectangle.Length);
                    log.Add("Между концом массива и заданным центром ступеньки должен поместиться участок нулевого сигнала и половина самой ступеньки,");
                    log.Add("так что расстояние не должно быть меньше " + lenght_for_comparisons_point_1 + " точек.");
                    return;
                }

                // запись заданного времени в качестве переменной объекта
                observation_datetime_msk = retangle_center_datetime_msk_in;

                // к половине ступеньки добавляем резерв для дальнейшего выделения
                lenght_for_comparisons_point_1 += (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point);
                // номер начальной точки вырезаемого массива
                int first_point_to_limit_rectangle = Math.Max(0, point_center_rectangle_cutting_record - lenght_for_comparisons_point_1);
                // номер конечной точки вырезаемого массива
                int last_point_to_limit_rectangle = Math.Min(point_center_rectangle_cutting_record + lenght_for_comparisons_point_1, input_array_rectangle.Length - 1);
                // записываем вырезанный массив
                initial_signal_in_general_band_set = new double[last_point_to_limit_rectangle - first_point_to_limit_rectangle + 1];
                // With the reserve added, the window may reach past the array, so it is clamped to
                // [0, Length - 1] and the copy holds last - first + 1 points. A centre at 100, a
                // half-width of 80 and 300 samples give [20, 180], that is 161 points.
                Array.Copy(input_array_rectangle, first_point_to_limit_rectangle, initial_signal_in_general_band_set, 0, initial_signal_in_general_band_set.Length);

                // Index of the step top inside the cut copy. It equals the half-width unless the
                // window was clamped at the start, in which case it equals the original centre.
                culmination_number_in_cutting_record = point_center_rectangle_cutting_record - first_point_to_limit_rectangle;
                // Zero points lie 5 s either side of the top: round(5 / 0.0999424) = 50 points for
                // short data, 400 for long. Because the centre is at least 60 (or 480) points from
                // each end, both zero points stay inside the cut.
                int koeff_plus_minus = (int)Math.Round(5 / sec_in_one_point);
                left_zero_number_in_cutting_record = culmination_number_in_cutting_record - koeff_plus_minus;
                right_zero_number_in_cutting_record = culmination_number_in_cutting_record + koeff_plus_minus;
                // This is set only after every check has passed and the copy is made. Every early
                // return above leaves it false.
                source_is_cutted_from_general_band_set = true;
            }
            /// <summary>
            /// Конструктор объекта внутреннего типа источника
            /// </summary>
            /// <param name="general_file_name_in">имя исходного файла с длинной записью</param>
            /// <param name="input_array_rectangle">массив длиной кратной двум измерений БСА из длинной записи</param>
            /// <param name="point_center_rectangle_cutting_record">положение вершины ступеньки в массиве input_array_rectangle</param>
            /// <param name="point_center_rectangle_full_record">положение вершины ступеньки в длинной записи</param>
            /// <param name="retangle_center_datetime_msk_in">московский момент времени в положении вершины ступеньки</param>
            internal Source(string general_file_name_in, double[] input_array_rectangle, int point_center_rectangle_cutting_record, int point_center_rectangle_full_record, DateTime retangle_center_datetime_msk_in)
                : this(input_array_rectangle, point_center_rectangle_cutting_record, retangle_center_datetime_msk_in)
            {
                // A return inside the chained constructor ends only that body. This body still
                // runs when the cut was rejected: the name is stored and the check below is still
                // made.
                general_file_name = general_file_name_in;

                // проверка номера точки
                if (point_center_rectangle_full_record <= 0)
                {
                    // A non-positive position in the full record clears the cut flag even after a
                    // successful cut. In that case culmination_moment_number_in_full_record is not
                    // assigned by this constructor.
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("В качестве номера центральной точки ступеньки в файле передано число " + point_center_rectangle_full_record);
                    log.Add("Значение должно быть положительным");
                    return;
                }

                // Position of the step top in the whole long record. By contrast,
                // culmination_number_in_cutting_record counts from the start of the cut copy.
                culmination_moment_number_in_full_record = point_center_rectangle_full_record;
            }
        }
    }
}
