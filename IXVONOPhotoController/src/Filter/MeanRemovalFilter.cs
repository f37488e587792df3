/*
 * Sharpens DrawArea with a mean-removal kernel. Each of the 8 neighbours weighs -1 and the centre
 * weighs level + 8, and Factor is set to the weights' sum (level).
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// MeanRemovalFilter 类 雾化滤镜
	/// </summary>
	public sealed class MeanRemovalFilter : BaseFilter
    {
        private int level = 5;

		/// <summary>获取或设置雾化等级，1-10</summary>
        public int Level
        {
            get { return 11 - level; }
			// The level is stored reversed: Level 10 gives stored level 1, a centre weight of 9
			// and a Factor of 1, while Level 1 gives stored level 10.
			set { this.level = 11 - value; }
        }

        /// <summary>应用过滤器</summary>
        protected internal override void ApplyFilter()
        {
            this.Close();
            // A stored level outside 0..10, meaning a Level below 1 or above 11, leaves the image
            // unfiltered.
            if (level < 0 || level > 10) return;
            int factor = level + 8;

            ConvMatrix m = new ConvMatrix();
            m.SetAll(-1);
            m.Pixel = factor;
            m.Factor = factor - 8;

            this.DestBitmap = ImageHelper.ConvertMatrix(DestBitmap, m, this.DrawArea);
        }

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "MeanRemovalFilter";
		}
    }
}
