using System.Drawing.Design;
using System.ComponentModel;
using System.ComponentModel.Design.Serialization;

namespace C1.C1PrintDocument.DocEngine.Src
{
	/// <summary>
	/// Provides strongly-typed values for C1.PrintDocument properties that otherwise have only a string-based values.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class Names
	{
		/// <summary>
		/// Indicates horizontal text alignment for a drawel. 
		/// </summary>
		public enum HorzTextAlignment
		{
			/// <summary>
			/// Align text horizontaly by its left border.
			/// </summary>
			left,
			/// <summary>
			/// Align text horizontaly by its conter.
			/// </summary>
			center,
			/// <summary>
			/// Align text horizontaly by its right border.
			/// </summary>
			right,
			/// <summary>
			/// Justify text horizontaly.
			/// </summary>
			justify,
		}
		/// <summary>
		/// Indicates vertical text alignment for a drawel. 
		/// </summary>
		public enum VertTextAlignment
		{
			/// <summary>
			/// Align text verticaly by its top border.
			/// </summary>
			top,
			/// <summary>
			/// Align text verticaly by its conter.
			/// </summary>
			center,
			/// <summary>
			/// Align text verticaly by its bottom border.
			/// </summary>
			bottom,
			/// <summary>
			/// Justify text verticaly.
			/// </summary>
			justify,
		}
		/// <summary>
		/// Specifies the scaling modes for drawing pictures. 
		/// </summary>
		public enum ImageAlignment
		{
			/// <summary>
			/// Align image horizontaly by left border.
			/// </summary>
			left,
			/// <summary>
			/// Align image verticaly by top border.
			/// </summary>
			top,
			/// <summary>
			/// Center image both horizontaly and verticaly.
			/// </summary>
			center,
			/// <summary>
			/// Align image horizontaly by right border.
			/// </summary>
			right,
			/// <summary>
			/// Align image verticaly by bottom border.
			/// </summary>
			bottom,
			/// <summary>
			/// Stretch image.
			/// </summary>
			stretch,
		}
		/// <summary>
		/// Specifies page break condition for a drawel.
		/// </summary>
		public enum PageBreak
		{
			/// <summary>
			/// Break page when there is no room in this page.
			/// </summary>
			none,
			/// <summary>
			/// Break page when element doesn't fit in space.
			/// </summary>
			normal,
			/// <summary>
			/// Affect space.
			/// </summary>
			extended,
		}
		/// <summary>
		/// Specifies Reference Dimension
		/// </summary>
		public enum RefDim
		{
			/// <summary>
			/// none is the first member, with value 0, so an unset field of this type reads as
			/// none. The same holds for the other enums here that list none first.
			/// </summary>
			none,
			left,
			top,
			right,
			bottom,
			width,
			height,
		}
		/// <summary>
		/// Specifies Reference Source
		/// </summary>
		public enum RefSource	//	order is important!
		{
			/// <summary>
			/// Members take values 0 upward in declaration order. Inserting or reordering one
			/// shifts every later value wherever these are compared or stored as numbers.
			/// </summary>
			none,
			parent,	// anything but self
			prev,
			next,
			self,
			name,	// anything but "self"
			id,		// anything but "self"
			up,     // Up the Parental Tree until either object is found or root is found
			page,   // Resolve to Page
			refParent, // as referenced by the Parent of this Element
			refOther // as referenced by some other elements
		}
		/// <summary>
		/// Specifies stack direction
		/// </summary>
		public enum StackDirection
		{
			/// <summary>
			/// Member names are lowercase as written. Enum.ToString and a default Enum.Parse use
			/// them verbatim, so renaming a member changes its string form.
			/// </summary>
			none,
			ttb,
			btt,
			ltr,
			rtl,
		}
		/// <summary>
		/// Specifies stack strategy
		/// </summary>
		public enum StackStrategy
		{
			none,
			block,
			inline,
		}
	}
}
