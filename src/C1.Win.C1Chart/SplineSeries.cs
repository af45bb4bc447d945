/*
 * Interpolates a Y value for any X from a set of chart points and uses it to stack one series on
 * another. SplineInterpolator copies the points into SortablePoint objects sorted by X. It answers
 * Interpolate with straight lines between neighbours, or with a cubic spline whose second
 * derivatives are solved once and cached. Both paths keep a cursor, oldIndex, that only moves
 * forward between resets, so queries must come in ascending X unless ResetIndex is called.
 * SplineSeries keeps the current interpolator; decompose adds the previous curve's value to each
 * new point and rebuilds the interpolator, its sorted points and the per-point valid flags.
 */
using System;

namespace C1.Win.C1Chart
{
	internal class SplineInterpolator
	{
		internal void BuildPoints(ChartPoint[] baseVals)
		{
			int len = baseVals.Length;
			int i = 0;
			
			sortedPoints = new SortablePoint[len];

			isMonotonic = (len <= 1) || (baseVals[0].X == baseVals[1].X);
			if (!isMonotonic)
			{
				if (baseVals[0].X < baseVals[1].X)
				{
					// normal sorting
					for (i = 2; i < len; i++)
					{
						if (baseVals[i-1].X >= baseVals[i].X)
						{
							break;
						}
					}
				}
				else
				{
					// reverse order
					for (i = 2; i < len; i++)
					{
						if (baseVals[i-1].X <= baseVals[i].X)
						{
							break;
						}
					}
				}
				isMonotonic = (i != len);
			}

			// Cubic mode is switched off whenever isMonotonic ends up true.
			if (isCubic && isMonotonic)
			{
				isCubic = false;
			}

			// Cubic points carry no index, so equal X values sort by Y; the linear branch stores
			// each point's input position, so equal X values keep their input order.
			if (isCubic)
			{
				// make data (used to call Array.Sort)
				for (i = 0; i < len; i++)
				{
					sortedPoints[i] = new SortablePoint(baseVals[i]);
				}
			}
			else
			{
				// make data (used to call Array.Sort)
				for (i = 0; i < len; i++)
				{
					sortedPoints[i] = new SortablePoint(baseVals[i], i);
				}
			}

			// sort
			System.Array.Sort(sortedPoints);
		}

		/// <summary>
		/// Sorted ascending by X once BuildPoints finishes; all interpolation reads this array.
		/// </summary>
		internal SortablePoint[] sortedPoints = null; //x, y, index
		internal bool isCubic = false; // use cubic spline interpolation
		internal bool isMonotonic = false;
		/// <summary>
		/// When false, an X outside the data range interpolates to 0; when true, the end segment's
		/// line is extended.
		/// </summary>
		internal bool extrapolate = false;
		
		/// <summary>
		/// Index of the sorted point at or left of the last queried X; -1 means the cursor is not
		/// yet placed.
		/// </summary>
		private int oldIndex = -1;

		internal SplineInterpolator(ChartPoint[] baseVals)
		{
			BuildPoints(baseVals);
		}

		internal SplineInterpolator(ChartPoint[] baseVals, bool cubic)
		{
			isCubic = cubic;
			BuildPoints(baseVals);
		}

		internal SplineInterpolator(ChartPoint[] baseVals, bool cubic, bool extrapolate)
		{
			isCubic = cubic;
			BuildPoints(baseVals);
			// Set after BuildPoints, which does not read it.
			this.extrapolate = extrapolate;
		}

		internal bool IsCubic
		{
			get
			{
				return isCubic;
			}
		}

		internal bool IsMonotonic
		{
			get
			{
				return isMonotonic;
			}
		}

		// convert back into 1 dimentional double/float arrays
		internal double[] GetXValues()
		{
			int len = sortedPoints.Length;

			double[] res = new double[len];
			for (int i = 0; i < len; i++)
				res[i] = sortedPoints[i].X;

			return res;
		}

		internal ChartPoint[] GetPoints()
		{
			int len = sortedPoints.Length;

			ChartPoint[] res = new ChartPoint[len];
			for (int i = 0; i < len; i++)
				res[i] = sortedPoints[i].ToPoint();

			return res;
		}

		// SECTION: internal mechanisms
		internal void ResetIndex()
		{
			oldIndex = -1;
		}

