/*
 * Wraps a chart-base legend object and forwards each public property and method to it, casting
 * between the public enums and the base enums by their numeric value. The base object holds two
 * kinds of placement: the current Location and Size, and LocationDefault and SizeDefault, where -1
 * marks a coordinate that has not been fixed. The Location and Size getters merge the two, with
 * any fixed default coordinate taking priority. The ShouldSerialize and Reset pairs let the
 * designer skip values still at their sentinel or default. The Style wrapper is created on first
 * access and cached.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Win.C1ChartBase;
using C1.Util;
using C1.Util.Localization;
using C1.Util.Licensing;
using C1.Util.Styles;
using C1.Win.C1Chart;

////////////////
/// Legend
///

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Legend
	{
		/// <summary>
		/// Every member reads or writes through this object, and no shown code replaces it after
		/// construction.
		/// </summary>
		internal ChartLegend baseLegend = null;
		/// <summary>
		/// Cached wrapper over the base legend's style, filled on the first Style read.
		/// </summary>
		private Style m_style = null;

		/// <summary>
		/// Creates a standalone base legend, passing null for both constructor arguments.
		/// </summary>
		internal Legend()
		{
			baseLegend = new ChartLegend( null, null );
		}

		internal Legend(ChartLegend legend)
		{
			baseLegend = legend;
		}

		/// <summary>
		/// A null base legend gives null rather than a wrapper. Each call builds a new wrapper, so
		/// two calls on the same base give distinct objects that share one state.
		/// </summary>
		internal static Legend FromBaseLegend(ChartLegend legend)
		{
			if(legend == null)
				return null;
			return new Legend(legend);
		}


		/// <summary>
		/// Passes the hit test straight to the base legend. The group and series indices it writes
		/// come back to the caller through the ref arguments.
		/// </summary>
		public bool SeriesFromCoord( int XCoord, int YCoord, ref int GroupIndex, ref int SeriesIndex )
		{
			return baseLegend.HitTestSeries( XCoord, YCoord, ref GroupIndex, ref SeriesIndex );
		}

		public Rectangle RectFromSeries( int GroupIndex, int SeriesIndex )
		{
			return baseLegend.GetSeriesRect( GroupIndex, SeriesIndex );
		}

		/// <summary>
		/// The cast works by numeric value, so this enum and the base CompassEnum must keep
		/// matching values.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the general positioning of the legend")]
		public CompassEnum Compass 
		{
			get
			{
				return (CompassEnum)baseLegend.Compass;
			}

			set 
			{
				baseLegend.Compass = ( C1.Win.C1ChartBase.CompassEnum )value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the location of the legend in chart control client coordinates.  Modifying this value will change LocationDefault")]
		public Point Location
		{
			get
			{
				// A default coordinate of -1 means unset. If both are -1, the current location is
				// returned as it is. Otherwise only the unset coordinate is taken from the current
				// location. For example, LocationDefault (-1, 40) with Location (120, 10) gives
				// (120, 40).
				int x = baseLegend.LocationDefault.X;
				int y = baseLegend.LocationDefault.Y;

				if (x != -1 || y != -1)
				{
					if( x == -1 )
					{
						x = baseLegend.Location.X;
					}
					
					if( y == -1 )
					{
						y = baseLegend.Location.Y;
					}

					return new Point( x, y );
				}
				else
				{
					return baseLegend.Location;
				}
			}
			set
			{
				baseLegend.Location = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the size of the legend in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		public Size Size
		{
			get
			{
				// Merges in the same way as Location. For example, SizeDefault (200, -1) with Size
				// (150, 60) gives (200, 60), and SizeDefault (-1, -1) returns Size unchanged.
				int width = baseLegend.SizeDefault.Width;
				int height = baseLegend.SizeDefault.Height;

				if( width != -1 || height != -1 )
				{
					if( width == -1 )
					{
						width = baseLegend.Size.Width;
					}

					if( height == -1 )
					{
						height = baseLegend.Size.Height;
					}

					return new Size( width, height );
				}
				else
				{
					return baseLegend.Size;
				}
			}
			set
			{
				baseLegend.Size = value;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the default location of the legend.  Negative values will allow autopositioning.")]
		public Point LocationDefault
		{
			get
			{
				return baseLegend.LocationDefault;
			}
			set
			{
				baseLegend.LocationDefault = value;
			}
		}

		/// <summary>
		/// Serializes only when at least one coordinate is not exactly -1. The value (-1, -1) is
		/// the automatic state that ResetLocationDefault writes back.
		/// </summary>
		public bool ShouldSerializeLocationDefault()
		{
			return baseLegend.LocationDefault.X != -1 || baseLegend.LocationDefault.Y != -1;
		}

		public void ResetLocationDefault()
		{
			baseLegend.LocationDefault = new Point( -1, -1);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the default size of the legend.  Negative values will allow autopositioning.")]
		public Size SizeDefault
		{
			get
			{
				return baseLegend.SizeDefault;
			}
			set
			{
				baseLegend.SizeDefault = value;
			}
		}

		/// <summary>
		/// Mirrors ShouldSerializeLocationDefault. The value (-1, -1) is the automatic size
		/// restored by ResetSizeDefault.
		/// </summary>
		public bool ShouldSerializeSizeDefault()
		{
			return baseLegend.SizeDefault.Width != -1 || baseLegend.SizeDefault.Height != -1;

		}

		public void ResetSizeDefault()
		{
			baseLegend.SizeDefault = new Size( -1, -1 );
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValueAttribute("")]
		[LocalizedDescription("Gets or sets the primary text of the legend")]
		public string Text
		{
			get
			{
				return baseLegend.Text;
			}
			set
			{
				baseLegend.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the legend style. The legend style inherits from the C1Chart style")]
		public Style Style 
		{
			get
			{
				// If the base style is null, FromBaseStyle returns null and the cache stays empty,
				// so the next read tries again.
				if(m_style == null)
					m_style = Style.FromBaseStyle(baseLegend.Style);
				return m_style;
			}
		}

		/// <summary>
		/// Serialized when the base style has any attribute set. ResetStyle clears all of them,
		/// which returns this to false.
		/// </summary>
		public bool ShouldSerializeStyle()
		{
			return baseLegend.Style.HasAnyAttributes();
		}

		public void ResetStyle()
		{
			baseLegend.Style.ClearAllAttributes();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the legend visibility")]
		public bool Visible
		{
			get
			{
				return baseLegend.Visible;
			}
			set
			{
				baseLegend.Visible = value;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the legend orientation")]
		public LegendOrientationEnum Orientation
		{
			get
			{
				// Converts by numeric value between LegendOrientationEnum and the base OpMode.
				return (LegendOrientationEnum)baseLegend.Orientation;
			}
			set
			{
				baseLegend.Orientation = ( C1.Win.C1ChartBase.OpMode )value;
			}
		}

		/// <summary>
		/// OpMode.Option1 counts as the default: it is not serialized, and ResetOrientation writes
		/// it back. Both methods are hidden from editors and the property browser.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeOrientation()
		{
			return baseLegend.Orientation != C1.Win.C1ChartBase.OpMode.Option1;
		}

		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public void ResetOrientation()
		{
			baseLegend.Orientation = C1.Win.C1ChartBase.OpMode.Option1;
		}


		[RefreshProperties(RefreshProperties.Repaint)]
		[DefaultValueAttribute(false)]
		[LocalizedDescription("Gets or sets whether the group order in legend is reversed. Use LegendReversed property of ChartGroup to reverse series order.")]
		public bool Reversed
		{
			get
			{
				return baseLegend.LegendReversed;
			}
			set
			{
				baseLegend.LegendReversed = value;
			}
		}
	}
}
