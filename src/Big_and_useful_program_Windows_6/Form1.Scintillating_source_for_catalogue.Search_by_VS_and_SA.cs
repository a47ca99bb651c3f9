/*
 * Searches each beam of one observing day for scintillating sources. For each zone, the noise
 * sigma is estimated as the median of the standard deviations of short intervals. The beam signal
 * is then filtered, rectified and lowered by that noise level, correlated with a squared-sinc
 * template, and scanned for peaks above half a sigma. mode_of_sigma_count chooses whether sigma is
 * measured on the raw signal or the filtered one; only in the raw case can per-zone pictures and
 * text dumps also be written. Found sources are sorted by a_from_observation_sec into numbered
 * catalogue lines, and every correlation array is written to text files and drawn on paged
 * bitmaps. All output goes to folders under the current working directory, and the problems the
 * code checks for are gathered in log.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Drawing;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        public partial class Scintillating_source : Source
        {
            /// <summary>
                /// Служит для нахождения источников сцинтилляций по методу ВС+SA
                /// </summary>
                internal partial class Scintillating_source_for_catalogue
                {
                    /// <summary>
                    /// Finds sources in beams first_beam_number..last_beam_number of current_day.
                    /// R_by_beams_and_zones is indexed by beam minus first_beam_number and holds
                    /// one correlation array per zone that got through every step.
                    /// there_are_some_problems is set only by the beam-range corrections and by
                    /// failed beam copies. Failures in filtering or averaging are logged without
                    /// setting it.
                    /// </summary>
                    internal static void Search_of_sources_by_VS_and_SA_method(Mode_of_sigma_count mode_of_sigma_count,
                        bool pictures_and_text_files_of_initial_signal_are_neccesary,
                        Current_day current_day, int first_beam_number, int last_beam_number,
                        out Scintillating_source_for_catalogue[] finded_sources_mass, out string[] catalogue, out List<double[]>[] R_by_beams_and_zones,
                        out bool there_are_some_problems, out List<string> log)
                    {
                        there_are_some_problems = false;
                        // Shared success flag; every helper call below overwrites it, so it is
                        // checked right after each call.
                        bool OK_of_operation = true;
                        log = new List<string>();
                        List<Scintillating_source_for_catalogue> finded_sources_list = new List<Scintillating_source_for_catalogue>();
                        finded_sources_mass = null;
                        string description_of_problem;
    
                        // These pens and fonts serve both drawing sections: the per-zone signal
                        // pictures and the R pictures at the end.
                        Pen black_pen = new Pen(Color.Black);
                        Font Times_new_roman_15 = new Font("Times New Roman", 15);
                        Font Times_new_roman_12 = new Font("Times New Roman", 12);
                        Pen red_pen = new Pen(Color.Red);
    
                        // Each output folder is created if absent, then given a trailing backslash
                        // so file names can be appended directly. All paths are built with
                        // backslash separators.
                        string directory_for_pictures = System.IO.Directory.GetCurrentDirectory() + "\\Sigma_zone_pictures";
                        if (!System.IO.Directory.Exists(directory_for_pictures))
                        {
                            System.IO.Directory.CreateDirectory(directory_for_pictures);
                        }//создадим папку Sigma_zone_pictures
                        directory_for_pictures += "\\";
    
                        string directory_for_interval_signal = System.IO.Directory.GetCurrentDirectory() + "\\Initial_signal_by_intervals";
                        if (!System.IO.Directory.Exists(directory_for_interval_signal))
                        {
                            System.IO.Directory.CreateDirectory(directory_for_interval_signal);
                        }//создадим папку Initial_signal_by_intervals
                        directory_for_interval_signal += "\\";
    
                        string directory_for_sigma_in_intervals = System.IO.Directory.GetCurrentDirectory() + "\\Sigma_in_intervals";
                        if (!System.IO.Directory.Exists(directory_for_sigma_in_intervals))
                        {
                            System.IO.Directory.CreateDirectory(directory_for_sigma_in_intervals);
                        }//создадим папку Sigma_in_intervals
                        directory_for_sigma_in_intervals += "\\";
    
                        // Receives one text file per beam and zone with the finally averaged
                        // signal. This is written whatever the pictures flag says.
                        string directory_for_processed_signal = System.IO.Directory.GetCurrentDirectory() + "\\Processed_signal_before_convolution";
                        if (!System.IO.Directory.Exists(directory_for_processed_signal))
                        {
                            System.IO.Directory.CreateDirectory(directory_for_processed_signal);
                        }//создадим папку Processed_signal_before_convolution
                        directory_for_processed_signal += "\\";
    
                        // Template for the matched filter: one period of (sin x / x)^2, sampled at
                        // coefficient_of_final_averaging_by_VS_SA_sec points.
                        double[] standart_f = new double[coefficient_of_final_averaging_by_VS_SA_sec];
                        for (int i = 0; i < standart_f.Length; i++)
                        {
                            // x runs from -π in steps of 2π/N up to just below π. For N = 8 the
                            // values are -π, -3π/4, ..., 3π/4. In that case i = 4 gives x = 0,
                            // where sin(x)/x is 0/0 and evaluates to NaN in double arithmetic.
                            double x = -Math.PI + (2 * Math.PI / coefficient_of_final_averaging_by_VS_SA_sec) * i;
                            standart_f[i] = Math.Pow((Math.Sin(x) / x), 2);
                        }
                        // One element, at index
                        // min_point_quantity_for_average_signal_power_density, is set to 1, the
                        // peak value of the sinc-squared curve.
                        standart_f[min_point_quantity_for_average_signal_power_density] = 1;
                        // Sum of squares of the template. The correlation below divides by it, so
                        // each R value is the amplitude of the template that best fits the data at
                        // that offset.
                        double global_standart_f_dispersia = 0;
                        foreach (double x in standart_f)
                        {
                            global_standart_f_dispersia += x * x;
                        }
    
                        // Beams are numbered 1 to 16; an out-of-range bound is logged and
                        // replaced. For example, first 0 becomes 1 and last 20 becomes 16.
                        if (first_beam_number <= 0 || first_beam_number > 16)
                        {
                            there_are_some_problems = true;
                            log.Add("Попытка в качестве первого луча в списке лучей, подлежащих поиску источников, обратиться к лучу номер " + first_beam_number);
                            log.Add("Лучи нумеруются с 1 по " + 16);
                            log.Add("За первый луч списка принят луч № 1");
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
                        // Reversed bounds are swapped rather than rejected, so first 10 and last 3
                        // search beams 3..10.
                        if (first_beam_number > last_beam_number)
                        {
                            there_are_some_problems = true;
                            log.Add("Попытка в качестве первого луча в списке лучей, подлежащих поиску источников, обратиться к лучу номер " + first_beam_number + ",");
                            log.Add("а в качестве последнего - к лучу номер "+last_beam_number);
                            log.Add("Номер первого луча не может быть больше номера последнего. Программа поменяла лучи ролями.");
                            int h = first_beam_number;
                            first_beam_number = last_beam_number;
                            last_beam_number = h;
                        }
    
                        // Sized by the number of beams searched. Every per-beam array here uses
                        // the index number_of_beam - first_beam_number.
                        R_by_beams_and_zones = new List<double[]>[last_beam_number - first_beam_number + 1];
    
                        // Per-beam copy of the per-zone median sigmas, read later to scale the R
                        // pictures. It stays null for a beam whose processing stops early, but
                        // such a beam also has an empty R list and is skipped when drawing.
                        double[][] sigma_mediane_vs_SA_by_beams_NEW = new double[last_beam_number - first_beam_number + 1][];
                        for (int number_of_beam = first_beam_number; number_of_beam <= last_beam_number; number_of_beam++)
                        {
                            R_by_beams_and_zones[number_of_beam - first_beam_number] = new List<double[]>();
                            double[] initial_signal_from_beam = current_day.Beam_clone(number_of_beam, out OK_of_operation, out description_of_problem);
                            // A failed copy skips the whole beam. Its R list stays empty, and it
                            // contributes nothing to the catalogue or the pictures.
                            if (!OK_of_operation)
                            {
                                there_are_some_problems = true;
                                log.Add("При попытке скопировать исходный сигнал из луча номер " + number_of_beam + " произошла ошибка: ");
                                log.Add(description_of_problem);
                            }
                            else
                            {
                                // Per-beam subfolders are named beam_01..beam_16 because of the
                                // "d2" format.
                                string directory_of_pictures_of_beam = directory_for_pictures + "beam_" + number_of_beam.ToString("d2");
                                if (!System.IO.Directory.Exists(directory_of_pictures_of_beam))
                                {
                                    System.IO.Directory.CreateDirectory(directory_of_pictures_of_beam);
                                }//создадим папку под изображения
                                directory_of_pictures_of_beam += "\\";
    
                                string directory_of_interval_signal = directory_for_interval_signal + "beam_" + number_of_beam.ToString("d2");
                                if (!System.IO.Directory.Exists(directory_of_interval_signal))
                                {
                                    System.IO.Directory.CreateDirectory(directory_of_interval_signal);
                                }//создадим папку для сигнала по интервалам
                                directory_of_interval_signal += "\\";
    
                                string directory_of_sigma_in_intervals = directory_for_sigma_in_intervals + "beam_" + number_of_beam.ToString("d2");
                                if (!System.IO.Directory.Exists(directory_of_sigma_in_intervals))
                                {
                                    System.IO.Directory.CreateDirectory(directory_of_sigma_in_intervals);
                                }//создадим папку для сигма по интервалам
                                directory_of_sigma_in_intervals += "\\";
    
                                // Number of zones in the raw signal, rounded up so that a partial
                                // remainder still gets a zone. The same count fixes the length of
                                // the per-zone sigma array used in the later zone loop.
                                int length_of_moving_averaging_spectrum = (int)Math.Ceiling(initial_signal_from_beam.Length * (double)Hz_for_spectrum_moving_averaging / 1500.0);
                                double[] sigma_mediane_vs_SA_by_zones = new double[length_of_moving_averaging_spectrum];//создаем массив, чтобы не перевычислять сигма-медианное при последующей конвелюции
                                // Length of one interval for sigma estimation: 210 samples on the
                                // raw signal, 42 on the filtered signal. 42 is 210 divided by the
                                // averaging factor 5 applied after the difference filters.
                                int period = 0;
                                if (mode_of_sigma_count == Mode_of_sigma_count.before_filtration)
                                {
                                    period = 210;
                                }
                                else
                                {
                                    period = 42;
                                }
                                if (mode_of_sigma_count == Mode_of_sigma_count.before_filtration)
                                {
                                    for (int i = 1; i <= length_of_moving_averaging_spectrum; i++)
                                    {
                                        // Zone i starts at (i-1)*15000 and spans 18000 samples, so
                                        // neighbouring zones overlap by 3000. Zone 2, for example,
                                        // is samples 15000..32999, and the last zone is cut at the
                                        // end of the signal.
                                        int begin = (i - 1) * 15000;
                                        int end = begin + 18000 - 1;
                                        if (end >= initial_signal_from_beam.Length)
                                        {
                                            end = initial_signal_from_beam.Length - 1;
                                        }
                                        StreamWriter interval_writer = null;
                                        // Number of sigma intervals in this zone. Each interval is
                                        // period samples long; the last one is cut at the zone
                                        // end.
                                        int signal_sigm_quantity = (int)Math.Ceiling((end - begin + 1) * Hz_for_spectrum_moving_averaging / coefficient_of_final_averaging_by_VS_SA_sec);
                                        double[] sigmas = new double[signal_sigm_quantity];
                                        List<double>[] initial_signal_by_intervals = null;
                                        // Per-interval copies of the samples exist only when dumps
                                        // are requested. Every later read of them sits under the
                                        // same flag.
                                        if (pictures_and_text_files_of_initial_signal_are_neccesary)
                                        {
                                            initial_signal_by_intervals = new List<double>[signal_sigm_quantity];
                                            for (int j1 = 0; j1 < initial_signal_by_intervals.Length; j1++)
                                            {
                                                initial_signal_by_intervals[j1] = new List<double>();
                                            }
                                        }
                                        for (int j = 1; j <= signal_sigm_quantity; j++)
                                        {
                                            int begin_j = begin + (j - 1) * period;
                                            int end_j = begin_j + period - 1;
                                            if (end_j > end)
                                            {
                                                end_j = end;
                                            }
                                            // Two passes per interval: the mean first, then the
                                            // population standard deviation (divided by n, not
                                            // n-1) around that mean.
                                            double sred = 0;
                                            for (int k = begin_j; k <= end_j; k++)
                                            {
                                                sred += initial_signal_from_beam[k];
                                                if (pictures_and_text_files_of_initial_signal_are_neccesary)
                                                {
                                                    initial_signal_by_intervals[j - 1].Add(initial_signal_from_beam[k]);
                                                }
                                            }
                                            double new_sred = sred / (end_j - begin_j + 1);
                                            sred = 0;
                                            for (int k = begin_j; k <= end_j; k++)
                                            {
                                                sred += Math.Pow(initial_signal_from_beam[k] - new_sred, 2);
                                            }
                                            double sigm = Math.Sqrt(sred / (end_j - begin_j + 1));
                                            sigmas[j - 1] = sigm;
                                        }
                                        double[] initial_sigmas = null;
                                        // Holds the 1-based interval numbers and is sorted
                                        // together with sigmas, so after sorting each sigma still
                                        // knows which interval produced it.
                                        int[] interval_number_for_array_Sort = new int[sigmas.Length];
                                        for (int i1 = 0; i1 < interval_number_for_array_Sort.Length; i1++)
                                        {
                                            interval_number_for_array_Sort[i1] = i1 + 1;
                                        }
                                        Array.Sort(sigmas, interval_number_for_array_Sort);
                                        double mediane_sigmas = 0;
                                        // Median of the sorted sigmas. With 5 values [1,2,3,4,5]
                                        // it is 3. With 4 values [1,2,3,4] it is (2+3)/2 = 2.5.
                                        Math.DivRem(sigmas.Length, 2, out int remainder);
                                        if (remainder != 0)
                                        {
                                            mediane_sigmas = sigmas[sigmas.Length / 2];
                                        }
                                        else
                                        {
                                            mediane_sigmas = (sigmas[sigmas.Length / 2 - 1] + sigmas[sigmas.Length / 2]) / 2;
                                        }
                                        // The interval that is highlighted is the one at index
                                        // Length/2. For an even count this is the upper of the two
                                        // middle values, for example index 2 of 4.
                                        int median_number_of_interval = interval_number_for_array_Sort[interval_number_for_array_Sort.Length / 2];
                                        sigma_mediane_vs_SA_by_zones[i - 1] = mediane_sigmas;
                                        if (pictures_and_text_files_of_initial_signal_are_neccesary)
                                        {
                                            // Cloned after sorting, so the sigma text file lists
                                            // the values in ascending order, numbered by rank
                                            // rather than by interval.
                                            initial_sigmas = (sigmas.Clone() as double[]);
                                        }
    
                                        if (pictures_and_text_files_of_initial_signal_are_neccesary)
                                        {
                                            // Three outputs per zone and beam: a picture, a table
                                            // of raw samples by interval, and the sorted sigma
                                            // list.
                                            string name_of_picture_of_zone_and_beam = directory_of_pictures_of_beam + "zone_" + i.ToString("d2") + "_beam_" + number_of_beam.ToString("d2") + ".bmp_today";
                                            string name_of_text_file_of_zone_and_beam = directory_of_interval_signal + "zone_" + i.ToString("d2") + "_beam_" + number_of_beam.ToString("d2") + ".txt";
                                            string name_of_text_file_of_sigmas_of_zone_and_beam = directory_of_sigma_in_intervals + "zone_" + i.ToString("d2") + "_beam_" + number_of_beam.ToString("d2") + ".txt";
                                            Bitmap new_bitmap = new Bitmap(x_screen, y_screen);
                                            Graphics gr = Graphics.FromImage(new_bitmap);
                                            gr.DrawLine(black_pen, 0, y_screen, x_screen, y_screen);
                                            gr.DrawLine(black_pen, 0, 0, 0, y_screen);
                                            double[] zone = new double[end - begin + 1];
                                            Array.Copy(initial_signal_from_beam, begin, zone, 0, zone.Length);
                                            // Number of raw samples merged per plotted point,
                                            // about one point per pixel. An 18000-sample zone on a
                                            // 1200-pixel-wide screen gives 15.
                                            int averaging = (int)Math.Round((double)zone.Length / x_screen);
                                            double[] middle = Data_processing.Averaging(zone, averaging, out OK_of_operation, out description_of_problem);
                                            if (!OK_of_operation)
                                            {
                                                log.Add("при попытке усреднения сигала для вывода на экран произошла ошибка:");
                                                log.Add(description_of_problem);
                                            }
                                            else
                                            {
                                                // The averaged curve is shifted so its minimum is 0.
                                                // m_by_y_of_zone is then the rounded number of
                                                // signal units per vertical pixel.
                                                double minimal_of_middle = middle.Min();
                                                for (int u = 0; u < middle.Length; u++)
                                                {
                                                    middle[u] -= minimal_of_middle;
                                                }
                                                double m_by_y_of_zone = Math.Round(middle.Max() / y_screen);
                                                interval_writer = new StreamWriter(name_of_text_file_of_zone_and_beam);
                                                zone = null;
                                                // Table layout: one column per interval and one row
                                                // per sample position inside an interval. The row
                                                // count comes from the first interval, which always
                                                // has the full period length.
                                                for (int u = 0; u < initial_signal_by_intervals[0].Count; u++)
                                                {
                                                    string v = "";
                                                    for (int r = 1; r < signal_sigm_quantity; r++)
                                                    {
                                                        v += initial_signal_by_intervals[r - 1][u].ToString("f2") + "\t";
                                                    }
                                                    // The last interval can be shorter than period
                                                    // because end_j is cut at the zone end, so it may
                                                    // have no sample at row u. The catch leaves that
                                                    // cell empty. This last column is also written
                                                    // without the "f2" format.
                                                    try
                                                    {
                                                        v += initial_signal_by_intervals[signal_sigm_quantity - 1][u];
                                                    }
                                                    catch { }
                                                    interval_writer.WriteLine(v);
                                                }
                                                interval_writer.Close();
                                                StreamWriter str_wr2 = new StreamWriter(name_of_text_file_of_sigmas_of_zone_and_beam);
                                                // Each line holds a 1-based rank and one sigma with
                                                // two decimals.
                                                for (int u = 0; u < initial_sigmas.Length; u++)
                                                {
                                                    str_wr2.WriteLine((u + 1).ToString("d2") + "\t" + initial_sigmas[u].ToString("f2"));
                                                }
                                                str_wr2.Close();
                                                int y = 1;
                                                // A red line marks the start of every interval,
                                                // spaced period/averaging pixels apart with integer
                                                // division. For example, period 210 and averaging 15
                                                // give 14 pixels.
                                                for (int u = 0; u < signal_sigm_quantity * period / averaging; u += period / averaging)
                                                {
                                                    // y counts intervals in their original order,
                                                    // starting at 1, which matches the numbers kept in
                                                    // interval_number_for_array_Sort. The interval whose
                                                    // sigma gave the median is filled yellow.
                                                    if (y == median_number_of_interval)
                                                    {
                                                        Region r = new Region(new Rectangle(u, 0, period / averaging, y_screen));
                                                        gr.FillRegion(Brushes.Yellow, r);
                                                    }
                                                    gr.DrawLine(red_pen, u, 0, u, y_screen);
                                                    gr.DrawString(y.ToString("d2"), Times_new_roman_12, Brushes.Red, u, 60);
                                                    y++;
                                                }
                                                for (int u = 0; u < middle.Length; u++)
                                                {
                                                    gr.FillEllipse(Brushes.Black, u, Y_for_imaging((int)(middle[u] / m_by_y_of_zone)), 5, 5);
                                                }
    
                                                // Zone number, median sigma and the chosen interval
                                                // are printed at a fixed x of 812 pixels.
                                                gr.DrawString("Зона " + i.ToString("d2"), Times_new_roman_15, Brushes.Red, 812, 5);
                                                gr.DrawString("Сигма медианное " + mediane_sigmas.ToString("f2"), Times_new_roman_15, Brushes.Red, 812, 15);
                                                gr.DrawString("Номер избранного интервала " + median_number_of_interval.ToString("d2"), Times_new_roman_15, Brushes.Red, 812, 25);
                                                new_bitmap.Save(name_of_picture_of_zone_and_beam);
                                            }
                                        }
                                    }
                                    // In raw-signal mode the per-zone medians are final at this
                                    // point, so they are stored now. In filtered mode they are
                                    // stored after the zone loop, because they are recomputed
                                    // there.
                                    sigma_mediane_vs_SA_by_beams_NEW[number_of_beam - first_beam_number] = (sigma_mediane_vs_SA_by_zones.Clone() as double[]);
                                }

                                // Filtering chain: a difference filter with parameter 15 applied
                                // twice, averaging by 5, then a median filter with parameters 3
                                // and 20.
                                double[] diff_filter_signal = (Data_processing.Difference_filter(initial_signal_from_beam,
                                15));
                                // Drops the reference to the raw beam signal once it is no longer
                                // needed, so a long array can be collected.
                                initial_signal_from_beam = null;

                                double[] after_diff_filter_signal1 = (Data_processing.Averaging(Data_processing.Difference_filter(diff_filter_signal,
                                    15), 5, out OK_of_operation, out description_of_problem));
                                // A failure here skips the rest of the beam. Its R list stays
                                // empty, and there_are_some_problems is not set.
                                if (!OK_of_operation)
                                {
                                    log.Add("При попытке усреднить сигнал в " + number_of_beam + " луче произошла ошибка: ");
                                    log.Add(description_of_problem);
                                    continue;
                                }
                                double[] after_diff_filter_signal = Data_processing.Median_filter(after_diff_filter_signal1, 3, 20, out OK_of_operation, out description_of_problem);
                                if (!OK_of_operation)
                                {
                                    log.Add("При попытке подвергнуть сигнал в " + number_of_beam + " луче медианной фильтрации произошла ошибка: ");
                                    log.Add(description_of_problem);
                                    continue;
                                }
                                after_diff_filter_signal1 = null;
                                // Converts the beam declination from arcseconds to radians, since
                                // 648000″ = π rad; 162000″ (45°) gives π/4. The table is indexed
                                // directly by the beam number 1..16.
                                double b0 = BSA_parameters.Ideal_beam_declinations_BSA2[number_of_beam] * Math.PI / 648000;
                                for (int i = 1; i <= sigma_mediane_vs_SA_by_zones.Length;
                                    i++)
                                {
                                    double sigma = sigma_mediane_vs_SA_by_zones[i - 1];
                                    // Zone boundaries on the filtered signal are 3000 and 3600,
                                    // one fifth of the 15000 and 18000 used on the raw signal. The
                                    // end is inclusive, so a full zone has 3601 points.
                                    int beginning_of_signal_for_final_filter = (i - 1) * 3000;
                                    int ending_of_signal_for_final_filter = beginning_of_signal_for_final_filter + 3600;
                                    if (ending_of_signal_for_final_filter >= after_diff_filter_signal.Length)
                                    {
                                        ending_of_signal_for_final_filter = after_diff_filter_signal.Length - 1;
                                    }
    
                                    // In filtered mode sigma is measured again on this zone of the
                                    // filtered signal, using 42-sample intervals and the same
                                    // median rule. Interval numbers are not tracked here.
                                    if (mode_of_sigma_count == Mode_of_sigma_count.after_filtration)
                                    {
                                        // Interval count here uses a factor of 0.5 over
                                        // coefficient_of_final_averaging_by_VS_SA_sec, not the
                                        // raw-mode formula.
                                        int length_of_after_filtered_spectrum = (int)Math.Ceiling((ending_of_signal_for_final_filter - beginning_of_signal_for_final_filter + 1) * 0.5 / coefficient_of_final_averaging_by_VS_SA_sec);
                                        double[] sigmas_near_filtered = new double[length_of_after_filtered_spectrum];
                                        for (int j1 = 1; j1 <= length_of_after_filtered_spectrum; j1++)
                                        {
                                            int begin_j = beginning_of_signal_for_final_filter + (j1 - 1) * period;
                                            int end_j = begin_j + period - 1;
                                            if (end_j > ending_of_signal_for_final_filter)
                                            {
                                                end_j = ending_of_signal_for_final_filter;
                                            }
                                            double near_sred = 0;
                                            for (int k = begin_j; k <= end_j; k++)
                                            {
                                                near_sred += after_diff_filter_signal[k];
                                            }
                                            double near_new_sred = near_sred / (end_j - begin_j + 1);
                                            near_sred = 0;
                                            for (int k = begin_j; k <= end_j; k++)
                                            {
                                                near_sred += Math.Pow(after_diff_filter_signal[k] - near_new_sred, 2);
                                            }
                                            sigma = Math.Sqrt(near_sred / (end_j - begin_j + 1));
                                            sigmas_near_filtered[j1 - 1] = sigma;
                                        }
                                        Array.Sort(sigmas_near_filtered);//в таком порядке будем находить медианное
                                        double near_mediane_sigmas = 0;
                                        Math.DivRem(sigmas_near_filtered.Length, 2, out int near_remainder);
                                        if (near_remainder != 0)
                                        {
                                            near_mediane_sigmas = sigmas_near_filtered[sigmas_near_filtered.Length / 2];
                                        }
                                        else
                                        {
                                            near_mediane_sigmas = (sigmas_near_filtered[sigmas_near_filtered.Length / 2 - 1] + sigmas_near_filtered[sigmas_near_filtered.Length / 2]) / 2;
                                        }
                                        // Written back so that the cut level, the height ratio of
                                        // each source and the R picture scale all use the sigma
                                        // measured on the filtered signal.
                                        sigma_mediane_vs_SA_by_zones[i - 1] = near_mediane_sigmas;
                                        sigma = near_mediane_sigmas;
                                    }
    
                                    double[] for_final_filter = new double[ending_of_signal_for_final_filter - beginning_of_signal_for_final_filter + 1];
                                    double scale_coefficient = 1;
                                    if (mode_of_sigma_count == Mode_of_sigma_count.before_filtration)
                                    {
                                        scale_coefficient = coefficient_near_filtered_sigma_noise_in_case_sigma_count_before_filtration;
                                    }
                                    // For zero-mean Gaussian noise with standard deviation σ, the
                                    // mean of |x| is σ·√(2/π), so the subtraction removes the
                                    // average rectified noise level. In raw-signal mode the factor
                                    // coefficient_near_filtered_sigma_noise_in_case_sigma_count_before_filtration
                                    // also multiplies it, because σ was measured before filtering.
                                    double input_sigma = sigma * Math.Sqrt(2 * scale_coefficient / Math.PI);//перемножаем на константы отфильтрованного шума
                                    int counter = 0;
                                    for (int j = beginning_of_signal_for_final_filter; j <= ending_of_signal_for_final_filter; j++)
                                    {
                                        // Rectified signal minus the noise level. Points below the
                                        // noise become negative instead of being clipped to zero.
                                        for_final_filter[counter] = Math.Abs(after_diff_filter_signal[j]) - input_sigma;//обрежем стандартным цилиндром
                                        counter++;
                                    }
    
                                    // Averaging factor grows as the cosine of the declination
                                    // shrinks. With a coefficient of 10 and b0 = 60° (cos 0.5), it
                                    // is round(10 / 0.25) = 40 points.
                                    int averaging_by_VS_SA = (int)Math.Round(coefficient_of_final_averaging_by_VS_SA_sec / (0.5 * Math.Cos(b0)));
                                    double[] after_final = Data_processing.Averaging(for_final_filter, averaging_by_VS_SA, out OK_of_operation, out description_of_problem);
    
                                    if (!OK_of_operation)
                                    {
                                        log.Add("При попытке получить окончательно обработанный сигнал произошла ошибка:");
                                        log.Add(description_of_problem);
                                        continue;
                                    }
                                    StreamWriter sw;
                                    // File name pattern is beam_XX_zone_YY.txt, with zone numbers
                                    // that follow the raw zone index i.
                                    sw = new StreamWriter(directory_for_processed_signal + "beam_" + number_of_beam.ToString("d2") + "_zone_" + i.ToString("d2") + ".txt");
                                    foreach (double x in after_final)
                                    {
                                        sw.WriteLine(x);
                                    }
                                    sw.Close();
                                    for_final_filter = null;
                                    // A zone shorter than twice the template cannot be processed.
                                    // It is logged and skipped, and it adds no R array.
                                    if (after_final.Length < standart_f.Length * 2)
                                    {
                                        log.Add("Зона номер " + i + " не может быть обработана, так как ее длина составляет "
                                            + after_final.Length * coefficient_of_final_averaging_by_VS_SA_sec / Math.Cos(b0) + " секунд");
                                        log.Add("Минимальная пригодная для обработки длина составляет "
                                            + standart_f.Length * coefficient_of_final_averaging_by_VS_SA_sec / Math.Cos(b0) + " секунд");
                                        length_of_moving_averaging_spectrum--;
                                        continue;
                                    }
                                    // cathy is the correlation of after_final with the template.
                                    // Points within half a template length of either end stay 0.
                                    double[] cathy = new double[after_final.Length];
                                    // With template length L = 10, j runs from 5 to Length-6, and
                                    // k runs from -5 to 4, reading template elements 0..9. For odd
                                    // L the last template element is not read.
                                    for (int j = standart_f.Length / 2; j < cathy.Length - standart_f.Length / 2; j++)
                                    {
                                        double sum = 0;
                                        for (int k = -standart_f.Length / 2; k < standart_f.Length / 2; k++)
                                        {
                                            sum += standart_f[standart_f.Length / 2 + k] * after_final[j + k];
                                        }
                                        cathy[j] = sum / global_standart_f_dispersia;
                                    }
                                    // The R array is stored before peak picking, so it is saved
                                    // and drawn whether or not sources are found in it.
                                    R_by_beams_and_zones[number_of_beam - first_beam_number].Add(cathy);
                                    // Cut level is half the zone's median sigma. The R pictures
                                    // draw their cut-level line at the same 0.5.
                                    double zero_level = 0.5 * sigma_mediane_vs_SA_by_zones[i - 1];
                                    int intercept_size_in_counter = 0;
                                    // Scans for runs of consecutive points at or above the cut
                                    // level. intercept_size_in_counter holds the length of the
                                    // current run.
                                    for (int j = 0; j < cathy.Length; j++)
                                    {
                                        List<double> current_interval = new List<double>();
                                        if (cathy[j] >= zero_level)
                                        {
                                            intercept_size_in_counter++;
                                            // A run ends at the last point or when the next point
                                            // falls below the cut level, and only then is its peak
                                            // searched.
                                            if (j == cathy.Length - 1 || cathy[j + 1] < zero_level)
                                            {
                                                int max_height_number = 0;
                                                double max_height = 0;
                                                // Finds the highest point of the run. The strict >
                                                // keeps the first of equal maxima, and a run whose
                                                // values never exceed 0 reports index 0.
                                                for (int i1 = j - intercept_size_in_counter + 1; i1 <= j; i1++)
                                                {
                                                    if (cathy[i1] > max_height)
                                                    {
                                                        max_height = cathy[i1];
                                                        max_height_number = i1;
                                                    }
                                                }
                                                double x = (double)max_height_number;
                                                // A peak on the first or last index of cathy
                                                // produces no source, because the parabola needs a
                                                // neighbour on each side.
                                                if (max_height_number != 0 && max_height_number != cathy.Length - 1)
                                                {
                                                    int x1 = max_height_number - 1;
                                                    int x2 = max_height_number + 1;
                                                    double y1 = cathy[x1];
                                                    double y2 = cathy[x2];
                                                    // Fits a parabola through the peak and its two
                                                    // neighbours. The vertex abscissa x is a fractional
                                                    // index into cathy and becomes the source position.
                                                    x = Data_processing.Parabola(x1, max_height_number, x2, y1, max_height, y2);
                                                    bool there_are_some_problems_against_fall_out_of_border = false;
                                                    List<string> list_of_problems_against_fall_out_of_border = new List<string>();
                                                    // If the vertex falls outside the open interval (x1,
                                                    // x2), warnings are added to the source's own
                                                    // problem list.
                                                    if (x <= x1 || x >= x2)
                                                    {
                                                        there_are_some_problems_against_fall_out_of_border = true;
                                                        list_of_problems_against_fall_out_of_border.Add("Внимание! При вырезании источника с найденным номером кульминации (в массиве R) "
                                                            + x + "в " + i + " зоне  из " + number_of_beam + " возникли проблемы:");
                                                        list_of_problems_against_fall_out_of_border.Add("Парабола, вписанная в три соседние точки, имеет вершину с абсциссой " + x.ToString("f2") + ",");
                                                        list_of_problems_against_fall_out_of_border.Add("то есть вершина параболы выходит за пределы левой и правой точек.");
                                                        list_of_problems_against_fall_out_of_border.Add("При вырезании источника за точку кульминациии принята не вершина параболы, а число " + max_height_number);
                                                    }
                                                    // Compares the run duration with a nominal width of
                                                    // 425/cos(b0) seconds. For example, at b0 = 0 with a
                                                    // coefficient of 10, a 50-point run lasts 500 s,
                                                    // which is 75 s over the nominal width. That excess
                                                    // is then compared with
                                                    // max_acceptable_source_lenght_exceeding_sec.
                                                    double length_of_normal_source_by_declination = 425 / Math.Cos(b0);
                                                    double length_of_current_source = intercept_size_in_counter * coefficient_of_final_averaging_by_VS_SA_sec / Math.Cos(b0);
                                                    if (length_of_current_source - length_of_normal_source_by_declination
                                                        > max_acceptable_source_lenght_exceeding_sec)
                                                    {
                                                        there_are_some_problems_against_fall_out_of_border = true;
                                                        list_of_problems_against_fall_out_of_border.Add("Внимание! Источник лежит над уровнем отсечения в массиве R на протяжении " + length_of_current_source.ToString("f0") + " секунд,");
                                                        list_of_problems_against_fall_out_of_border.Add("В то время как длина нормального источника даже от нуля до нуля на данном склонении составляет " + length_of_normal_source_by_declination.ToString("f0") + " секунд");
                                                        list_of_problems_against_fall_out_of_border.Add("Либо имеет место дополнительные шумы (например, эффект насыщения),");
                                                        list_of_problems_against_fall_out_of_border.Add("либо выбранный Вами уровень отсечения R0 в " + 0.5 + " сигма шумов лежит ниже уровня конфьюжена.");
                                                    }
                                                    // The height passed is the peak value divided by the
                                                    // zone's median sigma, that is, the peak expressed
                                                    // in sigma units.
                                                    Scintillating_source_for_catalogue new_source = new Scintillating_source_for_catalogue(current_day, number_of_beam, x, i, max_height / sigma_mediane_vs_SA_by_zones[i - 1],
                                                        there_are_some_problems_against_fall_out_of_border, list_of_problems_against_fall_out_of_border);
                                                    finded_sources_list.Add(new_source);
                                                    intercept_size_in_counter = 0;
                                                }
                                                else
                                                {
                                                    // Runs with an edge peak are dropped, and the
                                                    // counter is reset as well.
                                                    intercept_size_in_counter = 0;
                                                }
                                            }
                                        }
                                    }
                                }
                                // In filtered mode the recomputed per-zone sigmas are stored only
                                // now, after the zone loop has overwritten them.
                                if (mode_of_sigma_count == Mode_of_sigma_count.after_filtration)
                                {
                                    sigma_mediane_vs_SA_by_beams_NEW[number_of_beam - first_beam_number] = (sigma_mediane_vs_SA_by_zones.Clone() as double[]);
                                }
                            }
                        }
    
                        finded_sources_mass = finded_sources_list.ToArray();
                        
                        //запишем каталог
                        double[] a_obs = new double[finded_sources_mass.Length];
                        for (int i = 0; i < finded_sources_mass.Length; i++)
                        {
                            a_obs[i] = finded_sources_mass[i].a_from_observation_sec;
                        }
                        // Sorts the sources by their a_from_observation_sec values, which act as
                        // keys, so the catalogue is in ascending order of that value.
                        Array.Sort(a_obs, finded_sources_mass);
                        // Width of the catalogue number is ceil(log10(count)): 250 sources give
                        // width 3 ("001"), and 1 source gives width 0 ("1"). With no sources the
                        // loop body never runs, so the width is never used.
                        int max_length_quantity = (int)Math.Ceiling(Math.Log10(finded_sources_mass.Length));
                        catalogue = new string[finded_sources_mass.Length];
                        for (int i = 0; i < finded_sources_mass.Length; i++)
                        {
                            catalogue[i] = (i + 1).ToString("d" + max_length_quantity) + "   " + finded_sources_mass[i].catalogue_string;
                        }
    
                        //запишем R из найденных источников
                        string directory = Directory.GetCurrentDirectory();
                        string folder_for_source_R = directory + "\\R_files";
                        // Directory.CreateDirectory does nothing if the folder already exists.
                        Directory.CreateDirectory(folder_for_source_R);
                    for (int i = first_beam_number; i <= last_beam_number; i++)
                    {
                        for (int j = 1; j <= R_by_beams_and_zones[i - first_beam_number].Count; j++)
                        {
                            // Zone numbers in R file names are zero-padded to ceil(log10(count)).
                            // 12 arrays give "01".."12", while 10 arrays give "1".."10".
                            max_length_quantity = (int)Math.Ceiling(Math.Log10(R_by_beams_and_zones[i - first_beam_number].Count));
                            StreamWriter sw = new StreamWriter(folder_for_source_R + "\\beam_" + i.ToString("d2") + "_zone_" + j.ToString("d" + max_length_quantity) + ".txt");
                            foreach (double x in R_by_beams_and_zones[i - first_beam_number][j - 1])
                            {
                                sw.WriteLine(x);
                            }
                            sw.Close();
                        }
                    }
                    //Нарисуем R из каждой зоны лучей
                    string folder_of_R_pictures = directory + "\\Zone_R_pictures";
                    Directory.CreateDirectory(folder_of_R_pictures);
                    // Picture layout: 3 pixels per R point horizontally, 8 sigma divisions
                    // vertically, with the zero line placed 2 divisions above the bottom.
                    int scale_by_x = 3;
                    int scale_by_y_quantity = 8;
                    int right_zero_dn_for_R_pictures = -2;//номер дисперсии, откуда начинать вывод рисунка на экран
                    // Pixels per sigma: Math.Round(62.5) rounds to the even neighbour, giving 62.
                    int m_by_y = (int)Math.Round((double)500 / scale_by_y_quantity);
                    for (int i = first_beam_number; i <= last_beam_number; i++)
                    {
                        // Beams with no R arrays are skipped. This also keeps the loop from
                        // reading their possibly null sigma entries.
                        if (R_by_beams_and_zones[i - first_beam_number].Count == 0)
                        {
                            continue;
                        }
                        // Layout uses the length of the first R array for every zone of the beam.
                        int zone_length = R_by_beams_and_zones[i - first_beam_number][0].Length;
                        int zone_quantity = R_by_beams_and_zones[i - first_beam_number].Count;
                        //здесь определяем, сколько зон может разместиться на одном экране
                        int zone_quantity_onscreen = x_screen / (scale_by_x * zone_length);
                        // Number of pages needed. For example, 7 zones with 3 per page give 3
                        // pages: zones 0–2, 3–5 and 6.
                        int total_screen_quantity = (int)Math.Ceiling((double)zone_quantity / zone_quantity_onscreen);
                        for (int p = 1; p <= total_screen_quantity; p++)
                        {
                            // Bitmap is 50 pixels larger than the screen in both directions,
                            // leaving a margin.
                            Bitmap new_bitmap = new Bitmap(x_screen + 50, y_screen + 50);
                            Graphics gr = Graphics.FromImage(new_bitmap);
                            //рисуем линию невыбранной половины
                            int Ro_in_range_0_to_y_screen = Math.Abs(right_zero_dn_for_R_pictures) * m_by_y;
                            gr.DrawLine(black_pen, 0, Y_for_imaging(Ro_in_range_0_to_y_screen), x_screen, Y_for_imaging(Ro_in_range_0_to_y_screen));
                            gr.DrawLine(black_pen, 0, 0, 0, y_screen);
                            // Cut-level line at 124 + 31 = 155 pixels, that is, half a sigma above
                            // zero, with its label.
                            gr.DrawLine(black_pen, 0, Y_for_imaging(Ro_in_range_0_to_y_screen + (int)(0.5 * m_by_y)), x_screen, Y_for_imaging(Ro_in_range_0_to_y_screen + (int)(0.5 * m_by_y)));
                            gr.DrawString("уровень отсечения", Times_new_roman_12, Brushes.Red, 100, Y_for_imaging(Ro_in_range_0_to_y_screen + (int)(0.5 * m_by_y)));
                            //рисуем каркас
                                for (int y = right_zero_dn_for_R_pictures; y < right_zero_dn_for_R_pictures + scale_by_y_quantity; y++)
                                {
                                    // Tick marks and labels for −2 to 5 sigma, at y·62 + 124
                                    // pixels: 0 for −2 and 434 for 5.
                                    gr.DrawLine(black_pen, 0, Y_for_imaging(y * m_by_y + Ro_in_range_0_to_y_screen), 5, Y_for_imaging(y * m_by_y + Ro_in_range_0_to_y_screen));
                                    gr.DrawString(y.ToString() + " local_dispersia", Times_new_roman_12, Brushes.Red, 7, Y_for_imaging(y * m_by_y + Ro_in_range_0_to_y_screen));
                                }
                                //рисуем R
                                int zone_beginning = (p - 1) * zone_quantity_onscreen;
                                // The last page is cut at the final zone.
                                int zone_ending = zone_beginning + zone_quantity_onscreen - 1;
                                if (zone_ending >= zone_quantity)
                                {
                                    zone_ending = zone_quantity - 1;
                                }
                                for (int z = zone_beginning; z <= zone_ending; z++)
                                {
                                    // z indexes both the beam's R list and its per-zone sigma
                                    // array.
                                    double sigma = sigma_mediane_vs_SA_by_beams_NEW[i - first_beam_number][z];
                                    // Left edge of zone z on this page: its slot times the zone
                                    // length, plus one point, times 3 pixels.
                                    int x1 = ((int)(z - zone_beginning) * zone_length + 1) * scale_by_x;
                                    for (int j = 0; j < R_by_beams_and_zones[i - first_beam_number][z].Length; j++)
                                    {
                                        // Each R value is divided by the zone sigma, so points are
                                        // plotted in sigma units above the zero line.
                                        int y1 = (int)Math.Round(R_by_beams_and_zones[i - first_beam_number][z][j] / sigma_mediane_vs_SA_by_beams_NEW[i - first_beam_number][z] * m_by_y) + Ro_in_range_0_to_y_screen;
                                        int x2 = x1 + j * scale_by_x;
                                        gr.FillEllipse(Brushes.Black, x2, Y_for_imaging(y1), scale_by_x, scale_by_x);
                                    }
                                    gr.DrawString("Зона " + (z + 1), Times_new_roman_15, Brushes.Red, x1 + 20, 50);
                                    gr.DrawString("local_dispersia" + " = " + sigma.ToString("f2"), Times_new_roman_15, Brushes.Red, x1 + 20, 100);
                                    // Vertical line at the right end of the zone separates it from
                                    // the next one.
                                    int end_of_zone = zone_length * scale_by_x;
                                    gr.DrawLine(black_pen, x1 + end_of_zone, 0, x1 + end_of_zone, y_screen);
                                }
                            // Beam number is not zero-padded in this file name, unlike the other
                            // outputs. Zone numbers are 1-based.
                            string name_of_picture_of_beam_and_zone = folder_of_R_pictures + "\\beam_" + i + "_zone_from_" + (zone_beginning + 1) + "_to_" + (zone_ending + 1) + ".bmp_today";
                            new_bitmap.Save(name_of_picture_of_beam_and_zone);
                        }
                    }
                }
            }
        }
    }
}
