using System;
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// LightnessFilter 类 提高亮度过滤器
	/// </summary>
	public sealed class LightnessFilter : BaseColorFilter
	{
		/// <summary>Added to every channel, capped at 255.</summary>
		private int level = 30;

		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			newColor = Color.FromArgb(oldColor.A, Helper.IntToByte(oldColor.R + level),
				Helper.IntToByte(oldColor.G + level), Helper.IntToByte(oldColor.B + level));
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "LightnessFilter";
		}
	}
}
