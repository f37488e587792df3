/*
 * Adjusts colour per pixel. The three setters clamp their offsets, and transformColor scales the
 * pixel's channels to 0 to 1, converts them to hue, saturation and lightness, adds the offsets and
 * converts back with ImageMath. Alpha passes through unchanged.
 */
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// Shifts the hue, saturation and lightness of every pixel.
    /// </summary>
    public sealed class HSLAdjustFilter : BaseColorFilter
    {
        /// <summary>
        /// Hue
        /// </summary>
        private float _hue;
        /// <summary>
        /// Gets or sets the hue offset in degrees.
        /// </summary>
        public float Hue
        {
            get { return _hue; }
            // Values beyond ±180 are clamped, e.g. 200 becomes 180.
            set {
                if (value > 180)
                {
                    _hue = 180;
                }
                else if (value < -180)
                {
                    _hue = -180;
                }
                else _hue = value;
            }
        }

        /// <summary>
        /// Saturation
        /// </summary>
        private float _saturation;
        /// <summary>
        /// Gets or sets the saturation offset.
        /// </summary>
        public float Saturation
        {
            get {return _saturation;}
            // Values are clamped to -1 to 1, e.g. 1.5 becomes 1.
            set
            {
                if (value > 1)
                {
                    _saturation = 1;
                }
                else if (value < -1)
                {
                    _saturation = -1;
                }
                else
                    _saturation = value;
            }
        }
        /// <summary>
        ///  Lightness
        /// </summary>
        private float _lightness;
        /// <summary>
        /// Gets or sets the lightness offset.
        /// </summary>
        public float Lightness
        {
            get { return _lightness; }
            // Clamped to -1 to 1, as Saturation is.
            set
            {
                if (value > 1)
                {
                    _lightness = 1;
                }
                else if (value < -1)
                {
                    _lightness = -1;
                }
                else
                    _lightness = value;
            }
        }

  
        protected override void transformColor(Color oldColor, out Color newColor)
        {
            float hue = 0;
            float saturation = 0;
            float luminance = 0;
            float r = oldColor.R / 255.0F;
            float g = oldColor.G / 255.0F;
            float b = oldColor.B / 255.0F;
            ImageMath.RGBtoHSL(r, g, b, ref hue, ref saturation, ref luminance);
            // When RGBtoHSL gives a NaN hue, the offset is not added and the NaN goes on to
            // HSLtoRGB unchanged.
            if (!float.IsNaN(hue))
            {
                hue += _hue;
            }
            // These sums are not clamped here and can leave the 0 to 1 range, e.g. saturation 0.8
            // plus 0.5 is 1.3, which HSLtoRGB receives as it is.
            saturation += _saturation;
            luminance += _lightness;
            ImageMath.HSLtoRGB(hue, saturation, luminance, ref r, ref g, ref b);
            // Scaling by 255 truncates toward zero before Helper.IntToByte makes the byte, e.g.
            // 0.5 gives 127.
            byte red = Helper.IntToByte((int)(r * 255));
            byte green = Helper.IntToByte((int)(g * 255));
            byte blue = Helper.IntToByte((int)(b * 255));
            newColor = Color.FromArgb(oldColor.A, red, green, blue);          
        }
        public override string ToString()
        {
            return "HSLAdjustFilter";
        }
    }
}
