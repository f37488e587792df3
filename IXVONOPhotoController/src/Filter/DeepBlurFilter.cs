using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// é£ÉuÉçÅ[Éh
    /// </summary>
    public sealed class DeepBlurFilter : BaseFilter
    {
        private int level = 10;
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        /// <summary>
        /// Averages each pixel with its up, down, left and right neighbours in place, so later
        /// pixels read values already blurred in this pass. It repeats level/2 + 1 times.
        /// </summary>
        protected internal override unsafe void ApplyFilter()
        {
            if (level > 100 || level < 0) return;
            int count = level / 2; //力の強さ
            int r, g, b;
            int maxx, maxy, minx, miny;
            PixelData* pixel;
            int count1;
            PixelData* np;
            PixelData* np1;
            PixelData* np2;
            PixelData* np3;
            maxx = DrawArea.Right;
            maxy = DrawArea.Bottom;
            minx = DrawArea.X;
            miny = DrawArea.Y;
            for (int i = 0; i <= count; i++)
            {
                for (int y = miny; y < maxy; ++y)
                {
                    pixel = getDestPixel(minx, y);
                    for (int x = minx; x < maxx; ++x)
                    {
                        
                        // count1 counts the centre pixel plus each neighbour inside the limits.
                        // Edge pixels therefore average over fewer samples.
                        count1 = 1;
                        
                        if (y - 1 < 0)
                            np = null;
                        else
                            np = getDestPixel(x, y - 1);						
                        if (y + 1 >= maxy)
                            np1 = null;
                        else
                            np1 = getDestPixel(x, y + 1);						
                        if (x + 1 >= maxx)
                            np2 = null;
                        else
                            np2 = getDestPixel(x + 1, y);						
                        if (x - 1 < 0)
                            np3 = null;
                        else
                            np3 = getDestPixel(x - 1, y);						
                        if (pixel == null)
                            break;
                        r = pixel->red;
                        g = pixel->green;
                        b = pixel->blue;
                        if (np != null)
                        {
                            r += np->red;
                            g += np->green;
                            b += np->blue;
                            count1++;
                        }
                        if (np1 != null)
                        {
                            r += np1->red;
                            g += np1->green;
                            b += np1->blue;
                            count1++;
                        }
                        if (np2 != null)
                        {
                            r += np2->red;
                            g += np2->green;
                            b += np2->blue;
                            count1++;
                        }
                        if (np3 != null)
                        {
                            r += np3->red;
                            g += np3->green;
                            b += np3->blue;
                            count1++;
                        }
                        // Integer division truncates. For example, a sum of 1021 over 5 samples
                        // gives 204.
                        r /= count1;
                        g /= count1;
                        b /= count1;

                        pixel->red = Helper.IntToByte(r);
                        pixel->green = Helper.IntToByte(g);
                        pixel->blue = Helper.IntToByte(b);
                        pixel++;
                        
                    }
                }				
                if (NeedUpdatePercentage)
                {
                    // When count is 0, the one pass is the whole work.
                    int per = count == 0 ? 100 : (int)(((i) / (count * 1.0)) * 100.0);
                    UpdatePercentage(per);
                }
            }
        }
        public override string ToString()
        {
            return "DeepBlurFilter";
        }
    }
}
