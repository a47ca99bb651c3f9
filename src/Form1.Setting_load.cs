/*
 * Reads the saved settings file and pushes its values into the main form: plain values go into the
 * static Settings holder, and choices go straight into the form's radio buttons, check boxes, text
 * boxes and list boxes. Setting_load gets all lines at once through Servis.Reading_of_files. It
 * takes the theoretical spectra directory in a first pass, then tests each line in a second pass
 * against a long series of key patterns, so for a repeated key the last matching line wins.
 * Form1_Load calls Setting_load first and then checks a default button in five radio groups left
 * with nothing checked. It then copies stored dates into the date boxes and finally sets the
 * loaded flag.
 */
using System;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Drawing.Imaging;

namespace bsaips
{     
    public partial class Form1 : System.Windows.Forms.Form
    {       
        /// <summary>
        /// Keys are found by case-sensitive substring search with Regex.IsMatch, so a key may sit
        /// anywhere in a line and a line may carry extra text. A key absent from the file leaves
        /// its control or Settings field as it was before the call. Parse and index failures inside
        /// try blocks are swallowed, which also keeps the previous value. The band list index is
        /// only stored during the loop and applied after it, behind a range check.
        /// </summary>
        internal void Setting_load()
        {
            // Set by Servis.Reading_of_files; when it is false the only effect below is a message
            // box, and the method goes on to walk SettingArray.
            bool controle;
            string way;
            string[] parameters_mean;
            // Separator for values without spaces, such as numbers, dates and short text fields.
            // With RemoveEmptyEntries, any run of tabs or spaces between key and value counts as
            // one gap.
            char[] spaser = { '\t', ' ' };
            // Separator for directory paths, which may contain spaces; only tabs split them, so
            // such a line needs a tab between key and path.
            char[] tbulation_only = { '\t' };
            string[] SettingArray;

            // Reading of general form settings            

            Servis.Reading_of_files("settings", out SettingArray, out controle, out way);

            // Only informs the user; the method does not return here.
            if (controle == false)
                MessageBox.Show("Settings file not found");

            // Shared by every yes/no setting below. It matches lowercase yes anywhere in the line,
            // so Yes or YES does not count, and any other value reads as no.
            Regex yes = new Regex("yes");

            // Way to theoretical spectra direstory:

            Regex word = new Regex("way_to_theoretical_spectra_directory");

            // First pass, for the theoretical spectra directory only. It stops at the first line
            // holding the key, whether or not that path is usable, so later lines with the same
            // key are never looked at.
            foreach (string SettingArrayELement in SettingArray)
                if (word.IsMatch(SettingArrayELement))
                {
                    // Example: the key, a tab, then a path with spaces gives two tokens, and the
                    // path stays whole in parameters[1].
                    string[] parameters = SettingArrayELement.Split(tbulation_only, StringSplitOptions.RemoveEmptyEntries);

                    string path = "";

                    // A line with the key but no tab-separated value yields one token; indexing it
                    // throws.
                    try
                    {
                        path = parameters[1];
                    }
                    catch
                    {
                        // This break leaves the whole first pass, so a malformed first key line
                        // keeps any later well-formed one from being read, and the setting is
                        // unchanged.
                        break;
                    }

                    // The path is accepted only if the directory exists when the form loads;
                    // otherwise Settings keeps whatever it held before.
                    if (Directory.Exists(path))
                        Settings.way_to_theoretical_spectra_directory = path;

                    break;
                }


            // Reading setting wariables:

            foreach (string SettingArrayELement in SettingArray)            
            {
                // Reading numerical wariable_of_BSA

                // manual_left_zero_number

                word = new Regex("manual_left_zero_number");

                // Second pass: every line runs through every key test in this loop body, so line
                // order only matters when a key repeats. Example: manual_left_zero_number followed
                // by spaces and 12 splits into two tokens and stores 12.
                if (word.IsMatch(SettingArrayELement))
                {
                    parameters_mean = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    // A missing value, a non-numeric one or one outside the Int32 range throws in
                    // the indexer or in Int32.Parse; the empty catch keeps the old Settings value.
                    try
                    {
                        Settings.manual_left_zero_number = Int32.Parse(parameters_mean[1]);
                    }
                    catch
                    {

                    }
                }



                // manual_right_zero_number

                word = new Regex("manual_right_zero_number");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Same token rule as the left zero number: only the second token is parsed,
                    // and any further tokens on the line are ignored.
                    parameters_mean = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        Settings.manual_right_zero_number = Int32.Parse(parameters_mean[1]);
                    }
                    catch
                    {

                    }
                }



