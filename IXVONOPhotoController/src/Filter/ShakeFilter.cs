/*
 * Displaces pixels along the local brightness gradient. ApplyFilter builds a grayscale copy of
 * Bounds and derives horizontal and vertical gradient maps from it. It then runs the base offset
 * pass, during which transform moves each point by Level/100 times the gradient. The maps exist
 * only while ApplyFilter runs, so transform depends on being called inside it.
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// ShakeFilter 类 震动过滤器
	/// </summary>
	public sealed class ShakeFilter : BaseOffsetFilter
    {
        private float level = 0.05f;
        private int[] xmap = null;
        private int[] ymap = null;
        private int dw, dh;

		/// <summary>获取或设置震动值 1-100</summary>
        public float Level
        {
            get { return level * 100; }
            set
            {
                level = value;
                // Values outside 1..100 become 1, and the stored fraction is value / 100, so the
                // default of 0.05 reads back as Level 5.
                if (level < 1 || level > 100) level = 1;
                level /= 100;
            }
        }

		/// <summary>应用过滤器</summary>
        protected internal override unsafe void ApplyFilter()
        {
            dw = this.Bounds.Width;
            dh = this.Bounds.Height;
            //灰度图像
            int[] gray = new int[dw * dh];
            xmap = new int[dw * dh];
            ymap = new int[dw * dh];
            
            int k = 0;            


            for (int i = 0; i < dh; i++)
            {
                //列循环
                for (int j = 0; j < dw; j++)
                {
                    PixelData* ClrPixel = getSourcePixel(k);
                    int clr = ClrPixel->ARGB;                    

                    int R = (clr & 0xFF0000) >> 16;
                    int G = (clr & 0xFF00) >> 8;
                    int B = clr & 0xFF;
                    // Dividing by 8 keeps each gray value at most 95 (765 / 8), so a three-pixel
                    // column or row sum stays within 285.
                    gray[k] = (R + G + B) / 8;
                    k++;
                }
            }


            k = 0;
            for (int i = 0; i < dh; i++)
            {
                // Neighbour rows and columns wrap around the edges by modulo, so the top row uses
                // the bottom row as its upper neighbour.
                int row1 = ((i + dh - 1) % dh) * dw;
                int row2 = i * dw;
                int row3 = ((i + 1) % dh) * dw;
                for (int j = 0; j < dw; j++)
                {
                    int col1 = (j + dw - 1) % dw;
                    int col2 = j;
                    int col3 = (j + 1) % dw;

                    // xmap is the left column minus the right column, and ymap is the bottom row
                    // minus the top row. At the default level of 0.05, a gradient of 285 moves a
                    // point by about 14 pixels.
                    xmap[k] = (gray[col1 + row1] + gray[col1 + row2] + gray[col1 + row3]) -
                        (gray[col3 + row1] + gray[col3 + row2] + gray[col3 + row3]);
                    ymap[k] = (gray[col1 + row3] + gray[col2 + row3] + gray[col3 + row3]) -
                        (gray[col1 + row1] + gray[col2 + row1] + gray[col3 + row1]);

                    k++;

                }
            }
                        
            base.ApplyFilter();

            xmap = null;
            ymap = null;
        }

		/// <summary>转换坐标</summary>
		/// <param name="x">原始 X 坐标</param>
		/// <param name="y">原始 Y 坐标</param>
		/// <param name="new_x">新的 X 坐标</param>
		/// <param name="new_y">新的 Y 坐标</param>
        protected override void transform(float x, float y, out float new_x, out float new_y)
        {
            int pos = (int)(y % dh * dw + x % dw);

            new_x = x + level * xmap[pos];
            new_y = y + level * ymap[pos];
        }

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "ShakeFilter";
		}
    }
}
