using System;
using System.Drawing;
using System.Collections;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	// the properties of regression
	#region [ByItem]
	[System.ComponentModel.TypeConverter(typeof(System.ComponentModel.ExpandableObjectConverter))]
	public class RegressionOptions
	{
		// the trend line
		private TrendLine m_tl;
		
		// constructor
		internal RegressionOptions(TrendLine tl)
		{
			// RegressionOptions keeps no state of its own. Every property reads and writes the
			// trend line, so tl must not be null.
			m_tl = tl;
		}


        /// <summary>
        /// Used with polynomial and fourier trend lines. It gets or sets the number of terms in the fitted equation and controls the complexity of the fit.
        /// </summary>
		[System.ComponentModel.DefaultValue(2)]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the number of terms in regression equation. Only for polynomial and fourier trend lines.")]
		public int NumTerms
		{
			get 
			{
				return m_tl.NumTerms;
			}
			set
			{
				m_tl.NumTerms = value;
			}
		}

        /// <summary>
        /// Gets or sets whether the trend line uses YIntercept property. Only for polynomial trend line.
        /// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets whether the trend line uses YIntercept property. Only for polynomial trend line.")]
		[System.ComponentModel.DefaultValue(false)]
		public bool UseYIntercept
		{
			get 
			{
				return m_tl.UseYIntercept;
			}
			set
			{
				m_tl.UseYIntercept = value;
			}
		}

        /// <summary>
        /// The y value at which trend line intercepts x=0 line. Only for polynomial trend line.
        /// </summary>
		[System.ComponentModel.DefaultValue(0d)]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the y value at which trend line intercepts x=0 line. Only for polynomial trend line.")]
		public double YIntercept
		{
			get 
			{
				return m_tl.YIntercept;
			}
			set
			{
				m_tl.YIntercept = value;
			}
		}
	}
	#endregion

	#region utility functions

    /// <summary>
    /// Represents the length, type and color of a dashed line.
    /// It simulate the Pen object
    /// </summary>
	[System.ComponentModel.TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class ChartLineStyle
	{
		// thickness of line
		internal int ThicknessValue = 1;
		// color of line
		internal Color ColorValue = Color.Empty;
		// pattern of line
		internal LinePatternEnum PatternValue = LinePatternEnum.Solid;
		// object notified of changes
		internal iNotifyChanges ChangeNotifier = null;
		/// <summary>
		/// Only the Color setter sets this to true, and nothing here resets it. It tells an
		/// assigned color apart from the Color.Empty default, even when Color.Empty itself is
		/// assigned.
		/// </summary>
		internal bool ColorAssigned = false;
		// constructors
		public ChartLineStyle()
		{
		}

		internal ChartLineStyle(iNotifyChanges notify)
		{
			ChangeNotifier = notify;
		}

		internal void SetNotifier(iNotifyChanges notify)
		{
			ChangeNotifier = notify;
		}


		/// <summary>
		/// Notify chart that something was changed
		/// </summary>
		internal virtual void NotifyChanges()
		{
			if (ChangeNotifier != null)
				ChangeNotifier.NotifyChanges();
		}


        /// <summary>
        /// It gets or sets the width, with which a line must be drawn.
        /// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the thickness of the line")]
		[System.ComponentModel.DefaultValue(1)]
		[System.Xml.Serialization.XmlAttribute()]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public int Thickness
		{
			get
			{
				return ThicknessValue;
			}
			set
			{
				ThicknessValue = value;
				NotifyChanges();
			}
		}

        /// <summary>
        /// It gets or sets the color of the line.
        /// </summary>
		[System.Xml.Serialization.XmlAttribute()]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the color of the line")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public virtual Color Color
		{
			get
			{
				return ColorValue;
			}
			set
			{
				ColorValue = value;
				ColorAssigned = true;
				NotifyChanges();
			}
		}

        /// <summary>
        /// It gets or sets the pattern, with which a line must be drawn.
        /// </summary>
		[C1.Util.Localization.LocalizedDescription("Gets or sets the pattern of the line")]
		[System.Xml.Serialization.XmlAttribute()]
		[System.ComponentModel.DefaultValue(LinePatternEnum.Solid)]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public virtual LinePatternEnum Pattern
		{
			get
			{
				return PatternValue;
			}
			set
			{
				PatternValue = value;
				NotifyChanges();
			}
		}

		// Generate Pen object base on current properties
		internal virtual System.Drawing.Pen BuildPen(bool runtype)
		{
			System.Drawing.Pen p = null;
			// A None pattern gives a null pen unless runtype is true, in which case it gives a
			// transparent pen. The pattern is cast straight to DashStyle below, so every other
			// LinePatternEnum value must share the number of the DashStyle it draws as.
			if (PatternValue.Equals(LinePatternEnum.None))
			{
				if (runtype) 
					p = new Pen(Color.Transparent);
				return p;
			}

			// gen pen
			p = new System.Drawing.Pen(ColorValue, (float)ThicknessValue);			

			// set line pattern
			p.DashStyle = (System.Drawing.Drawing2D.DashStyle)PatternValue;

			return p;
		}

		internal virtual System.Drawing.Pen CreatePen()
		{
			// runtype is false here, so a None pattern makes this return null and callers must
			// allow for that.
			return BuildPen(false);
		}

        /// <summary>
        /// It overrides ToString.
        /// </summary>
		public override string ToString()
		{
			return PatternValue.ToString() + ", " + ColorValue.ToString() + ", " + ThicknessValue.ToString() + " pixel" ;
		}
	}
	#endregion

	#region Marker5 utility
	/// <summary>
	/// ChartSymbolStyle class
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	public class ChartSymbolStyle
	{
		// member variables
        // the shape of the symbol
		internal SymbolShapeEnum ShapeValue = SymbolShapeEnum.None;
		// size of symbol (in pixels)
		private int size = 5;
		// width of symbol outline 
		private int outlineWidth = 1;
		// color of symbol fill
		internal Color ColorValue = Color.Empty;
		// color of symbol outline
		private Color outlineColor = Color.Empty;
		// note: empty value indicates the requirement of calculation later
		// object notified of changes
		internal iNotifyChanges ChangeNotifier = null;
		/// <summary>
		/// Both the Color and OutlineColor setters set this, so it stays true after either one is
		/// assigned, including to Color.Empty.
		/// </summary>
		internal bool IsColorSet = false;
		internal bool IsShapeSet = false;

		// constructor
		public ChartSymbolStyle()
		{
		}

		internal ChartSymbolStyle(iNotifyChanges notify)
		{
			ChangeNotifier = notify;
		}

		internal void SetNotifier(iNotifyChanges notify)
		{
			ChangeNotifier = notify;
		}


		/// <summary>
		/// Notify chart that something was changed
		/// </summary>
		internal virtual void NotifyChanges()
		{
			if (ChangeNotifier != null)
				ChangeNotifier.NotifyChanges();
		}


        /// <summary>
        /// It gets or sets the size of the symbol.
        /// </summary>
		[System.Xml.Serialization.XmlAttribute()]
		[System.ComponentModel.DefaultValue(5)]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the size of the data point symbol")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public int Size
		{
			get 
			{
				return size;
			}
			set 
			{
				// Negative sizes are clamped rather than rejected, so -3 is stored as 0 and change
				// notification still fires.
				if (value < 0)
					value = 0;
				size = value;
				NotifyChanges();
			}
		}

        /// <summary>
        /// Gets or sets the outline width of the data point symbol.
        /// </summary>
		[System.Xml.Serialization.XmlAttribute()]
		[System.ComponentModel.DefaultValue(1)]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the outline width of the data point symbol")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public int OutlineWidth
		{
			get 
			{
				return outlineWidth;
			}
			set 
			{
				// Clamped like Size, so a negative width is stored as 0.
				if (value < 0)
					value = 0;
				outlineWidth = value;
				NotifyChanges();
			}
		}

        /// <summary>
        /// Gets or sets the color of the data point symbol.
        /// </summary>
		[System.Xml.Serialization.XmlAttribute()]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the color of the data point symbol")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public Color Color
		{
			get 
			{
				return ColorValue;
			}
			set 
			{
				ColorValue = value;
				IsColorSet = true;
				NotifyChanges();
			}
		}

        /// <summary>
        /// Gets or sets the outline color of the data point symbol.
        /// </summary>
		[System.Xml.Serialization.XmlAttribute()]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the outline color of the data point symbol")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public Color OutlineColor
		{
			get 
			{
				return outlineColor;
			}
			set 
			{
				outlineColor = value;
				IsColorSet = true;
				NotifyChanges();
			}
		}

		/// <summary>
		/// This follows the designer ShouldSerialize convention. An empty outline color means it is
		/// worked out later, so it is not persisted.
		/// </summary>
		[System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
		[System.ComponentModel.Browsable(false)]
		public bool ShouldSerializeOutlineColor()
		{
			return !outlineColor.IsEmpty;
		}

        /// <summary>
        /// Gets or sets the shape of the data point symbol.
        /// </summary>
		[System.Xml.Serialization.XmlAttribute()]
		[C1.Util.Localization.LocalizedDescription("Gets or sets the shape of the data point symbol")]
		[System.ComponentModel.RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		public SymbolShapeEnum Shape
		{
			get
			{
				return ShapeValue;
			}
			set
			{
				ShapeValue = value;
				IsShapeSet = true;
				NotifyChanges();
			}
		}

        /// <summary>
        /// It overrides ToString.
        /// </summary>
		public override string ToString()
		{
			return ShapeValue.ToString() + ", " + ColorValue.ToString() + ", " + size.ToString() + " pixel" ;
		}
	}
	#endregion

	#region BezierArrayList
	internal class GeometryUtils
	{
		// check for double value is valid in performing bezier computing
		public static bool IsFinite(double v)
		{
			return (!double.IsNaN(v) && !double.IsNegativeInfinity(v) && !double.IsPositiveInfinity(v));
		}
	
		private static bool CheckPoint(PointF p)
		{
			// A point fails if either coordinate is NaN or infinite, which drops every segment
			// that touches it.
			if (float.IsNaN(p.X) || float.IsNaN(p.Y))
				return false;

			if (float.IsNegativeInfinity(p.X) || float.IsNegativeInfinity(p.Y))
				return false;

			if (float.IsPositiveInfinity(p.X) || float.IsPositiveInfinity(p.Y))
				return false;

			return true;
		}


		// clip the polyline to the rectangle and split it into connected segments
		public static System.Array ClipPolyline(RectangleF rect, PointF[] pointlist)
		{
			// only one point no need to draw.
			if(pointlist.Length <= 1)
				return null;

			// Each adjacent pair is clipped on its own. A pair with an invalid point is skipped,
			// which later splits the polyline at that point.
			ArrayList arraylist = new ArrayList();
			// 1. find the empty point and clip from that point
			int i;
			PointF p1,p2;
			PointF[] points;
			// remove invalid data (e.g. NaN)
			for(i = 0; i < pointlist.Length-1; i++)
			{
				p1 = pointlist[i];
				p2 = pointlist[i+1];
				if (!CheckPoint(p1) || !CheckPoint(p2)) 
					continue;

				// clip the line between two points
				points  = C1.Win.C1ChartBase.AxisMath.ClipLineToRect(rect, new PointF[]{p1, p2});
					
				// The loop below walks this list two points at a time and reads j+1. So
				// ClipLineToRect must return null or exactly a start and end point, or the index
				// runs past the end.
				if(points != null)
					arraylist.AddRange(points);
			}

			PointF[] adjpointlist =(PointF[])arraylist.ToArray(typeof(PointF));
			// remove the duplicated data ({x1,y1},{x1,y1},{x3,y3}). this means the {x1,y1}->{x3,y3} was removed because of 
			// new {x3,y3} line segment created.  We need split the points into secments.
			arraylist.Clear();

			ArrayList bezierlist = new ArrayList();

			for (int j = 0; j < adjpointlist.Length; j += 2)
			{
				if(arraylist.Count > 0)
				{
					// Segments that join inside the rectangle share an endpoint. For (A,B),(B,C),
					// only C is appended, giving the run A,B,C. For (A,B),(D,E), the current run
					// is closed and a new one starts.
					if(adjpointlist[j-1].Equals(adjpointlist[j]))
					{
						arraylist.Add(adjpointlist[j+1]);
						continue;
					}
					else
					{
						PointF[] bpoints = (PointF[]) arraylist.ToArray(typeof(PointF));
						bezierlist.Add(bpoints);
						arraylist.Clear();
					}
				}
	
				// add the first point
				arraylist.Add(adjpointlist[j]);
				arraylist.Add(adjpointlist[j+1]);
			}

			// The last run is only added here, because the loop closes a run only when the next
			// one begins.
			if(arraylist.Count > 0)
			{
				PointF[] lastpoints = (PointF[])arraylist.ToArray(typeof(PointF));
				bezierlist.Add(lastpoints);
			}

			// The result is null both for fewer than two input points and when no segment survives
			// clipping.
			if (bezierlist.Count > 0)
				return (bezierlist.ToArray(typeof(PointF[])));
			
			return  null;
		}

		// returns whether the distance between two points is too large compared to the axis ranges,
		// in which case computing is skipped to prevent CPU time consuming or exception
		public static bool IsRangeTooLarge(double x1, double y1, double x2, double y2, ChartAxis xb, ChartAxis yb)
		{
			// The span is compared with the axis range. For an axis 0..10 and x2-x1 = 200000, the
			// ratio is 20000 > 10000, so this returns true. A reversed span (x2 < x1) never passes
			// the threshold. On a zero-width axis, a positive span gives infinity (true), while a
			// zero span gives NaN (false).
			return ((x2-x1)/(xb.Maximum-xb.Minimum)>10000 || (y2-y1)/(yb.Maximum-yb.Minimum)>10000);
		}
	}
	#endregion
}
