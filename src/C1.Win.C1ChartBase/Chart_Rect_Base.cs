/*
 * Measures and draws a chart legend whose entries are stacked in columns or set side by side in
 * rows that wrap. The file also defines event arguments for chart elements and a four-sided margin
 * that uses -1 for an unset side. ResolveOrientation turns the stored layout mode and compass side
 * into one of two paths: the Vert methods fill columns top to bottom, and the Hor methods fill
 * rows left to right. The width and height passes share counts through fields: column or row
 * counts, entries per column or row, row height and column width, which the other pass and the
 * draw step then read. Entries come from the IChartSeriesInfo returned by GetSeriesInfo, and
 * drawing reports each entry's rectangle back to it through SetSeriesRect.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Security.Cryptography.X509Certificates;
using System.Xml.Serialization;
using C1.Util.Localization;

using C1.Util.Styles;
using C1.Util.Styles.Borders;


namespace C1.Win.C1ChartBase
{
    /// <summary>
    /// Defines  base class for C1Chart legend.
    /// </summary>
    [System.ComponentModel.TypeConverterAttribute(typeof(c1ChartTypeConverter))]
    public class baseChartLegend : baseChartRect
    {
        /// <summary>
        /// Entries source. Every measuring and drawing method clears it first, and only a finished
        /// draw stores it again, so the base GetSeriesInfo finds entries only after a draw unless a
        /// subclass overrides it.
        /// </summary>
        protected internal IChartSeriesInfo m_seriesInfo = null;
        /// <summary>
        /// Width of the image slot placed before each label. GetMaxLabelWidth and the packing
        /// branch of GetContentHeightHor set it through GetImageWidth.
        /// </summary>
        protected internal int m_imageWidth = 0;
        /// <summary>
        /// Stored layout mode. ResolveOrientation reduces it to Option2 or Option3 to pick the Vert
        /// or Hor path. Option5 and Option4 also switch those paths to packing entries one by one
        /// by their own size.
        /// </summary>
        internal OpMode LayoutMode = OpMode.Option1;
        /// <summary>
        /// Number of columns on the Vert path. GetContentWidthVert computes it and
        /// GetContentHeightVert reads it.
        /// </summary>
        protected internal int m_col = 1;
        /// <summary>
        /// Column width: the widest label plus the image slot. On the packing Hor path it is
        /// instead the widest packed row.
        /// </summary>
        protected internal int m_colw = 0;
        /// <summary>
        /// Entries per column on the Vert path. It limits how many entries DrawVert puts in a
        /// column before moving right.
        /// </summary>
        protected internal int m_colser = 0;
        /// <summary>
        /// Height of the header (base content plus an optional title line) above the entries, set
        /// by GetContentHeightVert.
        /// </summary>
        protected internal int m_hh = 0;
        /// <summary>
        /// Vertical alignment applied to labels while DrawHor runs.
        /// </summary>
        protected internal C1.Util.Styles.AlignVertEnum m_alignvert = C1.Util.Styles.AlignVertEnum.Center;
        /// <summary>
        /// Number of rows on the Hor path, computed by GetContentHeightHor.
        /// </summary>
        protected internal int m_row = 1;
        /// <summary>
        /// Row height: the tallest label after AdjustRowHeight. On the packing Vert path it is
        /// instead the tallest packed column.
        /// </summary>
        protected internal int m_rowh = 0;
        /// <summary>
        /// Entries per row on the Hor path. GetContentWidthHor multiplies the column width by it
        /// once there is more than one row.
        /// </summary>
        protected internal int m_rowser = 0;
        /// <summary>
        /// Horizontal space the style's insets take, saved by GetContentWidthHor so
        /// GetContentHeightHor can subtract it from the available width.
        /// </summary>
        protected internal int m_dx = 0;
        /// <summary>
        /// Turns off wrapping and marks the style as default, and places the legend on the east
        /// side.
        /// </summary>
        public baseChartLegend(baseChartStyle c1Style, iChartRect ctrl)
            : base(c1Style, ctrl)
        {
            if (c1Style != null)
            {
                m_ChartStyle.utilStyle().SetAttribute(StyleAttributesEnum.Wrap, false);
            }
            m_compass = CompassEnum.East;
            m_regionCode = 4;
            if (m_ChartStyle != null)
            {
                m_ChartStyle.setAsDefaultStyle(true);
            }
        }

        /// <summary>
        /// Hook for the entries to lay out. The base returns the cached field, which is cleared
        /// before each use.
        /// </summary>
        protected virtual IChartSeriesInfo GetSeriesInfo()
        {
            return m_seriesInfo;
        }

        /// <summary>
        /// The order matters. On the Option3 path the height pass sets m_row and m_rowser, which
        /// the width pass reads. Otherwise the width pass sets m_col, m_colser and m_hh for the
        /// height pass.
        /// </summary>
        protected override Size GetContentSize(Graphics g, Size sz)
        {
            Size size = new Size(-1, -1);
            OpMode s = ResolveOrientation();
            if (s == OpMode.Option3)
            {
                size.Height = GetContentHeight(g, sz.Width);
                size.Width = GetContentWidth(g, sz.Height);
            }
            else
            {
                size.Width = GetContentWidth(g, sz.Height);
                size.Height = GetContentHeight(g, sz.Width);
            }
            return size;
        }

        protected override int GetContentWidth(Graphics g, int height)
        {
            OpMode s = ResolveOrientation();
            if (s == OpMode.Option3)
            {
                return GetContentWidthHor(g, height);
            }
            else
            {
                return GetContentWidthVert(g, height);
            }
        }

        /// <summary>
        /// Chooses how many columns the entries need to fit the given height and returns the width
        /// those columns take, never less than the base width.
        /// </summary>
        protected int GetContentWidthVert(Graphics g, int height)
        {
            m_seriesInfo = null;
            int width = base.GetContentWidth(g, height);
            IChartSeriesInfo l = GetSeriesInfo();
            if ((l != null) && (l.Count > 0))
            {
                int hh = 0;
                m_col = 1;
                // With m_col reset to 1, this measures every entry in a single column. It also
                // refreshes m_hh and m_rowh.
                int rowh = GetContentHeightVert(g, 100000);
                // A legend on the north or south side is given a reduced height budget via
                // AxisMath.Halve.
                if (m_compass == CompassEnum.North || m_compass == CompassEnum.South)
                {
                    height = AxisMath.Halve(height);
                }
                string[] labels = l.GetLabels();
                int si;
                int h;
                // Packing mode: labels are stacked by their own heights, and a label that would
                // overflow starts a new column. m_rowh ends up as the tallest column total. For
                // example, heights 10, 10 and 15 with a budget of 25 give two columns, and m_rowh
                // is 20.
                if (LayoutMode == OpMode.Option5)
                {
                    m_col = 1;
                    m_rowh = 0;
                    rowh = 0;
                    for (si = 0; si < labels.Length; si++)
                    {
                        h = m_ChartStyle.GetContentHeight(g, 10000, labels[si], null);
                        rowh += h;
                        if (rowh > height)
                        {
                            m_col++;
                            rowh = h;
                        }
                        if (rowh > m_rowh)
                        {
                            m_rowh = rowh;
                        }
                    }
                }
                else
                {
                    // Only when a single column is too tall are several columns needed. If the
                    // header already fills the height, each entry gets its own column.
                    if (rowh > height)
                    {
                        if (height > m_hh)
                        {
                            // Columns needed for the entry area below the header, plus one.
                            m_col = AxisMath.Divide(rowh - m_hh, height - m_hh) + 1;
                        }
                        else
                        {
                            m_col = l.Count;
                        }
                        if (m_rowh != 0)
                        {
                            // Entries that fit under the header in one column, at least 1. This
                            // caps the per-column count in the loop below.
                            hh = AxisMath.Divide(height - m_hh, m_rowh);
                            if (hh < 1)
                            {
                                hh = 1;
                            }
                        }
                    }
                    m_colser = AxisMath.Divide(l.Count, m_col);
                    if (hh == 0)
                    {
                        hh = l.Count;
                    }
                    // Grows the per-column count up to the cap, then adds columns, until columns ×
                    // per column covers every entry. For example, 6 entries with 2 columns, a cap
                    // of 2 and a starting count of 3: the count is cut to 2, 2×2 < 6 so a third
                    // column is added, and 2×3 reaches 6, which ends the loop.
                    while (true)
                    {
                        if (m_colser > hh)
                        {
                            m_colser = hh;
                        }
                        if (m_colser < 1)
                        {
                            m_colser = 1;
                        }
                        if (m_colser * m_col >= l.Count)
                        {
                            break;
                        }
                        if (m_colser < hh)
                        {
                            m_colser = m_colser + 1;
                        }
                        else
                        {
                            m_col = m_col + 1;
                            m_colser = AxisMath.Divide(l.Count, m_col);
                        }
                    }
                    // Drops a trailing column that would stay empty because the columns before it
                    // already hold every entry.
                    if (m_colser * (m_col - 1) >= l.Count)
                    {
                        m_col--;
                    }
                }
                if (m_col > l.Count)
                {
                    m_col = l.Count;
                }
                // Also sets m_imageWidth, which drawing uses later.
                int ww = GetMaxLabelWidth(g, height, labels);
                m_colw = ww;
                if (m_col > 1)
                {
                    ww = ww * m_col;
                }
                Rectangle rr = new Rectangle(0, 0, ww, height);
                // Adds back the horizontal space the style's innermost rectangle takes from the
                // outer one, so borders and padding are included in the width.
                rr = m_ChartStyle.GetInnermostRect(rr);
                ww = ww + (ww - rr.Width);
                if (ww > width)
                {
                    width = ww;
                }

            }
            return width;
        }

        /// <summary>
        /// Returns the width of one row of entries, never less than the base width. It uses the row
        /// layout that GetContentHeightHor last computed.
        /// </summary>
        protected virtual int GetContentWidthHor(Graphics g, int height)
        {
            m_seriesInfo = null;
            int width = base.GetContentWidth(g, height);
            IChartSeriesInfo l = GetSeriesInfo();
            if ((l != null) && (l.Count > 0))
            {
                int ww;
                // In packing mode, m_colw already holds the widest packed row, image slots
                // included.
                if (LayoutMode == OpMode.Option4)
                {
                    ww = m_colw;
                }
                else
                {
                    String[] labels = l.GetLabels();
                    ww = GetMaxLabelWidth(g, height, labels);
                    m_colw = ww;
                    // With several rows the width is one column per entry in a row. With a single
                    // row, every label sits side by side.
                    if (m_row > 1)
                    {
                        ww = ww * m_rowser;
                    }
                    else
                    {
                        ww = ww * labels.Length;
                    }
                }
                Rectangle rr = new Rectangle(0, 0, ww, height);
                rr = m_ChartStyle.GetInnermostRect(rr);
                // Saves the inset width for GetContentHeightHor before adding it back into the
                // result.
                m_dx = ww - rr.Width;
                ww = ww + (ww - rr.Width);
                if (ww > width)
                {
                    width = ww;
                }
            }
            return width;
        }

        protected override int GetContentHeight(Graphics g, int width)
        {
            OpMode s = ResolveOrientation();
            if (s == OpMode.Option3)
            {
                return GetContentHeightHor(g, width);
            }
            return GetContentHeightVert(g, width);
        }

        /// <summary>
        /// Returns the base height plus an optional title line plus the rows of entries in the
        /// tallest column.
        /// </summary>
        protected virtual int GetContentHeightVert(Graphics g, int width)
        {
            m_seriesInfo = null;
            int height = base.GetContentHeight(g, width);
            IChartSeriesInfo l = GetSeriesInfo();
            // Without entries the header height is just the base height.
            m_hh = height;
            if ((l != null) && (l.Count > 0))
            {
                if ((Text != null) && (Text.Length > 0))
                {
                    // One line of the style's font, measured from a sample string, reserves room
                    // for the title.
                    height += m_ChartStyle.GetContentHeight(g, width, "Ag", null);
                }
                m_hh = height;
                if (LayoutMode == OpMode.Option5)
                {
                    // In packing mode, m_rowh holds the tallest column total from
                    // GetContentWidthVert.
                    height += m_rowh;
                }
                else
                {
                    String[] labels = l.GetLabels();
                    m_rowh = GetMaxLabelHeight(g, width, labels);
                    // m_colser comes from the preceding width pass, so this branch depends on that
                    // pass having run first.
                    if (m_col > 1)
                    {
                        height += (m_rowh) * m_colser;
                    }
                    else
                    {
                        height += (m_rowh) * labels.Length;
                    }
                }
            }
            return height;
        }

        /// <summary>
        /// Chooses how many rows the entries need to fit the given width and returns the base
        /// height plus a title line and those rows.
        /// </summary>
        protected int GetContentHeightHor(Graphics g, int width)
        {
            m_seriesInfo = null;
            int height = 0;
            // Resetting to one row makes the width call below measure every entry side by side,
            // outside packing mode.
            m_row = 1;
            m_rowser = 0;
            int rw = GetContentWidthHor(g, 100000);
            // A legend on the east or west side is given a reduced width budget.
            if (m_compass == CompassEnum.East || m_compass == CompassEnum.West)
            {
                width = AxisMath.Halve(width);
            }
            int height0 = base.GetContentHeight(g, width);
            IChartSeriesInfo l = GetSeriesInfo();
            if ((l != null) && (l.Count > 0))
            {
                String[] labels = l.GetLabels();
                int si;
                int rh;

                // Packing mode: each label's width plus the image slot is summed, and a label that
                // would overflow starts a new row. m_colw ends up as the widest row.
                if (LayoutMode == OpMode.Option4)
                {
                    m_row = 1;
                    m_colw = 0;
                    rw = 0;
                    m_imageWidth = GetImageWidth(g, 10000);
                    for (si = 0; si < labels.Length; si++)
                    {
                        rh = m_ChartStyle.GetContentWidth(g, 10000, labels[si], null) + m_imageWidth;
                        rw += rh;
                        if (rw > width)
                        {
                            m_row++;
                            rw = rh;
                        }
                        if (rw > m_colw)
                        {
                            m_colw = rw;
                        }
                    }
                }
                else
                {
                    if (rw > width)
                    {
                        // Rows needed for the single-row width, plus one. The local height is
                        // reused here as the cap on entries per row: the inset-free width divided
                        // by the column width, at least 1.
                        m_row = AxisMath.Divide(rw, width) + 1;
                        if (m_colw != 0)
                        {
                            height = AxisMath.Divide(width - m_dx, m_colw);
                            if (height < 1)
                            {
                                height = 1;
                            }
                        }
                    }
                    m_rowser = AxisMath.Divide(l.Count, m_row);
                    if (height == 0)
                    {
                        height = l.Count;
                    }
                    // Same search as the column loop in GetContentWidthVert, applied to rows and
                    // entries per row.
                    while (true)
                    {
                        if (m_rowser > height)
                        {
                            m_rowser = height;
                        }
                        if (m_rowser < 1)
                        {
                            m_rowser = 1;
                        }
                        if (m_rowser * m_row >= l.Count)
                        {
                            break;
                        }
                        if (m_rowser < height)
                        {
                            m_rowser = m_rowser + 1;
                        }
                        else
                        {
                            m_row = m_row + 1;
                            m_rowser = AxisMath.Divide(l.Count, m_row);
                        }
                    }
                }

                if (m_row > l.Count)
                {
                    m_row = l.Count;
                }
                int hh1 = m_ChartStyle.GetContentHeight(g, width, "Ag", null);
                if ((Text != null) && (Text.Length > 0))
                {
                    height0 += hh1;
                }
                m_rowh = GetMaxLabelHeight(g, width, labels);
                // Unlike the Vert height pass, the row height here goes through AdjustRowHeight
                // before rows are summed.
                m_rowh = AdjustRowHeight(m_rowh);
                height0 += m_row * m_rowh;
            }
            return height0;
        }

        /// <summary>
        /// Hook that lets a subclass change the measured row height. The base returns it unchanged.
        /// </summary>
        protected virtual int AdjustRowHeight(int rh)
        {
            return rh;
        }

        /// <summary>
        /// The image slot is as wide as a five-character sample string in the style's font.
        /// </summary>
        protected virtual int GetImageWidth(Graphics g, int height)
        {
            return m_ChartStyle.GetContentWidth(g, height, "00000", null);
        }

        /// <summary>
        /// Hook called once per drawn entry with the image slot, the full entry string and its
        /// index. The base draws nothing.
        /// </summary>
        [
        System.ComponentModel.BrowsableAttribute(false),
        System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)
        ]
        public virtual void DrawLegendImage(Graphics g, Rectangle r, string s, int si)
        {
        }
        /// <summary>
        /// Draws through the path that ResolveOrientation picks, so it matches the layout measured
        /// before.
        /// </summary>
        [
        System.ComponentModel.BrowsableAttribute(false),
        System.ComponentModel.EditorBrowsableAttribute(EditorBrowsableState.Never)
        ]
        public override void Draw(Graphics g, Rectangle r)
        {
            OpMode s = ResolveOrientation();
            if (s == OpMode.Option3)
            {
                DrawHor(g, r);
            }
            else
            {
                DrawVert(g, r);
            }
        }

        /// <summary>
        /// Draws the frame and title, then the entries top to bottom, moving to the next column
        /// when one is full. It records each entry's rectangle and caches the entries source when
        /// done.
        /// </summary>
        protected void DrawVert(Graphics g, Rectangle r)
        {
            m_seriesInfo = null;
            if (m_visible == true)
            {
                Rectangle clipRect = new Rectangle(m_location, m_size);
                if (clipRect.IntersectsWith(r) == true)
                {
                    m_ChartStyle.Draw(g, clipRect, m_text, null);
                    IChartSeriesInfo l = GetSeriesInfo();
                    if ((l != null) && (l.Count > 0))
                    {
                        String[] labels;
                        // Fills in row height and column width if no measuring pass has set them
                        // yet.
                        if ((m_rowh == 0) || (m_colw == 0))
                        {
                            labels = l.GetLabels();
                            if (m_rowh == 0)
                            {
                                m_rowh = GetMaxLabelHeight(g, clipRect.Width, labels);
                                m_rowh = AdjustRowHeight(m_rowh);
                            }
                            if (m_colw == 0)
                            {
                                m_colw = GetMaxLabelWidth(g, clipRect.Height, labels);
                            }
                        }
                        clipRect = m_ChartStyle.GetInnermostRect(clipRect);
                        Rectangle clipRect0 = clipRect;
                        // Entries start below the text and below one extra line when Text is set,
                        // matching the header reserved by GetContentHeightVert.
                        int hh = m_ChartStyle.GetContentHeight(g, clipRect.Width, m_text, null);
                        if ((Text != null) && (Text.Length > 0))
                        {
                            hh += m_ChartStyle.GetContentHeight(g, clipRect.Width, "Ag", null);
                        }
                        clipRect.Y += hh;
                        int height;
                        // With both SizeDefault dimensions positive, the per-column count comes
                        // from the space actually left. For example, 100 pixels of height with
                        // 20-pixel rows gives 5 per column, or 4 when IsContinious is true, never
                        // less than 1.
                        if (SizeDefault.Width > 0 && SizeDefault.Height > 0)
                        {
                            height = clipRect.Height - hh;
                            String[] labels1 = l.GetLabels();
                            m_rowh = GetMaxLabelHeight(g, clipRect.Width, labels1);
                            m_rowh = AdjustRowHeight(m_rowh);
                            m_colser = AxisMath.Divide(height, m_rowh);
                            if (IsContinious)
                            {
                                m_colser--;
                            }
                            if (m_colser < 1)
                            {
                                m_colser = 1;
                            }
                            m_colw = GetMaxLabelWidth(g, clipRect.Height, labels1);
                        }
                        // Each entry row is split into an image slot of m_imageWidth on the left
                        // and the label area to its right.
                        clipRect.Height = m_rowh;
                        Rectangle imgRect = clipRect;
                        imgRect.Width = m_imageWidth;
                        clipRect.X += m_imageWidth;
                        clipRect.Width -= m_imageWidth;
                        // The change flag is raised while the style's alignment is temporarily set
                        // to near/center, and both are restored after the loop.
                        bool ig = m_ignoreChanges;
                        m_ignoreChanges = true;
                        C1.Util.Styles.AlignHorzEnum ah = m_ChartStyle.HorizontalAlignment;
                        m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
                        C1.Util.Styles.AlignVertEnum av = m_ChartStyle.VerticalAlignment;
                        m_ChartStyle.VerticalAlignment = C1.Util.Styles.AlignVertEnum.Center;
                        String[] labelsu = l.GetLabelsUnique();
                        Rectangle clientRect = clipRect;
                        int row = 0;
                        int si = 0;
                        foreach (String ss1 in labelsu)
                        {
                            String ss = ss1;
                            // Only the text before the first '\0' is shown. For example, "A\0B"
                            // displays "A", while the full string still goes to DrawEntryLabel and
                            // DrawLegendImage.
                            int dx0 = ss1.IndexOf('\x0');
                            if (dx0 >= 0)
                            {
                                ss = ss1.Substring(0, dx0);
                            }
                            // In packing mode each entry takes its own height, and the next column
                            // starts when an entry would pass the bottom of the inner area.
                            if (LayoutMode == OpMode.Option5)
                            {
                                m_rowh = m_ChartStyle.GetContentHeight(g, m_size.Width, ss, null);
                                // Moving to a new column resets to the top of the entry area,
                                // because clientRect keeps the Y below the header.
                                if (clipRect.Top + m_rowh > clipRect0.Bottom)
                                {
                                    clientRect.X += m_colw;
                                    clipRect = clientRect;
                                    imgRect.X += m_colw;
                                    row = 0;
                                }
                                clipRect.Height = m_rowh;
                            }
                            else
                            {
                                if (row >= m_colser && m_colser != 0)
                                {
                                    clientRect.X += m_colw;
                                    clipRect = clientRect;
                                    imgRect.X += m_colw;
                                    row = 0;
                                }
                            }
                            DrawEntryLabel(g, clipRect, ss, ss1);
                            hh = m_ChartStyle.GetContentHeight(g, clipRect.Width, ss, null);
                            imgRect.Y = clipRect.Y;
                            imgRect.Height = m_rowh;
                            DrawLegendImage(g, imgRect, ss1, si);
                            clipRect.Y += m_rowh;
                            // The reported entry rectangle spans image and label at column width
                            // and is trimmed so it does not pass _right.
                            Rectangle ee = new Rectangle(imgRect.X, imgRect.Y, m_colw, m_rowh);
                            if (ee.Right > _right)
                            {
                                ee.Width -= ee.Right - _right;
                            }
                            l.SetSeriesRect(si, ee);
                            si++;
                            row++;
                        }
                        m_ChartStyle.HorizontalAlignment = ah;
                        m_ChartStyle.VerticalAlignment = av;
                        m_ignoreChanges = ig;
                        // Kept so that GetSeriesInfo returns the drawn entries afterwards.
                        m_seriesInfo = l;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the frame and title, then the entries left to right, wrapping to a new row when
        /// one is full. It records each entry's rectangle and caches the entries source when done.
        /// </summary>
        protected void DrawHor(Graphics g, Rectangle r)
        {
            m_seriesInfo = null;
            if (m_visible == true)
            {
                Rectangle clipRect = new Rectangle(m_location, m_size);
                if (clipRect.IntersectsWith(r) == true)
                {
                    m_ChartStyle.Draw(g, clipRect, m_text, null);
                    IChartSeriesInfo l = GetSeriesInfo();
                    if ((l != null) && (l.Count > 0))
                    {
                        String[] labels;
                        if ((m_rowh == 0) || (m_colw == 0))
                        {
                            labels = l.GetLabels();
                            if (m_rowh == 0)
                            {
                                m_rowh = GetMaxLabelHeight(g, clipRect.Width, labels);
                                m_rowh = AdjustRowHeight(m_rowh);
                            }
                            if (m_colw == 0)
                            {
                                m_colw = GetMaxLabelWidth(g, clipRect.Height, labels);
                            }
                        }
                        clipRect = m_ChartStyle.GetInnermostRect(clipRect);
                        Rectangle clipRect0 = clipRect;
                        int hh = m_ChartStyle.GetContentHeight(g, clipRect.Width, m_text, null);
                        if ((Text != null) && (Text.Length > 0))
                        {
                            hh += m_ChartStyle.GetContentHeight(g, clipRect.Width, "Ag", null);
                        }
                        clipRect.Y += hh;
                        int width;
                        // With both SizeDefault dimensions positive, the per-row count is the
                        // inner width divided by the column width, one less when IsContinious is
                        // true, and at least 1.
                        if (SizeDefault.Width > 0 && SizeDefault.Height > 0)
                        {
                            String[] labels1 = l.GetLabels();
                            width = clipRect.Width;
                            m_colw = GetMaxLabelWidth(g, clipRect.Height, labels1);
                            m_rowser = AxisMath.Divide(width, m_colw);
                            if (IsContinious)
                            {
                                m_rowser--;
                            }
                            if (m_rowser < 1)
                            {
                                m_rowser = 1;
                            }
                            m_rowh = GetMaxLabelHeight(g, clipRect.Width, labels1);
                            m_rowh = AdjustRowHeight(m_rowh);
                        }
                        clipRect.Height = m_rowh;
                        Rectangle imgRect = clipRect;
                        imgRect.Width = m_imageWidth;
                        clipRect.X += m_imageWidth;
                        clipRect.Width -= m_imageWidth;
                        bool ig = m_ignoreChanges;
                        m_ignoreChanges = true;
                        C1.Util.Styles.AlignHorzEnum ah = m_ChartStyle.HorizontalAlignment;
                        m_ChartStyle.HorizontalAlignment = C1.Util.Styles.AlignHorzEnum.Near;
                        C1.Util.Styles.AlignVertEnum av = m_ChartStyle.VerticalAlignment;
                        // Labels use the configured m_alignvert rather than a fixed centre.
                        m_ChartStyle.VerticalAlignment = m_alignvert;
                        String[] labelsu = l.GetLabelsUnique();
                        int si = 0;
                        Rectangle clientRect = clipRect;
                        int row = 0;
                        foreach (String ss1 in labelsu)
                        {
                            String ss = ss1;
                            int dx0 = ss1.IndexOf('\x0');
                            if (dx0 >= 0)
                            {
                                ss = ss1.Substring(0, dx0);
                            }
                            // In packing mode each entry's own width sets the step, and an entry
                            // whose label would pass the right edge starts the next row.
                            if (LayoutMode == OpMode.Option4)
                            {
                                m_colw = m_imageWidth + m_ChartStyle.GetContentWidth(g, m_size.Height, ss, null);
                                if (clipRect.Left + m_colw - m_imageWidth > clipRect0.Right)
                                {
                                    clientRect.Y += m_rowh;
                                    clipRect = clientRect;
                                    imgRect.Y += m_rowh;
                                    row = 0;
                                }
                            }
                            else
                            {
                                if (row >= m_rowser && m_rowser != 0)
                                {
                                    clientRect.Y += m_rowh;
                                    clipRect = clientRect;
                                    imgRect.Y += m_rowh;
                                    row = 0;
                                }
                            }
                            DrawEntryLabel(g, clipRect, ss, ss1);
                            hh = m_ChartStyle.GetContentHeight(g, clipRect.Width, ss, null);
                            imgRect.Y = clipRect.Y;
                            // The image slot sits just left of its label and moves with it along
                            // the row.
                            imgRect.X = clipRect.X - imgRect.Width;
                            imgRect.Height = m_rowh;
                            DrawLegendImage(g, imgRect, ss1, si);
                            clipRect.X += m_colw;
                            clipRect.Width -= m_colw;
                            // The reported rectangle uses the label's measured height, not the row
                            // height.
                            l.SetSeriesRect(si, new Rectangle(imgRect.X, imgRect.Y, m_colw, hh));
                            si++;
                            row++;
                        }
                        m_ChartStyle.HorizontalAlignment = ah;
                        m_ChartStyle.VerticalAlignment = av;
                        m_ignoreChanges = ig;
                        m_seriesInfo = l;
                    }
                }
            }
        }


        /// <summary>
        /// Serialized layout mode. Setting it notifies the owner so the legend is laid out again.
        /// </summary>
        [System.Xml.Serialization.XmlAttribute()]
        internal OpMode Orientation
        {
            get
            {
                return LayoutMode;
            }
            set
            {
                LayoutMode = value;
                NotifyChanges();
            }
        }

        /// <summary>
        /// Maps Option1 by compass side (east or west gives Option2, any other side Option3),
        /// Option4 to Option3 and Option5 to Option2. Any other mode is returned unchanged.
        /// </summary>
        internal OpMode ResolveOrientation()
        {
            if (LayoutMode == OpMode.Option1)
            {
                if (Compass == CompassEnum.East || Compass == CompassEnum.West)
                {
                    return OpMode.Option2;
                }
                return OpMode.Option3;
            }
            else
            {
                if (LayoutMode == OpMode.Option4)
                {
                    return OpMode.Option3;
                }
                if (LayoutMode == OpMode.Option5)
                {
                    return OpMode.Option2;
                }
                return LayoutMode;
            }
        }

        /// <summary>
        /// Copies through fromOther and then also copies the layout mode.
        /// </summary>
        internal void CopyFrom(baseChartLegend other)
        {
            fromOther(other);
            LayoutMode = other.LayoutMode;
        }

        /// <summary>
        /// Tallest label height at the given width. Returns 0 for an empty array.
        /// </summary>
        internal int GetMaxLabelHeight(Graphics g, int width, String[] labels)
        {
            int height = 0;
            foreach (String s in labels)
            {
                int hh = m_ChartStyle.GetContentHeight(g, width, s, null);
                if (hh > height)
                {
                    height = hh;
                }
            }
            return height;
        }

        /// <summary>
        /// Widest label plus the image slot. As a side effect it refreshes m_imageWidth, so it has
        /// to run before the image slot is used.
        /// </summary>
        internal int GetMaxLabelWidth(Graphics g, int height, String[] labels)
        {
            int width = 0;
            foreach (String s in labels)
            {
                int ww = m_ChartStyle.GetContentWidth(g, height, s, null);
                if (ww > width)
                {
                    width = ww;
                }
            }
            m_imageWidth = GetImageWidth(g, height);
            return width + m_imageWidth;
        }

        /// <summary>
        /// True only when both default location coordinates are non-negative.
        /// </summary>
        internal bool HasDefaultLocation()
        {
            return LocationDefault.X >= 0 && LocationDefault.Y >= 0;
        }

        /// <summary>
        /// When true, drawing reserves one fewer entry per column or row.
        /// </summary>
        protected virtual bool IsContinious
        {
            get
            {
                return false;
            }
        }
        /// <summary>
        /// Draws only the visible text s. The full string su is passed so an override can use it.
        /// </summary>
        protected virtual void DrawEntryLabel(Graphics g, Rectangle r, string s, string su)
        {
            m_ChartStyle.DrawContent(g, r, s, null);
        }
    }

    /// <summary>
    /// Defines  base event args class for C1Chart Rect events .
    /// </summary>
    public class baseChartRectEventArgs : System.EventArgs
    {
        /// <summary>
        /// Gets the corresponding chart element.
        /// </summary>
		public readonly baseChartRect rect;
        /// <summary>
        /// Keeps the element the event concerns.
        /// </summary>
        public baseChartRectEventArgs(baseChartRect l) : base()
        {
            rect = l;
        }
    }


    /// <summary>
    /// Defines  base margin class for C1Chart chart elements.
    /// </summary>
	[TypeConverterAttribute(typeof(c1ChartTypeConverter))]
    internal class baseChartMargin
{
    /// <summary>
    /// Owner that receives change notifications. It stays null until setOwner or the owner
    /// constructor sets it, and margins without an owner notify nobody.
    /// </summary>
    private baseChartRect m_owner = null;
    /// <summary>
    /// -1 marks a side as unset. isDefault and Merge treat any negative value that way.
    /// </summary>
    private int m_top = -1;
    private int m_left = -1;
    private int m_bottom = -1;
    private int m_right = -1;
    public baseChartMargin()
		: base()
	{
	}
    internal baseChartMargin(baseChartRect owner)
        : this()
    {
        m_owner = owner;
    }
    /// <summary>
    /// Gives all four sides the same value.
    /// </summary>
    public baseChartMargin(int all)
        : base()
    {
        m_top = all;
        m_left = all;
        m_bottom = all;
        m_right = all;
    }
    public baseChartMargin(int top, int left, int bottom, int right) 
        :base()
    {
        m_top = top;
        m_left = left;
        m_bottom = bottom;
        m_right = right;
    }

    internal void setOwner(baseChartRect owner)
    {
        m_owner = owner;
    }

    /// <summary>
    /// Gets or sets the top margin.
    /// </summary>
    [
    XmlAttribute(),
    DefaultValue(-1),
    ]
    public int Top
    {
        get { return m_top; }
        set
        {
            m_top = value;
            NotifyChanges();
        }
    }

    /// <summary>
    /// Gets or sets the left margin.
    /// </summary>
    [
    XmlAttribute(),
    DefaultValue(-1),
    ]
    public int Left
    {
        get { return m_left; }
        set
        {
            m_left = value;
            NotifyChanges();
        }
    }

    /// <summary>
    /// Gets or sets the bottom margin.
    /// </summary>
    [
    XmlAttribute(),
    DefaultValue(-1),
    ]
    public int Bottom
    {
        get { return m_bottom; }
        set
        {
            m_bottom = value;
            NotifyChanges();
        }
    }

    /// <summary>
    /// Gets or sets the right margin.
    /// </summary>
    [
    XmlAttribute(),
    DefaultValue(-1),
    ]
    public int Right
    {
        get { return m_right; }
        set
        {
            m_right = value;
            NotifyChanges();
        }
    }
    /// <summary>
    /// Gets true if all margins are default.
    /// </summary>
    public bool isDefault
    {
        // True only when every side is negative, i.e. unset.
        get { return (m_top < 0 && m_bottom < 0 && m_left < 0 && m_right < 0); }
    }

    /// <summary>
    /// Takes only the sides that the other margin has set. For example, merging (top 5, others -1)
    /// changes just the top and leaves the other sides as they were.
    /// </summary>
    public void Merge(baseChartMargin other)
    {
        if (other.m_top >= 0)
            m_top = other.m_top;
        if (other.m_bottom >= 0)
            m_bottom = other.m_bottom;
        if (other.m_left >= 0)
            m_left = other.m_left;
        if (other.m_right >= 0)
            m_right = other.m_right;
    }
    /// <summary>
    /// Copies all four sides, unset ones included, without notifying the owner.
    /// </summary>
    public void fromOther(baseChartMargin other)
    {
        m_top = other.m_top;
        m_left = other.m_left;
        m_bottom = other.m_bottom;
        m_right = other.m_right;
    }
    /// <summary>
    /// Forwarded to the owner element when there is one.
    /// </summary>
    public void NotifyChanges()
    {
        if (m_owner != null)
            m_owner.NotifyChanges();
    }
}
}
