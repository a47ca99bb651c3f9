using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using System.IO;
using AlgLibWrapper = alglib;



namespace bsaips
{
    public partial class Form1 : Form
    {
         public partial class Source
        {
            #region Сервисное

            /// <summary>
            /// Сервисный метод, осуществляющий общую часть многочисленных конструкторов класса
            /// </summary>
            private void Service_contructor(Current_hour general_hour, List<Current_hour> current_hours, double delta_current_year_sec, int point_number_in, Svertka_regime svertka_regime, bool median_filter_is_needed)
            {
                //Получение переменных, общих для всего метода
                bool is_correct;
                // is_correct and description receive the status and message of each helper that
                // reports through out parameters. Every such call overwrites them, so each is
                // checked right after the call that set it.
                string description;

                // Kept as the start time passed to Astrometry.Star_Time for both band sets near
                // the end of the method.
                System.DateTime begin_of_observation = general_hour.begin_of_observation_DateTime;
                // Only the folder of the current file is used from this FileInfo.
                FileInfo general_file = new FileInfo(general_hour.way);
                
                // This folder is searched first for a neighbouring hourly file. It is also
                // compared with the template folder so that the same folder is not tried twice.
                string general_directory = general_file.DirectoryName;
                // Converts arcseconds to radians by dividing by 3600 to get degrees and
                // multiplying by π/180; e.g. 216000″ is 60°, about 1.0472 rad. Its cosine scales
                // the point counts handed to Svertka.
                double delta_current_year_rad = delta_current_year_sec * Math.PI / (180.0 * 3600.0);

                // Both stay null until a window is assembled. A null main signal after the
                // neighbour logic means no neighbour was merged, and the own record is then taken.
                double[] signal_in_general_band_set = null;
                // Stays null when there is no add band set, which later switches off the whole
                // add-band-set pipeline.
                double[] signal_in_add_band_set = null;

                //Рассчет переменных, нужных для вырезания куска записи, необходимого для прекращения проблем с подсчетом суммы лучей
                //в месте, где нет данных со всех модулей

                int reserve_for_smoothed = 0;
                // The reserve on each side of the source is three quarters of the source length in
                // points when a Svertka_regime is set. Otherwise it is the final-cut reserve in
                // seconds turned into points. E.g. purely_source_lenght_point 100 gives
                // round(75.0) = 75, while a 10 s reserve at 0.1 s per point gives 100.
                if (svertka_regime != Svertka_regime.none)
                    reserve_for_smoothed = (int)Math.Round(1.5 * this.purely_source_lenght_point / 2.0);
                else
                    reserve_for_smoothed = (int)Math.Round(lenght_reserve_for_final_cutting_sec / this.sec_in_one_point);
                /// Запас точек для довулирования! (т.е. запас как ради медиан фильтра. так и ради свертки)
 
                int number_of_added_points = this.purely_source_lenght_point / 2 + reserve_for_smoothed;

                // The window runs from point_number_in − number_of_added_points to point_number_in
                // + number_of_added_points in the file's one-based point numbering; e.g. point
                // 1000 with 150 added points gives 850..1150.
                int left_zero_number_before_extend = point_number_in - number_of_added_points;
                // Counts the points the window needs before the first point of this file; it stays
                // 0 when the window fits.
                int addition_at_left_disp = 0;
                // When the window would start before point 1, the reading starts at point 1 and
                // the shortfall is remembered; e.g. point 100 with 150 added points gives −50, so
                // 50 points are missing.
                if (left_zero_number_before_extend < 1)
                {
                    // The shortfall is the negated start, later used both to read the left
                    // neighbour and to correct the centre index.
                    addition_at_left_disp = -left_zero_number_before_extend;
                    left_zero_number_before_extend = 1;
                }

                // The end of the window in the same one-based numbering.
                int right_zero_number_before_extend = point_number_in + number_of_added_points;
                int addition_at_right_disp = 0;
                // The end is clamped to point_quantity and the overshoot stored; e.g.
                // point_quantity 36000 with a window end of 36100 leaves 100 points to borrow from
                // the right.
                if (right_zero_number_before_extend > general_hour.point_quantity)
                {
                    addition_at_right_disp = right_zero_number_before_extend - general_hour.point_quantity;
                    right_zero_number_before_extend = general_hour.point_quantity;
                }


                // The reader stays open across both band-set loops and is closed only after them.
                FileStream file_stream = new FileStream(general_hour.way, FileMode.Open, FileAccess.Read);
                BinaryReader binary_reader = new BinaryReader(file_stream);
                // Each time point holds, per module, service_data (8) beam groups of
                // many_colons_data four-byte floats.
                int service_data = 2 * 4;
                // One column per band plus one extra column. The record size below is
                // modules·8·columns·4 bytes; e.g. 2 modules and 6 bands give 2·8·7·4 = 448 bytes
                // per time point.
                int many_colons_data = (general_hour.band_quantity + 1);

                //Перескок через одну точку = там значения СКВ
                int full_length_in_bytes = general_hour.modul_quantity * service_data * many_colons_data * 4;

                //Считывание сигнала без дополнительной записи
                double[] only_main_signal = new double[right_zero_number_before_extend - left_zero_number_before_extend + 1];

                // Every entry adds its column into the same array, so only_main_signal ends up as
                // the point-by-point sum of all selected module, beam and band columns.
                for (int current_band_set_number = 0; current_band_set_number < this.general_band_set.Count; current_band_set_number++)
                {
                    // Module, beam and band numbers are one-based, as the −1 terms in the offset
                    // show.
                    int band_number = this.general_band_set[current_band_set_number].band_number;
                    int modul_number = this.general_band_set[current_band_set_number].modul_number;
                    int beam = this.general_band_set[current_band_set_number].beam_number;

                    // Byte offset of this entry's column inside the first time point after the
                    // header. E.g. module 2, beam 3 and band 4 with 7 columns give header + (1·8·7
                    // + 2·7 + 3)·4 = header + 292.
                    long title_byte = general_hour.byte_quantity_in_title + ((modul_number - 1) * service_data * many_colons_data + (beam - 1) * many_colons_data + band_number - 1) * 4;

                    //Сдвигание курсора на искомую позицию
                    long cursor_byte = title_byte + (left_zero_number_before_extend - 1) * full_length_in_bytes;

                    // Jumps to the first window point, which lies (left_zero_number_before_extend
                    // − 1) whole time points after the column offset.
                    binary_reader.BaseStream.Seek(cursor_byte, SeekOrigin.Begin);

                    // The loop bounds are inclusive, matching the array length of end − start + 1.
                    for (int point_number = left_zero_number_before_extend; point_number <= right_zero_number_before_extend; point_number++)
                    {
                        // The index is counted from the window start, so element 0 is point
                        // left_zero_number_before_extend.
                        only_main_signal[point_number - left_zero_number_before_extend] += binary_reader.ReadSingle();
                        // After the 4-byte read, skipping the rest of the record lands on the same
                        // column of the next time point.
                        binary_reader.BaseStream.Seek(full_length_in_bytes - 4, SeekOrigin.Current);
                    }

                }

                // Stays null when add_band_set is null or empty. Later code uses that null to skip
                // the add-band-set pipeline.
                double[] only_add_signal = null;

                //Добавление сигнала с дополнительной записи
                if (this.add_band_set != null && this.add_band_set.Count > 0)
                {
                    // Same window and length as the main signal, so both arrays stay aligned point
                    // for point.
                    only_add_signal = new double[right_zero_number_before_extend - left_zero_number_before_extend + 1];

                    // Columns of all add_band_set entries are summed into one array, as for the
                    // main band set.
                    for (int current_band_set_number = 0; current_band_set_number < this.add_band_set.Count; current_band_set_number++)
                    {
                        int band_number = this.add_band_set[current_band_set_number].band_number;
                        int modul_number = this.add_band_set[current_band_set_number].modul_number;

                        // Same offset formula as for the main band set, except that every entry
                        // uses the beam additional_beam_number_BSA2 instead of a beam of its own.
                        long title_byte = general_hour.byte_quantity_in_title + ((modul_number - 1) * service_data * many_colons_data + (additional_beam_number_BSA2 - 1) * many_colons_data + band_number - 1) * 4;

                        //Сдвигание курсора на искомую позицию
                        long cursor_byte = title_byte + (left_zero_number_before_extend - 1) * full_length_in_bytes;

                        // Moves to the first window point of this column.
                        binary_reader.BaseStream.Seek(cursor_byte, SeekOrigin.Begin);

                        for (int point_number = left_zero_number_before_extend; point_number <= right_zero_number_before_extend; point_number++)
                        {
                            // Same stride as the main loop: read one float, then skip to the same
                            // column of the next time point.
                            only_add_signal[point_number - left_zero_number_before_extend] += binary_reader.ReadSingle();
                            binary_reader.BaseStream.Seek(full_length_in_bytes - 4, SeekOrigin.Current);
                        }

                    }
                }

                // The current file is closed before any neighbouring file is opened.
                binary_reader.Close();
                file_stream.Close();

                //Если источник целиком помещается в текущем файле
                if (addition_at_left_disp == 0 && addition_at_right_disp == 0)
                {
                    // With no shortfall on either side, the own record is the whole window.
                    signal_in_general_band_set = only_main_signal;
                    // The locals are nulled after being handed over, so the fallback assignment
                    // after the neighbour logic is skipped.
                    only_main_signal = null;
                    signal_in_add_band_set = only_add_signal;
                    only_add_signal = null;
                }

                // Внесение записи с файла за ранний час
                // Точки добавляют в начало записи
                string left_file_name = "";
                // The name stays empty unless the right-hand branch runs.
                string right_file_name = "";
                // The neighbour references stay null unless the matching branch finds or opens a
                // file.
                Current_hour left_file = null;
                Current_hour right_file = null;


                // At most one side is extended. The left branch runs whenever points are missing
                // at the left, and the right branch runs only when none are.
                if (addition_at_left_disp > 0)
                {
                    // The neighbour's name is built from the current file's own
                    // begin_of_observation_DateTime, without any added hours.
                    System.DateTime left_datetime = general_hour.begin_of_observation_DateTime;
                    // Builds a name of the form DDMMYY_HH_N<registrator_number>_00.pnt with
                    // two-digit fields and the year minus 2000; e.g. 5 March 2021 at 14 h with
                    // registrator 3 gives 050321_14_N3_00.pnt.
                    left_file_name = left_datetime.Day.ToString("d2") + left_datetime.Month.ToString("d2") + (left_datetime.Year - 2000).ToString("d2") + "_" + left_datetime.Hour.ToString("d2") + "_N" + this.registrator_number + "_00.pnt";
                    // Format_change converts the name into the naming type of the current file and
                    // reports success through source_is_cutted_from_general_band_set. That field
                    // therefore also carries the name check result here.
                    left_file_name = Current_hour.Format_change(left_file_name, general_hour.file_name_type, out this.source_is_cutted_from_general_band_set);

                    // An unrecognised naming format stops the method at once, with both band sets
                    // flagged as problematic and no signal assigned.
                    if (this.source_is_cutted_from_general_band_set == false)
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.source_is_cutted_from_add_band_set = false;
                        this.there_are_problems_in_add_band_set = true;
                        this.log.Add("Имя файла " + this.general_file_name + " не принадлежит к стандартным форматам");
                        return;
                    }

                    // Stored on the instance so the neighbour's name remains available after the
                    // method.
                    this.left_file_name = left_file_name;

                    //Проверка наличия среди загруженных в программу файлов файла, который хранит в себе недостающий участок записи
                    for (int current_file_number = 0; current_file_number < current_hours.Count; current_file_number++)
                    {
                        // An already loaded, correctly read hour with the same name is reused
                        // instead of being read again.
                        if (current_hours[current_file_number] != null && current_hours[current_file_number].input_is_correct == true && current_hours[current_file_number].name == left_file_name)
                        {
                            // The first match wins.
                            left_file = current_hours[current_file_number];
                            break;
                        }
                    }

                    // Otherwise a new Current_hour is read from the same folder as the current
                    // file.
                    if (left_file == null)
                        left_file = new Current_hour(general_directory + Path.DirectorySeparatorChar + left_file_name);

                    // A failed read gets one more try in the folder given by the path template,
                    // when the settings enable it.
                    if (left_file.input_is_correct == false)
                    {
                        if (Settings.standart_way_is_used == true)
                        {
                            // Way_from_standart_way builds a folder for the neighbour's time. If
                            // it fails, the failure is only logged and the unreadable neighbour is
                            // kept.
                            string need_way = BSA_parameters.Way_from_standart_way(Settings.standart_way, delta_current_year_sec, left_datetime, out is_correct, out description);
                            if (is_correct == false)
                            {
                                log.Add("При попытке сформировать путь по шаблону на " + left_datetime.ToLongDateString() + " произошла ошибка: ");
                                log.Add(description);
                                log.Add("");
                            }
                            else
                            {
                                // The template folder is tried only when it differs from the
                                // folder already tried.
                                if (need_way != general_directory)
                                    left_file = new Current_hour(need_way + Path.DirectorySeparatorChar + left_file_name);
                            }
                        }

                        // If the file is still unreadable, both band sets are marked as not cut
                        // and problematic, the neighbour's log is appended, and the method returns
                        // without any signal.
                        if (left_file.input_is_correct == false)
                        {
                            this.source_is_cutted_from_general_band_set = false;
                            this.source_is_cutted_from_add_band_set = false;
                            this.there_are_problems_in_general_band_set = true;
                            this.there_are_problems_in_add_band_set = true;
                            this.log.Add("Источник не помещается полностью в одном файле наблюдений и требует привлечения данных из предыдущего часа.");
                            this.log.Add("Не удалось правильно считать файл с предыдущим часом наблюдений.");
                            // Log_clone copies the neighbour's log, so the lines stay in this
                            // source's log independently of it.
                            this.log.AddRange(left_file.Log_clone());
                            return;
                        }
                    }

                    //Проверка совместимости файла с предыдущим часом с текущим файлом
                    double sec_difference = 0.0;
                    // Sampling is assumed compatible, and the band count is assumed to differ,
                    // until the checks below say otherwise.
                    bool sec_in_one_point_is_compatible = true;
                    bool band_quantity_is_same = false;
                    // Collects every module used by either band set that is not active in the
                    // neighbour, repeats included.
                    List<int> absent_modul_numbers = new List<int>();

                    // Reached only with a readable neighbour, since the unreadable case returned
                    // above.
                    if (left_file.input_is_correct == true)
                    {
                        // The relative sampling difference is |Δ| over the smaller step; e.g.
                        // 0.100 s and 0.102 s give 0.002/0.100 = 0.02, which fails whenever the
                        // allowed multiplier is below 0.02.
                        sec_difference = Math.Abs(general_hour.sec_in_one_point - left_file.sec_in_one_point);
                        if (sec_difference / Math.Min(general_hour.sec_in_one_point, left_file.sec_in_one_point) > multiplier_allowable_differ_within_sec_in_one_point_for_current_and_additional_hour_sec)
                            sec_in_one_point_is_compatible = false;

                        // The neighbour's active modules, as a list for the Contains checks.
                        List<int> active_modul_numbers = left_file.Modul_numbers_clone().ToList();

                        for (int current_band_set_number = 0; current_band_set_number < this.general_band_set.Count; current_band_set_number++)
                            if (!active_modul_numbers.Contains(this.general_band_set[current_band_set_number].modul_number))
                                absent_modul_numbers.Add(this.general_band_set[current_band_set_number].modul_number);

                        if (this.add_band_set != null && this.add_band_set.Count > 0)
                        {
                            for (int current_band_set_number = 0; current_band_set_number < this.add_band_set.Count; current_band_set_number++)
                                if (!active_modul_numbers.Contains(this.add_band_set[current_band_set_number].modul_number))
                                    absent_modul_numbers.Add(this.add_band_set[current_band_set_number].modul_number);
                        }

                        // The band counts must match because many_colons_data and
                        // full_length_in_bytes, taken from the current file, are also used to read
                        // the neighbour.
                        if (left_file.band_quantity == general_hour.band_quantity)
                            band_quantity_is_same = true;
                    }

                    // Any incompatibility leaves the window unextended. The own record alone is
                    // used, and addition_at_left_disp keeps its value, which later lowers the
                    // expected centre index.
                    if (left_file.input_is_correct == false || sec_in_one_point_is_compatible == false || absent_modul_numbers.Count > 0 || band_quantity_is_same == false)
                    {
                        // The shortfall is reported only if its length in seconds exceeds
                        // allowable_deficit_of_reserve_sec; e.g. 50 missing points at 0.1 s are 5
                        // s. A smaller shortfall is accepted without a log entry.
                        if (addition_at_left_disp * this.sec_in_one_point > allowable_deficit_of_reserve_sec)
                        {
                            this.there_are_problems_in_general_band_set = true;
                            // Marks that the cut record lacks part of its planned reserve at one
                            // edge.
                            this.source_is_on_the_edge_in_general_band_set = true;
                            this.log.Add("При вырезании источника " + this.name_B1950 + "не считаны данные за предыдуший час, в котором находятся первые " + addition_at_left_disp * this.sec_in_one_point + "секунд записи");

                            // The logged reserve is reserve_for_smoothed turned back into seconds,
                            // the per-side reserve computed at the start.
                            string necessary_info = "с учетом, что с каждой стороны от источника положено иметь " + (reserve_for_smoothed * this.sec_in_one_point) + " c. запаса";
                            if (svertka_regime != Svertka_regime.none)
                                necessary_info += " (для предварительной свертки).";
                            this.log.Add(necessary_info);

                            this.log.Add("Это может привести к проблемам в обработке источника");
                            this.log.Add("Причины, по которым данные не считаны:");

                            // One block of reasons follows for each failed check.
                            if (left_file.input_is_correct == false)
                            {
                                foreach (string line in left_file.Log_clone())
                                    this.log.Add(line);
                            }
                            if (sec_in_one_point_is_compatible == false)
                            {
                                // Prints both sampling steps next to each other.
                                this.log.Add("В файле " + this.general_file_name + " в 1 точке " + general_hour.sec_in_one_point + " с., а в файле " + left_file_name + " " + left_file.sec_in_one_point + " c.");
                                this.log.Add("Разница составляет " + sec_difference + " с., что превышает допустимые 1% от минимального из этих двух значений");
                            }
                            // Servis.Diapason_print formats the collected module numbers for the
                            // log.
                            if (absent_modul_numbers.Count > 0)
                                this.log.Add("В файле " + left_file_name + " не активны некоторые модули, в которых наблюдался источник. Список таких модулей: " + Servis.Diapason_print(absent_modul_numbers.ToArray()));
                            if (band_quantity_is_same == false)
                                this.log.Add("В файле " + this.general_file_name + " " + general_hour.band_quantity + " частотных полос, а в файле " + left_file_name + " - " + left_file.band_quantity);
                            this.log.Add("");
                        }
                    }
                    else
                    {
                        // The neighbour joins current_hours so that later calls can find it by
                        // name.
                        current_hours.Add(left_file);
                        // A separate reader for the neighbour, closed after both band sets are
                        // merged.
                        FileStream launch_file_stream = new FileStream(left_file.way, FileMode.Open, FileAccess.Read);
                        BinaryReader launch_binary_reader = new BinaryReader(launch_file_stream);

                        // The left-hand part, one summed value per missing point, filled like the
                        // own record.
                        double[] left_band_set_signal = new double[addition_at_left_disp];

                        double[] left_add_band_set_signal = null;

                        for (int current_band_set_number = 0; current_band_set_number < this.general_band_set.Count; current_band_set_number++)
                        {
                            int band_number = this.general_band_set[current_band_set_number].band_number; ;
                            int modul_number = this.general_band_set[current_band_set_number].modul_number;
                            int beam = this.general_band_set[current_band_set_number].beam_number;

                            // Same column offset, but with the neighbour's header size. The record
                            // size still comes from the current file.
                            long title_byte = left_file.byte_quantity_in_title + ((modul_number - 1) * service_data * many_colons_data + (beam - 1) * many_colons_data + band_number - 1) * 4 ;

                            // The read starts addition_at_left_disp + 1 records before the
                            // neighbour's end, counted from zero; e.g. point_quantity 36000 with
                            // 50 missing points starts at record 35949.
                            long left_cursor_byte = title_byte + (left_file.point_quantity - addition_at_left_disp-1) * full_length_in_bytes;

                            launch_binary_reader.BaseStream.Seek(left_cursor_byte, SeekOrigin.Begin);

                            // Reads forward in time, so the array runs toward the end of the
                            // neighbour.
                            for (int cursor_position = 0; cursor_position < addition_at_left_disp; cursor_position++)
                            {
                                left_band_set_signal[cursor_position] += launch_binary_reader.ReadSingle();
                                launch_binary_reader.BaseStream.Seek(full_length_in_bytes - 4, SeekOrigin.Current);
                            }
                        }
                        //Массив, состоящий и из записи с соседнего файла и собственной
                        signal_in_general_band_set = new double[only_main_signal.Length + left_band_set_signal.Length];

                        // The left part goes first and the own record after it, so time runs left
                        // to right across the join.
                        Array.Copy(left_band_set_signal, signal_in_general_band_set, left_band_set_signal.Length);
                        Array.Copy(only_main_signal, 0, signal_in_general_band_set,left_band_set_signal.Length,only_main_signal.Length);
                        // Only the merged array remains referenced.
                        left_band_set_signal = null;
                        only_main_signal = null;


                        //Добавление в дополнительный луч записи данных с с левого файла
                        if (this.add_band_set != null && this.add_band_set.Count > 0)
                        {
                            // Built only when add_band_set has entries, in which case
                            // only_add_signal was filled above.
                            left_add_band_set_signal = new double[addition_at_left_disp];

                            for (int current_band_set_number = 0; current_band_set_number < this.add_band_set.Count; current_band_set_number++)
                            {
                                int band_number = this.add_band_set[current_band_set_number].band_number;
                                int modul_number = this.add_band_set[current_band_set_number].modul_number;

                                // additional_beam_number_BSA2 again replaces the per-entry beam,
                                // with the neighbour's header size.
                                long title_byte = left_file.byte_quantity_in_title + ((modul_number - 1) * service_data * many_colons_data + (additional_beam_number_BSA2 - 1) * many_colons_data + band_number - 1) * 4 ;
                                // Same starting record as for the main band set, so both merged
                                // arrays stay aligned.
                                long left_cursor_byte = title_byte + (left_file.point_quantity - addition_at_left_disp-1) * full_length_in_bytes;

                                launch_binary_reader.BaseStream.Seek(left_cursor_byte, SeekOrigin.Begin);

                                for (int cursor_position = 0; cursor_position < addition_at_left_disp; cursor_position++)
                                {
                                    left_add_band_set_signal[cursor_position] += launch_binary_reader.ReadSingle();
                                    launch_binary_reader.BaseStream.Seek(full_length_in_bytes - 4, SeekOrigin.Current);
                                }



                            }
                            //Массив, состоящий и из записи с соседнего файла и собственной
                            signal_in_add_band_set = new double[only_add_signal.Length + left_add_band_set_signal.Length];

                            // The add-band-set merge mirrors the main one: neighbour part first,
                            // own record after.
                            Array.Copy(left_add_band_set_signal, signal_in_add_band_set, left_add_band_set_signal.Length);
                            Array.Copy(only_add_signal, 0, signal_in_add_band_set, left_add_band_set_signal.Length, only_add_signal.Length);
                        }



                        // The window start moves into the neighbour by the borrowed count and
                        // becomes zero or negative in the current file's numbering; e.g. 1 − 50 =
                        // −49.
                        left_zero_number_before_extend -= addition_at_left_disp;
                        // Cleared so that the later centre index is number_of_added_points with no
                        // correction.
                        addition_at_left_disp = 0;
                        launch_binary_reader.Close();
                        launch_file_stream.Close();

                        // The neighbour's real and declared lengths differ. The merge is kept, but
                        // it is flagged through source_is_glued and logged.
                        if (left_file.there_is_disparity_of_real_and_declared_lenght == true)
                        {
                            this.there_are_problems_in_general_band_set = true;
                            this.source_is_glued = true;

                            string correction = "";
                            string action = "";

                            // The sign of real_lenght_sec_minus_declared selects the message: a
                            // positive value is reported as a duplicated stretch, a negative one
                            // as a dropped stretch.
                            if (left_file.real_lenght_sec_minus_declared > 0.0)
                            {
                                correction = " превышает декларированную на " + left_file.real_lenght_sec_minus_declared + " c.";
                                action = " в вырезанной записи продублирован участок этой длины.";
                            }
                            else
                            {
                                correction = " отстает от декларированной на " + Math.Abs(left_file.real_lenght_sec_minus_declared) + " с.";
                                action = " из записи выпал участок этой длины. Недостающие точки замещены ближайшими к ним точками.";
                            }

                            // The file name, the size of the difference and the consequence are
                            // logged, followed by a blank separator line.
                            this.log.Add("Реальная длина файла " + left_file_name + correction);
                            this.log.Add("В связи с этим" + action);
                            this.log.Add("");


                        }

                    }

                }
                else if (addition_at_right_disp > 0)
                {
                    // The right neighbour's name uses the current begin time plus two hours, in
                    // the same format as on the left.
                    System.DateTime right_datetime = general_hour.begin_of_observation_DateTime.AddHours(2);
                    right_file_name = right_datetime.Day.ToString("d2") + right_datetime.Month.ToString("d2") + (right_datetime.Year - 2000).ToString("d2") + "_" + right_datetime.Hour.ToString("d2") + "_N" + this.registrator_number + "_00.pnt";
                    // The naming type conversion and its success flag work as on the left.
                    right_file_name = Current_hour.Format_change(right_file_name, general_hour.file_name_type, out this.source_is_cutted_from_general_band_set);

                    // Same early exit as on the left when the naming format is unrecognised.
                    if (this.source_is_cutted_from_general_band_set == false)
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.there_are_problems_in_add_band_set = true;
                        this.source_is_cutted_from_add_band_set = false;
                        this.log.Add("Имя " + general_hour.name + " не принадлежит ни одному из стандартных форматов.");
                        return;
                    }

