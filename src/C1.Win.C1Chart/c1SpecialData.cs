using System;
using System.ComponentModel;
using C1.Util.Localization;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
  #region c1SpecialData
  /// <summary>
  /// The <see cref="c1SpecialData"/> class is the base class of the objects that hold
  /// the properties specific to one chart type of a <see cref="ChartGroup"/>
  /// (<see cref="Pie"/>, <see cref="Bar"/>, <see cref="Gantt"/>, <see cref="HiLoData"/>,
  /// <see cref="Bubble"/>, <see cref="Polar"/> and <see cref="Radar"/>).
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Never)]
  public abstract class c1SpecialData
  {
    private ChartGroup _group = null;

    #region constructors
    internal c1SpecialData()
    {
    }

    internal c1SpecialData(ChartGroup group)
    {
      _group = group;
    }
    #endregion

    #region internals
    /// <summary>
    /// Gets or sets the ChartGroup that owns this object.
    /// </summary>
    internal ChartGroup Group
    {
      get
      {
        return _group;
      }
      set
      {
        _group = value;
      }
    }

    /// <summary>
    /// Attaches this object to the specified group and returns it.
    /// </summary>
    internal c1SpecialData SetGroup(ChartGroup group)
    {
      // Returns this so the attach can be chained into an assignment or an expression.
      _group = group;
      return this;
    }

    /// <summary>
    /// Tells the owner group that a property has changed so that the chart is redrawn.
    /// </summary>
    internal void NotifyGroup()
    {
      // Objects built with the parameterless constructor have no group until one is attached, so
      // changes made before that trigger no redraw.
      if (_group != null)
        _group.NotifyChanges();
    }

    /// <summary>
    /// Limits value to the range [min, max] and stores it in field.
    /// Returns true if the field has changed.
    /// </summary>
    internal bool ClampAndSet<T>(ref T field, T value, T min, T max) where T : IComparable<T>
    {
      // Max is applied before min, so if min exceeds max the result is min. No change is reported
      // when the clamped value equals the stored one. For example, setting 400 and then 500 stores
      // 360 once, and the second set returns false.
      if (value.CompareTo(max) > 0)
        value = max;
      if (value.CompareTo(min) < 0)
        value = min;
      if (value.CompareTo(field) == 0)
        return false;
      field = value;
      return true;
    }

    /// <summary>
    /// Returns true if this object holds the properties of the specified chart type.
    /// </summary>
    internal virtual bool MatchesChartType(Chart2DTypeEnum t)
    {
      // The base type matches no chart type, so only subclasses that override this are ever
      // selected for a type.
      return false;
    }

    /// <summary>
    /// Returns true if all properties have their default values (nothing to serialize).
    /// </summary>
    internal virtual bool IsDefault
    {
      get
      {
        // The base has no properties, so there is never anything to serialize.
        return true;
      }
    }
    #endregion
  }
  #endregion

  #region Pie
  /// <summary>
  /// The <see cref="Pie"/> class defines the properties that are specific to 
  /// rendering a pie chart. It is accessible
  /// via the <see cref="ChartGroup"/>'s <see cref="ChartGroup.Pie"/> property.
  /// </summary>
  [TypeConverter(typeof(Pie.TypeConverter))]
  public class Pie : c1SpecialData
  {
    private int _start = 0;
    private int _otherOffset = 0;

    #region constructors
    internal Pie()
    {
    }

    internal Pie(ChartGroup group)
      : base(group)
    {
    }
    #endregion

    #region internals
    internal override bool MatchesChartType(Chart2DTypeEnum t)
    {
      return (t == Chart2DTypeEnum.Pie);
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Determines the angle, in degrees (0 to 360), at which the first slice of each pie starts.
    /// </summary>
    [LocalizedDescription("Gets or sets the angle in degrees at which the first pie slice starts.")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(0)]
    public int Start
    {
      get
      {
        return _start;
      }
      set
      {
        // Out-of-range input is clamped rather than rejected: -10 stores 0, and 720 stores 360.
        if (ClampAndSet(ref _start, value, 0, 360))
        {
          NotifyGroup();
        }
      }
    }

    /// <summary>
    /// Determines the offset of the "Other" pie slice, as a percentage of the pie radius (0 to 120).
    /// </summary>
    [LocalizedDescription("Gets or sets the offset of the Other pie slice as a percentage of the pie radius.")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(0)]
    public int OtherOffset
    {
      get
      {
        return _otherOffset;
      }
      set
      {
        // The upper limit is 120, not 100, so the slice can be pushed out past the pie radius.
        if (ClampAndSet(ref _otherOffset, value, 0, 120))
        {
          NotifyGroup();
        }
      }
    }
    #endregion

    #region Serialization

    internal override bool IsDefault
    {
      get
      {
        // Must stay in step with the field initializers and the DefaultValue attributes. If a
        // default changes here but not there, a changed value may go unsaved, or a default one may
        // be saved.
        return (_start == 0 && _otherOffset == 0);
      }
    }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeConverter : c1ChartToStringTypeConverter
    {
      protected override object ObjFromString(object obj, string str)
      {
        // Parses against a context built for the Pie type rather than handing obj straight to the
        // base converter.
        object context = CreateContextObject(obj, typeof(Pie));
        return base.ObjFromString(context, str);
      }
    }
  }
  #endregion

  #region Bar
  /// <summary>
  /// The <see cref="Bar"/> class defines the properties that are specific to 
  /// rendering a bar chart. It is accessible
  /// via the <see cref="ChartGroup"/>'s <see cref="ChartGroup.Bar"/> property.
  /// </summary>
  [TypeConverter(typeof(Bar.TypeConverter))]
  public class Bar : c1SpecialData
  {
    private int _clusterWidth = 50;
    private int _clusterOverlap = 0;

    #region constructors
    internal Bar()
    {
    }

    internal Bar(ChartGroup group)
      : base(group)
    {
    }
    #endregion

    #region internals
    internal override bool MatchesChartType(Chart2DTypeEnum t)
    {
      return (t == Chart2DTypeEnum.Bar);
    }
    #endregion

    #region Public Properties
    /// <summary>
    /// Determines the percentage (0 to 100) of the space between adjacent x values
    /// that a cluster of bars occupies.
    /// </summary>
    [LocalizedDescription("Gets or sets the percentage of available space that each cluster of bars occupies.")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(50)]
    public int ClusterWidth
    {
      get
      {
        return _clusterWidth;
      }
      set
      {
        if (ClampAndSet(ref _clusterWidth, value, 0, 100))
        {
          NotifyGroup();
        }
      }
    }

    /// <summary>
    /// Determines the percentage (0 to 100) by which the bars of one cluster overlap.
    /// </summary>
    [LocalizedDescription("Gets or sets the percentage by which the bars of a cluster overlap.")]
    [RefreshProperties(RefreshProperties.All)]
    [DefaultValue(0)]
    public int ClusterOverlap
    {
      get
      {
        return _clusterOverlap;
      }
      set
      {
        if (ClampAndSet(ref _clusterOverlap, value, 0, 100))
        {
          NotifyGroup();
        }
      }
    }
    #endregion

    #region Serialization

    internal override bool IsDefault
    {
      get
      {
        // The ClusterWidth default is 50, not 0. Keep this test, the initializer and
        // DefaultValue(50) identical.
        return (_clusterWidth == 50 && _clusterOverlap == 0);
      }
    }
    #endregion

    [EditorBrowsable(EditorBrowsableState.Never)]
    public class TypeConverter : c1ChartToStringTypeConverter
    {
      protected override object ObjFromString(object obj, string str)
      {
        object context = CreateContextObject(obj, typeof(Bar));
        return base.ObjFromString(context, str);
      }
    }
  }
  #endregion
}
