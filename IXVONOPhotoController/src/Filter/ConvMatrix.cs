/*
 * Holds a 3×3 kernel that defaults to identity (only Pixel is 1) for ImageHelper.ConvertMatrix,
 * which divides each weighted sum by Factor and adds Offset; SetAll changes only the nine weights.
 */
namespace IXVONO.PhotoController.Filter
{
    internal class ConvMatrix
    {
        public float TopLeft = 0, TopMid = 0, TopRight = 0;
        public float MidLeft = 0, Pixel = 1, MidRight = 0;
        public float BottomLeft = 0, BottomMid = 0, BottomRight = 0;
        public int Offset = 0;
        public int Factor = 1;
        public void SetAll(int nVal)
        {
            TopLeft = TopMid = TopRight = MidLeft = Pixel = MidRight = BottomLeft = BottomMid = BottomRight = nVal;
        }
    }
}
