/*
 * Limits what a property grid shows for a ChartGroup: only the settings object that matches the
 * group's ChartType is listed, next to all general properties. GetPropertiesSupported returning
 * true makes the grid call GetProperties. GetProperties maps the chart type to one property name
 * through GetChartTypeProperty and drops every other name in ChartTypeProperties.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Windows.Forms;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
  #region ChartGroupTypeConverter
  internal class ChartGroupTypeConverter : c1ChartTypeConverter
  {
    #region helper methods
    /// <summary>
    /// A name missing from this list is never hidden. Each entry must match a ChartGroup property
    /// name and the string GetChartTypeProperty returns.
    /// </summary>
    static string[] ChartTypeProperties = new string[]
    {
        "Bar", "Bubble", "HiLoData", "Pie", "Polar", "Radar", "Gantt"
    };

    private bool IsChartTypeProperty(string name)
    {
      foreach (string s in ChartTypeProperties)
      {
        if (s.Equals(name))
          return true;
      }
      return false;
    }

    /// <summary>
    /// Candle and HiLoOpenClose both map to "HiLoData", the same pair HiLoData.MatchesChartType
    /// accepts. Any other type yields an empty string, so every listed chart-type property is
    /// hidden for it.
    /// </summary>
    private string GetChartTypeProperty(Chart2DTypeEnum ct)
    {
      Chart2DTypeEnum t = ct;
      switch (t)
      {
        case Chart2DTypeEnum.Bar:
          return "Bar";
        case Chart2DTypeEnum.Gantt:
          return "Gantt";
        case Chart2DTypeEnum.Bubble:
          return "Bubble";
        case Chart2DTypeEnum.Candle:
          return "HiLoData";
        case Chart2DTypeEnum.HiLoOpenClose:
          return "HiLoData";
        case Chart2DTypeEnum.Pie:
          return "Pie";
        case Chart2DTypeEnum.Polar:
          return "Polar";
        case Chart2DTypeEnum.Radar:
          return "Radar";
        default:
          return string.Empty;
      }
    }
    #endregion

    public override PropertyDescriptorCollection GetProperties(ITypeDescriptorContext context, object value, Attribute[] attrs)
    {
      // only filter properties in the property editor
      if (context != null && attrs != null)
      {
        // Filtering runs only when the attributes include Browsable(true), as a property grid
        // passes them. Other callers get the unfiltered base result.
        bool propertyGrid = false;
        foreach (Attribute a in attrs)
          if (a is BrowsableAttribute)
          {
            BrowsableAttribute ba = (BrowsableAttribute)a;
            if (ba.Browsable == true)
            {
              propertyGrid = true;
              break;
            }
          }
        if (propertyGrid)
        {
          // get group to see what its chart type
          ChartGroup group = null;
          if (value is ChartGroup)
          {
            group = (ChartGroup)value;
            if (group != null)
            {
              // return only one group property
              string chartType = GetChartTypeProperty(group.ChartType);
              PropertyDescriptorCollection filter = new PropertyDescriptorCollection(null);
              PropertyDescriptorCollection props = TypeDescriptor.GetProperties(value, attrs);
              foreach (PropertyDescriptor prop in props)
              {
                // Is100Percent depends on stacking, not on chart type, so it is kept only while
                // group._isStacked is true.
                if (prop.Name == "Is100Percent")
                {
                  if (group._isStacked)
                    filter.Add(prop);
                }
                else if (prop.Name.Equals(chartType) || !IsChartTypeProperty(prop.Name))
                  filter.Add(prop);
              }
              return filter;
            }
          }
        }
      }
      return base.GetProperties(context, value, attrs);
    }

    public override bool GetPropertiesSupported(ITypeDescriptorContext context)
    {
      // tell the prop grid to call GetProperties
      return true;
    }
  }
  #endregion
}
