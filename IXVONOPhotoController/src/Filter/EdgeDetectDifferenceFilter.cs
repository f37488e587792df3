/*
 * Finds edges by taking the differences across four pairs of opposite neighbours. The 3x3 kernels
 * are in row order, so entry 1 minus entry 7 is top minus bottom and entry 3 minus entry 5 is left
 * minus right.
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// EdgeDetectDifferenceFilter 类	差值边缘检测过滤器（边缘）
	/// </summary>
	public sealed class EdgeDetectDifferenceFilter : BaseFilter
	{
		/// <summary>四对相对邻点之差：上下、左右和两条对角线，取最大差值</summary>
		private static readonly float[][] kernels = new float[][] {
			new float[] { 0, 1, 0, 0, 0, 0, 0, -1, 0 },
			new float[] { 0, 0, 0, 1, 0, -1, 0, 0, 0 },
			new float[] { 1, 0, 0, 0, 0, 0, 0, 0, -1 },
			new float[] { 0, 0, 1, 0, 0, 0, -1, 0, 0 }
		};

		/// <summary>应用过滤器</summary>
		protected internal override void ApplyFilter()
		{
			// Passes true, as Kirsch does, while the two-kernel filters pass false.
			ImageHelper.EdgeDetect(this, kernels, true);
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "EdgeDetectDifferenceFilter";
		}
	}
}
