/*
 * Source_workpiece holds one source entry: a name, six coordinate numbers, an optional flux, and
 * optionally the recorder, module, beam and band range where the source was recorded. It can be
 * built by parsing a text line, from explicit coordinate numbers, or from a band description. Only
 * the band-description constructor checks its inputs and sets mistake_information. No constructor
 * throws on bad input, so callers must read Workpiece_is_sucesfully_maked after construction. The
 * properties expose the coordinate numbers and format them for printing.
 */
using System;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1
    {
        public partial class Source
        {
            internal struct Source_workpiece
            {
                /// <summary>
                /// The six coordinate numbers a_h, a_m, a_s and d_degree, d_m, d_s are stored as
                /// given, with no range checks, and are printed as two groups of three.
                /// </summary>
                private double a_h;
                private double a_m;
                private double a_s;
                private double d_degree;
                private double d_m;
                private double d_s;
                internal readonly int culmination_point;
                internal readonly int registrator_number;
                internal readonly int modul_number;
                internal readonly int general_beam_number;
                internal readonly int first_band_number_general_beam;
                internal readonly int last_band_number_general_beam;
                /// <summary>
                /// The additional beam and its band range are nullable. Null means none was given,
                /// and null passes every check in the band constructor.
                /// </summary>
                internal readonly int? add_beam_number;
                internal readonly int? first_band_number_add_beam;
                internal readonly int? last_band_number_add_beam;
                /// <summary>
                /// flux is the only writable field. Zero means no flux is known, and Inscription
                /// then leaves it out.
                /// </summary>
                internal double flux;
                private String name;
                internal readonly string mistake_information;
                /// <summary>
                /// Set true at the start of every constructor and cleared on the first failed parse
                /// or check.
                /// </summary>
                private bool workpiece_is_sucesfully_maked;

                /// <summary>
                /// Parses a line split on spaces and tabs, with empty entries dropped. Token 0 is
                /// the name, tokens 1 to 6 are the coordinate numbers parsed with the current
                /// culture, and an optional token 7 is the flux. For example, "SRC 01 37 41 33 09
                /// 35 16.5" gives 1, 37, 41, 33, 9, 35 and flux 16.5.
                /// </summary>
                internal Source_workpiece(string s)
                {
                    // Every field is given a value first, so any early return below leaves
                    // defaults in the fields not yet parsed.
                    flux = 0;
                    culmination_point = 0;
                    registrator_number = 0;
                    modul_number = 0;
                    general_beam_number = 0;
                    first_band_number_general_beam = 0;
                    last_band_number_general_beam = 0;
                    add_beam_number = null;
                    first_band_number_add_beam = null;
                    last_band_number_add_beam = null;
                    mistake_information = "";
                    a_h = 0;
                    a_m = 0;
                    a_s = 0;
                    d_degree = 0;
                    d_m = 0;
                    d_s = 0;
                    name = "";
                    workpiece_is_sucesfully_maked = true;

                    char[] delimitrs = { ' ', '\t' };
                    string[] split_string = s.Split(delimitrs, StringSplitOptions.RemoveEmptyEntries);
                    // A line with fewer than seven tokens throws IndexOutOfRangeException inside
                    // this block and is marked failed, just like an unparsable number. Numbers
                    // parsed before the failure keep their values.
                    try
                    {
                        name = split_string[0];
                        a_h = double.Parse(split_string[1]);
                        a_m = double.Parse(split_string[2]);
                        a_s = double.Parse(split_string[3]);
                        d_degree = double.Parse(split_string[4]);
                        d_m = double.Parse(split_string[5]);
                        d_s = double.Parse(split_string[6]);
                    }
                    catch
                    {
                        workpiece_is_sucesfully_maked = false;
                    }
                    // The flux token is tried even when the coordinates failed. With seven or
                    // fewer tokens, flux stays 0.
                    if (split_string.Length < 8) return;
                    // The number format comes from a new en-US culture with user overrides off, so
                    // changing its decimal separator does not affect the thread's culture.
                    System.Globalization.NumberFormatInfo English_culture = new System.Globalization.CultureInfo("en-US", false).NumberFormat;
                    English_culture.NumberDecimalSeparator = ",";
                    // A comma is tried first as the decimal separator, then a dot. If both throw,
                    // flux stays 0 and the workpiece still counts as successfully made.
                    try
                    {
                        flux = double.Parse(split_string[7], English_culture);
                        return;
                    }
                    catch
                    {
                        English_culture.NumberDecimalSeparator = ".";
                        try
                        {
                            flux = double.Parse(split_string[7], English_culture);
                        }
                        catch
                        {
                            return;
                        }

                    }
                }

                /// <summary>
                /// Parses the line as above, then replaces any flux read from the line with
                /// flux_in.
                /// </summary>
                internal Source_workpiece(string s, double flux_in)
                    : this(s)
                {
                    flux = flux_in;
                }

                /// <summary>
                /// Takes the coordinate numbers as given, without checks. Band fields stay at zero
                /// or null and flux stays at zero.
                /// </summary>
                internal Source_workpiece(string name_in, double a_h_in, double a_m_in, double a_s_in, double d_degree_in, double d_m_in, double d_s_in)
                {
                    mistake_information = "";
                    workpiece_is_sucesfully_maked = true;
                    name = name_in;
                    flux = 0;
                    culmination_point = 0;
                    registrator_number = 0;
                    modul_number = 0;
                    general_beam_number = 0;
                    first_band_number_general_beam = 0;
                    last_band_number_general_beam = 0;
                    add_beam_number = null;
                    first_band_number_add_beam = null;
                    last_band_number_add_beam = null;
                    a_h = a_h_in;
                    a_m = a_m_in;
                    a_s = a_s_in;
                    d_degree = d_degree_in;
                    d_m = d_m_in;
                    d_s = d_s_in;
                }

                /// <summary>
                /// Same as the previous constructor, but it also sets flux.
                /// </summary>
                internal Source_workpiece(string name_in, double a_h_in, double a_m_in, double a_s_in, double d_degree_in, double d_m_in, double d_s_in, double flux_in)
                {
                    mistake_information = "";
                    workpiece_is_sucesfully_maked = true;
                    name = name_in;
                    flux = flux_in;
                    culmination_point = 0;
                    registrator_number = 0;
                    modul_number = 0;
                    general_beam_number = 0;
                    first_band_number_general_beam = 0;
                    last_band_number_general_beam = 0;
                    add_beam_number = null;
                    first_band_number_add_beam = null;
                    last_band_number_add_beam = null;
                    a_h = a_h_in;
                    a_m = a_m_in;
                    a_s = a_s_in;
                    d_degree = d_degree_in;
                    d_m = d_m_in;
                    d_s = d_s_in;
                }

                /// <summary>
                /// Builds a workpiece that places a source in the records; the coordinate numbers
                /// stay zero. Checks run in order, and the first failure writes mistake_information
                /// and returns, leaving all later fields at their defaults.
                /// </summary>
                internal Source_workpiece(string name_in, int culmination_point_in, int registrator_number_in, int modul_number_in, int general_beam_number_in,
                    int first_band_number_general_beam_in, int last_band_number_general_beam_in, int? add_beam_number_in, int? first_band_number_add_beam_in, int? last_band_number_add_beam_in)
                {
                    flux = 0;
                    mistake_information = "";
                    workpiece_is_sucesfully_maked = true;
                    name = name_in;
                    a_h = 0;
                    a_m = 0;
                    a_s = 0;
                    d_degree = 0;
                    d_m = 0;
                    d_s = 0;
                    culmination_point = 0;
                    registrator_number = 0;
                    modul_number = 0;
                    general_beam_number = 0;
                    first_band_number_general_beam = 0;
                    last_band_number_general_beam = 0;
                    add_beam_number = null;
                    first_band_number_add_beam = null;
                    last_band_number_add_beam = null;

                    // The culmination point must be positive.
                    if (culmination_point_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера точки кульминации передано число " + culmination_point_in + ". Значение должно быть положительным.";
                        return;
                    }
                    else culmination_point = culmination_point_in;

                    // For RK16 data the registrator and module numbers are not checked, so zero or
                    // negative values are stored as given.
                    if (Form1.BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16 && registrator_number_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера регистратора передано число " + registrator_number_in + ". Значение должно быть положительным.";
                        return;
                    }
                    else registrator_number = registrator_number_in;

                    if (Form1.BSA_parameters.choosed_data_type != BSA_parameters.Date_type.RK16 && modul_number_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера модуля передано число " + modul_number_in + ". Значение должно быть положительным.";
                        return;
                    }
                    else modul_number = modul_number_in;

                    // The beam number must be positive; no upper bound is checked here.
                    if (general_beam_number_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера основного луча передано число " + general_beam_number_in + ". Значение должно быть положительным.";
                        return;
                    }
                    else general_beam_number = general_beam_number_in;

                    // Band numbers may run from 1 to band_quantity_in_one_beam + 1; the top value
                    // is accepted.
                    if (first_band_number_general_beam_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера первой полосы основного луча передано число " + first_band_number_general_beam_in
                            + ". Значение должно быть положительным.";
                        return;
                    }
                    else if (first_band_number_general_beam_in > (BSA_parameters.band_quantity_in_one_beam + 1))
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера первой полосы основного луча передано число " + first_band_number_general_beam_in
                            + ". Значение не должно быть больше " + (BSA_parameters.band_quantity_in_one_beam + 1);
                        return;
                    }
                    else first_band_number_general_beam = first_band_number_general_beam_in;

                    if (last_band_number_general_beam_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера последней полосы основного луча передано число " + last_band_number_general_beam_in
                            + ". Значение должно быть положительным.";
                        return;
                    }
                    else if (last_band_number_general_beam_in > (BSA_parameters.band_quantity_in_one_beam + 1))
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера последней полосы основного луча передано число " + last_band_number_general_beam_in
                            + ". Значение не должно быть больше " + (BSA_parameters.band_quantity_in_one_beam + 1);
                        return;
                    }
                    else last_band_number_general_beam = last_band_number_general_beam_in;

                    // A reversed range is swapped rather than rejected, so first <= last holds
                    // afterwards; for example, 5 and 2 become 2 and 5.
                    if (first_band_number_general_beam > last_band_number_general_beam)
                    {
                        int help = first_band_number_general_beam;
                        first_band_number_general_beam = last_band_number_general_beam;
                        last_band_number_general_beam = help;
                    }

                    // A comparison with a null int? is false, so a null beam or band number passes
                    // each check and is stored as null.
                    if (add_beam_number_in != null && add_beam_number_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера дополнительного луча передано число " + add_beam_number_in + ". Значение должно быть положительным.";
                        return;
                    }
                    else add_beam_number = add_beam_number_in;

                    if (first_band_number_add_beam_in != null && first_band_number_add_beam_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера первой полосы дополнительного луча передано число " + first_band_number_add_beam_in
                            + ". Значение должно быть положительным.";
                        return;
                    }
                    else if (first_band_number_add_beam_in != null && first_band_number_add_beam_in > (BSA_parameters.band_quantity_in_one_beam + 1))
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера первой полосы дополнительного луча передано число " + first_band_number_add_beam_in
                            + ". Значение не должно быть больше " + (BSA_parameters.band_quantity_in_one_beam + 1);
                        return;
                    }
                    else first_band_number_add_beam = first_band_number_add_beam_in;

                    if (last_band_number_add_beam_in != null && last_band_number_add_beam_in <= 0)
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера последней полосы дополнительного луча передано число " + last_band_number_add_beam_in
                            + ". Значение должно быть положительным.";
                        return;
                    }
                    else if (last_band_number_add_beam_in != null && last_band_number_add_beam_in > (BSA_parameters.band_quantity_in_one_beam + 1))
                    {
                        workpiece_is_sucesfully_maked = false;
                        mistake_information = "В качестве номера последней полосы дополнительного луча передано число " + last_band_number_add_beam_in
                            + ". Значение не должно быть больше " + (BSA_parameters.band_quantity_in_one_beam + 1);
                        return;
                    }
                    else last_band_number_add_beam = last_band_number_add_beam_in;

                    // The lifted comparison is false when either end is null, so the swap and the
                    // .Value read happen only when both ends are set.
                    if (first_band_number_add_beam > last_band_number_add_beam)
                    {
                        int first = first_band_number_add_beam.Value;
                        first_band_number_add_beam = last_band_number_add_beam;
                        last_band_number_add_beam = first;
                    }
                }


                /// <summary>
                /// Конструктор заглушка, или вернее костыль для проверки не вернул ли вернул предыдущий конструктор состояние с ошибкой.
                /// </summary>
                internal bool Workpiece_is_sucesfully_maked
                {
                    // Constructors cannot return a failure, so this flag is the way to learn
                    // whether the values are usable; read it before any other member.
                    get { return workpiece_is_sucesfully_maked; }
                }

                //в коде используется именно в таком порядке, уже не менять
                internal string Coordinates_for_print
                {
                    // Each part is rounded with Math.Round, which rounds halves to even, and
                    // printed with at least two digits: 41.6 gives "42", 40.5 gives "40" and -5
                    // gives "-05". Parts in a group are separated by one space, and the two groups
                    // by four spaces.
                    get { return ((int)(Math.Round(a_h))).ToString("d2") + " " + ((int)(Math.Round(a_m))).ToString("d2") + " " + ((int)(Math.Round(a_s))).ToString("d2") + "    "
                            + ((int)(Math.Round(d_degree))).ToString("d2") + " " + ((int)(Math.Round(d_m))).ToString("d2") + " " + ((int)(Math.Round(d_s))).ToString("d2"); }
                }

                internal string Inscription
                {
                    get
                    {
                        // The name is followed by three spaces and the printed coordinates. The
                        // flux is appended only when it is positive, so the default 0 is not
                        // shown.
                        String result = name + "   " + Coordinates_for_print;
                        if (flux > 0) result += "   " + flux;
                        return result;
                    }
                }


                internal String Name
                {
                    get { return name; }
                }

                internal double A_h
                {
                    get { return a_h; }
                }
                internal double A_m
                {
                    get { return a_m; }
                }
                internal double A_s
                {
                    get { return a_s; }
                }
                internal double D_degrees
                {
                    get { return d_degree; }
                }
                internal double D_min
                {
                    get { return d_m; }
                }
                internal double D_s
                {
                    get { return d_s; }
                }
            }
        }
    }
}
