/*
 * Lays out and paints a chart area that owns a plot area and three axes (X, Y, Y2), each axis with
 * its own style derived from the area's style. Draw first takes space for the area's title text
 * and margins. If any chart group is axis-type, it runs two bounded loops: the first places Y,
 * then Y2, then X and removes the space each claims; the second settles their sizes. It then
 * positions the plot area, applies the 3D layout and draws the axes around it. Hit testing asks
 * the plot area, Y2, Y, X and then the base in that order. AreaSerializer holds the area's
 * location, size, visibility, inversion, 3D angles and margins for XML.
 */
#region using

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Xml.Serialization;
using C1.Util.Localization;
using C1.Win.C1ChartBase;

#endregion

namespace C1.Win.C1Chart
{
	// class used to calculate value bounds for the axes
	internal class DataExtents
	{
		/// <summary>
		/// Each minimum starts at double.MaxValue and each maximum at double.MinValue, so the first
		/// compared value replaces both; if no value is ever seen, Min stays greater than Max.
		/// </summary>
		internal double MinX = double.MaxValue;
		internal double MaxX = double.MinValue;
		
		internal double MinY = double.MaxValue;
		internal double MaxY = double.MinValue;

		internal double MinY2 = double.MaxValue;
		internal double MaxY2 = double.MinValue;

		public DataExtents()
		{
		}
	}

