// One short example for each library: "framework", "tools [image.ppm]", "post URL name=value...".
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Framework.Wp7;
using Tools;
using WindowsPhonePostClient;

namespace Libraries
{
    public static class Program
    {
        public static int Main(string[] a_Args)
        {
            // An empty or missing first argument matches no case and falls through to the usage
            // text.
            switch (a_Args.Length > 0 ? a_Args[0] : string.Empty)
            {
                case "framework": Framework(); return 0;
                // The second argument names the output image; without it the file is waveview.ppm
                // in the current directory.
                case "tools": Tools(a_Args.Length > 1 ? a_Args[1] : "waveview.ppm"); return 0;
                case "post": return Post(a_Args);
            }
            Console.WriteLine("usage: framework | tools [image.ppm] | post URL name=value...");
            // Exit code 2 marks an unknown mode; the known modes return 0, or Post's own code.
            return 2;
        }
        // ---
        private static void Framework()
        {
            Console.WriteLine("setting Volume, first read with default 7: " + AppSetting.GetOrSetDefault("Volume", 7));
            AppSetting.Set("Volume", 9);
            Console.WriteLine("setting Volume after Set(9): " + AppSetting.GetOrDefault<int>("Volume"));

            List<string> l_Takes = new List<string> { "intro", "chorus", "bridge" };
            l_Takes.SaveToIsolatedStorageCompressed("takes.zip", "secret");
            // Loads through a fresh empty list, with the same file name and second argument as the
            // save above, and casts the returned object back to List<string>.
            List<string> l_Loaded = (List<string>)new List<string>().LoadFromIsolatedStorageCompressed("takes.zip", "secret");
            Console.WriteLine("compressed save and load: " + l_Loaded.ToString(", "));

            IEnumerable<string> l_Items = Enumerable.Range(1, 10).Select(a_Number => "t" + a_Number);
            foreach (IGrouping<int, string> l_Segment in l_Items.Segment(3))
                Console.WriteLine("segment " + l_Segment.Key + ": " + l_Segment.ToString(" "));

            DateTime l_Time = new DateTime(2026, 12, 14, 10, 7, 40);
            // Rounds the same time once for each value of the Rounding enum, so a value added to
            // it is printed too.
            foreach (DateTimeExtensionMethods.Rounding l_Rounding in Enum.GetValues(typeof(DateTimeExtensionMethods.Rounding)))
                Console.WriteLine("10:07:40 rounded " + l_Rounding + " to 15 minutes: " + l_Time.RoundToMinutes(15, l_Rounding).ToString("HH:mm"));
        }
        // ---
        private static void Tools(string a_ImageFile)
        {
            WaveView l_WaveView = new WaveView { Width = 480, Height = 202 };
            l_WaveView.InitializeWaveView();
            // 4800 samples with a period of 1600 samples gives three full cycles, at an amplitude
            // of 12000 out of the 32767 a short allows.
            short[] l_Sine = Enumerable.Range(0, 4800).Select(i => (short)(12000 * Math.Sin(i * 2 * Math.PI / 1600))).ToArray();
            l_WaveView.RenderOscilloscope(l_Sine);
            // The bitmap comes from the view's first child cast to Image; any other element there
            // throws InvalidCastException.
            WriteableBitmap l_Bitmap = ((Image)l_WaveView.Children[0]).Source;
            using (FileStream l_File = File.Create(a_ImageFile))
            {
                // Binary PPM header: P6, width and height, then 255 as the largest channel value;
                // the pixel bytes follow directly.
                byte[] l_Header = ("P6\n" + l_Bitmap.PixelWidth + " " + l_Bitmap.PixelHeight + "\n255\n").ToBytesUtf8();
                l_File.WriteArray(l_Header);
                // Each ARGB int gives three bytes: red from bits 16 to 23, green from 8 to 15,
                // blue from 0 to 7. The byte casts keep only the low 8 bits, and alpha is dropped,
                // so 0xFF204060 becomes 0x20 0x40 0x60.
                l_File.WriteArray(l_Bitmap.Pixels.SelectMany(a_Pixel => new[] { (byte)(a_Pixel >> 16), (byte)(a_Pixel >> 8), (byte)a_Pixel }).ToArray());
            }
            Console.WriteLine("oscilloscope of a sine written to " + a_ImageFile);

            // 2048 samples of 1000 Hz at 8000 Hz: 8 samples a cycle, 256 cycles, amplitude 16000.
            short[] l_Tone = Enumerable.Range(0, 2048).Select(i => (short)(16000 * Math.Sin(i * 2 * Math.PI * 1000 / 8000))).ToArray();
            byte[] l_Levels = PeakMeter.CalculateFrequencies(l_Tone, 8000);
            Console.WriteLine("band levels of a 1000 Hz tone at 8000 Hz: " + string.Join(" ", l_Levels));
        }
        // ---
        private static int Post(string[] a_Args)
        {
            // Each argument after the URL is split at its first '=' only: a=b=c gives name a and
            // value b=c, a bare name gets an empty value, and a name given twice makes
            // ToDictionary throw ArgumentException.
            Dictionary<string, object> l_Parameters = a_Args.Skip(2).Select(a_Pair => a_Pair.Split(new[] { '=' }, 2))
                .ToDictionary(a_Pair => a_Pair[0], a_Pair => (object)(a_Pair.Length > 1 ? a_Pair[1] : string.Empty));
            PostClient l_PostClient = new PostClient(l_Parameters);
            ManualResetEventSlim l_Done = new ManualResetEventSlim();
            int l_ExitCode = 0;
            l_PostClient.DownloadStringCompleted += (a_Sender, a_Completed) =>
            {
                // The exit code is written before Set, so Main sees it once Wait returns; an error
                // gives 1 and prints its message instead of the reply.
                if (a_Completed.Error != null) l_ExitCode = 1;
                Console.WriteLine(a_Completed.Error != null ? "Error: " + a_Completed.Error.Message : a_Completed.Result);
                l_Done.Set();
            };
            l_PostClient.DownloadStringAsync(new Uri(a_Args[1]));
            // Blocks Main until the completion handler has run, whichever thread raises it.
            l_Done.Wait();
            return l_ExitCode;
        }
    }
}
