/*
 * Produces an oil-paint effect over DrawArea. For each pixel it gathers the square window of
 * BrushSize around it, clipped to DrawArea, and sorts the source pixels into Coarse+1 buckets by
 * quantised luminance. It then writes the average colour and alpha of the most populated bucket to
 * the destination pixel. Source pixels are read through getSourcePixel and results written through
 * getDestPixel, with progress reported once per row.
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	public sealed class OilFilter : BaseFilter
	{
		private int _brushSize = 3;
		private byte _coarse = 5;

		public OilFilter()
		{
		}

		public int BrushSize
		{
			get	{ return _brushSize; }
			set	{ _brushSize = value; }
		}

		public byte Coarse
		{
			get	{ return _coarse; }
			set	{ _coarse = value; }
		}

		protected internal unsafe override void ApplyFilter()
		{
			int x1 = this.DrawArea.Left;
			int y1 = this.DrawArea.Top;
			int x2 = this.DrawArea.Right;
			int y2 = this.DrawArea.Bottom;
			// The bucket count is Coarse+1, so intensity indices run from 0 to Coarse.
			int coarse = this.Coarse + 1;

			int[] intensityCount = new Int32[coarse];
			uint[] rValues = new uint[coarse];
			uint[] gValues = new uint[coarse];
			uint[] bValues = new uint[coarse];
			uint[] aValues = new uint[coarse];
			byte maxIntensity = this.Coarse;

			for (int y = y1; y < y2; y++)
			{
				// Setup dest row.
				PixelData* dest = getDestPixel(x1, y);

				// Calculate extents of computation for this row
				int row0 = y - this.BrushSize;
				// The window is clipped to DrawArea: with BrushSize 3 at y = y1, the rows used are
				// y1 to y1+3, because row1 is exclusive.
				int row1 = y + this.BrushSize + 1;
				if (row0 < y1) row0 = y1;
				if (row1 > y2) row1 = y2;

				for (int x = x1; x < x2; x++)
				{
					// Calculate extents of computation for this column
					int col0 = x - this.BrushSize;
					int col1 = x + this.BrushSize + 1;
					if (col0 < x1) col0 = x1;
					if (col1 > x2) col1 = x2;

					// All bucket totals are cleared for every pixel, since each window is counted
					// from scratch.
					for (int i = 0; i < coarse; i++)
					{
						intensityCount[i] = 0;
						rValues[i] = 0;
						gValues[i] = 0;
						bValues[i] = 0;
						aValues[i] = 0;
					}

					for (int row = row0; row < row1; row++)
					{
						PixelData* src = getSourcePixel(col0, row);
						for (int col = col0; col < col1; col++)
						{
							// The luminance weights sum to 65536, so the shift yields 0..255,
							// which is then scaled to 0..Coarse. White with Coarse 5 gives
							// 255*5/255 = 5.
							byte intensity = (byte)((byte)(((src->blue * 7471 + src->green * 38470 + src->red * 19595) >> 16)) * maxIntensity / 255);
							intensityCount[intensity]++;
							rValues[intensity] += src->red;
							gValues[intensity] += src->green;
							bValues[intensity] += src->blue;
							aValues[intensity] += src->alpha;
							src++;
						}
					}

					int maxInstance = 0;
					byte maxIndex = 0;
					// The strict comparison means a tie keeps the lowest intensity. When BrushSize
					// is not negative, the window contains the pixel itself, so maxInstance is at
					// least 1.
					for (int i = 0; i <= maxIntensity; i++)
					{
						if (intensityCount[i] > maxInstance)
						{
							maxIndex = (byte)i;
							maxInstance = intensityCount[i];
						}
					}

					byte r = (byte)(rValues[maxIndex] / maxInstance);
					byte g = (byte)(gValues[maxIndex] / maxInstance);
					byte b = (byte)(bValues[maxIndex] / maxInstance);
					byte a = (byte)(aValues[maxIndex] / maxInstance);

					dest->red = r;
					dest->green = g;
					dest->blue = b;
					dest->alpha = a;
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
	}
}
