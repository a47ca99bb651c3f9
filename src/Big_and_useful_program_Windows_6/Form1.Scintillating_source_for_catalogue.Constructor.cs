/*
 * Builds one catalogue entry for a scintillating source from an observation day, a beam, a zone, a
 * point inside that zone and the source's R level in noise sigma units. The constructor checks its
 * inputs in order and stops at the first failure, clearing the success flag, raising the problem
 * flag and writing reasons to a private log, so fields that are set later stay unset. On success
 * it turns the zone point into a sample index of the initial record, asks Astrometry for
 * coordinates, and formats a B1950-style name and a fixed-layout catalogue line. Read-only
 * properties expose the results, and Log_clone hands out a copy of the log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        public partial class Scintillating_source : Source
        {
            internal partial class Scintillating_source_for_catalogue
            {
                /// <summary>
                /// Starts true and is set false by any failed check; in the coordinate step it is
                /// overwritten directly by an Astrometry out parameter.
                /// </summary>
                private bool source_is_sucesfully_formed = true; // успешно ли был сформирован источник?
                private List<string> log = new List<string>();

                /// <summary>
                /// Arguments are stored before any check, so even a rejected source reports the
                /// values it was asked for. The incoming problem flag is kept unless a check fails,
                /// and it also decides whether input_log is appended at the end.
                /// </summary>
                private Scintillating_source_for_catalogue(Current_day current_day, int beam_number_in, double culmination_point_in_R_in, int zone_number_in, double R_norm_on_noise_sigma_in, bool there_are_problems_with_source_in, List<string> input_log)
                {
                    beam_number = beam_number_in;
                    culmination_point_in_R = culmination_point_in_R_in;
                    zone_number = zone_number_in;
                    R_norm_on_noise_sigma = R_norm_on_noise_sigma_in;
                    there_are_problems_with_source = there_are_problems_with_source_in;

                    // An unread day ends construction at once, and the day's own log is copied
                    // after the date so the caller sees why.
                    if (!current_day.Day_is_successfully_read)
                    {
                        source_is_sucesfully_formed = false;
                        there_are_problems_with_source = true;
                        log.Add(("Попытка сформировать источник из дня наблюдений " + (current_day.Day + " " + current_day.Month + " " + current_day.Year)));
                        log.Add("Этот день не считан.");
                        log.Add("Причины: ");
                        foreach (string item in current_day.Log_clone) log.Add(item);
                        return;
                    }

                    // Beams are numbered 1 to 16, and the number is used unchanged as the index
                    // into real_beam_declinations below.
                    if (beam_number <= 0 || beam_number > 16) { source_is_sucesfully_formed = false; there_are_problems_with_source = true; log.Add(("Попытка обратиться к лучу номер " + beam_number + ". Лучи нумеруются от 1 до " + 16)); return; }
                    if (zone_number <= 0) { source_is_sucesfully_formed = false; there_are_problems_with_source = true; log.Add(("Попытка обратиться к зоне номер " + zone_number + ". Зоны нумеруются от 1.")); return; }

                    // Upper bound on zone numbers, taken from record length, zone length and
                    // overlap. The 1/3 added before Ceiling raises a whole-number result by one: a
                    // sum of exactly 14 gives 15, and 14.5 also gives 15.
                    int number_of_zone_max = (int)Math.Ceiling(((double)current_day.Real_point_quantity_in_file * Hz_for_spectrum_moving_averaging / lenght_of_zone_which_use_same_sigma_noise_value_sec + (current_day.Real_point_quantity_in_file * Hz_for_spectrum_moving_averaging / lenght_of_zone_which_use_same_sigma_noise_value_sec - 2) * 2 * lehght_of_adjacent_zone_overlaping_sec / lenght_of_zone_which_use_same_sigma_noise_value_sec) + 1.0 / 3);
                    if (zone_number > number_of_zone_max) { source_is_sucesfully_formed = false; there_are_problems_with_source = true; log.Add(("Попытка обратиться к зоне номер " + zone_number)); log.Add("При заданной длине зоны " + max_acceptable_source_lenght_exceeding_sec.ToString("f2") + " мин. с перекрытием на " + (5.0).ToString("f2") + " мин и реальной длине записи " + ((double)(current_day.Real_point_quantity_in_file * Hz_for_spectrum_moving_averaging) / 3600).ToString("f2") + "ч. количество зон составляет " + number_of_zone_max); return; }
                    if (culmination_point_in_R < 0) { source_is_sucesfully_formed = false; there_are_problems_with_source = true; log.Add(("Попытка обратиться к точке зоны номер " + culmination_point_in_R)); return; }

                    double Dec = current_day.real_beam_declinations[beam_number];
                    // Declination is held in arcseconds; 648000 arcseconds equal π radians, so
                    // this converts it to radians.
                    double Dec_in_rad = Dec * Math.PI / 648000;

                    // Points per zone, which shrink with cos(Dec). For example, Dec 0 and an
                    // averaging coefficient of 10 give 150. This value bounds the zone point and
                    // sets its print width.
                    int danger_zone = (int)Math.Round(1500.0 * Math.Cos(Dec_in_rad) / coefficient_of_final_averaging_by_VS_SA_sec);

                    if (culmination_point_in_R > danger_zone) { source_is_sucesfully_formed = false; there_are_problems_with_source = true; log.Add(("Попытка обратиться к точке зоны номер " + culmination_point_in_R + " при длине зоны в " + danger_zone + " точек")); return; }
                    if (R_norm_on_noise_sigma <= 0) { source_is_sucesfully_formed = false; there_are_problems_with_source = true; log.Add(("Заявленный уровень R источника в нормировании на сигма составляет " + R_norm_on_noise_sigma)); log.Add("Значение должно быть положительным"); return; }

                    // Seconds from the record start: the whole earlier zones plus the point,
                    // scaled by the coefficient, plus half a coefficient for each earlier zone.
                    // With zone 3, 150 points per zone, point 20 and coefficient 10: (2*150+20)*10
                    // + 2*10/2 = 3210.
                    double culmination_point_in_zone = ((zone_number - 1) * danger_zone + culmination_point_in_R) * coefficient_of_final_averaging_by_VS_SA_sec + (zone_number - 1) * coefficient_of_final_averaging_by_VS_SA_sec / 2; // это в sec

                    // Dividing by Hz times cos(Dec) and casting to int truncates toward zero,
                    // which gives the sample index in the initial file.
                    culmination_point_in_initial_record = (int)(culmination_point_in_zone / (Hz_for_spectrum_moving_averaging * Math.Cos(Dec_in_rad)));

                    // The success flag is written here through the out parameter, and any error
                    // text comes back in not_use.
                    Astrometry.Coordinates_from_apparent_culmination_moment(culmination_point_in_initial_record, Hz_for_spectrum_moving_averaging, current_day.Year, Settings.coordinate_year, Dec, current_day.Begin_in_star_time_sec, out a_from_observation_sec, out d_from_observation_sec, out source_is_sucesfully_formed, out string not_use);

                    if (!source_is_sucesfully_formed) { there_are_problems_with_source = true; log.Add("При попытке рассчитать координаты по точке кульминации в исходном файле " + culmination_point_in_initial_record + " произошла ошибка: "); log.Add(not_use); return; };

                    double h, m, s;

                    // The right ascension fields go into the catalogue string first, because h, m
                    // and s are reused for declination next.
                    Astrometry.Coordinate_reduction(a_from_observation_sec, out h, out m, out s);
                    name_B1950 = "B" + ((int)h).ToString("d2") + ((int)m).ToString("d2") + "+";
                    catalogue_string = ((int)h).ToString("d2") + " " + ((int)m).ToString("d2") + " " + ((int)s).ToString("d2") + "   ";

                    Astrometry.Coordinate_reduction(d_from_observation_sec, out h, out m, out s);

                    // One digit from floor(m/6) follows the whole h value, so h = 41 and m = 37
                    // give "416"; the sign is always "+". The line is then rebuilt with the name
                    // in front of the right ascension fields.
                    name_B1950 += ((int)h).ToString("d2") + ((int)Math.Floor(m / 6.0)).ToString("d1");
                    catalogue_string = name_B1950 + "   " + catalogue_string + ((int)h).ToString("d2") + " " + ((int)m).ToString("d2") + " " + ((int)s).ToString("d2") + "   ";
                    catalogue_string += beam_number.ToString("d2");

                    catalogue_string += "                 ";

                    int needed_digits_quantity_for_zone_max_coord;

                    // The width is the digit count of danger_zone: 150 gives ceil(2.18) = 3, so
                    // point 20 prints as 020. The "d" format only pads, so wider values still
                    // print in full.
                    needed_digits_quantity_for_zone_max_coord = (int)Math.Ceiling(Math.Log10((double)danger_zone));
                    catalogue_string += ((int)Math.Round(culmination_point_in_R)).ToString("d" + needed_digits_quantity_for_zone_max_coord) + "                       ";

                    needed_digits_quantity_for_zone_max_coord = (int)Math.Ceiling(Math.Log10((double)number_of_zone_max));
                    catalogue_string += zone_number.ToString("d" + needed_digits_quantity_for_zone_max_coord) + "                 ";

                    // log10(864000) is about 5.94, so the record index is padded to six digits.
                    needed_digits_quantity_for_zone_max_coord = (int)Math.Ceiling(Math.Log10((double)864000.0));
                    catalogue_string += culmination_point_in_initial_record.ToString("d" + needed_digits_quantity_for_zone_max_coord) + "                               ";

                    catalogue_string += R_norm_on_noise_sigma.ToString("f3");

                    // модифицированный log с дополнительными позициями
                    if (there_are_problems_with_source)
                    {
                        // Input lines are added only for sources flagged as problematic. Because
                        // the catch is empty, a failure while reading input_log, such as a null
                        // list, leaves the log as it was built so far.
                        try
                        {
                            foreach (string item in input_log) { log.Add(item); }
                        }
                        catch { }
                    }
                }

                internal bool Source_is_sucesfully_formed { get { return source_is_sucesfully_formed; } }

                internal bool There_are_problems_with_source { get { return there_are_problems_with_source; } }

                internal string Name_B1950 { get { return name_B1950; } }

                internal double A_from_observation_sec { get { return a_from_observation_sec; } }

                internal double D_from_observation_sec { get { return d_from_observation_sec; } }

                internal int Beam_number { get { return beam_number; } }

                internal double Culmination_point_in_R { get { return culmination_point_in_R; } }

                internal int Culmination_point_in_initial_record { get { return culmination_point_in_initial_record; } }

                internal int Zone_number { get { return zone_number; } }

                internal double R_Norm_on_noise_sigma { get { return R_norm_on_noise_sigma; } }

                internal string Catalogue_string { get { return catalogue_string; } }

                /// <summary>
                /// ToArray returns a new array, so callers cannot change the internal log through
                /// it.
                /// </summary>
                internal string[] Log_clone { get { return log.ToArray(); } }

                /// <summary>
                /// Mirrors y against y_screen: with y_screen 600, my_y 100 gives 500 and my_y 600
                /// gives 0.
                /// </summary>
                private static int Y_for_imaging(int my_y) { return y_screen - my_y; }
            }
        }
    }
}
