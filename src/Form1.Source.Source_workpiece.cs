/*
 * Holds one catalogue source entry: a name, six coordinate parts and a flux. The entry is built
 * either by parsing a whitespace-separated text line of the form name h m s d m s [flux] or from
 * numbers passed in directly. Parse errors do not throw; they clear workpiece_is_sucesfully_maked.
 * The readonly culmination, registrator, module, beam and band fields are set to zero or null by
 * every constructor shown.
 */
using System;
using System.Windows.Forms;

namespace bsaips
{
    public partial class Form1:Form
    {            
     //=================================================================================
     //                      Полезные функции:
     //=================================================================================


       public partial class Source
       {
         internal partial struct Source_workpiece
            {
                /// <summary>
                /// These six values come, in order, from the six tokens after the name: three for
                /// the first coordinate and three for the second.
                /// </summary>
                private Double a_h;
                private Double a_m;
                private Double a_s;
                private Double d_degree;
                private Double d_m;
                private Double d_s;

                /// <summary>
                /// Every constructor shown sets these readonly fields to zero, and the add-beam
                /// fields below to null.
                /// </summary>
                internal readonly Int32 culmination_point;
                internal readonly Int32 registrator_number;
                internal readonly Int32 modul_number;
                //============================

                internal readonly Int32 general_beam_number;
                internal readonly Int32 first_band_number_general_beam;
                internal readonly Int32 last_band_number_general_beam;

                internal readonly Nullable<Int32> add_beam_number;
                internal readonly Nullable<Int32> first_band_number_add_beam;
                internal readonly Nullable<Int32> last_band_number_add_beam;

                internal Double flux;
                private String name;
                
                /// <summary>
                /// Every constructor shown leaves this as an empty string.
                /// </summary>
                internal readonly String mistake_information;

                private Boolean workpiece_is_sucesfully_maked;//Содержит истину, если все данные о положении ИРИС были считаны
                //                                                              и преобразованны.

                //-----------------------------------------------------------------------------------
                internal Source_workpiece(String s) //h m s d m s z где z - поток.
                {
                    // Every field of the struct must be assigned before the constructor returns,
                    // so all fields get defaults before parsing starts.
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
                    char[] separator = { ' ', '\t' };
                    // Spaces and tabs in any mix and amount act as single separators, because
                    // empty entries are dropped.
                    string[] str_m = s.Split(separator,StringSplitOptions.RemoveEmptyEntries);
                    try
                    {
                     // Fewer than seven tokens make an index access throw, so the catch clears the
                     // success flag, and the fields parsed so far keep their values.
                     name = str_m[0];
                     a_h = Parse_coordinate(str_m[1]);
                     a_m = Parse_coordinate(str_m[2]);
                     a_s = Parse_coordinate(str_m[3]);
                     d_degree = Parse_coordinate(str_m[4]);
                     d_m = Parse_coordinate(str_m[5]);
                     d_s = Parse_coordinate(str_m[6]);
                     // The sign is checked on the degree token's text because "-00" parses as
                     // zero. For "-00 30 00", all three parts become negative, giving 0, -30 and
                     // 0, so a negative value under one degree keeps its sign.
                     if (str_m[4].StartsWith("-") || d_degree < -0.000000001 || d_m < -0.000000001 || d_s < -0.000000001)
                     {
                         d_degree = 0 - Math.Abs(d_degree);
                         d_m = 0 - Math.Abs(d_m);
                         d_s = 0 - Math.Abs(d_s);
                     }
                    }
                    catch
                    {
                        workpiece_is_sucesfully_maked = false;
                    }

                    // The flux token is optional. Without it, the flux stays 0.
                    if (str_m.Length < 8)
                        return;
                    System.Globalization.CultureInfo enUS = new System.Globalization.CultureInfo("en-US", false);
                    System.Globalization.NumberFormatInfo numberFormat = enUS.NumberFormat;
                    numberFormat.NumberDecimalSeparator = ",";
                    // The flux is parsed first with a comma as the decimal separator, then with a
                    // dot. If both attempts fail, the flux stays 0 and the success flag is not
                    // changed.
                    try
                    {
                        flux = Double.Parse(str_m[7], numberFormat);
                    }
                    catch
                    {
                        numberFormat.NumberDecimalSeparator = ".";
                        try
                        {
                            flux = Double.Parse(str_m[7], numberFormat);
                        }
                        catch
                        { };
                    }


                }



                /// <summary>
                /// Commas are replaced by dots and the text is parsed with the invariant culture,
                /// so "12,5" and "12.5" both give 12.5. Bad text throws, and the calling
                /// constructor catches it.
                /// </summary>
                private static Double Parse_coordinate(String str)
                {
                    return Double.Parse(str.Replace(',', '.'), System.Globalization.CultureInfo.InvariantCulture);
                }

                /// <summary>
                /// This runs the text parser first and then replaces the flux with flux_in, even
                /// when the line carried its own flux value.
                /// </summary>
                internal Source_workpiece(String s, Double flux_in):this(s)
                { flux = flux_in; }
                //-----------------------------------------------------------------------
                internal Source_workpiece(string name_in,Double a_h_in, Double a_m_in, Double a_s_in,
                                         Double d_degree_in, Double d_m_in, Double d_s_in)
                {
                    // No parsing happens in this constructor, so it is always marked as
                    // successfully made. The flux is 0 and the coordinates are taken as given.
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
       


                //------------------------------------------------------
                internal Source_workpiece(string name_in, Double a_h_in, Double a_m_in, Double a_s_in,
                                         Double d_degree_in, Double d_m_in, Double d_s_in, Double flux_in)
                {
                    // This is the same as the numeric constructor above, except that the flux is
                    // taken from flux_in.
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
       



            }
            }           
    }
}
