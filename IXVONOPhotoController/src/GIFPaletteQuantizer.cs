/*
 * Maps pixels to indices in a fixed colour list. QuantizePixel looks each pixel up by its ARGB
 * value, searches the list on a miss and caches the chosen index in _colorMap, while GetPalette
 * copies the list into the output palette. The static Adaptive builds such a list from an image's
 * distinct colours, and GeneratePalette builds one from a six-level cube with optional extra
 * shades. When transparency is off, the last list entry is the colour that fully transparent
 * pixels take.
 */
using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Imaging;

namespace IXVONO.PhotoController
{
	/// <summary>
	/// Summary description for GIFPaletteQuantizer
	/// </summary>
    internal class GIFPaletteQuantizer : GIFQuantizer
	{
		/// <summary>
		/// Cache from a pixel's ARGB int to its palette index, so repeated colours skip the search.
		/// </summary>
		private Hashtable _colorMap;
		private Color[] _colors;
		private bool _transparent = true;

        /// <summary>
        /// With transparent false, transColor is appended to the caller's own list before the copy,
        /// so it becomes the last entry and the list passed in grows by one.
        /// </summary>
        public GIFPaletteQuantizer(ArrayList palette, bool transparent,Color transColor)
            :
			base(true)
		{
			_colorMap = new Hashtable();
			_transparent = transparent;
            if ( !transparent )
			    palette.Add( transColor );

			_colors = new Color[palette.Count];
			palette.CopyTo(_colors);
		}
		public GIFPaletteQuantizer(ArrayList palette)
            :
			base(true)
		{
			_colorMap = new Hashtable();
			_transparent = true;
			_colors = new Color[palette.Count];
			palette.CopyTo(_colors);
		}

		protected override unsafe byte QuantizePixel(GIFQuantizer.Color32* pixel)
		{
			byte colorIndex = 0;
			int colorHash = pixel->ARGB;

			if (_colorMap.ContainsKey(colorHash))
				colorIndex =(byte)_colorMap[colorHash];
			else
			{		
			
			
				// Without transparency, every alpha-0 pixel takes the last entry, the appended
				// transColor; this path returns before the cache is filled.
				if (!_transparent && pixel->Alpha == 0)
					return (byte)(_colors.Length - 1);

				// With transparency, a fully transparent pixel takes the first entry whose alpha
				// is 0, or index 0 if the list has none.
				if (pixel->Alpha == 0)
				{
					for(int index = 0; index < _colors.Length; index++)
						if (_colors[index].A == 0)
						{
							colorIndex = (byte)index;
							break;
						}
				}
				else
				{
					int leastDistance = int.MaxValue;
					int red = pixel->Red;
					int green = pixel->Green;
					int blue = pixel->Blue;

					for(int index = 0; index < _colors.Length; index++)
					{
						Color paletteColor = _colors[index];
						// Only entries with exactly the pixel's alpha compete, by squared RGB
						// distance, and index 0 stays if none matches. E.g. pixel (10,20,30)
						// against entry (13,16,30) has distance 9 + 16 + 0 = 25, and an exact
						// match stops the search.
						if (paletteColor.A == pixel->Alpha)
						{
							int redDistance = paletteColor.R - red;
							int greenDistance = paletteColor.G - green;
							int blueDistance = paletteColor.B - blue;

							int distance = (redDistance * redDistance) + (greenDistance * greenDistance) + (blueDistance * blueDistance);
							if (distance < leastDistance)
							{
								colorIndex = (byte)index;
								leastDistance = distance;
								if (distance == 0)
									break;
							}
						}
					}
				}
				_colorMap.Add(colorHash, colorIndex);
			}

			return colorIndex;
		}

        /// <summary>
        /// Copies at most 256 entries into palette.Entries; slots past the list's count keep what
        /// the palette already held.
        /// </summary>
        protected override ColorPalette GetPalette( ColorPalette palette)
        {
            for ( int i = 0; i < _colors.Length; i++)
            {
                if ( i > 255)
                    break;

                palette.Entries[i] = _colors[i];
            }

            return palette;
        }

