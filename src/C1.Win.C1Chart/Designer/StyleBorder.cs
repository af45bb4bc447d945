/*
 * Keeps a detached copy of a style's border settings in fields. AssignedStyle loads them, a click
 * edits them in a BorderPickerForm, and ApplyBorderTo writes them back to a style. The corner
 * fields map to the picker as R0 left-top, R1 right-top, R2 right-bottom and R3 left-bottom.
 */
using System;
using System.Text;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.C1Chart.Designer
{
	class BorderStyleEditor : StyledControlBase
	{
		private Color     _bc;
		private BorderStyleEnum _bs;
		private int       _bt;
		private int       _rlt;
		private int       _rrt;
		private int       _rrb;
		private int       _rlb;

		// Takes the border settings of a style:
		public Style AssignedStyle
		{
			set
			{
				_bc = value.Border.Color;
				_bs = value.Border.BorderStyle;
				_bt = value.Border.Thickness;
				_rlt = value.Border.Rounding.LeftTop;
				_rrt = value.Border.Rounding.RightTop;
				_rrb = value.Border.Rounding.RightBottom;
				_rlb = value.Border.Rounding.LeftBottom;
				Text = "Border: " + _bs.ToString();
			}
		}

		// Writes the border settings to a style:
		public void ApplyBorderTo(Style style)
		{
			style.Border.Color = _bc;
			style.Border.BorderStyle = _bs;
			style.Border.Thickness = _bt;
			style.Border.Rounding.LeftTop = _rlt;
			style.Border.Rounding.RightTop = _rrt;
			style.Border.Rounding.RightBottom = _rrb;
			style.Border.Rounding.LeftBottom = _rlb;
		}

		public BorderStyleEditor()
		{

		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		protected override void OnClick(EventArgs e)
		{
			// skip stays true for the whole picker session and is cleared only after base.OnClick
			// has run.
			skip = true;
			BorderPickerForm borderPicker = new BorderPickerForm(this);
			borderPicker.Color = _bc;
			borderPicker.BorderStyle = _bs;
			borderPicker.Thickness = _bt;
			borderPicker.R0 = _rlt;
			borderPicker.R1 = _rrt;
			borderPicker.R2 = _rrb;
			borderPicker.R3 = _rlb;
			borderPicker.ShowDialog();
			// Once the dialog closes, the fields take the picker's values; with same rounding
			// checked, all four corners receive the R0 value.
			_bc = borderPicker.Color;
			_bs = borderPicker.BorderStyle;
			_rlt = borderPicker.R0;
			_rrt = borderPicker.R1;
			_rrb = borderPicker.R2;
			_rlb = borderPicker.R3;
			_bt = borderPicker.Thickness;
			Text = C1.Util.Localization.LocalizationStrings.GetString("Border: ") + _bs.ToString();
			base.OnClick (e);
			skip = false;
		}
	}
}
