/*
 * Wraps a chart-base title object and forwards position, size, text, style and visibility to it,
 * casting Compass by numeric value. Location and Size combine the current values with
 * LocationDefault and SizeDefault, where -1 marks an unset coordinate. The ShouldSerialize and
 * Reset pairs treat (-1, -1) as the automatic state. The Style wrapper is created lazily and
 * cached.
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
/// Title
///

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Title
	{
		/// <summary>
		/// Every member forwards to this object. No shown code reassigns it after construction.
		/// </summary>
		internal baseChartTitle baseTitle = null;
		private Style m_style = null;

		/// <summary>
		/// Builds a standalone base title with both constructor arguments null.
		/// </summary>
		internal Title()
		{
			baseTitle = new baseChartTitle( null, null );
		}

		internal Title(baseChartTitle title)
		{
			baseTitle = title;
		}

		/// <summary>
		/// Returns null for a null base title. Otherwise each call gives a new wrapper over the
		/// shared base.
		/// </summary>
		internal static Title FromBaseTitle(baseChartTitle title)
		{
			if(title == null)
				return null;
			return new Title(title);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the general positioning of the object")]
		public CompassEnum Compass 
		{
			get
			{
				return (CompassEnum)baseTitle.Compass;
			}

			set 
			{
				baseTitle.Compass = ( C1.Win.C1ChartBase.CompassEnum )value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the location of the object in chart control client coordinates.  Modifying this value will change LocationDefault")]
		public Point Location
		{
			get
			{
				// Coordinates left at -1 fall back to the current location. If both are -1, the
				// current location is returned whole. For example, LocationDefault (30, -1) with
				// Location (5, 12) gives (30, 12).
				int x = baseTitle.LocationDefault.X;
				int y = baseTitle.LocationDefault.Y;

				if (x != -1 || y != -1)
				{

					if( x == -1 )
					{
						x = baseTitle.Location.X;
					}

					if( y == -1 )
					{
						y = baseTitle.Location.Y;
					}

					return new Point( x, y );
				}
				else
				{
					return baseTitle.Location;
				}
			}
			set
			{
				baseTitle.Location = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the size of the object in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		public Size Size
		{
			get
			{
				// A width or height of -1 in SizeDefault is filled from the current size. For
				// example, SizeDefault (-1, 25) with Size (300, 18) gives (300, 25).
				int width = baseTitle.SizeDefault.Width;
				int height = baseTitle.SizeDefault.Height;

				if( width != -1 || height != -1 )
				{
					if( width == -1 )
					{
						width = baseTitle.Size.Width;
					}

					if( height == -1 )
					{
						height = baseTitle.Size.Height;
					}

					return new Size( width, height );
				}
				else
				{
					return baseTitle.Size;
				}
			}
			set
			{
				baseTitle.Size = value;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the default location of the object.  Negative values will allow autopositioning.")]
		public Point LocationDefault
		{
			get
			{
				return baseTitle.LocationDefault;
			}
			set
			{
				baseTitle.LocationDefault= value;
			}
		}

		/// <summary>
		/// Serializes unless both coordinates are exactly -1, which ResetLocationDefault restores.
		/// </summary>
		public bool ShouldSerializeLocationDefault()
		{
			return baseTitle.LocationDefault.X != -1 || baseTitle.LocationDefault.Y != -1;
		}

		public void ResetLocationDefault()
		{
			baseTitle.LocationDefault = new Point( -1, -1);
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the default size of the object.  Negative values will allow autopositioning.")]
		public Size SizeDefault
		{
			get
			{
				return baseTitle.SizeDefault;
			}
			set
			{
				baseTitle.SizeDefault = value;
			}
		}

		/// <summary>
		/// Serializes unless both dimensions are exactly -1, which ResetSizeDefault restores.
		/// </summary>
		public bool ShouldSerializeSizeDefault()
		{
			return baseTitle.SizeDefault.Width != -1 || baseTitle.SizeDefault.Height != -1;

		}

		public void ResetSizeDefault()
		{
			baseTitle.SizeDefault = new Size( -1, -1 );
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the primary text of the object")]
		[DefaultValueAttribute("")]
		public string Text
		{
			get
			{
				return baseTitle.Text;
			}
			set
			{
				baseTitle.Text = value;
			}
		}

		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the object style.  A object's style usually inherits from its parent object ")]
		public Style Style 
		{
			get
			{
				// Built on first access. If the base style is null, the cache stays empty and the
				// next read tries again.
				if(m_style == null)
					m_style = Style.FromBaseStyle(baseTitle.Style);
				return m_style;
			}
		}

		/// <summary>
		/// True when the base style has any attribute set. ResetStyle clears all of them.
		/// </summary>
		public bool ShouldSerializeStyle()
		{
			return baseTitle.Style.HasAnyAttributes();
		}

		public void ResetStyle()
		{
			baseTitle.Style.ClearAllAttributes();
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		[LocalizedDescription("Gets or sets the object visibility")]
		[DefaultValueAttribute(true)]
		public bool Visible
		{
			get
			{
				return baseTitle.Visible;
			}
			set
			{
				baseTitle.Visible = value;
			}
		}
	}
}
