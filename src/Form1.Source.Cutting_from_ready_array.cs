/*
 * Builds a Source from one recorded signal array. It first checks and completes the zero (edge)
 * indices, the source length and the culmination index. It can then refine the culmination by
 * median filtering and a convolution search, and it copies a window around the source, with
 * reserve margins, into initial_signal_in_general_band_set. Every rule is written in seconds and
 * turned into points with sec_in_one_point, so the 15 s of zero averaging per side, the 90 s
 * minimum length and the reserve margin all scale with the sampling. Hard violations add Russian
 * text to log and return early; soft ones are clamped, logged and flagged as problems, and
 * processing goes on. Missing values are filled in this order: length, then the missing zero, then
 * the culmination.
 */
using System;
using System.Linq;
using System.Windows.Forms;
namespace bsaips
{
	public partial class Form1 : Form
	{
		public partial class Source
		{
			/// <summary>
			/// All index arguments are point numbers in input_array, d_current_year_sec is a
			/// declination in arc seconds, and every nullable argument is optional: the body
			/// derives whatever is missing from the others.
			/// </summary>
			internal Source(double[] input_array, int? left_zero_number_in, int? right_zero_number_in, int? culmination_number_for_a_in,
			 int? purely_source_lenght_point_in, double? d_current_year_sec, double? sec_in_one_point_in, Svertka_regime svertka_regime, bool median_filter_1_5_s_is_need)
			{

				{
					coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.none;

					svertka_was_applied = true;
					if (svertka_regime == Svertka_regime.none)
						svertka_was_applied = false;

					median_filter_was_applied = median_filter_1_5_s_is_need;

					// Local copies let clamping change the zeros without touching the arguments;
					// the check before re-centring still reads left_zero_number_in and
					// right_zero_number_in to learn whether the caller supplied zeros.
					int? zero_left_number = left_zero_number_in;
					int? zero_right_number = right_zero_number_in;
					
					// Both are reset so that the length test further down sees 0 unless both zeros
					// are known.
					delta_current_year_sec = 0;
					purely_source_lenght_point = 0;
					string temp_string = "";

					// A null array fails the general band set at once, before any sampling value
					// is set.
					if (input_array == null)
					{
						source_is_cutted_from_general_band_set = false;
						there_are_problems_in_general_band_set = true;
						log.Add("Массиву сигнала, переданному в констуктор источника, не присвоено значения");
 						return;
					}

					// With no sampling given, 0.1 s per point is assumed; all the examples below
					// use that value.
					if (sec_in_one_point_in != null)
						sec_in_one_point = (double)sec_in_one_point_in;
					else
						sec_in_one_point = 0.1;

					date_type = BSA_parameters.Date_type.RK16;

					if (d_current_year_sec != null)
						delta_current_year_sec = (double)d_current_year_sec;
					

					// Rejects, for both band sets, a d_from_catalogues_sec whose magnitude exceeds
					// 90 degrees in arc seconds (3600 * 90 = 324000).
					if (Math.Abs(d_from_catalogues_sec) > 3600 * 90)
					{
						source_is_cutted_from_general_band_set = false;
						source_is_cutted_from_add_band_set = false;
						there_are_problems_in_general_band_set = true;
						there_are_problems_in_add_band_set = true;
						log.Add("Попытка присвоить источнику склонение, равное " + d_from_catalogues_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec +
							" градусов. Склонение не может превышать по модулю 90 градусов");
						return;
					}

					// The record must be longer than 120 s: at 0.1 s per point, 1200 points or
					// fewer are rejected.
					if (input_array.Length <= 120 / sec_in_one_point)
					{
						source_is_cutted_from_general_band_set = false;
						there_are_problems_in_general_band_set = true;

						log.Add("В массиве сигнала, переданного в констуктор источника, всего " + input_array.Length + " точек,");
						log.Add("то есть, при заданном значении в " + sec_in_one_point + " секунд в точке, " + (input_array.Length) / sec_in_one_point + " с.");
						log.Add("Для оценки потока сигнал должен усредняться в нулях источника по " + 30 + " с., а на вершине источника по "
							+ lenght_reserve_for_final_cutting_sec + " с.");
						log.Add("Либо конструктору передан не тот массив, либо неправильно установлено количество секунд в точке");
						return;
					}

					// Comparisons on int? are false when either side is null, so this check and
					// the spacing check below act only when both zeros are given, and the next two
					// act only when that zero is given.
					if (zero_right_number < zero_left_number)
					{
						source_is_cutted_from_general_band_set = false;
						there_are_problems_in_general_band_set = true;
						log.Add("Конструктору источника передан номер левого нуля, равный " + zero_left_number + ", и номер правого нуля, равный " + zero_right_number);
						log.Add("Номер правого нуля должен быть больше номера левого.");
						return;
					}

					// At 0.1 s per point the right zero must be more than 900 points (90 s) past
					// the left one.
					if (zero_right_number <= zero_left_number + 90 / sec_in_one_point)
					{
						source_is_cutted_from_general_band_set = false;
						there_are_problems_in_general_band_set = true;
						log.Add("Конструктору источника передан номер левого нуля, равный " + zero_left_number + ", и номер правого нуля, равный " + zero_right_number);
						log.Add("Разница между ними слишком мала.");
						log.Add("Для оценки потока сигнал должен усредняться в нулях источника по " + 30 + " с., а на вершине источника по "
							+ lenght_reserve_for_final_cutting_sec + " с.");
						return;
					}

					if (zero_left_number < 0)
					{
						source_is_cutted_from_general_band_set = false;
						there_are_problems_in_general_band_set = true;
						log.Add("Конструктору источника передан номер левого нуля, равный " + zero_left_number);
						log.Add("Номер левого нуля не может быть отрицательным");
						return;
					}

					if (zero_right_number >= input_array.Length)
					{
						source_is_cutted_from_general_band_set = false;
						there_are_problems_in_general_band_set = true;
						log.Add("Конструктору источника передан номер правого нуля, равный " + zero_right_number);
						log.Add("В массиве источника всего " + input_array.Length + " точек.");
						return;
					}

					// The left zero needs 15 s of signal before it for averaging: at 0.1 s per
					// point, an index of 150 or less is raised to 151 and flagged, not rejected.
					if (zero_left_number <= 30 / (2 * sec_in_one_point))
					{
						there_are_problems_in_general_band_set = true;
						log.Add("Констуктору передан номер левого нуля, равный " + zero_left_number + ",");
						log.Add("Что слишком мало для усреднения сигнала в нуле по " + 30 + "c. (при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");

						zero_left_number = (int)(30 / (2 * sec_in_one_point)) + 1;

						log.Add("Номер левого нуля исправлен на " + zero_left_number + ", что является минимальным допустимым значением.");
					}

					// Mirror of the left clamp: with 5000 points, a right zero of 4850 or more
					// becomes 4849.
					if (zero_right_number != null)
						if (zero_right_number >= input_array.Length - 30 / (2 * sec_in_one_point))
						{
							there_are_problems_in_general_band_set = true;
							log.Add("Констуктору передан номер правого нуля, равный " + zero_right_number + ",");
							log.Add("Что при длине массива в " + input_array.Length + " точек слишком много (точка правого нуля должна умещаться в массиве и еще проходить усреднение сигнала " +
								" по " + 30 + "c. при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");

							zero_right_number = input_array.Length - (int)(30 / (2 * sec_in_one_point)) - 1;

							log.Add("Номер правого нуля исправлен на " + zero_right_number + ", что является минимальным допустимым значением.");
						}


					// When both zeros are known the length is their difference, and the
					// length-deriving block below is skipped.
					if (zero_left_number != null && zero_right_number != null)
						purely_source_lenght_point = (int)(zero_right_number - zero_left_number);

					// Length is derived in priority order: the given length, then the declination,
					// and finally the array length minus 30 s (5000 − 300 = 4700 points at 0.1 s).
					if (purely_source_lenght_point == 0)
					{
						if (purely_source_lenght_point_in != null)
						{
							purely_source_lenght_point = (int)purely_source_lenght_point_in;
							temp_string = "Конструктору передана длина источника, равная " + purely_source_lenght_point_in;
						}
						else if (d_current_year_sec != null)
						{
							// Arc seconds are turned into radians; the length then grows as
							// 1/cos(declination), so at 60° it is twice the equatorial value for
							// the same lenght_source_coefficient_sec.
							double delta_current_year_rad = delta_current_year_sec * Math.PI / (180 * 3600);
							purely_source_lenght_point = (int)Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(delta_current_year_rad)));

							int degrees, minutes, seconds;

							// The declination is printed in the log as two-digit degrees, minutes
							// and seconds.
							Astrometry.Coordinate_reduction((double)d_current_year_sec, out degrees, out minutes, out seconds);

							temp_string = "Конструктору передано склонение источника, равное " +
							degrees.ToString("d2") + " " + minutes.ToString("d2") + " " + seconds.ToString("d2") +
							", что при " + sec_in_one_point + " секунд в точке означает длину источника в " +
							 purely_source_lenght_point + " точек.";
						}
						else
							purely_source_lenght_point = input_array.Length - (int)(30 / sec_in_one_point);

						// Only a caller-supplied length can be negative here; a null length
						// compares false.
						if (purely_source_lenght_point_in < 0)
						{
							source_is_cutted_from_general_band_set = false;
							there_are_problems_in_general_band_set = true;
							log.Add(temp_string);
							log.Add("Длина не может быть отрицательной");
							return;
						}

						// A source shorter than 90 s (900 points at 0.1 s) is rejected.
						if (purely_source_lenght_point < 90 / sec_in_one_point)
						{
							source_is_cutted_from_general_band_set = false;
							there_are_problems_in_general_band_set = true;
							log.Add(temp_string);
							log.Add("При заданном значении в " + sec_in_one_point + " секунд в точке это слишком мало.");
							log.Add("Для оценки потока сигнал должен усредняться в нулях источника по " + 30 + " с., а на вершине источника по "
							+ lenght_reserve_for_final_cutting_sec + " с.");
							return;
						}

						if (purely_source_lenght_point > input_array.Length)
						{
							source_is_cutted_from_general_band_set = false;
							there_are_problems_in_general_band_set = true;
							log.Add(temp_string);
							log.Add("Что при длине пассива в " + input_array.Length + " точек слишком много.");

							return;
						}

						// If the source plus 15 s on each side does not fit, both zeros are forced
						// to 151 and Length − 151 (length Length − 302). Both are then non-null,
						// so the one-sided branches below are skipped and a given culmination no
						// longer re-centres them.
						if (purely_source_lenght_point + 30 / sec_in_one_point > input_array.Length)
						{
							there_are_problems_in_general_band_set = true;
							log.Add(temp_string);
							log.Add("Эта длина слишком велика, чтобы в массиве уместился источник + " +
							15 + " c. с каждой стороны на усреднение в нулях.");


							zero_left_number = (int)(30 / (2 * sec_in_one_point)) + 1;
							zero_right_number = input_array.Length - (int)(30 / (2 * sec_in_one_point)) - 1;
							purely_source_lenght_point = (int)(zero_right_number - zero_left_number);

							log.Add("Она автоматически исправлена на " + purely_source_lenght_point + ", что при " + sec_in_one_point + " секунд в точке " +
							"и длине массива в " + input_array.Length + " точек является максимально возможным значением");
						}
					}



