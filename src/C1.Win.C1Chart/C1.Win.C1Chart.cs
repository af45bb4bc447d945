namespace C1.Win.C1Chart {
  using System.ComponentModel;

  [TypeConverter(typeof(C1.Win.C1Chart.PlotAreaTypeConverter))]
    /// <summary>
    /// Represents the PlotArea area xml element
    /// </summary>
    public class PlotArea {
        internal Chart3DPlot plotAreaCore = null;

        internal PlotArea() {
            // Builds its own core plot from null arguments; the other constructor wraps a core
            // plot that already exists.
            plotAreaCore = new Chart3DPlot(null, null, null);
        }

        internal PlotArea(Chart3DPlot plotarea) {
            plotAreaCore = plotarea;
        }

        internal Chart3DPlot CorePlotArea {
            get {
                return plotAreaCore;
            }
        }

        /// <summary>
        /// Returns null for a null core plot, so callers must handle a missing wrapper.
        /// </summary>
        internal static global::C1.Win.C1Chart.PlotArea FromCorePlotArea(Chart3DPlot s) {
            if (s == null)
                return null;
            return new global::C1.Win.C1Chart.PlotArea(s);
        }

        [C1.Util.Localization.LocalizedDescription("Gets the location of the PlotArea in chart control client coordinates.")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public System.Drawing.Point Location {
            get { return plotAreaCore.Location; }
        }

        [C1.Util.Localization.LocalizedDescription("Gets the size of the PlotArea in chart control client coordinates.")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public System.Drawing.Size Size {
            get { return plotAreaCore.Size; }
        }

      [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
      [C1.Util.Localization.LocalizedDescription("Gets or sets the backcolor of the PlotArea.  Inherits from the ChartArea.")]
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public System.Drawing.Color BackColor {
            get { return plotAreaCore.Style.BackColor;  }
            set { plotAreaCore.Style.BackColor = value; }
        }
      public bool ShouldSerializeBackColor() {
        // Follows HasBackColorAttribute rather than the color value, so a color that reads back
        // without being set on this style is not written out.
        return plotAreaCore.Style.HasBackColorAttribute();
      }

      
      public void ResetBackColor() {
        plotAreaCore.Style.ClearBackColorAttribute();
      }
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
      [C1.Util.Localization.LocalizedDescription("Gets or sets the forecolor of the PlotArea.  Inherits from the ChartArea.")]
      [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
      public System.Drawing.Color ForeColor {
        get { return plotAreaCore.Style.ForeColor; }
        // The border color follows the fore color so that a box drawn by Boxed keeps the same
        // color as the foreground.
        set {
          plotAreaCore.Style.ForeColor = value;
          plotAreaCore.Style.Border.Color = value;
        }
      }
      public bool ShouldSerializeForeColor() {
        return plotAreaCore.Style.HasForeColorAttribute();
      }

      
      public void ResetForeColor() {
        // The attribute has to be cleared first, so that the next line reads the inherited fore
        // color and the border follows it instead of the old explicit value.
        plotAreaCore.Style.ClearForeColorAttribute();
        plotAreaCore.Style.Border.Color = plotAreaCore.Style.ForeColor;
      }
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
      [C1.Util.Localization.LocalizedDescription("Gets or sets the whether the PlotArea background is opaque.  Inherits from the ChartArea.")]
      [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        public bool Opaque {
            get { return plotAreaCore.Style.Opaque; }
            set { plotAreaCore.Style.Opaque = value; }
        }
      public bool ShouldSerializeOpaque() {
        return plotAreaCore.Style.HasOpaqueAttribute();
      }
      
      public void ResetOpaque() {
        plotAreaCore.Style.ClearOpaqueAttribute();
      }
      [C1.Util.Localization.LocalizedDescription("Gets or sets the whether the PlotArea is enclosed in a box (solid border)")]
      [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public bool Boxed {
            // Any border style other than None counts as boxed, so a dashed border also reads as
            // true.
            get { return !(plotAreaCore.Style.Border.BorderStyle == C1.Win.C1ChartBase.BorderStyleEnum.None); }
            set {
                var border = plotAreaCore.Style.Border;
                bool boxed = !(border.BorderStyle == C1.Win.C1ChartBase.BorderStyleEnum.None);
                // Only a change of state does anything. Setting true on a border that is already
                // visible keeps its style, thickness and color. Turning the box off changes only
                // the style, and turning it on again overwrites thickness, style and color.
                if (value != boxed) {
                    if (value) {
                        border.Thickness = 1;
                        border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.Solid;
                        border.Color = plotAreaCore.Style.ForeColor;
                    } else
                        plotAreaCore.Style.Border.BorderStyle = C1.Win.C1ChartBase.BorderStyleEnum.None;
                }
            }
        }
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [DefaultValue(true)]
        [System.Xml.Serialization.XmlAttribute()]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the PlotArea visibility")]
        public bool Visible {
            get { return plotAreaCore.Visible; }
            set { plotAreaCore.Visible = value; }
        }

        [C1.Util.Localization.LocalizedDescription("Gets the AlarmZonesCollection")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public AlarmZonesCollection AlarmZones {
          get { return plotAreaCore.AlarmZones; }
        }

      [C1.Util.Localization.LocalizedDescription("Gets or sets the second backcolor.")]
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public System.Drawing.Color BackColor2 {
            get { return plotAreaCore.Style.BackColor2; }
            set { plotAreaCore.Style.BackColor2 = value; }
        }
     
      public bool ShouldSerializeBackColor2() {
        // Color.Empty is treated as unset; any other color, Transparent included, is written out.
        return !this.BackColor2.IsEmpty;
      }
      [C1.Util.Localization.LocalizedDescription("Gets or sets the type of gradient background filling.")]
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
      [Editor(typeof(C1.Win.C1Chart.GradientStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
        public C1.Win.C1Chart.GradientStyleEnum GradientStyle {
            // Cast between two GradientStyleEnum types by numeric value; both enums must keep
            // identical member values.
            get { return (C1.Win.C1Chart.GradientStyleEnum)plotAreaCore.Style.GradientStyle; }
            set { plotAreaCore.Style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value; }
        }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public bool ShouldSerializeGradientStyle() {
        // None is the value treated as default, the same value ResetGradientStyle writes.
        return plotAreaCore.Style.GradientStyle != C1.Util.Styles.GradientStyleEnum.None;
      }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public void ResetGradientStyle() {
        plotAreaCore.Style.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
      }

      [C1.Util.Localization.LocalizedDescription("Gets the View3D object.")]
        public View3D View3D {
            // Read straight from the core field, with no wrapper or caching.
            get { return this.CorePlotArea.view3D; }
        }
        [Editor(typeof(HatchStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
      [C1.Util.Localization.LocalizedDescription("Gets or sets the type of hatch background filling.")]
        public HatchStyleEnum HatchStyle {
            get { return (HatchStyleEnum)plotAreaCore.Style.HatchStyle; }
            // Cast between two HatchStyleEnum types by numeric value; both must keep identical
            // member values.
            set { plotAreaCore.Style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value; }
        }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public bool ShouldSerializeHatchStyle() {
        // None is treated as default, matching ResetHatchStyle.
        return plotAreaCore.Style.HatchStyle != C1.Util.Styles.HatchStyleEnum.None;
      }
      
      [EditorBrowsable(EditorBrowsableState.Never)]
      [Browsable(false)]
      public void ResetHatchStyle() {
        plotAreaCore.Style.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
    }
  }

  [TypeConverter(typeof(C1.Win.C1Chart.Margin.TypeConverter))]
    /// <summary>
    /// Represents the margins of the object
    /// </summary>
    public class Margin {
        internal C1.Win.C1ChartBase.baseChartMargin coreMargin = null;

        /// <summary>
        /// Leaves coreMargin null. Every property and method below dereferences it, so such an
        /// instance needs coreMargin assigned before any use.
        /// </summary>
        internal Margin() { }

        internal Margin(C1.Win.C1ChartBase.baseChartMargin bcm) {
            coreMargin = bcm;
        }

        [C1.Util.Localization.LocalizedDescription("Gets or sets the top margin of the object.  If < 0, then the margin is calculated automatically")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public int Top {
            get { return coreMargin.Top; }
            set { coreMargin.Top = value; }
        }

        [C1.Util.Localization.LocalizedDescription("Gets or sets the left margin of the object.  If < 0, then the margin is calculated automatically")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public int Left {
            get { return coreMargin.Left; }
            set { coreMargin.Left = value; }
        }

        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the bottom margin of the object.  If < 0, then the margin is calculated automatically")]
        public int Bottom {
            get { return coreMargin.Bottom; }
            set { coreMargin.Bottom = value; }
        }

        [C1.Util.Localization.LocalizedDescription("Gets or sets the right margin of the object.  If < 0, then the margin is calculated automatically")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public int Right {
            get { return coreMargin.Right; }
            set { coreMargin.Right = value; }
        }

        /// <summary>
        /// Reads the core flag directly; Area.ShouldSerializeMargins uses the same flag, so the two
        /// always agree.
        /// </summary>
        internal bool IsDefaultMargin() {
            return coreMargin.isDefault;
        }

        /// <summary>
        /// Returns null for a null core margin, so Area.Margins can be null when the core area has
        /// none.
        /// </summary>
        internal static global::C1.Win.C1Chart.Margin FromCoreMargin(C1.Win.C1ChartBase.baseChartMargin margin) {
            if (margin == null)
                return null;
            return new global::C1.Win.C1Chart.Margin(margin);
        }

        internal void CopyFrom(C1.Win.C1Chart.Margin other) {
            // other and its coreMargin must be non-null; values are copied, and the two objects
            // stay separate.
            coreMargin.fromOther(other.coreMargin);
        }

      
      /// <summary>
      /// The arguments go left, top, right, bottom, unlike the property order above: SetMargins(10,
      /// 5, 10, 5) gives Left 10, Top 5, Right 10, Bottom 5.
      /// </summary>
      public void SetMargins(int left, int top, int right, int bottom) {
        coreMargin.Left = left;
        coreMargin.Top = top;
        coreMargin.Right = right;
        coreMargin.Bottom = bottom;
      }

      /// <summary>
      /// Inside Margin this nested name hides System.ComponentModel.TypeConverter, which is why the
      /// attribute on Margin names it with a full path.
      /// </summary>
      [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public class TypeConverter : C1.Win.C1ChartBase.c1ChartToStringTypeConverter {
            protected override object ObjFromString(object obj, string str) {
                // The base parser gets a context object created for the Margin type instead of obj
                // itself; the base class does the actual string conversion.
                var contextObject = CreateContextObject(obj, typeof(C1.Win.C1Chart.Margin));
                return base.ObjFromString(contextObject, str);
            }
        }
    }

    [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
    /// <summary>
    /// Represents the chart area xml element.
    /// </summary>
    public class Area {
        internal AxisChartArea coreArea = null;
        private C1.Win.C1Chart.PlotArea plotArea = null;
        private C1.Win.C1Chart.Axis axisX = null, axisY = null, axisY2 = null;
        private C1.Win.C1Chart.Style style = null;
        private C1.Win.C1Chart.Margin margins = null;

        internal Area(AxisChartArea area) {
            coreArea = area;
        }

        internal AxisChartArea CoreArea {
            get {
                return coreArea;
            }
        }

        /// <summary>
        /// Returns null for a null core area; otherwise every call makes a new wrapper, so two
        /// calls give two distinct objects over the same core.
        /// </summary>
        internal static global::C1.Win.C1Chart.Area FromCoreArea(AxisChartArea s) {
            if (s == null)
                return null;
            return new global::C1.Win.C1Chart.Area(s);
        }

        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets the PlotArea object")]
        public C1.Win.C1Chart.PlotArea PlotArea {
            // The wrapper is created on first access and then reused. It keeps the core object it
            // was built from, so a later replacement of coreArea.PlotArea is not picked up.
            get {
                // A null core plot area yields null, which is not cached, so the next get tries
                // the conversion again.
                if (plotArea == null)
                    plotArea = C1.Win.C1Chart.PlotArea.FromCorePlotArea(coreArea.PlotArea);
                return plotArea;
            }
        }

        [C1.Util.Localization.LocalizedDescription("Gets the X axis")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public C1.Win.C1Chart.Axis AxisX {
            get {
                // Created lazily and cached like PlotArea; a null core axis is not cached and is
                // looked up again on the next get.
                if (axisX == null)
                    axisX = C1.Win.C1Chart.Axis.newAxisFromChartAxis(coreArea.AxisX);
                return axisX;
            }
        }

        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets the Y axis")]
        public C1.Win.C1Chart.Axis AxisY {
            get {
                if (axisY == null)
                    axisY = C1.Win.C1Chart.Axis.newAxisFromChartAxis(coreArea.AxisY);
                return axisY;
            }
        }

        [C1.Util.Localization.LocalizedDescription("Gets the Y2 axis")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public C1.Win.C1Chart.Axis AxisY2 {
            get {
                if (axisY2 == null)
                    axisY2 = C1.Win.C1Chart.Axis.newAxisFromChartAxis(coreArea.AxisY2);
                return axisY2;
            }
        }

        [C1.Util.Localization.LocalizedDescription("Gets the axes collection. This collection contains the X, Y and Y2 axes")]
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public C1.Win.C1Chart.AxesCollection Axes {
            get { return coreArea.Axes; }
        }
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the location of the ChartArea in chart control client coordinates.  Modifying this value will change LocationDefault")]
        public System.Drawing.Point Location {
            get {
                var ld = coreArea.LocationDefault;
              // A coordinate of exactly -1 in LocationDefault means unset and falls back to the
              // computed location, one axis at a time. LocationDefault (-1, 20) with a computed
              // Location of (5, 8) returns (5, 20). Any other value, negatives included, is
              // returned as it is.
              if(ld.X != -1 || ld.Y != -1)
                return new System.Drawing.Point(
                  ld.X == -1 ? coreArea.Location.X : ld.X,
                  ld.Y == -1 ? coreArea.Location.Y : ld.Y);
              return coreArea.Location;
            }
            set { coreArea.Location = value; }
        }
        [C1.Util.Localization.LocalizedDescription("Gets or sets the size of the ChartArea in chart control client coordinates.  Modifying this value will change SizeDefault.")]
        [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden), RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        public System.Drawing.Size Size {
            get {
                var ld = coreArea.SizeDefault;
              // Same per-axis rule as Location: SizeDefault (-1, 40) with a computed Size of (100,
              // 60) returns (100, 40). Only when both parts are -1 does the computed size come
              // back unchanged.
              if(ld.Width != -1 || ld.Height != -1)
                return new System.Drawing.Size(
                  ld.Width == -1 ? coreArea.Size.Width : ld.Width,
                  ld.Height == -1 ? coreArea.Size.Height : ld.Height);
              return coreArea.Size;
            }
            set { coreArea.Size = value; }
        }
        [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the margins of the ChartArea")]
        public C1.Win.C1Chart.Margin Margins {
            get {
                // Cached after the first get; the Margins setter copies into the same core object,
                // so this wrapper stays valid.
                if (margins == null)
                    margins = C1.Win.C1Chart.Margin.FromCoreMargin(coreArea.Margins);
                return margins;
            }
            // Copies the values into the existing core margin instead of replacing it, so the
            // cached margins wrapper stays bound to the same object and keeps reading current
            // values. A null value throws here.
            set { coreArea.Margins.fromOther(value.coreMargin); }
        }
      
      public bool ShouldSerializeMargins() {
        return !coreArea.Margins.isDefault;
      }
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
      [C1.Util.Localization.LocalizedDescription("Gets or sets the default location of the ChartArea.  Negative values will allow autopositioning.")]
        public System.Drawing.Point LocationDefault {
            get { return coreArea.LocationDefault; }
            set { coreArea.LocationDefault = value; }
        }
      
      public bool ShouldSerializeLocationDefault() {
        // Written out unless both coordinates are -1, the pair ResetLocationDefault restores. (-1,
        // 30) is still serialized.
        return !(coreArea.LocationDefault.X == -1 && coreArea.LocationDefault.Y == -1);
      }
      
      public void ResetLocationDefault() {
        coreArea.LocationDefault = new System.Drawing.Point(-1, -1);
      }
      [C1.Util.Localization.LocalizedDescription("Gets or sets the default size of the ChartArea.  Negative values will allow autopositioning.")]
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
      public System.Drawing.Size SizeDefault {
        get { return coreArea.SizeDefault; }
        set { coreArea.SizeDefault = value; }
      }
      
      public bool ShouldSerializeSizeDefault() {
        // Written out unless both parts are -1, the pair ResetSizeDefault restores.
        return !(coreArea.SizeDefault.Width == -1 && coreArea.SizeDefault.Height == -1);
      }
      
      public void ResetSizeDefault() {
        coreArea.SizeDefault = new System.Drawing.Size(-1, -1);
      }

      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
      [C1.Util.Localization.LocalizedDescription("Gets the ChartArea style. Inherits from the C1Chart style")]
      [DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Hidden)]
      public C1.Win.C1Chart.Style Style {
        get {
          // Created once and cached; ShouldSerializeStyle and ResetStyle act on coreArea.Style
          // directly, not through this wrapper.
          if(this.style == null)
            this.style = C1.Win.C1Chart.Style.FromBaseStyle(this.coreArea.Style);
          return this.style;
        }
      }
      
      public bool ShouldSerializeStyle() {
        // Any attribute set on the area style causes the whole style to be written out; ResetStyle
        // clears all of them at once.
        return this.coreArea.Style.HasAnyAttributes();
      }
      
      public void ResetStyle() {
        this.coreArea.Style.ClearAllAttributes();
      }
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint), DefaultValue(true), System.Xml.Serialization.XmlAttribute()]
      [C1.Util.Localization.LocalizedDescription("Gets or sets the ChartArea visibility")]
      public bool Visible {
        get { return this.coreArea.Visible; }
        set { this.coreArea.Visible = value; }
      }

      [DefaultValue(false), System.Xml.Serialization.XmlAttribute()]
      [RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
      [C1.Util.Localization.LocalizedDescription("Gets or sets whether the X and Y axes are inverted (swapped)")]
      public bool Inverted {
        get { return this.coreArea.Inverted; }
        set { this.coreArea.Inverted = value; }
    }
  }

    /// <summary>
    /// Referenced by the Editor attribute on PlotArea.GradientStyle and adds nothing to the base
    /// editor.
    /// </summary>
    internal class GradientStyleEditor : C1.Win.C1ChartBase.GradientStyleEditor {
    }

    /// <summary>
    /// Referenced by the Editor attribute on PlotArea.HatchStyle and adds nothing to the base
    /// editor.
    /// </summary>
    internal class HatchStyleEditor : C1.Win.C1ChartBase.HatchStyleEditor {
    }

    /// <summary>
    /// Type converter of the PlotArea: expands its properties and does not convert it to or from a string.
    /// </summary>
    internal class PlotAreaTypeConverter : C1.Win.C1ChartBase.c1ChartTypeConverter {
    }

}
internal class SharedState
{
    /// <summary>
    /// Static and never assigned in this class, so it holds null until some other code sets it, and
    /// readers must allow for that.
    /// </summary>
    internal static System.Collections.Hashtable Registry;
}
namespace Alvas.Audio
{
    using System;
    using System.Collections;
    using System.Runtime.InteropServices;

    /// <summary>
    /// A C# struct is laid out sequentially by default, so field order and widths fix the marshaled
    /// layout. Reordering fields or widening a short changes every offset after it.
    /// </summary>
    internal struct WAVEFORMAT
    {
        public short wFormatTag;
        public short nChannels;
        public int nSamplesPerSec;
        public int nAvgBytesPerSec;
        public short nBlockAlign;
        public short wBitsPerSample;
        public short cbSize;
    }

    internal enum WaveFormat
    {
        /// <summary>
        /// Every non-zero member is a distinct single bit, so values can be OR-ed together and
        /// tested with a bitwise AND. Members are declared out of numeric order, and only the
        /// values matter.
        /// </summary>
        WAVE_FORMAT_1M08 = 1,
        WAVE_FORMAT_1M16 = 4,
        WAVE_FORMAT_1S08 = 2,
        WAVE_FORMAT_1S16 = 8,
        WAVE_FORMAT_2M08 = 0x10,
        WAVE_FORMAT_2M16 = 0x40,
        WAVE_FORMAT_2S08 = 0x20,
        WAVE_FORMAT_2S16 = 0x80,
        WAVE_FORMAT_4M08 = 0x100,
        WAVE_FORMAT_4M16 = 0x400,
        WAVE_FORMAT_4S08 = 0x200,
        WAVE_FORMAT_4S16 = 0x800,
        /// <summary>
        /// Zero has no bits set, so it matches no other member when masked.
        /// </summary>
        WAVE_INVALIDFORMAT = 0
    }
}
namespace C1.C1PrintDocument
{
    using C1.Util;
    using System;
    using System.Collections;
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Printing;

   /// <summary>
    /// Provides horizontal alignment options.
    /// </summary>
    public enum AlignHorzEnum
    {
        /// <summary>
        /// Aligns an element to the left.
        /// </summary>
        Left = 0,
        /// <summary>
        /// Aligns an element to the right.
        /// </summary>
        Right = 1,
        /// <summary>
        /// Aligns an element in the center.
        /// </summary>
        Center = 2,
        /// <summary>
        /// Djustifies an object to make both edges aligned to left and right.
        /// <br>If Justify alignment if applied to an element then its alignment in parent should also be Justify,</br>
        /// <br>which may be specified implicitly or explicitly.</br>
        /// <br>Another limitation is that elements with justified text should be placed only in elements with justified</br>
        /// <br>or directly placed into areas or sections.</br>
        /// </summary>
        Justify = 3
    }
    /// <summary>
    /// Provides alignment within parent.
    /// </summary>
    public enum AlignInParentHorzEnum
    {
        /// <summary>
        /// Specifies default alignment.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Aligns an element to the left.
        /// </summary>
        Left = 1,
        /// <summary>
        /// Aligns an element to the right.
        /// </summary>
        Right = 2,
        /// <summary>
        /// Aligns an element in the center.
        /// </summary>
        Center = 3,
        /// <summary>
        /// Djustifies an element to make both edges aligned to left and right.
        /// <br>In order for this setting to be accepted, the element's Justify setting should be specified</br>
        /// <br>explicitly, and not inherited.</br>
        /// <br>Also, elements placed inside nodes having justified text can have this setting only.</br>
        /// </summary>
        Justify = 4
    }
    /// <summary>
    /// Provides alignment within parent.
    /// </summary>
    public enum AlignInParentVertEnum
    {
        /// <summary>
        /// Specifies default alignment.
        /// </summary>
        Default = 0,
        /// <summary>
        /// Aligns an element to the top.
        /// </summary>
        Top = 1,
        /// <summary>
        /// Aligns an element to the bottom.
        /// </summary>
        Bottom = 2,
        /// <summary>
        /// Aligns an element in the center.
        /// </summary>
        Center = 3,
        /// <summary>
        /// Djustifies an element to make both edges aligned to top and bottom.
        /// <br>In order for this setting to be accepted, the element's Justify setting should be specified</br>
        /// <br>explicitly, and not inherited.</br>
        /// <br>Also, elements placed inside nodes having justified text can have this setting only.</br>
        /// </summary>
        Justify = 4
    }
    /// <summary>
    /// Provides vertical alignment options.
    /// </summary>
    public enum AlignVertEnum
    {
        /// <summary>
        /// Aligns an element to the top.
        /// </summary>
        Top = 0,
        /// <summary>
        /// Aligns an element to the bottom.
        /// </summary>
        Bottom = 1,
        /// <summary>
        /// Aligns an element in the center.
        /// </summary>
        Center = 2,
        /// <summary>
        /// Djustifies an object to make both edges aligned to top and bottom.
        /// <br>If Justify alignment if applied to an element then its alignment in parent should also be Justify,</br>
        /// <br>which may be specified implicitly or explicitly.</br>
        /// <br>Another limitation is that elements with justified text should be placed only in elements with justified</br>
        /// <br>or directly placed into areas or sections.</br>
        /// </summary>
        Justify = 3
    }
    /// <summary>
    /// Specifies where to place navigation links in HTML document.
    /// </summary>
    public enum HtmlTOCLinksLocationEnum
    {
        /// <summary>
        /// Specifies normal document with links on top.
        /// </summary>
        TopPage,
        /// <summary>
        /// Specifies frameset with links on left side.
        /// </summary>
        LeftFrame,
        /// <summary>
        /// Specifies frameset with links on right side.
        /// </summary>
        RightFrame,
        /// <summary>
        /// Specifies frameset with links on top .
        /// </summary>
        TopFrame,
        /// <summary>
        /// Specifies frameset with links on bottom .
        /// </summary>
        BottomFrame
    }
   /// <summary>
    /// Specifies what type of navigation to use in HTML documents.
    /// </summary>
    public enum HtmlTOCTypeEnum
    {
        /// <summary>
        /// No navigation.
        /// </summary>
        None,
        /// <summary>
        /// TOC navigation on HTML_Outline generated HTML document.
        /// </summary>
        Outline,
        /// <summary>
        /// Link navigation on HTML_Pages generated HTML document.
        /// </summary>
        PageLinks
    }
   
   /// <summary>
    /// Provides methods for working with C1DocEngine.
    /// Most datasource applications will not need to use this interface and will instead use C1PrintDocument directly.
    /// The methods for working with the cache are made available directly on the C1PrintDocument class.
    /// </summary>
  public interface IC1DocEngine {
        /// <summary>
        /// Indicates the name of the layout in the engine.
        /// </summary>
        string Name { get; set; }
        /// <summary>
        /// Specifies the display name to help distinguish document engines. This should be a descriptive name which may appear in a UI.
        /// </summary>
        string DisplayName { get; set; }
        /// <summary>
        /// Specifies the root Drawel of the document source tree.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        C1.C1PrintDocument.DocEngine.Src.IDrawelRoot SourceTree { get; set; }
        /// <summary>
        /// Specifies the root Node of the document render tree.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        C1.C1PrintDocument.DocEngine.Render.IRoot RenderTree { get; }
        /// <summary>
        /// Indicates whether or not the engine is in the process of rendering or clearing the source tree.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        bool Busy { get; set; }
   
   /// <summary>
        /// Checks if document engine is already busy.
        /// If yes then throws CannotBeBusyException if not it begins the busy state by specified value.
        /// </summary>
        /// <param name="turnOn">if set to <c>true</c> specifies that engine will be busy.</param>
        void CheckNotBusy(bool turnOn);
   /// <summary>
        /// Clears source and render trees.
        /// </summary>
        void Clear();
    void RefreshViewer();
   /// <summary>
        /// Executes full cycle of render: <see cref="M:RenderBegin"/>, <see cref="M:RenderNext"/> {multiple times}, and then, <see cref="M:RenderEnd"/>.
        /// </summary>
        void Render();
   /// <summary>
        /// Executes render begin stage.
        /// </summary>
    void RenderBegin();
   /// <summary>
        /// Executes render next stage.
        /// </summary>
    void RenderNext();
   /// <summary>
        /// Executes render end stage.
        /// </summary>
    void RenderEnd();
   /// <summary>
        /// Sets source tree as it is not changed since renderer has checked its content.
        /// </summary>
        void SetSourceTreeIsFresh();
   /// <summary>
        /// Indicates default file extension associated with file this document engine saves/loads. Does not include dot.
        /// </summary>
        string DefaultFileExtension { get; }
   /// <summary>
        /// Indicates default file description (e.g.
        /// <br>For simple text file it is 'text', for Rich-Text file it is 'RTF Document') associated with file this document engine saves/loads.</br>
        /// </summary>
        string DefaultFileDescription { get; }
   /// <summary>
        /// Saves document into the file.
        /// </summary>
        /// <param name="path">Either absolute or relative path of the resulting file.
        /// <br>If path is a relative reference then it is resolved against the root of the file by default document engine.</br>
        /// <br>Can be null which means use value from InitialFileName property.</br>
        /// </param>
        /// <returns>True if succeeded, false if failed.</returns>
        bool Save(string path);
   /// <summary>
        /// Saves document into the stream.
        /// </summary>
        /// <param name="stream">Stream to save to.</param>
        /// <returns>True if succeeded, false if failed.</returns>
        bool Save(System.IO.Stream stream);
   /// <summary>
        /// Loads document from the file.
        /// </summary>
        /// <param name="path">Either absolute or relative path of the resulting file.
        /// <br>If path is a relative reference then it is resolved against the root of the file by default document engine.</br>
        /// <br>Can be null which means use value from InitialFileName property.</br>
        /// </param>
        /// <returns>True if succeeded, false if failed.</returns>
        bool Load(string path);
   /// <summary>
        /// Loads document from the stream.
        /// </summary>
        /// <param name="stream">Stream to load from.</param>
        /// <returns>True if succeeded, false if failed.</returns>
        bool Load(System.IO.Stream stream);
   /// <summary>
        /// Fires after the engine becomes busy or free again.
        /// <br>Fires after executing protected part of code (e.g. <see cref="M:IC1DocEngine.Render"/>)</br>
        /// </summary>
        event EventHandler BusyChanged;
   /// <summary>
        /// Fires when document operation (e.g. RenderBegin or Clear) starts.
        /// </summary>
        event C1.C1PrintDocument.DocEngine.DocumentStartedHandler DocumentStarted;
   /// <summary>
        /// Fires after document source tree element is added to the source tree.
        /// </summary>
        event C1.C1PrintDocument.DocEngine.PageAddedHandler PageAdded;
   /// <summary>
        /// Fires after document source tree element is changed.
        /// </summary>
        event C1.C1PrintDocument.DocEngine.PageChangedHandler PageChanged;
   /// <summary>
        /// Fires after document source tree element is removed from the source tree.
        /// </summary>
        event C1.C1PrintDocument.DocEngine.PageRemovedHandler PageRemoved;
   /// <summary>
        /// Fires after document source tree element is inserted into the source tree.
        /// </summary>
        event C1.C1PrintDocument.DocEngine.PageInsertedHandler PageInserted;
   /// <summary>
        /// Fires when document operation (e.g. RenderBegin or Clear) ends.
        /// </summary>
        event C1.C1PrintDocument.DocEngine.DocumentEndedHandler DocumentEnded;
   /// <summary>
        /// Fires when a long operation is in progress.
        /// </summary>
        event C1.Win.C1ChartBase.LongOpInProgressHandler LongOpInProgress;
    /// <summary>
    /// Every implementation has to assign cancel before it returns; the overload below gives the
    /// caller no way to receive a cancel request.
    /// </summary>
    void OnLongOpInProgress(out bool cancel);
        void OnLongOpInProgress();
    }
   /// <summary>
    /// Represents a C1PrintDocument document intended to hold document data and components to manipulate the data.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IC1PrintDocument
    {
        /// <summary>
        /// Provides access to the page header object.
        /// </summary>
        IPageHeader PageHeader { get; }
        /// <summary>
        /// Provides access to the page footer object.
        /// </summary>
        IPageFooter PageFooter { get; }
        /// <summary>
        /// Indicates the page settings of the document.
        /// </summary>
        PageSettings PageSettings { get; set; }
        /// <summary>
        /// Indicates the name of the document to display when it is printed.
        /// </summary>
        string DocumentName { get; set; }
        /// <summary>
        /// Indicates whether or not the component is in the process of generating a document.
        /// </summary>
        bool IsGenerating { get; }
        /// <summary>
        /// A reference to the underlying document engine that is generating the document.
        /// </summary>
        IC1DocEngine DocEngine { get; }
        /// <summary>
        /// Indicates whether or not the document has been actually generated.
        /// <br>Developer intending to hook GenerateDocument event must check its value and do not generate a document if it is true.</br>
        /// </summary>
        bool GenerateDocumentHandled { get; }
        /// <summary>
        /// Generates and displays the document based on the specified page settings.
        /// <br>This overload does not create any field or element in the underlying C1DocumentSource.</br>
        /// <br>Use StartDoc as an alternative.</br>
        /// </summary>
        /// <param name="ps">The PageSettings used to generate the document.</param>
        void Generate(PageSettings ps);
        /// <summary>
        /// Generates and displays the document based on this component's current page settings.
        /// <br>This overload does not create any field or element in the underlying C1DocumentSource.</br>
        /// <br>Use StartDoc as an alternative.</br>
        /// </summary>
        void Generate();
        /// <summary>
        /// Helps building document.
        /// <br>Sets PageOrder and Columns properties of the page layout to the provided values.</br>
        /// </summary>
        void StartDoc();
        /// <summary>
        /// Helps building document.
        /// <br>EnsureCached method is called.</br>
        /// </summary>
        void EndDoc();
        /// <summary>
        /// Clears the generation space.
        /// </summary>
        void KillDoc();
        /// <summary>
        /// Forces a new column immediately.
        /// </summary>
        void NewColumn();
        /// <summary>
        /// Forces a new page immediately.
        /// </summary>
        void NewPage();
        /// <summary>
        /// Applies this object's Orientation, PaperSize, PrinterSettings, and DefaultPageSettings properties to the page template.
        /// </summary>
        void NewPageConfigure();
      
        /// <summary>
        /// Renders a block of text at the current position on the current layer using the given font.
        /// <br>Its height and width are measured in the same measurement units as the document has.</br>
        /// <br>This method does not create any field or element in the underlying C1DocumentSource.</br>
        /// <br>Use Paragraph method as an alternative.</br>
        /// </summary>
        /// <param name="X">Coordinate of the direct text.</param>
        /// <param name="Y">Coordinate of the direct text.</param>
        /// <param name="width">Width of the text box.</param>
        /// <param name="text">Content of the text block.</param>
        /// <param name="font">Font which is used to draw the text content.</param>
        /// <param name="textColor">Color of the text content.</param>
        /// <param name="horzAlign">Specifies horizontal alignment of text content inside the text box.</param>
        /// <returns>Returns measurement information for the method.</returns>
      IMeasureInfo RenderDirectText_I(object X, object Y, string text, object width, Font font, Color textColor, AlignHorzEnum horzAlign);
        /// <summary>
        /// Renders an image at the current position on the current layer.
        /// <br>It's height and width are measured in the same measurement units as the document has.</br>
        /// <br>This method does not create any field or element in the underlying C1DocumentSource.</br>
        /// <br>Use Picture method as an alternative.</br>
        /// </summary>
        /// <param name="X">Coordinate of the direct image.</param>
        /// <param name="Y">Coordinate of the direct image.</param>
        /// <param name="width">Width of the image box.</param>
        /// <param name="height">Height of the image box.</param>
        /// <param name="image">Image used as picture content.</param>
        /// <param name="imageAlign">Defines the way how image content is aligned inside its box.</param>
        /// <returns>Returns measurement information for the method.</returns>
      IMeasureInfo RenderDirectImage_I(object X, object Y, Image image, object width, object height, IImageAlignDef imageAlign);
        /// <summary>
        /// Renders a line at the current position on the current layer.
        /// <br>This method does not create any field or element in the underlying C1DocumentSource.</br>
        /// <br>Use ShapeRectangleCurve method with shapeForm argument set to Line as an alternative.</br>
        /// </summary>
        /// <param name="fromX">Horizontal position of the begin point of the line.</param>
        /// <param name="fromY">Vertical position of the begin point of the line.</param>
        /// <param name="toX">Horizontal position of the end point of the line.</param>
        /// <param name="toY">Vertical position of the end point of the line.</param>
        /// <param name="line">Line definition structure which represents the line properties, such as width, color e.t.c.</param>
        /// <returns>Returns measurement information for the method.</returns>
      IMeasureInfo RenderDirectLine(object fromX, object fromY, object toX, object toY, ILineDef line);
    }
    /// <summary>
    /// Every member returns an interface type, so callers depend only on these interfaces and not
    /// on concrete classes.
    /// </summary>
    public interface ICommonAgent
    {
        IC1DocEngine NewC1DocEngine();
        IC1PrintDocument NewC1PrintDocument();
        /// <summary>
        /// Hidden from IntelliSense by the attribute but still callable like any other member.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IC1PrintDocument NewC1PrintDocument(string info);
        C1.C1PrintDocument.DocEngine.Src.IDrawel NewDrawel(Type drawelIfaceType);
        C1.C1PrintDocument.Export.IExportProviders AvailableExportProviders { get; }
        IPrintHelper NewPrintHelper(IC1PrintDocument c1PrintDoc);
        IPrintHelper NewPrintHelper(IC1DocEngine c1DocEngine);
        /// <summary>
        /// Takes three delegates declared on PrintHelperBase, so a print helper can be built with
        /// neither a document nor an engine.
        /// </summary>
        IPrintHelper NewPrintHelper(PrintHelperBase.GetPageImage getPageImage, PrintHelperBase.GetMaxPageNo getMaxPageNo, PrintHelperBase.GetDocumentName getDocumentName);
        PaperSize GetCurrentLocaleDefaultPaperSize();
        PaperSize GetDefaultPaperSize();
        StringFormat GetStringFormat(bool wordWrap, C1.C1PrintDocument.DocEngine.Src.Names.HorzTextAlignment hAlign, C1.C1PrintDocument.DocEngine.Src.Names.VertTextAlignment vAlign);
        IImageAlignDef NewImageAlignDef(ImageAlignHorzEnum alignHor, ImageAlignVertEnum alignVert, bool stretchHor, bool stretchVert, bool keepAspectRatio, bool tileHor, bool tileVert);
        ILineDef NewLineDef(Color color, double widthPt);
    }
   /// <summary>
    /// Provides ability to obtain dimensions suitable to fit specified restrictions.
    /// Useful for handling groups of elements.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public interface IDocumentElementBase
    {
        /// <summary>
        /// Height of an element detarmined by the specified restrictions
        /// </summary>
        double Height { get; set; }
    }
   /// <summary>
    /// Helps printing a document.
    /// </summary>
    public interface IPrintHelper
    {
        /// <summary>
        /// Indicates whether to scale down oversized pages.
        /// </summary>
        bool ShrinkOversizedPages { get; set; }
      /// <summary>
        /// Indicates whether to scale up modestly small pages.
        /// </summary>
        bool ExpandSmallPages { get; set; }
      /// <summary>
        /// Indicates whether to auto-rotate portrait-oriented pages when their printed image size would fit the space on the paper better as landscape.
        /// </summary>
        bool AutoRotatePages { get; set; }
      /// <summary>
        /// Specifies the Page Range to print when the PrintPageRange.UserSpecifiedPages is chosen in the dialog.
        /// </summary>
        PrintPageRange PageRange { get; set; }
      /// <summary>
        /// Indicates the default page settings of the associated PrintDocument.
        /// </summary>
        PageSettings DefaultPageSettings { get; set; }
      /// <summary>
        /// Print dialog settings (page range and copies) and paper source.
        /// </summary>
        PrinterSettings PrinterSettings { get; set; }
      /// <summary>
        /// Gets or sets the name of the document to be printed.
        /// </summary>
        string DocumentName { get; set; }
      /// <summary>
        /// Indicates whether to display the progress dialog while printing the document.
        /// </summary>
        bool ShowProgressDialog { get; set; }
      /// <summary>
        /// Provides access to the internal print document member.
        /// </summary>
        PrintDocument PrintDocument { get; }
        /// <summary>
        /// Shows dialog and print if confirmed.
        /// </summary>
        void Print();
        /// <summary>
        /// Indicates current printing page number.
        /// </summary>
        int CurrPageNo { get; }
    }
    /// <summary>
    /// Horizontal image alignment with regard to its box.
    /// </summary>
    public enum ImageAlignHorzEnum : int {
        /// <summary>
        /// Image is aligned horizontally to the left border of its box.
        /// </summary>
        Left,
        /// <summary>
        /// Image is aligned horizontally to the right border of its box.
        /// </summary>
        Right,
        /// <summary>
        /// Image is aligned horizontally to the center of its box.
        /// </summary>
        Center,
    }
 /// <summary>
    /// Vertical image alignment with regard to its box.
    /// </summary>
    public enum ImageAlignVertEnum : int {
        /// <summary>
        /// Image is aligned vertically to the top  border of its box.
        /// </summary>
        Top,
        /// <summary>
        /// Image is aligned vertically to bottom border of its box.
        /// </summary>
        Bottom,
        /// <summary>
        /// Image is aligned vertically to the center of its box.
        /// </summary>
        Center,
    }
    /// <summary>
    /// Describes a side of an area such as a box obtained after calculation the result of operation MeasureDirectText().
    /// </summary>
    public enum SideEnum
    {
        /// <summary>
        /// Signifies a rectangle's left edge.
        /// </summary>
        Left,
        /// <summary>
        /// Signifies a rectangle's top edge.
        /// </summary>
        Top,
        /// <summary>
        /// Signifies a rectangle's right edge.
        /// </summary>
        Right,
        /// <summary>
        /// Signifies a rectangle's bottom edge.
        /// </summary>
        Bottom
    }
    /// <summary>
    /// Specifies different unit types.
    /// </summary>
    public enum UnitTypeEnum
    {
        /// <summary>
        /// Centimeters.
        /// </summary>
        Cm,
        /// <summary>
        /// Font based size.
        /// </summary>
        Em,
        /// <summary>
        /// Font based size.
        /// </summary>
        Ex,
      /// <summary>
        /// Inches.
        /// </summary>
        Inch,
      /// <summary>
        /// Millimeters.
        /// </summary>
        Mm,
      /// <summary>
        /// Relative value.
        /// </summary>
        Percentage,
      /// <summary>
        /// Picas.
        /// </summary>
        Pica,
      /// <summary>
        /// Pixels.
        /// </summary>
        Pixel,
      /// <summary>
        /// Points.
        /// </summary>
        Point,
      /// <summary>
        /// Twips.
        /// </summary>
        Twip,
      /// <summary>
      /// Document units.
      /// </summary>
      Document,
      /// <summary>
      /// No member here has an explicit value, so this one takes the value after Document. Adding
      /// members anywhere but the end renumbers every member after them.
      /// </summary>
      InHs,
    }
}
namespace C1.C1PrintDocument.ControlPrinters
{
    /// <summary>
    /// Interface to be implemented by objects that are printable.
    /// Being implemented, this interface helps to connect an object to its printer.
    /// <br>You are encouraged to implement this interface separately from PrintableWithSize</br>
    /// <br>(IPrintableWithSizeAndPage) in order to reduce memory usage when printer exists</br>
    /// <br>in a different namespace and usually is in different assembly as well.</br>
    /// <example>
    ///   <code>
  /// public class MyControl: Control, IC1ControlPrintable {
    /// 	
  /// 	public C1.C1PrintDocument.ControlPrinters.IC1ControlPrinter GetPrinter(){
  /// 	   return null;
  /// 	}
  /// 
  /// }
  /// </code>
  ///   <code lang="VB">Public Class c1Control
  /// 	Inherits System.Windows.Forms.Control
  /// 	Implements IC1ControlPrintable
  /// 
  /// 
  /// 
  /// 	Public Function GetPrinter() As C1.C1PrintDocument.ControlPrinters.IC1ControlPrinter
  /// 		Return Nothing
  /// 	End Function 'GetPrinter
  /// End Class</code>
    /// </example>
    /// </summary>
    public interface IC1ControlPrintable
    {
        /// <summary>
        /// Returns a printer object attached to the object implementing this interface.
        /// </summary>
        /// <returns>Returns a reference to the printer object or null if not implemented a printer for the object.</returns>
        IC1ControlPrinter GetPrinter();
    }
}
namespace C1.C1PrintDocument.ControlPrinters
{
    using System;
      /// <summary>
    /// Provides services to vary size of PrintableWithSize objects.
    /// It is basic interface for all classes that implement control printing in this library. It is used for a stretchable objects.
    /// </summary>
    public interface IC1ControlPrinter
    {
    /// <summary>
    /// Indicates a width of an object to display in millimeters.
    /// </summary>
    double WidthMm { get; }
    /// <summary>
    /// Indicates a height of an object to display in millimeters.
    /// </summary>
    double HeightMm { get; }
        /// <summary>
        /// Indicates whether the object can auto expand its height if the height of the object is greater than the available page height.
        /// </summary>
        /// <param name="generateAll">When this value is true all of the object must be generated at this call, and returned finished value thould be true.</param>
        /// <param name="availableHeightMm">Page height in millimeters available for the control for drawing. The control may select its proper height which is less then availableHeightMm.</param>
        /// <param name="availableWidthMm">Page width in millimeters available for the control for drawing. The control may select its proper width which is less then availableWidthMm.</param>
        /// <param name="generatedHeightMm">The height which the returned drawel takes on the page.</param>
        /// <param name="generatedWidthMm">The width which the returned drawel takes on the page.</param>
        /// <param name="drawel">The C1PrintDocument drawel containing the control content generated to fit the bounds.</param>
        /// <param name="finished">If true then all of control content are generated.
    /// <br>If not and generateAll is set to false then this method will be called again after new page or column is created.</br></param>
        void GeneratePortion(bool generateAll, double availableHeightMm, double availableWidthMm, out double generatedHeightMm, out double generatedWidthMm, out C1.C1PrintDocument.DocEngine.Src.IDrawel drawel, out bool finished);
        /// <summary>
        /// If Control is attached this private api will help to initialize an object with its initialization info.
        /// Implementation of this interface must call this method inside its Initialization method and notify
        /// its widgets about it usinf GotController event.
        /// </summary>
        /// <param name="info">Instance of PrintableWithSizeInfo that being used to attach the widget to its host object.</param>
        void Initialize(ControlPrintInfoBase info);
      /// <summary>
      /// Handlers receive plain EventArgs with no new size, so they must read WidthMm or HeightMm
      /// for the current value.
      /// </summary>
      event EventHandler WidthChanged;
      event EventHandler HeightChanged;
    }
}
namespace C1.C1PrintDocument.DocEngine
{
    using System.ComponentModel;
  using C1.Util;
    using System.Collections;
    /// <summary>
    /// Useful for invoking DocumentStarted event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public delegate void DocumentStartedHandler(object sender, DocumentStartedArgs e);
    /// <summary>
    /// Possible document operation types.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public enum DocumentStartedOpEnum
    {
        /// <summary>
        /// No operation.
        /// </summary>
        None,
        /// <summary>
        /// Document clearing.
        /// </summary>
        Clear,
        /// <summary>
        /// Document rendering.
        /// </summary>
        Render,
        /// <summary>
        /// Document loading.
        /// </summary>
        Load,
        /// <summary>
        /// Document refreshing.
        /// </summary>
        Refresh,
        /// <summary>
        /// Other operation.
        /// </summary>
        Other
    }
    /// <summary>
    /// Used for invoking OnPageAdded event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public delegate void PageAddedHandler(object sender, PageAddedArgs e);
    /// <summary>
    /// Used for invoking OnPageChanged event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public delegate void PageChangedHandler(object sender, PageChangedArgs e);
    /// <summary>
    /// Used for invoking OnPageRemoved event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public delegate void PageRemovedHandler(object sender, PageRemovedArgs e);
    /// <summary>
    /// Used for invoking OnPageInserted event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public delegate void PageInsertedHandler(object sender, PageInsertedArgs e);
    /// <summary>
    /// Useful for invoking DocumentEnded event.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Advanced)]
    public delegate void DocumentEndedHandler(object sender, DocumentEndedArgs e);
}
namespace C1.C1PrintDocument.DocEngine.Render
{
  using System.ComponentModel;
  /// <summary>
  /// One member per rectangle property of IDrawel: RectAll, RectBorder, RectPadding and
  /// RectContent. GetRectangle takes one of these members as its argument.
  /// </summary>
  [EditorBrowsable(EditorBrowsableState.Advanced)]
  public enum DrawelBoundsEnum
  {
    All,
    Border,
    Padding,
    Content
  }
  public interface IDrawel
  {
    /// <summary>
    /// Layer containing this drawel.
    /// </summary>
    ILayer Layer { get; }
    /// <summary>
    /// Page containing this drawel.
    /// </summary>
    IPage Page { get; }
    /// <summary>
    /// Source drawel generated this drawel.
    /// </summary>
    C1.C1PrintDocument.DocEngine.Src.IDrawel Source { get; }
    /// <summary>
    /// Four bounding rectangles, each one matching a DrawelBoundsEnum member of the same name.
    /// </summary>
    System.Drawing.RectangleF RectAll { get; }
    System.Drawing.RectangleF RectBorder { get; }
    System.Drawing.RectangleF RectPadding { get; }
    System.Drawing.RectangleF RectContent { get; }
    float Rotation { get; }
    /// <summary>
    /// Selects one of the four rectangles above by the DrawelBoundsEnum argument.
    /// </summary>
    System.Drawing.RectangleF GetRectangle(DrawelBoundsEnum bounds);
  }
  public interface ILayer
  {
    /// <summary>
    /// Page containing this layer.
    /// </summary>
    IPage Page { get; }
    /// <summary>
    /// Collection of child containers.
    /// </summary>
    System.Collections.IEnumerable Drawels { get; }
    /// <summary>
    /// Layer ordinal number.
    /// </summary>
    int Order { get; }
  }
  /// <summary>
  /// PageId is settable while PageIdx and PageNo are read-only; all three are hidden from designer
  /// serialization.
  /// </summary>
  public interface IPage
  {
    /// <summary>
    /// Page ID.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    long PageId { get; set; }
    /// <summary>
    /// Page index (order).
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    int PageIdx { get; }
    /// <summary>
    /// Page number (order).
    /// Generally PageNo==PageIdx, but after PageNo specified in document (in TOC entries or by symbol fields), they could be different.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    int PageNo { get; }
    /// <summary>
    /// Collection of page layers.
    /// </summary>
    System.Collections.IEnumerable Layers { get; }
    /// <summary>
    /// Draws page contents using standard System.Drawing functions.
    /// </summary>
    /// <param name="g"></param>
    void Draw(System.Drawing.Graphics g);
    /// <summary>
    /// Makes page local metafile.
    /// </summary>
    /// <returns></returns>
    System.Drawing.Imaging.Metafile MakeMetafile();
    C1.Util.C1Stack FetchOutlineEntries(int pageNo, bool needAreas);
    /// <summary>
    /// Hidden from designer serialization, so the forms designer never writes this value into
    /// generated code.
    /// </summary>
    [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
    System.Drawing.Printing.PageSettings PageSettings { get; set; }
  }
  /// <summary>
  /// The type returned by IC1DocEngine.RenderTree, which has no setter.
  /// </summary>
  public interface IRoot
  {
    /// <summary>
    /// Collection of rendered pages.
    /// </summary>
    IPages Pages { get; }
  }
}
namespace C1.C1PrintDocument.DocEngine.Src
{
  using System;
  using C1.Util;
  using System.Drawing;
  using System.ComponentModel;
  using System.IO;
  using System.Collections;
  using System.Collections.Generic;
  [EditorBrowsable(EditorBrowsableState.Advanced)]
  public delegate void DrawelOwnerDrawHandler(object sender, DrawelOwnerDrawArgs e);
  /// <summary>
  /// Inside this namespace the unqualified name IDictionary means this interface, not
  /// System.Collections.IDictionary, because types declared in the namespace take precedence over
  /// those imported by using directives.
  /// </summary>
  public interface IDictionary
  {
    string Name {get; set;}
    void AddImage(string name, System.Drawing.Image image);
  }
  public interface IDictionaryItem
  {
    string Name {get; set;}
  }
  public interface IDictionaryProvider
  {
    /// <summary>
    /// Read-only here; CreateDictionary is the only member shown that takes a name for a
    /// dictionary.
    /// </summary>
    IDictionary Dictionary {get;}
    void CreateDictionary(string name);
  }
}
