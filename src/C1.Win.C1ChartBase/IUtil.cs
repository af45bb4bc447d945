using System;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// Defines the format used when programmatically serializing a control's member type.
	/// </summary>
	public enum TypeSerialization
	{
		/// <summary>
		/// No serialization format is specified.
		/// </summary>
		None,
		/// <summary>
		/// The control member type is serialized with the 
		/// <see cref="P:System.Type.FullName">Type.FullName</see> property.
		/// </summary>
		FullName,
		/// <summary>
		/// The control member type is serialized as the Type's assembly name 
        /// (display name of the assembly) followed by a comma and the type's 
        /// full name, including all subscripted type arguments.
        /// </summary>
		AssemblyQualifiedName,
		/// <summary>
		/// The control member type is serialized with a custom serializer.
		/// </summary>
		Custom
	}

	/// <summary>
	/// Defines an interface used to provide utility to serialize/deserialize a type
	/// to/from its string representation.
	/// </summary>
	public interface IMemberTypeEncoder
	{
		/// <summary>
		/// Converts member type to its string representation that is used
		/// when a control is serialized programmatically.
		/// </summary>
		/// <param name="member">The control member whose type needs to be serialized.</param>
		/// <returns>Serialized type name of the specified control member.</returns>
		string TypeToString(object member);

		/// <summary>
		/// Converts string representation of the member type to an instance of Type class.
		/// </summary>
		/// <param name="memberType">The serialized type to convert.</param>
		/// <returns>An instance of Type class that represents the member type contained
		/// in the specified serialized type.</returns>
		System.Type StringToType(string memberType);
	}

	/// <summary>
	/// Represents the method that will handle LongOpInProgress events.
	/// </summary>
	public delegate void LongOpInProgressHandler(object sender, 
		LongOpInProgressArgs e);

	/// <summary>
	/// Provides information about whether a long operation is canceled.
	/// </summary>
	public interface IOnLongOpInProgressProvider
	{
		/// <summary>
		/// Occurs while performing a long operation.
		/// </summary>
		/// <param name="cancel">The cancel value is set to false by default. 
		/// If you set the cancel value to true in the LongOpInProgress event handler,
		/// then a long operation is canceled.</param>
		void OnLongOpInProgress(out bool cancel);
		/// <summary>
		/// Occurs while performing a long operation.
		/// </summary>
		void OnLongOpInProgress();
	}

	/// <summary>
	/// Defines the placement of a shadow for an annotation.
	/// </summary>
	public enum CompassEnum
	{
		/// <summary>
		/// Position the shadow to the Top Right.
		/// </summary>
		North,
		/// <summary>
		/// Position the shadow to the Bottom Left.
		/// </summary>
		South,
		/// <summary>
		/// Reserved for future use.
		/// </summary>
		East,
		/// <summary>
		/// Reserved for future use.
		/// </summary>
		West
	}

	/// <summary>
	/// Defines the displayed symbol shape of marks for an annotation.
	/// </summary>
	public enum SymbolShapeEnum
	{
		/// <summary>
		/// No symbol shape, valid only for Closed, Open and Dotted Annotations.
		/// </summary>
		None,
		/// <summary>
		/// Filled square symbols.
		/// </summary>
		Box,
		/// <summary>
		/// Filled circle symbols.
		/// </summary>
		Dot,
		/// <summary>
		/// Filled triangle symbols.
		/// </summary>
		Tri,
		/// <summary>
		/// Filled Diamond symbols.
		/// </summary>
		Diamond,
		/// <summary>
		/// Inverted Filled triangle symbols.
		/// </summary>
		InvertedTri,
		/// <summary>
		/// Star symbols.
		/// </summary>
		Star,
		/// <summary>
		/// Vertical line symbols.
		/// </summary>
		VerticalLine,
		/// <summary>
		/// Horizontal line symbols.
		/// </summary>
		HorizontalLine,
		/// <summary>
		/// Cross symbols (Plus).
		/// </summary>
		Cross,
		/// <summary>
		/// Cross symbols (Multiplication).
		/// </summary>
		DiagCross,
		/// <summary>
		/// Outlined circles symbols.
		/// </summary>
		Circle,
		/// <summary>
		/// Outlined square symbols.
		/// </summary>
		Square,
		/// <summary>
		/// Outlined triangle symbols.
		/// </summary>
		OpenTri,
		/// <summary>
		/// Outlined Diamond symbols.
		/// </summary>
		OpenDiamond,
		/// <summary>
		/// Inverted outlined triangle symbols.
		/// </summary>
		OpenInvertedTri
	}

	/// <summary>
	/// Defines the formatting to use for an annotation.
	/// </summary>
	public enum AnnotationFormatEnum
	{
        /// <summary>
        /// The number is formatted as by calling .Value.ToString(object provider, string format).
        /// </summary>
        NumericManual,
        /// <summary>
		/// Format as currency value.
		/// </summary>
		NumericCurrency,
		/// <summary>
		/// Format as general value.
		/// </summary>
		NumericGeneral,
		/// <summary>
		/// Format using scientific notation.
		/// </summary>
		NumericExponential,
		/// <summary>
		/// Format as a percentage.
		/// </summary>
		NumericPercentage,
		/// <summary>
		/// Format using "Roundtrip" format (Use defaults).
		/// </summary>
		NumericRoundtrip,
		/// <summary>
		/// Format using Hexadecimal notation.
		/// </summary>
		NumericHexadecimal,
        /// <summary>
        /// The date is formatted as by calling .Value.ToString(object provider, string format).
        /// </summary>
        DateManual,
        /// <summary>
		/// Format using Short Date format.
		/// </summary>
		DateShort,
		/// <summary>
		/// Format using Long Date format.
		/// </summary>
		DateLong,
		/// <summary>
		/// Format using Full Short Time format.
		/// </summary>
		DateFullShortTime,
		/// <summary>
		/// Format using Full Long Date format.
		/// </summary>
		DateFull,
		/// <summary>
		/// Format using General Short Time format.
		/// </summary>
		DateGeneralShortTime,
		/// <summary>
		/// Format using General Long Date format.
		/// </summary>
		DateGeneral,
		/// <summary>
		/// Format as month.
		/// </summary>
		DateMonth,
		/// <summary>
		/// Format using RFC-1123 format.
		/// </summary>
		DateRFC1123,
		/// <summary>
		/// Format using Sortable Date and Time format.
		/// </summary>
		DateSortable,
		/// <summary>
		/// Format as short time.
		/// </summary>
		DateShortTime,
		/// <summary>
		/// Format as long time.
		/// </summary>
		DateLongTime,
		/// <summary>
		/// Ouput in Universal Sortable format
		/// </summary>
		DateUniversalSortable,
		/// <summary>
		/// Ouput in Universal format
		/// </summary>
		DateUniversal,
		/// <summary>
		/// Format as year.
		/// </summary>
		DateYear
	}

	/// <summary>
	/// Defines border styles for an annotation.
	/// </summary>
	public enum BorderStyleEnum
	{
		/// <summary>
		/// Set the border value to inherit from a parent.
		/// </summary>
		NotSet,
		/// <summary>
		/// No border is used.
		/// </summary>
		None,
		/// <summary>
		/// A single line border is used in the default color for the rectangle border.
		/// </summary>
		Empty,
		/// <summary>
		/// Solid border is used.
		/// </summary>
		Solid,
		/// <summary>
		/// Raised 3D border is used.
		/// </summary>
		Raised,
		/// <summary>
		/// Inset 3D border is used.
		/// </summary>
		Inset,
		/// <summary>
		/// Raised beveled border is used.
		/// </summary>
		RaisedBevel,
		/// <summary>
		/// Inset beveled border is used.
		/// </summary>
		InsetBevel,
		/// <summary>
		/// Grooved border is used.
		/// </summary>
		Groove,
		/// <summary>
		/// Fillet border is used.
		/// </summary>
		Fillet,
		/// <summary>
		/// Double border is used.
		/// </summary>
		Double,
		/// <summary>
		/// Dashed border is used.
		/// </summary>
		Dashed
	}
}
