using System;
using System.Drawing;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class FunctionTests
	{
		/// <summary>
		/// A colour used nowhere else, so an exact ARGB match can only come from the function's
		/// line.
		/// </summary>
		static readonly Color FuncColor = Color.FromArgb(200, 0, 100);

		// An XY chart of the given function alone, drawn on a bitmap; returns whether its colour is at each (x, y).
		static bool[] DrawAndProbe(FunctionBase f, params double[] xy)
		{
			using (var chart = new C1Chart())
			using (var bmp = new Bitmap(400, 300))
			{
				chart.Size = bmp.Size;
				ChartGroup group = chart.ChartGroups[0];
				group.ChartType = Chart2DTypeEnum.XYPlot;
				f.LineStyle.Color = FuncColor;
				// The 3-pixel line lets a probe that rounds to a neighbouring pixel still land on
				// the curve.
				f.LineStyle.Thickness = 3;
				group.ChartData.FunctionsList.Add(f);
				// Fixed ranges, X from -4 to 4 and Y from -2 to 10, keep the mapping of the probes
				// independent of the function.
				chart.ChartArea.AxisX.Min = -4;
				chart.ChartArea.AxisX.Max = 4;
				chart.ChartArea.AxisY.Min = -2;
				chart.ChartArea.AxisY.Max = 10;
				using (Graphics g = Graphics.FromImage(bmp))
					chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));

				// Coordinates come in (x, y) pairs. A trailing odd value is ignored.
				bool[] found = new bool[xy.Length / 2];
				for (int i = 0; i < found.Length; i++)
				{
					int ix = 0, iy = 0;
					Assert.True(group.DataCoordToCoord(xy[2 * i], xy[2 * i + 1], ref ix, ref iy));
					found[i] = bmp.GetPixel(ix, iy).ToArgb() == FuncColor.ToArgb();
				}
				return found;
			}
		}

		// C# code is compiled and the curve is drawn between MinX and MaxX (probed high or low, clear of the evaluation notice).
		[Fact]
		public void YFunctionCodeIsCompiledAndPlotted()
		{
			YFunction f = new YFunction();
			f.CodeText = "x*x";
			f.MinX = -3;
			f.MaxX = 2;

			Assert.True(f.CodeValid);
			// GetY also computes outside MinX..MaxX: 3 squared gives 9.
			Assert.Equal(9, f.GetY(3));
			// (-2.8, 7.84) and (0.5, 0.25) lie on the curve inside -3..2. The curve also reaches
			// (2.8, 7.84), but that point lies beyond MaxX, so it is not drawn.
			Assert.Equal(new[] { true, true, false }, DrawAndProbe(f, -2.8, 7.84, 0.5, 0.25, 2.8, 7.84));
		}

		// X and Y are both computed from T, between MinT and MaxT: a half circle of radius 3 around (0, 4).
		[Fact]
		public void ParametricFunctionIsPlotted()
		{
			ParametricFunction f = new ParametricFunction();
			f.CodeTextX = "3 * Math.Cos(t)";
			f.CodeTextY = "4 + 3 * Math.Sin(t)";
			f.MinT = 0;
			f.MaxT = Math.PI;

			Assert.True(f.CodeValid);
			Assert.Equal(-3, f.GetX(Math.PI), 12);
			Assert.Equal(7, f.GetY(Math.PI / 2), 12);
			double c = 3 * Math.Cos(Math.PI / 4), s = 4 + 3 * Math.Sin(Math.PI / 4);
			// The probes are t = π/4 at (2.12, 6.12) and t = 3π/4 at (-2.12, 6.12). The third, at
			// (2.12, 1.88), lies on the circle at t = -π/4, outside 0..π.
			Assert.Equal(new[] { true, true, false }, DrawAndProbe(f, c, s, -c, s, c, 8 - s));
		}

		class Line : ISimpleFunction
		{
			/// <summary>
			/// y = 8 - x.
			/// </summary>
			public double Calculate(double x) { return 8 - x; }
		}

		// The custom function object comes first, then the code, then the event; the event gets X and gives Y.
		[Fact]
		public void CustomFunctionAndEventTakeThePlaceOfCode()
		{
			YFunction f = new YFunction();
			f.CalculateY += (sender, e) => e.Result = 2 * e.Parameter;
			// The event alone gives y = 2x, so (3, 6) is drawn.
			Assert.Equal(new[] { true }, DrawAndProbe(f, 3, 6));

			f.CustomFunction = new Line();
			// Once a custom function is set, it wins over the event: 8 - 5 gives 3.
			Assert.Equal(3, f.GetY(5));

			ParametricFunction p = new ParametricFunction();
			p.CalculateX += (sender, e) => e.Result = -e.Parameter;
			p.CustomFunctionY = new Line();
			p.MaxT = 3;
			// X comes from the event as -t and Y from Line as 8 - t, so t = 2 draws (-2, 6). (2,
			// 6) lies off that line.
			Assert.Equal(new[] { true, false }, DrawAndProbe(p, -2, 6, 2, 6));
		}

		// Code that does not compile leaves CodeValid false, and the function draws nothing, even with an event.
		[Fact]
		public void CodeThatDoesNotCompileDrawsNothing()
		{
			YFunction f = new YFunction();
			f.CodeText = "x*";
			f.CalculateY += (sender, e) => e.Result = 2 * e.Parameter;

			Assert.False(f.CodeValid);
			// Invalid code takes precedence over the attached event.
			Assert.Equal(new[] { false }, DrawAndProbe(f, 3, 6));
		}
	}
}
