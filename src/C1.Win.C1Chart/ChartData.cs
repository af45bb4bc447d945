/*
 * Holds one chart group's data: the series collection, the trend line, function and point style
 * collections, and the hole value that marks missing points. Every public setter ends in
 * NotifyChanges. That raises DataChanged, marks trend lines dirty and repaints the parent chart.
 * The bounds methods scan the series to find axis ranges. Stacked groups measure spline-fitted
 * points; other groups use each series' own min/max or raw points. The result is then passed by
 * reference to the functions collection. The serializer classes below turn the data into
 * XML-friendly objects, with values kept as semicolon-joined strings. SaveDataToFile and
 * LoadDataFromFile use them, and loading replaces the live collections.
 */
using System;
using C1.Win.C1ChartBase;
using C1.Util.Localization;
using System.Runtime.CompilerServices;
using System.ComponentModel;
using System.IO;
using System.Xml.Serialization;
using System.Xml;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Container class for all of ChartGroup's user-visible data.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class ChartData
	{
		#region inherited Constructors, Public Interface

		#region Constructors and internal setup methods
		/// <summary>
		/// Default constructor is private (do not allow public standalone instantiation)
		/// </summary>
		ChartData()
		{
			// create id series
			m_idSeries = new ChartDataSeriesCollection(this);

			// byId defaults
			TrendLines.ChartData = this;
			// Field initializers have already created the three subordinate collections before
			// this body runs. Here each one only gets its back-reference to this instance.
			// m_chartGroup stays null until AssignGroup is called.
			Functions.ChartDataSource = this;
			PointStyles.Data = this;

		} //ChartData:ChartData()

		/// <summary>
		/// Constructor - calls base class constructor with defaults and
		/// creates ChartDataSeriesCollection id series
		/// </summary>
		public ChartData(ChartGroup group)
		{
			// create id series
			m_idSeries = new ChartDataSeriesCollection(this);
			// Set the group before anything reads ParentChart or m_chartGroup._isStacked; both
			// dereference it.
			m_chartGroup = group;

			// byId defaults
			TrendLines.ChartData = this;
			Functions.ChartDataSource = this;
			PointStyles.Data = this;

		} //ChartData:ChartData()

		/// <summary>
		/// Helper method allows ChartGroup's subordinates to access the ChartGroup's
		/// parent Chart.  If not associated with a chart, a NullReferenceException is thrown
		/// (do not implement using reflection)
		/// </summary>
		internal C1Chart ParentChart
		{
			// Throws if no group is assigned. Returns null when the group has no chart, which is
			// why callers compare the result against null.
			get {return m_chartGroup._chart;}
		}

		/// <summary>
		/// Helper method allows ChartDataSeriesCollection to access the group's chart group.
		/// </summary>
		internal ChartGroup ChartGroup
		{
			get { return m_chartGroup; }
		}

		#endregion

		/// <summary>
		/// Exposes DefaultSetFlag so ChartDataSerializer can save and restore whether the sample
		/// series were already added.
		/// </summary>
		internal bool IsDefaultSet
		{
			get { return DefaultSetFlag; }
			set { DefaultSetFlag = value; }
		}

		internal void AddSampleSeries()
		{
			// Runs only for an empty collection that never received samples. The flag is set
			// before adding, so clearing the series later does not bring the samples back.
			if(m_idSeries.Count == 0 && DefaultSetFlag == false)
			{
				DefaultSetFlag = true;
				// All four sample series share these five X values and differ only in Y.
				float[]	l_x = {1.0f, 2.0f, 3.0f, 4.0f, 5.0f};
				float[]	y1 = {20.0f, 22.0f, 19.0f, 24.0f, 25.0f};
				float[]	y2 = {8.0f, 12.0f, 10.0f, 12.0f, 15.0f};
				float[]	y3 = {10.0f, 16.0f, 17.0f, 15.0f, 23.0f};
				float[]	y4 = {16.0f, 19.0f, 15.0f, 22.0f, 18.0f};

				ChartDataSeries cd;

				// AddNewSeries appends a new series to m_idSeries. CopyDataIn then fills its X and
				// Y arrays from the local arrays.
				cd= m_idSeries.AddNewSeries();
				cd.X.CopyDataIn(l_x);
				cd.Y.CopyDataIn(y1);

				cd= m_idSeries.AddNewSeries();
				cd.X.CopyDataIn(l_x);
				cd.Y.CopyDataIn(y2);

				cd= m_idSeries.AddNewSeries();
				cd.X.CopyDataIn(l_x);
				cd.Y.CopyDataIn(y3);

				cd= m_idSeries.AddNewSeries();
				cd.X.CopyDataIn(l_x);
				cd.Y.CopyDataIn(y4);

				// A single notification after all four series are added gives one repaint instead
				// of one per series.
				NotifyChanges();			
			}
		}

		/// <summary>
		/// needed internally to set chart immediately after serialization
		/// because setChart is internal
		/// </summary>
		/// <param name="gp"></param>
		/// <returns></returns>
		internal ChartData AssignGroup(ChartGroup gp)
		{
			// Returns this so the assignment can be chained inside an expression right after
			// deserialization.
			m_chartGroup = gp;
			return this;
		}
		#endregion

		#region events
		/// <summary>
		/// Occurs on a change in ChartData.
		/// </summary>

		public event ChartDataEventHandler DataChanged
		{
			// Synchronized locks on the instance, so concurrent subscribe and unsubscribe calls do
			// not lose handlers.
			[MethodImpl(MethodImplOptions.Synchronized)]
			add	{m_chartDataEventHandler += value;}
			[MethodImpl(MethodImplOptions.Synchronized)]
			remove	{m_chartDataEventHandler -= value;}
		}

		/// <summary>
		/// Raises the DataChanged event
		/// </summary>
		/// <param name="e">Event arguments</param>

		protected virtual void OnDataChanged(ChartDataEventArgs e) 
		{ 
			// Subscribers run first, then the trend lines are marked dirty, then the chart is
			// flagged and repainted. Reading ParentChart throws when no group is assigned.
			if (m_chartDataEventHandler != null)
				m_chartDataEventHandler(this, e); 

			TrendLines.SetAllDirty();

			if(ParentChart != null)
			{
				ParentChart.IsDirty = true;
				ParentChart.Invalidate();
			}

		}
		/// <summary>
		/// Every setter and AddSampleSeries raise the event through here, with empty event args.
		/// </summary>
		internal virtual void NotifyChanges()
		{
			ChartDataEventArgs e = new ChartDataEventArgs();
			OnDataChanged(e);
		}
		#endregion


		#region Public Properties

		/// <summary>
		/// Converts between double and float through C1ChartDataConverter, always passing the same
		/// pair of flags (true, false).
		/// </summary>
		float ntof(double dval)
		{
			return C1ChartDataConverter.ConvertToSingle(dval, true, false);
		}
		double ftond(float ival)
		{
			return C1ChartDataConverter.ConvertFromSingle(ival, true, false);
		}
		/// <summary>
		/// Gets and sets the Layout property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[
		RefreshProperties(RefreshProperties.Repaint), 
		LocalizedDescription("Gets or sets the type of data layout.  (Currently not implemented)")
		]
		public Chart2DLayoutEnum Layout 
		{
			get {
				return LayoutValue;
			}
			set {
				LayoutValue = value;
				// Stores the value and raises DataChanged even if the value did not change.
				NotifyChanges();
			}
		}

		////////////////////////////////////////////////////////////////

		internal int GetChartSize()
		{
			// Returns the parent chart's NextId, or 0 when the group has no chart.
			if(ParentChart != null)
				return ParentChart.NextId();
			return 0;
		}
		internal int GetMaxPointCount()
		{
			// Counts points in every series, including excluded and hidden ones. An empty
			// collection gives 0.
			int	numPoints = 0;

			foreach(ChartDataSeries cds in m_idSeries)
			{
				if(cds.m_cpdata.Count > numPoints)
					numPoints = cds.m_cpdata.Count;
			}

			return numPoints;
		}

		public bool IsHole(float x)
		{
			// A value counts as a hole when it is NaN, either infinity, or exactly HoleValue.
			// HoleValue defaults to Single.MaxValue, so float.MaxValue widened to double matches:
			// IsHole(float.MaxValue) is true.
			return Single.IsNaN(x) || Single.IsInfinity(x) || HoleValue == x;
		}
		public bool IsHole(double x)
		{
			return Double.IsNaN(x) || Double.IsInfinity(x) || x == HoleValue;
		}
		public bool IsHole(object o)
		{
			// Converts the object to a double first, so the same three hole tests apply to any
			// input type the converter accepts.
			C1ChartDataConverter cdct = new C1ChartDataConverter(o);
			return IsHole(cdct.DoubleVal);
		}
		public void SetHole(object o)
		{
			C1ChartDataConverter cdct = new C1ChartDataConverter(o);
			// Goes through the Hole setter, so setting a hole value from an object also raises
			// DataChanged.
			Hole = cdct.DoubleVal;
		}
		/// <summary>
		/// Gets and sets the Hole property.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[
		RefreshProperties(RefreshProperties.Repaint), DefaultValue(float.MaxValue), 
		LocalizedDescription("Gets or sets the data hole value")
		]
		public double Hole
		{
			get {
				return HoleValue;
			}
			set {
				// Changing the hole value changes which points the bounds methods skip, hence the
				// notification.
				HoleValue = value;
				NotifyChanges();
			}
		}


		/// <summary>
		/// Gets the collection of data series.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(ChartDataSeries)), 
		LocalizedDescription("Gets the ChartDataSeriesCollection object for the current ChartGroup")
		]
		public ChartDataSeriesCollection SeriesList
		{
			get 
			{ 
				return m_idSeries;
			} 
		}

		/// <summary>
		/// Combines the bounds of all series into the four ref arguments. The locals are passed to
		/// TryGet* methods whose parameter order is max X, min X, max Y, min Y. So minXy actually
		/// receives a series' maximum X, and the tests below keep the largest maximum and the
		/// smallest minimum.
		/// </summary>
		internal void GetDataBounds(ref double xmax, ref double xmin, ref double ymax, ref double ymin)
		{
			double minXy = double.MinValue, maxXy = double.MaxValue, minYy = double.MinValue, maxYy = double.MaxValue;

			if(m_chartGroup._isStacked)
			{
				// Stacked groups start from opposite extremes, so the first series that reports
				// fitted bounds replaces all four values.
				ymax = double.MinValue; 
				xmax = ymax;
				ymin = double.MaxValue; 
				xmin = ymin;

				SplineSeries _sd = new SplineSeries();
				foreach(ChartDataSeries cds in m_idSeries)
				{
					if(TryGetFittedBounds(ref _sd, cds, ref minXy, ref maxXy, ref minYy, ref maxYy) == true)
					{
						if(minXy > xmax)
							xmax = minXy;
						if(maxXy < xmin)
							xmin = maxXy;
						if(minYy > ymax)
							ymax = minYy;
						if(maxYy < ymin)
							ymin = maxYy;
					}
				}
			}
			else
			{
				// NaN counts as a hole, so the first included series overwrites the X bounds. If
				// every series is excluded, xmax and xmin stay NaN.
				xmax = Double.NaN;
				xmin = Double.NaN;
				ymax = double.MinValue;
				ymin = double.MaxValue;

				foreach(ChartDataSeries cds in m_idSeries)
				{
					// Hidden series still count here; only Exclude is skipped, inside
					// TryGetSeriesBounds.
					if(TryGetSeriesBounds(cds, ref minXy, ref maxXy, ref minYy, ref maxYy) == true)
					{
						if(IsHole(xmax) || minXy > xmax)
							xmax = minXy;
						if(IsHole(xmin) || maxXy < xmin)
							xmin = maxXy;
						if(IsHole(ymax) || minYy > ymax)
							ymax = minYy;
						if(IsHole(ymin) || maxYy < ymin)
							ymin = maxYy;
					}
				}
			}

			// The ranges are passed by reference, so GetAxisRangesDefault may still change them
			// before the caller sees them.
			FunctionsList.GetAxisRangesDefault(ref xmin, ref ymin, ref xmax, ref ymax);
		}
		/// <summary>
		/// Like GetDataBounds, but scans each point. When bGTZeroX or bGTZeroY is true, only values
		/// above zero count on that axis. Bounds that nothing touched end as 0.
		/// </summary>
		internal void GetFittedBounds(ref double xmax, ref double xmin, ref double ymax, ref double ymin, bool bGTZeroX, bool bGTZeroY)
		{
			xmin = double.MaxValue;
			xmax = double.MinValue;
			ymin = double.MaxValue;
			ymax = double.MinValue;

			if(m_chartGroup._isStacked)
			{
				//calculate fit 
				SplineSeries _sd = new SplineSeries();

				foreach(ChartDataSeries cds in m_idSeries)
				{
					FitTypeEnum fitType = cds.FitType;

					// Excluded series, empty series and series fitted with Beziers add nothing to
					// the stacked bounds.
					if(cds.Display != SeriesDisplayEnum.Exclude && cds.Length > 0 && fitType != FitTypeEnum.Beziers)
					{
						// IgnoreYHoles is set before Split. Only the first piece returned by
						// Split, fitter[0], is measured.
						HoleFilteredPoints fitter = new HoleFilteredPoints(HoleValue, cds.PointData.CopyDataOutPD());
						fitter.IgnoreYHoles = true;
						fitter.Split();
						ChartPoint[] selectedData = fitter[0];
						if(selectedData.Length > 0)
						{
							// One SplineSeries is reused for every series. SetPoints replaces its
							// points, and the spline flag is true only for FitTypeEnum.Spline;
							// Points is read back right away.
							_sd.SetPoints(selectedData, fitType == FitTypeEnum.Spline);
							selectedData = _sd.Points;
							for(int i = 0; i<selectedData.Length; i++)
							{
								// Reduces to "no restriction, or X is positive". With bGTZeroX
								// set, X = 0 or -3 is skipped and X = 0.5 counts.
								if(!bGTZeroX || (bGTZeroX && selectedData[i].X > 0.0))
								{
									if(selectedData[i].X < xmin)
										xmin = selectedData[i].X;
									if(selectedData[i].X > xmax)
										xmax = selectedData[i].X;
								}

								if(!bGTZeroY || (bGTZeroY && selectedData[i].Y > 0.0))
								{
									if(selectedData[i].Y < ymin)
										ymin = selectedData[i].Y;
									if(selectedData[i].Y > ymax)
										ymax = selectedData[i].Y;
								}
							}
						}
					}
				}
			}
			else
			{
				foreach(ChartDataSeries cds in m_idSeries)
				{
					if(cds.Display != SeriesDisplayEnum.Exclude && cds.Length > 0)
					{
						ChartPoint[] ptData = cds.PointData.CopyDataOutPD();
						Double[] yHighData = null;
						Double[] yOpenData = null;
						Double[] yCloseData = null;

						// HiLo charts also take Y1 into the Y range. Candle and HiLoOpenClose take
						// Y2 and Y3. The loop indexes these arrays with the point index, so they
						// are read as having at least as many entries as ptData.
						if(ChartGroup.ChartType == Chart2DTypeEnum.HiLo)
							yHighData = (double[])cds.Y1.CopyDataOut(typeof(double[]));

						if(ChartGroup.ChartType == Chart2DTypeEnum.Candle || ChartGroup.ChartType == Chart2DTypeEnum.HiLoOpenClose)
						{
							yOpenData = (double[])cds.Y2.CopyDataOut(typeof(double[]));
							yCloseData = (double[])cds.Y3.CopyDataOut(typeof(double[]));
						}

						for(int i = 0; i<ptData.Length; i++)
						{
							// X and Y are tested for holes separately: a point with a hole X can
							// still widen the Y range.
							if(!IsHole(ptData[i].X))
							{
								if(!bGTZeroX || (bGTZeroX && ptData[i].X > 0.0))
								{
									if(ptData[i].X<xmin)
										xmin = ptData[i].X;
									if(ptData[i].X > xmax)
										xmax = ptData[i].X;
								}
							}
							if(!IsHole(ptData[i].Y))
							{
								if(!bGTZeroY || (bGTZeroY && ptData[i].Y > 0.0))
								{
									if(ptData[i].Y < ymin)
										ymin = ptData[i].Y;
									if(ptData[i].Y > ymax)
										ymax = ptData[i].Y;
								}
							}
							if(yHighData != null && !IsHole(yHighData[i]))
							{
								if(!bGTZeroY || (bGTZeroY && yHighData[i] > 0.0))
								{
									if(yHighData[i] < ymin)
										ymin = yHighData[i];
									if(yHighData[i] > ymax)
										ymax = yHighData[i];
								}
							}
							if(yOpenData != null && !IsHole(yOpenData[i]))
							{
								if(!bGTZeroY || (bGTZeroY && yOpenData[i] > 0.0))
								{
									if(yOpenData[i] < ymin)
										ymin = yOpenData[i];
									if(yOpenData[i] > ymax)
										ymax = yOpenData[i];
								}
							}
							if(yCloseData != null && !IsHole(yCloseData[i]))
							{
								if(!bGTZeroY || (bGTZeroY && yCloseData[i] > 0.0))
								{
									if(yCloseData[i] < ymin)
										ymin = yCloseData[i];
									if(yCloseData[i] > ymax)
										ymax = yCloseData[i];
								}
							}
						}
					}
				}
			}

			// The functions collection gets the ranges by reference before the sentinel check. Any
			// bound still at its start value then becomes 0; with every series excluded, the
			// result is 0..0 on both axes.
			FunctionsList.GetAxisRanges(ref xmin, ref ymin, ref xmax, ref ymax);
			if(xmin == double.MaxValue)
				xmin = 0;
			if(xmax == double.MinValue)
				xmax = 0;
			if(ymin == double.MaxValue)
				ymin = 0;
			if(ymax == double.MinValue)
				ymax = 0;
		}

		/// <summary>
		/// Outputs NaN and returns false for an excluded series. Any other series, hidden ones
		/// included, reports its own MaxX, MinX, MaxY and MinY unchanged.
		/// </summary>
		internal bool TryGetSeriesBounds(ChartDataSeries id, ref double iSeriesMaxX, ref double iSeriesMinX, ref double iSeriesMaxY, ref double iSeriesMinY)
		{
			iSeriesMaxX = double.NaN;
			iSeriesMinX = double.NaN;
			iSeriesMaxY = double.NaN;
			iSeriesMinY = double.NaN;

			if(id.Display == SeriesDisplayEnum.Exclude)
				return false;

			iSeriesMaxX = id.MaxX;
			iSeriesMinX = id.MinX;
			iSeriesMaxY = id.MaxY;
			iSeriesMinY = id.MinY;

			return true;
		}

		/// <summary>
		/// Returns false, with the outputs at their start extremes, for an excluded or empty
		/// series, for Beziers, or when no points survive hole filtering or fitting. Otherwise
		/// returns the extremes of the fitted points. The caller's SplineSeries is reused, and its
		/// points are overwritten.
		/// </summary>
		internal bool TryGetFittedBounds(ref SplineSeries _sd, ChartDataSeries id, ref double iSeriesMaxX, ref double iSeriesMinX, ref double iSeriesMaxY, ref double iSeriesMinY)
		{
			iSeriesMaxX = double.MinValue;
			iSeriesMinX = double.MaxValue;
			iSeriesMaxY = double.MinValue;
			iSeriesMinY = double.MaxValue;

			if(id.Display == SeriesDisplayEnum.Exclude)
				return false;

			if(id.Length == 0)
				return false;

			FitTypeEnum fitType = id.FitType;
			if(fitType == FitTypeEnum.Beziers)
				return false;

			//calculate fit 
			HoleFilteredPoints fitter = new HoleFilteredPoints(HoleValue, id.PointData.CopyDataOutPD());
			fitter.IgnoreYHoles = true;
			fitter.Split();
			ChartPoint[] destData = fitter[0];
			if(destData.Length == 0)
				return false;

			_sd.SetPoints(destData, fitType == FitTypeEnum.Spline);
			destData = _sd.Points;

			int		destCount = destData.Length;
			if(destCount == 0)
				return false;

			for(int i=0; i<destCount; i++)
			{
				ChartPoint cpd = destData[i];

				if(cpd.X > iSeriesMaxX)
					iSeriesMaxX = cpd.X;
				if(cpd.X < iSeriesMinX)
					iSeriesMinX = cpd.X;
				if(cpd.Y > iSeriesMaxY)
					iSeriesMaxY = cpd.Y;
				if(cpd.Y < iSeriesMinY)
					iSeriesMinY = cpd.Y;
			}

			return true;
		}
		/// <summary>
		/// Get the maximum of all the Maximum X values in the Id Series,true if visible only.
		/// </summary>
		/// <returns>The maximum x value.</returns>
		internal double GetMaxXValue(bool gm_visibleOnly)
		{
			// Starts at NaN, which IsHole treats as empty, so the first usable MaxX is taken as
			// is. Example: series maxima 5, Single.MaxValue (a hole) and 3 give 5. If nothing
			// qualifies, the result is NaN.
			double	d	= double.NaN;

			foreach(ChartDataSeries cds in m_idSeries)
			{
				// Excluded series never count. Hidden series count only when gm_visibleOnly is
				// false.
				if(cds.Display != SeriesDisplayEnum.Exclude && (!gm_visibleOnly || cds.Display != SeriesDisplayEnum.Hide))
				{
					double	id = cds.MaxX;
					if(!IsHole(id))
					{
						if(IsHole(d))
							d = id;
						else
							if(id > d)
							d = id;
					}
				}
			}
			return d;
		}

		/// <summary>
		/// Get the maximum of all the Maximum X values in the Id Series.
		/// </summary>
		/// <returns>The maximum x value.</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the maximum X value of all series")]
		public double MaxX
		{
			get {
				// Passes false, so hidden series are included.
				return GetMaxXValue(false);
			}
		}

		/// <summary>
		/// Get the minimum of all the Minimum X values in the Id Series,true if visible only.
		/// </summary>
		/// <returns>The minimum x value.</returns>
		internal double GetMinXValue(bool gm_visibleOnly)
		{
			double	d	= double.NaN;

			foreach(ChartDataSeries cds in m_idSeries)
			{
				// Mirrors GetMaxXValue with MinX and "less than".
				if(cds.Display != SeriesDisplayEnum.Exclude && (!gm_visibleOnly || cds.Display != SeriesDisplayEnum.Hide))
				{
					double	id = cds.MinX;
					if(!IsHole(id))
					{
						if(IsHole(d))
							d = id;
						else
							if(id < d)
							d = id;
					}
				}
			}
			return d;
		}

		/// <summary>
		/// Get the minimum of all the Minimum X values in the Id Series.
		/// </summary>
		/// <returns>The minimum x value.</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the minimum X value of all series")]
		public double MinX
		{
			get {
				return GetMinXValue(false);
			}
		}


		/// <summary>
		/// Get the maximum of all the Maximum Y values in the Id Series,true if visible only.
		/// </summary>
		/// <returns>The maximum x value.</returns>
		internal double GetMaxYValue(bool gm_visibleOnly)
		{
			double	d	= double.NaN;

			// Stacked groups ignore gm_visibleOnly and use fitted bounds. When no series
			// qualifies, the result is double.MinValue rather than NaN.
			if(m_chartGroup._isStacked)
			{
				d = double.MinValue;
				SplineSeries _sd = new SplineSeries();

				foreach(ChartDataSeries cds in m_idSeries)
				{
					double	maxX = 0, minX = 0, maxY = 0, minY = 0;
					if(TryGetFittedBounds(ref _sd, cds, ref maxX, ref minX, ref maxY, ref minY))
					{
						if(maxY > d)
							d = maxY;
					}
				}
			}
			else
			{
				foreach(ChartDataSeries cds in m_idSeries)
				{
					if(cds.Display != SeriesDisplayEnum.Exclude && (!gm_visibleOnly || cds.Display != SeriesDisplayEnum.Hide))
					{
						double	id = cds.MaxY;
						if(!IsHole(id))
						{
							if(IsHole(d))
								d = id;
							else
								if(id > d)
								d = id;
						}
					}
				}
			}
			return d;
		}

		/// <summary>
		/// Get the maximum of all the Maximum Y values in the Id Series.
		/// </summary>
		/// <returns>The maximum Y value.</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the maximum Y value of all series")]
		public double MaxY
		{
			get {
				return GetMaxYValue(false);
			}
		}

		/// <summary>
		/// Get the minimum of all the Minimum Y values in the Id Series,true if visible only.
		/// </summary>
		/// <returns>The minimum y value.</returns>
		internal double GetMinYValue(bool gm_visibleOnly)
		{
			double	d = double.NaN;

			// Stacked case: when nothing qualifies, the result is double.MaxValue; otherwise it
			// mirrors the non-stacked loop below.
			if(m_chartGroup._isStacked)
			{
				d = double.MaxValue;
				SplineSeries _sd = new SplineSeries();

				foreach(ChartDataSeries cds in m_idSeries)
				{
					double	maxX = 0, minX = 0, maxY = 0, minY = 0;
					if(TryGetFittedBounds(ref _sd, cds, ref maxX, ref minX, ref maxY, ref minY))
					{
						if(minY < d)
							d = minY;
					}
				}
			}
			else
			{
				foreach(ChartDataSeries cds in m_idSeries)
				{
					if(cds.Display != SeriesDisplayEnum.Exclude && (!gm_visibleOnly || cds.Display != SeriesDisplayEnum.Hide))
					{
						double	id = cds.MinY;
						if(!IsHole(id))
						{
							if(IsHole(d))
								d = id;
							else
								if(id < d)
								d = id;
						}
					}
				}
			}
			return d;
		}

		/// <summary>
		/// Get the minimum of all the Minimum Y values in the Id Series.
		/// </summary>
		/// <returns>The minimum Y value.</returns>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the minimum Y value of all series")]
		public double MinY
		{
			get {
				return GetMinYValue(false);
			}
		}

		/// <summary>
		/// Indexed property. Get a reference to the ChartDataSeries at the specified position.
		/// </summary>
		/// <param name="index">Position in index.</param>
		[
		LocalizedDescription("Gets the specified ChartDataSeries by numeric index"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public ChartDataSeries this[int index] 
		{ 
			get { return m_idSeries[index]; }
		}

		/// <summary>
		/// Saves Chart Data to a file 
		/// </summary>
		/// <param name="Filename">A string specifying the name for the file</param>
		public void SaveDataToFile(string Filename)
		{
			// Takes a snapshot of this data in a ChartDataSerializer and writes it as XML,
			// indented by two spaces. The file is created or overwritten.
			ChartDataSerializer cds     = new ChartDataSerializer(this);
			FileStream          fs      = File.Create(Filename);
			Serializer          fmtr    = new Serializer();
			
			fmtr.Formatting  = Formatting.Indented;
			fmtr.Indentation = 2;
			XmlTextWriter xtw;
			fmtr.Serialize(fs, cds, (XmlSerializerNamespaces)null, out xtw);
			// Closing the writer that Serialize returns is what finishes the output.
			xtw.Close();
		}

		/// <summary>
		/// Loads Chart Data from a file
		/// </summary>
		/// <param name="Filename">A string specifying the name of the file to load from</param>
		public void LoadDataFromFile(string Filename)
		{
			// The file is fully read and closed before anything here changes. So when
			// deserialization throws, the current series stay as they were.
			FileStream  fs        = File.Open(Filename, FileMode.Open);
			Serializer  fmtr      = new Serializer();
			ChartDataSerializer cds = (ChartDataSerializer)fmtr.Deserialize(fs,typeof(ChartDataSerializer));

			fs.Close();

			// After clearing, SetChartData rebuilds the series and adopts the loaded trend,
			// function and point style collections. It writes fields directly, so no DataChanged
			// is raised.
			SeriesList.Clear();
			cds.SetChartData(this);
		}

		#endregion //Public Properties

		////////////////////////////////////////////////////////////////

		#region private data

		private ChartGroup m_chartGroup = null;


		internal Chart2DLayoutEnum LayoutValue = Chart2DLayoutEnum.ArrayLayout;
		/// <summary>
		/// The default matches IsHole's float case and the DefaultValue attributes on Hole.
		/// </summary>
		internal double HoleValue = Single.MaxValue;
		internal bool DefaultSetFlag = false;
		
		private ChartDataSeriesCollection m_idSeries = null;

		/// <summary>
		/// These are replaced as a whole on load through SetTrendLines, SetFunctions and
		/// SetPointStyles, not filled in place.
		/// </summary>
		internal TrendLinesCollection TrendLines = new TrendLinesCollection();
		internal FunctionsCollection Functions = new FunctionsCollection();
		internal PointStylesCollection PointStyles = new PointStylesCollection();

		//Event handling
		private ChartDataEventHandler m_chartDataEventHandler = null;


		#endregion //Subordinate data
		/// <summary>
		/// Gets and sets the TrendsList property.
		/// </summary>
		[LocalizedDescription("Gets the TrendLinesCollection object for the current ChartGroup")]
		public TrendLinesCollection TrendsList 
		{
			get 
			{ 
				return TrendLines;
			}
		}

		/// <summary>
		/// Gets and sets the FunctionsList property.
		/// </summary>
		[LocalizedDescription("Gets the FunctionsCollection object for the current ChartGroup")]
		public FunctionsCollection FunctionsList 
		{
			get 
			{ 
				return Functions;
			}
		}

		/// <summary>
		/// Gets and sets the PointStylesList property.
		/// </summary>
		[LocalizedDescription("Gets the PointStylesCollection object for the current ChartGroup")]
		public PointStylesCollection PointStylesList 
		{
			get 
			{ 
				return PointStyles;
			}
		}
		internal void SetTrendLines(TrendLinesCollection tl)
		{
			// The new collection takes a back-reference to this instance. Each of the three
			// setters has to re-point its collection, because deserialized collections are created
			// without an owner.
			TrendLines = tl;
			TrendLines.ChartData = this;
		}
		internal void SetFunctions(FunctionsCollection fl)
		{
			Functions = fl;
			Functions.ChartDataSource = this;
		}
		internal void SetPointStyles(PointStylesCollection psti)
		{
			PointStyles = psti;
			PointStyles.Data = this;
		}
	} //End public class ChartData


	/// <summary>
	/// An XML-shaped snapshot of ChartData. The parameterless constructor, used when loading,
	/// starts with empty collections. The ChartData constructor shares the live trend, function and
	/// point style collections by reference, but rebuilds the series as serializer objects.
	/// </summary>
	internal class ChartDataSerializer 			
	{
		public ChartDataSerializer()
		{
			m_dscs = new DataSeriesCollectionSerializer();
			m_trends = new TrendLinesCollection();
			m_funcs = new FunctionsCollection();
			m_pstyles = new PointStylesCollection();
			
		}
		public ChartDataSerializer(ChartData cd)
		{
			_initChartDataSerializer(cd);
		}
		internal void SetChartData(ChartData cd)
		{
			// A null target is ignored silently.
			if(cd == null)
				return;

			cd.HoleValue = m_hole;
			cd.LayoutValue = m_layout;
			cd.IsDefaultSet = m_defaultSet;
			// Series are rebuilt first. The three collections are then handed over, so the target
			// uses this serializer's instances from here on.
			m_dscs.SetChartDataSeriesCollection(cd.SeriesList);
			cd.SetTrendLines(m_trends);

			cd.SetFunctions(m_funcs);

			cd.SetPointStyles(m_pstyles);

		}

		private void _initChartDataSerializer(ChartData cd)
		{
			if(cd == null)
				return;

			m_hole = cd.HoleValue;
			m_layout = cd.LayoutValue;
			m_defaultSet = cd.IsDefaultSet;
			m_dscs = new DataSeriesCollectionSerializer(cd.SeriesList);
			m_trends = cd.TrendsList;
			m_funcs = cd.FunctionsList;
			m_pstyles = cd.PointStylesList;
		}
		private Chart2DLayoutEnum m_layout = Chart2DLayoutEnum.ArrayLayout;
		/// <summary>
		/// Matches the DefaultValue on Hole below, so XmlSerializer leaves a default hole value out
		/// of the file.
		/// </summary>
		private double m_hole = Single.MaxValue;
		private bool m_defaultSet = false;


		[
		XmlAttribute, DefaultValue(Chart2DLayoutEnum.ArrayLayout), 
		]
		public Chart2DLayoutEnum Layout
		{
			get {return m_layout;}
			set {m_layout = value;}
		}
		[
		XmlAttribute,
		DefaultValue((double)Single.MaxValue)
		]
		public double Hole
		{
			get {return m_hole;}
			set {m_hole = value;}
		}

		[
		XmlAttribute,
		DefaultValue(false)
		]
		public bool DefaultSet
		{
			get {return m_defaultSet;}
			set {m_defaultSet = value;}
		}

		/// <summary>
		/// Only public members are written to XML; the internal fields here are reached through the
		/// public getters below.
		/// </summary>
		DataSeriesCollectionSerializer  m_dscs = null;
		internal TrendLinesCollection m_trends;
		internal FunctionsCollection m_funcs;
		internal PointStylesCollection m_pstyles;

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content), CollectionElementType(typeof(DataSeriesSerializer))]
		public DataSeriesCollectionSerializer  DataSeriesCollection
		{
			get {return m_dscs;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(TrendLine))]
		public TrendLinesCollection TrendsList
		{
			get {return m_trends;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public FunctionsCollection FunctionsList
		{
			get {return m_funcs;}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[CollectionElementType(typeof(PointStyle))]
		public PointStylesCollection PointStylesList
		{
			get {return m_pstyles;}
		}
	}

	/// <summary>
	/// Holds one DataSeriesSerializer per series, in collection order.
	/// </summary>
	internal class DataSeriesCollectionSerializer : System.Collections.CollectionBase
	{
		public DataSeriesCollectionSerializer()
		{
		}

		public DataSeriesCollectionSerializer(ChartDataSeriesCollection cdsc)
		{
			foreach(ChartDataSeries ds in cdsc)
			{
				DataSeriesSerializer dss = new DataSeriesSerializer(ds);
				InnerList.Add(dss);
			}
		}
		public void SetChartDataSeriesCollection(ChartDataSeriesCollection cdsc)
		{
			// The target is cleared first, and each entry then gets a fresh series. Loading n
			// entries always leaves exactly n series, in the saved order.
			cdsc.Clear();
			foreach(DataSeriesSerializer dss in this)
			{
				ChartDataSeries ds = cdsc.AddNewSeries();
				dss.SetChartDataSeries(ds);
			}
		}

		public DataSeriesSerializer this[int index]
		{
			get { return (DataSeriesSerializer)InnerList[index]; }
			set { InnerList[index] = value; }
		}
	}
	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal class DataSeriesSerializer
	{
		private FitTypeEnum	m_fitType = FitTypeEnum.Line;
		private ChartLineStyle	m_lineStyle = null;
		private ChartSymbolStyle	m_symStyle = null;
		private string	m_seriesName = null;
		private int		m_offset = 0;
		private SeriesDisplayEnum m_seriesDisplay	= SeriesDisplayEnum.Show;
		private bool			m_legendEntry	= true;
		private bool			m_enumerated = false;

		/// <summary>
		/// Type names are stored without this prefix: "System.Double" is saved as "Double", and
		/// stringToType adds the prefix back.
		/// </summary>
		const string sysPrefix = "System.";

		private string m_x = string.Empty;
		private string m_y = string.Empty;
		private string m_y1 = string.Empty;
		private string m_y2 = string.Empty;
		private string m_y3 = string.Empty;
		private string m_types = string.Empty;
		private string m_dataFields = string.Empty;
		private string m_tag = string.Empty;
		public DataSeriesSerializer()
		{
		}

		/// <summary>
		/// Copies the series' fields directly, bypassing its property setters. The numeric arrays
		/// go through the XValues-style setters, which store them as semicolon-joined strings.
		/// </summary>
		public DataSeriesSerializer(ChartDataSeries cds)
		{
			if(cds == null)
				return;

			m_seriesName = cds.m_label;
			m_fitType = cds.m_fitType;
			m_lineStyle = cds.m_lstyle;
			m_symStyle = cds.m_sstyle;
			m_offset = cds.m_offset;

			m_legendEntry = cds.m_legendEntry;
			m_seriesDisplay = cds.m_seriesDisplay;
			m_enumerated = cds.m_enumerated;

			SeriesData cpd = cds.m_cpdata;
			if(cpd != null)
			{
				XValues = cpd.XData;
				YValues = cpd.YData;
				Y1Values = cpd.Y1Data;
				Y2Values = cpd.Y2Data;
				Y3Values = cpd.Y3Data;
				getTypes(cpd);
			}

			getDataFields(cds);
			// Only a string tag is kept; a tag of any other type is not saved.
			if(cds.m_tag is string)
				m_tag = (string)cds.m_tag;
		}
		public void SetChartDataSeries(ChartDataSeries cds)
		{
			if(cds == null)
				return;

			
			cds.m_label = m_seriesName;
			cds.m_fitType = m_fitType;
			cds.m_lstyle = m_lineStyle;
			// Restored styles are pointed at the new series, so later style changes report to it.
			if(cds.m_lstyle != null)
				cds.m_lstyle.ChangeNotifier = cds;
			cds.m_sstyle = m_symStyle;
			if(cds.m_sstyle != null)
				cds.m_sstyle.ChangeNotifier = cds;
			cds.m_offset = m_offset;
			cds.m_seriesDisplay = m_seriesDisplay;
			cds.m_legendEntry = m_legendEntry;
			cds.m_enumerated = m_enumerated;

			SeriesData cpd = cds.m_cpdata;
			if(cpd != null)
			{
				cpd.XData = XValues;
				cpd.YData = YValues;
				cpd.Y1Data = Y1Values;
				cpd.Y2Data = Y2Values;
				cpd.Y3Data = Y3Values;
				setTypes(cpd);
			}

			setDataFields(cds);
			// An empty saved tag leaves the series' current tag in place.
			if(m_tag.Length != 0)
				cds.m_tag = m_tag;
		}
		/////////////////////////////////////////////////////////////
		private string typeToString(System.Type t)
		{
			string ts = t.ToString();
			if(ts.StartsWith(sysPrefix))
				ts = (ts.Substring(sysPrefix.Length));
			return ts;
		}
		void setDataFields(ChartDataSeries cds)
		{
			if(m_dataFields != null && !m_dataFields.Equals(string.Empty))
			{
				// Needs exactly five parts, in the order X, Y, Y1, Y2, Y3; any other count is
				// ignored. "a;b;;;" splits into five parts, three of them empty.
				string[] Td = m_dataFields.Split(new char[] {';'});
				if( Td.Length == 5 )
				{
					cds.X.m_dataField = Td[0];
					cds.Y.m_dataField = Td[1];
					cds.Y1.m_dataField = Td[2];
					cds.Y2.m_dataField = Td[3];
					cds.Y3.m_dataField = Td[4];
				}
			}
		}
		void getDataFields(ChartDataSeries cds)
		{
			// Null data fields concatenate as empty text, so the result always has four
			// separators.
			m_dataFields = cds.X.m_dataField + ";" + cds.Y.m_dataField + ";" + cds.Y1.m_dataField + ";" + cds.Y2.m_dataField + ";" + cds.Y3.m_dataField;
		}

		System.Type stringToType(string ts)
		{
			string ts2 = ts;
			// A name with no dot gets the prefix back. Type.GetType(string) returns null when the
			// type is not found, and that null is stored as is.
			if(ts2.IndexOf('.') < 0)
				ts2 = sysPrefix + ts;
			System.Type t = System.Type.GetType(ts2); 
			return t;
		}
		private void setTypes(SeriesData cpd)
		{
			if(m_types != null && !m_types.Equals(string.Empty))
			{
				string[] Td = m_types.Split(new char[] {';'});
				for(int i=0; i<Td.Length; i++)
				{
					// Saved entries beyond the length of ValueTypes are dropped.
					if(i < cpd.ValueTypes.Length)
						cpd.ValueTypes[i] = stringToType(Td[i]);
				}
			}
		}
		void getTypes(SeriesData cpd)
		{
			// Reads indexes 0 to 4, so ValueTypes is expected to hold at least five types.
			Type[] ti = cpd.ValueTypes;
			m_types = typeToString(ti[0]) + ";" +
				typeToString(ti[1]) + ";" + typeToString(ti[2]) + ";" + 
				typeToString(ti[3]) + ";" + typeToString(ti[4]);
		}

		/////////////////////////////////////////////////////////////
		[XmlAttribute]
		[DefaultValue(FitTypeEnum.Line)]
		public FitTypeEnum FitType 
		{
			get {return m_fitType;}
			set {m_fitType = value;}
		}

		public ChartLineStyle LineStyle
		{
			get {return m_lineStyle;}
			set {m_lineStyle = value;}
		}
		public ChartSymbolStyle SymbolStyle
		{
			get {return m_symStyle;}
			set {m_symStyle = value;}
		}
		public string SeriesLabel
		{
			get {return m_seriesName;}
			set {m_seriesName = value;}
		}
		[XmlAttribute]
		[DefaultValue(0)]
		public int Offset
		{
			get {return m_offset;}
			set {m_offset = value;}
		}
		[DefaultValue(SeriesDisplayEnum.Show)]
		public SeriesDisplayEnum Display
		{
			get {return m_seriesDisplay;}
			set {m_seriesDisplay = value;}
		}
		[DefaultValue(true)]
		public bool LegendEntry
		{
			get {return m_legendEntry;}
			set {m_legendEntry = value;}
		}
		//////////////////////////////////
		[DefaultValue("")]
		public string X
		{
			get {return m_x;}
			set {m_x = value;}
		}
		[DefaultValue("")]
		public string Y
		{
			get {return m_y;}
			set {m_y = value;}
		}
		[DefaultValue("")]
		public string Y1
		{
			get {return m_y1;}
			set {m_y1 = value;}
		}
		[DefaultValue("")]
		public string Y2
		{
			get {return m_y2;}
			set {m_y2 = value;}
		}
		[DefaultValue("")]
		public string Y3
		{
			get {return m_y3;}
			set {m_y3 = value;}
		}
		public string DataTypes
		{
			get {return m_types;}
			set {m_types = value;}
		}
		public string DataFields
		{
			get {return m_dataFields;}
			set {m_dataFields = value;}
		}
		[DefaultValue("")]
		public string Tag
		{
			get {return m_tag;}
			set {m_tag = value;}
		}
		[DefaultValue(false)]
		public bool AutoEnumerate
		{
			get {return m_enumerated;}
			set {m_enumerated = value;}
		}
		/////////////////////////////////////////////////////////////
		private string daToString(Double[] da)
		{
			// Values round-trip through AxisMath, joined and split on ';'.
			return C1.Win.C1ChartBase.AxisMath.JoinDoubles(da, ';');
		}
		private Double[] stringToDA(string ds)
		{
			return C1.Win.C1ChartBase.AxisMath.SplitDoubles(ds, ';');
		}
		/// <summary>
		/// Kept internal so XmlSerializer writes only the string properties. These convert on every
		/// access and are not cached.
		/// </summary>
		internal Double[] XValues
		{
			get {return stringToDA(m_x);}
			set {m_x = daToString(value);}
		}
		internal Double[] YValues
		{
			get {return stringToDA(m_y);}
			set {m_y = daToString(value);}
		}
		internal Double[] Y1Values
		{
			get {return stringToDA(m_y1);}
			set {m_y1 = daToString(value);}
		}
		internal Double[] Y2Values
		{
			get {return stringToDA(m_y2);}
			set {m_y2 = daToString(value);}
		}
		internal Double[] Y3Values
		{
			get {return stringToDA(m_y3);}
			set {m_y3 = daToString(value);}
		}
	}
}
