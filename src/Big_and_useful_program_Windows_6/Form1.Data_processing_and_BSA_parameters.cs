using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;
using System.Linq;
namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Methods with input_is_correct and mistake_information report bad arguments through them
        /// and return 0 or null instead of throwing, so callers must check the flag before using
        /// the result.
        /// </summary>
        internal static class Data_processing
        {
            /// <summary>
            /// Эта функция находит медиану массива numbers[]:
            /// 1) если количество чисел в массиве нечетно, то медиана - число,
            /// расположенное посередине
            /// 2) если же количество чисел в массиве чётно, то медиана - полусумма
            /// двух центральных чисел
            /// </summary>
            /// <param name="initial_array">Массив чисел, медиана которых ищется</param>
            /// <returns>Медиана массива initial_array</returns>
            internal static double Median(double[] initial_array)
            {
                // Sorts the caller's array in place, so its order is lost. An empty array throws
                // IndexOutOfRangeException in the even branch. Example: {3, 1, 2} sorts to {1, 2,
                // 3} and gives 2; {4, 1, 3, 2} sorts to {1, 2, 3, 4} and gives (3 + 2) / 2 = 2.5.
                Array.Sort(initial_array);
                Math.DivRem(initial_array.Length, 2, out int division_remainder);
                if (division_remainder != 0)
                {
                    return initial_array[initial_array.Length / 2];
                }
                else
                {
                    return (initial_array[initial_array.Length / 2] + initial_array[initial_array.Length / 2 - 1]) / 2;
                }
            }
            /// <summary>
            /// Если рассматриваемый массив содержит большое количество элементов, то для поиска элемента,
            /// ближайшего к нужному, разумно использовать бинарный поиск. Эта функция ищет элемент, ближайший к
            /// searched_value
            /// </summary>
            /// <param name="sorted_array">Упорядоченный по возрастанию массив, где нужно искать элемент, ближайший к searched_value</param>
            /// <param name="searched_value">Число, близость к которому нужно найти</param>
            /// <returns>Индекс ближайшего элемента массива sorted_array к searched_value в массиве sorted_array</returns>
            internal static int Nearest_element_index(double[] sorted_array, double searched_value)
            {
                // Requires ascending order and at least one element; an empty array reads index -1
                // and throws. Each step keeps the half that can hold the value, until low and top
                // are adjacent or equal. Example: {1, 3, 7, 10} with 6: mid 2 (7 > 6) sets top 2,
                // mid 1 (3 <= 6) sets low 1. The distances are 1 and 3, so the result is 2.
                int restriction_for_search_region = sorted_array.Length / 2;
                int low_restriction = 0;
                int top_restriction = sorted_array.Length - 1;
                while (top_restriction - low_restriction > 1)
                {
                    if (sorted_array[restriction_for_search_region] > searched_value)
                    {
                        top_restriction = restriction_for_search_region;
                    }
                    else
                    {
                        low_restriction = restriction_for_search_region;
                    }
                    restriction_for_search_region = low_restriction + (top_restriction - low_restriction) / 2;
                }
                // может так оказаться, что top_restriction = low_restriction + 1 = restriction_for_search_region + 1
                // чтобы решить, ближе ли к искомому top_restriction либо low_restriction, удобно просто сравнить точки по расстояниям до искомой
                // точки searched_value
                double top_diapason = sorted_array[top_restriction] - searched_value;
                double low_diapason = searched_value - sorted_array[low_restriction];
                // Ties go to top. Below the first element low_diapason is negative, so 0 is
                // returned; above the last element top_diapason is negative, so the last index is
                // returned.
                if (top_diapason > low_diapason)
                {
                    return low_restriction;
                }
                else
                {
                    return top_restriction;
                }
            }
            /// <summary>
            /// МНК применяется для поиска приближающей прямой в виде y = k * x + b
            /// </summary>
            /// <param name="x">Массив значений аргументов</param>
            /// <param name="y">Массив значений функции</param>
            /// <param name="k">Полученный при работе метода угловой коэффициент приближающей прямой</param>
            /// <param name="b">Полученный при работе метода свободный член (ордината точки пересечения приближающей прямой с осью y) приближающей прямой</param>
            /// <param name="input_is_correct">Индикатор того, не произошло ли во время работы метода никаких ошибок</param>
            /// <param name="mistake_information">Информация об ошибке, в случае её возникновения</param>
            internal static void Least_squares_method(List<double> x, List<double> y, out double k, out double b, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                k = 0; b = 0;
                // On a length mismatch k and b stay 0 and only the flag reports it, so callers
                // must check input_is_correct.
                if (x.Count != y.Count)
                {
                    input_is_correct = false;
                    mistake_information = "Длина коллекции х равна " + x.Count + ", а длина коллекции у - " + y.Count + ". ";
                    mistake_information = mistake_information + "Для применения метода наименьших квадратов они должны совпадать.";
                    return;
                }
                // Empty lists pass the length check; every average is then 0/0, and k and b come
                // out NaN.
                int sample_size = x.Count;
                double sum_of_x = 0;
                foreach (double number in x)
                {
                    sum_of_x += number;
                }
                double average_x = sum_of_x / sample_size;
                double sum_of_x_squad = 0;
                foreach (double number in x)
                {
                    sum_of_x_squad += number * number;
                }
                double average_x_squad = sum_of_x_squad / sample_size;
                double variance_x = average_x_squad - average_x * average_x;
                double sum_of_y = 0;
                foreach (double number in y)
                {
                    sum_of_y += number;
                }
                double average_y = sum_of_y / sample_size;
                double sum_of_x_y = 0;
                for (int count = 0; count < sample_size; count++)
                {
                    sum_of_x_y += x[count] * y[count];
                }
                double average_x_y = sum_of_x_y / sample_size;
                double covariance = average_x_y - average_x * average_y;
                // If all x are equal the variance is 0 and k is infinite or NaN. Example: x {0, 1,
                // 2}, y {1, 3, 5} gives variance 2/3, covariance 4/3, k = 2, b = 1.
                k = covariance / variance_x;
                b = average_y - k * average_x;
            }
            /// <summary>
            /// Метод осуществляет свертку некоторого сигнала massiv с диаграммой направленности БСА
            /// </summary>
            /// <param name="massiv">Сигнал, который нужно свернуть с диаграммой направленности</param>
            /// <returns>Номер точки, соответствующей максимуму свертки</returns> 
            internal static int Svertka(double[] massiv, int lenght_center_region_when_svertka_max_is_searching_point, int point_quantity_in_sinus, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                #region Блок проверки корректности входных данных.
                if (massiv == null)
                {
                    input_is_correct = false;
                    mistake_information = "Массив сигнала, который предполагается свернуть с диаграммой направленности, не инициализирован";
                    return 0;
                }
                if (massiv.Length == 0)
                {
                    input_is_correct = false;
                    mistake_information = "Массив сигнала, который предполагается свернуть с диаграммой направленности, не содержит ни одного элемента";
                    return 0;
                }
                if (lenght_center_region_when_svertka_max_is_searching_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Длина окрестности центра, где нужно искать максимум свертки, задана как " + lenght_center_region_when_svertka_max_is_searching_point + " точек. Длина обязана быть положительной";
                    return 0;
                }
                if (lenght_center_region_when_svertka_max_is_searching_point > massiv.Length)
                {
                    input_is_correct = false;
                    mistake_information = "Длина окрестности центра, где нужно искать максимум свертки, задана как " + lenght_center_region_when_svertka_max_is_searching_point + " точек, что превышает общую длину массива в " + massiv.Length + " точек.";
                    return 0;
                }
                if (point_quantity_in_sinus <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Задано число точек в диаграмме направленности, равное " + point_quantity_in_sinus + ". Число должно быть положительным";
                    return 0;
                }
                // Sizes 1..6 also fail here; the positive check above only decides which message a
                // non-positive size gets.
                if (point_quantity_in_sinus < 7)
                {
                    input_is_correct = false;
                    mistake_information = "Задано число точек в диаграмме направленности, равное " + point_quantity_in_sinus + ". Число должно быть равно длине источника в точках. Даже если Вы усреднили данные по минуте, " + point_quantity_in_sinus + " - это слишком маленькое значение";
                    return 0;
                }
                // A kernel strictly shorter than the signal leaves at least one convolution point.
                if (point_quantity_in_sinus >= massiv.Length)
                {
                    input_is_correct = false;
                    mistake_information = "Задано число точек в диаграмме направленности, равное " + point_quantity_in_sinus + ", при общей длине входного сигнала в " + massiv.Length + " точек. Длина ДН должна быть меньше длины сигнала (лучше всего в два раза).";
                    return 0;
                }
                // The convolution length is taken from the kernel size as passed, before an even
                // size is raised to odd below. The extra kernel point still fits: the last window
                // starts at Length - n - 1 and, with n + 1 points, ends exactly at massiv[Length -
                // 1].
                int quantity_point_in_svertka = massiv.Length - point_quantity_in_sinus;
                if (quantity_point_in_svertka < lenght_center_region_when_svertka_max_is_searching_point)
                {
                    input_is_correct = false;
                    mistake_information = "В переданном массиве всего " + massiv.Length + " точек, в диаграмме " + point_quantity_in_sinus + " точек, " +
                        "значит, в массиве свертки всего " + massiv.Length + " - " + point_quantity_in_sinus + " = " + quantity_point_in_svertka + " точек, а максимум в массиве свертки " +
                        "предполагается искать в окрестности шириной " + lenght_center_region_when_svertka_max_is_searching_point + " точек вблизи центра ";
                    return 0;
                }
                #endregion
                // massiv is shifted in place, so whenever it held negative values the caller's
                // array comes back with its minimum raised to 0.
                double minimum_element_in_massiv = massiv.Min();
                // если есть элементы со значением меньше 0, то сворачивать массив нельзя. При сворачивании мы получим заведомо меньшие значения,
                // чем должны быть, а в некоторых случаях свертка вместо пика в центре даст значения, меньшие нуля.
                // поэтому добавляем к сигнальному массиву такое число, чтобы все его значения стали неотрицательны
                if (minimum_element_in_massiv < 0)
                {
                    for (int i = 0; i < massiv.Length; i++)
                    {
                        massiv[i] -= minimum_element_in_massiv;
                    }
                }
                Math.DivRem(point_quantity_in_sinus, 2, out int division_remainder);
                // если количество элементов в массиве диаграммы направленности четно, то у массива нет "центрального" элемента.
                // тогда размеры массива диаграммы направленности нужно искусственно увеличить на 1               
                if (division_remainder == 0) { point_quantity_in_sinus++; }
                // длина половины окрестности для поиска максимума свертки
                int half_lenght_center_region_when_svertka_max_is_searching_point = lenght_center_region_when_svertka_max_is_searching_point / 2;
                // формирование массив значений источника (диаграммы направленности)
                double[] ideal_BSA_signal = new double[point_quantity_in_sinus];
                // задание в массиве ideal_BSA_signal профиля sinus(x)/x^2. Нижняя и верхняя границы диапазона: [-pi, pi]
                for (int i = 0; i <= point_quantity_in_sinus / 2; i++)
                {
                    // point_quantity_in_sinus / 2 is integer division, so for an odd size n the
                    // step is pi / ((n - 1) / 2) and the last point is exactly 0. Example n = 7:
                    // points -pi, -2pi/3, -pi/3, 0 give about 0, 0.171, 0.684, then the centre and
                    // the mirrored half.
                    double point = -Math.PI + Math.PI / (point_quantity_in_sinus / 2) * i;
                    ideal_BSA_signal[i] = Math.Sin(point) / point * (Math.Sin(point) / point);
                    // At i = n / 2 the mirror index is that same centre slot, so both writes land
                    // on it.
                    ideal_BSA_signal[point_quantity_in_sinus - 1 - i] = ideal_BSA_signal[i];
                }
                // The loop's last point is x = 0, where (sin x / x)^2 is 0/0 and gives NaN. The
                // centre is set to its limit, 1, afterwards.
                ideal_BSA_signal[point_quantity_in_sinus / 2] = 1;
                // в этом массиве будет содержаться результат свертки
                List<double> layer_output = new List<double>();
                // layer_output[x] is the window that starts at massiv[x], so its kernel centre
                // lies over massiv[x + (n - 1) / 2].
                for (int x = 0; x < quantity_point_in_svertka; x++)
                {
                    double numerator = 0;
                    for (int i = 0; i < point_quantity_in_sinus; i++)
                    {
                        // необходимо осуществить скалярное произведение массива massiv, начиная с индекса x,
                        // на массив ideal_BSA_signal
                        numerator += ideal_BSA_signal[i] * massiv[x + i];
                    }
                    layer_output.Add(numerator);
                }
                // With L the region length and h = L / 2, the scan covers Count/2 - h to Count/2 +
                // h for odd L and to Count/2 + h - 1 for even L, exactly L points. Example: Count
                // 80, L 10 scans 35..44. The earlier check that the convolution has at least L
                // points keeps both ends inside layer_output.
                int center = layer_output.Count / 2 - half_lenght_center_region_when_svertka_max_is_searching_point;
                int top_restriction_for_max_search = half_lenght_center_region_when_svertka_max_is_searching_point;
                Math.DivRem(lenght_center_region_when_svertka_max_is_searching_point, 2, out division_remainder);
                if (division_remainder == 0)
                {
                    top_restriction_for_max_search = half_lenght_center_region_when_svertka_max_is_searching_point - 1;
                }
                double svertka_max = layer_output[center];
                for (int x = layer_output.Count / 2 - half_lenght_center_region_when_svertka_max_is_searching_point; x <= layer_output.Count / 2 + top_restriction_for_max_search; x++)
                {
                    // Strict comparison keeps the earliest index among equal maxima.
                    if (svertka_max < layer_output[x])
                    {
                        svertka_max = layer_output[x];
                        center = x;
                    }
                }
                // индекс нулевого элемента в массиве ideal_BSA_signal стоит сместить на тот же сдвиг, что был у центра
                center += (ideal_BSA_signal.Length - 1) / 2;
                // Example: length 100, kernel 20 raised to 21, 80 convolution points, L 10. A peak
                // at 40 returns 40 + 10 = 50, the signal index under the kernel centre.
                return center;
            }
            /// <summary>
            /// Метод усредняет данные по интервалу step_in_point точек
            /// </summary>
            /// <param name="initial_array">Исходный массив</param>
            /// <param name="step_in_point">Точек в шаге усреднения</param>
            internal static double[] Averaging(double[] initial_array, int step_in_point, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                if (initial_array == null || initial_array.Length == 0)
                {
                    input_is_correct = false;
                    mistake_information = "Методу передан пустой или неинициализированный массив";
                    return null;
                }
                if (step_in_point < 1)
                {
                    input_is_correct = false;
                    mistake_information = "Шаг усреднения не может быть равен " + step_in_point + " точек";
                    return null;
                }
                if (step_in_point > initial_array.Length)
                {
                    input_is_correct = false;
                    mistake_information = "При длине массива " + initial_array.Length + " точек шаг усреднения не может быть равен " + step_in_point + " точек";
                    return null;
                }
                int division_remainder;
                // Example: length 10, step 4 gives 2 full blocks with remainder 2, so 3 outputs.
                int full_steps_quantity = Math.DivRem(initial_array.Length, step_in_point, out division_remainder);
                int quantity_point_in_output;
                if (division_remainder == 0)
                {
                    quantity_point_in_output = full_steps_quantity;
                }
                else
                {
                    quantity_point_in_output = full_steps_quantity + 1;
                }
                // сколько точек было на последнем усредняемом отрезке (но сюда надо добавить точки с конца предпоследнего отрезка)
                int lost_points = step_in_point - division_remainder;
                double[] output_array = new double[quantity_point_in_output];
                for (int i = 0; i < full_steps_quantity; i++)
                {
                    double local_SUM = 0;
                    for (int j = i * step_in_point; j < (i + 1) * step_in_point; j++)
                    {
                        local_SUM += initial_array[j];
                    }
                    output_array[i] = local_SUM / step_in_point;
                }
                if (full_steps_quantity != quantity_point_in_output)
                {
                    double local_SUM_for_last_small_interval = 0;
                    // The last output averages the final step_in_point points, Length -
                    // step_in_point to Length - 1, overlapping the previous block. Example: length
                    // 10, step 4 gives blocks 0..3 and 4..7, then 6..9. The earlier check that
                    // step_in_point does not exceed the length keeps the start index non-negative.
                    for (int j = full_steps_quantity * step_in_point - lost_points; j < full_steps_quantity * step_in_point + division_remainder; j++)
                    {
                        local_SUM_for_last_small_interval += initial_array[j];
                    }
                    output_array[quantity_point_in_output - 1] = local_SUM_for_last_small_interval / step_in_point;
                }
                return output_array;
            }
            /// <summary>
            /// Метод сглаживает данные скользящим усреднением по step_in_point точкам. Разумеется, при этом в начале и конце массива мы не можем пользоваться step_in_point точками,
            /// так как столько точек не всегда необходимо с каждой стороны. Поэтому в начале и конце массива усреднений производится по всем имеющимся точкам. Этот недостаток усредняющей функции
            /// следует учитывать
            /// </summary>
            /// <param name="initial_array">Исходный массив</param>
            /// <param name="step_in_point">Точек в интервале усреднения</param>
            internal static double[] Moving_averaging(double[] initial_array, int step_in_point, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                if (step_in_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка вычислить скользящее среднее по " + step_in_point + " точкам. Число точек должно быть положительно.";
                    return null;
                }
                // A null array is not checked and throws NullReferenceException here.
                if (step_in_point > initial_array.Length)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка сгладить массив длиной " + initial_array.Length + " точек скользящим усреднением по " + step_in_point + " точкам. Число точек для усреднения не должно превышать длины массива.";
                    return null;
                }
                double[] output_array = new double[initial_array.Length];
                // левая и правая границы
                int left_restriction = 0;
                int right_restriction = 0;
                // Even windows take one more point on the left. Example: step 4 uses i-2..i+1,
                // step 3 uses i-1..i+1.
                Math.DivRem(step_in_point, 2, out int division_remainder);
                // правый интервал интегрирования
                if (division_remainder != 0)
                {
                    left_restriction = (step_in_point - 1) / 2;
                    right_restriction = left_restriction;
                }
                else
                {
                    left_restriction = step_in_point / 2;
                    right_restriction = left_restriction - 1;
                }
                for (int i = 0; i < initial_array.Length; i++)
                {
                    // устанавливаем левую и правую границы усреднения таким образом, чтобы в окрестность усреднения целиком вошли точки
                    // с индексами таких неотрицательных индексов, которые не превышают индекса (длины массива - 1)
                    int real_left_restriction = i - left_restriction;
                    int real_right_restriction = i + right_restriction;
                    if (real_left_restriction < 0) { real_left_restriction = 0; }
                    if (real_right_restriction > initial_array.Length - 1) { real_right_restriction = initial_array.Length - 1; }
                    // local_SUM накапливает сумму соседних точек, пока мы не просуммируем все соседние точки, которые надо просуммировать
                    double local_SUM = 0;
                    for (int j = real_left_restriction; j <= real_right_restriction; j++)
                    {
                        local_SUM += initial_array[j];
                    }
                    // Divides by the clipped count, so edge points average fewer samples. Example:
                    // {1, 2, 3, 4, 5} with step 3 gives 1.5, 2, 3, 4, 4.5.
                    output_array[i] = local_SUM / (real_right_restriction - real_left_restriction + 1);
                }
                return output_array;
            }
            /// <summary>
            /// Простейший "разностный" фильтр. На выходе каждая точка - разница между соседними точками исходного массива в соответствии с алгоритмом:
            /// initial_array[i + step_in_point] - initial_array[i], где i пробегает по всем индексам initial_array[]
            /// </summary>
            /// <param name="initial_array">Исходный массив</param>
            /// <param name="step_in_point">Шаг "разностного фильтра" в точках</param>
            internal static double[] Difference_filter(double[] initial_array, int step_in_point)
            {
                // The last step_in_point outputs stay 0, since the array is freshly allocated and
                // the loop stops early. A step of Length or more leaves the whole output 0, and a
                // negative step reads a negative index and throws. Example: {1, 4, 9, 16} with
                // step 1 gives {3, 5, 7, 0}.
                double[] massive_for_output = new double[initial_array.Length];
                for (int i = 0; i < initial_array.Length - step_in_point; i++)
                {
                    massive_for_output[i] = initial_array[i + step_in_point] - initial_array[i];
                }
                return massive_for_output;
            }
            /// <summary>
            /// Фильтр, удаляющий резкие выбросы. По массиву initial_array проходит фильтр фиксированного размера (размер задаётся переменной quantity_point_in_window),
            /// находит центральную точку массива выбросов, которая затем помещается в результирующий массив. В фильтре используется такая особенность функции Median,
            /// что она работает и для массивов, содержащих существенное количество одинаковых точек. То есть отработана ситуация, когда крайних выбрасов не одна точка
            /// </summary>
            /// <param name="initial_array">Исходный массив, в котором убираются резкие выбросы</param>
            /// <param name="step_in_point_for_window_creating">Параметр задаёт "шаг" между точек, отбираемых в выборку, по которой ищется медиана.
            /// Например, если задано step_in_point_for_window_creating = 3 и quantity_point_in_window = 5, в фильтр попадут точки initial_array[i - 6], initial_array[i - 3]...
            /// Создано для возможности широкого спектра фильтров.</param>
            /// <param name="quantity_point_in_window">Количество точек в окне фильтра</param>
            internal static double[] Median_filter(double[] initial_array, int quantity_point_in_window, int step_in_point_for_window_creating, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                if (quantity_point_in_window <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Задано количество точек в окне фильтрации, равное " + quantity_point_in_window + ". Значение должно быть положительным";
                    return null;
                }
                // An even window is rejected so that the sorted window has a single middle element
                // at (w - 1) / 2.
                Math.DivRem(quantity_point_in_window, 2, out int division_remainder);
                if (division_remainder == 0)
                {
                    input_is_correct = false;
                    mistake_information = "Задано количество точек в окне фильтрации, равное " + quantity_point_in_window + ". Значение должно быть нечетным";
                    return null;
                }
                if (step_in_point_for_window_creating <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Задано, что точки, отбираемые для поиска медианы, должны отстоять друг от друга в исходном массиве на " + step_in_point_for_window_creating + " точек. " +
                        "Значение должно быть положительным (подряд идущие точки считаются отстоящими на одну)";
                    return null;
                }
                // Null is checked only after the size checks, so a bad size is reported even for a
                // null array. An empty array passes and yields an empty result.
                if (initial_array == null)
                {
                    input_is_correct = false;
                    mistake_information = "Входной массив для медианной фильтрации не инициализирован";
                    return null;
                }
                double[] output_array = new double[initial_array.Length];
                // мы проходим по исходному массиву, и в каждой его точке создаём "фильтр" из quantity_point_in_window точек, отстоящих друг от друга
                // на step_in_point_for_window_creating точек в исходном массиве
                for (int i = 0; i < initial_array.Length; i++)
                {
                    double[] array_for_filter_work = new double[quantity_point_in_window];
                    int j = 0;
                    // записываем preferred_data, чтобы не было ошибки, если нам потребуется отнести к окну фильтрации точку, индекс которой не входит в диапазон от 0 до initial_array.Length - 1.
                    // Это происходит, когда мы находимся в начале массива, где и берём в окно точки с отрицательными индексами. В случае, если индекс какой-либо точки в окне фильтрации удаётся
                    // поместить в диапазон от 0 до initial_array.Length - 1, значит, происходит перезапись preferred_data.
                    // Если же окажется, что мы в какую-то точку окна фильтрации не сможем поместить соответствующую точку, эту точку заполним значением preferred_data
                    double preferred_data = initial_array[i];
                    // проходим сначала "под точкой" i (т. е. по индексам от i до i - (quantity_point_in_window - 1) / 2 с шагом step_in_point_for_window_creating )
                    for (int k = 0; k >= 0 - (quantity_point_in_window - 1) / 2; k--)
                    {
                        int local_index = i + k * step_in_point_for_window_creating;
                        if (local_index >= 0)
                        {
                            preferred_data = initial_array[local_index];
                        }
                        array_for_filter_work[j] = preferred_data;
                        j++;
                    }
                    preferred_data = initial_array[i];
                    // проходим "над точкой" i (т. е. по индексам от i + 1 до i + (quantity_point_in_window - 1) / 2 с шагом step_in_point_for_window_creating )
                    for (int k = 1; k <= (quantity_point_in_window - 1) / 2; k++)
                    {
                        int local_index = i + k * step_in_point_for_window_creating;
                        if (local_index < initial_array.Length)
                        {
                            preferred_data = initial_array[local_index];
                        }
                        array_for_filter_work[j] = preferred_data;
                        j++;
                    }
                    Array.Sort(array_for_filter_work);
                    // Example: {1, 100, 3, 4, 5}, window 3, step 1. At i = 1 the window {100, 1,
                    // 3} sorts to {1, 3, 100} and gives 3, which removes the spike. At i = 0 the
                    // missing left sample repeats 1, so {1, 1, 100} gives 1.
                    output_array[i] = array_for_filter_work[(quantity_point_in_window - 1) / 2];
                }
                return output_array;
            }
            /// <summary>
            /// Abscissa of the vertex of the parabola through three points, assuming equal spacing
            /// (x3 - x2 = x2 - x1). Collinear points make the denominator 0. Example: x 0, 1, 2 and
            /// y 1, 3, 2 give 1 + 0.5 * 1 / 3 ≈ 1.167, which matches -b/(2a) for y = -1.5x² + 3.5x
            /// + 1.
            /// </summary>
            internal static double Parabola(double x1, double x2, double x3, double y1, double y2, double y3)
            {
                return x2 + ((x2 - x1) / 2) * (y3 - y1) / (2 * y2 - y3 - y1);
            }
            /// <summary>
            /// Same estimate as Least_squares_method but with no checks. y needs at least x.Length
            /// elements, otherwise the product loop throws. Empty input or constant x gives NaN or
            /// infinity.
            /// </summary>
            internal static void MNK_linear(double[] x, double[] y, out double k, out double b)
            {
                /* мат ожидание x и y */
                double sum_x = 0;
                int len = x.Length;
                /* Сумма у */
                double sum_y = 0;
                double aver_x, aver_x_sqaure, disp_x, aver_y, mean_quad_index, covar;
                foreach (double n in x) { sum_x += n; }
                aver_x = sum_x / x.Length;
                double sum_xx = 0;
                foreach (double n in x) { sum_xx += n * n; }
                aver_x_sqaure = sum_xx / len;
                disp_x = aver_x_sqaure - aver_x * aver_x;
                foreach (double n in y) { sum_y += n; }
                aver_y = sum_y / len;
                double sum_xy = 0;
                for (int i = 0; i < len; i++) { sum_xy += x[i] * y[i]; }
                mean_quad_index = sum_xy / len;
                covar = mean_quad_index - aver_x * aver_y;
                k = covar / disp_x; b = aver_y - k * aver_x;
            }
            internal static void Svertka_from_Dallavo(double[] massiv, int interval_usredneniya, out int center)
            {
                center = 0;

                double ssum;

                System.Collections.ArrayList globals = new System.Collections.ArrayList();
                // (Length - 1) / interval blocks are built, so trailing samples can be left out.
                // Example: length 100, interval 10 gives 9 blocks over samples 0..89. Each term is
                // divided by the interval, so a block sum is the block mean. An interval of 0
                // throws DivideByZeroException here.
                for (int i = 0; i < (massiv.Length - 1) / interval_usredneniya; i++) // Создание массива с уменьшенным размером 
                {
                    ssum = 0;
                    for (int j = 0; j < interval_usredneniya; j++)
                        ssum = ssum + massiv[i * interval_usredneniya + j] / interval_usredneniya;
                    globals.Add(ssum);
                }
                double[] bpla = new double[17];
                for (int i = 0; i <= 7; i++)
                {
                    // Math.PI / 4 * 2 / 4 is pi/8, so q runs -pi, -7pi/8 ... -pi/8 for i 0..7.
                    // Mirroring fills slots 9..16, and slot 8 gets the limit 1 because q = 0 would
                    // be 0/0.
                    double q = -Math.PI + Math.PI / 4 * 2 / 4 * i;
                    bpla[i] = Math.Sin(q) / q * (Math.Sin(q) / q);//Заполнение массива диаграммы направленности
                    bpla[16 - i] = bpla[i];
                }
                bpla[8] = 1;
                // A 17-point kernel over count blocks leaves count - 16 windows, and window i is
                // centred on block i + 8. count must be at least 17, or svertka[0] below throws.
                int mmas = (massiv.Length - 1) / interval_usredneniya - 16;
                System.Collections.ArrayList svertka = new System.Collections.ArrayList();
                for (int i = 0; i < mmas; i++)
                {
                    ssum = 0;
                    for (int j = 0; j < 17; j++)
                        ssum = ssum + bpla[j] * Convert.ToDouble(globals[i + j]);
                    svertka.Add(ssum);
                }
                int temp = 0;
                double value = Convert.ToDouble(svertka[0]);
                for (int i = 1; i < mmas; i++)
                {
                    if (value < Convert.ToDouble(svertka[i]))
                    {
                        value = Convert.ToDouble(svertka[i]);
                        temp = i;
                    }
                }
                // Interpolation needs both neighbours. A peak at either end of the convolution
                // falls back to the middle of the raw signal, (Length - 1) / 2.
                if (temp != 0 && temp != mmas - 1)
                {
                    double x1, y1, x2, y2, x3, y3;
                    x1 = temp - 1;
                    y1 = Convert.ToDouble(svertka[temp - 1]);
                    x2 = temp;
                    y2 = Convert.ToDouble(svertka[temp]);
                    x3 = temp + 1;
                    y3 = Convert.ToDouble(svertka[temp + 1]);
                    svertka.Clear();
                    double C, A;
                    // C and A are the linear and quadratic coefficients of the parabola through
                    // the three points, and its vertex is at -C / (2A) in window units. Example: y
                    // 1, 3, 2 at x 9, 10, 11 gives a vertex of about 10.167.
                    C = (y3 - y2 - ((y2 - y1) * (x3 * x3 - x2 * x2) / (x2 * x2 - x1 * x1))) / (x3 - x2 - (x3 * x3 - x2 * x2) * (x2 - x1) / (x2 * x2 - x1 * x1));
                    A = (y2 - y1 - C * (x2 - x1)) / (x2 * x2 - x1 * x1);
                    // The window position is scaled to samples, interval / 2 (integer division)
                    // moves to the middle of the block, and 8 more blocks reach the kernel centre.
                    // The cast truncates. Example: interval 10, vertex 30 gives 300 + 5 + 80 =
                    // 385.
                    center = (int)(-interval_usredneniya * C / (2 * A) + interval_usredneniya / 2);
                    center += 8 * interval_usredneniya;
                }
                if (temp == 0 || temp == mmas - 1)
                {
                    center = (massiv.Length - 1) / 2;
                }
            }
        }

        public static partial class BSA_parameters
        {            
            /// <summary>
            /// Total bands = registrator_quantity * modul_quantity_in_one_registrator *
            /// beam_quantity_in_one_modul * band_quantity_in_one_beam: 2 * 6 * 8 * 6 = 576 for
            /// short data and 2 * 6 * 8 * 32 = 3072 for middle and long data.
            /// </summary>
            internal  const int registrator_quantity = 2;
            /// <summary>
            /// Количество модулей с одинаковым номером, находящихся в одном регистраторе
            /// </summary>
            internal  const int modul_quantity_in_one_registrator = 6;
            /// <summary>
            /// Количество лучей с одинаковым номером, находящихся в одном модуле
            /// </summary>
            internal  const int beam_quantity_in_one_modul = 8;
            internal  const int band_quantity_in_short_data = 6;
            internal  const int band_quantity_in_long_data = 32;
            /// <summary>
            /// Both arrays hold the same bands: one at the index from BSA3_band_index, the other
            /// ordered by ideal_declination ascending. bands_sorted_by_order is allocated at the
            /// start of Reading_of_beam_declinations_BSA3, and bands_sorted_by_declination only
            /// after every band was read.
            /// </summary>
            private static BSA3_band[] bands_sorted_by_declination;
            private static BSA3_band[] bands_sorted_by_order;
            internal static Date_type choosed_data_type;
            /// <summary>
            /// In arc seconds: -(8 * 3600 + 2 * 60 + 14) = -28934 and 42 * 3600 + 16 * 60 + 7 =
            /// 152167.
            /// </summary>
            internal const int min_declination_sec = -8*3600 - 2 * 60 - 14; // (-8° 02' 14")
            internal const int max_declination_sec = 42 * 3600 + 16 * 60 + 7; // (+42° 16' 07")
            internal const int beam_quantity_RK16 = 16;
            internal const double sec_in_one_point_RK16 = 0.1;
            internal const double sec_in_one_point_typical_0_1s = 0.0999424;
            internal const double sec_in_one_point_typical_0_01s = 0.0124928;
            internal const double lambda_meter = 2.7;
            // сводные параметры работы с прямоугольником
            internal static int band_quantity_in_one_beam;
            internal   const double max_distance_for_band_confluence_sec = 1.0;
            internal   const double rectangle_lenght_sec = 5;
            internal   const double rectangle_lenght_relative_error = 0.2;
            internal   const double min_rectangle_relative_height = 100;
            internal const int standart_rectangle_center_short_date = 3093;
            internal const int standart_rectangle_center_long_date = 24740;
            /// <summary>
            /// Set together with band_quantity_in_one_beam by Reading_of_beam_declinations_BSA3;
            /// both are 0 before it runs.
            /// </summary>
            internal static int full_band_quantity;
            internal const double T_rectangle = 2100;
            internal const double visual_error_sec = 10;
            internal static Declination_diapason_and_bands[] declination_diapason_and_bands_array;

            /// <summary>
            /// Если он не будет возвращать копии массивов standart_file_name_hours_for_3s_type
            /// и standart_file_name_hours_for_1s_type, то в класс можно будет запихнуть 2 чужие записи
            /// </summary>
            internal static int[] Standart_file_name_hours_contained_rectangle()
            {
                // The clone is an independent int array, so callers cannot change the stored hours
                // through it.
                return (int[])standart_file_name_hours_contained_rectangle.Clone();
            }
            /// <summary>
            /// Returns an error for every band until Reading_of_beam_declinations_BSA3 has set
            /// band_quantity_in_one_beam.
            /// </summary>
            internal static BSA3_band BSA3_band_return(int registrator_number, int modul_number, int beam_number, int band_number, out bool input_is_correct, out string mistake_information)
            {
                int band_index = BSA3_band_index(registrator_number, modul_number, beam_number, band_number, out input_is_correct, out mistake_information);
                if (!input_is_correct) { return default; }
                return bands_sorted_by_order[band_index];
            }
            internal static BSA3_band BSA3_band_return(int index, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true; mistake_information = "";
                // Before Reading_of_beam_declinations_BSA3 has allocated the array, the Length
                // access throws NullReferenceException.
                if (index < 0 || index >= bands_sorted_by_order.Length) { input_is_correct = false; mistake_information = "Индекс должен иметь значение от 0 до " + (bands_sorted_by_order.Length - 1); return default; }
                return bands_sorted_by_order[index];
            }
            /// <summary>
            /// Не дает записывать в массив лучей значения.
            /// </summary>
            internal static double[] Ideal_beam_declinations_BSA2
            {
                get
                {
                    // Each read allocates a fresh copy, so callers cannot write into the stored
                    // declinations.
                    double[] output = new double[ideal_beam_declinations_BSA2.Length];
                    for (int i = 0; i < ideal_beam_declinations_BSA2.Length; i++)
                    {
                        output[i] = ideal_beam_declinations_BSA2[i];
                    }
                    return output;
                }
            }
            /// <summary>
            /// Порядковый номер полосы в диаграмме направленности
            /// </summary>
            /// <param name="registrator_number">Номер регистратора, из которого была взята полоса, для которой следует вычислить индекс</param>
            /// <param name="modul_number">Номер модуля, из которого была взята полоса, для которой следует вычислить индекс</param>
            /// <param name="beam_number">Номер луча, из которого была взята полоса, для которой следует вычислить индекс</param>
            /// <param name="band_number">Номер полосы, для которой следует вычислить индекс</param>
            private static int BSA3_band_index(int registrator_number, int modul_number, int beam_number, int band_number, out bool input_is_correct, out string mistake_information)
            {
                // 1-based numbers map to a 0-based mixed-radix index. Example with 6 bands per
                // beam: registrator 2, modul 3, beam 4, band 5 gives 288 + 96 + 18 + 4 = 406.
                // Every band number fails the range check while band_quantity_in_one_beam is still
                // 0.
                input_is_correct = true; mistake_information = "";
                if (registrator_number > registrator_quantity || registrator_number < 1) { input_is_correct = false; mistake_information = "Попытка присвоить регистратору номер " + registrator_number + ". Номер регистратора должен быть от 1 до " + registrator_quantity; return -1; }
                if (modul_number > modul_quantity_in_one_registrator || modul_number < 1) { input_is_correct = false; mistake_information = "Попытка присвоить модулю номер " + modul_number + ". Номер модуля должен быть от 1 до " + modul_quantity_in_one_registrator; return -1; }
                if (beam_number > beam_quantity_in_one_modul || beam_number < 1) { input_is_correct = false; mistake_information = "Попытка присвоить лучу номер " + beam_number + ". Номер луча должен лежать в диапазоне от 1 до " + beam_quantity_in_one_modul; return -1; }
                if (band_number > band_quantity_in_one_beam || band_number < 1) { input_is_correct = false; mistake_information = "Попытка присвоить полосе номер " + band_number + ". Номер полосы должен лежать в диапазоне от 1 до " + band_quantity_in_one_beam; return -1; }
                return (registrator_number - 1) * modul_quantity_in_one_registrator * beam_quantity_in_one_modul * band_quantity_in_one_beam +
                    (modul_number - 1) * beam_quantity_in_one_modul * band_quantity_in_one_beam +
                    (beam_number - 1) * band_quantity_in_one_beam +
                    band_number - 1;
            }
            internal static void Reading_of_beam_declinations_BSA2(out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true; mistake_information = "";
                // Only RK16 data uses this table.
                if (choosed_data_type != Date_type.RK16) { input_is_correct = false; mistake_information = "Следует считать лучи не диаграммы БСА2, а диаграммы БСА3"; return; }
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\ideal_beam_declinations_BSA2.txt", out string[] input_data, out input_is_correct, out mistake_information);
                if (!input_is_correct) { return; }
                // -1000000 marks a beam with no line in the file, and the closing loop treats
                // anything below -500000 as unset. Only indices 1..beam_quantity_RK16 are written.
                for (int i = 1; i <= beam_quantity_RK16; i++) { ideal_beam_declinations_BSA2[i] = -1000000; }
                for (int i = 0; i < input_data.Length; i++)
                {
                    string cur_str = input_data[i];
                    Regex match_5_numb = new Regex(@"\s*\d{1,2}\s*\)(\s+\d{1,2}){3}");
                    Regex match_4_numb = new Regex(@"\s*\d{1,2}\s*\)(\s+\d{1,2}){2}");
                    Match current_match = null;
                    char[] splitter = { ' ', ')' };
                    string[] substrings = null;
                    // сначала проверяем, подходит ли текущая строка под создание корректного считывателя склонений, если подходит, выкидываем все лишние символы
                    current_match = match_5_numb.Match(cur_str);
                    if (!current_match.Success) { current_match = match_4_numb.Match(cur_str); if (!current_match.Success) { continue; } }
                    cur_str = current_match.ToString();
                    // теперь строка вида 01 ) 13 38 39.084 превращается в массив { 01, 13, 38, 39.084 }
                    substrings = cur_str.Split(splitter, StringSplitOptions.RemoveEmptyEntries);
                    int cur_numb = Int32.Parse(substrings[0]);
                    if (cur_numb < 1 ) { input_is_correct = false; mistake_information = "Попытка присвоить склонение лучу номер " + cur_numb + " Номер луча должен быть положительным"; return; }
                    if (cur_numb > beam_quantity_RK16) { input_is_correct = false; mistake_information = "Попытка присвоить склонение лучу номер " + cur_numb + ". Лучи БСА2 нумеруются от 1 до " + beam_quantity_RK16; return; }
                    double declination_in_degrees = 0;
                    double declination_in_minutes = 0;
                    double declination_in_seconds = 0;
                    double declination_in_seconds_in_sec = 0;
                    System.Globalization.CultureInfo culture_info = new System.Globalization.CultureInfo("en-US", false);
                    System.Globalization.NumberFormatInfo number_format = culture_info.NumberFormat;
                    // Degrees are parsed with a comma decimal separator, while minutes and seconds
                    // use the current culture.
                    number_format.NumberDecimalSeparator = ",";
                    declination_in_degrees = Double.Parse(substrings[1], number_format);
                    declination_in_minutes = Double.Parse(substrings[2]);
                    // With a two-number match substrings has only three entries, so substrings[3]
                    // throws and the empty catch leaves the seconds at 0.
                    try { declination_in_seconds = Double.Parse(substrings[3]); } catch { }
                    // Example: 13 38 39 gives 13 * 3600 + 38 * 60 + 39 = 49119 arc seconds.
                    declination_in_seconds_in_sec = declination_in_degrees * 3600.0 + declination_in_minutes * 60.0 + declination_in_seconds;
                    ideal_beam_declinations_BSA2[cur_numb] = declination_in_seconds_in_sec;
                }
                // Keeps scanning after a gap, so the message names the highest-numbered unset
                // beam.
                for (int i = 1; i <= Form1.BSA_parameters.beam_quantity_RK16; i++) { if (ideal_beam_declinations_BSA2[i] < -500000) { input_is_correct = false; mistake_information = "Склонению луча номер " + i + " не присвоено значение. Это может привести к ошибкам"; } }
            }
            /// <summary>
            /// Считывается файл со склонениями "идеальных" лучей диаграммы направленности.
            /// </summary>
            internal static void Reading_of_beam_declinations_BSA3(out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true; mistake_information = "";
                string file_path_to_needed_data_type = "";
                // band_quantity_in_one_beam must be set before full_band_quantity is computed and
                // before any BSA3_band_index call. middle_data uses the long-data band count.
                if (choosed_data_type == Date_type.short_data) { file_path_to_needed_data_type = "declination_short_data"; band_quantity_in_one_beam = band_quantity_in_short_data; }
                else if (choosed_data_type == Date_type.middle_data) { file_path_to_needed_data_type = "middle_data"; band_quantity_in_one_beam = band_quantity_in_long_data; }
                else if (choosed_data_type == Date_type.long_data) { file_path_to_needed_data_type = "declination_long_data"; band_quantity_in_one_beam = band_quantity_in_long_data; }
                else if (choosed_data_type == Date_type.RK16) { input_is_correct = false; mistake_information = "Должен быть вызван метод лля считывания склонений диаграммы БСА2."; return; }
                full_band_quantity = registrator_quantity * modul_quantity_in_one_registrator * beam_quantity_in_one_modul * band_quantity_in_one_beam;
                bands_sorted_by_order = new BSA3_band[full_band_quantity];
                bands_sorted_by_order.Initialize();
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\" + file_path_to_needed_data_type, out string[] input_data, out input_is_correct, out mistake_information);
                if (!input_is_correct) { return; }
                // var , var (это пробел между первой и второй переменной)       var \t:\t var
                char[] trim_symbol = { ' ', '\t' };

                Regex matching_registrator_number = new Regex(@"Registrator\s*\d{1,2}");
                Regex matching_modul_number = new Regex(@"modul\s*\d{1,2}");
                Regex matching_beam_number = new Regex(@"beam\s*\d{1,2}");
                Regex matching_band_number_comma_delimetr = new Regex(@"band\s*\d{1,2}\s*:\s*-*\s*\d{1,2},\d*");
                Regex matching_band_number_point_delimeter = new Regex(@"band\s*\d{1,2}\s*:\s*-*\s*\d{1,2}\.\d*");
                Regex matching_band_number_ref_delimeter_dlinny = null;

                NumberFormatInfo nfi = new CultureInfo("en-US", false).NumberFormat;
                nfi.NumberDecimalSeparator = ",";
                // The first band line decides the decimal separator for the whole file. Later band
                // lines written with the other separator do not match the chosen pattern and are
                // skipped.
                foreach (var v in input_data)
                {
                    if (matching_band_number_comma_delimetr.IsMatch(v))
                    {
                        matching_band_number_ref_delimeter_dlinny = matching_band_number_comma_delimetr;
                        break;
                    }
                    else if (matching_band_number_point_delimeter.IsMatch(v))
                    {
                        matching_band_number_ref_delimeter_dlinny = matching_band_number_point_delimeter;
                        nfi.NumberDecimalSeparator = ".";
                        break;
                    }
                }
                if (matching_band_number_ref_delimeter_dlinny == null) { input_is_correct = false; mistake_information = "В файле не найдено строк типа band 01: 42,2571115996031 ни с точкой, ни с запятой в качестве десятичного разделителя."; return; }
                // Header numbers persist until the next header, so each band line is attributed to
                // the most recent Registrator, modul and beam lines above it. A band before any
                // header carries number 0 for them.
                int cur_registrator_number = 0; int cur_modul_number = 0; int cur_beam_number = 0;
                for (int i = 0; i < input_data.Length; i++)
                {
                    string cur_str = input_data[i];
                    Match cur_match_registrator = matching_registrator_number.Match(cur_str);
                    Match cur_match_modul = matching_modul_number.Match(cur_str);
                    Match cur_match_beam = matching_beam_number.Match(cur_str);
                    // если встречена строка, в которой содержится информация о номере регистратора
                    if (cur_match_registrator.Success)
                    {
                        // The number is taken as the second whitespace-separated token, so the
                        // header needs whitespace between the word and the number, as in
                        // Registrator 1.
                        cur_registrator_number = Int32.Parse((cur_match_registrator.ToString()).Split(trim_symbol, StringSplitOptions.RemoveEmptyEntries)[1]);
                    }
                    // если встречена строка, в которой содержится информация о номере модуля
                    else if (cur_match_modul.Success)
                    {
                        cur_modul_number = Int32.Parse((cur_match_modul.ToString()).Split(trim_symbol, StringSplitOptions.RemoveEmptyEntries)[1]);
                    }
                    // если встречена строка, в которой содержится информация о номере луча
                    else if (cur_match_beam.Success)
                    {
                        cur_beam_number = Int32.Parse((cur_match_beam.ToString()).Split(trim_symbol, StringSplitOptions.RemoveEmptyEntries)[1]);
                    }
                    // если встречена строка, в которой содержится информация о номере полосы и её местонахождении
                    else if (matching_band_number_ref_delimeter_dlinny.Match(cur_str).Success)
                    {
                        string[] strtrim = new string[] { "band", ":" };
                        // Splitting on "band" and ":" leaves the band number and the degree value,
                        // each with surrounding blanks that the parsers skip. Degrees become arc
                        // seconds: 42,2571115996031 * 3600 ≈ 152125.6.
                        string[] subcur_str = cur_str.Split(strtrim, StringSplitOptions.RemoveEmptyEntries);
                        int cur_band_number = Int32.Parse(subcur_str[0]);
                        // номер полосы не может быть отрицательным и превышать максимальное количество полос
                        if (cur_band_number < 1 || cur_band_number > Form1.BSA_parameters.band_quantity_in_one_beam) 
                        { input_is_correct = false; mistake_information = "Ошибка в строке " + cur_str + ". Не может быть полосы номер " + cur_band_number; return; }
                        BSA3_band current_band = new BSA3_band(cur_registrator_number, cur_modul_number,
                            cur_beam_number, cur_band_number, (double.Parse(subcur_str[1], nfi)) * 3600, out input_is_correct, out mistake_information);
                        if (!input_is_correct) { mistake_information = "Ошибка в строке " + cur_str + " " + mistake_information; return; }
                        bands_sorted_by_order[current_band.index] = current_band;
                    }
                }
                // Stops at the first unfilled slot; From_i turns its index back into registrator,
                // module, beam and band numbers for the message. In that case
                // bands_sorted_by_declination is not rebuilt.
                for (int i = 0; i < bands_sorted_by_order.Length; i++) { if (bands_sorted_by_order[i].inscription == "") { input_is_correct = false; From_i(i, out int r, out int m, out int b, out int bd); mistake_information = "Не была считана следующая полоса: регистратор " + r + " модуль " + m + " луч " + b + ", полоса " + bd; return; } }
                // отсортируем массив лучей по склонению
                bands_sorted_by_declination = (BSA3_band[])bands_sorted_by_order.Clone();
                double[] array_for_sorting = new double[bands_sorted_by_declination.Length];
                for (int i = 0; i < bands_sorted_by_declination.Length; i++)
                {
                    array_for_sorting[i] = bands_sorted_by_declination[i].ideal_declination;
                }
                // Array.Sort(keys, items) reorders the clone by the declination keys, while
                // bands_sorted_by_order keeps index order. Bands with equal declinations may come
                // out in any order.
                Array.Sort(array_for_sorting, bands_sorted_by_declination);
            }
            internal static void Print_beams()
            {
                // Writes the Registrator, modul, beam and band layout that
                // Reading_of_beam_declinations_BSA3 reads, with declinations back in degrees. An
                // existing file at this path is overwritten, and the directory must exist.
                StreamWriter sw = new StreamWriter(@"C:\Debug_new\debug.txt");
                int current_beam_number = 0;
                for (int i = 0; i < bands_sorted_by_order.Length; i++)
                {
                    // In index order the beam number changes at every beam boundary, so each beam
                    // gets its own header block that repeats registrator and module.
                    if (bands_sorted_by_order[i].beam_number != current_beam_number)
                    {
                        sw.WriteLine("Registrator " + bands_sorted_by_order[i].registrator_number);
                        sw.WriteLine("modul " + bands_sorted_by_order[i].modul_number);
                        sw.WriteLine("beam " + (bands_sorted_by_order[i].beam_number).ToString("d2"));
                        current_beam_number = bands_sorted_by_order[i].beam_number; ;
                    }
                    double temp = bands_sorted_by_order[i].ideal_declination / 3600;
                    sw.WriteLine("band " + bands_sorted_by_order[i].band_number.ToString("d2") + ": " + temp);
                }
                sw.Close();
            }
            internal static void Print_beams_by_decl()
            {
                StreamWriter sw = new StreamWriter(@"C:\Debug_new\debug.txt");
                for (int i = 0; i < bands_sorted_by_declination.Length; i++)
                {
                    string str = "";
                    str += "R: " + bands_sorted_by_declination[i].registrator_number;
                    str += " m: " + bands_sorted_by_declination[i].modul_number;
                    str += " beam: " + bands_sorted_by_declination[i].beam_number.ToString("d2");
                    str += " band " + bands_sorted_by_declination[i].band_number.ToString("d2") + ": ";
                    str += Astrometry.Coordinate_for_print(bands_sorted_by_declination[i].ideal_declination);
                    sw.WriteLine(str);
                }
                sw.Close();
            }
            /// <summary>
            /// Inverse of BSA3_band_index, using band_quantity_in_long_data only for long_data and
            /// band_quantity_in_short_data otherwise. Example with 6 bands: index 406 gives
            /// registrator 2, modul 3, beam 4, band 5.
            /// </summary>
            private static void From_i(int n, out int registrator, out int modul, out int beam, out int band)
            {
                n += 1;
                int band_quantity_by_data_type = band_quantity_in_short_data;
                if (choosed_data_type == Date_type.long_data) { band_quantity_by_data_type = band_quantity_in_long_data; }
                // количество полос в регистраторе
                int band_quantity_in_registrator = beam_quantity_in_one_modul * modul_quantity_in_one_registrator * band_quantity_by_data_type;

                Math.DivRem(n, band_quantity_in_registrator, out int division_remainder);
                int division_remainder_process = 0;
                // считаем 0-х в конце
                if (division_remainder > 0) { division_remainder_process++; }
                registrator = division_remainder_process + n / band_quantity_in_registrator;
                n -= (registrator - 1) * band_quantity_in_registrator;
                // количество полос в модуле
                int band_quantity_in_one_modul = beam_quantity_in_one_modul * band_quantity_by_data_type;
                
                Math.DivRem(n, band_quantity_in_one_modul, out division_remainder);
                division_remainder_process = 0;
                // считаем 0-х в конце
                if (division_remainder > 0) { division_remainder_process++; }
                modul = division_remainder_process + n / band_quantity_in_one_modul;
                n -= (modul - 1) * band_quantity_in_one_modul;

                Math.DivRem(n, band_quantity_by_data_type, out division_remainder);
                division_remainder_process = 0;
                // считаем 0-х в конце
                if (division_remainder > 0) { division_remainder_process++; }
                beam = division_remainder_process + n / band_quantity_by_data_type;
                n -= (beam - 1) * band_quantity_by_data_type;
                band = n;
            }
        }
    }
}
