/*
 * Builds a record of one radio source cut out of one beam of a day's observation, and derives its
 * ADC flux and noise figures from that cut. The constructor takes a read day and a formed
 * catalogue source. It asks the day for a fragment around the source's culmination point, shifts
 * the fragment so no sample is negative, and marks the culmination and two zero points inside it.
 * Count_flux_ADC_and_sigma later averages the signal in windows around those three indices, stores
 * the flux, zero level and sigmas, and caches its success in a nullable flag. The two static
 * methods work from coordinates alone: they precess them to the observation year, find the hour of
 * Moscow solar culmination and build the data file names expected for that hour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        public partial class Source
        {
            /// <summary>
            /// Fills the general band set fields from one day and one catalogue source. Each early
            /// return leaves source_is_cutted_from_general_band_set false and the later fields
            /// unassigned here, so callers must check Source_is_cutted_from_general_band_set and
            /// Log_clone before using the indices or the signal. This constructor reads
            /// there_is_add_band_set but fills no additional band set signal or indices.
            /// </summary>
            internal Source(
                Current_day current_day,
                Scintillating_source.Scintillating_source_for_catalogue scintillating_source_for_catalogue)
            {                
                // The day check comes first because both the observation date and the fragment
                // come from current_day. A failed read stops the constructor before anything else
                // is assigned here.
                if (!current_day.Day_is_successfully_read)
                {
                    source_is_cutted_from_general_band_set = false;
                    log.Add("Соответствующий день наблюдений не прочитан из файла");
                    return;
                }
                // Only the calendar date is kept; the time of day stays at midnight.
                observation_datetime_msk = new DateTime(
                    current_day.Year,
                    current_day.Month,
                    current_day.Day);
                // The coordinates are marked as coming from the observation, which matches the a_
                // and d_from_observation values copied below. This constructor does not assign the
                // catalogue coordinate fields.
                coordinates_from_catalogue_or_observation =
                    Coordinates_from_catalogue_or_observation.from_observation;
                // Sampling step of the record: 0.1 s per point, ten points per second. Every
                // conversion between seconds and point counts in this class divides by this value.
                // It is set before the catalogue check, so it is in place whenever the day was
                // read, both for the length computation below and for Count_flux_ADC_and_sigma.
                sec_in_one_point = 0.1;

                // A source the catalogue step could not form supplies no beam and no culmination
                // point, so no cut is attempted. Its own log is copied after a header so the
                // reason travels with this object.
                if (!scintillating_source_for_catalogue.Source_is_sucesfully_formed)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Конструктору мерцающего источника были переданы неверные данные");
                    log.Add("Подробности:");
                    foreach (string sss in scintillating_source_for_catalogue.Log_clone)
                    {
                        log.Add(sss);
                    }                    
                    return;
                }                
                // These copies fix which beam is cut and where. Beam_number selects the beam and,
                // below, its table declination. Culmination_point_in_initial_record is the index
                // in the full day's record that is handed to the day's copy method as the
                // fragment's reference point.
                a_from_observation_sec = scintillating_source_for_catalogue.A_from_observation_sec;
                d_from_observation_sec = scintillating_source_for_catalogue.D_from_observation_sec;
                general_beam_number_BSA2 = scintillating_source_for_catalogue.Beam_number;
                culmination_moment_number_in_full_record = 
                    scintillating_source_for_catalogue.Culmination_point_in_initial_record;
                name_B1950 = scintillating_source_for_catalogue.Name_B1950;
                // The catalogue source's problem flag is carried over. Later steps in the
                // constructor only ever set it to true and never clear it.
                there_are_problems_in_general_band_set =
                    scintillating_source_for_catalogue.There_are_problems_with_source;
                // The declination used for the scan width is the beam's table declination, indexed
                // by beam number. The width therefore depends on the beam, not on
                // d_from_observation_sec.
                delta_current_year_sec =
                    BSA_parameters.Ideal_beam_declinations_BSA2[general_beam_number_BSA2];
                // Converts arc seconds to radians. 648000 arcsec is 180°, so the factor is
                // π/648000; for example, 216000 arcsec (60°) gives π/3.
                double delta_current_year_rad = delta_current_year_sec * Math.PI / 648000.0;
                // Source length in points is the coefficient in seconds stretched by 1/cos δ,
                // because the transit time across a fixed angular width grows as 1/cos δ. The
                // result is then divided by 0.1 s per point and rounded. Example: δ = 60° gives
                // cos δ = 0.5, so a coefficient of C seconds yields round(C / 0.05) = 20·C points;
                // at δ = 0° it would be 10·C.
                purely_source_lenght_point =
                    (int)Math.Round(lenght_source_coefficient_sec /
                    (sec_in_one_point * Math.Cos(delta_current_year_rad)));
                // The fragment requested from the day adds round(120 / 0.1) = 1200 points, that is
                // 120 s, to the source itself, so the later zero windows have room around both
                // zeros. With a 4800-point source the request is 6000 points.
                int source_lenght_including_zeroes =
                    purely_source_lenght_point + (int)Math.Round(120.0 / sec_in_one_point);
                // The copy returns several out values: the fragment, whether it was cut, whether
                // it touches the record's edge, an error text, and introcut_shift. The shift is
                // subtracted below to turn full-record indices into fragment indices.
                string mistake_information;
                int introcut_shift;
                current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(
                    general_beam_number_BSA2,
                    culmination_moment_number_in_full_record,
                    source_lenght_including_zeroes,
                    out initial_signal_in_general_band_set,
                    out source_is_cutted_from_general_band_set,
                    out source_is_on_the_edge_in_general_band_set,
                    out mistake_information,
                    out introcut_shift);
                // A failed cut logs the day's own error text and returns. This happens before the
                // negative-offset step and the index computation, so the signal and the indices
                // stay unset.
                if (!source_is_cutted_from_general_band_set)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add(
                        "При попытке вырезать источник из луча по введенной точке кульминаци " +
                        "произошла ошибка:");
                    log.Add(mistake_information);
                    return;
                }
                // When the catalogue source already has problems, its log is appended after a
                // warning that names the source. A NullReferenceException raised while reading
                // that log is caught and ignored, and then only the header line remains.
                if (there_are_problems_in_general_band_set)
                {
                    log.Add("Внимание! С источником " + name_B1950 + " существуют проблемы: ");
                    try
                    {
                        foreach (string sss in scintillating_source_for_catalogue.Log_clone)
                        {
                            log.Add(sss);
                        }
                    }
                    catch (NullReferenceException)
                    {
                    }
                }
                // A cut that touches the record edge is kept, but it is flagged as a problem and
                // warned about in the log.
                if (source_is_on_the_edge_in_general_band_set)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Внимание! источник находится на краю записи. Возможны проблемы с его обработкой.");
                }
                // If the fragment has a negative minimum, every sample is raised by its magnitude,
                // so the lowest sample becomes exactly 0 and the shape is unchanged. Example: [-3,
                // 2, 7] becomes [0, 5, 10]. A non-negative signal is left as it is. Min() throws
                // InvalidOperationException on an empty array, so a successful cut must return at
                // least one point.
                double signal_min = initial_signal_in_general_band_set.Min();
                if (signal_min < 0)
                {
                    for (int i = 0; i < initial_signal_in_general_band_set.Length; i++)
                    {
                        initial_signal_in_general_band_set[i] += Math.Abs(signal_min);
                    }
                }
                // introcut_shift is the offset of the fragment inside the full record, so
                // subtracting it turns the culmination index into a fragment index. Example:
                // culmination 50000 in the full record with a shift of 47000 gives 3000 in the
                // fragment.
                culmination_number_in_cutting_record = culmination_moment_number_in_full_record - introcut_shift;
                // The zeros sit half a source length on each side of the culmination. Math.Round
                // uses banker's rounding by default, so 4801 / 2.0 = 2400.5 rounds to 2400, and
                // with culmination 3000 the zeros are 600 and 5400. These three indices are what
                // Count_flux_ADC_and_sigma averages around.
                left_zero_number_in_cutting_record =
                    culmination_number_in_cutting_record - (int)Math.Round(purely_source_lenght_point / 2.0);
                right_zero_number_in_cutting_record =
                    culmination_number_in_cutting_record + (int)Math.Round(purely_source_lenght_point / 2.0);
                // Plot captions. The general beam caption is always built when the cut succeeds.
                // The additional one is built only if there_is_add_band_set is already true at
                // this point.
                general_band_set_inscription =
                    general_beam_number_BSA2.ToString() + "-th beam";
                if (there_is_add_band_set)
                {
                    add_band_set_inscription =
                        additional_beam_number_BSA2.ToString() + "-th beam";
                }
            }

            internal string Left_file_name
            {
                get
                {
                    return left_file_name;
                }
            }            

            /// <summary>
            /// True only after the constructor's fragment copy reported success; every early return
            /// in the constructor leaves it false. Count_flux_ADC_and_sigma refuses to run for the
            /// general band set while it is false.
            /// </summary>
            internal bool Source_is_cutted_from_general_band_set
            {
                get
                {
                    return source_is_cutted_from_general_band_set;
                }
            }

            internal bool Source_is_cutted_from_add_band_set
            {
                get
                {
                    return source_is_cutted_from_add_band_set;
                }
            }

            /// <summary>
            /// Taken from the catalogue source and raised by a failed cut or an edge position. A
            /// true value does not by itself stop flux counting.
            /// </summary>
            internal bool There_are_problems_in_general_band_set
            {
                get                 
                {
                    return there_are_problems_in_general_band_set;
                }
            }

            internal bool There_are_problems_in_add_band_set
            {
                get                 
                {
                    return there_are_problems_in_add_band_set;
                }
            }

            protected internal bool? Power_spectrum_in_general_band_set_is_counted
            {                
                get
                {
                    return power_spectrum_in_general_band_set_is_sucessfully_counted;
                }
            }

            protected internal bool? Power_spectrum_in_add_band_set_is_counted
            {                
                get
                {
                    return power_spectrum_in_add_band_set_is_sucessfully_counted;
                }
            }

            /// <summary>
            /// Returns a new array on each call, a snapshot of the log at that moment. Entries
            /// added later do not appear in it, and changing the array does not touch the log.
            /// </summary>
            internal string[] Log_clone
            {                
                get
                {
                    return log.ToArray();
                }
            }

            internal bool Source_is_on_the_edge_in_general_band_set
            {                
                get
                {
                    return source_is_on_the_edge_in_general_band_set;
                }
            }

            internal bool Source_is_on_the_edge_in_add_band_set
            {                
                get
                {
                    return source_is_on_the_edge_in_add_band_set;
                }
            }

            /// <summary>
            /// Three states, set by Count_flux_ADC_and_sigma. Null means no call has reached its
            /// end; true means the last finished attempt succeeded; false means it failed. A call
            /// that stops because the source was not cut leaves the flag untouched, so that case is
            /// retried on the next call.
            /// </summary>
            protected internal bool? Flux_ADC_in_general_band_set_is_sucessfully_counted
            {                
                get
                {
                    return flux_ADC_in_general_band_set_is_sucessfully_counted;
                }
            }

            protected internal bool? Flux_ADC_in_add_band_set_is_sucessfully_counted
            {                    
                get
                {
                    return flux_ADC_in_add_band_set_is_sucessfully_counted;
                }
            }

            /// <summary>
            /// Clone gives a new double array with the same values. Callers can change it without
            /// altering the signal that flux counting averages.
            /// </summary>
            internal double[] Initial_signal_in_general_band_set_clone
            {
                get
                {                    
                    return (double[])initial_signal_in_general_band_set.Clone();
                }
            }

            internal int General_beam_number_BSA2
            {
                get
                {
                    return general_beam_number_BSA2;
                }
            }

            internal bool There_is_add_band_set
            {
                get
                {
                    return there_is_add_band_set;
                }
            }

            internal int Add_beam_number_BSA2
            {
                get
                {
                    return additional_beam_number_BSA2;
                }
            }

            /// <summary>
            /// Method form of the additional band set copy; unlike the general one, it is not a
            /// property.
            /// </summary>
            internal double[] Initial_signal_in_add_band_set_clone()
            {
                return (double[])initial_signal_in_add_band_set.Clone();
            }

            /// <summary>
            /// Indexer over the general band set fragment, without copying. Indices run from 0 to
            /// Signal_lenght − 1 and share their coordinates with
            /// Culmination_number_in_cutting_record and the zero indices.
            /// </summary>
            internal double this[int i]
            {                
                get
                {
                    return initial_signal_in_general_band_set[i];
                }
            }

            /// <summary>
            /// Length of the general band set fragment only.
            /// </summary>
            internal int Signal_lenght
            {
                get
                {
                    return initial_signal_in_general_band_set.Length;
                }
            }

            internal double Initial_signal_in_add_band_set(int index)
            {
                return initial_signal_in_add_band_set[index];
            }

            /// <summary>
            /// Index in the full day's record, as received from the catalogue source. Subtracting
            /// the cut offset gives Culmination_number_in_cutting_record.
            /// </summary>
            internal int Culmination_number_in_full_record
            {                
                get
                {
                    return culmination_moment_number_in_full_record;
                }
            }

            internal int Culmination_number_in_cutting_record
            {
                get
                {
                    return culmination_number_in_cutting_record;
                }
            }

            /// <summary>
            /// Lies half a source length, rounded, left of the culmination. It can be negative when
            /// the fragment starts too close; Count_flux_ADC_and_sigma then reports this instead of
            /// indexing.
            /// </summary>
            internal int Left_zero_number_in_cutting_record
            {
                get
                {
                    return left_zero_number_in_cutting_record;
                }
            }

            internal int Right_zero_number_in_cutting_record
            {
                get
                {
                    return right_zero_number_in_cutting_record;
                }
            }

            internal int Culmination_number_in_full_record_in_add_band_set
            {
                get
                {
                    return culmination_moment_number_in_full_record_in_add_band_set;
                }
            }

            internal int Culmination_number_in_cutting_record_in_add_band_set
            {
                get
                {
                    return culmination_number_in_cutting_record_in_add_band_set;
                }
            }

            internal int Left_zero_number_in_cutting_record_in_add_band_set
            {
                get
                {
                    return left_zero_number_in_cutting_record_in_add_band_set;
                }
            }

            internal int Right_zero_number_in_cutting_record_in_add_band_set
            {
                get
                {
                    return right_zero_number_in_cutting_record_in_add_band_set;
                }
            }

            /// <summary>
            /// Catalogue coordinates. The constructor in this file assigns only the observed ones.
            /// </summary>
            internal double A_from_catalogues_sec
            {
                get
                {
                    return a_from_catalogues_sec;
                }
            }

            internal double D_from_catalogues_sec
            {
                get
                {
                    return d_from_catalogues_sec;
                }
            }

            internal double A_from_observation_sec
            {
                get
                {
                    return a_from_observation_sec;
                }
            }

            internal double Differense_a_from_observ_a_from_cat_sec
            {
                get
                {
                    return differense_a_from_observ_a_from_cat_sec;
                }
            }

            internal double A_from_observation_in_add_band_set_sec
            {
                get
                {
                    return a_from_observation_in_add_band_set_sec;
                }
            }

            internal bool Attention_differ_a_from_observ_within_general_and_add_band_set_is_great
            {                
                get
                {
                    return attention_differ_a_from_observ_within_general_and_add_band_set_is_great;
                }
            }

            /// <summary>
            /// Unlike most values here, the flux has an internal setter. Code outside
            /// Count_flux_ADC_and_sigma can overwrite it without touching the success flag.
            /// </summary>
            internal double? Flux_ADC_in_general_band_set
            {
                get
                {
                    return flux_ADC_in_general_band_set;
                }
                set
                {
                    flux_ADC_in_general_band_set = value;
                }
            }

            internal double? Flux_ADC_in_add_band_set
            {
                get
                {
                    return flux_ADC_in_add_band_set;
                }
                set
                {
                    flux_ADC_in_add_band_set = value;
                }
            }

            /// <summary>
            /// Mean of the left and right zero averages, which is the baseline subtracted from the
            /// culmination average. Count_flux_ADC_and_sigma assigns it for the general band set
            /// once all three windows fit the fragment.
            /// </summary>
            internal double? Zero_level_value_in_source_max_ADC_in_general_band_set
            {                
                get
                {
                    return zero_level_value_in_source_max_ADC_in_general_band_set;
                }
            }

            internal double? Zero_level_value_in_source_max_ADC_in_add_band_set
            {
                
                get
                {
                    return zero_level_value_in_source_max_ADC_in_add_band_set;
                }
            }

            /// <summary>
            /// Population standard deviation, divided by the count rather than count − 1, of the
            /// (int)(30 / sec_in_one_point) points around the left zero; at 0.1 s that is 300
            /// points.
            /// </summary>
            internal double? Sigma_ADC_in_left_zero_in_general_band_set
            {                
                get
                {
                    return sigma_ADC_in_left_zero_in_general_band_set;
                }
            }

            internal double? Sigma_ADC_in_right_zero_in_general_band_set
            {                
                get
                {
                    return sigma_ADC_in_right_zero_in_general_band_set;
                }
            }

            /// <summary>
            /// Standard deviation of the samples in the culmination window. It measures the spread
            /// around the window's mean, so it includes noise and any change of the source signal
            /// within the window.
            /// </summary>
            internal double? Sigma_ADC_in_culmination_point_in_general_band_set
            {                
                get
                {
                    return sigma_ADC_in_culmination_point_in_general_band_set;
                }
            }

            internal double? Sigma_ADC_in_left_zero_in_add_band_set
            {                
                get
                {
                    return sigma_ADC_in_left_zero_in_add_band_set;
                }
            }

            internal double? Sigma_ADC_in_right_zero_in_add_band_set
            {
                get
                {
                    return sigma_ADC_in_right_zero_in_add_band_set;
                }
            }

            internal double? Sigma_ADC_in_culmination_point_in_add_band_set
            {                
                get
                {
                    return sigma_ADC_in_culmination_point_in_add_band_set;
                }
            }

            /// <summary>
            /// Reports only the general band set's flag. Count_flux_ADC_and_sigma sets it when the
            /// flux does not exceed the culmination sigma.
            /// </summary>
            internal bool Attention_flux_ADC_less_sigma_in_culmination_point
            {                
                get
                {
                    return attention_flux_ADC_in_general_band_set_less_sigma_in_culmination_point;
                }
            }

            /// <summary>
            /// Raw means of the zero windows, before the zero level is formed.
            /// Count_flux_ADC_and_sigma writes them only for the general band set.
            /// </summary>
            internal double? Average_signal_in_left_zero
            {                
                get
                {
                    return average_signal_in_left_zero;
                }
            }

            internal double? Average_signal_in_right_zero
            {
                get
                {
                    return average_signal_in_right_zero;
                }
            }

            internal string Name_B1950
            {
                get 
                {
                    return name_B1950;
                }
            }

            internal string General_band_set_inscription
            {
                get
                {
                    return general_band_set_inscription;
                }
            }

            internal string Add_band_set_inscription
            {                
                get
                {
                    return add_band_set_inscription;
                }
            }
            
            /// <summary>
            /// Each per-band array getter returns Clone(), a new array of the same double? values,
            /// so callers cannot replace entries in the stored arrays.
            /// </summary>
            protected internal double?[] Flux_ADC_per_band
            {
                get
                {
                    return (double?[])flux_ADC_per_band.Clone();
                }
            }            

            protected internal double?[] Sigma_in_left_zero_ADC_per_band
            {                
                get
                {
                    return (double?[])sigma_in_left_zero_ADC_per_band.Clone();
                }
            }

            protected internal double?[] Sigma_in_right_zero_ADC_per_band
            {                
                get
                {
                    return (double?[])sigma_in_right_zero_ADC_per_band.Clone();
                }
            }

            protected internal double?[] Sigma_in_center_ADC_per_band
            {                
                get
                {
                    return (double?[])sigma_in_center_ADC_per_band.Clone();
                }
            }

            protected internal double?[] Flux_KELVIN_per_band
            {                
                get
                {
                    return (double?[])flux_KELVIN_per_band.Clone();
                }
            }

            protected internal double?[] Sigma_in_left_zero_KELVIN_per_band
            {
                get
                {
                    return (double?[])sigma_in_left_zero_KELVIN_per_band.Clone();
                }
            }

            protected internal double?[] Sigma_in_right_zero_KELVIN_per_band
            {                
                get
                {
                    return (double?[])sigma_in_right_zero_KELVIN_per_band.Clone();
                }
            }

            protected internal double?[] Sigma_in_center_KELVIN_per_band
            {                
                get
                {
                    return (double?[])sigma_in_center_KELVIN_per_band.Clone();
                }
            }

            protected internal double?[] Flux_JAN_per_band
            {                
                get
                {
                    return (double?[])flux_JAN_per_band.Clone();
                }
            }

            protected internal double?[] Sigma_in_left_zero_JAN_per_band
            {                
                get
                {
                    return (double?[])sigma_in_left_zero_JAN_per_band.Clone();
                }
            }
            
            protected internal double?[] Sigma_in_right_zero_JAN_per_band
            {                
                get
                {
                    return (double?[])sigma_in_right_zero_JAN_per_band.Clone();
                }
            }

            protected internal double?[] Sigma_in_center_JAN_per_band
            {                
                get
                {
                    return (double?[])sigma_in_center_JAN_per_band.Clone();
                }
            }

            /// <summary>
            /// Builds a caption from the first element of general_band_set. As soon as any element
            /// differs from that first element in modul_number or beam_number, it sets more_1_beam
            /// and returns an empty string. The local names are crossed: beam_number_buf holds the
            /// modul_number and modul_number_buf holds the beam_number, so the text shows
            /// modul_number after "modul:" and beam_number after "beam:". Element 0 is read before
            /// the loop, so an empty set throws.
            /// </summary>
            protected internal string General_beam_inscription(out bool more_1_beam)
            {
                more_1_beam = false;
                int beam_number_buf = general_band_set[0].modul_number;
                int modul_number_buf = general_band_set[0].beam_number;
                // Starting at 0 compares the first element with itself, which always passes.
                for (int i = 0; i < general_band_set.Count; i++)
                {
                    if (general_band_set[i].beam_number != modul_number_buf)
                    {
                        more_1_beam = true;
                        return "";
                    }
                    if (general_band_set[i].modul_number != beam_number_buf)
                    {
                        more_1_beam = true;
                        return "";
                    }
                }                                        
                // Reached only when every element agrees on both numbers. registrator_number is a
                // field and is read as it stands.
                return
                    "registrator: " + registrator_number.ToString() +
                    ", modul: " + beam_number_buf.ToString() +
                    ", beam: " + modul_number_buf.ToString();
            }

            /// <summary>
            /// Copies the set into a new array sized to its Count, so callers cannot add or remove
            /// elements of the stored collection through the result.
            /// </summary>
            protected internal BSA_parameters.BSA3_band[] General_band_set_sum_as_set
            {                
                get
                {
                    BSA_parameters.BSA3_band[] buf = new BSA_parameters.BSA3_band[general_band_set_sum_as_set.Count];
                    general_band_set_sum_as_set.CopyTo(buf);
                    return buf;
                }
            }

            /// <summary>
            /// Returns the days, taken from the file names, on which a file for this source's
            /// culmination hour exists in files. It first collects distinct dates from six-digit
            /// groups in the names. For each date it then repeats the coordinate chain of
            /// File_name_for_this_source and looks for the expected name. Bad coordinates and a
            /// registrator error return null; a culmination-time error returns the days found so
            /// far. All three cases leave input_is_correct false.
            /// </summary>
            internal static DateTime[] Dates_for_cutting_source(
            FileInfo[] files,
            double a_sec_1950,
            double d_sec_1950,
            int coordinate_year,
            out bool input_is_correct,
            out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                // Coordinates stay in the units of the input: right ascension in seconds of time,
                // declination in arc seconds.
                double a_sec = a_sec_1950;
                double d_sec = d_sec_1950;
                // Right ascension must lie in 0..86400 s of time, the 24 hours of a day; 86400
                // itself is accepted. For example, 90000 s is rejected.
                if (a_sec > 86400.0 || a_sec < 0)
                {
                    input_is_correct = false;
                    mistake_information =
                    "Попытка присвоить источнику прямое восхождение, " +
                    "равное " + (a_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() +
                    " часов. Прямое восхождение должно быть больше нуля и " +
                    "меньше 24 ч.";
                    return null;
                }                
                // 324000 arcsec is 90°. The limit is checked on the magnitude, so both −90° and
                // +90° pass.
                if (Math.Abs(d_sec) > 324000.0)
                {
                    input_is_correct = false;
                    mistake_information =
                        "Попытка присвоить источнику склонение, " +
                        "равное " +
                        (d_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() +
                        " градусов. Склонение не может превышать по модулю 90 градусов";
                    return null;
                }

                List<DateTime> dates_of_all_days_of_observation = new List<DateTime>();
                // The first run of six digits in a file name is read as DDMMYY: day DD, month MM,
                // year 2000 + YY. Files whose names hold no such run give an empty match and are
                // skipped.
                Regex regex = new Regex(@"\d{6}");
                foreach (FileInfo f in files)
                {
                    string short_date_string = regex.Match(f.Name).ToString();
                    if (short_date_string == "")
                    {
                        continue;
                    }
                    int day = int.Parse(short_date_string.Substring(0, 2));
                    int month = int.Parse(short_date_string.Substring(2, 2));
                    int year = 2000 + int.Parse(short_date_string.Substring(4, 2));
                    // Digits that form no real calendar date, such as month 13 or day 31 in a
                    // 30-day month, make the DateTime constructor throw. The empty catch then
                    // skips that file.
                    try
                    {
                        DateTime new_date_time = new DateTime(year, month, day);
                        // The linear duplicate check keeps each date once even when several files,
                        // for example different hours or registrators, share it. The list keeps
                        // the order of first appearance.
                        bool datetime_is_already_exist = false;
                        foreach (DateTime dt in dates_of_all_days_of_observation)
                        {
                            if (dt == new_date_time)
                            {
                                datetime_is_already_exist = true;
                                break;
                            }
                        }
                        if (!datetime_is_already_exist)
                        {
                            dates_of_all_days_of_observation.Add(new_date_time);
                        }
                    }
                    catch
                    {
                    }
                }
                // For each date, four steps run in turn. The coordinates are precessed from
                // coordinate_year to the date's year, and the precessed right ascension is split
                // into hours, minutes and seconds. That is turned into the Moscow solar time of
                // culmination on that date. Finally a registrator number is derived from the
                // current-year declination.
                List<DateTime> needed_days = new List<DateTime>();
                foreach (DateTime date in dates_of_all_days_of_observation)
                {
                    double a_sec_precessed;
                    double delta_for_beam_sec;
                    double delta_current_year_sec;                    
                    // a_sec_precessed feeds the time chain below, and delta_current_year_sec picks
                    // the registrator.
                    Astrometry.Precess_and_antenna_slope(
                        a_sec,
                        coordinate_year,
                        date.Year,
                        d_sec,
                        out delta_for_beam_sec,
                        out a_sec_precessed,
                        out delta_current_year_sec);

                    double a_hour;
                    double a_min;
                    double a_sec_in_current_year_sec;
                    Astrometry.Coordinate_reduction(
                        a_sec_precessed,
                        out a_hour,
                        out a_min,
                        out a_sec_in_current_year_sec);
                    double solar_culmination_hour;
                    double solar_culmination_min;
                    double solar_culmination_sec;
                    bool necessary_day;
                    double? time_when_subsatellite_point_is_above_Kalyazin_tele_min;
                    double? time_when_subsatellite_point_is_above_Kalyazin_tele_sec;
                    double? flight_duration_year;
                    // The culmination hour from this call sets the hour in the expected file name.
                    Astrometry.Moscow_Solar_Time_From_Star_Time(
                        date,
                        a_hour,
                        a_min,
                        a_sec_in_current_year_sec,
                        out solar_culmination_hour,
                        out solar_culmination_min,
                        out solar_culmination_sec,
                        out necessary_day,
                        out time_when_subsatellite_point_is_above_Kalyazin_tele_min,
                        out time_when_subsatellite_point_is_above_Kalyazin_tele_sec,
                        out flight_duration_year,
                        out input_is_correct,
                        out mistake_information);
                    // A failure here keeps input_is_correct false and returns the days matched for
                    // earlier dates, with a prefix added to the message. Since this array is not
                    // null, the caller must check the flag.
                    if (!input_is_correct)
                    {
                        mistake_information =
                            "При попытке рассчитать момент кульминации источника по московскому солнечному времени " +
                            "на основе его прямого восхождения произошла ошибка: " + mistake_information;
                        return needed_days.ToArray();
                    }
                    // The registrator number goes into new-format file names as _N{number}. An
                    // error here returns null, so unlike the previous case no partial result is
                    // kept.
                    int modul_number =
                        BSA_parameters.Registrator_number(
                            delta_current_year_sec,
                            out input_is_correct,
                            out mistake_information);
                    if (!input_is_correct)
                    {
                        return null;
                    }
                    // The extension follows the chosen data type: value 0 selects ".pnthr" and any
                    // other value ".pnt".
                    string date_and_time_end =
                        (int)BSA_parameters.choosed_data_type == 0 ? ".pnthr" : ".pnt";
                    // The file hour is the culmination hour truncated, plus one: 13.7 gives 13 + 1
                    // = 14, so a file named for hour 14 is expected. Adding hours to the midnight
                    // date rolls over, so 23.4 gives hour 00 of the next day. The day, month and
                    // year in the name then come from that next day, while the date added to the
                    // result stays the original one.
                    DateTime solar_time_culmination_datetime =
                        date.AddHours((int)solar_culmination_hour + 1);
                    // New format is DDMMYY_HH_N{registrator}_00 plus the extension; hour 14 and
                    // registrator 2 give a name ending "_14_N2_00.pnt". The registrator number is
                    // written without padding.
                    string file_short_date_2000_new_format_ext =
                        solar_time_culmination_datetime.Day.ToString("d2") +
                        solar_time_culmination_datetime.Month.ToString("d2") +
                        (solar_time_culmination_datetime.Year - 2000).ToString("d2") + "_" +
                        solar_time_culmination_datetime.Hour.ToString("d2") + "_N" + modul_number + "_00" + date_and_time_end;
                    // The old format lacks the registrator part: DDMMYY_HH_00 plus the extension.
                    // A file in either form counts.
                    string file_short_date_2000_old_format_ext =
                        solar_time_culmination_datetime.Day.ToString("d2") +
                        solar_time_culmination_datetime.Month.ToString("d2") +
                        (solar_time_culmination_datetime.Year - 2000).ToString("d2") + "_" +
                        solar_time_culmination_datetime.Hour.ToString("d2") + "_00" + date_and_time_end;

                    // Names are compared exactly and case-sensitively with FileInfo.Name, which
                    // holds no directory part. The break adds each date at most once.
                    foreach (FileInfo f in files)
                    {
                        if (f.Name == file_short_date_2000_new_format_ext || f.Name == file_short_date_2000_old_format_ext)
                        {
                            needed_days.Add(date);
                            break;
                        }
                    }
                }
                // After the loop input_is_correct is true, because every failing path returned
                // early. With no usable file names the result is an empty array.
                return needed_days.ToArray();
            }

            /// <summary>
            /// Gives the four candidate file names for one date's culmination hour of the source.
            /// Short names end in ".pnt" and long ones append "hr" for ".pnthr"; each comes in a
            /// new form with _N{registrator} and an old form without. Every output starts as an
            /// empty string, so on any failure the names stay empty and input_is_correct is false.
            /// </summary>
            internal static void File_name_for_this_source(
            DateTime date,
            double a_sec_1950,
            double d_sec_1950,
            int coordinate_year,
            out string filename_short_date_new_format,
            out string filename_short_date_old_format,
            out string filename_long_date_new_format,
            out string filename_long_date_old_format,
            out bool input_is_correct,
            out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                filename_short_date_new_format = "";
                filename_short_date_old_format = "";
                filename_long_date_new_format = "";
                filename_long_date_old_format = "";
                double a_sec = a_sec_1950;
                double d_sec = d_sec_1950;
                if (a_sec > 86400.0 || a_sec < 0)
                {
                    input_is_correct = false;
                    mistake_information =
                    "Попытка присвоить источнику прямое восхождение, " +
                    "равное " + (a_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() +
                    " часов. Прямое восхождение должно быть больше нуля и " +
                    "меньше 24 ч.";
                    return;
                }
                if (Math.Abs(d_sec) > 324000.0)
                {
                    input_is_correct = false;
                    mistake_information =
                        "Попытка присвоить источнику склонение, " +
                        "равное " +
                        (d_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() +
                        " градусов. Склонение не может превышать по модулю 90 градусов";
                    return;
                }
                // Drops any time of day from date, so the hour offset below counts from midnight.
                DateTime new_date_time = new DateTime(date.Year, date.Month, date.Day);
                double a_sec_precessed;
                double delta_for_beam_sec;
                double delta_current_year_sec;
                Astrometry.Precess_and_antenna_slope(
                    a_sec,
                    coordinate_year,
                    new_date_time.Year,
                    d_sec,
                    out delta_for_beam_sec,
                    out a_sec_precessed,
                    out delta_current_year_sec);

                double a_hour;
                double a_min;
                double a_sec_in_current_year_sec;
                Astrometry.Coordinate_reduction(
                    a_sec_precessed,
                    out a_hour,
                    out a_min,
                    out a_sec_in_current_year_sec);
                double solar_culmination_hour;
                double solar_culmination_min;
                double solar_culmination_sec;
                bool necessary_day;
                double? time_when_subsatellite_point_is_above_Kalyazin_tele_min;
                double? time_when_subsatellite_point_is_above_Kalyazin_tele_sec;
                double? flight_duration_year;
                Astrometry.Moscow_Solar_Time_From_Star_Time(
                    new_date_time,
                    a_hour,
                    a_min,
                    a_sec_in_current_year_sec,
                    out solar_culmination_hour,
                    out solar_culmination_min,
                    out solar_culmination_sec,
                    out necessary_day,
                    out time_when_subsatellite_point_is_above_Kalyazin_tele_min,
                    out time_when_subsatellite_point_is_above_Kalyazin_tele_sec,
                    out flight_duration_year,
                    out input_is_correct,
                    out mistake_information);
                if (!input_is_correct)
                {
                    mistake_information =
                        "При попытке рассчитать момент кульминации источника по московскому солнечному времени " +
                        "на основе его прямого восхождения произошла ошибка: " + mistake_information;
                    return;
                }
                int modul_number =
                    BSA_parameters.Registrator_number(
                        delta_current_year_sec,
                        out input_is_correct,
                        out mistake_information);
                if (!input_is_correct)
                {
                    return;
                }
                // Follows the same rule as Dates_for_cutting_source: the truncated hour plus one,
                // with rollover into the next day changing the DDMMYY part.
                DateTime solar_time_culmination_datetime =
                    new_date_time.AddHours((int)solar_culmination_hour + 1);
                filename_short_date_new_format =
                    solar_time_culmination_datetime.Day.ToString("d2") +
                    solar_time_culmination_datetime.Month.ToString("d2") +
                    (solar_time_culmination_datetime.Year - 2000).ToString("d2") + "_" +
                    solar_time_culmination_datetime.Hour.ToString("d2") + "_N" + modul_number + "_00.pnt";
                filename_short_date_old_format =
                    solar_time_culmination_datetime.Day.ToString("d2") +
                    solar_time_culmination_datetime.Month.ToString("d2") +
                    (solar_time_culmination_datetime.Year - 2000).ToString("d2") + "_" +
                    solar_time_culmination_datetime.Hour.ToString("d2") + "_00.pnt";
                // The long forms are the short names with "hr" appended, so ".pnt" becomes
                // ".pnthr". This matches the extension choice in Dates_for_cutting_source.
                filename_long_date_new_format = filename_short_date_new_format + "hr";
                filename_long_date_old_format = filename_short_date_old_format + "hr";
            }

            /// <summary>
            /// Averages the chosen fragment in three windows, at the culmination and at both zeros,
            /// and takes a standard deviation for each. It derives flux = culmination mean − (left
            /// mean + right mean) / 2 and stores the results in the general or additional band set
            /// fields. completed is cached in the matching nullable flag, so repeated calls return
            /// the stored outcome without recomputing. The fragment, its indices and
            /// sec_in_one_point must be set first; for the general band set the constructor does
            /// this.
            /// </summary>
            internal void Count_flux_ADC_and_sigma(
                General_or_add_band_set general_or_add_band_set,
                out bool completed,
                out List<string> log)
            {
                completed = true;
                log = new List<string>();
                // Cached outcome: a non-null flag means an earlier call reached the end. Its value
                // is returned and a failure is noted in the new log, but the earlier messages are
                // not repeated.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set &&
                    flux_ADC_in_general_band_set_is_sucessfully_counted != null)
                {
                    completed = (bool)flux_ADC_in_general_band_set_is_sucessfully_counted;
                    if (completed == false)
                    {
                        log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей");
                    }
                    return;
                }
                if (general_or_add_band_set == General_or_add_band_set.add_band_set &&
                flux_ADC_in_add_band_set_is_sucessfully_counted != null)
                {
                    completed = (bool)flux_ADC_in_add_band_set_is_sucessfully_counted;
                    if (completed == false)
                    {
                        log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей");
                    }
                    return;
                }
                // Locals start at zero. Fields are assigned from them only when all three windows
                // fit.
                int culmination_number = 0;
                double[] initial_signal = null;
                int left_zero_number = 0;
                int right_zero_number = 0;
                double flux_ADC = 0;
                double zero_level_value_in_source_max = 0;
                double sigma_ADC_in_culmination_point = 0;
                double sigma_ADC_in_left_zero = 0;
                double sigma_ADC_in_right_zero = 0;
                bool near_the_culmination_sigma_is_greater_than_flux_ADC = false;
                completed = true;
                log = new List<string>();                
                // Inside this method, log means the out parameter, which hides the field of the
                // same name. The object's own history is copied in through Log_clone.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    // When the source was not cut, the object's log is appended and the method
                    // returns before the flag is written at the end. The flag therefore stays null
                    // here, and a later call tries again.
                    if (source_is_cutted_from_general_band_set == false)
                    {
                        log.Add("Источник не вырезан из основного луча");
                        completed = false;
                        foreach (string s in Log_clone)
                        {
                            log.Add(s);
                        }
                        return;
                    }
                    // The array is taken by reference, not copied; this method only reads it.
                    initial_signal = this.initial_signal_in_general_band_set;
                    culmination_number = this.culmination_number_in_cutting_record;
                    left_zero_number = this.left_zero_number_in_cutting_record;
                    right_zero_number = this.right_zero_number_in_cutting_record;
                }
                else
                {
                    if (source_is_cutted_from_add_band_set == false)
                    {
                        log.Add("Источник не вырезан из дополнительного луча");
                        completed = false;
                        foreach (string s in Log_clone)
                        {
                            log.Add(s);
                        }
                        return;
                    }
                    initial_signal = this.initial_signal_in_add_band_set;
                    culmination_number = this.culmination_number_in_cutting_record_in_add_band_set;
                    left_zero_number = this.left_zero_number_in_cutting_record_in_add_band_set;
                    right_zero_number = this.right_zero_number_in_cutting_record_in_add_band_set;
                }
                // Window widths in points: 30 s over 0.1 s gives 300 points for each zero. The
                // culmination window is lenght_reserve_for_final_cutting_sec over the same step,
                // truncated toward zero by the cast.
                int averaging_point_number_zero = (int)(30.0 / sec_in_one_point);
                int averaging_point_number_culmination = (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point);
                // A window covers indices from c − n/2 up to, but not including, c + n/2, with
                // integer division. It fits when the start is not negative and the end is at most
                // Length; an end equal to Length is allowed because the bound is exclusive.
                // Example: n = 300 and c = 1000 use indices 850..1149.
                if (culmination_number - averaging_point_number_culmination / 2 < 0)
                {
                    completed = false;
                    log.Add(
                        "Поток в точке кульминации не может быть вычислен усреднением по " +
                        averaging_point_number_culmination + " точек, так как в качестве точки кульминации передана " +
                        culmination_number + "-тая точка сигнала");
                    log.Add("Вероятно, источник вырезан неправильно");
                    log.Add("");
                }
                else if (culmination_number + averaging_point_number_culmination / 2 > initial_signal.Length)
                {
                    completed = false;
                    log.Add(
                        "Поток в точке кульминации не может быть вычислен усреднением по " +
                        averaging_point_number_culmination + " точек, так как в качестве точки кульминации передана " +
                        culmination_number + "-тая точка массива из " + initial_signal.Length + " точек");
                    log.Add("Вероятно, источник вырезан неправильно");
                    log.Add("");
                }
                else
                {
                    // Mean of the culmination window, then its population standard deviation about
                    // that mean; both divide by the full width n.
                    double cumulative_flux_ADC_in_culmination = 0;
                    for (int i = culmination_number - averaging_point_number_culmination / 2;
                    i < culmination_number + averaging_point_number_culmination / 2; i++)
                    {
                        cumulative_flux_ADC_in_culmination += initial_signal[i];
                    }
                    cumulative_flux_ADC_in_culmination = cumulative_flux_ADC_in_culmination / averaging_point_number_culmination;
                    double sum_razn_signal_and_aver = 0;
                    for (int i = culmination_number - averaging_point_number_culmination / 2;
                    i < culmination_number + averaging_point_number_culmination / 2; i++)
                    {
                        sum_razn_signal_and_aver += Math.Pow(initial_signal[i] - cumulative_flux_ADC_in_culmination, 2);
                    }
                    sigma_ADC_in_culmination_point =
                        Math.Sqrt(sum_razn_signal_and_aver / averaging_point_number_culmination);
                    sum_razn_signal_and_aver = 0;
                    // The left zero is checked only after the culmination window fits, and the
                    // right zero only after the left fits. At most one range message is therefore
                    // logged per call, and the flux is computed only when all three windows fit.
                    if (left_zero_number - averaging_point_number_zero / 2 < 0)
                    {
                        completed = false;
                        log.Add(
                            "Значение сигнала в левом нуле источника не может быть вычислено усреднением по " +
                            averaging_point_number_zero + " точек, так как в качестве левого нуля передана " +
                            left_zero_number + "-тая точка сигнала");
                        log.Add(
                            "Источник должен вырезаться с небольшим запасом слева от левого нуля");
                        log.Add("Вероятно, источник вырезан неправильно");
                        log.Add("");
                    }
                    else if (left_zero_number + averaging_point_number_zero / 2 > initial_signal.Length)
                    {
                        completed = false;
                        log.Add(
                            "Значение сигнала в левом нуле источника не может быть вычислено усреднением по " +
                            averaging_point_number_zero + " точек, так как в качестве левого нуля передана " +
                            left_zero_number + "-тая точка массива из " + initial_signal.Length + " точек");
                        log.Add("Вероятно, источник вырезан неправильно, либо задан слишком большой интервал усреднения");
                        log.Add("");
                    }
                    else
                    {
                        double cumulative_flux_ADC_at_left_zero = 0;
                        for (int i = left_zero_number - averaging_point_number_zero / 2;
                        i < left_zero_number + averaging_point_number_zero / 2; i++)
                        {
                            cumulative_flux_ADC_at_left_zero += initial_signal[i];
                        }
                        cumulative_flux_ADC_at_left_zero = cumulative_flux_ADC_at_left_zero / averaging_point_number_zero;
                        sum_razn_signal_and_aver = 0;
                        for (int i = left_zero_number - averaging_point_number_zero / 2;
                        i < left_zero_number + averaging_point_number_zero / 2; i++)
                        {
                            sum_razn_signal_and_aver += Math.Pow(initial_signal[i] - cumulative_flux_ADC_at_left_zero, 2);
                        }
                        sigma_ADC_in_left_zero =
                            Math.Sqrt(sum_razn_signal_and_aver / averaging_point_number_zero);
                        sum_razn_signal_and_aver = 0;
                        if (right_zero_number - averaging_point_number_zero / 2 < 0)
                        {
                            completed = false;
                            log.Add(
                                "Значение сигнала в правом нуле источника не может быть вычислено усреднением по " +
                                averaging_point_number_zero + " точек, так как в качестве правого нуля передана " +
                                right_zero_number + "-тая точка сигнала");
                            log.Add("Вероятно, источник вырезан неправильно, либо задан слишком большой интервал усреднения");
                            log.Add("");
                        }
                        else if (right_zero_number + averaging_point_number_zero / 2 > initial_signal.Length)
                        {
                            completed = false;
                            log.Add(
                                "Значение сигнала в правом нуле источника не может быть вычислено усреднением по " +
                                averaging_point_number_zero + " точек, так как в качестве правого нуля передана " +
                                right_zero_number + "-тая точка массива из " + initial_signal.Length + " точек");
                            log.Add("Источник должен вырезаться с небольшим запасом справа от правого нуля");
                            log.Add("Вероятно, источник вырезан неправильно");
                            log.Add("");
                        }
                        else
                        {
                            double cumulative_flux_ADC_at_right_zero = 0;
                            for (int i = right_zero_number - averaging_point_number_zero / 2;
                            i < right_zero_number + averaging_point_number_zero / 2; i++)
                            {
                                cumulative_flux_ADC_at_right_zero += initial_signal[i];
                            }
                            cumulative_flux_ADC_at_right_zero = cumulative_flux_ADC_at_right_zero / averaging_point_number_zero;
                            sum_razn_signal_and_aver = 0;
                            for (int i = right_zero_number - averaging_point_number_zero / 2;
                            i < right_zero_number + averaging_point_number_zero / 2; i++)
                            {
                                sum_razn_signal_and_aver += Math.Pow(initial_signal[i] - cumulative_flux_ADC_at_right_zero, 2);
                            }
                            sigma_ADC_in_right_zero =
                                Math.Sqrt(sum_razn_signal_and_aver / averaging_point_number_zero);
                            // The baseline at the source maximum is the midpoint of the two zero
                            // means, so a straight-line drift across the source cancels. Example:
                            // culmination mean 520, left 100 and right 120 give zero level 110 and
                            // flux 410.
                            zero_level_value_in_source_max =
                                (cumulative_flux_ADC_at_left_zero + cumulative_flux_ADC_at_right_zero) / 2;
                            flux_ADC = cumulative_flux_ADC_in_culmination - zero_level_value_in_source_max;
                            // A non-positive flux marks the count as failed, but the values are
                            // still stored below.
                            if (flux_ADC <= 0)
                            {                                
                                completed = false;
                                log.Add(
                                    "Поток источника в АЦП принял значение " + flux_ADC.ToString("f1"));
                                log.Add(
                                    "Вероятно, источник вырезан неправильно, либо запись искажена, " +
                                    "в результате чего нули и макимум источника находятся не там, где ожидалось");
                                log.Add("");
                            }
                            // A flux at or below either zero's noise sigma also fails the count.
                            // Each check is separate, so several of these messages can appear
                            // together.
                            if (flux_ADC <= sigma_ADC_in_left_zero)
                            {
                                completed = false;
                                log.Add(
                                    "Поток источника в АЦП, равный " + flux_ADC.ToString("f1") + ", не превосходит " +
                                    "сигмы шумов в левом нуле, равной " + sigma_ADC_in_left_zero.ToString("f1"));
                                log.Add(
                                    "Либо на левый нуль попала мощная помеха, либо на месте источника шумовая дорожка. " +
                                    "В том и другом случае высота источника не может быть посчитана правильно");
                                log.Add("");
                            }
                            if (flux_ADC <= sigma_ADC_in_right_zero)
                            {
                                completed = false;
                                log.Add(
                                    "Поток источника в АЦП, равный " + flux_ADC.ToString("f1") + ", не превосходит " +
                                    "сигмы шумов в правом нуле, равной " + sigma_ADC_in_right_zero.ToString("f1"));
                                log.Add(
                                    "Либо на правый нуль попала мощная помеха, либо на месте источника шумовая дорожка. " +
                                    "В том и другом случае высота источника не может быть посчитана правильно");
                                log.Add("");
                            }
                            // A flux at or below the culmination sigma only sets a warning flag;
                            // completed keeps whatever the earlier checks set.
                            if (flux_ADC <= sigma_ADC_in_culmination_point)
                            {
                                near_the_culmination_sigma_is_greater_than_flux_ADC = true;
                                log.Add(
                                    "Поток источника в АЦП, равный " + flux_ADC.ToString("f1") + ", не превосходит " +
                                    "сигмы шумов (и, возможно, мерцаний) в точке кульминации, равной " +
                                    sigma_ADC_in_culmination_point.ToString("f1"));
                                log.Add("Точность в определени любых параметров источника вызывает сомнения");
                                log.Add("");
                            }
                            // Values are stored even when completed is false, so the flux fields
                            // can hold numbers while the success flag reports failure.
                            // average_signal_in_left_zero and average_signal_in_right_zero are
                            // written only for the general band set.
                            if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                            {
                                this.flux_ADC_in_general_band_set = flux_ADC;
                                this.zero_level_value_in_source_max_ADC_in_general_band_set = zero_level_value_in_source_max;
                                this.sigma_ADC_in_culmination_point_in_general_band_set =
                                    sigma_ADC_in_culmination_point;
                                this.sigma_ADC_in_left_zero_in_general_band_set =
                                    sigma_ADC_in_left_zero;
                                this.sigma_ADC_in_right_zero_in_general_band_set =
                                    sigma_ADC_in_right_zero;
                                this.average_signal_in_left_zero = cumulative_flux_ADC_at_left_zero;
                                this.average_signal_in_right_zero = cumulative_flux_ADC_at_right_zero;
                                this.attention_flux_ADC_in_general_band_set_less_sigma_in_culmination_point =
                                    near_the_culmination_sigma_is_greater_than_flux_ADC;
                            }
                            else
                            {
                                this.flux_ADC_in_add_band_set = flux_ADC;
                                this.zero_level_value_in_source_max_ADC_in_add_band_set =
                                    zero_level_value_in_source_max;
                                this.sigma_ADC_in_culmination_point_in_add_band_set =
                                    sigma_ADC_in_culmination_point;
                                this.sigma_ADC_in_left_zero_in_add_band_set =
                                    sigma_ADC_in_left_zero;
                                this.sigma_ADC_in_right_zero_in_add_band_set =
                                    sigma_ADC_in_right_zero;
                                this.attention_flux_ADC_in_add_band_set_less_sigma_in_culmination_point =
                                    near_the_culmination_sigma_is_greater_than_flux_ADC;
                            }
                        }
                    }
                }
                // Every path that passed the cut check ends here, including window range failures.
                // The flag becomes true or false, and later calls return this cached value.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    this.flux_ADC_in_general_band_set_is_sucessfully_counted = completed;
                }
                else
                {
                    this.flux_ADC_in_add_band_set_is_sucessfully_counted = completed;
                }
            }
        }
    }
}
