using System;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// Text box of the chart wizard for numbers (axis minimum, maximum, units, origin, grid spacing):
	/// typed characters other than digits, sign, decimal separator and exponent are refused.
	/// </summary>
	internal class NumericTextBox : TextBox
	{
		protected override void OnKeyPress(KeyPressEventArgs e)
		{
			NumberFormatInfo nfi = CultureInfo.CurrentCulture.NumberFormat;
			char c = e.KeyChar;
			if (!char.IsControl(c) && !char.IsDigit(c) && "eE+".IndexOf(c) < 0
				&& nfi.NumberDecimalSeparator.IndexOf(c) < 0 && nfi.NegativeSign.IndexOf(c) < 0)
				e.Handled = true;
			base.OnKeyPress(e);
		}
	}
}
