using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Design;
using C1.Util.Localization;
using C1.Util;
using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Represents the 3-dimensional frame of the ChartPlotarea.
	/// </summary>
	[TypeConverter(typeof(c1ChartTypeConverter))]
	public class View3D
	{
		#region VARIABLE DECLARATIONS

		int _rotation = 0;	// rotation in degrees in x-y-plane
		int _elevation = 0;	// elevation in degrees in x-z-plane
		int _depth = 0;		// depth of 3D-View in percent of width
		int _maxGroups = 0;		// number of 3D charts in one chart area

		float _dx;			// eyepoint in x-coordinates (in Points of ClientRectangle)
		float _dy;			// eyepoint in y-coordinates (in Points of ClientRectangle)

		// multiple charts in one plot area
		float _dxOffset;
		float _dyOffset;
		
		/// <summary>
		/// ColorDark multiplies channels by 0.7 for the First face and by 0.9 for the Second face;
		/// the other shading modes multiply by 1.3 and 1.1, with channels capped at 255.
		/// </summary>
		float _shadingPercentage = 0.3f; //30%
		float _shadingPercentagePie = 0.1f; //10%

		ShadingEnum _shading = ShadingEnum.ColorDark; // default shading DARK
		#endregion

		/// <summary>
		/// Origin corners chosen from the signs of _dx and _dy in BuildFacePolygons.
		/// </summary>
		private const int ORIGIN_2D_TL = 0;
		private const int ORIGIN_2D_TR = 1;
		private const int ORIGIN_2D_BL = 2;
		private const int ORIGIN_2D_BR = 3;

		/// <summary>
		/// Determines if there is really a 3D-View.
		/// </summary>
		internal bool HasDepthEffect
		{
			get
			{
				// Only ChartGroups[0] decides. Pie needs only depth; other types also need a
				// nonzero rotation or elevation.
				if (this.plotArea.Chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie)
					return (_depth > 0);
				else
					return (_depth > 0 && (_elevation != 0 || _rotation != 0));
			}
		}

		// indicates wether second group uses a secondary y axis or not
		internal bool IsDepthFlipped
		{
			get
			{
				if (!this.HasDepthEffect)
					return false;

				// When inverted, the sign of _dy decides; otherwise the sign of _dx. Reversed2
				// flips the result.
				if (plotArea.ChartArea.Inverted)
					if (plotArea.ChartArea.AxisX.Reversed2)
						return (_dy < 0f);
					else
						return (_dy > 0f);
				else
					if (plotArea.ChartArea.AxisX.Reversed2)
						return (_dx > 0f);
					else
						return (_dx < 0f);
			}
		}

		// Wether given axis is on left or right side of chartarea.
		// Decides wether axis.IsDefaultAxisOpposite or not.
		internal bool IsAxisReversed(ChartAxis axis)
		{
			if (!this.HasDepthEffect)
				return false;

			// Uses the coordinate opposite to IsDepthFlipped: _dx when inverted, _dy otherwise.
			if (plotArea.ChartArea.Inverted)
				if (axis.Reversed2)
					return (_dx > 0.0f);
				else
					return (_dx < 0.0f);
			else
				if (axis.Reversed2)
					return (_dy < 0.0f);
				else
					return (_dy > 0.0f);
		}

		/// <summary>
		/// x-coordinate of the eyepoint
		/// </summary>
		internal float OffsetX
		{
			get
			{
				return _dx;
			}
		}

		/// <summary>
		/// y-coordinate of the eyepoint
		/// </summary>
		internal float OffsetY
		{
			get
			{
				return _dy;
			}
		}

		/// <summary>
		/// x-coordinated for the offset of a new chart
		/// </summary>
		internal float GroupOffsetX
		{
			get
			{
				return _dxOffset;
			}
		}

		/// <summary>
		/// y-coordinated for the offset of a new chart
		/// </summary>
		internal float GroupOffsetY
		{
			get
			{
				return _dyOffset;
			}
		}

		/// <summary>
		/// Number of Charts in the Chartarea
		/// </summary>
		internal int Group3DCount
		{
			get
			{
				return _maxGroups;
			}
		}

		internal Chart3DPlot plotArea = null;
		internal View3D(Chart3DPlot plotarea)
		{
			this.plotArea = plotarea;
		}

		/// <summary>
		/// Resets the ViewParameters.
		/// </summary>
		internal void ResetOffsets()
		{
			_dx = 0;
			_dy = 0;
		}

		/// <summary>
		/// Calculates eyepoints.
		/// </summary>
		internal void Layout()
		{
			// Clamp first: the allowed range depends on chart type, which may have changed since
			// Elevation was set; SetAngles also stores it unclamped.
			ClampElevation();

			double alpha = System.Math.Sin(_rotation * System.Math.PI / 180.0);
			double epsilon = System.Math.Sin(_elevation * System.Math.PI / 180.0);
			double cosEpsilon = System.Math.Cos(_elevation * System.Math.PI / 180.0);

            Size chSize = this.plotArea.Size;
			// Shrinks the front face so it plus the projected depth fits the width. Example: width
			// 400, depth 20, rotation 30, elevation 30 gives rat = 400 / 1.0866 ≈ 368, width ≈
			// 73.6, _dx ≈ 31.9, _dy ≈ -36.8.
			double rat = chSize.Width / (1 + (System.Math.Abs(alpha) * cosEpsilon * _depth * 0.01));
			double width = rat * _depth * 0.01;

			_dx = (float)(width * alpha * cosEpsilon);
			// Negative _dy moves the back face up, since GDI+ y grows downward.
			_dy = (float)-((width) * epsilon);

			float resRody = (float)System.Math.Abs(_dy);
            // Caps the vertical shift at 75% of height and scales _dx by the same ratio so the
            // direction holds; with height 40, 36.8 becomes 30.
            if (resRody > chSize.Height * 0.75f)
			{
                float ratio = chSize.Height * 0.75f / resRody;
				_dy *= ratio;
				_dx *= ratio;
			}

			// multiple charts in one plot area				
			ChartGroups myGroups = this.plotArea.Chart.ChartGroups;
			int nr3Ds = 0;
			foreach (ChartGroup cg in myGroups.ChartGroupsCollection)
				if (cg.Is3DPlot) 
					nr3Ds++;

			if (nr3Ds != 0)
			{
				// Each 3D group gets an equal share of the total depth offset.
				_dxOffset = _dx / nr3Ds;
				_dyOffset = _dy / nr3Ds;
			}
			else
			{
				// With no 3D groups every offset is zero, so nothing is drawn with depth even if
				// HasDepthEffect is true.
				_dxOffset = 0f;
				_dyOffset = 0f;
				_dy = 0f;
				_dx = 0f;
			}

			_maxGroups = nr3Ds;
		}

		private void CheckChange()
		{
			if (plotArea != null)
			{
				// chart data changed
				plotArea.ChartArea.NotifyChanges();
				plotArea.Chart.VP.NotifyChanges();
			}
		}

		internal void ClampElevation()
		{
			// Reads ChartGroups[0] and [1]; a pie in either limits elevation to 5..85, else
			// -45..45.
			if (this.plotArea.Chart.ChartGroups[0].ChartType == Chart2DTypeEnum.Pie ||
				this.plotArea.Chart.ChartGroups[1].ChartType == Chart2DTypeEnum.Pie)
				_elevation = CheckRange(_elevation, 5, 85);
			else
				_elevation = CheckRange(_elevation, -45, 45);
		}



		#region PROPERTIES

		/// <summary>
		/// The _elevation of a 3d-chart.
		/// </summary>
		[RefreshProperties(RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the apparent degree of inclination of the eye-point above the X-axis.")]
		public int Elevation
		{
			get
			{
				return _elevation;
			}
			set
			{
				_elevation = value;
				ClampElevation();
				CheckChange();
			}
		}

		/// <summary>
		/// The _rotation of 3dCChart.
		/// </summary>
		[LocalizedDescription("Gets or sets the apparent degree of rotation of the eye-point to the right of the Y-axis.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Rotation
		{
			get
			{
				return _rotation;
			}
			set
			{
				_rotation = CheckRange(value, -45, 45);
				CheckChange();
			}
		}

		/// <summary>
		/// Depth of the 3d-chart in percent of its width
		/// </summary>
		[LocalizedDescription("Gets or sets the apparent chart depth as a percentage of chart width.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public int Depth
		{
			get
			{
				return _depth;
			}
			set
			{
				_depth = CheckRange(value, 0, 100);
				ClampElevation();
				CheckChange();
			}
		}

		/// <summary>
		/// Represents the type of shading of the 3d-chart.
		/// </summary>
		[LocalizedDescription("Gets or sets the type of shading applied to 3D areas of the chart.")]
		[RefreshProperties(RefreshProperties.Repaint)]
		public ShadingEnum Shading
		{
			get
			{
				return _shading;
			}
			set
			{
				_shading = value;
				CheckChange();
			}
		}

		#endregion

		internal PolygonElement[] BuildFacePolygons(Graphics graph, Pen pen, Brush brush, RectangleF rect, bool isSecondaryY)
		{
			// Zero counts as positive for _dx, and _dy == 0 selects a bottom origin. A NaN offset
			// matches no case and gets null.
			if (_dx >= 0 && _dy < 0)
				return GetLinePoints(graph, pen, brush, rect, ORIGIN_2D_TL, isSecondaryY);
			if (_dx < 0 && _dy < 0)
				return GetLinePoints(graph, pen, brush, rect, ORIGIN_2D_TR, isSecondaryY);
			if (_dx >= 0 && _dy >= 0)
				return GetLinePoints(graph, pen, brush, rect, ORIGIN_2D_BL, isSecondaryY);
			if (_dx < 0 && _dy >= 0)
				return GetLinePoints(graph, pen, brush, rect, ORIGIN_2D_BR, isSecondaryY);

			return null;
		}

		private PolygonElement[] GetLinePoints(Graphics graph, 
										 Pen pen,
										 Brush brush, 
										 RectangleF rect, 
										 int orientation,
										 bool isSecondaryY)
		{
			// Five vertices: the last repeats the first to close the face.
			PointF[] points = (PointF[])Array.CreateInstance(typeof(PointF), 5);
			
			PointF auxPt1 = PointF.Empty;
			PointF orig = PointF.Empty;

			int i = orientation;

			switch (i)
			{
				case ORIGIN_2D_TL:
				auxPt1 = new PointF(rect.Right, rect.Top);
				orig = new PointF(rect.Left, rect.Bottom);
				break;

				case ORIGIN_2D_TR:
				auxPt1 = new PointF(rect.Left, rect.Top);
				orig = new PointF(rect.Right, rect.Bottom);
				break;

				case ORIGIN_2D_BL:
				auxPt1 = new PointF(rect.Right, rect.Bottom);
				orig = new PointF(rect.Left, rect.Top);
				break;

				case ORIGIN_2D_BR:
				auxPt1 = new PointF(rect.Left, rect.Bottom);
				orig = new PointF(rect.Right, rect.Top);
				break;
			}

			PolygonElement[] poly = null;
			
			// With a secondary Y both faces are built (base at 0, side at 1); otherwise only one,
			// side when inverted and base when not, stored at index 0.
			int length = (isSecondaryY) ? 2 : 1;
				
			poly = (PolygonElement[])Array.CreateInstance(typeof(PolygonElement), length);

			bool showAxis = true;
			ShadedBrush grad = new ShadedBrush(brush);

			// draw Axis
			if (showAxis)
			{
				// depth axis
				graph.DrawLine(pen, orig.X, orig.Y, orig.X + _dxOffset, orig.Y + _dyOffset);
				// The axes are drawn from the back corner reached by the depth offset.
				orig.X += _dxOffset;
				orig.Y += _dyOffset;
										
				float rectWidth = rect.Width;
				float rectHeight = rect.Height;

				// Sign flips make the axes run across the plot rather than away from it.
				if (_dxOffset < 0) 
					rectWidth = -rectWidth;
				if (_dyOffset >= 0)
					rectHeight = -rectHeight;

				// horizontal axis
				graph.DrawLine(pen, 
				   orig.X, 
				   orig.Y,
				   orig.X + rectWidth,
				   orig.Y);

				// vertical axis  
				graph.DrawLine(pen, 
				   orig.X,
				   orig.Y,
				   orig.X,
				   orig.Y - rectHeight);
			}
									
			points[0].X = auxPt1.X;
			points[0].Y = auxPt1.Y;
			points[4].X = auxPt1.X;
			points[4].Y = auxPt1.Y;
            
			points[1].X = auxPt1.X + _dxOffset;
			points[1].Y = auxPt1.Y + _dyOffset;

			//vertex for the bar-side
			if (isSecondaryY || plotArea.ChartArea.Inverted)
			{
				//right or left
				if (_dx >= 0)
				{
					points[2].X = points[1].X - rect.Width;
					points[3].X = points[0].X - rect.Width;
				}
				else
				{
					points[2].X = points[1].X + rect.Width;
					points[3].X = points[0].X + rect.Width;
				}
	
				points[2].Y = points[1].Y;
				points[3].Y = points[0].Y;

				Brush pgrad = GetShadedBrush(grad, BinaryChoiceEnum.Second);
				if (pgrad != null)
				{
					graph.FillPolygon(pgrad, points);
	
					// Only a brush other than the caller's is disposed; the caller keeps ownership
					// of its own.
					if (pgrad != brush) pgrad.Dispose();
				}

				graph.DrawPolygon(pen, points);

				// Cloned because the base step below rewrites points; the base step needs no clone
				// since nothing edits points afterwards.
				poly[length - 1] = new PolygonElement((PointF[])points.Clone());
			}
			
			//manipulate the vertices for the base
			if (isSecondaryY || !plotArea.ChartArea.Inverted)
			{
				if (_dy >= 0)
				{
					//bottom
					points[2].Y = points[1].Y - rect.Height;
					points[3].Y = points[0].Y - rect.Height;
				}
				else
				{
					//top
					points[2].Y = points[1].Y + rect.Height;
					points[3].Y = points[0].Y + rect.Height;
				}


				points[2].X = points[1].X;
				points[3].X = points[0].X;

				Brush pgrad = GetShadedBrush(grad, BinaryChoiceEnum.First);
				if (pgrad != null)
				{
					graph.FillPolygon(pgrad, points);

					if (pgrad != brush) pgrad.Dispose();
				}
				
                graph.DrawPolygon(pen, points);

				poly[0] = new PolygonElement(points);
			}

			// finally restore gradient
			grad.Restore();
                        
			return poly;
		}

		#region SUPPORTINGS
		
		private Color ShadeColor(Color clrColor, float SHadePcnt)
		{
			// Alpha is kept; each channel is clamped, e.g. R 220 * 1.3 = 286 becomes 255.
			return Color.FromArgb(clrColor.A, 
				CheckRange((int) (clrColor.R*SHadePcnt), 0, 255),
				CheckRange((int) (clrColor.G*SHadePcnt), 0, 255),
				CheckRange((int) (clrColor.B*SHadePcnt), 0, 255));
		}

		private int CheckRange(int val, int lBound, int uBound)
		{
			if (val < lBound) return lBound; 
			if (val > uBound) return uBound;
			return val;
		}

		/// <summary>
		/// Doesn't change the whole brush astgable in .NET
		/// Instead we shade the color.
		/// </summary>
		internal Color GetShadedColor(Color myColor, BinaryChoiceEnum side)
		{
			// no shading
			if (_shading == ShadingEnum.NoShading) return myColor; 
			
			switch (side)
			{
				case BinaryChoiceEnum.Second:
					if (_shading == ShadingEnum.ColorDark)
						return ShadeColor(myColor, (1-_shadingPercentagePie));
					else
						return ShadeColor(myColor, (1+_shadingPercentagePie));

				case BinaryChoiceEnum.First:
					if (_shading == ShadingEnum.ColorDark)
						return ShadeColor(myColor, (1-_shadingPercentage));
					else
						return ShadeColor(myColor, (1+_shadingPercentage));
			}

			return myColor;
		}

		/// <summary>
		/// Doesn't change the whole brush astgable in .NET
		/// Instead we shade the color.
		/// </summary>
		internal Brush GetShadedBrush(ShadedBrush grd, BinaryChoiceEnum side)
		{
			// no shading
			if (_shading == ShadingEnum.NoShading)
				return grd.ResultBrush;

			switch (side)
			{
				case BinaryChoiceEnum.Second:
					if (_shading == ShadingEnum.ColorDark)
						return grd.GetShadedBrush(1-_shadingPercentagePie);
					else
						return grd.GetShadedBrush(1+_shadingPercentagePie);

				case BinaryChoiceEnum.First:
					if (_shading == ShadingEnum.ColorDark)		
						return grd.GetShadedBrush(1-_shadingPercentage);
					else
						return grd.GetShadedBrush(1+_shadingPercentage);
			}

			return null;
		}

		internal void SetAngles(int depth, int elevat, int rotat)
		{
			this._depth = CheckRange(depth, 0, 100);
			// Elevation is stored raw here; it is clamped at the next Layout.
			this._elevation = elevat;
			this._rotation = CheckRange(rotat, -45, 45);
		}

		#endregion
	}
}
