using System;

namespace IXVONO.PhotoController
{
	/// <summary>枚举 镜像标记</summary>
	[Serializable]
		public enum FlipFlags
		{
			///<summary>水平反转</summary>
			FlipHorizontal, 
			///<summary>垂直反转</summary>
			FlipVertical,
			///<summary>水平垂直反转</summary>
			FlipBoth
		}
}
