using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Collections;
using System.Drawing.Printing;
using System.Globalization;
using C1.Util.Styles.Borders;
using C1.Util.Localization;

namespace C1.Util.Styles
{
	//------------------------------------------------------------------------
	/// <summary>
	/// Provides a context to create and apply styles.
	/// </summary>
	///	<remarks>
	/// <para>
	/// A collection of custom styles is created for a specific application
	/// context. The StyleContext class provides methods to create, update,
	/// and access Style objects, and to change the styles of controls.
	/// </para>
	/// <para>
	/// The common style attributes are defined when the StyleContext object
	/// is created.
	/// </para>
	/// </remarks>
	//------------------------------------------------------------------------
    public class StyleContext
	{
		//------------------------------------------------------------------------
		#region ** fields (style)

		/// <summary>
		/// Base style definition.
		/// </summary>
		protected internal Style		m_BaseStyle;
		/// <summary>
		/// Available user style definitions.
		/// </summary>
		protected internal Hashtable	m_Styles;
		/// <summary>
		/// String format object.
		/// </summary>
		protected internal static StringFormat m_Format = new StringFormat();

		#endregion

		//------------------------------------------------------------------------
		#region ** ctor

		/// <summary>
		/// Initializes a new instance of a <see cref="StyleContext"/> class.
		/// </summary>
		public StyleContext()
		{
			// initialize
			m_Styles = new Hashtable();
			// The base style is created before SetBaseAttributes runs, since that method writes
			// into it. It is kept outside m_Styles.
			m_BaseStyle = new Style(this, "Base", null);
			// create base attribs
			SetBaseAttributes();
		}
 		/// <summary>
		/// Sets the base style's attributes to legal values.
		/// </summary>
		public virtual void SetBaseAttributes()
		{
			// Keys are the enum member names. Hashtable.Add throws on a key that already exists,
			// so calling this a second time throws.
			m_BaseStyle.attributes.Add(StyleAttributesEnum.BackColor.ToString(),	SystemBrushes.Window);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.ForeColor.ToString(),	SystemBrushes.WindowText);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Opaque.ToString(),		true);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Font.ToString(),			System.Windows.Forms.Control.DefaultFont);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Trimming.ToString(),		StringTrimming.Character);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Wrap.ToString(),			true);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Margins.ToString(),		new Margins(0, 0, 0, 0));
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Padding.ToString(),		new Margins(0, 0, 0, 0));
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Border.ToString(),		new Border());
			m_BaseStyle.attributes.Add(StyleAttributesEnum.AlignHorz.ToString(),		AlignHorzEnum.General);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.AlignVert.ToString(),		AlignVertEnum.Top);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.AlignImage.ToString(),	AlignImageEnum.Left);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Spacing.ToString(),		2);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.Rotation.ToString(),		RotationEnum.Rotate0);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.BackColor2.ToString(),	Color.Empty);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.GradientStyle.ToString(),	GradientStyleEnum.None);
			m_BaseStyle.attributes.Add(StyleAttributesEnum.HatchStyle.ToString(),	HatchStyleEnum.None);
		}

		#endregion

		//------------------------------------------------------------------------
		#region ** private

		// integer division
		internal int Divide(int a, int b) { return a /b; }
		// replacement for x/2 
		internal int DivideByTwo(int a) { return Divide(a, 2); }
        // truncating conversion to int
        internal int FloatToInt(float a) { return (int)a; }
        // truncating conversion to int
        internal int DoubleToInt(double a) { return (int)a; }
		#endregion

		/// <summary>
		/// Adds an attribute to the base style.
		/// </summary>
		/// <param name="attname">Name of the attribute.</param>
		/// <param name="attval">Value of the attribute.</param>
		protected virtual void AddBaseAttribute(string attname, object attval)
		{
			// Throws if the attribute name already exists on the base style.
			m_BaseStyle.attributes.Add(attname, attval);
		}

		//------------------------------------------------------------------------
		#region ** event handling

		// StyleChanged event
		private StyleEventHandler	m_StyleChanged;
		/// <summary>
		/// Occurs when a style changes.
		/// </summary>
		public event StyleEventHandler StyleChanged
		{
			add
			{
				m_StyleChanged += value;
			}
			remove
			{
				m_StyleChanged -= value;
			}
		}
		/// <summary>
		/// Generates StyleChanged event.
		/// </summary>
		/// <param name="e">C1.Util.Styles.StyleEventArgs</param>
		public virtual void OnStyleChanged(StyleEventArgs e)
		{
			// Nothing is raised when no handler is attached.
			if (m_StyleChanged != null)
				m_StyleChanged(this, e);
		}
		/// <summary>
		/// Notifies that a style has been changed.
		/// </summary>
		/// <param name="message">message to be notified.</param>
		public virtual void NotifyChange(string message)
		{
			StyleEventArgs e = new StyleEventArgs(message);
			OnStyleChanged(e);
		}

		#endregion

		#region ** object model

		#region ** styles

		/// <summary>
		/// Adds a custom Style object to this style context.
		/// </summary>
		/// <param name="name">Name of new style to be added.</param>
		/// <param name="parent">The style used to provide inherited attributes.</param>
		/// <returns>Added custom Style object.</returns>
		public Style AddStyle(string name, Style parent)
		{
			// A null name gets the first free "StyleN". Hashtable.Add throws ArgumentException
			// when the name is already used.
			if (name == null)
				name = CreateUniqueName();
			Style s = new Style(this, name, parent);
			m_Styles.Add(name, s);
			return s;
		}
		/// <summary>
		/// Adds a custom Style object to this style context.
		/// </summary>
		/// <param name="name">Name of new style to be added.</param>
		/// <param name="parent">The style used to provide inherited attributes.</param>
		/// <returns>Added custom Style object.</returns>
		public Style AddStyle(string name, string parent)
		{
			// The parent name must exist, or GetStyle throws before anything is added.
			return AddStyle(name, GetStyle(parent));
		}
		/// <summary>
		/// Adds a custom Style object to this style context.
		/// </summary>
		/// <param name="name">Name of new style to be added.</param>
		/// <returns>Added custom Style object.</returns>
		public Style AddStyle(string name)
		{
			return AddStyle(name, (Style)null);
		}
		/// <summary>
		/// Adds a custom Style object to this style context.
		/// </summary>
		/// <returns>Added custom Style object.</returns>
		public Style AddStyle()
		{
			return AddStyle(null, (Style)null);
		}
		/// <summary>
		/// Removes a custom Style object from this style context.
		/// </summary>
		/// <param name="name">Name of the style to be removed.</param>
		public void RemoveStyle(string name)
		{
			// GetStyle throws ArgumentException when the name is unknown, so removing a missing
			// style fails instead of doing nothing.
			RemoveStyle(GetStyle(name));
		}

		/// <summary>
		/// Removes a custom Style object from this style context.
		/// </summary>
		/// <param name="s">The style to be removed.</param>
		public void RemoveStyle(Style s)
		{
			// get our parent
			Style p = s.GetParent();

			// set parent for all children
			foreach (Style si in GetStyles())
				if (object.ReferenceEquals(si.GetParent(), s))
					si.SetParent(p);

			// remove it
			{
				string name = s.GetName();
				m_Styles.Remove(name);
				NotifyChange("removed " + name);
			}
		}
		/// <summary>
		/// Removes all Style objects from this style context.
		/// </summary>
		public void Clear()
		{
			// Only the custom styles are dropped. The base style is not in m_Styles and remains.
			m_Styles.Clear();
			NotifyChange("clear all styles");
		}
		/// <summary>
		/// Gets a count of the custom Style objects in a style list.
		/// </summary>
		/// <returns>a count of the custom Style objects in a style list.</returns>
		public int Count()
		{
			// The base style is not counted.
			return m_Styles.Count;
		}
		/// <summary>
		/// Gets the base style.
		/// </summary>
		/// <returns>the base style.</returns>
		public Style GetBaseStyle()
		{
			return m_BaseStyle;
		}
		/// <summary>
		/// Gets a custom Style object by its name.
		/// </summary>
		/// <param name="name">Name of the style to be gotten.</param>
		/// <returns>C1.Util.Styles.Style with the given name.</returns>
		/// <exception cref="ArgumentException">The style does not exist in the collection.</exception>
		public Style GetStyle(string name)
		{
			Style s = (Style)m_Styles[name];
			// A missing name and a null value both throw. A null name makes the Hashtable indexer
			// throw ArgumentNullException.
			if (s == null)
				throw new ArgumentException(LocalizationStrings.DI("Style") + " '" + name + "' " + LocalizationStrings.DI("not defined"));
			return (Style)m_Styles[name];
		}
		/// <summary>
		/// Determines whether the style name is included in the style context or not.
		/// </summary>
		/// <param name="name">The style name to locate in the style context.</param>
		/// <returns><c>true</c> if the style exists; <c>false</c> if not.</returns>
		public bool HasStyle(string name)
		{
			return m_Styles.Contains(name);
		}
		/// <summary>
		/// Gets the collection of Style objects.
		/// </summary>
		/// <returns>the collection of Style objects</returns>
		public ICollection GetStyles()
		{
			// This is the live value collection of m_Styles; adding or removing a style while it
			// is being enumerated throws.
			return m_Styles.Values;
		}
		#endregion

		#region ** drawing methods
		/// <summary>
		/// Gets the innermost rect after consuming margins, border and padding.
		/// </summary>
		///	<param name="s">Style used to calculate content size.</param>
		/// <param name="r">The canvas rect.</param>
		/// <returns>Innermost rect without margins, border and padding.</returns>
		public virtual Rectangle GetInnermostRect(Style s, Rectangle r)
		{
			// consume margins first
			Margins m1 = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
			r = InnerRect(r, m1);

			// consume border
			Border border = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			// The border is removed only when drawn, matching Render; its insets with
			// BorderStyleEnum.None are not applied.
			if (border.BorderStyle != BorderStyleEnum.None)
			{
				r = border.InnerRect(r);
			}

			// consume padding
			m1 = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
			r = InnerRect(r, (Margins)m1);

			return r;
		}

		/// <summary>
		/// Create gradient brush for the background of the specified style context and rect.
		/// </summary>
		/// <param name="s">Style used to provide color and gradient style attributes.</param>
		/// <param name="r">Rect used to create the gradient brush.</param>
		/// <param name="gradientStyle">Gradient style.</param>
		/// <returns>a gradient brush.</returns>
		Brush CreateBackgroundGradientBrush(Style s, Rectangle r, GradientStyleEnum gradientStyle)
		{
			// BackColor must hold a SolidBrush here, or this cast throws InvalidCastException.
			Color bgColor1 = ((SolidBrush)s.GetAttribute(StyleAttributesEnum.BackColor)).Color;
			Color bgColor2 = (Color)s.GetAttribute(StyleAttributesEnum.BackColor2);
			// make gradient to be in the center of the cell border
			r.Offset(-1, -1);
			r.Inflate(1, 1);
			return CreateGradientBrush(bgColor1, bgColor2, r, gradientStyle);
		}
		/// <summary>
		/// Create hatch brush for the background of the specified style context and hatch style.
		/// </summary>
		/// <param name="s">Style used to provide color and hatch style attributes.</param>
		/// <param name="hatchStyle">Hatch style.</param>
		/// <returns>a hatch brush.</returns>
		Brush CreateHatchBrush(Style s, HatchStyleEnum hatchStyle)
		{
			Color bgColor1 = ((SolidBrush)s.GetAttribute(StyleAttributesEnum.BackColor)).Color;
			Color bgColor2 = (Color)s.GetAttribute(StyleAttributesEnum.BackColor2);
			// Hatching needs BackColor2. The base style sets it to Color.Empty, so by default this
			// returns null and Render falls back to a plain BackColor fill.
			if (hatchStyle == HatchStyleEnum.None || bgColor2.IsEmpty)
			{
				return null;
			}

			// The cast maps by numeric value, so HatchStyleEnum members must have the same values
			// as HatchStyle. BackColor2 is the hatch line colour and BackColor is the gap colour.
			return new HatchBrush((HatchStyle)hatchStyle, bgColor2, bgColor1);
		}

		/// <summary>
		/// Create gradient brush for specific color range and rect and gradient style.
		/// </summary>
		///	<param name="color1">Color used as the start.</param>
		/// <param name="color2">Color used as the end.</param>
		/// <param name="r">Rectangle used to create a gradient brush.</param>
		/// <param name="gradtype">Gradient style.</param>
		/// <returns>Brush</returns>
		public static Brush CreateGradientBrush(Color color1, Color color2, Rectangle r, GradientStyleEnum gradtype)
		{
			Point startpoint = Point.Empty;
			Point endpoint = Point.Empty;
			PathGradientBrush gradient = null;

			// sanity check
			if (color1.IsEmpty || color2.IsEmpty || r.Width <= 1 || r.Height <= 1)
				return null;


			switch (gradtype)
			{
				// The rectangle moves along the width as the colors transition
				case GradientStyleEnum.Horizontal:
					startpoint.X = r.Left;
					startpoint.Y = r.Top;
					endpoint.X = r.Right;
					endpoint.Y = r.Top;
					break;

				// The rectangle moves along the height as the colors transition
				case GradientStyleEnum.Vertical:
					startpoint.X = r.Left;
					startpoint.Y = r.Top;
					endpoint.X = r.Left;
					endpoint.Y = r.Bottom;
					break;

				// The rectangle moves diagonally as the colors transition from bottom left to upper right
				case GradientStyleEnum.Diagonal:
					startpoint.X = r.Left;
					startpoint.Y = r.Bottom;
					endpoint.X = r.Right;
					endpoint.Y = r.Top;
					break;

				// The rectangle moves diagonally as the colors transition from upper left to bottom right
				case GradientStyleEnum.DiagonalBack:
					startpoint.X = r.Left;
					startpoint.Y = r.Top;
					endpoint.X = r.Right;
					endpoint.Y = r.Bottom;
					break;

				case GradientStyleEnum.Radial:
				{
					int centerX = (r.Left + r.Right)/2;
					int centerY = (r.Top + r.Bottom)/2;
					GraphicsPath path = new GraphicsPath();
					double wiDivHi = (double)r.Width/(double)r.Height;
					wiDivHi *= wiDivHi;
					double hwDiv4 = r.Width/2;
					hwDiv4 *= hwDiv4;
					double hhDiv4 = r.Height/2;
					hhDiv4 *= hhDiv4;
					int xr = (int)Math.Sqrt(hwDiv4 +
						wiDivHi*hhDiv4) + 1;
					int yr = (int)Math.Sqrt(hwDiv4/wiDivHi +
						hhDiv4) + 1;
					// The ellipse keeps the rectangle's aspect ratio and passes through its
					// corners, so the whole rectangle is inside the gradient. For 100x50: wiDivHi
					// = 4, hwDiv4 = 2500, hhDiv4 = 625, xr = (int)sqrt(5000) + 1 = 71, yr =
					// (int)sqrt(1250) + 1 = 36. Width/2 and Height/2 are integer divisions before
					// the conversion to double, so a width of 101 also gives 50.
					path.AddEllipse(centerX - xr, centerY - yr,
						xr*2, yr*2);
					gradient = new PathGradientBrush(path);
					path.Dispose();

					gradient.CenterPoint = new PointF((float)centerX, (float)centerY);
					gradient.CenterColor = color1;
					gradient.SurroundColors = new Color[] {color2};
				}
					return gradient;

				case GradientStyleEnum.FromCenter:
					Point[] points = new Point[4];
					points[0] = new Point(r.Left, r.Top);
					points[1] = new Point(r.Left, r.Bottom);
					points[2] = new Point(r.Right, r.Bottom);
					points[3] = new Point(r.Right, r.Top);
					gradient = new PathGradientBrush(points);
					gradient.CenterPoint = new PointF((float)((r.Left + r.Right)/2), (float)((r.Top + r.Bottom)/2));
					gradient.CenterColor = color1;
					gradient.SurroundColors = new Color[] {color2, color2, color2, color2};
					return gradient;

				case GradientStyleEnum.VerticalCenter:
					{
					int centerY = (r.Top + r.Bottom)/2;
					Point[] points6 = new Point[6];
					points6[0] = new Point(r.Left, r.Top);
					points6[1] = new Point(r.Left, centerY);
					points6[2] = new Point(r.Left, r.Bottom);
					points6[3] = new Point(r.Right, r.Bottom);
					points6[4] = new Point(r.Right, centerY);
					points6[5] = new Point(r.Right, r.Top);
					gradient = new PathGradientBrush(points6);
					gradient.CenterColor = color1;
					gradient.SurroundColors = new Color[] {color2, color1, color2, color2, color1, color2};
					}
					return gradient;

				case GradientStyleEnum.HorizontalCenter:
					{
					int centerX = (r.Left + r.Right)/2;
					Point[] points6 = new Point[6];
					points6[0] = new Point(r.Left, r.Top);
					points6[1] = new Point(r.Left, r.Bottom);
					points6[2] = new Point(centerX, r.Bottom);
					points6[3] = new Point(r.Right, r.Bottom);
					points6[4] = new Point(r.Right, r.Top);
					points6[5] = new Point(centerX, r.Top);
					gradient = new PathGradientBrush(points6);
					gradient.CenterColor = color1;
					gradient.SurroundColors = new Color[] {color2, color2, color1, color2, color2, color1};
					}
					return gradient;

				case GradientStyleEnum.DiagonalCenter:
					points = new Point[4];
					points[0] = new Point(r.Left, r.Top);
					points[1] = new Point(r.Left, r.Bottom);
					points[2] = new Point(r.Right, r.Bottom);
					points[3] = new Point(r.Right, r.Top);
					gradient = new PathGradientBrush(points);
					gradient.CenterColor = color1;
					gradient.SurroundColors = new Color[] {color1, color2, color1, color2};
					return gradient;

				case GradientStyleEnum.DiagonalBackCenter:
					points = new Point[4];
					points[0] = new Point(r.Left, r.Top);
					points[1] = new Point(r.Left, r.Bottom);
					points[2] = new Point(r.Right, r.Bottom);
					points[3] = new Point(r.Right, r.Top);
					gradient = new PathGradientBrush(points);
					gradient.CenterColor = color1;
					gradient.SurroundColors = new Color[] {color2, color1, color2, color1};
					return gradient;

				default:
					return null;
			}

			LinearGradientBrush brush = new LinearGradientBrush(startpoint, endpoint,
				color1, color2);
			return brush;
		}

		Color GetInheritedColor(Style s, string attributeName)
		{
			Color result = Color.Transparent;

			// Walks from s up the parent chain and stops at the first colour that is not
			// Transparent. A missing attribute, or a brush that is not a SolidBrush, ends the walk
			// and keeps the last value read. If every level is transparent, the result is
			// Transparent.
			do
			{
				try
				{
					result = ((SolidBrush)s.GetAttribute(attributeName)).Color;
				}
				catch (Exception)
				{
					break;
				}

				if (!result.Equals(Color.Transparent))
				{
					break;
				}

				s = s.GetParent();
			}
			while (s != null);

			return result;
		}
        
		/// <summary>
		/// A Transparent border borrows ForeColor for line styles (Solid, Double, Dashed) and
		/// BackColor for all others. This returns true only when the colour actually changed, and
		/// that result tells Render whether to put Transparent back.
		/// </summary>
		bool ResolveTransparentBorderColor(Style s, Border border)
		{
			if (border.Color.Equals(Color.Transparent))
			{
				Color c = border.Color;

				switch (border.BorderStyle)
				{
					case BorderStyleEnum.Solid:
					case BorderStyleEnum.Double:
					case BorderStyleEnum.Dashed:
						c = GetInheritedColor(s, StyleAttributesEnum.ForeColor.ToString());
						break;

					default:
						c = GetInheritedColor(s, StyleAttributesEnum.BackColor.ToString());
						break;
				}

				if (!border.Color.Equals(c))
				{
					border.Color = c;
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Renders the cell background, border, margins, padding and text, using the specified style and rect.
		/// </summary>
		///	<param name="s">Style used to determine how the cell is rendered.</param>
		///	<param name="g">Graphics object used to draw the content.</param>
		/// <param name="r">The canvas rect.</param>
		/// <param name="str">The string to render.</param>
		/// <param name="img">The image to render.</param>
		public virtual void Render(Style s, Graphics g, Rectangle r, string str, System.Drawing.Image img)
		{
			// fill background
			Border	border = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			bool	opaque = (bool)s.GetAttribute(StyleAttributesEnum.Opaque);

			// fill any background or hatch brush
			if (opaque)
			{
				Brush bkBrush = null;
				Brush gradientBrush = null;
				GradientStyleEnum gradientStyle = (GradientStyleEnum)s.GetAttribute(StyleAttributesEnum.GradientStyle);
				HatchStyleEnum hatchStyle = (HatchStyleEnum)s.GetAttribute(StyleAttributesEnum.HatchStyle);
				if (gradientStyle != GradientStyleEnum.None)
				{
					gradientBrush = CreateBackgroundGradientBrush(s, r, gradientStyle);
				}
				else
				{
					gradientBrush = CreateHatchBrush(s, hatchStyle);
				}
				if (gradientBrush == null)
				{
					bkBrush = (Brush)s.GetAttribute(StyleAttributesEnum.BackColor);
					border.FillRectangle(g, bkBrush, r);
				}
				else
				{
					border.FillRectangle(g, gradientBrush, r);
					// The gradient or hatch brush is created for this call, so it is disposed
					// here. The BackColor brush belongs to the style and may be a SystemBrushes
					// member, which cannot be disposed, so that brush is left alone.
					gradientBrush.Dispose();
				}
			}

			// consume margins first
			Margins m1 = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
			// Margins, then border, then padding: this order must match GetInnermostRect, or the
			// layout and the drawing will disagree.
			r = InnerRect(r, m1);

			// determine if border wants transparent color
			bool isTransparent = ResolveTransparentBorderColor(s, border);

			// draw border
			border.Render(g, r);
			
			// consume border
			if (border.BorderStyle != BorderStyleEnum.None)
			{
				r = border.InnerRect(r);
			}

			// restore color
			if (isTransparent)
			{
				border.Color = Color.Transparent;
			}

			// consume padding
			m1 = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
			r = InnerRect(r, (Margins)m1);

			// render content
			RenderContent(s, g, r, str, img);
		}
		/// <summary>
		/// Renders the cell background, border, margins, padding and text, using the specified style and rect.
		/// </summary>
		///	<param name="s">Style used to determine how the cell is rendered.</param>
		///	<param name="g">Destination Graphics object.</param>
		/// <param name="r">The canvas rect.</param>
		/// <param name="str">The string to render.</param>
		public virtual void Render(Style s, Graphics g, Rectangle r, string str)
		{
			Render(s, g, r, str, null);
		}
		/// <summary>
		/// Renders the cell background, border, margins, padding and image, using the specified style and rect.
		/// </summary>
		///	<param name="s">Style used to determine how the cell is rendered.</param>
		///	<param name="g">Destination Graphics object.</param>
		/// <param name="r">The canvas rect.</param>
		/// <param name="img">The image to render.</param>
		public virtual void Render(Style s, Graphics g, Rectangle r, System.Drawing.Image img)
		{
			Render(s, g, r, null, img);
		}

		/// <summary>
		/// Gets the size of content portion (the exclusion of border and padding)
		/// using the specified style, graphics, bounding rectangle, text and image.
		/// </summary>
		///	<param name="s">Style used to calculate content size.</param>
		///	<param name="g">Graphics object used to calculate content size.</param>
		///	<param name="sz">Bounding rectangle used if string wrap is enabled.</param>
		///	<param name="str">Text used to calculate content size.</param>
		///	<param name="img">Image used to calculate content size.</param>
		/// <returns>size of content portion.</returns>
		public virtual SizeF GetContentSize(Style s, Graphics g, SizeF sz, string str,System.Drawing.Image img)
		{
			// sanity
            SizeF retv = SizeF.Empty;
			// A negative bound means unbounded. It is replaced by 10000, and
			// GetContentWidth/GetContentHeight pass -1 for the free axis.
			if (sz.Height < 0)
				sz.Height = 10000;
			if (sz.Width < 0)
				sz.Width = 10000;

			// include margins and padding
			Margins m1 = (Margins)s.GetAttribute(StyleAttributesEnum.Margins);
			retv.Width += m1.Left + m1.Right;
			retv.Height += m1.Top + m1.Bottom;
			m1 = (Margins)s.GetAttribute(StyleAttributesEnum.Padding);
			retv.Width += m1.Left + m1.Right;
			retv.Height += m1.Top + m1.Bottom;

			// measure the string
			if (str != null && str.Length > 0)  
			{
				Font f = (Font)s.GetAttribute(StyleAttributesEnum.Font);

				// update static m_Format to contain correct
				// metrics for the current cell
				UpdateStringFormat(s, str, g, f);

				RotationEnum r = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
				// With 90 or 270 rotation the text runs along the other axis. The bound is swapped
				// before measuring and the result is swapped back, so retv stays in unrotated cell
				// coordinates.
				if (r == RotationEnum.Rotate90 || r == RotationEnum.Rotate270)
				{
					switch (r)
					{
						case RotationEnum.Rotate90:
						case RotationEnum.Rotate270:
							// swap height & width
                            {
							    float tmp = sz.Height;
							    sz.Height = sz.Width;
							    sz.Width = tmp;
                            }
							break;
					}

					sz = g.MeasureString(str, f, sz, m_Format);

					switch (r)
					{
						case RotationEnum.Rotate90:
						case RotationEnum.Rotate270:
							// swap height & width
                            {
							    float tmp = sz.Height;
							    sz.Height = sz.Width;
							    sz.Width = tmp;
                            }
							break;
					}
				}
				else
				{
					sz = g.MeasureString(str, f, sz, m_Format);
				}

				// get ceilings, otherwise there's a slight chance
				// that it slips by one pixel
				sz.Width = (float)Math.Ceiling(sz.Width);
				sz.Height = (float)Math.Ceiling(sz.Height);

				// add into size
				retv.Width += sz.Width;
				retv.Height += sz.Height;
			}
			else
				sz = SizeF.Empty;

			// take image into account
			if (img != null)
			{
				AlignImageEnum align = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
				int spacing = (int)s.GetAttribute(StyleAttributesEnum.Spacing);
				// A side image adds its width plus spacing, but adds height only where it is
				// taller than the text. Example: text 40x12, image 16x16, spacing 2 gives +18
				// width and +4 height. Center, Stretch, Tile and Hide add nothing.
				if (align == AlignImageEnum.Left || align == AlignImageEnum.Right)
				{
					retv.Width += img.Width + spacing;
					if (img.Height > sz.Height)
						retv.Height += img.Height - sz.Height;
				}
				else if (align == AlignImageEnum.Top || align == AlignImageEnum.Bottom)
				{
					retv.Height += img.Height + spacing;
					if (img.Width > sz.Width)
						retv.Width += img.Width - sz.Width;
				}
				else if (align == AlignImageEnum.Scale)
				{
					if (img.Width > sz.Width)
						retv.Width += img.Width - sz.Width;
					if (img.Height > sz.Height)
						retv.Height += img.Height - sz.Height;
				}
			}

			return retv;
		}
		/// <summary>
		/// Gets the width of content portion (the exclusion of border and padding)
		/// using the specified style, graphics, height, text and image.
		/// </summary>
		///	<param name="s">Style used to calculate content width.</param>
		///	<param name="g">Graphics object used to calculate content width.</param>
		///	<param name="height">Height used to calculate content width.</param>
		///	<param name="str">Text used to calculate content width.</param>
		///	<param name="img">Image used to calculate content width.</param>
		/// <returns>width of content portion.</returns>
		public virtual int GetContentWidth(Style s, Graphics g, int height, string str, System.Drawing.Image img)
		{
			return (int)GetContentSize(s, g, new SizeF(-1, height), str, img).Width;
		}

		/// <summary>
		/// Gets the width (including border and padding)
		/// using the specified style, graphics, text and image.
		/// </summary>
		///	<param name="s">Style used to calculate content width.</param>
		///	<param name="g">Graphics object used to calculate content width.</param>
		///	<param name="str">Text used to calculate content width.</param>
		///	<param name="img">Image used to calculate content width.</param>
		/// <returns>width.</returns>
		public virtual int GetContentWidth(Style s, Graphics g, string str, System.Drawing.Image img)
		{
			return (int)GetContentSize(s, g, new SizeF(-1, -1), str, img).Width;
		}
		/// <summary>
		/// Gets the width (including border and padding)
		/// using the specified style, graphics, height, text and image.
		/// </summary>
		///	<param name="s">Style used to calculate content width.</param>
		///	<param name="g">Graphics object used to calculate content width.</param>
		///	<param name="height">Height used to calculate content width.</param>
		///	<param name="str">Text used to calculate content width.</param>
		///	<param name="img">Image used to calculate content width.</param>
		/// <returns>width.</returns>
		public virtual int GetWidth(Style s, Graphics g, int height, string str, System.Drawing.Image img)
		{
			int width = GetContentWidth(s, g, height, str, img);
			Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			if (b.BorderStyle != BorderStyleEnum.None)
			{
				Margins insets = b.GetInsets();
				// The corner radius adds at most the content width. GetHeight caps it at half the
				// height, and GetSize adds twice the radius to the width without a cap.
				int dw = Math.Min(b.GetMaxRadius(), width);
				width += insets.Left + insets.Right + dw;
			}
			return width;
		}
		/// <summary>
		/// Gets the width (including border and padding)
		/// using the specified style, graphics, text and image.
		/// </summary>
		///	<param name="s">Style used to calculate content width.</param>
		///	<param name="g">Graphics object used to calculate content width.</param>
		///	<param name="str">Text used to calculate content width.</param>
		///	<param name="img">Image used to calculate content width.</param>
		/// <returns>width.</returns>
		public virtual int GetWidth(Style s, Graphics g, string str, System.Drawing.Image img)
		{
			return GetWidth(s, g, -1, str, img);
		}
		/// <summary>
		/// Gets the height of content portion (the exclusion of border and padding)
		/// using the specified style, graphics, bounding width, text and image.
		/// </summary>
		///	<param name="s">Style used to calculate content width.</param>
		///	<param name="g">Graphics object used to calculate content width.</param>
		///	<param name="wid">Width used to calculate content width.</param>
		///	<param name="str">Text used to calculate content width.</param>
		///	<param name="img">Image used to calculate content width.</param>
		/// <returns>height of content portion.</returns>
		public virtual int GetContentHeight(Style s, Graphics g, int wid, string str, System.Drawing.Image img)
		{
			return (int)GetContentSize(s, g, new SizeF(wid, -1), str, img).Height;
		}
		/// <summary>
		/// Gets the height (including border and padding)
		/// using the specified style, graphics, bounding width, text and image.
		/// </summary>
		///	<param name="s">Style used to calculate content width.</param>
		///	<param name="g">Graphics object used to calculate content width.</param>
		///	<param name="wid">Width used to calculate content width.</param>
		///	<param name="str">Text used to calculate content width.</param>
		///	<param name="img">Image used to calculate content width.</param>
		/// <returns>height.</returns>
		public virtual int GetHeight(Style s, Graphics g, int wid, string str, System.Drawing.Image img)
		{
			int height = GetContentHeight(s, g, wid, str, img);
			Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			if (b.BorderStyle != BorderStyleEnum.None)
			{
				Margins insets = b.GetInsets();
				int dw = Math.Min(b.GetMaxRadius(), height/2);
				height += insets.Top + insets.Bottom + dw;
			}
			return height;
		}
		/// <summary>
		/// Gets the size (including border and padding)
		/// using the specified style, graphics, bounding rectangle, text and image.
		/// </summary>
		///	<param name="s">Style used to calculate content width.</param>
		///	<param name="g">Graphics object used to calculate content width.</param>
		///	<param name="sz">Bounding rectangle used to calculate content size.</param>
		///	<param name="str">Text used to calculate content width.</param>
		///	<param name="img">Image used to calculate content width.</param>
		/// <returns>size.</returns>
		public virtual SizeF GetSize(Style s, Graphics g, SizeF sz, string str,System.Drawing.Image img)
		{
			SizeF retv = GetContentSize(s, g, sz, str, img);
			Border b = (Border)s.GetAttribute(StyleAttributesEnum.Border);
			if (b.BorderStyle != BorderStyleEnum.None)
			{
				Margins insets = b.GetInsets();
				int dw = b.GetMaxRadius();
				retv.Width += insets.Left + insets.Right + dw*2;
				retv.Height += insets.Top + insets.Bottom + dw;
			}
			return retv;
		}

		/// <summary>
		/// Renders the content portion (the exclusion of border and padding)
		/// using the specified style, graphics, rectangle, text and image.
		/// </summary>
		///	<param name="s">Style used to render content.</param>
		///	<param name="g">Graphics object used to render content.</param>
		///	<param name="r">Rectangle used to render content.</param>
		///	<param name="str">Text used to render content.</param>
		///	<param name="img">Image used to render content.</param>
		public virtual void RenderContent(Style s, Graphics g, Rectangle r, string str, System.Drawing.Image img)
		{
			// don't try to draw smaller than 1x1
			if (r.Width <= 0 || r.Height <= 0)
				return;

			// check there is something to draw
			bool hasImage = img != null;
			bool hasString = str != null && str.Length > 0;
			if (!hasImage && !hasString)
				return;

			// render image
			if (hasImage)
				RenderImage(s, g, r, img);

			// reduce rectangle if image is left/right/top/bottom
			if (hasImage)
				if (hasString)
					r = GetTextRectangle(s, r, img);

			// render string
			if (hasString)
				RenderString(s, g, r, str);
		}
		/// <summary>
		/// Renders the image portion of content
		/// using the specified style, graphics, rectangle and image.
		/// </summary>
		///	<param name="s">Style used to render image.</param>
		///	<param name="g">Graphics object used to render image.</param>
		///	<param name="r">Rectangle used to render image.</param>
		///	<param name="img">Image used to render image.</param>
		public virtual void RenderImage(Style s, Graphics g, Rectangle r, System.Drawing.Image img)
		{
			AlignImageEnum	align = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
			switch (align)
			{
				case AlignImageEnum.Stretch:
					g.DrawImage(img, r);
					break;

				case AlignImageEnum.Tile:
					// Tiling starts from the Graphics origin, not from r.
					TextureBrush tb = new TextureBrush(img);
					g.FillRectangle(tb, r);
					break;

				default:
					Rectangle itmp = GetImageRectangle(s, r, img);

					if (itmp.Width > 0 && itmp.Height > 0)
					{
						if (align == AlignImageEnum.Scale)
							g.DrawImage(img, itmp);
						else
						{
							// The image is drawn through a pixel source rect of its own size, so
							// it keeps its pixel dimensions whatever its resolution setting is.
							Rectangle irc = new Rectangle(0, 0, itmp.Width, itmp.Height);
							g.DrawImage(img, itmp, irc, System.Drawing.GraphicsUnit.Pixel);
						}
					}
					break;

				case AlignImageEnum.Hide:
					break;
			}

		}

		/// <summary>
		/// Renders the text portion of content
		/// using the specified style, graphics, rectangle and text.
		/// </summary>
		///	<param name="s">Style used to render text.</param>
		///	<param name="g">Graphics object used to render text.</param>
		///	<param name="r">Rectangle used to render text.</param>
		///	<param name="str">Text used to render text.</param>
		public virtual void RenderString(Style s, Graphics g, Rectangle r, string str)
		{
			// don't try to draw smaller than 1x1 or nothing
			if (str.Length == 0 || r.Width <= 0 || r.Height <= 0)
				return;

			Font f = (Font)s.GetAttribute(StyleAttributesEnum.Font);
			Brush b = (Brush)s.GetAttribute(StyleAttributesEnum.ForeColor);

			// update static m_Format to contain correct
			// metrics for the current cell
			UpdateStringFormat(s, str, g, f);

			RotationEnum r1 = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
			if (r1 != RotationEnum.Rotate0)
			{
				// The saved state is restored after drawing, so the rotation does not leak to
				// later drawing on g.
				GraphicsState gs = g.Save();

				Matrix m = (Matrix)g.Transform.Clone();
				RectangleF nr = (RectangleF)r;
				PointF center = new PointF(r.X + 0.5f * r.Width, r.Y + 0.5f * r.Height);
				float angle = 0;
				switch (r1)
				{
					case RotationEnum.Rotate90:
						angle = 90f;
						// For 90/270 the layout rect swaps width and height about the centre, so
						// the text wraps along the rotated length. For r = (0,0,20,100): centre
						// (10,50), nr = (-40,40,100,20).
						nr.Width = r.Height;
						nr.X = center.X - nr.Width / 2;
						nr.Height = r.Width;
						nr.Y = center.Y - nr.Height / 2;
						break;

					case RotationEnum.Rotate180:
						angle = 180f;
						break;

					case RotationEnum.Rotate270:
						angle = 270f;
						nr.Width = r.Height;
						nr.X = center.X - nr.Width / 2;
						nr.Height = r.Width;
						nr.Y = center.Y - nr.Height / 2;
						break;
				}
				m.RotateAt(angle, center);
				g.Transform = m;
				g.DrawString(str, f, b, nr, m_Format);
				m.Dispose();
				g.Restore(gs);
			}
			else
			{
				g.DrawString(str, f, b, r, m_Format);
			}
		}

		/// <summary>
		/// Creates a unique style name.
		/// </summary>
		///    <returns>a unique style name.</returns>
		protected virtual string CreateUniqueName()
		{
			int i = 0;
			string name = null;
			// Tries Style1, Style2, ... and returns the first name not in use, so a gap left by a
			// removal is reused.
			do
			{
				i++;
				name = "Style" + i.ToString();
			}
			while (HasStyle(name));
			return name;
		}
		/// <summary>
		/// Gets the image rectangle given the specified style, rectangle and image.
		/// </summary>
		///	<param name="s">Style used to determine image rect.</param>
		///	<param name="r">Rectangle used to determine image rect.</param>
		///	<param name="img">Image used to determine image rect.</param>
		///	<returns>image rectangle.</returns>
		protected virtual Rectangle GetImageRectangle(Style s, Rectangle r, System.Drawing.Image img)
		{
			AlignImageEnum align = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
			switch (align)
			{
				case AlignImageEnum.Hide:
				case AlignImageEnum.Stretch:
				case AlignImageEnum.Tile:
					// These alignments use the whole content rect, so no size or offset is
					// computed.
					return r;
			}
			Rectangle itmp = r;

			itmp.Width = img.Size.Width;
			itmp.Height = img.Size.Height;

			// dx and dy go negative when the image is larger than the rect. DivideByTwo truncates
			// toward zero, so -5 becomes -2 and the image hangs over both edges.
			int dy = r.Height - itmp.Height;
			int dx = r.Width - itmp.Width;
			switch (align)
			{
				case AlignImageEnum.Left:
					itmp.Offset(0, DivideByTwo(dy));
					break;
				case AlignImageEnum.Top:
					itmp.Offset(DivideByTwo(dx), 0);
					break;
				case AlignImageEnum.Right:
					itmp.Offset(dx, DivideByTwo(dy));
					break;
				case AlignImageEnum.Bottom:
					itmp.Offset(DivideByTwo(dx), dy);
					break;
				case AlignImageEnum.Center:
					itmp.Offset(DivideByTwo(dx), DivideByTwo(dy));
					break;
				case AlignImageEnum.Scale:
					itmp.Width = r.Width;
					itmp.Height = r.Height;
					// Comparing cross products keeps the image aspect ratio without floating
					// point. For r 100x50 and image 40x40: 4000 > 2000, so the width becomes
					// 50*40/40 = 50 and the image is centred with dx = 50, an offset of 25. The
					// image width and height must be non-zero here.
					if (itmp.Width * img.Size.Height > itmp.Height * img.Size.Width)
					{
						itmp.Width = Divide((itmp.Height * img.Size.Width), img.Size.Height);
					}
					else
					{
						itmp.Height = Divide((itmp.Width * img.Size.Height), img.Size.Width);
					}
					dy = r.Height - itmp.Height;
					dx = r.Width - itmp.Width;
					itmp.Offset(DivideByTwo(dx), DivideByTwo(dy));
					break;
			}
			return itmp;

		}
		/// <summary>
		/// Gets the text rectangle given the specified style, rectangle and image.
		/// </summary>
		///	<param name="s">Style used to determine text rect.</param>
		///	<param name="r">Rectangle used to determine text rect.</param>
		///	<param name="img">Image used to determine text rect.</param>
		///	<returns>text rectangle.</returns>
		protected virtual Rectangle GetTextRectangle(Style s, Rectangle r, System.Drawing.Image img)
		{
			AlignImageEnum align = (AlignImageEnum)s.GetAttribute(StyleAttributesEnum.AlignImage);
			if (align == AlignImageEnum.Stretch || align == AlignImageEnum.Tile)
				return r;
			int spacing = (int)s.GetAttribute(StyleAttributesEnum.Spacing);
            int widthSp = img.Width + spacing;
            int heightSp = img.Height + spacing;
			// Right and Bottom only shrink the rect. Center, Scale and Hide leave it unchanged, so
			// text overlaps the image. The width or height may go negative, and RenderString then
			// draws nothing.
			switch (align)
			{
				case AlignImageEnum.Left:
					r.X += widthSp;
					r.Width -= widthSp;
					break;
				case AlignImageEnum.Top:
					r.Y += heightSp;
					r.Height -= heightSp;
					break;
				case AlignImageEnum.Right:
					r.Width -= widthSp;
					break;
				case AlignImageEnum.Bottom:
					r.Height -= heightSp;
					break;
			}
			return r;
		}
		/// <summary>
		/// Mirrors alignment setting.
		/// </summary>
		///	<param name="alignment">a setting.</param>
		///	<returns>mirrored setting.</returns>
		StringAlignment MirrorAlignment(StringAlignment alignment)
		{
			if (alignment == StringAlignment.Near)
				alignment = StringAlignment.Far;
			else if (alignment == StringAlignment.Far)
				alignment = StringAlignment.Near;
			return alignment;
		}
		/// <summary>
		/// Updates the static StringFormat object given the style, graphics and rect.
		/// </summary>
		///	<param name="s">Style used to update the object.</param>
		///	<param name="str">Text used to update the object.</param>
		///	<param name="g">Graphics used to update the object.</param>
		///	<param name="f">Font used to update the object.</param>
		protected virtual void UpdateStringFormat(Style s, string str, Graphics g, Font f)
		{
			// update static m_Format to contain correct
			// metrics for the current cell
			m_Format.Trimming = (StringTrimming)s.GetAttribute(StyleAttributesEnum.Trimming);

			// clear format flags
			m_Format.FormatFlags = 0;
			if ((bool)s.GetAttribute(StyleAttributesEnum.Wrap))
			{
				m_Format.FormatFlags &= ~StringFormatFlags.NoWrap;
			}
			else
			{
				m_Format.FormatFlags |= StringFormatFlags.NoWrap;
			}

			// align the content
			AlignHorzEnum halign = (AlignHorzEnum)s.GetAttribute(StyleAttributesEnum.AlignHorz);
			AlignVertEnum valign = (AlignVertEnum)s.GetAttribute(StyleAttributesEnum.AlignVert);
			RotationEnum rotate = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
			switch (rotate)
			{
				case RotationEnum.Rotate0:
				case RotationEnum.Rotate180:

					switch (halign)
					{
						case AlignHorzEnum.Near:
							m_Format.Alignment = StringAlignment.Near;
							break;
						case AlignHorzEnum.Far:
							m_Format.Alignment = StringAlignment.Far;
							break;
						case AlignHorzEnum.Center:
							m_Format.Alignment = StringAlignment.Center;
							break;
						// Justify has no StringFormat counterpart and is drawn as Near, or as Far
						// for 90/270.
						case AlignHorzEnum.Justify:
							m_Format.Alignment = StringAlignment.Near;
							break;
						case AlignHorzEnum.General:
							m_Format.Alignment = GetGeneralAlignment(s, str);
							break;
					}

					switch (valign)
					{
						case AlignVertEnum.Top:
							m_Format.LineAlignment = StringAlignment.Near;
							break;
						case AlignVertEnum.Center:
							m_Format.LineAlignment = StringAlignment.Center;
							break;
						case AlignVertEnum.Bottom:
							m_Format.LineAlignment = StringAlignment.Far;
							break;
					}
					break;

				// In the rotated frame the cell's horizontal axis becomes the line axis, with Near
				// and Far swapped, and the vertical alignment becomes the string alignment.
				case RotationEnum.Rotate90:
				case RotationEnum.Rotate270:

					switch (halign)
					{
						case AlignHorzEnum.Near:
							m_Format.LineAlignment = StringAlignment.Far;
							break;
						case AlignHorzEnum.Far:
							m_Format.LineAlignment = StringAlignment.Near;
							break;
						case AlignHorzEnum.Center:
							m_Format.LineAlignment = StringAlignment.Center;
							break;
						case AlignHorzEnum.Justify:
							m_Format.LineAlignment = StringAlignment.Far;
							break;
						case AlignHorzEnum.General:
							m_Format.LineAlignment = GetGeneralAlignment(s, str);
							break;
					}

					switch (valign)
					{
						case AlignVertEnum.Top:
							m_Format.Alignment = StringAlignment.Near;
							break;
						case AlignVertEnum.Center:
							m_Format.Alignment = StringAlignment.Center;
							break;
						case AlignVertEnum.Bottom:
							m_Format.Alignment = StringAlignment.Far;
							break;
					}
					break;
			}
			// At 180 and 270 degrees the text runs backwards, so both alignments are mirrored to
			// keep Near at the cell's top-left.
			if (rotate == RotationEnum.Rotate180 || rotate == RotationEnum.Rotate270)
			{
				m_Format.Alignment = MirrorAlignment(m_Format.Alignment);
				m_Format.LineAlignment = MirrorAlignment(m_Format.LineAlignment);
			}

			// tab stops every eight spaces
			SizeF szTab = g.MeasureString(" ", f);
			// One tab stop of eight space widths; it repeats across the line.
			m_Format.SetTabStops(0f, new float[] {8*szTab.Width});
		}

		/// <summary>
		/// Gets the alignment for a value.
		/// </summary>
		///	<param name="value">value.</param>
		///	<returns>alignment.</returns>
		internal StringAlignment GetNumericAlignment(string value)
		{
			double b;
			// Any text that parses as a number in the current culture aligns Far. This includes
			// "(1,234.5)", "-3e5" and currency strings. A null or empty string does not parse, so
			// it aligns Near.
			return double.TryParse(value
				, NumberStyles.Integer | NumberStyles.AllowDecimalPoint | NumberStyles.AllowThousands | NumberStyles.AllowLeadingWhite | NumberStyles.AllowTrailingWhite
							 | NumberStyles.AllowLeadingSign | NumberStyles.AllowTrailingSign | NumberStyles.AllowParentheses
							 | NumberStyles.AllowExponent | NumberStyles.AllowCurrencySymbol,
				CultureInfo.CurrentCulture, out b)
				? StringAlignment.Far
				: StringAlignment.Near;
		}
		/// <summary>
		/// Gets the general alignment for the specified string.
		/// </summary>
		///	<param name="s">String used to determine the general alignment.</param>
		///	<returns>align horz.</returns>
		protected virtual StringAlignment GetGeneralAlignment(string s)
		{
			return GetNumericAlignment(s);
		}
		/// <summary>
		/// Gets the general alignment as if right aligned.
		/// </summary>
		///	<param name="s">Used to determine the general alignment.</param>
		///	<param name="str">String used to determine the general alignment.</param>
		///	<returns>align horz.</returns>
		protected virtual StringAlignment GetGeneralAlignment(Style s, string str)
		{
			StringAlignment sa = GetNumericAlignment(str);
			RotationEnum r = (RotationEnum)s.GetAttribute(StyleAttributesEnum.Rotation);
			// At 90/270, Alignment and LineAlignment swap roles and Near maps to Far. Mirroring
			// here makes numbers end up on the same side of the cell as in unrotated text.
			if (r == RotationEnum.Rotate90 || r == RotationEnum.Rotate270)
			{
				sa = MirrorAlignment(sa);
			}
			return sa;
		}

		/// <summary>
		/// Gets the inner rectangle after the given margin was subtracted.
		/// </summary>
		///	<param name="r">Rectangle used to determine inner rectangle.</param>
		///	<param name="m">Margin used to determine inner rectangle.</param>
		///	<returns>inner rectangle.</returns>
		public static Rectangle InnerRect(Rectangle r, Margins m)
		{
			// Nothing is clamped. For a 10x10 rect with left and right margins of 8 each, the
			// width becomes -6, and the drawing methods skip such rects.
			r.X += m.Left;
			r.Y += m.Top;
			r.Width -= (m.Left + m.Right);
			r.Height -= (m.Top + m.Bottom);
			return r;
		}
		#endregion

		#region ** console
		/// <summary>
		/// Dumps the base style and custom Style objects to the console for debugging purpose.
		/// </summary>
		public void Dump()
		{
			Console.WriteLine("=============================================");
			Console.WriteLine("Style Context with {0} styles", m_Styles.Count);
			Console.WriteLine("=============================================");
			GetBaseStyle().Dump();
			Console.WriteLine("=============================================");
			foreach (Style s in GetStyles())
			{
				s.Dump();
			}
			Console.WriteLine("=============================================\n\n");
		}
		#endregion
		#endregion
	}
}
