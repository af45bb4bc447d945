using System;
using System.Drawing;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class ChartTypesTests
	{
		/// <summary>
		/// ARGB ints, compared against GetPixel(...).ToArgb().
		/// </summary>
		static readonly int Red = Color.Red.ToArgb(), Blue = Color.Blue.ToArgb(), Yellow = Color.Yellow.ToArgb(), White = Color.White.ToArgb();

		static C1Chart NewChart(Chart2DTypeEnum type)
		{
			var chart = new C1Chart();
			chart.Size = new Size(600, 450);
			// A white plot background makes every unpainted probe read White.
			chart.ChartArea.PlotArea.BackColor = Color.White;
			chart.ChartGroups[0].ChartType = type;
			return chart;
		}

		// a series as a user adds it: X, Y, then Y1..Y3 as given, in one colour
		static ChartDataSeries Add(ChartGroup group, Color color, double[] x, double[] y, params double[][] more)
		{
			ChartDataSeries s = group.ChartData.SeriesList.AddNewSeries();
			s.X.CopyDataIn(x);
			s.Y.CopyDataIn(y);
			// The entries of more fill Y1, Y2 and Y3 in that order; a fourth array would index
			// past the end.
			ChartDataArray[] arrays = { s.Y1, s.Y2, s.Y3 };
			for (int i = 0; i < more.Length; i++)
				arrays[i].CopyDataIn(more[i]);
			s.LineStyle.Color = color;
			s.SymbolStyle.Color = color;
			return s;
		}

		static Bitmap Draw(C1Chart chart)
		{
			var bmp = new Bitmap(600, 450);
			using (Graphics g = Graphics.FromImage(bmp))
				chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));
			return bmp;
		}

		static Point At(ChartGroup group, double x, double y)
		{
			int px = 0, py = 0;
			// The conversion must succeed, or the probe pixel would be meaningless.
			Assert.True(group.DataCoordToCoord(x, y, ref px, ref py));
			return new Point(px, py);
		}

		static Point Of(ChartGroup group, int series, int point)
		{
			int px = 0, py = 0;
			Assert.True(group.DataIndexToCoord(series, point, ref px, ref py));
			return new Point(px, py);
		}

		static int Argb(Bitmap bmp, Point p) { return bmp.GetPixel(p.X, p.Y).ToArgb(); }
		static int Argb(Bitmap bmp, int x, int y) { return bmp.GetPixel(x, y).ToArgb(); }
		/// <summary>
		/// Integer division truncates, so the midpoint may be half a pixel off.
		/// </summary>
		static Point Mid(Point a, Point b) { return new Point((a.X + b.X) / 2, (a.Y + b.Y) / 2); }
		/// <summary>
		/// Allows one pixel of rounding on each axis.
		/// </summary>
		static void Near(Point expected, Point actual) { Assert.InRange(actual.X - expected.X, -1, 1); Assert.InRange(actual.Y - expected.Y, -1, 1); }

		// Stacked lines, bars and areas pile the second series on the first; 100% scales each stack to 0..1; Inverted swaps the axes.
		[Theory]
		[InlineData(Chart2DTypeEnum.XYPlot, false, false)]
		[InlineData(Chart2DTypeEnum.Bar, false, false)]
		[InlineData(Chart2DTypeEnum.Bar, true, false)]
		[InlineData(Chart2DTypeEnum.Bar, false, true)]
		[InlineData(Chart2DTypeEnum.Area, false, false)]
		[InlineData(Chart2DTypeEnum.Area, true, false)]
		[InlineData(Chart2DTypeEnum.Area, false, true)]
		public void StackedSeriesPileUp(Chart2DTypeEnum type, bool percent, bool inverted)
		{
			using (C1Chart chart = NewChart(type))
			{
				ChartGroup group = chart.ChartGroups[0];
				group.Stacked = true;
				group.Is100Percent = percent;
				chart.ChartArea.Inverted = inverted;
				if (!percent)
				{
					// A fixed 0..5 range keeps the stack top of 4 at x = 4 inside the plot. In
					// 100% mode the axis runs 0..1.
					chart.ChartArea.AxisY.Min = 0;
					chart.ChartArea.AxisY.Max = 5;
				}
				double[] x = { 1, 2, 3, 4, 5 };
				Add(group, Color.Red, x, new double[] { 1, 3, 2, 1, 1 });
				Add(group, Color.Blue, x, new double[] { 3, 1, 1, 3, 1 });
				using (Bitmap bmp = Draw(chart))
				{
					// at x = 4 the red part is 1 and the blue part 3 (1/4 and 3/4 of a 100% stack), probed low and high,
					// clear of the evaluation notice in the middle of the control
					double k = percent ? 1 / 4.0 : 1;
					// An XY plot has no filled bars, so the probes are the stacked points
					// themselves.
					if (type == Chart2DTypeEnum.XYPlot)
					{
						Assert.Equal(Red, Argb(bmp, Of(group, 0, 3)));
						Assert.Equal(Blue, Argb(bmp, Of(group, 1, 3)));
					}
					else
					{
						Assert.Equal(Red, Argb(bmp, At(group, 4, 0.6 * k)));
						Assert.Equal(Blue, Argb(bmp, At(group, 4, 3.5 * k)));
					}
					if (!percent)
					{
						Assert.Equal(White, Argb(bmp, At(group, 4, 4.3)));
						// The blue point is drawn at the stacked sum 1 + 3, not at its own value
						// 3.
						Near(At(group, 4, 4), Of(group, 1, 3));
					}
				}
			}
		}

		// A second group plots on AxisY2: its extremes meet those of the first group, which stays on AxisY.
		[Fact]
		public void SecondGroupPlotsOnAxisY2()
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.XYPlot))
			{
				ChartGroup g0 = chart.ChartGroups[0], g1 = chart.ChartGroups[1];
				g1.ChartType = Chart2DTypeEnum.XYPlot;
				double[] x = { 1, 2, 3, 4 };
				Add(g0, Color.Red, x, new double[] { 1, 4, 2, 5 });
				Add(g1, Color.Blue, x, new double[] { 500, 200, 400, 100 }).SymbolStyle.Size = 9;
				using (Bitmap bmp = Draw(chart))
				{
					// Group 0 spans 1..5 and group 1 spans 100..500, so the maximum of each group
					// lands on the same pixel row, and so does the minimum.
					Assert.Equal(Of(g0, 0, 3).Y, Of(g1, 0, 0).Y);
					Assert.Equal(Of(g0, 0, 0).Y, Of(g1, 0, 3).Y);
					for (int p = 0; p < 4; p++)
						Assert.Equal(Blue, Argb(bmp, Of(g1, 0, p)));
				}
			}
		}

		// Pie.Start turns the first slice; a slice's Offset pulls it out along its middle; Pie.OtherOffset leaves room by shrinking the pie.
		[Fact]
		public void PieSlicesStartTurnAndPullOut()
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.Pie))
			{
				ChartGroup group = chart.ChartGroups[0];
				group.Pie.Start = 90;
				// two pies (one per point), so that the left one stands clear of the middle of the chart
				ChartDataSeries quarter = Add(group, Color.Red, new double[] { 1, 2 }, new double[] { 1, 1 });
				Add(group, Color.Blue, new double[] { 1, 2 }, new double[] { 3, 3 });
				Point c0, c1;
				int radius;
				using (Bitmap bmp = Draw(chart))
				{
					// the red quarter runs from the top (90 degrees) to the left (180)
					c0 = group.DataIndexToRect(0, 0).Location;
					Point arc0 = Of(group, 0, 0);
					// The distance from the slice location to its arc point is taken as the pie
					// radius.
					radius = (int)Math.Round(Math.Sqrt((arc0.X - c0.X) * (arc0.X - c0.X) + (arc0.Y - c0.Y) * (arc0.Y - c0.Y)));
					Assert.True(arc0.X < c0.X && arc0.Y < c0.Y);
					Assert.Equal(Red, Argb(bmp, Mid(c0, arc0)));
					// Halfway down and right of the centre lies in the blue three quarters.
					Assert.Equal(Blue, Argb(bmp, c0.X + radius / 2, c0.Y + radius / 2));
				}
				quarter.Offset = 40;
				using (Bitmap bmp = Draw(chart))
				{
					c0 = group.DataIndexToRect(0, 0).Location;
					c1 = group.DataIndexToRect(1, 0).Location;
					// The red slice's middle points up and left, so the offset moves its centre
					// that way, away from the blue slice's centre.
					Assert.True(c0.X < c1.X - 3 && c0.Y < c1.Y - 3);
					Assert.Equal(Red, Argb(bmp, Mid(c0, Of(group, 0, 0))));
					// The gap opened by the pulled-out slice leaves the plot background showing.
					Assert.Equal(White, Argb(bmp, c1.X - 3, c1.Y - 3));
				}
				quarter.Offset = 0;
				group.Pie.OtherOffset = 60;
				using (Bitmap bmp = Draw(chart))
				{
					c1 = group.DataIndexToRect(1, 0).Location;
					Point arc1 = Of(group, 1, 0);
					double r1 = Math.Sqrt((arc1.X - c1.X) * (arc1.X - c1.X) + (arc1.Y - c1.Y) * (arc1.Y - c1.Y));
					// Without the offset on the slice, OtherOffset 60 still shrinks the radius
					// below 80% of the first drawing.
					Assert.True(r1 < radius * 0.8);
				}
			}
		}

		// Hi-lo bars run from Y (high) to Y1 (low); Y2 (open) is a tick to the left, Y3 (close) one to the right.
		// The bar is probed above the middle of the control, clear of the evaluation notice.
		[Theory]
		[InlineData(Chart2DTypeEnum.HiLo, true, false)]
		[InlineData(Chart2DTypeEnum.HiLoOpenClose, true, false)]
		[InlineData(Chart2DTypeEnum.HiLoOpenClose, false, false)]
		[InlineData(Chart2DTypeEnum.HiLoOpenClose, true, true)]
		public void HiLoBarsAndTicks(Chart2DTypeEnum type, bool showOpen, bool fullWidth)
		{
			using (C1Chart chart = NewChart(type))
			{
				ChartGroup group = chart.ChartGroups[0];
				group.HiLoData.ShowOpen = showOpen;
				group.HiLoData.FullWidth = fullWidth;
				chart.ChartArea.AxisY.Min = 0;
				chart.ChartArea.AxisY.Max = 10;
				// High is 8, low is 2, open is 3 and close is 7. A thickness of 3 makes the probes
				// 3 px beside the bar land on a tick and not on the bar.
				Add(group, Color.Red, new double[] { 1, 2, 3, 4, 5 }, new double[] { 8, 8, 8, 8, 8 }, new double[] { 2, 2, 2, 2, 2 }, new double[] { 3, 3, 3, 3, 3 }, new double[] { 7, 7, 7, 7, 7 }).LineStyle.Thickness = 3;
				using (Bitmap bmp = Draw(chart))
				{
					// 6.5 lies on the bar; 8.2 and 1.8 lie just past its ends.
					Point bar = At(group, 4, 6.5), high = At(group, 4, 8.2), low = At(group, 4, 1.8);
					Assert.Equal(Red, Argb(bmp, bar));
					Assert.Equal(White, Argb(bmp, high));
					Assert.Equal(White, Argb(bmp, low));
					Point open = At(group, 4, 3), close = At(group, 4, 7);
					bool ticks = type == Chart2DTypeEnum.HiLoOpenClose;
					// The open tick shows on the left only with ShowOpen. FullWidth extends both
					// ticks across to the other side.
					Assert.Equal(ticks && showOpen, Argb(bmp, open.X - 3, open.Y) == Red);
					Assert.Equal(ticks && fullWidth, Argb(bmp, open.X + 3, open.Y) == Red);
					Assert.Equal(ticks, Argb(bmp, close.X + 3, close.Y) == Red);
					Assert.Equal(ticks && fullWidth, Argb(bmp, close.X - 3, close.Y) == Red);
				}
			}
		}

		// A candle's body runs from open to close: by default falling bodies are filled with the line colour and rising ones
		// are transparent; FillFalling = false fills the rising ones, and FillTransparent = false fills the others with the symbol colour.
		[Theory]
		[InlineData(true, true)]
		[InlineData(false, false)]
		public void CandleBodiesFillByDirection(bool fillFalling, bool fillTransparent)
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.Candle))
			{
				ChartGroup group = chart.ChartGroups[0];
				group.HiLoData.FillFalling = fillFalling;
				group.HiLoData.FillTransparent = fillTransparent;
				// Point 1 opens at 3 and closes at 6 (rising). Point 2 opens at 6 and closes at 3
				// (falling). The high is 8 and the low is 1.
				ChartDataSeries s = Add(group, Color.Red, new double[] { 1, 2 }, new double[] { 8, 8 }, new double[] { 1, 1 }, new double[] { 3, 6 }, new double[] { 6, 3 });
				s.SymbolStyle.Color = Color.Yellow;
				s.SymbolStyle.Size = 15;
				using (Bitmap bmp = Draw(chart))
				{
					Point rising = At(group, 1, 4.5), falling = At(group, 2, 4.5);
					// other is the fill of the bodies that FillFalling does not select: none when
					// transparent, otherwise the symbol colour.
					int other = fillTransparent ? White : Yellow;
					// 4 px right of centre is inside the 15 px body but off the wick.
					Assert.Equal(fillFalling ? other : Red, Argb(bmp, rising.X + 4, rising.Y));
					Assert.Equal(fillFalling ? Red : other, Argb(bmp, falling.X + 4, falling.Y));
					// At 6.5, above the rising body, the same offset misses both wick and body.
					Assert.Equal(White, Argb(bmp, rising.X + 4, At(group, 1, 6.5).Y));
				}
			}
		}

		// Polar points stand at their angle (X, in degrees or radians) from Polar.Start, at their radius Y, joined by straight lines.
		[Theory]
		[InlineData(0, true)]
		[InlineData(90, true)]
		[InlineData(0, false)]
		public void PolarPointsStandAtTheirAngles(double start, bool degrees)
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.Polar))
			{
				ChartGroup group = chart.ChartGroups[0];
				group.Polar.Degrees = degrees;
				// Start is given in whichever unit Degrees selects.
				group.Polar.Start = degrees ? start : start * Math.PI / 180;
				chart.ChartArea.AxisY.Min = 0;
				chart.ChartArea.AxisY.Max = 4;
				// q is a quarter turn in the chosen unit.
				double q = degrees ? 90 : Math.PI / 2;
				ChartDataSeries s = Add(group, Color.Red, new double[] { 0, q, 2 * q, 3 * q }, new double[] { 3, 2, 3, 2 });
				s.LineStyle.Thickness = 3;
				using (Bitmap bmp = Draw(chart))
				{
					Point centre = At(group, 0, 0);
					Point p0 = Of(group, 0, 0), p1 = Of(group, 0, 1);
					// the first point lies along Start, the second a quarter turn counter-clockwise on, at 2/3 of the radius
					double a0 = start * Math.PI / 180, a1 = a0 + Math.PI / 2;
					// With the axis at 0..4, radii 3 and 2 put point 1 at 2/3 of point 0's
					// distance from the centre.
					double r0 = Math.Sqrt((p0.X - centre.X) * (p0.X - centre.X) + (p0.Y - centre.Y) * (p0.Y - centre.Y)), r1 = r0 * 2 / 3;
					Assert.InRange(p0.X - centre.X - Math.Cos(a0) * r0, -2, 2);
					// Pixel Y grows downward, so it is subtracted from the centre to get a
					// mathematical sine.
					Assert.InRange(centre.Y - p0.Y - Math.Sin(a0) * r0, -2, 2);
					Assert.InRange(p1.X - centre.X - Math.Cos(a1) * r1, -2, 2);
					Assert.InRange(centre.Y - p1.Y - Math.Sin(a1) * r1, -2, 2);
					Assert.Equal(Red, Argb(bmp, p0));
					// Red at the chord midpoint shows a straight join; an arc would pass further
					// out.
					Assert.Equal(Red, Argb(bmp, Mid(p0, p1)));
				}
			}
		}

		// SetStartDegrees and SetStartRadians take their own unit whichever one Degrees keeps Start in; the getters give it back.
		[Fact]
		public void PolarStartIsSetInEitherUnit()
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.Polar))
			{
				Polar polar = chart.ChartGroups[0].Polar;
				polar.Degrees = false;
				polar.SetStartDegrees(90);
				// With Degrees off, Start is kept in radians; equality is checked to 9 decimal
				// places.
				Assert.Equal(Math.PI / 2, polar.Start, 9);
				Assert.Equal(90, polar.GetStartDegrees(), 9);
				polar.Degrees = true;
				polar.SetStartRadians(Math.PI / 2);
				Assert.Equal(90, polar.Start, 9);
				Assert.Equal(Math.PI / 2, polar.GetStartRadians(), 9);
			}
		}

		// Radar: one spoke per X value, the first at the top, counter-clockwise; points joined by straight lines; Filled fills inside.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void RadarSpokesLinesAndFill(bool filled)
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.Radar))
			{
				ChartGroup group = chart.ChartGroups[0];
				group.Radar.Filled = filled;
				chart.ChartArea.AxisY.Min = 0;
				chart.ChartArea.AxisY.Max = 4;
				Add(group, Color.Red, new double[] { 1, 2, 3, 4 }, new double[] { 3, 3, 3, 3 }).LineStyle.Thickness = 3;
				using (Bitmap bmp = Draw(chart))
				{
					Point top = Of(group, 0, 0), left = Of(group, 0, 1), bottom = Of(group, 0, 2), right = Of(group, 0, 3);
					// All radii are 3, so the top and bottom points lie at equal distance from the
					// centre.
					Point centre = Mid(top, bottom);
					Assert.True(top.Y < centre.Y - 20 && Math.Abs(top.X - centre.X) <= 2);
					Assert.True(left.X < centre.X - 20 && Math.Abs(left.Y - centre.Y) <= 2);
					Assert.True(right.X > centre.X + 20 && bottom.Y > centre.Y + 20);
					// a filled radar is outlined in the plot area's fore colour
					int line = filled ? Color.Black.ToArgb() : Red;
					Assert.Equal(line, Argb(bmp, Mid(top, left)));
					Assert.Equal(line, Argb(bmp, Mid(bottom, right)));
					// Three quarters of the way from the centre toward the bottom-right edge lies
					// inside the polygon.
					Point inside = Mid(Mid(centre, Mid(bottom, right)), Mid(bottom, right));
					Assert.Equal(filled, Argb(bmp, inside) == Red);
				}
			}
		}

		// Bubble sizes follow Y1 from MinimumSize to MaximumSize, linearly in diameter or in area.
		[Theory]
		[InlineData(BubbleMethodEnum.Diameter)]
		[InlineData(BubbleMethodEnum.Area)]
		public void BubbleSizeFollowsY1(BubbleMethodEnum method)
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.Bubble))
			{
				ChartGroup group = chart.ChartGroups[0];
				group.Bubble.EncodingMethod = method;
				group.Bubble.MinimumSize = 10;
				group.Bubble.MaximumSize = 30;
				chart.ChartArea.AxisX.Min = 0;
				chart.ChartArea.AxisX.Max = 4;
				chart.ChartArea.AxisY.Min = 0;
				chart.ChartArea.AxisY.Max = 4;
				// Y1 runs 1..3, mapping to the sizes 10..30, so the largest bubble is about three
				// times the smallest.
				ChartDataSeries s = Add(group, Color.Red, new double[] { 1, 2, 3 }, new double[] { 2, 2, 2 }, new double[] { 1, 2, 3 });
				s.LineStyle.Color = Color.White;
				s.SymbolStyle.Shape = C1.Win.C1ChartBase.SymbolShapeEnum.Dot;
				using (Bitmap bmp = Draw(chart))
				{
					double d0 = group.DataIndexToRect(0, 0).Width, d1 = group.DataIndexToRect(0, 1).Width, d2 = group.DataIndexToRect(0, 2).Width;
					Assert.InRange(d2 / d0, 2.6, 3.4);
					// The middle bubble in Diameter mode is the mean of 10 and 30, which is 20. In
					// Area mode it is the root mean square, sqrt((100 + 900) / 2) ≈ 22.4.
					double expected = method == BubbleMethodEnum.Area ? Math.Sqrt((d0 * d0 + d2 * d2) / 2) : (d0 + d2) / 2;
					Assert.InRange(d1, expected - 2, expected + 2);
					Point c = Of(group, 0, 2);
					// the biggest bubble is drawn that size (its outline pen adds a few pixels)
					Assert.Equal(Red, Argb(bmp, c.X + (int)d2 / 2 - 3, c.Y));
					Assert.Equal(White, Argb(bmp, c.X + (int)d2 / 2 + 8, c.Y));
				}
			}
		}

		// Gantt: each series is a task row; its bars run from Y (start) to Y1 (end), Gantt.Width of a row thick.
		[Fact]
		public void GanttBarsSpanStartToEnd()
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.Gantt))
			{
				ChartGroup group = chart.ChartGroups[0];
				// Inverted makes tasks rows and puts start and end along the horizontal axis.
				chart.ChartArea.Inverted = true;
				group.Gantt.Width = 30;
				Add(group, Color.Red, new double[] { 1, 2 }, new double[] { 1, 6 }, new double[] { 3, 8 });
				Add(group, Color.Blue, new double[] { 1 }, new double[] { 2 }, new double[] { 5 });
				using (Bitmap bmp = Draw(chart))
				{
					Rectangle r = group.DataIndexToRect(1, 0);
					Point start = At(group, 1, 2), end = At(group, 1, 5);
					Assert.InRange(r.Left - start.X, -1, 1);
					Assert.InRange(r.Right - end.X, -1, 1);
					// row is the pixel distance between the X = 0 and X = 1 rows. Width 30 gives a
					// bar 0.3 of that high.
					int row = At(group, 0, 2).Y - start.Y;
					Assert.InRange(r.Height - 0.3 * row, -2, 2);
					Assert.Equal(Blue, Argb(bmp, Mid(start, end)));
					// Past the blue bar's end, and between red's 1..3 and 6..8 bars, the
					// background shows.
					Assert.Equal(White, Argb(bmp, At(group, 1, 5.5)));
					Assert.Equal(Red, Argb(bmp, Mid(At(group, 0, 6), At(group, 0, 8))));
					Assert.Equal(White, Argb(bmp, At(group, 0, 4.5)));
				}
			}
		}

		// 3D: with View3D's Depth and Elevation/Rotation, a bar shows its side and top (or bottom) faces, shaded unless Shading is off;
		// the sides follow the signs of Rotation and Elevation; Use3D = false keeps the group flat.
		[Theory]
		[InlineData(true, 20, 30, ShadingEnum.ColorDark)]
		[InlineData(true, -20, -30, ShadingEnum.ColorDark)]
		[InlineData(true, 20, 30, ShadingEnum.NoShading)]
		[InlineData(false, 20, 30, ShadingEnum.ColorDark)]
		public void ThreeDBarsShowShadedFaces(bool use3D, int elevation, int rotation, ShadingEnum shading)
		{
			using (C1Chart chart = NewChart(Chart2DTypeEnum.Bar))
			{
				ChartGroup group = chart.ChartGroups[0];
				group.Use3D = use3D;
				View3D view = chart.ChartArea.PlotArea.View3D;
				view.Depth = 20;
				view.Elevation = elevation;
				view.Rotation = rotation;
				view.Shading = shading;
				chart.ChartArea.AxisY.Min = 0;
				chart.ChartArea.AxisY.Max = 6;
				Add(group, Color.Red, new double[] { 1, 2, 3, 4 }, new double[] { 2, 3, 2, 4 });
				using (Bitmap bmp = Draw(chart))
				{
					// the last bar, right of the evaluation notice in the middle of the control
					Rectangle r = group.DataIndexToRect(0, 3);
					// Positive rotation shows the right face and negative the left. Positive
					// elevation shows the top and negative the bottom. Each face is probed 3 px
					// beyond the bar edge.
					int side = rotation > 0 ? r.Right + 3 : r.Left - 3, cap = elevation > 0 ? r.Top - 3 : r.Bottom + 3;
					int sideColor = Red, capColor = Red;
					if (shading == ShadingEnum.ColorDark)
					{
						// ColorDark darkens the side to 178 (about 0.7 × 255) and the cap to 229
						// (about 0.9 × 255).
						sideColor = Color.FromArgb(178, 0, 0).ToArgb();
						capColor = Color.FromArgb(229, 0, 0).ToArgb();
					}
					Assert.Equal(Red, Argb(bmp, r.X + r.Width / 2, r.Y + r.Height / 2));
					// With Use3D off, neither face is drawn in its colour.
					Assert.Equal(use3D, Argb(bmp, side, r.Y + r.Height / 2) == sideColor);
					Assert.Equal(use3D, Argb(bmp, r.X + r.Width / 2, cap) == capColor);
				}
			}
		}
	}
}
