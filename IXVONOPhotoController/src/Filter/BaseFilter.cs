/*
 * Keeps a source bitmap and a cloned destination bitmap, both locked as 32bpp ARGB for the length
 * of one filter run, and gives subclasses raw pointers into them. LoadBitmap must run first,
 * because the pointer helpers read the BitmapData it sets. Subclasses read pixels from the source,
 * write them to the destination and report progress through UpdatePercentage. Close unlocks both
 * bitmaps, after which DestBitmap holds the result.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// BaseFilter 类 过滤器基类。自定义过滤器继承此类并实现 ApplyFilter。
	/// Controller 依次调用 LoadBitmap、ApplyFilter、Close，然后取 DestBitmap 作为结果。
	/// </summary>
	public abstract class BaseFilter
	{
		private Bitmap _sourceBitmap;
		private Bitmap _destBitmap;
		private BitmapData _sourceData;
		private BitmapData _destData;
		private Rectangle _bounds;
		/// <summary>
		/// When this is null, progress reporting is skipped.
		/// </summary>
		private PercentageHandler _percentageChangedHandler;
		private Random _randomProvider = new Random();

		/// <summary>获取或设置目标位图，过滤结束后即为结果</summary>
		protected internal Bitmap DestBitmap
		{
			get { return this._destBitmap; }
			set { this._destBitmap = value; }
		}

		/// <summary>获取整个图像的范围 (0,0,宽,高)</summary>
		protected internal Rectangle Bounds
		{
			get { return this._bounds; }
		}

		/// <summary>获取过滤器处理的区域，即整个图像</summary>
		protected internal Rectangle DrawArea
		{
			get { return this._bounds; }
		}

		/// <summary>获取或设置进度处理程序，设置后过滤器按进度调用它</summary>
		public PercentageHandler PercentageChangedHandler
		{
			get { return this._percentageChangedHandler; }
			set { this._percentageChangedHandler = value; }
		}

		/// <summary>是否设置了进度处理程序</summary>
		protected bool NeedUpdatePercentage
		{
			get { return this._percentageChangedHandler != null; }
		}

		/// <summary>随机数发生器</summary>
		protected Random RandomProvider
		{
			get { return this._randomProvider; }
		}

		/// <summary>报告处理进度</summary>
		/// <param name="percentage">处理进度百分比</param>
		protected void UpdatePercentage(int percentage)
		{
			if (this._percentageChangedHandler != null)
			{
				this._percentageChangedHandler(percentage);
			}
		}

		/// <summary>载入位图：它成为源位图，其副本成为目标位图，两者都按 32 位 ARGB 锁定</summary>
		/// <param name="bitmap">源位图</param>
		internal void LoadBitmap(Bitmap bitmap)
		{
			this._sourceBitmap = bitmap;
			// Because the destination starts as a copy, any pixel a filter does not write keeps
			// its source value.
			this._destBitmap = (Bitmap)bitmap.Clone();
			this._bounds = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
			// Forcing Format32bppArgb makes every pixel 4 bytes whatever the file's format, which
			// the PixelData pointer arithmetic below depends on.
			this._sourceData = this._sourceBitmap.LockBits(this._bounds, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
			this._destData = this._destBitmap.LockBits(this._bounds, ImageLockMode.ReadWrite, PixelFormat.Format32bppArgb);
		}

		/// <summary>解锁两个位图；再次调用时不做任何事</summary>
		protected internal void Close()
		{
			if (this._sourceData != null)
			{
				this._sourceBitmap.UnlockBits(this._sourceData);
				// Setting the field to null after unlocking is what makes a second Close do
				// nothing.
				this._sourceData = null;
			}
			if (this._destData != null)
			{
				this._destBitmap.UnlockBits(this._destData);
				this._destData = null;
			}
		}

		/// <summary>应用过滤器</summary>
		protected internal abstract void ApplyFilter();

		internal unsafe PixelData* getSourcePixel(int x, int y)
		{
			// The row start is found through Stride, the byte length of a row, and x then steps in
			// whole pixels; with Stride 400, (3, 2) is Scan0 plus 800 bytes plus 3 pixels. No
			// range check is made.
			return (PixelData*)((byte*)this._sourceData.Scan0 + y * this._sourceData.Stride) + x;
		}

		/// <summary>按像素序号 y * 宽 + x 取源像素</summary>
		internal unsafe PixelData* getSourcePixel(int index)
		{
			// This ignores Stride, so it assumes the rows are packed with no bytes between them.
			return (PixelData*)this._sourceData.Scan0 + index;
		}

		internal unsafe PixelData* getDestPixel(int x, int y)
		{
			// As with the source, x and y must lie inside Bounds because no check is made.
			return (PixelData*)((byte*)this._destData.Scan0 + y * this._destData.Stride) + x;
		}
	}
}