		/// <summary>
		/// Also drops the cached spline derivatives, so the next cubic call solves them again.
		/// </summary>
		internal void ResetCache()
		{
			oldIndex = -1;
			secondDerivatives = null;
		}

		/// <summary>
		/// Slope and intercept of the line through two points. Equal X values divide by zero in
		/// double arithmetic, giving infinite or NaN results rather than an exception.
		/// </summary>
		private void line(SortablePoint pd1, SortablePoint pd2, out double m, out double b)
		{
			m = (pd2.Y - pd1.Y) / (pd2.X - pd1.X);
			b = pd1.Y - m * pd1.X;
		}

		// returns Y in linear interpolation
		private double linearInterpolate(double xV)
		{
			if (sortedPoints.Length > 0)
			{
				int dataLength = sortedPoints.Length;

				// A single point answers only its own X; any other X gives 0, as does an empty
				// array.
				if (dataLength == 1 && xV == sortedPoints[0].X)
				{
					return sortedPoints[0].Y;
				}
				else if (dataLength < 2)
				{
					return 0;  // there are not enough vertices
				}

				double l1 = 1;
				double r1 = 0;
				
				// First query after a reset: an X left of the data is matched exactly,
				// extrapolated along the first segment (leaving the cursor unplaced), or answered
				// with 0. Otherwise the cursor starts at 0.
				if (oldIndex == -1)
				{
					if (xV <= sortedPoints[0].X)
					{
						if (xV == sortedPoints[0].X)
						{
							oldIndex = 0;
							return sortedPoints[0].Y;
						}
						else if (!extrapolate)
						{
							return 0;  // no extrapolation 
						}
						else
						{
							line(sortedPoints[0], sortedPoints[1], out l1, out r1);
						}
					}
					else
					{
						oldIndex = 0; // initial Index calculated
					}
				}
				
				if (oldIndex >= 0)
				{
					// Advances the cursor toward xV. It never moves back, so queries must not go
					// to a smaller X without ResetIndex.
					while (oldIndex < dataLength - 1 && sortedPoints[oldIndex+1].X <= xV)
					{
						if (xV == sortedPoints[oldIndex+1].X)
						{
							if (oldIndex < (dataLength-3) && xV == sortedPoints[oldIndex+1].X)
							{
								// for step lines - two equal points
								// return last only
								oldIndex++;
								return sortedPoints[oldIndex].Y;
							}
						}
						oldIndex++;
					}

					if (xV == sortedPoints[oldIndex].X)
					{
						return sortedPoints[oldIndex].Y;
					}
					
					// Past the last point there is no right neighbour: the result is 0 without
					// extrapolation, otherwise the last segment's line. Example: with points (0,0)
					// and (2,4), X = 1 gives slope 2 and Y 2; X = 3 then gives 0, or 6 with
					// extrapolation.
					int i = oldIndex;
					if (i >= dataLength-1)
					{
						if (!extrapolate)
						{
							return 0; //no extrapolation
						}

						i = dataLength-2;
					}

					line(sortedPoints[i], sortedPoints[i+1], out l1, out r1);

				}
				
				double newYV = l1 * xV + r1;

				return newYV;
			}
			
			return 0;
		}

		// cached data
		internal double[] secondDerivatives = null;

