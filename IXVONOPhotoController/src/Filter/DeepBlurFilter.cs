/*
 * Blurs the draw area in place on the destination bitmap. Each pass walks the rows left to right
 * and replaces every pixel with the mean of itself and whichever of its four neighbours exist.
 * Reads and writes use the same buffer, so the pixel above and the one to the left already hold
 * this pass's result. When progress is requested, it is reported once per pass.
 */
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// Blurs the image by averaging each pixel with its four neighbours, level / 2 + 1 times.
    /// </summary>
    public sealed class DeepBlurFilter : BaseFilter
    {
        private int level = 10;
        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        protected internal override unsafe void ApplyFilter()
        {
            // Levels outside 0 to 100 leave the image untouched.
            if (level > 100 || level < 0) return;
            int count = level / 2; //力の強さ
            int r, g, b;
            int maxx, maxy, minx, miny;
            PixelData* pixel;
            int samples;
            PixelData* above;
            PixelData* below;
            PixelData* right;
            PixelData* left;
            maxx = DrawArea.Right;
            maxy = DrawArea.Bottom;
            minx = DrawArea.X;
            miny = DrawArea.Y;
            // Runs count + 1 passes, so the default level 10 gives 6.
            for (int i = 0; i <= count; i++)
            {
                for (int y = miny; y < maxy; ++y)
                {
                    pixel = getDestPixel(minx, y);
                    for (int x = minx; x < maxx; ++x)
                    {
                        
                        // samples counts the centre pixel plus each neighbour inside the limits.
                        // Edge pixels therefore average over fewer samples.
                        samples = 1;
                        
                        // The top and left neighbours are tested against 0, the bottom and right
                        // ones against the draw area's bottom and right edges.
                        if (y - 1 < 0)
                            above = null;
                        else
                            above = getDestPixel(x, y - 1);						
                        if (y + 1 >= maxy)
                            below = null;
                        else
                            below = getDestPixel(x, y + 1);						
                        if (x + 1 >= maxx)
                            right = null;
                        else
                            right = getDestPixel(x + 1, y);						
                        if (x - 1 < 0)
                            left = null;
                        else
                            left = getDestPixel(x - 1, y);						
                        // A null destination pointer ends the current row.
                        if (pixel == null)
                            break;
                        r = pixel->red;
                        g = pixel->green;
                        b = pixel->blue;
                        if (above != null)
                        {
                            r += above->red;
                            g += above->green;
                            b += above->blue;
                            samples++;
                        }
                        if (below != null)
                        {
                            r += below->red;
                            g += below->green;
                            b += below->blue;
                            samples++;
                        }
                        if (right != null)
                        {
                            r += right->red;
                            g += right->green;
                            b += right->blue;
                            samples++;
                        }
                        if (left != null)
                        {
                            r += left->red;
                            g += left->green;
                            b += left->blue;
                            samples++;
                        }
                        // Integer division truncates: a centre of 100 with four neighbours of 101
                        // sums to 504 over 5 samples and gives 100.
                        r /= samples;
                        g /= samples;
                        b /= samples;

                        pixel->red = Helper.IntToByte(r);
                        pixel->green = Helper.IntToByte(g);
                        pixel->blue = Helper.IntToByte(b);
                        // Only the centre pointer advances along the row; each neighbour pointer
                        // is fetched again for every pixel.
                        pixel++;
                        
                    }
                }				
                // With count 5 the passes report 0, 20, 40, 60, 80 and 100 percent, because i
                // starts at 0.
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
