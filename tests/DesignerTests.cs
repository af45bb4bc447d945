using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Data;
using System.Drawing;
using System.Drawing.Design;
using System.Reflection;
using System.Windows.Forms;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	/// <summary>
	/// These tests drive a real PropertyGrid on a shown form, and the designer verbs on a chart
	/// sited on a design surface, the way a user reaches the editors.
	/// </summary>
	public class DesignerTests
	{
		// The grid item of a property path ("ChartArea.AxisX.Compass") below the selected object,
		// expanded and selected in the grid.
		internal static GridItem SelectGridItem(PropertyGrid grid, string path)
		{
			// The path is resolved from the root, whichever entry was selected before.
			GridItem item = grid.SelectedGridItem;
			while (item.Parent != null)
				item = item.Parent;
			foreach (string name in path.Split('.'))
			{
				// Each step is expanded before its children are searched. The last entry of the
				// path is not expanded.
				item.Expanded = true;
				item = FindChild(item, name);
				Assert.True(item != null, path + ": no " + name);
			}
			// Selecting the entry makes the editor button that ClickEditorButton looks for belong
			// to this property.
			grid.SelectedGridItem = item;
			return item;
		}

		/// <summary>
		/// Searches only the direct children of parent, but descends into category rows so that a
		/// categorized grid finds the same properties. Returns null when no label matches.
		/// </summary>
		static GridItem FindChild(GridItem parent, string label)
		{
			foreach (GridItem c in parent.GridItems)
			{
				if (c.GridItemType == GridItemType.Category)
				{
					GridItem r = FindChild(c, label);
					if (r != null)
						return r;
				}
				else if (c.Label == label)
					return c;
			}
			return null;
		}

		// Clicks the button the grid shows beside the selected value (drop-down arrow or "...").
		internal static void ClickEditorButton(PropertyGrid grid)
		{
			// The first visible button whose parent is the grid's value text box is taken. It is
			// matched by the type name, because that type is not public.
			foreach (Control c in AllControls(grid))
				if (c is Button && c.Visible && c.Parent.GetType().Name == "PropertyGridTextBox")
				{
					((Button)c).PerformClick();
					return;
				}
			Assert.Fail("no editor button beside " + grid.SelectedGridItem.Label);
		}

		/// <summary>
		/// Walks the tree lazily, depth first, yielding each control before its children. The root
		/// control itself is not yielded.
		/// </summary>
		internal static System.Collections.Generic.IEnumerable<Control> AllControls(Control c)
		{
			foreach (Control x in c.Controls)
			{
				yield return x;
				foreach (Control y in AllControls(x))
					yield return y;
			}
		}

		// Opens the editor of a grid property: drive gets the form the editor shows (the drop-down
		// of a list editor, the dialog of a modal one).
		internal static void EditInGrid(PropertyGrid grid, string path, Action<Form> drive)
		{
			SelectGridItem(grid, path);
			WizardTests.RunModal<Form>(delegate
			{
				ClickEditorButton(grid);
				return DialogResult.None;
			}, drive);
		}

		// Picks an item of a drop-down list editor as a user clicks it.
		internal static void PickFromList(Form dropDown, string item)
		{
			// Only the first ListBox in the drop-down is used.
			foreach (Control c in AllControls(dropDown))
			{
				ListBox lb = c as ListBox;
				if (lb == null)
					continue;
				// IndexOf gives -1 for a missing item, which clears the selection so that the
				// assert below fails with the item's name.
				lb.SelectedIndex = lb.Items.IndexOf(item);
				Assert.True(lb.SelectedIndex >= 0, item + " not listed");
				// a click on the item: the grid's own lists take the choice on MouseUp, the editors' on Click
				System.Drawing.Rectangle r = lb.GetItemRectangle(lb.SelectedIndex);
				// The point lies 2 pixels inside the item's rectangle, so a hit test falls on the
				// item.
				MouseEventArgs m = new MouseEventArgs(MouseButtons.Left, 1, r.X + 2, r.Y + 2, 0);
				// Raised in the order of a real click. Raise skips a control that is already
				// disposed, so a list that closes on MouseUp does not get the Click.
				Raise(lb, "OnMouseDown", m);
				Raise(lb, "OnMouseUp", m);
				Raise(lb, "OnClick", m);
				return;
			}
			Assert.Fail("no list in the drop-down");
		}

		/// <summary>
		/// Mnemonic ampersands are removed, so "&amp;Add" matches "Add". The first matching button
		/// wins.
		/// </summary>
		static Button ButtonOf(Form f, string text)
		{
			foreach (Control c in AllControls(f))
				if (c is Button && c.Text.Replace("&", "") == text)
					return (Button)c;
			Assert.Fail("no " + text + " button");
			return null;
		}

		// In a PropertyGrid showing the chart, the collection editors add items to the chart's collections.
		[Theory]
		[InlineData("ChartGroups.Group0.ChartData.SeriesList")]
		[InlineData("ChartGroups.Group0.ChartData.TrendsList")]
		[InlineData("ChartGroups.Group0.ChartData.FunctionsList")]
		[InlineData("ChartGroups.Group0.ChartData.PointStylesList")]
		[InlineData("ChartArea.PlotArea.AlarmZones")]
		[InlineData("ChartArea.AxisX.ValueLabels")]
		[InlineData("ChartLabels.LabelsCollection")]
		public void CollectionEditorsAddToTheChart(string path)
		{
			C1Chart chart = WizardTests.TwoSeriesChart();
			PropertyGrid grid;
			using (Form host = GridForm(chart, out grid))
			{
				// The collection is read before editing, to check below that the editor added to
				// this very instance.
				System.Collections.ICollection items = (System.Collections.ICollection)SelectGridItem(grid, path).Value;
				int count = items.Count;
				EditInGrid(grid, path, delegate(Form f)
				{
					ButtonOf(f, "Add").PerformClick();
					ButtonOf(f, "OK").PerformClick();
				});
				Assert.Equal(count + 1, items.Count);
				// The property still holds the same collection, so the editor did not replace it
				// with a new one.
				Assert.Same(items, SelectGridItem(grid, path).Value);
			}
		}

		/// <summary>
		/// Returns the items of the first ListBox, or null when there is none. CopyTo into a string
		/// array needs every item to be a string.
		/// </summary>
		static string[] ListOf(Form dropDown)
		{
			foreach (Control c in AllControls(dropDown))
				if (c is ListBox)
				{
					string[] items = new string[((ListBox)c).Items.Count];
					((ListBox)c).Items.CopyTo(items, 0);
					return items;
				}
			return null;
		}

		// AxisCompassEditor offers the placements an axis can take: across its direction for X,
		// any side for Y; the pick places the axis.
		[Theory]
		[InlineData(false, "AxisX", "North South", "North")]
		[InlineData(true, "AxisX", "East West", "West")]
		[InlineData(false, "AxisY", "North South East West", "East")]
		public void AxisCompassEditorPlacesTheAxis(bool inverted, string axis, string offered, string pick)
		{
			C1Chart chart = WizardTests.TwoSeriesChart();
			chart.ChartArea.Inverted = inverted;
			PropertyGrid grid;
			string[] listed = null;
			using (Form host = GridForm(chart, out grid))
				EditInGrid(grid, "ChartArea." + axis + ".Compass", delegate(Form f)
				{
					listed = ListOf(f);
					PickFromList(f, pick);
				});
			// The join also checks the order in which the placements are offered.
			Assert.Equal(offered, string.Join(" ", listed));
			Axis a = axis == "AxisX" ? chart.ChartArea.AxisX : chart.ChartArea.AxisY;
			Assert.Equal(pick, a.Compass.ToString());
		}

		// The read-only collection editors of the axes and the chart groups list the chart's own
		// members, which are edited in place: the collection itself is left as it is.
		[Theory]
		[InlineData("ChartArea.Axes", 3, 2, "Visible", "True")]
		[InlineData("ChartGroups.ChartGroupsCollection", 2, 1, "ChartType", "Bar")]
		public void ReadOnlyCollectionEditorsEditTheMembers(string path, int count, int member, string property, string value)
		{
			C1Chart chart = WizardTests.TwoSeriesChart();
			PropertyGrid grid;
			using (Form host = GridForm(chart, out grid))
				EditInGrid(grid, path, delegate(Form f)
				{
					ListBox members = null;
					PropertyGrid inner = null;
					foreach (Control c in AllControls(f))
					{
						// The first ListBox is the member list. The inner grid shows the selected
						// member.
						if (c is ListBox && members == null)
							members = (ListBox)c;
						if (c is PropertyGrid)
							inner = (PropertyGrid)c;
					}
					Assert.Equal(count, members.Items.Count);
					// Clearing first leaves the chosen member as the only one selected.
					members.ClearSelected();
					members.SelectedIndex = member;
					// The path is relative to the inner grid's selected member. The drop-down it
					// opens is closed before OK is pressed.
					EditInGrid(inner, property, delegate(Form d) { PickFromList(d, value); });
					ButtonOf(f, "OK").PerformClick();
				});
			// Member 2 of the axes is AxisY2, and member 1 of the groups is ChartGroups[1], as the
			// asserts show.
			if (path == "ChartArea.Axes")
				Assert.True(chart.ChartArea.AxisY2.Visible);
			else
				Assert.Equal(Chart2DTypeEnum.Bar, chart.ChartGroups[1].ChartType);
			// Both collections keep their sizes: the editors add and remove nothing.
			Assert.Equal(2, chart.ChartGroups.ChartGroupsCollection.Count);
			Assert.Equal(3, chart.ChartArea.Axes.Count);
		}

		// GradientStyleEditor and HatchStyleEditor: the style is picked in the grid, and the editor paints
		// the grid's swatch of it in the style's two colours.
		[Theory]
		[InlineData("GradientStyle", "Horizontal")]
		[InlineData("HatchStyle", "Cross")]
		public void FillEditorsPickAndPaintTheFill(string property, string pick)
		{
			C1Chart chart = WizardTests.TwoSeriesChart();
			// Two distinct colours let the swatch show which colour was painted where.
			chart.ChartArea.PlotArea.BackColor = Color.Red;
			chart.ChartArea.PlotArea.BackColor2 = Color.Blue;
			PropertyGrid grid;
			using (Form host = GridForm(chart, out grid))
			{
				string path = "ChartArea.PlotArea." + property;
				EditInGrid(grid, path, delegate(Form f) { PickFromList(f, pick); });
				// The cast to object gives the conditional a common type over the two enum types.
				object value = property == "GradientStyle" ? (object)chart.ChartArea.PlotArea.GradientStyle : chart.ChartArea.PlotArea.HatchStyle;
				Assert.Equal(pick, value.ToString());

				GridItem item = SelectGridItem(grid, path);
				UITypeEditor ed = (UITypeEditor)item.PropertyDescriptor.GetEditor(typeof(UITypeEditor));
				// The grid item serves as the ITypeDescriptorContext the editor receives.
				Assert.True(ed.GetPaintValueSupported((ITypeDescriptorContext)item));
				using (Bitmap bmp = new Bitmap(20, 20))
				{
					using (Graphics g = Graphics.FromImage(bmp))
					{
						// A white background keeps the painted colours apart from unpainted
						// pixels.
						g.Clear(Color.White);
						ed.PaintValue(new PaintValueEventArgs((ITypeDescriptorContext)item, item.Value, g, new Rectangle(0, 0, 20, 20)));
					}
					if (property == "GradientStyle")
					{
						// For Horizontal, the first and last columns of the middle row must be
						// near red and near blue.
						Color left = bmp.GetPixel(0, 10), right = bmp.GetPixel(19, 10);
						Assert.True(left.R > 200 && left.B < 50 && right.B > 200 && right.R < 50, left + " " + right);
					}
					else
					{
						// For a hatch, row 5 must hold both exact colours somewhere across the
						// swatch.
						bool red = false, blue = false;
						for (int x = 0; x < 20; x++)
						{
							Color c = bmp.GetPixel(x, 5);
							red |= c.ToArgb() == Color.Red.ToArgb();
							blue |= c.ToArgb() == Color.Blue.ToArgb();
						}
						Assert.True(red && blue);
					}
				}
			}
		}

		// C1DataMemberFieldEditor lists the fields of the chart's DataSource for a data array's DataField;
		// the field picked binds the array.
		[Fact]
		public void DataMemberFieldEditorBindsAField()
		{
			DataTable data = new DataTable();
			data.Columns.Add("A", typeof(double));
			data.Columns.Add("B", typeof(double));
			// Column B holds 7 and 8, so the bound array reads 8 at index 1.
			data.Rows.Add(1.0, 7.0);
			data.Rows.Add(2.0, 8.0);
			C1Chart chart = WizardTests.TwoSeriesChart();
			ChartDataSeries s = chart.ChartGroups[0].ChartData[0];
			PropertyGrid grid;
			string[] listed = null;
			// The grid shows the series, not the chart. The editor still lists the fields of the
			// chart's DataSource.
			using (Form host = GridForm(s, out grid))
			{
				host.Controls.Add(chart);
				chart.DataSource = data;
				EditInGrid(grid, "Y.DataField", delegate(Form f)
				{
					listed = ListOf(f);
					PickFromList(f, "B");
				});
				// The fields are listed in column order.
				Assert.Equal(new string[] { "A", "B" }, listed);
				Assert.Equal("B", s.Y.DataField);
				// The length of the array follows the row count of the table.
				Assert.Equal(2, s.Y.Length);
				Assert.Equal(8.0, (double)s.Y[1]);
			}
		}

		// The type converters: the chart's parts expand in the grid, where their properties are edited,
		// and a chart group shows only the properties of its own chart type, which follow a change of the
		// type. (Mono's grid does not rebuild the entries that RefreshProperties names: Refresh does.)
		[Fact]
		public void TypeConvertersExpandTheChartsParts()
		{
			C1Chart chart = WizardTests.TwoSeriesChart();
			// A Bar group starts with a Bar entry and no Pie entry, so the change of type below
			// shows up in the grid.
			chart.ChartGroups[0].ChartType = Chart2DTypeEnum.Bar;
			PropertyGrid grid;
			using (Form host = GridForm(chart, out grid))
			{
				// A bool is edited through the drop-down list of its values.
				EditInGrid(grid, "ChartArea.AxisY.GridMajor.Visible", delegate(Form f) { PickFromList(f, "True"); });
				Assert.True(chart.ChartArea.AxisY.GridMajor.Visible);

				Assert.NotNull(FindChild(SelectGridItem(grid, "ChartGroups.Group0"), "Bar"));
				Assert.Null(FindChild(SelectGridItem(grid, "ChartGroups.Group0"), "Pie"));
				Assert.Null(FindChild(SelectGridItem(grid, "ChartGroups.Group0"), "Is100Percent"));
				EditInGrid(grid, "ChartGroups.Group0.ChartType", delegate(Form f) { PickFromList(f, "Pie"); });
				Assert.Equal(Chart2DTypeEnum.Pie, chart.ChartGroups[0].ChartType);
				grid.Refresh();
				Assert.NotNull(FindChild(SelectGridItem(grid, "ChartGroups.Group0"), "Pie"));
				Assert.Null(FindChild(SelectGridItem(grid, "ChartGroups.Group0"), "Bar"));
			}
		}

		// The chart sited on a DesignSurface as Visual Studio sites it, with its designer's verbs and a
		// count of the component-changed notices.
		sealed class Sited : IDisposable
		{
			// System.ComponentModel.Design.DesignSurface (System.Design, which the test project does not reference)
			public IServiceProvider Surface = (IServiceProvider)Activator.CreateInstance(Type.GetType(
				"System.ComponentModel.Design.DesignSurface, System.Design, Version=4.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", true));
			public C1Chart Chart;
			public int Changes;

			public Sited()
			{
				// The root component is a Form, so casting RootComponent to Form holds.
				Surface.GetType().GetMethod("BeginLoad", new Type[] { typeof(Type) }).Invoke(Surface, new object[] { typeof(Form) });
				IDesignerHost host = (IDesignerHost)Surface.GetService(typeof(IDesignerHost));
				// CreateComponent sites the chart on the host, so GetDesigner finds its designer.
				Chart = (C1Chart)host.CreateComponent(typeof(C1Chart));
				((Form)host.RootComponent).Controls.Add(Chart);
				((IComponentChangeService)Surface.GetService(typeof(IComponentChangeService))).ComponentChanged +=
					delegate(object sender, ComponentChangedEventArgs e) { if (e.Component == Chart) Changes++; };
			}

			public DesignerVerbCollection Verbs
			{
				get { return ((IDesignerHost)Surface.GetService(typeof(IDesignerHost))).GetDesigner(Chart).Verbs; }
			}

			// Invokes a verb whose dialog drive handles.
			public void Run<T>(string verb, Action<T> drive) where T : Form
			{
				// Matched by prefix, because a verb's text can run on past the name given, as
				// "About " does. The first match is used.
				foreach (DesignerVerb v in Verbs)
					if (v.Text.StartsWith(verb))
					{
						WizardTests.RunModal<T>(delegate { v.Invoke(); return DialogResult.None; }, drive);
						return;
					}
				Assert.Fail(verb + " not offered");
			}

			/// <summary>
			/// Disposing the surface also tears down its host and the chart.
			/// </summary>
			public void Dispose()
			{
				((IDisposable)Surface).Dispose();
			}
		}

		static void Answer(Form messageBox, string button)
		{
			ButtonOf(messageBox, button).PerformClick();
		}

		// The verbs of ChartDesigner; About goes through the licensing stand-in, an evaluation message.
		[Fact]
		public void DesignerOffersItsVerbsAndAnEvaluationAbout()
		{
			using (Sited s = new Sited())
			{
				string verbs = "";
				foreach (DesignerVerb v in s.Verbs)
					verbs += v.Text.Trim() + "|";
				Assert.StartsWith("About ", verbs);
				Assert.EndsWith("...|Chart Wizard...|Load Chart...|Save Chart...|Chart Properties...|Reset Chart...|Reset To Default Chart...|", verbs);
				string text = null;
				s.Run<Form>("About", delegate(Form box)
				{
					// Mono's message box paints its text, which it keeps in msgbox_text
					text = (string)box.GetType().GetField("msgbox_text", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(box);
					Answer(box, "OK");
				});
				Assert.Contains("evaluation", text);
			}
		}

		// The wizard and the property pages run on the sited chart; what OK applies raises the
		// component-changed notice, a cancelled dialog raises none.
		[Theory]
		[InlineData("Chart Wizard", true)]
		[InlineData("Chart Properties", true)]
		[InlineData("Chart Wizard", false)]
		public void DialogVerbsNotifyTheDesignerOfTheirChanges(string verb, bool ok)
		{
			using (Sited s = new Sited())
			{
				int before = s.Changes;
				s.Run<C1.Win.C1Chart.Designer.ChartWizard2Form>(verb, delegate(C1.Win.C1Chart.Designer.ChartWizard2Form f)
				{
					// The first node of the tree is selected before the type lists are set.
					if (verb == "Chart Properties")
						WizardTests.C<TreeView>(f, "treeView1").SelectedNode = WizardTests.C<TreeView>(f, "treeView1").Nodes[0];
					WizardTests.C<ListBox>(f, "lbChartTypes").SelectedIndex = 5;		// Pie
					WizardTests.C<ListBox>(f, "lbSubTypes").SelectedIndex = 0;
					WizardTests.C<Button>(f, ok ? "btnOK" : "btnCancel").PerformClick();
				});
				// XYPlot is the chart's type before the dialog, which a cancel leaves in place.
				Assert.Equal(ok ? Chart2DTypeEnum.Pie : Chart2DTypeEnum.XYPlot, s.Chart.ChartGroups[0].ChartType);
				Assert.Equal(ok, s.Changes > before);
			}
		}

		// Save and Load go through the file dialogs: the saved chart comes back, and the load notifies.
		[Fact]
		public void SaveAndLoadVerbsGoThroughAFile()
		{
			// A unique name keeps runs from colliding. The finally block removes the file even
			// when an assert fails.
			string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dialogs-" + Guid.NewGuid().ToString("N") + ".chart2dxml");
			try
			{
				using (Sited s = new Sited())
				{
					// The header marks the saved state, so that the load can be told apart from
					// the later change.
					s.Chart.Header.Text = "Saved";
					s.Run<Form>("Save Chart", delegate(Form d) { ChooseFile(d, file, "Save"); });
					Assert.True(System.IO.File.Exists(file));

					s.Chart.Header.Text = "Changed";
					int before = s.Changes;
					s.Run<Form>("Load Chart", delegate(Form d) { ChooseFile(d, file, "Open"); });
					Assert.Equal("Saved", s.Chart.Header.Text);
					Assert.True(s.Changes > before);
				}
			}
			finally
			{
				System.IO.File.Delete(file);
			}
		}

		// Types the file name in a file dialog and confirms it.
		static void ChooseFile(Form dialog, string file, string button)
		{
			// The file name box is taken as the first control of exactly ComboBox type with the
			// DropDown style. The exact type check excludes derived combos.
			foreach (Control c in AllControls(dialog))
				if (c is ComboBox && c.GetType() == typeof(ComboBox) && ((ComboBox)c).DropDownStyle == ComboBoxStyle.DropDown)
				{
					c.Text = file;
					ButtonOf(dialog, button).PerformClick();
					return;
				}
			Assert.Fail("no file name box");
		}

		// Reset and Reset To Default ask first; Yes resets the chart (to the sample data for the second)
		// and notifies, No leaves it.
		[Theory]
		[InlineData("Reset Chart", "Yes", 0)]
		[InlineData("Reset To Default Chart", "Yes", -1)]
		[InlineData("Reset Chart", "No", 1)]
		public void ResetVerbsAskThenReset(string verb, string answer, int series)
		{
			using (Sited s = new Sited())
			{
				ChartDataSeriesCollection list = s.Chart.ChartGroups[0].ChartData.SeriesList;
				// A single series gives each outcome a distinct count: 0 after Reset, 1 after No,
				// and more than 1 after the default chart's sample data.
				list.Clear();
				list.AddNewSeries();
				s.Chart.Header.Text = "Before";
				int before = s.Changes;
				s.Run<Form>(verb, delegate(Form box) { Answer(box, answer); });
				list = s.Chart.ChartGroups[0].ChartData.SeriesList;
				if (series < 0)
					Assert.True(list.Count > 1);			// the sample series
				else
					Assert.Equal(series, list.Count);
				Assert.Equal(answer == "Yes", s.Chart.Header.Text != "Before");
				Assert.Equal(answer == "Yes", s.Changes > before);
			}
		}

		/// <summary>
		/// Calls a protected On... handler of Control through reflection. A disposed control is
		/// skipped.
		/// </summary>
		static void Raise(Control c, string method, EventArgs e)
		{
			if (!c.IsDisposed)
				typeof(Control).GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(c, new object[] { e });
		}

		/// <summary>
		/// The form is shown before the object is selected. The caller owns the returned form and
		/// disposes it.
		/// </summary>
		internal static Form GridForm(object selected, out PropertyGrid grid)
		{
			Form f = new Form();
			f.Size = new System.Drawing.Size(500, 600);
			grid = new PropertyGrid();
			grid.Dock = DockStyle.Fill;
			f.Controls.Add(grid);
			f.Show();
			grid.SelectedObject = selected;
			return f;
		}
	}
}
