/*
 * Draws chart data point symbols (boxes, circles, triangles, diamonds, lines, crosses and stars)
 * with GDI+ at a given center point. Draw picks a shape routine from the current shape. Each
 * routine first calls init_image, which lazily creates the pens and brush and moves the center
 * through the optional transform. The routine then builds and caches the shape's offsets relative
 * to the center, shifts a copy of them to the center, and strokes, fills and outlines it. The
 * property setters dispose or clear whichever cached pens, brush and offsets depend on the value
 * that changed, so the next draw rebuilds them.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Defines various types of data series point symbols in various colors.
	/// </summary>
	internal class SymbolRenderer
	{
		#region private data members
		const float s_Sqrt2 = 1.4142135f;
		const float s_ReciprocalOfSqrt2 = 0.70710677f;
		const float s_Sqrt3 = 1.7320508f;
		const float s_ReciprocalOfSqrt3 = 0.57735026f;
		const float s_OneThird = 0.33333334f;

		/// <summary>
		/// Outline color; Color.Empty means no outline pen is created, and the draw routines then
		/// stroke with the plain pen instead.
		/// </summary>
		private Color m_color = Color.Empty;
		/// <summary>
		/// Holds a private clone of the caller's matrix, so the caller may dispose or change its
		/// own matrix without affecting this renderer.
		/// </summary>
		private Matrix m_transform;

		/// <summary>
		/// Shared by all constructors. No pen, brush or point cache is built here; init_image and
		/// the draw routines create them on first use.
		/// </summary>
		private void Initialize(SymbolShapeEnum type, Color color, int size, Matrix transform)
		{
			m_type = type;
			m_symbolcolor = color;
			m_size = size;
			m_boundsSize = size;
			if(transform == null)
				m_transform = null;
			else
				m_transform = transform.Clone();
		}

		/// <summary>
		/// Solid fill brush, created lazily from m_symbolcolor and disposed when FillColor changes.
		/// </summary>
		private Brush m_brush = null;
		/// <summary>
		/// Main stroke pen, created lazily. Its width depends on m_size, so the Size setter
		/// disposes it as well as FillColor.
		/// </summary>
		private Pen m_pen = null;
		private Pen m_outlinePen = null;
		private int m_outlineWidth = 1;
		/// <summary>
		/// Cached offsets of the shape's points from the symbol center, built on the first draw
		/// after Size, Shape or Transform changes. For circles and squares the second entry holds
		/// width and height rather than a corner.
		/// </summary>
		private Point[] m_relativePoints = null;
		#endregion private data members

		#region public constructors
		/// <summary>
		/// Creates a new instance of SymbolRenderer
		/// </summary>
		public SymbolRenderer()
		{
			Initialize(SymbolShapeEnum.None, Color.Black, 0, null);
		}

		/// <summary>
		/// Creates a new instance of SymbolRenderer
		/// </summary>
		/// <param name="type">Type of symbol from SymbolShapeEnum</param>
		/// <param name="color">Color of the symbol</param>
		/// <param name="size">Size of the symbol in pixels</param>
		public SymbolRenderer(SymbolShapeEnum type, Color color, int size)
		{
			Initialize(type, color, size, null);
		}

		/// <summary>
		/// Creates a new instance of SymbolRenderer
		/// </summary>
		/// <param name="type">Type of symbol from SymbolShapeEnum</param>
		/// <param name="color">Color of the symbol</param>
		/// <param name="size">Size of the symbol in pixels</param>
		/// <param name="transform">Transform matrix for symbol</param>
		public SymbolRenderer(SymbolShapeEnum type, Color color, int size, Matrix transform)
		{
			Initialize(type, color, size, transform);
		}
		#endregion public constructors

		#region public disposal method
		/// <summary>
		/// Dispose callback to release memory
		/// </summary>
		public void ReleaseResources()
		{
			// Each resource is nulled after disposal, so a later draw recreates the pens and
			// brush. The transform is not recreated and is lost.
			if(m_transform != null)
			{
				m_transform.Dispose();
				m_transform = null;
			}
			if(m_brush != null)
			{
				m_brush.Dispose();
				m_brush = null;
			}
			if(m_pen != null)
			{
				m_pen.Dispose();
				m_pen = null;
			}
			if(m_outlinePen != null)
			{
				m_outlinePen.Dispose();
				m_outlinePen = null;
			}
		}
		#endregion public disposal method

		#region Private member variables
		private Color m_symbolcolor;
		// these are the dimensions of the outer rectangle. The actual
		// symbol is supposed to fit into this rectangle.
		private int m_size;
		private SymbolShapeEnum m_type;
		// the following field is used internally. Initialized with
		// m_size, recomputed when the symbol points are created.
		private int m_boundsSize;
		#endregion Private member variables

		internal int ToPixelFloat(float x)
		{
			return AxisMath.FloatToInt(x);
		}

		internal int ToPixelDouble(double x)
		{
			return AxisMath.DoubleToInt(x);
		}

		#region Public Properties
		/// <summary>
		/// Color for the symbol
		/// </summary>
		public Color FillColor
		{
			get {return m_symbolcolor;}
			set
			{
				// Disposing both pen and brush only when the color really changes forces
				// init_image to rebuild them in the new color. Assigning the same color keeps the
				// cached objects.
				if (!m_symbolcolor.Equals(value))
				{
					if (m_brush != null)
					{
						m_brush.Dispose();
						m_brush = null;
					}
					if (m_pen != null)
					{
						m_pen.Dispose();
						m_pen = null;
					}
				}
				m_symbolcolor = value;
			}
		}

		/// <summary>
		/// If this is set to something other than Color.Empty, 
		/// an outline of the symbol will be drawn using the given color.
		/// </summary>
		public Color OutlineColor
		{
			get { return m_color; }
			set
			{
				// With no outline pen yet, only the field is stored, and init_image creates the
				// pen on the next draw if the color is not empty. An existing pen is disposed for
				// an empty color, otherwise it is recolored in place.
				if(!m_color.Equals(value) && m_outlinePen != null)
				{
					if(value.IsEmpty)
					{
						m_outlinePen.Dispose();
						m_outlinePen = null;
					}
					else
						m_outlinePen.Color = value;
				}
				m_color = value;
			}
		}

		/// <summary>
		/// If this is set to something other than Color.Empty, 
		/// an outline of the symbol will be drawn using the given width.
		/// </summary>
		public int OutlineWidth
		{
			get { return m_outlineWidth; }
			set
			{
				// An existing outline pen is resized in place. Draw may later lower this stored
				// value to the symbol size.
				if(m_outlineWidth != value && m_outlinePen != null)
					m_outlinePen.Width = value;
				m_outlineWidth = value;
			}
		}

		/// <summary>
		/// Size of the symbol in pixels
		/// </summary>
		public int Size
		{
			get {return m_size;}
			set
			{
				// A new size invalidates the cached offsets and the pen, whose width is derived
				// from the size. The brush does not depend on size and is kept.
				if(m_size != value)
				{
					m_relativePoints = null;
					if(m_pen != null)
					{
						m_pen.Dispose();
						m_pen = null;
					}
				}
				m_size = value;
				// Extent falls back to the plain size until the next draw recomputes the bounds
				// including half the pen width.
				m_boundsSize = m_size;
			}
		}

		/// <summary>
		/// Type of symbol from SymbolShapeEnum
		/// </summary>
		public SymbolShapeEnum Shape
		{
			get {return m_type;}
			set
			{
				// Triangle orientation and point layout differ by shape, so the cached offsets are
				// dropped whenever the shape changes.
				if(m_type != value)
					m_relativePoints = null;
				m_type = value;
			}
		}

		/// <summary>
		/// Transformation matrix for symbol
		/// </summary>
		public Matrix Transform
		{
			get {return m_transform;}
			set
			{
				if(value == null)
					m_transform = null;
				else
					m_transform = value.Clone();
				// The matrix moves only the center point in init_image; the cache is still cleared
				// so the offsets are rebuilt after any transform change.
				m_relativePoints = null;
			}
		}
		#endregion
	
		#region internal structures. Don't move these to public interfaces yet.
		/// <summary>
		/// Returns false only for the None shape, so callers draw nothing. The pen width is 1 below
		/// size 10, otherwise size / 10 with integer division, e.g. size 25 gives width 2. The
		/// point is passed by ref so the caller receives the transformed center.
		/// </summary>
		private bool init_image(ref PointF pt)
		{
			if(m_type == SymbolShapeEnum.None)
				return false;
			if(m_pen == null)
			{
				int w = 1;
				if(m_size >= 10)
					w = m_size / 10;
				m_pen = new Pen(m_symbolcolor, w);
			}
			if(m_brush == null)
				m_brush = new SolidBrush(m_symbolcolor);
			if (!m_color.IsEmpty && m_outlinePen == null)
			{
				m_outlinePen = new Pen(m_color, m_outlineWidth);
			}
			if(m_transform != null)
			{
				PointF[] p = new PointF[1] {pt};
				m_transform.TransformPoints(p);
				pt = p[0];
			}
			return true;
		}

		private Point[] transform_points(PointF pt)
		{
			// The cache is cloned so that adding the center never shifts the stored offsets.
			// Math.Round uses round-half-to-even, so a center at 2.5 lands on pixel 2.
			Point[] p = (Point[])m_relativePoints.Clone();
			for (int i=0; i<p.Length; i++)
			{
				p[i].X += (int)System.Math.Round(pt.X);
				p[i].Y += (int)System.Math.Round(pt.Y);
			}
			return p;
		}

		internal void DrawCircle(Graphics g, PointF pt, bool fill)
		{
            if (init_image(ref pt))
            {
                if (m_relativePoints == null)
                {
                    // create an auto-sized circle
                    int radius = (m_size + 1) >> 1;
                    m_relativePoints = new Point[2] { new Point(-radius, -radius), new Point(radius + radius, radius + radius) };
                    m_boundsSize = (radius * 2) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                int offsetX = (int)System.Math.Round(pt.X);
                int offsetY = (int)System.Math.Round(pt.Y);

                // When an outline is active, the plain stroke is skipped and the outline is drawn
                // after the fill, so the fill cannot cover it.
                if (m_outlinePen == null)
                {
                    g.DrawEllipse(
                        m_pen,
                        m_relativePoints[0].X + offsetX,
                        m_relativePoints[0].Y + offsetY,
                        m_relativePoints[1].X,
                        m_relativePoints[1].Y);
                }
                if (fill)
                {
                    g.FillEllipse(
                        m_brush,
                        m_relativePoints[0].X + offsetX,
                        m_relativePoints[0].Y + offsetY,
                        m_relativePoints[1].X,
                        m_relativePoints[1].Y);
                }
                if (m_outlinePen != null)
                {
                    // Outset alignment puts the outline outside the shape edge. Alignment is set
                    // back to Center afterwards because the same pen also strokes line symbols.
                    m_outlinePen.Alignment = PenAlignment.Outset;
                    g.DrawEllipse(
                        m_outlinePen,
                        m_relativePoints[0].X + offsetX,
                        m_relativePoints[0].Y + offsetY,
                        m_relativePoints[1].X,
                        m_relativePoints[1].Y);
                    m_outlinePen.Alignment = PenAlignment.Center;
                }
            }
		}

		internal void DrawSquare(Graphics g, PointF pt, bool fill)
		{
            if (init_image(ref pt))
            {
                if (m_relativePoints == null)
                {
                    // create an auto-sized square
                    int radius = (m_size + 1) >> 1;
                    // Same layout as the circle: the first point is the top-left corner and the
                    // second holds width and height, not a second corner.
                    m_relativePoints = new Point[2] { new Point(-radius, -radius), new Point(radius + radius, radius + radius) };
                    m_boundsSize = (radius * 2) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                int offsetX = (int)System.Math.Round(pt.X);
                int offsetY = (int)System.Math.Round(pt.Y);

                if (m_outlinePen == null)
                {
                    g.DrawRectangle(
                        m_pen,
                        m_relativePoints[0].X + offsetX,
                        m_relativePoints[0].Y + offsetY,
                        m_relativePoints[1].X,
                        m_relativePoints[1].Y);
                }
                if (fill)
                {
                    g.FillRectangle(
                        m_brush,
                        m_relativePoints[0].X + offsetX,
                        m_relativePoints[0].Y + offsetY,
                        m_relativePoints[1].X,
                        m_relativePoints[1].Y);
                }
                if (m_outlinePen != null)
                {
                    m_outlinePen.Alignment = PenAlignment.Outset;
                    g.DrawRectangle(
                        m_outlinePen,
                        m_relativePoints[0].X + offsetX,
                        m_relativePoints[0].Y + offsetY,
                        m_relativePoints[1].X,
                        m_relativePoints[1].Y);
                    m_outlinePen.Alignment = PenAlignment.Center;
                }
            }
		}

		internal void DrawDiamond(Graphics g, PointF pt, bool fill)
		{
            if (init_image(ref pt))
            {
                if (m_relativePoints == null)
                {
                    // create an auto-sized diamond
                    int radius = (m_size + 1) >> 1;
                    // The four vertices lie on the axes at distance radius, in order top, right,
                    // bottom, left, forming a closed polygon when drawn.
                    m_relativePoints = new Point[4] { new Point(0, -radius), new Point(radius, 0), new Point(0, radius), new Point(-radius, 0) };
                    m_boundsSize = (radius * 2) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                Point[] points = transform_points(pt);

                if (m_outlinePen == null)
                {
                    g.DrawPolygon(m_pen, points);
                }
                if (fill)
                {
                    g.FillPolygon(m_brush, points);
                }
                if (m_outlinePen != null)
                {
                    m_outlinePen.Alignment = PenAlignment.Outset;
                    g.DrawPolygon(m_outlinePen, points);
                    m_outlinePen.Alignment = PenAlignment.Center;
                }
            }
		}

		internal void DrawVerticalLine(Graphics g, PointF pt)
		{
            if (init_image(ref pt))
            {
                if (m_relativePoints == null)
                {
                    // create an auto-sized vertical line
                    int radius = (m_size + 1) >> 1;
                    m_relativePoints = new Point[2] { new Point(0, -radius), new Point(0, radius) };
                    m_boundsSize = (radius * 2) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                // Unlike circles and squares, polygon and line shapes go through transform_points
                // to turn offsets into absolute pixels.
                Point[] points = transform_points(pt);

                // With an outline, a widened outline stroke is drawn first, then the core line on
                // top. The order matters because the second stroke covers the middle of the first.
                if (m_outlinePen != null)
                {
                    DrawThickLines(g, points);
                    DrawCappedLines(g, points);
                }
                else
                {
                    g.DrawLines(m_pen, points);
                }
            }
		}
		internal void DrawHorizontalLine(Graphics g, PointF pt)
		{
            if (init_image(ref pt))
            {
                if (m_relativePoints == null)
                {
                    // create an auto-sized horizontal line
                    int radius = (m_size + 1) >> 1;
                    m_relativePoints = new Point[2] { new Point(-radius, 0), new Point(radius, 0) };
                    m_boundsSize = (radius * 2) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                Point[] points = transform_points(pt);

                if (m_outlinePen != null)
                {
                    DrawThickLines(g, points);
                    DrawCappedLines(g, points);
                }
                else
                {
                    g.DrawLines(m_pen, points);
                }
            }
		}

		internal void DrawCross(Graphics g, PointF pt)
		{
            if (init_image(ref pt))
            {
                if (m_relativePoints == null)
                {
                    // create an auto-sized X symbol
                    int radius = (m_size + 1) >> 1;
                    // Two segments: points 0-1 form the horizontal arm and points 2-3 the vertical
                    // arm; drawing code pairs them by these indices.
                    m_relativePoints = new Point[4] { new Point(-radius, 0), new Point(radius, 0), new Point(0, -radius), new Point(0, radius) };
                    m_boundsSize = (radius * 2) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                Point[] points = transform_points(pt);

                if (m_outlinePen != null)
                {
                    DrawThickLine(g, points[0], points[1]);
                    DrawThickLine(g, points[2], points[3]);

                    // Round caps make the core line's ends match the rounded ends of the outline
                    // stroke beneath. The caps are reset to Flat because the same pen draws the
                    // uncapped symbols.
                    m_pen.StartCap = m_pen.EndCap = LineCap.Round;
                    g.DrawLine(m_pen, points[0], points[1]);
                    g.DrawLine(m_pen, points[2], points[3]);
                    m_pen.StartCap = m_pen.EndCap = LineCap.Flat;
                }
                else
                {
                    g.DrawLine(m_pen, points[0], points[1]);
                    g.DrawLine(m_pen, points[2], points[3]);
                }
            }
		}
		internal void DrawDiagCross(Graphics g, PointF pt)
		{
            if (init_image(ref pt))
            {
                if (m_relativePoints == null)
                {
                    // create an auto-sized diagonal X symbol, scaled by 1/sqrt(2)
                    int radius = (int)(((m_size + 1) >> 1) * s_ReciprocalOfSqrt2);
                    m_relativePoints = new Point[4] { new Point(-radius, -radius), new Point(radius, radius), new Point(-radius, radius), new Point(radius, -radius) };
                    m_boundsSize = (radius * 2) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                Point[] points = transform_points(pt);

                if (m_outlinePen != null)
                {
                    DrawThickLine(g, points[0], points[1]);
                    DrawThickLine(g, points[2], points[3]);
                    m_pen.StartCap = m_pen.EndCap = LineCap.Round;
                    g.DrawLine(m_pen, points[0], points[1]);
                    g.DrawLine(m_pen, points[2], points[3]);
                    m_pen.StartCap = m_pen.EndCap = LineCap.Flat;
                }
                else
                {
                    g.DrawLine(m_pen, points[0], points[1]);
                    g.DrawLine(m_pen, points[2], points[3]);
                }
            }
		}

		internal void DrawStar(Graphics g, PointF pt)
		{
            if (init_image(ref pt))
            {
                if (m_relativePoints == null)
                {
                    // create an auto-sized star
                    int radius = (m_size + 1) >> 1;
                    // delta places the diagonal arm tips on the same circle as the straight arms.
                    // Points 0-3 repeat the upright cross and 4-7 add the two diagonals.
                    int delta = ToPixelFloat(radius * s_ReciprocalOfSqrt2);
                    m_relativePoints = new Point[8] { new Point(-radius, 0), 
						new Point(radius, 0), new Point(0, -radius), new Point(0, radius),
						new Point(-delta, -delta), new Point(delta, delta), 
						new Point(-delta, delta), new Point(delta, -delta)
					};
                    m_boundsSize = (radius * 2) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                Point[] points = transform_points(pt);

                if (m_outlinePen != null)
                {
                    DrawThickLine(g, points[0], points[1]);
                    DrawThickLine(g, points[2], points[3]);
                    DrawThickLine(g, points[4], points[5]);
                    DrawThickLine(g, points[6], points[7]);

                    m_pen.StartCap = m_pen.EndCap = LineCap.Round;
                    g.DrawLine(m_pen, points[0], points[1]);
                    g.DrawLine(m_pen, points[2], points[3]);
                    g.DrawLine(m_pen, points[4], points[5]);
                    g.DrawLine(m_pen, points[6], points[7]);
                    m_pen.StartCap = m_pen.EndCap = LineCap.Flat;
                }
                else
                {
                    g.DrawLine(m_pen, points[0], points[1]);
                    g.DrawLine(m_pen, points[2], points[3]);
                    g.DrawLine(m_pen, points[4], points[5]);
                    g.DrawLine(m_pen, points[6], points[7]);
                }
            }
		}

		internal void DrawTriangle(Graphics g, PointF loc, bool fill, bool inv)
		{
            if (init_image(ref loc))
            {
                if (m_relativePoints == null)
                {
                    // The triangle's centroid sits at the center: the apex is at (0, -2*radius1)
                    // and the base at y = radius1, with half-width radius2 = size / sqrt(3). The
                    // 0.5 is added before conversion.
                    int radius1 = ToPixelDouble(m_size * s_OneThird + 0.5);
                    int radius2 = ToPixelDouble(m_size * s_ReciprocalOfSqrt3 + 0.5);
                    // Negating radius1 mirrors the triangle vertically, so the apex points down.
                    // This is baked into the cache, which only Shape, Size or Transform changes
                    // clear.
                    if (inv)
                        radius1 = 0 - radius1;
                    m_relativePoints = new Point[3] {
					new Point(0, 0-(radius1+radius1)),
					new Point(radius2, radius1),
					new Point(-radius2, radius1) };

                    // The triangle's height is 3 * |radius1| (from -2*radius1 to radius1), so
                    // that, not the size, forms the bound.
                    m_boundsSize = (3 * System.Math.Abs(radius1)) + this.ToPixelFloat(m_pen.Width / 2f);
                }
                Point[] points = transform_points(loc);

                if (m_outlinePen == null)
                {
                    g.DrawPolygon(m_pen, points);
                }
                if (fill)
                {
                    g.FillPolygon(m_brush, points);
                }
                if (m_outlinePen != null)
                {
                    m_outlinePen.Alignment = PenAlignment.Outset;
                    g.DrawPolygon(m_outlinePen, points);
                    m_outlinePen.Alignment = PenAlignment.Center;
                }
            }
		}
		#endregion internal structures. Don't move these to public interfaces yet.

		/// <summary>
		/// Span of the most recently built symbol including half the pen width, or the plain size
		/// if no offsets have been built since Size was last set.
		/// </summary>
		internal int Extent
		{
			get { return m_boundsSize; }
		}

		/// <summary>
		/// Draws symbol with parameters set in constructor.
		/// </summary>
		/// <param name="g">Graphics to draw on</param>
		/// <param name="pt">Center point of symbol</param>
		public void Draw(Graphics g, PointF pt)
		{
			// The stored outline width is clamped permanently to the symbol size. For example,
			// size 5 with outline width 8 leaves 5, and the value stays 5 if the size later grows.
			if(m_outlineWidth > m_size)
				m_outlineWidth = m_size;
			// Dot and Circle share DrawCircle, Box and Square share DrawSquare, and the triangle
			// cases differ only in the fill and invert flags. Any shape not listed, like None,
			// draws nothing.
			switch(m_type)
			{
				case SymbolShapeEnum.None:
					break;
				case SymbolShapeEnum.Box:
					DrawSquare(g, pt, true);
					break;
				case SymbolShapeEnum.Dot:
					DrawCircle(g, pt, true);
					break;
				case SymbolShapeEnum.Circle:
					DrawCircle(g, pt, false);
					break;
				case SymbolShapeEnum.Tri:
					DrawTriangle(g, pt, true, false);
					break;
				case SymbolShapeEnum.InvertedTri:
					DrawTriangle(g, pt, true, true);
					break;
				case SymbolShapeEnum.OpenTri:
					DrawTriangle(g, pt, false, false);
					break;
				case SymbolShapeEnum.OpenInvertedTri:
					DrawTriangle(g, pt, false, true);
					break;
				case SymbolShapeEnum.Square:
					DrawSquare(g, pt, false);
					break;
				case SymbolShapeEnum.Star:
					DrawStar(g, pt);
					break;
				case SymbolShapeEnum.OpenDiamond:
					DrawDiamond(g, pt, false);
					break;
				case SymbolShapeEnum.Diamond:
					DrawDiamond(g, pt, true);
					break;
				case SymbolShapeEnum.VerticalLine:
					DrawVerticalLine(g, pt);
					break;
				case SymbolShapeEnum.HorizontalLine:
					DrawHorizontalLine(g, pt);
					break;
				case SymbolShapeEnum.Cross:
					DrawCross(g, pt);
					break;
				case SymbolShapeEnum.DiagCross:
					DrawDiagCross(g, pt);
					break;
			}
		}

		/// <summary>
		/// Draws symbol with parameters set in constructor.
		/// </summary>
		/// <param name="g">Graphics to draw on</param>
		/// <param name="pt">Center point of symbol in pixels</param>
		public void Draw(Graphics g, Point pt)
		{
			// The integer center is widened to PointF and follows the same transform and rounding
			// path as the float overload.
			PointF p = new PointF(pt.X, pt.Y);
			Draw(g, p);
		}

		internal void DrawThickLines(Graphics g, Point[] points)
		{
			// GDI+ doesn't support stroked lines, so a wider line is drawn with the
			// outline pen and the core line is drawn over it afterwards.
			float w = m_outlinePen.Width;
			m_outlinePen.StartCap = m_outlinePen.EndCap = LineCap.Round;
			// The outline stroke is the core pen width plus one outline width on each side, so
			// exactly that width shows around the core line. For a core width 2 and outline width
			// 1, the stroke is 4.
			m_outlinePen.Width = w + w + m_pen.Width;
			g.DrawLines(m_outlinePen, points);
			// Width and caps are restored because the outline pen is shared with the closed
			// shapes, which rely on its configured width and flat caps.
			m_outlinePen.Width = w;
			m_outlinePen.StartCap = m_outlinePen.EndCap = LineCap.Flat;
		}

		internal void DrawThickLine(Graphics g, Point p1, Point p2)
		{
			// Wraps one segment as a two-point polyline so crosses and stars can outline each arm
			// separately; joining arms into one polyline would add lines between them.
			DrawThickLines(g, new Point[] {p1, p2});
		}

		internal void DrawCappedLines(Graphics g, Point[] points)
		{
			// Strokes the core line with round caps over the thick outline stroke, then restores
			// Flat caps on the shared pen.
			m_pen.StartCap = m_pen.EndCap = LineCap.Round;
			g.DrawLines(m_pen, points);
			m_pen.StartCap = m_pen.EndCap = LineCap.Flat;
		}

		internal void DrawCappedLine(Graphics g, Point p1, Point p2)
		{
			DrawCappedLines(g, new Point[] {p1, p2});
		}
	}
}
