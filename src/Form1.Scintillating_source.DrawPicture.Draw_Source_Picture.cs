/*
 * Renders one scintillating radio source into a single bitmap: the time record, with optional
 * averaging and zero and culmination marks, and optionally its power spectrum with fitted plateau
 * and slope lines, a break-frequency marker and a scaled theoretical spectrum. Draw_Source_Picture
 * reads flags and fitted coefficients from the passed Scintillating_source for either the general
 * or the additional band set. When a scintillation index, power spectrum or flux result has not
 * been computed yet, it asks the source to compute it. Each failing step adds text to the returned
 * log and switches that part of the drawing off rather than aborting. Drawing is delegated to
 * AxisSource, Draw_Sourse, AxisSpectr and DrawSpectrs, which share the X_Screen and Y_Screen sizes
 * and the pixel mappings used here.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1 : Form
    {
        public partial class Scintillating_source : Source
        {
            internal partial class DrawPicture
            {
                /// <summary>
                /// Returns the finished bitmap even when parts could not be drawn;
                /// there_are_problems and log report what was skipped and why. The only early exit
                /// is a source whose Source_is_cutted_from_general_band_set is false, which yields
                /// the bitmap without anything drawn on it. Nullable arguments switch features off
                /// when null: averaging_interval_sec disables averaging, and a null
                /// multiplier_for_theoretical_spectrum makes the method fit one itself.
                /// </summary>
                internal Bitmap Draw_Source_Picture(Picture_height_regime picture_height_regime, General_or_add_band_set general_or_add_beam, string source_name, bool zero_and_center_marking, bool real_spectr_curving, bool break_frequency_marking, bool spectr_fragment_marking, string way_to_theoretical_spectr_file, double? multiplier_for_theoretical_spectrum, DateTime observation_date, Scintillating_source current_source, double? averaging_interval_sec, Scint_index_in_picture scint_index_in_picture, out bool there_are_problems, out List<string> log)
                {
                    // The bitmap is 100 pixels wider and 50 pixels taller than X_Screen by
                    // Y_Screen, leaving margins for the 25 and 75 pixel offsets and the labels
                    // used by the coordinate formulas below.
                    Bitmap pictureBox1Image = new Bitmap(X_Screen + 100, Y_Screen + 50, PixelFormat.Format24bppRgb);
                    bool completed;
                    string message = "";

                    there_are_problems = false;
                    log = new List<string>();

                    // A source that has not been cut from the general band set has no signal or
                    // fitted values to read, so nothing further is attempted.
                    if (!current_source.Source_is_cutted_from_general_band_set)
                    {
                        there_are_problems = true;
                        log.Add("методу передан несформированный источник");
                        return pictureBox1Image;
                    }
                    // An empty or null name falls back to the source's B1950 name, so the caption
                    // normally starts with a name.
                    if ((source_name == null) || (source_name == "")) source_name = current_source.Name_B1950;

                    Graphics g = Graphics.FromImage(pictureBox1Image);
                    g.Clear(Color.White);
                    Pen RedPen = new Pen(Color.Black);
                    RedPen.Width = 1;

                    string caption = "";
                    if (source_name != "" && source_name != null) caption = source_name + " ";
                    // A default DateTime has year 1, so that value stands for "no observation
                    // date" and is left out of the caption.
                    if (observation_date.Year != 1) caption += Servis.Date_for_print(observation_date);
                    if (averaging_interval_sec != null) caption += " averaging " + averaging_interval_sec + " s";
                    if (caption != "") g.DrawString(caption, boldTimesFont15, Brushes.Black, 150, 3);

                    double[] signal = null;
                    double k_plato = 0;
                    double b_plato = 0;
                    double k_slope = 0;
                    double b_slope = 0;
                    double e_of_break_frequency = 0;
                    int last_point_of_signal_in_power_spectra = 0;
                    // Nullable flags have three states: null means the value was never computed,
                    // true means it succeeded and false means an earlier attempt failed.
                    bool? power_spectrum_is_counted;
                    bool? there_is_scint_index = null;
                    // Word inserted into the log text naming which band set was used; it becomes
                    // the additional-set word in the else branch below.
                    string general_or_add_str = " основном ";

                    // Each branch picks the signal copy, the spectrum flag and the flag of the
                    // requested scintillation index for one band set; with
                    // Scint_index_in_picture.none, there_is_scint_index stays null.
                    if (general_or_add_beam == General_or_add_band_set.general_band_set)
                    {
                        signal = current_source.Initial_signal_in_general_band_set_clone;
                        power_spectrum_is_counted = current_source.power_spectrum_in_general_band_set_is_sucessfully_counted;
                        if (scint_index_in_picture == Scint_index_in_picture.classic)
                            there_is_scint_index = current_source.classic_scint_index_in_general_band_set_is_sucessfully_counted;
                        else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
                            there_is_scint_index = current_source.partial_scint_index_in_general_band_set_is_sucessfully_counted;
                        else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
                            there_is_scint_index = current_source.scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted;                 
                    }
                    else
                    {
                        signal = current_source.Initial_signal_in_add_band_set_clone();
                        power_spectrum_is_counted = current_source.power_spectrum_in_add_band_set_is_sucessfully_counted;
                        general_or_add_str = " дополнительном ";
                        if (scint_index_in_picture == Scint_index_in_picture.classic)
                            there_is_scint_index = current_source.classic_scint_index_in_add_band_set_is_sucessfully_counted;
                        else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
                            there_is_scint_index = current_source.partial_scint_index_in_add_band_set_is_sucessfully_counted;
                        else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
                            there_is_scint_index = current_source.scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted;        
                    }
                    // A false flag means the index was already attempted and failed, so the
                    // source's own log is copied and the index is dropped instead of being
                    // retried.
                    if (scint_index_in_picture != Scint_index_in_picture.none && (there_is_scint_index != null && (bool)there_is_scint_index != true))
                    {
                        log.Add("При попытке вычислить индекс мерцаний произошла ошибка:");
                        string[] current_log = current_source.Log_clone;
                        foreach (string mes in current_log) log.Add(mes);
                        log.Add("Индекс мерцаний не будет выведен на рисунок");
                        log.Add("");
                        scint_index_in_picture = Scint_index_in_picture.none;
                    }

                    // Only an index that was never attempted (flag null) is computed here; a true
                    // flag means the stored value is read later without recomputing.
                    if (scint_index_in_picture != Scint_index_in_picture.none)
                    {
                        if (there_is_scint_index == null)
                        {
                            if (scint_index_in_picture == Scint_index_in_picture.classic)
                            {
                                // On failure the index is turned off so the value lookup further
                                // down does not read an index that was never computed.
                                current_source.Count_classic_scint_index(general_or_add_beam, out completed, out log);
                                if (!completed)
                                {
                                    log.Add("Поэтому классический индекс мерцаний не будет выведен на рисунок");
                                    log.Add("");
                                    scint_index_in_picture = Scint_index_in_picture.none;
                                }
                            }
                            else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
                            {
                                current_source.Count_scint_index_from_partial_fragment(general_or_add_beam, out completed, out log);
                                if (!completed)
                                {
                                    log.Add("Поэтому индекс мерцаний по фрагментам не будет выведен на рисунок");
                                    log.Add("");
                                    scint_index_in_picture = Scint_index_in_picture.none;
                                }
                            }
                            else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
                            {
                                current_source.Count_scint_index_from_spectrum(general_or_add_beam, out completed, out log);
                                if (!completed)
                                {
                                    log.Add("Поэтому индекс мерцаний по фрагментам не будет выведен на рисунок");
                                    log.Add("");
                                    scint_index_in_picture = Scint_index_in_picture.none;
                                }
                            }
                        }
                    }
                    // The spectrum is reused when its flag is set; otherwise PowerSpectrum is run
                    // now. A stored false flag leaves message4 empty, so the source's log is
                    // copied instead.
                    if (real_spectr_curving)
                    {
                        string message4 = "";
                        if (power_spectrum_is_counted != null) completed = (bool)power_spectrum_is_counted;
                        else current_source.PowerSpectrum(general_or_add_beam, out completed, out message4);

                        if (!completed)
                        {
                            there_are_problems = true;
                            log.Add("При попытке вычислить спектр мощности источника в" + general_or_add_str + "луче возникли проблемы:");
                            if (message4 != "") log.Add(message4);
                            else
                            {
                                string[] log4 = current_source.Log_clone;
                                foreach (string mes4 in log4) log.Add(mes4);
                            }
                            log.Add("Спектр мощности не будет выведен на рисунок");
                            log.Add("");
                            // Turning real_spectr_curving off here also skips the whole spectrum
                            // block after the signal is drawn.
                            real_spectr_curving = false;
                        }
                        else
                        {
                            // Plateau line (k_plato, b_plato), slope line (k_slope, b_slope),
                            // break frequency and last signal point are copied only when the
                            // spectrum is available; otherwise they stay zero and are not used.
                            if (general_or_add_beam == General_or_add_band_set.general_band_set)
                            {
                                last_point_of_signal_in_power_spectra = current_source.last_point_of_signal_in_power_spectra_in_general_band_set;
                                k_plato = current_source.k_plato_general_band_set;
                                b_plato = current_source.b_plato_general_band_set;
                                k_slope = current_source.k_slope_general_band_set;
                                b_slope = current_source.b_slope_general_band_set;
                                e_of_break_frequency = current_source.break_frequency_general_band_set;
                            }
                            else
                            {
                                last_point_of_signal_in_power_spectra = current_source.Last_point_of_signal_in_power_spectra_in_add_band_set;
                                k_plato = current_source.k_plato_add_band_set;
                                b_plato = current_source.b_plato_add_band_set;
                                k_slope = current_source.k_slope_add_band_set;
                                b_slope = current_source.b_slope_add_band_set;
                                e_of_break_frequency = current_source.break_frequency_add_band_set;
                            }
                        }
                    }

                    // The axes are drawn from the unaveraged signal and its time step, so the time
                    // scale does not depend on the averaging chosen below.
                    AxisSource(pictureBox1Image, g, RedPen, boldTimesFont10, X_Screen, Y_Screen, signal, current_source.sec_in_one_point);

                    double[] signal_for_draw = null;
                    // The averaging interval is checked in this order: not longer than the record,
                    // positive, not shorter than one sample. Each rejection keeps the raw signal
                    // and logs why.
                    if (averaging_interval_sec != null)
                    {
                        // Record length in seconds is samples times seconds per sample, for
                        // example 6000 samples at 0.1 s give 600 s.
                        double cutted_signal_length_in_sec = signal.Length * current_source.sec_in_one_point;
                        if (averaging_interval_sec > cutted_signal_length_in_sec)
                        {
                            there_are_problems = true;
                            log.Add("Сигнал длиной " + cutted_signal_length_in_sec + " с. не может быть усреднен по " + averaging_interval_sec + " c. Интервал усреднения должен быть меньше длины сигнала. На рисунок выведен неусредненный сигнал");
                            log.Add("");
                        }
                        else
                        {
                            if (averaging_interval_sec <= 0)
                            {
                                there_are_problems = true;
                                log.Add("Сигнал не может быть усреднен по " + averaging_interval_sec + " c. Интервал усреднения должен быть положительным. На рисунок выведен неусредненный сигнал");
                            }
                            else
                            {
                                if (averaging_interval_sec < current_source.sec_in_one_point)
                                {
                                    there_are_problems = true;
                                    log.Add("Сигнал, записанный с временным разрешением " + current_source.sec_in_one_point + " с в точке, не может быть усреднен по " + averaging_interval_sec + " c. Интервал усреднения должен быть больше временного разрешения. На рисунок выведен неусредненный сигнал");
                                    log.Add("");
                                }
                                else
                                {
                                    // The interval is converted to a whole number of samples by
                                    // truncation, for example 1.05 s at 0.1 s per sample gives 10
                                    // samples.
                                    int number_of_points_for_averaging = (int)(averaging_interval_sec / current_source.sec_in_one_point);
                                    signal_for_draw = Data_processing.Averaging(signal, number_of_points_for_averaging, out completed, out message);

                                    if (!completed)
                                    {
                                        there_are_problems = true;
                                        log.Add("При попытке усреднить сигнал перед выводом на экран возникла проблема:");
                                        log.Add(message);
                                    }
                                }
                            }
                        }
                    }
                    // Any rejected or failed averaging leaves signal_for_draw null, so the raw
                    // signal is drawn.
                    if (signal_for_draw == null) signal_for_draw = signal;

                    // LINQ Max and Min need a non-empty array; these extremes fix the vertical
                    // range of the signal plot.
                    double max_signal = signal_for_draw.Max();
                    double min_signal = signal_for_draw.Min();

                    double top_for_draw = max_signal;

                    bool flux_and_sigma_are_sucessfully_counted = true;
                    List<string> log2;
                    // Flux and zero level are computed when either the zero/centre marks or
                    // source-based height scaling need them; the non-short-circuit | evaluates
                    // both conditions.
                    if (zero_and_center_marking | picture_height_regime == Picture_height_regime.from_source)
                    {
                        // On failure both dependent features are turned off: the height falls back
                        // to signal scaling and the marks are not drawn, so flux_ADC is not needed
                        // later.
                        current_source.Count_flux_ADC_and_sigma(general_or_add_beam, out flux_and_sigma_are_sucessfully_counted, out log2);
                        if (!flux_and_sigma_are_sucessfully_counted)
                        {
                            there_are_problems = true;
                            log.Add("Высоту источника не удалось определить по следующей причине:");
                            log.AddRange(log2);
                            if (picture_height_regime == Picture_height_regime.from_source)
                            {
                                log.Add("Картинка будет нормирована не на высоту, а на максимальное значение сигнала");
                                picture_height_regime = Picture_height_regime.from_signal;
                            }
                            if (zero_and_center_marking)
                            {
                                log.Add("Нулевой уровень и высота источника на рисунке показаны не будут");
                                zero_and_center_marking = false;
                            }
                            log.Add("");
                        }
                    }

                    // Values for the general band set are taken first and replaced when the
                    // additional band set was requested.
                    double? flux_ADC = current_source.Flux_ADC_in_general_band_set, zero_level = current_source.Zero_level_value_in_source_max_ADC_in_general_band_set;
                    if (general_or_add_beam == General_or_add_band_set.add_band_set)
                    {
                        flux_ADC = current_source.Flux_ADC_in_add_band_set;
                        zero_level = current_source.Zero_level_value_in_source_max_ADC_in_add_band_set;
                    }
                    // The top of the plot is chosen so that the source peak (flux plus zero level)
                    // fills source_part_in_total_picture_height of the plot height above
                    // min_signal. For example, with min 100, peak 400 and fraction 0.5, top = (400
                    // - 0.5*100) / 0.5 = 700, and (400 - 100) / (700 - 100) = 0.5.
                    if (picture_height_regime == Picture_height_regime.from_source)
                    {
                        double consturaction_top_from_source = (double)(flux_ADC + zero_level);
                        top_for_draw = (consturaction_top_from_source + (source_part_in_total_picture_height - 1) * min_signal) / source_part_in_total_picture_height;
                        // With a positive fraction, top can reach min_signal or go below it only
                        // when the peak is not above the signal minimum; scaling by it would
                        // divide by zero or invert the plot, so the signal maximum is used
                        // instead.
                        if (top_for_draw <= min_signal)
                        {
                            there_are_problems = true;
                            log.Add("Согласно расчетам, источник в точке кульминации возвышается над нулевым уровнем на " + ((double)flux_ADC).ToString("f1") + " ед. АЦП");
                            log.Add("В сумме с нулевым уровнем это составляет " + ((double)(flux_ADC + zero_level)).ToString("f1") + "  ед. АЦП,");
                            log.Add("что меньше минимального значения переданного для рисования сигнала на " + ((double)(flux_ADC + zero_level) - min_signal).ToString("f1") + "  ед. АЦП,");
                            log.Add("Построить картинку так, чтобы источник занимал " + source_part_in_total_picture_height.ToString("f2") + " ее высоты, не представляется ни возможным, ни осмысленным");
                            log.Add("Картинка будет нормирована не на высоту, а на максимальное значение сигнала");
                            log.Add("");
                            top_for_draw = max_signal;
                        }
                    }
                    // Despite its name, this string holds the scintillation index text shown on
                    // the signal plot; it stays empty when no index is drawn.
                    string cpectr_power_density_str = "";
                    if (scint_index_in_picture != Scint_index_in_picture.none)
                    {
                        // Index values are read here only when the earlier flag checks and
                        // computations kept scint_index_in_picture on.
                        if (general_or_add_beam == General_or_add_band_set.general_band_set)
                        {
                            if (scint_index_in_picture == Scint_index_in_picture.classic)
                                cpectr_power_density_str = "m_classic = " + current_source.Classic_scint_index_in_general_band_set.ToString("f3");
                            else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
                                cpectr_power_density_str = "m_from_fragments = " + current_source.Scint_index_from_partial_fragment_in_general_band_set.ToString("f3");
                            else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
                                cpectr_power_density_str = "m_from_power_spectrum = " + current_source.Scint_index_from_power_spectrum_in_general_band_set.ToString("f3");
                        }
                        else
                        {
                            if (scint_index_in_picture == Scint_index_in_picture.classic)
                                cpectr_power_density_str = "m_classic = " + current_source.Classic_scint_index_in_add_band_set.ToString("f3");
                            else if (scint_index_in_picture == Scint_index_in_picture.from_partial_fragment)
                                cpectr_power_density_str = "m_from_fragments = " + current_source.Scint_index_from_partial_fragment_in_add_band_set.ToString("f3");
                            else if (scint_index_in_picture == Scint_index_in_picture.from_power_spectrum)
                                cpectr_power_density_str = "m_from_power_spectrum = " + current_source.Scint_index_from_power_spectrum_in_add_band_set.ToString("f3");
                        }
                    }
                    
                    // Draw_Sourse maps signal_for_draw between min_signal and top_for_draw; the
                    // marking code below uses the same vertical mapping, so these two values must
                    // not change in between.
                    Draw_Sourse(pictureBox1Image, g, RedPen, boldTimesFont15, X_Screen, Y_Screen, top_for_draw, min_signal, signal_for_draw, cpectr_power_density_str, "");

                    // Every mark below uses the signal mapping x = index * (X_Screen/2) / length +
                    // 25 and y = Y_Screen + 25 - (value - min) * Y_Screen / (top - min). With
                    // X_Screen 1000 and 2000 points, index 500 lands at x = 150.
                    if (zero_and_center_marking)
                    {
                        // Any exception in the marking, such as a marker index falling outside
                        // signal_for_draw near the ends of the record, is caught and logged, and
                        // the rest of the picture is still drawn.
                        try
                        {
                            // Indices stored by the source refer to the unaveraged record;
                            // multiplying by seconds per sample over the averaging interval moves
                            // them into the averaged signal, for example 0.1 s / 1 s turns index
                            // 500 into 50.
                            double koef_for_moved_source = 1;
                            if (averaging_interval_sec != null)
                                koef_for_moved_source = current_source.sec_in_one_point / (double)averaging_interval_sec;

                            int half_height = 30;
                            int culmination_number_in_signal = (int)Math.Round(current_source.Culmination_number_in_cutting_record * koef_for_moved_source);
                            int culmination_in_picture_x_coord = culmination_number_in_signal * (X_Screen / 2) / signal_for_draw.Length + 25;
                            Pen MarkingPen = new Pen(Brushes.Blue, 2);
                            // The culmination dot is placed at the height of flux plus zero level,
                            // not at the signal value at that index, so it shows the fitted source
                            // peak.
                            int culmination_in_picture_y_coord = Y_Screen + 25 - (int)Math.Round(((double)(flux_ADC + zero_level) - min_signal) * Y_Screen / (top_for_draw - min_signal));

                            g.FillEllipse(Brushes.Blue, culmination_in_picture_x_coord - 5, culmination_in_picture_y_coord - 5, min_point_quantity_for_average_signal_power_density, min_point_quantity_for_average_signal_power_density);

                            // Half of interval_for_scint_index_count_sec, expressed in samples:
                            // for example 20 s at 0.1 s per sample gives 100 samples on each side
                            // of the culmination.
                            double marker_distance_from_culmination_in_sec = interval_for_scint_index_count_sec / (2 * current_source.sec_in_one_point);
                            int left_marker_num_in_signal = culmination_number_in_signal - (int)Math.Round(marker_distance_from_culmination_in_sec * koef_for_moved_source);
                            int left_culmination_x_coord = left_marker_num_in_signal * (X_Screen / 2) / signal_for_draw.Length + 25;
                            // The vertical bar is centred on the drawn signal value at the marker
                            // index, extending half_height pixels above and below it.
                            int left_culmination_y_coord = Y_Screen + 25 - (int)Math.Round(((double)(signal_for_draw[left_marker_num_in_signal]) - min_signal) * Y_Screen / (top_for_draw - min_signal));

                            g.DrawLine(MarkingPen, left_culmination_x_coord, left_culmination_y_coord - half_height, left_culmination_x_coord, left_culmination_y_coord + half_height);
                            int right_marker_num_in_signal = culmination_number_in_signal + (int)Math.Round(marker_distance_from_culmination_in_sec * koef_for_moved_source);
                            int right_culmination_x_coord = right_marker_num_in_signal * (X_Screen / 2) / signal_for_draw.Length + 25;
                            int right_culmination_y_coord = Y_Screen + 25 - (int)Math.Round(((double)(signal_for_draw[right_marker_num_in_signal]) - min_signal) * Y_Screen / (top_for_draw - min_signal));
                            g.DrawLine(MarkingPen, right_culmination_x_coord, right_culmination_y_coord - half_height, right_culmination_x_coord, right_culmination_y_coord + half_height);

                            // The left zero-level region is marked by an open circle at its
                            // average signal, scaled with the same mapping as the curve.
                            int left_zero_number_in_msr = (int)Math.Round(current_source.Left_zero_number_in_cutting_record * koef_for_moved_source);
                            int left_zero_number_in_msr_x_coord = left_zero_number_in_msr * (X_Screen / 2) / signal_for_draw.Length + 25;
                            int left_zero_number_in_msr_y_coord = Y_Screen + 25 - (int)Math.Round(((double)(current_source.Average_signal_in_left_zero) - min_signal) * Y_Screen / (top_for_draw - min_signal));

                            g.DrawEllipse(MarkingPen, left_zero_number_in_msr_x_coord - 5, left_zero_number_in_msr_y_coord - 5, min_point_quantity_for_average_signal_power_density, min_point_quantity_for_average_signal_power_density);

                            // The variable is reused for the zero regions: 30 s split into 15 s on
                            // each side, for example 150 samples at 0.1 s per sample.
                            marker_distance_from_culmination_in_sec = 30.0 / (2 * current_source.sec_in_one_point);
                            int left_marker_num_in_signal2 = left_zero_number_in_msr - (int)Math.Round(marker_distance_from_culmination_in_sec * koef_for_moved_source);
                            int left_culmination_x_coord2 = left_marker_num_in_signal2 * (X_Screen / 2) / signal_for_draw.Length + 25;
                            int left_culmination_y_coord2 = Y_Screen + 25 - (int)Math.Round(((double)(signal_for_draw[left_marker_num_in_signal2]) - min_signal) * Y_Screen / (top_for_draw - min_signal));

                            g.DrawLine(MarkingPen, left_culmination_x_coord2, left_culmination_y_coord2 - half_height, left_culmination_x_coord2, left_culmination_y_coord2 + half_height);
                            int right_marker_num_in_signal2 = left_zero_number_in_msr + (int)Math.Round(marker_distance_from_culmination_in_sec * koef_for_moved_source);
                            int right_culmination_x_coord2 = right_marker_num_in_signal2 * (X_Screen / 2) / signal_for_draw.Length + 25;
                            int right_culmination_y_coord2 = Y_Screen + 25 - (int)Math.Round(((double)(signal_for_draw[right_marker_num_in_signal2]) - min_signal) * Y_Screen / (top_for_draw - min_signal));
                            g.DrawLine(MarkingPen, right_culmination_x_coord2, right_culmination_y_coord2 - half_height, right_culmination_x_coord2, right_culmination_y_coord2 + half_height);

                            // The right zero region is handled the same way as the left one, with
                            // its own average signal and bracketing bars.
                            int right_zero_number_in_msr = (int)Math.Round(current_source.Right_zero_number_in_cutting_record * koef_for_moved_source);
                            int right_zero_number_in_msr_x_coord = right_zero_number_in_msr * (X_Screen / 2) / signal_for_draw.Length + 25;
                            int right_zero_number_in_msr_y_coord = Y_Screen + 25 - (int)Math.Round(((double)(current_source.Average_signal_in_right_zero) - min_signal) * Y_Screen / (top_for_draw - min_signal));
                            g.DrawEllipse(MarkingPen, right_zero_number_in_msr_x_coord - 5, right_zero_number_in_msr_y_coord - 5, min_point_quantity_for_average_signal_power_density, min_point_quantity_for_average_signal_power_density);

                            int left_marker_num_in_signal3 = right_zero_number_in_msr - (int)Math.Round(marker_distance_from_culmination_in_sec * koef_for_moved_source);
                            int left_culmination_x_coord3 = left_marker_num_in_signal3 * (X_Screen / 2) / signal_for_draw.Length + 25;
                            int left_culmination_y_coord3 = Y_Screen + 25 - (int)Math.Round(((double)(signal_for_draw[left_marker_num_in_signal3]) - min_signal) * Y_Screen / (top_for_draw - min_signal));

                            g.DrawLine(MarkingPen, left_culmination_x_coord3, left_culmination_y_coord3 - half_height, left_culmination_x_coord3, left_culmination_y_coord3 + half_height);
                            int right_marker_num_in_signal3 = right_zero_number_in_msr + (int)Math.Round(marker_distance_from_culmination_in_sec * koef_for_moved_source);
                            int right_culmination_x_coord3 = right_marker_num_in_signal3 * (X_Screen / 2) / signal_for_draw.Length + 25;
                            int right_culmination_y_coord3 = Y_Screen + 25 - (int)Math.Round(((double)(signal_for_draw[right_marker_num_in_signal3]) - min_signal) * Y_Screen / (top_for_draw - min_signal));
                            g.DrawLine(MarkingPen, right_culmination_x_coord3, right_culmination_y_coord3 - half_height, right_culmination_x_coord3, right_culmination_y_coord3 + half_height);

                            // The line joining the two zero-region averages shows the baseline
                            // under the source.
                            g.DrawLine(MarkingPen, left_zero_number_in_msr_x_coord, left_zero_number_in_msr_y_coord, right_zero_number_in_msr_x_coord, right_zero_number_in_msr_y_coord);

                            // A vertical line from the zero level to the peak at the culmination x
                            // shows the source height above zero.
                            int culmination_in_picture_y_coord_at_zero_level = Y_Screen + 25 - (int)Math.Round(((double)(zero_level) - min_signal) * Y_Screen / (top_for_draw - min_signal));
                            g.DrawLine(MarkingPen, culmination_in_picture_x_coord, culmination_in_picture_y_coord_at_zero_level, culmination_in_picture_x_coord, culmination_in_picture_y_coord);

                        }
                        catch
                        {
                            there_are_problems = true;
                            log.Add("При попытке разметить нули и центр источника произошла неизвестная ошибка. Разметка не выполнена");
                        }
                    }                    
                    // The spectrum is drawn in the right half of the bitmap. Horizontally a
                    // spectrum index n maps to log10(n) * (X_Screen/2) / log10(point_quantity) +
                    // X_Screen/2 + 75, so with X_Screen 1000 and 1000 points, index 10 lands at
                    // 741. Vertically the range comes from DegreeMaxAndMin.
                    if (real_spectr_curving)
                    {
                        // The general set's spectrum is read first and replaced for the additional
                        // set, matching the band set the coefficients came from.
                        double[] Power_spectrumes = current_source.Power_spectrum_in_general_band_set_clone;
                        if (general_or_add_beam == General_or_add_band_set.add_band_set)
                            Power_spectrumes = current_source.Power_spectrum_in_add_band_set_clone;
                        double max_log = Power_spectrumes.Max();
                        double min_log = Power_spectrumes.Min();
                        double max_scale_value = 0;
                        double min_scale_value = 0;

                        // DegreeMaxAndMin turns the spectrum's extremes into the scale limits,
                        // which every spectrum y coordinate below uses as min_scale_value and
                        // max_scale_value.
                        DegreeMaxAndMin(max_log, min_log, ref max_scale_value, ref min_scale_value);

                        g = Graphics.FromImage(pictureBox1Image);
                        RedPen = new Pen(Color.Black);
                        RedPen.Width = 1;
                        int point_quantity = current_source.point_quantity_in_power_spectrum;
                        double spectrum_width = current_source.Hz_in_spectrum;

                        AxisSpectr(pictureBox1Image, g, RedPen, boldTimesFont10, X_Screen, Y_Screen, spectrum_width, point_quantity, max_scale_value, min_scale_value);

                        double[] signal_for_comprison = null;
                        string file_name_for_comprison = "";

                        // Shared geometry for the break-frequency triangle and the fragment labels
                        // is computed when either option is on.
                        if (break_frequency_marking | spectr_fragment_marking)
                        {
                            // The +1 turns a point count into a position on the log axis; with no
                            // ionosphere points, log10(1) = 0 puts the mark at the left edge of
                            // the spectrum area.
                            int ionosphere_point_quantity = current_source.ionosphere_point_quantity_in_power_spectrum + 1;
                            int left_x_pixel_coord_for_break_frequency = (int)(Math.Log10(ionosphere_point_quantity) * (X_Screen / 2) / Math.Log10(point_quantity) + (X_Screen / 2)) + 75;
                            // Frequency of a spectrum index is index times the bin width, for
                            // example 25 Hz over 1000 points gives 0.025 Hz per bin, so index 6 is
                            // 0.15 Hz.
                            double one_point_freq_width_in_spectr = spectrum_width / point_quantity;
                            double frequency_which_corresponds_to_last_ionosphere_point = ionosphere_point_quantity * one_point_freq_width_in_spectr;
                            // The fitted plateau line is evaluated at that frequency to give the
                            // height of the triangle's first corner.
                            double plato_f = k_plato * Math.Log10(frequency_which_corresponds_to_last_ionosphere_point) + b_plato;
                            int left_bottom_y_pixel_coord_for_break_frequency = Y_Screen + 25 - (int)((plato_f - min_scale_value) * Y_Screen / (max_scale_value - min_scale_value));

                            // The second corner lies on the plateau line at the middle index of
                            // the spectrum array.
                            int point_in_middle_of_scatter_spectr = Power_spectrumes.Length / 2;
                            int right_vertical_pixel_coord_of_spectr_fragment = (int)(Math.Log10(point_in_middle_of_scatter_spectr) * (X_Screen / 2) / Math.Log10(point_quantity) + (X_Screen / 2)) + 75;
                            double frequency_which_corresponds_to_middle_scatter_spectr_point = point_in_middle_of_scatter_spectr * one_point_freq_width_in_spectr;
                            plato_f = k_plato * Math.Log10(frequency_which_corresponds_to_middle_scatter_spectr_point) + b_plato;
                            int right_top_y_pixel_coord_of_spectr_fragment = Y_Screen + 25 - (int)((plato_f - min_scale_value) * Y_Screen / (max_scale_value - min_scale_value));

                            Pen TrianglePen = new Pen(Color.Red, 2);
                            if (break_frequency_marking)
                                g.DrawLine(TrianglePen, left_x_pixel_coord_for_break_frequency, left_bottom_y_pixel_coord_for_break_frequency, right_vertical_pixel_coord_of_spectr_fragment, right_top_y_pixel_coord_of_spectr_fragment);

                            int upper_right_point_for_marker_1_x_coord = 0;
                            int upper_right_point_for_marker_1_y_coord = 0;

                            // The plateau fragment is bounded by one vertical line at its start,
                            // on the fitted line, and one at its end, on the measured spectrum.
                            if (spectr_fragment_marking)
                            {
                                g.DrawLine(RedPen, left_x_pixel_coord_for_break_frequency, left_bottom_y_pixel_coord_for_break_frequency, left_x_pixel_coord_for_break_frequency, Y_Screen);
                                // The end of the plateau is the ionosphere points plus the plateau
                                // averaging points plus one, counted on the same shifted index
                                // scale.
                                point_in_middle_of_scatter_spectr = current_source.ionosphere_point_quantity_in_power_spectrum + current_source.point_quantity_for_average_signal_power_density + 1;
                                upper_right_point_for_marker_1_x_coord = (int)(Math.Log10(point_in_middle_of_scatter_spectr) * (X_Screen / 2) / Math.Log10(point_quantity) + (X_Screen / 2)) + 75;
                                // Log10 of the measured spectrum value at that index is placed
                                // with the same vertical scale as the fitted lines.
                                upper_right_point_for_marker_1_y_coord = Y_Screen + 25 - (int)((Math.Log10(Power_spectrumes[point_in_middle_of_scatter_spectr]) - min_scale_value) * Y_Screen / (max_scale_value - min_scale_value));

                                g.DrawLine(RedPen, upper_right_point_for_marker_1_x_coord, upper_right_point_for_marker_1_y_coord, upper_right_point_for_marker_1_x_coord, Y_Screen);

                                int text_y_coord = left_bottom_y_pixel_coord_for_break_frequency + (Y_Screen - left_bottom_y_pixel_coord_for_break_frequency) / 2;
                                g.DrawString("The plato", boldTimesFont10, Brushes.Black, left_x_pixel_coord_for_break_frequency + 20, text_y_coord);
                                g.DrawString("(" + current_source.point_quantity_for_average_signal_power_density + " points)", boldTimesFont10, Brushes.Black, left_x_pixel_coord_for_break_frequency + 20, text_y_coord + min_point_quantity_for_average_signal_power_density);
                            }

                            // The slope segment runs along the fitted slope line from the end of
                            // the plateau to one past the last signal point of the spectrum.
                            point_in_middle_of_scatter_spectr = current_source.ionosphere_point_quantity_in_power_spectrum + current_source.point_quantity_for_average_signal_power_density + 1;
                            int left_top_pixel_coord_for_slope_start_point_x = (int)(Math.Log10(point_in_middle_of_scatter_spectr) * (X_Screen / 2) / Math.Log10(point_quantity) + (X_Screen / 2)) + 75;
                            frequency_which_corresponds_to_last_ionosphere_point = point_in_middle_of_scatter_spectr * one_point_freq_width_in_spectr;
                            plato_f = k_slope * Math.Log10(frequency_which_corresponds_to_last_ionosphere_point) + b_slope;
                            int left_top_pixel_coord_for_slope_start_point_y = Y_Screen + 25 - (int)((plato_f - min_scale_value) * Y_Screen / (max_scale_value - min_scale_value));
                            int last_signal_point_in_spectrum = last_point_of_signal_in_power_spectra + 1;
                            int left_bottom_pixel_coord_for_slope_start_point_x = (int)(Math.Log10(last_signal_point_in_spectrum) * (X_Screen / 2) / Math.Log10(point_quantity) + (X_Screen / 2)) + 75;
                            frequency_which_corresponds_to_last_ionosphere_point = last_signal_point_in_spectrum * one_point_freq_width_in_spectr;
                            plato_f = k_slope * Math.Log10(frequency_which_corresponds_to_last_ionosphere_point) + b_slope;
                            int left_bottom_pixel_coord_for_slope_start_point_y = Y_Screen + 25 - (int)((plato_f - min_scale_value) * Y_Screen / (max_scale_value - min_scale_value));

                            if (break_frequency_marking)
                                g.DrawLine(TrianglePen, left_top_pixel_coord_for_slope_start_point_x, left_top_pixel_coord_for_slope_start_point_y, left_bottom_pixel_coord_for_slope_start_point_x, left_bottom_pixel_coord_for_slope_start_point_y);

                            if (spectr_fragment_marking)
                            {
                                // The labelled slope fragment starts after the intermediate zone,
                                // so its left bound is further right than the start of the red
                                // slope segment.
                                point_in_middle_of_scatter_spectr = current_source.ionosphere_point_quantity_in_power_spectrum + current_source.point_quantity_for_average_signal_power_density + current_source.point_quantity_in_intermediate_zone + 1;
                                left_top_pixel_coord_for_slope_start_point_x = (int)(Math.Log10(point_in_middle_of_scatter_spectr) * (X_Screen / 2) / Math.Log10(point_quantity) + (X_Screen / 2)) + 75;
                                left_top_pixel_coord_for_slope_start_point_y = Y_Screen + 25 - (int)((Math.Log10(Power_spectrumes[point_in_middle_of_scatter_spectr]) - min_scale_value) * Y_Screen / (max_scale_value - min_scale_value));
                                g.DrawLine(RedPen, left_top_pixel_coord_for_slope_start_point_x, left_top_pixel_coord_for_slope_start_point_y, left_top_pixel_coord_for_slope_start_point_x, Y_Screen);
                                g.DrawLine(RedPen, left_bottom_pixel_coord_for_slope_start_point_x, left_bottom_pixel_coord_for_slope_start_point_y, left_bottom_pixel_coord_for_slope_start_point_x, Y_Screen);

                                int text_y_coord = left_top_pixel_coord_for_slope_start_point_y + (Y_Screen - left_top_pixel_coord_for_slope_start_point_y) / 2;
                                g.DrawString("The slope", boldTimesFont10, Brushes.Black, left_top_pixel_coord_for_slope_start_point_x + 3, text_y_coord);
                                g.DrawString("fragment", boldTimesFont10, Brushes.Black, left_top_pixel_coord_for_slope_start_point_x + 3, text_y_coord + min_point_quantity_for_average_signal_power_density);

                                // Points in the slope fragment: for example 5 ionosphere, 20
                                // plateau and 10 intermediate points with last signal point 200
                                // give 201 - 35 = 166.
                                int points_in_spectr = last_signal_point_in_spectrum - current_source.ionosphere_point_quantity_in_power_spectrum - current_source.point_quantity_for_average_signal_power_density - current_source.point_quantity_in_intermediate_zone;

                                g.DrawString("(" + points_in_spectr + " points)", boldTimesFont10, Brushes.Black, left_top_pixel_coord_for_slope_start_point_x + 3, text_y_coord + 20);
                            }

                            // The break frequency is placed on the same log axis by expressing it
                            // in bins: slope equals (X_Screen/2) / log10(point_quantity). For
                            // example, 0.5 Hz with 0.05 Hz bins, 1000 points and X_Screen 1000
                            // gives delta 167 and x 742.
                            if (break_frequency_marking)
                            {
                                double slope = (double)X_Screen / (2 * Math.Log10(spectrum_width / one_point_freq_width_in_spectr));
                                int delta = (int)Math.Round((Math.Log10(e_of_break_frequency / one_point_freq_width_in_spectr) * slope));
                                int left_vertical_coord = X_Screen / 2 + 75 + delta;

                                // The slope and intercept of the first triangle side give the y
                                // where that side crosses the break-frequency x; the dashed marker
                                // starts there.
                                double slop_of_bf_line = (double)(right_top_y_pixel_coord_of_spectr_fragment - left_bottom_y_pixel_coord_for_break_frequency) / (double)(right_vertical_pixel_coord_of_spectr_fragment - left_x_pixel_coord_for_break_frequency);
                                double bias_of_bf_line = left_bottom_y_pixel_coord_for_break_frequency - slop_of_bf_line * left_x_pixel_coord_for_break_frequency;
                                int xknp = (int)Math.Round(slop_of_bf_line * left_vertical_coord + bias_of_bf_line);

                                Pen BluePen = new Pen(Color.Blue, 2);

                                // Dashes are drawn every 20 pixels from that crossing down to just
                                // below the spectrum axis.
                                for (int yknp = xknp; yknp < Y_Screen + 30; yknp = yknp + 20)
                                    g.DrawLine(BluePen, left_vertical_coord, yknp, left_vertical_coord, yknp + min_point_quantity_for_average_signal_power_density);
                                g.DrawString(e_of_break_frequency.ToString("f2") + " Hz", boldTimesFont15, Brushes.Black, left_vertical_coord + 3, Y_Screen);
                            }
                            
                            if (spectr_fragment_marking)
                            {
                                int text_y_coord = upper_right_point_for_marker_1_y_coord + (Y_Screen - upper_right_point_for_marker_1_y_coord) / 2;
                                g.DrawString("The intermediate", boldTimesFont10, Brushes.Black, upper_right_point_for_marker_1_x_coord + 3, text_y_coord);
                                g.DrawString("zone", boldTimesFont10, Brushes.Black, upper_right_point_for_marker_1_x_coord + 3, text_y_coord + min_point_quantity_for_average_signal_power_density);

                                g.DrawString("(" + current_source.point_quantity_in_intermediate_zone + " points)", boldTimesFont10, Brushes.Black, upper_right_point_for_marker_1_x_coord + 3, text_y_coord + 20);
                            }
                        }
                        // A theoretical spectrum is overlaid only when a file path is given; a
                        // read failure, a length mismatch or a missing or tiny multiplier drops
                        // it, logs why and leaves the rest of the picture in place.
                        if (way_to_theoretical_spectr_file != null && way_to_theoretical_spectr_file != "")
                        {
                            signal_for_comprison = Scintillating_source.Theoretical_spectra_reading(way_to_theoretical_spectr_file, out completed, out message);
                            if (!completed)
                            {
                                log.Add("При попытке считать теоретический спектр из файла " + way_to_theoretical_spectr_file + " произошла ошибка:");
                                log.Add(message);
                                log.Add("");
                                signal_for_comprison = null;
                            }
                            else
                            {
                                // The theoretical spectrum must have exactly
                                // point_quantity_in_power_spectrum points, because it is compared
                                // and drawn index by index against the observed one.
                                if (signal_for_comprison.Length != current_source.point_quantity_in_power_spectrum)
                                {
                                    log.Add("Наблюдательный спектр имеет длину " + current_source.point_quantity_in_power_spectrum + " точек, в то время как теоретический спектр, считанный из файла " + way_to_theoretical_spectr_file + " - " + signal_for_comprison.Length + " точек. Теоретический спектр не может быть изображен.");
                                    log.Add("");
                                    signal_for_comprison = null;
                                }
                                else
                                {
                                    // With no multiplier given, one is fitted: the theoretical
                                    // spectrum is normalised by its own plateau mean, the observed
                                    // one by its plateau density plus a trial shift. The trial
                                    // with the smallest summed squared log10 difference wins.
                                    if (multiplier_for_theoretical_spectrum == null)
                                    {
                                        double averaging_signal_power_density = 0;
                                        int last_point_for_spectra_compare = 0;
                                        double polynomial_comparing_shift = 0;
                                        if (general_or_add_beam == General_or_add_band_set.general_band_set)
                                        {
                                            averaging_signal_power_density = current_source.averaging_signal_power_density_in_general_band_set;
                                            last_point_for_spectra_compare = current_source.last_point_of_signal_in_power_spectra_in_general_band_set;
                                        }
                                        else
                                        {
                                            averaging_signal_power_density = current_source.averaging_signal_power_density_in_add_band_set;
                                            last_point_for_spectra_compare = current_source.last_point_of_signal_in_power_spectra_in_add_band_set;
                                        }
                                        // The large start value lets the first finite distance
                                        // become the best one; a NaN distance never compares
                                        // smaller, so it leaves the multiplier unset.
                                        double compare_numb = 1e42;
                                        double summ = 0;
                                        // The theoretical plateau mean uses the same index range
                                        // as the observed plateau:
                                        // point_quantity_for_average_signal_power_density points
                                        // starting at ionosphere_point_quantity_in_power_spectrum.
                                        for (int i = 0; i < current_source.point_quantity_for_average_signal_power_density; i++)
                                            summ += signal_for_comprison[current_source.ionosphere_point_quantity_in_power_spectrum + i];
                                        summ /= current_source.point_quantity_for_average_signal_power_density;

                                        double spectrum_averaging_step = Hz_for_spectrum_moving_averaging;
                                        // Trial index j runs from -3/step to 3/step after
                                        // truncation, for example 13 trials from -6 to 6 with a
                                        // 0.5 step.
                                        for (int j = (int)(-3 / spectrum_averaging_step); j <= (int)(3 / spectrum_averaging_step); j++)
                                        {
                                            double polynomial_comparing_shift_try = (double)j * spectrum_averaging_step * polynomial_comparing_shift;
                                            double polynom_distant = 0;
                                            // The distance is summed from just after the
                                            // ionosphere points through the last signal point of
                                            // the chosen band set.
                                            for (int i = current_source.ionosphere_point_quantity_in_power_spectrum + 1; i <= last_point_for_spectra_compare; i++)
                                            {
                                                double dist = Math.Abs(Math.Log10(signal_for_comprison[i] / summ) - Math.Log10(Power_spectrumes[i] / (averaging_signal_power_density + polynomial_comparing_shift_try)));
                                                polynom_distant += Math.Pow(dist, 2);
                                            }
                                            if (compare_numb > polynom_distant)
                                            {
                                                compare_numb = polynom_distant;
                                                // The multiplier maps the theoretical plateau mean
                                                // onto the observed plateau level, for example
                                                // observed 2.0 over theoretical mean 0.5 gives 4.
                                                multiplier_for_theoretical_spectrum = (averaging_signal_power_density + polynomial_comparing_shift_try) / summ;
                                            }
                                        }

                                    }

                                    // Null, zero, negative or almost-zero multipliers, passed in
                                    // or fitted, are rejected, and no theoretical curve is drawn.
                                    if (multiplier_for_theoretical_spectrum == null || multiplier_for_theoretical_spectrum < 0.000000001)
                                    {
                                        log.Add("Для вписывания теоретического спектра нужно знать множитель, на который надо умножить теоретический спектр,");
                                        log.Add("чтобы плато теоретического и реального спектров совпадали.");
                                        if (multiplier_for_theoretical_spectrum != null)
                                            log.Add("Методу передан множитель " + multiplier_for_theoretical_spectrum);
                                        else log.Add("Множителю не присвоено значения.");
                                        log.Add("");
                                        signal_for_comprison = null;
                                    }
                                    else
                                    {
                                        // The array from Theoretical_spectra_reading is scaled in
                                        // place before drawing.
                                        for (int i = 0; i < signal_for_comprison.Length; i++)
                                            signal_for_comprison[i] = (double)multiplier_for_theoretical_spectrum * signal_for_comprison[i];

                                        // Only the file name without its directory is passed on to
                                        // DrawSpectrs together with the scaled curve.
                                        FileInfo fileInf = new FileInfo(way_to_theoretical_spectr_file);
                                        file_name_for_comprison = fileInf.Name;
                                    }
                                }
                            }
                        }

                        // signal_for_comprison is null here whenever the theoretical spectrum was
                        // not requested or failed one of the checks above.
                        DrawSpectrs(pictureBox1Image, g, RedPen, Power_spectrumes, min_scale_value, max_scale_value, signal_for_comprison, file_name_for_comprison, out completed, out message);
                        if (!completed)
                        {
                            log.Add("При попытке написовать спектр возникли проблемы:");
                            log.Add(message);
                            log.Add("");
                        }
                    }
                    // Any log entry, including notices that only set a flag, reports the picture
                    // as having problems, so callers can rely on the flag alone.
                    if (log.Count > 0) there_are_problems = true;
                    return pictureBox1Image;
                }
            }
        }
    }
}
