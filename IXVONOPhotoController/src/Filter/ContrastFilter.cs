using System;
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// ContrastFilter 类 高对比过滤器
	/// </summary>
	public sealed class ContrastFilter : BaseColorFilter
	{
		/// <summary>
		/// Contrast level in percent. Each channel is pushed away from mid grey by the factor
		/// ((100 + level) / 100)², so 30 gives 1.69.
		/// </summary>
		private const int level = 30;
		private static readonly double factor = Math.Pow((100 + level) / 100.0, 2);

		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			newColor = Color.FromArgb(oldColor.A,
				Helper.IntToByte((int)((oldColor.R - 127.5) * factor + 127.5)),
				Helper.IntToByte((int)((oldColor.G - 127.5) * factor + 127.5)),
				Helper.IntToByte((int)((oldColor.B - 127.5) * factor + 127.5)));
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "ContrastFilter";
		}
	}
}
