using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;


namespace Tools
{
    /// <summary>
    /// Some WriteableBitmap extensions.
    /// </summary>
    public static class WriteableBitmapExtensions
    {
        /// <summary>
        /// Scales a 0..255 alpha byte to 0..1 for premultiplying, so each pixel costs a multiply
        /// instead of a divide.
        /// </summary>
        private const float PreMultiplyFactor = 1f / 255f;

        /// <summary>
        /// Clears the specified bitmap.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="color">The color.</param>
        public static void Clear(this WriteableBitmap bmp, Color color)
        {
            // Get convenience values
            int argb = color.A << 24 | color.R << 16 | color.G << 8 | color.B;
            int[] pixels = bmp.Pixels;
            int len = pixels.Length;

            // Clear the array
            for (int i = 0; i < len; i++)
            {
                // Every pixel gets the same packed value as is. With A below 255 the colour
                // channels are not premultiplied, unlike the alpha SetPixel overloads.
                pixels[i] = argb;
            }
        }

        /// <summary>
        /// Clears the specified bitmap with black.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        public static void Clear(this WriteableBitmap bmp)
        {
            // Use Array.Clear to init with the default value. 
            // This should be faster for large array than using a for loop.
            System.Array.Clear(bmp.Pixels, 0, bmp.Pixels.Length);
        }

        /// <summary>
        /// Draws a line with DDA line algorithm.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawLineDDA(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color)
        {
            // Convert color to int
            int colorBits = color.A << 24 | color.R << 16 | color.G << 8 | color.B;

            // The int overload does the drawing. Every Color overload in this class packs the same
            // way, with alpha in the top byte.
            DrawLineDDA(bmp, x1, y1, x2, y2, colorBits);
        }

        /// <summary>
        /// Draws a line with DDA line algorithm.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawLineDDA(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color)
        {
            int w = bmp.PixelWidth;
            int[] pixels = bmp.Pixels;

            // Differences and steps
            int dx = x2 - x1;
            int dy = y2 - y1;
            // The step count is the larger of |dx| and |dy|, so each iteration moves at most one
            // pixel on either axis. Example: (0,0) to (6,2) gives 6 steps of 1 and 1/3.
            int stepCount = dy >= 0 ? dy : -dy;
            int dxAbs = dx >= 0 ? dx : -dx;
            if (dxAbs > stepCount)
            {
                stepCount = dxAbs;
            }

            // Prevent DevideByZeroException if both start and end point are equal.
            if (stepCount != 0)
            {
                float xstep = dx / (float)stepCount;
                float ystep = dy / (float)stepCount;

                // Start pixel
                float xf = x1;
                float yf = y1;
                // Exactly stepCount pixels are written, from (x1,y1) up to but not including
                // (x2,y2). No clipping is done, so every point of the line must lie inside the
                // bitmap.
                for (int i = 0; i < stepCount; i++)
                {
                    // The cast truncates toward zero, so for positive coordinates fractional
                    // positions round down.
                    pixels[(int)yf * w + (int)xf] = color;
                    xf += xstep;
                    yf += ystep;
                }
            }
        }

        /// <summary>
        /// Draws a line using 8.8 fixed point steps.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawLine(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color)
        {
            // Convert color to int
            int colorBits = color.A << 24 | color.R << 16 | color.G << 8 | color.B;

            DrawLine(bmp, x1, y1, x2, y2, colorBits);
        }

