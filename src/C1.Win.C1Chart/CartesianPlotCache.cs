/*
 * Maps between data values and pixels for Cartesian chart groups and answers anchor, rectangle,
 * offset and nearest-point queries on that mapping. SetTransform stores scale and offset per pixel
 * direction, swapped for transposed charts, then reloads axis limits and log flags through
 * LoadAxisRanges; mapping calls need it to have run. MapToChartPoint and getDataCoordFromCoord run
 * the same linear and log steps in opposite order. getChartDataPointPosition builds on the forward
 * map, applying cached Y values and 3D shifts, and the rectangle and offset methods build on that
 * position. Nearest-point search uses CachedPoints once AddCachedPoint has filled it, otherwise
 * raw series data.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
	internal class CartesianPlotCache : C1.Win.C1Chart.PlotCacheBase
	{
		/// <summary>
		/// After SetTransform, ScaleX and OffsetX always belong to the horizontal pixel direction,
		/// and ScaleY and OffsetY to the vertical one: pixel = value * Scale + Offset.
		/// </summary>
		protected bool IsTransposed = false;
		protected double ScaleX = 1.0;
		protected double ScaleY = 1.0;
		protected double OffsetX = 0.0;
		protected double OffsetY = 0.0;
		/// <summary>
		/// Axis limits in data units. They are NaN until LoadAxisRanges runs, and since every
		/// comparison with NaN is false, IsWithinRange rejects every point before then.
		/// </summary>
		private double xMin = double.NaN;
		private double xMax = double.NaN;
		private double yMin = double.NaN;
		private double yMax = double.NaN;
		/// <summary>
		/// Pixel sizes indexed by series and then by point, supplied through SetSymbolSizes; a
		/// positive entry shrinks that point's hit rectangle.
		/// </summary>
		private int[][] symbolSizes = null;
		/// <summary>
		/// 3D polygons read by the get3DPoly methods and by BarPlotCache's hit test.
		/// </summary>
		internal C1.Win.C1Chart.PolygonElementCollection Polys3D = null;
		protected bool XUsesLog = false;
		protected bool YUsesLog = false;

		internal CartesianPlotCache(C1.Win.C1Chart.Chart3DPlot plotarea, C1.Win.C1Chart.ChartGroup group) : base(plotarea, group)
		{
		}

		/// <summary>
		/// In transposed charts the data axes feed the other pixel direction, so the arguments are
		/// swapped. For example, xScale 2 and yScale -3 give ScaleX -3 and ScaleY 2.
		/// </summary>
		internal void SetTransform(bool transposed, double xScale, double yScale, double xOffset, double yOffset)
		{
			this.IsTransposed = transposed;
			if (transposed)
			{
				this.ScaleX = yScale;
				this.ScaleY = xScale;
				this.OffsetX = yOffset;
				this.OffsetY = xOffset;
			}
			else
			{
				this.ScaleX = xScale;
				this.ScaleY = yScale;
				this.OffsetX = xOffset;
				this.OffsetY = yOffset;
			}
			this.LoadAxisRanges();
		}

		internal void SetSymbolSizes(int[][] sizes)
		{
			this.symbolSizes = sizes;
		}

		/// <summary>
		/// Takes the Y limits from AxisY2 when this group is the chart's Group1 and from AxisY
		/// otherwise, the same choice the PlotCacheBase constructor makes for AxisY.
		/// </summary>
		internal void LoadAxisRanges()
		{
			this.xMin = this.Plot.ChartArea.AxisX.Minimum;
			this.xMax = this.Plot.ChartArea.AxisX.Maximum;
			this.XUsesLog = this.Plot.ChartArea.AxisX.IsLogarithmic;
			if (this.Data.ChartGroup.Equals(this.Data.ParentChart.ChartGroups.Group1))
			{
				this.yMin = this.Plot.ChartArea.AxisY2.Minimum;
				this.yMax = this.Plot.ChartArea.AxisY2.Maximum;
				this.YUsesLog = this.Plot.ChartArea.AxisY2.IsLogarithmic;
				return;
			}
			this.yMin = this.Plot.ChartArea.AxisY.Minimum;
			this.yMax = this.Plot.ChartArea.AxisY.Maximum;
			this.YUsesLog = this.Plot.ChartArea.AxisY.IsLogarithmic;
		}

		/// <summary>
		/// Inclusive bounds in data units.
		/// </summary>
		internal bool IsWithinRange(double x, double y)
		{
			return x >= this.xMin && x <= this.xMax && y >= this.yMin && y <= this.yMax;
		}

		/// <summary>
		/// For values held in log space: they are turned back into data units before the range
		/// check.
		/// </summary>
		private bool IsTransformedWithinRange(double x, double y)
		{
			if (this.XUsesLog)
			{
				x = this.InverseTransformX(x);
			}
			if (this.YUsesLog)
			{
				y = this.InverseTransformY(y);
			}
			return this.IsWithinRange(x, y);
		}

		/// <summary>
		/// True when x lies in the X range and the segment between y1 and y2 overlaps the Y range,
		/// in either order. For limits 0 to 10, y1 = 15 and y2 = -5 pass because the segment
		/// crosses the whole range, while 12 and 15 fail.
		/// </summary>
		internal bool IsSegmentInRange(double x, double y1, double y2)
		{
			bool result = false;
			if (x >= this.xMin && x <= this.xMax)
			{
				if (y1 >= this.yMin)
				{
					result = (y1 <= this.yMax || y2 <= this.yMax);
				}
				else
				{
					result = (y2 >= this.yMin);
				}
			}
			return result;
		}

		/// <summary>
		/// Forward map from data values to pixels. Example: ScaleX 2 and OffsetX 50 turn x = 10
		/// into 70. On a log axis the value is transformed first.
		/// </summary>
		private C1.Win.C1Chart.ChartPoint MapToChartPoint(double x, double y)
		{
			if (this.IsTransposed)
			{
				double temp = x;
				x = y;
				y = temp;
			}
			bool xValid = true;
			bool yValid = true;
			if (this.XUsesLog)
			{
				if (x > 0.0)
				{
					x = this.TransformX(x);
				}
				else
				{
					// A non-positive value has no logarithm, so the coordinate is pinned to 0 and
					// not scaled at all.
					x = 0.0;
					xValid = false;
				}
			}
			if (this.YUsesLog)
			{
				if (y > 0.0)
				{
					y = this.TransformY(y);
				}
				else
				{
					y = 0.0;
					yValid = false;
				}
			}
			if (xValid)
			{
				x = x * this.ScaleX + this.OffsetX;
			}
			if (yValid)
			{
				y = y * this.ScaleY + this.OffsetY;
			}
			return new C1.Win.C1Chart.ChartPoint(x, y);
		}

		public PointF MapToPointF(double x, double y)
		{
			return this.MapToChartPoint(x, y).ToPointF();
		}

		public override Point getCoordFromDataCoord(double x, double y)
		{
			return this.MapToChartPoint(x, y).ToPoint();
		}

		/// <summary>
		/// Inverse of MapToChartPoint: pixel 70 with OffsetX 50 and ScaleX 2 gives 10. The
		/// components are swapped back last, so the result is in data X, Y order.
		/// </summary>
		public override C1.Win.C1Chart.ChartPoint getDataCoordFromCoord(int x, int y)
		{
			double dataX = ((double)x - this.OffsetX) / this.ScaleX;
			double dataY = ((double)y - this.OffsetY) / this.ScaleY;
			if (this.XUsesLog)
			{
				dataX = this.InverseTransformX(dataX);
			}
			if (this.YUsesLog)
			{
				dataY = this.InverseTransformY(dataY);
			}
			C1.Win.C1Chart.ChartPoint result;
			if (this.IsTransposed)
			{
				result = new C1.Win.C1Chart.ChartPoint(dataY, dataX);
			}
			else
			{
				result = new C1.Win.C1Chart.ChartPoint(dataX, dataY);
			}
			return result;
		}

		/// <summary>
		/// Pixel position of a point, or OriginPoint when the point is invalid or lies outside the
		/// axis range. Stacked groups bypass the range check.
		/// </summary>
		public override Point getChartDataPointPosition(int seriesIndex, int pointIndex)
		{
			C1.Win.C1Chart.ChartPoint chartDataPoint = this.getChartDataPoint(seriesIndex, pointIndex);
			if (!this.IsDataPointValid(chartDataPoint))
			{
				return this.OriginPoint;
			}
			if (this.Group.m_stacked || this.IsWithinRange(chartDataPoint.X, chartDataPoint.Y))
			{
				// The first cached entry for this series with an exactly equal X value supplies
				// the Y that is drawn. If none matches, the point has no position.
				if (this.CachedPoints != null)
				{
					int i = 0;
					int count = this.CachedPoints.Count;
					while (i < count)
					{
						CachedPoint cachedPoint = this.CachedPoints[i];
						if (cachedPoint.SeriesIndex == seriesIndex && cachedPoint.XValue == chartDataPoint.X)
						{
							chartDataPoint.Y = cachedPoint.YValue;
							break;
						}
						i++;
					}
					if (i == count)
					{
						return this.OriginPoint;
					}
				}
				Point coordFromDataCoord = this.getCoordFromDataCoord(chartDataPoint.X, chartDataPoint.Y);
				if (this.Plot.view3D.HasDepthEffect)
				{
					if (this.Group.Is3DPlot)
					{
						// For example, with 2 groups in Group3DCount, the group at 3D index 0 gets
						// depth 1 and the one at index 1 gets depth 0.
						int depth = this.Plot.view3D.Group3DCount - this.Plot.Get3DPlotIndex(this.Group) - 1;
						float seriesOffset = 0f;
						if (this.Group.ChartType == Chart2DTypeEnum.Bar || this.Group.ChartType == Chart2DTypeEnum.Area)
						{
							int visibleCount = 0;
							int precedingCount = 0;
							for (int j = 0; j < this.SeriesCollection.Count; j++)
							{
								if (this.GetSeries(j).Display != SeriesDisplayEnum.Exclude)
								{
									if (j < seriesIndex)
									{
										precedingCount++;
									}
									visibleCount++;
								}
							}
							// Series excluded from display are not counted. With 4 visible series
							// and the target third (2 preceding), stacked bars get 2/4 = 0.5 and
							// side-by-side bars get 1 - 3/4 = 0.25. With no visible series the
							// offset stays 0.
							if (visibleCount != 0)
							{
								if (this.Group.Stacked)
								{
									seriesOffset = (float)precedingCount / (float)visibleCount;
								}
								else
								{
									seriesOffset = 1f - (float)(precedingCount + 1) / (float)visibleCount;
								}
							}
						}
						float dx = this.Plot.view3D.GroupOffsetX * ((float)depth + seriesOffset);
						float dy = this.Plot.view3D.GroupOffsetY * ((float)depth + seriesOffset);
						coordFromDataCoord.X = (int)((float)coordFromDataCoord.X + dx);
						coordFromDataCoord.Y = (int)((float)coordFromDataCoord.Y + dy);
					}
					else if (this.Group._chart.ChartGroups.ChartGroupsCollection.IndexOfGroup(this.Group) != 0)
					{
						coordFromDataCoord.X = (int)((float)coordFromDataCoord.X + this.Plot.view3D.OffsetX);
						coordFromDataCoord.Y = (int)((float)coordFromDataCoord.Y + this.Plot.view3D.OffsetY);
					}
				}
				return coordFromDataCoord;
			}
			return this.OriginPoint;
		}

		/// <summary>
		/// The base gives a symbol-sized square around the position. A positive per-point size
		/// re-centres a square of that size and clips it to the plot rectangle. Example:
		/// (100,100,10,10) with size 6 becomes (102,102,6,6).
		/// </summary>
		public override Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Rectangle rect = base.getRectFromDataIndex(seriesIndex, pointIndex);
			if (this.symbolSizes != null && !rect.IsEmpty)
			{
				// An index outside symbolSizes throws before rect is changed, and the empty catch
				// then returns the base rectangle as it was.
				try
				{
					int[] sizes = this.symbolSizes[seriesIndex];
					if (sizes != null)
					{
						int size = 0;
						if (this.symbolSizes[seriesIndex] != null)
						{
							size = sizes[pointIndex];
						}
						if (size > 0)
						{
							rect.X += (rect.Width - size) / 2;
							rect.Y += (rect.Height - size) / 2;
							rect.Width = size;
							rect.Height = size;
							rect.Intersect(this.Plot._rect);
						}
					}
				}
				catch
				{
				}
			}
			return rect;
		}

		/// <summary>
		/// Unit vector from the point toward the centre of the plot rectangle. ZeroDataPoint is
		/// returned when the point has no position.
		/// </summary>
		public override C1.Win.C1Chart.ChartPoint getUnitRadialOffsets(int seriesIndex, int pointIndex)
		{
			Chart3DPlot plot = this.Plot;
			C1.Win.C1Chart.ChartPoint point = this.GetPointCoord(seriesIndex, pointIndex);
			if (!this.IsDataPointValid(point))
			{
				return this.ZeroDataPoint;
			}
			C1.Win.C1Chart.ChartPoint rhs = new C1.Win.C1Chart.ChartPoint((plot._left + plot._right) / 2, (plot._top + plot._bottom) / 2);
			return C1.Win.C1Chart.PlotCacheBase.GetUnitVector(point.X, point.Y, rhs.X, rhs.Y);
		}

		/// <summary>
		/// Unit vector perpendicular to the line joining the nearest valid neighbours, pointing
		/// toward the side the point lies on. Example: neighbours (0,0) and (10,0) with the point
		/// at (5,3) give (0,1).
		/// </summary>
		public override C1.Win.C1Chart.ChartPoint getUnitOrthogonalOffsets(int seriesIndex, int pointIndex)
		{
			C1.Win.C1Chart.ChartPoint point = this.GetPointCoord(seriesIndex, pointIndex);
			if (!this.IsDataPointValid(point))
			{
				return this.ZeroDataPoint;
			}
			C1.Win.C1Chart.ChartPoint previous = this.ZeroDataPoint;
			int i = pointIndex;
			// Walks back from the point until a valid neighbour is found. previous starts as the
			// NaN point, so this loop runs whenever pointIndex > 0.
			while (i > 0 && !this.IsDataPointValid(previous))
			{
				i--;
				previous = this.GetPointCoord(seriesIndex, i);
			}
			C1.Win.C1Chart.ChartPoint next = this.ZeroDataPoint;
			int j = pointIndex;
			int lastIndex = this.GetSeries(seriesIndex).PointData.Length - 1;
			while (j < lastIndex && !this.IsDataPointValid(next))
			{
				j++;
				next = this.GetPointCoord(seriesIndex, j);
			}
			// Equal neighbours give no direction to rotate, so ZeroDataPoint is returned.
			if (previous.EqualsPoint(next))
			{
				return this.ZeroDataPoint;
			}
			// A missing neighbour is replaced by the point itself, so the chord runs from the
			// point to the one valid neighbour.
			if (!this.IsDataPointValid(previous))
			{
				previous = point;
			}
			else if (!this.IsDataPointValid(next))
			{
				next = point;
			}
			next.X -= previous.X;
			next.Y -= previous.Y;
			double angle = Math.Atan2(next.Y, next.X);
			double pointAngle = Math.Atan2(point.Y - previous.Y, point.X - previous.X);
			// Rotates the chord a quarter turn (π/2) toward the side of the chord the point lies
			// on.
			if (pointAngle >= angle)
			{
				angle += 1.5707963267948966;
			}
			else
			{
				angle -= 1.5707963267948966;
			}
			point.X = Math.Cos(angle);
			point.Y = Math.Sin(angle);
			return point;
		}

		/// <summary>
		/// Nearest search over CachedPoints. Entries outside the axis range after the inverse log
		/// transform are skipped, and the query pixel is turned into data units to compare against.
		/// Both-axis distances are scaled into pixels and squared. Example: a data gap of (3,2)
		/// with ScaleX 2 and ScaleY -3 gives 36 + 36 = 72, so distance 8. Single-axis gaps stay in
		/// data units until the final rescale.
		/// </summary>
		public virtual bool FindNearestCachedPoint(int x, int y, CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex, out int distance)
		{
			bool result = false;
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			C1.Win.C1Chart.ChartPoint dataCoordFromCoord = this.getDataCoordFromCoord(x, y);
			C1.Win.C1Chart.ChartPoint delta = this.ZeroDataPoint;
			double minDistance = 1.7976931348623157E+308;
			double currentDistance = 0.0;
			int nearest = -1;
			int count = this.CachedPoints.Count;
			for (int i = 0; i < count; i++)
			{
				CachedPoint cachedPoint = this.CachedPoints[i];
				if (this.IsTransformedWithinRange(cachedPoint.XValue, cachedPoint.YValue))
				{
					switch (focus)
					{
					case CoordinateFocusEnum.XandYCoord:
						if (this.IsTransposed)
						{
							if (this.XUsesLog)
							{
								delta.X = (cachedPoint.YValue - this.TransformX(dataCoordFromCoord.Y)) * this.ScaleX;
							}
							else
							{
								delta.X = (cachedPoint.YValue - dataCoordFromCoord.Y) * this.ScaleX;
							}
							if (this.YUsesLog)
							{
								delta.Y = (cachedPoint.XValue - this.TransformY(dataCoordFromCoord.X)) * this.ScaleY;
							}
							else
							{
								delta.Y = (cachedPoint.XValue - dataCoordFromCoord.X) * this.ScaleY;
							}
						}
						else
						{
							if (this.XUsesLog)
							{
								delta.X = (cachedPoint.XValue - this.TransformX(dataCoordFromCoord.X)) * this.ScaleX;
							}
							else
							{
								delta.X = (cachedPoint.XValue - dataCoordFromCoord.X) * this.ScaleX;
							}
							if (this.YUsesLog)
							{
								delta.Y = (cachedPoint.YValue - this.TransformY(dataCoordFromCoord.Y)) * this.ScaleY;
							}
							else
							{
								delta.Y = (cachedPoint.YValue - dataCoordFromCoord.Y) * this.ScaleY;
							}
						}
						currentDistance = delta.X * delta.X + delta.Y * delta.Y;
						break;
					case CoordinateFocusEnum.XCoord:
						if (this.XUsesLog)
						{
							currentDistance = Math.Abs(cachedPoint.XValue - this.TransformX(dataCoordFromCoord.X));
						}
						else
						{
							currentDistance = Math.Abs(cachedPoint.XValue - dataCoordFromCoord.X);
						}
						break;
					case CoordinateFocusEnum.YCoord:
						if (this.YUsesLog)
						{
							currentDistance = Math.Abs(cachedPoint.YValue - this.TransformY(dataCoordFromCoord.Y));
						}
						else
						{
							currentDistance = Math.Abs(cachedPoint.YValue - dataCoordFromCoord.Y);
						}
						break;
					}
					if (currentDistance < minDistance)
					{
						nearest = i;
						minDistance = currentDistance;
						result = true;
					}
				}
			}
			if (result)
			{
				// Squared pixel gaps get their root. A single-axis gap is multiplied by the scale
				// of the pixel direction it falls on, and transposition swaps that direction.
				// Example: an XCoord gap of 1.5 with ScaleX 4 reports 6.
				switch (focus)
				{
				case CoordinateFocusEnum.XandYCoord:
					minDistance = Math.Sqrt(minDistance);
					break;
				case CoordinateFocusEnum.XCoord:
					if (this.IsTransposed)
					{
						minDistance = Math.Abs(this.ScaleY * minDistance);
					}
					else
					{
						minDistance = Math.Abs(this.ScaleX * minDistance);
					}
					break;
				case CoordinateFocusEnum.YCoord:
					if (this.IsTransposed)
					{
						minDistance = Math.Abs(this.ScaleX * minDistance);
					}
					else
					{
						minDistance = Math.Abs(this.ScaleY * minDistance);
					}
					break;
				}
				distance = (int)Math.Round(minDistance);
			}
			if (nearest < 0 || nearest >= this.CachedPoints.Count)
			{
				return result;
			}
			// The cached entry stores only series and X, so pointIndex is recovered as the first
			// point in that series with an equal X. It stays -1 when there is no such point or
			// when the cached values lie outside the axis range.
			CachedPoint nearestPoint = this.CachedPoints[nearest];
			seriesIndex = nearestPoint.SeriesIndex;
			ChartDataSeries chartDataSeries = this.SeriesCollection[seriesIndex];
			C1.Win.C1Chart.ChartPoint[] points = chartDataSeries.PointData.CopyDataOutPD();
			int pointCount = points.Length;
			for (nearest = 0; nearest < pointCount; nearest++)
			{
				if (points[nearest].X == nearestPoint.XValue && this.IsWithinRange(nearestPoint.XValue, nearestPoint.YValue))
				{
					pointIndex = nearest;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Raw data is scanned only while CachedPoints is null. Hidden series, holes and points
		/// outside the axis range are skipped. The strict &lt; test keeps the earliest match on
		/// ties.
		/// </summary>
		public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex, out int distance)
		{
			if (this.CachedPoints != null)
			{
				return this.FindNearestCachedPoint(x, y, focus, out seriesIndex, out pointIndex, out distance);
			}
			bool result = false;
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			C1.Win.C1Chart.ChartPoint dataCoordFromCoord = this.getDataCoordFromCoord(x, y);
			C1.Win.C1Chart.ChartPoint delta = this.ZeroDataPoint;
			double minDistance = 1.7976931348623157E+308;
			double currentDistance = 0.0;
			int count = this.SeriesCollection.Count;
			for (int i = 0; i < count; i++)
			{
				ChartDataSeries chartDataSeries = this.SeriesCollection[i];
				if (this.IsSeriesDrawable(chartDataSeries))
				{
					C1.Win.C1Chart.ChartPoint[] points = chartDataSeries.PointData.CopyDataOutPD();
					int pointCount = points.Length;
					for (int j = 0; j < pointCount; j++)
					{
						C1.Win.C1Chart.ChartPoint point = points[j];
						if (!chartDataSeries.IsHole(point.X) && !chartDataSeries.IsHole(point.Y) && this.IsWithinRange(point.X, point.Y))
						{
							switch (focus)
							{
							case CoordinateFocusEnum.XandYCoord:
								if (this.IsTransposed)
								{
									if (this.XUsesLog)
									{
										// On log axes the gap comes from passing the ratio of the
										// two values to the axis transform instead of subtracting
										// them.
										delta.X = this.TransformX(point.Y / dataCoordFromCoord.Y) * this.ScaleX;
									}
									else
									{
										delta.X = (point.Y - dataCoordFromCoord.Y) * this.ScaleX;
									}
									if (this.YUsesLog)
									{
										delta.Y = this.TransformY(point.X / dataCoordFromCoord.X) * this.ScaleY;
									}
									else
									{
										delta.Y = (point.X - dataCoordFromCoord.X) * this.ScaleY;
									}
								}
								else
								{
									if (this.XUsesLog)
									{
										delta.X = this.TransformX(point.X / dataCoordFromCoord.X) * this.ScaleX;
									}
									else
									{
										delta.X = (point.X - dataCoordFromCoord.X) * this.ScaleX;
									}
									if (this.YUsesLog)
									{
										delta.Y = this.TransformY(point.Y / dataCoordFromCoord.Y) * this.ScaleY;
									}
									else
									{
										delta.Y = (point.Y - dataCoordFromCoord.Y) * this.ScaleY;
									}
								}
								currentDistance = delta.X * delta.X + delta.Y * delta.Y;
								break;
							case CoordinateFocusEnum.XCoord:
								if (this.XUsesLog)
								{
									currentDistance = Math.Abs(this.TransformX(point.X / dataCoordFromCoord.X));
								}
								else
								{
									currentDistance = Math.Abs(point.X - dataCoordFromCoord.X);
								}
								break;
							case CoordinateFocusEnum.YCoord:
								if (this.YUsesLog)
								{
									currentDistance = Math.Abs(this.TransformY(point.Y / dataCoordFromCoord.Y));
								}
								else
								{
									currentDistance = Math.Abs(point.Y - dataCoordFromCoord.Y);
								}
								break;
							}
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
			}
			if (result)
			{
				switch (focus)
				{
				case CoordinateFocusEnum.XandYCoord:
					minDistance = Math.Sqrt(minDistance);
					break;
				case CoordinateFocusEnum.XCoord:
					if (this.IsTransposed)
					{
						minDistance = Math.Abs(this.ScaleY * minDistance);
					}
					else
					{
						minDistance = Math.Abs(this.ScaleX * minDistance);
					}
					break;
				case CoordinateFocusEnum.YCoord:
					if (this.IsTransposed)
					{
						minDistance = Math.Abs(this.ScaleX * minDistance);
					}
					else
					{
						minDistance = Math.Abs(this.ScaleY * minDistance);
					}
					break;
				}
				distance = (int)Math.Round(minDistance);
			}
			return result;
		}

		/// <summary>
		/// Shifts a point by its group's 3D depth times the group offset, adding on X and
		/// subtracting on Y. Example: depth 2 with offsets 5 and 4 gives +10 and -8.
		/// </summary>
		protected C1.Win.C1Chart.ChartPoint ApplyThreeDOffset(C1.Win.C1Chart.ChartPoint v)
		{
			if (this.Group.Is3DPlot)
			{
				int depth = this.Plot.view3D.Group3DCount - this.Plot.Get3DPlotIndex(this.Group) - 1;
				float dx = this.Plot.view3D.GroupOffsetX * (float)depth;
				float dy = this.Plot.view3D.GroupOffsetY * (float)depth;
				v.X += dx;
				v.Y -= dy;
			}
			return v;
		}

		public virtual int get3DPolyCount()
		{
			// Without Polys3D there are no polygons, so the count is 0.
			C1.Win.C1Chart.PolygonElementCollection polys = this.Polys3D;
			if (polys != null)
			{
				return polys.Count;
			}
			return 0;
		}

		public virtual Point get3DPolyDataIndex(int i)
		{
			C1.Win.C1Chart.PolygonElementCollection polys = this.Polys3D;
			if (polys != null)
			{
				return polys[i].GetAnchorPoint();
			}
			return Point.Empty;
		}

		public virtual PointF[] get3DPoly(int i)
		{
			C1.Win.C1Chart.PolygonElementCollection polys = this.Polys3D;
			// An index out of range, or a missing Polys3D, gives null instead of throwing.
			if (polys != null && i >= 0 && i < polys.Count)
			{
				return polys[i].GetPointsOfPoly();
			}
			return null;
		}

		/// <summary>
		/// Counts the point sets in AreaPoints that belong to the series; 0 when AreaPoints is
		/// null.
		/// </summary>
		public virtual int getAreaArrayCount(int iser)
		{
			int count = 0;
			if (this.AreaPoints != null)
			{
				foreach (C1.Win.C1Chart.SeriesRenderer2.PointSetInfo pointSet in this.AreaPoints)
				{
					if (pointSet.SeriesIndex == iser)
					{
						count++;
					}
				}
			}
			return count;
		}

		/// <summary>
		/// The first set matching both series and array index, or null; getAreaX and getAreaY then
		/// return null too.
		/// </summary>
		private C1.Win.C1Chart.SeriesRenderer2.PointSetInfo FindPointSet(int iser, int iarr)
		{
			if (this.AreaPoints != null)
			{
				foreach (C1.Win.C1Chart.SeriesRenderer2.PointSetInfo pointSet in this.AreaPoints)
				{
					if (pointSet.SeriesIndex == iser && pointSet.ArrayIndex == iarr)
					{
						return pointSet;
					}
				}
			}
			return null;
		}

		public virtual double[] getAreaX(int iser, int iarr)
		{
			C1.Win.C1Chart.SeriesRenderer2.PointSetInfo pointSet = this.FindPointSet(iser, iarr);
			if (pointSet != null)
			{
				return pointSet.XValues;
			}
			return null;
		}

		public virtual double[] getAreaY(int iser, int iarr)
		{
			C1.Win.C1Chart.SeriesRenderer2.PointSetInfo pointSet = this.FindPointSet(iser, iarr);
			if (pointSet != null)
			{
				return pointSet.YValues;
			}
			return null;
		}
	}
}
