/*
 * Checks cutting a source out of a "ready array", which is a text file with one number per line,
 * and processing it. Bump_signal makes a reproducible signal. Press_start_on_ready_array, like the
 * first test, fills the form and the static Settings, presses Start and clicks OK in the window
 * the program opens for the array. Results are judged either by the flux in the last nonblank line
 * of out_file.txt or by a report found in the messages or in log.txt.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    public class ReadyArrayTests
    {
        // Сигнал источника: ровный фон и «горб» источника в центре, с шумом
        internal static double[] Bump_signal(int length, int center, double sec_in_one_point, int seed)
        {
            // A fixed seed gives the same noise on every run.
            Random random = new Random(seed);
            double[] signal = new double[length];
            for (int i = 0; i < length; i++)
            {
                // t is the offset from the center in seconds, so the bump width does not depend on
                // the sampling step.
                double t = (i - center) * sec_in_one_point;
                // The signal is a background of 1000, a Gaussian of height 500 with sigma 60 s
                // (the divisor is 2·60²), and noise uniform within ±2.5. At the center it is about
                // 1500; 60 s away (600 points at 0.1 s) it is about 1000 + 500·e^-0.5 ≈ 1303.
                signal[i] = 1000 + 500 * Math.Exp(-t * t / (2 * 60 * 60)) + 5 * (random.NextDouble() - 0.5);
            }
            return signal;
        }

        internal static void Set_dates(Form1 form, string first, string last)
        {
            // Dates are "day month year", separated by single spaces.
            string[] f = first.Split(' '), l = last.Split(' ');
            form.begin_day_textBox.Text = f[0]; form.begin_month_textBox.Text = f[1]; form.begin_year_textBox.Text = f[2];
            // end_day_textBox is reached through Control, while the other boxes are used directly.
            Control<TextBox>(form, "end_day_textBox").Text = l[0]; form.end_month_textBox.Text = l[1]; form.end_year_textBox.Text = l[2];
        }

        // Режим «из готового массива»: файл с числами читается, источник вырезается, результаты пишутся в папку результатов
        [Fact]
        public void Ready_array_is_read_cut_and_processed()
        {
            string folder = Work_folder();
            Form1 form = Loaded_form();
            string file = Path.Combine(folder, "signal.txt");
            // Invariant culture writes decimal points whatever the current culture is.
            File.WriteAllLines(file, Bump_signal(9000, 4500, 0.1, 1).Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            Control<RadioButton>(form, "Short_data_radiobutton").Checked = true;
            Control<RadioButton>(form, "Cutting_and_processing_sourse_radioButton").Checked = true;
            Control<RadioButton>(form, "cutting_from_ready_array_radioButton").Checked = true;
            // Flux counting is on because the flux is what the test checks.
            Control<CheckBox>(form, "Flux_checkBox").Checked = true;
            Control<CheckBox>(form, "Writing_of_source_checkBox").Checked = true;
            Control<ListBox>(form, "Svertka_regime_listBox").SelectedIndex = 2;
            Set_dates(form, "20 09 2016", "20 09 2016");
            Control<RadioButton>(form, "None_rectangle_search_radioButton").Checked = true;
            Form1.Settings.way_to_result_directory = Path.Combine(folder, "results");
            Form1.Settings.way_to_initial_file_mass = new[] { file };
            // Settings is static, so manual point numbers from earlier tests are cleared; null
            // leaves those points to the program.
            Form1.Settings.manual_left_zero_number = null;
            Form1.Settings.manual_right_zero_number = null;
            Form1.Settings.manual_center_number = null;
            Form1.Settings.manual_source_lenght_point = null;

            // The callback clicks an OK button among the top-level controls of any modal window
            // that is not a message box.
            var messages = Press_start(form, f => f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick()); // «OK» в окне готового массива

            Assert.Contains("Program completed successfully", messages);
            // The flux is the second space-separated field of the last nonblank line.
            string flux_line = File.ReadAllLines(Path.Combine(folder, "results", "out_file.txt")).Last(l => l.Trim() != "");
            double flux = double.Parse(flux_line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1], System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(flux, 450, 510); // высота «горба» над фоном - 500
        }

        // Запуск задания "из готового массива" с ручными номерами точек из окна задания; возвращает сообщения программы
        private static List<string> Press_start_on_ready_array(string folder, double[] signal, int svertka_index, int? left_zero, int? center, int? source_lenght, bool spectrum_to_file)
        {
            Form1 form = Loaded_form();
            string file = Path.Combine(folder, "signal.txt");
            File.WriteAllLines(file, signal.Select(v => v.ToString(System.Globalization.CultureInfo.InvariantCulture)));
            Control<RadioButton>(form, "Short_data_radiobutton").Checked = true;
            Control<RadioButton>(form, "Cutting_and_processing_sourse_radioButton").Checked = true;
            Control<RadioButton>(form, "cutting_from_ready_array_radioButton").Checked = true;
            Control<CheckBox>(form, "Flux_checkBox").Checked = true;
            Control<CheckBox>(form, "Spectr_to_file_checkBox").Checked = spectrum_to_file;
            Control<ListBox>(form, "Svertka_regime_listBox").SelectedIndex = svertka_index;
            Set_dates(form, "20 09 2016", "20 09 2016");
            Control<RadioButton>(form, "None_rectangle_search_radioButton").Checked = true;
            Form1.Settings.way_to_result_directory = Path.Combine(folder, "results");
            Form1.Settings.way_to_initial_file_mass = new[] { file };
            // The right zero is always left to the program; the other manual numbers come from the
            // caller.
            Form1.Settings.manual_left_zero_number = left_zero;
            Form1.Settings.manual_right_zero_number = null;
            Form1.Settings.manual_center_number = center;
            Form1.Settings.manual_source_lenght_point = source_lenght;
            return Press_start(form, f => f.Controls.OfType<Button>().First(b => b.Text == "OK").PerformClick());
        }

        // Свёртка "исходный сигнал": длина источника пересчитывается в точки усреднённого по секунде сигнала, источник вырезается, поток верен
        [Fact]
        public void Initial_signal_convolution_cuts_the_source()
        {
            string folder = Work_folder();

            // Convolution index 1 with only the source length, 4250, given; the center and both
            // zeros are left to the program.
            var messages = Press_start_on_ready_array(folder, Bump_signal(9000, 4500, 0.1, 1), 1, null, null, 4250, false);

            Assert.Contains("Program completed successfully", messages);
            string flux_line = File.ReadAllLines(Path.Combine(folder, "results", "out_file.txt")).Last(l => l.Trim() != "");
            double flux = double.Parse(flux_line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)[1], System.Globalization.CultureInfo.InvariantCulture);
            Assert.InRange(flux, 450, 510); // высота "горба" над фоном - 500
        }

        // Ручные номера точек у краев записи доходят до конца без исключения: одна точка кульминации задает нули вокруг себя;
        // правый нуль, вычисленный слишком близко к концу записи, переносится, и длина источника следует за ним; спектр мощности
        // отказывается от кульминации, слишком близкой к концу вырезанной записи
        [Theory]
        [InlineData(9000, null, 4500, null, false, "Program completed successfully")]
        [InlineData(9000, 4700, null, 4250, false, "Номер правого нуля исправлен на 8849, что является минимальным допустимым значением.")]
        [InlineData(3000, 1500, null, 1000, true, "Центр не может находиться так близко к краю записи")]
        public void Manual_points_near_the_edges_are_processed_without_exception(int point_quantity, int? left_zero, int? center, int? source_lenght, bool spectrum_to_file, string report)
        {
            string folder = Work_folder();

            // The bump sits at the middle of the record (half the point count), and convolution
            // index 2 is used, as in the first test.
            var messages = Press_start_on_ready_array(folder, Bump_signal(point_quantity, point_quantity / 2, 0.1, 1), 2, left_zero, center, source_lenght, spectrum_to_file);

            // The report may come from a message box or a line of log.txt, so both are joined and
            // searched. log.txt must exist, or ReadAllLines throws.
            Assert.Contains(report, string.Join("\n", messages.Concat(File.ReadAllLines(Path.Combine(folder, "log.txt")))));
        }
    }
}
