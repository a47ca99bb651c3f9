/*
 * Cuts one radio source out of a day's multi-beam observation record and builds text that says
 * where the cut signal came from. Both constructors follow the same path. First they fix a 0.1 s
 * sample step and get a culmination point and a beam: from catalogue coordinates through
 * precession and the nearest beam, or from a given point and beam number. Unless the convolution
 * mode is none, they refine that point by convolving a pre-cut, offset-corrected, median-filtered
 * fragment. They then cut a wider final fragment around the point and record the source's centre
 * and zero points inside it. Failures are not thrown: they set the cut and problem flags, add
 * lines to log, and usually end the constructor early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;


namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        #region Источник

        /// <summary>
        /// Класс, позволяющий вырезать источник из широкоапертурной записи и предоставляющий сводку по нему.
        /// </summary>
        ///
        public partial class Source
        {
            /// <summary>
            /// Строит строку с информацией о том, где хранится вырезанный сигнал
            /// Копия метода из класса Form1 для записей с одним источником
            /// </summary>
            /// <param name="general_or_add_band_set"></param>
            private void Band_set_inscription_BSA3(General_or_add_band_set general_or_add_band_set)
            {
                // The text is built by appending to this string and is stored in the general or
                // the additional inscription field only at the end. The early return below leaves
                // both fields untouched.
                string band_set_inscription = "";

                // Only short_data and BSA3 records carry registrator, module and beam numbers per
                // band, so any other record type leaves the inscription as it was.
                if (date_type != BSA_parameters.Date_type.short_data && date_type != BSA_parameters.Date_type.BSA3)
                {
                    return;
                }

                List<BSA_parameters.BSA3_band> band_set = new List<BSA_parameters.BSA3_band>();//всё, что хранится в собранном файле в порядке их расположения с учетом отсутствия какого-либо луча

                // Works on a copy, so grouping and sorting below never reorder the stored general
                // or additional band lists.
                if (general_or_add_band_set == General_or_add_band_set.general)
                {
                    band_set.AddRange(general_band_set);
                }
                else
                {
                    band_set.AddRange(add_band_set);
                }

                /* список групп, перечисленных по индексу в исходном списке, каждая из которых включает записи, имеющие общие номера регистратора, модуля и луча */
                List<List<BSA_parameters.BSA3_band>> band_set_separated_by_group =
                    new List<List<BSA_parameters.BSA3_band>>();

                // The first band seeds the first group, so the band set must hold at least one
                // element; band_set[0] needs that.
                band_set_separated_by_group.Add(new List<BSA_parameters.BSA3_band>());
                band_set_separated_by_group[0].Add(band_set[0]);
                // Linear grouping: each band is compared with the first member of every existing
                // group and joins the first group with the same registrator, module and beam.
                // Otherwise it opens a new group. Bands keep their original order inside a group.
                for (int i = 1; i < band_set.Count; i++)
                {
                    bool band_is_in_existed_group = false;
                    for (int j = 0; j < band_set_separated_by_group.Count; j++)
                    {
                        if (band_set[i].registrator_number == band_set_separated_by_group[j][0].registrator_number
                            && band_set[i].modul_number == band_set_separated_by_group[j][0].modul_number
                            && band_set[i].beam_number == band_set_separated_by_group[j][0].beam_number)
                        {
                            //если луч с таким номером регистратора и модуля обнаружен, эти данные добавляются в группу записей под таким же номером
                            band_is_in_existed_group = true;
                            band_set_separated_by_group[j].Add(band_set[i]);
                            break;
                        }
                    }
                    // No existing group matched, so a new group is appended at the end, in order
                    // of first appearance.
                    if (band_is_in_existed_group == false)
                    {
                        band_set_separated_by_group.Add(new List<BSA_parameters.BSA3_band>());
                        band_set_separated_by_group[band_set_separated_by_group.Count - 1].Add(band_set[i]);
                    }
                }

                /* внутренние индексы соответствия записей */
                int[] band_set_separated_by_group_indexes = new int[band_set_separated_by_group.Count];
                // The tape position of each group is the index field of its first band, which is
                // the earliest member because groups are filled in list order.
                int[] band_set_separated_by_group_start_in_tape = new int[band_set_separated_by_group.Count];
                for (int i = 0; i < band_set_separated_by_group.Count; i++)
                {
                    band_set_separated_by_group_indexes[i] = i;
                    // Array.Sort with two arrays sorts the positions and carries the group indexes
                    // along. Example: first-band indexes 7 and 2 for groups 0 and 1 give the order
                    // [1, 0], so the group lying earlier in the file is printed first.
                    band_set_separated_by_group_start_in_tape[i] = band_set_separated_by_group[i][0].index;
                }

                //сортировка внутренних индексов соответствия записей по положению первой записи группы
                Array.Sort(band_set_separated_by_group_start_in_tape, band_set_separated_by_group_indexes);

                /* переменные, хранящие мгновенные номера регистратора, модуля и луча */
                int reg_number = 0;
                // These hold the last printed numbers and start at 0. A number is written only
                // when it differs from the previous group's, and a first group whose number is 0
                // prints no label.
                int mod_number = 0;
                int beam_number = 0;

                // Walks the groups in tape order and emits only the parts that changed. Example:
                // groups (reg 1, mod 2, beam 3) and (1, 2, 4) give "1-th registrator, 2-th modul,
                // 3-th beam, bands: … 4-th beam, bands: …".
                for (int i = 0; i < band_set_separated_by_group_indexes.Length; i++)
                {
                    // Each group is identified by its first band; every member shares these three
                    // numbers, so any member would do.
                    if (band_set_separated_by_group[band_set_separated_by_group_indexes[i]][0].registrator_number != reg_number)
                    {
                        reg_number = band_set_separated_by_group[band_set_separated_by_group_indexes[i]][0].registrator_number;
                        band_set_inscription += reg_number + "-th registrator, ";
                    }

                    if (band_set_separated_by_group[band_set_separated_by_group_indexes[i]][0].modul_number != mod_number)
                    {
                        mod_number = band_set_separated_by_group[band_set_separated_by_group_indexes[i]][0].modul_number;
                        band_set_inscription += mod_number + "-th modul, ";
                    }

                    if (band_set_separated_by_group[band_set_separated_by_group_indexes[i]][0].beam_number != beam_number)
                    {
                        beam_number = band_set_separated_by_group[band_set_separated_by_group_indexes[i]][0].beam_number;
                        band_set_inscription += beam_number + "-th beam, ";
                    }

                    band_set_inscription += "bands: ";

                    /* Добавление новых номеров каналов приема в массив bands_numbers */
                    int[] bands_numbers = new int[band_set_separated_by_group[band_set_separated_by_group_indexes[i]].Count];
                    // Collects the band numbers of the group in the order they appear in the file.
                    for (int j = 0; j < bands_numbers.Length; j++)
                    {
                        bands_numbers[j] = band_set_separated_by_group[band_set_separated_by_group_indexes[i]][j].band_number;
                    }

                    // A lone band whose number is one past the per-beam band count is printed as
                    // "all"; any other single band is printed as its number. Two or more bands go
                    // through Servis.Diapason_print.
                    if (bands_numbers.Length == 1)
                    {
                        if (bands_numbers[0] == BSA_parameters.band_quantity_in_one_beam + 1)
                        {
                            band_set_inscription += "all ";
                        }
                        else
                        {
                            band_set_inscription += bands_numbers[0];
                        }
                    }
                    else
                    {
                        band_set_inscription += Servis.Diapason_print(bands_numbers) + " ";
                    }
                }

                // The same enum that chose the input list also chooses which inscription field
                // receives the result.
                if (general_or_add_band_set == General_or_add_band_set.general)
                {
                    general_band_set_inscription = band_set_inscription;
                }
                else
                {
                    add_band_set_inscription = band_set_inscription;
                }
            }

            #region конструкторы

            /// <summary>
            /// Конструктор класса Source, позволяющий вырезать из записи источник с заданными по каталогам координатами.
            /// У методов класса до вырезания указанного источника проверяется попадание этого источника в соответствующий луч с учетом склонения луча и источника последнего.
            /// </summary>
            /// <param name="current_day">день наблюдений, в котором находится исследуемый источник</param>
            /// <param name="a_sec">прямое восхождение данного источника, секунды дуги</param>
            /// <param name="d_sec">склонение данного источника, секунды дуги</param>
            /// <param name="coordinate_year">год, на который приведены координаты</param>
            /// <param name="svertka_regime">способ свертки с ДН</param>
            /// <param name="median_filter_1_5_s_is_need">true - требуется медианная фильтрация с шириной окна 1.5 секунды</param>
            internal Source(Current_day current_day, double a_sec, double d_sec, int coordinate_year,
                Svertka_regime svertka_regime, bool median_filter_1_5_s_is_need)
            {
                // Constructor that starts from catalogue coordinates. The flags set before the
                // null checks are recorded even when the constructor returns early.
                this.coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_catalogue;

                /* свертка не применяется только в режиме none */
                this.svertka_was_applied = true;
                // Every regime except none leads to the convolution branch below.
                if (svertka_regime == Svertka_regime.none) { this.svertka_was_applied = false; }

                // Only records the choice; the final fragment is median-filtered further down only
                // when this is true.
                this.median_filter_was_applied = median_filter_1_5_s_is_need;

                /* если день и класс успешно считаны - переход к основному коду */
                if (current_day == null)
                {
                    // With no day object, only the general flag and the log are set; the
                    // additional-set flags keep their defaults.
                    this.source_is_cutted_from_general_band_set = false;
                    this.log.Add("Перед вырезанием источника нужно считать из файла день наблюдений");
                    return;
                }

                if (!current_day.Day_is_successfully_read)
                {
                    this.source_is_cutted_from_general_band_set = false;
                    this.log.Add("Соответствующий день наблюдений не прочитан из файла");
                    return;
                }
                // From here on, current_day is known to be non-null and successfully read.
                this.general_file_name = current_day.file_name;
                this.observation_datetime_msk = new DateTime(current_day.Year, current_day.Month, current_day.Day);

                // Every point count below comes from this step. With 0.1 s per point, 1 s is 10
                // points, 1.5 s is 15 points and 120 s is 1200 points.
                this.sec_in_one_point = 0.1;
                this.date_type = BSA_parameters.Date_type.RK16;

                this.d_from_catalogues_sec = d_sec;
                this.a_from_catalogues_sec = a_sec;

                #region проверка корректности координат
                /* блок кода, проверяющий корректность координат */
                if (Math.Abs(d_from_catalogues_sec) > 324000)
                {
                    // 324000 arc-seconds equals 90°, so any declination beyond ±90° marks both
                    // band sets as failed and stops.
                    this.source_is_cutted_from_general_band_set = false;
                    this.source_is_cutted_from_add_band_set = false;
                    this.there_are_problems_in_general_band_set = true;
                    this.there_are_problems_in_add_band_set = true;
                    this.log.Add("Попытка присвоить источнику склонение, равное " + (this.d_from_catalogues_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec) + " градусов. Склонение не может превышать по модулю 90 градусов");
                    return;
                }
                // Right ascension is held in seconds of time, and 86400 s is 24 h. Values from 0
                // to 86400 inclusive pass.
                if (this.a_from_catalogues_sec > 86400 || this.a_from_catalogues_sec < 0)
                {
                    this.source_is_cutted_from_general_band_set = false;
                    this.source_is_cutted_from_add_band_set = false;
                    this.there_are_problems_in_general_band_set = true;
                    this.there_are_problems_in_add_band_set = true;
                    this.log.Add("Попытка присвоить источнику прямое восхождение, равное " + (this.a_from_catalogues_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec) + " часов. Прямое восхождение должно быть больше нуля и меньше 24 ч.");
                    return;
                }
                if (coordinate_year <= 0)
                {
                    // A non-positive year is logged and flagged, but the constructor goes on with
                    // it.
                    this.there_are_problems_in_general_band_set = true;
                    this.source_is_cutted_from_general_band_set = false;
                    this.log.Add("Год, на который приведены координаты, не может иметь значение ' " + coordinate_year + " '");
                }
                #endregion проверка корректности координат

                /* расчет координат на 1950 г. для вычисления их имени вида B0000+0000
                 * параметры в имени зависят от года, на который приведены координаты  */
                bool success;
                string error_name;
                // Defaults to the catalogue values, so coordinates already given for 1950 skip
                // precession.
                double a_from_source_catalogues_in_1950_sec = this.a_from_catalogues_sec,
                    d_from_source_catalogues_in_1950_sec = this.d_from_catalogues_sec;
                if (coordinate_year != 1950)
                {
                    Astrometry.Precess(a_from_catalogues_sec, d_from_catalogues_sec,
                        coordinate_year, 1950,
                        out a_from_source_catalogues_in_1950_sec, out d_from_source_catalogues_in_1950_sec,
                        out success, out error_name);
                    // A failed precession is only logged. The name below is then built from
                    // whatever values Precess returned.
                    if (success == false)
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.log.Add("Попытка рассчитать координаты источника на 1950 г. не удалась по следующей причине:");
                        this.log.Add(error_name);
                    }
                }

                double a1950_hms, d1950_dms, dec_min_sec_with_sign_d1950;
                // First reduction, applied to right ascension; its first two outputs become the
                // hour and minute digits of the name.
                Astrometry.Coordinate_reduction(a_from_source_catalogues_in_1950_sec,
                    out a1950_hms, out d1950_dms, out dec_min_sec_with_sign_d1950);
                // "d2" pads with zeros, so RA 3 h 7 m gives "B0307".
                this.name_B1950 = "B" + ((int)(a1950_hms)).ToString("d2") + ((int)(d1950_dms)).ToString("d2");
                string sign = "+";
                // A small tolerance keeps values that are zero within rounding from turning into
                // "-". The absolute value is taken so the reduction below sees a non-negative
                // angle.
                if (d_from_source_catalogues_in_1950_sec < (-0.00000001))  // сравнение вещественных чисел, как хорошая тренировка :)
                {
                    sign = "-";
                    d_from_source_catalogues_in_1950_sec = Math.Abs(d_from_source_catalogues_in_1950_sec);
                }
                // Second reduction, applied to declination, reusing the same output variables.
                Astrometry.Coordinate_reduction(d_from_source_catalogues_in_1950_sec, out a1950_hms, out d1950_dms, out dec_min_sec_with_sign_d1950);
                // Degrees get two digits. The minutes divided by 6 give tenths of a degree as one
                // digit, so +41°30′ becomes "+415" (30 / 6 = 5).
                this.name_B1950 += sign + ((int)(a1950_hms)).ToString("d2") + ((int)(d1950_dms / 6)).ToString("d1");

                /* вычисление точки кульминации анализируемого источника
                 * анализируется источник с прямым восхождением, указанным в каталоге
                 * точка кульминации в вырезанном фрагменте записи будет истинной, если исходная запись верна */
                double culmination_aux_1, culmination_aux_2;
                // Turns catalogue RA and declination into the point index where the source
                // culminates in this day's record, using the day's start in sidereal time. It also
                // outputs delta_current_year_sec, the declination that sets the beam and the
                // source length below.
                Astrometry.Apparent_culmination_moment_from_coordinates(this.sec_in_one_point,
                    a_from_catalogues_sec, coordinate_year,
                    current_day.Year,
                    d_from_catalogues_sec,
                    current_day.Begin_in_star_time_sec,
                    out culmination_moment_number_from_a, out culmination_aux_1, out culmination_aux_2, out delta_current_year_sec);

                double delta_d_minus, delta_d_plus;
                // Picks the main and the additional BSA2 beam closest to the current-year
                // declination. The delta outputs are not used afterwards.
                BSA_parameters.Nearest_beam_BSA2(delta_current_year_sec,
                    out general_beam_number_BSA2, out additional_beam_number_BSA2,
                    out delta_d_minus, out delta_d_plus,
                    out success, out error_name);

                // Without a beam nothing can be cut, so both sets are marked failed.
                if (!success) // если не удалось получить номер луча БСА2
                {
                    this.source_is_cutted_from_general_band_set = false;
                    this.source_is_cutted_from_add_band_set = false;
                    this.there_are_problems_in_general_band_set = true;
                    this.there_are_problems_in_add_band_set = true;
                    this.log.Add("При попытке определить луч, из которого должен быть вырезан источник, произошла ошибка:");
                    this.log.Add(error_name);
                    return;
                }
                /*********
                 * вырезание сигнала в основном луче
                 *********/
                double sou_width_deg = delta_current_year_sec * Math.PI / 648000;
                // Multiplying arc-seconds by π/648000 gives radians (648000″ = 180°), which is
                // what Math.Cos expects. The transit time grows as 1/cos(declination). Example: at
                // 60° the cosine is 0.5, so the source spans twice as many points as at the
                // equator.
                this.purely_source_lenght_point = (int)Math.Round(
                    Source.lenght_source_coefficient_sec /
                    (this.sec_in_one_point * Math.Cos(sou_width_deg)));

                int gauss_window_width = 0;
                // Half-width of the margin on each side, three-quarters of the source length.
                // Example: a length of 100 points gives 75.
                gauss_window_width = (int)(Math.Round(1.5 * this.purely_source_lenght_point / 2.0));

                // The pre-cut fragment for convolution is 2.5 source lengths, for example 100 +
                // 2·75 = 250 points, so the convolution window has room around the expected peak.
                int vyrez_lenght = this.purely_source_lenght_point + 2 * gauss_window_width;

                /* предварительно вырезанный фрагмент оригинального ряда, центрированный по точке кульминации */
                double[] vyrez_for_sverka = null;
                // Holds the peak index found by Data_processing.Svertka, counted inside the
                // pre-cut fragment.
                int scintill_mean_out_count = 0;
                double[] gauss_filter_mean_out = null;
                double[] differense_filter_out = null;

                /* ширина окна медианного фильтра 1.5 секунды */
                bool filter_success;
                // 1.5 s / 0.1 s gives 15 points.
                int median_filter_1_5_sec_window_width = (int)(1.5 / this.sec_in_one_point);
                int div_var;
                // An even width is raised by one so the median window has a centre sample; 15 is
                // odd and stays as is.
                Math.DivRem(median_filter_1_5_sec_window_width, 2, out div_var);
                if (div_var == 0) { median_filter_1_5_sec_window_width += 1; }
                // Set by each fragment copy. Below, the convolution peak plus this value gives the
                // index in the full record, and the full-record index minus this value gives the
                // position in the final cut. It therefore acts as the fragment's start offset in
                // the full record.
                int anizotropy_coefficient = 0;

                // The final fragment is the source length plus 120 s (1200 points) of
                // surroundings.
                int vyrez_for_print_lenght = purely_source_lenght_point + (int)Math.Round((120.0) / sec_in_one_point);

                double reduser = 0; // для приведения данных к неотрицательным
                bool final_cut_is_on_the_edge;

                #region центрирование при свертке
                // Convolution mode: the culmination predicted from coordinates is only a starting
                // centre, and the peak found in the data replaces it.
                if (svertka_regime != Svertka_regime.none)
                {
                    /* вырезание исходного фрагмента записи, центрированного по месту кульминации */
                    current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(
                        general_beam_number_BSA2, culmination_moment_number_from_a,
                        vyrez_lenght, out vyrez_for_sverka,
                        out source_is_cutted_from_general_band_set, out source_is_on_the_edge_in_general_band_set,
                        out error_name, out anizotropy_coefficient);

                    // If the pre-cut fails, no flags for the additional set are touched and the
                    // constructor ends.
                    if (source_is_cutted_from_general_band_set == false) // если не удалось вырезать исходный сигнал с источником
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.log.Add("При предварительном (до свертки) вырезании источника из исходной записи в основном луче по заданной точке кульминации произошла ошибка: ");
                        this.log.Add(error_name);
                        return;
                    }
                    else
                    {
                        // A source near the record edge is still processed; the edge case is only
                        // flagged and logged.
                        if (source_is_on_the_edge_in_general_band_set == true) // если исходный источник слишком близко к краю записи
                        {
                            this.there_are_problems_in_general_band_set = true;
                            this.log.Add("Внимание! Источник в основном луче находится слишком близко к концу или началу записи. Это может привести к ошибкам в его обработке.");
                        }
                    }

                    /****
                     * приведение сигнала с источником к неотрицательным, если есть отрицательные значения
                     ****/
                    reduser = vyrez_for_sverka.Min(); //нахождение наименьшего значения в сигнале
                    // Shifting by the minimum makes the smallest sample 0. Example: values {-3, 2}
                    // become {0, 5}. Every sample moves by the same amount, so the peak position
                    // does not change.
                    if (reduser < 0)
                    {
                        for (int declan_detail_minimal_index = 0; declan_detail_minimal_index < vyrez_for_sverka.Length; declan_detail_minimal_index++)
                        {
                            vyrez_for_sverka[declan_detail_minimal_index] = vyrez_for_sverka[declan_detail_minimal_index] - reduser;
                        }
                    }

                    /**********************
                     * 1.5-секундная медианная фильтрация вырезанного сигнала
                     *************************/
                    gauss_filter_mean_out = Data_processing.Median_filter(
                        vyrez_for_sverka,
                        median_filter_1_5_sec_window_width,
                        1,
                        out filter_success, out error_name);
                    // A failed median filter is not fatal: the unfiltered fragment is used in its
                    // place.
                    if (filter_success == false)
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.log.Add("При попытке медианной фильтрации в основном луче произошла ошибка: ");
                        this.log.Add(error_name);
                        this.log.Add("Медианная фильтрация не произведена");
                        gauss_filter_mean_out = vyrez_for_sverka;
                    }
                    // The reference is dropped as soon as the filtered array exists, to release
                    // the pre-cut buffer.
                    vyrez_for_sverka = null;

                    /* ширины окон для свертки */
                    int declin_detail_minimal_window_mean_width = (int)(2.0 * Math.Round(30 / sec_in_one_point));
                    // Default windows are counted in raw points: 2·round(30 / 0.1) = 600 points
                    // for the first, and the source length in points for the second. The mean
                    // branch replaces both.
                    int declination_window_width = (int)Math.Round(
                        Source.lenght_source_coefficient_sec /
                        (Math.Cos(sou_width_deg) * sec_in_one_point));

                    /* усреднение перед сверткой */
                    if (svertka_regime == Svertka_regime.mean)
                    {
                        // Averaging over round(1 / 0.1) = 10 points turns the series into one
                        // value per second.
                        int vyrez_for_sverka_mean_count = (int)Math.Round(1.0 / sec_in_one_point);
                        // In mean mode the averaged series is what gets convolved, even though the
                        // variable is named after the difference filter.
                        differense_filter_out = Data_processing.Averaging(
                             gauss_filter_mean_out, vyrez_for_sverka_mean_count, out filter_success, out error_name);
                        if (filter_success == false)
                        {
                            this.source_is_cutted_from_general_band_set = false;
                            this.there_are_problems_in_general_band_set = true;
                            this.log.Add("При попытке усреднить сигнал перед сверткой произошла ошибка: ");
                            this.log.Add(error_name);
                            return;
                        }
                        // Because the averaged series has 1 s samples, the windows are recomputed
                        // in seconds: 60 samples and the source length in seconds, with the point
                        // step replaced by 1.0.
                        declin_detail_minimal_window_mean_width = (int)(2.0 * Math.Round(30.0));
                        declination_window_width = (int)Math.Round(
                            Source.lenght_source_coefficient_sec /
                            (Math.Cos(sou_width_deg) * 1.0));
                    }

                    /* разностный фильтр для свертки с мерцаниями */
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        // Scintillation mode differences samples 15 points (1.5 s) apart and takes
                        // magnitudes. Fast fluctuations then give a positive envelope whose peak
                        // marks the source.
                        differense_filter_out = Data_processing.Difference_filter(
                            gauss_filter_mean_out, (int)Math.Round(1.5 / sec_in_one_point));
                        for (int i = 0; i < differense_filter_out.Length; i++)
                        {
                            differense_filter_out[i] = Math.Abs(differense_filter_out[i]);
                        }
                    }
                    // Intermediate arrays are nulled after use, so only the current stage's buffer
                    // stays referenced.
                    gauss_filter_mean_out = null;

                    // Returns one index, the best-matching position of the convolution, in the
                    // units of the series it was given.
                    scintill_mean_out_count = Data_processing.Svertka(differense_filter_out,
                        declin_detail_minimal_window_mean_width,
                        declination_window_width,
                        out filter_success, out error_name);
                    // A failed convolution has no peak to use, so the main-beam cut is abandoned.
                    differense_filter_out = null;

                    if (filter_success == false)
                    {
                        this.source_is_cutted_from_general_band_set = false;
                        this.there_are_problems_in_general_band_set = true;
                        this.log.Add("При попытке свернуть сигнал с диаграммой направленности произошла ошибка: ");
                        this.log.Add(error_name);
                        this.log.Add("Источник из основного луча не вырезан");
                        return;
                    }
                    /* корректировка местоположения источника */
                    if (svertka_regime == Svertka_regime.mean)
                    {
                        // Mean mode counts in 1 s samples, so the index is scaled back by 10
                        // points per sample before the fragment offset is added. Example: peak 12
                        // and offset 5000 give 12·10 + 5000 = 5120.
                        culmination_moment_number_in_full_record = scintill_mean_out_count * (int)Math.Round(1.0 / sec_in_one_point) + anizotropy_coefficient;
                    }
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        // Scintillation mode already counts in raw points, so only the fragment
                        // offset is added.
                        culmination_moment_number_in_full_record = scintill_mean_out_count + anizotropy_coefficient;
                    }

                    vyrez_for_sverka = null;
                    /*
                     * расчет уточненных координат по точке кульминации
                     */
                    Astrometry.Coordinates_from_apparent_culmination_moment(
                        culmination_moment_number_in_full_record,
                        this.sec_in_one_point, current_day.Year, Settings.coordinate_year,
                        delta_current_year_sec, current_day.Begin_in_star_time_sec,
                        out a_from_observation_sec, out d_from_observation_sec,
                        out success, out error_name);
                    // Refined RA and declination come from the new culmination point and the beam
                    // declination, in the year set by Settings.coordinate_year. A failure here
                    // ends the cut.
                    if (success == false)
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.source_is_cutted_from_general_band_set = false;
                        this.log.Add("При попытке рассчитать координаты источника на " + Settings.coordinate_year + " г. по точке кульминации в основном луче и склонению этого луча произошла ошибка: ");
                        this.log.Add(error_name);
                        this.log.Add("Источник из основного луча не вырезан");
                        return;
                    }
                    // The offset between observed and catalogue RA, in seconds of time.
                    differense_a_from_observ_a_from_cat_sec = a_from_observation_sec - a_from_catalogues_sec;
                }
                else // если свертка не производилась
                {
                    // Without convolution, the culmination predicted from the coordinates is used
                    // unchanged.
                    culmination_moment_number_in_full_record = culmination_moment_number_from_a;
                }
                #endregion центрирование при свертке

                /* выделение области окончательного анализа */
                current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(
                    general_beam_number_BSA2, culmination_moment_number_in_full_record,
                    vyrez_for_print_lenght, out this.initial_signal_in_general_band_set,
                    out source_is_cutted_from_general_band_set, out final_cut_is_on_the_edge,
                    out error_name, out anizotropy_coefficient);

                #region выделение фрагмента записи по координатам из каталогов или рассчитанным из точки кульминации в основном канале

                // The copy just above cuts the final, longer fragment around the chosen
                // culmination and overwrites anizotropy_coefficient with this fragment's offset;
                // the position lines below use that new offset. The edge flag from this copy is
                // not read.
                if (this.source_is_cutted_from_general_band_set == false)
                {
                    this.there_are_problems_in_general_band_set = true;
                    this.log.Add("При окончательном вырезании (после свертки) источника из основного луча по моменту кульминации произошла ошибка: ");
                    this.log.Add(error_name);
                    this.log.Add("Источник из основного луча не вырезан");
                    return;
                }

                /**************
                * резервное приведение среза источника к неотрицательным, если есть отрицательные значения
                *************/
                reduser = this.initial_signal_in_general_band_set.Min();//нахождение наименьшего значения в сигнале
                // Same shift to a zero minimum as before, applied to the raw final cut, which was
                // never shifted.
                if (reduser < 0)
                {
                    for (int declan_detail_minimal_index = 0; declan_detail_minimal_index < this.initial_signal_in_general_band_set.Length; declan_detail_minimal_index++)
                    {
                        this.initial_signal_in_general_band_set[declan_detail_minimal_index] = this.initial_signal_in_general_band_set[declan_detail_minimal_index] - reduser;
                    }
                }

                /*****
                 * медианная фильтрация, если это требуется
                 *****/
                if (median_filter_1_5_s_is_need == true)
                {
                    // The 15-point median filter is applied to the final cut only when the caller
                    // asked for it; the convolution branch filters its own copy anyway.
                    this.initial_signal_in_general_band_set = Data_processing.Median_filter(
                        this.initial_signal_in_general_band_set,
                        median_filter_1_5_sec_window_width,
                        1,
                        out filter_success, out error_name);
                    // A filter failure is logged only; no problem flag is set here.
                    if (filter_success == false)
                    {
                        this.log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
                        this.log.Add(error_name);
                    }
                }

                /* местоположение источника в последнем вырезе */
                this.culmination_number_in_cutting_record = culmination_moment_number_in_full_record - anizotropy_coefficient;
                // The culmination index minus the fragment offset gives the source centre inside
                // the cut. The zero points lie half a source length on each side. Example: centre
                // 650 and length 100 give 600 and 700.
                this.left_zero_number_in_cutting_record = this.culmination_number_in_cutting_record - (int)Math.Round(this.purely_source_lenght_point / 2.0);
                this.right_zero_number_in_cutting_record = this.culmination_number_in_cutting_record + (int)Math.Round(this.purely_source_lenght_point / 2.0);

                // Single-source records only name the beam number, and no band-set grouping is
                // done here.
                this.general_band_set_inscription = this.general_beam_number_BSA2 + "-th beam";
                // Set only when the record has an additional band set.
                if (there_is_add_band_set)
                {
                    this.add_band_set_inscription = this.additional_beam_number_BSA2 + "-th beam";
                }
                #endregion выделение фрагмента записи по координатам из каталогов или рассчитанным из точки кульминации в основном канале
            }


            /// <summary>
            /// Строит объект - источник, вырезанный из записи дня наблюдений в указанном номере луча со сверткой указанного типа
            /// </summary>
            /// <param name="current_day">день наблюдений, из которого вырезается источник,</param>
            /// <param name="svertka_regime">способ свертки</param>
            /// <param name="coordinate_year">год, на который приведены координаты</param>
            /// <param name="appear_culmination_number">номер точки кульминации в записи текущих суток</param>
            /// <param name="beam_number">номер луча записи регистратора, в котором хранится трек источника</param>
            /// <param name="median_filter_1_5_s_is_need">true - требуется медианная фильтрация с шириной окна 1.5 секунды</param>
            internal Source(Current_day current_day, Svertka_regime svertka_regime,
                int coordinate_year, int appear_culmination_number, int beam_number, bool median_filter_1_5_s_is_need)
            {
                /* свертка не применяется только в режиме none */
                this.svertka_was_applied = true;
                // Constructor that starts from a known culmination point and beam number instead
                // of coordinates; every regime except none enables convolution.
                if (svertka_regime == Svertka_regime.none) { this.svertka_was_applied = false; }

                // Marks the coordinates as derived from the record, not from a catalogue.
                this.coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_observation;
                this.median_filter_was_applied = median_filter_1_5_s_is_need;

                /* если день и класс успешно считаны - переход к основному коду */
                if (!current_day.Day_is_successfully_read)
                {
                    // A day that failed to read stops construction with only the general flag and
                    // the log set.
                    this.source_is_cutted_from_general_band_set = false;
                    this.log.Add("Соответствующий день наблюдений не прочитан из файла");
                    return;
                }
                // The date comes from the day object and has no time part.
                this.observation_datetime_msk = new DateTime(current_day.Year, current_day.Month, current_day.Day);

                // Only positive point indexes are accepted.
                if (appear_culmination_number <= 0)
                {
                    this.source_is_cutted_from_general_band_set = false;
                    this.there_are_problems_in_general_band_set = true;
                    this.log.Add("Попытка вырезать источник с точкой кульминации " + appear_culmination_number);
                    return;
                }

                // Beam numbers run from 1 to
                // Source.part_quantity_for_source_split_and_averaging_in_zero; anything outside
                // stops construction.
                if (beam_number <= 0 || beam_number > Source.part_quantity_for_source_split_and_averaging_in_zero)
                {
                    this.source_is_cutted_from_general_band_set = false;
                    this.there_are_problems_in_general_band_set = true;
                    this.log.Add("Попытка обратиться к лучу номер " + beam_number +
                        "Диаграмма, использованная с приемником RK16, имеет " + Source.part_quantity_for_source_split_and_averaging_in_zero + " лучей.");
                    return;
                }
                // Here the beam is given by the caller rather than found from declination, and no
                // additional beam number is set.
                this.general_beam_number_BSA2 = beam_number;

                #region проверка корректности координат
                // As in the first constructor, a bad year is flagged but processing goes on.
                if (coordinate_year <= 0)
                {
                    this.there_are_problems_in_general_band_set = true;
                    this.source_is_cutted_from_general_band_set = false;
                    this.log.Add("Год, на который приведены координаты, не может иметь значение ' " + coordinate_year + " '");
                }
                #endregion проверка корректности координат

                // The same 0.1 s step, so the point counts worked out for the first constructor
                // apply here too.
                this.sec_in_one_point = 0.1;
                this.date_type = BSA_parameters.Date_type.RK16;

                /* склонение луча записи регистратора */
                this.delta_current_year_sec = current_day.real_beam_declinations[beam_number];
                // The beam's real declination (indexed directly by beam number in
                // real_beam_declinations) is the source declination used below. The given point is
                // the starting culmination.
                this.culmination_moment_number_from_a = appear_culmination_number;

                /* вычисление координат */
                bool success;
                string error_name;
                // RA and declination are computed from the given culmination point and the beam
                // declination for coordinate_year. They are stored in the catalogue fields, so
                // later code that compares catalogue and observed values still has a baseline.
                Astrometry.Coordinates_from_apparent_culmination_moment(
                    culmination_moment_number_from_a,
                    this.sec_in_one_point, current_day.Year, coordinate_year,
                    this.delta_current_year_sec, current_day.Begin_in_star_time_sec,
                    out a_from_catalogues_sec, out d_from_catalogues_sec,
                    out success, out error_name);
                // A failed computation is logged and flagged, but cutting continues from the point
                // that was given.
                if (success == false)
                {
                    this.there_are_problems_in_general_band_set = true;
                    this.log.Add("При попытке определить прямое восхождение по введенному номеру точки кульминации, равному " + culmination_moment_number_from_a + ", произошла ошибка:");
                    this.log.Add(error_name);
                    this.log.Add("");
                }

                // Observed coordinates start equal to the derived ones and are overwritten only if
                // convolution refines the culmination.
                this.a_from_observation_sec = this.a_from_catalogues_sec;
                this.d_from_observation_sec = this.d_from_catalogues_sec;

                /* расчет длины источника в точках */
                double sou_width_deg = this.delta_current_year_sec * Math.PI / 648000;
                // Same length formula as the first constructor, with the beam declination
                // converted from arc-seconds to radians.
                this.purely_source_lenght_point = (int)Math.Round(
                    Source.lenght_source_coefficient_sec /
                    (this.sec_in_one_point * Math.Cos(sou_width_deg)));

                int gauss_window_width = 0;
                gauss_window_width = (int)(Math.Round(1.5 * this.purely_source_lenght_point / 2.0));

                // The pre-cut is again 2.5 source lengths, centred on the given point.
                int vyrez_lenght = this.purely_source_lenght_point + 2 * gauss_window_width;

                /* предварительно вырезанный фрагмент оригинального ряда, центрированный по точке кульминации */
                double[] vyrez_for_sverka = null;
                int scintill_mean_out_count = 0;
                double[] gauss_filter_mean_out = null;
                double[] differense_filter_out = null;
                /* ширина окна медианного фильтра 1.5 секунды */
                bool filter_success;
                // 15 points, kept odd so the median window has a centre.
                int median_filter_1_5_sec_window_width = (int)(1.5 / this.sec_in_one_point);
                int div_var;
                Math.DivRem(median_filter_1_5_sec_window_width, 2, out div_var);
                if (div_var == 0) { median_filter_1_5_sec_window_width += 1; }
                int anizotropy_coefficient = 0;

                // The final fragment is the source length plus 1200 points (120 s).
                int vyrez_for_print_lenght = purely_source_lenght_point + (int)Math.Round((120.0) / sec_in_one_point);

                double reduser = 0; // для приведения данных к неотрицательным
                bool final_cut_is_on_the_edge;

                #region центрирование при свертке
                // The convolution stage matches the first constructor step for step.
                if (svertka_regime != Svertka_regime.none)
                {
                    /* вырезание исходного фрагмента записи, центрированного по месту кульминации */
                    current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(
                        general_beam_number_BSA2, culmination_moment_number_from_a,
                        vyrez_lenght, out vyrez_for_sverka,
                        out source_is_cutted_from_general_band_set, out source_is_on_the_edge_in_general_band_set,
                        out error_name, out anizotropy_coefficient);

                    // A failed pre-cut ends construction before any filtering.
                    if (source_is_cutted_from_general_band_set == false) // если не удалось вырезать исходный сигнал с источником
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.log.Add("При предварительном (до свертки) вырезании источника из исходной записи в основном луче по заданной точке кульминации произошла ошибка: ");
                        this.log.Add(error_name);
                        return;
                    }
                    else
                    {
                        // Near-edge sources go on but are flagged.
                        if (source_is_on_the_edge_in_general_band_set == true) // если исходный источник слишком близко к краю записи
                        {
                            this.there_are_problems_in_general_band_set = true;
                            this.log.Add("Внимание! Источник в основном луче находится слишком близко к концу или началу записи. Это может привести к ошибкам в его обработке.");
                        }
                    }

                    /****
                     * приведение сигнала с источником к неотрицательным, если есть отрицательные значения
                     ****/
                    reduser = vyrez_for_sverka.Min(); // нахождение наименьшего значения в сигнале
                    // Shifts the pre-cut so its minimum is 0; the peak position is not affected.
                    if (reduser < 0)
                    {
                        for (int declan_detail_minimal_index = 0; declan_detail_minimal_index < vyrez_for_sverka.Length; declan_detail_minimal_index++)
                        {
                            vyrez_for_sverka[declan_detail_minimal_index] = vyrez_for_sverka[declan_detail_minimal_index] - reduser;
                        }
                    }

                    /**********************
                     * 1.5-секундная медианная фильтрация вырезанного сигнала
                     *************************/
                    gauss_filter_mean_out = Data_processing.Median_filter(
                        vyrez_for_sverka,
                        median_filter_1_5_sec_window_width,
                        1,
                        out filter_success, out error_name);
                    // Falls back to the unfiltered fragment if median filtering fails.
                    if (filter_success == false)
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.log.Add("При попытке медианной фильтрации в основном луче произошла ошибка: ");
                        this.log.Add(error_name);
                        this.log.Add("Медианная фильтрация не произведена");
                        gauss_filter_mean_out = vyrez_for_sverka;
                    }
                    vyrez_for_sverka = null;

                    /* ширины окон для свертки */
                    int declin_detail_minimal_window_mean_width = (int)(2.0 * Math.Round(30 / sec_in_one_point));
                    // Default windows are in raw points: 600 points, and the source length in
                    // points.
                    int declination_window_width = (int)Math.Round(
                        Source.lenght_source_coefficient_sec /
                        (Math.Cos(sou_width_deg) * sec_in_one_point));

                    /* усреднение перед сверткой */
                    if (svertka_regime == Svertka_regime.mean)
                    {
                        // 10-point averaging gives 1 s samples; the windows below switch to
                        // seconds to match.
                        int vyrez_for_sverka_mean_count = (int)Math.Round(1.0 / sec_in_one_point);
                        differense_filter_out = Data_processing.Averaging(
                            gauss_filter_mean_out, vyrez_for_sverka_mean_count, out filter_success, out error_name);

                        // 60 one-second samples, and the source length expressed in seconds.
                        declin_detail_minimal_window_mean_width = (int)(2.0 * Math.Round(30.0));
                        declination_window_width = (int)Math.Round(
                            Source.lenght_source_coefficient_sec /
                            (Math.Cos(sou_width_deg) * 1.0));
                    }

                    /* разностный фильтр для свертки с мерцаниями */
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        // A 15-point (1.5 s) difference followed by absolute values gives the
                        // scintillation envelope.
                        differense_filter_out = Data_processing.Difference_filter(
                            gauss_filter_mean_out, (int)Math.Round(1.5 / sec_in_one_point));
                        for (int i = 0; i < differense_filter_out.Length; i++)
                        {
                            differense_filter_out[i] = Math.Abs(differense_filter_out[i]);
                        }
                    }
                    gauss_filter_mean_out = null;

                    // The convolution peak index lies inside the pre-cut fragment, in that mode's
                    // sample units.
                    scintill_mean_out_count = Data_processing.Svertka(differense_filter_out,
                        declin_detail_minimal_window_mean_width,
                        declination_window_width,
                        out filter_success, out error_name);
                    differense_filter_out = null;

                    // Without a peak the main-beam cut is abandoned.
                    if (filter_success == false)
                    {
                        this.source_is_cutted_from_general_band_set = false;
                        this.there_are_problems_in_general_band_set = true;
                        this.log.Add("При попытке свернуть сигнал с диаграммой направленности произошла ошибка: ");
                        this.log.Add(error_name);
                        this.log.Add("Источник из основного луча не вырезан");
                        return;
                    }

                    /* корректировка местоположения источника */
                    if (svertka_regime == Svertka_regime.mean)
                    {
                        // Mean mode scales 1 s samples back to points (×10) and adds the pre-cut's
                        // start offset.
                        culmination_moment_number_in_full_record = scintill_mean_out_count * (int)Math.Round(1.0 / sec_in_one_point) + anizotropy_coefficient;
                    }
                    if (svertka_regime == Svertka_regime.scintillations)
                    {
                        // Scintillation mode adds only the offset.
                        culmination_moment_number_in_full_record = scintill_mean_out_count + anizotropy_coefficient;
                    }

                    vyrez_for_sverka = null;
                    /*
                     * расчет уточненных координат по точке кульминации
                     */
                    Astrometry.Coordinates_from_apparent_culmination_moment(
                        culmination_moment_number_in_full_record,
                        this.sec_in_one_point, current_day.Year, Settings.coordinate_year,
                        delta_current_year_sec, current_day.Begin_in_star_time_sec,
                        out a_from_observation_sec, out d_from_observation_sec,
                        out success, out error_name);
                    // Refined coordinates use Settings.coordinate_year rather than the
                    // coordinate_year argument.
                    if (success == false)
                    {
                        this.there_are_problems_in_general_band_set = true;
                        this.source_is_cutted_from_general_band_set = false;
                        this.log.Add("При попытке рассчитать координаты источника на " + Settings.coordinate_year + " г. по точке кульминации в основном луче и склонению этого луча произошла ошибка: ");
                        this.log.Add(error_name);
                        this.log.Add("Источник из основного луча не вырезан");
                        return;
                    }
                    // The difference between the refined RA and the RA derived from the given
                    // point.
                    differense_a_from_observ_a_from_cat_sec = a_from_observation_sec - a_from_catalogues_sec;
                }
                else // если свертка не производилась
                {
                    // Without convolution the given point stays the culmination.
                    culmination_moment_number_in_full_record = culmination_moment_number_from_a;
                }
                #endregion центрирование при свертке

                /* выделение области окончательного анализа */
                current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment(
                    general_beam_number_BSA2, culmination_moment_number_in_full_record,
                    vyrez_for_print_lenght, out this.initial_signal_in_general_band_set,
                    out source_is_cutted_from_general_band_set, out final_cut_is_on_the_edge,
                    out error_name, out anizotropy_coefficient);

                #region выделение фрагмента записи по координатам из каталогов или рассчитанным из точки кульминации в основном канале

                // The final cut is centred on the chosen culmination, and its offset replaces
                // anizotropy_coefficient. A failed cut ends construction.
                if (this.source_is_cutted_from_general_band_set == false)
                {
                    this.there_are_problems_in_general_band_set = true;
                    this.log.Add("При окончательном вырезании (после свертки) источника из основного луча по моменту кульминации произошла ошибка: ");
                    this.log.Add(error_name);
                    this.log.Add("Источник из основного луча не вырезан");
                    return;
                }

                /**************
                * резервное приведение среза источника к неотрицательным, если есть отрицательные значения
                *************/
                reduser = this.initial_signal_in_general_band_set.Min(); // нахождение наименьшего значения в сигнале
                // Shifts the final cut so its minimum is 0.
                if (reduser < 0)
                {
                    for (int declan_detail_minimal_index = 0; declan_detail_minimal_index < this.initial_signal_in_general_band_set.Length; declan_detail_minimal_index++)
                    {
                        this.initial_signal_in_general_band_set[declan_detail_minimal_index] = this.initial_signal_in_general_band_set[declan_detail_minimal_index] - reduser;
                    }
                }

                /*****
                 * медианная фильтрация, если это требуется
                 *****/
                if (median_filter_1_5_s_is_need == true)
                {
                    // Optional 15-point median filter on the final cut; a failure only adds to the
                    // log.
                    this.initial_signal_in_general_band_set = Data_processing.Median_filter(
                        this.initial_signal_in_general_band_set,
                        median_filter_1_5_sec_window_width,
                        1,
                        out filter_success, out error_name);
                    if (filter_success == false)
                    {
                        this.log.Add("При попытке медианной фильтрации вырезанного сигнала произошла ошибка:");
                        this.log.Add(error_name);
                    }
                }

                /* местоположение источника в последнем вырезе */
                this.culmination_number_in_cutting_record =
                    culmination_moment_number_in_full_record - anizotropy_coefficient;
                // Zero points lie half a source length either side of the centre in the cut, for
                // example 650 ± 50.
                this.left_zero_number_in_cutting_record = this.culmination_number_in_cutting_record - (int)Math.Round(this.purely_source_lenght_point / 2.0);
                this.right_zero_number_in_cutting_record = this.culmination_number_in_cutting_record + (int)Math.Round(this.purely_source_lenght_point / 2.0);

                /* формирования его имени */
                double a1950_hms, d1950_dms, dec_min_sec_with_sign_d1950;
                // The name is built after cutting and uses the observed coordinates, which are the
                // refined ones when convolution ran and the derived ones otherwise.
                double a_from_source_catalogues_in_1950_sec = a_from_observation_sec, d_from_source_catalogues_in_1950_sec = d_from_observation_sec;
                // Precesses from coordinate_year to 1950 unless the year already is 1950.
                if (coordinate_year != 1950)
                {
                    Astrometry.Precess(a_from_observation_sec, d_from_observation_sec,
                        coordinate_year, 1950,
                        out a_from_source_catalogues_in_1950_sec, out d_from_source_catalogues_in_1950_sec,
                        out success, out error_name);
                    if (success == false)
                    {
                        // Here a precession failure is flagged on the additional band set's
                        // problem flag.
                        this.there_are_problems_in_add_band_set = true;
                        this.log.Add("При попытке пересчитать координаты источника на 1950 г. для формирования имени В1950 произошла ошибка:");
                        this.log.Add(error_name);
                    }
                }
                Astrometry.Coordinate_reduction(a_from_source_catalogues_in_1950_sec,
                    out a1950_hms, out d1950_dms, out dec_min_sec_with_sign_d1950);
                // Hours and minutes of the 1950 RA, each padded to two digits.
                this.name_B1950 = "B" + ((int)(a1950_hms)).ToString("d2") + ((int)(d1950_dms)).ToString("d2");

                string sign = "+";
                // Near-zero negatives count as "+"; the absolute value feeds the declination
                // reduction.
                if (d_from_source_catalogues_in_1950_sec < (-0.00000001))  // сравнение вещественных чисел, как хорошая тренировка :)
                {
                    sign = "-";
                    d_from_source_catalogues_in_1950_sec = Math.Abs(d_from_source_catalogues_in_1950_sec);
                }

                Astrometry.Coordinate_reduction(d_from_source_catalogues_in_1950_sec, out a1950_hms, out d1950_dms, out dec_min_sec_with_sign_d1950);
                // Degrees, then minutes divided by 6 as a one-digit tenth of a degree, as in the
                // first constructor.
                this.name_B1950 += sign + ((int)(a1950_hms)).ToString("d2") + ((int)(d1950_dms / 6)).ToString("d1");

                // The inscription names only the main beam, plus the additional beam when the
                // record has one.
                this.general_band_set_inscription = this.general_beam_number_BSA2 + "-th beam";
                if (there_is_add_band_set)
                {
                    this.add_band_set_inscription = this.additional_beam_number_BSA2 + "-th beam";
                }
                #endregion выделение фрагмента записи по координатам из каталогов или рассчитанным из точки кульминации в основном канале
            }

            #endregion конструкторы
        }
        #endregion Источник
    }
}
