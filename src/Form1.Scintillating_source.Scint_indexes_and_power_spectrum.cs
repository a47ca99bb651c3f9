/*
 * Computes scintillation measures for one cut-out radio source in either band set chosen by
 * General_or_add_band_set: the elongation from its coordinates, the classic scintillation index,
 * an index from 3-second fragments, an asymmetry coefficient, and a smoothed power spectrum with
 * two straight-line fits. The index and asymmetry methods first call Count_flux_ADC_and_sigma for
 * the band's ADC flux, zero level and culmination sigma, then work on the cut signal around the
 * culmination point. Results go into per-band fields that the getters expose. Nullable bool flags
 * record each attempt, so the classic index and the spectrum return their stored outcome when
 * called again. The band must be cut from the record before any index or spectrum method can
 * succeed.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace bsaips
{
	public partial class Form1 : Form
	{
		public partial class Scintillating_source : Source
		{
			#region конструктор и свойства-получатели
			/// <summary>
			/// Passes every argument to the Source base constructor and adds no state of its own,
			/// so all results below stay unset until the counting methods run.
			/// </summary>
			internal Scintillating_source(string general_file_name_in, double[] input_array_rectangle, int point_center_rectangle_cutting_record, int point_center_rectangle_full_record, DateTime retangle_center_datetime_msk_in) : base(general_file_name_in, input_array_rectangle, point_center_rectangle_cutting_record, point_center_rectangle_full_record, retangle_center_datetime_msk_in) { }
			internal double Sigma_of_power_spectrum_plato_in_general_band_set { get { return sigma_of_power_spectrum_plato_in_general_band_set; } }
			internal double Sigma_of_power_spectrum_plato_in_add_band_set { get { return sigma_of_power_spectrum_plato_in_add_band_set; } }
			internal double? Multiplicator_for_theoretical_spectrum_general_band_set { get { return multiplicator_for_theoretical_spectrum_general_band_set; } }
			internal double? Multiplicator_for_theoretical_spectrum_add_band_set { get { return multiplicator_for_theoretical_spectrum_add_band_set; } }
			/// <summary>
			/// These tri-state flags drive the early returns below: null means not attempted yet,
			/// false means an earlier attempt failed, true means the matching result field holds a
			/// value.
			/// </summary>
			internal bool? Classic_scint_index_in_general_band_set_is_sucessfully_counted { get { return classic_scint_index_in_general_band_set_is_sucessfully_counted; } }
			internal bool? Classic_scint_index_in_add_band_set_is_sucessfully_counted { get { return classic_scint_index_in_add_band_set_is_sucessfully_counted; } }
			internal bool? Partial_scint_index_in_general_band_set_is_sucessfully_counted { get { return partial_scint_index_in_general_band_set_is_sucessfully_counted; } }
			internal bool? Partial_scint_index_in_add_band_set_is_sucessfully_counted { get { return partial_scint_index_in_add_band_set_is_sucessfully_counted; } }
			/// <summary>
			/// Elongation, heliolatitude and scintillation flux are the only writable values here,
			/// so outside code can set them without running any method in this file.
			/// </summary>
			internal double Elongation { get { return elongation; } set { elongation = value; } }
			internal double Heliolatitude_aiming_point { get { return heliolatitude_aiming_point; } set { heliolatitude_aiming_point = value; } }
			internal double Classic_scint_index_in_general_band_set { get { return classic_scint_index_in_general_band_set; } }
			internal double Classic_scint_index_in_add_band_set { get { return classic_scint_index_in_add_band_set; } }
			internal double Scint_index_from_partial_fragment_in_general_band_set { get { return scint_index_from_partial_fragment_in_general_band_set; } }
			internal double Scint_index_from_partial_fragment_in_add_band_set { get { return scint_index_from_partial_fragment_in_add_band_set; } }
			internal double Asymmetry_coefficient_in_general_band_set { get { return asymmetry_coefficient_in_general_band_set; } }
			internal double Asymmetry_coefficient_in_add_band_set { get { return asymmetry_coefficient_in_add_band_set; } }
			/// <summary>
			/// A copy is handed out, so callers cannot change the stored spectrum that
			/// PowerSpectrum keeps by reference.
			/// </summary>
			internal double[] Power_spectrum_in_general_band_set_clone { get { return (double[])power_spectrum_in_general_band_set.Clone(); } }
			internal double[] Power_spectrum_in_add_band_set_clone { get { return (double[])power_spectrum_in_add_band_set.Clone(); } }
			internal double Scint_index_from_power_spectrum_in_general_band_set { get { return scint_index_from_power_spectrum_in_general_band_set; } }
			internal double Scint_index_from_power_spectrum_in_add_band_set { get { return scint_index_from_power_spectrum_in_add_band_set; } }
			internal double? Size_of_source_from_power_spectrum_in_general_band_set { get { return size_of_source_from_power_spectrum_in_general_band_set; } }
			internal double? Size_of_source_from_power_spectrum_in_add_band_set { get { return size_of_source_from_power_spectrum_in_add_band_set; } }
			internal double? Velosity_from_power_spectrum_in_general_band_set { get { return velosity_from_power_spectrum_in_general_band_set; } }
			internal double? Velosity_from_power_spectrum_in_add_band_set { get { return velosity_from_power_spectrum_in_add_band_set; } }
			internal int Last_point_of_signal_in_power_spectra_in_general_band_set { get { return last_point_of_signal_in_power_spectra_in_general_band_set; } }
			internal int Last_point_of_signal_in_power_spectra_in_add_band_set { get { return last_point_of_signal_in_power_spectra_in_add_band_set; } }
			internal double Turbulence_parameter_from_obs_in_general_band_set { get { return turbulence_parameter_from_obs_in_general_band_set; } }
			internal double Turbulence_parameter_from_obs_in_add_band_set { get { return turbulence_parameter_from_obs_in_add_band_set; } }
			internal double Scintillation_flux { get { return scintillation_flux; } set { scintillation_flux = value; } }
			internal double? Elongation_sec { get { return elongation_sec; } }
			/// <summary>
			/// The K and B values are slope and intercept of lines fitted in log10(frequency)
			/// against log10(spectrum) coordinates, for the plateau and for the falling slope, and
			/// the break frequency is where those two lines cross.
			/// </summary>
			internal double K_plato_general_band_set { get { return k_plato_general_band_set; } }
			internal double B_plato_general_band_set { get { return b_plato_general_band_set; } }
			internal double K_slope_general_band_set { get { return k_slope_general_band_set; } }
			internal double B_slope_general_band_set { get { return b_slope_general_band_set; } }
			internal double Break_frequency_general_band_set { get { return break_frequency_general_band_set; } }
			internal double K_plato_add_band_set { get { return k_plato_add_band_set; } }
			internal double B_plato_add_band_set { get { return b_plato_add_band_set; } }
			internal double K_slope_add_band_set { get { return k_slope_add_band_set; } }
			internal double B_slope_add_band_set { get { return b_slope_add_band_set; } }
			internal double Break_frequency_add_band_set { get { return break_frequency_add_band_set; } }
			#endregion

			/// <summary>
			/// Chooses the catalogue or observed coordinates, precesses them from
			/// Settings.coordinate_year to the observation year, then passes them with the Sun's
			/// position to Astrometry.Elongation_sec; the result lands in elongation_sec and
			/// failures come back through the out parameters.
			/// </summary>
			internal void Elongation_count(double a_Sun_sec, double d_Sun_sec, out bool input_is_correct, out string mistake_information)
			{
				// A source built from a ready-made array has no coordinates, so nothing can be
				// computed and elongation_sec is left as it was.
				if (coordinates_from_catalogue_or_observation == Coordinates_from_catalogue_or_observation.none)
				{
					input_is_correct = false;
					mistake_information = "Источник был считан из готового массива, поэтому его координаты неизвестны";
					return;
				}
				double a = 0, d = 0;
				if (coordinates_from_catalogue_or_observation == Coordinates_from_catalogue_or_observation.from_catalogue)
				{
					a = a_from_catalogues_sec;
					d = d_from_catalogues_sec;
				}
				if (coordinates_from_catalogue_or_observation == Coordinates_from_catalogue_or_observation.from_observation)
				{
					a = a_from_observation_sec;
					d = d_from_observation_sec;
				}
				double a_obs_epoch, d_obs_epoch;
				Form1.Astrometry.Precess(a, d, Form1.Settings.coordinate_year, observation_datetime_msk.Year, out a_obs_epoch, out d_obs_epoch, out input_is_correct, out mistake_information);
				if (!input_is_correct)
				{
					// The precession error is wrapped with both years so the caller can see which
					// conversion failed.
					mistake_information = "При попытке пересчитать координаты источника с " + Form1.Settings.coordinate_year + " г. на " + observation_datetime_msk.Year + " г. произошла ошибка: " + mistake_information;
					return;
				}
				// The out flags of Elongation_sec become this method's final outcome unchanged.
				elongation_sec = Astrometry.Elongation_sec(a_obs_epoch, d_obs_epoch, a_Sun_sec, d_Sun_sec, out input_is_correct, out mistake_information);
			}
			/// <summary>
			/// Classic index = culmination sigma / ADC flux for the chosen band, both taken from
			/// Count_flux_ADC_and_sigma. Example: sigma 12 and flux 240 give 0.05. The outcome is
			/// stored per band, so each band is computed at most once.
			/// </summary>
			internal void Count_classic_scint_index(General_or_add_band_set general_or_add_band_set, out bool completed, out List<string> log)
			{
				completed = true;
				log = new List<string>();
				// A repeat call returns the stored outcome without recomputing; only a stored
				// failure adds a note to the log.
				if ((general_or_add_band_set == General_or_add_band_set.general_band_set) && (classic_scint_index_in_general_band_set_is_sucessfully_counted.HasValue))
				{
					completed = (bool)classic_scint_index_in_general_band_set_is_sucessfully_counted;
					if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
					return;
				}
				if ((general_or_add_band_set == General_or_add_band_set.add_band_set) && (classic_scint_index_in_add_band_set_is_sucessfully_counted.HasValue))
				{
					completed = (bool)classic_scint_index_in_add_band_set_is_sucessfully_counted;
					if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
					return;
				}
				double mind = 0, scint_index = 0, sigma = 0;
				// The log created above is replaced by the list this call returns, so the caller
				// sees the flux computation's own messages.
				Count_flux_ADC_and_sigma(general_or_add_band_set, out completed, out log);
				if (!completed)
				{
					// Inserted at index 0 so the reason for failure comes before the detailed flux
					// messages.
					log.Insert(0, "Индекс мерцаний не может быть вычислен, т.к. произошла ошибка в вычислении его потока в АЦП.");
					if (general_or_add_band_set == General_or_add_band_set.general_band_set) classic_scint_index_in_general_band_set_is_sucessfully_counted = false;
					else classic_scint_index_in_add_band_set_is_sucessfully_counted = false;
				}
				else
				{
					if (general_or_add_band_set == General_or_add_band_set.general_band_set)
					{
						// The casts rely on the flux and sigma fields being set whenever
						// Count_flux_ADC_and_sigma reports completion.
						mind = (double)flux_ADC_in_general_band_set;
						sigma = (double)Sigma_ADC_in_culmination_point_in_general_band_set;
					}
					else
					{
						mind = (double)flux_ADC_in_add_band_set;
						sigma = (double)sigma_ADC_in_culmination_point_in_add_band_set;
					}
					// With a zero flux, double division gives Infinity or NaN instead of throwing,
					// and that value is stored as the index.
					scint_index = sigma / mind;
					if (general_or_add_band_set == General_or_add_band_set.general_band_set)
					{
						classic_scint_index_in_general_band_set = scint_index;
						classic_scint_index_in_general_band_set_is_sucessfully_counted = true;
					}
					else
					{
						classic_scint_index_in_add_band_set = scint_index;
						classic_scint_index_in_add_band_set_is_sucessfully_counted = true;
					}
				}
			}
			/// <summary>
			/// Takes a window of about 60 seconds centred on the culmination, splits it into
			/// 3-second blocks aligned to multiples of the block length, and sums each point's
			/// squared deviation from its own block mean. The mean of those squares over all used
			/// points, square-rooted and divided by the flux, is the index. Removing each block's
			/// mean removes variations slower than 3 seconds; the log text calls this ionosphere
			/// suppression.
			/// </summary>
			internal void Count_scint_index_from_partial_fragment(General_or_add_band_set general_or_add_band_set, out bool completed, out List<string> log)
			{
				completed = true;
				log = new List<string>();
				double[] signal = null;
				int culmination_number = 0;
				int left_zero_number = 0;
				int right_zero_number = 0;
				if (general_or_add_band_set == General_or_add_band_set.general_band_set)
				{
					// Unlike the classic index, any earlier attempt, whether it succeeded or
					// failed, returns at once with completed = true and an empty log.
					if (partial_scint_index_in_general_band_set_is_sucessfully_counted != null) return;
					if (!source_is_cutted_from_general_band_set)
					{
						log.Add("Источник не вырезан из основного луча");
						completed = false;
						// The source's own log is appended so the caller can see why the band was
						// not cut.
						foreach (string log_str in Log_clone) log.Add(log_str);
						partial_scint_index_in_general_band_set_is_sucessfully_counted = false;
						return;
					}
					signal = initial_signal_in_general_band_set;
					culmination_number = culmination_number_in_cutting_record;
					left_zero_number = left_zero_number_in_cutting_record;
					right_zero_number = right_zero_number_in_cutting_record;
				}
				else
				{
					if (partial_scint_index_in_add_band_set_is_sucessfully_counted != null) return;
					if (!source_is_cutted_from_add_band_set)
					{
						log.Add("Источник не вырезан из дополнительного луча");
						completed = false;
						foreach (string log_str in Log_clone) log.Add(log_str);
						return;
					}
					signal = initial_signal_in_add_band_set;
					culmination_number = culmination_number_in_cutting_record_in_add_band_set;
					left_zero_number = left_zero_number_in_cutting_record_in_add_band_set;
					right_zero_number = right_zero_number_in_cutting_record_in_add_band_set;
				}
				double partial_mind = 0;
				double zero_value = 0;
				double flux = 0;
				double point = 0;
				// Supplies the flux and the zero level used below; as in the classic index, the
				// log becomes the list it returns.
				Count_flux_ADC_and_sigma(general_or_add_band_set, out completed, out log);
				if (!completed)
				{
					log.Insert(0, "Индекс мерцаний не может быть вычислен, т.к. произошла ошибка в вычислении его потока в АЦП.");
					if (general_or_add_band_set == General_or_add_band_set.general_band_set) partial_scint_index_in_general_band_set_is_sucessfully_counted = false;
					else partial_scint_index_in_add_band_set_is_sucessfully_counted = false;
				}
				else
				{
					if (general_or_add_band_set == General_or_add_band_set.general_band_set)
					{
						flux = (double)flux_ADC_in_general_band_set;
						zero_value = (double)zero_level_value_in_source_max_ADC_in_general_band_set;
					}
					else
					{
						flux = (double)flux_ADC_in_add_band_set;
						zero_value = (double)zero_level_value_in_source_max_ADC_in_add_band_set;
					}
					// Example: sec_in_one_point = 0.1 gives 600 points, which is even, so it
					// becomes 601 and half_rectangle = 300; point_in_3_sec = 30.
					int rectangle = (int)(60.0 / sec_in_one_point);
					int div_rem;
					// DivRem tests parity; an even count is raised by one so the window can hold
					// half_rectangle points on each side of the centre.
					Math.DivRem(rectangle, 2, out div_rem);
					if (div_rem == 0) rectangle++;
					int half_rectangle = (rectangle - 1) / 2;
					double sum_of_sqares_in_rectangle = 0, rectangle_value = 0;
					int sigma_count = 0;
					int point_in_3_sec = (int)(3.0 / sec_in_one_point);
					// The window must start at or after the array start; otherwise the method
					// fails before reading any samples.
					if (culmination_number - half_rectangle < 0)
					{
						completed = false;
						log.Add("индекс мерцаний (методика: подавление ионосферы)не вычислен, так как вычисления вышли за левую границу массива");
						log.Add("положение центра: " + culmination_number + ", интервал вычисления: " + half_rectangle);
						if (general_or_add_band_set == General_or_add_band_set.general_band_set) partial_scint_index_in_general_band_set_is_sucessfully_counted = false;
						return;
					}
					if (culmination_number + half_rectangle > signal.Length)
					{
						completed = false;
						log.Add("индекс мерцаний (методика: подавление ионосферы)не вычислен, так как вычисления вышли за правую границу массива");
						log.Add("положение центра: " + culmination_number + ", интервал вычисления: " + half_rectangle);
						if (general_or_add_band_set == General_or_add_band_set.general_band_set) partial_scint_index_in_general_band_set_is_sucessfully_counted = false;
						return;
					}
					// Block i covers points i*block to i*block+block-1. Only blocks lying fully
					// inside the window are used. Example: culmination 1000, half 300, block 30
					// gives i from 700/30+1 = 24 up to 1300/30 = 43 exclusive, that is 19 blocks
					// over points 720..1289.
					for (int i = ((culmination_number - half_rectangle) / point_in_3_sec) + 1; i < (culmination_number + half_rectangle) / point_in_3_sec; i++)
					{
						rectangle_value = 0;
						for (int j = 0; j < point_in_3_sec; j++)
						{
							rectangle_value += signal[i * point_in_3_sec + j];
						}
						// The zero level is subtracted from the block mean just as from each point
						// below, so it cancels and the deviations are measured from the block's
						// own mean.
						rectangle_value = (rectangle_value / point_in_3_sec) - zero_value;
						sum_of_sqares_in_rectangle = 0;
						for (int j = 0; j < point_in_3_sec; j++)
						{
							point = signal[i * point_in_3_sec + j] - zero_value;
							sum_of_sqares_in_rectangle += (point - rectangle_value) * (point - rectangle_value);
							sigma_count++;
						}
						partial_mind += sum_of_sqares_in_rectangle;
					}
					// sigma_count counts every point used, 570 in the example above, so this is a
					// population variance pooled over all blocks.
					partial_mind /= (double)sigma_count;
					// Equal to the standard deviation divided by the absolute flux. Example:
					// pooled variance 36 and flux 200 give 6/200 = 0.03.
					double scint_index = Math.Sqrt(partial_mind / (flux * flux));
					if (general_or_add_band_set == General_or_add_band_set.general_band_set)
					{
						scint_index_from_partial_fragment_in_general_band_set = scint_index;
						// Flux and zero level are written back with the same values they were read
						// with.
						flux_ADC_in_general_band_set = flux;
						zero_level_value_in_source_max_ADC_in_general_band_set = zero_value;
						partial_scint_index_in_general_band_set_is_sucessfully_counted = true;
					}
					else
					{
						scint_index_from_partial_fragment_in_add_band_set = scint_index;
						flux_ADC_in_add_band_set = flux;
						zero_level_value_in_source_max_ADC_in_add_band_set = zero_value;
						partial_scint_index_in_add_band_set_is_sucessfully_counted = true;
					}
				}
			}
			/// <summary>
			/// Over the same odd-length window of about 60 seconds, sums the second and third
			/// powers of (zero-corrected signal minus flux), averages them, and divides the third
			/// moment by the second raised to asymmetry_exponent. Deviations are taken from the
			/// flux, not from the window mean. No flag is kept, so each call recomputes, and the
			/// per-band field is written only when the window fits.
			/// </summary>
			internal void Count_assymerty_coefficient(General_or_add_band_set general_or_add_band_set, out bool completed, out List<string> log)
			{
				int culmination_number = 0;
				double[] signal = null;
				int left_zero_number = 0;
				int right_zero_number = 0;
				completed = true;
				log = new List<string>();
				if (general_or_add_band_set == General_or_add_band_set.general_band_set)
				{
					if (!source_is_cutted_from_general_band_set)
					{
						log.Add("Источник не вырезан из основного луча");
						completed = false;
						foreach (string log_str in Log_clone) log.Add(log_str);
						return;
					}
					signal = initial_signal_in_general_band_set;
					culmination_number = culmination_number_in_cutting_record;
					left_zero_number = left_zero_number_in_cutting_record;
					right_zero_number = right_zero_number_in_cutting_record;
				}
				else
				{
					if (!source_is_cutted_from_add_band_set)
					{
						log.Add("Источник не вырезан из дополнительного луча");
						completed = false;
						foreach (string log_str in Log_clone) log.Add(log_str);
						return;
					}
					signal = initial_signal_in_add_band_set;
					culmination_number = culmination_number_in_cutting_record_in_add_band_set;
					left_zero_number = left_zero_number_in_cutting_record_in_add_band_set;
					right_zero_number = right_zero_number_in_cutting_record_in_add_band_set;
				}
				double flux = 0;
				double zero_value = 0;
				Count_flux_ADC_and_sigma(general_or_add_band_set, out completed, out log);
				if (!completed)
				{
					log.Insert(0, "Индекс асимметрии не может быть вычислен, т.к. произошла ошибка в вычислении его потока в АЦП.");
				}
				else
				{
					if (general_or_add_band_set == General_or_add_band_set.general_band_set)
					{
						flux = (double)flux_ADC_in_general_band_set;
						zero_value = (double)zero_level_value_in_source_max_ADC_in_general_band_set;
					}
					else
					{
						flux = (double)flux_ADC_in_add_band_set;
						zero_value = (double)zero_level_value_in_source_max_ADC_in_add_band_set;
					}
					double triple_mind = 0, mind = 0;
					double point;
					int rectangle = (int)(60.0 / sec_in_one_point);
					int div_rem;
					Math.DivRem(rectangle, 2, out div_rem);
					if (div_rem == 0) rectangle++;
					int half_rectangle = (rectangle - 1) / 2;
					// The boundary failures set completed = false and keep the previous
					// coefficient, without touching any flag.
					if (culmination_number - half_rectangle < 0)
					{
						completed = false;
						log.Add("коэф. асимметрии (методика: нет поправки на диаграмму направленности )не вычислен, так как вычисления вышли за левую границу массива");
						log.Add("положение центра: " + culmination_number + ", интервал вычисления: " + half_rectangle);
					}
					else if (culmination_number + half_rectangle > signal.Length)
					{
						completed = false;
						log.Add("коэф. асимметрии (методика: нет поправки на диаграмму направленности )не вычислен, так как вычисления вышли за правую границу массива");
						log.Add("положение центра: " + culmination_number + ", интервал вычисления: " + half_rectangle);
					}
					else
					{
						// Covers 2*half_rectangle points, from culmination-half through
						// culmination+half-1; the divisor below uses the same count. Example: half
						// 300 gives 600 points.
						for (int i = culmination_number - half_rectangle; i < culmination_number + half_rectangle; i++)
						{
							point = signal[i] - zero_value;
							mind += Math.Pow(point - flux, 2);
							triple_mind += Math.Pow(point - flux, 3);
						}
						mind /= 2 * half_rectangle;
						triple_mind /= 2 * half_rectangle;
						double asymmetry_coefficient = triple_mind / (Math.Pow(mind, asymmetry_exponent));
						if (general_or_add_band_set == General_or_add_band_set.general_band_set) asymmetry_coefficient_in_general_band_set = asymmetry_coefficient;
						else asymmetry_coefficient_in_add_band_set = asymmetry_coefficient;
					}
				}
			}
			/// <summary>
			/// Checks the settings, copies a fixed-length fragment centred on the culmination, and
			/// takes a real FFT with alglib. It keeps the magnitudes of the first half, up to
			/// Hz_in_spectrum, then smooths them with a moving average followed by block averaging.
			/// From the result it derives the plateau mean and sigma, the noise level, the last bin
			/// above twice the noise, and log-log line fits to the plateau and the slope whose
			/// crossing gives the break frequency. The outcome is stored per band, so each band is
			/// computed at most once.
			/// </summary>
			internal void PowerSpectrum(General_or_add_band_set general_or_add_band_set, out bool input_is_correct, out string mistake_information)
			{
				input_is_correct = true;
				mistake_information = "";
				if ((general_or_add_band_set == General_or_add_band_set.general_band_set) && (power_spectrum_in_general_band_set_is_sucessfully_counted.HasValue))
				{
					input_is_correct = (bool)power_spectrum_in_general_band_set_is_sucessfully_counted;
					if (!input_is_correct) mistake_information = "Попытка вычисления уже предпринималась ранее и закончилась неудачей.";
					return;
				}
				if ((general_or_add_band_set == General_or_add_band_set.add_band_set) && (power_spectrum_in_add_band_set_is_sucessfully_counted.HasValue))
				{
					input_is_correct = (bool)power_spectrum_in_add_band_set_is_sucessfully_counted;
					if (!input_is_correct) mistake_information = "Попытка вычисления уже предпринималась ранее и закончилась неудачей.";
					return;
				}
				double[] signal = null;
				int culmination_number = 0;
				// The time constant is shared by both bands, so this and the next two settings
				// checks mark both bands as failed.
				if (date_type == BSA_parameters.Date_type.strange)
				{
					input_is_correct = false;
					mistake_information = "Постоянная времени составляет " + sec_in_one_point + " секунд. Это значение нетипично. Спектр мощности не может быть вычислен.";
					power_spectrum_in_add_band_set_is_sucessfully_counted = false;
					power_spectrum_in_general_band_set_is_sucessfully_counted = false;
					return;
				}
				// The ionosphere zone must cover at least one spectrum point, because the plateau
				// starts right after it.
				if (ionosphere_point_quantity_in_power_spectrum < 1)
				{
					input_is_correct = false;
					mistake_information = "При заданной длине спектра в " + Hz_in_spectrum.ToString("f2") + " Гц и заданном числе точек в нем " +
					point_quantity_in_power_spectrum + " на участок влияния ионосферы, равный " + Hz_for_ionosphere.ToString("f2") +
					" Гц, приходится меньше одной точки. Нужно уменьшить длину спектра или увеличить число точек в нем.";
					power_spectrum_in_add_band_set_is_sucessfully_counted = false;
					power_spectrum_in_general_band_set_is_sucessfully_counted = false;
					return;
				}
				// The plateau needs at least two points for its mean, its sigma and the
				// straight-line fit.
				if (point_quantity_for_average_signal_power_density < 2)
				{
					input_is_correct = false;
					mistake_information = "При заданной длине спектра в " + Hz_in_spectrum.ToString("f2") + " Гц и заданном числе точек в нем " +
					point_quantity_in_power_spectrum + " на плато, равное " + (0.2).ToString("f2") + " Гц, приходится всего " + point_quantity_for_average_signal_power_density +
					" точек, а нужно как минимум " + min_point_quantity_for_average_signal_power_density + ". Нужно уменьшить длину спектра или увеличить число точек в нем.";
					power_spectrum_in_add_band_set_is_sucessfully_counted = false;
					power_spectrum_in_general_band_set_is_sucessfully_counted = false;
					return;
				}
				if (general_or_add_band_set == General_or_add_band_set.general_band_set)
				{
					culmination_number = culmination_number_in_cutting_record;
					signal = initial_signal_in_general_band_set;
					if (!source_is_cutted_from_general_band_set)
					{
						input_is_correct = false;
						mistake_information = "Источник из основного луча не вырезан";
						power_spectrum_in_general_band_set_is_sucessfully_counted = false;
						return;
					}
				}
				else
				{
					if (!source_is_cutted_from_add_band_set)
					{
						mistake_information = "Источник не вырезан из дополнительного луча";
						input_is_correct = false;
						power_spectrum_in_add_band_set_is_sucessfully_counted = false;
						return;
					}
					culmination_number = culmination_number_in_cutting_record_in_add_band_set;
					signal = initial_signal_in_add_band_set;
				}
				if (signal == null)
				{
					input_is_correct = false;
					mistake_information = "в качестве сигнала передан неинициализированный массив. Вероятно, источник не вырезан";
					// Here log is the source's own log, not an out parameter, so the message stays
					// with the source.
					log.Add(mistake_information);
					if (general_or_add_band_set == General_or_add_band_set.general_band_set) power_spectrum_in_general_band_set_is_sucessfully_counted = false;
					else power_spectrum_in_add_band_set_is_sucessfully_counted = false;
					return;
				}
				double[] final_signal = new double[lenght_of_signal_fragment_for_power_spectrum_count_point];
				// The fragment is placed so the culmination sits at index len/2-1. Example: len
				// 1024 gives start = c-511, which needs c >= 511 and c-511+1024 <= signal.Length.
				if (culmination_number < final_signal.Length/2 - 1 || culmination_number - (final_signal.Length/2 - 1) + final_signal.Length > signal.Length)
				{
					input_is_correct = false;
					mistake_information = "В качестве сигнала источника передан массив длиной " + signal.Length + " точек, а в качестве точки кульминации - " +
					culmination_number + "-точка этого массива. Центр не может находиться так близко к краю записи. Вероятно, источник вырезан неправильно";
					log.Add(mistake_information);
					if (general_or_add_band_set == General_or_add_band_set.general_band_set) power_spectrum_in_general_band_set_is_sucessfully_counted = false;
					else power_spectrum_in_add_band_set_is_sucessfully_counted = false;
					return;
				}
				Array.Copy(signal, culmination_number - (lenght_of_signal_fragment_for_power_spectrum_count_point/2 - 1), final_signal, 0, lenght_of_signal_fragment_for_power_spectrum_count_point);
				alglib.complex[] spect;
				// fftr1d returns the full complex spectrum of the real fragment; only the first
				// half of its magnitudes is used below.
				alglib.fftr1d(final_signal, out spect);
				double[] ft = new double[spect.Length / 2];
				double[] ft_2 = new double[spect.Length];
				for (int i = 0; i < spect.Length; i++)
				{
					ft_2[i] = Math.Sqrt(spect[i].x * spect[i].x + spect[i].y * spect[i].y);
				}
				for (int i = 0; i < spect.Length / 2; i++) ft[i] = Math.Sqrt(spect[i].x * spect[i].x + spect[i].y * spect[i].y);
				// The zero-frequency term holds the mean level of the fragment, so it is replaced
				// by its neighbour to keep it from dominating the averaging and the fits.
				ft[0] = ft[1];
				// Frequency step per kept bin. Example: full_Hz_in_power_spectrum 5 over 512 bins
				// gives about 0.00977 Hz, so Hz_in_spectrum 3 keeps round(307.2) = 307 bins.
				double one_Hz = full_Hz_in_power_spectrum / ft.Length;
				int Hz_in_averages_spectrum_quantity = (int)Math.Round(Hz_in_spectrum / one_Hz);
				// An out-of-range bin count falls back to every available bin instead of failing.
				if (Hz_in_averages_spectrum_quantity > ft.Length || Hz_in_averages_spectrum_quantity < 0) Hz_in_averages_spectrum_quantity = ft.Length;
				double[] spect_2 = new double[Hz_in_averages_spectrum_quantity];
				Array.Copy(ft, 0, spect_2, 0, Hz_in_averages_spectrum_quantity);
				ft = null;
				double[] ft_3 = Data_processing.Moving_averaging(spect_2, moving_averaging_power_spectrum_point_quantity, out input_is_correct, out mistake_information);
				spect_2 = null;
				// Group averaging reduces the smoothed spectrum to the point grid used by the
				// index arithmetic that follows.
				double[] ft_4 = Data_processing.Averaging(ft_3, point_quantity_for_averaging_power_spectrum, out input_is_correct, out mistake_information);
				if (!input_is_correct)
				{
					mistake_information = "При попытке усреднения произошла ошибка: " + mistake_information;
					if (general_or_add_band_set == General_or_add_band_set.general_band_set) power_spectrum_in_general_band_set_is_sucessfully_counted = false;
					else power_spectrum_in_add_band_set_is_sucessfully_counted = false;
					return;
				}
				ft_3 = null;
				// The first point has no earlier value to borrow. Later tiny values are replaced
				// by the previous point, so the log10 calls below stay finite.
				if (ft_4[0] < 0.000001)
				{
					input_is_correct = false;
					mistake_information = "Уже первая точка спектра оказалась равна " + ft_4[0];
					if (general_or_add_band_set == General_or_add_band_set.general_band_set) power_spectrum_in_general_band_set_is_sucessfully_counted = false;
					else power_spectrum_in_add_band_set_is_sucessfully_counted = false;
					return;
				}
				for (int i = 1; i < ft_4.Length; i++) if (ft_4[i] < 0.000001) ft_4[i] = ft_4[i - 1];
				double averaging_signal_power_density = 0;
				// The plateau mean is taken over the points just after the ionosphere zone.
				for (int i = 0; i < point_quantity_for_average_signal_power_density; i++) averaging_signal_power_density += ft_4[ionosphere_point_quantity_in_power_spectrum + i];
				averaging_signal_power_density = (double)(averaging_signal_power_density / point_quantity_for_average_signal_power_density);
				double averaging_noise_power_density = 0;
				// The noise level is the mean of the last
				// point_quantity_for_average_noise_power_density points of the spectrum.
				for (int i = ft_4.Length - point_quantity_for_average_noise_power_density; i < ft_4.Length; i++) averaging_noise_power_density += ft_4[i];
				averaging_noise_power_density /= point_quantity_for_average_noise_power_density;
				int last_point_of_signal_in_power_spectra = 0;
				// Finds the end of the leading run above twice the noise level; if even the first
				// point is not above it, the result stays 0.
				for (int i = 0; i < ft_4.Length; i++)
				{
					if (ft_4[i] > 2 * averaging_noise_power_density) last_point_of_signal_in_power_spectra = i;
					else break;
				}
				// The signal region must hold the ionosphere zone, the plateau, the intermediate
				// zone and the minimum number of slope points; otherwise the slope fit has too
				// little data.
				if (last_point_of_signal_in_power_spectra < ionosphere_point_quantity_in_power_spectrum + point_quantity_for_average_signal_power_density + point_quantity_in_intermediate_zone + min_point_quantity_in_slope_fragment)
				{
					input_is_correct = false;
					mistake_information = "Уже " + (last_point_of_signal_in_power_spectra + 1) + "-я (считая с нуля)точка спектра оказалась ниже среднего уровня шумов. Вероятно, используется некачественная запись";
					log.Add(mistake_information);
					if (general_or_add_band_set == General_or_add_band_set.general_band_set) power_spectrum_in_general_band_set_is_sucessfully_counted = false;
					else power_spectrum_in_add_band_set_is_sucessfully_counted = false;
					return;
				}
				// Population standard deviation of the plateau points around their mean.
				double diviation = 0;
				for (int i = 0; i < point_quantity_for_average_signal_power_density; i++)
				{
					diviation += (ft_4[ionosphere_point_quantity_in_power_spectrum + i] - averaging_signal_power_density) * (ft_4[ionosphere_point_quantity_in_power_spectrum + i] - averaging_signal_power_density);
				}
				diviation = (diviation / point_quantity_for_average_signal_power_density);
				diviation = Math.Sqrt(diviation);
				// Point i maps to frequency (i+1)*Hz_in_spectrum/point_quantity_in_power_spectrum,
				// which keeps log10 away from zero. Example: 3 Hz over 300 points gives 0.01 Hz
				// for point 0 and 0.02 Hz for point 1.
				one_Hz = Hz_in_spectrum / point_quantity_in_power_spectrum;
				double[] three_Hz = new double[point_quantity_in_power_spectrum];
				for (int i = 0; i < three_Hz.Length; i++) three_Hz[i] = (i + 1) * one_Hz;
				List<double> things_for_approx_x = new List<double>();
				List<double> things_for_approx_y = new List<double>();
				for (int i = 0; i < point_quantity_for_average_signal_power_density; i++)
				{
					things_for_approx_x.Add(Math.Log10(three_Hz[ionosphere_point_quantity_in_power_spectrum + i]));
					things_for_approx_y.Add(Math.Log10(ft_4[ionosphere_point_quantity_in_power_spectrum + i]));
				}
				double k_of_plato, b_of_plato;
				// Fits log10(power) = k*log10(f) + b over the plateau points.
				Data_processing.Least_squares_method(things_for_approx_x, things_for_approx_y, out k_of_plato, out b_of_plato, out input_is_correct, out mistake_information);
				things_for_approx_x.Clear();
				things_for_approx_y.Clear();
				// The slope fit skips the intermediate zone after the plateau and stops just
				// before the last point above the noise.
				for (int i = ionosphere_point_quantity_in_power_spectrum + point_quantity_for_average_signal_power_density + point_quantity_in_intermediate_zone; i < last_point_of_signal_in_power_spectra; i++)
				{
					things_for_approx_x.Add(Math.Log10(three_Hz[i]));
					things_for_approx_y.Add(Math.Log10(ft_4[i]));
				}
				double k_of_slope, b_of_slope;
				Data_processing.Least_squares_method(things_for_approx_x, things_for_approx_y, out k_of_slope, out b_of_slope, out input_is_correct, out mistake_information);
				// Solves k_plato*x + b_plato = k_slope*x + b_slope. Example: plateau k 0, b 2 and
				// slope k -3, b 1 give x = -1/3 and a break near 0.464 Hz; equal slopes give an
				// infinite or NaN x.
				double junction_frequency_axis_x = (b_of_slope - b_of_plato) / (k_of_plato - k_of_slope);
				double junction_frequency = Math.Pow(10, junction_frequency_axis_x);
				if (general_or_add_band_set == General_or_add_band_set.general_band_set)
				{
					// All per-band results, the success flag included, are written only after
					// every step above has passed.
					power_spectrum_in_general_band_set = ft_4;
					averaging_signal_power_density_in_general_band_set = averaging_signal_power_density;
					averaging_noise_power_density_in_general_band_set = averaging_noise_power_density;
					last_point_of_signal_in_power_spectra_in_general_band_set = last_point_of_signal_in_power_spectra;
					sigma_of_power_spectrum_plato_in_general_band_set = diviation;
					k_plato_general_band_set = k_of_plato;
					k_slope_general_band_set = k_of_slope;
					b_plato_general_band_set = b_of_plato;
					b_slope_general_band_set = b_of_slope;
					break_frequency_general_band_set = junction_frequency;
					power_spectrum_in_general_band_set_is_sucessfully_counted = true;
				}
				else
				{
					power_spectrum_in_add_band_set = ft_4;
					averaging_signal_power_density_in_add_band_set = averaging_signal_power_density;
					averaging_noise_power_density_in_add_band_set = averaging_noise_power_density;
					last_point_of_signal_in_power_spectra_in_add_band_set = last_point_of_signal_in_power_spectra;
					sigma_of_power_spectrum_plato_in_add_band_set = diviation;
					k_plato_add_band_set = k_of_plato;
					k_slope_add_band_set = k_of_slope;
					b_plato_add_band_set = b_of_plato;
					b_slope_add_band_set = b_of_slope;
					break_frequency_add_band_set = junction_frequency;
					power_spectrum_in_add_band_set_is_sucessfully_counted = true;
				}
			}
		}
	}
}
