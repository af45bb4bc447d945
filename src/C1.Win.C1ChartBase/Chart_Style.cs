/*
 * Exposes the border of a chart style as editable properties that read and write the Border
 * attribute of the owner's underlying utility style, and defines event arguments for style
 * changes. Every border getter reads the attribute afresh, and each setter raises a change
 * notification through that style with the attribute name and the old and new values. Before an
 * edit changes the border in place, the border is rebuilt on the owner style unless that style
 * already has a border attribute.
 */
using System;
using System.Xml.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.ComponentModel;
using C1.Util.Localization;
using C1.Util.Styles;
using C1.Util.Styles.Borders;

namespace C1.Win.C1ChartBase {

/// <summary>
/// Defines chart border.
/// </summary>
[TypeConverterAttribute(typeof(c1ChartTypeConverter))]
public class baseChartBorder
{
    /// <summary>
    /// Style whose utility style holds the border attribute. Every property goes through it.
    /// </summary>
    private baseChartStyle _ownerStyle = null;
    /// <summary>
    /// When true, the constructor leaves the border attribute unset, and choosing no border removes
    /// the attribute instead of storing an empty one.
    /// </summary>
    private bool _inherits = false;
    /// <summary>
    /// Colour saved by SaveColor. While it is still Transparent, choosing a border style also sets
    /// the colour to Transparent.
    /// </summary>
    private System.Drawing.Color _colCache = System.Drawing.Color.Transparent;
    private baseChartBorder() {
    }

    /// <summary>
    /// Always stores a new Border on the owner's style.
    /// </summary>
    internal baseChartBorder(baseChartStyle ownerStyle)
    {
        _ownerStyle = ownerStyle;
        m_border = new Border();
    }
    internal baseChartBorder(baseChartStyle ownerStyle, bool inherits)
    {
        _ownerStyle = ownerStyle;
        _inherits = inherits;
        if (!inherits)
        {
            m_border = new Border();
        }
    }

    /// <summary>
    /// Unless the owner style already has a border attribute, it builds a border through
    /// AnyBorder.Create from the current style, colour, thickness and corner radii and stores it on
    /// the owner style, so the edit that follows goes to that object.
    /// </summary>
    private void checkBorderStyle() {
        if (_ownerStyle.HasBorderAttribute()) return;
        Border oldBorder = m_border;
        Border newBorder = AnyBorder.Create(oldBorder.BorderStyle, oldBorder.Color, oldBorder.Thickness, oldBorder.TopLeftRadius, oldBorder.TopRightRadius, oldBorder.BottomRightRadius, oldBorder.BottomLeftRadius);
        m_border = newBorder;
    }

    internal bool Inherits { get { return _inherits; } }

    internal void SaveColor() {
        _colCache = m_border.Color;
    }

    /// <summary>
    /// Both helpers resolve through the owner on every access, so the border always reflects the
    /// style's current attribute.
    /// </summary>
    private Style m_style { get { return _ownerStyle.utilStyle(); } }
    private Border m_border {
        get { return (Border)m_style.GetAttribute(StyleAttributesEnum.Border); }
        set { m_style.SetAttribute(StyleAttributesEnum.Border, value); }
    }

    private void NotifyChange(string an, object ov, object nv)
    {
        m_style.NotifyChange(an, ov, nv);
    }

    private void SetBorderStyle(BorderStyleEnum bt)
    {
        // The style value is cast to the utility library's enum, and the new border is built from
        // the current one.
        m_border = AnyBorder.NewStyleFromOldStyle((C1.Util.Styles.Borders.BorderStyleEnum)bt, m_border);
    }

    /// <summary>
    /// Gets or sets the border style.
    /// </summary>
        [
        System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
        LocalizedCategory("Appearance"),
        LocalizedDescription("Gets or sets the border style")
        ]
        public BorderStyleEnum BorderStyle
    {
        get { return (BorderStyleEnum)m_border.BorderStyle; }
        set
        {
            // Choosing no border either removes the attribute or stores a fresh Border, and
            // returns without raising a notification.
            if (value == BorderStyleEnum.None) {
                if (_inherits) RemoveBorder(); else m_border = new Border();
                return;
            }
            object oldv = m_border.BorderStyle;
            SetBorderStyle(value);
            // Because the cache defaults to Transparent, a new style gets a transparent colour
            // unless a colour was saved beforehand.
            if ((_colCache.Equals(System.Drawing.Color.Transparent)))
            {
                Color = System.Drawing.Color.Transparent;
            }
            NotifyChange("BorderStyleEnum", oldv, value);
        }
    }

    /// <summary>
    /// Removes the attribute by the enum member's name.
    /// </summary>
    internal void RemoveBorder()
    {
        m_style.RemoveAttribute(StyleAttributesEnum.Border.ToString());
    }

