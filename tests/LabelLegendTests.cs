/*
 * Tests where chart labels, header, footer and legend land and what they put on the bitmap. Each
 * test builds an XY chart with Xy, renders it with Draw, and then compares Location, Size or
 * RectFromSeries against anchors worked out with At and AtData. Pixel checks go through Count and
 * Is, mostly looking for the yellow back colour that AddLabel or the test sets. Positions are read
 * after Draw, because the assertions compare them with what that render put on the bitmap.
 */
using System.Drawing;
using C1.Win.C1Chart;
using C1.Win.C1ChartBase;
using Xunit;
using static C1.Win.C1Chart.Tests.StyleTests;

namespace C1.Win.C1Chart.Tests
{
	// Chart labels, header, footer and legend: where they land and what they draw.
	public class LabelLegendTests
	{
		static C1.Win.C1Chart.Label AddLabel(C1Chart chart, AttachMethodEnum method)
		{
			C1.Win.C1Chart.Label l = chart.ChartLabels.LabelsCollection.AddNewLabel();
			l.Text = "label"; l.Visible = true; l.AttachMethod = method;
			// Yellow is the marker that later Count calls look for, so a label's pixels can be
			// told apart from the rest of the chart.
			l.Style.BackColor = Color.Yellow;
			return l;
		}

		// Job 4: each attach method anchors the label where its data says; the compass and offset place it around the anchor,
		// and Connected draws the line from the anchor to the offset label.
		[Theory]
		[InlineData(AttachMethodEnum.Coordinate, LabelCompassEnum.East, 0)]
		[InlineData(AttachMethodEnum.DataCoordinate, LabelCompassEnum.North, 30)]
		[InlineData(AttachMethodEnum.DataIndex, LabelCompassEnum.West, 20)]
		[InlineData(AttachMethodEnum.DataIndexY, LabelCompassEnum.South, 24)]
		public void AttachMethodAndCompassPlaceTheLabel(AttachMethodEnum method, LabelCompassEnum compass, int offset)
		{
			using (var chart = new C1Chart())
			{
				ChartGroup g = Xy(chart, new double[] { 1, 4, 2, 5, 3 }, new double[] { 6, 2, 7, 1, 6 });
				C1.Win.C1Chart.Label l = AddLabel(chart, method);
				l.Compass = compass; l.Offset = offset; l.Connected = true;
				AttachMethodData d = l.AttachMethodData;
				d.GroupIndex = 0;
				// Each method reads a different part of AttachMethodData: Coordinate takes X and Y
				// as pixels, DataCoordinate takes them as data values, DataIndex takes a series
				// and point, and DataIndexY takes the point's X with its own Y.
				if (method == AttachMethodEnum.Coordinate) { d.X = 100; d.Y = 60; }
				if (method == AttachMethodEnum.DataCoordinate) { d.X = 3; d.Y = 5; }
				if (method == AttachMethodEnum.DataIndex) { d.SeriesIndex = 1; d.PointIndex = 2; }
				if (method == AttachMethodEnum.DataIndexY) { d.SeriesIndex = 0; d.PointIndex = 3; d.Y = 2; }
				using (Bitmap bmp = Draw(chart))
				{
					Point a = new Point(100, 60);
					if (method == AttachMethodEnum.DataCoordinate) a = AtData(g, 3, 5);
					if (method == AttachMethodEnum.DataIndex) a = At(g, 1, 2);
					// For DataIndexY the anchor's X is that of point 3 of series 0 (x = 5), and
					// its Y is the pixel row for value 2. The 4 given to AtData only affects the
					// X, which is dropped.
					if (method == AttachMethodEnum.DataIndexY) a = new Point(At(g, 0, 3).X, AtData(g, 4, 2).Y);
					Rectangle r = new Rectangle(l.Location, l.Size);
					// More than half of the reported rectangle must be yellow, which shows the
					// label was drawn where its Location and Size say.
					Assert.True(r.Width > 0 && Count(bmp, r, Color.Yellow) > r.Width * r.Height / 2);
					// Each compass puts a different edge at the offset from the anchor, centred on
					// the other axis. For example, East with offset 0, anchor (100, 60) and a
					// label 16 high expects Location (100, 52). North puts the bottom edge offset
					// above the anchor, West the right edge, and South the top edge.
					switch (compass)
					{
						case LabelCompassEnum.East: Assert.Equal(new Point(a.X + offset, a.Y - r.Height / 2), r.Location); break;
						case LabelCompassEnum.North: Assert.Equal(new Point(a.X - r.Width / 2, a.Y - offset), new Point(r.X, r.Bottom)); break;
						case LabelCompassEnum.West: Assert.Equal(new Point(a.X - offset, a.Y - r.Height / 2), new Point(r.Right, r.Y)); break;
						case LabelCompassEnum.South: Assert.Equal(new Point(a.X - r.Width / 2, a.Y + offset), r.Location); break;
					}
					// With offset 0 there is no span to hold a line. Otherwise the line's
					// midpoint, e.g. 12 pixels below the anchor for South with offset 24, must be
					// in ControlText.
					if (offset > 0)
					{
						Point half = compass == LabelCompassEnum.North ? new Point(a.X, a.Y - offset / 2)
							: compass == LabelCompassEnum.South ? new Point(a.X, a.Y + offset / 2) : new Point(a.X - offset / 2, a.Y);
						Assert.True(Is(bmp, half.X, half.Y, SystemColors.ControlText));
					}
				}
			}
		}

