using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Globalization;
using System.Xml.Serialization;
using C1.C1PrintDocument.Util;

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>
	/// Defines colors for four sides in Cl.PrintDocument DocEngine.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced), TypeConverter(typeof(C1DColors.TypeConverter))]
	public class C1DColors
	{
		private Color _top = Color.Black;
		private Color _right = Color.Black;
		private Color _bottom = Color.Black;
		private Color _left = Color.Black;

		/// <summary>
		/// Creates instance of <see cref="C1DColors"/> of default values.
		/// </summary>
		public C1DColors()
		{}
		/// <summary>
		/// Creates instance of <see cref="C1DColors"/> using specified colors.
		/// </summary>
		/// <param name="top">Deafult <see cref="Color"/> for top border.</param>
		/// <param name="right">Deafult <see cref="Color"/> for right border.</param>
		/// <param name="bottom">Deafult <see cref="Color"/> for bottom border.</param>
		/// <param name="left">Deafult <see cref="Color"/> for left border.</param>
		public C1DColors(Color top, Color right, Color bottom, Color left)
		{
			_top = top;
			_right = right;
			_bottom = bottom;
			_left = left;
		}
		/// <summary>
		/// Creates instance of <see cref="C1DColors"/> using specified string.
		/// </summary>
		/// <remarks>
		/// The string supports following formats:
		/// aaa					- all colors set to 'aaa'
		/// aaa,bbb				- 'aaa' for top and botttom colors; 'bbb' for left and right colors
		/// aaa,bbb,ccc			- 'aaa' for top; 'bbb' for left and right; 'ccc' for bottom
		/// aaa,bbb,ccc,ddd		- 'aaa' for top; 'bbb' for right; 'ccc' for bottom; 'ddd' for left
		/// </remarks>
		/// <param name="str"></param>
		public C1DColors(string str)
		{
			// An empty string keeps all four sides black; str must not be null.
			if (str.Length == 0)
				return;

			// The parts follow the top, right, bottom, left shorthand. One part sets all four
			// sides. Two parts set top and bottom, then left and right. Three parts set top, then
			// left and right, then bottom. Five or more parts throw.
			string[] ss = str.Split(XmlMisc.PositionalDelimChars);
			int count = ss.Length;
			switch (count)
			{
				case 1:
					_top = _right = _bottom = _left = ParseColor(ss[0]);
					break;
				case 2:
					_top = _bottom = ParseColor(ss[0]);
					_right = _left = ParseColor(ss[1]);
					break;
				case 3:
					_top = ParseColor(ss[0]);
					_right = _left = ParseColor(ss[1]);
					_bottom = ParseColor(ss[2]);
					break;
				case 4:
					_top = ParseColor(ss[0]);
					_right = ParseColor(ss[1]);
					_bottom = ParseColor(ss[2]);
					_left = ParseColor(ss[3]);
					break;
				default:
					throw new ArgumentOutOfRangeException();
			}
		}

		private static Color ParseColor(string name)
		{
			Color c = Color.FromName(name);
			int argb;
			// A name Color.FromName does not know is tried again as hexadecimal ARGB. All eight
			// digits are needed for an opaque colour: "FF0000" parses to 0x00FF0000, whose alpha
			// is zero, so it is transparent. Any other unknown name is returned as Color.FromName
			// gave it.
			if (!c.IsKnownColor && int.TryParse(name, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out argb))
				return Color.FromArgb(argb);
			return c;
		}

		/// <summary>
		/// Implicitly converts a string to a <see cref="C1DColors"/>. Called when it's necessary to cast a string to an instance of this type. 
		/// </summary>
		/// <param name="str"></param>
		/// <returns></returns>
		public static implicit operator C1DColors(string str)
		{
			return new C1DColors(str);
		}
        /// <summary>
        /// Implicitly converts a <see cref="Color"/> to a <see cref="C1DColors"/>. Called when it's necessary to cast a color to an instance of this type. 
        /// </summary>
		public static implicit operator C1DColors(Color color)
		{
			return new C1DColors(color, color, color, color);
		}
		/// <summary>
        /// Implicitly converts a <see cref="C1DColors"/> to a string. Called when it's necessary to cast an instance of <see cref="C1DColors"/> to a string. 
		/// </summary>
		public static implicit operator string(C1DColors colors)
		{
			// Writes the shortest form the string constructor reads back to the same four sides. A
			// colour built from ARGB has a hex Name, which ParseColor accepts again. When left and
			// right differ, all four parts are written even if top equals bottom.
			if (colors.Left == colors.Right)
			{
				if (colors.Top == colors.Bottom)
				{
					if (colors.Left == colors.Top)
						return colors.Left.Name;
					return colors.Top.Name + "," + colors.Left.Name;
				}
				return colors.Top.Name + "," + colors.Right.Name + "," + colors.Bottom.Name;
			}
			return colors.Top.Name + "," + colors.Right.Name + "," + colors.Bottom.Name + "," + colors.Left.Name;
		}

		/// <summary>
        /// Gets or sets a <see cref="Color"/> of top border.
		/// </summary>
		public Color Top
		{
			get { return _top; }
			set { _top = value; }
		}
		/// <summary>
		/// Gets or sets a <see cref="Color"/> of right border.
		/// </summary>
		public Color Right
		{
			get { return _right; }
			set { _right = value; }
		}
		/// <summary>
		/// Gets or sets a <see cref="Color"/> of bottom border.
		/// </summary>
		public Color Bottom
		{
			get { return _bottom; }
			set { _bottom = value; }
		}
		/// <summary>
		/// Gets or sets a <see cref="Color"/> of left border.
		/// </summary>
		public Color Left
		{
			get { return _left; }
			set { _left = value; }
		}

		/// <summary>
		/// Determines whether the specified <see cref="Object"/> is equal to the current <see cref="C1DColors"/>. 
		/// </summary>
		/// <param name="o"></param>
		/// <returns></returns>
		public override bool Equals(object o)
		{
			if (o == null)
				return false;
            
			C1DColors other = (C1DColors)o;
			return (other.Left == Left && other.Top == Top && other.Right == Right && other.Bottom == Bottom);
		}
		/// <summary>
		/// Serves as a hash function for a particular type, suitable for use in hashing structures like a hash table.
		/// </summary>
		/// <returns></returns>
		public override int GetHashCode()
		{
			// The hash is derived from all four sides, so setting a side changes it; an instance
			// must not be changed while it is a key in a hashed collection.
			return _top.GetHashCode() ^ _right.GetHashCode() ^ _bottom.GetHashCode() ^ _left.GetHashCode();
		}

		#region The following code is used to provide TypeConverted for dot-net design environment in form of C1DColors.

		/// <summary>
		/// Converts <see cref="C1DColors"/> from or to string representation. Used for serialization.
		/// </summary>
		public class TypeConverter : TypeConverterBase
		{
			protected override object ObjFromString(string str)
			{
				return new C1DColors(str);
			}
			protected override string StringFromObj(object o)
			{
				// Goes through the implicit string conversion, so the shortest form is written.
				return (C1DColors)o;
			}
		}

		#endregion
	}
}
