/*
 * Positions a chart area so that it fills its container by default. Any negative default size or
 * location is replaced, so the area covers the given rectangle minus a computed margin on each
 * side.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Util.Styles;
using System.Xml.Serialization;

namespace C1.Win.C1ChartBase
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public abstract class baseChartArea : baseChartRect
	{
		internal baseChartArea(baseChartStyle c1Style, iChartRect ctrl)
			: base(c1Style, ctrl)
		{
			if (Style != null)
				Style.VerticalAlignment = AlignVertEnum.Top;
			m_compass = CompassEnum.West;
			m_visible = true;
			// getRegionCode returns this code when the area is visible and contains the queried
			// point.
			m_regionCode = 5;
			if (m_ChartStyle != null)
				m_ChartStyle.setAsDefaultStyle();
		}

		/// <summary>
		/// Adds a named style to the context of this rect's current style and passes that style
		/// along. It assumes m_ChartStyle is set.
		/// </summary>
		protected C1.Util.Styles.Style AddStyle(string sname)
		{
			C1.Util.Styles.Style us = m_ChartStyle.utilStyle();
			return us.GetContext().AddStyle(sname, m_ChartStyle.utilStyle());
		}

		#region	Position and Draw methods
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public override void AutoPosition(System.Drawing.Graphics g, Rectangle r)
		{
			int	w = SizeDefault.Width;
			int	h = SizeDefault.Height;
			int x = LocationDefault.X;
			int y = LocationDefault.Y;

			int rectMargin = _calculateRectMargin(r.Width, r.Height);
			
			// Example: r is 400x300 at the origin, so the margin is min(2 * 300 / 100 = 6, 5) = 5.
			// A fully automatic area becomes (5,5) with size 390x290. Explicit non-negative
			// defaults are kept as they are.
			if (w < 0 || h < 0)
			{
				if (w < 0)
					w = r.Width - 2 * rectMargin;
				if (h < 0)
					h = r.Height - 2 * rectMargin;
			}
			if (x < 0 || y < 0)
			{
				if (x < 0)
					x = r.Left + rectMargin;
				if (y < 0)
					y = r.Top + rectMargin;
			}
			m_location.X = x;
			m_location.Y = y;
			m_size.Width = w;
			m_size.Height = h;
		}
		#endregion
	}
}
