using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// åıê¸Ç≥ÇÁÇ∑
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
            // Packed ARGB of white with zero alpha, 0x00FFFFFF, used as the upper bound for the
            // inversion.
            MAX_Z = Color.FromArgb(0, 255, 255, 255).ToArgb();
        }
        protected override void transformColor(Color oldColor, out Color newColor)
        {
            // Works on the packed RGB value without its alpha byte, so the level subtracts from
            // the blue byte and can borrow into green and red; the source alpha is kept.
            int ret = (oldColor.ToArgb() & MAX_Z) - level;
            // Values below half of MAX_Z are reflected around MAX_Z; values above are kept as they
            // are.
            int value = (ret < MAX_Z / 2.0) ? (MAX_Z - ret) : ret;
            newColor = Color.FromArgb(oldColor.A, Color.FromArgb(value));
        }
        public override string ToString()
        {
            return "SolarizeFilter";
        }
    }
}
