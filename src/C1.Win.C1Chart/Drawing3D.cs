/*
 * Builds and hit-tests the flat pieces that make up 3D pie slices and 3D plot faces.
 * PieSliceLayout takes a slice's angles, normalizes them and, through CreateElements, yields up to
 * three ChartElement faces. Each face's sortKey is the sine of an angle, so sorting with CompareTo
 * puts faces nearer the bottom of the ellipse later in the list. Each element draws itself with
 * the pen and brush its creator assigned and reports its distance to a point. The two ArrayList
 * collections scan those distances in HitTest to find the nearest series and point index within a
 * limit.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// A ChartElement is a shape drawn with points in the plot area.
	/// </summary>
	internal abstract class ChartElement : System.IComparable
	{
		/// <summary>
		/// Key used to sort the elements.
		/// </summary>
		internal double sortKey;

		#region IComparable Members
		/// <summary>
		/// Orders by sortKey ascending, so sorting puts lower keys first; obj must be a
		/// ChartElement or the cast or field access throws.
		/// </summary>
		public int CompareTo(object obj)
		{
			ChartElement	val = (ChartElement)obj;
			if (sortKey > val.sortKey) return 1;
			if (sortKey < val.sortKey) return -1;
			return 0;
		}
		#endregion

		#region Members
		/// <summary>
		/// Corresponding series index. 
		/// </summary>
		internal int anchorX = -1;
		/// <summary>
		/// Corresponding point index. 
		/// </summary>
		internal int anchorY = -1;

		/// <summary>
		/// Draws himself.
		/// </summary>
		/// <param name="g"></param>
		public virtual void Draw(Graphics g)
		{ }

		internal Pen pen = null;
		internal Brush brush = null;
		
		virtual public double Distance(float x, float y) { return double.MaxValue; }
		
		/// <summary>
		/// Point.Empty marks an element built without indices (both still -1); otherwise X carries
		/// the series index and Y the point index.
		/// </summary>
		public Point GetAnchorPoint()
		{ 
			return (anchorX == -1 && anchorY == -1) ? Point.Empty : new Point(anchorX, anchorY); 
		}
		#endregion

		virtual public PointF[] GetPointsOfPoly()
		{
			return null;
		}
	}

	/// <summary>
	/// Outer curved wall of a 3D slice: the band between the arc on bounds and the same arc moved
	/// down by height.
	/// </summary>
	internal class PieSliceElement : ChartElement
		{
			internal RectangleF	bounds;
			float				fromPie;
			float				sweep;
			float				height;
				
			internal PieSliceElement(int seriesIndex, int pointIndex, RectangleF r, float st, float sw, float y) 
			{ 
				this.anchorX = seriesIndex; 
				this.anchorY = pointIndex;
				
				bounds = r; 
				fromPie = st;
				sweep = sw;   
				height = y; 
			}

			public override void Draw(Graphics g)
			{
				GraphicsPath gp		= new GraphicsPath();
				RectangleF r		= bounds;
				
				gp.AddArc(r, fromPie, sweep);

				r.Offset(0, height);
				// Reversing the top arc makes the path end at that arc's start, so the lower arc
				// added next joins it with a vertical edge, and CloseFigure adds the other edge,
				// giving one band outline.
				gp.Reverse();
				gp.AddArc(r, fromPie, sweep);
				gp.CloseFigure();

				if (brush != null)
					g.FillPath(brush, gp);
				if (pen != null)
					g.DrawPath(pen, gp);
				
				gp.Dispose();
			}

			/// <summary>
			/// Distance as seen from the front: left of the end-angle rim point or right of the
			/// start-angle rim point it measures to the vertical edge there. In between it finds
			/// the lower half of the ellipse at x and measures vertically to the band from that y
			/// down to y+height, giving 0 inside the band.
			/// </summary>
			public override double Distance(float x, float y)
			{
				// -> das ist eine ELLIPSE
				double	d = double.MaxValue;

				PointF a1 = PieSliceLayout.GetPointOnEllipse(bounds, fromPie);
				float endDegree = fromPie + sweep;
				if (endDegree > 360)
					endDegree -= 360;
				PointF a2 = PieSliceLayout.GetPointOnEllipse(bounds, endDegree);

				if (x < a2.X)
					d = AxisMath.PointSegmentDistance(a2.X, a2.Y, a2.X, a2.Y + height, x, y);
				else
				if (x > a1.X)
					d = AxisMath.PointSegmentDistance(a1.X, a1.Y, a1.X, a1.Y + height, x, y);
				else
				{
					float mit	= bounds.Width * 0.5f;
					float mity	= bounds.Height * 0.5f;
					float a		= bounds.X + mit;
					float b		= bounds.Y + mity;

					float xp		= x - a;
					// y of the lower ellipse half at x: for bounds 0,0,100,50 and x=50, xp=0 gives
					// 25+25·1 = 50.
					float center	= (float)(b + mity * Math.Sqrt(1 - xp * xp/(mit * mit)));
					
					if (y < center)
						d = center - y;
					else 
					if (y > center + height)
						d = y - (center + height);
					else
						d = 0;
				}
				
				return d;
			}

			/// <summary>
			/// Outline as one polygon: the arc points after the first, in order along the top, then
			/// the same points moved down by height in reverse. With n arc points the array has
			/// 2n-2 entries, and the second loop writes indices 2n-3 down to n-1.
			/// </summary>
			public override PointF[] GetPointsOfPoly()
			{
				int cx = AxisMath.FloatToInt(this.bounds.X + this.bounds.Width * 0.5f);
				int cy = AxisMath.FloatToInt(this.bounds.Y + this.bounds.Height * 0.5f);
				int rx = AxisMath.FloatToInt(this.bounds.Width * 0.5f);
				int ry = AxisMath.FloatToInt(this.bounds.Height * 0.5f);
				int startDegree = AxisMath.FloatToInt(this.fromPie);
				int endDegree = AxisMath.FloatToInt(this.fromPie + this.sweep);

				Point[] points = AxisMath.CreateArcPointsEllipse(new Point(cx, cy), startDegree, endDegree, rx, ry);
				PointF[] url = (PointF[])Array.CreateInstance(typeof(PointF), 2*points.Length-2);
				for (int i = 1; i < points.Length; i++)
				{
					url[i-1].X = points[i].X;
					url[i-1].Y = points[i].Y;
				}

				for (int i = 1; i < points.Length; i++)
				{
					url[url.Length-i].X = points[i].X;
					url[url.Length-i].Y = points[i].Y + this.height;
				}
				return url;
			}
		}

	/// <summary>
	/// Very little and simple class to perform painters of a polygon of an Elipse
	/// </summary>
	internal class PieSliceLayout
	{
		internal float	startAngle, sweepAngle;
		internal Rectangle bounds;
		internal RectangleF boundsF;
		internal Pen pen;
		internal Brush brush;
		private SolidBrush solidBrush;

		internal int sliceIndex;
		internal int pointCount;

		private double	offset, SineStart, SineEnd;

		/// <summary>
		/// Only a SolidBrush's color can be changed; RestoreFillColor puts back the color seen at
		/// construction.
		/// </summary>
		internal void SetFillColor(Color color)
		{
			if (solidBrush != null) 
				solidBrush.Color = color;
		}

		internal void RestoreFillColor()
		{
			if (solidBrush != null)
				solidBrush.Color = originalColor;
		}
	
		internal Color originalColor = Color.Empty;

		internal PieSliceLayout(int s, int pnt, Pen p, Brush br, Rectangle r, float st, float sw)
		{
			sliceIndex = s;
			pointCount = pnt;
			pen = p;
			brush = br;			

			solidBrush = brush as SolidBrush;
			if (solidBrush != null)
				originalColor = solidBrush.Color;
							

			startAngle = st;
			sweepAngle = sw;
			bounds = r;
			offset = 0;

			// A negative sweep becomes the same range going forward, then the start is moved to
			// non-negative degrees: st=30, sw=-60 becomes start 330, sweep 60, end 390.
			if (this.sweepAngle < 0) 
			{
				this.startAngle = this.startAngle + sweepAngle;
				this.sweepAngle = -this.sweepAngle;
			}

			while (this.startAngle < 0) startAngle += 360;
			float endAngle = startAngle + sweepAngle;

			// offset is the wall's sort key. GDI+ angles run clockwise with y downward, so 90 is
			// the bottom of the ellipse. A range passing 270 (or 630 after wrapping) gives -1, and
			// one passing 90 or 450 gives 1; the 90 checks run last, so they win when both hold.
			if (startAngle <= 270 && endAngle >= 270) offset = -1;
			if (startAngle <= 630 && endAngle >= 630) offset = -1;
		
			if (startAngle <= 90 && endAngle >= 90) offset = 1;
			if (startAngle <= 450 && endAngle >= 450) offset = 1;
		    
			// Otherwise the key is the sine of the middle angle, e.g. 330..390 gives sin 360 = 0.
			if (offset == 0)
			{
				double a1 = startAngle + sweepAngle/2f;
				offset = (float)Math.Sin(a1 * AxisMath.DegreesToRadians);
			}
		
			// Sines of the two cut angles become the sort keys of the two cut faces.
			this.SineStart = (float)Math.Sin(startAngle * AxisMath.DegreesToRadians);
			this.SineEnd = (float)Math.Sin(endAngle * AxisMath.DegreesToRadians);
		}

		// computes the point on the ellipse of the boundrect at the given angle
		public static PointF GetPointOnEllipse(RectangleF rect, float _amp)
		{
			float a = (float)rect.Width / 2;
			float b = (float)rect.Height / 2;
            float radians = (float)(_amp * AxisMath.DegreesToRadians);
			// The parametric angle's tangent is a/b times the ray angle's tangent, so d locates
			// where a ray from the center at _amp degrees meets the ellipse.
			float c = a / b;
			double d = Math.Atan(c * Math.Tan(radians));

			// Math.Atan only returns -90..90 degrees, so ray angles past 90 up to 270 are turned
			// by 180: 180 gives tan 0, d=π, the left end (center.X-a, center.Y).
			if (radians > Math.PI/2 && radians <= 1.5 * Math.PI)
				d += Math.PI; // 180 Degrees

			PointF center = new PointF((float)rect.X + a, (float)rect.Y + b);
			PointF coord = new PointF(center.X + a * (float)Math.Cos(d),
				center.Y + b * (float)Math.Sin(d));

			return coord;
		}

		/// <summary>
		/// Creates the side faces of the 3D slice: the two cut faces and the outer wall.
		/// The sort keys put the faces in front (sine near 1) last. The top is not included.
		/// </summary>
		internal ChartElement[] CreateElements(RectangleF r, float begin, float extend, float height)
		{
			// Slots 0 and 1 are the cut faces and stay null for a full circle (extend of 360 or
			// more). Their keys come from the constructor's angles, not from begin and extend.
			ChartElement[] elements = new ChartElement[3];
			PointF center = new PointF(r.X + r.Width / 2, r.Y + r.Height / 2);

			if (extend < 360)
			{
				float[] angles = new float[] { begin, begin + extend };
				double[] keys = new double[] { SineStart, SineEnd };
				for (int i = 0; i < 2; i++)
				{
					PointF edge = GetPointOnEllipse(r, angles[i] % 360);
					// Each cut face runs from the center to the rim point and down by height. Its
					// last point repeats the first, so PolygonElement.Distance also measures the
					// closing edge.
					PointF[] pts = new PointF[] { center, edge,
						new PointF(edge.X, edge.Y + height), new PointF(center.X, center.Y + height), center };
					elements[i] = new PolygonElement(sliceIndex, pointCount, pts);
					elements[i].sortKey = keys[i];
				}
			}

			elements[2] = new PieSliceElement(sliceIndex, pointCount, r, begin, extend, height);
			elements[2].sortKey = offset;

			for (int i = 0; i < elements.Length; i++)
			{
				if (elements[i] != null)
				{
					// All faces share the layout's pen and brush objects, so a color set through
					// SetFillColor shows on each of them.
					elements[i].pen = pen;
					elements[i].brush = brush;
				}
			}
			return elements;
		}
	}

	/// <summary>
	/// An ArrayList of ChartElements
	/// </summary>
	internal class ChartElementCollection : ArrayList
	{
		public ChartElement		this[int index]
		{
			get {return (ChartElement)base[index];}
		}

		public void AddElements(ChartElement[] val)
		{
			for (int i = 0; i < val.Length; ++i)
			{
				// Null entries, such as the missing cut faces of a full pie, are skipped.
				if (val[i] != null)
					Add(val[i]);
			}
		}

		/// <summary>
		/// maxVal is the starting limit; each element strictly closer lowers it, so the nearest
		/// element wins and on ties the earlier one stays. distance holds the value after
		/// AxisMath.DoubleToInt, and a result of 0 stops the scan. With nothing below the limit it
		/// returns false and every output is -1.
		/// </summary>
		public bool HitTest(double x, double y, double maxVal, out int s_Index, out int p_index, out double distance)
		{
			bool		affected = false;

			s_Index = -1;
			p_index = -1;
			distance = -1;
			
			foreach(ChartElement d3d in this)
			{
				double val = d3d.Distance((float)x, (float)y);

				if (val < maxVal)
				{
					affected = true;
					maxVal = val;
					distance = AxisMath.DoubleToInt(val);

					s_Index = d3d.anchorX;
					p_index = d3d.anchorY;	
					if (distance == 0) 
						return affected;
				}
			}
			return affected;
		}
	}

	internal class PieSliceLayoutCollection : ArrayList
	{
		public	PieSliceLayout	this[int index]
		{
			get {return (PieSliceLayout)base[index];}
		}

	}

	internal class PolygonElement : ChartElement
	{
		internal PointF[]	points = null;

		internal PolygonElement(int seriesIndex, int pointIndex, PointF[] ps)
		{
			this.anchorX = seriesIndex;
			this.anchorY = pointIndex;
			this.points = ps;
		}

		/// <summary>
		/// Leaves both anchors at -1, so GetAnchorPoint returns Point.Empty.
		/// </summary>
		internal PolygonElement(PointF[] ps)
		{
			this.points = ps;
		}

		internal bool ContainsPoint(float x, float y)
		{
			// A null point array counts as not containing the point.
			return ((points != null) ? AxisMath.AllOnSameSide(points.Length, points, x, y) : false);
		}

		/// <summary>
		/// 0 when the point is inside; otherwise the smallest distance to the edges between
		/// consecutive points. The edge from last back to first is measured only if the array
		/// repeats its first point at the end.
		/// </summary>
		public override double Distance(float x, float y)
		{
			double res = double.MaxValue;

			if (ContainsPoint(x, y)) return 0;

			for (int i = 0; i < points.Length - 1; ++i)
			{
				double dist = AxisMath.PointSegmentDistance((double)points[i].X, 
					(double)points[i].Y, 
					(double)points[i + 1].X, 
					(double)points[i + 1].Y, 
					(double)x, 
					(double)y);

				if (dist < res) 
					res = dist;
			}

			return res;
		}

		public override void Draw(Graphics g)
		{
			if (brush != null)
				g.FillPolygon(brush, this.points);

			if (pen != null)
				g.DrawPolygon(pen, this.points);
		}

		public override PointF[] GetPointsOfPoly()
		{
			return this.points;
		}
	}

	internal class PolygonElementCollection : ArrayList
	{
		public	PolygonElement	this[int index]
		{
			get {return (PolygonElement)base[index];}
		}

		public PolygonElementCollection(){}
		public PolygonElementCollection(int capacity) : base (capacity) {}
		#region AddPolygons
		public void AddPolygons(PolygonElement[] val)
		{
			// Adds the entries as given, without the null filter of
			// ChartElementCollection.AddElements.
			base.AddRange(val);
		}
		#endregion

		/// <summary>
		/// Same scan as ChartElementCollection.HitTest, on integer coordinates with an integer
		/// distance.
		/// </summary>
		public bool HitTest(int x, int y, double maxVal, out int s_Index, out int p_index, out int distance)
		{
			bool		affected = false;

			s_Index = -1;
			p_index = -1;
			distance = -1;
			
			foreach (PolygonElement d3dS in this)
			{
				double val = d3dS.Distance(x, y);

				if (val < maxVal)
				{
					affected = true;
					maxVal = val;
					distance = AxisMath.DoubleToInt(val);

					s_Index = d3dS.anchorX;
					p_index = d3dS.anchorY;	
					if (distance == 0) 
						return affected;
				}
			}
			return affected;
		}
	}
}
