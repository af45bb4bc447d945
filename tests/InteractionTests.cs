using System;
using System.Linq;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class InteractionTests
	{
		// the control's own input handlers, reached as the form reaches them
		class TestChart : C1Chart
		{
			/// <summary>
			/// These expose the protected handlers. Move passes a click count of 0, as a mouse move
			/// does.
			/// </summary>
			public void Down(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
			public void Move(Point p) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0)); }
			public void Up(Point p) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
			/// <summary>
			/// A drag is one move, straight from the pressed point to the released one.
			/// </summary>
			public void Drag(Point from, Point to) { Down(from); Move(to); Up(to); }
			public void Key(Keys k) { OnKeyDown(new KeyEventArgs(k)); }
			public bool InputKey(Keys k) { return IsInputKey(k); }
		}

		// a chart of one XY series on a form shown under Xvfb, painted once
		static TestChart Show(Form form, double[] xs, double[] ys)
		{
			var chart = new TestChart();
			chart.Dock = DockStyle.Fill;
			form.ClientSize = new Size(500, 360);
			form.Controls.Add(chart);
			ChartGroup group = chart.ChartGroups[0];
			group.ChartType = Chart2DTypeEnum.XYPlot;
			ChartDataSeries s = group.ChartData.SeriesList.AddNewSeries();
			s.X.CopyDataIn(xs);
			s.Y.CopyDataIn(ys);
			form.Show();
			// The first paint lays the chart out. The coordinate mapping used by At depends on it.
			Paint(chart);
			return chart;
		}

		static void Paint(C1Chart chart)
		{
			chart.Refresh();
			// DoEvents lets the queued paint run.
			Application.DoEvents();
		}

		/// <summary>
		/// Writes a PNG for inspection under the temp folder. A later run overwrites it under the
		/// same name.
		/// </summary>
		static void Save(C1Chart chart, string name)
		{
			using (var bmp = new Bitmap(chart.Width, chart.Height))
			{
				chart.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
				string dir = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "c1chart-tests");
				System.IO.Directory.CreateDirectory(dir);
				bmp.Save(System.IO.Path.Combine(dir, name + ".png"));
			}
		}

		static Point At(C1Chart chart, double x, double y)
		{
			int px = 0, py = 0;
			Assert.True(chart.ChartGroups[0].DataCoordToCoord(x, y, ref px, ref py));
			return new Point(px, py);
		}

		/// <summary>
		/// Order: X min, X max, Y min, Y max.
		/// </summary>
		static double[] Range(C1Chart chart)
		{
			Axis ax = chart.ChartArea.AxisX, ay = chart.ChartArea.AxisY;
			return new[] { ax.Min, ax.Max, ay.Min, ay.Max };
		}

		// the actions are matched on Control.ModifierKeys, which no test can press: a test gives the
		// action it drives the modifier-less slot (Rotate's by default) and moves Rotate to the action's key
		static void Unmodified(C1Chart chart, string action)
		{
			// The action's key is read before it is overwritten, so that Rotate takes it over.
			Keys key = chart.Interaction.Actions[action].Modifier;
			chart.Interaction.Actions["Rotate"].Modifier = key;
			chart.Interaction.Actions[action].Modifier = Keys.None;
		}

		static readonly double[] Xs = { 1, 2, 3, 4, 5 }, Ys = { 10, 40, 20, 50, 30 };

		// Zoom (Alt by default): the dragged rectangle becomes the new range, reported by Transform and taken by the axes.
		[Fact]
		public void DragZoomsToTheDraggedRectangle()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, Xs, Ys);
				Assert.Equal(Keys.Alt, chart.Interaction.Actions["Zoom"].Modifier);
				Unmodified(chart, "Zoom");
				double[] before = Range(chart);
				chart.Drag(At(chart, 2, 20), At(chart, 4, 40));
				Assert.Equal(before, Range(chart)); // interaction not enabled

				chart.Interaction.Enabled = true;
				TransformEventArgs seen = null;
				chart.Transform += (o, e) => seen = e;
				chart.Drag(At(chart, 2, 20), At(chart, 4, 40));
				Assert.NotNull(seen);
				// The tolerances follow the axes' scales, a span of about 4 on X and about 40 on
				// Y, against pixel rounding.
				double[] want = { 2, 4, 20, 40 }, got = Range(chart), tol = { 0.02, 0.02, 0.2, 0.2 };
				double[] reported = { seen.MinX, seen.MaxX, seen.MinY, seen.MaxY };
				for (int i = 0; i < 4; i++)
				{
					Assert.InRange(reported[i], want[i] - tol[i], want[i] + tol[i]);
					// The axes take exactly the values reported by Transform.
					Assert.Equal(reported[i], got[i]);
				}
				Paint(chart);
				Save(chart, "zoomed");
				Rectangle plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
				// (3, 30) is the middle of the zoomed range, so it must land within 2 pixels of
				// the centre of the plot.
				Assert.InRange(At(chart, 3, 30).X - (plot.Left + plot.Right) / 2, -2, 2);
			}
		}

		// Transform may change the new range or cancel it.
		[Fact]
		public void TransformHandlerAdjustsOrCancels()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, Xs, Ys);
				chart.Interaction.Enabled = true;
				Unmodified(chart, "Zoom");
				double[] before = Range(chart);
				bool cancel = true;
				chart.Transform += (o, e) => { e.Cancel = cancel; e.MaxY = 100; };
				chart.Drag(At(chart, 2, 20), At(chart, 4, 40));
				// A cancelled transform also drops the handler's MaxY.
				Assert.Equal(before, Range(chart));
				cancel = false;
				chart.Drag(At(chart, 2, 20), At(chart, 4, 40));
				Assert.Equal(100, chart.ChartArea.AxisY.Max);
				Assert.InRange(chart.ChartArea.AxisX.Max, 3.98, 4.02);
			}
		}

		// Translate (Shift by default): the range follows the mouse, so the data under it moves with it.
		[Fact]
		public void DragPansTheRange()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, Xs, Ys);
				chart.Interaction.Enabled = true;
				Assert.Equal(Keys.Shift, chart.Interaction.Actions["Translate"].Modifier);
				Unmodified(chart, "Translate");
				double[] before = Range(chart);
				// The drag from (2, 20) to (3, 30) carries the data with the mouse, so the range
				// shifts by -1 on X and by -10 on Y.
				chart.Drag(At(chart, 2, 20), At(chart, 3, 30));
				double[] after = Range(chart);
				Assert.InRange(after[0] - (before[0] - 1), -0.02, 0.02);
				Assert.InRange(after[1] - (before[1] - 1), -0.02, 0.02);
				Assert.InRange(after[2] - (before[2] - 10), -0.2, 0.2);
				Assert.InRange(after[3] - (before[3] - 10), -0.2, 0.2);
				Paint(chart);
				Save(chart, "panned");
			}
		}

		// Scale (Ctrl by default): dragging down widens the range by 10^(dy/height) about the pressed point, up narrows it.
		[Fact]
		public void DragRescalesAboutThePressedPoint()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, Xs, Ys);
				chart.Interaction.Enabled = true;
				Assert.Equal(Keys.Control, chart.Interaction.Actions["Scale"].Modifier);
				Unmodified(chart, "Scale");
				double[] before = Range(chart);
				Point press = At(chart, 4, 40);
				// A drag upward by half the plot height gives a factor of 10^-0.5, about 0.316, so
				// both spans narrow to about a third.
				int dy = chart.InternalChartArea._height / 2;
				chart.Drag(press, new Point(press.X, press.Y - dy));
				double[] after = Range(chart);
				double factor = Math.Pow(10, -(double)dy / chart.InternalChartArea._height);
				Assert.InRange((after[1] - after[0]) / ((before[1] - before[0]) * factor), 0.999, 1.001);
				Assert.InRange((after[3] - after[2]) / ((before[3] - before[2]) * factor), 0.999, 1.001);
				// the pressed point keeps its place in the plot
				Assert.InRange((4 - after[0]) / (after[1] - after[0]) - (4 - before[0]) / (before[1] - before[0]), -0.01, 0.01);
				Assert.InRange((40 - after[2]) / (after[3] - after[2]) - (40 - before[2]) / (before[3] - before[2]), -0.01, 0.01);
				Paint(chart);
				Save(chart, "rescaled");
			}
		}

		// With no key the left button turns a 3D view; the ranges stay, and the other actions are off on a 3D view.
		[Fact]
		public void DragRotatesA3DView()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, Xs, Ys);
				chart.Interaction.Enabled = true;
				View3D view = chart.ChartArea.PlotArea.View3D;
				// A non-zero Depth makes the view 3D.
				view.Depth = 20;
				view.Elevation = 10;
				view.Rotation = 10;
				Paint(chart);
				double[] before = Range(chart);
				Point from = At(chart, 2, 20);
				int h = chart.InternalChartArea._height, w = chart.InternalChartArea._width;
				chart.Drag(from, new Point(from.X + 30, from.Y + 40));
				// The int casts truncate toward zero. With h = 250, a 30-pixel move gives -21, so
				// Rotation becomes -11.
				Assert.Equal(10 + (int)(-30.0 / h * 180), view.Rotation);
				Assert.Equal(10 + (int)(40.0 / w * 180), view.Elevation);
				Assert.Equal(before, Range(chart));
				Paint(chart);
				Save(chart, "rotated");
				Unmodified(chart, "Zoom");
				// A modifier-less zoom drag leaves the range unchanged on a 3D view.
				chart.Drag(At(chart, 2, 20), At(chart, 4, 40));
				Assert.Equal(before, Range(chart));
			}
		}

		static Rectangle Part(AxisScrollBar bar, int index)
		{
			// Part indices, as used here: 0 is the less button, 1 the greater button, 2 the page
			// before the thumb and 3 the page after it.
			return ((C1.Win.C1ChartBase.IRectangleMapProvider)bar).GetRect(index);
		}

		static Point Mid(Rectangle r) { return new Point(r.X + r.Width / 2, r.Y + r.Height / 2); }

		// The scroll bar shows Scale of its Min..Max range on the axis from Value on; its buttons, page areas and thumb move it.
		[Fact]
		public void ScrollBarButtonsAndThumbMoveTheRange()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, new double[] { 0, 50, 100 }, new double[] { 0, 100, 50 });
				Axis ax = chart.ChartArea.AxisX;
				AxisScrollBar bar = ax.ScrollBar;
				bar.Visible = true;
				// Scale 0.5 of the range 0..100 shows a span of 50, so the axis starts at 0..50.
				bar.Min = 0;
				bar.Max = 100;
				bar.Scale = 0.5;
				Paint(chart);
				Save(chart, "scrollbar");
				Assert.Equal(0, ax.Min);
				Assert.Equal(50, ax.Max);
				// The greater button steps by 5, a tenth of the 50 shown.
				chart.Down(Mid(Part(bar, 1))); chart.Up(Mid(Part(bar, 1)));     // greater button: one Step
				Assert.Equal(5, ax.Min, 6);
				Assert.Equal(55, ax.Max, 6);
				chart.Down(Mid(Part(bar, 0))); chart.Up(Mid(Part(bar, 0)));     // less button
				Assert.Equal(0, ax.Min, 6);
				Paint(chart);
				chart.Down(Mid(Part(bar, 3))); chart.Up(Mid(Part(bar, 3)));     // page right of the thumb: a whole page
				Assert.Equal(50, ax.Min, 6);
				Assert.Equal(100, ax.Max, 6);
				Paint(chart);
				// drag the thumb back by half of the way it can go: Value from 1 to 0.5
				Rectangle pageLess = Part(bar, 2);
				// At Scale 0.5 the thumb fills half the track, so the track is twice the two pages
				// together. Moving by track/4 covers half of the free travel: Value goes from 1 to
				// 0.5, and Min from 50 to 25.
				int track = (pageLess.Width + Part(bar, 3).Width) * 2;
				// 10 pixels past the page before the thumb is inside the thumb.
				Point grip = new Point(pageLess.Right + 10, pageLess.Y + pageLess.Height / 2);
				chart.Down(grip);
				chart.Move(new Point(grip.X - track / 4, grip.Y));
				chart.Up(new Point(grip.X - track / 4, grip.Y));
				Assert.InRange(ax.Min, 24, 26);
				Assert.Equal(ax.Min + 50, ax.Max, 6);
				Paint(chart);
				Save(chart, "scrolled");
			}
		}

		// Min or Max set while the scroll bar shows part of its range moves the shown part to start or end there.
		[Fact]
		public void ScrollBarShowsTheMinAndMaxSet()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, new double[] { 0, 50, 100 }, new double[] { 0, 100, 50 });
				Axis ax = chart.ChartArea.AxisX;
				ax.ScrollBar.Visible = true;
				ax.ScrollBar.Min = 0;
				ax.ScrollBar.Max = 100;
				ax.ScrollBar.Scale = 0.5;
				// The shown span stays at 50: Min = 20 gives 20..70, and Max = 90 gives 40..90.
				ax.Min = 20;
				Assert.Equal(20, ax.Min, 6);
				Assert.Equal(70, ax.Max, 6);
				ax.Max = 90;
				Assert.Equal(40, ax.Min, 6);
				Assert.Equal(90, ax.Max, 6);
			}
		}

		// Alignment puts the bar next to the axis line (labels beyond it), after the labels, or at the far edge; Buttons picks its buttons; Flat draws a dark track.
		[Theory]
		[InlineData(StringAlignment.Near, AxisScrollBarButtonFlags.ScaleAndScrollButtons, ScrollBarAppearanceEnum.Normal)]
		[InlineData(StringAlignment.Center, AxisScrollBarButtonFlags.ScrollButtons, ScrollBarAppearanceEnum.Flat)]
		[InlineData(StringAlignment.Far, AxisScrollBarButtonFlags.ScaleAndScrollButtons, ScrollBarAppearanceEnum.Normal)]
		public void ScrollBarAlignmentButtonsAndAppearance(StringAlignment alignment, AxisScrollBarButtonFlags buttons, ScrollBarAppearanceEnum appearance)
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, new double[] { 0, 50, 100 }, new double[] { 0, 100, 50 });
				Axis ax = chart.ChartArea.AxisX;
				ax.Text = "X title";
				AxisScrollBar bar = ax.ScrollBar;
				bar.Visible = true;
				bar.Scale = 0.5;
				bar.Alignment = alignment;
				bar.Buttons = buttons;
				bar.Appearance = appearance;
				Paint(chart);
				Save(chart, "align" + alignment);
				Rectangle plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
				Rectangle less = Part(bar, 0), greater = Part(bar, 1);
				Assert.InRange(greater.Right - plot.Right, -2, 2);
				// When the scale button is shown, the less button starts one bar.Size further in.
				Assert.InRange(less.Left - plot.Left - (buttons == AxisScrollBarButtonFlags.ScrollButtons ? 0 : bar.Size), -2, 2);
				using (var bmp = new Bitmap(chart.Width, chart.Height))
				{
					chart.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					Color track = appearance == ScrollBarAppearanceEnum.Flat ? SystemColors.ControlDark : SystemColors.ScrollBar;
					Assert.Equal(track.ToArgb(), bmp.GetPixel(Mid(Part(bar, 3)).X, Mid(Part(bar, 3)).Y).ToArgb());
					// Counts the pixels with brightness below 0.4 in rows top..bottom-1, clipped
					// to the bitmap. Only columns more than 40 pixels inside the plot's sides are
					// counted.
					Func<int, int, int> dark = (top, bottom) =>
					{
						int n = 0;
						for (int y = Math.Max(top, 0); y < Math.Min(bottom, bmp.Height); y++)
							for (int x = plot.Left + 40; x < plot.Right - 40; x++)
								if (bmp.GetPixel(x, y).GetBrightness() < 0.4f)
									n++;
						return n;
					};
					switch (alignment)
					{
						case StringAlignment.Near:
							Assert.InRange(less.Top - plot.Bottom, -1, 2);
							// Rows 0 to 3 below the bar stay empty, and rows 4 to 23 hold the
							// labels.
							Assert.Equal(0, dark(less.Bottom, less.Bottom + 4));          // the labels stand beyond the bar, whole
							Assert.True(dark(less.Bottom + 4, less.Bottom + 24) > 20);
							break;
						case StringAlignment.Center:
							Assert.True(dark(plot.Bottom + 8, less.Top) > 20);             // the labels, before the bar
							Assert.True(dark(less.Bottom + 1, chart.Height) > 20);         // the title, beyond it
							break;
						case StringAlignment.Far:
							Assert.True(dark(plot.Bottom + 8, less.Top) > 40);             // labels and title before the bar
							// The Far bar ends within 12 pixels of the bottom of the control.
							Assert.InRange(chart.Height - less.Bottom, 0, 12);
							break;
					}
				}
			}
		}

		// A vertical bar: its upper button scrolls up the axis, or down a reversed one; the arrow keys scroll when ScrollKeys says so.
		[Fact]
		public void VerticalBarAndArrowKeys()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, new double[] { 0, 50, 100 }, new double[] { 0, 100, 50 });
				Axis ax = chart.ChartArea.AxisX, ay = chart.ChartArea.AxisY;
				AxisScrollBar bar = ay.ScrollBar;
				bar.Visible = true;
				bar.Min = 0;
				bar.Max = 100;
				bar.Scale = 0.5;
				// Value 0.5 of the range 0..100 at Scale 0.5 shows 25..75.
				bar.Value = 0.5;
				Paint(chart);
				Rectangle upper = Part(bar, 1);
				Assert.True(upper.Top < Part(bar, 0).Top);
				// The upper button raises Min from 25 to 30. Once the axis is reversed, it lowers
				// Min again to 25.
				chart.Down(Mid(upper)); chart.Up(Mid(upper));
				Assert.Equal(30, ay.Min, 6);
				ay.Reversed = true;
				Paint(chart);
				chart.Down(Mid(upper)); chart.Up(Mid(upper));
				Assert.Equal(25, ay.Min, 6);

				// keys: nothing until ScrollKeys is set, then each axis takes the arrows of its direction
				ax.ScrollBar.Visible = true;
				ax.ScrollBar.Scale = 0.5;
				Paint(chart);
				double x0 = ax.Min;
				// Before ScrollKeys is set, IsInputKey refuses the arrows and a Right key leaves
				// the axis as it is.
				Assert.False(chart.InputKey(Keys.Right));
				chart.Key(Keys.Right);
				Assert.Equal(x0, ax.Min);
				ax.ScrollBar.ScrollKeys = ScrollKeyFlags.Arrows;
				// A Step of 0.2 over the shown span of 50 moves by 10.
				ax.ScrollBar.Step = 0.2;
				bar.ScrollKeys = ScrollKeyFlags.Arrows;
				Assert.True(chart.InputKey(Keys.Right));
				chart.Key(Keys.Right);
				Assert.Equal(x0 + 10, ax.Min, 6);
				chart.Key(Keys.Up);
				Assert.Equal(x0 + 10, ax.Min, 6);
				Assert.Equal(20, ay.Min, 6);    // reversed: Up goes down the values
				chart.Key(Keys.Left);
				Assert.Equal(x0, ax.Min, 6);
				Paint(chart);
				Save(chart, "verticalbar");
			}
		}

		// The scale button's menu sets the Scale; a zoom moves the bar to the zoomed part of its range.
		[Fact]
		public void ScaleMenuAndZoomSetTheScale()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, new double[] { 0, 50, 100 }, new double[] { 0, 100, 50 });
				Axis ax = chart.ChartArea.AxisX;
				AxisScrollBar bar = ax.ScrollBar;
				bar.Visible = true;
				bar.Min = 0;
				bar.Max = 100;
				Paint(chart);
				// The menu scales are 1, 0.5, 0.2 and 0.1. Item 2 sets 0.2, a span of 20 out of
				// 0..100.
				Assert.Equal(new[] { "1:1", "1:2", "1:5", "1:10" }, new[] { 0, 1, 2, 3 }.Select(i => bar.ScaleMenuItems[i].Text));
				// ContextMenu is not public and is reached through reflection.
				var menu = (ContextMenu)typeof(AxisScrollBar).GetProperty("ContextMenu", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(bar);
				menu.MenuItems[2].PerformClick();
				Assert.Equal(0.2, bar.Scale);
				Assert.Equal(20, ax.Max - ax.Min, 6);
				Paint(chart);
				Save(chart, "scalemenu");

				chart.Interaction.Enabled = true;
				Unmodified(chart, "Zoom");
				chart.Drag(At(chart, 5, 20), At(chart, 15, 80));
				Assert.InRange(bar.Scale, 0.099, 0.101);
				// Zooming to 5..15 gives Scale 10/100 = 0.1. Value is Min over the free travel: 5
				// / (100 - 10) ≈ 0.0556.
				Assert.InRange(bar.Value, 0.05 / 0.9 - 0.002, 0.05 / 0.9 + 0.002);
				Assert.InRange(ax.Min, 4.9, 5.1);
				Assert.InRange(ax.Max, 14.9, 15.1);
			}
		}

		// header, footer, legend, a label, two series in group 0 and one in group 1 (on Y2)
		static TestChart ShowFull(Form form)
		{
			TestChart chart = Show(form, Xs, Ys);
			chart.Header.Text = "Header";
			chart.Header.Visible = true;
			chart.Footer.Text = "Footer";
			chart.Footer.Visible = true;
			chart.Legend.Visible = true;
			ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
			s.X.CopyDataIn(new double[] { 1, 3, 5 });
			s.Y.CopyDataIn(new double[] { 20, 30, 10 });
			s = chart.ChartGroups[1].ChartData.SeriesList.AddNewSeries();
			s.X.CopyDataIn(new double[] { 1, 5 });
			s.Y.CopyDataIn(new double[] { 100, 500 });
			Label label = chart.ChartLabels.LabelsCollection.AddNewLabel();
			label.Text = "A label";
			label.AttachMethod = AttachMethodEnum.Coordinate;
			// The label is attached at pixel (150, 100) of the control.
			label.AttachMethodData.X = 150;
			label.AttachMethodData.Y = 100;
			label.Visible = true;
			Paint(chart);
			Save(chart, "hit");
			return chart;
		}

		static Point Mid(Point location, Size size) { return Mid(new Rectangle(location, size)); }

		// ChartRegionFromCoord names the part of the chart under a point.
		[Fact]
		public void ChartRegionFromCoordNamesEachPart()
		{
			using (var form = new Form())
			{
				TestChart chart = ShowFull(form);
				Rectangle plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
				Func<Point, ChartRegionEnum> at = p => chart.ChartRegionFromCoord(p.X, p.Y);
				Assert.Equal(ChartRegionEnum.Header, at(Mid(chart.Header.Location, chart.Header.Size)));
				Assert.Equal(ChartRegionEnum.Footer, at(Mid(chart.Footer.Location, chart.Footer.Size)));
				Assert.Equal(ChartRegionEnum.Legend, at(Mid(chart.Legend.Location, chart.Legend.Size)));
				Assert.Equal(ChartRegionEnum.ChartLabel, at(Mid(chart.ChartLabels.LabelsCollection[0]._label._rect)));
				Assert.Equal(ChartRegionEnum.PlotArea, at(new Point(plot.Left + 20, plot.Bottom - 20)));
				// The points 8 pixels outside the plot's edges fall on the axes' label areas.
				Assert.Equal(ChartRegionEnum.AxisX, at(new Point(plot.Left + plot.Width / 2, plot.Bottom + 8)));
				Assert.Equal(ChartRegionEnum.AxisY, at(new Point(plot.Left - 8, plot.Top + plot.Height / 2)));
				Assert.Equal(ChartRegionEnum.AxisY2, at(new Point(plot.Right + 8, plot.Top + plot.Height / 2)));
				Assert.Equal(ChartRegionEnum.ChartArea, at(chart.ChartArea.Location + new Size(2, 2)));
				// The top right corner of the control lies outside the chart area.
				Assert.Equal(ChartRegionEnum.Chart, at(new Point(chart.Width - 2, 2)));
			}
		}

		// The plot's mapping both ways, the nearest point by X, Y or both, and the legend and label hits.
		[Fact]
		public void CoordinatesMapToDataAndBack()
		{
			using (var form = new Form())
			{
				TestChart chart = ShowFull(form);
				ChartGroup group = chart.ChartGroups[0];
				double x = 0, y = 0;
				Point p = At(chart, 1.9, 48);
				Assert.True(group.CoordToDataCoord(p.X, p.Y, ref x, ref y));
				Assert.InRange(x, 1.88, 1.92);
				Assert.InRange(y, 47.8, 48.2);
				int px = 0, py = 0;
				Assert.True(group.DataIndexToCoord(0, 3, ref px, ref py));
				Assert.Equal(At(chart, 4, 50), new Point(px, py));

				int series = -1, point = -1, distance = -1;
				Point p2 = At(chart, 2, 40), p4 = At(chart, 4, 50);
				// From (1.9, 48), the nearest point of group 0 by distance and by X alone is (2,
				// 40), point 1. By Y alone it is (4, 50), point 3.
				Assert.True(group.CoordToDataIndex(p.X, p.Y, CoordinateFocusEnum.XandYCoord, ref series, ref point, ref distance));
				Assert.Equal(new[] { 0, 1 }, new[] { series, point });
				Assert.InRange(distance, (int)Math.Sqrt((p.X - p2.X) * (p.X - p2.X) + (p.Y - p2.Y) * (p.Y - p2.Y)) - 1, (int)Math.Sqrt((p.X - p2.X) * (p.X - p2.X) + (p.Y - p2.Y) * (p.Y - p2.Y)) + 1);
				Assert.True(group.CoordToDataIndex(p.X, p.Y, CoordinateFocusEnum.XCoord, ref series, ref point, ref distance));
				Assert.Equal(new[] { 0, 1 }, new[] { series, point });
				Assert.InRange(distance, Math.Abs(p.X - p2.X) - 1, Math.Abs(p.X - p2.X) + 1);
				Assert.True(group.CoordToDataIndex(p.X, p.Y, CoordinateFocusEnum.YCoord, ref series, ref point, ref distance));
				Assert.Equal(new[] { 0, 3 }, new[] { series, point });
				Assert.InRange(distance, Math.Abs(p.Y - p4.Y) - 1, Math.Abs(p.Y - p4.Y) + 1);
				// the Y2 group maps on its own axis
				Assert.True(chart.ChartGroups[1].DataIndexToCoord(0, 1, ref px, ref py));
				// Point 1 of the Y2 group holds its largest value, 500, which stands at the top of
				// the plot.
				Assert.InRange(py - chart.ChartArea.PlotArea.Location.Y, -1, 1);

				int g = -1, s = -1;
				Rectangle entry = chart.Legend.RectFromSeries(1, 0);
				// The hit is taken 5 pixels inside the entry's left edge, at its mid height.
				Assert.True(chart.Legend.SeriesFromCoord(entry.X + 5, entry.Y + entry.Height / 2, ref g, ref s));
				Assert.Equal(new[] { 1, 0 }, new[] { g, s });
				entry = chart.Legend.RectFromSeries(0, 1);
				Assert.True(chart.Legend.SeriesFromCoord(entry.X + 5, entry.Y + entry.Height / 2, ref g, ref s));
				Assert.Equal(new[] { 0, 1 }, new[] { g, s });
				Assert.False(chart.Legend.SeriesFromCoord(p.X, p.Y, ref g, ref s));

				int index = -1;
				Assert.True(chart.ChartLabels.LabelFromCoord(Mid(chart.ChartLabels.LabelsCollection[0]._label._rect).X, Mid(chart.ChartLabels.LabelsCollection[0]._label._rect).Y, ref index));
				Assert.Equal(0, index);
				Assert.False(chart.ChartLabels.LabelFromCoord(p.X, p.Y, ref index));
			}
		}

		// DataIndexToRect gives the rectangle a bar was drawn in.
		[Fact]
		public void DataIndexToRectHoldsTheBar()
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, new double[] { 1, 2, 3 }, new double[] { 10, 30, 20 });
				ChartGroup group = chart.ChartGroups[0];
				group.ChartType = Chart2DTypeEnum.Bar;
				group.ChartData.SeriesList[0].LineStyle.Color = Color.Red;
				// Min 0 makes every bar rise from zero, so the rectangle's top is the data value.
				chart.ChartArea.AxisY.Min = 0;
				Paint(chart);
				Save(chart, "bars");
				using (var bmp = new Bitmap(chart.Width, chart.Height))
				{
					chart.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
					for (int i = 0; i < 3; i++)
					{
						Rectangle r = group.DataIndexToRect(0, i);
						Assert.False(r.IsEmpty);
						Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(r.X + r.Width / 2, r.Bottom - 10).ToArgb()); // below the evaluation note
						// 3 pixels above the top of a bar the pixel must not be red.
						Assert.NotEqual(Color.Red.ToArgb(), bmp.GetPixel(r.X + r.Width / 2, r.Y - 3).ToArgb());
						Assert.InRange(r.Top - At(chart, i + 1, new[] { 10, 30, 20 }[i]).Y, -1, 1);
					}
					int series = -1, point = -1, distance = -1;
					Rectangle second = group.DataIndexToRect(0, 1);
					// Any point inside the second bar gives point 1 when the search is by X.
					Assert.True(group.CoordToDataIndex(second.X + 2, second.Bottom - 5, CoordinateFocusEnum.XCoord, ref series, ref point, ref distance));
					Assert.Equal(1, point);
				}
			}
		}
	}
}
