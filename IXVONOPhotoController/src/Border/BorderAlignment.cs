using System;

namespace IXVONO.PhotoController.Border
{
	/// <summary>枚举 边框对齐方向</summary>
	[Flags]
	public enum BorderAlignment
	{
		///<summary>无</summary>
		NONE = 0,
		///<summary>东</summary>
		EAST = 1,
		///<summary>南</summary>
		SOUTH = 2,
		///<summary>西</summary>
		WEST = 4,
		///<summary>北</summary>
		NORTH = 8,
		///<summary>全部</summary>
		ALL = 15
	}
}