        /// <summary>
        /// Works on a 32-bit ARGB copy of source, so any pixel format can be read; the finally
        /// block unlocks and disposes the copy, also on the early return.
        /// </summary>
        public static unsafe ArrayList Adaptive(Image source)
        {
            Bitmap bmp = new Bitmap(source);
            int height = source.Height;
            int width = source.Width;

            Rectangle bounds = new Rectangle(0, 0, width, height);
            BitmapData data = bmp.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
            byte* scan0 = (byte*)data.Scan0.ToPointer();
            int* pbits;

            ArrayList palette = new ArrayList();
            Color color;
            byte r, g, b;
            try
            {
                for (int y = 0; y < height; y++)
                {
                    // Each row starts at scan0, and the next row is found by adding Stride, which
                    // can be larger than width * 4.
                    pbits = (int*)scan0;
                    for (int x = 0; x < width; x++)
                    {
                        Color32* pix = (Color32*)pbits;
                        r = pix->Red;
                        g = pix->Green;
                        b = pix->Blue;

                        if (pix->Alpha == 0)
                            color = Color.FromArgb(0, r, g, b);
                        else
                        {
                            // Channels of non-transparent pixels lose their low three bits, e.g.
                            // 205 becomes 200, so near colours share one entry; transparent pixels
                            // keep their raw RGB with alpha 0.
                            r = (byte)((r >> 3) << 3);
                            g = (byte)((g >> 3) << 3);
                            b = (byte)((b >> 3) << 3);

                            color = Color.FromArgb(pix->Alpha, r, g, b);
                        }
                        // IndexOf is a linear search, so each pixel costs up to the current list
                        // length.
                        if (palette.IndexOf(color) == (-1))
                            palette.Add(color);
                        // Collection stops at 256 distinct colours, the most an 8-bit palette can
                        // index.
                        if (palette.Count > 255)
                            return palette;

                        pbits++;
                    }
                    scan0 += data.Stride;
                }
            }
            finally
            {
                bmp.UnlockBits(data);
                bmp.Dispose();
            }

            return palette;
        }

        
        static ArrayList _cardPalette;
        /// <summary>
        /// Each call replaces the static _cardPalette and returns that same list; a maxColor other
        /// than 216, 255 or 256 yields an empty list.
        /// </summary>
        public static ArrayList GeneratePalette(int maxColor)
        {
            _cardPalette = new ArrayList();

            int alpha = 255;

            if (maxColor == 216)
            {
                // 6*6*6 216
                int[] values = new int[] { 0x00, 0x33, 0x66, 0x99, 0xCC, 0xFF };
                // Red is the outer loop, so the entry for level indices (r,g,b) sits at r*36 + g*6
                // + b; e.g. 0xCC, 0x33, 0xFF gives 4*36 + 6 + 5 = 155. Black is stored as
                // transparent black at index 0.
                foreach (int red in values)
                    foreach (int green in values)
                        foreach (int blue in values)
                        {
                            if (red == 0 && green == 0 && blue == 0)
                                _cardPalette.Add(Color.FromArgb(0, 0, 0, 0));
                            else
                                _cardPalette.Add(Color.FromArgb(alpha, red, green, blue));
                        }
            }

            if (maxColor == 256 || maxColor == 255)
            {
                int[] values = new int[] { 0x00, 0x33, 0x66, 0x99, 0xCC, 0xFF };
                foreach (int red in values)
                    foreach (int green in values)
                        foreach (int blue in values)
                        {
                            if (red == 0 && green == 0 && blue == 0)
                                _cardPalette.Add(Color.FromArgb(0, 0, 0, 0));
                            else
                                _cardPalette.Add(Color.FromArgb(alpha, red, green, blue));
                        }
                // The 40 extra entries, ten shades each of red, green, blue and grey, bring the
                // 216 cube entries to 256.
                _cardPalette.Add(Color.FromArgb(alpha, 0xEE, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0xDD, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0xBB, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0xAA, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x88, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x77, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x55, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x44, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x22, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x11, 0x00, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0xEE, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0xDD, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0xBB, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0xAA, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x88, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x77, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x55, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x44, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x22, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x11, 0x00));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0xEE));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0xDD));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0xBB));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0xAA));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0x88));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0x77));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0x55));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0x44));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0x22));
                _cardPalette.Add(Color.FromArgb(alpha, 0x00, 0x00, 0x11));
                _cardPalette.Add(Color.FromArgb(alpha, 0xEE, 0xEE, 0xEE));
                _cardPalette.Add(Color.FromArgb(alpha, 0xDD, 0xDD, 0xDD));
                _cardPalette.Add(Color.FromArgb(alpha, 0xBB, 0xBB, 0xBB));
                _cardPalette.Add(Color.FromArgb(alpha, 0xAA, 0xAA, 0xAA));
                _cardPalette.Add(Color.FromArgb(alpha, 0x88, 0x88, 0x88));
                _cardPalette.Add(Color.FromArgb(alpha, 0x77, 0x77, 0x77));
                _cardPalette.Add(Color.FromArgb(alpha, 0x55, 0x55, 0x55));
                _cardPalette.Add(Color.FromArgb(alpha, 0x44, 0x44, 0x44));
                _cardPalette.Add(Color.FromArgb(alpha, 0x22, 0x22, 0x22));
                _cardPalette.Add(Color.FromArgb(alpha, 0x11, 0x11, 0x11));
            }

            return _cardPalette;
        }
	}
}
