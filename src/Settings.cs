/*
 * Process-wide static settings nested in Form1: the fields hold paths, observation dates,
 * processing modes and optional numeric parameters, and forms read and assign them directly.
 * Saving to disk goes through Setting_change, which rewrites the plain-text file "settings" as
 * tab-separated key-value lines. It replaces lines whose keys match and keeps the rest. Nullable
 * fields use null for a value that is not set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1 : Form
    {
        // Класс настроек: входные параметры записываются в переменные класса настроек и в файл настроек "settings"
        internal static class Settings
        {
            internal enum Band_choice_regime { all, by_file, number, nearest }
            internal enum Add_beam_cutting_regimes { always, never, by_distance }

            /// <summary>
            /// This is a bare file name, so the settings file is read and written in the current
            /// working directory, which is not necessarily way_to_exe_file_directory.
            /// </summary>
            internal const string settings_file_name = "settings";

            /// <summary>
            /// Set once, when the class is first used, to the folder of the running executable.
            /// </summary>
            internal static string way_to_exe_file_directory = Application.StartupPath;
            internal static string way_to_result_directory;
            internal static string standart_way;
            internal static bool standart_way_is_used;
            internal static string way_to_theoretical_spectra_directory = "";
            internal static string way_to_optimal_theoretical_spectr_file;
            internal static string way_to_curved_theoretical_spectr_file;
            internal static string initial_directory_for_data_file_open_file_dialog;
            internal static string[] way_to_initial_file_mass;

            internal static int coordinate_year;
            internal static DateTime first_observation_date;
            internal static DateTime last_observation_date;

            internal static bool median_filter_is_needed;
            internal static bool directory_per_month;
            internal static Band_choice_regime band_choice_regime;
            internal static int band_number;
            internal static int chosen_band_number;
            internal static int svertka_regime_index;
            internal static int Band_number_ListBox_SelectedIndex;
            internal static bool general_form_is_loaded;

            internal static double? interval_for_averaging_in_picture_sec;
            internal static double? Hz_in_power_spectrum;
            internal static int? point_quantity_in_power_spectrum;

            internal static Add_beam_cutting_regimes add_beam_cutting_regime;
            internal static double min_distanse_to_add_beam_sec;

            // ручная нарезка из готового массива (null - вычислять автоматически)
            internal static int? manual_left_zero_number;
            internal static int? manual_right_zero_number;
            internal static int? manual_center_number;
            internal static int? manual_source_lenght_point;

            internal const int short_band_quantity_in_one_beam = BSA_parameters.band_quantity_in_short_data;
            internal const int long_band_quantity_in_one_beam = BSA_parameters.band_quantity_in_long_data;

            // Запись пар "ключ - значение" в файл настроек: строки с этими ключами заменяются, остальные строки сохраняются
            internal static void Setting_change(string[,] setting)
            {
                string[] lines;
                bool success;
                string error;
                // The read error is not reported; if the file cannot be read, for instance before
                // it exists, lines is empty and the file is created with only the given pairs.
                Servis.Reading_of_files(settings_file_name, out lines, out success, out error);
                List<string> new_lines = new List<string>(lines);

                for (int i = 0; i < setting.GetLength(0); i++)
                {
                    string key = setting[i, 0];
                    // Rows with a null key are skipped, and a null value is written as an empty
                    // string.
                    if (key == null)
                        continue;
                    string value = setting[i, 1] ?? "";

                    // Only coordinate_year is also updated in memory here, and only when the value
                    // parses as an integer; other keys are just written to the file.
                    if (key == "coordinate_year")
                    {
                        int year;
                        if (int.TryParse(value, out year))
                            coordinate_year = year;
                    }

                    string line = key + "\t" + value;
                    // A line matches when its text before the first tab equals the key, and only
                    // the first matching line is replaced. Example: the line "band_number\t3" with
                    // the pair (band_number, "5") becomes "band_number\t5", while an unknown key
                    // is appended at the end.
                    int index = new_lines.FindIndex(s => s.Split('\t')[0] == key);
                    if (index >= 0)
                        new_lines[index] = line;
                    else
                        new_lines.Add(line);
                }

                // The whole file is rewritten in one call, and untouched lines keep their original
                // order.
                File.WriteAllLines(settings_file_name, new_lines);
            }

            internal static void Setting_change(string key, string value)
            {
                // Convenience overload for a single pair, wrapped in a one-row array.
                Setting_change(new string[,] { { key, value } });
            }
        }
    }
}