                    // Reached only with a recognised name, since the false case returned above.
                    if (this.source_is_cutted_from_general_band_set == true)
                    {

                        //Проверка наличия среди загруженных файлов файла для добавления. Если его нет загружена ссылка на нужный файл правого участка записи будет равна null

                        for (int current_file_number = 0; current_file_number < current_hours.Count; current_file_number++)
                        {
                            // Reuses an already loaded, correctly read hour with the same name.
                            if (current_hours[current_file_number] != null && current_hours[current_file_number].input_is_correct == true && current_hours[current_file_number].name == right_file_name)
                            {
                                right_file = current_hours[current_file_number];
                                break;
                            }
                        }


                        // Otherwise the file is read from the current file's folder.
                        if (right_file == null)
                            right_file = new Current_hour(general_directory + Path.DirectorySeparatorChar + right_file_name);

                        // A failed read gets one more try in the folder built from the path
                        // template.
                        if (right_file.input_is_correct == false)
                        {
                            if (Settings.standart_way_is_used == true)
                            {
                                // A template failure is only logged, and the unreadable neighbour
                                // is kept.
                                string need_way = BSA_parameters.Way_from_standart_way(Settings.standart_way, delta_current_year_sec, right_datetime, out is_correct, out description);
                                if (is_correct == false)
                                {
                                    log.Add("При попытке сформировать путь по шаблону на " + right_datetime.ToLongDateString() + " произошла ошибка: ");
                                    log.Add(description);
                                    log.Add("");
                                }
                                else
                                {
                                    // The template folder is tried only when it differs from the
                                    // folder already tried.
                                    if (need_way != general_directory)
                                        right_file = new Current_hour(need_way + Path.DirectorySeparatorChar + right_file_name);
                                }
                            }
                            // If the file is still unreadable, both band sets are flagged, the
                            // neighbour's log is appended, and the method returns with no signal.
                            if (right_file.input_is_correct == false)
                            {
                                source_is_cutted_from_general_band_set = false;
                                source_is_cutted_from_add_band_set = false;
                                this.there_are_problems_in_general_band_set = true;
                                this.there_are_problems_in_add_band_set = true;
                                this.log.Add("Источник не помещается полностью в одном файле наблюдений и требует привлечения данных из следующего часа.");
                                this.log.Add("Не удалось правильно считать файл со следующим часом наблюдений.");
                                this.log.AddRange(right_file.Log_clone());
                                return;
                            }
                        }
                    }

