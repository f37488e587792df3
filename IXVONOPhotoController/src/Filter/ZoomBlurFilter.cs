/*
 * Applies a zoom blur over DrawArea. Each pixel averages up to Level source samples taken on the
 * line from a percent-based centre through the pixel. Each sample's offset from the centre is
 * scaled by 1 minus or plus a 0.02 step per level, depending on Outward. Sampling stops at the
 * first point outside DrawArea, and the results are combined with the same alpha weighting as the
 * radial blur.
 */
using System.Drawing;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using ImageLockMode = System.Drawing.Imaging.ImageLockMode;
using BitmapData = System.Drawing.Imaging.BitmapData;

namespace IXVONO.PhotoController.Filter
{
	public sealed class ZoomBlurFilter : BaseFilter
	{
		private bool _outward = true;
		private Point _centre = new Point(50, 50);
		/// <summary>
		/// This is the scale step per level; Level 10 outward spans factors 1.0 down to 0.82.
		/// </summary>
		private const float F_VAL = 0.02f;
		private int _level = 10;

		public ZoomBlurFilter()
		{

		}

		public bool Outward
		{
			get { return _outward; }
			set
			{
				_outward = value;
			}
		}

		public Point Centre
		{
			get { return _centre; }
			set
			{
				_centre = value;
			}
		}

		public int Level
		{
			get { return _level; }
			set
			{
				_level = value;
			}
		}

		protected internal unsafe override void ApplyFilter()
		{
			Point centre = new Point((int)(Bounds.Width * Centre.X / 100f),
				(int)(Bounds.Height * Centre.Y / 100f));

			int x1 = this.DrawArea.Left;
			int y1 = this.DrawArea.Top;
			int x2 = this.DrawArea.Right;
			int y2 = this.DrawArea.Bottom;

			for (int y = y1; y < y2; y++)
			{
				PixelData* dest = getDestPixel(x1, y);
				for (int x = x1; x < x2; x++)
				{
					int red = 0, green = 0, blue = 0, alpha = 0;

					int nowLevel = 0;
					for (; nowLevel < this.Level; nowLevel++)
					{
						int px, py;
						if (this.Outward)
						{
							// Outward pulls samples toward the centre, and inward pushes them
							// away. With centre (100,100), pixel (200,100) and level 5 outward,
							// the factor is 0.9, giving px 190.
							px = (int)(centre.X + (x - centre.X) * (1.0 - nowLevel * F_VAL));
							py = (int)(centre.Y + (y - centre.Y) * (1.0 - nowLevel * F_VAL));
						}
						else
						{
							px = (int)(centre.X + (x - centre.X) * (1.0 + nowLevel * F_VAL));
							py = (int)(centre.Y + (y - centre.Y) * (1.0 + nowLevel * F_VAL));
						}

						// After the break, nowLevel equals the number of samples summed.
						if (px < x1 || px >= x2 || py < y1 || py >= y2)
						{
							break;
						}

						PixelData* src = getSourcePixel(px, py);
						Color srcPixel = Color.FromArgb(src->ARGB);

						if (srcPixel.A != 0)
							{
								red += srcPixel.R * srcPixel.A;
								blue += srcPixel.B * srcPixel.A;
								green += srcPixel.G * srcPixel.A;
								alpha += srcPixel.A;
							}
						else
							{
								red += srcPixel.R;
								blue += srcPixel.B;
								green += srcPixel.G;
							}
					}

					// The first sample has factor 1 and is the pixel itself, which lies inside
					// DrawArea. So nowLevel is 0 only when Level is 0 or less, and the pixel is
					// then left unchanged.
					if (nowLevel > 0)
					{
						// Weighting follows the radial blur: alpha-weighted when the destination
						// has alpha, and skipped if the mean alpha truncates to 0.
						if (dest->alpha > 0)
						{

							if (alpha / nowLevel != 0)
							{
								dest->red = Helper.IntToByte(red / alpha);
								dest->blue = Helper.IntToByte(blue / alpha);
								dest->green = Helper.IntToByte(green / alpha);
								dest->alpha = Helper.IntToByte(alpha / nowLevel);
							}
						}
						else
						{
							dest->red = Helper.IntToByte(red / nowLevel);									
							dest->blue = Helper.IntToByte(blue / nowLevel);
							dest->green = Helper.IntToByte(green / nowLevel);
						}
					}
					dest++;
				}

				if (NeedUpdatePercentage)
				{
					// Progress is the share of DrawArea rows finished.
					int percentage = (int)(((y - y1 + 1) / (double)(y2 - y1)) * 100);
					UpdatePercentage(percentage);
				}
			}
		}

		public override string ToString()
		{
			return this.GetType().Name;
		}
	}
}
