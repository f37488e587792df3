using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// GreyColorFilter 类 灰色过滤器
	/// </summary>
	public sealed class GreyColorFilter : BaseColorFilter
	{
		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			// The plain mean of R, G and B, each channel weighted the same.
			int value = ImageHelper.brightness(oldColor.ToArgb());
			newColor = Color.FromArgb(oldColor.A, value, value, value);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "GreyColorFilter";
		}
	}
}
