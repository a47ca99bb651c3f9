/*
 * Runs the program's "other actions" mode end to end on small source lists and checks the text
 * files it writes. Others_regime_form builds a loaded form with every computation switched off.
 * Each test then turns on only the computation it checks and presses Start through Press_start,
 * which also collects and closes every message box. Results are read from the results folder
 * inside the per-test work folder and from log.txt there. The fatal-message theory breaks one
 * precondition at a time and expects a single message and a disposed form.
 */
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    public class OtherActionsTests
    {
        // Режим «Другие действия»: список источников (имя, α и δ на 2000 г.) из sources.txt, дата 20.09.2016
        static Form1 Others_regime_form(string folder, params string[] sources)
        {
            // Each line is a name, then α as h m s, then δ as d m s. The file goes into the work
            // folder, which Work_folder made the current directory.
            File.WriteAllLines(Path.Combine(folder, "sources.txt"), sources);
            Form1 form = Loaded_form();
            // The data type is a static field, so it is set here explicitly instead of being left
            // to whatever an earlier test chose.
            Form1.BSA_parameters.choosed_data_type = Form1.BSA_parameters.Date_type.short_data;
            Control<RadioButton>(form, "Others_radioButton").Checked = true;
            Control<RadioButton>(form, "cutting_from_alpha_and_delta_radioButton").Checked = true;
            Control<RadioButton>(form, "File_selector_by_date_from_form_radioButton").Checked = true;
            Control<CheckBox>(form, "source_name_checkBox").Checked = true;
            // All three computations start unchecked, and each test checks the one it needs after
            // the form is returned.
            Control<CheckBox>(form, "Others_precess_count_checkBox").Checked = false;
            Control<CheckBox>(form, "Others_elongation_count_checkBox").Checked = false;
            Control<CheckBox>(form, "Count_culmination_and_beam_checkBox").Checked = false;
            Control<TextBox>(form, "coordinate_year_textBox").Text = "2000";
            Control<TextBox>(form, "Spectrum_point_quantity_textBox").Text = "256";
            // Begin and end are the same day, so a single date is processed.
            ReadyArrayTests.Set_dates(form, "20 09 2016", "20 09 2016");
            // This is assigned after Loaded_form, so the load cannot replace it, and results go
            // into a folder inside this test's work folder.
            Form1.Settings.way_to_result_directory = Path.Combine(folder, "results");
            return form;
        }

        // «Пересчитать координаты»: прецессированные на год наблюдений координаты пишутся в precession.txt
        [Fact]
        public void Precession_writes_precessed_coordinates()
        {
            string folder = Work_folder();
            Form1 form = Others_regime_form(folder, "3C48 01 37 41.3 33 09 35", "3C286 13 31 08.3 30 30 33");
            // Only precession is on, so precession.txt is the file under test.
            Control<CheckBox>(form, "Others_precess_count_checkBox").Checked = true;
            Press_start(form);

            string[] result = File.ReadAllLines(Path.Combine(folder, "results", "precession.txt"));
            // Assert.Equal on the whole array fixes the header, the order of sources and the
            // spacing. Coordinates are printed to whole seconds: 3C48 moves from 01 37 41.3 / 33
            // 09 35 to 01 38 36 / 33 14 26. The header year 2016 is the observation date set by
            // Set_dates, while coordinate_year says the input is for 2000.
            Assert.Equal(new[] { "Источник \t координаты на 2016 г.", "3C48     01 38 36  33 14 26", "3C286     13 31 53  30 25 38" }, result);
        }

        // Кульминация по датам: 3C147 (+49.85°) вне склонений БСА уходит в лог, T59 кульминирует в 13:29:59.7, 3C48 обычный,
        // T0028 в 01:59:59.75: округленное время 02:00, запись начинается в часе 01-02 (файл _02), основная часть в часе 02-03 (файл _03)
        [Fact]
        public void Culmination_is_written_for_sources_in_range_and_logged_for_the_rest()
        {
            string folder = Work_folder();
            Form1 form = Others_regime_form(folder, "3C48 01 37 41.3 33 09 35", "3C147 05 42 36.1 49 51 07", "T59 12 00 13.1 20 00 00", "T0028 00 28 19.1 20 00 00");
            Control<CheckBox>(form, "Count_culmination_and_beam_checkBox").Checked = true;
            // Culmination is counted per date, so one result file named after 20.09.2016 is
            // written.
            Control<RadioButton>(form, "Others_by_dates_radioButton").Checked = true;
            Press_start(form);

            string result = File.ReadAllText(Path.Combine(folder, "results", "September_20_2016__00_00.txt"));
            Assert.Contains("3C48" + System.Environment.NewLine, result);
            Assert.Contains("T59" + System.Environment.NewLine + "Кульминация мск: 13:30", result);
            // The checks below run on the text from T0028 onward, so file names written in blocks
            // of sources before it cannot satisfy them.
            string t0028 = result.Substring(result.IndexOf("T0028" + System.Environment.NewLine));
            Assert.StartsWith("T0028" + System.Environment.NewLine + "Кульминация мск: 02:00", t0028);
            Assert.Contains("Основной файл: 200916_03_N", t0028);
            Assert.Contains("Дополнительный файл: 200916_02_N", t0028);
            // A source outside the declination range appears only in log.txt in the work folder,
            // not in the results.
            Assert.DoesNotContain("3C147", result);
            Assert.Contains("кульминации источника 3C147", File.ReadAllText(Path.Combine(folder, "log.txt")));
        }

        // Источник у 0h: видимое α после прецессии и наклона антенны меньше нуля и приводится к 0-24h, кульминация считается;
        // склонение -00 30 00 отрицательно (минус стоит только при нуле градусов)
        [Fact]
        public void Source_near_zero_hours_culminates_and_minus_zero_degrees_is_negative()
        {
            string folder = Work_folder();
            Form1 form = Others_regime_form(folder, "Z0 00 00 10 20 00 00", "N0 01 00 00 -00 30 00");
            // Precession and culmination are both on, so the same run writes precession.txt and
            // the dated culmination file.
            Control<CheckBox>(form, "Others_precess_count_checkBox").Checked = true;
            Control<CheckBox>(form, "Count_culmination_and_beam_checkBox").Checked = true;
            Control<RadioButton>(form, "Others_by_dates_radioButton").Checked = true;
            Press_start(form);

            Assert.Contains("Z0" + System.Environment.NewLine + "Кульминация мск: 01:31", File.ReadAllText(Path.Combine(folder, "results", "September_20_2016__00_00.txt")));
            // Contains on a line array needs an exact line; with zero degrees, the sign shows on
            // the minutes and seconds.
            Assert.Contains("N0     01 00 49  00 -24 -51", File.ReadAllLines(Path.Combine(folder, "results", "precession.txt")));
        }

        // Сообщение о неустранимой ошибке и Close(): «Старт» на этом заканчивается, окно закрыто, больше ничего не делается
        [Theory]
        [InlineData("result_directory", "Could not create directory")]
        [InlineData("declinations", "It was not possible consider the declination of the rays")]
        [InlineData("corrections", "An error occurred while trying to read the corrections from the file")]
        [InlineData("calibration_sources", "An error occurred while trying to load information about the calibration sources")]
        [InlineData("sources_format", "No lines of the correct format were found in the sources.txt file")]
        [InlineData("CME_folder", "there should be a folder sources_for_CME_tracing")]
        public void Fatal_message_closes_the_program_and_stops_start(string fault, string message)
        {
            string folder = Work_folder();
            Form1 form = Others_regime_form(folder, "3C48 01 37 41.3 33 09 35", "3C147 05 42 36.1 49 51 07");
            // Elongation and culmination are requested so that Start has work beyond the failing
            // step.
            Control<CheckBox>(form, "Others_elongation_count_checkBox").Checked = true;
            Control<CheckBox>(form, "Count_culmination_and_beam_checkBox").Checked = true;
            if (fault == "result_directory")
            {
                // A plain file named "file" sits where a folder of the result path has to be, so
                // the result folder cannot be created.
                File.WriteAllText(Path.Combine(folder, "file"), "");
                Form1.Settings.way_to_result_directory = Path.Combine(folder, "file", "results");
            }
            if (fault == "declinations")
                File.Delete(Path.Combine(folder, "declination_short_data"));
            if (fault == "corrections" || fault == "calibration_sources" || fault == "sources_format")
            {
                // Processing with calibration by sources reads a corrections file. Work_folder
                // copies only declination, ideal and Sun files, so for "corrections" that file is
                // absent.
                Control<RadioButton>(form, "Cutting_and_processing_sourse_radioButton").Checked = true;
                // For sources_format, Calibration_yes is left unchecked, so the failure comes from
                // the sources list itself.
                Control<RadioButton>(form, "Calibration_yes_radioButton").Checked = fault != "sources_format";
                Control<CheckBox>(form, "Calibration_by_sources_checkBox").Checked = true;
                Control<CheckBox>(form, "Calibration_list_reading_checkBox").Checked = false;
            }
            if (fault == "calibration_sources")
                File.WriteAllText(Path.Combine(folder, "corrections_short_data"), "");
            if (fault == "sources_format")
                File.WriteAllText(Path.Combine(folder, "sources.txt"), "3C48\n");
            if (fault == "CME_folder")
            {
                Control<RadioButton>(form, "CME_tracing_radioButton").Checked = true;
                // CME tracing with parameter counting looks for the sources_for_CME_tracing
                // folder, which a fresh work folder lacks.
                Control<CheckBox>(form, "Paraneter_count_checkBox").Checked = true;
            }
            List<string> messages = Press_start(form);

            // Single fails if any other message box appeared, so the fatal message is the only one
            // and nothing is reported after it.
            Assert.Contains(message, Assert.Single(messages));
            Assert.True(form.IsDisposed);
        }
    }
}
