/*
 * Draws the pie and bar chart groups and builds the layout caches each one leaves in
 * Group._plotCache. For pies, the p-th value of every non-excluded series forms pie p, and the
 * pies are laid out in a grid. Each slice gets its share of 360 degrees and is drawn either at
 * once (2D) or, when 3D depth applies, collected and drawn as sorted elements after the series
 * loop. For bars, XValueGroupIndex first merges all series into groups keyed by X value. The bar
 * renderer then walks those groups to place clustered or stacked rectangles, storing each bar's
 * pixel bounds back in the index for later lookup.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
  /// <summary>
  /// Renders one chart group as pies, one pie per point index, with each visible series
  /// contributing one slice to every pie.
  /// </summary>
  [TypeConverter( typeof( C1.Win.C1ChartBase.c1ChartTypeConverter ) )]
  internal class PieChartRenderer : SeriesRenderer
  {
    /// <summary>
    /// Margin passed to ApplyMargins to shrink the plot rectangle before pies are laid out.
    /// </summary>
    private const int _MARGIN = 5;

    public PieChartRenderer( Chart3DPlot plotarea, ChartGroup group )
      : base( plotarea, group )
    {
    }

    /// <summary>
    /// Rotation applied to every slice: each slice's begin angle is its running start angle minus
    /// this value.
    /// </summary>
    private int PieListStart
    {
      get { return Group.Pie.Start; }
    }

    /// <summary>
    /// Baseline explode offset; RenderFrame raises it to the largest series or point-style offset
    /// and uses the result to shrink every pie so exploded slices stay inside their cell.
    /// </summary>
    private int PieListOtherOffset
    {
      get { return Group.Pie.OtherOffset; }
    }

    /// <summary>
    /// Chooses a grid for numPies pies that makes the pies as large as possible and returns the pie
    /// size, which is the smaller side of one cell; vPies is the per-row count (the caller uses p %
    /// vPies for the column) and hPies the row count.
    /// </summary>
    private int FindPieLayout( int numPies, Rectangle plotRect, out int hPies, out int vPies )
    {
      vPies = numPies;
      hPies = 1;

      // With no pies or an empty rectangle, 0 is returned, and RenderFrame then stops without
      // drawing.
      if ( numPies < 1 )
        return 0;

      if ( plotRect.Height <= 0 || plotRect.Width <= 0 )
        return 0;

      int maxSize = 0;
      // Every per-row count from 1 to numPies is tried; a later candidate replaces the kept one
      // only if its smaller cell side is strictly larger, so ties keep the fewer-per-row layout.
      for ( int vCheck = 1; vCheck <= numPies; vCheck++ )
      {
        // The row count for this candidate comes from ToPixelPair applied to numPies + vCheck - 1
        // and vCheck.
        int hCheck = ToPixelPair( numPies + ( vCheck - 1 ), vCheck );

        int maxWidth = ToPixelPair( plotRect.Width, vCheck );
        int maxHeight = ToPixelPair( plotRect.Height, hCheck );
        if ( maxHeight < maxWidth )
          maxWidth = maxHeight;

        if ( maxWidth > maxSize )
        {
          maxSize = maxWidth;
          vPies = vCheck;
          hPies = hCheck;
        }
      }

      // The returned size is recomputed from the chosen layout rather than taken from maxSize.
      Size pieSize = new Size( ToPixelPair( plotRect.Width, vPies ), ToPixelPair( plotRect.Height, hPies ) );
      if ( pieSize.Width < pieSize.Height )
        return pieSize.Width;
      return pieSize.Height;
    }

    /// <summary>
    /// Returns a copy of r moved outward along the slice's middle angle; Rectangle is a struct, so
    /// the caller's rectangle is left unchanged.
    /// </summary>
    private Rectangle OffsetOutRect( Rectangle r, int offset, double angle, double extend )
    {
      // The mid-angle is angle + extend / 2 in radians; callers pass a negative extend, so a slice
      // starting at 0 with extend -90 is pushed toward -45 degrees.
      double theta = ( angle + ( extend / 2 ) ) * System.Math.PI / 180;
      // For example, offset 20 on a 200-pixel-wide pie gives 20 * 200 * 0.005 = 20 pixels of
      // displacement.
      double displace = offset * r.Width * 0.005; // half displacement

      r.Offset( ToPixelFromDouble( displace * System.Math.Cos( theta ) ), ToPixelFromDouble( displace * System.Math.Sin( theta ) ) );

      return r;
    }

    /// <summary>
    /// Draws all pies for the group: it counts pies, finds the grid, then for each pie sums its
    /// values and draws or collects one slice per series, finishing 3D pies with a sorted element
    /// pass.
    /// </summary>
    public override void RenderFrame( Graphics g, Rectangle plotRect )
    {
      //this is drawn in chart coordinates - reset previously drawn region.
      Group._plotCache = null;
      if ( RenderContext.Visible )
      {
        GraphicsState gs = g.Save();
        bool use3D = false;
        PieSliceLayoutCollection topsToDraw = null;
        // The 3D path is taken only when the view has a depth effect and the group asks for 3D;
        // only then is topsToDraw non-null, which later decides whether pens and brushes are
        // disposed at once.
        use3D = RenderContext.view3D.HasDepthEffect && Group.Use3D;
        if ( use3D )
        {
          topsToDraw = new PieSliceLayoutCollection();
          RenderContext.view3D.ClampElevation();
        }

        Rectangle r = RenderContext._rect;
        // ApplyMargins takes r by ref, so the margin shrinks the local rectangle used for clipping
        // and layout.
        RenderContext.ApplyMargins( ref r, _MARGIN );

        g.SetClip( r );
        ChartData cData = Group.ChartData;

        int numSeries = cData.SeriesList.Count;
        int numPies = 0;
        // Starts from the group's own offset and is raised to the largest series offset and
        // point-style offset found, so one shrink factor covers the most exploded slice anywhere.
        int pieListOtherOffset = this.PieListOtherOffset;
        {
          int count = 0;
          foreach ( ChartDataSeries cds in cData.SeriesList )
          {
            //number of pies in PlotArea is equal to longest series
            if ( cds.Display == SeriesDisplayEnum.Exclude )
              continue;
            count = cds.PointData.Length;
            if ( count > 0 )
            {
              if ( count > numPies )
                numPies = count;
              if ( cds.Offset > pieListOtherOffset )
                pieListOtherOffset = cds.Offset; //get largest series offset
            }
          }
        }

        // Largest offset among the point styles, compared against the series offsets below.
        int pieListExplode = cData.PointStylesList.GetMaxOffset();
        if ( pieListExplode > pieListOtherOffset )
          pieListOtherOffset = pieListExplode;  //get largest pointStyle offset


        int hPies;
        int vPies;
        //allow for offset when determining size of pies
        int pieSize = FindPieLayout( numPies, r, out hPies, out vPies );
        // No drawable layout: the saved graphics state is restored before returning, leaving
        // Group._plotCache null.
        if ( pieSize <= 0 )
        {
          g.Restore( gs );
          return;
        }

        // Gap sizes come from the space left after the pies, paired with vPies + 1 horizontal and
        // hPies + 1 vertical gaps, so there is a gap before the first pie and after each pie.
        Size spaceSize = new Size( ToPixelPair( r.Width - ( vPies * pieSize ), vPies + 1 ), ToPixelPair( r.Height - ( hPies * pieSize ), hPies + 1 ) );

        Rectangle pieRect = new Rectangle( r.X, r.Y, pieSize, pieSize );

        // The cache is created before any slice is recorded and published on the group so
        // hit-testing can use it after the frame.
        PieSeriesLayout plotCache = new PieSeriesLayout( RenderContext, Group, ToRectangleF( r ), hPies, vPies, numSeries, numPies );
        Group._plotCache = plotCache;

        //draw series pie by pie
        for ( int p = 0; p < numPies; p++ )
        {
          //determine total for pie
          double total = 0;
          // First pass over the series: sums only positive, non-hole values for this pie, so a
          // series shorter than p contributes the Hole value and is skipped.
          foreach ( ChartDataSeries cds in cData.SeriesList )
          {
            if ( cds.Display == SeriesDisplayEnum.Exclude )
              continue;
            int vCount = cds.PointData.Length;
            if ( vCount == 0 )
              continue;
            double value;
            if ( p < vCount )
              value = cds.Y.GetElementAsDouble( p );
            else
              value = cData.Hole;
            if ( !( cds.IsHole( value ) || value <= 0 ) )
              total += value;
          }

          double startAngle = 0;

          //draw one pie
          Rectangle aPieRect = pieRect;
          // Column p % vPies and row from ToPixelPair(p, vPies); each step is one pie plus one
          // gap, after a leading gap.
          aPieRect.X += ( p % vPies ) * ( pieSize + spaceSize.Width ) + spaceSize.Width;
          aPieRect.Y += ToPixelPair( p, vPies ) * ( pieSize + spaceSize.Height ) + spaceSize.Height;

          // adjust rect to ensure text items can draw in middle
          aPieRect.Inflate( ToPixelPair( -pieSize, 20 ), ToPixelPair( -pieSize, 20 ) );

          // If there are enough pies, "Other" pie offset can shrink final pies - this will compensate.
          if ( pieListOtherOffset > 0 )
          {
            // Shrink grows with the offset: for offset 25 and a 100-pixel pie, 100 * 0.5 * (25 /
            // 125) = 10 pixels is taken off each side.
            int shrinkWidth = ToPixelFromDouble( aPieRect.Width * 0.5 * ( pieListOtherOffset / ( pieListOtherOffset + 100.0 ) ) );
            aPieRect.Inflate( -shrinkWidth, -shrinkWidth );
          }

          // The cache's radius scale follows the final, shrunken pie width.
          plotCache.SetRadiusScale( ToPixelInt( aPieRect.Width ) );

          // seriesIndex counts every series in SeriesList, including excluded ones, so it stays
          // the list position used for point styles, the cache and the draw event.
          int seriesIndex = 0;

          foreach ( ChartDataSeries cds in cData.SeriesList )
          {
            if ( cds.Display != SeriesDisplayEnum.Exclude )
            {
              int vCount = cds.PointData.Length;
              if ( vCount > 0 )
              {
                double value;

                if ( p < vCount )
                  value = cds.Y.GetElementAsDouble( p );
                else
                  value = cData.Hole;

                // Holes, non-positive values and pies whose total is zero get no slice; they are
                // recorded in the cache with Hole coordinates and zero angles instead.
                if ( !( cData.IsHole( value ) || value <= 0 || total == 0 ) )
                {
                  // Sweep is the value's share of 360; for values 1, 1, 2 (total 4) the first two
                  // get 90 each, startAngle reaches -180, and the last series gets 360 + (-180) =
                  // 180, so the circle closes exactly.
                  if ( seriesIndex < numSeries - 1 )
                    value = value * 360.0 / total;
                  else
                    value = 360.0 + startAngle; //on the last get the rest of the pie to avoid rounding error showing through

                  Brush brush = null;
                  Pen ePen = null;
                  // Slices run with negative sweeps, so each slice continues clockwise from the
                  // previous one as startAngle decreases.
                  double beginAngle = startAngle - this.PieListStart;
                  Rectangle pRect = aPieRect;

                  PointStyle ps = cData.PointStylesList.FindPointStyle( seriesIndex, p );
                  // A point style for this series and point overrides the series offset.
                  int offset = ( ps != null ) ? ps.Offset : cds.Offset;

                  float height;
                  // In 2D the cache stores a point derived from the slice rectangle plus its begin
                  // angle and sweep; in 3D the slice is stored later, after projection.
                  if ( offset > 0 )
                  {
                    pRect = OffsetOutRect( aPieRect, offset, beginAngle, -value );
                    if ( use3D )
                    {
                      // In 3D only the vertical part of the explode shift is foreshortened by
                      // sin(elevation): an upward shift of 10 pixels at 30 degrees becomes 5.
                      height = aPieRect.Y - pRect.Y;
                      height = (float)( System.Math.Sin( RenderContext.view3D.Elevation * System.Math.PI / 180 ) * height );
                      pRect.Y = (int)( aPieRect.Y - height );
                    }
                    else
                      plotCache.SetSliceRect( seriesIndex, p, pRect.X + ToPixelInt( pRect.Width ), pRect.Y + ToPixelInt( pRect.Height ), beginAngle, -value );
                  }
                  else if ( !use3D )
                    plotCache.SetSliceRect( seriesIndex, p, aPieRect.X + ToPixelInt( aPieRect.Width ), aPieRect.Y + ToPixelInt( aPieRect.Height ), beginAngle, -value );

                  DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs( Index, seriesIndex, new RectangleF( (float)pRect.X, (float)pRect.Y, (float)pRect.Width, (float)pRect.Height ) );
                  // Only Show and ExcludeHoles series get a brush and pen; other visible modes
                  // still use up their angle but paint nothing.
                  if ( cds.Display == SeriesDisplayEnum.Show || cds.Display == SeriesDisplayEnum.ExcludeHoles )
                  {
                    // In 2D the draw event can supply a brush now; in 3D it is raised later, when
                    // the tops are painted.
                    if ( !use3D )
                      Chart.OnDrawDataSeries( cds, e );
                    if ( e.Brush != null )
                      brush = e.Brush;
                    else
                    {
                      if ( ps != null )
                        brush = new SolidBrush( ps.LineStyle.Color );
                      else
                        brush = new SolidBrush( cds.LineStyle.Color );
                    }

                    //if no outline, the pen follows the brush
                    if ( IsOutline )
                      ePen = new Pen( ForeColor );
                    else
                      ePen = new Pen( brush );
                  }

                  // 3D slices are only collected here, keeping their pen and brush alive until the
                  // element pass after the series loop.
                  if ( use3D )
                  {
                    topsToDraw.Add( new PieSliceLayout( seriesIndex, p, ePen, brush, pRect, (float)beginAngle, (float)-value ) );
                  }
                  else
                  {
                    if ( brush != null )
                      g.FillPie( brush, pRect, (float)beginAngle, (float)-value );
                    if ( ePen != null )
                      g.DrawPie( ePen, pRect, (float)beginAngle, (float)-value );
                  }

                  // Advancing by the sweep makes the next slice begin where this one ended.
                  startAngle -= value;

                  //clean up unless we are storing for later 3d draw
                  if ( topsToDraw == null )
                  {
                    if ( ePen != null )
                      ePen.Dispose();
                    if ( brush != null )
                    {
                      // A brush that came from the draw event is disposed only when the event asks
                      // for it; a brush created here is always disposed.
                      if ( e.Brush == null )
                        brush.Dispose();
                      else if ( e.DisposeBrush )
                        e.Brush.Dispose();
                    }
                  }
                }
                else
                {
                  // Cache entry for a slice with nothing to draw, so the hole is still recorded
                  // for this series and pie.
                  plotCache.SetSliceRect( seriesIndex, p, cData.Hole, cData.Hole, 0, 0 );
                }
              }
            }
            seriesIndex++;
          }//for series loop
          if ( topsToDraw != null )
          {
            // Side height of the 3D pie is Depth percent of the pie width, scaled by
            // cos(elevation); the top ellipse height is the pie height scaled by sin(elevation).
            float pieHeight = (float)( RenderContext.view3D.Depth * aPieRect.Width / 100 * System.Math.Cos( RenderContext.view3D.Elevation * System.Math.PI / 180 ) );
            float pie3Dheight = (float)( System.Math.Sin( RenderContext.view3D.Elevation * System.Math.PI / 180 ) * aPieRect.Height );
            float fHeight = pie3Dheight + pieHeight;
            float pieScale = 1;
            // When side plus top would overflow the cell, both are scaled down: at 70 degrees with
            // depth 20 on a 100-pixel pie, 94 + 6.8 exceeds 100, so the scale is about 0.99.
            if ( fHeight > aPieRect.Height )
            {
              pieScale = aPieRect.Height / fHeight;
              pieHeight *= pieScale;
              fHeight *= pieScale;
            }

            //make sure within PlotRect
            float heightAdjust = ( aPieRect.Height - fHeight ) / 2;

            // Ellipse radii recorded in the cache match the scaled top ellipse.
            plotCache.SetEllipseRadii( aPieRect.Width * pieScale / 2.0, pie3Dheight * pieScale / 2 );

            //make pie series drawing list
            ChartElementCollection pDrawList = new ChartElementCollection();

            // Each collected slice is flattened to the ellipse height, centred vertically, scaled
            // if needed, and its angles are converted to ellipse angles before its elements are
            // built.
            foreach ( PieSliceLayout pdd in topsToDraw )
            {
              // Only the slice's X and width are kept; the height is replaced by the ellipse
              // height.
              RectangleF pRect = new RectangleF( (float)pdd.bounds.X, (float)pdd.bounds.Y, (float)pdd.bounds.Width, pie3Dheight );
              pRect.Y += heightAdjust;

              if ( pieScale != 1 )
              {
                pRect.X += aPieRect.Width * ( 1 - pieScale ) / 2;

                pRect.Height *= pieScale;
                pRect.Width *= pieScale;
              }


              // Both ends go through plotCache.ConvertAngle; when the converted end falls below
              // the start, a full turn is added so the sweep stays positive.
              double iStart = plotCache.ConvertAngle( pdd.startAngle * System.Math.PI / 180, true );
              double iEnd = plotCache.ConvertAngle( ( pdd.startAngle + pdd.sweepAngle ) * System.Math.PI / 180, true );
              if ( iEnd < iStart )
                iEnd += ( 2 * System.Math.PI );

              if ( pdd.sweepAngle == 360 )
                iEnd = iStart + ( 2 * System.Math.PI );

              float iBegin = (float)( iStart * 180.0 / System.Math.PI );
              float iExtend = (float)( ( iEnd - iStart ) * 180 / System.Math.PI );

              // The 3D cache entry uses the ellipse centre and converted angles, overwriting
              // nothing recorded in 2D because 3D slices skip the earlier SetSliceRect.
              plotCache.SetSliceRect( pdd.sliceIndex, pdd.pointCount, pRect.X + pRect.Width / 2, pRect.Y + pRect.Height / 2, iBegin, iExtend );

              pdd.startAngle = iBegin;
              pdd.sweepAngle = iExtend;
              pdd.boundsF = pRect;

              // Side elements use a shaded copy of the slice colour; the outline pen follows the
              // shading unless explicit outlines are on.
              if ( !pdd.originalColor.IsEmpty )
              {
                Color c = RenderContext.view3D.GetShadedColor( pdd.originalColor, BinaryChoiceEnum.First );
                pdd.SetFillColor( c );
                if ( !IsOutline && pdd.pen != null )
                  pdd.pen.Color = c;
              }
              // Elements for this slice's top and sides are added to the shared list for this pie.
              pDrawList.AddElements( pdd.CreateElements( pRect, iBegin, iExtend, pieHeight ) );
            }//topPts loop

            // All slices' elements are ordered together by the collection's Sort before painting,
            // so their parts interleave across slices.
            pDrawList.Sort();
            foreach ( ChartElement m in pDrawList )
              m.Draw( g );

            //for mapping
            pDrawList.Reverse();

            // The reversed element list is stored per pie index for mapping.
            plotCache.SetPolyList( p, pDrawList );
            // Tops are repainted over the sorted elements: the draw event may supply a highlight
            // brush; otherwise the slice's own colour is restored and used.
            foreach ( PieSliceLayout pdd in topsToDraw )
            {
              //draw hilighting
              if ( pdd.brush != null )
              {
                // The event gets the slice's list position and its flattened bounds.
                DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs( Index, pdd.sliceIndex, pdd.boundsF );
                Chart.OnDrawDataSeries( Group.ChartData.SeriesList[pdd.sliceIndex], e );
                if ( e.Brush != null )
                {
                  g.FillPie( e.Brush, pdd.boundsF.X, pdd.boundsF.Y, pdd.boundsF.Width, pdd.boundsF.Height, pdd.startAngle, pdd.sweepAngle );
                  if ( e.DisposeBrush )
                    e.Brush.Dispose();
                }
                else
                {
                  pdd.RestoreFillColor();
                  g.FillPie( pdd.brush, pdd.boundsF.X, pdd.boundsF.Y, pdd.boundsF.Width, pdd.boundsF.Height, pdd.startAngle, pdd.sweepAngle );
                }
                // The slice's own brush is disposed even when the event's brush was used instead.
                pdd.brush.Dispose();
              }

              if ( pdd.pen != null )
              {
                //restore original color
                if ( !IsOutline && !pdd.originalColor.IsEmpty )
                  pdd.pen.Color = pdd.originalColor;
                // The pen, set back to the unshaded colour when it followed the fill, outlines the
                // top and is then disposed.
                g.DrawPie( pdd.pen, pdd.boundsF, pdd.startAngle, pdd.sweepAngle );
                pdd.pen.Dispose();
              }
            }
            // Emptied so the next pie starts with no collected slices.
            topsToDraw.Clear();
          }//use3D
        }//pies loop
        g.Restore( gs );
      }//plotarea visible
    }

    /// <summary>
    /// Pie groups draw nothing here.
    /// </summary>
    public override void DrawAlarmZones( Graphics g, Rectangle rectPlot )
    {
    }
  }
}
namespace C1.Win.C1Chart
{
  /// <summary>
  /// Merges every non-excluded series into groups of points sharing an X value, kept in ascending X
  /// order; the bar renderer reads these groups to place clusters and stacks.
  /// </summary>
  internal class XValueGroupIndex
  {
    /// <summary>
    /// Holds XValueGroup objects sorted by XValue; AddSeries inserts into it and every lookup
    /// relies on that order.
    /// </summary>
    private System.Collections.ArrayList _orgList = new System.Collections.ArrayList();
    private ChartData _chartData = null;
    /// <summary>
    /// Count of series not excluded, used as the initial capacity of each group's point list and
    /// returned as the visible series count.
    /// </summary>
    private int _numValidSeries = 0;

    //constructor
    internal XValueGroupIndex( ChartData data )
    {
      //save chart data reference
      _chartData = data;

      //determine number of valid series
      _numValidSeries = 0;
      // The count must be complete before AddSeries runs, because every new group is sized from
      // it.
      foreach ( ChartDataSeries cds in data.SeriesList )
      {
        if ( cds.Display != SeriesDisplayEnum.Exclude )
          _numValidSeries++;
      }

      //add each series to list
      int i = 0;
      foreach ( ChartDataSeries cds in data.SeriesList )
      {
        if ( cds.Display != SeriesDisplayEnum.Exclude )
          AddSeries( i, cds ); //sorted order
        // The index increments for excluded series too, so SeriesIndex in each point is the
        // series' position in the full SeriesList.
        i++;
      }

    }//constructor


    private XValueGroup Item( int index )
    {
      return (XValueGroup)_orgList[index];
    }

    internal XValueGroup GetGroup( int index )
    {
      return this.Item( index );
    }

    internal int GroupCount
    {
      get { return _orgList.Count; }
    }

    internal int GetVisibleSeriesCount()
    {
      return _numValidSeries;
    }

    /// <summary>
    /// Smallest positive gap between neighbouring groups: X values 1, 3, 4 give gaps 2 and 1, so 1;
    /// with fewer than two groups, or no positive gap, 2 is returned.
    /// </summary>
    internal double GetMinXStep()
    {
      double period = double.MaxValue;
      for ( int i = _orgList.Count, p = 1; p < i; p++ )
      {
        double x = this.Item( p ).XValue - this.Item( p - 1 ).XValue;
        if ( x < period && x > 0 )
          period = x;
      }
      if ( period == double.MaxValue )
        period = 2;
      return period;
    }

    /// <summary>
    /// Linear scan that stops once XValue passes the target, which works only because the list is
    /// ascending; returns null when no group has exactly that X.
    /// </summary>
    internal XValueGroup FindGroup( double group )
    {
      for ( int i = _orgList.Count, index = 0; index < i; index++ )
      {
        XValueGroup g = this.Item( index );
        if ( g.XValue == group )
          return g;
        else if ( g.XValue > group )
          break;
      }
      return null;
    }

    /// <summary>
    /// Merges one series into the ordered group list in a single forward pass, creating groups for
    /// new X values and appending a SeriesPoint to existing ones.
    /// </summary>
    private void AddSeries( int seriesIndex, ChartDataSeries cds )
    {
      //find ordered bar segments for series
      //insert into tables

      ChartPoint[] sortedPoints = cds.getXSortedPoints();
      XValueGroup group = null;

      int newPtSize = 0;
      if ( sortedPoints != null )
        newPtSize = sortedPoints.Length;

      int orgIndex = 0; //index into orgList

      int orgCnt = 0;
      if ( _orgList != null )
        orgCnt = _orgList.Count;

      bool firstTime = true;
      double last = 0;
      bool isDuplicate = false;

      // orgIndex only moves forward, so the merge relies on sortedPoints arriving in ascending X.
      for ( int p = 0; p < newPtSize; p++ )
      {
        if ( firstTime )
        {
          firstTime = false;
          last = sortedPoints[p].X;
        }
        else
        {
          // Duplicate detection runs before the hole checks, so a point right after a skipped hole
          // can still be flagged as the same X.
          if ( last == sortedPoints[p].X )
            isDuplicate = true;
          else
            isDuplicate = false;

          last = sortedPoints[p].X;
        }

        // Points with a hole X are never grouped; with ExcludeHoles, points with a hole Y are
        // dropped as well.
        if ( cds.IsHole( sortedPoints[p].X ) )
          continue;//can't added incomplete points,


        if ( cds.Display == SeriesDisplayEnum.ExcludeHoles && cds.IsHole( sortedPoints[p].Y ) )
          continue;//can't include incomplete points,

        //find or insert bar group
        while ( orgIndex < orgCnt && this.Item( orgIndex ).XValue < sortedPoints[p].X )
          orgIndex++;

        // When a group with a larger X exists, a new group is inserted before it unless the X
        // matches exactly, and orgCnt is refreshed so later scans see the inserted group.
        if ( orgIndex < orgCnt )
        {
          if ( this.Item( orgIndex ).XValue != sortedPoints[p].X )
          {
            group = new XValueGroup( sortedPoints[p].X, _numValidSeries );
            _orgList.Insert( orgIndex, group );
            orgCnt = _orgList.Count;
          }
          else
            group = this.Item( orgIndex );
        }
        else
        {
          // Past the end of the list a new group is appended.
          group = new XValueGroup( sortedPoints[p].X, _numValidSeries );
          _orgList.Add( group );
        }

        //add series data to group
        group.Points.Add( new SeriesPoint( sortedPoints[p].Y, seriesIndex, p, isDuplicate ) );

      }//for each new point
    }

    /// <summary>
    /// Turns each group's values into running totals for stacking.
    /// </summary>
    internal void AccumulateStacks()
    {
      foreach ( XValueGroup group in _orgList )
      {
        group.AccumulateValues();
      }
    }

    internal void VisitPoints()
    {
      foreach ( XValueGroup group in _orgList )
      {
        foreach ( SeriesPoint point in group.Points )
        {
        }
      }
    }

    /// <summary>
    /// One series' point within an X group; Bounds is filled by the bar renderer with the bar's
    /// pixel rectangle.
    /// </summary>
    internal class SeriesPoint
    {
      internal double Value; //for stacked only - maps to top of bar
      internal int SeriesIndex;
      /// <summary>
      /// Position within the series' X-sorted point array, which is the index passed to point-style
      /// lookup.
      /// </summary>
      internal int PointIndex;
      /// <summary>
      /// The bar renderer does not draw points flagged this way; unless the series uses
      /// ExcludeHoles, each one still keeps a bar slot in its cluster.
      /// </summary>
      internal bool SameXAsPrevious;//marked for points at same point
      internal System.Drawing.Rectangle Bounds = System.Drawing.Rectangle.Empty;
      internal SeriesPoint( double y, int s, int p, bool d )
      {
        this.Value = y;
        this.SeriesIndex = s;
        this.PointIndex = p;
        this.SameXAsPrevious = d;
      }
    }

    /// <summary>
    /// All points that share one X value, in the order their series were merged, which is
    /// SeriesList order.
    /// </summary>
    internal class XValueGroup
    {
      internal double XValue;
      internal System.Collections.ArrayList Points = null;

      internal XValueGroup( double xx, int nSeries )
      {
        XValue = xx;
        // Capacity is the visible series count; a group can still hold more points when one series
        // repeats an X.
        Points = new System.Collections.ArrayList( nSeries );
      }

      internal SeriesPoint[] ToArray()
      {
        SeriesPoint[] barArray = (SeriesPoint[])System.Array.CreateInstance( typeof( SeriesPoint ), Points.Count );
        Points.CopyTo( barArray );

        return barArray;
      }

      /// <summary>
      /// Returns the first point from the given SeriesList position, or null if that series has
      /// none at this X.
      /// </summary>
      internal SeriesPoint FindBySeries( int seriesIndex )
      {
        foreach ( SeriesPoint segment in Points )
          if ( segment.SeriesIndex == seriesIndex )
            return segment;

        return null;
      }

      /// <summary>
      /// Replaces each value with the sum of itself and all earlier points: values 2, 3, 5 become
      /// 2, 5, 10, so the last value is the stack total.
      /// </summary>
      internal void AccumulateValues()
      {
        //adjust y values for cumulative elements
        int n = Points.Count;
        // With zero or one point there is nothing to accumulate.
        if ( n > 1 )
        {
          SeriesPoint tempitem = (SeriesPoint)Points[0];
          for ( int p = 1; p < n; p++ )
          {
            SeriesPoint currentitem = (SeriesPoint)Points[p];
            currentitem.Value += tempitem.Value;
            tempitem = currentitem;
          }//for p
        }
      }

    }//endof XValueGroup
  }//end of class XValueGroupIndex

  #region Class BarChartRenderer

  /// <summary>
  /// Renders one chart group as bars, clustered side by side per X value or stacked, optionally as
  /// 3D boxes.
  /// </summary>
  [TypeConverter( typeof( C1.Win.C1ChartBase.c1ChartTypeConverter ) )]
  internal class BarChartRenderer : SeriesRenderer
  {
    public BarChartRenderer( Chart3DPlot plotarea, ChartGroup group )
      : base( plotarea, group )
    {
    }

    //preferences
    private float BarOverlapInternal
    {
      // ClusterOverlap as a fraction; 50 gives 0.5.
      get { return Group.Bar.ClusterOverlap / 100f; }
    }

    //clusterSize
    private float BarWidthInternal
    {
      // ClusterWidth as a fraction of the smallest X step; 60 gives 0.6.
      get { return Group.Bar.ClusterWidth / 100f; }
    }

    /// <summary>
    /// Groups the data by X, sizes bars from the smallest X step, then draws each group's bars in
    /// data space, clamps them to the axes, maps them to pixels and records their bounds.
    /// </summary>
    public override void RenderFrame( Graphics g, Rectangle plotRect )
    {
      //this is drawn in chart coordinates - reset previously drawn region.
      Group._plotCache = null;
      bool useStacked = Group.Stacked;
      // Percent stacking is honoured only when the group is stacked.
      bool is100Percent = useStacked && Group.Is100Percent;

      if ( RenderContext.Visible )
      {
        GraphicsState gs = g.Save();

        Rectangle r = RenderContext._rect;
        // The clip is one pixel larger on every side than the render rectangle.
        r.Inflate( 1, 1 );

        g.SetClip( r );
        ChartData cData = Group.ChartData;

        ChartAxis axisX = Plot.AxisX;
        ChartAxis axisY;
        // DrawingOrder 0 plots against the primary Y axis, any other value against AxisY2.
        if ( Group.DrawingOrder == 0 )
          axisY = Plot.AxisY;
        else
          axisY = Plot.AxisY2;

        BarPlotCache plotCache = new BarPlotCache( RenderContext, Group );
        Group._plotCache = plotCache;

        int nSeries = cData.SeriesList.Count;
        double xScale = axisX.PixelScale;
        double yScale = axisY.PixelScale;
        double xOrigin = axisX.PixelOrigin;
        double yOrigin = axisY.PixelOrigin;

        plotCache.SetTransform( IsHorizontal, xScale, yScale, xOrigin, yOrigin );
        // Functions and trends are drawn once with false before the bars and once with true after
        // them.
        cData.FunctionsList.DrawByPlotMode( g, false );

        if ( nSeries > 0 )
        {
          cData.TrendsList.DrawFiltered( g, Group, false );
          ChartMatrix mpi = CreateMappingWithOffset( xScale, yScale, xOrigin, yOrigin );
          Pen ePen = new Pen( ForeColor );
          SolidBrush sbrush = new SolidBrush( Color.Empty );
          Brush pbrush = null;
          // sort data by group
          XValueGroupIndex orgTable = new XValueGroupIndex( cData );

          // Stacks need running totals before any bar height is taken from the group values.
          if ( useStacked )
            orgTable.AccumulateStacks();

          // The index is kept in the cache so the bar bounds stored in each SeriesPoint remain
          // reachable.
          plotCache.Bars = orgTable;
          int nBarGroups = orgTable.GroupCount;

          double period = orgTable.GetMinXStep();
          // Nominal cluster width: smallest step 1 with ClusterWidth 60 gives 0.6 data units.
          double nominalWidth = period * this.BarWidthInternal;
          double barWidth = nominalWidth;

          //if ClusteredSeries have dummynode (2d) pts will be thinner but no gap
          bool use3D = RenderContext.view3D.HasDepthEffect && Group.Use3D;
          float fGapf = 0.0f;
          // Overlap applies only in 2D; 3D bars always sit side by side.
          if ( !use3D )
            fGapf = this.BarOverlapInternal;

          int ccQ = orgTable.GetVisibleSeriesCount();
          // A cluster of n bars, each shifted by (1 - overlap) of a bar width, spans n * (1 - f) +
          // f bar widths; with 3 series and overlap 0.5, 0.6 / 2 gives bars 0.3 wide.
          if ( ccQ > 1 && !useStacked )
            barWidth /= ccQ * ( 1f - fGapf ) + fGapf;

          bool xIsLogarithmic = axisX.IsLogarithmic;
          bool yIsLogarithmic = axisY.IsLogarithmic;

          bool userReversedOrg = false;
          bool userReversedSeries3D = false;
          // The 3D polygon list is reused across frames and cleared before new faces are added.
          if ( use3D )
          {
            if ( plotCache.Polys3D == null )
              plotCache.Polys3D = new PolygonElementCollection();
            else
              plotCache.Polys3D.Clear();

            userReversedOrg = RenderContext.view3D.IsDepthFlipped;
            userReversedSeries3D = RenderContext.view3D.IsAxisReversed( axisY );
          }

          for ( int g1 = 0; g1 < nBarGroups; g1++ )
          {
            //get current bar group
            int curGroup;
            // With a flipped depth, groups are visited from the last X to the first.
            if ( userReversedOrg )
              curGroup = nBarGroups - 1 - g1;
            else
              curGroup = g1;

            XValueGroupIndex.XValueGroup orgAtGroup = orgTable.GetGroup( curGroup );
            XValueGroupIndex.SeriesPoint[] bArray = orgAtGroup.ToArray();

            // check to skip this group if nothing is displayed
            bool anyDisplayed = true;

            ChartDataSeries cds = null;
            int ccQ2 = bArray.Length;
            int Q1 = 0;
            int g2 = 0;
            // Pre-pass per group: ccQ2 loses one for each ExcludeHoles hole, and Q1 counts hidden
            // series and other holes, so a group whose remaining bars are all hidden or holes is
            // skipped.
            for ( g2 = 0; g2 < ccQ2; g2++ )
            {
              cds = cData.SeriesList[bArray[g2].SeriesIndex];
              anyDisplayed = !( cds.Display == SeriesDisplayEnum.Hide );
              if ( anyDisplayed && cData.IsHole( bArray[g2].Value ) )
              {
                if ( cds.Display == SeriesDisplayEnum.ExcludeHoles )
                {
                  ccQ2--;
                }
                else
                {
                  Q1 += 1;
                }
              }
              if ( !anyDisplayed )
              {
                Q1 += 1;
              }
            }

            if ( ccQ2 >= 1 && ccQ2 != Q1 )
            {
              double Width = 0;
              // Stacked groups occupy one bar width; clustered groups use the full cluster span
              // for this group's bar count.
              if ( useStacked )
                Width = barWidth;
              else
                Width = barWidth * ( ccQ2 * ( 1f - fGapf ) + fGapf );

              ChartRect center;
              // Clustered bars start at the left edge of the span, or at its right edge moving
              // left when depth is flipped; e.g. 3 bars of 0.3 with overlap 0.5 span 0.6 and start
              // at X - 0.3.
              if ( userReversedOrg && !useStacked )
                center = new ChartRect( orgAtGroup.XValue + Width / 2 - barWidth, 0, barWidth, bArray[bArray.Length - 1].Value );
              else
                center = new ChartRect( orgAtGroup.XValue - Width / 2, 0, barWidth, bArray[0].Value );

              bool firstPoly = true;
              for ( int p = 0; p < bArray.Length; p++ )
              {
                // Visit order is reversed for flipped clustered groups and for stacks on a
                // reversed 3D Y axis.
                if ( userReversedOrg && !useStacked )
                  g2 = bArray.Length - 1 - p;
                else if ( useStacked && userReversedSeries3D )
                  g2 = bArray.Length - 1 - p;
                else
                  g2 = p;
                cds = cData.SeriesList[bArray[g2].SeriesIndex];
                anyDisplayed = ( cds.Display != SeriesDisplayEnum.Hide );
                if ( anyDisplayed )
                {
                  // An ExcludeHoles hole or duplicate is skipped before its slot advances; other
                  // holes and duplicates advance the slot but are not drawn.
                  if ( cData.IsHole( bArray[g2].Value ) || bArray[g2].SameXAsPrevious )
                  {
                    if ( cds.Display == SeriesDisplayEnum.ExcludeHoles )
                      continue;
                    anyDisplayed = false;
                  }
                }

                if ( useStacked )
                {
                  // Percent stacks divide by the group's last running total: values 2, 5, 10 give
                  // the middle bar Y 0.2 and height 0.3.
                  if ( is100Percent )
                  {
                    double range = bArray[bArray.Length - 1].Value;
                    center.Height = bArray[g2].Value / range;
                    // In reversed order the first point is visited last, so its base must be reset
                    // to 0 instead of keeping the previous bar's Y.
                    if ( userReversedSeries3D && g2 == 0 )
                      center.Y = 0;
                    else if ( g2 > 0 )
                    {
                      center.Height -= bArray[g2 - 1].Value / range;
                      center.Y = bArray[g2 - 1].Value / range;
                    }
                  }
                  else
                  {
                    center.Height = bArray[g2].Value;
                    if ( userReversedSeries3D && g2 == 0 )
                      center.Y = 0;
                    else if ( g2 > 0 )
                    {
                      center.Height -= bArray[g2 - 1].Value;
                      center.Y = bArray[g2 - 1].Value;
                    }
                  }
                }
                else
                {
                  // Each later clustered bar shifts by (1 - overlap) of its width, leftward when
                  // depth is flipped.
                  if ( p > 0 )
                  {
                    if ( userReversedOrg )
                      center.X -= center.Width * ( 1f - fGapf );
                    else
                      center.X += center.Width * ( 1f - fGapf );
                    center.Height = bArray[g2].Value;
                  }
                }

                // A point style for the series and point overrides the series colour; without
                // explicit outlines the pen takes the fill colour too.
                if ( anyDisplayed )
                {
                  PointStyle ps = cData.PointStylesList.FindPointStyle( bArray[g2].SeriesIndex, bArray[g2].PointIndex );
                  if ( ps != null )
                    sbrush.Color = ps.LineStyle.Color;
                  else
                    sbrush.Color = cds.LineStyle.Color;
                  if ( !IsOutline )
                    ePen.Color = sbrush.Color;

                  ChartPoint[] pts = new ChartPoint[2];
                  pts[0] = new ChartPoint( center.X, center.Y );
                  pts[1] = new ChartPoint( center.X + center.Width, center.Y + center.Height );

                  // Both corners are clamped to the axis ranges before mapping, so bars outside
                  // the view collapse at the axis edge.
                  pts[0].X = AxisMath.Clamp( pts[0].X, axisX.Minimum, axisX.Maximum );
                  pts[0].Y = AxisMath.Clamp( pts[0].Y, axisY.Minimum, axisY.Maximum );
                  pts[1].X = AxisMath.Clamp( pts[1].X, axisX.Minimum, axisX.Maximum );
                  pts[1].Y = AxisMath.Clamp( pts[1].Y, axisY.Minimum, axisY.Maximum );

                  // Logarithmic axes need their own mapping before the linear transform.
                  if ( xIsLogarithmic || yIsLogarithmic )
                    pts = MapPointsToAxes( pts, cData.Hole, axisX, axisY );

                  pts = mpi.TransformChartPointsCopy( pts );
                  double tempdouble = 0;
                  // Axes can map in either direction, so the corners are reordered to give a
                  // rectangle with non-negative width and height.
                  if ( pts[0].X > pts[1].X )
                  {
                    tempdouble = pts[0].X;
                    pts[0].X = pts[1].X;
                    pts[1].X = tempdouble;
                  }
                  if ( pts[0].Y > pts[1].Y )
                  {
                    tempdouble = pts[0].Y;
                    pts[0].Y = pts[1].Y;
                    pts[1].Y = tempdouble;
                  }

                  ChartRect barRect = new ChartRect( pts[0].X, pts[0].Y, pts[1].X - pts[0].X, pts[1].Y - pts[0].Y );
                  // Pixel bounds are stored in the SeriesPoint for later lookup through the cached
                  // index.
                  bArray[g2].Bounds = barRect.ToRectangle();
                  RectangleF boundRect = barRect.ToRectangleF();

                  // The draw event may supply its own brush; otherwise the shared solid brush is
                  // used.
                  DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs( Index, bArray[g2].SeriesIndex, boundRect );
                  Chart.OnDrawDataSeries( cds, e );
                  if ( e.Brush != null )
                    pbrush = e.Brush;
                  else
                    pbrush = sbrush;

                  // Only bars with positive size become 3D boxes.
                  if ( use3D && boundRect.Width > 0 && boundRect.Height > 0 )
                  {
                    int index = RenderContext.plot3DCount;
                    int boxCnt = RenderContext.view3D.Group3DCount;
                    // Group boxes are shifted by their position from the back: with 3 groups, the
                    // group whose plot3DCount is 0 moves two group offsets.
                    int boxNum = boxCnt - index - 1;

                    boundRect.Offset( boxNum * RenderContext.view3D.GroupOffsetX, boxNum * RenderContext.view3D.GroupOffsetY );

                    // Face polygons are tagged with series and point indices so they can be mapped
                    // back to data points.
                    PolygonElement[] polys = RenderContext.view3D.BuildFacePolygons( g, ePen, sbrush, boundRect, firstPoly );
                    polys[0].anchorX = bArray[g2].SeriesIndex;
                    polys[0].anchorY = bArray[g2].PointIndex;
                    if ( polys.Length == 2 )
                    {
                      polys[1].anchorX = bArray[g2].SeriesIndex;
                      polys[1].anchorY = bArray[g2].PointIndex;
                    }
                    // Faces are collected in the cache and the bounds are replaced by the shifted
                    // rectangle.
                    plotCache.Polys3D.AddPolygons( polys );
                    bArray[g2].Bounds = Rectangle.Round( boundRect );
                  }

                  // The front face is filled and outlined for 2D and 3D bars alike.
                  g.FillRectangle( pbrush, boundRect );
                  g.DrawRectangle( ePen, boundRect.X, boundRect.Y, boundRect.Width, boundRect.Height );
                  // An event brush is disposed only when the event asks for it.
                  if ( e.DisposeBrush && e.Brush != null )
                    e.Brush.Dispose();
                }
              }//series loop
            }
          }//group loop

          // The collected faces are stored in reverse of the order they were built.
          if ( use3D )
            plotCache.Polys3D.Reverse();

          // The shared pen, brush and mapping matrix are released once after all groups are drawn.
          ePen.Dispose();
          sbrush.Dispose();
          mpi.Release();
        }
        else
        {
          // With no series no bars are drawn; the cache transform is set again from the axes.
          plotCache.SetTransform( IsHorizontal, axisX.PixelScale, axisY.PixelScale, axisX.PixelOrigin, axisY.PixelOrigin );
        }

        // Second calls draw trends and functions over the bars.
        cData.TrendsList.DrawFiltered( g, Group, true );
        cData.FunctionsList.DrawByPlotMode( g, true );
        g.Restore( gs );
      }
    }//end of RenderFrame

  }
  #endregion Class BarChartRenderer
}
