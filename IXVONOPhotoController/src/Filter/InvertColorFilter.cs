using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// InvertColorFilter 类 反色过滤器
	/// </summary>
	public sealed class InvertColorFilter : BaseColorFilter
	{
		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			newColor = Color.FromArgb(oldColor.A, 255 - oldColor.R, 255 - oldColor.G, 255 - oldColor.B);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "InvertColorFilter";
		}
	}
}