                    //Проверка совместимости файла со следующим часом с текущим файлом
                    double sec_difference = 0.0;
                    // Same defaults as on the left: compatible sampling, band count still to be
                    // confirmed.
                    bool sec_in_one_point_is_compatible = true;
                    bool band_quantity_is_same = false;
                    List<int> absent_modul_numbers = new List<int>();

                    // Reached only with a readable neighbour.
                    if (right_file.input_is_correct == true)
                    {
                        // Same relative-step test as on the left.
                        sec_difference = Math.Abs(general_hour.sec_in_one_point - right_file.sec_in_one_point);
                        if (sec_difference / Math.Min(general_hour.sec_in_one_point, right_file.sec_in_one_point) > multiplier_allowable_differ_within_sec_in_one_point_for_current_and_additional_hour_sec)
                            sec_in_one_point_is_compatible = false;

                        // Modules used by the band sets must be active in the neighbour.
                        List<int> active_modul_numbers = right_file.Modul_numbers_clone().ToList();

                        for (int current_band_set_number = 0; current_band_set_number < this.general_band_set.Count; current_band_set_number++)
                            if (!active_modul_numbers.Contains(this.general_band_set[current_band_set_number].modul_number))
                                absent_modul_numbers.Add(this.general_band_set[current_band_set_number].modul_number);

                        // Only null is checked here; an empty add_band_set simply adds nothing to
                        // the list.
                        if (this.add_band_set != null)
                        {
                            for (int current_band_set_number = 0; current_band_set_number < this.add_band_set.Count; current_band_set_number++)
                                if (!active_modul_numbers.Contains(this.add_band_set[current_band_set_number].modul_number))
                                    absent_modul_numbers.Add(this.add_band_set[current_band_set_number].modul_number);
                        }

                        // Band counts must match for the shared offset and record-size formulas to
                        // fit the neighbour.
                        if (right_file.band_quantity == general_hour.band_quantity)
                            band_quantity_is_same = true;
                    }

