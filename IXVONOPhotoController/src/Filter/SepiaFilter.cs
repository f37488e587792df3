using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// SepiaFilter 类 怀旧色过滤器
	/// </summary>
	public sealed class SepiaFilter : BaseColorFilter
	{
		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			// The usual sepia weights; sums above 255 are capped.
			int red = (int)(oldColor.R * 0.393 + oldColor.G * 0.769 + oldColor.B * 0.189);
			int green = (int)(oldColor.R * 0.349 + oldColor.G * 0.686 + oldColor.B * 0.168);
			int blue = (int)(oldColor.R * 0.272 + oldColor.G * 0.534 + oldColor.B * 0.131);
			newColor = Color.FromArgb(oldColor.A, Helper.IntToByte(red), Helper.IntToByte(green), Helper.IntToByte(blue));
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "SepiaFilter";
		}
	}
}
