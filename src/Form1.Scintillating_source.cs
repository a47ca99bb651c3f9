using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using static System.Math;
using static System.Diagnostics.Debug;


namespace bsaips
{
    public partial class Form1 : Form
    {
        public partial class Scintillating_source : Source
        {
            //РЕЗУЛЬТАТЫ ОБРАБОТКИ
            double elongation;

            double heliolatitude_aiming_point; //гелиоширотный угол прицельной точки

            double classic_scint_index_in_general_band_set;
            double classic_scint_index_in_add_band_set;

            double scint_index_from_partial_fragment_in_general_band_set; //индекс мерцаний из частичного фрагмента
            double scint_index_from_partial_fragment_in_add_band_set; //индекс мерцаний из частичного фрагмента

            double scint_index_from_power_spectrum_in_general_band_set; //индекс мерцаний из спектра
            double scint_index_from_power_spectrum_in_add_band_set; //индекс мерцаний из спектра

            double scintillation_flux;
            //Рассчитанный поток мерцаний для источника в этом луче


            //УСРЕДНЕННЫЙ СПЕКТР МОЩНОСТИ
            double[] power_spectrum_in_general_band_set;
            double[] power_spectrum_in_add_band_set;

            double signal_noise_ratio_from_power_spectrum; //отношение сигнал/шум из усредненного спектра мощности

            double sigma_of_power_spectrum_plato_in_general_band_set; //СКО плато в усредненном спектре мощности
            double sigma_of_power_spectrum_plato_in_add_band_set; //СКО плато в усредненном спектре мощности

            double asymmetry_coefficient_in_general_band_set; //коэфициент асимметрии - отношение площадей левого и половин спектра мощности
            double asymmetry_coefficient_in_add_band_set; //коэфициент асимметрии - отношение площадей левого и половин спектра мощности

            /// <summary>
            /// The number of points averaged is point_quantity_for_average_signal_power_density,
            /// derived from 0.2 Hz, e.g. 10 at 5 Hz and 256 points.
            /// </summary>
            double averaging_signal_power_density_in_general_band_set; //средняя плотность мощности по 200 центральным точкам усредненного спектра
            double averaging_signal_power_density_in_add_band_set; //средняя плотность мощности по 200 центральным точкам усредненного спектра

            /// <summary>
            /// The number of points averaged is point_quantity_for_average_noise_power_density,
            /// derived from 2.93 Hz, e.g. 150 at 5 Hz and 256 points.
            /// </summary>
            double averaging_noise_power_density_in_general_band_set; //средняя плотность мощности по 200 крайним левым точкам усредненного спектра
            double averaging_noise_power_density_in_add_band_set; //средняя плотность мощности по 200 крайним левым точкам усредненного спектра

            double? size_of_source_from_power_spectrum_in_general_band_set; //размер источника, рассчитанный по усредненному спектру мощности
            double? size_of_source_from_power_spectrum_in_add_band_set; //размер источника, рассчитанный по усредненному спектру мощности

            double? velosity_from_power_spectrum_in_general_band_set; //СВ в основном лучше, рассчитанный по усредненному спектру мощности
            double? velosity_from_power_spectrum_in_add_band_set; //СВ в допе, рассчитанный по усредненному спектру мощности

            int last_point_of_signal_in_power_spectra_in_general_band_set; //последняя точка спектра мощности, в которой сигнал превосходит фон
            int last_point_of_signal_in_power_spectra_in_add_band_set; //последняя точка спектра мощности, в которой сигнал превосходит фон

            double turbulence_parameter_from_obs_in_general_band_set;
            double turbulence_parameter_from_obs_in_add_band_set;
            //расчетный наблюдательный параметр: отношение индекса мерцаний к угловому размеру

            Nullable<bool> classic_scint_index_in_general_band_set_is_sucessfully_counted; //bools are true if index computed, false if there are not enougth points
            Nullable<bool> classic_scint_index_in_add_band_set_is_sucessfully_counted; //bools are true if index computed, false if there are not enougth points

            Nullable<bool> partial_scint_index_in_general_band_set_is_sucessfully_counted; //bools are true if index computed, false if there are not enougth points
            Nullable<bool> partial_scint_index_in_add_band_set_is_sucessfully_counted; //bools are true if index computed, false if there are not enougth points

            Nullable<bool> scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted; //bools are true if index computed, false if there are not enougth points
            Nullable<bool> scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted; //bools are true if index computed, false if there are not enougth points


            //КОНСТАНТЫ И УЖЕ ВЫЧИСЛЕННЫЕ НА ОСНОВЕ НИХ ПАРАМЕТРЫ

