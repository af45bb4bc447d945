using System;
using System.Collections;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// Base of the designer buttons that drop down a menu of choices under themselves;
	/// the Click event is raised once a choice has been made.
	/// </summary>
	internal abstract class PickerButton : Button
	{
		ContextMenuStrip _menu;

		/// <summary>
		/// True while the drop-down menu is open.
		/// </summary>
		internal bool comboVisible;

		/// <summary>
		/// Fills the drop-down menu with the choices.
		/// </summary>
		protected abstract void FillMenu(ToolStripItemCollection items);

		protected override void OnClick(EventArgs e)
		{
			if (_menu == null)
			{
				_menu = new ContextMenuStrip();
				_menu.Closed += delegate { comboVisible = false; };
			}
			_menu.Items.Clear();
			FillMenu(_menu.Items);
			comboVisible = true;
			_menu.Show(this, new Point(0, Height));
		}

		void Chosen()
		{
			Invalidate();
			base.OnClick(EventArgs.Empty);
		}

		/// <summary>
		/// Adds a choice, checked when it is the current value.
		/// </summary>
		protected void AddChoice(ToolStripItemCollection items, string text, bool current, MethodInvoker choose)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(text);
			item.Checked = current;
			item.Click += delegate { choose(); Chosen(); };
			items.Add(item);
		}

		/// <summary>
		/// Adds a choice for each value of an enum.
		/// </summary>
		protected void AddChoices(ToolStripItemCollection items, Type enumType, object current, Action<object> choose)
		{
			foreach (object value in Enum.GetValues(enumType))
				AddChoice(items, value.ToString(), value.Equals(current), delegate { choose(value); });
		}

		/// <summary>
		/// Adds a submenu of the whole numbers from min to max.
		/// </summary>
		protected void AddNumbers(ToolStripItemCollection items, string text, int current, int min, int max, Action<int> choose)
		{
			ToolStripMenuItem sub = new ToolStripMenuItem(LocalizationStrings.GetString(text) + ": " + current);
			for (int i = min; i <= max; i++)
			{
				int n = i;
				AddChoice(sub.DropDownItems, n.ToString(), n == current, delegate { choose(n); });
			}
			items.Add(sub);
		}

		/// <summary>
		/// Adds an item that opens a ColorDialog.
		/// </summary>
		protected void AddColor(ToolStripItemCollection items, string text, Color current, Action<Color> choose)
		{
			ToolStripMenuItem item = new ToolStripMenuItem(LocalizationStrings.GetString(text));
			item.Click += delegate
			{
				Color c = current;
				if (ColorButton.PickColor(this, ref c))
				{
					choose(c);
					Chosen();
				}
			};
			items.Add(item);
		}

		/// <summary>
		/// Where a button paints its current value: the right part of its client area.
		/// </summary>
		internal static Rectangle SampleRect(Control c)
		{
			int w = Math.Min(c.ClientSize.Width / 2, 40);
			return new Rectangle(c.ClientSize.Width - w - 5, 4, w, c.ClientSize.Height - 9);
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && _menu != null)
				_menu.Dispose();
			base.Dispose(disposing);
		}
	}

	/// <summary>
	/// Button showing a colour swatch; a click opens a ColorDialog, and Click is raised once a colour is chosen.
	/// </summary>
	internal class ColorButton : Button
	{
		Color _color = Color.Empty;

		/// <summary>
		/// True while the ColorDialog is open.
		/// </summary>
		internal bool comboVisible;

		public Color CurrentColor
		{
			get { return _color; }
			set
			{
				_color = value;
				Invalidate();
			}
		}

		/// <summary>
		/// Lets the user pick a colour in a ColorDialog; returns false if cancelled.
		/// </summary>
		internal static bool PickColor(IWin32Window owner, ref Color color)
		{
			using (ColorDialog dlg = new ColorDialog())
			{
				dlg.Color = color;
				dlg.FullOpen = true;
				if (dlg.ShowDialog(owner) != DialogResult.OK)
					return false;
				color = dlg.Color;
				return true;
			}
		}

		protected override void OnClick(EventArgs e)
		{
			Color c = _color;
			comboVisible = true;
			bool picked = PickColor(this, ref c);
			comboVisible = false;
			if (picked)
			{
				CurrentColor = c;
				base.OnClick(e);
			}
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = PickerButton.SampleRect(this);
			using (SolidBrush b = new SolidBrush(_color))
				e.Graphics.FillRectangle(b, r);
			e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
		}
	}

	/// <summary>
	/// Button showing a font by name and size; a click opens a FontDialog (or <see cref="EditorClass"/>),
	/// and Click is raised once a font is chosen.
	/// </summary>
	internal class FontButton : Button
	{
		Font _font;
		object _editor;

		public Font CurrentFont
		{
			get { return _font; }
			set
			{
				_font = value;
				if (value != null)
					Text = value.Name + ", " + value.SizeInPoints + "pt";
			}
		}

		/// <summary>
		/// A UITypeEditor used to edit the font instead of the FontDialog; null for the FontDialog.
		/// </summary>
		public object EditorClass
		{
			get { return _editor; }
			set { _editor = value; }
		}

		protected override void OnClick(EventArgs e)
		{
			UITypeEditor editor = _editor as UITypeEditor;
			if (editor != null)
			{
				EditorServiceContext srv = new EditorServiceContext(FindForm());
				CurrentFont = (Font)editor.EditValue(srv, srv, _font);
			}
			else
			{
				using (FontDialog dlg = new FontDialog())
				{
					if (_font != null)
						dlg.Font = _font;
					if (dlg.ShowDialog(this) != DialogResult.OK)
						return;
					CurrentFont = dlg.Font;
				}
			}
			base.OnClick(e);
		}
	}

	/// <summary>
	/// Button showing a line sample; its menu picks the pattern, colour and thickness.
	/// </summary>
	internal class LineStyleButton : PickerButton
	{
		Color _color = Color.Black;
		int _thickness = 1;
		LinePatternEnum _pattern = LinePatternEnum.Solid;

		public Color LineColor
		{
			get { return _color; }
			set { _color = value; Invalidate(); }
		}

		public int LineThickness
		{
			get { return _thickness; }
			set { _thickness = value; Invalidate(); }
		}

		public LinePatternEnum LinePattern
		{
			get { return _pattern; }
			set { _pattern = value; Invalidate(); }
		}

		protected override void FillMenu(ToolStripItemCollection items)
		{
			AddChoices(items, typeof(LinePatternEnum), _pattern, delegate(object v) { _pattern = (LinePatternEnum)v; });
			items.Add(new ToolStripSeparator());
			AddColor(items, "Color...", _color, delegate(Color c) { _color = c; });
			AddNumbers(items, "Thickness", _thickness, 1, 10, delegate(int n) { _thickness = n; });
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = SampleRect(this);
			if (_pattern == LinePatternEnum.None)
			{
				TextRenderer.DrawText(e.Graphics, LinePatternEnum.None.ToString(), Font, r, SystemColors.GrayText,
					TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter);
				return;
			}
			using (Pen p = new Pen(_color, _thickness))
			{
				p.DashStyle = (DashStyle)_pattern;
				int y = r.Y + r.Height / 2;
				e.Graphics.DrawLine(p, r.Left, y, r.Right, y);
			}
		}
	}

	/// <summary>
	/// Button showing the symbol shape by name with a swatch of its colours; its menu picks the shape,
	/// colours, size and outline thickness.
	/// </summary>
	internal class SymbolButton : PickerButton
	{
		Color _color = Color.Black;
		Color _outlineColor = Color.Empty;
		int _size = 5;
		int _outline = 1;
		SymbolShapeEnum _shape = SymbolShapeEnum.None;

		public Color SymbolColor
		{
			get { return _color; }
			set { _color = value; Invalidate(); }
		}

		public Color SymbolOutlineColor
		{
			get { return _outlineColor; }
			set { _outlineColor = value; Invalidate(); }
		}

		public int SymbolSize
		{
			get { return _size; }
			set { _size = value; Invalidate(); }
		}

		public int SymbolLineThickness
		{
			get { return _outline; }
			set { _outline = value; Invalidate(); }
		}

		public SymbolShapeEnum SymbolShape
		{
			get { return _shape; }
			set
			{
				_shape = value;
				Text = value == SymbolShapeEnum.None ? LocalizationStrings.GetString("No symbol") : value.ToString();
			}
		}

		protected override void FillMenu(ToolStripItemCollection items)
		{
			AddChoices(items, typeof(SymbolShapeEnum), _shape, delegate(object v) { SymbolShape = (SymbolShapeEnum)v; });
			items.Add(new ToolStripSeparator());
			AddColor(items, "Color...", _color, delegate(Color c) { _color = c; });
			AddColor(items, "Outline color...", _outlineColor, delegate(Color c) { _outlineColor = c; });
			AddNumbers(items, "Size", _size, 1, 20, delegate(int n) { _size = n; });
			AddNumbers(items, "Outline", _outline, 0, 5, delegate(int n) { _outline = n; });
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_shape == SymbolShapeEnum.None)
				return;
			Rectangle r = SampleRect(this);
			int s = Math.Min(r.Height, 12);
			r = new Rectangle(r.X + (r.Width - s) / 2, r.Y + (r.Height - s) / 2, s, s);
			using (SolidBrush b = new SolidBrush(_color))
				e.Graphics.FillRectangle(b, r);
			if (_outline > 0 && !_outlineColor.IsEmpty)
				using (Pen p = new Pen(_outlineColor, _outline))
					e.Graphics.DrawRectangle(p, r);
		}
	}

	/// <summary>
	/// Button showing a sample of a background fill; its menu picks solid or not, the gradient, the hatch
	/// and the two colours.
	/// </summary>
	internal class FillButton : PickerButton
	{
		Color _color = Color.White;
		Color _color2 = Color.Empty;
		HatchStyleEnum _hatch = HatchStyleEnum.None;
		GradientStyleEnum _gradient = GradientStyleEnum.None;
		bool _solid = true;

		public Color Color
		{
			get { return _color; }
			set { _color = value; Invalidate(); }
		}

		public Color Color2
		{
			get { return _color2; }
			set { _color2 = value; Invalidate(); }
		}

		public HatchStyleEnum Hatch
		{
			get { return _hatch; }
			set { _hatch = value; Invalidate(); }
		}

		public GradientStyleEnum Gradient
		{
			get { return _gradient; }
			set { _gradient = value; Invalidate(); }
		}

		/// <summary>
		/// Whether the background is filled at all (the Opaque property of a style).
		/// </summary>
		public bool SolidFill
		{
			get { return _solid; }
			set { _solid = value; Invalidate(); }
		}

		/// <summary>
		/// Takes the fill settings of a style.
		/// </summary>
		public Style CurrentStyle
		{
			set
			{
				_color = value.BackColor;
				_color2 = value.BackColor2;
				_hatch = value.HatchStyle;
				_gradient = value.GradientStyle;
				_solid = value.Opaque;
				Invalidate();
			}
		}

		/// <summary>
		/// Writes the fill settings to a style.
		/// </summary>
		public void ApplyFill(Style style)
		{
			style.BackColor = _color;
			style.BackColor2 = _color2;
			style.HatchStyle = _hatch;
			style.GradientStyle = _gradient;
			style.Opaque = _solid;
		}

		protected override void FillMenu(ToolStripItemCollection items)
		{
			AddChoice(items, LocalizationStrings.GetString("Solid fill"), _solid, delegate { _solid = !_solid; });
			ToolStripMenuItem sub = new ToolStripMenuItem(LocalizationStrings.GetString("Gradient"));
			AddChoices(sub.DropDownItems, typeof(GradientStyleEnum), _gradient, delegate(object v) { _gradient = (GradientStyleEnum)v; });
			items.Add(sub);
			sub = new ToolStripMenuItem(LocalizationStrings.GetString("Hatch"));
			AddChoices(sub.DropDownItems, typeof(HatchStyleEnum), _hatch, delegate(object v) { _hatch = (HatchStyleEnum)v; });
			items.Add(sub);
			items.Add(new ToolStripSeparator());
			AddColor(items, "Color...", _color, delegate(Color c) { _color = c; });
			AddColor(items, "Second color...", _color2, delegate(Color c) { _color2 = c; });
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			Rectangle r = SampleRect(this);
			if (_solid)
			{
				Brush b = DesignerHelpers.CreateGradientBrush(_color, _color2, r, _gradient);
				if (b == null && _hatch != HatchStyleEnum.None && !_color2.IsEmpty)
					b = new HatchBrush((HatchStyle)_hatch, _color2, _color);
				if (b == null)
					b = new SolidBrush(_color);
				e.Graphics.FillRectangle(b, r);
				b.Dispose();
			}
			e.Graphics.DrawRectangle(SystemPens.ControlDark, r);
		}
	}

	/// <summary>
	/// Button showing a placement (North, South, East, West) by name; its menu picks another.
	/// </summary>
	internal class CompassButton : PickerButton
	{
		CompassEnum _compass = CompassEnum.East;
		bool _checked;

		public CompassEnum CompassEnum
		{
			get { return _compass; }
			set
			{
				_compass = value;
				Text = value.ToString();
			}
		}

		/// <summary>
		/// When set (axis placement) the menu offers only the placements on the line of the current one,
		/// North and South or East and West.
		/// </summary>
		public bool Checked
		{
			get { return _checked; }
			set { _checked = value; }
		}

		static bool IsVertical(CompassEnum c)
		{
			return c == CompassEnum.North || c == CompassEnum.South;
		}

		protected override void FillMenu(ToolStripItemCollection items)
		{
			foreach (CompassEnum c in Enum.GetValues(typeof(CompassEnum)))
				if (!_checked || IsVertical(c) == IsVertical(_compass))
					AddChoice(items, c.ToString(), c == _compass, delegate { CompassEnum = c; });
		}
	}

	/// <summary>
	/// Button of BorderPickerForm whose menu picks one of <see cref="Items"/> (the border styles).
	/// </summary>
	internal class BorderTypeButton : PickerButton
	{
		ArrayList _items = new ArrayList();
		object _value;

		public IList Items
		{
			get { return _items; }
		}

		public object Value
		{
			get { return _value; }
			set { _value = value; Invalidate(); }
		}

		protected override void FillMenu(ToolStripItemCollection items)
		{
			foreach (object item in _items)
				AddChoice(items, item.ToString(), item.Equals(_value), delegate { _value = item; });
		}
	}

	/// <summary>
	/// Base of the designer controls that edit a part of a style (BorderStyleEditor): a button
	/// that opens its picker on a click and is framed while the picker is open.
	/// </summary>
	internal class StyledControlBase : Button
	{
		bool _skip;

		/// <summary>
		/// Set by the derived control while its picker is open.
		/// </summary>
		protected bool skip
		{
			get { return _skip; }
			set { _skip = value; Invalidate(); }
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_skip)
				ControlPaint.DrawBorder(e.Graphics, ClientRectangle, SystemColors.Highlight, ButtonBorderStyle.Solid);
		}
	}
}
