/*
 * Makes circular ripples around a centre given in percent of the image. ApplyFilter turns the
 * centre into pixels and fixes the radius, Level, before calling the base filter. transform leaves
 * points outside the radius alone. Points inside move along the line from the centre by a sine of
 * their distance that fades to nothing at the radius.
 */
using System;
using System.Drawing.Imaging;

namespace IXVONO.PhotoController.Filter
{
    public sealed class WaterRippleFilter : BaseOffsetFilter
    {
        private float level = 5.0f;
        private float _centerX = 50.0f;
        private float _centerY = 50.0f;
        private float _wave = 1.0f;
        private float _amplitude = 10.0f;
        private float _angle = 0.0f;

        private float icentreX;
        private float icentreY;
        private float radius2;

        public float CenterX
        {
            get { return _centerX; } 
            set { if (value >= 0.0f && value <= 100.0f) _centerX = value; }
        }

        public float CenterY
        {
            get { return _centerY; } 
            set { if (value >= 0.0f && value <= 100.0f) _centerY = value; }
        }

        public float Level
        {
            get { return level; }
            set { level = value; }
        }

        public float Wave
        {
            get { return this._wave * 3.0f; }
            // _wave is the ripple wavelength in pixels: setting Wave to 30 stores 10, one sine
            // period per 10 pixels of distance.
            set { _wave = (value / 3.0f); }
        }

        public float Amplitude
        {
            get { return _amplitude; }
            set { _amplitude = value; }
        }
    
        public float Angle
        {
            get { return this._angle; }
            set { _angle = value; }
        }

        protected override void transform(float x, float y, out float new_x, out float new_y)
        {
            float dx = x - icentreX;
            float dy = y - icentreY;
            float distance2 = (dx * dx) + (dy * dy);
	
	        if (distance2 > radius2) 
	        {
	            new_x = x;
                new_y = y; 
            }
	        else
	        {
		        float distance = (float)System.Math.Sqrt(distance2);
		        // Angle shifts the sine's phase in radians, and the (level - distance) / level
		        // factor fades it linearly to 0 at the radius. Multiplying by _wave / distance
		        // makes the shift length Amplitude × _wave × sine × fade, whatever the distance.
		        float amount = _amplitude * (float)System.Math.Sin(distance / _wave * ImageMath.TWO_PI - _angle);
		        amount *= (level - distance) / level;
		        // At the centre the division is skipped; dx and dy are 0 there, so the point stays
		        // put.
		        if (distance != 0)
			        amount *= _wave / distance;
                new_x = x + dx * amount;
                new_y = y + dy * amount;		
	        }
        }

        protected internal override void ApplyFilter()
        {
            icentreX = Bounds.Width * CenterX / 100;
            icentreY = Bounds.Height * CenterY / 100;
            // A Level of 0 becomes the smaller centre coordinate and is kept, so Level reports
            // that radius afterwards; centre (50, 50) on a 200 × 100 image gives 50.
            if (this.level == 0)
                level = System.Math.Min(icentreX, icentreY);
            this.radius2 = this.level * this.level;
            base.ApplyFilter();
        }

        public override string ToString()
        {
            return "WaterRippleFilter";
        }
    }
}