            internal const double interval_for_scint_index_count_sec = 60d; //сколько секунд перед и после кульминации берём при расчете классического индекса мерцаний
            /// <summary>
            /// Half the sampling rate, 1/(2·sec_in_one_point): 5 Hz for 0.1 s points and 50 Hz for
            /// 0.01 s points.
            /// </summary>
            internal readonly double full_Hz_in_power_spectrum; //предельная длина спектра мощности по Гц
            /// <summary>
            /// Every Hz-based point count below divides by this length over the point count, not by
            /// the full length. Narrowing it gives finer points and larger counts for the same Hz
            /// bands.
            /// </summary>
            internal readonly double Hz_in_spectrum; //длина спектра по Гц - можно задать произвольно в пределах между полной длиной спектра мощности по Гц и 4,9 Гц
            /// <summary>
            /// At 0.1 s per point this is 30 points, against 2·60 s = 1200 points for the classic
            /// index.
            /// </summary>
            internal const double partial_interval_for_scint_index_count_on_separate_fragment_sec = 3d; //часть интервала, по которому вычисляется классический индекс мерцаний, который мы хотим сравнить с индексом, вычисленным из спектра
            /// <summary>
            /// Set in every constructor except the rectangle one. The file and coordinate
            /// constructors choose it by data type; the others always use 2048.
            /// </summary>
            readonly int lenght_of_signal_fragment_for_power_spectrum_count_point; //на основе данных наблюдений - 2048 точек для односекундных и 16384 точки для десятисекундных
            /// <summary>
            /// With 0.1 s points the full length is 5 Hz, so only 4.9 to 5 Hz can be configured.
            /// With 0.01 s points the range is 4.9 to 50 Hz.
            /// </summary>
            internal const double min_Hz_in_power_spectrum = 4.9; //минимальная протяженность спектра мощности по оси Гц - 100 точек для десятисекундных

            /// <summary>
            /// At 0.1 s per point this fragment spans 204.8 s; at 0.01 s per point, 16384 points
            /// span 163.84 s.
            /// </summary>
            public const int lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s = 2048; //фрагмент сигнала с данными, по которому считается спектр мощности равен 2048 точкам
            public const int lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_01s = 16384; //фрагмент сигнала с данными, по которому считается спектр мощности равен 16384 точкам
            /// <summary>
            /// Field initializers run before the base constructor, so every constructor starts from
            /// 256 here. The constructors that never read the point-count setting divide by this
            /// value unchanged; without the initializer that division would be by zero.
            /// </summary>
            internal readonly int point_quantity_in_power_spectrum = point_quantity_in_power_spectrum_standart; //число точек в усредненном спектре
            /// <summary>
            /// Also the lower bound for a configured point count; smaller settings are replaced by
            /// it.
            /// </summary>
            public const int point_quantity_in_power_spectrum_standart = 256; //по умолчанию в усредненном спектре 256 точек
            /// <summary>
            /// Integer division of the signal fragment by twice the point count: 2048/(2·256)=4 and
            /// 16384/(2·256)=32. A point count that does not divide half the fragment is truncated,
            /// e.g. 2048/(2·300)=3, and 3·300 covers only 900 of the 1024 points.
            /// </summary>
            readonly int point_quantity_for_averaging_power_spectrum; //сколько точек спектра, которые мы рассчитали, нужно объединить, чтобы получить заданное число точек
            /// <summary>
            /// Counted in points of the input spectrum, before they are merged into the averaged
            /// spectrum, so it does not depend on the configured point count.
            /// </summary>
            readonly int moving_averaging_power_spectrum_point_quantity; //размер окна для скользящего или простого усреднения спектра мощности в точках
            /// <summary>
            /// Turned into a window length on the input spectrum, e.g. 20 points at 0.1 s and 2048
            /// points.
            /// </summary>
            public const double Hz_for_spectrum_moving_averaging = 0.1; //на сколько Гц - т.е. на сколько % и т.д. - мы хотим его сгладить
            const double Hz_for_ionosphere = 0.08; //спектр ионосферы - от нуля до 0,08 Гц
            /// <summary>
            /// Counted in points of the averaged spectrum: 4 at 5 Hz and 256 points.
            /// </summary>
            readonly int ionosphere_point_quantity_in_power_spectrum; //в усредненном спектре низкочастотное плато ионосферы до 0,08 Гц
            const double Hz_for_average_signal_power_density = 0.2; //точки усредненного спектра, по которым считается средняя мощность
            const int min_point_quantity_for_average_signal_power_density = 10; //сколько точек минимум должно быть в усреднении. если точек меньше, то не усредняем! Так делали для определения потока, а при подсчете отношения сигнал шум - всегда усредняем! Нужно ли? Лучше так, потому что у очень слабых источников спадающего участка вообще может не быть
            /// <summary>
            /// At 5 Hz over 256 points: Round(0.2/0.0195)=Round(10.24)=10, equal to the minimum
            /// above. At 4.9 Hz it is Round(10.45)=10, and more points per Hz only raise it, e.g.
            /// 20 at 5 Hz and 512 points.
            /// </summary>
            readonly int point_quantity_for_average_signal_power_density; //точки усредненного спектра, по которым считается средняя мощность
            const double Hz_intermediate_zone = 0.78; //сколько Гц в спектре мощности занимает переходная зона
            /// <summary>
            /// At 5 Hz over 256 points: Round(0.78/0.0195)=Round(39.94)=40 points.
            /// </summary>
            readonly int point_quantity_in_intermediate_zone; //сколько точек в спектре мощности занимает переходная зона
            const double Hz_min_in_slope_fragment = 0.2; //на какой минимум точек - в герцах! - должен простираться падающий фрагмент спектра
            /// <summary>
            /// Derived from 0.2 Hz like the plateau average, so at 5 Hz and 256 points it is also
            /// 10.
            /// </summary>
            readonly int min_point_quantity_in_slope_fragment; //на какой минимум точек - в герцах! - должен простираться падающий фрагмент спектра
            const double Hz_for_average_noise_power_density = 2.93; //верхние 3 Гц усредненного спектра мощности используются для расчета средней мощности шума
            /// <summary>
            /// At 5 Hz over 256 points this is Round(2.93/0.0195)=Round(150.02)=150, more than half
            /// of the averaged spectrum.
            /// </summary>
            readonly int point_quantity_for_average_noise_power_density; //сколько точек усредненного спектра нужно взять для расчета средней плотности мощности шума
            /// <summary>
            /// The ratio is a base-10 logarithm: 10^1.2≈15.8, hence the ratio of 16.
            /// </summary>
            const double min_log_signal_noise_ratio_to_work_with_power_spectra = 1.2; //минимальное значение отношения сигнал-шум в усредненном спектре мощности источника, при котором мы точно считаем всю обработку мощности спектра достоверной (1.2 соответствует отношению 16).


