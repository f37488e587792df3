/*
 * Embosses DrawArea by replacing DestBitmap with a 3x3 convolution from ImageHelper.ConvertMatrix,
 * with progress forwarded to PercentageChangedHandler.
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// EngraveFilter 类	浮雕过滤器
	/// </summary>
	public sealed class EngraveFilter : BaseFilter
    {
        /// <summary>应用过滤器</summary>
        protected internal override void ApplyFilter()
        {
            this.Close();

            ConvMatrix m = new ConvMatrix();
            // The top row weighs -1 and the bottom row +1, so uniform areas cancel and only
            // vertical brightness changes remain around the Offset of 127.
            m.TopLeft = m.TopMid = m.TopRight = -1;
            m.MidLeft = m.Pixel = m.MidRight = 0;
            m.BottomLeft = m.BottomMid = m.BottomRight = 1;
            m.Offset = 127;

            this.DestBitmap = ImageHelper.ConvertMatrix(DestBitmap, m, this.DrawArea, PercentageChangedHandler);
        }

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "EngraveFilter";
		}
    }
}
