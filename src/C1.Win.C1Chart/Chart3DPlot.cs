/*
 * Lays out, hit-tests and paints the chart's plot region. AutoPosition takes the given rectangle
 * whole. DrawContent2 paints the background, clipped to an ellipse for a circular X axis or with a
 * 3D backboard when there is depth, then raises PaintPlotArea and draws alarm zones. Draw walks
 * the chart groups from last to first and has each group's SeriesRenderer draw its frame.
 * groupRenderer maps a group's chart type to a renderer, CanCombine decides which groups may share
 * the plot with the first, and View3D supplies the depth offsets and shaded colors for the
 * backboard.
 */
using System;
using System.ComponentModel;
using System.Drawing;

using System.Drawing.Drawing2D;	// DashStyle

using C1.Win.C1ChartBase;

namespace C1.Win.C1Chart
{
	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal class Chart3DPlot : baseChartRect
	{
		/// <summary>
		/// Recounted on each Draw call: the number of chart groups marked Is3DPlot.
		/// </summary>
		internal int plot3DCount;
		
		protected C1Chart		chart = null;
		protected AxisChartArea	chartArea = null;

		internal View3D		view3D = null;

		// UserData
		private AlarmZonesCollection m_AlarmZones = null;

		public Chart3DPlot(C1.Win.C1ChartBase.baseChartStyle c1Style, AxisChartArea chartarea, C1Chart chart) : base (c1Style, chartarea)
		{
			m_visible = true;
			this.chart = chart;
			this.chartArea = chartarea;
			// Code that getRegionCode returns for a hit inside a circular plot.
			m_regionCode = 9;
			view3D = new View3D(this);
		}

		internal AxisChartArea ChartArea
		{
			get
			{
				return this.chartArea;
			}
		}

		internal C1Chart Chart
		{
			get
			{
				return this.chart;
			}
		}

		/// <summary>
		/// Auto placement method of the object.
		/// </summary>
		/// <param name="g">Graphics surface where the object is to be placed</param>
		/// <param name="r">Rectangle coordinates on the surface where the object is to be placed</param>
		public override void AutoPosition(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			// The plot fills the whole rectangle it is given; no margins are taken off.
			int wid = r.Width;
			int hei = r.Height;
			int xLeft = r.Left;
			int yTop = r.Top;

			m_location.X = xLeft;
			m_location.Y = yTop;
				
			m_size.Width = wid;
			m_size.Height = hei;
		}

		internal override int getRegionCode(int XCoord, int YCoord)
		{
			int retVal = 0;
			bool select;

			if (Visible == true)
			{
				// For a circular X axis, a hit must lie inside the circle inscribed in the axis
				// plot rectangle, not merely inside the rectangle.
				if (this.chartArea.AxisX.IsCircular)
				{
					ChartAxis aX = this.chartArea.AxisX;
					Rectangle axes = aX.PlotRectangle;

					select = (axes.Contains(XCoord, YCoord));
					if (select)
					{
						Point center = aX.Center;
						// The squared distance from the center is compared with the squared
						// radius, intDiv of (Width+1)² by 4. Width 99 gives 10000 / 4 = 2500, a
						// radius of 50 pixels.
						double delta = center.X - XCoord;
						double cat = center.Y - YCoord;
						delta = delta*delta+cat*cat;
						cat = intDiv((axes.Width+1) * (axes.Width+1),4);
						select &= (delta<cat);
						if (select)
						{
							retVal = m_regionCode;
						}
					}
				}
				else
				{
					// Non-circular plots use the base class's rectangle test.
					retVal = base.getRegionCode(XCoord, YCoord);
				}
			}

			return retVal;
		}

		internal void SetVisible(bool v)
		{
			this.m_visible = v;
		}

		// UserData
		public AlarmZonesCollection AlarmZones
		{
			get
			{
				// less memory to allocate on Draw()
				if (m_AlarmZones == null)
					m_AlarmZones = new AlarmZonesCollection(this);
				
				return this.m_AlarmZones;
			}
		}

		/// <summary>
		/// Returns null for a null or hidden group, for a group with neither series nor functions,
		/// and for types with no case here; both callers skip a null result.
		/// </summary>
		private SeriesRenderer groupRenderer(ChartGroup cg)
		{
			SeriesRenderer cr = null;
			
			if (cg!=null && cg.Visible)
			{
				if (cg.ChartData.SeriesList.Count > 0 || cg.ChartData.FunctionsList.Count > 0)
				{
					switch (cg.ChartType)
					{
						case Chart2DTypeEnum.XYPlot:
						case Chart2DTypeEnum.Bubble:
							cr = new XyChartRenderer(this, cg);
							break;
						case Chart2DTypeEnum.Area:
							cr = new SeriesRenderer2(this, cg);
							break;
						case Chart2DTypeEnum.Pie:
							cr = new PieChartRenderer(this, cg);
							break;
						case Chart2DTypeEnum.Bar:
							cr = new BarChartRenderer(this, cg);
							break;
						case Chart2DTypeEnum.HiLo:
						case Chart2DTypeEnum.HiLoOpenClose:
						case Chart2DTypeEnum.Candle:
							cr = new HiLoChartRenderer(this, cg);
							break;
						case Chart2DTypeEnum.Polar:
							cr = new PolarChart(this, cg);
							break;
						case Chart2DTypeEnum.Radar:
							cr = new RadarChart(this, cg);
							break;
						case Chart2DTypeEnum.Gantt:
							cr = new GanttRenderer(this, cg);
							break;
						default:
							cr = null;
							break;
					}
				}
			}

			return cr;
		}

		/// <summary>
		/// Draws the alarm zones of the first chart group
		/// </summary>
		/// <param name="g">Graphics surface where rendering should happen</param>
		/// <param name="r">Plot (drawing) region</param>
		private void renderCharts(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			// Only group 0 is handled here, and a new renderer is built on every call.
			SeriesRenderer cgr = groupRenderer(this.Chart.ChartGroups[0]);
			if (cgr != null)
			{
				cgr.DrawAlarmZones(g, r);
			}
		}

		/// <summary>
		/// Draws two faces of a depth box sharing the corner (x, y). The first polygon runs up by
		/// dh and back by (dx, dy); the second runs along by dw and back. Each face is filled with
		/// one of View3D's two shaded variants of the brush color, and the brush's color is
		/// restored before returning.
		/// </summary>
		private void drawCube(Graphics g, int x, int y, int dx, int dy, int dw, int dh, SolidBrush cb, Pen pen)
		{
			Point[] lArr = new Point[5];
	
			Color aC = cb.Color;
			Color c0 = view3D.GetShadedColor(aC, BinaryChoiceEnum.First);
			Color c1 = view3D.GetShadedColor(aC, BinaryChoiceEnum.Second);
			cb.Color = c0;

			// Point 4 equals point 0, so the five-point outline returns to its start.
			lArr[0].X=x;     
			lArr[0].Y=y;
			lArr[4].X=x;     
			lArr[4].Y=y;
			lArr[1].X=x;     
			lArr[1].Y=y-dh;
			lArr[2].X=x-dx;  
			lArr[2].Y=y-dh-dy;
			lArr[3].X=x-dx;  
			lArr[3].Y=y-dy;
			g.FillPolygon(cb,lArr);
			g.DrawPolygon(pen,lArr);
			
			// Points 0, 3 and 4 are reused; only points 1 and 2 change, turning the first face
			// into the face along dw.
			lArr[1].X=x+dw;  
			lArr[1].Y=y;
			lArr[2].X=x+dw-dx;  
			lArr[2].Y=y-dy;

			cb.Color = c1;
			g.FillPolygon(cb,lArr);
			g.DrawPolygon(pen,lArr);
			
			cb.Color = aC;
		}

		/// <summary>
		/// Without a 3D border the rectangle comes back unchanged. Otherwise it shrinks by
		/// |OffsetX| and |OffsetY|, shifts right by a positive X offset and down by a positive Y
		/// offset, and the depth faces are drawn in the freed strip. Example: r = (0,0,200,100)
		/// with offsets (10,-5) gives (10,0,190,95); the right and top edges still match r, so the
		/// second branch draws from corner (10,95) with width 190.
		/// </summary>
		private Rectangle my_fixBackboard(Graphics g, Rectangle r)
		{
			if (!this.HasBorder3D)
				return r;
			
			Rectangle retVal = Rectangle.Empty;
			int lX3D = (int)view3D.OffsetX;
			int lY3D = (int)view3D.OffsetY;
	
			Size fSize = r.Size;
			retVal.Size = new Size(fSize.Width - Math.Abs(lX3D), fSize.Height - Math.Abs(lY3D) );
		
			int x = lX3D > 0 ? lX3D + r.Location.X : r.Location.X;
			int y = lY3D < 0 ? r.Location.Y : lY3D + r.Location.Y;

			retVal.Location = new Point(x, y);

			SolidBrush myBrush = new SolidBrush(this.Style.BackColor);
			Pen myPen = new Pen(this.Style.ForeColor);
			// Which edges of the shrunken rectangle still meet r picks the corner the faces hang
			// from, and the signs of the width and height passed to drawCube.
			if (r.Left == retVal.Left && r.Top == retVal.Top)
				drawCube(g, retVal.Right, retVal.Bottom, lX3D, lY3D, -retVal.Width, retVal.Height, myBrush, myPen);
			else if (r.Right == retVal.Right && r.Top == retVal.Top)
				drawCube(g, retVal.Left, retVal.Bottom, lX3D, lY3D, retVal.Width, retVal.Height, myBrush, myPen);
			else if (r.Right == retVal.Right && r.Bottom == retVal.Bottom)
				drawCube(g, retVal.Left, retVal.Top, lX3D, lY3D, retVal.Width, -retVal.Height, myBrush, myPen);
			else if (r.Left == retVal.Left && r.Bottom == retVal.Bottom)
				drawCube(g, retVal.Right, retVal.Top, lX3D, lY3D, -retVal.Width, -retVal.Height, myBrush, myPen);

			// The brush and pen are created on each call and disposed here.
			if (myBrush != null) myBrush.Dispose();
			if (myPen != null) myPen.Dispose();

			return retVal;
		}

		public virtual void DrawContent2(System.Drawing.Graphics g, System.Drawing.Rectangle r)
		{
			if (Visible)
			{
				Rectangle plotArea = new Rectangle(m_location, m_size);

				// Circular plots paint the base background clipped to the ellipse of the X axis
				// plot rectangle; the previous clip is put back afterwards.
				if (this.chartArea.AxisX.IsCircular)
				{
					Region oldClip = g.Clip;
					GraphicsPath gp = new GraphicsPath();
					gp.AddEllipse(this.chartArea.AxisX.PlotRectangle);
					g.SetClip(gp);

					base.Draw(g, r);

					g.SetClip(oldClip, CombineMode.Replace);
					gp.Dispose();
				}
				else if (m_ChartStyle.Border.BorderStyle != C1.Win.C1ChartBase.BorderStyleEnum.None)
				{
					// With a border, the rectangle grows by one pixel on each side before the
					// backboard is cut from it.
					plotArea.Inflate(1, 1);
					plotArea = my_fixBackboard(g, plotArea);
					m_ChartStyle.Draw(g, plotArea, m_text, null);
				}
				else if (HasBorder3D)
				{
					plotArea = my_fixBackboard(g, plotArea);
					m_ChartStyle.Draw(g, plotArea, m_text, null);
				}
				else
				{
					base.Draw(g, r);
				}

				// Handlers receive plotArea, which is the backboard-adjusted rectangle in the
				// border and 3D cases, and the stored location and size otherwise.
				if (chart.HasPaintPlotAreaHandlers)
					chart.RaisePaintPlotArea(chart.ChartArea.PlotArea, new System.Windows.Forms.PaintEventArgs(g, plotArea));

				// Alarm zones are drawn after the background and after any handler painting.
				renderCharts(g, r);
			}
		}

		public override void Draw(Graphics g, Rectangle r)
		{
			if (Visible == true)
			{
				// Groups are visited from last to first, and group 0's type is the reference for
				// CanCombine, so at least one group must exist.
				ChartGroups cgc = this.Chart.ChartGroups;
				plot3DCount = 0;
				Chart2DTypeEnum cFirstType = cgc[0].ChartType;

				for (int i = cgc.Count -1; i >= 0; i--)
				{
					SeriesRenderer cgr = groupRenderer(cgc[i]);
					bool isFirst = 
						(
							(i == 0) ||				// first group always draws
							CanCombine(cFirstType, cgc[i].ChartType)
						);

					// A group without a renderer draws nothing but is still counted when it is
					// Is3DPlot.
					if (cgr != null)
					{
						if (isFirst)
						{
							cgr.RenderFrame(g, r);
						}
						
					}

					if (cgc[i].Is3DPlot)
					{
						plot3DCount++;
					}
				} // for()
			} // if (visible)
		}

		/// <summary>
		/// Gantt, Pie, Polar and Radar are not Cartesian.
		/// </summary>
		internal bool IsCartesian(Chart2DTypeEnum cType)
		{
			switch (cType)
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Bubble:
				case Chart2DTypeEnum.Candle:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Area:
					return true;
			}
			return false;
		}