                // manual_center_number

                word = new Regex("manual_center_number");

                if (word.IsMatch(SettingArrayELement))
                {
                    parameters_mean = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        Settings.manual_center_number = Int32.Parse(parameters_mean[1]);
                    }
                    catch
                    {

                    }
                }



                // manual_source_lenght_point

                word = new Regex("manual_source_lenght_point");

                // Read the same way as the three numbers above, with the same silent fallback to
                // the previous value.
                if (word.IsMatch(SettingArrayELement))
                {
                    parameters_mean = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        Settings.manual_source_lenght_point = Int32.Parse(parameters_mean[1]);
                    }
                    catch
                    {

                    }
                }



                // standart_way

                word = new Regex("standart_way");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Split on tabs only, like the spectra directory, so the path may contain
                    // spaces; unlike that directory, it is stored without checking that it exists.
                    parameters_mean = SettingArrayELement.Split(tbulation_only, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        Settings.standart_way = parameters_mean[1];
                    }
                    catch
                    {

                    }
                }



                // initial_directory_for_data_file_open_file_dialog

                word = new Regex("initial_directory_for_data_file_open_file_dialog");

                if (word.IsMatch(SettingArrayELement))
                {
                    // The text after the tab is stored as it stands, with no existence check on
                    // the folder.
                    parameters_mean = SettingArrayELement.Split(tbulation_only, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        Settings.initial_directory_for_data_file_open_file_dialog = parameters_mean[1];
                    }
                    catch
                    {

                    }
                }



                // way_to_result_directory

                word = new Regex("way_to_result_directory");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Same tab rule; the result directory is taken as text and is not checked
                    // here.
                    parameters_mean = SettingArrayELement.Split(tbulation_only, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        Settings.way_to_result_directory = parameters_mean[1];
                    }
                    catch
                    {

                    }
                }



                // first_observation_date

                word = new Regex("first_observation_date");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Dates are split on spaces or tabs and read as day, month and year, in that
                    // order, from tokens 1 to 3.
                    parameters_mean = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        int day, month, year;

                        day = Int32.Parse(parameters_mean[1]);
                        month = Int32.Parse(parameters_mean[2]);
                        year = Int32.Parse(parameters_mean[3]);

                        // DateTime throws ArgumentOutOfRangeException for impossible parts, such
                        // as day 31 with month 4 or month 13. The catch swallows it and the
                        // earlier date stays in Settings.
                        Settings.first_observation_date = new DateTime(year, month, day);
                    }
                    catch
                    {

                    }
                }



                // last_observation_date

                word = new Regex("last_observation_date");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Same day, month, year order as the first date; the two dates are read
                    // independently of each other.
                    parameters_mean = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    try
                    {
                        int day, month, year;

                        day = Int32.Parse(parameters_mean[1]);
                        month = Int32.Parse(parameters_mean[2]);
                        year = Int32.Parse(parameters_mean[3]);

                        Settings.last_observation_date = new DateTime(year, month, day);
                    }
                    catch
                    {

                    }
                }



                // Reading of GeneralForm Radiobuttons and Checkboxes state

                // Data_type_groupBox

                word = new Regex("Data_type_groupBox");

                // Precedence decides the choice: RK16 is tested before long_data, and any other
                // value, including none, selects the short data button.
                if (word.IsMatch(SettingArrayELement))
                {
                    Regex learning = new Regex("RK16");

                    if (learning.IsMatch(SettingArrayELement))
                        RK16_radioButton.Checked = true;
                    else
                    {
                        learning = new Regex("long_data");

                        if (learning.IsMatch(SettingArrayELement))
                            Long_data_radioButton.Checked = true;
                        else
                            Short_data_radiobutton.Checked = true;
                    }
                }




                // Regime_groupBox             

                word = new Regex("Regime_groupBox");

                // Tested in the order CME_tracing, CME_velocity, Othets_actions. A line with none
                // of these selects the cutting and processing button. Only the text Othets_actions
                // selects the Others button.
                if (word.IsMatch(SettingArrayELement))
                {
                    Regex learning_1 = new Regex("CME_tracing");
                    Regex learning_2 = new Regex("CME_velocity");
                    Regex learning_3 = new Regex("Othets_actions");

                    if (learning_1.IsMatch(SettingArrayELement))
                        CME_tracing_radioButton.Checked = true;
                    else if (learning_2.IsMatch(SettingArrayELement))
                        CME_velocity_radioButton.Checked = true;
                    else if (learning_3.IsMatch(SettingArrayELement))
                        Others_radioButton.Checked = true;
                    else
                        Cutting_and_processing_sourse_radioButton.Checked = true;
                }



                // source_cutting_mode_selector

                word = new Regex("source_cutting_mode_selector");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Checked in the order shown; a value containing neither text falls back to
                    // the alpha and delta button.
                    Regex dopl = new Regex("cutting_from_culmination_point_and_beam_number");
                    Regex dop2 = new Regex("cutting_from_ready_array");

                    if (dopl.IsMatch(SettingArrayELement))
                        cutting_from_culmination_point_and_beam_number_radioButton.Checked = true;
                    else if (dop2.IsMatch(SettingArrayELement))
                        cutting_from_ready_array_radioButton.Checked = true;
                    else
                        cutting_from_alpha_and_delta_radioButton.Checked = true;
                }



                // source_list_containts_names

                word = new Regex("source_list_containts_names");

                // Unlike the yes-only boxes further down, this form also clears the box when the
                // line lacks yes.
                if (word.IsMatch(SettingArrayELement))
                    source_name_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // coordinate_year

                word = new Regex("coordinate_year");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Takes the first run of four digits anywhere in the line, and the key holds
                    // no digits. A value of 2000 fills the box with 2000, a value of 12345 gives
                    // 1234, and a line with fewer than four digits in a row leaves the box
                    // untouched.
                    Regex year = new Regex(@"\d\d\d\d");
                    Match nmatch = year.Match(SettingArrayELement);

                    if (nmatch.Success)
                        coordinate_year_textBox.Text = nmatch.ToString();
                }



                // Band_number_ListBox_SelectedIndex

                word = new Regex("Band_number_ListBox_SelectedIndex");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Takes the first run of digits of any length, and the key holds none, so a
                    // value of 3 stores 3. A minus sign is not part of \d, so -2 stores 2. The
                    // result goes to Settings, not to the list box.
                    Regex index = new Regex(@"\d+");
                    Match nmatch = index.Match(SettingArrayELement);

                    if (nmatch.Success)
                    {
                        string temp = nmatch.ToString();
                        Settings.Band_number_ListBox_SelectedIndex = Int32.Parse(temp);
                    }
                }



                // Svertka_regime

                word = new Regex("Svertka_regime");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Matches a single digit only, so the index read is 0 to 9, and a value of 12
                    // yields 1. It is set on the list box at once.
                    Regex index = new Regex(@"\d");
                    Match nmatch = index.Match(SettingArrayELement);

                    if (nmatch.Success)
                    {
                        string temp = nmatch.ToString();
                        Svertka_regime_listBox.SelectedIndex = Int32.Parse(temp);
                    }
                }



                // Way_selector

                word = new Regex("Way_selector");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Any line containing Standart_way selects the standard way; anything else,
                    // including an empty value, selects manual file choice.
                    Regex dopl = new Regex("Standart_way");

                    if (dopl.IsMatch(SettingArrayELement))
                        Standart_way_radioButton.Checked = true;
                    else
                        Manual_file_selector_radioButton.Checked = true;
                }



                // Data_selector

                word = new Regex("Data_selector");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Search_of_source_in_all_files is tested before Dates_from_file; a line with
                    // neither selects date choice from the form.
                    Regex dopl = new Regex("Search_of_source_in_all_files");
                    Regex dopl_1 = new Regex("Dates_from_file");

                    if (dopl.IsMatch(SettingArrayELement))
                        Search_of_source_in_all_files_radioButton.Checked = true;
                    else
                    {
                        if (dopl_1.IsMatch(SettingArrayELement))
                            Dates_from_file_radioButton.Checked = true;
                        else
                            File_selector_by_date_from_form_radioButton.Checked = true;
                    }
                }




                // Reading of source cutting settings

                // Flux_checkBox

                word = new Regex("Count_flux");

                // The Count_ keys in this block only ever switch a box on. A line without yes
                // leaves the box in its earlier state, so the file cannot clear these boxes.
                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Flux_checkBox.Checked = true;


                // Classic_scint_index_checkBox

                word = new Regex("Count_Classic_scint_index");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Classic_scint_index_checkBox.Checked = true;


                // Count_Scint_index_from_partial_fragment

                word = new Regex("Count_Scint_index_from_partial_fragment");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Scint_index_from_partial_fragment_checkBox.Checked = true;


                // Count_Scint_index_from_power_spectrum

                word = new Regex("Count_Scint_index_from_power_spectrum");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Scint_index_from_power_spectrum_checkBox.Checked = true;


                // Count_Assimetry_coefficient

                word = new Regex("Count_Assimetry_coefficient");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Assimetry_coefficient_checkBox.Checked = true;


                // Count_Size_and_turbulence_index

                word = new Regex("Count_Size_and_turbulence_index");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Size_and_turbulence_index_checkBox.Checked = true;


                // Size_and_turbulence_index_groupBox

                word = new Regex("Size_and_turbulence_index_groupBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Angle_size selects the angle size button; any other value selects the
                    // turbulence index button.
                    Regex dopl = new Regex("Angle_size");

                    if (dopl.IsMatch(SettingArrayELement))
                        Angle_size_radioButton.Checked = true;
                    else
                        Turbulence_index_radioButton.Checked = true;
                }



                // Writing_of_source

                word = new Regex("Writing_of_source");

                // Writing, spectrum file and picture boxes follow the same yes-only rule as the
                // Count_ keys.
                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Writing_of_source_checkBox.Checked = true;


                // Spectr_to_file

                word = new Regex("Spectr_to_file");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Spectr_to_file_checkBox.Checked = true;


                // Picture_of_source

                word = new Regex("Picture_of_source");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Picture_of_source_checkBox.Checked = true;


                // Picture_of_sourse_groupBox

                word = new Regex("Picture_of_sourse_groupBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // The key reads Picture_of_sourse_groupBox, and only a value containing
                    // Picture_height_from_sourcse picks height from source; anything else picks
                    // height from signal.
                    Regex dopl = new Regex("Picture_height_from_sourcse");

                    if (dopl.IsMatch(SettingArrayELement))
                        Picture_height_from_sourcse_radioButton.Checked = true;
                    else
                        Picture_height_from_signal_radioButton.Checked = true;
                }



                // Source_part_in_picture                

                word = new Regex("Source_part_in_picture");

                if (word.IsMatch(SettingArrayELement))
                {
                    // The second token is copied as text without any numeric check; a line holding
                    // only the key leaves the box as it was.
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Source_part_in_picture_textBox.Text = temp[1];
                }



                // Reading of spectrum drowing settings

                // Marking_checkBox

                word = new Regex(@"^Marking\s");

                // Anchored to the start of the line and requiring whitespace after the word. This
                // keeps the line Marking_spectrum_fragment_checkBox, which also contains Marking,
                // from setting this box.
                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Marking_checkBox.Checked = true;


                // Spectr_drowing

                word = new Regex("Spectr_drowing");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Spectr_drowing_checkBox.Checked = true;


                // Type_parameter_groupBox

                word = new Regex("Type_parameter_groupBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Tested in the order listed. Classic_scint_index is both the first test and
                    // the fallback, so an unknown value also ends on the classic button.
                    Regex dopl = new Regex("Classic_scint_index");
                    Regex dopl_1 = new Regex("Scint_index_from_fragments");
                    Regex dopl_2 = new Regex("Scint_index_from_spectrum");
                    Regex dopl_3 = new Regex("Jan");
                    Regex dopl_4 = new Regex("Kelvin");

                    if (dopl.IsMatch(SettingArrayELement))
                        Classic_scint_index_radioButton.Checked = true;
                    else if (dopl_1.IsMatch(SettingArrayELement))
                        Scint_index_from_fragments_radioButton.Checked = true;
                    else if (dopl_2.IsMatch(SettingArrayELement))
                        Scint_index_from_spectrum_radioButton.Checked = true;
                    else if (dopl_3.IsMatch(SettingArrayELement))
                        Jan_radioButton.Checked = true;
                    else if (dopl_4.IsMatch(SettingArrayELement))
                        Kelvin_radioButton.Checked = true;
                    else
                        Classic_scint_index_radioButton.Checked = true;
                }



                // Type_relation_groupBox

                word = new Regex("Type_relation_groupBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Ratio is tested first and is also the fallback, so only a value containing
                    // Difference without Ratio selects the difference button.
                    Regex dopl = new Regex("Ratio");
                    Regex dopl_1 = new Regex("Difference");

                    if (dopl.IsMatch(SettingArrayELement))
                        Ratio_radioButton.Checked = true;
                    else if (dopl_1.IsMatch(SettingArrayELement))
                        Difference_radioButton.Checked = true;
                    else
                        Ratio_radioButton.Checked = true;
                }



                // Paraneter_count_checkBox



                word = new Regex("Paraneter_count");

                // From here on most yes/no keys assign the result of the yes test, so a missing
                // yes clears the box as well as the absence of the key leaving it alone.
                if (word.IsMatch(SettingArrayELement))
                    Paraneter_count_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Map_drawing_checkBox

                word = new Regex("Map_drawing");

                if (word.IsMatch(SettingArrayELement))
                    Map_drawing_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Reading of list reading settings
                // Event_checkBox

                word = new Regex("Event_marking");

                if (word.IsMatch(SettingArrayELement))
                    Event_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Min_source_quantity_for_event_textBox

                word = new Regex("Min_source_quantity_for_event");

                // Copied as given, with no numeric check in this method.
                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Min_source_quantity_for_event_textBox.Text = temp[1];
                }



                // Manual_source_choise          

                word = new Regex("Manual_source_choise");

                if (word.IsMatch(SettingArrayELement))
                    Manual_source_choise_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Automatic_source_select

                word = new Regex("Automatic_source_select");

                if (word.IsMatch(SettingArrayELement))
                    Automatic_source_select_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Elong_limit

                word = new Regex("Elong_limit");

                if (word.IsMatch(SettingArrayELement))
                    Elong_limit_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Min_elong

                word = new Regex("Min_elong");

                // Min and max elongation are read independently of each other; this method does
                // not compare them.
                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Min_elong_textBox.Text = temp[1];
                }



                // Max_elong

                word = new Regex("Max_elong");

                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Max_elong_textBox.Text = temp[1];
                }



                // Red_checkBox

                word = new Regex("Red_checkBox");

                // Each colour has an enable box, one or two limit text boxes and a marker box. The
                // boxes are set both ways by yes, and each text box takes the second token when
                // there is one.
                if (word.IsMatch(SettingArrayELement))
                    Red_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Red_textBox

                word = new Regex("Red_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Red_textBox.Text = temp[1];
                }



                // Red_is_marker

                word = new Regex("Red_is_marker");

                if (word.IsMatch(SettingArrayELement))
                    Red_is_marker_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Black_checkBox

                word = new Regex("Black_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    Black_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Black_textBox

                word = new Regex("Black_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Black_textBox.Text = temp[1];
                }



                // Black_is_marker

                word = new Regex("Black_is_marker");

                if (word.IsMatch(SettingArrayELement))
                    Black_is_marker_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Green_checkBox

                word = new Regex("Green_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    Green_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Green_min_textBox

                word = new Regex("Green_min_textBox");

                // Green and blue each have a min and max pair, while red and black each have a
                // single value box.
                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Green_min_textBox.Text = temp[1];
                }



                // Green_max_textBox

                word = new Regex("Green_max_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Green_max_textBox.Text = temp[1];
                }



                // Green_is_marker

                word = new Regex("Green_is_marker");

                if (word.IsMatch(SettingArrayELement))
                    Green_is_marker_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Blue_checkBox

                word = new Regex("Blue_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    Blue_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Blue_min_textBox

                word = new Regex("Blue_min_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Blue_min_textBox.Text = temp[1];
                }



                // Blue_max_textBox

                word = new Regex("Blue_max_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    string[] temp = SettingArrayELement.Split(spaser, StringSplitOptions.RemoveEmptyEntries);

                    if (temp.Length > 1)
                        Blue_max_textBox.Text = temp[1];
                }



                // Blue_is_marker

                word = new Regex("Blue_is_marker");

                if (word.IsMatch(SettingArrayELement))
                    Blue_is_marker_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Elongation_checkBox

                word = new Regex("Elongation");

                // Any line containing the case-sensitive text Elongation sets this box.
                if (word.IsMatch(SettingArrayELement))
                    Elongation_checkBox.Checked = yes.IsMatch(SettingArrayELement);




                // median_filter_checkBox

                word = new Regex("median_filter");

                if (word.IsMatch(SettingArrayELement))
                    median_filter_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // directory_per_month_checkBox          

                word = new Regex("directory_per_month");

                // This flag goes to Settings rather than to a control on the form.
                if (word.IsMatch(SettingArrayELement))
                    Settings.directory_per_month = yes.IsMatch(SettingArrayELement);



                // Others_elongation_count_checkBox

                word = new Regex("Others_elong_count");

                if (word.IsMatch(SettingArrayELement))
                    Others_elongation_count_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Others_precess_count_checkBox

                word = new Regex("Others_precess_count");

                if (word.IsMatch(SettingArrayELement))
                    Others_precess_count_checkBox.Checked = yes.IsMatch(SettingArrayELement);



                // Count_culmination_and_beam_checkBox

                word = new Regex("Culmination_time_and_beam_count");

                if (word.IsMatch(SettingArrayELement))
                    Count_culmination_and_beam_checkBox.Checked = yes.IsMatch(SettingArrayELement);




                // Others_groupBox

                word = new Regex("Others_radioButton");

                // by_sources checks the sources button. Otherwise the dates button is set to
                // whether by_dates appears, so a value with neither turns the dates button off and
                // does not touch the sources button.
                if (word.IsMatch(SettingArrayELement))
                {
                    word = new Regex("by_sources");

                    if (word.IsMatch(SettingArrayELement))
                        Others_by_sources_radioButton.Checked = true;
                    else
                    {
                        word = new Regex("by_dates");

                        Others_by_dates_radioButton.Checked = word.IsMatch(SettingArrayELement);
                    }
                }



                // Scint_index_in_picture_groupBox

                word = new Regex("Scint_index_in_picture_groupBox");

                // The lowercase texts classic, fragments and spectrum are tested in that order; if
                // none is present, the none button is selected.
                if (word.IsMatch(SettingArrayELement))
                {
                    word = new Regex("classic");

                    if (word.IsMatch(SettingArrayELement))
                        Classic_scint_index_in_picture_radioButton.Checked = true;
                    else
                    {
                        word = new Regex("fragments");

                        if (word.IsMatch(SettingArrayELement))
                            Scint_index_form_fragment_in_picture_radioButton.Checked = true;
                        else if (new Regex("spectrum").IsMatch(SettingArrayELement))
                            Scint_index_from_power_spectrum_in_picture_radioButton.Checked = true;
                        else
                            None_scint_index_in_picture_radioButton.Checked = true;
                    }
                }



                // Averaging_in_picture_checkBox
                word = new Regex("Averaging_in_picture_checkBox");

                // Yes-only rule: a line without yes leaves the box as it was.
                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Averaging_in_picture_checkBox.Checked = true;



                // Averaging_in_picture_textBox

                word = new Regex("Averaging_in_picture_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // This split keeps empty entries, so two spaces between key and value give an
                    // empty second token and clear the text box. A line with no separator throws
                    // on the index, and the catch leaves the box unchanged.
                    parameters_mean = SettingArrayELement.Split(spaser);

                    try
                    {
                        Averaging_in_picture_textBox.Text = parameters_mean[1];
                    }
                    catch
                    {

                    }
                }



                // Theoretical_spectra_groupBox

                word = new Regex("Theoretical_spectra_groupBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // optimal is tested before any; a value with neither selects the none button.
                    word = new Regex("optimal");

                    if (word.IsMatch(SettingArrayELement))
                        Optimal_theoretical_spectr_radioButton.Checked = true;
                    else
                    {
                        word = new Regex("any");

                        if (word.IsMatch(SettingArrayELement))
                            Any_theoretical_spectr_radiobutton.Checked = true;
                        else
                            None_theoretical_spectr_radioButton.Checked = true;
                    }
                }



                // Break_frequency_checkBox

                word = new Regex("Break_frequency_checkBox");

                // The break frequency, velocity, heliolatitude, theoretical spectrum file,
                // fragment marking and cut boxes that follow use the yes-only rule, so the file
                // can switch them on but never off.
                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Break_frequency_checkBox.Checked = true;




                // Velocity_by_break_frequency_checkBox

                word = new Regex("Velocity_by_break_frequency_checkBox");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Velocity_by_break_frequency_checkBox.Checked = true;



                // Velocity_from_theoretical_spectrum_checkBox

                word = new Regex("Velocity_from_theoretical_spectrum_checkBox");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Velocity_from_theoretical_spectrum_checkBox.Checked = true;



                // Break_freaquency_drowing_checkBox

                word = new Regex("Break_freaquency_drowing_checkBox");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Break_freaquency_drowing_checkBox.Checked = true;



                // Heliolatitude_of_source_checkBox

                word = new Regex("Heliolatitude_of_source_checkBox");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Heliolatitude_of_source_checkBox.Checked = true;



                // Heliolatitude_of_aim_point_checkBox

                word = new Regex("Heliolatitude_of_aim_point_checkBox");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Heliolatitude_of_aim_point_checkBox.Checked = true;



                // Theoretical_spectrum_to_file_checkBox

                word = new Regex("Theoretical_spectrum_to_file_checkBox");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Theoretical_spectrum_to_file_checkBox.Checked = true;




                // Marking_spectrum_fragment_checkBox

                word = new Regex("Marking_spectrum_fragment_checkBox");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Marking_spectrum_fragment_checkBox.Checked = true;




                // Spectrum_cut_checkBox

                word = new Regex("Spectrum_cut_checkBox");

                if (word.IsMatch(SettingArrayELement) && yes.IsMatch(SettingArrayELement))
                    Spectrum_cut_checkBox.Checked = true;




                // Hz_textBox

                word = new Regex("Hz_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // Split and index both sit inside the try, so a line with only the key throws
                    // and is ignored; the text is copied without numeric parsing.
                    try
                    {
                        parameters_mean = SettingArrayELement.Split(spaser,
                            StringSplitOptions.RemoveEmptyEntries);
                        Hz_textBox.Text = parameters_mean[1];
                    }
                    catch
                    {

                    }
                }



                // Spectrum_point_quantity_textBox

                word = new Regex("Spectrum_point_quantity_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    try
                    {
                        parameters_mean = SettingArrayELement.Split(spaser,
                            StringSplitOptions.RemoveEmptyEntries);
                        Spectrum_point_quantity_textBox.Text = parameters_mean[1];
                    }
                    catch
                    {

                    }
                }

                // Add_beam_groupBox

                word = new Regex("Add_beam_groupBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // always is tested before by_distance; any other value selects the never
                    // button.
                    word = new Regex("always");

                    if (word.IsMatch(SettingArrayELement))
                        Always_add_beam_cutting_radioButton.Checked = true;
                    else
                    {
                        word = new Regex("by_distance");

                        if (word.IsMatch(SettingArrayELement))
                            By_distance_add_beam_cutting_radioButton.Checked = true;
                        else
                            Never_add_beam_cutting_radioButton.Checked = true;
                    }
                }



                // Add_beam_distance_textBox

                word = new Regex("Add_beam_distance_textBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    parameters_mean = SettingArrayELement.Split(spaser,
                        StringSplitOptions.RemoveEmptyEntries);

                    // The length check does the job the try blocks do elsewhere: only a line that
                    // has a value changes the box.
                    if (parameters_mean.Length > 1)
                        Add_beam_distance_textBox.Text = parameters_mean[1];
                }



                // Sigma_in_left_zero_checkBox

                word = new Regex("Sigma_in_left_zero_checkBox");

                // The three Sigma boxes are set both ways by the presence of yes.
                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Sigma_in_left_zero_checkBox.Checked = true;
                    else
                        Sigma_in_left_zero_checkBox.Checked = false;



                // Sigma_in_right_zero_checkBox

                word = new Regex("Sigma_in_right_zero_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Sigma_in_right_zero_checkBox.Checked = true;
                    else
                        Sigma_in_right_zero_checkBox.Checked = false;



                // Sigma_in_center_checkBox

                word = new Regex("Sigma_in_center_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Sigma_in_center_checkBox.Checked = true;
                    else
                        Sigma_in_center_checkBox.Checked = false;

                // Calibration_groupBox

                word = new Regex("Calibration_groupBox");

                // Any line with this key checks one of the two buttons: yes picks the calibration
                // yes button and any other text picks the no button.
                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Calibration_yes_radioButton.Checked = true;
                    else
                        Calibration_no_radioButton.Checked = true;
                        

                // Rectangle and source calibration boxes follow the same both-ways yes rule.
                word = new Regex("Calibration_by_rectancle_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Calibration_by_rectancle_checkBox.Checked = true;
                    else
                        Calibration_by_rectancle_checkBox.Checked = false;


                word = new Regex("Calibration_by_sources_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Calibration_by_sources_checkBox.Checked = true;
                    else
                        Calibration_by_sources_checkBox.Checked = false;


                //Calibration_rectangles_groupBox

                word = new Regex("Calibration_rectangles_groupBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // standart selects standard rectangles; any other value selects the by-file
                    // button.
                    word = new Regex("standart");

                    if (word.IsMatch(SettingArrayELement))
                        Standart_rectangle_radioButton.Checked = true;
                    else
                        Rectangle_by_file_radioButton.Checked = true;
                }



                // Rectangle_search_groupBox

                word = new Regex("Rectangle_search_groupBox");

                if (word.IsMatch(SettingArrayELement))
                {
                    // The bare text all is tested first, so a value containing all anywhere
                    // selects that button. only_not_standart is tested next, and the none button
                    // is the fallback.
                    word = new Regex("all");

                    if (word.IsMatch(SettingArrayELement))
                        All_rectangle_radioButton.Checked = true;
                    else
                    {
                        word = new Regex("only_not_standart");

                        if (word.IsMatch(SettingArrayELement))
                            Only_not_standart_rectangle_radioButton.Checked = true;
                        else
                            None_rectangle_search_radioButton.Checked = true;
                    }
                }



                // Rectangle_drowing_checkBox

                word = new Regex("Rectangle_drowing_checkBox");

                // The drawing, list reading, info and print boxes that follow all use the
                // both-ways yes rule, so a line with the key but without yes clears them.
                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Rectangle_drowing_checkBox.Checked = true;
                    else
                        Rectangle_drowing_checkBox.Checked = false;


                // Calibration_list_reading_checkBox

                word = new Regex("Calibration_list_reading_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Calibration_list_reading_checkBox.Checked = true;
                    else
                        Calibration_list_reading_checkBox.Checked = false;


                // Calibration_source_drowing_checkBox

                word = new Regex("Calibration_source_drowing_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Calibration_source_drowing_checkBox.Checked = true;
                    else
                        Calibration_source_drowing_checkBox.Checked = false;


                // Calibration_source_info_checkBox

                word = new Regex("Calibration_source_info_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Calibration_source_info_checkBox.Checked = true;
                    else
                        Calibration_source_info_checkBox.Checked = false;


                // Calibration_sources_print_checkBox                 

                word = new Regex("Calibration_sources_print_checkBox");

                if (word.IsMatch(SettingArrayELement))
                    if (yes.IsMatch(SettingArrayELement))
                        Calibration_sources_print_checkBox.Checked = true;
                    else
                        Calibration_sources_print_checkBox.Checked = false;
            }

            // Runs once after all lines are read, so the last band index line in the file decides.
            // An index outside the list's items, for example 7 when the list holds 4, falls back
            // to 0. With no such line in the file, the value Settings already held is checked and
            // used.
            if (Settings.Band_number_ListBox_SelectedIndex < 0 || Settings.Band_number_ListBox_SelectedIndex >= Band_number_listBox.Items.Count)
                Band_number_listBox.SelectedIndex = 0;
            else
                Band_number_listBox.SelectedIndex = Settings.Band_number_ListBox_SelectedIndex;
        }

        // Loading General form

        public void Form1_Load(object sender, EventArgs e)
        {
            // Writes a progress line to the console output.
            Console.WriteLine("Loading Form...");
            // Settings must be applied before the checks below, which only act on groups that the
            // file left with no button checked.
            Setting_load();



            // Selector correcting

            if (!RK16_radioButton.Checked && !Short_data_radiobutton.Checked && !Long_data_radioButton.Checked)
                Short_data_radiobutton.Checked = true;

            // Checking one radio button in a WinForms container unchecks its siblings, so at most
            // one is set per group. These fallbacks cover groups where a key was absent and
            // nothing got checked.
            if (!Cutting_and_processing_sourse_radioButton.Checked && !CME_tracing_radioButton.Checked
                && !CME_velocity_radioButton.Checked && !Others_radioButton.Checked)
                Cutting_and_processing_sourse_radioButton.Checked = true;

            // Alpha and delta is the default cutting mode when the file chose none.
            if (!cutting_from_alpha_and_delta_radioButton.Checked && !cutting_from_culmination_point_and_beam_number_radioButton.Checked
                && !cutting_from_ready_array_radioButton.Checked)
                cutting_from_alpha_and_delta_radioButton.Checked = true;


            // Date choice from the form is the default file selection mode.
            if (!File_selector_by_date_from_form_radioButton.Checked && !Dates_from_file_radioButton.Checked
                && !Search_of_source_in_all_files_radioButton.Checked)
                File_selector_by_date_from_form_radioButton.Checked = true;


            // Never adding a beam cut is the default when the add-beam group is empty.
            if (!Never_add_beam_cutting_radioButton.Checked && !Always_add_beam_cutting_radioButton.Checked &&
                !By_distance_add_beam_cutting_radioButton.Checked)
                Never_add_beam_cutting_radioButton.Checked = true;



            // Dates from settings

            if (Settings.first_observation_date.Year != 1)
            {
                // Year 1 is what a default DateTime carries, so a date the file never set is not
                // copied. Format d2 pads day and month to two digits, so 5 shows as 05, while the
                // year is written unpadded.
                begin_day_textBox.Text = Settings.first_observation_date.Day.ToString("d2");
                begin_month_textBox.Text = Settings.first_observation_date.Month.ToString("d2");
                begin_year_textBox.Text = Settings.first_observation_date.Year.ToString();
            }

            // The end date is handled separately from the start date, so either can be shown
            // without the other.
            if (Settings.last_observation_date.Year != 1)
            {
                end_day_textBox.Text = Settings.last_observation_date.Day.ToString("d2");
                end_month_textBox.Text = Settings.last_observation_date.Month.ToString("d2");
                end_year_textBox.Text = Settings.last_observation_date.Year.ToString();
            }

            // Set last, only after settings, fallbacks and dates are all in place on the form.
            Settings.general_form_is_loaded = true;
        }
    }
}
