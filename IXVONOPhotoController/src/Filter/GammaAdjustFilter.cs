using System;
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// Applies its own gamma to each of red, green and blue.
    /// </summary>
    public sealed class GammaAdjustFilter : BaseColorFilter
    {
        /// <summary>
        /// Gamma values outside 0.2..5 are ignored by the setters, so the previous value stays.
        /// The default of 1 leaves every channel as it is.
        /// </summary>
        private double _redGamma = 1.0;
        private double _greenGamma = 1.0;
        private double _blueGamma = 1.0;
        private byte[] redTable = new byte[256];
        private byte[] greenTable = new byte[256];
        private byte[] blueTable = new byte[256];

        /// <summary>
        /// The red gamma, 0.2 to 5.
        /// </summary>
        public double RedGamma
        {
            get {return _redGamma;}
            set { if (value >= 0.2 && value <= 5) { _redGamma = value;}}
        }
        public double GreenGamma
        {
            get { return _greenGamma; }
            set { if (value >= 0.2 && value <= 5) { _greenGamma = value; } }
        }
        public double BlueGamma
        {
            get { return _blueGamma; }
            set { if (value >= 0.2 && value <= 5) { _blueGamma = value; } }
        }

    
        /// <summary>
        /// The lookup tables must be rebuilt before base.ApplyFilter runs, because transformColor
        /// only reads the tables.
        /// </summary>
        protected internal override void ApplyFilter()
        {
            for (int i = 0; i < 256; i++)
            {
                // Each entry is 255 * (i/255)^(1/gamma), rounded. For example, gamma 2 and i = 64
                // gives 255 * 0.501 + 0.5, which becomes 128.
                redTable[i] = (byte)Math.Min(255, (int)((255.0 *
                    Math.Pow(i / 255.0, 1.0 / _redGamma)) + 0.5));
                greenTable[i] = (byte)Math.Min(255, (int)((255.0 *
                    Math.Pow(i / 255.0, 1.0 / _greenGamma)) + 0.5));
                blueTable[i] = (byte)Math.Min(255, (int)((255.0 *
                    Math.Pow(i / 255.0, 1.0 / _blueGamma)) + 0.5));
            }
            base.ApplyFilter();
        }

        protected override void transformColor(Color oldColor, out Color newColor)
        {
            newColor = Color.FromArgb(oldColor.A, redTable[oldColor.R],
                greenTable[oldColor.G], blueTable[oldColor.B]);
        }
        public override string ToString()
        {
            return "GammaAdjustFilter";
        }
    }
}
