/*
 * Static maths shared by the filters: clamping, floored modulo, interpolation, lattice gradient
 * noise, two pairs of colour conversions, hypotenuse, smoothstep and angle conversion. Only
 * perlinNoise keeps state. Its permutation and gradient tables are filled with random values on
 * first use, so the noise differs between runs. The conversion pairs use different scales:
 * RGBtoHSL and HSLtoRGB use hue in degrees and clamp to 0..1, while RGBtoHSL4 and HSLtoRGB4 take
 * and return 0..255 components with hue as a fraction of a turn.
 */
using System;

namespace IXVONO.PhotoController.Filter
{
    internal class ImageMath
    {
        public static float TWO_PI = (2.0F * (float)System.Math.PI);
        public static float HALF_PI = ((float)System.Math.PI/2.0F);

        /// <summary>
        /// B is the lattice size of 256, and BM is the mask that wraps a cell index into 0..255.
        /// </summary>
        private static int B = 0x100;
        private static int BM = 0xff;

        /// <summary>
        /// N is added to inputs before truncation, so coordinates down to -4096 still map to
        /// non-negative cells.
        /// </summary>
        private static int N = 0x1000;
        /// <summary>
        /// Tables hold 2B + 2 entries so that sums such as p[i + by0], up to 510, read the copied
        /// tail without wrapping.
        /// </summary>
        private static int[] p = new int[B + B + 2];
        private static float[][] g3 = new float[B + B + 2][];
        private static float[][] g2 = new float[B + B + 2][];
        private static float[] g1 = new float[B + B + 2];
        /// <summary>
        /// volatile, so other threads see the cleared flag that is written after init.
        /// </summary>
        private static volatile bool start = true;
        private static Random rand = new Random();

        private ImageMath()
        {
        }

        /// <summary>
        /// If x is NaN both tests fail and NaN is returned.
        /// </summary>
        public static float clamp(float x, float a, float b)
        {
            return (x < a) ? a : ((x > b) ? b : x);
        }

        public static int clamp(int x, int a, int b)
        {
            return (x < a) ? a : ((x > b) ? b : x);
        }

        /// <summary>
        /// Truncates the quotient toward zero, then lifts a negative remainder by b, so for
        /// positive b the result lies in [0, b): mod(-7, 3) gives n = -2, a = -1 and the result 2.
        /// </summary>
        public static double mod(double a, double b)
        {
            int n = (int)(a/b);
	
	        a -= n*b;
	        if (a < 0)
		        return a + b;
	        return a;
        }

        public static float mod(float a, float b)
        {
            int n = (int)(a / b);

            a -= n * b;
            if (a < 0)
                return a + b;
            return a;
        }

        /// <summary>
        /// Same rule for ints; b = 0 throws DivideByZeroException.
        /// </summary>
        public static int mod(int a, int b)
        {
            int n = a/b;

            a -= n*b;
            if (a < 0)
                return a + b;
            return a;
        }
        
        /// <summary>
        /// t is not clamped: t = 0 gives a, t = 1 gives b, and other values extrapolate.
        /// </summary>
        public static float lerp(float t, float a, float b)
        {
            return a + t * (b - a);
        }

        /**
         * Bilinear interpolation of ARGB values
         * @param x the X interpolation parameter 0..1
         * @param y the Y interpolation parameter 0..1
         * @param nw, ne, sw, se the four ARGB values NW, NE, SW, SE
         * @return the interpolated value
         */
        public static int bilinearInterpolate(float x, float y, int nw, int ne, int sw, int se)
        {
            // Each channel is blended on its own, first across x for the north and south pairs,
            // then across y, and then truncated; x = 0.5 and y = 0 with north reds 0 and 255 give
            // 127. With x and y in 0..1 every channel stays within 0..255, so the shifted channels
            // do not overlap.
            float m0, m1;
	        int a0 = (nw >> 24) & 0xff;
	        int r0 = (nw >> 16) & 0xff;
	        int g0 = (nw >> 8) & 0xff;
	        int b0 = nw & 0xff;
	        int a1 = (ne >> 24) & 0xff;
	        int r1 = (ne >> 16) & 0xff;
	        int g1 = (ne >> 8) & 0xff;
	        int b1 = ne & 0xff;
	        int a2 = (sw >> 24) & 0xff;
	        int r2 = (sw >> 16) & 0xff;
	        int g2 = (sw >> 8) & 0xff;
	        int b2 = sw & 0xff;
	        int a3 = (se >> 24) & 0xff;
	        int r3 = (se >> 16) & 0xff;
	        int g3 = (se >> 8) & 0xff;
	        int b3 = se & 0xff;
			
			float cx = 1.0f-x;
			float cy = 1.0f-y;

	        m0 = cx * a0 + x * a1;
	        m1 = cx * a2 + x * a3;
	        int a = (int)(cy * m0 + y * m1);

	        m0 = cx * r0 + x * r1;
	        m1 = cx * r2 + x * r3;
	        int r = (int)(cy * m0 + y * m1);

	        m0 = cx * g0 + x * g1;
	        m1 = cx * g2 + x * g3;
	        int g = (int)(cy * m0 + y * m1);

	        m0 = cx * b0 + x * b1;
	        m1 = cx * b2 + x * b3;
	        int b = (int)(cy * m0 + y * m1);

	        return (a << 24) | (r << 16) | (g << 8) | b;
        }

