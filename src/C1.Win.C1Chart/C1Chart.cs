using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Imaging;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Data.SqlClient;
using System.IO;
using C1.Win.C1ChartBase;
using C1.Win.XpThemes;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// The VelteNor chart control for .NET.  This class
	/// provides access to VelteNor chart functionality directly from Visual Basic
	/// .NET or C#.
	/// </summary>
	[ToolboxBitmap(typeof(C1.Win.C1Chart.C1Chart)), ToolboxItem(true),  
	Designer(typeof(ChartDesigner)),
	LicenseProvider(typeof(ProviderInfo))]
	public class C1Chart : C1.Win.C1ChartBase.baseChart, iNotifyChanges
	{
		#region C1Chart class fields

		private System.ComponentModel.Container components = null;
		private ChartLabels	m_labels = null;
		private ChartGroups m_groups = null;
		private int			m_iSeriesCounter = 0;
		private Style		m_style = null;
		private Title		m_titleHeader = null;
		private Title		m_titleFooter = null;
		private Area		m_area = null;
		private Legend		m_legend = null;

		internal C1.Win.C1ChartBase.LicenseValidator				licenseHelper = null;
		internal C1.Win.C1Chart.Interaction						interaction = null;
		internal object											boundDataSource = null;

		/// <summary>
		/// Occurs when the data source bound to the chart changes.
		/// </summary>
		public event EventHandler DataSourceChanged;

		internal C1.Win.C1Chart.ChartWizard						wizard = null;
		protected internal IComponent							m_webChart = null;
		internal bool											isCustomized = false;
		internal bool											isLoading = false;  // determines whether we want to retain the data source when reset
		/// <summary>
		/// Field initializers run inside the constructor, so this records the assembly that called
		/// the constructor. GetCallingAssembly returns it later.
		/// </summary>
		private System.Reflection.Assembly						callingAssembly = System.Reflection.Assembly.GetCallingAssembly();
		
		/// <summary>
		/// Specifies whether this component is being used on the web or not.
		/// </summary>
		protected internal bool									m_webDesign = false;
		private ThemeScrollBarPainter  themePainter = null;

		#endregion 

		#region C1Chart class constructor and system code
		/// <summary>
		/// Initializes a new instance of the VelteNor chart control.
		/// </summary>
		public C1Chart()
			: base()
		{ 
			// A chart built from inside this assembly (for example by its own designer code) skips
			// license validation. Any other caller is validated against this type.
			if (!System.Reflection.Assembly.GetCallingAssembly().Equals(System.Reflection.Assembly.GetExecutingAssembly()))
			{
				licenseHelper = new C1.Win.C1ChartBase.LicenseValidator();
				licenseHelper.Validate(typeof(C1Chart), this);
			}
			else
				licenseHelper = new C1.Win.C1ChartBase.LicenseValidator(false);
			InitializeComponent();
			CreateChartObjects();
		}

		/// <summary>
		/// Initializes the new instance of C1Chart for use with ASP.NET.  Used by CodeDom.
		/// </summary>
		/// <param name="info"></param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected C1Chart(string info)
			: base(info)
		{
			licenseHelper = new C1.Win.C1ChartBase.LicenseValidator(info);
			licenseHelper.Validate(typeof(C1Chart), this);
			InitializeComponent();
			CreateChartObjects();
		}

		/// <summary>
		/// Returns the assembly that created the chart.
		/// </summary>
		/// <returns>The calling assembly recorded when the chart was created.</returns>
		public override System.Reflection.Assembly GetCallingAssembly()
		{
			return callingAssembly;
		}

		/// <summary>
		/// Creates the chart groups, chart area, legend, labels and property bag.
		/// </summary>
		private void CreateChartObjects()
		{
			// The wrapper objects are dropped so that their lazy getters rebuild them over the new
			// core objects created below. Stale wrappers would keep pointing at the replaced area
			// and legend.
			m_style = null;
			m_titleHeader = null;
			m_titleFooter = null;
			m_area = null;
			m_legend = null;
			m_groups = new ChartGroups(this);

			// The old area's scroll bars are deactivated before the area is replaced, so they stop
			// acting on an area that is no longer drawn.
			if (m_chartarea != null)
			{
				AxisChartArea area = m_chartarea as AxisChartArea;
				area.AxisX.ScrollBar.Deactivate();
				area.AxisY.ScrollBar.Deactivate();
				area.AxisY2.ScrollBar.Deactivate();
			}
			m_chartarea = new AxisChartArea(m_areaStyle, this);

			// Web charts get no Interaction. On a reset the existing Interaction is kept and moved
			// to the new area, so the instance handed out by the Interaction property stays valid.
			if (!m_isWeb)
			{
				if (interaction == null)
					interaction = new Interaction((AxisChartArea)m_chartarea);
				else
					interaction.Owner = (AxisChartArea)m_chartarea;
			}

			chartLegend = new ChartLegend(m_legendStyle, this);
			m_labels = new ChartLabels(this);
			propBag = new Chart2DPropBag(this);
		}

		/// <summary>
		/// Returns design-time information on the chart.  Not for user use.
		/// </summary>
		/// <returns>A string containing design-time information on the chart.</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override string GetRuntimeSupportInfo()
		{
			return licenseHelper.GetRunTimeInfo();
		}

		/// <summary>
		/// Returns a string representation of the version of C1Chart, or an empty
		/// string at design time.
		/// </summary>
		/// <returns>A string representation of the C1Chart version.</returns>
		internal string GetProductVersion()
		{
			// At design time an empty string is returned in place of the product version.
			if (IsDesignMode ) 
				return "";
			
			return base.ProductVersion;
		}

		/// <summary>
		/// Used to create a unique name for ChartGroup and ChartDataSeries objects.
		/// </summary>
		/// <returns>The next available series counter.</returns>
		internal int NextId()
		{
			// Post-increment: the first call returns 0, the second 1, and so on.
			int ret = m_iSeriesCounter;
			m_iSeriesCounter ++;
			return ret;
		}

		/// <summary>
		/// Returns the ChartArea object as an instance of AxisChartArea.
		/// </summary>
		internal AxisChartArea InternalChartArea
		{
			get
			{ return (AxisChartArea)base.ChartArea; }
		}

		/// <summary>
		/// Gets the chart as the target of change notifications of its parts.
		/// </summary>
		internal iNotifyChanges VP
		{
			get { return this; }
		}

		void iNotifyChanges.NotifyChanges()
		{
			// A change in any part marks the chart dirty and schedules a repaint.
			IsDirty = true;
			Invalidate();
		}
		#endregion

		#region C1Chart methods overrides

		/// <summary>
		/// Resets the chart to its default state.
		/// </summary>
		public override void Reset()
		{
			BeginSuspend();
			// While loading, the data source is kept so a loaded layout can bind to it again. Any
			// other reset unbinds it, which also clears the series data fields.
			if (!isLoading)
				DataSource = null;
			base.Reset();
			CreateChartObjects();
			// The counter is reset after the objects are rebuilt, so ids handed out after a reset
			// start again at 0, regardless of any taken while rebuilding.
			m_iSeriesCounter = 0;
			ResumeLayout();
		}

		/// <summary>
		/// Suspends repainting and ChartChanged notifications while the wizard applies its settings.
		/// </summary>
		internal void RemoveUpdateHandles()
		{
			BeginSuspend();
		}

		/// <summary>
		/// Resumes repainting and ChartChanged notifications; repaints and notifies once if the settings changed.
		/// </summary>
		/// <param name="changed">Whether the wizard changed the chart.</param>
		internal void AddUpdateHandles(bool changed)
		{
			EndSuspend(changed);
		}

		/// <summary>
		/// The getter and setter both work on the shared style context. The setter must run only
		/// after the chart area, titles, legend and labels exist.
		/// </summary>
		internal virtual C1.Win.C1ChartBase.baseStyleContext StyleContext
		{
			get { return m_styles; }
			set 
			{
				m_styles = value;
				// The handler is detached while the control style is replaced, so the replacement
				// does not raise OnStyleChanged with a half-switched context. It is attached again
				// afterwards.
				m_ctrlStyle.StyleChanged -= new C1.Win.C1ChartBase.baseChartStyleEventHandler(this.OnStyleChanged);
				m_ctrlStyle.ReplaceStyle(m_styles.GetStyle("Control"));
				m_ctrlStyle.StyleChanged += new C1.Win.C1ChartBase.baseChartStyleEventHandler(this.OnStyleChanged);
				// new context for chartarea, headers, ..
				m_chartarea.replaceContext( m_ctrlStyle );
				m_footer.replaceContext( m_ctrlStyle );
				m_header.replaceContext( m_ctrlStyle );			
				chartLegend.replaceContext( m_ctrlStyle );
				m_labels.MergeStyle(m_ctrlStyle);
			}
		}
		
		/// <summary>
		/// Overridden to ensure that a design time chart is populated with default values.
		/// </summary>
		protected override void OnCreateControl()
		{
			base.OnCreateControl();
			// At design time, default data is generated so a new chart shows something.
			if (DesignMode)
			{
				m_groups.ResetDefaultData();
			}
		}

		/// <summary>
		/// Refreshes the default data that is generated for a chart instance created at design-time.  Not typically
		/// called by application programmers.
		/// </summary>
		protected void SetDefaultData()
		{
			m_groups.ResetDefaultData();
		}

		/// <summary>
		/// Draws the control onto the specified surface.
		/// </summary>
		/// <param name="g">The surface on which to draw the chart.</param>
		/// <param name="r">The area on which to draw the chart.</param>
		public override void Draw(Graphics g, Rectangle r)
		{
			// While the wizard holds a preview image, that image is drawn in place of the chart
			// and nothing else is rendered.
			if (wizard != null && wizard.m_img != null)
			{
				g.DrawImage(wizard.m_img,r);
				return;
			}

			// Plot caches are cleared before every draw, so plots are recomputed from the current
			// data and size.
			m_groups.ClearPlotCaches();

			base.Draw(g,r);
	
			// Labels are drawn after the base chart so they appear on top of it.
			m_labels.DrawLabels( g,r );

			// The evaluation notice is drawn only for a valid evaluation license.
			if (licenseHelper.IsEvaluation && licenseHelper.IsValid)
			{
				string s = "This image was generated\nby an evaluation version\nof VelteNor C1Chart";
				drawNagText(g,s,Size);
			}			
		}

		/// <summary>
		/// Returns which region of the chart coordinates are in.
		/// </summary>
		/// <param name="XCoord">The X coordinate</param>
		/// <param name="YCoord">The Y coordinate</param>
		/// <returns>The ChartRegionEnum at specified coordinates.  Returns ChartRegionEnum.None
		/// if no region is recognized.</returns>
		public ChartRegionEnum ChartRegionFromCoord(int XCoord, int YCoord)
		{
			// Labels take priority over other chart regions. A code of 0 from the labels means no
			// label is hit, and the rest of the chart is tested.
			int iType = m_labels.GetRegionCode(XCoord,YCoord);
			if (iType == 0)
				iType = GetRegionCodeAt(XCoord, YCoord);

			return (ChartRegionEnum)iType;
		}

		/// <summary>
		/// Frees resources used by the C1Chart class.
		/// </summary>
		public void Dispose()
		{
			// The license helper is released first, then the theme painter and components, and the
			// base last.
			licenseHelper.Release();

			if (themePainter != null)
				themePainter.Dispose();

			if (components != null)
			{
				components.Dispose();
			}
			base.Dispose();
		}
		#endregion 

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{	
			Size = new System.Drawing.Size(248, 128);
		}
		#endregion

		#region C1Chart vs4000 properties

		/// <summary>
		/// Gets/sets whether the chart repaints itself when needed.  The default
		/// value is true, meaning that the chart will redraw itself if changes
		/// are made to the dataset or rendering style.
		/// </summary>
		[
			LocalizedCategory("Behavior"),
			LocalizedDescription("Gets or sets permission to allow the chart to redraw itself"),
			DefaultValue(true),
			RefreshProperties(RefreshProperties.Repaint),
			DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		]
		public bool Repaint
		{
			get
			{ return canRepaint; }
			set 
			{ 
				canRepaint = value;
	
				// we will re-paint at OnPaint
                if (value)  
				{ 
					// Turning repaint back on zeroes suspendCount, which cancels any number of
					// pending BeginSuspend calls at once, and then invalidates.
					suspendCount = 0; 
					Invalidate();
				}
			}
		}

		/// <summary>
		/// Gets the chart style.
		/// </summary>
		[LocalizedCategory("Appearance"),
		LocalizedDescription("Gets the chart style"),
		RefreshProperties(RefreshProperties.Repaint)]
		public Style Style
		{
			get
			{ 
				// The wrapper is created on first access and cached. CreateChartObjects clears it
				// so it is rebuilt over new core objects.
				if (m_style == null) 
					m_style = Style.FromBaseStyle(m_ctrlStyle); 

				return m_style; 
			}	
		}

		/// <summary>
		/// Gets the chart header.
		/// </summary>
		[LocalizedCategory("Titles"),
		LocalizedDescription("Gets the chart header"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Title Header
		{
			get
			{ 
				if (m_titleHeader == null) 
					m_titleHeader = Title.FromBaseTitle(base.Header); 

				return m_titleHeader; 
			}	
		}

		/// <summary>
		/// Gets the chart footer.
		/// </summary>
		[LocalizedCategory("Titles"),
		LocalizedDescription("Gets the chart footer"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Title Footer
		{
			get
			{ 
				if (m_titleFooter == null) 
					m_titleFooter = Title.FromBaseTitle(base.Footer); 

				return m_titleFooter; 
			}	
		}

		/// <summary>
		/// Gets the ChartArea object.
		/// </summary>
		[LocalizedCategory("Misc"),
		LocalizedDescription("Gets the ChartArea object."),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public Area ChartArea
		{
			get
			{ 
				// The base chart area is always an AxisChartArea here, because CreateChartObjects
				// creates only that type.
				if (m_area == null) 
					m_area = Area.FromCoreArea((AxisChartArea)base.ChartArea); 

				return m_area; 
			}	
		}

		/// <summary>
		/// Gets the ChartLabels object
		/// </summary>
		[LocalizedCategory("Misc"),
		LocalizedDescription("Gets the ChartLabels object"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public ChartLabels ChartLabels
		{
			get { return m_labels; }
		}

		/// <summary>
		/// Gets the ChartGroups object.  Each ChartGroup contains
		/// information related to data values and appearance.
		/// </summary>
		[LocalizedCategory("Misc"),
		LocalizedDescription("Gets the ChartGroups object.  Each ChartGroup contains information related to data values and appearance"),
		RefreshProperties(RefreshProperties.Repaint)
		]
		public ChartGroups ChartGroups
		{
			get { return m_groups; }
		}

		/// <summary>
		/// Gets the chart legend.
		/// </summary>
		[LocalizedCategory("Titles"),
		LocalizedDescription("Gets the chart legend"),
		RefreshProperties(RefreshProperties.Repaint)]
		public Legend Legend
		{
			get
			{ 
				// The base legend is always the ChartLegend created in CreateChartObjects.
				if (m_legend == null) 
					m_legend = Legend.FromBaseLegend((ChartLegend)base.Legend); 

				return m_legend; 
			}	
		}

		#endregion

		#region C1Chart vs4000 methods

		/// <summary>
		/// Returns a Bitmap bmp the size of the chart, with the chart drawn on it.
		/// </summary>
		public System.Drawing.Image GetImage( System.Drawing.Size sz )
		{
			return RenderImageSized( sz );
		}
		
		/// <summary>
		/// Returns a Bitmap with the entire chart drawn on it.
		/// </summary>
		public System.Drawing.Image GetImage()
		{
			return RenderDefaultImage();
		}
		
		/// <summary>
		/// Returns an image of the chart in
		/// the specified picture format.
		/// </summary>
		public System.Drawing.Image GetImage( System.Drawing.Imaging.ImageFormat imgfmt, System.Drawing.Size sz )
		{
			return RenderImageInFormat( imgfmt, sz );
		}

		/// <summary>
		/// Returns an image of the chart in
		/// the specified picture format.
		/// </summary>
		public System.Drawing.Image GetImage( System.Drawing.Imaging.ImageFormat imgfmt )
		{
			return RenderImageDefaultSize( imgfmt );
		}
		
		/// <summary>
		/// Saves the chart to a file.
		/// </summary>
 		public void SaveChartToFile( string Filename )
		{
			propBag.SaveToFile( Filename );
		}

		/// <summary>
		/// Retrieves a chart from a file into the chart object.
		/// </summary>
		public void LoadChartFromFile( string Filename )
		{
			this.BeginSuspend();
			// isLoading is true only during Reset, so the data source survives this reset while
			// later resets clear it as usual.
			this.isLoading = true;
			Reset();
			this.isLoading = false;
			propBag.LoadFromFile( Filename );
			this.ResumeLayout();
		}
	
		/// <summary>
		/// Returns the chart description in a string.
		/// </summary>
		/// <returns>A string containing the chart description.</returns>
		public override string SaveChartToString()
		{
			return propBag.Save();
		}
	
		/// <summary>
		/// Returns the chart description in a string, either with or without the 
		/// markup language formatting.
		/// </summary>
		/// <param name="formatting">Whether to use the markup language formatting.</param>
		/// <returns>A string containing the chart description.</returns>
		public string SaveChartToString( bool formatting )
		{
			return propBag.Save( formatting );
		}
		
		/// <summary>
		/// Retrieves a chart into a chart object from a string.
		/// </summary>
		/// <param name="str">The string containing the chart definition.</param>
		public override void LoadChartFromString( string str )
		{
			this.BeginSuspend();
			// Same order as LoadChartFromFile: reset while keeping the data source, then clear the
			// flag before applying the string.
			this.isLoading = true;
			Reset();
			this.isLoading = false;
			propBag.Load( str );
			this.ResumeLayout();
		}
		
		/// <summary>
		/// Saves the chart to an image file, specifying the image format and image size.
		/// </summary>
		public void SaveImage( string Filename, System.Drawing.Imaging.ImageFormat ImgFmt, System.Drawing.Size sz )
		{
			this.SaveImageToFile( Filename, ImgFmt, sz );
		}
		
		/// <summary>
		/// Saves the chart to an image file, specifying the image format.
		/// </summary>
		public void SaveImage( string Filename, System.Drawing.Imaging.ImageFormat ImgFmt )
		{
			SaveImageToFileDefault( Filename, ImgFmt );
		}

		/// <summary>
		/// Saves the chart image to a stream.
		/// </summary>
		public void SaveImage( System.IO.Stream stream, System.Drawing.Imaging.ImageFormat ImgFmt, System.Drawing.Size sz )
		{
			this.SaveImageToStream( stream, ImgFmt, sz );
		}
		
		/// <summary>
		/// Saves the chart image to a stream.
		/// </summary>
		public void SaveImage( System.IO.Stream stream, System.Drawing.Imaging.ImageFormat ImgFmt )
		{
			SaveImageToStreamDefault( stream, ImgFmt );
		}

		/// <summary>
		/// Saves the chart to a byte array, specifying the image format and image size.
		/// </summary>
		public void SaveImage( ref byte[] ByteArray, System.Drawing.Imaging.ImageFormat ImgFmt, System.Drawing.Size sz )
		{
			this.SaveImageToBytes( ref ByteArray, ImgFmt, sz);
		}

		/// <summary>
		/// Saves the chart to a byte array, specifying the image format.
		/// </summary>
		public void SaveImage( ref byte[] ByteArray, System.Drawing.Imaging.ImageFormat ImgFmt )
		{
			SaveImageToBytesDefault( ref ByteArray, ImgFmt );
		}

		/// <summary>
		/// Saves the chart to the clipboard, specifying the image format and image size.
		/// </summary>
		/// <param name="imgfmt"></param>
		/// <param name="sz"></param>
		public void SaveImage( System.Drawing.Imaging.ImageFormat imgfmt, System.Drawing.Size sz )
		{
			CopyImageToClipboard( imgfmt, sz );
		}

		/// <summary>
		/// Saves the chart to the clipboard.
		/// </summary>
		public void SaveImage( System.Drawing.Imaging.ImageFormat ImgFmt )
		{
			CopyImageToClipboardDefault( ImgFmt );
		}

		/// <summary>
		/// Prints the chart.
		/// </summary>
		/// <param name="scaling">a PrintScaleEnum that specifies how the chart should be scaled:
		/// to printer margins, to the specified rectangle, or to the image size</param>
		/// <param name="r">A rectangular area.  Only used if PrintScaleEnum.ScaleToRectangle is used</param>
		public void PrintChart( PrintScaleEnum scaling, System.Drawing.Rectangle r )
		{
			// PrintScaleEnum values are cast directly to ScaleKind, so the two enums must keep
			// matching values.
			base.PrintRegion( (ScaleKind)scaling, r );
		}

		/// <summary>
		/// Prints the chart using the specified scaling criteria, with the image size for margins.
		/// </summary>
		/// <param name="scaling">A PrintScaleEnum specifying whether the image is scaled to printer margins or
		/// to the image size</param>
		public void PrintChart( PrintScaleEnum scaling )
		{
			base.PrintScaled( (ScaleKind)scaling );
		}

		/// <summary>
		/// Prints the chart using preset values for printing scale and margins.
		/// and pops up a dialog box for page setup parameters.
		/// </summary>
		public override void PrintChart()
		{
			base.PrintChart();			
		}

		/// <summary>
		/// Gets or sets whether the PageSetupDialog is used when printing.
		/// </summary>
		[
		LocalizedDescription("Gets or sets whether a print dialog is used when printing"),
		DefaultValue(true)
		]
		public override bool PrintDialogUsage
		{
			get	{ return base.PrintDialogUsage; }
			set	{ base.PrintDialogUsage = value; }
		}

		/// <summary>
		/// Pops up a dialog to specify page setup parameters.
		/// </summary>
		public override void PageSetup()
		{
			base.PageSetup();			
		}

		/// <summary>
		/// Pops up a dialog to specify printing parameters.
		/// </summary>
		public override void PrintSetup()
		{
			base.PrintSetup();			
		}

        /// <summary>
        /// Displays a dialog box that is used to edit the Chart control.
        /// </summary>
        public DialogResult ShowWizard()
        {
            return ChartDesigner.RunWizard2( this, null );
        }

        /// <summary>
        /// Displays a dialog box that is used to edit the Chart control.
        /// </summary>
        public DialogResult ShowProperties()
        {
            return ChartDesigner.RunPropPages2( this, null );
        }

        /// <summary>
        /// Displays a dialog box that is used to edit the Chart control.
        /// </summary>
        public DialogResult ShowProperties( PropertyPageFlags ppf )
        {
            return ChartDesigner.RunPropPages2( this, ppf );
        }

        /// <summary>
        /// Displays a dialog box that is used to edit the Chart control.
        /// </summary>
        public DialogResult ShowWizard( DesignerDialogEnum version )
        {
            // V1 opens the older wizard. Every other value opens the newer one.
            if ( version == DesignerDialogEnum.V1)
            return ChartDesigner.RunWizard( this );
            else
            return ChartDesigner.RunWizard2( this, null );
        }

        /// <summary>
        /// Displays a dialog box that is used to edit the Chart control.
        /// </summary>
        public DialogResult ShowProperties(DesignerDialogEnum version)
        {
            if (version == DesignerDialogEnum.V1)
                return ChartDesigner.RunPropPages( this );
            else
                return ChartDesigner.RunPropPages2( this, null );
        }

		#endregion 
		#region C1Chart new properties

		/// <summary>
		/// Gets the Assembly File Version of the Chart as a string.
		/// </summary>
		[
		LocalizedCategory("Version Information"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedDescription("Gets the Assembly File Version of the Chart as a string")
		]
		public string AssemblyFileVersionString
		{
			get { return GetFileVersion(); }
		}

		/// <summary>
		/// Gets the Assembly Version of the Chart as a string.
		/// </summary>
		[
		LocalizedCategory("Version Information"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
		LocalizedDescription("Gets the Assembly Version of the Chart as a string")
		]
		public string AssemblyVersionString
		{
			get { return GetAssemblyVersion(); }
		}

		/// <summary>
		/// Gets the Interaction object.
		/// </summary>
		[
		LocalizedDescription("Gets the Interaction object."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content)
		]
		public Interaction Interaction
		{
			get
			{ return interaction; }
		}
		#endregion 

		#region C1Chart vs4000 events

		/// <summary>
		/// Occurs when chart is changing interactively.
		/// </summary>
		[
		LocalizedDescription("Occurs when chart is changing interactively.")
		]
		public event TransformEventHandler Transform;

		/// <summary>
		/// Raises the Transform event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected internal void OnTransform(object sender, TransformEventArgs e)
		{
			// raise the Transform event
			if (Transform != null)
				Transform(sender, e);
			// A Transform handler can set Cancel to keep the current axis ranges. An axis with an
			// active scroll bar takes the range through the scroll bar; otherwise the range is set
			// on the axis directly.
			if (!e.Cancel)
			{
				// Repaint is off while all three axes take their new ranges, so the chart is not
				// redrawn between axes. Setting it back to true also zeroes suspendCount.
				this.Repaint = false;
				if (ChartArea.AxisX.ScrollBar.IsActive)
					ChartArea.AxisX.ScrollBar.UpdateFromTransform(e);
				else
					ChartArea.coreArea.AxisX.SetRange(e.MinX, e.MaxX);

				if (ChartArea.AxisY.ScrollBar.IsActive)
					ChartArea.AxisY.ScrollBar.UpdateFromTransform(e);
				else
					ChartArea.coreArea.AxisY.SetRange(e.MinY, e.MaxY);

				if (ChartArea.AxisY2.ScrollBar.IsActive)
					ChartArea.AxisY2.ScrollBar.UpdateFromTransform(e);
				else
					ChartArea.coreArea.AxisY2.SetRange(e.MinY2, e.MaxY2);

				this.Repaint = true;
			}
		}
	
		/// <summary>
		/// Occurs when data series is drawing.
		/// </summary>
		[
		LocalizedDescription("Occurs when data series is drawing."),
		LocalizedCategory("Appearance")
		]
		public event DrawDataSeriesEventHandler DrawDataSeries;

		/// <summary>
		/// Raises the DrawDataSeries event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected internal void OnDrawDataSeries(object sender, DrawDataSeriesEventArgs e)
		{
			if (DrawDataSeries!=null)
				DrawDataSeries(sender,e);
		}

		/// <summary>
		/// Occurs when legend entry is drawing.
		/// </summary>
		[
		LocalizedCategory("Appearance"),
		LocalizedDescription("Occurs when legend entry is drawing.")
		]
		public event DrawLegendEntryEventHandler DrawLegendEntry;

		/// <summary>
		/// Raises the DrawLegendEntry event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		protected internal void OnDrawLegendEntry(object sender,DrawLegendEntryEventArgs e)
		{
			if (DrawLegendEntry!=null)
				DrawLegendEntry(sender,e);
		}
		
		/// <summary>
		/// Determines whether the chart has one or more LegendEntry event handlers.
		/// </summary>
		internal bool HasDrawLegendEntryHandlers
		{
			get 
			{
				return (DrawLegendEntry != null);
			}
		}

		/// <summary>
		/// Occurs when plot area is drawing.
		/// </summary>
		[
		LocalizedDescription("Occurs when plot area is drawing."),
		LocalizedCategory("Appearance")
		]
		public event PaintEventHandler PaintPlotArea;

		/// <summary>
		/// Raises the PaintPlotArea event.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		internal void RaisePaintPlotArea(object sender, PaintEventArgs e)
		{
			if (PaintPlotArea != null)
				PaintPlotArea(sender,e);
		}

		/// <summary>
		/// Determines whether the chart has one or more PaintPlotArea event handlers.
		/// </summary>
		internal bool HasPaintPlotAreaHandlers
		{
			get
			{
				return (PaintPlotArea != null);
			}
		}
		#endregion 

		#region ADO.NET stuff

		/// <summary>
		/// The data source that is bound to the chart.
		/// </summary>
		[TypeConverter("System.Windows.Forms.Design.DataSourceConverter,System.Design"),
		DefaultValue(""),
		RefreshProperties(RefreshProperties.Repaint),
		LocalizedCategory("Data"),
		LocalizedDescription("The data source that is bound to the chart.")
		]
		public object DataSource
		{
			get 
			{
				return this.boundDataSource;
			}
			set
			{
				// The work runs only when the value really changes, so setting the same source
				// again neither re-subscribes nor clears the data fields.
				if (!object.Equals(boundDataSource,value))
				{
					// set binding
					if (boundDataSource is IComponent)
					{
						// remove previous binding
						((IComponent)boundDataSource).Disposed -= new EventHandler(OnDataSourceDisposed);
					}
					// update value
					this.boundDataSource = value;
					if (boundDataSource is IComponent)
					{
						// bind new value
						((IComponent)boundDataSource).Disposed += new EventHandler(OnDataSourceDisposed);
					}
					
					// During initialization, data fields set earlier in the same initialization
					// are kept. Otherwise the field names are cleared, because they refer to the
					// old source.
					if (!this.initializing)
					{
						ClearDataFields();
						// need to attach currency managers
						UpdateCurrencyManagers();
					}

					// Raised after every real change, including a change to null.
					OnDataSourceChanged(EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Event called when the chart is bound to a different data source.
		/// </summary>
		/// <param name="e">The arguments sent to this event.</param>
		protected override void OnBindingContextChanged(EventArgs e)
		{
			// A new binding context needs new currency managers for every series.
			base.OnBindingContextChanged(e);
			// need to attach currency managers
			UpdateCurrencyManagers();
		}

		/// <summary>
		/// Called when the data source is disposed.  Detaches the data source.
		/// </summary>
		/// <param name="sender">The disposed data source.</param>
		/// <param name="e">The event arguments.</param>
		private void OnDataSourceDisposed(object sender, EventArgs e)
		{
			// Going through the setter detaches the handler, clears the data fields and raises
			// DataSourceChanged.
			DataSource = null;
		}

		/// <summary>
		/// Raises the DataSourceChanged event.
		/// </summary>
		/// <param name="e">The arguments sent to this event.</param>
		protected virtual void OnDataSourceChanged(EventArgs e)
		{
			if (DataSourceChanged != null)
				DataSourceChanged(this, e);
		}	

		internal void UpdateCurrencyManagers()
		{
			// Each series has five value arrays (X, Y, Y1, Y2, Y3), and each one is bound
			// separately.
			for (int i=0;i<this.ChartGroups.Count;i++)
			{
				ChartGroup cg = this.ChartGroups[i];
				foreach( ChartDataSeries cds in cg.ChartData.SeriesList )
				{
					cds.X.UpdateCurrencyManager();
					cds.Y.UpdateCurrencyManager();
					cds.Y1.UpdateCurrencyManager();
					cds.Y2.UpdateCurrencyManager();
					cds.Y3.UpdateCurrencyManager();
				}
			}
		}

		internal void ReadDbFields()
		{
			// All five value arrays of every series in every group are read again from their bound
			// fields.
			for (int i=0;i<this.ChartGroups.Count;i++)
			{
				ChartGroup cg = this.ChartGroups[i];
				foreach( ChartDataSeries cds in cg.ChartData.SeriesList )
				{
					cds.X.ReadDBField();
					cds.Y.ReadDBField();
					cds.Y1.ReadDBField();
					cds.Y2.ReadDBField();
					cds.Y3.ReadDBField();
				}
			}
		}

		internal void ClearDataFields()
		{
			for (int i=0;i<this.ChartGroups.Count;i++)
			{
				ChartGroup cg = this.ChartGroups[i];
				foreach( ChartDataSeries cds in cg.ChartData.SeriesList )
				{
					// Data field names are emptied for all five arrays of every series.
					cds.X.DataField = "";
					cds.Y.DataField = "";
					cds.Y1.DataField = "";
					cds.Y2.DataField = "";
					cds.Y3.DataField = "";
				}
			}		
		}
		#endregion

		#region Input handling
		internal bool IsDesignMode 
		{
			// Web design mode counts as design mode as well.
			get { return (DesignMode || m_webDesign); }
		}
		
		/// <summary>
		/// Called when a key is pressed.
		/// </summary>
		/// <param name="keyData">The Keys that were pressed.</param>
		/// <returns></returns>
		protected override bool IsInputKey(Keys keyData)
		{
			// Arrow keys are claimed as input keys only when the area has an axis option.
			// Otherwise they keep their default handling, such as focus navigation.
			if (InternalChartArea.HasAxisOption)
			{
				// handle arrow keys
				Keys k = (Keys)((int)keyData&0xffff);
				switch(k)
				{
						// left and right arrows
					case Keys.Left:
					case Keys.Right:
						// up and down arrows
					case Keys.Up:
					case Keys.Down:
					{
						// in keypress panning mode, treat arrow keys as
						// input keys
						return true;
					}
					default:
						break;
				}
			}
			return base.IsInputKey (keyData);
		}
		#endregion
		
		internal ThemeScrollBarPainter XpThemeHelper 
		{
			get
			{
				// The painter is created once, on first use, and only while themes are enabled, so
				// this returns null when they are not. It is tied to the parent if there is one,
				// otherwise to the chart itself.
				if (themePainter == null && ThemeScrollBarPainter.ThemesEnabled)
				{
					if (Parent != null)
						themePainter = new ThemeScrollBarPainter(Parent);
					else
						themePainter = new ThemeScrollBarPainter(this);
				}

				return themePainter;
			}
		}

		/// <summary>
		/// Overridden to check for Windows XP visual style changes.
		/// </summary>
		/// <param name="m">The message.</param>
		protected override void WndProc(ref Message m)
		{
			// On the visual style change message, themes are detected again and cached theme
			// handles are freed, so the next paint opens handles for the new style. The message is
			// still passed to the base afterwards.
			if (m.Msg == 0x31A)
			{
				ThemeScrollBarPainter.DetectThemes();
				if (themePainter != null)
					themePainter.FreeThemeHandles();
			}
			base.WndProc(ref m); // Perform default processing
		}
	}
}
