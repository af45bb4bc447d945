/*
 * Holds a base rectangle for chart elements. It stores a current location and size, plus default
 * location and size in which -1 means automatic, along with a compass side, margins and a style.
 * AutoPosition turns the defaults into an actual rectangle inside a given area: the style measures
 * text for automatic dimensions, and the compass chooses the side. AdjustContainingRect can then
 * remove the space taken from the remaining area. Public setters and style changes go through
 * NotifyChanges, which raises RectChanged, marks a baseChart owner dirty and invalidates the
 * owner, unless m_ignoreChanges is set.
 */
using System;
using System.Xml;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using C1.Util.Styles;
using C1.Util.Localization;

namespace C1.Win.C1ChartBase
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class baseChartRect : iChartRect
	{
		#region Members

		protected internal string m_text;
		protected internal Point m_location;
		/// <summary>
		/// A negative component means the value is computed by AutoPosition. Non-negative values
		/// are used as given.
		/// </summary>
		protected internal Point m_locationDefault;
		protected internal Size m_size;
		protected internal Size m_sizeDefault;
		protected internal bool m_visible;
		protected internal baseChartStyle m_ChartStyle;
		protected internal iChartRect m_owner;
		/// <summary>
		/// Upper limit in pixels for the automatic margin; m_rectMarginPercent is the share of the
		/// smaller side used below that limit.
		/// </summary>
		protected internal int m_rectMargin;
		protected internal int m_rectMarginPercent;
		protected internal CompassEnum m_compass;
		protected internal bool m_sizeWithBorders;
		/// <summary>
		/// When true, NotifyChanges and OnRectChanged do nothing: no event, no dirty flag and no
		/// invalidation.
		/// </summary>
		protected internal bool m_ignoreChanges;
		internal baseChartMargin m_margin;
		/// <summary>
		/// Returned by getRegionCode for a hit. It stays 0 unless a derived class sets it.
		/// </summary>
		internal int m_regionCode;

		#endregion

		internal baseChartRect()
			: this(null, null)
		{
		}

		public baseChartRect(baseChartStyle c1Style)
			: this(c1Style, null)
		{
		}

		public baseChartRect(baseChartStyle c1Style, iChartRect ctrl)
		{
			m_text = "";
			m_locationDefault = new Point(-1, -1);
			m_sizeDefault = new Size(-1, -1);
			m_rectMargin = 5;
			m_rectMarginPercent = 2;
			m_sizeWithBorders = true;
			m_margin = new baseChartMargin(this);
			m_owner = ctrl;
			if (c1Style != null)
			{
				m_ChartStyle = c1Style;
				// The rect listens to its style, so any style change ends in NotifyChanges.
				m_ChartStyle.StyleChanged += OnStyleChanged;
			}
		}

		/// <summary>
		/// Copies the text, the defaults, the visibility, the compass and the margins. The current
		/// location and size, the style and the owner are left unchanged, so the next AutoPosition
		/// recomputes the bounds.
		/// </summary>
		internal void fromOther(baseChartRect other)
		{
			if (other == null)
				return;
			m_text = other.Text;
			m_locationDefault = other.m_locationDefault;
			m_sizeDefault = other.m_sizeDefault;
			m_visible = other.m_visible;
			m_compass = other.m_compass;
			m_margin.fromOther(other.m_margin);
		}

		internal void setOwner(iChartRect owner)
		{
			m_owner = owner;
		}

		internal int intDiv(int num, int dvr)
		{
			return AxisMath.Divide(num, dvr);
		}

		internal int half(int num)
		{
			return AxisMath.Halve(num);
		}

		internal int asInt(float fval)
		{
			return AxisMath.FloatToInt(fval);
		}

		internal int asInt(double fval)
		{
			return AxisMath.DoubleToInt(fval);
		}

		internal RectangleF asRectF(Rectangle r)
		{
			return new RectangleF((float)r.X, (float)r.Y, (float)r.Width, (float)r.Height);
		}

		internal PointF asPointF(Point p)
		{
			return new PointF((float)p.X, (float)p.Y);
		}

		/// <summary>
		/// Unsubscribes from the old style before subscribing to the new one. Otherwise the old
		/// style would keep raising NotifyChanges for this rect.
		/// </summary>
		internal virtual void setStyle(baseChartStyle c1Style)
		{
			//	cleanup
			if (m_ChartStyle != null)
			{
				m_ChartStyle.StyleChanged -= OnStyleChanged;
				m_ChartStyle = null;
			}
			m_ChartStyle = c1Style;
			m_ChartStyle.StyleChanged += OnStyleChanged;
		}

		internal virtual void replaceContext(baseChartStyle styleInNewContext)
		{
			m_ChartStyle.ReattachToStyle(styleInNewContext.utilStyle());
		}

		#region Event handling

		private baseChartRectEventHandler _RectChanged;
		public event baseChartRectEventHandler RectChanged
		{
			add { _RectChanged += value; }
			remove { _RectChanged -= value; }
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void OnRectChanged(baseChartRectEventArgs e)
		{
			// The event is raised first, then a baseChart owner is flagged dirty and the whole
			// owner is invalidated. Any iChartRect owner is invalidated even when it is not a
			// baseChart.
			if (m_ignoreChanges == false)
			{
				if (_RectChanged != null)
				{
					_RectChanged(this, e);
				}
				if (m_owner != null)
				{
					baseChart o = m_owner as baseChart;
					if (o != null)
						o.IsDirty = true;
					m_owner.Invalidate();
				}
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void NotifyChanges()
		{
			if (m_ignoreChanges == false)
			{
				baseChartRectEventArgs e = new baseChartRectEventArgs(this);
				OnRectChanged(e);
			}
		}
		#endregion

		/// <summary>
		/// Hit test: returns m_regionCode when the point lies inside the current bounds and the
		/// visibility flag is set, otherwise 0. Rectangle.Contains excludes the right and bottom
		/// edges.
		/// </summary>
		internal virtual int getRegionCode(int XCoord, int YCoord)
		{
			int regionCode = 0;
			if (m_visible == true && _rect.Contains(XCoord, YCoord) == true)
				regionCode = m_regionCode;
			return regionCode;
		}

		#region	Internal properties
		internal int _left
		{
			get { return m_location.X; }
			// Moves the left edge while keeping the right edge fixed. Example: X=10, Width=100,
			// then _left=30 gives n=20, X=30 and Width=80, so the right edge stays at 110.
			set
			{
				int n = value - m_location.X;
				m_location.X += n;
				m_size.Width -= n;
			}
		}

		internal int _right
		{
			get { return (m_location.X + m_size.Width); }
			// Only the width changes, so the left edge stays where it is.
			set
			{
				int n = value - (m_location.X + m_size.Width);
				m_size.Width += n;
			}
		}

		internal int _top
		{
			get { return m_location.Y; }
			set
			{
				// Moves the top edge and keeps the bottom edge fixed, like _left.
				int n = value - m_location.Y;
				m_location.Y += n;
				m_size.Height -= n;
			}
		}

		internal int _bottom
		{
			get { return (m_location.Y + m_size.Height); }
			set
			{
				int n = value - (m_location.Y + m_size.Height);
				m_size.Height += n;
			}
		}

		internal int _x
		{
			get { return m_location.X; }
			set { m_location.X = value; }
		}

		internal int _y
		{
			get { return m_location.Y; }
			set { m_location.Y = value; }
		}

		internal int _width
		{
			get { return m_size.Width; }
			set { m_size.Width = value; }
		}

		internal int _height
		{
			get { return m_size.Height; }
			set { m_size.Height = value; }
		}

		internal int _centerX
		{
			// Uses a right shift to halve the width, which rounds toward negative infinity for odd
			// or negative widths.
			get { return m_location.X + (m_size.Width >> 1); }
		}

		internal int _centerY
		{
			get { return m_location.Y + (m_size.Height >> 1); }
		}

		internal Rectangle _rect
		{
			get { return new Rectangle(m_location, m_size); }
		}

		internal Rectangle _innerRect
		{
			get { return m_ChartStyle.GetInnermostRect(_rect); }
		}

		/// <summary>
		/// The margin is m_rectMarginPercent percent of the smaller side, using integer division
		/// and capped at m_rectMargin. With the defaults (2 and 5): 200x100 gives 2 * 100 / 100 =
		/// 2, and 400x300 gives 6, which is capped to 5.
		/// </summary>
		internal virtual int _calculateRectMargin(int width, int height)
		{
			int rectMargin = m_rectMarginPercent;
			if (width > height)
				rectMargin *= height;
			else
				rectMargin *= width;
			rectMargin /= 100;

			if (rectMargin > m_rectMargin)
				rectMargin = m_rectMargin;

			return rectMargin;
		}
		#endregion

		#region	Public properties
		[XmlAttribute]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public CompassEnum Compass
		{
			get { return m_compass; }
			set
			{
				m_compass = value;
				NotifyChanges();
			}
		}
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Point Location
		{
			get { return m_location; }
			// The setter stores the changed components only in m_locationDefault and leaves
			// m_location alone. The actual position follows at the next AutoPosition. A component
			// equal to the current position leaves the default untouched, so it may stay -1
			// (automatic).
			set
			{
				//	Only track changes in which actual value is different
				if (value.X != m_location.X)
					m_locationDefault.X = value.X;
				if (value.Y != m_location.Y)
					m_locationDefault.Y = value.Y;
				NotifyChanges();
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Size Size
		{
			get { return m_size; }
			// Works the same way as Location: changed components go to m_sizeDefault, and m_size
			// is recomputed by AutoPosition.
			set
			{
				if (value.Width != m_size.Width)
					m_sizeDefault.Width = value.Width;
				if (value.Height != m_size.Height)
					m_sizeDefault.Height = value.Height;
				NotifyChanges();
			}
		}

		[XmlAttribute]
		[DefaultValue(typeof(System.Drawing.Point), "-1,-1")]
		public Point LocationDefault
		{
			get { return m_locationDefault; }
			set
			{
				m_locationDefault = value;
				NotifyChanges();
			}
		}

		[XmlAttribute]
		[DefaultValue(typeof(System.Drawing.Size), "-1,-1")]
		public Size SizeDefault
		{
			get { return m_sizeDefault; }
			set
			{
				m_sizeDefault = value;
				NotifyChanges();
			}
		}

		[DefaultValue("")]
		[XmlAttribute]
		public string Text
		{
			get { return m_text; }
			set
			{
				if (m_text != value)
				{
					m_text = value;
					NotifyChanges();
				}
			}
		}

		public baseChartStyle Style
		{
			get { return m_ChartStyle; }
		}

		[DefaultValue(false)]
		[XmlAttribute]
		public bool Visible
		{
			// Reports visible only when the flag is set and a style exists, even if m_visible is
			// true.
			get { return (m_visible == true && m_ChartStyle != null); }
			set
			{
				if (m_visible != value)
				{
					m_visible = value;
					NotifyChanges();
				}
			}
		}

		internal baseChartMargin Margins
		{
			get { return m_margin; }
			set
			{
				m_margin = value;
				NotifyChanges();
			}
		}
		#endregion

		/// <summary>
		/// Maps the style's alignment to the side that the text hugs. General horizontal alignment
		/// is first resolved by the style from the text. With rotated text (90 or 270 degrees), the
		/// corner positions go to West or East instead of North or South. Center-Center has no side
		/// and throws.
		/// </summary>
		protected virtual CompassEnum GetTextCompass()
		{
			CompassEnum c = CompassEnum.North;
			AlignHorzEnum hor = m_ChartStyle.HorizontalAlignment;
			AlignVertEnum ver = m_ChartStyle.VerticalAlignment;
			RotationEnum rot = m_ChartStyle.Rotation;

			if (hor == AlignHorzEnum.General)
				hor = m_ChartStyle.GetGeneralAlignment(Text);
			bool vtxt = (rot == RotationEnum.Rotate90 || rot == RotationEnum.Rotate270);
			switch (hor)
			{
				case AlignHorzEnum.Near:
					switch (ver)
					{
						case AlignVertEnum.Top:
							if (vtxt == true)
								c = CompassEnum.West;
							else
								c = CompassEnum.North;
							break;
						case AlignVertEnum.Center:
							c = CompassEnum.West;
							break;
						case AlignVertEnum.Bottom:
							if (vtxt == true)
								c = CompassEnum.West;
							else
								c = CompassEnum.South;
							break;
					}
					break;
				case AlignHorzEnum.Center:
					switch (ver)
					{
						case AlignVertEnum.Top:
							c = CompassEnum.North;
							break;
						case AlignVertEnum.Center:
							throw new Exception(LocalizationStrings.DI("Cannot return CompassEnum value for Center-Center"));
						case AlignVertEnum.Bottom:
							c = CompassEnum.South;
							break;
					}
					break;
				case AlignHorzEnum.Far:
					switch (ver)
					{
						case AlignVertEnum.Top:
							if (vtxt == true)
								c = CompassEnum.East;
							else
								c = CompassEnum.North;
							break;
						case AlignVertEnum.Center:
							c = CompassEnum.East;
							break;
						case AlignVertEnum.Bottom:
							if (vtxt == true)
								c = CompassEnum.East;
							else
								c = CompassEnum.South;
							break;
					}
					break;
			}
			return c;
		}

		protected virtual void OnStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			NotifyChanges();
		}

		protected virtual Size GetContentSize(System.Drawing.Graphics g, Size sz)
		{
			return GetContentSize(g, sz, Text);
		}

		protected virtual Size GetContentSize(System.Drawing.Graphics g, Size rsz, string txt)
		{
			// A fully set SizeDefault is returned without measuring. Otherwise the missing
			// dimensions start from rsz minus the margin of the owner's size, and the style's
			// measurement, with or without borders, replaces the whole size. This path requires
			// m_owner to be set.
			Size rkz = SizeDefault;
			if (rkz.Width <= 0 || rkz.Height <= 0)
			{
				int rectMargin = _calculateRectMargin(m_owner.Size.Width, m_owner.Size.Height);
				if (rkz.Height <= 0)
					rkz.Height = rsz.Height - rectMargin;
				if (rkz.Width <= 0)
					rkz.Width = rsz.Width - rectMargin;
				if (m_sizeWithBorders == true)
					rkz = m_ChartStyle.GetSize(g, rkz, txt, null);
				else
					rkz = m_ChartStyle.GetContentSize(g, rkz, txt, null);
			}
			return rkz;
		}

		protected virtual int GetContentWidth(System.Drawing.Graphics g, int height)
		{
			return GetContentWidth(g, height, Text);
		}

		protected virtual int GetContentWidth(System.Drawing.Graphics g, int height, string txt)
		{
			// Passes width 0, so when the default width is automatic, the measured width comes
			// from the style.
			Size	sz = new Size(0, height);
			sz = GetContentSize(g, sz, txt);
			return sz.Width;
		}

		protected virtual int GetContentHeight(System.Drawing.Graphics g, int width)
		{
			return GetContentHeight(g, width, Text);
		}

		protected virtual int GetContentHeight(System.Drawing.Graphics g, int width, string txt)
		{
			// Passes height 0, mirroring GetContentWidth, so the style measures the height for the
			// given width.
			Size	sz = new Size(width, 0);
			sz = GetContentSize(g, sz, txt);
			return sz.Height;
		}

		protected virtual Rectangle GetContentPosition(System.Drawing.Graphics g, Rectangle r)
		{
			int	w = SizeDefault.Width;
			int	h = SizeDefault.Height;
			int x = LocationDefault.X;
			int y = LocationDefault.Y;
			Size rkz;

			if (w < 0 || h < 0)
			{
				// Measuring happens only if a dimension is automatic. An explicit width or height
				// is kept, even where the measured one differs.
				rkz = GetContentSize(g, r.Size);
				if (w < 0)
					w = rkz.Width;
				if (h < 0)
					h = rkz.Height;
			}

			int rectMargin = _calculateRectMargin(m_owner.Size.Width, m_owner.Size.Height);
			
			if (x < 0 || y < 0)
			{
				//	Vertical-align texts
				if (m_compass == CompassEnum.North || m_compass == CompassEnum.South)
				{
					if (x < 0)
					{
						if (w > r.Width)
							x = r.Left;
						else
							x = r.Left + half(r.Width - w);
					}
					if (y < 0)
					{
						y = rectMargin;
						if (m_compass == CompassEnum.South)
						{
							y = r.Bottom - y - h;
							// If the rect does not fit, it is pinned to the top and its height
							// clipped to r.
							if (y < r.Top)
							{
								y = r.Top;
								if (h > r.Height)
									h = r.Height;
							}
						}
						else
							y += r.Top;
					}
				}
				else
				{	//	Horizontal-align texts
					// East or West: the rect sits the margin away from the left or right edge and
					// is centred vertically. Example: Top=0, Bottom=100 and h=20 give y = (0 + 100
					// - 20) / 2 = 40.
					if (x < 0)
					{
						if (w > r.Width)
							x = r.Left;
						else
						{
							x = rectMargin;
							if (m_compass == CompassEnum.East)
							{
								x = r.Right - x - w;
								if (x < r.Left)
								{
									x = r.Left;
									if (w > r.Width)
										w = r.Width;
								}
							}
							else
								x += r.Left;
						}
					}
					if (y < 0)
					{
						// If the content is taller than r, y would fall above r.Top, so it is
						// clamped to r.Top.
						y = half(r.Top + r.Bottom - h);
						if (y < r.Top)
							y = r.Top;
					}
				}
			}
			return new Rectangle(x, y, w, h);
		}

		#region	Position and Draw methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void AutoPosition(System.Drawing.Graphics g, Rectangle r)
		{
			// Only negative default components are computed here. The result is written straight
			// into the fields, so no change notification is raised.
			r = GetContentPosition(g, r);
			m_location.X = r.X;
			m_location.Y = r.Y;
			m_size.Width = r.Width;
			m_size.Height = r.Height;
		}

		/// <summary>
		/// Marks a baseChart owner dirty before invalidating the given area. Without an owner, this
		/// does nothing.
		/// </summary>
		public virtual void Invalidate(Rectangle r)
		{
			if (m_owner != null)
			{
				baseChart o = m_owner as baseChart;
				if (o != null)
					o.IsDirty = true;
				m_owner.Invalidate(r);
			}
		}

		public virtual void Invalidate()
		{
			Rectangle r = new Rectangle(m_location, m_size);
			Invalidate(r);
		}

		internal virtual void ApplyMargins(ref Rectangle r, int rectMargin)
		{
			// Each margin is capped at half the dimension, so a small rectangle is not inverted.
			// The element's own margins are then merged in. Example: 100x50 with margin 5, if the
			// merge keeps 5 on each side, becomes X+5 and Width 91, because left plus right minus
			// 1 is subtracted.
			int	vm = rectMargin;
			int	hm = rectMargin;
			if (r.Width < (2 * vm))
				vm = half(r.Width);
			if (r.Height < (2 * hm))
				hm = half(r.Height);
			baseChartMargin margin = new baseChartMargin(hm, vm, hm, vm);
			margin.Merge(m_margin);
			r.X += margin.Left;
			r.Width -= margin.Left + margin.Right - 1;
			r.Y += margin.Top;
			r.Height -= margin.Top + margin.Bottom - 1;
		}

		protected virtual void ApplyMargins(ref Rectangle r)
		{
			// The margin is computed from this rect's own current size, not from the owner's size.
			ApplyMargins(ref r, _calculateRectMargin(_width, _height));
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void AdjustContainingRect(ref Rectangle cr, Point location, Size size)
		{
			int	i;
			switch (m_compass)
			{
				case CompassEnum.North:
					// The screen coordinate origin (0,0) is on the top left corner and
					// the y values increase downwards.
					i = location.Y + size.Height - cr.Y;
					// Move the top of the rectangle cr making
					// it less by i.
					cr.Y += i;
					cr.Height -= i;
					break;
				case CompassEnum.South:
					// South and East only cut cr when the rect has a positive height or width.
					// North and West always shift cr by the computed amount.
					if (size.Height > 0)
						cr.Height = location.Y - cr.Y;
					break;
				case CompassEnum.East:
					if (size.Width > 0)
						cr.Width = location.X - cr.X;
					break;
				case CompassEnum.West:
					i = location.X + size.Width - cr.X;
					cr.X += i;
					cr.Width -= i;
					break;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void AdjustContainingRect(ref Rectangle cr)
		{
			AdjustContainingRect(ref cr, Location, Size);
		}

		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public virtual void Draw(System.Drawing.Graphics g, Rectangle r)
		{
			// Draws only when the visibility flag is set, a style exists and the bounds meet the
			// clip rectangle r. DrawContent applies the same test but asks the style for content
			// only.
			if (m_visible == true && m_ChartStyle != null)
			{
				Rectangle	r1 = new Rectangle(m_location, m_size);
				if (r1.IntersectsWith(r) == true)
				{
					m_ChartStyle.Draw(g, r1, m_text, null);
				}
			}
		}

		internal void DrawContent(System.Drawing.Graphics g, Rectangle r)
		{
			if (m_visible == true && m_ChartStyle != null)
			{
				Rectangle	r1 = new Rectangle(m_location, m_size);
				if (r1.IntersectsWith(r) == true)
				{
					m_ChartStyle.DrawContent(g, r1, m_text, null);
				}
			}
		}
		#endregion
	}
}
