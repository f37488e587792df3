using System;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;

namespace IXVONO.PhotoController.Filter
{
	/// <summary>
	/// DitherFilter 类	抖动过滤器
	/// </summary>
	public sealed class DitherFilter : BaseOffsetFilter 
	{
		private int level = 5;
		private bool _hor = true;
		private bool _ver = true;
		private int _backup = 0;

		/// <summary>获取或设置抖动值</summary>
		public int Level
		{
			get { return this.level; }
			set { this.level = value; }
		}

		///<summary>获取或设置水平抖动</summary>
		public bool Horizontal
		{
			get { return this._hor; }
			set {this._hor = value;}
		}

		///<summary>获取或设置垂直抖动</summary>
		public bool Vertical
		{
			get { return this._ver; }
			set {this._ver = value;}
		}

		/// <summary>转换坐标</summary>
		/// <param name="x">原始 X 坐标</param>
		/// <param name="y">原始 Y 坐标</param>
		/// <param name="new_x">新的 X 坐标</param>
		/// <param name="new_y">新的 Y 坐标</param>
		protected override void transform(float x, float y, out float new_x, out float new_y)
		{
			// _backup starts at Level on the first call and steps one toward zero per call; when
			// it reaches zero it is reloaded from Level, so the offset cycles Level, Level-1, …, 1
			// and repeats.
			if (_backup == 0) _backup = level;

			// The shift is applied only when the shifted coordinate stays strictly inside the
			// bounds; otherwise the pixel keeps its own position.
			if (this._hor && (x + _backup) > 0f && (x + _backup) < this.Bounds.Width) new_x = x + _backup;
			else new_x = x;

			if (this._ver && (y + _backup) > 0f && (y + _backup) < this.Bounds.Height) new_y = y + _backup;
			else new_y = y;

			// For a negative Level the counter climbs toward zero instead, so offsets cycle -5,
			// -4, …, -1 for Level -5.
			if (level > 0) _backup--;
			else _backup++;
		}

		/// <summary>返回表示当前对象的字符串。</summary>
		/// <returns>表示当前 Object 的 String。</returns>
		public override string ToString()
		{
			return "DitherFilter";
		}
	}
}