                    // Any incompatibility leaves the record unextended at the right. The centre
                    // index is unaffected, because addition_at_left_disp is 0 in this branch.
                    if (right_file.input_is_correct == false || sec_in_one_point_is_compatible == false || absent_modul_numbers.Count > 0 || band_quantity_is_same == false)
                    {
                        // The shortfall is reported only above allowable_deficit_of_reserve_sec
                        // seconds.
                        if (addition_at_right_disp * this.sec_in_one_point > allowable_deficit_of_reserve_sec)
                        {
                            this.there_are_problems_in_general_band_set = true;
                            this.source_is_on_the_edge_in_general_band_set = true;
                            this.log.Add("При вырезании источника " + this.name_B1950 + "не считаны данные за следующий час, в котором находятся первые " + addition_at_right_disp * this.sec_in_one_point + "секунд записи");

                            string necessary_info = "с учетом, что с каждой стороны от источника положено иметь " + (reserve_for_smoothed * this.sec_in_one_point) + " c. запаса";
                            if (svertka_regime != Svertka_regime.none)
                                necessary_info += " (для предварительной свертки).";
                            this.log.Add(necessary_info);

                            this.log.Add("Это может привести к проблемам в обработке источника");
                            this.log.Add("Причины, по которым данные не считаны:");

                            // One block of reasons follows for each failed check.
                            if (right_file.input_is_correct == false)
                            {
                                foreach (string line in right_file.Log_clone())
                                    this.log.Add(line);
                            }
                            if (sec_in_one_point_is_compatible == false)
                            {
                                this.log.Add("В файле " + this.general_file_name + " в 1 точке " + general_hour.sec_in_one_point + " с., а в файле " + right_file_name + " " + right_file.sec_in_one_point + " c.");
                                this.log.Add("Разница составляет " + sec_difference + " с., что превышает допустимые 1% от минимального из этих двух значений");
                            }
                            if (absent_modul_numbers.Count > 0)
                                this.log.Add("В файле " + right_file_name + " не активны некоторые модули, в которых наблюдался источник. Список таких модулей: " + Servis.Diapason_print(absent_modul_numbers.ToArray()));
                            if (band_quantity_is_same == false)
                                this.log.Add("В файле " + this.general_file_name + " " + general_hour.band_quantity + " частотных полос, а в файле " + right_file_name + " - " + right_file.band_quantity);
                            this.log.Add("");
                        }
                    }
                    else
                    {
                        // The right neighbour joins current_hours for later reuse.
                        current_hours.Add(right_file);
                        FileStream launch_file_stream = new FileStream(right_file.way, FileMode.Open, FileAccess.Read);
                        BinaryReader launch_binary_reader = new BinaryReader(launch_file_stream);

                        // The right-hand part, one summed value per missing point.
                        double[] right_band_set_signal = new double[addition_at_right_disp];

                        double[] right_add_band_set_signal = null;

                        for (int current_band_set_number = 0; current_band_set_number < this.general_band_set.Count; current_band_set_number++)
                        {
                            int band_number = this.general_band_set[current_band_set_number].band_number;
                            int modul_number = this.general_band_set[current_band_set_number].modul_number;
                           int beam = this.general_band_set[current_band_set_number].beam_number;

                            // Column offset with the neighbour's header size and the current
                            // file's layout.
                            long title_byte = right_file.byte_quantity_in_title + ((modul_number - 1) * service_data * many_colons_data + (beam - 1) * many_colons_data + band_number - 1) * 4;

                            //И шапка и запись
                            long right_cursor_byte = title_byte;

                            // The right part starts at the neighbour's first time point, directly
                            // after its header.
                            launch_binary_reader.BaseStream.Seek(right_cursor_byte, SeekOrigin.Begin);

                            for (int cursor_position = 0; cursor_position < addition_at_right_disp; cursor_position++)
                            {
                                // Same stride as elsewhere: read one float, then skip to the next
                                // time point.
                                right_band_set_signal[cursor_position] += launch_binary_reader.ReadSingle();
                                launch_binary_reader.BaseStream.Seek(full_length_in_bytes - 4, SeekOrigin.Current);
                            }
                        }

                        //Массив, состоящий и из собственной записи и записи с соседнего файла 
                        signal_in_general_band_set = new double[only_main_signal.Length + right_band_set_signal.Length];

                        // The own record goes first and the right part after it.
                        Array.Copy(only_main_signal, signal_in_general_band_set, only_main_signal.Length);
                        Array.Copy(right_band_set_signal, 0, signal_in_general_band_set, only_main_signal.Length, right_band_set_signal.Length);
                        // Only the merged array stays referenced.
                        only_main_signal = null;
                        right_band_set_signal = null;


                        if (this.add_band_set != null && this.add_band_set.Count > 0)
                        {
                            // Built only when add_band_set has entries, in which case
                            // only_add_signal exists.
                            right_add_band_set_signal = new double[addition_at_right_disp];

                            for (int current_band_set_number = 0; current_band_set_number < this.add_band_set.Count; current_band_set_number++)
                            {
                                int band_number = this.add_band_set[current_band_set_number].band_number;
                                int modul_number = this.add_band_set[current_band_set_number].modul_number;
                              
                                // The add band set again reads beam additional_beam_number_BSA2.
                                long title_byte = right_file.byte_quantity_in_title + ((modul_number - 1) * service_data * many_colons_data + (additional_beam_number_BSA2 - 1) * many_colons_data + band_number - 1) * 4;

                                //И шапка и запись
                                long right_cursor_byte = title_byte;

                                // Starts at the neighbour's first time point.
                                launch_binary_reader.BaseStream.Seek(right_cursor_byte, SeekOrigin.Begin);


                                for (int cursor_position = 0; cursor_position < addition_at_right_disp; cursor_position++)
                                {
                                    right_add_band_set_signal[cursor_position] += launch_binary_reader.ReadSingle();
                                    launch_binary_reader.BaseStream.Seek(full_length_in_bytes - 4, SeekOrigin.Current);
                                }
                            }

                            //Массив, состоящий и из собственной записи и записи с соседнего файла 
                            signal_in_add_band_set = new double[only_add_signal.Length + right_add_band_set_signal.Length];

                            // Own add signal first, then the right part, so it stays aligned with
                            // the main signal.
                            Array.Copy(only_add_signal, signal_in_add_band_set, only_add_signal.Length);
                          
                            Array.Copy(right_add_band_set_signal, 0, signal_in_add_band_set, only_add_signal.Length, right_add_band_set_signal.Length);
                            only_add_signal = null;
                            right_add_band_set_signal = null;
                        }
                        // Cleared once the right part is merged.
                        addition_at_right_disp = 0;

                        // The neighbour's reader is closed after both band sets are merged.
                        launch_binary_reader.Close();
                        launch_file_stream.Close();

                        // Length mismatch of the right neighbour: the merge is kept but flagged as
                        // glued and logged.
                        if (right_file.there_is_disparity_of_real_and_declared_lenght == true ) 
                        {
                            this.there_are_problems_in_general_band_set = true;
                            source_is_glued = true;

                            string correction = "";
                            string action = "";
                            // The sign of the difference selects the duplicated or dropped-stretch
                            // message.
                            if (right_file.real_lenght_sec_minus_declared > 0.0)
                            {
                                correction = " превышает декларированную на " + right_file.real_lenght_sec_minus_declared + " c.";
                                action = " в вырезанной записи продублирован участок этой длины.";
                            }
                            else
                            {
                                correction = " отстает от декларированной на " + Math.Abs(right_file.real_lenght_sec_minus_declared) + " с.";
                                action = " из записи выпал участок этой длины. Недостающие точки замещены ближайшими к ним точками.";
                            }
                            // The file name, the difference and the consequence are logged,
                            // followed by a blank line.
                            this.log.Add("Реальная длина файла " + right_file_name + correction);
                            this.log.Add("В связи с этим" + action);
                            this.log.Add("");
                        }
                        
                    }
                }

