/*
 * Keeps the wizard's property pages and a working chart in step. Each Update* method takes a
 * fromChart flag: true copies chart values into the controls, false writes control values back to
 * the chart, and most write-back paths then call UpdateImage to redraw the preview. Flags such as
 * updatingAxis, updatingGridLines, updatingStyle, initBinding and changingCell stop control events
 * raised during one of these copies from re-entering the same method. The Axis, Style and Group
 * properties pick which chart object the axis, style and series pages edit, and series edits
 * address Group.ChartData through the selected index of lbDataSeries.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Data;
using System.Xml.XPath;
using System.Xml.Xsl;
using C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
    #region ChartWizard2Form

	/// <summary>
	/// Contains the Chart wizard
	/// </summary>
	internal partial class ChartWizard2Form : System.Windows.Forms.Form
	{
        #region Wizard Step2 Property Page
        /// <summary>
        /// Syncs the simple step-2 page (axis titles, header, footer, legend and the data-binding
        /// checkbox) with m_chart in the direction fromChart gives.
        /// </summary>
        void UpdateWizardStep2(bool fromChart)
        {
            if (fromChart)
            {
                // Only the first chart group's type is checked. When it is Pie, the axis text
                // boxes and their checkboxes are hidden; any other type shows them.
                bool en = m_chart.ChartGroups[0].ChartType != Chart2DTypeEnum.Pie;
                tbWizAxisX.Visible = en;
                cbWizAxisX.Visible = en;
                tbWizAxisY.Visible = en;
                cbWizAxisY.Visible = en;

                tbWizAxisX.Text = m_chart.ChartArea.AxisX.Text;
                cbWizAxisX.Checked = m_chart.ChartArea.AxisX.Visible;
                tbWizAxisY.Text = m_chart.ChartArea.AxisY.Text;
                cbWizAxisY.Checked = m_chart.ChartArea.AxisY.Visible;
                tbWizHeader.Text = m_chart.Header.Text;
                // The header counts as shown only if it is visible and has text. For example,
                // Visible true with Text "" leaves the box unchecked.
                cbWizHeader.Checked = m_chart.Header.Visible && m_chart.Header.Text.Length > 0;
                // A placeholder fills the box only when it is unchecked and empty. If the user
                // then ticks the box, the write-back branch copies this placeholder into
                // Header.Text as real text.
                if (!cbWizHeader.Checked && m_chart.Header.Text.Length == 0)
                    tbWizHeader.Text = "Header text";
                tbWizFooter.Text = m_chart.Footer.Text;
                cbWizFooter.Checked = m_chart.Footer.Visible && m_chart.Footer.Text.Length > 0;
                if (!cbWizFooter.Checked && m_chart.Footer.Text.Length == 0)
                    tbWizFooter.Text = "Footer text";
                tbWizLegend.Text = m_chart.Legend.Text;
                cbWizLegend.Checked = m_chart.Legend.Visible;
                // The checkbox is ticked when the chart currently has a data source.
                cbWizDB.Checked = (m_chart.DataSource != null || m_chart.DataSource as string == string.Empty);
            }
            else
            {
                m_chart.ChartArea.AxisX.Text = tbWizAxisX.Text;
                m_chart.ChartArea.AxisX.Visible = cbWizAxisX.Checked;
                m_chart.ChartArea.AxisY.Text = tbWizAxisY.Text;
                m_chart.ChartArea.AxisY.Visible = cbWizAxisY.Checked;
                m_chart.Header.Text = tbWizHeader.Text;
                // Visibility needs both the checkbox and non-empty text, so an empty header or
                // footer stays hidden even when ticked.
                m_chart.Header.Visible = cbWizHeader.Checked && tbWizHeader.Text.Length > 0;
                m_chart.Footer.Text = tbWizFooter.Text;
                m_chart.Footer.Visible = cbWizFooter.Checked && tbWizFooter.Text.Length > 0;
                m_chart.Legend.Text = tbWizLegend.Text;
                m_chart.Legend.Visible = cbWizLegend.Checked;

                // Ticking restores the data source held by m_originalChart, not any other choice.
                // Unticking detaches the working chart from data.
                if (cbWizDB.Checked)
                {
                    m_chart.DataSource = m_originalChart.DataSource;
                }
                else
                {
                    m_chart.DataSource = null;
                }

                UpdateImage();
            }
        }
        #endregion

        #region Wizard Step3 Property Page
        /// <summary>
        /// Moves the tree selection to the next sibling page. Next is disabled once the last
        /// sibling is reached, and Back is re-enabled. Both handlers read treeView1.SelectedNode
        /// without a null check, so a node must be selected.
        /// </summary>
        private void btnNext_Click(object sender, System.EventArgs e)
        {
            if (treeView1.SelectedNode.NextNode != null)
            {
                treeView1.SelectedNode = treeView1.SelectedNode.NextNode;
                btnNext.Enabled = (treeView1.SelectedNode.NextNode != null);
                btnBack.Enabled = true;
            }
        }

        private void btnBack_Click(object sender, System.EventArgs e)
        {
            if (treeView1.SelectedNode.PrevNode != null)
            {
                treeView1.SelectedNode = treeView1.SelectedNode.PrevNode;
                btnBack.Enabled = (treeView1.SelectedNode.PrevNode != null);
                btnNext.Enabled = true;
            }
        }
        #endregion

        #region Axis Property Page
        /// <summary>
        /// Syncs the axis page with m_axis. Numeric fields have a paired Auto checkbox: in auto
        /// mode the box only displays the chart's value, and in manual mode its text is parsed into
        /// the axis.
        /// </summary>
        void UpdateAxis(bool fromChart)
        {
            // Setting Checked and Text in the fromChart branch raises handlers that call
            // UpdateAxis(false). The flag makes those nested calls return at once, so they cannot
            // write half-loaded controls back to the axis.
            if (updatingAxis || m_axis == null)
                return;
            updatingAxis = true;
            // The combo boxes are filled once, with enum names. Selection is later matched by the
            // enum value's ToString, and write-back turns the name back into a value with
            // Enum.Parse.
            if (cboxAxFmt.Items.Count == 0)
                cboxAxFmt.Items.AddRange(Enum.GetNames(typeof(C1.Win.C1ChartBase.AnnotationFormatEnum)));
            if (cboxAxMethod.Items.Count == 0)
                cboxAxMethod.Items.AddRange(Enum.GetNames(typeof(AnnotationMethodEnum)));
            if (fromChart)
            {
                tbAxMax.Text = m_axis.Max.ToString();
                cbAxMaxAuto.Checked = m_axis.AutoMax;
                tbAxMin.Text = m_axis.Min.ToString();
                cbAxMinAuto.Checked = m_axis.AutoMin;
                tbAxMajor.Text = m_axis.UnitMajor.ToString();
                cbAxMajorAuto.Checked = m_axis.AutoMajor;
                tbAxMinor.Text = m_axis.UnitMinor.ToString();
                cbAxMinorAuto.Checked = m_axis.AutoMinor;
                tbAxOrigin.Text = m_axis.Origin.ToString();
                cbAxOriginAuto.Checked = m_axis.AutoOrigin;
                cbAxVisible.Checked = m_axis.Visible;
                cbAxLog.Checked = m_axis.IsLogarithmic;
                cbAxReversed.Checked = m_axis.Reversed;
                cbAxOnTop.Checked = m_axis.OnTop;
                btnAxCompass.CompassEnum = m_axis.Compass;
                btnAxColor.CurrentColor = m_axis.ForeColor;
                tbAxTitle.Text = m_axis.Text;
                btnAxFont.CurrentFont = m_axis.Font;
                cboxAxFmt.SelectedItem = m_axis.AnnoFormat.ToString();
                cboxAxMethod.SelectedItem = m_axis.AnnoMethod.ToString();
                tbAxFMT.Text = m_axis.AnnoFormatString;
                udAxAnnoRot.Value = m_axis.AnnotationRotation;
            }
            else
            {
                // The Auto flags and display options are written first. The preview is redrawn
                // before the five numeric fields are processed, and auto fields are read back from
                // the chart.
                m_axis.Compass = btnAxCompass.CompassEnum;
                m_axis.AutoMax = cbAxMaxAuto.Checked;
                m_axis.AutoMin = cbAxMinAuto.Checked;
                m_axis.AutoMajor = cbAxMajorAuto.Checked;
                m_axis.AutoMinor = cbAxMinorAuto.Checked;
                m_axis.AutoOrigin = cbAxOriginAuto.Checked;
                m_axis.Visible = cbAxVisible.Checked;
                m_axis.IsLogarithmic = cbAxLog.Checked;
                m_axis.Reversed = cbAxReversed.Checked;
                m_axis.OnTop = cbAxOnTop.Checked;
                UpdateImage();
                // Each of Max, Min, UnitMajor, UnitMinor and Origin follows one pattern. Auto
                // refreshes the text box from the chart; manual parses the text with double.Parse
                // in the current culture. Text that does not parse raises FormatException here,
                // which is why the Validating handler checks the boxes first.
                if (m_axis.AutoMax)
                    tbAxMax.Text = m_axis.Max.ToString();
                else
                    m_axis.Max = double.Parse(tbAxMax.Text);
                if (m_axis.AutoMin)
                    tbAxMin.Text = m_axis.Min.ToString();
                else
                    m_axis.Min = double.Parse(tbAxMin.Text);
                if (m_axis.AutoMajor)
                    tbAxMajor.Text = m_axis.UnitMajor.ToString();
                else
                    m_axis.UnitMajor = double.Parse(tbAxMajor.Text);
                if (m_axis.AutoMinor)
                    tbAxMinor.Text = m_axis.UnitMinor.ToString();
                else
                    m_axis.UnitMinor = double.Parse(tbAxMinor.Text);
                if (m_axis.AutoOrigin)
                    tbAxOrigin.Text = m_axis.Origin.ToString();
                else
                    m_axis.Origin = double.Parse(tbAxOrigin.Text);
                m_axis.ForeColor = btnAxColor.CurrentColor;
                m_axis.Text = tbAxTitle.Text;
                // Both enum combos must hold a selection, because the selected name is converted
                // back to the enum with Enum.Parse.
                m_axis.AnnoFormat = (C1.Win.C1ChartBase.AnnotationFormatEnum)Enum.Parse(typeof(C1.Win.C1ChartBase.AnnotationFormatEnum), cboxAxFmt.SelectedItem as string);
                m_axis.AnnoMethod = (AnnotationMethodEnum)Enum.Parse(typeof(AnnotationMethodEnum), cboxAxMethod.SelectedItem as string);
                m_axis.AnnoFormatString = tbAxFMT.Text;
                // The up-down control's decimal value is cast to int, which truncates any
                // fraction.
                m_axis.AnnotationRotation = (int)udAxAnnoRot.Value;
                m_axis.Font = btnAxFont.CurrentFont;
            }
            updatingAxis = false;
        }

        /// <summary>
        /// Binds one ChartGridStyle to its visibility checkbox, auto checkbox, spacing box and line
        /// button. defSpace is what the spacing box shows while AutoSpace is on.
        /// </summary>
        void UpdateGridline(bool fromChart, ChartGridStyle st, CheckBox cbVis, CheckBox cbAuto, TextBox tbSpacing, double defSpace, LineStyleButton btnLine)
        {
            if (fromChart)
            {
                // In auto mode the displayed spacing is the axis unit, not st.Spacing. For
                // example, with UnitMajor 10 the major spacing box reads "10" whatever Spacing
                // holds.
                if (st.AutoSpace)
                    tbSpacing.Text = defSpace.ToString();
                else
                    tbSpacing.Text = st.Spacing.ToString();
                cbVis.Checked = st.Visible;
                cbAuto.Checked = st.AutoSpace;
                btnLine.LineColor = st.Color;
                btnLine.LineThickness = st.Thickness;
                btnLine.LinePattern = st.Pattern;
            }
            else
            {
                // AutoSpace is written before the spacing text is looked at, so the text is parsed
                // only in manual mode. In auto mode the box is reset to defSpace instead.
                st.Visible = cbVis.Checked;
                st.AutoSpace = cbAuto.Checked;
                if (st.AutoSpace)
                    tbSpacing.Text = defSpace.ToString();
                else
                    st.Spacing = double.Parse(tbSpacing.Text);
                st.Color = btnLine.LineColor;
                st.Thickness = btnLine.LineThickness;
                st.Pattern = btnLine.LinePattern;
            }
        }

        /// <summary>
        /// Major gridlines use UnitMajor as their default spacing and minor gridlines use
        /// UnitMinor. The X-named controls serve whichever axis is current.
        /// </summary>
        void UpdateGridlines(bool fromChart)
        {
            if (updatingGridLines || Axis == null)
                return;
            updatingGridLines = true;
            UpdateGridline(fromChart, Axis.GridMajor, cbAxXMajorGridVisible, cbAxXMajorGridSpacingAuto,
                tbAxXMajorGridSpacing, Axis.UnitMajor, btnAxXMajorLine);
            UpdateGridline(fromChart, Axis.GridMinor, cbAxXMinorGridVisible, cbAxXMinorGridSpacingAuto,
                tbAxXMinorGridSpacing, Axis.UnitMinor, btnAxXMinorLine);
            updatingGridLines = false;
        }

        /// <summary>
        /// The current axis edited by the axis and gridline pages.
        /// </summary>
        Axis Axis
        {
            get
            {
                return m_axis;
            }
            set
            {
                // The axis controls are reloaded only when a different axis instance is assigned.
                // Re-assigning the same axis does not refresh them, and gridline controls are not
                // reloaded here.
                if (m_axis != value)
                {
                    m_axis = value;
                    UpdateAxis(true);
                }
            }
        }

        private void cbAxLog_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateAxis(false);
        }

        /// <summary>
        /// Shared Validating handler for the axis range and gridline spacing boxes. It first maps
        /// the sender to its Auto checkbox. Text that fails to parse or falls outside the axis
        /// range turns Auto back on and returns. A valid user edit turns Auto off so the Validated
        /// handler parses it. e.Cancel is never set, so focus always moves on.
        /// </summary>
        private void tbAxMin_Validating(object sender, System.ComponentModel.CancelEventArgs e)
        {
            TextBox tb = sender as TextBox;
            if (tb != null)
            {
                CheckBox cbAuto = null;
                if (tb == tbAxMin)
                    cbAuto = cbAxMinAuto;
                else if (tb == tbAxMax)
                    cbAuto = cbAxMaxAuto;
                else if (tb == tbAxMajor)
                    cbAuto = cbAxMajorAuto;
                else if (tb == tbAxMinor)
                    cbAuto = cbAxMinorAuto;
                else if (tb == tbAxOrigin)
                    cbAuto = cbAxOriginAuto;
                else if (tb == tbAxXMajorGridSpacing)
                    cbAuto = cbAxXMajorGridSpacingAuto;
                else if (tb == tbAxXMinorGridSpacing)
                    cbAuto = cbAxXMinorGridSpacingAuto;
                // Parse failures and the range checks below end in the same catch, because the
                // range checks signal failure by throwing.
                try
                {
                    double d = double.Parse(tb.Text);
                    // Ranges are checked against the axis's current Min and Max, not against other
                    // boxes' pending text. With Max 100, typing 150 into Min fails; Origin is
                    // accepted only within Min to Max inclusive.
                    if (tb == tbAxMin && d >= Axis.Max)
                        throw new Exception();
                    if (tb == tbAxMax && d <= Axis.Min)
                        throw new Exception();
                    if (tb == tbAxOrigin && d < Axis.Min)
                        throw new Exception();
                    if (tb == tbAxOrigin && d > Axis.Max)
                        throw new Exception();
                }
                catch
                {
                    // Turning Auto on and writing back through UpdateAxis replaces the rejected
                    // text with the chart's value.
                    if (cbAuto != null)
                    {
                        cbAuto.Checked = true;
                        UpdateAxis(false);
                    }
                    return;
                }
                // Modified is true only after user edits, so focus passing through a box unchanged
                // keeps its Auto state.
                if (tb.Modified)
                {
                    if (cbAuto != null)
                        cbAuto.Checked = false;
                }
            }
        }

        /// <summary>
        /// Runs after Validating has settled the Auto checkbox. It writes the axis page back,
        /// parsing only boxes now in manual mode.
        /// </summary>
        private void tbAxMin_Validated(object sender, System.EventArgs e)
        {
            UpdateAxis(false); 
        }

        private void tbAxXMajorGridSpacing_Validated(object sender, System.EventArgs e)
        {
            UpdateGridlines(false); 
        }

        /// <summary>
        /// Applies the chosen font straight to m_axis and shows its name on the button. Cancelling
        /// the dialog leaves the axis unchanged.
        /// </summary>
        private void btnAxFont_Click(object sender, System.EventArgs e)
        {
            if (m_axis != null)
            {
                FontDialog fd = new FontDialog();
                fd.Font = m_axis.Font;
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    m_axis.Font = fd.Font;
                    btnAxFont.Text = m_axis.Font.Name;
                }
            }
        }

        /// <summary>
        /// The Values annotation method shows the format combo and format string controls. Any
        /// other method shows the value-labels button instead. The axis is then written back and
        /// the preview redrawn.
        /// </summary>
        private void cboxAxMethod_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (cboxAxMethod.SelectedItem.ToString() == AnnotationMethodEnum.Values.ToString())
            {
                btnAxLabels.Visible = false;
                cboxAxFmt.Visible = true;
                tbAxFMT.Visible = true;
                lblAxFmt.Visible = true;
                lblAxFmtStr.Visible = true;
            }
            else
            {
                btnAxLabels.Visible = true;
                cboxAxFmt.Visible = false;
                tbAxFMT.Visible = false;
                lblAxFmt.Visible = false;
                lblAxFmtStr.Visible = false;
            }
            UpdateAxis(false);
            UpdateImage();
        }

        /// <summary>
        /// Opens the design-time UITypeEditor registered for the axis ValueLabels collection,
        /// hosted through an EditorServiceContext on this form. It edits the collection in place,
        /// then redraws.
        /// </summary>
        private void button1_Click(object sender, System.EventArgs e)
        {
            if (Axis != null)
            {
                UITypeEditor ed = (UITypeEditor)TypeDescriptor.GetEditor(Axis.ValueLabels, typeof(UITypeEditor));
                EditorServiceContext srv = new EditorServiceContext(this);
                ed.EditValue(srv, srv, Axis.ValueLabels);
                UpdateImage();
            }
        }

        /// <summary>
        /// Redraws only when not inside an UpdateAxis pass. When UpdateAxis(true) set the checkbox
        /// itself, the flag is still set, so nothing is written and no redraw happens.
        /// </summary>
        private void cbAxVisible_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateAxis(false);
            if( !updatingAxis ) UpdateImage();
        }

        /// <summary>
        /// Same pattern as the axis checkboxes, guarded by the gridline update flag.
        /// </summary>
        private void cbAxXMajorGridVisible_CheckedChanged(object sender, System.EventArgs e)
        {
            UpdateGridlines(false);
            if (!updatingGridLines)
                UpdateImage();
        }
        #endregion

        #region Style And Misc Property Page
        /// <summary>
        /// Unlike Axis, assigning a style always reloads the style page, even when the same style
        /// is assigned again.
        /// </summary>
        Style Style
        {
            get
            {
                return m_style;
            }
            set
            {
                m_style = value;
                UpdateStyle(true);
            }
        }

        /// <summary>
        /// Works out which chart element owns m_style by comparing references with the chart,
        /// legend, chart area, header and footer styles. It then shows the controls that element
        /// supports and copies in the direction fromChart gives.
        /// </summary>
        void UpdateStyle(bool fromChart)
        {
            if (m_style == null || updatingStyle)
                return;
            updatingStyle = true;
            Title title = null;
            Legend legend = null;
            bool isChart = (Style == m_chart.Style);
            bool isLegend = (Style == m_chart.Legend.Style);
            bool isChartArea = (this.Style == m_chart.ChartArea.Style);
            // One checkbox serves two meanings: antialiasing for the chart style and inversion for
            // the chart area style. Its caption and value are set below to match.
            cbAA.Visible = isChart || isChartArea;
            lblStyleOrientation.Visible = isLegend;
            cboxStyleOrientation.Visible = isLegend;
            // Header is tested before footer and legend. Any other style leaves title and legend
            // null, which hides the text, visibility and compass controls.
            if (Style == m_chart.Header.Style)
                title = m_chart.Header;
            else if (Style == m_chart.Footer.Style)
                title = m_chart.Footer;
            else if (isLegend)
            {
                legend = m_chart.Legend;
                if (cboxStyleOrientation.Items.Count == 0)
                    cboxStyleOrientation.Items.AddRange(Enum.GetNames(typeof(LegendOrientationEnum)));
            }
            else if (isChart)
            {
                cbAA.Checked = m_chart.UseAntiAlias;
                cbAA.Text = LocalizationStrings.DI("Antialiasing");
            }
            else if (isChartArea)
            {
                cbAA.Text = LocalizationStrings.DI("Inverted");
                cbAA.Checked = m_chart.ChartArea.Inverted;
            }
            bool hasText = (title != null || legend != null);
            cbStyleVisible.Visible = hasText;
            tbStyleText.Visible = hasText;
            btnStyleCompass.Visible = hasText;
            lblStyleText.Visible = hasText;
            if (fromChart)
            {
                btnStyleFC.CurrentColor = m_style.ForeColor;
                // The fill and border buttons take the whole style object, and write back through
                // ApplyFill and ApplyBorderTo.
                btnStyleFill.CurrentStyle = m_style;
                btnStyleBorder.AssignedStyle = m_style;
                btnStyleFont.CurrentFont = m_style.Font;
                if (title != null)
                {
                    cbStyleVisible.Checked = title.Visible;
                    tbStyleText.Text = title.Text;
                    btnStyleCompass.CompassEnum = title.Compass;
                }
                else if (legend != null)
                {
                    cbStyleVisible.Checked = legend.Visible;
                    tbStyleText.Text = legend.Text;
                    btnStyleCompass.CompassEnum = legend.Compass;
                    cboxStyleOrientation.SelectedItem = legend.Orientation.ToString();
                }
            }
            else
            {
                m_style.ForeColor = btnStyleFC.CurrentColor;
                btnStyleFill.ApplyFill(m_style);
                btnStyleBorder.ApplyBorderTo(m_style);
                m_style.Font = btnStyleFont.CurrentFont;
                if (title != null)
                {
                    title.Visible = cbStyleVisible.Checked;
                    title.Text = tbStyleText.Text;
                    title.Compass = btnStyleCompass.CompassEnum;
                }
                else if (legend != null)
                {
                    legend.Visible = cbStyleVisible.Checked;
                    legend.Text = tbStyleText.Text;
                    legend.Compass = btnStyleCompass.CompassEnum;
                    // Orientation is written only when the combo has a selection, because
                    // Enum.Parse needs a name.
                    if (cboxStyleOrientation.SelectedItem != null)
                        legend.Orientation = (LegendOrientationEnum)Enum.Parse(typeof(LegendOrientationEnum), cboxStyleOrientation.SelectedItem as string);
                }
            }
            updatingStyle = false;
        }

        /// <summary>
        /// Shared handler for the style controls. It redraws only when the write-back was not
        /// suppressed by an update already running.
        /// </summary>
        private void btnStyleFill_Click(object sender, System.EventArgs e)
        {
            UpdateStyle(false);
            if (!updatingStyle)
                UpdateImage();
        }

        /// <summary>
        /// Writes the dual-use checkbox to whichever property the current style stands for. Only
        /// the Inverted case redraws the preview. This also runs when UpdateStyle sets Checked, and
        /// then it writes back the value just read.
        /// </summary>
        private void cbAA_CheckedChanged(object sender, System.EventArgs e)
        {
            if (Style == m_chart.Style)
                m_chart.UseAntiAlias = cbAA.Checked;
            else if (Style == m_chart.ChartArea.Style)
            {
                m_chart.ChartArea.Inverted = cbAA.Checked;
                UpdateImage();
            }
        }

        /// <summary>
        /// Changes are written back only while the step-2 tab is selected.
        /// </summary>
        private void cbWizHeader_CheckedChanged(object sender, System.EventArgs e)
        {
            if (tabControl1.SelectedTab == tpWiz2)
                UpdateWizardStep2(false);
        }
        #endregion

        #region Data Series Property Page
        /// <summary>
        /// The chart group the series page edits. With none chosen the getter falls back to the
        /// first chart group, but the setter passes the raw value, possibly null, to the binding
        /// editor.
        /// </summary>
        ChartGroup Group
        {
            get
            {
                if (m_group == null) return m_chart.ChartGroups[0];
                return m_group;
            }
            set
            {
                m_group = value;
                bindingEditor1.Group = m_group;
            }
        }

        /// <summary>
        /// Group 1 counts as visible when its data node is in the tree. Setting true inserts the
        /// group-1 data and Y2 axis nodes when the page flags allow them; setting false removes
        /// both nodes.
        /// </summary>
        bool IsGroup1Visible
        {
            get
            {
                return treeView1.Nodes.Contains(m_dataGroup1Node);
            }
            set
            {
                if (value)
                {
                    if (!IsGroup1Visible)
                    {
                        if (HasNode(PropertyPageFlags.Group1Data) && !treeView1.Nodes.Contains(m_dataGroup1Node))
                        {
                            // The nodes go in at fixed positions 2 and 5. The Y2 position counts
                            // the data node inserted just before it.
                            treeView1.Nodes.Insert(2, m_dataGroup1Node);
                            m_dataGroup1Node.Expand();
                        }
                        if (HasNode(PropertyPageFlags.AxisY2) && !treeView1.Nodes.Contains(m_axisY2Node))
                        {
                            treeView1.Nodes.Insert(5, m_axisY2Node);
                            m_axisY2Node.Expand();
                        }
                    }
                    // The group-0 node gets a suffix only while group 1 is also listed, to tell
                    // the two apart.
                    m_dataGroup0Node.Text = LocalizationStrings.DI("Data") + " [Group0]";
                }
                else
                {
                    if (treeView1.Nodes.Contains(m_dataGroup1Node))
                        treeView1.Nodes.Remove(m_dataGroup1Node);
                    if (treeView1.Nodes.Contains(m_axisY2Node))
                        treeView1.Nodes.Remove(m_axisY2Node);
                    m_dataGroup0Node.Text = LocalizationStrings.DI("Data");
                }
                EnsureSelectedNodeVisible();
            }
        }

        /// <summary>
        /// Rebuilds the series list and its icons from Group, sets which editing controls suit the
        /// group's chart type, restores a valid selection and redraws. It is called after every
        /// edit that changes series or their appearance.
        /// </summary>
        void RefreshSeries()
        {
            // The binding editor is shown only when the chart has a data source that is not an
            // empty string.
            bindingEditor1.Visible = (m_chart.DataSource != null && m_chart.DataSource as string != string.Empty);
            if (bindingEditor1.Chart == null)
                bindingEditor1.Chart = m_chart;
            bindingEditor1.Group = Group;
            cbStacked.Checked = Group.Stacked;
            // The old selection is kept and clamped to the rebuilt list. For example, with 3
            // series and index 2 selected, removing one leaves 2 items, so the index becomes 1; -1
            // becomes 0.
            int selitem = lbDataSeries.SelectedIndex;
            lbDataSeries.BeginUpdate();
            // Icons and items are cleared together and added in the same loop, so image i always
            // belongs to series i.
            ilSeries.Images.Clear();
            lbDataSeries.Items.Clear();
            for (int i = 0; i < Group.ChartData.SeriesList.Count; i++)
            {
                ChartDataSeries ser = Group.ChartData[i];
                lbDataSeries.Items.Add(ser);
                Bitmap bmp = DesignerHelpers.CreateLegendIcon(ilSeries.ImageSize, ser, Group, m_chart.ChartArea.PlotArea.ForeColor, m_chart.ChartArea.PlotArea.BackColor);
                ilSeries.Images.Add(bmp);
            }
            if (selitem < 0)
                selitem = 0;
            else if (selitem >= lbDataSeries.Items.Count)
                selitem = lbDataSeries.Items.Count - 1;
            if (Group.ChartData.SeriesList.Count > 0)
            {
                // Filled series have no symbol or smoothing controls. HiLo, Candle and
                // HiLoOpenClose keep the line-style button. Other filled types use the plain color
                // button, moved into the line button's place.
                if (DesignerHelpers.IsFilledSeries(Group))
                {
                    btnSymbol.Visible = false;
                    cbLineSmoothed.Visible = false;
                    if (Group.ChartType == Chart2DTypeEnum.HiLo ||
                        Group.ChartType == Chart2DTypeEnum.Candle ||
                        Group.ChartType == Chart2DTypeEnum.HiLoOpenClose)
                    {
                        btnLine.Visible = true;
                        btnSerColor.Visible = false;
                    }
                    else
                    {
                        btnLine.Visible = false;
                        btnSerColor.Visible = true;
                        btnSerColor.Location = btnLine.Location;
                    }
                }
                else
                {
                    btnSymbol.Visible = true;
                    cbLineSmoothed.Visible = true;
                    btnLine.Visible = true;
                    btnSerColor.Visible = false;
                }
                tbSerLabel.Visible = true;
                lblSerText.Visible = true;
                btnRemoveSeries.Enabled = true;
            }
            else
            {
                // With no series every editing control is hidden and removal is disabled.
                btnSymbol.Visible = false;
                cbLineSmoothed.Visible = false;
                btnLine.Visible = false;
                btnSerColor.Visible = false;
                tbSerLabel.Visible = false;
                lblSerText.Visible = false;
                btnRemoveSeries.Enabled = false;
            }
            lbDataSeries.EndUpdate();
            // Setting the index after EndUpdate raises SelectedIndexChanged, which loads the
            // selected series into the controls. When the list is empty the clamped 0 fails the
            // check and nothing is selected.
            if (selitem < lbDataSeries.Items.Count)
                lbDataSeries.SelectedIndex = selitem;
            UpdateImage();
        }

        /// <summary>
        /// Loads the selected series into the editing controls. The line button and the plain color
        /// button both take the series line color, smoothing reflects a Spline fit type, and a hint
        /// marks the label when the series has no points.
        /// </summary>
        private void lvSeries_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            if (lbDataSeries.SelectedIndex >= 0)
            {
                btnRemoveSeries.Enabled = true;
                ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
                btnLine.LineColor = ser.LineStyle.Color;
                btnSerColor.CurrentColor = ser.LineStyle.Color;
                btnLine.LinePattern = ser.LineStyle.Pattern;
                btnLine.LineThickness = ser.LineStyle.Thickness;
                btnSymbol.SymbolColor = ser.SymbolStyle.Color;
                btnSymbol.SymbolSize = ser.SymbolStyle.Size;
                btnSymbol.SymbolShape = ser.SymbolStyle.Shape;
                btnSymbol.SymbolOutlineColor = ser.SymbolStyle.OutlineColor;
                btnSymbol.SymbolLineThickness = ser.SymbolStyle.OutlineWidth;
                tbSerLabel.Text = ser.Label;
                cbLineSmoothed.Checked = ser.FitType == FitTypeEnum.Spline;
                SetHint(lblSerText, ser.PointData.Length == 0);
                bindingEditor1.DataSeries = ser;
            }
        }

        /// <summary>
        /// Writes the line button's style to the selected series, then rebuilds the list so its
        /// icon shows the change.
        /// </summary>
        private void btnLineColor_Click(object sender, System.EventArgs e)
        {
            if (lbDataSeries.SelectedIndex >= 0)
            {
                ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
                ser.LineStyle.Color = btnLine.LineColor;
                ser.LineStyle.Pattern = btnLine.LinePattern;
                ser.LineStyle.Thickness = btnLine.LineThickness;
                RefreshSeries();
            }
        }

        private void btnSymColor_Click(object sender, System.EventArgs e)
        {
            if (lbDataSeries.SelectedIndex >= 0)
            {
                ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
                ser.SymbolStyle.Color = btnSymbol.SymbolColor;
                ser.SymbolStyle.Size = btnSymbol.SymbolSize;
                ser.SymbolStyle.Shape = btnSymbol.SymbolShape;
                ser.SymbolStyle.OutlineColor = btnSymbol.SymbolOutlineColor;
                ser.SymbolStyle.OutlineWidth = btnSymbol.SymbolLineThickness;
                RefreshSeries();
            }
        }

        /// <summary>
        /// RefreshSeries first restores the old clamped selection, then SelectedItem moves it to
        /// the new series, which loads that series into the controls.
        /// </summary>
        private void btnAddSeries_Click(object sender, System.EventArgs e)
        {
            ChartDataSeries ser = Group.ChartData.SeriesList.AddNewSeries();
            RefreshSeries();
            lbDataSeries.SelectedItem = ser;
        }

        private void btnRemoveSeries_Click(object sender, System.EventArgs e)
        {
            if (lbDataSeries.SelectedIndex >= 0)
            {
                ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
                Group.ChartData.SeriesList.Remove(ser);
                RefreshSeries();
            }
        }

        /// <summary>
        /// Updates the label on every keystroke and does not redraw.
        /// </summary>
        private void tbSerLabel_TextChanged(object sender, System.EventArgs e)
        {
            if (lbDataSeries.SelectedIndex >= 0)
            {
                ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
                ser.Label = tbSerLabel.Text;
            }
        }

        /// <summary>
        /// The checkbox switches only between Line and Spline, so a series with any other fit type
        /// is left unchanged either way.
        /// </summary>
        private void cbLineSmoothed_CheckedChanged(object sender, System.EventArgs e)
        {
            if (lbDataSeries.SelectedIndex >= 0)
            {
                ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
                if (cbLineSmoothed.Checked)
                {
                    if (ser.FitType == FitTypeEnum.Line)
                        ser.FitType = FitTypeEnum.Spline;
                }
                else
                {
                    if (ser.FitType == FitTypeEnum.Spline)
                        ser.FitType = FitTypeEnum.Line;
                }
                UpdateImage();
            }            
        }

        private void btnSerColor_Click(object sender, System.EventArgs e)
        {
            if (lbDataSeries.SelectedIndex >= 0)
            {
                ChartDataSeries ser = Group.ChartData[lbDataSeries.SelectedIndex];
                ser.LineStyle.Color = btnSerColor.CurrentColor;
                RefreshSeries();
            }
        }

        /// <summary>
        /// Stacking is a setting of the whole group, not of the selected series.
        /// </summary>
        private void cbStacked_CheckedChanged(object sender, System.EventArgs e)
        {
            Group.Stacked = cbStacked.Checked;
            UpdateImage();
        }
        #endregion

        #region CData Editor Property Page
        /// <summary>
        /// In wizard mode, leaving a row applies the grid edits to the chart and redraws. Rows
        /// whose cells are all DBNull, such as a fresh blank row, are skipped. changingCell blocks
        /// re-entry if applying the changes moves the current cell.
        /// </summary>
        private void chartDataEditor1_CurrentCellChanged(object sender, System.EventArgs e)
        {
            if (m_isWizard && !changingCell)
            {
                int row = chartDataEditor1.DataGrid.CurrentRowIndex;
                if (row >= 0)
                {
                    bool allempty = true;
                    for (int x=0; x < chartDataEditor1.DataTable.Columns.Count; x++)
                    {
                        object dbVal = chartDataEditor1.DataGrid[row, x];
                        if (!(dbVal is System.DBNull)) { allempty = false; break; }
                    }
                    if (allempty)
                        return;
                    changingCell = true;
                    chartDataEditor1.ApplyChanges();
                    UpdateImage();
                    changingCell = false;
                }
            }
        }
        #endregion

        #region Data Bding Property Page
        /// <summary>
        /// Selects the combo entry matching the chart's data source. Setting SelectedIndex raises
        /// cboxDataSource_SelectedIndexChanged, which calls back here, and initBinding ends that
        /// recursion. For web charts an existing selection is kept; otherwise it is set to
        /// WebDataSource. Array.IndexOf returns -1 when the source is not listed, which clears the
        /// selection.
        /// </summary>
        private void InitDataBinding()
        {
            if (initBinding)
                return;
            initBinding = true;
            if (m_originalChart.m_webChart != null)
            {
                if (cboxDataSource.SelectedIndex == -1)
                    cboxDataSource.SelectedIndex = Array.IndexOf(m_dataSources, WebDataSource);
            }
            else
                cboxDataSource.SelectedIndex = Array.IndexOf(m_dataSources, m_chart.DataSource);
            SetHint(cboxDataSource, m_chart.DataSource == null);
            initBinding = false;
        }

        private void cboxDataSource_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // m_dataSources runs parallel to the combo items, and a null entry means no data
            // source. For web charts the entry is a name resolved through DesignTimeData against
            // the web control; other charts use the entry itself.
            object val = m_dataSources[cboxDataSource.SelectedIndex];
            if (m_originalChart.m_webChart != null)
            {
                if (val != null)
                {
                    m_chart.DataSource = System.Web.UI.Design.DesignTimeData.GetSelectedDataSource((IComponent)m_originalChart.m_webChart, val.ToString());
                }
                else
                {
                    m_chart.DataSource = null;
                }
            }
            else
            {
                m_chart.DataSource = val;
            }
            bindingEditor1.Chart = m_chart;
            if (m_isWizard)
                RefreshSeries();
            // Re-syncs the combo and hint after the change. When this handler was raised from
            // InitDataBinding, the guard flag makes this call return immediately.
            InitDataBinding();
        }

        private void cbDBAxisTitles_CheckedChanged(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// When ticked, each series bound to a Y data field takes that field name as its label.
        /// Series with an empty field keep their label, and unticking restores nothing.
        /// </summary>
        private void cbDBSeriesLabels_CheckedChanged(object sender, System.EventArgs e)
        {
            if (cbDBSeriesLabels.Checked)
            {
                ChartDataSeriesCollection ds = Group.ChartData.SeriesList;
                foreach (ChartDataSeries cds in ds)
                {
                    if (cds.Y.DataField.Length > 0)
                        cds.Label = cds.Y.DataField;
                }
            }
        }

        /// <summary>
        /// Shared handler for binding edits; it only redraws the preview.
        /// </summary>
        private void DataBindingChanged(object sender, System.EventArgs e)
        {
            UpdateImage();
        }
        #endregion
	}
    #endregion

}