					// Only the left zero known: the right one follows from the length, e.g. 2000 +
					// 1000 = 3000.
					if (zero_left_number != null && zero_right_number == null)
					{
						zero_right_number = zero_left_number + purely_source_lenght_point;

						if (zero_right_number >= input_array.Length)
						{
							source_is_cutted_from_general_band_set = false;
							there_are_problems_in_general_band_set = true;
							log.Add("По номеру левого нуля " + zero_left_number + " и длине источника в " + purely_source_lenght_point + " точек вычислен номер правого нуля, равный " + zero_right_number + ",");
							log.Add("Что при длине массива в " + input_array.Length + " точек слишком много");
							return;
						}

						// The same clamp as for a given right zero, but the length is recomputed
						// so that it still matches right − left.
						if (zero_right_number >= input_array.Length - 30 / (2 * sec_in_one_point))
						{
							there_are_problems_in_general_band_set = true;
							log.Add("По номеру левого нуля " + zero_left_number + " и длине источника в " + purely_source_lenght_point + " точек вычислен номер правого нуля, равный " + zero_right_number + ",");
							log.Add("Что при длине массива в " + input_array.Length + " точек слишком много (точка правого нуля должна умещаться в массиве и еще проходить усреднение сигнала " +
								" по " + 30 + "c. при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");

							zero_right_number = input_array.Length - (int)(30 / (2 * sec_in_one_point)) - 1;
							purely_source_lenght_point = (int)(zero_right_number - zero_left_number);

							log.Add("Номер правого нуля исправлен на " + zero_right_number + ", что является минимальным допустимым значением.");
						}
					}

