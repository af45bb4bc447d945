using System;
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
			public void Down(Point p) { OnMouseDown(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
			public void Move(Point p) { OnMouseMove(new MouseEventArgs(MouseButtons.Left, 0, p.X, p.Y, 0)); }
			public void Up(Point p) { OnMouseUp(new MouseEventArgs(MouseButtons.Left, 1, p.X, p.Y, 0)); }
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
			Paint(chart);
			return chart;
		}

		static void Paint(C1Chart chart)
		{
			chart.Refresh();
			Application.DoEvents();
		}

		static void Save(C1Chart chart, string name)
		{
			using (var bmp = new Bitmap(chart.Width, chart.Height))
			{
				chart.DrawToBitmap(bmp, new Rectangle(Point.Empty, bmp.Size));
				System.IO.Directory.CreateDirectory("/tmp/axes/png");
				bmp.Save("/tmp/axes/png/" + name + ".png");
			}
		}

		static Point At(C1Chart chart, double x, double y)
		{
			int px = 0, py = 0;
			Assert.True(chart.ChartGroups[0].DataCoordToCoord(x, y, ref px, ref py));
			return new Point(px, py);
		}

		static double[] Range(C1Chart chart)
		{
			Axis ax = chart.ChartArea.AxisX, ay = chart.ChartArea.AxisY;
			return new[] { ax.Min, ax.Max, ay.Min, ay.Max };
		}

		// the actions are matched on Control.ModifierKeys, which no test can press: a test gives the
		// action it drives the modifier-less slot (Rotate's by default) and moves Rotate to the action's key
		static void Unmodified(C1Chart chart, string action)
		{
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
				double[] want = { 2, 4, 20, 40 }, got = Range(chart), tol = { 0.02, 0.02, 0.2, 0.2 };
				double[] reported = { seen.MinX, seen.MaxX, seen.MinY, seen.MaxY };
				for (int i = 0; i < 4; i++)
				{
					Assert.InRange(reported[i], want[i] - tol[i], want[i] + tol[i]);
					Assert.Equal(reported[i], got[i]);
				}
				Paint(chart);
				Save(chart, "zoomed");
				Rectangle plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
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
				view.Depth = 20;
				view.Elevation = 10;
				view.Rotation = 10;
				Paint(chart);
				double[] before = Range(chart);
				Point from = At(chart, 2, 20);
				int h = chart.InternalChartArea._height, w = chart.InternalChartArea._width;
				chart.Drag(from, new Point(from.X + 30, from.Y + 40));
				Assert.Equal(10 + (int)(-30.0 / h * 180), view.Rotation);
				Assert.Equal(10 + (int)(40.0 / w * 180), view.Elevation);
				Assert.Equal(before, Range(chart));
				Paint(chart);
				Save(chart, "rotated");
				Unmodified(chart, "Zoom");
				chart.Drag(At(chart, 2, 20), At(chart, 4, 40));
				Assert.Equal(before, Range(chart));
			}
		}

		static Rectangle Part(AxisScrollBar bar, int index)
		{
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
				bar.Min = 0;
				bar.Max = 100;
				bar.Scale = 0.5;
				Paint(chart);
				Save(chart, "scrollbar");
				Assert.Equal(0, ax.Min);
				Assert.Equal(50, ax.Max);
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
				int track = (pageLess.Width + Part(bar, 3).Width) * 2;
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

		[Theory]
		[InlineData(StringAlignment.Near)]
		[InlineData(StringAlignment.Center)]
		[InlineData(StringAlignment.Far)]
		public void ExploreAlign(StringAlignment a)
		{
			using (var form = new Form())
			{
				TestChart chart = Show(form, new double[] { 0, 50, 100 }, new double[] { 0, 100, 50 });
				foreach (Axis ax in new[] { chart.ChartArea.AxisX, chart.ChartArea.AxisY })
				{
					AxisScrollBar bar = ax.ScrollBar;
					bar.Visible = true;
					bar.Min = 0;
					bar.Max = 100;
					bar.Scale = 0.3;
					bar.Value = 0.2;
					bar.Alignment = a;
					bar.Appearance = ScrollBarAppearanceEnum.Flat;
					bar.Buttons = AxisScrollBarButtonFlags.ScrollButtons;
				}
				chart.ChartArea.AxisY.Reversed = true;
				chart.ChartArea.AxisY.Text = "Y title";
				chart.ChartArea.AxisX.Text = "X title";
				Paint(chart);
				Save(chart, "align" + a);
				Console.WriteLine("{0} less {1} greater {2} plot {3} {4}", a, Part(chart.ChartArea.AxisX.ScrollBar, 0), Part(chart.ChartArea.AxisX.ScrollBar, 1), chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
			}
		}
	}
}
