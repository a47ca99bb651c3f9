/*
 * Runs the calibration tab of Form1 end to end on short data. Each test writes synthetic hour
 * files through Hour_file, whose callback fills every point's channel values from Bump and
 * Step_height. It then writes sources, settings and list files, loads the form, presses Start one
 * or more times, and checks the result files, Rectangles.txt and log.txt. Alpha and Coordinates
 * turn a culmination point into a source coordinate line, and the Check_ helpers read the last
 * number on result lines. Between presses the tests share state through the files they write and
 * the form's controls.
 */
using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    // Вкладка «Калибровка» на коротких данных: поиск и рисунки ступенек, калибровка по ступенькам и по источникам
    public class CalibrationTests
    {
        /// <summary>
        /// Seconds per recorded point: Bump uses it to turn a point offset into time, and Alpha
        /// passes it to the culmination-to-coordinates conversion.
        /// </summary>
        const double sec_in_one_point = 0.0999424;
        /// <summary>
        /// The tests place the step on points step_center-24 through step_center+25, which is 50
        /// points, or about 5 s at sec_in_one_point.
        /// </summary>
        const int step_center = 3093;                  // стандартный центр 5-секундной ступеньки в часе 21
        static readonly DateTime begin = new DateTime(2016, 9, 20, 20, 0, 0); // файл 200916_21: час 20-21 по Москве

        // Поиск ступенек пишет Rectangles.txt и рисунки ступенек; калибровка по найденным (из файла) и по стандартным
        // ступенькам: высота источника 500 АЦП в каждой полосе, ступенька в полосе n - 600 + 100 n АЦП (в суммарной колонке 1300),
        // т.е. в кельвинах источник в каждой полосе в 2100 / высоту ступеньки этой полосы раз больше
        [Fact]
        public void Steps_are_found_drawn_and_calibrate_the_source()
        {
            string folder = Work_folder();
            // The callback receives each point number and that point's channel array. A
            // 30000-point hour is long enough to hold both the step at 3093 and the source bump at
            // 20000.
            string file = Hour_file(Path.Combine(Directory.CreateDirectory("observations").FullName, "200916_21_N1_00.pnt"), begin, 30000, 1, false,
                (point, values) =>
                {
                    // Channel i gets band i % 7 + 1, so channels 0..6 take steps of 700..1300. For
                    // example, at point 3093 channel 0 is 1000 + 700 + Bump(3092, 20000, 500), and
                    // that Bump is about 0 because it is 1690 s from the peak.
                    for (int i = 0; i < values.Length; i++)
                        values[i] = (float)(1000 + (point > step_center - 25 && point <= step_center + 25 ? Step_height(i % 7 + 1) : 0) + Bump(point - 1, 20000, 500));
                });
            // In the culmination-point cutting mode, 20000 matches the Bump centre above, so SRC
            // is cut at the synthetic source.
            File.WriteAllText("sources.txt", "SRC 20000 1 1 1 1 6\n");
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\nData_type_groupBox\tshort_data"
                + "\nsource_cutting_mode_selector\tcutting_from_culmination_point_and_beam_number\nsource_list_containts_names\tyes\ncoordinate_year\t2016\nSvertka_regime\t0"
                + "\nAdd_beam_groupBox\tnever\nfirst_observation_date\t20\t9\t2016\nlast_observation_date\t20\t9\t2016\nCount_flux\tyes"
                + "\nCalibration_groupBox\tyes\nCalibration_by_rectancle_checkBox\tyes\nCalibration_rectangles_groupBox\tby_file"
                + "\nRectangle_search_groupBox\tall\nRectangle_drowing_checkBox\tyes\n");
            Form1 form = Loaded_form();
            Form1.Settings.way_to_initial_file_mass = new[] { file }; // как после «Выбрать файлы...»
            Press_start(form);

            // Each Rectangles.txt line holds an hour and a step centre, so "21: 3093" means the
            // step was found exactly where it was generated.
            Assert.Contains("21: " + step_center, File.ReadAllLines("Rectangles.txt"));
            string[] pictures = Directory.GetFiles(Path.Combine(folder, "results", "Finded_rectangles"), "*.jpg");
            Assert.Single(pictures);
            using (Bitmap picture = new Bitmap(pictures[0]))
            {
                int white = 0;
                // Every 4th pixel in each direction is sampled, which gives about Width*Height/16
                // samples in all.
                for (int x = 0; x < picture.Width; x += 4)
                    for (int y = 0; y < picture.Height; y += 4)
                        if (picture.GetPixel(x, y).GetBrightness() > 0.9) white++;
                // At least half of the samples must be bright, and at least 100 must not be, so
                // the picture is neither empty nor fully white.
                Assert.InRange(white, picture.Width * picture.Height / 32, picture.Width * picture.Height / 16 - 100);
            }
            Check_rectangle_calibration(folder);
            // центр найденной ступеньки указывает на середину ступеньки и в вырезанном из записи массиве
            Form1.Scintillating_source step = new Form1.Current_hour(file).Rectangle_search(null, null, 1, 1, 7, out bool correct, out string note).Single();
            double[] signal = step.Initial_signal_in_general_band_set_clone;
            // Offsets -25 and 24 lie on the step and -26 and 25 lie just outside it. So the cut
            // general-band signal is 2300 (1000 + 1300) across 50 samples and 1000 on both sides,
            // which checks both width and centring.
            Assert.Equal(new[] { 1000.0, 2300, 2300, 1000 }, new[] { -26, -25, 24, 25 }.Select(k => signal[step.Culmination_number_in_cutting_record + k]));

            // The second pass uses standard step positions with no search, so calibration must
            // agree without Rectangles.txt results.
            Control<RadioButton>(form, "Standart_rectangle_radioButton").Checked = true;
            Control<RadioButton>(form, "None_rectangle_search_radioButton").Checked = true;
            // The old results are deleted because Check_rectangle_calibration requires exactly one
            // result file.
            Directory.Delete(Path.Combine(folder, "results"), true);
            Press_start(form);
            Check_rectangle_calibration(folder);
            File.Delete(file);
        }

        // Калибровка по источникам за две даты одним «Стартом»: калибровочный источник CAL (10 Ян) и источники T10, T15
        // высотой в 1 и 1,5 высоты CAL; во второй день усиление вдвое больше, но потоки в Ян те же - 10 и 15
        [Fact]
        public void Calibration_by_sources_gives_each_date_its_own_gain()
        {
            string folder = Work_folder();
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "corrections_short_data"), "corrections_short_data");
            string observations = Directory.CreateDirectory("observations").FullName;
            DateTime first = new DateTime(2016, 9, 20, 22, 0, 0);
            // The right ascensions of sources peaking at points 11500, 19500 and 27500 in the
            // first day's hour are fixed once and reused for both days.
            double[] alpha = new[] { 11500, 19500, 27500 }.Select(point => Alpha(first, point)).ToArray();
            for (int day = 0; day < 2; day++)
            {
                DateTime day_begin = first.AddDays(day);
                // On each day the same right ascensions peak at different points, so each one is
                // moved relative to 19500 by its difference from that day's right ascension at
                // 19500.
                int[] points = alpha.Select(a => (int)Math.Round(19500 + (a - Alpha(day_begin, 19500)) / (sec_in_one_point * 1.0027379))).ToArray();
                // The file is named after the hour that ends at day_begin + 1 h. Amplitudes are
                // multiplied by 1 + day, so the second day has twice the gain. The 750 bump is 1.5
                // × 500, which gives T15.
                Hour_file(Path.Combine(observations, day_begin.AddHours(1).ToString("ddMMyy_HH") + "_N1_00.pnt"), day_begin, 33000, 1, false,
                    (point, values) => Fill(values, 1000 + (1 + day) * (Bump(point - 1, points[0], 500) + Bump(point - 1, points[1], 500) + Bump(point - 1, points[2], 750))));
            }
            // CAL is given 10 Jy; T10 and T15 must come out as 10 and 15 on both dates only if
            // each date is calibrated with its own gain.
            File.WriteAllText("Calibration_list.txt", "CAL " + Coordinates(alpha[0]) + " BSA: 10\n");
            File.WriteAllText("sources.txt", "T10 " + Coordinates(alpha[1]) + "\nT15 " + Coordinates(alpha[2]) + "\n");
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\nstandart_way\t" + observations + "\nData_type_groupBox\tshort_data"
                + "\nsource_list_containts_names\tyes\ncoordinate_year\t2016\nBand_number_ListBox_SelectedIndex\t0\nSvertka_regime\t2\nAdd_beam_groupBox\tnever\nfirst_observation_date\t20\t9\t2016"
                + "\nlast_observation_date\t21\t9\t2016\nCount_flux\tyes\nCalibration_groupBox\tyes\nCalibration_by_sources_checkBox\tyes\nCalibration_list_reading_checkBox\tyes\n");
            Form1 form = Loaded_form();
            Press_start(form);
            foreach (string date in new[] { "September_20_2016", "September_21_2016" })
                foreach (int flux in new[] { 10, 15 })
                    Check_source_calibration(folder, "T" + flux, date, flux);

            // новый «Старт» за последнюю дату по составленному списку с исправленным потоком калибровочного источника
            File.WriteAllLines("Calibration_list_by_bands.txt", File.ReadAllLines("Calibration_list_by_bands.txt").Select(l => l.StartsWith("CAL") ? l.Remove(l.Length - 2) + "20" : l));
            // Reading the calibration list is switched off so the program uses the edited by-bands
            // list rather than building it again from Calibration_list.txt.
            Control<CheckBox>(form, "Calibration_list_reading_checkBox").Checked = false;
            // The second run starts on the 21st, which is the last date set in the settings.
            Control<TextBox>(form, "begin_day_textBox").Text = "21";
            Press_start(form);
            Check_source_calibration(folder, "T10", "September_21_2016", 20);
            foreach (string file in Directory.GetFiles(observations))
                File.Delete(file);
        }

        // Поправки калибровки по источникам: в градусе склонения источника (40) строк нет - берется ближайшая строка соседних градусов
        [Fact]
        public void Correction_of_a_degree_without_rows_is_taken_from_the_nearest_row()
        {
            Work_folder();
            // Each row is a declination in degrees followed by six values. No row falls inside
            // 40°, only 39.5 and 41.
            File.WriteAllText("corrections_short_data", "39.5 2 2 2 2 2 2\n41 3 3 3 3 3 3\n");
            Form1.BSA_parameters.choosed_data_type = Form1.BSA_parameters.Date_type.short_data;
            // Beam declinations are loaded before the corrections are read, in the same order the
            // test keeps.
            Form1.BSA_parameters.Reading_of_beam_declinations_BSA3(out bool success, out string note);
            Form1.Band_calibration_by_sources.Correction_reading(out success, out note);
            Assert.True(success, note);

            // The declination is passed in arcseconds. At 40° the row at 39.5 (0.5° away) is
            // nearer than 41 (1° away), which gives 2; at 40.9° the row at 41 is 0.1° away, which
            // gives 3.
            Assert.Equal(2, Form1.Band_calibration_by_sources.Correction_for_this_source(40 * 3600, 1));
            Assert.Equal(3, Form1.Band_calibration_by_sources.Correction_for_this_source(40.9 * 3600, 1));
        }

        // Калибровочный источник FAR, который не удается вырезать (нет файла его часа), добавлен к полосе 01 - не последней
        // в луче источника: "Старт" сообщает о проблемах, а log.txt называет FAR (следующие полосы не стирают сообщение)
        [Fact]
        public void Calibration_source_that_cannot_be_cut_is_reported_in_any_band()
        {
            string folder = Work_folder();
            File.Copy(Path.Combine(Path.GetDirectoryName(typeof(Form1).Assembly.Location), "corrections_short_data"), "corrections_short_data");
            string observations = Directory.CreateDirectory("observations").FullName;
            DateTime first = new DateTime(2016, 9, 20, 22, 0, 0);
            // Only hour 23 of 20 September exists, holding CAL at 11500 and T10 at 19500.
            Hour_file(Path.Combine(observations, "200916_23_N1_00.pnt"), first, 33000, 1, false,
                (point, values) => Fill(values, 1000 + Bump(point - 1, 11500, 500) + Bump(point - 1, 19500, 500)));
            File.WriteAllText("Calibration_list.txt", "CAL " + Coordinates(Alpha(first, 11500)) + " BSA: 10\n");
            File.WriteAllText("sources.txt", "T10 " + Coordinates(Alpha(first, 19500)) + "\n");
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\nstandart_way\t" + observations + "\nData_type_groupBox\tshort_data"
                + "\nsource_list_containts_names\tyes\ncoordinate_year\t2016\nBand_number_ListBox_SelectedIndex\t0\nSvertka_regime\t2\nAdd_beam_groupBox\tnever\nfirst_observation_date\t20\t9\t2016"
                + "\nlast_observation_date\t20\t9\t2016\nCount_flux\tyes\nCalibration_groupBox\tyes\nCalibration_by_sources_checkBox\tyes\nCalibration_list_reading_checkBox\tyes\n");
            Form1 form = Loaded_form();
            Press_start(form);

            var list = File.ReadAllLines("Calibration_list_by_bands.txt").ToList();
            // The inserted line follows the CAL line format: right ascension 3 0 0, declination 40
            // 0 0, flux 20. No hour file covers that right ascension, so FAR cannot be cut.
            list.Insert(list.FindIndex(l => l.StartsWith("CAL")), "FAR 3 0 0 40 0 0 20"); // первая полоса с CAL - полоса 01
            File.WriteAllLines("Calibration_list_by_bands.txt", list);
            Control<CheckBox>(form, "Calibration_list_reading_checkBox").Checked = false;
            // Press_start returns the status message shown after Start.
            Assert.Contains("The program is executed, but with some data there were problems. For more information, see the log.", Press_start(form));
            Assert.Contains("Калибровочный источник FAR не удалось вырезать", File.ReadAllText("log.txt"));
            foreach (string hour_file in Directory.GetFiles(observations))
                File.Delete(hour_file);
        }

        // Калибровка по ступенькам из Rectangles.txt, где вторая ступенька названа в часе 22, а файл этого часа без ступенек:
        // в log.txt для каждой из 6 полос указано, почему она не откалибрована
        [Fact]
        public void Missing_second_step_is_reported_for_each_band()
        {
            string folder = Work_folder();
            string observations = Directory.CreateDirectory("observations").FullName;
            // Hour 21 holds a 1000-unit step at the standard centre, while hour 22 below is flat.
            string file = Hour_file(Path.Combine(observations, "200916_21_N1_00.pnt"), begin, 30000, 1, false,
                (point, values) => Fill(values, 1000 + (point > step_center - 25 && point <= step_center + 25 ? 1000 : 0)));
            Hour_file(Path.Combine(observations, "200916_22_N1_00.pnt"), begin.AddHours(1), 10000, 1, false, (point, values) => Fill(values, 1000));
            File.WriteAllText("sources.txt", "SRC 20000 1 1 1 1 6\n");
            // The file names a step at 3093 for hours 21 and 22. Search is set to none, so hour
            // 22's missing step shows up only during calibration.
            File.WriteAllText("Rectangles.txt", "21, 22: " + step_center + "\n");
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\nData_type_groupBox\tshort_data"
                + "\nsource_cutting_mode_selector\tcutting_from_culmination_point_and_beam_number\nsource_list_containts_names\tyes\ncoordinate_year\t2016\nSvertka_regime\t0"
                + "\nAdd_beam_groupBox\tnever\nfirst_observation_date\t20\t9\t2016\nlast_observation_date\t20\t9\t2016\nCount_flux\tyes"
                + "\nCalibration_groupBox\tyes\nCalibration_by_rectancle_checkBox\tyes\nCalibration_rectangles_groupBox\tby_file\nRectangle_search_groupBox\tnone\n");
            Form1 form = Loaded_form();
            Form1.Settings.way_to_initial_file_mass = new[] { file };
            Press_start(form);
            // One log line per band (six in all) must name the hour 22 file and the step centre.
            Assert.Equal(6, File.ReadAllLines("log.txt").Count(l => l.Contains("200916_22") && l.Contains("ступеньку с центром в точке " + step_center)));
            foreach (string hour_file in Directory.GetFiles(observations))
                File.Delete(hour_file);
        }

        // Поиск нестандартных ступенек: 20 и 21 сентября - только час 21, 22 сентября - часы 17 и 21, все ступеньки стандартные.
        // Первые две даты объединяются, и в списке проверенных дат вторая остается со своей датой (не 01.01.0001);
        // третья, с теми же ступеньками, но с другими часами без стандартной ступеньки, не объединяется, и ее предупреждение не теряется
        [Fact]
        public void Step_search_merges_dates_with_the_same_steps_and_warnings()
        {
            string folder = Work_folder();
            string observations = Directory.CreateDirectory("observations").FullName;
            // Four hour files are written: 20 and 21 September hour 21, then 22 September hours 17
            // and 21, because begin + 2 days - 4 h starts at 16:00. Each has the standard step.
            string[] files = new[] { begin, begin.AddDays(1), begin.AddDays(2).AddHours(-4), begin.AddDays(2) }.Select(hour_begin =>
                Hour_file(Path.Combine(observations, hour_begin.AddHours(1).ToString("ddMMyy_HH") + "_N1_00.pnt"), hour_begin, 6000, 1, false,
                    (point, values) => Fill(values, 1000 + (point > step_center - 25 && point <= step_center + 25 ? 1000 : 0)))).ToArray();
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\nData_type_groupBox\tshort_data"
                + "\nsource_cutting_mode_selector\tcutting_from_culmination_point_and_beam_number\nsource_list_containts_names\tyes\ncoordinate_year\t2016\nSvertka_regime\t0"
                + "\nAdd_beam_groupBox\tnever\nfirst_observation_date\t20\t9\t2016\nlast_observation_date\t22\t9\t2016\nRectangle_search_groupBox\tonly_not_standart\n");
            Form1 form = Loaded_form();
            Form1.Settings.way_to_initial_file_mass = files;
            Press_start(form);
            // The checked dates are listed with their hours. The 20th and 21st share hours and
            // missing hours and are merged into one range. The 22nd also has hour 17, so it keeps
            // its own warning.
            Assert.Equal(new[] { "! Проверенные даты и часы:", "! " + begin.ToLongDateString() + " : 21", "! " + begin.AddDays(1).ToLongDateString() + " : 21",
                "! " + begin.AddDays(2).ToLongDateString() + " : 17, 21", "",
                "! по датам: 20.09.2016-21.09.2016", "! Не найдены стандартно расположенные ступеньки в часах: 01 05 09 13 17 ",
                "! по датам: 22.09.2016", "! Не найдены стандартно расположенные ступеньки в часах: 01 05 09 13 " },
                File.ReadAllLines("Rectangles.txt").SkipWhile(l => l != "! Проверенные даты и часы:"));
            foreach (string hour_file in Directory.GetFiles(observations))
                File.Delete(hour_file);
        }

        /// <summary>
        /// Exactly one result file must exist for the source and date; otherwise the log is shown.
        /// The last number on its "average (JAN)" line must be within 0.05 Jy of flux.
        /// </summary>
        static void Check_source_calibration(string folder, string name, string date, double flux)
        {
            string[] results = Directory.GetFiles(Path.Combine(folder, "results", "Calibration_by_sources"), "Source_calibration_" + name + "_" + date + "*.txt", SearchOption.AllDirectories);
            Assert.True(results.Length == 1, File.ReadAllText("log.txt"));
            Assert.InRange(Last_number(File.ReadAllLines(results[0]).Single(l => l.StartsWith("average (JAN)"))), flux - 0.05, flux + 0.05);
        }

        // Прямое восхождение источника, кульминирующего на склонении 40° в точке point часа, начавшегося в begin
        static double Alpha(DateTime begin, int point)
        {
            Form1.Astrometry.Star_Time(begin, out double h, out double m, out double s);
            // The declination is given as 40° in arcseconds, and both epochs are 2016. The success
            // flag and note are not checked; only the right ascension in seconds is returned.
            Form1.Astrometry.Coordinates_from_apparent_culmination_moment(point, sec_in_one_point, 2016, 2016, 40 * 3600, h * 3600 + m * 60 + s,
                out double a_sec, out double d_sec, out bool success, out string note);
            return a_sec;
        }

        static string Coordinates(double a_sec)
        {
            // For example, a_sec = 3725.5 gives "1 2 5.5 40 0 0": hours, minutes and seconds of
            // right ascension, then the fixed 40° declination.
            TimeSpan a = TimeSpan.FromSeconds(a_sec);
            return a.Hours + " " + a.Minutes + " " + (a.Seconds + a.Milliseconds / 1000.0).ToString(CultureInfo.InvariantCulture) + " 40 0 0";
        }

        static void Check_rectangle_calibration(string folder)
        {
            // Exactly one rectangle calibration file for SRC must exist after each run.
            string[] results = Directory.GetFiles(Path.Combine(folder, "results", "Calibration_by_rectangle"), "Rectangle_calibration_SRC_*.txt", SearchOption.AllDirectories);
            Assert.True(results.Length == 1, File.ReadAllText("log.txt"));
            string[] lines = File.ReadAllLines(results[0]);
            // Average lines are excluded, so the ADC and KELVIN arrays are indexed by band in file
            // order.
            string[] flux_ADC = lines.Where(l => l.Contains("(ADC)") && !l.StartsWith("average")).ToArray();
            string[] flux_KELVIN = lines.Where(l => l.Contains("(KELVIN)") && !l.StartsWith("average")).ToArray();
            Assert.Equal(6, flux_KELVIN.Length);
            for (int band = 1; band <= 6; band++)
            {
                Assert.InRange(Last_number(flux_ADC[band - 1]), 0.95 * 500, 500); // среднее по 60 с на вершине
                // Kelvin over ADC must equal 2100 / step height. For example, band 1 has a 700
                // step, so the ratio is 3; band 6 has 1200, so it is 1.75.
                Assert.InRange(Last_number(flux_KELVIN[band - 1]) / Last_number(flux_ADC[band - 1]), 2100 / Step_height(band) - 0.001, 2100 / Step_height(band) + 0.001);
            }
        }

        /// <summary>
        /// Band 1 gives 700 and band 7 gives 1300, the step used in the summary column.
        /// </summary>
        static double Step_height(int band) => 600 + 100 * band;

        /// <summary>
        /// Parses the last space-separated token with invariant culture, so a decimal point is
        /// expected.
        /// </summary>
        static double Last_number(string line) => double.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Last(), CultureInfo.InvariantCulture);

        /// <summary>
        /// A Gaussian in time with σ = 60 s, since 2 * 60 * 60 = 2σ². For example, a point 600
        /// samples (about 60 s) from culmination gives about 0.607 × height.
        /// </summary>
        static double Bump(int point, int culmination_point, double height)
        {
            double t_sec = (point - culmination_point) * sec_in_one_point;
            return height * Math.Exp(-t_sec * t_sec / (2 * 60 * 60));
        }
    }
}
