using System;
using System.Drawing.Imaging;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// Contains helper methods for manipulating an image at the pixel level.
    /// </summary>
    internal class ImageHelper
    {
        /// <summary>
        /// Integer mean of R, G and B, ignoring alpha. For example, (255, 0, 1) gives 256 / 3 = 85.
        /// </summary>
        public static int brightness(Int32 ARGB)
        {
            System.Drawing.Color c = System.Drawing.Color.FromArgb(ARGB);
            return (c.R + c.G + c.B) / 3;
        }

        /// <param name="b">The image to process</param>
        /// <param name="m">A convolution matrix</param>
        /// <returns>Newly created image with convolution matrix applied</returns>
        /// <remarks>
        /// This is a LockBits / pointer implementation of the image convolution
        /// function.
        /// </remarks>
        public static Bitmap ConvertMatrix(Bitmap b, ConvMatrix m, Rectangle drawArea)
        {
            return ConvertMatrix(b, m, drawArea, null);
        }


        /// <summary>
        /// Changes b in place and returns the same instance. A Factor of zero returns b untouched,
        /// since it would otherwise be a divisor.
        /// </summary>
        public static Bitmap ConvertMatrix(Bitmap b, ConvMatrix m, Rectangle drawArea, PercentageHandler handler)
        {
            if (0 == m.Factor)
                return b;

            // Reads come from this copy, so every weighted sum sees unfiltered neighbours rather
            // than pixels already written in this pass.
            Bitmap bSrc = new Bitmap(b);

            BitmapData bmData = b.LockBits(new Rectangle(0, 0, b.Width, b.Height),
                                           ImageLockMode.ReadWrite,
                                           PixelFormat.Format32bppArgb);

            BitmapData bmSrc = bSrc.LockBits(new Rectangle(0, 0, bSrc.Width, bSrc.Height),
                                             ImageLockMode.ReadOnly,
                                             PixelFormat.Format32bppArgb);

            int stride = bmData.Stride;
            int stride2 = stride * 2;
            IntPtr Scan0 = bmData.Scan0;
            IntPtr SrcScan0 = bmSrc.Scan0;

            unsafe
            {
                // Both pointers start at the draw area's top-left pixel.
                byte* p = (byte*)Scan0 + drawArea.Y * stride + drawArea.X * sizeof(PixelData);
                byte* pSrc = (byte*)SrcScan0 + drawArea.Y * stride + drawArea.X * sizeof(PixelData);

                // Bytes left over in each row once the draw area's pixels are walked (two short of
                // its width), so both pointers land on the area's next row.
                int nOffset = stride - (drawArea.Width - 2) * sizeof(PixelData);

                int nPixel = 0;
                // Both loops stop two short of Bottom and Right because the kernel reads two rows
                // and two columns ahead of pSrc. The pixel written is the centre one, at +4 bytes
                // and +stride.
                for (int y = drawArea.Y; y < (drawArea.Bottom - 2); ++y)
                {
                    for (int x = drawArea.X; x < (drawArea.Right - 2); ++x)
                    {
                        // In 32bpp ARGB memory the bytes of a pixel run blue, green, red, alpha,
                        // four per pixel. So +2, +6 and +10 are the red bytes of three adjacent
                        // pixels, and +1/+5/+9 and +0/+4/+8 are green and blue. Alpha is left as
                        // copied.
                        nPixel = (int)((((*(pSrc + 2)) * m.TopLeft) +
                            ((*(pSrc + 6)) * m.TopMid) +
                            ((*(pSrc + 10)) * m.TopRight) +
                            (pSrc[2 + stride] * m.MidLeft) +
                            (pSrc[6 + stride] * m.Pixel) +
                            (pSrc[10 + stride] * m.MidRight) +
                            (pSrc[2 + stride2] * m.BottomLeft) +
                            (pSrc[6 + stride2] * m.BottomMid) +
                            (pSrc[10 + stride2] * m.BottomRight)) / m.Factor) + m.Offset;

                        p[6 + stride] = Helper.IntToByte(nPixel);

                        nPixel = (int)((((*(pSrc + 1)) * m.TopLeft) +
                            ((*(pSrc + 5)) * m.TopMid) +
                            ((*(pSrc + 9)) * m.TopRight) +
                            (pSrc[1 + stride] * m.MidLeft) +
                            (pSrc[5 + stride] * m.Pixel) +
                            (pSrc[9 + stride] * m.MidRight) +
                            (pSrc[1 + stride2] * m.BottomLeft) +
                            (pSrc[5 + stride2] * m.BottomMid) +
                            (pSrc[9 + stride2] * m.BottomRight)) / m.Factor) + m.Offset;

                        p[5 + stride] = Helper.IntToByte(nPixel);

                        nPixel = (int)((((*pSrc) * m.TopLeft) +
                            ((*(pSrc + 4)) * m.TopMid) +
                            ((*(pSrc + 8)) * m.TopRight) +
                            (pSrc[0 + stride] * m.MidLeft) +
                            (pSrc[4 + stride] * m.Pixel) +
                            (pSrc[8 + stride] * m.MidRight) +
                            (pSrc[0 + stride2] * m.BottomLeft) +
                            (pSrc[4 + stride2] * m.BottomMid) +
                            (pSrc[8 + stride2] * m.BottomRight)) / m.Factor) + m.Offset;

                        p[4 + stride] = Helper.IntToByte(nPixel);

                        p += 4;
                        pSrc += 4;
                    }

                    p += nOffset;
                    pSrc += nOffset;

                    // The percentage counts the rows done out of the drawArea.Height - 2 rows walked.
                    if (handler != null)
                        handler((int)(((y - drawArea.Y + 1) / (double)(drawArea.Height - 2)) * 100.0));
                }
            }

            // Both bitmaps are unlocked before the copy is disposed.
            b.UnlockBits(bmData);
            bSrc.UnlockBits(bmSrc);
            bSrc.Dispose();

            return b;
        }

        /// <summary>
        /// Edge detection for the edge filters. For each channel of each DrawArea pixel, every
        /// 3x3 kernel (row by row) is applied to the source neighbourhood, where neighbours outside
        /// the image repeat the edge pixel. The result is the root of the summed squared responses,
        /// or with compass set the largest absolute response, so flat areas become black. Alpha is
        /// kept.
        /// </summary>
        public static unsafe void EdgeDetect(BaseFilter filter, float[][] kernels, bool compass)
        {
            Rectangle area = filter.DrawArea;
            int maxX = filter.Bounds.Width - 1;
            int maxY = filter.Bounds.Height - 1;
            int[] around = new int[9];
            for (int y = area.Top; y < area.Bottom; y++)
            {
                PixelData* dp = filter.getDestPixel(area.Left, y);
                for (int x = area.Left; x < area.Right; x++)
                {
                    for (int i = 0; i < 9; i++)
                    {
                        around[i] = filter.getSourcePixel(ImageMath.clamp(x + i % 3 - 1, 0, maxX),
                                                          ImageMath.clamp(y + i / 3 - 1, 0, maxY))->ARGB;
                    }
                    int argb = around[4] & unchecked((int)0xFF000000);
                    for (int shift = 0; shift < 24; shift += 8)
                    {
                        double magnitude = 0;
                        foreach (float[] kernel in kernels)
                        {
                            double sum = 0;
                            for (int i = 0; i < 9; i++)
                            {
                                sum += kernel[i] * ((around[i] >> shift) & 0xFF);
                            }
                            if (compass)
                                magnitude = Math.Max(magnitude, Math.Abs(sum));
                            else
                                magnitude += sum * sum;
                        }
                        if (!compass)
                            magnitude = Math.Sqrt(magnitude);
                        argb |= Helper.IntToByte((int)magnitude) << shift;
                    }
                    dp->ARGB = argb;
                    dp++;
                }

                if (filter.PercentageChangedHandler != null)
                    filter.PercentageChangedHandler((y - area.Top + 1) * 100 / area.Height);
            }
        }
    }
}