					// Only the right zero known: the left one is the right minus the length, and a
					// negative result ends construction.
					if (zero_right_number != null && zero_left_number == null)
					{
						zero_left_number = zero_right_number - purely_source_lenght_point;

						if (zero_left_number < 0)
						{
							source_is_cutted_from_general_band_set = false;
							there_are_problems_in_add_band_set = true;
							log.Add("По номеру правого нуля " + zero_right_number + " и длине источника в " + purely_source_lenght_point + " точек вычислен номер левого нуля, равный " + zero_left_number + ".");
							log.Add("Номер левого нуля не может быть отрицательным.");
							return;
						}
					}



					// The culmination comes from the argument, else the left zero plus half the
					// length, else the array middle. When no zero exists, zeros are centred on it
					// with integer halves, so c = 3000 and L = 1001 give 2500 and 3500.
					if (culmination_number_for_a_in != null)
					{
						culmination_moment_number_from_a = (int)culmination_number_for_a_in;
						temp_string = "Конструктору источника передан номер точки кульминации, равный " + culmination_number_for_a_in;
						if (zero_left_number == null)
						{
							zero_left_number = culmination_moment_number_from_a - purely_source_lenght_point / 2;
							zero_right_number = culmination_moment_number_from_a + purely_source_lenght_point / 2;
						}
					}
					else if (zero_left_number != null)
					{
						culmination_moment_number_from_a = (int)zero_left_number + purely_source_lenght_point / 2;
						temp_string = "По номеру левого нуля, равному " + zero_left_number +
						", и длине источника, равной " + purely_source_lenght_point + " точек, восстановлен номер точки кульминации, равный " +
						culmination_moment_number_from_a;
					}
					else
					{
						culmination_moment_number_from_a = (int)(input_array.Length / 2);

						zero_left_number = culmination_moment_number_from_a - purely_source_lenght_point / 2;
						zero_right_number = culmination_moment_number_from_a + purely_source_lenght_point / 2;
					}


