using System.Drawing;
using System.Drawing.Printing;

namespace C1.C1PrintDocument
{
	/// <summary>
	/// Provides a base class for print facility classes.
	/// </summary>
	public class PrintHelperBase
	{
		public delegate int GetMaxPageNo();
		/// <summary>
		/// The callee sets disposable for every image it returns, so callers must check it per
		/// page.
		/// </summary>
		public delegate Image GetPageImage(int pageIdx, out bool disposable);
		public delegate string GetDocumentName();
	}
}
