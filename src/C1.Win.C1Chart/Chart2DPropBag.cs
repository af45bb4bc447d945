/*
 * Carries a 2D chart's settings through the C1ChartBase serializer in two roles. Built around a
 * live C1Chart, most getters hand out the chart's own header, footer, legend, area, axes, groups,
 * alarm zones and labels, so saving writes the current state. Built with no owner, the bag only
 * parks incoming objects in fields through its setters. initChart, run on the owner's bag with
 * such a detached bag, copies those parked objects into the live chart.
 */
namespace C1.Win.C1Chart
{
	[System.ComponentModel.BrowsableAttribute(false)]
	
	internal class Chart2DPropBag : C1.Win.C1ChartBase.baseChartPropBag
	{
		/// <summary>
		/// Null when built by the parameterless constructor; each owner-dependent getter tests it
		/// to choose the live chart's objects over the fields below.
		/// </summary>
		private C1Chart				m_owner;

		private Title				m_header;
		private Title				m_footer;

		private Legend				m_legend;
		private AreaSerializer		m_chartArea;
		
		private AlarmZonesCollection		m_alarmZones;
		private AxesCollectionForSerialization		m_axes;
		private ChartGroupsCollectionForSerialization	m_groups;
		private LabelsCollection			m_labels;

		private	NamedStyleCollection		m_namedStyles;

		/// <summary>
		/// Returned by Version only when there is no owner or when the owner's version lookup
		/// throws.
		/// </summary>
		private System.String m_version = string.Empty;

		/// <summary>
		/// Only the style collection is created here; the other fields stay null, because the
		/// getters read the owner instead and initChart reads those fields only from the other bag.
		/// </summary>
		public Chart2DPropBag(C1Chart owner)
		{
			this.m_owner = owner;
			this.m_namedStyles = new NamedStyleCollection(owner);
		}

		/// <summary>
		/// Gives every field a default object, which the setters replace as values arrive.
		/// initChart indexes the axes collection at 0 to 2 and the groups at 0 and 1, so those
		/// collections must hold that many entries by then.
		/// </summary>
		public Chart2DPropBag()
		{
			this.m_header = new Title();
			this.m_footer = new Title();
			this.m_legend = new Legend();
			
			this.m_chartArea				=	new AreaSerializer();
			this.m_alarmZones				=	new AlarmZonesCollection();
			
			this.m_axes						=	new AxesCollectionForSerialization();
			this.m_groups					=	new ChartGroupsCollectionForSerialization();
			this.m_labels					=   new LabelsCollection();

			this.m_namedStyles = new NamedStyleCollection();
		}

		public override void  adjustSerializer(C1.Win.C1ChartBase.Serializer sz)
		{
			// Lets the serializer reach non-public members and sets TargetTypes to this
			// namespace's name.
			sz.NonPublic = true;
			sz.TargetTypes = "C1.Win.C1Chart";
		}

		[System.Xml.Serialization.XmlAttribute()]
		public System.String Version
		{
			get
			{
				if (this.m_owner != null)
				{
					// Any exception from the owner's version lookup is swallowed, and the stored
					// value is returned instead.
					try
					{
						return this.m_owner.GetProductVersion();
					}
					catch {}
				}

				return this.m_version;
			}
			set
			{
				this.m_version = value;
			}
		}

		[C1.Win.C1ChartBase.CollectionElementType(typeof(NamedStyle))]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public	NamedStyleCollection	StyleCollection
		{
			get
			{
				// Refreshed on every read, so serialization sees the style set as it is at that
				// moment.
				this.m_namedStyles.RefreshFromStyles();
				return this.m_namedStyles;
			}
		}

