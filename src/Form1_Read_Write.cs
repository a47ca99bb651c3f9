/*
 * Start-button handler for the whole run. It first copies the state of every form control into an
 * 86-row name/value table and hands it to Settings. It then validates the typed numbers and dates,
 * loads beam declinations, and loads Sun coordinates and calibration steps when needed. Then it
 * runs one regime: cutting and processing sources (by date, by a date file, by searching all
 * files, or from a ready array), CME tracing, CME velocity, or the other astrometric calculations.
 * Every regime adds to a single log list, which is printed at the end. Validation failures return
 * early, and some of them also close the form.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Globalization;
namespace bsaips
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Builds a Settings snapshot from the form, then drives the selected processing regime.
        /// Results go to out_file.txt, error_file.txt or per-date and per-source text files in the
        /// result directory. Problems are collected in one log list that Servis.Log_print writes at
        /// the end. Input errors that make the run meaningless show a message box and return before
        /// any output file is written.
        /// </summary>
        private void Start_button_Click(object sender, EventArgs e)
        {
            // The flag is only ever raised here, never cleared. If the standard-path radio was
            // chosen once during a session, the flag stays true even after switching to manual
            // file selection.
            if (Standart_way_radioButton.Checked)
                Settings.standart_way_is_used = true;		

            // Each row holds a setting name in column 0 and its value in column 1. Rows 0 to 85
            // are filled in order below, so adding a setting means enlarging the first dimension,
            // or the next index throws IndexOutOfRangeException. Some value cells can stay null,
            // for example when none of a group's radio buttons is checked or when a number fails
            // to parse.
            string[,] Setting=new string [86,2];			

                Setting[0, 0] = "Data_type_groupBox";
                // When neither the short nor the long radio button is checked, the value falls
                // through to RK16. So RK16 is the default for any other checked state.
                if (Short_data_radiobutton.Checked)
                    Setting[0, 1] = "short_data";
                else
                    if (Long_data_radioButton.Checked)
                        Setting[0, 1] = "long_data";
                    else
                        Setting[0, 1] = "RK16";

                Setting[1, 0] = "Regime_groupBox";
                // This chain has no final else. If none of the four regime radio buttons is
                // checked, row 1 keeps a null value.
                if (Cutting_and_processing_sourse_radioButton.Checked)
                    Setting[1, 1] = "Cutting_and_processing_sourse";
                else
                    if (CME_tracing_radioButton.Checked)
                        Setting[1, 1] = "CME_tracing";
                    else
                        if (CME_velocity_radioButton.Checked)
                            Setting[1, 1] = "CME_velocity";
                        else
                            if (Others_radioButton.Checked)
                                Setting[1, 1] = "Othets_actions";

                Setting[2, 0] = "source_cutting_mode_selector";
                if (cutting_from_alpha_and_delta_radioButton.Checked)
                    Setting[2, 1] = "cutting_from_alpha_and_delta";
                else
                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                        Setting[2, 1] = "cutting_from_culmination_point_and_beam_number";
                    else
                        Setting[2, 1] = "cutting_from_ready_array";
                   
                
                // The year is stored as raw text here. It is parsed into Settings.coordinate_year
                // further down, and only in the cutting-by-alpha-and-delta mode.
                Setting[3, 0] = "coordinate_year";
                Setting[3, 1] = coordinate_year_textBox.Text;

                Setting[4, 0] = "Band_number_ListBox_SelectedIndex";
                // The index is saved as text by concatenating it with an empty string, for example
                // "3". If nothing is selected, SelectedIndex is -1, which ends up in the number
                // branch below with band_number -2.
                Setting[4, 1] =""+ Band_number_listBox.SelectedIndex;
                // List indexes map to regimes as follows: 0 is all bands, 1 reads bands from a
                // file, and 2 or more picks one band numbered index minus one. For example, index
                // 3 gives band 2. band_number is assigned again further down with a different rule
                // for index 0.
                if (Band_number_listBox.SelectedIndex == 0)
                    Settings.band_choice_regime = Settings.Band_choice_regime.all;
                else
                    if (Band_number_listBox.SelectedIndex == 1)
                        Settings.band_choice_regime = Settings.Band_choice_regime.by_file;
                    else
                    {
                        Settings.band_choice_regime = Settings.Band_choice_regime.number;
                        Settings.band_number = Band_number_listBox.SelectedIndex - 1;
                    }

                Setting[5, 0] = "Svertka_regime";
                Setting[5, 1] ="" + Svertka_regime_listBox.SelectedIndex;
                // The raw list index is also kept in Settings. The cutting block maps the same
                // index to a Source.Svertka_regime value.
                Settings.svertka_regime_index = Svertka_regime_listBox.SelectedIndex;

                Setting[6, 0] = "Way_selector";
                if (Manual_file_selector_radioButton.Checked)
                    Setting[6, 1] = "Manual_file_selector";
                else
                    Setting[6, 1] = "Standart_way";

                Setting[7, 0] = "Data_selector";
                if (File_selector_by_date_from_form_radioButton.Checked)
                    Setting[7, 1] = "File_selector_by_date";
                else
                    if (Dates_from_file_radioButton.Checked)
                        Setting[7, 1] = "Dates_from_file";
                    else
                        Setting[7, 1] = "Search_of_source_in_all_files";

                // Check boxes are stored as the literal strings "yes" and "no". Whatever reads
                // these rows back has to compare against exactly these spellings.
                Setting[8, 0] = "Count_flux";
                if (Flux_checkBox.Checked)
                    Setting[8, 1] = "yes";
                else
                    Setting[8, 1] = "no";

                Setting[9, 0] = "Count_Classic_scint_index";                
                if (Classic_scint_index_checkBox.Checked)
                    Setting[9, 1]= "yes";
                else
                    Setting[9, 1]= "no";

                Setting[10, 0] = "Count_Scint_index_from_partial_fragment";
                if(Scint_index_from_partial_fragment_checkBox.Checked)
                    Setting[10, 1]= "yes";
                else
                   Setting[10, 1]= "no";

                Setting[11, 0] = "Count_Scint_index_from_power_spectrum";
                if (Scint_index_from_power_spectrum_checkBox.Checked)
                    Setting[11, 1]= "yes";
                else
                    Setting[11, 1]= "no";				

                Setting[12, 0] = "Count_Assimetry_coefficient";
                if (Assimetry_coefficient_checkBox.Checked)
                    Setting[12, 1]= "yes";
                else
                    Setting[12, 1]= "no";

                Setting[13, 0] = "Count_Size_and_turbulence_index";
                if (Size_and_turbulence_index_checkBox.Checked)
                    Setting[13, 1]= "yes";
                else
                    Setting[13, 1]= "no";

                Setting[14, 0] = "Size_and_turbulence_index_groupBox";
                if (Angle_size_radioButton.Checked)
                    Setting[14, 1] = "Angle_size";
                else
                    Setting[14, 1] = "Turbulence_index";

                Setting[15, 0] = "way_to_theoretical_spectra_directory";
                // This row copies a value that already lives in Settings rather than reading a
                // control. It keeps the directory path in the saved table alongside the form
                // values.
                Setting[15, 1] = Settings.way_to_theoretical_spectra_directory;

                Setting[16, 0] = "Writing_of_source";
                if (Writing_of_source_checkBox.Checked)
                    Setting[16, 1]= "yes";
                else
                    Setting[16, 1]= "no";

                Setting[17, 0] = "Spectr_to_file";
                if(Spectr_to_file_checkBox.Checked)
                    Setting[17, 1]="yes";
                else
                    Setting[17, 1]= "no";

                Setting[18, 0] = "Picture_of_source";
                if (Picture_of_source_checkBox.Checked)
                    Setting[18, 1]= "yes";
                else
                    Setting[18, 1]= "no";

                Setting[19, 0] = "Picture_of_sourse_groupBox";
                if (Picture_height_from_signal_radioButton.Checked )
                    Setting[19, 1] = "Picture_height_from_signal";
                else
                    Setting[19, 1] = "Picture_height_from_sourcse";

                Setting[20, 0] = "Source_part_in_picture";
                Setting[20, 1]= Source_part_in_picture_textBox.Text;

                Setting[21, 0] = "Marking";
                if (Marking_checkBox.Checked)
                    Setting[21, 1]= "yes";
                else
                    Setting[21, 1]= "no";

                Setting[22, 0] = "Spectr_drowing";
                if (Spectr_drowing_checkBox.Checked)
                    Setting[22, 1] = "yes";
                else
                    Setting[22, 1]= "no";           

                Setting[23, 0] = "source_list_containts_names";
                if (source_name_checkBox.Checked)
                    Setting[23, 1] = "yes";
                else
                    Setting[23, 1]= "no";        

                Setting[24, 0] = "Type_parameter_groupBox";
                if (Classic_scint_index_radioButton.Checked)
                    Setting[24, 1] = "Classic_scint_index";
                else
                    if (Scint_index_from_fragments_radioButton.Checked)
                        Setting[24, 1] = "Scint_index_from_fragments";
                    else
                        if (Scint_index_from_spectrum_radioButton.Checked)
                            Setting[24, 1] = "Scint_index_from_spectrum";
                        else
                            if (Jan_radioButton.Checked)
                                Setting[24, 1] = "Jan";
                            else
                                if (Kelvin_radioButton.Checked)
                                    Setting[24, 1] = "Kelvin";

                Setting[25, 0] = "Type_relation_groupBox";
                if (Ratio_radioButton.Checked)
                    Setting[25, 1] = "Ratio";
                else
                    if (Difference_radioButton.Checked)
                        Setting[25, 1] = "Difference";

                Setting[26, 0] = "Paraneter_count";
                if (Paraneter_count_checkBox.Checked)
                    Setting[26, 1] = "yes";
                else
                    Setting[26, 1] = "no";

                Setting[27, 0] = "Map_drawing";
                if (Map_drawing_checkBox.Checked)
                    Setting[27, 1] = "yes";
                else
                    Setting[27, 1] = "no";

                Setting[28, 0] = "Event_marking";
                if (Event_checkBox.Checked)
                    Setting[28, 1] = "yes";
                else
                    Setting[28, 1] = "no";

                Setting[29, 0] = "Min_source_quantity_for_event";
                Setting[29, 1] = Min_source_quantity_for_event_textBox.Text;

                Setting[30, 0] = "Manual_source_choise";
                if (Manual_source_choise_checkBox.Checked)
                    Setting[30, 1] = "yes";
                else
                    Setting[30, 1] = "no";

                Setting[31, 0] = "Automatic_source_select";
                if (Automatic_source_select_checkBox.Checked)
                    Setting[31, 1] = "yes";
                else
                    Setting[31, 1] = "no";

                Setting[32, 0] = "Elong_limit";
                if (Elong_limit_checkBox.Checked)
                    Setting[32, 1] = "yes";
                else
                    Setting[32, 1] = "no";

                Setting[33, 0] = "Min_elong";
                Setting[33, 1] = Min_elong_textBox.Text;

                Setting[34, 0] = "Max_elong";
                Setting[34, 1] = Max_elong_textBox.Text;

                Setting[35, 0] = "Red_checkBox";
                if (Red_checkBox.Checked)
                    Setting[35, 1] = "yes";
                else
                    Setting[35, 1] = "no";

                Setting[36, 0] = "Red_textBox";
                Setting[36, 1] = Red_textBox.Text;

                Setting[37, 0] = "Red_is_marker";
                if (Red_is_marker_checkBox.Checked)
                    Setting[37, 1] = "yes";
                else
                    Setting[37, 1] = "no";

                Setting[38, 0] = "Green_checkBox";
                if (Green_checkBox.Checked)
                    Setting[38, 1] = "yes";
                else
                    Setting[38, 1] = "no";

                Setting[39, 0] = "Green_min_textBox";
                Setting[39, 1] = Green_min_textBox.Text;

                Setting[40, 0] = "Green_is_marker";
                if (Green_is_marker_checkBox.Checked)
                    Setting[40, 1] = "yes";
                else
                    Setting[40, 1] = "no";

                Setting[41, 0] = "Blue_checkBox";
                if (Blue_checkBox.Checked)
                    Setting[41, 1] = "yes";
                else
                    Setting[41, 1] = "no";

                Setting[42, 0] = "Blue_min_textBox";
                Setting[42, 1] = Blue_min_textBox.Text;

                Setting[43, 0] = "Blue_is_marker";
                if (Blue_is_marker_checkBox.Checked)
                    Setting[43, 1] = "yes";
                else
                    Setting[43, 1] = "no";

                Setting[44, 0] = "Black_checkBox";
                if (Black_checkBox.Checked)
                    Setting[44, 1] = "yes";
                else
                    Setting[44, 1] = "no";

                Setting[45, 0] = "Black_textBox";
                Setting[45, 1] = Black_textBox.Text;

                Setting[46, 0] = "Black_is_marker";
                if (Black_is_marker_checkBox.Checked)
                    Setting[46, 1] = "yes";
                else
                    Setting[46, 1] = "no";

                Setting[47, 0] = "Green_max_textBox";
                Setting[47, 1] = Green_max_textBox.Text;

                Setting[48, 0] = "Blue_max_textBox";
                Setting[48, 1] = Blue_max_textBox.Text;

                Setting[49, 0] = "Elongation";
                if (Elongation_checkBox.Checked)
                    Setting[49, 1] = "yes";
                else
                    Setting[49, 1] = "no";

                Setting[50, 0] = "median_filter";
                if (median_filter_checkBox.Checked)
                    Setting[50, 1] = "yes";
                else
                    Setting[50, 1] = "no";
                // Besides being written to the table, the median filter flag goes straight into
                // Settings. It is also read again into a local variable before cutting.
                Settings.median_filter_is_needed = median_filter_checkBox.Checked;

                Setting[51, 0] = "directory_per_month";
                // Row 51 mirrors the current Settings.directory_per_month value, not a control.
                // That same flag decides whether calibration output paths get a month-and-year
                // folder.
                if (Settings.directory_per_month)
                    Setting[51, 1] = "yes";
                else
                    Setting[51, 1] = "no";

                Setting[52, 0] = "Others_elong_count";
                if (Others_elongation_count_checkBox.Checked)
                    Setting[52, 1] = "yes";
                else
                    Setting[52, 1] = "no";

                Setting[53, 0] = "Others_precess_count";
                if (Others_precess_count_checkBox.Checked)
                    Setting[53, 1] = "yes";
                else
                    Setting[53, 1] = "no";

                Setting[54, 0] = "Culmination_time_and_beam_count";
                if (Count_culmination_and_beam_checkBox.Checked)
                    Setting[54, 1] = "yes";
                else
                    Setting[54, 1] = "no";

                Setting[55, 0] = "Others_radioButton";
                if (Others_by_dates_radioButton.Checked)
                    Setting[55, 1] = "by_dates";
                else
                    if (Others_by_sources_radioButton.Checked)
                        Setting[55, 1] = "by_sources";

                Setting[56, 0] = "Scint_index_in_picture_groupBox";
                if (Classic_scint_index_in_picture_radioButton.Checked)
                    Setting[56, 1] = "classic";
                else
                    if (Scint_index_form_fragment_in_picture_radioButton.Checked)
                        Setting[56, 1] = "fragments";
                    else if (Scint_index_from_power_spectrum_in_picture_radioButton.Checked)
                        Setting[56, 1] = "spectrum";
                    else
                        Setting[56, 1] = "nothing";

                Setting[57, 0] = "Averaging_in_picture_checkBox";
                if (Averaging_in_picture_checkBox.Checked)
                    Setting[57, 1] = "yes";
                else
                    Setting[57, 1] = "no";

                Setting[58, 0] = "Averaging_in_picture_textBox";
                // The culture is created with user overrides disabled, which gives a fresh
                // NumberFormatInfo that can be changed. Its decimal separator is switched between
                // "." and "," below. Later parses set it back to "." first, because the same
                // object is shared and may have been left on ",".
                NumberFormatInfo num_form = new CultureInfo("en-US", false).NumberFormat;
                num_form.NumberDecimalSeparator =".";
                try
                {
                    // The text is parsed with "." first and "," second, so both "2.5" and "2,5"
                    // are accepted. With NumberStyles.Float, thousands separators are not allowed,
                    // so "2,5" fails the first attempt and reaches the comma fallback.
                    double leight = double.Parse(Averaging_in_picture_textBox.Text, NumberStyles.Float, num_form);
                    Setting[58, 1] = Averaging_in_picture_textBox.Text;
                    Settings.interval_for_averaging_in_picture_sec = leight;
                }
                catch
                {   
                    try
                    {
                        num_form.NumberDecimalSeparator = ",";
                         
                        double leight = double.Parse(Averaging_in_picture_textBox.Text, NumberStyles.Float, num_form);
                        Setting[58, 1] = Averaging_in_picture_textBox.Text;
                        Settings.interval_for_averaging_in_picture_sec = leight;
                    }
                    catch
                    { 
                        // The complaint is shown only when averaging is switched on. After two
                        // failed parses, row 58 keeps a null value and
                        // Settings.interval_for_averaging_in_picture_sec keeps whatever value it
                        // held before.
                        if(Averaging_in_picture_checkBox.Checked)
                        MessageBox.Show("The value of the field 'Averaging on the screen by' can not be interpreted as a number");
                    }
                }

                Setting[59, 0] = "Theoretical_spectra_groupBox";
                if (Optimal_theoretical_spectr_radioButton.Checked)
                    Setting[59, 1] = "optimal";
                else
                    if (Any_theoretical_spectr_radiobutton.Checked)
                        Setting[59, 1] = "any";
                    else
                        Setting[59, 1] = "nothing";

                Setting[60, 0] = "Break_frequency_checkBox";
                if (Break_frequency_checkBox.Checked)
                    Setting[60, 1] = "yes";
                else
                    Setting[60, 1] = "no";

                Setting[61, 0] = "Velocity_by_break_frequency_checkBox";
                if (Velocity_by_break_frequency_checkBox.Checked)
                    Setting[61, 1] = "yes";
                else
                    Setting[61, 1] = "no";

                Setting[62, 0] = "Velocity_from_theoretical_spectrum_checkBox";
                if (Velocity_from_theoretical_spectrum_checkBox.Checked)
                    Setting[62, 1] = "yes";
                else
                    Setting[62, 1] = "no";

                Setting[63, 0] = "Break_freaquency_drowing_checkBox";
                if (Break_freaquency_drowing_checkBox.Checked)
                    Setting[63, 1] = "yes";
                else
                    Setting[63, 1] = "no";

                Setting[64, 0] = "Heliolatitude_of_source_checkBox";
                if (Heliolatitude_of_source_checkBox.Checked)
                    Setting[64, 1] = "yes";
                else
                    Setting[64, 1] = "no";

                Setting[65, 0] = "Heliolatitude_of_aim_point_checkBox";
                if (Heliolatitude_of_aim_point_checkBox.Checked)
                    Setting[65, 1] = "yes";
                else
                    Setting[65, 1] = "no";

                Setting[66, 0] = "Theoretical_spectrum_to_file_checkBox";
                if (Theoretical_spectrum_to_file_checkBox.Checked)
                    Setting[66, 1] = "yes";
                else
                    Setting[66, 1] = "no";

                Setting[67, 0] = "Marking_spectrum_fragment_checkBox";
                if (Marking_spectrum_fragment_checkBox.Checked)
                    Setting[67, 1] = "yes";
                else
                    Setting[67, 1] = "no";

                Setting[68, 0] = "Spectrum_cut_checkBox";
                if (Spectrum_cut_checkBox.Checked)
                    Setting[68, 1] = "yes";
                else
                    Setting[68, 1] = "no";

                Setting[69, 0] = "Hz_textBox";
                // Row 69 stays an empty string unless cutting is enabled and the cutoff parses. In
                // that case it receives the possibly corrected textbox text.
                Setting[69, 1] ="";
                if (Spectrum_cut_checkBox.Checked)
                {
                 
                    num_form.NumberDecimalSeparator = ".";
                    // A nullable is used so that the code below can tell "parsed" from "both
                    // parses failed". When both fail, only the message appears and
                    // Settings.Hz_in_power_spectrum is left untouched.
                    double? high = null;
                    try
                    {                        
                        high = double.Parse(Hz_textBox.Text, NumberStyles.Float, num_form);
                    }
                    catch
                    {
                        num_form.NumberDecimalSeparator = ",";

                        try
                        {
                            high = double.Parse(Hz_textBox.Text, NumberStyles.Float, num_form);
                        }
                        catch
                        {
                            MessageBox.Show("Строку " + Hz_textBox.Text + "In the field \"Cutoff the spectrum\" can not be interpreted as a number. The spectrum will not be cutted.");
                        }
                    }
                    if (high != null)
                    {
                        double Hz = (double)high;
                        // Cutoffs below 4.9 are raised to 5, and the textbox is rewritten with one
                        // decimal in the current culture. For example, "3" becomes 5 and the box
                        // shows 5.0 or 5,0 depending on culture. A value of 4.95 is kept as is.
                        if (Hz < 4.9)
                        {
                            Hz = 5;
                            Hz_textBox.Text = Hz.ToString("f1");
                        }

                        Settings.Hz_in_power_spectrum = Hz;
                        Setting[69, 1] = Hz_textBox.Text;
                    }
                }

                Setting[70, 0] = "Spectrum_point_quantity_textBox";
                int number = 0;
                try
                {
                    // This parse uses the current culture and allows no decimals. Text such as
                    // "300.0" fails and falls back to 256.
                    number = int.Parse(Spectrum_point_quantity_textBox.Text);
                }
                catch
                {
                    MessageBox.Show("The line " + Spectrum_point_quantity_textBox.Text + "in field " + Spectrum_point_quantity_label.Text + " can not be interpreted as an integer. The default value is set " + 256 + " points.");

                    number = 256;
                    Spectrum_point_quantity_textBox.Text = number.ToString();
                }
                // The point count never goes below 256. For example, 100 becomes 256 and 512 is
                // kept. The textbox is updated so that row 70 and the form show the value actually
                // used.
                if (number < 256)
                {
                    number = 256;
                    Spectrum_point_quantity_textBox.Text = number.ToString();
                }

                Settings.point_quantity_in_power_spectrum = number;				
                Setting[70, 1] = Spectrum_point_quantity_textBox.Text;


                Setting[71, 0] = "Add_beam_groupBox";
                // If none of the three radio buttons is checked, row 71 keeps a null value and
                // Settings.add_beam_cutting_regime keeps its previous value.
                if (Always_add_beam_cutting_radioButton.Checked)
                {
                    Setting[71, 1] = "always";
                    Settings.add_beam_cutting_regime = Settings.Add_beam_cutting_regimes.always;
                }
                else 
                    if (Never_add_beam_cutting_radioButton.Checked)
                    {
                        Setting[71, 1] = "never";
                        Settings.add_beam_cutting_regime = Settings.Add_beam_cutting_regimes.never;
                    }
                    else 
                        if (By_distance_add_beam_cutting_radioButton.Checked)
                        {
                            Setting[71, 1] = "by_distance";
                            Settings.add_beam_cutting_regime = Settings.Add_beam_cutting_regimes.by_distance;
                        }

                Setting[72, 0] = "Add_beam_distance_textBox";
                // The raw text is always saved. It is only parsed when the by-distance mode is
                // chosen.
                Setting[72, 1] = Add_beam_distance_textBox.Text;
                if (By_distance_add_beam_cutting_radioButton.Checked)
                {   
                    num_form.NumberDecimalSeparator = ".";
                    try
                    {
                        // The field is read in minutes and stored in seconds. For example, "1.5"
                        // gives 90 and "2" gives 120.
                        Settings.min_distanse_to_add_beam_sec = double.Parse(Add_beam_distance_textBox.Text, NumberStyles.Float, num_form)*60;
                    }
                    catch
                    {   
                        num_form.NumberDecimalSeparator = ",";
                        try
                        {
                            Settings.min_distanse_to_add_beam_sec = double.Parse(Add_beam_distance_textBox.Text, NumberStyles.Float, num_form) * 60;
                        }
                        catch
                        {
                            MessageBox.Show("The string " + Add_beam_distance_textBox.Text + " in the field indicating the minimum distance to the additional beam, can not be read as a number. Change the value and restart the program.");
                            // This return happens before Settings.Setting_change, so none of the
                            // table built so far is handed to Settings when the distance is
                            // unreadable or negative.
                            return;
                        }
                    }
                    if (Settings.min_distanse_to_add_beam_sec < 0)
                    {
                        MessageBox.Show("Value " + Add_beam_distance_textBox.Text+ " in the field indicating the minimum distance to the additional beam, should not be less than zero. Change the value and restart the program.");
                        return;
                    }

                }

                Setting[73, 0] = "Sigma_in_left_zero_checkBox";
                if (Sigma_in_left_zero_checkBox.Checked)
                    Setting[73, 1] = "yes";
                else
                    Setting[73, 1] = "no";

                Setting[74, 0] = "Sigma_in_right_zero_checkBox";
                if (Sigma_in_right_zero_checkBox.Checked)
                    Setting[74, 1] = "yes";
                else
                    Setting[74, 1] = "no";

                Setting[75, 0] = "Sigma_in_center_checkBox";
                if (Sigma_in_center_checkBox.Checked)
                    Setting[75, 1] = "yes";
                else
                    Setting[75, 1] = "no";

                Setting[76, 0] = "Calibration_groupBox";
                if (Calibration_yes_radioButton.Checked)
                    Setting[76, 1] = "yes";
                else
                    Setting[76, 1] = "no";

                Setting[77, 0] = "Calibration_by_rectancle_checkBox";
                if (Calibration_by_rectancle_checkBox.Checked)
                    Setting[77, 1] = "yes";
                else
                    Setting[77, 1] = "no";

                Setting[78, 0] = "Calibration_by_sources_checkBox";
                if (Calibration_by_sources_checkBox.Checked)
                    Setting[78, 1] = "yes";
                else
                    Setting[78, 1] = "no";


                Setting[79, 0] = "Calibration_rectangles_groupBox";
                if (Standart_rectangle_radioButton.Checked)
                    Setting[79, 1] = "standart";
                else
                    Setting[79, 1] = "by_file";

                Setting[80, 0] = "Rectangle_search_groupBox";
                if (None_rectangle_search_radioButton.Checked)
                    Setting[80, 1] = "none";
                else
                    if (Only_not_standart_rectangle_radioButton.Checked)
                        Setting[80, 1] = "only_not_standart";
                    else
                        Setting[80, 1] = "all";

                Setting[81, 0] = "Rectangle_drowing_checkBox";
                if (Rectangle_drowing_checkBox.Checked)
                    Setting[81, 1] = "yes";
                else
                    Setting[81, 1] = "no";

                Setting[82, 0] = "Calibration_list_reading_checkBox";
                if (Calibration_list_reading_checkBox.Checked)
                    Setting[82, 1] = "yes";
                else
                    Setting[82, 1] = "no";
                

                Setting[83, 0] = "Calibration_source_drowing_checkBox";
                if (Calibration_source_drowing_checkBox.Checked)
                    Setting[83, 1] = "yes";
                else
                    Setting[83, 1] = "no";

                Setting[84, 0] = "Calibration_source_info_checkBox";
                if (Calibration_source_info_checkBox.Checked)
                    Setting[84, 1] = "yes";
                else
                    Setting[84, 1] = "no";

                Setting[85, 0] = "Calibration_sources_print_checkBox";
                if (Calibration_sources_print_checkBox.Checked)
                    Setting[85, 1] = "yes";
                else
                    Setting[85, 1] = "no";

                // Hands all 86 name/value pairs to Settings in one call. Everything below reads
                // its configuration either from Settings or directly from the controls again.
                Settings.Setting_change(Setting);	

                bool success = true;
                string error_text="";           

                // The result directory must exist before any output is written. If it cannot be
                // created, the form is closed and nothing runs.
                if (!Directory.Exists(Settings.way_to_result_directory))
                {
                    try
                    {
                        Directory.CreateDirectory(Settings.way_to_result_directory);
                    }
                    catch
                    {
                        MessageBox.Show("Could not create directory at " + Settings.way_to_result_directory + ". Enter another path to ouput directory.");
                        Close();
                        return;
                    }
                }

                // The data type held by BSA_parameters chooses the reader. RK16 uses the BSA2
                // declination reader and every other type uses the BSA3 reader. Both report
                // failure through success and error_text, and a failure closes the form.
                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                    BSA_parameters.Reading_of_beam_declinations_BSA2(out success, out error_text);
                else
                    BSA_parameters.Reading_of_beam_declinations_BSA3(out success, out error_text);
                                
                if (!success)
                {
                    MessageBox.Show("It was not possible consider the declination of the rays: "+error_text );
                    Close();
                    return;
                }
                

                // This is the single log for the whole run. Every branch adds lines here. At the
                // end, any entry at all turns the final message into the "with problems" text.
                List<string> List_of_log_messages = new List<string>();
                List<string> Arg;

                bool There_are_problems = false;

                string[] error1;

            // The coordinate year is parsed only when sources are cut from alpha and delta. In
            // other modes Settings.coordinate_year keeps its earlier value, and the cutting,
            // precession and culmination code reads it from there.
            if (cutting_from_alpha_and_delta_radioButton.Checked)
            {
                try
                {
                    Settings.coordinate_year = int.Parse(coordinate_year_textBox.Text);
                }
                catch
                {
                    MessageBox.Show("In the field 'coordinates are entered on' entered " + coordinate_year_textBox.Text + ", that can not be interpreted as a year. Edit the year on the 'cut source' tab.");
                    return;
                }
                // Zero and negative years are rejected just as unreadable text is. Both paths
                // return before any file is touched.
                if (Settings.coordinate_year <= 0)
                {
                    MessageBox.Show("In the field 'coordinates are entered on' entered " + coordinate_year_textBox.Text + ". The year should be positive. Edit the year on the 'cut source' tab.");
                    return;
                }
            }

                // Dates are read only when the form's date selector is active. The DateTime
                // constructor throws on impossible dates such as 31 04 2024, so bad day numbers
                // and non-numeric text both land in the catch.
                if(File_selector_by_date_from_form_radioButton.Checked)
                {
                    DateTime d1=DateTime.Now;
                    DateTime d2=DateTime.Now;
                     
                    try
                    {   
                        int d = int.Parse(begin_day_textBox.Text);
                        int m = int.Parse(begin_month_textBox.Text);
                        int y = int.Parse(begin_year_textBox.Text);
                        d1 = new DateTime(y, m, d);

                        d=int.Parse(end_day_textBox.Text);
                        m=int.Parse(end_month_textBox.Text);
                        y=int.Parse(end_year_textBox.Text);
                        d2=new DateTime(y,m,d);
                    }
                    catch
                    {
                        MessageBox.Show("Entered as date rows "+begin_day_textBox.Text+" "+begin_month_textBox.Text+" "+begin_year_textBox.Text+" - "+end_day_textBox.Text+" "+end_month_textBox.Text+" "+end_year_textBox.Text+" can not be read as dates. Perhaps you made a mistake with the number of days of one of the months (written 31 instead of 30), or typed in extraneous characters in the dates. Edit the dates on the 'Cut Source' tab.");
                        return;	
                    }

                    TimeSpan span=d2.Subtract(d1);

                    // An end date equal to the begin date gives a span of zero and is accepted as
                    // a one-day range. Only a reversed range is refused.
                    if(span.TotalDays<0)
                    {
                        MessageBox.Show("Observations can not end before they began. Edit the observation dates on the 'Cut source' tab");
                        return;
                    }
                    Settings.first_observation_date=d1;
                    Settings.last_observation_date=d2;

                    // The dates are stored as three tab-separated fields, day, month and year, in
                    // the same order the textboxes show them.
                    Settings.Setting_change("first_observation_date",begin_day_textBox.Text+"\t"+begin_month_textBox.Text+"\t"+begin_year_textBox.Text);
                    Settings.Setting_change("last_observation_date",end_day_textBox.Text+"\t"+end_month_textBox.Text+"\t"+end_year_textBox.Text);
                }			

                // This overrides the earlier assignment. Index 0 ("all") now gives band 7, and any
                // other index gives index minus one. The by-file regime at index 1 therefore gets
                // band_number 0.
                if (Band_number_listBox.SelectedIndex == 0)
                    Settings.band_number = 7;
                else
                    Settings.band_number = Band_number_listBox.SelectedIndex - 1;
                ///////////////////
                /// Подготовительная работа для нескольких режимов		
                ///////////////////
                Sun_djuring_year SS = null;
                
                // The list is filled only for the two date-based selectors. In the
                // search-all-files mode it stays empty, and it is passed as is to
                // Rectangle_Search.
                List<DateTime> dates = new List<DateTime>();                

                if (File_selector_by_date_from_form_radioButton.Checked || Dates_from_file_radioButton.Checked)
                {
                    if (File_selector_by_date_from_form_radioButton.Checked)
                    {
                        // The loop is inclusive of the last date. It stops on inequality, which
                        // depends on the earlier check that the end is not before the start. For
                        // example, 1 to 3 March yields 1, 2 and 3 March.
                        for (DateTime d = Settings.first_observation_date; d != Settings.last_observation_date.AddDays(1); d = d.AddDays(1))
                            dates.Add(d);
                    }
                    else
                    {
                        string[] Date_str_array;
                        // dates.txt is read from the executable's directory. If the read fails,
                        // its error text is shown and the run stops.
                        Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "dates.txt", out Date_str_array, out success, out error_text);

                        if (!success)
                        {
                            MessageBox.Show(error_text);
                            return;
                        }
                        bool There_are_dates = false;

                        foreach (string st in Date_str_array)
                        {
                            if (st == "") continue;

                            // Each line is either "dd mm yyyy" or "dd mm yyyy - dd mm yyyy". The
                            // hyphen splits the two dates, and spaces or tabs split the day, month
                            // and year inside each one.
                            string[] dd = st.Split('-');

                            string[] dd1 = dd[0].Split(new Char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                            int d=0;
                            int m=0;
                            int y=0; 
                            try
                            {
                                d=int.Parse(dd1[0]);
                                m=int.Parse(dd1[1]);
                                y=int.Parse(dd1[2]);                                
                                // Years below 2000 get 2000 added, so a two-digit year such as 24
                                // becomes 2024.
                                if (y < 2000) y += 2000;
                            }
                            catch
                            {
                                // A line with fewer than three numbers, or with non-numeric
                                // fields, is skipped silently. No log entry is added for it.
                                continue;
                            }

                            DateTime d1 = new DateTime();

                            try
                            {
                                // An impossible day is retried one day earlier. For example, 31 04
                                // 2024 becomes 30 April. A line such as 30 02 2023 fails twice (29
                                // February 2023 does not exist) and is skipped.
                                d1=new DateTime(y,m,d);
                            }
                            catch
                            {
                                try
                                {
                                    d1 = new DateTime(y, m, d - 1);                                    
                                }
                                catch
                                {
                                    continue;
                                }
                            }


                            // Single-date lines have no dd[1], so indexing it throws. Control then
                            // goes to the catch below, which adds just the first date. A malformed
                            // second half is handled the same way.
                            try
                            {
                                dd1 = dd[1].Split(new Char[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                                d = int.Parse(dd1[0]);
                                m=int.Parse(dd1[1]);
                                y=int.Parse(dd1[2]);
                                if(y<2000) y+=2000;

                                DateTime d2= new DateTime();
                                try
                                {
                                    d2 = new DateTime(y, m, d);
                                }
                                catch
                                {
                                    // The second date gets the same one-day-back retry. If that
                                    // also fails, the exception reaches the outer catch, and only
                                    // the first date is added.
                                    d2 = new DateTime(y, m, d-1);                                    
                                }                            

                                // Only a strictly increasing range adds its days, both ends
                                // included. An equal or reversed range adds nothing, but
                                // There_are_dates is still set.
                                if (d2 > d1)
                                {
                                    for (DateTime dd2 = d1; dd2 <= d2; dd2 = dd2.AddDays(1))
                                    {
                                        // The linear search keeps the list free of duplicates when
                                        // ranges in the file overlap. Dates stay in the order they
                                        // first appear.
                                        bool already_have = false;
                                        foreach (DateTime DT in dates)
                                            if (DT == dd2)
                                            {
                                                already_have = true;
                                                break;
                                            }

                                        if (!already_have)
                                            dates.Add(dd2);
                                    }

                                }

                                There_are_dates = true;
                            }
                            catch
                            {
                                bool already_have = false;
                                foreach (DateTime DT in dates)
                                    if (DT == d1)
                                    {
                                        already_have = true;
                                        break;
                                    }

                                if (!already_have)
                                    dates.Add(d1);

                                There_are_dates = true;
                            }
                        }

                        // The run stops only when no line produced a date. Lines that were skipped
                        // along the way go unreported.
                        if (!There_are_dates)
                        {
                            MessageBox.Show("There are no dates in the dates.txt file. The dates should be in the format dd mm yyyyy or dd mm yyyy - dd mm yyyyy (for the range), each with a new line");
                            return;
                        }
                    };
                };

            // Sun coordinates are loaded for CME tracing, or for cutting when elongation or
            // break-frequency velocity is requested. && binds tighter than ||, so the second pair
            // applies only to the cutting regime. Otherwise SS stays null.
            if(CME_tracing_radioButton.Checked || 
            Cutting_and_processing_sourse_radioButton.Checked && (Elongation_checkBox.Checked || Velocity_by_break_frequency_checkBox.Checked) )
            {
                DirectoryInfo di=new DirectoryInfo(Settings.way_to_exe_file_directory+Path.DirectorySeparatorChar+"Sun");

                if (!di.Exists)
                {	
                    MessageBox.Show("In the directory "+Settings.way_to_exe_file_directory+" should be a Sun subdirectory containing files with the coordinates of the Sun");
                    return;
                };

                FileInfo[] fl=di.GetFiles();

                bool success1;

                // All files in the Sun subdirectory are handed to the constructor. success1
                // reports whether any of them was read, and There_are_problems and Arg report
                // partial failures.
                SS=new Sun_djuring_year(fl,out success1,out There_are_problems,out Arg);

                if (There_are_problems)
                {
                    List_of_log_messages.Add("There were problems when reading Sun files:");
                    foreach(string s in Arg)
                        List_of_log_messages.Add(s);

                    List_of_log_messages.Add("");

                    if (!success1)
                    {
                        MessageBox.Show("No Sun file read");

                        foreach(string s in Arg)
                            List_of_log_messages.Add(s);

                        return;
                    }
                }
            }


            // The rectangle search runs in every regime unless "none" is chosen. The check box
            // result limits it to non-standard rectangles.
            if(!None_rectangle_search_radioButton.Checked)
            {
                Rectangle_Search(dates,Only_not_standart_rectangle_radioButton.Checked,out There_are_problems,out Arg);
                if(There_are_problems)
                {
                    // The header line is put in front only when problems were reported. Arg is
                    // always appended to the log, so any lines it returns make the final message
                    // report problems.
                    Arg.Insert(0,"При поиске ступенек и заполнении файла Rectangles.txt возникли проблемы:");
                    Arg.Add("");
                }
                List_of_log_messages.AddRange(Arg);
            }

            #region группа режимов обработки и вырезания
            if(Cutting_and_processing_sourse_radioButton.Checked)
            {
                num_form.NumberDecimalSeparator = ".";

                List<string> Logfile;
                bool Log_to_file=false;

                // Set as soon as any source is cut in any cutting branch. At the end it decides
                // whether to show the "no source was cut" message.
                bool One_good_day=false; //хоть один источник вырезан?

            if (Band_number_listBox.SelectedIndex == 0)
                Settings.band_choice_regime = Settings.Band_choice_regime.all;
            if (Band_number_listBox.SelectedIndex == 1)
            {
                Settings.band_choice_regime = Settings.Band_choice_regime.by_file;
                // For by-file band selection, the declination and band table is loaded into
                // BSA_parameters. A failure prints the log and shows a message, but processing
                // continues.
                BSA_parameters.declination_diapason_and_bands_array = BSA_parameters.Declination_and_bands_file_reading(out success, out Arg);
                List_of_log_messages.AddRange(Arg);
                if (!success)
                {
                    Servis.Log_print(List_of_log_messages);
                    MessageBox.Show("An error occurred while reading the file declination_current_yer_sec and general_band_set_sum_as_set. See the log.");
                }
            }
            if (Band_number_listBox.SelectedIndex > 1)
            {
                Settings.band_choice_regime = Settings.Band_choice_regime.number;
                Settings.chosen_band_number = Band_number_listBox.SelectedIndex - 1;
            }			
			
                // Index 1 selects the initial signal, index 2 selects none, and every other index,
                // including 0, keeps scintillations.
                Source.Svertka_regime Regime=Source.Svertka_regime.scintillations;
                if (Svertka_regime_listBox.SelectedIndex == 1)
                    Regime = Source.Svertka_regime.initial_signal;
                if (Svertka_regime_listBox.SelectedIndex == 2)
                    Regime = Source.Svertka_regime.none;

                // This local copy of the median filter flag is passed to every
                // Scintillating_source constructor below.
                bool median_filter_is_needed = median_filter_checkBox.Checked;

                string way_to_file="";

                // Title is the column header line of both result files. One column name is
                // appended per enabled quantity, in the order of the checks below. out_file_names
                // collects the matching legend lines, which are written above the header.
                string Title="date           source_workpiece    beam   ";
                List<string> out_file_names = new List<string>();


            if (Elongation_checkBox.Checked)
            {
                Title+="elong   ";
                out_file_names.Add("elong is the source_workpiece elongation (degrees);" );
            }

            if(Flux_checkBox.Checked)
            {
                Title+="flux_ADC   ";
                out_file_names.Add("flux_ADC is the source_workpiece flux density (ADS units);");				
            }

            if(Classic_scint_index_checkBox.Checked)
            {
                Title+="m_class   ";
                out_file_names.Add("m_class is the classic scintillation index;");
            }

            if(Scint_index_from_partial_fragment_checkBox.Checked)
            {
                Title+="m_3s    ";
                out_file_names.Add("m_3s is the scintillation index, counted by 3s fragments;");
            }
            if(Scint_index_from_power_spectrum_checkBox.Checked)
            {
                Title+="m_spectr   ";
                out_file_names.Add("m_spectr is the classic scintillation index counted by the power spectrum;");
            }
            if(Assimetry_coefficient_checkBox.Checked)
            {
                Title+="asmm   ";			    
                out_file_names.Add("asmm is the asymmetry coefficient;");
            }

            if (Break_frequency_checkBox.Checked)
            {
                Title+="break_f   ";
                out_file_names.Add("break_f is the power spectrum break frequency (Hz);");
            }

            if (Velocity_by_break_frequency_checkBox.Checked)
            {
                Title += "velocity_break   ";
                out_file_names.Add("velocity_break is the solar wind velocity counted by the the power spectrum break frequency (km/s);");
            }			

            if(Size_and_turbulence_index_checkBox.Checked)
            {
                // The angle-size and turbulence columns sit inside the size-and-turbulence block.
                // So do the velocity_th column and its legend, which therefore appear only when
                // that outer check box is on.
                if(Angle_size_radioButton.Checked)
                {
                    Title+="size   ";					
                    out_file_names.Add("size is the source_workpiece angle size counted by the observed and theoretical spectra comparison (angle seconds);");				
                }
                if(Turbulence_index_radioButton.Checked)
                {
                    Title+="turb   ";
                    out_file_names.Add("turb is the plasma turbulence index counted by the observed and theoretical spectra comparison;");
                }                
                if(Velocity_from_theoretical_spectrum_checkBox.Checked)
                {
                    Title+="velocity_th   ";                    
                    out_file_names.Add("velocity_th is the solar wind velocity counted by the observed and theoretical spectra comparison (km/s);");
                }
            }

                if(Sigma_in_left_zero_checkBox.Checked)
                {
                    Title+="sigma_in_left_zero   ";

                    out_file_names.Add("sigma_in_left_zero is the initial processed_signal standart devation in the source_workpiece left zero (ADS units).");
                    out_file_names.Add("It is counted in 30 seconds interval (the source_workpiece left zero is this interval center).  It contains noise and interferences;");
                }

                if (Sigma_in_right_zero_checkBox.Checked)
                {
                    Title+="sigma_in_right_zero   ";

                    out_file_names.Add("sigma_in_right_zero is the initial processed_signal standart devation in the source_workpiece right zero (ADS units).");
                    out_file_names.Add("It is counted in 30 seconds interval (the source_workpiece right zero is this interval center).  It contains noise and interferences;");
                }

                if(Sigma_in_center_checkBox.Checked)
                {
                    Title+="sigma_in_center   ";

                    out_file_names.Add("sigma_in_center is the initial processed_signal standart devation in the source_workpiece culmination point (ADS units).");
                    out_file_names.Add("It is counted in 60 seconds interval (the source_workpiece culmination point is this interval center).  It contains noise, interplanetary and ionosphere scintillations and interferences.");
                }


                    // Manual selection needs a chosen file list. The directory of the first
                    // selected file becomes way_to_file and is used to build every expected file
                    // path later on.
                    if (Manual_file_selector_radioButton.Checked)
                    {
                        if (Settings.way_to_initial_file_mass == null)
                        {
                            MessageBox.Show("Before clicking the 'Get Started' button, select the observation files on the 'Cut Source' tab.");
                            return;
                        }
                        FileInfo fl = new FileInfo(Settings.way_to_initial_file_mass[0]);
                        way_to_file = fl.DirectoryName;
                    }

                    List<Source.Rectangle_workpiece> Rectangles = new List<Source.Rectangle_workpiece>();

                    // The rectangle list is built whenever rectangle calibration is ticked, even
                    // if the calibration radio is set to "no". It is consumed only by
                    // Calibration_by_rectanle calls.
                    if (Calibration_by_rectancle_checkBox.Checked)
                        if (Standart_rectangle_radioButton.Checked)
                        {
                            int center;
                            // Standard rectangles use center 24740 for long data and 3093 for
                            // every other type. One Rectangle_workpiece is added for each hour
                            // that BSA_parameters.Standart_file_name_hours_contained_rectangle
                            // returns.
                            if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.long_data)
                                center = 24740;
                            else
                                center = 3093;
                            int[] hours = BSA_parameters.Standart_file_name_hours_contained_rectangle();
                            foreach (int h in hours)
                            {
                                Rectangles.Add(new Source.Rectangle_workpiece(h, center, out success, out error_text));
                                // A failed step is reported in a message box but is still added to
                                // the list.
                                if (!success)
                                    MessageBox.Show("When you try to form a step with the number of hours " + h + " and the center " + center + " an error has occurred.");
                            }
                        }
                        else
                        {
                            string[] arg;
                            Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "Rectangles.txt", out arg, out success, out error_text);
                            string error2 = "An error occurred while trying to read the Rectangles.txt file.";
                            if (!success)
                            {
                                List_of_log_messages.Add(error2);
                                List_of_log_messages.Add(error_text);
                                Servis.Log_print(List_of_log_messages);
                                MessageBox.Show(error2+" See the log.");
                                return;
                            }
                            // Each line of Rectangles.txt reads "hour,hour,...:center". For
                            // example, "3,4:3093" adds two rectangles, for hours 3 and 4, both
                            // with center 3093. Blank lines, lines starting with '!' after leading
                            // spaces, and lines without ':' are skipped.
                            for (int i = 0; i < arg.Length; i++)
                            {
                                string s = arg[i];
                                if (s == null)
                                    continue;

                                s = s.TrimStart();
                                
                                if (s == "" || s[0] == '!')
                                    continue;
                                string[] strr = s.Split(':');
                                
                                if (strr.Length < 2)
                                    continue;

                                int temp = 0;
                                try
                                {
                                    // A non-integer center aborts the whole run. Both the log and
                                    // a message box point to the bad substring.
                                    temp = int.Parse(strr[1]);
                                }
                                catch
                                {
                                    List_of_log_messages.Add(error2);
                                    List_of_log_messages.Add("Подстроку '" + strr[1] + "' не удается преобразовать в целое число.");                                    
                                    Servis.Log_print(List_of_log_messages);
                                    MessageBox.Show(error2 + " See the log.");

                                    return;
                                }

                                string[] strr2 = strr[0].Split(',');

                                foreach (string s2 in strr2)
                                {
                                    int hour_number = 0;
                                    try
                                    {
                                        hour_number = int.Parse(s2);
                                    }
                                    catch
                                    {

                                        List_of_log_messages.Add(error2);
                                        List_of_log_messages.Add("Подстроку '" + s2 + "' не удается преобразовать в целое число.");
                                        Servis.Log_print(List_of_log_messages);
                                        MessageBox.Show(error2 + " See the log.");

                                        return;
                                    }

                                    // A failed rectangle stops the run after logging the offending
                                    // line and the error text.
                                    Rectangles.Add(new Source.Rectangle_workpiece(hour_number, temp, out success, out error_text));

                                    if (!success)
                                    {
                                        List_of_log_messages.Add(error2);
                                        List_of_log_messages.Add("При попытке прочитать строку");
                                        List_of_log_messages.Add(s);
                                        List_of_log_messages.Add("как описание ступеньки произошла ошибка:");
                                        List_of_log_messages.Add(error_text);
                                        Servis.Log_print(List_of_log_messages);
                                        MessageBox.Show(error2 + " See the log.");
                                        
                                        return;
                                    }

                                }
                            }
                        }                

                    // Source calibration first reads the corrections. Then it either creates the
                    // calibration list for the year of the first observation date or reads an
                    // existing list. Any failure prints the log and closes the form.
                    if(Calibration_yes_radioButton.Checked && Calibration_by_sources_checkBox.Checked)
                    {
                        Band_calibration_by_sources.Correction_reading(out success, out error_text);
                        if (!success)
                        {
                            MessageBox.Show("An error occurred while trying to read the corrections from the file. See the log.");
                            List_of_log_messages.Add("An error occurred while trying to read the corrections from the file:");
                            List_of_log_messages.Add(error_text);
                            Servis.Log_print(List_of_log_messages);
                            Close();
                            return;
                        }

                        if (Calibration_list_reading_checkBox.Checked)
                            Band_calibration_by_sources.Calibration_list_by_bands_create(Settings.first_observation_date.Year, out success, out Arg);
                        else
                            Band_calibration_by_sources.Calibration_list_by_bands_reading(out success, out Arg);
                        List_of_log_messages.AddRange(Arg);

                        if (!success)
                        {
                            MessageBox.Show("An error occurred while trying to load information about the calibration sources. See the log.");
                            Servis.Log_print(List_of_log_messages);
                            Close();
                            return;
                        }

                    }                    

                List<string> processed_sources = new List<string>();
                List<string> error_sources = new List<string>();

                // A single list is created here and passed to every BSA3 source constructor and
                // every calibration call in this run.
                List<Current_hour> hh = new List<Current_hour>();                

                // Any result line that contains the substring "error" anywhere is sorted into
                // error_sources instead of processed_sources. This includes lines that got "error"
                // appended because a cut failed.
                Regex ER = new Regex("error");

                if (cutting_from_alpha_and_delta_radioButton.Checked || cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                {
                    string[] source_str;

                    // Both coordinate-based cutting modes read their sources from sources.txt next
                    // to the executable. A missing file stops the run.
                    Servis.Reading_of_files(Settings.way_to_exe_file_directory + Path.DirectorySeparatorChar + "sources.txt", out source_str, out success, out error_text);
                    if (!success)
                    {
                        MessageBox.Show("The sources.txt file containing the list of sources to be processed was not found. Make sure that the file has the correct name and is in the same directory as the executable file of the program.");
                        return;
                    }

                    // If no line parses, the run stops and the form closes.
                    List<Source.Source_workpiece> Sources_last = Workpiece_collection_from_string_array(source_str);
                    int coordinate_year = Settings.coordinate_year;
                    if (Sources_last.Count == 0)
                    {
                        MessageBox.Show("No lines of the correct format were found in the sources.txt file. To find out what the format should be, click on the 'How to make a list of sources'");
                        Close();
                        return;
                    }

                    // This mode first builds the list of candidate files, then searches each one
                    // for each source. RK16 data loops over files with sources inside. Other data
                    // types loop over sources and then over the dates returned for each source.
                    if (Search_of_source_in_all_files_radioButton.Checked)
                    {
                        //Строим список файлов, в которых надо искать							
                        List<string> files = new List<string>();
                        //если мы выбрали режим "выбрать файлы вручную"
                        if (Manual_file_selector_radioButton.Checked)
                        {
                            foreach (string s in Settings.way_to_initial_file_mass)
                            {
                                FileInfo f = new FileInfo(s);
                                files.Add(f.FullName);
                            }
                        }
                        //или если мы выбрали режим "стандартный путь"
                        if (Standart_way_radioButton.Checked)
                        {
                            // Every directory that matches the standard-path template contributes
                            // all of its files. A template error is only shown; the loop still
                            // runs over whatever directories were returned.
                            List<string> dirs = BSA_parameters.All_exist_ways_from_standart_way(Settings.standart_way, out success, out error_text);
                            if (!success)
                                MessageBox.Show("When trying to find all files on your computer that are suitable for the path template, an error occurred: " + error_text);
                            foreach (string s in dirs)
                            {
                                DirectoryInfo fff = new DirectoryInfo(s);
                                FileInfo[] ffff = fff.GetFiles();
                                foreach (FileInfo f in ffff)
                                {
                                    files.Add(f.FullName);
                                }
                            }
                        }

                        if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                        {
                            foreach (string s in files)
                            {
                                string Name1 = "";
                                string Name2 = "";

                                // Each RK16 file is read as one day. An unreadable file is logged
                                // with its own log lines and skipped.
                                Current_day day = new Current_day(s);
                                if (!day.Day_is_successfully_read)
                                {
                                    There_are_problems = true;
                                    List_of_log_messages.Add("Файл " + s + " не прочитан по следующей причине:");

                                    error1 = day.Log_clone;
                                    foreach (string S in error1)
                                    {
                                        List_of_log_messages.Add(S);
                                    }
                                    List_of_log_messages.Add("Произведен переход к следующему файлу.");
                                    List_of_log_messages.Add("");
                                    continue;
                                }
                                // Records that at least one RK16 file was read. If none was, a
                                // message is shown after the cutting loops.
                                Log_to_file = true;
                                day.real_beam_declinations = Form1.BSA_parameters.Ideal_beam_declinations_BSA2;

                                DateTime day_d = new DateTime(day.Year, day.Month, day.Day);
                                double? subsun_point = null;
                                double? elongation = null;
                                // Sun coordinates are needed only for elongation or
                                // break-frequency velocity, the same condition under which SS was
                                // loaded. Otherwise both values stay null and reach
                                // Source_processing as null.
                                if (Elongation_checkBox.Checked || Velocity_by_break_frequency_checkBox.Checked)
                                {
                                    SS.Solar_coordinates_from_date(day_d, out subsun_point, out elongation, out success);
                                    if (!success)
                                    {
                                        There_are_problems = true;
                                        List_of_log_messages.Add("Координаты Солнца за " + day_d.ToLongDateString() + " не найдены");
                                        List_of_log_messages.Add("");
                                    }
                                }
                                Name1 = Servis.Date_for_print(day_d) + " ";
                                foreach (Source.Source_workpiece s2 in Sources_last)
                                {
                                    // Name1 is reset to the date prefix for every source. Name2 is
                                    // copied before the source name is appended, so the
                                    // additional-band-set line starts with the date only.
                                    Name1 = Servis.Date_for_print(day_d) + " ";
                                    Name2 = Name1;
                                    double a = 0;
                                    double d = 0;
                                    Scintillating_source source = null;
                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                    {
                                        // Right ascension becomes seconds of time and declination
                                        // becomes arcseconds. For example, 1h 2m 3s gives 3723,
                                        // and 10° 30' 0" gives 37800.
                                        a = s2.A_h * 3600 + s2.A_m * 60 + s2.A_s;
                                        d = s2.D_degrees * 3600 + s2.D_min * 60 + s2.D_s;

                                        source = new Scintillating_source(day, a, d, coordinate_year, Regime, median_filter_is_needed);
                                    }
                                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                        source = new Scintillating_source(day, Regime, coordinate_year, s2.culmination_point, s2.general_beam_number, median_filter_is_needed);

                                    string source_name = "";
                                    // An empty name in the list falls back to the B1950 name that
                                    // the cut source reports.
                                    if (s2.Name != "")
                                        source_name = s2.Name;
                                    else
                                        source_name = source.Name_B1950;

                                    Name1 += source_name + " ";

                                    // A source that could not be cut gets "error" appended to its
                                    // result line and goes to error_sources. Processing moves on
                                    // to the next source.
                                    if (!source.Source_is_cutted_from_general_band_set)
                                    {
                                        There_are_problems = true;
                                        List_of_log_messages.Add("Источник ");
                                        List_of_log_messages.Add(source_name + " " + s2.Coordinates_for_print);
                                        List_of_log_messages.Add("не вырезан из файла " + s + " по следуюшей причине:");

                                        error1 = source.Log_clone;

                                        foreach (string S in error1)
                                        {
                                            List_of_log_messages.Add(S);
                                        }
                                        List_of_log_messages.Add("Произведен переход ко следующему источнику.");
                                        List_of_log_messages.Add("");
                                        Name1 += "error";
                                        error_sources.Add(Name1);
                                        continue;
                                    }
                                    else
                                    {
                                        One_good_day = true;
                                        if (source.There_are_problems_in_general_band_set)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При вырезании источника " );
                                            List_of_log_messages.Add(source_name + " " + s2.Coordinates_for_print);
                                            List_of_log_messages.Add("из файла за " + day_d.ToLongDateString() + " возникли проблемы:");

                                            error1 = source.Log_clone;

                                            foreach (string S in error1)
                                            {
                                                List_of_log_messages.Add(S);
                                            }
                                            List_of_log_messages.Add("");
                                        }

                                        // The general band set is processed first. Name1 is passed
                                        // by ref so that Source_processing can extend the result
                                        // line. The result directory is passed for both output
                                        // directory arguments.
                                        Source_processing(Source.General_or_add_band_set.general_band_set,source, source_name, subsun_point, elongation, ref Name1, Settings.way_to_result_directory, Settings.way_to_result_directory, out success, out Logfile);

                                        if (success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.AddRange(Logfile);
                                            List_of_log_messages.Add("");
                                        }
                                        if (ER.IsMatch(Name1))
                                            error_sources.Add(Name1);
                                        else
                                            processed_sources.Add(Name1);

                                        // The additional band set, when it was cut, is processed
                                        // separately into Name2. This gives a second result line
                                        // for the same source and date.
                                        if (source.Source_is_cutted_from_add_band_set)
                                        {
                                            Source_processing(Source.General_or_add_band_set.add_band_set,source, source_name, subsun_point, elongation, ref Name2, Settings.way_to_result_directory, Settings.way_to_result_directory, out success, out Logfile);

                                            if (success)
                                            {
                                                There_are_problems = true;
                                                List_of_log_messages.AddRange(Logfile);
                                                List_of_log_messages.Add("");
                                            }

                                            if (ER.IsMatch(Name2))
                                                error_sources.Add(Name2);
                                            else
                                                processed_sources.Add(Name2);
                                        }


                                    }
                                }
                            }
                        }
                        if (BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16)
                        {
                            // FileInfo objects are built once per run, so each source's date
                            // search and directory lookup reuse them.
                            FileInfo[] FL = new FileInfo[files.Count];
                            for (int i = 0; i < FL.Length; i++)
                                FL[i] = new FileInfo(files[i]);

                            foreach (Source.Source_workpiece s2 in Sources_last)
                            {
                                string source_name = "";
                                string Name1 = "";
                                string Name2 = "";
                                
                                double a = 0;
                                double d = 0;
                                if (cutting_from_alpha_and_delta_radioButton.Checked)
                                {
                                    a = s2.A_h * 3600 + s2.A_m * 60 + s2.A_s;
                                    d = s2.D_degrees * 3600 + s2.D_min * 60 + s2.D_s;
                                }
                                List<BSA_parameters.BSA3_band> bsa3_bands = new List<BSA_parameters.BSA3_band>();
                                List<BSA_parameters.BSA3_band> bsa3_bands_add = new List<BSA_parameters.BSA3_band>();

                                // In culmination mode, the band list covers every band number from
                                // first to last inclusive. For example, 3 to 5 gives three bands.
                                // Additional beam bands are added only when all three nullable
                                // fields are set. Unrecognised bands are logged and left out.
                                if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                {
                                    int BN = s2.first_band_number_general_beam;
                                    for (int i = BN; i <= s2.last_band_number_general_beam; i++)
                                    {
                                        BSA_parameters.BSA3_band  b = BSA_parameters.BSA3_band_return(s2.registrator_number, s2.modul_number, s2.general_beam_number, i, out success, out error_text);
                                        if (!success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При попытке распознать в списке источников номер регистратора, модуля, луча или полосы произошла ошибка:");
                                            List_of_log_messages.Add(error_text);
                                            List_of_log_messages.Add("");
                                        }
                                        else
                                            bsa3_bands.Add(b);
                                    }

                                    if (s2.add_beam_number != null && s2.first_band_number_add_beam != null && s2.last_band_number_add_beam != null)
                                        for (int i = (int)s2.first_band_number_add_beam; i <= s2.last_band_number_add_beam; i++)
                                        {
                                            BSA_parameters.BSA3_band b = BSA_parameters.BSA3_band_return(s2.registrator_number, s2.modul_number, (int)s2.add_beam_number, i, out success, out error_text);
                                            if (!success)
                                            {
                                                There_are_problems = true;
                                                List_of_log_messages.Add("При попытке распознать в списке источников номер регистратора, модуля, луча или полосы произошла ошибка:");
                                                List_of_log_messages.Add(error_text);
                                                List_of_log_messages.Add("");
                                            }
                                            else
                                                bsa3_bands_add.Add(b);
                                        }
                                }

                                DateTime [] day = null;

                                if (cutting_from_alpha_and_delta_radioButton.Checked)
                                {
                                    // The returned array drives the per-date loop below. A failure
                                    // is shown in a message box, and the loop then runs over
                                    // whatever was returned.
                                    day = Source.Dates_for_cutting_source(FL, a, d, coordinate_year, out success, out error_text);
                                    if (!success)
                                        MessageBox.Show("An error occurred while trying to read the names of the selected files: " + error_text);
                                }

                                // Culmination mode has no dates to search, so it runs once with a
                                // default DateTime. Name1 then gets no date prefix.
                                if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                    day = new DateTime[] { new DateTime() };

                                foreach (DateTime end_day in day)
                                {
                                    // строки результатов - свои для каждой даты, с датой, как в режиме по датам
                                    Name1 = "";
                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                        Name1 = Servis.Date_for_print(end_day) + " ";
                                    Name2 = Name1;
                                    double? subsun_point = null;
                                    double? elongation = null;
                                    if (Elongation_checkBox.Checked || Velocity_by_break_frequency_checkBox.Checked)
                                    {
                                        SS.Solar_coordinates_from_date(end_day, out subsun_point, out elongation, out success);
                                        if (!success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("The coordinates of the Sun for " + end_day.ToLongDateString() + " not found");
                                            List_of_log_messages.Add("");
                                        }
                                    }
                                    Scintillating_source source = null;
                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                    {
                                        // In alpha-and-delta mode, the band lists are recomputed
                                        // for each date from the declination and that date's year.
                                        // This replaces the empty lists created above. A failure
                                        // skips the date.
                                        BSA_parameters.Bands_from_declination(a, d, end_day.Year, out bsa3_bands, out bsa3_bands_add, out success, out Logfile);
                                        if (!success)
                                        {
                                            List_of_log_messages.Add("При попытке определить, из каких полос вырезать источник " + source_name + " за " + end_day.ToLongDateString() + " произошла ошибка:");
                                            List_of_log_messages.AddRange(Logfile);
                                            List_of_log_messages.Add("");
                                            continue;
                                        }

                                        // папка того из найденных файлов, в котором источник кульминирует в эту дату
                                        string way_to_file_directory = FL[0].DirectoryName;
                                        // Up to four candidate file names are produced for this
                                        // date. The directory of the last selected file whose name
                                        // matches any of them wins. If none matches, the first
                                        // file's directory is used.
                                        Source.File_name_for_this_source(end_day, a, d, coordinate_year, out string file1, out string file2, out string file3, out string file4, out success, out error_text);
                                        foreach (FileInfo f in FL)
                                            if (f.Name == file1 || f.Name == file2 || f.Name == file3 || f.Name == file4)
                                                way_to_file_directory = f.DirectoryName;
                                        source = new Scintillating_source(way_to_file_directory, end_day, hh, a, d, bsa3_bands, bsa3_bands_add, Regime, median_filter_is_needed);
                                    }
                                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                    {
                                        // Culmination mode always cuts from the first selected
                                        // file.
                                        source = new Scintillating_source(new FileInfo(Settings.way_to_initial_file_mass[0]), hh, s2.culmination_point, bsa3_bands, bsa3_bands_add, Regime, median_filter_is_needed);
                                    }

                                    if (s2.Name != "") source_name = s2.Name;
                                    else source_name = source.Name_B1950;


                                    Name1 += source_name + " ";

                                    if (!source.Source_is_cutted_from_general_band_set)
                                    {
                                        There_are_problems = true;
                                        List_of_log_messages.Add("Источник ");
                                        List_of_log_messages.Add(source_name + " " + s2.Coordinates_for_print);
                                        List_of_log_messages.Add("не вырезан из файла за " + end_day.ToLongDateString() + " по следуюшей причине:");

                                        error1 = source.Log_clone;

                                        foreach (string S in error1)
                                        {
                                            List_of_log_messages.Add(S);
                                        }
                                        List_of_log_messages.Add("Произведен переход ко следующему источнику.");
                                        List_of_log_messages.Add("");
                                        Name1 += "error";
                                        error_sources.Add(Name1);
                                        continue;
                                    }
                                    else
                                    {
                                        One_good_day = true;
                                        if (source.There_are_problems_in_general_band_set)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При вырезании источника ");
                                            List_of_log_messages.Add(source_name + " " + s2.Coordinates_for_print);
                                            List_of_log_messages.Add("из файла за " + end_day.ToLongDateString() + " возникли проблемы:");

                                            error1 = source.Log_clone;

                                            foreach (string S in error1)
                                            {
                                                List_of_log_messages.Add(S);
                                            }
                                            List_of_log_messages.Add("");
                                        }

                                        Source_processing(Source.General_or_add_band_set.general_band_set, source, source_name, subsun_point, elongation, ref Name1, Settings.way_to_result_directory, Settings.way_to_result_directory, out success, out Logfile);

                                        if (success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.AddRange(Logfile);
                                            List_of_log_messages.Add("");
                                        }
                                        if (ER.IsMatch(Name1))
                                            error_sources.Add(Name1);
                                        else
                                            processed_sources.Add(Name1);
                                        // Rectangle calibration output goes to
                                        // result/[Month_Year]/Calibration_by_rectangle/<date>. For
                                        // example, with monthly folders on and an observation in
                                        // March 2024, the path is the result directory, then
                                        // Months[3] followed by "_2024", then
                                        // Calibration_by_rectangle, then the printed date.
                                        if (Calibration_yes_radioButton.Checked && Calibration_by_rectancle_checkBox.Checked)
                                        {
                                            string way_to_calibration_result = Settings.way_to_result_directory;
                                            if (Settings.directory_per_month)
                                            {
                                                string month = Astrometry.Months[source.observation_datetime_msk.Month];
                                                way_to_calibration_result += Path.DirectorySeparatorChar + month + "_" + source.observation_datetime_msk.Year;
                                            }
                                            way_to_calibration_result += Path.DirectorySeparatorChar + "Calibration_by_rectangle" + Path.DirectorySeparatorChar + Servis.Date_for_print(source.observation_datetime_msk);

                                            if (!Directory.Exists(way_to_calibration_result))
                                                Directory.CreateDirectory(way_to_calibration_result);

                                            Calibration_by_rectanle(hh, Rectangles, source, way_to_calibration_result, source_name, out success, out Logfile);

                                            if (success)
                                            {
                                                There_are_problems = true;
                                                List_of_log_messages.Add("При калибровке по ступеньке источника " + source_name + " за " + source.observation_datetime_msk.ToLongDateString()+" возникли проблемы:");
                                                List_of_log_messages.AddRange(Logfile);
                                                List_of_log_messages.Add("");
                                            }
                                        }

                                        // Source calibration uses a parallel folder named
                                        // Calibration_by_sources. It also gets a separate
                                        // calibration_problems flag, so either a failure or
                                        // reported problems trigger the log entry.
                                        if (Calibration_yes_radioButton.Checked && Calibration_by_sources_checkBox.Checked)
                                        {
                                            string way_to_calibration_result = Settings.way_to_result_directory;
                                            if (Settings.directory_per_month)
                                            {
                                                string month = Astrometry.Months[source.observation_datetime_msk.Month];
                                                way_to_calibration_result += Path.DirectorySeparatorChar + month + "_" + source.observation_datetime_msk.Year;
                                            }
                                            way_to_calibration_result += Path.DirectorySeparatorChar + "Calibration_by_sources" + Path.DirectorySeparatorChar + Servis.Date_for_print(source.observation_datetime_msk);

                                            if (!Directory.Exists(way_to_calibration_result))
                                                Directory.CreateDirectory(way_to_calibration_result);

                                            bool calibration_problems;
                                            Calibration_by_sources(hh, source, source_name, way_to_calibration_result, out success, out calibration_problems, out Logfile);

                                            if (!success || calibration_problems)
                                            {
                                                There_are_problems = true;
                                                List_of_log_messages.Add("При калибровке по источникам источника " + source_name + " за " + source.observation_datetime_msk.ToLongDateString() + " возникли проблемы:") ;
                                                List_of_log_messages.AddRange(Logfile);
                                                List_of_log_messages.Add("");
                                            }
                                        }

                                        if (source.Source_is_cutted_from_add_band_set)
                                        {
                                            Source_processing(Source.General_or_add_band_set.add_band_set, source, source_name, subsun_point, elongation, ref Name2, Settings.way_to_result_directory, Settings.way_to_result_directory, out success, out Logfile);

                                            if (success)
                                            {
                                                There_are_problems = true;
                                                foreach (string s in Logfile)
                                                {
                                                    List_of_log_messages.Add(s);
                                                }
                                            }

                                            if (ER.IsMatch(Name2))
                                                error_sources.Add(Name2);
                                            else
                                                processed_sources.Add(Name2);
                                        };
                                    }
                                }
                            }
                        }
                    }

                    ////// дальше код обработки источников, занесенных в файл
                    ///
                    if (File_selector_by_date_from_form_radioButton.Checked || Dates_from_file_radioButton.Checked)
                    {                        				
                        
                        // In date mode, each date is handled once. Sun coordinates are computed
                        // per date. RK16 data reads one file for the whole date, while other types
                        // locate a file per source below.
                        foreach (DateTime d in dates)
                        {
                            double? subsun_point = null;
                            double? elongation = null;
                            if (Elongation_checkBox.Checked || Velocity_by_break_frequency_checkBox.Checked)
                            {
                                SS.Solar_coordinates_from_date(d, out subsun_point, out elongation, out success);
                                if (!success)
                                {
                                    There_are_problems = true;
                                    List_of_log_messages.Add("Координаты Солнца за " + d.ToLongDateString() + " не найдены");
                                    List_of_log_messages.Add("");
                                }
                            }
                            /////
                            /// дальше код выбора файла для обработки, который будет различен для разных случаев			
                            /////
                            Current_day day=null;
                            string way_to_file_name="";
                            if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                            {

                                if (Manual_file_selector_radioButton.Checked)
                                {
                                    // The expected file is the selected directory plus the name
                                    // that Current_day derives from the date. It must appear among
                                    // the selected files, which are normalised with
                                    // Path.GetFullPath and compared with a case-sensitive string
                                    // ==.
                                    way_to_file_name = way_to_file + Path.DirectorySeparatorChar + Current_day.File_name_from_date(d);
                                    bool found = false;
                                    foreach (string s in Settings.way_to_initial_file_mass.Select(Path.GetFullPath))
                                        if (s == way_to_file_name)
                                        {
                                            found = true;
                                            break;
                                        }

                                    if (!found)
                                    {
                                        There_are_problems = true;
                                        List_of_log_messages.Add("Среди выбранныъ файлов не найдено файла наблюдений за " + d.ToLongDateString());
                                        List_of_log_messages.Add("Файл должен иметь имя " + way_to_file_name);
                                        List_of_log_messages.Add("Для удобства вы можете выбрать все файлы директории, нажав Ctrl+A");
                                        List_of_log_messages.Add("");
                                        continue;
                                    }
                                }

                                if (Standart_way_radioButton.Checked)
                                {
                                    // The standard-path template is expanded without a
                                    // declination. A failed expansion is shown, but the code still
                                    // tries to read whatever path came back.
                                    way_to_file_name = BSA_parameters.Way_from_standart_way(Settings.standart_way, null, d, out success, out error_text);
                                    if (!success)
                                        MessageBox.Show("Failed to generate path for the selected template: " + error_text);

                                    way_to_file_name += Path.DirectorySeparatorChar + Current_day.File_name_from_date(d);
                                }                                

                                day = new Current_day(way_to_file_name);               

                                if (!day.Day_is_successfully_read)
                                {
                                    There_are_problems = true;
                                    List_of_log_messages.Add("Файл наблюдений за " + d.ToLongDateString() + " не прочитан по следующей причине:");

                                    error1 = day.Log_clone;
                                    foreach (string s in error1)
                                    {
                                        List_of_log_messages.Add(s);
                                    }
                                    List_of_log_messages.Add("Произведен переход к следующей дате.");
                                    List_of_log_messages.Add("");
                                    continue;
                                }	
                                Log_to_file=true;
                                day.real_beam_declinations = Form1.BSA_parameters.Ideal_beam_declinations_BSA2;
                            }

                            foreach (Source.Source_workpiece s2 in Sources_last)
                            {
                                Scintillating_source source = null;
                                double a = 0;
                                double d1 = 0;
                                if (cutting_from_alpha_and_delta_radioButton.Checked)
                                {
                                    a = s2.A_h * 3600 + s2.A_m * 60 + s2.A_s;
                                    d1 = s2.D_degrees * 3600 + s2.D_min * 60 + s2.D_s;
                                }
                                List<BSA_parameters.BSA3_band> bsa3_bands=new List<BSA_parameters.BSA3_band>();
                                List<BSA_parameters.BSA3_band> bsa3_bands_add=new List<BSA_parameters.BSA3_band>();

                                if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                {
                                    int BN = s2.first_band_number_general_beam;
                                    for (int i = BN; i <= s2.last_band_number_general_beam; i++)
                                    {
                                        BSA_parameters.BSA3_band b = BSA_parameters.BSA3_band_return(s2.registrator_number, s2.modul_number, s2.general_beam_number, i, out success, out error_text);
                                        if (!success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При попытке распознать в списке источников номер регистратора, модуля, луча или полосы произошла ошибка:");
                                            List_of_log_messages.Add(error_text);
                                            List_of_log_messages.Add("");
                                        }
                                        else 
                                          bsa3_bands.Add(b);
                                    }

                                    if(s2.add_beam_number!=null && s2.first_band_number_add_beam!=null && s2.last_band_number_add_beam!=null)
                                    for (int i = (int)s2.first_band_number_add_beam; i <= s2.last_band_number_add_beam; i++)
                                    {                                       
                                        BSA_parameters.BSA3_band b = BSA_parameters.BSA3_band_return(s2.registrator_number, s2.modul_number, (int)s2.add_beam_number, i, out success, out error_text);
                                        if (!success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При попытке распознать в списке источников номер регистратора, модуля, луча или полосы произошла ошибка:");
                                            List_of_log_messages.Add(error_text);
                                            List_of_log_messages.Add("");
                                        }
                                        else
                                          bsa3_bands_add.Add(b);
                                    }
                                }

                                string source_name="";
                                string Name2 = "";
                                // Both result lines start with the same date prefix. Name2
                                // receives no source name from this code.
                                string Name1 = Servis.Date_for_print(d) + " ";
                                Name2 = Servis.Date_for_print(d) + " ";
                                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                        source = new Scintillating_source(day, a, d1, coordinate_year, Regime, median_filter_is_needed);
                                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                        source = new Scintillating_source(day, Regime, coordinate_year, s2.culmination_point, s2.general_beam_number, median_filter_is_needed);
                                }
                                if (BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16)
                                {
                                    if (Manual_file_selector_radioButton.Checked)
                                    {
                                        // For manual BSA3 selection, way_to_file_name holds the
                                        // directory of the first selected file. Candidate names
                                        // are joined to it before being matched against the
                                        // selection.
                                        way_to_file_name = way_to_file;

                                        if (cutting_from_alpha_and_delta_radioButton.Checked)
                                        {
                                            string file1, file2, file3, file4;
                                            Source.File_name_for_this_source(d, a, d1, coordinate_year, out file1, out file2, out file3, out file4, out success, out error_text);
                                            if (!success)
                                            {
                                                There_are_problems = true;
                                                List_of_log_messages.Add("При попытке найти, в каком файле должен располагаться источник " + s2.Name + " " + s2.Coordinates_for_print + " " + d.ToLongDateString() + " произошла ошибка:");
                                                List_of_log_messages.Add(error_text);
                                                List_of_log_messages.Add("переходим к следующему источнику");
                                                List_of_log_messages.Add("");
                                                continue;
                                            }

                                            // The source is cut only if one of the four candidate
                                            // files was actually selected. Otherwise the log names
                                            // all four and the source is skipped for this date.
                                            bool found = false;
                                            file1 = way_to_file_name + Path.DirectorySeparatorChar + file1;
                                            file2 = way_to_file_name + Path.DirectorySeparatorChar + file2;
                                            file3 = way_to_file_name + Path.DirectorySeparatorChar + file3;
                                            file4 = way_to_file_name + Path.DirectorySeparatorChar + file4;


                                            foreach (string ss in Settings.way_to_initial_file_mass.Select(Path.GetFullPath))
                                            {
                                                if (ss == file1 || ss == file2 || ss == file3 || ss == file4)
                                                {
                                                    found = true;
                                                    break;
                                                }
                                            }

                                            if (!found)
                                            {
                                                There_are_problems = true;
                                                List_of_log_messages.Add("Среди выбранных файлов не найдено файла наблюдений, из которого можно вырезать источник " + s2.Name + " " + s2.Coordinates_for_print + " за " + d.ToLongDateString());
                                                List_of_log_messages.Add("Файл должен иметь имя " + file1 + ", " + file2 + ", " + file3 + " или " + file4);
                                                List_of_log_messages.Add("Для удобства вы можете выбрать все файлы директории, нажав Ctrl+A");
                                                List_of_log_messages.Add("");

                                                continue;
                                            }

                                        }

                                    }

                                    if (Standart_way_radioButton.Checked)
                                    {
                                        double a0, d0;
                                        // The coordinates are precessed to the observation year
                                        // before the template is expanded. The precessed
                                        // declination then picks the directory. A template failure
                                        // stops the whole run, not just this source.
                                        Form1.Astrometry.Precess(a, d1, coordinate_year, d.Year, out a0, out d0, out success, out error_text);
                                        if (!success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При попытке вычислить координаты источника " + s2.Name + " " + s2.Coordinates_for_print);
                                            List_of_log_messages.Add("на " + d.Year + " г. произошла ошибка: ");
                                            List_of_log_messages.Add(error_text);
                                            List_of_log_messages.Add("Произведен переход к следующему источнику.");
                                            List_of_log_messages.Add("");
                                            continue;
                                        }
                                        way_to_file_name = Form1.BSA_parameters.Way_from_standart_way(Settings.standart_way, d0, d, out success, out error_text);
                                        if (!success)
                                        {
                                            MessageBox.Show("Template "+Settings.standart_way+" Can not convert to path: "+error_text);
                                            return;
                                        }
                                    }

                                    if (cutting_from_alpha_and_delta_radioButton.Checked)
                                    {
                                        BSA_parameters.Bands_from_declination(a, d1, d.Year, out bsa3_bands, out bsa3_bands_add, out success, out Logfile);
                                        if (!success)
                                        {
                                            List_of_log_messages.Add("При попытке определить, из каких полос вырезать источник "+ source_name+" за " + d.ToLongDateString() + " произошла ошибка:");
                                            List_of_log_messages.AddRange(Logfile);
                                            List_of_log_messages.Add("");
                                            continue;                                        
                                        }

                                        source = new Scintillating_source(way_to_file_name, d, hh, a, d1, bsa3_bands, bsa3_bands_add, Regime, median_filter_is_needed);
                                    }

                                    if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
                                    {

                                        // Band 1 of the general beam is requested only to check
                                        // that the registrator, module and beam numbers are
                                        // recognised. A failure skips the source.
                                        BSA_parameters.BSA3_band bb = BSA_parameters.BSA3_band_return(s2.registrator_number, s2.modul_number, s2.general_beam_number, 1, out success, out error_text);
                                        if (!success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При попытке распознать в списке источников номер регистратора, модуля или луча произошла ошибка:");
                                            List_of_log_messages.Add(error_text);
                                            List_of_log_messages.Add("");
                                            continue;
                                        }
                                        // точка кульминации задана в часовом файле этой даты - первом из выбранных файлов с датой d в имени; без выбранных файлов источник не вырезается
                                        FileInfo culmination_file = null;
                                        if (Settings.way_to_initial_file_mass != null)
                                            foreach (string ss in Settings.way_to_initial_file_mass)
                                                if (culmination_file == null && Path.GetFileName(ss).StartsWith(d.Day.ToString("d2") + d.Month.ToString("d2") + (d.Year - 2000).ToString("d2")))
                                                    culmination_file = new FileInfo(ss);
                                        source = new Scintillating_source(culmination_file, hh, s2.culmination_point, bsa3_bands, bsa3_bands_add, Regime, median_filter_is_needed);
                                    }
                                }

                                // The name fallback reads source.Name_B1950, so it depends on a
                                // source having been built in one of the branches above.
                                if (s2.Name != "")
                                    source_name = s2.Name;
                                else
                                    source_name = source.Name_B1950;

                                Name1 += source_name + " ";

                                if (!source.Source_is_cutted_from_general_band_set)
                                {
                                    There_are_problems = true;
                                    List_of_log_messages.Add("Источник ");
                                    List_of_log_messages.Add(source_name + " " + s2.Coordinates_for_print);
                                    List_of_log_messages.Add("не вырезан из файла с наблюдениями за " + d.ToLongDateString() + " по следуюшей причине:");

                                    error1 = source.Log_clone;
                                    
                                    foreach (string s in error1)
                                    {
                                        List_of_log_messages.Add(s);
                                    }
                                    List_of_log_messages.Add("Произведен переход ко следующему источнику.");
                                    List_of_log_messages.Add("");                                    
                                    Name1 += "error";
                                    error_sources.Add(Name1);
                                    continue;
                                }
                                else
                                {
                                    One_good_day = true;
                                    if (source.There_are_problems_in_general_band_set)
                                    {
                                        There_are_problems = true;
                                        List_of_log_messages.Add("При вырезании источника ");
                                        List_of_log_messages.Add(source_name + " " + s2.Coordinates_for_print);
                                        List_of_log_messages.Add("из файла за " + d.ToLongDateString() + " возникли проблемы:");

                                        error1 = source.Log_clone;
                                        
                                        foreach (string s in error1)
                                        {
                                            List_of_log_messages.Add(s);
                                        }
                                        List_of_log_messages.Add("");                                        
                                    }

                                    Source_processing(Source.General_or_add_band_set.general_band_set,source, source_name, subsun_point, elongation, ref Name1, Settings.way_to_result_directory, Settings.way_to_result_directory, out success, out Logfile);

                                    if (success)                                     
                                    {
                                       There_are_problems = true;
                                       List_of_log_messages.AddRange(Logfile);
                                       List_of_log_messages.Add("");                                       
                                    }

                                    if( ER.IsMatch(Name1)) 
                                        error_sources.Add(Name1);
                                    else 
                                        processed_sources.Add(Name1);



                                    // Calibration by rectangle and by sources follows the same
                                    // folder layout as in the search-all-files branch. It runs
                                    // here once per cut source and date.
                                    if (Calibration_yes_radioButton.Checked && Calibration_by_rectancle_checkBox.Checked)
                                    {
                                        string way_to_calibration_result = Settings.way_to_result_directory;
                                        
                                        if (Settings.directory_per_month)
                                        {
                                            string month = Astrometry.Months[source.observation_datetime_msk.Month];
                                            way_to_calibration_result += Path.DirectorySeparatorChar + month + "_" + source.observation_datetime_msk.Year;
                                        }
                                        way_to_calibration_result += Path.DirectorySeparatorChar + "Calibration_by_rectangle" + Path.DirectorySeparatorChar + Servis.Date_for_print(source.observation_datetime_msk);

                                        if (!Directory.Exists(way_to_calibration_result))
                                        Directory.CreateDirectory(way_to_calibration_result);

                                        Calibration_by_rectanle(hh,Rectangles,source, way_to_calibration_result, source_name, out success, out Logfile);
                                        
                                        if (success)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При калибровке по ступеньке источника " + source_name + " за " + source.observation_datetime_msk.ToLongDateString() + " возникли проблемы:");
                                            List_of_log_messages.AddRange(Logfile);
                                            List_of_log_messages.Add("");
                                        }
                                    }

                                    if (Calibration_yes_radioButton.Checked && Calibration_by_sources_checkBox.Checked)
                                    {
                                        string way_to_calibration_result = Settings.way_to_result_directory;
                                        if (Settings.directory_per_month)
                                        {
                                            string month = Astrometry.Months[source.observation_datetime_msk.Month];
                                            way_to_calibration_result += Path.DirectorySeparatorChar + month + "_" + source.observation_datetime_msk.Year;
                                        }
                                        way_to_calibration_result += Path.DirectorySeparatorChar + "Calibration_by_sources" + Path.DirectorySeparatorChar + Servis.Date_for_print(source.observation_datetime_msk);

                                        if (!Directory.Exists(way_to_calibration_result))
                                            Directory.CreateDirectory(way_to_calibration_result);

                                        bool calibration_problems;
                                        Calibration_by_sources(hh, source, source_name, way_to_calibration_result, out success, out calibration_problems, out Logfile);

                                        if (!success || calibration_problems)
                                        {
                                            There_are_problems = true;
                                            List_of_log_messages.Add("При калибровке по источникам источника " + source_name + " за " + source.observation_datetime_msk.ToLongDateString() + " возникли проблемы:");
                                            List_of_log_messages.AddRange(Logfile);
                                            List_of_log_messages.Add("");
                                        }
                                    }

                                    if (source.Source_is_cutted_from_add_band_set)
                                    {
                                        Source_processing(Source.General_or_add_band_set.add_band_set,source, source_name, subsun_point, elongation, ref Name2, Settings.way_to_result_directory, Settings.way_to_result_directory, out success, out Logfile);

                                        if (success)
                                        {
                                            There_are_problems = true;
                                            foreach (string s in Logfile)
                                            {
                                                List_of_log_messages.Add(s);
                                            }
                                        }

                                        if (ER.IsMatch(Name2))
                                            error_sources.Add(Name2);
                                        else
                                            processed_sources.Add(Name2);
                                    }

                                }
                            }
                        }

                    }

                    // This message concerns RK16 only. If no observation file was read in either
                    // the search or the date branches, the user is pointed to the log.
                    if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16 && !Log_to_file)
                        MessageBox.Show("No file has been processed. Make sure that the original data is selected correctly. For more information, see the log.");
                }
                
                ///////////////////
                /// Ввод массива
                ///////////////////        
                
                if(cutting_from_ready_array_radioButton.Checked)
                {   
                    Manual_source_cutting_Form Form=new Manual_source_cutting_Form();
                    // Cancel returns at once, so nothing is processed and the log is neither
                    // printed nor written.
                    if (Form.ShowDialog() != DialogResult.OK)
                        return; // «Отмена»: обрабатывать нечего

                    foreach (string s in Settings.way_to_initial_file_mass)
                    {
                        List<double> Signal_from_file;
                        string name = "";
                        FileInfo fff = new FileInfo(s);
                        string Name = fff.Name;
                        // A three-character extension is stripped, and "source_" is put in front.
                        // For example, "sig.txt" becomes "source_sig". A name with no dot in that
                        // position, such as "a.json", keeps its full form: "source_a.json".
                        if (Name.Length < 5 || Name[Name.Length - 4] != '.') name = Name;
                        else
                            name = Name.Substring(0, Name.Length - 4);
                        name = "source_" + name;

                        Servis.Reading_of_files(s, out Signal_from_file, out success, out error_text);

                        if (!success)
                        {
                            There_are_problems = true;
                            List_of_log_messages.Add("При попытке считать сигнал из файла " + s + " произошла ошибка: ");
                            List_of_log_messages.Add(error_text);
                        }
                        else
                        {
                            double[] sig = Signal_from_file.ToArray();
                            // A ready array is cut using the sample indexes and length stored in
                            // Settings from the manual cutting dialog.
                            Scintillating_source source = new Scintillating_source(sig, Settings.manual_left_zero_number, 
                                Settings.manual_right_zero_number,Settings.manual_center_number, Settings.manual_source_lenght_point,
                                null, 0.1, Regime, median_filter_is_needed);

                            // Problems are logged either way. Only a failed cut skips processing;
                            // a cut that merely had problems still continues.
                            if(source.There_are_problems_in_general_band_set)
                            {
                                There_are_problems=true;
                                if(!source.Source_is_cutted_from_general_band_set)
                                    List_of_log_messages.Add("При попытке вырезать источник из файла "+s+" произошла ошибка:");
                                else
                                    List_of_log_messages.Add("При вырезании источника из файла "+s+" возникли проблемы:");
                                string[] temp=source.Log_clone;

                                foreach(string s1 in temp)
                                {
                                    List_of_log_messages.Add(s1);
                                }
                                List_of_log_messages.Add("");

                                if(!source.Source_is_cutted_from_general_band_set)
                                    continue;
                            }

                            One_good_day = true;

                            // In array mode the result line starts empty, with no date prefix.
                            string Name1 = "";                            

                            Source_processing(Source.General_or_add_band_set.general_band_set, source, name, null, null, ref Name1, Settings.way_to_result_directory, Settings.way_to_result_directory, out success, out Logfile);

                            if(success)
                            {
                                There_are_problems=true;
                                foreach(string buff in Logfile)
                                {
                                    List_of_log_messages.Add(buff);
                                }
                                List_of_log_messages.Add("");
                            }

                            if (ER.IsMatch(Name1))
                                error_sources.Add(Name1);
                            else
                                processed_sources.Add(Name1);
                        }
                    }
                }

                // out_file.txt holds the legend lines, a blank line, the Title header, and then
                // one line per processed source.
                string way_to_error_info=Settings.way_to_result_directory+Path.DirectorySeparatorChar+"out_file.txt";

                // File.Delete does nothing when the file is absent. The directory itself was
                // created earlier in this method.
                File.Delete(way_to_error_info); //удаление старого файла, если такой был

                StreamWriter SW = new StreamWriter(way_to_error_info);
                foreach (string s in out_file_names)
                {
                    SW.WriteLine(s);
                }
                SW.WriteLine();
                SW.WriteLine(Title);

                foreach(string s in processed_sources)			
                    SW.WriteLine(s);

                SW.Close();

                way_to_error_info = Settings.way_to_result_directory + Path.DirectorySeparatorChar + "error_file.txt";

                File.Delete(way_to_error_info); //удаление старого файла, если такой был

                // error_file.txt is always recreated. It stays empty unless some source line was
                // sorted into error_sources, in which case it gets the same legend and header as
                // out_file.txt.
                SW = new StreamWriter(way_to_error_info);

                if (error_sources.Count>0)
                {
                    foreach (string s in out_file_names)
                    {
                        SW.WriteLine(s);
                    }
                    SW.WriteLine();
                    SW.WriteLine(Title);

                    foreach (string s in error_sources)
                        SW.WriteLine(s);
                }
                SW.Close();

                // This check covers all three cutting modes. One_good_day is set only after a
                // successful general-band-set cut.
                if (!One_good_day)
                    MessageBox.Show("No source was cut. Make sure that the original data is selected correctly. For more information, see the log.");
            }
            #endregion

            // CME tracing uses the Sun data loaded earlier, because this regime always builds SS.
            if(CME_tracing_radioButton.Checked)
            {
                if (Paraneter_count_checkBox.Checked)
                {
                    Scint_indexes_for_ejection_tracing_3(SS, out success, out Arg);
                    List_of_log_messages.AddRange(Arg);
                }
                // If the form was closed during the parameter step, the method stops here, before
                // map drawing and before the log is printed.
                if (IsDisposed)
                    return;
                if (Map_drawing_checkBox.Checked)
                    Maps.Map_draw(out There_are_problems, List_of_log_messages);
            }

            if (CME_velocity_radioButton.Checked)
            {
                // The velocity fit runs first, then the arrival prediction. Each resets
                // There_are_problems through its out parameter and adds a summary line to the log
                // when it reports trouble.
                MNK_velocity(out There_are_problems, List_of_log_messages);
                if (There_are_problems)
                    List_of_log_messages.Add("При построении прямых скорости от элонгации возникли проблемы.");
                Arrival_predicition_1au_min_sin_e_on_V(out There_are_problems, List_of_log_messages);
                if (There_are_problems)
                    List_of_log_messages.Add("При прогнозе прихода на 1 а.е. возникли проблемы.");
            }

            #region Другие действия над источниками
            // This branch reads sources.txt itself rather than reusing the list loaded for
            // cutting, because the cutting block does not run in this regime.
            if(Others_radioButton.Checked)
            {
                ///////////
                ///Считывание файла с координатами. НЕ ФОРМЫ!!!!!
                //////////

                string[] args;
                Servis.Reading_of_files(Settings.way_to_exe_file_directory+Path.DirectorySeparatorChar+"sources.txt",out args,out success,out error_text);

                if(!success)
                {						
                    MessageBox.Show("The sources.txt file containing the list of sources to be processed was not found. Make sure that the file has the correct name and is in the same directory as the executable file of the program.");
                    return;
                }

                List<Source.Source_workpiece> Sources_from_file= Workpiece_collection_from_string_array(args);

                List<string> error=new List<string>();
                bool Some_problems_processed1=false; 
                bool Some_problems_processed2=false; 
                bool No_problem_were_encountered=false;


                List<string> precessed=null;
                // Precession runs from Settings.coordinate_year to the year of the first
                // observation date. The result file is written only when the calculation was
                // requested and returned lines.
                if(Others_precess_count_checkBox.Checked)
                    precessed=Form1.Astrometry.Precession_source_collection(Sources_from_file,Settings.coordinate_year,Settings.first_observation_date.Year,out Some_problems_processed1,out error);
                if(precessed!=null)
                    File.WriteAllLines(Settings.way_to_result_directory+Path.DirectorySeparatorChar+"precession.txt",precessed);

                if(error.Count>0)
                {
                    List_of_log_messages.Add("БЛОГ ВЫЧИСЛЕНИЯ ПРЕЦЕССИИ.");
                    List_of_log_messages.Add("");
                    foreach(string s in error)
                    {
                        List_of_log_messages.Add(s);
                    }
                    List_of_log_messages.Add("КОНЕЦ БЛОГА ВЫЧИСЛЕНИЯ ПРЕЦЕССИИ.");
                }

                // Elongation is computed for every date between the first and last observation
                // dates, using the Sun directory next to the executable. This method writes its
                // own output into the result directory.
                if(Others_elongation_count_checkBox.Checked)
                    Form1.Astrometry.Elongation_source_collection(Sources_from_file,Settings.coordinate_year,
                    Settings.first_observation_date,Settings.last_observation_date,
                    Settings.way_to_exe_file_directory+Path.DirectorySeparatorChar+"Sun",Settings.way_to_result_directory,out Some_problems_processed2,out error);

                if(error.Count>0)
                {
                    List_of_log_messages.Add("БЛОГ ВЫЧИСЛЕНИЯ ЭЛОНГАЦИИ.");
                    List_of_log_messages.Add("");
                    foreach(string s in error)
                    {
                        List_of_log_messages.Add(s);
                    }
                    List_of_log_messages.Add("КОНЕЦ БЛОГА ВЫЧИСЛЕНИЯ ЭЛОНГАЦИИ.");
                }

                // Culmination time and nearest beams or bands are reported for each source and
                // date. The output is grouped into one file per date, or one file per source,
                // depending on the radio button.
                if(Count_culmination_and_beam_checkBox.Checked)
                {
                    DateTime m1;
                    string m2;
                    string m3;
                    double S;
                    BSA_parameters.BSA3_band m4;
                    BSA_parameters.BSA3_band m5;
                    BSA_parameters.BSA3_band m6;

                    int m7;
                    int m8;
                    double m9 , m10;
                    double m11;

                    if(Others_by_dates_radioButton.Checked)
                    {   

                        // Inclusive loop over the stored observation range. Each date produces a
                        // file named after the printed date, with a block of lines for each
                        // source.
                        for(DateTime d=Settings.first_observation_date;d<=Settings.last_observation_date;d=d.AddDays(1))
                        {   
                            List<string> to_file=new List<string>();
                            foreach (Source.Source_workpiece so in Sources_from_file)
                            {
                                Form1.Astrometry.Culmination_time_and_beam_source(
                                    so.A_h * 3600 + so.A_m * 60 + so.A_s, 
                                    so.D_degrees * 3600 + so.D_min * 60 + so.D_s, 
                                    Settings.coordinate_year,
                                    d,
                                    out m1,out m2, out m3,out m4, out m5, out m6, out m7, out m8, out m9, out m10, out m11,
                                    out success, out error_text);
                                // A failed calculation is recorded in the error list for this
                                // block and skips only that source on that date.
                                if(!success)
                                {
                                    error.Add("При попытке определить номер луча и момент кульминации источника " + so.Name + " на "+d.ToLongDateString()+" произошла ошибка:");
                                    error.Add(error_text);
                                    error.Add("");
                                    continue;
                                }

                                // A null value in m3 is printed as the "none" word.
                                if(m3==null)
                                    m3="нет";
                                to_file.Add(so.Name);
                                to_file.Add("Кульминация мск: "+m1.ToShortTimeString());


                                string s="";
                                string s2="";

                                if(BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    // For RK16 the ratio divides m10 by m9. For other types it
                                    // divides m11 by m9. The result is printed with one decimal,
                                    // and anything above 100 is shown as ">100".
                                    S=m10/m9;
                                    s="Основной луч: "+m7.ToString("d2");
                                    s2=" основному лучу, чем к дополнительному.";
                                }
                                else
                                {
                                    S=m11/m9;
                                    s2=" ближайшей полосе, чем к ближайшей полосе следующего луча.";
                                    s="Ближайшая полоса: "+m4.registrator_number+" регистратор "+m4.modul_number+" модуль "+m4.beam_number.ToString("d2")+" луч "+m4.band_number.ToString("d2")+"полоса";
                                }
                                to_file.Add(s);

                                if(BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    s="Дополнительный луч: "+m8.ToString("d2");
                                    to_file.Add(s);
                                }
                                else
                                {
                                    s = "Следующая полоса: "+m5.registrator_number+" регистратор "+m5.modul_number+" модуль "+m5.beam_number.ToString("d2")+" луч "+m5.band_number.ToString("d2")+"полоса";						
                                    to_file.Add(s);
                                    // The difference m10 minus m9 is divided by 60 and printed
                                    // with two decimals. For example, 1200 prints as 20.00.
                                    double right_zero=(m10-m9)/60;
                                    to_file.Add("Расстояние между полосами " + right_zero.ToString("f2")+"угл. мин.");

                                    if(m4.beam_number==m5.beam_number)
                                        s = "Ближайшая полоса следующего луча: "+m6.registrator_number+" регистратор ";
                                    s += m6.modul_number+" модуль "+m6.beam_number.ToString("d2")+" луч "+m6.band_number.ToString("d2")+"полоса";
                                    to_file.Add(s);

                                }

                                // Values above 100 collapse to a fixed ">100" label, so huge
                                // ratios never print as long numbers.
                                string q=S.ToString("f1");
                                if (S>100) q=">100";
                                to_file.Add("Источник в "+q+" раз(а) ближе к"+s2);

                                to_file.Add("Основной файл: "+m2);
                                to_file.Add("Дополнительный файл: "+m3);
                                to_file.Add("");					
                            }

                            // The old file is deleted and a new writer opened. If either fails,
                            // the date is logged and skipped, and the next date continues.
                            StreamWriter SW=null;
                            string filename=Settings.way_to_result_directory+Path.DirectorySeparatorChar+Servis.Date_for_print(d)+".txt";
                            try
                            {	
                                File.Delete(filename);
                                SW = new StreamWriter(filename);
                            }
                            catch
                            {
                                List_of_log_messages.Add("Не удалось получить доступ к файлу "+filename+". Возможно, он был занят другим процессом или указан неверный путь.");
                                continue;
                            }
                            SW.WriteLine("Данные на " + d.ToLongDateString());
                            SW.WriteLine();

                            foreach(string s2 in to_file)
                                SW.WriteLine(s2);
                            SW.Close();
                            to_file=null;
                            No_problem_were_encountered=true;
                        }

                    }
                    else
                    {
                        // Per-source layout: each source gets a file named after it, with a block
                        // for each date in the range.
                        foreach(Source.Source_workpiece so in Sources_from_file)
                        {	
                            List<string> to_file=new List<string>();
                            for (DateTime d = Settings.first_observation_date; d <= Settings.last_observation_date; d = d.AddDays(1))
                            {
                                Form1.Astrometry.Culmination_time_and_beam_source(
                                    so.A_h*3600 + so.A_m*60 + so.A_s, 
                                    so.D_degrees*3600 + so.D_min*60 + so.D_s,
                                    Settings.coordinate_year,
                                    d,
                                    out m1,out m2, out m3,out m4, out m5, out m6, out m7, out m8, out m9, out m10, out m11,
                                    out success, out error_text);

                                if(!success)
                                {
                                    error.Add("При попытке определить номер луча и момент кульминации источника " + so.Name + " на "+d.ToLongDateString()+" произошла ошибка:");
                                    error.Add(error_text);
                                    error.Add("");
                                    continue;
                                }
                                if (m3 == null)
                                    m3 = "нет";
                                to_file.Add(d.ToLongDateString());
                                to_file.Add("Кульминация мск: "+m1.ToShortTimeString());


                                string s="";
                                string s2="";

                                if(BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    S=m10/m9;
                                    s="Основной луч: "+m7.ToString("d2");
                                    s2=" основному лучу, чем к дополнительному.";
                                }
                                else
                                {
                                    S=m11/m9;
                                    s2=" ближайшей полосе, чем к ближайшей полосе следующего луча.";
                                    s="Ближайшая полоса: "+m4.registrator_number+" регистратор "+m4.modul_number+" модуль "+m4.beam_number.ToString("d2")+" луч "+m4.band_number.ToString("d2")+"полоса";
                                }
                                to_file.Add(s);

                                if(BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16)
                                {
                                    s="Дополнительный луч: "+m8.ToString("d2");
                                    to_file.Add(s);
                                }
                                else
                                {
                                    s = "Следующая полоса: "+m5.registrator_number+" регистратор "+m5.modul_number+" модуль "+m5.beam_number.ToString("d2")+" луч "+m5.band_number.ToString("d2")+"полоса";						
                                    to_file.Add(s);
                                    double right_zero=(m10-m9)/60;
                                    to_file.Add("Расстояние между полосами " + right_zero.ToString("f2")+"угл. мин.");

                                    if(m4.beam_number==m5.beam_number)
                                        s = "Ближайшая полоса следующего луча: "+m6.registrator_number+" регистратор ";
                                    s += m6.modul_number+" модуль "+m6.beam_number.ToString("d2")+" луч "+m6.band_number.ToString("d2")+"полоса";
                                    to_file.Add(s);
                                }

                                string q=S.ToString("f1");
                                if (S>100) q=">100";

                                to_file.Add("Источник в "+q+" раз(а) ближе к"+s2);
                                to_file.Add("Основной файл: "+m2);
                                to_file.Add("Дополнительный файл: "+m3);
                                to_file.Add("");					
                            }

                            StreamWriter SW=null;
                            // The file name is the source name as given in sources.txt. Two
                            // entries with the same name write the same file, and the later one
                            // replaces the earlier.
                            string filename=Settings.way_to_result_directory+Path.DirectorySeparatorChar+so.Name+".txt";
                            try
                            {
                                File.Delete(filename);
                                SW = new StreamWriter(filename);
                            }
                            catch
                            {
                                List_of_log_messages.Add("Не удалось получить доступ к файлу "+filename+". Возможно, он был занят другим процессом или указан неверный путь.");
                                continue;
                            }

                            SW.WriteLine("Данные по "+so.Name);
                            SW.WriteLine();

                            foreach(string s2 in to_file)
                                SW.WriteLine(s2);
                            SW.Close();
                            to_file=null;
                            No_problem_were_encountered=true;
                        }
                    }


                    // Culmination errors are wrapped between begin and end markers, so they stand
                    // apart in the log.
                    if(error.Count>0)
                    {
                        List_of_log_messages.Add("БЛОГ ВЫЧИСЛЕНИЯ ТОЧКИ КУЛЬМИНАЦИИ И НОМЕРА ЛУЧА.");
                        List_of_log_messages.Add("");
                        foreach(string s in error)
                        {
                            List_of_log_messages.Add(s);
                        }
                        List_of_log_messages.Add("КОНЕЦ БЛОГА ВЫЧИСЛЕНИЯ ТОЧКИ КУЛЬМИНАЦИИ И НОМЕРА ЛУЧА.");
                        List_of_log_messages.Add("");
                    }
                }

                success = Some_problems_processed1 || Some_problems_processed2 || No_problem_were_encountered;
            }
            #endregion


            // The collected log is printed once here for every regime that reaches the end. Early
            // returns above skip this call.
            Servis.Log_print(List_of_log_messages);

            string message = "Program completed successfully";
            // Any log entry at all, including informational lines passed through from helper
            // calls, switches the final message to the "with problems" text.
            if (List_of_log_messages.Count > 0)
                message = "The program is executed, but with some data there were problems. For more information, see the log.";

            MessageBox.Show(message);
        }
    }
}
