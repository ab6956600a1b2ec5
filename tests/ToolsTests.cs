/*
 * Tests the Tools drawing, colour, wave-view, peak-meter and UI-position helpers. Shapes are drawn
 * with the ink value 7 on a 10 by 10 WriteableBitmap, and IsSet reads its Pixels array row by row
 * at index y * 10 + x. This lets exact pixel counts and single points be checked. The WaveView and
 * PeakMeter tests feed synthetic sine or constant samples and check where the drawn colours land
 * or which band is loudest.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Tools;
using Xunit;

namespace Tests
{
    public class ToolsTests
    {
        private const int c_Ink = 7;
        private readonly WriteableBitmap m_Bitmap = new WriteableBitmap(10, 10);
        // ---
        private bool IsSet(int a_X, int a_Y)
        {
            return m_Bitmap.Pixels[a_Y * 10 + a_X] == c_Ink;
        }
        // ---
        [Fact]
        public void Drawing_ClearColourAndHelpers()
        {
            m_Bitmap.Clear(Color.FromArgb(0xFF, 0x10, 0x20, 0x30));
            Assert.All(m_Bitmap.Pixels, a_Pixel => Assert.Equal(unchecked((int)0xFF102030), a_Pixel));
            Assert.Equal(unchecked((int)0xFF102030), Colour.BuildColour(0xFF, 0x10, 0x20, 0x30));
            m_Bitmap.Clear();
            Assert.All(m_Bitmap.Pixels, a_Pixel => Assert.Equal(0, a_Pixel));
            // Instantiate makes a new array of 3 copies of 4, while Fill writes into the given
            // array and returns that same instance.
            Assert.Equal(new[] { 4, 4, 4 }, Tools.Array.Instantiate(3, 4));
            int[] l_Array = new int[2];
            Assert.Same(l_Array, Tools.Array.Fill(l_Array, 9));
            Assert.Equal(new[] { 9, 9 }, l_Array);
        }
        // ---
        [Theory]
        [InlineData(1, 1, 6, 1)]
        [InlineData(2, 8, 2, 3)]
        [InlineData(8, 8, 2, 5)]
        public void Lines_DrawLineAndDdaLeaveOutTheEndWhileBresenhamDrawsBoth(int a_X1, int a_Y1, int a_X2, int a_Y2)
        {
            m_Bitmap.DrawLine(a_X1, a_Y1, a_X2, a_Y2, c_Ink);
            Assert.True(IsSet(a_X1, a_Y1));
            // The end point is left out. From (1,1) to (6,1) the longer axis spans 5, so DrawLine
            // and DDA set 5 pixels and Bresenham, which draws both ends, sets 6.
            Assert.False(IsSet(a_X2, a_Y2));
            int l_Length = Math.Max(Math.Abs(a_X2 - a_X1), Math.Abs(a_Y2 - a_Y1));
            Assert.Equal(l_Length, m_Bitmap.Pixels.Count(a_Pixel => a_Pixel == c_Ink));
            m_Bitmap.Clear();
            m_Bitmap.DrawLineDDA(a_X1, a_Y1, a_X2, a_Y2, c_Ink);
            Assert.True(IsSet(a_X1, a_Y1) && !IsSet(a_X2, a_Y2));
            Assert.Equal(l_Length, m_Bitmap.Pixels.Count(a_Pixel => a_Pixel == c_Ink));
            m_Bitmap.Clear();
            m_Bitmap.DrawLineBresenham(a_X1, a_Y1, a_X2, a_Y2, c_Ink);
            Assert.True(IsSet(a_X1, a_Y1) && IsSet(a_X2, a_Y2));
            Assert.Equal(l_Length + 1, m_Bitmap.Pixels.Count(a_Pixel => a_Pixel == c_Ink));
        }
        // ---
        [Fact]
        public void Shapes_PolylineTriangleAndQuadCorners()
        {
            m_Bitmap.DrawPolyline(new[] { 0, 0, 4, 0, 4, 4 }, c_Ink);
            Assert.True(IsSet(0, 0) && IsSet(4, 0) && IsSet(4, 3));
            // Each polyline segment leaves out its end, so the last point (4,4) stays clear.
            Assert.False(IsSet(4, 4));
            m_Bitmap.Clear();
            m_Bitmap.DrawTriangle(1, 1, 8, 1, 1, 8, c_Ink);
            Assert.True(IsSet(1, 1) && IsSet(8, 1) && IsSet(1, 8));
            m_Bitmap.Clear();
            // A Color with A, R and G at 0 and B at 7 packs to the int 7 that IsSet looks for.
            m_Bitmap.DrawQuad(1, 1, 8, 1, 8, 8, 1, 8, Color.FromArgb(0, 0, 0, c_Ink));
            Assert.True(IsSet(1, 1) && IsSet(8, 1) && IsSet(8, 8) && IsSet(1, 8));
            // The outline of the square from 1 to 8 has 4 sides of 7 pixels each, 28 in all, so no
            // corner is counted twice.
            Assert.Equal(28, m_Bitmap.Pixels.Count(a_Pixel => a_Pixel == c_Ink));
        }
        // ---
        [Fact]
        public void Rectangles_FourSidesWithInclusiveCornersAndFilled()
        {
            m_Bitmap.DrawRectangle(2, 1, 6, 4, c_Ink);
            for (int y = 0; y < 10; y++)
                for (int x = 0; x < 10; x++)
                {
                    bool l_OnSide = (x == 2 || x == 6) && y >= 1 && y <= 4 || (y == 1 || y == 4) && x >= 2 && x <= 6;
                    Assert.True(l_OnSide == IsSet(x, y), "(" + x + "," + y + ")");
                }
            m_Bitmap.Clear();
            m_Bitmap.DrawFilledRectangle(2, 1, 6, 4, c_Ink);
            // Corners are inclusive, so the filled bounds give 5 columns by 4 rows, 20 pixels.
            Assert.Equal(20, m_Bitmap.Pixels.Count(a_Pixel => a_Pixel == c_Ink));
            Assert.True(IsSet(2, 1) && IsSet(6, 4) && !IsSet(7, 4) && !IsSet(2, 5));
        }
        // ---
        [Fact]
        public void Ellipse_ReachesItsFourExtremePoints()
        {
            m_Bitmap.DrawEllipseCentered(5, 5, 3, 2, c_Ink);
            // With centre (5,5) and radii 3 and 2, the extremes are at x 2 and 8 and at y 3 and 7.
            // The centre itself is not drawn.
            Assert.True(IsSet(8, 5) && IsSet(2, 5) && IsSet(5, 7) && IsSet(5, 3));
            Assert.False(IsSet(5, 5));
            m_Bitmap.Clear();
            m_Bitmap.DrawEllipse(1, 1, 9, 7, c_Ink);
            Assert.True(IsSet(9, 4) && IsSet(1, 4) && IsSet(5, 1) && IsSet(5, 7));
        }
        // ---
        [Fact]
        public void Pixels_OpaqueAndPremultiplied()
        {
            m_Bitmap.SetPixel(1, 2, 100, 200, 50, 255);
            // Index 21 is (1,2). The expected value is the colour premultiplied by alpha and
            // truncated: with alpha 100, 200 becomes 78, 50 becomes 19 and 255 becomes 100.
            Assert.Equal(100 << 24 | 78 << 16 | 19 << 8 | 100, m_Bitmap.Pixels[21]);
            m_Bitmap.SetPixeli(3, 1, 2, 3);
            // SetPixeli takes a flat index, here 3, and stores the colour with alpha 255.
            Assert.Equal(unchecked((int)0xFF010203), m_Bitmap.Pixels[3]);
            m_Bitmap.SetPixel(0, 1, 51, Color.FromArgb(0, 255, 255, 255));
            // Alpha 51 comes from the argument, not the Color, and 255 scaled by 51/255 gives 51
            // in each channel.
            Assert.Equal(51 << 24 | 51 << 16 | 51 << 8 | 51, m_Bitmap.Pixels[10]);
            m_Bitmap.SetPixeli(4, Color.FromArgb(255, 9, 8, 7));
            Assert.Equal(unchecked((int)0xFF090807), m_Bitmap.Pixels[4]);
        }
        // ---
        private static WriteableBitmap Render(short[] a_Samples)
        {
            WaveView l_WaveView = new WaveView { Width = 480, Height = 202 };
            l_WaveView.InitializeWaveView();
            l_WaveView.RenderOscilloscope(a_Samples);
            return ((Image)l_WaveView.Children.Single()).Source;
        }
        // ---
        [Fact]
        public void WaveView_DrawsTheWaveInsideItsBorder()
        {
            short[] l_Sine = Enumerable.Range(0, 4800).Select(i => (short)(12000 * Math.Sin(i * 2 * Math.PI / 1600))).ToArray();
            WriteableBitmap l_Bitmap = Render(l_Sine);
            int l_Border = Colour.BuildColour(0xFF, 0x80, 0x80, 0x80);
            Assert.Equal(new[] { 480, 202 }, new[] { l_Bitmap.PixelWidth, l_Bitmap.PixelHeight });
            // Indices 0, 479, 201*480 and 202*480-1 are the four corners, all in border grey.
            Assert.All(new[] { 0, 479, 201 * 480, 202 * 480 - 1 }, a_Index => Assert.Equal(l_Border, l_Bitmap.Pixels[a_Index]));
            int[] l_WaveRows = Enumerable.Range(0, l_Bitmap.Pixels.Length).Where(i => l_Bitmap.Pixels[i] == Colour.BuildColour(0xFF, 0, 0x7F, 0xFF)).Select(i => i / 480).ToArray();
            Assert.InRange(l_WaveRows.Min(), 20, 40);
            Assert.InRange(l_WaveRows.Max(), 160, 180);
        }
        // ---
        [Fact]
        public void WaveView_IgnoresShortBuffersAndMarksClippedSamples()
        {
            // A buffer of 255 samples draws nothing, not even the border.
            Assert.All(Render(new short[255]).Pixels, a_Pixel => Assert.Equal(0, a_Pixel));
            short[] l_Clipped = Enumerable.Repeat(short.MaxValue, 4800).ToArray();
            int[] l_Pixels = Render(l_Clipped).Pixels;
            // Samples at full scale show up in the red colour, and the normal wave colour is
            // absent.
            Assert.Contains(Colour.BuildColour(0xFF, 0xFF, 0x20, 0x20), l_Pixels);
            Assert.DoesNotContain(Colour.BuildColour(0xFF, 0, 0x7F, 0xFF), l_Pixels);
        }
        // ---
        [Fact]
        public void PeakMeter_ToneBandBeatsTheOthersAndSilenceGivesZeros()
        {
            // A 1000 Hz tone sampled at 8000 Hz must peak in band 5 at a level of 100 to 130.
            // Silence must give all zeros, and 1600 samples must still peak in band 5.
            short[] l_Tone = Enumerable.Range(0, 2048).Select(i => (short)(16000 * Math.Sin(i * 2 * Math.PI * 1000 / 8000))).ToArray();
            byte[] l_Levels = PeakMeter.CalculateFrequencies(l_Tone, 8000);
            Assert.Equal(5, System.Array.IndexOf(l_Levels, l_Levels.Max()));
            Assert.InRange(l_Levels[5], 100, 130);
            Assert.Equal(new byte[l_Levels.Length], PeakMeter.CalculateFrequencies(new short[2048], 8000));
            byte[] l_ShortLevels = PeakMeter.CalculateFrequencies(l_Tone.Take(1600).ToArray(), 8000);
            Assert.Equal(5, System.Array.IndexOf(l_ShortLevels, l_ShortLevels.Max()));
        }
        // ---
        [Fact]
        public void UI_GetPositionRelativeToRootVisualOrAnotherElement()
        {
            StackPanel l_Root = new StackPanel();
            new Application { RootVisual = l_Root };
            Image l_Image = new Image();
            StackPanel l_Other = new StackPanel();
            Canvas.SetLeft(l_Root, 10);
            Canvas.SetTop(l_Root, 20);
            Canvas.SetLeft(l_Image, 50);
            Canvas.SetTop(l_Image, 70);
            Canvas.SetLeft(l_Other, 5);
            // Without a second element, the position is taken against the application's
            // RootVisual: image (50,70) minus root (10,20) gives (40,50). Against the other panel,
            // the expected (45,70) differs from the image's own position only by that panel's left
            // of 5.
            Assert.Equal(new Point(40, 50), UI.GetPosition(l_Image));
            Assert.Equal(new Point(45, 70), UI.GetPosition(l_Image, l_Other));
        }
    }
}
