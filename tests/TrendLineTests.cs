/*
 * Tests of a chart trend line. Each test builds an XY chart over the ten X values 1 to 10 and adds
 * a trend line to one series. It then checks the fitted coefficients, the regression statistics,
 * GetY and the label text, or checks where the line lands in a drawn bitmap. Pixel checks draw
 * with Draw first and then call IsTrendAt. IsTrendAt maps a data point to a pixel through the
 * group and compares that pixel with TrendColor, so those tests give the trend that colour and a
 * thickness of 3.
 */
using System;
using System.Drawing;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class TrendLineTests
	{
		/// <summary>
		/// Shared X values for every series, so each fit has ten points and DF is 10 minus the
		/// number of coefficients.
		/// </summary>
		static readonly double[] Xs = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10 };
		/// <summary>
		/// A pixel counts as the trend's only when its ARGB value matches this colour exactly.
		/// </summary>
		static readonly Color TrendColor = Color.FromArgb(200, 0, 100);

		// An XY chart whose series have the given Y values over Xs, drawn with no lines and small symbols.
		static ChartGroup MakeChart(C1Chart chart, params double[][] ys)
		{
			ChartGroup group = chart.ChartGroups[0];
			group.ChartType = Chart2DTypeEnum.XYPlot;
			foreach (double[] y in ys)
			{
				// Each array in ys becomes one series, in order, so the first array is series 0.
				ChartDataSeries s = group.ChartData.SeriesList.AddNewSeries();
				s.X.CopyDataIn(Xs);
				s.Y.CopyDataIn(y);
				// With no connecting lines, the only things drawn besides the trend are small
				// symbols at the data points.
				s.LineStyle.Pattern = LinePatternEnum.None;
				s.SymbolStyle.Size = 3;
			}
			return group;
		}

		static Bitmap Draw(C1Chart chart)
		{
			Bitmap bmp = new Bitmap(400, 300);
			// The chart is sized to the bitmap so that it lays out for the same rectangle it is
			// drawn into, which the later pixel mapping relies on.
			chart.Size = bmp.Size;
			using (Graphics g = Graphics.FromImage(bmp))
				chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));
			return bmp;
		}

		static bool IsTrendAt(Bitmap bmp, ChartGroup group, double x, double y)
		{
			int ix = 0, iy = 0;
			// The assertion fails the test when the data point cannot be mapped to a pixel.
			Assert.True(group.DataCoordToCoord(x, y, ref ix, ref iy));
			// ARGB integers are compared because Color equality also compares whether a colour is
			// named, which GetPixel results never are.
			return bmp.GetPixel(ix, iy).ToArgb() == TrendColor.ToArgb();
		}

		/// <summary>
		/// Each case gives a curve's value from its coefficients; the fallback is a three-term
		/// polynomial. For example, Polynom {1, -2, 0.5} at 4.5 gives 1 - 9 + 10.125 = 2.125.
		/// </summary>
		static double Curve(TrendLineTypeEnum type, double[] c, double x)
		{
			switch (type)
			{
				case TrendLineTypeEnum.Exponent: return c[0] * Math.Exp(c[1] * x);
				case TrendLineTypeEnum.Logarithmic: return c[0] * Math.Log(c[1] * x);
				case TrendLineTypeEnum.Power: return c[0] * Math.Pow(x, c[1]);
				case TrendLineTypeEnum.Fourier: return c[0] + c[1] * Math.Cos(x) + c[2] * Math.Sin(x);
			}
			return c[0] + c[1] * x + c[2] * x * x;
		}

		// Points made from known coefficients give them back, through the trend line of the series, with Rsq 1.
		[Theory]
		[InlineData(TrendLineTypeEnum.Polynom, new double[] { 1, -2, 0.5 })]
		[InlineData(TrendLineTypeEnum.Exponent, new double[] { 2, 0.3 })]
		[InlineData(TrendLineTypeEnum.Logarithmic, new double[] { 2, 3 })]
		[InlineData(TrendLineTypeEnum.Power, new double[] { 1.5, 0.7 })]
		[InlineData(TrendLineTypeEnum.Fourier, new double[] { 1, 0.5, -2 })]
		public void RegressionTrendGivesBackTheCoefficientsOfItsData(TrendLineTypeEnum type, double[] expected)
		{
			using (var chart = new C1Chart())
			{
				// The Y values lie exactly on the curve, so a correct fit returns the coefficients
				// and Rsq is 1.
				double[] y = Array.ConvertAll(Xs, x => Curve(type, expected, x));
				// Series 0 is all zeros, so the fit only matches if SeriesIndex really selects
				// series 1.
				ChartGroup group = MakeChart(chart, new double[10], y);
				TrendLine tl = group.ChartData.TrendsList.AddNewTrendLine();
				tl.SeriesIndex = 1;
				tl.TrendLineType = type;
				// Three terms are used by the polynomial and Fourier cases; the two-coefficient
				// types still return two values, as the length assert expects.
				tl.NumTerms = 3;

				double[] c = tl.GetCoefficients();
				Assert.Equal(expected.Length, c.Length);
				for (int i = 0; i < c.Length; i++)
					Assert.Equal(expected[i], c[i], 8);
				Assert.Equal(1.0, tl.RegressionStatistics.Rsq, 9);
				// Ten points minus the coefficients, e.g. 8 for Exponent.
				Assert.Equal(10 - expected.Length, tl.RegressionStatistics.DF);
				Assert.Equal(Curve(type, expected, 4.5), tl.GetY(4.5), 8);
			}
		}

		// Average, minimum, maximum and moving average lines stand at the values the data of their series gives.
		[Theory]
		[InlineData(TrendLineTypeEnum.Average, 8.5, 5.2)]
		[InlineData(TrendLineTypeEnum.Minimum, 8.5, 2.0)]
		[InlineData(TrendLineTypeEnum.Maximum, 8.5, 9.0)]
		[InlineData(TrendLineTypeEnum.MovingAverage, 3.5, 25.0 / 6)]	// period 3: (5+3+6)/3 at x=3, (3+6+2)/3 at x=4
		public void LineTrendIsDrawnAtTheValueOfItsData(TrendLineTypeEnum type, double x, double y)
		{
			using (var chart = new C1Chart())
			{
				// Series 1 has the sum 52, so its average is 5.2, its minimum 2 and its maximum 9.
				ChartGroup group = MakeChart(chart, new double[] { 20, 21, 22, 23, 24, 25, 26, 27, 28, 29 },
					new double[] { 5, 3, 6, 2, 7, 4, 8, 3, 9, 5 });
				TrendLine tl = group.ChartData.TrendsList.AddNewTrendLine();
				tl.SeriesIndex = 1;
				tl.TrendLineType = type;
				// Only the moving average uses the period.
				tl.Period = 3;
				tl.LineStyle.Color = TrendColor;
				tl.LineStyle.Thickness = 3;

				using (Bitmap bmp = Draw(chart))
				{
					Assert.True(IsTrendAt(bmp, group, x, y));
					// A point one Y unit above the expected value must not be trend-coloured, so
					// the line is at the value and not just near it.
					Assert.False(IsTrendAt(bmp, group, x, y + 1));
				}
				// These line types fit nothing, so they have neither coefficients nor statistics.
				Assert.Null(tl.GetCoefficients());
				Assert.Null(tl.RegressionStatistics);
			}
		}

		// The line is drawn over the data (or behind it), from ForecastBackward before the first point to ForecastForward
		// after the last, with the pattern of its line style (None: not seen).
		[Fact]
		public void PolynomTrendIsDrawnOverTheDataAndForecast()
		{
			using (var chart = new C1Chart())
			{
				ChartGroup group = MakeChart(chart, Array.ConvertAll(Xs, x => 10 - x));
				// Large symbols cover the trend at the data points once the trend is drawn behind
				// the data.
				group.ChartData.SeriesList[0].SymbolStyle.Size = 15;
				TrendLine tl = group.ChartData.TrendsList.AddNewTrendLine();
				tl.LineStyle.Color = TrendColor;
				tl.LineStyle.Thickness = 3;
				// With the data spanning x from 1 to 10, the line runs from 0.5 to 11.5. So 11.3
				// and 0.7 fall on it, and 11.8 and 0.3 do not; on y = 10 - x these are y = -1.3,
				// 9.3, -1.8 and 9.7.
				tl.ForecastForward = 1.5;
				tl.ForecastBackward = 0.5;
				// Fixed axis ranges keep the forecast ends inside the plot.
				chart.ChartArea.AxisX.Min = 0;
				chart.ChartArea.AxisX.Max = 12;
				chart.ChartArea.AxisY.Min = -3;
				chart.ChartArea.AxisY.Max = 11;

				using (Bitmap bmp = Draw(chart))
				{
					Assert.True(IsTrendAt(bmp, group, 2, 8));
					Assert.True(IsTrendAt(bmp, group, 11.3, -1.3));
					Assert.True(IsTrendAt(bmp, group, 0.7, 9.3));
					Assert.False(IsTrendAt(bmp, group, 11.8, -1.8));
					Assert.False(IsTrendAt(bmp, group, 0.3, 9.7));
				}
				tl.PlotOverData = false;
				using (Bitmap bmp = Draw(chart))
					Assert.False(IsTrendAt(bmp, group, 2, 8));
				tl.LineStyle.Pattern = LinePatternEnum.None;
				using (Bitmap bmp = Draw(chart))
					Assert.False(IsTrendAt(bmp, group, 11.3, -1.3));
			}
		}

		// The fit follows a change of the series' data and the array chosen by DataArray.
		[Fact]
		public void TrendIsRefittedWhenItsDataChanges()
		{
			using (var chart = new C1Chart())
			{
				ChartGroup group = MakeChart(chart, Array.ConvertAll(Xs, x => 2 * x));
				ChartDataSeries s = group.ChartData.SeriesList[0];
				TrendLine tl = group.ChartData.TrendsList.AddNewTrendLine();
				// The default fit of y = 2x puts the slope at index 1.
				Assert.Equal(2.0, tl.GetCoefficients()[1], 9);

				s.Y.CopyDataIn(Array.ConvertAll(Xs, x => 3 - x));
				// Rounding to nine places lets the whole array be compared exactly.
				Assert.Equal(new[] { 3.0, -1.0 }, Array.ConvertAll(tl.GetCoefficients(), c => Math.Round(c, 9)));

				s.Y1.CopyDataIn(Array.ConvertAll(Xs, x => 5 * x));
				// The fit moves to Y1, whose slope is 5.
				tl.DataArray = DataArrayEnum.Y1;
				Assert.Equal(5.0, tl.GetCoefficients()[1], 9);
			}
		}

		// The regression options: the number of terms, and a polynomial held to pass through (0, YIntercept).
		[Fact]
		public void RegressionOptionsShapeTheFit()
		{
			using (var chart = new C1Chart())
			{
				ChartGroup group = MakeChart(chart, Array.ConvertAll(Xs, x => 2 * x));
				TrendLine tl = group.ChartData.TrendsList.AddNewTrendLine();
				tl.RegressionOptions.NumTerms = 3;
				Assert.Equal(3, tl.GetCoefficients().Length);

				// Forcing the intercept to 5 on data through the origin makes the fit inexact, so
				// Rsq falls below 1 while GetY(0) returns 5.
				tl.RegressionOptions.UseYIntercept = true;
				tl.RegressionOptions.YIntercept = 5;
				Assert.Equal(5, tl.GetY(0), 9);
				Assert.True(tl.RegressionStatistics.Rsq < 1);
				Assert.Equal(10 - 2, tl.RegressionStatistics.DF);
			}
		}

		// The legend text: the short name of each type and the formula with its coefficients, also after another keyword.
		[Theory]
		[InlineData(TrendLineTypeEnum.Maximum, "{#SHORTTRENDTYPE}.({#DSLABEL})", "Max.(series 0)")]
		[InlineData(TrendLineTypeEnum.MovingAverage, "{#SHORTTRENDTYPE}.({#DSLABEL})", "MovAvg.(series 0)")]
		[InlineData(TrendLineTypeEnum.Polynom, "y = {#FORMULA:0.##}", "y = 1 - 2*x + 0.5*x^2")]
		[InlineData(TrendLineTypeEnum.Polynom, "{#DSLABEL}: y = {#FORMULA:0.##}", "series 0: y = 1 - 2*x + 0.5*x^2")]
		public void LegendTextNamesTheTrend(TrendLineTypeEnum type, string text, string expected)
		{
			using (var chart = new C1Chart())
			{
				// The data is exactly 1 - 2x + 0.5x², so the formula keyword renders those
				// coefficients.
				ChartGroup group = MakeChart(chart, Array.ConvertAll(Xs, x => 1 - 2 * x + 0.5 * x * x));
				TrendLine tl = group.ChartData.TrendsList.AddNewTrendLine();
				tl.TrendLineType = type;
				tl.NumTerms = 3;
				tl.Text = text;
				Assert.Equal(expected, tl.Label);
			}
		}

		/// <summary>
		/// Calculate keeps only the first and last points, so the line is drawn between them; GetY
		/// returns 42 regardless of x.
		/// </summary>
		class FirstToLast : ICustomTrendLine
		{
			double[] xs, ys;
			public void Calculate(TrendLine tl, double[] x, double[] y)
			{
				xs = new[] { x[0], x[x.Length - 1] };
				ys = new[] { y[0], y[y.Length - 1] };
			}
			public double[] GetXValues() { return xs; }
			public double[] GetYValues() { return ys; }
			public double GetY(double x) { return 42; }
			public string Text { get { return "first to last"; } }
		}

		// A custom trend line takes the place of the type: its points are drawn, its GetY and Text are used.
		[Fact]
		public void CustomTrendLineIsDrawnFromItsOwnPoints()
		{
			using (var chart = new C1Chart())
			{
				// The line runs from (1, 2) to (10, 8), with a slope of 2/3. At x = 8.5 it gives 2
				// + 7.5 × 2/3 = 7.
				ChartGroup group = MakeChart(chart, new double[] { 2, 3, 6, 2, 7, 4, 8, 3, 9, 8 });
				TrendLine tl = group.ChartData.TrendsList.AddNewTrendLine();
				tl.CustomTrendLine = new FirstToLast();
				tl.LineStyle.Color = TrendColor;
				tl.LineStyle.Thickness = 3;

				using (Bitmap bmp = Draw(chart))
					Assert.True(IsTrendAt(bmp, group, 8.5, 7));
				// The result is 42, not the drawn line's value, which shows GetY comes from the
				// custom object.
				Assert.Equal(42, tl.GetY(1));
				Assert.Equal("first to last", tl.Label);
			}
		}
	}
}
