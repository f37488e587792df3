/*
 * Checks each Controller edit on the 120-pixel quadrant picture by reading pixels back and
 * comparing them with the picture as loaded. Edits build on the working image until Reset is
 * called, so some checks expect a result made from the previous edit while others reset first to
 * start again from the loaded image.
 */
using System.Drawing;
using IXVONO.PhotoController;
using IXVONO.PhotoController.Border;
using Xunit;

namespace PhotoController.Tests
{
    /// <summary>The edits Controller does itself, each on the loaded quadrant picture.</summary>
    public class EditTests
    {
        const int S = Pictures.Size;

        static Color At(Image image, int x, int y)
        {
            return Pictures.Pixels(image)[x, y];
        }

        [Fact]
        public void ResizeAndScale()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                // The calls build on each other: 60x30, then doubled to 120x60, then fitted inside
                // 100x100 with the 2:1 ratio kept, giving 100x50.
                Assert.Equal(new Size(60, 30), c.Resize(60, 30).Size);
                Assert.Equal(new Size(120, 60), c.Resize(2f).Size);
                Assert.Equal(new Size(100, 50), c.Scale(100, 100).Size);
                Assert.Throws<PhotoControllerException>(() => c.Resize(0, 10));
            }
        }

        [Fact]
        public void RotateByRightAndOtherAngles()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var topLeft = At(c.Image, 5, 5);
                // A 90 degree turn is clockwise here: pixel (5,5) moves to (119-5, 5), that is
                // (S-6, 5).
                Assert.Equal(topLeft, At(c.Rotate(90), S - 6, 5));
                c.Reset();
                // libgdiplus's SourceCopy replaces the whole canvas, background included, when it
                // draws a rotated image, so the corners are checked with SourceOver.
                c.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceOver;
                using (var turned = c.Rotate(30, Color.White))
                {
                    // A 120 square turned 30 degrees needs 120 × (cos 30° + sin 30°) ≈ 163.9, so
                    // 164, each way.
                    Assert.Equal(new Size(164, 164), turned.Size);
                    Assert.Equal(Color.White.ToArgb(), At(turned, 0, 0).ToArgb());
                }
            }
        }

        [Fact]
        public void FlipMirrorsTheImage()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                // Mirroring left to right sends (5,5) to (114,5); after Reset, mirroring top to
                // bottom sends it to (5,114).
                Assert.Equal(before[5, 5], At(c.Flip(FlipFlags.FlipHorizontal), S - 6, 5));
                c.Reset();
                Assert.Equal(before[5, 5], At(c.Flip(FlipFlags.FlipVertical), 5, S - 6));
            }
        }

        [Fact]
        public void CropKeepsTheChosenRectangle()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                // The second point is exclusive: 110-50 by 40-10 gives 60x30, and source pixel
                // (109,39) is the last one kept, at (59,29).
                using (var cropped = c.Crop(new Point(50, 10), new Point(110, 40)))
                {
                    Assert.Equal(new Size(60, 30), cropped.Size);
                    Assert.Equal(before[50, 10], At(cropped, 0, 0));
                    Assert.Equal(before[109, 39], At(cropped, 59, 29));
                }
                Assert.Throws<PhotoControllerException>(() => c.Crop(10, 10, 5, 20));
            }
        }

        [Fact]
        public void CanvasSizeAnchorsTheImageOnTheBackground()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                // The canvas is 160x140 and BottomRight puts the image's top-left at (40,20),
                // leaving (0,0) as background.
                using (var canvas = c.CanvasSize(S + 40, S + 20, AnchorType.BottomRight, Color.White))
                {
                    Assert.Equal(Color.White.ToArgb(), At(canvas, 0, 0).ToArgb());
                    Assert.Equal(before[0, 0], At(canvas, 40, 20));
                }
                c.Reset();
                // With an explicit offset of (-5,5) the image is drawn 5 pixels left of and 5
                // below the canvas origin, so its pixel (5,0) appears at (0,5).
                using (var canvas = c.CanvasSize(S + 10, S + 10, -5, 5, Color.White))
                    Assert.Equal(before[5, 0], At(canvas, 0, 5));
            }
        }

        [Fact]
        public void ColorAdjustAndTransparentScaleChannels()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var adjusted = At(c.ColorAdjust(Color.FromArgb(255, 0, 255)), 5, 5);
                // The red quadrant (200,40,40) is scaled channel by channel by 255/255, 0/255 and
                // 255/255, giving (200,0,40).
                Assert.Equal(Color.FromArgb(255, 200, 0, 40), adjusted);
                // 40 percent of full alpha is 102; the range allows one step of rounding either
                // way.
                Assert.InRange(At(c.Transparent(40), 5, 5).A, 101, 103);
            }
        }

        [Fact]
        public void ResetReturnsToTheLoadedImage()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var loaded = Pictures.Pixels(c.Image);
                c.Filter(FilterStyle.Invert);
                c.Resize(10, 10);
                c.Reset();
                Assert.Equal(loaded[5, 5], At(c.Image, 5, 5));
                Assert.Equal(S, c.Width);
            }
        }

        [Fact]
        public void SetBorderPaintsEveryEdge()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                var builder = new BorderBuilder();
                builder.Length = 6;
                // A comb brush made earlier does not reach a border drawn with another brush.
                var comb = BorderBuilder.CreateCombBrush(4);
                // Without the comb brush the 6-deep border is black at points 2 or 3 pixels in
                // from each edge, and (20,20) past it is untouched.
                var after = Pictures.Pixels(c.SetBorder(builder));
                foreach (var p in new[] { new Point(60, 2), new Point(S - 3, 30), new Point(60, S - 3), new Point(2, 30) })
                    Assert.Equal(Color.Black.ToArgb(), after[p.X, p.Y].ToArgb());
                Assert.Equal(before[20, 20], after[20, 20]);

                // The comb brush itself adds a second pass twice as deep as Length.
                c.Reset();
                comb.CenterColor = Color.White;
                comb.SurroundColors = new[] { Color.White };
                builder.Brush = comb;
                // Row 9 is past the 6-pixel border but within 12, so only the comb pass can have
                // turned it white.
                Assert.Equal(Color.White.ToArgb(), Pictures.Pixels(c.SetBorder(builder))[60, 9].ToArgb());
            }
        }

        [Fact]
        public void FeatherBlendsIntoTheBackgroundOutsideTheMask()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            using (var builder = new FeatherBuilder(S, S))
            {
                var before = Pictures.Pixels(c.Image);
                builder.BackgroundColor = Color.White;
                builder.BuildRectangleMask(20, 20, 80, 80);
                var after = Pictures.Pixels(c.Feather(builder));
                // (12,30) lies 8 pixels left of the mask edge at 20, so its green must fall
                // between the red quadrant's 40 and the background's 255.
                Assert.Equal(Color.White.ToArgb(), after[1, 1].ToArgb());
                Assert.Equal(before[30, 30], after[30, 30]);
                var band = after[12, 30];
                Assert.True(band.G > before[12, 30].G && band.G < 255, "the band mixes image and background");
            }
        }
    }
}