		// returns Y in cubic spline interpolation
		private double cubicInterpolate(double xV)
		{
			int i=0; 
			int pl=0;
	
			// curve preparetion
			if (secondDerivatives==null && sortedPoints.Length>0)
			{
				// With three points or fewer, the spline is skipped and linear interpolation is
				// used; nothing is cached, so the check repeats on each call.
				pl = sortedPoints.Length;
				if (pl<=3)
				{
					return linearInterpolate(xV);
				}

				// Natural spline: the second derivatives at both ends are fixed at 0, and the
				// tridiagonal system for the inner ones is solved by a forward sweep here and back
				// substitution below, leaving the result in l.
				double[] d = new double[pl-1];
				double[] l = new double[pl];
			
				SortablePoint[] pdv = sortedPoints;

				d[0] = 0;
				l[0] = 0;
				l[pl-1] = 0;

				for (i=1;i<pl-1;i++)
				{
					double xm = pdv[i].X - pdv[i-1].X;
					double ym = pdv[i].Y - pdv[i-1].Y;
					double xp = pdv[i+1].X - pdv[i].X;
					double yp = pdv[i+1].Y - pdv[i].Y;
					double om = xp+xm;
					double om1 = xm/om;
					double bm = om1 * l[i-1] + 2;
					l[i] = (om1-1)/bm;
					d[i] = (6*(yp/xp-ym/xm)/om - om1*d[i-1])/bm;
				}

				for (i=pl-2;i>=0;i--)
				{
					l[i]=l[i]*l[i+1]+d[i];
				}

				secondDerivatives = l;
				pdv = null;
				l=null;
			}

			// Left of the first point, and at or past the last, the linear path answers with its
			// own extrapolate rule.
			if (secondDerivatives!=null)
			{
				if (oldIndex == -1)
				{
					if (xV < sortedPoints[0].X) return linearInterpolate(xV);
					else oldIndex =  0; //first cached Index
				}

				pl = sortedPoints.Length;
				while (oldIndex < pl-1  && sortedPoints[oldIndex+1].X<=xV)
				{
					oldIndex++;
				}

				if (oldIndex >= pl-1) return linearInterpolate(xV);

				SortablePoint[] pdv = sortedPoints;
				
				i = oldIndex;
				int i1 = oldIndex+1;
				// bi and bi1 weight the left and right points and sum to 1. At xV equal to the
				// left X, bi is 1 and bi1 is 0, both cubic terms vanish, and the point's own Y is
				// returned.
				double x1 = pdv[i1].X - pdv[i].X;
				double bi = (pdv[i1].X - xV) /x1;
				double bi1 = (xV - pdv[i].X) /x1;
				
				double newYV = bi * pdv[i].Y + bi1 * pdv[i1].Y + 
					((bi*bi*bi -bi)*secondDerivatives[i] +  (bi1*bi1*bi1 - bi1) * secondDerivatives[i1])*x1*x1/6.0;

				return newYV;
			}

			return 0;
		}

		public double Interpolate(double xV)
		{
			double resY;
			if (isCubic)
			{
				resY = cubicInterpolate(xV);
			}
			else
			{
				resY = linearInterpolate(xV);
			}

			return resY;
		}

	
		// point class. Implements IComparable interface for Array.Sort
		internal class SortablePoint : System.IComparable
		{
			public double X = 0;
			public double Y = 0;
			private int ind = 0;

			public SortablePoint(double x, double y)
			{
				this.X = x;
				this.Y = y;
			}

			public SortablePoint(double x, double y, int ind)
			{
				this.X = x;
				this.Y = y;
				this.ind = ind;
			}

			public SortablePoint(ChartPoint pd)
			{
				this.X = pd.X;
				this.Y = pd.Y;
			}

			public SortablePoint(ChartPoint pd, int ind)
			{
				this.X = pd.X;
				this.Y = pd.Y;
				this.ind = ind;
			}
			
			/// <summary>
			/// Orders by X, then by stored index, and by Y only when the indexes match, as they do
			/// for cubic points, whose index is always 0.
			/// </summary>
			public int CompareTo(object o)
			{
				int res = 0;
				SortablePoint vr = (SortablePoint)o;
				if (X<vr.X)
					res = -1;
				else if (X>vr.X)
					res = 1;
				else 
				{
					if (ind==vr.ind)
					{
						if (Y<vr.Y)
							res = -1;
						else if (Y>vr.Y)
							res = 1;
					}
					else if (ind<vr.ind)
						res = -1;
					else
						res = 1;
				}

				return res;
			}

			public ChartPoint ToPoint()
			{
				return new ChartPoint(X,Y);
			}
		}
	}

	internal partial class SplineSeries
	{
		/// <summary>
		/// Interpolator of the curve built so far; null until the second constructor or decompose
		/// sets it, and Points needs it.
		/// </summary>
		private SplineInterpolator _vo = null;
		private ChartPoint[] _rawPoints = null;
		private ChartPoint[] _points = null;
		private bool[] _pval = null;

		private bool _cubic = false;
		private bool _monotonic = false;
	
		private bool _cached = false;
		private bool _cachedCubic = false;
		private bool _cachedMonotonic = false;

		public SplineSeries()
		{
		}