        /// <summary>
        /// Draws a line using 8.8 fixed point steps.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawLine(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color)
        {
            int w = bmp.PixelWidth;
            int[] pixels = bmp.Pixels;

            // Differences and steps
            int dx = x2 - x1;
            int dy = y2 - y1;
            int ix, iy;

            int dyAbs;
            if (dy >= 0)
            {
                // Only the steep branch uses iy. It is one row in 8.8 format and is later
                // multiplied by the width.
                iy = 1 << 8; // Shift to the 8.8 fix point format
                dyAbs = dy;
            }
            else
            {
                // Negative Steps (directions)
                iy = -1 << 8;
                dyAbs = -dy;
            }

            int dxAbs;
            if (dx >= 0)
            {
                // Only the shallow branch uses ix, which steps x1 itself one whole column at a
                // time.
                ix = 1;
                dxAbs = dx;
            }
            else
            {
                ix = -1;
                dxAbs = -dx;
            }

            // In a shallow line x advances one column per pixel while y carries an 8.8 fraction.
            // Example: dx=4, dy=1 gives step 64, so y goes 0, 64, 128, 192 and every pixel stays
            // on row y1.
            if (dxAbs > dyAbs)
            {
                int step = (dy << 8) / dxAbs;
                int y = y1 << 8;
                // The end point is not drawn. A zero-length line draws nothing; the steep branch
                // checks for that case explicitly.
                for (int i = 0; i < dxAbs; i++)
                {
                    pixels[(y >> 8) * w + x1] = color;
                    x1 += ix;
                    y += step;
                }
            }
            else
            {
                // Both deltas are zero here, so there is nothing to draw and dividing by dyAbs
                // would throw.
                if (dyAbs == 0)
                {
                    return;
                }

                int stepx = (dx << 8) / dyAbs;
                // The steep branch walks the flat pixel index in 8.8 format. Each step adds one
                // row (iy*w) plus the x fraction stepx. Because of the shift, x1 + y1*w must stay
                // below 2^23 (8,388,608) or the int overflows.
                int x = (x1 + y1 * w) << 8;
                int indexStep = iy * w + stepx;
                for (int i = 0; i < dyAbs; i++)
                {
                    pixels[x >> 8] = color;
                    x += indexStep;
                }
            }
        }

        /// <summary>
        /// Draws a line with the Bresenham algorithm.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawLineBresenham(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color)
        {
            int w = bmp.PixelWidth;
            int[] pixels = bmp.Pixels;

            // Differences and steps
            int xd = x2 - x1;
            int yd = y2 - y1;
            // xs and ys are -1, 0 or 1. A zero keeps a flat or vertical line from drifting on that
            // axis.
            int xs = 0;
            if (xd < 0)
            {
                xd = -xd;
                xs = -1;
            }
            else if (xd > 0)
            {
                xs = 1;
            }

            int ys = 0;
            if (yd < 0)
            {
                yd = -yd;
                ys = -1;
            }
            else if (yd > 0)
            {
                ys = 1;
            }

            int asx;
            int asy;
            int bsx;
            int bsy;
            int D;
            // asx/asy is the straight step along the major axis and bsx/bsy the diagonal step. D
            // is the minor delta, and in both branches xd ends up as the major delta.
            if (xd > yd)
            {
                asx = xs;
                asy = 0;
                bsx = xs;
                bsy = ys;
                D = yd;
            }
            else
            {
                asx = 0;
                asy = ys;
                bsx = xs;
                bsy = ys;
                D = xd;
                xd = yd;
            }

            int x = x1;
            int y = y1;
            // Starting the error at half the major delta centres the diagonal steps along the
            // line.
            int e = xd >> 1;
            // Unlike DrawLine, both end points are drawn, xd+1 pixels in all, and a zero-length
            // line still sets one pixel. No clipping is done.
            pixels[y * w + x] = color; // First pixel

            for (int i = 0; i < xd; i++)
            {
                e -= D;
                if (e < 0)
                {
                    e += xd;
                    x += bsx;
                    y += bsy;
                }
                else
                {
                    x += asx;
                    y += asy;
                }

                pixels[y * w + x] = color; // One pixel
            }
        }

        /// <summary>
        /// Draws a 2d polyline. Even if coordinates are outside the viewport the line will be drawn (but not visible).
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="points">The points array.</param>
        /// <param name="color">The color.</param>
        public static void DrawPolyline(this WriteableBitmap bmp, int[] points, Color color)
        {
            // Convert color to int
            int colorBits = color.A << 24 | color.R << 16 | color.G << 8 | color.B;

            DrawPolyline(bmp, points, colorBits);
        }

