using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// MarbleFilter 类 大理石过滤器
	/// </summary>
	public sealed class MarbleFilter : BaseOffsetFilter
	{
		/// <summary>噪声纹理的尺度（像素）</summary>
		private float scale = 8;
		/// <summary>位移距离（像素）</summary>
		private float level = 4;

		/// <summary>转换坐标</summary>
		/// <param name="x">原始 X 坐标</param>
		/// <param name="y">原始 Y 坐标</param>
		/// <param name="new_x">新的 X 坐标</param>
		/// <param name="new_y">新的 Y 坐标</param>
		protected override void transform(float x, float y, out float new_x, out float new_y)
		{
			// The lattice noise at this point turns into a direction, and the pixel is sampled
			// level pixels away along it, which makes the veins.
			float angle = ImageMath.perlinNoise(x / scale, y / scale) * ImageMath.TWO_PI;
			new_x = x + level * (float)Math.Cos(angle);
			new_y = y + level * (float)Math.Sin(angle);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "MarbleFilter";
		}
	}
}
