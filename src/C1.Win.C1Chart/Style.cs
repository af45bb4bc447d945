/*
 * Wraps a chart-base style object and exposes its drawing attributes as designer-friendly
 * properties. Each getter and setter goes straight to the wrapped style, and enums are cast by
 * numeric value. Most properties decide serialization by asking the base style whether that
 * attribute is flagged, and reset by clearing the flag. GradientStyle and HatchStyle instead
 * compare against None and reset by writing None. BackColor2 is judged by Color.IsEmpty. The
 * Border wrapper is built once in the constructor over the same base style, so edits through
 * either object land in one shared state.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using C1.Win.C1ChartBase;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Licensing;
using C1.Util.Styles;
using C1.Win.C1Chart;

////////////////
/// Style
///

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Style
	{
		/// <summary>
		/// The wrapped style. No shown code replaces it after the constructor runs.
		/// </summary>
		private baseChartStyle m_style;
		/// <summary>
		/// Built once by the constructor over m_style. The Border property returns this one
		/// instance.
		/// </summary>
		private Border m_border;

		/// <summary>
		/// Must receive a non-null style. The Border is built from it right away, and every
		/// property reads it directly. FromBaseStyle filters out null.
		/// </summary>
		internal Style(baseChartStyle style)
		{
			m_style = style;
			m_border = new Border(m_style);
		}

		internal baseChartStyle BaseStyle
		{
			get { return m_style; }
		}

		/// <summary>
		/// A null base style gives null. Otherwise a new wrapper, with its own Border, is built on
		/// each call.
		/// </summary>
		internal static Style FromBaseStyle(baseChartStyle style)
		{
			if(style == null)
				return null;
			return new Style(style);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the backcolor")]
		public Color BackColor 
		{
			get
			{
				return m_style.BackColor;
			}

			set 
			{
				m_style.BackColor = value;
			}
		}

		/// <summary>
		/// Whether BackColor is written depends on the attribute flag in the base style, not on the
		/// color the getter returns. ResetBackColor clears that flag and writes no color.
		/// </summary>
		public bool ShouldSerializeBackColor()
		{
			return m_style.HasBackColorAttribute();
		}

		public void ResetBackColor()
		{
			m_style.ClearBackColorAttribute();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the forecolor")]
		public Color ForeColor 
		{
			get
			{
				return m_style.ForeColor;
			}

			set
			{
				m_style.ForeColor = value;
			}
		}

		public bool ShouldSerializeForeColor()
		{
			return m_style.HasForeColorAttribute();
		}

		public void ResetForeColor()
		{
			m_style.ClearForeColorAttribute();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the font object")]
		public Font Font 
		{
			get
			{
				return m_style.Font;
			}

			set
			{
				m_style.Font = value;
			}
		}

		public bool ShouldSerializeFont()
		{
			return m_style.HasFontAttribute();
		}

		public void ResetFont()
		{
			m_style.ClearFontAttribute();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the whether the background is opaque")]
		public bool Opaque
		{
			get
			{
				return m_style.Opaque;
			}
			set
			{
				m_style.Opaque = value;
			}
		}

		public bool ShouldSerializeOpaque()
		{
			return m_style.HasOpaqueAttribute();
		}

		public void ResetOpaque()
		{
			m_style.ClearOpaqueAttribute();
		}

		/// <summary>
		/// AlignHorzEnum is cast to and from C1.Util.Styles.AlignHorzEnum by numeric value, so the
		/// two enums must stay aligned. The same holds for the vertical, image and rotation
		/// properties below.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the text horizontal alignment")]
		public AlignHorzEnum HorizontalAlignment
		{
			get
			{
				return (AlignHorzEnum)m_style.HorizontalAlignment;
			}
			set
			{
				m_style.HorizontalAlignment = (C1.Util.Styles.AlignHorzEnum)value;
			}
		}

		public bool ShouldSerializeHorizontalAlignment()
		{
			return m_style.HasHorizontalAlignmentAttribute();
		}

		public void ResetHorizontalAlignment()
		{
			m_style.ClearHorizontalAlignmentAttribute();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the text vertical alignment")]
		public AlignVertEnum VerticalAlignment
		{
			get
			{
				return (AlignVertEnum)m_style.VerticalAlignment;
			}
			set
			{
				m_style.VerticalAlignment = (C1.Util.Styles.AlignVertEnum)value;
			}
		}

		public bool ShouldSerializeVerticalAlignment()
		{
			return m_style.HasVerticalAlignmentAttribute();
		}

		public void ResetVerticalAlignment()
		{
			m_style.ClearVerticalAlignmentAttribute();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the image alignment")]
		public AlignImageEnum ImageAlignment
		{
			get
			{
				return (AlignImageEnum)m_style.ImageAlignment;
			}
			set
			{
				m_style.ImageAlignment = (C1.Util.Styles.AlignImageEnum)value;
			}
		}

		public bool ShouldSerializeImageAlignment()
		{
			return m_style.HasImageAlignmentAttribute();
		}

		public void ResetImageAlignment()
		{
			m_style.ClearImageAlignmentAttribute();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the text rotational orientation")]
		public RotationEnum Rotation
		{
			get
			{
				return (RotationEnum)m_style.Rotation;
			}
			set
			{
				m_style.Rotation = (C1.Util.Styles.RotationEnum)value;
			}
		}

		public bool ShouldSerializeRotation()
		{
			return m_style.HasRotationAttribute();
		}

		public void ResetRotation()
		{
			m_style.ClearRotationAttribute();
		}

		/// <summary>
		/// Content visibility makes the designer write out the Border's own properties instead of
		/// assigning a new object, which fits the fact that this property has no setter.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the border object")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		public Border Border 
		{
			get
			{
				return m_border;
			}
		}

		/// <summary>
		/// Serialization follows the base style's border attribute flag.
		/// </summary>
		public bool ShouldSerializeBorder()
		{
			return m_style.HasBorderAttribute();
		}

		/// <summary>
		/// Writes three values through the Border wrapper instead of clearing an attribute: style
		/// None, a transparent color and a thickness of 1.
		/// </summary>
		public void ResetBorder()
		{
			Border.BorderStyle = BorderStyleEnum.None;
			Border.Color = Color.Transparent;
			Border.Thickness = 1;
		}


		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the second backcolor.")]
		public Color BackColor2 {
			get {
				return m_style.BackColor2;
			}
			set {
				m_style.BackColor2 = value;
			}
		}

		/// <summary>
		/// Serialized whenever the second color is anything other than Color.Empty, through this
		/// wrapper's own getter.
		/// </summary>
		public bool ShouldSerializeBackColor2()
		{
			return !this.BackColor2.IsEmpty;
		}

		/// <summary>
		/// GradientStyleEditor supplies the editing interface in the property grid. The value maps
		/// to C1.Util.Styles.GradientStyleEnum by number.
		/// </summary>
		[Editor(typeof(GradientStyleEditor), typeof(UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the type of gradient background filling.")]
		public GradientStyleEnum GradientStyle {
			get {
				return (GradientStyleEnum)m_style.GradientStyle;
			}
			set {
				m_style.GradientStyle = (C1.Util.Styles.GradientStyleEnum)value;
			}
		}

		/// <summary>
		/// None is treated as the default: any other value is serialized, and ResetGradientStyle
		/// writes None back. Both methods are hidden from editors and the browser.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeGradientStyle()
		{
			return m_style.GradientStyle != C1.Util.Styles.GradientStyleEnum.None;
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetGradientStyle()
		{
			m_style.GradientStyle = C1.Util.Styles.GradientStyleEnum.None;
		}

		/// <summary>
		/// HatchStyleEditor supplies the property-grid editor, and the value is cast to
		/// C1.Util.Styles.HatchStyleEnum.
		/// </summary>
		[Editor(typeof(HatchStyleEditor), typeof(System.Drawing.Design.UITypeEditor))]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the type of hatch background filling.")]
		public HatchStyleEnum HatchStyle {
			get {
				return (HatchStyleEnum)m_style.HatchStyle;
			}
			set {
				m_style.HatchStyle = (C1.Util.Styles.HatchStyleEnum)value;
			}
		}

		/// <summary>
		/// As with GradientStyle, only a value other than None is serialized, and reset restores
		/// None.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeHatchStyle()
		{
			return m_style.HatchStyle != C1.Util.Styles.HatchStyleEnum.None;
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetHatchStyle()
		{
			m_style.HatchStyle = C1.Util.Styles.HatchStyleEnum.None;
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets whether text automatically wraps")]
		public bool Autowrap
		{
			get
			{
				return m_style.Autowrap;
			}
			set
			{
				m_style.Autowrap = value;
			}
		}

		/// <summary>
		/// Serialization follows the base style's autowrap flag, which ResetAutowrap clears.
		/// </summary>
		public bool ShouldSerializeAutowrap()
		{
			return m_style.HasAutowrapAttribute();
		}

		public void ResetAutowrap()
		{
			m_style.ClearAutowrapAttribute();
		}
	}
}
