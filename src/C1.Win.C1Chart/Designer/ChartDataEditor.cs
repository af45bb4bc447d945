using System;
using System.Data;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// Data table page of the chart wizard: shows the data series of a chart group in a grid,
	/// a column for each data array of each series (the arrays of DesignerHelpers.GetAxisLabels),
	/// a row for each point; empty cells are holes.
	/// </summary>
	internal class ChartDataEditor : System.Windows.Forms.UserControl
	{
		private DataGrid			m_grid = new DataGrid();
		private DataTable			m_table = new DataTable();
		private C1Chart				m_chart = null;
		private int					m_groupIndex = 0;
		private ChartDataSeries[]	m_series = new ChartDataSeries[0];	// the series shown, in the order of the columns
		private int					m_arrays = 0;						// number of columns of each series

		public ChartDataEditor()
		{
			m_grid.Dock = DockStyle.Fill;
			m_grid.CaptionVisible = false;
			m_grid.AllowNavigation = false;
			Controls.Add(m_grid);
		}

		/// <summary>
		/// Gets or sets the chart whose data is edited; setting it loads the grid.
		/// </summary>
		public C1Chart Chart
		{
			get { return m_chart; }
			set
			{
				m_chart = value;
				RefreshGrid();
			}
		}

		/// <summary>
		/// Gets or sets the index of the chart group whose series are edited.
		/// </summary>
		public int GroupIndex
		{
			get { return m_groupIndex; }
			set { m_groupIndex = value; }
		}

		/// <summary>
		/// Gets the grid that shows the data.
		/// </summary>
		public DataGrid DataGrid
		{
			get { return m_grid; }
		}

		/// <summary>
		/// Gets the table the grid shows.
		/// </summary>
		public DataTable DataTable
		{
			get { return m_table; }
		}

		/// <summary>
		/// Gets the data array of a series that stands at the given index of DesignerHelpers.GetAxisLabels.
		/// </summary>
		internal static ChartDataArray GetDataArray(ChartDataSeries series, int index)
		{
			switch (index)
			{
				case 0: return series.X;
				case 1: return series.Y;
				case 2: return series.Y1;
				case 3: return series.Y2;
				default: return series.Y3;
			}
		}

		/// <summary>
		/// Loads the grid from the series of the group.
		/// </summary>
		public void RefreshGrid()
		{
			m_table = new DataTable();
			m_series = new ChartDataSeries[0];
			if (m_chart != null)
			{
				ChartGroup group = m_chart.ChartGroups[m_groupIndex];
				string[] labels = DesignerHelpers.GetAxisLabels(group.ChartType);
				ChartDataSeriesCollection list = group.ChartData.SeriesList;
				m_series = new ChartDataSeries[list.Count];
				m_arrays = labels.Length;

				// a column for each array, holding its values
				Array[] values = new Array[m_series.Length * m_arrays];
				int rows = 0;
				for (int s = 0; s < m_series.Length; s++)
				{
					m_series[s] = list[s];
					for (int i = 0; i < m_arrays; i++)
					{
						ChartDataArray arr = GetDataArray(m_series[s], i);
						m_table.Columns.Add(string.Format("{0} [{1}]", labels[i], s), arr.DataType);
						Array a = (Array)arr.CopyDataOut();
						values[s * m_arrays + i] = a;
						if (a != null)
							rows = Math.Max(rows, a.Length);
					}
				}

				for (int r = 0; r < rows; r++)
				{
					DataRow row = m_table.NewRow();
					for (int c = 0; c < values.Length; c++)
					{
						Array a = values[c];
						if (a != null && r < a.Length && !GetDataArray(m_series[c / m_arrays], c % m_arrays).IsHole(a.GetValue(r)))
							row[c] = a.GetValue(r);
					}
					m_table.Rows.Add(row);
				}
				m_table.AcceptChanges();
			}
			m_grid.DataSource = m_table;
		}

		/// <summary>
		/// Writes the edited values back into the series: each series gets as many points as
		/// the last row that has a value in one of its columns, an empty cell is a hole.
		/// </summary>
		public void ApplyChanges()
		{
			// commit the row being edited (a new row joins the table only then)
			BindingContext[m_table].EndCurrentEdit();
			if (m_table.GetChanges() == null)
				return;

			DataView view = m_table.DefaultView;
			for (int s = 0; s < m_series.Length; s++)
			{
				int first = s * m_arrays;
				int length = 0;
				for (int r = 0; r < view.Count; r++)
					for (int c = first; c < first + m_arrays; c++)
						if (!(view[r][c] is DBNull))
							length = r + 1;

				for (int i = 0; i < m_arrays; i++)
				{
					ChartDataArray arr = GetDataArray(m_series[s], i);
					Type type = m_table.Columns[first + i].DataType;
					object hole = new C1ChartDataConverter(arr.Hole).GetValueForType(type);
					Array a = Array.CreateInstance(type, length);
					for (int r = 0; r < length; r++)
					{
						object v = view[r][first + i];
						a.SetValue(v is DBNull ? hole : v, r);
					}
					arr.CopyDataIn(length > 0 ? a : null);
				}
			}
			m_table.AcceptChanges();
		}
	}
}
