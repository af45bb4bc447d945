/*
 * Implements a drop-down border picker. A caller sets the style, color, thickness and four corner
 * radii through properties, then calls ShowDialog. On load, the form decides which controls to
 * show and how to set the two rounding check boxes from the style and radii. After that, each
 * editing control only invalidates the sample button, whose Paint handler builds a border from the
 * current control values and draws it.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Util.Styles.Borders;
using C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
	internal class BorderPickerForm : PanelForm
	{
		#region Components
		private ColorButton	btnColor;
		private BorderTypeButton	btnType;
		private System.Windows.Forms.NumericUpDown	udThickness;
		private System.Windows.Forms.Label			label1;
		private System.Windows.Forms.NumericUpDown udR2;
		private System.Windows.Forms.NumericUpDown udR0;
		private System.Windows.Forms.NumericUpDown udR1;
		private System.Windows.Forms.NumericUpDown udR3;
		private System.Windows.Forms.Button btnSample;
		private System.Windows.Forms.CheckBox cbSameRounding;
		private System.Windows.Forms.CheckBox cbRounding;
		private System.ComponentModel.Container components = null;
		#endregion

		#region Construction and disposal
		internal BorderPickerForm(System.Windows.Forms.Control owner) : base(owner)
		{
			// adjust size for .NET 1.0:
			InitializeComponent();
			// On runtime version 1.0 the form is shrunk by one font height; later runtimes keep
			// the designed size.
			Version version = Environment.Version;
			if (version.Major == 1 && version.Minor == 0)
				Size = new Size(Size.Width, Size.Height - this.FontHeight);

			// position form:
			if (owner!=null)
			{
				DesignerHelpers.PositionDropDown(owner, this);
			}

			// initialize combobox:
			Array styles = Enum.GetValues(typeof(BorderStyleEnum));
			// Empty is left out of the list so the user cannot pick it, though the BorderStyle
			// property still accepts it and UpdateSampleText handles it.
			foreach (BorderStyleEnum style in styles)
			{
				if (style != BorderStyleEnum.Empty) 
					btnType.Items.Add(style);
			}
		}
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if (components != null) 
					components.Dispose();
			}
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.udR2 = new System.Windows.Forms.NumericUpDown();
			this.btnColor = new ColorButton();
			this.btnType = new BorderTypeButton();
			this.udThickness = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.udR0 = new System.Windows.Forms.NumericUpDown();
			this.udR1 = new System.Windows.Forms.NumericUpDown();
			this.udR3 = new System.Windows.Forms.NumericUpDown();
			this.btnSample = new System.Windows.Forms.Button();
			this.cbSameRounding = new System.Windows.Forms.CheckBox();
			this.cbRounding = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.udR2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udThickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR3)).BeginInit();
			this.SuspendLayout();
			// 
			// udR2
			// 
			this.udR2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR2.Location = new System.Drawing.Point(144, 208);
			this.udR2.Maximum = new decimal(new int[] {
														  20,
														  0,
														  0,
														  0});
			this.udR2.Name = "udR2";
			this.udR2.Size = new System.Drawing.Size(40, 20);
			this.udR2.TabIndex = 1;
			this.udR2.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnColor
			// 
			this.btnColor.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnColor.Location = new System.Drawing.Point(96, 112);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(88, 23);
			this.btnColor.TabIndex = 4;
			this.btnColor.Text = "Color";
			this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor.Click += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnType
			// 
			this.btnType.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnType.Location = new System.Drawing.Point(8, 112);
			this.btnType.Name = "btnType";
			this.btnType.Size = new System.Drawing.Size(80, 23);
			this.btnType.TabIndex = 5;
			this.btnType.Text = "Type";
			this.btnType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnType.Value = null;
			this.btnType.Click += new System.EventHandler(this.btnType_Click);
			// 
			// udThickness
			// 
			this.udThickness.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udThickness.Location = new System.Drawing.Point(96, 144);
			this.udThickness.Maximum = new decimal(new int[] {
																 20,
																 0,
																 0,
																 0});
			this.udThickness.Minimum = new decimal(new int[] {
																 1,
																 0,
																 0,
																 0});
			this.udThickness.Name = "udThickness";
			this.udThickness.Size = new System.Drawing.Size(40, 20);
			this.udThickness.TabIndex = 6;
			this.udThickness.Value = new decimal(new int[] {
															   1,
															   0,
															   0,
															   0});
			this.udThickness.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 20);
			this.label1.TabIndex = 7;
			this.label1.Text = "Thickness";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udR0
			// 
			this.udR0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR0.Location = new System.Drawing.Point(96, 176);
			this.udR0.Maximum = new decimal(new int[] {
														  20,
														  0,
														  0,
														  0});
			this.udR0.Name = "udR0";
			this.udR0.Size = new System.Drawing.Size(40, 20);
			this.udR0.TabIndex = 8;
			this.udR0.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// udR1
			// 
			this.udR1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR1.Location = new System.Drawing.Point(144, 176);
			this.udR1.Maximum = new decimal(new int[] {
														  20,
														  0,
														  0,
														  0});
			this.udR1.Name = "udR1";
			this.udR1.Size = new System.Drawing.Size(40, 20);
			this.udR1.TabIndex = 9;
			this.udR1.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// udR3
			// 
			this.udR3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR3.Location = new System.Drawing.Point(96, 208);
			this.udR3.Maximum = new decimal(new int[] {
														  20,
														  0,
														  0,
														  0});
			this.udR3.Name = "udR3";
			this.udR3.Size = new System.Drawing.Size(40, 20);
			this.udR3.TabIndex = 10;
			this.udR3.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnSample
			// 
			this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSample.Location = new System.Drawing.Point(8, 8);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(176, 96);
			this.btnSample.TabIndex = 11;
			this.btnSample.Text = "Sample border";
			this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
			this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
			// 
			// cbSameRounding
			// 
			this.cbSameRounding.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbSameRounding.Location = new System.Drawing.Point(8, 232);
			this.cbSameRounding.Name = "cbSameRounding";
			this.cbSameRounding.Size = new System.Drawing.Size(184, 20);
			this.cbSameRounding.TabIndex = 12;
			this.cbSameRounding.Text = "Same rounding for all corners";
			this.cbSameRounding.CheckedChanged += new System.EventHandler(this.cbSameRounding_CheckedChanged);
			// 
			// cbRounding
			// 
			this.cbRounding.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.cbRounding.Location = new System.Drawing.Point(8, 176);
			this.cbRounding.Name = "cbRounding";
			this.cbRounding.Size = new System.Drawing.Size(80, 20);
			this.cbRounding.TabIndex = 13;
			this.cbRounding.Text = "Rounding";
			this.cbRounding.CheckedChanged += new System.EventHandler(this.cbRounding_CheckedChanged);
			// 
			// BorderPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(190, 258);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																		  this.cbRounding,
																		  this.cbSameRounding,
																		  this.btnSample,
																		  this.udR3,
																		  this.udR1,
																		  this.udR0,
																		  this.label1,
																		  this.udThickness,
																		  this.btnType,
																		  this.btnColor,
																		  this.udR2});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BorderPickerForm";
			this.ShowInTaskbar = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.BorderPickerForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.udR2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udThickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR3)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#region public members
		public BorderStyleEnum BorderStyle
		{
			get { return (BorderStyleEnum)btnType.Value; }
			set	{ btnType.Value = value; }
		}

		public Color Color
		{
			get { return btnColor.CurrentColor; }
			set	{ btnColor.CurrentColor = value; }
		}

		/// <summary>
		/// The spinner limits thickness to 1 through 20, and radii run from 0 to 20; NumericUpDown
		/// throws ArgumentOutOfRangeException for a value outside its range.
		/// </summary>
		public int Thickness
		{
			get { return (int)udThickness.Value; }
			set { udThickness.Value = (decimal)value; }
		}

		public int R0
		{
			get { return (int)udR0.Value; }
			set { udR0.Value = (decimal)value; }
		}

		public int R1
		{
			// With same rounding checked, R1 to R3 report the udR0 value whatever their own
			// spinners hold, while the setters always write their own spinner.
			get { return (cbSameRounding.Checked ? (int)udR0.Value : (int)udR1.Value); }
			set { udR1.Value = (decimal)value; }
		}

		public int R2
		{
			get { return (cbSameRounding.Checked ? (int)udR0.Value : (int)udR2.Value); }
			set { udR2.Value = (decimal)value; }
		}

		public int R3
		{
			get { return (cbSameRounding.Checked ? (int)udR0.Value : (int)udR3.Value); }
			set { udR3.Value = (decimal)value; }
		}

		public new DialogResult ShowDialog()
		{
			return base.ShowDialogInternal();
		}
		#endregion

		#region event handling and update
		/// <summary>
		/// Load runs after the caller has set the properties, so UpdateVisibility sees the caller's
		/// radii; btnType.Value must already hold a style, as ToString is called on it.
		/// </summary>
		private void BorderPickerForm_Load(object sender, System.EventArgs e)
		{
			btnType.Text = this.btnType.Value.ToString();
			UpdateSampleText();
			UpdateVisibility();
		}

		protected override bool CanClose
		{
			get
			{
				// Reports false while the color or type button has its drop-down list open.
				return !btnColor.comboVisible && !btnType.comboVisible;
			}
		}

		/// <summary>
		/// Color is hidden for Inset, Raised, None and Empty, and thickness for None only.
		/// Otherwise the radii decide the check boxes: 0,0,0,0 means no rounding, 3,3,3,3 means
		/// same rounding, and 3,3,5,3 means separate radii.
		/// </summary>
		private void UpdateVisibility() 
		{
			BorderStyleEnum style = (BorderStyleEnum)this.btnType.Value;

			if (style == BorderStyleEnum.Inset
				|| style == BorderStyleEnum.Raised
				|| style == BorderStyleEnum.None
				|| style == BorderStyleEnum.Empty)
			{
				btnColor.Visible = false;
			}
			else
			{
				btnColor.Visible = true;
			}

			udThickness.Visible = (bool)(style != BorderStyleEnum.None);
			label1.Visible = udThickness.Visible;

			if (style != BorderStyleEnum.None)
			{
				cbRounding.Visible = true;
				cbSameRounding.Visible = true;
				udR0.Visible = true;
				udR1.Visible = true;
				udR2.Visible = true;
				udR3.Visible = true;

				// Changing a check box here fires its CheckedChanged handler, which also sets
				// spinner visibility; in the zero case the spinners are hidden explicitly
				// afterwards.
				if (udR0.Value == udR1.Value && udR1.Value == udR2.Value && udR2.Value == udR3.Value)
				{
					if (udR0.Value == 0)
					{
						cbRounding.Checked = false;
						cbSameRounding.Checked = true;
						cbSameRounding.Visible = false;
						udR0.Visible = false;
						udR1.Visible = false;
						udR2.Visible = false;
						udR3.Visible = false;
					}
					else
					{
						cbRounding.Checked = true;
						cbSameRounding.Checked = true;
					}
				}
				else
				{
					cbSameRounding.Checked = false;
					cbRounding.Checked = true;
				}

			}
			else
			{
				cbRounding.Visible = false;
				cbSameRounding.Visible = false;
				udR0.Visible = false;
				udR1.Visible = false;
				udR2.Visible = false;
				udR3.Visible = false;
			}
		}

		private void btnType_Click(object sender, System.EventArgs e)
		{
			btnType.Text = this.btnType.Value.ToString();
			UpdateVisibility();
			UpdateSampleText();
			btnSample.Invalidate();
		}

		/// <summary>
		/// This is the shared repaint trigger; the thickness spinner, all four radius spinners and
		/// the color button are wired to it.
		/// </summary>
		private void udThickness_ValueChanged(object sender, System.EventArgs e)
		{
			btnSample.Invalidate();
		}

		private void btnSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (btnType.Value is BorderStyleEnum)
			{
				C1.Util.Styles.Borders.Border border;

				if (cbRounding.Checked)
				{
					int r0, r1, r2, r3;

					if (cbSameRounding.Checked)
					{
						int rounding = (int)udR0.Value;
						r0 = r1 = r2 = r3 = rounding;
					}
					else
					{
						// The reversed local names cancel out in the call below, so Create
						// receives udR0, udR1, udR2 and udR3 in that order; spinner values 1,2,3,4
						// are passed as 1,2,3,4.
						r3 = (int)udR0.Value;
						r2 = (int)udR1.Value;
						r1 = (int)udR2.Value;
						r0 = (int)udR3.Value;
					}

					border = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)btnType.Value,
						btnColor.CurrentColor,
						(int)udThickness.Value,
						r3, r2, r1, r0);
				}
				else
				{
					border = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)btnType.Value,
						btnColor.CurrentColor,
						(int)udThickness.Value);
				}

				Rectangle rect = btnSample.ClientRectangle;
				// This leaves an 8-pixel margin on every side, so a 176 by 96 client area is drawn
				// as 160 by 80.
				rect.Inflate(-8, -8);
				border.Render(e.Graphics, rect);

				// Every paint creates a new border, so it is disposed right after rendering.
				border.Dispose();
			}
		}

		private void btnSample_Click(object sender, System.EventArgs e)
		{
			// The sample doubles as the close button, and the caller reads the properties after
			// ShowDialog returns.
			Close();
		}

		private void cbRounding_CheckedChanged(object sender, System.EventArgs e)
		{
			// Unchecking rounding hides every radius control. Checking it shows udR0 and the
			// same-rounding box, plus the other three spinners only when same rounding is off.
			cbSameRounding.Visible = cbRounding.Checked;
			udR0.Visible = cbRounding.Checked;

			bool multiVisible = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Visible = multiVisible;
			udR2.Visible = multiVisible;
			udR3.Visible = multiVisible;

			btnSample.Invalidate();
		}

		private void cbSameRounding_CheckedChanged(object sender, System.EventArgs e)
		{
			bool multiVisible = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Visible = multiVisible;
			udR2.Visible = multiVisible;
			udR3.Visible = multiVisible;

			// Copying udR0 into the other spinners keeps all four equal, so unchecking later
			// starts from the shared radius.
			if (cbSameRounding.Checked)
			{
				udR1.Value = udR0.Value;
				udR2.Value = udR0.Value;
				udR3.Value = udR0.Value;
			}
		}

		private void UpdateSampleText()
		{
			if (this.BorderStyle == BorderStyleEnum.None)
			{
				btnSample.Text = LocalizationStrings.GetString("No border");
			}
			else if (this.BorderStyle == BorderStyleEnum.Empty)
			{
				btnSample.Text = LocalizationStrings.GetString("Empty border");
			}
			else
			{
				btnSample.Text = LocalizationStrings.GetString("Sample border");
			}
		}
		#endregion
	}
}
