/*
 * Checks how form choices persist and how a few input fields are read. Pressing Start writes the
 * choices to the file "settings" in the current directory, one name, a tab and a value per line.
 * Form1_Load in a later form in the same work folder reads them back, and the reset button returns
 * the form to the state it has with no settings file. Other tests cover the message for an empty
 * theoretical spectra folder, Reading_of_files on a missing file, the data type radio buttons and
 * culture-independent number fields.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    public class SettingsTests
    {
        // Выбор на форме сохраняется в settings при нажатии «Старт» и возвращается при следующем запуске
        [Fact]
        public void Choices_are_saved_by_start_and_come_back_at_next_load()
        {
            // The fresh work folder has no settings file, so the load below reports it.
            Work_folder();
            Form1 form = new Form1();
            // Form1_Load runs through Run directly instead of Loaded_form, so its message can be
            // checked.
            Assert.Contains("Settings file not found", Run(() => form.Form1_Load(null, System.EventArgs.Empty)));
            Control<RadioButton>(form, "Long_data_radioButton").Checked = true;
            Control<RadioButton>(form, "Others_radioButton").Checked = true;
            Control<CheckBox>(form, "Flux_checkBox").Checked = true;
            Control<TextBox>(form, "coordinate_year_textBox").Text = "2000";
            Control<ListBox>(form, "Svertka_regime_listBox").SelectedIndex = 1;
            Control<ListBox>(form, "Band_number_listBox").SelectedIndex = 13;
            Control<CheckBox>(form, "Marking_spectrum_fragment_checkBox").Checked = true;
            Control<RadioButton>(form, "Dates_from_file_radioButton").Checked = true;
            Control<RadioButton>(form, "Scint_index_from_power_spectrum_in_picture_radioButton").Checked = true;
            // The folder is created in the work folder, the current directory; FullName is the
            // absolute path given to the dialog.
            string results = Directory.CreateDirectory("results").FullName;
            // The handler opens the folder dialog modally, and Choose sets the path and presses OK
            // in it.
            Click(form, "Way_to_result_directory_button_Click", Choose(results));
            // Start is what writes the settings file, so nothing chosen above is saved before this
            // call.
            Press_start(form);

            // A second form loaded in the same folder reads the settings file written by Start.
            Form1 next = Loaded_form();
            Assert.True(Control<RadioButton>(next, "Long_data_radioButton").Checked);
            Assert.Equal(Form1.BSA_parameters.Date_type.long_data, Form1.BSA_parameters.choosed_data_type);
            Assert.True(Control<RadioButton>(next, "Others_radioButton").Checked);
            Assert.True(Control<CheckBox>(next, "Flux_checkBox").Checked);
            Assert.Equal("2000", Control<TextBox>(next, "coordinate_year_textBox").Text);
            Assert.Equal(1, Control<ListBox>(next, "Svertka_regime_listBox").SelectedIndex);
            Assert.Equal(13, Control<ListBox>(next, "Band_number_listBox").SelectedIndex);
            // Only the fragment marking was checked, so the plain marking box stays unchecked.
            Assert.False(Control<CheckBox>(next, "Marking_checkBox").Checked);
            Assert.True(Control<CheckBox>(next, "Marking_spectrum_fragment_checkBox").Checked);
            Assert.True(Control<RadioButton>(next, "Dates_from_file_radioButton").Checked);
            Assert.True(Control<RadioButton>(next, "Scint_index_from_power_spectrum_in_picture_radioButton").Checked);
            Assert.Equal(results, Form1.Settings.way_to_result_directory);

            // The year typed as text is held in Settings as the number 2000.
            Assert.Equal(2000, Form1.Settings.coordinate_year);
        }

        // Первый запуск с поставляемыми настройками не ищет ступенек; «Сбросить настройки» возвращает форму к виду без
        // файла настроек, и «Старт» записывает этот вид
        [Fact]
        public void Reset_returns_the_first_state_of_the_form_and_start_saves_it()
        {
            Work_folder();
            // The shipped settings file from the build folder is copied into the work folder under
            // the same name.
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "settings"), "settings");
            Form1 form = Loaded_form();
            // With these settings, Start must not ask for observation files, and the saved file
            // keeps rectangle search at none.
            Assert.DoesNotContain(Press_start(form), m => m.Contains("select the files with observational data"));
            Assert.Contains("Rectangle_search_groupBox\tnone", File.ReadAllLines("settings"));

            Control<RadioButton>(form, "Long_data_radioButton").Checked = true;
            // These changes are made before the reset, which has to undo them.
            Control<RadioButton>(form, "All_rectangle_radioButton").Checked = true;
            // The reset handler is invoked by name, as a click would invoke it, and any message
            // box it opens is closed.
            Click(form, "Setting_reset_button_Click");
            Assert.True(Control<RadioButton>(form, "Short_data_radiobutton").Checked);
            Assert.Equal(Form1.BSA_parameters.Date_type.short_data, Form1.BSA_parameters.choosed_data_type);
            Assert.False(Control<CheckBox>(form, "Flux_checkBox").Checked);
            Assert.Equal(0, Control<ListBox>(form, "Svertka_regime_listBox").SelectedIndex);
            Assert.False(Control<GroupBox>(form, "Size_and_turbulence_index_groupBox").Enabled);

            // The second Start saves the reset state, and each expected line below must match
            // exactly, tab included.
            Press_start(form);
            string[] saved = File.ReadAllLines("settings");
            Assert.Contains("Data_type_groupBox\tshort_data", saved);
            Assert.Contains("Count_flux\tno", saved);
            Assert.Contains("Svertka_regime\t0", saved);
            Assert.Contains("Rectangle_search_groupBox\tnone", saved);
            // The result folder is saved as the relative name results.
            Assert.Contains("way_to_result_directory\tresults", saved);
        }

        // Папка теоретических спектров без подпапок нужного вида: сообщение называет вид подпапок
        [Fact]
        public void Theoretical_spectra_folder_without_subfolders_names_the_expected_ones()
        {
            Work_folder();
            Form1 form = Loaded_form();
            // The folder is empty, with no subfolders of any kind.
            Form1.Settings.way_to_theoretical_spectra_directory = Directory.CreateDirectory("spectra").FullName;
            // Checking the box runs its handler at once, so the change happens inside Run to catch
            // the message box it raises.
            List<string> messages = Run(() => Control<CheckBox>(form, "Size_and_turbulence_index_checkBox").Checked = true);
            Assert.Contains(messages, m => m.Contains("theta = 0.33") && m.Contains("No such subdirectories were found"));
        }

        // Сохраненный «Угловой размер» при отмеченном сравнении: после запуска в списке индексы турбулентности (подпапки n= ),
        // как при отметке флажка вручную, а не угловые размеры
        [Fact]
        public void Saved_angle_size_choice_loads_its_own_list()
        {
            Work_folder();
            // spectra holds one subfolder "n= 3.6" for turbulence indices and one "theta=0.33" for
            // angle sizes, so the list shows which kind was loaded.
            string spectra = Directory.CreateDirectory(Path.Combine("spectra", "n= 3.6")).Parent.FullName;
            Directory.CreateDirectory(Path.Combine(spectra, "theta=0.33"));
            // The three settings lines give the spectra folder, turn the comparison on and choose
            // Angle_size in the group.
            File.WriteAllText("settings", "way_to_theoretical_spectra_directory\t" + spectra + "\nCount_Size_and_turbulence_index\tyes\nSize_and_turbulence_index_groupBox\tAngle_size\n");
            Form1 form = Loaded_form();
            // Items are trimmed before comparison; the single item is 3.6 from the n= folder, not
            // 0.33.
            Assert.Equal(new[] { "3.6" }, Control<ListBox>(form, "Angle_size_or_turbulence_parameter_listBox").Items.Cast<string>().Select(i => i.Trim()));
        }

        [Fact]
        public void Missing_file_is_reported_with_empty_lines()
        {
            string[] lines;
            bool success;
            string error;
            // Reading_of_files is static, so no form or work folder is needed, and the path is
            // absolute in the temp folder.
            Form1.Servis.Reading_of_files(Path.Combine(Path.GetTempPath(), "no_such_file.txt"), out lines, out success, out error);
            Assert.False(success);
            // lines must be a non-null empty array, because Assert.Empty fails on null.
            Assert.Empty(lines);
            Assert.Contains("no_such_file.txt", error);
        }

        // Переключатели типа данных на форме задают тип данных обработки
        [Fact]
        public void Data_type_radio_buttons_set_the_processed_data_type()
        {
            Work_folder();
            Form1 form = Loaded_form();
            Control<RadioButton>(form, "Short_data_radiobutton").Checked = true;
            Assert.Equal(Form1.BSA_parameters.Date_type.short_data, Form1.BSA_parameters.choosed_data_type);
            Control<RadioButton>(form, "Long_data_radioButton").Checked = true;
            Assert.Equal(Form1.BSA_parameters.Date_type.long_data, Form1.BSA_parameters.choosed_data_type);
            // RK16 also disables the band list, and choosing short data enables it again.
            Control<RadioButton>(form, "RK16_radioButton").Checked = true;
            Assert.Equal(Form1.BSA_parameters.Date_type.RK16, Form1.BSA_parameters.choosed_data_type);
            Assert.False(Control<ListBox>(form, "Band_number_listBox").Enabled);
            Control<RadioButton>(form, "Short_data_radiobutton").Checked = true;
            Assert.Equal(Form1.BSA_parameters.Date_type.short_data, Form1.BSA_parameters.choosed_data_type);
            Assert.True(Control<ListBox>(form, "Band_number_listBox").Enabled);
        }

        // Поля "Обрезать спектр на" и "Усреднять на рисунке по" при любой культуре: запятая в них - десятичный разделитель,
        // а не разделитель тысяч; строка, которая не число, оставляет частоту обрезки спектра незаданной
        [Fact]
        public void Spectrum_cutoff_and_averaging_fields_read_a_comma_in_any_culture()
        {
            Work_folder();
            // The culture is saved and restored in finally, so later tests on this thread do not
            // run under ru-RU.
            CultureInfo culture = CultureInfo.CurrentCulture;
            try
            {
                // In en-US the comma is a thousands separator, so "7,5" could read as 75; ru-RU
                // uses the comma as its decimal separator.
                foreach (string name in new[] { "en-US", "ru-RU" })
                {
                    CultureInfo.CurrentCulture = new CultureInfo(name);
                    // A new form is loaded for each culture, under that culture.
                    Form1 form = Loaded_form();
                    Control<CheckBox>(form, "Spectrum_cut_checkBox").Checked = true;
                    Control<TextBox>(form, "Hz_textBox").Text = "7,5";
                    Control<TextBox>(form, "Averaging_in_picture_textBox").Text = "0,5";
                    Press_start(form);
                    // Start reads both fields into the static Settings.
                    Assert.Equal(7.5, Form1.Settings.Hz_in_power_spectrum);
                    Assert.Equal(0.5, Form1.Settings.interval_for_averaging_in_picture_sec);

                    // The value is cleared so that the null checked below comes from the run with
                    // "abc" and not from the previous value.
                    Form1.Settings.Hz_in_power_spectrum = null;
                    Control<TextBox>(form, "Hz_textBox").Text = "abc";
                    Assert.Contains(Press_start(form), m => m.Contains("can not be interpreted as a number. The spectrum will not be cutted"));
                    Assert.Null(Form1.Settings.Hz_in_power_spectrum);
                }
            }
            finally
            {
                CultureInfo.CurrentCulture = culture;
            }
        }
    }
}
