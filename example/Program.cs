/*
 * Shows a form filled by an XY-plot chart with a header, a legend and two series, then runs the
 * message loop until the form closes. AddSeries appends a series to the group and copies the x and
 * y arrays into it.
 */
using System;
using System.Windows.Forms;
using C1.Win.C1Chart;

// Puts a chart on a form: two series of an XY plot, a header and a legend.
static class Program
{
	[STAThread]
	static void Main()
	{
		Application.EnableVisualStyles();
		var form = new Form { Text = "VelteNor C1Chart", Width = 640, Height = 480 };
		var chart = new C1Chart { Dock = DockStyle.Fill };
		form.Controls.Add(chart);

		chart.Header.Text = "Temperature and rainfall";
		chart.Legend.Visible = true;
		ChartGroup group = chart.ChartGroups[0];
		group.ChartType = Chart2DTypeEnum.XYPlot;
		double[] months = { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12 };
		// Both series share the months array as X, and each Y array has twelve values to match it.
		AddSeries(group, "Temperature", months, new double[] { 2, 3, 7, 11, 15, 19, 21, 20, 16, 11, 6, 3 });
		AddSeries(group, "Rainfall", months, new double[] { 8, 6, 7, 6, 7, 8, 9, 9, 7, 9, 10, 9 });

		Application.Run(form);
	}

	static void AddSeries(ChartGroup group, string label, double[] x, double[] y)
	{
		ChartDataSeries series = group.ChartData.SeriesList.AddNewSeries();
		series.Label = label;
		series.X.CopyDataIn(x);
		series.Y.CopyDataIn(y);
	}
}
