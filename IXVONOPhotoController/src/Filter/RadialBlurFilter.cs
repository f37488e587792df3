/*
 * Applies a spin blur over DrawArea. Centre is given in percent of Bounds, and each pixel is
 * replaced by the average of source samples rotated about that centre across an arc of Angle
 * degrees. The arc is split into angleSteps precomputed cosine and sine pairs. Pixels close to the
 * centre step over more of these angles, and samples falling outside DrawArea are dropped. Samples
 * with non-zero alpha are weighted by their alpha.
 */
using System;
using System.Drawing;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using ImageLockMode = System.Drawing.Imaging.ImageLockMode;
using BitmapData = System.Drawing.Imaging.BitmapData;

namespace IXVONO.PhotoController.Filter
{
	public sealed class RadialBlurFilter : BaseFilter
	{
		private float _angle = 60;
		private Point _centre = new Point(50, 50);

		public RadialBlurFilter()
		{

		}

		public float Angle
		{
			get { return _angle; }
			set
			{
				_angle = value;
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

		protected internal unsafe override void ApplyFilter()
		{
			// Centre is in percent: (50,50) on a 200×100 Bounds gives (100,50).
			Point centre = new Point((int)(Bounds.Width * Centre.X / 100f),
				(int)(Bounds.Height * Centre.Y / 100f));
			float a = ImageMath.deg_to_rad(this.Angle);

			// cx and cy are the larger distances from the centre to the DrawArea edges, and rings
			// is the resulting diagonal.
			int cx = Math.Max(DrawArea.Width - centre.X, centre.X);
			int cy = Math.Max(DrawArea.Height - centre.Y, centre.Y);

			int rings = (int)Math.Sqrt(cx * cx + cy * cy);
			// The number of angle samples grows with the arc and the square root of rings. For 60°
			// (about 1.047 rad) and rings 100, this gives 4*1.047*10+2 = 43.
			int angleSteps = (int)(4 * a * Math.Sqrt(rings) + 2);
			float step = a / (angleSteps - 1);
			float[] cosValues = new float[angleSteps];
			float[] sinValues = new float[angleSteps];
			// The offset centres the arc on the pixel, so the angles run from -a/2 to +a/2.
			float offsetAngle = (float)(step * (angleSteps - 1) / 2.0);
			for (int i = 0; i < angleSteps; i++)
			{
				cosValues[i] = (float)Math.Cos(step * i - offsetAngle);
				sinValues[i] = (float)Math.Sin(step * i - offsetAngle);
			}

			int x1 = this.DrawArea.Left;
			int y1 = this.DrawArea.Top;
			int x2 = this.DrawArea.Right;
			int y2 = this.DrawArea.Bottom;

			for (int y = y1; y < y2; y++)
			{
				PixelData* dest = getDestPixel(x1, y);
				for (int x = x1; x < x2; x++)
				{
					// Calculate distance from centre
					int dx = x - centre.X;
					int dy = y - centre.Y;
					int dist = (int)Math.Sqrt(dx * dx + dy * dy);
					int red = 0, green = 0, blue = 0, alpha = 0;

					int ringDepth;
					if (dist == 0)
					{
						ringDepth = 1;
					}
					else
					{
						// The sampling stride is rings/dist, clamped to 1..angleSteps-1. Near the
						// centre the stride is large and fewer angles are used; far pixels use
						// every angle.
						if ((ringDepth = rings / dist) == 0)
							ringDepth = 1;
						else if (ringDepth > angleSteps - 1)
							ringDepth = angleSteps - 1;
					}

					int count = 0;
					for (int i = 0; i < angleSteps; i += ringDepth)
					{
						// This rotates the offset (dx, dy) about the centre by the i-th angle.
						int px = (int)(centre.X + dx * cosValues[i] - dy * sinValues[i]);
						int py = (int)(centre.Y + dx * sinValues[i] + dy * cosValues[i]);

						// Samples outside DrawArea are neither summed nor counted.
						if (py < y1 || py >= y2 || px < x1 || px >= x2) continue;
						count++;

						PixelData* src = getSourcePixel(px, py);
						Color srcPixel = Color.FromArgb(src->ARGB);

						// Colour is weighted by alpha when alpha is non-zero; fully transparent
						// samples add their raw colour.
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

					if (count > 0)
					{
						// When the destination already has alpha, the alpha-weighted mean is
						// written and alpha becomes the mean alpha. For example, samples (R 200, A
						// 255) and (R 100, A 0) give red 51100/255 = 200 and alpha 255/2 = 127. If
						// that mean alpha truncates to 0, the pixel is left unchanged. Otherwise
						// the plain colour mean is written and alpha is kept.
						if (dest->alpha > 0)
						{

							if (alpha / count != 0)
							{
								dest->red = Helper.IntToByte(red / alpha);
								dest->blue = Helper.IntToByte(blue / alpha);
								dest->green = Helper.IntToByte(green / alpha);
								dest->alpha = Helper.IntToByte(alpha / count);
							}
						}
						else
						{
							dest->red = Helper.IntToByte(red / count);									
							dest->blue = Helper.IntToByte(blue / count);
							dest->green = Helper.IntToByte(green / count);
						}
					}
					dest++;
				}

				if (NeedUpdatePercentage)
				{
					// Percentage is the rows done out of the DrawArea height.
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
