/*
 * Draws the series of one chart group as filled areas, in flat 2D, as 100% stacked areas, or as
 * pseudo-3D slabs with depth faces. RenderFrame is the entry point. It picks a base value from the
 * Y axis and builds a CartesianPlotCache that is stored on the group. Each series is turned into
 * hole-split point runs, and each run becomes a closed GraphicsPath. Hit-test records
 * (PointSetInfo) and 3D polygons are collected into that cache. When the group is stacked, a
 * SplineSeries helper carries the previous series' outline from one SetFillRegion call to the
 * next, so runs must be filled in series order. SplitLine and DrawBasePlanes draw the base-plane
 * strips under 3D slabs.
 */
namespace C1.Win.C1Chart {
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Collections;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Security.Permissions;
	using C1.Win.C1ChartBase;

	/// <summary>
	/// Renderer for one chart group; the only override here is RenderFrame, and the other methods
	/// are private helpers or the nested hit-test record type.
	/// </summary>
	[
	TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))
	]
	internal class SeriesRenderer2 : SeriesRenderer
	{
		public SeriesRenderer2(Chart3DPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
		}

		/// <summary>
		/// Closes an area outline down to the base line by appending three points, transformed to
		/// screen: the last data point, the base directly under it, and the base under the first
		/// point's X. The path already holds screen points, so these data-space points must go
		/// through the same matrix. CloseFigure by the caller then returns to the first data point.
		/// Example: points (1,5),(2,7),(3,4) with base 0 append (3,4),(3,0),(1,0). With a single
		/// point nothing is added.
		/// </summary>
		private void SetBase( GraphicsPath path, double baseValue, ChartPoint[] ptsValues, ChartMatrix three )
		{
			if( ptsValues.Length > 1 )
			{
				// Both trailing points start with Y at the base value, so only their X and the
				// first point need filling in below.
				ChartPoint[] pts = new ChartPoint[] { new ChartPoint( 0, 0 ), new ChartPoint( 0, baseValue ), new ChartPoint( 0, baseValue ) };
				pts[ 0 ] = ptsValues[ ptsValues.Length - 1 ];
				pts[ 1 ].X = pts[ 0 ].X;
				pts[ 2 ].X = ptsValues[ 0 ].X;
				// The points are converted to screen coordinates before being appended, because
				// the path already holds screen coordinates.
				three.TransformChartPoints( pts );
				path.AddLines( ChartPoint.ToPointFArray( pts ) );
			}
		}

		/// <summary>
		/// Completes a run's outline so the fill stops at whatever lies beneath it. With no helper
		/// (not stacked), or when nothing has been saved yet (the first stacked series), it closes
		/// to the base through SetBase. Otherwise it traces the previously saved outline backwards.
		/// Where one outline extends past the other, it bridges along the base line. It ends by
		/// calling Reverse and SaveState on the helper, which the next call reads back through
		/// SavedPoints, so calls must follow drawing order.
		/// </summary>
		private void SetFillRegion( GraphicsPath path, double baseValue, ChartPoint[] ptsValues, SplineSeries regionHelper, ChartMatrix three )
		{
			if( regionHelper == null )
			{
				SetBase( path, baseValue, ptsValues, three );
				return;
			}

			// The saved points are used as traced from index 0 onward while this run was drawn
			// left to right, so index 0 is the start of the return leg.
			ChartPoint[] ptsPrev = regionHelper.SavedPoints;

			if( ptsPrev == null )
			{
				SetBase( path, baseValue, ptsValues, three );
			}
			else
			{
				int n = ptsValues.Length;
				int nPrev = ptsPrev.Length;

				// If this run ends to the right of where the saved outline starts, the edge drops
				// to the base at this run's last X, runs along the base, and climbs to the saved
				// outline. Example: run ending at X=5 over a saved outline starting at X=4 adds
				// (5,base),(4,base),prev[0].
				if( n > 1 && ptsValues[ n - 1 ].X > ptsPrev[ 0 ].X )
				{
					ChartPoint[] pts = new ChartPoint[] { new ChartPoint( ptsValues[ n - 1 ].X, baseValue ), new ChartPoint( ptsPrev[ 0 ].X, baseValue ), ptsPrev[ 0 ] };
					three.TransformChartPoints( pts );
					path.AddLines( ChartPoint.ToPointFArray( pts ) );
				}

				// The saved outline is redrawn the way it was saved, as a cardinal curve only when
				// it was cubic and not monotonic; otherwise it is a polyline, so the shared edge
				// matches.
				if( regionHelper.SavedCubic && ! regionHelper.SavedMonotonic )
					path.AddCurve( three.ToPointFs( ptsPrev ) );
				else
					path.AddLines( three.ToPointFs( ptsPrev ) );

				// This mirrors the bridge at the other end: when the saved outline finishes right
				// of this run's first X, the edge goes down to the base, along it, and up to this
				// run's first point.
				if( nPrev > 1 && ptsValues[ 0 ].X < ptsPrev[ nPrev - 1 ].X )
				{
					ChartPoint[] pts = new ChartPoint[] { new ChartPoint( ptsPrev[ nPrev - 1 ].X, baseValue ), new ChartPoint( ptsValues[ 0 ].X, baseValue ), ptsValues[ 0 ] };
					three.TransformChartPoints( pts );
					path.AddLines( ChartPoint.ToPointFArray( pts ) );
				}
			}

			// The helper is left prepared for the next series' call, which reads SavedPoints at
			// the top of this method.
			regionHelper.Reverse();
			regionHelper.SaveState();
		}

        /// <summary>
        /// Draws the whole group inside a saved graphics state. The first loop prepares every
        /// visible series. In plain 2D mode it also fills each series at once. In 100% stacked mode
        /// and in 3D mode the prepared runs go into an array, and a later pass draws them from it.
        /// Functions and trends are drawn once before and once after the series.
        /// </summary>
        public override void RenderFrame( Graphics g, Rectangle clipRect )
        {
            // The cache is cleared first, so an invisible group leaves no stale cache from an
            // earlier frame.
            Group._plotCache = null;
            if( RenderContext.Visible )
            {
                ChartData chartData = Group.ChartData;
                bool use3D = RenderContext.view3D.HasDepthEffect && Group.Use3D;
                // This is paired with the Restore at the end, so the clip set here and in the 3D
                // pass does not leak to later drawing.
                GraphicsState state = g.Save();

                // The clip is the padded plot rectangle grown by one pixel, so strokes lying
                // exactly on the plot edge are not cut.
                Rectangle clip = Plot.PadRect( RenderContext._rect );
                clip.Inflate( 1, 1 );
                g.SetClip( clip );

                ChartAxis axX = Plot.AxisX;
                // Groups with DrawingOrder 0 use the primary Y axis; any other group uses Y2.
                ChartAxis axY = ( Group.DrawingOrder == 0 ) ? Plot.AxisY : Plot.AxisY2;
                // The base is 0 unless both axis limits have the same sign, in which case it is
                // the minimum. Example: a range of 5..20 gives base 5; -20..-5 gives -20; 0..10
                // gives 0, because Math.Sign(0) is 0.
                double valueForBase = 0.0;
                if( Math.Sign( axY.Minimum ) == Math.Sign( axY.Maximum ) )
                    valueForBase = axY.Minimum;

                bool isLogX = axX.IsLogarithmic;
                bool isLogY = axY.IsLogarithmic;
                // On a log Y axis only a positive base is converted to log units; a base of 0
                // stays 0.
                if( isLogY && valueForBase > 0 )
                    valueForBase = axY.ToLogScale( valueForBase );

                // The cache is attached to the group before drawing, so the hit-test data gathered
                // below lands where the group can find it.
                CartesianPlotCache plotCache = new CartesianPlotCache( RenderContext, Group );
                Group._plotCache = plotCache;

                // PixelScale is passed in the min slots and PixelOrigin in the max slots. The same
                // four values feed CreateMappingWithOffset, so the cache and the drawing share one
                // mapping.
                double xMin = axX.PixelScale;
                double yMin = axY.PixelScale;
                double xMax = axX.PixelOrigin;
                double yMax = axY.PixelOrigin;
                plotCache.SetTransform( IsHorizontal, xMin, yMin, xMax, yMax );

                // This runs with false before the series and again with true afterwards.
                chartData.FunctionsList.DrawByPlotMode( g, false );
                int nSeriesCount = chartData.SeriesList.Count;
                if( nSeriesCount > 0 )
                {
                    chartData.TrendsList.DrawFiltered( g, Group, false );

                    // transform to physical scales
                    ChartMatrix three = CreateMappingWithOffset( xMin, yMin, xMax, yMax );

                    // areas defined by current series values
                    plotCache.AreaPoints = new ArrayList();

                    // The helper exists only for stacked groups, and from here on its presence is
                    // how the code tells stacked from unstacked.
                    SplineSeries helper = null;
                    if( Group.Stacked )
                        helper = new SplineSeries();
                    int sc = chartData.SeriesList.Count;
                    // The array holds one slot per series index. It is kept only in 3D and 100%
                    // stacked modes, which draw in a second pass. Series that are skipped leave
                    // their slot null.
                    HoleFilteredPoints[] re = null;
                    bool over100 = ( Group.Stacked && Group.Is100Percent );
                    if( use3D || over100 )
                        re = (HoleFilteredPoints[])Array.CreateInstance( typeof( HoleFilteredPoints ), sc );

                    // index follows the series' position in the list, including skipped series, so
                    // it can index the array and the event arguments.
                    int index = -1;
                    int ip;
                    foreach( ChartDataSeries series in chartData.SeriesList )
                    {
                        index++;
                        // Empty series and series with other display modes are skipped here.
                        if( series.PointData.Length > 0 )
                        {
							if( series.Display == SeriesDisplayEnum.Show ||
								series.Display == SeriesDisplayEnum.ExcludeHoles )
			                {
								FitTypeEnum ft = series.FitType;
				                // In a stacked group, series with a Bezier fit are skipped
				                // entirely, so the Bezier branch below is only reached unstacked.
				                if( helper == null || ft != FitTypeEnum.Beziers )
                                {
                                    bool boolPDMPaux;
                                    ChartPoint[] ptsData = series.PointData.CopyDataOutPD();
                                    // With log axes, an unstacked series is mapped to axis units
                                    // at once. A stacked one only has non-positive values filled
                                    // here, and it is mapped at the next step, after the helper
                                    // has processed its points.
                                    if( isLogX || isLogY )
                                    {
                                        if( helper == null )
                                            ptsData = MapPointsToAxes( ptsData, chartData.Hole, axX, axY );
                                        else
                                            ptsData = FillNonPositive( ptsData, chartData.Hole, isLogX, isLogY );
                                    }
                                    HoleFilteredPoints forIP = new HoleFilteredPoints( chartData.Hole, ptsData );
                                    forIP.ExcludeHoles = series.Display == SeriesDisplayEnum.ExcludeHoles;
                                    // For stacked groups, only the first hole-split run goes to
                                    // the helper. The helper's resulting points are split again.
                                    // The series' ExcludeHoles setting is saved first and
                                    // reapplied, because the first split ignores Y holes.
                                    if( helper != null )
                                    {
                                        forIP.IgnoreYHoles = true;
                                        forIP.Split();
                                        boolPDMPaux = forIP.ExcludeHoles;
                                        helper.SetPoints( forIP[ 0 ], ft == FitTypeEnum.Spline );
                                        // When the helper reports a monotonic result, the series
                                        // is drawn as straight lines even if it asked for a
                                        // spline.
                                        if( helper.IsMonotonic )
                                            ft = FitTypeEnum.Line;
                                        if( isLogX || isLogY )
                                            ptsData = MapPointsToAxes( helper.Points, valueForBase, axX, axY );
                                        else
                                            ptsData = helper.Points;
                                        forIP = new HoleFilteredPoints( chartData.Hole, ptsData );
                                        forIP.ExcludeHoles = boolPDMPaux;
                                    }
                                    forIP.Split();
                                    if( use3D || over100 )
                                        re[ index ] = forIP;

                                    // use custom DrawDataSeries handler
                                    Brush fillBrush = null;
                                    DrawDataSeriesEventArgs eddsa = null;
                                    // The DrawDataSeries event is raised only in plain 2D mode;
                                    // the later passes raise their own. The bounds span the series
                                    // down to the base, falling back to the whole plot when empty.
                                    // Non-line fits get 2 extra pixels because curves can pass
                                    // beyond their points.
                                    if( ! use3D && ! over100 )
                                    {
                                        RectangleF mexaux = GetSeriesBoundsToValue( series, valueForBase );
                                        if( mexaux.IsEmpty )
                                            mexaux = Bounds;
                                        else if( series.FitType != FitTypeEnum.Line )
                                            mexaux.Inflate( 2, 2 );
                                        eddsa = new DrawDataSeriesEventArgs( Index, index, mexaux );
                                        Chart.OnDrawDataSeries( series, eddsa );
                                        if( eddsa.Brush != null )
                                            fillBrush = eddsa.Brush;
                                        else
                                            fillBrush = new SolidBrush( series.LineStyle.Color );
                                    }

                                    Pen plotLinePen = null;
                                    if( IsOutline )
                                        plotLinePen = new Pen( ForeColor );

                                    // The run counter is per series and becomes the ArrayIndex of
                                    // each hit-test record.
                                    int ipSeries = 0;
                                    foreach( ChartPoint[] ptsp in forIP )
                                    {
                                        if( ! use3D && ! over100 )
                                        {
                                            plotCache.AreaPoints.Add( new PointSetInfo( chartData.SeriesList.IndexOfSeries( series ), ipSeries, ptsp ) );
                                            ipSeries++;
                                        }

                                        PointF[] pts = three.ToPointFs( ptsp );
                                        if( pts.Length > 1 )
                                        {
                                            if( ! use3D && ! over100 )
                                            {
                                                // fill area
                                                GraphicsPath path = new GraphicsPath();
                                                // Straight segments are used for line fits and for
                                                // runs of fewer than four points, since the curve
                                                // branches need at least four.
                                                if( ft == FitTypeEnum.Line || pts.Length < 4 )
                                                {
                                                    path.StartFigure();
                                                    path.AddLines( pts );
                                                    SetFillRegion( path, valueForBase, ptsp, helper, three );
                                                    path.CloseFigure();
                                                }
                                                else if( ft == FitTypeEnum.Spline )
                                                {
                                                    path.StartFigure();
                                                    path.AddCurve( pts );
                                                    SetFillRegion( path, valueForBase, ptsp, helper, three );
                                                    path.CloseFigure();
                                                }
                                                else if( ft == FitTypeEnum.Beziers )
                                                {
                                                    int ptslen = pts.Length;
                                                    // AddBeziers needs 3k+1 points, so the longest such
                                                    // prefix is drawn as Beziers and the leftover tail
                                                    // as lines starting at the prefix's last point.
                                                    // Example: 9 points give n_spring = (5/3)*3+4 = 7
                                                    // (two curves) and n_fly = 2. Lines then run over
                                                    // indices 6 to 8. Since this branch sees at least
                                                    // four points, n_spring is never below 4.
                                                    int n_spring = ( ( ptslen - 4 ) / 3 ) * 3 + 4;
                                                    int n_fly = ptslen - n_spring;
                                                    if( n_spring > 0 )
                                                    {
                                                        path.StartFigure();
                                                        PointF[] ptsaux = (PointF[])Array.CreateInstance( typeof( PointF ), n_spring );
                                                        for( ip = 0; ip < n_spring; ip++ )
                                                            ptsaux[ ip ] = pts[ ip ];
                                                        path.AddBeziers( ptsaux );
                                                        if( n_fly > 0 )
                                                        {
                                                            ptsaux = (PointF[])Array.CreateInstance( typeof( PointF ), n_fly + 1 );
                                                            int jp = 0;
                                                            for( ip = n_spring - 1; ip < ptslen; ip++ )
                                                            {
                                                                ptsaux[ jp ] = pts[ ip ];
                                                                jp++;
                                                            }
                                                            path.AddLines( ptsaux );
                                                        }
                                                        // SetBase is used directly here because Bezier runs
                                                        // only get this far when not stacked.
                                                        SetBase( path, valueForBase, ptsp, three );
                                                        path.CloseFigure();
                                                    }
                                                }
                                                g.FillPath( fillBrush, path );
                                                if( plotLinePen != null )
                                                    g.DrawPath( plotLinePen, path );
                                                path.Dispose();
                                            }

                                            // check for points in region (for HitTest)
                                            if( helper != null )
                                            {
                                                // The helper's valid flags are indexed in step with
                                                // the run's points; only points flagged true are
                                                // cached for hit testing.
                                                int np = pts.Length;
                                                bool[] abStyle = helper.GetValidFlags();
                                                for( ip = 0; ip < np; ip++ )
                                                    if( abStyle[ ip ] )
                                                        plotCache.AddCachedPoint( index, ptsp[ ip ] );
                                            }
                                        }
                                    }

                                    if( plotLinePen != null )
                                        plotLinePen.Dispose();

                                    // A brush created here is disposed here. A brush supplied by
                                    // the handler is disposed only when the handler set
                                    // DisposeBrush.
                                    if( eddsa != null )
                                    {
                                        if( eddsa.Brush == null )
                                            fillBrush.Dispose();
                                        else if( eddsa.DisposeBrush )
                                            eddsa.Brush.Dispose();
                                    }
                                }
			                }
                        }
                    }

                    // treat Stacked Area Charts that use Scale=100% as 100% stacked charts
                    if( over100 )
                    {
                        double[] percents = null;
                        Pen plotLinePen = null;

                        if( IsOutline )
                            plotLinePen = new Pen( ForeColor );

                        // The series are walked from last to first. The first non-null entry met,
                        // the last prepared series, becomes the reference. Its Y values are copied
                        // into percents and set to 1.
                        for( int iSeries = sc - 1; iSeries >= 0; iSeries-- )
                        {
                            if( re[ iSeries ] != null )
                            {
                                int percentIndex = 0;
                                if( percents == null )
                                {
                                    // The reference values are flattened across all of that
                                    // series' runs, so other series are matched to them by running
                                    // position, not by X value.
                                    foreach( ChartPoint[] ptsp in re[ iSeries ] )
                                        percentIndex += ptsp.Length;
                                    percents = new double[ percentIndex ];
                                    percentIndex = 0;
                                    foreach( ChartPoint[] ptsp in re[ iSeries ] )
                                    {
                                        for( ip = 0; ip < ptsp.Length; ip++ )
                                        {
                                            percents[ percentIndex++ ] = ptsp[ ip ].Y;
                                            ptsp[ ip ].Y = 1;
                                        }
                                    }
                                }
                                else
                                {
                                    // Each later series' Y is divided by the reference at the same
                                    // flattened position. Example: reference 8 and value 2 give
                                    // 0.25. A zero reference leaves the value unchanged, and
                                    // positions beyond the reference length are left untouched.
                                    foreach( ChartPoint[] ptsp in re[ iSeries ] )
                                    {
                                        for( ip = 0; ip < ptsp.Length; ip++ )
                                        {
                                            if( percentIndex < percents.Length )
                                            {
                                                if( percents[ percentIndex ] != 0 )
                                                    ptsp[ ip ].Y /= percents[ percentIndex ];
                                                percentIndex++;
                                            }
                                        }
                                    }
                                }
                            }
                        }

						// In flat mode the normalized series are filled from last to first, so the
						// reference series (all ones) is painted first. Earlier series are then
						// drawn over it. Each fill closes to the base, since no helper is passed.
						if( ! use3D )
						{
							int nAreas = 0;

							for( int iSeries = sc - 1; iSeries >= 0; iSeries-- )
							{
								// use custom DrawDataSeries handler
								Brush fillBrush = null;
								// The event is raised for every series index, including ones with
								// no prepared runs, and the brush is disposed below under the same
								// ownership rule as the first loop.
								DrawDataSeriesEventArgs eddsa = new DrawDataSeriesEventArgs( Index, iSeries, Bounds );
								Chart.OnDrawDataSeries( chartData[ iSeries ], eddsa );
								if( eddsa.Brush != null )
									fillBrush = eddsa.Brush;
								else
									fillBrush = new SolidBrush( chartData[ iSeries ].LineStyle.Color );
							
								FitTypeEnum ft = chartData[ iSeries ].FitType;
								if( re[ iSeries ] != null )
								{
                                foreach( ChartPoint[] ptsp in re[ iSeries ] )
                                {
									// nAreas is not reset per series, so the ArrayIndex values
									// recorded here count runs across all series.
									plotCache.AreaPoints.Add( new PointSetInfo( iSeries, nAreas, ptsp ) );
									nAreas++;
									PointF[] pts = three.ToPointFs( ptsp );
									if( pts.Length > 1 )
									{
										GraphicsPath path = new GraphicsPath();
										if( ft == FitTypeEnum.Line || pts.Length < 4 )
										{
											path.StartFigure();
											path.AddLines( pts );
											SetFillRegion( path, valueForBase, ptsp, null, three );
											path.CloseFigure();
										}
										else if( ft == FitTypeEnum.Spline )
										{
											path.StartFigure();
											path.AddCurve( pts );
											SetFillRegion( path, valueForBase, ptsp, null, three );
											path.CloseFigure();
										}
										g.FillPath( fillBrush, path );
										if( plotLinePen != null )
											g.DrawPath( plotLinePen, path );
										path.Dispose();
									}
								}
								}
								if( eddsa.Brush == null )
									fillBrush.Dispose();
								else if( eddsa.DisposeBrush )
									eddsa.Brush.Dispose();
							}
						}

						if( plotLinePen != null )
							plotLinePen.Dispose();
                    }

					if( use3D )
					{
						// Depth offsets per series. dx and dy divide the group offset among the
						// series that are not excluded, and ox and oy push this group back by its
						// layer distance. Example: GroupOffsetX 30 with 3 counted series gives dx
						// = 10. With 2 layers and plot3DCount 1, ox = 30, so successive series sit
						// at zDisp 30, 20 and 10.
						int depth = RenderContext.plot3DCount;
						int layers = RenderContext.view3D.Group3DCount;
						int series = 0;

						float dx = 0.0f, dy = 0.0f;
						float ox = 0.0f, oy = 0.0f;

						Pen plotLinePen = null;
						SolidBrush seriesBrush = null;
						PolygonElement fcinfo = null;

						double cubeXMin, cubeYMin;
						double cubeXMax, cubeYMax;

						// These are the data-space limits of the plotted box, in log units on log
						// axes, handed to ComputeScreenBounds with the mapping.
						if( isLogX )
						{
							cubeXMin = axX.ToLogScale( axX.Minimum );
							cubeXMax = axX.ToLogScale( axX.Maximum );
						}
						else
						{
							cubeXMin = axX.Minimum;
							cubeXMax = axX.Maximum;
						}

						if( isLogY )
						{
							cubeYMin = axY.ToLogScale( axY.Minimum );
							cubeYMax = axY.ToLogScale( axY.Maximum );
						}
						else
						{
							cubeYMin = axY.Minimum;
							cubeYMax = axY.Maximum;
						}

						ComputeScreenBounds( cubeXMin, cubeYMin, cubeXMax, cubeYMax, three );

						// ClipsSegments is true only when the base lies strictly inside the Y
						// range, so areas can cross it; this changes SplitLine and whether base
						// planes are drawn.
						ClipsSegments = ( valueForBase > cubeYMin && valueForBase < cubeYMax );

						foreach( ChartDataSeries serie in chartData.SeriesList )
							if( serie.Display != SeriesDisplayEnum.Exclude )
								series++;

						if( plotCache.Polys3D == null )
							plotCache.Polys3D = new PolygonElementCollection();

						dx = (float)( RenderContext.view3D.GroupOffsetX / series );
						dy = (float)( RenderContext.view3D.GroupOffsetY / series );
						ox = (float)( RenderContext.view3D.GroupOffsetX * ( layers - depth ) );
						oy = (float)( RenderContext.view3D.GroupOffsetY * ( layers - depth ) );

						// In 3D a pen always exists. Without outlining it is later recolored to
						// each series' color, so edges blend with the fill.
						if( IsOutline )
							plotLinePen = new Pen( ForeColor );
						else
							plotLinePen = new Pen( Color.Empty );

						seriesBrush = new SolidBrush( Color.Empty );

						// When the back offset falls outside the bounds, each series' runs are
						// reversed. The end faces are then built from the first point instead of
						// the last.
						bool reverseSeries = IsOutsideBounds( -dx, -dy );

						PointF[] planeInteractorTopAux = new PointF[ 4 ];
						PointF[] planeInteractorBotAux = new PointF[ 4 ];

						int currSeries = -1;
						for( series = 0; series < sc; series++ )
						{
							// Stacked groups draw from the last series to the first. currSeries
							// counts only non-excluded series in drawing order, so each gets the
							// next depth step.
							int pi = series;
							if( helper != null )
								pi = sc - 1 - series;
							ChartDataSeries chartDataSeries = chartData.SeriesList[ pi ];

							if( chartDataSeries.Display != SeriesDisplayEnum.Exclude )
								currSeries++;

							if( re[ pi ] != null )
							{
								seriesBrush.Color = chartDataSeries.LineStyle.Color;
								if( ! IsOutline )
									plotLinePen.Color = chartDataSeries.LineStyle.Color;										 

								Brush fillBrush = null;
								DrawDataSeriesEventArgs eddsa = new DrawDataSeriesEventArgs( Index, pi, Bounds );
								Chart.OnDrawDataSeries( chartDataSeries, eddsa );
								if( eddsa.Brush != null )
									fillBrush = eddsa.Brush;
								else
									fillBrush = seriesBrush;

								if( reverseSeries )
									re[ pi ].Reverse();

								float zDisp = ox - dx * currSeries;
								float zDisp2 = oy - dy * currSeries;

								int ipSeries = 0;
								foreach( ChartPoint[] ptsp in re[ pi ] )
								{
									// The hit-test record's extra trailing slot holds this slab's
									// back offset (one more step than the front), to be read with
									// the points.
									PointSetInfo hitTestInfo = new PointSetInfo( chartData.SeriesList.IndexOfSeries( chartDataSeries ), ipSeries, ptsp );
									hitTestInfo.SetLastPoint( zDisp - dx, zDisp2 - dy );
                                    plotCache.AreaPoints.Add( hitTestInfo );
									ipSeries++;

									PointF[] pts = three.ToPointFs( ptsp );
									int lenp = pts.Length;

                                    // paint the facade...
									GraphicsPath facadePath = new GraphicsPath();
									facadePath.StartFigure();
									facadePath.AddLines( pts );

                                    // set background...
									SetBase( facadePath, valueForBase, ptsp, three );
									facadePath.CloseFigure();

									// coaux is the base point under the end cap: the first X when
									// reversed, otherwise the last.
									ChartPoint coaux = new ChartPoint();
									if( reverseSeries )
										coaux.X = ptsp[ 0 ].X;
									else
										coaux.X = ptsp[ lenp - 1 ].X;
									coaux.Y = valueForBase;

									// The run's end points are clamped to the screen bounds, so
									// the side faces stay inside the plot even when data runs off
									// scale.
									float y1 = AxisMath.ClampFloat( pts[ 0 ].Y, ScreenTop, ScreenBottom );
									float y2 = AxisMath.ClampFloat( pts[ lenp - 1 ].Y, ScreenTop, ScreenBottom );
									float x1 = AxisMath.ClampFloat( pts[ 0 ].X, ScreenLeft, ScreenRight );
									float x2 = AxisMath.ClampFloat( pts[ lenp - 1 ].X, ScreenLeft, ScreenRight );
									// the top interactor...
									if( reverseSeries )
									{
										// The end-cap quad has four corners: the front top corner,
										// that corner pushed back by dx,dy, the base pushed back,
										// and the front base. Corners 2 and 3 are reused if
										// LastPolygon replaces corners 0 and 1 below.
										planeInteractorTopAux[ 0 ].X = x1 + zDisp;
										planeInteractorTopAux[ 0 ].Y = y1 + zDisp2;
									}
									else
									{
										planeInteractorTopAux[ 0 ].X = x2 + zDisp;
										planeInteractorTopAux[ 0 ].Y = y2 + zDisp2;
									}
									planeInteractorTopAux[ 1 ].X = planeInteractorTopAux[ 0 ].X - dx;
									planeInteractorTopAux[ 1 ].Y = planeInteractorTopAux[ 0 ].Y - dy;
									planeInteractorTopAux[ 3 ] = three.TransformToPointF( coaux );
									planeInteractorTopAux[ 3 ].X = AxisMath.ClampFloat( planeInteractorTopAux[ 3 ].X, ScreenLeft, ScreenRight );
									planeInteractorTopAux[ 3 ].Y = AxisMath.ClampFloat( planeInteractorTopAux[ 3 ].Y, ScreenTop, ScreenBottom );
									planeInteractorTopAux[ 3 ].X = planeInteractorTopAux[ 3 ].X + zDisp;
									planeInteractorTopAux[ 3 ].Y = planeInteractorTopAux[ 3 ].Y + zDisp2;
									planeInteractorTopAux[ 2 ].X = planeInteractorTopAux[ 3 ].X - dx;
									planeInteractorTopAux[ 2 ].Y = planeInteractorTopAux[ 3 ].Y - dy;

									// the lateral interactor...
									coaux.X = ptsp[ 0 ].X;
									coaux.Y = valueForBase;
									planeInteractorBotAux[ 0 ] = three.TransformToPointF( coaux );
									planeInteractorBotAux[ 0 ].X = AxisMath.ClampFloat( planeInteractorBotAux[ 0 ].X, ScreenLeft, ScreenRight );
									planeInteractorBotAux[ 0 ].Y = AxisMath.ClampFloat( planeInteractorBotAux[ 0 ].Y, ScreenTop, ScreenBottom );
									// Origin takes the clamped base point under the first X before
									// the depth shift is added to it.
									Origin = planeInteractorBotAux[ 0 ];
									bool base1InPlot = false;
									// The flag depends on orientation, depth direction and axis
									// reversal. It is true for a vertical chart with oy>0 and Y
									// not reversed, or oy<0 and Y reversed, and for a horizontal
									// chart with ox<0 and X not reversed. A horizontal chart with
									// ox>0 takes the X reversal flag; every other case is false.
									if( ( !IsHorizontal && oy > 0 && !IsYReversed ) || ( !IsHorizontal && oy < 0 && IsYReversed ) || ( IsHorizontal && ox < 0 && !IsXReversed ) )
										base1InPlot = true;
									else if( IsHorizontal && ox > 0 )
										base1InPlot = IsXReversed;

									coaux.X = ptsp[ lenp - 1 ].X;
									coaux.Y = valueForBase;
									planeInteractorBotAux[ 3 ] = three.TransformToPointF( coaux );
									planeInteractorBotAux[ 3 ].X = AxisMath.ClampFloat( planeInteractorBotAux[ 3 ].X, ScreenLeft, ScreenRight );
									planeInteractorBotAux[ 3 ].Y = AxisMath.ClampFloat( planeInteractorBotAux[ 3 ].Y, ScreenTop, ScreenBottom );

									planeInteractorBotAux[ 0 ].X += zDisp;
									planeInteractorBotAux[ 0 ].Y += zDisp2;
									planeInteractorBotAux[ 1 ].X = planeInteractorBotAux[ 0 ].X - dx;
									planeInteractorBotAux[ 1 ].Y = planeInteractorBotAux[ 0 ].Y - dy;
									planeInteractorBotAux[ 3 ].X += zDisp;
									planeInteractorBotAux[ 3 ].Y += zDisp2;
									planeInteractorBotAux[ 2 ].X = planeInteractorBotAux[ 3 ].X - dx;
									planeInteractorBotAux[ 2 ].Y = planeInteractorBotAux[ 3 ].Y - dy;

									// The base edge and one depth edge are drawn as plain lines
									// when no base plane covers them (or segments clip), and only
									// when the base edge has length. The depth edge is at the
									// start, or at the end when reversed.
									if( ( !base1InPlot || ClipsSegments ) && !planeInteractorBotAux[ 0 ].Equals( planeInteractorBotAux[ 3 ] ) )
									{
										g.DrawLine( plotLinePen, planeInteractorBotAux[ 0 ], planeInteractorBotAux[ 3 ] );
										if( reverseSeries )
											g.DrawLine( plotLinePen, planeInteractorBotAux[ 2 ], planeInteractorBotAux[ 3 ] );
										else
											g.DrawLine( plotLinePen, planeInteractorBotAux[ 0 ], planeInteractorBotAux[ 1 ] );
									}

									// Segments and base planes use the Second shade of the series
									// color, while the end cap uses the Normal shade.
									seriesBrush.Color = RenderContext.view3D.GetShadedColor( chartDataSeries.LineStyle.Color, BinaryChoiceEnum.Second );

									if( base1InPlot )
									{
										DrawSeriesSegments( g, seriesBrush, plotLinePen, pts, zDisp, zDisp2, -dx, -dy, reverseSeries, pi, null, plotCache.Polys3D, true );
										if( ! ClipsSegments )
										{
											// Base planes are drawn only when nothing crosses the
											// base; the bottom quad is then recorded as a polygon
											// with index -1.
											DrawBasePlanes( g, seriesBrush, plotLinePen, three, ptsp, valueForBase, zDisp, zDisp2, dx, dy, base1InPlot );
											fcinfo = new PolygonElement( pi, - 1, (PointF[])planeInteractorBotAux.Clone() );
											plotCache.Polys3D.Add( fcinfo );
										}
									}
									else
										DrawSeriesSegments( g, seriesBrush, plotLinePen, pts, zDisp, zDisp2, -dx, -dy, reverseSeries, pi, null, plotCache.Polys3D, true );

									// The front face is moved one more depth step back, matching
									// the offset stored in the hit-test record.
									zDisp = zDisp - dx;
									zDisp2 = zDisp2 - dy;
									Matrix transform2;
									if( zDisp != 0 || zDisp2 != 0 )
									{
										transform2 = new Matrix();
										transform2.Translate( zDisp, zDisp2 );
										facadePath.Transform( transform2 );
									}
									// Because the offsets are fractional, the clip is the screen
									// box shifted by the same offset and rounded, with one pixel
									// added so the right and bottom edges are kept. The previous
									// clip is restored after painting.
									Region saveClipRegion = g.Clip;		// we have to clip paint since dx and dy are relative
									Rectangle clipPart = new Rectangle( (int)System.Math.Round( ( double )( ScreenLeft + zDisp ) ), (int)System.Math.Round( ( double )( ScreenTop + zDisp2 ) ), (int)System.Math.Round( ( double )( ScreenRight - ScreenLeft ) ) + 1, (int)System.Math.Round( ( double )( ScreenBottom - ScreenTop ) ) + 1 );
									g.SetClip( clipPart );				// as they are non integers

									// The shared brush is set back to the unshaded series color,
									// because fillBrush may be this same brush.
									seriesBrush.Color = chartData[ pi ].LineStyle.Color;

									// Fill the path - not outline (filling covers outline)
									g.FillPath( fillBrush, facadePath );

									// Outline the path - filling will not cover outline
									if( plotLinePen != null )
										g.DrawPath( plotLinePen, facadePath );

									g.Clip = saveClipRegion;

									// When a last segment polygon exists, the end cap takes that
									// polygon's edge as its top. Its base corners are then aligned
									// to it along X, or along Y for horizontal charts.
									if( LastPolygon != null )
									{
										if( reverseSeries )
										{
											planeInteractorTopAux[ 0 ] = LastPolygon[ 0 ];
											planeInteractorTopAux[ 1 ] = LastPolygon[ 3 ];
										}
										else
										{
											planeInteractorTopAux[ 0 ] = LastPolygon[ 1 ];
											planeInteractorTopAux[ 1 ] = LastPolygon[ 2 ];
										}

										if( IsHorizontal )
										{
											planeInteractorTopAux[ 2 ].Y = planeInteractorTopAux[ 1 ].Y;
											planeInteractorTopAux[ 3 ].Y = planeInteractorTopAux[ 0 ].Y;
										}
										else
										{
											planeInteractorTopAux[ 2 ].X = planeInteractorTopAux[ 1 ].X;
											planeInteractorTopAux[ 3 ].X = planeInteractorTopAux[ 0 ].X;
										}
								
										seriesBrush.Color = RenderContext.view3D.GetShadedColor( chartDataSeries.LineStyle.Color, BinaryChoiceEnum.Normal );

										g.FillPolygon( seriesBrush, planeInteractorTopAux );

										if( plotLinePen != null )
											g.DrawPolygon( plotLinePen, planeInteractorTopAux );

										fcinfo = new PolygonElement( pi, -1, (PointF[])planeInteractorTopAux.Clone() );
										plotCache.Polys3D.Add( fcinfo );
									}

									facadePath.Dispose();
								}

								// The shared series brush is not disposed here, since it is reused
								// for every series; a handler's brush goes only when DisposeBrush
								// is set.
								if( eddsa.Brush != null && eddsa.DisposeBrush )
									eddsa.Brush.Dispose();
							}
						}
						if( plotLinePen != null )
							plotLinePen.Dispose();
						if( seriesBrush != null )
							seriesBrush.Dispose();

						// Reversing puts the last-drawn polygon first in the cache.
						plotCache.Polys3D.Reverse();
					}
                    three.Release();
                }
                else
                    plotCache.SetTransform( IsHorizontal, axX.PixelScale, axY.PixelScale, axX.PixelOrigin, axY.PixelOrigin );

                chartData.TrendsList.DrawFiltered( g, Group, true );							 
                chartData.FunctionsList.DrawByPlotMode( g, true );

                g.Restore( state );
            }
        }

		/// <summary>
		/// Returns X positions in pairs [start, end) marking where the run lies on one side of the
		/// base. Crossings are found by linear interpolation, and a trailing odd stop is closed
		/// with the last X. Example: (0,2),(2,-2),(4,2) with base 0 and ClipsSegments set gives
		/// stops 0,1,3,4 for above, so pairs [0,1] and [3,4]. For below it gives 1,3, so the pair
		/// [1,3].
		/// </summary>
		private double[] SplitLine( ChartPoint[] ptsp, double valueForBase, bool above )
		{
			ArrayList stops = new ArrayList();
			int np = ptsp.Length;
			double dStop;
			if( ClipsSegments )
			{
				// When clipping, the run's start opens an interval only if the first point is on
				// the requested side. Without clipping, a first point at or above the base always
				// opens one.
				if( ( ptsp[ 0 ].Y < valueForBase && ! above ) || ( ptsp[ 0 ].Y >= valueForBase && above ) )
				{
					dStop = ptsp[ 0 ].X;
					stops.Add( dStop );
				}
			}
			else if( ptsp[ 0 ].Y >= valueForBase )
			{
				dStop = ptsp[ 0 ].X;
				stops.Add( dStop );
			}
			for( int ip = 0; ip < (np - 1); ip++ )
			{
				// The two tests are exclusive and need Y values on opposite sides of the base, so
				// the interpolation denominator is never zero.
				if( ptsp[ ip ].Y >= valueForBase && ptsp[ ip + 1 ].Y < valueForBase )
				{
					dStop = ptsp[ ip ].X + ( ptsp[ ip + 1 ].X - ptsp[ ip ].X ) * ( valueForBase - ptsp[ ip ].Y ) / ( ptsp[ ip + 1 ].Y - ptsp[ ip ].Y );
					stops.Add( dStop );
				}
				if( ptsp[ ip ].Y < valueForBase && ptsp[ ip + 1 ].Y >= valueForBase )
				{
					dStop = ptsp[ ip ].X + ( ptsp[ ip + 1 ].X - ptsp[ ip ].X ) * ( valueForBase - ptsp[ ip ].Y ) / ( ptsp[ ip + 1 ].Y - ptsp[ ip ].Y );
					stops.Add( dStop );
				}
			}
			if( stops.Count % 2 != 0 )
			{
				dStop = ptsp[ np - 1 ].X;
				stops.Add( dStop );
			}
			return ( double[] )stops.ToArray( typeof( double ) );
		}

		/// <summary>
		/// For each pair of stops, fills a quad on the base plane between the two X positions. Each
		/// quad is clamped to the screen, shifted to the slab's front depth, and extended back by
		/// dx,dy. The caller passes positive dx and dy here, while DrawSeriesSegments receives them
		/// negated.
		/// </summary>
		private void DrawBasePlanes( Graphics g, Brush seriesBrush, Pen plotLinePen, ChartMatrix three, ChartPoint[] ptsp, double valueForBase, float zDisp, float zDisp2, float dx, float dy, bool base1InPlot )
		{
			double[] stops = SplitLine( ptsp, valueForBase, base1InPlot );
			int nElem = stops.Length / 2;
			PointF[] planeInteractorTop = new PointF[ 4 ];
			ChartPoint cotmp = new ChartPoint();
			for( int ip = 0; ip < nElem; ip++ )
			{
				cotmp.X = stops[ ip * 2 ];
				cotmp.Y = valueForBase;
				planeInteractorTop[ 0 ] = three.TransformToPointF( cotmp );
				planeInteractorTop[ 0 ].X = AxisMath.ClampFloat( planeInteractorTop[ 0 ].X, ScreenLeft, ScreenRight );
				planeInteractorTop[ 0 ].Y = AxisMath.ClampFloat( planeInteractorTop[ 0 ].Y, ScreenTop, ScreenBottom );
				cotmp.X = stops[ ip * 2 + 1 ];
				cotmp.Y = valueForBase;
				planeInteractorTop[ 3 ] = three.TransformToPointF( cotmp );
				planeInteractorTop[ 3 ].X = AxisMath.ClampFloat( planeInteractorTop[ 3 ].X, ScreenLeft, ScreenRight );
				planeInteractorTop[ 3 ].Y = AxisMath.ClampFloat( planeInteractorTop[ 3 ].Y, ScreenTop, ScreenBottom );
				planeInteractorTop[ 0 ].X += zDisp;
				planeInteractorTop[ 0 ].Y += zDisp2;
				planeInteractorTop[ 1 ].X = planeInteractorTop[ 0 ].X - dx;
				planeInteractorTop[ 1 ].Y = planeInteractorTop[ 0 ].Y - dy;
				planeInteractorTop[ 3 ].X += zDisp;
				planeInteractorTop[ 3 ].Y += zDisp2;
				planeInteractorTop[ 2 ].X = planeInteractorTop[ 3 ].X - dx;
				planeInteractorTop[ 2 ].Y = planeInteractorTop[ 3 ].Y - dy;
				g.FillPolygon( seriesBrush, planeInteractorTop );
				if( plotLinePen != null )
					g.DrawPolygon( plotLinePen, planeInteractorTop );
			}
		}

		/// <summary>
		/// Hit-test record for one point run: the series index, the run's index, and its
		/// coordinates. When built with deltas, an extra trailing slot of zeros is appended, which
		/// SetLastPoint fills with an offset.
		/// </summary>
		internal class PointSetInfo
		{
			public double[] XValues;
			public double[] YValues;
			public int SeriesIndex;
			public int ArrayIndex;

			/// <summary>
			/// Values are copied, never referenced, so later changes to the run's points do not
			/// affect the record.
			/// </summary>
			public void LoadFromPoints( int iser, int iarr, ChartPoint[] pts, bool withDeltas )
			{
				int count = pts.Length;
				if( withDeltas )
					count++;
				SeriesIndex = iser;
				ArrayIndex = iarr;
				XValues = new double[ count ];
				YValues = new double[ count ];
				for( int ip = 0; ip < pts.Length; ip++ )
				{
					XValues[ ip ] = pts[ ip ].X;
					YValues[ ip ] = pts[ ip ].Y;
				}
				if( withDeltas )
				{
					XValues[ pts.Length ] = 0;
					YValues[ pts.Length ] = 0;
				}
			}

			/// <summary>
			/// Same as LoadFromPoints, but for screen points; float coordinates are widened to
			/// double.
			/// </summary>
			public void LoadFromPointFs( int iser, int iarr, PointF[] pts, bool withDeltas )
			{
				int count = pts.Length;
				if( withDeltas )
					count++;
				SeriesIndex = iser;
				ArrayIndex = iarr;
				XValues = new double[ count ];
				YValues = new double[ count ];
				for( int ip = 0; ip < pts.Length; ip++ )
				{
					XValues[ ip ] = pts[ ip ].X;
					YValues[ ip ] = pts[ ip ].Y;
				}
				if( withDeltas )
				{
					XValues[ pts.Length ] = 0;
					YValues[ pts.Length ] = 0;
				}
			}

			/// <summary>
			/// The shorter constructors always reserve the trailing delta slot.
			/// </summary>
			public PointSetInfo( int iser, int iarr, ChartPoint[] pts )
			{
				LoadFromPoints( iser, iarr, pts, true );
			}

			public PointSetInfo( int iser, int iarr, PointF[] pts )
			{
				LoadFromPointFs( iser, iarr, pts, true );
			}

			public PointSetInfo( int iser, int iarr, ChartPoint[] pts, bool withDeltas )
			{
				LoadFromPoints( iser, iarr, pts, withDeltas );
			}

			public PointSetInfo( int iser, int iarr, PointF[] pts, bool withDeltas )
			{
				LoadFromPointFs( iser, iarr, pts, withDeltas );
			}

			/// <summary>
			/// Overwrites the final element of each array. With deltas that is the reserved slot;
			/// without deltas it would be the run's real last point.
			/// </summary>
			public void SetLastPoint( double x, double y )
			{
				if( XValues != null && XValues.Length > 0 )
					XValues[ XValues.Length - 1 ] = x;
				if( YValues != null && YValues.Length > 0 )
					YValues[ YValues.Length - 1 ] = y;
			}
		}
	}
}
