/*
 * Draws a border strip of a given thickness along the bitmap edges chosen by the builder's
 * alignment flags, painting straight into the bitmap it was given. DrawBorderWithBrush only ever
 * fills the top strip. It turns the bitmap so each further chosen edge comes to the top, in the
 * order north, east, south, west, and then turns it back. Apply runs that pass with the builder's
 * brush. When the shared CombFlag names that same brush, Apply then runs ApplySecondComb, which
 * repeats the pass at double thickness with a hexagonal gradient brush built from the comb brush.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;

namespace IXVONO.PhotoController.Border
{
    /// <summary>
    /// Marks that a second comb pass is pending and records the comb brush and its length.
    /// </summary>
    internal struct BorderBrushFlag
    {
        public bool Created;
        public int BrushLength;
        public Brush Brush;

        /// <summary>
        /// Brush starts null, and Apply compares it by reference with the builder's brush, so the
        /// second pass only runs once Brush is set to that very brush object.
        /// </summary>
        public BorderBrushFlag(bool created, int length)
        {
            this.Created = created; this.BrushLength = length; this.Brush = null;
        }
    }

    internal class BitmapBorder : IDisposable
    {
        /// <summary>
        /// One flag per edge, refilled from builder.Alignment on every DrawBorderWithBrush call so
        /// that the rotate steps and the final restore agree.
        /// </summary>
        private struct Alignment
        {
            public bool NORTH;
            public bool EAST;
            public bool SOUTH;
            public bool WEST;
        }

        private BorderBuilder builder;       
        private Bitmap bitmap;
        private Alignment _align;

        public BitmapBorder(Bitmap bitmap, BorderBuilder builder)
        {
            this.builder = builder;
            this.bitmap = bitmap;
        }

        /// <summary>
        /// Works on the bitmap in place and returns that same object, so the caller and this
        /// instance share it and Dispose releases it.
        /// </summary>
        public Bitmap Apply()
        {
            DrawBorderWithBrush(builder.Brush);

            // CombFlag is static on BorderBuilder, so it is shared by every instance. The pass
            // runs only when the builder draws with the comb brush that set it, and
            // ApplySecondComb clears it so the pass runs once.
            if (BorderBuilder.CombFlag.Created == true && BorderBuilder.CombFlag.Brush == this.builder.Brush)
            {
                ApplySecondComb();
            }

            return this.bitmap;
        }

        private void ApplySecondComb()
        {
            int length = BorderBuilder.CombFlag.BrushLength;
            // midLength is the height of an equilateral triangle of side length, about 0.866 ×
            // length; for length 10 it is about 8.66.
            float midLength = length * (float)Math.Sin(Math.PI / 3.0);

            // The points trace a hexagon of side length with horizontal tails out to ±1.5 ×
            // length; length / 2 is integer division, so a length of 11 gives 5.
            PointF[] surroundPoints =
             {
                new PointF(length, 0),
                new PointF(1.5f * length, 0),
                new PointF(length, 0),
                new PointF(length / 2, -midLength),
                new PointF(-length / 2, -midLength),
                new PointF(-length, 0),
                new PointF(-1.5f * length, 0),
                new PointF(-length, 0),
                new PointF(-length / 2, midLength),
                new PointF(length / 2, midLength)
            };

            // Shifts the shape so its leftmost tail sits at x = 0 and every y is non-negative; for
            // length 10 the points run from (0,10) to (30,10) and from y ≈ 1.34 to 18.66.
            for (int i = 0; i < surroundPoints.Length; i++)
            {
                surroundPoints[i].X += 1.5f * length;
                surroundPoints[i].Y += length;
            }

            // WrapMode.Tile repeats this gradient across the whole strip being filled.
            PathGradientBrush newBrush = new PathGradientBrush(surroundPoints, WrapMode.Tile);
            // builder.Brush is the comb brush, a PathGradientBrush, as Apply has checked.
            PathGradientBrush pgBrush = (PathGradientBrush)this.builder.Brush;
            newBrush.CenterColor = pgBrush.CenterColor;
            newBrush.SurroundColors = pgBrush.SurroundColors;
            // A brush with no blend of its own reports a single factor, which cannot be set back.
            Blend blend = pgBrush.Blend;
            if (blend.Factors.Length > 1)
                newBrush.Blend = blend;
            newBrush.FocusScales = pgBrush.FocusScales;
            newBrush.WrapMode = pgBrush.WrapMode;

            // Thickness is twice builder.Length rather than the comb length, so this pass paints
            // over the first strip and as far again inward.
            this.DrawBorderWithBrush(newBrush, this.builder.Length * 2);
            newBrush.Dispose();

            // Cleared after the pass, so a later Apply on any builder skips it until the flag is
            // set again.
            BorderBuilder.CombFlag.Created = false;
        }

        /// <summary>
        /// Gives the strip at the top of the turned bitmap. East and west strips span
        /// originalHeight because a quarter turn swaps width and height, while north and south span
        /// originalWidth. Only single directions are accepted; anything else throws.
        /// </summary>
        private Rectangle getRectAlignment(BorderAlignment alignment, int length, int originalWidth, int originalHeight)
        {
            switch (alignment)
            {
                case BorderAlignment.WEST:
                case BorderAlignment.EAST:
                    return new Rectangle(0, 0, originalHeight, length);
                case BorderAlignment.NORTH:
                case BorderAlignment.SOUTH:
                    return new Rectangle(0, 0, originalWidth, length);
            }
            throw new PhotoControllerException("Unknown image border alignment!");
        }

        private void DrawBorderWithBrush(Brush b) 
        {
            DrawBorderWithBrush(b, builder.Length);
        }

        /// <summary>
        /// Each chosen edge is brought to the top and filled from (0,0), so the brush pattern
        /// starts at the same corner of every strip. The Graphics is disposed before each
        /// RotateFlip and taken again from the turned bitmap.
        /// </summary>
        private void DrawBorderWithBrush(Brush b, int length)
        {
            Graphics g = Graphics.FromImage(this.bitmap);

            int imageW = this.bitmap.Width;
            int imageH = this.bitmap.Height;

            // set the image border alignment flags according to the border alignment
            _align.NORTH = ((builder.Alignment & BorderAlignment.NORTH) > 0); // NORTH or NORTH_EAST or NORTH_WEST
            _align.EAST = ((builder.Alignment & BorderAlignment.EAST) > 0);   // EAST or NORTH_EAST or SOUTH_EAST
            _align.SOUTH = ((builder.Alignment & BorderAlignment.SOUTH) > 0);  // SOUTH or SOUTH_EAST or SOUTH_WEST
            _align.WEST = ((builder.Alignment & BorderAlignment.WEST) > 0);   // WEST or NORTH_WEST or SOUTH_WEST

            if (_align.NORTH)
            {
                g.FillRectangle(b, getRectAlignment(BorderAlignment.NORTH, length, imageW, imageH));
            }
            if (_align.EAST)
            {
                g.Dispose();
                // Rotate270FlipNone is a quarter turn anticlockwise, which brings the east edge to
                // the top.
                bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
                g = Graphics.FromImage(this.bitmap);
                g.FillRectangle(b, getRectAlignment(BorderAlignment.EAST, length, imageW, imageH));
            }
            if (_align.SOUTH)
            {
                g.Dispose();

                // After an east pass the bitmap is already a quarter turn round, so one more
                // quarter turn brings south up; otherwise a half turn does.
                if (_align.EAST)
                {
                    bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    g = Graphics.FromImage(this.bitmap);
                }
                else
                {
                    this.bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    g = Graphics.FromImage(this.bitmap);
                }

                g.FillRectangle(b, getRectAlignment(BorderAlignment.SOUTH, length, imageW, imageH));
            }
            if (_align.WEST)
            {
                g.Dispose();

                // The turn depends on how far earlier passes already went: a quarter turn after
                // south (three quarters in total), a half turn after east only, or a quarter turn
                // clockwise from the start.
                if (_align.SOUTH)
                {
                    bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
                    g = Graphics.FromImage(this.bitmap);
                }
                else if (_align.EAST)
                {
                    bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
                    g = Graphics.FromImage(this.bitmap);
                }
                else
                {
                    bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
                    g = Graphics.FromImage(this.bitmap);
                }

                g.FillRectangle(b, getRectAlignment(BorderAlignment.WEST, length, imageW, imageH));
            }

            g.Dispose();

            // Undoes the total turn left by the last pass done: west leaves three quarters
            // anticlockwise, south a half and east one quarter; with only north, no turn was made.
            if (_align.WEST == true)
            {
                bitmap.RotateFlip(RotateFlipType.Rotate270FlipNone);
            }
            else if (_align.SOUTH == true)
            {
                bitmap.RotateFlip(RotateFlipType.Rotate180FlipNone);
            }
            else if (_align.EAST == true)
            {
                bitmap.RotateFlip(RotateFlipType.Rotate90FlipNone);
            }
        }

        #region IDisposable Members

        /// <summary>
        /// Disposes the bitmap passed in, which is also the one Apply returned.
        /// </summary>
        public void Dispose()
        {
            if (this.bitmap != null)
                this.bitmap.Dispose();
        }

        #endregion
    }
}
