using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Globalization;
using System.IO;
using System.Text.RegularExpressions;


namespace bsaips
{
    public partial class Form1 : Form
    {
        /// <summary>
        /// Controlling method of sources' handling (they are met in a fragment of a record file)
        /// </summary>
        /// <param name="general_or_add_band_set"> Flag on what was got - from the general or an additional frequency set</param>
        /// <param name="source"> Meeet in a record file fragment source</param>
        /// <param name="name"> Source's name for printing (B50 or 2000)</param>
        /// <param name="a_Sun_sec"> Sun's right acsention in seconds (value at the moment of culmination)</param>
        /// <param name="d_Sun_sec"> Sun's declination in seconds (value in the moment of culmination)</param>
        /// <param name="resulted_string">One line showing results of the Main processing for printing in the results table on an analysis tab or to output into a file</param>
        /// <param name="way_to_txt_file_directory"> A path to directory where we want to save txt files with a signal, spectrum, results in table format</param>
        /// <param name="way_to_picture_file_directory">A path to directory where we want to save drawn pictures</param>
        /// <param name="there_are_problems">Flag - whether there were problems</param>
        /// <param name="log">Record of errors in available to a user form</param>
        private void Source_processing(Source.General_or_add_band_set general_or_add_band_set,
                                       Scintillating_source source, string name, double? a_Sun_sec, double? d_Sun_sec,
                                       ref string resulted_string, string way_to_txt_file_directory,
                                       string way_to_picture_file_directory, out bool there_are_problems,
                                       out List<string> log)
        {
            // Both out values are set before any early return, so the caller always sees a defined
            // flag and a non-null log.
            there_are_problems = false;
            log = new List<string>();
            // This phrase is inserted into every log message below, so a failure can be traced to
            // the general or the additional beam.
            string comment_system = " в основном луче ";
            if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                comment_system = " в дополнительном луче ";
            if (source == null)
            {
                there_are_problems = true;
                log.Add("Методу обработки источников передан несформированный источник.");
                return;
            }
            // A null or empty name falls back to the B1950 name. Every later file name and log
            // message uses the resolved name.
            if (name == null || name == "")
                name = source.Name_B1950;
            // Each result row starts with a band tag. The columns that follow are appended only
            // for the options that are checked, so the row layout depends on the checkbox state.
            if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                resulted_string += "   gen      ";
            else
                resulted_string += "   add      ";
            //-----------------------------------------------------------------------
            // Declare a errors record variable
            bool success = true;
            // `success` and `exception_message` are reused by every step below. Each call
            // overwrites them, so read them right after the call that set them.
            string exception_message = "";

            //-----------------------------------------------------------------------
            // Create a string as a global file name for all output files 
            // (for text files, results file, pictures): name of the source with date and time
            // If source name was defined as coordinates, then it will have format like this "10.2+90.15"
            // "B1000+90.15__September_20_2016__22_10___add_beam" -- the same name for any output file 
            // (with signal, spectrum, table results, picture, only with different extension - jpeg, txt
            string global_file_name_for_out_files = name;
            // An unset DateTime is 0001-01-01. Year 1 therefore means no observation date, and the
            // file name is left without a date suffix.
            if (source.observation_datetime_msk.Year != 1) // A adate is deffined in the source
                global_file_name_for_out_files += "___" + Servis.Date_for_print(source.observation_datetime_msk);
            // Spectrum and theoretical-spectrum files get no "add_beam" subfolder. This suffix is
            // what keeps the two beams' files apart in the same directory.
            if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                global_file_name_for_out_files += "_add_beam";
            //-----------------------------------------------------------------------------------
            // We need to change the decimal separator in string with float numbers for any PC
            // We use English in all project.
            // Anywhere we use ToString("f2", cult), that is works on any PC in the world
            CultureInfo new_cult = new CultureInfo("en-US", false);
            NumberFormatInfo nfi = new_cult.NumberFormat;
            nfi.NumberDecimalSeparator = ".";
            //-------------------------------------------------------------------------
            // if it is needed, we make some computations
            //************************************************************
            // Elongation (four-angle) computation
            List<string> subLog;
            double[] ts = null;
            string predicted_spectr_file = "";
            bool predicted_spectr_was_read_successfully = false;
            bool problems_with_elongation_in_this_source = false;
            // if we need to compute elongation
            // or average speed of plasma [km / c.] in the plane of observation 
            // for a source, depending on its breakpoint frequency
            // Then if it impossible to compute elongation, 
            // it is impossible to get response for any of these parameters
            if (this.Elongation_checkBox.Checked ||
                this.Velocity_by_break_frequency_checkBox.Checked)
            {
                // Elongation needs both Sun coordinates. Once this branch marks a problem, the
                // velocity column below prints "error" regardless of the spectrum.
                if (!(a_Sun_sec.HasValue && d_Sun_sec.HasValue))
                {
                    log.Add("При попытке вычислить элонгацию источника " +
                        name + " за " + source.observation_datetime_msk + " возникли проблемы:");
                    log.Add("Координатам Солнца не присвоено значение");
                    log.Add(""); // To emphasize an repulsive log.Add("");
                    there_are_problems = true;
                    problems_with_elongation_in_this_source = true;
                }
                else // Casting double? to double are possible 
                {
                    // HasValue was checked for both values above, so these casts cannot throw.
                    source.Elongation_count((double)a_Sun_sec, (double)d_Sun_sec,
                        out success, out exception_message);
                    if (!success)
                    {
                        log.Add("При попытке вычислить элонгацию источника " +
                            name + " за " + source.observation_datetime_msk.ToLongDateString() + " возникли проблемы:");
                        log.Add(exception_message);
                        log.Add(""); // To emphasize an reulsive log.Add("");
                        there_are_problems = true;
                        problems_with_elongation_in_this_source = true;
                    }
                }
                // The elongation column is written even when elongation was requested only for the
                // velocity, but only if its own checkbox is set.
                if (this.Elongation_checkBox.Checked)
                {
                    string elongation_str = "error";
                    if (!problems_with_elongation_in_this_source)
                        elongation_str = " " + ((int)(source.elongation_sec.Value / 3600)).ToString("d2");
                    resulted_string += elongation_str + "             ";
                }
            }
            //************************************************************
            // If it impossible to count elongation, but we need flux, scintillating index, skewness factor
            // or make drawing, saving of the signal and it possible to count flux, notification will not be displayed.
            if (this.Flux_checkBox.Checked | this.Classic_scint_index_checkBox.Checked |
                this.Scint_index_from_partial_fragment_checkBox.Checked |
                this.Scint_index_from_power_spectrum_checkBox.Checked |
                this.Assimetry_coefficient_checkBox.Checked |
                this.Writing_of_source_checkBox.Checked |
                this.Sigma_in_left_zero_checkBox.Checked |
                this.Sigma_in_right_zero_checkBox.Checked |
                this.Sigma_in_center_checkBox.Checked)
            {
                //***********************************************************
                // Even if sums of signal must not be counts (patching fragments, if the source does not fit in file fragment)
                // even if we count sigma using conical decomposition, we must to count sigma in zeros 
                // and might count sigma in the culmination point
                //  and have to compute sigma in left and right zeros, because the initial signal will be processed 
                // to count spectrum and animated gif with the processing signal
                source.Count_flux_ADC_and_sigma(general_or_add_band_set, out success, out subLog);
                // On a flux failure the row gets "error" with no trailing space. The index and
                // sigma columns gated by flux_is_counted are then left out of the row entirely,
                // not filled with "error".
                if (!success)
                {
                    there_are_problems = true;
                    log.Add("При вычислении потока в АЦП источника " +
                        name + " за " + source.observation_datetime_msk.ToLongDateString() +
                        comment_system + " произошла ошибка: ");
                    log.Add("");
                    foreach (string my_string in subLog) log.Add(my_string);
                    log.Add(""); // To emphasize an repulsive log.Add("");
                    resulted_string += "error";
                }
            }
            //************************************************************
            // If we need to calculate the flux, and it is successful, print it in the result string
            if (this.Flux_checkBox.Checked & success)
            {
                // Not all sources will be meet frequently and frequently enough, 
                // and we will get "not count", for example
                // |B1000+82.49__September_30_2016__21_20__   8.02    0.49    0.14
                // 0.06 0.14    0.78     0.00    0.13    1.14    27.98    25.81
                //*******
                //  8.02 - Elongation
                //  0.49 - flux
                //  0.14 - scint_index_classic
                //  0.06 - scint_index_from_partial_fragment_first
                //  0.14 - scint_index_from_partial_fragment_second
                //  0.78 - scint_index from spectrum
                //  0.00 - asymmetry coefficient
                //  0.13 - root of power spectrum, which is negative, can't count
                //  1.14 - Break frequency of spectrum
                // 27.98 - Speed from Break Velocity finished PE - scint_index_from_power_spectrum_in_general_band_set
                // 25.81 - Speed from Break Velocity finished PE - scint_index_from_power_spectrum_in_add_band_set

                double? f = source.Flux_ADC_in_general_band_set;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    f = source.Flux_ADC_in_add_band_set;
                // The cast throws if the flux is still null. It relies on a successful count
                // having set the flux for the chosen band.
                resulted_string += ((double)f).ToString("f2") + "     ";
            }
            // Every checkbox that is tested together with flux_is_counted below also appears in
            // the condition above. So whenever flux_is_counted is consulted, it holds the result
            // of Count_flux_ADC_and_sigma, not the elongation step.
            bool flux_is_counted = success;

            //************************************************************
            if (this.Classic_scint_index_checkBox.Checked & flux_is_counted)
            {
                // This step runs only after a successful flux count. Its success value does not
                // feed into the later steps.
                source.Count_classic_scint_index(general_or_add_band_set, out success, out subLog);
                if (!success)
                {
                    there_are_problems = true;
                    log.Add("При вычислении классического индекса мерцаний источника " +
                    source.Name_B1950 + " за " +
                    source.observation_datetime_msk.ToLongDateString() +
                    comment_system + " произошла ошибка: ");
                    foreach (string my_string in subLog) log.Add(my_string);
                    log.Add(""); // To emphasize an repulsive log.Add("");
                    resulted_string += "error ";
                }
                else
                {
                    double classic_scint_index = source.Classic_scint_index_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        classic_scint_index = source.Classic_scint_index_in_add_band_set;
                    resulted_string += classic_scint_index.ToString("f2") + "     ";
                }
            }
            //************************************************************
            if (this.Scint_index_from_partial_fragment_checkBox.Checked & flux_is_counted)
            {
                source.Count_scint_index_from_partial_fragment(general_or_add_band_set, out success, out subLog);
                if (!success)
                {
                    there_are_problems = true;
                    log.Add("При вычислении индекса мерцаний по разбиению на фрагменты источника " +
                    source.Name_B1950 + " за " +
                    source.observation_datetime_msk.ToLongDateString() + comment_system + " произошла ошибка: ");
                    foreach (string my_string in subLog) log.Add(my_string);
                    log.Add(""); // To emphasize an repulsive log.Add("");
                    resulted_string += "error ";
                }
                else
                {
                    double scint_index_from_partial_fragment = source.Scint_index_from_partial_fragment_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        scint_index_from_partial_fragment = source.Scint_index_from_partial_fragment_in_add_band_set;
                    resulted_string += scint_index_from_partial_fragment.ToString("f2") + "     ";
                }
            }

            //************************************************************
            // More difficult computations require to compute a power spectrum
            // Compute spectrum, if we need:
            // scint_index_from_power_spectrum 
            // or size
            // or drawing with spectrum with fragment (say that we should to mark the fragment of the spectrum, that we work with, with "+")
            // or output spectrum into file
            // or break frequency;
            // or velocity by break frequency
            bool power_spectrum_is_computed = true;
            // `&` binds tighter than `|`. The picture checkbox triggers a spectrum only together
            // with spectrum drawing, not on its own.
            if (this.Scint_index_from_power_spectrum_checkBox.Checked |
                    this.Size_and_turbulence_index_checkBox.Checked |
                    this.Spectr_to_file_checkBox.Checked |
                    this.Break_frequency_checkBox.Checked |
                    this.Velocity_by_break_frequency_checkBox.Checked |
                    this.Picture_of_source_checkBox.Checked & this.Spectr_drowing_checkBox.Checked){

                // If it was computed early, PowerSpectrum returns that result (and its message)
                source.PowerSpectrum(general_or_add_band_set,
                    out power_spectrum_is_computed, out exception_message);
            }
            // power_spectrum_is_computed starts as true. When no option needs a spectrum, nothing
            // is logged and the gated columns are simply skipped.
            if (!power_spectrum_is_computed)
            {
                there_are_problems = true;
                log.Add("При вычислении спектра мощности источника " +
                    source.Name_B1950 + " за " + source.observation_datetime_msk.ToLongDateString() +
                        comment_system + " произошла ошибка: ");
                log.Add(exception_message);
                log.Add(""); // To emphasize an repulsive log.Add("");
            }
            //************************************************************
            if (this.Scint_index_from_power_spectrum_checkBox.Checked &
                flux_is_counted)
            {
                // With the flux counted but the spectrum failed, the column shows "error ". The
                // failure itself was already logged once above.
                if (!power_spectrum_is_computed)
                    resulted_string += "error ";
                else
                {
                    source.Count_scint_index_from_spectrum(general_or_add_band_set, out success,
                        out subLog);
                    if (!success)
                    {
                        there_are_problems = true;
                        log.Add("При вычислении индекса мерцаний по спектру мощности источника " +
                        source.Name_B1950 + " за " +
                        source.observation_datetime_msk.ToLongDateString() +
                        comment_system + " произошла ошибка: ");
                        foreach (string my_string in subLog) log.Add(my_string);
                        log.Add(""); // To emphasize an repulsive log.Add("");
                        resulted_string += "error ";
                    }
                    else
                    {
                        double scint_index_from_spectrum = source.Scint_index_from_power_spectrum_in_general_band_set;
                        if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                            scint_index_from_spectrum = source.Scint_index_from_power_spectrum_in_add_band_set;
                        resulted_string += scint_index_from_spectrum.ToString("f2") + "     ";
                    }
                }
            }
            //************************************************************
            if (this.Assimetry_coefficient_checkBox.Checked & flux_is_counted)
            {
                source.Count_assymerty_coefficient(general_or_add_band_set, out success,
                out subLog);
                if (!success)
                {
                    there_are_problems = true;
                    log.Add("При вычислении коэффициента асимметрии мерцаний источника " +
                    source.Name_B1950 + " за " +
                    source.observation_datetime_msk.ToLongDateString() +
                        comment_system + " произошла ошибка: ");
                    foreach (string my_string in subLog) log.Add(my_string);
                    log.Add(""); // To emphasize an repulsive log.Add("");
                    resulted_string += "error ";
                }
                else
                {
                    double asymmetry_coefficient = source.Asymmetry_coefficient_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        asymmetry_coefficient = source.Asymmetry_coefficient_in_add_band_set;
                    resulted_string += asymmetry_coefficient.ToString("f2") + "    ";
                }
            }
            //************************************************************
            if (this.Break_frequency_checkBox.Checked)
            {
                string break_frequency = "error ";
                // Break frequency depends only on the spectrum, not on the flux count.
                if (power_spectrum_is_computed)
                {
                    double bf;
                    if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                        bf = source.Break_frequency_general_band_set;
                    else
                        bf = source.Break_frequency_add_band_set;
                    break_frequency = bf.ToString("f2") + "    ";

                }
                resulted_string += break_frequency;
            }

            //************************************************************
            if (this.Velocity_by_break_frequency_checkBox.Checked)
            {
                string speed = "error ";
                // Velocity needs both a valid elongation and a computed spectrum. Otherwise the
                // column shows "error ".
                if (!problems_with_elongation_in_this_source && power_spectrum_is_computed)
                {
                    double bf;
                    if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                        bf = source.Break_frequency_general_band_set;
                    else
                        bf = source.Break_frequency_add_band_set;
                    // A full circle is 360 * 3600 arcseconds, so π radians equal 180 * 60 * 60 =
                    // 648000 arcseconds. For example, 324000 arcseconds is π/2.
                    double element_rad = ((double)source.elongation_sec) * Math.PI / (180 * 60 * 60);
                    // The square root is real only while the cosine is non-negative, that is, for
                    // elongations up to 90 degrees. At exactly 90 degrees the speed is 0.
                    double speed_not_rounded = bf * Math.Sqrt(1.2689521046379893e+12 *
                        Math.Cos(element_rad)) / 1.04;
                    speed_not_rounded /= 1000;
                    // The speed is rounded to the nearest ten. Math.Round uses round-half-to-even,
                    // so 274.6 becomes 270 and 25.0 becomes 20.
                    int speed_int = (int)(Math.Round(speed_not_rounded / 10) * 10);
                    speed = speed_int + "     ";
                }
                resulted_string += speed;
            }


            //**************************************************************
            string errors_with_size_or_velocity = "";
            if (this.Size_and_turbulence_index_checkBox.Checked)
            {
                Scintillating_source.Size_or_turbulence_parameter_count declared_parameter =
                    Scintillating_source.Size_or_turbulence_parameter_count.size_count;
                // The size count is the default. The turbulence radio button switches the
                // parameter that is counted.
                if (Turbulence_index_radioButton.Checked)
                    declared_parameter =
                     Scintillating_source.Size_or_turbulence_parameter_count.turbulence_parameter_count;
                // With no folder selected, the method returns at this point. The band inscription,
                // the later columns and all output files are then not added for this source, and
                // the row is left as built so far.
                if (Angle_size_or_turbulence_parameter_listBox.SelectedIndex == -1)
                {
                    System.Windows.Forms.MessageBox.Show("Choose a folder with theoretical spectra!");
                    return;
                }
                // The file name returned here is replaced below whenever theoretical-spectrum
                // output is requested.
                source.SizeSource_from_power_spectrum(general_or_add_band_set, declared_parameter,
                    (string)Angle_size_or_turbulence_parameter_listBox.Items[
                    Angle_size_or_turbulence_parameter_listBox.SelectedIndex], out predicted_spectr_file,
                    out success, out subLog);
                if (!success)
                {
                    there_are_problems = true;
                    string str = "angular size of the source";
                    if (Turbulence_index_radioButton.Checked) str = "plasma turbulence index";
                    log.Add("When try to evaluate" + str + " from observations of the source " + name
                        + " behind " + source.observation_datetime_msk.ToLongDateString() +
                        comment_system + " произошла ошибка: ");
                    foreach (string my_string in subLog) log.Add(my_string);
                    log.Add(""); // To emphasize an repulsive log.Add("");
                    // "err" is shorter than "error", so this mark alone does not send the outputs
                    // to the "error" folder below.
                    errors_with_size_or_velocity = "err";
                }
                else
                {
                    // Any state other than the angle-size radio button falls through to the
                    // turbulence parameter.
                    if (Angle_size_radioButton.Checked)
                    {
                        if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                            errors_with_size_or_velocity = ((double)source.Size_of_source_from_power_spectrum_in_general_band_set).ToString("f2");
                        else
                            errors_with_size_or_velocity = ((double)source.Size_of_source_from_power_spectrum_in_add_band_set).ToString("f2");
                    }
                    else
                    {
                        errors_with_size_or_velocity = source.Turbulence_parameter_from_obs_in_general_band_set.ToString("f2");
                        if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                            errors_with_size_or_velocity =
                                source.Turbulence_parameter_from_obs_in_add_band_set.ToString("f2");
                    }
                }
                // This column is appended even when the size or turbulence count failed.
                if (this.Velocity_from_theoretical_spectrum_checkBox.Checked)
                {
                    errors_with_size_or_velocity += "   " + source.Velosity_from_power_spectrum_in_general_band_set;
                    if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                        errors_with_size_or_velocity += "   " + source.Velosity_from_power_spectrum_in_add_band_set;
                }
                resulted_string += "   " + errors_with_size_or_velocity;
            }
            //************************************************************
            if (this.Theoretical_spectrum_to_file_checkBox.Checked)
            {
                predicted_spectr_file = Settings.way_to_optimal_theoretical_spectr_file;
                // The optimal-spectrum file takes priority. The curved-spectrum file is used only
                // when the optimal one is null or empty.
                if (predicted_spectr_file == null || predicted_spectr_file == "")
                    predicted_spectr_file = Settings.way_to_curved_theoretical_spectr_file;
                // It is almost impossible
                if(predicted_spectr_file == null || predicted_spectr_file == "")
                {
                    System.Windows.Forms.MessageBox.Show("You want to output a theoretical spectrum to the file, but did not specify which one. Either specify the angular" +
                        " size / turbulence index estimate (then the spectrum most similar to the real one will be displayed), or use the \\ \"Select a file with the spectrum " +
                        "\\\" button on the \\ \"Drawing source \\\" tab (you do not need to draw)");
                    // The flag is set explicitly so that the file output below is skipped for this
                    // source.
                    predicted_spectr_was_read_successfully = false;
                } else {
                        ts = Scintillating_source.Theoretical_spectra_reading(predicted_spectr_file,
                        out predicted_spectr_was_read_successfully, out exception_message);
                }
                // The read failure is only logged. It does not set there_are_problems or add
                // "error" to the row.
                if (!predicted_spectr_was_read_successfully)
                {
                    log.Add("Не удалось прочитать теоретический спектр из файла по адресу " + predicted_spectr_file);
                    log.Add(exception_message);
                    log.Add(""); // To emphasize an eproulsive log.Add("");
                }
            }
            //************************************************************
            if (this.Sigma_in_left_zero_checkBox.Checked & flux_is_counted)
                if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    resulted_string +=
                        ((double)source.Sigma_ADC_in_left_zero_in_general_band_set
                        ).ToString("f4") + "                   ";
                else
                    resulted_string +=
                        ((double)source.Sigma_ADC_in_left_zero_in_add_band_set
                        ).ToString("f4") + "                   ";

            //************************************************************
            if (this.Sigma_in_right_zero_checkBox.Checked & flux_is_counted)
                if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    resulted_string +=
                        ((double)source.Sigma_ADC_in_right_zero_in_general_band_set
                        ).ToString("f4") + "                      ";
                else
                    resulted_string +=
                        ((double)source.Sigma_ADC_in_right_zero_in_add_band_set
                        ).ToString("f4") + "                      ";

            //************************************************************
            if (this.Sigma_in_center_checkBox.Checked & flux_is_counted)
                if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    resulted_string +=
                        ((double)source.Sigma_ADC_in_culmination_point_in_general_band_set
                        ).ToString("f4") + "             ";
                else
                    resulted_string +=
                        ((double)source.Sigma_ADC_in_culmination_point_in_add_band_set
                        ).ToString("f4") + "             ";

            //*********************************************************************
            string whole_mounth_file_way = "";
            // Astrometry.Months is indexed by DateTime.Month, which runs from 1 to 12. The table
            // must therefore have an entry at each of those indices.
            if (Settings.directory_per_month)
                whole_mounth_file_way = Astrometry.Months[source.observation_datetime_msk.Month]
                     + "_" + source.observation_datetime_msk.Year + Path.DirectorySeparatorChar;
            //************************************************************
            string file_condition_ways = whole_mounth_file_way + "normal";
            // It is all that we can do in the case of error. No matter what error was.
            // It "error" in diferent places
            Regex regexternal = new Regex("error");
            // The match runs over the whole row, including any text the caller had already put
            // into resulted_string. One "error" anywhere sends every output file of this source to
            // the "error" folder.
            if (regexternal.IsMatch(resulted_string)) file_condition_ways = whole_mounth_file_way + "error";

            //*********************************************************************
            // Before computation, create a directory for pictures with names of sources
            string exact_way_to_directory;
            if (this.Picture_of_source_checkBox.Checked)
            {
                // The picture path is picture_dir/[Month_Year/]normal|error[/add_beam]/name.jpg.
                exact_way_to_directory = way_to_picture_file_directory + Path.DirectorySeparatorChar + file_condition_ways;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    exact_way_to_directory += Path.DirectorySeparatorChar + "add_beam";
                // The folder is created before drawing because Source_drowing writes straight to
                // the file path.
                if (!Directory.Exists(exact_way_to_directory)) Directory.CreateDirectory(exact_way_to_directory);
                exact_way_to_directory += Path.DirectorySeparatorChar + global_file_name_for_out_files + ".jpg";
                Source_drowing(general_or_add_band_set, source, exact_way_to_directory,
                    name, out bool there_are_problems_in_drowing, out subLog);
                // `|=` keeps any problems found earlier instead of replacing them.
                there_are_problems |= there_are_problems_in_drowing;
                // The drawing log is appended whether the drawing succeeded or not.
                log.AddRange(subLog);// Never mind success
            }

            //*********************************************************************
            // Before computation, create a directory for signals with names of sources
            if (this.Writing_of_source_checkBox.Checked)
            {
                // The signal file path is
                // txt_dir/[Month_Year/]normal|error[/add_beam]/name_signal.txt.
                exact_way_to_directory = way_to_txt_file_directory + Path.DirectorySeparatorChar + file_condition_ways;

                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    exact_way_to_directory += Path.DirectorySeparatorChar + "add_beam";
                if (!Directory.Exists(exact_way_to_directory)) Directory.CreateDirectory(exact_way_to_directory);
                exact_way_to_directory += Path.DirectorySeparatorChar + global_file_name_for_out_files + "_signal.txt";
                Source_print(general_or_add_band_set, source, exact_way_to_directory, name);
            }

            //*********************************************************************
            // Before computation, create a directory for power spectra with names of sources

            if (this.Spectr_to_file_checkBox.Checked & power_spectrum_is_computed)
            {
                // Source must have a spectrum
                double[] power_spectrum_to_print = null;
                if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                    power_spectrum_to_print = source.Power_spectrum_in_general_band_set_clone;
                else
                    power_spectrum_to_print = source.Power_spectrum_in_add_band_set_clone;
                // This folder has no add_beam level. The "_add_beam" part of the file name keeps
                // the two beams apart.
                exact_way_to_directory = way_to_txt_file_directory + Path.DirectorySeparatorChar + file_condition_ways;
                if (!Directory.Exists(exact_way_to_directory)) Directory.CreateDirectory(exact_way_to_directory);

                string f;
                exact_way_to_directory += Path.DirectorySeparatorChar + global_file_name_for_out_files + "_spectrum.txt";


                f = exact_way_to_directory;
                // File.Delete does not throw for a missing file. Any existing file is removed
                // before it is rewritten.
                File.Delete(f);
                StreamWriter sw = new StreamWriter(f);
                // The first component of the specter have to be spect[1],
                // the second - spect[2] etc, the (lenght - 1) - spect[length - 1]
                // Accordingly, THE ZERO COMPONENT IS NOT ACCOUNTABLE including it here is useless
                for (int i = 1; i <= power_spectrum_to_print.Length; i++)
                {
                    // Frequency is i * Hz_in_spectrum / point_quantity_in_power_spectrum. For
                    // example, with Hz_in_spectrum = 5 and 1024 points, the first line is 5 / 1024
                    // ≈ 0.0049.
                    double spect_x = ((double)i) * (double)source.Hz_in_spectrum;
                    spect_x /= source.point_quantity_in_power_spectrum;
                    sw.WriteLine(spect_x + "\t" + power_spectrum_to_print[i - 1]);
                }
                sw.Close();
            }
            //*********************************************************************
            // Compulation into the file though successfulness
            if (this.Theoretical_spectrum_to_file_checkBox.Checked & predicted_spectr_was_read_successfully)
            {
                // The theoretical spectrum goes into the same folder as the measured spectrum,
                // with "theoretical_spectrum.txt" appended to the file name.
                exact_way_to_directory = way_to_txt_file_directory + Path.DirectorySeparatorChar + file_condition_ways;
                if (!Directory.Exists(exact_way_to_directory)) Directory.CreateDirectory(exact_way_to_directory);
                exact_way_to_directory += Path.DirectorySeparatorChar + global_file_name_for_out_files + "theoretical_spectrum.txt";
                string f;
                f = exact_way_to_directory;
                File.Delete(f);
                StreamWriter sw = new StreamWriter(f);
                // The first component of the specter have to be spect[1],
                // the second - spect[2] etc, the (lenght - 1) - spect[ts.Length]
                // Accordingly, THE ZERO COMPONENT IS NOT ACCOUNTABLE including it here is useless
                for (int i = 0; i < ts.Length; i++)
                    sw.WriteLine((i + 1) + "\t" + ts[i]);
                sw.Close();
            }





            //*********************************************************************
            if (source.date_type == BSA_parameters.Date_type.RK16)
            {
                // For RK16 data a label goes before the band inscription.
                resulted_string += "   general_band_set: ";
            }
            //********************************************************

            if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                resulted_string += source.General_band_set_inscription;
            else
                resulted_string += source.Add_band_set_inscription;
        }
        /// <summary>
        /// Printing source into file
        /// </summary>
        /// <param name="general_or_add_band_set">The flag what kind of signal we want to print</param>
        /// <param name="source">The source</param> 
        /// <param name="name">Its name</param> 
        /// <param name="way">Path to the file where we want to print</param>
        internal void Source_print(Source.General_or_add_band_set general_or_add_band_set,
                                   Scintillating_source source, string way, string name)
        {
            // Any earlier signal file at this path is removed first. StreamWriter then writes a
            // new file.
            File.Delete(way);
            StreamWriter txt_file = new StreamWriter(way);
            string alter_ego_name = "";
            // The B1950 name is added in brackets only when the printed name differs from it, for
            // example when the name was given as coordinates.
            if (name != source.Name_B1950)
                alter_ego_name = " (" + source.Name_B1950 + ")";
            txt_file.WriteLine("The source_workpiece: " + name + alter_ego_name);
            txt_file.WriteLine("The general file: " + source.general_file_name);
            if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
                txt_file.WriteLine(source.General_band_set_inscription);
            else
                txt_file.WriteLine(source.Add_band_set_inscription);
            int culmination_number_in_full_record = source.Culmination_number_in_full_record;
            if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                culmination_number_in_full_record = source.Culmination_number_in_full_record_in_add_band_set;
            txt_file.WriteLine("The culmination point number in the observation file: " + culmination_number_in_full_record);
            txt_file.WriteLine("The coordinates for " + this.coordinate_year_textBox.Text);
            txt_file.WriteLine("The right acsention: ");
            int hh, mm, ss;
            // The same three out variables are reused for each coordinate. Each line prints
            // exactly what was reduced just before it.
            Astrometry.Coordinate_reduction(source.A_from_catalogues_sec, out hh, out mm, out ss);
            txt_file.WriteLine("From the file 'sources.txt': " +
                hh.ToString("d2")
                + " " + mm.ToString("d2") + " " + ss.ToString("d2"));
            Astrometry.Coordinate_reduction(source.A_from_observation_sec, out hh, out mm, out ss);
            txt_file.WriteLine("From an apparent culmination point (maybe it was moved by the ionosphere): " +
                hh.ToString("d2") + " " + mm.ToString("d2") + " " + ss.ToString("d2"));
            Astrometry.Coordinate_reduction(source.D_from_catalogues_sec, out hh, out mm, out ss);
            txt_file.WriteLine("The declination_current_yer_sec: " + hh.ToString("d2")
                + " " + mm.ToString("d2") + " " + ss.ToString("d2"));
            // Nullable addition gives null if either the flux or the zero level is null. That null
            // prints as "not counted" and suppresses the detail block below.
            double? processed_signal_value_in_culmination_point = source.Flux_ADC_in_general_band_set +
                        source.Zero_level_value_in_source_max_ADC_in_general_band_set;
            if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                processed_signal_value_in_culmination_point = source.Flux_ADC_in_add_band_set +
                        source.Zero_level_value_in_source_max_ADC_in_add_band_set;
            string out_processed_signal_value_in_culmination_point = processed_signal_value_in_culmination_point.ToString();
            if (!processed_signal_value_in_culmination_point.HasValue)
                out_processed_signal_value_in_culmination_point = "not counted";
            txt_file.WriteLine("The processed_signal value in the culmination point: " +
                out_processed_signal_value_in_culmination_point);
            if (processed_signal_value_in_culmination_point.HasValue)
            {
                double? zero = source.Zero_level_value_in_source_max_ADC_in_general_band_set;
                if  (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    zero = source.Zero_level_value_in_source_max_ADC_in_add_band_set;

                txt_file.WriteLine("The zero level in the culmination point: " + zero);
                double? flux_ADC = source.Flux_ADC_in_general_band_set;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    flux_ADC = source.Flux_ADC_in_add_band_set;
                txt_file.WriteLine("So the flux density (ADC): " + flux_ADC);
                double? sigma_in_culmination_point = source.Sigma_ADC_in_culmination_point_in_general_band_set;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    sigma_in_culmination_point = source.Sigma_ADC_in_culmination_point_in_add_band_set;
                txt_file.WriteLine("The processed_signal standard deviation in the culmination point: " + sigma_in_culmination_point);
                sigma_in_culmination_point = source.Sigma_ADC_in_left_zero_in_general_band_set;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    sigma_in_culmination_point = source.Sigma_ADC_in_left_zero_in_add_band_set;
                txt_file.WriteLine("The processed_signal standard deviation in the left zero point: " + sigma_in_culmination_point);
                sigma_in_culmination_point = source.Sigma_ADC_in_right_zero_in_general_band_set;
                if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                    sigma_in_culmination_point = source.Sigma_ADC_in_right_zero_in_add_band_set;
                txt_file.WriteLine("The processed_signal standard deviation in the right zero point: " + sigma_in_culmination_point);
            }

            txt_file.WriteLine("The general point general_beam_bands_numbers in the cutting fragment: ");
            int a_culm = source.Culmination_number_in_cutting_record;
            if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                a_culm = source.Culmination_number_in_cutting_record_in_add_band_set;
            txt_file.WriteLine("The culmination point number: " + a_culm);
            // The culmination window is 60 s in total, converted into points on each side. For
            // example, with 0.5 s per point, 60 / (0.5 * 2) = 60 points on each side, which is ±30
            // s.
            int averaging_window = (int)(60 / (source.sec_in_one_point * 2));
            txt_file.WriteLine("About the culmination point the averaging processed_signal for the flux density estimate and the standard deviation count were from " +
                (a_culm - averaging_window) + "-th point to " + (a_culm + averaging_window) + "-th point");
            int left_zero_number_in_cutting_record = source.Left_zero_number_in_cutting_record;
            if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                left_zero_number_in_cutting_record = source.Left_zero_number_in_cutting_record_in_add_band_set;
            txt_file.WriteLine("The left zero point number: " + left_zero_number_in_cutting_record);
            // The zero-point windows are 30 s in total. With 0.5 s per point that is 30 points on
            // each side, and this value is reused for the right zero.
            averaging_window = (int)(30 / (source.sec_in_one_point * 2));
            txt_file.WriteLine(
                "About the left zero point the averaging processed_signal for the flux density estimate and the standard deviation count were from " +
                (left_zero_number_in_cutting_record - averaging_window) + "-th point to " +
                (left_zero_number_in_cutting_record + averaging_window) + "-th point");
            int right_zero_number_in_cutting_record = source.Right_zero_number_in_cutting_record;
            if (general_or_add_band_set == Source.General_or_add_band_set.add_band_set)
                right_zero_number_in_cutting_record = source.Right_zero_number_in_cutting_record_in_add_band_set;
            txt_file.WriteLine("The right zero point number: " + right_zero_number_in_cutting_record);
            txt_file.WriteLine("About the right zero point the averaging processed_signal for the flux density estimate and the standard deviation count were from " +
                (right_zero_number_in_cutting_record - averaging_window) + "-th point to " +
                (right_zero_number_in_cutting_record + averaging_window) + "-th point");

            // The general band is read through the source indexer over Signal_lenght points. The
            // add band comes from a separate copy of its initial signal.
            if (general_or_add_band_set == Source.General_or_add_band_set.general_band_set)
            {
                for (int i = 0; i < source.Signal_lenght; i++)
                    txt_file.WriteLine(source[i]);
            }
            else
            {
                double[] add_beam = source.Initial_signal_in_add_band_set_clone();
                foreach (double a in add_beam)
                    txt_file.WriteLine(a);
            }
            txt_file.Close();
        }

        /// <summary>
        /// Printing of a picture of a source
        /// </summary>
        /// <param name="general_or_add_band_set">Flag on what  was got: from a general or additional frequency set</param>
        /// <param name="source">Source getted from a BSA file</param>
        /// <param name="way">Way to file where picture will be printed</param>
        /// <param name="name">Source's general_beam_bands_numbers</param>
        private void Source_drowing(Source.General_or_add_band_set general_or_add_band_set,
                                    Scintillating_source source, string way, string name,
                out bool there_are_problems, out List<string> log)
        {
            there_are_problems = false;
            log = new List<string>();
            CultureInfo cult = new CultureInfo("en-US", false);
            NumberFormatInfo nfi = cult.NumberFormat;
            nfi.NumberDecimalSeparator = ".";
            //***********************************************************
            // Height regime of the picture
            Scintillating_source.DrawPicture.Picture_height_regime regime =
                Scintillating_source.DrawPicture.Picture_height_regime.from_signal;
            // The picture height follows the signal by default. This option instead gives the
            // source a fixed share of the picture height.
            if (this.Picture_height_from_sourcse_radioButton.Checked)
            {
                // The source takes the given part of the picture height
                string parts_of_source = this.Source_part_in_picture_textBox.Text;
                string[] list_of_parts = parts_of_source.Split('/');
                // 0.6 is used only until the parse succeeds, because every failure path returns
                // before the value is used.
                double divider = 0.6;
                try
                {
                    // The fraction is parsed with "." as the decimal separator on any PC. For
                    // example, "2/3" gives 0.667. Text with fewer than two parts, or with
                    // non-numbers, throws and is caught below.
                    divider = double.Parse(list_of_parts[0], nfi) / double.Parse(list_of_parts[1], nfi);
                }
                catch
                {
                    MessageBox.Show("In the field specifying the source's share in the picture, " +
                        "there must be two numbers through a fraction, for example 2/3, 1/2");
                    // A bad fraction ends the drawing here. No picture is saved, and the returned
                    // log is empty.
                    return;
                }
                // This value is assigned through the type name, so it is shared by every
                // DrawPicture and stays in force for later drawings.
                Scintillating_source.DrawPicture.source_part_in_total_picture_height = divider;
                regime = Scintillating_source.DrawPicture.Picture_height_regime.from_source;
            }
            //***********************************************************
            // Settung parameters for the global painter
            Scintillating_source.DrawPicture picture_drower = new Scintillating_source.DrawPicture();
            //***********************************************************
            // Settung option of averaging
            double? interval_for_averaging_in_picture_sec = null;
            // Averaging is applied only when the checkbox is set and the settings hold an
            // interval. Otherwise null is passed and the signal is drawn without averaging.
            if (this.Averaging_in_picture_checkBox.Checked && // the checkbox "Do averaging in a picture" is checked
                Settings.interval_for_averaging_in_picture_sec.HasValue) //there is an interval for averaging in settings
                // Well, we can assign the meaning, because we've just make sure that it is
                interval_for_averaging_in_picture_sec = Settings.interval_for_averaging_in_picture_sec;
            //***********************************************************
            // Input the simulated spectrum (if it needed) 
            string predicted_spectr_file_name = "";
            double? multiplicator_for_theoretical_spectrum = null;
            if (this.Optimal_theoretical_spectr_radioButton.Checked)
            {
                predicted_spectr_file_name = Settings.way_to_optimal_theoretical_spectr_file;
                if (source.Multiplicator_for_theoretical_spectrum_general_band_set.HasValue)
                    multiplicator_for_theoretical_spectrum = (double)source.Multiplicator_for_theoretical_spectrum_general_band_set.Value;
                else
                {
                    // A missing multiplier is reported, but drawing continues with a null
                    // multiplier.
                    there_are_problems = true;
                    log.Add("Неизвестен множитель, на который надо умножить поточечно теоретический спектр,");
                    log.Add("чтобы его плато совпадало с реальным спектром.");
                    log.Add(""); // To emphasize an repulsive log.Add("");
                }
            }
            else if (this.Any_theoretical_spectr_radiobutton.Checked)
            {
                predicted_spectr_file_name = Settings.way_to_curved_theoretical_spectr_file;
            }
            //***********************************************************
            // Input the Information about the marked parameter
            Scintillating_source.DrawPicture.Scint_index_in_picture scint_index_in_picture =
                Scintillating_source.DrawPicture.Scint_index_in_picture.none;
            // With none of these radio buttons checked, the picture marks no scintillation index.
            if (this.Classic_scint_index_in_picture_radioButton.Checked)
                scint_index_in_picture = Scintillating_source.DrawPicture.Scint_index_in_picture.classic;
            else
if (this.Scint_index_form_fragment_in_picture_radioButton.Checked)
                scint_index_in_picture = Scintillating_source.DrawPicture.Scint_index_in_picture.from_partial_fragment;
            else
if (this.Scint_index_from_power_spectrum_in_picture_radioButton.Checked)
                scint_index_in_picture = Scintillating_source.DrawPicture.Scint_index_in_picture.from_power_spectrum;
            //***********************************************************
            Bitmap pic = picture_drower.Draw_Source_Picture(regime, general_or_add_band_set, name,
                this.Marking_checkBox.Checked, this.Spectr_drowing_checkBox.Checked,
                this.Break_freaquency_drowing_checkBox.Checked, this.Marking_spectrum_fragment_checkBox.Checked,
                predicted_spectr_file_name, multiplicator_for_theoretical_spectrum,
                source.observation_datetime_msk, source, interval_for_averaging_in_picture_sec,
                scint_index_in_picture, out there_are_problems, out log);
            // The header goes at index 0 so that it comes before the drawing's own messages.
            if (there_are_problems)
                log.Insert(0, "При рисовании источника " + name + " за " + source.observation_datetime_msk.ToLongDateString() +
                    " произошла ошибка: ");
            // The old picture is removed first. The image is then saved as JPEG at the exact path
            // the caller built.
            File.Delete(way);
            pic.Save(way, System.Drawing.Imaging.ImageFormat.Jpeg);
        }
        /// <summary>
        /// Printing a rectangle
        /// </summary>
        /// <param name="rectangle">A rectangle</param>
        /// <param name="way">Way to a directory where picture will be printed</param>
        internal static void Rectangle_drowing(Scintillating_source rectangle, string way_to_directory,
                                                out bool there_are_problems, out List<string> log)
        {
            there_are_problems = false;
            log = new List<string>();
            // The directory is created here because this static method may be called without any
            // prior folder setup.
            if (!Directory.Exists(way_to_directory)) Directory.CreateDirectory(way_to_directory);
            // Making an instance of the global painter
            Scintillating_source.DrawPicture picture_drower = new Scintillating_source.DrawPicture();
            // Making a file_name for a picture
            string little_test = "Rectangle_" + rectangle.general_file_name + "_" +
                rectangle.Culmination_number_in_full_record;
            // A step is drawn from the general band with signal-based height. Marking, spectrum,
            // break frequency, theoretical spectrum, averaging and index marks are all off.
            Bitmap pic = picture_drower.Draw_Source_Picture(Scintillating_source.DrawPicture.Picture_height_regime.from_signal,
                Source.General_or_add_band_set.general_band_set, little_test,
                false, false, false, false, null, null,
                rectangle.observation_datetime_msk, rectangle, null,
                Scintillating_source.DrawPicture.Scint_index_in_picture.none,
                out there_are_problems, out log);
            if (there_are_problems)
                log.Insert(0, "При рисовании ступеньки, вырезанной из файла " +
                    rectangle.general_file_name + " с центром в точке " +
                    rectangle.Culmination_number_in_full_record + " произошла ошибка: ");
            string way = way_to_directory + Path.DirectorySeparatorChar + little_test + ".jpg";
            File.Delete(way);
            pic.Save(way, System.Drawing.Imaging.ImageFormat.Jpeg);
        }
    }
    //----------------------------------------------------------------------------
}
