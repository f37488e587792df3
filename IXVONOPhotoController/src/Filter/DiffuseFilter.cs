/*
 * Scatters each point by a small random offset on each axis, keeping the original coordinate when
 * the moved one would fall outside DrawArea.
 */
using System;
using System.Drawing.Imaging;

namespace IXVONO.PhotoController.Filter
{
    public sealed class DiffuseFilter : BaseOffsetFilter
    {
        private int level = 5;

        public int Level
        {
            get { return level; }
            set { level = value; }
        }

        protected override void transform(float x, float y, out float new_x, out float new_y)
        {
            int randi;
            byte halfLevel = (byte)System.Math.Floor(level / 2.0);

            // Random.Next excludes level, so offsets run from -halfLevel to level - 1 - halfLevel:
            // level 5 gives -2..2 and level 4 gives -2..1. The test rejects a value equal to Left
            // but accepts one equal to Right.
            randi = (RandomProvider.Next(0, level) - halfLevel);
            new_x = ((x + randi) > DrawArea.Left) && ((x + randi) <= DrawArea.Right) ? (x + randi) : x;

            randi = (RandomProvider.Next(0, level) - halfLevel);
            new_y = ((y + randi) > DrawArea.Top) && ((y + randi) <= DrawArea.Bottom) ? (y + randi) : y;
        }

        public override string ToString()
        {
            return "DiffuseFilter";
        }
    }
}
