/*
 * Draws a chart group as an XY plot or a bubble chart. RenderFrame picks the X axis and either the
 * primary or the secondary Y axis, and stores a new CartesianPlotCache on the group. It then walks
 * every series, filtering holes and, for stacked groups, accumulating series through a
 * SplineSeries, and draws lines and symbols in 2D or stores segments for a later 3D polygon pass.
 * For bubble groups, isExtendData first scans the extended data to fill the shared min, max and
 * range fields, which ComputeSymbolSize reads to turn each Y1 value into a pixel diameter.
 * Functions and trends are drawn once behind the series and once in front, and the graphics state
 * is saved and restored around the whole frame.
 */
namespace C1.Win.C1Chart
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Windows.Forms;
	using C1.Win.C1ChartBase;
	using System.ComponentModel;
	using System.ComponentModel.Design.Serialization;

	[TypeConverter(typeof(c1ChartTypeConverter))]
	internal class XyChartRenderer : SeriesRenderer
	{
		/// <summary>
		/// Bounds of the bubble size values, written by isExtendData and read by ComputeSymbolSize,
		/// so isExtendData has to run before any bubble is sized in a frame.
		/// </summary>
		private double maxValue = 0;
		private double minValue = 0;
		private double valueRange = 0;
		public XyChartRenderer(Chart3DPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
		}

		internal Chart2DTypeEnum PlotChartType
		{
			get
			{
				return Group.ChartType;
			}
		}

		internal bool IsXyPlot
		{
			get
			{
				return (PlotChartType == Chart2DTypeEnum.XYPlot); 
			}
		}

		internal bool IsBubble
		{
			get
			{
				return (PlotChartType == Chart2DTypeEnum.Bubble); 
			}
		}

		internal double BubbleMaximumSize
		{
			get
			{
				return (double)this.Group.Bubble.MaximumSize;
			}
		}

		internal double BubbleMinimumSize
		{
			get
			{
				return (double)this.Group.Bubble.MinimumSize;
			}
		}

		internal double BubbleScale
		{
			get
			{
				return (double)this.Group.Bubble.SizeRange;
			}
		}

		/// <summary>
		/// Maps a bubble value to a pixel diameter. The value becomes a fraction of the scanned
		/// range (0 at minValue, 1 at maxValue) and is then interpolated between the minimum and
		/// maximum bubble sizes, which are percentages of the smaller plot side. Example with
		/// MinimumSize 5, MaximumSize 20, Area encoding, fraction 0.75 and a 400x300 plot: sqrt(25
		/// + 0.75 * 375) = 17.5 percent, times 300 / 100 gives 52.5, which Math.Round's default
		/// round-half-to-even turns into 52.
		/// </summary>
		private int ComputeSymbolSize(double sv)
		{
			sv -= this.minValue;
            
			// A range this small means every size value is the same, so all bubbles get the middle
			// size instead of dividing by zero.
			if(this.valueRange < 1e-323)
			{
				sv = 0.5;
			}
			else
			{
				sv /= this.valueRange;
			}

			// Area encoding interpolates the squared sizes so that the bubble area, not its
			// diameter, grows linearly with the value; the other method grows the diameter
			// linearly by SizeRange from the minimum size.
			if(this.Group.Bubble.EncodingMethod == BubbleMethodEnum.Area)
				sv = Math.Sqrt(this.BubbleMinimumSize * this.BubbleMinimumSize + sv * (this.BubbleMaximumSize * this.BubbleMaximumSize - this.BubbleMinimumSize * this.BubbleMinimumSize));
			else
				sv = sv * this.BubbleScale + this.BubbleMinimumSize;
    
			Size plotAreaSize = this.RenderContext.Size;
    
            double FactorS;
			// The smaller plot side is the base, so a 100 percent bubble is as wide as the plot's
			// shorter dimension.
			if(plotAreaSize.Width < plotAreaSize.Height)
				FactorS = plotAreaSize.Width;
			else
				FactorS = plotAreaSize.Height;
    
			//	Compute, convert percentage to fraction, and round
			sv *= FactorS / 100;
			return (int)Math.Round(sv);

		}

		/// <summary>
		/// Returns true only for bubble groups that have at least one usable point, after storing
		/// the min, max and range of their size values. A column of extended data is skipped when
		/// any of its rows is a hole. Row 2 supplies the size, so each series' extended data needs
		/// at least three rows.
		/// </summary>
		private bool isExtendData(ChartData data)
		{		
			bool retval = false;
			this.maxValue = 0;
			this.minValue = 0;
			if(!IsBubble)
			{
				return retval;
			}
			// Starting from the opposite extremes lets the first usable value set both bounds; if
			// none is found, the test below fails and false is returned.
			double minval = Double.MaxValue;
			double maxval = Double.MinValue;

			foreach(ChartDataSeries t_dataseries in data.SeriesList)
			{
				double[,] dbinfo = t_dataseries.getExtendedData();
				int iDD = dbinfo.GetLength(0);	
					
				for(int j=0; j<dbinfo.GetLength(1);j++)
				{
					bool iss = false;
					for(int k=0; k<iDD; k++)
					{
						if (data.IsHole(dbinfo[k,j]))
						{
							iss = true;
							break;
						}
					}
					if (iss)
						continue;
					if (dbinfo[2,j]>maxval)
						maxval = dbinfo[2,j];
					if (dbinfo[2,j]<minval)
						minval = dbinfo[2,j];
				}
			}
			if (minval<Double.MaxValue && maxval> Double.MinValue)
			{
				this.maxValue = maxval;
				this.minValue = minval;
				this.valueRange = this.maxValue - this.minValue;
				retval = true;
			}
			return retval;
		}

		public override void RenderFrame(System.Drawing.Graphics g, Rectangle ClipRectangle)
		{
			// The group's cache is cleared first, so it stays null when the context is hidden and
			// no cache from an earlier frame survives.
			this.Group._plotCache = null;
			if(RenderContext.Visible)
			{
				// Depth rendering is never used for bubbles. When it is on, line segments are
				// collected during the series loop and drawn as 3D polygons after every series is
				// processed.
				bool use3d = (this.RenderContext.view3D.HasDepthEffect && (!IsBubble) && Group.Use3D);
				
				GraphicsState state = g.Save();	
				
				// Clip to the padded plot rectangle, grown by one pixel so strokes on its edge are
				// not cut; plain symbols later clip to the inner plot rectangle and then restore
				// this clip.
				Rectangle r = this.Plot.PadRect(this.RenderContext._rect);
				r.Inflate(1,1);
				g.SetClip(r);

				ChartData data = this.Group.ChartData;

				ChartAxis axisX = this.Plot.AxisX;
				ChartAxis axisY;
				// DrawingOrder 0 plots against the primary Y axis; any other value uses the
				// secondary one.
				if(this.Group.DrawingOrder == 0)
					axisY = this.Plot.AxisY;
				else axisY = this.Plot.AxisY2;

				//	Check for Axis change to Logarithmic, and change the values
				bool IsXLog = axisX.IsLogarithmic;
				bool IsYLog = axisY.IsLogarithmic;
				double logX_dMaximum, logX_dMinimum;
				// Axis limits are put into the same log space as the mapped points, so the symbol
				// range test below compares like with like.
				if (IsXLog)
				{
					logX_dMaximum = axisX.ToLogScale(axisX.Maximum);
					logX_dMinimum = axisX.ToLogScale(axisX.Minimum);
				}
				else
				{
					logX_dMaximum = axisX.Maximum;
					logX_dMinimum = axisX.Minimum;
				}
				double logY_dMaximum, logY_dMinimum;
				if (IsYLog)
				{
					logY_dMaximum = axisY.ToLogScale(axisY.Maximum);
					logY_dMinimum = axisY.ToLogScale(axisY.Minimum);
				}
				else
				{
					logY_dMaximum = axisY.Maximum;
					logY_dMinimum = axisY.Minimum;
				}

				// The cache is stored on the group and given the same scale and origin used for
				// the drawing matrix.
				CartesianPlotCache plotCache = new CartesianPlotCache(this.RenderContext, Group);
				this.Group._plotCache = plotCache;

				double scaleX = axisX.PixelScale;
				double scaleY = axisY.PixelScale;

				double originX = axisX.PixelOrigin;
				double originY = axisY.PixelOrigin;

				plotCache.SetTransform(IsHorizontal, scaleX, scaleY, originX, originY);

				//	function series
				data.FunctionsList.DrawByPlotMode(g, false);
				data.TrendsList.DrawFiltered(g, this.Group,false);
                 
				bool foundStyles = (data.PointStylesList.Count > 0);

				int nOfSeries = data.SeriesList.Count;
    
				if(nOfSeries > 0)
				{
					ChartMatrix tm = this.CreateMappingWithOffset(scaleX, scaleY, originX, originY);
        
					int[][] pointsIndexAll = null;
					// For bubble groups, one extent array per series is allocated and handed to
					// the cache; each series' entry is filled in while its bubbles are drawn.
					if (isExtendData(data))
					{
						pointsIndexAll = new int[nOfSeries][];
						plotCache.SetSymbolSizes(pointsIndexAll);
					}

					SplineSeries aBeziers = null;
					// Stacked non-bubble groups pass each series through this one SplineSeries so
					// it builds on the series before it.
					if(this.Group.Stacked && !IsBubble)
						aBeziers = new SplineSeries();
			
					int nOfLines = data.SeriesList.Count;
					HoleFilteredPoints[] aLinesInfo = null;
					if(use3d)
						aLinesInfo = new HoleFilteredPoints[nOfLines];
			
					int numOfS = -1;
					int i1;
					int num = 0;
					foreach(ChartDataSeries t_dataseries in data.SeriesList)
					{
						numOfS++;
						//Process line series
						if(t_dataseries.PointData.Length > 0)
						{
							if(t_dataseries.Display == SeriesDisplayEnum.Show || t_dataseries.Display == SeriesDisplayEnum.ExcludeHoles)
							{
								FitTypeEnum lineType = t_dataseries.FitType;
								// In stacked groups, series whose fit type is Beziers are not
								// drawn at all.
								if(!(aBeziers != null && lineType == FitTypeEnum.Beziers))
								{    
									Pen aPen = null;
                                

									bool needsDecimation = this.NeedsDecimation(axisX,axisY,t_dataseries);
                                
									DrawDataSeriesEventArgs ddsea = null;
									RectangleF bounds;
									if(!use3d)
									{

										// Determine the rectangle for the series.
										bounds = this.GetSeriesBounds(t_dataseries);
										// Empty series bounds fall back to the renderer bounds;
										// otherwise they grow by the line thickness so the event
										// sees the whole stroke area.
										if(bounds.IsEmpty)
										{
											bounds =  this.Bounds;
										}
										else
										{
											// Inflate the rectangle to account for the pen width.
											bounds.Inflate((float)t_dataseries.LineStyle.Thickness, (float)t_dataseries.LineStyle.Thickness);
										}
										ddsea = new DrawDataSeriesEventArgs(this.Index, numOfS, bounds);

										this.Chart.OnDrawDataSeries(t_dataseries, ddsea);
										// A brush supplied by the DrawDataSeries handler replaces
										// the series' line color but keeps its thickness.
										if(ddsea.Brush != null)
										{
											aPen = new Pen(ddsea.Brush, (float)t_dataseries.LineStyle.Thickness);
										}
										else
										{
											aPen = t_dataseries.LineStyle.CreatePen();
										}
									}

									SymbolRenderer symb = null;
									Color oColor;
									// No symbol renderer is created in 3D mode, so symbols are
									// skipped there.
									if(t_dataseries.SymbolStyle.Shape != SymbolShapeEnum.None && 
										(!use3d))
									{
										symb = new SymbolRenderer((C1.Win.C1ChartBase.SymbolShapeEnum) t_dataseries.SymbolStyle.Shape, 
											t_dataseries.SymbolStyle.Color, 
											t_dataseries.SymbolStyle.Size, (Matrix)null);
										oColor = t_dataseries.SymbolStyle.OutlineColor;
										if(! oColor.IsEmpty)
										{
											symb.OutlineColor = t_dataseries.SymbolStyle.OutlineColor;
											symb.OutlineWidth = t_dataseries.SymbolStyle.OutlineWidth;
										}
									}

									
									//find out the data used for drawing
									ChartPoint[] t_pointX = t_dataseries.PointData.CopyDataOutPD();
									// On log axes, unstacked points are mapped to log space now;
									// stacked points only have their non-positive values handled
									// here and are mapped after accumulation, so stacking adds the
									// raw values.
									if (IsXLog || IsYLog)
									{
										if (aBeziers == null)
											t_pointX = MapPointsToAxes(t_pointX, data.Hole, axisX, axisY);
										else
											t_pointX = FillNonPositive(t_pointX, data.Hole, IsXLog, IsYLog);
									}
									HoleFilteredPoints anewSeries = new HoleFilteredPoints(data.Hole, t_pointX);
									anewSeries.ExcludeHoles = (t_dataseries.Display == SeriesDisplayEnum.ExcludeHoles);
									// Index lists are needed whenever a later step calls
									// GetIndices to recover original point positions: bubble
									// sizing, the 3D pass and per-point styles.
									anewSeries.HasIndexLists = ( IsBubble || use3d || foundStyles);
										
									//	Special for stack style chart
									if(aBeziers != null)
									{
										bool isExcludeHoles = anewSeries.ExcludeHoles;
										anewSeries.IgnoreYHoles = !isExcludeHoles;
										anewSeries.HasFlagLists = true;

										// Use the new points (w/o holes) to update the accumulator:
										anewSeries.Split();
										// Only the first hole-free segment feeds the accumulator;
										// when the result is monotonic, the series is drawn as a
										// straight line instead of a curve.
										aBeziers.decompose(anewSeries[0], lineType == FitTypeEnum.Spline, anewSeries.GetFlags(0));
										if(aBeziers.IsMonotonic)
											lineType = FitTypeEnum.Line;

										if (IsXLog || IsYLog)
										{
											t_pointX = MapPointsToAxes(aBeziers.Points, data.Hole, axisX, axisY);
										}
										else
										{
											t_pointX =  aBeziers.Points;
										}

										// The accumulated points replace the series data and are
										// split again for drawing.
										anewSeries = new HoleFilteredPoints(data.Hole, t_pointX);                                                                                 
										anewSeries.ExcludeHoles = isExcludeHoles;
										anewSeries.HasIndexLists = (IsBubble || use3d || foundStyles);
									}
						
									anewSeries.Split();
									// In 3D mode the segments are only stored here; the 2D lines
									// and symbols below are skipped for them.
									if (use3d)
										aLinesInfo[numOfS] = anewSeries;

									foreach(ChartPoint[] line in anewSeries)
									{
										PointF[] aPointF = null;
										if(!use3d)
										{
											aPointF = tm.ToPointFs(line);
											if(aPointF.Length > 1 && aPen != null)
											{
												// Straight lines, segments of fewer than four points
												// and decimated series are drawn as line segments;
												// with decimation the polyline is clipped to the
												// plot rectangle and the returned points are drawn
												// as start/end pairs.
												if(lineType == FitTypeEnum.Line || aPointF.Length < 4 || needsDecimation)
												{
													if(needsDecimation)
													{
														PointF[] gpx = ClipPolyline(this.RenderContext._rect, aPointF);
														if (gpx != null)
															for(int ii=0; ii<gpx.Length;ii+=2)
																g.DrawLine(aPen, gpx[ii], gpx[ii+1]);
													}
													else
														this.DrawLineSegments(g, aPen, aPointF);
										
													
												}
												else if(lineType == FitTypeEnum.Spline)
												{
													this.DrawCurveSegments(g, aPen, aPointF);
												}
												else if(lineType == FitTypeEnum.Beziers)
												{
													int numOfStart = aPointF.Length;
													// DrawBeziers needs 3k+1 points, and bCount has the
													// form 3m+4, which meets that. The leftover points
													// are drawn as a polyline that starts at the last
													// Bezier point, so the two parts join.
													int bCount = (ToPixelPair(numOfStart - 4, 3) * 3) + 4;
													int lCount = numOfStart - bCount;
													if(bCount > 0)
													{
														PointF[] newPoints = new PointF[bCount];
														for(i1 = 0; i1 < bCount; i1++)
														{
															newPoints[i1] = aPointF[i1];
														}
														g.DrawBeziers(aPen, newPoints);
														if(lCount > 0)
														{
															newPoints = new PointF[lCount + 1];
															num = 0;
															for(i1 = (bCount - 1); i1 < numOfStart; i1++)
															{
																newPoints[num] = aPointF[i1];
																num++;
															}
															g.DrawLines(aPen, newPoints);
														}
													}
												}
											}
											
											//	draw the symbols of the series
											i1 = 0;
											if(symb != null)
											{
												if(IsBubble)
												{
													// Each drawn point maps back to its original index,
													// which selects both its Y1 size value and its slot
													// in the extent array.
													int[] aPIL = anewSeries.GetIndices(line);
													
													double[] iseries = null;
													if(t_dataseries.Y1.Length > 0)
														iseries = (double[]) t_dataseries.Y1.CopyDataOut(typeof(double));
													
													if (iseries != null)
													{
														int[] aInIAll = null;

														// Reuse the series' existing extent array if there
														// is one; otherwise start a new zeroed array sized
														// to the Y1 data.
														if(pointsIndexAll!=null && pointsIndexAll[numOfS] != null)
														{
															aInIAll = pointsIndexAll[numOfS];
														}
														else
														{
															aInIAll = new int[iseries.Length];
															aInIAll.Initialize();
														}
														num = 0;
														foreach(PointF pdl in aPointF)
														{	
															i1 = aPIL[num];
															num++;
														
															// Points with no Y1 value, or whose Y1 value is a
															// hole, get no bubble.
															if(i1 >= iseries.Length)
																continue;

															if( t_dataseries.IsHole( iseries[i1]))
															{
																continue;
															}

															symb.Size = ComputeSymbolSize(iseries[i1]);
															symb.Draw(g, pdl);
															// The symbol's Extent is kept at the point's
															// original index, and the array is then written back
															// into the per-series array that was handed to the
															// cache.
															aInIAll[i1] = symb.Extent;
														}
														if(pointsIndexAll != null)
													    	pointsIndexAll[numOfS]=aInIAll;
													}
												}
												else
												{
													int nofcd = aPointF.Length;
													bool[] trulist = null;
													if(aBeziers != null)
													{
														trulist = aBeziers.GetValidFlags();
													}

													int[] indxcd = null;
													if(foundStyles)
														indxcd = anewSeries.GetIndices(line);

													//	Set a Clip rectangle for inner the chart area.
													g.SetClip(this.Plot._rect);

													// Symbols are drawn only for points inside the axis
													// limits and, in stacked groups, only where the
													// accumulator flag is valid. A point style
													// registered for this series and original index
													// replaces the series symbol.
													for(i1 = 0; i1 < nofcd; i1 ++)
													{
														bool isok = true;
														if (trulist != null)
														{
															isok = trulist[i1];
														}

														if(isok && line[i1].X >= logX_dMinimum && line[i1].X <= logX_dMaximum
															&& line[i1].Y >= logY_dMinimum && line[i1].Y <= logY_dMaximum)
														{
															PointStyle xstyle = null;
															if(foundStyles)
																xstyle = (PointStyle) data.PointStylesList.FindPointStyle(numOfS,indxcd[i1]);
															if (xstyle != null)
															{
																xstyle.DrawSymbol(g, aPointF[i1]);
															}
															else
															{
																symb.Draw(g, aPointF[i1]);
															}
															
														}
													}
													// Restore the wider frame clip before the lines of
													// the next segment or series.
													g.SetClip(r);
												}
											}							
										}
            

										//Use the Bezier flags to cache the original data
										if(aBeziers != null)
										{
											// Stacked groups add to the cache, under the series
											// index, only the points the accumulator flags as
											// valid.
											int bSize = line.Length;
											bool[] aBeziersF = aBeziers.GetValidFlags();
											for(i1 = 0; i1 < bSize; i1++)
											{
												if(aBeziersF[i1])
													plotCache.AddCachedPoint(numOfS, line[i1]);
											}
										}
									}

									if(symb != null)
									{
										symb.ReleaseResources();
										symb = null;
									}
									if(aPen != null)
										aPen.Dispose();
									// The handler's brush is disposed only when the handler asked
									// for that through DisposeBrush.
									if(ddsea != null && ddsea.DisposeBrush && ddsea.Brush != null)
										ddsea.Brush.Dispose();
								}
							}                
						}
					}
            
					if(use3d)
					{
						int plotCount = this.RenderContext.plot3DCount;
						int depthCount = this.RenderContext.view3D.Group3DCount;
						int seriesize = 0;
						float floatx, floaty;
						float floatd, floath;
						Pen anotherPen = null;
						SolidBrush anotherBrush = null;
						int pointC = 0;

						this.ComputeScreenBounds(logX_dMinimum, logY_dMinimum, logX_dMaximum, logY_dMaximum, tm);
				
						foreach(ChartDataSeries t_dataseries in data.SeriesList)
						{
							// Excluded series take no depth slot and add no points; these counts
							// size the polygon collection and split the group offset between the
							// series.
							if(t_dataseries.Display != SeriesDisplayEnum.Exclude)
							{
								seriesize++;
								pointC += t_dataseries.Length;
							}
						}
						if(plotCache.Polys3D==null)
						{
							plotCache.Polys3D = new PolygonElementCollection(pointC);
						}

						// Each series gets an equal share of the group offset as its depth step,
						// and floatd and floath push this plot back by (depthCount - plotCount)
						// group offsets.
						floatx = this.RenderContext.view3D.GroupOffsetX / seriesize;
						floaty = this.RenderContext.view3D.GroupOffsetY / seriesize;
						floatd= this.RenderContext.view3D.GroupOffsetX * (depthCount - plotCount);
						floath= this.RenderContext.view3D.GroupOffsetY * (depthCount - plotCount);
				
						if(IsOutline)
						{
							anotherPen = new Pen(this.ForeColor);
						}
						else
						{
							anotherPen = new Pen(Color.Empty);
						}
						anotherBrush = new SolidBrush(Color.Empty);

						// When this test is true, each series' segments are reversed before they
						// are drawn.
						bool ae = this.IsOutsideBounds(-floatx, -floaty);

						int isize = -1;
						for(i1 = 0; i1 < nOfLines; i1++)
						{
							int i_plus = i1;
							// Stacked groups are drawn from the last series to the first.
							if(this.Group.Stacked)
								i_plus = nOfLines - 1 - i1;
					
							ChartDataSeries ads = data.SeriesList[i_plus];
							if(ads.Display != SeriesDisplayEnum.Exclude)
								isize++;
							if(aLinesInfo[i_plus]!=null)
							{
								Brush dBrush = null;
								anotherBrush.Color = ads.LineStyle.Color;
								DrawDataSeriesEventArgs ddsea = new DrawDataSeriesEventArgs(this.Index, i_plus, this.Bounds);
								this.Chart.OnDrawDataSeries(ads, ddsea);
								if(ddsea.Brush != null)
								{
									dBrush = ddsea.Brush;
								}
								else
								{
									dBrush = anotherBrush;
								}
								if(!IsOutline)
									anotherPen.Color = ads.LineStyle.Color;
								if(ae)
									aLinesInfo[i_plus].Reverse();
								foreach(ChartPoint[] lineInfo1 in aLinesInfo[i_plus])
								{
									PointF[] xpoint = tm.ToPointFs(lineInfo1);
									int[] ishapepath = aLinesInfo[i_plus].GetIndices(lineInfo1);
									this.DrawSeriesSegments(g,dBrush,anotherPen,xpoint,floatd-(floatx*isize),floath-(floaty*isize),-floatx,-floaty, ae,i_plus,ishapepath,plotCache.Polys3D, false);
								}
								if(ddsea.Brush != null)
								{
									if(ddsea.DisposeBrush)
										ddsea.Brush.Dispose();
								}
							}
						}
						if(anotherPen != null)
							anotherPen.Dispose();
						if(anotherBrush != null)
							anotherBrush.Dispose();
						plotCache.Polys3D.Reverse();
					}
					tm.Release();
				}

				// Front pass of trends and functions, drawn over the data series.
				data.TrendsList.DrawFiltered(g, this.Group, true);
				
				//	function series
				data.FunctionsList.DrawByPlotMode(g, true);

				g.Restore(state);
			}
		}

	}
}
