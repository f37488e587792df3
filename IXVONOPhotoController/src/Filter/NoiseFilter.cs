/*
 * Adds random noise to DrawArea. ApplyFilter works out half the spread, and then the base loop
 * calls transformColor, which shifts the colour channels by values from RandomProvider and keeps
 * alpha.
 */
using System;
using System.Drawing;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// NoiseFilter 类 杂点过滤器
	/// </summary>
	public sealed class NoiseFilter : BaseColorFilter
    {
		private bool _colorNoise;
        private int level = 20;
        private int half_level;

		/// <summary>获取或设置杂点值 0-100</summary>
        public int Level
        {
            get { return level / 3; }
            set 
			{
                // The level is stored tripled, and out-of-range input falls back to 30, which
                // reads back as Level 10.
                if (value < 0 || value > 100) this.level = 30;
                else this.level = value * 3;
			}
        }

		/// <summary>获取或设置彩色杂点</summary>
		public bool ColorNoise
		{
			get { return this._colorNoise; }
			set {this._colorNoise = value;}
		}

		/// <summary>应用过滤器</summary>
        protected internal override void ApplyFilter()
        {
            // This must be set before base.ApplyFilter, because transformColor reads it for every
            // pixel.
            this.half_level = level >> 1;
            base.ApplyFilter();
        }


		/// <summary>转换颜色</summary>
		/// <param name="oldColor">原始颜色</param>
		/// <param name="newColor">新颜色</param>
		protected override void transformColor(Color oldColor, out Color newColor)
		{
			byte red = oldColor.R;
			byte green = oldColor.G;
			byte blue = oldColor.B; 

			if (!this.ColorNoise)
			{				
				// Next(0, level) yields 0..level-1, so with the default level of 20 the offsets
				// run from -10 to 9. A single offset is shared by all three channels, so only
				// brightness changes.
				int RND = base.RandomProvider.Next(0, level) - half_level;					
				red = Helper.IntToByte(red + RND);
				green = Helper.IntToByte(green + RND);
				blue = Helper.IntToByte(blue + RND);
				
			}
			else
			{
				// Each channel draws its own offset, which tints pixels.
				red = Helper.IntToByte(red + (base.RandomProvider.Next(0, level) - half_level));
				green = Helper.IntToByte(green + (base.RandomProvider.Next(0, level) - half_level));
				blue = Helper.IntToByte(blue + (base.RandomProvider.Next(0, level) - half_level));
			}

			newColor = Color.FromArgb(oldColor.A, red, green, blue);			
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "NoiseFilter";
		}
    }
}
