/*
 * Builds a Source from a rectangle sample array plus the file it came from and the center point's
 * position in the full record. The chained constructor handles the array and cut-record index
 * first, then this body stores the file name and validates the full-record index.
 */
using System;
using System.Windows.Forms;
using System.Xml.Serialization;

namespace bsaips
{
    public partial class Form1 : Form
    {
        public partial class Source
        {
            internal Source(string general_file_name_in, double[] input_array_rectangle, int point_center_rectangle_cutting_record, int point_center_rectangle_full_record, DateTime retangle_center_datetime_msk_in) :
                this(input_array_rectangle, point_center_rectangle_cutting_record, retangle_center_datetime_msk_in)
            {
                general_file_name = general_file_name_in;
                // A zero or negative index flags the band set as problematic and not cut from it,
                // and logs the rejected value.
                if (point_center_rectangle_full_record <= 0)
                {
                    there_are_problems_in_general_band_set = true;
                    source_is_cutted_from_general_band_set = false;
                    log.Add("В качестве номера центральной точки ступеньки в файле передано число " + point_center_rectangle_full_record);
                    log.Add("Значение должно быть положительным");
                }
                else
                {
                    // Only a positive index is stored; otherwise the field keeps its earlier
                    // value.
                    culmination_moment_number_in_full_record = point_center_rectangle_full_record;
                }

            }

        }
    }
}