        /**
         * Noise function. Linearly interpolated lattice noise
         */
        public static float perlinNoise(float x, float y)
        {
            // The tables are built once, under a lock, before any caller reads them; start is
            // cleared only after init, so later calls skip the lock.
            if (start)
            {
                lock (p)
                {
                    if (start)
                    {
                        init();
                        start = false;
                    }
                }
            }

            int bx0, bx1, by0, by1, b00, b10, b01, b11;
            float rx0, rx1, ry0, ry1, sy, sx, a, b, t, u, v;
            float[] q;

            // Example x = 1.25: t = 4097.25, bx0 = 1, bx1 = 2, rx0 = 0.25, rx1 = -0.75. The
            // permutation picks a gradient for each cell corner, and each gradient is dotted with
            // the offset from that corner.
            t = x + N;
            bx0 = (int)t & BM;
            bx1 = (bx0 + 1) & BM;
            rx0 = t - (int)t;
            rx1 = rx0 - 1;

            t = y + N;
            by0 = (int)t & BM;
            by1 = (by0 + 1) & BM;
            ry0 = t - (int)t;
            ry1 = ry0 - 1;

            int i = p[bx0];
            int j = p[bx1];

            b00 = p[i + by0];
            b10 = p[j + by0];
            b01 = p[i + by1];
            b11 = p[j + by1];

            // At a lattice point rx0 = ry0 = 0, so u, sx and sy are 0 and the result is 0.
            sy = sCurve(ry0);
            sx = sCurve(rx0);

            q = g2[b00]; u = rx0 * q[0] + ry0 * q[1];
            q = g2[b10]; v = rx1 * q[0] + ry0 * q[1];
            a = lerp(sx, u, v);

            q = g2[b01]; 
            u = rx0 * q[0] + ry1 * q[1];
            q = g2[b11]; 
            v = rx1 * q[0] + ry1 * q[1];
            b = lerp(sx, u, v);

            return 1.5f * lerp(sy, a, b);
        }

        private static float sCurve(float t)
        {
            // 3t² - 2t³: 0 at 0, 0.5 at 0.5 and 1 at 1, with zero slope at both ends.
            return t * t * (3.0f - 2.0f * t);
        }

        /// <summary>
        /// Run once, under perlinNoise's lock.
        /// </summary>
        private static void init()
        {
            int i, j, k;

            for (i = 0; i < g2.Length; i++)
                g2[i] = new float[2];
            for (i = 0; i < g3.Length; i++)
                g3[i] = new float[3];

            for (i = 0; i < B; i++)
            {
                p[i] = i;

                // Each component is (random % 512 - 256) / 256, so it lies in [-1, 255/256] before
                // the vector is scaled to unit length.
                g1[i] = (float)((random() % (B + B)) - B) / B;

                for (j = 0; j < 2; j++)
                    g2[i][j] = (float)((random() % (B + B)) - B) / B;
                normalize2(g2[i]);

                for (j = 0; j < 3; j++)
                    g3[i][j] = (float)((random() % (B + B)) - B) / B;
                normalize3(g3[i]);
            }

            // i is B after the loop, so this walks from 255 down to 0, swapping each entry with a
            // random one in 0..255; p stays a permutation of 0..255.
            while (--i >= 0)
            {
                k = p[i];
                p[i] = p[j = random() % B];
                p[j] = k;
            }

            // Copies entries 0..B+1 into B..2B+1 so lookups past 255 repeat the start; gradient
            // rows are copied by value, not shared.
            for (i = 0; i < B + 2; i++)
            {
                p[B + i] = p[i];
                g1[B + i] = g1[i];

                for (j = 0; j < 2; j++)
                    g2[B + i][j] = g2[i][j];
                for (j = 0; j < 3; j++)
                    g3[B + i][j] = g3[i][j];
            }
        }

        private static int random()
        {
            // Keeps the value non-negative, so % above never yields a negative result.
            return rand.Next() & 0x7fffffff;
        }

