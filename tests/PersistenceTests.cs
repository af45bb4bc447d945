/*
 * Tests that a chart built by MakeChart survives saving and loading: as XML through a string, a
 * file and the PropBag property, and as data alone through a data file. Each check compares what
 * the loaded chart saves again, after Canonical puts the named styles in a fixed order, and also
 * draws both charts into bitmaps with Draw to compare pixels. Loaded charts get the source's size
 * before drawing, so the bitmaps match in size and point positions can be found with
 * DataIndexToCoord.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Xml;
using C1.Win.C1Chart;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class PersistenceTests
	{
		// A chart with two groups, series, axes, styles, a label, an alarm zone, a trend line and a function.
		// The first series' points stand high or low, clear of the evaluation notice in the middle.
		internal static C1Chart MakeChart()
		{
			var chart = new C1Chart();
			chart.Size = new Size(500, 400);
			chart.Header.Text = "Saved chart";
			chart.Header.Style.ForeColor = Color.DarkGreen;
			chart.Style.BackColor = Color.LightYellow;
			chart.Legend.Visible = true;
			chart.ChartArea.Margins.Left = 30;
			chart.ChartArea.PlotArea.BackColor = Color.Honeydew;
			Axis x = chart.ChartArea.AxisX, y = chart.ChartArea.AxisY;
			x.Text = "Time";
			x.AnnoMethod = AnnotationMethodEnum.ValueLabels;
			foreach (string text in new[] { "one", "two", "three", "four", "five" })
			{
				ValueLabel vl = x.ValueLabels.AddNewLabel();
				vl.Text = text;
				// The collection's count is read after AddNewLabel, so if that call adds the label
				// the five texts land on 1 to 5, the same X values the series uses.
				vl.NumericValue = x.ValueLabels.Count;
			}
			x.GridMajor.Visible = true;
			x.GridMajor.Color = Color.Orange;
			// The Y range of -2 to 12 holds every data value (1 to 11) and the alarm zone's 9 to
			// 11.
			y.Max = 12;
			y.Min = -2;
			y.ForeColor = Color.Brown;
			chart.ChartArea.AxisY2.Text = "Other";

			ChartGroup g = chart.ChartGroups[0];
			g.ChartType = Chart2DTypeEnum.XYPlot;
			ChartDataSeries s = g.ChartData.SeriesList.AddNewSeries();
			s.Label = "first";
			s.X.CopyDataIn(new double[] { 1, 2, 3, 4, 5 });
			s.Y.CopyDataIn(new double[] { 1, 9, 2, 11, 1.5 });
			s.LineStyle.Color = Color.Red;
			s.SymbolStyle.Color = Color.Red;
			s.SymbolStyle.Size = 9;
			TrendLine t = g.ChartData.TrendsList.AddNewTrendLine();
			t.SeriesIndex = 0;
			t.LineStyle.Color = Color.Green;
			var f = new YFunction();
			f.CodeText = "x*x/3";
			f.LineStyle.Color = Color.Purple;
			g.ChartData.FunctionsList.Add(f);

			ChartGroup g2 = chart.ChartGroups[1];
			g2.ChartType = Chart2DTypeEnum.Bar;
			g2.Bar.ClusterWidth = 30;
			ChartDataSeries s2 = g2.ChartData.SeriesList.AddNewSeries();
			s2.Label = "second";
			s2.X.CopyDataIn(new double[] { 1, 2, 3, 4, 5 });
			s2.Y.CopyDataIn(new double[] { 3, 5, 4, 6, 2 });
			s2.LineStyle.Color = Color.Blue;

			AlarmZone z = chart.ChartArea.PlotArea.AlarmZones.AddNewZone();
			z.BackColor = Color.FromArgb(255, 200, 200);
			// The zone covers X 1 to 5 and Y 9 to 11; its pink is what the first test later
			// expects to find in more than 1000 pixels.
			z.NearExtent = 1; z.FarExtent = 5; z.LowerExtent = 9; z.UpperExtent = 11;
			z.Visible = true;
			C1.Win.C1Chart.Label l = chart.ChartLabels.LabelsCollection.AddNewLabel();
			l.Text = "peak";
			l.AttachMethod = AttachMethodEnum.DataIndex;
			l.AttachMethodData.GroupIndex = 0;
			l.AttachMethodData.SeriesIndex = 0;
			// Point 3 is the fourth point, (4, 11), the highest Y of the first series.
			l.AttachMethodData.PointIndex = 3;
			l.Offset = 8;
			l.Style.BackColor = Color.Khaki;
			l.Visible = true;
			return chart;
		}

		internal static Bitmap Draw(C1Chart chart)
		{
			// The bitmap takes the chart's own size, 500 by 400 for MakeChart.
			var bmp = new Bitmap(chart.Width, chart.Height);
			using (Graphics g = Graphics.FromImage(bmp))
				chart.Draw(g, new Rectangle(Point.Empty, bmp.Size));
			return bmp;
		}

		// The named styles stand in Hashtables, whose order follows the order the styles were made in:
		// compare the styles and their attributes sorted.
		static string Canonical(string xml)
		{
			var doc = new XmlDocument();
			doc.LoadXml(xml);
			XmlElement styles = doc.DocumentElement["StyleCollection"];
			var byName = new SortedDictionary<string, XmlElement>();
			// Every child must be an element, since any other node kind would fail the cast; a
			// repeated Name makes SortedDictionary.Add throw.
			foreach (XmlElement e in styles.ChildNodes)
			{
				// RemoveEmptyEntries drops the empty piece after a trailing ';', so "b;a;" becomes
				// "a;b".
				string[] data = e.GetAttribute("StyleData").Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries);
				Array.Sort(data);
				e.SetAttribute("StyleData", string.Join(";", data));
				byName.Add(e.GetAttribute("Name"), e);
			}
			styles.RemoveAll();
			foreach (XmlElement e in byName.Values)
				styles.AppendChild(e);
			return doc.OuterXml;
		}

		[Fact]
		public void LoadedChartSavesTheSameXmlAndDrawsTheSame()
		{
			using (C1Chart chart = MakeChart())
			using (var loaded = new C1Chart())
			{
				// The bar group's Gantt setting is set only to see it carried through the XML,
				// checked again after loading.
				chart.ChartGroups[1].Gantt.ShowSymbols = true;
				string xml = chart.SaveChartToString(true);
				Assert.Contains("<TrendLine>", xml);
				Assert.Contains("<CodeText>x*x/3</CodeText>", xml);
				// The size is set before loading so both bitmaps match; the pixel loop reads after
				// with before's bounds.
				loaded.Size = chart.Size;
				loaded.LoadChartFromString(xml);
				Assert.Equal(Canonical(xml), Canonical(loaded.SaveChartToString(true)));
				Assert.True(loaded.ChartGroups[1].Gantt.ShowSymbols);
				// a type that the file names where the member is a plain object is not made
				using (var typed = new C1Chart())
				{
					// A type attribute naming StringBuilder is added to the function element; the
					// load must still produce a YFunction.
					typed.LoadChartFromString(xml.Replace("<YFunction>", "<YFunction type=\"System.Text.StringBuilder\">"));
					Assert.IsType<YFunction>(typed.ChartGroups[0].ChartData.FunctionsList[0]);
				}

				Bitmap before = Draw(chart), after = Draw(loaded);
				for (int x = 0; x < before.Width; x++)
					for (int y = 0; y < before.Height; y++)
						Assert.Equal(before.GetPixel(x, y), after.GetPixel(x, y));
				for (int p = 0; p < 5; p++)
				{
					int px = 0, py = 0;
					Assert.True(loaded.ChartGroups[0].DataIndexToCoord(0, p, ref px, ref py));
					// Colors are compared as ARGB because Color.Red is a named color and would not
					// equal the unnamed color GetPixel returns.
					Assert.Equal(Color.Red.ToArgb(), after.GetPixel(px, py).ToArgb());
				}
				// the trend line, the function and the alarm zone are drawn from the loaded chart
				Assert.True(StyleTests.Count(after, new Rectangle(Point.Empty, after.Size), Color.Green) > 50);
				Assert.True(StyleTests.Count(after, new Rectangle(Point.Empty, after.Size), Color.Purple) > 50);
				Assert.True(StyleTests.Count(after, new Rectangle(Point.Empty, after.Size), Color.FromArgb(255, 200, 200)) > 1000);
			}
		}

		[Fact]
		public void FileAndPropBagCarryTheChart()
		{
			// GetTempFileName creates an empty file, which the finally block deletes whatever the
			// test does.
			string file = Path.GetTempFileName();
			try
			{
				using (C1Chart chart = MakeChart())
				using (var fromFile = new C1Chart())
				using (var fromBag = new C1Chart())
				{
					string xml = Canonical(chart.SaveChartToString());
					chart.SaveChartToFile(file);
					fromFile.LoadChartFromFile(file);
					Assert.Equal(xml, Canonical(fromFile.SaveChartToString()));

					// as the designer's code loads it
					Assert.Equal(chart.SaveChartToString(), chart.PropBag);
					// BeginInit and EndInit bracket the PropBag assignment the way
					// designer-generated code does.
					fromBag.BeginInit();
					fromBag.PropBag = chart.PropBag;
					fromBag.EndInit();
					Assert.Equal(xml, Canonical(fromBag.SaveChartToString()));
				}
			}
			finally
			{
				File.Delete(file);
			}
		}

		[Fact]
		public void DataFileBringsTheSeriesBack()
		{
			string file = Path.GetTempFileName();
			try
			{
				using (C1Chart chart = MakeChart())
				using (var other = new C1Chart())
				using (var bmp = new Bitmap(400, 300))
				{
					chart.ChartGroups[0].ChartData.SaveDataToFile(file);
					other.Size = bmp.Size;
					ChartData data = other.ChartGroups[0].ChartData;
					// A series of two 7s is put in first, so the count of one below shows the load
					// replaced the series instead of adding to them.
					data.SeriesList.AddNewSeries().Y.CopyDataIn(new double[] { 7, 7 });
					data.LoadDataFromFile(file);

					Assert.Equal(1, data.SeriesList.Count);
					ChartDataSeries s = data.SeriesList[0];
					Assert.Equal("first", s.Label);
					// CopyDataOut returns an object, cast here to the array type it was asked for.
					Assert.Equal(new double[] { 1, 9, 2, 11, 1.5 }, (double[])s.Y.CopyDataOut(typeof(double[])));
					Assert.Equal(1, data.TrendsList.Count);
					Assert.Equal(1, data.FunctionsList.Count);
					using (Graphics g = Graphics.FromImage(bmp))
						other.Draw(g, new Rectangle(Point.Empty, bmp.Size));
					// The target chart is 400 by 300, not 500 by 400, so points are located
					// through DataIndexToCoord on this chart's own layout rather than by fixed
					// pixels.
					for (int p = 0; p < 5; p++)
					{
						int px = 0, py = 0;
						Assert.True(other.ChartGroups[0].DataIndexToCoord(0, p, ref px, ref py));
						Assert.Equal(Color.Red.ToArgb(), bmp.GetPixel(px, py).ToArgb());
					}
				}
			}
			finally
			{
				File.Delete(file);
			}
		}
	}
}