                //Если данные соседнего часа не привлечены, используется только собственная запись
                if (signal_in_general_band_set == null)
                {
                    // Reached when a neighbour was needed but not merged. The own record is used
                    // as is and is shorter than the planned window.
                    signal_in_general_band_set = only_main_signal;
                    // The add signal follows the same choice, so both arrays stay aligned.
                    signal_in_add_band_set = only_add_signal;
                }

                /// Окончательное формирование сигнала

                current_hours.Add(general_hour);

                //Подсчет для медианного фильтра и их применение к обыкновенному сигналу 
                int number_of_point_needed_in_mean = (int)(1.5 / this.sec_in_one_point);
                // The median window is the whole number of points in 1.5 s, made odd. A step of
                // 0.125 s gives 12, raised to 13; a step of 0.25 s gives 6, raised to 7.
                int ignored = 0;

                // Only the remainder of Math.DivRem is used; the quotient is discarded.
                Math.DivRem(number_of_point_needed_in_mean, 2, out ignored);
                if (ignored == 0) number_of_point_needed_in_mean += 1;



                // Enumerable.Min throws on an empty array, so this line needs at least one point.
                double min = signal_in_general_band_set.Min();
                // A negative minimum is removed by shifting the whole signal up by −min, which
                // makes the smallest value exactly 0; e.g. a minimum of −3 adds 3 everywhere.
                // Signals that are already non-negative are left untouched.
                if (min < 0)
                {
                    for (int tied_number = 0; tied_number < signal_in_general_band_set.Length; tied_number++)
                        signal_in_general_band_set[tied_number] -= min;
                }