		// A label whose anchor cannot be found (no group) or that is hidden draws nothing.
		[Theory]
		[InlineData(AttachMethodEnum.DataCoordinate, -1, 0, true)]
		[InlineData(AttachMethodEnum.Coordinate, 0, 0, false)]
		public void LabelWithoutAnchorOrHiddenDrawsNothing(AttachMethodEnum method, int group, int point, bool visible)
		{
			using (var chart = new C1Chart())
			{
				Xy(chart, new double[] { 1, 4, 2 });
				C1.Win.C1Chart.Label l = AddLabel(chart, method);
				l.Visible = visible;
				// In the first case group -1 leaves the data coordinate with no group to map
				// through. In the second the pixel anchor is valid but the label is hidden. Either
				// way no yellow may appear anywhere on the bitmap.
				l.AttachMethodData.GroupIndex = group; l.AttachMethodData.SeriesIndex = 0; l.AttachMethodData.PointIndex = point;
				l.AttachMethodData.X = method == AttachMethodEnum.Coordinate ? 100 : 2; l.AttachMethodData.Y = method == AttachMethodEnum.Coordinate ? 100 : 3;
				using (Bitmap bmp = Draw(chart))
					Assert.Equal(0, Count(bmp, new Rectangle(0, 0, bmp.Width, bmp.Height), Color.Yellow));
			}
		}

