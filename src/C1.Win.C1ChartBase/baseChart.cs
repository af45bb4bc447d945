using System;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Drawing.Text;
using System.IO;
using System.Reflection;
using System.Text;
using System.Windows.Forms;
using C1.C1PrintDocument.ControlPrinters;
using C1.Util;
using C1.Util.Data;
using C1.Util.Localization;
using C1.Util.Styles;
using C1.Win.C1ChartBase;

namespace C1.Win.C1ChartBase 
{
	/// <summary>
	/// The base style definition for the chart
	/// </summary>
	public class baseStyleContext : C1.Util.Styles.StyleContext
	{
		/// <summary>
		/// Sets the base attributes of the style context.
		/// </summary>
		public override void SetBaseAttributes()
		{
			base.SetBaseAttributes();
			GetBaseStyle().SetAttribute(StyleAttributesEnum.AlignVert, AlignVertEnum.Center);
			GetBaseStyle().SetAttribute(StyleAttributesEnum.AlignHorz, AlignHorzEnum.Center);
			GetBaseStyle().SetAttribute(StyleAttributesEnum.AlignImage, AlignImageEnum.Center);
		}
	}

	/// <summary>
	/// Chart base class. All chart types are derived from this class
	/// and override the Draw method to show a different chart type.
	/// </summary>
	[DesignerSerializer(typeof(baseChartCodeDomSerializer), typeof(CodeDomSerializer))]  //Code-dom Serializer
	public abstract class baseChart : UserControl, iChartRect, ISupportInitialize, IAssemblyLocator, IPrintableChart, IC1ControlPrintable
	{
		/// <summary>
		/// Saves the chart style
		/// </summary>
		public abstract string SaveChartToString();
		/// <summary>
		/// Loads chart style from string
		/// </summary>
		public abstract void LoadChartFromString(string str);

		protected internal baseStyleContext m_styles = new baseStyleContext();
		protected internal baseChartStyle m_ctrlStyle = null;
		protected internal baseChartStyle m_headerStyle = null;
		protected internal baseChartStyle m_footerStyle = null;
		protected internal baseChartStyle m_legendStyle = null;
		protected internal baseChartStyle m_areaStyle = null;

		protected internal baseChartTitle m_header = null;
		protected internal baseChartTitle m_footer = null;

		internal baseChartLegend chartLegend = null;

		protected internal baseChartArea m_chartarea = null;

		internal ChartPrinter chartPrintHelper = null;
		internal baseChartPropBag propBag = null;
		internal bool canRepaint = true;
		internal bool initializing=false;
		internal bool useAntiAlias = false;
		protected internal bool m_isWeb = false;

		private event baseChartStyleEventHandler chartStyleChanged;

		private System.Drawing.Image backgroundImage = null;
		private bool paintingBackground = false;
		private event EventHandler chartChanged;
		private bool updatingFromStyle = false;

		internal bool IsDirty
		{
			get
			{
				return m_dirty;
			}
			set
			{
				m_dirty = value;
			}
		}
		/// <summary>
		/// Gets or sets a value indicating whether to use double buffer when repainting the chart.
		/// </summary>
		[LocalizedDescription("Gets or sets a value indicating whether to use double buffer when repainting the chart."),
		DefaultValue(false)]
		public bool UseDoubleBuffer
		{
			get { return m_useDoubleBuffer; }
			set
			{
				if (value != m_useDoubleBuffer)
				{
					m_useDoubleBuffer = value;
					// When the control keeps its own bitmap (m_dblBuffer), the framework's double
					// buffering is turned off so the image is not buffered twice, and turned back
					// on when this is cleared.
					SetStyle(ControlStyles.DoubleBuffer, !value);
				}
			}
		}
		protected bool m_useDoubleBuffer = false;
		protected bool m_dirty = true;
		protected Bitmap m_dblBuffer = null;
		private bool raisingChartChanged = false;
		internal int suspendCount = 0;
		internal void BeginSuspend()
		{
			suspendCount++;
		}
		internal new void ResumeLayout()
		{
			// This ends one suspend level and repaints once no suspend remains.
			EndSuspend(true);
		}
		internal void EndSuspend(bool a)
		{
			// The count never drops below zero. The repaint happens only when the outermost
			// suspend ends and a is true.
			if(suspendCount > 0)
				suspendCount--;
			if (suspendCount == 0)
			{
				if (a)
					Invalidate();
			}
		}
		internal bool IsInitializing
		{
			get
			{
				return initializing;
			}
		}
		protected override CreateParams CreateParams
		{
			get
			{
				CreateParams tmpCP = base.CreateParams;
				// WS_EX_CONTROLPARENT is cleared, so dialog keyboard navigation treats the chart
				// as a single control rather than a container of child controls.
				tmpCP.ExStyle &= ~0x00010000 /*WS_EX_CONTROLPARENT*/;
				return tmpCP;
			}
		}

