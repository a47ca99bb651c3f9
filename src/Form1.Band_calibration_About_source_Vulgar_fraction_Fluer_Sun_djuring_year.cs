/*
 * Calibrates single receiver bands against catalogue radio sources and supplies several helper
 * types used elsewhere in Form1. Band_calibration loads the band's calibration sources and cuts
 * each one out of the day's observation file as a Scintillating_source. It measures each source's
 * flux in ADC units and divides the catalogue flux by it, then combines these Jy-per-ADC ratios
 * and caches the result per band for the current observation date. Source_print_static writes a
 * text report of one cut source, optionally called during calibration. The remaining types parse
 * correction-table lines and flare records, reduce fractions by prime factorization, and build a
 * day-by-day table of solar coordinates from monthly text files.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.IO;
using System.Globalization;

namespace bsaips
{
    public partial class Form1 : Form
    {
        internal partial class Band_calibration_by_sources
        {
            /// <summary>
            /// Cache of Jy-per-ADC ratios with one slot per band, indexed by band.index, null until
            /// Band_calibration has computed that band. It is valid only for the date in
            /// Jan_in_ADC_date: Band_calibration throws the whole array away when called with
            /// another date, so a ratio from one day is never reused on another. Being static, it
            /// is shared by every caller in the process.
            /// </summary>
            private static double?[] Jan_in_ADC_per_band = new double?[BSA_parameters.full_band_quantity];
            /// <summary>
            /// Starts as default(DateTime), so the first call with any ordinary observation date
            /// clears and re-dates the cache.
            /// </summary>
            private static DateTime Jan_in_ADC_date; // дата наблюдений, за которую вычислены отношения Jan_in_ADC_per_band

            /// <summary>
            /// One parsed line of a correction table: a declination in degrees followed by one
            /// correction per band of a beam, separated by spaces or tabs.
            /// </summary>
            internal struct Correction_string
            {
                /// <summary>
                /// The first number times 3600, i.e. the declination in arcseconds: "45.5" gives
                /// 163800.
                /// </summary>
                internal readonly double declination_current_yer_sec;
                double[] corrections;
                /// <summary>
                /// The first number truncated toward zero by the int cast, so 45.5 gives 45 and
                /// -12.7 gives -12.
                /// </summary>
                internal readonly int degrees;
                /// <summary>
                /// input_is_correct becomes false for a null line, for fewer than
                /// band_quantity_in_one_beam + 1 tokens, or for any token that fails to parse;
                /// tokens beyond that count are ignored. Fields are zeroed first so the struct is
                /// usable after a failure, but a parse that fails midway keeps the values already
                /// read.
                /// </summary>
                internal Correction_string(string s, out bool input_is_correct)
                {
                    input_is_correct = true;

                    this.corrections = new double[BSA_parameters.band_quantity_in_one_beam];
                    this.declination_current_yer_sec = 0;
                    this.degrees = 0;

                    if (s == null) { input_is_correct = false; return; }
                    char[] ss = new char[] { ' ', '\t' };
                    string[] mas = s.Split(ss, StringSplitOptions.RemoveEmptyEntries);
                    if (mas.Length < BSA_parameters.band_quantity_in_one_beam + 1) { input_is_correct = false; return; }

                    // Parsing does not depend on the machine's regional settings and reads a dot
                    // as the decimal separator.
                    NumberFormatInfo provider = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                    provider.NumberDecimalSeparator = ".";
                    try
                    {
                        double d = double.Parse(mas[0], provider);
                        this.degrees = (int)d;
                        this.declination_current_yer_sec = 3600.0 * d;
                        // Token i + 1 holds the correction of band i + 1, so corrections[0]
                        // belongs to band 1.
                        for (int i = 0; i < this.corrections.Length; i++)
                            this.corrections[i] = double.Parse(mas[i + 1], provider);
                    }
                    catch
                    {
                        input_is_correct = false; return;
                    }
                }

                /// <summary>
                /// band_number is 1-based: band 1 reads corrections[0]. Zero, or a number above
                /// band_quantity_in_one_beam, throws IndexOutOfRangeException.
                /// </summary>
                internal double Return_correction_by_band_number(int band_number)
                {
                    return this.corrections[band_number - 1];
                }
            }

            /// <summary>
            /// Pairs one band with the list of calibration sources chosen for it; the list is
            /// stored by reference and stays mutable.
            /// </summary>
            internal struct Calibration_list_by_bands_item
            {
                internal readonly BSA_parameters.BSA3_band band;
                internal List<Source.Source_workpiece> sources;
                internal Calibration_list_by_bands_item(BSA_parameters.BSA3_band band_in,
                                                        List<Source.Source_workpiece> sources_in)
                {
                    this.band = band_in;
                    this.sources = sources_in;
                }
            }

            /// <summary>
            /// Rewrites the file at way with a report on one cut source: names, culmination
            /// indices, catalogue and observed coordinates, signal statistics, averaging windows
            /// and finally the raw signal, one value per line. general_or_add_band_set picks which
            /// of the source's two parallel value sets is reported; each value below is first read
            /// from the general set and replaced when add_band_set is requested. name is the label
            /// written on the first line.
            /// </summary>
            internal static void Source_print_static(Source.General_or_add_band_set general_or_add_band_set,
                Scintillating_source source, string way, string name)
            {

                // File.Delete does nothing when the file does not exist, so the writer always
                // starts from an empty file either way.
                File.Delete(way);
                StreamWriter SW = new StreamWriter(way);

                string name_in_2000_coordinate_system = "";
                // When the caller's label differs from the B1950 name, the B1950 name is appended
                // in parentheses so both appear.
                if (name != source.Name_B1950)
                    name_in_2000_coordinate_system = " (" + source.Name_B1950 + ")";
                SW.WriteLine("The source_workpiece: " + name + name_in_2000_coordinate_system);
                SW.WriteLine("The general file: " + source.general_file_name);
                if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    SW.WriteLine(source.General_band_set_inscription);
                else
                    SW.WriteLine(source.Add_band_set_inscription);
                int culmination_number =
                   source.Culmination_number_in_full_record;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    culmination_number = source.Culmination_number_in_full_record_in_add_band_set;
                SW.WriteLine("The culmination point number in the observation file: " +
                    culmination_number);


                SW.WriteLine("The coordinates for " + Settings.coordinate_year);
                SW.WriteLine("The right acsention: ");

                int h, m;
                int s;
                // Each coordinate in seconds goes through Astrometry.Coordinate_reduction and is
                // printed as three two-digit integers separated by spaces.
                Astrometry.Coordinate_reduction(source.A_from_catalogues_sec, out h, out m, out s);
                SW.WriteLine("From the file 'sources.txt': "
                    + h.ToString("d2") + " " + m.ToString("d2") + " " + s.ToString("d2"));
                // Printing the observed right ascension next to the catalogue one shows how far
                // the apparent culmination lies from the catalogue position.
                Astrometry.Coordinate_reduction(source.A_from_observation_sec, out h, out m, out s);
                SW.WriteLine("From an apparent culmination point (maybe it was moved by the ionosphere): "
                    + h.ToString("d2") + " " + m.ToString("d2") + " " + s.ToString("d2"));
                Astrometry.Coordinate_reduction(source.D_from_catalogues_sec, out h, out m, out s);
                SW.WriteLine("The declination_current_yer_sec: "
                    + h.ToString("d2") + " " + m.ToString("d2") + " " + s.ToString("d2"));



                // The signal at culmination is rebuilt as flux plus zero level. Lifted nullable
                // addition yields null if either part is null, and then the file says "not
                // counted" and the whole statistics block below is skipped.
                double? processed_signal = source.Flux_ADC_in_general_band_set +
                    source.Zero_level_value_in_source_max_ADC_in_general_band_set;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    processed_signal = source.Flux_ADC_in_add_band_set +
                        source.Zero_level_value_in_source_max_ADC_in_add_band_set;
                string processed_signal_in_max_string = processed_signal.ToString();
                if (!processed_signal.HasValue)
                    processed_signal_in_max_string = "not counted";
                SW.WriteLine("The processed_signal value in the culmination point: " + processed_signal_in_max_string);
                if(processed_signal.HasValue)
                {
                    
                    double? zero_level = source.Zero_level_value_in_source_max_ADC_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        zero_level = source.Zero_level_value_in_source_max_ADC_in_add_band_set;
                    SW.WriteLine("The zero level in the culmination point: " + 
                        zero_level);

                    double? flux = source.Flux_ADC_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        flux = source.Flux_ADC_in_add_band_set;
                    SW.WriteLine("So the flux density (ADC): " + flux);


                    double? sigma = source.Sigma_ADC_in_culmination_point_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        sigma = source.Sigma_ADC_in_culmination_point_in_add_band_set;
                    SW.WriteLine("The processed_signal standard deviation in the culmination point: " +
                        sigma);

                    sigma = source.Sigma_ADC_in_left_zero_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        sigma = source.Sigma_ADC_in_left_zero_in_add_band_set;
                    SW.WriteLine("The processed_signal standard deviation in the left zero point: " +
                        sigma);


                    sigma = source.Sigma_ADC_in_right_zero_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        sigma = source.Sigma_ADC_in_right_zero_in_add_band_set;
                    SW.WriteLine("The processed_signal standard deviation in the right zero point: " +
                        sigma);
                }
                
                
                

                


                SW.WriteLine("The general point general_beam_bands_numbers in the cutting fragment: ");


                
                // These indices count points in the cut fragment, unlike the culmination number
                // printed earlier, which counts points in the full record.
                int central_number = source.Culmination_number_in_cutting_record;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    central_number = source.Culmination_number_in_cutting_record_in_add_band_set;
                SW.WriteLine("The culmination point number: " + central_number);
                

                // n is the half-width in points of the averaging window: step_d_sec divided by
                // twice the point duration, truncated. The report gives the window as
                // central_number - n to central_number + n.
                int n = (int)(step_d_sec / (source.sec_in_one_point * 2.0));
                SW.WriteLine("About the culmination point the averaging processed_signal for the flux density estimate and the standard deviation count were from "
                    + (central_number - n) + "-th point to " + (central_number + n) + "-th point");

                int left_number = source.Left_zero_number_in_cutting_record;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    left_number = source.Left_zero_number_in_cutting_record_in_add_band_set;
                SW.WriteLine("The left zero point number: " + left_number );
                

                // Zero-point windows span 30 seconds: with sec_in_one_point = 0.1, n = (int)(30 /
                // 0.2) = 150, so a left zero at point 1000 is reported as averaged over points 850
                // to 1150. The same n serves the right zero.
                n = (int)(30.0 / (source.sec_in_one_point * 2.0));
                SW.WriteLine("About the left zero point the averaging processed_signal for the flux density estimate and the standard deviation count were from "
                    + (left_number - n) + "-th point to " + (left_number + n) + "-th point");

                int right_number = source.Right_zero_number_in_cutting_record;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    right_number = source.Right_zero_number_in_cutting_record_in_add_band_set;
                SW.WriteLine( "The right zero point number: " + right_number );
                

                SW.WriteLine("About the right zero point the averaging processed_signal for the flux density estimate and the standard deviation count were from "
                    + (right_number - n) + "-th point to " + (right_number + n) + "-th point");
                

                // The general set is read through the source's indexer for Signal_lenght points,
                // the additional set through a cloned array; values use default formatting.
                if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    for (int i = 0; i < source.Signal_lenght; i++)
                        SW.WriteLine(source[i]);
                else 
                {
                    double[] init_sig =
                        source.Initial_signal_in_add_band_set_clone();
                    foreach (double value in init_sig)
                        SW.WriteLine(value);
                }
                SW.Close();
            }

            /// <summary>
            /// Finds the Jy-per-ADC ratio of one band for one observation date. It loads the band's
            /// calibration sources, returns the cached ratio if the band was already done that day,
            /// and otherwise measures every source and combines the ratios. sources is returned
            /// whenever loading succeeded, cache hits included. input_is_correct false means no
            /// ratio was found. there_are_problems can be true alongside a valid ratio when only
            /// some sources failed. log gathers messages, including the logs of the called methods.
            /// </summary>
            internal static void Band_calibration(List<Current_hour> current_hours, 
                string way_to_obserwation_file_directory,
                DateTime observation_date,
                BSA_parameters.BSA3_band band,
                bool calibration_source_growing, bool calibration_source_print,                
                string way_to_pictures_directory,
                out double Jan_in_ADC, out List<Source.Source_workpiece> sources, 
                out bool input_is_correct, out bool there_are_problems, out List<string> log)
            {
                // All outputs are set first so every early return leaves defined values: ratio 0,
                // sources null, an empty log.
                there_are_problems = false;
                log = new List<string>();
                sources = null;
                Jan_in_ADC = 0;
                // The band numbered one past the per-beam count is the summed band; it is rejected
                // because each real band must be calibrated on its own.
                if (band.band_number == BSA_parameters.band_quantity_in_one_beam + 1)
                {
                    input_is_correct = false; there_are_problems = true;
                    log.Add("Нельзя откалибровать 'суммарную' (т.е. 7-ю для коротких данных и 33-ю для длинных) полосу. Вызывайте метод отдельно для каждой полосы."); return;
                }
                // A zero modul_number marks a band structure that was never filled in.
                if (band.modul_number == 0)
                {
                    input_is_correct = false; there_are_problems = true;
                    log.Add("Методу передана несформированная полоса"); return;
                }

                string diagnostic;
                // input_is_correct comes from the source loader here; after a successful load it
                // stays true unless no source yields a ratio.
                sources = Calibration_sources_for_this_bands(band, out input_is_correct, out diagnostic);
                if (!input_is_correct)
                {
                    there_are_problems = true;
                    log.Add("Произошла ошибка при попытке считать список источников, по которым калибруется полоса со следующими параметрами:");
                    log.Add(band.inscription);
                    log.Add("Вид ошибки:");
                    log.Add(diagnostic);
                    return;
                }
                if (sources == null || sources.Count == 0) 
                { 
                    input_is_correct = false; 
                    there_are_problems = true; 
                    log.Add("Не найдено калибровочных источников для полосы со следующими параметрами:");
                    log.Add(band.inscription);
                    return;
                }

                // Only the date parts are compared, so calls for different times of the same day
                // share the cache.
                if (Jan_in_ADC_date != observation_date.Date)
                {
                    Jan_in_ADC_per_band = new double?[BSA_parameters.full_band_quantity];
                    Jan_in_ADC_date = observation_date.Date;
                }
                // A cache hit returns before any file is read, so drawing and printing are not
                // repeated for a band already calibrated that day.
                if(Jan_in_ADC_per_band[band.index] != null)
                {
                    Jan_in_ADC = (double)Jan_in_ADC_per_band[band.index];
                    return;
                }

                List<string> log_2;
                List<double> Jans = new List<double>();
                for (int i =0; i < sources.Count; i++)
                {
                    // Only the band under calibration is passed as the additive band set, so the
                    // cut signal holds just this band.
                    List<BSA_parameters.BSA3_band> potrtion_of_additive_bands
                             = new List<BSA_parameters.BSA3_band>();
                    potrtion_of_additive_bands.Add(band);

                    //Не обязательно, но надо почитать весь файл, поэтому отключаю ограничения
                    List<BSA_parameters.BSA3_band> portion_of_bands_for_restriction = null;

                    Scintillating_source scin = new Scintillating_source
                                            (way_to_obserwation_file_directory,
                                            observation_date, current_hours,
                                            sources[i].A_h * 3600.0 + sources[i].A_m * step_d_sec + sources[i].A_s,
                                            sources[i].D_degrees * 3600.0 + sources[i].D_min * step_d_sec + sources[i].D_s,
                                            potrtion_of_additive_bands, portion_of_bands_for_restriction, 
                                            Source.Svertka_regime.initial_signal, //Для считывания "чистого сигнала"
                                            Settings.median_filter_is_needed);

                    // A source that could not be cut, or was cut with problems, is logged and
                    // skipped; the loop carries on so the remaining sources can still give a
                    // ratio.
                    if (!scin.Source_is_cutted_from_general_band_set)
                    {
                        there_are_problems = true;
                        log.Add("Калибровочный источник " + sources[i].Name + " не удалось вырезать из полосы с параметрами ");
                        log.Add(band.inscription);
                        log.Add("Из файла " + scin.general_file_name + " за " + scin.observation_datetime_msk.ToLongDateString());
                        log.AddRange(scin.Log_clone);
                        continue;
                    }
                    else if (scin.There_are_problems_in_general_band_set)
                    {
                        there_are_problems = true;
                        log.Add("При вырезании калибровочного источника " + sources[i].Name + " из полосы с параметрами ");
                        log.Add(band.inscription);
                        log.Add("Из файла " + scin.general_file_name + " за " + scin.observation_datetime_msk.ToLongDateString());
                        log.Add("возникли проблемы:");                        
                        log.AddRange(scin.Log_clone);
                        continue;
                    }

                    // Drawing problems are logged, but the source still contributes its ratio.
                    if (calibration_source_growing)
                    {
                        bool problems;
                        Calibration_source_drowing(scin, sources[i].Name, way_to_pictures_directory,
                            out problems, out log_2);
                        if (problems)
                        {
                            there_are_problems = true;
                            log.Add("При рисовании калибровочного источка " + sources[i].Name
                                + " за " + scin.observation_datetime_msk.ToLongDateString() + " возникли проблемы:");
                            log.AddRange(log_2);
                            log.Add("");
                        }
                    }

                    //Считывает только источники для общего набора полос
                    if(calibration_source_print)
                        Source_print_static(Source.General_or_add_band_set.general_band_set,
                            scin, way_to_pictures_directory + Path.DirectorySeparatorChar +
                            scin.Name_B1950 + "_" + Servis.Date_for_print(observation_date) + ".txt",
                            scin.Name_B1950);

                    bool completed;
                    // Flux is counted only in the general band set, which is where this band was
                    // placed above.
                    scin.Count_flux_ADC_and_sigma(Source.General_or_add_band_set.general_band_set,
                        out completed, out log_2);
                    

                    if (!completed)
                    {
                        there_are_problems = true;
                        log.Add("Не удалось вычислить плотность потока в АЦП калибровочного источка " + sources[i].Name
                            + " за " + scin.observation_datetime_msk.ToLongDateString());
                        log.AddRange(log_2);
                        log.Add("");
                        continue;
                    }

                    // The ratio is catalogue flux over measured ADC flux, in Jy per ADC unit: 10
                    // Jy over 2000 ADC gives 0.005. The cast expects a completed count to have set
                    // Flux_ADC_in_general_band_set.
                    Jans.Add(sources[i].flux / (double)scin.Flux_ADC_in_general_band_set);
                }

                // Failure is not cached, so the next call for the same band and date tries all
                // sources again.
                if(Jans.Count == 0)
                { 
                    input_is_correct = false; there_are_problems = true; 
                    log.Add("Ни для одного источника полосы не удалось определить отношение АЦП/Ян"); 
                    return;
                }

                // One ratio is used as is, two are averaged, three or four give the median. Five
                // or more give the mean of the ratios within a factor of 1.5 of the median.
                // Example: 1.0, 1.1, 1.2, 1.3, 5.0 has median 1.2; 5.0 / 1.2 ≈ 4.17 exceeds 1.5
                // and is dropped, so the result is (1.0 + 1.1 + 1.2 + 1.3) / 4 = 1.15.
                if (Jans.Count == 1) Jan_in_ADC = Jans[0];
                else if(Jans.Count == 2) Jan_in_ADC = (Jans[0] + Jans[1])/2.0;
                else 
                {
                    double? Jan_in_ADC_2 = Data_processing.Median(Jans.ToArray());
                    Jan_in_ADC = (double)Jan_in_ADC_2;
                    if (Jans.Count >= 5)
                    {
                        double temp = 0;
                        int number = 0;
                        for(int i = 0; i < Jans.Count; i++)
                        {
                            // The two ratio tests keep values in the range from median / 1.5 to
                            // median × 1.5, a window symmetric on a logarithmic scale; a value
                            // exactly 1.5 times off is kept.
                            if (Jans[i] / Jan_in_ADC_2 > 1.5) continue;
                            if (Jan_in_ADC_2 / Jans[i] > 1.5) continue;
                            temp += Jans[i];
                            number++;
                        }
                        // If no ratio passes, the median set above stays as the result.
                        if (number > 0) Jan_in_ADC = temp / number;
                    }
                }

                // Reached only on success, so only a valid ratio is ever cached.
                Jan_in_ADC_per_band[band.index] = Jan_in_ADC;
            }
            
        }

        /// <summary>
        /// Holds a name and a list of free-text lines about it; the list starts empty.
        /// </summary>
        internal class About_source
        {
            internal string name;
            internal List<string> information;
            internal About_source(string name_in)
            {
                this.name = name_in;
                this.information = new List<string>();
            }
        }

        /// <summary>
        /// A fraction stored in sign-and-magnitude form: numerator and denominator are non-negative
        /// and the sign is kept apart. The constructor reduces the fraction through prime
        /// factorization. It is private, so instances come only from inside the struct, while the
        /// static prime helpers work on their own.
        /// </summary>
        internal struct Vulgar_fraction
        {
            internal enum Sign { Plus, Minus }
            internal readonly int numerator;
            internal readonly int denominator;
            internal readonly Sign sign;
            /// <summary>
            /// A zero denominator leaves all fields at 0 and Plus and marks the input incorrect.
            /// The sign is Minus when exactly one input is negative, so -3/-6 is positive. The
            /// remaining magnitudes take one of three paths: numerator 1, a whole quotient, or
            /// cancelling common prime factors.
            /// </summary>
            private Vulgar_fraction(int numerator_in, int denominator_in, out bool input_is_correct, out string mistake_information)
            {
                input_is_correct = true;
                mistake_information = "";
                this.numerator = 0;
                this.denominator = 0;
                this.sign = Sign.Plus;

                if(denominator_in == 0)
                {
                    input_is_correct = false;
                    mistake_information = "Знаменатель дроби не может быть равен нулю";
                    return;
                }

                if (numerator_in < 0 || denominator_in < 0)
                {
                    if ((numerator_in < 0) != (denominator_in < 0))
                        sign = Sign.Minus;
                    // Math.Abs throws OverflowException for int.MinValue.
                    numerator_in = Math.Abs(numerator_in);
                    denominator_in = Math.Abs(denominator_in);
                }

                // A numerator of 1 cannot be reduced further, so 1/8 is stored as it stands.
                if (numerator_in == 1)
                {
                    this.numerator = numerator_in;
                    this.denominator = denominator_in;
                    return;
                }

                int rem;
                // A zero remainder means the fraction is whole: 12/4 becomes 3/1, and 0/5 becomes
                // 0/1.
                Math.DivRem(numerator_in, denominator_in, out rem);
                if (rem == 0)
                {
                    this.numerator = numerator_in / denominator_in;
                    this.denominator = 1;
                    return;
                }

                List<int> numerator_factors = Factorization(numerator_in, true);
                List<int> denominator_factors = Factorization(denominator_in, true);

                // Equal prime factors are cancelled in pairs. Both lists are ascending, since
                // Factorization finds the smallest factor first; the inner break when a
                // denominator factor exceeds the numerator factor relies on that order. After a
                // removal, i-- plus the break revisits the same index, which now holds the next
                // factor. Trace 6/4: [2,3] against [2,2] cancels the 2s, leaving [3] against [2],
                // so 3/2.
                for (int i = 0; i < numerator_factors.Count; i++)
                    for (int j = 0; j < denominator_factors.Count; j++)
                    {
                        if (numerator_factors[i] == denominator_factors[j])
                        {
                            numerator_factors.RemoveAt(i);
                            denominator_factors.RemoveAt(j);
                            i--;
                            break;
                        }
                        if (denominator_factors[j] > numerator_factors[i])
                            break;
                    }

                // The remaining factors are multiplied back; an emptied list gives 1, so 2/6 ends
                // as [] over [3], i.e. 1/3.
                this.numerator = 1;
                foreach (int nn in numerator_factors)
                    this.numerator *= nn;

                this.denominator = 1;
                foreach (int nn in denominator_factors)
                    this.denominator *= nn;
            }
            /// <summary>
            /// Trial division by the primes in the collection, which must be ascending. It returns
            /// true once a prime's square exceeds the number, which proves primality. It returns
            /// false with there_is_result true when a prime divides the number, giving that factor
            /// and its index, or when the number is below 2. there_is_result false means the
            /// collection ran out before reaching the square root. With {2,3}: 7 is prime, 9 has
            /// factor 3, 25 is undecided.
            /// </summary>
            internal static bool Number_is_simple_only_from_collection(int number,
                List<int> simple_number_collection,
                out bool there_is_result,
                out int? first_prime_factor, out int? first_prime_factor_index)
            {
                there_is_result = true;
                first_prime_factor = null;
                first_prime_factor_index = null;

                // The sign is dropped, so -15 is tested as 15.
                number = Math.Abs(number);
                if (number < 2) return false;

                // A null collection is replaced by a local empty list, so any number from 2 up
                // comes back undecided.
                if (simple_number_collection == null)
                    simple_number_collection = new List<int>();


                for (int i = 0; i < simple_number_collection.Count; i++)
                {
                    // The square test comes before division: with {2}, 2 is prime since 4 > 2,
                    // while 4 finds factor 2.
                    if (Math.Pow(simple_number_collection[i], 2) > number)
                    {
                        return true;
                    }
                    int rem;
                    Math.DivRem(number, simple_number_collection[i], out rem);
                    if (rem == 0)
                    {
                        first_prime_factor = simple_number_collection[i];
                        first_prime_factor_index = i;
                        return false;
                    }
                }
                there_is_result = false;
                return false;
            }
            /// <summary>
            /// Decides primality, growing the shared collection when the stored primes cannot
            /// decide it. Candidates are the last prime plus 2, 4, and so on. A candidate the
            /// collection proves prime is appended, then tested as a divisor and by its square.
            /// Trace 49 with {2,3}: undecided; 5 is appended, does not divide, 25 ≤ 49; 7 is
            /// appended and divides, so factor 7 at index 3 and false. Because the caller's list
            /// grows, later calls reuse these primes.
            /// </summary>
            internal static bool Number_is_simple(int number,
                List<int> simple_number_collection,
                out int? first_prime_factor, out int? first_prime_factor_index)
            {
                bool there_is_result;
                bool result = Number_is_simple_only_from_collection(number,
                    simple_number_collection, out there_is_result,
                    out first_prime_factor, out first_prime_factor_index);
                if (there_is_result)
                    return result;

                // Gives up and returns false when no prime turns up within 10000 of the last one.
                for (int n = 2; n < 10000; n = n + 2)
                {

                    // The last element is the largest prime found so far; reading it on each pass
                    // picks up a prime just appended.
                    int last_prime_number = simple_number_collection[simple_number_collection.Count - 1];
                    int new_number = last_prime_number + n;
                    result = Number_is_simple_only_from_collection(new_number, simple_number_collection, out there_is_result,
                        out first_prime_factor, out first_prime_factor_index);
                    if (result)
                    {
                        simple_number_collection.Add(new_number); //это не обязательно с точки зрения решения нашей задачи, просто информация получена по максимуму
                        int rem;
                        Math.DivRem(number, new_number, out rem);
                        if (rem == 0)
                        {
                            first_prime_factor = new_number;
                            first_prime_factor_index = simple_number_collection.Count - 1;
                            return false;
                        }
                        if (new_number * new_number > number)
                            return true;
                        // Resetting n makes the next pass, after n += 2, start at the newly added
                        // prime plus 2.
                        n = 0;
                    }
                }
                return false;
            }
            /// <summary>
            /// Returns the prime factors of |number| in ascending order: with repetition 12 gives
            /// 2, 2, 3, without it 2, 3. 0 and 1 give an empty list, 2 and 3 give themselves. The
            /// prime collection starts as {2, 3} and is kept across steps, so primes found for one
            /// quotient are reused for the next.
            /// </summary>
            internal static List<int> Factorization(int number, bool repetition)
            {
                List<int> factors = new List<int>();
                number = Math.Abs(number);
                if (number < 2) return factors;
                if (number < 4)
                {
                    factors.Add(number);
                    return factors;
                }
                int? first_prime_factor, first_prime_factor_index;
                List<int> simple_number_collection = new List<int> { 2, 3 };
                bool result = Number_is_simple(number, simple_number_collection,
                    out first_prime_factor, out first_prime_factor_index);
                if (result)
                {
                    factors.Add(number);
                    return factors;
                }

                // The smallest prime factor is recorded first. Each pass divides it out and tests
                // the quotient: a prime quotient is the last factor and ends the loop, otherwise
                // its smallest prime factor is recorded and divided out next. Trace 12: factor 2,
                // quotient 6 gives 2, quotient 3 is prime, result [2,2,3].
                factors.Add((int)first_prime_factor);
                int l = number;
                // Each pass removes one prime factor, and a positive int has at most 30 of them.
                for (int i = 0; i < 10000; i++)
                {
                    int num = (int)first_prime_factor;
                    l = l / num;
                    result = Number_is_simple(l, simple_number_collection,
                        out first_prime_factor, out first_prime_factor_index);
                    num = result ? l : (int)first_prime_factor;
                    {
                        if (repetition)
                        {
                            factors.Add(num);
                        }
                        else
                        {
                            // Without repetition a factor already in the list is not added again,
                            // keeping each prime once.
                            bool there_is = false;
                            foreach (int nn in factors)
                                if (nn == num) { there_is = true; break; }
                            if (!there_is)
                                factors.Add(num);
                        }
                    }
                    if (result)
                        return factors;
                }
                return factors;
            }
        }

        /// <summary>
        /// One flare record parsed from a line split on spaces, tabs and colons. Field 0 is
        /// ignored, fields 1 to 3 are day, month and year, field 4 is the class, and fields 5 to 7
        /// are hour, minute and second; the colon separator splits "12:30:05" into three fields.
        /// average_velosity and the two velocity lists start empty and are not filled by the
        /// constructor.
        /// </summary>
        internal struct Fluer
        {
            internal readonly string fluer_class;
            internal readonly DateTime Fluer_datetime_msk;
            internal double average_velosity;
            internal List<double> velocities_outrunning;
            internal List<double> velocities_outrunning_less_80_degrees;
            /// <summary>
            /// Any failure inside the try is caught and reported only through input_is_correct
            /// false. This covers a null line, too few fields, a non-numeric field or an impossible
            /// date. Fields assigned before the failure, such as fluer_class, keep their values.
            /// </summary>
            internal Fluer(string fluer_workpiece_string, out bool input_is_correct)
            {
                input_is_correct = true;
                this.fluer_class = "";
                this.Fluer_datetime_msk = new DateTime();
                this.average_velosity = 0;
                velocities_outrunning = new List<double>();
                velocities_outrunning_less_80_degrees = new List<double>();
                try
                {
                    char[] ss = new char[] { ' ', '\t', ':' };

                    string[] mas = fluer_workpiece_string.Split(ss, StringSplitOptions.RemoveEmptyEntries);
                    fluer_class = mas[4];
                    // A first letter of х, м or с in either case becomes the uppercase letter X, M
                    // or C and the rest is kept, so "м1.2" becomes "M1.2".
                    if (fluer_class[0] == 'х' || fluer_class[0] == 'Х')
                    {
                        string st = fluer_class.Substring(1);
                        fluer_class = 'X' + st;
                    }
                    if (fluer_class[0] == 'м' || fluer_class[0] == 'М')
                    {
                        string st = fluer_class.Substring(1);
                        fluer_class = 'M' + st;
                    }
                    if (fluer_class[0] == 'с' || fluer_class[0] == 'С')
                    {
                        string st = fluer_class.Substring(1);
                        fluer_class = 'C' + st;
                    }


                    int day = int.Parse(mas[1]);
                    int month = int.Parse(mas[2]);
                    int year = int.Parse(mas[3]);
                    // Two-digit years are moved into the 2000s, 11 becoming 2011; the time is
                    // taken as written, with no conversion.
                    if (year < 2000) year = year + 2000;
                    int hour = int.Parse(mas[5]);
                    int minute = int.Parse(mas[6]);
                    int second = int.Parse(mas[7]);
                    Fluer_datetime_msk = new DateTime(year, month, day, hour, minute, second);
                }

                catch
                {
                    input_is_correct = false;
                }
            }
        }

        /// <summary>
        /// Daily solar right ascension in hours and declination in degrees, read from monthly text
        /// files. One constructor keeps the rows of a given year; the other takes every file and
        /// puts all dates in the year 2000. Solar_coordinates_from_date looks rows up by month and
        /// day only.
        /// </summary>
        internal class Sun_djuring_year
        {
            internal class Solar_coordinates_in_this_day
            {
                internal readonly DateTime date;
                internal readonly double a_Sun_h; //В часах
                internal readonly double d_Sun_g; //В градусах
                internal Solar_coordinates_in_this_day(DateTime date_in, double a_Sun_in, double d_Sun_in)
                {
                    this.date = date_in;
                    this.a_Sun_h = a_Sun_in;
                    this.d_Sun_g = d_Sun_in;
                }
            }
            /// <summary>
            /// Two-digit and four-digit forms of the requested year; both stay 0 after the
            /// year-independent constructor.
            /// </summary>
            internal readonly int year_00;
            internal readonly int year_2000;
            internal readonly List<Solar_coordinates_in_this_day> Solar_coordinates_in_this_day_collection;
            /// <summary>
            /// Accepts a year in either form: 11 gives year_00 = 11 and year_2000 = 2011, while
            /// 2011 gives 11 and 2011; zero or a negative year fails at once. Problems in single
            /// files only set there_are_problems. completed becomes false only when no file name
            /// parses, none is for this year, or no row at all was read.
            /// </summary>
            internal Sun_djuring_year(int year, FileInfo[] files, out bool completed, out bool there_are_problems, out List<string> log)
            {
                completed = true;
                there_are_problems = false;
                log = new List<string>();
                if (year <= 0)
                {
                    there_are_problems = true;
                    completed = false;
                    log.Add("В конструктор введен номер года, равный " + year);
                    return;
                }

                if (year < 2000) { year_00 = year; year_2000 = 2000 + year_00; }
                else { year_2000 = year; year_00 = year_2000 - 2000; }

                this.Solar_coordinates_in_this_day_collection = new List<Solar_coordinates_in_this_day>();

                bool there_is_a_year_as_name = false;
                bool there_is_a_year_as_name_where_is_day_for_this_year = false;

                this.Solar_coordinates_in_this_day_collection = new List<Solar_coordinates_in_this_day>();
                foreach (FileInfo fi in files)
                {
                    if (fi.Extension != ".txt")
                        continue;

                    bool data_was = false;

                    string name = fi.Name;
                    char[] ss = new char[] { ' ', '_', '.' };
                    string[] mass = name.Split(ss, StringSplitOptions.RemoveEmptyEntries);

                    int year_00_file = 0;
                    int month = 0;
                    int day;
                    // First the name is tried as month then year, as in "01_2011.txt"; on failure
                    // the second and third tokens are tried, as in "Sun_01_2011.txt".
                    try
                    {
                        month = int.Parse(mass[0]);
                        year_00_file = int.Parse(mass[1]);
                    }
                    catch
                    {
                        try
                        {
                            month = int.Parse(mass[1]);
                            year_00_file = int.Parse(mass[2]);
                        }
                        catch
                        {
                            there_are_problems = true;
                            log.Add("имя файла " + name + " невозможно интерпретировать как содержащее месяц и год. Поддерживаются имена вида 01_2011.txt, Sun_01_2011.txt или с пробелами вместо знаков подчеркивания");
                            continue;
                        }
                    }
                    // Set for any file whose name parsed, even one for another year, so the final
                    // checks can tell "no Sun files" apart from "none for this year".
                    there_is_a_year_as_name = true;
                    if (year_00_file != year_00 && year_00_file != year_2000)
                        continue;

                    there_is_a_year_as_name_where_is_day_for_this_year = true;

                    string[] file;
                    bool input_s_correct;
                    string mistake;
                    Servis.Reading_of_files(fi.FullName, out file, out input_s_correct, out mistake);
                    if (!input_s_correct)
                    {
                        there_are_problems = true;
                        log.Add("При считывании файла " + name + " произошла ошибка:");
                        log.Add(mistake);
                        continue;
                    }

                    ss = new char[] { ' ', '\t' };
                    // Each row holds day, month and year, then right ascension as hours, minutes
                    // and seconds, then declination as degrees, minutes and seconds; extra columns
                    // are ignored. Rows that fail to parse, such as headers or blank lines, are
                    // skipped silently. The row's own date is stored; the file name only selects
                    // the file. Parsing follows the current culture.
                    foreach (string st in file)
                    {
                        mass = st.Split(ss, StringSplitOptions.RemoveEmptyEntries);
                        double hh = 0, gg = 0, mi = 0, sg = 0;
                        try
                        {
                            day = int.Parse(mass[0]);
                            month = int.Parse(mass[1]);
                            year = int.Parse(mass[2]);
                            // Right ascension becomes decimal hours: 5 30 36 gives 5 + 0.5 + 0.01
                            // = 5.51.
                            hh = double.Parse(mass[3]) + double.Parse(mass[4]) / 60.0 + double.Parse(mass[5]) / 3600.0; ;
                            gg = double.Parse(mass[6]);
                            mi = double.Parse(mass[7]);
                            sg = double.Parse(mass[8]);
                        }
                        catch
                        {
                            continue;
                        }
                        // The magnitude is built from absolute values and negated if any component
                        // is negative, so both "-12 30 00" and "12 -30 00" give -12.5.
                        double dec = Math.Abs(gg) + Math.Abs(mi) / 60.0 + Math.Abs(sg) / 3600.0;
                        if (gg < 0 || mi < 0 || sg < 0) dec = -dec;

                        // This runs outside the try, so a row with an impossible date such as day
                        // 31 of month 2 throws ArgumentOutOfRangeException out of the constructor.
                        DateTime date = new DateTime(year, month, day);
                        if (!completed)
                            continue;
                        Solar_coordinates_in_this_day s =
                            new Solar_coordinates_in_this_day(date, hh, dec);
                        this.Solar_coordinates_in_this_day_collection.Add(s);
                        data_was = true;
                    }

                    // A file without one usable row is logged but does not fail the construction.
                    if (!data_was)
                    {
                        there_are_problems = true;
                        log.Add("В файле " + name + " не найдено ни одной строки, которую можно интерпретировать как дату и координаты Солнца");
                    }
                }

                if (!there_is_a_year_as_name)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Не найдено ни одного файла Sun");
                    return;
                }

                if (!there_is_a_year_as_name_where_is_day_for_this_year)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Файлы Sun найдены, однако не найдено ни одного за " + year_2000 + " год.");
                    return;
                }

                if (this.Solar_coordinates_in_this_day_collection.Count == 0)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Во всем массиве файлов не найдено ни одной строки, которую можно интерпретировать как дату и координаты Солнца");
                    return;
                }
            }

            /// <summary>
            /// Year-independent table: every .txt file is read whatever its year. The name only has
            /// to have an integer as its second token, so both "Sun_01_2011.txt" and "01_2011.txt"
            /// pass; that value is not used for dates. Files of several years give several rows per
            /// day, and lookup returns the first in file order.
            /// </summary>
            internal Sun_djuring_year(FileInfo[] files, out bool completed, out bool there_are_problems, out List<string> log)
            {
                completed = true;
                there_are_problems = false;
                log = new List<string>();

                this.Solar_coordinates_in_this_day_collection = new List<Solar_coordinates_in_this_day>();

                bool there_is_a_year_as_name = false;

                this.Solar_coordinates_in_this_day_collection = new List<Solar_coordinates_in_this_day>();
                foreach (FileInfo fi in files)
                {
                    if (fi.Extension != ".txt")
                        continue;

                    bool data_was = false;
                    string name = fi.Name;
                    char[] ss = new char[] { ' ', '_', '.' };
                    string[] mass = name.Split(ss, StringSplitOptions.RemoveEmptyEntries);

                    int day = 0;
                    int month = 0;
                    try
                    {
                        month = int.Parse(mass[1]);
                    }
                    catch
                    {
                        there_are_problems = true;
                        log.Add("имя файла " + name + " невозможно интерпретировать как содержащее номер месяца. Существенно, чтобы первым символом после подчеркивания или пробела шел номер месяца. Поддерживаются, например, имена вида Sun_01_2011.txt");
                        continue;
                    }
                    

                    there_is_a_year_as_name = true;
                    string[] file;
                    bool input_s_correct;
                    string mistake;
                    Servis.Reading_of_files(fi.FullName, out file, out input_s_correct, out mistake);
                    if (!input_s_correct)
                    {
                        there_are_problems = true;
                        log.Add("При считывании файла " + name + " произошла ошибка:");
                        log.Add(mistake);
                        continue;
                    }

                    ss = new char[] { ' ', '\t' };
                    foreach (string st in file)
                    {
                        mass = st.Split(ss, StringSplitOptions.RemoveEmptyEntries);
                        double hh = 0, gg = 0, mi = 0, sg = 0;
                        try
                        {
                            // The year column is not read; day and month come from the row.
                            day = int.Parse(mass[0]);
                            month = int.Parse(mass[1]);
                            hh = double.Parse(mass[3]) + double.Parse(mass[4]) / 60.0 + double.Parse(mass[5]) / 3600.0; ;
                            gg = double.Parse(mass[6]);
                            mi = double.Parse(mass[7]);
                            sg = double.Parse(mass[8]);
                        }
                        catch
                        {
                            continue;
                        }
                        double dec = Math.Abs(gg) + Math.Abs(mi) / 60.0 + Math.Abs(sg) / 3600.0;
                        if (gg < 0 || mi < 0 || sg < 0) dec = -dec;

                        // Every row is placed in 2000, a leap year, so rows for 29 February are
                        // accepted.
                        DateTime date = new DateTime(2000, month, day);
                        if (!completed)
                            continue;
                        Solar_coordinates_in_this_day s =
                            new Solar_coordinates_in_this_day(date, hh, dec);
                        this.Solar_coordinates_in_this_day_collection.Add(s);
                        data_was = true;
                    }

                    if (!data_was)
                    {
                        there_are_problems = true;
                        log.Add("В файле " + name + " не найдено ни одной строки, которую можно интерпретировать как дату и координаты Солнца");
                    }
                }

                if (!there_is_a_year_as_name)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Не найдено ни одного файла Sun");
                    return;
                }

                if (this.Solar_coordinates_in_this_day_collection.Count == 0)
                {
                    completed = false;
                    there_are_problems = true;
                    log.Add("Во всем массиве файлов не найдено ни одной строки, которую можно интерпретировать как дату и координаты Солнца");
                    return;
                }
            }

            /// <summary>
            /// Linear search for the first row with the same month and day; the year is ignored, so
            /// it serves tables from both constructors. Hours and degrees are each multiplied by
            /// 3600: 5.51 h gives 19836 seconds of time and -12.5° gives -45000 arcseconds. When no
            /// row matches, both outputs stay null and day_is_finded stays false.
            /// </summary>
            internal void Solar_coordinates_from_date(DateTime date,
                out double? a_Sun_sec, out double? d_Sun_sec,
                out bool day_is_finded)
            {
                a_Sun_sec = null;
                d_Sun_sec = null;
                day_is_finded = false;
                foreach (Solar_coordinates_in_this_day s in this.Solar_coordinates_in_this_day_collection)
                {
                    if (s.date.Month == date.Month &&
                        s.date.Day == date.Day)
                    {
                        a_Sun_sec = s.a_Sun_h * 3600.0;
                        d_Sun_sec = s.d_Sun_g * 3600.0;
                        day_is_finded = true;
                        break;
                    }
                }
            }
        }
    }
}
