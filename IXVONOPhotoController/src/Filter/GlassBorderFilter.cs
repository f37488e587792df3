using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// GlassBorderFilter 类 玻璃边框过滤器
	/// </summary>
	public sealed class GlassBorderFilter : BaseOffsetFilter
    {
        private int level = 5;

		/// <summary>获取或设置等级</summary>
        public int Level
        {
            get { return this.level; }
            set { this.level = value; }
        }

		/// <summary>转换坐标</summary>
		/// <param name="x">原始 X 坐标</param>
		/// <param name="y">原始 Y 坐标</param>
		/// <param name="new_x">新的 X 坐标</param>
		/// <param name="new_y">新的 Y 坐标</param>
        protected override void transform(float x, float y, out float new_x, out float new_y)
        {
            new_x = x;
            new_y = y;

            // Rows within Level of the top or bottom edge are pushed inward by Level, mirroring
            // inner pixels into the border band.
            if (y < level || y > Bounds.Height - level)
            {
                if (y + level >= Bounds.Height)
                    new_y = y - level;
                else
                    new_y = y + level;
            }

            // Same rule for columns; a corner pixel moves on both axes.
            if (x < level || x > Bounds.Width - level)
            {
                if (x + level >= Bounds.Width)
                    new_x = x - level;
                else
                    new_x = x + level;
            }            
        }

        /// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
        public override string ToString()
        {
            return "GlassBorderFilter";
        }
    }
}
