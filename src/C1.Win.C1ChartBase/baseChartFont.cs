/*
 * Keeps a font's family, size and style flags as separate editable values, with a cached Font
 * built from them. Setting any value clears the cache, and reading Font rebuilds it from the
 * stored values only when it is null.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class baseChartFont
	{		
		private bool			_bold;
		private bool			_italic;
		private bool			_underline;
		private bool			_strikeout;
		private float			_size;
		private GraphicsUnit	_unit;
		private Font			_font = null;
		private FontFamily		_fontFamily = null;

		/// <summary>
		/// Copies every attribute from the given font and caches that same instance, so Font
		/// returns it unchanged until a setter clears the cache.
		/// </summary>
		private void SetFont(Font font)
		{
			_bold = font.Bold;
			_italic = font.Italic;
			_underline = font.Underline;
			_strikeout = font.Strikeout;
			_size = font.Size;
			_unit = font.Unit;
			_fontFamily = font.FontFamily;
			_font = font;
		}
		private void SetDefaultFont()
		{
			SetFont(Control.DefaultFont);
		}
		public baseChartFont()
		{
			SetDefaultFont();
		}
		public baseChartFont(Font font)
		{
			SetFont(font);
		}
		private void UpdateFont()
		{
			// Starts from Regular and ORs in each set flag; for example, Bold and Italic set give
			// Bold | Italic.
			FontStyle style = FontStyle.Regular;
			if (_bold)
				style |= FontStyle.Bold;
			if (_italic)
				style |= FontStyle.Italic;
			if (_underline)
				style |= FontStyle.Underline;
			if (_strikeout)
				style |= FontStyle.Strikeout;

			_font = new Font(_fontFamily, _size, style);
		}

		public Font Font
		{
			get
			{
				if (_font == null)
					UpdateFont();
				return _font;
			}

			set
			{
				SetFont(value);
			}
		}

		public string Name
		{
			get
			{
				return _fontFamily.Name;
			}
			set
			{
				// A new FontFamily is made only for a different name, yet the cache is cleared
				// either way.
				if (_fontFamily.Name != value)
					_fontFamily = new FontFamily(value);
				
				_font = null;
			}
		}
		public bool Bold
		{
			get
			{
				return _bold;
			}
			set
			{
				_bold = value;
				_font = null;
			}
		}
		public bool Italic
		{
			get
			{
				return _italic;
			}
			set
			{
				_italic = value;
                _font = null;
			}
		}
		public bool Underline
		{
			get
			{
				return _underline;
			}
			set
			{
				_underline = value;
                _font = null;
			}
		}
		public bool Strikeout
		{
			get
			{
				return _strikeout;
			}
			set
			{
				_strikeout = value;
                _font = null;
			}
		}
		public float Size
		{
			get
			{
				return _size;
			}
			set
			{
				_size = value;
                _font = null;
			}
		}
	}
}
