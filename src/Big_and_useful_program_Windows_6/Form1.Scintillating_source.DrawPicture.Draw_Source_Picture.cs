/*
 * Draws one bitmap for a scintillating source: a title line, the recorded signal in the left half
 * and, if asked, its power spectrum on logarithmic axes in the right half. Results already stored
 * on the source for the chosen band set are used when present; the scintillation index, the power
 * spectrum and the source height are calculated on the source only when they are missing. When one
 * of these steps fails, its drawing option is switched off and drawing goes on. Every problem goes
 * into log and there_are_problems, and the picture drawn so far is still returned.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;
using System.Linq;

namespace Big_and_useful_program_Windows_6
{

	public partial class Form1
	{

		public partial class Scintillating_source : Source
		{
			internal partial class DrawPicture
			{
				internal Bitmap Draw_Source_Picture(Picture_height_regime picture_height_regime, Source.General_or_add_band_set general_or_add_beam, string source_name, bool zero_and_center_marking, bool real_spectr_curving, bool break_frequency_marking, bool spectr_fragment_marking, string way_to_theoretical_spectr_file, double? multiplier_for_theoretical_spectrum, DateTime observation_date, Scintillating_source current_source, double? averaging_interval_sec, Scint_index_in_picture scint_index_in_picture, out bool there_are_problems, out List<string> log)
				{
					// The canvas is 100 pixels wider and 50 pixels taller than the X_Screen by
					// Y_Screen plot area, leaving margins for the 25 and 75 pixel offsets used by
					// the coordinate formulas below.
					var picture = new Bitmap(X_Screen + 100, Y_Screen + 50, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
					bool bool_res = true;
					string string_res = "";
					there_are_problems = false;

					log = new List<string>();


					// The source must already be cut from the general band set, because the
					// signal, culmination and zero positions read below come from that cut.
					// Otherwise a blank picture is returned with one log line.
					if (!current_source.Source_is_cutted_from_general_band_set)
					{
						there_are_problems = true;
						log.Add("методу передан несформированный источник");
						return picture;
					}


					// An empty or null name falls back to the source's B1950 name, so the title
					// normally shows a name.
					if (source_name == null || source_name == "")
						source_name = current_source.Name_B1950;

					var g = Graphics.FromImage(picture);
					var myPen = new Pen(Color.Black);
					myPen.Width = 1;
					g.FillRectangle(Brushes.White, 0, 0, X_Screen + 100, Y_Screen + 50);

					//Вывод названия источника и даты наблюдения
					string writing = "";
					if (source_name != "" && source_name != null)
						writing = source_name + " ";
					// A DateTime left at its default has year 1, so that value stands for "no
					// date" and leaves the date out of the title.
					if (observation_date.Year != 1)
						writing = writing + Servis.Date_for_print(observation_date);

					if (averaging_interval_sec != null)
						writing = writing + " averaging " + averaging_interval_sec + " s";

					if (writing != "")
						g.DrawString(writing, boldTimesFont15, Brushes.Black, 150, 3);

					//Вычисление сигнала в каждой точке
					double[] signal;
					double k_plato = 0, b_plato = 0, k_slope = 0, b_slope = 0, break_frequency = 0;
					int last_point_of_signal = 0;
					bool? power_sucsessfully_counted;
					bool? scint_index_counted = null;

					// The signal and the stored success flags are taken from the general or the
					// additional band set. A null flag means that quantity has not been calculated
					// yet; false means an earlier calculation failed.
					if (general_or_add_beam == Source.General_or_add_band_set.general_band_set)
					{
						signal = current_source.Initial_signal_in_general_band_set_clone;
						power_sucsessfully_counted = current_source.power_spectrum_in_general_band_set_is_sucessfully_counted;

						if (scint_index_in_picture == Scint_index_in_picture.classic)
							scint_index_counted = current_source.classic_scint_index_in_general_band_set_is_sucessfully_counted;
						else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
							scint_index_counted = current_source.partial_scint_index_in_general_band_set_is_sucessfully_counted;
						else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
							scint_index_counted = current_source.scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted;
					}
					else
					{
						signal = current_source.Initial_signal_in_add_band_set_clone();
						power_sucsessfully_counted = current_source.power_spectrum_in_add_band_set_is_sucessfully_counted;

						if (scint_index_in_picture == Scint_index_in_picture.classic)
							scint_index_counted = current_source.classic_scint_index_in_add_band_set_is_sucessfully_counted;
						else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
							scint_index_counted = current_source.partial_scint_index_in_add_band_set_is_sucessfully_counted;
						else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
							scint_index_counted = current_source.scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted;
					}

					// A stored failure is reported with a copy of the source's own log and the
					// index is dropped. A missing result (null) is calculated now, below.
					if (scint_index_in_picture != Scint_index_in_picture.none)
					{
						if (scint_index_counted != null && !(bool)scint_index_counted)
						{
							log.Add("При попытке вычислить индекс мерцаний произошла ошибка:");

							var source_log = current_source.Log_clone;
							foreach (var log_line in source_log)
								log.Add(log_line);
							log.Add("Индекс мерцаний не будет выведен на рисунок");
							log.Add("");

							scint_index_in_picture = Scint_index_in_picture.none;
						}

						// Each calculation reports through its own out log. When it fails, the
						// index is switched off so no value is printed on the picture.
						if (scint_index_counted == null)
						{
							if (scint_index_in_picture == Scint_index_in_picture.classic)
							{
								current_source.Count_classic_scint_index(general_or_add_beam, out bool_res, out log);
								if (bool_res == false)
								{
									log.Add("Поэтому классический индекс мерцаний не будет выведен на рисунок");
									log.Add("");
									scint_index_in_picture = Scint_index_in_picture.none;
								}
							}
							else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
							{
								current_source.Count_scint_index_from_partial_fragment(general_or_add_beam, out bool_res, out log);
								if (bool_res == false)
								{
									log.Add("Поэтому индекс мерцаний по фрагментам не будет выведен на рисунок");
									log.Add("");
									scint_index_in_picture = Scint_index_in_picture.none;
								}
							}
							else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
							{
								current_source.Count_scint_index_from_spectrum(general_or_add_beam, out bool_res, out log);
								if (bool_res == false)
								{
									log.Add("Поэтому индекс мерцаний по фрагментам не будет выведен на рисунок");
									log.Add("");
									scint_index_in_picture = Scint_index_in_picture.none;
								}
							}
						}
					}

					//Вычисление спектра мощности
					if (real_spectr_curving)
					{
						if (power_sucsessfully_counted.HasValue)
							bool_res = power_sucsessfully_counted.Value;
						else
							current_source.PowerSpectrum(general_or_add_beam, out bool_res, out string_res);
						if (bool_res == false)
						{
							there_are_problems = true;
							log.Add("При попытке вычислить спектр мощности источника в" + (general_or_add_beam == Source.General_or_add_band_set.general_band_set ? " основном " : " дополнительном ") + "луче возникли проблемы:");
							if (string_res != "")
								log.Add(string_res);
							else
							{

								var source_log = current_source.Log_clone;
								foreach (var log_line in source_log)
									log.Add(log_line);
							}
							log.Add("Спектр мощности не будет выведен на рисунок");
							log.Add("");
							real_spectr_curving = false;
						}
						else if (general_or_add_beam == Source.General_or_add_band_set.general_band_set)
						{
							last_point_of_signal = current_source.last_point_of_signal_in_power_spectra_in_general_band_set;
							k_plato = current_source.k_plato_general_band_set;
							b_plato = current_source.b_plato_general_band_set;
							k_slope = current_source.k_slope_general_band_set;
							b_slope = current_source.b_slope_general_band_set;
							break_frequency = current_source.break_frequency_general_band_set;
						}
						else
						{
							last_point_of_signal = current_source.Last_point_of_signal_in_power_spectra_in_add_band_set;
							k_plato = current_source.k_plato_add_band_set;
							b_plato = current_source.b_plato_add_band_set;
							k_slope = current_source.k_slope_add_band_set;
							b_slope = current_source.b_slope_add_band_set;
							break_frequency = current_source.break_frequency_add_band_set;
						}
					}

					//Запись и рисование осей
					AxisSource(picture, g, myPen, boldTimesFont10, X_Screen, Y_Screen, signal, current_source.sec_in_one_point);

					//Вычисление максимального и минимального значения сигнала, попадающего в интервал отрисовки источника, вывод важной информации
					double[] forcount;
					// The requested averaging interval is checked in order: longer than the
					// record, not positive, shorter than one sample. Only when it passes all three
					// is the signal replaced; otherwise the unaveraged signal is drawn and a
					// problem is logged.
					if (averaging_interval_sec != null)
					{
						double signal_length = signal.Length * current_source.sec_in_one_point;
						if (averaging_interval_sec > signal_length)
						{
							there_are_problems = true;
							log.Add("Сигнал длиной " + signal_length + " с. не может быть усреднен по " + averaging_interval_sec + " c. Интервал усреднения должен быть меньше длины сигнала. На рисунок выведен неусредненный сигнал");
							log.Add("");
						}
						else if (averaging_interval_sec <= 0)
						{
							there_are_problems = true;
							log.Add("Сигнал не может быть усреднен по " + averaging_interval_sec + " c. Интервал усреднения должен быть положительным. На рисунок выведен неусредненный сигнал");
						}
						else if (averaging_interval_sec < current_source.sec_in_one_point)  //очень маловероятно, что GUI пропустит такой аргумент Averaging_interval_sec, но проверить все равно надо
						{
							there_are_problems = true;
							log.Add("Сигнал, записанный с временным разрешением " + current_source.sec_in_one_point + " с в точке, не может быть усреднен по " + averaging_interval_sec + " c. Интервал усреднения должен быть больше временного разрешения. На рисунок выведен неусредненный сигнал");
							log.Add("");
						}
						else
						{
							// The interval becomes a whole number of samples by truncation. For
							// example, 1 s with 0.1 s per point gives 10 points, and 0.25 s gives
							// 2.
							int points_for_averaging = (int)(averaging_interval_sec / current_source.sec_in_one_point);
							forcount = Data_processing.Averaging(signal, points_for_averaging, out bool_res, out string_res);
							if (bool_res == false)
							{
								there_are_problems = true;
								log.Add("При попытке усреднить сигнал перед выводом на экран возникла проблема:");
								log.Add(string_res);
							}
							// If Averaging returns null, the original signal is kept, even when it
							// reported an error.
							if (forcount != null)
								signal = forcount;
						}
					}

					// Вычисление минимального и максимального значения сигнала для придания рисунку пропорций
					double flux_source = (double)signal.Max();
					double flux_min = (double)signal.Min();
					bool source_can_be_counted = true;

					// The source height and zero level are needed both for the zero and centre
					// markup and for scaling the picture to the source. If they cannot be found,
					// both options are downgraded rather than stopping.
					if (zero_and_center_marking || picture_height_regime == Picture_height_regime.from_source)
					{
						current_source.Count_flux_ADC_and_sigma(general_or_add_beam, out source_can_be_counted, out List<string> log_count_flux_ADC_and_sigma);
						if (source_can_be_counted == false)
						{
							there_are_problems = true;
							log.Add("Высоту источника не удалось определить по следующей причине:");
							log.AddRange(log_count_flux_ADC_and_sigma);

							if (picture_height_regime == Picture_height_regime.from_source)
							{
								log.Add("Картинка будет нормирована не на высоту, а на максимальное значение сигнала");
								picture_height_regime = Picture_height_regime.from_signal;
							}

							if (zero_and_center_marking)
							{
								log.Add("Нулевой уровень и высота источника на рисунке показаны не будут");
								zero_and_center_marking = false;
							}
							log.Add("");
						}
					}

					// These nullable values are cast to double below. They are read from the band
					// set that was chosen, general or additional.
					double? flux_ADC = current_source.Flux_ADC_in_general_band_set, zero_level = current_source.Zero_level_value_in_source_max_ADC_in_general_band_set;
					if (general_or_add_beam == Source.General_or_add_band_set.add_band_set)
					{
						flux_ADC = current_source.Flux_ADC_in_add_band_set;
						zero_level = current_source.Zero_level_value_in_source_max_ADC_in_add_band_set;
					}
					// flux_source is chosen so that the peak (flux_ADC + zero_level) sits at the
					// fraction source_part_in_total_picture_height of the plot height above
					// flux_min. For example, with peak 1000, flux_min 200 and fraction 0.8,
					// flux_source = (1000 − 0.2·200)/0.8 = 1200, and (1000−200)/(1200−200) = 0.8.
					if (picture_height_regime == Picture_height_regime.from_source)
					{
						flux_source = ((double)(flux_ADC + zero_level) + ((double)source_part_in_total_picture_height - 1) * flux_min) / (double)source_part_in_total_picture_height;
						// A result at or below flux_min would give a zero or negative scale range,
						// so scaling falls back to the signal maximum and the numbers are logged.
						if (flux_source <= flux_min)
						{
							there_are_problems = true;
							log.Add("Согласно расчетам, источник в точке кульминации возвышается над нулевым уровнем на " + ((double)flux_ADC).ToString("f1") + " ед. АЦП");
							log.Add("В сумме с нулевым уровнем это составляет " + ((double)flux_ADC + (double)zero_level).ToString("f1") + "  ед. АЦП,");
							log.Add("что меньше минимального значения переданного для рисования сигнала на " + ((double)flux_ADC + (double)zero_level - (double)flux_min).ToString("f1") + "  ед. АЦП,");
							log.Add("Построить картинку так, чтобы источник занимал " + source_part_in_total_picture_height.ToString("f2") + " ее высоты, не представляется ни возможным, ни осмысленным");
							log.Add("Картинка будет нормирована не на высоту, а на максимальное значение сигнала");
							log.Add("");
							flux_source = (double)signal.Max();
						}
					}

					// The index text is printed with three decimals and stays empty when no index
					// is to be shown or its calculation failed.
					string scint_index_to_picture = "";
					if (scint_index_in_picture != Scint_index_in_picture.none)
					{
						if (general_or_add_beam == Source.General_or_add_band_set.general_band_set)
						{
							if (scint_index_in_picture == Scint_index_in_picture.classic)
								scint_index_to_picture = "m_classic = " + current_source.Classic_scint_index_in_general_band_set.ToString("f3");
							else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
								scint_index_to_picture = "m_from_fragments = " + current_source.Scint_index_from_partial_fragment_in_general_band_set.ToString("f3");
							else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
								scint_index_to_picture = "m_from_power_spectrum = " + current_source.Scint_index_from_power_spectrum_in_general_band_set.ToString("f3");
						}
						else
						{
							if (scint_index_in_picture == Scint_index_in_picture.classic)
								scint_index_to_picture = "m_classic = " + current_source.Classic_scint_index_in_add_band_set.ToString("f3");
							else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
								scint_index_to_picture = "m_from_fragments = " + current_source.Scint_index_from_partial_fragment_in_add_band_set.ToString("f3");
							else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
								scint_index_to_picture = "m_from_power_spectrum = " + current_source.Scint_index_from_power_spectrum_in_add_band_set.ToString("f3");
						}
					}


					// The signal is drawn scaled between flux_min and flux_source, with the
					// scintillation index text, if any.
					Draw_Sourse(picture, g, myPen, boldTimesFont15, X_Screen, Y_Screen, flux_source, flux_min, signal, scint_index_to_picture, "");

					// The markup draws the source centre with a vertical line down to the common
					// zero level, the left and right zeros joined by a line, and short vertical
					// ticks either side of each. Any exception here, such as a tick index outside
					// the signal array or a null flux value, only logs a problem.
					if (zero_and_center_marking)
					{
						try
						{
							// Sample indexes of the original record are scaled to the averaged
							// signal by sec_in_one_point / averaging interval. For example, with
							// 0.1 s points and 1 s averaging, culmination index 500 becomes 50.
							double _time_coeff = 1;
							if (averaging_interval_sec != null)
								_time_coeff = current_source.sec_in_one_point / (double)averaging_interval_sec;


							int dashLengthForNoise = 30;

							var culmin = (int)Math.Round(current_source.Culmination_number_in_cutting_record * _time_coeff);

							//вычисление x координаты на центр источника
							var x_center = culmin * (X_Screen / 2) / signal.Length + 25;
							var penCenter = new Pen(Brushes.Blue, 2);
							// The centre is drawn at the height of the peak plus the zero level,
							// in the same vertical mapping as the drawn signal.
							var flux_center = (double)flux_ADC + (double)zero_level;
							var y_center = Y_Screen + 25 - (int)Math.Round((flux_center - flux_min) * Y_Screen / (flux_source - flux_min));
							g.FillEllipse(Brushes.Blue, x_center - 5, y_center - 5, min_point_quantity_for_average_signal_power_density, min_point_quantity_for_average_signal_power_density);

							// Half of interval_for_scint_index_count_sec, expressed in points, is
							// the distance of each tick from the culmination. For example, 60 s
							// with 0.1 s points gives 300 points on each side before time scaling.
							var number_of_points_for_noise_counting = interval_for_scint_index_count_sec / (2 * current_source.sec_in_one_point);

							int number_eq_minus_width = culmin - (int)Math.Round(number_of_points_for_noise_counting * _time_coeff);
							int x_minus_width = number_eq_minus_width * (X_Screen / 2) / signal.Length + 25;
							// The tick is centred on the signal value at that index and reaches
							// dashLengthForNoise pixels above and below it.
							int y_minus_width = Y_Screen + 25 - (int)Math.Round((signal[number_eq_minus_width] - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawLine(penCenter, x_minus_width, y_minus_width - dashLengthForNoise, x_minus_width, y_minus_width + dashLengthForNoise);

							int number_eq_plus_width = culmin + (int)Math.Round(number_of_points_for_noise_counting * _time_coeff);
							int x_plus_width = number_eq_plus_width * (X_Screen / 2) / signal.Length + 25;
							int y_plus_width = Y_Screen + 25 - (int)Math.Round((signal[number_eq_plus_width] - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawLine(penCenter, x_plus_width, y_plus_width - dashLengthForNoise, x_plus_width, y_plus_width + dashLengthForNoise);

							int zero_quantity = (int)Math.Round(current_source.Left_zero_number_in_cutting_record * _time_coeff);

							//вычисление x координаты на левый ноль
							var x_zerol = zero_quantity * (X_Screen / 2) / signal.Length + 25;
							var flux_zerol = (double)current_source.Average_signal_in_left_zero;
							var y_zerol = Y_Screen + 25 - (int)Math.Round((flux_zerol - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawEllipse(penCenter, x_zerol - 5, y_zerol - 5, min_point_quantity_for_average_signal_power_density, min_point_quantity_for_average_signal_power_density);

							// The ticks around both zeros use this narrower half-width instead of
							// the scintillation interval.
							number_of_points_for_noise_counting = 30 / (2 * current_source.sec_in_one_point);

							number_eq_minus_width = zero_quantity - (int)Math.Round(number_of_points_for_noise_counting * _time_coeff);
							x_minus_width = number_eq_minus_width * (X_Screen / 2) / signal.Length + 25;
							y_minus_width = Y_Screen + 25 - (int)Math.Round((signal[number_eq_minus_width] - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawLine(penCenter, x_minus_width, y_minus_width - dashLengthForNoise, x_minus_width, y_minus_width + dashLengthForNoise);

							number_eq_plus_width = zero_quantity + (int)Math.Round(number_of_points_for_noise_counting * _time_coeff);
							x_plus_width = number_eq_plus_width * (X_Screen / 2) / signal.Length + 25;
							y_plus_width = Y_Screen + 25 - (int)Math.Round((signal[number_eq_plus_width] - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawLine(penCenter, x_plus_width, y_plus_width - dashLengthForNoise, x_plus_width, y_plus_width + dashLengthForNoise);

							int right_zero_quantity = (int)Math.Round(current_source.Right_zero_number_in_cutting_record * _time_coeff);

							//вычисление на правый ноль
							var x_zeror = right_zero_quantity * (X_Screen / 2) / signal.Length + 25;
							var flux_zeror = (double)current_source.Average_signal_in_right_zero;
							var y_zeror = Y_Screen + 25 - (int)Math.Round((flux_zeror - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawEllipse(penCenter, x_zeror - 5, y_zeror - 5, min_point_quantity_for_average_signal_power_density, min_point_quantity_for_average_signal_power_density);

							number_eq_minus_width = right_zero_quantity - (int)Math.Round(number_of_points_for_noise_counting * _time_coeff);
							x_minus_width = number_eq_minus_width * (X_Screen / 2) / signal.Length + 25;
							y_minus_width = Y_Screen + 25 - (int)Math.Round((signal[number_eq_minus_width] - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawLine(penCenter, x_minus_width, y_minus_width - dashLengthForNoise, x_minus_width, y_minus_width + dashLengthForNoise);

							number_eq_plus_width = right_zero_quantity + (int)Math.Round(number_of_points_for_noise_counting * _time_coeff);
							x_plus_width = number_eq_plus_width * (X_Screen / 2) / signal.Length + 25;
							y_plus_width = Y_Screen + 25 - (int)Math.Round((signal[number_eq_plus_width] - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawLine(penCenter, x_plus_width, y_plus_width - dashLengthForNoise, x_plus_width, y_plus_width + dashLengthForNoise);

							//необходимо соединить левый и правый ноль линией
							g.DrawLine(penCenter, x_zerol, y_zerol, x_zeror, y_zeror);

							//установка центральной линии
							var flux_zero_common = (double)zero_level;
							var y_zero_common = Y_Screen + 25 - (int)Math.Round((flux_zero_common - flux_min) * Y_Screen / (flux_source - flux_min));
							g.DrawLine(penCenter, x_center, y_zero_common, x_center, y_center);
						}
						catch
						{
							there_are_problems = true;
							log.Add("При попытке разметить нули и центр источника произошла неизвестная ошибка. Разметка не выполнена");
						}
					}

					//Вывод спектра
					if (real_spectr_curving)
					{
						var forSpec = current_source.Power_spectrum_in_general_band_set_clone;
						if (general_or_add_beam == Source.General_or_add_band_set.add_band_set)
							forSpec = current_source.Power_spectrum_in_add_band_set_clone;
						double spec_max = forSpec.Max();
						double spec_min = forSpec.Min();
						double power_max = 0;
						double power_min = 0;

						DegreeMaxAndMin(spec_max, spec_min, ref power_max, ref power_min);
						// A new Graphics and pen are created on the same bitmap for the spectrum
						// half.
						g = Graphics.FromImage(picture);
						myPen = new Pen(Color.Black);
						myPen.Width = 1;
						int number_of_points = current_source.point_quantity_in_power_spectrum;
						double Hz = current_source.Hz_in_spectrum;
						AxisSpectr(picture, g, myPen, boldTimesFont10, X_Screen, Y_Screen, Hz, number_of_points, power_max, power_min);

						double[] forTheoreticalSpectrFile = null;

						string TheorSpecrName = "";

						// The spectrum x axis is logarithmic: point n maps to x =
						// log10(n)·(X_Screen/2)/log10(number_of_points) + X_Screen/2 + 75, so
						// point 1 sits at the left edge of the right half and the last point at
						// its right edge.
						if (break_frequency_marking || spectr_fragment_marking)
						{
							//получение координат художественных центров прямых
							int number_plato_begin = current_source.ionosphere_point_quantity_in_power_spectrum + 1;
							int x_plato_begin = (int)(Math.Log10(number_plato_begin) * (X_Screen / 2) / Math.Log10(number_of_points) + X_Screen / 2) + 75;
							double Hz_for_1_point = Hz / (double)number_of_points;
							double Hz_plato_begin = number_plato_begin * Hz_for_1_point;
							double power_plato_begin = k_plato * Math.Log10(Hz_plato_begin) + b_plato;
							int y_plato_begin = Y_Screen + 25 - (int)((power_plato_begin - power_min) * Y_Screen / (power_max - power_min));

							int number_end_plato = forSpec.Length / 2;
							int x_end_plato = (int)(Math.Log10(number_end_plato) * (X_Screen / 2) / Math.Log10(number_of_points) + X_Screen / 2) + 75;
							double Hz_end_plato = number_end_plato * Hz_for_1_point;
							power_plato_begin = k_plato * Math.Log10(Hz_end_plato) + b_plato;
							int y_end_plato = Y_Screen + 25 - (int)((power_plato_begin - power_min) * Y_Screen / (power_max - power_min));


							//Прорисовка прямых

							Pen penFromTheoreticalSpectrFile = new Pen(Color.Red, 2);

							int x_intermediate_begin = 0, y_intermediate_middle = 0;

							if (break_frequency_marking)
								g.DrawLine(penFromTheoreticalSpectrFile, x_plato_begin, y_plato_begin, x_end_plato, y_end_plato);

							int y_for_texts = 0;  //Этот блок только ради этой строки. связана она с написанием надписей возле весовых рамочек

							// The plateau frame runs from the plateau start to the start of the
							// intermediate zone, that is the ionosphere points plus the plateau
							// averaging points plus one. The height at the right edge is taken
							// from the real spectrum value at that point, not from the fit.
							if (spectr_fragment_marking) //выделение весовых рамочек
							{
								g.DrawLine(myPen, x_plato_begin, y_plato_begin, x_plato_begin, Y_Screen);

								number_end_plato = current_source.ionosphere_point_quantity_in_power_spectrum + current_source.point_quantity_for_average_signal_power_density + 1;

								x_intermediate_begin = (int)(Math.Log10(number_end_plato) * (X_Screen / 2) / Math.Log10(number_of_points) + X_Screen / 2) + 75;

								y_intermediate_middle = Y_Screen + 25 - (int)((Math.Log10(forSpec[number_end_plato]) - power_min) * Y_Screen / (power_max - power_min));

								g.DrawLine(myPen, x_intermediate_begin, y_intermediate_middle, x_intermediate_begin, Y_Screen);

								y_for_texts = y_plato_begin + (Y_Screen - y_plato_begin) / 2;
								g.DrawString("The plato", boldTimesFont10, Brushes.Black, x_plato_begin + 20, y_for_texts);
								g.DrawString("(" + current_source.point_quantity_for_average_signal_power_density + " points)", boldTimesFont10, Brushes.Black, x_plato_begin + 20, y_for_texts + min_point_quantity_for_average_signal_power_density);
							}

							// The slope line starts at the intermediate zone start and ends one
							// past last_point_of_signal, with heights from k_slope·log10(f) +
							// b_slope.
							number_plato_begin = current_source.ionosphere_point_quantity_in_power_spectrum + current_source.point_quantity_for_average_signal_power_density + 1;
							int x_slope_begin = (int)(Math.Log10(number_plato_begin) * (X_Screen / 2) / Math.Log10(number_of_points) + X_Screen / 2) + 75;
							Hz_plato_begin = number_plato_begin * Hz_for_1_point;
							power_plato_begin = k_slope * Math.Log10(Hz_plato_begin) + b_slope;
							int y_slope_begin = Y_Screen + 25 - (int)((power_plato_begin - power_min) * Y_Screen / (power_max - power_min));

							number_end_plato = last_point_of_signal + 1;
							int x_slope_end = (int)(Math.Log10(number_end_plato) * (X_Screen / 2) / Math.Log10(number_of_points) + X_Screen / 2) + 75;
							Hz_end_plato = number_end_plato * Hz_for_1_point;
							power_plato_begin = k_slope * Math.Log10(Hz_end_plato) + b_slope;
							int y_slope_end = Y_Screen + 25 - (int)((power_plato_begin - power_min) * Y_Screen / (power_max - power_min));

							if (break_frequency_marking)
								g.DrawLine(penFromTheoreticalSpectrFile, x_slope_begin, y_slope_begin, x_slope_end, y_slope_end);

							// The slope fragment frame starts after the ionosphere, plateau and
							// intermediate points. Its printed size is the rest of the points up
							// to last_point_of_signal inclusive.
							if (spectr_fragment_marking)
							{
								number_plato_begin = current_source.ionosphere_point_quantity_in_power_spectrum + current_source.point_quantity_for_average_signal_power_density + current_source.point_quantity_in_intermediate_zone + 1;
								x_slope_begin = (int)(Math.Log10(number_plato_begin) * (X_Screen / 2) / Math.Log10(number_of_points) + X_Screen / 2) + 75;
								y_for_texts = Y_Screen + 25 - (int)((Math.Log10(forSpec[number_plato_begin]) - power_min) * Y_Screen / (power_max - power_min));
								g.DrawLine(myPen, x_slope_begin, y_for_texts, x_slope_begin, Y_Screen);

								g.DrawLine(myPen, x_slope_end, y_slope_end, x_slope_end, Y_Screen);


								y_for_texts = y_for_texts + (Y_Screen - y_for_texts) / 2;
								g.DrawString("The slope", boldTimesFont10, Brushes.Black, x_slope_begin + 3, y_for_texts);
								g.DrawString("fragment", boldTimesFont10, Brushes.Black, x_slope_begin + 3, y_for_texts + min_point_quantity_for_average_signal_power_density);

								var how_many_slope_fragment_points = last_point_of_signal + 1 - current_source.ionosphere_point_quantity_in_power_spectrum - current_source.point_quantity_for_average_signal_power_density - current_source.point_quantity_in_intermediate_zone;
								g.DrawString("(" + how_many_slope_fragment_points + " points)", boldTimesFont10, Brushes.Black, x_slope_begin + 3, y_for_texts + 20);
							}

							// The break frequency is converted to a point number (break_frequency
							// / Hz_for_1_point) on the same log axis. Its height is read from the
							// straight line through the two plateau line ends, extended to x_break
							// in pixel space.
							if (break_frequency_marking)
							{
								//Установка прямой линии на область стыка частот
								double pixel_in_axe = (X_Screen / (2 * Math.Log10(Hz / Hz_for_1_point)));
								int x_delta = (int)Math.Round(Math.Log10(break_frequency / Hz_for_1_point) * pixel_in_axe);
								int x_break = X_Screen / 2 + 75 + x_delta;

								//вычисление y координаты
								double low_high_delta_y = y_end_plato - y_plato_begin;
								double low_high_delta_x = x_end_plato - x_plato_begin;
								double low_high_k = (double)low_high_delta_y / (double)low_high_delta_x;
								double low_high_b = y_plato_begin - low_high_k * x_plato_begin;
								int y_break = (int)Math.Round(low_high_k * x_break + low_high_b);

								Pen blue = new Pen(Color.Blue, 2);

								// The dashed marker is built from short segments starting every 20
								// pixels, from the break height down to just below the axis.
								for (int y_break_pointer = y_break; y_break_pointer < Y_Screen + 30; y_break_pointer += 20)
									g.DrawLine(blue, x_break, y_break_pointer, x_break, y_break_pointer + min_point_quantity_for_average_signal_power_density);

								g.DrawString(break_frequency.ToString("f2") + " Hz", boldTimesFont15, Brushes.Black, x_break + 3, Y_Screen);
							}

							if (spectr_fragment_marking)
							{
								y_for_texts = y_intermediate_middle + (Y_Screen - y_intermediate_middle) / 2;
								g.DrawString("The intermediate", boldTimesFont10, Brushes.Black, x_intermediate_begin + 3, y_for_texts);
								g.DrawString("zone", boldTimesFont10, Brushes.Black, x_intermediate_begin + 3, y_for_texts + min_point_quantity_for_average_signal_power_density);
								g.DrawString("(" + current_source.point_quantity_in_intermediate_zone + " points)", boldTimesFont10, Brushes.Black, x_intermediate_begin + 3, y_for_texts + 20);
							}



						}


						//Загрузка теоретического спектра
						if (way_to_theoretical_spectr_file != null && way_to_theoretical_spectr_file != "")
						{
							// The theoretical spectrum is used only if it reads without error and
							// has exactly as many points as the observed spectrum; otherwise it is
							// dropped with a log note and the observed spectrum is still drawn.
							forTheoreticalSpectrFile = Theoretical_spectra_reading(way_to_theoretical_spectr_file, out bool_res, out string_res);
							if (bool_res == false)
							{
								log.Add("При попытке считать теоретический спектр из файла " + way_to_theoretical_spectr_file + " произошла ошибка:");
								log.Add(string_res);
								log.Add("");

								forTheoreticalSpectrFile = null;
							}
							else if (forTheoreticalSpectrFile.Length != current_source.point_quantity_in_power_spectrum)
							{
								log.Add("Наблюдательный спектр имеет длину " + current_source.point_quantity_in_power_spectrum + " точек, в то время как теоретический спектр, считанный из файла " + way_to_theoretical_spectr_file + " - " + forTheoreticalSpectrFile.Length + " точек. Теоретический спектр не может быть изображен.");
								log.Add("");
								forTheoreticalSpectrFile = null;
							}
							else
							{
								// With no multiplier given, one is estimated. middle is the mean
								// of the theoretical values over the plateau averaging points
								// after the ionosphere points. Each candidate is scored by the sum
								// of squared differences of log10(theory/middle) and
								// log10(observed/density) from the first point after the
								// ionosphere to the last signal point. The lowest score sets
								// multiplier = density/middle, including the candidate's offset.
								if (multiplier_for_theoretical_spectrum == null)
								{
									//Данный блок является кустарной реализацией оценки множителя для теоретического спектра
									double real_spectr_averaging_signal_power_density = (general_or_add_beam == Source.General_or_add_band_set.general_band_set) ? current_source.averaging_signal_power_density_in_general_band_set : current_source.averaging_signal_power_density_in_add_band_set;
									int spectrum_last_point = (general_or_add_beam == Source.General_or_add_band_set.general_band_set) ? current_source.last_point_of_signal_in_power_spectra_in_general_band_set : current_source.last_point_of_signal_in_power_spectra_in_add_band_set;
									double Hz_coeff_for_algorithm = 0;

									double min_difference = 1E+42;

									double middle = 0;
									for (int theor_ionosphere_pointer = 0; theor_ionosphere_pointer < current_source.point_quantity_for_average_signal_power_density; theor_ionosphere_pointer++)
										middle = middle + forTheoreticalSpectrFile[current_source.ionosphere_point_quantity_in_power_spectrum + theor_ionosphere_pointer];

									middle /= current_source.point_quantity_for_average_signal_power_density;

									double Hz_for_algorithm = Hz_for_spectrum_moving_averaging;

									for (int add_coeff = (int)(-3 / Hz_for_algorithm); add_coeff <= (int)(3 / Hz_for_algorithm); add_coeff++)
									{
										double add_to_x_coeff = add_coeff * Hz_for_algorithm * Hz_coeff_for_algorithm;
										double difference = 0;
										for (int spectrum_pointer = current_source.ionosphere_point_quantity_in_power_spectrum + 1; spectrum_pointer <= spectrum_last_point; spectrum_pointer++)
										{
											double delta = Math.Abs(Math.Log10(forTheoreticalSpectrFile[spectrum_pointer] / middle) - Math.Log10(forSpec[spectrum_pointer] / (real_spectr_averaging_signal_power_density + add_to_x_coeff)));
											difference = difference + Math.Pow(delta, 2);
										}

										if (min_difference > difference)
										{
											min_difference = difference;
											multiplier_for_theoretical_spectrum = (real_spectr_averaging_signal_power_density + add_to_x_coeff) / middle;
										}
									}
								}

								// A missing multiplier, or one below 1e-9, means the theoretical
								// curve cannot be placed over the plateau, so it is dropped.
								if (multiplier_for_theoretical_spectrum == null || multiplier_for_theoretical_spectrum < 0.000000001)
								{
									log.Add("Для вписывания теоретического спектра нужно знать множитель, на который надо умножить теоретический спектр,");
									log.Add("чтобы плато теоретического и реального спектров совпадали.");
									if (multiplier_for_theoretical_spectrum != null)
										log.Add("Методу передан множитель " + multiplier_for_theoretical_spectrum);
									else
										log.Add("Множителю не присвоено значения.");
									log.Add("");
									forTheoreticalSpectrFile = null;
								}
								else
								{
									// The theoretical array is scaled in place, and its file name
									// without the folder becomes the label passed to DrawSpectrs.
									for (int theor_coeff = 0; theor_coeff < forTheoreticalSpectrFile.Length; theor_coeff++)
										forTheoreticalSpectrFile[theor_coeff] = (double)multiplier_for_theoretical_spectrum * forTheoreticalSpectrFile[theor_coeff];

									TheorSpecrName = new System.IO.FileInfo(way_to_theoretical_spectr_file).Name;
								}
							}
						}

						DrawSpectrs(picture, g, myPen, forSpec, power_min, power_max, forTheoreticalSpectrFile, TheorSpecrName, out bool_res, out string_res);
						if (bool_res == false)
						{
							log.Add("При попытке написовать спектр возникли проблемы:");
							log.Add(string_res);
							log.Add("");
						}

					}

					// Any log line, including notes for options that were switched off, marks the
					// picture as having problems.
					if (log.Count > 0)
						there_are_problems = true;
					return picture;
				}
			}
		}
	}
}