		internal bool IsPolar(Chart2DTypeEnum cType)
		{
			return Chart2DTypeEnum.Polar == cType || Chart2DTypeEnum.Radar == cType;
		}

		/// <summary>
		/// Types combine when both are Cartesian, when either is Pie, or when both are Polar or
		/// Radar. For example, Bar with Area is true, Gantt with XYPlot is false, and Gantt with
		/// Pie is true.
		/// </summary>
		internal bool CanCombine(Chart2DTypeEnum cType1, Chart2DTypeEnum cType2)
		{
			if (IsCartesian(cType1) && IsCartesian(cType2))
			{
				return true;
			}

			if (cType1==Chart2DTypeEnum.Pie || cType2==Chart2DTypeEnum.Pie)
			{
				return true;
			}

			if (IsPolar(cType1) && IsPolar(cType2)) 
			{
				return true;
			}
			return false;
		}

		internal bool CanCombineFirstTwo()
		{
			ChartGroups cgc = this.Chart.ChartGroups;
			// Needs at least two chart groups.
			return CanCombine(cgc[0].ChartType, cgc[1].ChartType);
		}

		internal bool HasBorder3D
		{
			get
			{
				return view3D.HasDepthEffect && chart.ChartGroups.HasAny3DPlot;
			}
		}

		/// <summary>
		/// Counts the 3D groups that come after cg in the list, scanning from the end as Draw does.
		/// With groups A and B both 3D, B gets 0 and A gets 1; a group that is not found also gets
		/// 0.
		/// </summary>
		internal int Get3DPlotIndex(ChartGroup cg)
		{
			ChartGroups cgc = this.Chart.ChartGroups;

			int cntIs3D = 0;
			for (int i=cgc.Count-1; i>=0; i--)
			{
				if (cgc[i].Equals(cg))
				{
					return cntIs3D;
				}
				if (cgc[i].Is3DPlot)
				{
					cntIs3D++;
				}
			}

			// for safety
			return 0;
		}
	}
}
