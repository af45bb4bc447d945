using System;
using System.ComponentModel;
using C1.Util.Localization;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
  #region Gantt
  /// <summary>
  /// The <see cref="Gantt"/> class defines the properties that are specific to 
  /// rendering a gantt style chart. It is accessible
  /// via the <see cref="ChartGroup"/>'s <see cref="ChartGroup.Gantt"/> property.
  /// </summary>
  [TypeConverter(typeof(Gantt.TypeConverter))]
  public class Gantt : c1SpecialData
  {
    /// <summary>
    /// The default of 50 has to match the DefaultValue attribute and the check in IsDefault; change
    /// all three together.
    /// </summary>
    private int _width = 50;
    private AxisLabelsSourceEnum _labelsSource = AxisLabelsSourceEnum.SeriesLabels;
    private bool _showSymbols = false;

    #region constructors
    internal Gantt()
    {
    }

    internal Gantt(ChartGroup group)
      : base(group)
    {
    }
    #endregion

    #region internals
    /// <summary>
    /// The group keeps this settings object for Gantt charts only.
    /// </summary>
    internal override bool MatchesChartType(Chart2DTypeEnum t)
    {
      return (t == Chart2DTypeEnum.Gantt);
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Determines the percentage that each bar occupies.
    /// Can be a value from zero to 100. A value of zero means the bars will be very thin, 
    /// and a value of 100 means the bars of adjacent categories will actually overlap. 
    /// </summary>
    [LocalizedDescription("Gets or sets the percentage that each bar occupies.")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(50)]
    public int Width
    {
      get
      {
        return _width;
      }
      set
      {
        // The value is limited to the range 0 to 100. NotifyGroup runs only when ClampAndSet
        // returns true, so assigning the current value again does not redraw.
        if (ClampAndSet(ref _width, value, 0, 100))
        {
          NotifyGroup();
        }
      }
    }

    /// <summary>
    /// Gets or sets a value from the <see cref="AxisLabelsSourceEnum"/> that defines the labels source for gantt chart.
    /// </summary>
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(AxisLabelsSourceEnum.SeriesLabels)]
    [LocalizedDescription("Gets or sets the source of x-axis labels for a Gantt chart.")]
    public AxisLabelsSourceEnum AxisLabelsSource
    {
      get
      {
        return _labelsSource;
      }
      set
      {
        if (value != _labelsSource)
        {
          _labelsSource = value;
          NotifyGroup();
        }
      }
    }

    /// <summary>
    /// Gets or sets whether the symbols are shown in gantt chart.
    /// </summary>
    [LocalizedDescription("Gets or sets whether the symbols are shown in a Gantt chart.")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(false)]
    public bool ShowSymbols
    {
      get
      {
        return _showSymbols;
      }
      set
      {
        if (value != _showSymbols)
        {
          _showSymbols = value;
          NotifyGroup();
        }
      }
    }
    #endregion

    #region Serialization

    /// <summary>
    /// This mirrors the field initializers above. A field left out here, or a default that no
    /// longer matches, changes what counts as the default state.
    /// </summary>
    internal override bool IsDefault
    {
      get
      {
        return _width == 50 &&
              _labelsSource == AxisLabelsSourceEnum.SeriesLabels &&
              _showSymbols == false;
      }
    }
    #endregion
    
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeConverter : c1ChartToStringTypeConverter
    {
      /// <summary>
      /// Parsing goes through a context object created for the Gantt type, not through the instance
      /// passed in.
      /// </summary>
      protected override object ObjFromString(object obj, string str)
      {
        object context = CreateContextObject(obj, typeof(Gantt));
        return base.ObjFromString(context, str);
      }
    }
  }
  #endregion

  #region HiLoData
  /// <summary>
  /// The <see cref="HiLoData"/> class defines the properties that are specific to 
  /// rendering a Hi/Lo style chart. It is accessible
  /// via the <see cref="ChartGroup"/>'s <see cref="ChartGroup.HiLoData"/> property.
  /// </summary>
  [TypeConverter(typeof(HiLoData.TypeConverter))]
  public class HiLoData : c1SpecialData
  {
    /// <summary>
    /// These initializers are the defaults that IsDefault checks. No DefaultValue attributes carry
    /// them here.
    /// </summary>
    private bool _showOpen = true;
    private bool _showClose = true;
    private bool _fullWidth = false;
    private bool _fillTransparent = true;
    private bool _fillFalling = true;
    
    #region constructors
    internal HiLoData()
    {
    }

    internal HiLoData(ChartGroup group)
      : base(group)
    {
    }
    #endregion

    #region internals
    /// <summary>
    /// HiLoOpenClose and Candle charts share this one settings object.
    /// </summary>
    internal override bool MatchesChartType(Chart2DTypeEnum t)
    {
      return ((t == Chart2DTypeEnum.HiLoOpenClose) ||
        (t == Chart2DTypeEnum.Candle));
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Determines whether the opening value is shown in a Hi-Lo-Open-Close chart.
    /// </summary>
    [LocalizedDescription("Gets or sets whether the opening value is shown in a Hi-Lo-Open-Close chart")]
    [RefreshProperties(RefreshProperties.All)]
    public bool ShowOpen
    {
      get
      {
        return _showOpen;
      }
      // Unlike the Gantt setters, this one notifies the group on every assignment, even when the
      // value is unchanged. The other HiLoData setters behave the same way.
      set
      {
        _showOpen = value;
        NotifyGroup();
      }
    }

    /// <summary>
    /// Determines whether the closing value is shown in a Hi-Lo-Open-Close chart.
    /// </summary>
    [LocalizedDescription("Gets or sets whether the closing value is shown in a Hi-Lo-Open-Close chart")]
    [RefreshProperties(RefreshProperties.All)]
    public bool ShowClose
    {
      get
      {
        return _showClose;
      }
      set
      {
        _showClose = value;
        NotifyGroup();
      }
    }

    /// <summary>
    /// Determines whether the opening and closing values of a Hi-Lo-Open-Close chart are represented
    /// by a horizontal line on both sides of the Hi-Lo bar, or rectangular candle shapes.
    /// </summary>
    [LocalizedDescription("Gets or sets whether the opening and closing values of a Hi-Lo-Open-Close chart are represented by a horizontal line on both sides of the Hi-Lo bar")]
    [RefreshProperties(RefreshProperties.All)]
    public bool FullWidth
    {
      get
      {
        return _fullWidth;
      }
      set
      {
        _fullWidth = value;
        NotifyGroup();
      }
    }

    /// <summary>
    /// Determines whether open candles are transparent (true) or contain a solid series symbol color (false).
    /// </summary>
    [LocalizedDescription("Gets or sets whether open candles are transparent (true) or filled with the series symbol color (false).")]
    [RefreshProperties(RefreshProperties.All)]
    public bool FillTransparent
    {
      get
      {
        return _fillTransparent;
      }
      set
      {
        _fillTransparent = value;
        NotifyGroup();
      }
    }

    /// <summary>
    /// Determines whether filled candles represent falling values (true) or rising values (false).
    /// </summary>
    [LocalizedDescription("Gets or sets whether filled candles represent falling values (true) or rising values (false)")]
    [RefreshProperties(RefreshProperties.All)]
    public bool FillFalling
    {
      get
      {
        return _fillFalling;
      }
      set
      {
        _fillFalling = value;
        NotifyGroup();
      }
    }

    #endregion

    #region Serialization

    /// <summary>
    /// This must agree with the field initializers: ShowOpen, ShowClose, FillTransparent and
    /// FillFalling default to true, and FullWidth defaults to false.
    /// </summary>
    internal override bool IsDefault
    {
      get
      {
        return (_showOpen &&
          _showClose &&
          _fullWidth == false &&
          _fillTransparent &&
          _fillFalling);
      }
    }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeConverter : c1ChartToStringTypeConverter
    {
      protected override object ObjFromString(object obj, string str)
      {
        object context = CreateContextObject(obj, typeof(HiLoData));
        return base.ObjFromString(context, str);
      }
    }
  }
  #endregion

  #region Bubble
  /// <summary>
  /// The <see cref="Bubble"/> class defines the properties that are specific to 
  /// rendering a bubble style chart. It is accessible
  /// via the <see cref="ChartGroup"/>'s <see cref="ChartGroup.Bubble"/> property.
  /// </summary>
  [TypeConverter(typeof(Bubble.TypeConverter))]
  public class Bubble : c1SpecialData
  {
    private BubbleMethodEnum _method = BubbleMethodEnum.Diameter;
    private float _min = 5;
    private float _max = 20;
    /// <summary>
    /// This static limit is shared by every Bubble. Both MinimumSize and MaximumSize are held in
    /// the range 0 to 10000.
    /// </summary>
    private static float _maxSize = 10000;

    #region constructors and initializations
    internal Bubble()
    {
    }

    internal Bubble(ChartGroup group)
      : base(group)
    {
    }
    #endregion

    #region internals
    internal override bool MatchesChartType(Chart2DTypeEnum t)
    {
      return (t == Chart2DTypeEnum.Bubble);
    }

    /// <summary>
    /// MinimumSize and MaximumSize are clamped independently, so this can be negative. For example,
    /// a minimum of 20 and a maximum of 5 give -15.
    /// </summary>
    internal float SizeRange
    {
      get
      {
        return _max - _min;
      }
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// The method used for calculating bubble size in a bubble chart. 
    /// </summary>
    [LocalizedDescription("Gets or sets the method used for calculating bubble size in a bubble chart.")]
    [RefreshProperties(RefreshProperties.All)]
    public BubbleMethodEnum EncodingMethod
    {
      get
      {
        return _method;
      }
      set
      {
        _method = value;
        NotifyGroup();
      }
    }

    /// <summary>
    /// The minimum bubble size in a bubble chart. 
    /// Determines the bubble size for the smallest bubble in your chart.
    /// </summary>
    [LocalizedDescription("Gets or sets the minimum bubble size in a bubble chart")]
    [RefreshProperties(RefreshProperties.All)]
    public float MinimumSize
    {
      get
      {
        return _min;
      }
      set
      {
        // The value is stored first and then clamped, so -3 becomes 0 and 12000 becomes 10000. A
        // NaN fails both comparisons and is kept as it is.
        _min = value;
        if (_min < 0)
        {
          _min = 0;
        }
        else if (_min > _maxSize)
        {
          _min = _maxSize;
        }
        NotifyGroup();
      }
    }

    /// <summary>
    /// The maximum bubble size in a bubble chart. 
    /// Determines the maximum size you want chosen for the largest bubble in your chart.
    /// </summary>
    [LocalizedDescription("Gets or sets the maximum bubble size in a bubble chart")]
    [RefreshProperties(RefreshProperties.All)]
    public float MaximumSize
    {
      get
      {
        return _max;
      }
      set
      {
        // This clamps the same way as MinimumSize and does not check it against MinimumSize.
        _max = value;
        if (_max < 0)
        {
          _max = 0;
        }
        else if (_max > _maxSize)
        {
          _max = _maxSize;
        }
        NotifyGroup();
      }
    }
    #endregion

    #region Serialization

    /// <summary>
    /// The exact float comparisons against 5 and 20 mirror the field initializers.
    /// </summary>
    internal override bool IsDefault
    {
      get
      {
        return (_method == BubbleMethodEnum.Diameter &&
          _min == 5 &&
          _max == 20);
      }
    }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeConverter : c1ChartToStringTypeConverter
    {
      protected override object ObjFromString(object obj, string str)
      {
        object context = CreateContextObject(obj, typeof(Bubble));
        return base.ObjFromString(context, str);
      }
    }
  }
  #endregion

  #region Circular/Radar/Polar
  /// <summary>
  /// The <see cref="Circular"/> class is the base class for the <see cref="Radar"/>
  /// and <see cref="Polar"/> classes.  It defines properties common to both of them.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public class Circular : c1SpecialData
  {
    private bool _inDegrees = true;
    private double _start = 0;
    /// <summary>
    /// These are pi/180 and 180/pi: multiplying by the first turns degrees into radians, and by the
    /// second turns radians into degrees.
    /// </summary>
    const double _degree = 0.017453292519943295;
    const double _radian = 57.29577951308232;

    #region Constructors

    internal Circular()
    {
    }

    internal Circular(ChartGroup group)
      : base(group)
    {
    }
    #endregion

    #region Internals
    internal override bool MatchesChartType(Chart2DTypeEnum t)
    {
      return (t == Chart2DTypeEnum.Polar || t == Chart2DTypeEnum.Radar);
    }

    /// <summary>
    /// This is one full turn in the unit currently selected by Degrees: 360 in degrees, or 2*pi in
    /// radians.
    /// </summary>
    internal virtual double _circularMax
    {
      get
      {
        if (_inDegrees)
          return 360;
        return 2 * Math.PI;
      }
    }
    internal virtual double _circularMin { get { return 0; } }
    /// <summary>
    /// _start is held in the unit selected by Degrees. These helpers translate between that unit
    /// and an explicit unit.
    /// </summary>
    internal double ToDegrees(double angle)
    {
      return (!_inDegrees ? angle * _radian : angle);
    }
    internal double ToRadians(double angle)
    {
      return (_inDegrees ? angle * _degree : angle);
    }
    /// <summary>
    /// This takes an angle in degrees and returns it in the stored unit. In radian mode, 90 gives
    /// pi/2.
    /// </summary>
    internal double ToStoredAngle(double angle)
    {
      return _inDegrees ? angle : DegreesToRadians(angle);
    }
    /// <summary>
    /// This takes an angle in radians and returns it in the stored unit. In degree mode, pi/2 gives
    /// 90.
    /// </summary>
    internal double ToUserAngle(double angle)
    {
      return _inDegrees ? RadiansToDegrees(angle) : angle;
    }
    internal double RadiansToDegrees(double angle)
    {
      return (angle * _radian);
    }
    internal double DegreesToRadians(double angle)
    {
      return (angle * _degree);
    }

    #endregion

    #region Public Properties and Methods
    /// <summary>
    /// Returns the start angle of the circular element in degrees.
    /// </summary>
    public double GetStartDegrees()
    {
      // Return start angle in degrees.
      return ToDegrees(_start);
    }

    /// <summary>
    /// Sets the start angle of the circular element in degrees.
    /// </summary>
    public void SetStartDegrees(double value)
    {
      // This writes the field directly: unlike the Start setter, there is no reduction by a full
      // turn and no NotifyGroup.
      _start = ToStoredAngle(value);
    }

    /// <summary>
    /// Returns the start angle of the circular element in radians.
    /// </summary>
    public double GetStartRadians()
    {
      // Return start angle in radians.
      return ToRadians(_start);
    }

    /// <summary>
    /// Sets the start angle of the circular element in radians.
    /// </summary>
    public void SetStartRadians(double value)
    {
      // This writes the field directly, like SetStartDegrees, with no reduction and no
      // notification.
      _start = ToUserAngle(value);
    }

    /// <summary>
    /// Determines the starting angle of Polar and Radar charts.  The angle
    /// is measured in degrees if the <see cref="Degrees"/> property is true,
    /// radians otherwise.
    /// </summary>
    [LocalizedDescription("Gets or sets the starting angle of Polar and Radar charts.  The angle is measured in degrees if the Degrees property is true, radians otherwise")]
    [RefreshProperties(RefreshProperties.All)]
    public double Start
    {
      get
      {
        return _start;
      }
      set
      {
        // The upper bound passed in is the value reduced by whole turns. In degree mode, 450 gives
        // a bound of 90, and a value already under a full turn is its own bound.
        if (ClampAndSet(ref _start, value, 0, value % _circularMax))
        {
          NotifyGroup();
        }
      }
    }

    /// <summary>
    /// Determines whether the X data values and Start value reflect angles in degrees (true) or radians (false)
    /// for Polar and Radar charts.
    /// </summary>
    [LocalizedDescription("Gets or sets whether the X data values and Start value reflect angles in degrees (true) or radians (false) for Polar charts and Radar")]
    [RefreshProperties(RefreshProperties.All)]
    public bool Degrees
    {
      get
      {
        return _inDegrees;
      }
      set
      {
        // _start is converted so that the angle stays the same, for example 90 becomes pi/2. The
        // conversion has to run before _inDegrees flips, because the factor is chosen from the old
        // unit.
        if (value != _inDegrees)
        {
          if (_inDegrees)
            _start = _start * _degree;
          else
            _start = _start * _radian;
          _inDegrees = value;
          NotifyGroup();
        }
      }
    }
    #endregion

    #region Serialization

    /// <summary>
    /// A Start of 0 counts as default in either unit, but only while Degrees is true.
    /// </summary>
    internal override bool IsDefault
    {
      get
      {
        return (_inDegrees == true &&
          _start == 0);
      }
    }
    #endregion
  }
  #endregion

  #region Polar
  /// <summary>
  /// The <see cref="Polar"/> class defines the properties that are specific to 
  /// rendering a polar style chart. It is accessible
  /// via the <see cref="ChartGroup"/>'s <see cref="ChartGroup.Polar"/> property.
  /// </summary>
  [TypeConverter(typeof(Polar.TypeConverter))]
  public class Polar : Circular
  {
    /// <summary>
    /// The default of true is part of Polar's IsDefault check.
    /// </summary>
    private bool _piRatio = true;

    #region Constructors
    internal Polar()
    {
    }

    internal Polar(ChartGroup group)
      : base(group)
    {
    }
    #endregion

    #region Internals
    /// <summary>
    /// This narrows the base class, which matches both Polar and Radar.
    /// </summary>
    internal override bool MatchesChartType(Chart2DTypeEnum t)
    {
      return (t == Chart2DTypeEnum.Polar);
    }

    #endregion

    #region Public Properties
    /// <summary>
    /// Determines whether polar charts measured in radians should be
    /// annotated with Pi ratios.
    /// </summary>
    [LocalizedDescription("Gets or sets whether polar charts measured in radians should be annotated with Pi rations.")]
    [RefreshProperties(RefreshProperties.All)]
    public bool PiRatioAnnotations
    {
      get
      {
        return _piRatio;
      }
      set
      {
        _piRatio = value;
        NotifyGroup();
      }
    }
    #endregion

    #region Serialization

    internal override bool IsDefault
    {
      get
      {
        // Both the base angle settings and PiRatioAnnotations must be at their defaults.
        return (base.IsDefault && _piRatio == true);
      }
    }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeConverter : c1ChartToStringTypeConverter
    {
      protected override object ObjFromString(object obj, string str)
      {
        object context = CreateContextObject(obj, typeof(Polar));
        return base.ObjFromString(context, str);
      }
    }
  }
  #endregion

  #region Radar
  /// <summary>
  /// The <see cref="Radar"/> class defines the properties that are specific to 
  /// rendering a radar style chart. It is accessible
  /// via the <see cref="ChartGroup"/>'s <see cref="ChartGroup.Radar"/> property.
  /// </summary>
  [TypeConverter(typeof(Radar.TypeConverter))]
  public class Radar : Circular
  {
    /// <summary>
    /// The default of false is part of Radar's IsDefault check.
    /// </summary>
    private bool _filled = false;

    #region Construction
    internal Radar()
    {
    }

    internal Radar(ChartGroup group)
      : base(group)
    {
    }
    #endregion
    #region Internals
    internal override bool MatchesChartType(Chart2DTypeEnum t)
    {
      return (t == Chart2DTypeEnum.Radar);
    }
    #endregion
    #region Public Properties
    /// <summary>
    /// Determines whether Radar charts should be filled.
    /// </summary>
    [LocalizedDescription("Gets or sets whether Radar charts should be filled.")]
    [RefreshProperties(RefreshProperties.All)]
    public bool Filled
    {
      get
      {
        return _filled;
      }
      set
      {
        _filled = value;
        NotifyGroup();
      }
    }


    #endregion

    #region Serialization

    internal override bool IsDefault
    {
      get
      {
        return (base.IsDefault && _filled == false);
      }
    }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeConverter : c1ChartToStringTypeConverter
    {
      protected override object ObjFromString(object obj, string str)
      {
        object context = CreateContextObject(obj, typeof(Radar));
        return base.ObjFromString(context, str);
      }
    }
  }
  #endregion

}
