using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	/// <summary>
	/// Owner-drawn list box of the chart wizard (chart types, subtypes, data series): item i shows
	/// image i of <see cref="Images"/> followed by the item text.
	/// </summary>
	internal class ChartListBox : ListBox
	{
		/// <summary>
		/// Item i draws image i of this list; when the list is null or shorter than the items, the
		/// item shows text only.
		/// </summary>
		ImageList _images;

		/// <summary>
		/// Auto draw: true (default) when the list box draws its items itself; false when its owner
		/// draws them in the DrawItem event.
		/// </summary>
		internal bool AutoDraw = true;

		/// <summary>
		/// The images of the items, by item index; setting them makes one item an image.
		/// </summary>
		public ImageList Images
		{
			get { return _images; }
			set
			{
				_images = value;
				if (value != null)
				{
					// one item an image: the subtype lists change their images with the chart type
					Items.Clear();
					// The item texts are "1" to Count, so three images give items "1", "2" and
					// "3". Setting null keeps the current items.
					for (int i = 1; i <= value.Images.Count; i++)
						Items.Add(i.ToString());
				}
				Invalidate();
			}
		}

		protected override void OnDrawItem(DrawItemEventArgs e)
		{
			if (AutoDraw && e.Index >= 0 && e.Index < Items.Count)
			{
				e.DrawBackground();
				Rectangle r = e.Bounds;
				if (_images != null && e.Index < _images.Images.Count)
				{
					Image img = _images.Images[e.Index];
					e.Graphics.DrawImage(img, r.X + 2, r.Y + (r.Height - img.Height) / 2, img.Width, img.Height);
					// The image sits 2 pixels in and the text starts 6 pixels past its width. A
					// 16-pixel image puts the text at X + 22.
					r = new Rectangle(r.X + img.Width + 6, r.Y, r.Width - img.Width - 6, r.Height);
				}
				TextRenderer.DrawText(e.Graphics, GetItemText(Items[e.Index]), e.Font, r, e.ForeColor,
					TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.EndEllipsis);
				e.DrawFocusRectangle();
			}
			// This runs even when AutoDraw drew the item, so DrawItem handlers still see every
			// item.
			base.OnDrawItem(e);
		}
	}
}
