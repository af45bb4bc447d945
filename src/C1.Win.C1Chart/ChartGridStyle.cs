/*
 * Describes axis gridlines as a line style that is hidden by default and drawn as a 1-pixel,
 * dashed, light-gray line. Visible, Spacing and AutoSpace are stored in internal fields; setting a
 * new Spacing can also switch automatic spacing off. CreatePen returns null while the grid is
 * hidden. ToString writes a summary, and the nested converter parses text against a ChartGridStyle
 * context.
 */
#region using

using System;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.C1ChartBase;
using System.Xml.Serialization;

#endregion

namespace C1.Win.C1Chart
{
	/// <summary>
	/// ChartGridStyle contains properties that affect the appearance of axis
	/// gridlines. 
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class ChartGridStyle : ChartLineStyle
	{
		#region fields
		internal bool GridVisible = false;
		internal bool AutoSpaceEnabled = true;
		internal double SpacingValue = 0.0;
		#endregion

		#region ctors
		/// <summary>
		/// Both constructors apply these defaults after the base constructor runs.
		/// </summary>
		private void CGS_Constructor()
		{
			ThicknessValue = 1;
			ColorValue = Color.LightGray;
			PatternValue = LinePatternEnum.Dash;
		}

		internal ChartGridStyle() : base()
		{
			CGS_Constructor();
		}

		internal ChartGridStyle(iNotifyChanges notify) : base(notify)
		{
			CGS_Constructor();
		}
		#endregion

		#region properties
		[DefaultValue(false),
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("Gets or sets the gridline visibility.")]
		[XmlAttribute]
		public bool Visible
		{
			get
			{
				return GridVisible;
			}
			set
			{
				GridVisible = value;
				NotifyChanges();
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(0.0),
		LocalizedDescription("Gets or sets gridline spacing in data coordinate units.")]
		[XmlAttribute]
		public double Spacing
		{
			get
			{
				return SpacingValue;
			}
			set
			{
				// Assigning the current value does nothing. A new value turns AutoSpace off only
				// when a change notifier is attached; without one, AutoSpace keeps its value.
				if (value != SpacingValue)
				{
					SpacingValue = value;
					if (this.ChangeNotifier != null)
						AutoSpaceEnabled = false;
					NotifyChanges();
				}
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(true),
		LocalizedDescription("Gets or sets automatic gridline spacing calculation.")]
		[XmlAttribute]
		public bool AutoSpace
		{
			get
			{
				return AutoSpaceEnabled;
			}
			set
			{
				AutoSpaceEnabled = value;
				NotifyChanges();
			}
		}

		public override System.Drawing.Color Color
		{
			get
			{
				return base.Color;
			}
			set
			{
				base.Color = value;
			}
		}

		[EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)]
		public new bool ShouldSerializeColor()
		{
			return (ColorValue != Color.LightGray);
		}

		[DefaultValue(LinePatternEnum.Dash)]
		public override LinePatternEnum Pattern
		{
			get
			{
				return base.Pattern;
			}
			set
			{
				base.Pattern = value;
			} // Pattern
		}
		#endregion

		internal override Pen CreatePen()
		{
			// Callers get null whenever the grid is hidden and must skip drawing in that case.
			if(GridVisible)
				return base.CreatePen();

			return null;
		}

		public override string ToString()
		{
			// Example: automatic spacing, spacing 0, hidden gives "AutoSpace,<base
			// text>,Spacing=0, Not Visible", and when visible it ends ",Visible".
			string sResult = string.Empty;

			if (this.AutoSpaceEnabled)
				sResult = "AutoSpace" ;
			else
				sResult = "ManualSpacing" ;

			sResult = sResult + "," + base.ToString() + ",Spacing=" + SpacingValue.ToString() + "," ;
			if (!this.GridVisible)
				sResult += " Not " ;
			sResult += "Visible";

			return sResult;
		}

		#region TypeConverter
		/// <summary>
		/// ChartGridStyle Type Converter
		/// </summary>
		public class TypeConverter : c1ChartToStringTypeConverter
		{
			protected override object ObjFromString(object obj, string str)
			{
				// callback to the object
				object context_obj = CreateContextObject(obj, typeof(ChartGridStyle));
				return base.ObjFromString(context_obj, str);
			}
		}
		#endregion
	}
}
