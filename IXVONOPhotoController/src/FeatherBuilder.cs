/*
 * Builds a grayscale feather mask and a background bitmap, both of a fixed width and height. Each
 * Build…Mask method first clears bitmapMask to black. It then draws the shape Band times: first a
 * copy grown outward by Band−1 pixels in the darkest gray, and last the exact shape in pure white,
 * so brightness rises from the outer edge toward the inside. The background bitmap is rebuilt
 * whenever the color, brush or tile bitmap changes, using the BackgroundStyle in effect at that
 * moment; changing the style alone does not rebuild it. Dispose releases the three bitmaps this
 * object holds.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.IO;

namespace IXVONO.PhotoController
{
public sealed class FeatherBuilder : IDisposable
{
	/// <summary>
	/// Filled by createBackground; the old bitmap is disposed and replaced on each rebuild.
	/// </summary>
	internal Bitmap bitmapBackground; 
	/// <summary>
	/// Created fresh by createMask at the start of every Build…Mask call.
	/// </summary>
	internal Bitmap bitmapMask;
	/// <summary>
	/// A copy of the tile image; it must be loaded before the UseBitmap style can build a
	/// background.
	/// </summary>
	internal Bitmap bitmapTile;

	private int _Band; //buf af羽化半径
	private Color _BackgroundColor; //羽化区背景色
	private FeatherBackgroundStyle _BackgroundStyle; //背景类型

	/// <summary>
	/// Fixed at construction. Every bitmap built here has this size, and FixPoints clamps expanded
	/// points to it.
	/// </summary>
	private int _Width; //图像宽
	private int _Height; //图像高
	private Brush _BackgroundBrush; 

	//set/get羽化区的buf带宽度
	public int Band 
	{
		get 
		{
			return _Band;	
		}
		set 
		{
			// Zero is accepted. The build loops then run no passes, the mask stays all black, and
			// the 255*i/Band division is never reached.
			if(value >= 0)
			{
				_Band = value;	
			}
			else
			{
				throw new PhotoControllerException("The feather band must be larger than zero.");
			}
		}
	}

	//set/get羽化区背景颜色
	public Color BackgroundColor
	{
		get
		{
			return _BackgroundColor;	
		}
		set
		{
			_BackgroundColor = value;
			// Rebuilds the background immediately using the style in effect now, so set
			// BackgroundStyle before this.
			createBackground();
		}
	}

	//set/get羽化区背景笔刷
	public Brush BackgroundBrush
	{
		get
		{
			// Throws instead of returning null. createBackground reads through this getter, so
			// building a UseBrush background with no brush set throws ArgumentNullException.
			if(_BackgroundBrush == null)
			{
				throw new ArgumentNullException("BackgroundBrush","FeatherBuilder.BackgroundBrush is null!");
			}
			else
			{
				return _BackgroundBrush;	
			}
		}
		set
		{
			if(value != null)
			{
				_BackgroundBrush = value;
				createBackground();
			}
			else
			{
				throw new ArgumentNullException("BackgroundBrush","FeatherBuilder.BackgroundBrush is null!");
			}
		}
	}

	//set/get羽化区背景类型
	public FeatherBackgroundStyle BackgroundStyle
	{
		get
		{
			return _BackgroundStyle;	
		}
		set
		{
			// Only stores the style; the background bitmap is not redrawn until the color, brush
			// or tile is set again.
			_BackgroundStyle = value;
		}
	}
	
	public int Width
	{
		get
		{
			return _Width;	
		}
	}

	public int Height
	{
		get
		{
			return _Height;	
		}
	}
	
	/// <summary>FeatherBuilder构造函数</summary>
	/// <param name="width">宽</param>
	/// <param name="height">高</param>
	public FeatherBuilder(int width,int height)
	{
		// Width and height are assigned before BackgroundColor because that setter immediately
		// builds a background of this size. At that moment _BackgroundStyle still holds its
		// default enum value, since it is assigned afterwards.
		_Width = width;
		_Height = height;
		
		BackgroundColor = Color.Black;
		// A band of 16 gives 16 gray steps, from 15 up to 255.
		_Band = 16;
		_BackgroundStyle = FeatherBackgroundStyle.UseColor;
	}

	public void Dispose()
	{
		// Each bitmap is disposed and then nulled, so a second Dispose finds nothing left to
		// release.
		if(bitmapBackground != null)
		{
			bitmapBackground.Dispose();
			bitmapBackground = null;
		}
		
		if(bitmapMask != null)
		{
			bitmapMask.Dispose();
			bitmapMask = null;
		}
		if(bitmapTile != null)
		{
			bitmapTile.Dispose();
			bitmapTile = null;
		}
	}

	//create bitmapMask
	private void createMask()
	{
		if(bitmapMask != null)
		{
			bitmapMask.Dispose();
			bitmapMask = null;
		}
		
		// The mask is 32bpp ARGB at the builder's size. The old mask is disposed first so that
		// repeated builds do not keep earlier bitmaps alive.
		bitmapMask = new Bitmap(Width,Height,PixelFormat.Format32bppArgb);
	}

	//create background bitmap
	private void createBackground()
	{
		if(bitmapBackground != null)
		{
			bitmapBackground.Dispose();
			bitmapBackground = null;
		}
		bitmapBackground = new Bitmap(Width,Height,PixelFormat.Format32bppArgb);
		
		// UseColor fills with a solid brush of BackgroundColor, UseBrush fills with
		// BackgroundBrush and UseBitmap tiles bitmapTile; any other value throws.
		switch(BackgroundStyle)
		{
			case FeatherBackgroundStyle.UseColor:
			{
				Graphics gbg = Graphics.FromImage(bitmapBackground);
				SolidBrush srb = new SolidBrush(BackgroundColor);
				gbg.FillRectangle(srb,0,0,bitmapBackground.Width,bitmapBackground.Height);
				srb.Dispose();
				gbg.Dispose();
				break;
			}
			case FeatherBackgroundStyle.UseBrush:
			{
				Graphics gbg = Graphics.FromImage(bitmapBackground);
				gbg.FillRectangle(BackgroundBrush,0,0,bitmapBackground.Width,bitmapBackground.Height);
				gbg.Dispose();
				break;
			}
			case FeatherBackgroundStyle.UseBitmap:
			{
				// UseBitmap needs LoadTileBitmap to have run first.
				if(bitmapTile == null)
				{
					throw new PhotoControllerException("BitmapTile is not initialized");	
				}
				else
				{
					Graphics	gbg = Graphics.FromImage(bitmapBackground);
					int x=0,y=0;
					// Tiles are drawn from the top-left in steps of the tile size. The last row
					// and column extend past the edge and are clipped by the bitmap.
					for(y=0;y <bitmapBackground.Height; y += bitmapTile.Height)
					{
						for(x=0;x<bitmapBackground.Width; x += bitmapTile.Width)
						{
							gbg.DrawImage(bitmapTile,x,y);
						}
					}
					if(y <bitmapBackground.Height && x <bitmapBackground.Width)
					{
						gbg.DrawImage(bitmapTile,x,y);	
					}
					
					gbg.Dispose();
				}
				break;
			}
			default:
			{
				throw new PhotoControllerException("Unknown FeatherBackgroundStyle");
			}
		}
	}

	/// <summary>加载平铺背景</summary>
	/// <param name="filename">背景文件的路径</param>
	public void LoadTileBitmap(String filename)
	{
		if(bitmapTile != null)
		{
			bitmapTile.Dispose();
			bitmapTile = null;
		}
		
		// The message is built from the name as given, before the fallback below changes filename,
		// so it shows what the caller passed.
		string exceptionText = "Cannot find the specified file "+filename;
		
		if(!File.Exists(filename))
		{
			// A name not found as given is retried relative to the current directory, joined with
			// a backslash.
			filename = Directory.GetCurrentDirectory()+"\\"+filename;
			if(!File.Exists(filename))
			{
				throw new PhotoControllerException(exceptionText);
			}
		}
		
		
		bitmapTile = new Bitmap(filename);
		// createBackground runs under the current style. With any style other than UseBitmap, the
		// loaded tile is kept but not drawn yet.
		createBackground();
	}
	
	/// <summary>加载平铺背景</summary>
	/// <param name="bitmap">背景Bitmap对象</param>
	public void LoadTileBitmap(Bitmap bitmap)
	{
		if(bitmapTile != null)
		{
			bitmapTile.Dispose();
			bitmapTile = null;
		}
		
		// new Bitmap(bitmap) makes a separate copy, so the caller keeps ownership of its own
		// bitmap.
		bitmapTile = new Bitmap(bitmap);
		createBackground();
	}

	/// <summary>
	/// 生成用于描绘羽化区的引用点集合，点集被向外扩张了长度factor
	/// 用于构建有层次的羽化区，即羽化区域颜色较浅的点集
	/// </summary>
	private Point[] FixPoints(Point[] points,int factor)
	{
		// points must be non-empty, since points[0] seeds the bounds. Each point is pushed away
		// from the centre of the bounding box by factor on both axes according to its quadrant,
		// then clamped to 0..Width or 0..Height.
		Point[] tmp = new Point[points.Length];
		
		int Max_X,Min_X;
		Max_X = Min_X = points[0].X;
		
		int Max_Y,Min_Y;
		Max_Y = Min_Y = points[0].Y;
		
		for(int i=1;i<points.Length;i++)
		{
			if(points[i].X > Max_X)
				Max_X = points[i].X;
			
			if(points[i].X < Min_X)
				Min_X = points[i].X;
			
			if(points[i].Y > Max_Y)
				Max_Y = points[i].Y;
			
			if(points[i].Y < Min_Y)
				Min_Y = points[i].Y;

		}

		// For example, the square (10,10),(50,10),(50,40),(10,40) with factor 3 has centre
		// (30,25), and its corners move to (7,7),(53,7),(53,43),(7,43).
		int X_Middle = (Max_X-Min_X)/2+Min_X;
		int Y_Middle = (Max_Y-Min_Y)/2+Min_Y;
		
		for(int i=0;i<points.Length;i++)
		{
			// Points exactly on a centre line have no case of their own. A point right of centre
			// with Y on the line, or with X on the line and below centre, reaches the last branch
			// and moves down-right.
			if(points[i].X <= X_Middle && points[i].Y <= Y_Middle)
			{
				tmp[i] = new Point(
					Math.Max(points[i].X - factor,0),
					Math.Max(points[i].Y - factor,0));
			}
			else if(points[i].X > X_Middle && points[i].Y < Y_Middle)
			{
				tmp[i] = new Point(
					Math.Min(points[i].X + factor,_Width),
					Math.Max(points[i].Y - factor,0));
			}
			else if(points[i].X < X_Middle && points[i].Y > Y_Middle)
			{
				tmp[i] = new Point(
					Math.Max(points[i].X - factor,0),
					Math.Min(points[i].Y + factor,_Height));
			}
			else
			{
				tmp[i] = new Point(
					Math.Min(points[i].X + factor,_Width),
					Math.Min(points[i].Y + factor,_Height));
			}
		}
		
		return tmp;
	}

	/// <summary>重载函数，操作对象为浮点型</summary>
	private PointF[] FixPoints(PointF[] points, int factor)
	{
		// Applies the same quadrant rule in float. Math.Max and Math.Min resolve to their float
		// overloads, so no rounding happens.
		PointF[] tmp = new PointF[points.Length];
		
		float Max_X, Min_X;
		Max_X = Min_X = points[0].X;
		
		float Max_Y,Min_Y;
		Max_Y = Min_Y = points[0].Y;
		
		for(int i=1;i<points.Length;i++)
		{
			if(points[i].X > Max_X)
				Max_X = points[i].X;
			
			if(points[i].X < Min_X)
				Min_X = points[i].X;
			
			if(points[i].Y > Max_Y)
				Max_Y = points[i].Y;
			
			if(points[i].Y < Min_Y)
				Min_Y = points[i].Y;

		}

		float X_Middle = (Max_X - Min_X)/2 + Min_X;
		float Y_Middle = (Max_Y - Min_Y)/2 + Min_Y;
		
		for(int i=0; i < points.Length; i++)
		{
			if(points[i].X <= X_Middle && points[i].Y <= Y_Middle)
			{
				tmp[i] = new PointF(
					Math.Max(points[i].X - factor, 0),
					Math.Max(points[i].Y - factor, 0));
			}
			else if(points[i].X > X_Middle && points[i].Y < Y_Middle)
			{
				tmp[i] = new PointF(
					Math.Min(points[i].X + factor, _Width),
					Math.Max(points[i].Y - factor, 0));
			}
			else if(points[i].X < X_Middle && points[i].Y > Y_Middle)
			{
				tmp[i] = new PointF(
					Math.Max(points[i].X - factor, 0),
					Math.Min(points[i].Y + factor, _Height));
			}
			else
			{
				tmp[i] = new PointF(
					Math.Min(points[i].X + factor, _Width),
					Math.Min(points[i].Y + factor, _Height));
			}
		}
		
		return tmp;
	}

	/// <summary>以自由曲线为基础形状构造羽化区</summary>
	/// <param name="pt">引用点集，端点在其中扮演特殊角色(参照GDI+)，必须包括</param>
	public void BuildClosedCurveMask(Point[] pt)
	{
		// Uses alternate fill and a tension of 0.5 by default.
		this.BuildClosedCurveMask(pt,FillMode.Alternate,0.5f);
	}

	/// <summary>浮点版本</summary>
	public void BuildClosedCurveMask(PointF[] pt)
	{
		this.BuildClosedCurveMask(pt,FillMode.Alternate,0.5f);
	}

	/// <summary>以自由曲线为基础形状构造羽化区</summary>
	/// <param name="pt">引用点集，端点在其中扮演特殊角色(参照GDI+)</param>
	/// <param name="fillmode">曲线填充模式</param>
	public void BuildClosedCurveMask(Point[] pt,FillMode fillmode)
	{
		this.BuildClosedCurveMask(pt,fillmode,0.5f);
	}

	/// <summary>浮点版本</summary>
	public void BuildClosedCurveMask(PointF[] pt,FillMode fillmode)
	{
		this.BuildClosedCurveMask(pt,fillmode,0.5f);
	}

	/// <summary>以自由曲线为基础形状构造羽化区</summary>
	/// <param name="pt">引用点集，端点在其中扮演特殊角色(参照GDI+)</param>
	/// <param name="fillmode">曲线填充模式</param>
	/// <param name="tension">曲线张力因子，较大值导致凸起越明显，最大为1.0</param>
	/// <remarks>该方法用于创建线性羽化区，实际上完整的羽化过程是从内到外的明度羽化，区域内部的颜色逐渐变深</remarks>
	public void BuildClosedCurveMask(Point[] pt,FillMode fillmode,float tension)
	{
		createMask();
		int col;
		Graphics g = Graphics.FromImage(bitmapMask);
		
		// Everything outside the largest ring stays black.
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		Point[] ptTemp;
		int factor;

		// Pass i draws gray 255*i/Band over a copy grown by Band−i, so later fills, smaller and
		// brighter, cover the middle of earlier ones. With Band 4 the grays are 63, 127, 191 and
		// 255 at growths 3, 2, 1 and 0.
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;

			// At growth 0 the original points are drawn, skipping FixPoints.
			if(factor != 0)
			{
				ptTemp = FixPoints(pt,factor);
				g.FillClosedCurve(br,ptTemp,fillmode,tension);
			}
			else
			{
				g.FillClosedCurve(br,pt,fillmode,tension);
			}
			br.Dispose();
		}
		g.Dispose();
	}

	/// <summary>浮点版本</summary>
	public void BuildClosedCurveMask(PointF[] pt,FillMode fillmode,float tension)
	{
		// Runs the same passes as the integer version, on PointF data.
		createMask();
		int col;
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		PointF[] ptTemp;
		int factor;
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;
			if(factor != 0)
			{
				ptTemp = FixPoints(pt,factor);
				g.FillClosedCurve(br,ptTemp,fillmode,tension);
			}
			else
			{
				g.FillClosedCurve(br,pt,fillmode,tension);
			}
			br.Dispose();
		}
		g.Dispose();
	}

	/// <summary>构建椭圆型羽化区域</summary>
	/// <param name="rect">椭圆的外接矩形范围</param>
	public void BuildEllipseMask(Rectangle rect)
	{
		BuildEllipseMask(rect.X,rect.Y,rect.Width,rect.Height);
	}

	/// <summary>构建椭圆型羽化区域</summary>
	/// <param name="rectf">椭圆的外接矩形范围</param>
	public void BuildEllipseMask(RectangleF rectf)
	{
		BuildEllipseMask(rectf.X,rectf.Y,rectf.Width,rectf.Height );
	}

	/// <summary>构建椭圆型羽化区域</summary>
	/// <param name="x">椭圆的外接矩形左上角x坐标</param>
	/// <param name="y">椭圆的外接矩形左上角y坐标</param>
	/// <param name="width">椭圆的外接矩形的宽</param>
	/// <param name="height">椭圆的外接矩形的高</param>
	public void BuildEllipseMask(int x,int y,int width,int height)
	{
		createMask();
		
		int col;
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		Rectangle ellipseRect;
		int factor;
		
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;
			if(factor != 0)
			{
				// Unlike the point-based masks, the ellipse box grows by factor on every side with
				// no clamping. Outer rings may run off the bitmap and are clipped there.
				ellipseRect = new Rectangle(x-factor,y-factor,width + 2*factor,height + 2*factor);
				g.FillEllipse(br,ellipseRect);
			}
			else
			{
				g.FillEllipse(br,x,y,width,height);
			}
			br.Dispose();
		}
		
		g.Dispose();
	}

	/// <summary>构建椭圆型羽化区域</summary>
	public void BuildEllipseMask(float x,float y,float width,float height)
	{
		createMask();
		int col;
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		RectangleF ellipseRect;
		int factor;
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;
			if(factor != 0)
			{
				ellipseRect = new RectangleF(x-factor,y-factor,width + 2*factor,height + 2*factor);
				g.FillEllipse(br,ellipseRect);
			}
			else
			{
				g.FillEllipse(br,x,y,width,height);
			}
			br.Dispose();
		}
		g.Dispose();
	}

	/// <summary>通过GraphicsPath对象，构建区域</summary>
	public void BuildPathMask(GraphicsPath path)
	{
		if(path != null)
		{
			createMask();
			int col;
			Graphics g = Graphics.FromImage(bitmapMask);
			g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
			// This changes the caller's path: it is switched to winding fill and all its figures
			// are closed before the passes.
			path.FillMode = FillMode.Winding;
			path.CloseAllFigures();
			Brush br;
			PointF[] pts;
			int factor;
			GraphicsPath tpath;

			for(int i=1;i<=_Band;i++)
			{
				col = 255*i/Band;
				br = new SolidBrush(Color.FromArgb(col,col,col));
				factor = Band - i;
				if(factor != 0)
				{
					// The grown path reuses the original PathTypes, so each moved point keeps its
					// line or curve role.
					pts = FixPoints(path.PathPoints,factor);
					tpath = new GraphicsPath(pts,path.PathTypes,FillMode.Winding);
					tpath.CloseAllFigures();
					g.FillPath(br,tpath);
					tpath.Dispose();
				}
				else
				{
					g.FillPath(br,path);
				}
				br.Dispose();
			}
			
			g.Dispose();
		}
		else
		{
			// A null path throws before any mask work is done, so the previous mask is left in
			// place.
			throw new ArgumentNullException("path","The specified GraphicsPath is null!");
		}
	}

	/// <summary>构建多边形羽化区</summary>
	/// <param name="points">构成多边形的顶点</param>
	public void BuildPolygonMask(Point[] points)
	{
		BuildPolygonMask(points,FillMode.Alternate);
	}

	/// <summary>浮点版本</summary>
	public void BuildPolygonMask(PointF[] points)
	{
		BuildPolygonMask(points,FillMode.Alternate);
	}

	/// <summary>构建多边形羽化区</summary>
	/// <param name="points">构成多边形的顶点</param>
	/// <param name="fillmode">填充模式</param>
	public void BuildPolygonMask(Point[] points,FillMode fillmode)
	{
		createMask();
		int col;
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		Point[] pts;
		int factor;
		
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;
			
			if(factor != 0)
			{
				// Grown rings are filled as closed curves through the moved vertices, and only the
				// final pass fills the exact polygon, so the outer rings have rounded corners.
				pts = FixPoints(points,factor);
				g.FillClosedCurve(br,pts,fillmode);
			}
			else
			{
				g.FillPolygon(br,points,fillmode);
			}
			br.Dispose();
		}
		
		g.Dispose();
	}

	/// <summary>浮点版本</summary>
	public void BuildPolygonMask(PointF[] points,FillMode fillmode)
	{
		createMask();
		int col;
		
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		PointF[] pts;
		int factor;
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			
			factor = Band - i;
			if(factor != 0)
			{
				pts = FixPoints(points,factor);
				g.FillClosedCurve(br,pts,fillmode);
			}
			else
			{
				g.FillPolygon(br,points,fillmode);
			}
			br.Dispose();
		}
		
		g.Dispose();
	}
	
	/// <summary>构建矩形羽化区</summary>
	/// <param name="rect">矩形范围</param>
	public void BuildRectangleMask(Rectangle rect)
	{
		BuildRectangleMask(rect.X,rect.Y,rect.Width,rect.Height);
	}

	/// <summary>构建矩形羽化区</summary>
	/// <param name="rectf">矩形范围</param>
	public void BuildRectangleMask(RectangleF rectf)
	{
		BuildRectangleMask(rectf.X,rectf.Y,rectf.Width,rectf.Height);
	}

	/// <summary>构建矩形羽化区</summary>
	/// <param name="x">矩形左上角x坐标</param>
	/// <param name="y">矩形左上角y坐标</param>
	/// <param name="width">矩形的宽</param>
	/// <param name="height">矩形的高</param>
	public void BuildRectangleMask(int x,int y,int width,int height)
	{
		createMask();
		int col;
		
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		Rectangle rectTmp;
		int factor;
		
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;
			
			if(factor != 0)
			{
				// The rectangle grows by factor on each side; for example (10,10,20,20) at factor
				// 3 becomes (7,7,26,26). There is no clamping, so edges past the bitmap are
				// clipped.
				rectTmp = new Rectangle(x-factor, y-factor, width + 2*factor, height + 2*factor);
				g.FillRectangle(br,rectTmp);
			}
			else
			{
				g.FillRectangle(br,x,y,width,height);
			}
			br.Dispose();
		}
		
		g.Dispose();
	}

	/// <summary>构建矩形羽化区</summary>
	public void BuildRectangleMask(float x,float y,float width,float height)
	{
		createMask();
		int col;
		
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		RectangleF rectTmp;
		int factor;
		
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;
			
			if(factor != 0)
			{
				rectTmp = new RectangleF(x - factor,y - factor,width + 2*factor,height + 2*factor);
				g.FillRectangle(br,rectTmp);	
			}
			else
			{
				g.FillRectangle(br,x,y,width,height);
			}
			br.Dispose();
		}
		
		g.Dispose();
	}
	
	/// <summary>构建多个矩形羽化区</summary>
	/// <param name="rects">矩形集</param>
	public void BuildRectanglesMask(Rectangle[] rects)
	{
		createMask();
		int col;
		
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		
		int factor;
		// Allocated once and refilled on each pass, since only the grown sizes change.
		Rectangle[] rectTmp = new Rectangle[rects.Length];
		
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;
			
			if(factor != 0)
			{
				for(int j=0;j<rects.Length;j++)
				{
					rectTmp[j] = new Rectangle(rects[j].X - factor,rects[j].Y - factor,
						rects[j].Width + 2*factor,rects[j].Height + 2*factor);
				}
				// All rectangles share one gray on each pass, so overlapping rings merge rather
				// than stack.
				g.FillRectangles(br,rectTmp);
				
			}
			else
			{
				g.FillRectangles(br,rects);
			}
			br.Dispose();
		}
		
		g.Dispose();
	}

	/// <summary>构建多个矩形羽化区</summary>
	/// <param name="rects">浮点矩形集</param>
	public void BuildRectanglesMask(RectangleF[] rects)
	{
		createMask();
		int col;
		
		Graphics g = Graphics.FromImage(bitmapMask);
		g.FillRectangle(Brushes.Black,new Rectangle(0,0,bitmapMask.Width,bitmapMask.Height));
		Brush br;
		
		int factor;
		RectangleF[] rectTmp = new RectangleF[rects.Length];
		
		for(int i=1;i<=_Band;i++)
		{
			col = 255*i/Band;
			br = new SolidBrush(Color.FromArgb(col,col,col));
			factor = Band - i;
			if(factor != 0)
			{
				for(int j=0;j<rects.Length;j++)
				{
					rectTmp[j] = new RectangleF(rects[j].X - factor,rects[j].Y - factor,
						rects[j].Width + 2*factor,rects[j].Height + 2*factor);
				}
				g.FillRectangles(br,rectTmp);
			}
			else
			{
				g.FillRectangles(br,rects);
			}
			br.Dispose();
		}
		
		g.Dispose();
	}
}
}
