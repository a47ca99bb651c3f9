// Замена библиотеки ALGLIB (alglib): только то, что вызывает программа (тип complex и fftr1d).
// Само преобразование Фурье выполняет MathNet.Numerics.
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

public static class alglib
{
    public struct complex
    {
        public double x; // действительная часть
        public double y; // мнимая часть
    }

    // Прямое ненормированное БПФ действительного сигнала: f[k] = сумма a[j]*exp(-2*pi*i*j*k/N), f.Length == a.Length
    public static void fftr1d(double[] a, out complex[] f)
    {
        Complex[] c = new Complex[a.Length];
        for (int i = 0; i < a.Length; i++)
            c[i] = new Complex(a[i], 0);
        Fourier.Forward(c, FourierOptions.NoScaling);
        f = new complex[a.Length];
        for (int i = 0; i < a.Length; i++)
        {
            f[i].x = c[i].Real;
            f[i].y = c[i].Imaginary;
        }
    }
}
