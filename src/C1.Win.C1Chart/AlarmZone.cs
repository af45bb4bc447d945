using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using C1.Win.C1ChartBase;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents an alarm zone of a PlotArea in the ChartArea.
	/// </summary>
    [System.ComponentModel.TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class AlarmZone
	{
		#region AlarmZone class fields
		private Chart3DPlot		plotarea = null;
		private string			name = null;
		private Color			p_bkgd = Color.Empty;
		private Color			p_fore = Color.Empty;
		private HatchStyle		pstyle = HatchStyle.BackwardDiagonal;
		private ChartRect		extents = ChartRect.Empty;
		private bool			pattern_visible = false;
		private bool			visible = false;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructs a new instance of the AlarmZone class.
		/// </summary>
		public AlarmZone(){}

		internal AlarmZone( Chart3DPlot plotarea )
		{
			this.plotarea = plotarea;
		}
		#endregion

		#region AlarmZone class methods

		internal void CopyFrom( AlarmZone az )
		{
			if (null == az)
				return;

			name = az.name;
			p_bkgd = az.p_bkgd;
			p_fore = az.p_fore;
			pstyle = az.pstyle;
			extents = az.Extents;
			pattern_visible = az.pattern_visible;
			visible = az.visible;

		}

		internal void Attach( Chart3DPlot pa, string autoName )
		{
			plotarea = pa;

			// A preset name is kept unless it is null or clashes with a zone the plot area already
			// lists, in which case the generated name replaces it.
			if (name == null || GetNameUnique(name) == false)
				name = autoName;
		}

		internal Chart3DPlot PlotArea
		{
			get{ return plotarea; }
		}

		/// <summary>
		/// Notifies the plot area that an AlarmZone property has changed.
		/// </summary>
		internal void NotifyChanged()
		{
			// Does nothing while the zone is not attached to a plot area.
			if (plotarea != null)
				plotarea.NotifyChanges();
		}

		/// <summary>
		/// Returns a new brush on each call, or null when the zone is hidden; with a pattern, the
		/// hatch is drawn in ForeColor over BackColor.
		/// </summary>
		internal Brush CreateBrush()
		{
			Brush brush = null;

			if (visible)
			{
				if (pattern_visible == true)
					brush = new HatchBrush(pstyle, this.ForeColor, this.BackColor);
				else
					brush = new SolidBrush(this.BackColor);
			}

			return brush;
		}

		/// <summary>
		/// Returns a new pen in ForeColor on each call, or null when the zone is hidden.
		/// </summary>
		internal Pen CreatePen()
		{
			Pen pen = null;
			if (visible)
			{
				pen = new Pen( this.ForeColor);
			}
			return pen;
		}

		internal ChartRect Extents
		{
			get{ return extents; }
		}

		#endregion

		#region AlarmZone Public Properties

		/// <summary>
		/// Gets or sets the name of the AlarmZone.
		/// The name can be used for indexing or simple identification.
		/// </summary>
		[
		LocalizedDescription("Gets or sets the name of the AlarmZone.  The name can be used for indexing or simple identification"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public string Name
		{
			get{ return name;}
			set
			{
				if (name != value)
				{
					// The check only runs once the zone has a plot area; a detached zone accepts
					// any name, including null.
					if (GetNameUnique(value) == false)
						throw new System.ArgumentException( LocalizationStrings.GetString("Alarm zones must have unique names."));

					name = value;

				}
			}
		}

		private bool GetNameUnique(string newName)
		{
			if (this.plotarea != null && this.plotarea.AlarmZones != null)
			{
				foreach(AlarmZone az in this.plotarea.AlarmZones)
				{
					if (az.Name == newName)
						return false;
				}
			}
			return true;
		}
        
        /// <summary>
        /// An empty color means "inherit": the plot area's style color is used, or the fallback d
        /// while the zone is detached.
        /// </summary>
        private Color BackColorDefault(Color c, Color d)
		{
			if (c.IsEmpty)
			{
                if( plotarea == null )
                    c = d;
                else
				    c = plotarea.Style.BackColor;
			}
			return c;
		}

        private Color ForeColorDefault( Color c, Color d )
        {
            if( c.IsEmpty )
            {
                if( plotarea == null )
                    c = d;
                else
                    c = plotarea.Style.ForeColor;
            }
            return c;
        }

		/// <summary>
		/// Gets or sets the background color of the AlarmZone.
		/// Inherits from PlotArea.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("Gets or sets the background color of the AlarmZone.  Inherits from PlotArea")
		]
		public Color BackColor
		{
			get
			{
				// Detached zones with no color set report LightGray.
				return BackColorDefault(p_bkgd, Color.LightGray);
			}
			set
			{ 
				p_bkgd = value; 
				NotifyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the foreground color of the AlarmZone.
		/// Inherits from PlotArea.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("Gets or sets the foreground color of the AlarmZone.  Inherits from PlotArea")
		]
		public Color ForeColor
		{
			get
			{
                // Detached zones with no color set report Black.
                return ForeColorDefault( p_fore, Color.Black );
			}
			set
			{ 
				p_fore = value; 
				NotifyChanged();
			}
		}

		/// <summary>
		/// Gets or sets whether the specified PatternStyle should be used to brush the background
		/// of the AlarmZone.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		LocalizedDescription("Gets or sets whether the specified PatternStyle should be used to brush the background of the AlarmZone")
		]
		public bool PatternVisible
		{
			get
			{ 
				return pattern_visible; 
			}
			set
			{ 
				pattern_visible = value; 
				NotifyChanged();
			}
		}
		
		/// <summary>
		/// Gets or sets the pattern style to be used if PatternVisible is true.
		/// The PatternStyle is penned in the AlarmZone ForeColor.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(HatchStyle.BackwardDiagonal),
		LocalizedDescription("Gets or sets the pattern style to be used if PatternVisible is true.  The PatternStyle is penned in the AlarmZone ForeColor")
		]
		public HatchStyle PatternStyle
		{
			get{ return pstyle; }
			set
			{ 
				pstyle = value;
				NotifyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the visibility of the AlarmZone.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		LocalizedDescription("Gets or sets the visibility of the AlarmZone")
		]
		public bool Visible
		{
			get
			{ 
				return visible; 
			}
			set
			{ 
				visible = value;
				NotifyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the near extent of the AlarmZone in X axis data coordinates.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("Gets or sets the near extent of the AlarmZone in X axis data coordinates.")
		]
		public double NearExtent
		{
			// The four extents share one ChartRect: near in X, lower in Y, far in Width and upper
			// in Height.
			get{ return extents.X; }
			set
			{
				extents.X = value;
				NotifyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the far extent of the AlarmZone in X axis data coordinates.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("Gets or sets the far extent of the AlarmZone in X axis data coordinates.")
		]
		public double FarExtent
		{
			get{ return extents.Width; }
			set
			{
				// The far extent itself is stored in the Width field.
				extents.Width = value;
				NotifyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the lower extent of the AlarmZone in Y axis data coordinates.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("Gets or sets the lower extent of the AlarmZone in Y axis data coordinates.")
		]
		public double LowerExtent
		{
			get{ return extents.Y; }
			set
			{
				extents.Y = value;
				NotifyChanged();
			}
		}

		/// <summary>
		/// Gets or sets the upper extent of the AlarmZone in Y axis data coordinates.
		/// </summary>
		[
		XmlAttribute,
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedDescription("Gets or sets the upper extent of the AlarmZone in Y axis data coordinates.")
		]
		public double UpperExtent
		{
			get{ return extents.Height; }
			set
			{
				// The upper extent itself is stored in the Height field.
				extents.Height = value;
				NotifyChanged();
			}
		}
		#endregion
	}

	/// <summary>
	/// Holds zero or more AlarmZone objects for the PlotArea, which represent a special
	/// shaded area of the chart plot area.
	/// </summary>
	[System.ComponentModel.Editor(typeof(AlarmZonesCollection.Editor), typeof(System.Drawing.Design.UITypeEditor))]
	public class AlarmZonesCollection : System.Collections.CollectionBase
	{

		#region AlarmZonesCollection instance variables
		private Chart3DPlot plotarea = null;

		#endregion

		#region Construction

		/// <summary>
		/// Constructs a new instance of the AlarmZonesCollection class.
		/// </summary>
		public AlarmZonesCollection()
		{
			plotarea = null;
		}

		internal AlarmZonesCollection( Chart3DPlot plotarea )
		{
			this.plotarea = plotarea;
		}
	
		/// <summary>
		/// Clears without notifying, then re-adds through AddNewZone so each copy gets this
		/// collection's plot area; the auto name is then overwritten by the source zone's name
		/// directly, without the uniqueness check in Name.
		/// </summary>
		internal void CopyFrom( AlarmZonesCollection azones )
		{
			base.Clear();

			foreach (AlarmZone azone in azones)
			{
				AlarmZone cazone = AddNewZone();
				cazone.CopyFrom(azone);
			}
		}

		#endregion

		internal Chart3DPlot PlotArea
		{
			get { return plotarea; }
			set { plotarea = value; }
		}

		/// <summary>
		/// Tries "zone0", "zone1", and so on, returning the first name not found by the name
		/// indexer; with zone0 and zone1 present it returns "zone2".
		/// </summary>
		private string autoName()
		{
			string newName = null;
			int i = 0;

			do
			{
				newName = "zone" + i.ToString();
				i++;
			}
			while ( this[newName] != null );
			
			return newName;
		}

		internal void NotifyChanged()
		{
			if (PlotArea != null)
				PlotArea.NotifyChanges();
		}

		#region AlarmZonesCollection Public Members

		/// <summary>
		/// Gets the specified AlarmZone from the collection by numeric index.
		/// </summary>
		[
		LocalizedDescription("Gets the specified AlarmZone from the collection by numeric index"),
		RefreshProperties(RefreshProperties.Repaint),
		]
		public AlarmZone this[int index]
		{
			get
			{
				return (AlarmZone)base.InnerList[index];
			}
		}

		/// <summary>
		/// Gets the specified AlarmZone from the collection by name.
		/// </summary>
		[
		LocalizedDescription("Gets the specified AlarmZone from the collection by name")
		]
		public AlarmZone this[string name]
		{
			get
			{
				for (int i=0;i<base.InnerList.Count;i++)
				{
					AlarmZone az = (AlarmZone)base.InnerList[i];
					// Returns the first match by name; null if none matches.
					if (az.Name == name)
						return az;

				}
				return null;
			}
		}

		/// <summary>
		/// Removes the specified AlarmZone from the collection.
		/// </summary>
		/// <param name="azone">The AlarmZone to remove.</param>
		public void Remove(AlarmZone azone)
		{
			// Removing a zone that is not in the list leaves the list unchanged, but observers are
			// still notified.
			base.InnerList.Remove(azone);
			NotifyChanged();
		}

		/// <summary>
		/// Only zones with no plot area are attached and named; a zone that already has one keeps
		/// it and its name unchanged.
		/// </summary>
		private void setName( AlarmZone azone )
		{
			if (azone.PlotArea == null)
				azone.Attach( plotarea, autoName() );
		}

		/// <summary>
		/// Adds an AlarmZone object to the end of the collection.
		/// </summary>
		/// <param name="azone">The AlarmZone object to be added to the collection.</param>
		/// <returns>The index of the azone.</returns>
		public int Add( AlarmZone azone )
		{
			// Add and Insert write to InnerList, which CollectionBase does not route through
			// OnInsert, so they name the zone themselves first.
			setName( azone );
			int index = base.InnerList.Add(azone);
			NotifyChanged();
			return index;
		}

		/// <summary>
		/// Inserts an AlarmZone into
		/// the collection of AlarmZones at the specified index.
		/// </summary>
		/// <param name="index">The index at which to add the AlarmZone.</param>
		/// <param name="azone">The AlarmZone to add.</param>
		public void Insert( int index, AlarmZone azone)
		{
			setName( azone );
			base.InnerList.Insert(index, azone);
			NotifyChanged();
		}

		/// <summary>
		/// Creates and returns a new AlarmZone, adding it to the end of the collection.
		/// </summary>
		/// <returns>The AlarmZone created.</returns>
		public AlarmZone AddNewZone()
		{
			AlarmZone azone = new AlarmZone();
			Add(azone);
			return azone;
		}

		/// <summary>
		/// Creates and returns a new AlarmZone, inserting it at the zero-based index specified.
		/// </summary>
		/// <param name="index">The insertion index.</param>
		/// <returns>The new AlarmZone.</returns>
		public AlarmZone InsertNewZone( int index )
		{
			AlarmZone azone = new AlarmZone();
			Insert( index, azone );
			return azone;
		}
		#endregion

        /// <summary>
        /// Called prior to when a new item is inserted into the collection.  Attaches the
        /// AlarmZone to the plot area and names it if needed.
        /// </summary>
        /// <param name="index">The insertion location.</param>
        /// <param name="value">The object being inserted.</param>
        protected override void OnInsert(int index, object value)
        {
            // Covers inserts made through the IList interface, such as those from the designer's
            // collection editor.
            setName( (AlarmZone)value );
            base.OnInsert(index, value);
        }


		/// <summary>
		/// Collection editor for the AlarmZonesCollection.
		/// </summary>
		public class Editor :  c1CollectionEditor
		{
			public Editor(Type type)		  : base(type)
			{}

			protected override void OnEditObjectChanged(object value)
			{
				// Tells the plot area to refresh after the designer edits the collection.
				if (value is AlarmZonesCollection)
				{
					AlarmZonesCollection azc = (AlarmZonesCollection)value;
					azc.NotifyChanged();
				}
			}

            public override object EditValue(System.ComponentModel.ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if ( value is AlarmZonesCollection )
                {
                    AlarmZonesCollection azc = (AlarmZonesCollection)value;
                    // Takes the chart from the collection's plot area before the base editor
                    // opens, so the collection must have a plot area at this point.
                    m_chart = azc.PlotArea.Chart;
                }
                return base.EditValue( context, provider, value );
            }
        }
	}
}
