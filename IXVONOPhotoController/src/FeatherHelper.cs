/*
 * Blends a foreground bitmap over the background and mask bitmaps held by a FeatherBuilder, using
 * the mask's red channel as a per-pixel weight. The constructor keeps references to all three and
 * rejects a foreground larger than the builder's Width or Height. DoFeather builds a fresh output
 * bitmap the size of the foreground, locks all four bitmaps over that rectangle and walks them row
 * by row with one computed stride. It returns a clone, so the caller owns the result, while the
 * helper keeps its own copy until the next DoFeather or Dispose.
 */
using System;
using System.Drawing;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using ImageLockMode = System.Drawing.Imaging.ImageLockMode;
using BitmapData = System.Drawing.Imaging.BitmapData;

namespace IXVONO.PhotoController
{
	/// <summary>
	/// Helper for Feathering.
	/// </summary>
	internal sealed class FeatherHelper : IDisposable
	{
		#region Constructor
		public FeatherHelper(FeatherBuilder fbuilder, Bitmap bitmap)
		{
			builder = fbuilder;

			bitmapForeground = bitmap;
			bitmapBackground = fbuilder.bitmapBackground;
			bitmapMask = fbuilder.bitmapMask;

			bitmapFeathering = null;

			// DoFeather locks the background and mask with the foreground's rectangle, so those
			// bitmaps must be at least as large as the foreground.
			if (bitmapForeground.Width > builder.Width || bitmapForeground.Height > builder.Height)
			{
				throw new PhotoControllerException("The width and height in FeatherBuilder is smaller than those of feathering image!");
			}
		}
		#endregion

		#region DoFeather
		public unsafe System.Drawing.Bitmap DoFeather()
		{
			// Each call rebuilds the output, so the previous internal bitmap is disposed and only
			// one is held at a time.
			if(bitmapFeathering != null)
			{
				bitmapFeathering.Dispose();
				bitmapFeathering = null;
			}

			bitmapFeathering = new Bitmap(bitmapForeground.Width,
				bitmapForeground.Height, bitmapForeground.PixelFormat);

			Rectangle r = new Rectangle(0, 0, bitmapFeathering.Width, bitmapFeathering.Height);
			// All four bitmaps are locked as 32bpp ARGB whatever their stored format, so a single
			// stride from calStride can address every buffer.
			BitmapData dataFeathering = bitmapFeathering.LockBits(r, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
			BitmapData dataBackground = bitmapBackground.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData dataForeground = bitmapForeground.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			BitmapData dataMask = bitmapMask.LockBits(r, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);

			// Size and stride both come from bitmapFeathering, which has the foreground's
			// dimensions.
			Point size = PixelSize(bitmapFeathering);
			int stride = calStride(bitmapFeathering);

			byte* pBackground = (byte*)dataBackground.Scan0.ToPointer();

			byte* pForeground = (byte*)dataForeground.Scan0.ToPointer();

			byte* pMask = (byte*)dataMask.Scan0.ToPointer();

			byte* pFeathering = (byte*)dataFeathering.Scan0.ToPointer();

			for(int y = 0; y < size.Y; ++y)
			{
				// Each row's pointers start at column 0 of row y and then advance one pixel per
				// column.
				IXVONO.PhotoController.Filter.PixelData* pPixelFeathering = PixelAt(0, y, pFeathering, stride);
				IXVONO.PhotoController.Filter.PixelData* pPixelForeground = PixelAt(0, y, pForeground, stride);
				IXVONO.PhotoController.Filter.PixelData* pPixelBackground = PixelAt(0, y, pBackground, stride);
				IXVONO.PhotoController.Filter.PixelData* pPixelMask = PixelAt(0, y, pMask , stride);
				for(int x = 0; x < size.X; ++x)
				{
					if((pPixelFeathering == null) || (pPixelBackground == null) || (pPixelMask == null) || (pPixelForeground == null))
					{
						break;
					}

					// Only the mask's red channel is used as the weight: 255 gives pure foreground
					// and 0 pure background. With mask 128, foreground red 200 and background red
					// 0, the result is 128*200/255 = 100.
					int maskVal = pPixelMask->red;

					byte red = (byte)((maskVal * pPixelForeground->red + (255 - maskVal) * pPixelBackground->red) / 255);
					byte g = (byte)((maskVal * pPixelForeground->green + (255 - maskVal) * pPixelBackground->green) / 255);
					byte b = (byte)((maskVal * pPixelForeground->blue + (255 - maskVal) * pPixelBackground->blue) / 255);
					
					pPixelFeathering->red = red;
					pPixelFeathering->green = g;
					pPixelFeathering->blue = b;
					// Alpha is copied from the foreground without blending.
					pPixelFeathering->alpha = pPixelForeground->alpha;

					pPixelFeathering++;
					pPixelForeground++;
					pPixelBackground++;
					pPixelMask++;
				}
			}

			// All four bitmaps are unlocked before the clone is taken.
			bitmapFeathering.UnlockBits(dataFeathering);
			bitmapForeground.UnlockBits(dataForeground);
			bitmapBackground.UnlockBits(dataBackground);
			bitmapMask.UnlockBits(dataMask);

			// The caller gets an independent bitmap and is responsible for disposing it.
			return (Bitmap)bitmapFeathering.Clone();
		}
		#endregion

		#region Helpers
		/// <summary>
		/// Row size is the bounds width times sizeof(PixelData), rounded up to a multiple of 4; a
		/// 10-byte row becomes 4*(10/4+1) = 12.
		/// </summary>
		internal static unsafe int calStride(Bitmap bitmap)
		{
			int stride;
			System.Drawing.GraphicsUnit unit = System.Drawing.GraphicsUnit.Pixel;
			RectangleF rectF = bitmap.GetBounds(ref unit);
			stride = ((int)rectF.Width) * sizeof(IXVONO.PhotoController.Filter.PixelData);
			if(stride % 4 !=0)
				stride = 4 * (stride / 4 + 1);
			return stride;
		}

		/// <summary>
		/// Addressing uses the stride computed by calStride, not BitmapData.Stride.
		/// </summary>
		internal static unsafe IXVONO.PhotoController.Filter.PixelData* PixelAt(int x, int y, byte* pbase, int stride) 
		{
			return (IXVONO.PhotoController.Filter.PixelData*)(pbase + y * stride + x * sizeof(IXVONO.PhotoController.Filter.PixelData));
		}

		/// <summary>
		/// GetBounds returns floats, and the cast truncates them to whole pixels.
		/// </summary>
		internal static Point PixelSize(Bitmap bitmap)
		{
			System.Drawing.GraphicsUnit unit = System.Drawing.GraphicsUnit.Pixel;
			RectangleF bounds = bitmap.GetBounds(ref unit);
			return new Point((int)bounds.Width, (int)bounds.Height);
		}
		#endregion

		#region IDispose members
		/// <summary>
		/// Releases only the internal output; the foreground, background and mask bitmaps are not
		/// disposed here.
		/// </summary>
		public void Dispose()
		{
			if (bitmapFeathering != null)
			{
				bitmapFeathering.Dispose();
			}
		}
		#endregion

		#region Fields
		private Bitmap bitmapForeground;
		private Bitmap bitmapFeathering;
		private Bitmap bitmapBackground;
		private Bitmap bitmapMask;
        FeatherBuilder builder;
		#endregion
	}
}
