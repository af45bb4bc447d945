/*
 * Checks that a chart bound to a DataTable through DataSource and DataField reads the table into
 * its series. MakeTable builds a three-row table with one text column and one number column. Each
 * test binds it, then checks the copied values and the X axis value labels. The first test also
 * edits rows on a shown form and uses PumpUntil to drive the message loop until the chart
 * repaints.
 */
using System;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class BindingTests
	{
		/// <summary>
		/// Three rows, so bound X values are the row positions 0, 1 and 2, and the labels follow
		/// row order.
		/// </summary>
		static DataTable MakeTable()
		{
			var table = new DataTable();
			table.Columns.Add("Fruit", typeof(string));
			table.Columns.Add("Sold", typeof(double));
			table.Rows.Add("apples", 3);
			table.Rows.Add("pears", 5);
			table.Rows.Add("plums", 4);
			return table;
		}

		static double[] Values(ChartDataArray a)
		{
			return (double[])a.CopyDataOut(typeof(double[]));
		}

		/// <summary>
		/// Runs at most 100 rounds of DoEvents plus a 20 ms sleep (about two seconds) and stops as
		/// soon as done is true; it never fails on timeout, so callers assert afterwards.
		/// </summary>
		static void PumpUntil(Func<bool> done)
		{
			for (int i = 0; i < 100 && !done(); i++)
			{
				Application.DoEvents();
				System.Threading.Thread.Sleep(20);
			}
		}

		// A table bound on a form: the string column becomes the X value labels, the numbers the Y values,
		// and a changed row is read again and repainted.
		[Fact]
		public void BoundTableIsDrawnAndAChangedRowRedrawsIt()
		{
			DataTable table = MakeTable();
			using (var form = new Form())
			{
				form.ClientSize = new Size(400, 300);
				var chart = new C1Chart();
				chart.Dock = DockStyle.Fill;
				form.Controls.Add(chart);
				int changed = 0, paints = 0;
				chart.DataSourceChanged += (s, e) => changed++;
				chart.Paint += (s, e) => paints++;
				ChartGroup group = chart.ChartGroups[0];
				ChartDataSeries series = group.ChartData.SeriesList.AddNewSeries();
				series.SymbolStyle.Color = Color.Red;
				series.SymbolStyle.Size = 9;

				chart.DataSource = table;
				// Setting the same table a second time must not raise DataSourceChanged again:
				// changed stays 1.
				chart.DataSource = table;
				series.X.DataField = "Fruit";
				series.Y.DataField = "Sold";
				Assert.Equal(1, changed);
				// Text cells give no numbers, so X holds the row indexes and the strings go to the
				// X axis ValueLabels.
				Assert.Equal(new double[] { 0, 1, 2 }, Values(series.X));
				Assert.Equal(new double[] { 3, 5, 4 }, Values(series.Y));
				Assert.Equal(AnnotationMethodEnum.ValueLabels, chart.ChartArea.AxisX.AnnoMethod);
				Assert.Equal(new[] { "apples", "pears", "plums" }, new[] {
					chart.ChartArea.AxisX.ValueLabels[0].Text, chart.ChartArea.AxisX.ValueLabels[1].Text, chart.ChartArea.AxisX.ValueLabels[2].Text });

				form.Show();
				PumpUntil(() => paints > 0);
				// Counting from after the first paint means the next wait only ends on a repaint
				// caused by the row edits.
				int before = paints;
				table.Rows[1]["Sold"] = 7.0;
				table.Rows[2]["Fruit"] = "kiwis";
				// The edits are read back without rebinding: Y becomes 3, 7, 4 and label 2 becomes
				// kiwis.
				Assert.Equal(new double[] { 3, 7, 4 }, Values(series.Y));
				Assert.Equal("kiwis", chart.ChartArea.AxisX.ValueLabels[2].Text);
				PumpUntil(() => paints > before);
				Assert.True(paints > before, "the chart is not repainted");

				using (var bmp = new Bitmap(chart.Width, chart.Height))
				{
					using (Graphics g = Graphics.FromImage(bmp))
						chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));
					int x1 = 0, y1 = 0, x0 = 0, y0 = 0;
					Assert.True(group.DataIndexToCoord(0, 1, ref x1, ref y1));
					group.DataIndexToCoord(0, 0, ref x0, ref y0);
					Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(x1, y1).ToArgb());
					// Point 1 has Y 7 and point 0 has Y 3, so point 1 stands higher and has the
					// smaller pixel Y.
					Assert.True(y1 < y0);
				}
				form.Close();
			}
		}

		// A missing cell is a hole in the series, a missing label an empty one; setting another data source
		// clears the bound fields.
		[Fact]
		public void NullCellIsAHoleAndANewSourceUnbindsTheSeries()
		{
			DataTable table = MakeTable();
			table.Rows[1]["Sold"] = DBNull.Value;
			table.Rows[2]["Fruit"] = DBNull.Value;
			using (var form = new Form())
			{
				var chart = new C1Chart();
				form.Controls.Add(chart);
				ChartData data = chart.ChartGroups[0].ChartData;
				ChartDataSeries series = data.SeriesList.AddNewSeries();
				chart.DataSource = table;
				series.Y.DataField = "Sold";
				// The DBNull in row 1 of Sold becomes data.Hole in the Y array.
				Assert.Equal(new double[] { 3, data.Hole, 4 }, Values(series.Y));
				series.X.DataField = "Fruit";
				// Row 2's Fruit is null, yet X still holds an index for every row.
				Assert.Equal(new double[] { 0, 1, 2 }, Values(series.X));
				Assert.Equal("pears", chart.ChartArea.AxisX.ValueLabels[1].Text);

				// A new table, even one with the same columns, clears DataField and empties the
				// bound array.
				chart.DataSource = MakeTable();
				Assert.Equal("", series.Y.DataField);
				Assert.Equal(0, series.Y.Length);
			}
		}
	}
}
