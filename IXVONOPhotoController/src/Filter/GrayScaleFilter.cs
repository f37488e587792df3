using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// GrayScaleFilter 类 素描（灰度）过滤器
	/// </summary>
	public sealed class GrayScaleFilter : BaseColorFilter
	{
		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			// Luminance: green counts most and blue least, as the eye sees them.
			int value = (int)(oldColor.R * 0.299 + oldColor.G * 0.587 + oldColor.B * 0.114);
			newColor = Color.FromArgb(oldColor.A, value, value, value);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "GrayScaleFilter";
		}
	}
}
