using System.Drawing;

namespace C1.C1PrintDocument.Util
{
	/// <summary>
	/// Describes an entry of a document outline.
	/// </summary>
	public class OutlineEntry
	{
		/// <summary>
		/// Hierarchy level of the entry.
		/// </summary>
		public int Level;
		/// <summary>
		/// Text of the entry.
		/// </summary>
		public string Text;
		/// <summary>
		/// Number of the page the entry refers to.
		/// </summary>
		public int PageNo;
		/// <summary>
		/// Area on the page the entry refers to.
		/// </summary>
		public RectangleF PageArea;

		/// <summary>
		/// Creates an instance of <see cref="OutlineEntry"/> with default values.
		/// </summary>
		public OutlineEntry() : this(0, string.Empty, 0, RectangleF.Empty)
		{}
		/// <summary>
		/// Creates an instance of <see cref="OutlineEntry"/> for a specified level, text and page.
		/// </summary>
		public OutlineEntry(int level, string text, int pageNo) : this(level, text, pageNo, RectangleF.Empty)
		{}
		/// <summary>
		/// Creates an instance of <see cref="OutlineEntry"/> for a specified level, text, page and page area.
		/// </summary>
		public OutlineEntry(int level, string text, int pageNo, RectangleF pageArea)
		{
			// Fields are stored unchecked. The shorter constructors pass page 0 and
			// RectangleF.Empty, and the default text is string.Empty rather than null.
			Level = level;
			Text = text;
			PageNo = pageNo;
			PageArea = pageArea;
		}
	}
}