		[C1.Win.C1ChartBase.CollectionElementType(typeof(ChartGroup))]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public ChartGroupsCollectionForSerialization ChartGroupsCollection
		{
			get
			{
				if (this.m_owner != null)
				{
					// A fresh serialization collection is built from the live groups on each read,
					// so an owned bag never returns what the setter stored.
					return this.m_owner.ChartGroups.ChartGroupsCollection.ToSerializationCollection();
				}
				else
					return this.m_groups;
			}
			set
			{
				this.m_groups = value;
			}

		}
		
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Title Header
		{
			get
			{
				if (this.m_owner != null)
					return this.m_owner.Header;
				else
					return this.m_header;
			}
			set
			{
				this.m_header = value;
			}
		}

		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Title Footer
		{
			get
			{
				if (this.m_owner != null)
					return this.m_owner.Footer;
				else
					return this.m_footer;
			}
			set
			{
				this.m_footer = value;
			}
		}

		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public Legend Legend
		{
			get
			{
				if (this.m_owner != null)
					return this.m_owner.Legend;
				else
					return this.m_legend;
			}
			set
			{
				this.m_legend = value;
			}
		}

		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Visible)]
		public AreaSerializer ChartArea
		{
			get
			{
				if (this.m_owner != null)
					return this.m_owner.ChartArea.coreArea.Serialization;
				else
					return this.m_chartArea;
			}
			set
			{
				this.m_chartArea = value;
			}
		}

		[C1.Win.C1ChartBase.CollectionElementType(typeof(Axis))]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public AxesCollectionForSerialization Axes
		{
			get
			{
				if (this.m_owner != null)
					return this.m_owner.ChartArea.Axes.ToSerializable();
				else
					return this.m_axes;
			}
			set
			{
				Axis x = this.m_axes[0];
				Axis y = this.m_axes[1];
				Axis y2 = this.m_axes[2];
				this.m_axes = value;
			}
		}

		[C1.Win.C1ChartBase.CollectionElementType(typeof(AlarmZone))]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public AlarmZonesCollection AlarmZones
		{
			get
			{
				if (this.m_owner != null)
					return this.m_owner.ChartArea.coreArea.PlotArea.AlarmZones;
				else
					return this.m_alarmZones;
			}
			set
			{
				this.m_alarmZones = value;
			}
		}

		[C1.Win.C1ChartBase.CollectionElementType(typeof(Label))]
		[System.ComponentModel.DesignerSerializationVisibility(System.ComponentModel.DesignerSerializationVisibility.Content)]
		public LabelsCollection LabelsCollection
		{
			get
			{
				if (this.m_owner != null)
					return this.m_owner.ChartLabels.LabelsCollection;
				else
					return this.m_labels;
			}
			set
			{
				this.m_labels = value;
			}		
		}

		protected override void initChart(C1.Win.C1ChartBase.baseChartPropBag b)
		{
			Chart2DPropBag prox;

			// A bag of any other type is ignored without touching the chart.
			if (b is Chart2DPropBag)
				prox = (Chart2DPropBag)b;
			else 
				return;

			// All copying runs between BeginSuspend and the ResumeLayout call at the end.
			this.m_owner.BeginSuspend();
			
			this.m_owner.Header.baseTitle.fromOther(prox.m_header.baseTitle);
			this.m_owner.Footer.baseTitle.fromOther(prox.m_footer.baseTitle);

			this.m_owner.Legend.baseLegend.CopyFrom(prox.m_legend.baseLegend);

			// prox has no owner, so its ChartArea getter returns its stored AreaSerializer, which
			// is assigned here rather than copied.
			this.m_owner.ChartArea.coreArea.Serialization				=	prox.ChartArea;

			this.m_owner.ChartArea.coreArea.PlotArea.AlarmZones.CopyFrom(prox.m_alarmZones);

			// Positions 0, 1 and 2 of the serialized axes map to X, Y and Y2.
			this.m_owner.ChartArea.coreArea.AxisX.CopyFrom(prox.m_axes[0]._axis);
			this.m_owner.ChartArea.coreArea.AxisY.CopyFrom(prox.m_axes[1]._axis);
			this.m_owner.ChartArea.coreArea.AxisY2.CopyFrom(prox.m_axes[2]._axis);
			
			// Only the first two chart groups are restored.
			this.m_owner.ChartGroups.groupsCollection[0].fromOther(prox.m_groups[0]);
			this.m_owner.ChartGroups.groupsCollection[1].fromOther(prox.m_groups[1]);
	
			// ApplyStyles on the incoming named styles supplies the chart's new style context.
			this.m_owner.StyleContext		=	prox.m_namedStyles.ApplyStyles();
			// Labels are appended as copies, so labels already on the chart remain.
			this.m_owner.ChartLabels.LabelsCollection.AppendCopiesOf(prox.m_labels);
			this.m_owner.ResumeLayout();
		}
	}
}
