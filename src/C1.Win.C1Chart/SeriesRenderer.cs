/*
 * Shared drawing logic for chart series renderers: it builds data-to-screen mappings, paints alarm
 * zones, moves values onto logarithmic axes, and draws the 3D depth faces along a series outline.
 * Before DrawSeriesSegments runs, ComputeScreenBounds must fill the ScreenLeft/Right/Top/Bottom
 * fields and the reversal flags, because the clipping and face code reads them. Origin and
 * ClipsSegments are read here but no method in this class assigns them. DrawSeriesSegments clips
 * each segment with _fit_x/_fit_y, then paints faces through Draw1Shadow, Draw2Shadow,
 * ProcessCross and GetAndCorrectLeftSide, which share LastPolygon and ShouldDrawEdges. The bounds,
 * polyline clipping and chunked drawing helpers are used by derived renderers.
 */
namespace C1.Win.C1Chart
{

	#region class SeriesRenderer

	/// <summary>
	/// Base renderer for a chart series: coordinate helpers, alarm zones,
	/// clipping and the 3D side faces of the series.
	/// </summary>
	internal class SeriesRenderer
	{
		#region Fields
		internal Chart3DPlot RenderContext;
		internal ChartGroup Group;
		/// <summary>
		/// Position of Group in the chart's group collection, taken once when the renderer is
		/// built.
		/// </summary>
		internal int Index;
		/// <summary>
		/// Plot rectangle of the render context, converted to floating point at construction.
		/// </summary>
		internal System.Drawing.RectangleF Bounds;
		
		/// <summary>
		/// Screen-space clip box in pixels, written only by ComputeScreenBounds and read by the
		/// _fit_x/_fit_y clipping, the outside tests in DrawSeriesSegments and the clamping in
		/// ProcessCross and GetAndCorrectLeftSide.
		/// </summary>
		protected float ScreenLeft;
		protected float ScreenRight;
		protected float ScreenTop;
		protected float ScreenBottom;

		/// <summary>
		/// Set by ComputeScreenBounds from the direction of the data-to-screen mapping.
		/// DrawSeriesSegments uses them to pick which boundary gets a bar side face and to flip the
		/// sign of the face-orientation test.
		/// </summary>
		protected bool IsXReversed;
		protected bool IsYReversed;
		/// <summary>
		/// When true, DrawSeriesSegments also computes and draws a face along the Origin line for
		/// each segment, and bar side faces are built even on the non-reversed sides.
		/// </summary>
		protected bool ClipsSegments;
		/// <summary>
		/// One-shot flag: DrawSeriesSegments sets it for SeriesRenderer2 instances, and
		/// ProcessCross clears it after drawing its line, so that line is drawn at most once per
		/// call.
		/// </summary>
		protected bool ShouldDrawEdges;

		/// <summary>
		/// Clone of the most recent face quad drawn by Draw1Shadow or by the bar branch of
		/// DrawSeriesSegments. It is reset to null at the start of each DrawSeriesSegments call.
		/// </summary>
		protected System.Drawing.PointF[] LastPolygon;
		/// <summary>
		/// Screen position of the base line that GetAndCorrectLeftSide projects segments onto and
		/// that ProcessCross draws towards; X is used for horizontal plots and Y otherwise.
		/// </summary>
		protected System.Drawing.PointF Origin;

		#endregion

		/// <summary>
		/// Takes the group's index and the plot rectangle at construction, so later changes to
		/// either are not reflected in Index or Bounds.
		/// </summary>
		internal SeriesRenderer(Chart3DPlot plotarea, ChartGroup group)
		{
			RenderContext = plotarea;
			Group = group;
			Index = plotarea.Chart.ChartGroups.ChartGroupsCollection.IndexOfGroup(group);
			Bounds = ToRectangleF(plotarea._rect);
		}

		#region Auxiliary

		internal AxisChartArea Plot
		{
			get { return this.RenderContext.ChartArea; }
		}

		internal C1Chart Chart
		{
			get { return this.RenderContext.Chart; }
		}

		internal bool IsOutline
		{
			get { return Group.m_outline; }
		}

		internal System.Drawing.Color ForeColor
		{
			get { return this.RenderContext.Style.ForeColor; }
		}

		#endregion

		/// <summary>
		/// An inverted plot area is treated as a horizontal chart: data X runs vertically and data
		/// Y runs horizontally, and every mapping and clipping routine below switches axes on this
		/// flag.
		/// </summary>
		internal bool IsHorizontal
		{
			get { return Plot.Inverted; }
		}

		/// <summary>
		/// overriden in the derived classes
		/// </summary>
		/// <param name="g">g</param>
		/// <param name="rect">rect</param>
		public virtual void RenderFrame(System.Drawing.Graphics g, System.Drawing.Rectangle rect)
		{
		}

		#region Auxiliary conversion between different rect repesentations

		internal int ToPixelPair(int x, int y)
		{
			return C1.Win.C1ChartBase.AxisMath.Divide(x, y);
		}

		internal int ToPixelInt(int x)
		{
			return C1.Win.C1ChartBase.AxisMath.Halve(x);
		}

		internal int ToPixelFromSingle(float x)
		{
			return C1.Win.C1ChartBase.AxisMath.FloatToInt(x);
		}

		internal int ToPixelFromDouble(double x)
		{
			return C1.Win.C1ChartBase.AxisMath.DoubleToInt(x);
		}

		internal System.Drawing.RectangleF ToRectangleF(System.Drawing.Rectangle rect)
		{
			return new System.Drawing.RectangleF(
				(float)rect.X,
				(float)rect.Y,
				(float)rect.Width,
				(float)rect.Height);
		}

		internal System.Drawing.PointF ToPointF(System.Drawing.Point pt)
		{
			return new System.Drawing.PointF((float)pt.X, (float)pt.Y);
		}

		#endregion

		#region screen-plotter tranfomation matrix

		/// <summary>
		/// create a screen matrix using supplied paramertes
		/// </summary>
		/// <param name="x">a scale factor over X axis</param>
		/// <param name="y">a scale factor over Y axis</param>
		/// <param name="dx">horizontal shift</param>
		/// <param name="dy">vertical shift</param>
		/// <param name="inverted">swap the axes</param>
		/// <returns>Matrix populated with supplied parameters</returns>
		internal System.Drawing.Drawing2D.Matrix CreateMatrix(double x, double y, double dx, double dy, bool inverted)
		{
            System.Drawing.Drawing2D.Matrix mat = null;

			if (inverted)
			{
				mat = new System.Drawing.Drawing2D.Matrix(0, (float) x, (float) y, 0, (float) dy, (float) dx);
            }
			else
			{
				mat = new System.Drawing.Drawing2D.Matrix((float)x, 0, 0, (float)y, (float)dx, (float)dy);
			}

			return mat;
		}

        internal System.Drawing.Drawing2D.Matrix CreateOrientedMatrix(double x, double y, double dx, double dy)
		{
			return CreateMatrix(x, y, dx, dy, IsHorizontal);
		}

		/// <summary>
		/// Builds the same layout as CreateMatrix, in double precision, as a ChartMatrix.
		/// </summary>
		internal ChartMatrix CreateMapping(double x, double y, double dx, double dy, bool inverted)
		{
			ChartMatrix mat = null;
			
			if (inverted)
			{
				mat = new ChartMatrix(0d, x, y, 0d, dy, dx);
			}
			else
			{
				mat = new ChartMatrix(x, 0d, 0d, y, dx, dy);
			}

			return mat;
		}

