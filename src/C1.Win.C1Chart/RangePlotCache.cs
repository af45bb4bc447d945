/*
 * Serves groups whose points carry an X value plus two values at extended data indices 1 and 2,
 * treated as a segment between them. getChartDataPoint reports the segment's midpoint.
 * getRectFromDataIndex builds a pixel rectangle spanning both values, sized across from line
 * thickness and symbol size. getNearestDataPoint measures the distance to the segment. All three
 * use the scale and offset that SetTransform stored on the base, so they need it to have run.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Chart
{
	internal class RangePlotCache : C1.Win.C1Chart.CartesianPlotCache
	{
		internal RangePlotCache(C1.Win.C1Chart.Chart3DPlot plotarea, C1.Win.C1Chart.ChartGroup group) : base(plotarea, group)
		{
		}

		/// <summary>
		/// Example: X 3 with values 10 and 20 gives (3,15). A hole in any of the three values, or a
		/// series that is not drawable, gives the NaN point.
		/// </summary>
		public override C1.Win.C1Chart.ChartPoint getChartDataPoint(int seriesIndex, int pointIndex)
		{
			C1.Win.C1Chart.ChartPoint empty = this.ZeroDataPoint;
			ChartDataSeries chartDataSeries = this.GetSeries(seriesIndex);
			if (this.IsSeriesDrawable(chartDataSeries))
			{
				double[] extendedPointData = chartDataSeries.getExtendedPointData(pointIndex);
				if (!chartDataSeries.IsHole(extendedPointData[0]) && !chartDataSeries.IsHole(extendedPointData[1]) && !chartDataSeries.IsHole(extendedPointData[2]))
				{
					empty.X = extendedPointData[0];
					empty.Y = 0.5 * (extendedPointData[1] + extendedPointData[2]);
				}
			}
			return empty;
		}

		public override Rectangle getRectFromDataIndex(int seriesIndex, int pointIndex)
		{
			Rectangle empty = Rectangle.Empty;
			ChartDataSeries chartDataSeries = this.GetSeries(seriesIndex);
			if (this.IsSeriesDrawable(chartDataSeries))
			{
				double[] extendedPointData = chartDataSeries.getExtendedPointData(pointIndex);
				if (!chartDataSeries.IsHole(extendedPointData[0]) && !chartDataSeries.IsHole(extendedPointData[1]) && !chartDataSeries.IsHole(extendedPointData[2]))
				{
					// The cross size starts at the line thickness. With more than three values,
					// HiLoOpenClose adds twice the symbol size (thickness 1 and size 5 give 11),
					// and other types use the symbol size alone.
					int valueCount = extendedPointData.Length;
					int barWidth = chartDataSeries.LineStyle.Thickness;
					if (valueCount > 3)
					{
						if (this.Group.ChartType.Equals(Chart2DTypeEnum.HiLoOpenClose))
						{
							barWidth += 2 * chartDataSeries.SymbolStyle.Size;
						}
						else
						{
							barWidth = chartDataSeries.SymbolStyle.Size;
						}
					}
					double rectHeight;
					double rectWidth;
					double centerY;
					double centerX;
					// The span between the two values is scaled along the value direction and
					// rounded. Example upright: values 10 and 30 with ScaleY -5 and OffsetY 300
					// give height 100 and centre Y 200. With X 2 and ScaleX 20 the centre X is 40,
					// so a width of 3 puts the left edge at 38.5 before DoubleToInt.
					if (this.IsTransposed)
					{
						rectHeight = (double)barWidth;
						rectWidth = Math.Round(Math.Abs((extendedPointData[1] - extendedPointData[2]) * this.ScaleX));
						centerY = extendedPointData[0] * this.ScaleY + this.OffsetY;
						centerX = 0.5 * (extendedPointData[1] + extendedPointData[2]) * this.ScaleX + this.OffsetX;
					}
					else
					{
						rectHeight = Math.Round(Math.Abs((extendedPointData[1] - extendedPointData[2]) * this.ScaleY));
						rectWidth = (double)barWidth;
						centerX = extendedPointData[0] * this.ScaleX + this.OffsetX;
						centerY = 0.5 * (extendedPointData[1] + extendedPointData[2]) * this.ScaleY + this.OffsetY;
					}
					empty = new Rectangle(this.DoubleToInt(centerX - rectWidth / 2.0), this.DoubleToInt(centerY - rectHeight / 2.0), this.DoubleToInt(rectWidth), this.DoubleToInt(rectHeight));
				}
			}
			return empty;
		}

		/// <summary>
		/// Nearest segment to (x,y). Holes and segments that do not overlap the axis range are
		/// skipped, and the strict &lt; test keeps the earliest match on ties.
		/// </summary>
		public override bool getNearestDataPoint(int x, int y, CoordinateFocusEnum focus, out int seriesIndex, out int pointIndex, out int distance)
		{
			bool result = false;
			seriesIndex = -1;
			pointIndex = -1;
			distance = -1;
			C1.Win.C1Chart.ChartPoint dataCoordFromCoord = this.getDataCoordFromCoord(x, y);
			double minDistance = 1.7976931348623157E+308;
			double currentDistance = 0.0;
			int count = this.SeriesCollection.Count;
			for (int i = 0; i < count; i++)
			{
				ChartDataSeries chartDataSeries = this.SeriesCollection[i];
				if (this.IsSeriesDrawable(chartDataSeries))
				{
					int pointCount = chartDataSeries.m_cpdata.Count;
					for (int j = 0; j < pointCount; j++)
					{
						double[] extendedPointData = chartDataSeries.getExtendedPointData(j);
						if (!chartDataSeries.IsHole(extendedPointData[0]) && !chartDataSeries.IsHole(extendedPointData[1]) && !chartDataSeries.IsHole(extendedPointData[2]) && this.IsSegmentInRange(extendedPointData[0], extendedPointData[1], extendedPointData[2]))
						{
							switch (focus)
							{
							// All three values are mapped to pixels first; in transposed charts X
							// goes through ScaleY. The distance is then measured from the query
							// pixel to the mapped segment, so it is already in pixels and is not
							// rescaled afterwards.
							case CoordinateFocusEnum.XandYCoord:
								if (this.IsTransposed)
								{
									extendedPointData[0] = extendedPointData[0] * this.ScaleY + this.OffsetY;
									extendedPointData[1] = extendedPointData[1] * this.ScaleX + this.OffsetX;
									extendedPointData[2] = extendedPointData[2] * this.ScaleX + this.OffsetX;
									currentDistance = this.CalcTriangleDistance(extendedPointData[1], extendedPointData[0], extendedPointData[2], extendedPointData[0], (double)x, (double)y);
								}
								else
								{
									extendedPointData[0] = extendedPointData[0] * this.ScaleX + this.OffsetX;
									extendedPointData[1] = extendedPointData[1] * this.ScaleY + this.OffsetY;
									extendedPointData[2] = extendedPointData[2] * this.ScaleY + this.OffsetY;
									currentDistance = this.CalcTriangleDistance(extendedPointData[0], extendedPointData[1], extendedPointData[0], extendedPointData[2], (double)x, (double)y);
								}
								break;
							case CoordinateFocusEnum.XCoord:
								currentDistance = Math.Abs(extendedPointData[0] - dataCoordFromCoord.X);
								break;
							case CoordinateFocusEnum.YCoord:
								// A query value between the two ends gives 0; otherwise the nearer
								// end counts. Example: ends 30 and 10 with a query at 35 give
								// min(5, 25) = 5.
								if ((extendedPointData[2] <= dataCoordFromCoord.Y && dataCoordFromCoord.Y <= extendedPointData[1]) || (extendedPointData[1] <= dataCoordFromCoord.Y && dataCoordFromCoord.Y <= extendedPointData[2]))
								{
									currentDistance = 0.0;
								}
								else
								{
									double highDistance = Math.Abs(extendedPointData[1] - dataCoordFromCoord.Y);
									currentDistance = Math.Abs(extendedPointData[2] - dataCoordFromCoord.Y);
									if (highDistance < currentDistance)
									{
										currentDistance = highDistance;
									}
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
				// Single-axis gaps are in data units and are multiplied by the scale of their
				// pixel direction; transposition swaps which scale applies.
				switch (focus)
				{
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
				case CoordinateFocusEnum.XandYCoord:
					break;
				}
				distance = (int)Math.Round(minDistance);
			}
			return result;
		}
	}
}
