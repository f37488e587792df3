namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// Helper 类 过滤器共用的辅助方法
	/// </summary>
	internal class Helper
	{
		private Helper()
		{
		}

		/// <summary>把整数限制在 0..255 并转换为字节</summary>
		public static byte IntToByte(int value)
		{
			if (value < 0) return 0;
			if (value > 255) return 255;
			return (byte)value;
		}
	}
}
