using System;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using C1.Win.C1ChartBase;
using C1.Util.Localization;
using System.Windows.Forms;

namespace C1.Win.C1Chart
{
    #region class - PointStyleSelectEventArgs
    /// <summary>
    /// Represents event arguments when a PointStyle needs to decide 
    /// to apply its styles based on a user defined algorithm.
    /// </summary>
    public class PointStyleSelectEventArgs : EventArgs
    {
        /// <summary>
        /// Plain indices passed back to the handler; Selected is the only value the handler can
        /// change.
        /// </summary>
        private int _si;
        private int _pi;
        private bool _selected = false;

        internal PointStyleSelectEventArgs(int si, int pi)
        {
            _si = si;
            _pi = pi;
        }

        /// <summary>
        /// Gets the index of the data series being checked to 
        /// see if the PointStyle applies to it.
        /// </summary>
        public int SeriesIndex
        {
            get
            {
                return _si;
            }
        }

        /// <summary>
        /// Gets the index of the data point being checked to
        /// see if the PointStyle applies to it.
        /// </summary>
        public int PointIndex
        {
            get
            {
                return _pi;
            }
        }

        /// <summary>
        /// Whether or not the PointStyle should be applied to the data 
        /// point being referenced by the SeriesIndex and PointIndex by
        /// default.   Unless overridden in an event handler, this value
        /// is set to false.
        /// </summary>
        public bool Selected
        {
            get
            {
                return _selected;
            }
            set
            {
                _selected = value;
            }
        }
    }
    #endregion

    #region class - PointStyle
    /// <summary>
    /// Represents specialized style settings for 
    /// individual data points
    /// </summary>
    public class PointStyle : iNotifyChanges, ILegendEntry
    {
        #region fields

        private ChartSymbolStyle _sstyle = new ChartSymbolStyle();
        private ChartLineStyle _lstyle = new ChartLineStyle();
        private int _si = 0;
        private int _pi = 0;
        private int _offset = 0;
        private PointStylesCollection _pscoll;
        private PointStyleSelectionEnum _selection =
            PointStyleSelectionEnum.Index;
        private string _text = "";
        private bool _legendEntry = false;

        #endregion

        #region events

        /// <summary>
        /// Provides a way to dynamically decide how the PointStyle should 
        /// be applied to the data series.  The e.Selected property should
        /// be set to true in arguments passed to the event if the PointStyle
        /// is intended to be applied to the data point specified in the 
        /// arguments.
        /// </summary>
        event PointStyleSelectEventHandler _select;

        #endregion

        #region ctors
        /// <summary>
        /// Initializes a new instance of the PointStyle class.
        /// </summary>
        public PointStyle()
        {
            Init();
        }

        /// <summary>
        /// Initializes a new instance of the PointStyle class.
        /// </summary>
        /// <param name="seriesIndex">The index of the associated data series.</param>
        /// <param name="pointIndex">The index of the associated data point.</param>
        public PointStyle(int seriesIndex, int pointIndex)
        {
            // Init runs before the indices are assigned; no notification is needed because the
            // style has no collection yet.
            Init();

            this._si = seriesIndex;
            this._pi = pointIndex;
        }
        #endregion

        #region private internal properties

        internal PointStylesCollection PointStyles
		{
			get
			{
				return _pscoll;
			}
			set
			{
				_pscoll = value;
			}
		}
        #endregion

        #region private internal methods

        /// <summary>
        /// Raised only for styles whose Selection is Custom. The handler must set e.Selected to
        /// true, because it starts as false and an unhandled event selects nothing.
        /// </summary>
        internal void OnSelect(PointStyleSelectEventArgs e)
        {
            if (_select != null)
            {
                _select(this, e);
            }
        }
        #endregion

        #region private methods

        /// <summary>
        /// Gives new styles visible defaults and routes edits of the nested symbol and line styles
        /// back through NotifyChanges.
        /// </summary>
        private void Init()
        {
            _sstyle.Color = SystemColors.ControlText;
            _sstyle.Shape = SymbolShapeEnum.Dot;
            _sstyle.SetNotifier(this);
            _lstyle.Color = SystemColors.ControlText;
            _lstyle.SetNotifier(this);
        }
        #endregion

        #region public properties

