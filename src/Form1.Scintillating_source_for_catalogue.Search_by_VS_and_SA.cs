/*
 * Searches the per-beam signals of one observation day for scintillating sources and builds a
 * numbered text catalogue from what it finds. For each beam in the requested range, the raw signal
 * is cut into overlapping zones, and each zone gets a noise sigma: the median of the standard
 * deviations of short intervals, taken from the raw or the filtered signal as the mode selects.
 * The signal then goes through difference, averaging and median filters. Each zone has its
 * absolute value reduced by a sigma-based offset, is averaged by a declination-dependent factor
 * and is correlated with a squared-sinc window. Each run above half the zone sigma becomes one
 * found source, placed at its parabola-refined peak. Results come back through out parameters and
 * are also written as text files and bitmaps into folders under the current directory, and
 * Catalogue_debug reads one day and the beam declinations, runs the search and draws every source
 * it can cut out.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1 : Form
    {
        ///<summary>Класс, представляющий собой мерцающий источник</summary>
        public partial class Scintillating_source : Source
        {
            internal partial class Scintillating_source_for_catalogue
            {
                /// <summary>
                /// Chooses which signal the zone sigma is taken from. before_filtration takes it
                /// from the raw beam in 210-sample intervals and scales the noise offset by
                /// coefficient_near_filtered_sigma_noise_in_case_sigma_count_before_filtration.
                /// after_filtration takes it from the filtered signal in 42-sample intervals and
                /// uses a scale of 1.
                /// </summary>
                internal enum Mode_of_sigma_count { before_filtration, after_filtration };

                /// <summary>
                /// Метод, составляющий каталог мерцающих источников
                /// </summary>
                /// <param name="mode_of_sigma_count">При создании пикчер и текстовых файлов по вычислению среднего квадратичного отклонения в каждой из сорока зон и сохранения их в папку можно указать,
                /// что вычисления СКО следует вести как до фильтрации сигнала, так и после нее, при этом будут созданы две картинки либо два файла - как по одному варианту, так и по другому</param>
                /// <param name="pictures_and_text_files_of_initial_signal_are_neccesary">Возможность создания пикчер либо файлов для записи исходного сигнала сорока зон до фильтрации и вычисления СКО в лучах, которые
                /// будут отдаваться на обработку методом ВС и СА</param>
                /// <param name="first_beam_number">Первый луч, подлежащий обработке</param>
                /// <param name="last_beam_number">Последний луч, подлежащий обработке</param>
                /// <param name="current_day">Объект типа Current_day, содержащий исходный сигнал лучей</param>
                /// <param name="there_are_some_problems">Были ли какие-либо проблемы во время запуска программы</param>
                /// <param name="log">Информация о ходе работы программы</param>
                internal static void Search_of_sources_by_VS_and_SA_method(Scintillating_source_for_catalogue.Mode_of_sigma_count mode_of_sigma_count, 
                    bool pictures_and_text_files_of_initial_signal_are_neccesary,
                    Current_day current_day, int first_beam_number, int last_beam_number, out Scintillating_source_for_catalogue[] finded_sources_mass,
                    out string[] catalogue, out List<double[]>[] R_by_beams_and_zones, out bool there_are_some_problems, out List<string> log)
                {
                    // Becomes true when a beam number is clamped or swapped, or when a beam cannot
                    // be copied. Failures in the later filter and averaging steps are only logged
                    // and leave it unchanged.
                    there_are_some_problems = false;
                    // In every call that fills this flag here, true means the call succeeded, so
                    // each check below treats a false value as the failure case.
                    bool error = true;
                    log = new List<string>();

                    // Collects one entry per detected source across all beams; it is turned into
                    // the sorted array only after every beam has been processed.
                    List<Scintillating_source_for_catalogue> finded_sources = new List<Scintillating_source_for_catalogue>();

                    string mistake;

                    finded_sources_mass = null;

                    // Pens and fonts are created once and reused for every zone picture and every
                    // R picture drawn below.
                    Pen pen_1 = new Pen(Color.Black);
                    Font font_1 = new Font("Times New Roman", 15);
                    Font font_2 = new Font("Times New Roman", 12);
                    Pen pen_2 = new Pen(Color.Red);
                    //Создание папки для картинок, показывающих положение зон в луче и высчитанных в них СКО (до и после фильтрации)
                    string Sigma_zone_pictures = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "Sigma_zone_pictures";
                    //на всякий случай
                    if (!Directory.Exists(Sigma_zone_pictures)) Directory.CreateDirectory(Sigma_zone_pictures);
                    // A trailing separator is appended so that file and subfolder names can be
                    // joined to the path by plain concatenation further down.
                    Sigma_zone_pictures += Path.DirectorySeparatorChar;
                    //Создание папки для записи в файлы исходного сигнала
                    string Initial_signal_by_intervals = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "Initial_signal_by_intervals";
                    if (!Directory.Exists(Initial_signal_by_intervals)) Directory.CreateDirectory(Initial_signal_by_intervals);
                    Initial_signal_by_intervals += Path.DirectorySeparatorChar;
                    //Создание папки для записи в файлы средних квадратичных отклонений в отведенных по зонам интервалах (значения сигма после фильтрации)
                    string Sigma_in_intervals = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "Sigma_in_intervals";
                    if (!Directory.Exists(Sigma_in_intervals)) Directory.CreateDirectory(Sigma_in_intervals);
                    Sigma_in_intervals += Path.DirectorySeparatorChar;
                    //Создание папки для записи в файлы сигнала, отдаваемого на обработку
                    string Processed_signal_before_convolution = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "Processed_signal_before_convolution";
                    if (!Directory.Exists(Processed_signal_before_convolution)) Directory.CreateDirectory(Processed_signal_before_convolution);
                    Processed_signal_before_convolution += Path.DirectorySeparatorChar;

                    //Вычисляем локальную дисперсию
                    double[] window_func_for_local_dispersion_in_VS_SA__method = new double[coefficient_of_final_averaging_by_VS_SA_sec];
                    // Fills a squared-sinc window whose length is
                    // coefficient_of_final_averaging_by_VS_SA_sec. The window is later correlated
                    // with each zone's averaged signal in the loop that fills R_for_save.
                    for (int i = 0; i < window_func_for_local_dispersion_in_VS_SA__method.Length; i++)
                    {
                        // Arguments step evenly from -π upward. For a length of 4 they are -π,
                        // -π/2, 0 and π/2, so the element at argument 0 would be 0/0, which gives
                        // NaN.
                        double arg = -Math.PI + 2 * Math.PI / window_func_for_local_dispersion_in_VS_SA__method.Length * i;
                        window_func_for_local_dispersion_in_VS_SA__method[i] = Math.Pow(Math.Sin(arg) / arg, 2);
                    }
                    // Sets one element, chosen by
                    // min_point_quantity_for_average_signal_power_density, to 1, which is the
                    // limit of (sin x / x)^2 as x tends to 0.
                    window_func_for_local_dispersion_in_VS_SA__method[min_point_quantity_for_average_signal_power_density] = 1;

                    double local_dispersion = 0;
                    // local_dispersion is the sum of the squared window values. Dividing a
                    // correlation by it returns height A for a pulse whose shape matches the
                    // window and whose height is A.
                    foreach (double l in window_func_for_local_dispersion_in_VS_SA__method) local_dispersion += l * l;

                    //Контроль входных параметров (отбор лучей, подлежащих обработке)
                    if(first_beam_number <= 0||first_beam_number>16)
                    {
                        there_are_some_problems = true;
                        log.Add("Попытка в качестве первого луча в списке лучей, подлежащих поиску источников, обратиться к лучу номер " + first_beam_number);
                        log.Add("Лучи нумеруются с 1 по " + 16);
                        log.Add("За первый луч списка принят луч № 1");
                        // A first beam number outside 1..16 is replaced by 1 rather than rejected,
                        // and the replacement is logged.
                        first_beam_number = 1;
                    }
                    if (last_beam_number <= 0 || last_beam_number > 16)
                    {
                        there_are_some_problems = true;
                        log.Add("Попытка в качестве последнего луча в списке лучей, подлежащих поиску источников, обратиться к лучу номер " + last_beam_number);
                        log.Add("Лучи нумеруются с 1 по " + 16);
                        log.Add("За последний луч списка принят луч № " + 16);
                        last_beam_number = 16;
                    }
                    // Clamping runs before this check. The pair 12, 3 is therefore swapped into 3,
                    // 12, and 0, 5 first becomes 1, 5 and needs no swap.
                    if(first_beam_number > last_beam_number)
                    {
                        there_are_some_problems = true;
                        log.Add("Попытка в качестве первого луча в списке лучей, подлежащих поиску источников, обратиться к лучу номер " + first_beam_number + ",");
                        log.Add("а в качестве последнего - к лучу номер " + last_beam_number);
                        log.Add("Номер первого луча не может быть больше номера последнего. Программа поменяла лучи ролями.");
                        int first = first_beam_number;
                        first_beam_number = last_beam_number;
                        last_beam_number = first;
                    }

                    // One slot per processed beam, indexed by j - first_beam_number. For beams
                    // 3..12 there are 10 slots, and beam 3 uses slot 0.
                    R_by_beams_and_zones = new List<double[]>[last_beam_number - first_beam_number + 1];
                    // Holds each beam's zone sigmas for normalising the R pictures. A beam that is
                    // skipped before its sigmas are stored keeps a null row here.
                    double[][] sigmas_of_final_zones_by_beams_and_zones = new double[last_beam_number - first_beam_number + 1][];
                    for (int j = first_beam_number; j <= last_beam_number; j++)
                    {
                        // The list is created before the beam is copied. A beam that fails
                        // therefore leaves an empty list, which the later R-file and R-picture
                        // loops skip by its Count.
                        R_by_beams_and_zones[j - first_beam_number] = new List<double[]>();
                        // Works on a copy of beam j. The original inside current_day is not
                        // modified by the filtering below.
                        double[] current_beam = current_day.Beam_clone(j, out error, out mistake);

                        if (!error)
                        {
                            there_are_some_problems = true;
                            log.Add("При попытке скопировать исходный сигнал из луча номер " + j + " произошла ошибка: ");
                            log.Add(mistake);
                            continue;
                        }

                        //Создаем по одной папке на каждый луч
                        //для картинок - по СКО до и после фильтрации
                        string Sigma_zone_pictures_beam = Sigma_zone_pictures + "beam_" + j.ToString("d2");
                        if (!Directory.Exists(Sigma_zone_pictures_beam)) Directory.CreateDirectory(Sigma_zone_pictures_beam);
                        Sigma_zone_pictures_beam += Path.DirectorySeparatorChar;
                        //для txt-файлов с исходным сигналом
                        string Initial_signal_by_intervals_beam = Initial_signal_by_intervals + "beam_" + j.ToString("d2");
                        if (!Directory.Exists(Initial_signal_by_intervals_beam)) Directory.CreateDirectory(Initial_signal_by_intervals_beam);
                        Initial_signal_by_intervals_beam += Path.DirectorySeparatorChar;
                        //для txt-файлов с СКО в зонах
                        string Sigma_txt_in_intervals_beam = Sigma_in_intervals + "beam_" + j.ToString("d2");
                        if (!Directory.Exists(Sigma_txt_in_intervals_beam)) Directory.CreateDirectory(Sigma_txt_in_intervals_beam);
                        Sigma_txt_in_intervals_beam += Path.DirectorySeparatorChar;
                        
                        //записываем в переменную количество возможных зон с шириной 3,(6) часа
                        double zone_quantity_double = current_beam.Length * Hz_for_spectrum_moving_averaging;
                        // The zone count is the product of the sample count and
                        // Hz_for_spectrum_moving_averaging, divided by 1500 and rounded up. A
                        // product of 4500 gives 3 zones, and 4501 gives 4.
                        int zone_quantity = (int)Math.Ceiling(zone_quantity_double / 1500);
                        double[] sigmas_of_final_zones = new double[zone_quantity];

                        //Заполняем зоны, создавая txt-файлы и файлы с картинками с визуализацией зон и СКО (по выбору)
                        int dT_for_analysis_by_VS_SA = 0;
                        // 42 is 210 divided by 5, the same ratio as the filtered-signal zone step
                        // of 3000 against the raw zone step of 15000.
                        if (mode_of_sigma_count == Scintillating_source_for_catalogue.Mode_of_sigma_count.before_filtration) dT_for_analysis_by_VS_SA = (int)Math.Round(210.0);
                        else dT_for_analysis_by_VS_SA = (int)Math.Round(42.0);

                        if (mode_of_sigma_count == Scintillating_source_for_catalogue.Mode_of_sigma_count.before_filtration)
                        {
                            for (int k = 1; k <= zone_quantity; k++)
                            {
                                // Zones start every 15000 samples but span 18000, so neighbours
                                // overlap by 3000. Zone 1 covers 0..17999, zone 2 covers
                                // 15000..32999, and the last zone is cut at the end of the beam.
                                int first_index_current = (k - 1) * (int)Math.Round(15000.0);
                                int last_index_current = first_index_current + (int)Math.Round(18000.0) - 1;
                                if (last_index_current >= current_beam.Length) last_index_current = current_beam.Length - 1;

                                // The number of intervals is the zone length times
                                // Hz_for_spectrum_moving_averaging divided by
                                // coefficient_of_final_averaging_by_VS_SA_sec, rounded up. Each
                                // interval then takes dT_for_analysis_by_VS_SA consecutive
                                // samples.
                                int intervals_quanitity = (int)Math.Ceiling((double)(last_index_current - first_index_current + 1) * Hz_for_spectrum_moving_averaging / coefficient_of_final_averaging_by_VS_SA_sec);
                                double[] sigmas_of_intervals = new double[intervals_quanitity];
                                List<double>[] Y_current_for_picture_after_VS_SA_filtration = null;
                                double[] sigmas_of_intervals_clone;
                                int[] numbers;
                                double median_sigma;
                                int index_of_median_interval;

                                if (pictures_and_text_files_of_initial_signal_are_neccesary)
                                {
                                    // One list per interval keeps the raw samples for the text
                                    // file and the picture. The lists exist only when pictures and
                                    // files were requested.
                                    Y_current_for_picture_after_VS_SA_filtration = new List<double>[intervals_quanitity];
                                    for (int p = 0; p < Y_current_for_picture_after_VS_SA_filtration.Length; p++) Y_current_for_picture_after_VS_SA_filtration[p] = new List<double>();
                                }

                                for (int l = 1; l <= intervals_quanitity; l++)
                                {
                                    int first_index_of_interval = first_index_current + (l - 1) * dT_for_analysis_by_VS_SA;
                                    int last_index_of_interval = first_index_of_interval + dT_for_analysis_by_VS_SA - 1;
                                    // Only the last interval can be shorter, because its end is
                                    // clipped to the end of the zone.
                                    if (last_index_of_interval > last_index_current) last_index_of_interval = last_index_current;

                                    double average_for_sigma_count = 0;
                                    for (int m = first_index_of_interval; m <= last_index_of_interval; m++)
                                    {
                                        average_for_sigma_count += current_beam[m];
                                        if (pictures_and_text_files_of_initial_signal_are_neccesary) Y_current_for_picture_after_VS_SA_filtration[l - 1].Add(current_beam[m]);
                                    }
                                    average_for_sigma_count /= last_index_of_interval - first_index_of_interval + 1;

                                    double xx = 0;
                                    for (int m = first_index_of_interval; m <= last_index_of_interval; m++)
                                    {
                                        xx += (current_beam[m] - average_for_sigma_count) * (current_beam[m] - average_for_sigma_count);
                                    }
                                    // The standard deviation divides by the number of samples n,
                                    // not n - 1, so it is the population form.
                                    double sigma_for_current_interval = Math.Sqrt(xx / (last_index_of_interval - first_index_of_interval + 1));
                                    sigmas_of_intervals[l - 1] = sigma_for_current_interval;
                                }

                                sigmas_of_intervals_clone = null;
                                numbers = new int[sigmas_of_intervals.Length];
                                // Interval numbers start at 1. Array.Sort(keys, items) reorders
                                // them together with the sigmas, so after sorting each number
                                // still names the interval its sigma came from.
                                for (int m = 0; m < numbers.Length; m++) numbers[m] = m + 1;
                                Array.Sort(sigmas_of_intervals, numbers);
                                median_sigma = 0;

                                int modulus;
                                Math.DivRem(sigmas_of_intervals.Length, 2, out modulus);
                                // For an odd count the median is the middle element: the sorted
                                // values 1, 2, 3, 4, 5 give 3. For an even count it is the mean of
                                // the two middle elements: 1, 2, 3, 4 give 2.5.
                                if (modulus != 0) median_sigma = sigmas_of_intervals[sigmas_of_intervals.Length / 2];
                                else median_sigma = ((sigmas_of_intervals[sigmas_of_intervals.Length / 2 - 1] + (sigmas_of_intervals[sigmas_of_intervals.Length / 2])) / 2);
                                // The marked interval is the one at position Length / 2 after
                                // sorting. For an even count this is the upper of the two middle
                                // intervals, the one holding 3 in the example 1, 2, 3, 4.
                                index_of_median_interval = numbers[numbers.Length / 2];

                                // In before_filtration mode this median is the sigma used for the
                                // noise offset and the cut-off level of zone k.
                                sigmas_of_final_zones[k - 1] = median_sigma;

                                if (pictures_and_text_files_of_initial_signal_are_neccesary)
                                {
                                    sigmas_of_intervals_clone = (double[])sigmas_of_intervals.Clone();
                                }

                                if (pictures_and_text_files_of_initial_signal_are_neccesary)
                                {
                                    // File names carry the zone and beam numbers padded to two
                                    // digits, so existing files with the same names are
                                    // overwritten on every run.
                                    string path_1 = Sigma_zone_pictures_beam + "zone_" + k.ToString("d2") + "_beam_" + j.ToString("d2") + ".bmp_today";
                                    string path_2 = Initial_signal_by_intervals_beam + "zone_" + k.ToString("d2") + "_beam_" + j.ToString("d2") + ".txt";
                                    string path_3 = Sigma_txt_in_intervals_beam + "zone_" + k.ToString("d2") + "_beam_" + j.ToString("d2") + ".txt";

                                    // The picture has size x_screen by y_screen, with axis lines
                                    // along its bottom and left edges.
                                    Bitmap bitmap_for_ranging = new Bitmap(x_screen, y_screen);
                                    Graphics graf_1 = Graphics.FromImage(bitmap_for_ranging);
                                    graf_1.DrawLine(pen_1, 0, y_screen, x_screen, y_screen);
                                    graf_1.DrawLine(pen_1, 0, 0, 0, y_screen);

                                    double[] current_glade = new double[last_index_current - first_index_current + 1];
                                    Array.Copy(current_beam, first_index_current, current_glade, 0, current_glade.Length);
                                    // The number of samples averaged into one pixel column is the
                                    // zone length divided by x_screen, rounded.
                                    int quantity_for_averaging = (int)Math.Round((double)current_glade.Length / (double)x_screen);

                                    //Нарисовать сигнал в зоне
                                    double[] current_glade_averaged = Data_processing.Averaging(current_glade, quantity_for_averaging, out error, out mistake);

                                    // If averaging fails, the error is logged and both text files
                                    // and the picture for this zone are skipped, but the zone
                                    // sigma is already stored.
                                    if (!error)
                                    {
                                        log.Add("при попытке усреднения сигала для вывода на экран произошла ошибка:");
                                        log.Add(mistake);
                                    }
                                    else
                                    {

                                        double min_from_current_glade = (current_glade_averaged.Min());
                                        // The averaged curve is shifted so that its minimum is 0
                                        // before it is scaled for drawing.
                                        for (int p = 0; p < current_glade_averaged.Length; p++) current_glade_averaged[p] = current_glade_averaged[p] - min_from_current_glade;
                                        double max_from_current_glade = (current_glade_averaged.Max());
                                        // The scale factor brings the largest value to about 500
                                        // units. A maximum of 2000 gives a factor of 4, so the top
                                        // point is drawn at 500.
                                        double coefficient_for_saw = (Math.Round(max_from_current_glade / 500));

                                        //создать txt-файл для записи в него информации об исходном сигнале и медианном стандартном отклонении в каждом из сорока фрагментов, составляющих одну зону
                                        StreamWriter sv = new StreamWriter(path_2);
                                        current_glade = null;
                                        // Each row holds sample p of every interval, one
                                        // tab-separated column per interval. The row count comes
                                        // from the first interval. The last column is added inside
                                        // try because the last interval may be shorter, and List
                                        // indexing past its end throws
                                        // ArgumentOutOfRangeException, which is caught and leaves
                                        // that cell empty.
                                        for (int p = 0; p < Y_current_for_picture_after_VS_SA_filtration[0].Count; p++)
                                        {
                                            string string_for_file = "";
                                            for (int q = 1; q < intervals_quanitity; q++) string_for_file += Y_current_for_picture_after_VS_SA_filtration[q - 1][p].ToString("f2") + "\t";
                                            try
                                            {
                                                string_for_file += Y_current_for_picture_after_VS_SA_filtration[intervals_quanitity - 1][p];
                                            }
                                            catch { }
                                            sv.WriteLine(string_for_file);
                                        }
                                        sv.Close();

                                        StreamWriter writer_for_sigmas = new StreamWriter(path_3);
                                        // The array written here was sorted at the median step, so
                                        // the file lists sigmas in ascending order under the
                                        // numbers 01, 02 and so on, not under the intervals they
                                        // came from.
                                        for (int p = 0; p < sigmas_of_intervals_clone.Length; p++) writer_for_sigmas.WriteLine((p + 1).ToString("d2") + "\t" + sigmas_of_intervals_clone[p].ToString("f2"));
                                        writer_for_sigmas.Close();

                                        int pp = 1;
                                        // Each interval becomes a red stripe
                                        // dT_for_analysis_by_VS_SA / quantity_for_averaging pixels
                                        // wide, using integer division. With 210 samples and 21
                                        // samples per pixel a stripe is 10 pixels wide, and the
                                        // stripe of the median interval is filled yellow.
                                        for (int q = 0; q < intervals_quanitity * dT_for_analysis_by_VS_SA / quantity_for_averaging; q += dT_for_analysis_by_VS_SA / quantity_for_averaging)
                                        {
                                            if (pp == index_of_median_interval)
                                            {
                                                Rectangle rectangle = new Rectangle(q, 0, dT_for_analysis_by_VS_SA / quantity_for_averaging, y_screen);
                                                Region region = new Region(rectangle);
                                                graf_1.FillRegion(Brushes.Yellow, region);
                                            }
                                            graf_1.DrawLine(pen_2, q, 0, q, y_screen);
                                            graf_1.DrawString(pp.ToString("d2"), font_2, Brushes.Red, q, 60);
                                            pp++;
                                        }
                                        // Every averaged sample is drawn as a 5-by-5 dot at its
                                        // own pixel column, with its height divided by the scale
                                        // factor.
                                        for (int q = 0; q < current_glade_averaged.Length; q++) graf_1.FillEllipse(Brushes.Black, q, Y_for_imaging((int)(current_glade_averaged[q] / coefficient_for_saw)), 5, 5);
                                        graf_1.DrawString("Зона " + k.ToString("d2"), font_1, Brushes.Red, 812, 5);
                                        graf_1.DrawString("Сигма медианное " + median_sigma.ToString("f2"), font_1, Brushes.Red, 812, 15);
                                        graf_1.DrawString("Номер избранного интервала " + index_of_median_interval.ToString("d2"), font_1, Brushes.Red, 812, 25);
                                        bitmap_for_ranging.Save(path_1);
                                    }
                                }
                            }

                            // In before_filtration mode the sigmas are final here, so the copy is
                            // stored before the filter chain. A beam that later fails filtering
                            // keeps this row anyway.
                            sigmas_of_final_zones_by_beams_and_zones[j - first_beam_number] = (double[])sigmas_of_final_zones.Clone();
                        }

                        //Вычисления, заканчивающиеся анализ ВС и СА и отдающие сигнал следущим методам - ПВ и ВРЗ
                        //Вычитание из исходного сигнала его первой разности
                        double[] array_current = Data_processing.Difference_filter(current_beam, (int)Math.Round(15.0));
                        // The raw copy is not read again, so dropping the reference lets it be
                        // collected while the other beams are processed. The same holds for the
                        // other null assignments below.
                        current_beam = null;
                        //Вычитание из исходного сигнала его второй разности
                        array_current = Data_processing.Difference_filter(array_current, (int)Math.Round(15.0));
                        //Усреднение сигнала по пяти соседним точкам
                        double[] average_array = Data_processing.Averaging(array_current, (int)Math.Round(5.0), out error, out mistake);
                        // The signal is averaged in groups of 5. If averaging or the median filter
                        // fails, the whole beam is abandoned through continue, its R list stays
                        // empty, and in after_filtration mode its sigma row stays null.
                        if (!error)
                        {
                            log.Add("При попытке усреднить сигнал в " + j + " луче произошла ошибка: ");
                            log.Add(mistake);
                            continue;
                        }
                        array_current = null;
                        //Медианно-фильтрующий сигнал
                        double[] average_array_filter = Data_processing.Median_filter(average_array, 3, (int)Math.Round(20.0), out error, out mistake);
                        if (!error)
                        {
                            log.Add("При попытке подвергнуть сигнал в " + j + " луче медианной фильтрации произошла ошибка: ");
                            log.Add(mistake);
                            continue;
                        }
                        average_array = null;

                        //Начало вычислений в рамках веерно-ребристого преобразования
                        //Определяем угол (в радианах, в секундах дуги), под которым луч виден для объекта с нулевым склонением
                        double beam_angle = BSA_parameters.Ideal_beam_declinations_BSA2[j] * Math.PI / 648000;
                        // The zone count is taken from the sigma array, so the filtered signal has
                        // the same number of zones as the raw one.
                        for (int k = 1; k <= sigmas_of_final_zones.Length; k++)
                        {
                            double current_sigma = sigmas_of_final_zones[k - 1];
                            // The zone step of 3000 and span of 3600 are the raw values 15000 and
                            // 18000 divided by 5, the averaging factor applied just above. Because
                            // the end index is start + 3600 and the range includes both ends, a
                            // full zone holds 3601 points.
                            int first_point_in_beam_zone = (int)((k-1)* Math.Round(3000.0));
                            int last_point_in_beam_zone = first_point_in_beam_zone + (int)Math.Round(3600.0);
                            if(last_point_in_beam_zone>=average_array_filter.Length)last_point_in_beam_zone = average_array_filter.Length-1;

                            if (mode_of_sigma_count == Scintillating_source_for_catalogue.Mode_of_sigma_count.after_filtration)
                            {

                                // In after_filtration mode the sigma is recomputed on the filtered
                                // signal with the same median-of-intervals scheme, here using
                                // 42-sample intervals and 0.5 in place of
                                // Hz_for_spectrum_moving_averaging.
                                int intervals_quanitity = (int)Math.Ceiling((double)(last_point_in_beam_zone - first_point_in_beam_zone + 1) * 0.5 / coefficient_of_final_averaging_by_VS_SA_sec);
                                double[] sigmas_of_intervals = new double[intervals_quanitity];
                                for (int l = 1; l <= intervals_quanitity; l++)
                                {
                                    int first_index_of_interval = first_point_in_beam_zone + (l - 1) * dT_for_analysis_by_VS_SA;
                                    int last_index_of_interval = first_index_of_interval + dT_for_analysis_by_VS_SA - 1;
                                    if (last_index_of_interval > last_point_in_beam_zone) last_index_of_interval = last_point_in_beam_zone;

                                    double average_for_sigma_count = 0;
                                    for (int m = first_index_of_interval; m <= last_index_of_interval; m++) average_for_sigma_count += average_array_filter[m];
                                    average_for_sigma_count /= last_index_of_interval - first_index_of_interval + 1;

                                    double xx = 0;
                                    for (int m = first_index_of_interval; m <= last_index_of_interval; m++)
                                    {
                                        xx += (average_array_filter[m] - average_for_sigma_count) * (average_array_filter[m] - average_for_sigma_count);
                                    }
                                    current_sigma = Math.Sqrt(xx / (last_index_of_interval - first_index_of_interval + 1));
                                    sigmas_of_intervals[l - 1] = current_sigma;
                                }

                                Array.Sort(sigmas_of_intervals);
                                double median_sigma = 0;
                                int modulus;
                                Math.DivRem(sigmas_of_intervals.Length, 2, out modulus);
                                if (modulus != 0) median_sigma = sigmas_of_intervals[sigmas_of_intervals.Length / 2];
                                else median_sigma = ((sigmas_of_intervals[sigmas_of_intervals.Length / 2 - 1] + (sigmas_of_intervals[sigmas_of_intervals.Length / 2])) / 2);
                                // The median replaces the zone's sigma, so the cut-off level and
                                // the later normalisation of the pictures also use the
                                // filtered-signal value.
                                sigmas_of_final_zones[k - 1] = median_sigma;
                                current_sigma = median_sigma;
                            }

                            double[] filtered_signal = new double[last_point_in_beam_zone - first_point_in_beam_zone + 1];

                            double coeff_near_filtered_sigma_noise = 1;
                            // Only before_filtration scales the offset. In after_filtration mode
                            // the scale stays 1.
                            if (mode_of_sigma_count == Scintillating_source_for_catalogue.Mode_of_sigma_count.before_filtration) coeff_near_filtered_sigma_noise = coefficient_near_filtered_sigma_noise_in_case_sigma_count_before_filtration;
                            //Вычисляем разницу s до вырезания конфьюжена с отсечением на 0,5 сигма шумов
                            double R0 = current_sigma * Math.Sqrt(2 * coeff_near_filtered_sigma_noise / Math.PI);
                            int M = 0;
                            for (int R_current = first_point_in_beam_zone; R_current <= last_point_in_beam_zone; R_current++)
                            {
                                // The absolute value is taken, so positive and negative excursions
                                // both count toward a source.
                                filtered_signal[M] = Math.Abs(average_array_filter[R_current]) - R0;
                                M++;
                            }

                            // The averaging factor is coefficient_of_final_averaging_by_VS_SA_sec
                            // / (0.5 · cos(angle)), rounded. At zero declination it is twice the
                            // coefficient, and at 60 degrees, where the cosine is 0.5, it is four
                            // times the coefficient.
                            int forAveraging = (int)Math.Round(coefficient_of_final_averaging_by_VS_SA_sec / (0.5 * Math.Cos(beam_angle)));
                            double[] R_array = Data_processing.Averaging(filtered_signal, forAveraging, out error, out mistake);
                            // A failure skips only this zone. The beam loop continues with the
                            // next zone.
                            if (!error)
                            {
                                log.Add("При попытке получить окончательно обработанный сигнал произошла ошибка:");
                                log.Add(mistake);
                                continue;
                            }

                            //Создание текстовых файлов, содержащих информацию о сигнале, обработанном методом ВС и СА, отдаваемом на дальнейшую обработку
                            StreamWriter write_current_signal_before_convolution = new StreamWriter(Processed_signal_before_convolution
                                + "beam_" + j.ToString("d2")
                                + "_zone_" + k.ToString("d2")+ ".txt");
                            // The averaged zone signal is written one value per line before the
                            // window correlation, under a name built from the beam and zone
                            // numbers.
                            foreach (double element in R_array) write_current_signal_before_convolution.WriteLine(element);
                            write_current_signal_before_convolution.Close();

                            filtered_signal = null;
                            // A zone shorter than twice the window is logged with its length
                            // converted to seconds and is then skipped. It is not added to
                            // R_by_beams_and_zones, so that beam's list holds fewer entries than
                            // there are zones.
                            if (R_array.Length < 2 * window_func_for_local_dispersion_in_VS_SA__method.Length)
                            {
                                log.Add("Зона номер "+k+" не может быть обработана, так как ее длина составляет " 
                                    + R_array.Length* coefficient_of_final_averaging_by_VS_SA_sec / Math.Cos(beam_angle) + " секунд");
                                log.Add("Минимальная пригодная для обработки длина составляет "
                                    + window_func_for_local_dispersion_in_VS_SA__method.Length * coefficient_of_final_averaging_by_VS_SA_sec / Math.Cos(beam_angle) + " секунд");
                                zone_quantity--;
                                continue;
                            }
                            double[] R_for_save = new double[R_array.Length];
                            // The window is centred on each point s. For a window length of 10, s
                            // runs from 5 to Length - 6 and uses R_array[s - 5] through R_array[s
                            // + 4]. The first and last half-window of R_for_save keep the value 0.
                            for (int s = window_func_for_local_dispersion_in_VS_SA__method.Length / 2; s < R_for_save.Length - (window_func_for_local_dispersion_in_VS_SA__method.Length / 2); s++)
                            {
                                double x = 0;
                                for (int t = -window_func_for_local_dispersion_in_VS_SA__method.Length / 2; t < window_func_for_local_dispersion_in_VS_SA__method.Length / 2; t++)
                                    x += window_func_for_local_dispersion_in_VS_SA__method[window_func_for_local_dispersion_in_VS_SA__method.Length / 2 + t] * R_array[s + t];
                                // Dividing by local_dispersion gives back the height of a pulse
                                // that matches the window shape, so R values can be compared
                                // directly with sigma.
                                R_for_save[s] = x / local_dispersion;
                            }

                            //Запоминаем результат расчета в исчисляемом ранее двумерном массиве, содержащим все значения ordinata, но не отсеченном от нуля
                            R_by_beams_and_zones[j - first_beam_number].Add(R_for_save);
                            //Вычитание конфьюжена из каждой из частей ваера
                            double level_cut_off = 0.5 * sigmas_of_final_zones[k - 1];
                            int quantity_of_points_over_cutoff = 0;

                            // Consecutive points at or above the cut-off form one run. With points
                            // 5, 6 and 7 above the cut-off and point 8 below it, the counter
                            // reaches 3 at m = 7, and the points 5..7 are scanned for the maximum.
                            for (int m = 0; m < R_for_save.Length; m++)
                            {
                                if (R_for_save[m] >= level_cut_off)
                                {
                                    quantity_of_points_over_cutoff++;
                                    if (m != R_for_save.Length - 1)
                                    {
                                        if (R_for_save[m + 1] >= level_cut_off)
                                        {
                                            continue;
                                        }
                                    }
                                    int index_of_maximum = 0;
                                    // R_max starts at 0. Every point in the run is at or above the
                                    // cut-off, so when the cut-off is positive the first point
                                    // always replaces it.
                                    double R_max = 0;

                                    for (int n = m - quantity_of_points_over_cutoff + 1; n <= m; n++)
                                    {
                                        if (R_for_save[n] > R_max)
                                        {
                                            R_max = R_for_save[n];
                                            index_of_maximum = n;
                                        }
                                    }
                                    double index_of_maximum_par = index_of_maximum;
                                    // A peak at the first or last point has no neighbour on one
                                    // side for the parabola, so the run is dropped and the counter
                                    // reset.
                                    if (index_of_maximum == 0 || index_of_maximum == R_for_save.Length - 1)
                                    {
                                        quantity_of_points_over_cutoff = 0;
                                        continue;
                                    }
                                    int index_of_previous_cell = index_of_maximum - 1, index_of_next_cell = index_of_maximum + 1;
                                    double R_value_in_index_of_previous_cell = R_for_save[index_of_previous_cell];
                                    double R_value_in_index_of_next_cell = R_for_save[index_of_next_cell];

                                    // Data_processing.Parabola is given the three points around
                                    // the maximum, and its result replaces the integer peak index
                                    // as the position handed to the new source.
                                    index_of_maximum_par = Data_processing.Parabola(index_of_previous_cell, index_of_maximum,
                                    index_of_next_cell, R_value_in_index_of_previous_cell, R_max, R_value_in_index_of_next_cell);

                                    bool there_are_problems_with_parabola = false;
                                    List<string> logg = new List<string>();
                                    // A vertex outside the two neighbouring indices marks the
                                    // source as problematic and adds an explanation to its own
                                    // log.
                                    if ((index_of_maximum_par <= index_of_previous_cell) || (index_of_maximum_par >= index_of_next_cell))
                                    {
                                        there_are_problems_with_parabola = true;
                                        logg.Add("Внимание! При вырезании источника с найденным номером кульминации (в массиве R) " + index_of_maximum_par + "в " + k + " зоне  из " + j
                                            + " возникли проблемы:");
                                        logg.Add("Парабола, вписанная в три соседние точки, имеет вершину с абсциссой "+ index_of_maximum_par.ToString("f2")+",");
                                        logg.Add("то есть вершина параболы выходит за пределы левой и правой точек.");
                                        logg.Add("При вырезании источника за точку кульминациии принята не вершина параболы, а число " + index_of_maximum);
                                    }
                                    // The expected and the measured length are both divided by the
                                    // cosine of the declination, so they are compared on the same
                                    // stretched time scale.
                                    double distaation_regular = 425.0 / Math.Cos(beam_angle);
                                    double distaation_fact = quantity_of_points_over_cutoff * coefficient_of_final_averaging_by_VS_SA_sec / Math.Cos(beam_angle);
                                    // A run longer than the expected length by more than
                                    // max_acceptable_source_lenght_exceeding_sec also marks the
                                    // source as problematic.
                                    if (distaation_fact - distaation_regular > max_acceptable_source_lenght_exceeding_sec)
                                    {
                                        there_are_problems_with_parabola = true;
                                        logg.Add("Внимание! Источник лежит над уровнем отсечения в массиве R на протяжении " + distaation_fact.ToString("f0") + " секунд,");
                                        logg.Add("В то время как длина нормального источника даже от нуля до нуля на данном склонении составляет " + distaation_regular.ToString("f0") + " секунд");
                                        logg.Add("Либо имеет место дополнительные шумы (например, эффект насыщения),");
                                        logg.Add("либо выбранный Вами уровень отсечения R0 в " + 0.5 + " сигма шумов лежит ниже уровня конфьюжена.");
                                    }
                                    // Each source gets the day, the beam number, the peak position
                                    // in R, the zone number and its peak-to-sigma ratio, along
                                    // with the problem flag and log.
                                    Scintillating_source_for_catalogue finded_source = new Scintillating_source_for_catalogue(current_day, j, index_of_maximum_par,
                                        k, R_max / sigmas_of_final_zones[k - 1], there_are_problems_with_parabola, logg);
                                    finded_sources.Add(finded_source);

                                    // The counter is reset at the end of every run, so it never
                                    // carries points from one run into the next.
                                    quantity_of_points_over_cutoff = 0;
                                }
                            }
                        }
                        // In after_filtration mode the sigmas are only complete after the zone
                        // loop, so they are copied here.
                        if (mode_of_sigma_count == Scintillating_source_for_catalogue.Mode_of_sigma_count.after_filtration)
                            sigmas_of_final_zones_by_beams_and_zones[j - first_beam_number] = (double[])sigmas_of_final_zones.Clone();
                    }

                    finded_sources_mass = finded_sources.ToArray();

                    // Array.Sort(keys, items) reorders the sources together with the copied
                    // a_from_observation_sec values, ordering the catalogue by time from the start
                    // of the recording.
                    double[] a_from_observation_sec_clone = new double[finded_sources_mass.Length];
                    for (int j = 0; j < finded_sources_mass.Length; j++)
                        a_from_observation_sec_clone[j] = finded_sources_mass[j].a_from_observation_sec;

                    //сортируем их по времени от начала записи
                    Array.Sort(a_from_observation_sec_clone, finded_sources_mass);

                    int order_of_magnitude_for_zones;

                    //заполняем массив для вывода в каталог
                    order_of_magnitude_for_zones = (int)Math.Ceiling(Math.Log10(finded_sources_mass.Length));
                    catalogue = new string[finded_sources_mass.Length];

                    //Заполнение каталога
                    for (int r = 0; r < finded_sources_mass.Length; r++)
                    {
                        // Each catalogue line is the padded row number, three spaces, and the
                        // source's own catalogue_string.
                        catalogue[r] = (r + 1).ToString("d" + order_of_magnitude_for_zones) + "   " + finded_sources_mass[r].catalogue_string;
                    }
                    //Создание папок и записи файлов в них по сохранению (а) массивов R в лучах по зонам (если нет пустых зон
                    //в режиме), а также (б) картинок и файлов с визуализацией результатов
                    string current_directory = Directory.GetCurrentDirectory();
                    // Directory.CreateDirectory does nothing when the folder already exists, so
                    // the R files are rewritten in place on each run.
                    string for_text_file = current_directory + Path.DirectorySeparatorChar + "R_files";
                    Directory.CreateDirectory(for_text_file);
                    for (int o = first_beam_number; o <= last_beam_number; o++)
                    {
                        for (int p = 1; p <= R_by_beams_and_zones[o - first_beam_number].Count; p++)
                        {
                            // The zone number in the file name is the position in the beam's R
                            // list, not zone k, because skipped zones leave no entry in that list.
                            order_of_magnitude_for_zones = (int)Math.Ceiling(Math.Log10(R_by_beams_and_zones[o - first_beam_number].Count));
                            StreamWriter write = new StreamWriter(for_text_file + Path.DirectorySeparatorChar + "beam_" + o.ToString("d2") + "_zone_" + p.ToString("d"
                                + order_of_magnitude_for_zones) + ".txt");
                            foreach (double q in R_by_beams_and_zones[o - first_beam_number][p - 1])
                                write.WriteLine(q);
                            write.Close();
                        }
                    }
                    

                    string Zone_R_pictures = current_directory + Path.DirectorySeparatorChar + "Zone_R_pictures";
                    Directory.CreateDirectory(Zone_R_pictures);

                    //Разделение лучей на порции по 2000 точек каждый и одной нулевой зоны (масштаб - на один луч 400 пикселов длины холста (линейка - 8,(3)) и 100 пикселов высоты, матрица
                    //выбирается такого формата, чтобы в одном ваере было 1600 точек. Если на нем уместилось меньше зон, полотно обрезывается) по которым сделан соответствующий холст
                    int z = 3;
                    int z1 = 8;
                    int z2 = -2;
                    int z3 = (int)Math.Round((double)y_screen / z1);
                    for (int o = first_beam_number; o <= last_beam_number; o++)
                    {
                        // Beams whose copy, filters or zones all failed have no R arrays and get
                        // no picture.
                        if (R_by_beams_and_zones[o - first_beam_number].Count == 0) continue;
                        // Every zone of the beam is given the width of its first R array, and
                        // zone_per_picture is computed from that width.
                        int beam_width = R_by_beams_and_zones[o - first_beam_number][0].Length;
                        int quantity = R_by_beams_and_zones[o - first_beam_number].Count;
                        // Zones that fit across the canvas at z pixels per point. If x_screen were
                        // 1200 and each array held 100 points, 4 zones would fit, and 10 zones
                        // would need 3 pictures.
                        int zone_per_picture = x_screen / (z * beam_width);
                        for (int p = 1; p <= Math.Ceiling((double)quantity / (double)zone_per_picture); p++)
                        {
                            Bitmap bitmap_1 = new Bitmap(x_screen + 50, y_screen + 50);
                            Graphics graf_2 = Graphics.FromImage(bitmap_1);

                            // The zero level is lifted by two levels, so the marks drawn below run
                            // from -2 to 5.
                            int y_plus = Math.Abs(z2) * z3;

                            //рисуем ось ординат и линии, указывающие, на каком уровне находится зона со значением 1
                            graf_2.DrawLine(pen_1, 0, Y_for_imaging(y_plus), x_screen, Y_for_imaging(y_plus));
                            graf_2.DrawLine(pen_1, 0, 0, 0, y_screen);

                            // The cut-off line sits half a level above zero, because points are
                            // divided by the zone sigma and the cut-off is 0.5 sigma.
                            graf_2.DrawLine(pen_1, 0, Y_for_imaging(y_plus + (int)(0.5 * z3)), x_screen, Y_for_imaging(y_plus + (int)(0.5 * z3)));
                            graf_2.DrawString("уровень отсечения", font_2, Brushes.Red, 100, Y_for_imaging(y_plus + (int)(0.5 * z3)));


                            //рисуем линии, показывающие уровни отсечения для 0,5 сигма шумов для каждой из 40 зон
                            for (int i = z2; i < z2 + z1; i++)
                            {
                                // Each tick marks a whole multiple of sigma and is labelled with
                                // that multiple.
                                graf_2.DrawLine(pen_1, 0, Y_for_imaging(i * z3 + y_plus), 5, Y_for_imaging(i * z3 + y_plus));
                                graf_2.DrawString(i.ToString() + " local_dispersia", font_2, Brushes.Red, 7, Y_for_imaging(i * z3 + y_plus));
                            }
                            //Рисуем очередной ваер
                            int first_zone_per_picture = (p - 1) * zone_per_picture;
                            int last_zone_per_picture = first_zone_per_picture + zone_per_picture - 1;
                            // The last picture of a beam may hold fewer zones, and its range is
                            // clipped to the number of zones.
                            if (last_zone_per_picture >= quantity) last_zone_per_picture = quantity - 1;
                            for (int i = first_zone_per_picture; i <= last_zone_per_picture; i++)
                            {
                                double current_sigma = sigmas_of_final_zones_by_beams_and_zones[o - first_beam_number][i];
                                // Each zone is offset by beam_width points times z pixels, plus
                                // one point, measured from the first zone on the picture.
                                int plus_along_the_axis_of_abscissas = ((i - first_zone_per_picture) * beam_width + 1) * z;
                                for (int t = 0; t < R_by_beams_and_zones[o - first_beam_number][i].Length; t++)
                                {
                                    double R_value = R_by_beams_and_zones[o - first_beam_number][i][t];
                                    double normalized_R_value = R_value / sigmas_of_final_zones_by_beams_and_zones[o - first_beam_number][i];
                                    // A value equal to the zone sigma is drawn one level, z3
                                    // pixels, above the zero line.
                                    int y_coordinate_for_current_point = (int)Math.Round(normalized_R_value * z3) + y_plus;
                                    int x_coordinate_for_current_point = plus_along_the_axis_of_abscissas + t * z;
                                    graf_2.FillEllipse(Brushes.Black, x_coordinate_for_current_point, Y_for_imaging(y_coordinate_for_current_point), z, z);
                                }
                                graf_2.DrawString("Зона " + (i + 1), font_1, Brushes.Red, plus_along_the_axis_of_abscissas + 20, 50);
                                graf_2.DrawString("local_dispersia = " + current_sigma.ToString("f2"), font_1, Brushes.Red, plus_along_the_axis_of_abscissas + 20, 100);
                                int long_of_line_for_beam = beam_width * z;
                                graf_2.DrawLine(pen_1, plus_along_the_axis_of_abscissas + long_of_line_for_beam, 0, plus_along_the_axis_of_abscissas + long_of_line_for_beam, y_screen);
                            }
                            // The name holds the beam and the first and last zone shown, counting
                            // zones from 1 by their position in the list.
                            string path_for_save = Zone_R_pictures + Path.DirectorySeparatorChar + "beam_" + o + "_zone_from_" + (first_zone_per_picture + 1) + "_to_" + (last_zone_per_picture + 1) + ".bmp_today";
                            bitmap_1.Save(path_for_save);
                        }
                    }
                }
    
            /// <summary>
            /// Runs the whole search for one recorded day from a fixed path and draws each source
            /// it can cut out. Everything is reported through log.txt, catalogue.txt, a picture
            /// folder and message boxes.
            /// </summary>
            internal static void Catalogue_debug()
            {
                List<string> log = new List<string>();
                // log.txt is opened at the start and closed on every exit path, including both
                // early returns.
                StreamWriter write_log = new StreamWriter("log.txt");

                string path = "E:\\data" + Path.DirectorySeparatorChar + "2011" + Path.DirectorySeparatorChar + "September" + Path.DirectorySeparatorChar + "surve090.911";
                Current_day day = new Current_day(path);
                // If the day cannot be read, the day's own log is copied to log.txt and the method
                // stops before anything else is done.
                if (!day.Day_is_successfully_read)
                {
                    log.Add("If you try to count the day of observations from a file at " + path + "  an error has occurred: ");
                    foreach (string s in day.Log_clone) log.Add(s);
                    foreach (string s in log) write_log.WriteLine(s);
                    write_log.Close();
                    MessageBox.Show("An error has occurred");
                    return;
                }
                bool error_1 = true;
                string mistake_BSA2;
                // As in the search, a true flag means the declinations were read successfully.
                BSA_parameters.Reading_of_beam_declinations_BSA2(out error_1, out mistake_BSA2);

                if (!error_1)
                {
                    write_log.WriteLine("An error occurred while trying to read the declination of rays from the file: ");
                    write_log.WriteLine(mistake_BSA2);
                    write_log.Close();
                    MessageBox.Show("An error has occurred");
                    return;
                }

                // The day is given the same declination table that the search uses to compute each
                // beam angle.
                day.real_beam_declinations = BSA_parameters.Ideal_beam_declinations_BSA2;

                Scintillating_source_for_catalogue[] rows_for_catalog;
                string[] rows_for_catalog_in_string_format;
                List<double[]>[] R_by_beams_and_zones;
                bool there_are_some_problems;
                // Runs the search on all 16 beams with sigma taken after filtration and with the
                // zone files requested. Its log replaces the local list.
                Search_of_sources_by_VS_and_SA_method(Scintillating_source_for_catalogue.Mode_of_sigma_count.after_filtration,
                   true, day, 1, 16, out rows_for_catalog, out rows_for_catalog_in_string_format, out R_by_beams_and_zones, 
                   out there_are_some_problems, out log);

                log.Add("Вырезание источников: ");
                for (int t = 0; t < rows_for_catalog.Length; t++)
                {
                    // Building the source tries to cut it out of the day's general band set. A
                    // failure leaves a flag and a log, which are copied and the source is skipped.
                    Scintillating_source scint = new Scintillating_source(day, rows_for_catalog[t]);
                    if (!scint.source_is_cutted_from_general_band_set)
                    {
                        log.Add("Источник " + rows_for_catalog[t].Name_B1950 + " не был вырезан из " + rows_for_catalog[t].Beam_number + " луча по следующим причинам: ");
                        foreach(string s in scint.Log_clone)log.Add(s);
                        log.Add("");
                        continue;
                    }

                    DrawPicture draw = new DrawPicture();
                    int width = 1200, height = 400;

                    // The canvas is 100 pixels wider and 50 pixels taller than the plot area,
                    // leaving room for the axes drawn by AxisSource.
                    Bitmap image = new Bitmap(width + 100, height + 50, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                    Graphics graf = Graphics.FromImage(image);
                    Pen pen = new Pen(Color.Black);
                    pen.Width = 1.0F;
                    Font font_1 = new Font("Times New Roman", 15, FontStyle.Bold);
                    Font font_2 = new Font("Times New Roman", 10, FontStyle.Bold);

                    graf.FillRectangle(Brushes.White, 0, 0, width + 100, height + 50);
                    graf.DrawString(scint.Name_B1950 + "_" + day.Day.ToString("d2")+"_"+ day.Month.ToString("d2")+"_" + day.Year, font_1, Brushes.Black, 150, 3);
                    double[] input = scint.Initial_signal_in_general_band_set_clone;
                    draw.AxisSource(image, graf, pen, font_2, width, height, input, scint.sec_in_one_point);

                    bool error_current;
                    string mistake_current;

                    // The cut-out signal is averaged in groups of 5 before drawing. Its maximum
                    // and minimum set the vertical range given to Draw_Sourse.
                    double[] averaged = Data_processing.Averaging(input, 5, out error_current, out mistake_current);
                    double max = averaged.Max();
                    double min = averaged.Min();
                    draw.Draw_Sourse(image, graf, pen, font_1, width, height, max, min, averaged, scint.Classic_scint_index_in_general_band_set.ToString(), scint.Scint_index_from_partial_fragment_in_general_band_set.ToString("f5"));
                    string Source_pictures = Directory.GetCurrentDirectory() + Path.DirectorySeparatorChar + "source_pictures";
                    if (!Directory.Exists(Source_pictures)) Directory.CreateDirectory(Source_pictures);
                    Source_pictures += Path.DirectorySeparatorChar;
                    // The picture is saved as JPEG under the source name and the day, month and
                    // year, so a repeated run overwrites it.
                    image.Save(Source_pictures + scint.Name_B1950 + "_" + day.Day.ToString("d2") + "_" + day.Month.ToString("d2") + "_" + day.Year + ".JPG", System.Drawing.Imaging.ImageFormat.Jpeg);
                }
                StreamWriter catalog = new StreamWriter("catalogue.txt");

                catalog.WriteLine("Каталог мерцающих источников, составленный по данным от " + day.Day.ToString("d2") + " " + day.Month.ToString("d2") + " " + day.Year.ToString() + " по методике Ивана Петровича и Николая Игоревича.");
                catalog.WriteLine("Уровень отсечения составлял " + 0.5.ToString("f3") +" сигма шумов");
                // The column headers describe the fields of each catalogue row that follows.
                catalog.WriteLine("№   B1950          a1950        d1950     луч кульминация в массиве R № зоны кульминация в исходной записи R/local_dispersia");

                foreach (string s in rows_for_catalog_in_string_format) catalog.WriteLine(s);
                catalog.Close();

                foreach (string s in log) write_log.WriteLine(s);
                write_log.Close();

                // there_are_some_problems comes from the search, so it reports only the problems
                // that the search itself flags, not the sources that failed to be cut out here.
                if (there_are_some_problems == true) MessageBox.Show("Not all sources could be processed correctly, look at the log.");
                else MessageBox.Show("The program has been successfully executed");
            }
        }
    }
}
}
