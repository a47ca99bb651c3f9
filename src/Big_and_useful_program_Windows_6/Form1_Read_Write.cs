/*
 * Handles the Start button of the main form. Every control is first turned into a named text value
 * and pushed into the static Settings store, and the same controls are then read again to validate
 * input and drive one processing run. Once the settings are saved, the handler creates the result
 * directory, loads beam declinations for the chosen data type, builds a date list from the form or
 * from dates.txt, loads Sun coordinates and optionally searches calibration steps. The cutting
 * regime reads sources.txt, cuts each source from RK16 day files or from hourly files of other
 * data types through Scintillating_source, passes it to Source_processing and sorts the resulting
 * lines into out_file.txt and error_file.txt, while the other regimes run ejection tracing or
 * precession, elongation and culmination tables. Problems are collected in one list that
 * Servis.Log_print writes at the end, and many fatal input errors show a message and return early,
 * which skips that final log.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    /// <summary>
    /// Класс основной формы
    /// </summary>
    public partial class Form1 : Form
    {
        /// <summary>
        /// Обработчик события нажатия кнопки Старт. Тут происходят самые интересные вещи
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Start_button_Click(object sender, EventArgs e)
        {
            //Здесь собираются значения полей формы, служащие входными параметрами программы
            if (Standart_way_radioButton.Checked)
            {
                // Only true is ever written here. When the manual file selector is chosen, the
                // handler leaves whatever value Settings already held, and the file choice itself
                // is recorded as text in the Way_selector row of the table below.
                Settings.standart_way_is_used = true;
            }
            // Column 0 of each row holds the key under which Settings.Setting_change stores the
            // value in column 1. Every row from 0 to 85 gets a key below. Column 1 can stay null
            // where a chain of radio buttons has no final else and none of its buttons is checked,
            // or where a number fails to parse and the row is filled only on success.
            string[,] strings = new string[86, 2]; //Сюда помещаются значения полей формы в виде строк возможных настроек
            strings[0, 0] = "Data_type_groupBox";
            // Three-way choice with a fallback: RK16 is written whenever neither the short nor the
            // long data button is checked. The data type that is later read from BSA_parameters
            // decides between BSA2 and BSA3 declinations and between the two cutting loops.
            if (Short_data_radiobutton.Checked)
            {
                strings[0, 1] = "short_data";
            }
            else
            {
                if (Long_data_radioButton.Checked)
                {
                    strings[0, 1] = "long_data";
                }
                else
                {
                    strings[0, 1] = "RK16";
                }
            }
            strings[1, 0] = "Regime_groupBox";
            // The regime chain has no final else, so with none of the four buttons checked column
            // 1 stays null. Each value text is passed exactly as spelled here, so any later
            // comparison against it must use the same spelling. The regime buttons themselves are
            // read again after the settings are saved, to choose cutting, tracing or the other
            // calculations.
            if (Cutting_and_processing_sourse_radioButton.Checked)
            {
                strings[1, 1] = "Cutting_and_processing_sourse";
            }
            else
            {
                if (CME_tracing_radioButton.Checked)
                {
                    strings[1, 1] = "CME_tracing";
                }
                else
                {
                    if (CME_velocity_radioButton.Checked)
                    {
                        strings[1, 1] = "CME_velocity";
                    }
                    else
                    {
                        if (Others_radioButton.Checked)
                        {
                            strings[1, 1] = "Othets_actions";
                        }
                    }
                }
            }
            strings[2, 0] = "source_cutting_mode_selector";
            // The ready array is the fallback cutting mode. The same three buttons are read again
            // later: the first two lead to reading sources.txt, and the last opens a dialog and
            // cuts signals from the selected files.
            if (cutting_from_alpha_and_delta_radioButton.Checked)
            {
                strings[2, 1] = "cutting_from_alpha_and_delta";
            }
            else
            {
                if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                {
                    strings[2, 1] = "cutting_from_culmination_point_and_beam_number";
                }
                else
                {
                    strings[2, 1] = "cutting_from_ready_array";
                }
            }
            strings[3, 0] = "coordinate_year";
            // Stored as raw text. It is parsed into Settings.coordinate_year further down only
            // when coordinates are cut from alpha and delta, so an unreadable year passes here in
            // every other mode.
            strings[3, 1] = coordinate_year_textBox.Text;
            strings[4, 0] = "Band_number_ListBox_SelectedIndex";
            strings[4, 1] = Band_number_listBox.SelectedIndex.ToString();
            // The list index is mapped as follows: 0 selects all bands, 1 selects bands listed in
            // a file, and any index from 2 up selects a single band numbered index minus one, so
            // index 3 gives band 2. The same list is mapped again later, once for band_number and
            // once inside the cutting branch, which also loads the band file.
            if (Band_number_listBox.SelectedIndex == 0)
            {
                Settings.band_choice_regime = Settings.Band_choice_regime.all;
            }
            else
            {
                if (Band_number_listBox.SelectedIndex == 1)
                {
                    Settings.band_choice_regime = Settings.Band_choice_regime.by_file;
                }
                else
                {
                    Settings.band_choice_regime = Settings.Band_choice_regime.number;
                    Settings.band_number = Band_number_listBox.SelectedIndex - 1;
                }
            }
            strings[5, 0] = "Svertka_regime";
            // The raw list index is kept both as text and in Settings.svertka_regime_index. The
            // cutting branch later turns index 1 into initial_signal, index 2 into none and any
            // other index into scintillations.
            strings[5, 1] = Svertka_regime_listBox.SelectedIndex.ToString();
            Settings.svertka_regime_index = Svertka_regime_listBox.SelectedIndex;
            strings[6, 0] = "Way_selector";
            // Two-way choice: every state except the manual selector is recorded as the standard
            // path. When cutting, the manual mode later needs a non-null list of selected files.
            if (Manual_file_selector_radioButton.Checked)
            {
                strings[6, 1] = "Manual_file_selector";
            }
            else
            {
                strings[6, 1] = "Standart_way";
            }
            strings[7, 0] = "Data_selector";
            // Search in all files is the fallback when neither date source is checked. These
            // buttons later decide whether a date list is built and which loop, files-first or
            // dates-first, cuts the sources.
            if (File_selector_by_date_from_form_radioButton.Checked)
            {
                strings[7, 1] = "File_selector_by_date";
            }
            else
            {
                if (Dates_from_file_radioButton.Checked)
                {
                    strings[7, 1] = "Dates_from_file";
                }
                else
                {
                    strings[7, 1] = "Search_of_source_in_all_files";
                }
            }
            strings[8, 0] = "Count_flux";
            // Checkboxes are written as the texts yes or no, and every checkbox row in the table
            // follows the same pattern.
            if (Flux_checkBox.Checked)
            {
                strings[8, 1] = "yes";
            }
            else
            {
                strings[8, 1] = "no";
            }
            strings[9, 0] = "Count_Classic_scint_index";
            if (Classic_scint_index_checkBox.Checked)
            {
                strings[9, 1] = "yes";
            }
            else
            {
                strings[9, 1] = "no";
            }
            strings[10, 0] = "Count_Scint_index_from_partial_fragment";
            if (Scint_index_from_partial_fragment_checkBox.Checked)
            {
                strings[10, 1] = "yes";
            }
            else
            {
                strings[10, 1] = "no";
            }
            strings[11, 0] = "Count_Scint_index_from_power_spectrum";
            if (Scint_index_from_power_spectrum_checkBox.Checked)
            {
                strings[11, 1] = "yes";
            }
            else
            {
                strings[11, 1] = "no";
            }
            strings[12, 0] = "Count_Assimetry_coefficient";
            if (Assimetry_coefficient_checkBox.Checked)
            {
                strings[12, 1] = "yes";
            }
            else
            {
                strings[12, 1] = "no";
            }
            strings[13, 0] = "Count_Size_and_turbulence_index";
            if (Size_and_turbulence_index_checkBox.Checked)
            {
                strings[13, 1] = "yes";
            }
            else
            {
                strings[13, 1] = "no";
            }
            strings[14, 0] = "Size_and_turbulence_index_groupBox";
            // Only the angle-size button is tested, so any other state is stored as
            // Turbulence_index. The header logic later tests both buttons separately.
            if (Angle_size_radioButton.Checked)
            {
                strings[14, 1] = "Angle_size";
            }
            else
            {
                strings[14, 1] = "Turbulence_index";
            }
            strings[15, 0] = "way_to_theoretical_spectra_directory";
            // This row is taken from Settings itself rather than from a control, so the stored
            // directory is written back unchanged.
            strings[15, 1] = Settings.way_to_theoretical_spectra_directory;
            strings[16, 0] = "Writing_of_source";
            if (Writing_of_source_checkBox.Checked)
            {
                strings[16, 1] = "yes";
            }
            else
            {
                strings[16, 1] = "no";
            }
            strings[17, 0] = "Spectr_to_file";
            if (Spectr_to_file_checkBox.Checked)
            {
                strings[17, 1] = "yes";
            }
            else
            {
                strings[17, 1] = "no";
            }
            strings[18, 0] = "Picture_of_source";
            if (Picture_of_source_checkBox.Checked)
            {
                strings[18, 1] = "yes";
            }
            else
            {
                strings[18, 1] = "no";
            }
            strings[19, 0] = "Picture_of_sourse_groupBox";
            // Picture height comes from the signal when that button is checked and from the source
            // in every other state.
            if (Picture_height_from_signal_radioButton.Checked)
            {
                strings[19, 1] = "Picture_height_from_signal";
            }
            else
            {
                strings[19, 1] = "Picture_height_from_sourcse";
            }
            strings[20, 0] = "Source_part_in_picture";
            // Raw text, not checked here, so whatever reads this row has to parse it and handle a
            // bad value.
            strings[20, 1] = Source_part_in_picture_textBox.Text;
            strings[21, 0] = "Marking";
            if (Marking_checkBox.Checked)
            {
                strings[21, 1] = "yes";
            }
            else
            {
                strings[21, 1] = "no";
            }
            strings[22, 0] = "Spectr_drowing";
            if (Spectr_drowing_checkBox.Checked)
            {
                strings[22, 1] = "yes";
            }
            else
            {
                strings[22, 1] = "no";
            }
            strings[23, 0] = "source_list_containts_names";
            if (source_name_checkBox.Checked)
            {
                strings[23, 1] = "yes";
            }
            else
            {
                strings[23, 1] = "no";
            }
            strings[24, 0] = "Type_parameter_groupBox";
            // Five-way chain with no final else, so with none of the buttons checked column 1
            // stays null.
            if (Classic_scint_index_radioButton.Checked)
            {
                strings[24, 1] = "Classic_scint_index";
            }
            else
            {
                if (Scint_index_from_fragments_radioButton.Checked)
                {
                    strings[24, 1] = "Scint_index_from_fragments";
                }
                else
                {
                    if (Scint_index_from_spectrum_radioButton.Checked)
                    {
                        strings[24, 1] = "Scint_index_from_spectrum";
                    }
                    else
                    {
                        if (Jan_radioButton.Checked)
                        {
                            strings[24, 1] = "Jan";
                        }
                        else
                        {
                            if (Kelvin_radioButton.Checked)
                            {
                                strings[24, 1] = "Kelvin";
                            }
                        }
                    }
                }
            }
            strings[25, 0] = "Type_relation_groupBox";
            // With neither ratio nor difference checked, the value stays null.
            if (Ratio_radioButton.Checked)
            {
                strings[25, 1] = "Ratio";
            }
            else
            {
                if (Difference_radioButton.Checked)
                {
                    strings[25, 1] = "Difference";
                }
            }
            strings[26, 0] = "Paraneter_count";
            if (Paraneter_count_checkBox.Checked)
            {
                strings[26, 1] = "yes";
            }
            else
            {
                strings[26, 1] = "no";
            }
            strings[27, 0] = "Map_drawing";
            if (Map_drawing_checkBox.Checked)
            {
                strings[27, 1] = "yes";
            }
            else
            {
                strings[27, 1] = "no";
            }
            strings[28, 0] = "Event_marking";
            if (Event_checkBox.Checked)
            {
                strings[28, 1] = "yes";
            }
            else
            {
                strings[28, 1] = "no";
            }
            strings[29, 0] = "Min_source_quantity_for_event";
            // Raw text copied without validation; it is not parsed anywhere in this method.
            strings[29, 1] = Min_source_quantity_for_event_textBox.Text;
            strings[30, 0] = "Manual_source_choise";
            if (Manual_source_choise_checkBox.Checked)
            {
                strings[30, 1] = "yes";
            }
            else
            {
                strings[30, 1] = "no";
            }
            strings[31, 0] = "Automatic_source_select";
            if (Automatic_source_select_checkBox.Checked)
            {
                strings[31, 1] = "yes";
            }
            else
            {
                strings[31, 1] = "no";
            }
            strings[32, 0] = "Elong_limit";
            if (Elong_limit_checkBox.Checked)
            {
                strings[32, 1] = "yes";
            }
            else
            {
                strings[32, 1] = "no";
            }
            strings[33, 0] = "Min_elong";
            // Both elongation limits are stored as raw text. No ordering between minimum and
            // maximum is checked here.
            strings[33, 1] = Min_elong_textBox.Text;
            strings[34, 0] = "Max_elong";
            strings[34, 1] = Max_elong_textBox.Text;
            strings[35, 0] = "Red_checkBox";
            if (Red_checkBox.Checked)
            {
                strings[35, 1] = "yes";
            }
            else
            {
                strings[35, 1] = "no";
            }
            strings[36, 0] = "Red_textBox";
            // Color threshold fields are copied as raw text in this row and the rows that follow.
            // Each color also has an enable row and a marker row, and green and blue have separate
            // minimum and maximum rows.
            strings[36, 1] = Red_textBox.Text;
            strings[37, 0] = "Red_is_marker";
            if (Red_is_marker_checkBox.Checked)
            {
                strings[37, 1] = "yes";
            }
            else
            {
                strings[37, 1] = "no";
            }
            strings[38, 0] = "Green_checkBox";
            if (Green_checkBox.Checked)
            {
                strings[38, 1] = "yes";
            }
            else
            {
                strings[38, 1] = "no";
            }
            strings[39, 0] = "Green_min_textBox";
            strings[39, 1] = Green_min_textBox.Text;
            strings[40, 0] = "Green_is_marker";
            if (Green_is_marker_checkBox.Checked)
            {
                strings[40, 1] = "yes";
            }
            else
            {
                strings[40, 1] = "no";
            }
            strings[41, 0] = "Blue_checkBox";
            if (Blue_checkBox.Checked)
            {
                strings[41, 1] = "yes";
            }
            else
            {
                strings[41, 1] = "no";
            }
            strings[42, 0] = "Blue_min_textBox";
            strings[42, 1] = Blue_min_textBox.Text;
            strings[43, 0] = "Blue_is_marker";
            if (Blue_is_marker_checkBox.Checked)
            {
                strings[43, 1] = "yes";
            }
            else
            {
                strings[43, 1] = "no";
            }
            strings[44, 0] = "Black_checkBox";
            if (Black_checkBox.Checked)
            {
                strings[44, 1] = "yes";
            }
            else
            {
                strings[44, 1] = "no";
            }
            strings[45, 0] = "Black_textBox";
            strings[45, 1] = Black_textBox.Text;
            strings[46, 0] = "Black_is_marker";
            if (Black_is_marker_checkBox.Checked)
            {
                strings[46, 1] = "yes";
            }
            else
            {
                strings[46, 1] = "no";
            }
            strings[47, 0] = "Green_max_textBox";
            strings[47, 1] = Green_max_textBox.Text;
            strings[48, 0] = "Blue_max_textBox";
            strings[48, 1] = Blue_max_textBox.Text;
            strings[49, 0] = "Elongation";
            if (Elongation_checkBox.Checked)
            {
                strings[49, 1] = "yes";
            }
            else
            {
                strings[49, 1] = "no";
            }
            strings[50, 0] = "median_filter";
            if (median_filter_checkBox.Checked)
            {
                strings[50, 1] = "yes";
            }
            else
            {
                strings[50, 1] = "no";
            }
            // The median filter state goes both into the table and straight into
            // Settings.median_filter_is_needed. The cutting branch reads the checkbox again and
            // passes that value to every Scintillating_source it builds.
            Settings.median_filter_is_needed = median_filter_checkBox.Checked;
            strings[51, 0] = "directory_per_month";
            // Read from Settings instead of a control, so this row echoes the current value. The
            // same flag later decides whether calibration output gets an extra Month_Year folder
            // level.
            if (Settings.directory_per_month)
            {
                strings[51, 1] = "yes";
            }
            else
            {
                strings[51, 1] = "no";
            }
            strings[52, 0] = "Others_elong_count";
            if (Others_elongation_count_checkBox.Checked)
            {
                strings[52, 1] = "yes";
            }
            else
            {
                strings[52, 1] = "no";
            }
            strings[53, 0] = "Others_precess_count";
            if (Others_precess_count_checkBox.Checked)
            {
                strings[53, 1] = "yes";
            }
            else
            {
                strings[53, 1] = "no";
            }
            strings[54, 0] = "Culmination_time_and_beam_count";
            if (Count_culmination_and_beam_checkBox.Checked)
            {
                strings[54, 1] = "yes";
            }
            else
            {
                strings[54, 1] = "no";
            }
            strings[55, 0] = "Others_radioButton";
            // No else, so with neither button checked the value stays null. The two buttons later
            // choose between writing one culmination file per date and one per source.
            if (Others_by_dates_radioButton.Checked)
            {
                strings[55, 1] = "by_dates";
            }
            else
            {
                if (Others_by_sources_radioButton.Checked)
                {
                    strings[55, 1] = "by_sources";
                }
            }
            strings[56, 0] = "Scint_index_in_picture_groupBox";
            // The picture shows the classic index, the fragment index, or by default no
            // scintillation index.
            if (Classic_scint_index_in_picture_radioButton.Checked)
            {
                strings[56, 1] = "classic";
            }
            else
            {
                if (Scint_index_form_fragment_in_picture_radioButton.Checked)
                {
                    strings[56, 1] = "fragments";
                }
                else
                {
                    strings[56, 1] = "nothing";
                }
            }
            strings[57, 0] = "Averaging_in_picture_checkBox";
            if (Averaging_in_picture_checkBox.Checked)
            {
                strings[57, 1] = "yes";
            }
            else
            {
                strings[57, 1] = "no";
            }
            strings[58, 0] = "Averaging_in_picture_textBox";
            // The averaging interval gets two parse attempts, first with a dot as decimal
            // separator and then with a comma. NumberStyles.Float allows no group separators, so
            // "2,5" fails the first attempt and gives 2.5 on the second, while "2.5" succeeds at
            // once. Only a successful parse fills the row and
            // Settings.interval_for_averaging_in_picture_sec.
            try
            {
                // A CultureInfo built with its constructor is not read-only, so its NumberFormat
                // can take a changed decimal separator without throwing. A fresh object is built
                // for each attempt.
                System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US").NumberFormat;
                provider.NumberDecimalSeparator = ".";
                double interval = double.Parse(Averaging_in_picture_textBox.Text, System.Globalization.NumberStyles.Float, provider);
                strings[58, 1] = Averaging_in_picture_textBox.Text;
                Settings.interval_for_averaging_in_picture_sec = interval;
            }
            catch
            {
                try
                {
                    System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US").NumberFormat;
                    provider.NumberDecimalSeparator = ",";
                    double interval = double.Parse(Averaging_in_picture_textBox.Text, System.Globalization.NumberStyles.Float, provider);
                    strings[58, 1] = Averaging_in_picture_textBox.Text;
                    Settings.interval_for_averaging_in_picture_sec = interval;
                }
                catch
                {
                    // When both parses fail, the user is told only if averaging is enabled. In
                    // either case the table row keeps a null value and the stored interval stays
                    // as it was.
                    if (Averaging_in_picture_checkBox.Checked)
                    {
                        MessageBox.Show("The value of the field 'Averaging on the screen by' can not be interpreted as a number");
                    }
                }
            }
            strings[59, 0] = "Theoretical_spectra_groupBox";
            // The choice is optimal, any, or by default nothing.
            if (Optimal_theoretical_spectr_radioButton.Checked)
            {
                strings[59, 1] = "optimal";
            }
            else
            {
                if (Any_theoretical_spectr_radiobutton.Checked)
                {
                    strings[59, 1] = "any";
                }
                else
                {
                    strings[59, 1] = "nothing";
                }
            }
            strings[60, 0] = "Break_frequency_checkBox";
            if (Break_frequency_checkBox.Checked)
            {
                strings[60, 1] = "yes";
            }
            else
            {
                strings[60, 1] = "no";
            }
            strings[61, 0] = "Velocity_by_break_frequency_checkBox";
            if (Velocity_by_break_frequency_checkBox.Checked)
            {
                strings[61, 1] = "yes";
            }
            else
            {
                strings[61, 1] = "no";
            }
            strings[62, 0] = "Velocity_from_theoretical_spectrum_checkBox";
            if (Velocity_from_theoretical_spectrum_checkBox.Checked)
            {
                strings[62, 1] = "yes";
            }
            else
            {
                strings[62, 1] = "no";
            }
            strings[63, 0] = "Break_freaquency_drowing_checkBox";
            if (Break_freaquency_drowing_checkBox.Checked)
            {
                strings[63, 1] = "yes";
            }
            else
            {
                strings[63, 1] = "no";
            }
            strings[64, 0] = "Heliolatitude_of_source_checkBox";
            if (Heliolatitude_of_source_checkBox.Checked)
            {
                strings[64, 1] = "yes";
            }
            else
            {
                strings[64, 1] = "no";
            }
            strings[65, 0] = "Heliolatitude_of_aim_point_checkBox";
            if (Heliolatitude_of_aim_point_checkBox.Checked)
            {
                strings[65, 1] = "yes";
            }
            else
            {
                strings[65, 1] = "no";
            }
            strings[66, 0] = "Theoretical_spectrum_to_file_checkBox";
            if (Theoretical_spectrum_to_file_checkBox.Checked)
            {
                strings[66, 1] = "yes";
            }
            else
            {
                strings[66, 1] = "no";
            }
            strings[67, 0] = "Marking_spectrum_fragment_checkBox";
            if (Marking_spectrum_fragment_checkBox.Checked)
            {
                strings[67, 1] = "yes";
            }
            else
            {
                strings[67, 1] = "no";
            }
            strings[68, 0] = "Spectrum_cut_checkBox";
            if (Spectrum_cut_checkBox.Checked)
            {
                strings[68, 1] = "yes";
            }
            else
            {
                strings[68, 1] = "no";
            }
            strings[69, 0] = "Hz_textBox";
            // The row defaults to an empty string and gets the frequency text only when cutting is
            // enabled and the text parses on either separator.
            strings[69, 1] = "";
            if (Spectrum_cut_checkBox.Checked)
            {
                System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US").NumberFormat;
                provider.NumberDecimalSeparator = ".";
                // Null marks a frequency that could not be read. In that case
                // Settings.Hz_in_power_spectrum is not assigned at all.
                double? Hz = null;
                try
                {
                    Hz = double.Parse(Hz_textBox.Text, System.Globalization.NumberStyles.Float, provider);
                }
                catch
                {
                    // The same provider object is reused with a comma separator for the second
                    // attempt, so "7,5" is read as 7.5.
                    provider.NumberDecimalSeparator = ",";
                    try
                    {
                        Hz = double.Parse(Hz_textBox.Text, System.Globalization.NumberStyles.Float, provider);
                    }
                    catch
                    {
                        MessageBox.Show("Строку " + Hz_textBox.Text + "In the field \"Cutoff the spectrum\" can not be interpreted as a number. The spectrum will not be cutted.");
                    }
                }
                if (Hz.HasValue)
                {
                    // Frequencies below 4.9 are replaced by 5.0 and the text box is rewritten, so
                    // 3 becomes 5.0 while 4.9 itself is kept. The new text comes from
                    // ToString("f1") in the current culture, so on a comma culture the box and the
                    // saved row read "5,0".
                    if (Hz.Value < 4.9)
                    {
                        string mesage = "Спектр не может быть обрезан до " + Hz_textBox.Text + " Гц. ";
                        mesage += "Минимальное значение составляет " + 4.9.ToString("f1") + "Гц. ";
                        mesage += "Значение изменено на " + (5).ToString("f1") + " Гц.";
                        Hz_textBox.Text = (5).ToString("f1");
                        Hz = 5.0;
                    }
                    // Stored as a nullable value. With cutting disabled, or with an unreadable
                    // text, this assignment does not run.
                    Settings.Hz_in_power_spectrum = Hz;
                    strings[69, 1] = Hz_textBox.Text;
                }
            }
            strings[70, 0] = "Spectrum_point_quantity_textBox";
            // int.Parse uses the current culture and rejects fractions such as "256.5". On failure
            // the count falls back to 256 and the text box is reset to that number.
            int points = 0;
            try
            {
                points = int.Parse(Spectrum_point_quantity_textBox.Text);
            }
            catch
            {
                MessageBox.Show("The line " + Spectrum_point_quantity_textBox.Text + "in field " + Spectrum_point_quantity_label.Text + " can not be interpreted as an integer. The default value is set " + 256 + " points.");
                points = 256;
                Spectrum_point_quantity_textBox.Text = (256).ToString();
            }
            // Counts below 256 are raised to 256, so 128 becomes 256. There is no upper bound, and
            // the table row is filled from the text box after any correction, so it holds the
            // value actually used.
            if (points < 256)
            {
                string mesage = "An attempt to set the number of points in the averaged power spectrum equal to " + points;
                mesage += " This number can not be less than " + 256;
                mesage += " Value changed to " + 256;
                points = 256;
                Spectrum_point_quantity_textBox.Text = points.ToString();
            }
            Settings.point_quantity_in_power_spectrum = points;
            strings[70, 1] = Spectrum_point_quantity_textBox.Text;
            strings[71, 0] = "Add_beam_groupBox";
            // Each branch sets the table text and Settings.add_beam_cutting_regime together. With
            // no button checked, the text stays null and the Settings value keeps its earlier
            // state.
            if (Always_add_beam_cutting_radioButton.Checked)
            {
                strings[71, 1] = "always";
                Settings.add_beam_cutting_regime = Settings.Add_beam_cutting_regimes.always;
            }
            else
            {
                if (Never_add_beam_cutting_radioButton.Checked)
                {
                    strings[71, 1] = "never";
                    Settings.add_beam_cutting_regime = Settings.Add_beam_cutting_regimes.never;
                }
                else
                {
                    if (By_distance_add_beam_cutting_radioButton.Checked)
                    {
                        strings[71, 1] = "by_distance";
                        Settings.add_beam_cutting_regime = Settings.Add_beam_cutting_regimes.by_distance;
                    }
                }
            }
            strings[72, 0] = "Add_beam_distance_textBox";
            // The distance text is stored in every mode but parsed only in the by-distance mode.
            strings[72, 1] = Add_beam_distance_textBox.Text;
            if (By_distance_add_beam_cutting_radioButton.Checked)
            {
                System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US").NumberFormat;
                provider.NumberDecimalSeparator = ".";
                try
                {
                    // The field is read in minutes and stored in seconds, so "1.5" becomes 90. If
                    // both separators fail, the handler returns before Settings.Setting_change
                    // runs, so none of the collected table is saved, although Settings fields
                    // assigned directly above have already changed.
                    Settings.min_distanse_to_add_beam_sec = double.Parse(Add_beam_distance_textBox.Text, System.Globalization.NumberStyles.Float, provider) * 60.0;
                }
                catch
                {
                    provider.NumberDecimalSeparator = ",";
                    try
                    {
                        Settings.min_distanse_to_add_beam_sec = double.Parse(Add_beam_distance_textBox.Text, System.Globalization.NumberStyles.Float, provider) * 60.0;
                    }
                    catch
                    {
                        MessageBox.Show("The string " + Add_beam_distance_textBox.Text + " in the field indicating the minimum distance to the additional beam, can not be read as a number. Change the value and restart the program.");
                        return;
                    }
                }
                // Zero is allowed. A negative value ends the run in the same way as an unreadable
                // one, before the table is saved.
                if (Settings.min_distanse_to_add_beam_sec < 0.0)
                {
                    MessageBox.Show("Value " + Add_beam_distance_textBox.Text + " in the field indicating the minimum distance to the additional beam, should not be less than zero. Change the value and restart the program.");
                    return;
                }
            }
            strings[73, 0] = "Sigma_in_left_zero_checkBox";
            if (Sigma_in_left_zero_checkBox.Checked)
            {
                strings[73, 1] = "yes";
            }
            else
            {
                strings[73, 1] = "no";
            }
            strings[74, 0] = "Sigma_in_right_zero_checkBox";
            if (Sigma_in_right_zero_checkBox.Checked)
            {
                strings[74, 1] = "yes";
            }
            else
            {
                strings[74, 1] = "no";
            }
            strings[75, 0] = "Sigma_in_center_checkBox";
            if (Sigma_in_center_checkBox.Checked)
            {
                strings[75, 1] = "yes";
            }
            else
            {
                strings[75, 1] = "no";
            }
            strings[76, 0] = "Calibration_groupBox";
            // Calibration is yes only for its own button; every other state counts as no.
            if (Calibration_yes_radioButton.Checked)
            {
                strings[76, 1] = "yes";
            }
            else
            {
                strings[76, 1] = "no";
            }
            strings[77, 0] = "Calibration_by_rectancle_checkBox";
            if (Calibration_by_rectancle_checkBox.Checked)
            {
                strings[77, 1] = "yes";
            }
            else
            {
                strings[77, 1] = "no";
            }
            strings[78, 0] = "Calibration_by_sources_checkBox";
            if (Calibration_by_sources_checkBox.Checked)
            {
                strings[78, 1] = "yes";
            }
            else
            {
                strings[78, 1] = "no";
            }
            strings[79, 0] = "Calibration_rectangles_groupBox";
            // The choice is standard steps or, otherwise, steps from a file. It later selects
            // between the built-in hour list and Rectangles.txt when steps are built for
            // calibration by rectangle.
            if (Standart_rectangle_radioButton.Checked)
            {
                strings[79, 1] = "standart";
            }
            else
            {
                strings[79, 1] = "by_file";
            }
            strings[80, 0] = "Rectangle_search_groupBox";
            // The search covers none, only non-standard, or by default all steps. Any value except
            // none later makes Rectangle_Search run over the date list.
            if (None_rectangle_search_radioButton.Checked)
            {
                strings[80, 1] = "none";
            }
            else
            {
                if (Only_not_standart_rectangle_radioButton.Checked)
                {
                    strings[80, 1] = "only_not_standart";
                }
                else
                {
                    strings[80, 1] = "all";
                }
            }
            strings[81, 0] = "Rectangle_drowing_checkBox";
            if (Rectangle_drowing_checkBox.Checked)
            {
                strings[81, 1] = "yes";
            }
            else
            {
                strings[81, 1] = "no";
            }
            strings[82, 0] = "Calibration_list_reading_checkBox";
            if (Calibration_list_reading_checkBox.Checked)
            {
                strings[82, 1] = "yes";
            }
            else
            {
                strings[82, 1] = "no";
            }
            strings[83, 0] = "Calibration_source_drowing_checkBox";
            if (Calibration_source_drowing_checkBox.Checked)
            {
                strings[83, 1] = "yes";
            }
            else
            {
                strings[83, 1] = "no";

            }
            strings[84, 0] = "Calibration_source_info_checkBox";
            if (Calibration_source_info_checkBox.Checked)
            {
                strings[84, 1] = "yes";
            }
            else
            {
                strings[84, 1] = "no";
            }
            strings[85, 0] = "Calibration_sources_print_checkBox";
            if (Calibration_sources_print_checkBox.Checked)
            {
                strings[85, 1] = "yes";
            }
            else
            {
                strings[85, 1] = "no";
            }
            // After this call the table is no longer used, and the rest of the handler reads
            // controls and Settings fields directly. The result directory and the data type in
            // BSA_parameters are read only after this call.
            Settings.Setting_change(strings); //Входные параметры записываются в переменные класса настроек и в файл настроек settings.txt
            // После этого загружается информация о склонениях лучей BSA2 и записывается в переменную класса BSA-параметров
            //Или загружается информация о склонениях лучей BSA3 и записывается в переменную BSA-параметров

            //Создаем директории для записи результатов
            bool correctness = true;
            // correctness and conditions are shared out-parameters that most helper calls below
            // overwrite. Each check must therefore follow straight after the call that set them.
            string conditions = "";
            // A result directory that cannot be created closes the form and ends the handler, so
            // nothing else runs.
            if (!System.IO.Directory.Exists(Settings.way_to_result_directory))
            {
                try
                {
                    System.IO.Directory.CreateDirectory(Settings.way_to_result_directory);
                }
                catch
                {
                    MessageBox.Show("Could not create directory at " + Settings.way_to_result_directory + ". Enter another path to ouput directory.");
                    this.Close(); //Закрываем программу
                    return;
                }
            }
            // RK16 data uses BSA2 beam declinations and any other data type uses BSA3. A failure
            // in either case closes the form.
            if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
            {
                BSA_parameters.Reading_of_beam_declinations_BSA2(out correctness, out conditions);
            }
            else
            {
                BSA_parameters.Reading_of_beam_declinations_BSA3(out correctness, out conditions);
            }
            if (!correctness)
            {
                MessageBox.Show("It was not possible consider the declination of the rays: " + conditions);
                this.Close(); //Закрываем программу
                return;
            }
            // conditionses collects the log lines of every branch. Servis.Log_print writes it at
            // the end, and a non-empty list changes the final message.
            List<string> conditionses = new List<string>();
            bool all_is_normal = false; //Эта переменная истинна, если в процессе работы возникли проблемы
            if (cutting_from_alpha_and_delta_radioButton.Checked) //Если координаты были введены вручную
            {
                // The year must parse as an integer and be positive. Either failure returns before
                // any source work, after the table has already been saved.
                try
                {
                    Settings.coordinate_year = int.Parse(coordinate_year_textBox.Text);
                }
                catch
                {
                    MessageBox.Show("In the field 'coordinates are entered on' entered " + coordinate_year_textBox.Text + ", that can not be interpreted as a year. Edit the year on the 'cut source' tab.");
                    return;
                }
                if (Settings.coordinate_year <= 0)
                {
                    MessageBox.Show("In the field 'coordinates are entered on' entered " + coordinate_year_textBox.Text + ". The year should be positive. Edit the year on the 'cut source' tab.");
                    return;
                }
            }
            if (File_selector_by_date_from_form_radioButton.Checked) //Если даты задаются вручную
            {
                // Both dates are built inside one try, so any unreadable field or impossible day,
                // such as 31 in April, ends the run with one message listing all six fields.
                DateTime begin_date_time = new DateTime();
                DateTime last_date = new DateTime();
                try
                {
                    int day = int.Parse(begin_day_textBox.Text);
                    int month = int.Parse(begin_month_textBox.Text);
                    int year = int.Parse(begin_year_textBox.Text);
                    begin_date_time = new DateTime(year, month, day);
                    day = int.Parse(end_day_textBox.Text);
                    month = int.Parse(end_month_textBox.Text);
                    year = int.Parse(end_year_textBox.Text);
                    last_date = new DateTime(year, month, day);
                }
                catch
                {
                    MessageBox.Show("Entered as date rows " + begin_day_textBox.Text + " " + begin_month_textBox.Text + " " + begin_year_textBox.Text + " - " + end_day_textBox.Text + " " + end_month_textBox.Text + " " + end_year_textBox.Text + " can not be read as dates. Perhaps you made a mistake with the number of days of one of the months (written 31 instead of 30), or typed in extraneous characters in the dates. Edit the dates on the 'Cut Source' tab.");
                    return;
                }
                // A range within one day gives TotalDays 0 and is accepted; only an end before the
                // start is rejected.
                TimeSpan time_span = last_date.Subtract(begin_date_time);
                if (time_span.TotalDays < 0)
                {
                    MessageBox.Show("Observations can not end before they began. Edit the observation dates on the 'Cut source' tab");
                    return;
                }
                Settings.first_observation_date = begin_date_time;
                Settings.last_observation_date = last_date;
                // The saved values are the raw day, month and year texts joined by tabs, not the
                // DateTime objects.
                Settings.Setting_change("first_observation_date", begin_day_textBox.Text + "\t" + begin_month_textBox.Text + "\t" + begin_year_textBox.Text);
                Settings.Setting_change("last_observation_date", end_day_textBox.Text + "\t" + end_month_textBox.Text + "\t" + end_year_textBox.Text);
            }
            if (Band_number_listBox.SelectedIndex == 0) //Измерения производим по семи полосам
            {
                // This overwrites the band_number set earlier: index 1 now gives 0, while index 2
                // and above give the same index minus one as before.
                Settings.band_number = 7;
            }
            else
            {
                Settings.band_number = Band_number_listBox.SelectedIndex - 1;
            }
            // Created only by the Sun block below. That block's condition covers every later use:
            // ejection tracing, and the cutting branch when elongation or break-frequency velocity
            // is requested.
            Sun_djuring_year sun_djuring_year = null;
            // Stays empty in the all-files mode. The date modes fill it, and it is also handed to
            // Rectangle_Search.
            List<DateTime> dates = new List<DateTime>();
            if (File_selector_by_date_from_form_radioButton.Checked || Dates_from_file_radioButton.Checked)
            {
                if (File_selector_by_date_from_form_radioButton.Checked) //Если выбрали режим задания дат с клавиатуры
                {
                    // Inclusive loop that stops on the day after the last date, so 1 to 3 March
                    // gives three dates. It relies on the end not preceding the start, which was
                    // checked above.
                    for (DateTime one_day = Settings.first_observation_date; one_day != Settings.last_observation_date.AddDays(1); one_day = one_day.AddDays(1)) //Заполняем массив дат
                    {
                        dates.Add(one_day);
                    }
                }
                else
                {
                    //Читаем файл dates.txt
                    string[] strings_from_file;
                    // dates.txt is read from the program directory. A read failure shows the
                    // reason and ends the handler.
                    Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\dates.txt", out strings_from_file, out correctness, out conditions);
                    if (!correctness)
                    {
                        MessageBox.Show(conditions);
                        return;
                    }
                    bool is_there_any_date = false;
                    char[] Separators = { ' ', '\t' };
                    // Each non-empty line holds either one date or two dates joined by a hyphen,
                    // with fields separated by spaces or tabs. A line whose first date does not
                    // parse is skipped without a message.
                    foreach (string one_string in strings_from_file)
                    {
                        if (one_string == "")
                        {
                            continue;
                        }
                        // Splitting on the hyphen gives one part for a single date and two parts
                        // for a range.
                        string[] two_strings = one_string.Split(new char[] { '-' });
                        string[] date_1_small_strings = two_strings[0].Split(Separators, System.StringSplitOptions.RemoveEmptyEntries);
                        int day = 0;
                        int month = 0;
                        int year = 0;
                        try
                        {
                            day = int.Parse(date_1_small_strings[0]); //Первое число в строке корректно описывает день
                            month = int.Parse(date_1_small_strings[1]);// Второе число указывает месяц
                            year = int.Parse(date_1_small_strings[2]); //И номер года
                            // Short years are moved into the 2000s, so "15" becomes 2015.
                            if (year < 2000)
                            {
                                year += 2000;
                            }
                        }
                        catch
                        {
                            continue; //Если не читается первая запись, то строка не представляет ни дату, ни интервал дат.
                        }
                        DateTime date_1;
                        try
                        {
                            date_1 = new DateTime(year, month, day);
                        }
                        catch
                        {
                            //Предполагаем, что программист допустил такой маловероятный случай, что указал, что месяц, например, состоит более чем из тридцати дней
                            try
                            {
                                // One day is subtracted once, so 31 04 2021 becomes 30 April. A
                                // day that is still invalid, such as 31 in February, drops the
                                // whole line.
                                date_1 = new DateTime(year, month, day - 1);
                            }
                            catch
                            {
                                continue;
                            }
                        }
                        try
                        {
                            // If the line has no second part, reading two_strings[1] throws and
                            // the catch below records the first date alone. A second date that
                            // fails to parse is handled the same way.
                            date_1_small_strings = two_strings[1].Split(Separators, System.StringSplitOptions.RemoveEmptyEntries);
                            day = int.Parse(date_1_small_strings[0]);
                            month = int.Parse(date_1_small_strings[1]);
                            year = int.Parse(date_1_small_strings[2]);
                            if (year < 2000)
                            {
                                year += 2000;
                            }
                            DateTime date_2;
                            try
                            {
                                date_2 = new DateTime(year, month, day);
                            }
                            catch
                            {
                                // The same one-day fallback is used for the end date. If it still
                                // fails, the outer catch adds only the start date.
                                date_2 = new DateTime(year, month, day - 1);
                            }
                            // Only ranges whose end is after their start are expanded. The flag
                            // below is raised in either case.
                            if (date_2 > date_1)
                            {
                                // Each day of the range is added unless it is already listed,
                                // which is checked by a linear scan. Overlapping lines therefore
                                // add no duplicates, and the list keeps file order without
                                // sorting.
                                for (DateTime date = date_1; date <= date_2; date = date.AddDays(1))
                                {
                                    bool yet_is_there = false;
                                    foreach (DateTime date_again in dates)
                                    {
                                        if (date_again == date)
                                        {
                                            yet_is_there = true;
                                            break;
                                        }
                                    }
                                    if (!yet_is_there)
                                    {
                                        dates.Add(date);
                                    }
                                }
                            }
                            is_there_any_date = true;
                        }
                        catch
                        {
                            // Single dates get the same duplicate check before they are added.
                            bool yet_is_there = false;
                            foreach (DateTime date_again in dates)
                            {
                                if (date_again == date_1)
                                {
                                    yet_is_there = true;
                                    break;

                                }
                            }
                            if (!yet_is_there)
                            {
                                dates.Add(date_1);
                            }
                            is_there_any_date = true;
                        }
                    }
                    // A file with no usable line ends the handler before any processing.
                    if (!is_there_any_date)
                    {
                        MessageBox.Show("There are no dates in the dates.txt file. The dates should be in the format dd mm yyyyy or dd mm yyyy - dd mm yyyyy (for the range), each with a new line");
                        return;
                    }
                }
            }
            //В директории Sun должны лежать файлы, содержащие координаты Солнца. Здесь происходит попытка считать эти файлы.
            if (CME_tracing_radioButton.Checked || Cutting_and_processing_sourse_radioButton.Checked && (Elongation_checkBox.Checked || Velocity_by_break_frequency_checkBox.Checked))
            {
                System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(Settings.way_to_exe_file_directory + "\\Sun");
                if (!directoryInfo.Exists)
                {
                    MessageBox.Show("In the directory " + Settings.way_to_exe_file_directory + " should be a Sun subdirectory containing files with the coordinates of the Sun");
                    return;
                }
                bool work_is_normal;
                List<string> Sun_conditions;
                // The code treats all_is_normal as true when reading the Sun files had problems,
                // and work_is_normal as false when no file was read at all. Only the second case
                // stops the run; the first only adds the messages to the log.
                sun_djuring_year = new Sun_djuring_year(directoryInfo.GetFiles(), out work_is_normal, out all_is_normal, out Sun_conditions);
                if (all_is_normal)
                {
                    conditionses.Add("There were problems when reading Sun files:");
                    foreach (string one_condition in Sun_conditions)
                    {
                        conditionses.Add(one_condition);
                    }
                    conditionses.Add("");
                    if (!work_is_normal)
                    {
                        MessageBox.Show("No Sun file read");
                        foreach (string one_condition in Sun_conditions)
                        {
                            conditionses.Add(one_condition);
                        }
                        return;
                    }
                }
            }
            // Every mode except none runs the step search over the date list. Its messages are
            // appended whether or not problems were reported, and get a heading only when they
            // were.
            if (!None_rectangle_search_radioButton.Checked)
            {
                Rectangle_Search(dates, Only_not_standart_rectangle_radioButton.Checked, out all_is_normal, out List<string> rectangle_conditions);
                if (all_is_normal)
                {
                    conditionses.Add("При поиске ступенек и заполнении файла Rectangles.txt возникли проблемы:");
                }
                conditionses.AddRange(rectangle_conditions);
                if (all_is_normal)
                {
                    conditionses.Add("");
                }
            }
            // The cutting branch collects results in two line lists and writes them to
            // out_file.txt and error_file.txt at its end, after every source and date has been
            // handled.
            if (Cutting_and_processing_sourse_radioButton.Checked)
            {
                //Производим работу с файлами, если производится текущая обработка источников
                System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US").NumberFormat;
                provider.NumberDecimalSeparator = ".";
                List<string> normal_conditions; //Эта переменая содержит сведения о проблемах, возникших при обработке.
                bool something_is_readed = false; //Логическая переменная записывает информацию о том, что хотя-бы один файл прочитан
                // Set once any source is cut from a general band set or from the ready array. If
                // it stays false, the user is warned after the files are written.
                bool something_is_cutted = false;
                // Column explanations added together with the header names. They head both output
                // files.
                List<string> conditionses_out = new List<string>();
                if (Band_number_listBox.SelectedIndex == 0) //В случае перебора полос
                {
                    Settings.band_choice_regime = Settings.Band_choice_regime.all;
                }
                if (Band_number_listBox.SelectedIndex == 1) //В случае поиска полос в файлах
                {
                    Settings.band_choice_regime = Settings.Band_choice_regime.by_file;
                    // Only the by-file mode loads the declination and band table. A failure prints
                    // the log and warns, but the run continues.
                    BSA_parameters.declination_diapason_and_bands_array = BSA_parameters.Declination_and_bands_file_reading(out correctness, out List<string> band_conditions);
                    conditionses.AddRange(band_conditions);
                    if (!correctness)
                    {
                        Servis.Log_print(conditionses);
                        MessageBox.Show("An error occurred while reading the file declination_current_yer_sec and general_band_set_sum_as_set. See the log.");
                    }
                }
                if (Band_number_listBox.SelectedIndex > 1)
                {
                    Settings.band_choice_regime = Settings.Band_choice_regime.number;
                    // The chosen band number is index minus one, the same mapping used for
                    // band_number.
                    Settings.chosen_band_number = Band_number_listBox.SelectedIndex - 1;
                }
                // The default, scintillations, covers index 0 and any index other than 1 or 2.
                Source.Svertka_regime current_svertka_regime = Source.Svertka_regime.scintillations;
                if (Svertka_regime_listBox.SelectedIndex == 1)
                {
                    current_svertka_regime = Source.Svertka_regime.initial_signal;
                }
                if (Svertka_regime_listBox.SelectedIndex == 2)
                {
                    current_svertka_regime = Source.Svertka_regime.none;
                }
                // Read once here and passed to every Scintillating_source constructor in this
                // branch.
                bool current_median_filter = median_filter_checkBox.Checked;
                string way = ""; //Вот этой переменной будет присвоен путь к каталогу, в котором хранятся файлы наблюдений на текущий день
                //Здесь формируется заголовок, под форму которого будут подогняться числа, выводимые в выходной файл
                string zagolovok = "date           source_workpiece    beam   ";
                if (Elongation_checkBox.Checked)
                {
                    zagolovok += "elong   ";
                    conditionses_out.Add("elong is the source_workpiece elongation (degrees);");
                }
                if (Flux_checkBox.Checked)
                {
                    zagolovok += "flux_ADC   ";
                    conditionses_out.Add("flux_ADC is the source_workpiece flux density (ADS units);");
                }
                if (Classic_scint_index_checkBox.Checked)
                {
                    zagolovok += "m_class   ";
                    conditionses_out.Add("m_class is the classic scintillation index;");
                }
                if (Scint_index_from_partial_fragment_checkBox.Checked)
                {
                    // Concatenating the double 3.0 prints it as 3, so the column is named m_3s.
                    zagolovok += "m_" + 3.0 + "s    ";
                    conditionses_out.Add("m_" + 3.0 + "s is the scintillation index, counted by " + 3.0 + "s fragments;");
                }
                if (Scint_index_from_power_spectrum_checkBox.Checked)
                {
                    zagolovok += "m_spectr   ";
                    conditionses_out.Add("m_spectr is the classic scintillation index counted by the power spectrum;");
                }
                if (Assimetry_coefficient_checkBox.Checked)
                {
                    zagolovok += "asmm   ";
                    conditionses_out.Add("asmm is the asymmetry coefficient;");
                }
                if (Break_frequency_checkBox.Checked)
                {
                    zagolovok += "break_f   ";
                    conditionses_out.Add("break_f is the power spectrum break frequency (Hz);");
                }
                if (Velocity_by_break_frequency_checkBox.Checked)
                {
                    zagolovok += "velocity_break   ";
                    conditionses_out.Add("velocity_break is the solar wind velocity counted by the the power spectrum break frequency (km/s);");
                }
                // Angle size and turbulence index share one checkbox and are told apart by their
                // radio buttons. The theoretical-spectrum velocity column appears only when that
                // checkbox is also on.
                if (Size_and_turbulence_index_checkBox.Checked)
                {
                    if (Angle_size_radioButton.Checked)
                    {
                        zagolovok += "size   ";
                        conditionses_out.Add("size is the source_workpiece angle size counted by the observed and theoretical spectra comparison (angle seconds);");
                    }
                    if (Turbulence_index_radioButton.Checked)
                    {
                        zagolovok += "turb   ";
                        conditionses_out.Add("turb is the plasma turbulence index counted by the observed and theoretical spectra comparison;");
                    }
                    if (Velocity_from_theoretical_spectrum_checkBox.Checked)
                    {
                        zagolovok += "velocity_th   ";
                        conditionses_out.Add("velocity_th is the solar wind velocity counted by the observed and theoretical spectra comparison (km/s);");
                    }
                }
                // Each sigma column adds two explanation lines, the second giving the interval
                // length around the point being measured.
                if (Sigma_in_left_zero_checkBox.Checked)
                {
                    zagolovok += "sigma_in_left_zero   ";
                    conditionses_out.Add("sigma_in_left_zero is the initial processed_signal standart devation in the source_workpiece left zero (ADS units).");
                    conditionses_out.Add("It is counted in " + 30.0 + " seconds interval (the source_workpiece left zero is this interval center).  It contains noise and interferences;");
                }
                if (Sigma_in_right_zero_checkBox.Checked)
                {
                    zagolovok += "sigma_in_right_zero   ";
                    conditionses_out.Add("sigma_in_right_zero is the initial processed_signal standart devation in the source_workpiece right zero (ADS units).");
                    conditionses_out.Add("It is counted in " + 30.0 + " seconds interval (the source_workpiece right zero is this interval center).  It contains noise and interferences;");
                }
                if (Sigma_in_center_checkBox.Checked)
                {
                    zagolovok += "sigma_in_center   ";
                    conditionses_out.Add("sigma_in_center is the initial processed_signal standart devation in the source_workpiece culmination point (ADS units).");
                    conditionses_out.Add("It is counted in " + 60.0 + " seconds interval (the source_workpiece culmination point is this interval center).  It contains noise, interplanetary and ionosphere scintillations and interferences.");
                }
                if (Manual_file_selector_radioButton.Checked) //Если выбор файлов из директории производится вручную
                {
                    // Manual selection needs files chosen beforehand. The folder of the first file
                    // becomes way, which is later joined with expected file names and compared
                    // against the selected paths.
                    if (Settings.way_to_initial_file_mass == null)
                    {
                        MessageBox.Show("Before clicking the 'Get Started' button, select the observation files on the 'Cut Source' tab.");
                        // Returning here skips out_file.txt, error_file.txt and the log for this
                        // run.
                        return;
                    }
                    System.IO.FileInfo file_info = new System.IO.FileInfo(Settings.way_to_initial_file_mass[0]);
                    way = file_info.DirectoryName;
                }
                // Steps for calibration by rectangle. The list is filled only when that checkbox
                // is on, either from the built-in hour list or from Rectangles.txt, and it is then
                // passed to every rectangle calibration call.
                List<Source.Rectangle_workpiece> rectangle_workpieces = new List<Source.Rectangle_workpiece>();
                if (Calibration_by_rectancle_checkBox.Checked)
                {
                    if (Standart_rectangle_radioButton.Checked)
                    {
                        // Every built-in step gets the same center: 3093 for other data types and
                        // 24740 for RK16.
                        int center = 3093;
                        if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                        {
                            center = 24740;
                        }
                        foreach (int one in BSA_parameters.Standart_file_name_hours_contained_rectangle())
                        {
                            // A failed step is reported in a message box, and the loop goes on to
                            // the next hour number.
                            rectangle_workpieces.Add(new Source.Rectangle_workpiece(one, center, out correctness, out conditions));
                            if (!correctness)
                            {
                                MessageBox.Show("When you try to form a step with the number of hours " + one + " and the center " + center + " an error has occurred.");
                            }
                        }
                    }
                    else
                    {
                        // Rectangles.txt lines hold comma-separated file numbers, a colon, then
                        // the center, so "10,11:500" gives two steps with center 500. Leading
                        // blanks are trimmed, and empty lines and lines starting with '!' are
                        // skipped.
                        string[] rectangle_strings;
                        string path = Settings.way_to_exe_file_directory + "\\Rectangles.txt";
                        Servis.Reading_of_files(path, out rectangle_strings, out correctness, out conditions);
                        // Any read or parse failure in this file writes the log with this message
                        // and ends the handler.
                        string message = "An error occurred while trying to read the Rectangles.txt file.";
                        if (!correctness)
                        {
                            conditionses.Add(message);
                            conditionses.Add(conditions);
                            Servis.Log_print(conditionses);
                            MessageBox.Show(message + " See the log.");
                            return;
                        }
                        for (int i = 0; i < rectangle_strings.Length; i++)
                        {
                            string one_string = rectangle_strings[i];
                            if (one_string == null)
                            {
                                continue;
                            }
                            one_string = one_string.TrimStart();
                            if (one_string == "")
                            {
                                continue;
                            }
                            if (one_string[0] == '!')
                            {
                                continue;
                            }
                            string[] two_small_strings = one_string.Split(new char[] { ':' });
                            // Lines without a colon are ignored, and any text after a second colon
                            // is not read.
                            if (two_small_strings.Length >= 2)
                            {
                                int center = 0;
                                //Теперь пытаемся считать центры ступенек
                                try
                                {
                                    // int.Parse accepts surrounding blanks, so "10, 11 : 500"
                                    // still parses into two steps with center 500.
                                    center = int.Parse(two_small_strings[1]);
                                }
                                catch
                                {
                                    conditionses.Add(message);
                                    conditionses.Add("Подстроку '" + two_small_strings[1] + "' не удается преобразовать в целое число.");
                                    Servis.Log_print(conditionses);
                                    MessageBox.Show(message + " See the log.");
                                    return;
                                }
                                //Теперь нужно локализовать номер файла. Его тоже может быть несколько.
                                //Если он не считан, то нужно выдать сообщение о невозможности работы программы
                                string[] file_names = two_small_strings[0].Split(new char[] { ',' });
                                // Each comma-separated number becomes its own step with the shared
                                // center, and one bad number stops the whole run.
                                foreach (string one_file_name in file_names)
                                {
                                    int file_name = 0;
                                    try
                                    {
                                        file_name = int.Parse(one_file_name);
                                    }
                                    catch
                                    {
                                        conditionses.Add(message);
                                        conditionses.Add("Подстроку '" + one_file_name + "' не удается преобразовать в целое число.");
                                        Servis.Log_print(conditionses);
                                        MessageBox.Show(message + " See the log.");
                                        return;
                                    }
                                    rectangle_workpieces.Add(new Source.Rectangle_workpiece(file_name, center, out correctness, out conditions));
                                    if (!correctness)
                                    {
                                        conditionses.Add(message);
                                        conditionses.Add("При попытке прочитать строку");
                                        conditionses.Add(one_string);
                                        conditionses.Add("как описание ступеньки произошла ошибка:");
                                        conditionses.Add(conditions);
                                        Servis.Log_print(conditionses);
                                        MessageBox.Show(message + " See the log.");
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }

                // Calibration by sources first loads corrections, then builds or reads the
                // calibration list. A failure of either writes the log and closes the form.
                if (Calibration_yes_radioButton.Checked && Calibration_by_sources_checkBox.Checked)
                {
                    Band_calibration_by_sources.Correction_reading(out correctness, out conditions);
                    if (!correctness)
                    {
                        MessageBox.Show("An error occurred while trying to read the corrections from the file. See the log.");
                        conditionses.Add("An error occurred while trying to read the corrections from the file:");
                        conditionses.Add(conditions);
                        Servis.Log_print(conditionses);
                        this.Close();
                    }
                    List<string> calibration_conditions;
                    // With the list-reading box checked, the list is created from the year of the
                    // first observation date; otherwise it is read.
                    if (Calibration_list_reading_checkBox.Checked)
                    {
                        Band_calibration_by_sources.Calibration_list_by_bands_create(Settings.first_observation_date.Year, out correctness, out calibration_conditions);
                    }
                    else
                    {
                        Band_calibration_by_sources.Calibration_list_by_bands_reading(out correctness, out calibration_conditions);
                    }
                    conditionses.AddRange(calibration_conditions);
                    if (!correctness)
                    {
                        MessageBox.Show("An error occurred while trying to load information about the calibration sources. See the log.");
                        Servis.Log_print(conditionses);
                        this.Close();
                    }
                }

                List<string> ready_date = new List<string>(); //Это список результатов обработки источников
                System.Text.RegularExpressions.Regex black_mark = new System.Text.RegularExpressions.Regex("error"); //Программа проверит,
                //Присутствует ли строка error в строке, в которой перечисляется информация об источнике. Если нет, то строка запишется в нормальный файл.
                List<string> error_date = new List<string>(); //Этот список содержит строки источников, при обработке которых произошла ошибка.
                // The same list instance is passed to every BSA3 source constructor and to both
                // calibration calls below.
                List<Current_hour> input_current_hours = new List<Current_hour>(); //Сюда будут помещаться объявленные пользователем нестандартные склонения лучей BSA2
                // The two file-based cutting modes read sources.txt from the program directory and
                // turn its lines into workpieces. The ready-array mode skips this.
                if (cutting_from_alpha_and_delta_radioButton.Checked || cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                {
                    //Прочитаем файл sources.txt
                    string[] strings_out_of_the_file;
                    Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\sources.txt", out strings_out_of_the_file, out correctness, out conditions);
                    if (!correctness)
                    {
                        MessageBox.Show("The sources.txt file containing the list of sources to be processed was not found. Make sure that the file has the correct name and is in the same directory as the executable file of the program.");
                        return;
                    }
                    List<Source.Source_workpiece> source_sources = Workpiece_collection_from_string_array(strings_out_of_the_file);
                    // In culmination-point mode the year was not parsed above, so this holds
                    // whatever Settings.coordinate_year already contained.
                    int year_for_source = Settings.coordinate_year;
                    // An empty workpiece list closes the form.
                    if (source_sources.Count == 0)
                    {
                        MessageBox.Show("No lines of the correct format were found in the sources.txt file. To find out what the format should be, click on the 'How to make a list of sources'");
                        this.Close();
                    }
                    if (Search_of_source_in_all_files_radioButton.Checked) //Работа со всеми файлами, лежащими в выбранных каталогах.
                    {
                        //После выбора ручного или стандартного режима в переменной source_conditions будут содержаться полные пути к файлам, подлежащим обработке
                        List<string> source_conditions = new List<string>();
                        // source_conditions holds full file paths: either the manual list passed
                        // through FileInfo, or every file in each directory that matches the
                        // standard template.
                        if (Manual_file_selector_radioButton.Checked)
                        {
                            foreach (string one_way in Settings.way_to_initial_file_mass)
                            {
                                System.IO.FileInfo fileInfo = new System.IO.FileInfo(one_way);
                                source_conditions.Add(fileInfo.FullName);
                            }
                        }
                        if (Standart_way_radioButton.Checked)
                        {
                            List<string> exist_ways = BSA_parameters.All_exist_ways_from_standart_way(Settings.standart_way, out correctness, out conditions); //В этом списке будут перечислены полные пути ко всем существующим директориям
                            // Это нужно, если шаблон содержит какие-либо масочные символы, предпонимающие выбор множества директорий
                            if (!correctness)
                            {
                                // A template failure is only shown in a message box, and the loop
                                // below then goes over whatever list was returned.
                                MessageBox.Show("When trying to find all files on your computer that are suitable for the path template, an error occurred: " + conditions);
                            }
                            foreach (string one_exist_way in exist_ways)  //Внешняя петля. Перебираем существующие пути.
                            {
                                System.IO.DirectoryInfo directoryInfo = new System.IO.DirectoryInfo(one_exist_way);
                                foreach (System.IO.FileInfo one_file in directoryInfo.GetFiles()) //Внутренняя петля. Для существующих путей переберем входящие в них файлы
                                {
                                    source_conditions.Add(one_file.FullName); //Заполняем список полными путями к файлам наблюдений.
                                }
                            }
                        }
                        // RK16 in all-files mode: each file is one observation day that is read
                        // once, and every source is cut from it, so results come out grouped by
                        // file.
                        if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                        {
                            foreach (string one_way in source_conditions)
                            {
                                string nick = "";//Здесь будет храниться строка результатов для файла
                                string somenick2 = "";
                                Current_day current_day = new Current_day(one_way);
                                if (!current_day.Day_is_successfully_read) //Проверяется корректность чтения дня наблюдений 
                                {
                                    // Throughout this branch all_is_normal is set to true whenever
                                    // a problem is written to the log.
                                    all_is_normal = true;
                                    conditionses.Add("Файл " + one_way + " не прочитан по следующей причине:");
                                    foreach (string one in current_day.Log_clone)
                                    {
                                        conditionses.Add(one);
                                    }
                                    conditionses.Add("Произведен переход к следующему файлу.");
                                    conditionses.Add("");
                                    continue; //Если с чтением дня возникли проблемы, то произведем переход ко следующему дню. Работать с ним смысла не имеет
                                }
                                something_is_readed = true;
                                // Ideal BSA2 beam declinations are assigned before any source is
                                // cut from the day.
                                current_day.real_beam_declinations = BSA_parameters.Ideal_beam_declinations_BSA2;
                                //Производим вырезание источников и заполнение файлов для дальнейшей работы.
                                DateTime date_time = new DateTime(current_day.Year, current_day.Month, current_day.Day);

                                //Теперь мы определяемся с координатами Солнца
                                double? Solar_alpha = null, Solar_delta = null;
                                // Sun coordinates are needed only for elongation or
                                // break-frequency velocity. A date without them is logged, and
                                // processing goes on with null coordinates.
                                if (Elongation_checkBox.Checked || Velocity_by_break_frequency_checkBox.Checked)
                                {
                                    sun_djuring_year.Solar_coordinates_from_date(date_time, out Solar_alpha, out Solar_delta, out correctness);
                                    if (!correctness)
                                    {
                                        all_is_normal = true;
                                        conditionses.Add("Координаты Солнца за " + date_time.ToLongDateString() + " не найдены");
                                        conditionses.Add("");
                                    }
                                }
                                // This prefix is replaced for each source below.
                                nick = Servis.Date_for_print(date_time) + " ";
                                foreach (Source.Source_workpiece one_source_sourse in source_sources)
                                {
                                    double current_source_alpha = 0;
                                    double current_source_delta = 0;
                                    Scintillating_source current_scintillating_source = null;
                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                    {
                                        // Right ascension is turned into seconds of time and
                                        // declination into arc seconds, so 1h 37m 6s gives 5826
                                        // and 33° 9' 35" gives 119375.
                                        current_source_alpha = one_source_sourse.A_h * 3600 + one_source_sourse.A_m * 60 + one_source_sourse.A_s;
                                        current_source_delta = one_source_sourse.D_degrees * 3600 + one_source_sourse.D_min * 60 + one_source_sourse.D_s;
                                        current_scintillating_source = new Scintillating_source(current_day, current_source_alpha, current_source_delta, year_for_source, current_svertka_regime, current_median_filter);
                                    }
                                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                    {
                                        // Culmination mode builds the source from a culmination
                                        // point and beam number instead of coordinates.
                                        current_scintillating_source = new Scintillating_source(current_day, current_svertka_regime, year_for_source, one_source_sourse.culmination_point, one_source_sourse.general_beam_number, current_median_filter);
                                    }
                                    // An empty workpiece name falls back to the name that
                                    // Scintillating_source derives.
                                    string current_name = "";
                                    if (one_source_sourse.Name != "")
                                    {
                                        current_name = one_source_sourse.Name;
                                    }
                                    else
                                    {
                                        current_name = current_scintillating_source.Name_B1950;
                                    }
                                    // Each result line starts with the date and source name, and
                                    // Source_processing appends values to it by reference.
                                    nick = Servis.Date_for_print(date_time) + " " + current_name + " ";
                                    somenick2 = "";
                                    // A source that was not cut from the general band set gets the
                                    // word error appended, goes to error_date and is not processed
                                    // further.
                                    if (!current_scintillating_source.Source_is_cutted_from_general_band_set)
                                    {
                                        all_is_normal = true;
                                        conditionses.Add("Источник ");
                                        conditionses.Add(current_name + " " + one_source_sourse.Coordinates_for_print);
                                        conditionses.Add("не вырезан из файла " + one_way + " по следуюшей причине:");
                                        foreach (string one_condition in current_scintillating_source.Log_clone)
                                        {
                                            conditionses.Add(one_condition);
                                        }
                                        conditionses.Add("Произведен переход ко следующему источнику.");
                                        conditionses.Add("");
                                        nick += "error";
                                        error_date.Add(nick);
                                        continue;
                                    }
                                    something_is_cutted = true;
                                    // Problems during cutting are logged, but the source is still
                                    // processed.
                                    if (current_scintillating_source.There_are_problems_in_general_band_set)
                                    {
                                        all_is_normal = true;
                                        conditionses.Add("При вырезании источника ");
                                        conditionses.Add(current_name + " " + one_source_sourse.Coordinates_for_print);
                                        conditionses.Add("из файла за " + date_time.ToLongDateString() + " возникли проблемы:");
                                        foreach (string one_condition in current_scintillating_source.Log_clone)
                                        {
                                            conditionses.Add(one_condition);
                                        }
                                        conditionses.Add("");
                                    }
                                    // Both directory arguments are the result directory.
                                    Source_processing(Source.General_or_add_band_set.general_band_set, current_scintillating_source,
                                                      current_name, Solar_alpha, Solar_delta, ref nick, Settings.way_to_result_directory,
                                                      Settings.way_to_result_directory, out all_is_normal, out normal_conditions);
                                    // The out flag is reused: true means processing reported
                                    // problems, and their messages are copied into the log.
                                    if (all_is_normal)
                                    {
                                        all_is_normal = true;
                                        conditionses.AddRange(normal_conditions);
                                        conditionses.Add("");
                                    }
                                    // The regex matches the lowercase word error anywhere in the
                                    // line, so any line that Source_processing marks this way goes
                                    // to the error file instead of the normal one.
                                    if (black_mark.IsMatch(nick))
                                    {
                                        error_date.Add(nick);
                                    }
                                    else
                                    {
                                        ready_date.Add(nick);
                                    }
                                    // The additional band set is processed into somenick2, which
                                    // was reset to empty, so its line holds only what
                                    // Source_processing writes.
                                    if (current_scintillating_source.Source_is_cutted_from_add_band_set)
                                    {
                                        Source_processing(Source.General_or_add_band_set.add_band_set, current_scintillating_source,
                                                         current_name, Solar_alpha, Solar_delta, ref somenick2, Settings.way_to_result_directory, Settings.way_to_result_directory, out all_is_normal, out normal_conditions);
                                        if (all_is_normal)
                                        {
                                            all_is_normal = true;
                                            conditionses.AddRange(normal_conditions);
                                            conditionses.Add("");
                                        }
                                        if (black_mark.IsMatch(somenick2))
                                        {
                                            error_date.Add(somenick2);
                                        }
                                        else
                                        {
                                            ready_date.Add(somenick2);
                                        }
                                    }
                                }
                            }
                        }
                        // Other data types: sources form the outer loop and dates the inner loop,
                        // the reverse of the RK16 branch, so results come out grouped by source.
                        if (BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16)
                        {
                            // The selected paths become FileInfo objects, used for the date lookup
                            // and for the folder of the first file.
                            System.IO.FileInfo[] fileInfos = new System.IO.FileInfo[source_conditions.Count];
                            for (int i = 0; i < fileInfos.Length; i++)
                            {
                                fileInfos[i] = new System.IO.FileInfo(source_conditions[i]);
                            }
                            foreach (Source.Source_workpiece one_source in source_sources)
                            {
                                string nick = "";
                                string somenick2 = "";
                                double source_alpha = 0, source_delta = 0;
                                if (cutting_from_alpha_and_delta_radioButton.Checked)
                                {
                                    source_alpha = one_source.A_h * 3600 + one_source.A_m * 60 + one_source.A_s;
                                    source_delta = one_source.D_degrees * 3600 + one_source.D_min * 60 + one_source.D_s;
                                }
                                List<BSA_parameters.BSA3_band> general_beam_bands = new List<BSA_parameters.BSA3_band>();
                                List<BSA_parameters.BSA3_band> add_beam_bands = new List<BSA_parameters.BSA3_band>();
                                if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                {
                                    // Culmination mode turns the inclusive band-number range of
                                    // the workpiece into band objects. An unknown band is logged
                                    // and left out, and the rest are still used.
                                    for (int iii = one_source.first_band_number_general_beam; iii <= one_source.last_band_number_general_beam; iii++)
                                    {
                                        BSA_parameters.BSA3_band current_band = BSA_parameters.BSA3_band_return(one_source.registrator_number, one_source.modul_number, one_source.general_beam_number, iii, out correctness, out conditions);
                                        if (!correctness)
                                        {
                                            all_is_normal = true;
                                            conditionses.Add("При попытке распознать в списке источников номер регистратора, модуля, луча или полосы произошла ошибка:");
                                            conditionses.Add(conditions);
                                            conditionses.Add("");
                                        }
                                        else
                                        {
                                            general_beam_bands.Add(current_band);
                                        }
                                    }
                                    // The additional beam is used only when its beam number and
                                    // both ends of its band range are given.
                                    if (one_source.add_beam_number != null && one_source.first_band_number_add_beam != null && one_source.last_band_number_add_beam != null && one_source.first_band_number_add_beam != null)
                                    {
                                        for (int iii = one_source.first_band_number_add_beam.Value; iii <= one_source.last_band_number_add_beam.Value; iii++)
                                        {
                                            BSA_parameters.BSA3_band current_band = BSA_parameters.BSA3_band_return(one_source.registrator_number, one_source.modul_number, one_source.add_beam_number.Value, iii, out correctness, out conditions);
                                            if (!correctness)
                                            {
                                                all_is_normal = true;
                                                conditionses.Add("При попытке распознать в списке источников номер регистратора, модуля, луча или полосы произошла ошибка:");
                                                conditionses.Add(conditions);
                                                conditionses.Add("");
                                            }
                                            else
                                            {
                                                add_beam_bands.Add(current_band);
                                            }
                                        }
                                    }
                                }
                                DateTime[] dates_alpha_delta_in_BSA2 = null;
                                if (cutting_from_alpha_and_delta_radioButton.Checked)
                                {
                                    // In coordinate mode, the dates on which the source can be cut
                                    // are worked out from the selected file names; an error is
                                    // only shown.
                                    dates_alpha_delta_in_BSA2 = Source.Dates_for_cutting_source(fileInfos, source_alpha, source_delta, year_for_source, out correctness, out conditions);
                                    if (!correctness)
                                    {
                                        MessageBox.Show("An error occurred while trying to read the names of the selected files: " + conditions);
                                    }
                                }
                                if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                {
                                    dates_alpha_delta_in_BSA2 = new DateTime[1];///Не смотря на длину массива, далее все определяется для единственного источника, кулиминирующего в момент, заданный
                                                                                ///В поле файла sources.txt
                                }
                                string current_name = "";
                                // In culmination mode the single element is DateTime's default
                                // value, so this loop runs once.
                                foreach (var one_date in dates_alpha_delta_in_BSA2)
                                {
                                    //Проверим, есть ли в наличии, входящие в этот класс данные координат Солнца.
                                    double? Solar_alpha = null;
                                    double? Solar_delta = null;
                                    if (Elongation_checkBox.Checked || Velocity_by_break_frequency_checkBox.Checked)
                                    {
                                        sun_djuring_year.Solar_coordinates_from_date(one_date, out Solar_alpha, out Solar_delta, out correctness);
                                        if (!correctness)
                                        {
                                            all_is_normal = true;
                                            conditionses.Add("The coordinates of the Sun for " + one_date.ToLongDateString() + " not found");
                                            conditionses.Add("");
                                        }
                                    }
                                    Scintillating_source current_scintillating_source = null;
                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                    {
                                        // Bands are recomputed from the coordinates for the year
                                        // of each date. A failure logs the problem and skips that
                                        // date.
                                        BSA_parameters.Bands_from_declination(source_alpha, source_delta, one_date.Year, out general_beam_bands, out add_beam_bands,
                                                                              out correctness, out normal_conditions);
                                        if (!correctness)
                                        {
                                            conditionses.Add("При попытке определить, из каких полос вырезать источник " + current_name + " за " + one_date.ToLongDateString() + " произошла ошибка:");
                                            conditionses.AddRange(normal_conditions);
                                            conditionses.Add("");
                                            continue;
                                        }
                                        // The source is cut from files in the folder of the first
                                        // selected path.
                                        current_scintillating_source = new Scintillating_source(fileInfos[0].DirectoryName, one_date, input_current_hours,
                                                                               source_alpha, source_delta, general_beam_bands, add_beam_bands,
                                                                               current_svertka_regime, current_median_filter);
                                    }

                                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                    {
                                        // Culmination mode reads from the first selected file.
                                        current_scintillating_source = new Scintillating_source(new System.IO.FileInfo(Settings.way_to_initial_file_mass[0]), input_current_hours, one_source.culmination_point, general_beam_bands, add_beam_bands, current_svertka_regime, current_median_filter);
                                    }
                                    if (one_source.Name != "")
                                    {
                                        current_name = one_source.Name;
                                    }
                                    else
                                    {
                                        current_name = current_scintillating_source.Name_B1950;
                                    }
                                    // Unlike in the RK16 branch, this result line starts with the
                                    // name only, without a date.
                                    nick = current_name + " ";
                                    somenick2 = "";

                                    if (!current_scintillating_source.Source_is_cutted_from_general_band_set)
                                    {
                                        all_is_normal = true;
                                        conditionses.Add("Источник ");
                                        conditionses.Add(current_name + " " + one_source.Coordinates_for_print);
                                        conditionses.Add("не вырезан из файла за " + one_date.ToLongDateString() + " по следуюшей причине:");
                                        foreach (string one_condition in current_scintillating_source.Log_clone)
                                        {
                                            conditionses.Add(one_condition);
                                        }
                                        conditionses.Add("Произведен переход ко следующему источнику.");
                                        conditionses.Add("");
                                        nick += "error";
                                        error_date.Add(nick);
                                        continue;
                                    }
                                    something_is_cutted = true;
                                    if (current_scintillating_source.There_are_problems_in_general_band_set)
                                    {
                                        all_is_normal = true;
                                        conditionses.Add("При вырезании источника ");
                                        conditionses.Add(current_name + " " + one_source.Coordinates_for_print);
                                        conditionses.Add("из файла за " + one_date.ToLongDateString() + " возникли проблемы:");
                                        foreach (string one_condition in current_scintillating_source.Log_clone)
                                        {
                                            conditionses.Add(one_condition);
                                        }
                                        conditionses.Add("");
                                    }
                                    Source_processing(Source.General_or_add_band_set.general_band_set,
                                                      current_scintillating_source, current_name, Solar_alpha, Solar_delta, ref nick, Settings.way_to_result_directory,
                                                      Settings.way_to_result_directory, out all_is_normal, out normal_conditions);
                                    if (all_is_normal)
                                    {
                                        all_is_normal = true;
                                        conditionses.AddRange(normal_conditions);
                                        conditionses.Add("");
                                    }
                                    if (black_mark.IsMatch(nick))
                                    {
                                        error_date.Add(nick);
                                    }
                                    else
                                    {
                                        ready_date.Add(nick);
                                    }
                                    if (Calibration_yes_radioButton.Checked && Calibration_by_rectancle_checkBox.Checked)
                                    {
                                        // Calibration by rectangle writes into
                                        // Calibration_by_rectangle and a dated folder under the
                                        // result directory, with a Month_Year level in between
                                        // when per-month directories are on. Missing folders are
                                        // created.
                                        string current_way = Settings.way_to_result_directory;
                                        if (Settings.directory_per_month)
                                        {
                                            // Astrometry.Months is indexed directly by the month
                                            // number, 1 to 12.
                                            string month = Astrometry.Months[current_scintillating_source.observation_datetime_msk.Month];
                                            current_way = current_way + "\\" + month + "_" + current_scintillating_source.observation_datetime_msk.Year;
                                        }
                                        current_way = current_way + "\\Calibration_by_rectangle\\" + Servis.Date_for_print(current_scintillating_source.observation_datetime_msk);
                                        if (!System.IO.Directory.Exists(current_way))
                                        {
                                            System.IO.Directory.CreateDirectory(current_way);
                                        }

                                        Calibration_by_rectanle(input_current_hours,rectangle_workpieces, current_scintillating_source, current_way, current_name, out all_is_normal, out normal_conditions);
                                        if (all_is_normal)
                                        {
                                            all_is_normal = true;
                                            conditionses.Add("При калибровке по ступеньке источника " + current_name + " за " + current_scintillating_source.observation_datetime_msk.ToLongDateString() + " возникли проблемы:");
                                            conditionses.AddRange(normal_conditions);
                                            conditionses.Add("");
                                        }
                                    }
                                    if (Calibration_yes_radioButton.Checked && Calibration_by_sources_checkBox.Checked)
                                    {
                                        string current_way = Settings.way_to_result_directory;
                                        if (Settings.directory_per_month)
                                        {
                                            string month = Astrometry.Months[current_scintillating_source.observation_datetime_msk.Month];
                                            current_way = current_way + "\\" + month + "_" + current_scintillating_source.observation_datetime_msk.Year;
                                        }
                                        current_way = current_way + "\\Calibration_by_sources\\" + Servis.Date_for_print(current_scintillating_source.observation_datetime_msk);
                                        if (!System.IO.Directory.Exists(current_way))
                                        {
                                            System.IO.Directory.CreateDirectory(current_way);
                                        }
                                        Calibration_by_sources(input_current_hours, current_scintillating_source, current_name, current_way, out correctness, out all_is_normal, out normal_conditions);
                                        // The non-short-circuit | evaluates both flags, so either
                                        // a failed call or reported problems puts the messages
                                        // into the log.
                                        if (!correctness | all_is_normal)
                                        {
                                            all_is_normal = true;
                                            conditionses.Add("При калибровке по источникам источника " + current_name + " за " + current_scintillating_source.observation_datetime_msk.ToLongDateString() + " возникли проблемы:");
                                            conditionses.AddRange(normal_conditions);
                                            conditionses.Add("");
                                        }
                                    }
                                    // As in the RK16 branch, the additional band set result is
                                    // sorted into error or ready lines by the error mark. Its
                                    // messages are copied without a trailing blank line.
                                    if (current_scintillating_source.Source_is_cutted_from_add_band_set)
                                    {
                                        Source_processing(Source.General_or_add_band_set.add_band_set, current_scintillating_source, current_name,
                                                          Solar_alpha, Solar_delta, ref somenick2, Settings.way_to_result_directory, Settings.way_to_result_directory, out all_is_normal, out normal_conditions);
                                        if (all_is_normal)
                                        {
                                            all_is_normal = true;
                                            foreach (string one_normal_condition in normal_conditions)
                                            {
                                                conditionses.Add(one_normal_condition);
                                            }
                                        }
                                        if (black_mark.IsMatch(somenick2))
                                        {
                                            error_date.Add(somenick2);
                                        }
                                        else
                                        {
                                            ready_date.Add(somenick2);
                                        }
                                    }
                                }
                            }
                        }
                    }
                    if (File_selector_by_date_from_form_radioButton.Checked || Dates_from_file_radioButton.Checked)
                    {
                        // Date modes: for each date the Sun coordinates are found first, then for
                        // RK16 the day file is loaded once, and then every source is cut.
                        foreach (var date in dates)
                        {
                            //Первое, что необходимо сделать - это определиться с координатами Солнца
                            double? Solar_alpha = null;
                            double? Solar_delta = null;
                            if (Elongation_checkBox.Checked || Velocity_by_break_frequency_checkBox.Checked)
                            {
                                sun_djuring_year.Solar_coordinates_from_date(date, out Solar_alpha, out Solar_delta, out correctness);
                                if (!correctness)
                                {
                                    all_is_normal = true;
                                    conditionses.Add("Координаты Солнца за " + date.ToLongDateString() + " не найдены");
                                    conditionses.Add("");
                                }
                            }

                            Current_day current_day = null;
                            string way_to_current_day = "";
                            if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                            {
                                if (Manual_file_selector_radioButton.Checked)
                                {
                                    // The expected path is the folder of the first selected file
                                    // plus the name derived from the date, and it must equal a
                                    // selected path exactly as a string.
                                    way_to_current_day = way + "\\" + Current_day.File_name_from_date(date);
                                    bool is_there_necessary_file = false;
                                    foreach (var one in Settings.way_to_initial_file_mass)
                                    {
                                        if (one == way_to_current_day)
                                        {
                                            is_there_necessary_file = true;
                                            break;
                                        }
                                    }
                                    if (!is_there_necessary_file) //Если искомый файл не обнаружен...
                                    {
                                        all_is_normal = true;
                                        conditionses.Add("Среди выбранныъ файлов не найдено файла наблюдений за " + date.ToLongDateString());
                                        conditionses.Add("Файл должен иметь имя " + way_to_current_day);
                                        conditionses.Add("Для удобства вы можете выбрать все файлы директории, нажав Ctrl+A");
                                        conditionses.Add("");
                                        continue;
                                    }
                                }
                                if (Standart_way_radioButton.Checked) //Если выбран путь по стандарту...
                                {
                                    // The template is resolved without a declination for RK16. A
                                    // failure is reported in a message box, the file name is then
                                    // appended to the returned path, and a read failure of that
                                    // file skips the date.
                                    way_to_current_day = BSA_parameters.Way_from_standart_way(Settings.standart_way, null, date, out correctness, out conditions);
                                    if (!correctness)
                                    {
                                        MessageBox.Show("Failed to generate path for the selected template: " + conditions);
                                    }
                                    way_to_current_day = way_to_current_day + "\\" + Current_day.File_name_from_date(date);
                                }
                                //Теперь происходит непосредственно работа с файлом наблюдений
                                current_day = new Current_day(way_to_current_day);
                                // An unreadable day skips all sources for that date.
                                if (!current_day.Day_is_successfully_read)
                                {
                                    all_is_normal = true;
                                    conditionses.Add("Файл наблюдений за " + date.ToLongDateString() + " не прочитан по следующей причине:");
                                    foreach (string one in current_day.Log_clone)
                                    {
                                        conditionses.Add(one);
                                    }
                                    conditionses.Add("Произведен переход к следующей дате.");
                                    conditionses.Add("");
                                    continue; //производим переход ко следующей дате
                                }
                                // Marks that at least one RK16 day was read, which suppresses the
                                // warning at the end of the branch.
                                something_is_readed = true;
                                current_day.real_beam_declinations = BSA_parameters.Ideal_beam_declinations_BSA2;
                            }

                            //Начинается создание источника и вырезание полос
                            foreach (Source.Source_workpiece one_source in source_sources)
                            {
                                Scintillating_source current_scintillating_source = null;
                                double current_source_alpha = 0;
                                double current_source_delta = 0;
                                if (cutting_from_alpha_and_delta_radioButton.Checked)
                                {
                                    current_source_alpha = one_source.A_h * 3600 + one_source.A_m * 60 + one_source.A_s;
                                    current_source_delta = one_source.D_degrees * 3600 + one_source.D_min * 60 + one_source.D_s;
                                }
                                // The same band lookup as in the all-files branch, run again for
                                // every date.
                                List<BSA_parameters.BSA3_band> general_beam_bands = new List<BSA_parameters.BSA3_band>();
                                List<BSA_parameters.BSA3_band> add_beam_bands = new List<BSA_parameters.BSA3_band>();
                                if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                {
                                    for (int iii = one_source.first_band_number_general_beam; iii <= one_source.last_band_number_general_beam; iii++)
                                    {
                                        BSA_parameters.BSA3_band current_band = BSA_parameters.BSA3_band_return(one_source.registrator_number, one_source.modul_number, one_source.general_beam_number, iii, out correctness, out conditions);
                                        if (!correctness)
                                        {
                                            all_is_normal = true;
                                            conditionses.Add("При попытке распознать в списке источников номер регистратора, модуля, луча или полосы произошла ошибка:");
                                            conditionses.Add(conditions);
                                            conditionses.Add("");
                                        }
                                        else
                                        {
                                            general_beam_bands.Add(current_band);
                                        }
                                    }
                                    if (one_source.add_beam_number != null && one_source.first_band_number_add_beam != null && one_source.last_band_number_add_beam != null && one_source.first_band_number_add_beam != null)
                                    {
                                        for (int iii = one_source.first_band_number_add_beam.Value; iii <= one_source.last_band_number_add_beam.Value; iii++)
                                        {
                                            BSA_parameters.BSA3_band current_band = BSA_parameters.BSA3_band_return(one_source.registrator_number, one_source.modul_number, one_source.add_beam_number.Value, iii, out correctness, out conditions);
                                            if (!correctness)
                                            {
                                                all_is_normal = true;
                                                conditionses.Add("При попытке распознать в списке источников номер регистратора, модуля, луча или полосы произошла ошибка:");
                                                conditionses.Add(conditions);
                                                conditionses.Add("");
                                            }
                                            else
                                            {
                                                add_beam_bands.Add(current_band);
                                            }
                                        }
                                    }
                                }

                                // source_cut_condition will hold the source name,
                                // source_cut_condition_for_print the general-set result line
                                // starting with the date, and nick1 the additional-set line, which
                                // starts with the date alone.
                                string source_cut_condition = "";
                                string source_cut_condition_for_print = Servis.Date_for_print(date) + " ";
                                string nick1 = Servis.Date_for_print(date) + " ";
                                // RK16 cuts from the day loaded above, and current_day is set only
                                // in that case.
                                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                    {
                                        current_scintillating_source = new Scintillating_source(current_day, current_source_alpha, current_source_delta, year_for_source, current_svertka_regime, current_median_filter);
                                    }
                                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                    {
                                        current_scintillating_source = new Scintillating_source(current_day, current_svertka_regime, year_for_source, one_source.culmination_point, one_source.general_beam_number, current_median_filter);
                                    }
                                }
                                if (BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16)
                                {
                                    if (Manual_file_selector_radioButton.Checked)
                                    {
                                        // Manual selection: the folder of the first selected file
                                        // is used for every date.
                                        way_to_current_day = way;
                                        if (cutting_from_alpha_and_delta_radioButton.Checked)//Мы выясняем, из какого файла должен быть вырезан источник
                                        {
                                            string way1, way2, way3, way4;
                                            // Up to four candidate file names are produced. The
                                            // source is cut only if one of them, prefixed with the
                                            // folder, equals a selected path.
                                            Source.File_name_for_this_source(date, current_source_alpha, current_source_delta, year_for_source, out way1, out way2, out way3, out way4, out correctness, out conditions);
                                            if (!correctness)
                                            {
                                                all_is_normal = true;
                                                conditionses.Add("При попытке найти, в каком файле должен располагаться источник " + one_source.Name + " " + one_source.Coordinates_for_print + " " + date.ToLongDateString() + " произошла ошибка:");
                                                conditionses.Add(conditions);
                                                conditionses.Add("переходим к следующему источнику");
                                                conditionses.Add("");
                                                continue;
                                            }
                                            bool is_there_file = false;
                                            way1 = way_to_current_day + "\\" + way1;
                                            way2 = way_to_current_day + "\\" + way2;
                                            way3 = way_to_current_day + "\\" + way3;
                                            way4 = way_to_current_day + "\\" + way4;
                                            foreach (string one in Settings.way_to_initial_file_mass)
                                            {
                                                if (one == way1 || one == way2 || one == way3 || one == way4)
                                                {
                                                    is_there_file = true;
                                                    break;
                                                }
                                            }
                                            if (!is_there_file)
                                            {

                                                all_is_normal = true;
                                                conditionses.Add("Среди выбранных файлов не найдено файла наблюдений, из которого можно вырезать источник " + one_source.Name + " " + one_source.Coordinates_for_print + " за " + date.ToLongDateString());
                                                conditionses.Add("Файл должен иметь имя " + way1 + ", " + way2 + ", " + way3 + " или " + way4);
                                                conditionses.Add("Для удобства вы можете выбрать все файлы директории, нажав Ctrl+A");
                                                conditionses.Add("");
                                                continue;
                                            }
                                        }
                                    }
                                    if (Standart_way_radioButton.Checked)
                                    {
                                        double precessed_alpha, precessed_delta;
                                        // Standard template: coordinates are precessed from the
                                        // coordinate year to the year of the date, and the
                                        // precessed declination selects the folder.
                                        Astrometry.Precess(current_source_alpha, current_source_delta, year_for_source, date.Year, out precessed_alpha, out precessed_delta,
                                                           out correctness, out conditions);
                                        if (!correctness)
                                        {
                                            all_is_normal = true;
                                            conditionses.Add("При попытке вычислить координаты источника " + one_source.Name + " " + one_source.Coordinates_for_print);
                                            conditionses.Add("на " + date.Year + " г. произошла ошибка: ");
                                            conditionses.Add(conditions);
                                            conditionses.Add("Произведен переход к следующему источнику.");
                                            conditionses.Add("");
                                            continue;
                                        }
                                        // An unresolvable template ends the handler, so
                                        // out_file.txt, error_file.txt and the log are not written
                                        // for this run.
                                        way_to_current_day = BSA_parameters.Way_from_standart_way(Settings.standart_way, precessed_delta, date, out correctness, out conditions);
                                        if (!correctness)
                                        {
                                            MessageBox.Show("Template " + Settings.standart_way + " Can not convert to path: " + conditions);
                                            return;
                                        }
                                    }
                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                    {
                                        // Coordinate mode works out the general and additional
                                        // bands for the year of the date, then cuts from the
                                        // chosen folder.
                                        BSA_parameters.Bands_from_declination(current_source_alpha, current_source_delta, date.Year, out general_beam_bands, out add_beam_bands,
                                                                              out correctness, out normal_conditions);
                                        if (!correctness)
                                        {
                                            conditionses.Add("При попытке определить, из каких полос вырезать источник " + source_cut_condition + " за " + date.ToLongDateString() + " произошла ошибка:");
                                            conditionses.AddRange(normal_conditions);
                                            conditionses.Add("");
                                            continue;
                                        }
                                        current_scintillating_source = new Scintillating_source(way_to_current_day, date, input_current_hours,
                                                                       current_source_alpha, current_source_delta, general_beam_bands, add_beam_bands,
                                                                       current_svertka_regime, current_median_filter);
                                    }
                                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                    {
                                        // Band 1 of the named beam is looked up only to check that
                                        // the registrator, module and beam numbers exist. A
                                        // failure skips the source.
                                        BSA_parameters.BSA3_band test_band = BSA_parameters.BSA3_band_return(one_source.registrator_number, one_source.modul_number, one_source.general_beam_number, 1, out correctness, out conditions);
                                        if (!correctness)
                                        {
                                            all_is_normal = true;
                                            conditionses.Add("При попытке распознать в списке источников номер регистратора, модуля или луча произошла ошибка:");
                                            conditionses.Add(conditions);
                                            conditionses.Add("");
                                            continue;
                                        }
                                        //точка кульминации задана в часовом файле этой даты - первом из выбранных файлов с датой в имени; без выбранных файлов источник не вырезается
                                        System.IO.FileInfo culmination_file = null;
                                        // For 5 March 2021 the file name must start with "050321",
                                        // that is day, month and year minus 2000, each as two
                                        // digits.
                                        if (Settings.way_to_initial_file_mass != null)
                                            foreach (string one in Settings.way_to_initial_file_mass)
                                                if (culmination_file == null && System.IO.Path.GetFileName(one).StartsWith(date.Day.ToString("d2") + date.Month.ToString("d2") + (date.Year - 2000).ToString("d2")))
                                                    culmination_file = new System.IO.FileInfo(one);
                                        current_scintillating_source = new Scintillating_source(culmination_file, input_current_hours, one_source.culmination_point, general_beam_bands, add_beam_bands, current_svertka_regime, current_median_filter);
                                    }
                                }
                                // The name is fixed only after the source exists, because an empty
                                // workpiece name falls back to the derived one.
                                if (one_source.Name != "")
                                {
                                    source_cut_condition = one_source.Name;
                                }
                                else
                                {
                                    source_cut_condition = current_scintillating_source.Name_B1950;
                                }
                                source_cut_condition_for_print += source_cut_condition + " ";
                                // A source that was not cut gets the error mark and is moved to
                                // error_date without calibration or additional-set processing.
                                if (!current_scintillating_source.Source_is_cutted_from_general_band_set)
                                {
                                    all_is_normal = true;
                                    conditionses.Add("Источник ");
                                    conditionses.Add(source_cut_condition + " " + one_source.Coordinates_for_print);
                                    conditionses.Add("не вырезан из файла с наблюдениями за " + date.ToLongDateString() + " по следуюшей причине:");
                                    foreach (string one_condition in current_scintillating_source.Log_clone)
                                    {
                                        conditionses.Add(one_condition);
                                    }
                                    conditionses.Add("Произведен переход ко следующему источнику.");
                                    conditionses.Add("");
                                    source_cut_condition_for_print += "error";
                                    error_date.Add(source_cut_condition_for_print);
                                    continue;
                                }
                                something_is_cutted = true;
                                if (current_scintillating_source.There_are_problems_in_general_band_set)
                                {
                                    all_is_normal = true;
                                    conditionses.Add("При вырезании источника ");
                                    conditionses.Add(source_cut_condition + " " + one_source.Coordinates_for_print);
                                    conditionses.Add("из файла за " + date.ToLongDateString() + " возникли проблемы:");
                                    foreach (string one_condition in current_scintillating_source.Log_clone)
                                    {
                                        conditionses.Add(one_condition);
                                    }
                                    conditionses.Add("");
                                }
                                // The general-set result line starts with the date and name and is
                                // completed by Source_processing.
                                Source_processing(Source.General_or_add_band_set.general_band_set, current_scintillating_source, source_cut_condition,
                                                 Solar_alpha, Solar_delta, ref source_cut_condition_for_print, Settings.way_to_result_directory,
                                                 Settings.way_to_result_directory, out all_is_normal, out normal_conditions);
                                if (all_is_normal)
                                {
                                    all_is_normal = true;
                                    conditionses.AddRange(normal_conditions);
                                    conditionses.Add("");
                                }
                                if (black_mark.IsMatch(source_cut_condition_for_print))
                                {
                                    error_date.Add(source_cut_condition_for_print);
                                }
                                else
                                {
                                    ready_date.Add(source_cut_condition_for_print);
                                }
                                if (Calibration_yes_radioButton.Checked && Calibration_by_rectancle_checkBox.Checked)
                                {
                                    // The calibration paths are built as in the all-files branch:
                                    // result directory, optional Month_Year folder, method folder,
                                    // then the printed observation date.
                                    string current_way = Settings.way_to_result_directory;
                                    if (Settings.directory_per_month)
                                    {
                                        string month = Astrometry.Months[current_scintillating_source.observation_datetime_msk.Month];
                                        current_way = current_way + "\\" + month + "_" + current_scintillating_source.observation_datetime_msk.Year;
                                    }
                                    current_way = current_way + "\\Calibration_by_rectangle\\" + Servis.Date_for_print(current_scintillating_source.observation_datetime_msk);
                                    if (!System.IO.Directory.Exists(current_way))
                                    {
                                        System.IO.Directory.CreateDirectory(current_way);
                                    }

                                    Calibration_by_rectanle(input_current_hours, rectangle_workpieces, current_scintillating_source, current_way, source_cut_condition, out all_is_normal, out normal_conditions);
                                    if (all_is_normal)
                                    {
                                        all_is_normal = true;
                                        conditionses.Add("При калибровке по ступеньке источника " + source_cut_condition + " за " + current_scintillating_source.observation_datetime_msk.ToLongDateString() + " возникли проблемы:");
                                        conditionses.AddRange(normal_conditions);
                                        conditionses.Add("");
                                    }
                                }
                                if (Calibration_yes_radioButton.Checked && Calibration_by_sources_checkBox.Checked)
                                {
                                    string current_way = Settings.way_to_result_directory;
                                    if (Settings.directory_per_month)
                                    {
                                        string month = Astrometry.Months[current_scintillating_source.observation_datetime_msk.Month];
                                        current_way = current_way + "\\" + month + "_" + current_scintillating_source.observation_datetime_msk.Year;
                                    }
                                    current_way = current_way + "\\Calibration_by_sources\\" + Servis.Date_for_print(current_scintillating_source.observation_datetime_msk);
                                    if (!System.IO.Directory.Exists(current_way))
                                    {
                                        System.IO.Directory.CreateDirectory(current_way);
                                    }
                                    // Calibration by sources uses the same shared hour list and
                                    // writes into its own dated folder.
                                    Calibration_by_sources(input_current_hours, current_scintillating_source, source_cut_condition, current_way, out correctness, out all_is_normal, out normal_conditions);
                                    if (!correctness |all_is_normal)
                                    {
                                        all_is_normal = true;
                                        conditionses.Add("При калибровке по источникам источника " + source_cut_condition + " за " + current_scintillating_source.observation_datetime_msk.ToLongDateString() + " возникли проблемы:");
                                        conditionses.AddRange(normal_conditions);
                                        conditionses.Add("");
                                    }
                                }
                                if (current_scintillating_source.Source_is_cutted_from_add_band_set)
                                {
                                    // The additional-set line starts with the date only and is
                                    // completed by Source_processing.
                                    Source_processing(Source.General_or_add_band_set.add_band_set, current_scintillating_source, source_cut_condition,
                                                      Solar_alpha, Solar_delta, ref nick1, Settings.way_to_result_directory, Settings.way_to_result_directory, out all_is_normal, out normal_conditions);
                                    if (all_is_normal)
                                    {
                                        all_is_normal = true;
                                        foreach (string one_normal_condition in normal_conditions)
                                        {
                                            conditionses.Add(one_normal_condition);
                                        }
                                    }
                                    if (black_mark.IsMatch(nick1))
                                    {
                                        error_date.Add(nick1);
                                    }
                                    else
                                    {
                                        ready_date.Add(nick1);
                                    }
                                }
                            }
                        }
                    }
                    // Only the RK16 loops track whether any day file was read, so only they can
                    // trigger this warning.
                    if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16 && !something_is_readed)
                    {
                        MessageBox.Show("No file has been processed. Make sure that the original data is selected correctly. For more information, see the log.");
                    }
                }
                if (cutting_from_ready_array_radioButton.Checked)
                {
                    // Ready-array mode: the dialog blocks until it is closed. Each selected file
                    // is then read as a list of numbers and cut with the manual zero, center and
                    // length values held in Settings.
                    Manual_source_cutting_Form manual_source_cutting_Form = new Manual_source_cutting_Form();
                    manual_source_cutting_Form.ShowDialog();
                    foreach (string one_way in Settings.way_to_initial_file_mass)
                    {
                        List<double> signal;
                        string name = "";
                        string name_of_file = new System.IO.FileInfo(one_way).Name;
                        // A four-character extension such as .txt is removed only when the name
                        // has at least five characters, so "x.txt" gives "source_x" and "a.b"
                        // stays whole as "source_a.b".
                        if (name_of_file.Length >= 5 && name_of_file[name_of_file.Length - 4] == '.')
                        {
                            name = name_of_file.Substring(0, name_of_file.Length - 4);
                        }
                        else
                        {
                            name = name_of_file;
                        }
                        name = "source_" + name;
                        Servis.Reading_of_files(one_way, out signal, out correctness, out conditions);
                        if (!correctness)
                        {
                            all_is_normal = true;
                            conditionses.Add("При попытке считать сигнал из файла " + one_way + " произошла ошибка: ");
                            conditionses.Add(conditions);
                            continue;
                        }
                        Scintillating_source scintillating_Source = new Scintillating_source(signal.ToArray(), Settings.manual_left_zero_number, Settings.manual_right_zero_number,
                                                         Settings.manual_center_number, Settings.manual_source_lenght_point, null, 0.1, current_svertka_regime, current_median_filter);
                        // A source that was not cut is logged with its own heading and skipped.
                        // One cut with problems is logged and still processed.
                        if (scintillating_Source.There_are_problems_in_general_band_set)
                        {
                            all_is_normal = true;
                            if (!scintillating_Source.Source_is_cutted_from_general_band_set)
                            {
                                conditionses.Add("При попытке вырезать источник из файла " + one_way + " произошла ошибка:");
                            }
                            else
                            {
                                conditionses.Add("При вырезании источника из файла " + one_way + " возникли проблемы:");
                            }
                            foreach (string one in scintillating_Source.Log_clone)
                            {
                                conditionses.Add(one);
                            }
                            conditionses.Add("");
                            if (!scintillating_Source.Source_is_cutted_from_general_band_set)
                            {
                                continue;
                            }
                        }
                        something_is_cutted = true;
                        string nick = "";
                        // No Sun coordinates are available here, and the result line starts empty.
                        Source_processing(Source.General_or_add_band_set.general_band_set, scintillating_Source, name, null, null, ref nick, Settings.way_to_result_directory, Settings.way_to_result_directory, out all_is_normal, out normal_conditions);
                        if (all_is_normal)
                        {
                            all_is_normal = true;
                            foreach (string one in normal_conditions)
                            {
                                conditionses.Add(one);
                            }
                            conditionses.Add("");
                        }
                        if (black_mark.IsMatch(nick))
                        {
                            error_date.Add(nick);
                        }
                        else
                        {
                            ready_date.Add(nick);
                        }
                    }
                }
                //Все. Заметка об ошибках формируется.
                string out_file_way = Settings.way_to_result_directory + "\\out_file.txt";
                // File.Delete does nothing when the file is absent. The output is written fresh:
                // explanations, a blank line, the header, then the ready lines.
                System.IO.File.Delete(out_file_way);
                System.IO.StreamWriter stream_write;
                stream_write = new System.IO.StreamWriter(out_file_way);
                foreach (string one_string in conditionses_out)
                {
                    stream_write.WriteLine(one_string);
                }
                stream_write.WriteLine();
                stream_write.WriteLine(zagolovok);
                foreach (string one_string in ready_date)
                {
                    stream_write.WriteLine(one_string);
                }
                stream_write.Close();
                // error_file.txt is recreated on every run and stays empty when no line carries
                // the error mark.
                string error_out_way = Settings.way_to_result_directory + "\\error_file.txt";
                System.IO.File.Delete(error_out_way);
                stream_write = new System.IO.StreamWriter(error_out_way);
                if (error_date.Count > 0)
                {
                    foreach (string one_string in conditionses_out)
                    {
                        stream_write.WriteLine(one_string);
                    }
                    stream_write.WriteLine();
                    stream_write.WriteLine(zagolovok);
                    foreach (string one_string in error_date)
                    {
                        stream_write.WriteLine(one_string);
                    }
                }
                stream_write.Close();
                // The warning comes after both files have been written.
                if (!something_is_cutted)
                {
                    MessageBox.Show("No source was cut. Make sure that the original data is selected correctly. For more information, see the log.");
                }
            }
            if (CME_tracing_radioButton.Checked && Paraneter_count_checkBox.Checked) //Обработка оболочек корональных выбросов.
            {
                // Ejection tracing runs only with parameter counting on. Its messages go into the
                // log, and its success flag is not checked here.
                Scint_indexes_for_ejection_tracing_3(sun_djuring_year, out correctness, out List<string> tracing_conditions);
                conditionses.AddRange(tracing_conditions);
            }
            // This regime reads sources.txt again and can run precession, elongation and
            // culmination tables, each adding a titled block to the log.
            if (Others_radioButton.Checked)
            {
                string[] strings_out_of_the_file;
                Servis.Reading_of_files(Settings.way_to_exe_file_directory + "\\sources.txt", out strings_out_of_the_file, out correctness, out conditions);
                if (!correctness)
                {
                    MessageBox.Show("The sources.txt file containing the list of sources to be processed was not found. Make sure that the file has the correct name and is in the same directory as the executable file of the program.");
                    return;
                }
                List<Source.Source_workpiece> source_sources = Workpiece_collection_from_string_array(strings_out_of_the_file);
                List<string> new_conditionses = new List<string>();
                bool precess_is_normal = false;
                bool work_is_normal = false; //Индикатор наличия результата.
                bool culmination_is_counted = false;
                if (Others_precess_count_checkBox.Checked)//Производим пересчет координат на текущий день источники, занесенные в тестовый файл отправляются на обработку в функцию обсчета прецессии
                {
                    Astrometry.Precession_source_collection(source_sources, Settings.coordinate_year, Settings.first_observation_date.Year, out precess_is_normal, out new_conditionses); //Эта функция сама начертит файл и занесет в него все результаты
                }
                // The list returned by the precession call is logged as one block between start
                // and end markers.
                if (new_conditionses.Count > 0)
                {
                    conditionses.Add("БЛОГ ВЫЧИСЛЕНИЯ ПРЕЦЕССИИ.");
                    conditionses.Add("");
                    foreach (string one in new_conditionses)
                    {
                        conditionses.Add(one);
                    }
                    conditionses.Add("КОНЕЦ БЛОГА ВЫЧИСЛЕНИЯ ПРЕЦЕССИИ.");
                }
                if (Others_elongation_count_checkBox.Checked) //В функции Elongation_source_collection осуществляется чтение файлов из директории Sun
                {
                    //Затем полученная информация записывается в файлы для каждого источника по одной строчке на текущую дату.
                    Astrometry.Elongation_source_collection(source_sources, Settings.coordinate_year, Settings.first_observation_date, Settings.last_observation_date, Settings.way_to_exe_file_directory + "\\Sun", Settings.way_to_result_directory, out work_is_normal, out new_conditionses);
                }
                // The current contents of new_conditionses are logged under the elongation
                // heading.
                if (new_conditionses.Count > 0)
                {
                    conditionses.Add("БЛОГ ВЫЧИСЛЕНИЯ ЭЛОНГАЦИИ.");
                    conditionses.Add("");
                    foreach (string one in new_conditionses)
                    {
                        conditionses.Add(one);
                    }
                    conditionses.Add("КОНЕЦ БЛОГА ВЫЧИСЛЕНИЯ ЭЛОНГАЦИИ.");
                }

                // Culmination tables come in two layouts: one file per date that lists all
                // sources, or one file per source that lists all dates.
                if (Count_culmination_and_beam_checkBox.Checked)
                {
                    if (Others_by_dates_radioButton.Checked)
                    {
                        // Inclusive day loop from the first to the last observation date in
                        // Settings.
                        for (DateTime date_one = Settings.first_observation_date; date_one <= Settings.last_observation_date; date_one = date_one.AddDays(1)) //Цикл по сутках
                        {
                            List<string> date_informatioz = new List<string>();
                            BSA_parameters.BSA3_band tilt_band;// В этой переменной будет храниться полоса, к которой источник ближе прочих,
                                                               //для обсчета расстояния между этой полосой и соседней 
                            BSA_parameters.BSA3_band tilt_neibor_band; //В этой - соседняя полоса.
                            BSA_parameters.BSA3_band next_beam_band; //В этой - ближайшая полоса следующего луча.
                            foreach (Source.Source_workpiece source_workpiece in source_sources)
                            {
                                // Coordinates are converted as in cutting, to seconds of time and
                                // arc seconds, and are referred to the coordinate year.
                                Astrometry.Culmination_time_and_beam_source(source_workpiece.A_h * 3600 + source_workpiece.A_m * 60 + source_workpiece.A_s,
                                                                           source_workpiece.D_degrees * 3600 + source_workpiece.D_min * 60 + source_workpiece.D_s,
                                                                           Settings.coordinate_year, date_one, out DateTime culmination_time_for_sourse_msk,
                                                                           out string name_main, out string name_add, out tilt_band, out tilt_neibor_band, out next_beam_band,
                                                                           out int number_of_main_beam, out int number_of_add_beam,
                                                                           out double minimal_distance, out double main_distance, out double add_distance,
                                                                           out correctness, out conditions);
                                if (!correctness) //Проверка не прошла. Строку в выходной файл записывать не нужно
                                {
                                    // A failed source is logged in the culmination block and
                                    // leaves no lines in that date's file.
                                    new_conditionses.Add("При попытке определить номер луча и момент кульминации источника " + source_workpiece.Name + " на " + date_one.ToLongDateString() + " произошла ошибка:");
                                    new_conditionses.Add(conditions);
                                    new_conditionses.Add("");
                                    continue;
                                }
                                if (name_add == null)
                                {
                                    // A missing additional file is printed as нет.
                                    name_add = "нет";
                                }
                                date_informatioz.Add(source_workpiece.Name);
                                date_informatioz.Add("Кульминация мск: " + culmination_time_for_sourse_msk.ToShortTimeString());
                                string row_with_counting_distance = "";
                                string strange_symbol_text = "";
                                double distance_ratio;
                                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    // RK16 divides the main-beam distance by the minimal one, and
                                    // other types divide the additional distance, so 300 over 100
                                    // gives a ratio of 3.
                                    distance_ratio = main_distance / minimal_distance;
                                    row_with_counting_distance = "Основной луч: " + number_of_main_beam.ToString("d2");
                                    strange_symbol_text = " основному лучу, чем к дополнительному.";
                                }
                                else
                                {
                                    distance_ratio = add_distance / minimal_distance;
                                    row_with_counting_distance = "Ближайшая полоса: " + tilt_band.registrator_number + " регистратор " + tilt_band.modul_number + " модуль " + tilt_band.beam_number.ToString("d2") + " луч " + tilt_band.band_number.ToString("d2") + "полоса"; ;
                                    strange_symbol_text = " ближайшей полосе, чем к ближайшей полосе следующего луча."; ;
                                }
                                date_informatioz.Add(row_with_counting_distance);

                                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    row_with_counting_distance = "Дополнительный луч: " + number_of_add_beam.ToString("d2");
                                    date_informatioz.Add(row_with_counting_distance);
                                }
                                else
                                {
                                    row_with_counting_distance = "Следующая полоса: " + tilt_neibor_band.registrator_number + " регистратор " + tilt_neibor_band.modul_number + " модуль " + tilt_neibor_band.beam_number.ToString("d2") + " луч " + tilt_neibor_band.band_number.ToString("d2") + "полоса"; ;
                                    date_informatioz.Add(row_with_counting_distance);
                                    // The difference between the two distances is divided by 60 to
                                    // print in angular minutes as the label says, so 900 minus 300
                                    // gives 10.00.
                                    double extremal_distance = (main_distance - minimal_distance) / 60.0;
                                    date_informatioz.Add("Расстояние между полосами " + extremal_distance.ToString("f2") + "угл. мин.");
                                    if (tilt_band.beam_number == tilt_neibor_band.beam_number)
                                    {
                                        row_with_counting_distance = "Ближайшая полоса следующего луча: " + next_beam_band.registrator_number + " регистратор ";
                                    }
                                    row_with_counting_distance = row_with_counting_distance + next_beam_band.modul_number + " модуль " + next_beam_band.beam_number.ToString("d2") + " луч " + next_beam_band.band_number.ToString("d2") + "полоса";
                                    date_informatioz.Add(row_with_counting_distance);
                                }
                                string zabyla = distance_ratio.ToString("f1");
                                // Ratios above 100 print as >100, including the infinity produced
                                // by a zero minimal distance with a positive numerator.
                                if (distance_ratio > 100)
                                {
                                    zabyla = ">100";
                                }
                                date_informatioz.Add("Источник в " + zabyla + " раз(а) ближе к" + strange_symbol_text);
                                date_informatioz.Add("Основной файл: " + name_main);
                                date_informatioz.Add("Дополнительный файл: " + name_add);
                                date_informatioz.Add("");
                            }
                            //Файл записывается в .txt
                            System.IO.StreamWriter Stream_to_file = null;
                            // One file per date, named by the printed date. An old file is deleted
                            // first, and if the file cannot be opened the lines for that date are
                            // dropped with a log entry.
                            string current_name_way = Settings.way_to_result_directory + "\\" + Servis.Date_for_print(date_one) + ".txt";
                            try
                            {
                                System.IO.File.Delete(current_name_way);
                                Stream_to_file = new System.IO.StreamWriter(current_name_way);
                            }
                            catch
                            {
                                conditionses.Add("Не удалось получить доступ к файлу " + current_name_way + ". Возможно, он был занят другим процессом или указан неверный путь.");
                                continue;
                            }
                            Stream_to_file.WriteLine("Данные на " + date_one.ToLongDateString());
                            Stream_to_file.WriteLine();
                            foreach (string one in date_informatioz)
                            {
                                Stream_to_file.WriteLine(one);
                            }
                            Stream_to_file.Close();
                            date_informatioz = null;
                            // Set once at least one table file has been written.
                            culmination_is_counted = true;
                        }
                    }
                    else //Происходит вывод по источникам.
                    {
                        foreach (Source.Source_workpiece source_workpiece in source_sources) //Внешний цикл. Перебор источников
                        {
                            List<string> date_informatioz = new List<string>();
                            BSA_parameters.BSA3_band tilt_band; // В этих переменных будет храниться полоса, к которой этот источник ближе, чем к ближайсшей 
                                                                //полосе соседнего луча 
                            //Внутренний цикл. Перебор дат наблюдений
                            BSA_parameters.BSA3_band tilt_neibor_band;
                            BSA_parameters.BSA3_band next_beam_band;
                            for (DateTime date_one = Settings.first_observation_date; date_one <= Settings.last_observation_date; date_one = date_one.AddDays(1)) //Цикл по сутках
                            {
                                // Same call as in the per-date layout, with the loops swapped, so
                                // the lines for one source across all dates end up together.
                                Astrometry.Culmination_time_and_beam_source(source_workpiece.A_h * 3600 + source_workpiece.A_m * 60 + source_workpiece.A_s,
                                                                           source_workpiece.D_degrees * 3600 + source_workpiece.D_min * 60 + source_workpiece.D_s,
                                                                           Settings.coordinate_year, date_one, out DateTime culmination_time_for_sourse_msk, out string name_main,
                                                                           out string name_add, out tilt_band, out tilt_neibor_band, out next_beam_band,
                                                                           out int number_of_main_beam, out int number_of_add_beam,
                                                                           out double minimal_distance, out double main_distance,
                                                                           out double add_distance, out correctness, out conditions);
                                if (!correctness) //Проверка не прошла. Строку в выходной файл записывать не нужно
                                {
                                    new_conditionses.Add("При попытке определить номер луча и момент кульминации источника " + source_workpiece.Name + " на " + date_one.ToLongDateString() + " произошла ошибка:");
                                    new_conditionses.Add(conditions);
                                    new_conditionses.Add("");
                                    continue;
                                }
                                if (name_add == null)
                                {
                                    name_add = "нет";
                                }
                                //   Работа с датами наблюдения завершена. Нужно разобраться с выводом в файл.
                                date_informatioz.Add(date_one.ToLongDateString());
                                date_informatioz.Add("Кульминация мск: " + culmination_time_for_sourse_msk.ToShortTimeString());
                                string row_with_counting_distance = "";
                                string strange_symbol_text = "";
                                double distance_ratio;
                                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    distance_ratio = main_distance / minimal_distance;
                                    row_with_counting_distance = "Основной луч: " + number_of_main_beam.ToString("d2");
                                    strange_symbol_text = " основному лучу, чем к дополнительному.";
                                }
                                else
                                {
                                    distance_ratio = add_distance / minimal_distance;
                                    row_with_counting_distance = "Ближайшая полоса: " + tilt_band.registrator_number + " регистратор " + tilt_band.modul_number + " модуль " + tilt_band.beam_number.ToString("d2") + " луч " + tilt_band.band_number.ToString("d2") + "полоса"; ;
                                    strange_symbol_text = " ближайшей полосе, чем к ближайшей полосе следующего луча."; ;
                                }
                                date_informatioz.Add(row_with_counting_distance);

                                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    row_with_counting_distance = "Дополнительный луч: " + number_of_add_beam.ToString("d2");
                                    date_informatioz.Add(row_with_counting_distance);
                                }
                                else
                                {
                                    row_with_counting_distance = "Следующая полоса: " + tilt_neibor_band.registrator_number + " регистратор " + tilt_neibor_band.modul_number + " модуль " + tilt_neibor_band.beam_number.ToString("d2") + " луч " + tilt_neibor_band.band_number.ToString("d2") + "полоса"; ;
                                    date_informatioz.Add(row_with_counting_distance);
                                    double extremal_distance = (main_distance - minimal_distance) / 60.0;
                                    date_informatioz.Add("Расстояние между полосами " + extremal_distance.ToString("f2") + "угл. мин.");
                                    if (tilt_band.beam_number == tilt_neibor_band.beam_number)
                                    {
                                        row_with_counting_distance = "Ближайшая полоса следующего луча: " + next_beam_band.registrator_number + " регистратор ";
                                    }
                                    row_with_counting_distance = row_with_counting_distance + next_beam_band.modul_number + " модуль " + next_beam_band.beam_number.ToString("d2") + " луч " + next_beam_band.band_number.ToString("d2") + "полоса";
                                    date_informatioz.Add(row_with_counting_distance);
                                }
                                string zabyla = distance_ratio.ToString("f1"); if (distance_ratio > 100)
                                {
                                    zabyla = ">100";
                                }
                                date_informatioz.Add("Источник в " + zabyla + " раз(а) ближе к" + strange_symbol_text);
                                date_informatioz.Add("Основной файл: " + name_main);
                                date_informatioz.Add("Дополнительный файл: " + name_add);
                                date_informatioz.Add("");
                            }
                            //Файл записывается в .txt
                            System.IO.StreamWriter Stream_to_file = null;
                            // One file per source, named after the source.
                            string current_name_way = Settings.way_to_result_directory + "\\" + source_workpiece.Name + ".txt";
                            try
                            {
                                System.IO.File.Delete(current_name_way);
                                Stream_to_file = new System.IO.StreamWriter(current_name_way);
                            }
                            catch
                            {
                                conditionses.Add("Не удалось получить доступ к файлу " + current_name_way + ". Возможно, он был занят другим процессом или указан неверный путь.");
                                continue;
                            }
                            Stream_to_file.WriteLine("Данные по " + source_workpiece.Name);
                            Stream_to_file.WriteLine();
                            foreach (string one in date_informatioz)
                            {
                                Stream_to_file.WriteLine(one);
                            }
                            Stream_to_file.Close();
                            date_informatioz = null;
                            culmination_is_counted = true;
                        }
                    }
                    // Errors from either layout are logged as one block.
                    if (new_conditionses.Count > 0)
                    {
                        conditionses.Add("БЛОГ ВЫЧИСЛЕНИЯ ТОЧКИ КУЛЬМИНАЦИИ И НОМЕРА ЛУЧА.");
                        conditionses.Add("");
                        foreach (string one in new_conditionses)
                        {
                            conditionses.Add(one);
                        }
                        conditionses.Add("КОНЕЦ БЛОГА ВЫЧИСЛЕНИЯ ТОЧКИ КУЛЬМИНАЦИИ И НОМЕРА ЛУЧА.");
                        conditionses.Add("");
                    }
                }
                // True if any of the three tasks reports success.
                correctness = precess_is_normal | work_is_normal | culmination_is_counted;
            }
            //Заношу в текстовый файл все обнаруженные в процессе работы проблемы, ход работы и результаты
            Servis.Log_print(conditionses);
            // Any log line, including informational lines that helpers added without a problem
            // flag, switches to the second message.
            string result = "Program completed successfully";
            if (conditionses.Count > 0)
            {
                result = "The program is executed, but with some data there were problems. For more information, see the log.";
            }
            MessageBox.Show(result);
        }
    }
}
