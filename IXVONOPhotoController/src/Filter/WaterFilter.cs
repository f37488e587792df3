/*
 * Ripples the image: each point's x is shifted by a sine of its y, and its y by a cosine of its x.
 * Both have peak Level and take degrees of (Wave / 3) × coordinate.
 */
using System;
using System.Drawing.Imaging;

namespace IXVONO.PhotoController.Filter
{
    public sealed class WaterFilter : BaseOffsetFilter
    {
        private float level = 5.0f;
        private float _wave = 1.0f;

        public float Level
        {
            get { return level; }
            set { if (value > 0.0f && value <= 100.0f) level = value; }
        }

        public float Wave
        {
            get { return _wave * 3.0f; }
            // Wave is stored divided by 3 and returned times 3; values outside 0..360 are ignored,
            // as are Level values outside (0, 100].
            set { if (value >= 0 && value <= 360) _wave = (value / 3.0f); }
        }

        protected override void transform(float x, float y, out float new_x, out float new_y)
        { 
            new_x = (float)(level * System.Math.Sin((_wave * System.Math.PI * y) / 180.0));
            new_y = (float)(level * System.Math.Cos((_wave * System.Math.PI * x) / 180.0));

            // Only a positive shift smaller than the bounds is applied; a zero or negative one
            // leaves the coordinate as it was.
            new_x = ((new_x > 0) && (new_x < Bounds.Width)) ? (new_x + x) : x;
            new_y = ((new_y > 0) && (new_y < Bounds.Height)) ? (y + new_y) : y;
        }

        public override string ToString()
        {
            return "WaterFilter";
        }
    }
}
