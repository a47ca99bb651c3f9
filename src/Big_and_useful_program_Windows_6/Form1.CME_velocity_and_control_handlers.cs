/*
 * Holds Form1 logic for three jobs, plus handlers that keep the mode controls consistent.
 * MNK_velocity walks a fixed folder tree, reads a tab-separated velocity table in each
 * "outrunning" folder, fits lines and writes their intersections beside the input.
 * Arrival_predicition_1au_min_sin_e_on_V joins flare records from fluers.txt with coordinates from
 * sources.txt and writes predicted times to out.txt. Workpiece_collection_from_string_array parses
 * source lines in the format chosen by the cutting radio buttons and the name checkbox. Both batch
 * methods overwrite log.txt in the working directory on every run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;
using System.Text.RegularExpressions;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        #region
        /// <summary>
        /// The three cutting_from_* buttons choose how Workpiece_collection_from_string_array reads
        /// a line: alpha and delta picks coordinates, and either of the others picks the date and
        /// width layout.
        /// </summary>
        private RadioButton RK16_radioButton;
        private RadioButton CME_tracing_radioButton;
        private RadioButton cutting_from_alpha_and_delta_radioButton;
        private RadioButton cutting_from_ready_array_radioButton;
        private RadioButton cutting_from_culmination_point_and_beam_number_radioButton;

        private Button cutting_from_ready_array_help_button;
        private Button source_list_format_help_button;

        private Label year_description_label;
        private TextBox coordinate_year_textBox;

        private Label coordinate_description_label;

        /// <summary>
        /// When checked, this enables Size_and_turbulence_index_groupBox and refills its list from
        /// the theoretical spectra folder; when cleared, it only disables the group.
        /// </summary>
        private CheckBox Size_and_turbulence_index_checkBox;
        private GroupBox Size_and_turbulence_index_groupBox;

        private Label Angle_size_or_turbulence_label;
        private RadioButton Angle_size_radioButton;
        private GroupBox Data_selector_groupBox;
        /// <summary>
        /// When checked, every source line is read with a leading name column, so all later column
        /// indexes move right by one.
        /// </summary>
        private CheckBox source_name_checkBox;

        private RadioButton Manual_file_selector_radioButton;
        private ListBox Band_number_listBox;
        private Label Band_number_label;
        internal RadioButton Standart_way_radioButton;
        private ListBox Angle_size_or_turbulence_parameter_listBox;

        #endregion
        
        /// <summary>
        /// The outer loop visits each folder under C:\velocities, then each subfolder, and works
        /// only where that subfolder holds an "outrunning" folder. A failed read is logged and that
        /// folder is skipped, but there_are_problems stays false for it. A length mismatch between
        /// x and y does set there_are_problems.
        /// </summary>
        private void MNK_velocity(out bool there_are_problems)
        {
            there_are_problems = false;
            //Directory that we are observing

            string dirname = @"C:\velocities";

            List<string> log = new List<string>();

            DirectoryInfo dirinfo = new DirectoryInfo(dirname);
            var next_level_directory = dirinfo.GetDirectories();

            bool find_problem;
            string problem;

            foreach (var data in next_level_directory)
            {
                var next_next_level_directory = data.GetDirectories();
                foreach (var source in next_next_level_directory)
                {
                    string next_next_level_directory_name = source.FullName + "\\outrunning";
                    if (new DirectoryInfo(next_next_level_directory_name).Exists)
                    {
                        string[] velocities_from_file;
                        // Judging by the branch below, find_problem is true when the read
                        // succeeded, and on failure problem holds the message to log.
                        Servis.Reading_of_files(next_next_level_directory_name + @"\velocities_outrunning.txt", out velocities_from_file, out find_problem, out problem);
                        if (!find_problem)
                        {
                            log.Add(problem);
                            log.Add("");
                        }
                        else
                        {
                            // Finds the header row: the first row with at least seven
                            // tab-separated fields whose sixth field is "упреждение". Data parsing
                            // starts on the next row.
                            char[] delimiters = { '\t' };
                            int header_string_number = 0;
                            List<string> stations = new List<string>();
                            for (int i = 0; i < velocities_from_file.Length; i++)
                            {
                                string[] splitted_string = velocities_from_file[i].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                                if (splitted_string.Length >= 7 && splitted_string[5] == "упреждение")
                                {
                                    header_string_number = i + 1;
                                    // Station columns run from index 6 to the second-to-last
                                    // field, so the last header field is not a station. Each
                                    // station name is the last space-separated word of its header
                                    // cell, so "мощность XYZ" gives "XYZ".
                                    for (int j = 6; j < splitted_string.Length - 1; j++)
                                    {
                                        string[] splitted_str = splitted_string[j].Split(' ');
                                        stations.Add(splitted_str[splitted_str.Length - 1]);
                                    }
                                    break;
                                }
                            }
                            List<double> elongations = new List<double>();
                            List<double> velocities_scintillation_elongation = new List<double>();
                            // Each station gets its own list of values, and this array is indexed
                            // the same way as the stations list.
                            List<double>[] velocities_scintillation_power = new List<double>[stations.Count];
                            for (int i = 0; i < velocities_scintillation_power.Length; i++)
                            {
                                velocities_scintillation_power[i] = new List<double>();
                            }
                            // If no header row was found, header_string_number stays 0 and
                            // stations is empty. Every row is then tried as data, but only
                            // elongation and velocity are collected.
                            for (int i = header_string_number; i < velocities_from_file.Length; i++)
                            {
                                string[] splitted_string = velocities_from_file[i].Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                                try
                                {
                                    // Rows labelled "среднее" or "медианное" hold summary values
                                    // and are left out of the fit.
                                    if (splitted_string[0] == "среднее" || splitted_string[0] == "медианное")
                                    {
                                        continue;
                                    }
                                    // Columns are read positionally: index 1 is elongation, index
                                    // 4 is velocity, and index 6 onward are station values in
                                    // header order.
                                    double velocity = double.Parse(splitted_string[4]);
                                    double elongation = double.Parse(splitted_string[1]);
                                    // All values of a row are parsed before any list is touched,
                                    // so a row either goes into every list or, through the catch,
                                    // into none. This keeps the x and y arrays the same length.
                                    double[] powers = new double[velocities_scintillation_power.Length];
                                    for (int j = 0; j < velocities_scintillation_power.Length; j++)
                                    {
                                        powers[j] = double.Parse(splitted_string[6 + j]);
                                    }
                                    velocities_scintillation_elongation.Add(velocity);
                                    elongations.Add(elongation);
                                    for (int j = 0; j < velocities_scintillation_power.Length; j++)
                                    {
                                        velocities_scintillation_power[j].Add(powers[j]);
                                    }
                                }
                                catch
                                {

                                }
                            }

                            if (elongations.Count != 0)
                            {
                                double[] x = elongations.ToArray();
                                List<string> result_string = new List<string>();
                                double[] y = velocities_scintillation_elongation.ToArray();
                                double scint_elong_kk;
                                double scint_elong_b;
                                // The returned kk and b are used below as slope and intercept, so
                                // y = kk·x + b.
                                Data_processing.MNK_linear(x, y, out scint_elong_kk, out scint_elong_b);

                                result_string.Add("Скорость 'мерцания-Dst' от элонгации:");
                                result_string.Add("kk = " + (scint_elong_kk).ToString());
                                result_string.Add("b = " + (scint_elong_b).ToString());
                                result_string.Add("");


                                for (int i = 0; i < stations.Count; i++)
                                {
                                    y = velocities_scintillation_power[i].ToArray();
                                    if (x.Length != y.Length)
                                    {
                                        there_are_problems = true;
                                        log.Add("Длины массивов х и у не совпадают");
                                        continue;
                                    }
                                    Data_processing.MNK_linear(x, y, out double kk, out double b);
                                    // This is where the station line y = kk·x + b meets the
                                    // reference velocity line. For example, kk=2, b=100 against
                                    // reference kk=1, b=300 gives Xt=(100−300)/(1−2)=200 and
                                    // Yt=2·200+100=500.
                                    double Xt = (b - scint_elong_b) / (scint_elong_kk - kk);
                                    double Yt = kk * Xt + b;

                                    result_string.Add("Скорость '" + "рентген-мерцания" + "' по " + stations[i] + " от элонгации:");
                                    result_string.Add("kk = " + (kk).ToString());
                                    result_string.Add("b = " + (b).ToString());
                                    result_string.Add("Пересечение на элонгации " + Xt.ToString("f1") + " градусов и скорости " + Math.Round(Yt) + " км/с");
                                    result_string.Add("");
                                }
                                // Writes "Прямые и пересечения.txt" in the same outrunning folder,
                                // replacing any earlier file of that name.
                                StreamWriter outstream_of_velocities = new StreamWriter(next_next_level_directory_name + @"\" + "Прямые и пересечения" + ".txt");
                                foreach (var velocity_on_outrunning in result_string)
                                {
                                    outstream_of_velocities.WriteLine(velocity_on_outrunning);

                                }
                                outstream_of_velocities.Close();
                            }
                        }
                    }
                }
            }
            #region
            // log.txt goes to the current working directory and is overwritten on each run.
            StreamWriter outstream = new StreamWriter("log.txt");
            foreach (var log_string in log)
            {
                outstream.WriteLine(log_string);
            }
            outstream.Close();
            #endregion
        }
        /// <summary>
        /// For each flare line, this finds the named source, precesses its 1950 coordinates to the
        /// event year, and finds when it crosses a fixed sidereal time. It then adds a travel delay
        /// built from elongation and speed. Predictions go to out.txt only when both input files
        /// were read. log.txt is always rewritten.
        /// </summary>
        private void Arrival_predicition_1au_min_sin_e_on_V(out bool there_are_problems)
        {
            there_are_problems = false;
            List<string> log = new List<string>();

            Servis.Reading_of_files("fluers.txt", out var flues_from_String,
                out var temp_bool, out var temp_string);
            // As with the other read, a false flag means the read failed, and temp_string holds
            // the reason.
            if (!temp_bool)
            {
                there_are_problems = true;
                log.Add(temp_string);
            }
            else
            {
                // These three values are used as hours, minutes and seconds of one fixed sidereal
                // time, 8:00:00, which is 28800 s, despite their names.
                double higth = 8;
                double lat = 00;
                double lst = 00;

                Servis.Reading_of_files("sources.txt", out var sources_string, out temp_bool, out temp_string);
                if (!temp_bool)
                {
                    there_are_problems = true;
                    log.Add("При чтении файла sources.txt произошла ошибка:");
                    log.Add(temp_string);
                }
                else
                {
                    List<string> out_data = new List<string>();
                    foreach (var fluer_from_String in flues_from_String)
                    {
                        // Lines the Fluer constructor rejects are skipped. Only non-empty ones are
                        // logged, so blank lines pass silently.
                        var fluer = new Fluer(fluer_from_String, out temp_bool);
                        if (!temp_bool)
                        {
                            if (fluer_from_String != "")
                                log.Add("Строка вида'" + fluer_from_String + "' не обработана");
                            continue;
                        }

                        // Splitting on spaces, tabs and colons breaks clock times into separate
                        // tokens. The fixed indexes below depend on that token layout.
                        char[] delimiters = { ' ', '\t', ':' };

                        // День месяц год
                        var splitted_string = fluer_from_String.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                        double inner_x = 0d;
                        double inner_y = 0d;
                        string source_name = "";
                        DateTime date_on_earth = new DateTime();
                        try
                        {
                            // Token layout: 9, 10 and 11 are day, month and year, 13 is the source
                            // name, 15 is speed, and 17 is elongation in degrees. Any missing or
                            // unparsable token sends the whole line to the log.
                            var _day = splitted_string[9];
                            var _month = splitted_string[10];
                            var _year = splitted_string[11];

                            date_on_earth = new DateTime(int.Parse(_year), int.Parse(_month), int.Parse(_day));

                            source_name = splitted_string[13];

                            inner_y = double.Parse(splitted_string[15]);
                            inner_x = double.Parse(splitted_string[17]);
                        }
                        catch
                        {
                            log.Add("Строка");
                            log.Add(fluer_from_String);
                            log.Add("не обработана");
                            continue;
                        }
                        DateTime date_on_sun = date_on_earth;
                        date_on_sun.AddDays(1);

                        bool find_source = false;
                        Source.Source_workpiece source = new Source.Source_workpiece();
                        // The first successfully built entry in sources.txt whose Name equals the
                        // token is used. Entries that fail to build are passed over.
                        foreach (var bsa_source in sources_string)
                        {
                            source = new Source.Source_workpiece(bsa_source);
                            if (source.Workpiece_is_sucesfully_maked)
                            {
                                if (source.Name == source_name)
                                {
                                    find_source = true;
                                    break;
                                }
                            }
                        }
                        if (!find_source)
                        {
                            there_are_problems = true;
                            log.Add("При обработке данных за " + date_on_sun.ToLongDateString() + " возникла проблема:");
                            log.Add("Источник " + source_name + " не был найден в файле sources.txt");
                            log.Add("");
                            continue;
                        }

                        // Right ascension goes in as seconds of time (h·3600 + m·60 + s), and
                        // declination as arcseconds (deg·3600 + min·60 + s). Both are moved from
                        // epoch 1950 to the event year.
                        Astrometry.Precess(
                            source.A_h * 3600 + source.A_m * 60 + source.A_s,
                            source.D_degrees * 3600 + source.D_min * 60 + source.D_s,
                            1950, date_on_sun.Year, out double new_ra, out double new_dec, out temp_bool, out temp_string);
                        if (!temp_bool)
                        {
                            there_are_problems = true;
                            log.Add("При вычислении координат источника " + source.Name + " на " + date_on_sun.Year + " г. произошла ошибка:");
                            log.Add(temp_string);
                            log.Add("Произведен переход к следующему источнику");
                            log.Add("");
                            continue;
                        }

                        // Gets the Moscow solar clock time that matches the fixed sidereal time on
                        // that date. Near a sidereal-day boundary two answers can exist; the
                        // primary one is used, and the ambiguity is logged.
                        Astrometry.Moscow_Solar_Time_From_Star_Time(date_on_sun, higth, lat, lst,
                            out double solar_to_star_hours, out double solar_to_star_minutes, out double solar_to_star_seconds, 
                            out bool solar_to_star_ambiguity,
                            out double? solar_to_star_hours2, out double? solar_to_star_minutes2, out double? solar_to_star_seconds2,
                            out temp_bool, out temp_string);
                        if (!temp_bool)
                        {
                            there_are_problems = true;
                            log.Add("При попытке вычислить московское время в " + higth + " " +  lat + " " + lst + " звездного времени " + 
                                date_on_sun.Day + " " + date_on_sun.Month + " " + date_on_sun.Year + " произошла ошибка:");
                            log.Add(temp_string);
                            log.Add("Произведен переход к следующему источнику");
                            log.Add("");
                            continue;
                        }
                        else
                        {
                            if(solar_to_star_ambiguity)
                            {
                                there_are_problems = true;
                                log.Add("При попытке вычислить московское время в " + higth + " " + lat + " " + lst + 
                                    " звездного времени " + date_on_sun.Day + " " + date_on_sun.Month + " " + date_on_sun.Year + 
                                    " обнаружена неоднозначность, связанная с границей звездных суток");
                                log.Add("Основным считается значение " + solar_to_star_hours + " " + solar_to_star_minutes + " " + solar_to_star_seconds);
                                log.Add("Добавочное значение " + solar_to_star_hours2 + " " + solar_to_star_minutes2 + " " + solar_to_star_seconds2 + " игнорируется");
                                log.Add("");
                            }

                            //Расчет разницы звездного времени между заданным моментом и прямым восхождением источника
                            double now_time_in_sec = higth * 3600 + lat * 60 + lst;

                            double star_time_diff_in_sec = 0;
                            // The wait from the fixed sidereal time to the source's precessed
                            // right ascension wraps over 86400 s. For example, ra=3600 gives
                            // 86400−28800+3600=61200 s. When the two are equal, the difference
                            // stays 0.
                            if (new_ra > now_time_in_sec)
                            {
                                star_time_diff_in_sec = new_ra - now_time_in_sec;
                            }
                            if (new_ra < now_time_in_sec)
                            {
                                star_time_diff_in_sec = 1440 * 60 - now_time_in_sec + new_ra;
                            }

                            //Далее нужно перейти к солнечному времени
                            double solar_diff_in_sec = star_time_diff_in_sec / 1.0027379;

                            // Date_on_sun still holds midnight of the parsed date, so these
                            // additions set it to the solar clock time of the reference sidereal
                            // moment.
                            date_on_sun = date_on_sun.AddHours(solar_to_star_hours);
                            date_on_sun = date_on_sun.AddMinutes(solar_to_star_minutes);
                            date_on_sun = date_on_sun.AddSeconds(solar_to_star_seconds);

                            //Далее к этому моменту нужно припространить разницу в сутках.
                            var start_scintilation_time = date_on_sun.AddSeconds(solar_diff_in_sec);

                            // Elongation in degrees becomes radians. The delay is 1.5e8·(1−sin
                            // θ)/speed seconds, where 1.5e8 km is about 1 au. For example, θ=30°
                            // and speed 500 give 1.5e8·0.5/500 = 150000 s, about 41.7 h.
                            double teta = inner_x * Math.PI / 180;
                            
                            double an_extra_time_in_sec_to_scintilation = 150*Math.Pow(10,6)*(1-Math.Sin(teta))/inner_y;

                            // The crossing time, labelled msk in the output, is moved back four
                            // hours before the delay is added. The result is written with the
                            // label UT.
                            DateTime time_when_flash_earth = start_scintilation_time.AddHours(-4);
                            DateTime time_when_scintilation_earth = time_when_flash_earth.AddSeconds(an_extra_time_in_sec_to_scintilation);

                            out_data.Add("Вспышка: " + fluer.fluer_class + " " + fluer.Fluer_datetime_msk.ToString()
                                + " источник: " + source_name + " замерцал, msk: " + start_scintilation_time.ToString()
                                + " элонгация: " + inner_x.ToString("f1") + " скорость: " + inner_y 
                                + " время прибытия, UT: " + time_when_scintilation_earth.ToString());
                        }
                    }
                    // out.txt in the working directory is replaced with one line per flare that
                    // was processed.
                    StreamWriter outstream = new StreamWriter("out.txt");
                    foreach (var log_string in out_data)
                    {
                        outstream.WriteLine(log_string);
                    }
                    outstream.Close();
                }
            }

            StreamWriter outstream2 = new StreamWriter("log.txt");
            foreach (var log_string in log)
            {
                outstream2.WriteLine(log_string);
            }
            outstream2.Close();
        }

        /// <summary>
        /// Turns raw lines into source workpieces, and silently drops any line that fails to parse.
        /// The layout depends on whether the alpha and delta mode is selected; every other mode
        /// uses the date layout. A leading name column is read only when source_name_checkBox is
        /// checked.
        /// </summary>
        private List<Source.Source_workpiece> Workpiece_collection_from_string_array(string[] arr)
        {
            //Использование точки в качестве разделителя, вместо запятой
            var format = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
            format.NumberDecimalSeparator = ".";


            List<Source.Source_workpiece> workpieces = new List<Source.Source_workpiece>();
            int index_name = 0;
            if (source_name_checkBox.Checked)
            {
                index_name = 1;
            }

            for (int i = 0; i < arr.Length; i++)
            {
                string name = "";
                string workpiece = arr[i];
                double A_h = 0d;
                double A_m = 0d;
                double A_s = 0d;

                double D_degrees = 0d;
                double D_min = 0d;
                double D_s = 0d;

                int year = 0;
                int month = 0;
                int day = 0;

                int half_width = 0;
                int half_height = 0;
                int half_width_of_thin_and_wide = 0;

                int? thin = null;
                int? medium = null;
                int? total = null;

                char[] delimiters = { ' ', '\t' };
                var splitted_string = workpiece.Split(delimiters, StringSplitOptions.RemoveEmptyEntries);
                if (cutting_from_alpha_and_delta_radioButton.Checked)
                {
                    try
                    {
                        if (source_name_checkBox.Checked)
                        {
                            name = splitted_string[0];
                        }

                        A_h = double.Parse(splitted_string[0 + index_name], format);
                        A_m = double.Parse(splitted_string[1 + index_name], format);
                        A_s = double.Parse(splitted_string[2 + index_name], format);

                        D_degrees = double.Parse(splitted_string[3 + index_name], format);
                        D_min = double.Parse(splitted_string[4 + index_name], format);
                        D_s = double.Parse(splitted_string[5 + index_name], format);

                        //Костыль под отрицательные числа
                        if (D_degrees < -1e-9 || D_s < -1e-9 || D_min < -1e-9)
                        {
                            D_degrees = -Math.Abs(D_degrees);
                            D_min = -Math.Abs(D_min);
                            D_s = -Math.Abs(D_s);
                        }

                        workpieces.Add(new Source.Source_workpiece(name, A_h, A_m, A_s, D_degrees, D_min, D_s));
                    }
                    catch
                    {
                        continue;
                    }
                }
                else
                {
                    try
                    {
                        if (source_name_checkBox.Checked)
                        {
                            name = splitted_string[0];
                        }

                        // In RK16 mode only the year and half_width at column 3 are read. The
                        // other modes also need month and day.
                        year = int.Parse(splitted_string[0 + index_name]);
                        if (BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16)
                        {
                            month = int.Parse(splitted_string[1 + index_name]);
                            day = int.Parse(splitted_string[2 + index_name]);
                            // The columns from half_height to total are optional. Parsing stops at
                            // the first missing or bad one, and fields read before that point keep
                            // their values.
                            try
                            {
                                half_height = int.Parse(splitted_string[4 + index_name]);
                                half_width_of_thin_and_wide = int.Parse(splitted_string[5 + index_name]);
                                thin = int.Parse(splitted_string[6 + index_name]);
                                medium = int.Parse(splitted_string[7 + index_name]);
                                total = int.Parse(splitted_string[8 + index_name]);
                            }
                            catch
                            {

                            }
                        }
                        // half_width is always required. If it fails, the outer catch drops the
                        // whole line.
                        half_width = int.Parse(splitted_string[3 + index_name]);

                        workpieces.Add(new Source.Source_workpiece(name, year, month, day, half_width, half_height, half_width_of_thin_and_wide, thin, medium, total));
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            return workpieces;
        }
        /// <summary>
        /// This handler and the other empty handlers below have no body and do nothing when their
        /// events fire.
        /// </summary>
        private void groupBox1_Enter(object sender, EventArgs e)
        {

        }
        private void label2_Click_1(object sender, EventArgs e)
        {

        }
        private void tabPage2_Click(object sender, EventArgs e)
        {

        }

        private void tabPage2_Click_1(object sender, EventArgs e)
        {

        }
        private void tabPage3_Click(object sender, EventArgs e)
        {

        }

        private void label2_Click_2(object sender, EventArgs e)
        {

        }

        private void Initial_directory_help_button_Click(object sender, EventArgs e)
        {

        }

        private void groupBox3_Enter(object sender, EventArgs e)
        {

        }

        private void Svertka_hepp_button_Click(object sender, EventArgs e)
        {

        }

        private void label10_Click(object sender, EventArgs e)
        {

        }
        private void button4_Click(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// Rebuilds the parameter list from subfolder names under
        /// Settings.way_to_theoretical_spectra_directory. If the path is empty or missing, or no
        /// subfolder matches, it shows a message and returns with the list left empty.
        /// </summary>
        internal void Angle_size_or_turbulence_parameter_listBox_Load()
        {
            Angle_size_or_turbulence_parameter_listBox.Items.Clear();
            string right_string = "";
            // The label text set here is the final one, even when the caller set it just before
            // this call.
            if (Angle_size_radioButton.Checked)
            {
                Angle_size_or_turbulence_label.Text = "Select the turbulence index";
                right_string = "n = 3.6 or, for example, n = 3.5. The numbers after 'n =' mean the available indices of turbulence. After the equal sign, there is a space";
            }
            else
            {
                Angle_size_or_turbulence_label.Text = "Select the angular size of the source in ''";
                right_string = "theta = 0.33 or, for example, theta = 0.35. The numbers after 'theta =' mean the angular dimensions available for selection. There are no spaces in the directory names.";
            }

            if (Settings.way_to_theoretical_spectra_directory == "")
            {
                MessageBox.Show("Select a folder with theoretical spectra. It should have subdirectories with a type name " + right_string);
                return;
            }
            if (!Directory.Exists(Settings.way_to_theoretical_spectra_directory))
            {
                MessageBox.Show("As the path to a folder with theoretical spectra, " + Settings.way_to_theoretical_spectra_directory + 
                    ". This directory does not exist.");
                return;
            }

            DirectoryInfo bsa_directory_we_are_looking_for = new DirectoryInfo(Settings.way_to_theoretical_spectra_directory);
            DirectoryInfo[] subdirectories = bsa_directory_we_are_looking_for.GetDirectories();
            List<string> right_subdirectories = new List<string>();
            foreach (DirectoryInfo subdirectory in subdirectories)
            {
                // Both patterns need at least two digits. "theta=0.33" matches, but "theta=5" does
                // not. The "n=" pattern needs a space after '=', so its captured value keeps that
                // leading space, as in " 3.6".
                Regex regex3 = new Regex(@"theta=\d+\.*\d+");
                Regex regex4 = new Regex(@"n= \d+\.*\d+");
                Match newMatch3 = null;
                // With Angle_size_radioButton checked, this looks for turbulence folders ("n= ");
                // otherwise it looks for angular size folders ("theta=").
                if (Angle_size_radioButton.Checked)
                {
                    newMatch3 = regex4.Match(subdirectory.Name);
                }
                else
                {
                    newMatch3 = regex3.Match(subdirectory.Name);
                }

                var result = newMatch3.ToString();

                if (newMatch3.Success)
                {
                    // The text after '=' in the match becomes the list item, for example "0.33"
                    // from "theta=0.33".
                    var splitted_string = result.Split('=');
                    right_subdirectories.Add(splitted_string[1]);
                }
            }
            if (right_subdirectories.Count == 0)
            {
                MessageBox.Show("In a folder with theoretical spectra, there should be a subdirectory with the name of the type \"+ s +\". No such subdirectories were found");
                return;
            }
            foreach (var subdirectory in right_subdirectories)
            {
                Angle_size_or_turbulence_parameter_listBox.Items.Add(subdirectory);
            }
            // When there is only one choice, it is preselected so the user need not click it.
            if (right_subdirectories.Count == 1)
            {
                Angle_size_or_turbulence_parameter_listBox.SelectedIndex = 0;
            }
        }
        private void Size_and_turbulence_index_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            if (Size_and_turbulence_index_checkBox.Checked)
            {
                Size_and_turbulence_index_groupBox.Enabled = true;
                if (Angle_size_radioButton.Checked)
                {
                    Angle_size_or_turbulence_label.Text = "Select the angular size of the source in ''";
                }
                else
                {
                    Angle_size_or_turbulence_label.Text = "Select the turbulence index";
                }
                Angle_size_or_turbulence_parameter_listBox_Load();
            }
            else
            {
                Size_and_turbulence_index_groupBox.Enabled = false;
            }
        }

        /// <summary>
        /// Acts only when RK16 becomes checked. It sets the global data type that
        /// Workpiece_collection_from_string_array reads, and it disables band selection. Unchecking
        /// changes nothing here.
        /// </summary>
        private void RK16_radioButton_CheckedChanged_1(object sender, EventArgs e)
        {
            if (RK16_radioButton.Checked)
            {
                BSA_parameters.choosed_data_type = BSA_parameters.Date_type.RK16;
                Band_number_label.Enabled = false;
                Band_number_listBox.Enabled = false;
                if (CME_tracing_radioButton.Checked)
                {
                    cutting_from_culmination_point_and_beam_number_radioButton.Enabled = true;
                }
            }
        }

        private void cutting_from_alpha_and_beam_number_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            //Изменение названия поля для введения координат.
            if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
            {
                Manual_file_selector_radioButton.Checked = true;
                Standart_way_radioButton.Enabled = false;
                source_list_format_help_button.Enabled = true;
                coordinate_description_label.Enabled = true;
                year_description_label.Enabled = true;
                coordinate_year_textBox.Enabled = true;
                Data_selector_groupBox.Enabled = true;
                cutting_from_ready_array_help_button.Enabled = false;
                source_name_checkBox.Enabled = true;

            }
        }

        private void cutting_from_alpha_and_delta_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if(cutting_from_alpha_and_delta_radioButton.Checked)
            {
                source_list_format_help_button.Enabled = true;
                coordinate_description_label.Enabled = true;
                year_description_label.Enabled = true;
                coordinate_year_textBox.Enabled = true;
                Data_selector_groupBox.Enabled = true;
                cutting_from_ready_array_help_button.Enabled = false;
                source_name_checkBox.Enabled = true;
                Standart_way_radioButton.Enabled = true;
            }
        }

        private void cutting_from_ready_array_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            // With a ready array there are no coordinates to type in, so the coordinate, year and
            // data selector inputs are disabled and only the ready-array help stays enabled.
            if (cutting_from_ready_array_radioButton.Checked)
            {
                source_list_format_help_button.Enabled = false;
                coordinate_description_label.Enabled = false;
                year_description_label.Enabled = false;
                coordinate_year_textBox.Enabled = false;
                Data_selector_groupBox.Enabled = false;
                cutting_from_ready_array_help_button.Enabled = true;
            }
        }

        private void Setting_reset_button_Click(object sender, EventArgs e)
        {

        }

        private void Svertka_hepp_button_Click_1(object sender, EventArgs e)
        {
            // Each click opens a new non-modal help window, so repeated clicks leave several open.
            Svertka_Help_Form formatform = new Svertka_Help_Form();
            formatform.Show();
        }

        private void Median_filter_help_button_Click_1(object sender, EventArgs e)
        {
            Median_filter_help_window new_help = new Median_filter_help_window();
            new_help.Show();
        }

        private void Size_and_turbulence_index_groupBox_Enter(object sender, EventArgs e)
        {

        }

        private void source_list_format_help_button_Click(object sender, EventArgs e)
        {
            Source_list_format_help_Form formatform = new Source_list_format_help_Form();
            // The help form highlights the label for the active mode. If neither of these two
            // modes is selected, its labels keep their designer state.
            if (cutting_from_alpha_and_delta_radioButton.Checked)
            {
                formatform.List_by_alpha_and_delta_label.Enabled = true;
                formatform.List_by_culnination_point_and_beam_number_label.Enabled = false;
            }
            if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
            {
                formatform.List_by_alpha_and_delta_label.Enabled = false;
                formatform.List_by_culnination_point_and_beam_number_label.Enabled = true;
            }
            formatform.Show();
        }
    }
    
}
