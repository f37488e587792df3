/*
 * Checks filters run through Controller.Filter and SetGamma against rules recomputed from the
 * pixels read after loading. Some tests rebuild a filter's rule for every pixel, others check one
 * worked pixel of the red (200,40,40) or blue (30,90,220) quadrant, and a theory runs every mapped
 * FilterStyle for size.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using IXVONO.PhotoController;
using IXVONO.PhotoController.Filter;
using Xunit;

namespace PhotoController.Tests
{
    public class FilterTests
    {
        [Fact]
        public void SetGammaMapsEveryChannelThroughTheGammaCurve()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                var after = Pictures.Pixels(c.SetGamma(2, 2, 2));
                // Each channel goes through the exponent 1/gamma with rounding: 200 becomes
                // 255·sqrt(200/255)+0.5 = 226.33, so 226, and 40 becomes 101.49, so 101, matching
                // the red quadrant at (5,5); alpha is kept.
                Func<int, int> gamma = v => (int)(255.0 * Math.Pow(v / 255.0, 0.5) + 0.5);
                Assert.Equal(Color.FromArgb(255, 226, 101, 101), after[5, 5]);
                for (int y = 0; y < Pictures.Size; y++)
                    for (int x = 0; x < Pictures.Size; x++)
                    {
                        Color b = before[x, y], a = after[x, y];
                        Assert.Equal(Color.FromArgb(b.A, gamma(b.R), gamma(b.G), gamma(b.B)), a);
                    }
                // The filter's own default is a gamma of 1, which changes nothing.
                c.Reset();
                var loaded = Pictures.Pixels(c.Image);
                Assert.True(Pictures.Same(loaded, Pictures.Pixels(c.Filter(FilterStyle.GammaAdjust))));
            }
        }

        [Fact]
        public void MosaicSamplesTheFarEdgeOfEachCell()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                var after = Pictures.Pixels(c.Filter(FilterStyle.Mosaic));
                // With the default level of 5 a pixel samples the next multiple of 5 above it: x=3
                // reads 5, x=5 and x=7 read 10, while the last cell (115 to 119) would reach 120,
                // outside the picture, so its pixels keep their own value.
                Func<int, int> cell = v => v + 5 - v % 5 < Pictures.Size ? v + 5 - v % 5 : v;
                for (int y = 0; y < Pictures.Size; y++)
                    for (int x = 0; x < Pictures.Size; x++)
                        Assert.Equal(before[cell(x), cell(y)], after[x, y]);
            }
        }

        [Fact]
        public void OffsetSamplesOutsideTheImageFollowEdgeType()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                var corner = before[Pictures.Size - 1, Pictures.Size - 1];
                var shear = new ShearFilter();
                shear.HorizontalAngle = 30;
                var sheared = Pictures.Pixels(c.Filter(shear));
                // With the default edge type the sample for the bottom-right corner falls outside
                // the image and comes back fully transparent.
                Assert.Equal(0, sheared[Pictures.Size - 1, Pictures.Size - 1].A);
                // 30 degrees shears by sin 30° = 0.5, so row 20 samples 10 pixels to the right.
                Assert.Equal(before[55, 20], sheared[45, 20]);

                c.Reset();
                shear.EdgeType = EdgeType.Clamp;
                // With Clamp the same corner is opaque, and its red and green may be at most one
                // below the original corner's values.
                var clamped = Pictures.Pixels(c.Filter(shear))[Pictures.Size - 1, Pictures.Size - 1];
                Assert.Equal(255, clamped.A);
                Assert.InRange(clamped.R, corner.R - 1, corner.R);
                Assert.InRange(clamped.G, corner.G - 1, corner.G);
            }
        }

        [Fact]
        public void EngraveAppliesItsKernelToEveryInteriorPixel()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                var after = Pictures.Pixels(c.Filter(FilterStyle.Engrave));
                // Only interior pixels are checked, since the kernel needs a row above and below
                // and a column on each side.
                for (int y = 1; y < Pictures.Size - 1; y++)
                    for (int x = 1; x < Pictures.Size - 1; x++)
                    {
                        // Rebuilds the relief kernel: 127 plus the three pixels of the row below
                        // minus the three of the row above, clamped to 0..255; where those rows
                        // match, as on flat areas or across a vertical quadrant edge, the result
                        // is 127.
                        Func<Func<Color, int>, int> relief = ch =>
                        {
                            int sum = 127;
                            for (int dx = -1; dx <= 1; dx++)
                                sum += ch(before[x + dx, y + 1]) - ch(before[x + dx, y - 1]);
                            return Math.Max(0, Math.Min(255, sum));
                        };
                        Assert.Equal(relief(p => p.R), after[x, y].R);
                        Assert.Equal(relief(p => p.B), after[x, y].B);
                    }
            }
        }

        [Fact]
        public void ConvolutionFilterReportsRisingProgress()
        {
            var seen = new List<int>();
            var sharpen = new SharpenFilter();
            sharpen.PercentageChangedHandler = p => seen.Add(p);
            using (var c = Pictures.Load(Pictures.Quadrants()))
                c.Filter(sharpen);
            // A 120-row picture gives 118 reports, the number of rows with a neighbour on both
            // sides.
            Assert.Equal(Pictures.Size - 2, seen.Count);
            for (int i = 1; i < seen.Count; i++)
                Assert.True(seen[i] > seen[i - 1] || seen[i] == seen[i - 1] && seen[i] < 100);
            Assert.InRange(seen[seen.Count - 1], 95, 100);
        }

        /// <summary>
        /// Styles that must visibly change the quadrant picture; the theory below only checks the
        /// size for the other styles.
        /// </summary>
        static readonly FilterStyle[] NewFilters =
        {
            FilterStyle.Emboss, FilterStyle.EdgeDetectSobel, FilterStyle.EdgeDetectPrewitt, FilterStyle.EdgeDetectKirsh,
            FilterStyle.EdgeDetectRoberts, FilterStyle.EdgeDetectFreiChen, FilterStyle.EdgeDetectDifference,
            FilterStyle.Sepia, FilterStyle.Contrast, FilterStyle.Lightness, FilterStyle.Darkness, FilterStyle.Invert,
            FilterStyle.BlackWhite, FilterStyle.GrayScale, FilterStyle.Grey, FilterStyle.Marble
        };

        /// <summary>
        /// Yields every FilterStyle except None and eight styles left out by name; Glow and
        /// LeftToRight are checked for an unchanged copy further down.
        /// </summary>
        public static IEnumerable<object[]> MappedStyles()
        {
            foreach (FilterStyle s in Enum.GetValues(typeof(FilterStyle)))
                if (s != FilterStyle.None && s != FilterStyle.Glow && s != FilterStyle.LeftToRight && s != FilterStyle.BombWave
                    && s != FilterStyle.Oil && s != FilterStyle.RedEye && s != FilterStyle.Spread && s != FilterStyle.Wind
                    && s != FilterStyle.AutoColorEnhance)
                    yield return new object[] { s };
        }

        [Theory]
        [MemberData(nameof(MappedStyles))]
        public void EveryMappedStyleKeepsTheSizeAndEachNewFilterChangesThePicture(FilterStyle style)
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                using (var result = c.Filter(style))
                {
                    Assert.Equal(new Size(Pictures.Size, Pictures.Size), result.Size);
                    if (Array.IndexOf(NewFilters, style) >= 0)
                        Assert.False(Pictures.Same(before, Pictures.Pixels(result)), style + " changed nothing");
                }
            }
        }

        [Fact]
        public void GlowAndLeftToRightReturnAnUnchangedCopy()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                Assert.True(Pictures.Same(before, Pictures.Pixels(c.Filter(FilterStyle.Glow))));
                Assert.True(Pictures.Same(before, Pictures.Pixels(c.Filter(FilterStyle.LeftToRight))));
            }
        }

        [Fact]
        public void ColourFiltersFollowTheirRules()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var before = Pictures.Pixels(c.Image);
                var inverted = Pictures.Pixels(c.Filter(FilterStyle.Invert));
                // Invert takes 255 minus each colour channel: red (200,40,40) becomes
                // (55,215,215), with alpha kept at 255.
                Assert.Equal(Color.FromArgb(255, 55, 215, 215), inverted[5, 5]);
                for (int y = 0; y < Pictures.Size; y++)
                    for (int x = 0; x < Pictures.Size; x++)
                        Assert.Equal(255 - before[x, y].G, inverted[x, y].G);

                c.Reset();
                foreach (var p in Pictures.Pixels(c.Filter(FilterStyle.BlackWhite)))
                    Assert.True(p.ToArgb() == Color.Black.ToArgb() || p.ToArgb() == Color.White.ToArgb());

                c.Reset();
                var grayScale = Pictures.Pixels(c.Filter(FilterStyle.GrayScale));
                foreach (var p in grayScale)
                    Assert.True(p.R == p.G && p.G == p.B);
                // Luminance weighting for GrayScale, a plain mean for Grey.
                Assert.Equal(87, grayScale[5, 5].R);
                c.Reset();
                Assert.Equal(93, Pictures.Pixels(c.Filter(FilterStyle.Grey))[5, 5].R);

                // Solarize inverts each channel under 128 on its own and keeps alpha.
                c.Reset();
                var solarized = Pictures.Pixels(c.Filter(FilterStyle.Solarize));
                // The blue quadrant (30,90,220) keeps 220 and flips 30 and 90 to 225 and 165; red
                // (200,40,40) keeps 200 and flips both 40s to 215.
                Assert.Equal(Color.FromArgb(255, 225, 165, 220), solarized[100, 5]);
                Assert.Equal(Color.FromArgb(255, 200, 215, 215), solarized[5, 5]);
            }
        }

        [Fact]
        public void SphereAndShakeDefaultsSampleInsideThePicture()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                foreach (var p in Pictures.Pixels(c.Filter(FilterStyle.Sphere)))
                    Assert.Equal(255, p.A);
                c.Reset();
                // Level 5 moves a pixel by 5% of the grey gradient: about one pixel at the red/blue edge.
                Assert.Equal(255, Pictures.Pixels(c.Filter(FilterStyle.Shake))[59, 30].A);
            }
        }

        [Fact]
        public void EdgeDetectorIsBlackOnFlatAreasAndLightOnEdges()
        {
            using (var c = Pictures.Load(Pictures.Quadrants()))
            {
                var after = Pictures.Pixels(c.Filter(FilterStyle.EdgeDetectSobel));
                // (20,10) is inside the flat red quadrant and (0,0) is a border pixel; both come
                // out black, while (60,10) sits on the red/blue edge.
                Assert.Equal(Color.Black.ToArgb(), after[20, 10].ToArgb());
                Assert.Equal(Color.Black.ToArgb(), after[0, 0].ToArgb());
                Assert.True(after[Pictures.Size / 2, 10].B > 200, "the edge between the top quadrants is light");
            }
        }
    }
}
