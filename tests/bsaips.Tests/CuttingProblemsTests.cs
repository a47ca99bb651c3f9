using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    // Вырезание и обработка источников кнопкой «Старт» на коротких данных: индекс и рисунок дополнительного луча,
    // сообщения о сбоях обработки, «Отмена» в окне готового массива, файлы, выбранные в поставляемой папке
    public class CuttingProblemsTests
    {
        /// <summary>
        /// At this interval there are about 10.006 points per second.
        /// </summary>
        const double sec_in_one_point = 0.0999424;
        const int point_quantity = 15000;           // 25 минут записи
        /// <summary>
        /// 7000 points is about 699.6 s, roughly 11.7 minutes after begin.
        /// </summary>
        const int culmination_point = 7000;
        static readonly DateTime begin = new DateTime(2016, 9, 20, 22, 0, 0); // файл 200916_23: час 22-23 по Москве
        const string file_name = "200916_23_N1_00.pnt";   // источник со склонением 40° - в модуле 1 регистратора 1

        // Источник по α/δ из файла, выбранного «Выбрать файлы...» в папке observations (диалог Mono возвращает путь от текущей
        // папки); в основном луче высота 500 и m = 0,3, в дополнительном - 200 и m = 0,15: у дополнительного луча свои индекс,
        // отметка кульминации и спектр на рисунке (спектр ниже, чем в основном луче, - и половина рисунка со спектром другая)
        [Fact]
        public void Add_beam_has_its_own_index_marker_and_spectrum_in_files_picked_in_shipped_folder()
        {
            string folder = Start_settings(1, "Picture_of_source\tyes\nMarking\tyes\nSpectr_drowing\tyes\n");
            Form1 form = Loaded_form();
            // A path relative to the current folder, as the dialog returns it.
            Form1.Settings.way_to_initial_file_mass = new[] { Path.Combine("observations", file_name) };

            Assert.Contains("Program completed successfully", Press_start(form));
            string[] rows = File.ReadAllLines(Path.Combine(folder, "results", "out_file.txt"));
            Assert.InRange(Index(rows, "gen"), 0.27, 0.33);
            Assert.InRange(Index(rows, "add"), 0.13, 0.17);
            // The main picture's name also matches SRC___*.jpg, so it is taken as the only match
            // other than the add beam picture.
            string add_picture = Directory.GetFiles(Path.Combine(folder, "results"), "SRC___*_add_beam.jpg", SearchOption.AllDirectories).Single();
            Check_marker_on_curve(add_picture);
            // Both pictures must be the same size, since the same pixels are read from each. Only
            // the part more than 50 pixels right of the middle and below y = 30 is compared.
            using (Bitmap add = new Bitmap(add_picture))
            using (Bitmap main = new Bitmap(Directory.GetFiles(Path.Combine(folder, "results"), "SRC___*.jpg", SearchOption.AllDirectories).Single(f => f != add_picture)))
                Assert.Contains(from x in Enumerable.Range(main.Width / 2 + 50, main.Width / 2 - 50) from y in Enumerable.Range(30, main.Height - 30)
                                select main.GetPixel(x, y) != add.GetPixel(x, y), different => different);
        }

        // Источник без мерцаний: спектр мощности не вычисляется (он весь на уровне шумов), рисунок без спектра рисуется;
        // сбой записан в журнал и сообщен в конце
        [Fact]
        public void Failed_spectrum_is_logged_and_reported_while_picture_is_drawn()
        {
            // With scintillations 0 the signal is a smooth bump plus ±1 noise, so the spectrum
            // stays at noise level.
            string folder = Start_settings(0, "Spectr_to_file\tyes\nPicture_of_source\tyes\n");
            Form1 form = Loaded_form();
            Form1.Settings.way_to_initial_file_mass = new[] { Path.Combine("observations", file_name) };

            Assert.Contains("The program is executed, but with some data there were problems. For more information, see the log.", Press_start(form));
            Assert.Contains(File.ReadAllLines("log.txt"), l => l.StartsWith("При вычислении спектра мощности источника") && l.Contains(" в основном луче "));
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(folder, "results"), "SRC___*.jpg", SearchOption.AllDirectories));
        }

        // «Искать источник во всех файлах» по стандартному пути observations/*year/*mm/*dd: файлы 20.09 и 21.09 в папках своих дат
        // (21.09 источник кульминирует на 236 с раньше), каждая дата вырезается из файла своей папки
        [Fact]
        public void Source_is_cut_on_each_date_from_its_own_folder_of_standard_way()
        {
            string folder = Start_settings(1, "Way_selector\tStandart_way\nData_selector\tSearch_of_source_in_all_files\nstandart_way\t"
                + Path.Combine("observations", "*year", "*mm", "*dd") + "\n");
            File.Move(Path.Combine("observations", file_name), Path.Combine(Directory.CreateDirectory(Path.Combine("observations", "2016", "09", "20")).FullName, file_name));
            Random random = new Random(7);
            // 2360 points * 0.0999424 s ≈ 235.9 s, the daily advance of sidereal time, so the same
            // α culminates at point 4640. This day has no scintillations: noise of 0..20 and the
            // bump in every column of 3 modules.
            Hour_file(Path.Combine(Directory.CreateDirectory(Path.Combine("observations", "2016", "09", "21")).FullName, "210916_23_N1_00.pnt"), begin.AddDays(1), point_quantity, 3, false,
                (point, values) => Fill(values, 1000 + 20 * random.NextDouble() + 500 * Math.Exp(-Math.Pow((point - culmination_point + 2360) * sec_in_one_point, 2) / (2 * 60 * 60))));
            Form1 form = Loaded_form();

            Assert.Contains("Program completed successfully", Press_start(form));
            string[] rows = File.ReadAllLines(Path.Combine(folder, "results", "out_file.txt"));
            Assert.Contains(rows, r => r.StartsWith("September_20_2016") && r.Contains(" SRC "));
            Assert.Contains(rows, r => r.StartsWith("September_21_2016") && r.Contains(" SRC "));
        }

        // Стандартный путь без частей со '*' (поставляемый observations) и "Искать источник во всех файлах": файлы ищутся
        // в самой папке пути, источник вырезается из лежащего в ней файла
        [Fact]
        public void Source_is_cut_from_folder_of_standard_way_without_templates()
        {
            string folder = Start_settings(1, "Way_selector\tStandart_way\nData_selector\tSearch_of_source_in_all_files\nstandart_way\tobservations\n");
            Form1 form = Loaded_form();

            Press_start(form);
            Assert.Contains(File.ReadAllLines(Path.Combine(folder, "results", "out_file.txt")), r => r.StartsWith("September_20_2016") && r.Contains(" SRC "));
        }

        // Полосы "по файлу" declination_and_bands: файл без строки диапазона склонений (только комментарий) - сообщение об ошибке
        // чтения файла, Старт заканчивается без сбоя; основной набор distance: 1 со строкой dist_nearest: 1 (это не команда nearest)
        // принимается - источник вырезается
        [Theory]
        [InlineData("! только комментарий\n", false)]
        [InlineData("from -9 02 14 to 43 16 07\ngeneral_band_set\ndistance: 1\ndist_nearest: 1\n", true)]
        public void Band_file_without_range_is_reported_and_distance_with_dist_nearest_is_cut(string band_file, bool cut)
        {
            // more_settings is written after the defaults, so Add_beam_groupBox never comes later
            // in the file than always.
            string folder = Start_settings(1, "Band_number_ListBox_SelectedIndex\t1\nAdd_beam_groupBox\tnever\n");
            File.WriteAllText("declination_and_bands", band_file);
            Form1 form = Loaded_form();
            Form1.Settings.way_to_initial_file_mass = new[] { Path.Combine("observations", file_name) };

            List<string> messages = Press_start(form);
            // The read error is expected exactly when nothing is cut.
            Assert.Equal(!cut, messages.Contains("An error occurred while reading the file declination_current_yer_sec and general_band_set_sum_as_set. See the log."));
            string out_file = Path.Combine(folder, "results", "out_file.txt");
            // out_file.txt may be absent when nothing is cut, hence the File.Exists check.
            Assert.Equal(cut, File.Exists(out_file) && File.ReadAllLines(out_file).Any(r => r.StartsWith("September_20_2016") && r.Contains(" SRC ")));
        }

        // «Отмена» в окне готового массива: Старт заканчивается без обработки - и когда файлы не выбирались,
        // и когда остался список прошлого запуска; программа открыта
        [Fact]
        public void Cancel_in_ready_array_window_ends_start_with_nothing_processed()
        {
            string folder = Work_folder();
            Form1 form = Loaded_form();
            string file = Path.Combine(folder, "signal.txt");
            File.WriteAllLines(file, ReadyArrayTests.Bump_signal(9000, 4500, 0.1, 1).Select(v => v.ToString(CultureInfo.InvariantCulture)));
            Control<RadioButton>(form, "Short_data_radiobutton").Checked = true;
            Control<RadioButton>(form, "Cutting_and_processing_sourse_radioButton").Checked = true;
            Control<RadioButton>(form, "cutting_from_ready_array_radioButton").Checked = true;
            Control<CheckBox>(form, "Flux_checkBox").Checked = true;
            ReadyArrayTests.Set_dates(form, "20 09 2016", "20 09 2016");
            Control<RadioButton>(form, "None_rectangle_search_radioButton").Checked = true;
            Control<TextBox>(form, "Spectrum_point_quantity_textBox").Text = "256";
            Form1.Settings.way_to_result_directory = Path.Combine(folder, "results");
            // Clicks the Отмена button of the window handed to the callback.
            Action<Form> cancel = f => f.Controls.OfType<Button>().First(b => b.Text == "Отмена").PerformClick();

            // The first pass has no chosen files; the second keeps a list as if from an earlier
            // run. Both must give no messages and no out_file.txt, and must leave the form open.
            foreach (string[] chosen in new[] { null, new[] { file } })
            {
                Form1.Settings.way_to_initial_file_mass = chosen;
                Assert.Empty(Press_start(form, cancel));
                Assert.False(File.Exists(Path.Combine(folder, "results", "out_file.txt")));
                Assert.False(form.IsDisposed);
            }
        }

        // Рабочая папка с настройками «Вырезание и обработка источников» коротких данных по α/δ за 20.09.2016 из выбранных файлов,
        // списком источников и часовым файлом в папке observations (мерцания в долях m лучей); возвращает рабочую папку
        static string Start_settings(double scintillations, string more_settings)
        {
            string folder = Work_folder();
            Write_observations(folder, scintillations, out double a_sec);
            TimeSpan a = TimeSpan.FromSeconds(a_sec);
            // The seconds keep their milliseconds, written with a dot by the invariant culture.
            // Dropping them could move the culmination by up to 1 s, about 10 points.
            File.WriteAllText("sources.txt", "SRC " + a.Hours + " " + a.Minutes + " " + (a.Seconds + a.Milliseconds / 1000.0).ToString(CultureInfo.InvariantCulture) + " 40 0 0\n");
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\ninitial_directory_for_data_file_open_file_dialog\tobservations"
                + "\nData_type_groupBox\tshort_data\nRegime_groupBox\tCutting_and_processing_sourse\nsource_cutting_mode_selector\tcutting_from_alpha_and_delta"
                + "\nsource_list_containts_names\tyes\ncoordinate_year\t2016\nBand_number_ListBox_SelectedIndex\t0\nSvertka_regime\t2\nAdd_beam_groupBox\talways"
                + "\nWay_selector\tManual_file_selector\nData_selector\tFile_selector_by_date\nfirst_observation_date\t20\t9\t2016\nlast_observation_date\t20\t9\t2016"
                + "\nCount_flux\tyes\nCount_Classic_scint_index\tyes\nSpectrum_point_quantity_textBox\t1024\n" + more_settings);
            return folder;
        }

        // Классический индекс мерцаний из строки результатов основного (gen) или дополнительного (add) луча: за потоком
        static double Index(string[] rows, string beam)
        {
            // Single fails unless exactly one row holds the beam word between spaces.
            string[] words = rows.Single(r => r.Contains(" " + beam + " ")).Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
            return double.Parse(words[Array.IndexOf(words, beam) + 2], CultureInfo.InvariantCulture);
        }

        // Синий кружок точки кульминации (единственное сплошь синее пятно 5x5) лежит в полосе красной кривой сигнала рядом с ним
        static void Check_marker_on_curve(string picture)
        {
            using (Bitmap bitmap = new Bitmap(picture))
            {
                Func<int, int, bool> blue = (x, y) => { Color c = bitmap.GetPixel(x, y); return c.B > 170 && c.R < 100 && c.G < 100; };
                Func<int, int, bool> red = (x, y) => { Color c = bitmap.GetPixel(x, y); return c.R > 170 && c.G < 100 && c.B < 100; };
                // x and y start at 2 and y stops at Height - 3, so the 5x5 check stays inside the
                // bitmap. Only the left half is searched.
                Point[] marker = (from x in Enumerable.Range(2, bitmap.Width / 2) from y in Enumerable.Range(2, bitmap.Height - 4)
                                  where blue(x, y) && Enumerable.Range(-2, 5).All(i => Enumerable.Range(-2, 5).All(j => blue(x + i, y + j)))
                                  select new Point(x, y)).ToArray();
                Assert.NotEmpty(marker);
                // The marker centre is the mean of all points whose 5x5 neighbourhood is blue.
                int marker_x = (int)marker.Average(p => p.X), marker_y = (int)marker.Average(p => p.Y);
                // Columns 8 and 9 pixels away lie outside the 5x5 marker, so red there belongs to
                // the curve. With no red, Min throws and the test fails.
                int[] curve_y = (from x in new[] { marker_x - 9, marker_x - 8, marker_x + 8, marker_x + 9 } from y in Enumerable.Range(0, bitmap.Height)
                                 where red(x, y) select y).ToArray();
                Assert.InRange(marker_y, curve_y.Min(), curve_y.Max());
            }
        }

        // Часовой файл в папке observations: в полосах основного луча источника - вершина высотой 500 с мерцаниями m = 0,3,
        // в полосах дополнительного луча - 200 с m = 0,15, всюду фон 1000 с шумом; α источника - для кульминации в точке culmination_point
        static void Write_observations(string folder, double scintillation_part, out double a_sec)
        {
            // Static settings persist between tests in one process, so they are set before the
            // bands are computed.
            Form1.BSA_parameters.choosed_data_type = Form1.BSA_parameters.Date_type.short_data;
            Form1.Settings.coordinate_year = 2016;
            Form1.Settings.band_choice_regime = Form1.Settings.Band_choice_regime.all;
            Form1.Settings.add_beam_cutting_regime = Form1.Settings.Add_beam_cutting_regimes.always;
            Form1.BSA_parameters.declination_diapason_and_bands_array = null;
            Form1.BSA_parameters.Reading_of_beam_declinations_BSA3(out bool success, out string note);
            Assert.True(success, note);
            // 40 * 3600 is 40 degrees in arcseconds.
            Form1.BSA_parameters.Bands_from_declination(0, 40 * 3600, 2016, out var bands, out var add_bands, out success, out var log);
            Assert.True(success, string.Join("\n", log));
            Form1.Astrometry.Star_Time(begin, out double h, out double m, out double s);
            Form1.Astrometry.Coordinates_from_apparent_culmination_moment(culmination_point, sec_in_one_point, 2016, 2016, 40 * 3600, h * 3600 + m * 60 + s,
                out a_sec, out double d_sec, out success, out note);
            Assert.True(success, note);

            // The file needs as many modules as the highest module number among main and add
            // bands.
            int modul_quantity = bands.Concat(add_bands).Max(b => b.modul_number);
            int[] main_columns = bands.Select(b => Column(b.modul_number, b.beam_number, b.band_number)).ToArray();
            int[] add_columns = add_bands.Select(b => Column(b.modul_number, b.beam_number, b.band_number)).ToArray();
            Random random = new Random(3);
            // 101 phases let k = 1..100 index directly; index 0 is never read.
            double[] phases = Enumerable.Range(0, 101).Select(k => 2 * Math.PI * random.NextDouble()).ToArray();
            Hour_file(Path.Combine(Directory.CreateDirectory(Path.Combine(folder, "observations")).FullName, file_name), begin, point_quantity, modul_quantity, false, (point, values) =>
            {
                double scintillations = 0; // единичная сигма, ровный спектр до 2 Гц
                // Each sine of amplitude 1/√50 has variance 0.01, so the 100 sum to variance 1.
                // The frequencies 0.02k Hz reach 2 Hz, below the Nyquist limit near 5 Hz at about
                // 10 points per second.
                for (int k = 1; k <= 100; k++)
                    scintillations += Math.Sin(2 * Math.PI * 0.02 * k * point * sec_in_one_point + phases[k]) / Math.Sqrt(50);
                double t_sec = (point - culmination_point) * sec_in_one_point;
                // 2 * 60 * 60 is 2σ² for σ = 60 s.
                double bump = Math.Exp(-t_sec * t_sec / (2 * 60 * 60));
                for (int i = 0; i < values.Length; i++)
                    values[i] = (float)(1000 + 2 * (random.NextDouble() - 0.5));
                // With unit-sigma scintillations, the main beam's relative spread is 0.3 *
                // scintillation_part, which the first test expects as an index near 0.3. The add
                // beam gets 0.15.
                foreach (int i in main_columns) values[i] += (float)(500 * bump * (1 + 0.3 * scintillation_part * scintillations));
                foreach (int i in add_columns) values[i] += (float)(200 * bump * (1 + 0.15 * scintillation_part * scintillations));
            });
        }

        // Номер колонки полосы в точке записи: модули по 8 лучей, в луче 6 полос и суммарная колонка
        static int Column(int modul, int beam, int band) => (modul - 1) * 56 + (beam - 1) * 7 + band - 1;
    }
}
