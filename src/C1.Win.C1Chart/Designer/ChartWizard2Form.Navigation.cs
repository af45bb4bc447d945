/*
 * Implements a chart property editor that also runs as a three-step wizard, working on the chart
 * `m_chart` and copying its state to `m_originalChart` only when OK is pressed. A tree on the left
 * chooses which pages `tabControl1` shows. `BeforeSelect` commits the pages being left through
 * `CommitChanges`, and `AfterSelect` builds a new array of pages and swaps it in. `UpdateImage`
 * renders `m_chart` into the preview picture boxes, with text optionally hidden for that render
 * only. In wizard mode `InitWizard` replaces the tree with three step nodes, and `AfterSelect`
 * picks pages by node index instead of by the `PropertyPageFlags` tag.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.ComponentModel;
using C1.Win.C1Chart;
using C1.Util.Localization;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
		#region code

		#region "wizard" page

		/// <summary>
		/// Saves the header, footer and legend visibility and each axis's tick labels and title
		/// text, blanks them when Hide Text is checked, renders, then restores them. Hidden text
		/// therefore affects only the preview images and never the edited chart. The restore block
		/// reads `cbHideText.Checked` again, so it relies on the box not changing during the
		/// render.
		/// </summary>
		private void UpdateImage()
		{
			bool headerVisible = m_chart.Header.Visible;
			bool footerVisible = m_chart.Footer.Visible;
			bool legendVisible = m_chart.Legend.Visible;
			TickLabelsEnum axisXTickLabelsEnum = m_chart.ChartArea.AxisX.TickLabels;
			TickLabelsEnum axisYTickLabelsEnum = m_chart.ChartArea.AxisY.TickLabels;
			TickLabelsEnum axisY2TickLabelsEnum = m_chart.ChartArea.AxisY2.TickLabels;
			string axisXText = m_chart.ChartArea.AxisX.Text;
			string axisYText = m_chart.ChartArea.AxisY.Text;
			string axisY2Text = m_chart.ChartArea.AxisY2.Text;

			if(cbHideText.Checked)
			{
				m_chart.Header.Visible = false;
				m_chart.Footer.Visible = false;
				m_chart.Legend.Visible = false;
				m_chart.ChartArea.AxisX.TickLabels = TickLabelsEnum.None;
				m_chart.ChartArea.AxisY.TickLabels = TickLabelsEnum.None;
				m_chart.ChartArea.AxisY2.TickLabels = TickLabelsEnum.None;
				m_chart.ChartArea.AxisX.Text = "";
				m_chart.ChartArea.AxisY.Text = "";
				m_chart.ChartArea.AxisY2.Text = "";
			}

			// Images are detached from every picture box before the old bitmaps are disposed, so
			// no box is left painting a disposed image.
			pbPreview.Image = null;
			pbSmallPreview.Image = null;
			pbComplexTypes.Image = null;
			pbView3D.Image = null;
			if(m_img != null)
				m_img.Dispose();
			// `m_imgAA` can be the same object as `m_img` when the chart already uses
			// anti-aliasing (see below).
			if(m_imgAA != null)
				m_imgAA.Dispose();

			m_img = m_chart.GetImage();
			pbPreview.Image = m_img;
			// When the original chart has a wizard attached, it is handed the new image and
			// invalidated so it repaints with the preview.
			if(m_originalChart.wizard != null)
			{
				// the chart shows the preview while its wizard runs
				m_originalChart.wizard.m_img = m_img;
				m_originalChart.Invalidate();
			}

			// generate a high quality image for small PictureBox and list
			// or use existing high quality image
			if(m_chart.UseAntiAlias)
			{
				m_imgAA = m_img;
			}
			else
			{
				// Anti-aliasing is switched on only long enough to render a second, smoother image
				// for the small boxes, then switched back off so the chart's own setting is
				// unchanged.
				m_chart.UseAntiAlias = true;
				m_imgAA = m_chart.GetImage();
				m_chart.UseAntiAlias = false;
			}

			// The small preview gets a 3D border only when the chart draws no border itself, so
			// the image always has a visible frame.
			if (m_chart.Style.Border.BorderStyle == BorderStyleEnum.None)
			{
				pbSmallPreview.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			}
			else
			{
				pbSmallPreview.BorderStyle = System.Windows.Forms.BorderStyle.None;
			}
			pbSmallPreview.Image = m_imgAA;

			// The complex-types box gets its border and image only while its tab is selected.
			if(tabControl1.SelectedTab == tpComplexType)
			{
				if (m_chart.Style.Border.BorderStyle == BorderStyleEnum.None)
				{
					pbComplexTypes.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				}
				else
				{
					pbComplexTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;
				}
				pbComplexTypes.Image = m_imgAA;
			}

			if(tabControl1.SelectedTab == tpPlotArea)
			{
				if (m_chart.Style.Border.BorderStyle == BorderStyleEnum.None)
				{
					pbView3D.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
				}
				else
				{
					pbView3D.BorderStyle = System.Windows.Forms.BorderStyle.None;
				}
			}
			// `pbView3D` always receives the image; its border is adjusted only while the
			// plot-area tab is selected.
			pbView3D.Image = m_imgAA;

			if(cbHideText.Checked)
			{
				m_chart.Header.Visible = headerVisible;
				m_chart.Footer.Visible = footerVisible;
				m_chart.Legend.Visible = legendVisible;
				m_chart.ChartArea.AxisX.TickLabels = axisXTickLabelsEnum;
				m_chart.ChartArea.AxisY.TickLabels = axisYTickLabelsEnum;
				m_chart.ChartArea.AxisY2.TickLabels = axisY2TickLabelsEnum;
				m_chart.ChartArea.AxisX.Text = axisXText;
				m_chart.ChartArea.AxisY.Text = axisYText;
				m_chart.ChartArea.AxisY2.Text = axisY2Text;
			}
		}
		#region treeview
		/// <summary>
		/// Chooses what to save from the page currently first in `tabControl1`, which `AfterSelect`
		/// places at index 0. The data table is also checked at index 1 because wizard step 3 puts
		/// `tpData` before it. The `Update*` calls pass `false`, while `AfterSelect` passes `true`
		/// when it opens a page.
		/// </summary>
		private void CommitChanges()
		{
			if(tabControl1.TabPages[0] == tpGridLines)
				UpdateGridlines(false);
			else if(tabControl1.TabPages[0] == tpAxis || 
				tabControl1.TabPages[0] == tpAxisAnno)
				UpdateAxis(false);
			else if(tabControl1.TabPages[0] == tpStyle)
				UpdateStyle(false);
			else if(tabControl1.TabPages[0] == tpDataTable ||
				tabControl1.TabPages.Count > 1 && tabControl1.TabPages[1] == tpDataTable)
				chartDataEditor1.ApplyChanges();
		}

		private void EnsureSelectedNodeVisible()
		{
			if(treeView1.SelectedNode != null)
				treeView1.SelectedNode.EnsureVisible();
		}

		/// <summary>
		/// Removes a parent only once all its children are gone, so a parent stays as long as any
		/// child page survives.
		/// </summary>
		private void RemoveIfNoSubnodes(TreeNode node)
		{
			if(node.Nodes.Count == 0)
				node.Remove();
		}

		/// <summary>
		/// Caches the node references at indices 1 to 5 before any node is removed, because the
		/// removals below shift the indices.
		/// </summary>
		private void ChartWizard2Form_Load(object sender, System.EventArgs e)
		{
			if(!m_isWizard)
			{
				m_dataGroup0Node = treeView1.Nodes[1];
				m_dataGroup1Node = treeView1.Nodes[2];
				m_axisXNode = treeView1.Nodes[3];
				m_axisYNode = treeView1.Nodes[4];
				m_axisY2Node = treeView1.Nodes[5];
			}

			// remove non-used nodes
			if(TreeNodes != PropertyPageFlags.All)
			{
				// main types
				treeView1.Nodes[0].Tag = PropertyPageFlags.GallerySimple;
				// Tags the gallery and data nodes with their page flags; `AfterSelect` casts every
				// node's `Tag` to `PropertyPageFlags`, so each selectable node needs one.
				treeView1.Nodes[1].Tag = PropertyPageFlags.Group0Data;
				treeView1.Nodes[1].Nodes[0].Tag = PropertyPageFlags.Group0DataBinding;
				treeView1.Nodes[1].Nodes[1].Tag = PropertyPageFlags.Group0DataTable;
				treeView1.Nodes[2].Tag = PropertyPageFlags.Group1Data;
				treeView1.Nodes[2].Nodes[0].Tag = PropertyPageFlags.Group1DataBinding;
				treeView1.Nodes[2].Nodes[1].Tag = PropertyPageFlags.Group1DataTable;

				// style children
				if((TreeNodes & PropertyPageFlags.AppearancePlotArea) == 0)
					treeView1.Nodes[6].Nodes[3].Nodes.RemoveAt(0);
				// The chart-area node is removed only if the plot-area child was removed just
				// above.
				if((TreeNodes & PropertyPageFlags.AppearanceChartArea) == 0)
					RemoveIfNoSubnodes(treeView1.Nodes[6].Nodes[3]);
				// Children are removed from the highest index down (legend 2, footer 1, header 0),
				// and parents from 6 down to 0, so no removal shifts the index of a node removed
				// later. Removing the header first, for example, would move the legend to index 1.
				if((TreeNodes & PropertyPageFlags.AppearanceLegend) == 0)
					treeView1.Nodes[6].Nodes.RemoveAt(2);
				if((TreeNodes & PropertyPageFlags.AppearanceFooter) == 0)
					treeView1.Nodes[6].Nodes.RemoveAt(1);
				if((TreeNodes & PropertyPageFlags.AppearanceHeader) == 0)
					treeView1.Nodes[6].Nodes.RemoveAt(0);

				// appearance parent
				if((TreeNodes & PropertyPageFlags.Appearance) == 0)
					RemoveIfNoSubnodes(treeView1.Nodes[6]);

				// axes children

				if((TreeNodes & PropertyPageFlags.AxisY2GridLines) == 0)
					treeView1.Nodes[5].Nodes.RemoveAt(0);

				// An axis parent disappears only when none of its axis, scale or annotation flags
				// is set and its gridlines child was removed.
				if((!HasNode(PropertyPageFlags.AxisY2)) &&
					(!HasNode(PropertyPageFlags.AxisY2Scale)) &&
					(!HasNode(PropertyPageFlags.AxisY2Anno)))
					RemoveIfNoSubnodes(treeView1.Nodes[5]);

				if((TreeNodes & PropertyPageFlags.AxisYGridLines) == 0)
					treeView1.Nodes[4].Nodes.RemoveAt(0);

				if((!HasNode(PropertyPageFlags.AxisY)) &&
					(!HasNode(PropertyPageFlags.AxisYScale)) &&
					(!HasNode(PropertyPageFlags.AxisYAnno)))
					RemoveIfNoSubnodes(treeView1.Nodes[4]);

				if((TreeNodes & PropertyPageFlags.AxisXGridLines) == 0)
					treeView1.Nodes[3].Nodes.RemoveAt(0);

				if((!HasNode(PropertyPageFlags.AxisX)) &&
					(!HasNode(PropertyPageFlags.AxisXScale)) &&
					(!HasNode(PropertyPageFlags.AxisXAnno)))
					RemoveIfNoSubnodes(treeView1.Nodes[3]);

				// data children
				if((TreeNodes & PropertyPageFlags.Group1DataTable) == 0)
					treeView1.Nodes[2].Nodes.RemoveAt(1);
				if((TreeNodes & PropertyPageFlags.Group1DataBinding) == 0)
					treeView1.Nodes[2].Nodes.RemoveAt(0);

				// data parent
				if((TreeNodes & PropertyPageFlags.Group1Data) == 0)
					RemoveIfNoSubnodes(treeView1.Nodes[2]);

				// data children
				if((TreeNodes & PropertyPageFlags.Group0DataTable) == 0)
					treeView1.Nodes[1].Nodes.RemoveAt(1);
				if((TreeNodes & PropertyPageFlags.Group0DataBinding) == 0)
					treeView1.Nodes[1].Nodes.RemoveAt(0);

				// data parent
				if((TreeNodes & PropertyPageFlags.Group0Data) == 0)
					RemoveIfNoSubnodes(treeView1.Nodes[1]);

				// chart type parent
				if((!HasNode(PropertyPageFlags.GallerySimple)) &&
					(!HasNode(PropertyPageFlags.GalleryComplex)))
					treeView1.Nodes.RemoveAt(0);
			}

			// setup tab pages
			tpAxis.Paint += new PaintEventHandler(tabPage_Paint);
			// Every page shares one paint handler that draws the separator band.
			tpAxisAnno.Paint += new PaintEventHandler(tabPage_Paint);
			tpData.Paint += new PaintEventHandler(tabPage_Paint);
			tpDataBinding.Paint += new PaintEventHandler(tabPage_Paint);
			tpDataTable.Paint += new PaintEventHandler(tabPage_Paint);
			tpGridLines.Paint += new PaintEventHandler(tabPage_Paint);
			tpPlotArea.Paint += new PaintEventHandler(tabPage_Paint);
			tpStyle.Paint += new PaintEventHandler(tabPage_Paint);
			tpType.Paint += new PaintEventHandler(tabPage_Paint);
			tpComplexType.Paint += new PaintEventHandler(tabPage_Paint);

			// Image lists are filled before the first render and before the gallery lists are
			// selected.
			LoadHighColorImages();

			if(m_isWizard)
				pbSmallPreview.Visible = false;
			UpdateImage();
			treeView1.ExpandAll();
			ChartPreset.SelectPresetForChart(m_chart,lbChartTypes,lbSubTypes);
			btnAxCompass.Checked = true;

			// Selects the first remaining node, which raises `AfterSelect` and builds the first
			// set of pages.
			if(treeView1.Nodes.Count > 0)
				treeView1.SelectedNode = treeView1.Nodes[0];

			// Lets the form react to cell moves in the data grid.
			chartDataEditor1.DataGrid.CurrentCellChanged += new EventHandler(chartDataEditor1_CurrentCellChanged);

			// The second group is shown only when it already has series.
			if(!m_isWizard)
				IsGroup1Visible =  m_chart.ChartGroups[1].ChartData.SeriesList.Count > 0;

			// The following steps make the tree view accessible.
			// This is a workaround for the accessibility object to 
			// be properly constructed. Normally, tree view only
			// creates accessibility nodes when it is visible on
			// the client side. However, since we want to provide
			// accessibility information even when the form containing
			// the treeview is not visible, we have to make the
			// call so that the accessibility objects are properly
			// constructed.
			Size tmpSize = treeView1.Size;
			treeView1.Size = new Size(8, tmpSize.Height);
			treeView1.Size = tmpSize;

			// The binding editor gets the form's design-mode flag and reports binding changes back
			// to the form.
			bindingEditor1._DesignMode = _designMode;
			bindingEditor1.DataBindingChanged += new EventHandler(DataBindingChanged);

			InitDataSources();
		}

		/// <summary>
		/// In wizard mode, pages are chosen by the position of a top-level step, and the method
		/// returns early. Otherwise the node's `PropertyPageFlags` tag picks the pages, sets the
		/// edited group, axis or style, and swaps the page set when needed.
		/// </summary>
		private void treeView1_AfterSelect(object sender, System.Windows.Forms.TreeViewEventArgs e)
		{
			TabPage[] tabs = null;

			if(m_isWizard)
			{
				// When a child node is selected, `UpdateWizardTree` reselects its parent, which
				// raises this handler again for the parent.
				UpdateWizardTree();

				// Only top-level step nodes give 0 to 2; any other node gives -1, leaving `tabs`
				// null so the tab control stays empty and disabled.
				int nodeIndex = treeView1.Nodes.IndexOf(e.Node);
				switch(nodeIndex)
				{
					case 0:
						tabs = new TabPage[]{tpType,tpPreview};
						break;
					case 1:
						tabs = new TabPage[]{tpWiz2,tpPreview};
						// reinit arrows
						UpdateWizardStep2(true);
						break;
					case 2:
						if(cbWizDB.Checked)
						{
							tabs = new TabPage[]{tpData,tpDataBinding,tpPreview};
							// The data-bound checkbox decides whether step 3 shows the binding
							// page or the data-table page.
							InitDataBinding();
						}
						else
						{
							tabs = new TabPage[]{tpData,tpDataTable,tpPreview};
						}

						// update series
						RefreshSeries();

						// initialize data table
						if(chartDataEditor1.Chart != m_chart)
							chartDataEditor1.Chart = m_chart;
						break;
				}

				// The control is disabled while pages are replaced, so
				// `tabControl1_SelectedIndexChanged` returns early on the selection changes this
				// causes.
				tabControl1.Enabled = false;
				tabControl1.SelectedTab = null;
				tabControl1.TabPages.Clear();
				if(tabs != null && tabs.Length > 0 && tabs[0] != null)
				{
					tabControl1.TabPages.AddRange(tabs);
					tabControl1.Enabled = true;
					tabs[0].Focus();
				}
				return;
			}

			PropertyPageFlags flag = (PropertyPageFlags)e.Node.Tag;
			// Most nodes show a single page, so `count` starts at 1 and only the gallery and axis
			// cases recount it.
			int count = 1;

			// count the number of tabs
			switch(flag)
			{
				case PropertyPageFlags.GallerySimple:
					if(HasNode(PropertyPageFlags.GallerySimple) && 
						HasNode(PropertyPageFlags.GalleryComplex))
						count = 2;
					break;
				// For X, with only `AxisX` and `AxisXAnno` set, count is 2, and 3 with the
				// preview. A gridlines-only axis still counts 1, which reserves the slot for the
				// fallback `tpAxis` added below. The Y and Y2 cases start at 1 and subtract, which
				// gives the same totals.
				case PropertyPageFlags.AxisX:
					count = 0;
					if(HasNode(PropertyPageFlags.AxisX))
						++count;
					if(HasNode(PropertyPageFlags.AxisXScale))
						++count;
					if(HasNode(PropertyPageFlags.AxisXAnno))
						++count;
					if(HasNode(PropertyPageFlags.AxisXGridLines) && count == 0)
						++count;
					break;
				case PropertyPageFlags.AxisY:
					if(!HasNode(PropertyPageFlags.AxisY))
						--count;
					if(HasNode(PropertyPageFlags.AxisYScale))
						++count;
					if(HasNode(PropertyPageFlags.AxisYAnno))
						++count;
					if(HasNode(PropertyPageFlags.AxisYGridLines) && count == 0)
						++count;
					break;
				case PropertyPageFlags.AxisY2:
					if(!HasNode(PropertyPageFlags.AxisY2))
						--count;
					if(HasNode(PropertyPageFlags.AxisY2Scale))
						++count;
					if(HasNode(PropertyPageFlags.AxisY2Anno))
						++count;
					if(HasNode(PropertyPageFlags.AxisY2GridLines) && count == 0)
						++count;
					break;
			}

			// add preview to the end
			if(HasNode(PropertyPageFlags.Preview))
				++count;

			// The preview goes in the last slot first; the other pages then fill from index 0
			// upward.
			tabs = new TabPage[count];
			if(HasNode(PropertyPageFlags.Preview))
				tabs[count - 1] = tpPreview;

			int index = 0;
			switch(flag)
			{
				case PropertyPageFlags.GallerySimple:
					if(HasNode(PropertyPageFlags.GallerySimple))
						tabs[index++] = tpType;
					if(HasNode(PropertyPageFlags.GalleryComplex))
						tabs[index++] = tpComplexType;
					break;
				case PropertyPageFlags.Group0Data:
					Group = m_chart.ChartGroups[0];
					tabs[0] = tpData;
					RefreshSeries();
					break;
				case PropertyPageFlags.Group1Data:
					Group = m_chart.ChartGroups[1];
					tabs[0] = tpData;
					RefreshSeries();
					break;
				case PropertyPageFlags.Group0DataBinding:
					Group = m_chart.ChartGroups[0];
					InitDataBinding();
					tabs[0] = tpDataBinding;
					break;
				case PropertyPageFlags.Group1DataBinding:
					Group = m_chart.ChartGroups[1];
					InitDataBinding();
					tabs[0] = tpDataBinding;
					break;
				case PropertyPageFlags.Group0DataTable:
					chartDataEditor1.GroupIndex = 0;
					tabs[0] = tpDataTable;
					chartDataEditor1.Chart = m_chart;
					break;
				case PropertyPageFlags.Group1DataTable:
					chartDataEditor1.GroupIndex = 1;
					tabs[0] = tpDataTable;
					chartDataEditor1.Chart = m_chart;
					break;
				case PropertyPageFlags.AxisX:
					if(HasNode(PropertyPageFlags.AxisX))
						tabs[index++] = tpAxis;
					if(HasNode(PropertyPageFlags.AxisXScale))
						tabs[index++] = tpScale;
					if(HasNode(PropertyPageFlags.AxisXAnno))
						tabs[index++] = tpAxisAnno;
					// A gridlines-only axis has no page of its own here, so `tpAxis` fills the
					// reserved slot.
					if(index == 0 && tabs.Length > 0)
						tabs[index++] = tpAxis; // add it because other tabs are not selected via tree
					// `tpAxis` is shared by all three axes, so its caption and the edited `Axis`
					// are reset on every selection.
					tpAxis.Text = LocalizationStrings.DI("Axis") + " X";
					Axis = m_chart.ChartArea.AxisX;
					break;
				case PropertyPageFlags.AxisY:
					if(HasNode(PropertyPageFlags.AxisY))
						tabs[index++] = tpAxis;
					if(HasNode(PropertyPageFlags.AxisYScale))
						tabs[index++] = tpScale;
					if(HasNode(PropertyPageFlags.AxisYAnno))
						tabs[index++] = tpAxisAnno;
					if(index == 0 && tabs.Length > 0)
						tabs[index++] = tpAxis; // add it because other tabs are not selected via tree
					tpAxis.Text = LocalizationStrings.DI("Axis") + " Y";
					Axis = m_chart.ChartArea.AxisY;
					break;
				case PropertyPageFlags.AxisY2:
					if(HasNode(PropertyPageFlags.AxisY2))
						tabs[index++] = tpAxis;
					if(HasNode(PropertyPageFlags.AxisY2Scale))
						tabs[index++] = tpScale;
					if(HasNode(PropertyPageFlags.AxisY2Anno))
						tabs[index++] = tpAxisAnno;
					if(index == 0 && tabs.Length > 0)
						tabs[index++] = tpAxis; // add it because other tabs are not selected via tree
					tpAxis.Text = LocalizationStrings.DI("Axis") + " Y2";
					Axis = m_chart.ChartArea.AxisY2;
					break;
				case PropertyPageFlags.AxisXGridLines:
					// The gridlines page is also shared; `UpdateGridlines(true)` runs after `Axis`
					// is set so it reads the right axis.
					tpGridLines.Text = string.Format(LocalizationStrings.DI("Gridlines - [Axis {0}]"), "X");
					Axis = m_chart.ChartArea.AxisX;
					UpdateGridlines(true);
					tabs[0] = tpGridLines;
					break;
				case PropertyPageFlags.AxisYGridLines:
					tpGridLines.Text = string.Format(LocalizationStrings.DI("Gridlines - [Axis {0}]"), "Y");
					Axis = m_chart.ChartArea.AxisY;
					UpdateGridlines(true);
					tabs[0] = tpGridLines;
					break;
				case PropertyPageFlags.AxisY2GridLines:
					tpGridLines.Text = string.Format(LocalizationStrings.DI("Gridlines - [Axis {0}]"), "Y2");
					Axis = m_chart.ChartArea.AxisY2;
					UpdateGridlines(true);
					tabs[0] = tpGridLines;
					break;
				case PropertyPageFlags.Appearance:
					Style = m_chart.Style;
					tpStyle.Text = LocalizationStrings.DI("Appearance");
					tabs[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearanceHeader:
					Style = m_chart.Header.Style;
					tpStyle.Text = LocalizationStrings.DI("Appearance [Header]");
					tabs[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearanceFooter:
					Style = m_chart.Footer.Style;
					tpStyle.Text = LocalizationStrings.DI("Appearance [Footer]");
					tabs[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearanceLegend:
					Style = m_chart.Legend.Style;
					tpStyle.Text = LocalizationStrings.DI("Appearance [Legend]");
					tabs[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearanceChartArea:
					Style = m_chart.ChartArea.Style;
					tpStyle.Text = LocalizationStrings.DI("Appearance [ChartArea]");
					tabs[0] = tpStyle;
					break;
				case PropertyPageFlags.AppearancePlotArea:
					tpPlotArea.Text = LocalizationStrings.DI("Appearance [PlotArea]");
					UpdatePlotArea(true);
					tabs[0] = tpPlotArea;
					// The small preview is hidden while the plot-area page shows its own larger
					// view.
					pbSmallPreview.Visible = !pbView3D.Visible;
					break;
			}

			if((tabs != null) && (tabs.Length > 0))
			{
				// Pages are rebuilt only when the first page changes, or when more than four are
				// present. Arrays built here hold at most four (three axis pages plus the
				// preview), so switching between style nodes that all use `tpStyle` keeps the
				// current pages.
				if((tabs[0] != tabControl1.TabPages[0]) || (tabControl1.TabPages.Count > 4))
				{
					tabControl1.Enabled = false;
					tabControl1.SelectedTab = null;
					tabControl1.TabPages.Clear();
					tabControl1.TabPages.AddRange(tabs);
					tabControl1.Enabled = true;
					// The handler is called by hand because the disabled control suppressed it
					// during the swap.
					tabControl1_SelectedIndexChanged(this, EventArgs.Empty);
				}
			}
		}

		/// <summary>
		/// Ignores the selection changes raised while pages are cleared or added with the control
		/// disabled.
		/// </summary>
		private void tabControl1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if((tabControl1.SelectedTab == null) || (!tabControl1.Enabled))
				return;

			// default
			cbHideText.Visible = false;

			if(tabControl1.SelectedTab == tpDataTable)
			{
				chartDataEditor1.RefreshGrid();
			}
			else if(tabControl1.SelectedTab == tpDataBinding)
			{
				InitDataBinding();
			}
			else if(tabControl1.SelectedTab == tpType)
			{
				ChartPreset.SelectPresetForChart(m_chart,lbChartTypes,lbSubTypes);
			}
			else if(tabControl1.SelectedTab == tpComplexType)
			{
				pbComplexTypes.Image = m_img;
				InitComplexTypesPage();
			}
			else if(tabControl1.SelectedTab == tpPreview)
			{
				// Pending edits are committed before rendering, so the preview shows the current
				// page's changes.
				cbHideText.Visible = true;
				CommitChanges();
				UpdateImage();
			}

			// The small preview is hidden on pages that show a large image of their own. On the
			// plot-area page it is the reverse of `pbView3D`'s visibility.
			if(tabControl1.SelectedTab != tpPlotArea)
			{
				if((tabControl1.SelectedTab == tpComplexType) || (tabControl1.SelectedTab == tpPreview))
				{
					pbSmallPreview.Visible = false;
				}
				else
				{
					pbSmallPreview.Visible = true;
				}
			}
			else
			{
				pbSmallPreview.Visible = !pbView3D.Visible;
			}
		}

		/// <summary>
		/// Writes back to `m_originalChart` only what differs: the data source, the serialised
		/// settings (compared by the hash codes of `m_savedChart` and the new XML) and the
		/// anti-alias flag, which is not serialised. Update handles are removed first and added
		/// back with a flag telling whether anything changed.
		/// </summary>
		private void btnOK_Click(object sender, System.EventArgs e)
		{
			CommitChanges();
			bool shouldApplyChanges = false;

			m_originalChart.RemoveUpdateHandles();

			// only copy data source and settings if differ
			if(m_originalChart.DataSource != m_chart.DataSource)
			{
				shouldApplyChanges = true;

				m_originalChart.DataSource = m_chart.DataSource;
				// For a web chart, the web data source is taken from `m_dataSources` at the combo
				// box's selected index, so that list must share the combo box's order.
				if(m_originalChart.m_webChart != null && cboxDataSource.SelectedIndex != -1)
					WebDataSource = m_dataSources[cboxDataSource.SelectedIndex];
			}

			// the settings just don't want to get equal with comparing the objects...
			// so let's compare strings
			string newXML = m_chart.SaveChartToString();
			if(m_savedChart.GetHashCode() != newXML.GetHashCode())
			{
				shouldApplyChanges = true;

				m_originalChart.LoadChartFromString(newXML);
			}

			// these are handled extra as they don't get serialized
			if(m_originalChart.UseAntiAlias != m_chart.UseAntiAlias)
			{
				shouldApplyChanges = true;
				m_originalChart.UseAntiAlias = m_chart.UseAntiAlias;
			}
			m_originalChart.AddUpdateHandles(shouldApplyChanges);

			DialogResult = DialogResult.OK;
			Close();
		}

		/// <summary>
		/// Closes without copying anything, so edits made to `m_chart` never reach the original
		/// chart.
		/// </summary>
		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			Close();
		}

		/// <summary>
		/// Commits the current page before the selection moves, because `AfterSelect` may replace
		/// the pages. With no pages there is nothing to commit.
		/// </summary>
		private void treeView1_BeforeSelect(object sender, System.Windows.Forms.TreeViewCancelEventArgs e)
		{
			// update before changing the node
			if(tabControl1.TabPages.Count > 0)
				CommitChanges();
		}

		/// <summary>
		/// Resizes the tree so its bottom stays 4 pixels above the small preview, then scrolls the
		/// selection back into view.
		/// </summary>
		private void pbSmallPreview_RollChanged(object sender, System.EventArgs e)
		{
			treeView1.Size = new Size(treeView1.Size.Width,
				pbSmallPreview.Location.Y - treeView1.Location.Y - 4);
			EnsureSelectedNodeVisible();
		}
		#endregion

		#region wizard window behavior
		internal bool IsPopup
		{
			get{return m_isPopup;}
			set{m_isPopup = value;}
		}

		/// <summary>
		/// As a popup, the form answers a deactivating `WM_NCACTIVATE` (wParam zero) with 1 and
		/// never passes it to the base procedure, so the frame is not repainted as inactive.
		/// </summary>
		protected override void WndProc(ref System.Windows.Forms.Message m) 
		{
			if(m_isPopup)
			{
				int msg = m.Msg;
				switch(msg) 
				{
							// Deactivate
					case WM_NCACTIVATE:
						if(m.WParam == IntPtr.Zero)
						{
							m.Result = (IntPtr)1;
							return;
						}
						break;
				}
			}

			base.WndProc(ref m);		
		}
		#endregion
		/// <summary>
		/// Re-renders every preview image when the system colors change.
		/// </summary>
		private void ChartWizard2Form_SystemColorsChanged(object sender, System.EventArgs e)
		{
			UpdateImage();
		}

		// load high color images into each image list, assuming the
		// images have a common prefix in executing assembly as resources
		private void LoadHighColorImages()
		{
			// Each image list is filled from resources sharing a name prefix, with a fixed count
			// per list; the tree list reuses its current image count.
			Assembly asm = this.GetType().Assembly;
			
			// gallery lists
			Image[] images;
			images = DesignerHelpers.LoadImagesFromResources(asm, "Tree", ilTree.Images.Count);
			DesignerHelpers.FillImageList(ilTree, images);
			images = DesignerHelpers.LoadImagesFromResources(asm, "ChartTypes", 9);
			DesignerHelpers.FillImageList(ilChartTypes, images);
			images = DesignerHelpers.LoadImagesFromResources(asm, "XY", 7);
			DesignerHelpers.FillImageList(ilXY, images);
			images = DesignerHelpers.LoadImagesFromResources(asm, "Bar", 6);
			DesignerHelpers.FillImageList(ilBar, images);
			images = DesignerHelpers.LoadImagesFromResources(asm, "Area", 6);
			DesignerHelpers.FillImageList(ilArea, images);
			images = DesignerHelpers.LoadImagesFromResources(asm, "Stock", 3);
			DesignerHelpers.FillImageList(ilStock, images);
			images = DesignerHelpers.LoadImagesFromResources(asm, "Line", 6);
			DesignerHelpers.FillImageList(ilLine, images);
			images = DesignerHelpers.LoadImagesFromResources(asm, "Pie", 4);
			DesignerHelpers.FillImageList(ilPie, images);
			images = DesignerHelpers.LoadImagesFromResources(asm, "Polar", 6);
			DesignerHelpers.FillImageList(ilPolar, images);
			// The size is set before filling because changing an `ImageList`'s size discards the
			// images it holds.
			ilGantt.ImageSize = new Size(64, 64); // high resolution
			images = DesignerHelpers.LoadImagesFromResources(asm, "Gantt", 2);
			DesignerHelpers.FillImageList(ilGantt, images);
			ilColumn.ImageSize = new Size(64, 64); // high resolution
			images = DesignerHelpers.LoadImagesFromResources(asm, "Col", 6);
			DesignerHelpers.FillImageList(ilColumn, images);
		}
		private void cbHideText_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdateImage();
		}
		/// <summary>
		/// Draws a 4-pixel `ControlDark` band starting 4 pixels from the top, across the full width
		/// of each page.
		/// </summary>
		private void tabPage_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			TabPage page = sender as TabPage;
			if(page != null)
				e.Graphics.FillRectangle(SystemBrushes.ControlDark, 0, 4, page.Width, 4);
		}
		#endregion

		#region "preview" page
		/// <summary>
		/// Paints the selected step and its child in normal text color and the other steps dimmed.
		/// `BeginUpdate`/`EndUpdate` batch the recoloring into one redraw.
		/// </summary>
		private void UpdateWizardTree()
		{
			// if a node without children is selected, select its parent instead
			if(treeView1.SelectedNode != null && treeView1.SelectedNode.Nodes.Count == 0)
			{
				treeView1.SelectedNode = treeView1.SelectedNode.Parent;
				return;
			}

			treeView1.BeginUpdate();

			foreach(TreeNode node in treeView1.Nodes)
			{
				Color color = (node.IsSelected) ? SystemColors.ControlText : SystemColors.ControlDark;
				foreach(TreeNode ch in node.Nodes)
					ch.ForeColor = color;
				node.ForeColor = color;
			}

			treeView1.EndUpdate();
		}

		/// <summary>
		/// Builds exactly three steps, each a bold, 1.2× sized parent with one regular-font child.
		/// Their order 0, 1, 2 matches the cases in `AfterSelect`. The tree is disabled, so steps
		/// can only be selected from code.
		/// </summary>
		private void InitWizardTree()
		{
			treeView1.Size = new Size(treeView1.Size.Width, 176);
			treeView1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			treeView1.BackColor = BackColor;
			treeView1.ForeColor = SystemColors.ControlDark;
			treeView1.ShowLines = false;
			treeView1.HideSelection = true;
			treeView1.Scrollable = false;
			treeView1.Font = new Font(treeView1.Font.FontFamily, 1.2f * treeView1.Font.Size, FontStyle.Bold, treeView1.Font.Unit);
			Font fontNormal = new Font(treeView1.Font.FontFamily, treeView1.Font.Size, FontStyle.Regular, treeView1.Font.Unit);

			treeView1.Nodes.Clear();
			treeView1.ImageList = null;
			TreeNode gallery = new TreeNode(LocalizationStrings.DI("Step 1"));
			TreeNode childGallery = new TreeNode(LocalizationStrings.DI("Choose chart type"));
			childGallery.NodeFont = fontNormal;
			gallery.Nodes.Add(childGallery);
			treeView1.Nodes.Add(gallery);
			TreeNode group01 = new TreeNode(LocalizationStrings.DI("Step 2"));
			TreeNode childGroup01 = new TreeNode(LocalizationStrings.DI("Setup chart"));
			childGroup01.NodeFont = fontNormal;
			group01.Nodes.Add(childGroup01);
			treeView1.Nodes.Add(group01);
			TreeNode data = new TreeNode(LocalizationStrings.DI("Step 3"));
			TreeNode childData = new TreeNode(LocalizationStrings.DI("Edit chart data"));
			childData.NodeFont = fontNormal;
			data.Nodes.Add(childData);
			treeView1.Nodes.Add(data);

			treeView1.Enabled = false;
		}

		/// <summary>
		/// Back starts visible but disabled because the wizard opens on step 1, and OK is
		/// relabelled Finish.
		/// </summary>
		private void InitWizard()
		{
			InitWizardTree();
			btnBack.Visible = true;
			btnBack.Enabled = false;
			btnNext.Visible = true;
			tabControl1.Appearance = TabAppearance.Normal;
			tabControl1.HotTrack = false;

			this.Text = LocalizationStrings.DI("Chart Wizard");
			btnOK.Text = LocalizationStrings.DI("Finish");

			pbSmallPreview.Visible = true;
		}
		#endregion
		#endregion
	}
}