        private static void normalize2(float[] v)
        {
            float s = (float) System.Math.Sqrt(v[0] * v[0] + v[1] * v[1]);
            v[0] = v[0] / s;
            v[1] = v[1] / s;
        }

        private static void normalize3(float[] v)
        {
            float s = (float) System.Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            v[0] = v[0] / s;
            v[1] = v[1] / s;
            v[2] = v[2] / s;
        }

        /// <summary>
        /// L gets the largest component and S = (max - min) / max, so inputs may use any scale; H
        /// is in degrees. Example R = 1, G = 0.5, B = 0: L = 1, S = 1, H = 60 × 0.5 = 30. Equal
        /// components, including all zero, give S = 0 and H = NaN, and a tie for the largest goes
        /// to red first.
        /// </summary>
        public static void RGBtoHSL(float R, float G, float B, ref float H, ref float S, ref float L)
        { 
            H = float.Epsilon;
            float diff;
            float pMin = System.Math.Min(R, G);
                  pMin = System.Math.Min(pMin, B);
            L = System.Math.Max(R, G);
            L = System.Math.Max(L, B);

            diff = L - pMin;

            if (L == 0)
            {
                S = 0;
            }
            else
            {
                S = diff/L;
            }

            if (S == 0)
            {
                H = float.NaN;
                return ;
            }

            if (R == L)
            {
                H = (float)(60.0 * (G - B) / diff);
            }
            else if (G == L)
            {
                H = (float)(120.0 + 60.0 * (B - R) / diff);
            }
            else if (B == L)
            {
                H = (float)(240.0 + 60.0 * (R - G) / diff);
            }
            // Red-max hues between magenta and red come out negative and are wrapped into 0..360.
            if (H < 0.0)
            {
                H = H + 360;
            }
           
        }

        /// <summary>
        /// H is wrapped into 0..360, S and L are clamped to 0..1, and a NaN hue with S = 0 gives
        /// grey at L. Otherwise the hue picks one of six 60° sectors, and H = 360 counts as sector
        /// 0.
        /// </summary>
        public static void HSLtoRGB(float H, float S, float L, ref float R, ref float G, ref float B)
        {
            // normalize Hue
            while (H > 360)
            {
                H = H - 360;
            }
            while (H < 0)
            {
                H = H + 360;
            }

            if (S < 0)
            {
                S = 0;
            }
            else if (S > 1)
            {
                S = 1;
            }
            if (L < 0)
            {
                L = 0;
            }
            else if (L > 1)
            {
                L = 1;
            }

            if (float.IsNaN(H) && S == 0)
            {
                G = L;
                R = L;
                B = L;
                return ;
            }
            else
            {
                int i;
                float f;
                float pH;
                if (H == 360)
                {
                    pH = 0;
                }
                else
                {
                    pH = H;
                }

                // Example H = 30, S = 1, L = 1: i = 0, f = 0.5, p = 0, t = 0.5, giving R = 1, G =
                // 0.5, B = 0, the inverse of the RGBtoHSL example.
                pH = pH / 60;
                i = (int)System.Math.Floor(pH);
                f = pH - i;
                
                float p = L * (1 - S);
                float q = L * (1 - S * f);
                float t = L * (1 - S * (1 - f));

                switch (i)
                {
                    case 0:
                        R = L;
                        G = t;
                        B = p;
                        break;
                    case 1:
                        R = q;
                        G = L;
                        B = p;
                        break;
                    case 2:
                        R = p;
                        G = L;
                        B = t;
                        break;
                    case 3:
                        R = p;
                        G = q;
                        B = L;
                        break;
                    case 4:
                        R = t;
                        G = p;
                        B = L;
                        break;
                    case 5:
                        R = L;
                        G = p;
                        B = q;
                        break;

                }
                
                return ;
            }
        }
        /// <summary>
        /// Convert RGB to HSL
        /// </summary>
        public static void RGBtoHSL4(float c, float m, float y, out float hue, out float saturation, out float value)
        {
            // red, green and blue values are divided by 255, to change the range from 0..255 to 0..1
            float R = c / 255.0f;
            float G = m / 255.0f;
            float B = y / 255.0f;
            float H = 0.0f;
            float max, V, min;
            // Comparing R with G first narrows which pair can hold the max and the min. Example
            // (255, 128, 0): max 1, min 0, S = 1, H = 0.502 / 1 / 6 ≈ 0.084. The value is the max,
            // the hue is a fraction of a turn in 0..1, and grey gives hue 0.
            if (R > G)
            {
                max = System.Math.Max(R, B);
                min = System.Math.Min(G, B);
            }
            else
            {
                max = System.Math.Max(G, B);
                min = System.Math.Min(R, B);
            }

            V = max;

            float S;
            if (max != 0.0f)
            {
                // calculate saturation
                S = (max - min) / max;
            }
            else
            {
                S = 0.0f;
            }


            if (S == 0)
            {
                H = 0.0f;
            }
            else
            {
                // chroma
                float delta = max - min;

                // calculate hue
                if (R == max)
                {
                    H = (G - B) / delta;
                }
                else if (G == max)
                {
                    H = 2 + (B - R) / delta;
                }
                else if (B == max)
                {
                    H = 4 + (R - G) / delta;
                }

                // keeps 0<H<6
                H /= 6;

                // Only the red-max case can go negative, by at most 1/6, and one turn is added
                // back.
                if (H < 0)
                {
                    H++;
                }
                else if (H > 1)
                {
                    H--;
                }
            }

            hue = H;
            saturation = S;
            value = V;
        }

