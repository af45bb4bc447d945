using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace C1.Win.Misc
{
	/// <summary>
	/// Specialized tool bar with hot-tracking tool bar buttons. 
	/// </summary>
	[ToolboxItem(false)]
	public class HighlightingToolBar : ToolBar
	{
		#region Data members
		private System.ComponentModel.IContainer components;
		private ImageList	_imageListHi;			// image list containing hot-tracking images
		private bool		_trackMouse = false;	// indicates the tool bar should track mouse position
		private ToolBarButton	_highlightedButton = null; // currently highlighted ToolBarButton
		private bool		_captured = false;		// captured mouse
		#endregion

		#region Constructors
		public HighlightingToolBar() 
			: base()
		{
			InitializeComponent();
		}
		#endregion

		#region Instance properties
		private void InitializeComponent() 
		{
			this.components = new System.ComponentModel.Container();
		}
		/// <summary>
		/// The image list containing hot-tracking images.
		/// </summary>
		public ImageList ImageListHi 
		{
			get 
			{
				return _imageListHi;
			}
			set 
			{
				if (_imageListHi != value) 
				{
					// Removing with a fresh delegate works because delegates with the same target
					// and method compare equal.
					EventHandler recreateHandler = new EventHandler(ImageListHiRecreateHandle);
					if (_imageListHi != null) 
					{
						_imageListHi.RecreateHandle -= recreateHandler;
					}

					_imageListHi = value;

					if (value != null) 
					{
						value.RecreateHandle += recreateHandler;
					}

					if (IsHandleCreated) 
					{
						RecreateHandle();
					}
				}
			}
		}
		private void ImageListHiRecreateHandle(object sender, EventArgs e) 
		{
			if (IsHandleCreated) 
			{
				RecreateHandle();
			}
		}
		#endregion

		#region Instance methods
		private void Unhighlight()
		{
			// Unhighlight highlighted button, if any
			if (_highlightedButton != null) 
			{
				// Swapping the same index again puts the normal image back before the button is
				// forgotten.
				SwapImages(_highlightedButton.ImageIndex);
				Invalidate(_highlightedButton.Rectangle);
				_highlightedButton = null;
			}
		}
		/// <summary>
		/// Hot-tracking swaps the image at idx between ImageList and ImageListHi, so a second call
		/// with the same idx restores both lists; both must hold an image at idx.
		/// </summary>
		private void SwapImages(int idx)
		{
			Image img = ImageList.Images[idx];
			ImageList.Images[idx] = _imageListHi.Images[idx];
			_imageListHi.Images[idx] = img;
		}
		#endregion

		#region Event handlers
		protected override void OnMouseMove(MouseEventArgs e)
		{
			// Implement hot-tracking
			if (_trackMouse && !_captured) 
			{
				// Buttons are rescanned only once the pointer leaves the highlighted button's
				// rectangle.
				if (_highlightedButton == null || !_highlightedButton.Rectangle.Contains(e.X, e.Y)) 
				{
					foreach (ToolBarButton tb in Buttons) 
					{
						// If this is button the mouse is over, highlight it...
						if (tb.Rectangle.Contains(e.X, e.Y)) 
						{
							// The old highlight is cleared before the checks below, so moving onto
							// a disabled or imageless button leaves nothing highlighted.
							Unhighlight();

							// New button is either disabled, or has no image, so don't bother
							if (!tb.Enabled || tb.ImageIndex < 0) break;

							// Update highlighted button
							_highlightedButton = tb;
							SwapImages(tb.ImageIndex);

							// Update display
							Invalidate(tb.Rectangle);
							break;
						}
					}
				}
			}

			base.OnMouseMove(e);
		}

		protected override void OnMouseEnter(EventArgs e)
		{
			// Tracking starts only when hot images exist and the form holds focus.
			if (_imageListHi != null && FindForm().ContainsFocus) 
			{
				_trackMouse = true;
			}
			base.OnMouseEnter(e);
		}
		protected override void OnMouseLeave(EventArgs e)
		{
			_trackMouse = false;
			base.OnMouseLeave(e);
			Unhighlight();
		}

		protected override void OnMouseDown(MouseEventArgs e)
		{
			base.OnMouseDown(e);
			// While a button is pressed, OnMouseMove skips hot-tracking until OnMouseUp.
			_captured = true;
		}
		protected override void OnMouseUp(MouseEventArgs e)
		{
			base.OnMouseUp(e);
			_captured = false;
			// Don't highlight this button (since it's been disabled)
			if (_highlightedButton != null && !_highlightedButton.Enabled) 
			{
				Unhighlight();
			}
		}
		[EditorBrowsable(EditorBrowsableState.Never)] 
		public void DoRecreateHandle()
		{
			if (base.IsHandleCreated)
			{
				base.RecreateHandle();
			}

		}
		#endregion
	}
}
