/*
 * Loads the program's saved options at start-up. Servis.Reading_of_files returns the settings file
 * as the array massiv, and each element is tested against a long series of fixed key substrings. A
 * matching element is then split on tabs or spaces, or searched for a digit, the word "yes" or a
 * mode name, to get the value. Values go either into static fields of Settings or straight into
 * the form's check boxes, radio buttons, text boxes and list boxes, so the form's controls must
 * already exist when this runs. The theoretical spectra directory is read in its own first pass,
 * and the band list box is set last, from the index gathered in the main loop.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6 {
	public partial class Form1 : Form {

		/// <summary>
		/// Keys are matched with Regex.IsMatch, which succeeds when the key text appears anywhere
		/// in the line, so surrounding text does not matter, but a key that is a substring of
		/// another key also fires on that other key's line. Every line is tested against every key,
		/// so a key repeated in the file is applied once per occurrence and the last one wins. The
		/// theoretical spectra directory is the exception: its search stops at the first matching
		/// line.
		/// </summary>
		internal void Setting_load()//Настройки считываются из файла при запуске программы и записываются в переменные формы
		{
			// Used only to decide whether to warn the user; parsing below proceeds whatever its
			// value.
			bool file_is_open;
			string file_name;
			string[] massiv;
			// Tab and space, used for numbers and short values, where key and value may be
			// separated by any mix of blanks: "manual_center_number   42" gives the tokens
			// "manual_center_number" and "42".
			char[] razdelitel = { '\t', ' ' };
			// Tab only, used for directory paths so a path holding spaces stays one token:
			// "standart_way\tC:\My data" splits into "standart_way" and "C:\My data", while
			// splitting on spaces too would cut the path before "data".
			char[] razdelitel2 = { '\t' };
			{//считывание настроек
				// The loops below treat each element of massiv as one line holding a key and its
				// value.
				Servis.Reading_of_files("settings", out massiv, out file_is_open, out file_name);
				// Only a message is shown here; the method does not return, so the loops below
				// still run over whatever massiv the reader produced.
				if (file_is_open == false)
					MessageBox.Show("Settings file not found");
				// One shared, case-sensitive pattern for yes/no options: a line containing "yes"
				// anywhere counts as true, while "Yes", "no" or an empty value count as false.
				Regex yes_check = new Regex("yes");
				{//извлечение пути к папке для теоретических спектров
					// Handled apart from the main loop because it looks only at the first line
					// holding this key. A missing value or a directory that does not exist ends
					// the search with Settings.way_to_theoretical_spectra_directory left at its
					// earlier value, and later lines with the same key are never examined.
					Regex Key_check = new Regex("way_to_theoretical_spectra_directory");
					foreach (string str in massiv) {
						if (Key_check.IsMatch(str)) {
							string[] sub = str.Split(razdelitel2, StringSplitOptions.RemoveEmptyEntries);
							string good = "";
							// Index 1 is the text after the first run of tabs; a line with nothing
							// there raises an index exception, which is caught and ends the
							// search.
							try { good = sub[1]; } catch { break; }
							if (!Directory.Exists(good))
								break;
							// Reached only when the directory exists at load time, so the path
							// stored here named an existing folder when it was read.
							Settings.way_to_theoretical_spectra_directory = good;

							break;
						}
					}
				}
				// Single pass over all lines. Each braced block below tests the current line for
				// its own key, so one line can set several options if it happens to hold several
				// keys.
				foreach (string str in massiv) {//получение настроек об ограничениях визира
					{
						Regex Key_check = new Regex("manual_left_zero_number");
						if (Key_check.IsMatch(str)) {
							string[] sub = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							try {
								// The second token must be a whole integer. A missing token or
								// text that int.Parse rejects is swallowed by the empty catch, and
								// the field keeps the value it had before this method ran; the
								// other three integer limits below follow the same rule.
								Settings.manual_left_zero_number = int.Parse(sub[1]);
							} catch { }
						}
					}
					{
						Regex Key_check = new Regex("manual_right_zero_number");
						if (Key_check.IsMatch(str)) {
							string[] sub = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							try {
								Settings.manual_right_zero_number = int.Parse(sub[1]);
							} catch { }
						}
					}
					{
						Regex Key_check = new Regex("manual_center_number");
						if (Key_check.IsMatch(str)) {
							string[] sub = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							try {
								Settings.manual_center_number = int.Parse(sub[1]);
							} catch { }
						}
					}
					{
						Regex Key_check = new Regex("manual_source_lenght_point");
						if (Key_check.IsMatch(str)) {
							string[] sub = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							try {
								Settings.manual_source_lenght_point = int.Parse(sub[1]);
							} catch { }
						}
					}//------------------------------------закончили с ограничениями визира
					{
						Regex Key_check = new Regex("standart_way");
						if (Key_check.IsMatch(str)) {
							// Split on tabs only, so the stored path may contain spaces; unlike
							// the theoretical spectra directory, this path and the next two are
							// stored without checking that the folder exists.
							string[] sub = str.Split(razdelitel2, StringSplitOptions.RemoveEmptyEntries);
							try {
								Settings.standart_way = sub[1];
							} catch { }
						}
					}
					{
						Regex Key_check = new Regex("initial_directory_for_data_file_open_file_dialog");
						if (Key_check.IsMatch(str)) {
							string[] sub = str.Split(razdelitel2, StringSplitOptions.RemoveEmptyEntries);
							try {
								Settings.initial_directory_for_data_file_open_file_dialog = sub[1];
							} catch { }
						}
					}
					{
						Regex Key_check = new Regex("way_to_result_directory");
						if (Key_check.IsMatch(str)) {
							string[] sub = str.Split(razdelitel2, StringSplitOptions.RemoveEmptyEntries);
							try {
								Settings.way_to_result_directory = sub[1];
							} catch { }
						}
					}
					{
						Regex Key_check = new Regex("first_observation_date");
						if (Key_check.IsMatch(str)) {
							// Expects the tokens key, day, month, year in that order, separated by
							// tabs or spaces: tokens "first_observation_date", "7", "3" and a
							// four-digit year become new DateTime(year, 3, 7).
							string[] sub = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							try {
								int day = int.Parse(sub[1]);
								int month = int.Parse(sub[2]);
								int year = int.Parse(sub[3]);
								// A missing token, a non-number or an impossible combination
								// (DateTime throws for month 13 or for day 31 in a 30-day month)
								// is caught, leaving the previous value in place.
								Settings.first_observation_date = new DateTime(year, month, day);
							} catch { }
						}
					}
					{
						Regex Key_check = new Regex("last_observation_date");
						if (Key_check.IsMatch(str)) {
							string[] sub = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							try {
								int day = int.Parse(sub[1]);
								int month = int.Parse(sub[2]);
								int year = int.Parse(sub[3]);
								Settings.last_observation_date = new DateTime(year, month, day);
							} catch { }
						}
					}
					{
						// Value names are tested in a fixed order, and a line with the key but
						// neither name falls through to Short_data_radiobutton. Setting Checked on
						// one radio button clears the other auto-check buttons that share its
						// container.
						Regex Key_check = new Regex("Data_type_groupBox");
						if (Key_check.IsMatch(str)) {
							Regex RK16_radioButton_checked = new Regex("RK16");
							if (RK16_radioButton_checked.IsMatch(str))
								RK16_radioButton.Checked = true;
							else {
								Regex Long_data_radioButton_checked = new Regex("long_data");
								if (Long_data_radioButton_checked.IsMatch(str))
									Long_data_radioButton.Checked = true;
								else
									Short_data_radiobutton.Checked = true;
							}
						}
					}
					{
						// A line holding the key but none of the three tested names selects
						// Cutting_and_processing_sourse_radioButton.
						Regex Key_check = new Regex("Regime_groupBox");
						if (Key_check.IsMatch(str)) {
							Regex CME_tracing_radioButton_check = new Regex("CME_tracing");
							Regex CME_velocity_radioButton_check = new Regex("CME_velocity");
							Regex Others_actions_radioButton_check = new Regex("Othets_actions");
							if (CME_tracing_radioButton_check.IsMatch(str))
								CME_tracing_radioButton.Checked = true;
							else if (CME_velocity_radioButton_check.IsMatch(str))
								CME_velocity_radioButton.Checked = true;
							else if (Others_actions_radioButton_check.IsMatch(str))
								Others_radioButton.Checked = true;
							else
								Cutting_and_processing_sourse_radioButton.Checked = true;
						}
					}
					{
						// A line holding the key but neither cutting name selects
						// cutting_from_alpha_and_delta_radioButton.
						Regex Key_check = new Regex("source_cutting_mode_selector");
						if (Key_check.IsMatch(str)) {
							Regex coord_check = new Regex("cutting_from_culmination_point_and_beam_number");
							Regex ready_array_check = new Regex("cutting_from_ready_array");
							if (coord_check.IsMatch(str))
								cutting_from_culmination_point_and_beam_number_radioButton.Checked = true;
							else if (ready_array_check.IsMatch(str))
								cutting_from_ready_array_radioButton.Checked = true;
							else
								cutting_from_alpha_and_delta_radioButton.Checked = true;
						}
					}
					{
						// This assignment form both sets and clears the box, so a line with "no"
						// unchecks a box that was checked in the designer.
						Regex Key_check = new Regex("source_list_containts_names");
						if (Key_check.IsMatch(str))
							source_name_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("coordinate_year");
						if (Key_check.IsMatch(str)) {
							// Takes the first run of four digits anywhere in the line:
							// "coordinate_year\t1950" puts "1950" into the text box, while a line
							// without four consecutive digits leaves the text box unchanged.
							Regex year_value_check = new Regex(@"\d\d\d\d");
							Match coordinate = year_value_check.Match(str);
							if (coordinate.Success) {
								coordinate_year_textBox.Text = coordinate.ToString();
							}
						}
					}
					{
						Regex Key_check = new Regex("Band_number_ListBox_SelectedIndex");
						if (Key_check.IsMatch(str)) {
							// \d matches a single digit, the first in the line, so the stored
							// index is always between 0 and 9: "3" gives 3, but "12" gives 1. The
							// value is only stored here; it is range-checked and applied after the
							// loop.
							Regex value_check = new Regex(@"\d");
							Match value = value_check.Match(str);
							if (value.Success) {
								Settings.Band_number_ListBox_SelectedIndex = int.Parse(value.ToString());
							}
						}
					}
					{
						Regex Key_check = new Regex("Svertka_regime");
						if (Key_check.IsMatch(str)) {
							// Same single-digit rule as the band index, but the digit goes into
							// Svertka_regime_listBox.SelectedIndex at once instead of after the
							// loop.
							Regex value_check = new Regex(@"\d");
							Match value = value_check.Match(str);
							if (value.Success) {
								string value2 = value.ToString();
								Svertka_regime_listBox.SelectedIndex = int.Parse(value2);
							}
						}
					}
					{
						// Matching is case-sensitive, so the lower-case key "standart_way" handled
						// above does not trigger this block. Any line holding this key without the
						// text "Standart_way" selects manual file selection.
						Regex Key_check = new Regex("Way_selector");
						if (Key_check.IsMatch(str)) {
							Regex Standart_way_check = new Regex("Standart_way");
							if (Standart_way_check.IsMatch(str))
								Standart_way_radioButton.Checked = true;
							else
								Manual_file_selector_radioButton.Checked = true;
						}
					}
					{
						// Names are tested in order; a line naming neither selects
						// File_selector_by_date_from_form_radioButton.
						Regex Key_check = new Regex("Data_selector");
						if (Key_check.IsMatch(str)) {
							Regex Search_of_source_in_all_files_check = new Regex("Search_of_source_in_all_files");
							if (Search_of_source_in_all_files_check.IsMatch(str)) {
								Search_of_source_in_all_files_radioButton.Checked = true;
							} else {
								Regex Dates_from_file_check = new Regex("Dates_from_file");
								if (Dates_from_file_check.IsMatch(str)) {
									Dates_from_file_radioButton.Checked = true;
								} else {
									File_selector_by_date_from_form_radioButton.Checked = true;
								}
							}
						}
					}
					{
						// This form only ever checks the box. A line with "no" leaves the box as
						// the designer or an earlier line left it, unlike the assignment form used
						// further down.
						Regex Key_check = new Regex("Count_flux");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Flux_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Count_Classic_scint_index");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Classic_scint_index_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Count_Scint_index_from_partial_fragment");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Scint_index_from_partial_fragment_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Count_Scint_index_from_power_spectrum");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Scint_index_from_power_spectrum_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Count_Assimetry_coefficient");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Assimetry_coefficient_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Count_Size_and_turbulence_index");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Size_and_turbulence_index_checkBox.Checked = true;
					}
					{
						// Any value other than one containing "Angle_size" selects
						// Turbulence_index_radioButton.
						Regex Key_check = new Regex("Size_and_turbulence_index_groupBox");
						if (Key_check.IsMatch(str)) {
							Regex Angle_size_radioButton_check = new Regex("Angle_size");
							if (Angle_size_radioButton_check.IsMatch(str)) {
								Angle_size_radioButton.Checked = true;
							} else {
								Turbulence_index_radioButton.Checked = true;
							}
						}
					}
					{
						Regex Key_check = new Regex("Writing_of_source");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Writing_of_source_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Spectr_to_file");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Spectr_to_file_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Picture_of_source");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Picture_of_source_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Picture_of_sourse_groupBox");
						if (Key_check.IsMatch(str)) {
							Regex Height_from_source_check = new Regex("Picture_height_from_sourcse");
							if (Height_from_source_check.IsMatch(str)) {
								Picture_height_from_sourcse_radioButton.Checked = true;
							} else {
								Picture_height_from_signal_radioButton.Checked = true;
							}
						}
					}
					{
						// The second token is copied into the text box as-is, without validation;
						// a line holding only the key gives one token and leaves the text box
						// unchanged.
						Regex Key_check = new Regex("Source_part_in_picture");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Source_part_in_picture_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Marking");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Marking_checkBox.Checked = true;

					}
					{
						Regex Key_check = new Regex("Spectr_drowing");
						if (Key_check.IsMatch(str))
							if (yes_check.IsMatch(str))
								Spectr_drowing_checkBox.Checked = true;

					}
					{
						Regex Key_check = new Regex("Type_parameter_groupBox");
						if (Key_check.IsMatch(str)) {
							Regex Classic_scint_index_check = new Regex("Classic_scint_index");
							Regex Scint_index_from_fragments_check = new Regex("Scint_index_from_fragments");
							Regex Scint_index_from_spectrum_check = new Regex("Scint_index_from_spectrum");
							Regex Jan_check = new Regex("Jan");
							Regex Kelvin_check = new Regex("Kelvin");
							// The first match in this chain wins, so a line naming two choices
							// gets the earlier one. A line naming none falls back to
							// Classic_scint_index_radioButton, the same result as an explicit
							// "Classic_scint_index".
							if (Classic_scint_index_check.IsMatch(str))
								Classic_scint_index_radioButton.Checked = true;
							else if (Scint_index_from_fragments_check.IsMatch(str))
								Scint_index_from_fragments_radioButton.Checked = true;
							else if (Scint_index_from_spectrum_check.IsMatch(str))
								Scint_index_from_spectrum_radioButton.Checked = true;
							else if (Jan_check.IsMatch(str))
								Jan_radioButton.Checked = true;
							else if (Kelvin_check.IsMatch(str))
								Kelvin_radioButton.Checked = true;
							else
								Classic_scint_index_radioButton.Checked = true;
						}
					}
					{
						Regex Key_check = new Regex("Type_relation_groupBox");
						if (Key_check.IsMatch(str)) {
							Regex Ratio_check = new Regex("Ratio");
							Regex Difference_check = new Regex("Difference");
							// "Ratio" is both the first test and the fallback, so only a line
							// containing "Difference" but not "Ratio" selects
							// Difference_radioButton.
							if (Ratio_check.IsMatch(str))
								Ratio_radioButton.Checked = true;
							else if (Difference_check.IsMatch(str))
								Difference_radioButton.Checked = true;
							else
								Ratio_radioButton.Checked = true;
						}
					}
					{
						// Assignment form again: the box ends checked exactly when the line
						// contains "yes".
						Regex Key_check = new Regex("Paraneter_count");
						if (Key_check.IsMatch(str))
							Paraneter_count_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Map_drawing");
						if (Key_check.IsMatch(str))
							Map_drawing_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Event_marking");
						if (Key_check.IsMatch(str))
							Event_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Min_source_quantity_for_event");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								// As with the other text boxes, the value is kept as text; it must
								// be a single token, since anything after the next tab or space is
								// dropped.
								Min_source_quantity_for_event_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Manual_source_choise");
						if (Key_check.IsMatch(str))
							Manual_source_choise_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Automatic_source_select");
						if (Key_check.IsMatch(str))
							Automatic_source_select_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Elong_limit");
						if (Key_check.IsMatch(str))
							Elong_limit_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Min_elong");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Min_elong_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Max_elong");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Max_elong_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Red_checkBox");
						if (Key_check.IsMatch(str))
							Red_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Red_textBox");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Red_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Red_is_marker");
						if (Key_check.IsMatch(str))
							Red_is_marker_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Black_checkBox");
						if (Key_check.IsMatch(str))
							Black_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Black_textBox");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Black_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Black_is_marker");
						if (Key_check.IsMatch(str))
							Black_is_marker_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Green_checkBox");
						if (Key_check.IsMatch(str))
							Green_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Green_min_textBox");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Green_min_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Green_max_textBox");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Green_max_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Green_is_marker");
						if (Key_check.IsMatch(str))
							Green_is_marker_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Blue_checkBox");
						if (Key_check.IsMatch(str))
							Blue_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Blue_min_textBox");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Blue_min_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Blue_max_textBox");
						if (Key_check.IsMatch(str)) {
							string[] value = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							if (value.Length > 1) {
								Blue_max_textBox.Text = value[1];
							}
						}
					}
					{
						Regex Key_check = new Regex("Blue_is_marker");
						if (Key_check.IsMatch(str))
							Blue_is_marker_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Elongation");
						if (Key_check.IsMatch(str))
							Elongation_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("median_filter");
						if (Key_check.IsMatch(str))
							median_filter_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("directory_per_month");
						// Stored in Settings rather than in a control, and true only when the line
						// contains "yes".
						if (Key_check.IsMatch(str))
							Settings.directory_per_month = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Others_elong_count");
						if (Key_check.IsMatch(str))
							Others_elongation_count_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Others_precess_count");
						if (Key_check.IsMatch(str))
							Others_precess_count_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Culmination_time_and_beam_count");
						if (Key_check.IsMatch(str))
							Count_culmination_and_beam_checkBox.Checked = yes_check.IsMatch(str);
					}
					{
						Regex Key_check = new Regex("Others_radioButton");
						if (Key_check.IsMatch(str)) {
							{
								Regex key = new Regex("by_sources");
								if (key.IsMatch(str)) {
									Others_by_sources_radioButton.Checked = true;
								} else {
									Regex key2 = new Regex("by_dates");
									// Reached when "by_sources" is absent. A line naming neither
									// option therefore ends with Others_by_dates_radioButton
									// unchecked and Others_by_sources_radioButton untouched.
									Others_by_dates_radioButton.Checked = key2.IsMatch(str);
								}
							}
						}
					}
					{
						Regex Key_check = new Regex("Scint_index_in_picture_groupBox");
						if (Key_check.IsMatch(str)) {
							{
								Regex key = new Regex("classic");
								if (key.IsMatch(str)) {
									Classic_scint_index_in_picture_radioButton.Checked = true;
								} else {
									Regex key2 = new Regex("fragments");
									if (key2.IsMatch(str)) {
										Scint_index_form_fragment_in_picture_radioButton.Checked = true;
									} else {
										// Any line with the key but neither "classic" nor
										// "fragments" selects
										// None_scint_index_in_picture_radioButton.
										None_scint_index_in_picture_radioButton.Checked = true;
									}
								}
							}
						}
					}
					{
						Regex Key_check = new Regex("Averaging_in_picture_checkBox");
						// Key and "yes" are tested in one condition; like the Count_ blocks, this
						// form can check the box but never clears it.
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Averaging_in_picture_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Averaging_in_picture_textBox");
						if (Key_check.IsMatch(str)) {
							// This split keeps empty entries, unlike the other text-box blocks, so
							// two separators in a row give an empty second token:
							// "Averaging_in_picture_textBox\t\t5" sets the text to "". Reusing
							// massiv does not change which lines are read, because foreach
							// evaluated the array once before the loop began.
							massiv = str.Split(razdelitel);
							try {
								// A line holding only the key has a single token; the resulting
								// index error is swallowed and the text box keeps its text.
								Averaging_in_picture_textBox.Text = massiv[1];
							} catch { }
						}
					}
					{
						Regex Key_check = new Regex("Theoretical_spectra_groupBox");
						if (Key_check.IsMatch(str)) {
							{
								Regex key = new Regex("optimal");
								if (key.IsMatch(str)) {
									Optimal_theoretical_spectr_radioButton.Checked = true;
								} else {
									Regex key2 = new Regex("any");
									if (key2.IsMatch(str)) {
										Any_theoretical_spectr_radiobutton.Checked = true;
									} else
										None_theoretical_spectr_radioButton.Checked = true;
								}
							}
						}
					}
					{
						Regex Key_check = new Regex("Break_frequency_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Break_frequency_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Velocity_by_break_frequency_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Velocity_by_break_frequency_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Velocity_from_theoretical_spectrum_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Velocity_from_theoretical_spectrum_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Break_freaquency_drowing_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Break_freaquency_drowing_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Heliolatitude_of_source_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Heliolatitude_of_source_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Heliolatitude_of_aim_point_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Heliolatitude_of_aim_point_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Theoretical_spectrum_to_file_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Theoretical_spectrum_to_file_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Marking_spectrum_fragment_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Marking_spectrum_fragment_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Spectrum_cut_checkBox");
						if (Key_check.IsMatch(str) && yes_check.IsMatch(str))
							Spectrum_cut_checkBox.Checked = true;
					}
					{
						Regex Key_check = new Regex("Hz_textBox");
						if (Key_check.IsMatch(str))
							try {
								massiv = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
								Hz_textBox.Text = massiv[1];
							} catch { }
					}
					{
						Regex Key_check = new Regex("Spectrum_point_quantity_textBox");
						if (Key_check.IsMatch(str))
							try {
								massiv = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
								Spectrum_point_quantity_textBox.Text = massiv[1];
							} catch { }
					}
					{
						// Tested in the order "always", then "by_distance"; a line with neither
						// selects Never_add_beam_cutting_radioButton.
						Regex Key_check = new Regex("Add_beam_groupBox");
						if (Key_check.IsMatch(str)) {
							{
								Regex key = new Regex("always");
								if (key.IsMatch(str)) {
									Always_add_beam_cutting_radioButton.Checked = true;
								} else {
									Regex key2 = new Regex("by_distance");
									if (key2.IsMatch(str)) {
										By_distance_add_beam_cutting_radioButton.Checked = true;
									} else
										Never_add_beam_cutting_radioButton.Checked = true;
								}
							}
						}
					}
					{
						Regex Key_check = new Regex("Add_beam_distance_textBox");
						if (Key_check.IsMatch(str)) {
							massiv = str.Split(razdelitel, StringSplitOptions.RemoveEmptyEntries);
							// Only a line with a value after the key replaces the distance text.
							if (massiv.Length > 1)
								Add_beam_distance_textBox.Text = massiv[1];
						}
					}
					{
						Regex Key_check = new Regex("Sigma_in_left_zero_checkBox");
						if (Key_check.IsMatch(str)) {
							// Explicit if/else with the same effect as the assignment form: "yes"
							// checks the box and any other value unchecks it.
							if (yes_check.IsMatch(str)) {
								Sigma_in_left_zero_checkBox.Checked = true;
							} else {
								Sigma_in_left_zero_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Sigma_in_right_zero_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Sigma_in_right_zero_checkBox.Checked = true;
							} else {
								Sigma_in_right_zero_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Sigma_in_center_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Sigma_in_center_checkBox.Checked = true;
							} else {
								Sigma_in_center_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Calibration_groupBox");
						if (Key_check.IsMatch(str)) {
							// "yes" selects Calibration_yes_radioButton; any other value,
							// including an empty one, selects Calibration_no_radioButton.
							if (yes_check.IsMatch(str)) {
								Calibration_yes_radioButton.Checked = true;
							} else {
								Calibration_no_radioButton.Checked = true;
							}
						}
					}
					{
						Regex Key_check = new Regex("Calibration_by_rectancle_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Calibration_by_rectancle_checkBox.Checked = true;
							} else {
								Calibration_by_rectancle_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Calibration_by_sources_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Calibration_by_sources_checkBox.Checked = true;
							} else {
								Calibration_by_sources_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Calibration_rectangles_groupBox");
						if (Key_check.IsMatch(str)) {
							{
								Regex key = new Regex("standart");
								// "standart" anywhere in the line selects the standard rectangle;
								// any other value selects Rectangle_by_file_radioButton.
								if (key.IsMatch(str)) {
									Standart_rectangle_radioButton.Checked = true;
								} else {
									Rectangle_by_file_radioButton.Checked = true;
								}
							}
						}
					}
					{
						Regex Key_check = new Regex("Rectangle_search_groupBox");
						if (Key_check.IsMatch(str)) {
							{
								Regex key = new Regex("all");
								// "all" is tested first as a plain substring, so it also matches
								// inside longer words. "only_not_standart" is chosen only on lines
								// where "all" does not occur, and a line with neither selects
								// None_rectangle_search_radioButton.
								if (key.IsMatch(str)) {
									All_rectangle_radioButton.Checked = true;
								} else {
									Regex key2 = new Regex("only_not_standart");
									if (key2.IsMatch(str)) {
										Only_not_standart_rectangle_radioButton.Checked = true;
									} else {
										None_rectangle_search_radioButton.Checked = true;
									}
								}
							}
						}
					}
					{
						Regex Key_check = new Regex("Rectangle_drowing_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Rectangle_drowing_checkBox.Checked = true;
							} else {
								Rectangle_drowing_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Calibration_list_reading_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Calibration_list_reading_checkBox.Checked = true;
							} else {
								Calibration_list_reading_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Calibration_source_drowing_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Calibration_source_drowing_checkBox.Checked = true;
							} else {
								Calibration_source_drowing_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Calibration_source_info_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Calibration_source_info_checkBox.Checked = true;
							} else {
								Calibration_source_info_checkBox.Checked = false;
							}
						}
					}
					{
						Regex Key_check = new Regex("Calibration_sources_print_checkBox");
						if (Key_check.IsMatch(str)) {
							if (yes_check.IsMatch(str)) {
								Calibration_sources_print_checkBox.Checked = true;
							} else {
								Calibration_sources_print_checkBox.Checked = false;
							}
						}
					}
				}//--------------------------------------------конец форида считывания ключей из файла настроек
				// Applies the gathered band index only when it is a valid position in
				// Band_number_listBox. A negative value, or one at or past Items.Count (such as 7
				// with five items), selects the first item instead. Running after the loop means
				// one range check covers whichever line set the index last.
				if (Settings.Band_number_ListBox_SelectedIndex < 0 || Settings.Band_number_ListBox_SelectedIndex >= Band_number_listBox.Items.Count)
					Band_number_listBox.SelectedIndex = 0;
				else
					Band_number_listBox.SelectedIndex = Settings.Band_number_ListBox_SelectedIndex;
			}
		}
	}
}
