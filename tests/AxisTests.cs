using System;
using System.Drawing;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class AxisTests
	{
		// sets an enum property whatever enum type it is declared with
		static T E<T>(T sample, string name) { return (T)Enum.Parse(typeof(T), name); }

		static C1Chart MakeChart(double[] xs, double[] ys)
		{
			var chart = new C1Chart();
			chart.Size = new Size(500, 360);
			ChartGroup group = chart.ChartGroups[0];
			group.ChartType = Chart2DTypeEnum.XYPlot;
			ChartDataSeries s = group.ChartData.SeriesList.AddNewSeries();
			s.X.CopyDataIn(xs);
			s.Y.CopyDataIn(ys);
			return chart;
		}

		/// <summary>
		/// The caller owns the bitmap and must dispose it. With a name, a PNG is also kept under
		/// the temp folder "c1chart-tests" so a failed check can be looked at.
		/// </summary>
		static Bitmap Draw(C1Chart chart, string name = null)
		{
			var bmp = new Bitmap(chart.Width, chart.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));
			if (name != null)
			{
				string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "c1chart-tests");
				System.IO.Directory.CreateDirectory(dir);
				bmp.Save(System.IO.Path.Combine(dir, name + ".png"));
			}
			return bmp;
		}

		static Rectangle Plot(C1Chart chart)
		{
			return new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
		}

		static Point At(C1Chart chart, double x, double y)
		{
			int px = 0, py = 0;
			// DataCoordToCoord gives false for a value with no place on the axis; the assert stops
			// a test from going on with pixel 0.
			Assert.True(chart.ChartGroups[0].DataCoordToCoord(x, y, ref px, ref py));
			return new Point(px, py);
		}

		// a pixel of that colour, or of text drawn in it (anti-aliased)
		static bool Near(Color a, Color b)
		{
			// This is the sum of the channel differences. For example, (220,30,30) against pure
			// red gives 35+30+30=95, which counts as near.
			return Math.Abs(a.R - b.R) + Math.Abs(a.G - b.G) + Math.Abs(a.B - b.B) < 120;
		}

		static int Count(Bitmap bmp, Color c, Rectangle r)
		{
			int n = 0;
			// Clipping to the bitmap keeps GetPixel in range, so callers may pass strips that run
			// past the edge.
			r.Intersect(new Rectangle(Point.Empty, bmp.Size));
			for (int x = r.Left; x < r.Right; x++)
				for (int y = r.Top; y < r.Bottom; y++)
					if (Near(bmp.GetPixel(x, y), c))
						n++;
			return n;
		}

		// Min and Max set the ends of the plot; AutoMin/AutoMax bring back a range that holds the data; Reversed turns the axis.
		[Fact]
		public void MinMaxAndReversedPlaceTheData()
		{
			using (var chart = MakeChart(new double[] { 1, 2, 3, 4, 5 }, new double[] { 10, 40, 20, 50, 30 }))
			{
				Axis ax = chart.ChartArea.AxisX, ay = chart.ChartArea.AxisY;
				// The automatic range and the plot rectangle are read only after a draw, so every
				// check here follows a Draw.
				Draw(chart).Dispose();
				// The data runs from 10 to 50. The automatic range must hold it without widening
				// it past 80.
				Assert.True(ax.AutoMin && ax.AutoMax && ay.Min <= 10 && ay.Max >= 50 && ay.Max - ay.Min < 80);
				ax.Min = 0;
				ax.Max = 10;
				ay.Reversed = true;
				Draw(chart, "minmax").Dispose();
				Rectangle plot = Plot(chart);
				Assert.False(ax.AutoMin || ax.AutoMax);
				Assert.InRange(At(chart, 0, ay.Min).X - plot.Left, -1, 1);
				// Right is one past the last plot pixel, so the end may land a pixel short.
				Assert.InRange(At(chart, 10, ay.Min).X - plot.Right, -2, 1);
				Assert.InRange(At(chart, 5, ay.Min).X - (plot.Left + plot.Right) / 2, -1, 1);
				// reversed: the low end of Y stands at the top
				Assert.InRange(At(chart, 0, ay.Min).Y - plot.Top, -1, 1);
				Assert.True(At(chart, 3, 50).Y > At(chart, 3, 10).Y);

				ax.AutoMin = true;
				ax.AutoMax = true;
				Draw(chart).Dispose();
				Assert.Equal(1, ax.Min);
				Assert.Equal(5, ax.Max);
			}
		}

		// UnitMajor and UnitMinor space the grid lines that GridMajor and GridMinor draw.
		[Fact]
		public void UnitsSpaceTheGridLines()
		{
			using (var chart = MakeChart(new double[] { 0, 100 }, new double[] { 0, 100 }))
			{
				Axis ay = chart.ChartArea.AxisY;
				ay.Min = 0;
				ay.Max = 100;
				ay.UnitMajor = 25;
				ay.UnitMinor = 5;
				ay.GridMajor.Visible = true;
				ay.GridMajor.Color = Color.Red;
				ay.GridMajor.Pattern = LinePatternEnum.Solid;
				ay.GridMinor.Visible = true;
				ay.GridMinor.Color = Color.Blue;
				ay.GridMinor.Pattern = LinePatternEnum.Solid;
				chart.ChartGroups[0].ChartData.SeriesList[0].LineStyle.Color = Color.Black;
				using (Bitmap bmp = Draw(chart, "grid"))
				{
					Rectangle plot = Plot(chart);
					int x = plot.Left + 10; // left of the evaluation note
					// Each multiple of 5 from 5 to 95 is checked. Multiples of 25 must show only
					// the red major line, and the rest blue. The strip is 3 pixels tall to allow
					// for rounding.
					for (int v = 5; v < 100; v += 5)
					{
						int y = At(chart, 0, v).Y;
						Color want = v % 25 == 0 ? Color.Red : Color.Blue;
						Assert.True(Count(bmp, want, new Rectangle(x, y - 1, 1, 3)) > 0, "grid line at " + v);
						if (v % 25 == 0)
							Assert.Equal(0, Count(bmp, Color.Blue, new Rectangle(x, y - 1, 1, 3)));
					}
					// no grid line between minor units
					Assert.Equal(0, Count(bmp, Color.Red, new Rectangle(x, At(chart, 0, 12.5).Y - 1, 1, 3)) + Count(bmp, Color.Blue, new Rectangle(x, At(chart, 0, 12.5).Y - 1, 1, 3)));
				}
			}
		}

		// The automatic scale picks a unit that suits the range, whatever the range's leading digit.
		[Fact]
		public void AutomaticUnitSuitsTheRange()
		{
			using (var chart = MakeChart(new double[] { 8, 44 }, new double[] { 1020, 4480 }))
			{
				chart.Size = new Size(560, 360);
				Draw(chart, "autounit").Dispose();
				Axis ax = chart.ChartArea.AxisX, ay = chart.ChartArea.AxisY;
				// X data 8..44 gives 0..50 in steps of 10; Y data 1020..4480 gives 1000..5000 in
				// steps of 1000.
				Assert.Equal(new double[] { 0, 50, 10 }, new[] { ax.Min, ax.Max, ax.UnitMajor });
				Assert.Equal(new double[] { 1000, 5000, 1000 }, new[] { ay.Min, ay.Max, ay.UnitMajor });
			}
		}

		// A logarithmic axis puts each power of ten the same distance further.
		[Fact]
		public void LogarithmicAxisSpacesDecadesEqually()
		{
			using (var chart = MakeChart(new double[] { 1, 10, 100, 1000 }, new double[] { 1, 2, 3, 4 }))
			{
				chart.ChartArea.AxisX.IsLogarithmic = true;
				Draw(chart, "log").Dispose();
				int x1 = At(chart, 1, 2).X, x10 = At(chart, 10, 2).X, x100 = At(chart, 100, 2).X, x1000 = At(chart, 1000, 2).X;
				// Decades may differ by one pixel of rounding.
				Assert.InRange(x10 - x1, x100 - x10 - 1, x100 - x10 + 1);
				Assert.InRange(x1000 - x100, x100 - x10 - 1, x100 - x10 + 1);
				// Inside a decade the spacing shrinks: log 2 ≈ 0.301 against log(9/8) ≈ 0.051.
				Assert.True(At(chart, 2, 2).X - x1 > At(chart, 9, 2).X - At(chart, 8, 2).X);
				// values not above zero have no place on a log axis
				int px = 0, py = 0;
				Assert.False(chart.ChartGroups[0].DataCoordToCoord(0, 2, ref px, ref py));
			}
		}

		// Compass moves an axis to another side of the plot; Origin moves it to where the other axis has that value.
		[Fact]
		public void CompassAndOriginPlaceTheAxisLine()
		{
			using (var chart = MakeChart(new double[] { -5, 0, 5 }, new double[] { -10, 20, 5 }))
			{
				Axis ax = chart.ChartArea.AxisX, ay = chart.ChartArea.AxisY;
				ax.ForeColor = Color.Blue;
				ay.ForeColor = Color.Red;
				chart.ChartGroups[0].ChartData.SeriesList[0].LineStyle.Color = Color.Black;
				ay.Compass = E(ay.Compass, "East");
				ax.Compass = E(ax.Compass, "North");
				using (Bitmap bmp = Draw(chart, "compass"))
				{
					Rectangle plot = Plot(chart);
					// The strips skip 20 pixels at each end to stay clear of the corners where the
					// other axis meets. Inflating them by 2 pixels across the line allows for its
					// width.
					Rectangle column = new Rectangle(0, plot.Top + 20, 1, plot.Height - 40), row = new Rectangle(plot.Left + 20, 0, plot.Width / 4, 1);
					column.X = plot.Right; row.Y = plot.Top - 1;
					column.Inflate(2, 0); row.Inflate(0, 2);
					Assert.True(Count(bmp, Color.Red, column) >= column.Height);
					Assert.True(Count(bmp, Color.Blue, row) >= row.Width);
					// The west and south sides must stay empty, so the axis has moved rather than
					// being drawn twice.
					column.X = plot.Left - 2; row.Y = plot.Bottom - 2;
					Assert.Equal(0, Count(bmp, Color.Red, column));
					Assert.Equal(0, Count(bmp, Color.Blue, row));
				}
				ay.Compass = E(ay.Compass, "West");
				ax.Compass = E(ax.Compass, "South");
				// With both origins at 0, the axis lines cross at data point (0,0).
				ay.Origin = 0;
				ax.Origin = 0;
				using (Bitmap bmp = Draw(chart, "origin"))
				{
					Rectangle plot = Plot(chart);
					Point zero = At(chart, 0, 0);
					Assert.Equal(0, ay.Origin);
					Assert.True(Count(bmp, Color.Red, new Rectangle(zero.X - 3, plot.Top + 20, 5, plot.Height - 40)) >= plot.Height - 40);
					Assert.True(Count(bmp, Color.Blue, new Rectangle(plot.Left + 20, zero.Y - 3, plot.Width / 4, 5)) >= plot.Width / 4);
					Assert.Equal(0, Count(bmp, Color.Red, new Rectangle(plot.Left - 3, plot.Top + 20, 5, plot.Height - 40)));
				}
			}
		}

		// The annotation, title, font, rotation and visibility of an axis take room from the plot area, or give it back.
		[Theory]
		[InlineData("TickLabels", -1)]
		[InlineData("Visible", -1)]
		[InlineData("Text", 1)]
		[InlineData("Font", 1)]
		[InlineData("AnnotationRotation", 1)]
		public void AxisSettingsTakeRoomFromThePlot(string setting, int sign)
		{
			using (var chart = MakeChart(new double[] { 1000, 5000 }, new double[] { 1000, 5000 }))
			{
				Axis ax = chart.ChartArea.AxisX, ay = chart.ChartArea.AxisY;
				Draw(chart).Dispose();
				Rectangle before = Plot(chart);
				switch (setting)
				{
					case "TickLabels": ay.TickLabels = TickLabelsEnum.None; break;
					case "Visible": ay.Visible = false; break;
					case "Text": ay.Text = "Y title"; break;
					case "Font": ay.Font = new Font(ay.Font.FontFamily, 20); break;
					case "AnnotationRotation": ax.AnnotationRotation = 90; break;
				}
				Draw(chart, "room_" + setting).Dispose();
				Rectangle after = Plot(chart);
				// Rotating the annotation changes the X axis, so its room shows at the bottom. The
				// other settings change the Y axis, whose room shows at the left.
				int room = setting == "AnnotationRotation" ? before.Bottom - after.Bottom : after.Left - before.Left;
				Assert.Equal(sign, Math.Sign(room));
			}
		}

		// With AnnoMethod ValueLabels the axis shows the value labels at their values, each in its own color
		// (looked for anywhere below the ticks, as a font's size moves and thins the text).
		[Fact]
		public void ValueLabelsAnnotateTheirValues()
		{
			using (var chart = MakeChart(new double[] { 1, 2, 3, 4 }, new double[] { 10, 40, 20, 50 }))
			{
				Axis ax = chart.ChartArea.AxisX;
				ax.ValueLabels.Add(1, "one");
				ax.ValueLabels.Add(2, "two");
				ax.ValueLabels.Add(4, "four");
				ax.ValueLabels[2].Color = Color.Red;
				ax.ValueLabels[0].Color = Color.Blue;
				// This searches a strip 40 pixels wide centred on the value, from 8 pixels below
				// the plot down to the bitmap's end; Count clips the strip to the bitmap.
				Func<Bitmap, double, Color, int> under = (bmp, v, c) => { Rectangle p = Plot(chart); int x = At(chart, v, 10).X; return Count(bmp, c, new Rectangle(x - 20, p.Bottom + 8, 40, bmp.Height)); };
				using (Bitmap bmp = Draw(chart))
					Assert.Equal(0, under(bmp, 4, Color.Red));
				ax.AnnoMethod = AnnotationMethodEnum.ValueLabels;
				using (Bitmap bmp = Draw(chart, "valuelabels"))
				{
					Assert.True(under(bmp, 4, Color.Red) > 0);
					Assert.True(under(bmp, 1, Color.Blue) > 0);
					// Index 2 is the label at value 4 and index 0 the one at 1. "two" keeps the
					// default colour, so it shows black, and value 3 has no label at all.
					Assert.Equal(0, under(bmp, 2, Color.Red) + under(bmp, 2, Color.Blue));
					Assert.True(under(bmp, 2, Color.Black) > 0);
					Assert.Equal(0, under(bmp, 3, Color.Black));
				}
			}
		}

		// A date format makes the axis step in days and round its ends to them; a number format widens the labels.
		[Fact]
		public void AnnoFormatFormatsNumbersAndDates()
		{
			// OADate counts in days, so the data runs from 3.5 to 360.5 days into 2020. The ends
			// must round out to whole months, with a step of about one month.
			double jan = new DateTime(2020, 1, 1).ToOADate();
			using (var chart = MakeChart(new double[] { jan + 3.5, jan + 150, jan + 360.5 }, new double[] { 10, 40, 20 }))
			{
				Axis ax = chart.ChartArea.AxisX, ay = chart.ChartArea.AxisY;
				Draw(chart).Dispose();
				int left = Plot(chart).Left;
				ax.AnnoFormat = E(ax.AnnoFormat, "DateManual");
				ax.AnnoFormatString = "MMM yy";
				ay.AnnoFormat = E(ay.AnnoFormat, "NumericManual");
				ay.AnnoFormatString = "0.000";
				Draw(chart, "formats").Dispose();
				Assert.Equal(new DateTime(2020, 1, 1), DateTime.FromOADate(ax.Min));
				Assert.Equal(new DateTime(2021, 1, 1), DateTime.FromOADate(ax.Max));
				Assert.InRange(ax.UnitMajor, 28, 31);
				Assert.True(Plot(chart).Left > left);
			}
			// seconds shown in tenths: the ends are rounded to a tenth, the step is seconds, not a minute
			double sec = 1.0 / 86400;
			using (var chart = MakeChart(new double[] { jan + 0.25 * sec, jan + 20 * sec, jan + 38.75 * sec }, new double[] { 10, 40, 20 }))
			{
				Axis ax = chart.ChartArea.AxisX;
				ax.AnnoFormat = E(ax.AnnoFormat, "DateManual");
				ax.AnnoFormatString = "ss.f";
				Draw(chart, "seconds").Dispose();
				Assert.InRange((ax.Min - jan) / sec, 0, 0.25);
				Assert.InRange((ax.Max - jan) / sec, 38.75, 39);
				Assert.InRange(ax.UnitMajor / sec, 1, 30);
			}
		}
	}
}
