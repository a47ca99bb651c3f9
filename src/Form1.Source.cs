/*
 * Cuts one radio source out of a day's beam record and keeps what later processing needs about it:
 * the shifted signal fragment, point indices of the culmination and of both zero sides,
 * coordinates, a B1950 name, problem flags and a log. Two constructors build it. One starts from a
 * beam number and a culmination index entered directly. The other starts from a
 * scintillating-source catalogue entry. Both read the day through Current_day, and the first also
 * derives coordinates through Astrometry. Two static helpers work without an instance, turning
 * coordinates into the observation file names where the culmination should appear.
 */
using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;       //реализует двоичные сериализаторы и десериализаторы, которые кодируют сложные графы объектов с помощью разреженных табличных массиво
using System.Drawing;                                       //Предоставляет доступ к примитивным графическим функциям GDI +. Для получения дополнительной информации см. Пространство имен System.Drawing.Drawing2D
using System.Windows.Forms;                                 //Содержит классы для создания приложений, основанных на интерфейсе Windows, управляемых событиями, в котором реализован современный пользовательский интерфейс.
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace bsaips
    //алгоритм обработки БСА 3/1 вынесен в отдельное пространство имен, чтобы не путаться в лишних методах,
    //появляющихся после создания экземпляров форм
    //<Для чего?: точка доступа к классам и всем методам обработки сигнала источника>
{
    public partial class Form1 : Form                           //конструктор класса формы
    {
        public partial class Source
        {
            /// <summary>
            /// Besides the glue-ignore distance described below, this value is reused as the
            /// divisor 3600 in the input error messages. There it turns seconds of right ascension
            /// into hours and arcseconds of declination into degrees, so changing it changes those
            /// messages too.
            /// </summary>
            internal const double max_distance_from_nearest_beam_that_source_might_be_obderved_sec = 3600;
            /// <summary>
            /// Source length in seconds at declination 0. Both constructors divide it by
            /// sec_in_one_point and by the cosine of the beam declination: 4250 points at
            /// declination 0 with 0.1 s per point, and 8500 points at 60 degrees.
            /// </summary>
            internal const double lenght_source_coefficient_sec = 425;
            internal const double lenght_reserve_for_final_cutting_sec = 60; // запас записи при вырезании; усреднение на вершине источника, с
            internal const double allowable_deficit_of_reserve_sec = 10; // допустимая нехватка запаса у края записи, с
            internal const double multiplier_allowable_differ_within_sec_in_one_point_for_current_and_additional_hour_sec = 0.01; // допустимое различие секунд в точке соседних часов (1%)
            internal const double max_distance_source_to_rectangle_to_calibration_sec = 18000; // ступенька для калибровки не дальше 5 часов от источника
            protected const double asymmetry_exponent = 1.5; // показатель степени в коэффициенте асимметрии (m3 / m2^1.5)
            //расстояние, на котором игнорируются результаты склеивания (3600 сек),
            // определяется как превышение при одной из кульминаций склеенного источника над ее средним положением на одну полуширину диаграммы

            protected internal readonly double sec_in_one_point;
            /// <summary>
            /// The first constructor also uses this as the highest accepted beam number, so beams 1
            /// to 16 pass and 0, negatives or 17 and up are rejected.
            /// </summary>
            protected internal const int part_quantity_for_source_split_and_averaging_in_zero = 16;

            /// <summary>
            /// Holds only the calendar day of the read record, with the time at midnight. It stays
            /// at its default when the day wasn't read.
            /// </summary>
            internal readonly DateTime observation_datetime_msk;
            private string left_file_name;
            internal string general_file_name; // имя файла наблюдений (без пути)
            internal string general_file_way; // полный путь к файлу наблюдений
            internal readonly BSA_parameters.Date_type date_type;
            internal bool svertka_was_applied;
            internal bool median_filter_was_applied;
            protected bool source_is_glued;

            protected bool there_is_add_band_set;

            /// <summary>
            /// Fragment cut around the culmination and lifted so its smallest sample is not
            /// negative. The indexer, Signal_lenght and the clone getter all read this array, and
            /// the zero and culmination indices below count from its start.
            /// </summary>
            protected double[] initial_signal_in_general_band_set;
            protected double[] initial_signal_in_add_band_set;

            /// <summary>
            /// Beam number as given to the first constructor or taken from the catalogue entry. It
            /// indexes the declination table and forms the general band inscription.
            /// </summary>
            protected int general_beam_number_BSA2;
            protected int additional_beam_number_BSA2;                       //номер луча по методичке
            //for future:
            protected internal readonly int? registrator_number;

            /// <summary>
            /// General_beam_inscription reads element 0 of this list, so the list must hold at
            /// least one band before that call.
            /// </summary>
            protected List<BSA_parameters.BSA3_band> general_band_set; //polarizationonaly band in given moment
            //sum of this lists is polarizationonaly band
            protected List<BSA_parameters.BSA3_band> general_band_set_sum_as_set;
            protected List<BSA_parameters.BSA3_band> add_band_set;
            protected string general_band_set_inscription;
            protected string add_band_set_inscription;

            //1)points coordinate in this lists:
            protected int culmination_moment_number_in_full_record;
            protected int culmination_moment_number_from_a;
            protected int culmination_number_in_cutting_record;  //определяется, как суммарный сдвиг начала в регистраторе и начала в луче

            /// <summary>
            /// Each zero index lies half of purely_source_lenght_point, rounded, from the
            /// culmination in the cut record. With 4250 points both lie 2125 points away.
            /// </summary>
            protected int left_zero_number_in_cutting_record;
            protected int right_zero_number_in_cutting_record;

            protected int culmination_moment_number_in_full_record_in_add_band_set;
            protected int culmination_number_in_cutting_record_in_add_band_set;
            protected int left_zero_number_in_cutting_record_in_add_band_set;
            protected int right_zero_number_in_cutting_record_in_add_band_set;

            //2)coordinates:
            protected double a_from_catalogues_sec;
            protected double d_from_catalogues_sec;
            protected double a_from_observation_sec;    //"a" и "d" определяются из меридианных координат "alpha" и "delta" по формуле time = alpha - delta
            protected double a_from_observation_in_add_band_set_sec;
            protected double differense_a_from_observ_a_from_cat_sec;
            bool attention_differ_a_from_observ_within_general_and_add_band_set_is_great;
            protected double d_from_observation_sec;

            /// <summary>
            /// Beam declination in arcseconds. Being readonly, only the constructors fill it: the
            /// first from the day's real beam declinations, the second from the ideal table.
            /// </summary>
            readonly double delta_current_year_sec;
            /// <summary>
            /// Source length in points without the zero margins, set by both constructors. It stays
            /// 0 when a constructor exits before the length step.
            /// </summary>
            protected internal readonly int purely_source_lenght_point;

            internal readonly Coordinates_from_catalogue_or_observation coordinates_from_catalogue_or_observation;

            //3)calibration results and header infornation:
            //правильное направление подачи сигнала - от северной стороны МХ к южной
            protected bool? flux_ADC_in_general_band_set_is_sucessfully_counted;
            protected bool? flux_ADC_in_add_band_set_is_sucessfully_counted;
            protected double? zero_level_value_in_source_max_ADC_in_general_band_set; //assicuring that background polarization is equal in zeros of source 
            protected double? zero_level_value_in_source_max_ADC_in_add_band_set;
            protected double? flux_ADC_in_general_band_set;
            protected double? flux_ADC_in_add_band_set;
            protected double? average_signal_in_left_zero;
            protected double? average_signal_in_right_zero;

            protected double? sigma_ADC_in_left_zero_in_general_band_set;
            protected double? sigma_ADC_in_right_zero_in_general_band_set;
            protected double? sigma_ADC_in_culmination_point_in_general_band_set;

            protected double? sigma_ADC_in_left_zero_in_add_band_set;
            protected double? sigma_ADC_in_right_zero_in_add_band_set;
            protected double? sigma_ADC_in_culmination_point_in_add_band_set;

            protected double?[] flux_ADC_per_band;
            protected double?[] sigma_in_left_zero_ADC_per_band, sigma_in_right_zero_ADC_per_band, sigma_in_center_ADC_per_band;
            protected double?[] flux_KELVIN_per_band;
            protected double?[] sigma_in_left_zero_KELVIN_per_band, sigma_in_right_zero_KELVIN_per_band, sigma_in_center_KELVIN_per_band;
            protected double?[] flux_JAN_per_band;
            protected double?[] sigma_in_left_zero_JAN_per_band, sigma_in_right_zero_JAN_per_band, sigma_in_center_JAN_per_band;

            //параметры спектра мощности
            protected bool? power_spectrum_in_add_band_set_is_sucessfully_counted;
            protected bool? power_spectrum_in_general_band_set_is_sucessfully_counted;


            protected bool source_is_cutted_from_general_band_set;
            protected bool source_is_cutted_from_add_band_set;
            //cоздавая проблему для одного из каналов,
            //она создаются и для другого,
            // в котором сама проблемы может быть нет.

            protected bool there_are_problems_in_general_band_set;
            protected bool there_are_problems_in_add_band_set;
            protected bool source_is_on_the_edge_in_general_band_set;
            protected bool source_is_on_the_edge_in_add_band_set;


            protected string name_B1950;     //long source name, formed as "B + delta_hour_1950 (2) + delta_min_1950 (2)"
            //local log-file to record special attentions

            protected List<string> log = new List<string>();
            protected bool attention_flux_ADC_in_general_band_set_less_sigma_in_culmination_point;
            protected bool attention_flux_ADC_in_add_band_set_less_sigma_in_culmination_point;

            /// <summary>
            /// Builds a source from a beam number and a culmination index in the full day record.
            /// Steps run in a fixed order: coordinates from the culmination, length from
            /// declination, cutting the fragment, lifting it to non-negative, merging the caller's
            /// log, placing the zeros, then forming the B1950 name. A failure in the coordinate or
            /// cut step logs the reason and returns, leaving later fields at defaults. An unread
            /// day skips everything, so sec_in_one_point stays 0.
            /// </summary>
            internal Source(Current_day current_day, int beam_number, int apparent_culmination_point, bool there_are_problems_on_input, List<string> log_input)
            {
                // Set before the day check, so it holds even when nothing else gets filled.
                coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_observation;
                //first - record get

                if (!current_day.Day_is_successfully_read)
                //first check, was day selected sucessfullu
                {
                    source_is_cutted_from_general_band_set = false;
                    log.Add("Соответствующий день наблюдений не прочитан из файла");

                 
                }
                else
                {
                    // The 0.1 s point step is fixed here, and every conversion between points and
                    // seconds below depends on it.
                    this.observation_datetime_msk = new DateTime(current_day.Year, current_day.Month, current_day.Day);
                    sec_in_one_point = 0.1;

                    // Outside the accepted beam range only the log and the problem flag change,
                    // and the constructor ends with no signal cut.
                    if ((beam_number <= 0) || (beam_number > part_quantity_for_source_split_and_averaging_in_zero))
                    {
                        source_is_cutted_from_general_band_set = false; there_are_problems_in_general_band_set = true;
                        log.Add("Попытка вырезать источник из луча номер " + beam_number + ". Лучи нумеруются с 1 по " + part_quantity_for_source_split_and_averaging_in_zero + ".");

                    }
                    else
                    {


                        general_beam_number_BSA2 = beam_number;

                        // The declination array is read at the 1-based beam number itself, so it
                        // must be addressable up to index 16.
                        delta_current_year_sec = current_day.real_beam_declinations[beam_number];

                        culmination_moment_number_in_full_record = apparent_culmination_point;

                        string message_acmn;
                        // Derives observed right ascension and declination from the culmination
                        // index, the point step and the day's start in sidereal seconds. Its
                        // success flag is written straight into
                        // source_is_cutted_from_general_band_set, so a failure here also reads as
                        // an uncut source.
                        Astrometry.Coordinates_from_apparent_culmination_moment(culmination_moment_number_in_full_record,
sec_in_one_point, current_day.Year, Settings.coordinate_year, delta_current_year_sec, current_day.Begin_in_star_time_sec,
out a_from_observation_sec, out d_from_observation_sec, out source_is_cutted_from_general_band_set, out message_acmn);

                        if (!source_is_cutted_from_general_band_set)
                        {
                            there_are_problems_in_general_band_set = true;
                            log.Add("При попытке определить прямое восхождение источника по введенному номеру точки кульминации (" + culmination_moment_number_in_full_record + ") произошла ошибка: ");

                       

                            log.Add(message_acmn);
                            return;
                        }


                        // Converts arcseconds to radians, since 648000 arcseconds make 180
                        // degrees. For example, 216000 arcseconds give pi/3, whose cosine is 0.5.
                        double radians_delta = delta_current_year_sec * Math.PI / 648000;
                        // Length in points grows as 1/cos of the declination: 425 / (0.1 * 0.5) =
                        // 8500 points at 60 degrees, against 4250 at 0.
                        purely_source_lenght_point = (int)Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(radians_delta)));
                        // Adds 120 seconds of margin, which is 1200 points at 0.1 s, so the
                        // requested fragment reaches past both zero sides. For example, 8500
                        // becomes 9700.
                        int source_lenght_with_zeros = purely_source_lenght_point + (int)Math.Round(120 / sec_in_one_point);

                        int culmination_i_aver_nachale_osr;
                        // Requests a fragment of the given length around the culmination. The last
                        // out value is subtracted from the full-record index below, so it serves
                        // as the fragment's start in the full record. The edge flag only produces
                        // a warning later, not a failure.
                        current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment
                            (general_beam_number_BSA2, culmination_moment_number_in_full_record, source_lenght_with_zeros,
                            out this.initial_signal_in_general_band_set, out this.source_is_cutted_from_general_band_set,
                            out this.source_is_on_the_edge_in_general_band_set, out message_acmn, out culmination_i_aver_nachale_osr);

                        if (!this.source_is_cutted_from_general_band_set)
                        {
                            this.there_are_problems_in_general_band_set = true;
                            log.Add("При попытке вырезать источник из луча по введенной точке кульминаци произошла ошибка:");

                          

                            log.Add(message_acmn);
                            return;
                        }
                        // If any sample is negative, every sample is lifted by the minimum, so the
                        // smallest becomes exactly 0 and the differences between samples are kept.
                        // For example, a minimum of -3.5 turns 10 into 13.5. Fragments that are
                        // already non-negative stay untouched.
                        double initial_signal_global_min = initial_signal_in_general_band_set.Min();
                        if (initial_signal_global_min < 0)
                        {
                            for (int i = 0; i < initial_signal_in_general_band_set.Length; i++)
                                initial_signal_in_general_band_set[i] = initial_signal_in_general_band_set[i] - initial_signal_global_min;
                        }
                        //чтобы не возникало проблем при делении(задачи индикации, выделении мощности)
                        // сигнал приводится к положительному уровню. Данные окончательные, и одну функцию прибавки можно будет исключить везде.

                        if (there_are_problems_on_input)
                        {

                            // Problems flagged by the caller carry over: the flag is set and the
                            // caller's lines are appended after this source's own. A null
                            // log_input throws inside foreach and is caught, so then only the flag
                            // changes.
                            this.there_are_problems_in_general_band_set = true;
                            try
                            {
                                foreach (string rowi in log_input)
                                    log.Add(rowi);
                            }
                            catch (System.NullReferenceException) {; }

                        }

                        // A source on the edge only marks a problem; the constructor goes on to
                        // place zeros and build the name.
                        if (this.source_is_on_the_edge_in_general_band_set)
                        {
                            there_are_problems_in_general_band_set = true;
                            log.Add("Внимание! источник находится на краю записи. Возможны проблемы с его обработкой.");
                        }

                        // Moves the culmination into cut-record coordinates. For example,
                        // culmination 50000 with fragment start 45150 gives 4850. Half of 8500
                        // points then puts the zeros at 600 and 9100, inside a 9700-point
                        // fragment.
                        culmination_number_in_cutting_record = culmination_moment_number_in_full_record - culmination_i_aver_nachale_osr;
                        left_zero_number_in_cutting_record = culmination_number_in_cutting_record -
                                                    ((int)Math.Round(purely_source_lenght_point / 2.0));
                        right_zero_number_in_cutting_record = culmination_number_in_cutting_record +
                                                    ((int)Math.Round(purely_source_lenght_point / 2.0));

                        // Starts from the observed coordinates and precesses them to 1950 only
                        // when the configured coordinate year differs. A failed precession is
                        // logged, and the name is still built from the values that came back.
                        double a_sec_year_1950 = this.a_from_observation_sec;
                        double d_sec_year_1950 = this.d_from_observation_sec;
                        if (Settings.coordinate_year != 1950)
                        {
                            bool precess_is_successful;
                            Astrometry.Precess(a_from_observation_sec, d_from_observation_sec, Settings.coordinate_year, 1950,
                                out a_sec_year_1950, out d_sec_year_1950, out precess_is_successful, out message_acmn);
                            if (!precess_is_successful)
                            {
                                this.there_are_problems_in_add_band_set = true;
                                log.Add("При попытке пересчитать координаты источника на 1950 г. для формирования имени В1950 произошла ошибка:");


                                log.Add(message_acmn);
                            }
                        }


                        // The name uses only the integer parts of the first two outputs, as
                        // two-digit fields, so outputs 12 and 34.9 give the prefix B1234; seconds
                        // are dropped.
                        double a_h_year_1950, a_min_year_1950, a_sec_year_1950_local;
                        Astrometry.Coordinate_reduction(a_sec_year_1950, out a_h_year_1950, out a_min_year_1950, out a_sec_year_1950_local);
                        //формируется название источника
                        name_B1950 = "B"
                            + ((int)a_h_year_1950).ToString("d2") + ((int)a_min_year_1950).ToString("d2");
                        string top_sign = "+";
                        // A declination below a tiny negative threshold gets a minus sign and is
                        // made positive before splitting, so the reduction always works on the
                        // magnitude. Values within 1e-8 of zero count as plus.
                        if (d_sec_year_1950 < -0.00000001)
                        {
                            top_sign = "-";
                            d_sec_year_1950 = Math.Abs(d_sec_year_1950);
                        }
                        double d_h_year_1950, d_min_year_1950, d_sec_year_1950_local;
                        Astrometry.Coordinate_reduction(d_sec_year_1950, out d_h_year_1950, out d_min_year_1950, out d_sec_year_1950_local);


                        // The last digit is the minutes divided by 6 and truncated, which gives
                        // tenths of a degree. Outputs 34 and 47 give +347, so a complete name
                        // reads like B1234+347.
                        name_B1950 = name_B1950 + (top_sign + ((int)d_h_year_1950).ToString("d2") + ((int)(d_min_year_1950 / 6)).ToString("d1"));
                        // The suffix is fixed text, so beam 1 also reads as 1-th beam.
                        general_band_set_inscription = general_beam_number_BSA2 + "-th beam";
                    }
                }
            }

            /// <summary>
            /// Builds a source from a scintillating-source catalogue entry that already carries
            /// coordinates, beam, culmination index, name and a problem flag, so no coordinate
            /// derivation or precession runs here. It returns early, with the reason logged, when
            /// the day wasn't read, when the entry wasn't formed, or when the cut fails. The
            /// entry's log is copied in on a formation failure, and also whenever the entry reports
            /// problems.
            /// </summary>
            internal Source(Current_day current_day, Scintillating_source.Scintillating_source_for_catalogue scintillating_source_for_catalogue)
            {
                if (!current_day.Day_is_successfully_read)
                //first check, was day selected sucessfullu
                {
                    source_is_cutted_from_general_band_set = false;
                    log.Add("Соответствующий день наблюдений не прочитан из файла");


                    return;
                }
                this.observation_datetime_msk = new DateTime(current_day.Year, current_day.Month, current_day.Day);


                // Set only after the day check, so an unread day leaves this field at its default.
                coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_observation;
                this.sec_in_one_point = 0.1;
                // An unformed entry has its log lines copied under a details header, and the
                // constructor ends before any coordinate or beam field is filled.
                if (!scintillating_source_for_catalogue.Source_is_sucesfully_formed)
                {
                    source_is_cutted_from_general_band_set = false;
                    there_are_problems_in_general_band_set = true;
                    log.Add("Конструктору мерцающего источника были переданы неверные данные");
                    log.Add("Подробности:");
                    foreach (string logrow in scintillating_source_for_catalogue.Log_clone)
                        log.Add(logrow);
                    return;
                }

                this.a_from_observation_sec = scintillating_source_for_catalogue.A_from_observation_sec;
                this.d_from_observation_sec = scintillating_source_for_catalogue.D_from_observation_sec;

                this.general_beam_number_BSA2 = scintillating_source_for_catalogue.Beam_number;
                this.culmination_moment_number_in_full_record = scintillating_source_for_catalogue.Culmination_point_in_initial_record;
                this.name_B1950 = scintillating_source_for_catalogue.Name_B1950;
                // The entry's own problem flag seeds this one, and it decides below whether the
                // entry's log is copied in.
                this.there_are_problems_in_general_band_set = scintillating_source_for_catalogue.There_are_problems_with_source;

                //код, проверяющий правильность данных - в другом конструкторе


                delta_current_year_sec = BSA_parameters.Ideal_beam_declinations_BSA2[general_beam_number_BSA2];



                // Declination came from the fixed ideal table just above, not from the day's real
                // values. The length arithmetic matches the first constructor: 4250 points at
                // declination 0, plus 1200 margin points.
                double radians_delta = delta_current_year_sec * Math.PI / 648000;
                purely_source_lenght_point = (int)Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(radians_delta)));
                int source_lenght_with_zeros = purely_source_lenght_point + (int)Math.Round(120 / sec_in_one_point);

                int culmination_i_aver_nachale_osr;
                string message_c;
                //for future mult_pol
                current_day.Copy_fragment_of_beam_by_center_and_lenght_of_fragment
                    (general_beam_number_BSA2, culmination_moment_number_in_full_record, source_lenght_with_zeros,
                    out this.initial_signal_in_general_band_set, out this.source_is_cutted_from_general_band_set,
                    out this.source_is_on_the_edge_in_general_band_set, out message_c, out culmination_i_aver_nachale_osr);

                // A failed cut logs the message and stops, leaving the zero indices and the
                // inscription unset; the name is already copied from the entry.
                if (!this.source_is_cutted_from_general_band_set)
                {
                    this.there_are_problems_in_general_band_set = true;
                    log.Add("При попытке вырезать источник из луча по введенной точке кульминаци произошла ошибка:");

                   
                    log.Add(message_c);
                    return;
                }

                // Entry problems are announced together with the source name, then the entry's log
                // follows. The try catches a null reference raised while copying that log.
                if (there_are_problems_in_general_band_set)
                {
                    log.Add("Внимание! С источником " + name_B1950 + " существуют проблемы: ");
                    try
                    {
                        foreach (string logrow in scintillating_source_for_catalogue.Log_clone)
                            log.Add(logrow);
                    }
                    catch (System.NullReferenceException) {; }
                }

                if (this.source_is_on_the_edge_in_general_band_set)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Внимание! источник находится на краю записи. Возможны проблемы с его обработкой.");
                }

                // The lift to non-negative runs after the problem checks here, but the zero
                // indices computed next don't depend on the sample values, so the order doesn't
                // change them.
                double initial_signal_global_min = initial_signal_in_general_band_set.Min();
                if (initial_signal_global_min < 0)
                {
                    for (int i = 0; i < initial_signal_in_general_band_set.Length; i++)
                        initial_signal_in_general_band_set[i] = initial_signal_in_general_band_set[i] - initial_signal_global_min;
                }
                //чтобы не возникало проблем при делении(задачи индикации, выделении мощности)
                // сигнал приводится к положительному уровню. Данные окончательные, и одну функцию прибавки можно будет исключить везде.

                culmination_number_in_cutting_record = culmination_moment_number_in_full_record - culmination_i_aver_nachale_osr;
                // Same zero placement as the first constructor: half the pure length, rounded, on
                // each side of the culmination in the cut record.
                left_zero_number_in_cutting_record = culmination_number_in_cutting_record -
                                            ((int)Math.Round(purely_source_lenght_point / 2.0));
                right_zero_number_in_cutting_record = culmination_number_in_cutting_record +
                                            ((int)Math.Round(purely_source_lenght_point / 2.0));

                general_band_set_inscription = general_beam_number_BSA2 + "-th beam";
                if (there_is_add_band_set)
                    //упрощение, которое предполагает, что во второй смене лучей на тех же позициях записьтакже доступна
                    add_band_set_inscription = additional_beam_number_BSA2 + "-th beam";
            }

            internal string Left_file_name
            {
                get
                {
                    return left_file_name;
                }
            }
            /// <summary>
            /// False also after a failed coordinate step in the first constructor, because that
            /// step writes the same flag.
            /// </summary>
            internal bool Source_is_cutted_from_general_band_set
            {
                get
                {
                    return source_is_cutted_from_general_band_set;
                }
            }
            internal bool Source_is_cutted_from_add_band_set
            {
                get
                {
                    return source_is_cutted_from_add_band_set;
                }
            }

            /// <summary>
            /// Set on any logged problem in the general set, including an edge position and
            /// problems passed in by the caller; Log_clone holds the reasons.
            /// </summary>
            internal bool There_are_problems_in_general_band_set
            {
                get
                {
                    return there_are_problems_in_general_band_set;
                }
            }
            internal bool There_are_problems_in_add_band_set
            {
                get
                {
                    return there_are_problems_in_add_band_set;
                }
            }

            protected internal bool? Power_spectrum_in_general_band_set_is_counted
            {
                get
                {
                    return power_spectrum_in_general_band_set_is_sucessfully_counted;
                }
            }
            protected internal bool? Power_spectrum_in_add_band_set_is_counted
            {
                get
                {
                    return power_spectrum_in_add_band_set_is_sucessfully_counted;
                }
            }

            /// <summary>
            /// Returns a snapshot array, so later log additions don't appear in it and callers
            /// can't alter the stored log.
            /// </summary>
            internal string[] Log_clone
            {
                get
                {
                    return log.ToArray();
                }
            }

            internal bool Source_is_on_the_edge_in_general_band_set
            {
                get
                {
                    return source_is_on_the_edge_in_general_band_set;
                }
            }
            internal bool Source_is_on_the_edge_in_add_band_set
            {
                get
                {
                    return source_is_on_the_edge_in_add_band_set;
                }
            }

            protected internal bool? Flux_ADC_in_general_band_set_is_sucessfully_counted
            {
                get
                {
                    return flux_ADC_in_general_band_set_is_sucessfully_counted;
                }
            }
            protected internal bool? Flux_ADC_in_add_band_set_is_sucessfully_counted
            {
                get
                {
                    return flux_ADC_in_add_band_set_is_sucessfully_counted;
                }
            }

            /// <summary>
            /// Each read copies the whole array; the indexer reads single samples without that
            /// allocation.
            /// </summary>
            internal double[] Initial_signal_in_general_band_set_clone
            {
                get
                {
                    return (double[])initial_signal_in_general_band_set.Clone();
                }
            }

            internal int General_beam_number_BSA2
            {
                get
                {
                    return this.general_beam_number_BSA2;
                }
            }

            internal bool There_is_add_band_set
            {
                get
                {
                    return this.there_is_add_band_set;
                }
            }
            internal int Add_beam_number_BSA2
            {
                get
                {
                    return additional_beam_number_BSA2;
                }
            }

            /// <summary>
            /// Method form of a clone getter for the additional band set; each call returns a fresh
            /// copy.
            /// </summary>
            internal double[] Initial_signal_in_add_band_set_clone()
            {
                double[] result = ((double[])initial_signal_in_add_band_set.Clone());
                return result;
            }

            /// <summary>
            /// Reads the fragment directly, without copying. Valid indices run from 0 to
            /// Signal_lenght - 1, the same base as the cutting-record culmination and zero indices.
            /// </summary>
            internal double this[int i]
            {
                get
                {
                    return initial_signal_in_general_band_set[i];
                }

            }

            internal int Signal_lenght
            {
                get
                {
                    return initial_signal_in_general_band_set.Length;
                }
            }

            /// <summary>
            /// Direct read like the indexer, but over the additional band set's fragment.
            /// </summary>
            internal double Initial_signal_in_add_band_set(int index)
            {
                return initial_signal_in_add_band_set[index];
            }

            /// <summary>
            /// Index in the full day record as supplied; the cutting-record culmination equals this
            /// minus the fragment start.
            /// </summary>
            internal int Culmination_number_in_full_record
            {
                get
                {
                    return culmination_moment_number_in_full_record;
                }
            }
            internal int Culmination_number_in_cutting_record
            {
                get
                {
                    return culmination_number_in_cutting_record;
                }
            }
            internal int Left_zero_number_in_cutting_record
            {
                get
                {
                    return left_zero_number_in_cutting_record;
                }
            }
            internal int Right_zero_number_in_cutting_record
            {
                get
                {
                    return right_zero_number_in_cutting_record;
                }
            }


            internal int Culmination_number_in_full_record_in_add_band_set
            {
                get
                {
                    return culmination_moment_number_in_full_record_in_add_band_set;
                }
            }
            internal int Culmination_number_in_cutting_record_in_add_band_set
            {
                get
                {
                    return culmination_number_in_cutting_record_in_add_band_set;
                }
            }
            internal int Left_zero_number_in_cutting_record_in_add_band_set
            {
                get
                {
                    return left_zero_number_in_cutting_record_in_add_band_set;
                }
            }
            internal int Right_zero_number_in_cutting_record_in_add_band_set
            {
                get
                {
                    return right_zero_number_in_cutting_record_in_add_band_set;
                }
            }

            internal double A_from_catalogues_sec
            {
                get
                {
                    return a_from_catalogues_sec;
                }
            }
            internal double D_from_catalogues_sec
            {
                get
                {
                    return d_from_catalogues_sec;
                }
            }
            internal double A_from_observation_sec
            {
                get
                {
                    return a_from_observation_sec;
                }
            }
            internal double Differense_a_from_observ_a_from_cat_sec
            {
                get
                {
                    return differense_a_from_observ_a_from_cat_sec;
                }
            }
            internal double A_from_observation_in_add_band_set_sec
            {
                get
                {
                    return a_from_observation_in_add_band_set_sec;
                }
            }

            internal bool Attention_differ_a_from_observ_within_general_and_add_band_set_is_great
            {
                get
                {
                    return attention_differ_a_from_observ_within_general_and_add_band_set_is_great;
                }
            }

            /// <summary>
            /// Unlike the getters around them, these two flux properties can also be written from
            /// outside, so results computed elsewhere can be stored on the source.
            /// </summary>
            internal double? Flux_ADC_in_general_band_set
            {
                get
                {
                    return flux_ADC_in_general_band_set;
                }
                set
                {
                    flux_ADC_in_general_band_set = value;
                }
            }
            internal double? Flux_ADC_in_add_band_set
            {
                get
                {
                    return flux_ADC_in_add_band_set;
                }
                set
                {
                    flux_ADC_in_add_band_set = value;
                }
            }
            internal double? Zero_level_value_in_source_max_ADC_in_general_band_set
            {
                get
                {
                    return zero_level_value_in_source_max_ADC_in_general_band_set;
                }
            }
            internal double? Zero_level_value_in_source_max_ADC_in_add_band_set
            {
                get
                {
                    return zero_level_value_in_source_max_ADC_in_add_band_set;
                }
            }
            internal double? Sigma_ADC_in_left_zero_in_general_band_set
            {
                get
                {
                    return sigma_ADC_in_left_zero_in_general_band_set;
                }
            }
            internal double? Sigma_ADC_in_right_zero_in_general_band_set
            {
                get
                {
                    return sigma_ADC_in_right_zero_in_general_band_set;
                }
            }
            internal double? Sigma_ADC_in_culmination_point_in_general_band_set
            {
                get
                {
                    return sigma_ADC_in_culmination_point_in_general_band_set;
                }
            }
            internal double? Sigma_ADC_in_left_zero_in_add_band_set
            {
                get
                {
                    return sigma_ADC_in_left_zero_in_add_band_set;
                }
            }
            internal double? Sigma_ADC_in_right_zero_in_add_band_set
            {
                get
                {
                    return sigma_ADC_in_right_zero_in_add_band_set;
                }
            }
            internal double? Sigma_ADC_in_culmination_point_in_add_band_set
            {
                get
                {
                    return sigma_ADC_in_culmination_point_in_add_band_set;
                }
            }

            /// <summary>
            /// Reports only the general band set's attention flag.
            /// </summary>
            internal bool Attention_flux_ADC_less_sigma_in_culmination_point
            {
                get
                {
                    return this.attention_flux_ADC_in_general_band_set_less_sigma_in_culmination_point;
                }
            }
            internal double? Average_signal_in_left_zero
            {
                get
                {
                    return average_signal_in_left_zero;
                }
            }
            internal double? Average_signal_in_right_zero
            {
                get
                {
                    return average_signal_in_right_zero;
                }
            }
            internal string Name_B1950
            {
                get
                {
                    return name_B1950;
                }

            }

            internal string General_band_set_inscription
            {
                get
                {
                    return general_band_set_inscription;
                }
            }
            internal string Add_band_set_inscription
            {
                get
                {
                    return add_band_set_inscription;
                }
            }

            /// <summary>
            /// Each per-band getter returns a fresh clone, so edits made by callers never reach the
            /// stored results.
            /// </summary>
            protected internal double?[] Flux_ADC_per_band
            {
                get
                {
                    return (double?[])(flux_ADC_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_left_zero_ADC_per_band
            {
                get
                {
                    return (double?[])(sigma_in_left_zero_ADC_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_right_zero_ADC_per_band
            {
                get
                {
                    return (double?[])(sigma_in_right_zero_ADC_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_center_ADC_per_band
            {
                get
                {
                    return (double?[])(sigma_in_center_ADC_per_band.Clone());
                }
            }
            protected internal double?[] Flux_KELVIN_per_band
            {
                get
                {
                    return (double?[])(flux_KELVIN_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_left_zero_KELVIN_per_band
            {
                get
                {
                    return (double?[])(sigma_in_left_zero_KELVIN_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_right_zero_KELVIN_per_band
            {
                get
                {
                    return (double?[])(sigma_in_right_zero_KELVIN_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_center_KELVIN_per_band
            {
                get
                {
                    return (double?[])(sigma_in_center_KELVIN_per_band.Clone());
                }
            }
            protected internal double?[] Flux_JAN_per_band
            {
                get
                {
                    return (double?[])(flux_JAN_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_left_zero_JAN_per_band
            {
                get
                {
                    return (double?[])(sigma_in_left_zero_JAN_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_right_zero_JAN_per_band
            {
                get
                {
                    return (double?[])(sigma_in_right_zero_JAN_per_band.Clone());
                }
            }
            protected internal double?[] Sigma_in_center_JAN_per_band
            {
                get
                {
                    return (double?[])(sigma_in_center_JAN_per_band.Clone());
                }
            }


            /// <summary>
            /// Returns a registrator, module and beam label when every band in the general set
            /// shares the first band's module and beam number. At the first mismatch it sets
            /// more_1_beam and returns an empty string. The list must be non-empty, since element 0
            /// is read first, and a null registrator_number prints as nothing after "registrator:
            /// ".
            /// </summary>
            protected internal string General_beam_inscription(out bool more_1_beam)
            {
                
                more_1_beam = false;

                int modul_number_min = general_band_set[0].modul_number;

                int beam_number_Ussr = general_band_set[0].beam_number;

                for (int i = 0; i < general_band_set.Count; i++)
                {
                    if (general_band_set[i].beam_number != beam_number_Ussr)
                    {
                        more_1_beam = true;
                        return "";
                    }
                    if (general_band_set[i].modul_number!= modul_number_min)
                    {
                        more_1_beam = true;
                        return "";
                    }
                }

                return "registrator: " + registrator_number + ", modul: " + modul_number_min + ", beam: " + beam_number_Ussr;
            }




            //local functions:

            //list functions
            protected internal BSA_parameters.BSA3_band[] General_band_set_sum_as_set
            {
                // Copies the list into a new array, so the caller gets a snapshot in list order.
                get
                {
                    BSA_parameters.BSA3_band[] list = new BSA_parameters.BSA3_band[general_band_set_sum_as_set.Count];
                    general_band_set_sum_as_set.CopyTo(list);

                    return list;
                }
            }
            /// <summary>
            /// Lists which dates among the given files have a record that should contain the
            /// source's culmination. It validates the coordinates and collects distinct dates from
            /// six-digit runs in the file names. For each date it computes a Moscow solar hour and
            /// a registrator number, builds the two expected names, and keeps the date when either
            /// name exists. It returns null on invalid coordinates or a registrator failure, and on
            /// a solar-time failure it returns the dates already accepted with the message set.
            /// </summary>
            static internal DateTime[] Dates_for_cutting_source(FileInfo[] files, double a_sec_1950, double d_sec_1950, int coordinate_year, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                double a_to_find = a_sec_1950;
                double d_to_find = d_sec_1950;
                // Right ascension must lie between 0 and 86400 seconds inclusive, and declination
                // within 324000 arcseconds of zero. Anything else returns null, with a message
                // divided by 3600 to show hours or degrees.
                if ((a_to_find > 86400) || (a_to_find < 0))
                {
                    input_is_correct = false;
                    mistake_information = "Попытка присвоить источнику прямое восхождение, равное " + (a_to_find / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() + " часов. Прямое восхождение должно быть больше нуля и меньше 24 ч.";
                    return null;
                }
                else if (Math.Abs(d_to_find) > 324000)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка присвоить источнику склонение, равное " + (d_to_find / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() + " градусов. Склонение не может превышать по модулю 90 градусов";
                    return null;
                }
                
                List<DateTime> dates_all = new List<DateTime>();
                // Takes the first run of six digits in each name as ddmmyy, with yy mapped to 2000
                // + yy. Names without such a run are skipped.
                Regex date_in_name = new Regex(@"\d{6}");
                foreach (FileInfo file in files)
                {
                    Match ddmmyy = date_in_name.Match(file.Name);
                    string datestring = ddmmyy.ToString();
                    if (datestring == "")
                        continue;
                    int day;
                    int month;
                    int year;
                    // The match holds only digits, so int.Parse can't fail. An impossible day or
                    // month, such as day 31 in a 30-day month, makes the DateTime constructor
                    // throw instead, and the empty catch turns that into skipping the file.
                    day = int.Parse(datestring.Substring(0, 2));
                    month = int.Parse(datestring.Substring(2, 2));
                    year = 2000 + int.Parse(datestring.Substring(4, 2));

                    try
                    {
                        DateTime new_dt = new DateTime(year, month, day);
                        // A linear duplicate check keeps each date once, even when several files
                        // for different hours share it.
                        bool there_is_this_dt = false;
                        foreach (DateTime dt in dates_all)
                            if (dt == new_dt)
                            {
                                there_is_this_dt = true;
                                break;
                            }
                        if (!there_is_this_dt)
                            dates_all.Add(new DateTime(year, month, day));
                    }
                    catch
                    {; }


                }

                List<DateTime> dates_to_return = new List<DateTime>();
                foreach (DateTime date in dates_all)
                {

                    double a_new, to_zenit_tmp, d_new;
                    // Per date, the coordinates are precessed from coordinate_year to that date's
                    // year. The second output is split into three parts for the solar-time
                    // conversion, and the third output selects the registrator.
                    Astrometry.Precess_and_antenna_slope(a_to_find, coordinate_year, date.Year, d_to_find,
                        out d_new, out to_zenit_tmp, out a_new);


                    double a_h_year, a_min_year, a_sec_year_local;
                    Astrometry.Coordinate_reduction(to_zenit_tmp, out a_h_year, out a_min_year, out a_sec_year_local);


                    double moscow_solar_hour_double, moscow_solar_minute_double, moscow_solar_second_double;
                    bool there_are_problems_tmp;
                    double? moscow_solar_hour_double_tmp, moscow_solar_minute_double_tmp, moscow_solar_second_double_tmp;
                    Astrometry.Moscow_Solar_Time_From_Star_Time(date,
 a_h_year, a_min_year, a_sec_year_local,
out moscow_solar_hour_double, out moscow_solar_minute_double, out moscow_solar_second_double,
out there_are_problems_tmp,
out moscow_solar_hour_double_tmp, out moscow_solar_minute_double_tmp, out moscow_solar_second_double_tmp,
out input_is_correct, out mistake_information);


                    // A conversion failure ends the scan and returns the dates accepted so far
                    // with the message prefixed, so callers must check input_is_correct and not
                    // only the array.
                    if (!input_is_correct)
                    {
                        mistake_information = "При попытке рассчитать момент кульминации источника по московскому солнечному времени на основе его прямого восхождения произошла ошибка: " + mistake_information;
                        return dates_to_return.ToArray();
                    }



                    // A registrator lookup failure returns null and keeps the lookup's own message
                    // without a prefix.
                    int registrator_number = BSA_parameters.Registrator_number(a_new, out input_is_correct, out mistake_information);
                    //a_new  - местное координатное время в секундах относительно начала суток


                    if (!input_is_correct)
                        return null;

                    // The extension follows the global data type: .pnthr for long data, .pnt
                    // otherwise.
                    string data_type_for_filename = ".pnt";
                    if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.long_data)
                        data_type_for_filename = ".pnthr";



                    //чтобы найти нужный файл по дате,
                    //необходимо сложить дату из даты и рассчитанной на ее основе кульминации (она +1:
                    //переходим к моменту сеанса, а не кульминации)                    
                    //(для выделения даты сеанса - сеанса, куда попала данная кульминация)
                    DateTime dat_and_time_aver_tmp = date.AddHours((int)moscow_solar_hour_double + 1);
                    // The session hour is the truncated solar hour plus one, added to the date at
                    // midnight. Hour 22.7 gives 23, while 23.2 gives 24, which rolls over to 00 on
                    // the next day. The name is then ddmmyy_HH_N plus the registrator number, then
                    // _00 and the extension, with the year written as two digits after 2000.
                    string filename_new_format =
                        dat_and_time_aver_tmp.Day.ToString("d2") + dat_and_time_aver_tmp.Month.ToString("d2")
                        + (dat_and_time_aver_tmp.Year - 2000).ToString("d2") + "_"
                        + dat_and_time_aver_tmp.Hour.ToString("d2") + "_" + "N" + registrator_number + "_00" + data_type_for_filename;

                    // The older naming has no registrator part, just ddmmyy_HH_00 and the
                    // extension; a match on either form accepts the date.
                    string filename_old_format =
                        dat_and_time_aver_tmp.Day.ToString("d2") + dat_and_time_aver_tmp.Month.ToString("d2")
                        + (dat_and_time_aver_tmp.Year - 2000).ToString("d2") + "_"
                        + dat_and_time_aver_tmp.Hour.ToString("d2") + "_" + "00" + data_type_for_filename;

                    // Only exact, case-sensitive matches count. The first match adds the date and
                    // stops scanning the files for it.
                    foreach (FileInfo file in files)
                        if ((file.Name == filename_new_format) || (file.Name == filename_old_format))
                        {
                            dates_to_return.Add(date);
                            break;
                        }
                }

                return dates_to_return.ToArray();
            }//"rough" calculations - precession of dec from 1950 to current date plus calculation if moscow solar time and registration index

            /// <summary>
            /// Builds the four possible file names for one date without scanning any files: new and
            /// old naming, each with the .pnt and .pnthr extensions. It repeats the checks and
            /// arithmetic of Dates_for_cutting_source, so a change to one needs the same change in
            /// the other for both to agree. Every output starts empty and stays empty on any
            /// failure, with input_is_correct false.
            /// </summary>
            static internal void File_name_for_this_source(
                DateTime date,                          //read from interface
                double a_sec_1950, double d_sec_1950,   //read from interface also, but you need to convert them to right type
                int coordinate_year,
                out string filename_short_date_new_format,
                out string filename_short_date_old_format,
                out string filename_long_date_new_format,
                out string filename_long_date_old_format,
                out bool input_is_correct,
                out string mistake_information) //this function copies all of Dates_for_cutting_source's final code, to make functions independent
            {
                input_is_correct = true;
                mistake_information = "";
                filename_short_date_new_format = "";
                filename_short_date_old_format = "";
                filename_long_date_new_format = "";
                filename_long_date_old_format = "";

                double a_to_find = a_sec_1950;
                double d_to_find = d_sec_1950;
                // Same coordinate ranges as the folder scan: 0 to 86400 seconds of right ascension
                // and at most 324000 arcseconds of declination either way.
                if ((a_to_find > 86400) || (a_to_find < 0))
                {
                    input_is_correct = false;
                    mistake_information = "Попытка присвоить источнику прямое восхождение, равное " + (a_to_find / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() + " часов. Прямое восхождение должно быть больше нуля и меньше 24 ч.";
                    return ;
                }
                else if (Math.Abs(d_to_find) > 324000)
                {
                    input_is_correct = false;
                    mistake_information = "Попытка присвоить источнику склонение, равное " + (d_to_find / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() + " градусов. Склонение не может превышать по модулю 90 градусов";
                    return ;
                }


                // The time of day is dropped, so the session hour is counted from midnight of the
                // given date.
                DateTime local_date_msk = new DateTime(date.Year, date.Month, date.Day);
                double delta_last_day_sec, moment_of_ideal_culmination_sec_local_moscow_date, ideal_declination_in_local_moscow_year;

                // Precesses to the year of the given date. As in the folder scan, the second
                // output drives the solar-time conversion and the third selects the registrator.
                Astrometry.Precess_and_antenna_slope(a_to_find, coordinate_year, local_date_msk.Year, d_to_find,
                    out ideal_declination_in_local_moscow_year,      //потом склонение приводится к текущему году
                    out moment_of_ideal_culmination_sec_local_moscow_date,
                    out delta_last_day_sec);

                double a_h_year, a_min_year, a_sec_year_local;
                Astrometry.Coordinate_reduction(moment_of_ideal_culmination_sec_local_moscow_date, out a_h_year, out a_min_year, out a_sec_year_local);


                double moscow_solar_hour_double, moscow_solar_minute_double, moscow_solar_second_double;
                bool there_are_problems_tmp;
                double? moscow_solar_hour_double_tmp, moscow_solar_minute_double_tmp, moscow_solar_second_double_tmp;
                Astrometry.Moscow_Solar_Time_From_Star_Time(local_date_msk,
                    a_h_year, a_min_year, a_sec_year_local,
                    out moscow_solar_hour_double, out moscow_solar_minute_double, out moscow_solar_second_double,
                    out there_are_problems_tmp,
                    out moscow_solar_hour_double_tmp, out moscow_solar_minute_double_tmp, out moscow_solar_second_double_tmp,
                    out input_is_correct, out mistake_information);





                // On a conversion failure the message is prefixed and all four names stay empty.
                if (!input_is_correct)
                {
                    mistake_information = "При попытке рассчитать момент кульминации источника по московскому солнечному времени на основе его прямого восхождения произошла ошибка: " + mistake_information;
                    return ;
                }


                int registrator_number = BSA_parameters.Registrator_number(delta_last_day_sec, out input_is_correct, out mistake_information);
               

                if (!input_is_correct)
                    return;




                //FIND the appropriate file:

                DateTime dat_and_time_aver_tmp = local_date_msk.AddHours((int)moscow_solar_hour_double + 1);

                // Same session-hour rule as the folder scan: truncated solar hour plus one,
                // rolling into the next day at 24.
                filename_short_date_new_format =
                    dat_and_time_aver_tmp.Day.ToString("d2") + dat_and_time_aver_tmp.Month.ToString("d2")
                    + (dat_and_time_aver_tmp.Year - 2000).ToString("d2") + "_"
                    + dat_and_time_aver_tmp.Hour.ToString("d2") + "_" + "N" + registrator_number + "_00" + ".pnt";

                filename_short_date_old_format =
                    dat_and_time_aver_tmp.Day.ToString("d2") + dat_and_time_aver_tmp.Month.ToString("d2")
                    + (dat_and_time_aver_tmp.Year - 2000).ToString("d2") + "_"
                    + dat_and_time_aver_tmp.Hour.ToString("d2") + "_" + "00" + ".pnt";

                // Appending hr turns .pnt into .pnthr, so each long name equals its short name
                // plus two letters.
                filename_long_date_new_format = filename_short_date_new_format + "hr";

                filename_long_date_old_format = filename_short_date_old_format + "hr";


                return;

            }
        }
    }
}
