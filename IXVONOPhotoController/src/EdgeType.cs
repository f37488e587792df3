using System;

namespace IXVONO.PhotoController
{
	/// <summary>枚举 边缘类型</summary>
	[Serializable]
	public enum EdgeType
	{
		///<summary>透明</summary>
		Transparent,
		///<summary>相加</summary>
		Clamp,
		///<summary>包裹</summary>
		Wrap
	}
}
