using System;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        internal static partial class Astrometry
        {
            internal const int addition_to_UT_hour = 4;
            internal const double Pushchino_longitude_degree = 37.6325;
            internal const double star_second_quantity_in_1_solar_second = 1.0027379;
            internal const double AU_meter = 1.496e+11;

            /// <summary>
            /// Принимает координаты звезды на неком году и определяет координаты на заданном
            /// </summary>
            /// <param name="alpha_in_sec">Правосхождение звезды на данный год в секундах</param>
            /// <param name="delta_in_sec">Склонение звезды на данный год в секундах</param>
            /// <param name="year_in">Год, на который даны координаты</param>
            /// <param name="year_out">Год, на который выданы координаты</param>
            /// <param name="alpha_out_sec">Выдаваемое правосхождение в секундах</param>
            /// <param name="delta_out_sec">Выдаваемое склонение в секундах</param>
            internal static void Precess(double alpha_in_sec, double delta_in_sec, int year_in, int year_out, out double alpha_out_sec,
                out double delta_out_sec, out bool input_is_correct, out string mistake_information)
            {

                // All four outputs are set before any check, so each early return leaves zeros and
                // a message the caller can show.
                input_is_correct = true;
                mistake_information = "";
                alpha_out_sec = 0;
                delta_out_sec = 0;
                if (year_in < 1900 || year_in > 2100)
                {
                    input_is_correct = false;
                    mistake_information = "В качестве входного года предложен " + year_in + "-й год. Проверьте корректность введенных данных";
                    return;
                }
                if (year_out < 1900 || year_out > 2100)
                {
                    input_is_correct = false;
                    mistake_information = "В качестве выходного года предложен " + year_out + "-й год. Проверьте корректность введенных данных";
                    return;
                }
                // The small tolerances here and in the next two checks let rounding noise at 0, 24
                // h and ±90° (324000″) pass.
                if (alpha_in_sec < -0.0001)
                {
                    input_is_correct = false;
                    mistake_information = "На вход подано отрицательное значение прямого восхождения, равное " + alpha_in_sec + " секунд";
                    return;
                }
                if (alpha_in_sec > 86401)
                {
                    input_is_correct = false;
                    mistake_information = "На вход подано значение прямого восхождения, равное " + alpha_in_sec + " секунд, что превышает количество секунд в 24 h";
                    return;
                }
                if (Math.Abs(delta_in_sec) > 324001)
                {
                    input_is_correct = false;
                    mistake_information = "На вход подано значение склонения, равное " + delta_in_sec + " секунд, что превышает по модулю количество секунд в 90 градусах";
                    return;
                }
                // Equal years return the input unchanged, with no wrapping of right ascension.
                if (year_in == year_out)
                {
                    alpha_out_sec = alpha_in_sec;
                    delta_out_sec = delta_in_sec;
                    return;
                }
                // пересчет внутренних переменных
                double prec_angle_from_1900_sec = 46.1;
                double Ann = 20.0;
                Ann *= 4.8481368e-06;
                // Both rates are arcseconds per year, converted to radians per year, so the drift
                // is multiplied by the year difference.
                prec_angle_from_1900_sec *= 4.8481368e-06;
                // Right ascension in seconds of time becomes arcseconds (×15), then radians.
                double alpha_in = alpha_in_sec * 15 * 4.8481368e-06;
                double delta_in = delta_in_sec * 4.8481368e-06;
                double year_number = year_out - year_in;
                double alpha_dev, delta_dev, lastalpha_dev = alpha_in, lastdelta_dev = delta_in;
                /*I've done this to a cycle by suggestion, because there is a number in sin and cos functions,
                and this number depends on coordinates.
                It's more accurately to make an itaration process*/
                int time_counter = 0;
                // Exactly two passes. The first uses the starting position. The second evaluates
                // the sine, cosine and tangent at the midpoint between start and first estimate,
                // which averages the rates over the interval.
                do
                {
                    time_counter++;
                    alpha_dev = alpha_in + (prec_angle_from_1900_sec + Ann * Math.Sin(lastalpha_dev) * Math.Tan(lastdelta_dev)) * year_number;
                    delta_dev = delta_in + Ann * Math.Cos(lastalpha_dev) * year_number;
                    lastalpha_dev = (alpha_dev + alpha_in) / 2;
                    lastdelta_dev = (delta_dev + delta_in) / 2;
                } while (time_counter < 2);
                // 7.2722052e-05 is 15 × 4.8481368e-06, converting radians back to seconds of time.
                alpha_out_sec = alpha_dev / 7.2722052e-05;
                delta_out_sec = delta_dev / 4.8481368e-06;
                // Wraps right ascension back into one day by a single 86400 s step; the 0.1 s
                // margin avoids flipping values sitting on the boundary.
                if (alpha_out_sec < -0.1)
                    alpha_out_sec = 86400 + alpha_out_sec;
                if (alpha_out_sec > 86400.1)
                    alpha_out_sec = alpha_out_sec - 86400;
            }

            /// <summary>
            /// Учитывает положение северного полюса и круга равных высот. Возможно в будущем и высоту Пущино, но
            /// там изменение углов в секундах 10 секунд в год, а зодиакальная прецессия 50 секунд в год
            /// </summary>
            /// <param name="apparent_culmination_point_number"></param>
            /// <param name="sec_in_one_point"></param>
            /// <param name="year_of_observation"></param>
            /// <param name="d_year_observ_sec"></param>
            /// <param name="begin_of_observation_in_star_time_sec"></param>
            /// <param name="alpha_out_year_sec"></param>
            /// <param name="delta_out_year_sec"></param>
            internal static void Coordinates_from_apparent_culmination_moment(double apparent_culmination_point_number, double sec_in_one_point, int year_of_observation,
               int year_of_out_coordinates, double d_year_observ_sec, double begin_of_observation_in_star_time_sec, out double alpha_out_year_sec,
               out double delta_out_year_sec, out bool input_is_correct, out string mistake_information)
            {
                // Point count becomes sidereal seconds: points × seconds per point × sidereal
                // seconds per solar second.
                apparent_culmination_point_number *= sec_in_one_point * star_second_quantity_in_1_solar_second;
                // Sidereal seconds become radians: 1 s of time is 15″.
                apparent_culmination_point_number *= 4.8481368e-06 * 15; // degree to radian;
                // phi_p is the sidereal angle, in radians, at the chosen culmination point.
                double phi_p = begin_of_observation_in_star_time_sec * 4.8481368e-06 * 15 + apparent_culmination_point_number;
                double alpha = d_year_observ_sec * 4.8481368e-06;
                double a = Math.Sin(0.9568290) * Math.Sin(0.9568290) * Math.Cos(0.008436) * Math.Cos(0.008436) + Math.Cos(0.9568290) * Math.Cos(0.9568290);
                double b = 2 * Math.Sin(0.9568290) * Math.Cos(0.008436) * Math.Sin(alpha);
                double c = Math.Sin(alpha) * Math.Sin(alpha) - Math.Cos(0.9568290) * Math.Cos(0.9568290);
                // Only the "+" root of the quadratic is used. A negative discriminant makes x NaN,
                // as does |x| > 1 in the next line.
                double x = ((b + Math.Sqrt(b * b - 4 * a * c)) / (a * 2)) * Math.Sin(0.008436) / Math.Cos(alpha); // Deviation angle from star in Оз, positive or negative
                double sin_sqrt = Math.Sqrt(1 - x * x);
                double tan_x = x / sin_sqrt;
                double star_time = phi_p + Math.Atan(tan_x);
                star_time /= 7.2722052e-05;
                // Only one upward wrap is done; a negative result stays negative and is later
                // rejected by Precess.
                if (star_time >= 86400)
                    star_time = star_time - 86400; // only if after countring star after upper culmination we've gone out of the day
                double value_1, value_2, value_3;
                Coordinate_reduction(star_time, out value_1, out value_2, out value_3);
                Coordinate_reduction(d_year_observ_sec, out value_1, out value_2, out value_3);
                // Precess checks the years and ranges; on failure both outputs are zero and the
                // message explains why.
                Precess(star_time, d_year_observ_sec, year_of_observation, year_of_out_coordinates, out alpha_out_year_sec, out delta_out_year_sec, out input_is_correct, out mistake_information);
                if (!input_is_correct)
                    return;
                Coordinate_reduction(alpha_out_year_sec, out value_1, out value_2, out value_3);
                Coordinate_reduction(delta_out_year_sec, out value_1, out value_2, out value_3);
            }
        }
    }
}
