/*
 * Prints a chart through the print document's control-printer interface by rendering it to a PNG
 * bitmap and wrapping that image in a drawel. GeneratePortion converts the available millimetre
 * space to pixels and stores it in fields. ApplyChartRuleLayout sets the area's font and stacking,
 * then DrawChartImage reads those fields to size the image and records the generated pixel size.
 * GeneratePortion converts that size back to millimetres, so each call emits the whole chart and
 * reports finished. The chart's SizeChanged event is relayed as WidthChanged and HeightChanged.
 */
namespace C1.Win.C1ChartBase
{
	using C1.C1PrintDocument.ControlPrinters;
	using C1.C1PrintDocument.DocEngine.Src;
	using System;

	public class C1PrintChart : IC1ControlPrinter
	{
		// IC1ControlPrinter implementation
		public void Initialize(ControlPrintInfoBase info)
		{
		}

		/// <summary>
		/// Generates the document portion holding the chart image.
		/// </summary>
		/// <param name="generateAll">If false, then the method is expected to generate 
		/// portions of the document that fit into the passed width and height.</param>
		/// <param name="availableHeightMm">Available height.</param>
		/// <param name="availableWidthMm">Available width.</param>
		/// <param name="generatedHeightMm">Actual height of the generated drawel.</param>
		/// <param name="generatedWidthMm">Actual wudth of the generated drawel.</param>
		/// <param name="drawel">Generated drawel.</param>
		/// <param name="finished">If true - no more portions to generate. if false - call again.</param>
		public void GeneratePortion(bool generateAll, double availableHeightMm,
			double availableWidthMm, out double generatedHeightMm,
			out double generatedWidthMm, out IDrawel drawel, out bool finished)
		{
			// Rounded to whole pixels because DrawChartImage builds an integer Size from these
			// fields, which must be set before ApplyChartRuleLayout runs.
			availableHeightPx = (int)Math.Round(LengthUnit.Convert((float)availableHeightMm, LengthUnit.Units.Mm, LengthUnit.Units.Px));
			availableWidthPx = (int)Math.Round(LengthUnit.Convert((float)availableWidthMm, LengthUnit.Units.Mm, LengthUnit.Units.Px));
			// Reset on every call so that the += on the height in DrawChartImage counts only this
			// call's image.
			generatedHeightPx = 0;
			generatedWidthPx = 0;
			IDrawelArea drawelArea = C1.C1PrintDocument.PrintAsmbProxy.NewDrawel(typeof(IDrawelArea)) as IDrawelArea;
			// Makes the area span its parent's full width.
			drawelArea.Width = "100%parent";

			this.ApplyChartRuleLayout(drawelArea);
			drawel = drawelArea;
			// The chart goes out as a single image, so one portion completes the job whatever
			// generateAll says.
			finished = true;
			// Reads the pixel sizes that DrawChartImage has just recorded, so ApplyChartRuleLayout
			// must run before this conversion.
			generatedHeightMm = LengthUnit.Convert((float)generatedHeightPx, LengthUnit.Units.Px, LengthUnit.Units.Mm);
			generatedWidthMm = LengthUnit.Convert((float)generatedWidthPx, LengthUnit.Units.Px, LengthUnit.Units.Mm);
		}

		#region Implementation
        internal baseChart chart = null;
		int availableHeightPx = 0;
		int availableWidthPx = 0;
		int generatedHeightPx = 0;
		int generatedWidthPx = 0;
		/// <summary>
		/// Selects the branch taken in DrawChartImage; with the default Logarithmic the chart is
		/// scaled uniformly to fit the available box.
		/// </summary>
		ScaleKind StretchMode = ScaleKind.Logarithmic;

		public C1PrintChart(baseChart chart)
		{
			this.chart = chart;
			// Relays chart resizes to this printer's listeners; a null chart throws here.
			this.chart.SizeChanged += new EventHandler(OnChartSizeChanged);
		}

		void ApplyChartRuleLayout(IDrawelArea drawelArea)
		{
			drawelArea.Font = chart.Font;
			drawelArea.Stack = (Stacking)"block,ttb";
			DrawChartImage(drawelArea);
		}

		public double WidthMm
		{
			// Read live from the chart on each access and converted from pixels to millimetres.
			get { return LengthUnit.Convert((float)chart.Size.Width, LengthUnit.Units.Px, LengthUnit.Units.Mm); }
		}

		public double HeightMm
		{
			get { return LengthUnit.Convert((float)chart.Size.Height, LengthUnit.Units.Px, LengthUnit.Units.Mm); }
		}


		private EventHandler WidthChangedHandler;

