using System;

namespace IXVONO.PhotoController.Border
{
	/// <summary>枚举 边框样式</summary>
	[Serializable]
	public enum BorderStyle
	{
		///<summary>筒形</summary>
		Arch , 
		///<summary>3D球</summary>
		Ball3D,
		///<summary>竹叶</summary>
		BambooLeaf,
		///<summary>砖石</summary>
		Brick,
		///<summary>梳礼</summary>
		Comb,
		///<summary>钻石</summary>
		Diamond, 
		///<summary>飞叶</summary>
		FlyingLeaf,
		///<summary>光晕星</summary>
		HaloStar,
		///<summary>锯齿</summary>
		Sawtooth,
		///<summary>丝边</summary>
		Silk,
	}
}
