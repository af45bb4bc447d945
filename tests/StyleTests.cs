/*
 * Draws charts built in code onto bitmaps and reads pixels back, to check that line, symbol, point
 * style, alarm zone, border, style and owner-draw settings reach the picture. The helpers at the
 * top are shared, and PersistenceTests uses Count. Xy fills group 0 with XY series at x = 1..n;
 * Draw sizes the chart to a bitmap cleared white and draws it. At and AtData turn a series point
 * or a data value into a pixel through the chart's own mapping. Is and Count compare colours by
 * ARGB value, so a shade one step off does not match.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	// Series and point looks, alarm zones, styles and borders, owner drawing: drawn on a bitmap and read back by pixels.
	public class StyleTests
	{
		/// <summary>
		/// Setting chart.Size to the bitmap's size is what lets pixel positions from At and AtData
		/// be read straight off the bitmap.
		/// </summary>
		internal static Bitmap Draw(C1Chart chart, int w = 500, int h = 400)
		{
			var bmp = new Bitmap(w, h);
			chart.Size = bmp.Size;
			using (Graphics g = Graphics.FromImage(bmp))
			{
				// Clearing to white gives every pixel the chart leaves untouched a known colour.
				g.Clear(Color.White);
				chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));
			}
			return bmp;
		}

		/// <summary>
		/// Each array becomes one series whose X values are 1..length; for example {2, 2, 2} gives
		/// (1,2), (2,2), (3,2). Symbols are turned off, so only lines show unless a test sets a
		/// shape.
		/// </summary>
		internal static ChartGroup Xy(C1Chart chart, params double[][] ys)
		{
			ChartGroup group = chart.ChartGroups[0];
			group.ChartType = Chart2DTypeEnum.XYPlot;
			foreach (double[] y in ys)
			{
				ChartDataSeries s = group.ChartData.SeriesList.AddNewSeries();
				s.X.CopyDataIn(Enumerable.Range(1, y.Length).Select(i => (double)i).ToArray());
				s.Y.CopyDataIn(y);
				s.SymbolStyle.Shape = SymbolShapeEnum.None;
			}
			return group;
		}

		internal static Point At(ChartGroup g, int s, int p)
		{
			int x = 0, y = 0;
			// The assertion makes a test fail at once if a point cannot be mapped, rather than
			// reading pixel (0, 0).
			Assert.True(g.DataIndexToCoord(s, p, ref x, ref y));
			return new Point(x, y);
		}

		internal static Point AtData(ChartGroup g, double dx, double dy)
		{
			int x = 0, y = 0;
			Assert.True(g.DataCoordToCoord(dx, dy, ref x, ref y));
			return new Point(x, y);
		}

		internal static bool Is(Bitmap b, int x, int y, Color c)
		{
			return b.GetPixel(x, y).ToArgb() == c.ToArgb();
		}

		internal static int Count(Bitmap b, Rectangle r, Func<Color, bool> f)
		{
			int n = 0;
			// The rectangle is clipped to the bitmap, so a rectangle partly or wholly outside
			// counts only the pixels inside, and one wholly outside counts 0.
			for (int x = Math.Max(r.Left, 0); x < Math.Min(r.Right, b.Width); x++)
				for (int y = Math.Max(r.Top, 0); y < Math.Min(r.Bottom, b.Height); y++)
					if (f(b.GetPixel(x, y))) n++;
			return n;
		}

		internal static int Count(Bitmap b, Rectangle r, Color c)
		{
			return Count(b, r, p => p.ToArgb() == c.ToArgb());
		}

		// Job 1: a series' line colour, thickness and pattern, its symbol's shape, size, colour and outline, its legend entry.
		[Fact]
		public void SeriesLineSymbolAndLegendEntryDrawAsSet()
		{
			using (var chart = new C1Chart())
			{
				// Series 0 runs flat at 2, series 1 flat at 4, and series 2 goes 0, 6, 0.
				ChartGroup g = Xy(chart, new double[] { 2, 2, 2 }, new double[] { 4, 4, 4 }, new double[] { 0, 6, 0 });
				ChartDataSeries thick = g.ChartData.SeriesList[0], dashed = g.ChartData.SeriesList[1], hidden = g.ChartData.SeriesList[2];
				thick.LineStyle.Color = Color.Red; thick.LineStyle.Thickness = 5;
				dashed.LineStyle.Color = Color.Blue; dashed.LineStyle.Pattern = LinePatternEnum.Dash;
				dashed.SymbolStyle.Shape = SymbolShapeEnum.Box; dashed.SymbolStyle.Size = 15;
				dashed.SymbolStyle.Color = Color.Yellow; dashed.SymbolStyle.OutlineColor = Color.Black;
				dashed.LegendEntry = false;
				hidden.LineStyle.Pattern = LinePatternEnum.None; hidden.LineStyle.Color = Color.Green;
				chart.Legend.Visible = true;
				using (Bitmap bmp = Draw(chart))
				{
					Point a = At(g, 0, 0), b = At(g, 0, 1);
					int mid = (a.X + b.X) / 2;
					// A thickness of 5 makes the line red 2 pixels above and below its centre, but
					// not 5 below.
					Assert.True(Is(bmp, mid, a.Y, Color.Red) && Is(bmp, mid, a.Y + 2, Color.Red) && Is(bmp, mid, a.Y - 2, Color.Red));
					Assert.False(Is(bmp, mid, a.Y + 5, Color.Red));

					Point c = At(g, 1, 0), d = At(g, 1, 1);
					// The one-pixel-high run starts and ends 10 pixels in from the points, clear
					// of the size-15 boxes; a dashed line colours some of it blue, but not all.
					var run = new Rectangle(c.X + 10, c.Y, d.X - c.X - 20, 1);
					Assert.True(Count(bmp, run, Color.Blue) > 0 && Count(bmp, run, Color.Blue) < run.Width);

					Assert.True(Is(bmp, d.X, d.Y, Color.Yellow));
					// The walk up from the box centre leaves the yellow fill and must stop on the
					// black outline, about half the symbol size (15 / 2 ≈ 7) away.
					int y = d.Y;
					while (Is(bmp, d.X, y, Color.Yellow)) y--;
					Assert.True(Is(bmp, d.X, y, Color.Black));
					Assert.InRange(d.Y - y, 6, 9);

					// Series 2 has LinePatternEnum.None and no symbol, so no green may appear
					// anywhere.
					Assert.Equal(0, Count(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), Color.Green));
					Assert.NotEqual(Rectangle.Empty, chart.Legend.RectFromSeries(0, 0));
					// The dashed series has LegendEntry off, so the legend gives it no rectangle.
					Assert.Equal(Rectangle.Empty, chart.Legend.RectFromSeries(0, 1));
				}
			}
		}

		// FitType: a line goes straight through the points, a spline through the points but curved, Beziers only through the ends.
		[Theory]
		[InlineData(FitTypeEnum.Line, true, true)]
		[InlineData(FitTypeEnum.Spline, true, false)]
		[InlineData(FitTypeEnum.Beziers, false, false)]
		public void FitTypeJoinsThePoints(FitTypeEnum fit, bool throughInnerPoint, bool straight)
		{
			using (var chart = new C1Chart())
			{
				// The zigzag 1, 4, 2, 5, 3 makes any curved fit bend away from the straight
				// segments.
				ChartGroup g = Xy(chart, new double[] { 1, 4, 2, 5, 3 });
				ChartDataSeries s = g.ChartData.SeriesList[0];
				s.LineStyle.Color = Color.Red; s.LineStyle.Thickness = 2; s.FitType = fit;
				using (Bitmap bmp = Draw(chart))
				{
					Point a = At(g, 0, 0), b = At(g, 0, 1);
					Assert.Equal(throughInnerPoint, Count(bmp, new Rectangle(b.X - 1, b.Y - 1, 3, 3), Color.Red) > 0);
					// A straight segment passes through the midpoint of points 0 and 1; a curved
					// fit misses the 5-pixel column there but, as the next check shows, still
					// crosses that column somewhere.
					int mx = (a.X + b.X) / 2, my = (a.Y + b.Y) / 2;
					Assert.Equal(straight, Count(bmp, new Rectangle(mx, my - 2, 1, 5), Color.Red) > 0);
					Assert.True(Count(bmp, new Rectangle(mx, 0, 1, bmp.Height), Color.Red) > 0);
				}
			}
		}

		// Job 2: a point style replaces the symbol of the points its Selection picks, and only those.
		// No point stands in the middle rows of the plot, where the evaluation notice may be drawn.
		[Theory]
		[InlineData(PointStyleSelectionEnum.Index, 0, 1, "0:1")]
		[InlineData(PointStyleSelectionEnum.SeriesMaxY, 1, 0, "1:2")]
		[InlineData(PointStyleSelectionEnum.DataMinY, 0, 0, "0:0 1:3")]
		[InlineData(PointStyleSelectionEnum.DataMaxX, 0, 0, "0:4 1:4")]
		[InlineData(PointStyleSelectionEnum.Custom, 0, 0, "1:0")]
		public void PointStyleDrawsTheSelectedPoints(PointStyleSelectionEnum sel, int si, int pi, string picked)
		{
			using (var chart = new C1Chart())
			{
				// With these values, SeriesMaxY on series 1 picks index 2 (7); DataMinY picks both
				// points equal to 1, 0:0 and 1:3; DataMaxX picks index 4 (x = 5) of both series;
				// and the Select handler makes Custom pick 1:0.
				ChartGroup g = Xy(chart, new double[] { 1, 6.5, 2, 5.5, 1.5 }, new double[] { 6, 2, 7, 1, 6 });
				var colors = new[] { Color.Green, Color.Blue };
				for (int s = 0; s < 2; s++)
				{
					ChartDataSeries series = g.ChartData.SeriesList[s];
					series.LineStyle.Pattern = LinePatternEnum.None;
					series.SymbolStyle.Shape = SymbolShapeEnum.Box; series.SymbolStyle.Size = 9; series.SymbolStyle.Color = colors[s];
				}
				PointStyle ps = g.ChartData.PointStylesList.AddNewPointStyle();
				ps.Selection = sel; ps.SeriesIndex = si; ps.PointIndex = pi;
				ps.SymbolStyle.Shape = SymbolShapeEnum.Dot; ps.SymbolStyle.Size = 15; ps.SymbolStyle.Color = Color.Red;
				// The handler is attached in every case; the expected sets show that its pick,
				// 1:0, is drawn only under Custom.
				ps.Select += (o, e) => e.Selected = e.SeriesIndex == 1 && e.PointIndex == 0;
				using (Bitmap bmp = Draw(chart))
					for (int s = 0; s < 2; s++)
						for (int p = 0; p < 5; p++)
						{
							Point c = At(g, s, p);
							bool on = picked.Split(' ').Contains(s + ":" + p);
							Assert.True(Is(bmp, c.X, c.Y, on ? Color.Red : colors[s]), sel + " " + s + ":" + p);
							// Six pixels right of centre lies inside the size-15 red dot but
							// outside the size-9 box, whose half-width is 4.5, so red there shows
							// which points the style replaced.
							Assert.Equal(on, Is(bmp, c.X + 6, c.Y, Color.Red));
						}
			}
		}

		// A point style's LineStyle fills the bar of its point; its Label is its legend entry.
		[Fact]
		public void PointStyleLineStyleFillsItsBar()
		{
			using (var chart = new C1Chart())
			{
				ChartGroup g = Xy(chart, new double[] { 2, 4, 3, 5, 3 });
				// The series is made by Xy and then switched to bars, so its line colour becomes
				// the bar fill.
				g.ChartType = Chart2DTypeEnum.Bar;
				g.ChartData.SeriesList[0].LineStyle.Color = Color.Blue;
				PointStyle ps = g.ChartData.PointStylesList.AddNewPointStyle();
				ps.SeriesIndex = 0; ps.PointIndex = 3; ps.LineStyle.Color = Color.Red;
				ps.Label = "max"; ps.LegendEntry = true;
				chart.Legend.Visible = true;
				using (Bitmap bmp = Draw(chart))
				{
					Point top = At(g, 0, 3);
					// Five pixels below the top of bar 3 is inside the bar, where the point
					// style's red replaces the series blue that bar 1 keeps.
					Assert.True(Is(bmp, top.X, top.Y + 5, Color.Red));
					Point other = At(g, 0, 1);
					Assert.True(Is(bmp, other.X, other.Y + 5, Color.Blue));
					Rectangle legend = new Rectangle(chart.Legend.Location, chart.Legend.Size);
					Assert.True(Count(bmp, legend, Color.Red) > 0);
				}
			}
		}

		// Job 3: alarm zones fill their extents (no X extents: the whole width), solid or hatched; an invisible zone draws nothing.
		[Fact]
		public void AlarmZonesFillTheirExtents()
		{
			using (var chart = new C1Chart())
			{
				// The last value, 10, stretches the Y axis so that the zones between 6 and 9.8 fit
				// on the plot.
				ChartGroup g = Xy(chart, new double[] { 0, 0, 0, 0, 10 });
				AlarmZonesCollection zones = chart.ChartArea.PlotArea.AlarmZones;
				AlarmZone solid = zones.AddNewZone();
				solid.NearExtent = 1.2; solid.FarExtent = 2.8; solid.LowerExtent = 6; solid.UpperExtent = 9;
				solid.BackColor = Color.Pink; solid.Visible = true;
				AlarmZone hatched = zones.AddNewZone();
				hatched.NearExtent = 3.2; hatched.FarExtent = 3.8; hatched.LowerExtent = 6; hatched.UpperExtent = 9;
				hatched.BackColor = Color.LightGreen; hatched.ForeColor = Color.DarkGreen;
				hatched.PatternVisible = true; hatched.PatternStyle = System.Drawing.Drawing2D.HatchStyle.Cross; hatched.Visible = true;
				AlarmZone off = zones.AddNewZone();
				off.NearExtent = 1.2; off.FarExtent = 2.8; off.LowerExtent = 1; off.UpperExtent = 4;
				off.BackColor = Color.Red;
				AlarmZone band = zones.AddNewZone();
				band.LowerExtent = 9.5; band.UpperExtent = 9.8; band.BackColor = Color.Orange; band.Visible = true;
				using (Bitmap bmp = Draw(chart))
				{
					Point c = AtData(g, 2, 7.5);
					Assert.True(Is(bmp, c.X, c.Y, Color.Pink));
					Point lo = AtData(g, 1.1, 7.5);
					// X = 1.1 lies left of the solid zone's near extent of 1.2, so the pink must
					// stop there.
					Assert.False(Is(bmp, lo.X, lo.Y, Color.Pink));
					Point h1 = AtData(g, 3.3, 8.5), h2 = AtData(g, 3.7, 6.5);
					// h1 is the upper-left corner because higher data values map to smaller pixel
					// Y; a hatch shows both its fore and back colours inside.
					var r = Rectangle.FromLTRB(h1.X, h1.Y, h2.X, h2.Y);
					Assert.True(Count(bmp, r, Color.DarkGreen) > 0 && Count(bmp, r, Color.LightGreen) > 0);
					Point o = AtData(g, 2, 2.5);
					// The red zone is never made visible, so none of its colour may appear around
					// its middle.
					Assert.Equal(0, Count(bmp, new Rectangle(o.X - 5, o.Y - 5, 10, 10), Color.Red));
					Point b1 = AtData(g, 1.05, 9.65), b2 = AtData(g, 4.95, 9.65);
					// The band has no X extents, so it must reach both X = 1.05 and X = 4.95.
					Assert.True(Is(bmp, b1.X, b1.Y, Color.Orange) && Is(bmp, b2.X, b2.Y, Color.Orange));
				}
			}
		}

		// Zone names are unique: renaming onto a used name fails; a zone added under a used name is renamed.
		[Fact]
		public void AlarmZoneNamesStayUnique()
		{
			using (var chart = new C1Chart())
			{
				AlarmZonesCollection zones = chart.ChartArea.PlotArea.AlarmZones;
				AlarmZone a = zones.AddNewZone(), b = zones.AddNewZone();
				Assert.NotEqual(a.Name, b.Name);
				// A rename onto a name in use throws, while Add renames the incoming zone instead,
				// and the name still finds the first zone.
				Assert.Throws<ArgumentException>(() => b.Name = a.Name);
				var c = new AlarmZone { Name = a.Name };
				zones.Add(c);
				Assert.NotEqual(a.Name, c.Name);
				Assert.Same(a, zones[a.Name]);
			}
		}

		// Job 6: the styles of the control, header, chart area and plot area draw their colours, gradient and border.
		[Fact]
		public void StylesDrawAsSet()
		{
			using (var chart = new C1Chart())
			{
				ChartGroup g = Xy(chart, new double[] { 1, 2, 1 });
				chart.Style.BackColor = Color.LightSteelBlue;
				chart.Style.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Solid;
				// The 4-pixel navy border covers x = 1 and x = 3 at half height; the rounding of
				// 20 keeps it off the corner pixel (1, 1).
				chart.Style.Border.Color = Color.Navy; chart.Style.Border.Thickness = 4; chart.Style.Border.Rounding.All = 20;
				chart.Header.Text = "Header"; chart.Header.Visible = true;
				chart.Header.Style.BackColor = Color.Yellow; chart.Header.Style.ForeColor = Color.Red;
				chart.Header.Style.Font = new Font(FontFamily.GenericSansSerif, 16, FontStyle.Bold);
				chart.ChartArea.Style.BackColor = Color.Honeydew;
				chart.ChartArea.PlotArea.BackColor = Color.White; chart.ChartArea.PlotArea.BackColor2 = Color.Red;
				chart.ChartArea.PlotArea.GradientStyle = C1.Win.C1Chart.GradientStyleEnum.Horizontal;
				chart.ChartArea.PlotArea.ForeColor = Color.Blue; chart.ChartArea.PlotArea.Boxed = true;
				using (Bitmap bmp = Draw(chart))
				{
					int h = bmp.Height;
					Assert.True(Is(bmp, 1, h / 2, Color.Navy) && Is(bmp, 3, h / 2, Color.Navy));
					Assert.True(Is(bmp, 6, h / 2, Color.LightSteelBlue));
					Assert.False(Is(bmp, 1, 1, Color.Navy));
					var head = new Rectangle(chart.Header.Location, chart.Header.Size);
					Assert.True(Count(bmp, head, Color.Yellow) > 0 && Count(bmp, head, Color.Red) > 0);
					var area = new Rectangle(chart.ChartArea.Location, chart.ChartArea.Size);
					Assert.True(Is(bmp, area.Right - 3, area.Bottom - 3, Color.Honeydew));
					var plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
					Color left = bmp.GetPixel(plot.Left + 5, plot.Bottom - 5), right = bmp.GetPixel(plot.Right - 5, plot.Bottom - 5);
					// A horizontal gradient from white to red leaves green high at the plot's left
					// and low at its right, where red stays high.
					Assert.True(left.G > 200 && right.G < 60 && right.R > 200);
					// Boxed draws the plot's frame in its ForeColor, found on the right edge.
					Assert.True(Is(bmp, plot.Right, plot.Top + plot.Height / 3, Color.Blue));
				}
			}
		}

		// Each border style that draws puts ink on the edge of its box; None and Empty draw none.
		// The box is wider than its text, so that no glyph reaches the edge, whatever the font.
		[Theory]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.None, false)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.Empty, false)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.Solid, true)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.Raised, true)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.Inset, true)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.RaisedBevel, true)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.InsetBevel, true)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.Groove, true)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.Fillet, true)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.Double, true)]
		[InlineData(C1.Win.C1Chart.BorderStyleEnum.Dashed, true)]
		public void BorderStyleDrawsItsEdge(C1.Win.C1Chart.BorderStyleEnum bs, bool inked)
		{
			using (var chart = new C1Chart())
			{
				Xy(chart, new double[] { 1, 2 });
				chart.Header.Text = "H"; chart.Header.Visible = true; chart.Header.Size = new Size(120, 40);
				chart.Header.Style.BackColor = Color.Yellow;
				chart.Header.Style.Border.BorderStyle = bs;
				chart.Header.Style.Border.Color = Color.Blue; chart.Header.Style.Border.Thickness = 4;
				using (Bitmap bmp = Draw(chart))
				{
					var head = new Rectangle(chart.Header.Location, chart.Header.Size);
					// The strip is the header's two leftmost columns, trimmed by 2 pixels top and
					// bottom; any pixel there that is not yellow counts as border ink.
					var edge = new Rectangle(head.Left, head.Top + 2, 2, head.Height - 4);
					Assert.Equal(inked, Count(bmp, edge, c => c.ToArgb() != Color.Yellow.ToArgb()) > 0);
				}
			}
		}

		// Setting a border back to None leaves no border: the element does not take its parent's border.
		[Fact]
		public void BorderSetToNoneDoesNotInheritTheControlBorder()
		{
			using (var chart = new C1Chart())
			{
				Xy(chart, new double[] { 1, 2 });
				chart.Style.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Solid;
				chart.Style.Border.Color = Color.Red; chart.Style.Border.Thickness = 3;
				chart.Header.Text = "H"; chart.Header.Visible = true;
				// The border is set and then reset to None, and Boxed is set and then cleared, so
				// the check is on the reset value rather than on a never-set default.
				chart.Header.Style.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.Solid;
				chart.Header.Style.Border.BorderStyle = C1.Win.C1Chart.BorderStyleEnum.None;
				chart.ChartArea.PlotArea.Boxed = true;
				chart.ChartArea.PlotArea.Boxed = false;
				using (Bitmap bmp = Draw(chart))
				{
					Assert.True(Is(bmp, 1, bmp.Height / 2, Color.Red));
					var head = new Rectangle(chart.Header.Location, chart.Header.Size);
					Assert.Equal(0, Count(bmp, head, Color.Red));
					var plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
					// The strip straddles the plot area's right edge over its upper half, where a
					// border taken from the control would show red.
					Assert.Equal(0, Count(bmp, new Rectangle(plot.Right - 2, plot.Top, 5, plot.Height / 2), Color.Red));
				}
			}
		}

		// Hatch, rotation, alignment, Opaque and margins of styles.
		[Fact]
		public void HatchRotationAlignmentOpaqueAndMargins()
		{
			using (var chart = new C1Chart())
			{
				Xy(chart, new double[] { 1, 2, 1 });
				chart.Legend.Visible = true;
				chart.Legend.Style.BackColor = Color.White; chart.Legend.Style.BackColor2 = Color.Blue;
				chart.Legend.Style.HatchStyle = C1.Win.C1Chart.HatchStyleEnum.DiagonalCross;
				// At West with a 90° rotation the footer must come out taller than it is wide.
				chart.Footer.Text = "Footer text"; chart.Footer.Visible = true; chart.Footer.Compass = CompassEnum.West;
				chart.Footer.Style.Rotation = C1.Util.Styles.RotationEnum.Rotate90;
				chart.Header.Text = "Hi"; chart.Header.Visible = true; chart.Header.Size = new Size(300, 60);
				chart.Header.Style.ForeColor = Color.Red;
				chart.Header.Style.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
				chart.Header.Style.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Bottom;
				chart.Style.BackColor = Color.LightSteelBlue;
				chart.ChartArea.Style.BackColor = Color.Yellow; chart.ChartArea.Style.Opaque = false;
				Point plot0;
				using (Bitmap bmp = Draw(chart))
				{
					var legend = new Rectangle(chart.Legend.Location, chart.Legend.Size);
					Assert.True(Count(bmp, legend, Color.Blue) > 0 && Count(bmp, legend, Color.White) > 0);
					Assert.True(chart.Footer.Size.Height > chart.Footer.Size.Width);
					var head = new Rectangle(chart.Header.Location, chart.Header.Size);
					var leftBottom = new Rectangle(head.Left, head.Top + head.Height / 2, head.Width / 3, head.Height / 2);
					// The red test is loose because the glyph edges of text are blended with the
					// background.
					Func<Color, bool> red = c => c.R > 150 && c.G < 120 && c.B < 120;
					Assert.True(Count(bmp, leftBottom, red) > 0);
					// Near and Bottom alignment must put all the header's red in its left third
					// and lower half.
					Assert.Equal(Count(bmp, head, red), Count(bmp, leftBottom, red));
					var area = new Rectangle(chart.ChartArea.Location, chart.ChartArea.Size);
					// A non-opaque chart area draws no back colour, so its yellow never shows.
					Assert.Equal(0, Count(bmp, area, Color.Yellow));
					plot0 = chart.ChartArea.PlotArea.Location;
				}
				// With these margins the plot area must move at least 30 pixels right and 20
				// pixels down from the first drawing.
				chart.ChartArea.Margins.SetMargins(40, 30, 0, 0);
				using (Bitmap bmp = Draw(chart))
				{
					Point plot1 = chart.ChartArea.PlotArea.Location;
					Assert.True(plot1.X >= plot0.X + 30 && plot1.Y >= plot0.Y + 20);
				}
			}
		}

		// The control's BackgroundImage shows through a transparent style; UseAntiAlias smooths the image the chart renders.
		[Fact]
		public void BackgroundImageAndAntiAlias()
		{
			using (var chart = new C1Chart())
			using (var tile = new Bitmap(20, 20))
			{
				ChartGroup g = Xy(chart, new double[] { 1, 4, 2, 5 });
				g.ChartData.SeriesList[0].LineStyle.Color = Color.Blue; g.ChartData.SeriesList[0].LineStyle.Thickness = 3;
				using (Graphics tg = Graphics.FromImage(tile)) tg.Clear(Color.Orange);
				// A tiled orange image behind a transparent chart area must cover more than a
				// third of the rendered image.
				chart.BackgroundImage = tile;
				chart.Style.ImageAlignment = C1.Util.Styles.AlignImageEnum.Tile;
				chart.ChartArea.Style.Opaque = false;
				chart.Size = new Size(300, 200);
				int[] shades = new int[2];
				for (int aa = 0; aa < 2; aa++)
				{
					chart.UseAntiAlias = aa == 1;
					using (var img = (Bitmap)chart.GetImage(ImageFormat.Png, chart.Size))
					{
						var all = new Rectangle(0, 0, img.Width, img.Height);
						Assert.True(Count(img, all, Color.Orange) > img.Width * img.Height / 3);
						// Pixels of blended colour (blue between 40 and 200, red above 100) occur
						// where the blue line's edges mix with the background; anti-aliasing must
						// add more than 20 of them.
						shades[aa] = Count(img, all, c => c.B > 40 && c.B < 200 && c.R > 100);
					}
				}
				Assert.True(shades[1] > shades[0] + 20);
			}
		}

		// Job 7: owner-draw events fire while the chart draws, and what a handler sets is what is drawn.
		[Fact]
		public void OwnerDrawEventsShapeTheDrawing()
		{
			using (var chart = new C1Chart())
			{
				ChartGroup g = Xy(chart, new double[] { 1, 1, 4, 2 }, new double[] { 6, 6, 2, 7 });
				foreach (ChartDataSeries s in g.ChartData.SeriesList) s.LineStyle.Thickness = 5;
				chart.Legend.Visible = true;
				Rectangle painted = Rectangle.Empty;
				// Only series 0 gets an orange brush, and the check below expects it on both its
				// line and its legend swatch.
				chart.DrawDataSeries += (o, e) => { if (e.SeriesIndex == 0) e.Brush = new SolidBrush(Color.Orange); };
				// Only series 1's legend text turns red, so series 0's legend rectangle must hold
				// no red.
				chart.DrawLegendEntry += (o, e) => { if (e.Entry == g.ChartData.SeriesList[1]) e.TextColor = Color.Red; };
				// The handler paints a 30x30 square 5 pixels in from the clip's left and 40 up
				// from its bottom; the test then finds its centre light blue.
				chart.PaintPlotArea += (o, e) => { painted = new Rectangle(e.ClipRectangle.X + 5, e.ClipRectangle.Bottom - 40, 30, 30); e.Graphics.FillRectangle(Brushes.LightBlue, painted); };
				C1.Win.C1Chart.Label label = chart.ChartLabels.LabelsCollection.AddNewLabel();
				label.Text = "here"; label.Visible = true; label.Compass = LabelCompassEnum.South;
				Point anchor = Point.Empty;
				// While the chart lays out labels, the handler anchors the label at point 3 of
				// series 1; with South compass the label's top sits at the anchor and its middle
				// is centred on it, as the last two checks test.
				chart.LayoutLabels += (o, e) => { anchor = At(g, 1, 3); label.AttachMethodData.X = anchor.X; label.AttachMethodData.Y = anchor.Y; };
				using (Bitmap bmp = Draw(chart))
				{
					Point a = At(g, 0, 0), b = At(g, 0, 1);
					Assert.True(Is(bmp, (a.X + b.X) / 2, a.Y, Color.Orange));
					Assert.True(Count(bmp, chart.Legend.RectFromSeries(0, 0), Color.Orange) > 0);
					Assert.True(Count(bmp, chart.Legend.RectFromSeries(0, 1), Color.Red) > 0);
					Assert.Equal(0, Count(bmp, chart.Legend.RectFromSeries(0, 0), Color.Red));
					Assert.False(painted.IsEmpty);
					Assert.True(Is(bmp, painted.X + painted.Width / 2, painted.Y + painted.Height / 2, Color.LightBlue));
					Assert.True(anchor.Y > 0);
					Assert.Equal(anchor.Y, label.Location.Y);
					Assert.Equal(anchor.X, label.Location.X + label.Size.Width / 2);
				}
			}
		}
	}
}
