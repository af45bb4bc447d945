/*
 * Holds a named style in a form XML serialization can write and read. While bound to a live style,
 * Name, ParentName and StyleData are read from it, StyleData being a flat string of Key=value;
 * pairs; after deserialization without one they return the stored strings. populateStyle parses
 * such a string back into style attributes, turning colors into solid brushes and rebuilding
 * borders with their corner rounding. Values go through their type converters with the invariant
 * culture, so the text does not depend on the current locale.
 */
using System;
using System.Drawing;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.C1Chart
{
	internal class NamedStyle
	{
		private C1.Util.Styles.Style m_style;
		private string m_name = String.Empty;
		private string m_parentName = String.Empty;
		private string m_styleData = String.Empty;
		private string m_borderData = String.Empty;

		public NamedStyle() {}
		public NamedStyle(string name, C1.Util.Styles.Style style) 
		{
			m_name = name;
			m_style = style;
		}

		[ System.Xml.Serialization.XmlAttribute ]
		public string Name
		{
			get
			{
				 // A bound style's own name takes precedence over the stored one.
				 return m_style != null ? m_style.GetName() : m_name;
			}
			set
			{
				m_name = value;
			}
		}
		[ System.Xml.Serialization.XmlAttribute ]
		public string ParentName 
		{
			get
			{
				// With no bound style, or a bound style without a parent, the stored parent name
				// is returned.
				return m_style != null && m_style.GetParent() != null ? m_style.GetParent().GetName() : m_parentName;
			}
			set
			{
				m_parentName = value;
			}
		}

		[ System.ComponentModel.DefaultValue("") ]
		[ System.Xml.Serialization.XmlAttribute ]
		public string StyleData
		{
			get
			{
				return m_style != null ? buildString(m_style) : m_styleData;
			}
			set
			{
				m_styleData = value;
			}
		}

		/// <summary>
		/// Writes Border=style,color,thickness; and writes nothing for a value that is not a
		/// border.
		/// </summary>
		internal void buildBorder(System.Text.StringBuilder sb, object val)
		{
			C1.Util.Styles.Borders.Border b = null;
			if(val is C1.Util.Styles.Borders.Border)
				b = (C1.Util.Styles.Borders.Border)val;
			if(b!=null) 
			{
				sb.Append("Border=");
				sb.Append(toString(b.BorderStyle));
				sb.Append(',');
				sb.Append(toString(b.Color));
				sb.Append(',');
				sb.Append(b.Thickness);
				sb.Append(';');
			}
		}
		internal string buildString(C1.Util.Styles.Style style) 
		{
			System.Text.StringBuilder sb = new System.Text.StringBuilder();
			System.Collections.IDictionaryEnumerator e = style.attributes.GetEnumerator();
			string rounding = string.Empty;
			// Styles whose name starts with Axis leave out border, opaque and the zero-valued
			// attribute.
			bool bAxis = style.GetName().StartsWith("Axis");
			while( e.MoveNext() ) 
			{
				string attr = toString(e.Key);
				object o = e.Value;
				StyleAttributesEnum type = (StyleAttributesEnum)Enum.Parse(typeof(StyleAttributesEnum), attr );
				if(bAxis && (type == StyleAttributesEnum.Border 
					|| type == StyleAttributesEnum.Opaque 
					|| (int)type == 0) )
					continue;

				if(type == StyleAttributesEnum.Border)
				{
					if(o is C1.Util.Styles.Borders.Border) 
					{
						C1.Util.Styles.Borders.Border bo = (C1.Util.Styles.Borders.Border)o;
						// Corner radii are kept aside and appended once, after every attribute, as
						// Rounding=tl tr br bl;.
						if(bo.HasRadius) 
						{
							rounding = String.Format("{0} {1} {2} {3};", bo.TopLeftRadius, bo.TopRightRadius, bo.BottomRightRadius, bo.BottomLeftRadius);
						}
					}
					buildBorder(sb,o);
				}
				else 
				{
					// Solid brushes are written as their color; populateStyle turns BackColor and
					// ForeColor back into brushes.
					if(o.GetType().Equals(typeof(SolidBrush))) 
					{
						SolidBrush b = (SolidBrush)o;
						o = b.Color;
					}
					string val = toString(o);
					sb.Append(attr);
					sb.Append('=');
					sb.Append(val);
					sb.Append(';');
				}
			}
			if(rounding.Length > 0 ) 
			{
				sb.Append("Rounding=");
				sb.Append(rounding);
			}
			return sb.ToString();
		}

		internal object createBorder(string str)
		{
			// Converted color text can itself hold commas, so the first part is the border style,
			// the last the thickness, and everything between is rejoined as the color: style,255,
			// 0, 0,2 gives color 255, 0, 0 and width 2.
			string[] parts = str.Split(new char[]{','});
			BorderStyleEnum bs = (BorderStyleEnum)fromString(parts[0], typeof(BorderStyleEnum));
			string color = parts[1];
			if(parts.Length > 3)
				for(int i=2;i<parts.Length-1;i++)
					color += ","+parts[i];
			Color c = (Color)fromString(color, typeof(Color));
			int width = (int)fromString(parts[parts.Length-1], typeof(int));
			C1.Util.Styles.Borders.Border b = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)bs,c,width);
			return b;
		}
		
		/// <summary>
		/// Splits on whitespace and sets the four radii only when exactly four parts result.
		/// </summary>
		internal void createRounding(C1.Util.Styles.Borders.Border b, string s) 
		{
			string[] parts = s.Split(null);
			if(parts.Length == 4) 
			{
				b.TopLeftRadius = Int32.Parse(parts[0]);
				b.TopRightRadius = Int32.Parse(parts[1]);
				b.BottomRightRadius = Int32.Parse(parts[2]);
				b.BottomLeftRadius = Int32.Parse(parts[3]);
			}
		}
		/// <summary>
		/// Consumes body one Key=value; pair at a time, so every pair, the last one included, must
		/// end with a semicolon. Rounding is held until the loop ends and applied to the border
		/// created from the Border pair; attributes without a case in the switch leave val null and
		/// set nothing.
		/// </summary>
		internal void populateStyle(string body, C1.Util.Styles.Style style) 
		{
			C1.Util.Styles.Borders.Border b = null;
			string rounding = string.Empty;
			while(body.Length > 0) 
			{
				int ii = body.IndexOf('=');
				string key = body.Substring(0,ii);
				int oi = body.IndexOf(';');
				string data = body.Substring(ii+1, oi-ii-1);

				body = body.Substring(oi+1);
				if(key == "Rounding")
				{
					rounding = data;
					continue;
				}

				object val = null;
				StyleAttributesEnum attr = (StyleAttributesEnum)fromString(key, typeof(StyleAttributesEnum));
				switch(attr) 
				{
					case StyleAttributesEnum.BackColor:
						// Back and fore colors are stored as solid brushes, while BackColor2 stays
						// a plain Color.
						val = new SolidBrush((Color)fromString(data, typeof(Color)));
						break;
					case StyleAttributesEnum.ForeColor:
						val = new SolidBrush((Color)fromString(data, typeof(Color)));
						break;
					case StyleAttributesEnum.Opaque:
						val = fromString(data, typeof(bool));
						break;
					case StyleAttributesEnum.Font:
						val = fromString(data,typeof(System.Drawing.Font));
						break;
					case StyleAttributesEnum.Trimming:
						val = fromString(data,typeof(System.Drawing.StringTrimming));
						break;
					case StyleAttributesEnum.Wrap:
						val = fromString(data,typeof(bool));
						break;
					case StyleAttributesEnum.Margins:
						val = fromString(data,typeof(System.Drawing.Printing.Margins));
						break;
					case StyleAttributesEnum.Padding:
						val = fromString(data,typeof(System.Drawing.Printing.Margins));
						break;
					case StyleAttributesEnum.Border:
						val = b = (C1.Util.Styles.Borders.Border)createBorder(data);
						break;
					case StyleAttributesEnum.AlignHorz:
						val = fromString(data,typeof(C1.Util.Styles.AlignHorzEnum));
						break;
					case StyleAttributesEnum.AlignVert:
						val = fromString(data,typeof(C1.Util.Styles.AlignVertEnum));
						break;
					case StyleAttributesEnum.AlignImage:
						val = fromString(data,typeof(C1.Util.Styles.AlignImageEnum));
						break;
					case StyleAttributesEnum.Spacing:
						val = fromString(data,typeof(int));
						break;
					case StyleAttributesEnum.Rotation:
						val = fromString(data,typeof(C1.Util.Styles.RotationEnum));
						break;
					case StyleAttributesEnum.BackColor2:
						val = fromString(data,typeof(System.Drawing.Color));
						break;
					case StyleAttributesEnum.GradientStyle:
						val = fromString(data,typeof(C1.Util.Styles.GradientStyleEnum));
						break;
					case StyleAttributesEnum.HatchStyle:
						val = fromString(data,typeof(C1.Util.Styles.HatchStyleEnum));
						break;
				}
				if(val != null)
					style.SetAttribute(attr,val);
			}
			if(b!=null && rounding.Length > 0 )
				createRounding(b,rounding);
		}
			
		/// <summary>
		/// Uses the value's type converter with the invariant culture when it can produce a string,
		/// otherwise ToString().
		/// </summary>
		internal string toString(object o)
		{
			System.ComponentModel.TypeConverter conv = System.ComponentModel.TypeDescriptor.GetConverter(o);
			if(conv != null && conv.CanConvertTo(null,typeof(string)))
				return conv.ConvertToString(null,System.Globalization.CultureInfo.InvariantCulture, o);
			else
				return o.ToString();
		}
		/// <summary>
		/// Returns null when the type's converter cannot read a string.
		/// </summary>
		internal object fromString(string s, System.Type type)
		{
			System.ComponentModel.TypeConverter conv = System.ComponentModel.TypeDescriptor.GetConverter(type);
			if(conv != null && conv.CanConvertFrom(null,typeof(string)))
				return conv.ConvertFromString(null,System.Globalization.CultureInfo.InvariantCulture, s);
			else
				return null;
		}
	}
}
