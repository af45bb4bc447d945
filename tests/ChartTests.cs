using System.Drawing;
using C1.Win.C1Chart;
using Xunit;

// GDI+ under mono (libgdiplus, pango) draws text safely on one thread only
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace C1.Win.C1Chart.Tests
{
	public class ChartTests
	{
		// The chart as a user makes it: through the licence check, two series of an XY plot, drawn on a bitmap.
		[Fact]
		public void SeriesAreDrawnWhereTheirValuesSay()
		{
			using (var chart = new C1Chart())
			using (var bmp = new Bitmap(400, 300))
			{
				chart.Size = bmp.Size;
				ChartGroup group = chart.ChartGroups[0];
				group.ChartType = Chart2DTypeEnum.XYPlot;
				var colors = new[] { Color.Red, Color.Blue };
				var ys = new[] { new double[] { 1, 4, 2, 5 }, new double[] { 3, 1, 5, 2 } };
				// Both series share X = 1..4, so each X holds one red point and one blue point.
				for (int s = 0; s < 2; s++)
				{
					ChartDataSeries series = group.ChartData.SeriesList.AddNewSeries();
					series.X.CopyDataIn(new double[] { 1, 2, 3, 4 });
					series.Y.CopyDataIn(ys[s]);
					series.LineStyle.Color = colors[s];
					series.SymbolStyle.Color = colors[s];
					series.SymbolStyle.Size = 9;
				}
				using (Graphics g = Graphics.FromImage(bmp))
					chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));

				for (int s = 0; s < 2; s++)
					for (int p = 0; p < 4; p++)
					{
						int x = 0, y = 0;
						// Symbol size 9 covers the point's own pixel, so that pixel reads the
						// series colour even where the lines cross.
						Assert.True(group.DataIndexToCoord(s, p, ref x, ref y));
						Assert.Equal(colors[s].ToArgb(), bmp.GetPixel(x, y).ToArgb());
					}
				// a higher value stands higher on the plot
				int x0 = 0, yLow = 0, x1 = 0, yHigh = 0;
				group.DataIndexToCoord(0, 0, ref x0, ref yLow);
				group.DataIndexToCoord(0, 3, ref x1, ref yHigh);
				// Point 0 has Y = 1 and point 3 has Y = 5; pixel Y grows downward.
				Assert.True(yHigh < yLow && x1 > x0);
			}
		}
	}
}
