using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Printing;
using C1.C1PrintDocument;

#pragma warning disable 1591

namespace C1.Win.C1PrintPreview
{
    /// <summary>
    /// Provides a common interface for functions that are used for C1PrintPreview.
    /// </summary>
    public interface ICommonAgent
    {
        /// <summary>
        /// Returns an instance of the C1PrintPreview control.
        /// </summary>
        /// <returns>IC1PrintPreview</returns>
        IC1PrintPreview NewC1PrintPreview();
        /// <summary>
        /// This member is reserved and is not intended to be used directly from your code.
        /// </summary>
        /// <param name="info">Reserved.</param>
        /// <returns>IC1PrintPreview</returns>
        [EditorBrowsable(EditorBrowsableState.Never)]
        IC1PrintPreview NewC1PrintPreview(string info);
    }

    public interface IC1PrintPreview
    {
        Control C1PrintPreview { get; }
        /// <summary>
        /// These parts are typed as concrete WinForms classes such as ToolBar rather than
        /// ToolStrip. An implementation must return exactly those types or subclasses of them.
        /// </summary>
        Panel C1PreviewPane { get; }
        TabControl C1PreviewNavigationBar { get; }
        ToolBar C1PreviewToolBar { get; }
        Control C1PreviewStatusBar { get; }
        Splitter SplitterControl { get; }
        IC1DocEngine C1DocEngine { get; set; }
        PageSettings PageSettings { get; set; }
        float ZoomFactor { get; set; }
    }
}

#pragma warning restore 1591
