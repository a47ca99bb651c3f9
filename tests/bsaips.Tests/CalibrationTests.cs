using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    // Вкладка «Калибровка» на коротких данных: поиск и рисунки ступенек, калибровка по ступенькам и по источникам
    public class CalibrationTests
    {
        const double sec_in_one_point = 0.0999424;
        const int step_center = 3093;                  // стандартный центр 5-секундной ступеньки в часе 21
        static readonly DateTime begin = new DateTime(2016, 9, 20, 20, 0, 0); // файл 200916_21: час 20-21 по Москве

        // Поиск ступенек пишет Rectangles.txt и рисунки ступенек; калибровка по найденным (из файла) и по стандартным
        // ступенькам: высота источника 500 АЦП в каждой полосе, ступенька 700 АЦП, т.е. в кельвинах в 2100 / 700 раз больше
        [Fact]
        public void Steps_are_found_drawn_and_calibrate_the_source()
        {
            string folder = Work_folder();
            string file = Write_hour_file(Path.Combine(Directory.CreateDirectory("observations").FullName, "200916_21_N1_00.pnt"), begin, 30000, 1,
                point => (point >= step_center - 25 && point < step_center + 25 ? 700 : 0) + Bump(point, 20000, 500));
            File.WriteAllText("sources.txt", "SRC 20000 1 1 1 1 6\n");
            File.WriteAllText("settings", "way_to_result_directory\t" + Path.Combine(folder, "results") + "\nData_type_groupBox\tshort_data"
                + "\nsource_cutting_mode_selector\tcutting_from_culmination_point_and_beam_number\nsource_list_containts_names\tyes\ncoordinate_year\t2016\nSvertka_regime\t0"
                + "\nAdd_beam_groupBox\tnever\nfirst_observation_date\t20\t9\t2016\nlast_observation_date\t20\t9\t2016\nCount_flux\tyes"
                + "\nCalibration_groupBox\tyes\nCalibration_by_rectancle_checkBox\tyes\nCalibration_rectangles_groupBox\tby_file"
                + "\nRectangle_search_groupBox\tall\nRectangle_drowing_checkBox\tyes\n");
            Form1 form = Loaded_form();
            Form1.Settings.way_to_initial_file_mass = new[] { file }; // как после «Выбрать файлы...»
            Press_start(form);

            Assert.Contains("21: " + step_center, File.ReadAllLines("Rectangles.txt"));
            string[] pictures = Directory.GetFiles(Path.Combine(folder, "results", "Finded_rectangles"), "*.jpg");
            Assert.Single(pictures);
            using (Bitmap picture = new Bitmap(pictures[0]))
            {
                int white = 0;
                for (int x = 0; x < picture.Width; x += 4)
                    for (int y = 0; y < picture.Height; y += 4)
                        if (picture.GetPixel(x, y).GetBrightness() > 0.9) white++;
                Assert.InRange(white, picture.Width * picture.Height / 32, picture.Width * picture.Height / 16 - 100);
            }
            Check_rectangle_calibration(folder);
            // центр найденной ступеньки указывает на середину ступеньки и в вырезанном из записи массиве
            Form1.Scintillating_source step = new Form1.Current_hour(file).Rectangle_search(null, null, 1, 1, 7, out bool correct, out string note).Single();
            double[] signal = step.Initial_signal_in_general_band_set_clone;
            Assert.Equal(new[] { 1000.0, 1700, 1700, 1000 }, new[] { -26, -25, 24, 25 }.Select(k => signal[step.Culmination_number_in_cutting_record + k]));

            Control<RadioButton>(form, "Standart_rectangle_radioButton").Checked = true;
            Control<RadioButton>(form, "None_rectangle_search_radioButton").Checked = true;
            Directory.Delete(Path.Combine(folder, "results"), true);
            Press_start(form);
            Check_rectangle_calibration(folder);
            File.Delete(file);
        }

        static void Check_rectangle_calibration(string folder)
        {
            string[] results = Directory.GetFiles(Path.Combine(folder, "results", "Calibration_by_rectangle"), "Rectangle_calibration_SRC_*.txt", SearchOption.AllDirectories);
            Assert.True(results.Length == 1, File.ReadAllText("log.txt"));
            string[] lines = File.ReadAllLines(results[0]);
            double flux_ADC = Last_number(lines.Single(l => l.StartsWith("average (ADC)")));
            Assert.InRange(flux_ADC, 0.95 * 500, 500); // среднее по 60 с на вершине
            Assert.InRange(Last_number(lines.Single(l => l.StartsWith("average (KELVIN)"))) / flux_ADC, 2100 / 700.0 - 0.001, 2100 / 700.0 + 0.001);
        }

        static double Last_number(string line) => double.Parse(line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Last(), CultureInfo.InvariantCulture);

        static double Bump(int point, int culmination_point, double height)
        {
            double t_sec = (point - culmination_point) * sec_in_one_point;
            return height * Math.Exp(-t_sec * t_sec / (2 * 60 * 60));
        }

        // Часовой файл: текстовый заголовок, как его читает Current_hour, и float-отсчеты; во всех полосах всех лучей
        // фон 1000 и signal(номер точки от 0)
        static string Write_hour_file(string way, DateTime begin, int point_quantity, int modul_quantity, Func<int, double> signal)
        {
            DateTime end = begin.AddSeconds(Math.Round(point_quantity * sec_in_one_point));
            string header = "numpar 13\nfcentral 110.25\nwb_total 2.5\ndate_begin " + begin.ToString("dd.MM.yyyy") + "\ntime_begin " + begin.ToString("H:mm:ss")
                + "\ndate_end " + end.ToString("dd.MM.yyyy") + "\ntime_end " + end.ToString("H:mm:ss") + "\nmodulus " + string.Join(" ", Enumerable.Range(1, modul_quantity))
                + "\ntresolution 99.9424\nnpoints " + point_quantity + "\nnbands 6\nwbands 0.415 0.415 0.415 0.415 0.415 0.415\nfbands 109.2 109.6 110.0 110.4 110.8 111.2\n";
            using (var writer = new BinaryWriter(new BufferedStream(File.Create(way), 1 << 20)))
            {
                writer.Write(Encoding.ASCII.GetBytes(header));
                for (int point = 0; point < point_quantity; point++)
                {
                    float value = (float)(1000 + signal(point));
                    for (int i = 0; i < modul_quantity * 8 * 7; i++)
                        writer.Write(value);
                }
            }
            return way;
        }
    }
}
