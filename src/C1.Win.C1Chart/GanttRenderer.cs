/*
 * Draws a chart group as floating bars, one column per displayed series, each bar spanning the
 * point's two values at indexes 1 and 2. RenderFrame first drops the group's old hit tester, then
 * installs a new one that collects a rectangle (and, in 3D, face polygons) for every drawn bar.
 * Per series, points with a hole in either end are dropped, the rest are sorted by PointComparer,
 * and each bar is clamped to the axis ranges, mapped to pixels, handed to the DrawDataSeries
 * event, filled, outlined and recorded for hit testing. End symbols come last. Related functions
 * are drawn before and after the data.
 */
using System;
using C1.Util;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Collections;
using System.Windows.Forms;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
    [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
    internal class GanttRenderer : SeriesRenderer
    {
        //-----------------------------------------------------------------
        // ** constructor
        public GanttRenderer(Chart3DPlot plotarea, ChartGroup group)
            : base(plotarea, group)
        {
        }

        //-----------------------------------------------------------------
        // ** private properties

        private float BarWidth
        {
            get
            {
                // Gantt.Width is read as a percentage of one category slot; a width of 80 gives
                // 0.8 data units, so the bar spans xSeriesVal ± 0.4.
                return Group.Gantt.Width / 100f;
            }
        }

        //-----------------------------------------------------------------
        // ** public methods

        // Render to graphics
        public override void RenderFrame(Graphics g, Rectangle r)
        {
            // Cleared before the visibility check so an invisible group keeps no stale hit tester
            // from an earlier frame.
            Group._plotCache = null;
            if (RenderContext.Visible)
            {
                // chart data
                ChartData data = Group.ChartData;

                // axis
                ChartAxis ax = Plot.AxisX;
                ChartAxis ay;
                // Drawing order 0 plots against the primary Y axis; any other value uses Y2.
                if (Group.DrawingOrder == 0)
                {
                    ay = Plot.AxisY;
                }
                else
                {
                    ay = Plot.AxisY2;
                }

                // create plot cache
                RectSeriesHitTester cache = new RectSeriesHitTester(RenderContext, Group);
                cache.rectProvider = new HitEntryList();
                Group._plotCache = cache;

                // prepare
                int sCount = data.SeriesList.Count;
                // The same four values feed both the hit tester's transform and
                // CreateMappingWithOffset, so hit areas line up with the drawn bars.
                double xMin = ax.PixelScale;
                double yMin = ay.PixelScale;
                double xMax = ax.PixelOrigin;
                double yMax = ay.PixelOrigin;
                cache.SetTransform(IsHorizontal, xMin, yMin, xMax, yMax);

                // draw related functions
                data.FunctionsList.DrawByPlotMode(g, false);

                // draw data
                if (sCount > 0)
                {
                    // When axis labels come from X values, each bar is placed at its point's own X
                    // (Values[0]) instead of at its series' slot.
                    bool bCategoryLables = (Group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues);

                    // draw trends
                    data.TrendsList.DrawFiltered(g, Group, false);

                    // transformation
                    ChartMatrix trans = CreateMappingWithOffset(xMin, yMin, xMax, yMax);

                    //
                    Pen pen = new Pen(ForeColor);
					// One brush and one pen are reused for every bar, with their colors reset per
					// point; both are disposed after all series are drawn.
					SolidBrush brush = new SolidBrush(Color.Empty);
                    Brush cbrush = null;

                    // bar width
                    double width = BarWidth;

                    // enable 3d
                    bool bUse3D = RenderContext.view3D.HasDepthEffect && Group.Use3D;
                    bool bIsXLogScale = ax.IsLogarithmic;
                    bool bIsYLogScale = ay.IsLogarithmic;
                    bool bIsReverseSeries = false;
                    bool bReverseRender = false;
                    // In 3D, a flipped depth reverses series order, and a reversed Y axis flips
                    // the sort direction.
                    if (bUse3D)
                    {
                        // create reference bar list for hittest
                        if (cache.Polys3D == null) cache.Polys3D = new PolygonElementCollection();
                        else cache.Polys3D.Clear();

                        // 3d props
                        bReverseRender = RenderContext.view3D.IsDepthFlipped;

                        // check reverse series
                        bIsReverseSeries = RenderContext.view3D.IsAxisReversed(ay);
                    }

                    // sort
                    ChartDataSeries series = null;
                    ArrayList sortedRow = new ArrayList();
                    IComparer comparer = new PointComparer(bIsReverseSeries);

                    int sc = data.SeriesList.Count;
                    // visStart counts series slots. Hidden series still use up a slot, but
                    // excluded series take none.
                    int visStart = 0, visEnd = data.SeriesList.VisibleCount;
                    for (int i = 0; i < sc; i++)
                    {
                        // ii is the real series index; it is what point styles, the draw event and
                        // hit entries use. With bReverseRender and visEnd 3, the first drawn
                        // series sits at x = 2, the next at 1, then 0.
                        int ii = (bReverseRender) ? sc - 1 - i : i;
                        double xSeriesVal = (bReverseRender) ? (visEnd - 1 - visStart) : visStart;
                        series = data.SeriesList[ii];
                        if (series.Display == SeriesDisplayEnum.Exclude) continue;
                        if (series.Display == SeriesDisplayEnum.Hide)
                        {
                            visStart++;
                            continue;
                        }

                        // point symbol
                        C1.Win.C1ChartBase.SymbolRenderer va = null;
                        // The series symbol renderer is built once per series and released after
                        // that series' bars are drawn.
                        if (series.SymbolStyle.Shape != SymbolShapeEnum.None)
                        {
                            va = new C1.Win.C1ChartBase.SymbolRenderer((C1.Win.C1ChartBase.SymbolShapeEnum)series.SymbolStyle.Shape
                                , series.SymbolStyle.Color
                                , series.SymbolStyle.Size
                                , null);
                            if (series.SymbolStyle.OutlineColor.IsEmpty == false)
                            {
                                va.OutlineColor = series.SymbolStyle.OutlineColor;
                                va.OutlineWidth = series.SymbolStyle.OutlineWidth;
                            }
                        }

                        // sort
                        sortedRow.Clear();
                        int len = series.m_cpdata.Count;
                        for (int j = 0; j < len; j++)
                        {
                            double[] yval = series.m_cpdata[j];
                            // j stays the original point index, so skipped holes do not shift the
                            // point indexes reported to point styles and hit testing.
                            if (data.IsHole(yval[1]) || data.IsHole(yval[2])) continue;

                            sortedRow.Add(new PointEntry(j, yval));
                        }
                        // Sorting sets the drawing order, so later bars paint over earlier
                        // overlapping ones.
                        sortedRow.Sort(comparer);

                        // draw bars
                        foreach (PointEntry val in sortedRow)
                        {
                            // value
                            int j = val.PointIndex;

                            // use category lables
                            if (bCategoryLables)
                            {
                                xSeriesVal = val.Values[0];
                            }

                            // create bar point
                            ChartRect bar;
                            // Normalizes the bar so its height is never negative whichever end is
                            // larger; ends 5 and 2 give Y = 2, height 3.
                            if (val.Values[1] < val.Values[2])
                            {
                                bar = new ChartRect(
                                    xSeriesVal - (width / 2f),
                                    val.Values[1],
                                    width,
                                    val.Values[2] - val.Values[1]);
                            }
                            else
                            {
                                bar = new ChartRect(
                                    xSeriesVal - (width / 2f),
                                    val.Values[2],
                                    width,
                                    val.Values[1] - val.Values[2]);
                            }

                            // A matching point style overrides the series color for this single
                            // point.
                            PointStyle ps = data.PointStylesList.FindPointStyle(ii, j);
                            if (ps != null)
                            {
                                brush.Color = ps.LineStyle.Color;
                            }
                            else
                            {
                                brush.Color = series.LineStyle.Color;
                            }
                            // Without outline mode the border takes the fill color, so only the
                            // fill shows.
                            if (!IsOutline) pen.Color = brush.Color;

                            // data to client
							ChartPoint[] points = new ChartPoint[2];
							points[0] = new ChartPoint(bar.X, bar.Y);
							points[1] = new ChartPoint(bar.X + bar.Width, bar.Y + bar.Height);
                            // Clamping cuts bars at the axis limits. With Y from 0 to 10, a bar
                            // from 8 to 14 is drawn from 8 to 10, and a bar lying wholly outside
                            // collapses to zero height or width.
                            points[0].X = AxisMath.Clamp(points[0].X, ax.Minimum, ax.Maximum);
                            points[0].Y = AxisMath.Clamp(points[0].Y, ay.Minimum, ay.Maximum);
                            points[1].X = AxisMath.Clamp(points[1].X, ax.Minimum, ax.Maximum);
                            points[1].Y = AxisMath.Clamp(points[1].Y, ay.Minimum, ay.Maximum);

                            // hole
                            if (bIsXLogScale || bIsYLogScale)
                            {
                                points = MapPointsToAxes(points, data.Hole, ax, ay);
                            }

                            // transform to 3d
                            points = trans.TransformChartPointsCopy(points);
                            double t;
                            // The transform can invert axis direction, so corners are swapped to
                            // keep the pixel rectangle's width and height positive.
                            if (points[0].X > points[1].X)
                            {
                                t = points[0].X; points[0].X = points[1].X; points[1].X = t;
                            }
                            if (points[0].Y > points[1].Y)
                            {
                                t = points[0].Y; points[0].Y = points[1].Y; points[1].Y = t;
                            }
                            ChartRect barPoint = new ChartRect(
                                points[0].X, points[0].Y,
                                points[1].X - points[0].X, points[1].Y - points[0].Y);

                            // write user code
                            RectangleF rectF = barPoint.ToRectangleF();
                            // The handler gets the group index, the series index and the pixel
                            // rectangle, and may supply its own brush for this bar.
                            DrawDataSeriesEventArgs ex = new DrawDataSeriesEventArgs(Index, ii, rectF);
                            Chart.OnDrawDataSeries(series, ex);

                            // get custom brush
                            if (ex.Brush != null)
                            {
                                cbrush = ex.Brush;
                            }
                            else
                            {
                                cbrush = brush;
                            }

                            // draw to plotter list
                            if (bUse3D && rectF.Width > 0 && rectF.Height > 0)
                            {
                                // The 3D offset depends on how deep this group sits: with 3 groups
                                // and plot3DCount 0, di = 2, so the face moves two group offsets
                                // in X and Y.
                                int si = RenderContext.plot3DCount;
                                int depth = RenderContext.view3D.Group3DCount;
                                int di = depth - si - 1;
                                rectF.Offset(di * RenderContext.view3D.GroupOffsetX, di * RenderContext.view3D.GroupOffsetY);
                                PolygonElement[] ent = RenderContext.view3D.BuildFacePolygons(g, pen, brush, rectF, true);

                                // set series index for hittest
                                ent[0].anchorX = ii;
                                ent[0].anchorY = j;

                                // add disc
                                if (ent.Length == 2)
                                {
                                    ent[1].anchorX = ii;
                                    ent[1].anchorY = j;
                                }
                                cache.Polys3D.AddPolygons(ent);
                            }

                            // rendar to graphics
                            g.FillRectangle(cbrush, rectF);
                            g.DrawRectangle(pen, (float)rectF.X, (float)rectF.Y, (float)rectF.Width, (float)rectF.Height);

                            // add to client
                            cache.rectProvider.Add(new PlotHitEntry(
                                ii, j, System.Drawing.Rectangle.Round(rectF)));

                            // dispose
                            if (ex.DisposeBrush
                                && ex.Brush != null)
                            {
                                ex.Brush.Dispose();
                            }

                            //-------------------------------------
                            // draw symbols
                            if (Group.Gantt.ShowSymbols)
                            {
                                // Symbols are drawn at both bar ends. Each end needs its X and
                                // that end's Y to lie inside the axis ranges, and a point style's
                                // symbol wins over the series symbol.
                                if (va != null || ps != null)
                                {
                                    if (xSeriesVal >= ax.Minimum && xSeriesVal <= ax.Maximum)
                                    {
                                        if (val.Values[1] >= ay.Minimum && val.Values[1] <= ay.Maximum)
                                        {
                                            ChartPoint ct = new ChartPoint(xSeriesVal, val.Values[1]);
                                            if (bIsXLogScale || bIsYLogScale)
                                            {
                                                ct = MapPointToAxes(ct, data.Hole, ax, ay);
                                            }
                                            System.Drawing.PointF pt3 = trans.TransformToPointF(ct);
                                            if (ps != null)
                                            {
                                                ps.DrawSymbol(g, pt3);
                                            }
                                            else
                                            {
                                                va.Draw(g, pt3);
                                            }
                                        }
                                        if (val.Values[2] >= ay.Minimum && val.Values[2] <= ay.Maximum)
                                        {
                                            ChartPoint ct = new ChartPoint(xSeriesVal, val.Values[2]);
                                            if (bIsXLogScale || bIsYLogScale)
                                            {
                                                ct = MapPointToAxes(ct, data.Hole, ax, ay);
                                            }
                                            System.Drawing.PointF pt3 = trans.TransformToPointF(ct);
                                            if (ps != null)
                                            {
                                                ps.DrawSymbol(g, pt3);
                                            }
                                            else
                                            {
                                                va.Draw(g, pt3);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (va != null) va.ReleaseResources();
                        // Advances one slot per drawn series, matching the increment for hidden
                        // ones.
                        visStart++;
                    }
                    if (bUse3D)
                    {
                        // Reverses the collected polygons so their order is opposite to the
                        // drawing order.
                        cache.Polys3D.Reverse();
                    }

                    // release resources
                    pen.Dispose();
					brush.Dispose();
                    trans.Release();
                }
                else
                {
                    // With no series, the hit tester still gets the current axis transform.
                    cache.SetTransform(IsHorizontal, ax.PixelScale, ay.PixelScale, ax.PixelOrigin, ay.PixelOrigin);
                }

                // draw related functions
                data.FunctionsList.DrawByPlotMode(g, true);
            }
        }

        //-----------------------------
        // ** nested class
        private class PointEntry
        {
            /// <summary>
            /// Pairs a point's original index with its value array: index 0 is X, and indexes 1 and
            /// 2 are the two bar ends.
            /// </summary>
            public int PointIndex = -1;
            public double[] Values = null;
            public PointEntry(int _pi, double[] _y)
            {
                PointIndex = _pi;
                Values = _y;
            }
        }
        private class PointComparer : IComparer
        {
            private int _direction = 1;

            public PointComparer(bool reversed)
            {
                // 1 sorts ascending and -1 sorts descending; the direction also picks which bar
                // end is compared.
                _direction = (reversed) ? -1 : 1;
            }

            #region IComparer Members
            /// <summary>
            /// Non-PointEntry items, or entries with fewer than 3 values, compare equal. Forward
            /// order compares upper ends ascending: for bars [1,4] and [2,3], 4 &gt; 3 returns 1,
            /// so [2,3] sorts first. Reversed order compares lower ends descending: 1 &lt; 2
            /// returns 1, so [1,4] sorts after [2,3].
            /// </summary>
            int IComparer.Compare(object a, object b)
            {
                if (!(a is PointEntry) || !(b is PointEntry))
                {
                    return 0;
                }

                PointEntry ca = (PointEntry)a;
                PointEntry cb = (PointEntry)b;
                double[] va = ca.Values;
                double[] vb = cb.Values;
                if (va.Length < 3 || vb.Length < 3)
                {
                    return 0;
                }

                double ya, yb;
                if (_direction == 1)
                {
                    ya = System.Math.Max(va[1], va[2]);
                    yb = System.Math.Max(vb[1], vb[2]);
                }
                else
                {
                    ya = System.Math.Min(va[1], va[2]);
                    yb = System.Math.Min(vb[1], vb[2]);
                }

                if (ya < yb)
                    return -_direction;
                else if (ya > yb)
                    return _direction;
                else
                    return 0;
            }
            #endregion
        }
    }
}
