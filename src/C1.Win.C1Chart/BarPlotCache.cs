/*
 * Answers position and hit-test queries for bar groups from bar rectangles already stored in the
 * Bars index, not by mapping data values through the axes. getRectFromDataIndex looks up the
 * point's X value in Bars, then that group's entry for the series, and returns its stored bounds.
 * getChartDataPointPosition derives an anchor point on that rectangle. getNearestDataPoint scans
 * every point, measures the gap to its rectangle through GetDistanceToBar, and finally lets the
 * Polys3D hit test replace the pick. Until Bars is assigned, every rectangle is empty, and the
 * scan can then only be answered by the 3D polygons.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
	internal class BarPlotCache : C1.Win.C1Chart.CartesianPlotCache
	{
		/// <summary>
		/// Bars laid out per X value; while it is null, getRectFromDataIndex returns
		/// Rectangle.Empty for every point.
		/// </summary>
		internal C1.Win.C1Chart.XValueGroupIndex Bars = null;

		/// <summary>
		/// Decides which end of the bar the anchor in getChartDataPointPosition sits on.
		/// </summary>
		private bool IsYAxisReversed
		{
			get
			{
				return this.Plot.ChartArea.AxisY.Reversed2;
			}
		}

		internal BarPlotCache(C1.Win.C1Chart.Chart3DPlot plotarea, C1.Win.C1Chart.ChartGroup group) : base(plotarea, group)
		{
		}

		/// <summary>
		/// The anchor is the middle of the bar's value end. For an upright bar at (10,20) with
		/// width 7 and height 30, this gives X = 10 + 4 = 14 and Y = 20, or Y = 50 when the Y axis
		/// is reversed. In transposed charts the roles swap: Y is centred and X is the right edge,
		/// or the left edge when reversed. OriginPoint is returned when the bar has no rectangle.
		/// </summary>
		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			Point point = this.OriginPoint;
			Rectangle rectFromDataIndex = this.getRectFromDataIndex(seriesIndex, pointIndex);
			if (!rectFromDataIndex.IsEmpty)
			{
				point = rectFromDataIndex.Location;
				if (this.IsTransposed)
				{
					// Adding 1 before halving rounds the half up, so a bar 7 pixels high starting
					// at Top 20 gets Y 24 rather than 23.
					point.Y += (rectFromDataIndex.Height + 1) / 2;
					if (!this.IsYAxisReversed)
					{
						point.X += rectFromDataIndex.Width;
					}
				}
				else
				{
					point.X += (rectFromDataIndex.Width + 1) / 2;
					if (this.IsYAxisReversed)
					{
						point.Y += rectFromDataIndex.Height;
					}
				}
			}
			return point;
		}

		/// <summary>
		/// Gives Rectangle.Empty in three cases: getChartDataPoint rejects the point (hidden
		/// series, index out of range or a hole), Bars is null, or no bar matches both the point's
		/// X value and the series.
		/// </summary>
		public override Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Rectangle empty = Rectangle.Empty;
			C1.Win.C1Chart.ChartPoint chartDataPoint = base.getChartDataPoint(seriesIndex, pointIndex);
			if (!this.IsDataPointValid(chartDataPoint))
			{
				return empty;
			}
			if (this.Bars == null)
			{
				return empty;
			}
			C1.Win.C1Chart.XValueGroupIndex.XValueGroup valueGroup = this.Bars.FindGroup(chartDataPoint.X);
			if (valueGroup != null)
			{
				C1.Win.C1Chart.XValueGroupIndex.SeriesPoint seriesPoint = valueGroup.FindBySeries(seriesIndex);
				if (seriesPoint != null)
				{
					empty = seriesPoint.Bounds;
				}
			}
			return empty;
		}

		/// <summary>
		/// Pixel distance from (x,y) to the bar's rectangle, or double.MaxValue when the bar has
		/// none; getNearestDataPoint never accepts that value, because its running minimum also
		/// starts at double.MaxValue.
		/// </summary>
		private double GetDistanceToBar(int x, int y, CoordinateFocusEnum focus, int iser, int ipt)
		{
			double result = double.MaxValue;
			Rectangle rectFromDataIndex = this.getRectFromDataIndex(iser, ipt);
			if (rectFromDataIndex.IsEmpty)
			{
				return result;
			}
			double distance1 = 0.0;
			double distance2 = 0.0;
			switch (focus)
			{
			// Euclidean distance to the rectangle, which is 0 inside it. For Left 10, Top 20 and a
			// query at (7,16), the gaps are 3 and 4, so the result is 5. Beside the rectangle only
			// the horizontal or vertical gap counts.
			case CoordinateFocusEnum.XandYCoord:
				if (x < rectFromDataIndex.Left)
				{
					distance1 = (double)(rectFromDataIndex.Left - x);
					if (y < rectFromDataIndex.Top)
					{
						distance2 = (double)(rectFromDataIndex.Top - y);
						result = Math.Sqrt(distance1 * distance1 + distance2 * distance2);
					}
					else if (y > rectFromDataIndex.Bottom)
					{
						distance2 = (double)(y - rectFromDataIndex.Bottom);
						result = Math.Sqrt(distance1 * distance1 + distance2 * distance2);
					}
					else
					{
						result = distance1;
					}
				}
				else if (x > rectFromDataIndex.Right)
				{
					distance1 = (double)(x - rectFromDataIndex.Right);
					if (y < rectFromDataIndex.Top)
					{
						distance2 = (double)(rectFromDataIndex.Top - y);
						result = Math.Sqrt(distance1 * distance1 + distance2 * distance2);
					}
					else if (y > rectFromDataIndex.Bottom)
					{
						distance2 = (double)(y - rectFromDataIndex.Bottom);
						result = Math.Sqrt(distance1 * distance1 + distance2 * distance2);
					}
					else
					{
						result = distance1;
					}
				}
				else if (y < rectFromDataIndex.Top)
				{
					result = (double)(rectFromDataIndex.Top - y);
				}
				else if (y > rectFromDataIndex.Bottom)
				{
					result = (double)(y - rectFromDataIndex.Bottom);
				}
				else
				{
					result = 0.0;
				}
				break;
			// Measures only along the category direction, which is pixel Y when transposed. Inside
			// the bar's span the result is 0; outside it, the smaller of the distances to the two
			// edges is the distance to the nearer edge.
			case CoordinateFocusEnum.XCoord:
				if (this.IsTransposed)
				{
					if (y >= rectFromDataIndex.Top && y <= rectFromDataIndex.Bottom)
					{
						distance1 = 0.0;
						distance2 = 0.0;
					}
					else
					{
						distance1 = Math.Abs(y - rectFromDataIndex.Top);
						distance2 = Math.Abs(y - rectFromDataIndex.Bottom);
					}
				}
				else if (x >= rectFromDataIndex.Left && x <= rectFromDataIndex.Right)
				{
					distance1 = 0.0;
					distance2 = 0.0;
				}
				else
				{
					distance1 = Math.Abs(x - rectFromDataIndex.Left);
					distance2 = Math.Abs(x - rectFromDataIndex.Right);
				}
				if (distance1 < distance2)
				{
					result = distance1;
				}
				else
				{
					result = distance2;
				}
				break;
			// Same as the XCoord case but along the value direction, so it is pixel X when
			// transposed and pixel Y otherwise.
			case CoordinateFocusEnum.YCoord:
				if (this.IsTransposed)
				{
					if (x >= rectFromDataIndex.Left && x <= rectFromDataIndex.Right)
					{
						distance1 = 0.0;
						distance2 = 0.0;
					}
					else
					{
						distance1 = Math.Abs(x - rectFromDataIndex.Left);
						distance2 = Math.Abs(x - rectFromDataIndex.Right);
					}
				}
				else if (y >= rectFromDataIndex.Top && y <= rectFromDataIndex.Bottom)
				{
					distance1 = 0.0;
					distance2 = 0.0;
				}
				else
				{
					distance1 = Math.Abs(y - rectFromDataIndex.Top);
					distance2 = Math.Abs(y - rectFromDataIndex.Bottom);
				}
				if (distance1 < distance2)
				{
					result = distance1;
				}
				else
				{
					result = distance2;
				}
				break;
			}
			return result;
		}
		
		/// <summary>
		/// Returns the point whose bar is closest to (x,y). The strict &lt; test keeps the earliest
		/// series and point on ties. Outputs stay -1 when no bar qualifies.
		/// </summary>
		public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex, out int distance)
		{
			bool result = false;
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			double minDistance = double.MaxValue;
			double currentDistance = 0.0;
			int count = this.SeriesCollection.Count;
			for (int i = 0; i < count; i++)
			{
				ChartDataSeries chartDataSeries = this.SeriesCollection[i];
				// The copy is used only to skip holes; index j is passed on, so the bar lookup
				// reads the same point.
				C1.Win.C1Chart.ChartPoint[] points = chartDataSeries.PointData.CopyDataOutPD();
				int pointCount = points.Length;
				for (int j = 0; j < pointCount; j++)
				{
					C1.Win.C1Chart.ChartPoint point = points[j];
					if (!chartDataSeries.IsHole(point.X) && !chartDataSeries.IsHole(point.Y))
					{
						currentDistance = this.GetDistanceToBar(x, y, focus, i, j);
						if (currentDistance < minDistance)
						{
							seriesIndex = i;
							pointIndex = j;
							minDistance = currentDistance;
							result = true;
						}
					}
				}
			}
			if (result)
			{
				// Rounded to the nearest pixel; a query inside a bar yields 0.
				distance = (int)Math.Round(minDistance);
			}
			int hitSeries;
			int hitPoint;
			int hitDistance;
			// The 3D polygon test is skipped only when a bar already contains the point (distance
			// 0). When nothing was found, distance is still -1 and minDistance is still
			// double.MaxValue, and both go to the test. A hit overwrites all three outputs and
			// makes the result true.
			if (this.Polys3D != null && distance != 0 && this.Polys3D.HitTest(x, y, minDistance, out hitSeries, out hitPoint, out hitDistance))
			{
				seriesIndex = hitSeries;
				pointIndex = hitPoint;
				distance = hitDistance;
				result = true;
			}
			return result;
		}
	}
}
