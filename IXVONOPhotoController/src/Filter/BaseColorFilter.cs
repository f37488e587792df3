/*
 * Applies a per-pixel colour mapping. ApplyFilter walks every row of DrawArea and passes each
 * source pixel to the subclass's transformColor as a packed ARGB value, then writes the result to
 * the matching destination pixel. Any setup a subclass needs must be done before it calls
 * base.ApplyFilter.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>PercentageHandler 处理过滤器进度事件</summary>	
	/// <param name="percentage">处理进度百分比</param>
	public delegate void PercentageHandler(int percentage);

	/// <summary>像素信息结构体</summary>
	[StructLayout(LayoutKind.Explicit)]
	internal struct PixelData
	{
		/// <summary>蓝色分量的值。</summary>
		[FieldOffset(0)] public byte blue;
		/// <summary>绿色分量的值。</summary>
		[FieldOffset(1)] public byte green;
		/// <summary>红色分量的值。</summary>
		[FieldOffset(2)] public byte red;
		/// <summary>Alpha分量的值。</summary>
		[FieldOffset(3)] public byte alpha;
		/// <summary>ARGB</summary>
		[FieldOffset(0)] public int ARGB;
	}

	/// <summary>
	/// BaseColorFilter 类 颜色过滤器基类：逐个像素把源颜色变换为目标颜色
	/// </summary>
	public abstract class BaseColorFilter : BaseFilter
	{
		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected abstract void transformColor(Color oldColor, out Color newColor);

		/// <summary>对 DrawArea 中的每个像素调用 transformColor，并按行报告进度</summary>
		protected internal override unsafe void ApplyFilter()
		{
			int minx = DrawArea.Left;
			int miny = DrawArea.Top;
			int maxx = DrawArea.Right;
			int maxy = DrawArea.Bottom;
			Color newColor;
			for (int y = miny; y < maxy; y++)
			{
				// Pointers are fetched again at the start of each row and then stepped one
				// PixelData (4 bytes) per pixel, so only pixels within a row are assumed to be
				// adjacent.
				PixelData* sp = getSourcePixel(minx, y);
				PixelData* dp = getDestPixel(minx, y);
				for (int x = minx; x < maxx; x++)
				{
					// ARGB overlays the blue, green, red and alpha bytes, so on a little-endian
					// machine it has the 0xAARRGGBB layout that Color.FromArgb and ToArgb use.
					transformColor(Color.FromArgb(sp->ARGB), out newColor);
					dp->ARGB = newColor.ToArgb();
					sp++;
					dp++;
				}
				if (NeedUpdatePercentage)
				{
					// Progress is the share of finished rows in integer math: for 200 rows, row 0
					// reports 0, row 1 reports 1 and the last row reports 100.
					UpdatePercentage((y - miny + 1) * 100 / (maxy - miny));
				}
			}
		}
	}
}