					// From here the rejections only log and return; the cut and problem flags keep
					// whatever values they already had.
					if (culmination_moment_number_from_a <= 0)
					{
						log.Add(temp_string);
						log.Add("Момент кульминации должен быть положительным");
						return;
					}



					// The culmination must lie more than lenght_reserve_for_final_cutting_sec (in
					// points) from the start, so the final cut can keep its margin.
					if (culmination_moment_number_from_a <= lenght_reserve_for_final_cutting_sec / sec_in_one_point)
					{
						log.Add(temp_string);
						log.Add("При заданном значении в " + sec_in_one_point + " секунд в точке это слишком мало.");
						log.Add("Для оценки потока сигнал должен усредняться в нулях источника по " + 30 + " с., а на вершине источника по "
						+ lenght_reserve_for_final_cutting_sec + " с.");
						return;
					}



					if (culmination_moment_number_from_a >= input_array.Length)
					{
						log.Add(temp_string);
						log.Add("В то время как длина входного массива " + input_array.Length + " точек");
						log.Add("Номер точки кульминации не может быть больше длины массива");
						return;
					}


					// The same reserve is needed between the culmination and the end of the array.
					if (culmination_moment_number_from_a >= input_array.Length - lenght_reserve_for_final_cutting_sec / sec_in_one_point)
					{
						log.Add(temp_string);
						log.Add("В то время как длина входного массива " + input_array.Length + " точек");
						log.Add("Расстояние от точки кульминации до конца массива слишком мало");
						return;
					}


