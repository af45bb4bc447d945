using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// Data binding part of the wizard's data page: a list of the fields of the chart's DataSource
	/// for each data array of a series (the arrays of DesignerHelpers.GetAxisLabels for the group's
	/// chart type); choosing a field sets the array's DataField.
	/// </summary>
	internal class BindingEditor : System.Windows.Forms.UserControl
	{
		private C1Chart				m_chart = null;
		private ChartGroup			m_group = null;
		private ChartDataSeries		m_series = null;
		private System.Windows.Forms.Label[]	m_labels = new System.Windows.Forms.Label[5];
		private ComboBox[]			m_fields = new ComboBox[5];
		private bool				m_updating = false;
		private string				_sNone = LocalizationStrings.DI("(none)");

		/// <summary>
		/// True when the dialog edits the chart at design time.
		/// </summary>
		public bool _DesignMode = false;

		/// <summary>
		/// Occurs when a data array of the series is bound to another field.
		/// </summary>
		public event EventHandler DataBindingChanged;

		public BindingEditor()
		{
			for (int i = 0; i < m_fields.Length; i++)
			{
				m_labels[i] = new System.Windows.Forms.Label();
				m_labels[i].SetBounds(0, 4 + 24 * i, 64, 20);
				m_labels[i].TextAlign = ContentAlignment.MiddleLeft;
				m_fields[i] = new ComboBox();
				m_fields[i].DropDownStyle = ComboBoxStyle.DropDownList;
				m_fields[i].SetBounds(64, 4 + 24 * i, 136, 21);
				m_fields[i].Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
				m_fields[i].SelectedIndexChanged += new EventHandler(field_SelectedIndexChanged);
				Controls.Add(m_labels[i]);
				Controls.Add(m_fields[i]);
			}
			UpdateFields();
		}

		/// <summary>
		/// Gets or sets the chart whose DataSource gives the fields; setting it reloads the fields.
		/// </summary>
		public C1Chart Chart
		{
			get { return m_chart; }
			set
			{
				m_chart = value;
				// the data arrays reach the fields through the chart's binding context,
				// which a chart that is not on a form (the wizard's preview) lacks
				if (m_chart != null && m_chart.BindingContext == null)
					m_chart.BindingContext = BindingContext;
				UpdateFields();
			}
		}

		/// <summary>
		/// Gets or sets the chart group, whose chart type gives the data arrays.
		/// </summary>
		public ChartGroup Group
		{
			get { return m_group; }
			set
			{
				m_group = value;
				if (m_series != null && m_series._group != m_group)
					m_series = null;
				UpdateFields();
			}
		}

		/// <summary>
		/// Gets or sets the data series whose arrays are bound.
		/// </summary>
		public ChartDataSeries DataSeries
		{
			get { return m_series; }
			set
			{
				m_series = value;
				UpdateFields();
			}
		}

		// shows a row for each data array of the series, with the field it is bound to
		private void UpdateFields()
		{
			m_updating = true;
			string[] labels = DesignerHelpers.GetAxisLabels(m_group != null ? m_group.ChartType : Chart2DTypeEnum.XYPlot);
			string[] names = null;
			if (m_chart != null && m_chart.DataSource != null)
				names = DesignerHelpers.GetDataSourceFields(m_chart);
			for (int i = 0; i < m_fields.Length; i++)
			{
				ComboBox cb = m_fields[i];
				m_labels[i].Visible = cb.Visible = i < labels.Length;
				if (i >= labels.Length)
					continue;
				m_labels[i].Text = labels[i] + ":";
				cb.Items.Clear();
				cb.Items.Add(_sNone);
				if (names != null)
					cb.Items.AddRange(names);
				cb.Enabled = m_series != null;
				string field = m_series != null ? ChartDataEditor.GetDataArray(m_series, i).DataField : null;
				int index = (field == null || field.Length == 0) ? 0 : cb.Items.IndexOf(field);
				if (index < 0)
					index = cb.Items.Add(field);	// a field the data source does not list
				cb.SelectedIndex = index;
			}
			m_updating = false;
		}

		private void field_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (m_updating || m_series == null)
				return;
			ComboBox cb = (ComboBox)sender;
			ChartDataArray arr = ChartDataEditor.GetDataArray(m_series, Array.IndexOf(m_fields, cb));
			arr.DataField = cb.SelectedIndex > 0 ? (string)cb.SelectedItem : "";
			if (DataBindingChanged != null)
				DataBindingChanged(this, EventArgs.Empty);
		}
	}
}
