using System;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1Chart.Designer;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class WizardTests
	{
		static ChartDataSeries NewSeries(C1Chart chart, double[] x, double[] y)
		{
			ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
			s.X.CopyDataIn(x);
			s.Y.CopyDataIn(y);
			return s;
		}

		[Fact]
		public void DataTableEditsGoBackIntoTheSeries()
		{
			C1Chart chart = new C1Chart();
			chart.ChartGroups[0].ChartData.SeriesList.Clear();
			ChartDataSeries a = NewSeries(chart, new double[] { 1, 2, 3 }, new double[] { 10, 20, 30 });
			ChartDataSeries b = NewSeries(chart, new double[] { 1 }, new double[] { 5 });
			using (Form host = new Form())
			{
				ChartDataEditor ed = new ChartDataEditor();
				host.Controls.Add(ed);
				ed.Chart = chart;
				Assert.Equal(4, ed.DataTable.Columns.Count);
				Assert.Equal(3, ed.DataTable.Rows.Count);

				ed.DataTable.Rows[1][1] = DBNull.Value;		// a's Y at point 1: a hole
				DataRow r = ed.DataTable.NewRow();
				r[0] = 4.0; r[1] = 40.0;						// a gets a fourth point, b stays at one
				ed.DataTable.Rows.Add(r);
				ed.ApplyChanges();
			}
			Assert.Equal(4, a.Length);
			Assert.True(a.Y.IsHole(a.Y[1]));
			Assert.Equal(40.0, (double)a.Y[3]);
			Assert.Equal(1, b.Length);
		}

		[Fact]
		public void UneditedDataTableLeavesTheSeriesAlone()
		{
			C1Chart chart = new C1Chart();
			chart.ChartGroups[0].ChartData.SeriesList.Clear();
			ChartDataSeries a = NewSeries(chart, new double[] { 1, 2 }, new double[] { 10, 20 });
			using (Form host = new Form())
			{
				ChartDataEditor ed = new ChartDataEditor();
				host.Controls.Add(ed);
				ed.Chart = chart;
				a.Y.CopyDataIn(new double[] { 7, 8 });	// changed elsewhere (binding) after the table was loaded
				ed.ApplyChanges();
			}
			Assert.Equal(7.0, (double)a.Y[0]);
		}

		[Fact]
		public void BindingEditorBindsTheChosenField()
		{
			DataTable data = new DataTable();
			data.Columns.Add("A", typeof(double));
			data.Columns.Add("B", typeof(double));
			C1Chart chart = new C1Chart();
			chart.DataSource = data;
			ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
			using (Form host = new Form())
			{
				BindingEditor be = new BindingEditor();
				host.Controls.Add(be);
				int raised = 0;
				be.DataBindingChanged += delegate { raised++; };
				be.Chart = chart;
				be.Group = chart.ChartGroups[0];
				be.DataSeries = s;
				ComboBox y = (ComboBox)be.Controls[3];		// label and list of X, then of Y
				Assert.Equal(new object[] { "(none)", "A", "B" }, new System.Collections.ArrayList(y.Items).ToArray());
				y.SelectedItem = "B";
				Assert.Equal("B", s.Y.DataField);
				y.SelectedIndex = 0;
				Assert.Equal("", s.Y.DataField);
				Assert.Equal(2, raised);
			}
		}

		[Fact]
		public void ChartShowsTheWizardPreviewWhileItRuns()
		{
			C1Chart chart = new C1Chart();
			ChartWizard wizard = new ChartWizard();
			bool previewShown = false;
			Timer t = new Timer();
			t.Interval = 200;
			t.Tick += delegate
			{
				t.Stop();
				previewShown = chart.wizard == wizard && wizard.m_img != null;
				wizard.changed = true;		// as the data editors do
				foreach (Form f in Application.OpenForms)
					if (f is ChartWizard2Form) { f.Close(); break; }
			};
			t.Start();
			DialogResult d = wizard.RunPropPages(chart);
			Assert.True(previewShown);
			Assert.Null(chart.wizard);
			Assert.Null(wizard.m_img);
			Assert.Equal(DialogResult.OK, d);	// cancelled, but the chart's data was edited
		}
	}
}
