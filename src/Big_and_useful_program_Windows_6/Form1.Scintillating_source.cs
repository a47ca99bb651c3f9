using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1
    {
        public partial class Scintillating_source : Source
        {
            /// <summary>
            /// Length in seconds of the interval used for the classic scintillation index.
            /// </summary>
            internal const double interval_for_scint_index_count_sec = 60;
            /// <summary>
            /// Length in seconds of one partial fragment; 60 / 3 is 20, so a full interval is 20
            /// times one fragment.
            /// </summary>
            internal const double partial_interval_for_scint_index_count_on_separate_fragment_sec = 3;

            //от 0,004 до 0,150 в рф, так как период наблюдений от 150 до 4
            //от 5,027 до 250 в хатанге, так как частота опроса 250 Гц
            internal const double min_Hz_in_power_spectrum = 4.9;//в реф 0,002

            /// <summary>
            /// количество точек для вычисления спектра, той функцией, что я нашел вроде в интернете
            /// </summary>
            public const int lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_1s = 2048;
            /// <summary>
            /// Both lengths are powers of two (2^11 and 2^14). At 0.1 s per point, 2048 points span
            /// 204.8 s; at 0.01 s per point, 16384 points span 163.84 s.
            /// </summary>
            public const int lenght_of_signal_fragment_for_power_spectrum_count_point_for_0_01s = 16384;
            /// <summary>
            /// числа конкретно соответствуют тому, что будет отклыдываться по оси х
            /// надо число точек от подбирать
            /// </summary>
            public const int point_quantity_in_power_spectrum_standart = 256;

            /// <summary>
            /// Width in Hz of the moving average over the spectrum. The integer point count in
            /// moving_averaging_power_spectrum_point_quantity is kept separately.
            /// </summary>
            public const double Hz_for_spectrum_moving_averaging = 0.1;
            
            /// <summary>
            /// Первая это  частоты от 0.002 до Hz_for_ionosphere это зона ионосферы, дальше до Hz_for_average_signal_power_density
            /// это зона ионосферы, которую не надо включать в подсчш средней мощности шума. Ну и дальше куски не включенные не в
            /// одну, не в другую.
            /// </summary>
            private const double Hz_for_ionosphere = 0.08;
            /// <summary>
            /// The zone bounds ascend: 0.08 &lt; 0.2 &lt; 0.78 &lt; 2.93 Hz. The signal-density
            /// zone ends at the same 0.2 Hz where the slope fragment starts.
            /// </summary>
            private const double Hz_for_average_signal_power_density = 0.2;
            private const int min_point_quantity_for_average_signal_power_density = 10;
            private const double Hz_intermediate_zone = 0.78;
            private const double Hz_min_in_slope_fragment = 0.2;
            private const double Hz_for_average_noise_power_density = 2.93;
            /// <summary>
            /// This threshold is a logarithm of the ratio, not the plain ratio that the
            /// end-of-spectrum constant below uses.
            /// </summary>
            private const double min_log_signal_noise_ratio_to_work_with_power_spectra = 1.2;
            /// <summary>
            /// Нужно для обнаружения конца спектра, иначе проблема, т.к. вычислению среднего шума фоновая вспышка
            /// быть не должна
            /// </summary>
            private const double min_signal_to_noise_power_density_ratio_for_end_of_spectrum = 2;

            internal const double coefficient_for_velocity_count = 1.04;
            /// <summary>
            /// Readonly per-instance values. Only a constructor can set them, so each source object
            /// keeps one spectrum geometry.
            /// </summary>
            internal readonly double full_Hz_in_power_spectrum;
            internal readonly double Hz_in_spectrum;
            private readonly int lenght_of_signal_fragment_for_power_spectrum_count_point;
            internal readonly int point_quantity_in_power_spectrum;
            private readonly int moving_averaging_power_spectrum_point_quantity;
            private readonly int ionosphere_point_quantity_in_power_spectrum;
            private readonly int point_quantity_for_average_signal_power_density;
            private readonly int point_quantity_in_intermediate_zone;
            private readonly int min_point_quantity_in_slope_fragment;
            private readonly int point_quantity_for_average_noise_power_density;

            internal double? elongation_sec;
            private double elongation;
            private double heliolatitude_aiming_point;

            /// <summary>
            /// Every per-set quantity below exists as a general/add pair, mirroring
            /// General_or_add_band_set. Changing one half usually means changing its twin too.
            /// </summary>
            private double classic_scint_index_in_general_band_set;
            private double classic_scint_index_in_add_band_set;
            private double scint_index_from_partial_fragment_in_general_band_set;
            private double scint_index_from_partial_fragment_in_add_band_set;
            private double scint_index_from_power_spectrum_in_general_band_set;
            private double scint_index_from_power_spectrum_in_add_band_set;
            private double scintillation_flux;
            private double[] power_spectrum_in_general_band_set;
            private double[] power_spectrum_in_add_band_set;
            private double signal_noise_ratio_from_power_spectrum;

            private double sigma_of_power_spectrum_plato_in_general_band_set;
            private double sigma_of_power_spectrum_plato_in_add_band_set;
            private double asymmetry_coefficient_in_general_band_set;
            private double asymmetry_coefficient_in_add_band_set;

            private double averaging_signal_power_density_in_general_band_set;
            private double averaging_signal_power_density_in_add_band_set;
            private double averaging_noise_power_density_in_general_band_set;
            private double averaging_noise_power_density_in_add_band_set;

            /// <summary>
            /// Nullable, so null is a separate state from 0; test HasValue before using it in
            /// arithmetic.
            /// </summary>
            private double? size_of_source_from_power_spectrum_in_general_band_set;
            private double? size_of_source_from_power_spectrum_in_add_band_set;

            private double? velosity_from_power_spectrum_in_general_band_set;
            private double? velosity_from_power_spectrum_in_add_band_set;

            private int last_point_of_signal_in_power_spectra_in_general_band_set;
            private int last_point_of_signal_in_power_spectra_in_add_band_set;

            private double turbulence_parameter_from_obs_in_general_band_set;
            private double turbulence_parameter_from_obs_in_add_band_set;

            /// <summary>
            /// Three-state flags: null is distinct from false, so a plain boolean test does not
            /// compile without HasValue or a comparison.
            /// </summary>
            private bool? classic_scint_index_in_general_band_set_is_sucessfully_counted;
            private bool? classic_scint_index_in_add_band_set_is_sucessfully_counted;
            private bool? partial_scint_index_in_general_band_set_is_sucessfully_counted;
            private bool? partial_scint_index_in_add_band_set_is_sucessfully_counted;
            private bool? scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted;
            private bool? scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted;

            /// <summary>
            /// Этот наборы ненужны, они по подобию с остальными, но я слишком долго над этим колдовал, чтобы и сейчас еще раз
            /// все это делать.
            /// </summary>
            private readonly int point_quantity_for_averaging_power_spectrum;
            private double? multiplicator_for_theoretical_spectrum_general_band_set;
            private double? multiplicator_for_theoretical_spectrum_add_band_set;
            private double k_plato_general_band_set;
            private double b_plato_general_band_set;
            private double k_slope_general_band_set;
            private double b_slope_general_band_set;
            private double break_frequency_general_band_set;
            private double k_plato_add_band_set;
            private double b_plato_add_band_set;
            private double k_slope_add_band_set;
            private double b_slope_add_band_set;
            private double break_frequency_add_band_set;

        }
    }
}
