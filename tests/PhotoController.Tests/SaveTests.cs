/*
 * Saves the quadrant picture to files and to in-memory images as GIF, JPEG and TIFF and reads the
 * results back with System.Drawing, checking format, size, palette and whether the working image
 * changed; the last tests cover the version, the trial mark and ParamConfig lookups. Each test
 * instance gets its own temporary directory, created in the constructor and deleted with its
 * contents in Dispose, which xUnit calls after each test.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using IXVONO.PhotoController;
using Xunit;

namespace PhotoController.Tests
{
    public class SaveTests : IDisposable
    {
        /// <summary>
        /// A new GUID per instance keeps the directories of different tests apart.
        /// </summary>
        readonly string dir = Path.Combine(Path.GetTempPath(), "pc-tests-" + Guid.NewGuid().ToString("N"));

        public SaveTests() { Directory.CreateDirectory(dir); }

        public void Dispose() { Directory.Delete(dir, true); }

        [Theory]
        [InlineData(CompressionType.GifOctreeQuantizer)]
        [InlineData(CompressionType.GifWebSafe)]
        [InlineData(CompressionType.GifStandard256)]
        [InlineData(CompressionType.GifAdaptive)]
        public void GifFileReloadsWithItsSizeAndPalette(CompressionType type)
        {
            string path = Path.Combine(dir, type + ".gif");
            using (var c = Pictures.Load(Pictures.Quadrants(transparentCorner: true)))
                c.Save(path, type, false, Color.Magenta);
            using (var gif = Image.FromFile(path))
            {
                Assert.Equal(ImageFormat.Gif, gif.RawFormat);
                Assert.Equal(new Size(Pictures.Size, Pictures.Size), gif.Size);
                var pixels = Pictures.Pixels(gif);
                var colours = new HashSet<int>();
                foreach (var p in pixels) colours.Add(p.ToArgb());
                // At least two colours, because the corner and the quadrants differ, and no more
                // than a GIF palette's 256.
                Assert.InRange(colours.Count, 2, 256);
                // Standard256 takes no transparency colour and gives the corner its transparent
                // black entry; the others give the corner the transparency colour.
                if (type == CompressionType.GifStandard256)
                    Assert.Equal(0, pixels[5, 5].R + pixels[5, 5].G + pixels[5, 5].B);
                else
                    Assert.Equal(Color.Magenta.ToArgb(), pixels[5, 5].ToArgb());
                // (40,5) is in the opaque red quadrant outside the corner block, so it must not
                // take the transparency colour.
                Assert.NotEqual(Color.Magenta.ToArgb(), pixels[40, 5].ToArgb());
            }
        }

        [Fact]
        public void InMemoryGifSaveLeavesAnIndexedWorkingImage()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                using (var gif = c.Save(CompressionType.GifOctreeQuantizer, 16, PhotoFormat.Gif))
                {
                    // Octree quantizing to 16 colours gives an 8-bit indexed image; at least 4
                    // colours must survive for the four quadrants.
                    Assert.Equal(PixelFormat.Format8bppIndexed, gif.PixelFormat);
                    var colours = new HashSet<int>();
                    foreach (var p in Pictures.Pixels(gif)) colours.Add(p.ToArgb());
                    Assert.InRange(colours.Count, 4, 16);
                }
                using (var working = c.Image)
                    Assert.Equal(PixelFormat.Format8bppIndexed, working.PixelFormat);
                // Later edits start again from the palette image.
                using (var resized = c.Resize(60, 60))
                    Assert.Equal(60, resized.Width);
            }
        }

        [Fact]
        public void JpegAndTiffFilesReopenAtTheSameSizeAndAWrongExtensionIsRefused()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                string jpg = Path.Combine(dir, "a.jpg"), tif = Path.Combine(dir, "a.tif");
                // 80 is the JPEG quality; the TIFF is written with LZW compression.
                c.Save(jpg, 80);
                c.Save(tif, CompressionType.CompressionLZW);
                using (var j = Image.FromFile(jpg)) Assert.Equal(ImageFormat.Jpeg, j.RawFormat);
                using (var t = Image.FromFile(tif)) Assert.Equal(ImageFormat.Tiff, t.RawFormat);
                // Reopened as File > Open does, and from a stream; libgdiplus reads both files as 0 dpi.
                foreach (string path in new[] { jpg, tif })
                {
                    using (var reopened = new Controller(path))
                        Assert.Equal(new Size(Pictures.Size, Pictures.Size), new Size(reopened.Width, reopened.Height));
                    using (var stream = File.OpenRead(path))
                    using (var fromStream = new Controller(stream))
                        Assert.Equal(new Size(Pictures.Size, Pictures.Size), new Size(fromStream.Width, fromStream.Height));
                }
                // The quality overload refuses a .png path with PhotoControllerException.
                Assert.Throws<PhotoControllerException>(() => c.Save(Path.Combine(dir, "a.png"), 80));
            }
        }

        [Fact]
        public void InMemoryJpegSaveReturnsTheEncodedImage()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                // Quality 5 compresses hard enough that the decoded pixels differ, while c.Image
                // must keep the uncompressed pixels.
                using (var jpeg = c.Save(5))
                {
                    Assert.Equal(ImageFormat.Jpeg, jpeg.RawFormat);
                    Assert.False(Pictures.Same(before, Pictures.Pixels(jpeg)));
                }
                Assert.True(Pictures.Same(before, Pictures.Pixels(c.Image)), "the working image is left as it is");
            }
        }

        [Fact]
        public void VersionAndTrialMark()
        {
            var white = new Bitmap(200, 100);
            using (var g = Graphics.FromImage(white)) g.Clear(Color.White);
            using (var c = new Controller(white))
            {
                // GetVersion reports the Controller assembly's own version.
                Assert.Equal(typeof(Controller).Assembly.GetName().Version, c.GetVersion());
                Assert.Contains("Trial", c.VersionName);
                int marked = 0;
                foreach (var p in Pictures.Pixels(c.Image))
                    if (p.ToArgb() != Color.White.ToArgb()) marked++;
                // Any non-white pixel on the plain white 200x100 picture counts toward the mark,
                // and more than 100 are required.
                Assert.True(marked > 100, "the trial mark is drawn on load");
            }
        }

        [Fact]
        public void ParamConfigFindsAFilterParameter()
        {
            using (var config = new ParamConfig())
            {
                string type, max, min, def;
                Assert.True(config.FindParam("MosaicFilter", "Level", out type, out max, out min, out def));
                // The mosaic entry gives Level as an int from 0 to 100 with default 5, the level
                // behind the 5-pixel cells in the mosaic test.
                Assert.Equal(new[] { "int", "100", "0", "5" }, new[] { type, max, min, def });
                // An unknown parameter name returns false rather than throwing.
                Assert.False(config.FindParam("MosaicFilter", "Radius", out type, out max, out min, out def));
            }
        }
    }
}
