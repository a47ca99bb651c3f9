using System.IO;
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
            Work_folder();
            Form1 form = new Form1();
            Assert.Contains("Settings file not found", Run(() => form.Form1_Load(null, System.EventArgs.Empty)));
            Control<RadioButton>(form, "Long_data_radioButton").Checked = true;
            Control<RadioButton>(form, "Others_radioButton").Checked = true;
            Control<CheckBox>(form, "Flux_checkBox").Checked = true;
            Control<TextBox>(form, "coordinate_year_textBox").Text = "2000";
            Control<ListBox>(form, "Svertka_regime_listBox").SelectedIndex = 1;
            File.WriteAllText("settings", "way_to_result_directory\tresults\n");
            Press_start(form);

            Form1 next = Loaded_form();
            Assert.True(Control<RadioButton>(next, "Long_data_radioButton").Checked);
            Assert.Equal(Form1.BSA_parameters.Date_type.long_data, Form1.BSA_parameters.choosed_data_type);
            Assert.True(Control<RadioButton>(next, "Others_radioButton").Checked);
            Assert.True(Control<CheckBox>(next, "Flux_checkBox").Checked);
            Assert.Equal("2000", Control<TextBox>(next, "coordinate_year_textBox").Text);
            Assert.Equal(1, Control<ListBox>(next, "Svertka_regime_listBox").SelectedIndex);
            Assert.Equal("results", Form1.Settings.way_to_result_directory);
            Assert.Equal(2000, Form1.Settings.coordinate_year);
        }

        [Fact]
        public void Missing_file_is_reported_with_empty_lines()
        {
            string[] lines;
            bool success;
            string error;
            Form1.Servis.Reading_of_files(Path.Combine(Path.GetTempPath(), "no_such_file.txt"), out lines, out success, out error);
            Assert.False(success);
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
            Control<RadioButton>(form, "RK16_radioButton").Checked = true;
            Assert.Equal(Form1.BSA_parameters.Date_type.RK16, Form1.BSA_parameters.choosed_data_type);
            Assert.False(Control<ListBox>(form, "Band_number_listBox").Enabled);
            Control<RadioButton>(form, "Short_data_radiobutton").Checked = true;
            Assert.Equal(Form1.BSA_parameters.Date_type.short_data, Form1.BSA_parameters.choosed_data_type);
            Assert.True(Control<ListBox>(form, "Band_number_listBox").Enabled);
        }
    }
}
