/*
 * Scales, lays out and draws one axis (X, Y or Y2) of a chart area, for cartesian charts and for
 * circular (polar and radar) ones. UpdateScale runs Recalculate or RecalculateCircular, which turn
 * data extents into a minimum, a maximum and major and minor units; GetDataExtent caches those
 * extents in the owning area's extents, where the area's axes share them. PixelScale and
 * PixelOrigin then map values to pixels through ToPixel. AutoPosition picks the compass side and
 * calls LayoutAxis or LayoutCircular, which measure labels against the recalculated scale; Draw
 * later renders title, grid lines, ticks, labels, scroll bar and axis line. Setters record manual
 * choices by clearing Auto flags, and many call NotifyChanges, which forwards to the owning area.
 */
namespace C1.Win.C1Chart
{
    using C1.Util.Localization;
    using C1.Win.C1ChartBase;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Drawing2D;

    [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
    internal partial class ChartAxis : C1.Win.C1ChartBase.baseChartRect, iNotifyChanges
    {
        /// <summary>
        /// Tick length counted in multiples of Thickness: GetTickRectangle makes a major tick 3 ×
        /// Thickness deep, so a 2-pixel axis gets 6-pixel major ticks; DrawPolarTick,
        /// DrawRadiusTick and LayoutCircular use 3 + 0.5 instead, giving 7 pixels.
        /// </summary>
        private const int MajorTickFactor = 3;
        /// <summary>
        /// Minor tick length in multiples of Thickness: 2 × 2 = 4 pixels on a 2-pixel axis, or
        /// Thickness × 2.5 on circular charts.
        /// </summary>
        private const int MinorTickFactor = 2;
        /// <summary>
        /// Pixel gap between the outer end of a tick and its label; GetAnnotationTextRect adds it
        /// twice, once when placing the anchor and once when offsetting the measured text from that
        /// anchor.
        /// </summary>
        private const float LabelOffset = 1f;
        /// <summary>
        /// Pi-ratio polar labels are counted in eighths of pi: DrawGridAndTicks turns each major
        /// value into value / π × 8, and DrawPolarLabel rounds that to a numerator over 8 and
        /// reduces the fraction.
        /// </summary>
        private const int PiDivisions = 8;

        /// <summary>
        /// Which axis this is; it chooses the default compass and title style in the constructor,
        /// the part of the cached extents read by GetDataExtent, and the group used by GetDataType
        /// and IsStacked100.
        /// </summary>
        protected AxisIdEnum AxisId = AxisIdEnum.X;
        /// <summary>
        /// For a cartesian axis, the thickness strip filled as the axis line, set in
        /// DrawCartesianGridAndTicks before DrawAxisLine reads it; for a circular chart, the square
        /// holding the circle, set by LayoutCircular on the X axis and copied to Y and Y2.
        /// </summary>
        protected Rectangle Bounds = Rectangle.Empty;
        /// <summary>
        /// The axis thickness(the value is set to 2 by default)
        /// </summary>
        protected int Thickness = 2;
        /// <summary>
        /// Flips the direction of the axis: PixelScale changes sign, PixelOrigin anchors the other
        /// end, Origin picks the other end of the other axis, and circular drawing mirrors angles
        /// and radius offsets.
        /// </summary>
        protected bool Reversed = false;
        /// <summary>
        /// Three-state switch read by Enabled: 0 leaves the answer to the chart (IsArea when there
        /// is no depth effect), a positive value means on, a negative value means off; the Enabled
        /// setter on an owned axis writes only 1 or −1.
        /// </summary>
        protected int enableMode = 0;
        /// <summary>
        /// While AutoMaxEnabled or AutoMinEnabled is set, Recalculate overwrites that end from the
        /// data and rounds it; the Maximum, Minimum, SetRange and SetRangeValues paths on an owned
        /// axis clear the flag so the user's value is kept.
        /// </summary>
        protected bool AutoMaxEnabled = true;
        protected bool AutoMinEnabled = true;
        /// <summary>
        /// While set, CalculateUnits derives the major unit from how many labels fit; when only
        /// AutoMinorEnabled is set, the minor unit becomes half of the fixed major unit. The
        /// MajorUnit and MinorUnit setters clear these on an owned axis.
        /// </summary>
        protected bool AutoMajorEnabled = true;
        protected bool AutoMinorEnabled = true;
        /// <summary>
        /// Lets AutoPosition and SetSize choose the compass from AxisId and whether the area is
        /// inverted; the Compass2 setter clears it, after which ValidateCompass only moves a
        /// compass that does not fit the axis orientation.
        /// </summary>
        protected bool AutoCompassEnabled = true;
        /// <summary>
        /// Logarithmic scaling for cartesian charts; IsLogarithmic reports false on circular charts
        /// whatever this holds, and the scroll bar is neither laid out nor painted while
        /// IsLogarithmic is true.
        /// </summary>
        protected bool LogScale = false;
        /// <summary>
        /// The log(base) used when calculating annotation values(the value is set to 10 by default)
        /// </summary>
        protected double LogBaseValue = 10.0;
        protected TickMarksEnum MajorTickMarks = TickMarksEnum.Outside;
        protected TickMarksEnum MinorTickMarks = TickMarksEnum.Outside;
        protected TickLabelsEnum TickLabelPosition = TickLabelsEnum.NextToAxis;
        /// <summary>
        /// Formats label text through getAnnoFormatString and holds the rotation and format
        /// settings exposed by AnnotationRotation, AnnoFormat and AnnoFormatString.
        /// </summary>
        protected C1.Win.C1ChartBase.baseChartAnnotation Annotation = new C1.Win.C1ChartBase.baseChartAnnotation();
        /// <summary>
        /// Recalculate and RecalculateCircular store the data maximum in DataMin and the data
        /// minimum in DataMax; the automatic ends are then taken from these two fields in that
        /// crossed pairing.
        /// </summary>
        protected double DataMin = 0.0;
        protected double DataMax = 0.0;
        /// <summary>
        /// The current axis range; ToPixel, the tick generators, label measurement and the Origin
        /// of the other axis all read these, so they must be set before PixelScale is used.
        /// </summary>
        protected double MaxValue = 0.0;
        protected double MinValue = 0.0;
        /// <summary>
        /// Distance between major and between minor ticks in axis units; on a log axis the
        /// automatic values are the log base and 1, and both are passed to GetLogTicksWithBase.
        /// </summary>
        protected double MajorUnitValue = 0.0;
        protected double MinorUnitValue = 0.0;
        /// <summary>
        /// Minimum as it was before Recalculate subtracted bar or financial padding; NaN whenever
        /// no such padding was applied in the last recalculation.
        /// </summary>
        protected double SavedMin = double.NaN;
        /// <summary>
        /// Result of AxisMath.GetExponent10 for the range; it is negated when passed to CeilToStep,
        /// FloorToStep and NiceStep, so the rounding of ends and steps follows the size of the
        /// range.
        /// </summary>
        protected int rangeExponent = 1;
        /// <summary>
        /// Decimals handed to the linear and polar tick generators; CalculateUnits sets it from the
        /// exponent of the label span, and a circular X axis fixes it at 6.
        /// </summary>
        protected int LabelDecimals = 1;
        /// <summary>
        /// Cleared by AutoPosition when the maximum data extent equals double.MinValue; the axis
        /// then gets an empty size, and Draw and DrawAxisLine return without drawing.
        /// </summary>
        protected bool RangeVisible = true;
        /// <summary>
        /// The grid style used to draw the axis' major grid lines
        /// </summary>
        protected ChartGridStyle MajorGridStyle = null;
        /// <summary>
        /// The grid style used to draw the axis' minor grid lines
        /// </summary>
        protected ChartGridStyle MinorGridStyle = null;
        /// <summary>
        /// Values formats numeric tick values; ValueLabels takes tick values and text from
        /// ValueLabelsList instead.
        /// </summary>
        protected AnnotationMethodEnum AnnoMethod = AnnotationMethodEnum.Values;
        /// <summary>
        /// Labels used when AnnoMethod is ValueLabels or when a Gantt chart supplies X-axis labels
        /// through LoadGanttLabels.
        /// </summary>
        protected ValueLabelsCollection ValueLabelsList = null;

        /// <summary>
        /// Crossing point on the other axis used while autoOrigin is false; LayoutAxis and Draw
        /// place the axis at its pixel when it lies inside the other axis's range.
        /// </summary>
        private double originValue;
        /// <summary>
        /// Location and size from before AdjustForView3D shrank the axis for a 3D border; Draw puts
        /// them back while drawing the title if the content would not fit the laid-out size.
        /// </summary>
        private Point savedLocation;
        private Size savedSize;
        /// <summary>
        /// "X", "Y" or "Y2" from the public constructor; the internal constructors leave it null,
        /// so ToString then gives just "Axis".
        /// </summary>
        private string axisName = null;
        /// <summary>
        /// Number of major values found by the last DrawGridAndTicks on the X axis; the MajorUnit
        /// and MinorUnit getters of a radar X axis divide CircularMax by it once it is above zero.
        /// </summary>
        private int majorTickCount = 0;
        /// <summary>
        /// Font for the p drawn after pi-ratio labels, built from the Symbol family in
        /// LayoutCircular and rebuilt only when it is missing or its size differs from the style
        /// font.
        /// </summary>
        private Font piFont = null;
        /// <summary>
        /// Set by AdjustForView3D when the 3D offsets meet the sign conditions of the axis's
        /// compass; PixelOrigin then subtracts the view offset and DrawCartesianGridAndTicks adds
        /// it back to tick positions.
        /// </summary>
        private bool depthShifted = false;
        /// <summary>
        /// While true, Origin is derived from the other axis's range; setting Origin to a value
        /// inside that range turns it off.
        /// </summary>
        private bool autoOrigin = true;
        /// <summary>
        /// Width and height LayoutAxis computed for a fixed-origin axis in a flat view; Draw sets
        /// m_size back to it before moving the axis to the origin pixel.
        /// </summary>
        private Size fixedSize = Size.Empty;
        /// <summary>
        /// Size the axis had when LayoutAxis started; Draw compares the title's content size with
        /// it, and LayoutScrollBar uses it to place a centered scroll bar.
        /// </summary>
        private Size layoutSize = Size.Empty;
        /// <summary>
        /// Scroll bar bound to this axis; the public constructor creates it, and LayoutScrollBar
        /// rebinds its chart and axis before each layout.
        /// </summary>
        private AxisScrollBar scrollBar = null;
        /// <summary>
        /// Pixels added beyond the scroll bar size to the label bounds when a visible scroll bar is
        /// centered.
        /// </summary>
        private int scrollBarGap = 2;

        /// <summary>
        /// True when the X, Y or Y2 axis of the area has an active scroll bar; GetLabelsRectangle
        /// then cuts every axis's label bounds to the axis length, not only the scrolling axis's.
        /// </summary>
        private bool AnyScrollBarActive
        {
            get
            {
                return ((this.OwnerArea.AxisX.ScrollBar.IsActive || this.OwnerArea.AxisY.ScrollBar.IsActive) || this.OwnerArea.AxisY2.ScrollBar.IsActive);
            }
        }

        /// <summary>
        /// Shared setup of the two internal constructors: visible, with a ValueLabelsCollection
        /// made without an owner; these constructors leave MajorGridStyle, MinorGridStyle and
        /// scrollBar null.
        /// </summary>
        internal void InitializeAxis()
        {
            this.m_visible = true;
            this.ValueLabelsList = new ValueLabelsCollection();
        }

        internal ChartAxis()
        {
            this.InitializeAxis();
        }

        internal ChartAxis(AxisIdEnum axisId)
        {
            this.AxisId = axisId;
            this.InitializeAxis();
        }

        /// <summary>
        /// Sets the defaults of the axis title per AxisId: X at the South edge with unrotated text,
        /// Y at the West edge rotated 270, Y2 at the East edge rotated 90; another AxisId keeps
        /// what the base constructor set. Then creates grid styles and value labels bound to this
        /// axis and a scroll bar tied to the chart and to this axis, and removes the border.
        /// </summary>
        public ChartAxis(C1.Win.C1ChartBase.baseChartStyle c1Style, AxisChartArea chartarea, AxisIdEnum axisId)
            : base(c1Style, chartarea)
        {
            this.m_ChartStyle.Border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.None;
            this.AxisId = axisId;
            switch (axisId)
            {
                case AxisIdEnum.X:
                    this.m_ChartStyle.Rotation = C1.Util.Styles.RotationEnum.Rotate0;
                    this.m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Center;
                    this.m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
                    this.m_compass = C1.Win.C1ChartBase.CompassEnum.South;
                    this.m_regionCode = 6;
                    this.axisName = "X";
                    break;
                case AxisIdEnum.Y:
                    this.m_ChartStyle.Rotation = C1.Util.Styles.RotationEnum.Rotate270;
                    this.m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
                    this.m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center;
                    this.m_compass = C1.Win.C1ChartBase.CompassEnum.West;
                    this.m_regionCode = 7;
                    this.axisName = "Y";
                    break;
                case AxisIdEnum.Y2:
                    this.m_ChartStyle.Rotation = C1.Util.Styles.RotationEnum.Rotate90;
                    this.m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far;
                    this.m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center;
                    this.m_compass = C1.Win.C1ChartBase.CompassEnum.East;
                    this.m_regionCode = 8;
                    this.axisName = "Y2";
                    break;
            }
            this.MajorGridStyle = new ChartGridStyle(this);
            this.MinorGridStyle = new ChartGridStyle(this);
            this.ValueLabelsList = new ValueLabelsCollection(this);
            this.m_visible = true;
            this.scrollBar = new AxisScrollBar();
            // ChartControl is read through the owner handed to the base constructor; when that
            // owner is null the scroll bar gets a null chart.
            this.scrollBar.OwnerChart = this.ChartControl;
            this.scrollBar.Axis = this;
        }

        /// <summary>
        /// Forwards change notification to the owning area; an axis without an owner drops it,
        /// which lets setters run before the axis is attached.
        /// </summary>
        public override void NotifyChanges()
        {
            if (this.OwnerArea != null)
            {
                this.OwnerArea.NotifyChanges();
            }
        }

        /// <summary>
        /// Copies settings and current scale from another axis, starting with the base-class state
        /// in fromOther. The grid styles and scroll bar of the other axis are assigned here and
        /// re-pointed at this axis through SetNotifier and Axis, and ApplyRange runs after the
        /// range fields are already copied. When the other axis has no scroll bar, this axis keeps
        /// its own and resets it to defaults.
        /// </summary>
        internal void CopyFrom(ChartAxis other)
        {
            this.fromOther(other);
            this.Bounds = other.Bounds;
            this.Thickness = other.Thickness;
            this.Reversed = other.Reversed;
            this.enableMode = other.enableMode;
            this.AutoMaxEnabled = other.AutoMaxEnabled;
            this.AutoMinEnabled = other.AutoMinEnabled;
            this.AutoMajorEnabled = other.AutoMajorEnabled;
            this.AutoMinorEnabled = other.AutoMinorEnabled;
            this.AutoCompassEnabled = other.AutoCompassEnabled;
            this.MajorTickMarks = other.MajorTickMarks;
            this.MinorTickMarks = other.MinorTickMarks;
            this.TickLabelPosition = other.TickLabelPosition;
            this.Annotation = other.Annotation;
            this.DataMin = other.DataMin;
            this.DataMax = other.DataMax;
            this.MaxValue = other.MaxValue;
            this.MinValue = other.MinValue;
            this.MajorUnitValue = other.MajorUnitValue;
            this.MinorUnitValue = other.MinorUnitValue;
            this.SavedMin = other.SavedMin;
            this.rangeExponent = other.rangeExponent;
            this.LabelDecimals = other.LabelDecimals;
            this.RangeVisible = other.RangeVisible;
            if (other.MajorGridStyle != null)
            {
                this.MajorGridStyle = other.MajorGridStyle;
                this.MajorGridStyle.SetNotifier(this);
            }
            if (other.MinorGridStyle != null)
            {
                this.MinorGridStyle = other.MinorGridStyle;
                this.MinorGridStyle.SetNotifier(this);
            }
            this.piFont = other.piFont;
            // The ValueLabelsList reference of this axis is kept; only its contents are filled by
            // CopyFrom.
            this.ValueLabelsList.CopyFrom(other.ValueLabelsList);
            this.AnnoMethod = other.AnnoMethod;
            this.LogScale = other.LogScale;
            this.LogBaseValue = other.LogBaseValue;
            this.autoOrigin = other.autoOrigin;
            this.originValue = other.originValue;
            if (other.scrollBar != null)
            {
                this.scrollBar = other.scrollBar;
                this.scrollBar.Axis = this;
                this.scrollBar.ApplyRange();
                return;
            }
            this.scrollBar.ResetToDefaults();
        }

        /// <summary>
        /// The base m_owner cast to AxisChartArea; AnyScrollBarActive, Origin, PixelOrigin,
        /// IsSwapped and others dereference it without a check, so they need an owned axis.
        /// </summary>
        private AxisChartArea OwnerArea
        {
            get
            {
                return (AxisChartArea)(this.m_owner);
            }
        }

        /// <summary>
        /// Null when the axis has no owner; Groups and the scroll bar setup rely on this to detect
        /// a detached axis.
        /// </summary>
        internal C1Chart ChartControl
        {
            get
            {
                if (this.OwnerArea == null)
                {
                    return null;
                }
                return this.OwnerArea.OwnerChart;
            }
        }

        /// <summary>
        /// Null when the area or the chart is missing; IsPolar, IsRadar and PrimaryGroup index it
        /// without a null check.
        /// </summary>
        private ChartGroups Groups
        {
            get
            {
                if ((this.OwnerArea == null) || (this.ChartControl == null))
                {
                    return null;
                }
                return this.ChartControl.ChartGroups;
            }
        }

        /// <summary>
        /// The chart kind is judged from the first group only, so a polar or radar type in the
        /// second group alone does not make the axis circular.
        /// </summary>
        internal bool IsPolar
        {
            get
            {
                return (this.Groups[0].ChartType == Chart2DTypeEnum.Polar);
            }
        }

        internal bool IsRadar
        {
            get
            {
                return (this.Groups[0].ChartType == Chart2DTypeEnum.Radar);
            }
        }

        internal bool IsCircular
        {
            get
            {
                return (this.IsPolar || this.IsRadar);
            }
        }

        internal bool IsCartesian
        {
            get
            {
                return !this.IsCircular;
            }
        }

        internal bool IsXAxis
        {
            get
            {
                return (this.AxisId == AxisIdEnum.X);
            }
        }

        internal bool IsYAxis
        {
            get
            {
                return (this.AxisId == AxisIdEnum.Y);
            }
        }

        internal bool IsY2Axis
        {
            get
            {
                return (this.AxisId == AxisIdEnum.Y2);
            }
        }

        internal bool IsSwapped
        {
            get
            {
                return this.OwnerArea.Inverted;
            }
        }

        internal ChartGroup PrimaryGroup
        {
            get
            {
                return this.Groups[0];
            }
        }

        /// <summary>
        /// The polar or radar settings of the first group, or null on cartesian charts; StartAngle,
        /// IsDegrees, CircularMax and IsPiRatio read through it and so are meaningful only on
        /// circular charts.
        /// </summary>
        internal C1.Win.C1Chart.Circular CircularInfo
        {
            get
            {
                C1.Win.C1Chart.Circular circular = null;
                if (this.IsPolar)
                {
                    circular = this.PrimaryGroup.Polar;
                }
                else if (this.IsRadar)
                {
                    circular = this.PrimaryGroup.Radar;
                }
                return circular;
            }
        }

        internal double StartAngle
        {
            get
            {
                return this.CircularInfo.Start;
            }
        }

        internal bool IsDegrees
        {
            get
            {
                return this.CircularInfo.Degrees;
            }
        }

        internal double CircularMax
        {
            get
            {
                return this.CircularInfo._circularMax;
            }
        }

        /// <summary>
        /// Length along the axis direction: width normally, height when the area is inverted; the
        /// setter writes the same dimension.
        /// </summary>
        internal int Length
        {
            get
            {
                if (this.IsSwapped)
                {
                    return this._height;
                }
                return this._width;
            }
            set
            {
                if (this.IsSwapped)
                {
                    this._height = value;
                }
                else
                {
                    this._width = value;
                }
            }
        }

        /// <summary>
        /// True when any group is an area chart or the first group is a filled radar; Enabled falls
        /// back on it when enableMode is 0 and there is no depth effect.
        /// </summary>
        internal bool IsArea
        {
            get
            {
                return (this.Groups.HasChartType(Chart2DTypeEnum.Area) || (this.Groups.HasChartType(Chart2DTypeEnum.Radar) && this.Groups[0].Radar.Filled));
            }
        }

        /// <summary>
        /// Recalculates right after the owner changes, with no Graphics, so the scale follows the
        /// new area's data; CalculateUnits then tries to create its own Graphics from the chart.
        /// </summary>
        internal void SetOwner(AxisChartArea owner)
        {
            this.setOwner(owner);
            this.Recalculate(null);
        }

        internal C1.Util.Styles.RotationEnum Rotation
        {
            get
            {
                return this.m_ChartStyle.Rotation;
            }
            set
            {
                this.m_ChartStyle.Rotation = value;
            }
        }

        /// <summary>
        /// X pairs with Y; both Y and Y2 pair with X. LayoutAxis and Draw use the pair to place an
        /// axis at a fixed origin.
        /// </summary>
        internal ChartAxis OtherAxis
        {
            get
            {
                if (this.IsXAxis)
                {
                    return this.OwnerArea.AxisY;
                }
                return this.OwnerArea.AxisX;
            }
        }

        /// <summary>
        /// Logarithm in LogBaseValue; a base of 1 or less, or exactly e, falls back to the natural
        /// log. With base 10, 100 maps to about 2; with base 0.5, the natural log is used.
        /// </summary>
        internal double ToLogScale(double value)
        {
            if (!(this.LogBaseValue <= 1.0) && (this.LogBaseValue != 2.718281828459045))
            {
                return Math.Log(value, this.LogBaseValue);
            }
            return Math.Log(value);
        }

        /// <summary>
        /// Inverse of ToLogScale with the same base rule: base 10 turns 3 into 1000, and a base of
        /// 1 or less uses Math.Exp.
        /// </summary>
        internal double FromLogScale(double value)
        {
            if (!(this.LogBaseValue <= 1.0) && (this.LogBaseValue != 2.718281828459045))
            {
                return Math.Pow(this.LogBaseValue, value);
            }
            return Math.Exp(value);
        }

        /// <summary>
        /// The setter accepts 0 up to float.MaxValue and throws a plain Exception otherwise; it
        /// stores the base and notifies without recalculating the scale.
        /// </summary>
        public double LogBase
        {
            get
            {
                return this.LogBaseValue;
            }
            set
            {
                if ((value < 0.0) || (value > 3.4028234663852886E+38))
                {
                    throw new Exception(LocalizationStrings.DI("Any value in the range 0 <= value <= float.MaxValue can be specified.  Less than or equal to 1 specifies natural logs."));
                }
                this.LogBaseValue = value;
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// Padding for one side of a bar chart's X range. Only bar groups count; the largest point
        /// count among series not excluded decides. For 5 points over 0..10 with ClusterWidth 80
        /// the padding is 10 / 5 × 80 × 0.0125 = 2. A single point gives 1.25% of the range; when
        /// the range is exactly 0..1, MinValue is first changed to −1 here, so the result is 2 ×
        /// 0.0125 = 0.025. Other groups give 0.
        /// </summary>
        private double GetBarPadding(ChartGroup group)
        {
            int pointCount = 0;
            if (group.ChartType == Chart2DTypeEnum.Bar)
            {
                for (int i = 0; i < group.ChartData.SeriesList.Count; i++)
                {
                    if ((group.ChartData[i].Display != SeriesDisplayEnum.Exclude) && (pointCount < group.ChartData[i].PointData.Length))
                    {
                        pointCount = group.ChartData[i].PointData.Length;
                    }
                }
            }
            if (pointCount > 1)
            {
                return ((((this.MaxValue - this.MinValue) / pointCount) * group.Bar.ClusterWidth) * 0.0125);
            }
            if (pointCount == 1)
            {
                if ((this.MinValue == 0.0) && (this.MaxValue == 1.0))
                {
                    this.MinValue = -1.0;
                }
                return ((this.MaxValue - this.MinValue) * 0.0125);
            }
            return 0.0;
        }

        /// <summary>
        /// Every annotation format outside the seven numeric kinds counts as a date format, unless
        /// value labels are in use, which always counts as not a date.
        /// </summary>
        private bool UsesDateFormat
        {
            get
            {
                if (this.UsesValueLabels)
                {
                    return false;
                }
                switch (this.AnnoFormat)
                {
                    case C1.Win.C1ChartBase.AnnotationFormatEnum.NumericManual:
                    case C1.Win.C1ChartBase.AnnotationFormatEnum.NumericCurrency:
                    case C1.Win.C1ChartBase.AnnotationFormatEnum.NumericGeneral:
                    case C1.Win.C1ChartBase.AnnotationFormatEnum.NumericExponential:
                    case C1.Win.C1ChartBase.AnnotationFormatEnum.NumericPercentage:
                    case C1.Win.C1ChartBase.AnnotationFormatEnum.NumericRoundtrip:
                    case C1.Win.C1ChartBase.AnnotationFormatEnum.NumericHexadecimal:
                        return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Picks the major unit so labels do not crowd: measures the labels of the two range ends,
        /// divides the axis length by the larger label to find how many fit, then chooses a nice
        /// step (or a date step) for range / count. With only AutoMinorEnabled set, the minor unit
        /// becomes half the fixed major unit. Without any Graphics the major unit becomes the whole
        /// range; with a count of 0 it keeps its previous value.
        /// </summary>
        private void CalculateUnits(Graphics g, bool dateFormat, string format, double minStep)
        {
            if (this.AutoMajorEnabled || this.AutoMinorEnabled)
            {
                if (!this.AutoMajorEnabled)
                {
                    this.MinorUnitValue = this.MajorUnitValue / 2.0;
                    return;
                }
                double range = this.MaxValue - this.MinValue;
                bool ownsGraphics = false;
                // When the caller passes no Graphics, one is created from the chart control and
                // disposed after measuring; a failure to create it is caught and leads to the
                // whole-range fallback.
                if ((g == null) && (this.ChartControl != null))
                {
                    try
                    {
                        g = this.ChartControl.CreateGraphics();
                    }
                    catch
                    {
                        g = null;
                    }
                    if (g != null)
                    {
                        ownsGraphics = true;
                    }
                }
                if (g == null)
                {
                    this.MajorUnitValue = range;
                }
                else
                {
                    SizeF maxSize;
                    SizeF minSize;
                    if (dateFormat)
                    {
                        maxSize = g.MeasureString(this.Annotation.getAnnoFormatString(this.MaxValue, this.LogScale ? this.LogBaseValue : -1.0), this.m_ChartStyle.Font);
                        minSize = g.MeasureString(this.Annotation.getAnnoFormatString(this.MinValue, this.LogScale ? this.LogBaseValue : -1.0), this.m_ChartStyle.Font);
                    }
                    else
                    {
                        // Rounding digits for the measured end labels: one more than GetExponent10
                        // of the range, replaced by 0 when outside 0..15, because Math.Round takes
                        // at most 15 digits.
                        int decimals = C1.Win.C1ChartBase.AxisMath.GetExponent10(range) + 1;
                        if ((decimals < 0) || (decimals > 15))
                        {
                            decimals = 0;
                        }
                        // With an active scroll bar the measured ends are pulled inward by e
                        // percent of the range, about 2.72 for a range of 100, before rounding.
                        if (this.scrollBar.IsActive)
                        {
                            double margin = (range / 100.0) * 2.718281828459045;
                            maxSize = g.MeasureString(this.Annotation.getAnnoFormatString(Math.Round(this.MaxValue - margin, decimals)), this.m_ChartStyle.Font);
                            minSize = g.MeasureString(this.Annotation.getAnnoFormatString(Math.Round(this.MinValue + margin, decimals)), this.m_ChartStyle.Font);
                        }
                        else
                        {
                            maxSize = g.MeasureString(this.Annotation.getAnnoFormatString(Math.Round(this.MaxValue, decimals)), this.m_ChartStyle.Font);
                            minSize = g.MeasureString(this.Annotation.getAnnoFormatString(Math.Round(this.MinValue, decimals)), this.m_ChartStyle.Font);
                        }
                    }
                    if (ownsGraphics)
                    {
                        g.Dispose();
                    }
                    // The label cell takes the larger width and the larger height of the two end
                    // labels.
                    if (maxSize.Width < minSize.Width)
                    {
                        maxSize.Width = minSize.Width;
                    }
                    if (maxSize.Height < minSize.Height)
                    {
                        maxSize.Height = minSize.Height;
                    }
                    // Rotated labels: when the angle reduced modulo 180 lies strictly between 89
                    // and 91 the sides swap; otherwise the cell becomes the projected extent plus
                    // 2 pixels. A 40 × 10 label at 45° gives max(0.5 × 10 × 0.707, 40 × 0.707) + 2
                    // ≈ 30.3 for both sides. Math.Abs makes −45 behave like 45.
                    if (this.Annotation.AnnotationRotation != 0)
                    {
                        double angle = Math.Abs(this.Annotation.AnnotationRotation % 180);
                        minSize = maxSize;
                        if ((angle > 89.0) && (angle < 91.0))
                        {
                            maxSize.Width = minSize.Height;
                            maxSize.Height = minSize.Width;
                        }
                        else
                        {
                            angle %= 90.0;
                            angle *= 0.017453292519943295;
                            maxSize.Width = ((float)Math.Max(0.5 * minSize.Height * Math.Sin(angle), minSize.Width * Math.Cos(angle))) + 2f;
                            maxSize.Height = ((float)Math.Max(0.5 * minSize.Height * Math.Cos(angle), minSize.Width * Math.Sin(angle))) + 2f;
                        }
                    }
                    int count = 0;
                    double ratio = 0.0;
                    // How many label cells fit: the axis width for horizontal axes, the height for
                    // vertical ones; an infinite ratio from a zero-size label gives a count of 0,
                    // which leaves the unit untouched.
                    if (!this.IsVertical)
                    {
                        ratio = this.m_size.Width / maxSize.Width;
                        if (double.IsInfinity(ratio))
                        {
                            count = 0;
                        }
                        else
                        {
                            count = this.asInt(ratio);
                        }
                    }
                    else
                    {
                        ratio = this.m_size.Height / maxSize.Height;
                        if (double.IsInfinity(ratio))
                        {
                            count = 0;
                        }
                        else
                        {
                            count = this.asInt(ratio);
                        }
                    }
                    if (count > 0)
                    {
                        // range now holds the span per label. For 0..100 on a 300-pixel axis with
                        // 50-pixel labels, count is 6 and the span about 16.7.
                        range /= count;
                        if (dateFormat)
                        {
                            // A date step is never below minStep, the smallest step of the date
                            // format; larger spans go to GetAxisStepDays.
                            if (range < minStep)
                            {
                                this.MajorUnitValue = minStep;
                            }
                            else
                            {
                                this.MajorUnitValue = C1.Win.C1ChartBase.DateAxisSteps.GetAxisStepDays(range, (C1.Win.C1ChartBase.AnnotationFormatEnum)this.AnnoFormat, format);
                            }
                        }
                        else
                        {
                            // The NiceStep on twice the span comes first, then NiceStep one
                            // exponent coarser, then NiceRound, each tried only while the step is
                            // still smaller than the span; the last result is taken as it is.
                            this.LabelDecimals = C1.Win.C1ChartBase.AxisMath.GetExponent10(range);
                            double step = C1.Win.C1ChartBase.AxisMath.NiceStep(2.0 * range, -this.rangeExponent, true);
                            if (step < range)
                            {
                                step = C1.Win.C1ChartBase.AxisMath.NiceStep(range, -this.rangeExponent + 1, false);
                            }
                            if (step < range)
                            {
                                step = C1.Win.C1ChartBase.AxisMath.NiceRound(range);
                            }
                            if (this.AutoMajorEnabled)
                            {
                                this.MajorUnitValue = step;
                            }
                        }
                    }
                }
                // An automatic minor unit is always half of the major unit, fixed or computed.
                if (this.AutoMinorEnabled)
                {
                    this.MinorUnitValue = this.MajorUnitValue / 2.0;
                }
            }
        }

        /// <summary>
        /// Rebuilds the cartesian scale: reads the data extents, takes automatic ends from them and
        /// rounds them outward (whole log powers, date steps or AxisMath steps), computes units,
        /// snaps automatic ends to multiples of the major unit, and pads the X range of bar and
        /// financial charts. Ends set by the user mostly stay as set, but see the equal-range, log
        /// and single-bar cases below.
        /// </summary>
        internal void Recalculate(Graphics g)
        {
            bool dateFormat = this.UsesDateFormat;
            bool valueLabels = this.UsesValueLabels;
            this.SavedMin = double.NaN;
            // DataMin receives the largest data value and DataMax the smallest; the automatic
            // maximum below reads DataMin and the automatic minimum reads DataMax.
            this.DataMin = this.GetDataMaximum();
            this.DataMax = this.GetDataMinimum();
            // A log axis cannot show zero or negatives, so a non-positive fixed end is handed back
            // to automatic scaling.
            if (this.LogScale)
            {
                if (this.MinValue <= 0.0)
                {
                    this.AutoMinEnabled = true;
                }
                if (this.MaxValue <= 0.0)
                {
                    this.AutoMaxEnabled = true;
                }
            }
            // An extent equal to double.MinValue for the maximum or double.MaxValue for the
            // minimum is not copied, so the previous end stays.
            if (this.AutoMaxEnabled && (this.DataMin != double.MinValue))
            {
                this.MaxValue = this.DataMin;
            }
            if (this.AutoMinEnabled && (this.DataMax != double.MaxValue))
            {
                this.MinValue = this.DataMax;
            }
            // A zero-width linear range is widened by one on each side, e.g. 5..5 becomes 4..6; at
            // 0..0 only the maximum moves, giving 0..1. Log ranges are widened further down
            // instead.
            if ((this.MaxValue == this.MinValue) && !this.LogScale)
            {
                if (this.MinValue != 0.0)
                {
                    this.MinValue--;
                }
                this.MaxValue++;
            }
            double range = this.MaxValue - this.MinValue;
            double minStep = 0.0;
            string format = null;
            // The default format string is cleared on each pass and set again only for a manual
            // date format with an empty format string, where GetDateFormat picks one from the
            // range.
            this.Annotation.DefaultAnnoFormatString = "";
            if (dateFormat)
            {
                format = this.AnnoFormatString;
                if ((this.AnnoFormat == C1.Win.C1ChartBase.AnnotationFormatEnum.DateManual) && (format.Length == 0))
                {
                    format = C1.Win.C1ChartBase.DateAxisSteps.GetDateFormat(this.MaxValue, this.MinValue);
                    this.Annotation.DefaultAnnoFormatString = format;
                }
                // minStep is the smallest step of the date format; it rounds the ends outward
                // below and serves as the lower bound of the date unit in CalculateUnits.
                minStep = C1.Win.C1ChartBase.DateAxisSteps.GetAxisStepDays(0.0, (C1.Win.C1ChartBase.AnnotationFormatEnum)this.AnnoFormat, format);
            }
            this.rangeExponent = C1.Win.C1ChartBase.AxisMath.GetExponent10(range);
            if (this.AutoMaxEnabled)
            {
                // On a log axis the automatic maximum rises to the next whole power of the base
                // (850 with base 10 becomes 1000) and the automatic minimum further down drops to
                // the power below (3 becomes 1).
                if (this.LogScale)
                {
                    this.MaxValue = this.FromLogScale(Math.Ceiling(this.ToLogScale(this.MaxValue)));
                }
                else if (dateFormat)
                {
                    // A date end rounded to the step is pushed one more step outward if rounding
                    // moved it inside the data, so the maximum never ends below it; the minimum is
                    // handled the same way.
                    double rounded = C1.Win.C1ChartBase.DateAxisSteps.RoundToStep(this.MaxValue, minStep, true);
                    if (rounded < this.MaxValue)
                    {
                        this.MaxValue = rounded + minStep;
                    }
                    else
                    {
                        this.MaxValue = rounded;
                    }
                }
                else
                {
                    // rangeExponent was taken before the ends moved, so rounding works at the
                    // scale of the data range.
                    this.MaxValue = C1.Win.C1ChartBase.AxisMath.CeilToStep(-this.rangeExponent, this.MaxValue);
                }
            }
            if (this.AutoMinEnabled)
            {
                if (this.LogScale)
                {
                    this.MinValue = this.FromLogScale(Math.Floor(this.ToLogScale(this.MinValue)));
                }
                else if (dateFormat)
                {
                    double rounded = C1.Win.C1ChartBase.DateAxisSteps.RoundToStep(this.MinValue, minStep, false);
                    if (rounded > this.MinValue)
                    {
                        this.MinValue = rounded - minStep;
                    }
                    else
                    {
                        this.MinValue = rounded;
                    }
                }
                else
                {
                    this.MinValue = C1.Win.C1ChartBase.AxisMath.FloorToStep(-this.rangeExponent, this.MinValue);
                }
            }
            if (this.LogScale)
            {
                // A log range that collapsed to one value is widened by one factor of the base
                // each way, e.g. 100..100 with base 10 becomes 10..1000; automatic units on a log
                // axis are the base and 1.
                if (this.MaxValue == this.MinValue)
                {
                    this.MaxValue *= this.LogBaseValue;
                    this.MinValue /= this.LogBaseValue;
                }
                if (this.AutoMajorEnabled)
                {
                    this.MajorUnitValue = this.LogBaseValue;
                }
                if (this.AutoMinorEnabled)
                {
                    this.MinorUnitValue = 1.0;
                }
            }
            else if (this.AutoMajorEnabled || this.AutoMinorEnabled)
            {
                // Linear case: units are computed on the rounded range, then automatic ends are
                // pushed out to whole multiples of the major unit, except on date and value-label
                // axes.
                range = this.MaxValue - this.MinValue;
                this.CalculateUnits(g, dateFormat, format, minStep);
                if ((this.AutoMaxEnabled && (this.MajorUnitValue != 0.0)) && (!dateFormat && !valueLabels))
                {
                    // Remainder of the maximum over the major unit: 87 with unit 20 gives 87 − 4 ×
                    // 20 = 7, so the maximum becomes 87 + 13 = 100 before CeilToStep.
                    range = this.MaxValue - (((int)(this.MaxValue / this.MajorUnitValue)) * this.MajorUnitValue);
                    if (range != 0.0)
                    {
                        this.MaxValue += this.MajorUnitValue - range;
                        this.MaxValue = C1.Win.C1ChartBase.AxisMath.CeilToStep(-this.rangeExponent, this.MaxValue);
                    }
                }
                if ((this.AutoMinEnabled && (this.MajorUnitValue != 0.0)) && (!dateFormat && !valueLabels))
                {
                    // The same for the minimum toward smaller values. The int cast truncates
                    // toward zero, so −7 with unit 5 gives −7 − (−1 × 5) = −2, which is corrected
                    // to 3, and the minimum becomes −10; 3 with unit 20 gives a remainder of 3 and
                    // a minimum of 0.
                    range = this.MinValue - (((int)(this.MinValue / this.MajorUnitValue)) * this.MajorUnitValue);
                    if (range != 0.0)
                    {
                        if (range < 0.0)
                        {
                            range += this.MajorUnitValue;
                        }
                        this.MinValue -= Math.Abs(range);
                        this.MinValue = C1.Win.C1ChartBase.AxisMath.FloorToStep(-this.rangeExponent, this.MinValue);
                    }
                }
            }
            // Linear X axis of a bar chart: the padding is the larger of both groups'
            // GetBarPadding, replaced by one minor unit when 0, or rounded down to whole minor
            // units when larger than one (2.3 with minor unit 1 gives 2). Automatic ends move out
            // by it, SavedMin keeps the unpadded minimum, and units are computed again for the
            // wider range.
            if (this.IsXAxis && !this.LogScale)
            {
                if (this.Groups.HasChartType(Chart2DTypeEnum.Bar))
                {
                    double padding = Math.Max(this.GetBarPadding(this.Groups[0]), this.GetBarPadding(this.Groups[1]));
                    if (padding == 0.0)
                    {
                        padding = this.MinorUnitValue;
                    }
                    else if ((this.MinorUnitValue < padding) && (this.MinorUnitValue != 0.0))
                    {
                        padding = Math.Floor(padding / this.MinorUnitValue) * this.MinorUnitValue;
                    }
                    if (this.AutoMinEnabled)
                    {
                        this.SavedMin = this.MinValue;
                        this.MinValue -= padding;
                    }
                    if (this.AutoMaxEnabled)
                    {
                        this.MaxValue += padding;
                    }
                    this.CalculateUnits(g, dateFormat, format, minStep);
                    return;
                }
                // HiLoOpenClose and Candle charts get one minor unit of room on each automatic
                // end, followed by a fresh unit calculation; a bar chart takes the branch above
                // instead.
                if (this.Groups.HasChartType(Chart2DTypeEnum.HiLoOpenClose) || this.Groups.HasChartType(Chart2DTypeEnum.Candle))
                {
                    if (this.AutoMinEnabled)
                    {
                        this.SavedMin = this.MinValue;
                        this.MinValue -= this.MinorUnitValue;
                    }
                    if (this.AutoMaxEnabled)
                    {
                        this.MaxValue += this.MinorUnitValue;
                    }
                    this.CalculateUnits(g, dateFormat, format, minStep);
                }
            }
        }

        /// <summary>
        /// Scale for polar and radar charts. The X axis always spans 0 to CircularMax. A radius
        /// axis takes an automatic maximum no smaller than the magnitude of the data minimum and an
        /// automatic minimum of 0 when the data go below zero. Label counts come from Bounds, so
        /// LayoutCircular sets Bounds before each call.
        /// </summary>
        private void RecalculateCircular(Graphics g)
        {
            bool xAxis = this.IsXAxis;
            this.SavedMin = double.NaN;
            this.DataMin = this.GetDataMaximum();
            this.DataMax = this.GetDataMinimum();
            if (xAxis)
            {
                this.MaxValue = this.CircularMax;
                this.MinValue = 0.0;
            }
            else
            {
                if (this.AutoMaxEnabled)
                {
                    this.MaxValue = this.DataMin;
                    // E.g., data from −40 to 25 give a maximum of 40 and, below, a minimum of 0;
                    // data from 5 to 25 give 5..25 before rounding.
                    if (Math.Abs(this.DataMax) > this.MaxValue)
                    {
                        this.MaxValue = Math.Abs(this.DataMax);
                    }
                }
                if (this.AutoMinEnabled)
                {
                    if (this.DataMax >= 0.0)
                    {
                        this.MinValue = this.DataMax;
                    }
                    else
                    {
                        this.MinValue = 0.0;
                    }
                }
            }
            double range = this.MaxValue - this.MinValue;
            this.rangeExponent = C1.Win.C1ChartBase.AxisMath.GetExponent10(range);
            if (!xAxis)
            {
                if (this.AutoMaxEnabled)
                {
                    this.MaxValue = C1.Win.C1ChartBase.AxisMath.CeilToStep(-this.rangeExponent, this.MaxValue);
                }
                if (this.AutoMinEnabled)
                {
                    this.MinValue = C1.Win.C1ChartBase.AxisMath.FloorToStep(-this.rangeExponent, this.MinValue);
                }
            }
            if (this.AutoMajorEnabled || this.AutoMinorEnabled)
            {
                bool ownsGraphics = false;
                if ((g == null) && (this.ChartControl != null))
                {
                    g = this.ChartControl.CreateGraphics();
                    if (g != null)
                    {
                        ownsGraphics = true;
                    }
                }
                if (g == null)
                {
                    this.MajorUnitValue = range;
                }
                else
                {
                    SizeF maxSize = SizeF.Empty;
                    SizeF minSize = SizeF.Empty;
                    // With labels hidden an 8 × 8 cell is assumed so tick spacing is still
                    // computed.
                    if (this.TickLabelPosition != TickLabelsEnum.None)
                    {
                        maxSize = g.MeasureString(this.Annotation.getAnnoFormatString(this.MaxValue), this.m_ChartStyle.Font);
                        minSize = g.MeasureString(this.Annotation.getAnnoFormatString(this.MinValue), this.m_ChartStyle.Font);
                    }
                    else
                    {
                        maxSize = new SizeF(8f, 8f);
                        minSize = new SizeF(8f, 8f);
                    }
                    if (ownsGraphics)
                    {
                        g.Dispose();
                    }
                    if (maxSize.Width < minSize.Width)
                    {
                        maxSize.Width = minSize.Width;
                    }
                    if (maxSize.Height < minSize.Height)
                    {
                        maxSize.Height = minSize.Height;
                    }
                    double step = range;
                    // How many label heights fit into the height of the circle's square.
                    int count = this.asInt(this.Bounds.Height / maxSize.Height);
                    if (count > 0)
                    {
                        if (xAxis)
                        {
                            int[] steps = null;
                            // Degree and pi-ratio X axes choose from fixed counts: the first entry
                            // not above count is taken and the count becomes (entry − 1) × 2. With
                            // degrees and a count of 8, entry 7 gives 12 divisions, 30° each on
                            // 360. A count of 2 reaches the final 0, giving −2, so the step stays
                            // the whole range.
                            if (this.IsDegrees)
                            {
                                steps = new int[] { 19, 13, 7, 5, 3, 0 };
                            }
                            else if (this.IsPiRatio)
                            {
                                steps = new int[] { 9, 5, 3, 0 };
                            }
                            if (steps != null)
                            {
                                int index = 0;
                                for (; index < steps.Length; index++)
                                {
                                    if (count >= steps[index])
                                    {
                                        break;
                                    }
                                }
                                count = (steps[index] - 1) * 2;
                            }
                            else
                            {
                                // Other X axes: at most 5 by height unless more than 5 fit by
                                // width; the count becomes (count − 1) × 2, lowered by 2 when it
                                // is 6 or more and not a multiple of 4, and capped at 36. So 5
                                // gives 8, and 6 by width gives 10, lowered to 8.
                                if (count > 5)
                                {
                                    count = 5;
                                    int widthCount = this.asInt(this.Bounds.Width / maxSize.Width);
                                    if (widthCount > 5)
                                    {
                                        count = widthCount;
                                    }
                                }
                                count = (count - 1) * 2;
                                if ((count >= 6) && ((count % 4) != 0))
                                {
                                    count -= 2;
                                }
                                if (count > 36)
                                {
                                    count = 36;
                                }
                            }
                        }
                        else
                        {
                            // Radius axes at East or West count label widths instead; either way
                            // only a quarter of the count is used, so fewer than 4 fitting labels
                            // leave the step at the whole range.
                            if ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.East) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.West))
                            {
                                count = this.asInt(this.Bounds.Width / maxSize.Width);
                            }
                            count /= 4;
                        }
                        if (count > 0)
                        {
                            range /= count;
                        }
                        if (xAxis)
                        {
                            // X-axis steps are used unrounded with 6 label decimals; radius steps
                            // go through the same NiceStep and NiceRound fallbacks as
                            // CalculateUnits.
                            step = range;
                            this.LabelDecimals = 6;
                        }
                        else
                        {
                            this.LabelDecimals = C1.Win.C1ChartBase.AxisMath.GetExponent10(range);
                            step = C1.Win.C1ChartBase.AxisMath.NiceStep(2.0 * range, -this.rangeExponent, true);
                            if (step < range)
                            {
                                step = C1.Win.C1ChartBase.AxisMath.NiceStep(range, -this.rangeExponent + 1, false);
                            }
                            if (step < range)
                            {
                                step = C1.Win.C1ChartBase.AxisMath.NiceRound(range);
                            }
                        }
                        if (this.AutoMajorEnabled)
                        {
                            this.MajorUnitValue = step;
                        }
                    }
                }
                if (this.AutoMinorEnabled)
                {
                    this.MinorUnitValue = this.MajorUnitValue / 2.0;
                }
            }
        }

        /// <summary>
        /// Recomputes the axis scale from the current data.
        /// </summary>
        internal void UpdateScale(Graphics g)
        {
            // Dropping the cached extents makes the next GetDataExtent rebuild them from the
            // current data, for this axis and for the other axes of the area.
            this.OwnerArea.extents = null;
            if (this.IsCircular)
            {
                this.RecalculateCircular(g);
            }
            else
            {
                this.Recalculate(g);
            }
        }

        internal bool IsDisplayed
        {
            get
            {
                // Both flags must be set: RangeVisible depends on data being present, Visible on
                // the user's setting.
                return this.RangeVisible & this.Visible;
            }
        }

        /// <summary>
        /// Merges one candidate into a running extent. NaN candidates and holes are ignored, a NaN
        /// current counts as unset, and on a cartesian log axis a non-positive candidate is refused
        /// when the extent is unset or when it would lower the minimum. current is returned
        /// unchanged when nothing qualifies.
        /// </summary>
        private double UpdateExtent(ChartGroup group, double current, double candidate, bool maximum)
        {
            if (!double.IsNaN(candidate) && !group.ChartData.IsHole(candidate))
            {
                if (double.IsNaN(current))
                {
                    if (this.LogScale && this.IsCartesian)
                    {
                        if (candidate > 0.0)
                        {
                            current = candidate;
                        }
                    }
                    else
                    {
                        current = candidate;
                    }
                }
                else if (maximum)
                {
                    if (candidate > current)
                    {
                        current = candidate;
                    }
                }
                else if (candidate < current)
                {
                    if (this.LogScale && this.IsCartesian)
                    {
                        if (candidate > 0.0)
                        {
                            current = candidate;
                        }
                    }
                    else
                    {
                        current = candidate;
                    }
                }
            }
            return current;
        }

        /// <summary>
        /// Builds the area's DataExtents once and caches it in OwnerArea.extents, then returns this
        /// axis's part. X extents are merged across all axis-type groups; Y comes from group 0 and
        /// Y2 from the other indices, assigned rather than merged, with 0..1 for a 100% stacked
        /// group. Callers needing fresh data clear the cache first, as UpdateScale and AutoPosition
        /// do.
        /// </summary>
        private double GetDataExtent(bool maximum)
        {
            double result = double.NaN;
            ChartGroup group = null;
            DataExtents extents = this.OwnerArea.extents;
            if (extents == null)
            {
                extents = new DataExtents();
                this.OwnerArea.extents = extents;
                for (int count = this.Groups.Count, index = 0; index < count; index++)
                {
                    group = this.Groups[index];
                    if (group.isAxisType)
                    {
                        ChartData chartData = group.ChartData;
                        double maxX = 0.0;
                        double minX = 0.0;
                        double maxY = 0.0;
                        double minY = 0.0;
                        // On a cartesian log axis the fitted bounds are asked for with the log
                        // settings of X and of the group's value axis: Y for group 0, Y2 for the
                        // others.
                        if (this.LogScale && this.IsCartesian)
                        {
                            if (index == 0)
                            {
                                chartData.GetFittedBounds(ref maxX, ref minX, ref maxY, ref minY, this.OwnerArea.AxisX.IsLogarithmic, this.OwnerArea.AxisY.IsLogarithmic);
                            }
                            else
                            {
                                chartData.GetFittedBounds(ref maxX, ref minX, ref maxY, ref minY, this.OwnerArea.AxisX.IsLogarithmic, this.OwnerArea.AxisY2.IsLogarithmic);
                            }
                        }
                        else
                        {
                            chartData.GetDataBounds(ref maxX, ref minX, ref maxY, ref minY);
                        }
                        // Gantt bars get extra room: halfWidth = Width / 200, e.g. 0.4 for 80.
                        // Unless labels come from X values, the X range becomes −0.4 to (visible
                        // series − 1) + 0.4, one slot per series; on a log axis a negative minimum
                        // is replaced by 1% of the maximum.
                        if (group.ChartType == Chart2DTypeEnum.Gantt)
                        {
                            double halfWidth = group.Gantt.Width / 200.0;
                            if (group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
                            {
                                maxX += halfWidth;
                                minX -= halfWidth;
                            }
                            else
                            {
                                maxX = group.ChartData.SeriesList.VisibleCount - 1 + halfWidth;
                                minX = -halfWidth;
                            }
                            if (this.LogScale && (minX < 0.0))
                            {
                                minX = 0.01 * maxX;
                            }
                        }
                        extents.MaxX = this.UpdateExtent(group, extents.MaxX, maxX, true);
                        extents.MinX = this.UpdateExtent(group, extents.MinX, minX, false);
                        if (index == 0)
                        {
                            if (group._is100PcStacked)
                            {
                                extents.MaxY = 1.0;
                                extents.MinY = 0.0;
                            }
                            else
                            {
                                extents.MaxY = maxY;
                                extents.MinY = minY;
                            }
                        }
                        else if (group._is100PcStacked)
                        {
                            extents.MaxY2 = 1.0;
                            extents.MinY2 = 0.0;
                        }
                        else
                        {
                            extents.MaxY2 = maxY;
                            extents.MinY2 = minY;
                        }
                    }
                }
            }
            switch (this.AxisId)
            {
                case AxisIdEnum.X:
                    if (maximum)
                    {
                        result = extents.MaxX;
                    }
                    else
                    {
                        result = extents.MinX;
                    }
                    break;

                case AxisIdEnum.Y:
                    if (maximum)
                    {
                        result = extents.MaxY;
                    }
                    else
                    {
                        result = extents.MinY;
                    }
                    break;

                case AxisIdEnum.Y2:
                    if (maximum)
                    {
                        result = extents.MaxY2;
                    }
                    else
                    {
                        result = extents.MinY2;
                    }
                    break;
            }
            return result;
        }

        private double GetDataMaximum()
        {
            return this.GetDataExtent(true);
        }

        private double GetDataMinimum()
        {
            return this.GetDataExtent(false);
        }

        /// <summary>
        /// Same owner as OwnerArea; LayoutAxis widens its remainingRect to cover the labels.
        /// </summary>
        private AxisChartArea LayoutArea
        {
            get
            {
                return (AxisChartArea)(this.m_owner);
            }
        }

        protected override int GetContentWidth(Graphics g, int height)
        {
            return base.GetContentWidth(g, height);
        }

        protected override int GetContentHeight(Graphics g, int width)
        {
            return base.GetContentHeight(g, width);
        }

        /// <summary>
        /// East and West axes run vertically; label counts, pixel mapping and tick shapes all
        /// branch on this.
        /// </summary>
        internal bool IsVertical
        {
            get
            {
                return ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.West) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.East));
            }
        }

        /// <summary>
        /// Bottom maps to Near, Top to Far and anything else to Center; SetVerticalAlignment maps
        /// back the other way.
        /// </summary>
        internal StringAlignment GetVerticalAlignment()
        {
            if (this.Style.VerticalAlignment == C1.Util.Styles.AlignVertEnum.Bottom)
            {
                return StringAlignment.Near;
            }
            if (this.Style.VerticalAlignment == C1.Util.Styles.AlignVertEnum.Top)
            {
                return StringAlignment.Far;
            }
            return StringAlignment.Center;
        }

        internal StringAlignment GetHorizontalAlignment()
        {
            if (this.Style.HorizontalAlignment == C1.Util.Styles.AlignHorzEnum.Near)
            {
                return StringAlignment.Near;
            }
            if (this.Style.HorizontalAlignment == C1.Util.Styles.AlignHorzEnum.Far)
            {
                return StringAlignment.Far;
            }
            return StringAlignment.Center;
        }

        internal void SetVerticalAlignment(StringAlignment alignment)
        {
            if (alignment == StringAlignment.Near)
            {
                this.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
            }
            else if (alignment == StringAlignment.Far)
            {
                this.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Top;
            }
            else
            {
                this.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center;
            }
        }

        internal void SetHorizontalAlignment(StringAlignment alignment)
        {
            if (alignment == StringAlignment.Near)
            {
                this.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
            }
            else if (alignment == StringAlignment.Far)
            {
                this.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Far;
            }
            else
            {
                this.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Center;
            }
        }

        /// <summary>
        /// Alignment along the axis direction: the style's vertical alignment on vertical axes and
        /// its horizontal one on horizontal axes, which lets RotateCompass carry it over a change
        /// of side.
        /// </summary>
        internal StringAlignment TextAlignment
        {
            get
            {
                if (this.IsVertical)
                {
                    return this.GetVerticalAlignment();
                }
                return this.GetHorizontalAlignment();
            }
            set
            {
                if (this.IsVertical)
                {
                    this.SetVerticalAlignment(value);
                }
                else
                {
                    this.SetHorizontalAlignment(value);
                }
            }
        }

        /// <summary>
        /// Steps Rotation to the next RotationEnum value, wrapping to the first; the enum's integer
        /// is used as its index in Enum.GetValues, which holds while the values run 0, 1, 2 in
        /// order.
        /// </summary>
        internal void RotateNext()
        {
            C1.Util.Styles.RotationEnum[] rotations = (C1.Util.Styles.RotationEnum[])Enum.GetValues(typeof(C1.Util.Styles.RotationEnum));
            int index = (int)this.Rotation;
            int length = rotations.Length;
            index = (index + 1) % length;
            this.Rotation = rotations[index];
        }

        internal void RotatePrevious()
        {
            C1.Util.Styles.RotationEnum[] rotations = (C1.Util.Styles.RotationEnum[])Enum.GetValues(typeof(C1.Util.Styles.RotationEnum));
            int index = (int)this.Rotation;
            int length = rotations.Length;
            // Adding length before the modulo keeps the index non-negative, so the first value
            // wraps to the last.
            index = (index - 1 + length) % length;
            this.Rotation = rotations[index];
        }

        /// <summary>
        /// Moves the axis between horizontal and vertical sides. When isXAxis matches this axis,
        /// North turns to East and South to West; otherwise East turns to North and West to South.
        /// Rotation moves one step with each change. The Near or Far written first lands on the old
        /// direction's alignment because the compass changes afterwards; the alignment read at the
        /// start is then written along the new direction.
        /// </summary>
        internal void RotateCompass(bool isXAxis)
        {
            CompassEnum compass = (CompassEnum)this.m_compass;
            StringAlignment alignment = this.TextAlignment;
            CompassEnum original = compass;
            if (isXAxis.Equals(this.IsXAxis))
            {
                if (compass == CompassEnum.North)
                {
                    compass = CompassEnum.East;
                    this.TextAlignment = StringAlignment.Far;
                    this.RotateNext();
                }
                else if (compass == CompassEnum.South)
                {
                    compass = CompassEnum.West;
                    this.TextAlignment = StringAlignment.Near;
                    this.RotatePrevious();
                }
            }
            else if (compass == CompassEnum.East)
            {
                compass = CompassEnum.North;
                this.TextAlignment = StringAlignment.Far;
                this.RotatePrevious();
            }
            else if (compass == CompassEnum.West)
            {
                compass = CompassEnum.South;
                this.TextAlignment = StringAlignment.Near;
                this.RotateNext();
            }
            if (!compass.Equals(original))
            {
                this.m_compass = (C1.Win.C1ChartBase.CompassEnum)compass;
                this.TextAlignment = alignment;
            }
        }

        /// <summary>
        /// Gets or sets the maximum value of the axis.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the maximum value of the axis")]
        public double Maximum
        {
            get
            {
                return this.MaxValue;
            }
            set
            {
                // Before the axis is owned the value is stored without side effects. Once owned,
                // the maximum becomes manual. With an active scroll bar a value inside the bar's
                // Min..Max moves the bar instead of MaxValue: Min 0, Max 100, Scale 0.2 and a
                // value of 60 give (0.6 − 0.2) / 0.8 = 0.5; values outside are dropped.
                if (this.m_owner == null)
                {
                    this.MaxValue = value;
                }
                else
                {
                    this.AutoMaxEnabled = false;
                    if (this.MaxValue != value)
                    {
                        if (this.scrollBar.IsActive)
                        {
                            if ((value >= this.scrollBar.Min) && (value <= this.scrollBar.Max))
                            {
                                this.scrollBar.Value = (((value - this.scrollBar.Min) / (this.scrollBar.Max - this.scrollBar.Min)) - this.scrollBar.Scale) / (1.0 - this.scrollBar.Scale);
                            }
                        }
                        else
                        {
                            // A maximum at or below the minimum drags the minimum down to keep the
                            // old span: 0..10 with a new maximum of −5 becomes −15..−5. Near
                            // double.MinValue the minimum is clamped there instead of overflowing.
                            if (value <= this.MinValue)
                            {
                                if (value > (double.MinValue + (this.MaxValue - this.MinValue)))
                                {
                                    this.MinValue = value - (this.MaxValue - this.MinValue);
                                }
                                else
                                {
                                    this.MinValue = double.MinValue;
                                }
                            }
                            this.MaxValue = value;
                            // Recalculate runs with AutoMaxEnabled clear, so the new maximum
                            // stays, while an automatic minimum and automatic units adapt to it.
                            this.Recalculate(null);
                            this.NotifyChanges();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets the minimum value of the axis.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the minimum value of the axis")]
        public double Minimum
        {
            get
            {
                return this.MinValue;
            }
            set
            {
                if (this.m_owner == null)
                {
                    this.MinValue = value;
                }
                else
                {
                    this.AutoMinEnabled = false;
                    if (this.MinValue != value)
                    {
                        if (this.scrollBar.IsActive)
                        {
                            if ((value >= this.scrollBar.Min) && (value <= this.scrollBar.Max))
                            {
                                // The bar value for a minimum is (value − Min) / ((Max − Min) × (1
                                // − Scale)); with Min 0, Max 100 and Scale 0.2 a minimum of 40
                                // gives 0.5, the same bar value as a maximum of 60 in the Maximum
                                // setter.
                                this.scrollBar.Value = (value - this.scrollBar.Min) / ((this.scrollBar.Max - this.scrollBar.Min) * (1.0 - this.scrollBar.Scale));
                            }
                        }
                        else
                        {
                            // A minimum at or above the maximum pushes the maximum up by the old
                            // span, clamped to double.MaxValue.
                            if (value >= this.MaxValue)
                            {
                                if (value < (double.MaxValue - (this.MaxValue - this.MinValue)))
                                {
                                    this.MaxValue = value + (this.MaxValue - this.MinValue);
                                }
                                else
                                {
                                    this.MaxValue = double.MaxValue;
                                }
                            }
                            this.MinValue = value;
                            this.Recalculate(null);
                            this.NotifyChanges();
                        }
                    }
                }
            }
        }

        private ArgumentException CreateArrayException()
        {
            return new ArgumentException(LocalizationStrings.DI("Arrays cannot be used for min and max axis values"));
        }

        /// <summary>
        /// Fixes both ends at once without the ordering checks of Maximum and Minimum and without
        /// consulting the scroll bar; a min above max is stored as given.
        /// </summary>
        public void SetRange(double min, double max)
        {
            this.AutoMinEnabled = false;
            this.AutoMaxEnabled = false;
            this.MinValue = min;
            this.MaxValue = max;
            this.Recalculate(null);
            this.NotifyChanges();
        }

        /// <summary>
        /// Can be used to set the min and max using a range which can contain defined data type values.
        /// </summary>
        public void SetRangeValues(object min, object max)
        {
            double maxValue = 0.0;
            double minValue = 0.0;
            // A null end keeps its current value and its Auto flag. Other values, such as dates,
            // become doubles through C1ChartDataConverter, and arrays throw an ArgumentException.
            if (min == null)
            {
                minValue = this.MinValue;
            }
            else
            {
                if (min is Array)
                {
                    throw this.CreateArrayException();
                }
                C1ChartDataConverter converter = new C1ChartDataConverter(min);
                minValue = converter.DoubleVal;
                this.AutoMinEnabled = false;
            }
            if (max == null)
            {
                maxValue = this.MaxValue;
            }
            else
            {
                if (max is Array)
                {
                    throw this.CreateArrayException();
                }
                C1ChartDataConverter converter = new C1ChartDataConverter(max);
                maxValue = converter.DoubleVal;
                this.AutoMaxEnabled = false;
            }
            // The converted ends are put in order, so SetRangeValues(10, 2) sets 2..10.
            if (minValue > maxValue)
            {
                double swap = minValue;
                minValue = maxValue;
                maxValue = swap;
            }
            this.MinValue = minValue;
            this.MaxValue = maxValue;
            this.Recalculate(null);
            this.NotifyChanges();
        }

        /// <summary>
        /// Converts the minimum back to the requested type, defaulting to double when T is null;
        /// GetMinObject passes the data type of the axis.
        /// </summary>
        public object ConvertMin(Type T)
        {
            if (T == null)
            {
                T = typeof(double);
            }
            C1ChartDataConverter converter = new C1ChartDataConverter(this.MinValue);
            return converter.GetValueForType(T);
        }

        public object ConvertMax(Type T)
        {
            if (T == null)
            {
                T = typeof(double);
            }
            C1ChartDataConverter converter = new C1ChartDataConverter(this.MaxValue);
            return converter.GetValueForType(T);
        }

        /// <summary>
        /// Type of the X or Y data of the first series in the axis's group (group 1 for Y2, group 0
        /// otherwise); double when the group is null or has no series.
        /// </summary>
        private Type GetDataType()
        {
            Type type = typeof(double);
            ChartGroup group = this.IsY2Axis ? this.Groups[1] : this.Groups[0];
            if (group != null)
            {
                ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;
                if (seriesList.Count > 0)
                {
                    if (this.IsXAxis)
                    {
                        type = seriesList[0].X.DataType;
                    }
                    else
                    {
                        type = seriesList[0].Y.DataType;
                    }
                }
            }
            return type;
        }

        public object GetMinObject()
        {
            return this.ConvertMin(this.GetDataType());
        }

        public object GetMaxObject()
        {
            return this.ConvertMax(this.GetDataType());
        }

        /// <summary>
        /// Gets the name of the axis
        /// </summary>
        [LocalizedDescription("Gets the axis name")]
        public string AxisName
        {
            get
            {
                return this.axisName;
            }
        }

        public override string ToString()
        {
            return ("Axis" + this.axisName);
        }

        /// <summary>
        /// Changing the rotation only notifies; CalculateUnits and MeasureAnnotation read it on the
        /// next layout.
        /// </summary>
        [LocalizedDescription("Gets or sets the clockwise angle of rotation for the axis annotations"), RefreshProperties(RefreshProperties.Repaint)]
        public int AnnotationRotation
        {
            get
            {
                return this.Annotation.AnnotationRotation;
            }
            set
            {
                this.Annotation.AnnotationRotation = value;
                this.NotifyChanges();
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the annotation format")]
        public virtual C1.Win.C1ChartBase.AnnotationFormatEnum AnnoFormat
        {
            get
            {
                return (C1.Win.C1ChartBase.AnnotationFormatEnum)this.Annotation.AnnoFormat;
            }
            set
            {
                this.Annotation.AnnoFormat = (C1.Win.C1ChartBase.AnnotationFormatEnum)value;
                this.NotifyChanges();
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or set the annotation format string used with manual formats")]
        public virtual string AnnoFormatString
        {
            get
            {
                return this.Annotation.AnnoFormatString;
            }
            set
            {
                this.Annotation.AnnoFormatString = value;
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// Values of 0 or below are stored as 1, so tick lengths and the axis strip never collapse
        /// to zero.
        /// </summary>
        [LocalizedDescription("Get or sets the thickness of the axis in pixels"), RefreshProperties(RefreshProperties.Repaint)]
        public int Thickness2
        {
            get
            {
                return this.Thickness;
            }
            set
            {
                if (value > 0)
                {
                    this.Thickness = value;
                }
                else
                {
                    this.Thickness = 1;
                }
                this.NotifyChanges();
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Get or sets whether the axis is normal or reversed")]
        public bool Reversed2
        {
            get
            {
                return this.Reversed;
            }
            set
            {
                this.Reversed = value;
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// For a radar X axis with major ticks counted by DrawGridAndTicks, the unit is CircularMax
        /// split among them, e.g. 360 over 6 spokes gives 60, and MajorUnitValue is ignored. The
        /// setter stores the value in every case but clears AutoMajorEnabled and notifies only on
        /// an owned axis.
        /// </summary>
        [LocalizedDescription("Gets or sets the units between major tick marks"), RefreshProperties(RefreshProperties.Repaint)]
        public double MajorUnit
        {
            get
            {
                if (this.IsRadar && this.IsXAxis && (this.majorTickCount > 0))
                {
                    return this.CircularMax / this.majorTickCount;
                }
                return this.MajorUnitValue;
            }
            set
            {
                this.MajorUnitValue = value;
                if (this.m_owner != null)
                {
                    this.AutoMajorEnabled = false;
                    this.NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Radar X minor unit is half the spoke spacing: 360 over 6 spokes gives 30.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the units between minor tick marks")]
        public double MinorUnit
        {
            get
            {
                if (this.IsRadar && this.IsXAxis && (this.majorTickCount > 0))
                {
                    return this.CircularMax / (2 * this.majorTickCount);
                }
                return this.MinorUnitValue;
            }
            set
            {
                this.MinorUnitValue = value;
                if (this.m_owner != null)
                {
                    this.AutoMinorEnabled = false;
                    this.NotifyChanges();
                }
            }
        }

        /// <summary>
        /// Only stores the flag and notifies; no recalculation happens in this setter.
        /// </summary>
        [LocalizedDescription("Get or sets whether major tickmark values are calculated automatically"), RefreshProperties(RefreshProperties.Repaint)]
        public bool AutoMajorUnit
        {
            get
            {
                return this.AutoMajorEnabled;
            }
            set
            {
                this.AutoMajorEnabled = value;
                this.NotifyChanges();
            }
        }

        [LocalizedDescription("Get or sets whether minor tickmark values are calculated automatically"), RefreshProperties(RefreshProperties.Repaint)]
        public bool AutoMinorUnit
        {
            get
            {
                return this.AutoMinorEnabled;
            }
            set
            {
                this.AutoMinorEnabled = value;
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets whether the axis maximum value is calculated automatically.
        /// </summary>
        [LocalizedDescription("Gets or sets whether the axis maximum value is calculated automatically"), RefreshProperties(RefreshProperties.Repaint)]
        public bool AutoMaximum
        {
            get
            {
                return this.AutoMaxEnabled;
            }
            // On an owned axis, switching auto on recalculates at once and notifies; switching it
            // off keeps the current maximum as the fixed value and does not notify.
            set
            {
                if (this.m_owner == null)
                {
                    this.AutoMaxEnabled = value;
                }
                else if (value != this.AutoMaxEnabled)
                {
                    this.AutoMaxEnabled = value;
                    if (value)
                    {
                        this.Recalculate(null);
                        this.NotifyChanges();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the axis minimum value is calculated automatically.
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets whether the axis minimum value is calculated automatically")]
        public bool AutoMinimum
        {
            get
            {
                return this.AutoMinEnabled;
            }
            // Same rules as AutoMaximum, for the minimum.
            set
            {
                if (this.m_owner == null)
                {
                    this.AutoMinEnabled = value;
                }
                else if (value != this.AutoMinEnabled)
                {
                    this.AutoMinEnabled = value;
                    if (value)
                    {
                        this.Recalculate(null);
                        this.NotifyChanges();
                    }
                }
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the type of major tickmark")]
        public TickMarksEnum MajorTickMark
        {
            get
            {
                return this.MajorTickMarks;
            }
            set
            {
                this.MajorTickMarks = value;
                this.NotifyChanges();
            }
        }

        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the type of minor tickmark")]
        public TickMarksEnum MinorTickMark
        {
            get
            {
                return this.MinorTickMarks;
            }
            set
            {
                this.MinorTickMarks = value;
                this.NotifyChanges();
            }
        }

        [LocalizedDescription("Gets or sets the placement of the annotation labels relative the axis"), RefreshProperties(RefreshProperties.Repaint)]
        public TickLabelsEnum TickLabelsPlacement
        {
            get
            {
                return this.TickLabelPosition;
            }
            set
            {
                this.TickLabelPosition = value;
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the major grid lines object
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the major grid lines object")]
        public ChartGridStyle MajorGridLines
        {
            get
            {
                return this.MajorGridStyle;
            }
            // The new style is bound to this axis before being stored; a null value is not
            // accepted, because SetNotifier is called on it.
            set
            {
                value.SetNotifier(this);
                this.MajorGridStyle = value;
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the minor grid lines object
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the minor grid lines object")]
        public ChartGridStyle MinorGridLines
        {
            get
            {
                return this.MinorGridStyle;
            }
            set
            {
                value.SetNotifier(this);
                this.MinorGridStyle = value;
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// Gets or sets the method of annotation
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint), LocalizedDescription("Gets or sets the method of annotation")]
        public AnnotationMethodEnum AnnotationMethod
        {
            get
            {
                return this.AnnoMethod;
            }
            set
            {
                this.AnnoMethod = value;
                this.NotifyChanges();
            }
        }

        [LocalizedDescription("Gets the ValueLabels collection for this axis"), RefreshProperties(RefreshProperties.Repaint)]
        public ValueLabelsCollection ValueLabels
        {
            get
            {
                return this.ValueLabelsList;
            }
        }

        /// <summary>
        /// Reports false on a circular chart once groups exist; the setter recalculates only when
        /// the flag changes on an owned axis.
        /// </summary>
        public bool IsLogarithmic
        {
            get
            {
                if ((this.Groups != null) && this.IsCircular)
                {
                    return false;
                }
                return this.LogScale;
            }
            set
            {
                if (this.m_owner == null)
                {
                    this.LogScale = value;
                }
                else if (this.LogScale != value)
                {
                    this.LogScale = value;
                    this.Recalculate(null);
                    this.NotifyChanges();
                }
            }
        }

        /// <summary>
        /// With autoOrigin the crossing is an end of the other axis (Y for X, X for Y and Y2):
        /// South and West sit at its minimum, North and East at its maximum, swapped when this axis
        /// is reversed; another compass falls through to originValue. The setter accepts only
        /// values inside the other axis's range, then turns autoOrigin off; others are dropped
        /// silently.
        /// </summary>
        public double Origin
        {
            get
            {
                if (this.autoOrigin)
                {
                    ChartAxis axis = this.OwnerArea.AxisX;
                    if (this.IsXAxis)
                    {
                        axis = this.OwnerArea.AxisY;
                    }
                    switch (this.Compass2)
                    {
                        case CompassEnum.South:
                        case CompassEnum.West:
                            if (this.Reversed)
                            {
                                return axis.Maximum;
                            }
                            return axis.Minimum;
                        case CompassEnum.North:
                        case CompassEnum.East:
                            if (this.Reversed)
                            {
                                return axis.Minimum;
                            }
                            return axis.Maximum;
                    }
                }
                return this.originValue;
            }
            set
            {
                if (this.m_owner == null)
                {
                    this.originValue = value;
                }
                else if (this.Origin != value)
                {
                    ChartAxis axis = this.OwnerArea.AxisX;
                    if (this.IsXAxis)
                    {
                        axis = this.OwnerArea.AxisY;
                    }
                    if ((value >= axis.Minimum) && (value <= axis.Maximum))
                    {
                        this.autoOrigin = false;
                        this.originValue = value;
                        this.NotifyChanges();
                    }
                }
            }
        }

        public bool AutoOrigin
        {
            get
            {
                return this.autoOrigin;
            }
            // Only stores the flag and notifies when it changes; the position follows on the next
            // layout.
            set
            {
                if (this.m_owner == null)
                {
                    this.autoOrigin = value;
                }
                else if (this.autoOrigin != value)
                {
                    this.autoOrigin = value;
                    this.NotifyChanges();
                }
            }
        }

        internal int EnableMode
        {
            get
            {
                return this.enableMode;
            }
            set
            {
                this.enableMode = value;
            }
        }

        /// <summary>
        /// Reports whether the axis is enabled from enableMode; see the two branches below for the
        /// automatic state 0.
        /// </summary>
        public bool Enabled
        {
            get
            {
                if ((this.enableMode == 0) && (this.m_owner != null))
                {
                    // With enableMode 0 and no 3D depth effect the answer follows IsArea; with a
                    // depth effect it falls to enableMode > 0, which is false for 0.
                    bool hasDepth = this.Groups.HasAny3DPlot && this.OwnerArea.PlotAreaView.view3D.HasDepthEffect;
                    if (!hasDepth)
                    {
                        return this.IsArea;
                    }
                }
                return (this.enableMode > 0);
            }
            set
            {
                if (this.m_owner == null)
                {
                    if (value)
                    {
                        this.enableMode = 1;
                    }
                    else
                    {
                        this.enableMode = 0;
                    }
                    return;
                }
                // Owned axes record an explicit choice: true becomes 1 and false becomes −1, so
                // this setter cannot bring back the automatic 0; unowned axes map false to 0.
                if (value)
                {
                    if (this.enableMode <= 0)
                    {
                        this.enableMode = 1;
                    }
                }
                else if (this.enableMode >= 0)
                {
                    this.enableMode = -1;
                }
                this.NotifyChanges();
            }
        }

        /// <summary>
        /// Setting the compass turns off automatic compass choice, so layout keeps it and
        /// ValidateCompass only corrects a side that does not fit.
        /// </summary>
        public CompassEnum Compass2
        {
            get
            {
                return (CompassEnum)this.Compass;
            }
            set
            {
                this.AutoCompassEnabled = false;
                Compass = (C1.Win.C1ChartBase.CompassEnum)value;
            }
        }

        /// <summary>
        /// Pixels per axis unit (per log unit on log axes). Vertical axes divide by min − max so
        /// values grow upward: 0..100 over 200 pixels gives −2. Horizontal axes are positive:
        /// 0..100 over 300 pixels gives 3. Reversed negates the result, and a zero range becomes ±1
        /// to avoid division by zero. On circular charts it is radius pixels per unit of the Y axis
        /// range.
        /// </summary>
        internal double PixelScale
        {
            get
            {
                double scale = 1.0;
                double range;
                if (this.IsCartesian)
                {
                    if (this.IsVertical)
                    {
                        if (this.LogScale)
                        {
                            range = this.ToLogScale(this.MinValue) - this.ToLogScale(this.MaxValue);
                        }
                        else
                        {
                            range = this.MinValue - this.MaxValue;
                        }
                        if (range == 0.0)
                        {
                            range = -1.0;
                        }
                        scale = this.m_size.Height;
                    }
                    else
                    {
                        if (this.LogScale)
                        {
                            range = this.ToLogScale(this.MaxValue) - this.ToLogScale(this.MinValue);
                        }
                        else
                        {
                            range = this.MaxValue - this.MinValue;
                        }
                        if (range == 0.0)
                        {
                            range = 1.0;
                        }
                        scale = this.m_size.Width;
                    }
                    if (this.Reversed)
                    {
                        range = -range;
                    }
                }
                else
                {
                    range = this.OwnerArea.AxisY.MaxValue - this.OwnerArea.AxisY.MinValue;
                    if (range == 0.0)
                    {
                        range = 1.0;
                    }
                    scale = this.half(this.Bounds.Width);
                }
                scale /= range;
                return scale;
            }
        }

        /// <summary>
        /// The pixel for value 0, so that ToPixel is value × PixelScale + PixelOrigin. For the
        /// vertical 0..100 axis over 200 pixels at Y: Y − (−2 × 100) = Y + 200, so 0 lands at the
        /// bottom and 100 at Y. Reversed anchors the other end, depthShifted moves it back by the
        /// 3D offset, and circular axes use the circle's center.
        /// </summary>
        internal double PixelOrigin
        {
            get
            {
                double origin = 0.0;
                if (this.IsCartesian)
                {
                    if (this.IsVertical)
                    {
                        origin = this.m_location.Y;
                        if (this.depthShifted)
                        {
                            origin -= C1.Win.C1ChartBase.AxisMath.FloatToInt(this.OwnerArea.PlotAreaView.view3D.OffsetY);
                        }
                        if (this.LogScale)
                        {
                            if (this.Reversed)
                            {
                                origin -= this.PixelScale * this.ToLogScale(this.MinValue);
                            }
                            else
                            {
                                origin -= this.PixelScale * this.ToLogScale(this.MaxValue);
                            }
                        }
                        else if (this.Reversed)
                        {
                            origin -= this.PixelScale * this.MinValue;
                        }
                        else
                        {
                            origin -= this.PixelScale * this.MaxValue;
                        }
                    }
                    else
                    {
                        origin = this.m_location.X;
                        if (this.depthShifted)
                        {
                            origin -= C1.Win.C1ChartBase.AxisMath.FloatToInt(this.OwnerArea.PlotAreaView.view3D.OffsetX);
                        }
                        if (!this.LogScale)
                        {
                            if (this.Reversed)
                            {
                                origin -= this.PixelScale * this.MaxValue;
                            }
                            else
                            {
                                origin -= this.PixelScale * this.MinValue;
                            }
                        }
                        else if (this.Reversed)
                        {
                            origin -= this.PixelScale * this.ToLogScale(this.MaxValue);
                        }
                        else
                        {
                            origin -= this.PixelScale * this.ToLogScale(this.MinValue);
                        }
                    }
                }
                else if (this.IsXAxis)
                {
                    origin = this.Center.X;
                }
                else
                {
                    origin = this.Center.Y;
                }
                return origin;
            }
        }

        /// <summary>
        /// Keeps a manually set compass on a side that matches the axis orientation: X moves to
        /// West when the area is inverted and it sits North or South, and to South when not
        /// inverted and it sits East or West. Y falls back to South or West and Y2 to North or East
        /// in the same way; valid sides stay.
        /// </summary>
        private void ValidateCompass()
        {
            switch (this.AxisId)
            {
                case AxisIdEnum.X:
                    if (this.IsSwapped)
                    {
                        if ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.North) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.South))
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.West;
                        }
                    }
                    else if ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.West) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.East))
                    {
                        this.m_compass = C1.Win.C1ChartBase.CompassEnum.South;
                    }
                    break;
                case AxisIdEnum.Y:
                    if (this.IsSwapped)
                    {
                        if ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.West) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.East))
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.South;
                        }
                    }
                    else if ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.North) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.South))
                    {
                        this.m_compass = C1.Win.C1ChartBase.CompassEnum.West;
                    }
                    break;
                case AxisIdEnum.Y2:
                    if (this.IsSwapped)
                    {
                        if ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.West) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.East))
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.North;
                        }
                    }
                    else if ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.North) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.South))
                    {
                        this.m_compass = C1.Win.C1ChartBase.CompassEnum.East;
                    }
                    break;
            }
        }

        /// <summary>
        /// For cartesian charts, settles the compass as AutoPosition does, then sets the axis depth
        /// across its direction. South and West save the bottom or right edge and write it back
        /// after changing height or width; North shifts Bounds.Y by the change; East changes width
        /// only.
        /// </summary>
        internal void SetSize(int size)
        {
            if (!this.IsCartesian)
            {
                return;
            }
            if (this.AutoCompassEnabled)
            {
                switch (this.AxisId)
                {
                    case AxisIdEnum.X:
                        if (this.IsSwapped)
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.West;
                        }
                        else
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.South;
                        }
                        break;
                    case AxisIdEnum.Y:
                        if (this.IsSwapped)
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.South;
                        }
                        else
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.West;
                        }
                        break;
                    case AxisIdEnum.Y2:
                        if (this.IsSwapped)
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.North;
                        }
                        else
                        {
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.East;
                        }
                        break;
                }
            }
            else
            {
                this.ValidateCompass();
            }
            int edge = 0;
            switch (this.m_compass)
            {
                case C1.Win.C1ChartBase.CompassEnum.North:
                    this.Bounds.Y += size - this._height;
                    this._height = size;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.South:
                    edge = this._bottom;
                    this._height = size;
                    this._bottom = edge;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.East:
                    this._width = size;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.West:
                    this.Bounds.X += size - this._width;
                    edge = this._right;
                    this._width = size;
                    this._right = edge;
                    break;
            }
        }

        /// <summary>
        /// Layout entry point: clears the extent cache, hides the axis with an empty size when the
        /// maximum extent is double.MinValue, sets the compass (automatically per AxisId and
        /// inversion, or validated), lets the base position it, then runs LayoutAxis or
        /// LayoutCircular. Circular charts put X at South, Y at North and Y2 at East.
        /// </summary>
        public override void AutoPosition(Graphics g, Rectangle r)
        {
            this.OwnerArea.extents = null;
            this.RangeVisible = !(this.GetDataExtent(true) == double.MinValue);
            if (!this.RangeVisible)
            {
                this.m_location = r.Location;
                this.m_size = Size.Empty;
                return;
            }
            if (this.AutoCompassEnabled)
            {
                if (this.IsCartesian)
                {
                    switch (this.AxisId)
                    {
                        case AxisIdEnum.X:
                            if (this.IsSwapped)
                            {
                                this.m_compass = C1.Win.C1ChartBase.CompassEnum.West;
                            }
                            else
                            {
                                this.m_compass = C1.Win.C1ChartBase.CompassEnum.South;
                            }
                            break;
                        case AxisIdEnum.Y:
                            if (this.IsSwapped)
                            {
                                this.m_compass = C1.Win.C1ChartBase.CompassEnum.South;
                            }
                            else
                            {
                                this.m_compass = C1.Win.C1ChartBase.CompassEnum.West;
                            }
                            break;
                        case AxisIdEnum.Y2:
                            if (this.IsSwapped)
                            {
                                this.m_compass = C1.Win.C1ChartBase.CompassEnum.North;
                            }
                            else
                            {
                                this.m_compass = C1.Win.C1ChartBase.CompassEnum.East;
                            }
                            break;
                    }
                }
                else
                {
                    switch (this.AxisId)
                    {
                        case AxisIdEnum.X:
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.South;
                            break;
                        case AxisIdEnum.Y:
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.North;
                            break;
                        case AxisIdEnum.Y2:
                            this.m_compass = C1.Win.C1ChartBase.CompassEnum.East;
                            break;
                    }
                }
            }
            else if (this.IsCartesian)
            {
                this.ValidateCompass();
            }
            base.AutoPosition(g, r);
            if (this.IsCartesian)
            {
                this.LayoutAxis(g, r);
                return;
            }
            this.LayoutCircular(g, r);
        }

        internal override int _calculateRectMargin(int width, int height)
        {
            return 0;
        }

        /// <summary>
        /// With a 3D plot border, shortens the axis by the size of the view offset along its length
        /// and moves it according to the signs of OffsetX and OffsetY, saving the previous location
        /// and size for Draw. A South axis with OffsetX 10 and OffsetY 5 loses 10 pixels of width,
        /// moves 10 to the right and is marked depthShifted.
        /// </summary>
        internal void AdjustForView3D()
        {
            this.depthShifted = false;
            if (this.OwnerArea.PlotAreaView.HasBorder3D)
            {
                this.savedLocation = this.m_location;
                this.savedSize = this.m_size;
                View3D view = this.OwnerArea.PlotAreaView.view3D;
                int offsetX = this.asInt(view.OffsetX);
                int offsetY = this.asInt(view.OffsetY);
                switch (this.m_compass)
                {
                    case C1.Win.C1ChartBase.CompassEnum.North:
                        this.m_size.Width -= Math.Abs(offsetX);
                        if ((offsetX > 0) && (offsetY <= 0))
                        {
                            this.m_location.X += offsetX;
                        }
                        else if ((offsetX < 0) && (offsetY > 0))
                        {
                            this.m_location.X -= offsetX;
                        }
                        if (offsetY < 0)
                        {
                            this.depthShifted = true;
                        }
                        break;
                    case C1.Win.C1ChartBase.CompassEnum.South:
                        this.m_size.Width -= Math.Abs(offsetX);
                        if ((offsetX > 0) && (offsetY > 0))
                        {
                            this.m_location.X += offsetX;
                        }
                        else if ((offsetX < 0) && (offsetY <= 0))
                        {
                            this.m_location.X -= offsetX;
                        }
                        if (offsetY > 0)
                        {
                            this.depthShifted = true;
                        }
                        break;
                    case C1.Win.C1ChartBase.CompassEnum.East:
                        this.m_size.Height -= Math.Abs(offsetY);
                        if ((offsetX >= 0) && (offsetY > 0))
                        {
                            this.m_location.Y += offsetY;
                        }
                        else if ((offsetX < 0) && (offsetY < 0))
                        {
                            this.m_location.Y -= offsetY;
                        }
                        if (offsetX >= 0)
                        {
                            this.depthShifted = true;
                        }
                        break;
                    case C1.Win.C1ChartBase.CompassEnum.West:
                        this.m_size.Height -= Math.Abs(offsetY);
                        if ((offsetX >= 0) && (offsetY < 0))
                        {
                            this.m_location.Y -= offsetY;
                        }
                        else if ((offsetX < 0) && (offsetY > 0))
                        {
                            this.m_location.Y += offsetY;
                        }
                        if (offsetX < 0)
                        {
                            this.depthShifted = true;
                        }
                        break;
                }
            }
        }

        /// <summary>
        /// Sizes a cartesian axis inside r. Its length is r's width or height minus one; its depth
        /// is the title height (when there is a title) plus outer tick depth, thickness and label
        /// depth, unless a default size is set (m_sizeDefault not −1). The axis is placed at the
        /// bottom of r for South and at the right for East.
        /// </summary>
        public void LayoutAxis(Graphics g, Rectangle r)
        {
            this.layoutSize = this.m_size;
            int top = r.Top;
            int left = r.Left;
            int width = r.Width;
            int height = r.Height;
            switch (this.m_compass)
            {
                case C1.Win.C1ChartBase.CompassEnum.North:
                case C1.Win.C1ChartBase.CompassEnum.South:
                    {
                        width--;
                        Rectangle axisRect = new Rectangle(left, top, width, this.Thickness);
                        Rectangle labelsRect = this.GetTickRectangle(true, true, axisRect);
                        // Without a title the depth starts from 0; with one, the current
                        // m_size.Height counts as the title's share.
                        if ((this.Text == null) || (this.Text.Length == 0))
                        {
                            height = 0;
                        }
                        else
                        {
                            height = this.m_size.Height;
                        }
                        if (this.m_sizeDefault.Height == -1)
                        {
                            height += labelsRect.Height;
                            height += axisRect.Height;
                        }
                        else
                        {
                            height = this.m_sizeDefault.Height;
                        }
                        this.m_location.X = left;
                        this.m_size.Width = width;
                        // Recalculate runs only after the new length is stored in m_size, because
                        // CalculateUnits counts how many labels fit along it; the labels are
                        // measured after that with the new scale.
                        this.Recalculate(g);
                        labelsRect = this.GetLabelsRectangle(g, axisRect);
                        if (this.m_sizeDefault.Height == -1)
                        {
                            height += labelsRect.Height;
                        }
                        // remainingRect.X takes the leftmost label edge and remainingRect.Width
                        // receives the rightmost label edge (labelsRect.Right); a value of 0
                        // counts as not yet set.
                        if ((this.LayoutArea.remainingRect.X == 0) || (this.LayoutArea.remainingRect.X > labelsRect.X))
                        {
                            this.LayoutArea.remainingRect.X = labelsRect.X;
                        }
                        if ((this.LayoutArea.remainingRect.Width == 0) || (this.LayoutArea.remainingRect.Width < labelsRect.Right))
                        {
                            this.LayoutArea.remainingRect.Width = labelsRect.Right;
                        }
                        // Fixed origin in a flat view: the full size is kept in fixedSize for
                        // Draw, and the depth shrinks by the distance from r's edge to the origin.
                        // With the other axis 0..100 not reversed, origin 25 and r 400 high, a
                        // South axis loses 25 / 100 × 400 = 100 pixels.
                        if (!this.autoOrigin && (this.OwnerArea.PlotAreaView.view3D.Depth == 0))
                        {
                            this.fixedSize.Width = width;
                            this.fixedSize.Height = height;
                            ChartAxis other = this.OtherAxis;
                            if ((this.originValue >= other.MinValue) && (this.originValue <= other.MaxValue))
                            {
                                int offset = 0;
                                if (((this.m_compass == C1.Win.C1ChartBase.CompassEnum.South) && !other.Reversed) || ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.North) && other.Reversed))
                                {
                                    offset = C1.Win.C1ChartBase.AxisMath.DoubleToInt(((this.originValue - other.MinValue) / (other.MaxValue - other.MinValue)) * r.Height);
                                }
                                else
                                {
                                    offset = C1.Win.C1ChartBase.AxisMath.DoubleToInt(((other.MaxValue - this.originValue) / (other.MaxValue - other.MinValue)) * r.Height);
                                }
                                if (this.m_sizeDefault.Height == -1)
                                {
                                    height -= offset;
                                }
                            }
                        }
                        if (this.m_compass == C1.Win.C1ChartBase.CompassEnum.South)
                        {
                            top = r.Bottom - height;
                        }
                        else
                        {
                            top = r.Y;
                        }
                        break;
                    }
                case C1.Win.C1ChartBase.CompassEnum.East:
                case C1.Win.C1ChartBase.CompassEnum.West:
                    {
                        // Vertical counterpart of the branch above: lengths run along r's height,
                        // depths along its width, and labels widen remainingRect's Y and Height.
                        height--;
                        Rectangle axisRect = new Rectangle(left, top, this.Thickness, height);
                        Rectangle labelsRect = this.GetTickRectangle(true, true, axisRect);
                        if ((this.Text == null) || (this.Text.Length == 0))
                        {
                            width = 0;
                        }
                        else
                        {
                            width = this.m_size.Width;
                        }
                        if (this.m_sizeDefault.Width == -1)
                        {
                            width += labelsRect.Width;
                            width += axisRect.Width;
                        }
                        else
                        {
                            width = this.m_sizeDefault.Width;
                        }
                        this.m_location.Y = top;
                        this.m_size.Height = height;
                        this.Recalculate(g);
                        labelsRect = this.GetLabelsRectangle(g, axisRect);
                        if (this.m_sizeDefault.Width == -1)
                        {
                            width += labelsRect.Width;
                        }
                        if ((this.LayoutArea.remainingRect.Y == 0) || (this.LayoutArea.remainingRect.Y > labelsRect.Y))
                        {
                            this.LayoutArea.remainingRect.Y = labelsRect.Y;
                        }
                        if ((this.LayoutArea.remainingRect.Height == 0) || (this.LayoutArea.remainingRect.Height < labelsRect.Bottom))
                        {
                            this.LayoutArea.remainingRect.Height = labelsRect.Bottom;
                        }
                        if (!this.autoOrigin && (this.OwnerArea.PlotAreaView.view3D.Depth == 0))
                        {
                            this.fixedSize.Height = height;
                            this.fixedSize.Width = width;
                            ChartAxis other = this.OtherAxis;
                            if ((this.originValue >= other.MinValue) && (this.originValue <= other.MaxValue))
                            {
                                int offset = 0;
                                if (((this.m_compass == C1.Win.C1ChartBase.CompassEnum.West) && !other.Reversed) || ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.East) && other.Reversed))
                                {
                                    offset = C1.Win.C1ChartBase.AxisMath.DoubleToInt(((this.originValue - other.MinValue) / (other.MaxValue - other.MinValue)) * r.Width);
                                }
                                else
                                {
                                    offset = C1.Win.C1ChartBase.AxisMath.DoubleToInt(((other.MaxValue - this.originValue) / (other.MaxValue - other.MinValue)) * r.Width);
                                }
                                if (this.m_sizeDefault.Width == -1)
                                {
                                    width -= offset;
                                }
                            }
                        }
                        if (this.m_compass == C1.Win.C1ChartBase.CompassEnum.West)
                        {
                            left = r.X;
                        }
                        else
                        {
                            left = r.Right - width;
                        }
                        break;
                    }
            }
            // A large origin offset can push the depth below zero, so both dimensions are clamped
            // at 0.
            if (width < 0)
            {
                width = 0;
            }
            if (height < 0)
            {
                height = 0;
            }
            this.m_location.X = left;
            this.m_location.Y = top;
            this.m_size.Width = width;
            this.m_size.Height = height;
        }

        /// <summary>
        /// Lays out the circle of a polar or radar chart inside r. The X axis places the circle
        /// with room for its labels; the radius axes (Y, Y2) share the circle of the X axis.
        /// </summary>
        internal void LayoutCircular(Graphics g, Rectangle r)
        {
            // Radius axes copy the circle from the X axis and rescale; the X axis also copies its
            // Bounds to Y and Y2 at the end of its own layout.
            if (!this.IsXAxis)
            {
                this.Bounds = this.OwnerArea.AxisX.Bounds;
                this.RecalculateCircular(g);
                return;
            }
            if ((this.Text != null) && (this.Text.Length > 0))
            {
                this.AdjustContainingRect(ref r);
            }
            // The first pass uses the largest centered square so units, and therefore labels, can
            // be measured; the second shrinks it by the largest label plus tick on each side. For
            // r 400 × 300, labels 40 × 14 and Thickness 2: tick 7, diameter min(400 − 94, 300 −
            // 42) = 258, centered with offsets 71 and 21.
            int diameter = Math.Min(r.Width, r.Height);
            this.Bounds = new Rectangle(r.X + this.half(r.Width - diameter), r.Y + this.half(r.Height - diameter), diameter, diameter);
            this.RecalculateCircular(g);
            if (this.TickLabelPosition != TickLabelsEnum.None)
            {
                Size label = this.MeasureLargestLabel(g);
                int tick = this.asInt(this.Thickness * (MajorTickFactor + 0.5));
                diameter = Math.Min(r.Width - 2 * (label.Width + tick), r.Height - 2 * (label.Height + tick));
                if (diameter < 0)
                {
                    diameter = 0;
                }
                this.Bounds = new Rectangle(r.X + this.half(r.Width - diameter), r.Y + this.half(r.Height - diameter), diameter, diameter);
                this.RecalculateCircular(g);
            }
            // The pi font is rebuilt only when missing or when its size no longer matches the
            // style font.
            if (this.IsPiRatio && ((this.piFont == null) || (this.piFont.Size != this.Style.Font.Size)))
            {
                this.piFont = new Font("Symbol", this.Style.Font.Size, this.Style.Font.Style);
            }
            ChartAxis[] radiusAxes = new ChartAxis[] { this.OwnerArea.AxisY, this.OwnerArea.AxisY2 };
            for (int i = 0; i < radiusAxes.Length; i++)
            {
                radiusAxes[i].Bounds = this.Bounds;
                radiusAxes[i].RecalculateCircular(g);
            }
        }

        /// <summary>
        /// Fills ValueLabelsList for a Gantt group from its label source: X values load nothing and
        /// return false so ordinary ticks are used; None clears the labels; SeriesLabels sets one
        /// label per non-excluded series at positions 0, 1, 2 in series order. Any other source
        /// returns true without touching the list.
        /// </summary>
        private bool LoadGanttLabels(ChartGroup group)
        {
            ChartDataSeriesCollection seriesList = group.ChartData.SeriesList;
            if (group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.XValues)
            {
                return false;
            }
            if (group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.None)
            {
                this.ValueLabelsList.ClearLabels();
                return true;
            }
            if (group.Gantt.AxisLabelsSource == AxisLabelsSourceEnum.SeriesLabels)
            {
                int index = 0;
                foreach (ChartDataSeries series in seriesList)
                {
                    if (series.Display != SeriesDisplayEnum.Exclude)
                    {
                        this.ValueLabelsList.SetLabel(index++, series.Label);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Also true on an X axis when group 0 or group 1 is a Gantt chart whose labels do not come
        /// from X values.
        /// </summary>
        private bool UsesValueLabels
        {
            get
            {
                if (this.AnnoMethod == AnnotationMethodEnum.ValueLabels)
                {
                    return true;
                }
                if (this.IsXAxis && (this.Groups != null) && this.Groups.HasChartType(Chart2DTypeEnum.Gantt))
                {
                    if ((this.Groups[0].ChartType == Chart2DTypeEnum.Gantt) && (this.Groups[0].Gantt.AxisLabelsSource != AxisLabelsSourceEnum.XValues))
                    {
                        return true;
                    }
                    if ((this.Groups[1].ChartType == Chart2DTypeEnum.Gantt) && (this.Groups[1].Gantt.AxisLabelsSource != AxisLabelsSourceEnum.XValues))
                    {
                        return true;
                    }
                }
                return false;
            }
        }

        /// <summary>
        /// Major tick values, first match wins: value labels in range (a radar X axis falls
        /// through), Gantt labels, a polar X axis from 0 to one step short of CircularMax, whose
        /// angle coincides with 0, a radar X axis with one value per X group, log ticks, then
        /// linear ticks.
        /// </summary>
        internal virtual double[] GetMajorValues()
        {
            double[] values;
            if (this.AnnoMethod == AnnotationMethodEnum.ValueLabels)
            {
                values = this.ValueLabelsList.GetValuesInRange(this.MinValue, this.MaxValue);
                if (!this.IsRadar || !this.IsXAxis)
                {
                    return values;
                }
            }
            if (this.IsXAxis && (this.Groups != null) && this.Groups.HasChartType(Chart2DTypeEnum.Gantt))
            {
                bool loaded = false;
                if (this.Groups[0].ChartType == Chart2DTypeEnum.Gantt)
                {
                    loaded = this.LoadGanttLabels(this.Groups[0]);
                }
                else
                {
                    loaded = this.LoadGanttLabels(this.Groups[1]);
                }
                if (loaded)
                {
                    return this.ValueLabelsList.GetValuesInRange(this.MinValue, this.MaxValue);
                }
            }
            bool dateFormat = this.UsesDateFormat;
            double minimum = this.MinValue;
            if (this.IsPolar && this.IsXAxis)
            {
                values = C1.Win.C1ChartBase.AxisMath.GetTickValues(this.CircularMax - this.MajorUnitValue, 0.0, this.MajorUnitValue, this.LabelDecimals);
            }
            else if (this.IsRadar && this.IsXAxis)
            {
                // The radar X axis spaces its groups evenly and rewrites both units to CircularMax
                // / groups, e.g. 6 groups over 360 give 60.
                XValueGroupIndex groupIndex = new XValueGroupIndex(this.PrimaryGroup.ChartData);
                int count = groupIndex.GroupCount;
                values = new double[count];
                for (int i = 0; i < count; i++)
                {
                    XValueGroupIndex.XValueGroup group = groupIndex.GetGroup(i);
                    values[i] = group.XValue;
                }
                this.MajorUnitValue = this.CircularMax / count;
                this.MinorUnitValue = this.MajorUnitValue;
            }
            else if (this.LogScale && this.IsCartesian)
            {
                values = C1.Win.C1ChartBase.AxisMath.GetLogTicksWithBase(this.MaxValue, this.MinValue, this.MajorUnitValue, this.LogBaseValue);
            }
            else
            {
                values = C1.Win.C1ChartBase.AxisMath.GetLinearTicks(this.MaxValue, minimum, this.MajorUnitValue, this.LabelDecimals, !dateFormat);
            }
            return values;
        }

        /// <summary>
        /// Minor values: log ticks on a cartesian log axis, otherwise the shared generator with the
        /// minor unit.
        /// </summary>
        internal virtual double[] GetMinorValues()
        {
            double[] values;
            if (this.LogScale && this.IsCartesian)
            {
                values = C1.Win.C1ChartBase.AxisMath.GetLogTicksWithBase(this.MaxValue, this.MinValue, this.MinorUnitValue, this.LogBaseValue);
            }
            else
            {
                values = this.GetTickValues(this.MinorUnitValue, false);
            }
            return values;
        }

        /// <summary>
        /// major matters only on a polar X axis, where the list stops one step short of
        /// CircularMax; a radar X axis returns null, so manual grid spacing yields no values there.
        /// </summary>
        internal virtual double[] GetTickValues(double step, bool major)
        {
            bool dateFormat = this.UsesDateFormat;
            double maximum;
            double[] values;
            if (this.IsPolar && this.IsXAxis)
            {
                maximum = this.CircularMax;
                if (major)
                {
                    maximum -= step;
                }
                values = C1.Win.C1ChartBase.AxisMath.GetTickValues(maximum, 0.0, step, this.LabelDecimals);
            }
            else if (this.IsRadar && this.IsXAxis)
            {
                values = null;
            }
            else if (this.LogScale && this.IsCartesian)
            {
                values = C1.Win.C1ChartBase.AxisMath.GetLogTicksWithBase(this.MaxValue, this.MinValue, step, this.LogBaseValue);
            }
            else
            {
                values = C1.Win.C1ChartBase.AxisMath.GetLinearTicks(this.MaxValue, this.MinValue, step, this.LabelDecimals, !dateFormat);
            }
            return values;
        }

        /// <summary>
        /// Maps a value to a pixel through PixelScale and PixelOrigin, rounding up with
        /// Math.Ceiling; on a log axis only positive values are converted. On the horizontal 0..100
        /// axis at X with scale 3, 50 gives X + 150.
        /// </summary>
        protected virtual int ToPixel(double value)
        {
            if (this.LogScale && this.IsCartesian && (value > 0.0))
            {
                value = this.ToLogScale(value);
            }
            double pixel = (value * this.PixelScale) + this.PixelOrigin;
            return (int)Math.Ceiling(pixel);
        }

        /// <summary>
        /// The offset is subtracted only on the log path; linear values map as in ToPixel.
        /// </summary>
        protected virtual int ToPixelWithOffset(double value, double offset)
        {
            if (this.LogScale && this.IsCartesian && (value > 0.0))
            {
                value = this.ToLogScale(value) - offset;
            }
            double pixel = (value * this.PixelScale) + this.PixelOrigin;
            return (int)Math.Ceiling(pixel);
        }

        /// <summary>
        /// Tick rectangle with its along-axis position left at −1 for the caller to fill. Its depth
        /// is the tick factor × Thickness, or 0 for None and for Inside when only the outer part is
        /// asked for. outer=true gives the part beyond the axis strip, used to place labels;
        /// outer=false gives the whole tick including the strip, doubled for Cross. A South axis at
        /// Y 100, Thickness 2, major Outside: outer gives Y 102, height 6, width 2.
        /// </summary>
        protected virtual Rectangle GetTickRectangle(bool major, bool outer, Rectangle axisRect)
        {
            int length = 0;
            TickMarksEnum marks;
            if (major)
            {
                marks = this.MajorTickMarks;
                length = MajorTickFactor;
            }
            else
            {
                marks = this.MinorTickMarks;
                length = MinorTickFactor;
            }
            if ((marks == TickMarksEnum.None) || ((marks == TickMarksEnum.Inside) && outer))
            {
                length = 0;
            }
            int thickness = this.Thickness;
            if (thickness <= 0)
            {
                thickness = 1;
            }
            Rectangle rect;
            if (this.IsVertical)
            {
                rect = new Rectangle(0, -1, length * thickness, thickness);
                if (((this.m_compass == C1.Win.C1ChartBase.CompassEnum.East) && ((marks == TickMarksEnum.Outside) || ((marks == TickMarksEnum.Cross) && outer))) || ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.West) && (marks == TickMarksEnum.Inside)))
                {
                    rect.X = axisRect.X;
                    if (outer)
                    {
                        rect.X += axisRect.Width;
                    }
                    else
                    {
                        rect.Width += axisRect.Width;
                    }
                }
                else
                {
                    rect.X = axisRect.X - (length * thickness);
                    if (!outer)
                    {
                        if (marks == TickMarksEnum.Cross)
                        {
                            rect.Width <<= 1;
                        }
                        rect.Width += axisRect.Width;
                    }
                }
            }
            else
            {
                // For horizontal axes X stays −1 here; GetLabelsRectangle relies on that −1 to
                // tell a horizontal axis.
                rect = new Rectangle(-1, 0, thickness, length * thickness);
                if (((this.m_compass == C1.Win.C1ChartBase.CompassEnum.South) && ((marks == TickMarksEnum.Outside) || ((marks == TickMarksEnum.Cross) && outer))) || ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.North) && (marks == TickMarksEnum.Inside)))
                {
                    rect.Y = axisRect.Y;
                    if (outer)
                    {
                        rect.Y += axisRect.Height;
                    }
                    else
                    {
                        rect.Height += axisRect.Height;
                    }
                }
                else
                {
                    rect.Y = axisRect.Y - (length * thickness);
                    if (!outer)
                    {
                        if (marks == TickMarksEnum.Cross)
                        {
                            rect.Height <<= 1;
                        }
                        rect.Height += axisRect.Height;
                    }
                }
            }
            return rect;
        }

        /// <summary>
        /// Places a label next to its tick: first an anchor at the middle of the tick's outer side,
        /// LabelOffset further out, then the measured text aligned to that anchor per compass and
        /// rotation direction. The result holds the text rectangle, whether text is left-aligned,
        /// and a transform rotating by angle about the anchor.
        /// </summary>
        private C1.Win.C1ChartBase.baseChartAnnotation.baseAnnoTextRectData GetAnnotationTextRect(Graphics g, string text, float angle, Rectangle tickRect)
        {
            RectangleF rect = this.asRectF(tickRect);
            switch (this.m_compass)
            {
                case C1.Win.C1ChartBase.CompassEnum.West:
                    rect.X -= LabelOffset;
                    rect.Y += rect.Height / 2f;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.East:
                    rect.X += rect.Width + LabelOffset;
                    rect.Y += rect.Height / 2f;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.North:
                    rect.X += rect.Width / 2f;
                    rect.Y -= LabelOffset;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.South:
                    rect.X += rect.Width / 2f;
                    rect.Y += rect.Height + LabelOffset;
                    break;
            }
            PointF origin = rect.Location;
            // Log labels carrying a ** marker between base and exponent are measured without the
            // marker and given 1.25 font heights, leaving room for the raised exponent that
            // DrawAnnotation draws.
            if (this.IsLogarithmic && (text.IndexOf("**") >= 0))
            {
                string plainText = text.Replace("**", "");
                rect.Size = g.MeasureString(plainText, this.Style.Font, 10000);
                SizeF size = rect.Size;
                rect.Size = new SizeF(size.Width, this.Style.Font.Height * 1.25f);
            }
            else
            {
                rect.Size = g.MeasureString(text, this.Style.Font, 10000);
            }
            bool leftAligned = true;
            switch (this.m_compass)
            {
                case C1.Win.C1ChartBase.CompassEnum.West:
                    rect.X -= rect.Width + LabelOffset;
                    rect.Y -= rect.Height / 2f;
                    leftAligned = false;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.East:
                    rect.X += LabelOffset;
                    rect.Y -= rect.Height / 2f;
                    leftAligned = true;
                    break;
                // On North and South, rotated labels hang from one corner: for North a positive
                // angle right-aligns the text to the anchor and a negative one left-aligns it, and
                // the pivot moves half a text height so rotation turns about the text's middle
                // line. South mirrors the sign test.
                case C1.Win.C1ChartBase.CompassEnum.North:
                    rect.Y -= rect.Height + LabelOffset;
                    if (angle > 0f)
                    {
                        rect.X -= rect.Width;
                        origin.Y -= rect.Height / 2f;
                        leftAligned = false;
                    }
                    else if (angle == 0f)
                    {
                        rect.X -= rect.Width / 2f;
                    }
                    else
                    {
                        origin.Y -= rect.Height / 2f;
                        leftAligned = true;
                    }
                    break;
                case C1.Win.C1ChartBase.CompassEnum.South:
                    rect.Y += LabelOffset;
                    if (angle < 0f)
                    {
                        rect.X -= rect.Width;
                        origin.Y += rect.Height / 2f;
                        leftAligned = false;
                    }
                    else if (angle == 0f)
                    {
                        rect.X -= rect.Width / 2f;
                    }
                    else
                    {
                        origin.Y += rect.Height / 2f;
                        leftAligned = true;
                    }
                    break;
            }
            C1.Win.C1ChartBase.baseChartAnnotation.baseAnnoTextRectData data = new C1.Win.C1ChartBase.baseChartAnnotation.baseAnnoTextRectData(leftAligned, origin, rect);
            data.Transform.RotateAt(angle, origin);
            return data;
        }

        /// <summary>
        /// Unrotated labels use the text rectangle as is; rotated ones use the extents of the
        /// rotated text, and both are rounded outward to whole pixels.
        /// </summary>
        protected virtual RectangleF MeasureAnnotation(Graphics g, string text, Rectangle tickRect)
        {
            C1.Win.C1ChartBase.baseChartAnnotation.baseAnnoTextRectData data = this.GetAnnotationTextRect(g, text, this.Annotation.AnnotationRotation, tickRect);
            RectangleF rect;
            if (this.Annotation.AnnotationRotation == 0)
            {
                rect = data.TextRect;
            }
            else
            {
                rect = this.Annotation.getAnnoExtents(data);
            }
            data.Dispose();
            return this.asRectF(Rectangle.Ceiling(rect));
        }

        /// <summary>
        /// With a ** marker on a log axis, the part before the marker is drawn a quarter font
        /// height lower and the part after it in a 0.75-size font to its right at the original
        /// height, so 10**3 shows 10 followed by a small raised 3.
        /// </summary>
        protected virtual void DrawAnnotation(Graphics g, Rectangle r, Brush brush, string text, Rectangle tickRect)
        {
            if (this.TickLabelPosition == TickLabelsEnum.None)
            {
                return;
            }
            C1.Win.C1ChartBase.baseChartAnnotation.baseAnnoTextRectData data = this.GetAnnotationTextRect(g, text, this.Annotation.AnnotationRotation, tickRect);
            GraphicsState state = g.Save();
            g.MultiplyTransform(data.Transform, MatrixOrder.Prepend);
            int markerIndex = -1;
            if (this.IsLogarithmic)
            {
                markerIndex = text.IndexOf("**");
            }
            if (markerIndex >= 0)
            {
                data.TextRect.Y += this.Style.Font.Height / 4;
                g.DrawString(text.Substring(0, markerIndex), this.Style.Font, brush, data.TextRect);
                SizeF baseSize = g.MeasureString(text.Substring(0, markerIndex), this.Style.Font);
                Font exponentFont = new Font(this.Style.Font.FontFamily, 0.75f * this.Style.Font.Size, this.Style.Font.Style);
                data.TextRect.Y -= this.Style.Font.Height / 4;
                data.TextRect.X += baseSize.Width;
                g.DrawString(text.Substring(markerIndex + 2), exponentFont, brush, data.TextRect);
                exponentFont.Dispose();
            }
            else
            {
                g.DrawString(text, this.Style.Font, brush, data.TextRect);
            }
            g.Restore(state);
            data.Dispose();
        }

        /// <summary>
        /// Union of the rectangles of all in-range major labels, measured at their pixel positions
        /// with the same text Draw uses; without labels it is the axis rectangle, widened by an
        /// active scroll bar. When any axis of the area scrolls, the bounds are cut to the axis
        /// length and widened by a visible bar, plus the gap when centered. LayoutAxis turns this
        /// into label depth and remainingRect edges.
        /// </summary>
        private Rectangle GetLabelsRectangle(Graphics g, Rectangle axisRect)
        {
            Rectangle tickRect = this.GetTickRectangle(true, true, axisRect);
            Rectangle result;
            if (this.TickLabelPosition == TickLabelsEnum.None)
            {
                result = axisRect;
                if (this.IsVertical)
                {
                    if (this.scrollBar.IsActive)
                    {
                        result.Width += this.scrollBar.Size;
                    }
                }
                else if (this.scrollBar.IsActive)
                {
                    result.Height += this.scrollBar.Size;
                }
                return result;
            }
            double[] values = this.GetMajorValues();
            bool horizontal = tickRect.X == -1;
            RectangleF bounds = RectangleF.Empty;
            if (values != null)
            {
                bool stacked100 = this.IsStacked100;
                for (int i = 0; i < values.Length; i++)
                {
                    double value = values[i];
                    if ((value >= this.MinValue) && (value <= this.MaxValue))
                    {
                        int pixel = this.ToPixel(value);
                        if (horizontal)
                        {
                            tickRect.X = pixel - this.half(tickRect.Width);
                        }
                        else
                        {
                            tickRect.Y = pixel - this.half(tickRect.Height);
                        }
                        RectangleF labelRect = RectangleF.Empty;
                        if (this.UsesValueLabels)
                        {
                            // The label index is i, the position among major values, matching the
                            // indexing in DrawCartesianGridAndTicks.
                            labelRect = this.MeasureAnnotation(g, this.ValueLabelsList.GetLabelText(i), tickRect);
                        }
                        else if (stacked100 && (this.AnnoFormat == C1.Win.C1ChartBase.AnnotationFormatEnum.NumericGeneral))
                        {
                            // A 100% stacked axis with the general numeric format shows
                            // percentages such as 25% instead of 0.25.
                            labelRect = this.MeasureAnnotation(g, this.FormatPercent(value), tickRect);
                        }
                        else
                        {
                            labelRect = this.MeasureAnnotation(g, this.Annotation.getAnnoFormatString(value, this.LogScale ? this.LogBaseValue : -1.0), tickRect);
                        }
                        if (bounds.IsEmpty)
                        {
                            bounds = labelRect;
                        }
                        else
                        {
                            C1.Win.C1ChartBase.AxisMath.UnionRectangleF(ref bounds, ref labelRect);
                        }
                    }
                }
            }
            if (bounds.IsEmpty)
            {
                bounds = axisRect;
            }
            if (this.AnyScrollBarActive)
            {
                if (this.IsVertical)
                {
                    bounds.Y = axisRect.Y;
                    bounds.Height = axisRect.Height;
                    if (this.scrollBar.Visible)
                    {
                        bounds.Width += this.scrollBar.Size;
                        if (this.scrollBar.Alignment == StringAlignment.Center)
                        {
                            bounds.Width += this.scrollBarGap;
                        }
                    }
                }
                else
                {
                    bounds.X = axisRect.X;
                    bounds.Width = axisRect.Width;
                    if (this.scrollBar.Visible)
                    {
                        bounds.Height += this.scrollBar.Size;
                        if (this.scrollBar.Alignment == StringAlignment.Center)
                        {
                            bounds.Height += this.scrollBarGap;
                        }
                    }
                }
            }
            return Rectangle.Ceiling(bounds);
        }

        /// <summary>
        /// Midpoint of Bounds, the center of the circle on circular charts and the point of value 0
        /// in PixelOrigin there.
        /// </summary>
        internal Point Center
        {
            get
            {
                return new Point(this.half(this.Bounds.Left + this.Bounds.Right), this.half(this.Bounds.Top + this.Bounds.Bottom));
            }
        }

        internal PointF CenterF
        {
            get
            {
                return new PointF(this.half(this.Bounds.Left + this.Bounds.Right), this.half(this.Bounds.Top + this.Bounds.Bottom));
            }
        }

        internal Rectangle PlotRectangle
        {
            get
            {
                if (this.IsCircular)
                {
                    return this.Bounds;
                }
                return Rectangle.Empty;
            }
        }

        internal RectangleF PlotRectangleF
        {
            get
            {
                if (this.IsCircular)
                {
                    return this.asRectF(this.Bounds);
                }
                return RectangleF.Empty;
            }
        }

        /// <summary>
        /// Y reads group 0 and Y2 reads group 1; the X axis is never treated as 100% stacked.
        /// </summary>
        internal bool IsStacked100
        {
            get
            {
                if (this.IsYAxis)
                {
                    if (this.Groups != null)
                    {
                        return this.Groups[0]._is100PcStacked;
                    }
                }
                else if (this.IsY2Axis && (this.Groups != null))
                {
                    return this.Groups[1]._is100PcStacked;
                }
                return false;
            }
        }

        /// <summary>
        /// Cartesian: fills Bounds, the thickness strip. Circular X: an ellipse around Bounds.
        /// Radius axes: a diameter at the start angle, mirrored when the X axis is reversed, plus a
        /// perpendicular line that is a full diameter for polar and runs only from the center
        /// outward for radar.
        /// </summary>
        public void DrawAxisLine(Graphics g)
        {
            if (this.Visible && this.RangeVisible && (this.Thickness > 0))
            {
                if (this.IsCartesian)
                {
                    Brush brush = new SolidBrush(this.Style.ForeColor);
                    g.FillRectangle(brush, this.Bounds);
                    brush.Dispose();
                    return;
                }
                Pen pen = new Pen(this.Style.ForeColor, this.Thickness);
                if (this.IsXAxis)
                {
                    g.DrawEllipse(pen, this.Bounds);
                }
                else if (this.IsCircular)
                {
                    double startRadians = this.CircularInfo.GetStartRadians();
                    double radius = this.Bounds.Width / 2;
                    double cos = Math.Cos(startRadians);
                    double sin = -Math.Sin(startRadians);
                    if (this.OwnerArea.AxisX.Reversed)
                    {
                        sin = -sin;
                    }
                    Point center = this.Center;
                    Size start = new Size(this.asInt(radius * cos), this.asInt(radius * sin));
                    Size end = new Size(this.asInt(-radius * cos), this.asInt(-radius * sin));
                    g.DrawLine(pen, center.X + start.Width, center.Y + start.Height, center.X + end.Width, center.Y + end.Height);
                    int startWidth = start.Width;
                    start = new Size(start.Height, -startWidth);
                    if (this.IsRadar)
                    {
                        end = new Size(0, 0);
                    }
                    else
                    {
                        end = new Size(end.Height, startWidth);
                    }
                    g.DrawLine(pen, center.X + start.Width, center.Y + start.Height, center.X + end.Width, center.Y + end.Height);
                }
                pen.Dispose();
            }
        }

        /// <summary>
        /// Draws the title through DrawContent, then the grid, ticks and labels. A fixed-origin
        /// flat cartesian axis first restores fixedSize and moves to the pixel of originValue on
        /// the other axis: with Y mapped at scale −2 and origin Y + 200, origin 25 puts a South
        /// axis top at Y + 150, and a North axis that pixel minus its height. The size grows by one
        /// pixel only while the content is drawn.
        /// </summary>
        public override void Draw(Graphics g, Rectangle r)
        {
            if (!this.Visible || !this.RangeVisible)
            {
                return;
            }
            if (this.m_ChartStyle != null)
            {
                this.m_ChartStyle.utilStyle().attributes["Opaque"] = false;
            }
            if (this.IsCartesian && !this.autoOrigin && (this.OwnerArea.PlotAreaView.view3D.Depth == 0))
            {
                this.m_size = this.fixedSize;
                ChartAxis other = this.OtherAxis;
                if ((this.originValue >= other.MinValue) && (this.originValue <= other.MaxValue))
                {
                    switch (this.m_compass)
                    {
                        case C1.Win.C1ChartBase.CompassEnum.North:
                            this.m_location.Y = C1.Win.C1ChartBase.AxisMath.DoubleToInt((this.originValue * other.PixelScale) + other.PixelOrigin) - this.m_size.Height;
                            break;
                        case C1.Win.C1ChartBase.CompassEnum.South:
                            this.m_location.Y = C1.Win.C1ChartBase.AxisMath.DoubleToInt((this.originValue * other.PixelScale) + other.PixelOrigin);
                            break;
                        case C1.Win.C1ChartBase.CompassEnum.East:
                            this.m_location.X = C1.Win.C1ChartBase.AxisMath.DoubleToInt((this.originValue * other.PixelScale) + other.PixelOrigin);
                            break;
                        case C1.Win.C1ChartBase.CompassEnum.West:
                            this.m_location.X = C1.Win.C1ChartBase.AxisMath.DoubleToInt((this.originValue * other.PixelScale) + other.PixelOrigin) - this.m_size.Width;
                            break;
                    }
                }
            }
            this.m_size.Width += 1;
            this.m_size.Height += 1;
            bool hasBorder3D = this.OwnerArea.PlotAreaView.HasBorder3D;
            bool scrollBarFar = this.scrollBar.Visible && (this.scrollBar.Alignment == StringAlignment.Far);
            // With a title and either a 3D border or a far scroll bar, the content is drawn at an
            // adjusted place and the location and size are put back afterwards: the pre-3D
            // placement is used when the title would not fit the laid-out size, and a far bar
            // pushes the title inward by its size.
            if ((this.Text != null) && (this.Text.Length > 0) && (hasBorder3D || scrollBarFar))
            {
                Point location = this.m_location;
                Size size = this.m_size;
                if (hasBorder3D)
                {
                    if (this.IsVertical)
                    {
                        if (this.GetContentWidth(g, this.m_size.Height) > this.layoutSize.Width)
                        {
                            this.m_location = this.savedLocation;
                            this.m_size = this.savedSize;
                        }
                    }
                    else if (this.GetContentHeight(g, this.m_size.Width) > this.layoutSize.Height)
                    {
                        this.m_location = this.savedLocation;
                        this.m_size = this.savedSize;
                    }
                }
                if (scrollBarFar)
                {
                    switch (this.m_compass)
                    {
                        case C1.Win.C1ChartBase.CompassEnum.West:
                            this.m_location.X += this.scrollBar.Size;
                            break;
                        case C1.Win.C1ChartBase.CompassEnum.East:
                            this.m_location.X -= this.scrollBar.Size;
                            break;
                        case C1.Win.C1ChartBase.CompassEnum.South:
                            this.m_location.Y -= this.scrollBar.Size;
                            break;
                        case C1.Win.C1ChartBase.CompassEnum.North:
                            this.m_location.Y += this.scrollBar.Size;
                            break;
                    }
                }
                this.DrawContent(g, new Rectangle(this.m_location, this.m_size));
                this.m_location = location;
                this.m_size = size;
            }
            else
            {
                this.DrawContent(g, r);
            }
            this.m_size.Width -= 1;
            this.m_size.Height -= 1;
            if (this.IsCartesian)
            {
                this.DrawCartesianGridAndTicks(g, r);
                return;
            }
            this.DrawGridAndTicks(g, r);
        }

        /// <summary>
        /// Largest label size among the major values; adding 0.5 before ToSize, which truncates,
        /// rounds each side to the nearest pixel. Only the Values and ValueLabels methods are
        /// measured, so other methods give 0 plus rounding.
        /// </summary>
        private Size MeasureLargestLabel(Graphics g)
        {
            SizeF largest = SizeF.Empty;
            double[] values = this.GetMajorValues();
            if (values != null)
            {
                for (int count = values.Length, i = 0; i < count; i++)
                {
                    double value = values[i];
                    SizeF size = SizeF.Empty;
                    switch (this.AnnoMethod)
                    {
                        case AnnotationMethodEnum.Values:
                            size = g.MeasureString(this.Annotation.getAnnoFormatString(value), this.Style.Font);
                            break;
                        case AnnotationMethodEnum.ValueLabels:
                            size = g.MeasureString(this.ValueLabelsList.GetLabelText(i), this.Style.Font);
                            break;
                    }
                    if (largest.Width < size.Width)
                    {
                        largest.Width = size.Width;
                    }
                    if (largest.Height < size.Height)
                    {
                        largest.Height = size.Height;
                    }
                }
            }
            largest.Width += 0.5f;
            largest.Height += 0.5f;
            return largest.ToSize();
        }

        /// <summary>
        /// Inclusive on both ends, so in AlignPolarLabel a boundary angle such as 30 belongs to the
        /// first sector tested.
        /// </summary>
        private bool IsBetween(double low, double value, double high)
        {
            return (low <= value) && (value <= high);
        }

        /// <summary>
        /// Shifts a label rectangle whose location is the tick end so that the text lies on the
        /// side the angle faces: 0–30° and 330–360° to the right and vertically centered, 74–105°
        /// centered above, 150–210° to the left, and so on in eight sectors. Polar angles mirror
        /// when X is reversed; radar angles count from the start angle.
        /// </summary>
        private void AlignPolarLabel(double angle, ref RectangleF rect)
        {
            if (this.OwnerArea.AxisX.Reversed && this.IsPolar)
            {
                angle = 360.0 - angle;
            }
            if (this.IsRadar)
            {
                angle -= this.CircularInfo.GetStartDegrees();
                if (angle < 0.0)
                {
                    angle += 360.0;
                }
            }
            if (this.IsBetween(0.0, angle, 30.0) || this.IsBetween(330.0, angle, 360.0))
            {
                rect.X += 1f;
                rect.Y -= rect.Height / 2f;
                return;
            }
            if (this.IsBetween(30.0, angle, 74.0))
            {
                rect.X += 1f;
                rect.Y -= rect.Height;
                return;
            }
            if (this.IsBetween(74.0, angle, 105.0))
            {
                rect.X -= rect.Width / 2f;
                rect.Y -= rect.Height + 1f;
                return;
            }
            if (this.IsBetween(105.0, angle, 150.0))
            {
                rect.X -= rect.Width + 1f;
                rect.Y -= rect.Height;
                return;
            }
            if (this.IsBetween(150.0, angle, 210.0))
            {
                rect.X -= rect.Width + 1f;
                rect.Y -= rect.Height / 2f;
                return;
            }
            if (this.IsBetween(210.0, angle, 254.0))
            {
                rect.X -= rect.Width + 1f;
                return;
            }
            if (this.IsBetween(254.0, angle, 285.0))
            {
                rect.X -= rect.Width / 2f;
                rect.Y += 1f;
                return;
            }
            if (this.IsBetween(285.0, angle, 330.0))
            {
                rect.X += 1f;
            }
        }

        /// <summary>
        /// Only on polar charts measured in radians whose settings ask for pi-ratio annotations.
        /// </summary>
        internal bool IsPiRatio
        {
            get
            {
                return this.IsPolar && !this.IsDegrees && ((Polar)this.CircularInfo).PiRatioAnnotations;
            }
        }

        /// <summary>
        /// Draws a polar or radar X label at location. Radar takes the angle from the tick
        /// direction (dx, dy); polar converts value, which on pi-ratio axes arrives in eighths of
        /// pi and is rounded to a whole numerator. The brush colour may be replaced by a value
        /// label's colour and is reset to the style's ForeColor afterwards, so the brush must be a
        /// SolidBrush.
        /// </summary>
        protected void DrawPolarLabel(Brush brush, Graphics g, PointF location, double value, double dx, double dy)
        {
            double radians = 0.0;
            double degrees = 0.0;
            int numerator = 0;
            int denominator = PiDivisions;
            if (this.IsRadar)
            {
                radians = Math.Atan2(-dy, dx);
                degrees = this.CircularInfo.RadiansToDegrees(radians);
            }
            else
            {
                if (this.IsPiRatio)
                {
                    numerator = (int)Math.Round(value);
                    value = numerator * Math.PI / denominator;
                }
                if (this.IsDegrees)
                {
                    degrees = value;
                    radians = this.CircularInfo.DegreesToRadians(degrees);
                }
                else
                {
                    radians = value;
                    degrees = this.CircularInfo.RadiansToDegrees(radians);
                }
            }
            // Screen angle including the start angle, folded into 0..360 so AlignPolarLabel can
            // pick a sector.
            double angle = (degrees + this.CircularInfo.GetStartDegrees()) % 360.0;
            if (angle < 0.0)
            {
                angle += 360.0;
            }
            RectangleF rect = RectangleF.Empty;
            string text = "";
            bool colorChanged = false;
            if (this.AnnoMethod == AnnotationMethodEnum.ValueLabels)
            {
                numerator = 0;
                ValueLabel label = this.ValueLabelsList.FindByValue(value, false);
                if (label != null)
                {
                    if (!label.Color.IsEmpty)
                    {
                        ((SolidBrush)brush).Color = label.Color;
                        colorChanged = true;
                    }
                    text = label.Text;
                }
                SizeF size = g.MeasureString(text, this.Style.Font);
                rect = new RectangleF(location, size);
            }
            else if (numerator == 0)
            {
                text = this.Annotation.getAnnoFormatString(value);
                SizeF size = g.MeasureString(text, this.Style.Font);
                rect = new RectangleF(location, size);
            }
            else
            {
                // Reduces the fraction by halving while the numerator is even: 6/8 becomes 3/4,
                // 4/8 becomes 1/2, and 8/8 becomes 1/1, which drops the fraction and leaves only
                // the p. A numerator of 0 never reaches this loop.
                while ((numerator % 2) == 0)
                {
                    numerator = this.half(numerator);
                    denominator = this.half(denominator);
                }
                if (numerator != denominator)
                {
                    text = numerator.ToString() + "/" + denominator.ToString();
                }
                text += " ";
                SizeF size = g.MeasureString(text, this.Style.Font);
                // denominator is reused to hold the pixel width of the fraction text plus one, the
                // offset at which the p in piFont is drawn.
                denominator = this.asInt(size.Width + 1f);
                size = g.MeasureString(text + "p", this.Style.Font);
                rect = new RectangleF(location, size);
            }
            this.AlignPolarLabel(angle, ref rect);
            g.DrawString(text, this.Style.Font, brush, rect);
            if (numerator != 0)
            {
                rect.X += denominator;
                rect.Y -= rect.Height / 4f;
                g.DrawString("p", this.piFont, brush, rect);
            }
            if (colorChanged)
            {
                ((SolidBrush)brush).Color = this.Style.ForeColor;
            }
        }

        /// <summary>
        /// Exact pixel match; polar ticks and minor spokes use it to skip points already taken by a
        /// major value.
        /// </summary>
        private bool ContainsPoint(Point point, Point[] points)
        {
            bool found = false;
            if (points != null)
            {
                for (int count = points.Length, i = 0; i < count; i++)
                {
                    if ((point.X == points[i].X) && (point.Y == points[i].Y))
                    {
                        found = true;
                        break;
                    }
                }
            }
            return found;
        }

        /// <summary>
        /// Draws a tick along the ray from the center through point, Thickness × (factor + 0.5)
        /// long inward, outward or both; Thickness 2 major Outside reaches 7 pixels past the
        /// circle. Minor ticks on a major point and points at the center are skipped. None still
        /// moves the inner end but draws no line; major labels go at the outer end.
        /// </summary>
        private void DrawPolarTick(Brush brush, Pen pen, Graphics g, Point point, double value, bool major, Point[] majorPoints)
        {
            TickMarksEnum marks;
            if (major)
            {
                marks = this.MajorTickMarks;
            }
            else
            {
                marks = this.MinorTickMarks;
            }
            if (this.ContainsPoint(point, majorPoints))
            {
                return;
            }
            PointF start = this.CenterF;
            PointF end = this.asPointF(point);
            double dx = end.X - start.X;
            double dy = end.Y - start.Y;
            double inner = Math.Sqrt((dx * dx) + (dy * dy));
            double outer = inner;
            if (inner == 0.0)
            {
                return;
            }
            double cos = dx / inner;
            double sin = dy / inner;
            double factor = 0.5;
            if (major)
            {
                factor += MajorTickFactor;
            }
            else
            {
                factor += MinorTickFactor;
            }
            switch (marks)
            {
                case TickMarksEnum.Cross:
                    inner -= this.Thickness * factor;
                    outer += this.Thickness * factor;
                    break;
                case TickMarksEnum.None:
                case TickMarksEnum.Inside:
                    inner -= this.Thickness * factor;
                    break;
                case TickMarksEnum.Outside:
                    outer += this.Thickness * factor;
                    break;
            }
            end = start;
            start.X += (float)(inner * cos);
            start.Y += (float)(inner * sin);
            end.X += (float)(outer * cos);
            end.Y += (float)(outer * sin);
            if (marks != TickMarksEnum.None)
            {
                g.DrawLine(pen, start, end);
            }
            if (major && (this.TickLabelPosition != TickLabelsEnum.None) && !double.IsNaN(value) && !double.IsInfinity(value))
            {
                this.DrawPolarLabel(brush, g, end, value, cos, sin);
            }
        }

        /// <summary>
        /// Draws the line as given when there is no matrix; otherwise transforms both ends first.
        /// </summary>
        private void DrawTransformedLine(Graphics g, Pen pen, Point start, Point end, Matrix matrix)
        {
            if (matrix == null)
            {
                g.DrawLine(pen, start, end);
                return;
            }
            Point[] points = new Point[] { start, end };
            matrix.TransformPoints(points);
            g.DrawLine(pen, points[0], points[1]);
        }

        /// <summary>
        /// Draws the tick for one radius value on four spokes at distance offset from the center
        /// (below, above, right, left), rotated about the center by the start angle, and puts the
        /// label at the spoke matching the compass. Radar charts draw labels only, with tick length
        /// 0. Values outside the axis range are skipped.
        /// </summary>
        private void DrawRadiusTick(Brush brush, Pen pen, Graphics g, int offset, double value, bool major)
        {
            if ((value > this.MaxValue) || (value < this.MinValue))
            {
                return;
            }
            TickMarksEnum marks;
            if (major)
            {
                marks = this.MajorTickMarks;
            }
            else
            {
                marks = this.MinorTickMarks;
            }
            bool drawTicks = (marks != TickMarksEnum.None) && !this.IsRadar;
            RectangleF labelRect = RectangleF.Empty;
            Matrix matrix = null;
            Point center = this.Center;
            int halfLength = 0;
            if (!this.IsRadar)
            {
                if (major)
                {
                    halfLength = MajorTickFactor;
                }
                else
                {
                    halfLength = MinorTickFactor;
                }
                halfLength = this.asInt(this.Thickness * (halfLength + 0.5));
            }
            int direction;
            // The rotation turns the opposite way when the X axis is reversed.
            if (this.OwnerArea.AxisX.Reversed)
            {
                direction = 1;
            }
            else
            {
                direction = -1;
            }
            double angle = this.CircularInfo.GetStartDegrees();
            if (angle != 0.0)
            {
                matrix = new Matrix();
                matrix.RotateAt((float)(direction * angle), this.asPointF(center), MatrixOrder.Append);
            }
            string text = null;
            bool colorChanged = false;
            if (!double.IsNaN(value) && !double.IsInfinity(value) && (this.TickLabelPosition != TickLabelsEnum.None))
            {
                if (this.AnnoMethod == AnnotationMethodEnum.ValueLabels)
                {
                    ValueLabel label = this.ValueLabelsList.FindByValue(value, false);
                    if (label != null)
                    {
                        Color color = label.Color;
                        if (!color.IsEmpty)
                        {
                            ((SolidBrush)brush).Color = label.Color;
                            colorChanged = true;
                        }
                        text = label.Text;
                    }
                }
                else
                {
                    text = this.Annotation.getAnnoFormatString(value);
                }
                if ((text != null) && (text.Length > 0))
                {
                    SizeF size = g.MeasureString(text, this.Style.Font);
                    labelRect = new RectangleF(PointF.Empty, size);
                }
            }
            bool reversed = this.OwnerArea.AxisX.Reversed;
            Point start = new Point(center.X - halfLength, center.Y + offset);
            Point end = start;
            end.X = start.X + halfLength + halfLength;
            if (drawTicks)
            {
                this.DrawTransformedLine(g, pen, start, end, matrix);
            }
            if (this.m_compass == C1.Win.C1ChartBase.CompassEnum.South)
            {
                labelRect.Location = this.asPointF(end);
                // Each compass adds its own quarter turn; with the later +90 the label angle
                // becomes the start angle for South, +180 for North, +90 for East and +270 for
                // West.
                angle += 270.0;
            }
            start.Y = center.Y - offset;
            end.Y = start.Y;
            if (drawTicks)
            {
                this.DrawTransformedLine(g, pen, start, end, matrix);
            }
            if (this.m_compass == C1.Win.C1ChartBase.CompassEnum.North)
            {
                labelRect.Location = this.asPointF(start);
                angle += 90.0;
            }
            start.X = center.X + offset;
            end.X = start.X;
            start.Y = center.Y - halfLength;
            end.Y = center.Y + halfLength;
            if (drawTicks)
            {
                this.DrawTransformedLine(g, pen, start, end, matrix);
            }
            if (this.m_compass == C1.Win.C1ChartBase.CompassEnum.East)
            {
                if (reversed)
                {
                    labelRect.Location = this.asPointF(end);
                }
                else
                {
                    labelRect.Location = this.asPointF(start);
                }
            }
            start.X = center.X - offset;
            end.X = start.X;
            if (drawTicks)
            {
                this.DrawTransformedLine(g, pen, start, end, matrix);
            }
            if (this.m_compass == C1.Win.C1ChartBase.CompassEnum.West)
            {
                if (reversed)
                {
                    labelRect.Location = this.asPointF(start);
                }
                else
                {
                    labelRect.Location = this.asPointF(end);
                }
                angle += 180.0;
            }
            // The label is drawn only when a compass spoke gave it a location; a location of
            // exactly (0, 0) also counts as none.
            if (!labelRect.Location.IsEmpty)
            {
                if (matrix != null)
                {
                    PointF[] points = new PointF[] { labelRect.Location };
                    matrix.TransformPoints(points);
                    labelRect.Location = points[0];
                }
                angle += 90.0;
                angle %= 360.0;
                this.AlignPolarLabel(angle, ref labelRect);
                g.DrawString(text, this.Style.Font, brush, labelRect);
            }
            if (colorChanged)
            {
                ((SolidBrush)brush).Color = this.Style.ForeColor;
            }
            if (matrix != null)
            {
                matrix.Dispose();
            }
        }

        /// <summary>
        /// Converts angles to points on the circle of radius about center: angle = value +
        /// startAngle through ToRadians, and Y is subtracted because screen Y grows downward.
        /// Evenly spaced radar points ignore the values: 6 values over 360 give 0, 60 and so on to
        /// 300. Null input, or radar without even spacing, returns null. Reversed mirrors X for
        /// radar and Y for polar.
        /// </summary>
        private Point[] GetCircularPoints(double[] values, bool evenlySpaced, bool radar, double radius, double startAngle, double circularMax, PointF center)
        {
            if ((values == null) || (!evenlySpaced && radar))
            {
                return null;
            }
            int count = values.Length;
            Point[] points = new Point[count];
            double value = 0.0;
            double angle = 0.0;
            double x = 0.0;
            double y = 0.0;
            ChartPoint point = ChartPoint.Zero;
            for (int i = 0; i < count; i++)
            {
                if (evenlySpaced && radar)
                {
                    value = i * (circularMax / count);
                }
                else
                {
                    value = values[i];
                }
                angle = value + startAngle;
                angle = this.CircularInfo.ToRadians(angle);
                x = radius * Math.Cos(angle);
                y = radius * Math.Sin(angle);
                if (this.Reversed)
                {
                    if (radar)
                    {
                        x = -x;
                    }
                    else
                    {
                        y = -y;
                    }
                }
                point = new ChartPoint(center);
                point.X += x;
                point.Y -= y;
                points[i] = point.ToPoint();
            }
            return points;
        }

        /// <summary>
        /// Draws the grid lines, tick marks, annotation and scroll bar of a cartesian axis,
        /// then the axis line along the edge of the axis next to the plot area.
        /// </summary>
        internal void DrawCartesianGridAndTicks(Graphics g, Rectangle r)
        {
            // The strip of Thickness on the side facing the plot: bottom of a North axis area, top
            // of South, left of East, right of West. It goes into Bounds, which DrawAxisLine fills
            // at the end.
            bool vertical = this.IsVertical;
            Rectangle axisRect = new Rectangle(this.m_location, this.m_size);
            switch (this.m_compass)
            {
                case C1.Win.C1ChartBase.CompassEnum.North:
                    axisRect.Y += axisRect.Height - this.Thickness;
                    axisRect.Height = this.Thickness;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.South:
                    axisRect.Height = this.Thickness;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.East:
                    axisRect.Width = this.Thickness;
                    break;
                case C1.Win.C1ChartBase.CompassEnum.West:
                    axisRect.X += axisRect.Width - this.Thickness;
                    axisRect.Width = this.Thickness;
                    break;
            }
            this.Bounds = axisRect;

            // grid lines span the front face of the plot area; with a 3D view they are drawn on the back wall
            Rectangle front = this.OwnerArea.PlotArea._rect;
            int offsetX = 0;
            int offsetY = 0;
            int shift = 0;
            if (this.OwnerArea.PlotAreaView.HasBorder3D)
            {
                View3D view = this.OwnerArea.PlotAreaView.view3D;
                offsetX = this.asInt(view.OffsetX);
                offsetY = this.asInt(view.OffsetY);
                front.Width -= Math.Abs(offsetX);
                front.Height -= Math.Abs(offsetY);
                if (offsetX < 0)
                {
                    front.X -= offsetX;
                }
                if (offsetY < 0)
                {
                    front.Y -= offsetY;
                }
                // Ticks and labels move by the 3D offset when PixelOrigin was shifted back by it.
                if (this.depthShifted)
                {
                    shift = C1.Win.C1ChartBase.AxisMath.FloatToInt(vertical ? view.OffsetY : view.OffsetX);
                }
            }
            double[] majorValues = this.GetMajorValues();
            double[] minorValues = this.GetMinorValues();
            // Grid values follow the ticks when a grid is auto-spaced, use its own spacing
            // otherwise, and are null for hidden grids.
            double[] majorGridValues = this.GetGridValues(this.MajorGridStyle, majorValues, this.MajorUnit, true);
            double[] minorGridValues = this.GetGridValues(this.MinorGridStyle, minorValues, this.MinorUnit, false);
            Pen majorPen = this.MajorGridStyle.CreatePen();
            Pen minorPen = this.MinorGridStyle.CreatePen();
            // Minor lines are drawn first and skip values that carry a major line, so major lines
            // lie on top; BinarySearch expects the major values sorted ascending.
            this.DrawGridLines(g, minorPen, minorGridValues, majorGridValues, front, offsetX, offsetY);
            this.DrawGridLines(g, majorPen, majorGridValues, null, front, offsetX, offsetY);

            // tick marks and annotation
            SolidBrush brush = new SolidBrush(this.Style.ForeColor);
            Rectangle tickRect;
            if ((this.MinorTickMarks != TickMarksEnum.None) && (minorValues != null))
            {
                tickRect = this.GetTickRectangle(false, false, axisRect);
                for (int i = 0; i < minorValues.Length; i++)
                {
                    double value = minorValues[i];
                    // Minor ticks outside the range or at a major value are not drawn; majorValues
                    // must be ascending for BinarySearch.
                    if ((value >= this.MinValue) && (value <= this.MaxValue) && ((majorValues == null) || (Array.BinarySearch(majorValues, value) < 0)))
                    {
                        int pixel = this.ToPixel(value) + shift;
                        if (vertical)
                        {
                            tickRect.Y = pixel - this.half(tickRect.Height);
                        }
                        else
                        {
                            tickRect.X = pixel - this.half(tickRect.Width);
                        }
                        g.FillRectangle(brush, tickRect);
                    }
                }
            }
            if (majorValues != null)
            {
                bool stacked100 = this.IsStacked100;
                tickRect = this.GetTickRectangle(true, false, axisRect);
                Rectangle labelRect = this.GetTickRectangle(true, true, axisRect);
                if (this.scrollBar.IsActive && (this.scrollBar.Alignment == StringAlignment.Near))
                {
                    // a scroll bar aligned near lies along the axis line: the labels stand beyond it
                    Size barSize = vertical ? new Size(this.scrollBar.Size, 0) : new Size(0, this.scrollBar.Size);
                    labelRect.Location = ((this.m_compass == C1.Win.C1ChartBase.CompassEnum.West) || (this.m_compass == C1.Win.C1ChartBase.CompassEnum.North)) ? (labelRect.Location - barSize) : (labelRect.Location + barSize);
                }
                for (int i = 0; i < majorValues.Length; i++)
                {
                    double value = majorValues[i];
                    if ((value < this.MinValue) || (value > this.MaxValue))
                    {
                        continue;
                    }
                    int pixel = this.ToPixel(value) + shift;
                    if (vertical)
                    {
                        tickRect.Y = pixel - this.half(tickRect.Height);
                        labelRect.Y = pixel - this.half(labelRect.Height);
                    }
                    else
                    {
                        tickRect.X = pixel - this.half(tickRect.Width);
                        labelRect.X = pixel - this.half(labelRect.Width);
                    }
                    if (this.MajorTickMarks != TickMarksEnum.None)
                    {
                        g.FillRectangle(brush, tickRect);
                    }
                    string text;
                    if (this.UsesValueLabels)
                    {
                        // A value label's own colour is used for its text; the brush returns to
                        // the style colour after each label.
                        text = this.ValueLabelsList.GetLabelText(i);
                        ValueLabel label = this.ValueLabelsList.FindByValue(value, false);
                        if ((label != null) && !label.Color.IsEmpty)
                        {
                            brush.Color = label.Color;
                        }
                    }
                    else if (stacked100 && (this.AnnoFormat == C1.Win.C1ChartBase.AnnotationFormatEnum.NumericGeneral))
                    {
                        text = this.FormatPercent(value);
                    }
                    else
                    {
                        text = this.Annotation.getAnnoFormatString(value, this.LogScale ? this.LogBaseValue : -1.0);
                    }
                    this.DrawAnnotation(g, r, brush, text, labelRect);
                    brush.Color = this.Style.ForeColor;
                }
            }
            // The scroll bar is laid out and painted before the axis line, so the line is drawn
            // over it.
            this.LayoutScrollBar(g, axisRect.X, axisRect.Y, axisRect.Width, axisRect.Height);
            this.DrawAxisLine(g);
            if (minorPen != null)
            {
                minorPen.Dispose();
            }
            if (majorPen != null)
            {
                majorPen.Dispose();
            }
            brush.Dispose();
        }

        // the values of a grid: those of the ticks when it is spaced automatically, else its own spacing
        private double[] GetGridValues(ChartGridStyle grid, double[] tickValues, double unit, bool major)
        {
            if (!grid.Visible)
            {
                return null;
            }
            if (grid.AutoSpace)
            {
                grid.SpacingValue = unit;
                return tickValues;
            }
            return (grid.Spacing > 0.0) ? this.GetTickValues(grid.Spacing, major) : null;
        }

        /// <summary>
        /// Draws a grid line across front for each in-range value not in skipValues; with a 3D
        /// offset the line moves to the back wall through DrawOffsetLine.
        /// </summary>
        private void DrawGridLines(Graphics g, Pen pen, double[] values, double[] skipValues, Rectangle front, int offsetX, int offsetY)
        {
            if ((pen == null) || (values == null))
            {
                return;
            }
            bool vertical = this.IsVertical;
            for (int i = 0; i < values.Length; i++)
            {
                double value = values[i];
                if ((value < this.MinValue) || (value > this.MaxValue) || ((skipValues != null) && (Array.BinarySearch(skipValues, value) >= 0)))
                {
                    continue;
                }
                int pixel = this.ToPixel(value);
                Point start;
                Point end;
                if (vertical)
                {
                    start = new Point(front.Left, pixel);
                    end = new Point(front.Right, pixel);
                }
                else
                {
                    start = new Point(pixel, front.Top);
                    end = new Point(pixel, front.Bottom);
                }
                if ((offsetX != 0) || (offsetY != 0))
                {
                    this.DrawOffsetLine(g, pen, start, end, offsetX, offsetY);
                }
                else
                {
                    g.DrawLine(pen, start, end);
                }
            }
        }

        /// <summary>
        /// Circular counterpart of DrawCartesianGridAndTicks. The X axis draws spokes from the
        /// center to points on the circle, ticks and angle labels; radius axes draw concentric
        /// circles at pixel offsets, ticks and labels. Radar starts a quarter of CircularMax later,
        /// 90° on a 360° circle.
        /// </summary>
        protected void DrawGridAndTicks(Graphics g, Rectangle r)
        {
            bool piRatio = this.IsPiRatio;
            bool radar = this.IsRadar;
            Pen axisPen = new Pen(this.Style.ForeColor, this.Thickness);
            SolidBrush brush = new SolidBrush(this.Style.ForeColor);
            Pen majorPen = this.MajorGridStyle.CreatePen();
            Pen minorPen = this.MinorGridStyle.CreatePen();
            int index = 0;
            int count = 0;
            double value = 0.0;
            double radius = this.Bounds.Width / 2;
            PointF centerF = this.CenterF;
            Point center = this.Center;
            double[] majorValues = this.GetMajorValues();
            double[] minorValues = this.GetMinorValues();
            this.majorTickCount = 0;
            double circularMax = this.CircularMax;
            double startAngle = this.StartAngle;
            if (this.IsRadar)
            {
                startAngle += circularMax / 4.0;
            }
            if (this.IsXAxis)
            {
                Point[] majorPoints = null;
                Point[] minorPoints = null;
                if (majorValues != null)
                {
                    this.majorTickCount = majorValues.Length;
                    majorPoints = this.GetCircularPoints(majorValues, true, radar, radius, startAngle, circularMax, centerF);
                }
                if (minorValues != null)
                {
                    minorPoints = this.GetCircularPoints(minorValues, false, radar, radius, startAngle, circularMax, centerF);
                }
                double[] majorGridValues = null;
                Point[] majorGridPoints = null;
                if (this.MajorGridStyle.Visible)
                {
                    // A radar X axis always uses its major values as spokes, whatever the grid's
                    // spacing setting.
                    if ((this.MajorGridStyle.AutoSpace && (majorPoints != null)) || radar)
                    {
                        majorGridValues = majorValues;
                        majorGridPoints = majorPoints;
                        this.MajorGridStyle.SpacingValue = this.MajorUnit;
                    }
                    else if (!this.MajorGridStyle.AutoSpace && (this.MajorGridStyle.Spacing > 0.0))
                    {
                        majorGridValues = this.GetTickValues(this.MajorGridStyle.Spacing, true);
                        majorGridPoints = this.GetCircularPoints(majorGridValues, false, radar, radius, startAngle, circularMax, centerF);
                    }
                }
                if (this.MinorGridStyle.Visible && !radar)
                {
                    double[] minorGridValues = null;
                    Point[] minorGridPoints = null;
                    if (this.MinorGridStyle.AutoSpace && (minorPoints != null))
                    {
                        minorGridValues = minorValues;
                        minorGridPoints = minorPoints;
                        this.MinorGridStyle.SpacingValue = this.MinorUnit;
                    }
                    else if (!this.MinorGridStyle.AutoSpace && (this.MinorGridStyle.Spacing > 0.0))
                    {
                        minorGridValues = this.GetTickValues(this.MinorGridStyle.Spacing, false);
                        minorGridPoints = this.GetCircularPoints(minorGridValues, false, radar, radius, startAngle, circularMax, centerF);
                    }
                    if (minorGridPoints != null)
                    {
                        count = minorGridPoints.Length;
                        for (index = 0; index < count; index++)
                        {
                            Point point = minorGridPoints[index];
                            if (!this.ContainsPoint(point, majorGridPoints))
                            {
                                g.DrawLine(minorPen, center, point);
                            }
                        }
                    }
                }
                if (this.MajorGridStyle.Visible && (majorGridPoints != null))
                {
                    count = majorGridPoints.Length;
                    for (index = 0; index < count; index++)
                    {
                        g.DrawLine(majorPen, center, majorGridPoints[index]);
                    }
                }
                if ((this.MinorTickMarks != TickMarksEnum.None) && (minorPoints != null))
                {
                    count = minorPoints.Length;
                    for (index = 0; index < count; index++)
                    {
                        this.DrawPolarTick(brush, axisPen, g, minorPoints[index], double.NaN, false, majorPoints);
                    }
                }
                if (majorPoints != null)
                {
                    count = majorPoints.Length;
                    for (index = 0; index < count; index++)
                    {
                        value = majorValues[index];
                        // Pi-ratio values become eighths of pi for DrawPolarLabel, e.g. π/2
                        // becomes 4.
                        if (piRatio && !this.IsRadar)
                        {
                            value = value / Math.PI * PiDivisions;
                        }
                        this.DrawPolarTick(brush, axisPen, g, majorPoints[index], value, true, null);
                    }
                }
            }
            else
            {
                int[] majorOffsets = null;
                int[] minorOffsets = null;
                if (majorValues != null)
                {
                    count = majorValues.Length;
                    majorOffsets = new int[count];
                    for (index = 0; index < count; index++)
                    {
                        // Radius offset in pixels from the center: 25 on 0..100 with scale 2 gives
                        // 50; when reversed it is measured from the maximum, giving 150.
                        value = majorValues[index] - this.MinValue;
                        if (this.Reversed)
                        {
                            value = this.MaxValue - this.MinValue - value;
                        }
                        majorOffsets[index] = (int)Math.Round(value * this.PixelScale);
                    }
                }
                if (minorValues != null)
                {
                    count = minorValues.Length;
                    minorOffsets = new int[count];
                    for (index = 0; index < count; index++)
                    {
                        value = minorValues[index] - this.MinValue;
                        if (this.Reversed)
                        {
                            value = this.MaxValue - this.MinValue - value;
                        }
                        minorOffsets[index] = (int)Math.Round(value * this.PixelScale);
                    }
                }
                double[] majorGridValues = null;
                int[] majorGridOffsets = null;
                if (this.MajorGridStyle.Visible)
                {
                    if (this.MajorGridStyle.AutoSpace && (majorOffsets != null))
                    {
                        majorGridValues = majorValues;
                        majorGridOffsets = majorOffsets;
                        this.MajorGridStyle.SpacingValue = this.MajorUnit;
                    }
                    else if (!this.MajorGridStyle.AutoSpace && (this.MajorGridStyle.Spacing > 0.0))
                    {
                        majorGridValues = this.GetTickValues(this.MajorGridStyle.Spacing, true);
                        count = majorGridValues.Length;
                        majorGridOffsets = new int[count];
                        for (index = 0; index < count; index++)
                        {
                            value = majorGridValues[index] - this.MinValue;
                            if (this.Reversed)
                            {
                                value = this.MaxValue - this.MinValue - value;
                            }
                            majorGridOffsets[index] = (int)Math.Round(value * this.PixelScale);
                        }
                    }
                }
                int offset;
                int diameter;
                Rectangle circle;
                if (this.MinorGridStyle.Visible)
                {
                    double[] minorGridValues = null;
                    int[] minorGridOffsets = null;
                    if (this.MinorGridStyle.AutoSpace && (minorOffsets != null))
                    {
                        minorGridValues = minorValues;
                        minorGridOffsets = minorOffsets;
                        this.MinorGridStyle.SpacingValue = this.MinorUnit;
                    }
                    else if (!this.MinorGridStyle.AutoSpace && (this.MinorGridStyle.Spacing > 0.0))
                    {
                        minorGridValues = this.GetTickValues(this.MinorGridStyle.Spacing, false);
                        count = minorGridValues.Length;
                        minorGridOffsets = new int[count];
                        for (index = 0; index < count; index++)
                        {
                            value = minorGridValues[index] - this.MinValue;
                            if (this.Reversed)
                            {
                                value = this.MaxValue - this.MinValue - value;
                            }
                            minorGridOffsets[index] = (int)Math.Round(value * this.PixelScale);
                        }
                    }
                    if (minorGridOffsets != null)
                    {
                        count = minorGridOffsets.Length;
                        for (index = 0; index < count; index++)
                        {
                            // A minor circle is skipped when its value is also a major grid value
                            // or when it rounds to the same pixel offset as a major circle.
                            if ((majorGridValues == null) || (Array.BinarySearch(majorGridValues, minorGridValues[index]) < 0))
                            {
                                offset = minorGridOffsets[index];
                                if ((majorGridOffsets == null) || (Array.BinarySearch(majorGridOffsets, offset) < 0))
                                {
                                    diameter = offset + offset;
                                    circle = new Rectangle(center.X - offset, center.Y - offset, diameter, diameter);
                                    g.DrawEllipse(minorPen, circle);
                                }
                            }
                        }
                    }
                }
                if (this.MajorGridStyle.Visible && (majorGridOffsets != null))
                {
                    count = majorGridOffsets.Length;
                    for (index = 0; index < count; index++)
                    {
                        offset = majorGridOffsets[index];
                        diameter = offset + offset;
                        circle = new Rectangle(center.X - offset, center.Y - offset, diameter, diameter);
                        g.DrawEllipse(majorPen, circle);
                    }
                }
                if ((this.MinorTickMarks != TickMarksEnum.None) && (minorOffsets != null))
                {
                    count = minorOffsets.Length;
                    for (index = 0; index < count; index++)
                    {
                        int minorOffset = minorOffsets[index];
                        if ((majorOffsets == null) || (Array.BinarySearch(majorOffsets, minorOffset) < 0))
                        {
                            this.DrawRadiusTick(brush, axisPen, g, minorOffset, double.NaN, false);
                        }
                    }
                }
                if (majorOffsets != null)
                {
                    count = majorOffsets.Length;
                    for (index = 0; index < count; index++)
                    {
                        this.DrawRadiusTick(brush, axisPen, g, majorOffsets[index], majorValues[index], true);
                    }
                }
            }
            this.DrawAxisLine(g);
            if (minorPen != null)
            {
                minorPen.Dispose();
            }
            if (majorPen != null)
            {
                majorPen.Dispose();
            }
            brush.Dispose();
            axisPen.Dispose();
        }

        /// <summary>
        /// Draws a grid line moved by the 3D offset onto the back wall, plus a connector from the
        /// front end to the moved end. Shifted ends outside the plot keep their unshifted
        /// coordinate, and nothing is drawn when the shifted position is not strictly inside the
        /// plot. The connector starts at the end point when the offset along the line is negative,
        /// else at the start point.
        /// </summary>
        private void DrawOffsetLine(Graphics g, Pen pen, Point start, Point end, int offsetX, int offsetY)
        {
            Chart3DPlot plot = this.OwnerArea.PlotArea;
            if (this.IsVertical)
            {
                int startX = start.X + offsetX;
                if ((startX < plot._left) || (startX > plot._right))
                {
                    startX = start.X;
                }
                int endX = end.X + offsetX;
                if ((endX < plot._left) || (endX > plot._right))
                {
                    endX = end.X;
                }
                int y = start.Y + offsetY;
                if ((y > plot._top) && (y < plot._bottom))
                {
                    g.DrawLine(pen, startX, y, endX, y);
                    if (offsetX < 0)
                    {
                        g.DrawLine(pen, end.X, end.Y, endX, y);
                        return;
                    }
                    g.DrawLine(pen, start.X, start.Y, startX, y);
                }
            }
            else
            {
                int startY = start.Y + offsetY;
                if ((startY < plot._top) || (startY > plot._bottom))
                {
                    startY = start.Y;
                }
                int endY = end.Y + offsetY;
                if ((endY < plot._top) || (endY > plot._bottom))
                {
                    endY = end.Y;
                }
                int x = start.X + offsetX;
                if ((x > plot._left) && (x < plot._right))
                {
                    g.DrawLine(pen, x, startY, x, endY);
                    if (offsetY < 0)
                    {
                        g.DrawLine(pen, end.X, end.Y, x, endY);
                        return;
                    }
                    g.DrawLine(pen, start.X, start.Y, x, startY);
                }
            }
        }

        /// <summary>
        /// p0 gives a whole-number percentage with the culture's percent sign, so 0.25 shows as 25;
        /// a FormatException falls back to plain ToString.
        /// </summary>
        private string FormatPercent(double value)
        {
            string text = "";
            try
            {
                text = value.ToString("p0");
            }
            catch (FormatException)
            {
                text = value.ToString();
            }
            return text;
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public AxisScrollBar ScrollBar
        {
            get
            {
                return this.scrollBar;
            }
            // Stores the bar without rebinding it; LayoutScrollBar sets its chart and Axis before
            // each layout.
            set
            {
                this.scrollBar = value;
            }
        }

        /// <summary>
        /// Places and paints a visible bar on a non-logarithmic axis. Near puts it beside the axis
        /// line, Far at the outer edge of the axis area, Center past the layout depth. For a South
        /// axis at Y 300, 60 deep, with a 16-pixel bar: Near at 300, Far at 300 + 60 − 16 = 344.
        /// </summary>
        private void LayoutScrollBar(Graphics g, int x, int y, int width, int height)
        {
            if (this.scrollBar.Visible && !this.IsLogarithmic)
            {
                this.scrollBar.OwnerChart = this.ChartControl;
                this.scrollBar.Axis = this;
                Rectangle bounds = Rectangle.Empty;
                if (this.IsVertical)
                {
                    bounds.Y = y;
                    bounds.Height = height;
                    bounds.Width = this.scrollBar.Size;
                    switch (this.m_compass)
                    {
                        case C1.Win.C1ChartBase.CompassEnum.West:
                            switch (this.scrollBar.Alignment)
                            {
                                case StringAlignment.Near:
                                    bounds.X = this.m_location.X + this.m_size.Width - this.scrollBar.Size;
                                    break;
                                case StringAlignment.Center:
                                    bounds.X = this.m_location.X + this.layoutSize.Width;
                                    break;
                                case StringAlignment.Far:
                                    bounds.X = this.m_location.X;
                                    break;
                            }
                            break;
                        case C1.Win.C1ChartBase.CompassEnum.East:
                            switch (this.scrollBar.Alignment)
                            {
                                case StringAlignment.Near:
                                    bounds.X = this.m_location.X;
                                    break;
                                case StringAlignment.Center:
                                    bounds.X = this.m_location.X + this.m_size.Width - this.layoutSize.Width - this.scrollBar.Size;
                                    break;
                                case StringAlignment.Far:
                                    bounds.X = this.m_location.X + this.m_size.Width - this.scrollBar.Size;
                                    break;
                            }
                            break;
                    }
                }
                else
                {
                    bounds.X = x;
                    bounds.Width = width;
                    bounds.Height = this.scrollBar.Size;
                    switch (this.m_compass)
                    {
                        case C1.Win.C1ChartBase.CompassEnum.South:
                            switch (this.scrollBar.Alignment)
                            {
                                case StringAlignment.Near:
                                    bounds.Y = this.m_location.Y;
                                    break;
                                case StringAlignment.Center:
                                    bounds.Y = this.m_location.Y + this.m_size.Height - this.scrollBar.Size - this.layoutSize.Height;
                                    break;
                                case StringAlignment.Far:
                                    bounds.Y = this.m_location.Y + this.m_size.Height - this.scrollBar.Size;
                                    break;
                            }
                            break;
                        case C1.Win.C1ChartBase.CompassEnum.North:
                            switch (this.scrollBar.Alignment)
                            {
                                case StringAlignment.Near:
                                    bounds.Y = this.m_location.Y + this.m_size.Height - this.scrollBar.Size;
                                    break;
                                case StringAlignment.Center:
                                    bounds.Y = this.m_location.Y + this.layoutSize.Height;
                                    break;
                                case StringAlignment.Far:
                                    bounds.Y = this.m_location.Y;
                                    break;
                            }
                            break;
                    }
                }
                this.scrollBar.isVertical = this.IsVertical;
                this.scrollBar.LayoutParts(bounds);
                this.scrollBar.PaintBar(g);
            }
        }

        /// <summary>
        /// True only for an existing, active scroll bar with scroll keys set.
        /// </summary>
        internal bool HasScrollKeys
        {
            get
            {
                return (this.scrollBar != null) && (this.scrollBar.ScrollKeys != 0) && this.scrollBar.IsActive;
            }
        }
    }
}