		public SplineSeries(ChartPoint[] pf, bool cubic)
		{
			_vo = new SplineInterpolator(pf, cubic);

			_monotonic = _vo.IsMonotonic;
			_cubic = _vo.IsCubic;
		}

		/// <summary>
		/// Built lazily from the interpolator and then reused, so Reverse changes what later reads
		/// see.
		/// </summary>
		public ChartPoint[] Points
		{
			get
			{
				if (_points == null)
					_points = _vo.GetPoints();

				return _points;
			}
		}

		public ChartPoint[] SavedPoints
		{
			get
			{
				return _rawPoints;
			}
		}

		public bool SavedCubic
		{
			get
			{
				return _cachedCubic;
			}
		}

		public bool SavedMonotonic
		{
			get
			{
				return _cachedMonotonic;
			}
		}

		/// <summary>
		/// Without flags from decompose, every point is reported valid.
		/// </summary>
		public bool[] GetValidFlags()
		{
			if (_pval == null)
			{
				ChartPoint[] pv = Points;
				if (pv != null)
				{
					int len = pv.Length;
					
					_pval = new bool[len];
					for (int i=0;i<len;i++)
					{
						_pval[i] = true;
					}
				}
			}

			return _pval;
		}

		public bool IsValid(int index)
		{
			if (_pval==null) return true;

			return _pval[index];
		}

		public bool IsMonotonic
		{
			get
			{
				return _monotonic;
			}
		}

		/// <summary>
		/// Needs _points to be built already by Points or decompose. Only this array is reversed;
		/// the interpolator and the valid flags keep ascending X order.
		/// </summary>
		public void Reverse()
		{
			// points array is reversed
			int pLength = _points.Length;

			// swap first and last component
			for (int i = 0, j = pLength - 1; j > i; i++, j--)
			{
				ChartPoint vtx = _points[i];
				_points[i] = _points[j];
				_points[j] = vtx;
			}
		}

		public void SaveState()
		{
			// The cloned array keeps its order even if Reverse is called later.
			_rawPoints = (ChartPoint[])_points.Clone();
			_cachedMonotonic = _monotonic;
			_cachedCubic = _cubic;
		}

		public void SetPoints(ChartPoint[] arr, bool cubic)
		{
			decompose(arr, cubic, null);
		}

		/// <summary>
		/// A flagged point is invalid; otherwise the given default is returned.
		/// </summary>
		private bool autoCubic(bool unknownBase, bool[] val, int i)
		{
			if (val!=null && val[i]==true) return false;

			return unknownBase;
		}

		/// <summary>
		/// Stacks the points on the series set before: each y gets the previous curve's value
		/// at its x added. Points flagged in flags (holes set to 0) become invalid.
		/// </summary>
		internal void decompose(ChartPoint[] arr, bool cubic, bool[] flags)
		{
			int len = arr.Length;
			ChartPoint[] pts = new ChartPoint[len];
			// Each new Y gets the previous curve's value at its X; ResetIndex is needed because
			// arr is not sorted by X. Example: with previous points (0,1) and (2,3), new point
			// (1,5) becomes (1,7).
			for (int i = 0; i < len; i++)
			{
				pts[i] = arr[i];
				if (_vo != null)
				{
					_vo.ResetIndex();
					pts[i].Y += _vo.Interpolate(arr[i].X);
				}
			}

			_vo = new SplineInterpolator(pts, cubic);
			_cubic = _vo.IsCubic;
			_monotonic = _vo.IsMonotonic;
			_points = _vo.GetPoints();
			// Old flags are dropped; without new flags, all points count as valid.
			_pval = null;

			if (flags != null)
			{
				// the interpolator sorts by x, equal x in original order: bring the flags into that order
				int[] order = new int[len];
				for (int i = 0; i < len; i++)
					order[i] = i;
				Array.Sort(order, delegate(int a, int b)
				{
					int c = pts[a].X.CompareTo(pts[b].X);
					return (c != 0) ? c : a.CompareTo(b);
				});

				// _pval[k] belongs to the point at sorted position k and is false exactly when
				// that point's original flag is true.
				_pval = new bool[len];
				for (int i = 0; i < len; i++)
					_pval[i] = autoCubic(true, flags, order[i]);
			}
		}
	}

}
