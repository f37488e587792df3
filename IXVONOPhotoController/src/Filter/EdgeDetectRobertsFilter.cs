using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// EdgeDetectRobertsFilter 类	Roberts 边缘检测过滤器（强烈边缘）
	/// </summary>
	public sealed class EdgeDetectRobertsFilter : BaseFilter
	{
		/// <summary>两个对角方向的 Roberts 交叉算子，放在 3x3 的右下角</summary>
		private static readonly float[][] kernels = new float[][] {
			new float[] { 0, 0, 0, 0, 1, 0, 0, 0, -1 },
			new float[] { 0, 0, 0, 0, 0, 1, 0, -1, 0 }
		};

		/// <summary>应用过滤器</summary>
		protected internal override void ApplyFilter()
		{
			ImageHelper.EdgeDetect(this, kernels, false);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "EdgeDetectRobertsFilter";
		}
	}
}
