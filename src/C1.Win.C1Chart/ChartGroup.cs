using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Xml;
using System.Xml.Serialization;
using System.ComponentModel.Design.Serialization;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// The ChartGroup object of the C1Chart control encapsulates a group of charted lines or areas that visually share the same axes.
    /// </summary>
    [TypeConverter(typeof(ChartGroupTypeConverter))]
    public class ChartGroup
    {
        #region private fields
		
        /// <summary>
        /// Owning ChartGroups. It is null only for a group made with the parameterless constructor,
        /// and then _chart is null and NotifyChanges only stores changes.
        /// </summary>
        private ChartGroups m_groups = null;

        private ChartData m_data = null;
        private string m_name = "";
        private Pie m_pie = null;
        private Bar m_bar = null;
        private HiLoData m_hiLoData = null;
        private Bubble m_bubble = null;
        private Polar m_polar = null;
        private Radar m_radar = null;
        private Gantt m_gantt = null;
        private bool m_use3d = true;
        private bool m_visible = true;
        private bool m_legendReversed = false;
        private bool m_is100percent = false;
        /// <summary>
        /// Reached through _plotCache. While it is null, every coordinate conversion below returns
        /// false with marker outputs. ChartGroups.ClearPlotCaches sets it back to null for all
        /// groups.
        /// </summary>
        internal iPlotCache m_plotCache = null;
        protected Chart2DTypeEnum m_chartType = Chart2DTypeEnum.XYPlot;
        #endregion
        #region Constructors
		
        /// <summary>
        /// Leaves every sub-object null, including m_data. fromOther copes with this: it creates
        /// ChartData when missing and takes only the sub-objects the source actually has.
        /// </summary>
        internal ChartGroup()
        {
        }

        /// <summary>
        /// Creates a new ChartGroup object and set its owner to <paramref name="groups" />.
        /// </summary>
        /// <param name="groups">The parent ChartGroups collection.</param>
        /// <param name="name">New group's Name.</param>
        public ChartGroup(ChartGroups groups, string name)
        {
            m_groups = groups;
            // Every sub-object is built with this group as its owner. ChartData comes first so it
            // exists before the type-specific objects.
            m_data = new ChartData(this);
            m_name = name;
            m_pie = new Pie(this);
            m_bar = new Bar(this);
            m_hiLoData = new HiLoData(this);
            m_bubble = new Bubble(this);
            m_polar = new Polar(this);
            m_radar = new Radar(this);
            m_gantt = new Gantt(this);
        }
        #endregion
        #region Properties&methods related to serialization.

        /// <summary>
        /// Copies settings from another group into this one. m_groups and m_plotCache are kept.
        /// Sub-objects are not rebuilt: each is passed through SetGroup with this group and cast
        /// back to its own type.
        /// </summary>
        internal void fromOther(ChartGroup other)
        {
            m_name = other.m_name;
            m_outline = other.m_outline;
            m_stacked = other.m_stacked;
            m_chartType = other.m_chartType;
            m_is100percent = other.m_is100percent;
            // A null sub-object in the source leaves this group's current one in place, so partial
            // sources do not clear existing settings.
            if (other.m_pie != null)
            {
                m_pie = (Pie)other.m_pie.SetGroup(this);
            }
            if (other.m_bar != null)
            {
                m_bar = (Bar)other.m_bar.SetGroup(this);
            }
            if (other.m_hiLoData != null)
            {
                m_hiLoData = (HiLoData)other.m_hiLoData.SetGroup(this);
            }
            if (other.m_bubble != null)
            {
                m_bubble = (Bubble)other.m_bubble.SetGroup(this);
            }
            if (other.m_polar != null)
            {
                m_polar = (Polar)other.m_polar.SetGroup(this);
            }
            if (other.m_radar != null)
            {
                m_radar = (Radar)other.m_radar.SetGroup(this);
            }
            if (other.m_gantt != null)
            {
                m_gantt = (Gantt)other.m_gantt.SetGroup(this);
            }
            // A group from the parameterless constructor has no ChartData yet. It has to exist
            // before the pending serializer below is pointed at it.
            if (m_data == null)
                m_data = new ChartData(this);
            // update data serializer if found
            if (other.m_cds != null)
            {
                other.m_cds.SetChartData(m_data);
                other.m_cds = null;
            }
            m_use3d = other.m_use3d;
            m_visible = other.m_visible;
            m_legendReversed = other.m_legendReversed;
        }

        internal ChartDataSerializer m_cds = null;
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        internal ChartDataSerializer DataSerializer
        {
            // Every read discards any pending serializer and builds a fresh one over the current
            // data, or returns null when there is no data. The setter only stores the value, and
            // fromOther later applies it.
            get
            {
                if (m_cds != null)
                    m_cds = null;
                if (m_data != null)
                    m_cds = new ChartDataSerializer(m_data);

                return m_cds;
            }
            set { m_cds = value; }
        }

        internal void NotifyChanges()
        {
            // Both checks are needed: _chart is null when there is no owner or the owner has no
            // chart attached. In those cases the change is only stored and nothing is redrawn.
            if (m_groups != null && _chart != null)
            {
                _chart.IsDirty = true;
                _chart.Invalidate();
            }
        }

        internal C1Chart _chart
        {
            get
            {
                if (null == m_groups)
                    return null;
                return m_groups.Chart;
            }
        }

        internal void _setDefaultData()
        {
            this.ChartData.AddSampleSeries();
        }

        /// <summary>
        /// True only when the group has at least one series or function and its type is drawn
        /// against axes. An empty group reports false whatever its type; Pie and other unlisted
        /// types always report false.
        /// </summary>
        internal bool isAxisType
        {
            get
            {
                bool retVal = false;
                if (this.ChartData.SeriesList.Count > 0 || this.ChartData.FunctionsList.Count > 0)
                {
                    switch (m_chartType)
                    {
                        case Chart2DTypeEnum.XYPlot:
                        case Chart2DTypeEnum.Bar:
                        case Chart2DTypeEnum.Area:
                        case Chart2DTypeEnum.Polar:
                        case Chart2DTypeEnum.Radar:
                        case Chart2DTypeEnum.Bubble:
                        case Chart2DTypeEnum.HiLo:
                        case Chart2DTypeEnum.HiLoOpenClose:
                        case Chart2DTypeEnum.Candle:
                        case Chart2DTypeEnum.Gantt:
                            retVal = true;
                            break;
                    }
                }
                return retVal;
            }
        }

        internal void RefreshData()
        {
            // Only the X, Y and Y2 axes of the core area are recalculated. Without an attached
            // chart nothing happens.
            if (null != this._chart)
            {
                AxisChartArea ca = _chart.ChartArea.CoreArea;
                ca.AxisX.Recalculate(null);
                ca.AxisY.Recalculate(null);
                ca.AxisY2.Recalculate(null);
            }
        }
        #endregion

        #region Properties to implement - by developers.
		
        /// <summary>
        /// Gets or sets the name of the ChartGroup. Used for indexing and identification.
        /// </summary>
        /// <remarks>The name set must be unique among all groups of the chart.
        /// Otherwise an exception is thrown.</remarks>
        /// <exception cref="ArgumentException">Occurs when group with same name already exists within the C1Chart.ChartGroups</exception>
        [LocalizedDescription("Gets or sets the name of the ChartGroup.  Used for indexing and identification.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public string Name
        {
            set
            {
                // Setting the current name again is a no-op and never throws. The scan also visits
                // this group, but its name differs from value here, so it cannot match itself. The
                // comparison is ordinal and case-sensitive, so "Group1" and "group1" can coexist.
                // Uniqueness is checked only when the group has an owner. A rename does not call
                // NotifyChanges.
                if (!String.Equals(m_name, value))
                {
                    if (m_groups != null)
                        foreach (ChartGroup scan in m_groups.ChartGroupsCollection)
                            if (String.Equals(scan.Name, value))
                                throw new ArgumentException(LocalizationStrings.GetString("Groups must have unique names."));
                    m_name = value;
                }
            }
            get { return m_name; }
        }

        internal bool m_stacked = false;
        /// <summary>
        /// Gets or sets whether the chart should stack the data (for appropriate chart types).
        /// </summary>
        [LocalizedDescription("Gets or sets whether the chart should stack the data (for appropriate chart types)")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(false)]
        [XmlAttribute]
        public bool Stacked
        {
            set
            {
                // Notifies even when the value is unchanged, unlike ChartType and Is100Percent.
                m_stacked = value;
                NotifyChanges();
            }
            get
            {
                return m_stacked;
            }
        }

        /// <summary>
        /// Effective stacking: Stacked counts only for XYPlot, Bar, Area, Polar and Radar. For
        /// other types this reads false, while Stacked keeps its stored value for a later type
        /// change.
        /// </summary>
        internal bool _isStacked
        {
            get
            {
                bool answer = m_stacked;
                if (answer)
                {
                    switch (m_chartType)
                    {
                        case Chart2DTypeEnum.XYPlot:
                        case Chart2DTypeEnum.Bar:
                        case Chart2DTypeEnum.Area:
                        case Chart2DTypeEnum.Polar:
                        case Chart2DTypeEnum.Radar:
                            answer = true;
                            break;
                        default:
                            answer = false;
                            break;
                    }
                }
                return answer;
            }
        }
        /// <summary>
        /// True only when all three hold: Stacked is set, the type is Bar or Area, and Is100Percent
        /// is set. Is100Percent alone never has an effect.
        /// </summary>
        internal bool _is100PcStacked
        {
            get
            {
                bool answer = m_stacked;
                if (answer)
                {
                    switch (m_chartType)
                    {
                        case Chart2DTypeEnum.Bar:
                        case Chart2DTypeEnum.Area:
                            answer = m_is100percent;
                            break;
                        default:
                            answer = false;
                            break;
                    }
                }
                return answer;
            }
        }
        /// <summary>
        /// Gets or sets whether the stacked chart is 100% chart. Applies only for bar and area charts.
        /// </summary>
        [LocalizedDescription("Gets or sets whether the stacked chart is 100% chart. Applies only for bar and area charts.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [DefaultValue(false)]
        [XmlAttribute]
        public bool Is100Percent
        {
            set
            {
                // Redraw is requested only on an actual change.
                if (m_is100percent != value)
                {
                    m_is100percent = value;
                    NotifyChanges();
                }
            }
            get { return m_is100percent; }
        }
 
        /// <summary>
        /// Gets or sets the type of chart to display.
        /// </summary>
        ///<remarks>Polar and Radar charts are special cases of xy plots and they acccept data
        ///in same format with xy plots.</remarks>
        [LocalizedDescription("Gets or sets the type of chart to display")]
        [RefreshProperties(RefreshProperties.All)]
        [DefaultValue(Chart2DTypeEnum.XYPlot)]
        [XmlAttribute]
        public Chart2DTypeEnum ChartType
        {
            set
            {
                // Redraw is requested only on an actual change. Stacking and 3D state derive from
                // the type, so changing it can alter _isStacked and Is3DPlot without touching
                // their flags.
                if (m_chartType != value)
                {
                    m_chartType = value;
                    NotifyChanges();
                }
            }
            get { return m_chartType; }
        }

        /// <summary>
        /// Gets the ChartData object.  The ChartData object contains the numerical series to be charted and display information for each series.
        /// </summary>
        [LocalizedDescription("Gets the ChartData object.  The ChartData object contains the numerical series to be charted and display information for each series")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public ChartData ChartData
        {
            get { return m_data; }
        }

        /// <summary>
        /// Get or sets the Pie object.  The Pie object contains properties specific to Pie charts.
        /// </summary>
        [LocalizedDescription("Get or sets the Pie object.  The Pie object contains properties specific to Pie charts")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public Pie Pie
        {
            set
            {
                // The value must not be null. A value with no Group is adopted by this group; one
                // that already names a group keeps that owner but is still stored here. The same
                // rule applies to the Bar, Gantt, HiLoData, Bubble, Polar and Radar setters.
                if (value.Group == null)
                    value.Group = this;
                m_pie = value;
                NotifyChanges();
            }
            get { return m_pie; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializePie()
        {
            // Follows the ShouldSerialize naming pattern: the Pie property is persisted only when
            // an object exists and differs from its defaults. The sibling methods below do the
            // same for their objects.
            return (m_pie == null || m_pie.IsDefault) ? false : true;
        }

        /// <summary>
        /// Get or sets the Bar object.  The Bar object contains properties specific to Bar charts.
        /// </summary>
        [LocalizedDescription("Get or sets the Bar object.  The Bar object contains properties specific to Bar charts")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public Bar Bar
        {
            set
            {
                if (value.Group == null)
                    value.Group = this;
                m_bar = value;
                NotifyChanges();
            }
            get { return m_bar; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBar()
        {
            return (m_bar == null || m_bar.IsDefault) ? false : true;
        }

        /// <summary>
        /// Get or sets the Gantt object. The Gantt object contains properties specific to Gantt charts.
        /// </summary>
        [LocalizedDescription("Get or sets the Gantt object. The Gantt object contains properties specific to Gantt charts.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public Gantt Gantt
        {
            set
            {
                if (value.Group == null)
                    value.Group = this;
                m_gantt = value;
                NotifyChanges();
            }
            get { return m_gantt; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeGantt()
        {
            return (m_gantt == null || m_gantt.IsDefault) ? false : true;
        }

        /// <summary>
        /// Get or sets the HiLoData object.  The HiLoData object contains properties specific to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts.
        /// </summary>
        [LocalizedDescription("Get or sets the HiLoData object.  The HiLoData object contains properties specific to Hi-Lo chart types, including Hi-Lo, Hi-Lo-Open-Close and Candle charts")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public HiLoData HiLoData
        {
            set
            {
                if (value.Group == null)
                    value.Group = this;
                m_hiLoData = value;
                NotifyChanges();
            }
            get { return m_hiLoData; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeHiLoData()
        {
            return (m_hiLoData == null || m_hiLoData.IsDefault) ? false : true;
        }

        /// <summary>
        /// Get or sets the Bubble object.  The Bubble object contains properties specific to Bubble charts.
        /// </summary>
        [LocalizedDescription("Get or sets the Bubble object.  The Bubble object contains properties specific to Bubble charts")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public Bubble Bubble
        {
            set
            {
                if (value.Group == null)
                    value.Group = this;
                m_bubble = value;
                NotifyChanges();
            }
            get { return m_bubble; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeBubble()
        {
            return (m_bubble == null || m_bubble.IsDefault) ? false : true;
        }

        /// <summary>
        /// Get or sets the Polar object.  The Polar object contains properties specific to Polar charts.
        /// </summary>
        [LocalizedDescription("Get or sets the Polar object.  The Polar object contains properties specific to Polar charts")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public Polar Polar
        {
            set
            {
                if (value.Group == null)
                    value.Group = this;
                m_polar = value;
                NotifyChanges();
            }
            get { return m_polar; }
        }
        [EditorBrowsable(EditorBrowsableState.Never)]
        [Browsable(false)]
        public bool ShouldSerializePolar()
        {
            return (m_polar == null || m_polar.IsDefault) ? false : true;
        }

        /// <summary>
        /// Get or sets the Radar object.  The Radar object contains properties specific to Radar charts.
        /// </summary>
        [LocalizedDescription("Get or sets the Radar object.  The Radar object contains properties specific to Radar charts")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public Radar Radar
        {
            set
            {
                if (value.Group == null)
                    value.Group = this;
                m_radar = value;
                NotifyChanges();
            }
            get { return m_radar; }
        }
        [Browsable(false)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public bool ShouldSerializeRadar()
        {
            return (m_radar == null || m_radar.IsDefault) ? false : true;
        }
       /// <summary>
        /// Use 3D effects for the group.
        /// </summary>
        /// <remarks>Lines and functions are drawn as 3D Ribbons when set to True.
        /// True is default.</remarks>
        
        [DefaultValue(true)]
        [XmlAttribute]
        [LocalizedDescription("Use 3D effects for the group.")]
        [RefreshProperties(RefreshProperties.Repaint)]	
        public bool Use3D
        {
            set
            {
                // Takes effect only through Is3DPlot. That also requires an XYPlot, Bar, Area or
                // Gantt type and at least one series.
                m_use3d = value;
                NotifyChanges();
            }
            get { return m_use3d; }
        }
        
        /// <summary>
        /// Gets or sets whether the chart group is visible.
        /// </summary>
        [LocalizedDescription("Gets or sets whether the chart group is visible.")]
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public bool Visible
        {
            set
            {
                m_visible = value;
                NotifyChanges();
            }
            get { return m_visible; }

        }
        #endregion 
        #region DataIndexToCoord CoordToDataIndex

        /// <summary>
        /// Converts a point on the client screen to the location in data coordinates.
        /// </summary>
        /// <param name="XCoord">client X coordinate</param>
        /// <param name="YCoord">client Y coordinate</param>
        /// <param name="XDataCoord">out float X coordinate</param>
        /// <param name="YDataCoord">out float Y coordinate</param>
        /// <returns>True if the conversion could be done.</returns>
        public bool CoordToDataCoord(int XCoord, int YCoord, ref float XDataCoord, ref float YDataCoord)
        {
            // Delegates to the double overload. If that fails, the float outputs keep the values
            // passed in instead of receiving the double.MinValue marker. Narrowing keeps about 7
            // significant digits, so 123456789.0 comes back as 123456792.
            double xData = XDataCoord, yData = YDataCoord;
            if (CoordToDataCoord(XCoord, YCoord, ref xData, ref yData))
            {
                XDataCoord = (float)xData;
                YDataCoord = (float)yData;
                return true;
            }
            return false;
        }

        /// <summary>
        /// Converts a point on the client screen to the location in data coordinates.
        /// </summary>
        /// <param name="XCoord">client X coordinate</param>
        /// <param name="YCoord">client Y coordinate</param>
        /// <param name="XDataCoord">out double X coordinate</param>
        /// <param name="YDataCoord">out double Y coordinate</param>
        /// <returns>True if the conversion could be done.</returns>
        public bool CoordToDataCoord(int XCoord, int YCoord, ref double XDataCoord, ref double YDataCoord)
        {
            if (null == _plotCache)
            {
                // Without a plot cache there is no mapping. double.MinValue marks both outputs as
                // unset.
                XDataCoord = double.MinValue;
                YDataCoord = double.MinValue;
                return false;
            }
            ChartPoint dc = _plotCache.getDataCoordFromCoord(XCoord, YCoord);
            XDataCoord = dc.X;
            YDataCoord = dc.Y;
            return true;
        }

        /// <summary>
        /// Converts a point in data coordinates to the location of a point in client coordinates.
        /// </summary>
        /// <param name="XDataCoord">double X coordinate</param>
        /// <param name="YDataCoord">double Y coordinate</param>
        /// <param name="XCoord">out client X coordinate</param>
        /// <param name="YCoord">out client Y coordinate</param>
        /// <returns>True if the conversion could be done.</returns>
        /// <remarks>Use this method to find client(pixel) coordinates of (XDataCoord, YDataCoord) point.</remarks>
        public bool DataCoordToCoord(double XDataCoord, double YDataCoord, ref int XCoord, ref int YCoord)
        {
            // NaN inputs are rejected before any mapping, with -1 as the pixel marker.
            if (null == _plotCache || double.IsNaN(XDataCoord) || double.IsNaN(YDataCoord))
            {
                XCoord = -1;
                YCoord = -1;
                return false;
            }
            Point p = _plotCache.getCoordFromDataCoord(XDataCoord, YDataCoord);
            // The outputs are assigned before the log check, so a caller still receives the mapped
            // pixel even when false is returned below.
            XCoord = p.X;
            YCoord = p.Y;

            // Work with log scale. If value is out of range for log scale return false.
            CartesianPlotCache pc = _plotCache as CartesianPlotCache;
            // Only Cartesian caches get this check. Values at or below zero have no logarithm, so
            // on a logarithmic axis the pixel is not a real position. For example, x = 0 on a log
            // X axis returns false.
            if (pc != null)
            {
                if (XDataCoord <= 0 && pc.AxisX != null && pc.AxisX.IsLogarithmic)
                {
                    return false;
                }
                if (YDataCoord <= 0 && pc.AxisY != null && pc.AxisY.IsLogarithmic)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// Converts a point in client coordinates to the location of a point in data coordinates.
        /// </summary>
        /// <param name="XCoord">client X coordinate.</param>
        /// <param name="YCoord">client Y coordinate.</param>
        /// <param name="focus">Specifies the way to get the point (Bar, Pie, etc) containing the specified coordinate or which is closest to that point.</param>
        /// <param name="SeriesIndex">out series index with regard to <see cref="ChartGroup" /> owning <paramref name="YCoord" /> point.</param>
        /// <param name="PointIndex">out data point index in <see cref="Series" />.</param>
        /// <param name="Distance">Distance.</param>
        /// <returns>True if the conversion could be done.</returns>
        public bool CoordToDataIndex(
            int XCoord, 
            int YCoord,
            CoordinateFocusEnum focus,
            ref int SeriesIndex, 
            ref int PointIndex, 
            ref int Distance)
        {
            // Without a cache, all three outputs are -1. Otherwise the outputs and the result come
            // straight from the cache.
            if (_plotCache == null)
            {
                SeriesIndex = -1;
                PointIndex = -1;
                Distance = -1;
                return false;
            }
            return _plotCache.getNearestDataPoint(XCoord, YCoord, focus, out SeriesIndex, out PointIndex, out Distance);
        }

        /// <summary>
        /// Converts a point in data coordinates to the location of a point in client coordinates.
        /// </summary>
        /// <param name="SeriesIndex">Series index.</param>
        /// <param name="PointIndex">Data point index in series.</param>
        /// <param name="XCoord">out client X coordinate.</param>
        /// <param name="YCoord">out client Y coordinate.</param>
        /// <returns>True if the conversion could be done.</returns>
        public bool DataIndexToCoord(int SeriesIndex, int PointIndex, ref int XCoord, ref int YCoord)
        {
            // Without a cache, both outputs are -1. Otherwise success is always reported, whatever
            // indices were given.
            if (_plotCache == null)
            {
                XCoord = -1;
                YCoord = -1;
                return false;
            }

            Point p = _plotCache.getChartDataPointPosition(SeriesIndex, PointIndex);
            XCoord = p.X;
            YCoord = p.Y;

            return true;
        }
        public Rectangle DataIndexToRect(int SeriesIndex, int PointIndex)
        {
            // Rectangle.Empty (0, 0, 0, 0) is returned when there is no cache, so callers can test
            // IsEmpty.
            Rectangle r = Rectangle.Empty;
            if (_plotCache != null)
            {
                r = _plotCache.getRectFromDataIndex(SeriesIndex, PointIndex);
            }
            return r;
        }
        #endregion

        #region DrawingOrder Property
        /// <summary>
        /// Position of this group in the owner's collection, and IndexOf gives -1 if the group is
        /// not in it. Setting it moves the group, and MoveGroup clamps the index to the valid
        /// range. Requires an owner, because m_groups is dereferenced without a check.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        public int DrawingOrder
        {
            set { m_groups.ChartGroupsCollection.MoveGroup(this, value); }
            get { return m_groups.ChartGroupsCollection.IndexOfGroup(this); }
        }
        #endregion

        #region FigureOutline

        /// <summary>
        /// Read and written directly by fromOther as well as through ShowOutline.
        /// </summary>
        internal bool m_outline = true;
        /// <summary>
        /// Sets whether figures drawn should be outlined in the PlotArea ForeColor.  
        /// Such figures include Bars, Pies, Areas, etc.
        /// </summary>
        [LocalizedDescription("Gets or sets whether figures drawn should be outlined in the PlotArea ForeColor.  Such figures include Bars, Pies, Areas, etc.")]
        [DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [XmlAttribute]
        public bool ShowOutline
        {
            set
            {
                m_outline = value;
                NotifyChanges();
            }
            get { return m_outline; }
        }
        #endregion
        #region LegendReversed

        /// <summary>
        /// Gets or sets whether the series order in legend is reversed for this group.
        /// </summary>
        [DefaultValue(false)]
        [XmlAttribute]
        [LocalizedDescription("Gets or sets whether the series order in legend is reversed for this group.")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public bool LegendReversed
        {
            set
            {
                m_legendReversed = value;
                NotifyChanges();
            }
            get { return m_legendReversed; }
        }

        #endregion
        internal iPlotCache _plotCache
        {
            get { return m_plotCache; }
            set { m_plotCache = value; }
        }

        /// <summary>
        /// True only for XYPlot, Bar, Area or Gantt with at least one series and Use3D set. Unlike
        /// isAxisType, functions alone do not count.
        /// </summary>
        internal bool Is3DPlot
        {
            get
            {
                if (m_chartType == Chart2DTypeEnum.XYPlot || m_chartType == Chart2DTypeEnum.Bar ||
                    m_chartType == Chart2DTypeEnum.Area || m_chartType == Chart2DTypeEnum.Gantt)
                {
                    if (this.ChartData.SeriesList.Count != 0)
                        return m_use3d;
                }
                return false;
            }
        }

    }
}