					int lenght_for_1_5_sec = 0;
					{
						lenght_for_1_5_sec = (int)Math.Round(1.5 * purely_source_lenght_point / 2);
					}

					{
				// программа ищет выделенный сигнал на выделенном интервале наблюдений

						double[] temp_array1, temp_array2;
						bool everything_is_right_in_smooth;
						// The 1.5 s median window is forced to an odd length, e.g. 0.25 s per
						// point gives 6, which becomes 7.
						int median_filter_length = (int)(1.5 / sec_in_one_point);
						int median_filter_length_remainder;
						Math.DivRem(median_filter_length, 2, out median_filter_length_remainder);
						if (median_filter_length_remainder == 0)
							median_filter_length++;

						int ready_zerro_point = 0;
						temp_array1 = null;
						temp_array2 = null;
						everything_is_right_in_smooth = true;
						double temp_minimum_value;

						// A negative minimum shifts the caller's own array in place, so that
						// minimum becomes 0 (minimum −3 adds 3 everywhere). This runs in every
						// regime, so the cut copied later is shifted too.
						temp_minimum_value = input_array.Min<double>();

						if (temp_minimum_value < 0)
						{
							for (int i = 0; i < input_array.Length; i++)
								input_array[i] = input_array[i] - temp_minimum_value;
						}


						if (svertka_regime != Svertka_regime.none)
						{
							// MEDIAN FILTERING
							{
								// If filtering fails, the unfiltered array is used and only a
								// problem is flagged.
								temp_array1 = Data_processing.Median_filter(input_array, median_filter_length, 1, out everything_is_right_in_smooth, out temp_string);
								if (!everything_is_right_in_smooth)
								{
									there_are_problems_in_general_band_set = true;
									log.Add("При попытке медианной фильтрации в основном луче произошла ошибка: ");
									log.Add(temp_string);
									log.Add("Медианная фильтрация не произведена");

									temp_array1 = input_array;
								}
							}

							// Convolution window of 60 s in points: 600 at 0.1 s.
							int averaged_length = (int)(2 * Math.Round(30 / sec_in_one_point));
							
							int purely_source_lenght_point_for_s = purely_source_lenght_point;

							if (svertka_regime == Svertka_regime.initial_signal)
							{

								// The signal is averaged over round(1/sec) points (10 at 0.1 s).
								// The window becomes 60 and the length becomes seconds (1000
								// points → 100), matching the later scaling of the found index by
								// round(1/sec).
								temp_array2 = Data_processing.Averaging(temp_array1, (int)Math.Round(1 / sec_in_one_point), out everything_is_right_in_smooth, out temp_string);
								if (!everything_is_right_in_smooth)
								{
									source_is_cutted_from_general_band_set = false;
									there_are_problems_in_general_band_set = true;
									log.Add("При попытке усреднить сигнал перед сверткой произошла ошибка: ");
									log.Add(temp_string);
									return;
								}

								averaged_length = (int)(2 * Math.Round(30d));
								purely_source_lenght_point_for_s = (int)Math.Round(purely_source_lenght_point * sec_in_one_point);
							}

							if (svertka_regime == Svertka_regime.scintillations)
							{
								// Scintillation mode convolves the absolute value of a difference
								// filter over round(1.5/sec) points (15 at 0.1 s).
								temp_array2 = Data_processing.Difference_filter(temp_array1, (int)Math.Round(1.5 / sec_in_one_point));
								for (int i = 0; i < temp_array2.Length; i++)
									temp_array2[i] = Math.Abs(temp_array2[i]);
							}

							temp_array1 = null;

							// Svertka returns an index into the array it was given, which is the
							// averaged array in initial_signal mode.
							ready_zerro_point = Data_processing.Svertka(temp_array2, averaged_length, purely_source_lenght_point_for_s, out everything_is_right_in_smooth,
							out temp_string);
							temp_array2 = null;

							if (!everything_is_right_in_smooth)
							{
								source_is_cutted_from_general_band_set = false;
								there_are_problems_in_general_band_set = true;
								log.Add("При попытке свернуть сигнал с диаграммой направленности произошла ошибка: ");
								log.Add(temp_string);
								return;
							}

							// Maps the averaged index back to full-record points: at 0.1 s, 250
							// becomes 2500.
							if (svertka_regime == Svertka_regime.initial_signal)
								culmination_moment_number_in_full_record = ready_zerro_point * (int)Math.Round(1 / sec_in_one_point);

							if (svertka_regime == Svertka_regime.scintillations)
								culmination_moment_number_in_full_record = ready_zerro_point;
						}
						else
							culmination_moment_number_in_full_record = culmination_moment_number_from_a;

						// Start of the cut inside input_array; it stays 0 when the left zero is
						// within the reserve of the array start.
						int shift_back_in_full_array_not_corrected_by_points_average = 0;
						
						// Only zeros the code derived itself are re-centred on the refined
						// culmination; zeros the caller passed keep their values even after
						// convolution.
						if (svertka_regime != Svertka_regime.none && left_zero_number_in == null && right_zero_number_in == null)
						{
							zero_left_number = culmination_moment_number_in_full_record - purely_source_lenght_point / 2;

							zero_right_number = culmination_moment_number_in_full_record + purely_source_lenght_point / 2;

							if (zero_left_number < 0)
							{
								source_is_cutted_from_general_band_set = false;
								there_are_problems_in_general_band_set = true;
								log.Add("После уточнения сверткой момент кульминации оказался равен " + culmination_moment_number_in_full_record);
								log.Add("С учетом длины источника в " + purely_source_lenght_point + " точек номер левого нуля оказался равен " + zero_left_number + ",");
								log.Add("Номер левого нуля не может быть отрицательным");
								return;
							}

							if (zero_right_number >= input_array.Length)
							{
								source_is_cutted_from_general_band_set = false;
								there_are_problems_in_general_band_set = true;
								log.Add("После уточнения сверткой момент кульминации оказался равен " + culmination_moment_number_in_full_record);
								log.Add("С учетом длины источника в " + purely_source_lenght_point + " точек номер правого нуля оказался равен " + zero_right_number + ",");
								log.Add("В массиве источника всего " + input_array.Length + " точек.");
								return;
							}
							
							// The same 15 s clamps as for given zeros, now applied to the
							// re-centred zeros.
							if (zero_left_number <= 30 / (2 * sec_in_one_point))
							{
								there_are_problems_in_general_band_set = true;
								log.Add("После уточнения сверткой момент кульминации оказался равен " + culmination_moment_number_in_full_record);
								log.Add("С учетом длины источника в " + purely_source_lenght_point + " точек номер левого нуля оказался равен " + zero_left_number + ",");
								log.Add("Что слишком мало для усреднения сигнала в нуле по " + 30 + "c. (при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");

								zero_left_number = (int)(30 / (2 * sec_in_one_point)) + 1;

								log.Add("Номер левого нуля исправлен на " + zero_left_number + ", что является минимальным допустимым значением.");
							}

							if (zero_right_number >= input_array.Length - 30 / (2 * sec_in_one_point))
							{
								there_are_problems_in_general_band_set = true;
								log.Add("После уточнения сверткой момент кульминации оказался равен " + culmination_moment_number_in_full_record);
								log.Add("С учетом длины источника в " + purely_source_lenght_point + " точек номер правого нуля оказался равен " + zero_right_number + ",");
								log.Add("Что при длине массива в " + input_array.Length + " точек слишком много (точка правого нуля должна умещаться в массиве и еще проходить усреднение сигнала " +
									" по " + 30 + "c. при заданном количестве секунд в точке, равном " + sec_in_one_point + ").");

								zero_right_number = input_array.Length - (int)(30 / (2 * sec_in_one_point)) - 1;
								purely_source_lenght_point = (int)(zero_right_number - zero_left_number);

								log.Add("Номер правого нуля исправлен на " + zero_right_number + ", что является минимальным допустимым значением.");
							}

						}

						
						{
							// The left margin is the whole span before the left zero, capped at
							// the reserve. With a reserve of 600 points, left 2500, right 3500, L
							// 1000 and 5000 points: start 1900, margin 600.
							int temp_shift_in_full_array = (int)zero_left_number;

							if (zero_left_number > lenght_reserve_for_final_cutting_sec / sec_in_one_point)
							{
								shift_back_in_full_array_not_corrected_by_points_average = (int)zero_left_number - (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point);
								temp_shift_in_full_array = (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point);
							}

							// The right margin is likewise the span after the right zero, capped
							// at the reserve: in the example 3500 < 4400, so it is 600.
							int temp_shift_from_right =
							  (int)(input_array.Length - zero_right_number);

							if (zero_right_number
								< input_array.Length - (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point))
								temp_shift_from_right = (int)(lenght_reserve_for_final_cutting_sec / sec_in_one_point);

							// Cut length = left margin + length + right margin, 2200 in the
							// example, copied from the start index 1900.
							initial_signal_in_general_band_set = new double[temp_shift_in_full_array
				  + purely_source_lenght_point + temp_shift_from_right];

							Array.Copy(input_array, shift_back_in_full_array_not_corrected_by_points_average, initial_signal_in_general_band_set, 0,
							initial_signal_in_general_band_set.Length);

							// The zeros and culmination are rebased by subtracting the cut start:
							// the left zero becomes 600 and the right zero 1600 in the example.
							left_zero_number_in_cutting_record = (int)zero_left_number - shift_back_in_full_array_not_corrected_by_points_average;
						}

						culmination_number_in_cutting_record = left_zero_number_in_cutting_record +
						  culmination_moment_number_in_full_record - (int)zero_left_number;


						// This equals the right zero minus the cut start, passing through the
						// culmination offset.
						right_zero_number_in_cutting_record = culmination_number_in_cutting_record +
						  (int)zero_right_number - culmination_moment_number_in_full_record;

						// Optional 1.5 s median filtering of the cut; a failure is only logged.
						if (median_filter_1_5_s_is_need)
						{
							initial_signal_in_general_band_set = Data_processing.Median_filter(initial_signal_in_general_band_set,
							median_filter_length, 1, out everything_is_right_in_smooth, out temp_string);

							if (!everything_is_right_in_smooth)
							{
								log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
								log.Add(temp_string);
							}
						}

						// Reached on every path that gets this far, including one where the final
						// median filter reported an error.
						source_is_cutted_from_general_band_set = true;
					}


				}

			}
		}
	}
}
