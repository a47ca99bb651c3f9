/*
 * Draws a scintillating source's picture on a Graphics surface: the left half holds the time
 * signal with its axes, and the right half holds a log–log power spectrum with an optional
 * theoretical curve. AxisSource and Draw_Sourse share the 25-pixel margins and the half-width
 * X_Screen / 2. DegreeMaxAndMin rounds the spectrum's extremes out to whole decades, and
 * AxisSpectr and DrawSpectrs both take those limits, so labels and points share one vertical
 * scale. The axis and signal methods take the picture size as parameters, while DrawSpectrs uses
 * the X_Screen and Y_Screen fields, so the two sizes must agree for the panels to line up.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace bsaips
{
    public partial class Form1 : Form
    {

// --------------------------------------------------------------------Source рассматриваемого класса

        public partial class Scintillating_source : Source
        {
            internal partial class DrawPicture
            {
                /// <summary>
                /// Size of the plotting area in pixels, used by DrawSpectrs; the other methods take
                /// their own sizes as parameters, which hide these fields.
                /// </summary>
                private int X_Screen = 1200;//Размер рисунка
                private int Y_Screen = 400;//Размер рисунка
                private Font boldTimesFont15 = new Font("Times New Roman", 15, FontStyle.Bold);//шрифт (большой)
                private Font boldTimesFont10 = new Font("Times New Roman", 10, FontStyle.Bold);//шрифт (маленький)
                
                internal static double source_part_in_total_picture_height = 0.5;// Доля, занимаемая на изображении сцинтиллирующим источником

                internal enum Picture_height_regime // режим, в котором растягивается изображение по высоте:
                {
                    from_signal, // считается максимум глобальный, и каждая картинка масштабируется так, чтобы вписываться по глобальному максимуму.
                    from_source, // каждый источник масштабируется по его собственному максимуму
                }


                internal enum Scint_index_in_picture // выбор способа подсчета индекса мерцаний
                {
                    classic, // классический
                    from_partial_fragment, // На основе выделенного фрагмента
                    from_power_spectrum, // На основе спектра мощности, сничтанного по методу Уэлча
                    none, // Не считается
                }

                /// <summary>
                /// Draws both axes of the signal panel, from x = 25 to X_Screen / 2 + 25 and from y
                /// = 25 to Y_Screen + 25. Ticks are counted in units of
                /// interval_for_scint_index_count_sec, not seconds.
                /// </summary>
                internal void AxisSource(Bitmap bmp, Graphics g, Pen p, Font boldTimesFont10, int X_Screen, int Y_Screen, double[] signal_for_processing, double sec_in_one_point)
                {
                    g.DrawLine(p, 25, 25 + Y_Screen, X_Screen / 2 + 25, 25 + Y_Screen);//ось времени
                    g.DrawLine(p, 25, 25 + Y_Screen, 25, 25);//ось ординат

                    // Example: 1000 points at 0.1 s with an interval of 10 s give total_sec = 10.
                    // With X_Screen = 1200 the step is 1200 / 20 = 60 px, so ticks 0 to 10 fall at
                    // x = 25, 85, …, 625. The step is truncated to whole pixels, so the last tick
                    // can fall short of the axis end.
                    double total_sec = signal_for_processing.Length * sec_in_one_point / interval_for_scint_index_count_sec;
                    int X_screen_step_for_cm = (int)(X_Screen / (2 * total_sec));
                    for (int k = 0; k <= (int)total_sec; k++)
                    {
                        g.DrawLine(p, 25 + k * X_screen_step_for_cm, 20 + Y_Screen, 25 + k * X_screen_step_for_cm, 30 + Y_Screen);
                        g.DrawString(k.ToString(), boldTimesFont10, Brushes.Black, 20 + k * X_screen_step_for_cm, 30 + Y_Screen);
                    }
                }

                /// <summary>
                /// Plots the signal in red across the left half, mapping min to the bottom
                /// (Y_Screen + 25) and max to the top (25); max must differ from min.
                /// </summary>
                internal void Draw_Sourse(Bitmap bmp, Graphics g, Pen p, Font boldTimesFont15, int X_Screen, int Y_Screen, double max, double min, double[] signal_5, string Scintillation_Index, string Scintillation_Index2)
                {
                    //График поправлен на количество условных единиц с максимумом, соответствующим максимуму графика
                    p = new Pen(Color.Red);
                    PointF[] difs_displayed = new PointF[signal_5.Length];
                    for (int i = 0; i < signal_5.Length; i++)
                    {
                        // Integer division truncates x to whole pixels: with X_Screen 1200 and
                        // 1000 samples, sample 999 lands at 999·600/1000 = 599, giving x = 624.
                        // For y with Y_Screen 400, min 0, max 10 and value 5: 425 − 200 = 225.
                        difs_displayed[i].X = i * (X_Screen / 2) / signal_5.Length + 25;
                        difs_displayed[i].Y = (int)(Y_Screen + 25 - (signal_5[i] - min) * Y_Screen / (max - min));
                    }
                    // Any exception from DrawCurve is swallowed, so a curve that cannot be drawn
                    // leaves the panel without it and without an error.
                    try
                    {
                        g.DrawCurve(p, difs_displayed);
                    }
                    catch
                    {

                    }

                    if (Scintillation_Index != "")
                    {
                        g.DrawString(Scintillation_Index, boldTimesFont15, Brushes.Black, 150, 55);
                    }
                }

                /// <summary>
                /// Draws the spectrum panel's axes to the right of the signal panel, starting at x
                /// = X_Screen / 2 + 50, with log-scale ticks and labels on both axes.
                /// </summary>
                internal void AxisSpectr(Bitmap bmp, Graphics g, Pen p, Font boldTimesFont10, int X_Screen, int Y_Screen, double Hz_in_spectrum, int point_quantity_in_spectrum, double degree_spectr_max, double degree_spectr_min)
                {
                    p = new Pen(Color.Black);
                    g.DrawLine(p, X_Screen / 2 + 50, 25 + Y_Screen, X_Screen + 75, 25 + Y_Screen);//ось частот
                    g.DrawLine(p, X_Screen / 2 + 50, 25 + Y_Screen, X_Screen / 2 + 50, 25);//ось ординат

                    int coordinate;

                    // Frequency f maps to X_Screen / 2 + 75 + (log10 f − log10(Hz/N))·(X_Screen /
                    // 2)/(log10 Hz − log10(Hz/N)), so the lowest bin Hz/N sits at the left end and
                    // Hz at X_Screen + 75. Example with Hz = 5, N = 500 and X_Screen = 1200: 0.1
                    // Hz maps to 675 + (int)(1·600/2.699) = 897. Decades 0.01, 0.1 and 1 are
                    // marked, but only 1 gets a text label.
                    for (int i = -2; i <= 0; i++)
                    {
                        // базовые отметки
                        coordinate = X_Screen / 2 + 75 + (int)((i - Math.Log10((double)Hz_in_spectrum / point_quantity_in_spectrum)) * (X_Screen / 2) / (Math.Log10(Hz_in_spectrum) - Math.Log10((double)Hz_in_spectrum / point_quantity_in_spectrum)));
                        string coord = "";
                        if (i == 0)
                        {
                            coord = "1";
                        }
                        g.DrawString(coord, boldTimesFont10, Brushes.Black, coordinate - 5, Y_Screen + 25);

                        // дополнительные отметки по оси частот
                        for (int j = 1; j <= min_point_quantity_for_average_signal_power_density; j++)
                        {
                            // Отдельный случай
                            if (i == 0 && j > 5)
                            {
                                // In the top decade, ticks are drawn only up to 5 Hz.
                                continue;
                            }

                            coordinate = X_Screen / 2 + 75 + (int)((i + Math.Log10((double)j) - Math.Log10((double)Hz_in_spectrum / point_quantity_in_spectrum)) * (X_Screen / 2) / (Math.Log10(Hz_in_spectrum) - Math.Log10((double)Hz_in_spectrum / point_quantity_in_spectrum)));
                            g.DrawLine(p, coordinate, Y_Screen + 20, coordinate, Y_Screen + 30);
                            // Tick labels "0.1", "0.2" and so on are written only in the decade i
                            // = −1.
                            if (i == -1 && j < min_point_quantity_for_average_signal_power_density)
                            {
                                coord = "0." + j;
                                g.DrawString(coord, boldTimesFont10, Brushes.Black, coordinate - 5, Y_Screen + 25);
                            }
                        }
                    }

                    // y axis
                    int coordinate2;
                    // Y axis: one "10^i" label per decade, from degree_spectr_min up to but not
                    // including degree_spectr_max, lifted 5 px. Minor ticks sit at i + log10 j
                    // inside each decade.
                    for (int i = (int)degree_spectr_min; i < (int)degree_spectr_max; i++)
                    {
                        coordinate2 = Y_Screen + 25 - 5 - (int)((i - degree_spectr_min) * Y_Screen / (degree_spectr_max - degree_spectr_min));
                        g.DrawString("10^" + i.ToString(), boldTimesFont10, Brushes.Black, X_Screen / 2 + min_point_quantity_for_average_signal_power_density, coordinate2);
                        for (int j = 1; j <= min_point_quantity_for_average_signal_power_density; j++)
                        {
                            coordinate2 = Y_Screen + 25 - (int)((i + Math.Log10((double)j) - degree_spectr_min) * Y_Screen / (degree_spectr_max - degree_spectr_min));
                            g.DrawLine(p, X_Screen / 2 + 48, coordinate2, X_Screen / 2 + 52, coordinate2);
                        }
                    }
                }


                /// <summary>
                /// Rounds the spectrum's extremes outward to whole powers of ten. Max 350 gives
                /// log10 2.54, so 1 + 2 = 3; max 0.05 gives −1.30, truncated to −1. Min 350 gives
                /// 2, and min 0.05 gives −1 + (−1) = −2. The natural log's sign only tells which
                /// side of 1 a value lies on. For a negative value Math.Log returns NaN, both tests
                /// fail, and the ref argument keeps its value.
                /// </summary>
                internal void DegreeMaxAndMin(double spectr_max, double spectr_min, ref double degree_spectr_max, ref double degree_spectr_min)
                {
                    if (Math.Log(spectr_max) >= 0)
                        degree_spectr_max = 1 + (int)Math.Truncate(Math.Log10(spectr_max));

                    if (Math.Log(spectr_max) < 0)
                        degree_spectr_max = 0 + (int)Math.Truncate(Math.Log10(spectr_max));

                    if (Math.Log(spectr_min) >= 0)
                        degree_spectr_min = 0 + (int)Math.Truncate(Math.Log10(spectr_min));

                    if (Math.Log(spectr_min) < 0)
                        degree_spectr_min = -1 + (int)Math.Truncate(Math.Log10(spectr_min));
                }

                /// <summary>
                /// Plots powerSpectrum as green dots joined by a blue curve and, when given,
                /// theoreticalSpectr in red, on the same log scales as AxisSpectr.
                /// theoreticalSpectr is read at the same indices, so it needs at least
                /// powerSpectrum.Length values. An empty theoretical array is reported through the
                /// out values, but the observed spectrum is still drawn.
                /// </summary>
                internal void DrawSpectrs(Bitmap bmp, Graphics g, Pen p, double[] powerSpectrum, double degree_spectr_min, double degree_spectr_max, double[] theoreticalSpectr, string theoretical_spectr_inscription, out bool input_is_correct, out string mistake_information)
                {
                    input_is_correct = true;
                    mistake_information = "";

                    if (powerSpectrum == null || powerSpectrum.Length == 0)
                    {
                        input_is_correct = false;
                        mistake_information = "В качестве вычисленного по наблюдениям спектра методу передан пустой или неинициализированный массив.";
                        return;
                    }

                    int point_quantity = powerSpectrum.Length;

                    PointF[] welchSpectr = new PointF[point_quantity];
                    PointF[] theorySpectr = new PointF[point_quantity];
                    float theorySpectr_prev_Y= 0.0f;// координата у предыдущей точки теоретического спектра мощности
                    bool theor_specd_need_drawing = false;
                    if (theoreticalSpectr != null)
                    {
                        theor_specd_need_drawing = true;
                        if (theoreticalSpectr.Length == 0)
                        {
                            input_is_correct = false;
                            mistake_information = "Вместо теоретического спектра передан пустой массив.";
                            theor_specd_need_drawing = false;
                        }
                    }


                    for (int i = 0; i < powerSpectrum.Length; i++)
                    {
                        // Point i is placed at the fraction log10(i + 1)/log10(N) across the right
                        // half: i = 0 at X_Screen / 2 + 75 and i = N − 1 at X_Screen + 75. Example
                        // with N = 100: i = 9 gives 1/2, so 300 + 600 + 75 = 975.
                        welchSpectr[i].X = (int)(Math.Log10(i + 1) * (X_Screen / 2) / Math.Log10(point_quantity) + X_Screen / 2) + 75;
                        welchSpectr[i].Y = Y_Screen + 25 - (int)((Math.Log10(powerSpectrum[i]) - degree_spectr_min) * Y_Screen / (degree_spectr_max - degree_spectr_min));
                        g.FillEllipse(Brushes.Green, welchSpectr[i].X - 2, welchSpectr[i].Y - 2, 4, 4);

                        // Теоретический спектр
                       if(theor_specd_need_drawing)
                        {
                            g.DrawString(theoretical_spectr_inscription, boldTimesFont15, Brushes.Black, X_Screen / 2 + 150, 3);

                            theorySpectr[i].X = (int)(Math.Log10(i + 1) * (X_Screen / 2) / Math.Log10(point_quantity) + X_Screen / 2) + 75;
                            // Y uses the same log mapping as the observed points. A result more
                            // than 100000 px from the previous point's Y (0 before the first
                            // point) is replaced by that previous Y.
                            theorySpectr[i].Y = Y_Screen + 25 - (int)((Math.Log10(theoreticalSpectr[i]) - degree_spectr_min) * Y_Screen / (degree_spectr_max - degree_spectr_min));

                            // correcting theorySpectr[i].Y
                            if (Math.Abs(theorySpectr[i].Y - theorySpectr_prev_Y) > 100000)
                                theorySpectr[i].Y = theorySpectr_prev_Y;

                            theorySpectr_prev_Y = theorySpectr[i].Y;
                        }
                    }

                    p = new Pen(Color.Blue);
                    g.DrawCurve(p, welchSpectr);

                    // Теоретический спектр
                    if (theor_specd_need_drawing)
                    {
                        p = new Pen(Color.Red);
                        g.DrawCurve(p, theorySpectr);
                    }
                }

                public DrawPicture()
                {

                }
            }

            internal enum Size_or_turbulence_parameter_count // выбор, какую характеристику считать - размер рассматриваемых неоднородностей или параметр Колмогорова,
                                                           // характеризующий наличие турбулентности.
            { size_count, turbulence_parameter_count }

        }

    }
}
