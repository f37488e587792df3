using System;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// ShearFilter 类 剪出过滤器
	/// </summary>
	public sealed class ShearFilter : BaseOffsetFilter
    {
        private float _xangle = 0;
        private float _yangle = 0;
        private float _shx, _shy;

		/// <summary>获取或设置水平角度 -90-90</summary>
        public float HorizontalAngle
        {
            get { return this._xangle * 30; }
            set 
            {
                // The public angle in degrees is kept divided by 30; init turns it into radians.
                this._xangle = value / 30f;
                this.init();
            }
        }

		/// <summary>获取或设置垂直角度 -90-90</summary>
        public float VerticalAngle
        {
            get { return this._yangle * 30; }
            set
            {
                this._yangle = value / 30f;
                this.init();
            }
        }

		/// <summary>ShX</summary>
        private float ShX
        {
            get { return this._shx; }
        }

		/// <summary>ShY</summary>
        private float ShY
        {
            get { return this._shy; }
        }

        private void init()
        {
            // Shear factors are cached here on every angle change, so transform never recomputes
            // them. 30 degrees are PI / 6 radians.
            this._shx = (float)Math.Sin(this._xangle * Math.PI / 6);
            this._shy = (float)Math.Sin(this._yangle * Math.PI / 6); 
        }

		/// <summary>转换坐标</summary>
		/// <param name="x">原始 X 坐标</param>
		/// <param name="y">原始 Y 坐标</param>
		/// <param name="new_x">新的 X 坐标</param>
		/// <param name="new_y">新的 Y 坐标</param>
        protected override void transform(float x, float y, out float new_x, out float new_y)
        {						
            // Each axis is offset in proportion to the other coordinate; the two shears apply at
            // once, not in sequence.
            new_x = x + ShX * y;
            new_y = y + ShY * x;
        }

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
        public override string ToString()
        {
            return "ShearFilter";
        }
    }
}
