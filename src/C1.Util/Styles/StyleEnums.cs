using System.Drawing.Drawing2D;

namespace C1.Util.Styles
{
	/// <summary>
	/// Horizontal alignment of the text of a style.
	/// </summary>
	public enum AlignHorzEnum
	{
		/// <summary>
		/// General is the zero value and so the default of an uninitialized field.
		/// </summary>
		General,
		Near,
		Center,
		Far,
		Justify
	}

	/// <summary>
	/// Vertical alignment of the text of a style.
	/// </summary>
	public enum AlignVertEnum
	{
		Top,
		Center,
		Bottom
	}

	/// <summary>
	/// Alignment of the background image of a style.
	/// </summary>
	public enum AlignImageEnum
	{
		Hide,
		Left,
		Right,
		Top,
		Bottom,
		Center,
		Stretch,
		Scale,
		Tile
	}

	/// <summary>
	/// Rotation of the text of a style.
	/// </summary>
	public enum RotationEnum
	{
		/// <summary>
		/// Members are numbered 0 to 3, so the value times 90 gives the angle; for example,
		/// Rotate270 is 3.
		/// </summary>
		Rotate0,
		Rotate90,
		Rotate180,
		Rotate270
	}

	/// <summary>
	/// Gradient of the background of a style.
	/// </summary>
	public enum GradientStyleEnum
	{
		/// <summary>
		/// None is the zero value, so a default-initialized field has no gradient.
		/// </summary>
		None,
		Horizontal,
		Vertical,
		Diagonal,
		DiagonalBack,
		FromCenter,
		Radial,
		HorizontalCenter,
		VerticalCenter,
		DiagonalCenter,
		DiagonalBackCenter
	}

	/// <summary>
	/// Hatch of the background of a style; its values are those of
	/// <see cref="System.Drawing.Drawing2D.HatchStyle"/>.
	/// </summary>
	public enum HatchStyleEnum
	{
		/// <summary>
		/// None is -1, a value HatchStyle does not use, so test for it before casting a member to
		/// HatchStyle.
		/// </summary>
		None = -1,
		/// <summary>
		/// Every other member carries the matching HatchStyle value, so a plain cast converts it in
		/// either direction.
		/// </summary>
		Horizontal = HatchStyle.Horizontal,
		Vertical = HatchStyle.Vertical,
		ForwardDiagonal = HatchStyle.ForwardDiagonal,
		BackwardDiagonal = HatchStyle.BackwardDiagonal,
		Cross = HatchStyle.Cross,
		DiagonalCross = HatchStyle.DiagonalCross,
		Percent05 = HatchStyle.Percent05,
		Percent10 = HatchStyle.Percent10,
		Percent20 = HatchStyle.Percent20,
		Percent25 = HatchStyle.Percent25,
		Percent30 = HatchStyle.Percent30,
		Percent40 = HatchStyle.Percent40,
		Percent50 = HatchStyle.Percent50,
		Percent60 = HatchStyle.Percent60,
		Percent70 = HatchStyle.Percent70,
		Percent75 = HatchStyle.Percent75,
		Percent80 = HatchStyle.Percent80,
		Percent90 = HatchStyle.Percent90,
		LightDownwardDiagonal = HatchStyle.LightDownwardDiagonal,
		LightUpwardDiagonal = HatchStyle.LightUpwardDiagonal,
		DarkDownwardDiagonal = HatchStyle.DarkDownwardDiagonal,
		DarkUpwardDiagonal = HatchStyle.DarkUpwardDiagonal,
		WideDownwardDiagonal = HatchStyle.WideDownwardDiagonal,
		WideUpwardDiagonal = HatchStyle.WideUpwardDiagonal,
		LightVertical = HatchStyle.LightVertical,
		LightHorizontal = HatchStyle.LightHorizontal,
		NarrowVertical = HatchStyle.NarrowVertical,
		NarrowHorizontal = HatchStyle.NarrowHorizontal,
		DarkVertical = HatchStyle.DarkVertical,
		DarkHorizontal = HatchStyle.DarkHorizontal,
		DashedDownwardDiagonal = HatchStyle.DashedDownwardDiagonal,
		DashedUpwardDiagonal = HatchStyle.DashedUpwardDiagonal,
		DashedHorizontal = HatchStyle.DashedHorizontal,
		DashedVertical = HatchStyle.DashedVertical,
		SmallConfetti = HatchStyle.SmallConfetti,
		LargeConfetti = HatchStyle.LargeConfetti,
		ZigZag = HatchStyle.ZigZag,
		Wave = HatchStyle.Wave,
		DiagonalBrick = HatchStyle.DiagonalBrick,
		HorizontalBrick = HatchStyle.HorizontalBrick,
		Weave = HatchStyle.Weave,
		Plaid = HatchStyle.Plaid,
		Divot = HatchStyle.Divot,
		DottedGrid = HatchStyle.DottedGrid,
		DottedDiamond = HatchStyle.DottedDiamond,
		Shingle = HatchStyle.Shingle,
		Trellis = HatchStyle.Trellis,
		Sphere = HatchStyle.Sphere,
		SmallGrid = HatchStyle.SmallGrid,
		SmallCheckerBoard = HatchStyle.SmallCheckerBoard,
		LargeCheckerBoard = HatchStyle.LargeCheckerBoard,
		OutlinedDiamond = HatchStyle.OutlinedDiamond,
		SolidDiamond = HatchStyle.SolidDiamond
	}

	/// <summary>
	/// The attributes that a <see cref="Style"/> holds.
	/// </summary>
	public enum StyleAttributesEnum
	{
		/// <summary>
		/// Members are numbered 0 to 16 in declaration order, and inserting one renumbers every
		/// member after it.
		/// </summary>
		BackColor,
		BackColor2,
		ForeColor,
		Font,
		Border,
		Rotation,
		AlignImage,
		AlignHorz,
		AlignVert,
		Wrap,
		Opaque,
		HatchStyle,
		GradientStyle,
		Padding,
		Margins,
		Spacing,
		Trimming
	}

	/// <summary>
	/// Represents the method that handles a change of a style.
	/// </summary>
	public delegate void StyleEventHandler(object sender, StyleEventArgs e);
}

namespace C1.Util.Styles.Borders
{
	/// <summary>
	/// Border styles of the borders of a style.
	/// </summary>
	public enum BorderStyleEnum
	{
		/// <summary>
		/// NotSet is the zero value, so a default-initialized field reads as NotSet rather than
		/// None.
		/// </summary>
		NotSet,
		None,
		Empty,
		Solid,
		Raised,
		Inset,
		RaisedBevel,
		InsetBevel,
		Groove,
		Fillet,
		Double,
		Dashed
	}
}
