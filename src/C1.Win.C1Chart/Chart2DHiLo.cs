/*
 * Draws HiLo, HiLo open-close and candle chart groups. RenderFrame stores a RangePlotCache on the
 * group and then reads each series' point records, where index 0 is X, indices 1 and 2 are the
 * range pair, and indices 3 and 4 are the open and close values. It draws these records through
 * the nested CandleDrawer, which maps data coordinates to pixels with one shared matrix. Functions
 * are drawn before and after the series; trends are drawn behind only when the group has series,
 * and in front always. CandleDrawer.Flush releases the matrix once every series is drawn.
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
	internal class HiLoChartRenderer : SeriesRenderer
	{
		public HiLoChartRenderer(Chart3DPlot plotarea, ChartGroup group) : base(plotarea, group)
		{
		}
        
		private HiLoData HiLoSeries
		{
			get
			{
				return this.Group.HiLoData;
			}
		}
        
		private bool DrawOpen
		{
			get 
			{ 
				return this.HiLoSeries.ShowOpen; 
			}
		}
       
		private bool DrawClose
		{
			get 
			{ 
				return this.HiLoSeries.ShowClose; 
			}
		}

		private bool FullArm
		{
			get 
			{ 
				return this.HiLoSeries.FullWidth; 
			}
		}

		private bool IsHiLo
		{
			get 
			{ 
				return (this.Group.ChartType == Chart2DTypeEnum.HiLo); 
			}
		}

		private bool IsHiLoOpenClose
		{
			get 
			{ 
				return (this.Group.ChartType == Chart2DTypeEnum.HiLoOpenClose); 
			}
		}

		private bool IsCandle
		{
			get 
			{ 
				return (this.Group.ChartType == Chart2DTypeEnum.Candle); 
			}
		}

		/// <summary>
		/// Reversal of the X axis, which together with IsHorizontal decides which screen side arms
		/// and bodies extend to.
		/// </summary>
		internal bool IsReversedX
		{
			get
			{				
				return this.Plot.AxisX.Reversed2;
			}
		}
           
		public override void RenderFrame(System.Drawing.Graphics g, Rectangle ClipRectangle)
		{
			this.Group._plotCache = null;
			if (RenderContext.Visible)
			{
				GraphicsState state = g.Save();
				
				// The clip spans the plot's width and the context's height, grown by one pixel
				// vertically so strokes on the top and bottom edges stay visible.
				Rectangle r = new Rectangle(Plot._left, RenderContext._top, Plot._width, RenderContext._height);
				r.Inflate(0, 1);
				g.SetClip(r);

				ChartData data = this.Group.ChartData;

				ChartAxis axisX = this.Plot.AxisX;
				ChartAxis axisY; 
				if(this.Group.DrawingOrder == 0) 
					axisY = this.Plot.AxisY; 
				else 
					axisY = this.Plot.AxisY2;
                    
				RangePlotCache plotCache = new RangePlotCache(this.RenderContext, Group);
				this.Group._plotCache = plotCache;
                    
				bool IsXLog = axisX.IsLogarithmic;
				bool IsYLog = axisY.IsLogarithmic;
                    
				int i1 = 0;

				double scaleX = axisX.PixelScale;
				double scaleY = axisY.PixelScale;

				double originX = axisX.PixelOrigin;
				double originY = axisY.PixelOrigin;

				double minX = axisX.Minimum;
				double maxX = axisX.Maximum;

				plotCache.SetTransform(IsHorizontal, scaleX, scaleY, originX, originY);
                    
				data.FunctionsList.DrawByPlotMode(g, false);
                    
				int nOfSeries = data.SeriesList.Count;
                    
				if(nOfSeries > 0)
				{
					data.TrendsList.DrawFiltered(g, this.Group, false);
                    
					CandleDrawer drawer = new CandleDrawer(g, this.CreateMappingWithOffset(scaleX, scaleY, originX, originY));
						
					foreach(ChartDataSeries t_dataseries in data.SeriesList)
					{
						if(t_dataseries.PointData.Length > 0)
						{
							if(t_dataseries.Display == SeriesDisplayEnum.Show || t_dataseries.Display == SeriesDisplayEnum.ExcludeHoles)
							{
								Pen aPen = null;

								// The handler may supply a brush; it replaces the line color for
								// the pen and can also fill candle bodies.
								DrawDataSeriesEventArgs ddsea = new DrawDataSeriesEventArgs(this.Index, 
									data.SeriesList.IndexOfSeries(t_dataseries), this.Bounds);

								this.Chart.OnDrawDataSeries(t_dataseries, ddsea);
								if(ddsea.Brush != null)
								{
									aPen = new Pen(ddsea.Brush, (float)t_dataseries.LineStyle.Thickness);
								}
								else
								{
									aPen = t_dataseries.LineStyle.CreatePen();
								}

								if (aPen != null)
								{
									double symbolSize;
                                                    
									// Symbol size is converted from pixels to X data units; for
									// non-candle charts the arms also add half of the line
									// thickness plus one. Example: Size 8, thickness 1 and
									// PixelScale 2 give (8 + 1) / 2 = 4.5 units.
									if(IsCandle)
									{
										symbolSize = t_dataseries.SymbolStyle.Size / scaleX;
									}
									else
									{
										symbolSize = (t_dataseries.SymbolStyle.Size + 0.5 *(t_dataseries.LineStyle.Thickness + 1) )/ scaleX;
									}

									
									// When exactly one of horizontal orientation and reversed X
									// holds, the sign flips so the arms keep their side on screen.
									if(!this.IsHorizontal.Equals(this.IsReversedX))
									{
										symbolSize = -symbolSize;
									}

									for(int i = 0 ; i < t_dataseries.m_cpdata.Count; i++)
									{
										// A point style swaps in its own pen for this point only;
										// the series pen is kept here and restored after the point
										// is drawn.
										Pen aSymbPen = aPen;
										
										PointStyle xstyle = (PointStyle) data.PointStylesList.FindPointStyle(data.SeriesList.IndexOfSeries(t_dataseries),i);
										if(xstyle != null)
										{
											aPen = xstyle.LineStyle.CreatePen();
										}

										double[] hldata_in = t_dataseries.m_cpdata[i];
                                                            
										
										// On log axes non-positive values cannot be mapped, so
										// they become holes before the checks below.
										if(IsXLog)
										{
											if(hldata_in[0] <= 0)
											{
												hldata_in[0] = data.Hole;
											}
										}
										if(IsYLog)
										{
											for(i1 = 1; i1 < hldata_in.Length; i1++)
											{
												if(hldata_in[i1] <= 0)
												{
													hldata_in[i1] = data.Hole;
												}
											}
										}

										// A point is drawn only when X and both range values are
										// present and X lies inside the axis range; the range test
										// uses the raw X, before any log conversion.
										if(!t_dataseries.IsHole(hldata_in[0]) && !t_dataseries.IsHole(hldata_in[1]) &&  
											!t_dataseries.IsHole( hldata_in[2]) &&  (hldata_in[0] >= minX && hldata_in[0] <= maxX) )
										{
											if(IsXLog)
											{
												hldata_in[0] = axisX.ToLogScale(hldata_in[0]);
											}
											if(IsYLog)
											{
												for(i1 = 1; i1 < hldata_in.Length; i1++)
												{
													if(!t_dataseries.IsHole(hldata_in[i1]))
													{
														hldata_in[i1] = axisY.ToLogScale(hldata_in[i1]);
													}
												}
											}
											if(this.IsCandle)
											{
												// A candle needs both the open and the close values;
												// without them, nothing is drawn for the point.
												if(!t_dataseries.IsHole(hldata_in[3]) && !t_dataseries.IsHole(hldata_in[4]))
												{
													// israise is true when value 4 is below value 3.
													// Values 1 and 2 are swapped so that value 1 is the
													// larger one, and each wick then runs from that
													// extreme to the nearer end of the body.
													bool israise = hldata_in[4] < hldata_in[3];
													double swapdata = 0;
													if (hldata_in[1] < hldata_in[2])
													{
														swapdata = hldata_in[1];
														hldata_in[1] = hldata_in[2];
														hldata_in[2] = swapdata;
													}
													if(israise)
													{
														drawer.DrawLine(aPen, hldata_in[0], hldata_in[1], hldata_in[0], hldata_in[3]);
														drawer.DrawLine(aPen, hldata_in[0], hldata_in[2], hldata_in[0], hldata_in[4]);
													}
													else
													{
														drawer.DrawLine(aPen, hldata_in[0], hldata_in[1], hldata_in[0], hldata_in[4]);
														drawer.DrawLine(aPen, hldata_in[0], hldata_in[2], hldata_in[0], hldata_in[3]);
													}
													double txValue;
													if(israise)
													{
														txValue = hldata_in[4];
													}
													else 
													{
														txValue = hldata_in[3];
													}
                                                                    
													// The body spans the full symbol width centered on
													// X, starting at the smaller of values 3 and 4 and
													// extending by their difference.
													ChartRect myrect = new ChartRect(hldata_in[0] - symbolSize/2, 
														txValue, 
														symbolSize, 
														Math.Abs(hldata_in[4] - hldata_in[3]));
													Color stColor;
													// Candles whose direction equals FillFalling are
													// filled with the pen color or the handler's brush;
													// the others are filled transparent, or with the
													// point style's or the series' symbol color.
													if(israise == HiLoSeries.FillFalling)
													{
														stColor = aPen.Color;
													}
													else 
													{
														if(HiLoSeries.FillTransparent)
														{
															stColor = Color.Transparent;
														}
														else
														{
															if(xstyle != null)
															{
																stColor = xstyle.SymbolStyle.Color;
															}
															else
															{
																stColor = t_dataseries.SymbolStyle.Color;
															}
														}
													}
													// Equal open and close values give a flat body,
													// which is drawn as a horizontal line.
													if(myrect.Height == 0.0)
													{
														drawer.DrawLine(aPen, myrect.Left, myrect.Top, myrect.Right, myrect.Top);
													}
													else
													{
														Brush aBrush = null;
														if(ddsea.Brush != null && israise == HiLoSeries.FillFalling)
														{
															aBrush = ddsea.Brush;
														}
														else
														{
															aBrush = new SolidBrush(stColor);
														}

														drawer.DrawBox(aPen, aBrush, myrect);

														// Only brushes created here are disposed; the
														// handler's brush is released after the whole
														// series.
														if(ddsea.Brush == null || israise != HiLoSeries.FillFalling)
														{
															aBrush.Dispose();
														}
													}
												}
											}
											else
											{
												// The vertical range line is drawn for both HiLo
												// types. Open-close also adds a tick at value 3 on
												// the minus-symbolSize side and one at value 4 on
												// the plus side; FullArm sets step so that each tick
												// spans both sides.
												drawer.DrawLine(aPen, hldata_in[0], hldata_in[1], hldata_in[0], hldata_in[2]);
												if(this.IsHiLoOpenClose)
												{
													double step = 0.0;
													if(!t_dataseries.IsHole(hldata_in[3]) && DrawOpen)
													{
														if(this.FullArm)
														{
															step = symbolSize;
														}
														drawer.DrawLine(aPen
															, hldata_in[0] + step, hldata_in[3], hldata_in[0] - symbolSize, hldata_in[3]);
													}
													if(!t_dataseries.IsHole(hldata_in[4]) && DrawClose)
													{
														if(this.FullArm)
														{
															step = -symbolSize;
														}
														drawer.DrawLine(aPen
															, hldata_in[0] + step, hldata_in[4], hldata_in[0] + symbolSize, hldata_in[4]);
													}
												}
											}
												
										}
										if(xstyle != null)
										{
											aPen.Dispose();
											aPen = aSymbPen;
										}
									}
									aPen.Dispose();
								}
								if(ddsea.Brush != null)
								{
									if(ddsea.DisposeBrush)
									ddsea.Brush.Dispose();
								}
							}
						}
					}

					// Releases the shared matrix; the drawer must not be used after this.
					drawer.Flush();
					}
				else
				{
					plotCache.SetTransform(IsHorizontal, axisX.PixelScale, axisY.PixelScale, axisX.PixelOrigin, axisY.PixelOrigin);
				}

				data.TrendsList.DrawFiltered(g, this.Group, true);
				
				//	function series
				data.FunctionsList.DrawByPlotMode(g, true);

				g.Restore(state);
			}
		}

		/// <summary>
		/// Draws lines and boxes given in data coordinates by mapping them through one matrix to
		/// pixels, and holds that matrix for every series of a frame.
		/// </summary>
		private class CandleDrawer
		{
			private Graphics graphics = null;
			private ChartMatrix matrix = null;

			public CandleDrawer(Graphics graphic, ChartMatrix mat)
			{
				graphics = graphic;
				matrix = mat;
			}

			public void DrawLine(Pen pen, double x1, double y1, double x2, double y2)
			{
				ChartPoint[] points = new ChartPoint[2];
				points[0] = new ChartPoint(x1, y1);
				points[1] = new ChartPoint(x2, y2);
				if(matrix != null)
				{
					matrix.TransformChartPoints(points);
				}
				graphics.DrawLine(pen, (float)points[0].X, (float)points[0].Y, (float)points[1].X, (float)points[1].Y);
			}

			public void DrawBox(Pen pen, Brush brush, ChartRect rect)
			{
				ChartRect screenRect = matrix.TransformRect(rect);
				RectangleF rf = screenRect.ToRectangleF();
				// Boxes that map to zero or negative width or height are not drawn.
				if(rf.Width > 0f && rf.Height > 0f)
				{
					graphics.FillRectangle(brush, rf.X, rf.Y, rf.Width, rf.Height);
					graphics.DrawRectangle(pen, rf.X, rf.Y, rf.Width, rf.Height);
				}
			}

			public void Flush()
			{
				if(matrix != null)
				{
					matrix.Release();
				}
			}
		}

	}
}