		/// <summary>
		/// Generate transformation matrix for transforming data points
		/// in Plotter coordinates into screen ones.
		/// Three dimensional plot should not reflect view3d.
		/// </summary>
		/// <param name="x">horizontal pixels per one data unit</param>
		/// <param name="y">vertical pixels per one data unit</param>
		/// <param name="dx">horizontal pixel displacement</param>
		/// <param name="dy">vertical pixel displacement</param>
		/// <returns>ChartMatrix</returns>
		internal ChartMatrix CreateMappingWithOffset(double x, double y, double dx, double dy)
		{
			if (!Group.Is3DPlot
				&& RenderContext.view3D.HasDepthEffect
				&& Chart.ChartGroups.ChartGroupsCollection.IndexOfGroup(Group) != 0)
			{
				float view3DX = RenderContext.view3D.OffsetX;
				float view3DY = RenderContext.view3D.OffsetY;

				if (IsHorizontal)
				{
					view3DX = view3DY;
					view3DY = RenderContext.view3D.OffsetX;
				}

				return CreateMapping(x, y, dx + view3DX, dy + view3DY, IsHorizontal);
			}
			else
			{
				return CreateMapping(x, y, dx, dy, IsHorizontal);
			}
		}

		#endregion

		/// <summary>
		/// Draws AlarmZones for the chart series 
		/// </summary>
		/// <param name="gr">graphics</param>
		/// <param name="rect">graph's rectangle</param>
		public virtual void DrawAlarmZones(System.Drawing.Graphics gr, System.Drawing.Rectangle rect)
		{
			ChartAxis xAxis = Plot.AxisX;
			
			if (xAxis.IsCartesian)
			{
				AlarmZonesCollection aZones = RenderContext.AlarmZones;
				int count = aZones.Count;

				if(count > 0)
				{
					ChartAxis yAxis;
					// Groups with DrawingOrder 0 measure zones against the primary Y axis, and all
					// others against AxisY2.
					if (Group.DrawingOrder == 0)
					{
						yAxis = Plot.AxisY;
					}
					else
					{
						yAxis = Plot.AxisY2;
					}

					ChartMatrix mat = CreateMappingWithOffset(xAxis.PixelScale, yAxis.PixelScale,
						xAxis.PixelOrigin, yAxis.PixelOrigin);

					// The caller's clip region is saved here and restored after the loop. The
					// temporary clip is the padded plot rectangle grown by one pixel on each side,
					// so zone borders lying on the plot edge are still drawn.
					System.Drawing.Region clip = gr.Clip;
					System.Drawing.Rectangle gr_rect = Plot.PadRect(this.RenderContext._rect);
					gr_rect.Inflate(1, 1);
					gr.SetClip( gr_rect );

					// Zones are visited from the last index down to the first, so lower-indexed
					// zones are painted over higher-indexed ones.
					for (int i=count-1; i>=0;i--)
					{
						AlarmZone aZone = aZones[i];

						if (aZone.Visible)
						{
							System.Drawing.Brush brush = aZone.CreateBrush();
							System.Drawing.Pen pen = aZone.CreatePen();

							double swap = 0;

							// A zone is drawn only when it yields both a brush and a pen.
							// Whichever of the two was created is disposed below either way.
							if ((brush != null) && (pen != null))
							{
								// Extents keep the far edge in Width (and Height), not a size. A
								// zone with both left and width at 0 spans the whole axis. When
								// the edges are stored in reverse order they are swapped.
								// Subtracting X then turns the far edge into a width. For example,
								// X=8 and Width=3 become X=3 and Width=8, giving a width of 5.
								ChartRect rec = aZone.Extents;

								if (rec.Left == 0 && rec.Width == 0)
								{
									rec.X = xAxis.Minimum;
									rec.Width = xAxis.Maximum;
								}
								else if (rec.Left > rec.Width)
								{
									swap = rec.Width;
									rec.Width = rec.X;
									rec.X = swap;
								}
								rec.Width -= rec.X;

								if (rec.Top == 0 && rec.Height == 0)
								{
									rec.Y = yAxis.Minimum;
									rec.Height = yAxis.Maximum;
								}
								else if (rec.Top > rec.Height)
								{
									swap = rec.Height;
									rec.Height = rec.Y;
									rec.Y = swap;
								}
								rec.Height = rec.Height - rec.Y;

								// Trims the zone to the axis range. A zone lying wholly past one
								// side comes back as a zero rectangle, which the IsEmpty test
								// below skips.
								rec = InflateOnDatas(rec, xAxis, yAxis);

								if(!rec.IsEmpty) 
								{
									// On logarithmic axes both edges are converted separately and
									// the size is rebuilt from them, because the logarithm of a
									// width is not the width in log space.
									if (xAxis.IsLogarithmic) 
									{
										rec.Width = xAxis.ToLogScale(rec.Right);
										rec.X = xAxis.ToLogScale(rec.X);
										rec.Width -= rec.X;
									}
									if (yAxis.IsLogarithmic) 
									{
										rec.Height = yAxis.ToLogScale(rec.Bottom);
										rec.Y = yAxis.ToLogScale(rec.Y);
										rec.Height -= rec.Y;
									}
									
									rec = mat.TransformRect(rec);

									// With a 3D border the zone is moved by the view offsets,
									// rounded to whole pixels, after the matrix transform.
									if(RenderContext.HasBorder3D)
									{
										View3D view3d = RenderContext.view3D;
										int view3DX = ToPixelFromSingle(view3d.OffsetX);
										int view3DY = ToPixelFromSingle(view3d.OffsetY);

										rec.X += view3DX;
										rec.Y += view3DY;
									}

									gr.FillRectangle(brush, (float) rec.X, (float) rec.Y, (float) rec.Width, (float) rec.Height);
									gr.DrawRectangle(pen, (float)  rec.X, (float)  rec.Y, (float)  rec.Width, (float) rec.Height);
								}
							}

							if (brush != null) brush.Dispose();
							if (pen != null) pen.Dispose();
						}
					}

					if(mat != null)
					{
						mat.Release();
					}
					gr.SetClip(clip, System.Drawing.Drawing2D.CombineMode.Replace);
				}
			}
		}

		/// <summary>
		/// Clips a zone rectangle, in axis units, to the minimum and maximum of both axes. Each
		/// side is handled on its own: an edge beyond the range is pulled back to it, and if the
		/// whole rectangle lies past that side the result becomes a zero rectangle. For example,
		/// with X range 0..10 and src X=-2, Width=5, the left edge moves to 0 and the width becomes
		/// 3, keeping the right edge at 3.
		/// </summary>
		private ChartRect InflateOnDatas(ChartRect src, ChartAxis xAxis, ChartAxis yAxis)
		{
			bool isOk = true;

			if(src.Left < xAxis.Minimum)
			{
				if (src.Right < xAxis.Minimum) 
				{
					isOk = false;
				}
				else
				{
					src.Width -= (xAxis.Minimum - src.X);
					src.X = xAxis.Minimum;
				}
			}
			if(src.Right > xAxis.Maximum)
			{
				if (src.Left > xAxis.Maximum) 
				{
					isOk = false;
				}
				else
				{
					src.Width -= (src.Right - xAxis.Maximum);
				}
			}
			if (src.Top < yAxis.Minimum)
			{
				if (src.Bottom < yAxis.Minimum) 
				{
					isOk = false;
				}
				else
				{
					src.Height -= (yAxis.Minimum - src.Top);
					src.Y = yAxis.Minimum;
				}
			}
			if (src.Bottom > yAxis.Maximum)
			{
				if (src.Top > yAxis.Maximum) 
				{
					isOk = false;
				}
				else
				{
					src.Height -= (src.Bottom - yAxis.Maximum);
				}
			}

			if (isOk)
			{
				return src;
			}
			else
			{
				return new ChartRect(0d, 0d, 0d, 0d);
			}
		}

