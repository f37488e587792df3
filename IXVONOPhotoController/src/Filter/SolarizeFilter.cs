using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// Solarizes the image: channel values below half the range are inverted.
    /// </summary>
    public sealed class SolarizeFilter : BaseColorFilter
    {
        private int level;
        public int Level
        {
            get {return level;}
            // Values outside 0..255 reset the level to 0 instead of being clamped.
            set { if (value < 0 || value > 255) { level = 0; } else { level = value; } }
        }
        private readonly int MAX_Z;
        public SolarizeFilter()
        {
            // The largest channel value, used as the upper bound for the inversion.
            MAX_Z = 255;
        }
        protected override void transformColor(Color oldColor, out Color newColor)
        {
            // Red, green and blue are solarized each on its own; the source alpha is kept.
            newColor = Color.FromArgb(oldColor.A, solarize(oldColor.R), solarize(oldColor.G), solarize(oldColor.B));
        }
        private int solarize(int channel)
        {
            int ret = channel - level;
            // Values below half of MAX_Z are reflected around MAX_Z; values above are kept as they
            // are.
            int value = (ret < MAX_Z / 2.0) ? (MAX_Z - ret) : ret;
            return Helper.IntToByte(value);
        }
        public override string ToString()
        {
            return "SolarizeFilter";
        }
    }
}
