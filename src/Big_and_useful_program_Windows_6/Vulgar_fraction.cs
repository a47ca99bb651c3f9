using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Объект, представляющий обыкновенную дробь. Натуральное число будет иметь единицу в знаменателе.
        /// Знак положительный или отрицательный имеет смысл для числителя.
        /// </summary>
        internal struct Vulgar_fraction
        {
            /// <summary>
            /// After construction numerator and denominator are never negative; the sign of the
            /// fraction is held only in sign.
            /// </summary>
            internal enum Sign { Plus, Minus }
            internal readonly int numerator;
            internal readonly int denominator;
            internal readonly Sign sign;
            // конструктор
            private Vulgar_fraction(int numerator_in, int denominator_in, out bool input_is_correct, out string mistake_information)
            {
                // A struct constructor must assign every field before any return, so the fields
                // are set first. A zero denominator leaves 0/0 with Plus and input_is_correct
                // false.
                input_is_correct = true;
                mistake_information = "";
                numerator = 0;
                denominator = 0;
                sign = Vulgar_fraction.Sign.Plus;
                if (denominator_in == 0)
                {
                    input_is_correct = false;
                    mistake_information = "Знаменатель дроби не может быть равен нулю";
                    return;
                }

                // знак опеределяется по числителю, если знаменатель обаказался меньше нуля, то знак меняются на противоположный
                if (numerator_in<0 || denominator_in < 0)
                {
                    // Exactly one negative part makes the fraction negative, and two cancel: -3/-4
                    // stays Plus. A zero numerator over a negative denominator ends as Minus with
                    // value 0/1. Math.Abs throws OverflowException for int.MinValue.
                    if ((numerator_in < 0) != (denominator_in < 0))
                        sign = Vulgar_fraction.Sign.Minus;
                    numerator_in = Math.Abs(numerator_in);
                    denominator_in = Math.Abs(denominator_in);
                }

                // одному можно сократить дробь без проведения факторизации
                if (numerator_in == 1)
                {
                    // 1/d is already in lowest terms, so factorization is skipped. This runs after
                    // Math.Abs, so -1/d also arrives here.
                    numerator = numerator_in; denominator = denominator_in;
                    return;
                }

                // целые частные учитываются заранее благодаря делению с остатком
                int remainder;
                // A zero remainder means a whole number, e.g. 12/4 gives 3/1. A zero numerator
                // also lands here and gives 0/1.
                int quotient = Math.DivRem(numerator_in, denominator_in, out remainder);
                if (remainder == 0)
                {
                    numerator = numerator_in/denominator_in; denominator = 1;
                    return;
                }
                // факторизация
                List<int> prime_factors_numenator = Factorization(numerator_in, true);
                List<int> prime_factors_denomenator = Factorization(denominator_in, true);
                // Example 12/18: [2, 2, 3] against [2, 3, 3]. The 2s cancel, leaving [2, 3] and
                // [3, 3]. Then 3 > 2 stops the search for 2, and the 3s cancel, giving 2/3.
                for (int i = 0; i < prime_factors_numenator.Count; i++) // первый цикл для идентичных простых чисел в числителе и знаменателе
                {
                    for (int j = 0; j < prime_factors_denomenator.Count; j++)
                        if (prime_factors_numenator[i] == prime_factors_denomenator[j]) // множители, встретившиеся в знаменателе и числителе, удаляем из числитие и знаменателя
                        {
                            // After removal, index i holds the next numerator factor. The break
                            // makes j start again from 0 for it.
                            prime_factors_numenator.RemoveAt(i); prime_factors_denomenator.RemoveAt(j);
                            i--;// надо уменьшать счетчик из-за того, что при удалении множителей первый цикл вылезает за пределы; вторым циклом можно пользоваться как и раньше
                            break; // для перехода к следующему числу в первом ходе второго цикла (уже укороченных списках)
                        }
                        else if (prime_factors_denomenator[j] > prime_factors_numenator[i])//множители упорядочены по возрастанию, поэтому, если на следующий шаг становится ясно, что числитель мил меньше знаменателя по этому множителю, можно уходить на второй ход первого цикла
                            break;
                }
                // записываем результат для числителя и знаменателя
                numerator = 1;
                // Products of the remaining factors. An empty list leaves 1, and 6/35 has no
                // common factor, so it is rebuilt unchanged.
                foreach (int i in prime_factors_numenator)
                    numerator *= i;
                denominator = 1;
                foreach (int i in prime_factors_denomenator)
                    denominator *= i;
            }

            /// <summary>
            /// Определяет, является ли число простым только заполученному коллекцие простых чисел,
            /// то есть без перебора потенциальных делителей. Если простое, если перебор накрывает
            /// число, то число объявляется простым, иначе there_is_result в значении false.
            /// </summary>
            internal static bool Number_is_simple_only_from_collection(int number, List<int> simple_number_collection, out bool there_is_result,
                                                                                          out int? first_prime_factor, out int? first_prime_factor_index)
            {
                // Returns true only when a listed prime squared exceeds number before any listed
                // prime divides it. A divisor gives false with that prime and its index. Running
                // out of primes gives false with there_is_result false. Numbers below 2 give false
                // with there_is_result true.
                there_is_result = true; first_prime_factor = null; first_prime_factor_index = null;
                number = Math.Abs(number);
                if (number < 2) // операция не определена
                    return false;
                // A null list is replaced only locally; the caller's variable stays null.
                if (simple_number_collection == null)
                    simple_number_collection = new List<int>();
                for (int i = 0; i < simple_number_collection.Count; i++)
                {
                    // Math.Pow works in double, so squaring a large prime cannot overflow int
                    // here.
                    if (Math.Pow(simple_number_collection[i], 2) > number)//до достижения квадратного корня из числа можно делать вывод, что число простое. Если корень оказался больше, переход в к основному методу, чтобы скорректировать список простых чисел
                        return true;
                    int remainder;
                    Math.DivRem(number, simple_number_collection[i], out remainder);
                    if (remainder == 0)
                    {
                        first_prime_factor = simple_number_collection[i];
                        first_prime_factor_index = i;
                        return false;
                    }
                }
                there_is_result = false;
                return false;
            }

            /// <summary>
            /// Определяет, является ли число простым. Из-за перебора тест занимает существенное время (для достаточно чиселу - доли секунды). При этом, если 
            /// оказывается, что число составное, записываются первый простой сомножитель и его индекс в коллекции
            /// </summary>
            internal static bool Number_is_simple(int number, List<int> simple_number_collection, out int? first_prime_factor, out int? first_prime_factor_index)
            {
                bool there_is_result;
                // The collection is extended in place, so callers that pass the same list reuse
                // the primes found earlier.
                bool result = Number_is_simple_only_from_collection(number, simple_number_collection, out there_is_result, out first_prime_factor, out first_prime_factor_index);
                if (there_is_result)// если оценка опирается исключительно на предложенный список простых чисел, выдать ответ
                    return result;
                // если не удалось прийти к ответу, то корректируем список простых чисел и начинаем снова
                const int number_check = 10000; // кол-во чисел, на которое будет перепроверяться список простых чисел
                // i is the offset from the last known prime and is reset after each new prime. The
                // 10000 limit therefore caps a single gap between primes, not the total number of
                // candidates. Starting from {2, 3}, the offsets are even and every candidate is
                // odd.
                for (int i = 2; i < number_check; i += 2) // цикл перебора простых чисел выше, чем определены в коллекции
                {
                    // The collection must not be empty, since each candidate is built from its
                    // last element.
                    int next_number = simple_number_collection[simple_number_collection.Count - 1] + i; // новой число для проверки: со сдвигом +2 относительн последнего числа
                    if (Number_is_simple_only_from_collection(next_number, simple_number_collection, out there_is_result, out first_prime_factor, out first_prime_factor_index))
                    {
                        // если число является простыи, записываем его в коллекцию
                        simple_number_collection.Add(next_number);
                        // проверяем, не является ли число базы (работает на последнем прогоне, определяющем, является ли число простым)
                        int remainder;
                        Math.DivRem(number, next_number, out remainder);
                        if (remainder == 0)
                        {
                            first_prime_factor = next_number;
                            first_prime_factor_index = simple_number_collection.Count - 1;
                            return false;
                        }
                        // No new prime divided number, and its square now exceeds number, so
                        // number is prime.
                        if (next_number * next_number > number)
                            return true;
                        // начинаем перебор заново с 0, чтобы после i+=2 проверить следующее нечётное число после "next_number"
                        i = 0;
                    }
                }
                return false;
            }

            /// <summary>
            /// Метод, возвращающий список простых множителей. Флаг "repetition" определяет, включать ли множители многократно (true)
            /// или только по одному разу (false).
            /// </summary>
            internal static List<int> Factorization(int number, bool repetition)
            {
                List<int> fractorization = new List<int>();
                // Negative input is factored by its absolute value. 0 and 1 give an empty list.
                number = Math.Abs(number);
                if (number < 2)
                {
                    return fractorization;
                }
                if (number < 4)
                {
                    fractorization.Add(number);
                    return fractorization;
                }
                // A fresh prime list per call, shared by every Number_is_simple call below so
                // primes found once are reused.
                List<int> simple_number_collection = new List<int>() { 2, 3 };
                int? first_prime_factor, first_prime_factor_index;
                bool result = Number_is_simple(number, simple_number_collection, out first_prime_factor, out first_prime_factor_index);
                if (result)//если число просто, возвращается только одно простое число
                {
                    fractorization.Add(number);
                    return fractorization;
                }
                // Example 12: 2 is recorded and 6 remains. Next 2 is recorded and 3 remains. 3 is
                // prime, so the result is [2, 2, 3].
                fractorization.Add(first_prime_factor.Value);
                int current_number = number;
                const int max_try_number = 10000;
                // Each pass divides out a prime of at least 2, so an int needs at most about 31
                // passes. The loop ends by return once the cofactor left is prime.
                for (int itera = 0; itera < max_try_number; itera++)
                {
                    int factor = first_prime_factor.Value; // это последний найденный простой множитель
                    current_number /= factor;
                    result = Number_is_simple(current_number, simple_number_collection, out first_prime_factor, out first_prime_factor_index);
                    factor = result ? current_number : first_prime_factor.Value;
                    {
                        if (repetition)
                            fractorization.Add(factor);
                        else
                        {
                            // The flag turns true when factor is already listed, and only then is
                            // it skipped. With repetition false, 12 gives [2, 3].
                            bool prime_not_have_been_recorded = false;
                            foreach (int i in fractorization)
                                if (i == factor)
                                {
                                    prime_not_have_been_recorded = true;
                                    break;
                                }
                            if (!prime_not_have_been_recorded)
                                fractorization.Add(factor);
                        }
                    }
                    if (result)
                        return fractorization;
                }
                return fractorization;
            }
        }
    }
}
