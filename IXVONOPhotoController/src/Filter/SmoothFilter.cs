using System.Drawing.Imaging;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// Smooths the image with level / 4 + 1 passes of a 3x3 box blur.
	/// </summary>
	public sealed class SmoothFilter : BaseFilter
	{
		/// <summary>
		/// Strength, 0 to 100.
		/// </summary>
		private int level = 5;
		public int Level
		{
			set
			{
				this.level = value;
			}
			get
			{
				return this.level;

			}
		}

		#region construct
		public SmoothFilter()
		{}
		#endregion construct
        protected internal override void ApplyFilter()
        {

            // Levels outside 0..100 leave the image unchanged.
            if (level < 0 || level > 100)
            {
                return;
            }
            // Runs level/4 + 1 passes of a 3x3 box blur. For example, level 5 gives 2 passes.
            int count = level / 4;

            Close();
            for (int i = count; i >= 0; i--)
            {
                ConvMatrix matrix = new ConvMatrix();
                matrix.SetAll(1);
                matrix.Pixel = 1;
                matrix.Factor = 9;
                DestBitmap = ImageHelper.ConvertMatrix(DestBitmap, matrix, DrawArea);

                if (NeedUpdatePercentage)
                {
                    // When count is 0, the one pass is the whole work.
                    int per = count == 0 ? 100 : (int)(((count - i) / (count * 1.0)) * 100.0);
                    UpdatePercentage(per);
                }
            }
         
        }

        public override string ToString()
        {
            return "SmoothFilter";
        }
    }
}
