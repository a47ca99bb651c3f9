using System;
using System.IO;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace bsaips
{
  public partial class Form1 : Form
  {
 internal static partial class Astrometry
 {
    /// <summary>
    /// The method calculates the apparent culmination moment of the source (in points of the grid from the beginning of the day), its true and apparent right ascension and its declination, all in seconds.
    /// </summary>
    internal static void Apparent_culmination_moment_from_coordinates(
                             double secondes_quantity_in_one_point, double alpha_in_sec, int year_in, int year_out, double delta_in_sec, int begin_in_star_time_sec,
                              out int moment_of_culmination_in_points, out double alpha_true_year_out_sec, out double alpha_apparent_sec, out double delta_out_sec)
    {
           // source coordinates t the time of "yearin" coordinate system in radians
            double precess_alpha_in = alpha_in_sec * 4.8481368e-06 * 15;
            double precess_alpha_out = 0;
            // Declination arrives in seconds of arc. Right ascension above is in seconds of time
            // and needs the extra factor 15.
            double precess_delta_in = delta_in_sec * 4.8481368e-06;
            double precess_delta_out = 0;

              double alpha_m = 0;

            precess_delta_out = 0;
            // the precession constant sredapr (in "yearin" time)  is defined in (Karttunen, p. 40) in seconds of arc per year
            double sredapr = 46.1;
            // precession in azimuth in radians
            double sredawd = 20;//  Karttunen, p. 40
            sredawd *= 4.8481368e-06;
            sredapr *= 4.8481368e-06;

            // Years of precession. It is negative when year_out precedes year_in, which runs the
            // precession backwards.
            double precess_time = year_out - year_in;
            double salpha = precess_alpha_in;
            double sdelta = precess_delta_in;

            // to improve the accuracy, the values of alpha and delta are corrected several times, taking the resulting values as the starting ones

            for (int i = 0; i < 2; i++)
            {
                // Rates are taken at the midpoint between the start and the latest estimate, and
                // the second pass refines that midpoint. The constant term alone moves alpha by
                // 46.1 × 10 × 4.8481368e-06 ≈ 0.0022 rad over 10 years.
                precess_alpha_out = precess_alpha_in + (sredapr + sredawd * Math.Sin(salpha) * Math.Tan(sdelta)) * precess_time;
                precess_delta_out = precess_delta_in + sredawd * Math.Cos(salpha) * precess_time;
                salpha = (precess_alpha_out + precess_alpha_in) * 0.5;
                sdelta = (precess_delta_out + precess_delta_in) * 0.5;
            }

            // 6.28318512 rad is taken as one full turn. One turn is removed from an angle just
            // past it.
            if (precess_alpha_out > 6.28318512)
                precess_alpha_out -= 6.28318512;

            // 7.2722052e-05 equals 15 × 4.8481368e-06, the radians in one second of time, so the
            // results are seconds of time and seconds of arc.
            alpha_true_year_out_sec = precess_alpha_out / 7.2722052e-05;
            delta_out_sec = precess_delta_out / 4.8481368e-06;

            // factor for the antenna slope correction
            double const_J = Math.Sin(0.956829) * Math.Sin(0.956829) * 
                Math.Cos(0.008436) * Math.Cos(0.008436)
                + Math.Cos(0.956829) * Math.Cos(0.956829);

            double radian_era_one_A_conctant = 2 * Math.Sin(0.956829) * 
                Math.Cos(0.008436) * Math.Sin(precess_delta_out);

            double radian_constant_B = Math.Sin(precess_delta_out) * Math.Sin(precess_delta_out)
                 - Math.Cos(0.956829) * Math.Cos(0.956829);

             // This is the larger root of J·k² − A·k + B = 0. A negative discriminant makes
             // Math.Sqrt return NaN, which then carries into every output below.
             double k1 = ( radian_era_one_A_conctant + Math.Sqrt(radian_era_one_A_conctant * radian_era_one_A_conctant
                 - 4 * const_J *  radian_constant_B) ) / ( const_J * 2);

             double m1 = k1 * Math.Sin(0.008436) / Math.Cos(precess_delta_out);

             double am1 = Math.Sqrt(1 - m1 * m1);

              // m1/√(1 − m1²) is the tangent of the angle whose sine is m1, so the Atan below
              // equals asin(m1). With |m1| above 1 the result is NaN.
              double z0 = m1 / am1;

              // alpha = alpha_true - atan (z0)
              precess_alpha_out = precess_alpha_out - Math.Atan(z0);

              alpha_m = precess_alpha_out;

              alpha_apparent_sec = alpha_m / 7.2722052e-05;

              // apparent culmination time
              double sec_time = begin_in_star_time_sec * 15 *  4.8481368e-06;

              // Hour angle of the source from the star time at which the day's grid starts.
              double delta_alpha = precess_alpha_out - sec_time;

              // if the culmination occurred earlier than the beginning of the day, that is, the angle is less than SecTime, a complete circle of 2*PI is added to the angle
              if (precess_alpha_out < sec_time)
                  delta_alpha = 6.28318512 - sec_time + precess_alpha_out;

              // delta_alpha - the angle of the hour
              // divide by the star_second_quantity_in_1_solar_second ratio
              delta_alpha /= star_second_quantity_in_1_solar_second;

              // the resulting number of seconds divided by the number of seconds between the points of the adopted grid gives the number of the point of the culmination of the source from the beginning of the day
              double synusEndP = delta_alpha / (7.2722052e-05 * secondes_quantity_in_one_point);

              // Rounded to the nearest point. A reduced angle of 0.2618 rad (3600 s of time) with
              // 0.1 s per point gives 36000.
              synusEndP = Math.Round(synusEndP);

              // type conversion
              moment_of_culmination_in_points = (int)synusEndP;
    }


    /// <summary>
    /// Same precession and slope correction as the method above, without the culmination part. The
    /// outputs are in seconds of time for alpha and seconds of arc for delta.
    /// </summary>
    internal static void Precess_and_antenna_slope(
        double alpha_in_sec, int year_in, int year_out, double delta_in_sec, out double alpha_true_year_out_sec, out double alpha_apparent_sec, out double delta_out_sec
        )
    {

           // star coordinates in "yearin" coordinate system in radians
            double precess_alpha_in = alpha_in_sec * 4.8481368e-06 * 15;
            double precess_alpha_out = 0;
            double precess_delta_in = delta_in_sec * 4.8481368e-06;
            double precess_delta_out = 0;


            double alpha_m = 0;

            precess_delta_out = 0;
            // precession constant sredapr (in year_in time) precess, based on Karttunen, p. 40
            double sredapr = 46.1;
            // Karttunen, p. 40
            double sredawd = 20;
            sredawd *= 4.8481368e-06;
            sredapr *= 4.8481368e-06;

            // time of precessia 
            double precess_time = year_out - year_in;
            double salpha = precess_alpha_in;
            double sdelta = precess_delta_in;

            // to increase the accuracy, the correction of alpha and delta is carried out several times, taking the result for the starting values

            for (int i = 0; i < 2; i++)
            {
            precess_alpha_out = precess_alpha_in + (sredapr + sredawd * Math.Sin(salpha) * Math.Tan(sdelta)) * precess_time;
            precess_delta_out = precess_delta_in + sredawd * Math.Cos(salpha) * precess_time;
            salpha = (precess_alpha_out + precess_alpha_in) * 0.5;
            sdelta = (precess_delta_out + precess_delta_in) * 0.5;
            }

            if (precess_alpha_out > 6.28318512)
                 precess_alpha_out -= 6.28318512;

            alpha_true_year_out_sec = precess_alpha_out / 7.2722052e-05;
            delta_out_sec = precess_delta_out / 4.8481368e-06;


            double const_J = Math.Sin(0.956829) * Math.Sin(0.956829) * Math.Cos(0.008436) *
                Math.Cos(0.008436) + Math.Cos(0.956829) *
                 Math.Cos(0.956829);

            double radn_euro_A_const = 2 * Math.Sin(0.956829) *
                Math.Cos(0.008436) * Math.Sin(precess_delta_out);

            double radn_euro_B_const= Math.Sin(precess_delta_out) * Math.Sin(precess_delta_out) -
                Math.Cos(0.956829) *  Math.Cos(0.956829);

             double k1 = (radn_euro_A_const + Math.Sqrt(radn_euro_A_const * radn_euro_A_const - 4 * const_J * 
                 radn_euro_B_const)) / (const_J * 2);

             double m1 = k1 * Math.Sin(0.008436) /  Math.Cos(precess_delta_out);

             double am1 = Math.Sqrt(1 - m1 * m1);

             double z0 = m1 / am1;


            precess_alpha_out = precess_alpha_out - Math.Atan(z0);
            // The slope correction can take the angle below zero, so one full turn is added back.
            if (precess_alpha_out < 0)
                precess_alpha_out += 6.28318512;

              alpha_m = precess_alpha_out;

              alpha_apparent_sec = alpha_m / 7.2722052e-05;
    }


    /// <summary>
    /// Splits seconds into hours or degrees, minutes and seconds, and every part carries the sign.
    /// -3723.5 gives -1, -2, -3.5.
    /// </summary>
    internal static void Coordinate_reduction(double coord_s, out double hours_or_degrees, out double m, out double s)
   {
   bool less_then_zero = false;
   if (coord_s < 0) less_then_zero = true;
   coord_s = Math.Abs(coord_s);

   hours_or_degrees = Math.Floor(coord_s / 3600);
   m = Math.Floor((coord_s - hours_or_degrees * 3600) / 60);
   s = coord_s - hours_or_degrees * 3600 - m * 60;

   if (less_then_zero)
       {
       hours_or_degrees = - hours_or_degrees;
       m = -m;
       s = - s;
       }
   }


    /// <summary>
    /// Integer variant: hours and minutes are floored and seconds are rounded.
    /// </summary>
    internal static void Coordinate_reduction(double coord_s, out int hours_or_degrees, out int m, out int s)
    {
        bool less_then_zero = false;
        if (coord_s < 0) less_then_zero = true;
        coord_s = Math.Abs(coord_s);

        hours_or_degrees = (int)Math.Floor(coord_s / 3600);
        m = (int)Math.Floor((coord_s - hours_or_degrees * 3600) / 60);
        s = (int)Math.Round(coord_s - hours_or_degrees * 3600 - m * 60);

       if (less_then_zero)
       {
       hours_or_degrees = -hours_or_degrees;
       m = -m;
       s = -s;
       }
    }


    internal static string Coordinate_for_print(double coord_s)
    {
        int hours, m, s;
        Coordinate_reduction(coord_s, out hours, out m, out s);

        // Each part is padded to two digits: 3723 prints as "01 02 03" and -3723 as "-01 -02 -03".
        string res = hours.ToString("d2") + " " + m.ToString("d2") + " " + s.ToString("d2");

        return res;

    }


    /// <summary>
    /// The method calculates the elongation (the angle between the source and the Sun) in seconds of arc.
    /// </summary>
    internal static double Elongation_sec(double a_source_sec, double d_source_sec, double a_Sun_sec, double d_Sun_sec,
        out bool input_is_correct, out string mistake_information)
    {
        input_is_correct = true;
        mistake_information = "";

        // Source right ascension must lie in 0..86400 seconds of time, with a tolerance of 0.001
        // below zero. Declination must lie within ±324000 seconds of arc (90°). The Sun's
        // coordinates are not checked.
        if (a_source_sec < -0.001)
        {
            input_is_correct = false;
            mistake_information = "прямому восхождению источника присвоено отрицательное значение " + a_source_sec + "s.";
            return 0;
        }

        if (a_source_sec > 86400)
        {
            input_is_correct = false;
            mistake_information = "прямому восхождению источника присвоено значение больше 24 часов" + a_source_sec + "s.";
            return 0;
        }

        if (d_source_sec > 324000)
        {
            input_is_correct = false;
            mistake_information = "склонению источника присвоено значение больше 90 градусов" + d_source_sec + "s.";
            return 0;
        }

        if (d_source_sec < -324000)
        {
            input_is_correct = false;
            mistake_information = "склонению источника присвоено значение меньше -90 градусов" + d_source_sec + "s.";
            return 0;
        }

        double sec_to_rad = 4.8481368e-06;
        double alpha_source = a_source_sec * sec_to_rad * 15;
        double delta_source = d_source_sec * sec_to_rad;
        double alpha_Sun = a_Sun_sec * sec_to_rad * 15;
        double delta_Sun = d_Sun_sec * sec_to_rad;

        double cos_elongation = Math.Sin(delta_source) * Math.Sin(delta_Sun) +
            Math.Cos(alpha_source - alpha_Sun) * Math.Cos(delta_source) * Math.Cos(delta_Sun);
        // Spherical law of cosines. Acos returns 0..π, so the result lies between 0 and 648000
        // seconds of arc.
        double elongation = Math.Acos(cos_elongation);

        // radians to seconds of arc
        double elongation_sec = 180 * elongation * 3600 / Math.PI;
        return elongation_sec;
    }


    internal static double Elongation_old(double a_source_sec, double d_source_sec, double a_Sun_sec, double d_Sun_sec,
        out bool input_is_correct, out string mistake_information)
    {
        input_is_correct = true;
        mistake_information = "";

        if (a_source_sec < -0.001)
        {
            input_is_correct = false;
            mistake_information = "прямому восхождению источника присвоено отрицательное значение " + a_source_sec + "s.";
            return 0;
        }

        double sec_to_rad = 4.8481368e-06;
        double alpha_source = a_source_sec * sec_to_rad * 15;
        double delta_source = d_source_sec * sec_to_rad;
        double alpha_Sun = a_Sun_sec * sec_to_rad * 15;
        double delta_Sun = d_Sun_sec * sec_to_rad;

        double cos_elongation = Math.Sin(delta_source) * Math.Sin(delta_Sun) +
            Math.Cos(delta_source) * Math.Cos(delta_Sun) * Math.Cos(alpha_source - alpha_Sun);
        double tan_elongation = Math.Sqrt(1 - cos_elongation * cos_elongation) / cos_elongation;
        double elongation = Math.Atan(tan_elongation);

        double elongation_sec = elongation / sec_to_rad;
        return elongation_sec;
    }


    /// <summary>
    /// The method calculates the heliolatitude of the aiming point in seconds of arc.
    /// </summary>
    internal static double Heliolatitude_aiming_point_sec(double a_source_sec, double d_source_sec, double elongation,
        out bool input_is_correct, out string mistake_information)
    {
        input_is_correct = true;
        mistake_information = "";

        if (a_source_sec < -0.001)
        {
            input_is_correct = false;
            mistake_information = "прямому восхождению источника присвоено отрицательное значение " + a_source_sec + "s.";
            return 0;
        }

        if (a_source_sec > 86400)
        {
            input_is_correct = false;
            mistake_information = "прямому восхождению источника присвоено значение больше 24 часов" + a_source_sec + "s.";
            return 0;
        }

        if (d_source_sec > 324000)
        {
            input_is_correct = false;
            mistake_information = "склонению источника присвоено значение больше 90 градусов" + d_source_sec + "s.";
            return 0;
        }

        if (d_source_sec < -324000)
        {
            input_is_correct = false;
            mistake_information = "склонению источника присвоено значение меньше -90 градусов" + d_source_sec + "s.";
            return 0;
        }

        double sec_to_rad = 4.8481368e-06;
        double alpha = a_source_sec * sec_to_rad * 15;
        double delta = d_source_sec * sec_to_rad;
        // slope of the ecliptic
        double ecliptic_slope = 84360 * sec_to_rad;

        // ecliptic latitude of the source
        double ecliptic_latitude = Math.Asin(Math.Sin(delta) * Math.Cos(ecliptic_slope) -
            Math.Cos(delta) * Math.Sin(ecliptic_slope) * Math.Sin(alpha));

        // elongation arrives in seconds of arc and is turned into radians here.
        double heliolatitude = Math.Asin(Math.Sin(ecliptic_latitude) / Math.Tan(elongation * sec_to_rad));
        double heliolatitude_sec = heliolatitude / sec_to_rad;

        if (heliolatitude_sec < -324000)
        {
            input_is_correct = false;
            mistake_information = "Гелиоширота прицельной точки меньше -90 градусов";
            return 0;
        }

        if (heliolatitude_sec > 324000)
        {
            input_is_correct = false;
            mistake_information = "Гелиоширота прицельной точки больше 90 градусов";
            return 0;
        }

        return heliolatitude_sec;
    }


    /// <summary>
    /// The method reads the coordinates from a source name in the B1950 format (for example, B0531+219).
    /// </summary>
    internal static void Coordinates_from_B1950(string B1950, out double a_ch, out double a_m, out double d_g, out double d_m,
        out bool input_is_correct, out string mistake_information)
    {
        a_ch = 0;
        a_m = 0;
        d_g = 0;
        d_m = 0;
        input_is_correct = true;
        mistake_information = "";

        string wrong_name_message = "Строку " + B1950 + " невозможно интерпретировать как имя в формате B1950";

        // A null name throws NullReferenceException here, since this check lies outside the try
        // block. Layout: 'B', hours and minutes of right ascension, sign, then degrees and one
        // digit of tenths of a degree.
        if (B1950.Length != 9 || B1950[0] != 'B' || (B1950[5] != '+' && B1950[5] != '-'))
        {
            input_is_correct = false;
            mistake_information = wrong_name_message;
            return;
        }

        try
        {
            // A non-digit character makes double.Parse throw, and the catch turns that into
            // input_is_correct false. A "-5" in these positions parses but fails the range check.
            a_ch = double.Parse(B1950[1].ToString() + B1950[2].ToString());
            if (a_ch < -0.001 || a_ch > 23.001)
            {
                input_is_correct = false;
                mistake_information = wrong_name_message;
                return;
            }

            a_m = double.Parse(B1950[3].ToString() + B1950[4].ToString());
            if (a_m < -0.001 || a_m > 59.001)
            {
                input_is_correct = false;
                mistake_information = wrong_name_message;
                return;
            }

            d_g = double.Parse(B1950[6].ToString() + B1950[7].ToString());
            if (d_g < -0.001 || d_g > 90.001)
            {
                input_is_correct = false;
                mistake_information = wrong_name_message;
                return;
            }

            // the last digit gives tenths of a degree
            d_m = double.Parse(B1950[8].ToString()) * 6;
            if (d_m < -0.001 || d_m > 59.001)
            {
                input_is_correct = false;
                mistake_information = wrong_name_message;
                return;
            }

            // The sign is applied after the range checks and to both parts, so a "-00" name is
            // still negative through its minutes. B0531+219 gives 5 h 31 m, +21° 54′.
            if (B1950[5] == '-')
            {
                d_g = -d_g;
                d_m = -d_m;
            }
        }
        catch
        {
            input_is_correct = false;
            mistake_information = wrong_name_message;
        }
    }


    /// <summary>
    /// This date does not go for observations. It is used in precession operations, where only the displacement of the point of view is of importance.
    /// </summary>
    /// return the Modified Julian Date
    /// Description: the resulting MJD is the Julian Date reduced by 2 400 000.5 days.
    /// Reference: See "Calendar" by Henry Fliegel, Thomas Van Flandern, Astronomical Almanac
    internal static decimal Modificated_Julian_Date(DateTime datetime)
    {
        int month = datetime.Month;
        int day = datetime.Day;
        int year = datetime.Year;
        // The date as one yyyymmdd number, built before the January/February shift. Dates up to
        // 1582-10-04 use the Julian calendar rule.
        decimal date_number = 10000 * (decimal)year + 100 * (decimal)month + day;

        // January and February count as months 13 and 14 of the previous year, so a leap day falls
        // at the end of the counted year.
        if (month <= 2)
        {
            month += 12;
            year--;
        }

        int correction;
        if (date_number <= 15821004.1m)  correction = -2 + (year + 4716) / 4 - 1179; // Julian Calendar 
        else correction = year / 400 - year / 100 + year / 4;

       // Example 2000-01-01 00:00: the year becomes 1999 and the month 13. 365·1999 − 679004 =
       // 50631, the correction is 4 − 19 + 499 = 484, and the month term is 428. The sum with day
       // 1 gives MJD 51544.
       decimal result = 365 * year - 679004;

       // Only whole seconds count toward the day fraction; milliseconds are dropped.
       return result + correction + (int)(30.6001 * (month + 1)) + datetime.Day + (datetime.Hour * 3600 + datetime.Minute * 60 + datetime.Second) / new decimal(86400);
    }

    internal static decimal Full_Julian_Date(DateTime datetime)
    {
        return Modificated_Julian_Date(datetime) + new decimal(2400000.5);
    }


    /// <summary>
    /// Added 09.02.2013. In this method, the hour-angle of the point of the vernal equinox is determined. The calculations are carried out at the time and longitude of Moscow.
    /// </summary>
    /// <param name="solar_datetime_Moscow"> date and time of observations in Moscow time </param>
    /// <param name="star_h"> star time </param>
    /// <param name="star_m"> star time </param>
    /// <param name="star_s"> star time </param>

    internal static void Star_Time (DateTime solar_datetime_Moscow, out double star_h, out double star_m, out double star_s)
        {
        // time reduction to Greenwich 
        DateTime Greenwich_time = solar_datetime_Moscow.AddHours(-4);

        // the moment in Greenwich
        decimal toffset = Full_Julian_Date(Greenwich_time);
        // 4 hours correct for the difference in time between Moscow and Greenwich
        // this can lead to an error: RK data is recorded at midnight to 23:55. 4 shift leads to full day overlap

        DateTime sidereal_date_Greenwich = new DateTime(Greenwich_time.Year, Greenwich_time.Month, Greenwich_time.Day);
        // Julian Date of Greenwich midnight on the same date, which always ends in .5.
        decimal T00 = Full_Julian_Date(sidereal_date_Greenwich);

        // number of Julian centuries from 2000 January 1 (12 noon) to Greenwich midnight
        decimal centuries_to_midnight = (T00 - 2451545) / 36525;
        // number of Julian centuries from 2000 January 1 (12 noon) to the Greenwich moment
        decimal centuries_to_moment = (toffset - 2451545) / 36525;

        // star time at Greenwich midnight in seconds
        decimal hourAngle = 24110.54841m;

        // The linear term uses centuries to midnight, and the square and cube terms below use
        // centuries to the moment. tm adds the star seconds elapsed since midnight.
        decimal hourangleA = 8640184.812866m * centuries_to_midnight;
 
        // star seconds passed in Greenwich since midnight
        decimal tm = 1.0027379093m * (Greenwich_time.Hour * 3600 + Greenwich_time.Minute * 60 + Greenwich_time.Second);
        decimal ggw = 0.093104m * centuries_to_moment * centuries_to_moment - 0.0000062m * centuries_to_moment * centuries_to_moment * centuries_to_moment;
        // total star time in Greenwich in seconds

        decimal full_star_time = hourAngle + hourangleA + tm + ggw;

        // shift to the local star time
        // the resulting time in the hours, minutes and seconds in this format
        double full_star_time_seconds = (double)full_star_time + 9031.8; 

        double hours;
        Coordinate_reduction(full_star_time_seconds, out hours, out star_m, out star_s);
        // 8640184.812866 s per century is about 100 star days, so the total holds many whole days
        // and only the hours need reducing modulo 24. Minutes and seconds are already below an
        // hour. hours is whole, so Convert.ToInt32 does not round it.
        if (hours > 24) star_h = Convert.ToInt32(hours) % 24;
        else star_h = Convert.ToInt32(hours);
        }

    internal static void Moscow_Solar_Time_From_Star_Time (
        DateTime solar_date, double star_h, double star_m, double star_s,
        out double solar_h, out double solar_m, out double solar_s,        
        out bool ambiguously,
        out double? solar_h_amb, out double? solar_m_amb, out double? solar_s_amb,
        out bool input_is_correct, out string mistake_information
        )
     {
         input_is_correct = true;
         mistake_information = "";
         // ambiguously: false - the moment is determined unequivocally; otherwise, the moment is ambiguous: there may be a second moment within this day
         solar_h = 0;
         solar_m = 0;
         solar_s = 0;
         ambiguously = false;
         solar_h_amb = null;
         solar_m_amb = null;
         solar_s_amb = null;

         // The bounds include 24 h and 60 min or s, with small tolerances, so boundary values
         // still pass.
         if (star_h < -0.000001 || star_h >24.0000001)
         {
             input_is_correct = false;
             mistake_information = "Попытка присвоить числу часов значение " + star_h + ". Значение должно лежать в пределах от 0 до 24.";
             return;
         }

         if (star_m < -0.000001 || star_m > 60.0000000000001)
         {
             input_is_correct = false;
             mistake_information = "Попытка присвоить числу минут значение " + star_m + ". Значение должно лежать в пределах от 0 до 59.";
             return;
         }

         if (star_s < -0.000001 || star_s > 60.0000000000001)
         {
             input_is_correct = false;
             mistake_information = "Попытка присвоить числу секунд значение " + star_s + ". Значение должно лежать в пределах от 0 до 59.";
             return;
         }

        // convert the star time to seconds
        double star_tim_in_seconds = star_h * 3600 + star_m * 60 + star_s;

        // Star_Time treats this midnight as Moscow time.
        DateTime simplejd = new DateTime (solar_date.Year, solar_date.Month, solar_date.Day);

        double star_h0, star_m0, star_s0;
        // the star time at the midnight of the date
        Star_Time(simplejd, out star_h0, out star_m0, out star_s0);

        double star_tim_in_seconds0 = star_h0 * 3600 + star_m0 * 60 + star_s0;

        // hour angle in seconds
        double hour_angle = star_tim_in_seconds - star_tim_in_seconds0;
        // A star time earlier than the one at midnight is reached after the star clock wraps, so
        // one full 86400 s is added.
        if (hour_angle < -0.000001) hour_angle += 24 * 3600;

        // Dividing by the star-to-solar ratio turns elapsed star seconds into solar seconds.
        double solartimeinseconds = hour_angle / star_second_quantity_in_1_solar_second;

        Coordinate_reduction(solartimeinseconds, out solar_h, out solar_m, out solar_s);


            // check for ambiguity
            // length of the star day in solar seconds
            double normStarTime = 86164.09133433571;
            // A star day is about 236 s shorter than a solar day, so a star time within the first
            // or last ~236 s of the day occurs twice. A moment at 100 s repeats at 86264.09 s,
            // that is 23:57:44.
            double snutendtime = 0;
            double add = solartimeinseconds + normStarTime;
            double subtract = solartimeinseconds - normStarTime;

            // in the same UTC day one star day later
            if (add < 86400 + 1)
            {
                ambiguously = true;
                snutendtime = add;
            }
            // in the same UTC day one star day earlier
            else if (subtract > -1)
            {
                ambiguously = true;

                // An earlier moment up to one second before midnight is clamped to midnight.
                if (subtract < 0)
                    subtract = 0;
                snutendtime = subtract;
            }
            if (ambiguously)
            {
                double new_h, new_m, new_s;
                Coordinate_reduction(snutendtime, out new_h, out new_m,
                       out new_s);
                solar_h_amb = new_h;
                solar_m_amb = new_m;
                solar_s_amb = new_s;
            }
    }

    /// <summary>
        /// The method calculates the elongations of the radio sources from the beginning to the end date of the observations.
    /// </summary>
        internal static void Elongation_source_collection (
            List<Source.Source_workpiece> collection,
            int coordinate_year,
            DateTime begin_date,
            DateTime end_date,
            string way_to_Sun_directory,
            string way_to_result_directory,
            out bool completed, out List<string> log
            )
    {
        log = new List<string>();
        completed = true;

        if (collection == null || collection.Count == 0)
        {
            completed = false;
            log.Add("Методу передана пустая или неинициализированная коллекция заготовок источников.");
        return;
            }

        // Date check
        if (begin_date.Year == 1)
        {
            completed = false;
            log.Add("Дата, с которой следует начать расчет элонгаций, имеет вид " + begin_date.ToLongDateString() + ", что является значением по умолчанию для объектов класса DateTime. Вероятно, дата не сформирована в предшествующем коде.");
        return;
        }

        if (end_date.Year == 1)
        {
            completed = false;
            log.Add("Дата, с которой следует начать расчет элонгаций, имеет вид " + end_date.ToLongDateString() + ", что является значением по умолчанию для объектов класса DateTime. Вероятно, дата не сформирована в предшествующем коде.");
        return;
        }

        // Verification of directories
        if (!Directory.Exists(way_to_result_directory))
        {
            try
            {
                Directory.CreateDirectory(way_to_result_directory);
            }
            catch
            {
                completed = false;
                log.Add("Директория с именем " + way_to_result_directory + " не может быть создана. Возможно, это неверный формат пути, не найден внешний диск или запрещено создание директорий в этом разделе.");
        return;
            }
        }

        if (!Directory.Exists(way_to_Sun_directory))
        {
            completed = false;
            log.Add("Директория с именем " + way_to_Sun_directory + " не найдена.");
            return;
        }

        bool converted;
        string true_error_string;

        DirectoryInfo dirInfo = new DirectoryInfo(way_to_Sun_directory);
        FileInfo[] files = dirInfo.GetFiles();

        bool several_data;
        // The constructor reassigns completed and log. completed ends as its value, and failures
        // of single sources or dates below only add lines to log.
        Sun_djuring_year Sun_year = new Sun_djuring_year (files, out completed, out several_data, out log);

        // cycle on sources
        foreach (Source.Source_workpiece workpiece in collection)
        {
            // name of print source for notification of errors
            string zer = workpiece.Name;  
              // A source without a name is reported and written to a file under its printed
              // coordinates.
              if (zer == null || zer == "")
                    zer = workpiece.Coordinates_for_print;

            //precessed source coordinates

            // coordinates in seconds
            double alpha_in_sec = workpiece.A_h * 3600 + workpiece.A_m * 60 + workpiece.A_s;
            double delta_in_sec = workpiece.D_degrees * 3600 + workpiece.D_min * 60 + workpiece.D_s;
            double source_coord_A_alpha = 0;
            double source_coord_D_alpha = 0;


            // Coordinates are precessed once, to the start year, and reused for every date in the
            // range.
            Astrometry.Precess(alpha_in_sec, delta_in_sec, coordinate_year,
                   begin_date.Year, out source_coord_A_alpha, out source_coord_D_alpha, out converted, out true_error_string);
               if (!converted)
               {
                log.Add("При попытке пересчитать координаты источника " + zer + " на " + begin_date.Year + " г. произошла ошибка:");
                   log.Add(true_error_string);
                log.Add("Произведен переход к следующему источнику.");
                continue;
               }
            // stream for writing down results
            StreamWriter sw = new StreamWriter(way_to_result_directory + Path.DirectorySeparatorChar + zer + "_elongations.txt");

            // cycle on dates
            for (DateTime dat_time = begin_date; dat_time <= end_date; dat_time=dat_time.AddDays (1))
            {
                // sun coordinates on the date in seconds of arc
                double? Sun_coord_a_alpha, Sun_coord_d_delta;
                Sun_year.Solar_coordinates_from_date
                    (dat_time, out Sun_coord_a_alpha, out Sun_coord_d_delta, out converted);

                if (!converted)
                {
               log.Add("Координаты Солнца на " + dat_time.ToLongDateString() + " не найдены.");
                    continue;
                }

                // elongation
                double el = Elongation_sec(source_coord_A_alpha, source_coord_D_alpha, (double)Sun_coord_a_alpha, (double)Sun_coord_d_delta,
                    out converted, out true_error_string);

                if (!converted)
                {
                 log.Add("При попытке вычислить элонгацию источника " + zer + " на " + dat_time.ToLongDateString() + " произошла ошибка:");
                 log.Add(true_error_string);
                 continue;
                }

                // convert to degrees
                double elon = el / 3600;
                // One tab-separated line per date: the date and the elongation in degrees with two
                // decimals. Dates without Sun coordinates or with a failed elongation are left
                // out.
                sw.WriteLine(Servis.Date_for_print(dat_time) + "\t" + elon.ToString("f2"));
                }
                // An end date before the begin date still leaves an empty file for the source.
                sw.Close();
                }
               }


    /// <summary>
    /// The method transfers the source coordinates obtained in a given coordinate system to the coordinate system of another year.
    /// </summary>
    internal static List<string> Precession_source_collection(
        List<Source.Source_workpiece> collection,
        int coordinate_year,
        int current_year,
        out bool completed, out List<string> log
        )
    {
        completed = true;
        log = new List<string>();

        if (collection == null || collection.Count == 0)
        {
           completed = false;
           log.Add("Методу передана пустая или неинициализированная коллекция заготовок источников.");
           // Empty input returns null rather than an empty list.
           return null;
        }

        bool mistake;
        string mistake_string;

        List<string> source_collection_with_coordinates = new List<string>();
        // The first line is a header. Each source that converts adds one line, e.g. "name     05
        // 34 32  22 00 52", and negative declination parts print as "-01".
        source_collection_with_coordinates.Add("Источник \t координаты на " + current_year + " г.");

        foreach (Source.Source_workpiece workpiece in collection)
        {
            string zer = workpiece.Name; // Print the name of the source for error notification
            if (zer == null || zer == "")
                zer = workpiece.Coordinates_for_print;

            double alpha_in_sec = workpiece.A_h * 3600 + workpiece.A_m * 60 + workpiece.A_s;
            double delta_in_sec = workpiece.D_degrees * 3600 + workpiece.D_min * 60 + workpiece.D_s;
            double alpha_out_sec, delta_out_sec;
            Astrometry.Precess(alpha_in_sec, delta_in_sec, coordinate_year, current_year, 
                out alpha_out_sec, out delta_out_sec, out mistake, out mistake_string);

            if (!mistake)
            {
                log.Add("При попытке пересчитать координаты источника " + zer + " на " + current_year + " г. произошла ошибка:");
                log.Add(mistake_string);
                log.Add("Произведен переход к следующему источнику.");
                continue;
            }

            int h, m, s;
            Astrometry.Coordinate_reduction(alpha_out_sec, out h, out m, out s);

            int deg, min, sec;
            Astrometry.Coordinate_reduction(delta_out_sec, out deg, out min, out sec);

            source_collection_with_coordinates.Add(zer + "     " + 
                h.ToString("d2") + " " + m.ToString("d2") + " " + s.ToString("d2") + 
                "  " + deg.ToString("d2") + " " + min.ToString("d2") + " " + sec.ToString("d2"));
        }

        return source_collection_with_coordinates;
    }

       /// <summary>
       /// The method calculates the parameters describing the crossing time and the beam passing through the source.
       /// </summary>
       /// <param name="a_sec"> right ascension in s</param>
       /// <param name="d_sec"> delta declination</param>
       /// <param name="coordinate_year"> Equinox Year </param>
       /// <param name="date"> the date of observations </param>
       /// <param name="observation_time_msk"> time of ray transit in msc</param>
       /// <param name="general_file_name"> the name of the base file in which the desired source should be sought</param>
       /// <param name="additional_file_name"> the file in which the source should also be sought when its record crosses the hour boundary. This name may differ from the first only by the hour or contain a remark.</param>
       /// <param name="nearest_band"> nearest BSA3 band</param>
       /// <param name="next_band"> the following tape BSA3</param>
       /// <param name="next_beam_nearest_band"> the following tape BSA3 which refers to the following beam</param>
       /// <param name="general_beam_BSA2"> beam to which the nearest range of BSA3 and BSA2 refers</param>
       /// <param name="additional_beam_BSA2"> beam to which the nearest band of BSA3 and BSA2 refers</param>
       /// <param name="distance_to_nearest_band"> the distance between the source and the nearest BSA3 band in seconds. If the source falls exactly into the range, the parameter is assigned zero</param>
       /// <param name="distance_to_next_band"> the distance between the source and the following BSA3 band in seconds</param>
       /// <param name="distance_to_next_beam_nearest_band"> The distance between the source and the nearest band of the next beam in seconds. If the source falls exactly into the range, the parameter is assigned zero</param>
       /// <param name="input_is_correct"></param>
       /// <param name="mistake_information"></param>
       internal static void Culmination_time_and_beam_source(double a_sec, double d_sec, int coordinate_year, DateTime date,
           out DateTime observation_time_msk,
           out string general_file_name, out string additional_file_name, out BSA_parameters.BSA3_band nearest_band, out BSA_parameters.BSA3_band next_band, out BSA_parameters.BSA3_band next_beam_nearest_band, out int general_beam_BSA2, out int additional_beam_BSA2, out double distance_to_nearest_band, out double distance_to_next_band, out double distance_to_next_beam_nearest_band, out bool input_is_correct, out string mistake_information)
    {
        input_is_correct = true;
        mistake_information = "";

        observation_time_msk = new DateTime();
        general_file_name = "";
        additional_file_name = null;
        nearest_band = new BSA_parameters.BSA3_band();
        next_band = new BSA_parameters.BSA3_band();
        next_beam_nearest_band = new BSA_parameters.BSA3_band();

        general_beam_BSA2 = 0;
        additional_beam_BSA2 = 0;

        distance_to_nearest_band = 0;
        distance_to_next_band = 0;
        distance_to_next_beam_nearest_band = 0;

        double star_time_alpha;
        double out_alpha;
        double out_delta;
        // precession of coordinates for this collection
        Precess_and_antenna_slope(
            a_sec, coordinate_year, date.Year, d_sec, out out_alpha, out star_time_alpha, out out_delta
            );

        // variable radio source's declinatino
        double declination = out_delta;

       // RK16 data use BSA2 beams; other data types look up BSA3 bands.
       if (BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16)
       {
           // determine the ray number
           int band_count = 2;
           // array of BSA3
           List<BSA_parameters.BSA3_band> bands; 
           BSA_parameters.Nearest_bands(
               BSA_parameters.Declination_diapason_and_bands.Band_set_variants.nearest, declination,
               ref band_count, out bands, null, null, out distance_to_nearest_band, out next_beam_nearest_band, out input_is_correct, 
               out mistake_information);
           
           if (input_is_correct) nearest_band = bands[0];

           // next_band is the first band farther from the source than the nearest one. It keeps
           // its default when there is none.
           for (int i = 0; i < bands.Count; i++)
           {
               distance_to_next_band = Math.Abs(bands[i].ideal_declination - declination);
               if (distance_to_next_band > distance_to_nearest_band)
               {
                   next_band = bands[i];
                   break;
               }
           }

           distance_to_next_beam_nearest_band = Math.Abs(declination - next_beam_nearest_band.ideal_declination);
       }
       else 
           BSA_parameters.Nearest_beam_BSA2(declination, out general_beam_BSA2, out additional_beam_BSA2, out distance_to_nearest_band, out distance_to_next_band, out input_is_correct,
                out mistake_information
               );

       if (!input_is_correct)
       {
           mistake_information = "При попытке определить ближайший луч произошла ошибка: " + mistake_information;
           return;
       }

       // general number for all records collected in the 3rd BSA
       int input_RegNum = nearest_band.registrator_number;

       DateTime simplejd = new DateTime(date.Year, date.Month, date.Day);

       // star_time_alpha is the apparent right ascension in seconds of time. A source culminates
       // when the local star time equals it, so it is split here as a star time.
       double snutbegtime;
       double snutbegmt;
       double sssnbegmt;

       // to convert the data from the star scale to the solar one, we need the date of the record and its start time
       Coordinate_reduction(star_time_alpha, out snutbegtime, out snutbegmt, out sssnbegmt);

       bool out_ambiguously = false;
           double sol_h, sol_m, sol_s;
           double? sol_h_amb, sol_m_amb, sol_s_amb;

       // calculate moment of culmination
       Moscow_Solar_Time_From_Star_Time(simplejd, snutbegtime, snutbegmt, sssnbegmt,
        out sol_h, out sol_m, out sol_s,
        out out_ambiguously, out sol_h_amb, out sol_m_amb, out sol_s_amb, out input_is_correct, out mistake_information);

       if (!input_is_correct)
       {
           mistake_information = "При попытке рассчитать момент кульминации источника по московскому солнечному времени на основе его прямого восхождения произошла ошибка: " + mistake_information;
           return;
       }

       // Seconds go through AddSeconds, so a value rounded to 60 carries into the next minute
       // instead of failing the constructor.
       observation_time_msk = new DateTime(simplejd.Year, simplejd.Month, simplejd.Day,
           (int)Math.Round(sol_h), (int)Math.Round(sol_m), 0).AddSeconds(Math.Round(sol_s));

       // RK16 files cover a whole day, so the neighbouring-hour check below is skipped.
       if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
       {
           general_file_name = Current_day.File_name_from_date(date);
           return;
       }


       // need the name of the file and the date for the next section of the method, where it is necessary to determine whether the record crosses the hour boundary
       DateTime shlemiel_date = observation_time_msk.Date.AddHours(observation_time_msk.Hour + 1);
       // The file is named after the hour following culmination. A culmination at 14:37 on 5 March
       // 2015 gives "050315_15_N" + registrator + "_00.pnt".
       string file_work_name = ".pnt";
       if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.long_data)
           file_work_name = ".pnthr";
       general_file_name = shlemiel_date.Day.ToString("d2") + shlemiel_date.Month.ToString("d2") + (shlemiel_date.Year - 2000).ToString("d2") + "_"
    + shlemiel_date.Hour.ToString("d2") + "_N" + input_RegNum + "_00" + file_work_name;

       // definition of the need ( absence ) to take the neighbouring hour file
       double decl_rad = declination * Math.PI / 648000;

       // decl_rad converts seconds of arc to radians, since 648000″ is 180°. The width grows as
       // 1/cos of the declination: at 60° the 425 becomes 850.
       double diam = 425 / Math.Cos(decl_rad);
       double expt = 0;

       // At declination 0 the window is 1062.5 s, half of it 531 s on each side of culmination.
       expt = diam * 2.5; // width of the record in seconds

       // if start the record earlier than the source's culmination moment, then the right boundary of observation is overlapping
       DateTime date_dob = observation_time_msk.AddSeconds(-(int)(expt/2));

       // The window starts in the previous hour, so the previous hour's file is named.
       if (date_dob.Hour != observation_time_msk.Hour)
       {
           DateTime first_add_date = shlemiel_date.AddHours(-1);
           additional_file_name = first_add_date.Day.ToString("d2") + first_add_date.Month.ToString("d2") + (first_add_date.Year - 2000).ToString("d2") + "_"
            + first_add_date.Hour.ToString("d2") + "_N" + input_RegNum + "_00"  + file_work_name;

           // The narrower window used when cutting with a convolution. If it fits in the hour, the
           // note is appended to the name.
           expt = diam + 120;
           date_dob = observation_time_msk.AddSeconds(-(int)(expt / 2));

               // If you cut with a convolution, the right boundary is no longer overlapped -
               // then you should take also the correct overhang file.
           if (date_dob.Hour == observation_time_msk.Hour)
            additional_file_name += ", но только если вырезать со сверткой.";

           // At most one neighbouring file is named. The left side is checked first and returns,
           // so the right side is checked only when the left fits.
           return;
       }

       // if finished the record later than culmination, the left boundary is overlapping.
       DateTime date_to = observation_time_msk.AddSeconds((int)(expt / 2));
       // The window ends in the next hour, so the next hour's file is named.
       if (date_to.Hour != observation_time_msk.Hour)
       {
           DateTime second_add_date = shlemiel_date.AddHours(1);
           additional_file_name = second_add_date.Day.ToString("d2") + second_add_date.Month.ToString("d2") + (second_add_date.Year - 2000).ToString("d2") + "_"
            + second_add_date.Hour.ToString("d2") + "_N" + input_RegNum + "_00" + file_work_name;

           expt = diam + 120;
           date_to = observation_time_msk.AddSeconds((int)(expt / 2));

              // If you cut with a convolution, the left boundary is no longer overlapped -
              // then you should take the corresponding file.

           if (date_to.Hour == observation_time_msk.Hour)
            additional_file_name += ", но только если вырезать со сверткой.";

           return;
       }
   }

    /// <summary>
    /// Index 0 is empty so a month number 1..12 indexes its name directly.
    /// </summary>
    internal static string[] Months = new string[] { "", "January", "February", "March", "April", "May", "June", "July", "August", "September", "October", "November", "December" };
  } // static class


  internal partial class Current_day
  {
    internal const int full_record_Lenght = 864000;

    private double[][] initial_signal;
    private int day;
    private int month;
    private int year;
    private int begin_in_star_time_sec;
    private double? a_Sun_sec;
    private double? d_Sun_sec;
    internal readonly string file_name;
  }
 
 } // Form1
} // bsaips
