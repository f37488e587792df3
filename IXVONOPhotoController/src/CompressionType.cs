using System;
using System.Drawing.Imaging;

namespace IXVONO.PhotoController
{
	/// <summary>
	/// 压缩编码枚举
	/// </summary>
[Serializable]
	public enum CompressionType
	{
		/// <summary>指定图像数据无压缩。</summary>
		CompressionNone = 0,
		/// <summary>指定 CCITT3 压缩方案。 仅对传真文档有效。</summary>
		CompressionCCITT3,
		/// <summary>指定 CCITT4 压缩方案。 仅对传真文档有效。</summary>
		CompressionCCITT4,
		/// <summary>指定 LZW 压缩方案。</summary>
		CompressionLZW,
		/// <summary>指定 RLE 压缩方案。 仅对传真文档有效。</summary>
		CompressionRle,
		/// <summary>指定 GIF Octree 压缩方案</summary>
		GifOctreeQuantizer,
		/// <summary>指定 GIF WebSafe 压缩方案</summary>
		GifWebSafe,
		/// <summary>指定 GIF Standard256 压缩方案</summary>
		GifStandard256,
		/// <summary>指定 GIF Adaptive 压缩方案</summary>
		GifAdaptive
	}
}
