/*
 * Implements the chart type, plot area and 3D view pages of the chart editor form, and fills the
 * data source list. Picking a chart type swaps the image list shown in lbSubTypes; picking a
 * sub-type applies the matching ChartPreset to m_chart, shows or hides the axis pages in
 * treeView1, and refreshes the preview. UpdatePlotArea copies plot area and 3D view settings
 * between m_chart and the controls in either direction, and uses updatingPlotArea to stop control
 * events from feeding back into it. The complex types page sets initCTpages while it loads, so
 * that its change handlers skip writing to the chart.
 */
namespace C1.Win.C1Chart.Designer
{
	using System;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Data;
	using System.Drawing.Design;
	using Microsoft.Win32;
	using C1.Util.Localization;
	using System.Reflection;
	using System.Drawing.Imaging;

	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
        /// <summary>
        /// Rebuilds cboxDataSource with one item for each entry of m_dataSources, in the same
        /// order, so a combo index maps back to that list. A null entry becomes _sNone. Otherwise
        /// the text is the object's Name, or ToString if reading Name fails, and it is prefixed by
        /// the name of its DataSet when there is one. For example, an object named "Orders" whose
        /// DataSet is named "ds1" is listed as "ds1.Orders".
        /// </summary>
        private void InitDataSources()
        {
            cboxDataSource.Items.Clear();
            foreach (object o in this.m_dataSources)
            {
                if (o != null)
                {
                    string prefix = "";
                    PropertyDescriptorCollection propeties = TypeDescriptor.GetProperties(o);
                    // If the object has no DataSet property, or the data set has no Name, the
                    // descriptor lookup yields null and the call throws. The exception is
                    // swallowed and the prefix stays empty.
                    try
                    {
                        object dataSet = propeties["DataSet"].GetValue(o);
                        PropertyDescriptorCollection pdDataSet = TypeDescriptor.GetProperties(dataSet);
                        prefix = pdDataSet["Name"].GetValue(dataSet).ToString() + ".";
                    }
                    catch
                    {
                    }
                    string text;
                    try
                    {
                        text = propeties["Name"].GetValue(o).ToString();
                    }
                    catch
                    {
                        text = o.ToString();
                    }
                    cboxDataSource.Items.Add(prefix + text);
                }
                else
                {
                    cboxDataSource.Items.Add(_sNone);
                }
            }
        }

		/// <summary>
		/// For a web chart, the DataSource property holds an ID string, which is resolved at design
		/// time against the web chart's container. Any failure gives null. For the Windows chart
		/// the bound object is returned as it is.
		/// </summary>
		private object DataSource
		{
			get
			{
				if (this.m_originalChart.m_webChart != null)
				{
					// C1WebChart
					try
					{
						// When WebDataSource is not a string, the as cast gives null.
						string dataSource = WebDataSource as string;

						return System.Web.UI.Design.DesignTimeData.GetSelectedDataSource((IComponent)this.m_originalChart.m_webChart, dataSource);
					}
					catch
					{
					}
				}
				else
				{
					// the chart control
						return m_originalChart.DataSource;

				}
				return null;
			}
		}

		/// <summary>
		/// Looks up the web chart's DataSource descriptor once and caches it in m_pdWebDataSource.
		/// Returns null when there is no web chart.
		/// </summary>
		private PropertyDescriptor PDWebDataSource
		{
			get
			{
				if (this.m_originalChart.m_webChart != null)
				{
					if (this.m_pdWebDataSource == null)
					{
						PropertyDescriptorCollection propColl = TypeDescriptor.GetProperties(this.m_originalChart.m_webChart);
                        this.m_pdWebDataSource = propColl["DataSource"];
					}
					return this.m_pdWebDataSource;
				}
				return null;
			}
		}