		// Job 5: header on top, footer where its compass says, legend below the plot with its title; a set Location is kept.
		[Fact]
		public void HeaderFooterAndLegendTakeTheirPlaces()
		{
			using (var chart = new C1Chart())
			{
				Xy(chart, new double[] { 1, 4, 2 }, new double[] { 3, 1, 2 });
				chart.Header.Text = "Header"; chart.Header.Visible = true; chart.Header.Style.BackColor = Color.Yellow;
				chart.Footer.Text = "Footer"; chart.Footer.Visible = true; chart.Footer.Compass = CompassEnum.West;
				chart.Legend.Text = "Legend"; chart.Legend.Visible = true; chart.Legend.Compass = CompassEnum.South;
				// The white legend back lets the dark pixels counted above the first entry come
				// only from the legend's title text.
				chart.Legend.Style.BackColor = Color.White;
				Rectangle plot;
				using (Bitmap bmp = Draw(chart))
				{
					var head = new Rectangle(chart.Header.Location, chart.Header.Size);
					var foot = new Rectangle(chart.Footer.Location, chart.Footer.Size);
					var leg = new Rectangle(chart.Legend.Location, chart.Legend.Size);
					plot = new Rectangle(chart.ChartArea.PlotArea.Location, chart.ChartArea.PlotArea.Size);
					Assert.True(head.Bottom <= plot.Top && head.Top < 20 && Count(bmp, head, Color.Yellow) > 0);
					Assert.InRange(head.X + head.Width / 2 - bmp.Width / 2, -2, 2);
					Assert.True(foot.Right <= plot.Left && foot.Left < 20);
					Assert.True(leg.Top >= plot.Bottom && leg.Width > leg.Height);
					Rectangle s0 = chart.Legend.RectFromSeries(0, 0);
					// The first entry starts more than 5 pixels below the legend's top, leaving
					// room for the title band checked next.
					Assert.True(leg.Contains(s0) && s0.Top > leg.Top + 5);
					Assert.True(Count(bmp, new Rectangle(leg.X, leg.Y, leg.Width, s0.Top - leg.Top), c => c.R < 100) > 0);
				}
				// Hiding the footer, which sat left of the plot, frees that band, so the plot's
				// left edge must move left of the first layout.
				chart.Header.Location = new Point(10, 10);
				chart.Footer.Visible = false;
				using (Bitmap bmp = Draw(chart))
				{
					Assert.Equal(new Point(10, 10), chart.Header.Location);
					Assert.True(Count(bmp, new Rectangle(chart.Header.Location, chart.Header.Size), Color.Yellow) > 0);
					Assert.True(chart.ChartArea.PlotArea.Location.X < plot.X);
				}
			}
		}

		// The legend's orientation: Auto follows its compass, the others lay the entries out as named.
		[Theory]
		[InlineData(LegendOrientationEnum.Auto, CompassEnum.East, true)]
		[InlineData(LegendOrientationEnum.Auto, CompassEnum.South, false)]
		[InlineData(LegendOrientationEnum.Vertical, CompassEnum.South, true)]
		[InlineData(LegendOrientationEnum.Horizontal, CompassEnum.East, false)]
		[InlineData(LegendOrientationEnum.HorizontalColumns, CompassEnum.East, false)]
		[InlineData(LegendOrientationEnum.VerticalColumns, CompassEnum.South, true)]
		public void LegendOrientationLaysOutTheEntries(LegendOrientationEnum o, CompassEnum c, bool vertical)
		{
			using (var chart = new C1Chart())
			{
				Xy(chart, new double[] { 1, 4, 2 }, new double[] { 3, 1, 2 });
				chart.Legend.Visible = true; chart.Legend.Orientation = o; chart.Legend.Compass = c;
				using (Draw(chart))
				{
					Rectangle r0 = chart.Legend.RectFromSeries(0, 0), r1 = chart.Legend.RectFromSeries(0, 1);
					// Vertical means the same X with the second entry below; horizontal means the
					// same Y with it to the right. Together the two assertions require exactly one
					// of these layouts.
					Assert.Equal(vertical, r0.X == r1.X && r1.Y > r0.Y);
					Assert.Equal(!vertical, r0.Y == r1.Y && r1.X > r0.X);
				}
			}
		}

		// Reversed puts the entries of the later group first.
		[Theory]
		[InlineData(false)]
		[InlineData(true)]
		public void LegendReversedOrdersTheGroups(bool reversed)
		{
			using (var chart = new C1Chart())
			{
				Xy(chart, new double[] { 1, 4, 2 });
				// Xy filled group 0, so this series in group 1 gives the legend a second group
				// whose entry order Reversed can change.
				ChartDataSeries s = chart.ChartGroups[1].ChartData.SeriesList.AddNewSeries();
				s.X.CopyDataIn(new double[] { 1, 2, 3 }); s.Y.CopyDataIn(new double[] { 10, 20, 30 });
				chart.Legend.Visible = true; chart.Legend.Reversed = reversed;
				using (Draw(chart))
					Assert.Equal(reversed, chart.Legend.RectFromSeries(1, 0).Y < chart.Legend.RectFromSeries(0, 0).Y);
			}
		}
	}
}
