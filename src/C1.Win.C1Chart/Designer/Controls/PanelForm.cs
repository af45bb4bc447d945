using System;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// Base of the drop-down panels of the designer (BorderPickerForm): a modal form shown under
	/// the control that opened it, which closes when it loses the focus unless <see cref="CanClose"/>
	/// says otherwise, or on Escape.
	/// </summary>
	internal class PanelForm : Form
	{
		Control _owner;

		public PanelForm()
		{
			ShowInTaskbar = false;
			StartPosition = FormStartPosition.Manual;
		}

		public PanelForm(Control owner) : this()
		{
			_owner = owner;
		}

		/// <summary>
		/// Whether the panel may close when it loses the focus; false while a drop-down of its own is open.
		/// </summary>
		protected virtual bool CanClose
		{
			get { return true; }
		}

		/// <summary>
		/// Shows the panel modally over the form of the control that opened it.
		/// </summary>
		internal DialogResult ShowDialogInternal()
		{
			return ShowDialog(_owner != null ? _owner.FindForm() : null);
		}

		protected override void OnDeactivate(EventArgs e)
		{
			base.OnDeactivate(e);
			if (Visible && CanClose)
				Close();
		}

		protected override bool ProcessDialogKey(Keys keyData)
		{
			if (keyData == Keys.Escape)
			{
				Close();
				return true;
			}
			return base.ProcessDialogKey(keyData);
		}
	}
}
