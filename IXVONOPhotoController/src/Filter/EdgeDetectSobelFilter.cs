using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// EdgeDetectSobelFilter 类	Sobel 边缘检测过滤器（锐利化）
	/// </summary>
	public sealed class EdgeDetectSobelFilter : BaseFilter
	{
		/// <summary>水平与垂直 Sobel 算子</summary>
		private static readonly float[][] kernels = new float[][] {
			new float[] { -1, 0, 1, -2, 0, 2, -1, 0, 1 },
			new float[] { -1, -2, -1, 0, 0, 0, 1, 2, 1 }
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
			return "EdgeDetectSobelFilter";
		}
	}
}
