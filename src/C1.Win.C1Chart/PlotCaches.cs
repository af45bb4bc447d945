/*
 * Provides the hit-testing and coordinate-mapping caches for bar-like, pie, polar and radar plots,
 * plus two double-precision value structs for sizes and points. Each cache overrides base-class
 * queries such as getNearestDataPoint, getRectFromDataIndex, getChartDataPointPosition and the
 * unit offset methods. The nearest-point searches keep the smallest distance seen and round it to
 * an int. The bar and pie searches then ask a 3D polygon collection's HitTest when the best
 * distance is not zero. PieSeriesLayout needs SetSliceRect for each slice before queries, and
 * SetPolyList before get3DPolyCount, which must run before get3DPolyDataIndex or get3DPoly. The
 * polar and radar mappers copy axis settings once, in their constructors.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Hit tester that measures distances to each data point's bounding rectangle, as supplied by
	/// rectProvider.
	/// </summary>
	internal class RectSeriesHitTester : BarPlotCache
	{
		/// <summary>
		/// While this is null every rectangle is empty, so every distance stays double.MaxValue and
		/// only the 3D polygon check can produce a hit.
		/// </summary>
		internal HitEntryList rectProvider = null;

		internal RectSeriesHitTester(Chart3DPlot plotarea, ChartGroup group) : base(plotarea, group) { }
		
		/// <summary>
		/// Returns Rectangle.Empty when there is no provider; otherwise returns whatever the
		/// provider's FindBounds returns.
		/// </summary>
		public override Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Rectangle rc = Rectangle.Empty;
			if (rectProvider != null)
				return rectProvider.FindBounds(seriesIndex, pointIndex);
			
			return rc;
		}

		/// <summary>
		/// Calculates the shortest distance between the point x,y 
		/// and the rectangle of the given data point
		/// (along the coordinates selected by focus). 
		/// </summary>
		private double getRectDistance(int x, int y, CoordinateFocusEnum focus, int seriesIndex, int pointIndex)
		{
			// Starting at MaxValue means an empty rectangle never beats the strict "<" test in
			// getNearestDataPoint.
			double dist = double.MaxValue;
			Rectangle rc = getRectFromDataIndex(seriesIndex, pointIndex);
			if (rc.IsEmpty)
				return dist;
			double dx = 0;
			double dy = 0;

			switch (focus)
			{
				// Euclidean distance to the nearest point of the rectangle, or 0 inside it.
				// Example: Left=10, Top=10, Right=20, Bottom=20 and point (5,4) gives dx=5, dy=6
				// and dist=sqrt(61)≈7.81. Point (15,25) lies between the sides, below the bottom,
				// so dist=5.
				case CoordinateFocusEnum.XandYCoord:
					if (x < rc.Left)
					{
						dx = rc.Left - x;
						if (y < rc.Top)
						{
							dy = rc.Top - y;
							dist = Math.Sqrt(dx * dx + dy * dy);
						}
						else if (y > rc.Bottom)
						{
							dy = y - rc.Bottom;
							dist = Math.Sqrt(dx * dx + dy * dy);
						}
						else
						{
							dist = dx;
						}
					}
					else if (x > rc.Right)
					{
						dx = x - rc.Right;
						if (y < rc.Top)
						{
							dy = rc.Top - y;
							dist = Math.Sqrt(dx * dx + dy * dy);
						}
						else if (y > rc.Bottom)
						{
							dy = y - rc.Bottom;
							dist = Math.Sqrt(dx * dx + dy * dy);
						}
						else
						{
							dist = dx;
						}
					}
					else // between left and right
					{
						if (y < rc.Top)
						{
							dist = rc.Top - y;
						}
						else if (y > rc.Bottom)
						{
							dist = y - rc.Bottom;
						}
						else
						{ // inside rectangle
							dist = 0;
						}
					}
					break;
				// Only one pixel axis counts. When transposed, the x data axis runs vertically, so
				// the y pixel is compared with Top/Bottom. The result is 0 within the band,
				// otherwise the nearer edge. Example: Left=10, Right=20, x=4 gives 6 and 16, so
				// dist=6.
				case CoordinateFocusEnum.XCoord:
					if (IsTransposed)
					{
						if(y >= rc.Top && y <= rc.Bottom)
						{
							dx = dy = 0;
						}
						else
						{
							dx = Math.Abs(y - rc.Top);
							dy = Math.Abs(y - rc.Bottom);
						}
					}
					else
					{
						if(x >= rc.Left && x <= rc.Right)
						{
							dx = dy = 0;
						}
						else
						{
							dx = Math.Abs(x - rc.Left);
							dy = Math.Abs(x - rc.Right);
						}
					}
					if(dx < dy)
						dist = dx;
					else
						dist = dy;
					break;
				// Mirror of the XCoord case. The transposed layout compares the x pixel with
				// Left/Right, and the normal layout compares y with Top/Bottom.
				case CoordinateFocusEnum.YCoord:
					if (IsTransposed)
					{
						if(x >= rc.Left && x <= rc.Right)
						{
							dx = dy = 0;
						}
						else
						{
							dx = Math.Abs(x - rc.Left);
							dy = Math.Abs(x - rc.Right);
						}
					}
					else
					{
						if(y >= rc.Top && y <= rc.Bottom)
						{
							dx = dy = 0;
						}
						else
						{
							dx = Math.Abs(y - rc.Top);
							dy = Math.Abs(y - rc.Bottom);
						}
					}
					if(dx < dy)
						dist = dx;
					else
						dist = dy;
					break;
			}
			return dist;
		}

		/// <summary>
		/// Scans every point of every series. The point count comes from the length of
		/// CopyDataOutPD. Because the comparison is strict, ties keep the earliest series and
		/// point.
		/// </summary>
		public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus,
			out int seriesIndex, out int pointIndex, out int distance)
		{
			bool found = false;
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			double dist = Double.MaxValue;
            double d = 0;

            for (int i = 0, n = SeriesCollection.Count; i < n; i++)
			{
                ChartPoint[] data = (((ChartDataSeries)SeriesCollection[i])).PointData.CopyDataOutPD();
				for (int j = 0, np = data.Length; j < np; j++)
				{
					d = getRectDistance(x, y, focus, i, j);
					if (d < dist)
					{
						seriesIndex = i;
						pointIndex = j;
						dist = d;
						found = true;
					}
				}
			}
			// distance stays -1 when nothing was found.
			if (found)
				distance = (int)Math.Round(dist);

			int si, pi, dt;
			// The 3D polygons are consulted unless an exact hit (distance 0) was already found.
			// Note that -1 also passes this test. HitTest receives the current best distance,
			// which is MaxValue when nothing matched, and a success overrides all three outputs.
			if (this.Polys3D != null &&
				distance != 0 &&
                this.Polys3D.HitTest(x, y, dist, out si, out pi, out dt))
			{
				seriesIndex = si;
				pointIndex = pi;
				distance = dt;
				found = true;
			}
			return found;
		}


	}

	/// <summary>
	/// Pie layout that stores one RectangleF per slice, read back as Location = pie center, Width =
	/// start angle in degrees, Height = sweep in degrees. Pies sit in an nrows x ncols grid, one
	/// cell per point index.
	/// </summary>
	internal class PieSeriesLayout : PlotCacheBase
	{
		/// <summary>
		/// Plot area split into the grid cells that FindNearestSlice maps a pixel into.
		/// </summary>
		private RectangleF _plotrect = RectangleF.Empty;
		private int nrows = 0;
		private int ncols = 0;
		private int nser = 0;
		private int npts = 0;
		/// <summary>
		/// Pie radius for circular pies, set by SetRadiusScale.
		/// </summary>
		private double unit = 1.0;

		/// <summary>
		/// Becomes true on the first SetEllipseRadii call; nothing here resets it.
		/// </summary>
		private bool isOval = false;
		private double xradius, yradius;
		/// <summary>
		/// Flat nser*npts array, ordered as described at GetFlatIndex.
		/// </summary>
		private RectangleF[] bounds = null;

		/// <summary>
		/// Per point index 3D polygon collections from SetPolyList; get3DPolyCount concatenates
		/// them into collated_p3dtable.
		/// </summary>
		private ChartElementCollection[] p3dtable = null;
		private ChartElementCollection collated_p3dtable = null;

		internal PieSeriesLayout(Chart3DPlot plotarea, ChartGroup group, RectangleF origin, int nrows, int ncols, int nseries, int npoints
			) : base(plotarea, group)
		{
			_plotrect = origin;
			this.nrows = nrows;
			this.ncols = ncols;
			nser = nseries;
			npts = npoints;
			int n = nser * npts;
			// Each entry starts as RectangleF.Empty so GetSlicePoint can tell an unset slice from
			// a set one.
			bounds = (RectangleF[])System.Array.CreateInstance(typeof(RectangleF), n);
            for (int j = 0; j < n; j++)
            {
                ref RectangleF each = ref bounds[j];
                each = RectangleF.Empty;
            }
		}

		// return the 0 based index given series & point indices
		internal int GetFlatIndex(int iser, int ipts)
		{
			if (iser < 0 || iser >= nser) throw new ArgumentException(Util.Localization.LocalizationStrings.DI("Invalid series index specified"));
			if (ipts < 0 || ipts >= npts) throw new ArgumentException(Util.Localization.LocalizationStrings.DI("Invalid point index specified"));
			// Point-major order keeps all series of one point contiguous. Example: nser=3, series
			// 1, point 2 gives 2*3+1=7. Out-of-range indices throw ArgumentException.
			return ipts * nser + iser;
		}

		// reverses GetFlatIndex: returns the point index, the series index goes out
		internal int SplitIndex(int index, out int iser)
		{
			// must validate
			if (index < 0 || index >= (nser * npts)) throw new ArgumentException(Util.Localization.LocalizationStrings.DI("Invalid index specified"));
			// The series index is what remains of index after ipts whole groups of nser. For the
			// GetFlatIndex example, ipts=2 leaves iser=7-6=1.
			int ipts = ToIntPair(index, nser);
			iser = index - ipts * nser;
			return ipts;
		}

		internal void SetRadiusScale(double unit)
		{
			this.unit = unit;
		}

		internal void SetEllipseRadii(double xrad, double yrad)
		{
			xradius = xrad;
			yradius = yrad;
			isOval = true;
		}

		/// <summary>
		/// Slice geometry is packed into the RectangleF form that GetSlicePoint and
		/// FindNearestSlice read back; invalid indices throw through GetFlatIndex.
		/// </summary>
		internal void SetSliceRect(int iser, int ipts, double start, double angle, double center, double radius)
		{
			int index = GetFlatIndex(iser, ipts);
			bounds[index] = new ChartRect(start, angle, center, radius).ToRectangleF();
		}

		/// <summary>
		/// Unset slices throw. With unitOnly the result is a direction from the origin: unit length
		/// for circles, with y scaled by yradius/xradius for ellipses. Otherwise it is the absolute
		/// mid-arc point at radius unit, or on the ellipse. Circle example: start 0 and sweep 90
		/// give center 45 degrees, so the offset is (0.707u, 0.707u).
		/// </summary>
		private ChartPoint GetSlicePoint(int iser, int ipts, bool unitOnly)
		{
			int pt = GetFlatIndex(iser, ipts);
			RectangleF rc = bounds[pt];
			if (rc.Equals(RectangleF.Empty))
				throw new ArgumentException(Util.Localization.LocalizationStrings.DI("Pie slice does not exist"));

			double u;
			ChartPoint retVal;
			if (unitOnly)
			{
				u = 1.0;
				retVal = new ChartPoint(0, 0);
			}
			else
			{
				u = unit;
				retVal = new ChartPoint(rc.Location);
			}
			if (isOval)
			{
				double start = rc.Width;
				start *= Math.PI / 180;
				double end = rc.Width + rc.Height;
				end *= Math.PI / 180;
				// Both edge angles are converted to ellipse parameter angles before taking the
				// midpoint, so the midpoint lies halfway along the ellipse parameter.
				start = ToEllipseAngle(start);
				end = ToEllipseAngle(end);
				// Handles a slice crossing angle 0. For example, 350 and 10 degrees become 350 and
				// 370, with midpoint 360, instead of averaging to 180.
				if (end < start)
					end += (2 * Math.PI);
				double center = (start + end) / 2;
				if (unitOnly)
				{
					retVal.X += Math.Cos(center);
					retVal.Y += (yradius / xradius) * Math.Sin(center);
				}
				else
				{
					retVal.X += xradius * Math.Cos(center);
					retVal.Y += yradius * Math.Sin(center);
				}
			}
			else
			{
				double center = rc.Width + rc.Height / 2;
				center *= Math.PI / 180;
				retVal.X += u * Math.Cos(center);
				retVal.Y += u * Math.Sin(center);
			}

			return retVal;
		}

		/// <summary>
		/// Returns the rounded position of the middle of the outer arc of the pie slice.
		/// </summary>
		/// <param name="seriesIndex">0 based index of the series</param>
		/// <param name="pointIndex">0 based index of the point</param>
		/// <returns>Coordinates</returns>
		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			ChartPoint p = GetSlicePoint(seriesIndex, pointIndex, false);
			return p.ToPoint();
		}

		/// <summary>
		/// Returns the unit radial vector for a given circular coordinate
		/// </summary>
		public override ChartPoint getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			return GetSlicePoint(seriesIndex, pointIndex, true);
		}

		/// <summary>
		/// For pies the orthogonal offset is the same radial vector.
		/// </summary>
		public override ChartPoint getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			return getUnitRadialOffsets(seriesIndex, pointIndex);
		}

		/// <summary>
		/// The focus argument is not used here. With no series or no points the method returns
		/// false before any search.
		/// </summary>
		public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus,
			out int seriesIndex, out int pointIndex, out int distance)
		{
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			if (nser <= 0 || npts <= 0) return false;

			double mindist = double.MaxValue;

			// specific foci are ignored since they are only relevant for cartesian charts
			int index = FindNearestSlice(x, y, out mindist);
			if (index >= 0)
			{
				distance = (int)Math.Round(mindist);
				pointIndex = SplitIndex(index, out seriesIndex);
			}
			return index >= 0;
		}

		/// <summary>
		/// Only the pies in the grid cell under the pixel are searched, clamped to the grid.
		/// Example: plot rect (0,0,300,200), ncols=3, nrows=2 gives dx=dy=100. Pixel (230,140)
		/// gives ipts=2 and jpts=1, so mpts=1*3+2=5.
		/// </summary>
		internal int FindNearestSlice(double x, double y, out double mindist)
		{
			int retVal = -1;
			mindist = double.MaxValue;
			double dx = _plotrect.Width / ncols;
			double dy = _plotrect.Height / nrows;
			int ipts = DoubleToInt((x - _plotrect.X) / dx);
			if (ipts < 0) ipts = 0;
			if (ipts >= ncols) ipts = ncols - 1;

			int jpts = DoubleToInt((y - _plotrect.Y) / dy);
			if (jpts < 0) jpts = 0;
			if (jpts >= nrows) jpts = nrows - 1;
			int mpts = jpts * ncols + ipts;

			// A partly filled last row leaves cells with no point. If the cell to the left is also
			// vacant, the cell above is used. Otherwise the point's side of the cell's diagonal
			// decides: upper-right goes to the cell above, lower-left to the cell to the left.
			if (mpts >= npts)
			{	// vacant slots
				if ((mpts - 1) >= npts)
					mpts -= ncols;
				else
				{
					if (y - (_plotrect.Top + jpts * dy) <= x - (_plotrect.Left + ipts * dx))
						mpts -= ncols;
					else
						mpts--;
				}
			}
			// Squared radius, compared with the squared distance prad so the inside test needs no
			// square root.
			double maxrad = unit * unit;
			// All series of this point occupy flat indices ipt..ipt+nser-1.
			int ipt = GetFlatIndex(0, mpts);
			int jpt = ipt + nser;

			for (; ipt < jpt; ipt++)
			{
				// Ellipses use GetEllipseDistance instead; the loop stops early on an exact hit.
				if (isOval)
				{
					double dist = GetEllipseDistance(ipt, x, y);
					if (dist < mindist)
					{
						mindist = dist;
						retVal = ipt;
					}
					if (mindist == 0) break;
					continue;
				}
				RectangleF each = bounds[ipt];
				// Slices whose center is a hole value are skipped.
				if (Data.IsHole(each.X) || Data.IsHole(each.Y)) continue;
				double xd = x - each.X;
				double yd = y - each.Y;
				double prad = xd * xd + yd * yd;
				// yd is negated because pixel y grows downward; the angle is then normalized into
				// [0,360).
				double pang = Math.Atan2(-yd, xd) * 180 / Math.PI;
				pang = pang % 360;
				if (pang < 0) pang += 360;
				// The slice angles are compared negated, in the same upward-y frame as pang. The
				// second clause lets a range that runs past 360 degrees match pang one turn later.
				double d1 = -each.Width;
				double d2 = -(each.Width + each.Height);
				if ((pang >= d1 && pang <= d2) || (d2 >= 360 && (pang + 360) <= d2))
				{   // point is between the angles of this pie element
					// Inside both the angles and the radius is an exact hit, so the search stops;
					// otherwise the distance is measured radially beyond the rim.
					if (prad <= maxrad)
					{
						mindist = 0;
						retVal = ipt;
						break;
					}
					double dist = (double)Math.Sqrt(prad) - unit;
					if (dist < mindist)
					{
						mindist = dist;
						retVal = ipt;
					}
				}
				else
				{
					// Outside the slice's angles, the end points of its two edge radii are
					// computed, with sin negated for pixel y. The smaller CalcTriangleDistance
					// result against the segment from the center to each end point is kept.
					d1 *= Math.PI / 180;
					d2 *= Math.PI / 180;
					double lang = each.X + unit * Math.Cos(d1);
					double lval = each.Y - unit * Math.Sin(d1);
					double uang = each.X + unit * Math.Cos(d2);
					double uval = each.Y - unit * Math.Sin(d2);
					double dist = CalcTriangleDistance(each.X, each.Y, lang, lval, x, y);
					if (dist < mindist)
					{
						mindist = dist;
						retVal = ipt;
					}
					dist = CalcTriangleDistance(each.X, each.Y, uang, uval, x, y);
					if (dist < mindist)
					{
						mindist = dist;
						retVal = ipt;
					}
				}
			}
			int ser, pt;
			double d;
			// The 3D fallback runs only without an exact hit, and only when a polygon collection
			// exists for this cell's point index. A HitTest success replaces the flat index and
			// distance.
			if (p3dtable != null && mindist != 0 && mpts < p3dtable.Length && p3dtable[mpts] != null)
				if (p3dtable[mpts].HitTest(x, y, mindist, out ser, out pt, out d))
				{
					retVal = GetFlatIndex(ser, pt);
					mindist = d;
				}
			return retVal;
		}

		/// <summary>
		/// Returns X,Y = center, Width = start angle and Height = start plus sweep, meaning the end
		/// angle, all rounded by FloatToInt. Hole centers give Rectangle.Empty.
		/// </summary>
		public override Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Rectangle retVal = Rectangle.Empty;
			int index = GetFlatIndex(seriesIndex, pointIndex);
			RectangleF each = bounds[index];
			if (!Data.IsHole(each.X) && !Data.IsHole(each.Y))
			{
				retVal.X = FloatToInt(each.X);
				retVal.Y = FloatToInt(each.Y);
				retVal.Width = FloatToInt(each.Width);
				retVal.Height = retVal.Width + FloatToInt(each.Height);
			}
			return retVal;
		}

		// converts a angle(ccw from horizontal) into an angular cs
		// where all oval equations are done.
		internal double ConvertAngle(double angle, bool isunit)
		{
			if (!isOval)
				return angle;
			double factor;
			if (isunit)
				factor = yradius / xradius;
			else
				factor = xradius / yradius;
			// Brings the angle into [0, 2π]; exactly 2π is left unchanged.
			while (angle < 0)
				angle += (2 * Math.PI);
			for (; angle > 2 * Math.PI; angle -= 2 * Math.PI)
				;	// nothing here, the for loop does all
			double angle1 = Math.Atan(factor * Math.Tan(angle));
			// Atan only returns (-π/2, π/2), so second and third quadrant angles get π added.
			// Example: 135 degrees with factor 2 gives atan(-2)≈-63.4 degrees, plus 180, which is
			// 116.6 degrees.
			if (angle > Math.PI / 2 && angle <= 3 * Math.PI / 2)
				angle1 += Math.PI;
			if (angle1 < 0)
				angle1 += (2 * Math.PI);
			return angle1;
		}
		internal double ToEllipseAngle(double angle)
		{
			return ConvertAngle(angle, false);
		}

		/// <summary>
		/// Ellipse counterpart of the circle test in FindNearestSlice. It returns MaxValue for hole
		/// centers, 0 inside the slice, and otherwise the distance beyond the rim or to the nearer
		/// edge radius. Here pang uses unnegated yd and unnegated slice angles.
		/// </summary>
		private double GetEllipseDistance(int index, double x, double y)
		{
			double mindist = double.MaxValue;
			RectangleF each = bounds[index];
			if (!Data.IsHole(each.X) && !Data.IsHole(each.Y))
			{
				double xd = x - each.X;
				double yd = y - each.Y;
				double prad = xd * xd + yd * yd;
				double pang = Math.Atan2(yd, xd) * 180 / Math.PI;
				if (pang < 0) pang += 360;
				double d1 = each.Width;
				double d2 = each.Width + each.Height;
				double uang = ToEllipseAngle((pang * Math.PI) / 180);
				if ((pang >= d1 && pang <= d2) || (d2 >= 360 && (pang + 360) <= d2))
				{   // point is between the angles of this pie element
					// get the x and y projections
					double dx = xradius * Math.Cos(uang);
					double dy = yradius * Math.Sin(uang);
					// Squared ellipse radius in the point's direction. Example: xradius=2,
					// yradius=1, pang 45 degrees gives uang≈63.4 degrees, dx=dy≈0.894, maxrad≈1.6
					// and a rim radius of about 1.265.
					double maxrad = dx * dx + dy * dy;
					if (prad <= maxrad)
						mindist = 0;
					else
					{
						double dist = (double)Math.Sqrt(prad) - Math.Sqrt(maxrad);
						if (dist < mindist)
							mindist = dist;
					}
				}
				else
				{
					d1 *= Math.PI / 180;
					d2 *= Math.PI / 180;
					d1 = ToEllipseAngle(d1);
					d2 = ToEllipseAngle(d2);
					double lang = each.X + xradius * Math.Cos(d1);
					double lval = each.Y + yradius * Math.Sin(d1);
					double uang1 = each.X + xradius * Math.Cos(d2);
					double uval = each.Y + yradius * Math.Sin(d2);
					double dist = CalcTriangleDistance(each.X, each.Y, lang, lval, x, y);
					if (dist < mindist)
						mindist = dist;
					dist = CalcTriangleDistance(each.X, each.Y, uang1, uval, x, y);
					if (dist < mindist)
						mindist = dist;
				}
			}
			return mindist;
		}

		// call this before calling get3DPolyCount and get3DPoly etc functions
		internal void SetPolyList(int index, ChartElementCollection table)
		{
			if (p3dtable == null)
				p3dtable = (ChartElementCollection[])System.Array.CreateInstance(typeof(ChartElementCollection), npts);
			if (index < npts)
				p3dtable[index] = table;
		}

		// call this after setting all tables, this collates the polygons
		public virtual int get3DPolyCount()
		{
			if (p3dtable != null)
			{
				if (collated_p3dtable == null)
					collated_p3dtable = new ChartElementCollection();
				else
					collated_p3dtable.Clear();
				for (int i = 0; i < p3dtable.Length; i++)
				{
					if (p3dtable[i] != null)
						collated_p3dtable.AddRange(p3dtable[i].ToArray(typeof(ChartElement)));
				}
				return collated_p3dtable.Count;
			}
			else
				return 0;
		}

		// must first call the get3DPolyCount function to get the right count
		public virtual Point get3DPolyDataIndex(int i)
		{
			// Out-of-range indices, or no prior get3DPolyCount call, give Point.Empty.
			if (collated_p3dtable != null && i >= 0 && i < collated_p3dtable.Count)
				return collated_p3dtable[i].GetAnchorPoint();
			else
				return Point.Empty;
		}

		public virtual PointF[] get3DPoly(int i)
		{
			// Out-of-range indices, or no prior get3DPolyCount call, give null.
			if (collated_p3dtable != null && i >= 0 && i < collated_p3dtable.Count)
				return collated_p3dtable[i].GetPointsOfPoly();
			else
				return null;
		}
	}

	/// <summary>
	/// Converts between polar data coordinates (angle value, radial value) and pixels, and finds
	/// the nearest data point in either space. All mapping parameters are copied from the axes at
	/// construction.
	/// </summary>
	internal class PolarDataMapper : PlotCacheBase
	{
		protected Circular circular;
		protected double aspectRatio;
		/// <summary>
		/// Data value drawn at the center: the axis maximum when the radius is reversed, otherwise
		/// the minimum.
		/// </summary>
		protected double valueOrigin;
		protected double angleOffset;
		protected bool wrapAngles;
		protected bool invertRadius;
		protected ChartPoint centerPoint;
		protected double radiusScale;
		protected double maxDataValue;
		protected double minDataValue;

		// takes over the mapping the polar renderer draws with (see PolarChart.RenderFrame)
		internal PolarDataMapper(Chart3DPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
			circular = XAxis.CircularInfo;
			angleOffset = XAxis.StartAngle;
			wrapAngles = XAxis.IsDegrees;
			invertRadius = YAxis.Reversed2;
			minDataValue = YAxis.Minimum;
			maxDataValue = YAxis.Maximum;
			valueOrigin = invertRadius ? maxDataValue : minDataValue;
			radiusScale = XAxis.PixelScale;
			// Ratio of y to x pixel scale, negated unless the X axis is Reversed2; it scales the
			// vertical pixel offset.
			aspectRatio = YAxis.PixelScale / radiusScale;
			if (!XAxis.Reversed2)
				aspectRatio = -aspectRatio;
			centerPoint = new ChartPoint(XAxis.PixelOrigin, YAxis.PixelOrigin);
		}

		internal ChartAxis XAxis
		{
			get
			{
				return Plot.ChartArea.AxisX;
			}
		}
		internal ChartAxis YAxis
		{
			get
			{
				return Plot.ChartArea.AxisY;
			}
		}

		/// <summary>
		/// Example: radius y-valueOrigin=5, radiusScale=10, aspectRatio=-1, center (100,100). An
		/// angle of 0 maps to (150,100), and an angle of π/2 maps to (100,50).
		/// </summary>
		public override Point getCoordFromDataCoord(double x, double y)
		{
			Point pt = OriginPoint;

			double angle = circular.ToRadians(x + angleOffset);
			double radius;
			if (invertRadius)
				radius = valueOrigin - y;
			else
				radius = y - valueOrigin;

			pt.X = (int)Math.Round(radius * Math.Cos(angle) * radiusScale + centerPoint.X);
			pt.Y = (int)Math.Round((radius * Math.Sin(angle)) * aspectRatio * radiusScale + centerPoint.Y);
			return pt;
		}

		/// <summary>
		/// Undoes the vertical scaling by dividing dy by aspectRatio; the exact center maps to
		/// angle 0. The angle is shifted by the start angle and wrapped into [0, 2π), and is
		/// converted to degrees when wrapAngles is set.
		/// </summary>
		public override ChartPoint getDataCoordFromCoord(int x, int y)
		{
			double dx, dy, dr, da;
			dx = x - centerPoint.X; dy = y - centerPoint.Y;
			dr = Math.Sqrt(dx * dx + dy * dy);
			if (dr != 0)
			{
				dx /= dr; dy /= (dr * aspectRatio);
			}
			else
			{
				dx = 0; dy = 0;
			}
			da = Math.Atan2(dy, dx);
			double maxang = 2 * Math.PI;
			da -= circular.GetStartRadians();
			da %= maxang;
			if (da < 0) da += maxang;
			if (wrapAngles)
				da = circular.RadiansToDegrees(da);

			// The pixel radius becomes data units, then is offset from valueOrigin in the axis
			// direction.
			dr = dr / radiusScale;

			if (invertRadius)
				dr = valueOrigin - dr;
			else
				dr += valueOrigin;
			return new ChartPoint(da, dr);
		}

		// returns the point with the cached y value of the series at the point's x value,
		// or ZeroDataPoint if there is none
		public virtual ChartPoint GetStackedPoint(int ser, int pt, ChartPoint dp)
		{
			int tt;
			for (tt = 0; tt < CachedPoints.Count; tt++)
			{
				CachedPoint zp = (CachedPoint)CachedPoints[tt];
				if (zp.SeriesIndex == ser && zp.XValue == dp.X)
				{
					dp.Y = zp.YValue;
					break;
				}
			}
			if (tt == CachedPoints.Count)
				return ZeroDataPoint;
			else
				return dp;
		}

		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			ChartPoint vec = getChartDataPoint(seriesIndex, pointIndex);
			// Invalid points map to OriginPoint. Only unstacked values are range-checked here.
			if (!IsDataPointValid(vec))
				return OriginPoint;
			if (isStacked)
			{
				vec = GetStackedPoint(seriesIndex, pointIndex, vec);
			}
			else if (vec.Y < minDataValue || vec.Y > maxDataValue)
				return OriginPoint;
			return getCoordFromDataCoord(vec.X, vec.Y);
		}

		public override ChartPoint getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			// Unit vector from the pie or plot center toward the point's pixel position.
			ChartPoint vec = GetPointCoord(seriesIndex, pointIndex);
			ChartPoint center = centerPoint;
			return GetUnitVector(center.X, center.Y, vec.X, vec.Y);
		}

		public override ChartPoint getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			return getUnitRadialOffsets(seriesIndex, pointIndex);
		}

		/// <summary>
		/// XCoord compares angle values and YCoord compares radial values (stacked when stacking is
		/// active), both as plain absolute differences in data units. XandYCoord is the pixel
		/// Euclidean distance.
		/// </summary>
		private double GetPointDistance(int x, int y, CoordinateFocusEnum focus, int seriesIndex, int pointIndex)
		{
			double retval = double.MaxValue;
			ChartPoint p2 = ZeroDataPoint;
			ChartPoint p1 = ZeroDataPoint;
			switch (focus)
			{
				case CoordinateFocusEnum.XCoord:
					{
						p2 = getDataCoordFromCoord(x, y);
						p1 = getChartDataPoint(seriesIndex, pointIndex);
						retval = Math.Abs(p1.X - p2.X);
					}
					break;
				case CoordinateFocusEnum.YCoord:
					{
						p2 = getDataCoordFromCoord(x, y);
						p1 = getChartDataPoint(seriesIndex, pointIndex);
						if (this.isStacked)
						{
							p1 = GetStackedPoint(seriesIndex, pointIndex, p1);
						}
						retval = Math.Abs(p1.Y - p2.Y);
					}
					break;
				case CoordinateFocusEnum.XandYCoord:
					{
						p1 = GetPointCoord(seriesIndex, pointIndex);
						p2.X = p1.X - x;
						p2.Y = p1.Y - y;
						retval = Math.Sqrt(p2.X * p2.X + p2.Y * p2.Y);
					}
					break;
			}
			return retval;
		}
		/// <summary>
		/// Hole points are skipped; strict "&lt;" keeps the first of equal distances.
		/// </summary>
		public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus,
			out int seriesIndex, out int pointIndex, out int distance)
		{
			bool found = false;
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			double dist = Double.MaxValue;
			double d = 0;

			for (int i = 0, n = SeriesCollection.Count; i < n; i++)
			{
				ChartDataSeries each = (((ChartDataSeries)SeriesCollection[i]));
				ChartPoint[] coords = each.PointData.CopyDataOutPD();
				for (int j = 0, np = coords.Length; j < np; j++)
				{
					ChartPoint pt = coords[j];
					if (each.IsHole(pt.X) || each.IsHole(pt.Y)) continue;
					d = GetPointDistance(x, y, focus, i, j);
					if (d < dist)
					{
						seriesIndex = i;
						pointIndex = j;
						dist = d;
						found = true;
					}
				}
			}
			if (found)
				distance = (int)Math.Round(dist);
			return found;
		}
	}

	/// <summary>
	/// Radar variant: points sit at evenly spaced category angles, and an x value must equal a
	/// category exactly to be placed.
	/// </summary>
	internal class RadarDataMapper : PolarDataMapper
	{
		/// <summary>
		/// The X axis major values; their count fixes the angular spacing.
		/// </summary>
		protected double[] categoryValues = null; // category values placed around the circle
		protected XValueGroupIndex stackedData = null;		// to support stacked charts

		internal RadarDataMapper(Chart3DPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
			categoryValues = XAxis.GetMajorValues();
		}

		internal void SetStackedData(XValueGroupIndex stacked)
		{
			stackedData = stacked;
		}

		/// <summary>
		/// True once SetStackedData has received a non-null index.
		/// </summary>
		protected override bool isStacked
		{
			get
			{
				if (stackedData == null)
					return false;
				return true;
			}
		}

		public override Point getCoordFromDataCoord(double x, double y)
		{
			Point pt = OriginPoint;
			int n = categoryValues.Length;
			int ii;
			for (ii = 0; ii < n; ii++)
			{
				if (x == categoryValues[ii])
					break;
			}
			if (ii >= n)
				return pt;
			// Category index ii becomes a quarter turn plus ii/n of the full circle. Example:
			// _circularMax=360, n=4, ii=1 gives 90+90=180. An x value that matches no category
			// returns OriginPoint.
			x = circular._circularMax;
			x = 0.25 * x + ii * x / n;

			double angle = circular.ToRadians(x + angleOffset);
			double radius;
			if (invertRadius)
				radius = valueOrigin - y;
			else
				radius = y - valueOrigin;

			// Both axes are negated here and aspectRatio scales x rather than y, unlike the polar
			// mapping.
			pt.X = (int)Math.Round(-aspectRatio * radius * Math.Cos(angle) * radiusScale + centerPoint.X);
			pt.Y = (int)Math.Round(-radius * Math.Sin(angle) * radiusScale + centerPoint.Y);

			return pt;
		}

		/// <summary>
		/// Snaps the pixel's angle to the nearest category. Example: 4 categories give an increment
		/// of π/2, and an adjusted angle of 1.0 rad resolves to category 1. Past the last category,
		/// the remaining gap to the full circle wraps to category 0.
		/// </summary>
		public override ChartPoint getDataCoordFromCoord(int x, int y)
		{
			double dx, dy, dr, da;
			dx = x - centerPoint.X; dy = y - centerPoint.Y;
			dr = Math.Sqrt(dx * dx + dy * dy);
			dx /= -dr * aspectRatio;
			dy /= -dr;
			da = Math.Atan2(dy, dx);
			double maxang = 2 * Math.PI;
			da -= circular.GetStartRadians();
			// radar is rotated by an extra 90 deg
			da -= (Math.PI / 2);
			da %= maxang;
			if (da < 0) da += maxang;
			// y and x are reused as the category count and the category index.
			y = categoryValues.Length;
			double increment = maxang / y;
			x = DoubleToInt(da / increment);
			if (x < y - 1)
			{
				if (Math.Abs(da - x * increment) > Math.Abs((x + 1) * increment - da)) x++;
			}
			else
			{
				if (Math.Abs(da - x * increment) > Math.Abs(maxang - da)) x = 0;
			}
			dr /= radiusScale;
			if (invertRadius)
				dr = valueOrigin - dr;
			else
				dr += valueOrigin;
			ChartPoint pt = new ChartPoint(categoryValues[x], dr);
			return pt;
		}

		// returns the point with the stacked y value of the series at the point's x value,
		// or ZeroDataPoint if there is none or it lies outside the data range
		public override ChartPoint GetStackedPoint(int ser, int pt, ChartPoint dp)
		{
			XValueGroupIndex.XValueGroup he = stackedData.FindGroup(dp.X);
			if (he == null)
				return ZeroDataPoint;
			XValueGroupIndex.SeriesPoint so = he.FindBySeries(ser);
			if (so == null)
				return ZeroDataPoint;
			double dy = so.Value;
			if (dy < minDataValue || dy > maxDataValue || Data.IsHole(dy))
				return ZeroDataPoint;
			dp.Y = dy;
			return dp;
		}

		/// <summary>
		/// Without stacked data the polar behaviour applies; with it, the range check runs after
		/// the stacked value replaces y.
		/// </summary>
		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			if (stackedData == null)
				return base.getChartDataPointPosition(seriesIndex, pointIndex);

			ChartPoint vec = getChartDataPoint(seriesIndex, pointIndex);
			if ((!IsDataPointValid(vec)))
				return OriginPoint;
			if (isStacked)
			{
				vec = GetStackedPoint(seriesIndex, pointIndex, vec);
			}
			if (vec.Y < minDataValue || vec.Y > maxDataValue)
				return OriginPoint;

			return getCoordFromDataCoord(vec.X, vec.Y);
		}

		/// <summary>
		/// Counts the AreaPoints sets that belong to series iser.
		/// </summary>
		public virtual int getAreaArrayCount(int iser)
		{
			int retVal = 0;
			if (AreaPoints != null)
				foreach (SeriesRenderer2.PointSetInfo k in AreaPoints)
				{
					if (k.SeriesIndex == iser)
						retVal++;
				}
			return retVal;
		}

		/// <summary>
		/// Returns the first set matching both the series and the array index, or null.
		/// </summary>
		private SeriesRenderer2.PointSetInfo FindPointSet(int iser, int jarr)
		{
			if (AreaPoints != null)
				foreach (SeriesRenderer2.PointSetInfo k in AreaPoints)
				{
					if (k.SeriesIndex == iser && k.ArrayIndex == jarr)
					{
						return k;
					}
				}
			return null;
		}

		/// <summary>
		/// Returns null when no set matches.
		/// </summary>
		public virtual double[] getAreaX(int iser, int iarr)
		{
			SeriesRenderer2.PointSetInfo ff = FindPointSet(iser, iarr);
			if (ff != null)
				return ff.XValues;
			return null;
		}

		public virtual double[] getAreaY(int iser, int iarr)
		{
			SeriesRenderer2.PointSetInfo ff = FindPointSet(iser, iarr);
			if (ff != null)
				return ff.YValues;
			return null;
		}
	}

	/// <summary>
	/// Width/height pair kept in double precision; IsEmpty means both are zero.
	/// </summary>
	internal struct ChartSize
	{
		public ChartSize(int w, int h)
		{
			_width = w;
			_height = h;
		}
		public ChartSize(float w, float h)
		{
			_width = w;
			_height = h;
		}
		public ChartSize(double w, double h)
		{
			_width = w;
			_height = h;
		}
		public ChartSize(Size s)
		{
			_width = s.Width;
			_height = s.Height;
		}
		public ChartSize(SizeF s)
		{
			_width = s.Width;
			_height = s.Height;
		}
		public ChartSize(ChartSize s)
		{
			_width = s._width;
			_height = s._height;
		}

		public static ChartSize Empty
		{
			get
			{
				return new ChartSize(0, 0);
			}
		}
		private double _width, _height;
		public double Width
		{
			get
			{
				return _width;
			}
			set
			{
				_width = value;
			}
		}
		public double Height
		{
			get
			{
				return _height;
			}
			set
			{
				_height = value;
			}
		}

		public bool IsEmpty
		{
			get
			{
				return _width == 0 && _height == 0;
			}
		}

		public Size ToSize()
		{
			// Rounds by adding 0.5 and truncating, so 2.5 becomes 3 and 2.4 becomes 2.
			return new Size((int)(_width + 0.5), (int)(_height + 0.5));
		}
		public SizeF ToSizeF()
		{
			return new SizeF((float)_width, (float)_height);
		}
		public ChartPoint ToChartPoint()
		{
			return new ChartPoint(_width, _height);
		}

		public bool IsSameSize(ChartSize s)
		{
			return _width == s._width && _height == s._height;
		}

		public bool Equals(object obj)
		{
			return (obj is ChartSize && IsSameSize((ChartSize)obj));
		}
	}

	/// <summary>
	/// Double-precision point where NaN marks "no value". Only the pair with both coordinates NaN
	/// counts as empty.
	/// </summary>
	internal struct ChartPoint
	{
		// we must define 'Empty' points since the Point class doesn't provide 
		// any way of doing so if the default construct takes no parameters
		private double _x, _y;
		/// <summary>
		/// Point's empty marker is (int.MinValue, int.MinValue). A point with only one coordinate
		/// at MinValue still counts as having a value.
		/// </summary>
		public static bool HasValuePoint(Point p)
		{
			return (p.X != int.MinValue || p.Y != int.MinValue);
		}
		public static bool HasValuePointF(PointF p)
		{
			return (!(float.IsNaN(p.X)) || !(float.IsNaN(p.Y)));
		}
		public static bool HasValueChart(ChartPoint pt)
		{
			return (!(double.IsNaN(pt._x)) || !(double.IsNaN(pt._y)));
		}

		private bool HasValue
		{
			get
			{
				return !double.IsNaN(_x) || !double.IsNaN(_y);
			}
		}
		public static ChartPoint NaN
		{
			get
			{
				return new ChartPoint(double.NaN, double.NaN);
			}
		}

		public static PointF NaNF
		{
			get
			{
				return new PointF(float.NaN, float.NaN);
			}
		}
		public static Point EmptyPoint
		{
			get
			{
				return new Point(int.MinValue, int.MinValue);
			}
		}

		public static ChartPoint Zero
		{
			get
			{
				return new ChartPoint(0, 0);
			}
		}

		public ChartPoint(int x, int y)
		{
			_x = x;
			_y = y;
		}
		public ChartPoint(float x, float y)
		{
			_x = x;
			_y = y;
		}
		public ChartPoint(double x, double y)
		{
			_x = x;
			_y = y;
		}
		public ChartPoint(ChartPoint p)
		{
			_x = p._x;
			_y = p._y;
		}
		/// <summary>
		/// An empty Point becomes a NaN ChartPoint, so emptiness survives the conversion.
		/// </summary>
		public ChartPoint(Point p)
		{
			if (HasValuePoint(p))
			{
				_x = p.X;
				_y = p.Y;
			}
			else
			{
				_x = double.NaN;
				_y = double.NaN;
			}
		}
		public ChartPoint(PointF p)
		{
			if (HasValuePointF(p))
			{
				_x = p.X;
				_y = p.Y;
			}
			else
			{
				_x = double.NaN;
				_y = double.NaN;
			}
		}

		public double X
		{
			get
			{
				return _x;
			}
			set
			{
				_x = value;
			}
		}
		public double Y
		{
			get
			{
				return _y;
			}
			set
			{
				_y = value;
			}
		}

		public bool IsZero
		{
			get
			{
				return _x == 0 && _y == 0;
			}
		}

		/// <summary>
		/// Mutates this struct; when it is called on a copy, the change stays in that copy.
		/// </summary>
		public void Offset(double dx, double dy)
		{
			_x += dx;
			_y += dy;
		}
		public bool EqualsPoint(ChartPoint pt)
		{
			return _x == pt._x && _y == pt._y;
		}
		public bool EqualsObject(object obj)
		{
			return (obj is ChartPoint && EqualsPoint((ChartPoint)obj));
		}
		/// <summary>
		/// Rounds by adding 0.5 and truncating. An empty point maps back to the (int.MinValue,
		/// int.MinValue) marker.
		/// </summary>
		public Point ToPoint()
		{
			if (HasValue)
			{
				return new Point((int)(_x + 0.5), (int)(_y + 0.5));
			}
			else
				return new Point(int.MinValue, int.MinValue);
		}
		public PointF ToPointF()
		{
			if (HasValue)
			{
				return new PointF((float)_x, (float)_y);
			}
			else
				return new PointF(float.NaN, float.NaN);
		}

		public double DistanceTo(ChartPoint p)
		{
			double dx = p._x - _x;
			double dy = p._y - _y;
			return Math.Sqrt(dx * dx + dy * dy);
		}
		public void Add(ChartPoint p)
		{
			_x += p._x;
			_y += p._y;
		}
		public void Add(PointF p)
		{
			_x += p.X;
			_y += p.Y;
		}
		public void Add(Point p)
		{
			_x += p.X;
			_y += p.Y;
		}
		public void Add(ChartSize s)
		{
			_x += s.Width;
			_y += s.Height;
		}
		public void Add(SizeF s)
		{
			_x += s.Width;
			_y += s.Height;
		}
		public void Add(Size s)
		{
			_x += s.Width;
			_y += s.Height;
		}
		/// <summary>
		/// Converts element by element, so NaN points stay NaN. A zero-length input returns null,
		/// not an empty array.
		/// </summary>
		public static PointF[] ToPointFArray(ChartPoint[] array)
		{
			PointF[] ret = null;

			int n = array.Length;
			if (n > 0)
			{
				ret = (PointF[])System.Array.CreateInstance(typeof(PointF), n);
				for (int i = 0; i < n; i++)
				{
					ref PointF each = ref ret[i];
					each = array[i].ToPointF();
				}
			}
			return ret;
		}
	}
}
