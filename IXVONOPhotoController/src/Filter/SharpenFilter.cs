/*
 * Sharpens DrawArea with a 3x3 kernel. The centre weighs level + 8, the four edge neighbours weigh
 * -2 and the corners weigh 0, and Factor is set to the weight sum (level).
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// SharpenFilter 类 锐化过滤器
	/// </summary>
	public sealed class SharpenFilter : BaseFilter
    {
        private int level = 5;

		/// <summary>获取或设置锐化级别值 1-10</summary>
        public int Level
        {
            get { return 11 - level; }
            set { this.level = 11 - value; }
        }

        /// <summary>应用过滤器</summary>
        protected internal override void ApplyFilter()
        {
            if (level < 0 || level > 10) return;

            // With the default stored level of 5, the centre weight is 13 and the Factor is 5. A
            // stored level outside 0..10 returns before any work is done.
            int factor = level + 8;

            this.Close();

            ConvMatrix m = new ConvMatrix();
            m.SetAll(0);
            m.Pixel = factor;
            m.TopMid = m.MidLeft = m.MidRight = m.BottomMid = -2;
            m.Factor = factor - 8;

            this.DestBitmap = ImageHelper.ConvertMatrix(DestBitmap, m, this.DrawArea, PercentageChangedHandler);
        }

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "SharpenFilter";
		}
    }
}
