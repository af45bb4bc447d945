#region using

using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using C1.Util.Localization;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;
using System.Xml.Serialization;

#endregion

namespace C1.Win.C1Chart
{
	// ValueLabel
	public class ValueLabel
	{
		#region fields

		// label text
		private string mText = string.Empty;

		// VALUE of label
		private double mValue = 0.0;

		// color of label
		private Color mColor = Color.Empty;

		// notification support
		internal iNotifyChanges Owner = null;

		#endregion
		#region ctors
		public ValueLabel()
		{
		}

		internal ValueLabel(iNotifyChanges owner)
		{
			// Without an owner, property changes raise no notification.
			Owner = owner;
		}
		#endregion

		#region utilities
		[EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			if (Owner != null)
			{
				Owner.NotifyChanges();
			}
		}

		internal void SetOwner(iNotifyChanges iN)
		{
			Owner = iN;
		}

		internal double RawValue
		{
			get
			{
				return mValue;
			}
		}

		internal bool MatchesValue(double lblValue)
		{
            // NaN and infinities never match a label.
            if (double.IsInfinity(lblValue) || double.IsNaN(lblValue))
                return false;
			// Exact equality with no tolerance, so a value from arithmetic may miss a label of
			// 0.1.
			return mValue.Equals(lblValue);
		}
		#endregion

		#region properties
		/// <summary>
		/// Gets or sets a string representation of VALUE. 
		/// The text can be treated to a date string if the axis scale is date converted.
		/// </summary>
		[DefaultValue(""),
		LocalizedDescription("Get or sets the text of this ValueLabel"),
		LocalizedCategory("Label Text"),
		RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public string Text 
		{ 
			get 
			{ 
				return mText; 
			}
			set
			{
				mText = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets a numeric representation value for label. If this VALUE was used as part
		/// of a DataIndex on axis it must exactly match.
		/// </summary>
		[XmlAttribute,
		Browsable(false),
		DefaultValue(0.0),
		EditorBrowsable(EditorBrowsableState.Never)]
		public double Value 
		{ 
			// Value and NumericValue share mValue. Value is hidden from the property grid, and
			// NumericValue is skipped by designer serialization, so each is seen once.
			get 
			{ 
				return mValue; 
			}
			set
			{
				mValue = value;
				NotifyChanges();
			}
		}

		[LocalizedCategory("Value Options"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedDescription("Get or sets the VALUE of this ValueLabel by specifying a numeric value"),
		RefreshProperties(RefreshProperties.Repaint),
        XmlAttribute]
		public double NumericValue
		{
			get
			{
				return mValue;
			}
			set
			{
				mValue = value;
				NotifyChanges();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedCategory("Value Options"),
		LocalizedDescription("Get or sets the VALUE of this ValueLabel by specifying a DateTime"),
		RefreshProperties(RefreshProperties.Repaint)]
		public System.DateTime DateTimeValue
		{
			get
			{
				// Reads mValue as a date through C1ChartDataConverter. The setter stores the
				// converted double in the same field.
				C1ChartDataConverter converter = new C1ChartDataConverter(mValue);
				return converter.DateVal;
			}
			set
			{
				C1ChartDataConverter converter = new C1ChartDataConverter(value);
				mValue = converter.DoubleVal;
			}
		}

		/// <summary>
		/// Gets or sets the Color of this label
		/// </summary>
		[LocalizedDescription("Get or sets the color of ValueLabel."),
		RefreshProperties(RefreshProperties.Repaint),
        XmlAttribute]
		public Color Color
		{
			get
			{
				return mColor;
			}
			set
			{
				mColor = value;
				NotifyChanges();
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public bool ShouldSerializeColor()
		{
			// Color.Empty means no label color was set, so it is not persisted.
			return !mColor.IsEmpty;
		}
		#endregion

		public override string ToString()
		{
            // Gives e.g. "2.5,Low", or just "2.5" when the text is null or empty.
            string s = mValue.ToString();
			if ((mText != null) && (mText.Length > 0))
				s = s + "," + mText;

			return s;
		}
	}
}