		protected override void WndProc(ref Message m)
		{
			// WM_SETFOCUS goes straight to the default window procedure, bypassing the base class
			// handling of that message.
			if (m.Msg == 0x0007 /*WM_SETFOCUS*/)
				DefWndProc(ref m);
			else
				base.WndProc(ref m);
		}

		private void InitializeChart()
		{
			SetStyle(ControlStyles.DoubleBuffer, true);
			SetStyle(ControlStyles.AllPaintingInWmPaint, true);
			SetStyle(ControlStyles.UserPaint, true);
			SetStyle(ControlStyles.SupportsTransparentBackColor, true);

			chartPrintHelper = new ChartPrinter(this, new ChartPrinter.DrawCallback(Draw));

			InitializeStyles();

			m_header = new baseChartTitle(m_headerStyle, this, CompassEnum.North );
			m_header.m_regionCode = 2;
			m_footer = new baseChartTitle(m_footerStyle, this, CompassEnum.South );
			m_footer.m_regionCode = 3;

			// Each assignment below fires an OnXChanged override that copies the value into
			// m_ctrlStyle. The comparison skips it when the values already agree.
			if (ForeColor != Style.ForeColor)
				ForeColor = Style.ForeColor;
			if (BackColor != Style.BackColor)
				BackColor = Style.BackColor;
			if (!Font.Equals(Style.Font))
				Font = Style.Font;
		}

		/// <summary>
		/// Standard constructor to create new instance of the class
		/// </summary>
		internal baseChart()
		{
			InitializeChart();
		}

		/// <summary>
		/// Alternate constructor that accepts the compile runtime support info string
		/// </summary>
		/// <param name="info">the runtime support info generated by LicenseManager class</param>
		[EditorBrowsable(EditorBrowsableState.Never)]
		protected baseChart(string info)
		{
			InitializeChart();
		}

		/// <summary>
		/// Get the runtime support info gnenerated by LicenseManager class
		/// </summary>
		/// <returns>An empty string for Pro version and NULL for eval version</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual string GetRuntimeSupportInfo()
		{
			return null;
		}

		/// <summary>
		/// Get the calling assemly of the chart. This method is to be overriden by
		/// derived class.
		/// </summary>
		/// <returns>The executing assemly</returns>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public virtual Assembly GetCallingAssembly()
		{
			// Derived charts must override this, because the base class always throws.
			throw new Exception("GetCallingAssembly() must be overriden by the derived class");
		}

		/// <summary>
		/// Implement ISupportInitialize's BeginInit
		/// </summary>
		public virtual void BeginInit()
		{
			initializing=true;
		}

		/// <summary>
		/// Implement ISupportInitialize's EndInit
		/// </summary>
		public virtual void EndInit()
		{
			// The property bag loads while initializing is still true, so ChartChanged is not
			// raised for each value it restores.
			if (propBag != null)
				propBag.Load();

			initializing=false;
		}

		/// <summary>
		/// Releases the double buffer and disposes the control
		/// </summary>
		public void Dispose() 
		{
			if(m_dblBuffer != null)
				m_dblBuffer.Dispose();
			base.Dispose();
		}

		/// <summary>
		/// Override Reset for any data clean-up
		/// </summary>
		public virtual void Reset()
		{
			// Reset clears every style and builds a new print helper, header and footer.
			// References to the old Header, Footer or Style objects no longer affect the chart.
			this.BackgroundImage = null;
			m_styles.Clear();

			m_header = null;
			m_footer = null;

			InitializeChart();
		}

		internal Style AddBaseStyle(string a)
		{
			return m_styles.AddStyle(a);
		}
		internal Style AddNamedStyle(string a, string b)
		{
			return m_styles.AddStyle(a, b);
		}
		internal Style AddStyleFrom(string a, baseChartStyle b)
		{
			return m_styles.AddStyle(a, b.utilStyle());
		}

