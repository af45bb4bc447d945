/*
 * Drives a scroll bar attached to a chart axis. Two values control it: Value, the relative
 * position from 0 to 1, and Scale, the fraction of the Min..Max range that is shown. ApplyRange
 * turns them into an axis sub-range and passes it to the axis's SetRange, while
 * UpdateFromTransform works the other way and derives Scale and Value from a new axis range.
 * LayoutParts places the button and track rectangles inside given bounds, and PaintBar draws them
 * and recomputes the scroll box from Scale and Value. HitTest maps a client point to a part, so it
 * always reflects the last layout and paint. While visible, the chart's mouse and key events are
 * hooked: presses step or page Value, a timer repeats the action while held, and dragging moves
 * the box by pixel distance.
 */
namespace C1.Win.C1Chart
{
	using System;
	using System.Xml.Serialization;
	using System.Drawing;
	using System.Windows.Forms;
	using System.ComponentModel;
	using System.Collections;
	using C1.Win.XpThemes;
	using C1.Util.Localization;

	/// <summary>
	/// The AxisScrollBar class is designed to represent a scroll bar for chart axes.
	/// </summary>
	[TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	
	public partial class AxisScrollBar : C1.Win.C1ChartBase.IRectangleMapProvider
	{
		/// <summary>
		/// Thickness of the bar and side length of every square button, in pixels. The default of
		/// 15 is also checked in IsDefaultState and restored in ResetToDefaults.
		/// </summary>
		private int m_size = 15;
		private Rectangle m_boundsRect = Rectangle.Empty;
		/// <summary>
		/// The button and track rectangles are written by LayoutParts and stay Empty for buttons
		/// that are turned off. An Empty rectangle has zero width and height, so the track grows to
		/// fill the space.
		/// </summary>
		private Rectangle lessButtonRect = Rectangle.Empty;
		private Rectangle greaterButtonRect = Rectangle.Empty;
		private Rectangle scaleButtonRect = Rectangle.Empty;
		private Rectangle scaleAreaRect = Rectangle.Empty;
		/// <summary>
		/// Recomputed only in PaintBar, so until the first paint it is Empty and GetRect returns
		/// Empty for the track pieces.
		/// </summary>
		private Rectangle scrollBoxRect = Rectangle.Empty;

		/// <summary>
		/// Last mouse position during a scroll-box drag, used to measure the movement since the
		/// previous move event. Point.Empty means no drag is in progress.
		/// </summary>
		private Point scrollOffset = Point.Empty;

		private C1Chart m_chart = null;
		
		/// <summary>
		/// Chooses the vertical layout, the vertical box placement, vertical hit testing and which
		/// arrow keys respond.
		/// </summary>
		internal bool isVertical = false;
		private ScrollBarAppearanceEnum m_appearance = ScrollBarAppearanceEnum.Normal;
		private StringAlignment m_alignment = StringAlignment.Center;
		private AxisScrollBarButtonFlags m_buttons = AxisScrollBarButtonFlags.ScaleAndScrollButtons;
		
		/// <summary>
		/// Appearance adds the Flat flag to these three states or removes it. Checked is used as
		/// the hover (hot-track) look.
		/// </summary>
		private ButtonState m_normalState = ButtonState.Normal;
		private ButtonState m_pushedState = ButtonState.Pushed;
		private ButtonState m_hottrackState = ButtonState.Checked;

		private bool m_visible = false;
		/// <summary>
		/// Cached result of UpdateXPVisibility, which PaintBar refreshes on every paint.
		/// </summary>
		private bool m_xpVisible = false;

		/// <summary>
		/// Fraction of the Min..Max range shown by the axis, kept in (0, 1] by the Scale setter.
		/// </summary>
		private double m_scale = 1.0;
		/// <summary>
		/// Relative position of the shown window, kept in [0, 1] by the Value setter. 0 is the Min
		/// end and 1 the Max end.
		/// </summary>
		private double m_value = 0.0; // value
		/// <summary>
		/// Amount added to Value by one small scroll. It is in Value units, not axis units, and no
		/// setter clamps it.
		/// </summary>
		private double m_step = 0.1;

		private ContextMenu m_scaleMenu = null;
		private ScaleMenuItemCollection m_scaleMenuItems = null;

		/// <summary>
		/// The axis this bar controls. While m_min equals m_max, the range counts as unset and is
		/// copied from the axis's Minimum and Maximum.
		/// </summary>
		private ChartAxis m_bindable = null;
		private double m_min = 0;
		private double m_max = 0;

		// state

		private ScrollPart m_mouseState = ScrollPart.None;
		/// <summary>
		/// Which keys move the bar; OnKeyDown acts only when the Arrows bit is set.
		/// </summary>
		private ScrollKeyFlags m_scrollKeys = ScrollKeyFlags.None;
		
		/// <summary>
		/// Created on first use through RepeatTimer.
		/// </summary>
		internal System.Windows.Forms.Timer repeatTimer = null;
		/// <summary>
		/// Part that was under the left button when it went down. It is cleared on mouse up, and
		/// the repeat timer checks against it.
		/// </summary>
		private ChartOptionEnum m_state = ChartOptionEnum.none;
		/// <summary>
		/// Menu rebuilt from ScaleMenuItems whenever no custom ScaleMenu is set.
		/// </summary>
		private ContextMenu m_scaleMenuLocal = null;

		/// <summary>
		/// Matches the four indexes that GetRect answers (0 to 3).
		/// </summary>
		int C1.Win.C1ChartBase.IRectangleMapProvider.RectCount {
			get { return 4; }
		}

		/// <summary>
		/// Indexes 0 and 1 are the less and greater buttons, and 2 and 3 are the track pieces on
		/// either side of the scroll box. Horizontally, 2 lies left of the box and 3 right of it.
		/// Vertically, 2 lies below the box and 3 above it. For example, with the track at X=30 and
		/// the box at X=80, index 2 is X=30 with width 50. The track pieces are Empty until both
		/// the track and the box have been laid out.
		/// </summary>
		Rectangle C1.Win.C1ChartBase.IRectangleMapProvider.GetRect(int index){
			switch (index){
			case 0:
				return lessButtonRect;
			case 1:
				return greaterButtonRect;
			case 2:
				if (!scaleAreaRect.IsEmpty && !scrollBoxRect.IsEmpty){
					if (isVertical){
						return new Rectangle(scrollBoxRect.Left, scrollBoxRect.Bottom, scrollBoxRect.Width, scaleAreaRect.Bottom - scrollBoxRect.Bottom);
					}
					return new Rectangle(scaleAreaRect.Left, scrollBoxRect.Y, scrollBoxRect.Left - scaleAreaRect.Left, scrollBoxRect.Height);
				}
				break;
			case 3:
				if (!scaleAreaRect.IsEmpty && !scrollBoxRect.IsEmpty){
					if (isVertical){
						return new Rectangle(scrollBoxRect.Left, scaleAreaRect.Top, scrollBoxRect.Width, scrollBoxRect.Top - scaleAreaRect.Top);
					}
					return new Rectangle(scrollBoxRect.Right, scrollBoxRect.Y, scaleAreaRect.Right - scrollBoxRect.Right, scrollBoxRect.Height);
				}
				break;
			}
			return Rectangle.Empty;
		}

		/// <summary>
		/// Scrolls the scroll bar as specified by the scroll event type.
		/// </summary>
		public void Scroll(ScrollEventType type){
			// Small scrolls move by Step and large scrolls by a page, both through ChangeState,
			// which reads the bound axis's Reversed2. First and Last jump straight to the ends.
			// Any other event type does nothing.
			switch (type){
			case ScrollEventType.SmallDecrement:
				ChangeState(ChartOptionEnum.less);
				break;
			case ScrollEventType.SmallIncrement:
				ChangeState(ChartOptionEnum.greater);
				break;
			case ScrollEventType.LargeDecrement:
				ChangeState(ChartOptionEnum.pageless);
				break;
			case ScrollEventType.LargeIncrement:
				ChangeState(ChartOptionEnum.pagegreater);
				break;
			case ScrollEventType.First:
				Value = 0.0;
				break;
			case ScrollEventType.Last:
				Value = 1.0;
				break;
			}
		}

		private bool IsFlatAppearance {
			get { return m_appearance == ScrollBarAppearanceEnum.Flat; }
		}

		/// <exclude/>
		internal AxisScrollBar() {
		}
		/// <summary>
		/// Hides the bar and unhooks its chart handlers. Unlike the Visible setter, it does not
		/// request a redraw.
		/// </summary>
		internal void Deactivate(){
			if (m_visible){
				m_visible = false;
				UpdateHandlers();
			}
		}
		/// <summary>
		/// Assigning a different chart hooks the handlers onto it if the bar is visible, and
		/// re-evaluates whether XP theming can be used.
		/// </summary>
		internal C1Chart OwnerChart {
			get { return m_chart; }
			set { 
				if(value != m_chart){
					m_chart = value;
					UpdateHandlers();
					UpdateXPVisibility();
				}
			}
		}
		/// <summary>
		/// The axis range is adopted as Min/Max only while Min and Max are still equal, so a range
		/// set earlier is kept.
		/// </summary>
		internal ChartAxis Axis{
			get {
				return m_bindable;
			}
			set{
				m_bindable = value;
				if (m_bindable != null && m_min == m_max){
					m_min = m_bindable.Minimum;
					m_max = m_bindable.Maximum;
				}
			}
		}
		/// <summary>
		/// Timer created on first use, firing every 200 ms while running. Started in OnChartMouse
		/// and stopped on mouse up or in OnScrollTimerTick.
		/// </summary>
		internal Timer RepeatTimer{
			get{
				if (repeatTimer == null){
					repeatTimer = new System.Windows.Forms.Timer ();
					repeatTimer.Interval = 200;
					repeatTimer.Tick += new EventHandler(OnScrollTimerTick);
				}
				return repeatTimer;
			}
		}
		/// <summary>
		/// Repeats the pressed action only while the left button is still down and the pointer is
		/// still over the part that was pressed. When a page area is held, the box eventually moves
		/// under the pointer, HitTest returns a different part and the timer stops.
		/// </summary>
		private void OnScrollTimerTick(object sender, EventArgs e){
			if (Control.MouseButtons == MouseButtons.Left && m_state != ChartOptionEnum.none){
				Point ptMouse = Control.MousePosition;
				ptMouse = m_chart.PointToClient(ptMouse);
				ChartOptionEnum s = HitTest(ptMouse.X, ptMouse.Y);
				if (s == m_state){
					ChangeState(s);
					return;
				}
			}
			RepeatTimer.Stop();
		}
		/// <summary>
		/// Less and greater move Value by Step. A page moves it by Scale/(1-Scale), because Value
		/// spans only the (1-Scale) part of the range not shown. For example, Scale 0.2 gives
		/// 0.2/0.8 = 0.25, which moves the window by exactly one window width. Reversed2 flips the
		/// direction. Returns true only for these four parts, which tells the caller to start the
		/// repeat timer.
		/// </summary>
		private bool ChangeState(ChartOptionEnum s){
			switch (s){
			case ChartOptionEnum.less:
				Value -= m_bindable.Reversed2 ? -m_step : m_step;
				break;
			case ChartOptionEnum.greater:
				Value += m_bindable.Reversed2 ? -m_step : m_step;
				break;
			case ChartOptionEnum.pageless:
			case ChartOptionEnum.pagegreater:
				double deltaValue = m_scale * 1.0/(1.0 - m_scale);
				// Vertically, pageless is the track above the box. The box is measured from the
				// bottom, so that area means a higher Value and the sign is flipped.
				if (isVertical) {
					deltaValue = -deltaValue;
				}
				if (s == ChartOptionEnum.pageless){
					Value -= m_bindable.Reversed2 ? -deltaValue : deltaValue;
				} else {
					Value += m_bindable.Reversed2 ? -deltaValue : deltaValue;
				}
				break;
			default:
				return false;
			}
			return true;
		}

		/// <summary>
		/// Gets or sets buttons of the scroll bar.
		/// </summary>
		[LocalizedDescription("Gets or sets buttons of the scroll bar.")]
		[XmlAttribute()]
		[DefaultValue(AxisScrollBarButtonFlags.ScaleAndScrollButtons)]
		public AxisScrollBarButtonFlags Buttons {
			// Changing the buttons only redraws here; the rectangles keep their old layout until
			// LayoutParts runs again.
			get { return m_buttons; }
			set { 
				if (m_buttons != value){
					m_buttons = value; 
					RequestRedraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the size of the scroll bar.
		/// </summary>
		[
		LocalizedDescription("Gets or sets the size of the scroll bar."),
		XmlAttribute(),
		DefaultValue(15)
		]
		public int Size {
			// Re-lays out the parts within the last bounds passed to LayoutParts, so the new size
			// takes effect without waiting for a new layout call.
			get { return m_size; }
			set { 
				if (m_size != value){
					m_size = value; 
					LayoutParts(m_boundsRect);
					RequestRedraw();
				}
			}
		}

		/// <summary>
		/// Gets or sets the appearance of the scroll bar.
		/// </summary>
		[
		DefaultValue(ScrollBarAppearanceEnum.Normal),
		XmlAttribute(),
		LocalizedDescription("Gets or sets the appearance of the scroll bar.")
		]
		
		public ScrollBarAppearanceEnum Appearance {
			// Switching to or from Flat toggles the Flat flag on all three button states. XP
			// visibility is re-evaluated because it depends on the appearance.
			get { return m_appearance; }
			set {
				if (value != m_appearance) {
					m_appearance = value;
					if (IsFlatAppearance){
						m_normalState |= ButtonState.Flat;
						m_pushedState |= ButtonState.Flat;
						m_hottrackState |= ButtonState.Flat;
					} else {
						m_normalState &= ~ButtonState.Flat;
						m_pushedState &= ~ButtonState.Flat;
						m_hottrackState &= ~ButtonState.Flat;
					}
					UpdateXPVisibility();
					RequestRedraw();
				}
			}
		}
		
		/// <summary>
		/// XP theming is used only if the appearance is XP, an owner chart with a theme helper
		/// exists and themes are enabled. Otherwise drawing falls back to ControlPaint.
		/// </summary>
		private void UpdateXPVisibility(){
			if (m_appearance == ScrollBarAppearanceEnum.XP &&
				m_chart != null && m_chart.XpThemeHelper != null && ThemeScrollBarPainter.ThemesEnabled){
					m_xpVisible = true;
			} else {
				m_xpVisible = false;
			}
		}

		/// <summary>
		/// Gets or sets a value that represents the current relative position of the scroll box on the scroll bar.
		/// </summary>
		[
		XmlAttribute(),
		DefaultValue(0.0),
		LocalizedDescription("Gets or sets a value that represents the current relative position of the scroll box on the scroll bar.")
		]
		public double Value {
			// The change check compares the unclamped input. For example, setting 1.5 when Value
			// is already 1 stores 1 again and still calls ApplyRange.
			get { return m_value; }
			set { 
				if (value != m_value){
					m_value = value; 
					if (m_value < 0.0) {
						m_value = 0;
					} else if (m_value > 1.0) {
						m_value = 1.0;
					}
					ApplyRange();
				}
			}
		}

		/// <summary>
		/// Gets or sets the scale of the scroll bar.
		/// </summary>
		[
		LocalizedDescription("Gets or sets the scale of the scroll bar."),
		XmlAttribute(),
		DefaultValue(1.0)
		]
		public double Scale {
			// Values above 1 become 1, and zero or negative values become 0.001, so the (1-Scale)
			// and range arithmetic always gets a positive window.
			get { return m_scale; }
			set { 
				if (m_scale != value){
					m_scale = value; 
					if (m_scale > 1.0) {
						m_scale = 1;
					}
					if (m_scale <= 0.0) {
						m_scale = 0.001;
					}
					ApplyRange();
				}
			}
		}

		/// <summary>
		/// Gets or sets the step of the scroll bar position changing.
		/// </summary>
		[
		DefaultValue(0.1),
		LocalizedDescription("Gets or sets the step of the scroll bar position changing."),
		XmlAttribute()
		]
		public double Step {
			get { return m_step; }
			set { 
				if (m_step != value){
					m_step = value; 
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the scroll bar position.
		/// </summary>
		[
		XmlAttribute(),
		DefaultValue(0.0),
		LocalizedDescription("Gets or sets the minimum value of the scroll bar position.")
		]
		public double Min {
			// If the new Min reaches or passes Max, Max is moved so the old width is kept. For
			// example, with Min 0 and Max 10, setting Min to 15 gives Max 25.
			get { return m_min; }
			set { 
				if (m_min != value){
					if (value >= m_max){
						m_max = value + (m_max - m_min);
					}
					m_min = value; 
					ApplyRange();
				}
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of the scroll bar position.
		/// </summary>
		[
		XmlAttribute(),
		DefaultValue(0.0),
		LocalizedDescription("Gets or sets the maximum value of the scroll bar position.")
		]
		public double Max {
			// Mirrors Min. With Min 0 and Max 10, setting Max to -5 moves Min to -15, keeping the
			// width of 10.
			get { return m_max; }
			set { 
				if (m_max != value){
					if (value <= m_min){
						m_min = value - (m_max - m_min);
					}
					m_max = value; 
					ApplyRange();
				}
			}
		}

		/// <summary>
		/// Gets or sets the custom context menu that will be shown when user clicks on scale button.
		/// </summary>
		[ 
		LocalizedDescription("Gets or sets the custom context menu that will be shown when user clicks on scale button."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public ContextMenu ScaleMenu {
			// When set, this menu is shown as is, and the generated menu from ScaleMenuItems is
			// not used.
			get { return m_scaleMenu; }
			set { 
				m_scaleMenu = value; 
			}
		}

		/// <summary>
		/// Gets the collection of scale menu items.
		/// </summary>
		[
		LocalizedDescription("Gets the collection of scale menu items."),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Content),
		C1.Win.C1ChartBase.CollectionElementType(typeof(ScaleMenuItem))
		]
		public ScaleMenuItemCollection ScaleMenuItems {
			// Created on first access. The four default items are added only if an axis is bound
			// at that moment.
			get {
				if (m_scaleMenuItems == null) {
					m_scaleMenuItems = new ScaleMenuItemCollection();
					if (m_bindable != null) {
						m_scaleMenuItems.AddDefaultItems();
					}
				}
				return m_scaleMenuItems;
			}
		}

		/// <exclude/>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public bool ShouldSerializeScaleMenuItems(){
			// The items are serialized only if they have been created and differ from the four
			// defaults.
			return m_scaleMenuItems != null && !m_scaleMenuItems.IsDefaultScaleMenu;
		}

		/// <summary>
		/// Gets or sets the alignment of scroll bar relative to the plot area.
		/// </summary>
		[
		DefaultValue(StringAlignment.Center),
		LocalizedDescription("Gets or sets the alignment of scroll bar relative to the plot area."),
		XmlAttribute()
		]
		public StringAlignment Alignment {
			get {
				return m_alignment;
			}
			set {
				if (m_alignment != value){
					m_alignment = value ;
					RequestRedraw();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the scroll bar visibility.
		/// </summary>
		[
		LocalizedDescription("Gets or sets the scroll bar visibility."),
		DefaultValue(false),
		XmlAttribute()
		]
		public bool Visible {
			// Showing the bar hooks the chart's mouse and key events, and hiding it unhooks them.
			get {
				return m_visible;
			}
			set {
				if (m_visible != value){
					m_visible = value;
					UpdateHandlers();
					RequestRedraw();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the keys that scroll bar responds to.
		/// </summary>
		[
		LocalizedDescription("Gets or sets the keys that scroll bar responds to."),
		XmlAttribute(),
		DefaultValue(ScrollKeyFlags.None)
		]
		public ScrollKeyFlags ScrollKeys {
			get {
				return m_scrollKeys ;
			}
			set {
				if (m_scrollKeys != value){
					m_scrollKeys = value ;
				}
			}
		}

		/// <summary>
		/// With an axis bound, the bar also needs a linear, Cartesian axis; logarithmic or
		/// non-Cartesian axes switch it off even when Visible is true.
		/// </summary>
		internal bool IsActive {
			get {
				if (m_bindable != null){
					return m_visible && !m_bindable.IsLogarithmic && m_bindable.IsCartesian;
				} 
				return m_visible;
			}
		}
		/// <summary>
		/// Example: with Min 0, Max 100, Scale 0.2 and Value 0.5, min = 0 + 100*0.5*0.8 = 40 and
		/// max = 40 + 100*0.2 = 60. At Value 1, max is set to m_max exactly, so the window ends on
		/// the true maximum without rounding error. Nothing happens while the bar is inactive or
		/// has no axis.
		/// </summary>
		internal void ApplyRange(){
			if (m_bindable != null && IsActive){
				if (m_min == m_max){
					m_min = m_bindable.Minimum;
					m_max = m_bindable.Maximum;
				}
				double min = m_min + (m_max - m_min)*(m_value)*(1.0 - m_scale);
				double max = m_value == 1.0 ? m_max : min + (m_max - m_min) * m_scale;
				m_bindable.SetRange(min, max);
			}
		}
		/// <summary>
		/// Reads the new range for this axis kind from the transform and clips it to Min..Max. It
		/// then derives Scale and Value; for example, with Min 0, Max 100 and 40..60, Scale is 0.2
		/// and Value = 40/(100*0.8) = 0.5. At Scale 1, Value is left alone to avoid dividing by
		/// zero. Both setters call ApplyRange, which writes the clipped range back to the axis.
		/// </summary>
		internal void UpdateFromTransform(TransformEventArgs e){
			if (m_bindable == null || m_min == m_max){
				return;
			}
			double min = 0;
			double max = 0;
			if (m_bindable.IsXAxis){
				min = e.MinX;
				max = e.MaxX;
			} else if (m_bindable.IsYAxis){
				min = e.MinY;
				max = e.MaxY;
			} else if (m_bindable.IsY2Axis){
				min = e.MinY2;
				max = e.MaxY2;
			}
			if (min < Min) {
				min = Min;
			}
			if (max > Max){
				max = Max;
			}
			double range = Max - Min;
			Scale = (max - min)/range;
			if (Scale < 1) {
				Value = (min - Min)/(range*(1 - Scale));
			}
		}
		
		/// <exclude/>
		protected void UpdateHandlers(){
			// Handlers are never attached for web rendering or in design mode. Removal works with
			// new delegates because delegates for the same method and target compare equal.
			if (m_chart != null && !m_chart.m_isWeb && !m_chart.IsDesignMode){
				if (m_visible){
					m_chart.MouseDown += new MouseEventHandler(OnChartMouseDown);
					m_chart.MouseUp += new MouseEventHandler(OnChartMouseUp);
					m_chart.MouseMove += new MouseEventHandler(OnChartMouseMove);
					m_chart.Click += new EventHandler(OnChartMouseClick);
					m_chart.KeyDown += new KeyEventHandler(OnKeyDown);
				} else {
					m_chart.MouseDown -= new MouseEventHandler(OnChartMouseDown);
					m_chart.MouseUp -= new MouseEventHandler(OnChartMouseUp);
					m_chart.MouseMove -= new MouseEventHandler(OnChartMouseMove);
					m_chart.Click -= new EventHandler(OnChartMouseClick);
					m_chart.KeyDown -= new KeyEventHandler(OnKeyDown);
				}
			}
		}
		
		/// <summary>
		/// Marks the chart dirty before invalidating so the next paint rebuilds the chart, not just
		/// the bar.
		/// </summary>
		internal void RequestRedraw(){
			if (m_chart != null){
				m_chart.IsDirty = true;
				m_chart.Invalidate();
			}
		}
		/// <summary>
		/// The local menu is cleared and rebuilt on every access, so edits to ScaleMenuItems appear
		/// the next time it opens. An item is disabled only when both its Scale and its Value are
		/// out of range, since clicking it could change nothing.
		/// </summary>
		private ContextMenu ContextMenu{
			get{
				if (m_scaleMenu != null) {
					return m_scaleMenu;
				}
				if (m_scaleMenuLocal == null) {
					m_scaleMenuLocal = new ContextMenu ();
				}
				m_scaleMenuLocal.MenuItems.Clear();
				foreach (ScaleMenuItem smi in ScaleMenuItems) {
					MenuItem mi = m_scaleMenuLocal.MenuItems.Add(smi.Text, new EventHandler(OnScaleMenuItemClick));
					if (smi.Scale <= 0 || smi.Scale > 1) {
						if (smi.Value < 0.0 || smi.Value > 1.0) {
							mi.Enabled = false;
						}
					}
				}
				return m_scaleMenuLocal;
			}
		}
		/// <summary>
		/// The clicked item's position in the local menu is used as an index into ScaleMenuItems;
		/// this works because the menu is built in the same order. Scale and Value are applied
		/// separately, each only if it is in range. The default items have Value -1, so they change
		/// only the zoom.
		/// </summary>
		private void OnScaleMenuItemClick(object sender, EventArgs e){
			MenuItem mi = sender as MenuItem;
			if (mi != null){
				int index = m_scaleMenuLocal.MenuItems.IndexOf(mi);
				if (index >= 0 && index < m_scaleMenuItems.Count){
					if (m_scaleMenuItems[index].Scale > 0 && m_scaleMenuItems[index].Scale <= 1.0) {
						Scale = m_scaleMenuItems[index].Scale;
					}
					if (m_scaleMenuItems[index].Value >= 0.0 && m_scaleMenuItems[index].Value <= 1.0) {
						Value = m_scaleMenuItems[index].Value;
					}
				}
			}
		}

		/// <summary>
		/// These four wrappers only pick which part DrawDefScrollButton paints.
		/// </summary>
		private void DrawLessButton(Graphics graphics, ChartOptionEnum s, MouseButtons button){
			DrawDefScrollButton(graphics, ScrollPart.FirstScrollButton, s, button);
		}
		private void DrawGreaterButton(Graphics graphics, ChartOptionEnum s, MouseButtons button){
			DrawDefScrollButton(graphics, ScrollPart.SecondScrollButton, s, button);
		}
		private void DrawScaleButton(Graphics graphics, ChartOptionEnum s, MouseButtons button){
			DrawDefScrollButton(graphics, ScrollPart.ScaleButton, s, button);
		}
		private void DrawScrollBox(Graphics graphics, ChartOptionEnum s, MouseButtons button){
			DrawDefScrollButton(graphics, ScrollPart.Thumb, s, button);
		}
		/// <summary>
		/// Picks the rectangle and arrow for the part and returns early when the rectangle is
		/// Empty, as for a disabled button or an unplaced box. Vertically, the less button sits at
		/// the bottom with a down arrow and the greater button has an up arrow. The scale button's
		/// arrow points right when vertical and down when horizontal.
		/// </summary>
		private void DrawDefScrollButton(Graphics graphics, ScrollPart state, ChartOptionEnum mouseState, MouseButtons button){
			Rectangle prect = Rectangle.Empty;
			ScrollButton buttonType = ScrollButton.Down;
			switch(state){
			case ScrollPart.FirstScrollButton:
				prect = lessButtonRect;
				buttonType = isVertical ? ScrollButton.Down : ScrollButton.Left;
				break;
			case ScrollPart.SecondScrollButton:
				prect = greaterButtonRect;
				buttonType = isVertical ? ScrollButton.Up : ScrollButton.Right;
				break;
			case ScrollPart.ScaleButton:
				prect = scaleButtonRect;
				buttonType = isVertical ? ScrollButton.Right : ScrollButton.Down;
				break;
			case ScrollPart.Thumb:
				prect = scrollBoxRect;
				break;
			}
			if (prect.IsEmpty){
				return;
			}

			ButtonState state1 = m_normalState;
			
			// The enums are compared by number, so this matches when the hit-tested part has the
			// same value as the part being drawn. Hover looks are used only in Flat appearance
			// (always for the thumb), and pressed looks whenever the left button is down.
			if ((int)mouseState == (int)state){
				if ((button == MouseButtons.None || state == ScrollPart.Thumb) && IsFlatAppearance){
					state1 = m_hottrackState;
				} else if (button == MouseButtons.Left){
					state1 = m_pushedState;
				}
			}
			// Under XP theming, hovering with no button always gives the hot look. Normal, hot and
			// pressed map to theme variants 1, 2 and 3. The thumb is drawn as a track box with the
			// thumb box on top.
			if (m_xpVisible){
				if ((int)mouseState == (int)state && button == MouseButtons.None){
					state1 = m_hottrackState;
				}
				ThemePart el = ThemePart.Variant1;
				if (state1 == m_pushedState){
					el = ThemePart.Variant3;
				} else if (state1 == m_hottrackState){
					el = ThemePart.Variant2;
				}
				if (state == ScrollPart.Thumb){
					m_chart.XpThemeHelper.DrawTrackBox(graphics, prect, isVertical ? Orientation.Vertical : Orientation.Horizontal, el);
					m_chart.XpThemeHelper.DrawThumbBox(graphics, prect, isVertical ? Orientation.Vertical : Orientation.Horizontal, el);
					return;
				} 
				
				switch(buttonType){
				case ScrollButton.Down:
					m_chart.XpThemeHelper.DrawArrowButton(graphics, prect, Orientation.Vertical, el, true);
					break;
				case ScrollButton.Up:
					m_chart.XpThemeHelper.DrawArrowButton(graphics, prect, Orientation.Vertical, el, false);
					break;
				case ScrollButton.Left:
					m_chart.XpThemeHelper.DrawArrowButton(graphics, prect, Orientation.Horizontal, el, false);
					break;
				case ScrollButton.Right:
					m_chart.XpThemeHelper.DrawArrowButton(graphics, prect, Orientation.Horizontal, el, true);
					break;
				}
				
			} else {
				// Without themes, a flat thumb is drawn as a button in the current state, and a
				// normal one as a raised 3-D box on the control colour.
				if (state == ScrollPart.Thumb){
					if (IsFlatAppearance){
						
						ControlPaint.DrawButton(graphics, scrollBoxRect, state1);
						
					} else {
						graphics.FillRectangle(SystemBrushes.Control, scrollBoxRect);
						ControlPaint.DrawBorder3D(graphics, scrollBoxRect, Border3DStyle.Raised);
					}
				} else {
					ControlPaint.DrawScrollButton( graphics, prect, buttonType, state1);
				}
			}
		}
	    /// <summary>
	    /// True if any bit of the given flags is set, so a combined flag passes when either of its
	    /// parts is enabled.
	    /// </summary>
	    private bool IsButtonEnabled(AxisScrollBarButtonFlags button){
			return ((m_buttons & button) > 0);
		}
		/// <summary>
		/// Stores the bounds for later Size changes. Vertically: scale button at the top, greater
		/// button below it, less button at the bottom, track between. Horizontally: scale button at
		/// the left, less button next to it, greater button at the right end. Example: with X=0,
		/// width 300, size 15 and all buttons on, the track is X=30 with width 300-45 = 255.
		/// </summary>
		internal void LayoutParts(Rectangle r){
			m_boundsRect = r;
			
			if (IsButtonEnabled(AxisScrollBarButtonFlags.ScaleButton)){
				scaleButtonRect.Width = m_size;
				scaleButtonRect.Height = m_size;				
			} else {
				scaleButtonRect = Rectangle.Empty;
			}
			if (IsButtonEnabled(AxisScrollBarButtonFlags.ScrollButtons)){
				greaterButtonRect.Width = m_size;
				greaterButtonRect.Height = m_size;
				lessButtonRect.Width = m_size;
				lessButtonRect.Height = m_size;
			} else {
				lessButtonRect = Rectangle.Empty;
				greaterButtonRect = Rectangle.Empty;
			}
			if (isVertical){
				if (IsButtonEnabled(AxisScrollBarButtonFlags.ScaleButton)){
					scaleButtonRect.X = r.Left;
					scaleButtonRect.Y = r.Top;
				}
				if (IsButtonEnabled(AxisScrollBarButtonFlags.ScrollButtons)){
					lessButtonRect.X = r.Left;
					lessButtonRect.Y = r.Bottom - m_size;
					greaterButtonRect.X = r.Left;
					if(IsButtonEnabled(AxisScrollBarButtonFlags.ScaleButton)){
						greaterButtonRect.Y = scaleButtonRect.Bottom;
					} else {
						greaterButtonRect.Y = r.Top;
					}
				}
				scaleAreaRect.X = r.X;
				scaleAreaRect.Width = m_size;
				scaleAreaRect.Y = r.Y + lessButtonRect.Height + scaleButtonRect.Height;
				scaleAreaRect.Height = r.Height - (scaleButtonRect.Height + lessButtonRect.Height + greaterButtonRect.Height);
			} else {
				if (IsButtonEnabled(AxisScrollBarButtonFlags.ScaleButton)){
					scaleButtonRect.X = r.Left;
					scaleButtonRect.Y = r.Top;
				}
				if (IsButtonEnabled(m_buttons & AxisScrollBarButtonFlags.ScrollButtons)){
					if (IsButtonEnabled(AxisScrollBarButtonFlags.ScaleButton)){
						lessButtonRect.X = scaleButtonRect.Right;
					} else {
						lessButtonRect.X = r.Left;
					}
					
					lessButtonRect.Y = r.Top;
					greaterButtonRect.X = r.Right - m_size;
					greaterButtonRect.Y = r.Top ;
				}
				scaleAreaRect.X = r.X + lessButtonRect.Width + scaleButtonRect.Width;
				scaleAreaRect.Width = r.Width - (scaleButtonRect.Width + lessButtonRect.Width + greaterButtonRect.Width);
				scaleAreaRect.Y = r.Y;
				scaleAreaRect.Height = m_size;
			}
		}
		/// <summary>
		/// Needs the owner chart and a bound axis. Skips bounds one pixel or less thick. Reads the
		/// live mouse position and buttons so hover and pressed looks match the pointer, unless
		/// rendering for the web. The buttons are drawn before the scroll box is recomputed and
		/// drawn on top.
		/// </summary>
		internal void PaintBar(Graphics dc){
			if (m_boundsRect.Width <= 1 || m_boundsRect.Height <= 1){
				return;
			}
			MouseButtons mouseButtons = MouseButtons.None;
			ChartOptionEnum mouseState = ChartOptionEnum.none;
			if (!m_chart.m_isWeb){
				Point ptMouse = Control.MousePosition;
				ptMouse = m_chart.PointToClient(ptMouse);
				mouseButtons = Control.MouseButtons;
				mouseState = HitTest(ptMouse.X, ptMouse.Y);
			}

			UpdateXPVisibility();

			if (m_xpVisible){
				m_chart.XpThemeHelper.DrawHalfArrow( dc, scaleAreaRect, isVertical ? Orientation.Vertical : Orientation.Horizontal, ThemePart.Variant1, true);
			} else if (IsFlatAppearance){
				dc.FillRectangle(SystemBrushes.ControlDark, scaleAreaRect);
			} else {
				dc.FillRectangle(SystemBrushes.ScrollBar, scaleAreaRect);
				ControlPaint.DrawBorder(dc, scaleAreaRect, SystemColors.ControlDark, ButtonBorderStyle.Solid);
			}
			
			DrawScaleButton(dc, mouseState, mouseButtons);
			DrawLessButton(dc, mouseState, mouseButtons);
			DrawGreaterButton(dc, mouseState, mouseButtons);
			// Box length is Scale times the track length, and its offset is (1-Scale)*Value times
			// the track length. Example: track 255 and Scale 0.2 give width 51; Value 0.5 gives an
			// offset of round(0.4*255) = 102. Unreversed horizontal bars measure the offset from
			// the left, and vertical ones from the bottom. Reversed bars measure from the opposite
			// end.
			if (isVertical){
				scrollBoxRect.X = scaleAreaRect.X;
				scrollBoxRect.Width = scaleAreaRect.Width;
				scrollBoxRect.Height = (int) Math.Round(m_scale * scaleAreaRect.Height);
				if(m_bindable.Reversed2){
					scrollBoxRect.Y = scaleAreaRect.Top + (int)Math.Round((1.0 - m_scale)*m_value*scaleAreaRect.Height);
				} else {
					scrollBoxRect.Y = scaleAreaRect.Bottom - scrollBoxRect.Height - (int)Math.Round((1.0 - m_scale)*m_value*scaleAreaRect.Height);
				}
			} else {
				scrollBoxRect.Width = (int) Math.Round(m_scale * scaleAreaRect.Width);
				if(m_bindable.Reversed2){
					scrollBoxRect.X = scaleAreaRect.Right - (int)Math.Round((1.0 - m_scale)*m_value*scaleAreaRect.Width) - scrollBoxRect.Width;
				} else {
					scrollBoxRect.X = scaleAreaRect.X + (int)Math.Round((1.0 - m_scale)*m_value*scaleAreaRect.Width);
				}
				scrollBoxRect.Y = scaleAreaRect.Y;
				scrollBoxRect.Height = scaleAreaRect.Height;
			}
			DrawScrollBox(dc, mouseState, mouseButtons);
		}
		/// <summary>
		/// Order matters: the buttons and the box are tested before the track, so a point on the
		/// box never counts as a page area. The rest of the track is split at the box: left of it
		/// is pageless horizontally, and above its bottom is pageless vertically.
		/// </summary>
		internal ChartOptionEnum HitTest(int x, int y){
			if (lessButtonRect.Contains(x, y)){
				return ChartOptionEnum.less;
			} else if (greaterButtonRect.Contains(x, y)){
				return ChartOptionEnum.greater;
			} else if (scrollBoxRect.Contains(x, y)){
				return ChartOptionEnum.scrollbox;
			} else if (scaleButtonRect.Contains(x,y)){
				return ChartOptionEnum.scale;
			} else if (scaleAreaRect.Contains(x,y)){
				if (isVertical){
					if (y < scrollBoxRect.Bottom){
						return ChartOptionEnum.pageless;
					} else {
						return ChartOptionEnum.pagegreater;
					}
				} else {
					if (x < scrollBoxRect.Left){
						return ChartOptionEnum.pageless;
					} else {
						return ChartOptionEnum.pagegreater;
					}
				}
			}
			return ChartOptionEnum.none;
		}
		/// <summary>
		/// With no button down, in Flat or XP appearance only, a change of hovered part redraws the
		/// new part hot and the old part normal. Only results up to scrollbox become a ScrollPart;
		/// anything else counts as None. During a drag, pixel movement is turned into a change in
		/// Value.
		/// </summary>
		private void CheckForMouseStateChange(MouseEventArgs e){
			if (e.Button == MouseButtons.None){
				if (IsFlatAppearance || m_xpVisible){
					ChartOptionEnum newState = HitTest(e.X, e.Y);
					ScrollPart res = ScrollPart.None;
					if (newState <= ChartOptionEnum.scrollbox){
						res = (ScrollPart)newState;
					}
					if (res != m_mouseState){
						Graphics gr = m_chart.CreateGraphics();
						DrawDefScrollButton(gr,res, newState, e.Button);
						DrawDefScrollButton(gr,m_mouseState, newState, e.Button);
						gr.Dispose();
						m_mouseState = res;
					}
				}
			} else {
				if (!scrollOffset.IsEmpty){
					if (e.Button == MouseButtons.Left){
						// Pixels are divided by the track length and then by (1-Scale) to get
						// Value units. Example: track 255, Scale 0.2, a 51 px drag gives 0.2/0.8 =
						// 0.25. Vertically, moving up is positive. The anchor is updated only when
						// there was movement.
						double delta = isVertical ? ((double)scrollOffset.Y - (double)e.Y)/scaleAreaRect.Height : ((double)e.X - (double)scrollOffset.X)/scaleAreaRect.Width;
						if (delta != 0){
							delta = delta * 1.0/(1.0 - m_scale);
							Value += m_bindable.Reversed2 ? -delta : delta;
							scrollOffset.X = e.X;
							scrollOffset.Y = e.Y;
						}
					}
				}
			}
		}
		/// <summary>
		/// Handles a mouse button going down (up == false) or up on the chart: a press on a button
		/// or on the page area scrolls and starts the repeat timer, a press on the scroll box starts dragging it.
		/// </summary>
		internal void OnChartMouse(MouseEventArgs e, bool up){
			// Mouse up stops repeating, ends any drag and clears the pressed part; a redraw is
			// requested only if a part had been pressed, to remove its pressed look.
			if (up){
				if (repeatTimer != null){
					repeatTimer.Stop();
				}
				scrollOffset = Point.Empty;
				if (m_state != ChartOptionEnum.none){
					m_state = ChartOptionEnum.none;
					RequestRedraw();
				}
				return;
			}
			if (e.Button != MouseButtons.Left){
				return;
			}
			// Remembered so OnScrollTimerTick repeats only while the pointer stays over this part.
			m_state = HitTest(e.X, e.Y);
			if (m_state == ChartOptionEnum.scrollbox){
				scrollOffset = new Point(e.X, e.Y);
			} else if (ChangeState(m_state)){
				RepeatTimer.Start();
			}
			if (m_state != ChartOptionEnum.none){
				RequestRedraw();
			}
		}
		/// <summary>
		/// Mouse down, up and move are ignored while the bar is inactive.
		/// </summary>
		private void OnChartMouseDown(object sender, MouseEventArgs e){
			if (!IsActive){
				return;
			}
			OnChartMouse(e, false);
		}
		private void OnChartMouseUp(object sender, MouseEventArgs e){
			if (!IsActive){
				return;
			}
			OnChartMouse(e, true);
		}
		private void OnChartMouseMove(object sender, MouseEventArgs e){
			if (!IsActive){
				return;
			}
			CheckForMouseStateChange(e);
		}
		/// <summary>
		/// A click on the scale button opens the menu at the button's bottom-left corner when
		/// horizontal or its top-right corner when vertical.
		/// </summary>
		private void OnChartMouseClick(object sender, EventArgs e){
			Point ptMouse = Control.MousePosition;
			ptMouse = m_chart.PointToClient(ptMouse);
			ChartOptionEnum mouseState = HitTest(ptMouse.X, ptMouse.Y);
			if (mouseState == ChartOptionEnum.scale){
				ContextMenu cm = ContextMenu;
				if (cm != null) {
					ptMouse = new Point(isVertical ? scaleButtonRect.Right: scaleButtonRect.Left, isVertical ? scaleButtonRect.Top : scaleButtonRect.Bottom);
					cm.Show(m_chart, ptMouse);
				}
			}
		}
		/// <summary>
		/// Runs only when the Arrows bit of ScrollKeys is set. Up and Right add Step and Down and
		/// Left subtract it, each only for the matching orientation. Reversed2 flips the sign, and
		/// only handled keys are marked Handled.
		/// </summary>
		private void OnKeyDown(object sender, KeyEventArgs e){
			if ((m_scrollKeys & ScrollKeyFlags.Arrows) > 0){
				switch(e.KeyCode){
				case Keys.Up:
					if(isVertical){
						Value += m_bindable.Reversed2 ? -m_step : m_step;
						e.Handled = true;
					}
					break;
				case Keys.Down:
					if(isVertical){
						Value -= m_bindable.Reversed2 ? -m_step : m_step;
						e.Handled = true;
					}
					break;
				case Keys.Left:
					if(!isVertical){
						Value -= m_bindable.Reversed2 ? -m_step : m_step;
						e.Handled = true;
					}
					break;
				case Keys.Right:
					if(!isVertical){
						Value += m_bindable.Reversed2 ? -m_step : m_step;
						e.Handled = true;
					}
					break;
				}
			}
		}
			
		/// <exclude/>
		public class ScaleMenuItem {
			/// <summary>
			/// Scale 0 and Value -1 are out of range, so an item left at the defaults changes
			/// neither value when clicked.
			/// </summary>
			double m_scale = 0;
			double m_value= -1;
			string m_str = String.Empty;
			/// <exclude/>
			public ScaleMenuItem(){
			}
			/// <exclude/>
			public ScaleMenuItem(double scale, string text){
				m_scale = scale;
				m_str = text;
			}
			/// <summary>
			/// Gets or sets the scale that corresponds to the menu item.
			/// </summary>
			[ 
			LocalizedDescription("Gets or sets the scale that corresponds to the menu item."),
			XmlAttribute(),
			DefaultValue(0)
			]
			public double Scale {
				get { return m_scale ; }
				set { m_scale = value; }
			}
			/// <summary>
			/// Gets or sets the text of menu item.
			/// </summary>
			[ 
			LocalizedDescription("Gets or sets the text of menu item."),
			XmlAttribute(),
			DefaultValue("")
			]
			public string Text {
				get { return m_str ; }
				set { m_str = value; }
			}
			/// <summary>
			/// Gets or sets the value that corresponds to the menu item.
			/// </summary>
			[ 
			LocalizedDescription("Gets or sets the value that corresponds to the menu item."),
			XmlAttribute(),
			DefaultValue(-1.0)
			]
			public double Value {
				get { return m_value ; }
				set { m_value = value; }
			}
			/// <exclude/>
			public override string ToString(){
				// Falls back to a fixed label when the text is null or empty.
				if (m_str != null && m_str.Length > 0){
					return m_str;
				} else {
					return "ScaleMenuItem";
				}
			}
		}
		/// <exclude/>
		public class ScaleMenuItemCollection: System.Collections.CollectionBase{
			/// <exclude/>
			public ScaleMenuItemCollection(){}
			/// <exclude/>
			public ScaleMenuItem this[int i]{
				get{
					return ((ScaleMenuItem)this.List[i]);
				}
			}

			/// <exclude/> 
			public int Add(double scale, string text){
				return this.List.Add(new ScaleMenuItem(scale, text));
			}
			/// <exclude/> 
			public int Add(ScaleMenuItem smi){
				return this.List.Add(smi);
			}

			/// <exclude/> 
			public void Insert(int index, ScaleMenuItem smi){
				this.List.Insert(index, smi);
			}

			/// <exclude/> 
			public void Remove(ScaleMenuItem smi){
				this.List.Remove(smi);
			}

			/// <exclude/> 
			public bool Contains(ScaleMenuItem smi){
				return this.List.Contains(smi);
			}
			
			/// <exclude/> 
			public void CopyTo(ScaleMenuItem[] array, int index){
				((ICollection)this.List).CopyTo(array, index);
			}
			
			/// <exclude/> 
			public int IndexOf(ScaleMenuItem smi){
				return this.List.IndexOf(smi);
			}
			/// <summary>
			/// True only for exactly the four items that AddDefaultItems creates, in the same order
			/// with the same scale, text and Value -1. Any edit makes the items serializable.
			/// </summary>
			internal bool IsDefaultScaleMenu {
				get{ 
					if (this.Count != 4){
						return false;
					}
					if (this[0].Scale != 1.0 || this[0].Value != -1 || this[0].Text != "1:1") {
						return false;
					}
					if (this[1].Scale != 0.5 || this[1].Value != -1 || this[1].Text != "1:2") {
						return false;
					}
					if (this[2].Scale != 0.2 || this[2].Value != -1 || this[2].Text != "1:5") {
						return false;
					}
					if (this[3].Scale != 0.1 || this[3].Value != -1 || this[3].Text != "1:10") {
						return false;
					}
					return true;
				}
			}
			internal void AddDefaultItems(){
				this.Add(1, "1:1");
				this.Add(0.5, "1:2");
				this.Add(0.2, "1:5");
				this.Add(0.1, "1:10");
			}
		}
		
		/// <exclude/>
		internal bool IsDefaultState(){
			// Checks every stored setting against the values ResetToDefaults assigns. The custom
			// ScaleMenu is not part of this check.
			if (m_visible)
				return false;
			if (m_alignment != StringAlignment.Center)
				return false;
			if (m_buttons != AxisScrollBarButtonFlags.ScaleAndScrollButtons)
				return false;
			if (m_value != 0)
				return false;
			if (m_scrollKeys != ScrollKeyFlags.None)
				return false;
			if (m_max != 0)
				return false;
			if (m_min != 0)
				return false;
			if (m_scale != 1)
				return false;
			if (m_step != 0.1)
				return false;
			if (m_size != 15)
				return false;
			if (m_appearance != ScrollBarAppearanceEnum.Normal)
				return false;
			if (ShouldSerializeScaleMenuItems())
				return false;
			return true;
		}
		/// <exclude/>
		internal void ResetToDefaults(){
			// Fields are assigned directly, bypassing the setters, so no range is applied, no
			// handlers change and no redraw is requested. The scale items are dropped and rebuilt
			// on next access.
			this.m_visible = false;
			this.m_alignment = StringAlignment.Center;
			this.m_buttons = AxisScrollBarButtonFlags.ScaleAndScrollButtons;
			this.m_value = 0;
			this.m_scrollKeys = ScrollKeyFlags.None ;
			this.m_max = 0;
			this.m_min = 0;
			this.m_scale = 1;
			this.m_step = 0.1;
			this.m_size = 15;
			this.m_appearance = ScrollBarAppearanceEnum.Normal;
			this.m_scaleMenuItems = null;
		}

		/// <summary>
		/// Cast to and from ChartOptionEnum by number in DrawDefScrollButton and
		/// CheckForMouseStateChange, so these numbers must stay in step with that enum.
		/// </summary>
		private enum ScrollPart {
			None = 0,
			SecondScrollButton = 1,
			FirstScrollButton = 2,
			ScaleButton = 3,
			Thumb = 4,
		}
	}
}
