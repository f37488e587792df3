/*
 * Swirls the image around a centre point. ApplyFilter turns the percentage centre into pixels and
 * caches the squared radius. The base offset pass then calls transform, which rotates points
 * inside the radius and leaves all others where they are.
 */
using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// TwirlFilter 类 漩涡过滤器
	/// </summary>
	public sealed class TwirlFilter : BaseOffsetFilter
    {
        private float icenterX = 0;
        private float icenterY = 0;
        private float _centerX = 50;
        private float _centerY = 50;
        private float _radius = 200; // 旋转半径

        private float radius2;
        private float _angle = 0;

		/// <summary>获取或设置旋转角度</summary>
        public float Angle
        {
            get { return this._angle; }
            set { this._angle = value; }
        }

		/// <summary>获取或设置旋转中心 X 坐标，百分比位置</summary>
        public float CenterX
        {
            get { return this._centerX; }
            set { this._centerX = value; }
        }

		/// <summary>获取或设置旋转中心 Y 坐标，百分比位置</summary>
        public float CenterY
        {
            get { return this._centerY; }
            set { this._centerY = value; }
        }

		/// <summary>获取或设置旋转半径</summary>
        public float Radius
        {
            get { return this._radius; }
            set { this._radius = value; }
        }

		/// <summary>应用过滤器</summary>
        protected internal override void ApplyFilter()
        {
            // For a 400 x 300 area with the default 50 percent centre, the centre is (200, 150).
            this.icenterX = (float)(this.CenterX / 100.0) * this.Bounds.Width;
            this.icenterY = (float)(this.CenterY / 100.0) * this.Bounds.Height;

            // A Radius of 0 is replaced by the smaller of the centre's pixel coordinates, and that
            // value stays in Radius for later runs.
            if (Radius == 0) 
                this.Radius = Math.Min(this.icenterX, this.icenterY); 
            this.radius2 = this.Radius * this.Radius; 

            base.ApplyFilter();
        }

		/// <summary>转换坐标</summary>
		/// <param name="x">原始 X 坐标</param>
		/// <param name="y">原始 Y 坐标</param>
		/// <param name="new_x">新的 X 坐标</param>
		/// <param name="new_y">新的 Y 坐标</param>
        protected override void transform(float x, float y, out float new_x, out float new_y)
        {
            float dx = x - this.icenterX;
            float dy = y - this.icenterY; 
            float dist = dx * dx + dy * dy;

            // Comparing squared distances avoids a square root for points outside the circle.
            if (dist > this.radius2)
            {
                new_x = x;
                new_y = y;
            }
            else
            {
                dist = (float)Math.Sqrt(dist);
                float sina = (float)Math.Atan2(dy, dx);
                // The rotation fades from the full Angle, in radians, at the centre to zero at the
                // rim, so the circle joins the untouched area smoothly. At half the radius, half
                // of Angle is added.
                float ang = sina + this.Angle * (this.Radius - dist) / this.Radius;

                new_x = this.icenterX + dist * (float)Math.Cos(ang);
                new_y = this.icenterY + dist * (float)Math.Sin(ang);
            }
        }

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "TwirlFilter";
		}
    }
}
