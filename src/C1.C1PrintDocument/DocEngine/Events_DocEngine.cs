/*
 * Event-argument classes for document-engine notifications: a document starting, pages being
 * added, changed, inserted or removed, and the document ending. The changed and inserted page args
 * extend the added page args, so they also carry the rendered page and its can-change-later flag.
 */
using System;
using System.Collections;
using C1.C1PrintDocument.DocEngine.Render;
using C1.C1PrintDocument.DocEngine.Src;
using C1.C1PrintDocument.DocEngine.Layout;
using System.ComponentModel;
using System.Drawing.Imaging;

namespace C1.C1PrintDocument.DocEngine
{
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DocumentStartedArgs : EventArgs
	{
		public string DocumentName;
		public DocumentStartedOpEnum DocumentStartedOp = DocumentStartedOpEnum.None;
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageAddedArgs : EventArgs
	{
		public IPage RenderPage = null;
		public bool PageCanChangeLater = false;
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageChangedArgs : PageAddedArgs
	{
		public int PageNo = 0;
		public bool SimilarPage = false;
		/// <summary>
		/// Null unless the raiser sets it, so handlers must check before enumerating.
		/// </summary>
		public IEnumerable ChangedDrawels = null;
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageRemovedArgs
	{
		public int PageNo = 0;
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class PageInsertedArgs : PageAddedArgs
	{
		public int PageNo = 0;
	}
	[EditorBrowsable(EditorBrowsableState.Advanced)]
	public class DocumentEndedArgs : EventArgs
	{
	}
}
