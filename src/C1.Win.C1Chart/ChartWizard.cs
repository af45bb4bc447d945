using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.C1Chart.Designer;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Runs the chart wizard or the property pages (ChartWizard2Form) on a chart. While the dialog
	/// is open this is the chart's wizard: the chart draws the dialog's preview in place of itself,
	/// and the data editors report through <see cref="changed"/> that they edited the chart's data.
	/// </summary>
	internal class ChartWizard
	{
		/// <summary>
		/// The dialog's preview image, which the chart draws while the dialog is open (null: the chart draws itself).
		/// </summary>
		internal Image m_img = null;

		/// <summary>
		/// Set when the chart's data is edited while the dialog is open.
		/// </summary>
		internal bool changed = false;

		/// <summary>
		/// Shows the chart wizard for the chart.
		/// </summary>
		public DialogResult RunWizard(C1Chart chart)
		{
			return Run(chart, true);
		}

		/// <summary>
		/// Shows the property pages of the chart.
		/// </summary>
		public DialogResult RunPropPages(C1Chart chart)
		{
			return Run(chart, false);
		}

		private DialogResult Run(C1Chart chart, bool isWizard)
		{
			DialogResult d;
			// Cleared before the dialog opens, so edits made during an earlier run cannot turn a
			// cancel into OK.
			changed = false;
			// While this is set, the chart draws m_img instead of itself. The finally block resets
			// it even if the dialog throws.
			chart.wizard = this;
			try
			{
				using (ChartWizard2Form f = new ChartWizard2Form(chart, null, isWizard))
					d = f.ShowDialog();
			}
			finally
			{
				// the form has disposed its preview image
				m_img = null;
				chart.wizard = null;
				// Repaints the chart itself now that the preview is gone.
				chart.Invalidate();
			}

			// data edited in the chart itself stays edited even when the dialog is cancelled
			if (changed)
				d = DialogResult.OK;
			return d;
		}
	}
}
