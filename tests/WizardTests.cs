using System;
using System.ComponentModel;
using System.Data;
using System.Windows.Forms;
using C1.Win.C1Chart.Designer;
using C1.Win.C1ChartBase;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	/// <summary>
	/// Drives the wizard, property pages and data editors as a user would, through their controls
	/// found by name.
	/// </summary>
	public class WizardTests
	{
		// Runs a modal dialog: once a form of type T that was not shown before is shown, drive gets it (from the Idle handler,
		// inside the dialog's message loop) and must close it; an exception in drive fails the test.
		internal static DialogResult RunModal<T>(Func<DialogResult> show, Action<T> drive) where T : Form
		{
			Exception error = null;
			bool driven = false;
			// Forms already visible are left alone. This includes the outer dialog when one
			// RunModal is nested inside another's drive.
			System.Collections.ArrayList before = new System.Collections.ArrayList();	// shown before: not the one
			foreach (Form f in Application.OpenForms)
				if (f.Visible)
					before.Add(f);
			EventHandler idle = null;
			// Idle fires over and over, including during drive's own nested modal loops. For that
			// reason driven is set before drive runs, so drive runs only once.
			idle = delegate
			{
				if (driven)
					return;
				foreach (Form f in Application.OpenForms)
					if (f is T && f.Visible && !before.Contains(f))
					{
						driven = true;
						try { drive((T)f); }
						catch (Exception e) { error = e; }
						// A form that drive left open is closed, so that show can return.
						if (f.Visible)
							f.Close();
						break;
					}
			};
			// a dialog left open (a drive that hangs) is closed after a while, failing the test
			bool timedOut = false;
			// A Windows Forms timer ticks on the UI thread inside the modal loop, so it can close
			// forms there. It fires after 20 seconds.
			Timer watchdog = new Timer();
			watchdog.Interval = 20000;
			watchdog.Tick += delegate
			{
				timedOut = true;
				// The loop runs backwards because Close removes the form from OpenForms, which
				// shifts the indices.
				for (int i = Application.OpenForms.Count - 1; i >= 0; i--)
					if (Application.OpenForms[i].Visible && !before.Contains(Application.OpenForms[i]))
						Application.OpenForms[i].Close();
			};
			Application.Idle += idle;
			watchdog.Start();
			DialogResult d;
			try { d = show(); }
			finally
			{
				// Both are removed even when show throws, so neither can act on a later test's
				// dialog.
				Application.Idle -= idle;
				watchdog.Dispose();
			}
			if (error != null)
				throw new Exception("driving " + typeof(T).Name + " failed", error);
			Assert.True(driven, typeof(T).Name + " not shown");
			Assert.False(timedOut, typeof(T).Name + " left open");
			return d;
		}

		// A control of an open form, by name, as the form's designer code names it.
		internal static T C<T>(Control f, string name) where T : Control
		{
			// The search goes into tab pages and panels, and exactly one control must match.
			Control[] found = f.Controls.Find(name, true);
			Assert.True(found.Length == 1, name + " not shown");
			return (T)found[0];
		}

		internal static C1Chart TwoSeriesChart()
		{
			C1Chart chart = new C1Chart();
			chart.Size = new System.Drawing.Size(300, 200);
			NewSeries(chart, new double[] { 1, 2, 3 }, new double[] { 10, 20, 30 }).Label = "A";
			NewSeries(chart, new double[] { 1, 2, 3 }, new double[] { 5, 15, 25 }).Label = "B";
			return chart;
		}

		// The wizard's three steps as a user goes through them: type gallery, chart elements, data;
		// Finish applies what was done, Cancel leaves the chart as it was.
		[Theory]
		[InlineData(true)]
		[InlineData(false)]
		public void WizardStepsReachTheChartOnlyOnFinish(bool finish)
		{
			C1Chart chart = TwoSeriesChart();
			string before = chart.SaveChartToString();
			DialogResult d = RunModal<ChartWizard2Form>(chart.ShowWizard, delegate(ChartWizard2Form f)
			{
				Button next = C<Button>(f, "btnNext"), back = C<Button>(f, "btnBack");
				Assert.False(back.Enabled);
				// The gallery's Column entry becomes Chart2DTypeEnum.Bar, as the checks after
				// Finish show.
				C<ListBox>(f, "lbChartTypes").SelectedIndex = 2;			// Column
				ListBox subTypes = C<ListBox>(f, "lbSubTypes");
				Assert.Equal(6, subTypes.Items.Count);
				subTypes.SelectedIndex = 2;									// stacked
				Assert.Equal("Bar chart, stacked", C<System.Windows.Forms.Label>(f, "lblTypeInfo").Text);
				C<TabControl>(f, "tabControl1").SelectedIndex = 1;			// the preview: the bars in A's colour
				var preview = (System.Drawing.Bitmap)C<PictureBox>(f, "pbPreview").Image;
				// More than 1000 pixels in series A's line colour show that the preview draws A's
				// bars.
				Assert.True(StyleTests.Count(preview, new System.Drawing.Rectangle(System.Drawing.Point.Empty, preview.Size), chart.ChartGroups[0].ChartData[0].LineStyle.Color) > 1000);

				next.PerformClick();										// step 2: chart elements
				C<CheckBox>(f, "cbWizHeader").Checked = true;
				C<TextBox>(f, "tbWizHeader").Text = "Sales";
				C<CheckBox>(f, "cbWizLegend").Checked = true;

				next.PerformClick();										// step 3: data
				// Step 3 is the last one, so Next is disabled.
				Assert.False(next.Enabled);
				C<Button>(f, "btnAddSeries").PerformClick();
				C<TextBox>(f, "tbSerLabel").Text = "C";
				TabControl tabs = C<TabControl>(f, "tabControl1");
				tabs.SelectedIndex = 1;										// data table
				ChartDataEditor table = C<ChartDataEditor>(f, "chartDataEditor1");
				// Column 1 holds A's Y; after Finish the chart's Y[0] must be 11.
				table.DataTable.Rows[0][1] = 11.0;							// A's first Y

				back.PerformClick();										// back to step 2: what was set is still there
				Assert.Equal("Sales", C<TextBox>(f, "tbWizHeader").Text);
				C<Button>(f, finish ? "btnOK" : "btnCancel").PerformClick();
			});

			ChartGroup g = chart.ChartGroups[0];
			if (!finish)
			{
				// After Cancel the saved chart is unchanged, so none of the three steps reached
				// the chart.
				Assert.Equal(before, chart.SaveChartToString());
				return;
			}
			Assert.Equal(DialogResult.OK, d);
			Assert.Equal(Chart2DTypeEnum.Bar, g.ChartType);
			Assert.True(g.Stacked);
			Assert.Equal("Sales", chart.Header.Text);
			Assert.True(chart.Header.Visible && chart.Legend.Visible);
			Assert.Equal(3, g.ChartData.SeriesList.Count);
			Assert.Equal("C", g.ChartData[2].Label);
			Assert.Equal(11.0, (double)g.ChartData[0].Y[0]);
		}

		/// <summary>
		/// Writes each node's Tag followed by its children in parentheses, for example
		/// "AxisX(AxisXGridLines)".
		/// </summary>
		static string Tree(TreeNodeCollection nodes)
		{
			string s = "";
			foreach (TreeNode n in nodes)
				s += n.Tag + (n.Nodes.Count > 0 ? "(" + Tree(n.Nodes) + ")" : "") + " ";
			return s.Trim();
		}

		static void Select(Form f, PropertyPageFlags page)
		{
			TreeView tree = C<TreeView>(f, "treeView1");
			foreach (TreeNode n in Flatten(tree.Nodes))
				if (n.Tag is PropertyPageFlags && (PropertyPageFlags)n.Tag == page)
				{
					tree.SelectedNode = n;
					return;
				}
			Assert.Fail(page + " not in the tree");
		}

		static System.Collections.Generic.IEnumerable<TreeNode> Flatten(TreeNodeCollection nodes)
		{
			foreach (TreeNode n in nodes)
			{
				yield return n;
				foreach (TreeNode c in Flatten(n.Nodes))
					yield return c;
			}
		}

		/// <summary>
		/// The tabs change with the node selected in the tree, so this reads the current tab set.
		/// </summary>
		static string Tabs(Form f)
		{
			string s = "";
			foreach (TabPage p in C<TabControl>(f, "tabControl1").TabPages)
				s += p.Name + " ";
			return s.Trim();
		}

		// ShowProperties(flags) shows the pages the flags name, each on its tree node; OK applies the edits.
		[Fact]
		public void PropertyPagesShowTheFlaggedPages()
		{
			C1Chart chart = TwoSeriesChart();
			PropertyPageFlags flags = PropertyPageFlags.AxisX | PropertyPageFlags.AxisXScale | PropertyPageFlags.AxisXGridLines
				| PropertyPageFlags.AppearanceHeader | PropertyPageFlags.AppearancePlotArea;
			DialogResult d = RunModal<ChartWizard2Form>(delegate { return chart.ShowProperties(flags); }, delegate(ChartWizard2Form f)
			{
				// AppearanceChartArea was not flagged, yet it shows as the parent of
				// AppearancePlotArea. AxisXScale has no node of its own; it appears as the tpScale
				// tab of AxisX.
				Assert.Equal("AxisX(AxisXGridLines) Appearance(AppearanceHeader AppearanceChartArea(AppearancePlotArea))",
					Tree(C<TreeView>(f, "treeView1").Nodes));

				Select(f, PropertyPageFlags.AxisX);
				Assert.Equal("tpAxis tpScale", Tabs(f));
				C<TextBox>(f, "tbAxTitle").Text = "Time";
				// Index 1 is tpScale.
				C<TabControl>(f, "tabControl1").SelectedIndex = 1;
				C<CheckBox>(f, "cbAxMinAuto").Checked = false;
				C<TextBox>(f, "tbAxMin").Text = "-2";

				Select(f, PropertyPageFlags.AxisXGridLines);
				Assert.Equal("tpGridLines", Tabs(f));
				C<CheckBox>(f, "cbAxXMajorGridVisible").Checked = true;

				Select(f, PropertyPageFlags.AppearanceHeader);
				C<TextBox>(f, "tbStyleText").Text = "Title";

				Select(f, PropertyPageFlags.AppearancePlotArea);
				C<CheckBox>(f, "cbPABoxed").Checked = true;
				C<Button>(f, "btnOK").PerformClick();
			});
			Assert.Equal(DialogResult.OK, d);
			Axis x = chart.ChartArea.AxisX;
			Assert.Equal("Time", x.Text);
			Assert.Equal(-2.0, x.Min);
			Assert.False(x.AutoMin);
			Assert.True(x.GridMajor.Visible);
			Assert.Equal("Title", chart.Header.Text);
			Assert.True(chart.ChartArea.PlotArea.Boxed);
		}

		// Picks an item of the drop-down menu of a designer button (line, symbol, fill, compass, border type).
		internal static void PickFromMenu(Button b, string item)
		{
			b.PerformClick();
			// PerformClick opens the menu. The menu itself is read from PickerButton's private
			// field _menu by reflection, so renaming that field breaks this helper.
			ContextMenuStrip menu = (ContextMenuStrip)typeof(PickerButton).GetField("_menu",
				System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(b);
			foreach (ToolStripItem i in menu.Items)
				if (i.Text == item)
				{
					i.PerformClick();
					menu.Close();
					return;
				}
			Assert.Fail(item + " not in the menu");
		}

		// The data pages: the data source on the binding page, then on the data page a series' field,
		// line, symbol, smoothing and label.
		[Fact]
		public void PropertyPagesEditTheSeries()
		{
			DataTable data = new DataTable("Sales");
			data.Columns.Add("A", typeof(double));
			data.Columns.Add("B", typeof(double));
			data.Rows.Add(1.0, 2.0);
			C1Chart chart = TwoSeriesChart();
			chart.DataSource = data;
			DialogResult d = RunModal<ChartWizard2Form>(chart.ShowProperties, delegate(ChartWizard2Form f)
			{
				Select(f, PropertyPageFlags.Group0DataBinding);
				ComboBox source = C<ComboBox>(f, "cboxDataSource");
				// The list offers "None" and then the table's name; index 1 is selected because
				// the chart's DataSource is set.
				Assert.Equal(new object[] { "None", "Sales" }, new System.Collections.ArrayList(source.Items).ToArray());
				Assert.Equal(1, source.SelectedIndex);

				Select(f, PropertyPageFlags.Group0Data);
				// Index 1 is series B.
				C<ListBox>(f, "lbDataSeries").SelectedIndex = 1;
				BindingEditor binding = C<BindingEditor>(f, "bindingEditor1");
				Assert.True(binding.Visible);
				((ComboBox)binding.Controls[3]).SelectedItem = "B";			// Y
				PickFromMenu(C<Button>(f, "btnLine"), "Dash");
				PickFromMenu(C<Button>(f, "btnSymbol"), "Star");
				C<CheckBox>(f, "cbLineSmoothed").Checked = true;
				C<TextBox>(f, "tbSerLabel").Text = "Bee";
				C<Button>(f, "btnOK").PerformClick();
			});
			Assert.Equal(DialogResult.OK, d);
			ChartDataSeries s = chart.ChartGroups[0].ChartData[1];
			Assert.Equal("B", s.Y.DataField);
			Assert.Equal(LinePatternEnum.Dash, s.LineStyle.Pattern);
			Assert.Equal(SymbolShapeEnum.Star, s.SymbolStyle.Shape);
			Assert.Equal(FitTypeEnum.Spline, s.FitType);
			Assert.Equal("Bee", s.Label);
			// Only the selected series is edited, so A keeps its line pattern.
			Assert.Equal(LinePatternEnum.Solid, chart.ChartGroups[0].ChartData[0].LineStyle.Pattern);
		}

		// The type, axis and appearance pages: a second group from the complex types, 3D, the Y axis'
		// scale and annotation, footer, legend, chart area and the 3D view of the plot area.
		[Fact]
		public void PropertyPagesEditTypesAxesAndAppearance()
		{
			C1Chart chart = TwoSeriesChart();
			DialogResult d = RunModal<ChartWizard2Form>(chart.ShowProperties, delegate(ChartWizard2Form f)
			{
				TreeView tree = C<TreeView>(f, "treeView1");
				// With no flags, every page is in the tree.
				Assert.Equal("GallerySimple Group0Data(Group0DataBinding Group0DataTable) AxisX(AxisXGridLines) AxisY(AxisYGridLines) "
					+ "Appearance(AppearanceHeader AppearanceFooter AppearanceLegend AppearanceChartArea(AppearancePlotArea))", Tree(tree.Nodes));
				Select(f, PropertyPageFlags.GallerySimple);
				Assert.Equal("tpType tpComplexType tpPreview", Tabs(f));
				C<TabControl>(f, "tabControl1").SelectedIndex = 1;
				// Giving group 1 a type adds its data pages and the Y2 axis pages to the tree.
				C<ComboBox>(f, "cboxChartType1").SelectedItem = "Bar";	// group 1 brings its data and Y2 pages
				Assert.Contains("Group1Data(Group1DataBinding Group1DataTable)", Tree(tree.Nodes));
				Assert.Contains("AxisY2(AxisY2GridLines)", Tree(tree.Nodes));
				C<CheckBox>(f, "cbG03D").Checked = true;

				Select(f, PropertyPageFlags.AxisY);
				Assert.Equal("tpAxis tpScale tpAxisAnno tpPreview", Tabs(f));
				C<TabControl>(f, "tabControl1").SelectedIndex = 1;
				C<CheckBox>(f, "cbAxReversed").Checked = true;
				C<TabControl>(f, "tabControl1").SelectedIndex = 2;
				C<NumericUpDown>(f, "udAxAnnoRot").Value = 45;

				Select(f, PropertyPageFlags.AppearanceFooter);
				C<TextBox>(f, "tbStyleText").Text = "Foot";
				Select(f, PropertyPageFlags.AppearanceLegend);
				C<CheckBox>(f, "cbStyleVisible").Checked = true;
				C<ComboBox>(f, "cboxStyleOrientation").SelectedItem = "Horizontal";
				Select(f, PropertyPageFlags.AppearanceChartArea);
				C<CheckBox>(f, "cbAA").Checked = true;					// "Inverted" on the chart area page
				Select(f, PropertyPageFlags.AppearancePlotArea);
				Assert.True(C<Panel>(f, "pnl3DView").Visible);
				C<NumericUpDown>(f, "udDepth").Value = 30;
				C<NumericUpDown>(f, "udElev").Value = 20;
				C<Button>(f, "btnOK").PerformClick();
			});
			Assert.Equal(DialogResult.OK, d);
			Assert.Equal(Chart2DTypeEnum.Bar, chart.ChartGroups[1].ChartType);
			Assert.True(chart.ChartGroups[0].Use3D);
			Assert.True(chart.ChartArea.AxisY.Reversed);
			Assert.Equal(45, chart.ChartArea.AxisY.AnnotationRotation);
			Assert.Equal("Foot", chart.Footer.Text);
			Assert.True(chart.Legend.Visible);
			Assert.Equal(LegendOrientationEnum.Horizontal, chart.Legend.Orientation);
			Assert.True(chart.ChartArea.Inverted);
			Assert.Equal(30, chart.ChartArea.PlotArea.View3D.Depth);
			Assert.Equal(20, chart.ChartArea.PlotArea.View3D.Elevation);
		}

		// Chart2dDataEditor, opened by Chart2dDataTypeEditor from the grid of a series (as the series
		// collection editor shows it), edits one data array or, for the series itself, all its arrays;
		// OK writes them back and tells the running wizard that the data changed.
		[Theory]
		[InlineData("Y", 0)]
		[InlineData("SeriesData", 1)]
		public void DataEditorEditsTheSeriesValues(string property, int yColumn)
		{
			C1Chart chart = TwoSeriesChart();
			ChartDataSeries s = chart.ChartGroups[0].ChartData[0];
			// A wizard is set so that the data editor's notice of a change can be read from
			// changed.
			chart.wizard = new ChartWizard();
			PropertyGrid grid;
			using (Form host = DesignerTests.GridForm(s, out grid))
			{
				DesignerTests.EditInGrid(grid, property, delegate(Form f)
				{
					Assert.IsType<C1.Win.C1Chart.DataEditor.Chart2dDataEditor>(f);
					DataTable t = (DataTable)C<DataGrid>(f, "dataGrid1").DataSource;
					Assert.Equal(yColumn + 1, t.Columns.Count);
					Assert.Equal(3, t.Rows.Count);
					t.Rows[1][yColumn] = 25.0;
					t.Rows[2][yColumn] = DBNull.Value;					// an emptied cell is a hole
					DataRow r = t.NewRow();
					// For "Y", column 0 is Y, so Y[3] becomes 4. For "SeriesData", column 0 is X
					// and Y comes from the column holding 40.
					r[0] = 4.0;
					if (yColumn > 0)
						r[yColumn] = 40.0;
					t.Rows.Add(r);
					C<Button>(f, "buttonOK").PerformClick();
				});
				Assert.Equal(4, s.Length);
				Assert.Equal(25.0, (double)s.Y[1]);
				Assert.True(s.Y.IsHole(s.Y[2]));
				Assert.Equal(yColumn > 0 ? 40.0 : 4.0, (double)s.Y[3]);
				Assert.True(chart.wizard.changed);

				// a deleted row is gone when OK writes the arrays back
				DesignerTests.EditInGrid(grid, property, delegate(Form f)
				{
					((DataTable)C<DataGrid>(f, "dataGrid1").DataSource).Rows[3].Delete();
					C<Button>(f, "buttonOK").PerformClick();
				});
				Assert.Equal(3, s.Length);
			}
		}

		// DataTypeEditor lists the data types a data array may take; the point array's type is fixed.
		[Fact]
		public void DataTypeEditorPicksTheArraysType()
		{
			C1Chart chart = TwoSeriesChart();
			ChartDataSeries s = chart.ChartGroups[0].ChartData[0];
			PropertyGrid grid;
			using (Form host = DesignerTests.GridForm(s, out grid))
			{
				GridItem point = DesignerTests.SelectGridItem(grid, "PointData.DataType");
				System.Drawing.Design.UITypeEditor ed = (System.Drawing.Design.UITypeEditor)point.PropertyDescriptor.GetEditor(typeof(System.Drawing.Design.UITypeEditor));
				Assert.IsType<DataTypeEditor>(ed);
				// The point array's type has edit style None, so no picker is offered for it.
				Assert.Equal(System.Drawing.Design.UITypeEditorEditStyle.None, ed.GetEditStyle((ITypeDescriptorContext)point));

				DesignerTests.EditInGrid(grid, "Y.DataType", delegate(Form f) { DesignerTests.PickFromList(f, "Int32"); });
			}
			Assert.Equal(typeof(int), s.Y.DataType);
			Assert.Equal(typeof(double), s.X.DataType);
		}

		// The border button of the appearance page opens BorderPickerForm; what is picked there
		// becomes the border of the style the page edits.
		[Fact]
		public void BorderPickerSetsTheStylesBorder()
		{
			C1Chart chart = TwoSeriesChart();
			RunModal<ChartWizard2Form>(delegate { return chart.ShowProperties(PropertyPageFlags.AppearanceHeader); }, delegate(ChartWizard2Form f)
			{
				Select(f, PropertyPageFlags.AppearanceHeader);
				Button border = C<Button>(f, "btnStyleBorder");
				// The inner show only clicks the button, which opens the picker modally; its
				// return value is not used.
				RunModal<BorderPickerForm>(delegate { border.PerformClick(); return DialogResult.None; }, delegate(BorderPickerForm p)
				{
					PickFromMenu(C<Button>(p, "btnType"), "Solid");
					C<NumericUpDown>(p, "udThickness").Value = 3;
					C<CheckBox>(p, "cbRounding").Checked = true;
					C<NumericUpDown>(p, "udR0").Value = 6;
					C<Button>(p, "btnSample").PerformClick();				// the sample closes the picker
				});
				Assert.Equal("Border: Solid", border.Text);
				C<Button>(f, "btnOK").PerformClick();
			});
			Border b = chart.Header.Style.Border;
			Assert.Equal(BorderStyleEnum.Solid, b.BorderStyle);
			Assert.Equal(3, b.Thickness);
			// Only udR0 was set, yet both of these corners take 6.
			Assert.Equal(6, b.Rounding.LeftTop);
			Assert.Equal(6, b.Rounding.RightBottom);
		}

		static ChartDataSeries NewSeries(C1Chart chart, double[] x, double[] y)
		{
			ChartDataSeries s = chart.ChartGroups[0].ChartData.SeriesList.AddNewSeries();
			s.X.CopyDataIn(x);
			s.Y.CopyDataIn(y);
			return s;
		}

		/// <summary>
		/// Edits made in ChartDataEditor's table reach each series through ApplyChanges, and only
		/// for the series whose cells changed.
		/// </summary>
		[Fact]
		public void DataTableEditsGoBackIntoTheSeries()
		{
			C1Chart chart = new C1Chart();
			// The list is cleared so that a and b are the only series in the table.
			chart.ChartGroups[0].ChartData.SeriesList.Clear();
			ChartDataSeries a = NewSeries(chart, new double[] { 1, 2, 3 }, new double[] { 10, 20, 30 });
			ChartDataSeries b = NewSeries(chart, new double[] { 1 }, new double[] { 5 });
			using (Form host = new Form())
			{
				ChartDataEditor ed = new ChartDataEditor();
				host.Controls.Add(ed);
				ed.Chart = chart;
				Assert.Equal(4, ed.DataTable.Columns.Count);
				// There are three rows, as many as a has points.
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

		/// <summary>
		/// ApplyChanges without table edits must not write back the values loaded earlier, 10 and
		/// 20.
		/// </summary>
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

		/// <summary>
		/// Each pick in BindingEditor's Y list sets the series' DataField and raises
		/// DataBindingChanged once.
		/// </summary>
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
				// "(none)" clears the field to an empty string; the two picks raise the event
				// twice.
				y.SelectedIndex = 0;
				Assert.Equal("", s.Y.DataField);
				Assert.Equal(2, raised);
			}
		}

		// ShowWizard/ShowProperties(DesignerDialogEnum): one version opens the form directly, the other
		// through the first-version launcher, which is the chart's wizard while the form is open.
		[Theory]
		[InlineData(true, DesignerDialogEnum.V1, true)]
		[InlineData(true, DesignerDialogEnum.V2, false)]
		[InlineData(false, DesignerDialogEnum.V1, true)]
		[InlineData(false, DesignerDialogEnum.V2, false)]
		public void DialogVersionsTakeTheirBranches(bool wizard, DesignerDialogEnum version, bool throughLauncher)
		{
			C1Chart chart = TwoSeriesChart();
			string title = null;
			bool launcher = false;
			RunModal<ChartWizard2Form>(delegate { return wizard ? chart.ShowWizard(version) : chart.ShowProperties(version); },
				delegate(ChartWizard2Form f)
				{
					title = f.Text;
					// The chart's wizard is read while the form is open, because it is null again
					// after show returns.
					launcher = chart.wizard != null;
					C<Button>(f, "btnCancel").PerformClick();
				});
			Assert.Equal(wizard ? "Chart Wizard" : "Chart Properties", title);
			Assert.Equal(throughLauncher, launcher);
			Assert.Null(chart.wizard);
		}

		/// <summary>
		/// RunPropPages makes the wizard the chart's wizard, with its preview image, while the form
		/// is open, and clears both afterwards.
		/// </summary>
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
				// Setting changed stands for an edit made by the data editors. It is why closing
				// without OK still returns OK.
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
