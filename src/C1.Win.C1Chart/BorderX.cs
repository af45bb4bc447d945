using C1.Win.C1ChartBase;
using C1.Util.Localization;
using System.ComponentModel;
using System.Drawing;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Provides properties of border style, color, thickess and rounding.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Border
	{
		private baseChartStyle bcs;
		private Rounding rnd;

		internal Border(baseChartStyle style)
		{
			bcs = style;
			// Built once over the same style, so Rounding always returns this one instance, and
			// its corner values live in bcs.Border like every other border setting here.
			rnd = new Rounding(bcs);
		}

		/// <summary>
		/// Gets or sets the border style
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the border style")]
		public BorderStyleEnum BorderStyle
		{
			get{return (BorderStyleEnum)bcs.Border.BorderStyle;}
			set
			{
				// The two BorderStyleEnum types are cast by numeric value, not by name, so their
				// members must keep matching values or a setting changes meaning across the cast.
				bcs.Border.BorderStyle = (C1.Win.C1ChartBase.BorderStyleEnum)value;
			}
		}

		/// <summary>
		/// Is used by .NET properties window.
		/// </summary>
		/// <remarks>Returns false, if BorderStyle doesn't need to be serialized.</remarks>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeBorderStyle()
		{
			// Decided by whether the style holds a border attribute, not by comparing BorderStyle
			// with a default; ResetBorderStyle clears that same attribute, so the two stay in
			// step.
			return bcs.HasBorderAttribute();
		}

		/// <summary>
		/// Is used by .NET properties window. Resets the border style.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public void ResetBorderStyle()
		{
			bcs.ClearBorderAttribute();
		}

		/// <summary>
		/// Gets or sets the border color
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the border color")]
		public Color Color
		{
			get{return bcs.Border.Color;}
			set{bcs.Border.Color = (Color)value;}
		}

		/// <summary>
		/// Is used by .NET properties window.
		/// </summary>
		public bool ShouldSerializeColor()
		{
			// Transparent counts as the default color; any other value, including Color.Empty, is
			// written out.
			return !bcs.Border.Color.Equals(Color.Transparent);
		}

		/// <summary>
		/// Gets or sets the border thickness
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValue(1)]
		[LocalizedDescription("Gets or sets the border thickness")]
		public int Thickness
		{
			get{return bcs.Border.Thickness;}
			set{bcs.Border.Thickness = value;}
		}

		/// <summary>
		/// Gets the border rounding.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the border rounding.")]
		public Rounding Rounding
		{
			get{return rnd;}
		}
	}

	/// <summary>
	/// Provides properties of border rounding.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Rounding
	{
		private baseChartStyle bcs;

		internal Rounding(baseChartStyle style)
		{
			bcs = style;
		}		

		/// <summary>
		/// Gets or sets the radius of rounding for all corners of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the radius of rounding for all corners of rectangle.")]
		public int All
		{
			get{return bcs.Border.CornerRadius;}
			set{bcs.Border.CornerRadius = value;}
		}

		/// <summary>
		/// Gets or sets the radius of rounding for left top corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the radius of rounding for left top corner of rectangle.")]
		public int LeftTop
		{
			get{return bcs.Border.TopLeftRadius;}
			set{bcs.Border.TopLeftRadius = value;}
		}

		/// <summary>
		/// Gets or sets the radius of rounding for left bottom corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the radius of rounding for left bottom corner of rectangle.")]
		public int LeftBottom
		{
			get{return bcs.Border.BottomLeftRadius;}
			set{bcs.Border.BottomLeftRadius = value;}
		}

		/// <summary>
		/// Gets or sets the radius of rounding for right top corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the radius of rounding for right top corner of rectangle.")]
		public int RightTop
		{
			get{return bcs.Border.TopRightRadius;}
			set{bcs.Border.TopRightRadius = value;}
		}

		/// <summary>
		/// Gets or sets the radius of rounding for right bottom corner of rectangle.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the radius of rounding for right bottom corner of rectangle.")]
		public int RightBottom
		{
			get{return bcs.Border.BottomRightRadius;}
			set{bcs.Border.BottomRightRadius = value;}
		}

		/// <summary>
		/// Returns a String that represents just the _value.
		/// </summary>
		public override string ToString()
		{
			// Corners are listed clockwise from the left-top one, not in declaration order.
			// LeftTop 4, RightTop 4, RightBottom 0 and LeftBottom 0 give "4,4,0,0".
			return string.Format("{0},{1},{2},{3}", LeftTop, RightTop, RightBottom, LeftBottom);
		}
	}
}
