using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    // Режим «Отслеживание КВМ»: карты по папке C:\velocities и индексы мерцаний по спискам источников за месяц
    public class CmeTracingTests
    {
        /// <summary>
        /// Builds the tracing form with map drawing and index counting off, so each test turns on
        /// only what it checks. Results go to a results folder relative to the current folder.
        /// </summary>
        static Form1 Tracing_regime_form(string first, string last)
        {
            Form1 form = Loaded_form();
            Control<RadioButton>(form, "CME_tracing_radioButton").Checked = true;
            Control<RadioButton>(form, "Short_data_radiobutton").Checked = true;
            Control<RadioButton>(form, "cutting_from_alpha_and_delta_radioButton").Checked = true;
            Control<RadioButton>(form, "None_rectangle_search_radioButton").Checked = true;
            Control<CheckBox>(form, "source_name_checkBox").Checked = true;
            Control<ListBox>(form, "Band_number_listBox").SelectedIndex = 0; // все полосы
            Control<CheckBox>(form, "Paraneter_count_checkBox").Checked = false;
            Control<CheckBox>(form, "Map_drawing_checkBox").Checked = false;
            ReadyArrayTests.Set_dates(form, first, last);
            Control<TextBox>(form, "coordinate_year_textBox").Text = "2016";
            Form1.Settings.way_to_result_directory = "results";
            return form;
        }

        // «Рисовать карты»: за день из имени папки события рисуется след Солнца и источники из Кульминировавшие до падения Dst.txt;
        // минус на градусах относится и к минутам: -05 30 00 (B1950) - это -5,85 градуса на 2016 г., 20 пикселов на градус от +30 на y = 50
        [Fact]
        public void Map_drawing_draws_Sun_track_and_sources()
        {
            string folder = Work_folder();
            // File.Copy without overwrite throws if a file of that name is already there, so this
            // folder must start empty.
            Directory.CreateDirectory("Sun 2011-2012");
            foreach (string file in Directory.GetFiles(Path.Combine(folder, "Sun")))
                File.Copy(file, Path.Combine("Sun 2011-2012", Path.GetFileName(file)));
            // The work folder is kept only where the backslash name is not rooted, as on Unix,
            // where it is one folder literally named C:\velocities. On Windows, Path.Combine
            // replaces the work folder with the drive root.
            string year = Path.Combine(folder, @"C:\velocities", "2016");
            string culminated = Path.Combine(year, "14-16.09.2016", "Кульминировавшие до падения Dst");
            Directory.CreateDirectory(culminated);
            File.WriteAllText(Path.Combine(year, "sources_09_2016.txt"), "B1030+050 10 30 00 05 00 00\nB1140+150 11 40 00 15 00 00\nB1300+080 13 00 00 08 00 00\nB1100-055 11 00 00 -05 30 00\n");
            // All four elongations are below 80 degrees, so all four sources belong on the map and
            // the red count expects four points.
            File.WriteAllText(Path.Combine(culminated, "Кульминировавшие до падения Dst.txt"),
                "Источник\tэлонг_град\nB1030+050\t20.0\nB1140+150\t13.0\nB1300+080\t21.0\nB1100-055\t10.0\n");
            Form1 form = Tracing_regime_form("16 09 2016", "16 09 2016");
            Control<CheckBox>(form, "Map_drawing_checkBox").Checked = true;

            Assert.Contains("Program completed successfully", Press_start(form));

            string map = Directory.GetFiles(culminated, "*_elong_to_80_degrees.JPG").Single();
            using (Bitmap picture = new Bitmap(map))
            {
                int red = 0, orange_left = picture.Width, orange_right = 0, low_red = 0, low_red_y = 0;
                for (int x = 0; x < picture.Width; x++)
                    for (int y = 0; y < picture.Height; y++)
                    {
                        Color c = picture.GetPixel(x, y);
                        if (c.R > 200 && c.G < 60 && c.B < 60)
                            red++;
                        // With 20 pixels per degree from +30 at y = 50, 0 degrees lies at y = 650.
                        // The northern sources (+5 to +15) sit near y = 350..550, so only
                        // B1100-055 falls below y = 700.
                        if (c.R > 200 && c.G < 60 && c.B < 60 && y > 700)
                        {
                            low_red++;
                            low_red_y += y;
                        }
                        // Orange is the Sun track; only its leftmost and rightmost pixels are
                        // kept.
                        if (c.R > 200 && c.G > 120 && c.G < 200 && c.B < 80)
                        {
                            orange_left = Math.Min(orange_left, x);
                            orange_right = Math.Max(orange_right, x);
                        }
                    }
                Assert.InRange(red, 4 * 80, 4 * 150);                          // четыре точки источников по 12 пикселов
                Assert.InRange(low_red_y / (double)low_red, 765, 769);         // B1100-055 на y = 650 + 5,85 * 20
                Assert.True(orange_right - orange_left > picture.Width / 2);   // след Солнца через всю карту
            }
        }

        // Переход через Новый год: файлы по источникам за декабрь пишутся в папку «December 2016»
        [Fact]
        public void December_files_of_a_run_over_the_new_year_go_to_December()
        {
            string folder = Work_folder();
            DateTime begin = new DateTime(2016, 12, 31, 22, 0, 0);
            Form1.Astrometry.Star_Time(begin, out double h, out double m, out double s);
            // 40 * 3600 is the 40 degree declination in arcseconds, and the sidereal time is
            // passed in seconds. The resulting right ascension puts the culmination at point 7000,
            // about 699.6 s after begin.
            Form1.Astrometry.Coordinates_from_apparent_culmination_moment(7000, 0.0999424, 2016, 2016, 40 * 3600, h * 3600 + m * 60 + s,
                out double a_sec, out double d_sec, out bool success, out string note);
            TimeSpan a = TimeSpan.FromSeconds(a_sec);
            Directory.CreateDirectory("sources_for_CME_tracing");
            // The same source is listed for December and January so that both months of the run
            // have a list.
            File.WriteAllText(Path.Combine("sources_for_CME_tracing", "sources_12_2016.txt"), "SRC " + a.Hours + " " + a.Minutes + " " + a.Seconds + " 40 0 0\n");
            File.WriteAllText(Path.Combine("sources_for_CME_tracing", "sources_01_2017.txt"), "SRC " + a.Hours + " " + a.Minutes + " " + a.Seconds + " 40 0 0\n");
            Random random = new Random(7); // во всех полосах фон 1000 и вершина высотой 500 (сигма 60 с) в точке 7000
            // 15000 points of 0.0999424 s is about 25 minutes in a single-module file. The
            // exponent's 2 * 60 * 60 is 2σ² with σ = 60 s, and the random factor scales the signal
            // by up to ±5 %.
            Hour_file(Path.Combine(Directory.CreateDirectory("observations").FullName, "311216_23_N1_00.pnt"), begin, 15000, 1, false,
                (point, values) => Fill(values, 1000 + 500 * Math.Exp(-Math.Pow((point - 7000) * 0.0999424, 2) / (2 * 60 * 60)) * (1 + 0.1 * (random.NextDouble() - 0.5))));
            Form1.Settings.standart_way = "observations";
            Form1 form = Tracing_regime_form("31 12 2016", "01 01 2017");
            Control<CheckBox>(form, "Paraneter_count_checkBox").Checked = true;
            Control<CheckBox>(form, "Elongation_checkBox").Checked = true;

            Press_start(form);

            string december = Path.Combine(folder, "results", "December 2016", "Об источниках", "SRC", "SRC December 2016.txt");
            // The log text is the failure message, so a missing file shows the reason.
            Assert.True(File.Exists(december), File.ReadAllText("log.txt"));
            Assert.Contains(File.ReadAllLines(december), l => l.StartsWith("SRC") && l.Contains("2016"));
            Assert.False(Directory.Exists(Path.Combine(folder, "results", " 2017")));
        }

        // Источники, которых нет в часовых файлах, при снятом флажке Элонгация: каждый получает строку с -- за каждую дату, о проблемах сообщается
        [Fact]
        public void Sources_that_fail_to_cut_get_rows_with_dashes()
        {
            string folder = Work_folder();
            Directory.CreateDirectory("sources_for_CME_tracing");
            // No observation files are written, so neither source can be cut on either date.
            File.WriteAllText(Path.Combine("sources_for_CME_tracing", "sources_09_2016.txt"), "SRC1 10 00 00 40 0 0\nSRC2 12 00 00 20 0 0\n");
            Form1.Settings.standart_way = "observations";
            Form1 form = Tracing_regime_form("16 09 2016", "17 09 2016");
            Control<CheckBox>(form, "Paraneter_count_checkBox").Checked = true;
            Control<CheckBox>(form, "Elongation_checkBox").Checked = false;

            Assert.Contains("The program is executed, but with some data there were problems. For more information, see the log.", Press_start(form));

            foreach (string day in new[] { "16 09 16.txt", "17 09 16.txt" })
            {
                string[] rows = File.ReadAllLines(Path.Combine(folder, "results", "September 2016", day));
                // Coordinates come back padded to two digits, with two spaces between α and δ and
                // then -- in place of values.
                Assert.Contains(rows, l => l.StartsWith("SRC1\t10 00 00  40 00 00--   "));
                Assert.Contains(rows, l => l.StartsWith("SRC2\t12 00 00  20 00 00--   "));
            }
            Assert.Contains("Источник SRC2 не удалось вырезать", File.ReadAllText("log.txt"));
        }

        // Списка источников за первый месяц нет: переход к следующему месяцу приходит на его 1-е число, список сентября
        // читается, и даты сентября получают строки источника
        [Fact]
        public void List_of_the_next_month_is_read_when_the_first_month_has_none()
        {
            string folder = Work_folder();
            Directory.CreateDirectory("sources_for_CME_tracing");
            File.WriteAllText(Path.Combine("sources_for_CME_tracing", "sources_09_2016.txt"), "SRC1 10 00 00 40 0 0\n");
            Form1.Settings.standart_way = "observations";
            // Only September has a list; the August dates of the run have none.
            Form1 form = Tracing_regime_form("30 08 2016", "03 09 2016");
            Control<CheckBox>(form, "Paraneter_count_checkBox").Checked = true;

            Press_start(form);

            foreach (string day in new[] { "02 09 16.txt", "03 09 16.txt" })
                Assert.Contains(File.ReadAllLines(Path.Combine(folder, "results", "September 2016", day)), l => l.StartsWith("SRC1\t10 00 00  40 00 00"));
        }

        // Нечитаемый файл в папке Sun при подсчете индексов: сообщение о файлах Солнца остается в log.txt вместе с сообщениями подсчета
        [Fact]
        public void Sun_file_problems_stay_in_the_log_of_index_counting()
        {
            Work_folder();
            // The Sun folder comes with the work folder; this one-line file cannot be read as Sun
            // data.
            File.WriteAllText(Path.Combine("Sun", "bad.txt"), "x\n");
            Directory.CreateDirectory("sources_for_CME_tracing");
            File.WriteAllText(Path.Combine("sources_for_CME_tracing", "sources_09_2016.txt"), "SRC1 10 00 00 40 0 0\n");
            Form1.Settings.standart_way = "observations";
            Form1 form = Tracing_regime_form("16 09 2016", "16 09 2016");
            Control<CheckBox>(form, "Paraneter_count_checkBox").Checked = true;

            Press_start(form);

            string log = File.ReadAllText("log.txt");
            Assert.Contains("There were problems when reading Sun files", log);
            // No observation files exist, so cutting fails as well. Both kinds of message must end
            // up in one log, neither replacing the other.
            Assert.Contains("Источник SRC1 не удалось вырезать", log);
        }
    }
}
