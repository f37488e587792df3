using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace IXVONO.PhotoController
{
	/// <summary>
	/// Base of the GIF quantizers: turns an image into an 8bpp indexed bitmap whose palette comes
	/// from GetPalette and whose pixel indexes come from QuantizePixel.
	/// </summary>
	internal abstract class GIFQuantizer
	{
		/// <summary>
		/// A single-pass quantizer skips the first pass, which a two-pass quantizer uses to learn
		/// the colours before the palette is built.
		/// </summary>
		private bool _singlePass;

		public GIFQuantizer(bool singlePass)
		{
			_singlePass = singlePass;
		}

		/// <summary>
		/// One 32bpp ARGB pixel, laid over the same 4 bytes as PixelData.
		/// </summary>
		[StructLayout(LayoutKind.Explicit)]
		public struct Color32
		{
			[FieldOffset(0)] public byte Blue;
			[FieldOffset(1)] public byte Green;
			[FieldOffset(2)] public byte Red;
			[FieldOffset(3)] public byte Alpha;
			[FieldOffset(0)] public int ARGB;
		}

		/// <summary>
		/// Returns an 8bpp indexed copy of source. pixelFormat is the format the image had when
		/// it was loaded; the pixels are always read from a 32bpp ARGB copy of source.
		/// </summary>
		public unsafe Bitmap Quantize(Image source, PixelFormat pixelFormat)
		{
			int width = source.Width;
			int height = source.Height;
			Rectangle bounds = new Rectangle(0, 0, width, height);

			Bitmap copy = new Bitmap(width, height, PixelFormat.Format32bppArgb);
			Bitmap output = new Bitmap(width, height, PixelFormat.Format8bppIndexed);
			output.SetResolution(source.HorizontalResolution, source.VerticalResolution);
			using (Graphics g = Graphics.FromImage(copy))
			{
				g.CompositingMode = System.Drawing.Drawing2D.CompositingMode.SourceCopy;
				g.PageUnit = GraphicsUnit.Pixel;
				g.DrawImage(source, bounds, 0, 0, width, height, GraphicsUnit.Pixel);
			}

			BitmapData sourceData = copy.LockBits(bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			try
			{
				if (!_singlePass)
				{
					for (int y = 0; y < height; y++)
					{
						Color32* pixel = (Color32*)((byte*)sourceData.Scan0 + y * sourceData.Stride);
						for (int x = 0; x < width; x++, pixel++)
							InitialQuantizePixel(pixel);
					}
				}

				output.Palette = GetPalette(output.Palette);

				BitmapData outputData = output.LockBits(bounds, ImageLockMode.WriteOnly, PixelFormat.Format8bppIndexed);
				try
				{
					for (int y = 0; y < height; y++)
					{
						Color32* pixel = (Color32*)((byte*)sourceData.Scan0 + y * sourceData.Stride);
						byte* index = (byte*)outputData.Scan0 + y * outputData.Stride;
						for (int x = 0; x < width; x++, pixel++, index++)
							*index = QuantizePixel(pixel);
					}
				}
				finally
				{
					output.UnlockBits(outputData);
				}
			}
			finally
			{
				copy.UnlockBits(sourceData);
				copy.Dispose();
			}
			return output;
		}

		/// <summary>
		/// First pass over every pixel; only a two-pass quantizer does anything here.
		/// </summary>
		protected virtual unsafe void InitialQuantizePixel(Color32* pixel)
		{
		}

		/// <summary>
		/// Returns the palette index for the pixel.
		/// </summary>
		protected abstract unsafe byte QuantizePixel(Color32* pixel);

		/// <summary>
		/// Fills the entries of the output bitmap's palette and returns it.
		/// </summary>
		protected abstract ColorPalette GetPalette(ColorPalette palette);
	}
}
