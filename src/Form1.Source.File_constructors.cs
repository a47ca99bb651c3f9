/*
 * Builds a Source by cutting it out of an hourly observation file, in one of two ways: from
 * catalogue coordinates and a date, or from a given file and a culmination point number. Both
 * constructors follow the same path. They set up the band sets, get the hour through
 * Current_hour_from_list_or_file (reusing a Current_hour already read into current_hours where
 * possible) and check it with Current_hour_is_suitable. They then find the culmination point and
 * the source width in points, check that point with Culmination_point_is_in_record and hand
 * everything to Service_contructor. Band_sets_setting must run before the hour check, because
 * registrator_number, which that check compares against, comes from the first general band.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1 : Form
    {
        public partial class Source
        {
            #region Конструкторы вырезания источника из часовых файлов наблюдений

            /// <summary>
            /// Вырезает источник, заданный координатами (в секундах, на год Settings.coordinate_year), за дату наблюдений
            /// из часового файла каталога way_to_data_file_directory, в котором источник кульминирует.
            /// </summary>
            internal Source(string way_to_data_file_directory, DateTime observation_date, List<Current_hour> current_hours, double a_sec_1950, double d_sec_1950, List<BSA_parameters.BSA3_band> general_bands, List<BSA_parameters.BSA3_band> add_bands, Svertka_regime svertka_regime, bool median_filter_is_needed)
            {
                // These flags are set before any validation, so a Source that returns early still
                // reports its origin and processing mode, and
                // source_is_cutted_from_general_band_set stays false.
                coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_catalogue;
                svertka_was_applied = svertka_regime != Svertka_regime.none;
                median_filter_was_applied = median_filter_is_needed;
                source_is_cutted_from_general_band_set = false;
                // A null cache is replaced by an empty list, so the lookup below falls through to
                // reading the file from disk.
                if (current_hours == null)
                    current_hours = new List<Current_hour>();

                a_from_catalogues_sec = a_sec_1950;
                d_from_catalogues_sec = d_sec_1950;

                // 324000 arcseconds is 90 degrees. On any rejection the constructor sets the
                // problem flag, logs the reason and returns before the band sets are built.
                if (Math.Abs(d_from_catalogues_sec) > 324000) // склонение не может превышать по модулю 90 градусов
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Попытка присвоить источнику склонение, равное " + (d_from_catalogues_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() + " градусов. Склонение не может превышать по модулю 90 градусов");
                    return;
                }
                // 86400 is 24 hours in seconds of time, and both ends are accepted: 0 and exactly
                // 86400 pass.
                if ((a_from_catalogues_sec > 86400) || (a_from_catalogues_sec < 0)) // прямое восхождение должно быть от нуля до 24 ч.
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Попытка присвоить источнику прямое восхождение, равное " + (a_from_catalogues_sec / max_distance_from_nearest_beam_that_source_might_be_obderved_sec).ToString() + " часов. Прямое восхождение должно быть больше нуля и меньше 24 ч.");
                    return;
                }

                // The name is formed from the catalogue coordinates before any file is touched, so
                // it exists even if the cut fails later.
                Name_B1950_setting(a_from_catalogues_sec, d_from_catalogues_sec);

                // On failure Band_sets_setting has already logged the reason and set the problem
                // flag.
                if (!Band_sets_setting(general_bands, add_bands))
                    return;
                // The source takes the registrator of the first general band, and
                // Current_hour_is_suitable rejects new-format hour files from any other
                // registrator.
                registrator_number = general_band_set[0].registrator_number;

                //Файл того часа, в котором источник кульминирует в эту дату
                string file_name_short_date_new_format, file_name_short_date_old_format, file_name_long_date_new_format, file_name_long_date_old_format;
                bool success;
                string note;
                // Yields four candidate names for the hour in which the source culminates on this
                // date: short or long date, each in a new and an old naming format.
                File_name_for_this_source(observation_date, a_from_catalogues_sec, d_from_catalogues_sec, Settings.coordinate_year,
                    out file_name_short_date_new_format, out file_name_short_date_old_format, out file_name_long_date_new_format, out file_name_long_date_old_format,
                    out success, out note);
                if (!success)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("При попытке определить имя файла наблюдений за " + observation_date.ToLongDateString() + " произошла ошибка:");
                    log.Add(note);
                    return;
                }

                string[] file_names;
                // The preferred date type goes first. Any of the four names can match a cached
                // hour, but only the first is read from disk when nothing in the cache matches.
                if (BSA_parameters.choosed_data_type == BSA_parameters.Date_type.long_data)
                    file_names = new string[] { file_name_long_date_new_format, file_name_long_date_old_format, file_name_short_date_new_format, file_name_short_date_old_format };
                else
                    file_names = new string[] { file_name_short_date_new_format, file_name_short_date_old_format, file_name_long_date_new_format, file_name_long_date_old_format };

                // Reuses an already read hour from the same directory if one matches; otherwise it
                // reads a new Current_hour that is not added to current_hours.
                Current_hour general_hour = Current_hour_from_list_or_file(way_to_data_file_directory, file_names, current_hours);
                if (!Current_hour_is_suitable(general_hour))
                    return;

                general_file_name = general_hour.name;
                general_file_way = general_hour.way;
                sec_in_one_point = general_hour.sec_in_one_point;
                // Sampling step and date type come from the file itself, so every later conversion
                // between seconds and points uses the file's own sec_in_one_point.
                date_type = general_hour.date_type;

                //Точка кульминации по прямому восхождению и склонение на год наблюдений
                double star_time_of_begin_sec = Star_time_of_begin_sec(general_hour);
                double a_true_current_year_sec, a_apparent_current_year_sec;
                // The star time at the start of the record is rounded to whole seconds. Outputs
                // are the culmination point counted from the record start and the declination for
                // the observation year, in arcseconds.
                Astrometry.Apparent_culmination_moment_from_coordinates(sec_in_one_point, a_from_catalogues_sec, Settings.coordinate_year, general_hour.begin_of_observation_DateTime.Year,
                    d_from_catalogues_sec, (int)Math.Round(star_time_of_begin_sec),
                    out culmination_moment_number_from_a, out a_true_current_year_sec, out a_apparent_current_year_sec, out delta_current_year_sec);

                // Source width in points grows as 1/cos(declination). 648000 arcseconds is 180
                // degrees, so delta*PI/648000 converts to radians. For example, at declination 60°
                // the cosine is 0.5 and the width is twice that at the equator.
                purely_source_lenght_point = (int)Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(delta_current_year_sec * Math.PI / 648000)));

                //Кульминация незадолго до начала записи отсчитана через полные звездные сутки: возвращаем ее к началу записи
                if (culmination_moment_number_from_a > general_hour.point_quantity + purely_source_lenght_point / 2)
                    culmination_moment_number_from_a -= (int)Math.Round(86400 / (Astrometry.star_second_quantity_in_1_solar_second * sec_in_one_point));

                // With the wrapped point, this accepts only points strictly between minus half a
                // width and point_quantity plus half a width.
                if (!Culmination_point_is_in_record(culmination_moment_number_from_a, general_hour))
                    return;

                // The culmination moment is the record start plus point number times the sampling
                // step. For example, point 3000 at 0.1 s per point is 300 s after the start.
                observation_datetime_msk = general_hour.begin_of_observation_DateTime.AddSeconds(culmination_moment_number_from_a * sec_in_one_point);

                // The flag becomes true only after every check has passed, right before the actual
                // cutting.
                source_is_cutted_from_general_band_set = true;
                Service_contructor(general_hour, current_hours, delta_current_year_sec, culmination_moment_number_from_a, svertka_regime, median_filter_is_needed);
            }

            /// <summary>
            /// Вырезает источник из заданного часового файла наблюдений по номеру точки его кульминации в этом файле.
            /// Склонение источника - склонение полос основного набора.
            /// </summary>
            internal Source(FileInfo observation_file, List<Current_hour> current_hours, int point_number_in, List<BSA_parameters.BSA3_band> general_bands, List<BSA_parameters.BSA3_band> add_bands, Svertka_regime svertka_regime, bool median_filter_is_needed)
            {
                // In this mode the coordinates are derived from the given point and the bands'
                // declination instead of being read from a catalogue.
                coordinates_from_catalogue_or_observation = Coordinates_from_catalogue_or_observation.from_observation;
                svertka_was_applied = svertka_regime != Svertka_regime.none;
                median_filter_was_applied = median_filter_is_needed;
                source_is_cutted_from_general_band_set = false;
                if (current_hours == null)
                    current_hours = new List<Current_hour>();

                // Checked before the band sets are built, since the directory and name of the file
                // are needed for the hour lookup.
                if (observation_file == null)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Не задан файл наблюдений, из которого следует вырезать источник.");
                    return;
                }

                if (!Band_sets_setting(general_bands, add_bands))
                    return;
                registrator_number = general_band_set[0].registrator_number;

                // Only the exact file name is offered, so only a cached hour with that name in the
                // same directory is reused.
                Current_hour general_hour = Current_hour_from_list_or_file(observation_file.DirectoryName, new string[] { observation_file.Name }, current_hours);
                if (!Current_hour_is_suitable(general_hour))
                    return;

                general_file_name = general_hour.name;
                general_file_way = general_hour.way;
                sec_in_one_point = general_hour.sec_in_one_point;
                date_type = general_hour.date_type;

                //Склонение источника - среднее склонение полос основного набора
                double declination_sum_sec = 0;
                // Averages the ideal declinations of the real bands after summary bands have been
                // expanded; only bands numbered up to band_quantity_in_one_beam count. For
                // example, two bands at 144000 and 144060 arcseconds give 144030.
                int declination_quantity = 0;
                foreach (BSA_parameters.BSA3_band band in general_band_set_sum_as_set)
                    if (band.band_number <= BSA_parameters.band_quantity_in_one_beam)
                    {
                        declination_sum_sec += band.ideal_declination;
                        declination_quantity++;
                    }
                // Guards the division below: with no usable band the declination is unknown and
                // the cut stops.
                if (declination_quantity == 0)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Не удалось определить склонение источника: ни для одной полосы основного набора склонение не известно.");
                    return;
                }
                delta_current_year_sec = declination_sum_sec / declination_quantity;

                // Same width formula as in the catalogue constructor, here evaluated at the
                // averaged band declination.
                purely_source_lenght_point = (int)Math.Round(lenght_source_coefficient_sec / (sec_in_one_point * Math.Cos(delta_current_year_sec * Math.PI / 648000)));

                // The given point is used as is. Unlike the catalogue path, it is not shifted by a
                // sidereal day before the range check.
                culmination_moment_number_from_a = point_number_in;
                if (!Culmination_point_is_in_record(culmination_moment_number_from_a, general_hour))
                    return;

                //Координаты по заданной точке кульминации и склонению полос
                bool success;
                string note;
                // Inverts the catalogue path, giving right ascension and declination for
                // Settings.coordinate_year from the point, the star time of the record start and
                // the band declination.
                Astrometry.Coordinates_from_apparent_culmination_moment(culmination_moment_number_from_a, sec_in_one_point, general_hour.begin_of_observation_DateTime.Year, Settings.coordinate_year,
                    delta_current_year_sec, Star_time_of_begin_sec(general_hour), out a_from_catalogues_sec, out d_from_catalogues_sec, out success, out note);
                // A failure here is logged and flagged, but the cut still proceeds with whatever
                // coordinates the call returned.
                if (!success)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("При попытке определить прямое восхождение по введенному номеру точки кульминации, равному " + culmination_moment_number_from_a + ", произошла ошибка:");
                    log.Add(note);
                    log.Add("");
                }
                // Both coordinate pairs hold the same values in this mode. The name below is
                // formed from the observation pair.
                a_from_observation_sec = a_from_catalogues_sec;
                d_from_observation_sec = d_from_catalogues_sec;

                observation_datetime_msk = general_hour.begin_of_observation_DateTime.AddSeconds(culmination_moment_number_from_a * sec_in_one_point);

                source_is_cutted_from_general_band_set = true;
                Service_contructor(general_hour, current_hours, delta_current_year_sec, culmination_moment_number_from_a, svertka_regime, median_filter_is_needed);

                //Имя источника - по координатам из наблюдений
                Name_B1950_setting(a_from_observation_sec, d_from_observation_sec);
            }

            #endregion

            #region Общее для конструкторов вырезания из файлов

            /// <summary>
            /// Задает основной и дополнительный наборы полос и массивы величин по отдельным полосам основного набора.
            /// "Суммарная" полоса луча (номер band_quantity_in_one_beam + 1) в general_band_set_sum_as_set заменяется всеми полосами этого луча.
            /// </summary>
            private bool Band_sets_setting(List<BSA_parameters.BSA3_band> general_bands, List<BSA_parameters.BSA3_band> add_bands)
            {
                // Both constructors stop when this returns false; the arrays and sets below are
                // then left unassigned.
                if (general_bands == null || general_bands.Count == 0)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Не задано ни одной полосы, из которой следует вырезать источник.");
                    return false;
                }
                // General and additional bands are validated together. A band with modul_number 0
                // counts as not formed, and one such band rejects the whole call.
                List<BSA_parameters.BSA3_band> all_bands = new List<BSA_parameters.BSA3_band>(general_bands);
                if (add_bands != null)
                    all_bands.AddRange(add_bands);
                foreach (BSA_parameters.BSA3_band band in all_bands)
                    if (band.modul_number == 0)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("Передана несформированная полоса.");
                        return false;
                    }

                // Lists are copied, so later changes to the caller's lists do not reach the
                // source.
                general_band_set = new List<BSA_parameters.BSA3_band>(general_bands);
                add_band_set = add_bands == null ? null : new List<BSA_parameters.BSA3_band>(add_bands);
                there_is_add_band_set = add_band_set != null && add_band_set.Count > 0;
                // Beam numbers are taken from the first band of each set, so each set is expected
                // to belong to a single beam.
                general_beam_number_BSA2 = general_band_set[0].beam_number;
                if (there_is_add_band_set)
                    additional_beam_number_BSA2 = add_band_set[0].beam_number;

                // A summary band, numbered band_quantity_in_one_beam + 1, is replaced by bands 1
                // through band_quantity_in_one_beam of the same registrator, module and beam. For
                // example, with 6 bands per beam, band 7 becomes bands 1–6. Bands that cannot be
                // built or are already present, compared with ==, are skipped.
                general_band_set_sum_as_set = new List<BSA_parameters.BSA3_band>();
                foreach (BSA_parameters.BSA3_band band in general_band_set)
                {
                    if (band.band_number == BSA_parameters.band_quantity_in_one_beam + 1)
                    {
                        for (int band_number = 1; band_number <= BSA_parameters.band_quantity_in_one_beam; band_number++)
                        {
                            bool success;
                            string note;
                            BSA_parameters.BSA3_band one_band = BSA_parameters.BSA3_band_return(band.registrator_number, band.modul_number, band.beam_number, band_number, out success, out note);
                            if (success && one_band.modul_number > 0 && !general_band_set_sum_as_set.Exists(b => b == one_band))
                                general_band_set_sum_as_set.Add(one_band);
                        }
                    }
                    else if (!general_band_set_sum_as_set.Exists(b => b == band))
                        general_band_set_sum_as_set.Add(band);
                }

                // Per-band arrays are sized to the expanded set, so index i matches
                // general_band_set_sum_as_set[i]. Every entry starts as null until a value is
                // computed.
                int band_quantity = general_band_set_sum_as_set.Count;
                flux_ADC_per_band = new double?[band_quantity];
                sigma_in_left_zero_ADC_per_band = new double?[band_quantity];
                sigma_in_right_zero_ADC_per_band = new double?[band_quantity];
                sigma_in_center_ADC_per_band = new double?[band_quantity];
                flux_KELVIN_per_band = new double?[band_quantity];
                sigma_in_left_zero_KELVIN_per_band = new double?[band_quantity];
                sigma_in_right_zero_KELVIN_per_band = new double?[band_quantity];
                sigma_in_center_KELVIN_per_band = new double?[band_quantity];
                flux_JAN_per_band = new double?[band_quantity];
                sigma_in_left_zero_JAN_per_band = new double?[band_quantity];
                sigma_in_right_zero_JAN_per_band = new double?[band_quantity];
                sigma_in_center_JAN_per_band = new double?[band_quantity];
                return true;
            }

            /// <summary>
            /// Часовой файл из уже прочитанных (того же каталога, с одним из имен names) или, если его там нет, прочитанный по первому имени.
            /// </summary>
            private static Current_hour Current_hour_from_list_or_file(string directory, string[] names, List<Current_hour> current_hours)
            {
                // Trailing separators are trimmed on both sides, so a path ending in a separator
                // matches the same directory without one. The string comparison is exact.
                string full_directory = new DirectoryInfo(directory).FullName.TrimEnd(Path.DirectorySeparatorChar);
                foreach (Current_hour hour in current_hours)
                {
                    // Skips empty entries, hours that failed to read and hours whose name is not
                    // one of the candidates. The first match in list order wins.
                    if (hour == null || hour.input_is_correct == false || Array.IndexOf(names, hour.name) < 0)
                        continue;
                    if (new FileInfo(hour.way).DirectoryName.TrimEnd(Path.DirectorySeparatorChar) == full_directory)
                        return hour;
                }
                // Only names[0] is read from disk; the other names matter only when matching
                // cached hours.
                return new Current_hour(Path.Combine(directory, names[0]));
            }

            /// <summary>
            /// Проверяет, прочитан ли часовой файл и совпадает ли его регистратор с регистратором полос.
            /// </summary>
            private bool Current_hour_is_suitable(Current_hour hour)
            {
                // An unread file stops the cut, and the hour's own log is copied after the header
                // line.
                if (hour.input_is_correct == false)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Файл наблюдений " + hour.way + " не прочитан по следующей причине:");
                    log.AddRange(hour.Log_clone());
                    return false;
                }
                // The registrator is compared only for new-format file names. Old-format files
                // pass this check whatever their registrator_number.
                if ((hour.file_name_type == Current_hour.File_name_type.short_date_new_format || hour.file_name_type == Current_hour.File_name_type.long_date_new_format)
                    && hour.registrator_number != registrator_number)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Файл " + hour.name + " записан регистратором " + hour.registrator_number + ", а полосы основного набора относятся к регистратору " + registrator_number + ".");
                    return false;
                }
                // Problems met while reading are logged and flagged, but the hour is still
                // accepted.
                if (hour.there_are_problems)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("При чтении файла " + hour.name + " возникли проблемы:");
                    log.AddRange(hour.Log_clone());
                    log.Add("");
                }
                return true;
            }

            /// <summary>
            /// Проверяет, что источник с кульминацией в точке point помещается в записи файла (с учетом соседних часов).
            /// </summary>
            private bool Culmination_point_is_in_record(int point, Current_hour hour)
            {
                // Half a width is integer division. For example, with width 200 and 36000 points,
                // the accepted points are -99 through 36099, so a source may hang half its width
                // past either end of the record.
                if (point <= -purely_source_lenght_point / 2 || point >= hour.point_quantity + purely_source_lenght_point / 2)
                {
                    there_are_problems_in_general_band_set = true;
                    log.Add("Точка кульминации источника " + point + " лежит вне записи файла " + hour.name + ", содержащего " + hour.point_quantity + " точек.");
                    return false;
                }
                return true;
            }

            /// <summary>
            /// Звездное время начала записи часового файла в секундах (как в Service_contructor).
            /// </summary>
            private static double Star_time_of_begin_sec(Current_hour hour)
            {
                // Converts the star time at the record start from hours, minutes and seconds into
                // total seconds.
                double star_h, star_m, star_s;
                Astrometry.Star_Time(hour.begin_of_observation_DateTime, out star_h, out star_m, out star_s);
                return star_h * 3600 + star_m * 60 + star_s;
            }

            /// <summary>
            /// Формирует имя источника B1950 по координатам на год Settings.coordinate_year.
            /// </summary>
            private void Name_B1950_setting(double a_sec, double d_sec)
            {
                double a_1950_sec = a_sec;
                double d_1950_sec = d_sec;
                // When coordinates are already for 1950 they are used as given. Otherwise they are
                // precessed, and a failure is logged but the name is still formed.
                if (Settings.coordinate_year != 1950)
                {
                    bool success;
                    string note;
                    Astrometry.Precess(a_sec, d_sec, Settings.coordinate_year, 1950, out a_1950_sec, out d_1950_sec, out success, out note);
                    if (!success)
                    {
                        there_are_problems_in_general_band_set = true;
                        log.Add("Попытка рассчитать координаты источника на 1950 г. не удалась по следующей причине:");
                        log.Add(note);
                    }
                }

                double hour_or_degree, min, sec;
                Astrometry.Coordinate_reduction(a_1950_sec, out hour_or_degree, out min, out sec);
                // The right ascension part is zero-padded hours and minutes, for example 45296 s
                // (12h 34m 56s) gives "B1234".
                name_B1950 = "B" + ((int)hour_or_degree).ToString("d2") + ((int)min).ToString("d2");
                string sign = "+";
                // Declinations above -1e-8 arcseconds are treated as non-negative, so tiny
                // negative rounding residues get a "+".
                if (d_1950_sec < -1e-8) { sign = "-"; d_1950_sec = Math.Abs(d_1950_sec); }
                Astrometry.Coordinate_reduction(d_1950_sec, out hour_or_degree, out min, out sec);
                // Minutes divided by 6 give tenths of a degree, truncated. For example, +41°30'
                // (149400 arcseconds) gives "+415", so the full name would be "B1234+415".
                name_B1950 += sign + ((int)hour_or_degree).ToString("d2") + ((int)(min / 6.0)).ToString("d1");
            }

            #endregion
        }
    }
}