            //КОНСТАНТЫ, ОЦЕНКИ КОТОРЫХ МОЖНО УТОЧНИТЬ В БУДУЩЕМ, И НА НИХ ОСНОВАННЫЕ ВЫЧИСЛЕННЫЕ ПАРАМЕТРЫ
            const double min_signal_to_noise_power_density_ratio_for_end_of_spectrum = 2d; //отношние сигнал шум для падающего фрагмента в 16 - мы определяем, что достиг ли его сигнал шума в левой части спектра
            internal const double coefficient_for_velocity_count  = 1.04;



            //ПЕРЕМННЫЕ, ИСПОЛЬЗУЕМЫЕ ДЛЯ УТОЧНЕНИЯ ИНДЕКСА МЕРЦАНИЙ ИЗ СПЕКТРА
            //если их нет, то уточнение индекса будем производить идя до конца усредненного спектра мощности
            Nullable<double> multiplicator_for_theoretical_spectrum_general_band_set;
            Nullable<double> multiplicator_for_theoretical_spectrum_add_band_set;


            //ПЕРЕМЕННЫЕ, В КОТОРЫЕ ЗАПИСЫВАЕМ НАЙДЕННЫЕ ПРИ РАПРЕДЕЛЕНИИ ТОЧЕК ПО ГРУППАМ ПАРАМЕТРЫ
            double k_plato_general_band_set; //формула средней тенденции плато усредненного спектра Y = kX + b
            double b_plato_general_band_set; //формула средней тенденции плато усредненного спектра Y = kX + b
            double k_slope_general_band_set; //формула средней тенденции падающего фрагмента усредненного спектра Y = kX + b
            double b_slope_general_band_set; //формула средней тенденции падающего фрагмента усредненного спектра Y = kX + b
            double break_frequency_general_band_set; //частота излома

            double k_plato_add_band_set; //формула средней тенденции плато усредненного спектра Y = kX + b
            double b_plato_add_band_set; //формула средней тенденции плато усредненного спектра Y = kX + b
            double k_slope_add_band_set; //формула средней тенденции падающего фрагмента усредненного спектра Y = kX + b
            double b_slope_add_band_set; //формула средней тенденции падающего фрагмента усредненного спектра Y = kX + b
            double break_frequency_add_band_set; //частота излома

            //если определить почему-либо не можем, то нуля их вычисленные значения

            internal Nullable<double> elongation_sec; //elongation - элонгация в секундах

            //КОНСТРУКТОРЫ
            internal Scintillating_source(string way_to_data_file_directory, DateTime observation_date, List <Current_hour> current_hours, double a_sec_1950, double d_sec_1950, List<BSA_parameters.BSA3_band> general_bands, List<BSA_parameters.BSA3_band> add_bands, Svertka_regime svertka_regime, bool median_filter_is_needed)
                : base(way_to_data_file_directory, observation_date, current_hours, a_sec_1950, d_sec_1950, general_bands, add_bands, svertka_regime, median_filter_is_needed)
            {
                //ОПРЕДЕЛЯЕМ НЕОБХОДИМОЕ ЧИСЛО ТОЧЕК В СПЕКТРЕ

                //1. число точек по данным наблюдений в спектре мощности - для односекундных регистраций 16с - 2048 точек, для десятисекундных 164с - 16384 точки
                lenght_of_signal_fragment_for_power_spectrum_count_point = lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_01s; //поумолчанию 16384 точки для 3 байтных данных
                // Only short_data takes the 2048-point fragment; every other data type keeps
                // 16384.
                if (date_type == BSA_parameters.Date_type.short_data) //если же для двухбайтовых данных, то 2048 точек
                    lenght_of_signal_fragment_for_power_spectrum_count_point = lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s;

                //2.1 по умолчанию число точек в усредненном спектре мощности равно 256 точкам
                point_quantity_in_power_spectrum = point_quantity_in_power_spectrum_standart; //поумолчанию 256 точек

                //2.2 если через файл параметров задано другое число точек, то...
                if (Settings.point_quantity_in_power_spectrum.HasValue)
                {
                    int desired_point_quantity_in_power_spectrum = Settings.point_quantity_in_power_spectrum.Value; //...в параметрах прочитанное значение, на которое мы хотели бы заменить поумолчанию заданное

                    //...но это значение нужно проверить
                    int max_desired_point_quantity_in_power_spectrum = lenght_of_signal_fragment_for_power_spectrum_count_point / 2; //максимально возможное число точек в спектре. нужно потому, что мы объединям две соседние точки в одну, соответственно, максимально получится ровно половина точек исходного спектра

                    // Nothing is assigned below the standard. The field still holds the 256 set
                    // just above, which is the replacement the log reports.
                    if (desired_point_quantity_in_power_spectrum < point_quantity_in_power_spectrum_standart)
                    {
                        // Both band sets are flagged even though a usable value replaces the
                        // setting.
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;

                        log.Add("Попытка задать число точек в усредненном спектре мощности равным " + desired_point_quantity_in_power_spectrum);
                        log.Add("Это число не может быть меньше " + point_quantity_in_power_spectrum_standart);
                        log.Add("Значение изменено на " + point_quantity_in_power_spectrum_standart + " точек.");
                        log.Add("");
                    }
                    else if (desired_point_quantity_in_power_spectrum > max_desired_point_quantity_in_power_spectrum)
                    {
                        // Both band sets are flagged even though the value is clamped to a usable
                        // one.
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;

                        log.Add("Попытка задать число точек в усредненном спектре мощности равным " + desired_point_quantity_in_power_spectrum);
                        log.Add("При рсчете спектра по " + lenght_of_signal_fragment_for_power_spectrum_count_point + " точкам исходного сигнала это число не может быть больше " + max_desired_point_quantity_in_power_spectrum);
                        log.Add("Значение изменено на " + max_desired_point_quantity_in_power_spectrum + " точек.");
                        log.Add("");

                        // At this bound the merge factor becomes 2048/(2·1024)=1 or
                        // 16384/(2·8192)=1, so no input points are merged.
                        point_quantity_in_power_spectrum = max_desired_point_quantity_in_power_spectrum;
                    }
                    else point_quantity_in_power_spectrum = desired_point_quantity_in_power_spectrum;
                }

                //УТОЧНЯЕМ ПАРАМЕТРЫ, НУЖНЫЕ ДЛЯ РАБОТЫ
                //точки спектра, которые мы получили сначала рассчитали для от 0 до Hz_in_power_spectrum
                //теперь их нужно объединить, чтобы получить заданное число точек
                //сколько точек посчитанного спектра, которые мы рассчитали, нужно объединить, чтобы получить заданное число точек
                point_quantity_for_averaging_power_spectrum = lenght_of_signal_fragment_for_power_spectrum_count_point / (2 * point_quantity_in_power_spectrum);


                //3. ИЗМЕРЕНИЕ В ГЕРЦАХ
                //предельная длина спектра мощности по Гц
                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2d);