		public event EventHandler WidthChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				WidthChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				WidthChangedHandler -= value;
			}
		}

		protected virtual void OnWidthChanged()
		{
			// Raises the event with empty EventArgs, and does nothing when no one is subscribed.
			if (WidthChangedHandler != null)
			{
				WidthChangedHandler(this, new EventArgs());
			}
		}

		private EventHandler HeightChangedHandler;

		public event EventHandler HeightChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{
				HeightChangedHandler += value;
			}
			[System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{
				HeightChangedHandler -= value;
			}
		}

		protected virtual void OnHeightChanged()
		{
			if (HeightChangedHandler != null)
			{
				HeightChangedHandler(this, new EventArgs());
			}
		}

		private void OnChartSizeChanged(object sender, EventArgs e)
		{
			// Any chart resize raises both events, width first, even if only one dimension
			// changed.
			OnWidthChanged();
			OnHeightChanged();
		}

		private void DrawChartImage(IDrawelArea drawelArea)
		{
			int wid = this.availableWidthPx;
			int hit = this.availableHeightPx;
			float scaleX = 1f;
			float scaleY = 1f;
			ScaleKind sm = this.StretchMode;

			// Starts from the available box with both scales at 1; each case either shrinks the
			// box to the chart or computes scale factors relative to the chart size.
			switch (sm)
			{
				case ScaleKind.Linear:
					// Uses the chart's own size only when it fits; otherwise the scales stay 1 and
					// the image is rendered at the full available size, without keeping the aspect
					// ratio.
					if (this.chart.Size.Width <= wid && this.chart.Size.Height <= hit)
					{
						hit = this.chart.Size.Height;
						wid = this.chart.Size.Width;
					}
					break;
				case ScaleKind.Logarithmic:
					// Both axes take the smaller ratio, keeping the aspect ratio: 400x300
					// available for an 800x400 chart gives 0.5 and 0.75, both become 0.5, and the
					// image is 400x200.
					scaleX = (wid * 1f) / this.chart.Size.Width;
					scaleY = (hit * 1f) / this.chart.Size.Height;
					if (scaleX < scaleY)
						scaleY = scaleX;
					else
						scaleX = scaleY;
					break;
				case ScaleKind.DateScale:
					// Scales by the height ratio alone, so the resulting width can exceed the
					// available width.
					scaleY = (hit * 1f) / this.chart.Size.Height;
					scaleX = scaleY;
					break;
				case ScaleKind.PercentScale:
					// Independent ratios stretch the chart to fill the available box.
					scaleX = (wid * 1f) / this.chart.Size.Width;
					scaleY = (hit * 1f) / this.chart.Size.Height;
					break;
				case ScaleKind.CustomScale:
					// Scales by the width ratio alone, so the resulting height can exceed the
					// available height.
					scaleX = (wid * 1f) / this.chart.Size.Width;
					scaleY = scaleX;
					break;
			}
			if (scaleX != 1f || scaleY != 1f)
			{
				// Any non-unit scale recomputes the box from the chart size and truncates it, e.g.
				// 0.5 times 801 gives 400.
				wid = (int)(scaleX * this.chart.Size.Width);
				hit = (int)(scaleY * this.chart.Size.Height);
			}

			System.Drawing.Size size = new System.Drawing.Size(wid, hit);

			// The drawel sizes and generated sizes below come from this bitmap's bounds, not from
			// the requested size.
			System.Drawing.Image img = new System.Drawing.Bitmap(chart.RenderImageInFormat(System.Drawing.Imaging.ImageFormat.Png, size));
			System.Drawing.GraphicsUnit unit = System.Drawing.GraphicsUnit.Pixel;
			System.Drawing.RectangleF bounds = img.GetBounds(ref unit);
			IDrawelImage imageDrawel =
				(IDrawelImage)C1.C1PrintDocument.PrintAsmbProxy.NewDrawel(typeof(IDrawelImage));

			imageDrawel.Image = img;
			// Sizes are written as strings such as "400Px", built from the float bounds plus the
			// enum name.
			imageDrawel.Height = bounds.Height.ToString() + LengthUnit.Units.Px.ToString();
			imageDrawel.Width = bounds.Width.ToString() + LengthUnit.Units.Px.ToString();
			// Height accumulates while width is overwritten; since GeneratePortion reset both,
			// after one image they equal its size.
			generatedHeightPx += (int)bounds.Height;
			generatedWidthPx = (int)bounds.Width;
			imageDrawel.ImageAlign = new C1.C1PrintDocument.DocEngine.Src.C1DImageAlign();
			// Fit, together with left and top alignment, places the image at the area's top-left
			// corner.
			imageDrawel.ImageAlign.Fit = true;
			imageDrawel.ImageAlign.AlignHorz = C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment.left;
			imageDrawel.ImageAlign.AlignVert = C1.C1PrintDocument.DocEngine.Src.Names.ImageAlignment.top;

			drawelArea.AppendChild(imageDrawel);
		}
		#endregion

	}
}
