using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using C1.Util.Localization;

namespace C1.Util.Styles.Borders {
	/// <summary>Base class that defines borders and compound borders.</summary>
	public class Border : IDisposable {

		/// <summary>The insets that this border specifies.</summary>
		protected internal Margins m_Insets = new Margins(0, 0, 0, 0);
		/// <summary>The brush to fill the border with.</summary>
		protected internal Brush m_Brush = null;
		/// <summary>The border style for quick reference.</summary>
		protected internal BorderStyleEnum m_BorderStyle = BorderStyleEnum.None;
		/// <summary>The thickness for quick reference.</summary>
		protected internal int m_Thickness = 1;

		/// <summary>
		/// True draws each side as a quadrilateral with diagonal ends; false draws four rectangles
		/// that overlap at the corners. Rounded corners are only drawn in the mitered mode.
		/// </summary>
		internal bool IsMitered = true;
		/// <summary>
		/// Radii are raw values; GetClampedRadii limits them to half the smaller side of the
		/// rectangle at drawing time.
		/// </summary>
		internal int RadiusTopLeft = 0;
		internal int RadiusTopRight = 0;
		internal int RadiusBottomRight = 0;
		internal int RadiusBottomLeft = 0;
		/// <summary>
		/// When true, inner arcs keep the full outer radius and are shifted in rather than shrunk,
		/// so a further border drawn inside can line up with them.
		/// </summary>
		internal bool IsNested = false;  //Only used in compound border to communicate with children
		/// <summary>
		/// Empty means no corner gradient is drawn.
		/// </summary>
		internal Color FillColor = Color.Empty;  //Only used in compound border to communicate with children

		private void InitBorder( BorderStyleEnum style, Brush brush, int thickness ) {
			m_BorderStyle = style;
			m_Brush = brush;
			m_Thickness = thickness;
		}

		/// <summary>Releases resources used by Border.</summary>
		virtual public void Dispose() {
			// The brush passed to a constructor is owned by the border and disposed here.
			if ( m_Brush != null ) {
				m_Brush.Dispose();
				m_Brush = null;
			}
		}

		/// <summary>Convenience method to do integer division with operands also ints.</summary>
		/// <param name="num">Numerator.</param>
		/// <param name="dvr">Denominator.</param>
		/// <returns>Integer quotient.</returns>
		public int intDiv( int num, int dvr ) {
			return num / dvr;
		}

		/// <summary>Convenience method to convert a float to an integer result.</summary>
		/// <param name="fval">The float value.</param>
		/// <returns>An integer that is the result of converting the float to an int.</returns>
		public int asInt( float fval ) {
			return (int)fval;
		}

		/// <summary>Convenience method to convert a double to an integer result.</summary>
		/// <param name="fval">The double value.</param>
		/// <returns>An integer that is the result of converting the double to an int.</returns>
		public int asInt( double fval ) {
			return (int)fval;
		}

		/// <summary>Construct an empty border with zero insets.</summary>
		public Border() {}
   
		/// <summary>Construct a solid border with the given brush and thickness.</summary>
		public Border( Brush brush, int thickness ) {
			InitBorder( BorderStyleEnum.Solid, brush, thickness );
			m_Insets = new Margins( thickness, thickness, thickness, thickness );
		}

		/// <summary>Construct a border with the given style, brush and thickness.</summary>
		public Border( BorderStyleEnum bstyle, Brush brush, int thickness ) {
			InitBorder( bstyle, brush, thickness );
			m_Insets = new Margins( thickness, thickness, thickness, thickness );
		}

		/// <summary>Construct a solid border with the given brush and per side insets.</summary>
		public Border( Brush brush, int left, int right, int top, int bottom ) {
			InitBorder( BorderStyleEnum.Solid, brush, 1 );
			m_Insets = new Margins( left, right, top, bottom );
		}

		/// <summary>Construct a solid border with the given color and thickness.</summary>
		public Border( Color color, int thickness ) {
			InitBorder( BorderStyleEnum.Solid, new SolidBrush( color ), thickness );
			m_Insets = new Margins( thickness, thickness, thickness, thickness );
		}

		/// <summary>Construct a border with the given style, color and thickness.</summary>
		public Border( BorderStyleEnum bstyle, Color color, int thickness ) {
			InitBorder( bstyle, new SolidBrush( color ), thickness );
			m_Insets = new Margins( thickness, thickness, thickness, thickness );
		}

		/// <summary>Construct a solid border with the given color and per side insets.</summary>
		public Border( Color color, int left, int right, int top, int bottom ) {
			InitBorder( BorderStyleEnum.Solid, new SolidBrush( color ), 1 );
			m_Insets = new Margins( left, right, top, bottom );
		}

		/// <summary>Returns the border style for this border.</summary>
		/// <value>A BorderStyleEnum that contains the border style.</value>
		public BorderStyleEnum BorderStyle {
			get { return m_BorderStyle; }
		}

		/// <summary>Gets or sets the color of this border.</summary>
		/// <value>The color to set the border to.</value>
		virtual public Color Color {
			get {
				// Gradient and other non-solid brushes, and a null brush, report black.
				if ( m_Brush is SolidBrush ) {
					return ( (SolidBrush)m_Brush ).Color;
				}
				return Color.Black;
			}
			set {
				if ( m_Brush != null ) {
					// The old brush is disposed, so a brush still used elsewhere must not be
					// handed to the border.
					m_Brush.Dispose();
				}
				m_Brush = new SolidBrush( value );
			}
		}

		/// <summary>Gets or sets the thickness of this border.</summary>
		/// <value>The thickness to set the border to.</value>
		virtual public int Thickness {
			get { return m_Thickness; }
			set {
				// Zero and negative values become 1, so after any set the thickness is at least 1.
				if (value <= 0)
					value = 1;
				// A border built with thickness 0 has nothing to scale from, so its insets are
				// reset to the new value on every side; this also keeps the division below off a
				// zero divisor.
				if ( value != m_Thickness && m_Thickness == 0 ) {
					m_Insets = new Margins( value, value, value, value );
					m_Thickness = value;
				}
				else if ( value != m_Thickness ) {
					// Insets scale in proportion to the thickness, with integer truncation. A
					// per-side border built with insets 0,1,0,1 has thickness 1, so setting 3
					// gives 0,3,0,3. An inset of 1 at thickness 2 stays 1 when the thickness is
					// set to 3.
					m_Insets.Left = intDiv( m_Insets.Left * value, m_Thickness );
					m_Insets.Right = intDiv( m_Insets.Right * value, m_Thickness );
					m_Insets.Top = intDiv( m_Insets.Top * value, m_Thickness );
					m_Insets.Bottom = intDiv( m_Insets.Bottom * value, m_Thickness );
					m_Thickness = value;
				}
			}
		}

		/// <summary>Gets the inner rectangle of the input rectangle described by the input styles</summary>
		/// <param name="r">The rectangle to inset to the border.</param>
		/// <returns>A Rectangle that is the inner rectangle where the content can go.</returns>
		public Rectangle InnerRect(Rectangle r) {
			Margins m = this.GetInsets();
			Rectangle recInner = StyleContext.InnerRect(r, m);
			// Rounded corners push the content further in. Horizontally it moves by the larger
			// radius on each side; vertically by half the larger radius of the top or bottom pair.
			// Example: a 100x60 rectangle with only a top-left radius of 10 moves in 10 on the
			// left and 5 at the top, and shrinks 10 in width and 5 in height.
			if (HasRadius) {
				int rad0, rad1, rad2, rad3;
				GetClampedRadii(r, out rad0, out rad1, out rad2, out rad3);
				int rad01 = Math.Max(rad0, rad3);
				int rad12 = Math.Max(rad1, rad2);
				int rad03 = Math.Max(rad0, rad1) / 2;
				int rad23 = Math.Max(rad2, rad3) / 2;
				recInner.X += rad01;
				recInner.Y += rad03;
				recInner.Width -= rad01 + rad12;
				recInner.Height -= rad03 + rad23;
			}
			return recInner;
		}

