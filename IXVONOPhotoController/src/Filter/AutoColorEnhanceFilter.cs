/*
 * Enhances colour in two passes over the draw area. ApplyFilter first scans every source pixel for
 * the lowest and highest value component, then hands over to the base class, and transformColor
 * rescales each pixel's value into that range. Both steps split a pixel the same way: they invert
 * the channels, take the smallest inverted channel as a shared black part, and pass only the
 * remainder through ImageMath. The fields vhi and vlo carry the scanned range from ApplyFilter to
 * transformColor, so the scan has to run first.
 */
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// Enhances colour automatically: the value of every pixel is stretched over the range found
    /// in the draw area.
    /// </summary>
    public sealed class AutoColorEnhanceFilter : BaseColorFilter
    {
        /// <summary>
        /// Only vlo is given 1; vhi starts at 0, and the scan can only raise vhi and lower vlo.
        /// </summary>
        private float vhi, vlo = 1;
        protected internal override unsafe void ApplyFilter()
        {
            int minx = DrawArea.Left;
            int miny = DrawArea.Top;
            int maxx = DrawArea.Right;
            int maxy = DrawArea.Bottom;
            for (int yy = miny; yy < maxy; yy++)
            {
                PixelData* sp = getSourcePixel(minx, yy);
                for (int xx = minx; xx < maxx; xx++)
                {
                    Color color = Color.FromArgb(sp->ARGB);                 
                    float r0 = 255 - color.R;
                    float g0 = 255 - color.G;
                    float b0 = 255 - color.B;
                    // k0 is the smallest inverted channel, so removing it leaves at least one
                    // channel at 0; e.g. (200,100,50) inverts to (55,155,205), k0 = 55, which
                    // gives (0,100,150).
                    float k0 = r0;
                    if (g0 < k0) k0 = g0;
                    if (b0 < k0) k0 = b0;
                    float r1 = r0 - k0;
                    float g1 = g0 - k0;
                    float b1 = b0 - k0;
                    float h, s, v;
                    ImageMath.RGBtoHSL4(r1, g1, b1, out h, out s, out v);
                    if (v > vhi) vhi = v;
                    if (v < vlo) vlo = v;
                    sp++;
                }
                if (NeedUpdatePercentage)
                {
                    // Progress is the rows done out of the row count.
                    int per = (int)(((yy - miny + 1) / ((maxy - miny) * 1.0)) * 100.0);
                    UpdatePercentage(per);
                }
            }
            
            base.ApplyFilter();
        }

        protected override void transformColor(Color oldColor, out Color newColor)
        {
            float r0 = oldColor.R;
            float g0 = oldColor.G;
            float b0 = oldColor.B;
            float r1 = 255 - r0;
            float g1 = 255 - g0;
            float b1 = 255 - b0;
            float k0 = r1;
            if (g1 < k0) k0 = g1;
            if (b1 < k0) k0 = b1;
            r0 = r1 - k0;
            g0 = g1 - k0;
            b0 = b1 - k0;
            float h, s, v;
            ImageMath.RGBtoHSL4(r0, g0, b0, out h, out s, out v);
            // When vhi equals vlo, v is left as it is instead of dividing by zero; otherwise vlo
            // maps to 0 and vhi to 1, e.g. vlo 0.2, vhi 0.6 and v 0.4 give 0.5.
            if (vhi != vlo)
            {
                v = (v - vlo) / (vhi - vlo);
            }
            ImageMath.HSLtoRGB4(h, s, v, out r0, out g0, out b0);
            r1 = r0;
            g1 = g0;
            b1 = b0;
            // Adding the black part back can pass 255, so each channel is clamped before it is
            // inverted back.
            r1 += k0;
            if (r1 > 255) r1 = 255;
            g1 += k0;
            if (g1 > 255) g1 = 255;
            b1 += k0;
            if (b1 > 255) b1 = 255;
            r0 = 255 - r1;
            g0 = 255 - g1;
            b0 = 255 - b1;
            newColor = Color.FromArgb(oldColor.A, (int)r0, (int)g0, (int)b0);
        }
        public override string ToString()
        {
            return "AutoColorEnhanceFilter";
        }
    }
}
