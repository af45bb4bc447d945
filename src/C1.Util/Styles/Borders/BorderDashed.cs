using System.Drawing.Printing;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// dashed border class which describes border with dashed pen
	/// </summary>
	public class BorderDashed : BorderPen
	{
		/// <summary>
		/// constructor which creates a new class instance and fills it with values given in arguments
		/// </summary>
		/// <param name="color">border color</param>
		/// <param name="thickness">border thickness in pixels</param>
		public BorderDashed(System.Drawing.Color color, int thickness)
			: base()
		{
			// The pen's width comes from thickness, and SetPen takes ownership of the pen and sets
			// the insets from that width.
			Pen p = new Pen(color, thickness);
			// The default dashed border draws dots; use the constructor that takes a DashStyle for
			// another pattern.
			p.DashStyle = DashStyle.Dot;
			this.SetPen(p);
			this.m_BorderStyle = BorderStyleEnum.Dashed;
		}

		/// <summary>
		/// constructor which creates a new class instance and fills it with values given in arguments
		/// </summary>
		/// <param name="color">border color</param>
		/// <param name="thickness">border thickness in pixels</param>
		/// <param name="style">dash style of the current border <seealso cref="DashStyle"/></param>
		public BorderDashed(System.Drawing.Color color, int thickness, DashStyle style)
			:base()
		{
			Pen p = new Pen(color, thickness);
			p.DashStyle = style;
			this.SetPen(p);
			// The style stays Dashed whatever dash pattern is passed, including Solid.
			this.m_BorderStyle = BorderStyleEnum.Dashed;
		}
	}
}