		internal baseChartStyle CreateChartStyle(string a)
		{
			return new baseChartStyle(AddStyleFrom(a, m_ctrlStyle));
		}

		internal static string GetBaseStyleName()
		{
			return "Control";
		}
		/// <summary>
		/// Invalidate this object.
		/// </summary>
		public new void Invalidate() 
		{
			// While suspended, the control neither repaints nor raises ChartChanged. When
			// canRepaint is false, ChartChanged is still raised.
			if (suspendCount == 0)
				{
				if(canRepaint) base.Invalidate();

				RaiseChartChanged();
			}
		}

		/// <summary>
		/// Invalidate this object using the given rect.
		/// </summary>
		/// <param name="r">region of the control to invalidate.</param>
		public new void Invalidate(Rectangle r) 
		{
			if (suspendCount == 0)
			{
				if(canRepaint) base.Invalidate(r);
				RaiseChartChanged();
			}
		}

		/// <summary>
		/// Gets/sets the chart location.
		/// </summary>
		public new Point Location 
		{
			get 
			{
				return base.Location;
			}
			set 
			{
				base.Location = value;
			}
		}

		/// <summary>
		/// Gets/sets the chart size
		/// </summary>
		public new Size Size 
		{
			get {return base.Size;}
			set {base.Size = value;}
		}

		/// <summary>
		/// Gets/sets the chart text
		/// </summary>
		public override string Text 
		{
			get { return base.Text; }
			set { base.Text = value;}
		}

		/// <summary>
		/// Gets/sets whether the chart is visible
		/// </summary>
		public new bool Visible 
		{
			get {return base.Visible;}
			set {base.Visible = value;}
		}

		private void InitializeStyles() //修改字体和颜色
		{
			Style st_base = m_styles.GetBaseStyle();
			st_base.SetAttribute(StyleAttributesEnum.AlignVert, AlignVertEnum.Center );
			st_base.SetAttribute(StyleAttributesEnum.AlignHorz, AlignHorzEnum.Center );
			st_base.SetAttribute(StyleAttributesEnum.AlignImage, AlignImageEnum.Center );

			// The "Control" style is the parent of the header, footer, legend and area styles made
			// through CreateChartStyle. Only this style is watched for changes to mirror into the
			// control's colours and font.
			m_ctrlStyle = new baseChartStyle(AddBaseStyle(GetBaseStyleName()));
			m_ctrlStyle.BackColor = SystemColors.Control;
			m_ctrlStyle.ForeColor = SystemColors.ControlText;
			m_ctrlStyle.setAsDefaultStyle();
			m_ctrlStyle.StyleChanged += new baseChartStyleEventHandler( OnStyleChanged );
			m_headerStyle = CreateChartStyle("Header");
			m_footerStyle = CreateChartStyle("Footer");
			m_legendStyle = CreateChartStyle("Legend");
			m_legendStyle.VerticalAlignment = AlignVertEnum.Top;

			m_legendStyle.setAsDefaultStyle();
  
			m_areaStyle = CreateChartStyle("Area");
		}

		protected override void OnSizeChanged(EventArgs e)
		{
			base.OnSizeChanged (e);
			Invalidate();
		}

        /// <summary>
		/// Use double buffer to repaint the background of the composite box
		/// </summary>
		/// <param name="e">Paint event arguments</param>

		protected override void OnPaintBackground(PaintEventArgs e)
		{
			// In double-buffer mode OnPaint paints the background into the bitmap itself, so
			// painting it here as well would only cause flicker.
			if (m_useDoubleBuffer)
				return;
			try
			{
				paintingBackground = true;

				if (!DesignMode && (m_ctrlStyle.Border.CornerRadius > 0 || !m_ctrlStyle.Opaque))
				{
					// BackColor is set to Transparent only for this one base call, so the parent
					// shows through rounded corners or a non-opaque style. The flag stops
					// OnBackColorChanged from copying Transparent into m_ctrlStyle.
					updatingFromStyle=true;
					Color tmpC = BackColor;
					BackColor = System.Drawing.Color.Transparent;
					base.OnPaintBackground (e);
					BackColor = tmpC;
					updatingFromStyle=false;

				}
				else
					base.OnPaintBackground (e);

			}
			finally
			{
				paintingBackground = false;
			}
		}