                // Expected index of point_number_in in the assembled array: number_of_added_points
                // less any points still missing at the left. E.g. with 150 added points and none
                // missing it is 150, which in window 850..1150 is point 1000.
                int shift_number = number_of_added_points - addition_at_left_disp;

                // With a Svertka_regime the centre comes from Data_processing.Svertka and the
                // record is cut around it. Otherwise the centre index above is used.
                if (svertka_regime != Svertka_regime.none)
                {

                    int smoothed_part_number = 0;
                    // The median pre-filter works on its own result array.
                    double[] smoothed = Data_processing.Median_filter(signal_in_general_band_set, number_of_point_needed_in_mean, 1, out is_correct, out description);
                      
                    
                    if (is_correct == false)
                    {
                        this.there_are_problems_in_general_band_set = true;
                        log.Add("При попытке медианной фильтрации перед сверткой произошла ошибка: ");
                        log.Add(description);
                        log.Add("Свертка будет произведена без медианной фильтрации");
                        // On failure the unfiltered signal is cloned, so
                        // signal_in_general_band_set stays unchanged for the cut below.
                        smoothed = (double[])signal_in_general_band_set.Clone();
                    }

                    // Twice the points in 30 s; e.g. 600 at a step of 0.1 s.
                    int amount_of_points_needed_for_resverguny_in_cycle_regime = (int)( 2 * Math.Round(30 / this.sec_in_one_point));
                    // lenght_source_coefficient_sec is divided by cos(delta_current_year_rad) and
                    // the step; e.g. 240 s at a cosine of 0.5 and a step of 0.1 s gives
                    // 240/(0.5·0.1) = 4800.
                    int amount_of_points_needed_for_theoretical_resverguny = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(delta_current_year_rad) * this.sec_in_one_point));

                    double[] prepared = null;
                    
