using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// Picture box of the chart wizard (small chart preview) that rolls up and down on a click:
	/// popped up it takes the bounds <see cref="PopupSize"/> and shows its image; rolled down it takes
	/// the bounds <see cref="PopupTextSize"/> and shows <see cref="PopupText"/>.
	/// </summary>
	internal class RollPictureBox : PictureBox
	{
		bool _popup = true;
		Rectangle _popupSize;
		Rectangle _popupTextSize;
		string _popupText = "";

		/// <summary>
		/// Occurs when the picture box has rolled up or down.
		/// </summary>
		public event EventHandler RollChanged;

		/// <summary>
		/// Bounds of the popped-up picture box.
		/// </summary>
		public Rectangle PopupSize
		{
			get { return _popupSize; }
			set
			{
				_popupSize = value;
				if (_popup)
					Roll();
			}
		}

		/// <summary>
		/// Bounds of the rolled-down picture box, which shows only <see cref="PopupText"/>.
		/// </summary>
		public Rectangle PopupTextSize
		{
			get { return _popupTextSize; }
			set
			{
				_popupTextSize = value;
				if (!_popup)
					Roll();
			}
		}

		/// <summary>
		/// Text shown while rolled down.
		/// </summary>
		public string PopupText
		{
			get { return _popupText; }
			set
			{
				_popupText = value;
				Invalidate();
			}
		}

		/// <summary>
		/// True when the picture is popped up (shown), false when rolled down.
		/// </summary>
		public bool Popup
		{
			get { return _popup; }
			set
			{
				if (_popup == value)
					return;
				_popup = value;
				Roll();
				if (RollChanged != null)
					RollChanged(this, EventArgs.Empty);
			}
		}

		void Roll()
		{
			Rectangle r = _popup ? _popupSize : _popupTextSize;
			if (!r.IsEmpty)
				Bounds = r;
			Invalidate();
		}

		protected override void OnClick(EventArgs e)
		{
			Popup = !Popup;
			base.OnClick(e);
		}

		protected override void OnPaint(PaintEventArgs pe)
		{
			if (_popup)
				base.OnPaint(pe);
			else
				TextRenderer.DrawText(pe.Graphics, _popupText, Font, ClientRectangle, ForeColor,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
		}
	}
}
