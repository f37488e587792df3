/*
 * Applies a lens or sphere distortion by supplying BaseOffsetFilter with a coordinate transform.
 * ApplyFilter works out the centre from percentages of Bounds and the ellipse semi-axes a and b,
 * squares them, then runs the base filter. The transform returns points outside the ellipse
 * unchanged. Points inside are shifted along each axis by a refraction-style angle computed from
 * rRefraction.
 */
using System;
using System.Drawing.Drawing2D;

namespace IXVONO.PhotoController.Filter
{
	public sealed class SphereFilter : BaseOffsetFilter
	{
		private float _centerX = 50;
		private float _centerY = 50;
		private float _radius = 200;
		private float _protrusion = 1.5f;

		private float icentreX;
		private float icentreY;
		// 1 / _protrusion, as the Zoom setter keeps it.
		private float rRefraction = 1 / 1.5f;
		private float a;
		private float b;
		private float a2;
		private float b2;

		public SphereFilter()
		{
		}

		public float CenterX
		{
			get	{ return _centerX; }
			set	{ _centerX = value;}
		}

		public float CenterY
		{
			get	{ return _centerY; }
			set	{ _centerY = value;}
		}

		public float Radius
		{
			get	{ return _radius; }
			// Only this setter sets a and b. Until it is called both stay 0, and ApplyFilter uses
			// half of Bounds instead.
			set	{ _radius = value; a = _radius; b = _radius;}
		}

		public float Zoom
		{
			get	{ return _protrusion * 3; }
			// The value is stored divided by 3 and clamped to at least 1, which keeps rRefraction
			// at or below 1. Zoom 6 gives protrusion 2 and rRefraction 0.5, while Zoom 1.5 is
			// clamped and reads back as 3.
			set { _protrusion = value / 3; if (_protrusion < 1) { _protrusion = 1; } rRefraction = 1 / _protrusion; }
		}

		#region Filter Overrides
		protected internal override void ApplyFilter()
		{
			this.icentreX	 = (float)(Bounds.Width  * (_centerX / 100.0));
			this.icentreY	 = (float)(Bounds.Height * (_centerY / 100.0));

			if (a == 0)
			{
				a = this.Bounds.Width / 2;
			}

			if (b == 0)
			{
				b = this.Bounds.Height / 2;
			}

			this.a2 = a * a;
			this.b2 = b * b;

			// The centre and axis fields read by transform are set before the base filter runs.
			base.ApplyFilter();
		}

		protected override void transform(float x, float y, out float new_x, out float new_y)
		{
			float dx = x - this.icentreX;
			float dy = y - this.icentreY;
			float dx2 = dx * dx;
			float dy2 = dy * dy;
			float sqrt;
			float tanTheta1;
			float theta3;
			float Theta2;
			float distPC;
			float rSinTheta1;
			float OP = 0;

			// This tests whether the point is on or outside the ellipse, since the condition is
			// equivalent to dx²/a² + dy²/b² >= 1.
			if (dy2 >= b2 - b2 * dx2 / a2)
			{
				new_x = x;
				new_y = y;
			}
			else
			{
				sqrt = 1 - dx2 / this.a2 - dy2 / this.b2;
				// OP is a surface height that is largest at the centre: with a = b = 200,
				// sqrt(1*200*200) = 200.
				OP = (float)Math.Sqrt(sqrt * (this.a * this.b));
				distPC = OP*OP;
				Theta2 = (float)Math.Acos(dx/Math.Sqrt(dx2+distPC));
				theta3 = (ImageMath.HALF_PI) - Theta2;
				// Each axis is treated separately: the angle is bent by asin(sin*rRefraction), and
				// the tangent of the remaining angle times OP sets the shift.
				rSinTheta1 = (float)Math.Asin(Math.Sin(theta3) * this.rRefraction);

				tanTheta1 = (ImageMath.HALF_PI)-Theta2-rSinTheta1;

				new_x = (x - (float)Math.Tan(tanTheta1)*OP);
                
				Theta2 = (float)Math.Acos(dy/Math.Sqrt((dy)*(dy)+distPC));
				theta3 = (ImageMath.HALF_PI)-Theta2;
				rSinTheta1 = (float)Math.Asin(Math.Sin(theta3)*this.rRefraction);
				tanTheta1 = (ImageMath.HALF_PI)-Theta2-rSinTheta1;

				new_y = y - (float)Math.Tan(tanTheta1)*OP;
			}
		}
		#endregion

		public override string ToString()
		{
			return this.GetType().Name;
		}
	}
}
