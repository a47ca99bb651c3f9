/*
 * Reads the band-selection prescription for either the main or the additional band set from a
 * range of text lines, checks it, and stores the result in this struct's fields; it also provides
 * two astrometry routines. Variant_choise collects every command by regular expression and checks
 * that exactly one selection method is used with its arguments in range. For explicit
 * modul/beam/band lists it also turns each listed band into a band object. Any failure returns
 * early with messages in log and leaves the stored results as they were. The stored method, band
 * count, distance in arc seconds and band list are then read through properties, and the list
 * properties hand out copies. Precess moves right ascension and declination between two years
 * using fixed linear rates after range checks, and Coordinates_from_apparent_culmination_moment
 * turns a culmination sample index into right ascension and passes it to Precess.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Windows.Forms;


namespace bsaips
{
	public partial class Form1 : Form
	{
		public static partial class BSA_parameters
		{
			//подзапись множества параметров для возможности генерации разнородных наборов полос
			internal partial struct Declination_diapason_and_bands
			{
				//в процессе формирования подзаписи происходит обработка входных данных
				//порядок системы команд, способы вырезания полос и строки, с которыми работает клавиша Help,
				//задаются вручную в этой процедуре. Не самое гибкое реализация.
				//эта процедура работает для формирования основного и дополнительного набора полос
				//вся информация заносится в выходные переменные
				void Variant_choise(List<string> input_string_collection, //информация из файла, команды которого интерпретируются
				                    Source.General_or_add_band_set general_or_add_band_set, //основной или дополнительный набор
				                    int start_index, int end_index, //границы поиска информации
				                    out Boolean input_is_correct, //результат интерпретации входной информации
				                    out List<string> log)    //в этой коллекции будут сообщения об ошибках или успешном завершении
				{
					// Every exit sets input_is_correct and log first. All early returns come
					// before the final block that writes the general or additional fields, so only
					// a prescription that passes every check is stored.
					input_is_correct = true;
					log = new List<string>();
					string string_general, str;
					Band_set_variants band_set_variant = new Band_set_variants(); //способ задания полос
					band_set_variant = Band_set_variants.none;  //если ни одна из строк не прочитана, переменная содержит отсутствие варианта
					int band_quantity = 0;    //количество полос, в случае, если указано количество полос, которые нужно вырезать
					// distance is read in arc minutes, converted to arc seconds before it is
					// stored, and stays 0 for methods that use no distance.
					double distance = 0;
					
					//возможные варианты строчек; а также коллекции для хранения того, что найдено в файле
					Regex nearest_re = new Regex(@"\bnearest\s*:\s*\d+");
					// Each pattern has its own list that collects every match across the scanned
					// lines; the counts of these lists, not their values, drive the consistency
					// checks below. Only nearest_re has a word boundary, so a token such as
					// dist_nearest: 3 is collected by dist_nearest_re alone.
					List<string> nearest = new List<string>();
					Regex distance_re = new Regex(@"distance\s*:\s*\d+");
					List<string> distance_ = new List<string>();
					Regex dist_nearest_re = new Regex(@"dist_nearest\s*:\s*\d+");
					List<string> dist_nearest = new List<string>();
					Regex location_re = new Regex(@"location\s*:\s*\d+");
					List<string> location = new List<string>();
					Regex next_re = new Regex(@"next\s*:\s*\d+");
					List<string> next = new List<string>();
					Regex modul_re = new Regex(@"modul\s*:\s*\d+");
					List<string> modul = new List<string>();
					Regex beam_re = new Regex(@"beam\s*:\s*\d+");
					List<string> beam = new List<string>();
					// Accepts either the word all or a comma-separated run of numbers and
					// hyphenated ranges, for example general_band_set_sum_as_set: 1,3-5, with
					// spaces allowed around the numbers and trailing commas allowed.
					Regex band_re = new Regex(@"general_band_set_sum_as_set\s*:\s*(all|(\s*\d+\s*(-\s*\d+)*,*)+)");
					List<string> band_list = new List<string>();
					List<BSA3_band> BSA3_band_list = new List<BSA3_band>();
					
					
					
					// Inserted into messages so the user can tell whether the main or the
					// additional set is at fault.
					string designation_general_add = " основного ";
					if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set) designation_general_add = " дополнительного ";
					
					// The band limit N used below is 6 unless the chosen data type is long_data.
					// Band counts may reach N×8 (48 for N=6), and band numbers may reach N+1,
					// where N+1 stands for every band.
					int band_quantity_in_BSA3_observation_mode_long_data = 6;
					//для BSA3 и BSA3_long количество полос принципиально различается
					if (BSA_parameters.choosed_data_type == Date_type.long_data) band_quantity_in_BSA3_observation_mode_long_data =
						band_quantity_in_long_data;

					
					if (input_string_collection == null || input_string_collection.Count == 0)
					{
						input_is_correct = false;
						log.Add("Конструктору передана пустая или неинициализированная коллекция строк.");						
						return;
					}
					
					
					// Both indices must be below Count; for a 10-line collection an end_index of
					// 10 is rejected here rather than indexing past the end in the loop.
					if (start_index >= input_string_collection.Count || end_index >= input_string_collection.Count)
					{
						input_is_correct = false;
						log.Add("Границы, в которых предлагается искать предписание для"+designation_general_add+" луча, выходят за рамки исходной коллекции.");
						string_general = "вероятно, возникли проблемы с поиском кодового слова ";
						if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
							string_general += "general_band_set";
						else string_general += "add_band_set";
						log.Add(string_general);
						return;
					}
					
					
					//для случаев, когда input_string_collection входит в файл в обратном порядке,
					//нужно сделать попытку перевернуть start_index и end_index. Тогда все будет работать
					if (start_index > end_index)
					{
						int exchanger = start_index; start_index = end_index; end_index = exchanger;
					}

					
					//считываем строки и ищем в них кодовые слова
					for (int i = start_index; i <= end_index; i++)
					{
						// Null lines, blank lines and lines whose first non-space character is !
						// are skipped. The same comment rule is applied again when the numbers
						// branch rebuilds the text.
						str = input_string_collection[i];
						if (str == null) continue;

						//пустые строки или строки с комментариями нам тоже следует пропустить;
						//для этого удалим все пробельные символы в начале строки
						str = str.TrimStart();
						//если теперь строка являстя пустой или является комментарием, то переходим дальше		
						if (str == "" || str[0] == '!') continue;
	
						//существует вероятность того, что в одну строку входят несколько кодовых слов
						//поэтому проверяем, содержатся ли они в строке несколько раз
						MatchCollection mc = nearest_re.Matches(str);
						// Every match in a line is kept, so 'nearest: 2 nearest: 3' adds two
						// entries and later fails the single-method check.
						foreach(Match m in mc)	nearest.Add(m.ToString());

						mc = distance_re.Matches(str);
						foreach(Match m in mc)	distance_.Add(m.ToString());
						
						mc = dist_nearest_re.Matches(str);
						foreach(Match m in mc)	dist_nearest.Add(m.ToString());

						mc = location_re.Matches(str);
						foreach(Match m in mc)	location.Add(m.ToString());	
						
						mc = next_re.Matches(str);
						foreach(Match m in mc)	next.Add(m.ToString());	

						mc = modul_re.Matches(str);
						foreach(Match m in mc)	modul.Add(m.ToString());
						
						mc = beam_re.Matches(str);
						foreach(Match m in mc)	beam.Add(m.ToString());
						
						mc = band_re.Matches(str);
						foreach(Match m in mc)	band_list.Add(m.ToString());
					}


					//иногда встречается (недоработка в конструкторе?) формирование дополнительного набора полос в
					//соответствии с предписанием для основного набора
					if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set && next.Count > 0)
					{
						// next picks bands left out of the main set, so it has no meaning for the
						// main set itself and is refused there.
						input_is_correct = false;
						log.Add("В предписании для основного набора полос присутствуют следующие строки:");
						log.AddRange(next);
						log.Add("Предписание для основного набора полос не может содержать команды 'next', она предназначена для дополнительного.");
						return;
					}



			
					//проверка того, что задано одно направление
					int instruction_amount = nearest.Count + next.Count + location.Count;
					// instruction_amount counts how many distinct methods were given. Each
					// nearest, next or location line counts once, a distance/dist_nearest pair
					// counts once, and any modul, beam or band lines together count once. For
					// example, 'distance: 5' with 'dist_nearest: 3' gives 1, while 'nearest: 2'
					// plus 'location: 5' gives 2.
					instruction_amount += System.Math.Max(dist_nearest.Count, distance_.Count);
					//если хотя бы одно из этих значений больше нуля, то задано последовательность лучей или полос
					if (modul.Count > 0 || beam.Count > 0 || band_list.Count > 0) instruction_amount++;
			
					// Zero means nothing usable was found in the range; the log tells the user
					// where the prescription has to sit.
					if (instruction_amount == 0)
					{
						input_is_correct = false;
						log.Add("В файле не найдено предписания для "+designation_general_add+" набора полос.");
						if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
						{
							log.Add("Оно должно распологаться после строки с кодовым словом 'general_band_set',");
							log.Add("но до строки с кодовым словом 'add_band_set'");
						}
						else
							log.Add("Оно должно распологаться после строки с кодовым словом 'add_band_set'");
						
						log.Add("и не начинаться с восклицательного знака, который маркирует комментарий");
						return;
					}
					
					// Above one means mixed or repeated commands; all collected lines are echoed
					// so the user can see the conflict.
					if (instruction_amount > 1)
					{
						input_is_correct = false;
						log.Add("В предписании для "+designation_general_add+" набора полос найдены следующие строки:");
						log.AddRange(nearest);
						log.AddRange(dist_nearest);
						log.AddRange(distance_);
						log.AddRange(location);
						log.AddRange(next);
						log.AddRange(modul);
						log.AddRange(beam);
						log.AddRange(band_list);
						log.Add("Предписание не может содержать несколько разнородных команд.");
						log.Add("Выберите один способ в соответствии с описанным в файле синтаксисом");
						return;
					}
					
					// distance and dist_nearest only work as a pair. After the count check each of
					// them occurs at most once, so these two tests catch a lone half.
					if (dist_nearest.Count > 0 && distance_.Count == 0)
					{
						input_is_correct = false;
						log.Add("В предписании для "+designation_general_add+" набора полос найдено количество полос, ближайших начиная с заданного расстояния:");
						log.AddRange(dist_nearest);
						log.Add("Однако не найдено самого расстояния.");
						log.Add("Задайте расстояние в угловых минутах, например 'distance: 10'");
						log.Add("Расстояние должно быть целым числом.");
						return;
					}
				
					if (dist_nearest.Count == 0 && distance_.Count > 0)
					{
						input_is_correct = false;
						log.Add("В предписании для "+designation_general_add+" набора полос найдено расстояние, начиная с которого, нужно вырезать несколько ближайших полос:");
						log.AddRange(distance_);
						log.Add("Однако не найдено количество полос.");
						log.Add("Задайте количество полос, например 'dist_nearest: 3'");
						return;
					}
					
					//может существовать только одна из команд, задающая имена лучей и полос, которые нужно вырезать
					if (modul.Count > 0 || beam.Count > 0 || band_list.Count > 0)
					{
						// The explicit-list method needs at least one modul line, one beam line
						// per band line, and no more modul lines than beam lines; for example, two
						// modules need at least two beams.
						if (modul.Count == 0)
						{
							input_is_correct = false;
							log.Add("В предписании для "+designation_general_add+" набора полос найдены следущие строки, описывающие номера лучей или полос:");
							log.AddRange(beam);
							log.AddRange(band_list);
							log.Add("Однако не найдено ни одной строки, задающей номер молуля.");
							log.Add("Введите строку, задающую номер модуля, например 'modul: 1'");
							return;
						}
						
						if (beam.Count != band_list.Count)
						{
							input_is_correct = false;
							log.Add("В предписании для "+designation_general_add+" набора полос найдены следущие строки, описывающие номера лучей:");
							log.AddRange(beam);
							log.Add("и следущие строки, описывающие номера полос:");
							log.AddRange(band_list);
							log.Add("Количество команд 'beam:' и  'general_band_set_sum_as_set:' должно совпадать,");
							log.Add(" т.к. номера полос задаются по одному разу на луч.");
							return;
						}
						
						if (modul.Count > beam.Count)
						{
							input_is_correct = false;
							log.Add("В предписании для "+designation_general_add+" набора полос найдены следущие строки, описывающие номера модулей:");
							log.AddRange(modul);
							log.Add("и следущие строки, описывающие номера лучей:");
							log.AddRange(beam);
							log.Add("Для каждого указанного модуля должен быть указан хотя бы один луч.");
							return;
						}
						
					}
					

					//набор полос сформируен разумным способом
					inscription.Add("Предписание для"+designation_general_add+"набора полос:");	
					// By this point the heading has already been added to inscription, so a later
					// failure still leaves it there. number takes the first run of digits, so
					// 'nearest: 12' yields 12.
					Regex number = new Regex(@"\d+");
			
					// Only one branch runs, tried in the order nearest, next, distance, location,
					// then explicit lists. The checks above leave at most one of these methods
					// present.
					if (nearest.Count > 0)
					{
						band_set_variant = Band_set_variants.nearest;
						Match M = number.Match(nearest[0]);
						band_quantity = int.Parse(M.ToString());
						// Counts must lie in 1..N×8; with N=6, 'nearest: 49' and 'nearest: 0' are
						// both refused.
						if (band_quantity == 0 || band_quantity > band_quantity_in_BSA3_observation_mode_long_data * 8)
						{
							input_is_correct = false;
							log.Add("В предписании для "+designation_general_add+" набора полос присутствует строка");
							log.Add(M.ToString());
							log.Add("Источник не может быть вырезан из "+band_quantity+" ближайших полос.");
							return;
						}
						inscription.Add("Считать "+band_quantity+" ближайших к источнику попарно различных полос.");
					}
					else
					if (next.Count > 0)
					{
						band_set_variant = Band_set_variants.next;
						Match M = number.Match(next[0]);
						band_quantity = int.Parse(M.ToString());
						if (band_quantity == 0 || band_quantity > band_quantity_in_BSA3_observation_mode_long_data * 8)
						{
							input_is_correct = false;
							log.Add("В предписании для "+designation_general_add+" набора полос присутствует строка");
							log.Add(M.ToString());
							log.Add("Источник не может быть вырезан из "+band_quantity+" полос.");
							return;
						}
						inscription.Add("Считать "+band_quantity+
						                "попарно различных полос, ближайших к источнику среди тех, что не вошли в основной набор.");
					}
					else
					if (distance_.Count > 0)
					{
						band_set_variant = Band_set_variants.distance;
						Match M = number.Match(distance_[0]);
						distance = int.Parse(M.ToString());
						// Distances must lie in 1..600 arc minutes.
						if (distance == 0 || distance > 600)  //600 = 10 градусов
						{
							input_is_correct = false;
							log.Add("В предписании для "+designation_general_add+" набора полос присутствует строка");
							log.Add(M.ToString());
							log.Add("Минимальное расстояние не может быть равно "+distance+" угловых минут.");
							return;
						}
						// dist_nearest[0] exists here because the pairing check above guaranteed
						// it.
						M = number.Match(dist_nearest[0]);
						band_quantity = int.Parse(M.ToString());
						if (band_quantity == 0 || band_quantity > band_quantity_in_BSA3_observation_mode_long_data * 8)
						{
							input_is_correct = false;
							log.Add("В предписании для "+designation_general_add+" набора полос присутствует строка");
							log.Add(M.ToString());
							log.Add("Источник не может быть вырезан из "+band_quantity+" полос.");
							return;
						}
						inscription.Add("Считать "+band_quantity+
						                "попарно различных полос, ближайших к источнику среди тех, что находятся от него" +
						                " на расстоянии не менее "+distance+" угловых минут.");
						// The stored value is in arc seconds: 10 arc minutes become 600.
						distance *= 60;  //переход к угловым секундам
					}
					else
					if (location.Count > 0)
					{
						band_set_variant = Band_set_variants.location;
						Match M = number.Match(location[0]);
						distance = int.Parse(M.ToString());
						if (distance == 0 || distance > 600)  //600 = 10 градусов
						{
							input_is_correct = false;
							log.Add("В предписании для "+designation_general_add+" набора полос присутствует строка");
							log.Add(M.ToString());
							log.Add("Расстояние не может быть равно "+distance+" угловых минут, это слишком много.");
							return;
						}
						inscription.Add("Считать все полосы, находящиеся не дальше "+distance+" угловых минут от источника.");
						distance *= 60;  //переход к угловым секундам
					}
					else
					{
						int n1, n2;
						// The register number is looked up for both ends of the declination range.
						// When a lookup fails, the sign decides: a positive declination gives 1,
						// otherwise 2. Both ends must give the same number, because every band
						// built below uses n1.
						n1 = Registrator_number(delta_begin_sec, out input_is_correct, out string_general);
						if (!input_is_correct) { if (delta_begin_sec > 0) n1 = 1; else n1 = 2; }
						n2 = Registrator_number(delta_end_sec, out input_is_correct, out string_general);
						if (!input_is_correct) { if (delta_end_sec > 0) n2 = 1; else n2 = 2; }
						
						if (n1 != n2)
						{
							input_is_correct = false;
							string_general = "Ближайшие регистраторы для склонений "+ Astrometry.Coordinate_for_print(delta_begin_sec);
							string_general += " и "+Astrometry.Coordinate_for_print(delta_end_sec)+" имеют разные номера.";
							log.Add(string_general);
							log.Add("Такой широкий диапазон склонений нельзя вырезать по одному и тому же явно заданному номеру луча.");
							log.Add("Ограничьте этот диапазон, а для всех остальных склонений задайте другие способы вырезания.");
							return;
						}
						
						
						// All non-comment lines are joined into one string with leading spaces, so
						// commands may share or span lines and are read in text order.
						str = "";
						for (int i = start_index; i <= end_index; i++)
							if (input_string_collection[i] != null && !input_string_collection[i].TrimStart().StartsWith("!")) str += " "+input_string_collection[i];
						char[] delimiters = new char[]{':', ' '};
						// Splitting on colons and spaces yields tokens such as 'modul' and '1'.
						// The scan stops at the first token ending in modul, and it fails if a
						// beam or band keyword token comes earlier.
						string[] substring = str.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
						foreach (string s in substring)
						{
							if (s.Length > 4 && s.Substring(s.Length-5) == "modul") break;
							if (s.Length > 3 && s.Substring(s.Length-4) == "beam")
							{
								input_is_correct = false;
								log.Add("В предписании для "+designation_general_add+" набора полос слово 'beam'");
								log.Add("встречается раньше строки");
								log.Add(modul[0]);
								log.Add("Луч не может быть задан раньше модуля.");
								return;
							}
							if (s.Length > 26 && s.Substring(s.Length-27) == "general_band_set_sum_as_set")
							{
								input_is_correct = false;
								log.Add("В предписании для "+designation_general_add+" набора полос слово 'general_band_set_sum_as_set'");
								log.Add("встречается раньше строки");
								log.Add(modul[0]);
								log.Add("Полосы не могут быть заданы раньше модуля.");
								return;
							}
						}
												
						string[] str_general = Servis.Split_from_regex_without_empty_strings(modul_re, str);

						int j;
						// j offsets piece indices against the modul list: with j = 1, piece 1
						// pairs with modul[0], piece 2 with modul[1], and piece 0 is not read.
						if (str.Substring(modul[0].Length) != modul[0]) j = 1; else j = 0;
						for(int i = j; i < str_general.Length; i++)
						{
							string beam_band = str_general[i];
							substring = beam_band.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
							foreach (string s in substring)
							{
								// Inside one module piece, a band keyword must not come before the
								// first beam token.
								if (s.Length > 3 && s.Substring(s.Length-4) == "beam") break;
								if (s.Length > 26 && s.Substring(s.Length-27) == "general_band_set_sum_as_set")
								{
									input_is_correct = false;
									log.Add("В строке");
									log.Add(s);
									log.Add("слово 'general_band_set_sum_as_set' встречается раньше описания луча");
									log.Add("Полосы не могут быть заданы раньше луча.");
									return;
								}
							}
							// Every module piece needs at least one beam command.
							if (!beam_re.IsMatch(beam_band))
							{
								input_is_correct = false;
								log.Add("В строке");
								log.Add(modul[i-j]+beam_band);
								log.Add("Не найдено описание луча.");
								log.Add("Задайте описание луча, например 'beam: 1'.");
								return;
							}
							Match M = number.Match(modul[i-j]);
							int module_number;
							module_number = int.Parse(M.ToString());
							// Module numbers 1..6 are accepted, so 'modul: 7' is refused; beam
							// numbers are checked against 1..8 below.
							if (module_number == 0 || module_number > 6)
							{
								input_is_correct = false;
								log.Add("Найдена строка");
								log.Add(modul[i-j]);
								log.Add("Модуль должен иметь номер от 1 до "+6);
								return;
							}
							// Beam command texts are kept in order, so piece i1 of the split pairs
							// with string_general_beam[i1-k], with k used the same way as j above.
							MatchCollection mc_beam = beam_re.Matches(beam_band);
							List<string> string_general_beam = new List<string>(mc_beam.Count);
							foreach (Match m in mc_beam) string_general_beam.Add(m.ToString());
							
							string[] beam_band_string_general = Servis.Split_from_regex_without_empty_strings(beam_re, beam_band);
							int k;
							if (beam_band.Substring(beam[0].Length) != beam[0]) k = 1; else k = 0;
							for (int i1 = k; i1 < beam_band_string_general.Length; i1++)
							{
								M = number.Match(string_general_beam[i1-k]);
								int beam_number;
								beam_number = int.Parse(M.ToString());
								if (beam_number == 0 || beam_number > 8)
								{
									input_is_correct = false;
									log.Add("Найдена строка");
									log.Add(beam[i1-k]);
									log.Add("Луч должен иметь номер от 1 до "+8);
									return;
								}
								string band_str = beam_band_string_general[i1];
								
								// Each beam piece must carry exactly one band list; finding none
								// or finding two are both rejected.
								MatchCollection mc = band_re.Matches(band_str);
								if (mc.Count == 0)
								{
									input_is_correct = false;
									log.Add("В строке");
									log.Add(string_general_beam[i1-k]+band_str);
									log.Add("Не найдено описание полос.");
									return;
								}
								
								List<string> band_string_general = new List<string>();
								foreach (Match m in mc) band_string_general.Add(m.ToString());
								
								if (mc.Count > 1)
								{
									input_is_correct = false;
									log.Add("В строке");
									log.Add(string_general_beam[i1-k]+band_str);
									log.Add("Найдено более одного описания полос:");
									log.AddRange(band_string_general);
									return;
								}
								
								List<int> all_band_numbers = new List<int>();
								// Splitting on colon and comma leaves the keyword at index 0 and
								// the items from index 1: 'general_band_set_sum_as_set: 1,3-5,2'
								// gives ' 1', '3-5' and '2'.
								string[] numbers = band_string_general[0].Split(new char[]{':',','});
								Regex r = new Regex("all");
								// 'all' is stored as the single value N+1, the same marker used
								// below whenever every band is covered.
								if (r.IsMatch(numbers[1]))
								{
									all_band_numbers = new List<int>();
									all_band_numbers.Add(band_quantity_in_BSA3_observation_mode_long_data + 1);
								}
								else
								{
									//в эту строку могут входить перечисления номеров полос или диапазоны
									List<string> problem_string = new List<string>();
									for (int number_index = 1; number_index < numbers.Length; number_index ++)
									{
										try
										{
											// int.Parse accepts surrounding spaces, so plain
											// numbers are taken here. Items with a hyphen throw
											// and are saved in problem_string as ranges; an empty
											// item left by a trailing comma also lands there and
											// then fails as an unreadable range.
											int one_number = int.Parse(numbers[number_index]);
											if (one_number < 1 || one_number > band_quantity_in_BSA3_observation_mode_long_data+1)
											{
												input_is_correct = false;
												log.Add("В строке");
												log.Add(beam_band);
												log.Add("Найден номер полосы, равный "+one_number);
												log.Add("номер полосы должен иметь значение от 1 до "+(band_quantity_in_BSA3_observation_mode_long_data+1));
												return;
											}
											// A single N+1 clears everything and stops reading, so
											// any ranges collected so far are dropped as well.
											if (one_number == band_quantity_in_BSA3_observation_mode_long_data+1)
											{
												all_band_numbers = new List<int>();
												all_band_numbers.Add(band_quantity_in_BSA3_observation_mode_long_data+1);
												problem_string.Clear();
												break;
											}
											// Duplicates are ignored, so '2,2' adds band 2 only
											// once.
											if (!all_band_numbers.Contains(one_number)) all_band_numbers.Add(one_number);
										}
										catch
										{
											problem_string.Add(numbers[number_index]);
										}
									}
									
									
									foreach (string one_numbers in problem_string)
									{
										// Each range is read as the two numbers around the hyphen;
										// '5-3' is later swapped to 3..5.
										numbers = one_numbers.Split(new char[]{'-'});
										int one_number = 0;
										int second_number = 0;
										try
										{	one_number = int.Parse(numbers[0]);
											second_number = int.Parse(numbers[1]);
										}
										catch
										{
											input_is_correct = false;
											log.Add("По каким-то причинам строка ");
											log.Add(one_numbers);
											log.Add("была воспринята как диапазон номеров полос, но ее не удается прочитать таким образом.");
											return;
										}
										// Both ends must lie in 1..N+1; if either equals N+1, the
										// whole set becomes the all-bands marker.
										if (!(one_number >= 1 && one_number <= band_quantity_in_BSA3_observation_mode_long_data+1 &&
											second_number >= 1 && second_number <= band_quantity_in_BSA3_observation_mode_long_data+1))
										{
											input_is_correct = false;
											log.Add("В строке");
											log.Add(beam_band);
											log.Add("Найден диапазон полос "+one_numbers);
											log.Add("номер полосы должен иметь значение от 1 до "+(band_quantity_in_BSA3_observation_mode_long_data+1));
											return;
										}
										if (one_number == band_quantity_in_BSA3_observation_mode_long_data+1 ||
										    second_number == band_quantity_in_BSA3_observation_mode_long_data+1)
										{
											all_band_numbers = new List<int>();
											all_band_numbers.Add(band_quantity_in_BSA3_observation_mode_long_data+1);
											break;
										}
										if (one_number > second_number)
										{
											int exchange_number = one_number;
											one_number = second_number;
											second_number = exchange_number;
										}
										for (int number_index = one_number; number_index <= second_number; number_index ++)
											if (!all_band_numbers.Contains(number_index)) all_band_numbers.Add(number_index);
										// Full coverage collapses to the marker: with N=6, '1,2'
										// and then '3-6' reach six distinct bands and become {7}.
										// This test runs only after a range, so listing
										// 1,2,3,4,5,6 one by one keeps six entries.
										if (all_band_numbers.Count == band_quantity_in_BSA3_observation_mode_long_data)
										{
											all_band_numbers = new List<int>();
											all_band_numbers.Add(band_quantity_in_BSA3_observation_mode_long_data+1);
											break;
										}
									}
								}
								//по результату обработки строки all_band_numbers содержит номера полос, которые нужно задействовать
								//теперь заносим информацию в выходные переменные
								foreach (int n_band in all_band_numbers)
								{
									// One band object is built per number, all with register n1
									// and the current module and beam. The first failure logs that
									// band and returns, so the partial list is never stored.
									BSA3_band_list.Add(BSA3_band_return
									                   (n1, module_number, beam_number, n_band,
									                    out input_is_correct, out string_general));
									if (!input_is_correct)
									{
										log.Add("При попытке сформировать следующую полосу:");
										log.Add("Регистратор: "+n1+", модуль: "+module_number+", луч: "+beam_number+", полоса: "+n_band);
										log.Add("Возникли проблемы:");
										log.Add(string_general);
										return;
									}
								}
							}
						}
						// Set only after every module, beam and band has been read without error.
						band_set_variant = Band_set_variants.numbers;
					}
					
					
					//эта часть процедурной подзаписи, формирующей структуру с полосами
					//предназначена только для того, чтобы вывести все, нужное для формирования структуры
					//в выходные переменные
					//этот код - вспомогательный
					//в другие процедуры структура передается в виде готового экземпляра
					if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
					{
						// Results go to the general or the additional fields. The band list is
						// replaced only when it is non-empty, so for count- or distance-based
						// methods the previously stored list stays in place.
						general_band_set_variant = band_set_variant;    //способ задания полос
						if (BSA3_band_list.Count > 0)
						{
							general_band_set = new List<BSA3_band>();
							general_band_set.AddRange(BSA3_band_list);
						}
						band_quantity_general_band_set = band_quantity;
						// Stored in arc seconds; 0 for nearest, next and explicit lists.
						distance_general_band_set_sec = distance;
					}
					else
					{
						add_band_set_variant = band_set_variant;    //способ задания полос
						if (BSA3_band_list.Count > 0)
						{
							add_band_set = new List<BSA3_band>();
							add_band_set.AddRange(BSA3_band_list);
						}
						band_quantity_add_band_set = band_quantity;
						distance_add_band_set_sec = distance;
					}
				}

				
				
				//константы и методы доступа для закрытых переменных. формирователь заполняет их значениями
				//вызывайте их, чтобы получить информацию об исполнении предписаний для вырезания полос

				//общий набор полос
				internal Band_set_variants General_band_set_variant
				{ get { return general_band_set_variant; } }
				internal int Band_quantity_general_band_set
				{ get { return band_quantity_general_band_set; } }
				/// <summary>
				/// Arc seconds; 0 when the method uses no distance.
				/// </summary>
				internal double Distance_general_band_set_sec
				{ get { return distance_general_band_set_sec; } }
				/// <summary>
				/// Returns a new list holding the stored bands, so adding or removing items in it
				/// does not change the stored set.
				/// </summary>
				internal List<BSA3_band> General_band_set_clone
				{ get {
					List<BSA3_band> general_band_set_copy = new List<BSA3_band>();
					general_band_set_copy.AddRange(general_band_set); return general_band_set_copy; } }
						
				//дополнительный набор полос
				internal Band_set_variants Add_band_set_variant
				{ get { return add_band_set_variant; } }
				internal int Band_quantity_add_band_set
				{ get { return band_quantity_add_band_set; } }
				internal double Distance_add_band_set_sec
				{ get { return distance_add_band_set_sec; } }
				/// <summary>
				/// Same copying rule as the general set, applied to the additional set.
				/// </summary>
				internal List<BSA3_band> Add_band_set_clone
				{ get {
					List<BSA3_band> add_band_set_copy = new List<BSA3_band>();
					add_band_set_copy.AddRange(add_band_set); return add_band_set_copy; } }
						
				//комментарий для интерфейса
				internal List<string> Inscription_clone
				{ get { List<string> inscription_copy = new List<string>(inscription.Count);
						// A copy sized to the current message count, so callers cannot add to or
						// remove from the stored inscription.
						inscription_copy.AddRange(inscription); return inscription_copy; } }
				
				
				//возможные варианты вырезания полос
				internal enum Band_set_variants
				{
					numbers, //в явном виде как этого хочет пользователь
					nearest, //несколько полос в порядке очередности к источнику
					next, // несколько полос, ближе всего к источнику, но не входящих в основной набор
					location, //все полосы в заданной близости к источнику
					distance, //как location, но с ограничением на минимальное расстояние до источника
					/// <summary>
					/// The starting value of the local variant in Variant_choise; every successful
					/// path replaces it before anything is stored.
					/// </summary>
					none
				}
				
			}
			
			
			/// <summary>
			/// Only long_data is tested in Variant_choise, where it switches the band limit N.
			/// </summary>
			internal enum Date_type
			{
				long_data,
				short_data,
				RK16,
				strange
			}
			
		}

		internal static partial class Astrometry
		{
			//прибавка к всемирному времени в целых часах для московского времени
			internal const int addition_to_UT_hour = 4;
			//долгота Пущино, градусы восточной долготы
			internal const Double Pushchino_longitude_degree = 37.6325;
			//количество звездных секунд в одной солнечной секунде
			internal const Double star_second_quantity_in_1_solar_second = 1.0027379;
			//астрономическая единица в метрах
			internal const Double AU_meter = 1.496e+11;
			
			
			
			/// <summary>
			/// Shifts right ascension (seconds of time) and declination (arc seconds) from year_in
			/// to year_out using linear yearly rates. Right ascension gains 46.1″ plus 20″·sin
			/// α·tan δ per year, and declination gains 20″·cos α per year, each multiplied by the
			/// year difference. Invalid input leaves both outputs at 0 and fills
			/// mistake_information.
			/// </summary>
			internal static void Precess
			(Double alpha_in_sec, Double delta_in_sec, //исходные координаты
			 Int32 year_in, Int32 year_out,           //год исходных координат и год выходных координат
			 out Double alpha_out_sec, out Double delta_out_sec, //координаты, приведенные к выходному году
			 out Boolean input_is_correct,    //логическая переменная, в которую заносится результат обработки
			 out string mistake_information	) //текстовый комментарий, в котором передается суть проблемы
			{
				input_is_correct = true;
				mistake_information = "";
				alpha_out_sec = 0;
				delta_out_sec = 0;
				// Years outside 1900..2100 are refused. The checks run in order, so only the first
				// problem found is reported.
				if (year_in < 1900 || year_in > 2100)
				{
					input_is_correct = false;
					mistake_information = "В качестве входного года предложен "+year_in+"-й год. Проверьте корректность введенных данных";
				}
				else
				if (year_out < 1900 || year_out > 2100)
				{
					input_is_correct = false;
					mistake_information = "В качестве выходного года предложен "+year_out+"-й год. Проверьте корректность введенных данных";
				}
				else
				if (alpha_in_sec < -.0001)
				{
					input_is_correct = false;
					mistake_information = "На вход подано отрицательное значение прямого восхождения, равное "+alpha_in_sec+" секунд";
				}
				else
				if (alpha_in_sec > 86401)
				{
					input_is_correct = false;
					mistake_information = "На вход подано значение прямого восхождения, равное "+alpha_in_sec+" секунд, что превышает количество секунд в 24 h";
				}
				else
				if (Math.Abs(delta_in_sec) > 324001)
				{
					input_is_correct = false;
					mistake_information = "На вход подано значение склонения, равное "+delta_in_sec+" секунд, что превышает по модулю количество секунд в 90 градусах";
				}
				
				else if (year_in == year_out)
				{
					alpha_out_sec = alpha_in_sec; delta_out_sec = delta_in_sec; return; //для случаев, когда входной и выходной год совпадают
				}
				else
				{
					const Double addition_angle_speed_par_year = 46.1; //базовая прибавка, в секундах угла в год
					const Double earth_speed_km_in_sec = 20;
					const Double earth_speed_rad_in_sec = earth_speed_km_in_sec * 4.8481368e-06; //в радианах
					const Double addition_angle_speed_rad_par_year = addition_angle_speed_par_year * 4.8481368e-06; //в радианах
					// One second of time is 15 arc seconds, and 4.8481368e-06 is radians per arc
					// second.
					Double alpha_in_rad = alpha_in_sec * 15 * 4.8481368e-06; //из секунд времени в радианы
					Double delta_in_rad = delta_in_sec * 4.8481368e-06;
					Double alpha_out_rad = 0; Double delta_out_rad = 0;
					Double delta_year = year_out - year_in;
					Double alpha_current = alpha_in_rad;
					Double delta_current = delta_in_rad;
					// Two passes are made. The first evaluates the rates at the starting position;
					// the second evaluates them at the midpoint between the start and the first
					// estimate. Example: α=0, δ=0, 2000→2010 gives α out 461″ (about 30.7 s) and δ
					// out 200″ on the first pass, and the second pass barely changes them.
					uint iteration = 0;
					while (iteration < 2) { iteration++;
						alpha_out_rad = alpha_in_rad + (addition_angle_speed_rad_par_year + earth_speed_rad_in_sec *
							Math.Sin(alpha_current)*Math.Tan(delta_current))*delta_year;
						delta_out_rad = delta_in_rad + earth_speed_rad_in_sec * Math.Cos(alpha_current) * delta_year;
						alpha_current = (alpha_out_rad + alpha_in_rad) / 2;
						delta_current = (delta_out_rad + delta_in_rad) / 2;
					}
					
					// 7.2722052e-05 is radians per second of time, that is 15 × 4.8481368e-06.
					alpha_out_sec = alpha_out_rad / 7.2722052e-05;
					delta_out_sec = delta_out_rad / (4.8481368e-06);
					// One wrap each way: −5 s becomes 86395 and 86420.7 becomes 20.7. The 0.1 s
					// margins leave values just outside 0..86400 as they are.
					if (alpha_out_sec < -0.1) alpha_out_sec = 86400 + alpha_out_sec;
					if (alpha_out_sec > 86400.1) alpha_out_sec = alpha_out_sec - 86400;
					return;
				}
				// Reached only after a failed check, with both outputs still 0.
				return;
			}
			
			/// <summary>
			/// Turns a culmination sample index into right ascension for the observation year, then
			/// precesses it together with the given declination to year_of_out_coordinates.
			/// </summary>
			internal static void Coordinates_from_apparent_culmination_moment
			( Double apparent_culmination_point_number, //номер точки расчетной кульминации относительно начала отсчета
			  Double sec_in_one_point, //интервал в секундах между точками
			  Int32 year_of_observation, //год наблюдения
			  Int32 year_of_out_coordinates, //может быть любым другим
			  Double d_year_observ_sec,
			  Double begin_of_observation_in_star_time_sec, //начало наблюдения в секундах звездного времени
			  out Double alpha_out_year_sec, out Double delta_out_year_sec,
			  out Boolean input_is_correct,    //логическая переменная, в которую заносится результат обработки
			  out string mistake_information) //текстовый комментарий, в котором передается суть проблемы
			{
				// Index × seconds per sample gives solar seconds from the start, and the factor
				// 1.0027379 turns them into sidereal seconds: 1000 samples of 0.1 s give
				// 100.27379.
				Double apparent_culmination_point_time_sec = apparent_culmination_point_number * sec_in_one_point * star_second_quantity_in_1_solar_second;
				// Multiplying by 15 and then by 4.8481368e-06 turns seconds of time into radians;
				// despite its name, the value is now an angle.
				apparent_culmination_point_time_sec = apparent_culmination_point_time_sec * 4.8481368e-06 * 15;
				// The start sidereal time is converted the same way so the two angles can be
				// added.
				Double time_sidereal_sec_on_JD0_on_first_network_station_longitude = begin_of_observation_in_star_time_sec * 4.8481368e-06 * 15;
				Double time_sidereal_sec = time_sidereal_sec_on_JD0_on_first_network_station_longitude + apparent_culmination_point_time_sec;
				
				Double delta_year_observ_sec = d_year_observ_sec;
				Double distance_rad = delta_year_observ_sec*4.8481368e-06;
				// These are the coefficients a, b and c of a·x² − b·x + c = 0, built from the
				// given declination and two fixed angles. x is taken as the larger root, (b + √(b²
				// − 4ac)) / 2a.
				Double subradical_expression = Math.Sin(0.956829) * Math.Sin(0.956829) * Math.Cos(0.008436) * Math.Cos(0.008436) + Math.Cos(0.956829) * Math.Cos(0.956829);
				Double free_member = 2*Math.Sin(0.956829) * Math.Cos(0.008436) * Math.Sin(distance_rad);
				Double second_free_member = Math.Sin(distance_rad) * Math.Sin(distance_rad) - Math.Cos(0.956829) * Math.Cos(0.956829);
				Double distance_distance_to_zenith = (free_member + Math.Sqrt(free_member * free_member - 4*subradical_expression*second_free_member))/(subradical_expression*2);
				// The root gives sin Z, and cos Z is taken as non-negative, so atan(tan Z) returns
				// Z within ±90°. Z is then added to the sidereal angle as a correction.
				Double sin_Z = distance_distance_to_zenith * Math.Sin(0.008436)/Math.Cos(distance_rad);
				Double cos_Z = Math.Sqrt(1 - sin_Z*sin_Z);
				Double tan_Z = sin_Z / cos_Z;
				Double time_sidereal_sec_hours = time_sidereal_sec + Math.Atan(tan_Z);
				// Converts back from radians to seconds of time; a single 86400 wrap follows.
				Double time_sidereal_sec_hours_final = time_sidereal_sec_hours/7.2722052e-05;

				//если угол превысил 24 h, то отнимаем полный круг
				if (time_sidereal_sec_hours_final >= 86400) time_sidereal_sec_hours_final -= 86400;

			
				Double alpha_out_hours_star, delta_out_deg_star, alpha_out_hours_extrastar, delta_out_deg_extrastar;
				Coordinate_reduction(time_sidereal_sec_hours_final, out alpha_out_hours_star, out delta_out_deg_star, out alpha_out_hours_extrastar);
				Coordinate_reduction(delta_year_observ_sec, out delta_out_deg_star, out alpha_out_hours_star, out delta_out_deg_extrastar);
				// The computed right ascension and the given declination in arc seconds go from
				// year_of_observation to year_of_out_coordinates. A failed range check is handed
				// straight to the caller through the out parameters.
				Precess
				(time_sidereal_sec_hours_final, delta_year_observ_sec,
				 year_of_observation, year_of_out_coordinates,
				 out alpha_out_year_sec, out delta_out_year_sec,
				 out input_is_correct,    //логическая переменная, в которую заносится результат обработки
				 out mistake_information );	//текстовый комментарий, в котором передается суть проблемы
				if (!input_is_correct) return;
				Coordinate_reduction(alpha_out_year_sec, out alpha_out_hours_star, out delta_out_deg_star, out alpha_out_hours_extrastar);
				Coordinate_reduction(delta_out_year_sec, out delta_out_deg_star, out alpha_out_hours_star, out delta_out_deg_extrastar);
			}
			
		}
		
	}
}
