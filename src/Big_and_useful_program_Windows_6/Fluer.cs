/*
 * Parses one text record, split on spaces, tabs and colons, into a class string and a date-time,
 * and reports failure through an out flag instead of throwing. The velocity fields start empty and
 * are not filled here. Because the struct holds its lists by reference, copies of one value share
 * the same lists.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace Big_and_useful_program_Windows_6
{
    public partial class Form1 : Form
    {
        internal struct Fluer
        {
            internal readonly string fluer_class;
            internal readonly DateTime Fluer_datetime_msk; // МСК. Солнечное время впереди (восточнее) московского на 45 мин, Гринвичское время сзади

            internal double average_velosity;
            internal List<double> velocities_outrunning;
            internal List<double> velocities_outrunning_less_80_degrees;

            internal Fluer(string fluer_workpiece_string, out bool input_is_correct)
            {
                input_is_correct = true;
                fluer_class = "";
                Fluer_datetime_msk = new DateTime();
                average_velosity = 0;
                velocities_outrunning = new List<double>();
                velocities_outrunning_less_80_degrees = new List<double>();
                try
                {
                    char[] separators = new char[] { ' ', '\t', ':' };
                    string[] fluer_parameters = fluer_workpiece_string.Split(separators, StringSplitOptions.RemoveEmptyEntries);

                    // Token 0 is skipped. Tokens 1–3 are day, month and year, token 4 is the
                    // class, and tokens 5–7 are hours, minutes and seconds. For "1 12 03 15 M2.5
                    // 10:20:30" this gives 12 March 2015, 10:20:30, class M2.5.
                    fluer_class = fluer_parameters[4];
                    // If the first character equals either of the two code points tested, it is
                    // replaced by a Latin X; M and C follow the same pattern below. An empty class
                    // throws here and is reported as bad input.
                    if (fluer_class[0] == '\x0445' || fluer_class[0] == '\x0425')
                    {
                        string substring = fluer_class.Substring(1);
                        fluer_class = "X" + substring;
                    }
                    if (fluer_class[0] == '\x043c' || fluer_class[0] == '\x041c')
                    {
                        string substring = fluer_class.Substring(1);
                        fluer_class = "M" + substring;
                    }
                    if (fluer_class[0] == '\x0441' || fluer_class[0] == '\x0421')
                    {
                        string substring = fluer_class.Substring(1);
                        fluer_class = "C" + substring;
                    }

                    int day = int.Parse(fluer_parameters[1]);
                    int month = int.Parse(fluer_parameters[2]);
                    int year = int.Parse(fluer_parameters[3]);
                    // Years below 2000 are shifted into the 2000s, so 15 becomes 2015.
                    if (year < 2000)
                        year += 2000;
                    int h_solar = int.Parse(fluer_parameters[5]);
                    int m_solar = int.Parse(fluer_parameters[6]);
                    int s_solar = int.Parse(fluer_parameters[7]);
                    Fluer_datetime_msk = new DateTime(year, month, day, h_solar, m_solar, s_solar);
                }
                catch
                {
                    // Any failure lands here: too few tokens, non-numeric text or an impossible
                    // date. Fields assigned before the failing step keep their values.
                    input_is_correct = false;
                }
            }
        }
    }
}
