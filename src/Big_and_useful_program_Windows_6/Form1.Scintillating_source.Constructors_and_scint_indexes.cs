/*
 * Builds a source object for scintillation analysis and works out the spectral point counts it
 * needs, then computes elongation and two kinds of scintillation index. Every constructor first
 * runs its base constructor. Most then pick the length of the signal fragment used for the power
 * spectrum, clamp the spectrum width in hertz to what the sampling step allows, and turn several
 * fixed frequency widths into counts of spectrum points through the point spacing delta_Hz. The
 * two index methods keep their outcome in nullable bool fields: null means not yet tried, false
 * means failed and true means succeeded. Both methods need Count_flux_ADC_and_sigma to succeed
 * first, because it fills the flux and zero-level fields they read. Nearly every result is exposed
 * through read-only properties; only elongation, heliolatitude and scintillation flux can be set
 * from outside.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Drawing.Drawing2D;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        public partial class Scintillating_source : Source
        {
            /// <summary>
            /// Builds the source from a data-file directory and 1950 coordinates in seconds. It
            /// checks the optional Settings.point_quantity_in_power_spectrum against the range from
            /// the standard count up to half the fragment length. Any value outside that range sets
            /// the problem flags for both band sets and writes a four-line Russian note, ending
            /// with a blank line, to log before a fallback value is used. It is the only
            /// constructor that reads this setting.
            /// </summary>
            internal Scintillating_source(string way_to_data_file_directory, DateTime observation_date, List<Current_hour> current_hours, double a_sec_1950, double d_sec_1950, List<BSA_parameters.BSA3_band> general_bands, List<BSA_parameters.BSA3_band> add_bands, Svertka_regime svertka_regime, bool median_filter_is_needed)
                : base(way_to_data_file_directory, observation_date, current_hours, a_sec_1950, d_sec_1950, general_bands, add_bands, svertka_regime, median_filter_is_needed)
            {
                // The fragment length for the 0.01 s step is the default, and short_data switches
                // to the 0.1 s length. date_type must already be set by the base constructor when
                // this runs.
                lenght_of_signal_fragment_for_power_spectrum_count_point =
                     lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_01s;
                if (date_type == BSA_parameters.Date_type.short_data)
                {
                    lenght_of_signal_fragment_for_power_spectrum_count_point =
                        lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s;
                }

                // The standard count is assigned first, so it stays in force when the setting is
                // null and also when the setting is below the standard. The below-standard branch
                // below only logs and never reassigns.
                point_quantity_in_power_spectrum = point_quantity_in_power_spectrum_standart;
                
                if (Settings.point_quantity_in_power_spectrum != null)
                {
                    int point_quantity_in_power_spectrum_for_set = (int)Settings.point_quantity_in_power_spectrum;
                    // A spectrum computed from N signal points has at most N/2 useful frequency
                    // points. For example, N = 1024 allows at most 512 points.
                    int max_point_quantity_in_power_spectrum = lenght_of_signal_fragment_for_power_spectrum_count_point / 2;
                    if (point_quantity_in_power_spectrum_for_set < point_quantity_in_power_spectrum_standart)
                    {
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;
                        log.Add("Попытка задать число точек в усредненном спектре мощности равным " +
                            point_quantity_in_power_spectrum_for_set.ToString());
                        log.Add("Это число не может быть меньше " + point_quantity_in_power_spectrum_standart.ToString());
                        log.Add("Значение изменено на " + point_quantity_in_power_spectrum_standart.ToString() + " точек.");
                        log.Add("");
                    }
                    else if (point_quantity_in_power_spectrum_for_set > max_point_quantity_in_power_spectrum)
                    {
                        // The setting is above N/2: both band sets are flagged, the attempt is
                        // logged, and the count is cut to N/2.
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;
                        log.Add("Попытка задать число точек в усредненном спектре мощности равным " +
                            point_quantity_in_power_spectrum_for_set.ToString());
                        log.Add("При рсчете спектра по "+ lenght_of_signal_fragment_for_power_spectrum_count_point.ToString() +
                            " точкам исходного сигнала это число не может быть больше " + max_point_quantity_in_power_spectrum.ToString());
                        log.Add("Значение изменено на " + max_point_quantity_in_power_spectrum.ToString() + " точек.");
                        log.Add("");
                        point_quantity_in_power_spectrum = max_point_quantity_in_power_spectrum;
                    }
                    else
                    {
                        // The setting is within range and is taken as it is.
                        point_quantity_in_power_spectrum = point_quantity_in_power_spectrum_for_set;
                    }
                }

                // Gives how many neighbouring raw spectrum points are merged into one averaged
                // point, using integer division. For example, N = 1024 and 64 points give 1024 /
                // 128 = 8, while N = 1000 gives 1000 / 128 = 7 after truncation.
                point_quantity_for_averaging_power_spectrum =
                    lenght_of_signal_fragment_for_power_spectrum_count_point / (2 * point_quantity_in_power_spectrum);

                // Half the sampling rate is the highest frequency the spectrum can hold. A
                // sampling step of 0.1 s gives 1 / 0.2 = 5 Hz.
                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);
                // The full band is the default, so a rejected or missing setting leaves the whole
                // spectrum in use.
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                if (Settings.Hz_in_power_spectrum != null)
                {
                    double Hz_in_spectrum_for_set = (double)Settings.Hz_in_power_spectrum;
                    // The Hz setting is below the minimum. The full band assigned above is kept,
                    // and the log reports that value together with the sampling step.
                    if (Hz_in_spectrum_for_set < min_Hz_in_power_spectrum )
                    {
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;
                        log.Add("Попытка задать число герц в спектре мощности равным " +
                            Hz_in_spectrum_for_set.ToString());
                        log.Add("Это число не может быть меньше " + min_Hz_in_power_spectrum.ToString());
                        log.Add("Значение изменено на " + full_Hz_in_power_spectrum.ToString() + 
                            " Гц  - полная длина спектра мощности при постоянной времени " + 
                            sec_in_one_point.ToString() + " с.");
                        log.Add("");
                    }
                    else if (Hz_in_spectrum_for_set > full_Hz_in_power_spectrum)
                    {
                        // The Hz setting is above the full band. The full band is kept and the
                        // problem flags are set.
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;
                        log.Add("Попытка задать число герц в спектре мощности равным " +
                            Hz_in_spectrum_for_set.ToString());
                        log.Add("При постоянной времени " + sec_in_one_point.ToString() + 
                            " с. это число не может быть больше " + full_Hz_in_power_spectrum.ToString());
                        log.Add("Значение изменено на " + full_Hz_in_power_spectrum.ToString() + " Гц.");
                        log.Add("");
                    }
                    else
                    {
                        Hz_in_spectrum = Hz_in_spectrum_for_set;
                    }
                }

                // Spacing of the raw spectrum, 2 * fullHz / N, which equals 1 / (N * step). For
                // example, a step of 0.1 s and N = 1024 give 10 / 1024, about 0.0098 Hz.
                double power_spectrum_delta_Hz = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point;
                // The width of the moving average, given in hertz, is turned into a count of raw
                // spectrum points. Math.Round sends halves to the even neighbour, so 2.5 becomes
                // 2.
                moving_averaging_power_spectrum_point_quantity =
                    (int)Math.Round(Hz_for_spectrum_moving_averaging / power_spectrum_delta_Hz);
                
                // delta_Hz is the spacing of the averaged spectrum across the chosen band. For
                // example, 5 Hz over 64 points gives 0.078125 Hz, so the 0.2 Hz widths below
                // become Math.Round(2.56) = 3 points.
                double delta_Hz = Hz_in_spectrum / point_quantity_in_power_spectrum;
                ionosphere_point_quantity_in_power_spectrum = 
                    (int)Math.Round(Hz_for_ionosphere / delta_Hz);
                point_quantity_for_average_signal_power_density =
                    (int)Math.Round( 0.2/ delta_Hz);

                // The intermediate zone, the minimum slope fragment and the noise-averaging width
                // are all converted with the same delta_Hz. A narrower Hz_in_spectrum therefore
                // gives larger point counts.
                point_quantity_in_intermediate_zone = (int)Math.Round(Hz_intermediate_zone / delta_Hz);
                min_point_quantity_in_slope_fragment = (int)Math.Round(0.2 / delta_Hz);
                point_quantity_for_average_noise_power_density =
                    (int)Math.Round(Hz_for_average_noise_power_density / delta_Hz);
            }

            /// <summary>
            /// Builds the source from an observation file. It does not assign
            /// point_quantity_in_power_spectrum, so delta_Hz uses whatever value that field already
            /// holds when the body runs.
            /// </summary>
            internal Scintillating_source(FileInfo observation_file, List<Current_hour> current_hours, 
                int point_number_in, List<BSA_parameters.BSA3_band> general_bands, List<BSA_parameters.BSA3_band> add_bands,
                Svertka_regime svertka_regime, bool median_filter_is_needed)
                : base(observation_file, current_hours, point_number_in, general_bands, add_bands,svertka_regime, median_filter_is_needed)
            {
                lenght_of_signal_fragment_for_power_spectrum_count_point =
                    lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_01s;

                if (date_type == BSA_parameters.Date_type.short_data)
                {
                    lenght_of_signal_fragment_for_power_spectrum_count_point =
                        lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s;
                }

                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                // Unlike the first constructor, this check makes no log entry and sets no problem
                // flags. It accepts the setting only when it lies strictly between the minimum and
                // the full band, so a value equal to the minimum is dropped and the full band is
                // used.
                if (Settings.Hz_in_power_spectrum != null)
                {
                    double Hz_in_spectrum_for_set = (double)Settings.Hz_in_power_spectrum;
                    if ( Hz_in_spectrum_for_set > min_Hz_in_power_spectrum && Hz_in_spectrum_for_set < full_Hz_in_power_spectrum)
                    {
                        Hz_in_spectrum = Hz_in_spectrum_for_set;
                    }
                }

                // The remaining steps repeat the first constructor's conversion of hertz widths
                // into point counts.
                double power_spectrum_delta_Hz = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point;
                moving_averaging_power_spectrum_point_quantity =
                    (int)Math.Round(Hz_for_spectrum_moving_averaging / power_spectrum_delta_Hz);

                double delta_Hz = Hz_in_spectrum / point_quantity_in_power_spectrum;
                ionosphere_point_quantity_in_power_spectrum =
                    (int)Math.Round(Hz_for_ionosphere / delta_Hz);
                point_quantity_for_average_signal_power_density =
                    (int)Math.Round(0.2 / delta_Hz);

                point_quantity_in_intermediate_zone = (int)Math.Round(Hz_intermediate_zone / delta_Hz);
                min_point_quantity_in_slope_fragment = (int)Math.Round(0.2 / delta_Hz);
                point_quantity_for_average_noise_power_density =
                    (int)Math.Round(Hz_for_average_noise_power_density / delta_Hz);
            }

            /// <summary>
            /// Builds the source from a catalogue entry for a given day. It always uses the 0.1 s
            /// fragment length and does not look at date_type.
            /// </summary>
            internal Scintillating_source(Current_day current_day, Scintillating_source_for_catalogue scintillating_source_for_catalogue)
                : base(current_day, scintillating_source_for_catalogue)
            {
                lenght_of_signal_fragment_for_power_spectrum_count_point =
                     lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s;

                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                // Settings are checked with strict bounds and nothing is logged, as in the
                // file-based constructor.
                if (Settings.Hz_in_power_spectrum != null)
                {
                    double Hz_in_spectrum_for_set = (double)Settings.Hz_in_power_spectrum;
                    if (Hz_in_spectrum_for_set > min_Hz_in_power_spectrum && Hz_in_spectrum_for_set < full_Hz_in_power_spectrum)
                    {
                        Hz_in_spectrum = Hz_in_spectrum_for_set;
                    }
                }

                // Same conversion of hertz into point counts, based on the 0.1 s fragment length.
                double power_spectrum_delta_Hz = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point;
                moving_averaging_power_spectrum_point_quantity =
                    (int)Math.Round(Hz_for_spectrum_moving_averaging / power_spectrum_delta_Hz);

                double delta_Hz = Hz_in_spectrum / point_quantity_in_power_spectrum;
                ionosphere_point_quantity_in_power_spectrum =
                    (int)Math.Round(Hz_for_ionosphere / delta_Hz);
                point_quantity_for_average_signal_power_density =
                    (int)Math.Round(0.2 / delta_Hz);

                point_quantity_in_intermediate_zone = (int)Math.Round(Hz_intermediate_zone / delta_Hz);
                min_point_quantity_in_slope_fragment = (int)Math.Round(0.2 / delta_Hz);
                point_quantity_for_average_noise_power_density =
                    (int)Math.Round(Hz_for_average_noise_power_density / delta_Hz);
            }

            /// <summary>
            /// Builds the source from coordinates in seconds and their coordinate year. Like the
            /// catalogue constructor, it always uses the 0.1 s fragment length.
            /// </summary>
            internal Scintillating_source(Current_day current_day, double a_sec, double d_sec, int coordinate_year,
                Svertka_regime svertka_regime, bool median_filter_1_5_s_is_need)
                : base(current_day, a_sec, d_sec, coordinate_year, svertka_regime, median_filter_1_5_s_is_need)
            {
                lenght_of_signal_fragment_for_power_spectrum_count_point =
                    lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s;

                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                // The Hz setting is silently ignored unless it lies strictly inside the allowed
                // range.
                if (Settings.Hz_in_power_spectrum != null)
                {
                    double Hz_in_spectrum_for_set = (double)Settings.Hz_in_power_spectrum;
                    if (Hz_in_spectrum_for_set > min_Hz_in_power_spectrum && Hz_in_spectrum_for_set < full_Hz_in_power_spectrum)
                    {
                        Hz_in_spectrum = Hz_in_spectrum_for_set;
                    }
                }

                double power_spectrum_delta_Hz = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point;
                moving_averaging_power_spectrum_point_quantity =
                    (int)Math.Round(Hz_for_spectrum_moving_averaging / power_spectrum_delta_Hz);

                // delta_Hz depends on point_quantity_in_power_spectrum keeping the value it had
                // before this body runs.
                double delta_Hz = Hz_in_spectrum / point_quantity_in_power_spectrum;
                ionosphere_point_quantity_in_power_spectrum =
                    (int)Math.Round(Hz_for_ionosphere / delta_Hz);
                point_quantity_for_average_signal_power_density =
                    (int)Math.Round(0.2 / delta_Hz);

                point_quantity_in_intermediate_zone = (int)Math.Round(Hz_intermediate_zone / delta_Hz);
                min_point_quantity_in_slope_fragment = (int)Math.Round(0.2 / delta_Hz);
                point_quantity_for_average_noise_power_density =
                    (int)Math.Round(Hz_for_average_noise_power_density / delta_Hz);
            }

            /// <summary>
            /// Builds the source from a culmination number and a beam number on the given day. The
            /// spectral parameters are derived exactly as in the coordinate-based constructor.
            /// </summary>
            internal Scintillating_source(Current_day current_day, Svertka_regime svertka_regime,
                    int coordinate_year, int appear_culmination_number,
                    int beam_number, bool median_filter_1_5_s_is_need)
                : base(current_day, svertka_regime, coordinate_year, appear_culmination_number,
                    beam_number, median_filter_1_5_s_is_need )
            {
                lenght_of_signal_fragment_for_power_spectrum_count_point =
                     lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s;

                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                // Settings are checked with strict bounds and the full band is kept otherwise.
                if (Settings.Hz_in_power_spectrum != null)
                {
                    double Hz_in_spectrum_for_set = (double)Settings.Hz_in_power_spectrum;
                    if (Hz_in_spectrum_for_set > min_Hz_in_power_spectrum && Hz_in_spectrum_for_set < full_Hz_in_power_spectrum)
                    {
                        Hz_in_spectrum = Hz_in_spectrum_for_set;
                    }
                }

                double power_spectrum_delta_Hz = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point;
                moving_averaging_power_spectrum_point_quantity =
                    (int)Math.Round(Hz_for_spectrum_moving_averaging / power_spectrum_delta_Hz);

                // The same frequency widths are converted with the averaged-spectrum spacing.
                double delta_Hz = Hz_in_spectrum / point_quantity_in_power_spectrum;
                ionosphere_point_quantity_in_power_spectrum =
                    (int)Math.Round(Hz_for_ionosphere / delta_Hz);
                point_quantity_for_average_signal_power_density =
                    (int)Math.Round(0.2 / delta_Hz);

                point_quantity_in_intermediate_zone = (int)Math.Round(Hz_intermediate_zone / delta_Hz);
                min_point_quantity_in_slope_fragment = (int)Math.Round(0.2 / delta_Hz);
                point_quantity_for_average_noise_power_density =
                    (int)Math.Round(Hz_for_average_noise_power_density / delta_Hz);
            }

            /// <summary>
            /// Builds the source from a ready array, with optional zero positions, culmination
            /// index, length and sampling step. The 0.1 s fragment length is used whatever step the
            /// array has.
            /// </summary>
            internal Scintillating_source(double[] input_array, int? left_zero_number_in, int? right_zero_number_in, int? culmination_number_for_a_in,
                int? purely_source_lenght_point_in, double? d_current_year_sec, double? sec_in_one_point_in,
                Svertka_regime svertka_regime, bool median_filter_1_5_s_is_need
                )
                : base(input_array, left_zero_number_in, right_zero_number_in, culmination_number_for_a_in,
                    purely_source_lenght_point_in, d_current_year_sec, sec_in_one_point_in,
                    svertka_regime, median_filter_1_5_s_is_need
                 )
            {
                lenght_of_signal_fragment_for_power_spectrum_count_point =
                     lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s;

                // sec_in_one_point has to be set by the base constructor from the arguments before
                // this division runs.
                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                if (Settings.Hz_in_power_spectrum != null)
                {
                    double Hz_in_spectrum_for_set = (double)Settings.Hz_in_power_spectrum;
                    if (Hz_in_spectrum_for_set > min_Hz_in_power_spectrum && Hz_in_spectrum_for_set < full_Hz_in_power_spectrum)
                    {
                        Hz_in_spectrum = Hz_in_spectrum_for_set;
                    }
                }

                double power_spectrum_delta_Hz = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point;
                moving_averaging_power_spectrum_point_quantity =
                    (int)Math.Round(Hz_for_spectrum_moving_averaging / power_spectrum_delta_Hz);

                // The point counts follow from the chosen band and the current point quantity, as
                // in the other constructors.
                double delta_Hz = Hz_in_spectrum / point_quantity_in_power_spectrum;
                ionosphere_point_quantity_in_power_spectrum =
                    (int)Math.Round(Hz_for_ionosphere / delta_Hz);
                point_quantity_for_average_signal_power_density =
                    (int)Math.Round(0.2 / delta_Hz);

                point_quantity_in_intermediate_zone = (int)Math.Round(Hz_intermediate_zone / delta_Hz);
                min_point_quantity_in_slope_fragment = (int)Math.Round(0.2 / delta_Hz);
                point_quantity_for_average_noise_power_density =
                    (int)Math.Round(Hz_for_average_noise_power_density / delta_Hz);
            }

            /// <summary>
            /// Builds the source from a cut-out rectangle of signal centred on a given point and
            /// time. The body is empty, so none of the spectral point counts are derived here.
            /// </summary>
            internal Scintillating_source(double[] input_array_rectangle, int point_center_rectangle,
                 DateTime retangle_center_datetime_msk_in)
                : base(input_array_rectangle, point_center_rectangle, retangle_center_datetime_msk_in)
            {

            }

            /// <summary>
            /// Like the rectangle constructor above, but it also takes a general file name and the
            /// centre position in both the cut record and the full record. It derives no spectral
            /// counts either.
            /// </summary>
            internal Scintillating_source(string general_file_name_in, double[] input_array_rectangle, int point_center_rectangle_cutting_record,
                int point_center_rectangle_full_record, DateTime retangle_center_datetime_msk_in)
                : base(general_file_name_in, input_array_rectangle, point_center_rectangle_cutting_record,
                point_center_rectangle_full_record, retangle_center_datetime_msk_in)
            {

            }

            /// <summary>
            /// Read-only view of the stored plato sigma for each band set.
            /// </summary>
            internal double Sigma_of_power_spectrum_plato_in_general_band_set
            {
                get { return sigma_of_power_spectrum_plato_in_general_band_set; }
            }
            internal double Sigma_of_power_spectrum_plato_in_add_band_set
            {
                get { return sigma_of_power_spectrum_plato_in_add_band_set; }
            }
            internal double? Multiplicator_for_theoretical_spectrum_general_band_set
            {
                get { return multiplicator_for_theoretical_spectrum_general_band_set; }
            }
            internal double? Multiplicator_for_theoretical_spectrum_add_band_set
            {
                get { return multiplicator_for_theoretical_spectrum_add_band_set; }
            }
            /// <summary>
            /// Each flag is null until its Count method runs for that band set, then true or false.
            /// The two Count methods below read these flags to decide whether to compute again.
            /// </summary>
            internal bool? Classic_scint_index_in_general_band_set_is_sucessfully_counted
            {
                get { return classic_scint_index_in_general_band_set_is_sucessfully_counted; }
            }
            internal bool? Classic_scint_index_in_add_band_set_is_sucessfully_counted
            {
                get { return classic_scint_index_in_add_band_set_is_sucessfully_counted; }
            }
            internal bool? Partial_scint_index_in_general_band_set_is_sucessfully_counted
            {
                get { return partial_scint_index_in_general_band_set_is_sucessfully_counted; }
            }
            internal bool? Partial_scint_index_in_add_band_set_is_sucessfully_counted
            {
                get { return partial_scint_index_in_add_band_set_is_sucessfully_counted; }
            }
            /// <summary>
            /// Elongation and heliolatitude can be set by callers, unlike most of the results
            /// exposed here.
            /// </summary>
            internal double Elongation
            {
                get { return elongation; }
                set { elongation = value; }
            }
            internal double Heliolatitude_aiming_point
            {
                get { return heliolatitude_aiming_point; }
                set { heliolatitude_aiming_point = value; }
            }
            internal double Classic_scint_index_in_general_band_set
            {
                get { return classic_scint_index_in_general_band_set; }
            }
            internal double Classic_scint_index_in_add_band_set
            {
                get { return classic_scint_index_in_add_band_set; }
            }
            internal double Scint_index_from_partial_fragment_in_general_band_set
            {
                get { return scint_index_from_partial_fragment_in_general_band_set; }
            }
            internal double Scint_index_from_partial_fragment_in_add_band_set
            {
                get { return scint_index_from_partial_fragment_in_add_band_set; }
            }
            internal double Asymmetry_coefficient_in_general_band_set
            {
                get { return asymmetry_coefficient_in_general_band_set; }
            }
            internal double Asymmetry_coefficient_in_add_band_set
            {
                get { return asymmetry_coefficient_in_add_band_set; }
            }
            /// <summary>
            /// Returns a copy of the array, so callers cannot change the stored spectrum through
            /// it.
            /// </summary>
            internal double[] Power_spectrum_in_general_band_set_clone
            {
                get { return (double[])power_spectrum_in_general_band_set.Clone(); }
            }
            internal double[] Power_spectrum_in_add_band_set_clone
            {
                get { return (double[])power_spectrum_in_add_band_set.Clone(); }
            }
            internal double Scint_index_from_power_spectrum_in_general_band_set
            {
                get { return scint_index_from_power_spectrum_in_general_band_set; }
            }
            internal double Scint_index_from_power_spectrum_in_add_band_set
            {
                get { return scint_index_from_power_spectrum_in_add_band_set; }
            }
            internal double? Size_of_source_from_power_spectrum_in_general_band_set
            {
                get { return size_of_source_from_power_spectrum_in_general_band_set; }
            }
            internal double? Size_of_source_from_power_spectrum_in_add_band_set
            {
                get { return size_of_source_from_power_spectrum_in_add_band_set; }
            }
            internal double? Velosity_from_power_spectrum_in_general_band_set
            {
                get { return velosity_from_power_spectrum_in_general_band_set; }
            }
            internal double? Velosity_from_power_spectrum_in_add_band_set
            {
                get { return velosity_from_power_spectrum_in_add_band_set; }
            }
            internal int Last_point_of_signal_in_power_spectra_in_general_band_set
            {
                get { return last_point_of_signal_in_power_spectra_in_general_band_set; }
            }
            internal int Last_point_of_signal_in_power_spectra_in_add_band_set
            {
                get { return last_point_of_signal_in_power_spectra_in_add_band_set; }
            }
            internal double Turbulence_parameter_from_obs_in_general_band_set
            {
                get { return turbulence_parameter_from_obs_in_general_band_set; }
            }
            internal double Turbulence_parameter_from_obs_in_add_band_set
            {
                get { return turbulence_parameter_from_obs_in_add_band_set; }
            }
            /// <summary>
            /// Scintillation flux can be written by callers. Nothing in the methods shown here
            /// computes it.
            /// </summary>
            internal double Scintillation_flux
            {
                get { return scintillation_flux; }
                set { scintillation_flux = value; }
            }

            /// <summary>
            /// Filled by Elongation_count, which stores whatever Astrometry.Elongation_sec returns.
            /// </summary>
            internal double? Elongation_sec
            {
                get { return elongation_sec; }
            }

            /// <summary>
            /// Computes the angle between the source and the Sun in seconds. It chooses catalogue
            /// or observed coordinates, precesses them from Settings.coordinate_year to the
            /// observation year, and only then compares them with the Sun position passed in.
            /// input_is_correct and mistake_information come from whichever step ran last.
            /// </summary>
            internal void Elongation_count(double a_Sun_sec, double d_Sun_sec,
                        out bool input_is_correct, out string mistake_information)
            {
                // A source built from a ready array has no coordinates, so the method stops with a
                // Russian error message.
                if (coordinates_from_catalogue_or_observation == Coordinates_from_catalogue_or_observation.none)
                {
                    input_is_correct = false;
                    mistake_information = "Источник был считан из готового массива, поэтому его координаты неизвестны";
                    return;
                }

                double a_source = 0;  //секунды
                double d_source = 0;  //секунды

                if (coordinates_from_catalogue_or_observation == Coordinates_from_catalogue_or_observation.from_catalogue)
                {
                    a_source = a_from_catalogues_sec;
                    d_source = d_from_catalogues_sec;
                }
                if (coordinates_from_catalogue_or_observation == Coordinates_from_catalogue_or_observation.from_observation)
                {
                    a_source = a_from_observation_sec;
                    d_source = d_from_observation_sec;
                }


                double a_source_on_observation_year = 0;  //секунды
                double d_source_on_observation_year = 0;  //секунды
                // Precession is needed because the stored coordinates refer to the settings epoch,
                // while the Sun position refers to the observation date.
                Astrometry.Precess(a_source, d_source, Settings.coordinate_year, observation_datetime_msk.Year,
                                         out a_source_on_observation_year, out d_source_on_observation_year,
                                        out input_is_correct, out mistake_information);
                if (input_is_correct == false)
                {
                    // The message from the precession call is kept and given a prefix naming both
                    // years.
                    mistake_information = "При попытке пересчитать координаты источника с " + Settings.coordinate_year +
                        " г. на " + observation_datetime_msk.Year + " г. произошла ошибка: " + mistake_information;
                    return;
                }
                //положение Солнца уже пересчитано ранее НА ЭТО самое время и лежит в параметрах функции

                elongation_sec =
                    Astrometry.Elongation_sec(a_source_on_observation_year, d_source_on_observation_year, a_Sun_sec, d_Sun_sec,
                        out input_is_correct, out mistake_information);
            }
            /// <summary>
            /// The classic index is the ADC sigma at culmination divided by the ADC flux. The
            /// outcome is cached in a nullable flag, so later calls return the stored result
            /// without computing again.
            /// </summary>
            internal void Count_classic_scint_index(General_or_add_band_set general_or_add_band_set,  out bool completed, out List<string> log)

            {
                completed = true;
                log = new List<string>();

                // A previous attempt is reported as it was. Only a failure adds a note to the log,
                // and success returns completed = true with an empty log.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set && classic_scint_index_in_general_band_set_is_sucessfully_counted != null)
                {
                    completed = (bool)classic_scint_index_in_general_band_set_is_sucessfully_counted;
                    if (completed == false)
                    {
                        log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
                    }
                    return;
                }
                if (general_or_add_band_set == General_or_add_band_set.add_band_set && classic_scint_index_in_add_band_set_is_sucessfully_counted != null)
                {
                    completed = (bool)classic_scint_index_in_add_band_set_is_sucessfully_counted;
                    if (completed == false)
                    {
                        log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
                    }
                    return;
                }


                double scint_index = 0;
                double flux_ADC = 0;
                double sigma_ADC = 0;

                // This call fills the flux and sigma fields read below. Because log is passed as
                // an out argument, the list made above is replaced by the list this call returns.
                Count_flux_ADC_and_sigma(general_or_add_band_set, out completed, out log);                   
                if (completed == false)
                {
                    // The explanation goes first in the returned log, and the failure is recorded
                    // so that later calls do not retry.
                    log.Insert(0, "Индекс мерцаний не может быть вычислен, т.к. произошла ошибка в вычислении его потока в АЦП.");
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        classic_scint_index_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    classic_scint_index_in_add_band_set_is_sucessfully_counted = false;
                    return;
                }

                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    flux_ADC = (double)flux_ADC_in_general_band_set;
                    sigma_ADC = (double)Sigma_ADC_in_culmination_point_in_general_band_set;
                }
                else
                {
                    flux_ADC = (double)flux_ADC_in_add_band_set;
                    sigma_ADC = (double)Sigma_ADC_in_culmination_point_in_add_band_set;
                }

                // For example, a sigma of 30 and a flux of 600 ADC units give an index of 0.05.
                scint_index = sigma_ADC / flux_ADC;

                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    classic_scint_index_in_general_band_set = scint_index;
                    classic_scint_index_in_general_band_set_is_sucessfully_counted = true;
                    return;
                }
                classic_scint_index_in_add_band_set = scint_index;
                classic_scint_index_in_add_band_set_is_sucessfully_counted = true;
            }
            /// <summary>
            /// Computes the index by the ionosphere-suppression method. A window of about 60 s
            /// around culmination is split into blocks of about 3 s, and each sample's deviation
            /// from its own block mean is squared and averaged. The square root of that average is
            /// divided by the full flux. Because every block has its own mean removed, changes
            /// slower than one block do not enter the index.
            /// </summary>
            internal void Count_scint_index_from_partial_fragment(General_or_add_band_set general_or_add_band_set, 
                        out bool completed, out List<string> log)
            {
                double[] input_array = null;
                int culmination_number_in = 0;
                completed = true;
                log = new List<string>();

                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    // If an attempt was made before, the method returns at once with completed
                    // left true, whatever that attempt's outcome was.
                    if (partial_scint_index_in_general_band_set_is_sucessfully_counted != null)
                    {
                        return;
                    }
                    // The source was not cut from this beam. The source's own log is added to the
                    // message and the general-band flag records the failure.
                    if (source_is_cutted_from_general_band_set == false)
                    {
                        log.Add("Источник не вырезан из основного луча");
                        completed = false;
                        foreach (string item in Log_clone)
                        {
                            log.Add(item);
                        }
                        partial_scint_index_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    input_array = initial_signal_in_general_band_set;
                    culmination_number_in = culmination_number_in_cutting_record;
                }
                else
                {
                    if (partial_scint_index_in_add_band_set_is_sucessfully_counted != null)
                    {
                        return;
                    }
                    // In the add-band branch this case is not stored in the flag, so a later call
                    // checks it again.
                    if (source_is_cutted_from_add_band_set == false)
                    {
                        log.Add("Источник не вырезан из дополнительного луча");
                        completed = false;
                        foreach (string item in Log_clone)
                        {
                            log.Add(item);
                        }
                        return;
                    }
                    input_array = initial_signal_in_add_band_set;
                    culmination_number_in = culmination_number_in_cutting_record_in_add_band_set;
                }

                double s_X = 0;
                double mean = 0;
                double mean_sqr = 0;
                double xc = 0;
                double scint_index = 0;
                double full_flux = 0;
                double zero_level = 0;

                // The log created above is replaced by the list returned from this call.
                Count_flux_ADC_and_sigma(general_or_add_band_set, out completed, out log);
                if (completed == false)
                {
                    log.Insert(0, "Индекс мерцаний не может быть вычислен, т.к. произошла ошибка в вычислении его потока в АЦП.");

                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        partial_scint_index_in_general_band_set_is_sucessfully_counted = false;
                        return;
                    }
                    partial_scint_index_in_add_band_set_is_sucessfully_counted = false;
                    return;
                }

                // full_flux is the divisor for the index, and zero_level is subtracted from every
                // sample.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    full_flux = (double)flux_ADC_in_general_band_set;
                    zero_level = (double)zero_level_value_in_source_max_ADC_in_general_band_set;
                }
                else
                {
                    full_flux = (double)flux_ADC_in_add_band_set;
                    zero_level = (double)zero_level_value_in_source_max_ADC_in_add_band_set;
                }



                // Window length in points for 60 s, made odd so that it can be centred on the
                // culmination point. A step of 0.5 s gives 120 points, raised to 121, with 60
                // points on each side.
                int lenght_of_averageing = (int)(60 / sec_in_one_point);
                int dx;
                Math.DivRem(lenght_of_averageing, 2, out dx);
                if (dx == 0)
                {
                    lenght_of_averageing += 1;
                }
                int point_averaging_in_one_half = (lenght_of_averageing - 1) / 2;
                double s_x = 0;
                int number_of_fragment = 0;
                // Block length in points for 3 s, truncated toward zero. A step of 0.5 s gives 6
                // points.
                int averaging_piont_quantity = (int)((double)3 / sec_in_one_point);

                // The window would start before index 0. The index cannot be computed, but only
                // the general-band flag stores this failure.
                if (culmination_number_in - point_averaging_in_one_half < 0)
                {
                    completed = false;
                    log.Add("индекс мерцаний (методика: подавление ионосферы)не вычислен, так как вычисления вышли за левую границу массива");
                    log.Add("положение центра: " + culmination_number_in + ", интервал вычисления: " + point_averaging_in_one_half);
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        partial_scint_index_in_general_band_set_is_sucessfully_counted = false;
                    }

                    return;
                }

                // The window would run past the end of the array. This is checked against Length,
                // and the samples actually read stay below the window end.
                if (culmination_number_in + point_averaging_in_one_half > input_array.Length)
                {
                    completed = false;
                    log.Add("индекс мерцаний (методика: подавление ионосферы)не вычислен, так как вычисления вышли за правую границу массива");
                    log.Add("положение центра: " + culmination_number_in + ", интервал вычисления: " + point_averaging_in_one_half);
                    if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                    {
                        partial_scint_index_in_general_band_set_is_sucessfully_counted = false;
                    }
                    return;
                }

                // The loop runs over block indices inside the window. The first block is moved one
                // index forward so that it starts at or after the window start. For example,
                // culmination 1000, half window 60 and block 6 give blocks 157 to 175, which are
                // 19 blocks covering samples 942 to 1055.
                for (int i = (culmination_number_in - point_averaging_in_one_half) / averaging_piont_quantity + 1;
                                        i < (culmination_number_in + point_averaging_in_one_half) / averaging_piont_quantity;
                                            i++)
                {
                    mean = 0;
                    for (int j = 0; j < averaging_piont_quantity; j++)
                    {
                        mean += input_array[i * averaging_piont_quantity + j];
                    }
                    // mean_sqr holds the block mean after the zero level is subtracted.
                    mean_sqr = mean / averaging_piont_quantity - zero_level;
                    s_x = 0;
                    for (int j = 0; j < averaging_piont_quantity; j++)
                    {
                        // zero_level is subtracted here as well, so it cancels in the deviation
                        // and does not change s_x.
                        xc = input_array[i * averaging_piont_quantity + j] - zero_level;
                        s_x += (xc - mean_sqr) * (xc - mean_sqr);
                        // number_of_fragment counts samples, not blocks. In the example above it
                        // reaches 19 * 6 = 114.
                        number_of_fragment += 1;
                    }
                    s_X += s_x;
                }

                // If no block fits inside the window, this is 0 / 0 and the stored index is NaN.
                s_X /= number_of_fragment;
                // For example, a mean squared deviation of 900 with a flux of 600 gives 30 / 600 =
                // 0.05.
                scint_index = Math.Sqrt(s_X / (full_flux * full_flux));

                // The flux and zero level just read are written back to their fields along with
                // the index, and the band set's flag is set to true.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    scint_index_from_partial_fragment_in_general_band_set = scint_index;
                    flux_ADC_in_general_band_set = full_flux;
                    zero_level_value_in_source_max_ADC_in_general_band_set = zero_level;
                    partial_scint_index_in_general_band_set_is_sucessfully_counted = true;
                    return;
                }

                scint_index_from_partial_fragment_in_add_band_set = scint_index;
                flux_ADC_in_add_band_set = full_flux;
                zero_level_value_in_source_max_ADC_in_add_band_set = zero_level;
                partial_scint_index_in_add_band_set_is_sucessfully_counted = true;
            }

            /// <summary>
            /// Read-only accessors for the general band set's plato and slope values. The matching
            /// break frequency follows them.
            /// </summary>
            internal double K_plato_general_band_set
            {
                get { return k_plato_general_band_set; }
            }
            internal double B_plato_general_band_set
            {
                get { return b_plato_general_band_set; }
            }
            internal double K_slope_general_band_set
            {
                get { return k_slope_general_band_set; }
            }
            internal double B_slope_general_band_set
            {
                get { return b_slope_general_band_set; }
            }

            internal double Break_frequency_general_band_set
            {
                get { return break_frequency_general_band_set; }
            }
           
            /// <summary>
            /// The add band set has the same group of read-only plato, slope and break-frequency
            /// accessors.
            /// </summary>
            internal double K_plato_add_band_set
            {
                get { return k_plato_add_band_set; }
            }
            internal double B_plato_add_band_set
            {
                get { return b_plato_add_band_set; }
            }
            internal double K_slope_add_band_set
            {
                get { return k_slope_add_band_set; }
            }
            internal double B_slope_add_band_set
            {
                get { return b_slope_add_band_set; }
            }
            
            internal double Break_frequency_add_band_set
            {
                get { return break_frequency_add_band_set; }
            }
        }
    }
}
