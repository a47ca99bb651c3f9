/*
 * Draws one JPEG sky map per dated observation folder, showing the Sun, its yearly track and the
 * radio sources that lie within 80 degrees of it. Map_draw walks the year and month folders, reads
 * the Sun coordinates, the source catalogue and the list of sources to plot, and then draws onto
 * one shared Graphics object. DrawSun has to run first, because it returns the Sun's right
 * ascension (AlfaCenter) that DrawAxis and DrawSources centre the picture on. All three share one
 * mapping: a 16-hour right-ascension window 150 px per hour wide, declination −10..30 degrees at
 * 20 px per degree, and a 50 px margin. The file also declares helper types that assign a colour
 * to a source from a parameter value and boundary list.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace bsaips
{
    public partial class Form1 : System.Windows.Forms.Form
    {

        /// <summary>
        /// Two mode values; nothing in the code shown here reads this enum.
        /// </summary>
        internal enum Regime { velocity, pictures }

        /// <summary>
        /// Holds three index values for one named source.
        /// </summary>
        internal struct Scint_indexes_of_given_source_for_given_day
        {
            internal string source_name;
            internal double classic_scint_index_yesterday, scint_index_from_partial_fragment_yesterday,
                scint_index_from_power_spectrum_yesterday;
        }


        /// <summary>
        /// Pairs a source name with a free-text description; both fields are fixed once the
        /// constructor has run.
        /// </summary>
        internal struct Source_characteristics
        {
            internal readonly string name, characteristics;
            internal Source_characteristics(string name_in, string characteristics_in)
            {
                name = name_in;
                characteristics = characteristics_in;
            }
        }

        /// <summary>
        /// Holds only static drawing helpers and one entry point, so it keeps no state between
        /// calls; each picture's state lives in locals of Map_draw.
        /// </summary>
        internal static class Maps
        {

            // draws axis
            private static void DrawAxis(Bitmap bmp, Graphics g, Font boldTimesFont, Pen p, int X_Screen, int Y_Screen, 
                                         string ObservationDate, float AlphaCenter, double alphaSize, double deltaMin, 
                                         double deltaMax, double deltaSize)
            {

                // The caller's pen is replaced here, so the frame and ticks are always black and 2
                // px wide whatever pen is passed in.
                p = new Pen(Color.Black); p.Width = 2;
                g.DrawString("RESULTS OF INTERPLANETERY SCINTILLATION OBSERVATIONS OF RADIO SOURCES", boldTimesFont, Brushes.Black, 150, 3);
                g.DrawString(ObservationDate, boldTimesFont, Brushes.Black, (float)(X_Screen - 500), 70);

                // The frame starts at (50,50), so the plotting area runs from x=50 to 50+X_Screen
                // and from y=50 to 50+Y_Screen.
                g.DrawRectangle(p, 50, 50, X_Screen, Y_Screen);
                // This horizontal line is declination 0: 50 + Y_Screen·deltaMax/deltaSize, which
                // with 800, 30 and 40 gives y=650.
                g.DrawLine(p, 50, 50 + (int)(Y_Screen * deltaMax / deltaSize), X_Screen + 50, 50 + (int)(Y_Screen * deltaMax / deltaSize));

                g.DrawString("alfa", boldTimesFont, Brushes.Black, (float)X_Screen, (float)(Y_Screen + 50));
                g.DrawString("delta", boldTimesFont, Brushes.Black, 10, 3);

                int i;
                // Declination 0 in pixels; positive declinations are drawn above it by subtracting
                // from b.
                int b = 50 + (int)(Y_Screen * deltaMax / deltaSize); // y-coordinate of axis 
                string q;
                // Pixels per degree and pixels per hour, truncated to whole pixels: 800/40 = 20
                // and 2400/16 = 150 with the sizes Map_draw passes.
                int Y_point_top = (int)(Y_Screen / deltaSize);
                int X_point_top = (int)(X_Screen / alphaSize);
                int X0; // x - coordinate of 0 on top axis

                // Left edge of the window in hours; it can be negative or pass 24 when the Sun is
                // near 0h.
                double start = (AlphaCenter - alphaSize / 2); // start for top axis
                double start_rounded = Math.Ceiling(start);
                // The first tick falls on the first whole hour at or after the left edge. Example:
                // AlphaCenter 3.4 gives start −4.6, rounded −4, so X0 = 50 + (int)(0.6·150) = 140.
                X0 = 50 + (int)((start_rounded - start) * X_point_top);
                // writing top axis
                for (int j = 0; j < (int)Math.Ceiling(alphaSize); j++)
                {
                    // One tick per hour, 16 for a 16-hour window; each tick reaches 7 px above and
                    // below the zero-declination line.
                    g.DrawLine(p, X0 + j * X_point_top, b + 7, X0 + j * X_point_top, b - 7);
                    i = (int)(start_rounded) + j;
                    // Hour labels wrap into 0..23, so in the example above the first tick, hour
                    // −4, is labelled 20.
                    if (i < 0) i += 24;
                    if (i >= 24) i -= 24;
                    q = i.ToString();
                    g.DrawString(q, boldTimesFont, Brushes.Black, (float)(X0 + j * X_point_top), (float)(b + 7));
                }

                // writing side
                Y_point_top = (int)(Y_Screen / deltaSize);
                // Declination ticks every 10 degrees from the truncated deltaMin upward, i.e. −10,
                // 0, 10, 20, 30 for the values Map_draw uses.
                for (int j = (int)(deltaMin); j <= (int)deltaMax; j += 10)
                {
                    q = j.ToString();
                    // The y position is measured up from the zero line, so j=20 gives y = 650 −
                    // 400 = 250.
                    g.DrawLine(p, 50 - 7, b - Y_point_top * j, 50 + 7, b - Y_point_top * j);
                    g.DrawString(q, boldTimesFont, Brushes.Black, 15, (float)(b - Y_point_top * j - 15));
                }
            }


            // draws Sun trace on bitmap
            private static void DrawSun(Bitmap bmp, Graphics g, Font boldTimesFont, Pen p, int X_Screen, int Y_Screen,
                                        DateTime date, Sun_djuring_year Sun_collection, out float AlfaCenter,
                                        double alphaSize, double deltaMin, double deltaMax, double deltaSize,
                                        out bool input_is_correct, out string mistake_information)
            {
                // The outputs start as success so that callers always get defined values, even
                // when the date is found on the first entry.
                input_is_correct = true;
                mistake_information = "";
                double sun_x_in_hours = 0, sun_y_in_degrees = 0;
                AlfaCenter = 0;
                double Coordinate_of_Sun_Y;
                bool info_found = false;
                // Takes the first entry whose date equals the requested one; the Sun disc is drawn
                // only for that day.
                foreach (Sun_djuring_year.Solar_coordinates_in_this_day current in Sun_collection.Solar_coordinates_in_this_day_collection)
                    if (current.date == date)
                    {
                        info_found = true;
                        sun_x_in_hours = current.a_Sun_h;
                        sun_y_in_degrees = current.d_Sun_g;
                        // The Sun's right ascension becomes the centre of the window and is handed
                        // back to the caller for the axis and the sources.
                        AlfaCenter = (float)sun_x_in_hours;
                        // Same zero-declination line as in DrawAxis, so the disc lines up with the
                        // axis labels.
                        int Y0_of_sun = 50 + (int)(Y_Screen * deltaMax / deltaSize);
                        Coordinate_of_Sun_Y = Y0_of_sun - (int)(sun_y_in_degrees * Y_Screen / deltaSize);
                        // The Sun is always drawn at the horizontal centre (X_Screen/2 + 50) as a
                        // 50 px disc, because the window is centred on it.
                        g.FillEllipse(Brushes.Orange, X_Screen / 2 + 50 - 25, (float)Coordinate_of_Sun_Y - 25, 50, 50);
                        g.DrawString("Sun", boldTimesFont, Brushes.White, (float)(X_Screen / 2 + 100), (float)Coordinate_of_Sun_Y);
                        break;
                    }
                // On a missing date the method returns before drawing the track, and AlfaCenter
                // stays 0.
                if (!info_found)
                {
                    input_is_correct = false;
                    mistake_information = "Координаты Солнца за " + date.ToString() + " не найдены";
                    return;
                }
               

                // writig trace of sun on picture
                double start = sun_x_in_hours - alphaSize / 2,
                       finish = sun_x_in_hours + alphaSize / 2;
                // Parallel lists of pixel x and y for each track point; they are boxed ints, so
                // they are cast back to int when read.
                ArrayList A = new ArrayList();
                ArrayList B = new ArrayList();

                int Y0 = 50 + (int)(Y_Screen * deltaMax / deltaSize);
                foreach (Sun_djuring_year.Solar_coordinates_in_this_day current in Sun_collection.Solar_coordinates_in_this_day_collection)
                {
                    // A day whose right ascension is at least start+24 is mapped 24 hours back, so
                    // it shows at the left when the window starts below 0h.
                    if (start + 24 <= current.a_Sun_h) { A.Add((int)(((current.a_Sun_h - start - 24) * X_Screen) / alphaSize + 50)); B.Add((int)(Y0 - current.d_Sun_g * Y_Screen / deltaSize)); }
                    // A day inside [start, finish] is mapped directly: x = (a −
                    // start)·X_Screen/alphaSize + 50.
                    if ((start <= current.a_Sun_h) && (current.a_Sun_h <= finish)) { A.Add((int)(((current.a_Sun_h - start) * X_Screen) / alphaSize + 50)); B.Add((int)(Y0 - current.d_Sun_g * Y_Screen / deltaSize)); }
                    // A day at or below finish−24 is shifted by +24 h. Example: Sun at 23h gives
                    // start 15 and finish 31, so a day at 1h maps to (1−15+24)·150 + 50 = 1550.
                    if (current.a_Sun_h <= finish - 24) { A.Add((int)(((current.a_Sun_h - start + 24) * X_Screen) / alphaSize + 50)); B.Add((int)(Y0 - current.d_Sun_g * Y_Screen / deltaSize)); }
                }

                p = new Pen(Color.Orange);
                p.Width = 2f;
                PointF[] points_of_sun = new PointF[A.Count];
                for (int i = 0; i < A.Count; i++)
                {
                    points_of_sun[i].X = (int)A[i];
                    points_of_sun[i].Y = (int)B[i];
                }

                // Bubble sort by x, moving each point's x and y together, so the curve joins the
                // days left to right and not in file order.
                for (int i = 1; i < A.Count; i++)
                    for (int j = 0; j < A.Count - i; j++)
                        if (points_of_sun[j].X > points_of_sun[j + 1].X)
                        {
                            float begin_point = points_of_sun[j + 1].X;
                            points_of_sun[j + 1].X = points_of_sun[j].X;
                            points_of_sun[j].X = begin_point;
                            begin_point = points_of_sun[j + 1].Y;
                            points_of_sun[j + 1].Y = points_of_sun[j].Y;
                            points_of_sun[j].Y = begin_point;
                        }
                    
                // A cardinal spline through the sorted points; it includes the Sun's own day,
                // since that day always lies inside the window.
                g.DrawCurve(p, points_of_sun);

            }


            /// <summary>
            /// indefinite is the default, and it stays when no boundary pair matches the parameter.
            /// </summary>
            internal enum Source_color { indefinite, black, blue, white, green, red }

            /// <summary>
            /// One colour rule: a parameter between sub_boundary and top_boundary, both bounds
            /// inclusive, gets this colour.
            /// </summary>
            internal struct Color_and_boundary
            {
                internal readonly Source_color color;
                /// <summary>
                /// A null bound means that side has no limit, so a rule with both bounds null
                /// matches any parameter.
                /// </summary>
                internal readonly double? top_boundary, sub_boundary;
                internal Color_and_boundary(Source_color color_in, double? top_boundary_in, double? sub_boundary_in)
                {
                    color = color_in;
                    top_boundary = top_boundary_in;
                    sub_boundary = sub_boundary_in;
                }
            }


            // draws source on bitmap
            private static void DrawSources(Bitmap bmp, Graphics g, Font boldTimesFont, int X_Screen, int Y_Screen,
                                            float AlphaCenter, Source.Source_workpiece sourse, DateTime date,
                                            double alphaSize, double deltaMin, double deltaMax, double deltaSize,
                                            out string log_string)
            {
                int? X_of_new = null;
                int Y_of_new = 0;
                // Right ascension becomes seconds of time and declination seconds of arc, the
                // units Astrometry.Precess takes here.
                double a_coordinate_in_seconds = sourse.A_h          * 3600 +
                                                             sourse.A_m          * 60   +
                                                             sourse.A_s;

                double d_coordinate_in_seconds = sourse.D_degrees * 3600 +
                                                             sourse.D_min     * 60   +
                                                             sourse.D_s;

                double a_coordinate_precessed, d_coordinate_precessed;
                bool correct_input;
                string mistake_information;
                // The catalogue coordinates are moved from epoch 1950 to the picture's year; the
                // success flag from this call is not checked in this method.
                Astrometry.Precess(a_coordinate_in_seconds, d_coordinate_in_seconds, 1950, date.Year,
                                      out a_coordinate_precessed, out d_coordinate_precessed, out correct_input,
                                      out mistake_information);
                // Seconds of time divided by 3600 give hours, the unit of the window and of
                // AlphaCenter.
                double source_x_coordinate_in_hours = a_coordinate_precessed / 3600.0;

                log_string = "";

                int X_point_top = (int)(X_Screen / alphaSize);
                int Y0 = 50 + (int)(Y_Screen * deltaMax / deltaSize);
                // The same declination mapping as the axis, with the precessed declination turned
                // from arcseconds into degrees.
                Y_of_new = (int)(Y0 - ((d_coordinate_precessed / 3600.0) * Y_Screen / deltaSize));


                // if bitmap have transit of 24 hours
                bool there_is_transit_of_24_in_bitmap = false;
                bool there_is_maximum_above_24 = false;
                bool there_is_point_above_maximum_alpha = false;
                // The window passes 24h on the right: with AlphaCenter 20 it runs to 28h.
                if ((AlphaCenter + alphaSize / 2) > 24) there_is_maximum_above_24 = true;
                // The left edge of the window; when it is negative it is moved into 0..24 and its
                // distance below 0 is kept in temp.
                double Min_alfa = (AlphaCenter - alphaSize / 2);
                double temp = 0;
                if (Min_alfa < 0)
                {
                    there_is_transit_of_24_in_bitmap = true;
                    temp = Math.Abs(Min_alfa);
                    Min_alfa += 24;
                }

                // The normal case: a source right of the left edge is offset by (RA −
                // Min_alfa)·150 px.
                if (source_x_coordinate_in_hours >= Min_alfa)
                    X_of_new = (int)((source_x_coordinate_in_hours - Min_alfa) * X_point_top);
                // With a negative left edge, a source near 0h lies temp hours past it. Example:
                // AlphaCenter 3 gives Min_alfa −5, then 19 and temp 5, so a source at 2h gets x =
                // 7·150 = 1050. With the right edge past 24 and AlphaCenter 20, a source at 1h
                // gets (24−12+1)·150 = 1950.
                if (source_x_coordinate_in_hours < Min_alfa) // case 1: alfa from 0+
                    if (there_is_transit_of_24_in_bitmap) X_of_new = (int)((temp + source_x_coordinate_in_hours) * X_point_top);
                    // case 2: alfa from 24-
                    else if (there_is_maximum_above_24) X_of_new = (int)(((24 - Min_alfa) + source_x_coordinate_in_hours) * X_point_top);
                    else log_string = "Прямое восхождение источника " + sourse.Name +
                                              " равное " + source_x_coordinate_in_hours.ToString("f3") + "h меньше минимального для картинки " +
                                              (Min_alfa).ToString("f3") + " h";


                // Only the log text is set here; X_of_new keeps its value.
                if ((X_of_new != null) && (X_of_new > X_Screen))
                    log_string = "Прямое восхождение источника " + sourse.Name +
                                          " равное " + source_x_coordinate_in_hours.ToString("f3") + "h больше максимального для картинки " + (Min_alfa + alphaSize).ToString("f3") + " h";



                // In case of 24 our point can be equal zero
                int x0 = 50;
                // X_of_new was measured from the plotting origin, so the 50 px frame margin is
                // added, as DrawAxis and DrawSun do.
                if (X_of_new != null) X_of_new = x0 + X_of_new;


                // drawing point
                if (X_of_new != null)
                    g.FillEllipse(Brushes.Red, (int)X_of_new - 6, Y_of_new - 6, 12, 12);


            }



            /// <summary>
            /// One source's position and its colour for a day; color is chosen by the second
            /// constructor from a list of boundary rules.
            /// </summary>
            internal class Source_on_this_day
            {
                internal readonly string name;
                internal readonly double a_h, d_g;
                /// <summary>
                /// Nullable: a null parameter leaves the colour indefinite and still counts as
                /// valid input.
                /// </summary>
                internal readonly double? Parameter;
                internal Source_color color = Source_color.indefinite;
                internal bool yestardays_color_is_indefinite = false;
                internal Source_on_this_day(string name_in, double a_in, double d_in)
                {
                    name = name_in;
                    a_h = a_in;
                    d_g = d_in;
                }
                /// <summary>
                /// The first marking whose bounds contain the parameter wins, so the order of the
                /// list settles overlaps. Example: rules (blue, top 1) and (red, sub 1) with
                /// parameter 1 give blue.
                /// </summary>
                internal Source_on_this_day(string name_in, double a_in, double d_in, double? parameter,
                                            List<Color_and_boundary> marking, out bool input_is_correct, out string mistake_information)
                {
                    input_is_correct = true;
                    mistake_information = "";
                    name = name_in;
                    a_h = a_in;
                    d_g = d_in;
                    Parameter = parameter;
                    // This return comes before the marking check, so a missing parameter needs no
                    // marking list.
                    if (!Parameter.HasValue) return;
                    // A parameter with no rules is rejected, and the colour stays indefinite.
                    if ((marking == null) || (marking.Count == 0))
                    {
                        input_is_correct = false;
                        mistake_information = "Необходимо задать цвета и границы параметра для них";
                        return;
                    }
                    // If no rule matches, the loop ends without a colour and input_is_correct
                    // stays true.
                    for (int i = 0; i < marking.Count; i++)
                        if (((marking[i].sub_boundary == null) || ((parameter >= marking[i].sub_boundary) && (marking[i].sub_boundary != null))) 
                            && 
                            ((marking[i].top_boundary == null) || (parameter <= marking[i].top_boundary) && (marking[i].top_boundary != null)))
                        {
                            color = marking[i].color;
                            return;
                        }

                }

            }

            /// <summary>
            /// The entry point. It writes problems into log and sets there_are_problems, and it
            /// carries on with the next folder after most problems.
            /// </summary>
            internal static void Map_draw(out bool there_are_problems, List<string> log)
            {

                there_are_problems = false;

                bool input_is_correct;
                string mistake_information;
                // 40·3600·2 = 288000 arcseconds, i.e. 80 degrees; only sources with a smaller
                // elongation to the Sun are drawn.
                double MBW = 40 * 60 * 60 * 2;                           // limit of elongation

                const string path_for_velocities = @"C:\velocities";

                // The Sun files are read from a fixed subfolder of the process's current
                // directory; without it nothing is drawn.
                DirectoryInfo dir_sun = new DirectoryInfo(Directory.GetCurrentDirectory().ToString() + Path.DirectorySeparatorChar + "Sun 2011-2012");
                if (!dir_sun.Exists)
                {
                    there_are_problems = true;
                    log.Add("В текущей папке не найдена поддиректория Sun 2011-2012");
                }
                else
                {
                    FileInfo[] filesOfSun = dir_sun.GetFiles();

                    // Each subfolder of this root is a year folder, and each of its subfolders is
                    // taken as one day.
                    DirectoryInfo all_the_years = new DirectoryInfo(path_for_velocities);
                    DirectoryInfo[] array_of_years = all_the_years.GetDirectories();

                    foreach (DirectoryInfo year_directory in array_of_years)
                    {
                        DirectoryInfo[] array_of_month = year_directory.GetDirectories();
                        foreach (DirectoryInfo month_directory in array_of_month)
                        {
                            // A day is handled only when it has this subfolder; the picture is
                            // also saved there.
                            string path_Directory = month_directory.FullName + Path.DirectorySeparatorChar + "Кульминировавшие до падения Dst";
                            DirectoryInfo subdir = new DirectoryInfo(path_Directory);
                            if (!subdir.Exists) continue;
                            // The catalogue file is searched for in the year folder, not in the
                            // day folder.
                            FileInfo[] Files = year_directory.GetFiles();
                            string file_with_sources = "";
                            // The day number is read from the two characters at zero-based
                            // positions 3 and 4 of the folder name; if they do not parse, the
                            // folder is logged and skipped.
                            string day_string = month_directory.Name.Substring(3, 2);
                            int day = 0, month = 0, year = 0;
                            try { day = int.Parse(day_string); }
                            catch
                            {
                                there_are_problems = true;
                                log.Add(@"Подстроку '" + day_string + @"', выделенную из имени '" + month_directory.Name + @"', не удалось преобразовать в день");
                                continue;
                            }
                            foreach (FileInfo current_file in Files)
                            {
                                // Only .txt files whose first name part is "sources" count.
                                // Splitting on '_' and '.' turns sources_05_2011.txt into sources,
                                // 05, 2011, txt, which gives month 5 and year 2011.
                                if (current_file.Extension != ".txt") continue;
                                char[] limits = { '_', '.' };
                                string[] substrings_of_current_file = current_file.Name.Split(limits, StringSplitOptions.RemoveEmptyEntries);
                                if (substrings_of_current_file[0] == "sources")
                                {
                                    file_with_sources = current_file.Name;
                                    month = int.Parse(substrings_of_current_file[1]);
                                    year = int.Parse(substrings_of_current_file[2]);
                                    break;
                                }

                            }
                            // Without a catalogue the folder is skipped, because the month and
                            // year of the date come only from that file name.
                            if (file_with_sources == "")
                            {
                                there_are_problems = true;
                                log.Add("В папке " + year_directory.FullName + " не найден файл sources_мм_гггг.txt");
                                continue;
                            }

                            // Day from the folder name, month and year from the catalogue file
                            // name.
                            DateTime pict_date = new DateTime(year, month, day);
                            string full_name_sources = year_directory.FullName + Path.DirectorySeparatorChar + file_with_sources;
                            bool boolean;
                            string string_temp;
                            List<string> Files_were_not_read;

                            bool sun_problems;
                            // The Sun data is read again for each day folder, for the picture's
                            // year from the same file list.
                            Sun_djuring_year Sun_collection = new Sun_djuring_year(pict_date.Year, filesOfSun, out boolean, out sun_problems,
                                                                                    out Files_were_not_read); // reading data on Sun
                            // Unreadable Sun files are only logged when some file was read; the
                            // day is skipped only when boolean shows that none was read.
                            if (sun_problems)
                            {
                                there_are_problems = true;
                                log.Add("При считывании файлов Sun возникли проблемы:");
                                foreach (string Badfile in Files_were_not_read)
                                    log.Add(Badfile);
                                log.Add("");
                                if (!boolean)
                                {
                                    log.Add("Не прочитано ни одного файла Sun");
                                    continue;
                                }
                            }
                            string[] sources = null;
                            // Every catalogue line is kept as a string and parsed later, once per
                            // lookup.
                            Servis.Reading_of_files(full_name_sources, out sources, out boolean, out string_temp);          // reading data on sources
                            if (!boolean)
                            {
                                there_are_problems = true;
                                log.Add("При чтении файла " + full_name_sources + " произошла ошибка:");
                                log.Add(string_temp);
                                continue;
                            }
                            string[] superpose = null;
                            // The list of sources to plot is read from a .txt file of the same
                            // name inside the day subfolder; if reading fails, the day is logged
                            // and skipped.
                            Servis.Reading_of_files(path_Directory + Path.DirectorySeparatorChar + "Кульминировавшие до падения Dst.txt", out superpose, 
                                out boolean, out string_temp);

                            if (!boolean)
                            {
                                log.Add(string_temp);
                                log.Add("");
                                continue;
                            }



                            /// Creatng of picture
   
                            // bitmap
                            double deltaSize = 40.0;
                            // 16 hours at 150 px each; the bitmap adds 100 px for the two 50 px
                            // margins.
                            int X_Screen = 60 * 40;
                            // 40 degrees at 20 px each gives 800 px.
                            int Y_Screen = (int)deltaSize * 20;
                            Bitmap my_bitmap = new Bitmap(X_Screen + 100, Y_Screen + 100, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
                            Graphics g = Graphics.FromImage(my_bitmap);
                            g.FillRectangle(Brushes.White, 0, 0, X_Screen + 100, Y_Screen + 100);
                            Pen my_pen = new Pen(Color.Yellow); my_pen.Width = 25;
                            Font boldTimesFont = new Font("Times New Roman", 25, FontStyle.Bold);



                            // recovering Sun tracks
                            float AlfaCenter;
                            // The window is 16 h wide and covers declinations −10 to 30 degrees;
                            // these same numbers are passed to the axis and source calls, and they
                            // have to match.
                            DrawSun(my_bitmap, g, boldTimesFont, my_pen, X_Screen, Y_Screen, pict_date, Sun_collection,
                                    out AlfaCenter, 16.0, -10.0, 30.0, deltaSize, out boolean, out string_temp);
                            // A drawing failure is logged but not returned early here; the Sun
                            // lookup below checks the same date and then skips the day.
                            if (boolean == false)
                            {
                                log.Add("При рисовании картинки за " + pict_date.ToLongDateString() + " возникли проблемы:" + " ");
                                log.Add(string_temp);
                                log.Add("");
                            }



                            // Paints white below the frame, clearing any Sun track drawn below
                            // declination −10 before the axis labels go there.
                            g.FillRectangle(Brushes.White, 0, Y_Screen + 51, X_Screen + 100, Y_Screen + 100);
                            // The axis is drawn after the Sun, so the frame and labels lie over
                            // the track.
                            DrawAxis(my_bitmap, g, boldTimesFont, my_pen, X_Screen, Y_Screen, pict_date.ToLongDateString(), AlfaCenter,
                                    16.0, -10.0, 30.0, deltaSize);


                            double a_seconds = 0;
                            double d_seconds = 0;
                            boolean = false;
                            // The Sun's position in arcseconds on the picture date, for the
                            // elongation of each source.
                            foreach (Sun_djuring_year.Solar_coordinates_in_this_day current in Sun_collection.Solar_coordinates_in_this_day_collection)
                                if (current.date == pict_date)
                                {
                                    a_seconds = current.a_Sun_h * 3600;
                                    d_seconds = current.d_Sun_g * 3600;
                                    boolean = true;
                                    break;
                                }
                            // When the date is missing, the bitmap is not saved for this day.
                            if (!boolean)
                            {
                                there_are_problems = true;
                                log.Add("В файлах Sun не найдена дата " + pict_date.ToLongDateString());
                                log.Add("");
                                continue;
                            }



                       


                            /////// drawing sources

                            char[] DL = { '\t' };
                            // Each non-empty line is tab-separated and its first cell is a source
                            // name.
                            foreach (string current_superposed_string in superpose)
                            {
                                if (current_superposed_string == "") continue;
                                string[] celled_superposed_string = current_superposed_string.Split(DL, StringSplitOptions.RemoveEmptyEntries);
                                string name = celled_superposed_string[0];
                                // Only names starting with 'B' are plotted; other lines are
                                // skipped.
                                if (name[0] != 'B') continue;

                                bool source_has_been_found = false;
                                Source.Source_workpiece source = default(Source.Source_workpiece);

                                // Each catalogue line is parsed in turn until a name matches;
                                // lines that fail to parse are passed over.
                                foreach (string current_string in sources)
                                {
                                    source = new Source.Source_workpiece(current_string);
                                    if (!source.Workpiece_is_sucesfully_maked) continue;
                                    if (source.Name == name)
                                    {
                                        source_has_been_found = true;
                                        break;
                                    }
                                }
                                if (!source_has_been_found)
                                {
                                    there_are_problems = true;
                                    log.Add("Источник " + name + " не был найден в файле sources.txt");
                                    log.Add("");
                                    continue;
                                }


                                // calculate elongation

                                double a_source_seconds = source.A_h * 3600 + source.A_m * 60 + source.A_s; 
                                double d_source_seconds = source.D_degrees * 3600 + source.D_min * 60 + source.D_s;

                           
                                double a_source_seconds_precessed, d_source_seconds_precessed;
                                double elongation_in_seconds;
                                bool there_are_no_problems;
                                string info_string;

                        

                                // Precessed like in DrawSources, but here a failure is logged and
                                // the source is skipped.
                                Astrometry.Precess(a_source_seconds, d_source_seconds, 1950, pict_date.Year, out a_source_seconds_precessed, out d_source_seconds_precessed,
                                                       out there_are_no_problems, out info_string);
                                if (!there_are_no_problems)
                                {
                                    there_are_problems = true;
                                    log.Add("При расчете прецессии источника " + source.Name + ' ' + source.Coordinates_for_print + " произошла ошибка:");
                                    log.Add(info_string);
                                    log.Add("");
                                    continue;
                                }


                                // Angular distance from the source to the Sun, both in arcseconds
                                // at the picture date.
                                elongation_in_seconds =
                                     Astrometry.Elongation_sec (a_source_seconds_precessed, d_source_seconds_precessed, a_seconds, d_seconds, out there_are_no_problems, out info_string);


                                // An error is logged only when the call failed and gave an
                                // elongation above 0.1; otherwise the 80-degree limit decides
                                // whether the source is drawn.
                                if ((!there_are_no_problems) && (elongation_in_seconds > 0.1))
                                {
                                    there_are_problems = true;
                                    log.Add("При вычислении элонгации источника " + source.Name  +  " " + source.Coordinates_for_print + " на " + pict_date.ToLongDateString() + " возникли проблемы:");
                                    log.Add(info_string);
                                    log.Add("");
                                }

                                // drawing source
                                else if (elongation_in_seconds < MBW)
                                    DrawSources(my_bitmap, g, boldTimesFont, X_Screen, Y_Screen, AlfaCenter, source,
                                                pict_date, 16.0, -10.0, 30.0, deltaSize, out info_string);                     

                            }

                            // One JPEG per day, named from the long date string of the current
                            // culture, written into the day subfolder.
                            my_bitmap.Save(path_Directory + Path.DirectorySeparatorChar + pict_date.ToLongDateString() + @"_elong_to_80_degrees.JPG", System.Drawing.Imaging.ImageFormat.Jpeg);



                        }


                    }
                }

         



            }








        }

    }

}   // end of namespace
