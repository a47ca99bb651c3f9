/*
 * Drives the main form in the CME velocity mode and checks the files it leaves behind.
 * Velocity_regime_form builds the shared start: a loaded form with the mode, search and date
 * controls set and the static result directory assigned. Each test lays out its input files first,
 * then passes that form to Press_start and reads the output.
 */
using System.IO;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    public class CmeVelocityTests
    {
        /// <summary>
        /// Controls are set only after Loaded_form returns, so these values replace whatever
        /// loading put there. The result directory is a static setting, so it carries over to any
        /// later test that does not set it again.
        /// </summary>
        static Form1 Velocity_regime_form()
        {
            Form1 form = Loaded_form();
            Control<RadioButton>(form, "CME_velocity_radioButton").Checked = true;
            Control<RadioButton>(form, "None_rectangle_search_radioButton").Checked = true;
            ReadyArrayTests.Set_dates(form, "07 03 2012", "08 03 2012");
            Control<TextBox>(form, "coordinate_year_textBox").Text = "1950";
            Form1.Settings.way_to_result_directory = "results";
            return form;
        }

        // Режим «Скорость КВМ»: по скоростям опережения строятся прямые скорости от элонгации и их пересечения
        [Fact]
        public void Velocity_regime_writes_lines_and_their_intersection()
        {
            // Path.Combine drops every part before a rooted one, so on Windows this path starts at
            // C:\velocities. Otherwise that text is just a folder name inside the work folder.
            string outrunning = Path.Combine(Work_folder(), @"C:\velocities", "2012", "07_03_2012", "outrunning");
            Directory.CreateDirectory(outrunning);
            File.WriteAllLines(Path.Combine(outrunning, "velocities_outrunning.txt"), new[]
            {
                "дата\tэлонгация\tа\tб\tDst\tупреждение\tисточник 3C48\tисточник 3C147\tконец",
                "1\t20\t0\t0\t800\t0\t1000\t500\t0",
                "2\t30\t0\t0\t700\t0\t800\t600\t0",
                "3\t40\t0\t0\t600\t0\t600\t700\t0",
                "4\t50\t0\t0\t500\t0\t400", // нет значения 3C147: строка отбрасывается целиком, пересечение для 3C147 остается
            });
            Press_start(Velocity_regime_form());

            string[] result = File.ReadAllLines(Path.Combine(outrunning, "Прямые и пересечения.txt"));
            // Only the Dst column falls 10 per degree (800 at 20° to 600 at 40°). 3C48 falls 20
            // and 3C147 rises 10, so this slope can only be Dst's.
            Assert.Contains("kk = -10", result);
            // Dst is v = 1000 - 10e and 3C48 is v = 1400 - 20e; they are equal at e = 40, v = 600.
            Assert.Contains("Пересечение на элонгации 40.0 градусов и скорости 600 км/с", result); // Dst и 3C48
            // 3C147 is v = 300 + 10e, which meets Dst's 1000 - 10e at e = 35, v = 650.
            Assert.Contains("Пересечение на элонгации 35.0 градусов и скорости 650 км/с", result); // Dst и 3C147
        }

        // Прогноз прихода КВМ на 1 а.е. по вспышкам из fluers.txt и источникам из sources.txt; склонение -60 30 00 - то же, что -60 -30 00
        [Fact]
        public void Velocity_regime_predicts_arrival_at_1_au()
        {
            string folder = Work_folder();
            Directory.CreateDirectory(Path.Combine(folder, @"C:\velocities"));
            File.WriteAllText("fluers.txt", "Вспышка 07 03 2012 X5.4 04:02:00 дата 08 03 2012 источник 3C48 элонгация 30 скорость 1000\n"
                + "Вспышка 07 03 2012 X5.4 04:02:00 дата 08 03 2012 источник S1 элонгация 30 скорость 1000\n"
                + "Вспышка 07 03 2012 X5.4 04:02:00 дата 08 03 2012 источник S2 элонгация 30 скорость 1000\n");
            File.WriteAllText("sources.txt", "3C48 01 34 49 32 54 20\nS1 06 00 00 -60 30 00\nS2 06 00 00 -60 -30 00\n");
            Assert.Contains("Program completed successfully", Press_start(Velocity_regime_form()));

            string prediction = File.ReadAllText("out.txt");
            Assert.Contains("Вспышка: X5.4", prediction);
            Assert.Contains("источник: 3C48", prediction);
            Assert.Contains("скорость: 1000", prediction);
            Assert.Contains("время прибытия, UT: ", prediction);
            string[] lines = File.ReadAllLines("out.txt");
            // lines[1] and lines[2] hold the S1 and S2 forecasts in the order of fluers.txt. Once
            // the name is swapped they must match exactly, so the two declination spellings yield
            // one result.
            Assert.Equal(lines[2].Replace("S2", "S1"), lines[1]);
        }

        // Без fluers.txt в log.txt остается причина, записанная методом прогноза, а не только итоговая строка
        [Fact]
        public void Velocity_regime_without_fluers_leaves_the_reason_in_log()
        {
            Directory.CreateDirectory(Path.Combine(Work_folder(), @"C:\velocities"));
            Press_start(Velocity_regime_form());

            string[] log = File.ReadAllLines("log.txt");
            // Only the start of the reason line is fixed here, while the summary line must match
            // in full.
            Assert.Contains(log, l => l.StartsWith("Не удалось прочитать файл fluers.txt"));
            Assert.Contains("При прогнозе прихода на 1 а.е. возникли проблемы.", log);
        }
    }
}
