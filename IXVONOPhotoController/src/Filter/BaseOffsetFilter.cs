/*
 * Fills each destination pixel by asking transform for a point in the source and blending the four
 * source pixels around that point bilinearly, weighted by its fractional part. Samples outside the
 * image are clamped, wrapped or made fully transparent according to EdgeType. Progress is reported
 * once per row.
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// BaseOffsetFilter 类 位移过滤器基类：目标图像的每个像素取自 transform 给出的源坐标，
	/// 以双线性插值采样
	/// </summary>
	public abstract class BaseOffsetFilter : BaseFilter
	{
		private EdgeType _edgeType = EdgeType.Transparent;

		/// <summary>获取或设置图像外采样点的处理方式</summary>
		public EdgeType EdgeType
		{
			get { return this._edgeType; }
			set { this._edgeType = value; }
		}

		/// <summary>转换坐标：给出目标像素 (x, y) 的源采样点</summary>
		/// <param name="x">原始 X 坐标</param>
		/// <param name="y">原始 Y 坐标</param>
		/// <param name="new_x">新的 X 坐标</param>
		/// <param name="new_y">新的 Y 坐标</param>
		protected abstract void transform(float x, float y, out float new_x, out float new_y);

		/// <summary>应用过滤器</summary>
		protected internal override unsafe void ApplyFilter()
		{
			int minx = DrawArea.Left;
			int miny = DrawArea.Top;
			int maxx = DrawArea.Right;
			int maxy = DrawArea.Bottom;
			float new_x, new_y;
			for (int y = miny; y < maxy; y++)
			{
				PixelData* dp = getDestPixel(minx, y);
				for (int x = minx; x < maxx; x++)
				{
					transform(x, y, out new_x, out new_y);
					// Floor, unlike an int cast, rounds negative values down. For example, -0.25
					// becomes -1 with fraction 0.75, which keeps the blend weights correct left of
					// and above the image.
					int sx = (int)Math.Floor(new_x);
					int sy = (int)Math.Floor(new_y);
					dp->ARGB = ImageMath.bilinearInterpolate(new_x - sx, new_y - sy,
						getPixel(sx, sy), getPixel(sx + 1, sy), getPixel(sx, sy + 1), getPixel(sx + 1, sy + 1));
					dp++;
				}
				if (NeedUpdatePercentage)
				{
					// After row y, the value is rows done × 100 / total rows. For 200 rows, the
					// row at index 49 reports 50 × 100 / 200 = 25.
					UpdatePercentage((y - miny + 1) * 100 / (maxy - miny));
				}
			}
		}

		/// <summary>取源像素的 ARGB 值；图像外的点按 EdgeType 处理</summary>
		private unsafe int getPixel(int x, int y)
		{
			int width = Bounds.Width;
			int height = Bounds.Height;
			if (x < 0 || x >= width || y < 0 || y >= height)
			{
				switch (this._edgeType)
				{
					case EdgeType.Clamp:
						x = ImageMath.clamp(x, 0, width - 1);
						y = ImageMath.clamp(y, 0, height - 1);
						break;
					case EdgeType.Wrap:
						x = ImageMath.mod(x, width);
						y = ImageMath.mod(y, height);
						break;
					// Any EdgeType other than Clamp and Wrap yields 0, so alpha and colour are
					// both zero.
					default:
						return 0;
				}
			}
			return getSourcePixel(x, y)->ARGB;
		}
	}
}
