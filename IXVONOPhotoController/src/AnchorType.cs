using System;

namespace IXVONO.PhotoController
{
	/// <summary>
	/// 原点枚举
	/// </summary>
	[Serializable]
	public enum AnchorType
	{
		///<summary>相对于</summary>
		TopLeft = 0,
		///<summary>相对于</summary>
		TopCenter = 1,
		///<summary>相对于</summary>
		TopRight = 2, 
		///<summary>相对于</summary>
		MiddleLeft = 3, 
		///<summary>相对于</summary>
		MiddleCenter = 4,
		///<summary>相对于</summary>
		MiddleRight = 5,
		///<summary>相对于</summary>
		BottomLeft = 6,
		///<summary>相对于</summary>
		BottomCenter = 7,
		///<summary>相对于</summary>
		BottomRight = 8
	}
}
