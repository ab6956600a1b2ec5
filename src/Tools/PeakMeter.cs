using System;
using System.Windows;
using System.Windows.Controls;

namespace Tools
{
    public static class PeakMeter
    {

        private static byte[] ComputeFFT(double[] fftRealInput, int sampleFrequency)
        {
            double[] X = new double[fftRealInput.Length];
            double[] Y = new double[fftRealInput.Length];
            double[] M = new double[fftRealInput.Length];

            // The transform takes 1024 points, or fewer where the input is shorter, while X, Y and
            // M are sized to the input.
            int count = Math.Min(1024, fftRealInput.Length);
            FourierTransform.Compute(count, fftRealInput, null, X, Y, false);
            FourierTransform.Norm(count, X, Y, M);

            return FourierTransform.GetPeaks(M, null, sampleFrequency);
        }
        public static byte[] CalculateFrequencies(short[] samples, int sampleFrequency)
        {
            // Each adjacent pair of samples collapses to its larger signed value, halving the
            // count. Example: 2048 samples give 1024 doubles, matching the transform size, and
            // -30000 with 10 gives 10. An odd final sample is dropped.
            var doubles = new double[(samples.Length) >> 1];

            for (int Index = 0; Index < doubles.Length; Index++)//seems wasteful, but necessary
            {
                doubles[Index] = (Math.Max(samples[Index*2], samples[Index*2+1]));
            }


            return ComputeFFT(doubles, sampleFrequency);
        }
    }

}
