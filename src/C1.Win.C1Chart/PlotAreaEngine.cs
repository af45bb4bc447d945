/*
 * Renders polar and radar chart groups and keeps pixel hit records for plotted points. Each
 * RenderFrame clips drawing to the ellipse inscribed in the x-axis plot rectangle and stores a
 * fresh data mapper in Group._plotCache. It then turns every (angle, value) point into Cartesian
 * coordinates with cos/sin, measuring the radius from the y-axis minimum, or from the maximum when
 * the y axis is reversed. A ChartMatrix maps those coordinates to pixels before lines, curves,
 * fills and symbols are drawn. PolarChart also paints alarm zones as ring sectors. The Graphics
 * state or clip is saved first and restored at the end of each pass.
 */
using System;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Collections;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.C1Chart
{
	using C1.Win.C1ChartBase;

	/// <summary>
	/// This class handles drawing for polar charts.
	/// </summary>
	[TypeConverter(typeof(C1ChartBase.c1ChartTypeConverter))]
	#region ' Class PolarChart.

	internal class PolarChart : SeriesRenderer
	{
		public PolarChart(Chart3DPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
		}

		#region ' Properties.

		internal Chart2DTypeEnum ChartKind
		{
			get { return this.Group.ChartType; }
		}

		#endregion ' Properties.

		#region ' Methods.

		/// <summary>
		/// Override. Draws the alarm zones. Part of the Draw procedure.
		/// </summary>
		/// <param name="g">The Graphics used to paint.</param>
		/// <param name="fDisplayRect">Where to draw.</param>
		public override void DrawAlarmZones(Graphics g, Rectangle fDisplayRect)
		{
			ChartAxis xaxis = this.Plot.AxisX;

			// Alarm zones are drawn only for a polar x axis; otherwise the method does nothing.
			if (xaxis.IsPolar)
			{
				AlarmZonesCollection col = this.RenderContext.AlarmZones;
				int idx = col.Count;

				if (idx > 0)
				{
					ChartAxis yaxis = this.Plot.AxisY;

					double max = yaxis.Maximum;
					double min = yaxis.Minimum;

					double xmax = xaxis.Maximum;
					double xmin = xaxis.Minimum;

					// GDI+ arc angles run clockwise, so the -1 used for a non-reversed axis makes
					// zones sweep counterclockwise; a reversed axis keeps the clockwise direction.
					int mul = xaxis.Reversed2 ? 1 : -1;
					bool invy = yaxis.Reversed2;

					double scale = yaxis.PixelScale;

					// Zones are clipped to the circular plot, and the saved clip is put back with
					// Replace once every zone is drawn.
					Region saveRgn = g.Clip;
					GraphicsPath path = new GraphicsPath();

					path.AddEllipse(xaxis.PlotRectangle);
					g.SetClip(path);
					path.Dispose();
					path = null;

					// Zones are painted from last to first, so earlier entries in the collection
					// end up on top.
					for (int i = idx - 1; i >= 0; i--)
					{
						AlarmZone a = col[i];

						if (a.Visible)
						{
							Brush brush = a.CreateBrush();
							Pen pen = a.CreatePen();

							// A zone is filled and outlined only when both its brush and pen
							// exist, but whichever one was created is still disposed below.
							if ((brush != null) && (pen != null))
							{
								// In the extents, X/Width hold the start and end angle and
								// Y/Height hold the low and high radial value; Width becomes a
								// span at the subtraction below, while Y/Height stay as bounds.
								ChartRect b = a.Extents;

								double temp = 0;

								// An all-zero angular extent means the full axis range; with xmin
								// 0 and xmax 360 the span becomes 360 - 0 = 360.
								if ((b.Left == 0) && (b.Width == 0))
								{
									b.X = xmin;
									b.Width = xmax;
								}
								else
								{
									// Reversed bounds are swapped; Left 90 and end 30 become start
									// 30 and end 90, giving a span of 60.
									if (b.Left > b.Width)
									{
										temp = b.Width;
										b.Width = b.X;
										b.X = temp;
									}
								}

								b.Width -= b.X;

								// An all-zero radial extent covers the whole y range from min to
								// max.
								if ((b.Top == 0) && (b.Height == 0))
								{
									b.Y = min;
									b.Height = max;
								}
								else
								{
									if (b.Top > b.Height)
									{
										temp = b.Height;
										b.Height = b.Y;
										b.Y = temp;
									}
								}

								double sa = b.X + xaxis.StartAngle;
								double sw = b.Width;

								// GDI+ arcs take degrees, so a radian axis has its start and sweep
								// converted first.
								if (!xaxis.IsDegrees)
								{
									sa = xaxis.CircularInfo.RadiansToDegrees(sa);
									sw = xaxis.CircularInfo.RadiansToDegrees(sw);
								}

								double rr = 0;
								double exr = 0;

								// On a reversed y axis the maximum sits at the centre: with min 0,
								// max 10, scale 5 and a zone from 2 to 6, the outer radius is
								// (10-2)*5=40 and the inner (10-6)*5=20.
								if (invy)
								{
									exr = (max - b.Height) * scale;

									rr = scale;

									if (b.Y < min)
									{
										rr *= (max - min);
									}
									else
									{
										rr *= (max - b.Y);
									}
								}
								else
								{
									// The outer radius comes from the zone top and the inner from
									// its bottom; with min 0, scale 5 and a zone from 2 to 6 this
									// gives 30 and 10. A bottom below min leaves the inner radius
									// 0.
									rr = (b.Height - yaxis.Minimum) * scale;
									exr = 0;

									if (b.Y >= min)
									{
										exr = (b.Y - min) * scale;
									}
								}

								// Zones with no positive outer radius are skipped.
								if (rr > 0)
								{
									// b is reused as the bounding square of the outer circle,
									// centred on the axis centre.
									b.Width = rr * 2;
									b.Height = b.Width;

									b.X = xaxis.Center.X - b.Width / 2;
									b.Y = xaxis.Center.Y - b.Width / 2;

									path = new GraphicsPath();
									path.StartFigure();

									path.AddArc(b.ToRectangleF(), (float)(mul * sa), (float)(mul * sw));

									// The end angle locates the outer arc's end point; mul flips
									// the sine so the point matches the arc direction.
									sa += sw;
									double ea = xaxis.CircularInfo.DegreesToRadians(sa);

									double xto = rr * Math.Cos(ea);
									double yto = mul * rr * Math.Sin(ea);

									// The inner end point lies on the same ray, scaled to the
									// inner radius; an inner radius of 0 puts it at the centre,
									// making a pie wedge.
									double xex = xto * exr / rr;
									double yex = yto * exr / rr;

									xto += xaxis.Center.X;
									yto += xaxis.Center.Y;

									xex += xaxis.Center.X;
									yex += xaxis.Center.Y;

									path.AddLine(new ChartPoint(xto, yto).ToPointF(), new ChartPoint(xex, yex).ToPointF());

									// For a ring sector the square is inset by rr - exr on every
									// side, and the inner arc runs backwards from the end angle;
									// rr 30 and exr 10 shrink a 60-pixel square to 20.
									if (exr > 0)
									{
										xto = rr - exr;
										xex = xto * 2;

										b.X += xto;
										b.Y += xto;
										b.Width -= xex;
										b.Height -= xex;

										path.AddArc(b.ToRectangleF(), (float)(mul * sa), (float)(-mul * sw));
									}

									// Closing the figure joins the last point back to the outer
									// arc's start: from the centre for a wedge, or from the inner
									// arc's start for a ring sector.
									path.CloseFigure();

									g.FillPath(brush, path);
									g.DrawPath(pen, path);

									path.Dispose();
								}
							}

							if (brush != null)
							{
								brush.Dispose();
							}

							if (pen != null)
							{
								pen.Dispose();
							}
						}
					}

					g.SetClip(saveRgn, CombineMode.Replace);
				}
			}
		}

		/// <summary>
		/// Override. Draws the chart. Part of the Draw procedure.
		/// </summary>
		/// <param name="g">The Graphics used to paint.</param>
		/// <param name="fDisplayRect">Where to draw.</param>
		public override void RenderFrame(Graphics g, Rectangle fDisplayRect)
		{
			// The cache is cleared first, so a hidden group leaves no stale mapper behind.
			Group._plotCache = null;

			if (this.RenderContext.Visible)
			{
				// Save graphics
				GraphicsState state = g.Save();

				ChartData d = this.Group.ChartData;
				// Per-point styles are looked up only when the chart has any.
				bool drawStyles = (d.PointStylesList.Count > 0);

				ChartAxis xaxis = this.Plot.AxisX;
				ChartAxis yaxis = this.Plot.AxisY;

				//' Set the Clipping.
				GraphicsPath temp = new GraphicsPath();

				temp.AddEllipse(xaxis.PlotRectangle);

				g.SetClip(temp);

				temp.Dispose();
				temp = null;

				// The mapper is published on the group before drawing; in stacked groups it
				// receives the valid stacked points.
				PolarDataMapper cache = new PolarDataMapper(this.RenderContext, this.Group);
				this.Group._plotCache = cache;

				int cnt = d.SeriesList.Count;

				if (cnt > 0)
				{
					double xscale = xaxis.PixelScale;
					double yscale = yaxis.PixelScale;

					double xorig = xaxis.PixelOrigin;
					double yorig = yaxis.PixelOrigin;

					//' Initialize the mapping.
					ChartMatrix mapping = CreateMapping(xscale, yscale, xorig, yorig, false);

					// In stacked groups the SplineSeries accumulates each series on top of the
					// ones already processed.
					SplineSeries stacked = null;

					if (Group.Stacked)
					{
						stacked = new SplineSeries();
					}

					// The counter follows every entry in SeriesList, including skipped ones, so
					// event and cache indices match list positions.
					int series = -1;

					double mxh = yaxis.Maximum;
					double mnh = yaxis.Minimum;

					bool invx = xaxis.Reversed2;
					bool invy = yaxis.Reversed2;

					foreach (ChartDataSeries series2 in d.SeriesList)
					{
						series++;

						if (series2.PointData.Length > 0)
						{
							if ((series2.Display == SeriesDisplayEnum.Show) || (series2.Display == SeriesDisplayEnum.ExcludeHoles))
							{
								Pen pen = null;

								//' Fit line
								FitTypeEnum fitType = series2.FitType;

								//' Fire user drawing event.
								DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs(Index, series, Bounds);
								// A handler may supply a brush; the pen then uses it at the series
								// line thickness, and otherwise the line style builds the pen.
								Chart.OnDrawDataSeries(series2, e);

								if (e.Brush != null)
								{
									pen = new Pen(e.Brush, (float)series2.LineStyle.Thickness);
								}
								else
								{
									pen = series2.LineStyle.CreatePen();
								}

								SymbolRenderer draw = null;

								if (series2.SymbolStyle.Shape != SymbolShapeEnum.None)
								{
									draw = new SymbolRenderer((C1ChartBase.SymbolShapeEnum)series2.SymbolStyle.Shape, series2.SymbolStyle.Color, series2.SymbolStyle.Size, null);

									if (series2.SymbolStyle.OutlineColor != Color.Empty)
									{
										draw.OutlineColor = series2.SymbolStyle.OutlineColor;
										draw.OutlineWidth = series2.SymbolStyle.OutlineWidth;
									}
								}

								HoleFilteredPoints eHoleMap = new HoleFilteredPoints(d.Hole, series2.PointData.CopyDataOutPD());

								eHoleMap.ExcludeHoles = (series2.Display == SeriesDisplayEnum.ExcludeHoles);

								eHoleMap.HasIndexLists = drawStyles;

								// For stacking, one pass ignoring y holes feeds the first point
								// array and its flags into the accumulator. The hole map is then
								// rebuilt from the stacked points with the original ExcludeHoles
								// setting.
								if (stacked != null)
								{
									eHoleMap.IgnoreYHoles = true;

									eHoleMap.HasFlagLists = true;

									eHoleMap.Split();

									bool excludeHoles = eHoleMap.ExcludeHoles;

									stacked.decompose(eHoleMap[0], false, eHoleMap.GetFlags(0));

									eHoleMap = new HoleFilteredPoints(d.Hole, stacked.Points);

									eHoleMap.ExcludeHoles = excludeHoles;

									eHoleMap.HasIndexLists = drawStyles;
								}

								eHoleMap.Split();

								int idx = 0;

								foreach (ChartPoint[] reals in eHoleMap)
								{
									int len = reals.Length;

									bool[] flags;

									if (stacked != null)
									{
										// Stacked points are cached in data coordinates, before
										// the loop below overwrites them in place with Cartesian
										// values.
										flags = stacked.GetValidFlags();

										for (idx = 0; idx < len; idx++)
										{
											if (flags[idx])
											{
												cache.AddCachedPoint(series, reals[idx]);
											}
										}
									}

									// A point whose absolute Y is above the axis maximum or below
									// the minimum is flagged, and gets no symbol but still joins
									// the line; with min 0 and max 10, Y=12 is flagged.
									bool[] unused = (bool[])Array.CreateInstance(typeof(bool), len);
									unused.Initialize();

									for (idx = 0; idx < len; idx++)
									{
										double x = reals[idx].X + xaxis.StartAngle;
										double y = 0;

										if (invy)
										{
											y = mxh - reals[idx].Y;
										}
										else
										{
											// The radius is measured from the minimum; for min 0,
											// Y 5 and a 90° angle, the result is X 5·cos 90°=0 and
											// Y -(5·sin 90°)=-5, and a reversed x axis flips Y to
											// 5.
											y = reals[idx].Y - mnh;
										}

										x = Group.Polar.ToRadians(x);

										unused[idx] = ((Math.Abs(reals[idx].Y) > mxh) || (Math.Abs(reals[idx].Y) < mnh));

										reals[idx].X = y * Math.Cos(x);
										reals[idx].Y = -(y * Math.Sin(x));

										if (invx)
										{
											reals[idx].Y = -reals[idx].Y;
										}
									}

									PointF[] points = mapping.ToPointFs(reals);

									//' Draw Data.
									if (reals.Length > 1)
									{
										if (pen != null)
										{
											GraphicsPath path = new GraphicsPath();

											if ((fitType == FitTypeEnum.Line) || (points.Length < 4))
											{
												path.AddLines(points);
											}
											else if (fitType == FitTypeEnum.Spline)
											{
												path.AddCurve(points);
											}
											else if (fitType == FitTypeEnum.Beziers)
											{
												int size = points.Length;
												// li is the count of leading points handed to
												// AddBeziers and rem the count left over. Those
												// leftover points are joined by straight lines.
												int li = (ToPixelPair(size - 4, 3) * 3) + 4;
												int rem = size - li;

												if (li > 0)
												{
													PointF[] op = new PointF[li];

													for (idx = 0; idx < li; idx++)
													{
														op[idx] = points[idx];
													}

													path.AddBeziers(op);

													if (rem > 0)
													{
														// The Bezier part is drawn at once because the path
														// is replaced; the leftover polyline starts at point
														// li-1, so rem+1 slots cover indices li-1 to size-1.
														g.DrawPath(pen, path);

														path.Dispose();
														path = new GraphicsPath();

														op = new PointF[rem + 1];

														int oidx = 0;

														for (idx = (li - 1); idx < size; idx++)
														{
															op[oidx] = points[idx];
															oidx++;
														}

														path.AddLines(op);
													}
												}
											}

											g.DrawPath(pen, path);
											path.Dispose();
										}
									}

									if ((draw != null) || (drawStyles))
									{
										int pidx = 0;
										Region currentClip = g.Clip;

										// Symbols are clipped to the render rectangle instead of
										// the ellipse; the previous clip region is restored and
										// then disposed.
										g.SetClip(RenderContext._rect);

										bool[] unusedB = null;

										if (stacked != null)
										{
											unusedB = stacked.GetValidFlags();
										}

										// The indices map positions in this point array back to
										// the original point numbers, which per-point style lookup
										// needs.
										int[] x2 = drawStyles ? eHoleMap.GetIndices(reals) : null;

										for (idx = 0; idx < len; idx++)
										{
											if ((unusedB == null) || unusedB[idx])
											{
												if (!unused[idx])
												{
													// A matching point style takes priority over the
													// series symbol.
													PointStyle ps2 = x2 != null ? d.PointStylesList.FindPointStyle(d.SeriesList.IndexOfSeries(series2), x2[pidx]) : null;

													if (ps2 != null)
													{
														ps2.DrawSymbol(g, points[idx]);
													}
													else if (draw != null)
													{
														draw.Draw(g, points[idx]);
													}
												}
											}

											pidx++;
										}

										g.SetClip(currentClip, CombineMode.Replace);

										currentClip.Dispose();
									}
								}

								if (draw != null)
								{
									draw.ReleaseResources();
									draw = null;
								}

								if (pen != null)
								{
									pen.Dispose();
								}

								// The handler's brush is disposed only when the handler asked for
								// it.
								if (e.DisposeBrush == true)
								{
									if (e.Brush != null)
									{
										e.Brush.Dispose();
									}
								}
							}
						}
					}

					mapping.Release();
				}

				// Restore original state
				g.Restore(state);
			}
		}

		#endregion ' Methods.
	}

	#endregion


	[TypeConverter(typeof(C1ChartBase.c1ChartTypeConverter))]
	#region ' Class RadarChart.

	internal class RadarChart : SeriesRenderer
	{
		public RadarChart(Chart3DPlot plotarea, ChartGroup group)
			: base(plotarea, group)
		{
		}

		#region Properties.

		internal Chart2DTypeEnum ChartKind
		{
			get { return this.Group.ChartType; }
		}

		#endregion

		#region ' Methods.

		/// <summary>
		/// Override. Draws the chart. Part of the Draw procedure.
		/// </summary>
		/// <param name="g">The Graphics used to paint.</param>
		/// <param name="fDisplayRect">Where to draw.</param>
		public override void RenderFrame(Graphics g, Rectangle fDisplayRect)
		{
			Group._plotCache = null;

			if (this.RenderContext.Visible)
			{
				// Save graphics
				GraphicsState state = g.Save();

				ChartData d = this.Group.ChartData;
				bool drawStyles = (d.PointStylesList.Count > 0);

				ChartAxis xaxis = this.Plot.AxisX;
				ChartAxis yaxis = this.Plot.AxisY;

				//' Set the Clipping.
				GraphicsPath temp = new GraphicsPath();

				temp.AddEllipse(xaxis.PlotRectangle);

				g.SetClip(temp);

				temp.Dispose();
				temp = null;

				RadarDataMapper cache = new RadarDataMapper(this.RenderContext, this.Group);
				this.Group._plotCache = cache;

				int cnt = d.SeriesList.Count;

				if (cnt > 0)
				{
					double xscale = xaxis.PixelScale;
					double yscale = yaxis.PixelScale;

					double xorig = xaxis.PixelOrigin;
					double yorig = yaxis.PixelOrigin;

					//' Initialize the mapping.
					ChartMatrix mapping = CreateMapping(xscale, yscale, xorig, yorig, false);

					double mxh = yaxis.Maximum;
					double mnh = yaxis.Minimum;

					bool invx = xaxis.Reversed2;
					bool invy = yaxis.Reversed2;

					bool filled = Group.Radar.Filled;

					// Points are grouped by x value across all series, and each group becomes one
					// spoke; stacking accumulates the values and hands them to the mapper.
					XValueGroupIndex coorder = new XValueGroupIndex(d);

					if (Group.Stacked)
					{
						coorder.AccumulateStacks();

						cache.SetStackedData(coorder);
					}

					int max = coorder.GroupCount;
					// Every group gets an equal angle step; with a circular maximum of 360 and 4
					// groups, spokes are 90° apart. The start is shifted by π/2.
					double dbreak = xaxis.CircularInfo.ToRadians(xaxis.CircularMax / max);
					double start = xaxis.CircularInfo.GetStartRadians() + (Math.PI / 2);

					// This buffer holds one slot per group and is refilled for each series.
					ChartPoint[] lastp = new ChartPoint[max];

					if (filled)
					{
						cache.AreaPoints = new System.Collections.ArrayList();
					}

					// Series are drawn last to first, so the first series ends up on top.
					for (int series = d.SeriesList.Count - 1; series >= 0; series--)
					{
						ChartDataSeries series2 = d.SeriesList[series];

						if (series2.PointData.Length > 0)
						{
							if ((series2.Display == SeriesDisplayEnum.Show) || (series2.Display == SeriesDisplayEnum.ExcludeHoles))
							{
								//' Fit line
								FitTypeEnum fitType = series2.FitType;

								//' Fire user drawing event.
								DrawDataSeriesEventArgs e = new DrawDataSeriesEventArgs(Index, series, Bounds);
								Chart.OnDrawDataSeries(series2, e);

								Pen pen;

								// A filled outline uses a ForeColor pen; an unfilled series with a
								// handler brush builds its pen from that brush; any other case
								// uses the line style.
								if (filled && this.IsOutline)
								{
									pen = new Pen(this.ForeColor);
								}
								else if (!filled && (e.Brush != null))
								{
									pen = new Pen(e.Brush, (float)series2.LineStyle.Thickness);
								}
								else
								{
									pen = series2.LineStyle.BuildPen(true);
								}

								Brush b = null;

								if (filled)
								{
									if (e.Brush != null)
									{
										b = e.Brush;
									}
									else
									{
										b = new SolidBrush(series2.LineStyle.Color);
									}
								}

								SymbolRenderer draw = null;

								// Symbols are drawn only for unfilled radars.
								if ((series2.SymbolStyle.Shape != SymbolShapeEnum.None) && !filled)
								{
									draw = new SymbolRenderer((C1ChartBase.SymbolShapeEnum)series2.SymbolStyle.Shape, series2.SymbolStyle.Color, series2.SymbolStyle.Size, null);

									if (series2.SymbolStyle.OutlineColor != Color.Empty)
									{
										draw.OutlineColor = series2.SymbolStyle.OutlineColor;
										draw.OutlineWidth = series2.SymbolStyle.OutlineWidth;
									}
								}

								int pts = 0;

								for (int i = 0; i < max; i++)
								{
									XValueGroupIndex.SeriesPoint contents = coorder.GetGroup(i).FindBySeries(series);

									// Groups missing this series get NaN, so they are dropped when
									// the points are packed below.
									if (contents == null)
									{
										lastp[i] = ChartPoint.NaN;
										continue;
									}

									// The angle comes from the group position, not the x value
									// itself.
									lastp[i].X = i * dbreak;

									// In a filled radar a hole is pulled to the centre value (min,
									// or max when reversed) unless holes are excluded, so the
									// polygon dips inward.
									if (filled && series2.IsHole(contents.Value) && (series2.Display != SeriesDisplayEnum.ExcludeHoles))
									{
										if (invy)
										{
											lastp[i].Y = mxh;
										}
										else
										{
											lastp[i].Y = mnh;
										}
									}
									else
									{
										lastp[i].Y = contents.Value;
									}

									pts++;
								}

								// Only the pts groups that hold a value are copied, keeping their
								// group order.
								ChartPoint[] quick = new ChartPoint[pts];

								int nidx = 0;

								for (int i = 0; i < max; i++)
								{
									if (!double.IsNaN(lastp[i].X))
									{
										quick[nidx].X = lastp[i].X;
										quick[nidx].Y = lastp[i].Y;

										nidx++;
									}
								}

								HoleFilteredPoints holeMap = new HoleFilteredPoints(d.Hole, quick, series2.Display == SeriesDisplayEnum.ExcludeHoles, drawStyles);

								// pofall is the first point of the first array with more than one
								// point, and poflast is the last point of the latest one. For an
								// unfilled radar they are later joined to close the ring.
								bool firstp = false;
								bool lastpr = false;

								ChartPoint pofall = ChartPoint.NaN;
								ChartPoint poflast = pofall;

								int ridx = 0;

								foreach (ChartPoint[] rbga in holeMap)
								{
									int bl = rbga.Length;

									int[] x2 = drawStyles ? holeMap.GetIndices(rbga) : null;

									bool[] unused = (bool[])Array.CreateInstance(typeof(bool), bl);
									unused.Initialize();

									for (int i = 0; i < bl; i++)
									{
										// With a step of π/2, group 1, axis start 0 and radius 5,
										// the angle is π, giving X -5 and Y about 0; a reversed x
										// axis flips X.
										double xcw = rbga[i].X + start;
										double ycy = 0;

										if (invy)
										{
											ycy = mxh - rbga[i].Y;
										}
										else
										{
											ycy = rbga[i].Y - mnh;
										}

										// Unlike the polar chart, the range check here uses Y
										// directly rather than its absolute value.
										unused[i] = ((rbga[i].Y > mxh) || (rbga[i].Y < mnh));

										rbga[i].X = ycy * Math.Cos(xcw);

										if (invx)
										{
											rbga[i].X = -rbga[i].X;
										}

										rbga[i].Y = -(ycy * Math.Sin(xcw));
									}

									if ((bl > 1) && double.IsNaN(pofall.X) && !filled)
									{
										pofall.X = rbga[0].X;
										pofall.Y = rbga[0].Y;

										firstp = unused[0];
									}

									if ((bl > 1) && !filled)
									{
										poflast.X = rbga[bl - 1].X;
										poflast.Y = rbga[bl - 1].Y;

										lastpr = unused[bl - 1];
									}

									PointF[] points = mapping.ToPointFs(rbga);

									if (cache.AreaPoints != null)
									{
										// Filled radars record each pixel point array with its
										// series index and array position ridx.
										cache.AreaPoints.Add(new SeriesRenderer2.PointSetInfo(this.Group.ChartData.SeriesList.IndexOfSeries(series2), ridx, points, false));
									}

									ridx++;

									if (points.Length > 1)
									{
										GraphicsPath path = new GraphicsPath();

										if (filled)
										{
											path.StartFigure();
										}

										if ((fitType == FitTypeEnum.Line) || (points.Length < 4))
										{
											path.AddLines(points);
										}
										else if ((fitType == FitTypeEnum.Beziers) && !filled)
										{
											int size = points.Length;
											int li = (ToPixelPair(size - 4, 3) * 3) + 4;
											int rem = size - li;

											if (li > 0)
											{
												PointF[] op = new PointF[li];

												for (int idx = 0; idx < li; idx++)
												{
													op[idx] = points[idx];
												}

												path.AddBeziers(op);

												if (rem > 0)
												{
													g.DrawPath(pen, path);

													path.Dispose();
													path = new GraphicsPath();

													op = new PointF[rem + 1];

													int oidx = 0;

													for (int idx = (li - 1); idx < size; idx++)
													{
														op[oidx] = points[idx];
														oidx++;
													}

													path.AddLines(op);
												}
											}
										}
										else
										{
											// In any other case the first point is appended at the
											// end, so the cardinal spline returns to its start.
											PointF[] op = new PointF[points.Length + 1];

											Array.Copy(points, op, points.Length);

											op[op.Length - 1] = op[0];

											path.AddCurve(op);
										}

										if (filled)
										{
											path.CloseFigure();

											g.FillPath(b, path);
										}

										g.DrawPath(pen, path);
										path.Dispose();
									}

									if ((draw != null) || drawStyles)
									{
										int pidx = 0;
										Region currentClip = g.Clip;

										g.SetClip(RenderContext._rect);

										foreach (PointF point in points)
										{
											if (!unused[pidx])
											{
												PointStyle ps2 = x2 != null ? d.PointStylesList.FindPointStyle(series, x2[pidx]) : null;

												if (ps2 != null)
												{
													ps2.DrawSymbol(g, point);
												}
												else if (draw != null)
												{
													draw.Draw(g, point);
												}
											}

											pidx++;
										}

										g.SetClip(currentClip, CombineMode.Replace);

										currentClip.Dispose();
									}
								}

								// An unfilled radar closes the ring with a line from the first to
								// the last point, unless they coincide. Symbols at both ends are
								// drawn again, except where a point was flagged as out of range.
								if (!filled)
								{
									if (!double.IsNaN(pofall.X))
									{
										if (!pofall.EqualsPoint(poflast))
										{
											GraphicsPath path = new GraphicsPath();

											PointF p11 = mapping.TransformToPointF(pofall);
											PointF p22 = mapping.TransformToPointF(poflast);

											path.AddLine(p11, p22);

											g.DrawPath(pen, path);
											path.Dispose();

											if (draw != null)
											{
												Region currentClip = g.Clip;
												g.SetClip(RenderContext._rect);

												if (!firstp)
												{
													PointStyle ps2 = drawStyles ? d.PointStylesList.FindPointStyle(series, 0) : null;

													if (ps2 != null)
													{
														ps2.DrawSymbol(g, p11);
													}
													else if (draw != null)
													{
														draw.Draw(g, p11);
													}
												}

												if (!lastpr)
												{
													PointStyle ps2 = drawStyles ? d.PointStylesList.FindPointStyle(series, pts - 1) : null;

													if (ps2 != null)
													{
														ps2.DrawSymbol(g, p22);
													}
													else if (draw != null)
													{
														draw.Draw(g, p22);
													}
												}

												g.SetClip(currentClip, CombineMode.Replace);

												currentClip.Dispose();
											}
										}
									}
								}

								if (draw != null)
								{
									draw.ReleaseResources();
									draw = null;
								}

								// A handler brush flagged for disposal is released once, and
								// clearing b keeps it from being disposed again.
								if (e.Brush != null)
								{
									if (e.DisposeBrush)
									{
										e.Brush.Dispose();
										e.Brush = null;
										b = null;
									}
								}

								// A brush created here is disposed, but a handler brush not
								// flagged for disposal is left alone.
								if ((b != null) && (b != e.Brush))
								{
									b.Dispose();
								}

								pen.Dispose();
							}
						}
					}

					mapping.Release();
				}

				// Restore original state
				g.Restore(state);
			}
		}

		#endregion ' Methods.
	}

	#endregion


	#region ' Class PlotHitEntry.

	/// <summary>
	/// One hit-test record: a series index, a point index and pixel bounds, with -1, -1 and Empty
	/// when not set.
	/// </summary>
	internal class PlotHitEntry
	{
		#region ' Variables.

		public int SeriesIndex = -1;
		public int PointIndex = -1;
		public Rectangle Bounds = Rectangle.Empty;

		#endregion ' Variables.

		public PlotHitEntry(int s, int p, Rectangle r)
		{
			SeriesIndex = s;
			PointIndex = p;
			Bounds = r;
		}
	}

	#endregion ' Class PlotHitEntry.

	#region ' Class HitEntryList.

	internal class HitEntryList : ArrayList
	{
		#region ' Methods.

		/// <summary>
		/// Searches the list in order and returns the bounds of the first entry matching both
		/// series pi and point next, so the earliest duplicate wins; returns Rectangle.Empty when
		/// nothing matches.
		/// </summary>
		public Rectangle FindBounds(int pi, int next)
		{
			Rectangle r = Rectangle.Empty;

			foreach (PlotHitEntry d in this)
			{
				if (d.SeriesIndex == pi)
				{
					if (d.PointIndex == next)
					{
						return d.Bounds;
					}
				}
			}

			return r;
		}

		#endregion
	}

	#endregion ' Class HitEntryList.
}
