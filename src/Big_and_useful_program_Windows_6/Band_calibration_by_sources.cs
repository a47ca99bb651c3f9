using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Globalization;

namespace Big_and_useful_program_Windows_6
{
	public partial class Form1
	{
		internal partial class Band_calibration_by_sources
		{
			//Источники с меньшим эффективным потоком не могут использоваться для калибровки.
			const double min_observation_flux_Jan = 3;

			//Шаг по склонению в секундах, в пределах которого проверяются строчки соседнего блока градусов.
			const double step_d_sec = 60;
			//Массив, для i-го элемента которого содержится List<Correction_string>, в котором содержатся файловые строки поправок с индексом i - 89, отсортированные 
			//по значению склонения в абсолютном экваториальном поясе в секундах.
			const int min_degree_quantity = -89;
			const int max_degree_quantity = 89;
			private static Correction_string[][] All_corrections;

			//Строка файла, содержащая склонение, и массив, индекс которого совпадает с индексом BSA3_band, что позволяет по склонению найти нужную строку файла для всех полос.
			struct Correction_string
			{
				//Переменные, которым присваиваются значения в конструкторе.
				//Параметр в диапазоне [-89;89).
				internal int degrees;
				//Склонение, выраженное в экваториальных секундах.
				internal double declination_current_yer_sec;
				//Здесь содержатся поправки для полос со всеми индексами. Чтобы получить поправку к полосам со всеми
				//индексами, обращайтесь к корректирующему множителю как к массиву, где index- индекс полосы.
				private double[] All_band_corrections;
				internal Correction_string(int degree, double d_sec_a_year, double[] AllBandCorrections)
				{
					degrees = degree;
					declination_current_yer_sec = d_sec_a_year;
					All_band_corrections = new double[AllBandCorrections.Length];
					Array.Copy(AllBandCorrections, All_band_corrections, AllBandCorrections.Length);
				}

				//Этот парсер считывает строку файла, с поправками и форматом которой входной файл должен был соответствовать.
				internal Correction_string(string source_string,out bool input_is_correct)
				{
					string[] split = source_string.Split(new char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
					degrees = 0;
					declination_current_yer_sec = 0;
					All_band_corrections = null;
					input_is_correct = false;
					try
					{
					degrees = int.Parse(split[0]);
					NumberFormatInfo Format = new CultureInfo("en-US", false).NumberFormat;
					Format.NumberDecimalSeparator = ".";
					declination_current_yer_sec = (split[0].StartsWith("-") ? -1 : 1) * (Math.Abs(double.Parse(split[0],Format)) + double.Parse(split[1],Format)/60 + double.Parse(split[2],Format) / 3600)*3600;
					
					All_band_corrections =  new double[BSA_parameters.band_quantity_in_one_beam*BSA_parameters.beam_quantity_in_one_module*BSA_parameters.module_quantity/2];
					for (int i = 1; i <= BSA_parameters.band_quantity_in_one_beam; i++)
					{
						All_band_corrections[i - 1] = double.Parse(split[3 + i], Format);
					}
					for (int i = 1; i <= BSA_parameters.beam_quantity_in_one_module; i++)
					{
						All_band_corrections[i + BSA_parameters.band_quantity_in_one_beam - 1] = double.Parse(split[3 + 2 * i], Format);
					}
					for (int i = 1; i <= BSA_parameters.module_quantity / 2; i++)
					{
						All_band_corrections[i + BSA_parameters.band_quantity_in_one_beam + BSA_parameters.beam_quantity_in_one_module - 1] = double.Parse(split[6 + 2 * i], Format);
					}
					input_is_correct = true;
					}
					catch (FormatException) { }
					catch (IndexOutOfRangeException) { }
					catch (OverflowException) { }
				}

				//Этот метод извлекает поправку, используя номер полосы.
				internal double Return_correction_by_band_number(int band_number)
				{
					return All_band_corrections[band_number - 1];
				}
			}//internal struct Correction_string

