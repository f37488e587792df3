using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// EdgeDetectFreiChenFilter 类	Frei-Chen 边缘检测过滤器（少量边缘）
	/// </summary>
	public sealed class EdgeDetectFreiChenFilter : BaseFilter
	{
		/// <summary>Frei-Chen 的两个梯度算子，中间权重为根号 2</summary>
		private static readonly float[][] kernels = new float[][] {
			new float[] { -1, 0, 1, -1.41421356f, 0, 1.41421356f, -1, 0, 1 },
			new float[] { -1, -1.41421356f, -1, 0, 0, 0, 1, 1.41421356f, 1 }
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
			return "EdgeDetectFreiChenFilter";
		}
	}
}
