using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// EmbossFilter 类	正浮雕过滤器，EngraveFilter 的反向
	/// </summary>
	public sealed class EmbossFilter : BaseFilter
	{
		/// <summary>应用过滤器</summary>
		protected internal override void ApplyFilter()
		{
			this.Close();

			ConvMatrix m = new ConvMatrix();
			m.TopLeft = m.TopMid = m.TopRight = 1;
			m.MidLeft = m.Pixel = m.MidRight = 0;
			m.BottomLeft = m.BottomMid = m.BottomRight = -1;
			// Top minus bottom, the reverse of EngraveFilter, lifted to mid grey by Offset 127.
			m.Offset = 127;

			this.DestBitmap = ImageHelper.ConvertMatrix(DestBitmap, m, this.DrawArea, PercentageChangedHandler);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "EmbossFilter";
		}
	}
}
