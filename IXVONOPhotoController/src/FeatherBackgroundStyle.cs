using System;

namespace IXVONO.PhotoController
{
	/// <summary>照片羽化背景样式枚举</summary>
	[Serializable]
	public enum FeatherBackgroundStyle
	{
		/// <summary>使用背景颜色</summary>
		UseColor = 0,
		/// <summary>使用背景画刷</summary>
		UseBrush,
		/// <summary>使用背景图片</summary>
		UseBitmap
	}
}
