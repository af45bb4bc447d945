/*
 * Base for per-group plot caches. It holds the group, the plot area and the X and Y axes the group
 * maps to, plus the optional CachedPoints and AreaPoints that other code fills. getChartDataPoint
 * reads a point from the series and turns hidden series, bad indices and holes into ZeroDataPoint.
 * getRectFromDataIndex builds a symbol-sized square around whatever getChartDataPointPosition
 * returns, so subclasses get rectangles by overriding only the position. The remaining query
 * methods return empty, null or NaN results, and the log helpers forward to the chosen axes.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
	internal abstract class PlotCacheBase : C1.Win.C1Chart.iPlotCache
	{
		/// <summary>
		/// One value per series and X. CartesianPlotCache matches entries by SeriesIndex and exact
		/// XValue equality.
		/// </summary>
		public class CachedPoint
		{
			public int SeriesIndex = 0;
			public double XValue = 0.0;
			public double YValue = 0.0;

			public CachedPoint()
			{
			}

			public CachedPoint(int series, double xval, double yval)
			{
				this.Set(series, xval, yval);
			}

			public CachedPoint(int series, PointF pf)
			{
				this.Set(series, (double)pf.X, (double)pf.Y);
			}

			public CachedPoint(int series, ChartPoint pf)
			{
				this.Set(series, pf.X, pf.Y);
			}

			private void Set(int series, double xval, double yval)
			{
				this.SeriesIndex = series;
				this.XValue = xval;
				this.YValue = yval;
			}
		}

		/// <summary>
		/// The typed indexer casts each element, so anything other than a CachedPoint stored in the
		/// list throws InvalidCastException on read.
		/// </summary>
		public class CachedPointList : System.Collections.ArrayList
		{
			public CachedPoint this[int index]
			{
				get
				{
					return (PlotCacheBase.CachedPoint)base[index];
				}
			}
		}

		/// <summary>
		/// Null until the first AddCachedPoint call; the null test picks the cached or raw path in
		/// CartesianPlotCache and decides isStacked.
		/// </summary>
		protected CachedPointList CachedPoints;
		internal C1.Win.C1Chart.ChartGroup Group;
		internal C1.Win.C1Chart.Chart3DPlot Plot;
		/// <summary>
		/// Holds SeriesRenderer2.PointSetInfo entries, searched by series and array index in
		/// CartesianPlotCache.
		/// </summary>
		internal System.Collections.ArrayList AreaPoints;
		internal C1.Win.C1Chart.ChartAxis AxisX;
		internal C1.Win.C1Chart.ChartAxis AxisY;

		internal PlotCacheBase(C1.Win.C1Chart.Chart3DPlot plotarea, C1.Win.C1Chart.ChartGroup group)
		{
			this.CachedPoints = null;
			this.AreaPoints = null;
			this.Plot = plotarea;
			this.Group = group;
			this.AxisX = plotarea.ChartArea.AxisX;
			// Group1 maps onto the secondary Y axis and every other group onto AxisY, matching
			// LoadAxisRanges in CartesianPlotCache.
			if (this.Group.Equals(this.Group._chart.ChartGroups.Group1))
			{
				this.AxisY = plotarea.ChartArea.AxisY2;
			}
			else
			{
				this.AxisY = plotarea.ChartArea.AxisY;
			}
		}

		internal ChartData Data
		{
			get
			{
				return this.Group.ChartData;
			}
		}

		internal ChartDataSeriesCollection SeriesCollection
		{
			get
			{
				return this.Data.SeriesList;
			}
		}

		internal ChartDataSeries GetSeries(int index)
		{
			return this.SeriesCollection[index];
		}

		internal bool IsPointValid(Point point)
		{
			return ChartPoint.HasValuePoint(point);
		}

		internal bool IsDataPointValid(C1.Win.C1Chart.ChartPoint point)
		{
			return ChartPoint.HasValueChart(point);
		}

		internal Point OriginPoint
		{
			get
			{
				return ChartPoint.EmptyPoint;
			}
		}

		/// <summary>
		/// Returns ChartPoint.NaN; it serves as the no-value data point that IsDataPointValid is
		/// applied to.
		/// </summary>
		internal C1.Win.C1Chart.ChartPoint ZeroDataPoint
		{
			get
			{
				return ChartPoint.NaN;
			}
		}

		internal int ToIntPair(int value, int divisor)
		{
			return C1.Win.C1ChartBase.AxisMath.Divide(value, divisor);
		}

		internal int FloatToInt(float value)
		{
			return C1.Win.C1ChartBase.AxisMath.FloatToInt(value);
		}

		internal int DoubleToInt(double value)
		{
			return C1.Win.C1ChartBase.AxisMath.DoubleToInt(value);
		}

		internal int IntToPixel(int value)
		{
			return C1.Win.C1ChartBase.AxisMath.Halve(value);
		}

		internal PointF ToPointF(Point point)
		{
			return new PointF((float)point.X, (float)point.Y);
		}

		/// <summary>
		/// Only Show and ExcludeHoles count as drawable; any other Display value hides the series
		/// from lookups and searches.
		/// </summary>
		internal bool IsSeriesDrawable(ChartDataSeries series)
		{
			return series.Display == SeriesDisplayEnum.Show || series.Display == SeriesDisplayEnum.ExcludeHoles;
		}

		protected virtual bool isStacked
		{
			get
			{
				return this.CachedPoints != null;
			}
		}

		public void AddCachedPoint(int series, C1.Win.C1Chart.ChartPoint point)
		{
			if (this.CachedPoints == null)
			{
				this.CachedPoints = new CachedPointList();
			}
			this.CachedPoints.Add(new CachedPoint(series, point));
		}

		/// <summary>
		/// Checks both indices and drawability before reading. Extended data index 0 is X and index
		/// 1 is Y, and a hole in either gives ZeroDataPoint.
		/// </summary>
		public virtual C1.Win.C1Chart.ChartPoint getChartDataPoint(int seriesIndex, int pointIndex)
		{
			C1.Win.C1Chart.ChartPoint pt = this.ZeroDataPoint;
			if (seriesIndex >= 0 && seriesIndex < this.SeriesCollection.Count)
			{
				ChartDataSeries chartDataSeries = this.GetSeries(seriesIndex);
				if (this.IsSeriesDrawable(chartDataSeries) && pointIndex >= 0 && pointIndex < chartDataSeries.PointData.Length)
				{
					double[] extendedPointData = chartDataSeries.getExtendedPointData(pointIndex);
					pt = new C1.Win.C1Chart.ChartPoint(extendedPointData[0], extendedPointData[1]);
					if (chartDataSeries.IsHole(pt.X) || chartDataSeries.IsHole(pt.Y))
					{
						pt = this.ZeroDataPoint;
					}
				}
			}
			return pt;
		}

		public virtual Point getCoordFromDataCoord(double x, double y)
		{
			return this.OriginPoint;
		}

		public virtual C1.Win.C1Chart.ChartPoint getDataCoordFromCoord(int x, int y)
		{
			return this.ZeroDataPoint;
		}

		public virtual Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			return this.OriginPoint;
		}

		public virtual C1.Win.C1Chart.ChartPoint getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			return this.ZeroDataPoint;
		}

		public virtual C1.Win.C1Chart.ChartPoint getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			return this.ZeroDataPoint;
		}

		public virtual bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex, out int distance)
		{
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			return false;
		}

		/// <summary>
		/// Integer halving centres the square. Size 7 at (50,40) gives (47,37,7,7).
		/// </summary>
		public virtual Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Rectangle empty = Rectangle.Empty;
			Point chartDataPointPosition = this.getChartDataPointPosition(seriesIndex, pointIndex);
			if (this.IsPointValid(chartDataPointPosition))
			{
				int size = this.Group.ChartData.SeriesList[seriesIndex].SymbolStyle.Size;
				empty = new Rectangle(chartDataPointPosition.X - size / 2, chartDataPointPosition.Y - size / 2, size, size);
			}
			return empty;
		}

		/// <summary>
		/// Normalised vector from (x1,y1) toward (x2,y2). Example: (0,0) to (3,4) gives (0.6,0.8).
		/// Identical points give length 0, and both components become NaN.
		/// </summary>
		public static C1.Win.C1Chart.ChartPoint GetUnitVector(double x1, double y1, double x2, double y2)
		{
			C1.Win.C1Chart.ChartPoint result = new C1.Win.C1Chart.ChartPoint(x2 - x1, y2 - y1);
			double length = Math.Sqrt(result.X * result.X + result.Y * result.Y);
			result.X /= length;
			result.Y /= length;
			return result;
		}

		public virtual C1.Win.C1Chart.ChartPoint GetPointCoord(int seriesIndex, int pointIndex)
		{
			return new C1.Win.C1Chart.ChartPoint(this.getChartDataPointPosition(seriesIndex, pointIndex));
		}

		public double CalcTriangleDistance(double x1, double y1, double x2, double y2, double px, double py)
		{
			return C1.Win.C1ChartBase.AxisMath.PointSegmentDistance(x1, y1, x2, y2, px, py);
		}

		public virtual int get3DPolyCount()
		{
			return 0;
		}

		public virtual Point get3DPolyDataIndex(int i)
		{
			return Point.Empty;
		}

		public virtual PointF[] get3DPoly(int i)
		{
			return null;
		}

		public virtual int getAreaArrayCount(int iser)
		{
			return 0;
		}

		public virtual double[] getAreaX(int iser, int iarr)
		{
			return null;
		}

		public virtual double[] getAreaY(int iser, int iarr)
		{
			return null;
		}

		/// <summary>
		/// The log helpers use the axes picked in the constructor.
		/// </summary>
		public double TransformX(double value)
		{
			return this.AxisX.ToLogScale(value);
		}

		public double TransformY(double value)
		{
			return this.AxisY.ToLogScale(value);
		}

		public double InverseTransformX(double value)
		{
			return this.AxisX.FromLogScale(value);
		}

		public double InverseTransformY(double value)
		{
			return this.AxisY.FromLogScale(value);
		}
	}
}