                    // In initial_signal mode the signal is averaged over round(1/sec_in_one_point)
                    // points, and both counts are recomputed with a step of exactly 1.
                    if (svertka_regime == Svertka_regime.initial_signal)
                    {
                        prepared = Data_processing.Averaging(smoothed, (int)Math.Round(1 / this.sec_in_one_point), out is_correct, out description);
                        // An averaging failure marks the main band set as not cut but does not
                        // stop the method; prepared then holds whatever Averaging returned.
                        if (is_correct == false)
                        {
                            this.source_is_cutted_from_general_band_set = false;
                            this.there_are_problems_in_general_band_set = true;
                            log.Add("При попытке усреднить сигнал перед сверткой произошла ошибка: ");
                            log.Add(description);
                        }
                        // With a step of 1, the two counts become 60 and round(coefficient / cos).
                        amount_of_points_needed_for_resverguny_in_cycle_regime = (int)(2 * Math.Round(30.0));
                        amount_of_points_needed_for_theoretical_resverguny = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(delta_current_year_rad) * 1));
                    }

                    // In scintillations mode Difference_filter is applied with a window of
                    // round(1.5/sec_in_one_point) points, keeping the original point step.
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        prepared = Data_processing.Difference_filter(smoothed, (int)Math.Round(1.5 / this.sec_in_one_point));
                        for (int counter = 0; counter < prepared.Length; counter++)
                        { 
                            // Absolute values are taken in place, so Svertka receives only
                            // non-negative values.
                            prepared[counter] = Math.Abs(prepared[counter]);
                        }
                        
                    }

                    // The intermediate arrays are released as soon as they have been used.
                    smoothed = null;

                    // Svertka returns an index into prepared, which becomes the new centre.
                    smoothed_part_number = Data_processing.Svertka(prepared, amount_of_points_needed_for_resverguny_in_cycle_regime, amount_of_points_needed_for_theoretical_resverguny, out is_correct, out description);

                    prepared = null;

                    // A Svertka failure ends the method: the main band set is marked as not cut,
                    // and the add band set and the inscription calls are skipped.
                    if (is_correct == false)
                    {
                        source_is_cutted_from_general_band_set = false;
                        this.there_are_problems_in_general_band_set = true;
                        log.Add("При попытке свернуть сигнал с диаграммой направленности произошла ошибка: ");
                        log.Add(description);
                        log.Add("Источник из основного луча не вырезан");
                        return;
                    }

                    

                    // In initial_signal mode the index counts averaged elements, so it is scaled
                    // back to points; e.g. 125 × 10 = 1250 at a step of 0.1 s.
                    if (svertka_regime == Svertka_regime.initial_signal)
                        shift_number = smoothed_part_number * (int)Math.Round(1.0 / this.sec_in_one_point);
                    // In scintillations mode the index is already in points.
                    if (svertka_regime == Svertka_regime.scintillations)
                        shift_number = smoothed_part_number;

                                 

                    // Recomputed as half the source plus the final-cut reserve, without the
                    // Svertka reserve; e.g. 100 points and 10 s at 0.1 s give 50 + 100 = 150.
                    number_of_added_points = (int)(this.purely_source_lenght_point / 2 + lenght_reserve_for_final_cutting_sec / this.sec_in_one_point);


                    // more counts the points the cut loses at the left edge, so that the
                    // culmination index inside the cut stays correct.
                    int more = 0;
                    // The cut window is [shift − added, shift + added]; e.g. shift 1250 with 150
                    // added gives 1100..1400.
                    int left_cut_number = shift_number - number_of_added_points;
                    // With shift 100 and 150 added, the start would be −50, so more becomes 50 and
                    // the cut begins at element 0.
                    if (left_cut_number < 0)
                    {
                        more = -left_cut_number;
                        left_cut_number = 0;
                    }

                    // The end is clamped to the last element of the assembled array.
                    int right_cut_number = shift_number + number_of_added_points;
                    if (!(right_cut_number < signal_in_general_band_set.Length))
                        right_cut_number = signal_in_general_band_set.Length - 1;


                    // Length right − left + 1; e.g. 1100..1400 gives 301 points.
                    initial_signal_in_general_band_set = new double[right_cut_number - left_cut_number + 1];
                    Array.Copy(signal_in_general_band_set, left_cut_number, initial_signal_in_general_band_set, 0, initial_signal_in_general_band_set.Length);

                    // The culmination sits at added − more inside the cut; e.g. 150 in the
                    // unclamped example and 100 when 50 points were clipped.
                    this.culmination_number_in_cutting_record = number_of_added_points - more;
                }
                else
                {
                    // Without a Svertka_regime the whole assembled signal is kept, and the
                    // culmination is the expected centre index.
                    initial_signal_in_general_band_set = signal_in_general_band_set;
                    culmination_number_in_cutting_record = shift_number;
                }

                // Adding the window start turns the array index into a point number of the current
                // file; e.g. index 150 with start 850 gives point 1000. After a left merge the
                // start can be zero or negative.
                culmination_moment_number_in_full_record = shift_number + left_zero_number_before_extend;

                // The source edges in the cut record lie half a source length on either side of
                // the culmination; e.g. culmination 150 with 100 points gives 100 and 200.
                this.left_zero_number_in_cutting_record = this.culmination_number_in_cutting_record - (int)(Math.Round(this.purely_source_lenght_point / 2.0));
                this.right_zero_number_in_cutting_record = this.culmination_number_in_cutting_record + (int)(Math.Round(this.purely_source_lenght_point / 2.0));

                double a0, delta0, Star_Time_sec;

                // Star_Time returns three values for the observation start, which are combined
                // linearly below.
                Astrometry.Star_Time(begin_of_observation, out a0, out delta0, out Star_Time_sec);

                // The corrected time is
                // a0·max_distance_from_nearest_beam_that_source_might_be_obderved_sec +
                // delta0·lenght_reserve_for_final_cutting_sec + Star_Time_sec.
                double corrected_Star_Time_sec = a0 * max_distance_from_nearest_beam_that_source_might_be_obderved_sec + delta0 * lenght_reserve_for_final_cutting_sec + Star_Time_sec;

                // The culmination point number, the step, both years and the corrected time
                // produce a_from_observation_sec and d_from_observation_sec.
                Astrometry.Coordinates_from_apparent_culmination_moment(culmination_moment_number_in_full_record, this.sec_in_one_point, general_hour.begin_of_observation_DateTime.Year, Settings.coordinate_year, delta_current_year_sec, corrected_Star_Time_sec, out a_from_observation_sec, out d_from_observation_sec, out is_correct, out description);

                // A failure here is logged, and processing of the main band set continues.
                if (is_correct == false)
                {
                    this.there_are_problems_in_general_band_set = true;
                    this.log.Add("Не удалось рассчитать прямое восхождения источника по наблюдениям. Причина: ");
                    this.log.Add(description);
                }


                // Observed minus catalogue value, using whatever a_from_observation_sec holds
                // after the call above.
                this.differense_a_from_observ_a_from_cat_sec = a_from_observation_sec - a_from_catalogues_sec;

                //По умолчанию медианная фильтрация после вырезания фрагмента записи проводится всегла, поэтому данные 
                if (median_filter_is_needed)
                {
                    // An optional second median filter with the same odd window, applied to the
                    // cut record only. The returned array is assigned before is_correct is
                    // checked.
                    this.initial_signal_in_general_band_set = Data_processing.Median_filter(this.initial_signal_in_general_band_set, number_of_point_needed_in_mean, 1, out is_correct, out description);

                    if (is_correct == false)
                    {
                        log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
                        log.Add(description);
                    }
                }




                // The add pipeline repeats the main one on its own arrays. It shares
                // left_zero_number_before_extend, addition_at_left_disp and, with a
                // Svertka_regime, the recomputed number_of_added_points.
                if (signal_in_add_band_set != null)
                {

                    // The same odd median window as for the main signal.
                    int number_of_point_needed_in_mean_add = (int)(1.5 / this.sec_in_one_point);            
                    int ignored_add = 0;

                    // Only the remainder decides whether the window is raised by one.
                    Math.DivRem(number_of_point_needed_in_mean_add, 2, out ignored_add);
                    if (ignored_add == 0) number_of_point_needed_in_mean_add += 1;


                    // The add signal is raised the same way when its minimum is negative.
                    double min_add = signal_in_add_band_set.Min();
                    if (min_add < 0)
                    {
                        for (int tied_number = 0; tied_number < signal_in_add_band_set.Length; tied_number++)
                            signal_in_add_band_set[tied_number] -= min_add;
                    }


                    // Without a Svertka_regime, number_of_added_points still holds its first
                    // value, so this gives the same centre as the main signal. With a
                    // Svertka_regime it is replaced below.
                    shift_number = number_of_added_points - addition_at_left_disp;

                    if (svertka_regime != Svertka_regime.none)
                    {

                        int smoothed_part_number = 0;
                        // Median pre-filter, with the unfiltered signal cloned if it fails.
                        double[] smoothed = Data_processing.Median_filter(signal_in_add_band_set, number_of_point_needed_in_mean_add, 1, out is_correct, out description);


                        if (is_correct == false)
                        {
                            this.there_are_problems_in_add_band_set = true;
                            log.Add("При попытке медианной фильтрации в дополнительном луче перед сверткой произошла ошибка: ");
                            log.Add(description);
                            log.Add("Свертка будет произведена без медианной фильтрации");
                            smoothed = (double[])signal_in_add_band_set.Clone();
                        }


                        // The same point counts as for the main signal.
                        int amount_of_points_needed_for_resverguny_in_cycle_regime = (int)( 2 * Math.Round(30 / this.sec_in_one_point));
                        int amount_of_points_needed_for_theoretical_resverguny = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(delta_current_year_rad) * this.sec_in_one_point));

                        double[] prepared = null;

                        // In initial_signal mode the averaging and the step-1 counts are handled
                        // as in the main pipeline.
                        if (svertka_regime == Svertka_regime.initial_signal)
                        {
                            prepared = Data_processing.Averaging(smoothed, (int)Math.Round(1 / this.sec_in_one_point), out is_correct, out description);
                            if (is_correct == false)
                            {
                                // An averaging failure marks the add band set as not cut and
                                // continues.
                                this.source_is_cutted_from_add_band_set = false;
                                this.there_are_problems_in_add_band_set = true;
                                log.Add("При попытке усреднить сигнал в дополнительном луче перед сверткой произошла ошибка: ");
                                log.Add(description);
                            }
                            amount_of_points_needed_for_resverguny_in_cycle_regime = (int)(2 * Math.Round(30.0));
                            amount_of_points_needed_for_theoretical_resverguny = (int)Math.Round(lenght_source_coefficient_sec / (Math.Cos(delta_current_year_rad) * 1));
                        }

                        if (svertka_regime == Svertka_regime.scintillations)
                        {
                            // In scintillations mode the same difference filter and absolute
                            // values are used.
                            prepared = Data_processing.Difference_filter(smoothed, (int)Math.Round(1.5 / this.sec_in_one_point));
                            for (int counter = 0; counter < prepared.Length; counter++)
                            {
                                prepared[counter] = Math.Abs(prepared[counter]);
                            }
                        }

                        smoothed = null;

                        // The centre of the add signal comes from its own Svertka run, not from
                        // the main one.
                        smoothed_part_number = Data_processing.Svertka(prepared, amount_of_points_needed_for_resverguny_in_cycle_regime, amount_of_points_needed_for_theoretical_resverguny, out is_correct, out description);


                        prepared = null;

                        // A failure returns before Band_set_inscription_BSA3, even though the main
                        // band set has already been cut.
                        if (is_correct == false)
                        {
                            this.source_is_cutted_from_add_band_set = false;
                            this.there_are_problems_in_add_band_set = true;
                            log.Add("При попытке свернуть сигнал в дополнительном луче с диаграммой направленности произошла ошибка: ");
                            log.Add(description);
                            log.Add("Источник из основного луча не вырезан");
                            return;
                        }



                        // Scaled back to points in initial_signal mode, as for the main signal.
                        if (svertka_regime == Svertka_regime.initial_signal)
                            shift_number = smoothed_part_number * (int)Math.Round(1.0 / this.sec_in_one_point);
                        if (svertka_regime == Svertka_regime.scintillations)
                            shift_number = smoothed_part_number;



                        // Same recomputation as in the main pipeline.
                        number_of_added_points = (int)(this.purely_source_lenght_point / 2 + lenght_reserve_for_final_cutting_sec / this.sec_in_one_point);


                        // Same clamped cut window, with more counting the points clipped at the
                        // left.
                        int more = 0;
                        int left_cut_number = shift_number - number_of_added_points;
                        if (left_cut_number < 0)
                        {
                            more = -left_cut_number;
                            left_cut_number = 0;
                        }

                        int right_cut_number = shift_number + number_of_added_points;
                        // The end is clamped to the add signal's last element.
                        if (!(right_cut_number < signal_in_add_band_set.Length))
                            right_cut_number = signal_in_add_band_set.Length - 1;


                        initial_signal_in_add_band_set = new double[right_cut_number - left_cut_number + 1];

                        Array.Copy(signal_in_add_band_set, left_cut_number, initial_signal_in_add_band_set, 0, initial_signal_in_add_band_set.Length);

                        // The culmination index inside the cut add record.
                        this.culmination_number_in_cutting_record_in_add_band_set = number_of_added_points - more;
                    }
                    else
                    {
                        initial_signal_in_add_band_set = signal_in_add_band_set;
                        // Without a Svertka_regime the whole add signal is kept and the expected
                        // centre is used.
                        culmination_number_in_cutting_record_in_add_band_set = shift_number;
                    }

                    // Converted to a point number of the current file with the shared window
                    // start.
                    culmination_moment_number_in_full_record_in_add_band_set = shift_number + left_zero_number_before_extend;

                     // Edges at half a source length on either side of the add culmination.
                     left_zero_number_in_cutting_record_in_add_band_set = culmination_number_in_cutting_record_in_add_band_set -
