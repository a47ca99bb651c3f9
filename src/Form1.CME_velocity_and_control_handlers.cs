/*
 * Holds Form1 code for three jobs: fitting straight lines to velocity tables and intersecting
 * them, predicting when a flare's disturbance reaches Earth from a source's elongation and speed,
 * and turning lines of a source list into Source.Source_workpiece objects. Most of the remaining
 * methods are WinForms handlers that keep the form's controls consistent and store chosen paths in
 * Settings. The two computing methods read text files through Servis.Reading_of_files, report to a
 * caller-supplied log list and the out flag there_are_problems, and write plain-text results with
 * StreamWriter. Workpiece_collection_from_string_array reads source_name_checkBox, the
 * cutting-mode radio buttons and BSA_parameters.choosed_data_type, which the radio handlers below
 * set, so its column layout depends on the UI state when it is called.
 * Angle_size_or_turbulence_parameter_listBox_Load builds the theoretical-spectrum parameter list
 * from folder names, and the checkbox, radio and folder handlers call it again.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace bsaips
{
    partial class Form1
    {
        //Постороение прямых
        private void MNK_velocity(out bool there_are_problems, List<string> log)
        {
            // Walks every folder two levels below C:\velocities. Where an outrunning subfolder
            // holds velocities_outrunning.txt, it fits one line to the Dst velocities and one per
            // source column against elongation. It then writes their coefficients, and where each
            // source line crosses the Dst line, to 'Прямые и пересечения.txt' in that folder.
            // there_are_problems is set only when a source column and the elongation column differ
            // in length; files that fail to read are logged but do not set it.
            there_are_problems = false;
            // Fixed absolute root; if it does not exist, DirectoryInfo.GetDirectories throws
            // DirectoryNotFoundException, and nothing in this method catches it.
            string way = @"C:\velocities";
            string error;
            bool ok;
            DirectoryInfo dinf = new DirectoryInfo(way);
            DirectoryInfo[] Dirs = dinf.GetDirectories();
            // First level: grouping folders. Second level (inputDirs): one folder per observation,
            // each expected to contain an outrunning subfolder.
            foreach (DirectoryInfo dir in Dirs)
            {
                //Наблюдения
                DirectoryInfo[] inputDirs = dir.GetDirectories();
                foreach (DirectoryInfo inputDir in inputDirs)
                {
                    //Runs
                    string inputPath = inputDir.FullName + Path.DirectorySeparatorChar + "outrunning";
                    DirectoryInfo inDirInf = new DirectoryInfo(inputPath);
                    // Observations without an outrunning folder are skipped silently, with no log
                    // entry.
                    if (!inDirInf.Exists) continue;
                    string[] str;
                    Servis.Reading_of_files(inputPath + Path.DirectorySeparatorChar + "velocities_outrunning.txt", out str, out ok, out error);
                    if (!ok)
                    {
                        // A read failure adds the error and an empty separator line to the log,
                        // then moves on to the next observation.
                        log.Add(error);
                        log.Add("");
                        continue;
                    }
                    //определяем начало въезда и источники, через которые проезжает
                    char[] delim = { '\t' };
                    // The header row is recognised by the word 'упреждение' in its field at index
                    // 5, and data start on the row after it. If no such row exists, line stays 0
                    // and sources stays empty, so every row is tried as data and only the Dst line
                    // is fitted.
                    int line = 0;
                    List<string> sources = new List<string>();
                    List<double> x = new List<double>();
                    List<double> y = new List<double>();
                    List<double>[] lists;
                    for (int i = 0; i < str.Length; i++)
                    {
                        string tStr = str[i];
                        // RemoveEmptyEntries drops empty fields, so an empty cell shifts all later
                        // columns one place to the left.
                        string[] subStr = tStr.Split(delim, StringSplitOptions.RemoveEmptyEntries);
                        if (subStr.Length < 7) continue;
                        if (subStr[5] == "упреждение")
                        {
                            line = i + 1;
                            // Source names come from header fields at index 6 up to but not
                            // including the last field. Each name is the last space-separated word
                            // of its field, so a field 'по ABC' gives 'ABC'.
                            for (int j = 6; j < subStr.Length - 1; j++)
                            {
                                string[] sn = subStr[j].Split(' ');
                                sources.Add(sn[sn.Length - 1]);
                            }
                            break;
                        }
                    }
                    x = new List<double>();
                    y = new List<double>();
                    lists = new List<double>[sources.Count];
                    // lists[j] collects the values of source j, matching sources[j] and aligned
                    // index by index with x and y.
                    for (int i = 0; i < lists.Length; i++) lists[i] = new List<double>();
                    //Считываем данные
                    for (int i = line; i < str.Length; i++)
                    {
                        string[] subStr = str[i].Split(delim, StringSplitOptions.RemoveEmptyEntries);
                        try
                        {
                            // Summary rows that start with 'среднее' or 'медианное' are not data
                            // points. A row that is too short, or has a number that fails to
                            // parse, throws into the catch and is dropped.
                            if (subStr[0] == "среднее" || subStr[0] == "медианное") continue;
                            // Column 4 is the Dst velocity (y) and column 1 the elongation (x).
                            // double.Parse without a provider uses the current culture's decimal
                            // separator.
                            double yv = double.Parse(subStr[4]);
                            double xv = double.Parse(subStr[1]);
                            // All values of a row are parsed into vals before anything is added. A
                            // bad row therefore adds nothing to x, y or any list, and all of them
                            // keep the same length. Source j is read from column 6 + j.
                            double[] vals = new double[lists.Length];
                            for (int j = 0; j < lists.Length; j++) vals[j] = double.Parse(subStr[j+6]);
                            y.Add(yv);
                            x.Add(xv);
                            for (int j = 0; j < lists.Length; j++) lists[j].Add(vals[j]);
                        }
                        catch
                        {
                            continue;
                        }
                    }
                    // An observation with no usable data rows produces no output file.
                    if (x.Count == 0) continue;
                    double[] mx = x.ToArray();
                    List<string> outFile = new List<string>();
                    double[] my;
                    //Расссчитываем движение для Dst
                    my = y.ToArray();
                    double kk, b;
                    // MNK_linear returns slope kk and intercept b of the line y = kk*x + b through
                    // the (elongation, Dst velocity) points. The intersection below relies on this
                    // form.
                    Data_processing.MNK_linear(mx, my, out kk, out b);
                    outFile.Add("Скорость 'мерцания-Dst' от элонгации:");
                    outFile.Add("kk = " + kk);
                    outFile.Add("b = " + b);
                    outFile.Add("");
                    //Рчитаем пересечения
                    for (int i = 0; i < sources.Count; i++)
                    {
                        my = lists[i].ToArray();
                        // A source column whose length differs from the elongation column is
                        // logged, sets there_are_problems and gets no line.
                        if (mx.Length != my.Length)
                        {
                            there_are_problems = true;
                            log.Add("Длины массивов х и у не совпадают");
                            continue;
                        }
                        double kk1, b1;
                        Data_processing.MNK_linear(mx, my, out kk1, out b1);
                        // Setting kk*x + b equal to kk1*x + b1 gives x1 = (b1 - b)/(kk - kk1).
                        // Example: Dst kk = 10, b = 200 and source kk1 = -5, b1 = 500 give x1 =
                        // 300/15 = 20 degrees and y1 = -5*20 + 500 = 400 km/s, matching 10*20 +
                        // 200. Equal slopes make the double division yield an infinity or NaN,
                        // which is written as is.
                        double x1 = (b1 - b) / (kk - kk1);
                        double y1 = kk1 * x1 + b1;
                        outFile.Add("Скорость 'рентген-мерцания' по " + sources[i] + " от элонгации:");
                        outFile.Add("kk = " + kk1);
                        outFile.Add("b = " + b1);
                        // The elongation is written with one decimal place and the velocity
                        // rounded to a whole number.
                        outFile.Add("Пересечение на элонгации " + x1.ToString("f1") + " градусов и скорости " + Math.Round(y1) + " км/с");
                        outFile.Add("");
                    }
                    //Выводим результаты
                    System.IO.StreamWriter sw = new System.IO.StreamWriter(inputPath + Path.DirectorySeparatorChar + "Прямые и пересечения.txt");
                    foreach (string tstr in outFile) sw.WriteLine(tstr);
                    sw.Close();
                }
            }
        }

        private void Arrival_predicition_1au_min_sin_e_on_V(out bool there_are_problems, List<string> log)
        {
            // Reads flares from fluers.txt and sources from sources.txt in the working directory.
            // For each flare it finds the moment on the flare day when sidereal time, counted from
            // 8:00:00, reaches the source's right ascension, and the UT arrival of a disturbance
            // moving at the given speed from the given elongation. Each result becomes one line of
            // out.txt, written only when both input files were read. A problem with one flare is
            // logged and that flare is skipped while the others go on.
            there_are_problems = false;
            string[] fluers;
            bool ok;
            string error;
            Servis.Reading_of_files("fluers.txt", out fluers, out ok, out error);
            if (!ok)
            {
                there_are_problems = true;
                log.Add(error);
            }
            else
            {
                double h, m, s;
                // Reference sidereal time 8:00:00; the source's interval below is counted forward
                // from this point.
                h = 8;
                m = 0;
                s = 0;
                string[] sources;
                Servis.Reading_of_files("sources.txt", out sources, out ok, out error);
                if (!ok)
                {
                    there_are_problems = true;
                    log.Add("При чтении файла sources.txt произошла ошибка:");
                    log.Add(error);
                }
                else
                {
                    List<string> outStr = new List<string>();
                    foreach (string str in fluers)
                    {
                        // Fluer must accept the line before it is split again here. Empty lines
                        // are skipped without a log entry.
                        Fluer fl = new Fluer(str, out ok);
                        if (!ok)
                        {
                            if (str!="") log.Add("Строка вида'"+str+"' не обработана");
                            continue;
                        }
                        //Выдергиваем необходимые значения
                        char[] separators = { ' ', '\t', ':' };
                        // Splitting also on ':' breaks clock times into separate fields, and the
                        // fixed indices below count on that. Fields 9, 10 and 11 are day, month
                        // and year, 13 is the source name, 15 the elongation in degrees and 17 the
                        // speed.
                        string[] subStr = str.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                        double el = 0, speed = 0;
                        string name = "";
                        DateTime dt = new DateTime();
                        try
                        {
                            string dd = subStr[9];
                            string dm = subStr[10];
                            string dy = subStr[11];
                            // Midnight of the flare day. new DateTime throws for an impossible
                            // date such as month 13, and the catch treats that like any parse
                            // failure: the line is logged and the flare skipped.
                            dt = new DateTime(int.Parse(dy), int.Parse(dm), int.Parse(dd));
                            name = subStr[13];
                            el = double.Parse(subStr[15]);
                            speed = double.Parse(subStr[17]);
                        }
                        catch
                        {
                            log.Add("Строка");
                            log.Add(str);
                            log.Add("не обработана");
                            continue;
                        }
                        //Формируем даты на день вспышки и на следующий день
                        DateTime first = dt;
                        DateTime last = first.AddDays(1);
                        //Находим необходимый источник
                        bool finded = false;
                        // Linear search through sources.txt for the first line that parses into a
                        // workpiece with the same Name. Lines that fail to parse are skipped, and
                        // names are compared exactly, case included.
                        Source.Source_workpiece source = new Source.Source_workpiece();
                        foreach (string sStr in sources)
                        {
                            source = new Source.Source_workpiece(sStr);
                            if (!source.Workpiece_is_sucesfully_maked) continue;
                            if (source.Name == name)
                            {
                                finded = true;
                                break;
                            }
                        }
                        //Производим вычисления
                        if (!finded)
                        {
                            // A flare whose source is missing from sources.txt is logged with its
                            // date and sets there_are_problems.
                            there_are_problems = true;
                            log.Add("При обработке данных за "+dt.ToLongDateString()+" возникла проблема:");
                            log.Add("Источник "+name+ " не был найден в файле sources.txt");
                            log.Add("");
                        }
                        else
                        {
                            double alpha2, delta2;
                            // Precess takes right ascension in seconds of time (h*3600 + m*60 + s)
                            // and declination in seconds of arc, and moves them from epoch 1950 to
                            // the flare year. alpha2 is used below as seconds of time; for example
                            // 1h 30m 0s is 5400.
                            Astrometry.Precess(source.A_h * 3600 + source.A_m * 60 + source.A_s, source.D_degrees * 3600 + source.D_min * 60 + source.D_s, 1950, first.Year, out alpha2, out delta2, out ok, out error);
                            if (!ok)
                            {
                                there_are_problems = true;
                                log.Add("При вычислении координат источника "+source.Name+" на "+first.Year+" г. произошла ошибка:");
                                log.Add(error);
                                log.Add("Произведен переход к следующему источнику");
                                log.Add("");
                                continue;
                            }
                            double C4h, C4m, C4s;
                            bool oneChoise;
                            double? C4h2, C4m2, C4s2;
                            // Gets the Moscow clock time at which sidereal time equals h:m:s on
                            // the flare day. When oneChoise is true, a second time C4h2:C4m2:C4s2
                            // also exists because of the sidereal-day boundary; the first time is
                            // used and the second is only logged.
                            Astrometry.Moscow_Solar_Time_From_Star_Time(first, h, m, s, out C4h, out C4m, out C4s, out oneChoise, out C4h2, out C4m2, out C4s2, out ok, out error);
                            if (!ok)
                            {
                                there_are_problems = true;
                                log.Add("При попытке вычислить московское время в "+h+" "+m+" "+s+" звездного времени "+first.Day+" "+first.Month+" "+first.Year+
                                    " произошла ошибка:");
                                log.Add(error);
                                log.Add("Произведен переход к следующему источнику");
                                log.Add("");
                                continue;
                            }
                            if(oneChoise)
                            {
                                there_are_problems = true;
                                log.Add("При попытке вычислить московское время в " + h + " " + m + " " + s + " звездного времени " + first.Day + " " + first.Month + " " + first.Year +
                                    " обнаружена неоднозначность, связанная с границей звездных суток");
                                log.Add("Основным считается значение "+C4h+" "+C4m+" "+C4s);
                                log.Add("Добавочное значение " + C4h2 + " " + C4m2 + " " + C4s2 + " игнорируется");
                                log.Add("");
                            }
                            // end is the sidereal interval from 8:00:00 to the source's right
                            // ascension, wrapped over 24 hours. Example: alpha2 = 36000 (10h)
                            // gives 7200 s, and alpha2 = 3600 (1h) gives 86400 - 28800 + 3600 =
                            // 61200 s. When alpha2 equals start exactly, end stays 0.
                            double start = h * 3600 + m * 60 + s;
                            double end = 0;
                            if (alpha2 > start) end = alpha2 - start;
                            if (alpha2 < start) end = 24 * 3600 - start + alpha2;
                            // Dividing by 1.0027379, the ratio of the sidereal to the mean solar
                            // rate, turns the sidereal interval into solar seconds; 7200 becomes
                            // about 7180.3.
                            double endMSI = end / 1.0027379;
                            // first starts at the flare day's midnight, so after C4h, C4m and C4s
                            // are added it holds the Moscow time of sidereal 8:00:00. brightened
                            // then adds the converted interval.
                            first = first.AddHours(C4h);
                            first = first.AddMinutes(C4m);
                            first = first.AddSeconds(C4s);
                            DateTime brightened = first.AddSeconds(endMSI);
                            // Distance is 150 million km times (1 - sin of elongation), and
                            // arrival time is that distance over speed, so speed is taken in km/s
                            // and ArrivalTime in seconds. Example: el = 30 and speed = 500 give 75
                            // 000 000 km and 150 000 s, about 41.7 hours.
                            double E=el*Math.PI/180;
                            double RKtoSh=150*Math.Pow(10,6)*(1-Math.Sin(E));
                            double ArrivalTime=RKtoSh/speed;
                            // Four hours are taken off the Moscow-time moment to get the UT base
                            // to which the travel time is then added.
                            DateTime ZemlyaUniversalTime = brightened.AddHours(-4);
                            DateTime EarthSpring = ZemlyaUniversalTime.AddSeconds(ArrivalTime);
                            // Flare class and flare Moscow time come from the Fluer object; the
                            // other values come from the split fields of the same line.
                            outStr.Add("Вспышка: " + fl.fluer_class + " " + fl.Fluer_datetime_msk + 
                                " источник: " +name+
                                " замерцал, msk: " + brightened.ToString()+
                                " элонгация: " + el.ToString("f1") +
                                " скорость: "+speed+
                                " время прибытия, UT: "+EarthSpring);
                        }
                    }
                    // out.txt in the working directory is replaced on each run.
                    System.IO.StreamWriter sw = new System.IO.StreamWriter("out.txt");
                    foreach (string tstr in outStr) sw.WriteLine(tstr);
                    sw.Close();
                }
            }
            
        }

        private List<Source.Source_workpiece> Workpiece_collection_from_string_array(string[] arr)
        {
            // Turns each line of arr into a Source.Source_workpiece. With
            // cutting_from_alpha_and_delta_radioButton checked, a line holds right ascension h m s
            // and declination d m s; otherwise it holds integer date, time and optional extra
            // columns. When source_name_checkBox is checked, field 0 is the name and every index
            // shifts by one. The en-US format with '.' as separator makes coordinate parsing
            // independent of the machine's culture.
            System.Globalization.NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
            provider.NumberDecimalSeparator = ".";
            List < Source.Source_workpiece > workCollection = new List<Source.Source_workpiece>();
            int shift=0;
            if (source_name_checkBox.Checked) shift = 1;
            for (int i=0; i < arr.Length; i++)
            {
                string sname = "";
                string baseString = arr[i];
                double A_h = 0, A_m = 0;
                double A_s = 0, D_degrees = 0, D_min = 0, D_s = 0;
                int Hdate = 0, Mdate = 0, Ydate = 0, Moscow_time = 0;
                int Sut = 0, Eut = 0;
                int? mSut = null;
                int? mEut = null;
                int? cmSut = null;
                char[] separators = { ' ', '\t' };
                // An empty or short line throws inside the try below and is dropped without a log
                // entry, so the result can be shorter than arr.
                string[] subStr = baseString.Split(separators, StringSplitOptions.RemoveEmptyEntries);
                if (cutting_from_alpha_and_delta_radioButton.Checked)
                {
                    try
                    {
                        if (source_name_checkBox.Checked) sname = subStr[0];
                        A_h = double.Parse(subStr[0 + shift], provider);
                        A_m = double.Parse(subStr[1 + shift], provider);
                        A_s = double.Parse(subStr[2 + shift], provider);
                        D_degrees = double.Parse(subStr[3 + shift], provider);
                        D_min = double.Parse(subStr[4 + shift], provider);
                        D_s = double.Parse(subStr[5 + shift], provider);
                        // A declination counts as negative when its degree field starts with '-'
                        // or any of its three parts is below a tiny tolerance; then all three
                        // parts are made negative. The string test catches '-0', whose parsed
                        // value is 0, so '-0 30 15' becomes 0, -30, -15.
                        if (subStr[3 + shift].StartsWith("-") || D_degrees < -0.000000001 || D_s < -0.000000001 || D_min < -0.000000001)
                        {
                            D_degrees = 0 - Math.Abs(D_degrees);
                            D_min = 0 - Math.Abs(D_min);
                            D_s = 0 - Math.Abs(D_s);
                        }
                        workCollection.Add(new Source.Source_workpiece(
                            sname, A_h, A_m, A_s, D_degrees, D_min, D_s));
                    }
                    catch
                    {
                        continue;
                    }
                }
                else
                {
                    //"Нарезка по таблице готовой балды")
                    try
                    {
                        if (source_name_checkBox.Checked) sname = subStr[0];
                        // This branch parses integers with the current culture. Hdate is field 0
                        // after the name, and Moscow_time is field 3. Mdate and Ydate are read
                        // from fields 1 and 2 only for data types other than RK16; for RK16 they
                        // stay 0.
                        Hdate = int.Parse(subStr[0 + shift]);
                        if (!(BSA_parameters.choosed_data_type == BSA_parameters.Date_type.RK16))
                        {
                            Mdate = int.Parse(subStr[1 + shift]);
                            Ydate = int.Parse(subStr[2 + shift]);
                            //RT16 уже не содержит столбца с московским списком, поэтому его пришлось вывести из условия
                            try
                            {
                                // Fields 4 to 8 are optional. Parsing stops at the first missing
                                // or bad one, and the empty catch keeps what was already read, so
                                // Sut may be set while Eut stays 0 and the nullable values stay
                                // null.
                                Sut = int.Parse(subStr[4 + shift]);
                                Eut = int.Parse(subStr[5 + shift]);
                                mSut = int.Parse(subStr[6 + shift]);
                                mEut = int.Parse(subStr[7 + shift]);
                                cmSut = int.Parse(subStr[8 + shift]);
                            }
                            catch
                            {
                            }
                        }
                        // Moscow_time is parsed after the optional block, so a bad field 3 still
                        // drops the whole line even when fields 4 to 8 parsed.
                        Moscow_time = int.Parse(subStr[3 + shift]);
                        workCollection.Add(new Source.Source_workpiece
                            (sname,      Hdate,   Mdate,   Ydate,   Moscow_time, 
                            Sut, Eut, mSut, mEut,  cmSut));
                    }
                    catch
                    {
                        continue;
                    }
                }
            }
            return workCollection;
        }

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


        internal void Angle_size_or_turbulence_parameter_listBox_Load()
        {
            // Refills the parameter list from subfolder names of
            // Settings.way_to_theoretical_spectra_directory. With Angle_size_radioButton checked
            // it lists turbulence indices from folders named like 'n= 3.6'; otherwise it lists
            // angular sizes from folders like 'theta=0.33'. The label text and the hint used in
            // every message follow the same choice.
            Angle_size_or_turbulence_parameter_listBox.Items.Clear();
            string errmessage = "";
            if(Angle_size_radioButton.Checked)
            {
                Angle_size_or_turbulence_label.Text = "Select the turbulence index";
                errmessage = "n = 3.6 or, for example, n = 3.5. The numbers after 'n =' mean the available indices of turbulence. After the equal sign, there is a space";
            }
            else
            {
                Angle_size_or_turbulence_label.Text = "Select the angular size of the source in ''";
                errmessage = "theta = 0.33 or, for example, theta = 0.35. The numbers after 'theta =' mean the angular dimensions available for selection. There are no spaces in the directory names.";
            }
            // An empty path or a folder that does not exist only shows a message and leaves the
            // list cleared.
            if (Settings.way_to_theoretical_spectra_directory == "")
                System.Windows.Forms.MessageBox.Show("Select a folder with theoretical spectra. It should have subdirectories with a type name " + errmessage);
            else
            {
                if (!System.IO.Directory.Exists(Settings.way_to_theoretical_spectra_directory))
                    System.Windows.Forms.MessageBox.Show("As the path to a folder with theoretical spectra, " + Settings.way_to_theoretical_spectra_directory + ". This directory does not exist.");
                else
                {
                    System.IO.DirectoryInfo dinf = new System.IO.DirectoryInfo(Settings.way_to_theoretical_spectra_directory);
                    System.IO.DirectoryInfo[] DInfs = dinf.GetDirectories();
                    System.Collections.Generic.List<string> tempList = new System.Collections.Generic.List<string>();
                    foreach (System.IO.DirectoryInfo temp_dinf in DInfs)
                    {
                        // Both patterns need at least two digits, because \d+ appears twice around
                        // an optional run of dots: 'theta=0.33' and 'n= 3.6' match, but 'n= 3'
                        // does not. The match may sit anywhere in the folder name.
                        System.Text.RegularExpressions.Regex regex1 = new System.Text.RegularExpressions.Regex(@"theta=\d+\.*\d+");
                        System.Text.RegularExpressions.Regex regex2 = new System.Text.RegularExpressions.Regex(@"n= \d+\.*\d+");
                        System.Text.RegularExpressions.Match match1 = null;
                        if (Angle_size_radioButton.Checked)
                            match1 = regex2.Match(temp_dinf.Name);
                        else
                            match1 = regex1.Match(temp_dinf.Name);
                        string val = match1.ToString();
                        if (match1.Success)
                        {
                            // The value kept is the text after '='; for the n pattern it keeps the
                            // leading space, giving ' 3.6'.
                            string[] substr = val.Split('=');
                            tempList.Add(substr[1]);
                        }
                    }
                    // If no folder matches, the list stays empty and a message names the expected
                    // folder form.
                    if (tempList.Count == 0)
                        System.Windows.Forms.MessageBox.Show("In a folder with theoretical spectra, there should be a subdirectory with the name of the type " + errmessage + " No such subdirectories were found");
                    
                    else
                    {
                        foreach (string temp_str in tempList) Angle_size_or_turbulence_parameter_listBox.Items.Add(temp_str);
                        // A single candidate is selected automatically; with several, the user has
                        // to pick one.
                        if (tempList.Count == 1) Angle_size_or_turbulence_parameter_listBox.SelectedIndex = 0;
                    }
                }
            }
        }

        private void Size_and_turbulence_index_checkBox_CheckedChanged(object sender, EventArgs e)
        {
            // Also subscribed to Angle_size_radioButton.CheckedChanged, so switching between size
            // and turbulence refreshes the list while the box is checked. The label text set here
            // is then replaced by the text Angle_size_or_turbulence_parameter_listBox_Load writes.
            if (Size_and_turbulence_index_checkBox.Checked)
            {
                Size_and_turbulence_index_groupBox.Enabled = true;
                if (Angle_size_radioButton.Checked) Angle_size_or_turbulence_label.Text = "Select the angular size of the source in ''";
                else Angle_size_or_turbulence_label.Text = "Select the turbulence index";
                Angle_size_or_turbulence_parameter_listBox_Load();
            }
            else Size_and_turbulence_index_groupBox.Enabled = false;
        }

        private void RK16_radioButton_CheckedChanged_1(object sender, EventArgs e)
        {
            // CheckedChanged fires both for the button that loses the check and the one that gains
            // it, so each data-type handler acts only when its own button is checked. RK16
            // disables band selection, while short and long data enable it again.
            // Culmination-point cutting is enabled here only while CME tracing mode is selected.
            if (RK16_radioButton.Checked)
            {
                BSA_parameters.choosed_data_type = BSA_parameters.Date_type.RK16;
                Band_number_label.Enabled = false;
                Band_number_listBox.Enabled = false;
                if (CME_tracing_radioButton.Checked)
                    cutting_from_culmination_point_and_beam_number_radioButton.Enabled = true;
            }
        }

        private void Short_data_radiobutton_CheckedChanged(object sender, EventArgs e)
        {
            if (Short_data_radiobutton.Checked)
            {
                BSA_parameters.choosed_data_type = BSA_parameters.Date_type.short_data;
                Band_number_label.Enabled = true;
                Band_number_listBox.Enabled = true;
            }
        }

        private void Long_data_radioButton_CheckedChanged(object sender, EventArgs e)
        {
            if (Long_data_radioButton.Checked)
            {
                BSA_parameters.choosed_data_type = BSA_parameters.Date_type.long_data;
                Band_number_label.Enabled = true;
                Band_number_listBox.Enabled = true;
            }
        }

        // Выбор файлов наблюдений для ручного выбора файлов
        private void File_selector_button_Click(object sender, EventArgs e)
        {
            // Cancel leaves the settings unchanged. On OK, all chosen paths go to
            // Settings.way_to_initial_file_mass, and the folder of the first file becomes the next
            // starting folder, persisted with Setting_change.
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            dialog.Multiselect = true;
            dialog.InitialDirectory = Settings.initial_directory_for_data_file_open_file_dialog;
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                Settings.way_to_initial_file_mass = dialog.FileNames;
                Settings.initial_directory_for_data_file_open_file_dialog = System.IO.Path.GetDirectoryName(dialog.FileNames[0]);
                Settings.Setting_change("initial_directory_for_data_file_open_file_dialog", Settings.initial_directory_for_data_file_open_file_dialog);
            }
        }

        // Выбор папки результатов
        private void Way_to_result_directory_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The result folder is kept in Settings and also persisted through Setting_change.
                Settings.way_to_result_directory = dialog.SelectedPath;
                Settings.Setting_change("way_to_result_directory", dialog.SelectedPath);
            }
        }

        // Выбор папки с теоретическими спектрами
        private void Theoretical_spectra_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.FolderBrowserDialog dialog = new System.Windows.Forms.FolderBrowserDialog();
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // The spectra folder is only kept in Settings here, with no Setting_change call.
                // The parameter list is reloaded at once when the size-and-turbulence option is
                // on.
                Settings.way_to_theoretical_spectra_directory = dialog.SelectedPath;
                if (Size_and_turbulence_index_checkBox.Checked)
                    Angle_size_or_turbulence_parameter_listBox_Load();
            }
        }

        // Выбор файла произвольного теоретического спектра
        private void Any_theoretical_spectr_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.OpenFileDialog dialog = new System.Windows.Forms.OpenFileDialog();
            // Only the chosen file path is stored; the file is not read or checked here.
            if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                Settings.way_to_curved_theoretical_spectr_file = dialog.FileName;
        }


        private void cutting_from_alpha_and_beam_number_radioButton_CheckedChanged(object sender, EventArgs e)
        {

            // Wired to the culmination-point-and-beam radio button. This mode forces manual file
            // selection and disables the standard data path option, which the alpha-and-delta
            // handler enables again.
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
            if (cutting_from_alpha_and_delta_radioButton.Checked)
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
            // Ready-array mode disables the coordinate, year and date-selection controls and
            // enables only its own help button. source_name_checkBox and the file options are left
            // as they are.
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
            // Форма возвращается к виду без файла настроек; следующий «Старт» запишет эти значения в settings
            Controls.Clear();
            // Controls.Clear drops every control, and InitializeComponent rebuilds them with their
            // designer defaults and handlers. Settings values such as the chosen folders are not
            // changed here.
            InitializeComponent();
        }

        private void Svertka_hepp_button_Click_1(object sender, EventArgs e)
        {
            // Help windows open non-modally, so several can be open at the same time.
            Svertka_Help_Form svh = new Svertka_Help_Form();
            svh.Show();
        }

        private void Median_filter_help_button_Click_1(object sender, EventArgs e)
        {
            Median_filter_help_window mfhw = new Median_filter_help_window();
            mfhw.Show();
        }

        private void Size_and_turbulence_index_groupBox_Enter(object sender, EventArgs e)
        {

        }

        private void source_list_format_help_button_Click(object sender, EventArgs e)
        {
            Source_list_format_help_Form slfhf = new Source_list_format_help_Form();
            // Only the label matching the current cutting mode is enabled. In ready-array mode
            // neither is set, and that mode's handler disables this button.
            if (cutting_from_alpha_and_delta_radioButton.Checked)
            {
                slfhf.List_by_alpha_and_delta_label.Enabled = true;
                slfhf.List_by_culnination_point_and_beam_number_label.Enabled = false;
            }
            if (cutting_from_culmination_point_and_beam_number_radioButton.Checked)
            {
                slfhf.List_by_alpha_and_delta_label.Enabled = false;
                slfhf.List_by_culnination_point_and_beam_number_label.Enabled = true;
            }
            slfhf.Show();
        }

        private void Data_type_help_button_Click(object sender, EventArgs e)
        {
            // The help buttons from here on only show fixed text and change no state.
            System.Windows.Forms.MessageBox.Show("Короткие данные - 0,0999424 с в точке, 6 полос в луче.\n" +
                "Длинные данные - 0,0124928 с в точке, 32 полосы в луче.\n" +
                "РК16 - суточные файлы регистрации всего неба (survey), склонения лучей БСА-2 (ideal_beam_declinations_BSA2.txt).");
        }

        private void cutting_from_ready_array_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Нарезка источника из готового массива. Файлы с готовыми массивами сигнала: числа через пробел, табуляцию или с новой строки, 0,1 с в точке.\n" +
                "В окне задаются номера точек левого нуля, правого нуля и кульминации (центра) источника и длина источника в точках. " +
                "Номера точек отсчитываются от 0 (первое число в файле - точка 0). " +
                "Пустое поле - значение определяется автоматически (по другим полям, сверткой или по середине массива).");
        }

        private void Flux_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("flux_ADC - плотность потока источника в единицах АЦП: среднее значение сигнала вокруг точки кульминации за вычетом уровня нуля, найденного по левому и правому нулям источника.");
        }

        private void Classic_scint_index_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("m_class - классический индекс мерцаний: СКО сигнала в точке кульминации, деленное на поток источника.");
        }

        private void Scint_index_from_partial_fragment_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("m_3s - индекс мерцаний, вычисленный по 3-секундным фрагментам (методика: подавление ионосферы): " +
                "на минутном интервале вокруг точки кульминации из каждого 3-секундного фрагмента вычитается его среднее, СКО остатка делится на поток источника.");
        }

        private void Scint_index_from_power_spectrum_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("m_spectr - классический индекс мерцаний, вычисленный по спектру мощности: " +
                "корень из площади спектра над уровнем шума, деленной на 2π, деленный на поток источника.");
        }

        private void Asymmetry_coefficient_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("asmm - коэффициент асимметрии (m3 / m2^1.5) сигнала на минутном интервале вокруг точки кульминации (методика: нет поправки на диаграмму направленности).");
        }

        private void Size_and_turbulence_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Наблюдаемый спектр мощности сравнивается с теоретическими спектрами.\n" +
                "size - угловой размер источника (угл. секунды), turb - индекс турбулентности плазмы, " +
                "velocity_th - скорость солнечного ветра (км/с), вычисленные по этому сравнению.");
        }

        private void Angle_size_and_turbulence_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Выберите, что вычислять: угловой размер или индекс турбулентности, и папку теоретических спектров («Папка спектров...»). " +
                "В ней должны быть подпапки вида theta=0.33 (угловые размеры) или n= 3.6 (индексы турбулентности). " +
                "В списке выберите значение другой величины: индекс турбулентности при вычислении углового размера, угловой размер при вычислении индекса турбулентности.");
        }

        private void Sigma_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("СКО исходного сигнала (ед. АЦП):\n" +
                "sigma_in_left_zero - в левом нуле источника,\n" +
                "sigma_in_right_zero - в правом нуле источника,\n" +
                "sigma_in_center - в точке кульминации источника.");
        }

        private void Break_frequency_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("break_f - частота излома спектра мощности (Гц): частота пересечения прямых, проведенных методом наименьших квадратов " +
                "в логарифмическом масштабе по плато и по спадающей части усредненного спектра.");
        }

        private void Velocity_by_break_frequency_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("velocity_break - скорость солнечного ветра, вычисленная по частоте излома спектра мощности и элонгации источника (км/с, округляется до 10 км/с).");
        }

        private void Spectrum_cat_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Спектр мощности вычисляется до заданной частоты (Гц), а не до предельной 1 / (2 * постоянная времени): 5 Гц для коротких данных, 40 Гц для длинных.\n" +
                "Значение меньше 4,9 Гц заменяется на 5 Гц, больше предельного - на предельное.");
        }

        private void Spectrum_point_quantity_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Число точек усредненного спектра мощности, по умолчанию 256.\n" +
                "Спектр вычисляется по фрагменту сигнала в 2048 точек (короткие данные) или 16384 точки (длинные данные). " +
                "Число точек спектра не может быть меньше 256 и больше половины фрагмента (1024 или 8192 точки), иначе оно заменяется ближайшим допустимым.");
        }

        private void button13_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Спектр мощности источника записывается в текстовый файл <имя источника>___<дата>_spectrum.txt " +
                "(дополнительный луч - <имя источника>___<дата>_add_beam_spectrum.txt) в папке normal папки результатов " +
                "(в папке error, если в строке результатов есть ошибка; при строке directory_per_month yes в файле settings - внутри папки <месяц>_<год>): строки <частота, Гц><TAB><спектр мощности>.");
        }

        private void button11_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Разметка на рисунке: на рисунке источника показываются нулевой уровень и высота источника в точке кульминации.");
        }

        private void CME_tracing_help_button_Click(object sender, EventArgs e)
        {
            System.Windows.Forms.MessageBox.Show("Отслеживание выброса (CME): для каждого дня интервала дат источники из списка sources_ММ_ГГГГ.txt папки sources_for_CME_tracing " +
                "(рядом с исполняемым файлом) вырезаются, для них вычисляются величины, выбранные на вкладке обработки (elong, flux_ADC, m_class, m_3s, m_spectr, asmm, size или turb). " +
                "Результаты записываются в папку результатов, в папки месяцев, в подпапку «Об источниках».");
        }

        /// <summary>
        /// Автомат для старта обработки через автоматическую обработку. Эмулитует нажатие кнопки Start_button
        /// </summary>
        public void Run_automata()
        {
            // Start_button_Click receives null for both sender and event arguments, so that
            // handler must not rely on them for this path to work.
            Console.WriteLine("Running...");
            Start_button_Click(null, null);
        }
    }
}
