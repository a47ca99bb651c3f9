/*
 * Checks two shipped data sets that are read through static Form1 helpers: the beam declinations
 * of the telescope and the yearly Sun coordinates.
 */
using System;
using System.IO;
using Xunit;
using static bsaips.Tests.Program_runner;

namespace bsaips.Tests
{
    public class DataFilesTests
    {
        // Склонения лучей БСА-3 читаются из поставляемого файла и лежат в видимой телескопу полосе неба
        [Fact]
        public void Shipped_beam_declinations_are_read_and_lie_in_the_visible_sky()
        {
            Work_folder();
            Form1.BSA_parameters.choosed_data_type = Form1.BSA_parameters.Date_type.short_data;
            // The data type is set first, and the read must succeed before any band is asked for.
            Form1.BSA_parameters.Reading_of_beam_declinations_BSA3(out bool success, out string error);
            Assert.True(success, error);

            // ideal_declination comes in arcseconds and is divided by 3600 to compare in degrees:
            // 40–43° for (1,1,1,1), -9° to -7° for (2,6,8,6).
            double north = Form1.BSA_parameters.BSA3_band_return(1, 1, 1, 1, out success, out error).ideal_declination;
            double south = Form1.BSA_parameters.BSA3_band_return(2, 6, 8, 6, out success, out error).ideal_declination;
            Assert.InRange(north / 3600, 40, 43);
            Assert.InRange(south / 3600, -9, -7);
        }

        // Координаты Солнца из поставляемой папки Sun: в день равноденствия склонение около нуля, в солнцестояние +23,4°
        [Fact]
        public void Shipped_Sun_files_give_the_Sun_on_the_equator_at_equinox()
        {
            string folder = Work_folder();
            // Every file in the Sun folder is passed in. Only the completed flag is asserted, with
            // the log joined into the failure message.
            Form1.Sun_djuring_year sun = new Form1.Sun_djuring_year(new DirectoryInfo(Path.Combine(folder, "Sun")).GetFiles(), out bool completed, out bool problems, out var log);
            Assert.True(completed, string.Join("\n", log));

            sun.Solar_coordinates_from_date(new DateTime(2016, 3, 20), out double? a, out double? d, out bool found);
            Assert.True(found);
            Assert.InRange(d.Value / 3600, -0.5, 0.5);
            // found is not asserted here; if d were null, d.Value would throw and fail the test
            // anyway.
            sun.Solar_coordinates_from_date(new DateTime(2016, 6, 21), out a, out d, out found);
            Assert.InRange(d.Value / 3600, 23.2, 23.5);
        }
    }
}