                //по умолчанию нужно вычислить весь спектр до предельной длины
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                // The Hz length is validated separately from the point count. The merge factor
                // above is already fixed from the fragment length and the point count and does not
                // change with this value.
                if (Settings.Hz_in_power_spectrum.HasValue) //если в файле параметров значение задано, то...
                {
                    double desired_Hz_in_power_spectrum = (double)Settings.Hz_in_power_spectrum.Value; //...в параметрах прочитанное значение, на которое мы хотели бы заменить поумолчанию заданное

                    // Both bounds are inclusive here, so exactly 4.9 Hz or exactly the full length
                    // is accepted. The other constructors compare strictly and ignore exactly 4.9
                    // Hz, keeping the full length instead.
                    if (desired_Hz_in_power_spectrum < min_Hz_in_power_spectrum)
                    {
                        // The replacement named in the log is the full length, which
                        // Hz_in_spectrum already holds, not the 4.9 Hz floor.
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;

                        log.Add("Попытка задать число герц в спектре мощности равным " + desired_Hz_in_power_spectrum);
                        log.Add("Это число не может быть меньше " + min_Hz_in_power_spectrum);
                        log.Add("Значение изменено на " + full_Hz_in_power_spectrum + " Гц  - полная длина спектра мощности при постоянной времени " + sec_in_one_point + " с.");
                        log.Add("");
                    }
                    else if (desired_Hz_in_power_spectrum > full_Hz_in_power_spectrum)
                    {
                        // Both band sets are flagged even though the full length is used instead.
                        there_are_problems_in_general_band_set = true;
                        there_are_problems_in_add_band_set = true;

                        log.Add("Попытка задать число герц в спектре мощности равным " + desired_Hz_in_power_spectrum);
                        log.Add("При постоянной времени " + sec_in_one_point + " с. это число не может быть больше " + full_Hz_in_power_spectrum);
                        log.Add("Значение изменено на " + full_Hz_in_power_spectrum + " Гц.");
                        log.Add("");
                    }
                    else Hz_in_spectrum = desired_Hz_in_power_spectrum;
                }

                //4. УТОЧНИМ ЧИСЛО ТОЧЕК УСРЕДНЕНИЯ, НЕОБХОДИМОЕ ДЛЯ КОРРЕКТНОГО РАСЧЕТА
                //скользящее или простое усредннеие используется один раз для сглаживания краев окна

                //число точек сглаживания для сглаживания спектра мощности
                double Hz_in_one_point_input = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point; //сколько Гц в одной точке входного спектра мощности
                // The input resolution is 1/(sec_in_one_point·fragment length), independent of the
                // Hz and point settings. At 0.1 s and 2048 points it is 10/2048≈0.00488 Hz, so the
                // 0.1 Hz window is Round(20.48)=20 points. At 0.01 s and 16384 points it is
                // ≈0.0061 Hz and the window is Round(16.38)=16.
                moving_averaging_power_spectrum_point_quantity = (int)Round(Hz_for_spectrum_moving_averaging / Hz_in_one_point_input); //размер окна для скользящего или простого усреднения спектра мощности в точках

