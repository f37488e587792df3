/*
 * Detects edges with eight Kirsch compass kernels in 3x3 row order. Each has three 5s on one side
 * and -3 elsewhere, and each kernel turns the 5s one step further round the ring.
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// EdgeDetectKirshFilter 类	Kirsch 边缘检测过滤器（强化边缘）
	/// </summary>
	public sealed class EdgeDetectKirshFilter : BaseFilter
	{
		/// <summary>八个方向的 Kirsch 罗盘算子，取最大响应</summary>
		private static readonly float[][] kernels = new float[][] {
			new float[] { 5, 5, 5, -3, 0, -3, -3, -3, -3 },
			new float[] { 5, 5, -3, 5, 0, -3, -3, -3, -3 },
			new float[] { 5, -3, -3, 5, 0, -3, 5, -3, -3 },
			new float[] { -3, -3, -3, 5, 0, -3, 5, 5, -3 },
			new float[] { -3, -3, -3, -3, 0, -3, 5, 5, 5 },
			new float[] { -3, -3, -3, -3, 0, 5, -3, 5, 5 },
			new float[] { -3, -3, 5, -3, 0, 5, -3, -3, 5 },
			new float[] { -3, 5, 5, -3, 0, 5, -3, -3, -3 }
		};

		/// <summary>应用过滤器</summary>
		protected internal override void ApplyFilter()
		{
			// Each kernel sums to zero (3 × 5 − 5 × 3), so a flat area gives no response.
			ImageHelper.EdgeDetect(this, kernels, true);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "EdgeDetectKirshFilter";
		}
	}
}
