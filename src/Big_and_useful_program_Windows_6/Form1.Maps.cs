/*
 * Renders one sky map per day as a JPEG image, with right ascension in hours across and
 * declination in degrees down, centred on the Sun's position for that day. Map_draw walks the
 * month and day folders of the results folder and reads the month's sources list, the Sun
 * coordinate files and each day's list of culminated sources, then builds one bitmap for the day.
 * DrawSun runs first because it returns the Sun's right ascension, which DrawAxis and DrawSources
 * then use as the horizontal centre. DrawSources is called once for each listed source that is
 * found, precessed and within 80 degrees of the Sun. Problems are gathered into a list that is
 * written to log.txt at the end, and any error that sets the stop flag ends the whole folder walk.
 * Source_on_this_day uses Color_and_boundary entries to give a source the colour of the first
 * parameter range that contains its value.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        // Program operating modes:
        internal enum Regime { velocity, pictures }

        /// <summary>
        /// Plain record of a source name and three double values, with no behaviour of its own.
        /// </summary>
        internal struct Scint_indexes_of_given_source_for_given_day
        {
            internal string source_name;
            internal double classic_scint_index_yesterday;
            internal double scint_index_from_partial_fragment_yesterday;
            internal double scint_index_from_power_spectrum_yesterday;
        }

        /// <summary>
        /// Immutable name and text pair; both fields are fixed once the constructor sets them.
        /// </summary>
        internal struct Source_characteristics
        {
            internal readonly string name;
            internal readonly string characteristics;
            internal Source_characteristics(string name_in, string characteristics_in)
            {
                name = name_in;
                characteristics = characteristics_in;
            }
        }
        ///////////////////////////
        // START MAPS CONSTRUCT
        ///////////////////////
        // Maps (x-axis alfa in hours, y-axis delta in degrees) with the Sun track and the sources
        internal static class Maps
        {
            // contain all informations about color
            internal enum Source_color { indefinite, black, blue, white, green, red };

            /// <summary>
            /// contain color and border of parameter
            /// </summary>
            internal struct Color_and_boundary
            {
                internal readonly Source_color color;
                /// <summary>
                /// A null boundary leaves that side open, so an entry with both boundaries null
                /// matches any parameter value; non-null boundaries are inclusive, as tested in the
                /// Source_on_this_day constructor.
                /// </summary>
                internal readonly double? top_boundary;
                internal readonly double? sub_boundary;
                internal Color_and_boundary(Source_color color_in, double? top_boundary_in, double? sub_boundary_in)
                {
                    this.color = color_in;
                    this.top_boundary = top_boundary_in;
                    this.sub_boundary = sub_boundary_in;
                }
            }


            // contain information necessary for make image
            internal class Source_on_this_day
            {
                internal readonly string name;
                internal readonly double a_h;
                internal readonly double d_g;
                internal readonly double? Parameter;
                internal Source_color color;
                internal bool yestardays_color_is_indefinite;
                /// <summary>
                /// Leaves Parameter null and color at its default, the first enum member
                /// indefinite, because no marking is applied.
                /// </summary>
                internal Source_on_this_day(string name_in, double a_in, double d_in)
                {
                    name = name_in;
                    a_h = a_in;
                    d_g = d_in;
                }
                // color is chosen by the first boundaries that contain the parameter
                internal Source_on_this_day(string name_in, double a_in, double d_in,
                    double? parameter, List<Color_and_boundary> marking,
                    out bool input_is_correct, out string mistake_information)
                {
                    input_is_correct = true;
                    mistake_information = "";
                    name = name_in;
                    a_h = a_in;
                    d_g = d_in;
                    Parameter = parameter;
                    // A missing parameter is accepted as correct input and leaves color at
                    // indefinite; the marking list is not even checked.
                    if (!Parameter.HasValue) return;
                    // Only when a parameter is present is a null or empty marking an error, and it
                    // is reported through the out values rather than an exception; color stays
                    // indefinite.
                    if (marking == null || marking.Count == 0)
                    {
                        input_is_correct = false;
                        mistake_information = "Необходимо задать цвета и границы параметра для них";
                        return;
                    }
                    // Entries are tried in list order and the first whose range holds the
                    // parameter wins, so overlapping ranges resolve to the earlier entry. Example:
                    // (blue, top 1, sub null) then (red, top null, sub 1) gives blue for 1, since
                    // 1 <= 1 matches first, and red for 2. If nothing matches, color stays
                    // indefinite and input_is_correct stays true.
                    for (int i = 0; i < marking.Count; i++)
                    {
                        if (marking[i].sub_boundary != null && !(parameter >= marking[i].sub_boundary)) continue;
                        if (marking[i].top_boundary != null && !(parameter <= marking[i].top_boundary)) continue;
                        color = marking[i].color;
                        break;
                    }
                }
            }


            //// draw axes and the title of the image
            private static void DrawAxis(Bitmap bmp, Graphics g, Font boldTimesFont, Pen p, int X_Screen, int Y_Screen, string ObservationDate, float AlphaCenter, double alphaSize, double deltaMin, double deltaMax, double deltaSize)
            {

                // decorate image by black line
                p = new Pen(Color.Black);
                // make this line wider
                p.Width = 2;

                g.DrawString("RESULTS OF INTERPLANETERY SCINTILLATION OBSERVATIONS OF RADIO SOURCES", boldTimesFont, Brushes.Black, 150, 3);

                // The date is written 500 pixels left of the plot width, near the top of the
                // frame.
                g.DrawString(ObservationDate, boldTimesFont, Brushes.Black, X_Screen - 500, 70);
                // The frame starts at a 50-pixel margin on both axes; every position in this class
                // adds the same 50 so that plotted points line up with it.
                g.DrawRectangle(p, 50, 50, X_Screen, Y_Screen);
                // Horizontal line at declination zero, at 50 + Y_Screen*deltaMax/deltaSize. With
                // Y_Screen 800, deltaMax 30 and deltaSize 40 as in Map_draw, it lies at y = 650,
                // so +30 degrees maps to 50 and -10 degrees to 850, the frame bottom.
                g.DrawLine(p, 50, 50 + (int)((Y_Screen) * deltaMax / deltaSize), X_Screen + 50, 50 + (int)(Y_Screen * deltaMax / deltaSize));
                g.DrawString("alfa", boldTimesFont, Brushes.Black, X_Screen, Y_Screen + 50);
                g.DrawString("delta", boldTimesFont, Brushes.Black, 10, 3);

                int date_size_on_screen;
                // Hour ticks and labels sit on the zero-declination line, computed the same way as
                // the line above.
                int delta_range_on_screen = 50 + (int)(Y_Screen * deltaMax / deltaSize);


                // vertical axis, scale field of right ascension
                date_size_on_screen = (int)(X_Screen / alphaSize);

                // Pixels per hour are truncated to int; with 2400 pixels and 16 hours that is
                // exactly 150. Ticks go at whole hours, starting at the first whole hour at or
                // after the left edge b. Example: AlphaCenter 5.3 gives b = -2.7 and first whole
                // hour -2, so the first tick is at 50 + 0.7*150 = 155, followed by 15 more ticks
                // 150 pixels apart.
                double i_max = (int)Math.Ceiling(alphaSize);
                double b = AlphaCenter - alphaSize / 2;
                double Alpha_First_Coordinates_Date_interger = Math.Ceiling(b);
                int Alpha_for_first_point = (50 + (int)((Alpha_First_Coordinates_Date_interger - b) * date_size_on_screen));
                for (int i = 0; i < i_max; i++)
                {
                    g.DrawLine(p, Alpha_for_first_point + i * date_size_on_screen, delta_range_on_screen + 7, Alpha_for_first_point + i * date_size_on_screen, delta_range_on_screen - 7);
                    // Labels wrap into 0..23, so in the example the first labels read 22, 23, 0,
                    // 1; only one correction of 24 is applied, which covers hours from -24 to 47.
                    int j = (int)Alpha_First_Coordinates_Date_interger + i;
                    if (j < 0) { j += 24; }
                    if (j >= 24) { j -= 24; }
                    string Alpha_time_data_string = j.ToString();
                    g.DrawString(Alpha_time_data_string, boldTimesFont, Brushes.Black, Alpha_for_first_point + i * date_size_on_screen, delta_range_on_screen + 7);
                }

                // vertical axe and division of declination field
                int delta_size_on_screen = (int)(Y_Screen / deltaSize);
                // Declination ticks every 10 degrees from deltaMin, placed at the zero line minus
                // 20 pixels per degree (800/40 truncated); for -10..30 they fall at y = 850, 650,
                // 450, 250 and 50.
                for (int i = (int)deltaMin; i <= (int)deltaMax; i += 10)
                {
                    string Delta_data_string = i.ToString();
                    g.DrawLine(p, 43, delta_range_on_screen - delta_size_on_screen * i, 57, delta_range_on_screen - delta_size_on_screen * i);
                    // y - 15 is necessary to write one number from another  
                    g.DrawString(Delta_data_string, boldTimesFont, Brushes.Black, 15, delta_range_on_screen - delta_size_on_screen * i - 15);
                }
            }


            // draw Sun and the line which represents the Sun position during the year
            private static void DrawSun(Bitmap bmp, Graphics g, Font boldTimesFont, Pen p, int X_Screen, int Y_Screen, DateTime date, Sun_djuring_year Sun_collection,
                out float AlfaCenter, double alphaSize, double deltaMin, double deltaMax, double deltaSize, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                // Outputs are set up front so that every return path leaves them defined;
                // AlfaCenter stays 0 when the date is not found.
                double a_Sun_h = 0, d_Sun_g = 0;
                AlfaCenter = 0;
                double delta_Sun_screen;
                bool Sun_position_is_found = false;
                // Linear search for the entry whose date equals the requested DateTime exactly, so
                // the time of day must match too. The disk goes at the horizontal middle of the
                // plot, X_Screen/2 + 50, because the hour window is centred on this Sun, and at
                // the y given by the same declination mapping as DrawAxis.
                foreach (Sun_djuring_year.Solar_coordinates_in_this_day ob in Sun_collection.Solar_coordinates_in_this_day_collection)
                {
                    if (ob.date == date)
                    {
                        Sun_position_is_found = true;
                        a_Sun_h = ob.a_Sun_h;
                        d_Sun_g = ob.d_Sun_g;
                        AlfaCenter = (float)a_Sun_h;
                        delta_Sun_screen = 50 + (int)((Y_Screen) * deltaMax / deltaSize) - (int)((d_Sun_g) * Y_Screen / deltaSize);
                        // The 50-pixel disk is offset by 25 in both directions so that its centre
                        // lands on the computed point.
                        g.FillEllipse(Brushes.Orange, X_Screen / 2 + 50 - 25, (float)delta_Sun_screen - 25, 50, 50);
                        g.DrawString("Sun", boldTimesFont, Brushes.White, X_Screen / 2 + 100, (float)delta_Sun_screen);
                        break;
                    }
                }
                
                // Without a Sun position there is nothing to centre on, so the yearly track is
                // skipped and the caller gets the reason through the out values.
                if (!Sun_position_is_found)
                {
                    input_is_correct = false;
                    mistake_information = "Координаты Солнца за " + date.ToString() + " не найдены";
                    return;
                }




                /////////////////////
                //Draw line which represent position Sun
                //////////////////////



                //get interval for alfa in hours
                double alfa_range_start = a_Sun_h - alphaSize / 2;
                // The window spans alphaSize hours centred on the Sun and may reach below 0 or
                // above 24; the three tests in the loop below handle this by shifting points by 24
                // hours.
                double alfa_range_end = a_Sun_h + alphaSize / 2;

                // Pixel coordinates are collected in two parallel lists that stay index-aligned,
                // because each test adds to both together.
                ArrayList x_coordinates = new ArrayList();
                ArrayList y_coordinates = new ArrayList();


                
                // fill arrays x_coordinates and y_coordinates
                int Y_0 = 50 + (int)((Y_Screen) * deltaMax / deltaSize);
                // Each yearly Sun point can be added up to three times: shifted left by 24 hours
                // when the window start plus 24 is not past it, unshifted when it is inside the
                // window, and shifted right by 24 when the window end minus 24 is not before it.
                // Example with the Sun at 1h and 16 hours: the window is -7..9, a point at 20h
                // passes only the first test and lands at x = (20+7-24)*150+50 = 500, and a point
                // at 2h passes only the second and lands at 9*150+50 = 1400.
                foreach (Sun_djuring_year.Solar_coordinates_in_this_day ob in Sun_collection.Solar_coordinates_in_this_day_collection)
                {
                    if (alfa_range_start + 24 <= ob.a_Sun_h)
                    {
                        x_coordinates.Add((int)((ob.a_Sun_h - alfa_range_start - 24) * X_Screen / alphaSize + 50));
                        y_coordinates.Add((int)(Y_0 - ob.d_Sun_g * Y_Screen / deltaSize));
                    }
                    if (alfa_range_start <= ob.a_Sun_h && ob.a_Sun_h <= alfa_range_end)
                    {
                        x_coordinates.Add((int)((ob.a_Sun_h - alfa_range_start) * X_Screen / alphaSize + 50));
                        y_coordinates.Add((int)(Y_0 - ob.d_Sun_g * Y_Screen / deltaSize));
                    }
                    // Needed when the window ends past 24h: with the Sun at 22h the window is
                    // 14..30, and a point at 3h maps to (3-14+24)*150+50 = 2000.
                    if (ob.a_Sun_h <= alfa_range_end - 24)
                    {
                        x_coordinates.Add((int)((ob.a_Sun_h - alfa_range_start + 24) * X_Screen / alphaSize + 50));
                        y_coordinates.Add((int)(Y_0 - ob.d_Sun_g * Y_Screen / deltaSize));
                    }
                }


                // recolour pen
                p = new Pen(Color.Orange);
                p.Width = 2;

                // fill array by suceful points
                PointF[] Sun_coordinates = new PointF[x_coordinates.Count];
                // ArrayList stores boxed ints, so each element is unboxed with an int cast before
                // it becomes a float coordinate.
                for (int i = 0; i < x_coordinates.Count; i++)
                {
                    Sun_coordinates[i].X = (int)x_coordinates[i];
                    Sun_coordinates[i].Y = (int)y_coordinates[i];
                }
                // bubble sort of the points by X
                for (int i = 1; i < x_coordinates.Count; i++)
                {
                    // Sorting by X is needed because DrawCurve joins points in array order, while
                    // the wrapped copies are appended out of horizontal order; X and Y are swapped
                    // together so each pair stays matched. Each of the n-1 passes moves the
                    // largest remaining X to the end.
                    for (int j = 0; j < x_coordinates.Count - i; j++)
                    {
                        if (Sun_coordinates[j].X > Sun_coordinates[j + 1].X)
                        {
                            float temp_for_swap = Sun_coordinates[j + 1].X;
                            Sun_coordinates[j + 1].X = Sun_coordinates[j].X;
                            Sun_coordinates[j].X = temp_for_swap;
                            temp_for_swap = Sun_coordinates[j + 1].Y;
                            Sun_coordinates[j + 1].Y = Sun_coordinates[j].Y;
                            Sun_coordinates[j].Y = temp_for_swap;
                        }
                    }
                }

                // A cardinal spline through the sorted points, in the orange pen, traces the Sun's
                // yearly path across the window.
                g.DrawCurve(p, Sun_coordinates);
            }


            /// calculates the precessed position of the source and draws it on the map,
            /// log_string gets a message if the source is outside the map
            private static void DrawSources(Bitmap bmp, Graphics g, Font boldTimesFont,
                int X_Screen, int Y_Screen, float AlphaCenter, Source.Source_workpiece sourse,
                DateTime date, double alphaSize, double deltaMin, double deltaMax, double deltaSize, out string log_string)
            {
                // X stays null when the source cannot be placed, and a null X is what keeps the
                // dot from being drawn.
                int? X_elem_centr_point = null; 
                int Y_centr_point = 0;

                // Catalogue coordinates are turned into seconds: right ascension in seconds of
                // time from hours, minutes and seconds, and declination in arcseconds from
                // degrees, minutes and seconds. These go to Precess with epoch 1950 and the
                // observation year; its success flag and message are not inspected here.
                double a_sec = sourse.A_h * 3600 + sourse.A_m * 60 + sourse.A_s;
                double d_sec = sourse.D_degrees * 3600 + sourse.D_min * 60 + sourse.D_s;

                double a_sec_precessed, d_sec_precessed;
                bool inGood_hours;
                string mistake_information;
                Astrometry.Precess(a_sec, d_sec, 1950, date.Year, out a_sec_precessed, out d_sec_precessed, out inGood_hours, out mistake_information);
                // Precessed right ascension back in hours, to compare with the hour window below.
                double a_h_precessed = a_sec_precessed / 3600;

                log_string = "";
                // Horizontal scale truncated to whole pixels per hour, 150 for the 2400-pixel,
                // 16-hour map.
                int a_screen_size = (int)(X_Screen / alphaSize);
                // Same declination mapping as DrawAxis, 20 pixels per degree from the zero line at
                // 650 on the map Map_draw builds, so 10 degrees lands at y = 450.
                Y_centr_point = (int)(50 + (int)((Y_Screen) * deltaMax / deltaSize) - d_sec_precessed / 3600 * Y_Screen / deltaSize);

                bool firstcase = false;
                
                bool need_to_substrat_24 = false;
                // When the window's right edge passes 24h, sources with small right ascension
                // belong on its right side.
                if (AlphaCenter + alphaSize / 2 > 24)
                    need_to_substrat_24 = true;
                double a_range_start = AlphaCenter - alphaSize / 2;
                double first_case_temp = 0;
                // A negative start is wrapped into 0..24 and its magnitude kept, so sources just
                // after 0h can be measured from the original negative start. Example: AlphaCenter
                // 3 gives start -5, stored as 19 with first_case_temp 5; a source at 21h gets
                // offset 2*150 = 300, and one at 2h gets (5+2)*150 = 1050.
                if (a_range_start < 0)
                {
                    firstcase = true;
                    first_case_temp = Math.Abs(a_range_start);
                    a_range_start += 24;
                }
                if (a_h_precessed >= a_range_start)
                {
                    X_elem_centr_point = (int)((a_h_precessed - a_range_start) * a_screen_size);
                }
                // Wrap past 24h, for example: AlphaCenter 20 gives start 12, and a source at 3h is
                // placed at (24-12+3)*150 = 2250. When neither wrap applies, the source lies left
                // of the window, only the message is set, and no dot is drawn.
                if (a_h_precessed < a_range_start)
                {
                    if (firstcase)
                    {
                        X_elem_centr_point = (int)((first_case_temp + a_h_precessed) * a_screen_size);
                    }
                    else if (need_to_substrat_24)
                    {
                        X_elem_centr_point = (int)((24 - a_range_start + a_h_precessed) * a_screen_size);
                    }
                    else log_string = "Прямое восхождение источника " + sourse.Name + " равное " + a_h_precessed.ToString("f3") + "h меньше минимального для картинки " + a_range_start.ToString("f3") + " h";
                }
                // The right-edge test uses the offset before the 50-pixel margin is added, so it
                // compares against the plot width X_Screen.
                if (X_elem_centr_point.HasValue)
                    if (X_elem_centr_point > X_Screen)
                    {
                        log_string = "Прямое восхождение источника " + sourse.Name + " равное " + a_h_precessed.ToString("f3") + "h больше максимального для картинки " + (a_range_start + alphaSize).ToString("f3") + " h";
                    }

                int x_centr = 50;
                if (X_elem_centr_point.HasValue)
                {
                    // The 12-pixel red dot is centred by subtracting 6 from both coordinates after
                    // the margin is added.
                    X_elem_centr_point = x_centr + X_elem_centr_point;
                    g.FillEllipse(Brushes.Red, X_elem_centr_point.Value - 6f, Y_centr_point - 6, 12, 12);
                }
            }

            /// for every day folder in C:\velocities draws the map with the Sun and the sources
            /// which culminated before the Dst fall and saves it as JPG, problems are written to log.txt
            internal static void Map_draw(out bool there_are_problems)
            {
                // All problems are collected in memory and written to log.txt only at the end, so
                // the log covers this run alone.
                there_are_problems = false;
                List<string> log = new List<string>();
                bool success;
                string mistake_information;
                // 80 degrees in arc seconds
                double max_elongation_sec = 288000;
                string results_folder = "C:\\velocities";
                // The Sun data folder is looked up under the current working directory, not under
                // the results folder.
                DirectoryInfo sun_folder = new DirectoryInfo(Directory.GetCurrentDirectory().ToString() + "\\Sun 2011-2012");
                FileInfo[] sun_files;
                StreamWriter log_writer;
                bool stop = false;
                // Without the Sun folder no map is drawn, but the log file is still written below.
                if (!sun_folder.Exists)
                {
                    there_are_problems = true;
                    log.Add("В текущей папке не найдена поддиректория Sun 2011-2012");
                }
                else
                {
                    sun_files = sun_folder.GetFiles();
                    DirectoryInfo results_directory = new DirectoryInfo(results_folder);
                    // Walks every month folder and every day folder inside it; only day folders
                    // that hold the culminated-sources subfolder get a map.
                    foreach (DirectoryInfo month_folder in results_directory.GetDirectories())
                    {
                        foreach (DirectoryInfo day_folder in month_folder.GetDirectories())
                        {
                            string culminated_folder = day_folder.FullName + "\\Кульминировавшие до падения Dst";
                            if (new DirectoryInfo(culminated_folder).Exists)
                            {
                                string[] source_lines;
                                FileInfo[] month_files = month_folder.GetFiles();
                                string sources_file_name = "";
                                // The day of month is read from characters 3 and 4 of the day
                                // folder name, so a name such as abc05 gives 5. A failed parse is
                                // logged and breaks out of the day loop, and stop then ends the
                                // month loop too.
                                string day_string = day_folder.Name.Substring(3, 2);
                                int day = 0;
                                int month = 0;
                                int year = 0;
                                try
                                {
                                    day = int.Parse(day_string);
                                }
                                catch
                                {
                                    there_are_problems = true;
                                    log.Add("Подстроку '" + day_string + "', выделенную из имени '" + day_folder.Name + "', не удалось преобразовать в день");
                                    stop = true;
                                    break;
                                }
                                // Month and year come from the first .txt file in the month folder
                                // whose name, split at underscores and dots, starts with sources;
                                // a name of the form sources_MM_YYYY.txt gives month MM and year
                                // YYYY.
                                foreach (FileInfo file in month_files)
                                {
                                    if (file.Extension != ".txt") continue;
                                    char[] separators = new char[] { '_', '.' };
                                    string[] name_parts = file.Name.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                                    if (name_parts[0] == "sources")
                                    {
                                        sources_file_name = file.Name;
                                        month = int.Parse(name_parts[1]);
                                        year = int.Parse(name_parts[2]);
                                        break;
                                    }
                                }
                                // Every error that sets stop breaks out of the day loop and then
                                // out of the month loop below it, so later days and months are not
                                // processed.
                                if (sources_file_name == "")
                                {
                                    there_are_problems = true;
                                    log.Add("В папке " + month_folder.FullName + " не найден файл sources_мм_гггг.txt");
                                    stop = true;
                                    break;
                                }
                                // The date has a zero time of day, and DrawSun and the later
                                // lookup match Sun entries against it exactly.
                                DateTime date = new DateTime(year, month, day);
                                string sources_path = month_folder.FullName + "\\" + sources_file_name;
                                List<string> sun_messages;
                                bool sun_problems;
                                // The Sun data is built again for every day folder, from all Sun
                                // files and this day's year; problems are logged, but only a
                                // failure to read any file halts the walk.
                                Sun_djuring_year sun = new Sun_djuring_year(date.Year, sun_files, out success, out sun_problems, out sun_messages);
                                if (sun_problems)
                                {
                                    there_are_problems = true;
                                    log.Add("При считывании файлов Sun возникли проблемы:");
                                    foreach (string message in sun_messages)
                                    {
                                        log.Add(message);
                                    }
                                    log.Add("");
                                    if (!success)
                                    {
                                        log.Add("Не прочитано ни одного файла Sun");
                                        stop = true;
                                        break;
                                    }
                                }
                                // The whole sources file is read into lines here, and each
                                // culminated source is later matched against them.
                                Servis.Reading_of_files(sources_path, out source_lines, out success, out mistake_information);
                                if (!success)
                                {
                                    there_are_problems = true;
                                    log.Add("При чтении файла " + sources_path + " произошла ошибка:");
                                    log.Add(mistake_information);
                                    stop = true;
                                    break;
                                }
                                string[] culminated_lines;
                                Servis.Reading_of_files(culminated_folder + "\\Кульминировавшие до падения Dst.txt", out culminated_lines, out success, out mistake_information);
                                // An unreadable culminated list is only logged; this day gets no
                                // image and the walk moves on to the next day.
                                if (!success)
                                {
                                    log.Add(mistake_information);
                                    log.Add("");
                                }
                                else
                                {
                                    // The plot is 2400 by 800 pixels plus 50-pixel margins, giving
                                    // a 2500 by 900 bitmap. With the fixed 16-hour width and the
                                    // declination range -10..30 (size 40), this gives 150 pixels
                                    // per hour and 20 per degree.
                                    double delta_size = 40;
                                    int x_screen = 2400;
                                    int y_screen = (int)delta_size * 20;
                                    Bitmap bmp = new Bitmap(x_screen + 100, y_screen + 100, PixelFormat.Format24bppRgb);
                                    Graphics g = Graphics.FromImage(bmp);
                                    g.FillRectangle(Brushes.White, 0, 0, x_screen + 100, y_screen + 100);
                                    Pen pen = new Pen(Color.Yellow);
                                    pen.Width = 25;
                                    Font bold_times_font = new Font("Times New Roman", 25, FontStyle.Bold);
                                    float alpha_center;
                                    // DrawSun must come first, because its alpha_center output is
                                    // the horizontal centre passed to DrawAxis and DrawSources. A
                                    // failure is logged, and drawing continues with alpha_center
                                    // at 0.
                                    DrawSun(bmp, g, bold_times_font, pen, x_screen, y_screen, date, sun, out alpha_center, 16, -10, 30, delta_size, out success, out mistake_information);
                                    if (!success)
                                    {
                                        log.Add("При рисовании картинки за " + date.ToLongDateString() + " возникли проблемы: ");
                                        log.Add(mistake_information);
                                        log.Add("");
                                    }
                                    // Blanks everything below the frame bottom at 50 + 800 before
                                    // the axes are drawn, so parts of the Sun disk or track below
                                    // the frame are removed while the axis labels drawn afterwards
                                    // are kept.
                                    g.FillRectangle(Brushes.White, 0, y_screen + 51, x_screen + 100, y_screen + 100);
                                    DrawAxis(bmp, g, bold_times_font, pen, x_screen, y_screen, date.ToLongDateString(), alpha_center, 16, -10, 30, delta_size);
                                    // The Sun's position is looked up again and converted from
                                    // hours and degrees to seconds of time and arcseconds for the
                                    // elongation calculation.
                                    double sun_a_sec = 0;
                                    double sun_d_sec = 0;
                                    success = false;
                                    foreach (Sun_djuring_year.Solar_coordinates_in_this_day day_coordinates in sun.Solar_coordinates_in_this_day_collection)
                                    {
                                        if (day_coordinates.date == date)
                                        {
                                            sun_a_sec = day_coordinates.a_Sun_h * 3600;
                                            sun_d_sec = day_coordinates.d_Sun_g * 3600;
                                            success = true;
                                            break;
                                        }
                                    }
                                    // Without the Sun's position no sources are placed and the
                                    // bitmap is not saved.
                                    if (!success)
                                    {
                                        there_are_problems = true;
                                        log.Add("В файлах Sun не найдена дата " + date.ToLongDateString());
                                        log.Add("");
                                    }
                                    else
                                    {
                                        char[] tab = new char[] { '\t' };
                                        foreach (string line in culminated_lines)
                                        {
                                            // The first tab-separated field of each non-empty line
                                            // is the source name; only names starting with B are
                                            // mapped, and other lines are skipped without a log
                                            // entry.
                                            if (line == "") continue;
                                            string source_name = line.Split(tab, StringSplitOptions.RemoveEmptyEntries)[0];
                                            if (source_name[0] != 'B') continue;
                                            bool source_found = false;
                                            Source.Source_workpiece workpiece = default(Source.Source_workpiece);
                                            // Linear scan that parses lines of the sources file
                                            // until a successfully parsed line has the same name;
                                            // the matching workpiece stays in the variable after
                                            // the break.
                                            foreach (string source_line in source_lines)
                                            {
                                                workpiece = new Source.Source_workpiece(source_line);
                                                if (workpiece.Workpiece_is_sucesfully_maked && workpiece.Name == source_name)
                                                {
                                                    source_found = true;
                                                    break;
                                                }
                                            }
                                            if (!source_found)
                                            {
                                                there_are_problems = true;
                                                log.Add("Источник " + source_name + " не был найден в файле sources.txt");
                                                log.Add("");
                                                continue;
                                            }
                                            // Coordinates are converted to seconds the same way as
                                            // in DrawSources, then precessed from 1950 to the
                                            // observation year for the elongation test;
                                            // DrawSources repeats the precession for placement.
                                            double source_a_sec = workpiece.A_h * 3600 + workpiece.A_m * 60 + workpiece.A_s;
                                            double source_d_sec = workpiece.D_degrees * 3600 + workpiece.D_min * 60 + workpiece.D_s;
                                            double source_a_sec_precessed, source_d_sec_precessed;
                                            Astrometry.Precess(source_a_sec, source_d_sec, 1950, date.Year, out source_a_sec_precessed, out source_d_sec_precessed, out success, out mistake_information);
                                            if (!success)
                                            {
                                                there_are_problems = true;
                                                log.Add("При расчете прецессии источника " + workpiece.Name + " " + workpiece.Coordinates_for_print + " произошла ошибка:");
                                                log.Add(mistake_information);
                                                log.Add("");
                                                continue;
                                            }
                                            double elongation = Astrometry.Elongation_sec(source_a_sec_precessed, source_d_sec_precessed, sun_a_sec, sun_d_sec, out success, out mistake_information);
                                            // A failure is logged only when the returned
                                            // elongation is also above 0.1; otherwise the value
                                            // goes on to the limit test, and only sources closer
                                            // to the Sun than 80 degrees are drawn.
                                            if (!success && elongation > 0.1)
                                            {
                                                there_are_problems = true;
                                                log.Add("При вычислении элонгации источника " + workpiece.Name + " " + workpiece.Coordinates_for_print + " на " + date.ToLongDateString() + " возникли проблемы:");
                                                log.Add(mistake_information);
                                                log.Add("");
                                            }
                                            else if (elongation < max_elongation_sec)
                                            {
                                                // Each drawn source adds one red dot to the shared
                                                // bitmap; the window values passed here must match
                                                // those given for the Sun and axes so that the dot
                                                // lines up with them.
                                                DrawSources(bmp, g, bold_times_font, x_screen, y_screen, alpha_center, workpiece, date, 16, -10, 30, delta_size, out mistake_information);
                                            }
                                        }
                                        // The image is saved once per day, after all sources,
                                        // inside the culminated folder; the file name carries the
                                        // date in the current culture's long date format.
                                        bmp.Save(culminated_folder + "\\" + date.ToLongDateString() + "_elong_to_80_degrees.JPG", ImageFormat.Jpeg);
                                    }
                                }
                            }
                        }
                        // Checked after each month so that a stop raised inside the day loop also
                        // ends the month loop.
                        if (stop) break;
                    }
                }
                // log.txt is created in the current directory and overwritten on each run, even
                // when there were no problems.
                log_writer = new StreamWriter("log.txt");
                foreach (string line in log)
                {
                    log_writer.WriteLine(line);
                }
                log_writer.Close();
            }
        }
 //////////////////////
 /// END OF MAPS
 ////////////////////


    }
}
