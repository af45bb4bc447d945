/*
 * Models a double-precision rectangle (ChartRect) and a 2×3 affine transform (ChartMatrix) for
 * chart geometry. ChartRect stores left, top, width and height, and derives Right and Bottom on
 * demand. It converts to and from System.Drawing rectangles and supports inflating, offsetting,
 * containment, overlap and intersection, with every edge comparison inclusive. ChartMatrix maps a
 * point as x' = m11*x + m21*y + dx and y' = m12*x + m22*y + dy. It can transform point arrays in
 * place or into new arrays, and TransformRect uses ChartRect's corners to produce an axis-aligned
 * result.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

#pragma warning disable 1591

namespace C1.Win.C1Chart
{
	#region ChartRect, ChartMatrix
	// 2D rectangle representation
	internal struct ChartRect
	{
		// left x
		private double left; 
		// top y
		private double top;
		// width
		private double width;
		// height
		private double height;

		// constructor
		public ChartRect(double x, double y, double w, double h)
		{
			left = x;
			top = y;
			width = w;
			height = h;
		}


		public ChartRect(Rectangle r)
		{
			left = r.X;
			top = r.Y;
			width = r.Width;
			height = r.Height;
		}


		public ChartRect(RectangleF r)
		{
			left = r.X;
			top = r.Y;
			width = r.Width;
			height = r.Height;
		}

		/// <summary>
		/// Copy constructor
		/// </summary>
		public ChartRect(ChartRect r)
		{
			left = r.left;
			top = r.top;
			width = r.width;
			height = r.height;
		}

		/// <summary>
		/// Constructor taking pos and size
		/// </summary>
		public ChartRect(ChartPoint p, ChartSize s)
		{
			left = p.X;
			top = p.Y;
			width = s.Width;
			height = s.Height;
		}

		// null rectangle
		public static ChartRect Empty
		{
			get
			{
				return new ChartRect(0, 0, 0, 0);
			}
		}


		public double X
		{
			get
			{
				return left;
			}
			set
			{
				left = value;
			}
		}


		public double Y
		{
			get
			{
				return top;
			}
			set
			{
				top = value;
			}
		}


		public double Width
		{
			get
			{
				return width;
			}
			set
			{
				width = value;
			}
		}


		public double Height
		{
			get
			{
				return height;
			}
			set
			{
				height = value;
			}
		}

		/// <summary>
		/// Left x
		/// </summary>
		public double Left
		{
			get
			{
				return left;
			}
		}

		/// <summary>
		/// Top y
		/// </summary>
		public double Top
		{
			get
			{
				return top;
			}
		}

		/// <summary>
		/// Right x
		/// </summary>
		public double Right
		{
			get
			{
				return left + width;
			}
		}

		/// <summary>
		/// Bottom y
		/// </summary>
		public double Bottom
		{
			get
			{
				return top + height;
			}
		}

		/// <summary>
		/// True only when all four fields are zero, so a zero-size rectangle away from the origin
		/// is not empty; Intersect also returns this all-zero value when nothing overlaps.
		/// </summary>
		public bool IsEmpty
		{
			get
			{
				return left == 0 && top == 0 && width == 0 && height == 0;
			}
		}

		public ChartPoint Location
		{
			get
			{
				return new ChartPoint(left, top);
			}
		}


		public ChartSize Size
		{
			get
			{
				return new ChartSize(width, height);
			}
		}

		/// <summary>
		/// Extend or narrow the rectangle
		/// </summary>
		public void Inflate(double dx, double dy)
		{
            // Each side moves outward by the delta, so width grows by twice dx: (10,10,20,20)
            // inflated by 5,5 becomes (5,5,30,30); a negative delta shrinks it and can drive width
            // or height below zero.
            left -= dx;
            width += dx + dx;
            top -= dy;
            height += dy + dy;
		}

		/// <summary>
		/// Extend or narrow the rectangle
		/// </summary>
		public void Inflate(ChartSize size)
		{
            Inflate(size.Width, size.Height);
		}

		/// <summary>
		/// Offset the rectangle
		/// </summary>
		public void Offset(double dx, double dy)
		{
			// Only the origin moves; Right and Bottom follow because they are computed from left
			// plus width and top plus height.
			left += dx;
			top += dy;
		}

		/// <summary>
		/// Offset the rectangle
		/// </summary>
		public void Offset(ChartPoint point)
		{
            Offset(point.X, point.Y);
		}

		public bool IsSameAs(ChartRect rect)
		{
			return left == rect.left && top == rect.top && width == rect.width && height == rect.height;
		}

		public bool Equals(object obj)
		{
			return (obj is ChartRect) && IsSameAs((ChartRect)obj);
		}

		/// <summary>
		/// Returns System.Drawing.Rectangle representation of itself.
		/// </summary>
		public Rectangle ToRectangle()
		{

			// Location and Size are converted separately, so the resulting right edge comes from
			// the converted width rather than from a converted Right.
			return new Rectangle(Location.ToPoint(), Size.ToSize());
		}

		/// <summary>
		/// Returns System.Drawing.RectangleF representation of itself.
		/// </summary>
		public RectangleF ToRectangleF()
		{
            
			return new RectangleF(Location.ToPointF(), Size.ToSizeF());
		}

		public bool Contains(double px, double py)
		{

			// Edges are inclusive, so a point lying exactly on Right or Bottom counts as inside.
			return px >= Left && px <= Right && py >= Top && py <= Bottom;
		}

		public bool Contains(ChartPoint point)
		{
			return Contains(point.X, point.Y);
		}

		public bool ContainsRect(ChartRect rect)
		{
			// For a rectangle with non-negative width and height, checking its four corners is
			// enough, because this rectangle is axis-aligned and convex.
			return Contains(rect.left, rect.top) &&
				Contains(rect.Right, rect.Top) &&
				Contains(rect.Left, rect.Bottom) &&
				Contains(rect.Right, rect.Bottom);
		}

		public bool OverlapsRect(ChartRect rect)
		{

			// Rectangles that only touch along an edge or at a corner count as overlapping, since
			// all four comparisons are inclusive.
			return rect.Left <= Right && rect.Right >= Left &&
				rect.Top <= Bottom && rect.Bottom >= Top;
		}

		public ChartRect Intersect(ChartRect rect)
		{
			ChartRect res = ChartRect.Empty;
			// The outer branch decides whether rect starts inside this rectangle horizontally or
			// to its left; the inner branches decide the same vertically. Each branch takes the
			// larger left and top and the smaller right and bottom. For example, this (0,0,10,10)
			// with rect (5,-3,10,6) takes the rect.top < top path and gives (5,0,5,3).
			if (rect.left >= left)
			{
				if (rect.left <= (Right))
				{
					if (rect.top >= top)
					{
						if (rect.top <= (Bottom))
						{
							res.left = rect.left;
							res.top = rect.top;
							if (rect.Right <= (Right))
							{
								res.width = rect.width;
							}
							else
							{
								res.width = (Right) - res.left;
							}
							if (rect.Bottom <= (Bottom))
							{
								res.height = rect.height;
							}
							else
							{
								res.height = (Bottom) - res.top;
							}
						}
					}
					else if (rect.Bottom >= top)
					{
						res.left = rect.left;
						res.top = top;
						if (rect.Right <= (Right))
						{
							res.width = rect.width;
						}
						else
						{
							res.width = (Right) - res.left;
						}
						if (rect.Bottom <= (Bottom))
						{
							res.height = rect.Bottom - res.top;
						}
						else
						{
							res.height = (Bottom) - res.top;
						}
					}
				}
			}
			else if (rect.Right >= left)
			{
				if (rect.top >= top)
				{
					if (rect.top <= (Bottom))
					{
						res.left = left;
						res.top = rect.top;
						if (rect.Right >= (Right))
						{
							res.width = width;
						}
						else
						{
							res.width = rect.Right - res.left;
						}
						if (rect.Bottom >= (Bottom))
						{
							res.height = (Bottom) - res.top;
						}
						else
						{
							res.height = rect.Bottom - res.top;
						}
					}
				}
				else if (rect.Bottom >= top)
				{
					res.left = left;
					res.top = top;
					if (rect.Right >= (Right))
					{
						res.width = width;
					}
					else
					{
						res.width = rect.Right - res.left;
					}
					if (rect.Bottom >= (Bottom))
					{
						res.height = height;
					}
					else
					{
						res.height = rect.Bottom - res.top;
					}
				}
			}
			// If no branch matched, the rectangles are disjoint and res is still the all-zero
			// Empty value.
			return res;
		}
	}

	internal class ChartMatrix
	{
		/// <summary>
		/// The defaults form the identity transform, so a matrix built with the parameterless
		/// constructor leaves points unchanged.
		/// </summary>
		private double m11 = 1;

		private double m12 = 0;

		private double m21 = 0;

		private double m22 = 1;

		private double dx = 0;

		private double dy = 0;

		public ChartMatrix()
		{
		}

		public ChartMatrix(
			double m11,
			double m12,
			double m21,
			double m22,
			double dx,
			double dy)
		{
			this.m11 = m11;
			this.m12 = m12;
			this.m21 = m21;
			this.m22 = m22;
			this.dx = dx;
			this.dy = dy;
		}

		/// <summary>
		/// Builds a new array on each call, in the order m11, m12, m21, m22, dx, dy, so changing
		/// the returned array does not change the matrix.
		/// </summary>
		public double[] Elements
		{
			get
			{
				double[] result = new double[6];
				result[0] = m11;
				result[1] = m12;
				result[2] = m21;
				result[3] = m22;
				result[4] = dx;
				result[5] = dy;
				return result;
			}
		}


		public double OffsetX
		{
			get
			{
				return dx;
			}
		}


		public double OffsetY
		{
			get
			{
				return dy;
			}
		}

		public bool IsEqualTo(ChartMatrix matrix)
		{
			if (
				m11 == matrix.m11 && 
				m12 == matrix.m12 && 
				m21 == matrix.m21 && 
				m22 == matrix.m22 &&
				dx == matrix.dx &&
				dy == matrix.dy)
			{
				return true;
			}
			return false;
		}


		public bool IsIdentity
		{
			get
			{
				if (
					m11 == 1 && m12 == 0 && m21 == 0 && m22 == 1 && dx == 0 && 
					dy == 0)
				{
					return true;
				}
				return false;
			}
		}

		public void Reset()
		{
			m11 = 1;
			m12 = 0;
			m21 = 0;
			m22 = 1;
			dx = 0;
			dy = 0;
		}
		
		public void Release()
		{
		}

		private double TransformX(double x, double y)
		{
			// m21 couples y into x. For example, a scale of 2 with offset 3 (m11=2, dx=3) maps x=4
			// to 11 when m21 is 0.
			return m11 * x + m21 * y + dx;
		}

		private double TransformY(double x, double y)
		{
			return m12 * x + m22 * y + dy;
		}

		public void TransformPoints(System.Drawing.Point[] points)
		{
			if (points == null)
			{
				// The in-place transforms reject a null array, whereas ToPointFs and
				// TransformChartPointsCopy return null for null input.
				throw new ArgumentNullException();
			}
			for (int i = 0; i < points.Length; i++)
			{
				// Both results are computed from the original coordinates before either is
				// written; writing X first would feed the new X into the Y formula.
				double x = TransformX(points[i].X, points[i].Y);
				double y = TransformY(points[i].X, points[i].Y);
				// Math.Round uses round-half-to-even by default, so a transformed 2.5 becomes 2
				// and 3.5 becomes 4.
				points[i].X = (int)Math.Round(x);
				points[i].Y = (int)Math.Round(y);
			}
		}

		public void TransformPointFs(System.Drawing.PointF[] points)
		{
			if (points == null)
			{
				throw new ArgumentNullException();
			}
			for (int i = 0; i < points.Length; i++)
			{
				double x = TransformX(points[i].X, points[i].Y);
				double y = TransformY(points[i].X, points[i].Y);
				// Narrowing to float can lose precision for large or finely scaled values, unlike
				// TransformChartPoints, which keeps doubles.
				points[i].X = (float)x;
				points[i].Y = (float)y;
			}
		}

		public void TransformChartPoints(ChartPoint[] points)
		{
			if (points == null)
			{
				throw new ArgumentNullException();
			}
			for (int i = 0; i < points.Length; i++)
			{
				double x = TransformX(points[i].X, points[i].Y);
				double y = TransformY(points[i].X, points[i].Y);
				points[i].X = x;
				points[i].Y = y;
			}
		}

		public System.Drawing.PointF[] ToPointFs(ChartPoint[] points)
		{
			if (points == null)
			{
				return null;
			}
			// Writes into a new array and leaves the input points untouched.
			PointF[] result = new PointF[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				result[i].X = (float)TransformX(points[i].X, points[i].Y);
				result[i].Y = (float)TransformY(points[i].X, points[i].Y);
			}
			return result;
		}

		public ChartPoint[] TransformChartPointsCopy(ChartPoint[] points)
		{
			if (points == null)
			{
				return null;
			}
			ChartPoint[] result = new ChartPoint[points.Length];
			for (int i = 0; i < points.Length; i++)
			{
				result[i].X = TransformX(points[i].X, points[i].Y);
				result[i].Y = TransformY(points[i].X, points[i].Y);
			}
			return result;
		}

		public ChartRect TransformRect(ChartRect rect)
		{
			// Only the top-left and bottom-right corners are mapped, then Min and Abs restore a
			// positive size. With m11=-1, the rect (1,2,3,4) maps its corners to x=-1 and x=-4,
			// giving left -4 and width 3.
			ChartPoint[] arr = new ChartPoint[2];
			arr[0] = rect.Location;
			arr[1] = new ChartPoint(rect.Right, rect.Bottom);
			this.TransformChartPoints(arr);
			double left = Math.Min(arr[0].X, arr[1].X);
			double top = Math.Min(arr[0].Y, arr[1].Y);
			double width = Math.Abs(arr[0].X - arr[1].X);
			double height = Math.Abs(arr[0].Y - arr[1].Y);
			return new ChartRect(left, top, width, height);
		}

		public PointF TransformToPointF(ChartPoint point)
		{
			// This is the single-point form of ToPointFs, with the same float narrowing.
			float x = (float)TransformX(point.X, point.Y);
			float y = (float)TransformY(point.X, point.Y);
			return new PointF(x, y);
		}
	}
	#endregion //ChartRect, ChartMatrix
}