		/// <summary>
		/// Paint the chart using double buffering
		/// </summary>
		/// <param name="e">Paint event arguments</param>
		protected override void OnPaint(PaintEventArgs e)
		{
			System.Drawing.Graphics g=e.Graphics;
			System.Drawing.Rectangle r=ClientRectangle;
			SmoothingMode prevSm = g.SmoothingMode;
			TextRenderingHint prevTrh = g.TextRenderingHint;

			if (m_useDoubleBuffer)
			{
				// The bitmap is rebuilt only when the control's size changes. A new bitmap is
				// always dirty, so it is drawn at least once before it is shown.
				if (m_dblBuffer == null || m_dblBuffer.Width != Width || m_dblBuffer.Height != Height)
				{
					if (m_dblBuffer != null)
						m_dblBuffer.Dispose();
					m_dblBuffer = new Bitmap(Width, Height, g);
					m_dirty = true;
				}

				if (m_dblBuffer != null)
				{
					// While the chart is not dirty, repaints only copy the stored bitmap. Anything
					// that changes the picture must set IsDirty, as OnStyleChanged and
					// UseAntiAlias do, or the old image stays on screen.
					if (m_dirty)
					{
						Graphics dblGraphics = Graphics.FromImage(m_dblBuffer);
						if (dblGraphics != null)
						{


							PaintEventArgs dblE = new PaintEventArgs(dblGraphics, e.ClipRectangle);

							if (m_ctrlStyle.Border.CornerRadius > 0 || !m_ctrlStyle.Opaque)
							{
								updatingFromStyle=true;
								Color tmpC = BackColor;
								BackColor = System.Drawing.Color.Transparent;
								base.OnPaintBackground (dblE);
								BackColor = tmpC;
								updatingFromStyle=false;
							}
							else
								base.OnPaintBackground (dblE);

							RenderChart (dblGraphics, new System.Drawing.Rectangle(0, 0, Width, Height));
							m_dirty = false;
							dblGraphics.Dispose();
						}
					}
					g.DrawImageUnscaled(m_dblBuffer, 0, 0);
					return;
				}
			}

			// Anti-aliasing is applied only for this draw. The finally block puts the caller's
			// settings back.
			if (useAntiAlias)
			{
				g.SmoothingMode = SmoothingMode.AntiAlias;
				g.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			try
			{
				Draw (g, r);
				base.OnPaint(e);
			}
			finally
			{
				if (useAntiAlias)
				{
					g.SmoothingMode = prevSm;
					g.TextRenderingHint = prevTrh;
				}
			}
		}

		protected event baseChartStyleEventHandler ChartStyleChanged
		{
			// Synchronized accessors lock on the instance, so handlers can be added and removed
			// from more than one thread.
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add	
			{
				chartStyleChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				chartStyleChanged -= value;
			}
		}

		protected virtual void OnStyleChanged(object sender, baseChartStyleEventArgs e)
		{
			// While this flag is set, the OnXChanged overrides neither write the value back into
			// m_ctrlStyle nor call their base methods. Style-driven changes therefore raise no
			// BackColorChanged, ForeColorChanged or FontChanged events.
			updatingFromStyle=true;
			if (chartStyleChanged != null)
				chartStyleChanged(e.style, e);

			if (e.attributeName == "BackColor")
				BackColor = m_ctrlStyle.BackColor;
			else if (e.attributeName == "ForeColor")
				ForeColor = m_ctrlStyle.ForeColor;
			else if (e.attributeName == "Font")
				Font = m_ctrlStyle.Font;

			updatingFromStyle=false;
			// The chart is marked dirty so the double-buffer bitmap is redrawn with the new style.
			IsDirty = true;
			Invalidate();
		}

		/// <summary>
		/// Resolves the background color of the control
		/// </summary>
		/// <param name="e"></param>
		protected override void OnBackColorChanged(EventArgs e)
		{
			if (!updatingFromStyle)
			{
				m_ctrlStyle.BackColor = BackColor;
				base.OnBackColorChanged(e);
			}
		}

		/// <summary>
		/// Resolves the foreground color of the control
		/// </summary>
		/// <param name="e"></param>
		protected override void OnForeColorChanged(EventArgs e)
		{
			if (!updatingFromStyle)
			{
				m_ctrlStyle.ForeColor = ForeColor;
				base.OnForeColorChanged(e);
			}
		}


		/// <summary>
		/// Resolves the font for the control
		/// </summary>
		/// <param name="e"></param>
		protected override void OnFontChanged(EventArgs e)
		{
			if (!updatingFromStyle)
			{
				m_ctrlStyle.Font = Font;
				base.OnFontChanged(e);
			}
		}

		/// <summary>
		/// Gets the control style object
		/// </summary>
		[
			LocalizedCategory("Appearance"),
			LocalizedDescription("Gets or sets the control style"),
			RefreshProperties(RefreshProperties.Repaint)
		]
		public baseChartStyle Style { get{return m_ctrlStyle;}	}

		/// <summary>
		/// Indicates whether or not BackColor should be serialized
		/// </summary>
		/// <returns>True iff backcolor does not equal its default value</returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeBackColor()
		{
			// SystemColors.Control is the value InitializeStyles gives the control style, so only
			// a changed colour is written by the designer.
			return BackColor != SystemColors.Control;
		}

		/// <summary>
		/// Gets/sets the chart background color
		/// </summary>
		[
			RefreshProperties(RefreshProperties.Repaint)
		]
		public override Color BackColor 
		{
			get {return base.BackColor;}
			set {base.BackColor = value;}
		}


		/// <summary>
		/// Indicates whether or not ForeColor should be serialized
		/// </summary>
		/// <returns>True iff forecolor does not equal its default value</returns>
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public bool ShouldSerializeForeColor()
		{
			// This matches the ForeColor default set in InitializeStyles.
			return ForeColor != SystemColors.ControlText;
		}

		/// <summary>
		/// Gets/sets the chart foreground color
		/// </summary>
		[
			RefreshProperties(RefreshProperties.Repaint)
		]
		public override Color ForeColor 
		{
			get {return base.ForeColor;}
			set {base.ForeColor = value;}
		}

		/// <summary>
		/// Gets or sets the background image of the chart
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		public override Image BackgroundImage
		{
			get 
			{ 
				// While the background is being painted this returns null, so the base class never
				// tiles the image itself; the image is drawn by m_ctrlStyle.Draw in Draw instead,
				// inside the styled border.
				if (paintingBackground)
					return null;
				return backgroundImage; 
			}
			set 
			{ 
				backgroundImage = value;
				OnBackgroundImageChanged( new EventArgs() );
			}
		}


		/// <summary>
		/// Gets/sets the chart font.
		/// </summary>
		[ 
			RefreshProperties(RefreshProperties.Repaint)
		]
		public override Font Font 
		{
			get {return base.Font;}
			set {base.Font = value;}
		}


		/// <summary>
		/// Get the control header object
		/// </summary>
		[ 
			RefreshProperties(RefreshProperties.Repaint),
			LocalizedCategory("Titles"),
			LocalizedDescription("Gets the control header object")
		]
		public baseChartTitle Header { get {return m_header;}	}

		/// <summary>
		/// Get the control Ffooter object
		/// </summary>
		[ 
			LocalizedDescription("Gets the control footer object"),
			RefreshProperties(RefreshProperties.Repaint),
			LocalizedCategory("Titles")
		]
		public baseChartTitle Footer { get {return m_footer;}	}

		/// <summary>
		/// Get the control legend object
		/// </summary>
		[ 
			LocalizedCategory("Titles"),
			RefreshProperties(RefreshProperties.Repaint),
			LocalizedDescription("Gets the control legend object")
		]
		public baseChartLegend Legend { get {return chartLegend;}	}
		/// <summary>
		/// Get the control chart area object
		/// </summary>
		[ 
			LocalizedDescription("Gets the control chart area object"),
			RefreshProperties(RefreshProperties.Repaint),
			LocalizedCategory("Misc")
		]
		public baseChartArea ChartArea { get {return m_chartarea;}	}


		/// <summary>
		/// Get the property bag string
		/// </summary>
		[ 
		Marker,
		EditorBrowsable(EditorBrowsableState.Never),
		Localizable(true),
		Browsable(false)
		]
		public virtual string PropBag 
		{
			get 
			{
				// This returns an empty string when there is no property bag, and an assigned
				// value is ignored in that case.
				if (propBag != null)
					return propBag.Save();
				return "";
			}
			set
			{
				if (propBag != null)
					propBag.Data = value;
			}
		}

		private void RenderChart(System.Drawing.Graphics a, Rectangle b)
		{
			// These settings are saved so the caller's Graphics has them back after rendering,
			// even if Draw throws.
			SmoothingMode e = a.SmoothingMode;
			System.Drawing.Text.TextRenderingHint f = a.TextRenderingHint;
			if(useAntiAlias)
			{
				a.SmoothingMode = SmoothingMode.AntiAlias;
				a.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
			}
			try
			{
				Draw(a, b);
				PaintEventArgs c = new PaintEventArgs(a, b);
				base.OnPaint(c);
			}
			finally
			{
				if(useAntiAlias)
				{
					a.SmoothingMode = e;
					a.TextRenderingHint = f;
				}
			}
		}

		private ImageExporter.DrawCallback CreateDrawCallback()
		{
			return new ImageExporter.DrawCallback(RenderChart);
		}

		internal Image RenderImageSized(Size a)
		{
			ImageExporter b=new ImageExporter(this, a);
			Image c = b.RenderToImage(CreateDrawCallback());
			// An export at the control's own size needs no repaint. Any other size invalidates the
			// control once the image is made.
			if (!a.Equals(Size))
				Invalidate();
			return c;
		}

		internal Image RenderDefaultImage()
		{
			return RenderImageSized(Size);
		}

		internal Image RenderImageInFormat(ImageFormat a, Size b)
		{
			ImageExporter c=new ImageExporter(this, b);
			Image d = c.RenderToFormat(CreateDrawCallback(), a);
			Invalidate();
			return d;
		}

		internal Image RenderImageDefaultSize(ImageFormat a)
		{
			return RenderImageInFormat(a, Size);
		}

		internal void ValidateImageFormat(ImageFormat a)
		{
			// Exif, Icon and MemoryBmp are refused with an exception before anything is rendered.
			if(a.Equals(ImageFormat.Exif) || a.Equals(ImageFormat.Icon) || a.Equals(ImageFormat.MemoryBmp))
					throw new Exception(LocalizationStrings.GetString("ImageFormat not supported"));
		}

		internal void SaveImageToStream(Stream a, ImageFormat b, Size c)
		{
			ValidateImageFormat(b);
			Size d = Size.Empty;
			// Size.Empty means the control's current size. For example, passing new Size(0, 0) on
			// a 300x200 chart renders 300x200.
			if(d.Equals(c))
				c = Size;
			ImageExporter e=new ImageExporter(this, c);
			e.SaveToStream(a, b, CreateDrawCallback());
			Invalidate();
		}

		internal void SaveImageToStreamDefault(Stream a, ImageFormat b)
		{
			SaveImageToStream(a, b, Size);
		}

		internal void SaveImageToFile(string a, ImageFormat b, Size c)
		{
			ValidateImageFormat(b);
			Size d = Size.Empty;
			if(d.Equals(c))
				c = Size;
			ImageExporter e=new ImageExporter(this, c);
			e.SaveToFile(a, b, CreateDrawCallback());
			Invalidate();
		}

		internal void SaveImageToFileDefault(string a, ImageFormat b)
		{
			SaveImageToFile(a, b, Size);
		}

		internal void SaveImageToBytes(ref byte[] a, ImageFormat b, Size c)
		{
			ValidateImageFormat(b);
			Size d = Size.Empty;
			if(d.Equals(c))
				c = Size;
			ImageExporter e=new ImageExporter(this, c);
			e.SaveToBytes(ref a, b, CreateDrawCallback());
			Invalidate();
		}

		internal void SaveImageToBytesDefault(ref byte[] a, ImageFormat b)
		{
			SaveImageToBytes(ref a, b, Size);
		}

		internal void CopyImageToClipboard(ImageFormat a, Size b)
		{
			ValidateImageFormat(a);
			Size c = Size.Empty;
			if(c.Equals(b))
				b = Size;
			Image d = null;
			// Wmf requests are rendered as Emf. An Emf goes on the clipboard as an enhanced
			// metafile handle, and any other format as a bitmap.
			if(ImageFormat.Emf.Equals(a) || ImageFormat.Wmf.Equals(a))
				d = RenderImageInFormat(ImageFormat.Emf, b);
			else
				d = RenderImageInFormat(ImageFormat.Bmp, b);
			if(d != null)
			{
				if(ImageFormat.Emf.Equals(a) || ImageFormat.Wmf.Equals(a))
				{
					Metafile e = (Metafile)d;
					if(ClipboardNative.OpenClipboard(Handle))
					{
						// 14 is the Win32 CF_ENHMETAFILE clipboard format. The clipboard is closed
						// only when it was opened.
						ClipboardNative.SetClipboardData(14, e.GetHenhmetafile());
						ClipboardNative.CloseClipboard();
					}
				}
				else
					System.Windows.Forms.Clipboard.SetDataObject(d);
			}
		}
		internal void CopyImageToClipboardDefault(ImageFormat a)
		{
			CopyImageToClipboard(a, Size);
		}

		internal virtual void PrintRegion(ScaleKind a, Rectangle b)
		{
			chartPrintHelper.PrintWithBounds(a, b);
		}

		internal virtual void PrintScaled(ScaleKind a)
		{
			chartPrintHelper.PrintWithScale(a);   
		}

		/// <summary>
		/// The chart will show the PrintDialog first and print the current imae
		///  of this chart object.
		/// </summary>
		public virtual void PrintChart() 
		{ 
			chartPrintHelper.PrintDefault();
		}

		/// <summary>
		/// Gets or sets whether a print dialog is used when printing
		/// </summary>
		[DefaultValue(true)]
		[LocalizedDescription("Gets or sets whether a print dialog is used when printing")]
		public virtual bool PrintDialogUsage
		{
			get
			{
				return chartPrintHelper.PrintDialogUsage;
			}
			set
			{
				chartPrintHelper.PrintDialogUsage = value;
			}
		}

		/// <summary>
		/// The chart will show the PageSetupDialog . 
		/// </summary>

		public virtual void PageSetup()
		{
			chartPrintHelper.PageSetup();
		}

		/// <summary>
		/// The chart will show the PrintDialog . 
		/// </summary>

		public virtual void PrintSetup()
		{
			chartPrintHelper.PrintSetup();
		}

		internal string GetFileVersion()
		{
			Assembly d = Assembly.GetExecutingAssembly();
			Type e = typeof(AssemblyFileVersionAttribute);
			// This requires an AssemblyFileVersionAttribute on the executing assembly, or reading
			// Version fails.
			AssemblyFileVersionAttribute c = 
				(AssemblyFileVersionAttribute)Attribute.GetCustomAttribute(d, e,	false );
			return c.Version;
		}

		internal string GetAssemblyVersion()
		{
			Assembly a = Assembly.GetExecutingAssembly();
			return a.GetName().Version.ToString();
		}

		internal int GetRegionCodeAt(int a, int b)
		{
			// Hit tests run in this order: area, legend, footer, header. The first non-zero code
			// wins, and 1 means the point hit no element. The header and footer set codes 2 and 3
			// in InitializeChart.
			int i = m_chartarea.getRegionCode(a, b);
			if (i == 0)
			{
				i = chartLegend.getRegionCode(a, b);
				if (i == 0)
				{
					i = m_footer.getRegionCode(a, b);
					if (i == 0)
					{
						i = m_header.getRegionCode(a, b);
						if (i == 0)
							i = 1;
					}
				}
			}
			return i;
		}

		/// <summary>
		/// For licensing, draws nag text.
		/// </summary>
		/// <param name="g">The Graphics object to draw on.</param>
		/// <param name="text">The text to draw for the nag message.</param>
		protected internal void drawNagText(Graphics g, string text, Size sz)
		{
			Font f = null;
			Brush blackBrush = null;
			Brush whiteBrush = null;

			try
			{
				f = new Font("Arial", 10F);
				// An alpha of 128 makes both brushes half transparent, so the chart stays visible
				// under the message.
				blackBrush = new SolidBrush(Color.FromArgb(128,Color.Black));
				whiteBrush = new SolidBrush(Color.FromArgb(128,Color.White));

				StringFormat sfCtr = new StringFormat();
				sfCtr.Alignment = StringAlignment.Center;
				sfCtr.LineAlignment = StringAlignment.Center;

				SizeF textSz = g.MeasureString(text, f, new PointF(sz.Width/2, sz.Height/2), sfCtr);
				// The white box is centred on the control. For example, with a 200x100 size and
				// 80x20 text, it is drawn at (60, 40).
				g.FillRectangle(
					whiteBrush, 
					(sz.Width - textSz.Width) / 2, 
					(sz.Height - textSz.Height) / 2, 
					textSz.Width, 
					textSz.Height);
				g.DrawString(
					text, f, 
					blackBrush, 
					new PointF(sz.Width/2, sz.Height/2), 
					sfCtr);
			}
			finally
			{
				if (blackBrush != null)
					blackBrush.Dispose();
				if (whiteBrush != null)
					whiteBrush.Dispose();
				if (f != null)
					f.Dispose();
			}
		}

		/// <summary> 
		/// Draws the chart on the specified graphics 
		/// </summary>
		/// <param name="g">Graphics object to draw to</param>
		/// <param name="r">Rectangle to draw the chart in</param>
		public virtual void Draw(Graphics g, Rectangle r)
		{
			// draw the background and border
			//背景
			m_ctrlStyle.Draw(g,r,null,backgroundImage);
			// shrink to the correct drawing size
			Rectangle calcRect = m_ctrlStyle.GetInnermostRect(r);

			// draw the control header
			if (m_header.Visible)
			{
				m_header.AutoPosition( g, calcRect );
				m_header.Draw(g, r);
				m_header.AdjustContainingRect(ref calcRect);
			}
			// draw the control footer
			if (m_footer.Visible)
			{
				m_footer.AutoPosition( g, calcRect );
				m_footer.Draw(g, r);
				m_footer.AdjustContainingRect(ref calcRect);
			}

			// draw the chart legend, if not inside the chartArea and visible
			if (chartLegend != null && chartLegend.Visible && !chartLegend.HasDefaultLocation())
			{
				chartLegend.AutoPosition( g, calcRect );

				chartLegend.Draw(g, r);
				chartLegend.AdjustContainingRect(ref calcRect);
			}

			// draw the chartArea
			if (m_chartarea != null && m_chartarea.Visible)
			{
				m_chartarea.AutoPosition( g, calcRect );
				m_chartarea.Draw(g, r);
			}
			
			// Labels are laid out after the area is drawn. A legend in its default location is
			// drawn last, over the plot, and is positioned against the same rectangle the area
			// used.
			OnLayoutLabels(EventArgs.Empty);
			// draw the chart legend, if inside the chartArea and visible
			if (chartLegend != null && chartLegend.Visible && chartLegend.HasDefaultLocation())
			{
				chartLegend.AutoPosition( g, calcRect );
				chartLegend.Draw(g, r);
			}
		}

		/// <summary>
		/// Implement IC1ControlPrintable's GetPrinter
		/// </summary>
		/// <returns>A printer for this control</returns>
		public IC1ControlPrinter GetPrinter()
		{
			return new C1PrintChart(this);
		}

		/// <summary>
		/// The event that is invoked when the chart has been changed in some chart settings.
		/// </summary>
		public event EventHandler ChartChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add	
			{
				chartChanged += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				chartChanged -= value;
			}
		}