		private object WebDataSource
		{
			get
			{
				if (this.m_originalChart.m_webChart != null)
				{
                    object dataSource = this.PDWebDataSource.GetValue(this.m_originalChart.m_webChart);
                    // An empty ID string is reported as null, so callers test only for null to
                    // mean unbound.
                    if (dataSource is string && (((string)dataSource).Length == 0))
                    {
                        return null;
                    }
					return dataSource;
				}

				return null;
			}
			set
			{
				// For the Windows chart the setter does nothing.
				if (this.m_originalChart.m_webChart != null)
                {
                    this.PDWebDataSource.SetValue(this.m_originalChart.m_webChart, value);
				}
			}
		}

		/// <summary>
		/// fromChart true copies the chart into the controls; false copies the controls into the
		/// chart and redraws the preview.
		/// </summary>
		private void UpdatePlotArea(bool fromChart)
		{
			// Setting the controls in the fromChart branch raises their change handlers, which
			// call UpdatePlotArea(false). This guard stops those calls from writing half-updated
			// control values back into the chart.
			if (updatingPlotArea == true)
				return;

			updatingPlotArea = true;
			// defines logic AND predicate for the 3D View enablement.
			View3D v3d = m_chart.ChartArea.PlotArea.View3D;
			// 3D editing is offered only when group 0, or a visible group 1, renders in 3D and the
			// view has positive depth and nonzero elevation and rotation. For example, Depth 20,
			// Elevation 45 and Rotation 0 hides the 3D panel.
			bool canUse3D = DesignerHelpers.Uses3DRendering(m_chart.ChartGroups[0]) || (IsGroup1Visible && DesignerHelpers.Uses3DRendering(m_chart.ChartGroups[1]));
			if (canUse3D)
				canUse3D = v3d.Depth > 0 && v3d.Elevation != 0 && v3d.Rotation != 0;

			if (fromChart)
			{
				// update from Chart to UI
				cbPABoxed.Checked = m_chart.ChartArea.PlotArea.Boxed;
				btnPAFill.Color = m_chart.ChartArea.PlotArea.BackColor;
				btnPAFill.Color2 = m_chart.ChartArea.PlotArea.BackColor2;
				btnPAFill.Hatch = m_chart.ChartArea.PlotArea.HatchStyle;
				btnPAFill.Gradient = m_chart.ChartArea.PlotArea.GradientStyle;
				btnPAFill.SolidFill = m_chart.ChartArea.PlotArea.Opaque;

				if (canUse3D)
				{
					pnl3DView.Visible = true;
					pbView3D.Visible = true;
					UpdateImage();

					// Pie uses elevation 5..85 with rotation locked. Other types allow -45..45.
					if (m_chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
					{
						// there is no sense to have 360 grad for the pie view.
						udElev.Minimum = 5;
						udElev.Maximum = 85;
						udRotation.Enabled = false;
					}
					else
					{
						udElev.Minimum = -45;
						udElev.Maximum = 45;
						udRotation.Enabled = true;
					}

					udDepth.Value = v3d.Depth;
					// The limits are set before the values, and each value is clamped into them,
					// because NumericUpDown throws when Value falls outside Minimum..Maximum. For
					// example, elevation 60 on a non-pie chart shows as 45.
					udElev.Value = DesignerHelpers.Clamp(v3d.Elevation, (int)udElev.Minimum, (int)udElev.Maximum);
					udRotation.Value = DesignerHelpers.Clamp(v3d.Rotation, (int)udRotation.Minimum, (int)udRotation.Maximum);
				}
				else
				{
					pnl3DView.Visible = false;
					pbView3D.Visible = false;
				}
			}
			else
			{
				// update from UI to Chart
				m_chart.ChartArea.PlotArea.Boxed = cbPABoxed.Checked;
				m_chart.ChartArea.PlotArea.BackColor = btnPAFill.Color;
				m_chart.ChartArea.PlotArea.BackColor2 = btnPAFill.Color2;
				m_chart.ChartArea.PlotArea.HatchStyle = btnPAFill.Hatch;
				m_chart.ChartArea.PlotArea.GradientStyle = btnPAFill.Gradient;
				m_chart.ChartArea.PlotArea.Opaque = btnPAFill.SolidFill;

				// The 3D values are written back only if the last chart-to-UI pass found 3D usable
				// and showed the picture.
				if (pbView3D.Visible)
				{
					v3d.Depth = (int)udDepth.Value;
					v3d.Elevation = (int)udElev.Value;
					v3d.Rotation = (int)udRotation.Value;
				}
				UpdateImage();
			}
			updatingPlotArea = false;
		}

		private void udDepth_ValueChanged(object sender, System.EventArgs e)
		{
			UpdatePlotArea(false);
		}

		/// <summary>
		/// Resets the view to depth 20, elevation 45 and rotation 45, then reloads the controls,
		/// which also re-evaluates whether the 3D panel is shown.
		/// </summary>
		private void btn3DViewDef_Click(object sender, System.EventArgs e)
		{
			View3D v3d = m_chart.ChartArea.PlotArea.View3D;
			v3d.Depth = 20;
			v3d.Elevation = 45;
			v3d.Rotation = 45;
			UpdatePlotArea(true);
		}

		private void cbPABoxed_CheckedChanged(object sender, System.EventArgs e)
		{
			UpdatePlotArea(false);
		}

		/// <summary>
		/// Owner-draws a chart type item. The icon is taken from ilChartTypes by item index, drawn
		/// 4 px inside the item and backed by the list colour, with the text 8 px to its right and
		/// vertically centred. Indexes without an image are skipped.
		/// </summary>
		private void lbChartTypes_DrawItem(object sender, DrawItemEventArgs e)
		{
            if (lbChartTypes.Images == null || e.Index < 0 || e.Index >= lbChartTypes.Images.Images.Count) return;
            Image img = this.ilChartTypes.Images[e.Index];
            SolidBrush brush = new SolidBrush(e.ForeColor);
            e.DrawBackground();

			string text = lbChartTypes.Items[e.Index].ToString();
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			e.Graphics.DrawString(text, e.Font, brush,
                e.Bounds.X + img.Width + 8, e.Bounds.Y + e.Bounds.Height / 2, sf);

            Rectangle rect = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4,
				img.Width, img.Height);
			brush.Color = this.lbChartTypes.BackColor;
			e.Graphics.FillRectangle(brush, rect);
            // Selected items draw the icon in colour with white keyed out as transparent.
            // Unselected items use the gray version.
            if ((e.State & DrawItemState.Selected) > 0)
			{
				ImageAttributes att = new ImageAttributes();
				att.SetColorKey(Color.White, Color.White);
                e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, att);
				att.Dispose();	
			}
			else
                DesignerHelpers.DrawGrayImage(e.Graphics, img, e.Bounds.X + 4, e.Bounds.Y + 4);
			brush.Dispose();
		}

		/// <summary>
		/// Draws sub-type items as icons only, from lbSubTypes.Images, using the same selected/gray
		/// rule as the chart type list.
		/// </summary>
		private void listBox1_DrawItem(object sender, DrawItemEventArgs e)
		{
            if (lbSubTypes.Images == null || e.Index < 0 || e.Index >= lbSubTypes.Images.Images.Count) 
                return;
            Image img = this.lbSubTypes.Images.Images[e.Index];
            Rectangle rect = new Rectangle(e.Bounds.X + 4, e.Bounds.Y + 4, img.Width, img.Height);
			SolidBrush brush = new SolidBrush(this.lbChartTypes.BackColor);
			e.Graphics.FillRectangle(brush, rect);
			if ((e.State & DrawItemState.Selected) > 0)
			{
				ImageAttributes att = new ImageAttributes();
				att.SetColorKey(Color.White, Color.White);
				e.Graphics.DrawImage(img, rect, 0, 0, img.Width, img.Height, GraphicsUnit.Pixel, att);
				att.Dispose();	
			}
			else
                DesignerHelpers.DrawGrayImage(e.Graphics, img, e.Bounds.X + 4, e.Bounds.Y + 4);
			brush.Dispose();
		}


		/// <summary>
		/// The index order of lbChartTypes must match these image lists and the preset arrays in
		/// lbSubTypes_SelectedIndexChanged. When no item is selected (-1), the current images are
		/// kept. The description is cleared until a sub-type is picked.
		/// </summary>
		private void lbChartTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// assign an proper image list to an list content

			switch (this.lbChartTypes.SelectedIndex)
			{
				case 0: // Line
					lbSubTypes.Images = this.ilLine;
					break;
				case 1: // XY
                    lbSubTypes.Images = this.ilXY;
					break;
				case 2: // Column
					lbSubTypes.Images = this.ilColumn;
					break;
				case 3: // Bar
					lbSubTypes.Images = this.ilBar;
					break;
				case 4: // Area
					lbSubTypes.Images = this.ilArea;
					break;
				case 5: // Pie
					lbSubTypes.Images = this.ilPie;
					break;
				case 6: // Stock
					lbSubTypes.Images = this.ilStock;
					break;
				case 7: // Polar
					lbSubTypes.Images = this.ilPolar;
					break;
				case 8: // Gantt
                    lbSubTypes.Images = this.ilGantt;
					break;
			}
			lblTypeInfo.Text = "";
		}

		/// <summary>
		/// The sub-type index is used directly as the index into the preset array for the chosen
		/// type, so each image list must list its icons in the same order as that array.
		/// </summary>
		private void lbSubTypes_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			ChartPreset type = null;

			if (this.lbChartTypes.SelectedIndex >= 0)
			{
				int si = this.lbSubTypes.SelectedIndex;
				if (si >= 0)
				{
					switch (this.lbChartTypes.SelectedIndex)
					{
						case 0: // Line
							type = ChartPreset.XYPlotPresets[si];
							break;
						case 1: // XY
                            type = ChartPreset.XYLineAndBubblePresets[si];
							break;
						case 2: // Column
							type = ChartPreset.BarPresets[si];
							break;
						case 3: // Bar
                            type = ChartPreset.InvertedBarPresets[si];
							break;
						case 4: // Area
                            type = ChartPreset.AreaPresets[si];
							break;
						case 5: // Pie
                            type = ChartPreset.PiePresets[si];
							break;
						case 6: // Stock
							type = ChartPreset.StockPresets[si];
							break;
						case 7: // Polar
							type = ChartPreset.RadarAndPolarPresets[si];
							break;
						case 8: // Gantt
							type = ChartPreset.GanttPresets[si];
							break;
					}
				}
				// A null preset, when no sub-type is selected, leaves the chart and the
				// description unchanged.
				if (type != null)
				{
					type.ApplyTo(m_chart);
					// select axes for bar charts: need inverted axes (horizontal bars)
					if (!m_isWizard)
					{
						// In editor mode, pie charts remove the X, Y and Y2 axis pages from the
						// tree. Other types put back any missing page that HasNode allows, adding
						// Y2 only while group 1 is visible.
						if (m_chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
						{
							if (this.treeView1.Nodes.Contains(this.m_axisXNode))
								this.treeView1.Nodes.Remove(this.m_axisXNode);
							if (this.treeView1.Nodes.Contains(this.m_axisYNode))
								this.treeView1.Nodes.Remove(this.m_axisYNode);
							if (this.treeView1.Nodes.Contains(this.m_axisY2Node))
								this.treeView1.Nodes.Remove(this.m_axisY2Node);
						}
						else
						{
							if (!this.treeView1.Nodes.Contains(this.m_axisXNode) && this.HasNode(PropertyPageFlags.AxisX))
							{
								// The fixed positions 2, 3 and 4 assume two root nodes come before
								// the axes. Inserting X before Y before Y2 keeps these positions
								// valid.
								this.treeView1.Nodes.Insert(2, this.m_axisXNode);
								this.m_axisXNode.ExpandAll();
							}
							if (!this.treeView1.Nodes.Contains(this.m_axisYNode) && this.HasNode(PropertyPageFlags.AxisY))
							{
								this.treeView1.Nodes.Insert(3, this.m_axisYNode);
								this.m_axisYNode.ExpandAll();
							}
							if (!this.treeView1.Nodes.Contains(this.m_axisY2Node) && this.HasNode(PropertyPageFlags.AxisY2) && IsGroup1Visible)
							{
								this.treeView1.Nodes.Insert(4, this.m_axisY2Node);
								this.m_axisY2Node.ExpandAll();
							}
						}
						// Removing nodes can take away the selected page, so the selection is
						// brought back into view.
						EnsureSelectedNodeVisible();
					}
					UpdateImage();
					lblTypeInfo.Text = type.GetDescription();
				}
			}
			else
				lblTypeInfo.Text = "";
		}

		/// <summary>
		/// Shows the "no data series" hint for group gi when the group is visible but has no
		/// series. Group 1 never shows it while its combo reads _sNone. Any other gi is ignored.
		/// </summary>
		private void CheckForData(int gi)
		{
			bool isEmptyData = m_chart.ChartGroups[gi].ChartData.SeriesList.Count == 0;
			bool showHint = false;
			if (isEmptyData && m_chart.ChartGroups[gi].Visible)
				showHint = true;

			switch (gi)
			{
				case 0:
					SetHint(cboxChartType0, showHint);
					break;
				case 1:
					if (this.cboxChartType1.Text != _sNone)
						SetHint(cboxChartType1, showHint);
					else
						SetHint(cboxChartType1, false);
					break;
			}
		}

		/// <summary>
		/// initCTpages is set while the controls are filled, so their change handlers return early.
		/// It is cleared before UpdateCTCPage applies the enable rules.
		/// </summary>
		private void InitComplexTypesPage()
		{
			initCTpages = true;
			// The preview gets its own single border only when the chart draws none.
			if (m_chart.Style.Border.BorderStyle == BorderStyleEnum.None)
				pbComplexTypes.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			else
                pbComplexTypes.BorderStyle = System.Windows.Forms.BorderStyle.None;

			this.cboxChartType0.Text = m_chart.ChartGroups[0].ChartType.ToString();
			// Group 1 is shown as _sNone when it is hidden or has no series, even if it has a
			// chart type set.
			if (m_chart.ChartGroups[1].Visible == false || this.m_chart.ChartGroups[1].ChartData.SeriesList.Count == 0)
				this.cboxChartType1.Text = this._sNone;
			else
				this.cboxChartType1.Text = this.m_chart.ChartGroups[1].ChartType.ToString();
			this.SetHint(this.cboxChartType1, false);

			this.cbG0Stacked.Checked = m_chart.ChartGroups[0].Stacked;
			this.cbG1Stacked.Checked = m_chart.ChartGroups[1].Stacked;
				
			this.cbG03D.Checked =  m_chart.ChartGroups[0].Use3D;
			this.cbG13D.Checked =  m_chart.ChartGroups[1].Use3D;

			initCTpages = false;
			UpdateCTCPage();
		}

		/// <summary>
		/// Polar and Radar in group 0 rule out a second group, so its combo is disabled and forced
		/// to _sNone. The stacked and 3D boxes of each group are enabled only for types with
		/// Cartesian axes or 3D support.
		/// </summary>
		private void UpdateCTCPage()
		{
			bool isG2visible = m_chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Polar && m_chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Radar;
			this.cboxChartType1.Enabled = isG2visible;

			if (!isG2visible)
				this.cboxChartType1.Text = this._sNone;

			this.cbG0Stacked.Enabled = DesignerHelpers.HasCartesianAxes(m_chart.ChartGroups[0].ChartType);
			this.cbG03D.Enabled = DesignerHelpers.CanRender3D(m_chart.ChartGroups[0].ChartType);
	
			if (this.cboxChartType1.Text == _sNone)
			{
				this.cbG1Stacked.Enabled = false;
				this.cbG13D.Enabled = false;
			}
			else
			{
				this.cbG1Stacked.Enabled = DesignerHelpers.HasCartesianAxes(m_chart.ChartGroups[1].ChartType);
				this.cbG13D.Enabled = DesignerHelpers.CanRender3D(m_chart.ChartGroups[1].ChartType);
			}
		}

		private void cboxChartType0_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (initCTpages)
				return;

			// The combo text must match a Chart2DTypeEnum name exactly. Enum.Parse throws
			// otherwise.
			m_chart.ChartGroups[0].ChartType = (Chart2DTypeEnum)Enum.Parse(typeof(Chart2DTypeEnum),
				this.cboxChartType0.Text);
			UpdateCTCPage();
			UpdateImage();
		}

		private void cboxChartType1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (initCTpages)
				return;

			string text = this.cboxChartType1.Text;
			// Choosing a type shows group 1 together with the Y2 axis.
			if (text != _sNone)
			{
				m_chart.ChartGroups[1].Visible = true;
				m_chart.ChartArea.AxisY2.Visible = true;
				m_chart.ChartGroups[1].ChartType = (Chart2DTypeEnum)Enum.Parse(typeof(Chart2DTypeEnum), text);
				IsGroup1Visible = true;
				this.cbG1Stacked.Enabled = DesignerHelpers.HasCartesianAxes(m_chart.ChartGroups[1].ChartType);
				this.cbG13D.Enabled = DesignerHelpers.CanRender3D(m_chart.ChartGroups[1].ChartType);
			}
			else
			{
				// Choosing _sNone hides group 1 and Y2 only when the group has series.
				// IsGroup1Visible is cleared either way.
				if (m_chart.ChartGroups[1].ChartData.SeriesList.Count > 0)
				{
					m_chart.ChartGroups[1].Visible = false;
					m_chart.ChartArea.AxisY2.Visible = false;
				}
				IsGroup1Visible = false;
				this.cbG1Stacked.Enabled = false;
				this.cbG13D.Enabled = false;
			}
			UpdateCTCPage();
			CheckForData(1);

			UpdateImage();
		}

		/// <summary>
		/// Reads all four stacked and 3D checkboxes on every call, so the chart matches every box
		/// whichever one changed.
		/// </summary>
		private void cbG0Stacked_CheckedChanged(object sender, System.EventArgs e)
		{
			if (initCTpages)
				return;
			m_chart.ChartGroups[0].Stacked = this.cbG0Stacked.Checked;
			m_chart.ChartGroups[1].Stacked = cbG1Stacked.Checked;
			ChartPreset.SetGroup3D(cbG03D.Checked, m_chart, 0);
			ChartPreset.SetGroup3D(cbG13D.Checked, m_chart, 1);
			UpdateImage();
		}

		/// <summary>
		/// Passing an empty string to the error provider removes the icon. enable false, or a
		/// control other than the four listed, therefore clears the hint.
		/// </summary>
		private void SetHint(Control ctrl, bool enable)
		{
			string s = "";
			if (enable == true)
			{
				if (ctrl == this.cboxChartType0)
					s = string.Format(LocalizationStrings.DI("Group{0} does have any data series.\nUse Data page to add new series."), 0);
				else
					if (ctrl == this.cboxChartType1)
						s = string.Format(LocalizationStrings.DI("Group{0} does have any data series.\nUse Data page to add new series."), 1);
					else
						if (ctrl == this.lblSerText)
							s = LocalizationStrings.DI("This series does have any data.\nUse data table page to add data.");
						else if (ctrl == this.cboxDataSource)
							s = LocalizationStrings.DI("Set data source to enable data binding.");
			}

			this.errorProvider1.SetError(ctrl, s);
		}
	}
}
