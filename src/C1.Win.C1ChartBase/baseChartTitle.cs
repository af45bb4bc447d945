/*
 * Creates a chart title rectangle that is visible from the start and positioned by the base class.
 * It is placed on the East side unless a compass is given.
 */
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Util.Styles;

namespace C1.Win.C1ChartBase
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class baseChartTitle : baseChartRect
	{
		public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl)
			: base(c1Style, ctrl)
		{
			m_compass = CompassEnum.East;
			m_visible = true;
		}

		public baseChartTitle(baseChartStyle c1Style, iChartRect ctrl, CompassEnum compass)
			: base(c1Style, ctrl)
		{
			m_compass = compass;
			m_visible = true;
		}
	}
}
