/*
 * Fits the observed power spectrum of a scintillating source against files of theoretical spectra
 * to get source size, turbulence parameter and velocity, and derives a scintillation index from
 * the same spectrum. Each step works on one of two parallel sets of fields, the general or the
 * additional band set, picked by the General_or_add_band_set argument. Nullable success flags
 * record whether PowerSpectrum and the index calculation have already run. The spectrum fields are
 * filled only after PowerSpectrum succeeds. Theoretical_spectra_reading turns one spectrum file
 * into an array for the fit. The nested catalogue class validates beam, zone and point numbers,
 * converts them to a point in the initial record and builds a fixed-width catalogue line with
 * coordinates.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace bsaips
{
    public partial class Form1 : System.Windows.Forms.Form
    {
        public partial class Scintillating_source : Source
        {
            /// <summary>
            /// Searches the directory of theoretical spectra whose name is "n=" or "theta=" plus
            /// text for the file that best matches the observed spectrum in log scale. Each
            /// candidate is tried with the observed plateau level shifted through about ±3 sigma.
            /// The winner's theta, n and velocity values are parsed from its file name and stored
            /// in the band set fields. fileTheorySpectr receives the winning file name. Every
            /// failure sets input_is_correct to false and explains itself in log.
            /// </summary>
            internal void SizeSource_from_power_spectrum(General_or_add_band_set general_or_add_band_set,
                Size_or_turbulence_parameter_count size_or_turbulence_parameter_count, String text, out String fileTheorySpectr, out Boolean input_is_correct, out List<String> log)
            {
                // Refers to the band set's spectrum array, which this method only reads.
                Double[] power;
                Double averaging_signal_power_density;
                Double averaging_noise_power_density;
                // Index of the last spectrum point still above the noise level; it is the
                // inclusive upper bound of the fit range below.
                Int32 first_cicle_quantity;
                Double size, velos;

                // Each failure branch sets this to false, but the PowerSpectrum calls below also
                // write it through their out parameter.
                input_is_correct = true;
                string mistake_information = "";
                log = new List<String>();
                Double sigma = 0;
                Double multiplicatorForEffSpectrum = 0;
                fileTheorySpectr = "";
                Double turbulence_parameter_from_obs_out = 0;
                // A fixed en-US format with "." as separator, so numbers taken from file names
                // parse the same on any system culture.
                NumberFormatInfo provider = new CultureInfo("en-US", false).NumberFormat;
                provider.NumberDecimalSeparator = ".";
                // theta and n accept spaces after "=" and a decimal part, while velocity takes
                // digits only. A file is a candidate only if all three patterns appear in its
                // name.
                Regex regex = new Regex(@"theta= *\d+\.*\d*");
                Regex regex2 = new Regex(@"n= *\d+\.*\d*");
                Regex regex3 = new Regex(@"velocity= *\d+");

                // The general and additional branches differ only in which fields they read.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                {
                    // has the source been cutted from the general beam?
                    if (!source_is_cutted_from_general_band_set)
                    {
                        // Without a cut-out source there is nothing to fit; the source's own log
                        // messages are copied after this line.
                        log.Add("Источник не вырезан из основного луча");
                        input_is_correct = false;
                        foreach (String mess in Log_clone) log.Add(mess);
                        return;
                    }
                    // A null flag means the spectrum was never attempted, so it is computed now. A
                    // flag that is already set reuses the earlier result.
                    if (!power_spectrum_in_general_band_set_is_sucessfully_counted.HasValue)
                        PowerSpectrum(General_or_add_band_set.general_band_set, out input_is_correct, out mistake_information);
                    // After the call above the flag holds a value; false means this or an earlier
                    // attempt failed.
                    if (!power_spectrum_in_general_band_set_is_sucessfully_counted.Value)
                    {
                        input_is_correct = false;
                        log.Add("Не удалось вычислить спектр мощности");
                        log.Add(mistake_information);
                        return;
                    }
                    // The local copies below let the rest of the method ignore which band set is
                    // in use.
                    power = power_spectrum_in_general_band_set;
                    averaging_signal_power_density = averaging_signal_power_density_in_general_band_set;
                    averaging_noise_power_density = averaging_noise_power_density_in_general_band_set;
                    first_cicle_quantity = last_point_of_signal_in_power_spectra_in_general_band_set;
                    // Plateau sigma; sets the step of the level offsets tried in the fit.
                    sigma = sigma_of_power_spectrum_plato_in_general_band_set;
                }
                else
                {
                    // has the source been cutted from the additional beam?
                    if (!source_is_cutted_from_add_band_set)
                    {
                        // Same check as in the general branch, for the additional beam.
                        log.Add("Источник не вырезан из дополнительного луча");
                        input_is_correct = false;
                        foreach (String mess in Log_clone) log.Add(mess);
                        return;
                    }
                    if (!power_spectrum_in_add_band_set_is_sucessfully_counted.HasValue)
                        PowerSpectrum(General_or_add_band_set.add_band_set, out input_is_correct, out mistake_information);
                    // As above: false means the spectrum could not be computed, now or before.
                    if (!power_spectrum_in_add_band_set_is_sucessfully_counted.Value)
                    {
                        log.Add("Не удалось вычислить спектр мощности");
                        input_is_correct = false;
                        log.Add(mistake_information);
                        return;
                    }
                    // Fields of the additional band set; they mirror the general ones.
                    power = power_spectrum_in_add_band_set;
                    averaging_signal_power_density = averaging_signal_power_density_in_add_band_set;
                    averaging_noise_power_density = averaging_noise_power_density_in_add_band_set;
                    first_cicle_quantity = last_point_of_signal_in_power_spectra_in_add_band_set;
                    sigma = sigma_of_power_spectrum_plato_in_add_band_set;
                }

                // Stored in a field for later use. Example: signal density 100 and noise 1 give 2.
                signal_noise_ratio_from_power_spectrum = Math.Log10(averaging_signal_power_density / averaging_noise_power_density);

                // The catalogue is searched only when both this ratio and the number of signal
                // points pass. Each failing check logs its reason and skips the search.
                if (signal_noise_ratio_from_power_spectrum < min_log_signal_noise_ratio_to_work_with_power_spectra)
                {
                    input_is_correct = false;
                    log.Add("логарифм отношения сигнал/шум составляет" + Math.Log10(averaging_signal_power_density / averaging_noise_power_density)
                    + " Минимальное значение для обраюотки спектра составляет " + min_log_signal_noise_ratio_to_work_with_power_spectra);
                }
                else if (first_cicle_quantity < point_quantity_for_average_signal_power_density)
                {
                    // The averaging window needs that many signal points; fewer means the signal
                    // fell to the noise level too early.
                    input_is_correct = false;
                    log.Add("Уже " + (first_cicle_quantity + 1)
                        + "-я (считая с нуля)точка спектра оказалась ниже среднего уровня шумов. Вероятно, используется некачественная запись");
                }
                else
                {
                    // forming the way to theoretical spectra file directory:
                    String dop_text;
                    // Example: size_count with text "3" gives the subdirectory "n=3" under the
                    // configured theoretical spectra directory.
                    if (size_or_turbulence_parameter_count == Size_or_turbulence_parameter_count.size_count) dop_text = "n=";
                    else dop_text = "theta=";
                    String way_to_theoretical_spectra = Settings.way_to_theoretical_spectra_directory + Path.DirectorySeparatorChar + dop_text + text;

                    // is there the necessary directory?
                    if (!Directory.Exists(way_to_theoretical_spectra))
                    {
                        // A missing directory ends the method with a failure and no search.
                        input_is_correct = false;
                        log.Add("Директории " + way_to_theoretical_spectra + " не существует.");
                    }
                    else
                    {
                        // theoretical spectra processing:
                        DirectoryInfo directoryInfo = new DirectoryInfo(way_to_theoretical_spectra);

                        // The best file is found by scanning every file in the directory; the
                        // order comes from the file system.
                        FileInfo[] directoryFiles = directoryInfo.GetFiles();

                        // A huge starting value, so the first computed sum always becomes the
                        // current minimum.
                        Double minimum_error_function = 1e+42;
                        // These hold the raw "key=value" matches of the best file so far.
                        // min_error_fullName stays empty until some file has been scored.
                        String min_error_size_std = "";
                        String min_error_turbulence_parameter_str = "";
                        String min_error_velocity_std = "";
                        String min_error_fullName = "";
                        fileTheorySpectr = "";

                        foreach (FileInfo directoryFile in directoryFiles)
                        {
                            String directoryFileName = directoryFile.Name;
                            
                            //filtering input files of directory by the numeric value of the current parameter:
                            Match match = regex.Match(directoryFileName);
                            // Files without a theta value in their name are skipped silently, as
                            // are those missing n or velocity below.
                            if (!match.Success)
                            {
                                continue;
                            }
                            Match match2 = regex2.Match(directoryFileName);
                            if (!match2.Success)
                            {
                                continue;
                            }
                            Match match3 = regex3.Match(directoryFileName);
                            if (!match3.Success)
                            {
                                continue;
                            }

                            // forming the string matching to the current parameter value from source file names:
                            string match_string;
                            // Size counting filters on the n value, the other mode on theta, which
                            // must equal the text naming the directory.
                            if (size_or_turbulence_parameter_count == Size_or_turbulence_parameter_count.size_count)
                                match_string = match2.ToString();
                            else match_string = match.ToString();
                            String[] parameter_from_catalogue = match_string.Split('=');
                            // A plain string comparison, so "1.0" and "1" do not match, and any
                            // spaces the regex allowed after "=" also cause a mismatch.
                            if (parameter_from_catalogue[1] != text)
                            {
                                continue;
                            }

                            // reading theoretical spectra:
                            Boolean theoretical_spectra_reading_is_success;
                            // Returns null with theoretical_spectra_reading_is_success false when
                            // the file cannot be used.
                            Double[] power_theoretical = Theoretical_spectra_reading(directoryFile.FullName, out theoretical_spectra_reading_is_success, out mistake_information);
                            // An unreadable file only skips that candidate; the search goes on
                            // with the next file.
                            if (!theoretical_spectra_reading_is_success)
                            {
                                log.Add("При попытке прочитать теоретический спектр из файла " + directoryFile.FullName + " произошла ошибка:");
                                log.Add(mistake_information);
                                log.Add("Совершен переход к следующему файлу с теоретическим спектром");
                            }
                            else
                            {
                                // A length mismatch aborts the whole search. No results are saved
                                // to the band set fields, though fileTheorySpectr may already name
                                // an earlier candidate.
                                if (!(power_theoretical.Length == power.Length))
                                {
                                    input_is_correct = false;
                                    log.Add("В теоретическом спектре по адресу " + directoryFile.FullName + " "
                                        + power_theoretical.Length + " точек, в то время как в наблюдательном спектре источника " + power.Length + " точек.");
                                    return;
                                }

                                // the average theoretical power density calculation:
                                Double average_theoretical_power_density = 0;
                                // Averages the same window the observed plateau uses, starting at
                                // ionosphere_point_quantity_in_power_spectrum. Example: with 5
                                // ionosphere points and a 10-point window, indexes 5 to 14 are
                                // used.
                                for (int j = 0; j < point_quantity_for_average_signal_power_density; j++)
                                    average_theoretical_power_density += power_theoretical[ionosphere_point_quantity_in_power_spectrum + j];
                                // The theoretical plateau level; each theoretical point is divided
                                // by it so both spectra are compared as ratios to their plateaus.
                                average_theoretical_power_density = average_theoretical_power_density / point_quantity_for_average_signal_power_density;

                                // non-robust constant installation:
                                Double hertz_for_spectrum_moving_averaging = Hz_for_spectrum_moving_averaging;

                                // iterating in the interval of + - 3 sigma:
                                for (int m_3 = (int)(-3.0 / hertz_for_spectrum_moving_averaging); m_3 <= (int)(3.0 / hertz_for_spectrum_moving_averaging); m_3++)
                                {
                                    //adding the offset value for iterating in +-3 sigma ranges of the neigbourhood near the plato:
                                    Double offset = m_3 * hertz_for_spectrum_moving_averaging * sigma;
                                    // Each pass of the m_3 loop shifts the observed plateau by m_3
                                    // * step * sigma, with m_3 from -(int)(3/step) to
                                    // (int)(3/step). Example: a step of 0.1 gives 61 passes, from
                                    // -3 sigma to +3 sigma in 0.1 sigma steps. This sum collects
                                    // the misfit for one offset.
                                    Double sum = 0;

                                    // The fit runs from just after the ionosphere points up to
                                    // first_cicle_quantity inclusive, so both arrays need at least
                                    // that many points.
                                    for (int i = this.ionosphere_point_quantity_in_power_spectrum + 1; i <= first_cicle_quantity; i++)
                                    {
                                        // Difference of the log10 plateau ratios. Example:
                                        // theoretical ratio 2 against observed ratio 1 gives
                                        // 0.301, which adds 0.0906 to the sum. A non-positive
                                        // argument makes the sum NaN, which fails the > test below
                                        // and is never chosen.
                                        Double Иordinate_local_ten = Math.Abs(Math.Log10(power_theoretical[i] / average_theoretical_power_density)
                                            - Math.Log10(power[i] / (averaging_signal_power_density + offset)));
                                        sum += Math.Pow(Иordinate_local_ten, 2);
                                    }

                                    // check if sum is the minimal error:
                                    if (minimum_error_function > sum)
                                    {
                                        // The test is strict, so among equal sums the first file
                                        // and offset met are kept.
                                        minimum_error_function = sum;
                                        // The theta match is kept in min_error_size_std and the n
                                        // match in min_error_turbulence_parameter_str; the parsing
                                        // below follows this pairing.
                                        min_error_size_std = match.ToString();
                                        min_error_turbulence_parameter_str = match2.ToString();
                                        min_error_velocity_std = match3.ToString();
                                        min_error_fullName = directoryFile.FullName;

                                        // Only the short file name goes out; the full path is kept
                                        // in min_error_fullName.
                                        fileTheorySpectr = directoryFile.Name;
                                        // Factor that scales the normalised theoretical spectrum
                                        // to the observed level. Example: signal 50 with offset -2
                                        // over a theoretical plateau of 4 gives 12.
                                        multiplicatorForEffSpectrum = (averaging_signal_power_density + offset) / average_theoretical_power_density;
                                    }
                                }
                            } // end of if theoretical_spectra_reading_is_success
                        } //foreach (FileInfo directoryFile in directoryFiles)

                        // minimum error file analysis:
                        if (min_error_fullName == "")
                        {
                            // Reached when no file passed the name filters and could be read.
                            input_is_correct = false;
                            log.Add("В директории " + way_to_theoretical_spectra + " не найдено ни одного подходящего теоретического спектра.");
                            return;
                        }
                        // Text after "="; Double.Parse with only a provider allows leading and
                        // trailing white space, so spaces kept by the regex do not break it.
                        String[] min_error_parameters = min_error_size_std.Split('=');
                        size = Double.Parse(min_error_parameters[1], provider);

                        min_error_parameters = min_error_turbulence_parameter_str.Split('=');
                        turbulence_parameter_from_obs_out = Double.Parse(min_error_parameters[1], provider);

                        min_error_parameters = min_error_velocity_std.Split('=');
                        // The velocity pattern matches digits only, so this value is always a
                        // whole number.
                        velos = Double.Parse(min_error_parameters[1], provider);

                        // A shared setting, so later code can open the best-fitting file.
                        Settings.way_to_optimal_theoretical_spectr_file = min_error_fullName;

                        // Results reach the band set fields only on this success path.
                        if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                        {
                            // saving results:
                            size_of_source_from_power_spectrum_in_general_band_set = size;
                            turbulence_parameter_from_obs_in_general_band_set = turbulence_parameter_from_obs_out;
                            velosity_from_power_spectrum_in_general_band_set = velos;
                            multiplicator_for_theoretical_spectrum_general_band_set = multiplicatorForEffSpectrum;
                        }
                        else
                        {
                            // saving results:
                            size_of_source_from_power_spectrum_in_add_band_set = size;
                            turbulence_parameter_from_obs_in_add_band_set = turbulence_parameter_from_obs_out;
                            velosity_from_power_spectrum_in_add_band_set = velos;
                            multiplicator_for_theoretical_spectrum_add_band_set = multiplicatorForEffSpectrum;
                        }
                    }// else if (!Directory.Exists(way_to_theoretical_spectra))
                } //else // minimum number of correct points check
            }

            /// <summary>
            /// Computes the scintillation index for one band set from its power spectrum and the
            /// ADC flux. The result is cached through a nullable flag: a later call only reports
            /// the stored outcome. Otherwise it computes the flux first, then the power spectrum,
            /// then the index, and any failure sets the flag to false.
            /// </summary>
            internal void Count_scint_index_from_spectrum(General_or_add_band_set general_or_add_band_set, out Boolean completed, out List<String> local_log)
            {
                Double averaging_signal_power_density, averaging_noise_power_density;
                Double[] p_output;
                Int32 quantity;
                // Nullable; it must hold a value when it is divided by below.
                Double? flux_ADC;
                string mistake_information;

                // Only a failing step sets this to false.
                completed = true;
                local_log = new List<String>();
                // Cached branch: completed repeats the stored outcome. A note about an earlier
                // failure goes to the object's log, not to local_log.
                if (general_or_add_band_set == General_or_add_band_set.general_band_set && scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted.HasValue)
                {
                    completed = scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted.Value;
                    if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
                }
                else if (general_or_add_band_set == General_or_add_band_set.add_band_set && scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted.HasValue)
                {
                    completed = scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted.Value;
                    if (!completed) log.Add("Попытка вычисления уже предпринималась ранее и закончилась неудачей.");
                }
                else
                {
                    // log is passed as the out argument, so this call sets the object's log
                    // itself.
                    Count_flux_ADC_and_sigma(general_or_add_band_set, out completed, out log);
                    if (!completed)
                    {
                        // Inserted at index 0 so this reason heads the messages from the flux
                        // calculation.
                        log.Insert(0, "Индекс мерцаний не может быть вычислен, т.к. произошла ошибка в вычислении его потока в АЦП.");
                        // A false flag makes later calls return at once. The return on the next
                        // line runs after either branch of this if/else.
                        if (general_or_add_band_set == General_or_add_band_set.general_band_set) scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted = false;
                        else scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted = false; return;
                    }
                    else
                    {

                        // The power spectrum is computed here on every uncached call, whatever its
                        // own flag says. Its failure is reported in local_log.
                        PowerSpectrum(general_or_add_band_set, out completed, out mistake_information);
                        if (!completed)
                        {
                            local_log.Add("Не удалось вычислить спектр мощности");
                            local_log.Add(mistake_information);
                            if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                                scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted = false;
                            else scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted = false; return;
                        }
                        else
                        {
                            // Picks the spectrum, its levels, the last signal point and the flux
                            // of the chosen band set.
                            if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                            {
                                p_output = power_spectrum_in_general_band_set;
                                averaging_signal_power_density = averaging_signal_power_density_in_general_band_set;
                                averaging_noise_power_density = averaging_noise_power_density_in_general_band_set;
                                quantity = last_point_of_signal_in_power_spectra_in_general_band_set;
                                flux_ADC = flux_ADC_in_general_band_set;
                            }
                            else
                            {
                                p_output = power_spectrum_in_add_band_set;
                                averaging_signal_power_density = averaging_signal_power_density_in_add_band_set;
                                averaging_noise_power_density = averaging_noise_power_density_in_add_band_set;
                                quantity = last_point_of_signal_in_power_spectra_in_add_band_set;
                                flux_ADC = flux_ADC_in_add_band_set;
                            }

                            // scintillation index calculation:
                            Double sum = 0;
                            // The first ionosphere points are counted at the plateau level minus
                            // noise, times their number, instead of at their own values.
                            sum = (averaging_signal_power_density - averaging_noise_power_density) * ionosphere_point_quantity_in_power_spectrum;
                            Double scint_index_from_p;
                            // Real spectrum points from the ionosphere count up to quantity - 1
                            // add their excess over the noise level.
                            for (int i = ionosphere_point_quantity_in_power_spectrum; i < quantity; i++)
                            {
                                sum += p_output[i] - averaging_noise_power_density;
                            }
                            // Example: with 2 ionosphere points, quantity 4, plateau 5, noise 1
                            // and p[2] = 4, p[3] = 3, sum = 8 + 3 + 2 = 13. sqrt(13 / 2π) ≈ 1.438,
                            // so a flux of 10 gives an index of about 0.144.
                            scint_index_from_p = Math.Sqrt(sum / (2.0 * Math.PI)) / (Double)flux_ADC;
                            if (general_or_add_band_set == General_or_add_band_set.general_band_set)
                            {
                                // Storing the value and setting the flag true makes later calls
                                // take the cached branch.
                                scint_index_from_power_spectrum_in_general_band_set = scint_index_from_p;
                                scint_index_from_spectrum_in_general_band_set_is_sucessfully_counted = true;
                            }
                            else
                            {
                                scint_index_from_power_spectrum_in_add_band_set = scint_index_from_p;
                                scint_index_from_spectrum_in_add_band_set_is_sucessfully_counted = true;
                            }
                        }// end of else (!completed)
                    }// end of else (!completed)
                }// end of else (the source has not been described yet)
            }

            // a static method:
            internal static Double[] Theoretical_spectra_reading(String way_to_theoretical_spectra_file, out Boolean input_is_correct, out String mistake_information)
            {
                // Reads a theoretical spectrum, one number per line, and returns it as an array,
                // or null with input_is_correct false and a message. Zero or tiny values after the
                // first point are replaced by the previous value. This lets
                // SizeSource_from_power_spectrum take logarithms of every point.
                Servis.Reading_of_files(way_to_theoretical_spectra_file, out String[] input_strings, out input_is_correct, out mistake_information);
                if (!input_is_correct)
                {
                    // The file path is added so the message makes sense on its own.
                    mistake_information = "При попытке прочитать теоретический спектр из файла " + way_to_theoretical_spectra_file + " произошла ошибка: " + mistake_information;
                    return null;
                }
                // One output value for each line of the file.
                Double[] output = new double[input_strings.Length];

                // Same fixed "." decimal format as used for the file names.
                NumberFormatInfo provider = new CultureInfo("en-US", false).NumberFormat;
                provider.NumberDecimalSeparator = ".";
                for (int i = 0; i < input_strings.Length; i++)
                {
                    string str = input_strings[i];
                    try
                    {
                        // A fixed number of leading characters,
                        // min_point_quantity_for_average_signal_power_density, is dropped from
                        // each line and the rest is parsed as one number. The files therefore need
                        // a fixed column layout.
                        str = str.Substring(min_point_quantity_for_average_signal_power_density);
                        output[i] = Double.Parse(str, provider);
                    }
                    catch
                    {
                        // Any exception, such as a line shorter than the prefix or text that is
                        // not a number, rejects the whole file.
                        input_is_correct = false;
                        mistake_information = "Ошибка при чтении файла " + way_to_theoretical_spectra_file + ". Примененный метод записи и чтения чувствителен к изменениям в файле. Пожалуйста, "
                            + "используйте файлы, сформированные специальной программой, не изменяя их.";
                        return null;
                    }

                }
                // The first point must be at least 1e-6, because it seeds the fill-in loop below.
                if (output[0] < 1e-6)
                {
                    input_is_correct = false;
                    mistake_information = "Уже первая точка теоретического спектра оказалась равна " + output[0];
                    return null;
                }
                // Forward fill: [2e-3, 0, 5e-7, 4e-3] becomes [2e-3, 2e-3, 2e-3, 4e-3].
                for (int i = 1; i < output.Length; i++) if (output[i] < 1e-6) output[i] = output[i - 1];
                return output;
            } //end of public Double[] Theoretical_spectra_reading

            internal partial class Scintillating_source_for_catalogue
			{
                /// <summary>
                /// Describes one source candidate for the catalogue, given by beam, zone and a
                /// point within the zone. The constructor checks these, converts them to a point in
                /// the initial record and then to coordinates, and formats a fixed-width catalogue
                /// line. The zone length of 1800 s, overlap of 300 s, averaging factor of 21 and
                /// the 30 printed in the zone message are used below.
                /// </summary>
                private const double difference_filter_step_by_VS_SA_sec = 1.5;
                private const double averaging_step_by_VS_SA_sec = 0.5;
                private const int quantity_point_in_median_filter_window_by_VS_SA = 3;
                private const double step_for_median_filter_window_creating_by_VS_SA_sec = 10;
                private const double coefficient_near_filtered_sigma_noise_in_case_sigma_count_before_filtration = 2.88;
                private const double lenght_of_zone_which_use_same_sigma_noise_value_sec = 30 * 60;
                private const double lehght_of_adjacent_zone_overlaping_sec = 5 * 60;
                private const int coefficient_of_final_averaging_by_VS_SA_sec = 21;
                private const double coefficient_within_sigma_and_R0 = 0.5;
                private const double max_acceptable_source_lenght_exceeding_sec = 30;

                /// <summary>
                /// Drawing area size; y_screen is used by Y_for_imaging.
                /// </summary>
                private const int x_screen = 1625;
                private const int y_screen = 500;

                /// <summary>
                /// source_is_sucesfully_formed stays true until a check fails.
                /// there_are_problems_with_source can also arrive already true from the caller.
                /// </summary>
                private bool source_is_sucesfully_formed = true, there_are_problems_with_source = false;
                private String name_B1950;
                private Double a_from_observation_sec, d_from_observation_sec;
                private int beam_number, culmination_point_in_initial_record, zone_number;
                private Double culmination_point_in_R, R_norm_on_noise_sigma;
                /// <summary>
                /// Built at the end of the constructor; after an early return it and name_B1950
                /// stay null.
                /// </summary>
                private String catalogue_string;

                /// <summary>
                /// Messages about this source; callers see only the copy from Log_clone.
                /// </summary>
                private List<string> log = new List<string>();

                /// <summary>
                /// The inputs are saved first, so the properties report them even when a check
                /// below fails. Each failed check sets both flags and returns before the
                /// coordinates are computed.
                /// </summary>
                private Scintillating_source_for_catalogue(Current_day current_day, int beam_number_in, Double culmination_point_in_R_in, int zone_number_in,
                    Double R_norm_on_noise_sigma_in, Boolean there_are_problems_with_source_in, List<string> input_log)
                {
                    // input info saving:
                    beam_number = beam_number_in;
                    culmination_point_in_R = culmination_point_in_R_in;
                    zone_number = zone_number_in;
                    R_norm_on_noise_sigma = R_norm_on_noise_sigma_in;
                    there_are_problems_with_source = there_are_problems_with_source_in;

                    // input data correctness check:
                    if (!current_day.Day_is_successfully_read)
                    {
                        source_is_sucesfully_formed = false;
                        there_are_problems_with_source = true;
                        log.Add("Попытка сформировать источник из дня наблюдений " + current_day.Day + " " + current_day.Month + " " + current_day.Year);
                        log.Add("Этот день не считан.");
                        log.Add("Причины: ");
                        foreach (string str in current_day.Log_clone) log.Add(str);
                        return;
                    }
                    // Beams are numbered 1 to 16, and the number also indexes
                    // real_beam_declinations below.
                    if (beam_number <= 0 || beam_number > 16)
                    {
                        source_is_sucesfully_formed = false;
                        there_are_problems_with_source = true;
                        log.Add("Попытка обратиться к лучу номер " + beam_number + ". Лучи нумеруются от 1 до " + 16);
                        return;
                    }
                    if (zone_number <= 0)
                    {
                        source_is_sucesfully_formed = false;
                        there_are_problems_with_source = true;
                        log.Add("Попытка обратиться к зоне номер " + zone_number + ". Зоны нумеруются от 1.");
                        return;
                    }
                    // The point count times Hz_for_spectrum_moving_averaging is treated as
                    // seconds, so that constant acts here as seconds per point.
                    Double file_lenght_in_sec = current_day.Real_point_quantity_in_file * Hz_for_spectrum_moving_averaging;
                    Double file_lenght_in_sec_div_zone_lenght = file_lenght_in_sec / lenght_of_zone_which_use_same_sigma_noise_value_sec;
                    // Overlapping zones add (L - 2) / 3 zones, where L is the record length in
                    // 1800 s units. Example: 5400 s gives L = 3 and ceil(3 + 1/3 + 1/3) = 4 zones.
                    int quantity_zone = (int)Math.Ceiling(file_lenght_in_sec_div_zone_lenght
                        + (file_lenght_in_sec_div_zone_lenght - 2) * 2 * lehght_of_adjacent_zone_overlaping_sec / lenght_of_zone_which_use_same_sigma_noise_value_sec
                        + 1.0 / 3.0);

                    if (zone_number > quantity_zone)
                    {
                        source_is_sucesfully_formed = false;
                        there_are_problems_with_source = true;
                        log.Add("Попытка обратиться к зоне номер " + zone_number);
                        // Prints the zone length constant 30 and a fixed 5 as minutes, plus the
                        // record length in hours.
                        log.Add("При заданной длине зоны " + max_acceptable_source_lenght_exceeding_sec.ToString("f2") + " мин. с перекрытием на "
                            + (5).ToString("f2") + " мин и реальной длине записи "
                            + ((current_day.Real_point_quantity_in_file * Hz_for_spectrum_moving_averaging / 3600).ToString("f2")) + "ч. количество зон составляет "
                            + quantity_zone);
                        return;
                    }
                    // Negative points are rejected here; the upper bound needs the beam
                    // declination and is checked next.
                    if (culmination_point_in_R < 0)
                    {
                        source_is_sucesfully_formed = false;
                        there_are_problems_with_source = true;
                        log.Add("Попытка обратиться к точке зоны номер " + culmination_point_in_R);
                        return;
                    }

                    // Declination in arcseconds, turned into radians with 648000 arcseconds per π.
                    Double declinaion_sec = current_day.real_beam_declinations[beam_number];
                    Double declinaion_radian = declinaion_sec * Math.PI / 648000;
                    // Points per zone: round(1500 * cos(dec) / 21). Example: dec 0 gives 71, and
                    // dec 60° gives round(35.7) = 36.
                    int point_quantity_in_Zone_by_VS_SA = (int)Math.Round(1500 * Math.Cos(declinaion_radian) / coefficient_of_final_averaging_by_VS_SA_sec);
                    if (culmination_point_in_R > point_quantity_in_Zone_by_VS_SA)
                    {
                        source_is_sucesfully_formed = false;
                        there_are_problems_with_source = true;
                        log.Add("Попытка обратиться к точке зоны номер " + culmination_point_in_R + " при длине зоны в " + point_quantity_in_Zone_by_VS_SA + " точек");
                        return;
                    }
                    // R must be positive; it is printed as the last column of the catalogue line.
                    if (R_norm_on_noise_sigma <= 0)
                    {
                        source_is_sucesfully_formed = false;
                        there_are_problems_with_source = true;
                        log.Add("Заявленный уровень R источника в нормировании на сигма составляет " + R_norm_on_noise_sigma);
                        log.Add("Значение должно быть положительным");
                        return;
                    }


                    // Counting point number from begin of file with averaged by 21 sec VelocitySpectraSABuffer:
                    /* 
                     Точка, которую надо найти в исходном файле:
                                                                  
                     VS_SA_point_number =                         
                     = VS_SA_step_from_begin_of_file =            
                     = Zone_cycle_number * point_quantity_in_Zone_by_VS_SA + culmination_point_in_R;

                     Ее абсциссы в исходном файле (которых в 10 раз больше, чем интевалов между ними), неусредненном по 21 сек):
                              
                     Absciss =                                                                       
                     = VS_SA_point_number * coefficient_of_final_averaging_by_VS_SA_sec           
                     + (zone_number - 1) * coefficient_of_final_averaging_by_VS_SA_sec / 2
                     
                      */
                       
                         
                    Double VS_SA_point_number = (zone_number - 1) * point_quantity_in_Zone_by_VS_SA + culmination_point_in_R;
                    // (zone_number - 1) * 21 / 2 uses integer division, so zone 2 adds 10, not
                    // 10.5. Example: zone 2, 71 points per zone and point 10 give 81 * 21 + 10 =
                    // 1711.
                    Double Absciss_in_10sec_flow = VS_SA_point_number * coefficient_of_final_averaging_by_VS_SA_sec
                        + (zone_number - 1) * coefficient_of_final_averaging_by_VS_SA_sec / 2;
                    // Dividing by the seconds per point and by cos(dec) converts the abscissa to a
                    // point index; the cast truncates.
                    culmination_point_in_initial_record = (int)(Absciss_in_10sec_flow / (Hz_for_spectrum_moving_averaging * Math.Cos(declinaion_radian)));


                    // This call writes source_is_sucesfully_formed directly through its out
                    // parameter, so a failure here clears the flag.
                    Astrometry.Coordinates_from_apparent_culmination_moment(culmination_point_in_initial_record, Hz_for_spectrum_moving_averaging, current_day.Year,
                        Settings.coordinate_year, declinaion_sec,
                        current_day.Begin_in_star_time_sec,
                        out a_from_observation_sec, out d_from_observation_sec, out source_is_sucesfully_formed, out string mistake_information);

                    if (!source_is_sucesfully_formed)
                    {
                        there_are_problems_with_source = true;
                        log.Add("При попытке рассчитать координаты по точке кульминации в исходном файле " + culmination_point_in_initial_record
                            + " произошла ошибка: ");
                        log.Add(mistake_information);
                        return;
                    }

                    // Catalogue string forming:
                    Astrometry.Coordinate_reduction(a_from_observation_sec, out double gB, out double rM, out double rS);
                    // Right ascension is split into three integer parts. The name takes the first
                    // two as "B" plus two digits each, with a fixed "+" before the declination
                    // part.
                    name_B1950 = "B" + ((int)gB).ToString("d2") + ((int)rM).ToString("d2") + "+";
                    catalogue_string = ((int)gB).ToString("d2") + " " + ((int)rM).ToString("d2") + " " + ((int)rS).ToString("d2") + "   ";
                    Astrometry.Coordinate_reduction(d_from_observation_sec, out gB, out rM, out rS);
                    // The last name digit is floor(second part / 6); example: 47 gives 7.
                    name_B1950 = name_B1950 + ((int)gB).ToString("d2") + ((int)(Math.Floor(rM / 6.0))).ToString("d1");
                    // Column order: name, right ascension triple, declination triple, then the
                    // beam, point, zone, initial point and R columns below, separated by fixed
                    // blocks of spaces.
                    catalogue_string = name_B1950 + "   " + catalogue_string + ((int)gB).ToString("d2") + " "
                    + ((int)rM).ToString("d2") + " " + ((int)rS).ToString("d2") + "   ";
                    catalogue_string = catalogue_string + beam_number.ToString("d2") + "                 ";
                    // Width is ceil(log10(points per zone)). Example: 71 points gives 2 digits, so
                    // point 5 prints as "05". Longer numbers still print in full.
                    int formater_lenth = (int)Math.Ceiling(Math.Log10(point_quantity_in_Zone_by_VS_SA));
                    catalogue_string = catalogue_string + ((int)Math.Round(culmination_point_in_R)).ToString("d" + formater_lenth) + "                       ";
                    formater_lenth = (int)Math.Ceiling(Math.Log10(quantity_zone));
                    catalogue_string = catalogue_string + zone_number.ToString("d" + formater_lenth) + "                 ";
                    // ceil(log10(864000)) is 6, so the initial record point takes at least six
                    // digits.
                    formater_lenth = (int)Math.Ceiling(Math.Log10(864000.0));
                    catalogue_string = catalogue_string + culmination_point_in_initial_record.ToString("d" + formater_lenth) 
                        + "                               ";
                    // R with three decimals closes the line.
                    catalogue_string = catalogue_string + R_norm_on_noise_sigma.ToString("f3");
					// The caller's log is copied only for problem sources. The catch ignores any
					// exception from the copy, such as a null input_log, which foreach would
					// reject.
					if (there_are_problems_with_source)
					{
                        try
                        {
                            foreach (string str in input_log) log.Add(str);
                        }
						catch { }
                    }
                }//end of constructor

                /// <summary>
                /// Read-only access; every value is fixed by the constructor.
                /// </summary>
                internal bool Source_is_sucesfully_formed
				{
                    get { return source_is_sucesfully_formed; }
				}

                internal bool There_are_problems_with_source
                {
                    get { return there_are_problems_with_source; }
                }

                internal String Name_B1950
                {
                    get { return name_B1950; }
                }
                internal Double A_from_observation_sec
                {
                    get { return a_from_observation_sec; }
                }

                internal Double D_from_observation_sec
                {
                    get { return d_from_observation_sec; }
                }

                internal int Beam_number
                {
                    get { return beam_number; }
                }
                internal Double Culmination_point_in_R
                {
                    get { return culmination_point_in_R; }
                }

                internal int Culmination_point_in_initial_record
                {
                    get { return culmination_point_in_initial_record; }
                }

                internal int Zone_number
                {
                    get { return zone_number; }
                }

                internal Double R_Norm_on_noise_sigma
                {
                    get { return R_norm_on_noise_sigma; }
                }

                internal String Catalogue_string
                {
                    get { return catalogue_string; }
                }

                /// <summary>
                /// Returns a new array on each call, so callers cannot change the internal list.
                /// </summary>
                internal string[] Log_clone
                {
                    get { return log.ToArray(); }
                }

                /// <summary>
                /// Flips a y value so it counts from the bottom of a 500-pixel-high area; example:
                /// 120 becomes 380.
                /// </summary>
                private static int Y_for_imaging(int my_y)
				{
                    return y_screen - my_y;
                }
            }//end of Scintillating_source_for_catalogue
        }//end of Scintillating_source
    }//end of public partial class Form1
}//end of namespace bsaips