        /// <summary>
        /// Draws a 2d polyline. Even if coordinates are outside the viewport the line will be drawn (but not visible).
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="points">The points array.</param>
        /// <param name="color">The color.</param>
        public static void DrawPolyline(this WriteableBitmap bmp, int[] points, int color)
        {
            // points holds flat x,y pairs and needs at least one pair. A single pair draws
            // nothing, and an odd length throws on the last points[i + 1].
            int x1 = points[0];
            int y1 = points[1];
            int x2, y2;

            for (int i = 2; i < points.Length; i += 2)
            {
                x2 = points[i];
                y2 = points[i + 1];
                // Each segment leaves out its end point, and the next segment starts on it. Only
                // the final point of the whole polyline stays undrawn.
                DrawLine(bmp, x1, y1, x2, y2, color);
                x1 = x2;
                y1 = y2;
            }
        }

        /// <summary>
        /// Draws a triangle.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="x3">The x3 coordinate (column).</param>
        /// <param name="y3">The y3 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawTriangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int x3, int y3, Color color)
        {
            // Convert color to int
            int colorBits = color.A << 24 | color.R << 16 | color.G << 8 | color.B;

            DrawTriangle(bmp, x1, y1, x2, y2, x3, y3, colorBits);
        }

        /// <summary>
        /// Draws a triangle.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="x3">The x3 coordinate (column).</param>
        /// <param name="y3">The y3 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawTriangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int x3, int y3, int color)
        {
            // Each side leaves out its own end point, which is where the next side starts, so all
            // three corners get drawn.
            DrawLine(bmp, x1, y1, x2, y2, color);
            DrawLine(bmp, x2, y2, x3, y3, color);
            DrawLine(bmp, x3, y3, x1, y1, color);
        }

        /// <summary>
        /// Draws a closed quad.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="x3">The x3 coordinate (column).</param>
        /// <param name="y3">The y3 coordinate (row).</param>
        /// <param name="x4">The x4 coordinate (column).</param>
        /// <param name="y4">The y4 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawQuad(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, Color color)
        {
            // Convert color to int
            int colorBits = color.A << 24 | color.R << 16 | color.G << 8 | color.B;

            DrawQuad(bmp, x1, y1, x2, y2, x3, y3, x4, y4, colorBits);
        }