		/// <summary>
		/// Changes the array in place and returns the same array. Only coordinates on logarithmic
		/// axes are touched. A hole or a value at or below zero has no logarithm, so it is replaced
		/// with no_data. Linear coordinates, holes included, pass through unchanged.
		/// </summary>
		protected ChartPoint[] MapPointsToAxes(ChartPoint[] src, double no_data, ChartAxis xAxis, ChartAxis yAxis)
		{
			for (int idx = 0;  idx < src.Length; idx++)
			{
				if (xAxis.IsLogarithmic)
				{
                    if (!Group.ChartData.IsHole(src[idx].X) && src[idx].X > 0)
					{
						src[idx].X = xAxis.ToLogScale(src[idx].X);
					} 
					else 
					{
						src[idx].X = no_data;
					}
				}
				
				if (yAxis.IsLogarithmic)
				{
                    if (!Group.ChartData.IsHole(src[idx].Y) && src[idx].Y > 0)
					{
						src[idx].Y = yAxis.ToLogScale(src[idx].Y);
					} 
					else
					{
						src[idx].Y = no_data;
					}
				}
			}
            
            return src;
		}

		/// <summary>
		/// Single-point form of MapPointsToAxes with the same rules: on a log axis, a hole or a
		/// non-positive value becomes no_data, and any other value is converted with ToLogScale.
		/// </summary>
		protected ChartPoint MapPointToAxes(ChartPoint src, double no_data, ChartAxis xAxis, ChartAxis yAxis)
		{
			if (xAxis.IsLogarithmic)
			{
                if (!Group.ChartData.IsHole(src.X) && src.X > 0)
				{
					src.X = xAxis.ToLogScale(src.X);
				} 
				else 
				{
					src.X = no_data;
				}
			}
				
			if (yAxis.IsLogarithmic)
			{
                if (!Group.ChartData.IsHole(src.Y) && src.Y > 0)
				{
					src.Y = yAxis.ToLogScale(src.Y);
				} 
				else
				{
					src.Y = no_data;
				}
			}

			return src;
		}

		/// <summary>
		/// Marks non-positive values as no_data on the chosen axes without converting to log scale.
		/// Holes are kept as they are, so the series' own hole test still recognises them.
		/// </summary>
		protected ChartPoint[] FillNonPositive(ChartPoint[] src, double no_data, bool checkX, bool checkY)
		{
			for (int idx = 0; idx < src.Length; idx++)
			{
				if (checkX && !Group.ChartData.IsHole(src[idx].X) && src[idx].X <= 0)
				{
					src[idx].X = no_data;
				}

				if (checkY && !Group.ChartData.IsHole(src[idx].Y) && src[idx].Y <= 0)
				{
					src[idx].Y = no_data;
				}
			}

			return src;
		}

