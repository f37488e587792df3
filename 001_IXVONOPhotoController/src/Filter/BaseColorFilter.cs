using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Runtime.InteropServices;
using System.Xml.Serialization;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>PercentageHandler 处理过滤器进度事件</summary>	
	/// <param name="percentage">处理进度百分比</param>
	public delegate void PercentageHandler(int percentage);

	/// <summary>像素信息结构体</summary>
	[StructLayout(LayoutKind.Explicit)]
	internal struct PixelData
	{
		/// <summary>蓝色分量的值。</summary>
		[FieldOffset(0)] public byte blue;
		/// <summary>绿色分量的值。</summary>
		[FieldOffset(1)] public byte green;
		/// <summary>红色分量的值。</summary>
		[FieldOffset(2)] public byte red;
		/// <summary>Alpha分量的值。</summary>
		[FieldOffset(3)] public byte alpha;
		/// <summary>ARGB</summary>
		[FieldOffset(0)] public int ARGB;
	}
}
