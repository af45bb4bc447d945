using System;
using System.Drawing.Printing;
using System.Drawing;

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Double border class, which just fills space with two consequently shifted rectangle borders
	/// </summary>
	public class BorderDouble : BorderMulti
	{
		/// <summary>
		/// constructor which creates a new class instance and fills it with values given in arguments
		/// </summary>
		/// <param name="color">double border internal color</param>
		/// <param name="thickness">double border outside thickness in pixels (each side border thickness)</param>
		public BorderDouble(System.Drawing.Color color, int thickness)
		{
			BuildMultiBorder(color, 2, thickness, thickness);
			this.m_BorderStyle = BorderStyleEnum.Double;
		}

		/// <summary>
		/// constructor which creates a new class instance and fills it with values given in arguments
		/// </summary>
		/// <param name="color">double border internal color</param>
		/// <param name="thickness">double border outside thickness in pixels (each side border thickness)</param>
		/// <param name="spacing">space between double borders in pixels</param>
		public BorderDouble(System.Drawing.Color color, int thickness, int spacing)
		{
			// The line count is always 2 here; only the gap between the lines is chosen by the
			// caller.
			BuildMultiBorder(color, 2, thickness, spacing);
			this.m_BorderStyle = BorderStyleEnum.Double;
		}
	}
}