		/// <summary>
		/// Tests only the sign of one value: second on horizontal plots and first otherwise. The
		/// test is inverted when the X axis is reversed. For example, on a vertical, non-reversed
		/// plot, first=3 returns true and first=-3 returns false. A value of exactly zero is never
		/// reported as outside.
		/// </summary>
		protected bool IsOutsideBounds(float first, float second)
		{
			bool reversed = Plot.AxisX.Reversed2;
			bool isHor = Plot.Inverted;

			if (isHor)
			{
				if (((second < 0) && !reversed) || ((second > 0) && reversed))
				{
					return true;
				}
			}
			else
			{
				if (((first > 0) && !reversed) || ((first < 0) && reversed))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Maps the data corners (left, top) and (right, bottom) to pixels and stores the
		/// normalised min/max box in the Screen* fields. IsXReversed records whether left lands to
		/// the right of right. IsYReversed records whether top lands above bottom on screen.
		/// </summary>
		protected void ComputeScreenBounds(double left, double top, double right, double bottom, ChartMatrix mat)
		{
			ChartPoint point = new ChartPoint(left, top);

			System.Drawing.PointF ul = mat.TransformToPointF(point);
			point = new ChartPoint(right, bottom);

			System.Drawing.PointF br = mat.TransformToPointF(point);

			IsXReversed = (ul.X > br.X);
			IsYReversed = (ul.Y < br.Y);

			ScreenLeft = System.Math.Min(ul.X, br.X);
			ScreenRight = System.Math.Max(ul.X, br.X);
			ScreenTop = System.Math.Min(ul.Y, br.Y);
			ScreenBottom = System.Math.Max(ul.Y, br.Y);
		}

		/// <summary>
		/// Paints a side face: a quad from points 0 and 1 plus the same two points moved by (dx,
		/// dy). With a solid brush the face uses the First shade of color. During its outline the
		/// pen temporarily takes that shade and then gets back the colour it had just before the
		/// outline. sideNumber 1 or 2 also strokes the edge at point 0 or point 1. A copy of the
		/// quad is left in LastPolygon.
		/// </summary>
		private void Draw1Shadow(System.Drawing.Graphics g, System.Drawing.Brush brush, System.Drawing.SolidBrush sl_brs, System.Drawing.Pen pen, System.Drawing.Color color, System.Drawing.PointF[] shPoints, float dx, float dy, int sideNumber)
		{
			shPoints[2].X = shPoints[1].X + dx;
			shPoints[2].Y = shPoints[1].Y + dy;
			shPoints[3].X = shPoints[0].X + dx;
			shPoints[3].Y = shPoints[0].Y + dy;

			if (brush != null)
			{
				if (sl_brs != null)
				{
					sl_brs.Color = RenderContext.view3D.GetShadedColor(color, BinaryChoiceEnum.First);
					if (!IsOutline)
					{
						pen.Color = sl_brs.Color;
					}
				}

				g.FillPolygon(brush, shPoints);
				System.Drawing.Color sav = pen.Color;
				if (sl_brs != null)
				{
					pen.Color = sl_brs.Color;
				}
				g.DrawPolygon(pen, shPoints);
				pen.Color = sav;
			} 

			if (sideNumber == 1)
			{
				g.DrawLine(pen, shPoints[0], shPoints[3]);
			}
			else if (sideNumber == 2)
			{
				g.DrawLine(pen, shPoints[1], shPoints[2]);
			}
            LastPolygon = ((System.Drawing.PointF[])(shPoints.Clone()));
		}

		/// <summary>
		/// Clips the segment from point 0 to point 1 against the vertical lines ScreenLeft and
		/// ScreenRight by linear interpolation, moving only the endpoint that lies outside. For
		/// example, from (0,0) to (10,10) with ScreenLeft=4, point 0 becomes (4,4). The tests are
		/// strict, so vertical segments never reach the division. A segment wholly outside is left
		/// for DrawSeriesSegments to detect.
		/// </summary>
		private void _fit_x(System.Drawing.PointF[] shPoints)
		{
			if ((shPoints[0].X < ScreenLeft) && (shPoints[1].X > ScreenLeft))
			{
				shPoints[0].Y = shPoints[0].Y + (shPoints[1].Y - shPoints[0].Y) / (shPoints[1].X - shPoints[0].X) * (ScreenLeft - shPoints[0].X);
				shPoints[0].X = ScreenLeft;
			}
			else if ((shPoints[0].X > ScreenLeft) && (shPoints[1].X < ScreenLeft))
			{
				shPoints[1].Y = shPoints[1].Y + (shPoints[1].Y - shPoints[0].Y) / (shPoints[1].X - shPoints[0].X) * (ScreenLeft - shPoints[1].X);
				shPoints[1].X = ScreenLeft;
			}

			if ((shPoints[0].X < ScreenRight) && (shPoints[1].X > ScreenRight))
			{
				shPoints[1].Y = shPoints[1].Y +  (shPoints[1].Y - shPoints[0].Y) / (shPoints[1].X - shPoints[0].X) * (ScreenRight - shPoints[1].X);
				shPoints[1].X = ScreenRight;
			}
			else if ((shPoints[0].X > ScreenRight) && (shPoints[1].X < ScreenRight))
			{
				shPoints[0].Y = shPoints[0].Y + (shPoints[1].Y - shPoints[0].Y) / (shPoints[1].X - shPoints[0].X) * (ScreenRight - shPoints[0].X);
				shPoints[0].X = ScreenRight;
			}
		}

		/// <summary>
		/// Same clipping as _fit_x against the horizontal lines ScreenTop and ScreenBottom,
		/// interpolating X from Y.
		/// </summary>
		private void _fit_y(System.Drawing.PointF[] shPoints)
		{
			if ((shPoints[0].Y < ScreenTop) && (shPoints[1].Y > ScreenTop))
			{
				shPoints[0].X = shPoints[0].X + (shPoints[1].X - shPoints[0].X) / (shPoints[1].Y - shPoints[0].Y) * (ScreenTop - shPoints[0].Y);
				shPoints[0].Y = ScreenTop;
			}
			else if ((shPoints[0].Y > ScreenTop) && (shPoints[1].Y < ScreenTop))
			{
				shPoints[1].X = shPoints[1].X + (shPoints[1].X - shPoints[0].X) / (shPoints[1].Y - shPoints[0].Y) * (ScreenTop - shPoints[1].Y);
				shPoints[1].Y = ScreenTop;
			}

			if ((shPoints[0].Y < ScreenBottom) && (shPoints[1].Y > ScreenBottom))
			{
				shPoints[1].X = shPoints[1].X + (shPoints[1].X - shPoints[0].X) / (shPoints[1].Y - shPoints[0].Y) * (ScreenBottom - shPoints[1].Y);
				shPoints[1].Y = ScreenBottom;
			}
			else if ((shPoints[0].Y > ScreenBottom) && (shPoints[1].Y < ScreenBottom))
			{
				shPoints[0].X = shPoints[0].X + (shPoints[1].X - shPoints[0].X) / (shPoints[1].Y - shPoints[0].Y) * (ScreenBottom - shPoints[0].Y);
				shPoints[0].Y = ScreenBottom;
			}
		}

		/// <summary>
		/// Builds and fills the quad like Draw1Shadow. With a pen, it then strokes both long edges
		/// and the end edge chosen by the absolute value of sideNumber. Negative signs from
		/// GetAndCorrectLeftSide therefore pick the same edges as positive ones. It does not change
		/// LastPolygon.
		/// </summary>
		private void Draw2Shadow(System.Drawing.Graphics g, System.Drawing.Brush brush, System.Drawing.SolidBrush sl_brs, System.Drawing.Pen pen, System.Drawing.Color color, System.Drawing.PointF[] shPoints, float dx, float dy, int sideNumber)
		{
			shPoints[2].X = shPoints[1].X + dx;
			shPoints[2].Y = shPoints[1].Y + dy;
			shPoints[3].X = shPoints[0].X + dx;
			shPoints[3].Y = shPoints[0].Y + dy;

			if (brush != null)
			{
				if (sl_brs != null)
				{
					sl_brs.Color = RenderContext.view3D.GetShadedColor(color, BinaryChoiceEnum.First);
					if (!IsOutline)
					{
						pen.Color = sl_brs.Color;
					}
				}

				g.FillPolygon(brush, shPoints);

				System.Drawing.Color sav = pen.Color;
				if (sl_brs != null)
				{
					pen.Color = sl_brs.Color;
				}
				g.DrawPolygon(pen, shPoints);
				pen.Color = sav;
			} 

			if (pen != null)
			{
				g.DrawLine(pen, shPoints[0], shPoints[1]);
				g.DrawLine(pen, shPoints[2], shPoints[3]);

				if (System.Math.Abs(sideNumber) == 1)
				{
					g.DrawLine(pen, shPoints[0], shPoints[3]);
				}
				if (System.Math.Abs(sideNumber) == 2)
				{
					g.DrawLine(pen, shPoints[1], shPoints[2]);
				}
			}
		}

		/// <summary>
		/// Draws one straight line from the clamped segment start (point 1 when reverse, otherwise
		/// point 0) to the Origin line. The line is horizontal on horizontal plots and vertical
		/// otherwise, and it is moved by (dx, dy). Clearing ShouldDrawEdges afterwards keeps later
		/// calls in the same pass from repeating it.
		/// </summary>
		private void ProcessCross(System.Drawing.Graphics g, System.Drawing.Pen pen, 
			System.Drawing.PointF[] wasShPoints, float dx, float dy, bool reverse)
		{
			if (IsHorizontal)
			{
				if (reverse)
				{
					float yc = C1.Win.C1ChartBase.AxisMath.ClampFloat(wasShPoints[1].Y, ScreenTop, ScreenBottom) + dy;
					g.DrawLine(pen, 
						C1.Win.C1ChartBase.AxisMath.ClampFloat(wasShPoints[1].X, ScreenLeft, ScreenRight) + dx, yc,
						Origin.X + dx, yc);
				}
				else
				{
					float yc = C1.Win.C1ChartBase.AxisMath.ClampFloat(wasShPoints[0].Y, ScreenTop, ScreenBottom) + dy;
					g.DrawLine(pen, 
						C1.Win.C1ChartBase.AxisMath.ClampFloat(wasShPoints[0].X, ScreenLeft, ScreenRight) + dx, yc,
						Origin.X + dx, yc);
				}
			}
			else
			{
				if (reverse)
				{
					float xc = C1.Win.C1ChartBase.AxisMath.ClampFloat(wasShPoints[1].X, ScreenLeft, ScreenRight) + dx;
					g.DrawLine(pen, 
						xc, C1.Win.C1ChartBase.AxisMath.ClampFloat(wasShPoints[1].Y, ScreenTop, ScreenBottom) + dy,
						xc, Origin.Y + dy);
				}
				else
				{
					float xc = C1.Win.C1ChartBase.AxisMath.ClampFloat(wasShPoints[0].X, ScreenLeft, ScreenRight) + dx;
					g.DrawLine(pen, 
						xc, C1.Win.C1ChartBase.AxisMath.ClampFloat(wasShPoints[0].Y, ScreenTop, ScreenBottom) + dy,
						xc, Origin.Y + dy);
				}
			}

			ShouldDrawEdges = false;
		}

		/// <summary>
		/// Projects the part of a segment on the depth side of the Origin line onto that line. It
		/// returns the two ends of the resulting base edge, already clamped to the screen box and
		/// moved by (dx, dy), or null when nothing remains. The sign of dx (horizontal plots) or dy
		/// picks which side counts. sign reports the case: 0 for a whole segment on that side, and
		/// ±1 or ±2 for a crossing segment. The sign is negated when reverse, and left untouched
		/// when no case matches.
		/// </summary>
		private System.Drawing.PointF[] GetAndCorrectLeftSide(System.Drawing.PointF[] wasShPoints, float dx, float dy, ref int sign)
		{
			System.Drawing.PointF[] leftSidePoints = null;
			bool reverse;
		
			if (IsHorizontal)
			{
				// A segment lying wholly past the screen's far edge in the cross direction has no
				// base edge to draw.
				if (wasShPoints[0].Y >= ScreenBottom && wasShPoints[1].Y >= ScreenBottom)
				{
					return null;
				}

				if (wasShPoints[0].Y <= ScreenTop && wasShPoints[1].Y <= ScreenTop)
				{
					return null;
				}

				reverse = (dx > 0);

				if (wasShPoints[0].X >= Origin.X && 
					wasShPoints[1].X >= Origin.X && !reverse)
				{
					leftSidePoints = new System.Drawing.PointF[4];
					leftSidePoints[0].Y = wasShPoints[0].Y;
					leftSidePoints[1].Y = wasShPoints[1].Y;

					sign = 0;
				}
				else if (wasShPoints[0].X <= Origin.X && 
						wasShPoints[1].X <= Origin.X && reverse)
				{
					leftSidePoints = new System.Drawing.PointF[4];
					leftSidePoints[0].Y = wasShPoints[0].Y;
					leftSidePoints[1].Y = wasShPoints[1].Y;

					sign = 0;
				}
				else if ((wasShPoints[0].X < Origin.X) && (wasShPoints[1].X > Origin.X))
				{
					leftSidePoints = new System.Drawing.PointF[4];

					float tmp = wasShPoints[0].Y + (wasShPoints[1].Y - wasShPoints[0].Y) * (Origin.X - wasShPoints[0].X) / 
						(wasShPoints[1].X - wasShPoints[0].X);

					if (reverse)
					{
						leftSidePoints[0].Y = wasShPoints[0].Y;
						leftSidePoints[1].Y = tmp;
					
						sign = 2;
					}
					else
					{
						leftSidePoints[0].Y = tmp;
						leftSidePoints[1].Y = wasShPoints[1].Y;

						sign = 1;
					}
				}
				else if ((wasShPoints[0].X > Origin.X) && (wasShPoints[1].X < Origin.X))
				{
					leftSidePoints = new System.Drawing.PointF[4];

					float tmp = wasShPoints[0].Y + (wasShPoints[1].Y - wasShPoints[0].Y) * (Origin.X - wasShPoints[0].X) / 
						(wasShPoints[1].X - wasShPoints[0].X);

					if (reverse)
					{
						leftSidePoints[0].Y = tmp;
						leftSidePoints[1].Y = wasShPoints[1].Y;

						sign = -1;
					}
					else
					{
						leftSidePoints[0].Y = wasShPoints[0].Y;
						leftSidePoints[1].Y = tmp;

						sign = -2;
					}
				}

				if (leftSidePoints != null)
				{
					leftSidePoints[0].Y = C1.Win.C1ChartBase.AxisMath.ClampFloat(leftSidePoints[0].Y, ScreenTop, ScreenBottom) + dy;
					leftSidePoints[1].Y = C1.Win.C1ChartBase.AxisMath.ClampFloat(leftSidePoints[1].Y, ScreenTop, ScreenBottom) + dy;
					leftSidePoints[0].X = Origin.X + dx;
					leftSidePoints[1].X = Origin.X + dx;
				}

			}
			else
			{
				if (wasShPoints[0].X >= ScreenRight && wasShPoints[1].X >= ScreenRight)
				{
					return null;
				}

				if (wasShPoints[0].X <= ScreenLeft && wasShPoints[1].X <= ScreenLeft)
				{
					return null;
				}

				reverse = (dy > 0);

				if (wasShPoints[0].Y >= Origin.Y && 
					wasShPoints[1].Y >= Origin.Y && !reverse)
				{
					leftSidePoints = new System.Drawing.PointF[4];
					leftSidePoints[0].X = wasShPoints[0].X;
					leftSidePoints[1].X = wasShPoints[1].X;

					sign = 0;
				}
				else if (wasShPoints[0].Y <= Origin.Y && 
						wasShPoints[1].Y <= Origin.Y && reverse)
				{
					leftSidePoints = new System.Drawing.PointF[4];
					leftSidePoints[0].X = wasShPoints[0].X;
					leftSidePoints[1].X = wasShPoints[1].X;

					sign = 0;
				}
				else if ((wasShPoints[0].Y < Origin.Y) && 
						(wasShPoints[1].Y > Origin.Y))
				{
					leftSidePoints = new System.Drawing.PointF[4];

					float tmp = wasShPoints[0].X + (wasShPoints[1].X - wasShPoints[0].X) * (Origin.Y - wasShPoints[0].Y) / 
						(wasShPoints[1].Y - wasShPoints[0].Y);

					if (reverse)
					{
						leftSidePoints[0].X = wasShPoints[0].X;
						leftSidePoints[1].X = tmp;
					
						sign = 2;
					}
					else
					{
						leftSidePoints[0].X = tmp;
						leftSidePoints[1].X = wasShPoints[1].X;

						sign = 1;
					}
				}
				else if ((wasShPoints[0].Y > Origin.Y) && 
						(wasShPoints[1].Y < Origin.Y))
				{
					leftSidePoints = new System.Drawing.PointF[4];

					float tmp = wasShPoints[0].X + (wasShPoints[1].X - wasShPoints[0].X) * (Origin.Y - wasShPoints[0].Y) / 
						(wasShPoints[1].Y - wasShPoints[0].Y);

					if (reverse)
					{
						leftSidePoints[0].X = tmp;
						leftSidePoints[1].X = wasShPoints[1].X;

						sign = -1;
					}
					else
					{
						leftSidePoints[0].X = wasShPoints[0].X;
						leftSidePoints[1].X = tmp;

						sign = -2;
					}
				}

				if (leftSidePoints != null)
				{
					leftSidePoints[0].X = C1.Win.C1ChartBase.AxisMath.ClampFloat(leftSidePoints[0].X, ScreenLeft, ScreenRight) + dx;
					leftSidePoints[1].X = C1.Win.C1ChartBase.AxisMath.ClampFloat(leftSidePoints[1].X, ScreenLeft, ScreenRight) + dx;
					leftSidePoints[0].Y = Origin.Y + dy;
					leftSidePoints[1].Y = Origin.Y + dy;
				}
			}

			if (reverse)
			{
				sign = -sign;
			}

			return leftSidePoints;
		}

		/// <summary>
		/// Draw poligon for series shadow
		/// </summary>
		/// <param name="g">graph</param>
		/// <param name="brush">brush</param>
		/// <param name="pen">pen</param>
        /// <param name="originalPoints">pathPoints</param>
		/// <param name="dx">horizontal shift</param>
		/// <param name="dy">vertical shift</param>
		protected void DrawSeriesSegments(System.Drawing.Graphics g, System.Drawing.Brush brush, System.Drawing.Pen pen, System.Drawing.PointF[] originalPoints, float dx, float dy, float width, float height, bool reverse, int ind, int[] parentPoints, PolygonElementCollection dp, bool no_proc)
		{
			LastPolygon = null;

			// Fewer than two points form no segment. LastPolygon has already been reset, so it
			// stays null.
			if (originalPoints == null || originalPoints.Length < 2)
				return;

            System.Drawing.PointF[] shPoints = new System.Drawing.PointF[4];
            System.Drawing.PointF[] w1, w2, w3;
            w1 = null;
            w2 = null;
            w3 = null;

            // Only SeriesRenderer2 instances build the end-cap quads w1 and w2 and use the
            // ProcessCross edge line.
            bool isBarRen = (this is SeriesRenderer2);
            if (isBarRen)
            {
                w1 = new System.Drawing.PointF[4];
                w2 = new System.Drawing.PointF[4];
            }
			
			System.Drawing.SolidBrush sl_brs = null;
			System.Drawing.Color color = System.Drawing.Color.Empty;

			// Only a solid brush can be reshaded. Its original colour is kept so it can be
			// restored after each shaded face.
			if (brush is System.Drawing.SolidBrush)
			{
				sl_brs = (System.Drawing.SolidBrush) brush;
				color = sl_brs.Color;
			}

			// Inverted plots clip Y before X and use the opposite winding in the face-orientation
			// test below.
			bool fitXY = Plot.Inverted;

            if (isBarRen)
			{
				ShouldDrawEdges = true;
			}

			for (int ip = 0; ip < originalPoints.Length - 1; ip++)
			{
				bool wasCShDrawn = false;
				bool wasShDrawn = false;
				bool wasSecondShDrawn = false;
				bool wasDrawn = false;
				bool wasCLess = false;

				int cross_sign = 0;
				int ser_index = ip;

				if (reverse)
				{
					// In reverse mode ser_index walks from the last pair to the first. For
					// example, 5 points give pairs starting at 3, 2, 1 and 0.
					ser_index = originalPoints.Length - 2 - ip;
				}

				shPoints[0].X = originalPoints[ser_index].X;
				shPoints[0].Y = originalPoints[ser_index].Y;
				shPoints[1].X = originalPoints[ser_index + 1].X;
				shPoints[1].Y = originalPoints[ser_index + 1].Y;

				if (ClipsSegments)
				{
					w3 = GetAndCorrectLeftSide(shPoints, dx, dy, ref cross_sign);

					if (reverse)
					{
						cross_sign = -cross_sign;
					}

					// A negative cross sign means the base face is painted before the main face,
					// and otherwise after it. A zero horizontal shift always paints it after.
					wasCLess = (cross_sign < 0);

					if (dx == 0)
						wasCLess = false;
				}

				if (fitXY)
				{
					_fit_y(shPoints);
					_fit_x(shPoints);
				}
				else
				{
					_fit_x(shPoints);
					_fit_y(shPoints);
				}

				// Each of these four tests catches a segment lying wholly past one screen edge
				// after clipping. A bar renderer turns it into a cap face along that edge, but
				// only on the side allowed by the reversal flags or ClipsSegments, and paints no
				// main face for it. Any other renderer paints only the base face, if there is one,
				// and skips the segment.
				if (shPoints[0].X <= ScreenLeft && shPoints[1].X <= ScreenLeft)
				{
					if (isBarRen && IsHorizontal && (IsXReversed || ClipsSegments))
					{
						w1[0].X = ScreenLeft + dx;
						w1[0].Y = shPoints[0].Y + dy;
						w1[1].X = w1[0].X;
						w1[1].Y = shPoints[1].Y + dy;

						wasShDrawn = true;
						wasDrawn = true;
					}
					else
					{
						if (w3 != null)
						{
							Draw2Shadow(g, brush, sl_brs, pen, color, w3, width, height, cross_sign);
						}
						continue;
					}
				}

				if (shPoints[0].X >= ScreenRight && shPoints[1].X >= ScreenRight)
				{
					if (isBarRen && IsHorizontal && (!IsXReversed || ClipsSegments))
					{
						w1[0].X = ScreenRight + dx;
						w1[0].Y = shPoints[0].Y + dy;
						w1[1].X = w1[0].X;
						w1[1].Y = shPoints[1].Y + dy;

						wasShDrawn = true;
						wasDrawn = true;
					}
					else
					{
						if (w3 != null)
						{
							Draw2Shadow(g, brush, sl_brs, pen, color, w3, width, height, cross_sign);
						}
						continue;
					}
				}

				if (shPoints[0].Y >= ScreenBottom && shPoints[1].Y >= ScreenBottom)
				{
					if (isBarRen && !IsHorizontal && (IsYReversed || ClipsSegments))
					{
						w1[0].X = shPoints[0].X + dx;
						w1[0].Y = ScreenBottom + dy;
						w1[1].X = shPoints[1].X + dx;
						w1[1].Y = w1[0].Y;

						wasShDrawn = true;
						wasDrawn = true;
					}
					else
					{
						if (w3 != null)
						{
							Draw2Shadow(g, brush, sl_brs, pen, color, w3, width, height, cross_sign);
						}
						continue;
					}
				}

				if (shPoints[0].Y <= ScreenTop && shPoints[1].Y <= ScreenTop)
				{
					if (isBarRen && !IsHorizontal && (!IsYReversed || ClipsSegments))
					{
						w1[0].X = shPoints[0].X + dx;
						w1[0].Y = ScreenTop + dy;
						w1[1].X = shPoints[1].X + dx;
						w1[1].Y = w1[0].Y;

						wasShDrawn = true;
						wasDrawn = true;
					}
					else
					{
						if (w3 != null)
						{
							Draw2Shadow(g, brush, sl_brs, pen, color, w3, width, height, cross_sign);
						}
						continue;
					}
				}

				if (isBarRen)
				{
					if (!wasDrawn)
					{
						// The segment was cut at its end: point 1 moved in Y while staying left of
						// ScreenRight. w1 joins the clipped point to the original point clamped
						// into the screen box, giving a cap across the cut.
						if (shPoints[1].Y != originalPoints[ser_index + 1].Y && shPoints[1].X <= ScreenRight)
						{
							w1[0].X = shPoints[1].X + dx;
							w1[0].Y = shPoints[1].Y + dy;
							if (IsHorizontal)
							{
								w1[1].X = shPoints[1].X + dx;
								w1[1].Y = C1.Win.C1ChartBase.AxisMath.ClampFloat(originalPoints[ser_index + 1].Y, ScreenTop, ScreenBottom) + dy;
							}
							else
							{
								w1[1].X = C1.Win.C1ChartBase.AxisMath.ClampFloat(originalPoints[ser_index + 1].X, ScreenLeft, ScreenRight) + dx;
								w1[1].Y = shPoints[1].Y + dy;
							}

							wasShDrawn = true;

							// Without ClipsSegments, the cap is dropped when the original point
							// lies beyond the boundary on the reversed side of the axis.
							if (!ClipsSegments)
							{
								if (IsHorizontal)
								{
									if ((originalPoints[ser_index + 1].X > ScreenRight && IsXReversed)
										|| (originalPoints[ser_index + 1].X < ScreenLeft && !IsXReversed))
									{
										wasShDrawn = false;
									}
								}
								else
								{
									if ((originalPoints[ser_index + 1].Y > ScreenBottom && !IsYReversed)
										|| (originalPoints[ser_index + 1].Y < ScreenTop && IsYReversed))
									{
										wasShDrawn = false;
									}
								}
							}
						}

						// Same cap logic for a cut at the start of the segment, stored in w2, with
						// its points ordered from the clamped original to the clipped point.
						if (shPoints[0].Y != originalPoints[ser_index].Y && shPoints[0].X >= ScreenLeft)
						{
							if (IsHorizontal)
							{
								w2[0].X = shPoints[0].X + dx;
								w2[0].Y = C1.Win.C1ChartBase.AxisMath.ClampFloat(originalPoints[ser_index].Y, ScreenTop, ScreenBottom) + dy;
							}
							else
							{
								w2[0].X = C1.Win.C1ChartBase.AxisMath.ClampFloat(originalPoints[ser_index].X, ScreenLeft, ScreenRight) + dx;
								w2[0].Y = shPoints[0].Y + dy;
							}

							w2[1].X = shPoints[0].X + dx;
							w2[1].Y = shPoints[0].Y + dy;

							wasSecondShDrawn = true;

							if (!ClipsSegments)
							{
								if (IsHorizontal)
								{
									if ((originalPoints[ser_index].X > ScreenRight && IsXReversed)
										|| (originalPoints[ser_index].X < ScreenLeft && !IsXReversed))
									{
										wasSecondShDrawn = false;
									}
								}
								else
								{
									if ((originalPoints[ser_index].Y > ScreenBottom && !IsYReversed)
										|| (originalPoints[ser_index].Y < ScreenTop && IsYReversed))
									{
										wasSecondShDrawn = false;
									}
								}
							}
						}
					}

					if (wasShDrawn)
					{
						// A segment that lies wholly outside shows only its boundary cap, drawn
						// with sideNumber 0 and kept between any base faces. The loop then moves
						// on without painting a main face.
						if (wasDrawn)
						{
							if (w3 != null) 
							{
								if (wasCLess)
								{
									Draw2Shadow(g, brush, sl_brs, pen, color, w3, width, height, cross_sign);
								}
							}

							if (ShouldDrawEdges)
							{
								ProcessCross(g, pen, shPoints, dx, dy, reverse);
							}

							Draw1Shadow(g, brush, sl_brs, pen, color, w1, width, height, 0);
							if (w3 != null)
							{
								if (!wasCLess)
								{
									Draw2Shadow(g, brush, sl_brs, pen, color, w3, width, height, cross_sign);
								}
							}

							continue;
						}
					}

					// Caps are ordered around the main face. Going forward, the start cap w2 is
					// painted before the face and the end cap w1 after it; in reverse the order is
					// swapped.
					if (reverse)
					{
						if (wasShDrawn)
						{
							if (ShouldDrawEdges)
							{
								ProcessCross(g, pen, shPoints, dx, dy, reverse);
							}

							Draw1Shadow(g, brush, sl_brs, pen, color, w1, width, height, 1);
						}
					}
					else
					{
						if (wasSecondShDrawn)
						{
							if (ShouldDrawEdges)
							{
								ProcessCross(g, pen, shPoints, dx, dy, reverse);
							}

							Draw1Shadow(g, brush, sl_brs, pen, color, w2, width, height, 2);
						}
					}
				}

				if (w3 != null) 
				{
					if (wasCLess)
					{
						Draw2Shadow(g, brush, sl_brs, pen, color, w3, width, height, cross_sign);
					}
				}

				if (ShouldDrawEdges)
				{
					ProcessCross(g, pen, shPoints, dx, dy, reverse);
				}

				// The segment is shifted by (dx, dy) before the depth vector (width, height) is
				// added, so points 2 and 3 are the far edge of the face.
				shPoints[0].X += dx;
				shPoints[0].Y += dy;
				shPoints[1].X += dx;
				shPoints[1].Y += dy;

				shPoints[2].X = shPoints[1].X + width;
				shPoints[2].Y = shPoints[1].Y + height;
				shPoints[3].X = shPoints[0].X + width;
				shPoints[3].Y = shPoints[0].Y + height;

				if (brush != null)
				{
					if (no_proc)
					{
						wasCShDrawn = true; 
					}
					else
					{
						// c is twice the signed area of the triangle formed by points 0, 1 and 2,
						// with the winding flipped for inverted plots and again for a reversed X
						// axis. A negative c shades the face. For example, p0=(0,0), p1=(10,0),
						// p2=(12,-3) gives c=-30 on a plain vertical plot.
						float c = 0;
						if (fitXY)
						{
							c = shPoints[0].X * shPoints[2].Y - shPoints[2].X * shPoints[0].Y +
								shPoints[2].X * shPoints[1].Y - shPoints[1].X * shPoints[2].Y +
								shPoints[1].X * shPoints[0].Y - shPoints[0].X * shPoints[1].Y;
							if (IsXReversed)
							{
								c = -c;
							}
						} 
						else
						{
							c = shPoints[0].X * shPoints[1].Y - shPoints[1].X * shPoints[0].Y +
								shPoints[1].X * shPoints[2].Y - shPoints[2].X * shPoints[1].Y +
								shPoints[2].X * shPoints[0].Y - shPoints[0].X * shPoints[2].Y;
							if (IsXReversed)
							{
								c = -c;
							}
						}

						if (c < 0)
						{
							wasCShDrawn = true;
						}
					}

					// no_proc faces always use the First shade, and orientation-selected faces use
					// the Normal shade. The pen follows the brush unless the group is drawn as an
					// outline.
					if (wasCShDrawn && sl_brs != null)
					{
						if (no_proc)
						{
							sl_brs.Color = RenderContext.view3D.GetShadedColor(color, BinaryChoiceEnum.First);
						}
						else
						{
							sl_brs.Color = RenderContext.view3D.GetShadedColor(color, BinaryChoiceEnum.Normal);
						}

						if (!IsOutline)
						{
							pen.Color = sl_brs.Color;
						}
					}

					g.FillPolygon(brush, shPoints);
				}

				if (pen != null)
				{
					g.DrawPolygon(pen, shPoints);
				}

				if (isBarRen)
				{
					LastPolygon = ((System.Drawing.PointF[])(shPoints.Clone()));
				}

				if (w3 != null && !wasCLess)
				{
					Draw2Shadow(g, brush, sl_brs, pen, color, w3, width, height, cross_sign);
				}

				if (reverse)
				{
					if (wasSecondShDrawn)
					{
						Draw1Shadow(g, brush, sl_brs, pen, color, w2, width, height, 2);
					}
				}
				else
				{
					if (wasShDrawn)
					{
						Draw1Shadow(g, brush, sl_brs, pen, color, w1, width, height, 1);
					}
				}

				if (dp != null)
				{
                    PolygonElement node = null;

                    if (parentPoints != null)
					{
                        // parentPoints maps a segment index to the index of its source point.
                        // Without it, -1 is stored. The quad is cloned because shPoints is reused
                        // for the next segment.
                        node = new PolygonElement(ind, parentPoints[ser_index], (System.Drawing.PointF[])(shPoints.Clone()));
					}
					else
					{
                        node = new PolygonElement(ind, -1, (System.Drawing.PointF[])(shPoints.Clone()));
					}

					dp.Add(node);
				}

				// Restores the brush, and the pen in filled mode, to the original colour before
				// the next segment, so shading does not build up.
				if (wasCShDrawn && sl_brs != null)
				{
					sl_brs.Color = color;
					if (!IsOutline)
					{
						pen.Color = sl_brs.Color;
					}
				}
			}
		}

		/// <summary>
		/// Get screen rectangle of the series points
		/// </summary>
		/// <param name="ser">series</param>
		/// <returns>rectangle or RectangleF.Empty</returns>
		internal System.Drawing.RectangleF GetSeriesBounds(ChartDataSeries ser)
		{
			int x1 = 0;
			int y1 = 0;

			if (Group.DataCoordToCoord(ser.MinX, ser.MinY, ref x1, ref y1))
			{
				int x2 = 0;
				int y2 = 0;
				
				if (Group.DataCoordToCoord(ser.MaxX, ser.MaxY, ref x2, ref y2))
				{
					int x = System.Math.Min(x1, x2);
					int y = System.Math.Min(y1, y2);
					
					int width = System.Math.Abs(x1 - x2);
					int height = System.Math.Abs(y1 - y2);
			
					if (width != 0 && height != 0) 
					{
						if (Group.Stacked)
						{
							if (IsHorizontal)
							{
								return new System.Drawing.RectangleF(RenderContext._x, y, RenderContext._width, height);
							}
							else
							{
								return new System.Drawing.RectangleF(x, RenderContext._y, width, RenderContext._height);
							}
						}
						else
						{
							return new System.Drawing.RectangleF(x, y, width, height);
						}

					}
				}
			}

			return System.Drawing.RectangleF.Empty;
		}

		/// <summary>
		/// Same as GetSeriesBounds, but the value range is first widened to include zero. For
		/// example, MinY 5 and MaxY 20 with zero 0 cover values 0 to 20.
		/// </summary>
		internal System.Drawing.RectangleF GetSeriesBoundsToValue(ChartDataSeries ser, double zero)
		{
			int x1 = 0;
			int y1 = 0;

			if (Group.DataCoordToCoord(ser.MinX, System.Math.Min(ser.MinY, zero), ref x1, ref y1))
			{
				int x2 = 0;
				int y2 = 0;
				
				if (Group.DataCoordToCoord(ser.MaxX, System.Math.Max(ser.MaxY, zero), ref x2, ref y2))
				{
					int x = System.Math.Min(x1, x2);
					int y = System.Math.Min(y1, y2);
					
					int width = System.Math.Abs(x1 - x2);
					int height = System.Math.Abs(y1 - y2);
			
					if (width != 0 && height != 0) 
					{
						if (Group.Stacked)
						{
							if (IsHorizontal)
							{
								return new System.Drawing.RectangleF(RenderContext._x, y, RenderContext._width, height);
							}
							else
							{
								return new System.Drawing.RectangleF(x, RenderContext._y, width, RenderContext._height);
							}
						}
						else
						{
							return new System.Drawing.RectangleF(x, y, width, height);
						}
					}
				}
			}

			return System.Drawing.RectangleF.Empty;
		}

		/// <summary>
		/// Clips each segment separately to rec and joins the pieces in order, skipping segments
		/// the helper returns as null. The result can be an empty array when everything is outside,
		/// and is null for fewer than two input points.
		/// </summary>
		protected System.Drawing.PointF[] ClipPolyline(System.Drawing.RectangleF rec, System.Drawing.PointF[] originalPoints)
		{
			if (originalPoints.Length <= 1)
			{
				return null;
			}

			System.Collections.ArrayList func = new System.Collections.ArrayList();

			for (int i = 0; i < originalPoints.Length - 1; i++)
			{
				System.Drawing.PointF p1 = originalPoints[i];
				System.Drawing.PointF p2 = originalPoints[i + 1];
			
				System.Drawing.PointF[] subArr = C1.Win.C1ChartBase.AxisMath.ClipLineToRect(rec, new System.Drawing.PointF[] { p1 , p2 } );

				if (subArr != null) 
				{
					func.AddRange(subArr);
				}
			}
			
			return (System.Drawing.PointF[])(func.ToArray(typeof(System.Drawing.PointF)));
		}

		/// <summary>
		/// Reports true when the series spans more than 10000 times the visible axis range on
		/// either axis. All four extremes must be real values, not holes. For example, X data from
		/// 0 to 1e6 on an axis showing 0 to 50 gives 20000.
		/// </summary>
		protected bool NeedsDecimation(ChartAxis xAxis, ChartAxis yAxis, ChartDataSeries ser )
		{
			double max_x = ser.MaxX;
			double max_y = ser.MaxY;
			
			double min_x = ser.MinX;
			double min_y = ser.MinY;

			return !ser.IsHole(max_x) && !ser.IsHole(max_y) && !ser.IsHole(min_x) && !ser.IsHole(min_y)
				&& (((max_x - min_x ) / ( xAxis.Maximum - xAxis.Minimum ) > 10000)
				|| ((max_y - min_y ) / ( yAxis.Maximum - yAxis.Minimum ) > 10000));
		}

		/// <summary>
		/// Long point arrays are drawn in runs of at most 2001 points, each starting on the last
		/// point of the previous run so the pieces join. For example, 4500 points are drawn as
		/// indices 0..2000, 2000..4000 and 4000..4499, with the last run in a shorter array. lines
		/// chooses straight segments over a curve through the points.
		/// </summary>
		protected void DrawChunkedPolyline(System.Drawing.Graphics gr, System.Drawing.Pen pen, System.Drawing.PointF[] points, bool lines)
		{
			int l = points.Length;
			if (l > 2000)
			{
				System.Drawing.PointF[] arr = new System.Drawing.PointF[2001];
				for (int i = 0; i < l - 1; i+=2000)
				{
					int f = i + 2000;
					if (f >= l)
					{
						f = l - 1;
						arr = new System.Drawing.PointF[f - i + 1];
					}

					System.Array.Copy(points, i, arr, 0, f - i + 1);
					if (lines)
					{
						gr.DrawLines(pen, arr);
					}
					else
					{
						gr.DrawCurve(pen, arr);
					}
				}
			}
			else
			{
				if (lines)
				{
					gr.DrawLines(pen, points);
				}
				else
				{
					gr.DrawCurve(pen, points);
				}
			}
		}

		/// <summary>
		/// Straight-line form of DrawChunkedPolyline.
		/// </summary>
		protected void DrawLineSegments(System.Drawing.Graphics gr, System.Drawing.Pen pen, System.Drawing.PointF[] points)
		{
			DrawChunkedPolyline(gr, pen, points, true);
		}

		/// <summary>
		/// Curve form of DrawChunkedPolyline.
		/// </summary>
		protected void DrawCurveSegments(System.Drawing.Graphics gr, System.Drawing.Pen pen, System.Drawing.PointF[] points)
		{
			DrawChunkedPolyline(gr, pen, points, false);
		}
	}

	#endregion
}