			internal static void Correction_reading(out bool input_is_correct,out string mistake_information)
			{
				//На входе методу не нужно ничего, кроме типа файла, с которым работать.				
				string Way_to_file = "corrections_short_data";
				if (BSA_parameters.choosed_data_type == BSA_parameters.Data_types.Long_data_type)
				{
					Way_to_file = "corrections_long_data";
				}
				//Считывание файла
				string[] all_lines;
				Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\" + Way_to_file, out all_lines, out input_is_correct, out mistake_information);
				if (!input_is_correct)
				{
					return;
				}
				List<Correction_string>[] All_corrections_list = new List<Correction_string>[max_degree_quantity - min_degree_quantity + 1];
				for (int i = 0; i < All_corrections_list.Length;i++ )
				{
					All_corrections_list[i] = new List<Correction_string>();
				}
				//Файл обработался без ошибок, начнется второй этап - разделение строчек по списочным массвам. Так как строка состоит из трех чисел, формат 
				//которых таков - параметр целое, склонение в секундах - числом и доли секунд, разделенные точкой - и множества чисел в формате 
				//вещественных с точкой в качестве десятичного разделяющего символа, то общий метод тут не нужен.
				foreach (string s in all_lines)
				{
					{
						//Распарсятся сами
						bool Input_is_correct;
						Correction_string correction_string = new Correction_string(s,out Input_is_correct);
						if (!Input_is_correct)
						{
							continue;
						}
						//А теперь понадобится распихать структуры этого массива по массиву списков.
						int index = correction_string.degrees -min_degree_quantity;
						All_corrections_list[index].Add(correction_string);
					}
				}//foreach( string s in all_lines)

				//Список корректирующих строк после окончания обработки преобразуется в массив.
				All_corrections = new Correction_string[max_degree_quantity - min_degree_quantity + 1][];
				for (int i = 0; i < All_corrections.Length; i++)
				{
					All_corrections[i] = All_corrections_list[i].ToArray();
					double[] internalCurrentYearSecs = new double[All_corrections[i].Length];
					for (int j = 0; j < internalCurrentYearSecs.Length; j++)
					{
						internalCurrentYearSecs[j] = All_corrections[i][j].declination_current_yer_sec;
					}
					Array.Sort(internalCurrentYearSecs, All_corrections[i]);
				}
			}

			//Извлечение корректрующего множителя.
			internal static double Correction_for_this_source(double d_current_year_sec, int band_number)
				//на входе- текущее наблюдательное склонение выбранного источника, и номер полосы U, возвращает корректирующий множитель для U-й полосы к эффективному потоку.
			{
				//Поиск сначала в блоке с нужными градусами.
				int degrees = (int)(d_current_year_sec / 3600);
				int index = degrees - min_degree_quantity;
				int internalIndex = 0;
				//Если в блоке этих градусов строк нет, берется ближайший по склонению из соседних блоков, где они есть.
				if (All_corrections[index].Length == 0)
				{
					int lower = index, upper = index;
					while (lower > 0 && All_corrections[lower].Length == 0)
					{
						lower--;
					}
					while (upper < All_corrections.Length - 1 && All_corrections[upper].Length == 0)
					{
						upper++;
					}
					if (All_corrections[upper].Length == 0 || (All_corrections[lower].Length != 0 &&
						d_current_year_sec - All_corrections[lower][All_corrections[lower].Length - 1].declination_current_yer_sec < All_corrections[upper][0].declination_current_yer_sec - d_current_year_sec))
					{
						index = lower;
					}
					else
					{
						index = upper;
					}
					degrees = index + min_degree_quantity;
				}
				int middle = All_corrections[index].Length / 2;
				int nearest_left = 0;
				int nearest_right = All_corrections[index].Length - 1;
				//Сначала поиск по бинарному алгоритму...
				while (nearest_right - nearest_left > 1)
				{
					if (All_corrections[index][middle].declination_current_yer_sec > d_current_year_sec)
					{
						nearest_right = middle;
					}
					else
					{
						nearest_left = middle;
					}
					middle = nearest_left + (nearest_right - nearest_left) / 2;
				}
				//А потом надо выбрать, какая из двух строчек, по которой найдено склонение, ближе к запрошенному- right или left строка.
				double AbsDiffRight = All_corrections[index][nearest_right].declination_current_yer_sec - d_current_year_sec;
				double AbsDiffLeft = d_current_year_sec - All_corrections[index][nearest_left].declination_current_yer_sec;
				if (AbsDiffRight > AbsDiffLeft)
				{
					internalIndex = nearest_left;
				}
				else
				{
					internalIndex = nearest_right;
				}
				//Затем проверяется, не ближе ли к запрошенному склонению крайняя строчка соседнего блока градусов.
				if (((degrees + 1) - d_current_year_sec) < step_d_sec && degrees < max_degree_quantity && All_corrections[index + 1].Length != 0)
				{
					double first_diff = Math.Abs(All_corrections[index][internalIndex].declination_current_yer_sec - d_current_year_sec);
					double second_diff = Math.Abs(All_corrections[index + 1][0].declination_current_yer_sec - d_current_year_sec);
					if (first_diff > second_diff)
					{
						index = index + 1;
						internalIndex = 0;
					}
				}
				else if ((d_current_year_sec - degrees) < step_d_sec)
				{
					if (degrees > min_degree_quantity)
					{
						if (All_corrections[index - 1].Length != 0)
						{
							double first_diff = Math.Abs(All_corrections[index][internalIndex].declination_current_yer_sec - d_current_year_sec);
							double second_diff = Math.Abs(All_corrections[index - 1][All_corrections[index - 1].Length - 1].declination_current_yer_sec - d_current_year_sec);
							if (first_diff > second_diff)
							{
								index = index - 1;
								internalIndex = All_corrections[index].Length - 1;
							}
						}
					}
				}

				return All_corrections[index][internalIndex].Return_correction_by_band_number(band_number);
			}

