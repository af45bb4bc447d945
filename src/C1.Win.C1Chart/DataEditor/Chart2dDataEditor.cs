/*
 * Shows one or more chart data arrays as columns of a DataTable in a DataGrid, lets the user edit
 * them, and on OK writes each column back as a new typed array. The caller sets editorColumnData
 * before showing the form, because OnLoad lays out the controls and setupDataGrid builds the grid.
 * setupDataGrid creates one column per DataArrayEditor and reads rows until every array is used
 * up. Each column style raises ValueCommitted before a commit, so colStyle_CommitExtension can
 * check the text against the column type; a rejected entry sets a flag that makes
 * CurrentCellChanged move focus back to that cell. Hole values appear as "(hole)" and become each
 * column's HoleValue again on OK.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Design;
using System.Data;
using System.Globalization;
using System;

namespace C1.Win.C1Chart.DataEditor
{
	/// <summary>
	/// Dialog that edits chart data arrays in a grid.
	/// </summary>
    public class Chart2dDataEditor : System.Windows.Forms.Form
    {
        private System.Windows.Forms.DataGrid dataGrid1;
        private System.Windows.Forms.Button buttonOK;
        private System.Windows.Forms.Button buttonCancel;
        private System.ComponentModel.Container components;
        private DataTable m_dataTable = new DataTable();
        private System.Windows.Forms.Label lblMessage;
		/// <summary>
		/// Top of the first grid row, used as the y position for hit tests in the Paint handler; -1
		/// means it is not yet measured, and setupDataGrid resets it to -1.
		/// </summary>
		private int m_topOfWindow;
        /// <summary>
        /// Culture given to each column style as FormatInfo and used by isDataValid for float,
        /// double, DateTime and decimal parsing.
        /// </summary>
        private System.Globalization.CultureInfo m_formatInfo;
        private DataArrayEditor[] m_columnData = null;
        /// <summary>
        /// Counts the exceptions caught while row numbers are painted.
        /// </summary>
        private int m_editExceptionCount = 0;

        /// <summary>
        /// Text column that raises ValueCommitted before the base class commits, so a handler can
        /// inspect or rewrite the edit TextBox text while it is still being edited.
        /// </summary>
        internal class CommitAwareColumn : System.Windows.Forms.DataGridTextBoxColumn
        {
            private EventHandler m_ValueCommitted;
            public event EventHandler ValueCommitted
            {
                add
                {
                    m_ValueCommitted += value;
                }
                remove
                {
                    m_ValueCommitted -= value;
                }
            }

            // Raises ValueCommitted before the base class commits the edited value.
            protected override bool Commit(System.Windows.Forms.CurrencyManager cm, int row)
            {
                // Handlers run first, so a blank entry they replace with "(hole)" is what
                // base.Commit then stores.
                if (m_ValueCommitted != null)
                    m_ValueCommitted(this, System.EventArgs.Empty);

                return base.Commit(cm, row);
            }
        }

		public Chart2dDataEditor()
		{
			InitializeComponent();
		}

		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}
#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.dataGrid1 = new System.Windows.Forms.DataGrid();
			this.buttonOK = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.lblMessage = new System.Windows.Forms.Label();
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).BeginInit();
			this.SuspendLayout();
			// 
			// dataGrid1
			// 
			this.dataGrid1.DataMember = "";
			this.dataGrid1.HeaderForeColor = System.Drawing.SystemColors.ControlText;
			this.dataGrid1.Name = "dataGrid1";
			this.dataGrid1.Size = new System.Drawing.Size(352, 200);
			this.dataGrid1.TabIndex = 0;
			this.dataGrid1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.dataGrid1_MouseDown);
			this.dataGrid1.CurrentCellChanged += new System.EventHandler(this.dataGrid1_CurrentCellChanged);
			this.dataGrid1.Paint += new System.Windows.Forms.PaintEventHandler(this.dataGrid1_Paint);
			// 
			// buttonOK
			// 
			this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.buttonOK.Location = new System.Drawing.Point(200, 208);
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.Size = new System.Drawing.Size(72, 24);
			this.buttonOK.TabIndex = 1;
			this.buttonOK.Text = "&OK";
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// buttonCancel
			// 
			this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Location = new System.Drawing.Point(288, 208);
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.Size = new System.Drawing.Size(72, 24);
			this.buttonCancel.TabIndex = 2;
			this.buttonCancel.Text = "&Cancel";
			// 
			// lblMessage
			// 
			this.lblMessage.ForeColor = System.Drawing.Color.Crimson;
			this.lblMessage.Location = new System.Drawing.Point(8, 208);
			this.lblMessage.Name = "lblMessage";
			this.lblMessage.Size = new System.Drawing.Size(176, 24);
			this.lblMessage.TabIndex = 3;
			// 
			// Chart2dDataEditor
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(376, 237);
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.lblMessage,
																		  this.buttonCancel,
																		  this.buttonOK,
																		  this.dataGrid1});
			this.Name = "Chart2dDataEditor";
			this.Text = "Chart2dDataEditor";
			((System.ComponentModel.ISupportInitialize)(this.dataGrid1)).EndInit();
			this.ResumeLayout(false);

		}
#endregion
		/// <summary>
		/// Pins the grid to the top-left at full client width and anchors it on all sides so it
		/// resizes with the form, while the buttons stay at the bottom right and the message label
		/// stretches along the bottom.
		/// </summary>
		private void layout()
		{
			dataGrid1.Location = Point.Empty;
			dataGrid1.Width = ClientSize.Width;
			dataGrid1.Anchor = AnchorStyles.Left | AnchorStyles.Right
				| AnchorStyles.Bottom | AnchorStyles.Top;
			buttonOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
			lblMessage.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
		}


		private void m_dataTable_RowChanged(object sender, System.Data.DataRowChangeEventArgs e)
		{
			// Accept each row change immediately.
			m_dataTable.AcceptChanges();
		}


		/// <summary>
		/// The grid is built here, when the form loads, so the column data must already be set.
		/// </summary>
		protected override void OnLoad(System.EventArgs e)
		{
			layout();
			setupDataGrid();
		}
		/// <summary>
		/// Accepts a DataArrayEditor[] as is or wraps a single DataArrayEditor in a one-element
		/// array; any other type throws. buttonOK_Click replaces the DataArray of these same
		/// objects, so a caller reads the edited arrays back through this getter.
		/// </summary>
		public object editorColumnData
		{
			get
			{
				return m_columnData;
			}
			set
			{
				Type vType = value.GetType();
				if ((vType.IsArray) &&
					(vType.GetElementType().Equals(typeof(DataArrayEditor))))
				{
					m_columnData = (DataArrayEditor[])value;
				}
				else if (vType.Equals(typeof(DataArrayEditor)))
				{
					m_columnData = new DataArrayEditor[1] { (DataArrayEditor)value };
				}
				else
					throw new Exception (C1.Util.Localization.LocalizationStrings.DI("editorColumnData setting invalid"));
			}
		}
		/// <summary>
		/// Builds grid row rowIndex from position rowIndex of every column. A column that is too
		/// short gives null, and a value its hole test accepts also becomes null, which is shown as
		/// "(hole)". Returns null only when rowIndex is past the end of every column; for example,
		/// columns of length 3 and 5 yield rows 0 to 4, with rows 3 and 4 empty in the first
		/// column.
		/// </summary>
		private object[] getRowData(int rowIndex)
		{
			int cols = m_columnData.Length;
			object[] vResult = (object[])Array.CreateInstance(typeof(object), cols);
			object val = null;
			bool foundData = false;

			for (int i = 0; i < cols; i++)
			{
				DataArrayEditor colData =  m_columnData[i];
				Array colArray = colData.DataArray;
				if (rowIndex >= colArray.Length)
					vResult[i] = null;
				else
				{
					foundData = true;
					val = colArray.GetValue(rowIndex);
					if ((val != null) && (colData.IsHole(val)))
						val = null;

					vResult[i] = val;
				}
			}

			if (foundData)
				return vResult;
			else
				return null;
		}

		/// <summary>
		/// Clears the previous table, styles and cached row top first, so calling it again rebuilds
		/// the grid from scratch; with no column data the grid stays empty.
		/// </summary>
		private void setupDataGrid()
		{
			dataGrid1.AllowNavigation = false;
			dataGrid1.CaptionVisible = false;
			m_dataTable.Columns.Clear();
			m_dataTable.Clear();
			dataGrid1.TableStyles.Clear();
			m_topOfWindow = -1;

			if (m_columnData == null)
				return;

			int cols = m_columnData.Length;

			// create a new grid table style to customize appearance of 
			// the underlying grid control.
			System.Windows.Forms.DataGridTableStyle ts = new System.Windows.Forms.DataGridTableStyle();
			ts.AllowSorting = false;
			ts.RowHeaderWidth = 60;
			ts.RowHeadersVisible = true;

			int w = ts.RowHeaderWidth;

			// add a grid column style for each column in the data table
			// and wire its ValueCommitted event for validation.
			for (int i = 0; i < cols; i++)
			{
				DataArrayEditor colData = m_columnData[i];
				// The title is both the DataColumn name and the style MappingName, so the titles
				// within one editor must be distinct.
				DataColumn colType = new DataColumn(colData.Title, colData.ElementType);
				m_dataTable.Columns.Add(colType);

				CommitAwareColumn colStyle = new CommitAwareColumn();
				colStyle.HeaderText = colType.ColumnName;
				colStyle.MappingName = colType.ColumnName;
				colStyle.FormatInfo = m_formatInfo;
				// "(hole)" is also the text that colStyle_CommitExtension writes for blank input,
				// so an emptied cell is stored as null.
				colStyle.NullText = "(hole)";
				colStyle.ValueCommitted += new EventHandler(colStyle_CommitExtension);

				// DateTime columns are wider and start in the "G" format, which a double-click on
				// the header cycles.
				if (colType.DataType.Equals(typeof(DateTime)))
				{
					colStyle.Alignment = HorizontalAlignment.Left;
					colStyle.Format = "G";
					colStyle.Width = 130;
				}
				else
				{
					colStyle.Alignment = HorizontalAlignment.Left;
					colStyle.Width = 60;
				}
				// Running width: a 60 px row header plus two 60 px numeric columns gives 180, and
				// later 184 after the border allowance.
				w += colStyle.Width;
				ts.GridColumnStyles.Add(colStyle);
			}

			// load the data.
			int rowIndex = 0;
			m_dataTable.BeginLoadData();
			object[] rowData = null;
			do
			{
				rowData = getRowData(rowIndex);
				if (rowData != null)
				{
					m_dataTable.LoadDataRow(rowData, false);
					rowIndex++;
				}
			} while (rowData != null);

			// Marks the loaded rows as unchanged before the user starts editing.
			m_dataTable.AcceptChanges();
			m_dataTable.EndLoadData();
			// Users may append rows or delete them, which lengthens or shortens every array
			// written back on OK.
			m_dataTable.DefaultView.AllowNew = true;
			m_dataTable.DefaultView.AllowDelete = true;

			dataGrid1.DataSource = m_dataTable;
			dataGrid1.TableStyles.Add(ts);
			
			w += 4; // make some allowance for column boundaries.
			// Widens the form only when the columns do not fit, adding the frame width (Width
			// minus ClientSize.Width) so that the client area equals w.
			if (w > ClientSize.Width)
				Width = w + (Width - ClientSize.Width);
		}

		/// <summary>
		/// Draws each visible row's zero-based index in its row header. It hit-tests at the cached
		/// top of the grid to find the first visible row, skips rows outside the clip area, and
		/// draws while the hit test reports a row header. It stops at the first non-header row
		/// after a drawn run.
		/// </summary>
		private void dataGrid1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// horizontal position of the row number inside the row header.
			int xOffset = 20;

			int firstVisibleColumn = dataGrid1.FirstVisibleColumn;

			if ((dataGrid1.TableStyles.Count < 1) || (firstVisibleColumn < 0)) return;

			// The original clip is restored in finally, so later painting is not confined to the
			// grid interior.
			System.Drawing.Region saveClipRegion = e.Graphics.Clip;

			// ensure no overflow into grid decorations
			System.Drawing.Rectangle clipRect = dataGrid1.ClientRectangle;
			// Shrinks the grid area by 2 px on each side and limits it to the invalidated region.
			clipRect.Inflate(-2, -2);
			clipRect.Intersect(e.ClipRectangle);
			e.Graphics.SetClip(clipRect);

			System.Windows.Forms.DataGridTableStyle ts = dataGrid1.TableStyles[0];

			System.Drawing.SolidBrush brush = new System.Drawing.SolidBrush(ts.HeaderForeColor);
			System.Drawing.Font font = ts.HeaderFont;

			try
			{
				// cache the first row top boundary.
				if (m_topOfWindow < 0)
					m_topOfWindow = dataGrid1.GetCellBounds(0, firstVisibleColumn).Top;
				// The row under the top of the grid is the first visible row, so drawing starts
				// there and not at row 0.
				System.Windows.Forms.DataGrid.HitTestInfo htInfo = dataGrid1.HitTest(xOffset, m_topOfWindow);
				bool isPainting = false;
				int startIndex = htInfo.Row;
				if (startIndex < 0)
					startIndex = 0;
				for (int i = startIndex; i < m_dataTable.Rows.Count; i++)
				{
					Rectangle rect = dataGrid1.GetCellBounds(i, firstVisibleColumn);

					// skip rows outside the clip area.
					if (!clipRect.IntersectsWith(rect)) continue;

					int yOffset = rect.Y;
					htInfo = dataGrid1.HitTest(xOffset, yOffset);

					// draw the row number in the row header
					if (htInfo.Type == System.Windows.Forms.DataGrid.HitTestType.RowHeader)
					{
						isPainting = true;
						e.Graphics.DrawString(i.ToString(), font, brush,
							(float)xOffset, (float)(yOffset + 2));
					}
					else if (isPainting) break;
				}
			}
			catch
			{
				// count failed attempts to get cell bounds.
				m_editExceptionCount++;
			}
			finally
			{
				// clean up
				brush.Dispose();
				e.Graphics.Clip = saveClipRegion;
			}
		}

		/// <summary>
		/// Trial-converts the text to the column type and reports whether that succeeds. It handles
		/// only float, double, DateTime, int, long, decimal and short; any other type counts as
		/// invalid. The int, long and short conversions do not use m_formatInfo.
		/// </summary>
		private bool isDataValid(string val, System.Type t)
		{
			bool iscompatible = true;
			try
			{
				IFormatProvider format = m_formatInfo;
				if (t.Equals(typeof(float)))
					Convert.ToSingle(val, format);
				else if (t.Equals(typeof(double)))
					Convert.ToDouble(val, format);
				else if (t.Equals(typeof(DateTime)))
					Convert.ToDateTime(val, format);
				else if (t.Equals(typeof(int)))
					Convert.ToInt32(val);											
				else if (t.Equals(typeof(long)))
					Convert.ToInt64(val);
				else if (t.Equals(typeof(decimal)))
					Convert.ToDecimal(val, format);
				else if (t.Equals(typeof(short)))
					Convert.ToInt16(val);
				else
					iscompatible = false;
			}
			catch
			{
				iscompatible = false;
			}

			return iscompatible;
		}
		/// <summary>
		/// Set when an entry is rejected; while it is set, CurrentCellChanged keeps returning focus
		/// to oldCell.
		/// </summary>
		private bool m_commitInternalCancel = false;
		private DataGridCell oldCell;
		/// <summary>
		/// Blank text becomes "(hole)". Text that is neither "(hole)" nor valid for the column type
		/// records the current cell, sets the cancel flag and shows the message. After a rejection,
		/// the next accepted commit only clears the flag and leaves the message visible; a later
		/// accepted commit hides it.
		/// </summary>
		private void colStyle_CommitExtension(object sender, System.EventArgs e)
		{
			CommitAwareColumn cs = (CommitAwareColumn)sender;
			System.Windows.Forms.TextBox txt = cs.TextBox;
			string text = txt.Text.Trim();

			if (text == "")
				txt.Text = "(hole)";
			else if (!text.Equals("(hole)") &&
				!isDataValid(txt.Text, m_dataTable.Columns[cs.MappingName].DataType))
			{
				oldCell = dataGrid1.CurrentCell;
				m_commitInternalCancel = true;

				lblMessage.Text = C1.Util.Localization.LocalizationStrings.DI("Invalid input for cell.  Original data restored.");
				lblMessage.Visible = true;
				return;
			}

			if (m_commitInternalCancel)
			{
				m_commitInternalCancel = false;
				return;
			}
			lblMessage.Visible = false;	
		}

		/// <summary>
		/// Moves the user back to the rejected cell whenever they try to leave it while the cancel
		/// flag is set.
		/// </summary>
		private void dataGrid1_CurrentCellChanged(object sender, System.EventArgs e)
		{
			if (m_commitInternalCancel)
				dataGrid1.CurrentCell = oldCell;
		}

		/// <summary>
		/// For each column, creates an array of its ElementType with one element per table row and
		/// copies column i from every row into it. Null and DBNull become the column's HoleValue,
		/// converted to the element type. Each DataArrayEditor then gets the new array, and the
		/// button's DialogResult of OK closes the dialog.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			// copy the grid data back into typed arrays
			DataArrayEditor[] cd = m_columnData;
			int colCount = cd.Length;
			// Accepting the changes first removes deleted rows, so Rows.Count and ItemArray cover
			// only the rows that remain.
			m_dataTable.AcceptChanges();
			int rowCount = m_dataTable.Rows.Count;

			for (int i = 0; i < colCount; i++ )
			{
				Array arr = Array.CreateInstance(cd[i].ElementType, rowCount);
				for (int j = 0; j < rowCount; j++)
				{
					object val = ((object[])m_dataTable.Rows[j].ItemArray)[i];
					if ((val == null) || (val is DBNull))
					{
						C1ChartDataConverter converter = new C1ChartDataConverter(cd[i].HoleValue);
						val = converter.GetValueForType(cd[i].ElementType);
					}
					arr.SetValue(val, j);
				}
				cd[i].DataArray = arr;
			}

			Close();
		}

		/// <summary>
		/// A left double-click on a DateTime column header cycles its format G, then d, then T,
		/// then back to G. The column index works for both the table and the styles because
		/// setupDataGrid adds them in the same order.
		/// </summary>
		private void dataGrid1_MouseDown(object sender, System.Windows.Forms.MouseEventArgs e)
		{
			if (e.Button.Equals(System.Windows.Forms.MouseButtons.Left) && (e.Clicks == 2))
			{
				System.Windows.Forms.DataGrid.HitTestInfo htInfo = dataGrid1.HitTest(e.X, e.Y);
				if (htInfo.Type.Equals(System.Windows.Forms.DataGrid.HitTestType.ColumnHeader))
				{
					int colIndex = htInfo.Column;
					DataColumn col = m_dataTable.Columns[colIndex];
					if (col.DataType.Equals(typeof(DateTime)))
					{
						DataGridTextBoxColumn style = (DataGridTextBoxColumn)dataGrid1.TableStyles[0].GridColumnStyles[colIndex];
						string fmt = style.Format;
						if (fmt.Equals("G"))
							style.Format = "d";
						else if (fmt.Equals("d"))
							style.Format = "T";
						else 
							style.Format = "G";
					}
				}
			}

		}
}
}
