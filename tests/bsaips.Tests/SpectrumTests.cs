/*
 * Builds a noisy bump signal sampled every 0.1 s, computes its power spectrum, and checks that the
 * largest component above 0.5 Hz sits near the 1 Hz sine.
 */
using System;
using System.Linq;
using Xunit;

namespace bsaips.Tests
{
    public class SpectrumTests
    {
        // Спектр мощности мерцающего источника: мерцания с ровным спектром до 2 Гц и синусоида 1 Гц даёт пик на частоте синусоиды (выше 0,5 Гц)
        [Fact]
        public void Power_spectrum_peaks_at_the_frequency_of_the_sine()
        {
            // Both settings are cleared, so the spectrum does not depend on values left by other
            // tests.
            Form1.Settings.Hz_in_power_spectrum = null;
            Form1.Settings.point_quantity_in_power_spectrum = null;
            double[] signal = ReadyArrayTests.Bump_signal(9000, 4500, 0.1, 2);
            // The fixed seed keeps the random phases, and with them the spectrum, the same on
            // every run.
            Random random = new Random(3);
            double[] phases = Enumerable.Range(0, 200).Select(k => 2 * Math.PI * random.NextDouble()).ToArray();
            for (int i = 0; i < signal.Length; i++)
            {
                for (int k = 1; k < 200; k++) // мерцания: ровный спектр до 2 Гц
                    signal[i] += 2 * Math.Sin(2 * Math.PI * 0.01 * k * i * 0.1 + phases[k]);
                signal[i] += 20 * Math.Sin(2 * Math.PI * 1.0 * i * 0.1);
            }
            Form1.Scintillating_source source = new Form1.Scintillating_source(signal, null, null, null, null, null, 0.1, Form1.Source.Svertka_regime.none, false);

            bool counted;
            string mistake;
            source.PowerSpectrum(Form1.Source.General_or_add_band_set.general_band_set, out counted, out mistake);

            Assert.True(counted, mistake);
            double[] spectrum = source.Power_spectrum_in_general_band_set_clone;
            double Hz_in_one_point = source.Hz_in_spectrum / spectrum.Length;
            int first = (int)(0.5 / Hz_in_one_point); // выше низкочастотной части, где преобладает сам «горб» источника
            double[] upper = spectrum.Skip(first).ToArray();
            int peak = first + Array.IndexOf(upper, upper.Max());
            // Index peak stands for frequency (peak + 1)·step: for example, with a step of 0.01
            // Hz, first is 50 and index 99 gives 1.0 Hz.
            Assert.InRange((peak + 1) * Hz_in_one_point, 0.9, 1.1);
        }
    }
}
