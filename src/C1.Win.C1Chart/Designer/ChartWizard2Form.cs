	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Windows.Forms;
	using System.Windows.Forms.Layout;
	using System.Reflection;

	namespace C1.Win.C1Chart.Designer
	{
		#region ** ChartWizard2Form
		internal partial class ChartWizard2Form : System.Windows.Forms.Form
		{
			internal const int WM_NCACTIVATE	= 0x0086; 

			// dependencies
			bool				_designMode;				// true when some form of Design mode (wizard, designer, panel)
			C1Chart				m_chart;
			C1Chart				m_originalChart;
			Image				m_img;
			Image               m_imgAA;
			Axis				m_axis;
			string				_sNone = "None";
			Style				m_style;
			TreeNode			m_axisXNode;
			TreeNode			m_axisYNode;
			TreeNode			m_axisY2Node;
			TreeNode			m_dataGroup0Node;
			TreeNode			m_dataGroup1Node;
			PropertyPageFlags	_treeNodes = PropertyPageFlags.All;	// list of nodes we want to show in the treeview
			object[]			m_dataSources = new object[]{ null };
			bool				m_isWizard;
			ChartGroup			m_group;
			bool				m_isPopup;
			private string		m_savedChart;
        
			// controls
			private System.Windows.Forms.TreeView		treeView1;
			private System.Windows.Forms.TabControl		tabControl1;
			private System.Windows.Forms.TabPage		tpType;
			private System.Windows.Forms.TabPage		tpPreview;
			private System.Windows.Forms.Panel			panel1;
			private System.Windows.Forms.Button			btnOK;
			private System.Windows.Forms.Button			btnCancel;
			private System.Windows.Forms.TabPage		tpData;
			private System.Windows.Forms.Panel			pnlPreview;
			private System.Windows.Forms.PictureBox		pbPreview;
			private System.Windows.Forms.Label			label1;
			private System.Windows.Forms.CheckBox		cbLineSmoothed;
			private System.Windows.Forms.TabPage		tpDataBinding;
			private System.Windows.Forms.Button			btnRemoveSeries;
			private System.Windows.Forms.Button			btnAddSeries;
			private System.Windows.Forms.TabPage		tpAxis;
			private System.Windows.Forms.CheckBox		cbAxVisible;
			private CompassButton		btnAxCompass;
			private ChartListBox		lbChartTypes;
			private System.Windows.Forms.TabPage		tpGridLines;
			private System.Windows.Forms.Label			label8;
			private NumericTextBox		tbAxXMajorGridSpacing;
			private System.Windows.Forms.CheckBox		cbAxXMajorGridSpacingAuto;
			private System.Windows.Forms.CheckBox		cbAxXMajorGridVisible;
			private LineStyleButton		btnAxXMajorLine;
			private ColorButton			btnAxColor;
			private System.Windows.Forms.Label			label4;
			private LineStyleButton		btnAxXMinorLine;
			private System.Windows.Forms.CheckBox		cbAxXMinorGridVisible;
			private System.Windows.Forms.CheckBox		cbAxXMinorGridSpacingAuto;
			private NumericTextBox		tbAxXMinorGridSpacing;
			private System.Windows.Forms.ComboBox		cboxDataSource;
			private System.Windows.Forms.Label			label11;
			private System.Windows.Forms.ImageList		ilSeries;
			private System.Windows.Forms.ComboBox		cboxAxFmt;
			private System.Windows.Forms.Label			label16;
			private System.Windows.Forms.TextBox		tbAxTitle;
			private System.Windows.Forms.Label			label17;
			private System.Windows.Forms.TabPage		tpStyle;
			private ColorButton			btnStyleFC;
			private System.Windows.Forms.TabPage		tpAxisAnno;
			private System.Windows.Forms.TextBox		tbAxFMT;
			private System.Windows.Forms.NumericUpDown	udAxAnnoRot;
			private System.Windows.Forms.Label			label19;
			private System.Windows.Forms.CheckBox		cbAxOnTop;
			private System.Windows.Forms.ImageList		ilChartTypes;
			private System.Windows.Forms.ImageList		ilLine;
			private ChartListBox		lbDataSeries;
			private System.Windows.Forms.TextBox		tbStyleText;
			private System.Windows.Forms.CheckBox		cbStyleVisible;
			private CompassButton		btnStyleCompass;
			private System.Windows.Forms.Label			lblStyleText;
			private FillButton			btnStyleFill;
			private BorderStyleEditor	btnStyleBorder;
			private System.Windows.Forms.TabPage		tpPlotArea;
			private System.Windows.Forms.CheckBox		cbPABoxed;
			private FontButton			btnStyleFont;
			private System.Windows.Forms.Label			label20;
			private System.Windows.Forms.Panel			panel12;
			private System.Windows.Forms.Label			label23;
			private System.Windows.Forms.Panel			panel13;
			private System.Windows.Forms.Label			label24;
			private System.Windows.Forms.ImageList		ilXY;
			private ChartListBox		lbSubTypes;
			private System.Windows.Forms.ImageList		ilBar;
			private System.Windows.Forms.ImageList		ilArea;
			private System.Windows.Forms.ImageList		ilPie;
			private System.Windows.Forms.ImageList		ilStock;
			private System.Windows.Forms.ImageList		ilPolar;
			private System.ComponentModel.IContainer	components;
			private FillButton			btnPAFill;
			private SymbolButton		btnSymbol;
			private LineStyleButton		btnLine;
			private System.Windows.Forms.TextBox		tbSerLabel;
			private ColorButton			btnSerColor;
			private System.Windows.Forms.CheckBox		cbAA;
			private System.Windows.Forms.Button			btnAxLabels;
			private System.Windows.Forms.Label			label12;
			private System.Windows.Forms.ComboBox		cboxAxMethod;
			private System.Windows.Forms.Label			lblAxFmtStr;
			private System.Windows.Forms.Label			lblAxFmt;
			private System.Windows.Forms.TabPage		tpDataTable;
			private ChartDataEditor						chartDataEditor1;
			private System.Windows.Forms.PictureBox		pictureBox1;
			private System.Windows.Forms.ComboBox		cboxStyleOrientation;
			private System.Windows.Forms.Label			lblStyleOrientation;
			private System.Windows.Forms.Button			btnBack;
			private System.Windows.Forms.Button			btnNext;
			private RollPictureBox						pbSmallPreview;
			private System.Windows.Forms.TabPage		tpWiz2;
			private System.Windows.Forms.Panel			panel15;
			private CheckBox							cbWizHeader;
			private TextBox								tbWizHeader;
			private TextBox								tbWizFooter;
			private CheckBox							cbWizFooter;
			private TextBox								tbWizLegend;
			private CheckBox							cbWizLegend;
			private TextBox								tbWizAxisX;
			private CheckBox							cbWizAxisX;
			private TextBox								tbWizAxisY;
			private CheckBox							cbWizAxisY;
			private System.Windows.Forms.CheckBox		cbWizDB;
			private System.Windows.Forms.CheckBox		cbStacked;
			private System.Windows.Forms.Label			label14;
			private System.Windows.Forms.TabPage		tpComplexType;
			private System.Windows.Forms.ComboBox		cboxChartType0;
			private System.Windows.Forms.PictureBox		pbComplexTypes;
			private System.Windows.Forms.Label			label15;
			private System.Windows.Forms.ComboBox		cboxChartType1;
			private System.Windows.Forms.ErrorProvider	errorProvider1;
			private System.Windows.Forms.CheckBox		cbG1Stacked;
			private System.Windows.Forms.CheckBox		cbG0Stacked;
			private System.Windows.Forms.CheckBox		cbG13D;
			private System.Windows.Forms.CheckBox		cbG03D;
			private System.Windows.Forms.Label			label18;
			private System.Windows.Forms.Label			lblSerText;
			private System.Windows.Forms.TabPage		tpScale;
			private System.Windows.Forms.CheckBox		cbAxOriginAuto;
			private System.Windows.Forms.Label			label7;
			private NumericTextBox						tbAxOrigin;
			private System.Windows.Forms.CheckBox		cbAxMinorAuto;
			private System.Windows.Forms.Label			label6;
			private NumericTextBox						tbAxMinor;
			private System.Windows.Forms.CheckBox		cbAxMajorAuto;
			private System.Windows.Forms.Label			label5;
			private NumericTextBox						tbAxMajor;
			private System.Windows.Forms.CheckBox		cbAxMaxAuto;
			private System.Windows.Forms.Label			label3;
			private NumericTextBox						tbAxMax;
			private System.Windows.Forms.CheckBox		cbAxMinAuto;
			private System.Windows.Forms.Label			label2;
			private NumericTextBox						tbAxMin;
			private System.Windows.Forms.Panel			panel17;
			private System.Windows.Forms.CheckBox		cbAxReversed;
			private System.Windows.Forms.CheckBox		cbAxLog;
			private System.Windows.Forms.Panel			panel18;
			private FontButton							btnAxFont;
			private System.Windows.Forms.ImageList		ilTree;
			private System.Windows.Forms.CheckBox		cbDBSeriesLabels;
			private System.Windows.Forms.CheckBox		cbDBAxisTitles;
			private System.Windows.Forms.CheckBox		cbHideText;
			private System.Windows.Forms.NumericUpDown	udDepth;
			private System.Windows.Forms.Label			label25;
			private System.Windows.Forms.Label			label26;
			private System.Windows.Forms.NumericUpDown	udElev;
			private System.Windows.Forms.Label			label27;
			private System.Windows.Forms.NumericUpDown	udRotation;
			private System.Windows.Forms.PictureBox		pbView3D;
			private System.Windows.Forms.Label			label28;
			private System.Windows.Forms.Panel			pnl3DView;
			private System.Windows.Forms.Button			btn3DViewDef;
			private BindingEditor						bindingEditor1;
			private System.Windows.Forms.Label			lblTypeInfo;
			private System.Windows.Forms.ImageList		ilGantt;
			private System.Windows.Forms.ImageList		ilColumn;
			private bool								updatingAxis = false;
			private bool								updatingGridLines = false;
			private bool								updatingStyle = false;
			private bool								changingCell = false;
			private bool								initBinding = false;
			private bool								updatingPlotArea = false;
			private bool								initCTpages = false;

		
#if WIZARD_DATASOURCE_COPY // DataSource, PDWebDataSource and WebDataSource are built from ChartWizard2Form.ChartTypes.cs
			private object DataSource
			{
				get 
				{ 
					return m_dataSources[0];
				}
			}
#endif
			private PropertyDescriptor m_pdWebDataSource = null;
#if WIZARD_DATASOURCE_COPY
			private PropertyDescriptor PDWebDataSource
			{
				get
				{
					if(m_pdWebDataSource == null)
						m_pdWebDataSource = TypeDescriptor.GetProperties(m_chart)["WebDataSource"];
					return m_pdWebDataSource;
				}
			}
			private object WebDataSource
			{
				get 
				{ 
					return PDWebDataSource.GetValue(m_chart);
				}
				set 
				{ 
					PDWebDataSource.SetValue(m_chart, value);
				}
			}
#endif

		
			private bool HasNode(PropertyPageFlags node)
			{
				return (_treeNodes & node) > 0;
			}

			public PropertyPageFlags TreeNodes
			{
				get { return _treeNodes; }
				set 
				{ 
					_treeNodes = value;
					if(_treeNodes == PropertyPageFlags.Preview)
						_treeNodes = PropertyPageFlags.GallerySimple | PropertyPageFlags.Preview;
					else if(_treeNodes == 0)
						_treeNodes = PropertyPageFlags.GallerySimple;
				}
			}

			internal ChartWizard2Form(C1Chart chart, object[] datasources, bool isWizard)
			{
				// source
				m_originalChart = chart;
				if (datasources != null && datasources.Length > 0)
				{
					_designMode = true;
					m_dataSources = datasources;
				}
				else 
				{
					if (chart.m_webChart != null)
					{
						// control.webchart.datasource
						_designMode = true;


						try
						{

							TypeConverter.StandardValuesCollection sv = this.PDWebDataSource.Converter.GetStandardValues(new DesignerContext((IComponent)chart.m_webChart));
							if (sv != null && sv.Count > 0)
							{
								m_dataSources = new object[sv.Count + 1];
								m_dataSources[0] = null;
								for (int i = 0; i < sv.Count; i++)
									m_dataSources[i+1] = sv[i];
							}
						}
						catch
						{
							object wds = this.WebDataSource;
							if (wds != null)
							{
								this.m_dataSources = new object[] { null, wds };
							}
							
						}
					}
					if (chart.DataSource != null && m_dataSources.Length == 1)
					{
						// control.nowebchart.datasource
						m_dataSources = new object[] { null, chart.DataSource };
					}
				}

				// wizard or customization
				m_isWizard = isWizard;

				InitializeComponent();

				m_chart = new C1Chart();
				m_chart.Size = pbPreview.ClientSize;
				
				// set DataSource before loading the chart stream
				m_chart.DataSource = DataSource;

				m_savedChart = chart.SaveChartToString();
				m_chart.LoadChartFromString(m_savedChart);

				// specialized versions
				if (isWizard)
					InitWizard();

				this.tpAxis.Tag = (object)DesignerStateEnum.AxisStandard;
				this.tpAxisAnno.Tag = (object)DesignerStateEnum.AxisAnnotation;
				this.tpComplexType.Tag = (object)DesignerStateEnum.GalleryComplex;
				this.tpData.Tag = (object)DesignerStateEnum.Data;
				this.tpDataBinding.Tag = (object)DesignerStateEnum.DataBinding;
				this.tpDataTable.Tag = (object)DesignerStateEnum.DataTable;
				this.tpGridLines.Tag = (object)DesignerStateEnum.AxisGridLines;
				this.tpPlotArea.Tag = (object)DesignerStateEnum.AppearancePlotArea;
				this.tpPreview.Tag = (object)DesignerStateEnum.Preview;
				this.tpScale.Tag = (object)DesignerStateEnum.AxisScale;
				this.tpStyle.Tag = (object)DesignerStateEnum.AppearanceStyle;
				this.tpType.Tag = (object)DesignerStateEnum.GallerySimple;
				this.tpWiz2.Tag = (object)DesignerStateEnum.Options;


				if (!m_isWizard)
				{
					// initialize nodes's tags
					treeView1.Nodes[0].Tag = PropertyPageFlags.GallerySimple;
					
					treeView1.Nodes[1].Tag = PropertyPageFlags.Group0Data;
					treeView1.Nodes[1].Nodes[0].Tag = PropertyPageFlags.Group0DataBinding;
					treeView1.Nodes[1].Nodes[1].Tag = PropertyPageFlags.Group0DataTable;
					
					treeView1.Nodes[2].Tag = PropertyPageFlags.Group1Data;
					treeView1.Nodes[2].Nodes[0].Tag = PropertyPageFlags.Group1DataBinding;
					treeView1.Nodes[2].Nodes[1].Tag = PropertyPageFlags.Group1DataTable;
					
					treeView1.Nodes[3].Tag = PropertyPageFlags.AxisX;
					treeView1.Nodes[3].Nodes[0].Tag = PropertyPageFlags.AxisXGridLines;
					
					treeView1.Nodes[4].Tag = PropertyPageFlags.AxisY;
					treeView1.Nodes[4].Nodes[0].Tag = PropertyPageFlags.AxisYGridLines;
					
					treeView1.Nodes[5].Tag = PropertyPageFlags.AxisY2;
					treeView1.Nodes[5].Nodes[0].Tag = PropertyPageFlags.AxisY2GridLines;
					
					treeView1.Nodes[6].Tag = PropertyPageFlags.Appearance;
					treeView1.Nodes[6].Nodes[0].Tag = PropertyPageFlags.AppearanceHeader; // header
					treeView1.Nodes[6].Nodes[1].Tag = PropertyPageFlags.AppearanceFooter; // footer
					treeView1.Nodes[6].Nodes[2].Tag = PropertyPageFlags.AppearanceLegend; // legend
					treeView1.Nodes[6].Nodes[3].Tag = PropertyPageFlags.AppearanceChartArea; // charting area
					treeView1.Nodes[6].Nodes[3].Nodes[0].Tag = PropertyPageFlags.AppearancePlotArea;
				}
			

				lbChartTypes.AutoDraw = false;
				lbSubTypes.AutoDraw = false;
			
				m_chart.isCustomized = _designMode;
				cbDBSeriesLabels.Visible = false;
				cbDBAxisTitles.Visible = false;
			}

			

			protected override void Dispose( bool disposing )
			{
				if( disposing )
				{
					if (components != null) 
					{
						components.Dispose();
					}
					if (m_img != null)
					{
						m_img.Dispose();
						m_img = null;
					}
					if (m_imgAA != null)
					{
						m_imgAA.Dispose();
						m_imgAA = null;
					}
					if (m_chart != null)
					{
						m_chart.Dispose();
					}
				}
				base.Dispose( disposing );
			}
		}
		#endregion
	}
