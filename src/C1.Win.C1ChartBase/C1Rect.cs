/*
 * Declares the contracts shared by chart elements: a rectangle that can be positioned, sized,
 * labelled, invalidated and drawn; series information that supplies labels and takes one rectangle
 * per series; and an indexed rectangle source, plus two event handler delegates.
 */
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	public interface iChartRect
	{
		Point Location {get; set;}
		Size Size {get; set;}
		string Text {get; set;}
		bool Visible {get; set;}
		
		void Invalidate();
		void Invalidate(Rectangle r);
		void Draw(Graphics g, Rectangle r);
	}

	public interface IChartSeriesInfo
	{
		int Count {get;}

		string[] GetLabels();
		string[] GetLabelsUnique();
		void SetSeriesRect(int series, Rectangle rect);
	}

	/// <summary>
	/// Hidden from editor member lists such as IntelliSense, though it stays public.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public interface IRectangleMapProvider
	{
		int RectCount {get;}

		Rectangle GetRect(int i);
	}

	public delegate void baseChartRectEventHandler(object sender, baseChartRectEventArgs e);

	public delegate void baseChartStyleEventHandler(object sender, baseChartStyleEventArgs e);
}
