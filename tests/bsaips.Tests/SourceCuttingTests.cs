/*
 * Builds synthetic hour-long observation files with a Gaussian bump over a flat background, then
 * checks that a source is cut out of them by coordinates and by a culmination point. It also
 * checks that the flux of each cut matches the bump height summed over bands. The constructor
 * fills the static Settings and BSA_parameters state the tests depend on, and gives each instance
 * its own temporary directory, which Dispose deletes. Check_cut_on_bump holds the shared
 * assertions and Write_hour_file makes the files for the first two tests, while the last two drive
 * the whole form through Program_runner.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static bsaips.Form1;

namespace bsaips.Tests
{
    // Вырезание источника из часового файла наблюдений двумя путями Start_button_Click:
    // по прямому восхождению и склонению за дату и по точке кульминации в файле.
    public class SourceCuttingTests : IDisposable
    {
        const int point_quantity = 15000;          // 25 минут записи по 0.0999424 с
        const int culmination_point = 7000;        // вершина "источника" в записи
        const double declination_sec = 40 * 3600;  // склонение на год наблюдений (модуль 1 регистратора 1)
        static readonly DateTime begin = new DateTime(2016, 9, 20, 22, 0, 0); // файл 200916_23: час 22-23 по Москве

        /// <summary>
        /// A new Guid per test instance keeps the files of one run apart from any other, and
        /// Dispose removes the whole folder recursively.
        /// </summary>
        readonly string directory = Path.Combine(Path.GetTempPath(), "bsaips_cutting_" + Guid.NewGuid().ToString("N"));

        public SourceCuttingTests()
        {
            Directory.CreateDirectory(directory);
            // как Start_button_Click: тип данных, настройки и склонения полос из файлов рядом с программой
            // (CodeBase, а не Location: xunit запускает теневую копию сборки без файлов данных)
            Settings.way_to_exe_file_directory = Path.GetDirectoryName(new Uri(typeof(Form1).Assembly.CodeBase).LocalPath);
            // These static settings outlive the instance, so each test sets them again here
            // instead of depending on what a previous test left behind.
            Settings.coordinate_year = 2016;
            Settings.band_choice_regime = Settings.Band_choice_regime.all;
            Settings.add_beam_cutting_regime = Settings.Add_beam_cutting_regimes.always;
            Settings.standart_way_is_used = false;
            BSA_parameters.choosed_data_type = BSA_parameters.Date_type.short_data;
            // The table is cleared so the read below fills it anew; a failed read fails the
            // constructor and therefore every test in the class.
            BSA_parameters.declination_diapason_and_bands_array = null;
            BSA_parameters.Reading_of_beam_declinations_BSA3(out bool success, out string error_text);
            Assert.True(success, error_text);
        }

        public void Dispose() => Directory.Delete(directory, true);

        [Fact]
        public void Source_is_cut_by_alpha_and_delta_and_by_culmination_point()
        {
            // полосы по склонению, как в режиме "все полосы" (файл declination_and_bands)
            BSA_parameters.Bands_from_declination(0, declination_sec, 2016, out var bands, out var add_bands, out bool success, out var log);
            Assert.True(success, string.Join("\n", log));
            // Additional bands must exist, because the coordinate cut is later also required to
            // succeed on the additional band set.
            Assert.NotEmpty(add_bands);
            // The module count is the highest module number among main and additional bands, so
            // every requested band has data; the first word numpar is what the reader accepts, in
            // contrast to the refusal test below.
            string file = Write_hour_file("200916_23_N" + bands[0].registrator_number + "_00.pnt", bands.Concat(add_bands).Max(b => b.modul_number), "numpar");

            // прямое восхождение, при котором источник кульминирует в точке culmination_point
            Astrometry.Star_Time(begin, out double h, out double m, out double s);
            // Sidereal time at the file start is passed in seconds (for example 1 h 2 min 3 s
            // gives 3723), so the routine finds the right ascension whose culmination falls at
            // point 7000 with the file's sampling step.
            Astrometry.Coordinates_from_apparent_culmination_moment(culmination_point, 0.0999424, 2016, 2016, declination_sec, h * 3600 + m * 60 + s,
                out double a_sec, out double d_sec, out success, out string note);
            Assert.True(success, note);

            // One empty list is shared by both sources built below.
            var current_hours = new List<Current_hour>();
            var by_coordinates = new Scintillating_source(directory, begin.Date, current_hours, a_sec, d_sec, bands, add_bands, Source.Svertka_regime.none, false);
            // Each main band has a bump of 500 above background, so the expected flux is 500 times
            // the band count; the found culmination may be up to 20 points from 7000.
            Check_cut_on_bump(by_coordinates, bands.Count * 500.0, 20);
            Assert.True(by_coordinates.Source_is_cutted_from_add_band_set, string.Join("\n", by_coordinates.Log_clone));

            // режим точки кульминации: полосы 1-6 того же луча, точка задана на 15 с позже вершины, свертка ее уточняет
            var beam_bands = Enumerable.Range(1, 6).Select(n => BSA_parameters.BSA3_band_return(bands[0].registrator_number, bands[0].modul_number, bands[0].beam_number, n, out success, out note)).ToList();
            // No additional bands are given, so only the general band set is cut and checked here.
            var by_point = new Scintillating_source(new FileInfo(file), current_hours, culmination_point + 150, beam_bands, new List<BSA_parameters.BSA3_band>(), Source.Svertka_regime.initial_signal, false);
            // Six bands of 500 each give an expected 3000; the wider 30-point tolerance covers the
            // refinement that starts from point 7150.
            Check_cut_on_bump(by_point, 6 * 500.0, 30);
        }

        [Fact]
        public void File_without_numpar_line_is_refused()
        {
            var band = BSA_parameters.BSA3_band_return(1, 1, 1, 1, out bool success, out string note);
            // The first word parameters instead of numpar is the only thing that makes this file
            // unacceptable.
            string file = Write_hour_file("200916_23_N1_00.pnt", 1, "parameters");

            var source = new Scintillating_source(new FileInfo(file), new List<Current_hour>(), culmination_point, new List<BSA_parameters.BSA3_band> { band }, null, Source.Svertka_regime.none, false);

            // The refusal shows up both as the flag staying false and as a log line about the
            // first line of the observation file.
            Assert.False(source.Source_is_cutted_from_general_band_set);
            Assert.Contains(source.Log_clone, line => line.Contains("Первая строка файла наблюдений"));
        }

        // Данные РК16, "поиск во всех файлах", два источника в списке: у каждого источника своя строка результата
        // (дата и имя), строка не накапливает имена прежних источников файла
        [Fact]
        public void RK16_search_in_all_files_gives_one_row_per_source()
        {
            string folder = Program_runner.Work_folder();
            string file = Path.Combine(folder, "surve2009.16");
            // A minimal RK16 file whose single data line repeats 1000.0 sixteen times.
            File.WriteAllText(file, "survey\n\n\n\n\n20 09 16\n20 00 00\n\n\n\n\n\n\n\n1" + string.Concat(Enumerable.Repeat(" 1000.0", 16)) + "\n");
            // Both sources share one file, so the result for each must still be a separate row.
            File.WriteAllText("sources.txt", "AAA 1 0 0 40 0 0\nBBB 2 0 0 40 0 0\n");
            Form1 form = Program_runner.Loaded_form();
            Program_runner.Control<RadioButton>(form, "RK16_radioButton").Checked = true;
            Program_runner.Control<RadioButton>(form, "Cutting_and_processing_sourse_radioButton").Checked = true;
            Program_runner.Control<RadioButton>(form, "cutting_from_alpha_and_delta_radioButton").Checked = true;
            Program_runner.Control<CheckBox>(form, "source_name_checkBox").Checked = true;
            Program_runner.Control<RadioButton>(form, "Manual_file_selector_radioButton").Checked = true;
            Program_runner.Control<RadioButton>(form, "Search_of_source_in_all_files_radioButton").Checked = true;
            Program_runner.Control<TextBox>(form, "coordinate_year_textBox").Text = "2016";
            // Input files and the result folder are set directly in Settings after the form is
            // loaded, bypassing any file dialog.
            Settings.way_to_initial_file_mass = new[] { file };
            Settings.way_to_result_directory = "results";

            Program_runner.Press_start(form);

            // Exactly two error lines are expected, each carrying only its own source name; a row
            // that kept earlier names would read AAA BBB and fail the comparison.
            Assert.Equal(new[] { "September_20_2016__00_00 AAA error", "September_20_2016__00_00 BBB error" },
                File.ReadAllLines(Path.Combine("results", "error_file.txt")).Where(l => l.Contains("error")));
        }

        // Вырезание по точке кульминации за две даты: каждая дата - из выбранного файла этой даты
        // (вершина 20 сентября - 500, 21 сентября - 1000 в каждой полосе), а не из первого выбранного файла
        [Fact]
        public void Culmination_point_cutting_by_dates_takes_the_file_of_each_date()
        {
            string folder = Program_runner.Work_folder();
            var files = new List<string>();
            // For day 0 and day 1 the names become 200916_23 and 210916_23 (22:00 plus one hour),
            // and the bump at point 20000 of 30000 is 500 and 1000 high.
            for (int day = 0; day < 2; day++)
                files.Add(Program_runner.Hour_file(Path.Combine(directory, begin.AddDays(day).AddHours(1).ToString("ddMMyy_HH") + "_N1_00.pnt"), begin.AddDays(day), 30000, 1, false,
                    (point, values) => Program_runner.Fill(values, 1000 + 500 * (1 + day) * Math.Exp(-Math.Pow((point - 20000) * 0.0999424, 2) / (2 * 60 * 60)))));
            File.WriteAllText("sources.txt", "CULM 20000 1 1 1 1 6\n");
            // The settings select the culmination-point mode, no additional bands, a two-day date
            // range and flux counting.
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\nData_type_groupBox\tshort_data"
                + "\nsource_cutting_mode_selector\tcutting_from_culmination_point_and_beam_number\nsource_list_containts_names\tyes\ncoordinate_year\t2016"
                + "\nSvertka_regime\t0\nAdd_beam_groupBox\tnever\nfirst_observation_date\t20\t9\t2016\nlast_observation_date\t21\t9\t2016\nCount_flux\tyes\n");
            Form1 form = Program_runner.Loaded_form();
            Settings.way_to_initial_file_mass = files.ToArray();

            Program_runner.Press_start(form);

            // Only rows naming CULM count, one per date, and they are expected in date order.
            string[] rows = File.ReadAllLines(Path.Combine(folder, "results", "out_file.txt")).Where(l => l.Contains(" CULM ")).ToArray();
            Assert.Equal(2, rows.Length);
            for (int day = 0; day < 2; day++)
            {
                Assert.StartsWith("September_2" + day + "_2016", rows[day]);
                // The fourth whitespace-separated field of the row is parsed as the flux with
                // invariant culture.
                double flux = double.Parse(rows[day].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[3], System.Globalization.CultureInfo.InvariantCulture);
                // Six bands give 3000 on day 0 and 6000 on day 1, so a flux taken from the other
                // date's file falls outside the range.
                Assert.InRange(flux, 0.9 * 6 * 500 * (1 + day), 1.01 * 6 * 500 * (1 + day));
            }

            // стандартный путь (только из файла настроек) без выбранных файлов: источник не вырезан, «Старт» доходит до конца
            Program_runner.Control<RadioButton>(form, "Standart_way_radioButton").Checked = true;
            // With no selected files, the standard way points to the temporary directory; the run
            // must finish with the problem message and a log line instead of stopping.
            Settings.way_to_initial_file_mass = null;
            Settings.standart_way = directory;
            Assert.Contains("The program is executed, but with some data there were problems. For more information, see the log.", Program_runner.Press_start(form));
            Assert.Contains("Не задан файл наблюдений, из которого следует вырезать источник.", File.ReadAllLines("log.txt"));
        }

        /// <summary>
        /// Checks that the cut succeeded and that the culmination lies within allowed_shift_point
        /// of 7000 in the full record. It then checks that the cut signal at its culmination index
        /// reaches 99 % of its maximum, and that the counted flux is within 90 %–101 % of
        /// expected_flux.
        /// </summary>
        static void Check_cut_on_bump(Scintillating_source source, double expected_flux, int allowed_shift_point)
        {
            string log = string.Join("\n", source.Log_clone);
            Assert.True(source.Source_is_cutted_from_general_band_set, log);
            Assert.InRange(source.Culmination_number_in_full_record, culmination_point - allowed_shift_point, culmination_point + allowed_shift_point);
            double[] signal = source.Initial_signal_in_general_band_set_clone;
            // The two indices differ: the full-record one counts from the file start, and the
            // cutting-record one counts from the start of the cut piece.
            Assert.True(signal[source.Culmination_number_in_cutting_record] > 0.99 * signal.Max(), log);

            // Flux is counted only after the cut has been verified, and Value below assumes the
            // count produced a number.
            source.Count_flux_ADC_and_sigma(Source.General_or_add_band_set.general_band_set, out bool completed, out List<string> flux_log);
            Assert.True(completed, string.Join("\n", flux_log));
            Assert.InRange(source.Flux_ADC_in_general_band_set.Value, 0.9 * expected_flux, 1.01 * expected_flux);
        }

        // Часовой файл: во всех полосах всех лучей - фон 1000 и гауссова вершина высотой 500 (сигма 60 с) в точке culmination_point.
        string Write_hour_file(string name, int modul_quantity, string first_word)
        {
            // At point 7000 every value is 1500; 600 points away (about 60 s, one sigma) it drops
            // to about 1000 + 500·e^-0.5 ≈ 1303.
            return Program_runner.Hour_file(Path.Combine(directory, name), begin, point_quantity, modul_quantity, false,
                (point, values) => Program_runner.Fill(values, 1000 + 500 * Math.Exp(-Math.Pow((point - culmination_point) * 0.0999424, 2) / (2 * 60 * 60))), first_word);
        }
    }
}
