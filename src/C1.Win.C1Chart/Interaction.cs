/*
 * Drives mouse-based interaction with an axis chart: panning, rescaling, rubber-band zooming and
 * 3D rotation. Enabling it attaches handlers to the owner chart's MouseDown, MouseUp and MouseMove
 * events. A press inside the plot area picks the first Action in Actions whose button and modifier
 * keys match, and TransformStart records the start point and per-axis minimum spans. Each move
 * goes to one mode's handler, and release ends the drag and applies a pending zoom. Axis changes
 * are packed into a TransformEventArgs and passed to the owner's OnTransform, and the saved limits
 * are restored if that throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Collections;
using System.Windows.Forms;

using C1.Util.Localization;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents the chart interactive features (scale, translate, zoom and rotate).
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class Interaction
	{
		/// <summary>
		/// Chart area whose axes, plot area and 3D view are read and changed; its OwnerChart is the
		/// control whose mouse events are handled.
		/// </summary>
		private AxisChartArea _chart;
		/// <summary>
		/// Mode of the drag in progress; None between drags. TransformStart sets it and
		/// TransformEnd resets it.
		/// </summary>
		private ChartModeEnum _transformType = ChartModeEnum.None;
		/// <summary>
		/// Reference point of the drag in client pixels. Translate, scale and rotate move it to the
		/// latest mouse position after each step, so their deltas are incremental. Zoom leaves it
		/// at the press point until ZoomTransformPerform.
		/// </summary>
		private Point _startLocation;
		/// <summary>
		/// Latest mouse position, updated on every move even when no drag is active.
		/// </summary>
		private Point _currentLocation;
		/// <summary>
		/// Press point, recorded only when a drag starts from mouse data. Scale uses it as the
		/// fixed anchor, and zoom uses it as the fixed corner of the rubber band.
		/// </summary>
		private Point _lastLocation;
		/// <summary>
		/// Last rubber-band frame drawn, in screen coordinates; Empty means none is on screen.
		/// Drawing the same reversible frame again erases it.
		/// </summary>
		private Rectangle _rcZoom = Rectangle.Empty;
		/// <summary>
		/// True from TransformStart until TransformEnd.
		/// </summary>
		private bool _transforming = false;
		private ActionCollection _actions;
		/// <summary>
		/// Mirrors whether the mouse handlers are attached to the owner control.
		/// </summary>
		private bool _enabled;

		/// <summary>
		/// Axis limits captured by GetOldValues before each step, written back by RestoreOldValues
		/// when the step throws.
		/// </summary>
		private double _minXold, _minYold, _minY2old;
		private double _maxXold, _maxYold, _maxY2old;

		/// <summary>
		/// Smallest span each axis may be scaled or zoomed to, recomputed by SetDXDY at every
		/// TransformStart.
		/// </summary>
		private double _minDeltaX, _minDeltaY, _minDeltaY2;

		/// <summary>
		/// The four actions created in InitStubsEvents. They are the same instances held in
		/// Actions, kept here so the data properties and IsDf can reach them directly.
		/// </summary>
		private Action actTranslate;
		private Action actScale;
		private Action actZoom;
		private Action actRotate;

		/// <summary>
		/// Builds and fills the action collection; no mouse handlers are attached until Enabled
		/// becomes true.
		/// </summary>
		internal Interaction(AxisChartArea area)
		{
			this._chart = area;
			this._actions = new ActionCollection();
			this.InitStubsEvents();
		}

		internal AxisChartArea Owner
		{
			set{_chart = value;}
		}

		/// <summary>
		/// True only while a drag started by TransformStart has not yet ended.
		/// </summary>
		internal bool IsActive
		{
			get{return this._transforming;}
		}

		/// <summary>
		/// Gets the collection of actions.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[LocalizedDescription("Gets the collection of actions.")]
		public ActionCollection Actions
		{
			get{return this._actions;}
		}

		/// <summary>
		/// Gets or sets whether the chart interaction is enabled.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[DefaultValue(false)]
		[LocalizedDescription("Gets or sets whether the chart interaction is enabled.")]
		public bool Enabled
		{
			get{return this._enabled;}
			set
			{
				// Acting only on a change keeps subscriptions balanced; setting true twice would
				// otherwise attach every handler twice, and each mouse event would be processed
				// twice.
				if (value != this._enabled)
				{
					this._enabled = value;
					this.EnableEvents(this._enabled);
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the interaction settings are default.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets or sets whether the interaction settings are default.")]
		public bool IsDefault
		{
			// The getter compares all twelve action settings with their defaults. Setting false
			// does nothing, and setting true resets every action.
			get
			{
				return this.IsDf();
			}
			set
			{
				if (value)
					this.InitDf();
			}
		}

		/// <summary>
		/// Gets or sets the transform action data.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string TranslationData
		{
			// Text form is "Axis;Modifier;MouseButton" from Action.ToString; the setter parses it
			// with ApplySettings, which ignores malformed text.
			get{return this.actTranslate.ToString();}
			set
			{
				if (this.actTranslate != null)
					this.actTranslate.ApplySettings(value);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeTranslationData()
		{
			// Follows the designer ShouldSerialize pattern: all four data strings are persisted
			// together, and only when any action setting differs from the defaults.
			return !this.IsDf();
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string ScaleData
		{
			// Same text format and parsing as TranslationData, for the scale action.
			get{return this.actScale.ToString();}
			set
			{
				if (this.actScale != null)
					this.actScale.ApplySettings(value);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeScaleData()
		{
			return !this.IsDf();
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string ZoomData
		{
			// Same text format and parsing as TranslationData, for the zoom action.
			get{return this.actZoom.ToString();}
			set
			{
				if (this.actZoom != null)
					this.actZoom.ApplySettings(value);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeZoomData()
		{
			return !this.IsDf();
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public string RotateData
		{
			// Same text format and parsing as TranslationData, for the rotate action.
			get{return this.actRotate.ToString();}
			set
			{
				if (this.actRotate != null)
					this.actRotate.ApplySettings(value);
			}
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		public bool ShouldSerializeRotateData()
		{
			return !this.IsDf();
		}

		/// <summary>
		/// One thousandth of a data span; for data from 0 to 50 this gives 0.05.
		/// </summary>
		private double GetDX(double ax1, double ax2)
		{
			return 0.001 * (ax2 - ax1);
		}

		/// <summary>
		/// The Y2 limit comes from chart group 1 and X and Y from group 0, and both groups are
		/// indexed unconditionally. The limits come from the data ranges returned by
		/// GetMin/MaxValue(true), not from the current axis limits.
		/// </summary>
		private void SetDXDY()
		{
			double ax1 = _chart.OwnerChart.ChartGroups[0].ChartData.GetMinXValue(true);
			double ax2 = _chart.OwnerChart.ChartGroups[0].ChartData.GetMaxXValue(true);

			double ay1 = _chart.OwnerChart.ChartGroups[0].ChartData.GetMinYValue(true);
			double ay2 = _chart.OwnerChart.ChartGroups[0].ChartData.GetMaxYValue(true);

			double ay21 = _chart.OwnerChart.ChartGroups[1].ChartData.GetMinYValue(true);
			double ay22 = _chart.OwnerChart.ChartGroups[1].ChartData.GetMaxYValue(true);

			_minDeltaX = GetDX(ax1, ax2);
			_minDeltaY = GetDX(ay1, ay2);
			_minDeltaY2 = GetDX(ay21, ay22);
		}

		/// <summary>
		/// Saves all six limits and returns event data prefilled with them, so a handler overwrites
		/// only the axes it changes and the others pass through unchanged.
		/// </summary>
		private TransformEventArgs GetOldValues()
		{
			_minXold = _chart.AxisX.Minimum;
			_maxXold = _chart.AxisX.Maximum;
			_minYold = _chart.AxisY.Minimum;
			_maxYold = _chart.AxisY.Maximum;
			_minY2old = _chart.AxisY2.Minimum;
			_maxY2old = _chart.AxisY2.Maximum;
			return new TransformEventArgs(_minXold, _minYold, _minY2old, _maxXold, _maxYold, _maxY2old);
		}

		/// <summary>
		/// Writes back the limits saved by the latest GetOldValues call.
		/// </summary>
		private void RestoreOldValues()
		{
			_chart.AxisX.Minimum = _minXold;
			_chart.AxisX.Maximum = _maxXold;
			_chart.AxisY.Minimum = _minYold;
			_chart.AxisY.Maximum = _maxYold;
			_chart.AxisY2.Minimum = _minY2old;
			_chart.AxisY2.Maximum = _maxY2old;
		}

		/// <summary>
		/// Presses outside the plot rectangle are ignored. When the plot area has a 3D border, only
		/// rotation may start.
		/// </summary>
		private void OnMouseDown(object sender, MouseEventArgs e)
		{
			if (!_chart.PlotAreaView._rect.Contains(e.X, e.Y))
				return;

			// Returns the mode of the first action, in collection order, whose button and
			// modifiers match.
			ChartModeEnum action = Actions.FindAction(e);
			
			if (action != ChartModeEnum.ObjectRotation && _chart.PlotAreaView.HasBorder3D)
				return;

			if (action != ChartModeEnum.None)
				TransformStart(action, e);
		}

		private void OnMouseUp(object sender, MouseEventArgs e)
		{
			if (_transformType != ChartModeEnum.None)
				TransformEnd(e);
		}

		/// <summary>
		/// The position is stored before dispatch because RotationTransform reads _currentLocation
		/// as the new reference point.
		/// </summary>
		private void OnMouseMove(object sender, MouseEventArgs e)
		{
			_currentLocation.X = e.X;
			_currentLocation.Y = e.Y;
		
			if (_transformType != ChartModeEnum.None)
				Transform(e);
		}

		/// <summary>
		/// Removal with a new delegate instance works because delegates compare equal by target and
		/// method.
		/// </summary>
		private void EnableEvents(bool bEnable)
		{
			if (bEnable)
			{
				_chart.OwnerChart.MouseDown += new MouseEventHandler(this.OnMouseDown);
				_chart.OwnerChart.MouseUp +=new MouseEventHandler(this.OnMouseUp);
				_chart.OwnerChart.MouseMove +=new MouseEventHandler(this.OnMouseMove);
			}
			else
			{
				_chart.OwnerChart.MouseDown -= new MouseEventHandler(this.OnMouseDown);
				_chart.OwnerChart.MouseUp -= new MouseEventHandler(this.OnMouseUp);
				_chart.OwnerChart.MouseMove -= new MouseEventHandler(this.OnMouseMove);
			}
		}

		/// <summary>
		/// Sends a move to the handler for the current mode; None and other modes do nothing.
		/// </summary>
		private void Transform(EventArgs e)
		{
			switch (_transformType)
			{
				case ChartModeEnum.Translate: { TranslateTransform(e); break;}
				case ChartModeEnum.Scale : { ScaleTransform(e); break;}
				case ChartModeEnum.Zoom : { ZoomTransform(e); break;}
				case ChartModeEnum.ObjectRotation : { RotationTransform(e); break;}
				default:
					break;
			}
		}
		
		private bool IsAxisXAvailable
		{
			get{return _chart.AxisX.Visible;}
		}

		/// <summary>
		/// Non-rotation modes need a visible X axis. Rotation needs a nonzero 3D depth and at least
		/// one of chart groups 0 and 1 using 3D.
		/// </summary>
		private void TransformStart(ChartModeEnum transformType, EventArgs e)
		{
			if (transformType != ChartModeEnum.ObjectRotation &&  !IsAxisXAvailable)
				return;
			
			if (transformType == ChartModeEnum.ObjectRotation && (_chart.PlotArea.view3D.Depth == 0 ||
				(!_chart.OwnerChart.ChartGroups[0].Use3D && !_chart.OwnerChart.ChartGroups[1].Use3D)))
				return;
			// The mode is set before the _transforming check, so a second start during a drag
			// switches the mode but keeps the original start point.
			_transformType = transformType;
			MouseEventArgs mouse = null;
			if (e is MouseEventArgs)
				mouse = (MouseEventArgs)e;
			if (!_transforming)
			{
				_transforming = true;
				if (mouse != null)
				{
					this._startLocation.X = mouse.X;
					this._startLocation.Y = mouse.Y;
					_lastLocation = _startLocation;
				}
				else
				{
					// Without mouse data the last tracked position is used, and _lastLocation is
					// left unchanged.
					this._startLocation.X = _currentLocation.X;
					this._startLocation.Y = _currentLocation.Y;
				}
			}

			// Minimum spans are recomputed from the current data on every start.
			SetDXDY();
		}

		/// <summary>
		/// Ends the drag. The release point becomes _currentLocation before the zoom is applied,
		/// and the owner is invalidated so it repaints. The mode is reset even when no drag was
		/// active.
		/// </summary>
		private void TransformEnd(EventArgs e)
		{
			MouseEventArgs mouse = null;
			if (e is MouseEventArgs)
				mouse = (MouseEventArgs)e;
			if (this._transforming) 
			{
				if (mouse != null)
				{
					_currentLocation.X = mouse.X;
					_currentLocation.Y = mouse.Y;
				}
				_transforming = false;
				if (_transformType == ChartModeEnum.Zoom)
					ZoomTransformPerform();
				_chart.OwnerChart.Invalidate();
			}
			_transformType = ChartModeEnum.None;
		}

		/// <summary>
		/// Pans the chart. Group 0 maps the mouse and start points to X and Y data, and group 1
		/// maps them to Y2, and the data delta is subtracted from both limits so the content
		/// follows the cursor. For example, if the start maps to x = 10 and the mouse to x = 12, an
		/// axis of 0..100 becomes -2..98.
		/// </summary>
		private void TranslateTransform(EventArgs e)
		{
			if (this._transforming)
			{
				MouseEventArgs mouse = null;
				if (e is MouseEventArgs)
					mouse = (MouseEventArgs)e;
				if (mouse != null)
				{
					AxisFlagEnum af = actTranslate.Axis;
					// Axis flags are tested as bits: 1 for X, 2 for Y, 4 for Y2.
					bool enableX = AxisMath.BitwiseAnd((int)af, 1) != 0;
					bool enableY = AxisMath.BitwiseAnd((int)af, 2) != 0;
					bool enableY2 = AxisMath.BitwiseAnd((int)af, 4) != 0;

					double x = 0, y = 0, xOld = 0, yOld = 0;
					TransformEventArgs tea = this.GetOldValues();
					try
					{
						if (enableX || enableY)
						{
							// Limits change only when both points convert successfully; otherwise
							// X and Y stay at their current values.
							if (_chart.OwnerChart.ChartGroups[0].CoordToDataCoord(mouse.X, mouse.Y, ref x, ref y) &&
								_chart.OwnerChart.ChartGroups[0].CoordToDataCoord(_startLocation.X, _startLocation.Y, ref xOld, ref yOld))
							{
								if (enableX)
								{
									double dX = x - xOld;
									tea.MinX -= dX;
									tea.MaxX -= dX;
								}
								if (enableY)
								{
									double dY = y - yOld;
									tea.MinY -= dY;
									tea.MaxY -= dY;
								}
							}
						}
						// Y2 reuses the x and y variables, overwriting them with group 1's
						// mapping.
						if (enableY2 && _chart.OwnerChart.ChartGroups[1].CoordToDataCoord(mouse.X, mouse.Y, ref x, ref y) &&
							_chart.OwnerChart.ChartGroups[1].CoordToDataCoord(_startLocation.X, _startLocation.Y, ref xOld, ref yOld))
						{
							double dY = y - yOld;
							tea.MinY2 -= dY;
							tea.MaxY2 -= dY;
						}

						// The new limits are only handed to the owner here; this class does not
						// write them to the axes itself.
						_chart.OwnerChart.OnTransform(this, tea);
					}
					catch
					{
						// Any exception during the step puts back the saved limits and flags the
						// owner for repaint.
						RestoreOldValues();
						_chart.OwnerChart.Repaint = true;
					}

					// Moving the start point makes the next delta relative to this position.
					_startLocation.X = mouse.X;
					_startLocation.Y = mouse.Y;
				}
			}
		}

		/// <summary>
		/// Rescales around the press point using vertical movement only. The factor is 10^(dy /
		/// _chart._height), so dragging down (dy &gt; 0) widens the range and dragging up narrows
		/// it. Because each step restarts from the current position, the factors multiply, and the
		/// total equals 10^(total dy / _chart._height).
		/// </summary>
		private void ScaleTransform(EventArgs e)
		{
			if (this._transforming)
			{
				MouseEventArgs mouse = null;
				if (e is MouseEventArgs)
					mouse = (MouseEventArgs)e;
				if (mouse != null)
				{
					float dy = mouse.Y - _startLocation.Y;

					if (dy != 0)
					{
						AxisFlagEnum af = actScale.Axis;
						bool enableX = AxisMath.BitwiseAnd((int)af, 1) != 0;
						bool enableY = AxisMath.BitwiseAnd((int)af, 2) != 0;
						bool enableY2 = AxisMath.BitwiseAnd((int)af, 4) != 0;

						// Example: with _chart._height 200 and dy 20, the factor is 10^0.1, about
						// 1.259.
						double dyScale = Math.Pow(10, dy / _chart._height);

						double x = 0, y = 0;
						TransformEventArgs tea = this.GetOldValues();

						try
						{
							double newRangeY;
							double offsetY;

							if (enableX || enableY)
							{
								// The anchor is _lastLocation, the press point, so the data under
								// it keeps its relative position across all steps.
								if (_chart.OwnerChart.ChartGroups[0].CoordToDataCoord(_lastLocation.X, _lastLocation.Y, ref x, ref y))
								{
									if (enableX)
									{
										double newRangeX, offsetX;

										newRangeX = this._chart.AxisX.Maximum - this._chart.AxisX.Minimum;
										// Relative position of the anchor within the range.
										// Example: axis 0..100, anchor x = 25 gives 0.25; the new
										// range of 125.9 yields limits of about -6.47..119.42.
										offsetX = (x - this._chart.AxisX.Minimum) / newRangeX;
										newRangeX *= dyScale;

										// Clamping keeps repeated upward drags from shrinking the
										// span below one thousandth of the data range.
										if (newRangeX < this._minDeltaX)
											newRangeX = this._minDeltaX;
										
										tea.MinX = x - offsetX * newRangeX;
										tea.MaxX = tea.MinX + newRangeX;
									}

									if (enableY)
									{	
										newRangeY = this._chart.AxisY.Maximum - this._chart.AxisY.Minimum;
										offsetY = (y - this._chart.AxisY.Minimum) / newRangeY;
										newRangeY *= dyScale;

										if (newRangeY < this._minDeltaY)
											newRangeY = this._minDeltaY;

										tea.MinY = y - offsetY * newRangeY;
										tea.MaxY =  tea.MinY + newRangeY;
									}
								}
							}

							// Y2 is rescaled with chart group 1's mapping of the same anchor.
							if (enableY2 &&	_chart.OwnerChart.ChartGroups[1].CoordToDataCoord(_lastLocation.X, _lastLocation.Y, ref x, ref y))
							{
								newRangeY = this._chart.AxisY2.Maximum - this._chart.AxisY2.Minimum;
								offsetY = (y - this._chart.AxisY2.Minimum) / newRangeY;
								newRangeY *= dyScale;

								if (newRangeY < this._minDeltaY2)
									newRangeY = this._minDeltaY2;

								tea.MinY2 = y - offsetY * newRangeY;
								tea.MaxY2 =  tea.MinY2 + newRangeY;
							}

							_chart.OwnerChart.OnTransform(this, tea);
						}
						catch
						{
							RestoreOldValues();
							_chart.OwnerChart.Repaint = true;
						}
					}
					// The start point moves even when dy is 0, so only new movement counts next
					// time.
					_startLocation.X = mouse.X;
					_startLocation.Y = mouse.Y;
				}
			}
		}

		/// <summary>
		/// Draws the rubber-band rectangle between the press point and the cursor. The previous
		/// frame is erased by drawing it again, the cursor is clamped to the plot area, and the
		/// result is converted to screen coordinates, which DrawReversibleFrame expects.
		/// </summary>
		private void ZoomTransform(EventArgs e)
		{
			if (this._transforming)
			{
				MouseEventArgs mouse = null;
				if (e is MouseEventArgs)
					mouse = (MouseEventArgs)e;
				if (mouse != null)
				{
					if (!_rcZoom.IsEmpty)	// draw old frame, if old frame already drawn
						ControlPaint.DrawReversibleFrame(_rcZoom, this._chart.PlotAreaView.Style.BackColor, FrameStyle.Dashed);

					this._currentLocation.X = mouse.X;
					this._currentLocation.Y = mouse.Y;					

					AxisFlagEnum af = this.actZoom.Axis;
					bool enableX = AxisMath.BitwiseAnd((int)af, 1) != 0;
					bool enableY = AxisMath.BitwiseAnd((int)af, 2) != 0;
					bool enableY2 = AxisMath.BitwiseAnd((int)af, 4) != 0;

					if (this._currentLocation.X > this._chart.PlotAreaView._right)		// Check bound
						this._currentLocation.X = this._chart.PlotAreaView._right;
					if (this._currentLocation.X < this._chart.PlotAreaView._left)		// Check bound
						this._currentLocation.X = this._chart.PlotAreaView._left;
					if (this._currentLocation.Y < this._chart.PlotAreaView._top)		// Check bound
						this._currentLocation.Y = this._chart.PlotAreaView._top;
					if (this._currentLocation.Y > this._chart.PlotAreaView._bottom)		// Check bound
						this._currentLocation.Y = this._chart.PlotAreaView._bottom;

					// When X is not zoomed, the band is forced to span the full plot width.
					if (!enableX)
					{
						this._currentLocation.X = this._chart.PlotAreaView._right;
						this._lastLocation.X = this._chart.PlotAreaView._left;
					}
					// When neither Y axis is zoomed, the band is forced to span the full plot
					// height.
					if (!enableY && !enableY2)
					{
						this._currentLocation.Y = this._chart.PlotAreaView._top;	
						this._lastLocation.Y = this._chart.PlotAreaView._bottom;		
					}

					// Min and Abs make the rectangle valid whichever way the user drags.
					_rcZoom.X = Math.Min(_currentLocation.X, _lastLocation.X);
					_rcZoom.Width = Math.Abs(_currentLocation.X - _lastLocation.X);
					_rcZoom.Y = Math.Min(_currentLocation.Y, _lastLocation.Y);
					_rcZoom.Height = Math.Abs(_currentLocation.Y - _lastLocation.Y);

					_rcZoom = _chart.OwnerChart.RectangleToScreen(_rcZoom);
					ControlPaint.DrawReversibleFrame(_rcZoom, this._chart.PlotAreaView.Style.BackColor, FrameStyle.Dashed);
				}
			}
		}

		/// <summary>
		/// Applies the zoom when the button is released. The release and press points are converted
		/// to data coordinates, ordered into minimum and maximum, and spans below the minimum are
		/// widened. A click without movement changes nothing.
		/// </summary>
		private void ZoomTransformPerform()
		{
			// Clearing the marker means the next zoom drag does not try to erase a stale frame.
			_rcZoom = Rectangle.Empty;

			if (_currentLocation.X == _startLocation.X && _currentLocation.Y == _startLocation.Y)
				return;

			double x = 0, y = 0, xOld = 0, yOld = 0;

			AxisFlagEnum af = this.actZoom.Axis;
			bool enableX = AxisMath.BitwiseAnd((int)af, 1) != 0;
			bool enableY = AxisMath.BitwiseAnd((int)af, 2) != 0;
			bool enableY2 = AxisMath.BitwiseAnd((int)af, 4) != 0;

			TransformEventArgs tea = this.GetOldValues();

			try
			{
				double t, v, dq;

				if (enableX || enableY)
				{
					if (_chart.OwnerChart.ChartGroups[0].CoordToDataCoord(_currentLocation.X, _currentLocation.Y, ref x, ref y) &&
						_chart.OwnerChart.ChartGroups[0].CoordToDataCoord(_startLocation.X, _startLocation.Y, ref xOld, ref yOld))
					{
						if (enableX)
						{
							t = Math.Min(x, xOld);
							v = Math.Max(x, xOld);
							dq = v - t;

							// Example: with _minDeltaX 0.05 and dq 0.01, t drops by 0.02 and v
							// rises by 0.05, giving a span of 0.08.
							if (dq < this._minDeltaX)
							{
								t -= 0.5 * (this._minDeltaX - dq);
								v += this._minDeltaX;
							}

							tea.MinX = t;
							tea.MaxX = v;
						}

						if (enableY)
						{
							t = Math.Min(y, yOld);
							v = Math.Max(y, yOld);
							dq = v - t;

							if (dq < this._minDeltaY)
							{
								t -= 0.5 * (this._minDeltaY - dq);
								v += this._minDeltaY;
							}

							tea.MinY = t;
							tea.MaxY = v;
						}
					}
				}

				if (enableY2)
				{
					// Y2 uses chart group 1 to map both points.
					if (_chart.OwnerChart.ChartGroups[1].CoordToDataCoord(_currentLocation.X, _currentLocation.Y, ref x, ref y) &&
						_chart.OwnerChart.ChartGroups[1].CoordToDataCoord(_startLocation.X, _startLocation.Y, ref xOld, ref yOld))	
					{
						t = Math.Min(y, yOld);
						v = Math.Max(y, yOld);
						dq = v - t;

						if (dq < this._minDeltaY2)
						{
							t -= 0.5 * (this._minDeltaY2 - dq);
							v += this._minDeltaY2;
						}

						tea.MinY2 = t;
						tea.MaxY2 = v;
					}
				}

				_chart.OwnerChart.OnTransform(this, tea);
			}
			catch
			{
				RestoreOldValues();
				_chart.OwnerChart.Repaint = true;
			}
			_startLocation.X = _currentLocation.X;
			_startLocation.Y = _currentLocation.Y;
		}

		/// <summary>
		/// Rotates the 3D view. Horizontal movement changes Rotation when Y or Y2 is enabled, and
		/// vertical movement changes Elevation when X is enabled. The degree values are converted
		/// by AxisMath.DoubleToInt.
		/// </summary>
		private void RotationTransform(EventArgs e)
		{
			if (this._transforming)
			{
				MouseEventArgs m = null;
				if (e is MouseEventArgs)
					m = (MouseEventArgs)e;
				if (m != null)
				{
					float dx = m.X - this._startLocation.X;
					float dy = m.Y - this._startLocation.Y;
					
					AxisFlagEnum af = this.actRotate.Axis;
					bool enableX = AxisMath.BitwiseAnd((int)af, 1) != 0;
					bool enableY = AxisMath.BitwiseAnd((int)af, 2) != 0;
					bool enableY2 = AxisMath.BitwiseAnd((int)af, 4) != 0;
					if (enableY || enableY2)
					{
						if (dx != 0)
						{
							// Example: with _chart._height 300, dx 30 gives -18 degrees, so
							// dragging right lowers Rotation.
							double dq = -dx / _chart._height * 180;
							_chart.PlotArea.view3D.Rotation += AxisMath.DoubleToInt(dq);
						}
					}
					if (enableX && dy != 0)
					{
						// Vertical movement is scaled by _chart._width, so a move equal to that
						// width adds 180 degrees of elevation.
						double dw = dy / _chart._width * 180;
						_chart.PlotArea.view3D.Elevation += AxisMath.DoubleToInt(dw);
					}
				}
				// _currentLocation already holds this move's position, because OnMouseMove stores
				// it before dispatch.
				this._startLocation.X = this._currentLocation.X;
				this._startLocation.Y = this._currentLocation.Y;
			}
		}

		/// <summary>
		/// Order matters for FindAction, which takes the first match. Modifiers must match exactly,
		/// so rotation, which has no modifier, matches only when no modifier key is held and does
		/// not hide the Control, Shift and Alt actions.
		/// </summary>
		private void InitStubsEvents()
		{
			// RotationTransform
			actRotate = new RotateAction(MouseButtons.Left, Keys.None);
			Actions.Add(actRotate);

			// ScaleTransform
			actScale = new ScaleAction(MouseButtons.Left, Keys.Control);
			Actions.Add(actScale);

			// TranslateTransform
			actTranslate = new TranslateAction(MouseButtons.Left, Keys.Shift);
			Actions.Add(actTranslate);

			// ZoomTransform
			actZoom = new ZoomAction(MouseButtons.Left, Keys.Alt);
			Actions.Add(actZoom);

			// restore by default
			this.InitDf();
		}

		/// <summary>
		/// Resets every action to the defaults that IsDf checks for; the four actions must already
		/// exist.
		/// </summary>
		private void InitDf()
		{
			actTranslate.Axis = AxisFlagEnum.AxesXY;
			actTranslate.Modifier = Keys.Shift;
			actTranslate.MouseButton = MouseButtons.Left;
			actScale.Axis = AxisFlagEnum.AxesXY;
			actScale.Modifier = Keys.Control;
			actScale.MouseButton = MouseButtons.Left;
			actZoom.Axis = AxisFlagEnum.AxesXY;
			actZoom.Modifier = Keys.Alt;
			actZoom.MouseButton = MouseButtons.Left;
			actRotate.Axis = AxisFlagEnum.AxesXY;
			actRotate.Modifier = Keys.None;
			actRotate.MouseButton = MouseButtons.Left;
		}

		/// <summary>
		/// True only when all four actions use AxesXY with their default modifier and the left
		/// button.
		/// </summary>
		private bool IsDf()
		{
			return actTranslate.Axis == AxisFlagEnum.AxesXY && actTranslate.Modifier == Keys.Shift && actTranslate.MouseButton == MouseButtons.Left &&
				actScale.Axis == AxisFlagEnum.AxesXY && actScale.Modifier == Keys.Control && actScale.MouseButton == MouseButtons.Left &&
				actZoom.Axis == AxisFlagEnum.AxesXY && actZoom.Modifier == Keys.Alt && actZoom.MouseButton == MouseButtons.Left &&
				actRotate.Axis == AxisFlagEnum.AxesXY && actRotate.Modifier == Keys.None && actRotate.MouseButton == MouseButtons.Left;
		}
	}

	/// <summary>
	/// Binds the name "Rotate" to ObjectRotation mode.
	/// </summary>
	internal class RotateAction : Action
	{
		public RotateAction(MouseButtons button, Keys modifiers): base("Rotate", button, modifiers, ChartModeEnum.ObjectRotation) {}
	}

	/// <summary>
	/// Binds the name "Scale" to Scale mode.
	/// </summary>
	internal class ScaleAction : Action
	{
		public ScaleAction(MouseButtons button, Keys modifiers): base("Scale", button, modifiers, ChartModeEnum.Scale) {}
	}

	/// <summary>
	/// Binds the name "Zoom" to Zoom mode.
	/// </summary>
	internal class ZoomAction : Action
	{
		public ZoomAction(MouseButtons button, Keys modifiers): base("Zoom", button, modifiers, ChartModeEnum.Zoom) {}
	}

	/// <summary>
	/// Binds the name "Translate" to Translate mode.
	/// </summary>
	internal class TranslateAction : Action
	{
		public TranslateAction(MouseButtons button, Keys modifiers): base("Translate", button, modifiers, ChartModeEnum.Translate) {}
	}

	/// <summary>
	/// Base class for action.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public abstract class Action
	{
		/// <summary>
		/// Name used by ActionCollection's string indexer and the mode returned when this action
		/// matches.
		/// </summary>
		internal string actionName;
		internal ChartModeEnum actionKind;
		protected MouseButtons m_button;
		protected Keys m_modifier = Keys.None;
		protected AxisFlagEnum m_axis = AxisFlagEnum.AxesXY;

		internal Action() { }
		internal Action(string name, MouseButtons button, ChartModeEnum action)
		{
			this.actionName = name;
			this.actionKind = action;
			this.m_button = button;
		}

		internal Action(string name, MouseButtons button, Keys modifier, ChartModeEnum action)
		{
			this.actionName = name;
			this.actionKind = action;
			this.m_button = button;
			this.m_modifier = modifier;
		}

		/// <summary>
		/// Requires exact equality with the keys held now, so holding Control and Shift does not
		/// match an action whose modifier is Control alone.
		/// </summary>
		private bool PropKeysEqual()
		{
			return this.m_modifier == Control.ModifierKeys;
		}

		/// <summary>
		/// Returns this action's mode only for mouse data whose button equals MouseButton exactly
		/// and when the held modifiers match; otherwise it returns None.
		/// </summary>
		internal ChartModeEnum MatchAction(EventArgs e)
		{
			MouseEventArgs mouse = null;
			if (e is MouseEventArgs)
				mouse = (MouseEventArgs)e;
			if (mouse != null)
				if (this.m_button == mouse.Button && this.PropKeysEqual())
					return this.actionKind;
			return ChartModeEnum.None;
		}

		/// <summary>
		/// Gets the name of action.
		/// </summary>
		[LocalizedDescription("Gets the name of action.")]
		public string Name
		{
			get{return this.actionName;}
		}

		/// <summary>
		/// Gets or sets the mouse button that starts this action.
		/// </summary>
		[LocalizedDescription("Gets or sets the mouse button that starts this action.")]
		public MouseButtons MouseButton
		{
			get{return this.m_button;}
			set{this.m_button = value;}
		}

		/// <summary>
		/// Gets or sets the key modifier.
		/// </summary>
		[LocalizedDescription("Gets or sets the key modifier.")]
		[TypeConverter(typeof(C1.Win.C1Chart.ModifierTypeConverter))]
		public Keys Modifier
		{
			get{return this.m_modifier;}
			set{this.m_modifier = value;}
		}

		/// <summary>
		/// Gets or sets the axis or axes that will be used in transformation action.
		/// </summary>
		[LocalizedDescription("Gets or sets the axis or axes that will be used in transformation action.")]
		public AxisFlagEnum Axis
		{
			get{return this.m_axis;}
			set{this.m_axis = value;}
		}

		/// <summary>
		/// For designer's internal use only.
		/// </summary>
		public override string ToString()
		{
			// The defaults produce "AxesXY;Shift;Left" for the translate action, and ApplySettings
			// reads the same layout back.
			return string.Format("{0};{1};{2}", this.Axis, this.Modifier, this.MouseButton);
		}

		/// <summary>
		/// Parses the three parts case-insensitively and assigns them in order. A failure partway,
		/// such as fewer than three parts or an unknown name, is swallowed and leaves the earlier
		/// fields already updated.
		/// </summary>
		internal void ApplySettings(string str)
		{
			try
			{
				string[] strings = str.Split(new char[]{';'});
				this.m_axis = (AxisFlagEnum)Enum.Parse(typeof(AxisFlagEnum), strings[0], true);
				this.m_modifier = (Keys)Enum.Parse(typeof(Keys), strings[1], true);
				this.m_button = (MouseButtons)Enum.Parse(typeof(MouseButtons), strings[2], true);
			}
			catch {}
		}
	}

	/// <summary>
	/// Represents a collection of actions.
	/// </summary>
	public class ActionCollection : System.Collections.ReadOnlyCollectionBase
	{
		/// <summary>
		/// Only this assembly can create the collection or add to it; outside code sees it
		/// read-only.
		/// </summary>
		internal ActionCollection(){}

		/// <summary>
		/// Gets the action from its name.
		/// </summary>
		public Action this[string name]
		{
			// Compares names case-sensitively with string.Equals and returns the first match, or
			// null when none matches.
			get
			{
				foreach (Action act in base.InnerList)
				{
					if (act.Name.Equals(name))
						return act;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the ActionCollection contained in the chart at the specific index.
		/// </summary>
		public Action this[int i]
		{
			get{return (Action)base.InnerList[i];}
		}

		internal void Add(Action a)
		{
			base.InnerList.Add(a);
		}

		/// <summary>
		/// Asks each action in insertion order and returns the first mode other than None, or None
		/// if none matches.
		/// </summary>
		internal ChartModeEnum FindAction(EventArgs e)
		{
			foreach (Action a in base.InnerList)
			{
				ChartModeEnum act = a.MatchAction(e);
				if (act != ChartModeEnum.None)
					return act;
			}
			return ChartModeEnum.None;
		}

		/// <summary>
		/// Determines whether the collection contains a specific value.
		/// </summary>
		/// <param name="a">Action</param>
		public bool Contains(Action a)
		{
			return base.InnerList.Contains(a);
		}

		/// <summary>
		/// Copies all of the elements from a given ActionCollection into a one-dimensional array, starting at a specified target array index.
		/// </summary>
		/// <param name="array">array</param>
		/// <param name="index">index</param>
		public void CopyTo(Action[] array, int index)
		{
			base.InnerList.CopyTo(array, index);
		}

		/// <summary>
		/// Determines the index of a specific item in a collection.
		/// </summary>
		/// <param name="a">action</param>
		public int IndexOf(Action a)
		{
			return base.InnerList.IndexOf(a);
		}

	}

	/// <summary>
	/// Provides data for the Transform event.
	/// </summary>
	public class TransformEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="minx">X-axis minimum converted to double.</param>
		/// <param name="miny">Y-axis minimum converted to double.</param>
		/// <param name="miny2">Y2-axis minimum converted to double.</param>
		/// <param name="maxx">X-axis maximum converted to double.</param>
		/// <param name="maxy">Y-axis maximum converted to double.</param>
		/// <param name="maxy2">Y2-axis maximum converted to double.</param>
		internal TransformEventArgs(double minx, double miny, double miny2, double maxx, double maxy, double maxy2)
		{
			// Parameters are given as the three minimums followed by the three maximums.
			_minx = minx;
			_miny = miny;
			_miny2 = miny2;
			_maxx = maxx;
			_maxy = maxy;
			_maxy2 = maxy2;
		}

		private double _minx;
		private double _miny;
		private double _miny2;
		private double _maxx;
		private double _maxy;
		private double _maxy2;
		/// <summary>
		/// Starts false; this class only stores the flag.
		/// </summary>
		private bool _cancel = false;

		/// <summary>
		/// Gets or sets the new AxisX minimum.
		/// </summary>
		[LocalizedDescription("Gets or sets the new AxisX minimum.")]
		public double MinX
		{
			get{return _minx;}
			set{_minx = value;}
		}
		
		/// <summary>
		/// Gets or sets the new AxisY minimum.
		/// </summary>
		[LocalizedDescription("Gets or sets the new AxisY minimum.")]
		public double MinY
		{
			get{return _miny;}
			set{_miny = value;}
		}
		
		/// <summary>
		/// Gets or sets the new AxisY2 minimum.
		/// </summary>
		[LocalizedDescription("Gets or sets the new AxisY2 minimum.")]
		public double MinY2
		{
			get{return _miny2;}
			set{_miny2 = value;}
		}
		
		/// <summary>
		/// Gets or sets the new AxisX maximum.
		/// </summary>
		[LocalizedDescription("Gets or sets the new AxisX maximum.")]
		public double MaxX
		{
			get{return _maxx;}
			set{_maxx = value;}
		}
		
		/// <summary>
		/// Gets or sets the new AxisY maximum.
		/// </summary>
		[LocalizedDescription("Gets or sets the new AxisY maximum.")]
		public double MaxY
		{
			get{return _maxy;}
			set{_maxy = value;}
		}
		
		/// <summary>
		/// Gets or sets the new AxisY2 maximum.
		/// </summary>
		[LocalizedDescription("Gets or sets the new AxisY2 maximum.")]
		public double MaxY2
		{
			get{return _maxy2;}
			set{_maxy2 = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the transformation should be canceled.
		/// </summary>
		[LocalizedDescription("Gets or sets a value indicating whether the transformation should be canceled.")]
		public bool Cancel
		{
			get{return _cancel;}
			set{_cancel = value;}
		}
	}

	/// <summary>
	/// Provides data for the DrawDataSeries event.
	/// </summary>
	public class DrawDataSeriesEventArgs : EventArgs
	{
		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="groupIndex">Index of chart group.</param>
		/// <param name="seriesIndex">Index of data series.</param>
		/// <param name="rf">The bounds where data series will be drawn.</param>
		internal DrawDataSeriesEventArgs(int groupIndex, int seriesIndex, RectangleF rf)
		{
			// This overload leaves IsLegend false.
			this._groupIndex = groupIndex;
			this._seriesIndex = seriesIndex;
			this._bounds = rf;
		}

		/// <summary>
		/// For internal use only.
		/// </summary>
		/// <param name="groupIndex">Index of chart group.</param>
		/// <param name="seriesIndex">Index of data series.</param>
		/// <param name="rf">The bounds where data series will be drawn.</param>
		/// <param name="legend">True if legend item is drawing.</param>
		internal DrawDataSeriesEventArgs(int groupIndex, int seriesIndex, RectangleF rf, bool legend)
		{
			this._groupIndex = groupIndex;
			this._seriesIndex = seriesIndex;
			this._bounds = rf;
			this._IsLegend = legend;
		}

		private int _seriesIndex;
		private int _groupIndex;
		/// <summary>
		/// No brush by default, and a brush that is set is marked for disposal unless DisposeBrush
		/// is cleared.
		/// </summary>
		private Brush _brush = null;
		private bool _disposeBrush = true;
		private RectangleF _bounds = RectangleF.Empty;
		private bool _IsLegend = false; 

		/// <summary>
		/// Gets index of chart group.
		/// </summary>
		[LocalizedDescription("Gets index of chart group.")]
		public int GroupIndex
		{
			get{return _groupIndex;}
		}

		/// <summary>
		/// Gets index of chart data series.
		/// </summary>
		[LocalizedDescription("Gets index of chart data series.")]		
		public int SeriesIndex
		{
			get{return this._seriesIndex;}
		}

		/// <summary>
		/// Gets or sets a brush that will be used for data plotting. 
		/// </summary>
		[LocalizedDescription("Gets or sets a brush that will be used for data plotting.")]		
		public Brush Brush
		{
			get{return this._brush;}
			set{this._brush = value;}
		}

		/// <summary>
		/// Gets or sets a value indicating whether the brush should be disposed by chart.
		/// </summary>
		[LocalizedDescription("Gets or sets a value indicating whether the brush should be disposed by chart.")]		
		public bool DisposeBrush
		{
			get{return this._disposeBrush;}
			set{this._disposeBrush = value;}
		}

		/// <summary>
		/// Gets bounds in that data series will be plotted.
		/// </summary>
		[LocalizedDescription("Gets bounds in that data series will be plotted.")]		
		public RectangleF Bounds
		{
			get{return this._bounds;}
		}

		/// <summary>
		/// Gets a value indicating whether the legend item is drawing.
		/// </summary>
		[LocalizedDescription("Gets a value indicating whether the legend item is drawing.")]		
		public bool IsLegend
		{
			get{return this._IsLegend;}
		}
	}
}
