/*
 * Axis wraps one core ChartAxis, held in _axis, and forwards every property and method to it, so
 * nothing is stored in the Axis itself. Max, Min, UnitMajor, UnitMinor and Origin each pair with
 * an Auto flag. Their ShouldSerialize methods save the value only while that flag is off, and
 * their Reset methods switch the flag back on. ForeColor and Font live in the core axis Style, and
 * each pairs with a Has/Clear attribute check. The ShouldSerializeX/ResetX pairs follow the
 * component-model naming that the property grid and designer serialization look up by name.
 */
namespace C1.Win.C1Chart {
    using System.ComponentModel;
    using System.Drawing;
    using System.Drawing.Design;
    using System.Xml.Serialization;
    using C1.Util.Localization;

    /// <summary>
    /// Represents an axis of the chart area (X, Y or Y2): the public face of the core ChartAxis.
    /// </summary>
    [TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
    public class Axis {
        /// <summary>
        /// Every member dereferences this field without a check, so it must hold a ChartAxis before
        /// any property is used.
        /// </summary>
        internal ChartAxis _axis = null;

        // used when a saved chart is loaded: the loaded values are copied to the chart's axes afterwards
        internal Axis() {
            // This instance builds and owns a fresh ChartAxis, so its values change no chart until
            // they are copied across.
            _axis = new ChartAxis();
        }

        /// <summary>
        /// The given ChartAxis is kept as the same reference, so every setter below changes that
        /// core axis directly.
        /// </summary>
        internal Axis(ChartAxis axis) {
            _axis = axis;
        }

        /// <summary>
        /// A null core axis gives a null Axis rather than a wrapper that would fail on its first
        /// property access.
        /// </summary>
        internal static C1.Win.C1Chart.Axis newAxisFromChartAxis(ChartAxis a) {
            if (a == null)
                return null;
            return new C1.Win.C1Chart.Axis(a);
        }

        [XmlAttribute]
        [RefreshProperties(RefreshProperties.Repaint)]
        [Editor(typeof(C1.Win.C1Chart.AxisCompassEditor), typeof(UITypeEditor))]
        [LocalizedDescription("Gets or sets the side of the chart area the axis is placed on")]
        public C1.Win.C1ChartBase.CompassEnum Compass {
            // The side is read from and written to Compass2 of the core axis.
            get { return _axis.Compass2; }
            set { _axis.Compass2 = value; }
        }

        /// <summary>
        /// Used by the compass editor: whether this is the X axis and whether the chart is inverted.
        /// </summary>
        [EditorBrowsable(EditorBrowsableState.Never)]
        public void getAxisCompassEditorInfo(out bool isX, out bool isHorz) {
            // isX comes from IsXAxis; isHorz is set from IsSwapped of the core axis, as it stands.
            isX = _axis.IsXAxis;
            isHorz = _axis.IsSwapped;
        }

        [XmlAttribute]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the maximum value of the axis")]
        public double Max {
            get { return _axis.Maximum; }
            set { _axis.Maximum = value; }
        }

        /// <summary>
        /// While AutoMaximum is on, Max reads whatever the core axis holds, and that value is not
        /// saved; only a Max kept with AutoMax false is written out.
        /// </summary>
        public bool ShouldSerializeMax() {
            return !_axis.AutoMaximum;
        }

        /// <summary>
        /// Resetting switches AutoMaximum back on and leaves the stored Maximum to the core axis;
        /// it does not write a number here.
        /// </summary>
        public void ResetMax() {
            _axis.AutoMaximum = true;
        }

        [XmlAttribute]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the minimum value of the axis")]
        public double Min {
            get { return _axis.Minimum; }
            set { _axis.Minimum = value; }
        }

        /// <summary>
        /// Same rule as Max: Min is saved only when AutoMinimum is false.
        /// </summary>
        public bool ShouldSerializeMin() {
            return !_axis.AutoMinimum;
        }

        public void ResetMin() {
            _axis.AutoMinimum = true;
        }

        /// <summary>
        /// DefaultValue(true) matches the automatic state that ResetMax restores, so an AutoMax of
        /// true is not saved.
        /// </summary>
        [XmlAttribute, DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets whether the axis maximum value is calculated automatically")]
        public bool AutoMax {
            get { return _axis.AutoMaximum; }
            set { _axis.AutoMaximum = value; }
        }

        [XmlAttribute, DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets whether the axis minimum value is calculated automatically")]
        public bool AutoMin {
            get { return _axis.AutoMinimum; }
            set { _axis.AutoMinimum = value; }
        }

        [XmlAttribute]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the units between major tick marks")]
        public double UnitMajor {
            get { return _axis.MajorUnit; }
            set { _axis.MajorUnit = value; }
        }

        /// <summary>
        /// UnitMajor is saved only when AutoMajorUnit is off; ResetUnitMajor below turns it back
        /// on.
        /// </summary>
        public bool ShouldSerializeUnitMajor() {
            return !_axis.AutoMajorUnit;
        }

        public void ResetUnitMajor() {
            _axis.AutoMajorUnit = true;
        }

        [XmlAttribute]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the units between minor tick marks")]
        public double UnitMinor {
            get { return _axis.MinorUnit; }
            set { _axis.MinorUnit = value; }
        }

        /// <summary>
        /// UnitMinor follows the same rule, using AutoMinorUnit.
        /// </summary>
        public bool ShouldSerializeUnitMinor() {
            return !_axis.AutoMinorUnit;
        }

        public void ResetUnitMinor() {
            _axis.AutoMinorUnit = true;
        }

        [XmlAttribute, DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Get or sets whether major tickmark values are calculated automatically")]
        public bool AutoMajor {
            get { return _axis.AutoMajorUnit; }
            set { _axis.AutoMajorUnit = value; }
        }

        [XmlAttribute, DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Get or sets whether minor tickmark values are calculated automatically")]
        public bool AutoMinor {
            get { return _axis.AutoMinorUnit; }
            set { _axis.AutoMinorUnit = value; }
        }

        [XmlAttribute]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the value of the other axis where this axis crosses it")]
        public double Origin {
            get { return _axis.Origin; }
            set { _axis.Origin = value; }
        }

        /// <summary>
        /// Origin is saved only while AutoOrigin is false, for example after AutoOrigin has been
        /// set to false and Origin to 0.
        /// </summary>
        public bool ShouldSerializeOrigin() {
            return !_axis.AutoOrigin;
        }

        public void ResetOrigin() {
            _axis.AutoOrigin = true;
        }

        [XmlAttribute, DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets whether the axis origin is calculated automatically")]
        public bool AutoOrigin {
            get { return _axis.AutoOrigin; }
            set { _axis.AutoOrigin = value; }
        }

        [XmlAttribute, DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets whether the axis is logarithmic")]
        public bool IsLogarithmic {
            get { return _axis.IsLogarithmic; }
            set { _axis.IsLogarithmic = value; }
        }

        [XmlAttribute, DefaultValue(false)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Get or sets whether the axis is normal or reversed")]
        public bool Reversed {
            // Reversed maps onto Reversed2 of the core axis.
            get { return _axis.Reversed2; }
            set { _axis.Reversed2 = value; }
        }

        [XmlAttribute]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets whether the axis is drawn on top of the chart data")]
        public bool OnTop {
            // OnTop reads and writes Enabled of the core axis.
            get { return _axis.Enabled; }
            set { _axis.Enabled = value; }
        }

        /// <summary>
        /// Whether OnTop is saved depends on EnableMode, not on the Enabled value: an EnableMode of
        /// 0 counts as the default and is skipped.
        /// </summary>
        public bool ShouldSerializeOnTop() {
            return _axis.EnableMode != 0;
        }

        public void ResetOnTop() {
            // The mode is written directly rather than through Enabled, so NotifyChanges is called
            // afterwards to report the change to the owner.
            _axis.EnableMode = 0;
            _axis.NotifyChanges();
        }

        [XmlAttribute, DefaultValue(true)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the axis visibility")]
        public bool Visible {
            get { return _axis.Visible; }
            set { _axis.Visible = value; }
        }

        [XmlAttribute, DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the axis title")]
        public string Text {
            // An empty string is the default and is not saved.
            get { return _axis.Text; }
            set { _axis.Text = value; }
        }

        [XmlAttribute, DefaultValue(TickLabelsEnum.NextToAxis)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the placement of the annotation labels relative the axis")]
        public TickLabelsEnum TickLabels {
            // The default, NextToAxis, is not saved; TickLabelsEnum.None is.
            get { return _axis.TickLabelsPlacement; }
            set { _axis.TickLabelsPlacement = value; }
        }

        [XmlAttribute, DefaultValue(C1.Win.C1ChartBase.AnnotationFormatEnum.NumericGeneral)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the annotation format")]
        public C1.Win.C1ChartBase.AnnotationFormatEnum AnnoFormat {
            get { return _axis.AnnoFormat; }
            set { _axis.AnnoFormat = value; }
        }

        [XmlAttribute, DefaultValue("")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or set the annotation format string used with manual formats")]
        public string AnnoFormatString {
            // Manual formats read this string; the default empty string is not saved.
            get { return _axis.AnnoFormatString; }
            set { _axis.AnnoFormatString = value; }
        }

        [XmlAttribute, DefaultValue(AnnotationMethodEnum.Values)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the method of annotation")]
        public AnnotationMethodEnum AnnoMethod {
            // AnnotationMethodEnum.ValueLabels annotates the axis from the ValueLabels collection
            // at the end of this class; the default Values is not saved.
            get { return _axis.AnnotationMethod; }
            set { _axis.AnnotationMethod = value; }
        }

        [XmlAttribute, DefaultValue(0)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the clockwise angle of rotation for the axis annotations")]
        public int AnnotationRotation {
            // The angle is clockwise; the default of 0 is not saved.
            get { return _axis.AnnotationRotation; }
            set { _axis.AnnotationRotation = value; }
        }

        // the axis style is saved with the named styles of the chart
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the color of the axis line, tick marks and annotation")]
        public Color ForeColor {
            // The color is read from the core axis Style, so it is the value that style resolves.
            get { return _axis.Style.ForeColor; }
            set { _axis.Style.ForeColor = value; }
        }

        public bool ShouldSerializeForeColor() {
            // ForeColor is saved only when the style holds its own ForeColor attribute;
            // ResetForeColor removes that attribute again.
            return _axis.Style.HasForeColorAttribute();
        }

        public void ResetForeColor() {
            _axis.Style.ClearForeColorAttribute();
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the font of the axis title and annotation")]
        public Font Font {
            // Font is read from the same Style as ForeColor and follows the same save and reset
            // rules.
            get { return _axis.Style.Font; }
            set { _axis.Style.Font = value; }
        }

        public bool ShouldSerializeFont() {
            // Font is saved only when the Style holds its own Font attribute; ResetFont clears it.
            return _axis.Style.HasFontAttribute();
        }

        public void ResetFont() {
            _axis.Style.ClearFontAttribute();
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the major grid lines object")]
        public ChartGridStyle GridMajor {
            // The setter hands the given grid object to the core axis, replacing the one it held.
            get { return _axis.MajorGridLines; }
            set { _axis.MajorGridLines = value; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the minor grid lines object")]
        public ChartGridStyle GridMinor {
            get { return _axis.MinorGridLines; }
            set { _axis.MinorGridLines = value; }
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets or sets the scroll bar of the axis")]
        public AxisScrollBar ScrollBar {
            // The scroll bar object belongs to the core axis; the setter replaces it.
            get { return _axis.ScrollBar; }
            set { _axis.ScrollBar = value; }
        }

        public bool ShouldSerializeScrollBar() {
            // The scroll bar is saved only when it has left its default state, as the scroll bar
            // itself reports.
            return !_axis.ScrollBar.IsDefaultState();
        }

        /// <summary>
        /// Content visibility makes the serializer write the items of the collection, and
        /// CollectionElementType names ValueLabel as their type.
        /// </summary>
        [C1.Win.C1ChartBase.CollectionElementType(typeof(ValueLabel))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets the ValueLabels collection for this axis")]
        public ValueLabelsCollection ValueLabels {
            // There is no setter: callers change the items of the collection that the core axis
            // holds.
            get { return _axis.ValueLabels; }
        }
    }
}
