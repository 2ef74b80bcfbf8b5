/*
 * Renders a gradient built from color stops into a 256 by 256 Bgra32 bitmap, either from one
 * ColorGradientViewModel or from several bound values. Both Convert methods gather the stops, the
 * inverted flag, the gradient mode, the angle and the shift, and pass them to GetBitmap. GetBitmap
 * builds a GradientColorMap from the stops and computes a parameter t for each pixel in the shape
 * the mode selects. It then asks the map for the interpolated color at t and writes that color
 * with SetPixel. The map remembers its search position between calls, and each bitmap gets a new
 * map.
 */
using Bentley.UI.Drawing;
using System;
using System.Collections.ObjectModel;
using System.Windows.Data;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Bentley.UI.Vendor.Wpf
{
    // ColorGradientStop style converter.
    [ValueConversion(typeof(ColorGradientViewModel), typeof(ImageBrush))]
    public class ColorGradientConverter : IValueConverter, IMultiValueConverter
    {
        #region IValueConverter Members

        /// <summary>
        /// The single-value path returns the bare BitmapSource, or null when the value is not a
        /// ColorGradientViewModel.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            ColorGradientViewModel gradient = value as ColorGradientViewModel;
            if (gradient == null)
                return null;

            return GetBitmap(gradient.Stops, gradient.Inverted, gradient.GradientType, gradient.Angle, gradient.Shift);
        }

        /// <summary>
        /// The angle arrives in degrees, and the result is always 256 by 256 at 96 dpi. A mode with
        /// no case below leaves the buffer zeroed, which gives a fully transparent image.
        /// </summary>
        private static BitmapSource GetBitmap(ObservableCollection<ColorGradientStopViewModel> stops, bool inverted, GradientMode type, double angle, double shift)
        {
            GradientColorMap map = new GradientColorMap(stops, inverted);

            // Converts (180 - angle) degrees to radians. An angle of 0 becomes pi, which gives
            // cosin -1 and sine 0.
            angle = (180.0 - angle) * System.Math.PI / 180.0;
            float cosin = (float)System.Math.Cos(angle);
            float sine = (float)System.Math.Sin(angle);
            float pi2 = (float)(System.Math.PI / 2.0);
            float min, max, x0, y0, r, g, b, a;
            int width = 256, height = 256, stride, color, index, j, i;
            // Each Bgra32 pixel takes four bytes, so a row is 1024 bytes and the buffer is 262144
            // bytes.
            stride = width * 4;

            byte[] buffer = new byte[width * stride];

            switch (type)
            {
                case GradientMode.Liniar:
                case GradientMode.Reflect:
                    {
                        min = 0.0f;
                        max = 0.0f;
                        r = 0.0f;
                        // Shift moves the origin (x0, y0) along the direction by a quarter of
                        // shift. With shift 0 the origin is the image center.
                        x0 = 0.5f - 0.25f * (float)shift * cosin;
                        y0 = 0.5f - 0.25f * (float)shift * sine;

                        // Projects the four corners of the unit square onto the direction. min and
                        // max start at 0, so min ends at 0 or below and max at 0 or above, and t
                        // can then be scaled to reach the image edges.
                        for (i = 0; i < 2; i++)
                        {
                            for (j = 0; j < 2; j++)
                            {
                                r = (j - x0) * cosin + (i - y0) * sine;
                                if (r < min)
                                    min = r;
                                if (r > max)
                                    max = r;
                            }
                        }
                        // Pixel coordinates are normalized to 0..1 before the origin is
                        // subtracted.
                        for (i = 0; i < height; i++)
                        {
                            float y = (float)i / (float)(height - 1) - y0;
                            for (j = 0; j < width; j++)
                            {
                                float x = (float)j / (float)(width - 1) - x0;
                                float t = 0.0f;

                                r = x * cosin + y * sine;
                                if (type == GradientMode.Liniar)
                                {
                                    // Linear maps min, 0 and max to t values of 0, 0.5 and 1. With
                                    // angle 0 and shift 0, min is -0.5 and max is 0.5. The left
                                    // column then has x -0.5, r 0.5 and t 1, and the right column
                                    // has r -0.5 and t 0.
                                    if (r > 0)
                                        t = 0.5f + 0.5f * r / max;
                                    else
                                        t = 0.5f - 0.5f * r / min;
                                }
                                else
                                {
                                    // This equals cos(pi/2 * r/max), so it is symmetric about r 0.
                                    // It is 1 on the line through the origin and 0 at r = ±max.
                                    // Values past that turn negative and GetGradientColor clamps
                                    // them to 0.
                                    t = (float)System.Math.Sin(pi2 * (1.0f - r / max));
                                }

                                Color c = map.GetGradientColor(t);
                                SetPixel(j, i, c, buffer, stride);
                            }
                        }
                    }
                    break;
                case GradientMode.Radial:
                    {
                        // With angle 0 (cosin -1, sine 0) and shift 0, the center is (0.5, 1), the
                        // middle of the bottom edge. Shift slides the center sideways by half of
                        // shift.
                        x0 = 0.5f + 0.5f * sine - 0.5f * (float)shift * cosin;
                        y0 = 0.5f - 0.5f * cosin - 0.5f * (float)shift * sine;
                        for (index = 0; index < height; index++)
                        {
                            float y = (float)index / (float)(height - 1) - y0;
                            for (i = 0; i < width; i++)
                            {
                                float x = (float)i / (float)(width - 1) - x0;
                                // t is 1 at the center and 0 at distance 1. Beyond that the sine
                                // turns negative and the map clamps it to 0.
                                float t = (float)System.Math.Sin(pi2 * (1.0f - System.Math.Sqrt(x * x + y * y)));
                                Color c = map.GetGradientColor(t);
                                SetPixel(i, index, c, buffer, stride);
                            }
                        }
                    }
                    break;

                case GradientMode.Diamond:
                    {
                        // Same center as Radial, but shift moves it by only a quarter of shift.
                        x0 = 0.5f + 0.5f * sine - 0.25f * (float)shift * cosin;
                        y0 = 0.5f - 0.5f * cosin - 0.25f * (float)shift * sine;
                        for (index = 0; index < height; index++)
                        {
                            float y = (float)index / (float)(height - 1) - y0;
                            for (i = 0; i < width; i++)
                            {
                                float x = (float)i / (float)(width - 1) - x0;
                                // Rotates into a frame aligned with the direction. Scaling the
                                // along-direction axis by 0.8 stretches the contours that way, so
                                // t falls off more slowly along the direction.
                                float px = 0.8F * (x * cosin + y * sine);
                                float py = (y * cosin - x * sine);

                                float t = (float)System.Math.Sin(pi2 * (1.0f - System.Math.Sqrt(px * px + py * py)));
                                Color c = map.GetGradientColor(t);
                                SetPixel(i, index, c, buffer, stride);
                            }
                        }
                    }
                    break;

                case GradientMode.Splash:
                    {
                        // The radius r follows 2·angle and stays between 0.375 and 0.625. The
                        // angle here is already in radians.
                        r = 0.5f + 0.125f * (float)System.Math.Sin(2.0 * angle);
                        // Offsets the center by shift times r, so shift 0 centers the pattern in
                        // the image.
                        x0 = 0.5f * (float)shift * (cosin + sine) * r;
                        y0 = 0.5f * (float)shift * (sine - cosin) * r;

                        for (index = 0; index < height; index++)
                        {
                            float y = y0 + (float)index / (float)(height - 1) - 0.5f;
                            for (i = 0; i < width; i++)
                            {
                                float x = x0 + (float)i / (float)(width - 1) - 0.5f;
                                // t reaches 0 at distance r from the center, so r sets the size of
                                // the spot.
                                float t = (float)System.Math.Sin(pi2 * (1.0f - System.Math.Sqrt(x * x + y * y) / (r)));
                                Color c = map.GetGradientColor(t);
                                SetPixel(i, index, c, buffer, stride);
                            }
                        }
                    }
                    break;
            }

            // Bgra32 with no palette, which matches the byte order SetPixel writes.
            BitmapSource source = BitmapSource.Create(width, height,
                                                        96, 96, PixelFormats.Bgra32, null,
                                                        buffer, stride);
            return source;

        }

        /// <summary>
        /// Writes one pixel in B, G, R, A order at row y. Callers keep x and y inside the 256 by
        /// 256 image.
        /// </summary>
        private static void SetPixel(int x, int y, Color c, byte[] buffer, int stride)
        {
            int index = x * 4;
            int offset = y * stride;
            buffer[index + offset] = c.B;
            buffer[index + offset + 1] = c.G;
            buffer[index + offset + 2] = c.R;
            buffer[index + offset + 3] = c.A;
        }


        #endregion

        #region IMultiValueConverter Members

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        /// <summary>
        /// The multi-value path reads values[0] as the mode, [2] as inverted, [3] as angle, [4] as
        /// shift and [6] as the stops, and ignores the other slots. It returns an ImageBrush rather
        /// than a bare bitmap.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A slot of the wrong type, or too few values, ends in one of the catches below and
            // yields null instead of an exception.
            try
            {
                if (!(values[0] is GradientMode))
                    return null;

                GradientMode value = (GradientMode)values[0];
                bool inverted = (bool)values[2];
                double angle = (double)(values[3]);
                double shift = (double)(values[4]);
                ObservableCollection<ColorGradientStopViewModel> collection = values[6] as ObservableCollection<ColorGradientStopViewModel>;
                if (collection == null)
                    return null;

                return new ImageBrush(GetBitmap(collection, inverted, value, angle, shift));
            }
            catch (InvalidCastException)
            {
            }
            catch (IndexOutOfRangeException)
            {
            }
            return null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }


        /// <summary>
        /// Lookup table of stop offsets with normalized channels. GetGradientColor interpolates
        /// between neighboring entries, and its search expects colorMap to be ascending, so the
        /// stops should arrive in increasing offset order.
        /// </summary>
        internal class GradientColorMap
        {
            private readonly float[] colorMap;
            private readonly float[] red;
            private readonly float[] green;
            private readonly float[] blue;
            private readonly float[] alpha;
            /// <summary>
            /// Segment index found by the previous lookup. Neighboring pixels usually have close t
            /// values, so the search starts here and moves only a few steps.
            /// </summary>
            private int ndx;

            private readonly int numColors = -1;

            public GradientColorMap(ObservableCollection<ColorGradientStopViewModel> colors, bool inverted)
            {
                this.numColors = colors.Count;
                this.colorMap = new float[this.numColors];

                this.red = new float[this.numColors];
                this.blue = new float[this.numColors];
                this.green = new float[this.numColors];
                this.alpha = new float[this.numColors];


                for (int c = 0; c < this.numColors; c++)
                {
                    ColorGradientStopViewModel stop = colors[c];

                    // Channels are stored as fractions from 0 to 1. Alpha is always 1, so every
                    // generated pixel is opaque.
                    this.red[c] = stop.DgnColor.R / 255f;
                    this.blue[c] = stop.DgnColor.B / 255f;
                    this.green[c] = stop.DgnColor.G / 255f;
                    this.alpha[c] = 1f;

                    this.colorMap[c] = (float)colors[c].Offset;
                }

                // When not inverted, the entries are reversed and each offset o becomes 1 - o.
                // This flips the gradient and keeps ascending offsets ascending. For example,
                // offsets 0, 0.3 and 1 for colors A, B and C become 0, 0.7 and 1 for C, B and A,
                // so t 0 now yields C.
                if (!inverted)
                {
                    Array.Reverse(this.red);
                    Array.Reverse(this.blue);
                    Array.Reverse(this.green);
                    Array.Reverse(this.alpha);
                    Array.Reverse(this.colorMap);

                    for (int j = 0; j < this.numColors; j++)
                    {
                        this.colorMap[j] = 1.0f - this.colorMap[j];
                    }
                }
            }

            public Color GetGradientColor(float f)
            {
                // Inputs outside 0..1 are clamped, so negative t values from the sine formulas map
                // to the first entry.
                if (f < 0)
                    f = 0;
                else if (f > 1)
                    f = 1;
                // Walks down, then up, until f lies between colorMap[ndx] and colorMap[ndx + 1].
                // ndx stops at numColors - 2, so ndx + 1 stays a valid index.
                while (this.ndx > 0 && f < this.colorMap[this.ndx])
                {
                    this.ndx--;
                }
                while (this.ndx < this.numColors - 2 && f > this.colorMap[this.ndx + 1])
                {
                    this.ndx++;
                }

                float w1 = this.colorMap[this.ndx + 1] - this.colorMap[this.ndx];
                // k is the fraction of the way through the segment. A segment narrower than
                // 0.0001, such as two stops at the same offset, uses k 0 instead of dividing by
                // nearly zero. For example, map 0, 0.5, 1 with f 0.75 gives ndx 1, w1 0.5 and k
                // 0.5, an even blend of entries 1 and 2.
                float k = w1 < 0.0001f ? 0.0f : (f - this.colorMap[this.ndx]) / w1;
                float k1 = 1.0f - k;
                float[] c = new float[4];
                // build color
                c[0] = k1 * this.blue[this.ndx] + k * this.blue[this.ndx + 1];
                c[1] = k1 * this.green[this.ndx] + k * this.green[this.ndx + 1];
                c[2] = k1 * this.red[this.ndx] + k * this.red[this.ndx + 1];
                c[3] = k1 * this.alpha[this.ndx] + k * this.alpha[this.ndx + 1];

                for (int i = 0; i < 4; i++)
                {
                    // Scales each channel back to 0..255, truncating and then clamping.
                    int w = (int)(c[i] * 255.0f);
                    if (w < 0)
                        w = 0;
                    else if (w > 255)
                        w = 255;
                    c[i] = w;
                }

                // c holds B, G, R, A, so its entries are passed to FromArgb in reverse order.
                return Color.FromArgb((byte)c[3], (byte)c[2], (byte)c[1], (byte)c[0]);
            }
        }

        #endregion
    }

    
}
