/*
 * Draws an oscilloscope trace of audio samples into a WriteableBitmap that a child Image displays.
 * On Loaded, the bitmap and a same-sized buffer of opaque black pixels are built once from the
 * panel's Width and Height, so both must be set before the panel loads. RenderOscilloscope queues
 * drawing onto the UI dispatcher. Each render restores the bitmap from the buffer, joins one
 * sample per pixel column with line segments, adds a grey border and invalidates the bitmap so it
 * repaints. Hide does the clear and invalidate without drawing a trace.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System;
using System.Runtime.CompilerServices;

namespace Tools
{
    public class WaveView : StackPanel
    {
        private WriteableBitmap _outputWriteableBitmap;

        /// <summary>
        /// Prebuilt frame of the clear colour, copied over the bitmap to erase it in one call.
        /// </summary>
        private int[] _clearBuffer;

        private int _BoxColour = Colour.BuildColour(0xFF, 0x80, 0x80, 0x80);
        private int _WaveColour = Colour.BuildColour(0xFF, 0x00, 0x7F, 0xFF);
        private int _WaveColourOverload = Colour.BuildColour(0xFF, 0xFF, 0x20, 0x20);

        private int _clearColour = Colour.BuildColour(0xFF, 0, 0, 0);

    
        public WaveView()
        {
            SizeChanged += new SizeChangedEventHandler(WaveView_SizeChanged);
            Loaded += new RoutedEventHandler(WaveView_Loaded);
        }

        void WaveView_Loaded(object sender, RoutedEventArgs e)
        {
            InitializeWaveView();
        }

        void WaveView_SizeChanged(object sender, SizeChangedEventArgs e)
        {
        }

        public void InitializeWaveView()
        {
            if (_outputWriteableBitmap == null)
            {
                _outputWriteableBitmap = new WriteableBitmap((int)Width, (int)Height);

                _clearBuffer = Array.Instantiate(_outputWriteableBitmap.Pixels.Length, _clearColour);

                Image display = new Image()
                {
                    Width = this.Width,
                    Height = this.Height,
                    Source = _outputWriteableBitmap,
                };

                Children.Add(display);
            }
        }

        private void DrawBorder()
        {
            _outputWriteableBitmap.DrawRectangle(0, 0, (int)Width-1, (int)Height-1, _BoxColour);
        }

        public void RenderOscilloscope(short[] samples)
        {
            // Drawing is posted to the dispatcher because the bitmap and its Image belong to the
            // UI thread.
            Dispatcher.BeginInvoke(() => RenderOscilloscopeInvoked(samples));
        }

        private void RenderOscilloscopeInvoked(short[] samples)
        {
            // Buffers shorter than 256 samples are ignored, and the previous frame stays on
            // screen.
            if (samples.Length < 256) return;

            var height = (int)Height-2;

            var dataSize = samples.Length;
            var displayWidth = (int)Width;

            // Get the number of samples per pixel
            var steps = dataSize / displayWidth;

            var halfHeight = height/2;

            // Maps a sample of 16384 to 99% of halfHeight, for example height 100 gives halfHeight
            // 50, so 8192 becomes 24 plus 50, row 74. Positive samples land lower on screen
            // because rows grow downward.
            double scale = halfHeight / 16384.0 * 0.99;

            int current, next;

            int lastX = 2;
            int lastY = halfHeight;

            int stepInt = 1;

            // The trace starts at sample 16 and column 2, with the first segment drawn from the
            // vertical middle.
            int i = 16;
            ClearOutputBitmap();

            var j = 2;
            while (i < samples.Length)
            {
                next = j;
                current = (int)(scale * samples[i])+halfHeight;
                if (current < 0) current = 0;
                if (current > height) current = height;
                j += stepInt;
                var colour = _WaveColour;
                // Points within 4 rows of the top or bottom edge, including clamped ones, are
                // drawn in the overload colour.
                if (current < 4 || current > height-4) colour = _WaveColourOverload;

                if (next > Width) break;

                _outputWriteableBitmap.DrawLine(lastX, lastY, next, current, colour);
                lastX = next;
                lastY = current;
                i += steps;
            }

            DrawBorder();
            FlushOutputBitmap();
        }

        private void FlushOutputBitmap()
        {
            _outputWriteableBitmap.Invalidate();
        }

        public void Hide()
        {
            ClearOutputBitmap();
            FlushOutputBitmap();
        }


        private void ClearOutputBitmap()
        {
            _clearBuffer.CopyTo(_outputWriteableBitmap.Pixels, 0);
        }

    }

}
