using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    // Длинные данные (.pnthr, 32 полосы): вырезание и обработка источника кнопкой «Старт» по α/δ и по точке кульминации
    public class LongDataTests
    {
        /// <summary>
        /// Seconds per point of long data, the same step Hour_file uses for long files. Point 28000
        /// × 0.0124928 ≈ 349.8 s.
        /// </summary>
        const double sec_in_one_point = 0.0124928;
        const int culmination_point = 28000;         // вершина источника: 350 с от начала записи длиной 700 с
        static readonly DateTime begin = new DateTime(2016, 9, 20, 22, 0, 0);

        [Fact]
        public void Source_is_cut_and_processed_by_alpha_delta_and_by_culmination_point()
        {
            string folder = Work_folder();
            // в каждой из 32 полос и суммарной колонке 8 лучей - фон 1000 с шумом и вершина высотой 500 (сигма 60 с),
            // промодулированная мерцаниями с ровным спектром до 2 Гц
            Random random = new Random(5);
            // One random phase per harmonic k = 1..100. They are drawn before the file is written,
            // so with seed 5 the phases and the later noise values form a fixed sequence.
            // Reordering the draws changes the data.
            double[] phases = Enumerable.Range(0, 101).Select(k => 2 * Math.PI * random.NextDouble()).ToArray();
            // 56000 points × 0.0124928 s ≈ 699.6 s, which is the 700 s record, and culmination
            // point 28000 is its middle. There is one module, with 264 floats per point.
            string file = Hour_file(Path.Combine(Directory.CreateDirectory("observations").FullName, "200916_23_N1_00.pnthr"), begin, 56000, 1, true, (point, values) =>
            {
                double scintillations = 0;
                for (int k = 1; k <= 100; k++)
                    scintillations += Math.Sin(2 * Math.PI * 0.02 * k * point * sec_in_one_point + phases[k]);
                double t_sec = (point - culmination_point) * sec_in_one_point;
                // exp(-t²/(2·3600)) is a Gaussian with sigma 60 s. The background is 1000, the
                // uniform noise is ±2.5, and the peak of 500 is modulated by 2% of the harmonic
                // sum.
                Fill(values, 1000 + 5 * (random.NextDouble() - 0.5) + 500 * Math.Exp(-t_sec * t_sec / (2 * 60 * 60)) * (1 + 0.02 * scintillations));
            });
            // Sidereal time of the record start, combined into seconds for the call below.
            Form1.Astrometry.Star_Time(begin, out double h, out double m, out double s);
            // This finds the α and δ (in arc seconds) of a source at declination 40° (40·3600)
            // that culminates at point 28000. The α/δ run then has to find the same bump.
            Form1.Astrometry.Coordinates_from_apparent_culmination_moment(culmination_point, sec_in_one_point, 2016, 2016, 40 * 3600, h * 3600 + m * 60 + s,
                out double a_sec, out double d_sec, out bool success, out string note);
            TimeSpan a = TimeSpan.FromSeconds(a_sec);
            // α is written as hours, minutes and fractional seconds with an invariant decimal
            // point. The declination "40 0 0" matches the 40° used above.
            File.WriteAllText("sources.txt", "SRC " + a.Hours + " " + a.Minutes + " " + (a.Seconds + a.Milliseconds / 1000.0).ToString(CultureInfo.InvariantCulture) + " 40 0 0\n");
            // standart_way points at the folder of the hour file, and the results go into the work
            // folder. All spectrum and index outputs are switched on with 1024 spectrum points.
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\nstandart_way\t" + Path.GetDirectoryName(file)
                + "\nData_type_groupBox\tlong_data\nsource_list_containts_names\tyes\ncoordinate_year\t2016\nBand_number_ListBox_SelectedIndex\t0\nSvertka_regime\t2\nAdd_beam_groupBox\talways"
                + "\nfirst_observation_date\t20\t9\t2016\nlast_observation_date\t20\t9\t2016\nSpectrum_point_quantity_textBox\t1024\nCount_flux\tyes"
                + "\nCount_Classic_scint_index\tyes\nCount_Scint_index_from_partial_fragment\tyes\nCount_Scint_index_from_power_spectrum\tyes"
                + "\nCount_Assimetry_coefficient\tyes\nSpectr_to_file\tyes\nPicture_of_source\tyes\nSpectr_drowing\tyes\n");

            Form1 form = Loaded_form();
            Assert.Contains("Program completed successfully", Press_start(form));
            Check_results(folder, "SRC", true);

            // по точке кульминации: полосы 1-32 луча 1 модуля 1, дополнительный луч 2
            File.WriteAllText("sources.txt", "CULM " + culmination_point + " 1 1 1 1 32 2 1 32\n");
            Control<RadioButton>(form, "cutting_from_culmination_point_and_beam_number_radioButton").Checked = true;
            // The file list is set directly, because no file dialog is opened in this mode.
            Form1.Settings.way_to_initial_file_mass = new[] { file }; // как после «Выбрать файлы...»
            Assert.Contains("Program completed successfully", Press_start(form));
            Check_results(folder, "CULM", true);

            // 256 точек спектра при 80 Гц мало для плато: спектр не вычислен ни в основном, ни в дополнительном луче, обработка идет дальше;
            // в столбце индекса по спектру - error, строка - в файле ошибок
            Control<TextBox>(form, "Spectrum_point_quantity_textBox").Text = "256";
            File.WriteAllText("sources.txt", "LOW " + culmination_point + " 1 1 1 1 32 2 1 32\n");
            Press_start(form);
            Check_results(folder, "LOW", false);
            // The log must report that the calculation was already tried and failed, rather than a
            // second attempt for the additional beam.
            Assert.Contains("Попытка вычисления уже предпринималась ранее и закончилась неудачей.", File.ReadAllLines("log.txt"));
            // The hour file is about 59 MB (56000 points × 264 floats × 4 bytes), so it is removed
            // at the end.
            File.Delete(file);
        }

        // Поток - сумма вершин 32 полос, спектр записан в файл, рисунок сохранен
        static void Check_results(string folder, string name, bool spectrum_is_counted)
        {
            // out_file.txt collects every run, so the last line with the name is taken. Spaces
            // around the name keep "SRC" from matching inside another word. Failed spectra go to
            // error_file.txt.
            string line = File.ReadAllLines(Path.Combine(folder, "results", spectrum_is_counted ? "out_file.txt" : "error_file.txt")).Last(l => l.Contains(" " + name + " "));
            string[] words = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Skip(3).ToArray();
            // "error" becomes NaN, so the remaining columns still parse.
            double[] values = words.Select(v => v == "error" ? double.NaN : double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
            // The flux is the sum of the 32 band peaks of 500 each: 32 × 500 = 16000, and the
            // range is 14400..16160.
            Assert.InRange(values[0], 0.9 * 32 * 500, 1.01 * 32 * 500);
            if (spectrum_is_counted) // индекс мерцаний по спектру (по всему окну в 16384 точки) близок к классическому
                Assert.InRange(values[3], 0.8 * values[1], 1.2 * values[1]);
            else
                Assert.Equal("error", words[3]);
            string[] spectra = Directory.GetFiles(Path.Combine(folder, "results"), name + "___*_spectrum.txt", SearchOption.AllDirectories);
            // There are two spectrum files, one for the main beam and one for the additional beam,
            // and none when the spectrum failed.
            Assert.Equal(spectrum_is_counted ? 2 : 0, spectra.Length);
            foreach (string spectrum in spectra)
                Assert.All(File.ReadAllLines(spectrum), l => Assert.True(double.Parse(l.Split('\t')[1], CultureInfo.InvariantCulture) > 0));
            Assert.NotEmpty(Directory.GetFiles(Path.Combine(folder, "results"), name + "___*.jpg", SearchOption.AllDirectories));
        }
    }
}
