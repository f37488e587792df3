using System;
using System.Drawing.Imaging;
namespace IXVONO.PhotoController
{

	#region PhotoFormat 照片格式
	/// <summary>枚举 照片格式</summary>
	[Serializable]
	public enum PhotoFormat
	{
		///<summary>Jpeg</summary>
		Jpeg, 
		///<summary>Tif</summary>
		Tif, 
		///<summary>Gif</summary>
		Gif
	}
	#endregion
}
