/*
 * Builds tiled PathGradientBrush patterns for photo borders. Each static Create method turns one
 * length into a small closed shape (triangle, circle, arc, comb outline, diamond, curves or
 * square) and sets WrapMode.Tile, so the shape repeats across whatever area the brush fills. The
 * instance properties hold a length, alignment and brush with defaults, but the static factories
 * do not read them. CreateCombBrush is the only factory that also writes its length, a created
 * flag and the brush into the shared static CombFlag, so a later comb call overwrites what an
 * earlier one stored.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IXVONO.PhotoController.Border
{
	/// <summary>
	/// BorderBuilder 边框生成类，为PhotoController对象添加各种边框
	/// </summary>
	public sealed class BorderBuilder
	{
		//边框画笔的长度
		private int _length = 10;
		//边框画笔所画图形的左端点位置
		private BorderAlignment _alignment = BorderAlignment.ALL;
		//边框画笔，默认为黑色实心
		private Brush _brush =  Brushes.Black ;

		//只作声明，所有相关函数都是PhotoController的内部函数
		internal static BorderBrushFlag CombFlag;

		public BorderBuilder()
		{

		}

		#region 各种边框画笔属性
		/// <summary>设置边框画笔的长度</summary>
		public int Length
		{
			get
			{
				return _length;
			}
			set
			{
				_length = value;
			}
		}

		/// <summary>设置边框画笔的调整位置</summary>
		public BorderAlignment Alignment
		{
			get
			{
				return _alignment;
			}
			set
			{
				_alignment = value;
			}
		}

		/// <summary>设置边框画笔的笔刷</summary>
		public Brush Brush
		{
			get
			{
				return _brush;
			}
			set
			{
				_brush = value;
			}
		}
			
		#endregion
		/// <summary>
		/// 创建锯齿边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateSawtoothBrush(int brushLength)
		{
			Point[] pt;

			PathGradientBrush brush;

			// For brushLength 10 the triangle runs (0,0), (10,10), (20,0). That makes it 20 wide
			// and 10 deep, with its tip pointing down because GDI+ y grows downward.
			pt = new Point[3]	{//定义画笔形状
								new Point(0,0),
								new Point(brushLength,brushLength),
								new Point(brushLength*2,0)}
						;//连接线段依次为两条相等的从坐标原点出发斜率相反的直线

			brush = new PathGradientBrush(pt,WrapMode.Tile);//生成平铺笔刷（画笔图案重复，笔刷为平铺类型的）

			return brush;
		}

		/// <summary>
		/// 创建竹叶边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateBambooLeafBrush(int brushLength)
		{
			Point[] pt;

			PathGradientBrush brush;

			// This uses the same three-vertex idea as the sawtooth, but the far vertex is at (2L,
			// L) and the return is at (L, 0), which gives a slanted sliver; for 10 that is (0,0),
			// (20,10), (10,0).
			pt = new Point[3]{//定义画笔形状
								new Point(0,0),
								new Point(brushLength*2,brushLength),
								new Point(brushLength,0)}
					;

			brush = new PathGradientBrush(pt,WrapMode.Tile);//生成平铺笔刷（画笔图案重复，笔刷为平铺类型的）

			return brush;
		}

		/// <summary>
		/// 创建球形立体边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateBall3dBrush(int brushLength)
		{
			GraphicsPath path = new GraphicsPath();

			// The circle has diameter brushLength, and its bounding box starts at the origin.
			path.AddEllipse(new Rectangle(0,0,brushLength,brushLength));//圆形图案

			// The brush is built from the path's outline, so the path is disposed straight after.
			PathGradientBrush brush = new PathGradientBrush(path);
			path.Dispose();
			
			// The wrap mode is set afterwards because the path-based constructor takes no wrap
			// mode.
			brush.WrapMode = WrapMode.Tile;//平铺笔刷
			
			return brush;
		}

		/// <summary>
		/// 创建半圆形边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateArchBrush(int brushLength)
		{
			GraphicsPath path = new GraphicsPath ();
			
			// The 2L square box gives a radius of L, and sweeping 0 to 180 degrees clockwise from
			// the x-axis traces the lower half; for 10 this is a half circle below the centre
			// (10,10).
			path.AddArc(0,0,brushLength*2,brushLength*2,0,180);//半圆型

			PathGradientBrush brush = new PathGradientBrush (path);
			path.Dispose();
			
			brush.WrapMode = WrapMode.Tile ;//平铺笔刷
			
			return brush;
		}
			
		/// <summary>
		/// 创建梳子形边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateCombBrush(int brushLength)
		{
			// CombFlag's length and created flag are set before the brush exists; its Brush is
			// stored only after construction below.
			CombFlag.BrushLength = brushLength;
			
			CombFlag.Created = true;

			// radius is the height of a hexagon with side brushLength, as in the second comb pass.
			float radius = brushLength * (float)Math.Sin (Math.PI / 3);//利用圆半径的长度控制画笔的长度

			// brushLength/2 is integer division done before the float conversion, so odd lengths
			// truncate toward zero. For 10 the points are
			// (10,0),(15,0),(10,0),(5,-8.66),(-5,-8.66),(-10,0),(-15,0),(-10,0),(-5,8.66),(5,8.66):
			// a hexagon centred on the origin with a spur out and back at each side.
			PointF[] pt = new PointF[10]{//定义画笔形状
											 new PointF(brushLength,0),
											 new PointF(((float)brushLength*3)/2,0),//梳子把
											 new PointF(brushLength,0),
											 new PointF((brushLength/2),-radius),//用多个不重合的圆形弧线片段模拟圆滑的梳子齿
											 new PointF((-brushLength/2),-radius),
											 new PointF(-brushLength,0),
											 new PointF(((float)-brushLength*3)/2F,0),//梳子把
											 new PointF(-brushLength,0),
											 new PointF((-brushLength/2),radius),
											 new PointF((brushLength/2),radius)
					};

			PathGradientBrush brush = new PathGradientBrush(pt,WrapMode.Tile);//平铺笔刷
			// The returned object and CombFlag.Brush are the same instance.
			CombFlag.Brush = brush;

		    return brush;
		}

		/// <summary>
		/// 创建光晕星球形边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateHaloStarBrush(int brushLength)
		{
			GraphicsPath path = new GraphicsPath(); 
			// halfLength uses integer halving; for 10 the circle's box is (5,5,10,10), so the
			// circle has diameter L and is shifted half a length in from the origin.
			int halfLength = brushLength/2;

			path.AddEllipse(halfLength,halfLength,brushLength,brushLength);//光晕图案
			
			PathGradientBrush brush = new PathGradientBrush (path);
			path.Dispose();
			
			brush.WrapMode = WrapMode.Tile ;//平铺笔刷
			
			return brush;
		}

		/// <summary>
		/// 创建菱形边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateDiamondBrush (int brushLength)
		{
			// 0.707106 is about 1/√2, so a square of this side has a diagonal of brushLength; for
			// 10 the side is about 7.07.
			float radius = brushLength*0.707106F;

			GraphicsPath path = new GraphicsPath();

			path.AddRectangle (new RectangleF(0,0,radius,radius));//定义矩形

			Matrix matrix = new Matrix ();

			// The rotation is about the origin, not the square's centre, so one corner stays at
			// (0,0) and part of the square swings into negative x.
			matrix.Rotate (45);//将矩形变换为菱形
			
			path.Transform (matrix);//进行线性操作
			matrix.Dispose();

			PathGradientBrush brush = new PathGradientBrush (path);
			path.Dispose();
			
			brush.WrapMode = WrapMode.Tile ;//平铺笔刷

			return brush;
		}

		/// <summary>
		/// 创建丝巾形边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateSilkBrush (int brushLength)
		{
			int halfLength = brushLength/2;

			// For 10 (half 5) the points are (0,5), (15,10), (15,0), (20,5). The ends sit at
			// mid-height at x 0 and 2L.
			Point[] pt = new Point[4]{//定义点为丝巾的四个角
										 new Point(0,halfLength),
										 new Point(brushLength+halfLength,brushLength),
										 new Point(brushLength+halfLength,0),
										 new Point(brushLength*2,halfLength)
				};

			byte[] types = new byte[4]	{//定义连接上述四个点的线条为光滑无缺口的曲线
											(byte)PathPointType.Bezier3,(byte)PathPointType.Bezier3,(byte)PathPointType.Bezier3,(byte)PathPointType.Bezier3
				};

			GraphicsPath path = new GraphicsPath(pt,types);

			PathGradientBrush brush = new PathGradientBrush(path);
			path.Dispose();
			
			brush.WrapMode = WrapMode.Tile;//平铺笔刷

			return brush;
		}

		/// <summary>
		/// 创建飞叶形边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateFlyingLeafBrush (int brushLength)
		{
			// All three values use integer division; for 10 they are 5, 2 and 1. For lengths under
			// 4 the quarter is 0, so several points coincide.
			int halfLength = brushLength/2;//控制叶形的宽度
			
			int quarterLength = brushLength/4;//控制叶形的高度

			int quaterHalfLength = quarterLength/2;//控制叶形内端点的宽度

			Point[] pt = new Point[10] {//控制叶形四角的点
										   new Point(quarterLength,brushLength),
										   new Point(quarterLength+quaterHalfLength,brushLength-quarterLength),
										   new Point(halfLength+quaterHalfLength,brushLength + quarterLength),
										   new Point(brushLength - quaterHalfLength,brushLength),
										   new Point(brushLength - quaterHalfLength,halfLength+quarterLength),
										   new Point(brushLength,halfLength),
										   new Point(brushLength + quaterHalfLength,brushLength-quarterLength),
										   new Point(brushLength + quaterHalfLength,brushLength+halfLength),
										   new Point(brushLength + quarterLength,brushLength),
										   new Point(brushLength + halfLength,brushLength + halfLength)
									   };
			GraphicsPath path = new GraphicsPath();
			
			// AddBeziers reads the ten points as a start point followed by three cubic segments of
			// three points each, which is why the array holds 3n+1 points.
			path.AddBeziers (pt);

			PathGradientBrush brush = new PathGradientBrush (path);
			path.Dispose();
			
			brush.WrapMode = WrapMode.Tile ;//平铺笔刷

			return brush;				
		}

		/// <summary>
		/// 创建砖块形边框
		/// </summary>
		/// <param name="brushLength">边框画笔的长度，建议在5～10之间</param>
		/// <returns>做好的边框</returns>
		public static PathGradientBrush CreateBrickBrush (int brushLength)
		{
			// This is a plain brushLength square at the origin.
			Rectangle rect = new Rectangle(0,0,brushLength,brushLength);//生成画笔图案

			GraphicsPath path = new GraphicsPath();

			path.AddRectangle (rect);

			PathGradientBrush brush = new PathGradientBrush (path);
			path.Dispose();
			
			brush.WrapMode = WrapMode.Tile ;//平铺笔刷

			return brush;
		}
	}
}