		/// <summary>Gets the inner rectangle of the input rectangle described by the input styles, but does not figure in the effect that rounded corners have on the inner rectangle.</summary>
		/// <param name="r">The rectangle to inset to the border.</param>
		/// <returns>A Rectangle that is the inner rectangle where the border lies.</returns>
		public Rectangle InnerRectInternal(Rectangle r) {
			Margins m = this.GetInsets();
			return StyleContext.InnerRect(r, m);
		}

		/// <summary>Determines if the border is opaque or transparent
		/// in the sense that the background of the component will bleed
		/// through if the brush of the border does not fill its region.</summary>
		/// <returns>Returns true when the border is determined to be opaque.</returns>
		virtual public bool IsOpaque() {
			return ( m_Brush != null );
		}

		/// <summary>Gets the insets of this border.</summary>
		/// <returns>A Margins that contains the insets.  Do not modify.</returns>
		virtual public Margins GetInsets() {
			// A copy is returned, so callers such as Render may change it freely.
			return (Margins) m_Insets.Clone();
		}
		/// <summary>Renders the border.</summary>
		/// <param name="g">The graphics context to use.</param>
		/// <param name="r">The rectangle to fill with the border.</param>
		virtual public void Render(Graphics g, Rectangle r) {
			// BorderEmpty uses the Empty style: it reserves its insets but paints nothing.
			if ( m_BorderStyle == BorderStyleEnum.Empty ) {
				return;
			}
			if ( this.BorderStyle == BorderStyleEnum.None ) {
				return;
			}

			int rw = r.Width;
			int rh = r.Height;
			// Nothing is drawn without a brush or for an empty rectangle.
			if (m_Brush == null || rw <= 0 || rh <= 0) 
				return;
			Margins insets = GetInsets();
			//The x,y,width and height must indicate a valid nonempty rectangle.
			//In other wordsd the insets should not exceed the size of the rectangle
			//if necessary scale down the insets.
			if( insets.Left > rw ) insets.Left = rw;
			if( insets.Right > rw) insets.Right = rw;
			if( insets.Top > rh ) insets.Top = rh;
			if( insets.Bottom > rh ) insets.Bottom = rh;
			
			// Left and right strips run the full height and top and bottom strips the full width,
			// so corners are painted twice.
			if (!IsMitered) {
				if ( insets.Left > 0 ) {
					g.FillRectangle( m_Brush, r.X, r.Y, insets.Left, r.Height );
				}
				if ( insets.Top > 0 ) {
					g.FillRectangle( m_Brush, r.X, r.Y, r.Width, insets.Top );
				}
				if ( insets.Right > 0 ) {
					g.FillRectangle( m_Brush, r.X + r.Width - insets.Right, r.Y, insets.Right, r.Height );
				}
				if ( insets.Bottom > 0 ) {
					g.FillRectangle( m_Brush, r.X, r.Y + r.Height - insets.Bottom, r.Width, insets.Bottom );
				}
			}
			else {
				if (HasRadius == true) {
					RenderRound(g, r, insets);
				} else {
				// The four points are shared by every side and fully overwritten before each fill.
				Point[] tmpPnts = (Point[])Array.CreateInstance(typeof(Point), 4);
				int drawThickness = 0;
					//Left
				if ( insets.Left > 0 ) {
						drawThickness = insets.Left;
						tmpPnts[0].X = r.Left;
						tmpPnts[0].Y   = r.Top;
						tmpPnts[1].X = tmpPnts[0].X + drawThickness;
						tmpPnts[1].Y = tmpPnts[0].Y;
						if (insets.Top > 0)
							tmpPnts[1].Y += insets.Top;
						else
							tmpPnts[1].Y += drawThickness;
						tmpPnts[2].X = tmpPnts[1].X;
						tmpPnts[2].Y   = r.Bottom;
						if (insets.Bottom > 0)
							tmpPnts[2].Y -= insets.Bottom;
						else
							tmpPnts[2].Y -= drawThickness;
						tmpPnts[3].X = tmpPnts[0].X;
						tmpPnts[3].Y   = r.Bottom;
						g.FillPolygon( m_Brush, tmpPnts );
					}
				//Top
					if ( insets.Top > 0 ) {
						drawThickness = insets.Top;
						tmpPnts[0].X = r.Left;
						tmpPnts[0].Y   = r.Top;
						tmpPnts[1].X = tmpPnts[0].X;
					if (insets.Left > 0)
							tmpPnts[1].X += insets.Left;
						else
							tmpPnts[1].X += drawThickness;
						tmpPnts[1].Y = tmpPnts[0].Y + drawThickness;
						tmpPnts[2].X = r.Right;
						if (insets.Right > 0)
							tmpPnts[2].X -= insets.Right;
						else
							tmpPnts[2].X -= drawThickness;
						tmpPnts[2].Y = tmpPnts[1].Y;
						tmpPnts[3].X = r.Right;
						tmpPnts[3].Y   = tmpPnts[0].Y;
						g.FillPolygon( m_Brush, tmpPnts );
					}
				//Right
					if ( insets.Right > 0 ) {
						drawThickness = insets.Right;
						tmpPnts[0].X = r.Right;
						tmpPnts[0].Y   = r.Top;
						tmpPnts[1].X = tmpPnts[0].X - drawThickness;
						tmpPnts[1].Y = tmpPnts[0].Y;
						if (insets.Top > 0)
							tmpPnts[1].Y += insets.Top;
						else
							tmpPnts[1].Y += drawThickness;
						tmpPnts[2].X = tmpPnts[1].X;
						tmpPnts[2].Y   = r.Bottom;
						if (insets.Bottom > 0)
							tmpPnts[2].Y -= insets.Bottom;
						else
							tmpPnts[2].Y -= drawThickness;
						tmpPnts[3].X = tmpPnts[0].X;
						tmpPnts[3].Y   = r.Bottom;
						g.FillPolygon( m_Brush, tmpPnts );
					}
				//Bottom
					if ( insets.Bottom > 0 ) {
						drawThickness = insets.Bottom;
						tmpPnts[0].X = r.Left;
						tmpPnts[0].Y   = r.Bottom;
						tmpPnts[1].X = tmpPnts[0].X;
						if (insets.Left > 0)
							tmpPnts[1].X += insets.Left;
						else
							tmpPnts[1].X += drawThickness;
						tmpPnts[1].Y = tmpPnts[0].Y - drawThickness;
						tmpPnts[2].X = r.Right;
						if (insets.Right > 0)
							tmpPnts[2].X -= insets.Right;
						else
							tmpPnts[2].X -= drawThickness;
						tmpPnts[2].Y = tmpPnts[1].Y;
						tmpPnts[3].X = r.Right;
						tmpPnts[3].Y   = tmpPnts[0].Y;
						g.FillPolygon( m_Brush, tmpPnts );
					}
				}  //end of sharp corners part
			}
			return;
		}