    /// <summary>
    /// Gets or sets the border color.
    /// </summary>
        [
        LocalizedCategory("Appearance"),
        System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
        LocalizedDescription("Gets or sets the border color")
        ]
        public System.Drawing.Color Color
    {
        get { return m_border.Color; }
        set
        {
            // An unchanged colour causes no rebuild and no notification.
            if (!m_border.Color.Equals(value))
            {
                object oldv = m_border.Color;
                checkBorderStyle();
                m_border.Color = value ;
                NotifyChange("BorderColor", oldv, value);
            }
        }
    }

    /// <summary>
    /// Gets or sets the border thickness.
    /// </summary>
        [
        LocalizedCategory("Appearance"),
        System.ComponentModel.RefreshProperties(RefreshProperties.Repaint),
        LocalizedDescription("Gets or sets the border thickness")
        ]
        public int Thickness
    {
        get { return m_border.Thickness; }
        set
        {
            // Unlike Color, this setter notifies even when the value is unchanged.
            int oldv = m_border.Thickness;
            checkBorderStyle();
            m_border.Thickness = value;
            NotifyChange("BorderThickness", oldv, value);
        }
    }

    /// <summary>
    /// Gets or sets the upper left-hand corner's radius.
    /// </summary>
    internal int TopLeftRadius{
        get { return m_border.TopLeftRadius; }
        set {
            int oldv = m_border.TopLeftRadius;
            checkBorderStyle();
            m_border.TopLeftRadius = value;
            NotifyChange ("BorderRadius", oldv, value);
        }
    }
    /// <summary>
    /// Gets or sets the lower left-hand corner's radius.
    /// </summary>
    internal int BottomLeftRadius{
        get { return m_border.BottomLeftRadius; }
        set {
            int oldv = m_border.BottomLeftRadius;
            checkBorderStyle ();
            m_border.BottomLeftRadius = value;
            NotifyChange ("BorderRadius", oldv, value);
        }
    }
    /// <summary>
    /// Gets or sets the upper right-hand corner's radius.
    /// </summary>
    internal int TopRightRadius{
        get { return m_border.TopRightRadius; }
        set {
            int oldv = m_border.TopRightRadius;
            checkBorderStyle ();
            m_border.TopRightRadius = value;
            NotifyChange ("BorderRadius", oldv, value);
        }
    }
    /// <summary>
    /// Gets or sets the lower right-hand corner's radius.
    /// </summary>
    internal int BottomRightRadius{
        get { return m_border.BottomRightRadius; }
        set {
            int oldv = m_border.BottomRightRadius;
            checkBorderStyle ();
            m_border.BottomRightRadius = value;
            NotifyChange ("BorderRadius", oldv, value);
        }
    }
    /// <summary>
    /// Gets or sets all four the corners' radii.
    /// </summary>
    internal int CornerRadius {
        // Returns the first positive radius in the order top-left, top-right, bottom-right,
        // bottom-left, or 0. For example, radii 0, 4, 2, 0 return 4.
        get
        {
            if (m_border.TopLeftRadius > 0) return m_border.TopLeftRadius;
            if (m_border.TopRightRadius > 0) return m_border.TopRightRadius;
            if (m_border.BottomRightRadius > 0) return m_border.BottomRightRadius;
            if (m_border.BottomLeftRadius > 0) return m_border.BottomLeftRadius;
            return 0;
        }
        // Sets all four corners and raises one BorderRadius notification per corner, four in all.
        set
        {
            int oldv = m_border.TopLeftRadius;
            checkBorderStyle();
            m_border.TopLeftRadius = value;
            NotifyChange("BorderRadius", oldv, value);
            oldv = m_border.TopRightRadius;
            m_border.TopRightRadius = value;
            NotifyChange("BorderRadius", oldv, value);
            oldv = m_border.BottomRightRadius;
            m_border.BottomRightRadius = value;
            NotifyChange("BorderRadius", oldv, value);
            oldv = m_border.BottomLeftRadius;
            m_border.BottomLeftRadius = value;
            NotifyChange("BorderRadius", oldv, value);
        }
    }
}

/// <summary>
/// Defines  base class for C1Chart style events.
/// </summary>
public class baseChartStyleEventArgs : System.EventArgs
{
    /// <summary>
    /// Gets the corresponding chart style.
    /// </summary>
    public readonly baseChartStyle style;
    /// <summary>
    /// Gets style attribute name.
    /// </summary>
    public readonly string attributeName = "";

    /// <summary>
    /// Gets old style attribute value.
    /// </summary>
    public readonly Object oldValue = null;

    /// <summary>
    /// Gets new style attribute value.
    /// </summary>
    public readonly Object newValue = null;

    public baseChartStyleEventArgs(baseChartStyle s) : base() {
        style = s;
    }
    public baseChartStyleEventArgs(baseChartStyle s, string attname): this(s)
    {
        attributeName = attname;
    }
    /// <summary>
    /// Copies the attribute name and the old and new values from the utility style's event.
    /// </summary>
    public baseChartStyleEventArgs(baseChartStyle s, StyleEventArgs e)
        : this(s)
    {
        attributeName = e.attName;
        oldValue = e.oldValue;
        newValue = e.newValue;
    }
}
}
