/*
 * Reduces red-eye by rewriting only the red channel of pixels whose weighted red dominates. Green,
 * blue and alpha are left as they were.
 */
using System;
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// RedEyeFilter 类 红眼过滤器
	/// </summary>
	public sealed class RedEyeFilter : BaseColorFilter
    {
        private const double RED_FACTOR = 0.5133333;
        private const double GREEN_FACTOR = 1;
        private const double BLUE_FACTOR = 0.1933333;

        private int _threshold = 20;
		/// <summary>获取或设置阈值</summary>
        public int Threshold
        {
            get { return this._threshold; }
            set { this._threshold = value; }
        }

		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			int red = (int) (oldColor.R * RED_FACTOR);
			int green = (int) (oldColor.G * GREEN_FACTOR);
			int blue = (int) (oldColor.B * BLUE_FACTOR);
			// Threshold is doubled and widens the test: with the default of 20, red may fall up to
			// 40 below weighted green and blue and still be replaced.
			int thr = this.Threshold * 2;
			int v;

			// For R=200, G=60 and B=50 the weighted values are 102, 60 and 9. 102 passes the test,
			// and red becomes (60 + 9) / 1.0266666, truncated to 67.
			if (red >= (green - thr) && red >= (blue - thr)) 
				v = Helper.IntToByte((int) ((green + blue) / 1.0266666)); 
			else 
				v = oldColor.R;

			newColor = Color.FromArgb(oldColor.A, v, oldColor.G, oldColor.B);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "RedEyeFilter";
		}
    }
}
