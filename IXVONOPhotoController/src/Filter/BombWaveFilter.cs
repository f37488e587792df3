/*
 * Moves each point closer to a centre point when it lies inside one of two rings beyond Radius,
 * each WaveLength wide. ApplyFilter turns the percentage Centre into pixels and derives the ring
 * limits before calling the base filter. transform then converts each point to polar form,
 * shortens its distance by up to Amplitude and converts it back.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;

namespace IXVONO.PhotoController.Filter
{
    public sealed class BombWaveFilter : BaseOffsetFilter
    {
        private float _radius;
        private float exRad;
        private float _wavelength;
        private float _amplitude;
        private PointF iCentre;
        private PointF _centre;
        private float mid;
        private float mid2;
        private float exRad2;

        public float Radius
        {
            get { return _radius; } 
            set { _radius = value; } 
        }

        public float WaveLength
        {
            get { return _wavelength; } 
            set { _wavelength = value; } 
        }

        public float Amplitude
        {
            get { return _amplitude; } 
            set { _amplitude = value; }
        }

        public PointF Centre
        {
            get { return _centre; }
            set { _centre = value; }
        }

        /// <summary>
        /// Example: Radius 50 and WaveLength 20 give exRad 70, mid 60, exRad2 90 and mid2 80;
        /// Centre (50, 50) on a 200 × 100 image is (100, 50).
        /// </summary>
        protected internal override void ApplyFilter()
        {
            exRad = Radius + WaveLength;
            mid = (exRad + Radius) / 2.0f;
            exRad2 = exRad + exRad - Radius;
            mid2 = (exRad + exRad2) / 2.0f;
            iCentre = new PointF(Bounds.Width * Centre.X / 100.0f, Bounds.Height * Centre.Y / 100.0f);
            base.ApplyFilter();
        }

        protected override void transform(float x, float y, out float new_x, out float new_y)
        {
            float cx = x - iCentre.X;
            float cy = y - iCentre.Y;
            float d = (float) System.Math.Sqrt(cx * cx + cy * cy);
            float a = (float) System.Math.Atan2(cy, cx);
            float bombAlpha = 0;

            // The shift climbs from 0 at Radius to Amplitude at mid, falls back to 0 at exRad, and
            // repeats over exRad..exRad2; negated arguments make smoothstep fall. At d = 55 in the
            // example above it is Amplitude × 0.5. Points inside Radius or past exRad2 keep their
            // distance.
            if (d >= Radius && d < mid)
                bombAlpha = Amplitude * ImageMath.smoothstep(d, Radius, mid);
            else if (d >= mid && d <= exRad)
                bombAlpha = Amplitude * ImageMath.smoothstep(-d, -exRad, -mid);
            else if (d > exRad && d <= mid2)
                bombAlpha = Amplitude * ImageMath.smoothstep(d, exRad, mid2);
            else if (d > mid2 && d <= exRad2)
                bombAlpha = Amplitude * ImageMath.smoothstep(-d, -exRad2, -mid2);

            d -= bombAlpha;

            new_x = (float)(d * System.Math.Cos(a));
            new_y = (float)(d * System.Math.Sin(a));
            new_x += iCentre.X;
            new_y += iCentre.Y;
        }

        public override string ToString()
        {
 	        return "BombWaveFilter";
        }
    }
}
