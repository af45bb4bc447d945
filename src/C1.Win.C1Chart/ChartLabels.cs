namespace C1.Win.C1Chart
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Xml.Serialization;
	using C1.Util.Localization;
	using C1.Win.C1ChartBase;

	/// <summary>
	/// Summary description for ChartLabel.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal class ChartLabel : baseChartRect, IDisposable, iNotifyChanges
	{
		#region Class Members
		private void initLabel()
		{
			m_regionCode = 10;
		}
		private	AttachMethodEnum		m_attachMethod	= AttachMethodEnum.Coordinate;
		private	AttachMethodData		m_attachData	= new AttachMethodData();
										
		private	bool					m_connected		= false;	// don't draw line
		private	int						m_offset		= 0;
		private	System.Drawing.Point	[]m_pointConnect= new Point[] {ChartPoint.EmptyPoint, ChartPoint.EmptyPoint};
		private	bool					m_valid			= true;
		private	LabelCompassEnum		m_lcompass		= LabelCompassEnum.East;

		internal	string					m_name			= null;
		private string m_styleName = String.Empty;
		#endregion
		#region constructors
		/// <summary>
		/// Starts with no style or chart. The owning LabelsCollection supplies both in
		/// InitializeLabel.
		/// </summary>
		public ChartLabel() : base (null)
		{
			initLabel();
		}
		// used by creation from the container it is in
		internal ChartLabel(baseChartStyle c1Style, C1Chart chart) : base(c1Style, chart)
		{
			initLabel();
			m_attachData.SetOwner(m_owner);
		}

		internal ChartLabel createNewChartLabel(C1Chart chart, baseChartStyle parentStyle)
		{
			baseChartStyle c1s = parentStyle.CreateInheritingStyle(m_styleName);
			return new ChartLabel(c1s, chart);
		}

		internal void fromOther(ChartLabel other)
		{
			base.fromOther(other);
			m_attachMethod = other.m_attachMethod;
			m_attachData.CopyFrom(other.m_attachData);
			m_connected = other.m_connected;
			m_offset = other.m_offset;
			m_pointConnect = other.m_pointConnect;
			m_valid = other.m_valid;
			m_lcompass = other.m_lcompass;
			m_name = other.m_name;
			m_styleName = other.m_styleName;
		}
		#endregion
		#region internal

		internal string StyleName
		{
			get
			{
				string s = String.Empty;
				// A non-empty stored name wins. Otherwise the name comes from the style, but only
				// when the label has an owner.
				if (this.m_styleName != null && this.m_styleName != String.Empty)
					s = m_styleName;
				else if (this.m_owner != null && this.m_ChartStyle != null)
					s = m_ChartStyle.GetStyleName();
				return s;
			}
			set
			{
				this.m_styleName = value;
			}
		}

		internal C1Chart _chart
		{
			get { return (C1Chart)m_owner; }
			set 
			{ 
				m_owner = value;
				m_attachData.SetOwner(m_owner);
			}
		}
		internal iPlotCache mCache
		{
			get
			{
				// A GroupIndex outside the chart's groups gives null, and AutoPosition then treats
				// any non-Coordinate attachment as invalid.
				int gi = m_attachData.GroupIndex;
				if (gi >= 0 && gi < _chart.ChartGroups.Count)
					return _chart.ChartGroups[gi]._plotCache;
				return null;
			}
		}

		// self explanatory
		internal Point nopoint
		{
			get	{ return ChartPoint.EmptyPoint; }
		}
		internal PointF nopointf
		{
			get { return ChartPoint.NaNF; }
		}
		internal bool isPoint(Point p)
		{
			return ChartPoint.HasValuePoint(p);
		}
		internal bool isPoint(PointF pf)
		{
			return ChartPoint.HasValuePointF(pf);
		}
		#endregion
		#region interfaces

		public void Dispose()
		{
			// The style is detached and cleared, so calling this a second time does nothing.
			if (m_ChartStyle != null)
			{
				m_ChartStyle.DetachStyle();
				m_ChartStyle = null;
			}
		}
		#endregion
		#region public properties
		/// <summary>
		/// Gets or sets the label name
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the label name")]
				public string Name
		{
			get
			{
				// The fallback order is explicit name, then non-empty Text, then ToString().
				if (m_name == null)
					if (m_text == null || m_text.Equals(String.Empty))
						return ToString();
					else
						return m_text;
				else
					return m_name;
			}
			set { m_name = value; }
		}

		/// <summary>
		/// Gets or sets the attachment data for the label
		/// </summary>
		[LocalizedDescription("Gets or sets the attachment data for the label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AttachMethodData AttachMethodData
		{
			get {return m_attachData;}
			set 
			{
				// The object is replaced only when its values differ. The new object is bound to
				// this label's owner so it can resolve data against the chart.
				if (m_attachData.HasSameValues(value) == false)
				{
					m_attachData = value;
					m_attachData.SetOwner(m_owner);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the label attachment method
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the label attachment method")]
		public AttachMethodEnum AttachMethod
		{
			get {return m_attachMethod;}
			set
			{
				if (value != m_attachMethod)
				{
					m_attachMethod = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether a connecting line is drawn to an associated data point
		/// </summary>
		[LocalizedDescription("Gets or sets whether a connecting line is drawn to an associated data point")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Connected
		{
			get { return m_connected; }
			set
			{
				m_connected = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the offset distance from an associated data point
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the offset distance from an associated data point")]
		public int Offset
		{
			get { return m_offset; }
			set	
			{
				m_offset = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the position of the label relative it's specified location
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the position of the label relative it's specified location")]
		public LabelCompassEnum Compass
		{
			get	{ return m_lcompass; }
			set
			{
				m_lcompass = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the style the ChartLabel
		/// </summary>
		public baseChartStyle Style
		{
			get { return m_ChartStyle; }
		}

		#endregion
		#region public methods

		/// <summary>
		/// Computes the position and size of the label.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		public override void AutoPosition(Graphics g, Rectangle r)
		{
			// The connection points are reset on every pass. Without this, a line left over from
			// an earlier successful position could be drawn after attachment fails.
			m_pointConnect[0] = nopoint;
			m_pointConnect[1] = nopoint;

			// Only Coordinate attachment can be resolved without a plot cache, which needs a valid
			// GroupIndex. Any other method marks the label invalid, and Draw then skips it.
			if (mCache == null && m_attachMethod != AttachMethodEnum.Coordinate)
			{
				m_valid = false;
				return;
			}
			m_valid = true;

			// handle attach method initial conditions
			switch (m_attachMethod)
			{
				case AttachMethodEnum.Coordinate:
					m_location = new ChartPoint(
						m_attachData.X, 
						m_attachData.Y).ToPoint();
					// Both connection endpoints start at the anchor, and later only [1] is shifted
					// by the offset. They are set only for a non-zero offset, because Draw
					// connects only in that case.
					if (m_offset != 0) m_pointConnect[0] = m_pointConnect[1] = m_location;
					break;

				case AttachMethodEnum.DataCoordinate:
					// get coordinate DC->CC
					Point dcLoc = mCache.getCoordFromDataCoord(m_attachData.X, m_attachData.Y); 
					if (isPoint(dcLoc) == false)
					{
						m_location = Point.Empty;
						m_valid = false;
	
						return;
					}
					m_location = dcLoc;
					if (m_offset != 0) m_pointConnect[0] = m_pointConnect[1] = m_location;
					break;

				case AttachMethodEnum.DataIndex:

					Point dpLoc = nopoint;
					try
					{
						dpLoc = mCache.getChartDataPointPosition(
							m_attachData.SeriesIndex, 
							m_attachData.PointIndex);
					}
					catch (Exception) {}

					if (isPoint(dpLoc) == false)
					{
						m_location = Point.Empty;
						m_valid = false;
	
						return;
					}
					m_location = dpLoc;
					if (m_offset != 0) m_pointConnect[0] = m_pointConnect[1] = m_location;
					break;

				case AttachMethodEnum.DataIndexY:

					Point dpLocY = nopoint;
					try
					{
						dpLocY = mCache.getChartDataPointPosition(
							m_attachData.SeriesIndex, 
							m_attachData.PointIndex);
					}
					catch (Exception) {}

					if (isPoint(dpLocY) == false)
					{
						m_location = Point.Empty;
						m_valid = false;
	
						return;
					}

					// get nominal coordinate center
					PointF dpLocYf = nopointf;
					// Data X = 0 at the attached Y value gives a screen point at that Y level.
					// Along the other axis, the point's own screen coordinate is then used, so the
					// label follows the data point along that axis but sits at AttachMethodData.Y.
					Point dpRef = mCache.getCoordFromDataCoord(0, m_attachData.Y);
					if (isPoint(dpRef) == false)
					{
						m_location = Point.Empty;
						m_valid = false;
	
						return;
					}
					dpLocYf = asPointF(dpRef);
	
					// When the chart is inverted the axes swap, so the point's screen Y is kept
					// instead of its X.
					if (_chart.InternalChartArea.Inverted)
					{
						dpLocYf.Y = dpLocY.Y;
					}
					else
					{
						dpLocYf.X = dpLocY.X;
					}
	
					m_location = Point.Round(dpLocYf);
					if (m_offset != 0) m_pointConnect[0] = m_pointConnect[1] = m_location;
					break;

				default:
					m_location = m_locationDefault;
					break;
			}

			// autocompute size here if auto
			m_size = m_sizeDefault;
			// -1 in SizeDefault means the size is worked out automatically. Only a dimension that
			// is zero or less is replaced by the measured content. For example, (120, -1) keeps
			// width 120 and measures the height.
			if (m_size.Height == -1 || m_size.Width == -1)
			{
				Size ms = GetContentSize(g, m_size);
				if (m_size.Width <= 0)
					m_size.Width = ms.Width;
				if (m_size.Height <= 0)
					m_size.Height = ms.Height;
			}

			// handle compass directions
			PointF cPoint = PointF.Empty;
			ChartPoint aaxis = ChartPoint.Zero;

			switch (m_lcompass)
			{
				case LabelCompassEnum.Orthogonal:
				{
					// When there is no cache, the attach method must be Coordinate, because other
					// methods returned earlier. So X and Y are client coordinates here, and the
					// direction is taken relative to the centre of the plot area.
					if (mCache != null)
						aaxis = mCache.getUnitOrthogonalOffsets(
							m_attachData.SeriesIndex,
							m_attachData.PointIndex);
					else
					{
						Chart3DPlot plotRect = _chart.ChartArea.PlotArea.plotAreaCore;
						aaxis = PlotCacheBase.GetUnitVector(
							m_attachData.X,
							m_attachData.Y,
							(plotRect._left + plotRect._right) / 2,
							(plotRect._top + plotRect._bottom) / 2);
					}

					// A NaN direction leaves cPoint at zero. The label is then centred on the
					// anchor and the offset has no effect.
					if (double.IsNaN(aaxis.X) == false && double.IsNaN(aaxis.Y) == false)
						cPoint = aaxis.ToPointF();
				}
					break;
				
				case LabelCompassEnum.Radial:
				{
					if (mCache != null)
						aaxis = mCache.getUnitRadialOffsets(
							m_attachData.SeriesIndex,
							m_attachData.PointIndex);
					else
					{
						Chart3DPlot plotRect = _chart.ChartArea.PlotArea.plotAreaCore;
						aaxis = PlotCacheBase.GetUnitVector(
							m_attachData.X,
							m_attachData.Y,
							(plotRect._left + plotRect._right) / 2,
							(plotRect._top + plotRect._bottom) / 2);
					}
						
					if (double.IsNaN(aaxis.X) == false && double.IsNaN(aaxis.Y) == false)
						cPoint = aaxis.ToPointF();
				}
					break;
				
				// These are unit vectors in screen space, where Y grows downward, so North is -1.
				// The diagonals use 1/sqrt(2) on each axis, so a diagonal offset has the same
				// length as a straight one.
				case LabelCompassEnum.North:		cPoint.X =  0.00000000f; cPoint.Y = -1.00000000f;	break;
				case LabelCompassEnum.NorthEast:	cPoint.X =  0.70710677f; cPoint.Y = -0.70710677f;	break;
				case LabelCompassEnum.East:      	cPoint.X =  1.00000000f; cPoint.Y =  0.00000000f;	break;
				case LabelCompassEnum.SouthEast:	cPoint.X =  0.70710677f; cPoint.Y =  0.70710677f;	break;
				case LabelCompassEnum.South:     	cPoint.X =  0.00000000f; cPoint.Y =  1.00000000f;	break;
				case LabelCompassEnum.SouthWest:	cPoint.X = -0.70710677f; cPoint.Y =  0.70710677f;	break;
				case LabelCompassEnum.West:      	cPoint.X = -1.00000000f; cPoint.Y =  0.00000000f;	break;
				case LabelCompassEnum.NorthWest:	cPoint.X = -0.70710677f; cPoint.Y = -0.70710677f;	break;
				default: break;
			}

			// Rounding turns each direction component into -1, 0 or 1, and a diagonal's 0.707
			// rounds to 1. For Orthogonal or Radial, a component under 0.5 in size rounds to 0, so
			// the box is centred on that axis instead of pushed to one side.
			int signX = (int)Math.Round(cPoint.X);
			int signY = (int)Math.Round(cPoint.Y);

			// A negative offset moves the label to the opposite side of the anchor. The alignment
			// is flipped as well, so the box still sits on the far side, away from the anchor.
			if (m_offset < 0)
			{
				signX = -signX;
				signY = -signY;
			}

			// The label is drawn from its top-left corner, so the corner is moved to suit the
			// direction. For example, West with width 80 gives X -= 80, which puts the right edge
			// on the anchor. With signX 0 the box is centred on the anchor.
			switch (signX)
			{
				case -1: m_location.X -= m_size.Width; break; // left side, shift by the full width
				case  0: m_location.X -= m_size.Width/2; break; // need to shift left a bit
				case  1: break; // right side, top left is ok
			}

			switch (signY)
			{
				case -1: m_location.Y -= m_size.Height; break; // above, shift by the full height
				case  0: m_location.Y -= m_size.Height/2; break; // need to shift up
				case  1: break; // below, top left is ok
			}


			// The anchor moves along the direction by Offset pixels; for example, East with Offset
			// -10 moves it 10 to the left. Only the second connection point moves with it, so the
			// connecting line runs from the data point to the shifted anchor. With Offset 0
			// nothing moves and both points stay empty.
			int l = asInt(cPoint.X * m_offset);
			m_location.X += l;
			m_pointConnect[1].X += l;
			l = asInt(cPoint.Y * m_offset);
			m_location.Y += l;
			m_pointConnect[1].Y += l;
		}

		/// <summary>
		/// Draws the label in the specified rect and Graphics.
		/// </summary>
		/// <param name="g"></param>
		/// <param name="r"></param>
		public override void Draw(Graphics g, Rectangle r)
		{
			// The position is worked out again on every paint, so changes in data or layout show
			// up without a separate layout step.
			AutoPosition(g, r);
			if (m_valid)
			{
				base.Draw(g, r);
				if (m_connected && m_offset != 0)
				{
					if (m_pointConnect.Equals(Point.Empty)) return;
					// The line is drawn only when both ends lie inside the drawing rectangle. The
					// label itself is still drawn when they don't.
					if (r.Contains(m_pointConnect[0]) && r.Contains(m_pointConnect[1]))
					{
						Pen p = new Pen(Style.ForeColor);
						g.DrawLine(p, m_pointConnect[0], m_pointConnect[1]);
						p.Dispose();
					}
				}
			}
		}
		#endregion

	}

	/// <summary>
	/// Wraps the internal ChartLabel object, wrapping outward facing properties
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class Label
	{
		#region private variables
		private ChartLabel m_label = null;
		private Style l_style = null;
		
		#endregion
		#region constructors and internal
		/// <summary>
		/// New Label.
		/// </summary>
		public Label()
		{
			m_label = new ChartLabel();
		}
		/// <summary>
		/// Creates a new instance of Label from the specified instance of ChartLabel
		/// </summary>
		/// <param name="label">instance of ChartLabel to wrap</param>
		internal Label(ChartLabel label)
		{
			m_label = label;
		}
		/// <summary>
		/// Provides access to the base ChartLabel object
		/// </summary>
		internal ChartLabel _label
		{
			get { return m_label; }
		}
		#endregion
		#region public methods
		/// <summary>
		/// Disposes of all allocated memory by this object.
		/// </summary>
		public void Dispose()
		{
			if (m_label != null)
			{
				m_label.Dispose();
			}
		}		
		/// <summary>
		/// Notifies the wrapped label of changes so that the chart is invalidated
		/// </summary>
		internal void NotifyChanges()
		{
			if (m_label != null)
                m_label.NotifyChanges();
		}
		#endregion
		#region public properties

		// always redirect back to the label

		/// <summary>
		/// Gets or sets the attachment data for the label
		/// </summary>
		[LocalizedDescription("Gets or sets the attachment data for the label")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AttachMethodData AttachMethodData
		{
			get {return m_label.AttachMethodData;}
			set
			{
				m_label.AttachMethodData = value;
			}
		}
		/// <summary>
		/// Gets or sets the label attachment method
		/// </summary>
		[LocalizedDescription("Gets or sets the label attachment method")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public AttachMethodEnum AttachMethod
		{
			get {return m_label.AttachMethod;}
			set
			{
				m_label.AttachMethod = value;
			}
		}
		/// <summary>
		/// Gets or sets whether a connecting line is drawn to an associated data point
		/// </summary>
		[LocalizedDescription("Gets or sets whether a connecting line is drawn to an associated data point")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public bool Connected
		{
			get { return m_label.Connected; }
			set
			{
				m_label.Connected = value;
			}
		}
		/// <summary>
		/// Gets or sets the offset distance from an associated data point
		/// </summary>
		[LocalizedDescription("Gets or sets the offset distance from an associated data point")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Offset
		{
			get { return m_label.Offset; }
			set	
			{
				m_label.Offset = value;
			}
		}
		/// <summary>
		/// Gets or sets the position of the label relative it's specified location
		/// </summary>
		[LocalizedDescription("Gets or sets the position of the label relative it's specified location")]
		[XmlAttribute]
		[RefreshProperties(RefreshProperties.Repaint)]
		public LabelCompassEnum Compass
		{
			get	{ return m_label.Compass; }
			set
			{
				m_label.Compass = value;
			}
		}

		/// <summary>
		/// Gets the style the ChartLabel
		/// </summary>
		internal baseChartStyle _style
		{
			get { return m_label.Style; }
		}
		/// <summary>
		/// Gets the Style object of the label.  Inherits from the ChartLabels.DefaultLabelStyle property
		/// </summary>
		[LocalizedDescription("Gets the Style object of the label.  Inherits from the ChartLabels.DefaultLabelStyle property")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Style Style
		{
			get
			{
				// Created once on first use and then reused.
				if (l_style == null)
					l_style = Style.FromBaseStyle(m_label.Style);
				return l_style;
			}
		}
		/// <summary>
		/// Should Serialize the chartlabel style
		/// </summary>
		public bool ShouldSerializeStyle() {return this.Style.BaseStyle.HasAnyAttributes();}
		/// <summary>
		/// Reset the chartlabel style
		/// </summary>
		public void ResetStyle() {this.Style.BaseStyle.ClearAllAttributes(); }

		[XmlAttribute, DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		internal string StyleName
		{
			get{return m_label.StyleName;}
			set{m_label.StyleName = value;}
		}
		/// <summary>
		/// Gets the location of the label in chart control client coordinates.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the location of the label in chart control client coordinates.")]
		public System.Drawing.Point Location
		{
			get { return m_label.Location; }
		}
		/// <summary>
		/// Gets or sets the size of the label in chart control client coordinates.  Modifying this value will change SizeDefault.
		/// </summary>
		[LocalizedDescription("Gets or sets the size of the label in chart control client coordinates.  Modifying this value will change SizeDefault.")]
		[XmlAttribute, DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[RefreshProperties(RefreshProperties.Repaint)]
		public System.Drawing.Size  Size
		{
			get { return m_label.Size; }
			set { m_label.Size = value; }
		}
		/// <summary>
		/// Gets or sets the default size of the object.  Negative values will allow autopositioning.
		/// </summary>
		[LocalizedDescription("Gets or sets the default size of the object.  Negative values will allow autopositioning."), RefreshProperties(RefreshProperties.Repaint), XmlAttribute]
		public System.Drawing.Size SizeDefault {get{return m_label.SizeDefault;} set{m_label.SizeDefault = value;}}
		/// <summary>
		/// ShouldSerializeSizeDefault
		/// </summary>
		/// <returns>Bool</returns>
		public bool ShouldSerializeSizeDefault(){return (m_label.SizeDefault.Width!=-1 || m_label.SizeDefault.Height!=-1);}
		/// <summary>
		/// ResetSizeDefault
		/// </summary>
		public void ResetSizeDefault(){m_label.SizeDefault = new Size(-1, -1);}

		/// <summary>
		/// Get or sets the text of the label.
		/// </summary>
		[LocalizedDescription("Get or sets the text of the label.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public string Text
		{
			get { return m_label.Text; }
			set { m_label.Text = value; }
		}

		/// <summary>
		/// Gets or sets the label name
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the label name")]
		[XmlAttribute]
		public string Name
		{
			get
			{
				if (m_label == null)
					return null;
				return m_label.Name;
			}
			set { m_label.Name = value; }
		}

		/// <summary>
		/// Gets or sets the label visibility
		/// </summary>
		[LocalizedDescription("Gets or sets the label visibility")]
		[RefreshProperties(RefreshProperties.Repaint)]
		[XmlAttribute]
		public bool Visible
		{
			get { return m_label.Visible; }
			set { m_label.Visible = value; }
		}
		#endregion
	} // End of Label class.

    /// <summary>
    /// Provides an editor for the ChartLabelsCollection that allows full design time support
    /// for adding labels to the ChartLabelsCollection
    /// </summary>
    [Editor(typeof(LabelsCollection.c1CollectionEditor), typeof(UITypeEditor))]
    public class LabelsCollection : System.Collections.CollectionBase
    {
        #region private variables
        ChartLabels m_parent = null;
        #endregion

        public LabelsCollection()
        {
        }
        /// <summary>
        /// Needs m_parent to be set. Each copy gets a new style that inherits from the parent's
        /// base style before its values are copied, so it does not share the source's style object.
        /// </summary>
        internal void AppendCopiesOf(LabelsCollection other)
        {
            foreach (Label label in other)
            {
                ChartLabel cl = label._label.createNewChartLabel(m_parent.Chart, m_parent.BaseStyle);
                cl.fromOther(label._label);
                Label l = new Label(cl);
                AddLabel(l);
            }
        }
        /// <summary>
        /// For internal use, used by ChartLabels.LabelsCollection property
        /// </summary>
        /// <param name="labels"></param>
        public LabelsCollection(ChartLabels labels)
        {
            m_parent = labels;
        }
        internal void SetOwner(ChartLabels labels)
        {
            m_parent = labels;
        }
        #region public properties

        internal void InvalidateOwner()
        {
            if (m_parent != null)
                m_parent.InvalidateChart();
        }
        /// <summary>
        /// Gets the specified label from the collection by numeric index
        /// </summary>
        [RefreshProperties(RefreshProperties.Repaint)]
        [LocalizedDescription("Gets the specified label from the collection by numeric index")]
        public Label this[int index]
        {
            get	{ return (Label)this.InnerList[index]; }
        }

        /// <summary>
        /// Gets the specified label from the collection by name
        /// </summary>
        [LocalizedDescription("Gets the specified label from the collection by name")]
        public Label this[string name]
        {
            get
            {
                int n = this.Count;
                for (int i = 0; i < n; i++)
                {
                    Label l = this[i];
                    if (l.Name == name)
                    {
                        return l;
                    }
                }
                return null;
            }
        }
        #endregion
        #region internal accessors
        internal C1Chart ParentChart
        {
            get
            {
                if (m_parent == null) return null;
                return m_parent.Chart;
            }
        }
        internal void InitializeLabel(ChartLabel cl)
        {
            // Nothing is set up until the collection belongs to a ChartLabels that has a chart.
            // Before that, a label keeps a null chart, style and name.
            if (ParentChart != null)
            {
                if (cl._chart == null)
                    cl._chart = ParentChart;
                if (cl.Style == null)
                {
                    // A label with no style gets a new style that inherits from the default label
                    // style. The name of that style is saved so it can be serialized.
                    baseChartStyle bcs = m_parent.BaseStyle.CreateInheritingStyle(null);
                    cl.StyleName = bcs.GetStyleName();
                    cl.setStyle(bcs);
                }
                if (cl.m_name == null || cl.m_name.Length == 0)
                {
                    // The name chosen is the lowest "LabelN" not already in use. Equal names
                    // always have equal hashes, so a name in use is never given out again. A hash
                    // match between different names just moves on to the next number.
                    for (int i = 0; ; i++)
                    {
                        string testName = "Label" + i.ToString();
                        long hashv = testName.GetHashCode();
                        bool nodup = true;
                        foreach (Label l in this)
                        {
                            if (hashv == l.Name.GetHashCode())
                            {
                                nodup = false;
                                break;
                            }
                        }
                        if (nodup == true)
                        {
                            cl.m_name = testName;
                            break;
                        }
                    }
                }

            }
        }
        #endregion
        #region internal wrappers over CollectionBase object exposure
        internal int AddLabel(Label value)
        {
            // List.Add runs OnInsert, so the label gets the chart, a style and a name before it is
            // stored.
            return this.List.Add(value);
        }
		
        internal void	InsertLabel(int index, Label value)
        {
            this.List.Insert(index, value);
        }
		
        #endregion
        #region public methods

        /// <summary>
        /// Creates a new ChartLabel and adds it to the ChartLabels collection
        /// </summary>
        /// <returns>Label that was added</returns>
        public Label AddNewLabel()
        {
            // The label is added through InnerList, which skips OnInsert and OnInsertComplete. So
            // InitializeLabel is called here directly, and the chart is not invalidated.
            Label lb = new Label(new ChartLabel());
            InitializeLabel(lb._label);
            this.InnerList.Add(lb);
            return lb;
        }
        /// <summary>
        /// Creates a new ChartLabel and adds it to the ChartLabels collection at the specified index
        /// </summary>
        /// <param name="index">position of the new label in the collection</param>
        /// <returns>Label that was inserted</returns>
        public Label InsertNewLabel(int index)
        {
            Label lb = new Label(new ChartLabel());
            InitializeLabel(lb._label);
            this.InnerList.Insert(index, lb);
            return lb;
        }
        /// <summary>
        /// Removes the specified label from the collection
        /// </summary>
        /// <param name="label">instance of Label to remove</param>
        public void Remove(Label label)
        {
            this.List.Remove(label);
        }

        /// <summary>
        /// Removes all labels from the collection
        /// </summary>
        public void RemoveAll()
        {
            // CollectionBase.Clear does not call OnRemove, so each label is disposed here before
            // the list is emptied.
            for (int i = this.Count - 1; i >= 0; i--)
            {
                this[i].Dispose();
            }
            Clear();
            InvalidateOwner();
        }
        #endregion
        #region abstract members overrides

        /// <summary>
        /// Called before insert occurs.  Sets ChartLabel's parent and style parent
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnInsert(int index, object value)
        {
            InitializeLabel(((Label)value)._label);
            base.OnInsert(index, value);
        }
        /// <summary>
        /// Called after insert occurs.  Forces an invalidate.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnInsertComplete(int index, object value)
        {
            base.OnInsertComplete(index, value);
            InvalidateOwner();
        }

        /// <summary>
        /// Called when a remove occurs.  Disposes the label and forces an invalidate.
        /// </summary>
        /// <param name="index"></param>
        /// <param name="value"></param>
        protected override void OnRemove(int index, object value)
        {
            // Runs before the item leaves the list. The label is disposed, which detaches its
            // style, and the chart is redrawn.
            Label l = (Label)value;
            l.Dispose();
            InvalidateOwner();
        }

        /// <summary>
        /// Called after clear completes.  Forces an invalidate.
        /// </summary>
        protected override void OnClearComplete()
        {
            base.OnClearComplete();
            InvalidateOwner();
        }
        #endregion
        #region LabelsCollectionEditor
		/// <summary>
		/// Custom type editor for label collection.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
        public class c1CollectionEditor : C1.Win.C1ChartBase.c1CollectionEditor
        {
            public c1CollectionEditor(Type type) : base(type) { }
            #region overrides
            /// <summary>
            /// Forces chart to update
            /// </summary>
            /// <param name="inst">Instance to destroy</param>
            protected override void DestroyInstance(object inst)
            {
                base.DestroyInstance(inst);
                Label lab = (Label)inst;
                // Changes are sent while the label still holds its style, before Dispose detaches
                // it.
                lab.NotifyChanges();
                lab.Dispose();
            }

            protected override object CreateInstance(Type type)
            {
                if (type.Equals(typeof(Label)) && m_value != null)
                {
                    LabelsCollection labs = m_value as LabelsCollection;
                    if (labs != null)
                    {
                        // AddNewLabel already stores the label in the collection being edited, so
                        // the editor receives a label that is set up and named.
                        return labs.AddNewLabel();
                    }
                }
                return base.CreateInstance(type);
            }

            public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
            {
                if (value is LabelsCollection)
                {
                    LabelsCollection labs = (LabelsCollection)value;
                    m_chart = labs.ParentChart;
                }
                return base.EditValue(context, provider, value);
            }

            protected override void OnEditObjectChanged(object value)
            {
                if (value != null && value is LabelsCollection)
                {
                    LabelsCollection labs = (LabelsCollection)value;
                    labs.InvalidateOwner();
                }
            }
            #endregion
        } // End of LabelsCollectionEditor
		#endregion
    } // End of ChartLabelsCollection class

	/// <summary>
	/// Exposes the properties and methods of the ChartLabelsCollection to outside world.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
    public class ChartLabels
    {
		#region variables
        C1Chart m_c1Chart = null;
        baseChartStyle m_dcls = null;
        LabelsCollection m_clc = null;
        int	m_nextItem	= 0;
		#endregion
		#region constructors and internals
		/// <summary>
		/// empty constructor for clone support
		/// </summary>
		public ChartLabels()
		{
			m_clc = new LabelsCollection(this);
		}

		/// <summary>
		/// initializes, sets up chart parent, defaultStyle
		/// </summary>
		/// <param name="chart"></param>
		public ChartLabels(C1Chart chart)
		{
			m_c1Chart = chart;
			// The default label style is registered with the chart under "LabelStyleDefault" and
			// inherits from the chart style. Every label style inherits from it, and any change to
			// it repaints the chart.
			m_dcls = new baseChartStyle(m_c1Chart.AddStyleFrom("LabelStyleDefault", m_c1Chart.Style.BaseStyle));
            m_dcls.BackColor = Color.Transparent;
			m_dcls.setAsDefaultStyle();
			m_dcls.StyleChanged	+= new baseChartStyleEventHandler(onChartChange);
			m_clc = new LabelsCollection(this);
		}

        internal int NextLabelId()
        {
            // Returns the current value and then moves past it, so the first id is 0.
            int rv = m_nextItem;
            m_nextItem++;
            return rv;
        }

		internal void SetChart(C1Chart chart) {m_c1Chart = chart;}
		#endregion
		#region internal methods
		internal void SetDefaultStyle(C1.Util.Styles.Style sty)
		{
			// The handler is taken off while the style is replaced, so the replacement does not
			// raise invalidations. Removing and adding it again also keeps exactly one
			// subscription.
			m_dcls.StyleChanged -= new baseChartStyleEventHandler(onChartChange);
			m_dcls.ReplaceStyle(sty);
			m_dcls.StyleChanged += new baseChartStyleEventHandler(onChartChange);
		}

		internal void MergeStyle(baseChartStyle bcs)
		{
			m_dcls.ReattachToStyle(bcs.utilStyle());
		}
		#endregion
		#region public properties

		internal C1Chart Chart
		{
			get { return m_c1Chart; }
		}

        internal int LabelCount
        {
            get { return m_clc.Count; }
        }

		internal baseChartStyle BaseStyle
		{
			get { return m_dcls; }
			set
			{
				m_dcls = value;
				InvalidateChart();
			}
		}
		// accessors below

		/// <summary>
		/// Gets the specified label from the collection given a zero-based ordinal index value. An integer must be passed.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the specified label from the collection by numerical index")]
		public Label this[int index]
		{
			get	{ return m_clc[index];}
		}

		/// <summary>
		/// Gets the specified label from the collection given a unique string value. A string must be passed.
		/// </summary>
		/// <remarks>
		/// This property does not take an ordinal number, only a unique string value.
		/// </remarks>
		/// <example>
		///  This example retrieves a label object by its ID and stores the object in the instance of Label.
		/// <code>
		/// C1.Win.C1Chart.Label chartLabel;
		/// chartLabel = C1Chart1.ChartLabels["ChartLabel 2"];
		/// </code>
		/// </example>
		[LocalizedDescription("Gets the specified label from the collection by name")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Label this[string name]	{get{return m_clc[name];}}

		/// <summary>
		/// The defining style for the label
		/// </summary>
		[LocalizedDescription("Gets the DefaultLabelStyle.  All labels inherit from this Style.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public Style DefaultLabelStyle
		{
			// A new wrapper is made on each get. All of them share the same underlying default
			// style.
			get { return new Style(m_dcls); }
		}
		/// <summary>
		/// Provides access to a ChartLabelsCollection for adding objects to the collection
		/// </summary>
		[LocalizedDescription("Gets the LabelsCollection")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public LabelsCollection LabelsCollection{get{return m_clc;}}
		#endregion
		#region internal accessors
		internal void SetLabelsCollection(LabelsCollection clc) {m_clc = clc;}
		#endregion
		#region public methods
        /// <summary>
        /// If there is a hit the label ordinal is true and is returned in LabelIndex
        /// </summary>
        /// <param name="XCoord">X coordinate to check (i.e. MouseEvent source X)</param>
        /// <param name="YCoord">Ycoordinate to chec (i.e. MouseEvent source Y)</param>
        /// <param name="LabelIndex">The resulting index if hit is true</param>
        /// <returns>Whether hit or not (Label was found)</returns>
        public bool LabelFromCoord(int XCoord, int YCoord, ref int LabelIndex)
        {
            int discard;
            LabelIndex = FindLabelRegion(XCoord, YCoord, out discard);
            return (LabelIndex >= 0);
        }
        internal int FindLabelRegion(int mxCoord, int myCoord, out int regionCode)
        {
            int n = LabelCount;
            if (n > 0)
            {
                // The search runs backwards because DrawLabels paints in index order. Later labels
                // lie on top, so the topmost label under the cursor wins. Hidden labels are
                // skipped, and region code 0 means no hit.
                for (int i = n - 1; i >= 0; i--)
                {
                    ChartLabel cl = m_clc[i]._label;
                    if (cl != null && cl.Visible == true)
                    {
                        int relativeLocation = cl.getRegionCode(mxCoord, myCoord);
                        if (relativeLocation != 0)
                        {
                            regionCode = relativeLocation;
                            return i;
                        }
                    }
                }
            }
            // A miss gives region 0 and index -1. LabelFromCoord turns this into a false result.
            regionCode = 0;
            return -1;
        }
        internal int GetRegionCode(int mxCoord, int myCoord)
        {
            int regionCode;
            FindLabelRegion(mxCoord, myCoord, out regionCode);
            return regionCode;
        }

		internal void DrawLabels(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			// The count is read once, so the collection must not change while the labels are being
			// drawn.
			int n = m_clc.Count;
			if (n > 0) 
			{
				for (int i = 0; i < n; i++)
				{
					Label l = this[i];
					ChartLabel chl = l._label; 
					if (chl.Visible)
					{
						chl.Draw(g, r);
					}
				}
			}
		}

		/// <summary>
		/// invalidates parent chart if parent detected.
		/// </summary>
		internal void InvalidateChart()
		{
			if (m_c1Chart != null)
				m_c1Chart.Invalidate();
		}
		#endregion		
		#region events

		private  void onChartChange(object o, baseChartStyleEventArgs bsce)
		{
			InvalidateChart();
		}
		#endregion
	} // End of ChartLabels class	
} // End of C1.Win.C1Chart namespace.