	/// <summary>
	/// A ChartArea is an object that contain all of the graphical entities that make up a C1Chart, such as titles, labels,
	/// axis, data series, and the plot area.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal partial class AxisChartArea : baseChartArea
	{
		// sub-objects & styles
		private baseChartStyle mStylePlotArea = null;
		private Chart3DPlot mPlotArea = null;
		private baseChartStyle mStyleAxisX = null;
		private ChartAxis mAxisX = null;
		private baseChartStyle mStyleAxisY = null;
		private ChartAxis mAxisY = null;
		private baseChartStyle mStyleAxisY2 = null;
		private ChartAxis mAxisY2 = null;

		private AxesCollection mAxes = null;

		// values
		private bool mInverted = false;

		internal DataExtents extents = null;
		/// <summary>
		/// Draw clears this at the start of every pass of its first layout loop; if it is non-empty
		/// after the axes are positioned, Draw trims it by the X axis thickness and shrinks the
		/// inner area to fit.
		/// </summary>
		internal Rectangle remainingRect = Rectangle.Empty;

		// constructors
		internal AxisChartArea(baseChartStyle c1Style, C1Chart ctrl)
            : base(c1Style, ctrl)
		{
			// create styles
			mStylePlotArea = new baseChartStyle(AddStyle("PlotArea"));
			mPlotArea = new Chart3DPlot(mStylePlotArea, this, ctrl);

			mStyleAxisX = new baseChartStyle(AddStyle("AxisX"));
			mStyleAxisX.BackColor = Color.Transparent; // set this to transparent by default
			mStyleAxisY = new baseChartStyle(AddStyle("AxisY"));
			mStyleAxisY.BackColor = Color.Transparent; // set this to transparent by default
			mStyleAxisY2 = new baseChartStyle(AddStyle("AxisY2"));
			mStyleAxisY2.BackColor = Color.Transparent; // set this to transparent by default

			// create axes
			mAxisX = new ChartAxis(mStyleAxisX, this, AxisIdEnum.X);
			mAxisY = new ChartAxis(mStyleAxisY, this, AxisIdEnum.Y);
			mAxisY2 = new ChartAxis(mStyleAxisY2, this, AxisIdEnum.Y2);

			mAxes = new AxesCollection(this);
		}

		/// <summary>
		/// The four child styles are re-attached to the new style's underlying style after the base
		/// call, so they keep inheriting from the area's current style.
		/// </summary>
		internal override void  setStyle(baseChartStyle c1Style)
		{
			base.setStyle(c1Style);
			mStylePlotArea.ReattachToStyle(c1Style.utilStyle());
			mStyleAxisX.ReattachToStyle(c1Style.utilStyle());
			mStyleAxisY.ReattachToStyle(c1Style.utilStyle());
			mStyleAxisY2.ReattachToStyle(c1Style.utilStyle());
		}

		/// <summary>
		/// Passes the new context to the plot area and all three axes after the base call.
		/// </summary>
		internal override void replaceContext(baseChartStyle c1Style)
		{
			base.replaceContext(c1Style);
			mPlotArea.replaceContext(c1Style);
			mAxisX.replaceContext(c1Style);
			mAxisY.replaceContext(c1Style);
			mAxisY2.replaceContext(c1Style);
		}

		// context datamodel
		internal C1Chart OwnerChart
		{
			get
			{
				return (C1Chart)m_owner;
			}
		}

		internal Chart3DPlot PlotAreaView
        {
            get
            {
                return mPlotArea;
            }
        }

		/// <summary>
		/// Built from the X and Y axes' pixel scale and origin only; Y2 plays no part in the range.
		/// </summary>
		internal virtual ChartRect GetDataRange()
		{
			return new ChartRect(mAxisX.PixelScale, mAxisY.PixelScale,
				mAxisX.PixelOrigin, mAxisY.PixelOrigin);
		}

		// access to styles
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the PlotArea object")]
		public virtual Chart3DPlot PlotArea
		{
			get
			{
				return mPlotArea;
			}
			set 
			{
				mPlotArea = value;
				NotifyChanges();
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the primary X axis object")]
		public virtual ChartAxis AxisX
		{
			get
			{
				return mAxisX;
			}
			set 
			{
				mAxisX = value;
				NotifyChanges();
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the primary Y axis object")]
		public virtual ChartAxis AxisY
		{
			get
			{
				return mAxisY;
			}
			set 
			{
				mAxisY = value;
				NotifyChanges();
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the primary Y2 axis object")]
		public virtual ChartAxis AxisY2
		{
			get
			{
				return mAxisY2;
			}
			set 
			{
				mAxisY2 = value;
				NotifyChanges();
			}
		}

		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets the axes collection")]
		public virtual AxesCollection Axes
		{
			get
			{
				return mAxes;
			}
		}

		[RefreshProperties(RefreshProperties.Repaint),
		DefaultValue(false),
		LocalizedDescription("Gets and sets the whether the X and Y axes are inverted (swapped)")]
		public bool Inverted
		{
			get
			{
				return mInverted;
			}
			set
			{
				// Compasses are rotated only on a real change, so assigning the same value twice
				// does not rotate them back; NotifyChanges fires either way.
				if (mInverted != value)
				{
					mInverted = value;
					mAxisX.RotateCompass(mInverted);
					mAxisY.RotateCompass(mInverted);
					mAxisY2.RotateCompass(mInverted);
				}
				NotifyChanges();
			}
		}

		// additional information for X and Y axes
		internal bool HasEastCompass
		{
			get
			{
				return (mAxisX.Compass2 == CompassEnum.East) ||
						(mAxisY.Compass2 == CompassEnum.East) ||
						(mAxisY2.Compass2 == CompassEnum.East);
			}
		}
		internal bool HasWestCompass
		{
			get
			{
				return (mAxisX.Compass2 == CompassEnum.West) ||
						(mAxisY.Compass2 == CompassEnum.West) ||
						(mAxisY2.Compass2 == CompassEnum.West);
			}
		}
		internal bool HasNorthCompass
		{
			get
			{
				return (mAxisX.Compass2 == CompassEnum.North) ||
						(mAxisY.Compass2 == CompassEnum.North) ||
						(mAxisY2.Compass2 == CompassEnum.North);
			}
		}
		internal bool HasSouthCompass
		{
			get
			{
				return (mAxisX.Compass2 == CompassEnum.South) ||
						(mAxisY.Compass2 == CompassEnum.South) ||
						(mAxisY2.Compass2 == CompassEnum.South);
			}
		}

		/// <summary>
		/// Stops at the first axis-type group; with no groups the result is false, and Draw then
		/// gives the plot area the whole inner rectangle.
		/// </summary>
		internal bool HasAxisTypeGroups
		{
			get
			{
				bool shouldInit = false;

				for (int i = 0; i < OwnerChart.ChartGroups.Count; i++)
				{
					if (OwnerChart.ChartGroups[i].isAxisType)
					{
						shouldInit = true;
						break;
					}
				}

				return shouldInit;
			}
		}
		
		/// <summary>
		/// X is always moved 1 pixel left and the size grows by 2 along one dimension:
		/// (10,20,100,50) becomes (9,20,102,50), or (9,20,100,52) when inverted.
		/// </summary>
		private Rectangle AxisMarginsRectangle(int x, int y, int w, int h)
		{
			Rectangle axR;
			axR = new Rectangle(x - 1, y, w, h);
			if (mInverted)
				axR.Height = axR.Height + 2;
			else
				axR.Width = axR.Width + 2;

			return axR;
		}

		internal Rectangle PadRect(Rectangle r)
		{
			return AxisMarginsRectangle(r.X, r.Y, r.Width, r.Height);
		}

		/// <summary>
		/// Rectangle.Inflate grows both sides, so (10,20,100,50) becomes (9,20,102,50) normally and
		/// (10,19,100,52) when inverted; an empty size is returned unchanged.
		/// </summary>
		private Rectangle InflateAmountForAxes(Rectangle r)
		{
			if (!r.Size.IsEmpty)
			{
				if (mInverted)
					r.Inflate(0, 1);
				else
					r.Inflate(1, 0);
			}
			return r;
		}

		/// <summary>
		/// Inflates along the opposite dimension from InflateAmountForAxes: (10,20,100,50) becomes
		/// (10,19,100,52) normally and (9,20,102,50) when inverted.
		/// </summary>
		private Rectangle InflateAmountForBorders(Rectangle r)
		{
			if (!r.Size.IsEmpty)
			{
				if (mInverted)
					r.Inflate(1, 0);
				else
					r.Inflate(0, 1);
			}
			return r;
		}

		/// <summary>
		/// Caps an axis at 95% of the rectangle's width (vertical axis) or height; integer division
		/// truncates, so a width of 333 gives 316.
		/// </summary>
		private int MaxAxisWidthOrHeight(bool vertical, Rectangle r)
		{
			if (vertical)
				return r.Width * 95 / 100;
			else
				return r.Height * 95 / 100;
		}

		// Fixes the width (vertical axis) or height (horizontal axis) the axis takes in the layout;
		// -1 lets the axis size itself.
		private void AxisSetWidthOrHeight(ChartAxis axis, int size)
		{
			if (axis.IsVertical)
				axis.m_sizeDefault.Width = size;
			else
				axis.m_sizeDefault.Height = size;
		}

		/// <summary>
		/// Only when both Y and Y2 are displayed, each is auto-positioned in rect to measure it. If
		/// their combined length exceeds the 95% cap, both are scaled by the same ratio. Example:
		/// width 200 gives a cap of 190; lengths 120 and 80 give a ratio of 0.95, so 114 and 76.
		/// Returns true only when sizes were fixed.
		/// </summary>
		private bool EnforceMinimumAxisYDist(System.Drawing.Graphics g, Rectangle rect)
		{			
			bool adjusted = false;
			if (mAxisY.IsDisplayed && mAxisY2.IsDisplayed)
			{
				mAxisY.AutoPosition(g, rect);
				int yWidth = mAxisY.Length;
				mAxisY2.AutoPosition(g, rect);
				int y2Width = mAxisY2.Length;
				int maxWidth = MaxAxisWidthOrHeight(mAxisY.IsVertical, rect);
				float total = yWidth + y2Width;
				if (total > maxWidth)
				{
					// total is reused as the scale ratio; the int casts truncate, so the two
					// lengths can add up to slightly less than the cap.
					total = maxWidth / total;
					yWidth = (int)(total * yWidth);
					y2Width = (int)(total * y2Width);

					AxisSetWidthOrHeight(mAxisY, yWidth);
					AxisSetWidthOrHeight(mAxisY2, y2Width);
					adjusted = true;
				}
			}
			return adjusted;
		}

		/// <summary>
		/// xWidth is always overwritten with the X axis's current thickness. Only when that exceeds
		/// 95% of rect is the size fixed at the cap and the axis re-positioned in a padded copy of
		/// rect, which is returned through axXR.
		/// </summary>
		private void EnforceMinimumAxisXWidth(Graphics g, ref int xWidth, Rectangle rect, ref Rectangle axXR)
		{
			if (mAxisX.IsVertical)
				xWidth = mAxisX._width;
			else
				xWidth = mAxisX._height;

			int maxWidth = MaxAxisWidthOrHeight(mAxisX.IsVertical, rect);
			if (xWidth > maxWidth)
			{
				xWidth = maxWidth;
				AxisSetWidthOrHeight(mAxisX, xWidth);

				// reset plot rect and axis position
				axXR = AxisMarginsRectangle(rect.X, rect.Y, rect.Width, rect.Height);
				mAxisX.AutoPosition(g, axXR);
			}
		}

		/// <summary>
		/// Fixes a single axis at the cap but does not re-position it; Draw restarts its layout
		/// pass after a true result so the new size takes effect.
		/// </summary>
		private bool EnforceMinimumAxisYDist(ChartAxis axis, Rectangle rect)
		{
			bool adjusted = false;
			int axWidth = axis.Length;
			int maxWidth = MaxAxisWidthOrHeight(axis.IsVertical, rect);
			if (axWidth > maxWidth)
			{
				AxisSetWidthOrHeight(axis, maxWidth);
				adjusted = true;
			}
			return adjusted;
		}

		// draw
		public override void Draw(System.Drawing.Graphics g, Rectangle r)
		{
			if (!this.Visible)
				return;

			base.Draw(g, r);

			Rectangle rAreaInner = new Rectangle(m_location, m_size);

			// recalculate inner rect because of title text
			rAreaInner = m_ChartStyle.GetInnermostRect(rAreaInner);

			// When there is title text that is not centered, the compass, border flag and margin
			// are swapped out so that only the text's box is measured and carved from the inner
			// area. All three are restored afterward because the area's own layout depends on
			// them.
			if ((m_text.Length > 0) &&
				(m_ChartStyle.HorizontalAlignment != C1.Util.Styles.AlignHorzEnum.Center || 
					m_ChartStyle.VerticalAlignment != C1.Util.Styles.AlignVertEnum.Center))
			{
				C1.Win.C1ChartBase.CompassEnum OldCompass = m_compass;
				m_compass = GetTextCompass();
				bool OldWithBorders = m_sizeWithBorders;
				m_sizeWithBorders = false;
				int OldMargin = m_rectMargin;
				m_rectMargin = 0;

				Rectangle rTextR = GetContentPosition(g, rAreaInner);
				AdjustContainingRect(ref rAreaInner, rTextR.Location, rTextR.Size);

				m_rectMargin = OldMargin;
				m_sizeWithBorders = OldWithBorders;
				m_compass = OldCompass;
			}

			// set margins in both plot rect area and plot area position
			ApplyMargins(ref rAreaInner);

			// Axis layout runs only when some group is axis-type; each loop below makes at most
			// five counted passes because a pass can change sizes that the previous pass measured.
			if (HasAxisTypeGroups)
			{
				// Determine plot rectangle and axis positions.
				// The calculations are weak so loop max 5 times.
				int loopCounter = 5;
			
				Rectangle rSave = rAreaInner;
				Rectangle rPlotInner = rAreaInner;				
				Rectangle yAxR = rAreaInner;
				Rectangle axRX = Rectangle.Empty;
				int yWidth = int.MinValue;
				int y2Width = int.MinValue;
				int xWidth = int.MinValue;

				// 3D offsets are cleared before measuring and are computed again by view3D.Layout
				// once the plot area has its final rectangle.
				PlotAreaView.view3D.ResetOffsets();

				// Axis widths must be reset here before looping so that default dimensions 
				// are not set while looping which causes multiple resizings of plot rect.
				AxisSetWidthOrHeight(mAxisX, -1);
				AxisSetWidthOrHeight(mAxisY, -1); 
				AxisSetWidthOrHeight(mAxisY2, -1);

				// Every pass restarts from rAreaInner. Y is placed in the full area and its space
				// removed from yAxR, Y2 is placed in what remains, and X is placed in a padded
				// copy of yAxR, with its space removed from rPlotInner.
				do
				{
					// enforce minimum Y axis distance
					this.remainingRect = Rectangle.Empty;

					rPlotInner = rAreaInner;
					yAxR = rAreaInner;
					yWidth = int.MinValue;
					y2Width = int.MinValue;
					xWidth = int.MinValue;
					
					if (EnforceMinimumAxisYDist(g, rAreaInner))
					{
						yWidth = mAxisY.Length;
						y2Width = mAxisY2.Length;
					}
					
					mAxisY.AutoPosition(g, rAreaInner);
					if (mAxisY.IsDisplayed)
					{
						mAxisY.AdjustContainingRect(ref yAxR);
						// When only Y is shown and it exceeds the cap, its size is fixed and the
						// pass restarts; continue still checks the while condition, so the
						// decrement bounds the restarts.
						if (!mAxisY2.IsDisplayed && EnforceMinimumAxisYDist(mAxisY, rAreaInner))
						{
							loopCounter--;
							yAxR = rAreaInner;
							continue;
						}
						else
							yWidth = mAxisY.Length;
					}

					mAxisY2.AutoPosition(g, yAxR);
					if (mAxisY2.IsDisplayed)
					{
						mAxisY2.AdjustContainingRect(ref yAxR);
						if (!mAxisY.IsDisplayed && EnforceMinimumAxisYDist(mAxisY2, rAreaInner))
						{
							loopCounter--;
							yAxR = rAreaInner;
							continue;
						}
						else
							y2Width = mAxisY2.Length;
					}

					// enforce minimum X axis width
					axRX = AxisMarginsRectangle(yAxR.X, yAxR.Y, yAxR.Width,
						yAxR.Height);

					// plot rectangle
					mAxisX.AutoPosition(g, axRX);
					
					if (mAxisX.IsDisplayed)
					{
						EnforceMinimumAxisXWidth(g, ref xWidth, yAxR, ref axRX);

						// extend outer rect based on new axis position
						axRX = AxisMarginsRectangle(mAxisX._x, mAxisX._y,
							mAxisX._width, mAxisX._height);
						mAxisX.AdjustContainingRect(ref rPlotInner, axRX.Location, axRX.Size);
					}

					// remainingRect is first trimmed by the X axis thickness on the side that axis
					// occupies, then compared with rSave, the area before the loop, to shrink
					// rAreaInner; changed records whether any edge moved.
					if (this.remainingRect.IsEmpty == false)
					{
						if (mAxisX.IsVertical)
						{
							if (mAxisX.Compass2 == CompassEnum.West)
								remainingRect.X += mAxisX.Size.Width;
							else
								remainingRect.Width -= mAxisX.Size.Width;
						}
						else
						{
							if (mAxisX.Compass2 == CompassEnum.South)
								remainingRect.Height -= mAxisX.Size.Height;
							else
								remainingRect.Y += mAxisX.Size.Height;
						}

						int changed = 0;

						if (rSave.Left > remainingRect.X)
						{
							changed = rSave.Left - remainingRect.X;
							rAreaInner.X += changed;
							rAreaInner.Width -= changed;
						}

						if (rSave.Right < remainingRect.Width)
						{
							rAreaInner.Width -= (remainingRect.Width - rSave.Right);
							changed = 1;
						}

						if (rSave.Top > remainingRect.Y)
						{
							changed = rSave.Top - remainingRect.Y;
							rAreaInner.Y += changed;
							rAreaInner.Height -= changed;
						}

						if (rSave.Bottom < remainingRect.Height)
						{
							rAreaInner.Height -= (remainingRect.Height - rSave.Bottom);
							changed = 1;
						}

						// Shrinking can push edges or sizes negative, so each is clamped at zero.
						if (rAreaInner.X <0)
							rAreaInner.X = 0;
						if (rAreaInner.Y < 0)
							rAreaInner.Y = 0;
						if (rAreaInner.Width < 0)
							rAreaInner.Width = 0;
						if (rAreaInner.Height < 0)
							rAreaInner.Height = 0;

						// A pass that moves no edge ends the loop, as does an empty remainingRect;
						// otherwise up to five passes run.
						if (changed == 0)
							loopCounter = 0;
						else
							loopCounter--;
					}
					else
						loopCounter = 0;
				} while (loopCounter > 0);

				rSave = rAreaInner;
				// The second phase starts from the plot rectangle the first loop produced.
				rAreaInner = rPlotInner;

				loopCounter = 5;
				
				// Determine axisX, axisY and axisY2 sizes
				do
				{
					bool sizeChanged = false;
					rAreaInner = rPlotInner;

					axRX = InflateAmountForBorders(rAreaInner);
					if (EnforceMinimumAxisYDist(g, axRX))
					{
						yWidth = mAxisY.Length;
						y2Width = mAxisY2.Length;
					}
					mAxisY.AutoPosition(g, axRX);
					if (mAxisY.IsDisplayed)
					{
						int newWidth = mAxisY.Length;
						if (yWidth > newWidth)
						{
							mAxisY.SetSize(yWidth);   // grow
						}
						else if (yWidth != newWidth && yWidth != int.MinValue)
						{
							if (!mAxisY2.IsDisplayed && EnforceMinimumAxisYDist(mAxisY, axRX))
								newWidth = mAxisY.Length;
							yWidth = newWidth;
							mAxisY.AdjustContainingRect(ref yAxR);
							sizeChanged = true;
						}

						// The axis rectangle is padded for borders before its space is taken from
						// rAreaInner.
						axRX = InflateAmountForBorders(mAxisY._rect);
						mAxisY.AdjustContainingRect(ref rAreaInner, axRX.Location, axRX.Size);
					}

					axRX = InflateAmountForBorders(rAreaInner);
					mAxisY2.AutoPosition(g, axRX);
					if (mAxisY2.IsDisplayed)
					{
						int newWidth = mAxisY2.Length;
						if (y2Width > newWidth)
						{
							mAxisY2.SetSize(y2Width);   // grow
						}
						else if (y2Width != newWidth && y2Width != int.MinValue)
						{
							if (!mAxisY.IsDisplayed && EnforceMinimumAxisYDist(mAxisY2, axRX))
								newWidth = mAxisY2.Length;
							y2Width = newWidth;
							mAxisY2.AdjustContainingRect(ref yAxR);
							sizeChanged = true;
						}

						axRX = InflateAmountForBorders(mAxisY2._rect);
						mAxisY2.AdjustContainingRect(ref rAreaInner, axRX.Location, axRX.Size);
					}

					// plot rectangle
					axRX = AxisMarginsRectangle(yAxR.X, yAxR.Y, yAxR.Width, yAxR.Height);
					mAxisX.AutoPosition(g, axRX);

					// axisX width can only shrink
					if (mAxisX.IsDisplayed)
					{
						// When the X thickness equals the width kept from the previous pass,
						// nothing is adjusted. Otherwise the cap is enforced and the axis space is
						// removed from both rAreaInner and rPlotInner, so the next pass starts
						// from the smaller rPlotInner.
						bool success = true;

						if (mAxisX.IsVertical)
						{
							if (xWidth == mAxisX._width)
							{
								success = false;
							}
							else
							{
								EnforceMinimumAxisXWidth(g, ref xWidth, 
									yAxR, ref axRX);
							}
						}
						else
						{
							if (xWidth == mAxisX._height)
							{
								success = false;
							}
							else
							{
								EnforceMinimumAxisXWidth(g, ref xWidth, 
									yAxR, ref axRX);
							}
						}

						// extend outer rect based on new axis position
						if (success)
						{
							axRX = AxisMarginsRectangle(mAxisX._x, mAxisX._y,
								mAxisX._width, mAxisX._height);
							mAxisX.AdjustContainingRect(ref rAreaInner, axRX.Location, axRX.Size);
							mAxisX.AdjustContainingRect(ref rPlotInner, axRX.Location, axRX.Size);
							sizeChanged = true;
						}
					}

					// The loop stops on the first pass with no size change or after five changing
					// passes.
					if (sizeChanged)
						loopCounter--;
					else
						loopCounter = 0;
				} while (loopCounter > 0);

				mPlotArea.AutoPosition(g, rAreaInner);
				PlotAreaView.view3D.Layout();

				mAxisX.AdjustForView3D();
				mAxisY.AdjustForView3D();
				mAxisY2.AdjustForView3D();

				// Y2 is drawn in either pass only when this returns true.
				bool hasY2 = mPlotArea.CanCombineFirstTwo();

				if (mPlotArea.Visible)
					mPlotArea.DrawContent2(g, rAreaInner);

				// draw
				Rectangle RectArea = new Rectangle(m_location, m_size);

				// Axes whose Enabled is false are drawn before the plot area and those with
				// Enabled true after it; in each pass the axis bodies come before the axis lines.
				if (!mAxisX.Enabled)
					mAxisX.Draw(g, RectArea); 

				if (!mAxisY.Enabled)
					mAxisY.Draw(g, RectArea);

				if (!mAxisY2.Enabled)
				{
					if (hasY2)
						mAxisY2.Draw(g, RectArea);
				}

				if (!mAxisX.Enabled)
					mAxisX.DrawAxisLine(g);
				
				if (!mAxisY.Enabled)
					mAxisY.DrawAxisLine(g);

				if (!mAxisY2.Enabled)
				{
					if (hasY2)
						mAxisY2.DrawAxisLine(g);
				}

				// now draw for real
				mPlotArea.Draw(g, rAreaInner);
		
				if (mAxisX.Enabled)
					mAxisX.Draw(g, RectArea); 

				if (mAxisY.Enabled)
					mAxisY.Draw(g, RectArea);

				if (mAxisY2.Enabled)
				{
					if (hasY2)
						mAxisY2.Draw(g, RectArea);
				}

				if (mAxisX.Enabled)
					mAxisX.DrawAxisLine(g);
				if (mAxisY.Enabled)
					mAxisY.DrawAxisLine(g);
				if (mAxisY2.Enabled)
				{
					if (hasY2)
						mAxisY2.DrawAxisLine(g);
				}
			}
			else
			{
				// Plot the PlotArea and the axis if any
				if (mPlotArea.Visible)
				{
					// Without axis groups, positioning and content drawing depend on the plot
					// area's Visible flag, but its Draw is called regardless.
					mPlotArea.AutoPosition(g, rAreaInner);
					mPlotArea.DrawContent2(g, rAreaInner);
				}
				mPlotArea.Draw(g, rAreaInner);
			}
		}

		/// <summary>
		/// Returns the first non-zero code, asking in turn the plot area, Y2, Y, X and then the
		/// base; 0 means nothing at this level was hit.
		/// </summary>
		internal override int getRegionCode(int XCoord, int YCoord)
		{
			int returnValue;
			returnValue = mPlotArea.getRegionCode(XCoord, YCoord);
			
			if(returnValue == 0)
			{
				returnValue = mAxisY2.getRegionCode(XCoord, YCoord);
				
				if(returnValue == 0)
				{
					returnValue = mAxisY.getRegionCode(XCoord, YCoord);
				
					if(returnValue == 0)
					{
						returnValue = mAxisX.getRegionCode(XCoord, YCoord);

						if(returnValue == 0)
							returnValue = base.getRegionCode(XCoord, YCoord);
					}
				}
			}

			return returnValue;
		}

		internal AreaSerializer Serialization
		{
			get
			{
				// Each read builds a new snapshot.
				return new AreaSerializer(this);
			}
			set
			{
				// Writes fields directly and bypasses the Inverted setter, so compasses are not
				// rotated and no change notification is raised here; angles are passed in Depth,
				// Elevation, Rotation order.
				this.m_locationDefault = value.LocationDefault;
				this.m_sizeDefault = value.SizeDefault;
				this.m_visible = value.Visible;
				this.PlotArea.SetVisible(value.PlotVisible);
				this.mInverted = value.Inverted;
				this.PlotArea.view3D.SetAngles(value.Depth, value.Elevation, value.Rotation);
				this.m_margin.fromOther(value.Margin);
			}
		}

		internal bool HasAxisOption
		{
			get
			{
				// True when any of the three axes has scroll keys.
				return this.AxisX.HasScrollKeys || this.AxisY.HasScrollKeys || this.AxisY2.HasScrollKeys;
			}
		}
	}

	//===================================================================================
	#region Serializer

	internal partial class AreaSerializer
	{
		private Point mLocation;
		private Size mSize;
		private bool mVisible;
		private bool mPlotVisible;
		private bool mInverted;
		private int mElevation;
		private int mRotation;
		private int mDepth;
		private baseChartMargin mMargin;

		public AreaSerializer()
		{
			// (-1,-1) for location and size means "not set", and the ShouldSerialize methods use
			// it to leave those values out of the XML.
			mLocation = new Point(-1, -1);
			mSize = new Size(-1, -1);
			mVisible = true;
			mPlotVisible = true;
			mMargin = new baseChartMargin();
		}

		internal AreaSerializer(AxisChartArea area)
		{
			mLocation = area.LocationDefault;
			mSize = area.SizeDefault;
			mVisible = area.Visible;
			mPlotVisible = area.PlotArea.Visible;
			mInverted = area.Inverted;
			mDepth = area.PlotArea.view3D.Depth;
			mElevation = area.PlotArea.view3D.Elevation;
			mRotation = area.PlotArea.view3D.Rotation;
			mMargin = area.Margins;
		}

		[XmlAttribute]
		public Point LocationDefault
		{
			set
			{
				mLocation = value;
			}
			get
			{
				return mLocation;
			}
		}

		public bool ShouldSerializeLocationDefault()
		{
			// A value is omitted only when both parts are -1; (-1,5) is still written.
			return !(mLocation.X == -1 && mLocation.Y == -1);
		}

		[XmlAttribute]
		public Size SizeDefault
		{
			set
			{
				mSize = value;
			}
			get
			{
				return mSize;
			}
		}

		public bool ShouldSerializeSizeDefault()
		{
			return !(mSize.Width == -1 && mSize.Height == -1);
		}

		[XmlAttribute, DefaultValue(true)]
		public bool Visible
		{
			get
			{
				return mVisible;
			}
			set
			{
				mVisible = value;
			}
		}

		[XmlAttribute, DefaultValue(true)]
		public bool PlotVisible
		{
			get
			{
				return mPlotVisible;
			}
			set
			{
				mPlotVisible = value;
			}
		}

		[XmlAttribute, DefaultValue(false)]
		public bool Inverted
		{
			get
			{
				return mInverted;
			}
			set
			{
				mInverted = value;
			}
		}

		[XmlAttribute, DefaultValue(0)]
		public int Depth
		{
			get
			{
				return mDepth;
			}
			set
			{
				mDepth = value;
			}
		}

		[XmlAttribute, DefaultValue(0)]
		public int Rotation
		{
			get
			{
				return mRotation;
			}
			set
			{
				mRotation = value;
			}
		}

		[XmlAttribute, DefaultValue(0)]
		public int Elevation
		{
			get
			{
				return mElevation;
			}
			set
			{
				mElevation = value;
			}
		}

		public baseChartMargin Margin
		{
			get
			{
				return mMargin;
			}
			set
			{
				mMargin = value;
			}
		}

		public bool ShouldSerializeMargin()
		{
			// Margin is written only when it differs from its default.
			return !mMargin.isDefault;
		}
	}
	#endregion
}