(int)(Math.Round(this.purely_source_lenght_point / 2.0));
                    right_zero_number_in_cutting_record_in_add_band_set = culmination_number_in_cutting_record_in_add_band_set +
                        (int)(Math.Round(this.purely_source_lenght_point / 2.0));



                    // d_from_observation_in_add_band_set_sec is local and is not kept after the
                    // call.
                    double a00, delta00, Star_Time_sec0, d_from_observation_in_add_band_set_sec;

                    // Same start time and same combination as for the main band set.
                    Astrometry.Star_Time(begin_of_observation, out a00, out delta00, out Star_Time_sec0);

                    double corrected_Star_Time_sec0 = a00 * max_distance_from_nearest_beam_that_source_might_be_obderved_sec + delta00 * lenght_reserve_for_final_cutting_sec + Star_Time_sec0;

                    // Observed coordinates for the add band set from its own culmination point
                    // number.
                    Astrometry.Coordinates_from_apparent_culmination_moment(culmination_moment_number_in_full_record_in_add_band_set, this.sec_in_one_point, general_hour.begin_of_observation_DateTime.Year, Settings.coordinate_year, delta_current_year_sec, corrected_Star_Time_sec0, out a_from_observation_in_add_band_set_sec, out d_from_observation_in_add_band_set_sec, out is_correct, out description);

                    if (is_correct == false)
                    {
                        this.there_are_problems_in_add_band_set = true;
                        this.log.Add("Не удалось рассчитать прямое восхождения источника по наблюдениям в дополнительном луче. Причина: ");
                        this.log.Add(description);
                    }


                    this.differense_a_from_observ_a_from_cat_sec = a_from_observation_sec - a_from_catalogues_sec;

                    //По умолчанию медианная фильтрация после вырезания фрагмента записи проводится всегла, поэтому данные 
                    if (median_filter_is_needed)
                    {
                        // An optional median filter of the cut add record with the same window.
                        this.initial_signal_in_add_band_set = Data_processing.Median_filter(this.initial_signal_in_add_band_set, number_of_point_needed_in_mean_add, 1, out is_correct, out description);

                        if (is_correct == false)
                        {
                            log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
                            this.there_are_problems_in_add_band_set = true;
                            log.Add(description);
                        }
                    }

                    

                    // Set once the add pipeline reaches its end.
                    this.source_is_cutted_from_add_band_set = true;

                }

                // Writes the inscription for the main band set, and for the additional one only
                // when there_is_add_band_set is true. Every early return above skips both calls.
                this.Band_set_inscription_BSA3(Source.General_or_add_band_set.general_band_set);
                if (this.there_is_add_band_set==true)
                    this.Band_set_inscription_BSA3(Source.General_or_add_band_set.add_band_set);
            }
            #endregion
        }
    }
}
