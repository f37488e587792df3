namespace IXVONO.PhotoController.Filter
{
    /// <summary>
    /// Blurs the image with level / 2 + 1 passes of a 3x3 Gaussian kernel.
    /// </summary>
    public sealed class GaussianBlurFilter : BaseFilter
    {
        private int level = 10;
        public int Level
        {
            get {return level;}
            set { level = value; }
        }

        protected internal override void ApplyFilter()
        {
            if (level < 0 || level > 100)
            {
                return;
            }

            // Runs level/2 + 1 passes of the 1-2-1 kernel, whose weights sum to 16. For example,
            // level 10 gives 6 passes.
            int count = level / 2;//力の強さ
            this.Close();
        
            for (int i = count; i >= 0; i--)
            {
                ConvMatrix matrix = new ConvMatrix();
                matrix.SetAll(1);
                matrix.Pixel = 4;
                matrix.TopMid = matrix.MidLeft = matrix.MidRight = matrix.BottomMid = 2;
                matrix.Factor = 16;             
                DestBitmap = ImageHelper.ConvertMatrix(DestBitmap, matrix, DrawArea );

                if (NeedUpdatePercentage)
                {
                    // When count is 0, the one pass is the whole work, as in SmoothFilter.
                    int per = count == 0 ? 100 : (int)(((count - i) / (count * 1.0)) * 100.0);
                    UpdatePercentage(per);
                }
            }	
        }
        public override string ToString()
        {
            return "GaussianBlurFilter";
        }
    }
}
