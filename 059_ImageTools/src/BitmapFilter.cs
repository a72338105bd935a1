using System;
using System.Drawing;

namespace Galrono.Images
{
    /// <summary>
    /// Pixel filters on a CxImage image: 3x3 convolutions (smooth, blur, sharpen, mean removal,
    /// edge detection), gamma, and a polygon clip. Each works on the image's 0xAARRGGBB pixels (row 0
    /// at the top), keeps alpha, reports one step per row and stops, returning false, when the
    /// callback is aborting. The int[] overloads do the work on a pixel array.
    /// </summary>
    public static class BitmapFilter
    {
        /// <summary>
        /// Works in place on a row-major array, width * height long. It returns false when the
        /// progress callback asks to abort.
        /// </summary>
        private delegate bool PixelFilter(int[] pixels, int width, int height);

        public static bool Smooth(IntPtr image, byte weight, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) { return Smooth(p, w, h, weight, progress); });
        }

        public static bool Smooth(int[] pixels, int width, int height, byte weight, IProgressCallback progress)
        {
            // The kernel sums to weight + 8, so flat areas keep their value. For example, with
            // weight 8 a flat 100 gives (800 + 800) / 16 = 100.
            return Conv3x3(pixels, width, height, new int[] { 1, 1, 1, 1, weight, 1, 1, 1, 1 }, weight + 8, 0, progress);
        }

        public static bool GaussianBlur(IntPtr image, byte weight, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) { return GaussianBlur(p, w, h, weight, progress); });
        }

        public static bool GaussianBlur(int[] pixels, int width, int height, byte weight, IProgressCallback progress)
        {
            // The kernel sums to weight + 12, so a flat area is unchanged.
            return Conv3x3(pixels, width, height, new int[] { 1, 2, 1, 2, weight, 2, 1, 2, 1 }, weight + 12, 0, progress);
        }

        public static bool Sharpen(IntPtr image, byte weight, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) { return Sharpen(p, w, h, weight, progress); });
        }

        public static bool Sharpen(int[] pixels, int width, int height, byte weight, IProgressCallback progress)
        {
            // The kernel sums to weight - 8. With weight 9 the factor is 1, and a flat 100 stays
            // 900 - 800 = 100. With weight 8 the factor is 0, which Conv3x3 turns into 1.
            return Conv3x3(pixels, width, height, new int[] { 0, -2, 0, -2, weight, -2, 0, -2, 0 }, weight - 8, 0, progress);
        }

        public static bool MeanRemoval(IntPtr image, byte weight, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) { return MeanRemoval(p, w, h, weight, progress); });
        }

        public static bool MeanRemoval(int[] pixels, int width, int height, byte weight, IProgressCallback progress)
        {
            // The factor is weight - 8, as for Sharpen. Weight 8 gives 0, which Conv3x3 replaces
            // with 1.
            return Conv3x3(pixels, width, height, new int[] { -1, -1, -1, -1, weight, -1, -1, -1, -1 }, weight - 8, 0, progress);
        }

        /// <summary>Vertical change across rows above and below; flat areas come out mid grey.</summary>
        public static bool EdgeDetectQuick(IntPtr image, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) {
                // The offset 127 puts zero change at mid grey. A rise from top row to bottom row
                // goes brighter, and a fall goes darker, clamped at 0 and 255.
                return Conv3x3(p, w, h, new int[] { -1, -1, -1, 0, 0, 0, 1, 1, 1 }, 1, 127, progress); });
        }

        /// <summary>Horizontal edges: the change from the pixel above to the pixel below.</summary>
        public static bool EdgeDetectHorizontal(IntPtr image, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) {
                return Conv3x3(p, w, h, new int[] { 0, -1, 0, 0, 0, 0, 0, 1, 0 }, 1, 127, progress); });
        }

        /// <summary>Vertical edges: the change from the pixel on the left to the one on the right.</summary>
        public static bool EdgeDetectVertical(IntPtr image, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) {
                return Conv3x3(p, w, h, new int[] { 0, 0, 0, -1, 0, 1, 0, 0, 0 }, 1, 127, progress); });
        }

        public static bool EdgeDetectConvolution(IntPtr image, int type, byte threshold, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) { return EdgeDetectConvolution(p, w, h, type, threshold, progress); });
        }

        /// <summary>
        /// Gradient size per channel from a horizontal and a vertical kernel: type 1 Kirsch,
        /// 2 Prewitt, 3 Sobel. Values below threshold become 0.
        /// </summary>
        public static bool EdgeDetectConvolution(int[] pixels, int width, int height, int type, byte threshold, IProgressCallback progress)
        {
            int[] gx;
            // Any type other than 1 or 2 uses the Sobel kernel.
            if (type == 1)
                gx = new int[] { -3, -3, 5, -3, 0, 5, -3, -3, 5 };
            else if (type == 2)
                gx = new int[] { -1, 0, 1, -1, 0, 1, -1, 0, 1 };
            else
                gx = new int[] { -1, 0, 1, -2, 0, 2, -1, 0, 1 };
            int[] gy = new int[9];
            // gy is gx transposed, with row r and column c swapped. This turns the left-to-right
            // kernel into a top-to-bottom one.
            for (int i = 0; i < 9; i++)
                gy[(i % 3) * 3 + i / 3] = gx[i];
            // Sums read from this copy, so pixels already written this pass do not feed their
            // neighbours.
            int[] src = (int[])pixels.Clone();
            if (progress != null)
                progress.Begin(0, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int result = pixels[y * width + x] & unchecked((int)0xFF000000);
                    // Shifts 0, 8 and 16 are blue, green and red. Alpha at 24 is carried over
                    // unchanged.
                    for (int shift = 0; shift <= 16; shift += 8)
                    {
                        double sx = Sum(src, width, height, x, y, gx, shift);
                        double sy = Sum(src, width, height, x, y, gy, shift);
                        // The root is never negative, so only the top is capped. For example, sx =
                        // 300 and sy = 400 give 500, which becomes 255.
                        int v = (int)Math.Min(255.0, Math.Sqrt(sx * sx + sy * sy));
                        // A threshold of 0 keeps every value.
                        if (v < threshold)
                            v = 0;
                        result |= v << shift;
                    }
                    pixels[y * width + x] = result;
                }
                if (!Step(progress, y))
                    return false;
            }
            return true;
        }

        public static bool Gamma(IntPtr image, double red, double green, double blue, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) { return Gamma(p, w, h, red, green, blue, progress); });
        }

        /// <summary>Each channel becomes 255 * (c / 255) ^ (1 / gamma): above 1 brightens, below 1 darkens.</summary>
        public static bool Gamma(int[] pixels, int width, int height, double red, double green, double blue, IProgressCallback progress)
        {
            // The order blue, green, red matches the channel shifts 0, 8 and 16 used with i below.
            int[][] ramps = new int[][] { Ramp(blue), Ramp(green), Ramp(red) };
            if (progress != null)
                progress.Begin(0, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int c = pixels[y * width + x];
                    int result = c & unchecked((int)0xFF000000);
                    for (int i = 0; i < 3; i++)
                        result |= ramps[i][(c >> (8 * i)) & 0xFF] << (8 * i);
                    pixels[y * width + x] = result;
                }
                if (!Step(progress, y))
                    return false;
            }
            return true;
        }

        public static bool Clip(IntPtr image, double[] xs, double[] ys, bool fillInside, Color color, double tolerance, IProgressCallback progress)
        {
            return OnImage(image, delegate(int[] p, int w, int h) { return Clip(p, w, h, xs, ys, fillInside, color, tolerance, progress); });
        }

        /// <summary>
        /// Fills with color the pixels inside the polygon (xs, ys in pixels) when fillInside is set,
        /// else those outside it. A pixel within tolerance pixels of the outline counts as inside.
        /// </summary>
        public static bool Clip(int[] pixels, int width, int height, double[] xs, double[] ys, bool fillInside, Color color, double tolerance, IProgressCallback progress)
        {
            int argb = color.ToArgb();
            if (progress != null)
                progress.Begin(0, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    // Each pixel is tested at its centre. Pixel (0, 0) is sampled at (0.5, 0.5).
                    double px = x + 0.5, py = y + 0.5;
                    // An empty polygon has no edges, so no pixel is inside. The whole image is
                    // then filled only when fillInside is false.
                    bool inside = Contains(xs, ys, px, py) || DistanceToOutline(xs, ys, px, py) <= tolerance;
                    if (inside == fillInside)
                        pixels[y * width + x] = argb;
                }
                if (!Step(progress, y))
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Each channel becomes (sum of kernel * neighbours) / factor + offset, clamped to 0..255;
        /// neighbours past the border repeat the border pixel.
        /// </summary>
        private static bool Conv3x3(int[] pixels, int width, int height, int[] kernel, int factor, int offset, IProgressCallback progress)
        {
            // Guards the division below. Sharpen and MeanRemoval pass 0 when weight is 8.
            if (factor == 0)
                factor = 1;
            // All reads come from this copy, so the output does not depend on scan order.
            int[] src = (int[])pixels.Clone();
            if (progress != null)
                progress.Begin(0, height);
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    int result = src[y * width + x] & unchecked((int)0xFF000000);
                    for (int shift = 0; shift <= 16; shift += 8)
                    {
                        // Integer division truncates toward zero before the offset is added. For
                        // example, -7 / 2 gives -3.
                        int v = Sum(src, width, height, x, y, kernel, shift) / factor + offset;
                        result |= Math.Max(0, Math.Min(255, v)) << shift;
                    }
                    pixels[y * width + x] = result;
                }
                if (!Step(progress, y))
                    return false;
            }
            return true;
        }

        private static int Sum(int[] src, int width, int height, int x, int y, int[] kernel, int shift)
        {
            int sum = 0;
            for (int j = -1; j <= 1; j++)
            {
                // Rows and columns are clamped to the image, so border pixels use themselves for
                // missing neighbours.
                int yy = Math.Max(0, Math.Min(height - 1, y + j));
                for (int i = -1; i <= 1; i++)
                {
                    int xx = Math.Max(0, Math.Min(width - 1, x + i));
                    sum += kernel[(j + 1) * 3 + i + 1] * ((src[yy * width + xx] >> shift) & 0xFF);
                }
            }
            return sum;
        }

        private static int[] Ramp(double gamma)
        {
            int[] ramp = new int[256];
            for (int i = 0; i < 256; i++)
                ramp[i] = Math.Min(255, (int)(255.0 * Math.Pow(i / 255.0, 1.0 / gamma) + 0.5));
            return ramp;
        }

        private static bool Contains(double[] xs, double[] ys, double px, double py)
        {
            bool inside = false;
            // j trails i, so the first pass closes the ring with the edge from the last vertex to
            // the first.
            for (int i = 0, j = xs.Length - 1; i < xs.Length; j = i++)
            {
                // The first test ensures ys[i] != ys[j] before dividing, and && skips the division
                // otherwise. Each edge crossed to the right flips the result.
                if ((ys[i] > py) != (ys[j] > py) &&
                    px < (xs[j] - xs[i]) * (py - ys[i]) / (ys[j] - ys[i]) + xs[i])
                    inside = !inside;
            }
            return inside;
        }

        private static double DistanceToOutline(double[] xs, double[] ys, double px, double py)
        {
            // Stays at MaxValue for an empty polygon, so no pixel is within tolerance.
            double best = double.MaxValue;
            for (int i = 0, j = xs.Length - 1; i < xs.Length; j = i++)
            {
                double dx = xs[i] - xs[j], dy = ys[i] - ys[j];
                double len = dx * dx + dy * dy;
                // Projects the point onto the edge, clamped to its ends. A zero-length edge falls
                // back to its start point.
                double t = len == 0 ? 0 : Math.Max(0, Math.Min(1, ((px - xs[j]) * dx + (py - ys[j]) * dy) / len));
                double ex = xs[j] + t * dx - px, ey = ys[j] + t * dy - py;
                best = Math.Min(best, Math.Sqrt(ex * ex + ey * ey));
            }
            return best;
        }

        private static bool Step(IProgressCallback progress, int row)
        {
            if (progress == null)
                return true;
            // Steps to row + 1, so the last row reaches height, the end given to Begin.
            progress.StepTo(row + 1);
            return !progress.IsAborting;
        }

        /// <summary>Reads the image's pixels, runs the filter, and writes them back unless it stopped.</summary>
        private static bool OnImage(IntPtr image, PixelFilter filter)
        {
            // A null image handle does nothing and reports false.
            if (image == IntPtr.Zero)
                return false;
            int width = CxImage.GetImageWidth(image);
            int height = CxImage.GetImageHeight(image);
            int[] pixels = new int[width * height];
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    pixels[y * width + x] = CxImage.GetPixelColor(image, x, y);
            // On abort the image is left untouched, because pixels are written back only after the
            // whole filter finished.
            if (!filter(pixels, width, height))
                return false;
            for (int y = 0; y < height; y++)
                for (int x = 0; x < width; x++)
                    CxImage.SetPixelColor(image, x, y, pixels[y * width + x]);
            return true;
        }
    }
}