                //число точек низкочастотного ионосферного плато
                double Hz_in_one_point = Hz_in_spectrum / point_quantity_in_power_spectrum; //сколько Гц в одной точке - по разрешению оси Гц
                // Math.Round rounds halves to even, so a ratio of exactly 4.5 gives 4, not 5. At 5
                // Hz and 256 points one point is 5/256≈0.0195 Hz and this is Round(4.10)=4.
                ionosphere_point_quantity_in_power_spectrum = (int)Round(Hz_for_ionosphere / Hz_in_one_point); //в усредненном спектре низкочастотное плато ионосферы до 0,08 Гц

                //число точек, которые используются для расчета средней мощности по плато
                point_quantity_for_average_signal_power_density = (int)Round(Hz_for_average_signal_power_density / Hz_in_one_point);

                //число точек в переходной зоне, прилегающих к окну
                point_quantity_in_intermediate_zone = (int)Round(Hz_intermediate_zone / Hz_in_one_point);

                //число точек, которые используются для подсчета средней мощности в падающем участке
                //должен проходить на 0,2 Гц
                min_point_quantity_in_slope_fragment = (int)Round(Hz_min_in_slope_fragment / Hz_in_one_point);


                //точек для подсчета средней мощности по спаду
                point_quantity_for_average_noise_power_density = (int)Round(Hz_for_average_noise_power_density / Hz_in_one_point);
            }


            /// <summary>
            /// Applies the same limits to the point count and the Hz length as the coordinate
            /// constructor, but silently: nothing is logged and no problem flag is raised.
            /// </summary>
            internal Scintillating_source(FileInfo observation_file, List<Current_hour> current_hours, int point_number_in, List<BSA_parameters.BSA3_band> general_bands, List<BSA_parameters.BSA3_band> add_bands, Svertka_regime svertka_regime, bool median_filter_is_needed)
                : base(observation_file, current_hours, point_number_in, general_bands, add_bands, svertka_regime, median_filter_is_needed)
            {
                //ОПРЕДЕЛЯЕМ НЕОБХОДИМОЕ ЧИСЛО ТОЧЕК В СПЕКТРЕ

                //1. число точек по данным наблюдений в спектре мощности - для односекундных регистраций 16с - 2048 точек, для десятисекундных 164с - 16384 точки
                lenght_of_signal_fragment_for_power_spectrum_count_point = lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_01s; //поумолчанию 16384 точек для 3 байтных данных
                // Only short_data takes the 2048-point fragment; every other data type keeps
                // 16384.
                if (date_type == BSA_parameters.Date_type.short_data) //если же для двухбайтовых данных, то 2048 точек
                    lenght_of_signal_fragment_for_power_spectrum_count_point = lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s;

                //2. число точек в усредненном спектре из файла параметров - в тех же пределах, что и в конструкторе по координатам
                if (Settings.point_quantity_in_power_spectrum.HasValue)
                    point_quantity_in_power_spectrum = Min(Max(Settings.point_quantity_in_power_spectrum.Value, point_quantity_in_power_spectrum_standart), lenght_of_signal_fragment_for_power_spectrum_count_point / 2);
                // The setting was clamped into 256..fragment/2 just above, so this factor is at
                // least 1. With 16384 points it runs from 32 at 256 points down to 1 at 8192.
                point_quantity_for_averaging_power_spectrum = lenght_of_signal_fragment_for_power_spectrum_count_point / (2 * point_quantity_in_power_spectrum);




                //3. ИЗМЕРЕНИЕ В ГЕРЦАХ
                //предельная длина спектра мощности по Гц
                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2d);

                //по умолчанию нужно вычислить весь спектр до предельной длины
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                // An out-of-range value is dropped without a log line or problem flag, and the
                // full length stays. This includes exactly 4.9 Hz.
                if (Settings.Hz_in_power_spectrum.HasValue) //если в файле параметров значение задано, то...
                {
                    double desired_Hz_in_power_spectrum = (double)Settings.Hz_in_power_spectrum.Value; //...в параметрах прочитанное значение, на которое мы хотели бы заменить поумолчанию заданное

                    //...но его нужно проверить
                    if (desired_Hz_in_power_spectrum > min_Hz_in_power_spectrum)
                        if (desired_Hz_in_power_spectrum < full_Hz_in_power_spectrum)
                            Hz_in_spectrum = desired_Hz_in_power_spectrum;
                }

                //4. УТОЧНИМ ЧИСЛО ТОЧЕК УСРЕДНЕНИЯ, НЕОБХОДИМОЕ ДЛЯ КОРРЕКТНОГО РАСЧЕТА
                //скользящее или простое усредннеие используется один раз для сглаживания краев окна

                //число точек сглаживания для сглаживания спектра мощности
                double Hz_in_one_point_input = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point; //сколько Гц в одной точке входного спектра мощности
                moving_averaging_power_spectrum_point_quantity = (int)Round(Hz_for_spectrum_moving_averaging / Hz_in_one_point_input); //размер окна в для скользящего или простого усреднения спектра мощности в точках

                //число точек низкочастотного ионосферного плато
                double Hz_in_one_point = Hz_in_spectrum / point_quantity_in_power_spectrum; //сколько Гц в одной точке - по разрешению оси Гц
                ionosphere_point_quantity_in_power_spectrum = (int)Round(Hz_for_ionosphere / Hz_in_one_point); //в усредненном спектре низкочастотное плато ионосферы до 0,08 Гц

                //число точек, которые используются для расчета средней мощности по плато
                point_quantity_for_average_signal_power_density = (int)Round(Hz_for_average_signal_power_density / Hz_in_one_point);

                //число точек в переходной зоне, прилегающих к окну
                point_quantity_in_intermediate_zone = (int)Round(Hz_intermediate_zone / Hz_in_one_point);

