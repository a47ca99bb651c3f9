using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace bsaips
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        /// <summary>
        /// Helpers for signal arrays. The checked methods report bad input through input_is_correct
        /// and mistake_information and return 0 or null instead of throwing.
        /// </summary>
        internal static class Data_processing
        {
           // поиск медианы в исходном массиве initial_array
           // предварительно сортирует массив по возрастанию
            static internal double Median(double[] initial_array)
            {
                // Sorts the caller's array in place, and an empty array throws on indexing.
                // Example: {3, 1, 2, 4} is sorted to 1, 2, 3, 4 and, being of even length, gives
                // (2 + 3) / 2 = 2.5.
                Array.Sort(initial_array);
                int remainder;
                Math.DivRem(initial_array.Length, 2, out remainder);
                if (remainder != 0) return initial_array[initial_array.Length / 2];
                else return (initial_array[initial_array.Length / 2] + initial_array[initial_array.Length / 2 - 1]) / 2.0;
            }

          // в отсортированном по возрастанию массиве sorted_array находит ту точку, которая ближе всех
          // к точке searched_value, и возвращает ее индекс
          // (identificator for the point that is the closest
          // to the point searched_value in the array sorted_array)
            static internal int Nearest_element_index(double[] sorted_array, double searched_value)
            {
                // The binary search keeps left_border and right_border around searched_value until
                // they are adjacent, then returns whichever is closer. The array must be in
                // ascending order, and a value beyond either end returns that end. Example: {1, 3,
                // 7} and 4 end with borders 1 and 2, distances 1 and 3, so the result is 1.
                int A = sorted_array.Length / 2;
                int left_border = 0;
                int right_border = sorted_array.Length - 1;
                while (right_border - left_border > 1)
                {
                    if (sorted_array[A] > searched_value) right_border = A;
                    else left_border = A;
                    A = left_border + (right_border - left_border) / 2;
                }
                double b = sorted_array[right_border] - searched_value;
                double c = searched_value - sorted_array[left_border];
                // At equal distance the right (larger) index wins.
                if (b > c) return left_border;
                else return right_border;
            }

          //метод наименьших квадратов для получения коэффициентов k и b
          // в приближающей прямой у = k*x+b
            static internal void Least_squares_method(List<double> x, List<double> y,
                out double k, out double b, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                k = 0;
                b = 0;
                // With unequal lengths, k and b stay 0. Equal lengths are not enough: empty lists
                // or identical x values make xx zero, and k becomes NaN or infinity rather than
                // throwing.
                if (x.Count != y.Count)
                {
                    input_is_correct = false;
                    mistake_information = "Длина коллекции х равна " + x.Count + ", а длина коллекции у - " + y.Count + ". ";
                    mistake_information += "Для применения метода наименьших квадратов они должны совпадать.";
                    return;
                }
               //используя формулы
               // k=(<xy> - <x><y>)/(<x*x>-(<x>)**2)
               // b=<y> - k<x>
                int N = x.Count;
                double sum = 0;
                foreach (double num in x) sum += num;
                double av_x = sum / N;
                double sum1 = 0;
                foreach (double num in x) sum1 += num * num;
                double xx = sum1 / N - av_x * av_x;
                double sum2 = 0;
                foreach (double num in y) sum2 += num;
                double av_y = sum2 / N;
                double sum3 = 0;
                for (int i = 0; i < N; i++) sum3 += x[i] * y[i];
                double xy = sum3 / N - av_x * av_y;
                // Example: x = {0, 1, 2} and y = {1, 3, 5} give av_x = 1, xx = 2/3, av_y = 3 and
                // xy = 4/3, so k = 2 and b = 1.
                k = xy / xx;
                b = av_y - k * av_x;
            }
                    
          // свертка массива massiv с диаграммой направленности (sin(x)/x)^2
          // создает массив свертки (List<double> svernutaya_kriva) длины massiv.Length
          // - point_quantity_in_sinus;
          // возвращает номер точки массива massiv, соответствующей максимуму свертки
          // (центру диаграммы направленности);
          // для создания массива свертки отрицательные значения в massiv сдвигаются 
          // в положительные, но дальше поиск ведется именно для этих сдвинутых значений
            static internal int Svertka(double[] massiv,
                int lenght_center_region_when_svertka_max_is_searching_point,
                int point_quantity_in_sinus, out bool input_is_correct, out string mistake_information)
            {
                // On success the return value is an index into massiv. All checks run before
                // massiv is touched, so a rejected call leaves the array unchanged.
                input_is_correct = true;
                mistake_information = "";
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
                    mistake_information = "Длина окрестности центра, где нужно искать максимум свертки, задана как " + lenght_center_region_when_svertka_max_is_searching_point +
                    " точек. Длина обязана быть положительной";
                    return 0;
                }
                if (lenght_center_region_when_svertka_max_is_searching_point > massiv.Length)
                {
                    input_is_correct = false;
                    mistake_information = "Длина окрестности центра, где нужно искать максимум свертки, задана как " + lenght_center_region_when_svertka_max_is_searching_point +
                        " точек, что превышает общую длину массива в " + massiv.Length + " точек.";
                    return 0;
                }
                if (point_quantity_in_sinus <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Задано число точек в диаграмме направленности, равное " + point_quantity_in_sinus +
                        ". Число должно быть положительным";
                    return 0;
                }
                if (point_quantity_in_sinus < 7)
                {
                    input_is_correct = false;
                    mistake_information = "Задано число точек в диаграмме направленности, равное " + point_quantity_in_sinus +
                        ". Число должно быть равно длине источника в точках. Даже если Вы усреднили данные по минуте, "
                        + point_quantity_in_sinus + " - это слишком маленькое значение";
                    return 0;
                }

                if (point_quantity_in_sinus >= massiv.Length)
                {
                    input_is_correct = false;
                    mistake_information = "Задано число точек в диаграмме направленности, равное " + point_quantity_in_sinus +
                        ", при общей длине входного сигнала в " + massiv.Length + " точек. Длина ДН должна быть "
                        + "меньше длины сигнала (лучше всего в два раза).";
                    return 0;
                }
                // This is computed from the count as passed, before it is made odd below. With an
                // even count the last window then ends exactly at index massiv.Length - 1; with an
                // odd one it ends a sample earlier.
                int massiv_svertki_length = massiv.Length - point_quantity_in_sinus;
                if (massiv_svertki_length < lenght_center_region_when_svertka_max_is_searching_point)
                {
                    input_is_correct = false;
                    mistake_information = "В переданном массиве всего " + massiv.Length + " точек, в диаграмме " +
                        point_quantity_in_sinus + " точек, значит, в массиве свертки всего " + massiv.Length +
                    " - " + point_quantity_in_sinus + " = " + (massiv.Length - point_quantity_in_sinus) +
                    " точек, а максимум в массиве свертки предполагается искать в окрестности шириной " +
                    lenght_center_region_when_svertka_max_is_searching_point + " точек вблизи центра ";
                    return 0;
                }

                //если мы здесь - все данные введены корректно
               // поиск минимального значения в массиве (и запись его в переменную nim)
                double nim = massiv.Min();

                //сдвигаем данные в положительную сторону, чтобы не было отрицательных значений
                if (nim < 0)
                {
                    // The shift writes back into the caller's array, so after a successful call
                    // the array holds the shifted values.
                    for (int i = 0; i < massiv.Length; i++)
                        massiv[i] = massiv[i] - nim;
                }

               // число точек в диаграмме направленности должно быть нечетным
                int remainder;
                Math.DivRem(point_quantity_in_sinus, 2, out remainder);
                // An even count is raised by one so the pattern has a single centre sample; 8
                // becomes 9.
                if (remainder == 0) point_quantity_in_sinus++; 
                int polovina_intervala_usredneniya = lenght_center_region_when_svertka_max_is_searching_point / 2;
                
                int result = 0; //результат функции
                double[] applepart = new double[point_quantity_in_sinus];//линия диаграммы направленности (обычно синус)

              // заполняем диаграмму направленности симметрично с обеих сторон
                for (int i = 0; i <= point_quantity_in_sinus / 2; i++)
                {
                    // Fills the left half from x = -π up to 0 in steps of π / (n / 2) and mirrors
                    // it. For n = 9 the step is π/4 and x runs -π, -3π/4, -π/2, -π/4, 0.
                    double x = -Math.PI + Math.PI / (point_quantity_in_sinus / 2) * i;
                    applepart[i] = Math.Sin(x) / x * (Math.Sin(x) / x);
                    applepart[point_quantity_in_sinus - 1 - i] = applepart[i];
                }
                // At the centre x is 0 and sin(x)/x is 0/0 (NaN), so the peak value 1 is set
                // explicitly.
                applepart[point_quantity_in_sinus / 2] = 1;

              // массив свертки позволяет отыскать положение, в котором интересующая нас часть сигнала наиболее
              // кореллирует с ДН
                List<double> svernutaya_kriva = new List<double>();
                double svertka = 0;
                for (int i = 0; i < massiv_svertki_length; i++)
                {
                    svertka = 0;
                    for (int j = 0; j < point_quantity_in_sinus; j++)
                    {
                        svertka += applepart[j] * massiv[i + j];
                    }
                    svernutaya_kriva.Add(svertka);
                }

              // поиск определённых границ, в которых будет
              // производиться поиск максимума
                int kvotient = polovina_intervala_usredneniya;
                // kvotient trims the upper search bound. For an odd signal length it becomes one
                // less, and it can reach -1 when the region length is 1.
                Math.DivRem(massiv.Length, 2, out remainder);
                if (remainder != 0) kvotient = polovina_intervala_usredneniya - 1;

              //поиск максимума свёрнутой кривой
              //max - максимальное значение функции
              //max_index - его индекс в функции
                double max = svernutaya_kriva[polovina_intervala_usredneniya];
                int max_index = polovina_intervala_usredneniya;
                
                // The Min cap keeps the upper bound inside the list when kvotient is 0 or -1. The
                // start index is always below Count because the region length never exceeds
                // massiv_svertki_length.
                for (int i = polovina_intervala_usredneniya; i <= Math.Min(svernutaya_kriva.Count - kvotient, svernutaya_kriva.Count - 1); i++)
                {
                    // The strict comparison keeps the first of equal maxima.
                    if (max < svernutaya_kriva[i])
                    {
                        max = svernutaya_kriva[i];
                        max_index = i;
                    }
                }

             // центр ДН смещен относительно начала окна свертки на половину длины ДН
                result = max_index + (applepart.Length - 1) / 2;

                // Example: max_index 20 with a 9-point window returns 20 + 4 = 24.
                return result;
            }
           

          //////////////////////////////////
         // Fundamentals of MATLAB program
        // (not necessary elements of bsaips project: do not need to define their inputs - outputs as correct/not correct)
          
          // метод, усредняющий данные по шагу step_in_point
            static internal double [] Averaging(double [] initial_array, 
                int step_in_point, out bool input_is_correct, out string mistake_information)
            {
                // Whole blocks of step_in_point are averaged. A leftover tail is averaged over the
                // last step_in_point samples, so it overlaps the previous block. Example: 10
                // points with step 4 give blocks 0–3 and 4–7 and a tail over 6–9, three values in
                // all.
                input_is_correct = true;
                mistake_information = "";
                if ((initial_array == null) || (initial_array.Length == 0))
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
                int residue;
                int number_of_entire_pieces = Math.DivRem(initial_array.Length, step_in_point, out residue);
                int new_array_index = number_of_entire_pieces;
                if (residue > 0) new_array_index ++;
                // moving_in_the_end is how far the tail window reaches back into the last whole
                // block. It is not used when residue is 0.
                int moving_in_the_end = step_in_point - residue;
                double[] new_array = new double[new_array_index];
             // подсчет суммы данных по шагу и занесение их в новый массив
                for (int i = 0; i < number_of_entire_pieces; i++)
                {
                    double current_sum = 0;
                    for (int j = i * step_in_point; j < (i + 1) * step_in_point; j++) current_sum += initial_array[j];
                    new_array[i] = current_sum / step_in_point;
                }
             // если общее число точек не делится на "ровные куски", усреднить остаток данных
                if (number_of_entire_pieces != new_array_index)
                {
                    double current_sum = 0;
                    for( int i = number_of_entire_pieces * step_in_point - moving_in_the_end; i < number_of_entire_pieces * step_in_point + residue; i++)
                        current_sum += initial_array[i];
                    new_array[new_array.Length - 1] = current_sum / step_in_point;
                }
                return new_array;
            }

          //скользящее усреднение методом "matlab-a"
          // для matlab-а ширина области усреднения = 2n + 1
            static internal double[] Moving_averaging(double [] initial_array, int step_in_point, out bool input_is_correct, out string mistake_information)
            {
                // Each output is the mean of its window clipped to the array, divided by the
                // number of points actually summed. Width 4 takes two points on the left and one
                // on the right. Width 3 at i = 0 of a 5-point array averages indices 0 and 1 only.
                input_is_correct = true;
                mistake_information = "";
                if (step_in_point <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка вычислить скользящее среднее по " + step_in_point + " точкам. Число точек должно быть положительно.";
                    return null;
                }
               // если задан размер матлабовской области усреднения > размера массива
                if (step_in_point > initial_array.Length)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка сгладить массив длиной " + initial_array.Length + " точек скользящим усреднением по " + step_in_point +
                        " точкам. Число точек для усреднения не должно превышать длины массива.";
                    return null;
                }
                // но изначально заведем другой массив - усредняем данные не на входном массиве;
                double[] new_array = new double[initial_array.Length];
               // l- число точек, усредняемое слева от центра, k - число точек усредняемое справа от центра
                // при нечетной ширине окошка в matlab симметрично усредняют данные: указанное число точек справа и слева от центра;
                // при четной - n точек слева от центра и (n - 1) точка справа
                int l = 0, k = 0;
                int remainder;
                Math.DivRem(step_in_point, 2, out remainder);
                if (remainder != 0)
                {
                    l = (step_in_point - 1) / 2; 
                    k = l; 
                }
                else
                {
                    l = step_in_point / 2;
                    k = l - 1;
                }
               // основной цикл усреднения
                for (int i = 0; i < initial_array.Length; i++)
                {
                    int left_border = i - l;//точка начала области усреднения (нумерация с нуля)
                    int right_border = i + k; // конечная точка области усреднения

                    if (left_border < 0) left_border = 0;
                    if (right_border > initial_array.Length - 1) right_border = initial_array.Length - 1;

                    double sum_points = 0;
                    for (int j = left_border; j <= right_border; j++)
                        sum_points += initial_array[j];
                    new_array[i] = sum_points / (right_border - left_border + 1);
                }
                return new_array;
            }

          // вычисляет для каждой точки y_i в initial_array
          // новое значение y_i = y_{i + step_in_point} - y_i  
          // последние step_in_point точек обнуляет
            static internal double[] Difference_filter(double[] initial_array, int step_in_point)
            {
                // There are no argument checks. A step of Length or more leaves every value 0.
                // Example: {1, 4, 9, 16} with step 1 gives {3, 5, 7, 0}.
                double[] new_array = new double[initial_array.Length];
                for (int i = 0; i < initial_array.Length - step_in_point; i++)
                    new_array[i] = initial_array[i + step_in_point] - initial_array[i];
                return new_array;
            }

          // как работает медианный фильтр:
          // 1) для каждой точки X0 заполняется
          // массив, содержимым которого являются quantity_point_in_window
          // значений Y, взятых слева и справа от X0 с шагом step_in_point_for_window_creating
          // 2) 
          //(quantity_point_in_window - нечетное число)
          // все значения сортируются по возрастанию, выбирается
          // средняя точка
           // можно сравнить со скользящим усреднением, 
          // на очень кривых входных данных работает лучше
          // параметры: quantity_point_in_window -- ширина окна сглаживания, сколько брать значений Y для
          // вычисления очередной медианы
          // step_in_point_for_window_creating - количество точек между
          // Y_i-ми, выбранными для нахождения медианы
          // output: отфильтрованный массив равной длины
            static internal double[] Median_filter(double[] initial_array, int quantity_point_in_window,
                int step_in_point_for_window_creating, out bool input_is_correct, out string mistake_information)
            {
                // Window positions outside the array repeat the last in-range value met while
                // walking outward from i. Example: window 5 and step 1 at i = 0 collect a0, a0, a0
                // on the left and a1, a2 on the right, so the output is the median of those five.
                input_is_correct = true;
                mistake_information = "";
                if(quantity_point_in_window <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Задано количество точек в окне фильтрации, равное " + quantity_point_in_window + ". Значение должно быть положительным";
                    return null;
                }
                int remainder;
                Math.DivRem(quantity_point_in_window, 2, out remainder);
                if (remainder == 0)
                {
                    input_is_correct = false;
                    mistake_information = "Задано количество точек в окне фильтрации, равное " + quantity_point_in_window + ". Значение должно быть нечетным";
                    return null;
                }
                if (step_in_point_for_window_creating <= 0)
                {
                    input_is_correct = false;
                    mistake_information = "Задано, что точки, отбираемые для поиска медианы, должны отстоять друг от друга в исходном массиве на " + 
                        step_in_point_for_window_creating +
                        " точек. Значение должно быть положительным (подряд идущие точки считаются отстоящими на одну)";
                    return null;
                }
                if (initial_array == null)
                {
                    input_is_correct = false;
                    mistake_information = "Входной массив для медианной фильтрации не инициализирован";
                    return null;
                }
                    double[] outputmass = new double[initial_array.Length];
                for (int i = 0; i < initial_array.Length; i++)
                {
                    double[] median = new double[quantity_point_in_window];
                    int j = 0;
                    double shag = initial_array[i];
                  // выбрать из исходного массива
                  // нужные точки по шагу получения окна
                  // в случае выбора точек вне массива (вне его границ) приписывать им последнее значение внутри массива
                    for (int z = 0; z >= 0 - (quantity_point_in_window - 1) / 2; z--)
                    {
                        int current_point = i + z * step_in_point_for_window_creating;
                        if (current_point >= 0) shag = initial_array[current_point];
                        median[j] = shag;
                        j++;
                    }
                    // The right-hand walk restarts from the centre value, so a substitute from the
                    // left edge cannot carry over.
                    shag = initial_array[i]; //возврат к значению в точке
                    for (int z = 1; z <= (quantity_point_in_window - 1) / 2; z++)
                    {
                        int current_point = i + z * step_in_point_for_window_creating;
                        if (current_point <= initial_array.Length - 1)
                            shag = initial_array[current_point];
                        median[j] = shag;
                        j++;
                    }
                    Array.Sort(median);
                    outputmass[i] = median[(quantity_point_in_window - 1) / 2];
                }
                return outputmass;
            }

            //формула параболической аппроксимации взята из статьи: https://stackoverflow.com/questions/717762/how-to-calculate-the-vertex-of-a-parabola-given-three-points
            static internal double Parabola(double x1, double x2, double x3, double y1, double y2, double y3)
            {
                // Gives the vertex of the parabola through three points with equally spaced x. x3
                // is not used, and three collinear points make the denominator zero, giving
                // infinity or NaN.
                return  x2 + ((x2 - x1)/2)*((y3-y1)/(2*y2-y3-y1));
            }
            
            static internal void MNK_linear(double[] x,  double[] y,
                out double k, out double b)
            {
                // This is the same fit as Least_squares_method but with no checks. y must be at
                // least as long as x.
                double sum = 0;
                int N = x.Length;
                foreach (double num in x) sum += num;
                double av_x = sum / x.Length;
                double sum1 = 0;
                foreach (double num in x) sum1 += num * num;
                double xx = sum1 / N - av_x * av_x;
                double sum2 = 0;
                foreach (double num in y) sum2 += num;
                double av_y = sum2 / N;
                double sum3 = 0;
                for (int i = 0; i < N; i++) sum3 += x[i] * y[i];
                double xy = sum3 / N - av_x * av_y;
                k = xy / xx;
                b = av_y - k * av_x;
            }

            // свертка массива с синусом, метод vas4
            static internal void Svertka_from_Dallavo(double[] massiv, int interval_usredneniya, out int center)
            {
                // Averages the signal in blocks of interval_usredneniya, convolves the block means
                // with a fixed 17-point (sin x / x)^2 pattern and returns a sample index. At least
                // 17 blocks are needed; otherwise mawwe is empty and mawwe[0] throws.
                center = 0;
                //усреднение исходного сигнала по заданному интервалу
                double temp;
                ArrayList massiv_usredneniya = new ArrayList();
                // There are (massiv.Length - 1) / interval_usredneniya whole blocks, and the last
                // sample is never included. For example, 100 points with interval 10 give 9
                // blocks.
                for (int i = 0; i < (massiv.Length -1) / interval_usredneniya; i++)
                {
                    temp = 0;
                    for (int j = 0; j < interval_usredneniya; j++)
                    {
                        temp += massiv[i * interval_usredneniya + j] / interval_usredneniya;
                    }
                    massiv_usredneniya.Add(temp);
                }
                //ДН луча - (sin(x)/x)^2, 17 точек
                // 17 - ширина окна свертки - ширина ДН, заданная количеством точек
                double[] sinus = new double[17];
                for (int i = 0; i <= 7; i++)
                {
                    // 17 / 2 is 8 in integer arithmetic, so the step is π/8 and i = 0..7 covers -π
                    // to -π/8. The centre is never computed, which avoids 0/0, and is set to 1
                    // below.
                    double x = (-Math.PI + Math.PI / (17 / 2) * i);
                    sinus[i] = Math.Sin(x) / x * (Math.Sin(x) / x);
                    sinus[16 - i] = sinus[i];
                }

                sinus[8] = 1;

                // This is the number of full 17-block window positions: blocks minus 16.
                int z = (massiv.Length - 1) / interval_usredneniya - 16;

                ArrayList mawwe = new ArrayList();

                for (int i = 0; i < z; i++)
                {
                    temp = 0;
                    for (int j = 0; j < 17; j++)
                    {
                        temp += sinus[j] * (double)massiv_usredneniya[i + j];
                    }
                    mawwe.Add(temp);
                }

                //часть работы, отвечающая за поиск МАКСИМУМА
                //z - длина массива, обрабатываемого на этом этапе
                //задать начальные значения для сравнения - max и max_index
                //циклом пройти по массиву, все время сравнивая последующий элемент с max и обновляя max и его индекс
                int max_index = 0;
                double max = (double)mawwe[0];
                for (int i = 1; i < z; i++)
                {
                    if (max < (double)mawwe[i])
                    {
                        max = (double)mawwe[i];
                        max_index = i;
                    }
                }
                // через максимальный элемент и две соседние точки проводится парабола,
                // вершина которой принимается за центр
                if (max_index != 0 && max_index != z - 1)
                {
                    double x1 = max_index - 1; double y1 = (double)mawwe[max_index - 1];
                    double x2 = max_index; double y2 = (double)mawwe[max_index];
                    double x3 = max_index + 1; double y3 = (double)mawwe[max_index + 1];
                    mawwe.Clear();
                    // Fits y = k1·x² + k2·x + c through the maximum and its two neighbours, with x
                    // in window indices. x2² - x1² = 2·max_index - 1 is never zero here because
                    // max_index is at least 1.
                    double k2 = (y3 - y2 - (y2 - y1)*(x3*x3 - x2*x2)/(x2*x2 - x1*x1))/(x3 - x2 - (x3*x3 - x2*x2)*(x2 - x1)/(x2*x2-x1*x1));
                    double k1 = (y2 - y1 - k2*(x2 - x1))/(x2*x2 - x1*x1);
                    // вершина параболы y = k1*x*x + k2*x + c находится в точке x = -k2/(2*k1)
                    center = (int)(-interval_usredneniya * k2 / (2 * k1) + interval_usredneniya / 2);
                    // Multiplying the vertex by the interval converts window index to samples.
                    // Adding half an interval moves to the block middle, and adding 8 blocks moves
                    // from the window start to its centre. Example: vertex 10.5 with interval 10
                    // gives (int)(105 + 5) + 80 = 190.
                    center = center + 8 * interval_usredneniya;
                }

                // если максимум на краю массива свертки, за центр принимается середина сигнала
                if (max_index == 0 || max_index == z - 1)
                {
                    // When z is 1, max_index is both 0 and z - 1, so this branch applies.
                    center = (massiv.Length -1) / 2;
                }
            }

        }
    }
}
