/*
 * Wraps a C1.Util.Styles.Style held in _ns and exposes its attributes as typed, designer-visible
 * properties, while rendering and measuring calls are passed straight to that style. Changes to
 * the wrapped style are relayed as this wrapper's own StyleChanged event, carrying
 * baseChartStyleEventArgs. Internal methods let an owner swap the wrapped style, resolve a style
 * by name in another StyleContext, create child styles in the same context, and move overridden
 * attributes into a "<name>.default" parent style through setAsDefaultStyle. Two UITypeEditor
 * classes paint property-grid swatches for the gradient and hatch settings, using the BackColor
 * and BackColor2 values of the edited instance.
 */
namespace C1.Win.C1ChartBase
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using System.Reflection;
	using C1.Util.Styles;
	using C1.Util.Localization;
	using C1.Util;

	#region ** Class baseChartStyle			
	/// <summary>
	/// Most attributes come as a triple: the property reads or writes one StyleAttributesEnum entry
	/// on _ns, HasX asks _ns whether it has that attribute, and ClearX removes it.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class baseChartStyle
	{
        #region ** fields
        /// <summary>
        /// Appended to the wrapped style's name to form the name of the user default style, so a
        /// style named "Axis" pairs with "Axis.default".
        /// </summary>
        private const string defStyleExtension = ".default";
        /// <summary>
        /// Border wrapper, built with a back-reference to this object so it can work against the
        /// same wrapped style.
        /// </summary>
        baseChartBorder _cb;        
        /// <summary>
        /// Every property read and write goes through this style; ReplaceStyle can swap it for
        /// another one at run time.
        /// </summary>
        private Style _ns; 
        baseChartStyleEventHandler _event_styleChanged;
        /// <summary>
        /// The "&lt;name&gt;.default" style registered by setAsDefaultStyle or adopted by
        /// ReplaceStyle; it stays null until one of them sets it.
        /// </summary>
        private Style _regUserDefaultStyle = null;
        #endregion
        #region ** ctor
        /// <summary>
        /// The style must be non-null because it is dereferenced at once; the border is built with
        /// its one-argument constructor.
        /// </summary>
        public baseChartStyle(Style s)
		{
            _ns = s;
            _cb = new baseChartBorder(this);
            
            // setup event handling
            _ns.StyleChanged += new StyleEventHandler(OnC1StyleChanged);
		}
        /// <summary>
        /// Same as the constructor above, except that borderInherits is passed on to the border.
        /// </summary>
        public baseChartStyle(Style s, bool borderInherits)
        {
            _ns = s;
            _cb = new baseChartBorder(this, borderInherits);

            // setup event handling
            _ns.StyleChanged += new StyleEventHandler(OnC1StyleChanged);
        }

        /// <summary>
        /// Both accessors are synchronized on the instance, so concurrent add and remove calls
        /// cannot lose a handler from the multicast delegate.
        /// </summary>
        public event baseChartStyleEventHandler StyleChanged
        {
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            add { _event_styleChanged += value; }
            [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
            remove { _event_styleChanged -= value; }
        }
        /// <summary>
        /// Raises the event only when at least one handler is attached, which avoids a null
        /// delegate call.
        /// </summary>
        protected void OnStyleChanged(baseChartStyleEventArgs e)
        {
            if (_event_styleChanged != null)
                _event_styleChanged(this, e);
        }

        /// <summary>
        /// Adapter for the wrapped style's event: it packs the original args together with this
        /// wrapper, so subscribers receive this object as the sender.
        /// </summary>
        public void OnC1StyleChanged(Object sender, C1.Util.Styles.StyleEventArgs e)
        {
            baseChartStyleEventArgs ne = new baseChartStyleEventArgs(this, e);
            OnStyleChanged(ne);
        }
        #endregion ** events
        #region ** methods
        /// <summary>
        /// Virtual so that derived styles can draw differently; the default delegates to the
        /// wrapped style's Render, while DrawContent uses RenderContent instead.
        /// </summary>
        public virtual void Draw(Graphics g, Rectangle r, string s, Image img)
        {
			_ns.Render(g, r, s, img); 
		}

        public virtual void DrawContent(Graphics g, Rectangle r, string s, Image img)
        {
            _ns.RenderContent(g, r, s, img);
        }

		/// <summary>
		/// Returns the live wrapped style rather than a copy made here, so callers can read or
		/// modify it directly.
		/// </summary>
		public C1.Util.Styles.Style utilStyle()
		{
			return _ns;
		}
        public int GetWidth(Graphics g, int height, string str, Image img)
        {
            return _ns.GetWidth(g, height, str, img);
        }
        public int GetHeight(Graphics g, int width, string str, Image img)
        {
            return _ns.GetHeight(g, width, str, img);
        }
        public System.Drawing.SizeF GetSize(Graphics g, System.Drawing.SizeF sz, string str, Image img)
        {
            return _ns.GetSize(g, sz, str, img);
        }
        /// <summary>
        /// Integer overload: the size is converted to SizeF, measured through the float overload,
        /// and then truncated by the int casts, so a measured width of 12.7 becomes 12.
        /// </summary>
        public System.Drawing.Size GetSize(Graphics g, System.Drawing.Size sz, string str, Image img)
        {
            SizeF szf = new System.Drawing.SizeF((float)sz.Width, (float)sz.Height);
            szf = GetSize(g, szf, str, img);
            return new System.Drawing.Size((int)szf.Width, (int)szf.Height);
        }
        public int GetContentWidth(Graphics g, int height, string str, Image img)
        {
            return  _ns.GetContentWidth(g, height, str, img);
        }
        public int GetContentHeight(Graphics g, int width, string str, Image img)
        {
            return _ns.GetContentHeight(g, width, str, img);
        }
        public System.Drawing.SizeF GetContentSize(Graphics g, System.Drawing.SizeF sz, string str, Image img)
        {
            return  _ns.GetContentSize(g, sz, str, img);
        }
        /// <summary>
        /// Same conversion as the integer GetSize overload, but measuring content only; fractional
        /// results are truncated toward zero.
        /// </summary>
        public System.Drawing.Size GetContentSize(Graphics g, System.Drawing.Size sz, string str, Image img)
        {
            SizeF szf = new System.Drawing.SizeF((float)sz.Width, (float)sz.Height);
            szf = GetContentSize(g, szf, str, img);
            return new System.Drawing.Size((int)szf.Width, (int)szf.Height);
        }
        public Rectangle GetInnermostRect(Rectangle r)
        {
            return _ns.GetInnermostRect(r);
        }
        /// <summary>
        /// True only for Rotate90 or Rotate270; every other RotationEnum value counts as
        /// horizontal.
        /// </summary>
        public bool IsVertical()
		{
			RotationEnum r = (RotationEnum) _ns.GetAttribute(StyleAttributesEnum.Rotation);
			return ((r == RotationEnum.Rotate90) || (r == RotationEnum.Rotate270));
		}
        /// <summary>
        /// Undoes the constructor's subscription and then removes the wrapped style from its
        /// StyleContext. The new delegate matches the one added earlier because delegate equality
        /// compares the target and the method.
        /// </summary>
        internal void DetachStyle()
        {
            _ns.StyleChanged -= new StyleEventHandler(OnC1StyleChanged);
            _ns.GetContext().RemoveStyle(_ns);
        }
        public C1.Util.Styles.AlignHorzEnum GetGeneralAlignment(string str)
        {
            return _ns.GetGeneralAlignment(str);
        }
        #endregion
        #region ** properties 
        [C1.Util.Localization.LocalizedCategory("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets the border object")]
        public baseChartBorder Border { get { return _cb; } }
        internal bool HasBorderAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.Border);
        }
        /// <summary>
        /// The border attribute is removed only while the border is in inheriting mode; otherwise
        /// the call leaves the style unchanged.
        /// </summary>
        internal void ClearBorderAttribute()
        {
            if (_cb.Inherits)
                _ns.RemoveAttribute(StyleAttributesEnum.Border);
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedCategory("Appearance")]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the backcolor")]
        public Color BackColor
        {
            get
            {
                // The getter casts the stored attribute to SolidBrush, which matches the setter,
                // since that always stores a SolidBrush.
                return ((SolidBrush)_ns.GetAttribute(StyleAttributesEnum.BackColor)).Color;
            }
            set
            {
                // An empty color is replaced by SystemColors.Control only when the style name
                // starts with "Control"; for any other style the empty color is stored unchanged.
                if (value.IsEmpty)
                {
                    if (_ns.name.StartsWith("Control"))
                        value = System.Drawing.SystemColors.Control;
                }
                _ns.SetAttribute(StyleAttributesEnum.BackColor, new SolidBrush(value));
            }
        }
        internal bool HasBackColorAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.BackColor);
        }
        internal void ClearBackColorAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.BackColor);
        }

        [C1.Util.Localization.LocalizedCategory("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the forecolor")]
        public Color ForeColor
        {
            get
            {
                return ((SolidBrush)_ns.GetAttribute(StyleAttributesEnum.ForeColor)).Color;
            }
            set
            { 
                // Mirrors the BackColor setter: an empty color becomes SystemColors.ControlText
                // only for styles whose name starts with "Control".
                if (value.IsEmpty)
                {
                    if (_ns.name.StartsWith("Control"))
                        value = System.Drawing.SystemColors.ControlText;
                }

                _ns.SetAttribute(StyleAttributesEnum.ForeColor, new SolidBrush(value));
            }
        }
        internal bool HasForeColorAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.ForeColor);
        }
        internal void ClearForeColorAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.ForeColor);
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedCategory("Appearance")]
        [C1.Util.Localization.LocalizedDescription("Gets the font object")]
        public Font Font
        {
            get
            {
                return (Font)_ns.GetAttribute(StyleAttributesEnum.Font);
            }
            set
            {
                // The font passes through AxisMath.LimitFontSize before it is stored, so the
                // getter can return a different Font from the one that was assigned.
                value = AxisMath.LimitFontSize(value);
                _ns.SetAttribute(StyleAttributesEnum.Font, value);
            }
        }
        internal bool HasFontAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.Font);
        }
        internal void ClearFontAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.Font);
        }
        
        [C1.Util.Localization.LocalizedCategory("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the opaqueness of the background")]
        public bool Opaque
        {
            get
            {
                return (bool)_ns.GetAttribute(StyleAttributesEnum.Opaque);
            }
            set
            {
                _ns.SetAttribute(StyleAttributesEnum.Opaque, value);
            }
        }
        internal bool HasOpaqueAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.Opaque);
        }
        internal void ClearOpaqueAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.Opaque);
        }

        [C1.Util.Localization.LocalizedCategory("Appearance")]
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the text horizontal alignment")]
        public C1.Util.Styles.AlignHorzEnum HorizontalAlignment
        {
            get
            {
                return (AlignHorzEnum)_ns.GetAttribute(StyleAttributesEnum.AlignHorz);
            }
            set
            {
                _ns.SetAttribute(StyleAttributesEnum.AlignHorz, value);
            }
        }
        internal bool HasHorizontalAlignmentAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.AlignHorz);
        }
        internal void ClearHorizontalAlignmentAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.AlignHorz);
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedCategory("Appearance")]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the text vertical alignment")]
        public C1.Util.Styles.AlignVertEnum VerticalAlignment
        {
            get
            {
                return (AlignVertEnum)_ns.GetAttribute(StyleAttributesEnum.AlignVert);
            }
            set
            {
                _ns.SetAttribute(StyleAttributesEnum.AlignVert,
                    value);
            }
        }
        internal bool HasVerticalAlignmentAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.AlignVert);
        }
        internal void ClearVerticalAlignmentAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.AlignVert);
        }

        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the image alignment")]
        [C1.Util.Localization.LocalizedCategory("Appearance")]
        public C1.Util.Styles.AlignImageEnum ImageAlignment
        {
            get
            {
                return (AlignImageEnum)_ns.GetAttribute(StyleAttributesEnum.AlignImage);
            }
            set
            {
                _ns.SetAttribute(StyleAttributesEnum.AlignImage,
                    value);
            }
        }
        internal bool HasImageAlignmentAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.AlignImage);
        }
        internal void ClearImageAlignmentAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.AlignImage);
        }

        [C1.Util.Localization.LocalizedCategory("Appearance")]
        [C1.Util.Localization.LocalizedDescription("Gets or sets the text orientation")]
        [RefreshProperties(RefreshProperties.Repaint)]
        public C1.Util.Styles.RotationEnum Rotation
        {
            get
            {
                return (RotationEnum)_ns.GetAttribute(StyleAttributesEnum.Rotation);
            }
            set
            {
                _ns.SetAttribute(StyleAttributesEnum.Rotation, value);
            }
        }
        internal bool HasRotationAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.Rotation);
        }
        internal void ClearRotationAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.Rotation);
        }
        
        [RefreshProperties(RefreshProperties.Repaint)]
        [C1.Util.Localization.LocalizedDescription("Gets or sets whether text automatically wraps")]
        [C1.Util.Localization.LocalizedCategory("Appearance")]
        public bool Autowrap
        {
            get
            {
                return (bool)_ns.GetAttribute(StyleAttributesEnum.Wrap);
            }
            set
            {
                _ns.SetAttribute(StyleAttributesEnum.Wrap, value);
            }
        }
        internal bool HasAutowrapAttribute()
        {
            return _ns.HasAttribute(StyleAttributesEnum.Wrap);
        }
        internal void ClearAutowrapAttribute()
        {
            _ns.RemoveAttribute(StyleAttributesEnum.Wrap);
        }
        /// <summary>
        /// True when the wrapped style's HasAttributes result is any nonzero value.
        /// </summary>
        internal bool HasAnyAttributes()
        {
            return (_ns.HasAttributes() != 0);
        }
        internal void ClearAllAttributes()
        {
            _ns.Clear();
        }
        #endregion

        #region ** internal
        /// <summary>
        /// Moves the event relay from the old style to the new one, notifies the border, and then
        /// checks whether the new style's parent is its "&lt;name&gt;.default" style. A parent
        /// equal to the style itself is skipped.
        /// </summary>
        internal void ReplaceStyle(Style a)
        {
            if (_ns != null)
                _ns.StyleChanged -= new StyleEventHandler(OnC1StyleChanged);

            _ns = a;
            // Runs after _ns already points at the new style, so the border's SaveColor sees the
            // replacement.
            _cb.SaveColor();

            _ns.StyleChanged += new StyleEventHandler(OnC1StyleChanged);

            // get the user defined default style
            Style p = _ns.GetParent();
            if (p != null && !p.Equals(_ns))
            {
                string a1 = _ns.GetName() + defStyleExtension;
                // A default style is adopted only if none is registered yet; a reference that is
                // already set is kept, even when it was registered under another style name.
                if ((p.GetName() == a1) && (_regUserDefaultStyle == null))
                {
                    StyleContext s = _ns.GetContext();
                    _regUserDefaultStyle = s.GetStyle(a1);
                }
            }
        }
        /// <summary>
        /// Resolves the name in the context of the style s, not in the current style's context.
        /// Nothing happens while _ns is null.
        /// </summary>
        internal void ReplaceStyleByName(string a, Style s)
        {
            if (_ns != null)
            {
                StyleContext c = s.GetContext ();
                Style newS = c.GetStyle(a);
                ReplaceStyle(newS);
            }
        }
        /// <summary>
        /// Keeps the current style name but looks it up in a's context, then swaps the wrapper onto
        /// the style found there.
        /// </summary>
        internal void ReattachToStyle(Style a)
        {
            string name = _ns.name;
            ReplaceStyleByName(name, a);
        }
        internal string GetStyleName()
        {
            return _ns.name;
        }
        /// <summary>
        /// An existing style with that name is reused; a null or unregistered name makes a new
        /// style whose parent is _ns. The flag b becomes the new wrapper's borderInherits.
        /// </summary>
        internal baseChartStyle CreateChildStyle(string a, bool b)
        {
            StyleContext sc = _ns.GetContext();
            Style s = null;
            if ((a != null) && sc.HasStyle(a))
            {
                s = sc.GetStyle(a);
            }
            else
            {	// no name or unregistered name - add style
                s = sc.AddStyle(a, _ns);
            }
            baseChartStyle cs = new baseChartStyle(s, b);
            cs._ns.StyleChanged += new StyleEventHandler(cs.OnC1StyleChanged);

            return cs;
        }
        /// <summary>
        /// Shorthand for a child style whose border inherits.
        /// </summary>
        internal baseChartStyle CreateInheritingStyle(string a)
        {
            return CreateChildStyle(a, true);
        }

        /// <summary>
        /// set current baseChartStyle as a default style 
        /// only the overridden attributes of current baseChartStyle will be stored as new default style.
        /// </summary>
        /// <remarks>
        /// The new default style will store the settings
        /// This function enables user to replace the default style.
        /// For example, 
        ///             barStyle.BackColor = Color.Magenta;
        ///            barStyle.ForeColor = Color.Orange;           
        ///            BarChartElement.Style.setAsDefaultStyle();
        ///            
        /// this function enables nodestyle a replace nodestyle primary.           
        /// </remarks>
        /// <param name="accumulate">
        /// default value is false:
        /// Previous user-defined styles are discarded except the overridden style attribute.
        /// if true:
        /// Previous user-defined styles preserved except the overridden style attribute.
        /// </param>
        public void setAsDefaultStyle(bool accumulate)
        {
            // save default style
            string name = _ns.GetName() + defStyleExtension;

            // clear the previously defined default style if any
            if (_regUserDefaultStyle != null)
            {
                // The stored default is reused only if it still has the "<name>.default" name and
                // is still the parent; otherwise the reference is dropped and the block below
                // registers a fresh one.
                if ((_regUserDefaultStyle.GetName() == name) && _regUserDefaultStyle.Equals(_ns.GetParent()))
                {
                    // With accumulate false, earlier defaults are wiped before the new overrides
                    // are copied; with true they are kept and the new overrides are written over
                    // them.
                    if (accumulate == false)
                        _regUserDefaultStyle.Clear();
                    // Copies the attributes this style sets itself onto the default style, then
                    // clears them from this style, so the values now reach it through inheritance.
                    _ns.ApplySpecializedAttributes(_regUserDefaultStyle);
                    _ns.ClearQuietly();
                }
                else
                {
                    _regUserDefaultStyle = null;
                }
            }

            // register default style if none registered
            if (_regUserDefaultStyle == null)
            {
                StyleContext s = _ns.GetContext();
                // The new default takes the current parent as its own parent. Worked case: a style
                // S with parent P becomes S → S.default → P, where S.default holds S's former
                // overrides and S is left empty.
                _regUserDefaultStyle = s.AddStyle(name, _ns.GetParent());
                _ns.ApplySpecializedAttributes(_regUserDefaultStyle);
                // Reparents the style under the new default after the overrides have been copied
                // and before they are cleared, so the values stay reachable through inheritance.
                _ns.SetParent(_regUserDefaultStyle, false);
                _ns.ClearQuietly();
            }
        }
        /// <summary>
        /// set current baseChartStyle as a default style
        /// all attributes except Name will store into new default style.
        /// </summary>
        public void setAsDefaultStyle()
        {
            // Equivalent to setAsDefaultStyle(false), which discards the earlier user defaults.
            setAsDefaultStyle(false);
        }

        #endregion
        #region ** deprecated members

        /// <summary>
        /// Stored as a plain Color, unlike BackColor, which is stored as a brush. The editors below
        /// read it as the second fill color.
        /// </summary>
        public Color BackColor2 
        {
            get { return (Color)_ns.GetAttribute(StyleAttributesEnum.BackColor2); }
            set { 
                _ns.SetAttribute(StyleAttributesEnum.BackColor2, value);
            }
        }

        /// <summary>
        /// Gradiant fill style. 
        /// </summary>
        public GradientStyleEnum GradientStyle
        {
            get { return (GradientStyleEnum)_ns.GetAttribute(StyleAttributesEnum.GradientStyle); }
            set
            {
                // Gradient and hatch fills exclude each other: a non-None gradient resets a set
                // hatch to None, while assigning None leaves the hatch untouched.
                _ns.SetAttribute(StyleAttributesEnum.GradientStyle, value);
                // gradient style overrides hatch style
                if (value != GradientStyleEnum.None && HatchStyle != HatchStyleEnum.None)
                {
                    _ns.SetAttribute(StyleAttributesEnum.HatchStyle, HatchStyleEnum.None);
                }
            }
        }

        /// <summary>
        /// Hatch fill style.
        /// </summary>
        public HatchStyleEnum HatchStyle
        {
            get { return (HatchStyleEnum)_ns.GetAttribute(StyleAttributesEnum.HatchStyle); }
            set
            {
                // Mirror of the GradientStyle setter: a non-None hatch resets an active gradient
                // to None.
                _ns.SetAttribute(StyleAttributesEnum.HatchStyle, value);
                // hatch style overrides gradient style
                if (value != HatchStyleEnum.None && GradientStyle != GradientStyleEnum.None)
                {
                    _ns.SetAttribute(StyleAttributesEnum.GradientStyle, GradientStyleEnum.None);
                }
            }
        }
        #endregion
    }
    #endregion
	
	#region ** Class GradientStyleEditor
	/// <summary>
	/// Paints a small preview of a GradientStyleEnum value in a property grid.
	/// </summary>
	class GradientStyleEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			// Black and white are the fallback colors used when no instance context is available.
			Color c1 = Color.Black;
			Color c2 = Color.White;
			// Any exception, such as a bad cast or a missing property, is swallowed by the empty
			// catch, so the swatch may simply stay unpainted.
			try
			{
				GradientStyleEnum value = (GradientStyleEnum)e.Value;

				if (e.Context != null && e.Context.Instance != null)
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(e.Context.Instance);
					// Properties are looked up by name through TypeDescriptor, so the edited
					// instance must expose Color properties called BackColor and BackColor2.
					c1 = (Color)props["BackColor"].GetValue(e.Context.Instance);
					c2 = (Color)props["BackColor2"].GetValue(e.Context.Instance);
				}

				System.Drawing.Brush b = null;
                // A solid swatch in BackColor is drawn when there is no gradient or BackColor2 is
                // empty; otherwise StyleContext builds a gradient between the two colors.
                if (value == GradientStyleEnum.None || c2.IsEmpty)
					b = new SolidBrush(c1);
				else
					b = StyleContext.CreateGradientBrush(c1, c2, e.Bounds, value);

				if (b != null)
				{
					e.Graphics.FillRectangle(b, e.Bounds);
					// The brush is disposed right after the fill because it is created anew for
					// each paint.
					b.Dispose();
				}
			}
			catch { }
		}
	}
	#endregion

	#region ** Class HatchStyleEditor
	/// <summary>
	/// Paints a small preview of a HatchStyleEnum value in a property grid, reading its colors the
	/// same way as GradientStyleEditor.
	/// </summary>
	class HatchStyleEditor : UITypeEditor
	{
		public override bool GetPaintValueSupported(ITypeDescriptorContext context)
		{
			return true;
		}

		public override void PaintValue(PaintValueEventArgs e)
		{
			Color c1 = Color.Black;
			Color c2 = Color.White;
			try
			{
				HatchStyleEnum hsbn = (HatchStyleEnum)e.Value;

				if (e.Context != null && e.Context.Instance != null)
				{
					PropertyDescriptorCollection props = TypeDescriptor.GetProperties(e.Context.Instance);
					c1 = (Color)props["BackColor"].GetValue(e.Context.Instance);
					c2 = (Color)props["BackColor2"].GetValue(e.Context.Instance);
				}
                HatchStyleEnum angle = hsbn;

				System.Drawing.Brush b = null;
                // As in the gradient editor, a None value or an empty BackColor2 produces a solid
                // BackColor swatch.
                if (angle == HatchStyleEnum.None || c2.IsEmpty)
					b = new SolidBrush(c1);
				else
                    b = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)angle, c2, c1);

				if (b != null)
				{
					e.Graphics.FillRectangle(b, e.Bounds);
					b.Dispose();
				}
			}
			catch { }
		}
	}
	#endregion
}
