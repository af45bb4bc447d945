using System;
using System.Drawing;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class SeriesDataTests
	{
		// Series are added, inserted and removed through the series list; the data and series events tell of each change.
		[Fact]
		public void SeriesListAddsInsertsRemovesAndRaisesEvents()
		{
			using (var chart = new C1Chart())
			{
				ChartData data = chart.ChartGroups[0].ChartData;
				int dataChanged = 0, seriesChanged = 0;
				data.DataChanged += (s, e) => dataChanged++;
				ChartDataSeries a = data.SeriesList.AddNewSeries();
				// Adding may raise DataChanged more than once, so only "some" is asserted.
				Assert.True(dataChanged > 0);
				a.DataSeriesChanged += (s, e) => seriesChanged++;
				a.Y.CopyDataIn(new double[] { 1, 2 });
				// One CopyDataIn raises exactly one DataSeriesChanged.
				Assert.Equal(1, seriesChanged);

				// Inserting at 0 shifts the earlier series to index 1, and each new series gets
				// its own label.
				ChartDataSeries b = data.SeriesList.InsertNewSeries(0);
				Assert.Same(b, data.SeriesList[0]);
				Assert.Same(a, data.SeriesList[1]);
				Assert.NotEqual(a.Label, b.Label);

				// The count restarts so that only the removal is measured.
				dataChanged = 0;
				data.SeriesList.Remove(b);
				Assert.Same(a, data.SeriesList[0]);
				Assert.Single(data.SeriesList);
				Assert.True(dataChanged > 0);
			}
		}

		// Dates go in and come out as dates (or as OLE dates); strings become the categories 0..n-1 named on the axis.
		[Fact]
		public void DatesAndStringsGoInAndComeOut()
		{
			using (var chart = new C1Chart())
			{
				ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
				var dates = new[] { new DateTime(2020, 1, 1), new DateTime(2020, 1, 5), new DateTime(2020, 2, 1) };
				s.X.CopyDataIn(dates);
				s.Y.CopyDataIn(new float[] { 1.5f, 2, 3 });
				Assert.Equal(3, s.Length);
				// The dimension keeps the type it was given.
				Assert.Equal(typeof(DateTime), s.X.DataType);
				Assert.Equal(dates, (DateTime[])s.X.CopyDataOut());
				// Read out as double, a date becomes its OLE automation value.
				Assert.Equal(dates[1].ToOADate(), ((double[])s.X.CopyDataOut(typeof(double)))[1]);
				// Float values come out as doubles of the same value.
				Assert.Equal(new double[] { 1.5, 2, 3 }, (double[])s.Y.CopyDataOut(typeof(double)));

				// Strings replace the dates; their indices become the X values, and the X axis
				// switches to value labels named by the strings.
				s.X.CopyDataIn(new[] { "a", "b", "c" });
				Assert.Equal(new double[] { 0, 1, 2 }, (double[])s.X.CopyDataOut(typeof(double)));
				Axis ax = chart.ChartArea.AxisX;
				Assert.Equal(AnnotationMethodEnum.ValueLabels, ax.AnnoMethod);
				Assert.Equal("b", ax.ValueLabels[1].Text);
			}
		}

		// An index past the last point is out of range, read or written; the refused write changes nothing.
		[Fact]
		public void IndexPastTheLastPointIsOutOfRange()
		{
			using (var chart = new C1Chart())
			{
				ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
				s.Y.CopyDataIn(new double[] { 1, 2, 3, 4, 5 });
				int changed = 0;
				s.DataSeriesChanged += (o, e) => changed++;
				Assert.Equal(5.0, (double)s.Y[4]);
				// Valid indices are 0..Length-1, so 5 is already past the end of five points.
				Assert.Throws<ArgumentOutOfRangeException>(() => s.Y[5]);
				Assert.Throws<ArgumentOutOfRangeException>(() => s.Y[5] = 9.0);
				// The refused write raises no change event.
				Assert.Equal(0, changed);
			}
		}

		// A value set point by point in a dimension that holds no data yet starts its array: Y1 of a HiLo
		// series, and a point of a series that has Y values only.
		[Fact]
		public void ValueSetInADimensionWithoutDataStartsIt()
		{
			using (var chart = new C1Chart())
			{
				chart.ChartGroups[0].ChartType = Chart2DTypeEnum.HiLo;
				ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
				s.Y.CopyDataIn(new double[] { 5, 6, 7 });
				// Y1 has no data yet; the write itself creates it.
				s.Y1[1] = 2.0;
				Assert.Equal(2.0, (double)s.Y1[1]);
				// X has no data yet either; setting a point sets both X and Y.
				s.PointData[2] = new PointF(4, 9);
				Assert.Equal(new PointF(4, 9), (PointF)s.PointData[2]);
				Assert.Equal(9.0, (double)s.Y[2]);
			}
		}

		// A hole (ChartData.Hole) breaks the line; ExcludeHoles joins across it; Hide draws nothing.
		// The line runs high in the plot, clear of the evaluation notice in the middle of the control.
		[Theory]
		[InlineData(SeriesDisplayEnum.Show, true, false)]
		[InlineData(SeriesDisplayEnum.ExcludeHoles, true, true)]
		[InlineData(SeriesDisplayEnum.Hide, false, false)]
		public void HoleLeavesGapInLine(SeriesDisplayEnum display, bool lineDrawn, bool lineAcrossHole)
		{
			using (var chart = new C1Chart())
			using (var bmp = new Bitmap(400, 300))
			{
				chart.Size = bmp.Size;
				ChartGroup group = chart.ChartGroups[0];
				// Marks -1 as the hole value, so the third point is a hole. The axis is pinned to
				// 0..6, so the scale does not depend on it.
				group.ChartData.Hole = -1;
				ChartDataSeries s = group.ChartData.SeriesList.AddNewSeries();
				s.X.CopyDataIn(new double[] { 1, 2, 3, 4, 5 });
				s.Y.CopyDataIn(new double[] { 4, 5, -1, 5, 4 });
				chart.ChartArea.AxisY.Min = 0;
				chart.ChartArea.AxisY.Max = 6;
				s.LineStyle.Color = Color.Red;
				s.LineStyle.Thickness = 3;
				s.SymbolStyle.Shape = C1.Win.C1ChartBase.SymbolShapeEnum.None;
				s.Display = display;
				using (Graphics g = Graphics.FromImage(bmp))
					chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));

				int x = 0, y = 0;
				// (1.5, 4.5) is the middle of the first segment, drawn unless the series is
				// hidden.
				Assert.True(group.DataCoordToCoord(1.5, 4.5, ref x, ref y));
				Assert.Equal(lineDrawn, bmp.GetPixel(x, y).ToArgb() == Color.Red.ToArgb());
				// (3, 5) lies only on the line that joins the two points either side of the hole
				// at Y 5.
				Assert.True(group.DataCoordToCoord(3, 5, ref x, ref y));
				Assert.Equal(lineAcrossHole, bmp.GetPixel(x, y).ToArgb() == Color.Red.ToArgb());
			}
		}
	}
}
