using System;
using System.Drawing;
using System.Drawing.Printing;
using System.Reflection;
using C1.C1PrintDocument.ControlPrinters;
using C1.C1PrintDocument.DocEngine.Src;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class PrintTests
	{
		// A 200x120 yellow XY chart whose one red series has points spread over the plot; the Y axis ends at 5,
		// so that the end points stand at the top of the plot, clear of the evaluation notice.
		static C1Chart MakeChart()
		{
			var chart = new C1Chart();
			chart.Size = new Size(200, 120);
			chart.Style.BackColor = Color.Yellow;
			ChartGroup group = chart.ChartGroups[0];
			group.ChartType = Chart2DTypeEnum.XYPlot;
			ChartDataSeries series = group.ChartData.SeriesList.AddNewSeries();
			series.X.CopyDataIn(new double[] { 1, 2, 3, 4 });
			series.Y.CopyDataIn(new double[] { 5, 1, 2, 5 });
			series.LineStyle.Color = Color.Red;
			series.SymbolStyle.Color = Color.Red;
			series.SymbolStyle.Size = 9;
			chart.ChartArea.AxisY.Max = 5;
			return chart;
		}

		// The bounds of the pixels of a colour in a bitmap.
		static Rectangle Bounds(Bitmap bmp, Color c)
		{
			// Extremes start inverted so that the first matching pixel sets all four. If the
			// colour is absent, the result is FromLTRB(Width, Height, 0, 0), a rectangle of
			// negative size.
			int x0 = bmp.Width, y0 = bmp.Height, x1 = -1, y1 = -1;
			for (int y = 0; y < bmp.Height; y++)
				for (int x = 0; x < bmp.Width; x++)
					if (bmp.GetPixel(x, y).ToArgb() == c.ToArgb())
					{
						x0 = Math.Min(x0, x); y0 = Math.Min(y0, y);
						x1 = Math.Max(x1, x); y1 = Math.Max(y1, y);
					}
			// Right and Bottom are exclusive, so the last pixel found counts: pixels at x 3..5
			// give X 3 and Right 6.
			return Rectangle.FromLTRB(x0, y0, x1 + 1, y1 + 1);
		}

		// The printer's page handler as PrintChart(scaling, r) starts it, run on a bitmap page with the given margins:
		// each scaling places the chart as its name says, into the margins or into r.
		[Theory]
		[InlineData(PrintScaleEnum.NoScaling, 300, 300, 0, 0, 20, 30, 200, 120)]
		[InlineData(PrintScaleEnum.ScaleToFit, 300, 600, 0, 0, 20, 30, 300, 180)]
		[InlineData(PrintScaleEnum.ScaleToFit, 600, 240, 0, 0, 20, 30, 400, 240)]
		[InlineData(PrintScaleEnum.ScaleToHeight, 300, 240, 0, 0, 20, 30, 400, 240)]
		[InlineData(PrintScaleEnum.ScaleToWidth, 300, 60, 0, 0, 20, 30, 300, 180)]
		[InlineData(PrintScaleEnum.ScaleToRectangle, 300, 300, 0, 0, 20, 30, 300, 300)]
		[InlineData(PrintScaleEnum.ScaleToRectangle, 300, 300, 150, 250, 60, 40, 150, 250)]
		public void PrintedPagePlacesTheChartAsTheScalingSays(PrintScaleEnum scaling, int marginW, int marginH,
			int rW, int rH, int expX, int expY, int expW, int expH)
		{
			using (C1Chart chart = MakeChart())
			using (var page = new Bitmap(460, 360))
			{
				// Margins start at (20, 30). With a 200x120 chart, ScaleToFit into 300x600 takes
				// min(1.5, 5) = 1.5 and gives 300x180. Into 600x240 it takes min(3, 2) = 2 and
				// gives 400x240. ScaleToHeight and ScaleToWidth use their one factor, even when
				// the other side overflows the margins.
				Rectangle margins = new Rectangle(20, 30, marginW, marginH);
				// A zero width stands for no rectangle, so ScaleToRectangle fills the margins.
				// Otherwise r sits at (60, 40), which is where the last case expects the chart.
				Rectangle r = rW == 0 ? Rectangle.Empty : new Rectangle(60, 40, rW, rH);
				// The handler and its fields are reached by name, so renaming them breaks this
				// test at run time rather than at build.
				Type t = typeof(ChartPrinter).GetNestedType("PrintPageHandler", BindingFlags.NonPublic);
				object handler = Activator.CreateInstance(t, chart.chartPrintHelper, chart);
				// what StartPrinting keeps before it prints, as C1Chart.PrintChart(scaling, r) hands it on
				t.GetField("scale", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, (ScaleKind)scaling);
				t.GetField("r", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, (RectangleF)r);
				t.GetField("imgSize", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(handler, (SizeF)chart.Size);
				using (Graphics g = Graphics.FromImage(page))
				{
					g.Clear(Color.White);
					// The margins are the marginBounds argument; the whole 460x360 bitmap is the
					// page.
					var ev = new PrintPageEventArgs(g, margins, new Rectangle(Point.Empty, page.Size), new PageSettings());
					t.GetMethod("HandlePrintPage").Invoke(handler, new object[] { null, ev });
					// The chart fits on one page, so the handler must not ask for another.
					Assert.False(ev.HasMorePages);
				}

				Rectangle ink = Bounds(page, Color.Yellow);
				Rectangle exp = new Rectangle(expX, expY, expW, expH);
				// Each edge may miss by one pixel, to allow for rounding in the scaling.
				Assert.InRange(ink.X, exp.X - 1, exp.X + 1);
				Assert.InRange(ink.Y, exp.Y - 1, exp.Y + 1);
				Assert.InRange(ink.Right, exp.Right - 1, exp.Right + 1);
				Assert.InRange(ink.Bottom, exp.Bottom - 1, exp.Bottom + 1);
				// the series' end points stand where the chart's own mapping puts them, scaled onto the page
				ChartGroup group = chart.ChartGroups[0];
				// The loop visits only p = 0 and p = 3, the first and last points, both at Y 5 on
				// the top of the plot.
				for (int p = 0; p < 4; p += 3)
				{
					int x = 0, y = 0;
					Assert.True(group.DataIndexToCoord(0, p, ref x, ref y));
					// The mapping is read in the chart's own 200x120 pixels and scaled like the
					// chart. For ScaleToFit 300x180, x = 100 lands at 20 + 100 * 300 / 200 = 170.
					int px = expX + x * expW / 200, py = expY + y * expH / 120;
					Assert.Equal(Color.Red.ToArgb(), page.GetPixel(px, py).ToArgb());
				}
			}
		}

		// The print-document engine's part: GetPrinter(), Initialize and GeneratePortion give an area holding
		// an image of the chart fitted into the space offered, with its size in millimetres.
		[Fact]
		public void PrintDocumentPortionHoldsTheChartFittedToTheSpace()
		{
			using (C1Chart chart = MakeChart())
			{
				IC1ControlPrinter printer = chart.GetPrinter();
				printer.Initialize(new ControlPrintInfoBase());
				// The size in millimetres is the pixel size at 96 dpi: 200 px is 52.917 mm.
				Assert.Equal(200 * 25.4 / 96, printer.WidthMm, 3);
				Assert.Equal(120 * 25.4 / 96, printer.HeightMm, 3);

				double hMm, wMm;
				IDrawel drawel;
				bool finished;
				// 120 mm x 60 mm is 454 x 227 px: the height limits, so the 200x120 chart becomes 378x227
				printer.GeneratePortion(false, 60, 120, out hMm, out wMm, out drawel, out finished);
				// A single portion holds the whole chart.
				Assert.True(finished);
				var area = Assert.IsType<DrawelArea>(drawel);
				var image = Assert.IsType<DrawelImage>(Assert.Single(area.Children));
				// 378 is 200 * 227 / 120 = 378.3 rounded, which keeps the chart's 5:3 shape.
				Assert.Equal(new Size(378, 227), image.Image.Size);
				// The width is handed to the document as a pixel string.
				Assert.Equal("378Px", image.Width);
				Assert.Equal(227 * 25.4 / 96, hMm, 3);
				Assert.Equal(378 * 25.4 / 96, wMm, 3);

				// the picture is the chart drawn at that size: the series' end points where the chart maps them
				Bitmap bmp = (Bitmap)image.Image;
				ChartGroup group = chart.ChartGroups[0];
				for (int p = 0; p < 4; p += 3)
				{
					int x = 0, y = 0;
					Assert.True(group.DataIndexToCoord(0, p, ref x, ref y));
					// The mapping is read after GeneratePortion has drawn at 378x227, so it is
					// compared with the image without rescaling.
					Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(x, y).ToArgb());
				}
			}
		}
	}
}
