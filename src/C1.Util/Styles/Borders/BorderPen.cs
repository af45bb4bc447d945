using System;
using System.Drawing.Printing;
using System.Drawing.Drawing2D;
using System.Drawing;


namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// base class for specific border types, which working with System.Drawing.Pen type pen
	/// </summary>
	public class BorderPen : Border
	{
		/// <summary>
		/// This class owns the pen: SetPen and Dispose dispose it.
		/// </summary>
		protected internal Pen m_Pen;

		/// <summary>
		/// simple constructor which creates new class instance and fills it with default variables
		/// </summary>
		protected BorderPen()
			: base()
		{
		}

		/// <summary>
		/// constructor which creates a new class instance and fills it with values given in arguments
		/// </summary>
		/// <param name="pen"></param>
		public BorderPen(Pen pen)
			: base()
		{
			SetPen(pen);
		}

		/// <summary>
		/// dispose method of the official dispose pattern for .Net application
		/// </summary>
		/// <exception cref="Exception"></exception>
		public new void Dispose()
		{
			// dispose base class
			base.Dispose();

			// dispose current class clean resources
			if (this.m_Pen != null)
			{
				// Clearing the field lets a second Dispose call skip the pen. This method hides
				// the base Dispose rather than overriding it, so a call through a Border-typed
				// reference runs only the base version.
				this.m_Pen.Dispose();
				this.m_Pen = null;
			}
		}

		// sets pen to new one and deletes old pen
		protected void SetPen(Pen pen)
		{
			// The previous pen is disposed, and the caller must not dispose the pen passed in
			// afterwards.
			if (this.m_Pen != null)
				this.m_Pen.Dispose();

			this.m_Pen = pen;

			// A fractional pen width is truncated, so a width of 2.7 gives insets of 2 on every
			// side.
			int iThickness = (int)this.m_Pen.Width;
			this.m_Insets = new Margins(iThickness, iThickness, iThickness, iThickness);
		}

		/// <summary>
		/// if border is opaque (fills all border space) then the method returns true , if border have transparent pixels then the method returns false
		/// </summary>
		/// <returns>returns true if border is opaque (fills all border space) or false if border have transparent pixels </returns>
		public override bool IsOpaque()
		{
			// Always false, whatever the dash style.
			return false;
		}

		/// <summary>
		/// Thickness is side thickness for current border.
		/// </summary>
		/// <remarks>Values less than or equal to zero are replaced by 1; the border insets follow the thickness.</remarks>
		/// <value>returns current <see cref="C1.Util.Styles.Borders.Border.Thickness"/> value</value>
		public override int Thickness
		{
			get
			{
				return (int)this.m_Pen.Width;
			}
			set
			{
				// Zero or negative thickness becomes 1, and the insets are rebuilt so they stay
				// equal to the pen width.
				if (value <= 0)
					value = 1;

				int i = value;

				m_Pen.Width = (float) i;
				m_Insets = new Margins(i, i, i, i);
			}
		}

		/// <summary>
		/// set or get this border color
		/// </summary>
		/// <value>contains actual border color value</value>
		public override System.Drawing.Color Color
		{
			get
			{
				return this.m_Pen.Color;
			}
			set
			{
				this.m_Pen.Color = value;
			}
		}

		/// <summary>
		/// this method draws rectangle to Graphics g using Pen class as a prototype for internal class graphic Pen member
		/// </summary>
		/// <param name="g">Graphics type Device Context where pen draws system rectangle</param>
		/// <param name="r">System Rectangle to be drawn</param>
		public override void Render(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			if (HasRadius)
			{
				GraphicsPath gp = this.CreateRoundedPath(r);
				gp.CloseFigure();
				// Inset alignment keeps the stroke inside the rounded path. It is reset to Center
				// because the rectangle branch below relies on a centred stroke.
				m_Pen.Alignment = PenAlignment.Inset;
				g.DrawPath(m_Pen, gp);
				m_Pen.Alignment = PenAlignment.Center;
				gp.Dispose();
				return;
			}

			bool bConclOuterBorder;
			int iBorderStep;

			// GDI+ centres the stroke on the rectangle edge, so r is shrunk by half the inset;
			// thickness 4 moves each edge in by 2. An odd width cannot split evenly and is flagged
			// here.
			bConclOuterBorder = !(this.m_Insets.Left % 2 == 0);

			iBorderStep = intDiv(this.m_Insets.Left, 2);
			//// inflate current rectangle
			r.Inflate(-iBorderStep, -iBorderStep);

			if (bConclOuterBorder)
			{
				// For odd widths, one more pixel comes off width and height so the right and
				// bottom strokes stay inside the original rectangle.
				r.Height -= 1;
				r.Width -= 1;
			}

			// A border thicker than the rectangle can leave no area after shrinking; in that case
			// nothing is drawn.
			if ((r.Width <= 0) || (r.Height <= 0))
			{
				// do not drow anything to device context, because of zero or minus rectangle sizes
				return;
			}

			g.DrawRectangle(m_Pen, r);
		}
	}
}