		internal virtual void RaiseChartChanged()
		{
			// This guard stops a handler that changes the chart from raising ChartChanged again
			// while it runs. Nothing is raised between BeginInit and EndInit.
			if (raisingChartChanged || initializing)
				return;

			raisingChartChanged = true; 

			if (chartChanged != null)
				chartChanged(this, EventArgs.Empty);

			raisingChartChanged = false;
		}

		[DefaultValue(false)]
		[LocalizedDescription("Gets or sets a value indicating whether to use anti-aliasing when rendering the chart.")]
		public bool UseAntiAlias
		{
			get
			{
				return useAntiAlias;
			}
			set
			{
				if (useAntiAlias!=value)
				{
					useAntiAlias = value;
					// The change to anti-aliasing has to reach the double-buffer bitmap, so the
					// chart is marked dirty before it repaints.
					IsDirty = true;
					Invalidate();

				}
			}
		}


		/// <summary>
		/// Invoked when the chart is going to be recalculating the layout of the labels in both axes.
		/// </summary>
		public event EventHandler LayoutLabels;
		/// <summary>
		/// Invokes the LayoutLabels event. 
		/// </summary>
		/// <param name="e">Event arguments.</param>
		protected virtual void OnLayoutLabels(EventArgs e)
		{
			if (LayoutLabels != null)
			{
				BeginSuspend();
				LayoutLabels(this, e);
				// The count is lowered directly rather than through EndSuspend, so no Invalidate
				// is issued from inside Draw. Invalidate calls made by LayoutLabels handlers are
				// therefore dropped instead of starting another paint.
				suspendCount--;
			}
		}
	}


}