			//Метод для отладки калибровки.
			internal static void Correction_debug(out bool input_is_correct, out string mistake_information)
			{
				string Way_to_file = "corrections_short_data";
				if (BSA_parameters.choosed_data_type == BSA_parameters.Data_types.Long_data_type)
				{
					Way_to_file = "corrections_long_data";
				}
				//Считывание файла
				string[] all_lines;
				Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\" + Way_to_file, out all_lines, out input_is_correct, out mistake_information);
				if (!input_is_correct)
				{
					mistake_information = "Ошибка чтения поправок: " + mistake_information;
					return;
				}

				//Первая строка файла сохраняется
				string first_string = all_lines[0];

				//Теперь из файла выбираются все возможные склонения
				List<double> declinations = new List<double>();
				foreach (string s in all_lines)
				{
					if (s == "")
					{
						continue;
					}
					char[] delimiters = new char[] { ' ', '\t' };
					string[] split = s.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
					try
					{
						declinations.Add(Double.Parse(split[0]));
						continue;
					}
					catch
					{
					}
				}//foreach( string s in all_lines)

				//После этого создается, чтобы записать в него результаты корректировки, выходной файл, в который заносится первая строка и затем наблюдательные склонения.
				StreamWriter sw = new StreamWriter(Settings.way_to_exe_file_directory + "\\" + "correction_result.txt");
				sw.WriteLine(first_string);

				//Но сначала считывается файл с поправками. После этого метод начинает вычисление поправок по полосам.
				Correction_reading(out input_is_correct, out mistake_information);
				if (!input_is_correct)
				{
					mistake_information = "Ошибка чтения поправок: " + mistake_information;
					return;
				}
				//После того, как была создана корректирующая структура и определены входящие наблюдательные склонения, склонения записываются в выходной файл, и по 
				//склонениям находятся поправки для всех полос.
				foreach (double d in declinations)
				{
					string s = d.ToString("f3");
					for (int i = 1; i <= BSA_parameters.band_quantity_in_one_beam; i++)
					{
						s += "  " + Correction_for_this_source( d * 3600, i).ToString("f4");
					}
					sw.WriteLine(s);
				}
				sw.Close();
			}

			//Для каждой полосы хранится список источников, по которым она калибруется.
			private struct Calibration_list_by_bands_item
			{
				internal BSA_parameters.BSA3_band band;
				internal List<Source.Source_workpiece> sources;
				internal Calibration_list_by_bands_item(BSA_parameters.BSA3_band input_band, List<Source.Source_workpiece> input_sources)
				{
					band = input_band;
					//копируется массив.
					sources = new List<Source.Source_workpiece>();
					for (int i = 0; i < input_sources.Count; i++ )
					{
						sources.Add(input_sources[i]);
					}
				}
			}
			//Массив из листов.
			private static Calibration_list_by_bands_item[] Calibration_list_by_bands;

