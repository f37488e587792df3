/*
 * Builds the mosaic by remapping coordinates. transform maps each x and y to the next multiple of
 * Level, so every position inside a block of Level pixels shares one target. Grid changes how
 * exact multiples are mapped.
 */
using System.Drawing.Imaging;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// Summary description for Mosaic.
	/// </summary>
	public sealed class MosaicFilter : BaseOffsetFilter
	{
		private int level = 5;
        public int Level
        {
            // Negative values become 1 and values above 100 become 100.
            set
            {
                if (value < 0)
                {
                    level = 1;
                    return;
                }
                if (value > 100)
                {
                    level = 100;
                    return;
                }
                this.level = value;
            }
            get
            {
                return this.level;

            }
        }

        private bool _grid = false;
        public bool Grid
        {
            get
            {
                return this._grid;
            }
            set
            {
                this._grid = value;
            }
        }

		#region construct
		public MosaicFilter()
            
		{}

		#endregion construct

		protected override void transform(float x, float y, out float new_x, out float new_y)
		{
		    int maxX,maxY;
			maxX = Bounds.Width;
			maxY = Bounds.Height;

			// With level 5, x 7 gives 3 and the target 10; x 10 gives 5 and the target 15 without
			// Grid, or 0 with Grid on. A target not strictly between 0 and the bounds width keeps
			// x.
			new_x = level - (x % level);
			if (_grid && new_x == level)
				new_x = 0;
			else if (x + new_x > 0 && x + new_x < maxX)
				new_x = x + new_x;
			else
				new_x = x;

			new_y = level - (y % level);

			if (_grid && new_y == level)
				new_y = 0;
			else if (y + new_y > 0 && y + new_y < maxY)
				new_y = y + new_y;
			else
				new_y = y;
		}

        public override string ToString()
        {
            return "MosaicFilter";
        }
	}
}