        /// <summary>
        /// Occurs when the PointStyle is about to be applied to a data 
        /// point.   This event provides the ability to dynamically 
        /// apply the PointStyle to a certain data point when evaluated
        /// by a user defined algorithm.
        /// </summary>
        public event PointStyleSelectEventHandler Select
        {
            // Attaching or detaching a handler changes which points a Custom style selects, so the
            // chart is told to refresh.
            add
            {
                _select += value;
                NotifyChanges();
            }
            remove
            {
                _select -= value;
                NotifyChanges();
            }
        }


        /// <summary>
        /// Gets or sets the index of data series associated with the point style.
        /// </summary>
        /// <remarks>
        /// The value of SeriesIndex must be a zero-based index 
        /// corresponding to the DataSeries objects in the associated Chart
        /// DataSeriesCollection.
        /// </remarks>
        [LocalizedDescription("Gets or sets the index of data series associated with the point style.")]
        [DefaultValue(0)]
        [TypeConverter(typeof(C1.Win.C1Chart.SeriesIndexConverter))]
        public int SeriesIndex
        {
            get
            {
                return _si;
            }
            set
            {
                // Setters notify only on an actual change, so assigning the same value does not
                // trigger a refresh.
                if (_si != value)
                {
                    _si = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Needs the style to be in a collection whose Data is set.
        /// </summary>
        internal int SeriesIndexCount
        {
            get
            {
                return PointStyles.Data.SeriesList.Count;
            }
        }

        /// <summary>
        /// Gets or sets the index of data point associated with the point style.
        /// </summary>
        /// <remarks>
        /// The value of PointIndex must be a zero-based index 
        /// corresponding to the values in the DataSeries.
        /// </remarks>
        [LocalizedDescription("Gets or sets the index of data point associated with the point style.")]
        [DefaultValue(0)]
        [TypeConverter(typeof(C1.Win.C1Chart.SeriesIndexConverter))]
        public int PointIndex
        {
            get
            {
                return _pi;
            }
            set
            {
                if (_pi != value)
                {
                    _pi = value;
                    NotifyChanges();
                }
            }
        }
        /// <summary>
        /// Returns 0 when SeriesIndex does not name an existing series.
        /// </summary>
        internal int PointIndexCount
        {
            get
            {
                ChartDataSeriesCollection dc = PointStyles.Data.SeriesList;
                if (SeriesIndex >= 0
                    && SeriesIndex < dc.Count)
                {
                    return dc[SeriesIndex].Length;
                }
                return 0;
            }
        }

        /// <summary>
        /// Gets or sets the symbol style.
        /// </summary>
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("Gets or sets the symbol style.")]
        public ChartSymbolStyle SymbolStyle
        {
            get
            {
                return _sstyle;
            }
            set
            {
                // A replacement style object must be re-bound to this PointStyle, or edits made to
                // it later would not reach the chart.
                if (_sstyle != value)
                {
                    _sstyle = value;
                    if (_sstyle != null)
                    {
                        _sstyle.SetNotifier(this);
                    }
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the line style.
        /// </summary>
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("Gets or sets the line style.")]
        public ChartLineStyle LineStyle
        {
            get
            {
                return _lstyle;
            }
            set
            {
                if (_lstyle != value)
                {
                    _lstyle = value;
                    if (_lstyle != null)
                    {
                        _lstyle.SetNotifier(this);
                    }
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the offset for appropriate charts.
        /// </summary>
        [DefaultValue(0)]
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("Gets or sets the offset for appropriate charts.")]
        public int Offset
        {
            get
            {
                return _offset;
            }
            set
            {
                if (_offset != value)
                {
                    _offset = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the selection method for the point style.
        /// </summary>
        [DefaultValue(PointStyleSelectionEnum.Index)]
        [LocalizedDescription("Gets or sets the selection method for the point style.")]
        public PointStyleSelectionEnum Selection
        {
            get
            {
                return _selection;
            }
            set
            {
                if (_selection != value)
                {
                    _selection = value;
                    NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the point style appears in the legend.
        /// </summary>
        [LocalizedDescription("Gets or sets whether the point style appears in the legend.")]
        [DefaultValue(false)]
        [LocalizedCategory("Appearance")]
        public bool LegendEntry
        {
            get
            {
                return this._legendEntry;
            }
            set
            {
                if (this._legendEntry != value)
                {
                    this._legendEntry = value;
                    this.NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Gets or sets the point style label.
        /// </summary>
        [LocalizedCategory("Appearance")]
        [LocalizedDescription("Gets or sets the point style label.")]
        [DefaultValue("")]
        public string Label
        {
            get
            {
                return _text;
            }
            set
            {
                if (_text != value)
                {
                    _text = value;
                    NotifyChanges();
                }
            }
        }
        #endregion

        #region public methods
        /// <summary>
        /// Causes the PointStylesCollection to be refreshed. This is necessary 
        /// if the SeriesIndex or PointIndex of the PointStyle need to be changed.
        /// If either the SeriesIndex or PointIndex is not valid, the change will 
        /// be disregared and the previous value will be used. 
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Advanced)]
        [Browsable(false)]
        public void NotifyChanges()
        {
            if (_pscoll != null)
            {
                _pscoll.NotifyOwner();
            }
        }
        #endregion

        #region internal methods
        internal void DrawSymbol(Graphics g, PointF pt)
        {
            C1.Win.C1ChartBase.SymbolRenderer ch1 = new C1.Win.C1ChartBase.SymbolRenderer((C1.Win.C1ChartBase.SymbolShapeEnum)_sstyle.Shape, _sstyle.Color, _sstyle.Size, null);
            // An outline is drawn only when an outline color is set; otherwise the renderer keeps
            // its own outline settings.
            if (!_sstyle.OutlineColor.IsEmpty)
            {
                ch1.OutlineColor = _sstyle.OutlineColor;
                ch1.OutlineWidth = _sstyle.OutlineWidth;
            }
            ch1.Draw(g, pt);
            // The renderer is created per call, so its resources are released right after drawing.
            ch1.ReleaseResources();
        }

        /// <summary>
        /// Null when SeriesIndex is outside the series list.
        /// </summary>
        internal ChartDataSeries DataSeries
        {
            get
            {
                if (SeriesIndex >= 0
                    && SeriesIndex < PointStyles.Data.SeriesList.Count)
                {
                    return PointStyles.Data[SeriesIndex];
                }
                return null;
            }
        }
        #endregion
    }
    #endregion

    #region class - PointStylesCollection
    /// <summary>
    /// Contains a collection of point styles.
    /// </summary>
    [Editor(typeof(PointStylesCollectionEditor), typeof(System.Drawing.Design.UITypeEditor))]
    public class PointStylesCollection : CollectionBase
    {
        private ChartData m_data;
        internal ChartData Data
		{
			get
			{
				return m_data;
			}
			set
			{
				m_data = value;
			}
		}

        private bool _notifyEnabled = true;

        #region ctors
        /// <summary>
        /// Initializes a new instance of the PointStylesCollection class.
        /// </summary>
        public PointStylesCollection() { }
        #endregion

        /// <summary>
        /// Gets the specified PointStyle from the collection by numeric index.
        /// </summary>
        [LocalizedDescription("Gets the specified PointStyle from the collection by numeric index.")]
        public PointStyle this[int i]
        {
            get
            {
                return (PointStyle)this.List[i];
            }
        }

        /// <summary>
        /// Adds the specified PointStyle to the collection.
        /// </summary>
        /// <param name="ps">The PointStyle to add.</param>
        public int Add(PointStyle ps)
        {
            return this.List.Add(ps);
        }

        /// <summary>
        /// Creates a new PointStyle and adds it to the collection.
        /// </summary>
        /// <returns>The PointStyle added to the collection.</returns>
        public PointStyle AddNewPointStyle()
        {
            PointStyle ps = new PointStyle();
            this.List.Add(ps);
            return ps;
        }

        /// <summary>
        /// Inserts the specified PointStyle into the collection
        /// at the specified numeric index.
        /// </summary>
        /// <param name="index">The index at which to insert the PointStyle.</param>
        /// <param name="ps">The PointStyle to insert.</param>
        public void Insert(int index, PointStyle ps)
        {
            this.List.Insert(index, ps);
        }

        /// <summary>
        /// Removes the specified PointStyle from the collection.
        /// </summary>
        /// <param name="ps">The PointStyle to remove.</param>
        public void Remove(PointStyle ps)
        {
            this.List.Remove(ps);
        }

        /// <summary>
        /// Returns whether or not the collection contains the specified PointStyle.
        /// </summary>
        /// <param name="ps">The PointStyle to look for.</param>
        /// <returns>True if the PointStyle is found in the collection.</returns>
        public bool Contains(PointStyle ps)
        {
            return this.List.Contains(ps);
        }

        /// <summary>
        /// Copies all the elements of the current one-dimensional array to the specified 
        /// one-dimensional array starting at the specified destination array index.
        /// </summary>
        /// <param name="array">The one-dimensional Array that is the destination of 
        /// the PointStyle objects copied from PointStylesCollection.</param>
        /// <param name="index">The zero-based index in array at which copying begins.</param>
        public void CopyTo(PointStyle[] array, int index)
        {
            this.List.CopyTo(array, index);
        }

        /// <summary>
        /// Returns the zero-based index of the first occurrence of the specified 
        /// PointStyle in the collection.
        /// </summary>
        /// <param name="ps">The PointStyle to search for.</param>
        /// <returns></returns>
        public int IndexOf(PointStyle ps)
        {
            return this.List.IndexOf(ps);
        }

        protected override void OnInsert(int index, object value)
        {
            // The back-reference is set before the base call and the notify, so the style can
            // report its own later changes to this collection.
            PointStyle a1 = value as PointStyle;
            if (a1 != null)
            {
                a1.PointStyles = this;
            }
            base.OnInsert(index, value);
            NotifyOwner();
        }

        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            NotifyOwner();
        }

        protected override void OnRemoveComplete(int index, object value)
        {
            base.OnRemoveComplete(index, value);
            NotifyOwner();
        }

		/// <summary>
		/// Forwards to the ChartData only when data is attached and notification is not muted by
		/// FindPointStyle.
		/// </summary>
		internal void NotifyOwner()
		{
			if (m_data != null && _notifyEnabled)
			{
				m_data.NotifyChanges();
			}
		}
        /// X,Y -> SeriesIndex, PointIndex
        internal PointStyle FindPointStyle(int a, int b)
        {
            // Re-enabled on every call, so notification is restored even if a Select handler threw
            // during an earlier call and left it off.
            _notifyEnabled = true;
            if (this.Count > 0)
            {
                // Returns null for a negative series index, or one past the last series when data
                // is attached. The point index is not range-checked here; Index and Custom styles
                // see it unchanged.
                if (a < 0
                    || (m_data != null && a >= m_data.SeriesList.Count))
                {
                    return null;
                }
                // Styles are tested in collection order and the first match wins, so earlier
                // entries take precedence over later ones that would also match.
                for (int i = 0; i < this.Count; i++)
                {
                    PointStyle ps = this[i];
                    PointStyleSelectionEnum x = ps.Selection;
                    switch (x)
                    {
                        case PointStyleSelectionEnum.Custom:
                            {
                                PointStyleSelectEventArgs vs = new PointStyleSelectEventArgs(a, b);
                                // Handlers may change chart settings while deciding; notification
                                // is muted so those changes do not make the owning ChartData
                                // refresh in the middle of the lookup.
                                _notifyEnabled = false;
                                ps.OnSelect(vs);
                                _notifyEnabled = true;
                                if (vs.Selected == true)
                                {
                                    return ps;
                                }
                                break;
                            }
                        case PointStyleSelectionEnum.Index:
                            {
                                if (ps.SeriesIndex == a
                                    && ps.PointIndex == b)
                                {
                                    return ps;
                                }
                                break;
                            }
                        // Data-wide extremes match a point in any series whose value equals the
                        // chart-wide maximum or minimum, regardless of the style's SeriesIndex.
                        case PointStyleSelectionEnum.DataMaxX:
                            {
                                if (MatchesValue(a, b, m_data.MaxX, 0)) return ps;
                                break;
                            }
                        case PointStyleSelectionEnum.DataMinX:
                            {
                                if (MatchesValue(a, b, m_data.MinX, 0)) return ps;
                                break;
                            }
                        case PointStyleSelectionEnum.DataMaxY:
                            {
                                if (MatchesValue(a, b, m_data.MaxY, 1)) return ps;
                                break;
                            }
                        case PointStyleSelectionEnum.DataMinY:
                            {
                                if (MatchesValue(a, b, m_data.MinY, 1)) return ps;
                                break;
                           }
                        // Series extremes apply only to the series named by the style, and compare
                        // against that series' own maximum or minimum.
                        case PointStyleSelectionEnum.SeriesMaxX:
                            {
                                if (a == ps.SeriesIndex
                                    && MatchesValue(a, b, m_data[a].MaxX, 0)) return ps;
                                break;
                            }
                        case PointStyleSelectionEnum.SeriesMinX:
                            {
                                if (a == ps.SeriesIndex
                                    && MatchesValue(a, b, m_data[a].MinX, 0)) return ps;
                                break;
                            }
                        case PointStyleSelectionEnum.SeriesMaxY:
                            {
                                if (a == ps.SeriesIndex
                                    && MatchesValue(a, b, m_data[a].MaxY, 1)) return ps;
                                break;
                            }
                        case PointStyleSelectionEnum.SeriesMinY:
                            {
                                if (a == ps.SeriesIndex
                                    && MatchesValue(a, b, m_data[a].MinY, 1)) return ps;
                                break;
                            }
                    }
                }
            }
            return null;
        }

        /// X,Y -> SeriesIndex, PointIndex
        internal bool MatchesValue(int a, int b, double c, int d)
        {
            ChartDataSeries series = m_data[a];
            // The bound is taken from X for both the X and Y comparisons.
            if (b >= 0
                && b < series.X.Count)
            {
                double val = Convert.ToDouble(((d == 0) ? series.X[b] : series.Y[b]));
                if (val == c) return true;
            }
            return false;
        }

        /// <summary>
        /// Starts at 0, so an empty collection or one with only negative offsets yields 0. For
        /// offsets 2, 5 and -1 it yields 5.
        /// </summary>
        internal int GetMaxOffset()
        {
            int offset = 0;
            for (int i = 0; i < this.Count; i++)
            {
                PointStyle ps = this[i];
                if (ps.Offset > offset)
                {
                    offset = ps.Offset;
                }
            }
            return offset;
        }
    }
    #endregion

    #region class - c1ChartUITypeEditor
    internal class PointStylesCollectionEditor : c1CollectionEditor
    {
        private PointStyle[] pstyles = null;

        public PointStylesCollectionEditor()
            : base(typeof(PointStylesCollection))
        {
        }

        /// <summary>
        /// Removes the style from the live collection immediately, so the chart reflects it while
        /// the editor is open; returning true lets the editor also drop it from its list.
        /// </summary>
        protected override bool CanRemoveInstance(object instance)
        {
            if (m_value is PointStylesCollection && instance is PointStyle)
            {
                PointStylesCollection coll = (PointStylesCollection)m_value;
                PointStyle ps = (PointStyle)instance;
                coll.Remove(ps);
            }
            return true;
        }

        /// <summary>
        /// New PointStyle instances go straight into the live collection, which also sets their
        /// back-reference through OnInsert.
        /// </summary>
        protected override object CreateInstance(Type type)
        {
            if (m_value != null)
            {
                PointStylesCollection coll = (PointStylesCollection)m_value;
                if (type.Equals(typeof(PointStyle)))
                {
                    PointStyle ps = new PointStyle();
                    coll.Add(ps);
                    return ps;
                }
            }
            return base.CreateInstance(type);
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // Cleared first so a Cancel for a value that is not a PointStylesCollection cannot
            // restore an older snapshot.
            pstyles = null;
            if (value is PointStylesCollection)
            {
                PointStylesCollection psc = (PointStylesCollection)value;
                // Requires the collection's Data to be set; the chart is taken from it for the
                // editor.
                m_chart = psc.Data.ParentChart;
                // Snapshot of membership and order, taken before editing, used by Cancel to undo
                // adds and removes made directly on the live collection.
                pstyles = new PointStyle[psc.Count];
                psc.CopyTo(pstyles, 0);
            }
            return base.EditValue(context, provider, value);
        }

        protected override void OnEditObjectChanged(object value)
        {
            // Refreshes the chart whenever the editor reports an edit.
            if (value != null && value is PointStylesCollection)
            {
                PointStylesCollection psc = (PointStylesCollection)value;
                psc.NotifyOwner();
            }
        }

        protected override void OnCancelButtonClick(object sender, EventArgs e)
        {
            if (m_value != null && m_value is PointStylesCollection)
            {
                PointStylesCollection psc = (PointStylesCollection)m_value;
                if (pstyles != null)
                {
                    // Clear and each Add notify the owner, and Add re-sets the back-reference on
                    // every restored style. The snapshot is dropped so it is applied only once.
                    psc.Clear();
                    for (int i = 0; i < pstyles.Length; i++) psc.Add(pstyles[i]);
                    pstyles = null;
                }
            }
        }
    }
    #endregion
}