                //число точек, которые используются для подсчета средней мощности в падающем участке
                //должен проходить на 0,2 Гц
                min_point_quantity_in_slope_fragment = (int)Round(Hz_min_in_slope_fragment / Hz_in_one_point);

                //точек для подсчета средней мощности по спаду
                point_quantity_for_average_noise_power_density = (int)Round(Hz_for_average_noise_power_density / Hz_in_one_point);
            }



            internal Scintillating_source(Current_day current_day, Scintillating_source_for_catalogue scintillating_source_for_catalogue)
                 : base(current_day, scintillating_source_for_catalogue)
            {
                //УТОЧНЯЕМ ПАРАМЕТРЫ, НУЖНЫЕ ДЛЯ РАБОТЫ

                //1. число точек по данным наблюдений в спектре мощности - для односекундных регистраций 16с - 2048 точек, для десятисекундных 164с - 16384 точки
                lenght_of_signal_fragment_for_power_spectrum_count_point = lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s; //поумолчанию 2048 точек для 2 байтных данных и каталога
                // This constructor always takes the 2048-point fragment, whatever the data format,
                // and never reads Settings.point_quantity_in_power_spectrum. The point count
                // therefore stays 256 and this gives 2048/512=4.
                point_quantity_for_averaging_power_spectrum = lenght_of_signal_fragment_for_power_spectrum_count_point / (2 * point_quantity_in_power_spectrum);


                //2. ИЗМЕРЕНИЕ В ГЕРЦАХ
                //предельная длина спектра мощности в Гц
                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);

                //длина спектра по Гц
                //можно задать произвольно в пределах между полной длиной спектра по частоте измерений и 4,9 Гц
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                if (Settings.Hz_in_power_spectrum.HasValue) //если в файле параметров значение задано, то...
                {
                    double desired_Hz_in_power_spectrum = (double)Settings.Hz_in_power_spectrum.Value; //...в параметрах прочитанное значение, на которое мы хотели бы заменить поумолчанию заданное

                    //...но его надо проверить
                    if (desired_Hz_in_power_spectrum > min_Hz_in_power_spectrum)
                        if (desired_Hz_in_power_spectrum < full_Hz_in_power_spectrum)
                            Hz_in_spectrum = desired_Hz_in_power_spectrum;
                }

                //3. УТОЧНИМ ЧИСЛО ТОЧЕК УСРЕДНЕНИЯ, НЕОБХОДИМОЕ ДЛЯ КОРРЕКТНОГО РАСЧЕТА
                //скользящее или простое усредннеие используется один раз для сглаживания краев окна

                //число точек сглаживания для сглаживания спектра мощности
                double Hz_in_one_point_input = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point; //сколько Гц в одной точке входного спектра мощности
                moving_averaging_power_spectrum_point_quantity = (int)Round(Hz_for_spectrum_moving_averaging / Hz_in_one_point_input); //размер окна для скользящего или простого усреднения спектра мощности в точках

                //число точек низкочастотного ионосферного плато
                double Hz_in_one_point = Hz_in_spectrum / point_quantity_in_power_spectrum; //сколько Гц в одной точке - по разрешению оси Гц
                ionosphere_point_quantity_in_power_spectrum = (int)Round(Hz_for_ionosphere / Hz_in_one_point); //в усредненном спектре низкочастотное плато ионосферы до 0,08 Гц

                //число точек, которые используются для расчета средней мощности по плато
                point_quantity_for_average_signal_power_density = (int)Round(Hz_for_average_signal_power_density / Hz_in_one_point);

                //число точек в переходной зоне, прилегающих к окну
                point_quantity_in_intermediate_zone = (int)Round(Hz_intermediate_zone / Hz_in_one_point);

                //число точек, которые используются для подсчета средней мощности в падающем участке
                //должен проходить на 0,2 Гц
                min_point_quantity_in_slope_fragment = (int)Round(Hz_min_in_slope_fragment / Hz_in_one_point);

