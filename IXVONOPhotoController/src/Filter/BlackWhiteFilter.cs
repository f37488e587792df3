using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// BlackWhiteFilter 类 黑白过滤器
	/// </summary>
	public sealed class BlackWhiteFilter : BaseColorFilter
	{
		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			// Pixels whose mean of R, G and B is at least 128 become white, the rest black.
			int value = ImageHelper.brightness(oldColor.ToArgb()) >= 128 ? 255 : 0;
			newColor = Color.FromArgb(oldColor.A, value, value, value);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "BlackWhiteFilter";
		}
	}
}