			//Метод считывает файл Calibration_list_by_bands.txt, в котором указан полный список источников для калибровки каждой из полос.
			internal static void Calibration_list_by_bands_reading(out bool input_is_correct, out List<string> log)
			{
				input_is_correct = true;
				log = new List<string>();
				string mistake_information;
				string[] all_file_lines;
				Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\Calibration_list_by_bands.txt", out all_file_lines, out input_is_correct, out mistake_information);
				if (!input_is_correct)
				{
					log.Add("При попытке прочитать файл Calibration_list_by_bands.txt произошла ошибка:");
					log.Add(mistake_information);
					return;
				}
				Calibration_list_by_bands = new Calibration_list_by_bands_item[BSA_parameters.full_band_quantity];
				//Чтение файла
				Regex re1 = new Regex("Registrator\\s*:\\s*\\d{1,2}");
				Regex re2 = new Regex("modul\\s*:\\s*\\d{1,2}");
				Regex re3 = new Regex("beam\\s*:\\s*\\d{1,2}");
				Regex re4 = new Regex("band\\s*:\\s*\\d{1,2}");
				Regex re0 = new Regex("\\d{1,2}");
				BSA_parameters.BSA3_band band = new BSA_parameters.BSA3_band();
				List<Source.Source_workpiece> sources =new List<Source.Source_workpiece>();
				foreach (string s in all_file_lines)
				{
					Match match1 = re1.Match(s);
					Match match2 = re2.Match(s);
					Match match3 = re3.Match(s);
					Match match4 = re4.Match(s);
					if (match1.Success || match2.Success || match3.Success || match4.Success)
					{
						if (!(match1.Success))
						{
							log.Add("Возникли проблемы со строкой: ");
							log.Add(s);
							log.Add("Не удалось прочитать номер регистратора.");
							return;
						}
						string number_string = match1.ToString();
						int Reg_number = Int32.Parse(re0.Match(number_string).ToString());
						if (!(match2.Success))
						{
							log.Add("Возникли проблемы со строкой: ");
							log.Add(s);
							log.Add("Не удалось прочитать номер модуля.");
							return;
						}
						number_string = match2.ToString();
						int Mod_number = Int32.Parse(re0.Match(number_string).ToString());
						if (!(match3.Success))
						{
							log.Add("Возникли проблемы со строкой: ");
							log.Add(s);
							log.Add("Не удалось прочитать номер луча.");
							return;
						}
						number_string = match3.ToString();
						int Beam_number = Int32.Parse(re0.Match(number_string).ToString());
						if (!(match4.Success))
						{
							log.Add("Возникли проблемы со строкой: ");
							log.Add(s);
							log.Add("Не удалось прочитать номер полосы.");
							return;
						}
						number_string = match4.ToString();
						int Band_number = Int32.Parse(re0.Match(number_string).ToString());
						if (band.modul_number != 0)
						{
							Calibration_list_by_bands[band.index] = new Calibration_list_by_bands_item(band, sources);
						}
						sources = new List<Source.Source_workpiece>();
						
						band = BSA_parameters.BSA3_band_return(Reg_number, Mod_number, Beam_number, Band_number, out input_is_correct, out mistake_information);
						if (!input_is_correct)
						{
							log.Add("Не удалось сформировать полосу по следующему описанию:");
							log.Add(s);
							log.Add(mistake_information);
							return;
						}
					}//if( match1.Success|| match2.Success || match3.Success || match4.Success)
					else//Если данной строчкой задают источник.
					{
						Source.Source_workpiece source_workpiece = new Source.Source_workpiece(s);
						if (source_workpiece.Workpiece_is_sucesfully_maked)
						{
							if (source_workpiece.flux < min_observation_flux_Jan)
							{
								input_is_correct = false;
								log.Add("Ошибка в обработке строки");
								log.Add(s);
								log.Add("Поток равен " + source_workpiece.flux + " Ян, но для калибровки не могут использоваться источники с эффективным потоком меньше " + min_observation_flux_Jan + " Ян.");
								return;
							}
							sources.Add(source_workpiece);
						}//if( source_workpiece.Workpiece_is_sucesfully_maked)
					}//else
				}//foreach( string s in all_file_lines)

				//В конце закрытие баланса.
				Calibration_list_by_bands[band.index] = new Calibration_list_by_bands_item(band,sources);

				//В списке bands содержатся имена полос, для которых определен набор калибровок, и они собраны в BSA_bands, но всех полос не хватает.
				for (int i = 0; i < Calibration_list_by_bands.Length;i++ )
				{
					if (Calibration_list_by_bands[i].band.modul_number == 0)
					{
						log.Add("В файле не удалось найти следующую полосу: ");
						band = BSA_parameters.BSA3_band_return(i,out input_is_correct,out mistake_information);
						log.Add(band.inscription);
						input_is_correct = false;
						return;
					}
				}
				//В конце сбор
				return;
			}//internal static void Calibration_list_by_bands_reading( out bool input_is_correct,out List<string> log)

