// Stand-in for the Silverlight renderer's UI surface that Tools calls (System.Windows,
// System.Windows.Controls, System.Windows.Media, System.Windows.Media.Imaging). It draws nothing;
// its layout is only where Canvas.SetLeft / Canvas.SetTop placed an element, and TransformToVisual
// gives the translation between two placed elements.
using System.Collections.Generic;

namespace System.Windows
{
    public delegate void RoutedEventHandler(object sender, RoutedEventArgs e);
    public delegate void SizeChangedEventHandler(object sender, SizeChangedEventArgs e);

    public class RoutedEventArgs : EventArgs
    {
    }

    public class SizeChangedEventArgs : RoutedEventArgs
    {
    }

    public struct Point
    {
        public double X { get; set; }
        public double Y { get; set; }
        // ---
        public Point(double a_X, double a_Y)
        {
            X = a_X;
            Y = a_Y;
        }
    }

    public class UIElement
    {
        internal double m_Left;
        internal double m_Top;
        public Threading.Dispatcher Dispatcher
        {
            get { return Deployment.Current.Dispatcher; }
        }
        // ---
        public Media.GeneralTransform TransformToVisual(UIElement a_Visual)
        {
            // Only the difference of the two Canvas offsets counts, with no parents, transforms or
            // sizes as on the phone. An element at (10, 20) taken to a visual at (4, 5) gives an
            // offset of (6, 15), so Transform of (0, 0) gives (6, 15).
            return new Media.GeneralTransform(m_Left - a_Visual.m_Left, m_Top - a_Visual.m_Top);
        }
    }

    public class FrameworkElement : UIElement
    {
        public double Width { get; set; } = double.NaN;
        public double Height { get; set; } = double.NaN;
#pragma warning disable CS0067 // raised by the renderer, which is not here
        public event RoutedEventHandler Loaded;
        public event SizeChangedEventHandler SizeChanged;
#pragma warning restore CS0067
    }
}

namespace System.Windows.Controls
{
    public class StackPanel : FrameworkElement
    {
        public List<UIElement> Children { get; } = new List<UIElement>();
    }

    public class Image : FrameworkElement
    {
        public Media.Imaging.WriteableBitmap Source { get; set; }
    }

    public static class Canvas
    {
        public static void SetLeft(UIElement a_Element, double a_Length)
        {
            // Stores the offset on any element whatever its parent, where the phone's Canvas.Left
            // only places children of a Canvas.
            a_Element.m_Left = a_Length;
        }
        // ---
        public static void SetTop(UIElement a_Element, double a_Length)
        {
            a_Element.m_Top = a_Length;
        }
    }
}

namespace System.Windows.Media
{
    public struct Color
    {
        public byte A { get; set; }
        public byte R { get; set; }
        public byte G { get; set; }
        public byte B { get; set; }
        // ---
        public static Color FromArgb(byte a_A, byte a_R, byte a_G, byte a_B)
        {
            return new Color { A = a_A, R = a_R, G = a_G, B = a_B };
        }
    }

    public class GeneralTransform
    {
        private readonly double m_OffsetX;
        private readonly double m_OffsetY;
        // ---
        internal GeneralTransform(double a_OffsetX, double a_OffsetY)
        {
            m_OffsetX = a_OffsetX;
            m_OffsetY = a_OffsetY;
        }
        // ---
        public Point Transform(Point a_Point)
        {
            return new Point(a_Point.X + m_OffsetX, a_Point.Y + m_OffsetY);
        }
    }
}

namespace System.Windows.Media.Imaging
{
    /// <summary>
    /// A bitmap of PixelWidth x PixelHeight ARGB ints, row by row.
    /// </summary>
    public class WriteableBitmap
    {
        public int PixelWidth { get; private set; }
        public int PixelHeight { get; private set; }
        public int[] Pixels { get; private set; }
        // ---
        public WriteableBitmap(int a_PixelWidth, int a_PixelHeight)
        {
            PixelWidth = a_PixelWidth;
            PixelHeight = a_PixelHeight;
            Pixels = new int[a_PixelWidth * a_PixelHeight];
        }
        // ---
        public void Invalidate()
        {
            // The renderer would redraw the bitmap here; there is none to tell.
        }
    }
}
