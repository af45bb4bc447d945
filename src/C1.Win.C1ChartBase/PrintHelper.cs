/*
 * Prints the owner control through a drawing callback and keeps the printer and page settings used
 * for it, creating them on first access. PrintDefault and PrintWithScale pass through
 * PrintWithBounds, which builds a nested PrintPageHandler. That handler checks PrintEnabled, shows
 * a print dialog if PrintDialogUsage is set, then prints one page. The page handler computes a
 * zoom and offset and calls DrawFunc with the transformed Graphics. PageSetup and PrintSetup edit
 * the same stored settings objects in place, and the Reset methods null them so the next access
 * rebuilds them.
 */
using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Prints the drawing of the owner control and shows the page and printer setup dialogs.
	/// </summary>
	internal partial class ChartPrinter
	{
		/// <summary>
		/// Printer settings
		/// </summary>
		protected PrinterSettings	PrinterSettingsStore = null;

		/// <summary>
		/// Page settings
		/// </summary>
		protected PageSettings		PageSettingsStore = null;

		/// <summary>
		/// Owner control
		/// </summary>
		protected Control	Owner = null;

		/// <summary>
		/// Print enabled flag
		/// </summary>
		protected bool	PrintEnabledFlag = true;

		/// <summary>
		/// Printer print dialog usage flag
		/// </summary>
		protected bool UsePrintDialog = true;		

		/// <summary>
		/// Receives Graphics already translated and scaled, plus a rectangle at the origin sized
		/// like the control; when null, the page prints nothing.
		/// </summary>
		internal DrawCallback DrawFunc = null;

		// initializes helper with the owner control and the drawing callback
		internal ChartPrinter( Control ctrl, DrawCallback drawFunc )
		{
			Owner = ctrl;
			DrawFunc = drawFunc;
		}

		/// <summary>
		/// Printer settings object
		/// </summary>
		internal PrinterSettings DefaultPrinterSettings
		{
			get
			{
				if( PrinterSettingsStore == null )
				{
					PrinterSettingsStore = new PrinterSettings();
				}
				return PrinterSettingsStore;
			}
		}

		/// <summary>
		/// Page settings object
		/// </summary>
		internal PageSettings DefaultPageSettings
		{
			get
			{
				if( PageSettingsStore == null )
				{
					// Built from the DefaultPrinterSettings getter, so reading this creates both
					// stores if neither exists yet.
					PageSettingsStore = new PageSettings( DefaultPrinterSettings );
				}
				return PageSettingsStore;
			}
		}

		internal virtual void PrintWithBounds(ScaleKind scale, System.Drawing.Rectangle r)
		{
			PrintPageHandler page = new PrintPageHandler(this, Owner);
			page.StartPrinting(scale, r);

		}

		internal virtual void PrintWithScale( ScaleKind scale )
		{
			PrintWithBounds( scale, Rectangle.Empty );
		}

		internal virtual void PrintDefault()
		{
			// Logarithmic has no case in HandlePrintPage, so it takes the default branch, a
			// uniform fit into the margins.
			PrintWithBounds( ScaleKind.Logarithmic, Rectangle.Empty );
		}

		/// <summary>
		/// Specifies whether this class shows standard Print Dialog before printing.
		/// </summary>
		[System.ComponentModel.DefaultValue(true)]
		internal virtual bool PrintDialogUsage
		{
			get
			{
				return UsePrintDialog;
			}
			set
			{
				UsePrintDialog = value;
			}
		}

		virtual internal void PageSetup()
		{
			PageSetupDialog Dialog = new PageSetupDialog();
			// iMeasure "0" marks metric; any exception here, such as a missing key, falls back to
			// the current region's IsMetric.
			bool isCmSystem = false;
			try
			{
				Microsoft.Win32.RegistryKey key = Microsoft.Win32.Registry.CurrentUser;
				key = key.OpenSubKey(@"Control Panel\International");
				String value = (String)key.GetValue("iMeasure");

				if (value.Equals("0")) // metric
					isCmSystem = true;
			}
			catch
			{
				isCmSystem = System.Globalization.RegionInfo.CurrentRegion.IsMetric;
			}

			// The clone is taken before conversion so a cancelled dialog restores the unconverted
			// margins. Multiplying by 2.54 turns hundredths of an inch into tenths of a
			// millimetre: 100 becomes 254.
			Margins savedMargins = (Margins)DefaultPageSettings.Margins.Clone();
			if (isCmSystem)
			{
				DefaultPageSettings.Margins.Left = (int)Math.Round(DefaultPageSettings.Margins.Left * 2.54);
				DefaultPageSettings.Margins.Right = (int)Math.Round(DefaultPageSettings.Margins.Right * 2.54);
				DefaultPageSettings.Margins.Bottom = (int)Math.Round(DefaultPageSettings.Margins.Bottom * 2.54);
				DefaultPageSettings.Margins.Top = (int)Math.Round(DefaultPageSettings.Margins.Top * 2.54);
			}

			Dialog.PageSettings = DefaultPageSettings;
			if (Dialog.ShowDialog() != DialogResult.OK)
				DefaultPageSettings.Margins = savedMargins;
			Dialog.Dispose();
		}

		virtual internal void PrintSetup()
		{
			PrintDialog dialog = new PrintDialog();
			// The dialog result is ignored; changes are written straight into the shared printer
			// settings.
			dialog.PrinterSettings = DefaultPrinterSettings;
			dialog.ShowDialog();
			dialog.Dispose();
		}

		internal void ResetPageSettings()
		{
			PageSettingsStore = null;
		}

		internal void ResetPrinterSettings()
		{
			PrinterSettingsStore = null;
		}

		/// <summary>
		/// Returns the raw store without lazy creation, so it can be null.
		/// </summary>
		internal PageSettings PageSettingsState
		{
			get
			{
				return PageSettingsStore;
			}
			set
			{
				PageSettingsStore = value;
			}
		}

		internal PrinterSettings PrinterSettingsState
		{
			get
			{
				return PrinterSettingsStore;
			}
			set
			{
				PrinterSettingsStore = value;
			}
		}

		internal bool PrintEnabled
		{
			get
			{
				return PrintEnabledFlag;
			}
			set
			{
				PrintEnabledFlag = value;
			}
		}

		private partial class PrintPageHandler
		{
			// handle to the Control
			private Control ctrl;
			private ScaleKind scale;
			private RectangleF r;
			private SizeF imgSize;
			private ChartPrinter ph = null;

			public PrintPageHandler( ChartPrinter ph, Control ctrl )
			{
				this.ph = ph;
				this.ctrl = ctrl;
			}

			// prints the owner control image scaled by the given kind into r (or into the page margins if r is empty)
			public virtual void StartPrinting( ScaleKind scale, Rectangle r )
			{
				// When printing is disabled, nothing is created and no dialog appears.
				if( !ph.PrintEnabled )
				{
					return;
				}
				this.scale = scale;
				this.r = r;
				// The control's size at this moment is the unscaled extent used by every zoom
				// calculation.
				imgSize = ctrl.Size;

				PrintDocument doc = new PrintDocument();
				doc.PrinterSettings = ph.DefaultPrinterSettings;
				doc.DefaultPageSettings = ph.DefaultPageSettings;
				// The finally block detaches the handler and disposes the document on every path,
				// including a cancelled dialog.
				doc.PrintPage += new PrintPageEventHandler( HandlePrintPage );
				try
				{
					if( ph.PrintDialogUsage )
					{
						PrintDialog dialog = new PrintDialog();
						dialog.Document = doc;
						DialogResult res = dialog.ShowDialog();
						dialog.Dispose();
						if( res != DialogResult.OK )
						{
							return;
						}
					}
					doc.Print();
				}
				finally
				{
					doc.PrintPage -= new PrintPageEventHandler( HandlePrintPage );
					doc.Dispose();
				}
			}

			public virtual void HandlePrintPage( object sender, System.Drawing.Printing.PrintPageEventArgs ev )
			{
				
				if( ctrl == null || ph.DrawFunc == null )
				{
					return;
				}
				
				RectangleF PrintingRect;
				// An empty rectangle means print into the page's margin bounds.
				if( r.IsEmpty )
				{
					PrintingRect = new RectangleF( ev.MarginBounds.X, ev.MarginBounds.Y, ev.MarginBounds.Width, ev.MarginBounds.Height );
				}
				else
				{
					PrintingRect = r;
				}
				
				float xZoom = 1f;
				float yZoom = 1f;
				// With Translate before Scale, a point maps to (x*xZoom + X, y*yZoom + Y).
				System.Drawing.Drawing2D.Matrix matrix = new System.Drawing.Drawing2D.Matrix();
				matrix.Translate( PrintingRect.X, PrintingRect.Y );
				ScaleKind kind = scale;
				switch( kind )
				{
					// Draws at 1:1 from the rectangle origin.
					case ScaleKind.Linear:
						PrintingRect.Size = imgSize;
						break;

					// Fits the height and uses the same factor for width.
					case ScaleKind.DateScale:
						xZoom = ( PrintingRect.Height ) / imgSize.Height;
						yZoom = xZoom;
						break;

					// Fits the width and uses the same factor for height.
					case ScaleKind.CustomScale:
						xZoom = ( PrintingRect.Width ) / imgSize.Width;
						yZoom = xZoom;
						break;

					// Stretches each axis independently, so aspect ratio is not kept.
					case ScaleKind.PercentScale:
						xZoom = ( PrintingRect.Width ) / imgSize.Width;
						yZoom = ( PrintingRect.Height ) / imgSize.Height;
						break;

					// Uses the smaller factor so the whole image fits: a 800x600 area and 400x400
					// image give 2 and 1.5, both become 1.5, printing 600x600.
					default:
					{
						xZoom = ( PrintingRect.Width ) / imgSize.Width;
						yZoom = ( PrintingRect.Height ) / imgSize.Height;
						
						if( xZoom < yZoom )
						{
							yZoom = xZoom;
						}
						else
						{
							xZoom = yZoom;
						}
					}
					break;
				}
				
				if( xZoom != 1f || yZoom != 1f )
				{
					matrix.Scale( xZoom, yZoom );
				}

				// The rectangle starts at zero because the offset lives in the matrix.
				Rectangle destRec = new Rectangle( new Point( 0 ), Size.Round( imgSize ) );
				System.Drawing.Graphics graphics = (System.Drawing.Graphics)ev.Graphics;
				// The saved state is restored after drawing so the page Graphics leaves with its
				// original transform.
				System.Drawing.Drawing2D.GraphicsState gsave = graphics.Save();
				graphics.MultiplyTransform( matrix, System.Drawing.Drawing2D.MatrixOrder.Append );

				ph.DrawFunc( graphics, destRec );

				matrix.Dispose();
				graphics.Restore( gsave );
				
				ev.HasMorePages = false;
				ctrl.Invalidate();
				// Clearing ctrl makes any later PrintPage call on this handler return early.
				ctrl = null;
			}
			
		}

		internal delegate void DrawCallback(Graphics e, Rectangle r);
	}
}
