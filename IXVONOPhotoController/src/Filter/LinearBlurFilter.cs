/*
 * Blurs along a straight line. ApplyFilter turns Length and Angle into a Bresenham step pattern
 * once, then for each pixel walks up to Length source pixels from that pixel along the line and
 * writes their mean. Reads use getSourcePixel and writes use getDestPixel, so results already
 * written never feed later samples. The walk stops at the draw area's edge, so pixels near it
 * average fewer samples.
 */
using System;
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// Blurs each pixel along a line of Length pixels at Angle degrees.
    /// </summary>
    public sealed class LinearBlurFilter : BaseFilter
    {
        private int _length = 10;
        public int Length
        {
            get { return _length; }
            set { _length = value; }
        }

        private float _angle = 60;
        public float Angle
        {
            get { return _angle; }
            set { _angle = value; }
        }

        protected internal override unsafe void ApplyFilter()
        {          
            int dx1, dx2, dy1, dy2;
            double ac = Angle / 180.0 * Math.PI;
            // The offsets are truncated toward zero: Length 10 at 60 degrees gives dx1 = 5 and dy1
            // = 8.
            dx1 = (int)(Length * Math.Cos(ac));
            dy1 = (int)(Length * Math.Sin(ac));

            int dxa, dya;
            // dxa and dya hold each axis's step sign (-1, 0 or 1), and dx1 and dy1 become
            // magnitudes.
            if (dx1 != 0)
            {
                if (dx1 < 0)
                {
                    dx1 = -dx1;
                    dxa = -1;
                }
                else
                    dxa = 1;
            }
            else
                dxa = 0;

            if (dy1 != 0)
            {
                if (dy1 < 0)
                {
                    dy1 = -dy1;
                    dya = -1;
                }
                else
                    dya = 1;
            }
            else
                dya = 0;

            int t, swapdiag;

            // The longer axis becomes the major one, which moves on every sample; in the example
            // dy1 8 is greater than dx1 5, so they swap and swapdiag is 1.
            if (dy1 > dx1)
            {
                t = dx1;
                dx1 = dy1;
                dy1 = t;
                swapdiag = 1;
            }
            else swapdiag = 0;

            // Doubled deltas keep the error test in integers; for the example dy2 = 10, dx2 = 16
            // and err starts at 2.
            dy2 = dy1 * 2;
            int err = dy2 - dx1;
            dx2 = dx1 * 2;
           
            int sx, sy, i, c, a, r, g, b, meanAlpha;
            PixelData* pixel;
            float xx,yy;
            PixelData* sp;           
            Color color;
            int maxx,maxy;
            sx = DrawArea.Left;
            sy = DrawArea.Top;
            maxx = DrawArea.Right;
            maxy = DrawArea.Bottom;
            for (int y = sy; y < maxy; ++y)
            {
                pixel = getDestPixel(sx, y);
                for (int x = sx; x < maxx; ++x)
                {
                    err = dy2 - dx1;
                    xx = x;
                    yy = y;
                    c = 0; a = 0; r = 0; g = 0; b = 0;
                    for (i = 0; i < Length; ++i)
                    {
                        sp = getSourcePixel((int)xx, (int)yy);
						
                        color = Color.FromArgb(sp->ARGB);
                       
                        // Visible samples are weighted by their alpha and added to a; fully
                        // transparent samples add their raw colour but nothing to a.
                        if (color.A != 0)
                        {
                            r += color.R * color.A;
                            b += color.B * color.A;
                            g += color.G * color.A;
                            a += color.A;
                        }
                        else
                        {
                            r += color.R;
                            b += color.B;
                            g += color.G;
                        }
                        c++;
                        ////这一块不易理解，要对着图来看
                        for (; err >= 0 && dx2 != 0; err -= dx2)
                        {
                            // While err is non-negative, the minor axis moves one step and err
                            // drops by dx2; in the example err 2 moves x once and falls to -14,
                            // then y steps and err rises to -4.
                            if (swapdiag != 0)
                                xx += dxa;
                            else
                                yy += dya;
                        }
			
                        if (swapdiag != 0)
                            yy += dya;
                        else
                            xx += dxa;
                        err += dy2;

                        // The sample already taken stays counted; only the later samples are
                        // dropped once the next point leaves the draw area.
                        if (xx < DrawArea.X)
                            break;//这里表明越界了，
                        if (xx >= DrawArea.Right)
                            break;
                        if (yy < DrawArea.Y)
                            break;
                        if (yy >= DrawArea.Bottom)
                            break;
                    }
                    // c is 0 only when Length is 0 or less; the pixel then copies the source pixel
                    // at its own position, because xx and yy never moved.
                    if (c == 0)
                    {
                        sp = getSourcePixel((int)xx, (int)yy);
                        pixel->ARGB = sp->ARGB;
                    }
                    else if (pixel->alpha > 0)
                    {
                        // A destination pixel with alpha gets the alpha-weighted mean colour and
                        // the mean of a over all samples as its alpha; when that mean truncates to
                        // 0, the pixel is left unchanged.
                        meanAlpha = a / c;
                        if (meanAlpha != 0)
                        {
                            pixel->red = Helper.IntToByte(r / a);
                            pixel->blue = Helper.IntToByte(b / a);
                            pixel->green = Helper.IntToByte(g / a);
                            pixel->alpha = Helper.IntToByte(a / c);
                        }                       
                    }
                    else
                    {
                        // A fully transparent destination pixel gets the plain mean of the samples
                        // and keeps alpha 0.
                        pixel->red = Helper.IntToByte(r / c);
                        pixel->blue = Helper.IntToByte(b / c);
                        pixel->green = Helper.IntToByte(g / c);                        
                    }                   
                    pixel++;
                }
                if (NeedUpdatePercentage)
                {
                    int per = (int)(((y - sy + 1) / ((maxy - sy) * 1.0)) * 100.0);
                    UpdatePercentage(per);
                }
            }           
        }
        public override string ToString()
        {
            return "LinearBlurFilter";
        }
    }
}