		/// <summary>
		/// Builds an outer and an inner outline and fills between them. The left half (bottom-left
		/// and top-left corners) is added only when there is a left inset. The right half
		/// (top-right and bottom-right corners) is added only when there is a right inset.
		/// </summary>
		private void RenderRound(Graphics graph, Rectangle rect, Margins insets) {
			int drawThickness = 0;
			int drawThicknessOrt = 0;
			int rad0, rad1, rad2, rad3;
			GetClampedRadii(rect, out rad0, out rad1, out rad2, out rad3);
			GraphicsPath gpOuter = new GraphicsPath();
			GraphicsPath gpInner = new GraphicsPath();
			int bH;
			float startAngle;
			float sweptAngle;
			int bW;
			int bH2;
			if (insets.Left > 0) {
				drawThickness = insets.Left;
				// Horizontal and vertical insets meeting at this corner; a zero one takes the
				// other's value.
				drawThicknessOrt = insets.Bottom;
				if (drawThickness == 0)
					drawThickness = drawThicknessOrt;
				if (drawThicknessOrt == 0)
					drawThicknessOrt = drawThickness;
				bH = rad3 * 2;
				startAngle = 90;
				sweptAngle = 90;
				// When only one of left and right has an inset, as in the two halves of a bevel,
				// this corner arc covers 134° to 180° instead of 90° to 180°. That ends one degree
				// past the corner's diagonal, so the two halves meet there with a small overlap.
				if (insets.Right == 0) {
					startAngle = 134;
					sweptAngle = 46;
				}
				// With a zero radius, a zero-length line adds just the corner point, so the
				// outline turns at a square corner.
				if (bH > 0)
					gpOuter.AddArc(rect.Left, rect.Bottom - bH, bH, bH, startAngle, sweptAngle);
				else
					gpOuter.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Bottom);
				if (IsNested) {
					// Nested: the inner arc keeps the outer size and is moved in by the insets, so
					// it matches the outer arcs of the border drawn inside it.
					if (bH > 0)
						gpInner.AddArc(rect.Left + drawThickness, rect.Bottom - bH - drawThicknessOrt, bH, bH, startAngle, sweptAngle);
					else
						gpInner.AddLine(rect.Left + drawThickness, rect.Bottom - drawThicknessOrt, rect.Left + drawThickness, rect.Bottom - drawThicknessOrt);
					}
					else {
						// Not nested: the inner arc is smaller by twice the insets, so it stays
						// concentric. Example: radius 10, left 2 and bottom 3 give an outer arc
						// box of 20x20 and an inner one of 16x14, moved in by 2 and 3. When the
						// insets reach the radius, the inner corner is square.
						bW = bH - 2 * drawThickness;
					bH2 = bH - 2 * drawThicknessOrt;
					if (bW > 0 && bH2 > 0)
						gpInner.AddArc(rect.Left + drawThickness, rect.Bottom - bH + drawThicknessOrt, bW, bH2, startAngle, sweptAngle);
					else
						gpInner.AddLine(rect.Left + drawThickness, rect.Bottom - drawThicknessOrt, rect.Left + drawThickness, rect.Bottom - drawThicknessOrt);
				}
				drawThickness = insets.Left;
				drawThicknessOrt = insets.Top;
				if (drawThickness == 0)
					drawThickness = drawThicknessOrt;
				if (drawThicknessOrt == 0)
					drawThicknessOrt = drawThickness;
				bH = rad0 * 2;
				if (bH > 0)
					gpOuter.AddArc(rect.Left, rect.Top, bH, bH, 180, 90);
				else
					gpOuter.AddLine(rect.Left, rect.Top, rect.Left, rect.Top);
				if (IsNested) {
					if (bH > 0)
						gpInner.AddArc(rect.Left + drawThickness, rect.Top + drawThicknessOrt, bH, bH, 180, 90);
					else
						gpInner.AddLine(rect.Left + drawThickness, rect.Top + drawThicknessOrt, rect.Left + drawThickness, rect.Top + drawThicknessOrt);
				}
				else {
					bW = bH - 2 * drawThickness;
					bH2 = bH - 2 * drawThicknessOrt;
					if (bW > 0 && bH2 > 0)
						gpInner.AddArc(rect.Left + drawThickness, rect.Top + drawThicknessOrt, bW, bH2, 180, 90);
					else
						gpInner.AddLine(rect.Left + drawThickness, rect.Top + drawThicknessOrt, rect.Left + drawThickness, rect.Top + drawThicknessOrt);
				}
			}
			if (insets.Right > 0) {
				drawThickness = insets.Right;
				drawThicknessOrt = insets.Top;
				if (drawThickness == 0)
					drawThickness = drawThicknessOrt;
				if (drawThicknessOrt == 0)
					drawThicknessOrt = drawThickness;
				bH = rad1 * 2;
				startAngle = 270;
				sweptAngle = 90;
				if (insets.Left == 0) {
					startAngle = 314;
					sweptAngle = 46;
				}
				if (bH > 0)
					gpOuter.AddArc(rect.Right - bH, rect.Top, bH, bH, startAngle, sweptAngle);
				else
					gpOuter.AddLine(rect.Right, rect.Top, rect.Right, rect.Top);
				if (IsNested) {
					if (bH > 0)
						gpInner.AddArc(rect.Right - bH - drawThickness, rect.Top + drawThicknessOrt, bH, bH, startAngle, sweptAngle);
					else
						gpInner.AddLine(rect.Right - drawThickness, rect.Top + drawThicknessOrt, rect.Right - drawThickness, rect.Top + drawThicknessOrt);
				}
				else {
					bW = bH - 2 * drawThickness;
					bH2 = bH - 2 * drawThicknessOrt;
					if (bW > 0 && bH2 > 0)
						gpInner.AddArc(rect.Right - bH + drawThicknessOrt, rect.Top + drawThickness, bW, bH2, startAngle, sweptAngle);
					else
						gpInner.AddLine(rect.Right - drawThicknessOrt, rect.Top + drawThickness, rect.Right - drawThicknessOrt, rect.Top + drawThickness);
				}
				drawThickness = insets.Right;
				drawThicknessOrt = insets.Bottom;
				if (drawThickness == 0)
					drawThickness = drawThicknessOrt;
				if (drawThicknessOrt == 0)
					drawThicknessOrt = drawThickness;
				bH = rad2 * 2;
				if (bH > 0)
					gpOuter.AddArc(rect.Right - bH, rect.Bottom - bH, bH, bH, 0, 90);
				else
					gpOuter.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);
				if (IsNested) {
					if (bH > 0)
						gpInner.AddArc(rect.Right - bH - drawThickness, rect.Bottom - bH - drawThicknessOrt, bH, bH, 0, 90);
					else
						gpInner.AddLine(rect.Right - drawThickness, rect.Bottom - drawThicknessOrt, rect.Right - drawThickness, rect.Bottom - drawThicknessOrt);
				}
				else {
					bW = bH - 2 * drawThickness;
					bH2 = bH - 2 * drawThicknessOrt;
					if (bW > 0 && bH2 > 0)
						gpInner.AddArc(rect.Right - bH + drawThickness, rect.Bottom - bH + drawThicknessOrt, bW, bH2, 0, 90);
					else
						gpInner.AddLine(rect.Right - drawThickness, rect.Bottom - drawThicknessOrt, rect.Right - drawThickness, rect.Bottom - drawThicknessOrt);
				}
				// Right half only: the outline is closed along the bottom edge between the two
				// bottom corner radii.
				if (insets.Left <= 0) {
					gpOuter.AddLine(rect.Right - rad2, rect.Bottom, rect.Left + rad3, rect.Bottom);
					if (insets.Right > rad3 && !IsNested)
						gpOuter.AddLine(rect.Left + rad3, rect.Bottom, rect.Left + rad3, rect.Bottom - rad3);
					if (drawThickness > rad3 && IsNested && rad3 > 0) {
						gpInner.AddLine(rect.Right - Math.Max(rad2, insets.Right), rect.Bottom - drawThicknessOrt, rect.Left + rad3 + insets.Right, rect.Bottom - drawThicknessOrt);
						gpInner.AddArc(rect.Left + insets.Right, rect.Bottom - drawThicknessOrt - rad3 * 2, rad3 * 2, rad3 * 2, 90, 45);
						gpInner.AddLine(rect.Left + rad3, rect.Bottom - rad3, rect.Left + rad3, rect.Bottom - rad3);
					}
					else {
						gpInner.AddLine(rect.Right - Math.Max(rad2, insets.Right), rect.Bottom - drawThicknessOrt, rect.Left + Math.Max(rad3, insets.Right), rect.Bottom - drawThicknessOrt);
					}
				}
			}
			else {
				// Left half only: the outline is closed along the top edge between the two top
				// corner radii.
				gpOuter.AddLine(rect.Left + rad0, rect.Top, rect.Right - rad1, rect.Top);
				if (insets.Left > rad1 && !IsNested)
					gpOuter.AddLine(rect.Right - rad1, rect.Top, rect.Right - rad1, rect.Top + rad1);
				if (drawThickness > rad1 && IsNested && rad1 > 0) {
					gpInner.AddLine(rect.Left + Math.Max(rad0, insets.Left), rect.Top + drawThicknessOrt, rect.Right - rad1 - insets.Left, rect.Top + drawThicknessOrt);
					gpInner.AddArc(rect.Right - insets.Left - rad1 * 2, rect.Top + drawThicknessOrt, rad1 * 2, rad1 * 2, 270, 45);
					gpInner.AddLine(rect.Right - rad1, rect.Top + rad3, rect.Right - rad1, rect.Top + rad1);
				}
				else {
					gpInner.AddLine(rect.Left + Math.Max(rad0, insets.Left), rect.Top + drawThicknessOrt, rect.Right - Math.Max(rad1, insets.Left), rect.Top + drawThicknessOrt);
				}
			}
			if (insets.Left == 0 || insets.Right == 0) {
				// With one side only, the outline is a single figure. The inner path is reversed
				// so that, appended with connect, it runs back along the inside to the start.
				gpInner.Reverse();
				gpOuter.AddPath(gpInner, true);
				graph.FillPath(m_Brush, gpOuter);
				// The split corners are shaded from the sibling's colour to this border's colour;
				// FillColor is only set by a compound parent.
				if (insets.Left > 0 && !FillColor.IsEmpty && rad3 > 0) {
					FillCornerGradient(graph, rect.Left, rect.Bottom - rad3 * 2, rad3 * 2, rad3 * 2, 90, 90, insets.Left);
				}
				if (insets.Right > 0 && !FillColor.IsEmpty && rad1 > 0) {
					FillCornerGradient(graph, rect.Right - rad1 * 2, rect.Top, rad1 * 2, rad1 * 2, 270, 90, insets.Right);
				}
			}
			else {
				// Both sides present: outer and inner are separate closed figures, and the default
				// alternate fill of GraphicsPath leaves the area inside the inner figure
				// unpainted.
				gpOuter.CloseFigure();
				gpInner.CloseFigure();
				gpOuter.AddPath(gpInner, false);
				graph.FillPath(m_Brush, gpOuter);
			}
			gpInner.Dispose();
			gpOuter.Dispose();
			return;
		}

		/// <summary>Convenient function for the drawing context to fill the inner area of
		/// a border with an optionally rounded rectangle.</summary>
		/// <param name="g">The graphics context to use to do the drawing.</param>
		/// <param name="br">The brush to draw with.</param>
		/// <param name="r">The rectangle to draw.</param>
		public void FillRectangle(Graphics g, Brush br, Rectangle r) {
			if (r.Width > 0 && r.Height > 0) {
				if (HasRadius) {
					GraphicsPath gp = CreateRoundedPath(r);
					g.FillPath(br, gp);
					gp.Dispose();
				} else {
					g.FillRectangle(br, r);
				}
			}
		}

		/// <summary>
		/// The outline runs bottom-left, top-left, top-right, bottom-right; consecutive segments
		/// are joined and FillPath closes the figure. The caller disposes the path.
		/// </summary>
		internal GraphicsPath CreateRoundedPath(Rectangle rect) {
			int rad0, rad1, rad2, rad3;
			GetClampedRadii(rect, out rad0, out rad1, out rad2, out rad3);
			GraphicsPath gp = new GraphicsPath();
			if (rad3 > 0) {
				gp.AddArc(rect.Left, rect.Bottom - rad3 * 2, rad3 * 2, rad3 * 2, 90, 90);
			} else {
				gp.AddLine(rect.Left, rect.Bottom, rect.Left, rect.Bottom);
			}
			if (rad0 > 0) {
				gp.AddArc(rect.Left, rect.Top, rad0 * 2, rad0 * 2, 180, 90);
			} else {
				gp.AddLine(rect.Left, rect.Top, rect.Left, rect.Top);
			}
			if (rad1 > 0) {
				gp.AddArc(rect.Right - rad1 * 2, rect.Top, rad1 * 2, rad1 * 2, 270, 90);
			} else {
				gp.AddLine(rect.Right, rect.Top, rect.Right, rect.Top);
			}
			if (rad2 > 0) {
				gp.AddArc(rect.Right - rad2 * 2, rect.Bottom - rad2 * 2, rad2 * 2, rad2 * 2, 0, 90);
			} else {
				gp.AddLine(rect.Right, rect.Bottom, rect.Right, rect.Bottom);
			}
			return gp;
		}

		/// <summary>Convenient function that determines the local corner radii
		/// to use based on the local radius values, not exceeding 1/2 the minimum of the width and height.</summary>
		/// <param name="rect">The rectangle to draw in.</param>
		/// <param name="rad0">Outputs the corner radius for the upper left corner.</param>
		/// <param name="rad1">Outputs the corner radius for the upper right corner.</param>
		/// <param name="rad2">Outputs the corner radius for the lower right corner.</param>
		/// <param name="rad3">Outputs the corner radius for the lower left corner.</param>
		internal void GetClampedRadii(Rectangle rect, out int rad0, out int rad1, out int rad2, out int rad3) {
			// Example: a 100x30 rectangle limits every radius to 15, so a radius of 20 is drawn as
			// 15.
			int rad = Math.Min(rect.Width, rect.Height) / 2;
			rad0 = Math.Min(rad, RadiusTopLeft);
			rad1 = Math.Min(rad, RadiusTopRight);
			rad2 = Math.Min(rad, RadiusBottomRight);
			rad3 = Math.Min(rad, RadiusBottomLeft);
		}


		/// <summary>Determines if this border has any rounded corners.
		/// This just checks that any of the corner radii is greater than zero.</summary>
		/// <value>Returns true if this border has any rounded corners.</value>
		internal bool HasRadius {
			get { return (RadiusTopLeft > 0) || (RadiusTopRight > 0) || (RadiusBottomRight > 0) || (RadiusBottomLeft > 0); }
		}

		/// <summary>Gets the greatest of the four corner radii.</summary>
		/// <returns>The greatest of the four corner radii.</returns>
		internal int GetMaxRadius() {
			return Math.Max(Math.Max(RadiusTopLeft, RadiusTopRight), Math.Max(RadiusBottomRight, RadiusBottomLeft));
		}

		/// <summary>Sets or gets the corner radius for the upper left corner.</summary>
		/// <value>The radius value to set.</value>
		virtual public int TopLeftRadius {
			set { this.RadiusTopLeft = value; }
			get { return this.RadiusTopLeft; }
		}

		/// <summary>Sets or gets the corner radius for the upper right corner.</summary>
		/// <value>The radius value to set.</value>
		virtual public int TopRightRadius {
			set { this.RadiusTopRight = value; }
			get { return this.RadiusTopRight; }
		}

		/// <summary>Sets or gets the corner radius for the lower right corner.</summary>
		/// <value>The radius value to set.</value>
		virtual public int BottomRightRadius {
			set { this.RadiusBottomRight = value; }
			get { return this.RadiusBottomRight; }
		}

		/// <summary>Sets or gets the corner radius for the lower left corner.</summary>
		/// <value>The radius value to set.</value>
		virtual public int BottomLeftRadius {
			set { this.RadiusBottomLeft = value; }
			get { return this.RadiusBottomLeft; }
		}

		/// <summary>Convenient function to take two colors and get back a color that is
		/// halfway between both of them.</summary>
		/// <param name="clr1">The first color.</param>
		/// <param name="clr2">The second color.</param>
		/// <returns>A Color that is halfway between the input colors.</returns>
		internal Color BlendColors( Color clr1, Color clr2 ) {
			int red1 = clr1.R;
			int red2 = clr2.R;
			int green1 = clr1.G;
			int green2 = clr2.G;
			int blue1 = clr1.B;
			int blue2 = clr2.B;
			int alpha1 = clr1.A;
			int alpha2 = clr2.A;
			// Integer halfway, truncated toward zero, so the argument order matters: 0 then 255
			// gives 127, while 255 then 0 gives 128.
			return Color.FromArgb( alpha1 + ( alpha2 - alpha1 ) / 2, red1 + ( red2 - red1 ) / 2, green1 + ( green2 - green1 ) / 2, blue1 + ( blue2 - blue1 ) / 2 );
		}

		/// <summary>Convenient function to take two colors and get back a color that is
		/// in between both of them using a specified ratio.</summary>
		/// <param name="clr1">The first color.</param>
		/// <param name="clr2">The second color.</param>
		/// <param name="ratio">The ratio to use when mixing the 2 colors.</param>
		/// <returns>A Color that is a combination of the two colors.</returns>
		public Color MixColors2( Color clr1, Color clr2, float ratio ) {
			// With the ratio clamped to 0..1, 0 returns clr1 and 1 returns clr2; channels are
			// truncated.
			if ( ratio < 0f ) ratio = 0f;
			if ( ratio > 1f ) ratio = 1f;
			float red1 = Convert.ToSingle( clr1.R );
			float red2 = Convert.ToSingle( clr2.R );
			float green1 = Convert.ToSingle( clr1.G );
			float green2 = Convert.ToSingle( clr2.G );
			float blue1 = Convert.ToSingle( clr1.B );
			float blue2 = Convert.ToSingle( clr2.B );
			float alpha1 = Convert.ToSingle( clr1.A );
			float alpha2 = Convert.ToSingle( clr2.A );
			return Color.FromArgb( (int)( alpha1 + ( alpha2 - alpha1 ) * ratio ),
				(int)( red1 + ( red2 - red1 ) * ratio ),
				(int)( green1 + ( green2 - green1 ) * ratio ),
				(int)( blue1 + ( blue2 - blue1 ) * ratio ) );
		}

		/// <summary>Convenient function to render a corner of a gradient filled arc.</summary>
		/// <param name="gr">The graphics context to use.</param>
		/// <param name="x">The X-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the arc is taken.</param>
		/// <param name="y">The Y-coordinate of the upper-left corner of the bounding rectangle that defines the ellipse from which the arc is taken.</param>
		/// <param name="height">The width of the bounding rectangle that defines the ellipse from which the arc is taken.</param>
		/// <param name="width">The height of the bounding rectangle that defines the ellipse from which the arc is taken.</param>
		/// <param name="startAngle">The starting angle of the sweep, measured in degrees clockwise from the x-axis.</param>
		/// <param name="sweepAngle">The angle of the sweep, measured in degrees clockwise from the x-axis.</param>
		/// <param name="thickness">The thickness of the corner to render.</param>
		internal void FillCornerGradient(Graphics gr, int x, int y, int height, int width, float startAngle, float sweepAngle, int thickness) {
			// Draws one slice per unit of the smaller box side, each sweepAngle / size degrees.
			// The colour goes from FillColor at the first slice to Color at the last. Example: a
			// 20x20 box and 90° give twenty 4.5° slices. Callers only pass boxes of twice a
			// positive radius, so size is at least 2 and size - 1 is never zero.
			int rect1Height = height - thickness * 2;
			int rect1Width = width - thickness * 2;
			int size = Math.Min(height, width);
			float half = sweepAngle / size;
			SolidBrush b = new SolidBrush(this.FillColor);
			for (int i = 0; i < size; i++) {
				b.Color = MixColors2(this.FillColor, this.Color, i / (float)(size - 1));
				// With no thickness, or a box too small for the ring, whole pie slices are filled
				// instead of a ring.
				if (thickness > 0 && rect1Height > 0 && rect1Width > 0) {
					GraphicsPath gp1 = new GraphicsPath();
					// Each slice starts half a degree early and sweeps half a degree more,
					// overlapping its neighbour so no gap shows.
					gp1.AddArc(x, y, height, width, startAngle + half * i - .5f, half + .5f);
					gp1.Reverse();
					if (IsNested) {
						// Nested: the inner arc keeps the full size and is offset by the
						// thickness. The direction of the offset depends on the corner: a start
						// above 180° is the top-right corner, otherwise the bottom-left.
						if (startAngle > 180)
							gp1.AddArc(x - thickness, y + thickness, height, width, startAngle + half * i - .5f, half + .5f);
						else
							gp1.AddArc(x + thickness, y - thickness, height, width, startAngle + half * i - .5f, half + .5f);
					}
					else {
						gp1.AddArc(x + thickness, y + thickness, rect1Height, rect1Width, startAngle + half * i - .5f, half + .5f);
					}
					gr.FillPath(b, gp1);
					gp1.Dispose();
				}
				else {
					gr.FillPie(b, x, y, height, width, startAngle + half * i - .5f, half + .5f);
				}
			}
			b.Dispose();
		}
	}  //Border class expansion

	/// <summary>An empty border with some insets</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct[@name="384_339"]/*' />
	public class BorderEmpty : Border {
		private Color fColor = Color.Black;

		/// <summary>Handles the construct operation for all constructors.</summary>
		/// <param name="color">The color of the border to set.</param>
		/// <param name="left">The left thickness of the border to set.</param>
		/// <param name="right">The right thickness of the border to set.</param>
		/// <param name="top">The top thickness of the border to set.</param>
		/// <param name="bottom">The bottom thickness of the border to set.</param>
		private void InitThis( Color color, int left, int right, int top, int bottom ) {
			// An empty colour keeps black.
			if ( !color.IsEmpty ) {
				this.fColor = color;
			}
			m_Insets = new Margins( left, right, top, bottom );
			m_BorderStyle = BorderStyleEnum.Empty;
		}

		/// <summary>Construct an empty border with some insets.</summary>
		/// <param name="thickness">The thickness of the border to set.</param>
		public BorderEmpty( int thickness ) {
			InitThis( Color.Empty, thickness, thickness, thickness, thickness );
			m_Thickness = thickness;
		}

		/// <summary>Construct an empty border with some insets.</summary>
		/// <param name="left">The left thickness of the border to set.</param>
		/// <param name="right">The right thickness of the border to set.</param>
		/// <param name="top">The top thickness of the border to set.</param>
		/// <param name="bottom">The bottom thickness of the border to set.</param>
		public BorderEmpty( int left, int right, int top, int bottom ) {
			// This form leaves the thickness at 1, so setting Thickness later multiplies these
			// insets by the new value.
			InitThis( Color.Empty, left, right, top, bottom );
		}

		/// <summary>Construct an empty border with some insets.</summary>
		/// <param name="color">The color of the border to set.</param>
		/// <param name="thickness">The thickness of the border to set.</param>
		public BorderEmpty( Color color, int thickness ) {
			InitThis( color, thickness, thickness, thickness, thickness );
			m_Thickness = thickness;
		}

		/// <summary>Gets or sets the color of this empty border.</summary>
		/// <value>The color to set the border to.</value>
		public override Color Color {
			get { return this.fColor; }
			set { this.fColor = value; }
		}
	}

	/// <summary>A compound border contains two borders.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct/CompoundSingle/*' />
	public class BorderCompound : Border {
		/// <summary>The outer border.</summary>
		protected internal Border m_Outer;
		/// <summary>The inner border.</summary>
		protected internal Border m_Inner;
		/// <summary>The base color of the compound border.</summary>
		protected internal Color m_Color = SystemColors.Control;

		/// <summary>Builds the border but does not initialize it.</summary>
		protected BorderCompound() {
		}

		/// <summary>Convenient function to ensure that a color provided by math like a sum or difference is acceptable.</summary>
		/// <param name="val">The integer calculated.</param>
		/// <returns>The input value if it is acceptable, one of the limit extremes otherwise.</returns>
		private int FillInRange( int val ) {
			if ( val < 0 ) {
				return 0;
			}
			else if ( val > 255 ) {
				return 255;
			}
			return val;
		}

		/// <summary>Convenient function to lighten or darken a color provided.</summary>
		/// <param name="c">The color to work with.</param>
		/// <param name="off">The amount to darken or lighten the color.</param>
		/// <returns>The resulting color.</returns>
		private Color MakeColor( Color c, int off ) {
			Color retType = Color.FromArgb( c.A, FillInRange( c.R + off ), FillInRange( c.G + off ), FillInRange( c.B + off ) );
			return retType;
		}

		/// <summary>Handy routine for grabbing a lighter or darker version of a color.</summary>
		/// <param name="c">The color to get light/dark versions of.</param>
		/// <param name="light">Returns the lighter version of the input color.</param>
		/// <param name="dark">Returns the darker version of the input color.</param>
		public void getLightAndDark( Color c, out Color light, out Color dark ) {
			if ( c.IsEmpty ) {
				light = SystemColors.ControlLightLight;
			}
			else {
				// Lighter and darker by 96 on every channel, clamped to 0..255: (100,150,200)
				// gives (196,246,255) and (4,54,104). An empty colour uses the system control
				// colours instead.
				light = this.MakeColor( c, 96 );
			}
			if ( c.IsEmpty ) {
				dark = SystemColors.ControlDark;
			}
			else {
				dark = this.MakeColor( c, -96 );
			}
		}


		/// <summary>Release resources.</summary>
		public override void Dispose() {
			// Both children must be set before disposing.
			m_Outer.Dispose();
			m_Inner.Dispose();
		}

		/// <summary>Construct an compound border containing two borders.</summary>
		/// <param name="outer">The outer border of the compound border to make.</param>
		/// <param name="inner">The inner border of the compound border to make.</param>
		public BorderCompound( Border outer, Border inner ) {
			m_Outer = outer;
			m_Inner = inner;
		}

		/// <summary>Adds the provided additional border to the outer border of this.</summary>
		/// <param name="b">The border to add to the outer border of this.</param>
		public virtual void AddOuter( Border b ) {
			// The new border becomes the outermost, with the existing outer nested inside it.
			if ( m_Outer == null ) {
				m_Outer = b;
			}
			else {
				m_Outer = new BorderCompound( b, m_Outer );
			}
		}

		/// <summary>Adds the provided additional border to the inner border of this.</summary>
		/// <param name="b">The border to add to the inner border of this.</param>
		public virtual void AddInner( Border b ) {
			// The new border becomes the innermost, placed after the existing inner.
			if ( m_Inner == null ) {
				m_Inner = b;
			}
			else {
				m_Inner = new BorderCompound( m_Inner, b );
			}
		}

		/// <summary>Determines if the compound border is opaque or transparent.
		/// This checks that this and its borders are opaque.</summary>
		/// <returns>Returns true when the border is determined to be opaque.</returns>
		public override bool IsOpaque() {
			return ( m_Outer.IsOpaque() && m_Inner.IsOpaque() );
		}

		/// <summary>Gets the insets of this border. This sums the contained borders.</summary>
		/// <returns>A Margins that contains the sum of the contained border insets.</returns>
		public override Margins GetInsets() {
			// Insets add up: outer 0,1,0,1 and inner 1,0,1,0 (left, right, top, bottom) give 1 on
			// every side.
			Margins insOut = m_Outer.GetInsets();
			Margins insIn = m_Inner.GetInsets();
			return new Margins( insOut.Left + insIn.Left, insOut.Right + insIn.Right, insOut.Top + insIn.Top, insOut.Bottom + insIn.Bottom );
		}

		/// <summary>Gets or sets the color of this compound border.</summary>
		/// <value>The color to set the border to.</value>
		public override Color Color {
			get { return m_Color; }
			// Only the stored colour changes; the children keep their own colours.
			set {
				m_Color = value;
			}
		}

		/// <summary>Gets or sets the thickness of the local and contained borders.</summary>
		/// <value>The thickness to set the border to.</value>
		public override int Thickness {
			get { return m_Outer.Thickness; }
			set {
				// Both children take the same thickness; the getter reports the outer one.
				m_Outer.Thickness = value;
				m_Inner.Thickness = value;
			}
		}

		/// <summary>Renders the border. Renders the outer border first, then the inner border
		/// within where the outer border left.  Both will be dependent on one another.</summary>
		/// <param name="g">The graphics context to use.</param>
		/// <param name="r">The rectangle to fill with the border.</param>
		public override void Render(Graphics g, Rectangle r) {
			// Both children are drawn in the same rectangle without offset, so their insets
			// overlap unless they are complementary, as with the 0,1,0,1 and 1,0,1,0 halves of the
			// 3D and bevel borders. The flags are copied on every render because setting radii or
			// nesting on the parent does not reach the children.
			CopyFlagsToChildren();
			m_Outer.Render( g, r );
			m_Inner.Render( g, r );
		}

		/// <summary>Convenient function to pass the corner settings and fill colors on to the contained borders.</summary>
		internal void CopyFlagsToChildren() {
			m_Outer.IsNested = this.IsNested;
			m_Inner.IsNested = this.IsNested;
			m_Outer.RadiusTopLeft = this.RadiusTopLeft;
			m_Inner.RadiusTopLeft = this.RadiusTopLeft;
			m_Outer.RadiusTopRight = this.RadiusTopRight;
			m_Inner.RadiusTopRight = this.RadiusTopRight;
			m_Outer.RadiusBottomRight = this.RadiusBottomRight;
			m_Inner.RadiusBottomRight = this.RadiusBottomRight;
			m_Outer.RadiusBottomLeft = this.RadiusBottomLeft;
			m_Inner.RadiusBottomLeft = this.RadiusBottomLeft;
			// Each child's FillColor is the other child's colour, so the split corners blend from
			// one half into the other.
			m_Outer.FillColor = m_Inner.Color;
			m_Inner.FillColor = m_Outer.Color;
		}
	}

	/// <summary>A compound system 3D border has an inner and outer border that by the
	/// system must have a complementary interaction to achieve system 3D effect.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct/CompoundSingle/*' />
	public class BorderSys3D : BorderCompound {
		private int fThickness = 1;

		/// <summary>Construct a system 3D border that is not yet initialized.</summary>
		public BorderSys3D() {
		}

		/// <summary>Method for handling the construct for system 3D borders.</summary>
		/// <param name="color">Color of borders.</param>
		/// <param name="thickness">The thickness for the borders.</param>
		/// <param name="raised">Indicates whether or not the border is to be "raised" or not.</param>
		internal void InitSys3D( Color color, int thickness, bool raised ) {
			Color ltSys3D = SystemColors.ControlLightLight;
			Color dkSys3D = SystemColors.ControlDarkDark;
			m_Color = color;
			IsMitered = false;
			if ( raised ) {
				//use system defined values for the inner and outer colors of a 3d border
				m_Outer = new Border( dkSys3D, 0, 1, 0, 1 );
				m_Inner = new Border( ltSys3D, 1, 0, 1, 0 );
				m_BorderStyle = BorderStyleEnum.Raised;
			}
			else {
				//swap them for inset
				m_Inner = new Border( dkSys3D, 1, 0, 1, 0 );
				m_Outer = new Border( ltSys3D, 0, 1, 0, 1 );
				m_BorderStyle = BorderStyleEnum.Inset;
			}
			// The children start at thickness 1, so this scales their single-unit insets to the
			// requested thickness.
			base.Thickness = thickness;
			fThickness = thickness;
		}

		/// <summary>Gets or sets the color of this system 3d border.</summary>
		/// <value>The color to set the border to.</value>
		public override Color Color {
			get { return m_Color; }
			set { m_Color = value; }
		}

		/// <summary>Gets or sets the thickness of this system 3d border.</summary>
		/// <value>The thickness to set the border to.</value>
		public override int Thickness {
			get { return fThickness; }
			set {
				if ( value <= 0 ) {
					value = 1;
				}
				// fThickness keeps the requested value; the base getter would report the outer
				// child's.
				fThickness = value;
				base.Thickness = value;
			}
		}

	}

	/// <summary>A Border that is raised and 3D per the system colors.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct[@name="414_409"]/*' />
	public class BorderRaised : BorderSys3D {
		/// <summary>Default assumes the default color and thickness of 1.</summary>
		public BorderRaised()
			: base() {
			InitSys3D( Color.Empty, 1, true );
		}

		/// <summary>Construct a BorderRaised with the specified color.</summary>
		/// <param name="color">Color of border.</param>
		/// <param name="thickness">The thickness for the border.</param>
		public BorderRaised( Color color, int thickness )
			: base() {
			InitSys3D( color, thickness, true );
		}
	}

	/// <summary>A Border that is inset and 3D per the system colors.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct[@name="422_41f"]/*' />
	public class BorderInset : BorderSys3D {
		/// <summary>Default assumes the default color and thickness of 1.</summary>
		public BorderInset()
			: base() {
			InitSys3D( Color.Empty, 1, false );
		}


		/// <summary>Construct a BorderInset with the specified color.</summary>
		/// <param name="color">Color of border.</param>
		/// <param name="thickness">The thickness for the border.</param>
		public BorderInset( Color color, int thickness )
			: base() {
			InitSys3D( color, thickness, false );
		}
	}

	/// <summary>Convenience routine to define a bevel to something
	/// that is not bevelled and lighten/darken it.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct[@name="30b_316"]/*' />
	public class BorderRaisedBevel : BorderCompound {
		private void SetupRaisedBevel( Color color, int thickness ) {
			Color ltClr, drkClr;
			getLightAndDark( color, out ltClr, out drkClr );
			m_Color = color;
			IsMitered = true;
			// Same split as the 3D border: dark outer half on right and bottom, light inner half
			// on left and top, both derived from the given colour.
			m_Outer = new Border( drkClr, 0, 1, 0, 1 );
			m_Inner = new Border( ltClr, 1, 0, 1, 0 );
			base.Thickness = thickness;
			m_BorderStyle = BorderStyleEnum.RaisedBevel;
		}

		/// <summary>Construct a default raised bevel border.</summary>
		public BorderRaisedBevel()
			: base() {
			SetupRaisedBevel( Color.Empty, 1 );
		}

		/// <summary>Construct a default raised bevel border with a specified thickness.</summary>
		/// <param name="thickness">The thickness of border to create.</param>
		public BorderRaisedBevel( int thickness )
			: base() {
			SetupRaisedBevel( Color.Empty, thickness );
		}

		/// <summary>Construct a raised bevel border starting from the a single color.</summary>
		/// <param name="color">The color of border to create.</param>
		/// <param name="thickness">The thickness of border to create.</param>
		public BorderRaisedBevel( Color color, int thickness )
			: base() {
			SetupRaisedBevel( color, thickness );
		}

		/// <summary>Gets or sets the color of this compound raised bevel border.</summary>
		/// <value>The color to set the compound raised bevel border to.</value>
		public override Color Color {
			get { return m_Color; }
			set {
				Color lightVersion;
				Color darkVersion;
				// Both halves get new brushes derived from the new base colour.
				getLightAndDark( value, out lightVersion, out darkVersion );
				m_Outer.Color = darkVersion;
				m_Inner.Color = lightVersion;
				m_Color = value;
			}
		}
	}

	/// <summary>Convenience routine to define an inset bevel to something
	/// that is not bevelled and lighten/darken it.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct[@name="45e_459"]/*' />
	public class BorderInsetBevel : BorderCompound {
		private void SetupInsetBevel( Color color, int thickness ) {
			Color ltClr, drkClr;
			getLightAndDark( color, out ltClr, out drkClr );
			m_Color = color;
			IsMitered = true;
			// Swapped from the raised bevel: light outer half on right and bottom, dark inner half
			// on left and top.
			m_Outer = new Border( ltClr, 0, 1, 0, 1 );
			m_Inner = new Border( drkClr, 1, 0, 1, 0 );
			base.Thickness = thickness;
			m_BorderStyle = BorderStyleEnum.InsetBevel;
		}

		/// <summary>Construct a default inset bevel border.</summary>
		public BorderInsetBevel()
			: base() {
			SetupInsetBevel( Color.Empty, 1 );
		}

		/// <summary>Construct a default inset bevel border with a specified thickness.</summary>
		/// <param name="thickness">The thickness of border to create.</param>
		public BorderInsetBevel( int thickness )
			: base() {
			SetupInsetBevel( Color.Empty, thickness );
		}

		/// <summary>Construct an inset bevel border starting from the a single color.</summary>
		/// <param name="color">The color of border to create.</param>
		/// <param name="thickness">The thickness of border to create.</param>
		public BorderInsetBevel( Color color, int thickness )
			: base() {
			SetupInsetBevel( color, thickness );
		}

		/// <summary>Gets or sets the color of this compound inset bevel border.</summary>
		/// <value>The color to set the compound inset bevel border to.</value>
		public override Color Color {
			get { return m_Color; }
			set {
				Color lightVersion;
				Color darkVersion;
				getLightAndDark( value, out lightVersion, out darkVersion );
				m_Outer.Color = lightVersion;
				m_Inner.Color = darkVersion;
				m_Color = value;
			}
		}
	}

	/// <summary>Compound border that consists of multiple border levels and optional spacing between the borders.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct/CompoundAdvanced/*' />
	public class BorderMulti : BorderCompound {
		/// <summary>Minimal constructor.</summary>
		protected BorderMulti()
			: base() {
		}

		/// <summary>Full constructor. Specify the border to use and the thickness.</summary>
		/// <param name="color">Color of borders.</param>
		/// <param name="levels">Number of borders.</param>
		/// <param name="thickness">Thickness of each border.</param>
		public BorderMulti( Color color, int levels, int thickness ) {
			BuildMultiBorder( color, levels, thickness, thickness );
		}

		/// <summary>Full constructor. Specify the border to use, level count, border thickness and space between the borders inside the multi make.</summary>
		/// <param name="color">Color of borders.</param>
		/// <param name="levels">Number of borders.</param>
		/// <param name="thickness">Thickness of each border.</param>
		/// <param name="spacing">Space between the borders.</param>
		public BorderMulti( Color color, int levels, int thickness, int spacing ) {
			BuildMultiBorder( color, levels, thickness, spacing );
		}

		/// <summary>Construct a border using an array of integers to specify the thicknesses.  The first value indicates the thickness of the outer border.  Alternating pairs of EmptyBorder insets and color borders give the rest.  The number of
		/// border levels is automatically determined and there is no additional spacing.
		/// </summary>
		/// <param name="color">Color of border.</param>
		/// <param name="thickness">An integer array that indicates the thicknesses of the borders that make up the border, the outer border appears first in the array, then the Empty borders, then the color borders.</param>
		public BorderMulti( Color color, int[] thickness ) {
			if ( thickness.Length < 3 ) {
				throw new ArgumentException( LocalizationStrings.DI( "BorderMulti needs an array with at least three values." ) );
			}
			m_Outer = new Border( color, thickness[ 0 ] );
			// Example: [2,1,3,1,3] gives a 2 border, a 1 gap, a 3 border, a 1 gap and a 3 border.
			// With an even length, the last value is not used.
			for ( int i = 1; i < thickness.Length - 1; i+= 2 ) {
				this.AddInner( new BorderEmpty( thickness[ i ] ) );
				AddInner( new Border( color, thickness[ i + 1 ] ) );
			}
		}

		/// <summary>Utility routine to build a multiple level border with an optional spacing between the borders.</summary>
		/// <param name="color">Color of borders.</param>
		/// <param name="levels">Number of borders.</param>
		/// <param name="thickness">Thickness of each border.</param>
		/// <param name="spacing">Space between the borders.</param>
		protected void BuildMultiBorder( Color color, int levels, int thickness, int spacing ) {
			if ( levels < 2 )
				throw new ArgumentException( LocalizationStrings.DI( "BorderMulti needs at least two levels" ) );
			m_Outer = new Border( color, thickness );
			// n levels yield n coloured borders and n - 1 gaps. Levels 3, thickness 2 and spacing
			// 1 total 2+1+2+1+2 = 8 per side.
			while ( levels > 1 ) {
				this.AddInner( new BorderEmpty( spacing ) );
				AddInner( new Border( color, thickness ) );
				levels -- ;
			}
		}

		/// <summary>Construct a multi border with a specified outer and inner border..</summary>
		/// <param name="outer">The border to place at the outermost.</param>
		/// <param name="inner">The border to recursively place at the innermost.</param>
		public BorderMulti( Border outer, Border inner ) {
			m_Outer = outer;
			m_Inner = inner;
		}

		/// <summary>Adds the provided additional border to the outer border of this.</summary>
		/// <param name="b">The border to add to the outer border of this.</param>
		public override void AddOuter( Border b ) {
			if ( m_Outer == null ) {
				m_Outer = b;
			}
			else {
				m_Outer = new BorderMulti( b, m_Outer );
			}
		}

		/// <summary>Adds the provided additional border to the inner border of this.</summary>
		/// <param name="b">The border to add to the inner border of this.</param>
		public override void AddInner( Border b ) {
			if ( m_Inner == null ) {
				m_Inner = b;
			}
			else {
				// Nesting as BorderMulti keeps each level drawn inside the previous one.
				m_Inner = new BorderMulti( m_Inner, b );
			}
		}

		/// <summary>Gets or sets the color of this multi border.</summary>
		/// <value>The color to set the multi border to, and set this on all borders making it up.</value>
		public override Color Color {
			get {
				// Reports the outer border's colour, not m_Color.
				return m_Outer.Color;
			}
			set {
				m_Color = value;
				m_Outer.Color = value;
				m_Inner.Color = value;
			}
		}

		/// <summary>Renders the border.  Unlike the default render() on CompoundBorderClass, we use the common bounding rect so that the thickness of all the borders combined is used and not the thickness of each individually.</summary>
		/// <param name="g">The graphics context to use.</param>
		/// <param name="r">The rectangle to fill with the border.</param>
		public override void Render(Graphics g, Rectangle r) {
			CopyFlagsToChildren();
			// Set after copying the flags, which would otherwise reset it to the parent's value.
			// Nested outer arcs keep their radius, so the next level's outer arcs line up with
			// them.
			m_Outer.IsNested = true;
			m_Outer.Render( g, r );
			// The inner border gets the rectangle inside the outer border's insets, ignoring
			// rounding, so levels stack instead of overlapping.
			r = m_Outer.InnerRectInternal(r);
			m_Inner.Render( g, r );
		}
	}

	/// <summary>Groove border is similar in intent to a fillet in that it has inset/outset combo that
	/// provides a visual separation but this time the order is inset then outset as opposed to fillet
	/// because that is how it is defined by the system.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct[@name="514_501"]/*' />
	public class BorderGroove : BorderMulti {
		/// <summary>Construct a groove border with the default color and thickness.</summary>
		public BorderGroove() {
			// Inset bevel outside, raised bevel inside, each 1 thick by default.
			m_Outer = new BorderInsetBevel();
			m_Inner = new BorderRaisedBevel();
			m_BorderStyle = BorderStyleEnum.Groove;
		}

		/// <summary>Construct a groove border with a specified color and thickness.</summary>
		/// <param name="color">The color to assume for the border.</param>
		/// <param name="thickness">The thickness of the border.</param>
		public BorderGroove( Color color, int thickness ) {
			m_Outer = new BorderInsetBevel( color, thickness );
			m_Inner = new BorderRaisedBevel( color, thickness );
			m_BorderStyle = BorderStyleEnum.Groove;
		}
	}

	/// <summary>Fillet border is related to a Inset Bevel, except that inside of the border it has
	/// a surface that is raised then inset. This is helpful when you need an obvious border, but
	/// don't want to waste screen space on an empty border between the border and the content.</summary>
	/// <include file='docs/Borders.xml' path='/Borders/Construct[@name="4e2_4ce"]/*' />
	public class BorderFillet : BorderMulti {
		/// <summary>Construct a fillet border with the default color and thickness.</summary>
		public BorderFillet() {
			// The reverse of the groove: raised bevel outside, inset bevel inside.
			m_Outer = new BorderRaisedBevel();
			m_Inner = new BorderInsetBevel();
			m_BorderStyle = BorderStyleEnum.Fillet;
		}

		/// <summary>Construct a fillet border with a specified color and thickness.</summary>
		/// <param name="color">The color to assume for the border.</param>
		/// <param name="thickness">The thickness of the border.</param>
		public BorderFillet( Color color, int thickness ) {
			m_Color = color;
			m_Outer = new BorderRaisedBevel( color, thickness );
			m_Inner = new BorderInsetBevel( color, thickness );
			m_BorderStyle = BorderStyleEnum.Fillet;
		}
	}
}
