using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.C1Chart.DataEditor;
using C1.Util;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
    // ********************************************
    //	 DataSeries object
    // ********************************************
    #region ChartDataSeries

	/// <summary>
	/// A basic series of X, Y pairs with line and symbol properties
	/// May be added to a <see cref="C1.Win.C1Chart.ChartDataSeriesCollection">ChartDataSeriesCollection</see> which
	/// belongs to a <see cref="C1.Win.C1Chart.ChartGroup">ChartGroup</see>.
	/// </summary>
	[TypeConverter(typeof(ChartDataSeriesTypeConverter))]
	public class ChartDataSeries : iNotifyChanges, ICloneable, ILegendEntry
	{

		internal  ChartLineStyle m_lstyle = null;
		internal  ChartSymbolStyle m_sstyle = null;
		internal  FitTypeEnum m_fitType = FitTypeEnum.Line;
		internal  SeriesDisplayEnum m_seriesDisplay = SeriesDisplayEnum.Show;
		internal  string m_label = "";
		internal  int m_offset = 0;
		internal  bool m_legendEntry = true;
		internal object m_tag = null;

		internal ChartDataArray m_cdaPD = null;
		internal ChartDataArray m_cdaX = null;
		internal ChartDataArray m_cdaY = null;
		internal ChartDataArray m_cdaY1 = null;
		internal ChartDataArray m_cdaY2 = null;
		internal ChartDataArray m_cdaY3 = null;
		internal SeriesData m_cpdata = null;
		internal ChartData m_dataParent;

		internal bool m_enumerated = false;

		#region public Events
		
		ChartDataSeriesEventHandler _evChanged = null;
		/// <summary>
		/// Event sent when the series is changed
		/// </summary>
		public event ChartDataSeriesEventHandler DataSeriesChanged
		{
			add{_evChanged += value;}
			remove{_evChanged -= value;}
		}
		
		/// <summary>
		/// Called when any properties of the series or any changes in its data
		/// are made.  This method raises the DataSeriesChanged event.  If overridden
		/// be sure to call the base method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual void OnDataSeriesChanged(ChartDataSeriesEventArgs e)
		{
			// Subscribers are told first, then the parent ChartData is notified.
			if(_evChanged != null) _evChanged(this, e);
			if(m_dataParent != null) m_dataParent.NotifyChanges();
		}

		/// <summary>
		/// Called when any properties of the series or any changes in its data
		/// are made.  This method raises the DataSeriesChanged event.  If overridden
		/// be sure to call the base method.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		public virtual void NotifyChanges()
		{
			// The event args are only built when someone can receive them. A detached series with
			// no subscribers does nothing.
			if(_evChanged != null || m_dataParent != null)
			{
				ChartDataSeriesEventArgs args = new ChartDataSeriesEventArgs();
				OnDataSeriesChanged(args);
			}
		}

		#endregion

		internal ChartData _parent
		{
			get { return m_dataParent; }
			set { m_dataParent = value; }
		}
		internal ChartGroup _group { get { return m_dataParent == null ? null : m_dataParent.ChartGroup; } }
		private double _hole { get { return m_dataParent == null ? Double.NaN : m_dataParent.Hole; } }

		private void _init(ChartData parent)
		{
			m_dataParent = parent;
			m_cpdata = new SeriesData(this);

			m_lstyle = new ChartLineStyle(this);
			m_sstyle = new ChartSymbolStyle(this);

			// Each array view is created for this series with its own field kind. The properties
			// below only hand out these instances.
			m_cdaPD = new ChartDataArray(this, global::C1.Win.C1Chart.SeriesData.ArrayKind.Point);
			m_cdaX = new ChartDataArray(this, global::C1.Win.C1Chart.SeriesData.ArrayKind.X);
			m_cdaY = new ChartDataArray(this, global::C1.Win.C1Chart.SeriesData.ArrayKind.Y);
			m_cdaY1 = new ChartDataArray(this, global::C1.Win.C1Chart.SeriesData.ArrayKind.Y1);
			m_cdaY2 = new ChartDataArray(this, global::C1.Win.C1Chart.SeriesData.ArrayKind.Y2);
			m_cdaY3 = new ChartDataArray(this, global::C1.Win.C1Chart.SeriesData.ArrayKind.Y3);
		}

		/// <summary>
		/// Constructs a ChartSeries not assigned to any 
		/// ChartData - adding it to a ChartData will automatically
		/// attach the series to that ChartData
		/// </summary>
		public ChartDataSeries()
		{
			_init(null);
		}

        /// <summary>
        /// Constructs a ChartSeries assigned to the parameter ChartData
        /// </summary>
        /// <param name="parent">The ChartData to which the ChartSeries belongs</param>
        public ChartDataSeries(ChartData parent)
		{
			_init(parent);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the series label.")]
        public string Label
		{
			get{return m_label;}
			set{m_label = value; NotifyChanges();}
		}


		[LocalizedDescription("Gets or sets the series offset for appropriate charts")]
		[RefreshProperties(RefreshProperties.Repaint)]
        public int Offset
		{
			get{return m_offset;}
			set{	
				// Values are clamped to 0..120, so -5 becomes 0 and 150 becomes 120. Listeners are
				// notified only when the stored value actually changes.
				if(value<0)
					value = 0;
				else if(value>120)
					value = 120;
				if(value!=m_offset){
					m_offset = value; 
					NotifyChanges();
				}
			}
		}


#region Interface methods
		internal ChartPoint[] getXSortedPoints()
		{
			return m_cpdata.GetSortedPoints();
		}
		 
		internal double[,] getExtendedData()
		{
			return m_cpdata.GetValueMatrix();
		}
		 
		internal double[] getExtendedPointData(int index)
		{
            return new C1ChartDataConverter(m_cpdata[index]).DoubleValArray;
		}
#endregion

		[LocalizedDescription("Gets the number of points in the series")]
		[LocalizedCategory("Data")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Length
		{
			get{return m_cpdata.Count;}
		}

		[TypeConverter(typeof(TypeConverter))]
		[LocalizedCategory("Data")]
		[Browsable(true)]
		[EditorBrowsable(EditorBrowsableState.Advanced)]
		[Editor(typeof(Chart2dDataTypeEditor), typeof(UITypeEditor))]
		[LocalizedDescription("Gets the current series")]
		public ChartDataSeries SeriesData
		{
			// The Editor attribute above makes the property grid open the data editor on the
			// series itself.
			get { return this; }
		}
	
		#region PointData

		/// <summary>
		/// Returns a ChartDataArray proxy collection for the PointData
		/// value field 
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("Gets the ChartDataArray object for the PointF data")]
		public ChartDataArray PointData
		{
			get { return m_cdaPD; }
		}

		#endregion
		#region X
		/// <summary>
		/// Returns a ChartDataArray proxy collection for the X
		/// value field
		/// </summary>
		[LocalizedDescription("Gets the ChartDataArray object for the X data")]
		[LocalizedCategory("Data")]
		public ChartDataArray X
		{
			get { return m_cdaX; }
		}
		#endregion
		#region Y
		/// <summary>
		/// Returns a ChartDataArray proxy collection for the Y
		/// point field
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("Gets the ChartDataArray object for the Y data")]
		public ChartDataArray Y
		{
			get { return m_cdaY; }
		}
		#endregion
		#region Y1
		/// <summary>
		/// Returns a ChartDataArray proxy collection for the Y1
		/// point field
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("Gets the ChartDataArray object for the Y1 data")]
		public ChartDataArray Y1
		{
			get { return m_cdaY1; }
		}
		#endregion
		#region Y2
		/// <summary>
		/// Returns a ChartDataArray proxy collection for the Y2
		/// point field
		/// </summary>
		[LocalizedDescription("Gets the ChartDataArray object for the Y2 data")]
		[LocalizedCategory("Data")]
		public ChartDataArray Y2
		{
			get { return m_cdaY2; }
		}
		#endregion
		#region Y3
		/// <summary>
		/// Returns a ChartDataArray proxy collection for the Y3
		/// point field
		/// </summary>
		[LocalizedCategory("Data")]
		[LocalizedDescription("Gets the ChartDataArray object for the Y3 data")]
		public ChartDataArray Y3
		{
			get { return m_cdaY3; }
		}
		#endregion
		////////////////////////////////////////////////////////////

		/// <summary>
		/// Returns true if the x value is the same as <see cref="C1.Win.C1Chart.ChartData.Hole">ChartData.Hole</see>
		/// </summary>
        public bool IsHole(double x)
		{
			// NaN and infinities always count as holes, whatever the Hole value is. This
			// dereferences the parent, so it needs the series to be attached to a ChartData.
			return double.IsNaN(x) || double.IsInfinity(x) || x == this.m_dataParent.Hole;
		}

		internal double _maxVal(double[] xa, object hole)
		{
			// A detached series reports NaN rather than a value.
			if(m_cpdata == null || m_dataParent == null) return double.NaN;
			return m_cpdata.GetMaxValue(xa, hole);
		}
		internal double _minVal(double[] xa, object hole)
		{
			if(m_cpdata == null || m_dataParent == null) return double.NaN;
			return m_cpdata.GetMinValue(xa, hole);
		}

		/// <summary>
		/// Returns the maximum x value
		/// </summary>
		[LocalizedDescription("Returns the maximum X value of the series point data array")]
		[LocalizedCategory("Data")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxX
		{
			get{return _maxVal(m_cpdata.XValues, m_cdaX.Hole);}
		}

		/// <summary>
		/// Returns the minimum x value
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Returns the minimum X value of the series point data array")]
		[LocalizedCategory("Data")]
		public double MinX
		{
			get{return _minVal(m_cpdata.XValues, m_cdaX.Hole);}
		}

		/// <summary>
		/// Returns the maximum Y value
		/// </summary>
		[LocalizedDescription("Returns the maximum Y value of the series point data array")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedCategory("Data")]
		public double MaxY
		{
			get
			{
				double maxVal = _maxVal(m_cpdata.YValues, m_cdaY.Hole);
				if(m_dataParent != null)
				{
					// A count of 2 adds Y1, 3 adds Y2 and 4 adds Y3. Arrays beyond the visible
					// value count do not affect the result.
					int cols = m_cpdata.VisibleValueCount;
					if(cols > 1)
					{
						double m = _maxVal(m_cpdata.Y1Values, m_cdaY1.Hole);
						if(m > maxVal)
							maxVal = m;
						if(cols > 2)
						{
                            m = _maxVal(m_cpdata.Y2Values, m_cdaY2.Hole);
							if(m > maxVal)
								maxVal = m;
							if(cols > 3)
							{
                                m = _maxVal(m_cpdata.Y3Values, m_cdaY3.Hole);
								if(m > maxVal)
									maxVal = m;
							}
						}
					}
				}
				return maxVal;
			}
		}
		
		/// <summary>
		/// Returns the minimum Y value
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Returns the minimum Y value of the series point data array")]
		[LocalizedCategory("Data")]
		public double MinY
		{
			get
			{
				double minVal = _minVal(m_cpdata.YValues, m_cdaY.Hole);
				if(m_dataParent != null)
				{
					// The same column rule applies as in MaxY: Y1, Y2 and Y3 are included only up
					// to the visible value count.
					int cols = m_cpdata.VisibleValueCount;
					if(cols > 1)
					{
                        double m = _minVal(m_cpdata.Y1Values, m_cdaY1.Hole);
						if(m < minVal)
							minVal = m;
						if(cols > 2)
						{
                            m = _minVal(m_cpdata.Y2Values, m_cdaY2.Hole);
							if(m < minVal)
								minVal = m;
							if(cols > 3)
							{
                                m = _minVal(m_cpdata.Y3Values, m_cdaY3.Hole);
								if(m < minVal)
									minVal = m;
							}
						}
					}
				}
				return minVal;
			}
		}


		/// <summary>
		/// Gets or sets the line style for this series
		/// </summary>
		[LocalizedDescription("Gets or sets the line style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartLineStyle LineStyle
		{
			get{return m_lstyle;}
			set{
				if(this.m_lstyle != value)
				{
					// The old style is unhooked so that its later edits no longer notify this
					// series. A null style is accepted.
					if(this.m_lstyle != null)
						this.m_lstyle.ChangeNotifier = null;
					this.m_lstyle = value;
					if(this.m_lstyle != null)
						this.m_lstyle.ChangeNotifier = this;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the symbol style for this series
		/// </summary>
		[LocalizedDescription("Gets or sets the symbol style")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ChartSymbolStyle SymbolStyle
		{
			get{return m_sstyle;}
			set{
				if(this.m_sstyle != value)
				{
					// The old style is unhooked so that its later edits no longer notify this
					// series. A null style is accepted.
					if(this.m_sstyle != null)
						this.m_sstyle.ChangeNotifier = null;
					this.m_sstyle = value;
					if(this.m_sstyle != null)
						this.m_sstyle.ChangeNotifier = this;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the series curve fit type
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the curve fit type")]
		[DefaultValue(FitTypeEnum.Line)]
		public FitTypeEnum FitType
		{
			get{return m_fitType;}
			set{
				m_fitType = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Sets series display - show, un-select, exclude
		/// </summary>
		[DefaultValue(SeriesDisplayEnum.Show)]
		[LocalizedDescription("Get or sets the display of the series")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public SeriesDisplayEnum Display
		{
			get{return m_seriesDisplay;}
			set{
				m_seriesDisplay = value;
				NotifyChanges();
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets whether the series appears in the legend")]
		[DefaultValue(true)]
		public bool LegendEntry
		{
			get{return m_legendEntry;}
			set{
				if(m_legendEntry != value)
				{
					m_legendEntry = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets user data for this series.
		/// </summary>
		[LocalizedDescription("Gets or sets user data for the series.")]
		[TypeConverter(typeof(System.ComponentModel.StringConverter))]
		[LocalizedCategory("Data")]
		public Object Tag
		{
			get { return m_tag; }
			set{ m_tag = value;}
		}


		/// <summary>
		/// Returns the series label
		/// </summary>
		public override string ToString() { return m_label; }

		/// <summary>
		/// Returns a copy of this ChartSeries.
		/// </summary>
		public virtual object Clone()
		{
			// The copy is detached and has no points. Tag and AutoEnumerate are not copied either.
			ChartDataSeries cs = new ChartDataSeries();
			cs.m_lstyle.Color = m_lstyle.ColorValue;
			cs.m_lstyle.PatternValue = m_lstyle.PatternValue;
			cs.m_lstyle.ThicknessValue = m_lstyle.ThicknessValue;
			// Marking the line color as assigned stops the collection's _init from replacing it
			// when the clone is added.
			cs.m_lstyle.ColorAssigned = true;
			cs.m_sstyle.Color = m_sstyle.Color;
			cs.m_sstyle.Shape = m_sstyle.Shape;
			cs.m_sstyle.Size = m_sstyle.Size;
			cs.m_fitType = m_fitType;
			cs.m_label = m_label;
			cs.m_legendEntry = m_legendEntry;
			cs.m_offset = m_offset;
			cs.m_seriesDisplay = m_seriesDisplay;
			return cs;
		}

		/// <summary>
		/// Gets or sets whether the x values of
		/// this series are automatically set
		/// to its index value when added to
		/// a ChartDataSeriesCollection
		/// </summary>
		[LocalizedDescription("Gets or sets whether the X values of the series are automatically set to their index value")]
		[DefaultValue(false)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool AutoEnumerate
		{
			get{ return m_enumerated; }
			set{
				if(m_enumerated != value)
				{
					m_enumerated = value;
					NotifyChanges();
				}
			}
		}

        /// <summary>
        /// Creates the type editor form
        /// </summary>
        internal Form CreateEditorForm() {
			Chart2dDataEditor cdata = new Chart2dDataEditor();
			Chart2dDataTypeEditor.InitializeSeriesEditor(this, cdata);
			return cdata;
		}

		/// <summary>
		/// Called when the type editor form is closed,
        /// presumably after editing
		/// </summary>
        internal void EditorModify(Form frm)
		{
			Chart2dDataEditor cdata = frm as Chart2dDataEditor;
			if(cdata != null)
				Chart2dDataTypeEditor.CommitSeriesEdit(this, cdata);
			// This requires the series to belong to a ChartData inside a group, because _group is
			// dereferenced without a check.
			C1Chart chart = _group._chart;
			if(chart != null && chart.wizard != null)
				chart.wizard.changed = true;
		}

	}
#endregion

    // ********************************************
    //	 DataSeriesCollection object
    // ********************************************
    #region ChartDataSeriesCollection
	[Editor(typeof(ChartDataSeriesCollection.Editor), typeof(UITypeEditor))]

    /// <summary>
    /// ChartSeriesCollection is a collection of <see cref="ChartDataSeries">ChartDataSeries</see>
    /// </summary>
    public class ChartDataSeriesCollection : System.Collections.CollectionBase
	{
		#region local variables

			ChartData _parent = null;

		#endregion

		/// <summary>
		/// Constructor.
		/// </summary>
		public ChartDataSeriesCollection()
		{
			_parent = null;
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="parent">The parent ChartData object</param>
		public ChartDataSeriesCollection(ChartData parent)
		{
			_parent = parent;
		}

        /// <summary>
        /// Gets the parent ChartData of this object
        /// </summary>
        internal ChartData ChartData
		{
			get{return _parent;}
			set{_parent = value;}
		}

		/// <summary>
		/// Gets the specified ChartDataSeries from the collection by numeric index
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the specified ChartDataSeries from the collection by numeric index")]
		public ChartDataSeries this[int index] { get { return (ChartDataSeries)InnerList[index]; } }

		internal void NotifyParentChanged()
		{
			if(_parent != null)
                _parent.NotifyChanges();
		}

		internal static int PickSymbolShapeIndex(Type t, int i)
		{
			Array arr = Enum.GetValues(t);
			int d = arr.Length;
			// The result lies in 1..d-1, so the enum value at position 0 is never picked, and the
			// choice wraps around. For example, with d = 5, i = 0 gives 1, i = 3 gives 4 and i = 4
			// gives 1. An enum with only one value would divide by zero here.
			int r = (i%(d-1))+1;
			return r;
		}
		// Non-sequential for symbols.
		internal static Color GetPaletteColor(int m)
		{
			Color color = Color.Black; // just in case
			// Move up by 14 - for blues and greens.
			m = (m+14)%140 +1;
			Type type = color.GetType();
			PropertyInfo[] info = type.GetProperties();
			// With fewer than 141 properties, the index could run past the array, so a fixed Blue
			// is used instead.
			if(info.Length < 141)
				color = Color.Blue;
			else
				color = (Color)info[m].GetValue(null,null);
			return color;
		}

		/// <summary>
		/// Removes the object from the collection
		/// </summary>
		/// <param name="s"></param>
		public void Remove(ChartDataSeries s)
		{
			// InnerList bypasses OnRemoveComplete, so the parent is notified explicitly.
			InnerList.Remove(s);
			NotifyParentChanged();
		}
		
		/// <summary>
		/// Removes all the series in the collection
		/// </summary>
		public void RemoveAll()
		{
			// RemoveRange on InnerList skips the removal callbacks, so the parent is notified once
			// at the end.
			InnerList.RemoveRange(0, Count);
			NotifyParentChanged();
		}

		private void _init(object v)
		{
			ChartDataSeries series = (ChartDataSeries)v;
			// This requires a non-null parent ChartData whose ParentChart is set. Both are used
			// here and below without checks.
			int lcIndex = _parent.GetChartSize(); // get a linestyle and symbolstyle
			// A series that already belongs to a ChartData keeps that parent.
			if(series._parent == null)
				series._parent = _parent; // must init if not done already
			if(series.Label.Length==0)
			{
				int gr = _parent.ParentChart.ChartGroups._NextModIndex();
				// The label is written to the field directly, so no change event is raised. This
				// happens only when the label is empty, so a series re-added later keeps its name.
				series.m_label = "series "+gr;  // Do this in case all label's are empty.
			}
			
			if(!series.SymbolStyle.IsShapeSet){
				series.SymbolStyle.ShapeValue = (SymbolShapeEnum)PickSymbolShapeIndex(series.SymbolStyle.Shape.GetType(),lcIndex);
				series.SymbolStyle.IsShapeSet = true;
			}
			bool cs = series.LineStyle.ColorAssigned && series.SymbolStyle.IsColorSet;
			if(!cs){
				Color back = _parent.ParentChart.InternalChartArea.PlotArea.Style.BackColor;
				Color front = _parent.ParentChart.chartLegend.Style.BackColor;
				// These flags are captured before the loop, so colors the user assigned are never
				// replaced or tested against the back colors.
				bool lineAuto = !series.LineStyle.ColorAssigned, symAuto = !series.SymbolStyle.IsColorSet;
 				// This loop repeats until no automatic color equals the plot-area or legend back
 				// color. Each retry takes a new index from GetChartSize, so if that call kept
 				// returning a clashing index, the loop would never end.
 				while(!cs){
					if(lineAuto){
						// The line color is taken 7 palette steps after the symbol color, so the
						// two differ for the same index.
						series.LineStyle.Color = GetPaletteColor(lcIndex+7);
						series.LineStyle.ColorAssigned = true;
					}
					if(symAuto){
						series.SymbolStyle.Color = GetPaletteColor(lcIndex);
						series.SymbolStyle.IsColorSet = true;
					}
					bool back1 = lineAuto && (series.LineStyle.Color.Equals(back)
						|| series.LineStyle.Color.Equals(front));
					bool back2 = symAuto && (series.SymbolStyle.Color.Equals(back)
						|| series.SymbolStyle.Color.Equals(front));

					if(back1 || back2)
						lcIndex = _parent.GetChartSize(); // get a linestyle
					else{
						cs = true;
						series.LineStyle.ColorAssigned = true;
						series.SymbolStyle.IsColorSet = true;
					}
				}
            }
        }

		/// <summary>
		/// Adds a ChartDataSeries to the collection
		/// </summary>
		/// <param name="Series">The series to add</param>
		public int Add(ChartDataSeries Series)
		{
			_init(Series);
			// InnerList bypasses OnInsert, so _init runs exactly once for this series.
			int currentIndex = InnerList.Add(Series);
			NotifyParentChanged();
			return currentIndex;
		}

		/// <summary>
		/// Inserts a series into the collection at a specified index
		/// </summary>
		/// <param name="index">The index at which to insert</param>
		/// <param name="Series">The ChartDataSeries to insert</param>
		public void Insert(int index, ChartDataSeries Series)
		{
			_init(Series);
			// InnerList bypasses OnInsert, which is why _init is called explicitly above.
			InnerList.Insert(index, Series);
		}

		/// <summary>
		/// Adds a new ChartDataSeries object to the collection
		/// </summary>
		/// <returns>The new ChartDataSeries object</returns>
		public ChartDataSeries AddNewSeries()
		{
			ChartDataSeries col = new ChartDataSeries();
			Add(col);
			return col;
		}

		/// <summary>
		/// Inserts a new ChartDataSeries object into the collection at the specified index
		/// </summary>
		/// <param name="index">The index at which to place the series</param>
		/// <returns>The new ChartDataSeries object</returns>
		public ChartDataSeries InsertNewSeries(int index)
		{
			ChartDataSeries col = new ChartDataSeries();
			Insert(index, col);
			return col;
		}

		/// <summary>
		/// Called when a series is about to be inserted into the collection
		/// </summary>
		/// <param name="index">The index at which the insertion will occur</param>
		/// <param name="value">The object to be inserted</param>
		protected override void OnInsert(int index, object value) 
		{
			// This runs only for inserts made through the IList interface. Add and Insert use
			// InnerList and call _init themselves.
			_init(value);
			base.OnInsert(index, value);
		}

		/// <summary>
		/// Called when a series is about to be removed from the collection
		/// </summary>
		/// <param name="index">The index at which the removal will occur</param>
		/// <param name="value">The object to be removed</param>
        protected override void OnRemoveComplete(int index, object value) 
		{
			// This runs only for removals made through the IList interface or RemoveAt. Remove and
			// RemoveAll notify the parent themselves.
			base.OnRemoveComplete(index, value);
			NotifyParentChanged();
		}

		internal string[] GetLabels()
		{
			int ct = Count;
			// An empty collection gives an empty array.
			string[] sa = (string[])Array.CreateInstance(typeof(string), ct);
			for (int i = 0; i < ct; i++) 
				sa[i] = this[i].Label;
			return sa;
		}
	
		internal int IndexOfSeries(ChartDataSeries ser)
		{
			return InnerList.IndexOf(ser);
		}

		// Returns count of non-excluded series, or number of series that are showing.
		internal int VisibleCount
		{
			get
			{
				int count = 0;
				foreach(ChartDataSeries cs in this)
					if(cs.Display != SeriesDisplayEnum.Exclude)
						count++;
				return count;
			}
		}

		public class Editor : c1CollectionEditor
		{
			ChartDataSeries[] _series = null;
			public Editor(Type type) : base(type)
			{
				
			}

			protected override void OnEditObjectChanged(object value)
			{
				// Any edit of the collection in the designer makes the parent ChartData refresh.
				if(value != null && value is ChartDataSeriesCollection)
				{
					ChartDataSeriesCollection col = (ChartDataSeriesCollection)value;
					col.NotifyParentChanged();
				}
			}

			protected override object CreateInstance(Type type)
			{
				if(type.Equals(typeof(ChartDataSeries))
					&& m_value != null)
				{
					ChartDataSeriesCollection col = (ChartDataSeriesCollection)m_value;
					// The new series goes into the collection at once, before the editor commits.
					// Cancel undoes this by restoring the snapshot.
					return col.AddNewSeries();
				}
				return base.CreateInstance (type);
			}

			public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
			{
				_series = null;
				if(value is ChartDataSeriesCollection)
				{
					ChartDataSeriesCollection col = (ChartDataSeriesCollection)value;
					m_chart = col.ChartData.ParentChart;
					// This snapshot of the current series lets Cancel put the collection back as
					// it was.
					_series = new ChartDataSeries[col.Count];
					for(int i=0; i < col.Count; i++)
						_series[i] = col[i];
				}
				return base.EditValue (context, provider, value);
			}

			protected override void OnCancelButtonClick(object sender, EventArgs e)
			{
				if(m_value is ChartDataSeriesCollection)
				{
					ChartDataSeriesCollection col = (ChartDataSeriesCollection)m_value;
					if(_series != null)
					{
						// Series restored here already carry a label, a shape and both colors, so
						// _init in Add leaves their look unchanged.
						col.Clear();
						for(int i=0; i < _series.Length; i++)
							col.Add(_series[i]);
						_series = null;
					}
				}
			}
		}
		
		
	}
#endregion

    // ********************************************
    //	 ChartDataEventArgs object
    // ********************************************
    #region ChartDataEventArgs
    /// <summary>
    /// This class is used as args for ChartData events
    /// </summary>
    public class ChartDataEventArgs : EventArgs
	{
		/// <summary>
		/// Creates a new instance.
		/// </summary>
		public ChartDataEventArgs() {}
	}
#endregion
}