        /// <summary>
        /// Draws a closed quad.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x1 coordinate (column).</param>
        /// <param name="y1">The y1 coordinate (row).</param>
        /// <param name="x2">The x2 coordinate (column).</param>
        /// <param name="y2">The y2 coordinate (row).</param>
        /// <param name="x3">The x3 coordinate (column).</param>
        /// <param name="y3">The y3 coordinate (row).</param>
        /// <param name="x4">The x4 coordinate (column).</param>
        /// <param name="y4">The y4 coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawQuad(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int x3, int y3, int x4, int y4, int color)
        {
            // Each side's missing end point is the next side's start, so all four corners get
            // drawn.
            DrawLine(bmp, x1, y1, x2, y2, color);
            DrawLine(bmp, x2, y2, x3, y3, color);
            DrawLine(bmp, x3, y3, x4, y4, color);
            DrawLine(bmp, x4, y4, x1, y1, color);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x of the first coordinate (column).</param>
        /// <param name="y1">The y of the first coordinate (row).</param>
        /// <param name="x2">The x of the second coordinate (column).</param>
        /// <param name="y2">The y of the second coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawRectangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color)
        {
            // Convert color to int
            int colorBits = color.A << 24 | color.R << 16 | color.G << 8 | color.B;

            DrawRectangle(bmp, x1, y1, x2, y2, colorBits);
        }

        /// <summary>
        /// Draws a rectangle.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The x of the first coordinate (column).</param>
        /// <param name="y1">The y of the first coordinate (row).</param>
        /// <param name="x2">The x of the second coordinate (column).</param>
        /// <param name="y2">The y of the second coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawRectangle(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color)
        {
            int w = bmp.PixelWidth;
            int[] pixels = bmp.Pixels;
            // Requires x1 <= x2 and y1 <= y2, with both corners inside the bitmap. The corners are
            // inclusive.
            int index = y1 * w;
            int bottomIndex = y2 * w;
            int indexEnd = bottomIndex + x1;
            int indexEnd2 = index + x2;
            int indexTop = index + x1;

            // Draw the top and bottom
            for (int i = indexTop; i <= indexEnd2; i++)
            {
                // The top row y1 and bottom row y2 are filled together, over columns x1..x2.
                pixels[i] = color;
                pixels[indexEnd] = color;
                indexEnd++;
            }

            indexEnd2 = indexTop + w;
            // indexEnd finished one past the bottom-right corner. Moving it back one row makes it
            // the bound that stops the side loop after row y2-1. Example: w=10 with corners
            // (0,0),(3,3) fills top 0..3 and bottom 30..33; indexEnd then becomes 24 and the sides
            // fill 10, 13, 20, 23.
            indexEnd -= w;
            // The right edge starts at row y1+1 and column x2, and indexEnd2 does the same for the
            // left edge at x1.
            int rightIndex = index + x2 + w;

            // Draw the left and right
            while (rightIndex < indexEnd)
            {
                pixels[rightIndex] = color;
                pixels[indexEnd2] = color;
                indexEnd2 += w;
                rightIndex += w;
            }
        }

        /// <summary>
        /// Draws a filled rectangle.
        /// </summary>
        /// <param name="bitmap">The bitmap.</param>
        /// <param name="x1">The x of the first coordinate (column).</param>
        /// <param name="y1">The y of the first coordinate (row).</param>
        /// <param name="x2">The x of the second coordinate (column).</param>
        /// <param name="y2">The y of the second coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawFilledRectangle(this WriteableBitmap bitmap, int x1, int y1, int x2, int y2, int color)
        {
            int w = bitmap.PixelWidth;
            int[] pixels = bitmap.Pixels;
            int index = 0;
            // Both corners are inclusive. With x1 > x2 or y1 > y2 nothing is drawn, and no
            // clipping is done.
            for (int y = y1; y <= y2; y++)
            {
                index = y * w;
                for (int x = x1; x <= x2; x++)
                {
                    pixels[index + x] = color;
                }
            }
        }

        /// <summary>
        /// Draws a non aliased ellipse (midpoint algorithm).
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The left coordinate (column).</param>
        /// <param name="y1">The top coordinate (row).</param>
        /// <param name="x2">The right coordinate (column).</param>
        /// <param name="y2">The bottom coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawEllipse(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, Color color)
        {
            // Convert color to int
            int colorBits = color.A << 24 | color.R << 16 | color.G << 8 | color.B;

            DrawEllipse(bmp, x1, y1, x2, y2, colorBits);
        }

        /// <summary>
        /// Draws a non aliased ellipse (midpoint algorithm).
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x1">The left coordinate (column).</param>
        /// <param name="y1">The top coordinate (row).</param>
        /// <param name="x2">The right coordinate (column).</param>
        /// <param name="y2">The bottom coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void DrawEllipse(this WriteableBitmap bmp, int x1, int y1, int x2, int y2, int color)
        {
            // Get the int center and radii of the ellipse coordinates
            int halfWidth = (x2 - x1) >> 1;
            // The shift halves and rounds down, so an odd span loses its last pixel. Example:
            // x1=0, x2=9 gives radius 4 centred at 4, which covers 0..8.
            int halfHeight = (y2 - y1) >> 1;
            int xc = x1 + halfWidth;
            int yc = y1 + halfHeight;

            DrawEllipseCentered(bmp, xc, yc, halfWidth, halfHeight, color);
        }

        /// <summary>
        /// Draws a non aliased centered ellipse (midpoint algorithm).
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="xc">The center x coordinate (column).</param>
        /// <param name="yc">The center y coordinate (row).</param>
        /// <param name="xr">The x radius.</param>
        /// <param name="yr">The y radius.</param>
        /// <param name="color">The color.</param>
        public static void DrawEllipseCentered(this WriteableBitmap bmp, int xc, int yc, int xr, int yr, Color color)
        {
            // Convert color to int
            int colorBits = color.A << 24 | color.R << 16 | color.G << 8 | color.B;

            DrawEllipseCentered(bmp, xc, yc, xr, yr, colorBits);
        }

        /// <summary>
        /// Draws a non aliased centered ellipse (midpoint algorithm).
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="xc">The center x coordinate (column).</param>
        /// <param name="yc">The center y coordinate (row).</param>
        /// <param name="xr">The x radius.</param>
        /// <param name="yr">The y radius.</param>
        /// <param name="color">The color.</param>
        public static void DrawEllipseCentered(this WriteableBitmap bmp, int xc, int yc, int xr, int yr, int color)
        {
            // Get convenience variables
            int w = bmp.PixelWidth;
            int[] pixels = bmp.Pixels;

            // Midpoint algorithm
            int line1, line2;

            // Midpoint ellipse drawn in two regions. Part 1 starts at (xr, 0) and steps y every
            // iteration; Part 2 starts at (0, yr) and steps x. Each point is mirrored into all
            // four quadrants.
            int x = xr;
            int y = 0;
            int xrSqTwo = (xr * xr) << 1;
            int yrSqTwo = (yr * yr) << 1;
            int xChange = yr * yr * (1 - (xr << 1));
            int yChange = xr * xr;
            int ellipseError = 0;
            // xStopping and yStopping hold 2*yr²*x and 2*xr²*y, and Part 1 ends where they cross.
            // The product has to fit an int. Example: xr = yr = 1000 gives 2*10^6*1000 = 2*10^9,
            // just under int.MaxValue.
            int xStopping = yrSqTwo * xr;
            int yStopping = 0;

            // Part 1
            while (xStopping >= yStopping)
            {
                // No clipping is done, so the whole ellipse, centre plus both radii, must lie
                // inside the bitmap.
                line1 = (yc + y) * w;
                line2 = (yc - y) * w;

                // Draw the pixels
                pixels[xc + x + line1] = color;
                pixels[xc - x + line1] = color;
                pixels[xc - x + line2] = color;
                pixels[xc + x + line2] = color;
                y++;
                yStopping += xrSqTwo;
                ellipseError += yChange;
                yChange += xrSqTwo;
                // x moves one column inward once the doubled error plus xChange turns positive.
                if ((xChange + (ellipseError << 1)) > 0)
                {
                    x--;
                    xStopping -= yrSqTwo;
                    ellipseError += xChange;
                    xChange += yrSqTwo;
                }
            }

            x = 0;
            y = yr;
            // In Part 2 the row offsets are cached and recomputed only when y changes.
            line1 = (yc + y) * w;
            line2 = (yc - y) * w;
            xChange = yr * yr;
            yChange = xr * xr * (1 - (yr << 1));
            ellipseError = 0;
            xStopping = 0;
            yStopping = xrSqTwo * yr;

            // Part 2
            while (xStopping <= yStopping)
            {
                // Draw the pixels
                pixels[xc + x + line1] = color;
                pixels[xc - x + line1] = color;
                pixels[xc - x + line2] = color;
                pixels[xc + x + line2] = color;
                x++;
                xStopping += yrSqTwo;
                ellipseError += xChange;
                xChange += yrSqTwo;
                if ((yChange + (ellipseError << 1)) > 0)
                {
                    y--;
                    line1 = (yc + y) * w;
                    line2 = (yc - y) * w;
                    yStopping -= xrSqTwo;
                    ellipseError += yChange;
                    yChange += xrSqTwo;
                }
            }
        }

        /// <summary>
        /// Sets an opaque pixel color.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="index">The row index.</param>
        /// <param name="r">The r color component.</param>
        /// <param name="g">The g color component.</param>
        /// <param name="b">The b color component.</param>
        public static void SetPixeli(this WriteableBitmap bmp, int index, byte r, byte g, byte b)
        {
            // -16777216 is 0xFF000000, alpha 255 in the top byte, so no premultiply is needed.
            // index is the flat pixel index y * PixelWidth + x.
            bmp.Pixels[index] = -16777216 | r << 16 | g << 8 | b;
        }

        /// <summary>
        /// Sets an opaque pixel color.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x">The x coordinate (column).</param>
        /// <param name="y">The y coordinate (row).</param>
        /// <param name="r">The r color component.</param>
        /// <param name="g">The g color component.</param>
        /// <param name="b">The b color component.</param>
        public static void SetPixel(this WriteableBitmap bmp, int x, int y, byte r, byte g, byte b)
        {
            bmp.Pixels[y * bmp.PixelWidth + x] = -16777216 | r << 16 | g << 8 | b;
        }

        /// <summary>
        /// Sets pixel color with premultiply.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="index">The row index.</param>
        /// <param name="a">The a color component.</param>
        /// <param name="r">The r color component.</param>
        /// <param name="g">The g color component.</param>
        /// <param name="b">The b color component.</param>
        public static void SetPixeli(this WriteableBitmap bmp, int index, byte a, byte r, byte g, byte b)
        {
            float alpha = a * PreMultiplyFactor;
            // Each channel is premultiplied by alpha/255 and truncated. Example: a=100, r=200
            // gives 200*0.392 = 78.4, stored as 78.
            bmp.Pixels[index] = a << 24 | (byte)(r * alpha) << 16 | (byte)(g * alpha) << 8 | (byte)(b * alpha);
        }

        /// <summary>
        /// Sets pixel color with premultiply.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x">The x coordinate (column).</param>
        /// <param name="y">The y coordinate (row).</param>
        /// <param name="a">The a color component.</param>
        /// <param name="r">The r color component.</param>
        /// <param name="g">The g color component.</param>
        /// <param name="b">The b color component.</param>
        public static void SetPixel(this WriteableBitmap bmp, int x, int y, byte a, byte r, byte g, byte b)
        {
            float alpha = a * PreMultiplyFactor;
            bmp.Pixels[y * bmp.PixelWidth + x] = a << 24 | (byte)(r * alpha) << 16 | (byte)(g * alpha) << 8 | (byte)(b * alpha);
        }

        /// <summary>
        /// Sets pixel color with premultiply.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="index">The row index.</param>
        /// <param name="color">The color.</param>
        public static void SetPixeli(this WriteableBitmap bmp, int index, Color color)
        {
            float alpha = color.A * PreMultiplyFactor;
            // color.A supplies the alpha, so a Color with A=255 is stored with its channels
            // unchanged.
            bmp.Pixels[index] = color.A << 24 | (byte)(color.R * alpha) << 16 | (byte)(color.G * alpha) << 8 | (byte)(color.B * alpha);
        }

        /// <summary>
        /// Sets pixel color with premultiply.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x">The x coordinate (column).</param>
        /// <param name="y">The y coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void SetPixel(this WriteableBitmap bmp, int x, int y, Color color)
        {
            float alpha = color.A * PreMultiplyFactor;
            bmp.Pixels[y * bmp.PixelWidth + x] = color.A << 24 | (byte)(color.R * alpha) << 16 | (byte)(color.G * alpha) << 8 | (byte)(color.B * alpha);
        }

        /// <summary>
        /// Sets pixel color with premultiply.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="index">The row index.</param>
        /// <param name="a">The a color component.</param>
        /// <param name="color">The color.</param>
        public static void SetPixeli(this WriteableBitmap bmp, int index, byte a, Color color)
        {
            float alpha = a * PreMultiplyFactor;
            // The alpha comes from a; color.A is ignored.
            bmp.Pixels[index] = a << 24 | (byte)(color.R * alpha) << 16 | (byte)(color.G * alpha) << 8 | (byte)(color.B * alpha);
        }

        /// <summary>
        /// Sets pixel color with premultiply.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x">The x coordinate (column).</param>
        /// <param name="y">The y coordinate (row).</param>
        /// <param name="a">The a color component.</param>
        /// <param name="color">The color.</param>
        public static void SetPixel(this WriteableBitmap bmp, int x, int y, byte a, Color color)
        {
            float alpha = a * PreMultiplyFactor;
            bmp.Pixels[y * bmp.PixelWidth + x] = a << 24 | (byte)(color.R * alpha) << 16 | (byte)(color.G * alpha) << 8 | (byte)(color.B * alpha);
        }

        /// <summary>
        /// Sets the color a pixel from the bitmap.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="index">The index.</param>
        /// <param name="color">The color.</param>
        public static void SetPixeli(this WriteableBitmap bmp, int index, int color)
        {
            // The value is stored as given, with no packing or premultiply.
            bmp.Pixels[index] = color;
        }

        /// <summary>
        /// Sets the color a pixel from the bitmap.
        /// </summary>
        /// <param name="bmp">The bitmap.</param>
        /// <param name="x">The x coordinate (column).</param>
        /// <param name="y">The y coordinate (row).</param>
        /// <param name="color">The color.</param>
        public static void SetPixel(this WriteableBitmap bmp, int x, int y, int color)
        {
            bmp.Pixels[y * bmp.PixelWidth + x] = color;
        }
    }
}
