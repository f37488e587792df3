using System.Drawing;
using System.Drawing.Imaging;
using IXVONO.PhotoController;
using Xunit;

// libgdiplus and cairo crash when several threads draw at once, so the test classes run one by one.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace PhotoController.Tests
{
    /// <summary>Test pictures and pixel reading. Every load stamps the trial mark across the
    /// middle rows, so exact checks compare against the image as loaded.</summary>
    static class Pictures
    {
        public const int Size = 120;

        /// <summary>Four coloured quadrants; with transparentCorner the top-left 20x20 is fully transparent.</summary>
        public static Bitmap Quadrants(bool transparentCorner = false)
        {
            var bmp = new Bitmap(Size, Size, PixelFormat.Format32bppArgb);
            using (var g = Graphics.FromImage(bmp))
            {
                g.Clear(Color.FromArgb(200, 40, 40));
                g.FillRectangle(new SolidBrush(Color.FromArgb(30, 90, 220)), Size / 2, 0, Size / 2, Size / 2);
                g.FillRectangle(new SolidBrush(Color.FromArgb(40, 180, 60)), 0, Size / 2, Size / 2, Size / 2);
                g.FillRectangle(new SolidBrush(Color.FromArgb(250, 230, 120)), Size / 2, Size / 2, Size / 2, Size / 2);
                if (transparentCorner)
                {
                    g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
                    g.FillRectangle(new SolidBrush(Color.Transparent), 0, 0, 20, 20);
                }
            }
            return bmp;
        }

        public static Controller Load(Bitmap bmp)
        {
            return new Controller(bmp);
        }

        public static Color[,] Pixels(Image image)
        {
            using (var bmp = new Bitmap(image))
            {
                var result = new Color[bmp.Width, bmp.Height];
                for (int y = 0; y < bmp.Height; y++)
                    for (int x = 0; x < bmp.Width; x++)
                        result[x, y] = bmp.GetPixel(x, y);
                return result;
            }
        }

        public static bool Same(Color[,] a, Color[,] b)
        {
            if (a.GetLength(0) != b.GetLength(0) || a.GetLength(1) != b.GetLength(1)) return false;
            for (int y = 0; y < a.GetLength(1); y++)
                for (int x = 0; x < a.GetLength(0); x++)
                    if (a[x, y].ToArgb() != b[x, y].ToArgb()) return false;
            return true;
        }
    }
}