                //точек для подсчета средней мощности по спаду
                point_quantity_for_average_noise_power_density = (int)Round(Hz_for_average_noise_power_density / Hz_in_one_point);
            }


            internal Scintillating_source(Current_day current_day, double a_sec,  double d_sec, int coordinate_year, Svertka_regime svertka_regime, bool median_filter_1_5_s_is_need) :
                base(current_day, a_sec, d_sec, coordinate_year, svertka_regime, median_filter_1_5_s_is_need)
            {
                //УТОЧНЯЕМ ПАРАМЕТРЫ, НУЖНЫЕ ДЛЯ РАБОТЫ

                //1. число точек по данным наблюдений в спектре мощности - для односекундных регистраций 16с - 2048 точек, для десятисекундных 164с - 16384 точки
                lenght_of_signal_fragment_for_power_spectrum_count_point = lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s; //поумолчанию 2048 точек для 2 байтных данных и каталога
                // As in the catalogue constructor, the fragment is fixed at 2048 points and the
                // count at 256, so this is 4.
                point_quantity_for_averaging_power_spectrum = lenght_of_signal_fragment_for_power_spectrum_count_point / (2 * point_quantity_in_power_spectrum);


                //2. ИЗМЕРЕНИЕ В ГЕРЦАХ
                //предельная длина спектра мощности в Гц
                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);

                //длина спектра по Гц
                //можно задать произвольно в пределах между полной длиной спектра по частоте измерений и 4,9 Гц
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                if (Settings.Hz_in_power_spectrum.HasValue) //если в файле параметров значение задано, то...
                {
                    double desired_Hz_in_power_spectrum = (double)Settings.Hz_in_power_spectrum.Value; //...в параметрах прочитанное значение, на которое мы хотели бы заменить поумолчанию заданное

                    //...но его надо проверить
                    if (desired_Hz_in_power_spectrum > min_Hz_in_power_spectrum)
                        if (desired_Hz_in_power_spectrum < full_Hz_in_power_spectrum)
                            Hz_in_spectrum = desired_Hz_in_power_spectrum;
                }

                //3. УТОЧНИМ ЧИСЛО ТОЧЕК УСРЕДНЕНИЯ, НЕОБХОДИМОЕ ДЛЯ КОРРЕКТНОГО РАСЧЕТА
                //скользящее или простое усредннеие используется один раз для сглаживания краев окна

                //число точек сглаживания для сглаживания спектра мощности
                double Hz_in_one_point_input = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point; //сколько Гц в одной точке входного спектра мощности
                moving_averaging_power_spectrum_point_quantity = (int)Round(Hz_for_spectrum_moving_averaging / Hz_in_one_point_input); //размер окна для скользящего или простого усреднения спектра мощности в точках

                //число точек низкочастотного ионосферного плато
                double Hz_in_one_point = Hz_in_spectrum / point_quantity_in_power_spectrum; //сколько Гц в одной точке - по разрешению оси Гц
                ionosphere_point_quantity_in_power_spectrum = (int)Round(Hz_for_ionosphere / Hz_in_one_point); //в усредненном спектре низкочастотное плато ионосферы до 0,08 Гц

                //число точек, которые используются для расчета средней мощности по плато
                point_quantity_for_average_signal_power_density = (int)Round(Hz_for_average_signal_power_density / Hz_in_one_point);

                //число точек в переходной зоне, прилегающих к окну
                point_quantity_in_intermediate_zone = (int)Round(Hz_intermediate_zone / Hz_in_one_point);

                //число точек, которые используются для подсчета средней мощности в падающем участке
                //должен проходить на 0,2 Гц
                min_point_quantity_in_slope_fragment = (int)Round(Hz_min_in_slope_fragment / Hz_in_one_point);

                //точек для подсчета средней мощности по спаду
                point_quantity_for_average_noise_power_density = (int)Round(Hz_for_average_noise_power_density / Hz_in_one_point);
            }


            internal Scintillating_source(Current_day current_day, Svertka_regime svertka_regime, int coordinate_year, int appear_culmination_number, int beam_number, bool median_filter_1_5_s_is_need) :
                base(current_day, svertka_regime, coordinate_year, appear_culmination_number, beam_number, median_filter_1_5_s_is_need)
            {
                //УТОЧНЯЕМ ПАРАМЕТРЫ, НУЖНЫЕ ДЛЯ РАБОТЫ

                //1. число точек по данным наблюдений в спектре мощности - для односекундных регистраций 16с - 2048 точек, для десятисекундных 164с - 16384 точки
                lenght_of_signal_fragment_for_power_spectrum_count_point = lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s; //поумолчанию 2048 точек для 2 байтных данных и каталога
                // As in the catalogue constructor, the fragment is fixed at 2048 points and the
                // count at 256, so this is 4.
                point_quantity_for_averaging_power_spectrum = lenght_of_signal_fragment_for_power_spectrum_count_point / (2 * point_quantity_in_power_spectrum);


                //2. ИЗМЕРЕНИЕ В ГЕРЦАХ
                //предельная длина спектра мощности в Гц
                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);

                //длина спектра по Гц
                //можно задать произвольно в пределах между полной длиной спектра по частоте измерений и 4,9 Гц
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                if (Settings.Hz_in_power_spectrum.HasValue) //если в файле параметров значение задано, то...
                {
                    double desired_Hz_in_power_spectrum = (double)Settings.Hz_in_power_spectrum.Value; //...в параметрах прочитанное значение, на которое мы хотели бы заменить поумолчанию заданное

                    //...но его надо проверить
                    if (desired_Hz_in_power_spectrum > min_Hz_in_power_spectrum)
                        if (desired_Hz_in_power_spectrum < full_Hz_in_power_spectrum)
                            Hz_in_spectrum = desired_Hz_in_power_spectrum;
                }

                //3. УТОЧНИМ ЧИСЛО ТОЧЕК УСРЕДНЕНИЯ, НЕОБХОДИМОЕ ДЛЯ КОРРЕКТНОГО РАСЧЕТА
                //скользящее или простое усредннеие используется один раз для сглаживания краев окна

                //число точек сглаживания для сглаживания спектра мощности
                double Hz_in_one_point_input = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point; //сколько Гц в одной точке входного спектра мощности
                moving_averaging_power_spectrum_point_quantity = (int)Round(Hz_for_spectrum_moving_averaging / Hz_in_one_point_input); //размер окна для скользящего или простого усреднения спектра мощности в точках

                //число точек низкочастотного ионосферного плато
                double Hz_in_one_point = Hz_in_spectrum / point_quantity_in_power_spectrum; //сколько Гц в одной точке - по разрешению оси Гц
                ionosphere_point_quantity_in_power_spectrum = (int)Round(Hz_for_ionosphere / Hz_in_one_point); //в усредненном спектре низкочастотное плато ионосферы до 0,08 Гц

                //число точек, которые используются для расчета средней мощности по плато
                point_quantity_for_average_signal_power_density = (int)Round(Hz_for_average_signal_power_density / Hz_in_one_point);

                //число точек в переходной зоне, прилегающих к окну
                point_quantity_in_intermediate_zone = (int)Round(Hz_intermediate_zone / Hz_in_one_point);

                //число точек, которые используются для подсчета средней мощности в падающем участке
                //должен проходить на 0,2 Гц
                min_point_quantity_in_slope_fragment = (int)Round(Hz_min_in_slope_fragment / Hz_in_one_point);

                //точек для подсчета средней мощности по спаду
                point_quantity_for_average_noise_power_density = (int)Round(Hz_for_average_noise_power_density / Hz_in_one_point);
            }


            internal Scintillating_source(double[] input_array, Nullable<int > left_zero_number_in, Nullable<int> right_zero_number_in, Nullable<int> culmination_number_for_a_in, Nullable<int> purely_source_lenght_point_in, Nullable<double> d_current_year_sec, Nullable<double> sec_in_one_point_in, Svertka_regime svertka_regime, bool median_filter_1_5_s_is_need) :
                base(input_array, left_zero_number_in, right_zero_number_in, culmination_number_for_a_in, purely_source_lenght_point_in, d_current_year_sec, sec_in_one_point_in, svertka_regime, median_filter_1_5_s_is_need)
            {
                //УТОЧНЯЕМ ПАРАМЕТРЫ, НУЖНЫЕ ДЛЯ РАБОТЫ

                //1. число точек по данным наблюдений в спектре мощности - для односекундных регистраций 16с - 2048 точек, для десятисекундных 164с - 16384 точки
                lenght_of_signal_fragment_for_power_spectrum_count_point = lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s; //поумолчанию 2048 точек для 2 байтных данных и каталога
                // As in the catalogue constructor, the fragment is fixed at 2048 points and the
                // count at 256, so this is 4.
                point_quantity_for_averaging_power_spectrum = lenght_of_signal_fragment_for_power_spectrum_count_point / (2 * point_quantity_in_power_spectrum);


                //2. ИЗМЕРЕНИЕ В ГЕРЦАХ
                //предельная длина спектра мощности в Гц
                full_Hz_in_power_spectrum = 1 / (sec_in_one_point * 2);

                //длина спектра по Гц
                //можно задать произвольно в пределах между полной длиной спектра по частоте измерений и 4,9 Гц
                Hz_in_spectrum = full_Hz_in_power_spectrum;

                if (Settings.Hz_in_power_spectrum.HasValue) //если в файле параметров значение задано, то...
                {
                    double desired_Hz_in_power_spectrum = (double)Settings.Hz_in_power_spectrum.Value; //...в параметрах прочитанное значение, на которое мы хотели бы заменить поумолчанию заданное

                    //...но его надо проверить
                    if (desired_Hz_in_power_spectrum > min_Hz_in_power_spectrum)
                        if (desired_Hz_in_power_spectrum < full_Hz_in_power_spectrum)
                            Hz_in_spectrum = desired_Hz_in_power_spectrum;
                }

                //3. УТОЧНИМ ЧИСЛО ТОЧЕК УСРЕДНЕНИЯ, НЕОБХОДИМОЕ ДЛЯ КОРРЕКТНОГО РАСЧЕТА
                //скользящее или простое усредннеие используется один раз для сглаживания краев окна
                //число точек сглаживания для сглаживания спектра мощности
                double Hz_in_one_point_input = 2 * full_Hz_in_power_spectrum / lenght_of_signal_fragment_for_power_spectrum_count_point; //сколько Гц в одной точке входного спектра мощности
                moving_averaging_power_spectrum_point_quantity = (int)Round(Hz_for_spectrum_moving_averaging / Hz_in_one_point_input); //размер окна для скользящего или простого усреднения спектра мощности в точках

                //число точек низкочастотного ионосферного плато
                double Hz_in_one_point = Hz_in_spectrum / point_quantity_in_power_spectrum; //сколько Гц в одной точке - по разрешению оси Гц
                ionosphere_point_quantity_in_power_spectrum = (int)Round(Hz_for_ionosphere / Hz_in_one_point); //в усредненном спектре низкочастотное плато ионосферы до 0,08 Гц

                //число точек, которые используются для расчета средней мощности по плато
                point_quantity_for_average_signal_power_density = (int)Round(Hz_for_average_signal_power_density / Hz_in_one_point);

                //число точек в переходной зоне, прилегающих к окну
                point_quantity_in_intermediate_zone = (int)Round(Hz_intermediate_zone / Hz_in_one_point);

                //число точек, которые используются для подсчета средней мощности в падающем участке
                //должен проходить на 0,2 Гц
                min_point_quantity_in_slope_fragment = (int)Round(Hz_min_in_slope_fragment / Hz_in_one_point);

                //точек для подсчета средней мощности по спаду
                point_quantity_for_average_noise_power_density = (int)Round(Hz_for_average_noise_power_density / Hz_in_one_point);
            }
            /// <summary>
            /// This constructor sets none of the spectrum sizing fields. The fragment length, both
            /// Hz lengths and every derived point count stay 0; only
            /// point_quantity_in_power_spectrum holds 256 from its initializer.
            /// </summary>
            internal Scintillating_source(double[] input_array_rectangle, int point_center_rectangle, DateTime retangle_center_datetime_msk_in) : base(input_array_rectangle, point_center_rectangle, retangle_center_datetime_msk_in) { }
        }
    }
}