        /// <summary>
        /// Convert HSL to RGB
        /// </summary>
        public static void HSLtoRGB4(float hue, float saturation, float value, out float red, out float green, out float blue)
        {
            // if saturation is 0, the color is a shade of gray
            if (saturation == 0)
            {
                // The parameters hue, saturation and value are reused to hold red, green and blue
                // before the final × 255; grey sets all three to value.
                hue = value;
                saturation = value;
            }
            // if saturation > 0, more complex calculations are needed
            else
            {
                float f, p, q, t;
                int i;

                float H = hue * 6.0f; // sector: 0.0f to 5.0f
                float S = saturation;
                float V = value;

                if (H == 6.0f)
                    H = 0.0f; // H must be < 6

                i = (int)(H); //Or ... var_i = floor( var_h )
                f = H - i; //Or ... var_1 = var_h - Floor( var_h )

                // Example hue 0.084, saturation 1, value 1: H ≈ 0.502, i = 0, p = 0, t ≈ 0.502, so
                // red 255, green ≈ 128 and blue 0, all unrounded.
                p = (V * (1 - S));
                q = (V * (1 - S * f));
                t = (V * (1 - S * (1 - f)));

                switch (i)
                {
                    case 0:
                        hue = V;
                        saturation = t;
                        value = p;
                        break;
                    case 1:
                        hue = q;
                        saturation = V;
                        value = p;
                        break;
                    case 2:
                        hue = p;
                        saturation = V;
                        value = t;
                        break;
                    case 3:
                        hue = p;
                        saturation = q;
                        value = V;
                        break;
                    case 4:
                        hue = t;
                        saturation = p;
                        value = V;
                        break;
                    case 5:
                        hue = V;
                        saturation = p;
                        value = q;
                        break;
                    default:
                        break;
                }
            }
            // return RGB values, which are multiplied by 255
            red = hue * 255;
            green = saturation * 255;
            blue = value * 255;
        }

        /**
         * Return the Euclidean distance between the origin and the point (x, y)
         */
        public static double Hypot(int x, int y)
        {
            /* Find the absolute values of the integers */
            int u = System.Math.Abs(x);
            int v = System.Math.Abs(y);
            /* Swap integers if necessary so 0 <= u <= v */
            if (u > v)
            {
                int swap = u;
                u = v;
                v = swap;
            }
            /* If v is zero then return v, since u <= v, this implies u = 0,
             so return (0, 0) */
            if (v == 0)
                return v;
            /* Otherwise v > 0, so calculate (u, v) = (u/v, 1) = u/v + v */
            double quotient = u / (double)v;
            quotient *= quotient;
            ++quotient;
            /* Find the square root. Try Math.sqrt */
            quotient = System.Math.Sqrt(quotient);
            /* Scale the square root and return */
            return v * quotient;
        }

        /// <summary>
        /// Returns 0 at or below lb, 1 at or above ub, and otherwise the smooth curve of the
        /// fraction; val 55 between 50 and 60 gives a fraction of 0.5 and a result of 0.5. Negated
        /// arguments turn it into a falling step, as BombWaveFilter uses it.
        /// </summary>
        public static float smoothstep(float val, float lb, float ub)
        {
            if (val >= ub)
                return 1;
            if (val <= lb)
                return 0;
            float internal_alpha = (val - lb) / (ub - lb);
            return internal_alpha * internal_alpha * (3 - 2 * internal_alpha);
        }

        public static float deg_to_rad(float deg)
        { 
            // 180 degrees gives π; rad_to_deg below is the inverse.
            return (float)(deg / 180.0 * System.Math.PI);
        }

        public static float rad_to_deg(float rad)
        {
            return (float)(rad * 180.0 / System.Math.PI);
        }

    }
}