			//Метод берет файл Calibration_list.txt, в котором содержатся потоки источников на всевозможных частотах, держит в уме поправки,
			//позволяющие подсчитать эффективные потоки источников для каждой полосы, создает файл, в котором перечислены бы источники для 
			//калибровки каждой из полос. Указанное склонение источника приводится к выбранному году. Калибровка BSA3 в виду отсутствия
			//стабильных несомых калибровочных источников осуществляется исключительно по радиоисточникам. current_year демонстрирует 
			//желаемую эпоху, на которую будут составлены склонения источников в файле.
			internal static void Calibration_list_by_bands_create(int current_year, out bool input_is_correct,out List<string> log)
			{
				input_is_correct = true;
				log = new List<string>();
				string mistake_information;
				//Для начала надо прочитать файл и собрать корректирующие значения.
				if (All_corrections == null)
				{
					Correction_reading(out input_is_correct, out mistake_information);
					if (!input_is_correct)
					{
						log.Add("При попытке считать поправки из файла произошла ошибка:");
						log.Add(mistake_information);
						return;
					}
				}

				Calibration_list_by_bands = new Calibration_list_by_bands_item[BSA_parameters.full_band_quantity];
				//Теперь собирается список полос.
				for (int i = 0; i < BSA_parameters.full_band_quantity; i++)
				{
					BSA_parameters.BSA3_band band = BSA_parameters.BSA3_band_return(i,out input_is_correct,out mistake_information);
					if (!input_is_correct)
					{
						log.Add("Не удалось найти полосу с индексом " + i);
						log.Add(mistake_information);
						return;
					}
					Calibration_list_by_bands[i] = new Calibration_list_by_bands_item(band, new List<Source.Source_workpiece>());
				}

				//Теперь надо прочитать файл Calibration_list.txt.
				string[] Calibration_List_lines;
				Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\Calibration_list.txt", out Calibration_List_lines, out input_is_correct, out mistake_information);
				if (!input_is_correct)
				{
					log.Add("Не удалось прочитать файл Calibration_list.txt");
					log.Add(mistake_information);
					return;
				}

				//Чтение файла теперь не сложное.
				bool balloon_have_encountered = false;
				foreach (string s in Calibration_List_lines)
				{
					Regex reg = new Regex("BSA\\s*:\\s*\\d+\\.?\\d*");
					Match match = reg.Match(s);
					if (match.Success)
					{
						//А вот наконец парсинг источника.
						string[] Split = match.ToString().Split(new char[] { ':' });
						//Устранение зависимости разделителей дробной части от локализации Windows.
						NumberFormatInfo Format = new CultureInfo("en-US", false).NumberFormat;
						Format.NumberDecimalSeparator = ".";
						double BSA_flux = double.Parse(Split[1], Format);
						Source.Source_workpiece WP = new Source.Source_workpiece(s);
						if (WP.Workpiece_is_sucesfully_maked)
						{
							//Для источника подсчитывается, используя файл Calibration_List.txt, поток на частоте БСА, после этого
							//для вычисления потока будет произведена корректировка координат к текущей эпохе, и после этого по поправке 
							//будет вычислен эффективный поток для каждой полосы.
							double ARReal;double DREal;
							Astrometry.Precess((double)(WP.A_h * 3600 + WP.A_m * step_d_sec + WP.A_s), (double)(WP.D_degrees * 3600 + WP.D_min * step_d_sec + WP.D_s),
								Settings.coordinate_year, current_year, out ARReal, out DREal, out input_is_correct, out mistake_information);
							if (!input_is_correct)
							{
								log.Add("При попытке пересчитать склонение источника " + WP.Name + " на " + current_year + " г. произошла ошибка:");
								log.Add(mistake_information);
								input_is_correct = true;
							}
							else
							{
								for (int i = 1; i <= BSA_parameters.band_quantity_in_one_beam;i++ )
								{
									double effective_flux = BSA_flux * Correction_for_this_source(DREal, i);
									if (!(effective_flux < min_observation_flux_Jan))
									{
										WP.flux = effective_flux;
										BSA_parameters.BSA3_band band;
										BSA_parameters.Nearest_bands_had_this_number(DREal, i, out band, out input_is_correct, out mistake_information);
										if (!input_is_correct)
										{
											log.Add("При попытке найти полосу, ближайшую к склонению " + Astrometry.Coordinate_for_print(DREal) + " произошла ошибка:");
											log.Add(mistake_information);
											input_is_correct = true;
										}
										else
										{
											//Блок добавления источника в нужную полосу.
											int index = band.index;
											Calibration_list_by_bands[index].sources.Add(WP);
											balloon_have_encountered = true;
										}//else
									}//if( effective_flux >= min_observation_flux_Jan)
								}//for( int i =1;i<=BSA_parameters.band_quantity_in_one_beam;i++)
							}//else
						}//if( WP.Workpiece_is_sucesfully_maked)
					}//if( match.Success)
				}//foreach( string s in Calibration_List_lines)

				//Возможно, файл оказался повреждён, или в нем есть ошибка. Если это так...
				if (!balloon_have_encountered)
				{
					input_is_correct = false;
					log.Add("Не было найдено ни одного пригодного для калибровки источника.");
					return;
				}

				//Теперь создается файл, в котором указаны калибровки.
				StreamWriter sw = null;
				string adress = Settings.way_to_exe_file_directory + "\\Calibration_list_by_bands.txt";
				try
				{
					File.Delete(adress);
					sw = new StreamWriter(adress);
				}
				catch
				{
					input_is_correct = false;
					log.Add("Не удалось создать файл по адресу " + adress);
					return;
				}
				//Запись заголовка
				sw.WriteLine("В этом файле для каждой полосы диаграммы направленности указан список источников, по которым она калибруется.");
				sw.WriteLine("Указывается имя источника, координаты на " + current_year + " г. и эффективный поток в Янских.");
				sw.WriteLine("Эффективный поток рассчитывается следующим образом.");
				sw.WriteLine("Из файла Calibration_list.txt берется поток в Янских на частоте БСА, рассчитанный по данным каталогов.");
				sw.WriteLine("Определяется ближайшая к нему полоса, имеющая в своем луче номер 1, затем ближайшая к нему полоса, имеющая в своем луче номер 2,");
				sw.WriteLine("и так до номера " + BSA_parameters.band_quantity_in_one_beam + ".");
				sw.WriteLine("Поток умножается на поправку, зависящую от полосы, и результат умножения - эффективный поток в данной полосе.");
				sw.WriteLine("Источники с эффективным потоком <" + min_observation_flux_Jan + " Ян не приводятся, т.к. по ним нельзя калиброваться.");
				//Блок записи строчек.
				for (int i = 0; i < Calibration_list_by_bands.Length;i++ )
				{
					sw.WriteLine(Calibration_list_by_bands[i].band.inscription);
					for (int j = 0; j < Calibration_list_by_bands[i].sources.Count; j++)
					{
						sw.WriteLine(Calibration_list_by_bands[i].sources[j].Inscription);
					}
					sw.WriteLine();
				}
				sw.Close();
				return;

			}//internal static void Calibration_list_by_bands_create(int current_year,out bool input_is_correct,out List<string> log)

			//Метод возвращает список источников, по которым калибруется данная полоса.
			internal static List<Source.Source_workpiece> Calibration_sources_for_this_bands(BSA_parameters.BSA3_band band, out bool input_is_correct, out string mistake_information)
			{
				input_is_correct = true;
				mistake_information="";
				if (band.modul_number == 0)
				{
					input_is_correct = false;
					mistake_information = "Методу передана несформированная полоса.";
					return null;
				}
				return Calibration_list_by_bands[band.index].sources;
			}
		}
	}
}
