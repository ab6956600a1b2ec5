// Replacement for the FourierTransform of a Silverlight audio library that PeakMeter calls and no
// registry serves, written from PeakMeter's calls. The transform itself is MathNet.Numerics'.
using System;
using System.Numerics;
using MathNet.Numerics.IntegralTransforms;

namespace Tools
{
    public static class FourierTransform
    {
        // Band edges in Hz used when GetPeaks is given none: octaves from 100 Hz, the first band
        // starting at 0.
        private static readonly double[] s_DefaultBandEdges = { 0, 100, 200, 400, 800, 1600, 3200, 6400, 12800, 25600 };
        // ---
        // The discrete Fourier transform of the first a_Count points; a null a_ImagIn means zeros.
        public static void Compute(int a_Count, double[] a_RealIn, double[] a_ImagIn, double[] a_RealOut, double[] a_ImagOut, bool a_Inverse)
        {
            Complex[] l_Points = new Complex[a_Count];
            for (int i = 0; i < a_Count; i++)
                l_Points[i] = new Complex(a_RealIn[i], a_ImagIn == null ? 0 : a_ImagIn[i]);
            if (a_Inverse)
                Fourier.Inverse(l_Points, FourierOptions.Matlab);
            else
                Fourier.Forward(l_Points, FourierOptions.Matlab);
            for (int i = 0; i < a_Count; i++)
            {
                a_RealOut[i] = l_Points[i].Real;
                a_ImagOut[i] = l_Points[i].Imaginary;
            }
        }
        // ---
        public static void Norm(int a_Count, double[] a_Real, double[] a_Imag, double[] a_Magnitudes)
        {
            for (int i = 0; i < a_Count; i++)
                a_Magnitudes[i] = Math.Sqrt(a_Real[i] * a_Real[i] + a_Imag[i] * a_Imag[i]);
        }
        // ---
        // One byte level per band between consecutive edges (in Hz; null takes the default bands):
        // the band's peak amplitude in 16-bit sample units, scaled so that full scale gives 255.
        // Bin i of n stands for i * a_SampleFrequency / n Hz; only bins below half the sample
        // frequency count.
        public static byte[] GetPeaks(double[] a_Magnitudes, double[] a_BandEdges, int a_SampleFrequency)
        {
            double[] l_Edges = a_BandEdges ?? s_DefaultBandEdges;
            byte[] l_Peaks = new byte[l_Edges.Length - 1];
            int l_Count = a_Magnitudes.Length;
            for (int i = 0; i < l_Count; i++)
            {
                double l_Frequency = (double)i * a_SampleFrequency / l_Count;
                if (l_Frequency >= a_SampleFrequency / 2.0) break;
                int l_Band = Array.FindLastIndex(l_Edges, a_Edge => a_Edge <= l_Frequency);
                if (l_Band < 0 || l_Band >= l_Peaks.Length) continue;
                double l_Amplitude = 2 * a_Magnitudes[i] / l_Count;
                byte l_Level = (byte)Math.Min(255, l_Amplitude * 255 / 32768);
                if (l_Level > l_Peaks[l_Band]) l_Peaks[l_Band] = l_Level;
            }
            return l_Peaks;
        }
    }
}
