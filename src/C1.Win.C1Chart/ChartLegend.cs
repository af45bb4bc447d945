/*
 * Builds and draws the chart legend. When the base legend supplies no series information, it
 * flattens the chart groups into a list of legend items, each holding its group index, its item
 * index and the bounds it was drawn in. Labels taken from that list are matched back to their
 * entries by label and hash code, so drawing a swatch or a label can find the object behind it.
 * Data series swatches first raise the chart's draw-series event so a handler can supply a brush,
 * then are drawn according to the group's chart type. Bounds recorded through SetSeriesRect are
 * what hit testing and rectangle lookup search.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Legend for the chart control that adds an optional reversal of chart group order on top of
	/// the base legend.
	/// </summary>
	[System.ComponentModel.TypeConverter(typeof(C1.Win.C1ChartBase.c1ChartTypeConverter))]
	internal class ChartLegend : C1.Win.C1ChartBase.baseChartLegend
	{
		/// <summary>
		/// When true, chart groups are listed last to first; series order within a group follows
		/// that group's own LegendReversed flag instead.
		/// </summary>
		private bool _Reversed = false;

		public ChartLegend(C1.Win.C1ChartBase.baseChartStyle c1Style, C1Chart ctrl) 
			: base (c1Style,ctrl)
		{
		}

		/// <summary>
		/// Prefers whatever the base class returns; only when that is null does it build a new
		/// LegendEntries from the owner's chart groups with the current reversal flag, casting the
		/// owner to the chart control.
		/// </summary>
		protected override C1.Win.C1ChartBase.IChartSeriesInfo GetSeriesInfo()
		{
			C1.Win.C1ChartBase.IChartSeriesInfo info = base.GetSeriesInfo();
			if(info == null) 
			{
				info = new LegendEntries(((C1Chart)m_owner).ChartGroups.ChartGroupsCollection, _Reversed);
			}

			return info;
		}

		/// <summary>
		/// ArrayList of LegendItem objects in display order, exposing labels and per-item bounds
		/// through the series-info interface.
		/// </summary>
		internal class LegendEntries : ArrayList, C1.Win.C1ChartBase.IChartSeriesInfo
		{
			/// <summary>
			/// ItemIndex is a series index only when Entry is a data series; for trend lines,
			/// functions and point styles it is an index into their own list, so two items in one
			/// group can share it.
			/// </summary>
			internal class LegendItem
			{
				internal int ChartGroupIndex = 0;
				internal int ItemIndex = 0;
				internal Rectangle Bounds = Rectangle.Empty;
				internal ILegendEntry Entry = null;

				internal LegendItem(int g, int s, ILegendEntry lo)
				{
					ChartGroupIndex = g;
					ItemIndex = s;
					Entry = lo;
				}
			}

			/// <summary>
			/// For each group, each series adds itself if not excluded and marked for the legend,
			/// then its visible trend lines and the point styles tied to it by SeriesIndex. After
			/// all series come the group's visible functions and the point styles whose SeriesIndex
			/// lies outside the series range. With two groups and reversed set, group 1 is listed
			/// before group 0.
			/// </summary>
			public LegendEntries(ChartGroupsCollection cgc, bool reversed) : base()
			{
				int nGroups = cgc.Count;
				for(int j=0;j<nGroups;j++) 
				{
					int jj = j;
					if(reversed)
						jj = (nGroups - j - 1);
					ChartDataSeriesCollection dscc = cgc[jj].ChartData.SeriesList;
					PointStylesCollection psc = cgc[jj].ChartData.PointStylesList;
					int nPts = dscc.Count;
					for(int i=0;i<nPts;i++)
					{
						// ii is the series position actually used: with LegendReversed on and 4
						// series, i=0 maps to ii=3 and i=3 to ii=0.
						int ii = i;
						if(cgc[jj].LegendReversed)
							ii = nPts - i - 1;

						ChartDataSeries ds = dscc[ii];
						if(ds.Display != SeriesDisplayEnum.Exclude && ds.LegendEntry)
						{
							LegendItem item = new LegendItem(jj,ii,ds);
							this.Add(item);
						}

						// Trend lines and point styles for this series index are added even when
						// the series itself was left out.
						TrendLinesCollection tlc = cgc[jj].ChartData.TrendsList;
						for(int k=0;k<tlc.Count;k++) 
						{
							if(tlc[k].LegendEntry && tlc[k].Visible && tlc[k].SeriesIndex == ii) 
							{
								LegendItem item = new LegendItem(jj,k,tlc[k]);
								this.Add(item);
							}
						}
						for( int k=0; k < psc.Count; k++ )
						{
							if(psc[k].LegendEntry && psc[k].SeriesIndex == ii ) 
							{
								LegendItem item = new LegendItem(jj,k,psc[k]);
								this.Add(item);
							}
						}
					}

					// functions
					FunctionsCollection fc = cgc[jj].ChartData.FunctionsList;
					for(int k=0;k<fc.Count;k++) 
					{
						if(fc[k].LegendEntry && fc[k].Visible) 
						{
							LegendItem item = new LegendItem(jj,k,fc[k]);
							this.Add(item);
						}
					}

					// PointStyles
					psc = cgc[jj].ChartData.PointStylesList;
					// Point styles with SeriesIndex in 0..nPts-1 were already placed beside their
					// series; only those outside that range, such as -1, are added here, so none
					// is listed twice.
					for(int k=0; k < psc.Count; k++ )
					{
						if(psc[k].LegendEntry ) 
						{
							if(psc[k].SeriesIndex < 0 || psc[k].SeriesIndex >= nPts ) 
							{
								LegendItem item = new LegendItem(jj,k,psc[k]);
								this.Add(item);
							}
						}
					}
				}
			}		  

			/// <summary>
			/// Returns the entry labels in list order; an empty list gives an empty array.
			/// </summary>
			public string[] GetLabels()
			{
				int nLabels = this.Count;
				string[] ret = (string[])Array.CreateInstance(typeof(string),nLabels);

				for ( int i = 0; i<nLabels; i++ )
				{
					ILegendEntry e = ((LegendItem)this[i]).Entry;
					ret[i] = e.Label;
				}

				return ret;
			}
			/// <summary>
			/// Appends a NUL character and the entry's hash code to each label so that entries with
			/// the same label stay distinct; for label Sales and hash 1234 the result is Sales,
			/// NUL, 1234. GetEntry splits on the NUL to match it back.
			/// </summary>
			public string[] GetLabelsUnique()
			{
				int nLabels = this.Count;
				string[] ret = (string[])Array.CreateInstance(typeof(string),nLabels);

				for ( int i = 0; i<nLabels; i++ )
				{
					ILegendEntry e = ((LegendItem)this[i]).Entry;
					ret[i] = e.Label+'\0'+e.GetHashCode().ToString();
				}
				return ret;
			}

			/// <summary>
			/// series is a position in this list, not a series index; the stored bounds are what
			/// HitTestSeries and GetSeriesRect later search.
			/// </summary>
			public void SetSeriesRect(int series, Rectangle rect)
			{
				LegendItem item = (LegendItem)(this[series]);
				if(item!=null) 
				{
					item.Bounds = rect;
				}
			}

			public override int Count
			{
				get
				{
					return base.Count;
				}
			}
		}

		private LegendEntries GetCSI()
		{
			return (LegendEntries)GetSeriesInfo();
		}

		/// <summary>
		/// Splits s at NUL. A plain label matches the first entry with that label; a label carrying
		/// a hash suffix matches only the entry whose hash code string is equal to it. Returns null
		/// when nothing matches.
		/// </summary>
		private ILegendEntry GetEntry(string s)
		{
			LegendEntries csi = GetCSI();
			string[] spl = s.Split(new char[]{'\0'} );
			foreach ( LegendEntries.LegendItem item in csi )
			{
				if(item.Entry.Label == spl[0] ) 
				{
					if(spl.Length != 1) 
					{
						if(spl.Length > 1 && spl[1] != item.Entry.GetHashCode().ToString() ) 
							continue;
					}
					return item.Entry;
				}
			}
			return null;
		}

		/// <summary>
		/// Same lookup as the one-argument overload, but also reports the matched item's group and
		/// item indexes; g and se are left as they were when nothing matches.
		/// </summary>
		private ILegendEntry GetEntry(string s, ref int g, ref int se )
		{
			LegendEntries csi = GetCSI();
			string[] spl = s.Split(new char[]{'\0'} );
			foreach ( LegendEntries.LegendItem item in csi )
			{
				if(item.Entry.Label == spl[0] ) 
				{
					if(spl.Length != 1) 
					{
						if(spl.Length > 1 && spl[1] != item.Entry.GetHashCode().ToString() ) 
							continue;
					}
					g = item.ChartGroupIndex;
					se = item.ItemIndex;
					return item.Entry;
				}
			}
			return null;
		}

		/// <summary>
		/// Returns the first item whose recorded bounds contain the point, counting only data
		/// series; trend, function and point-style items are passed over even when hit. With no hit
		/// both outputs stay -1 and the result is false.
		/// </summary>
		public bool HitTestSeries(int px, int py, ref int group, ref int series)
		{
			bool r = false;
			group = -1;
			series = -1;

			LegendEntries csi = GetCSI();
			foreach ( LegendEntries.LegendItem item in csi )
			{
				if(item.Bounds.Contains(px,py)) 
				{
					if(item.Entry is C1.Win.C1Chart.ChartDataSeries) 
					{
						group = item.ChartGroupIndex;
						series = item.ItemIndex;
						r = true;
						break;
					}
				}
			}

			return r;
		}

		/// <summary>
		/// Matches on group and item index alone, whatever the entry type, returning the first
		/// matching item's bounds or Rectangle.Empty.
		/// </summary>
		public Rectangle GetSeriesRect(int groupAt, int seriesAt)
		{
			Rectangle r = Rectangle.Empty;

			LegendEntries csi = GetCSI();
			foreach ( LegendEntries.LegendItem item in csi )
			{
				if(groupAt == item.ChartGroupIndex && seriesAt == item.ItemIndex)  
				{
					r = item.Bounds;
					break;
				}
			}
			return r;
		}

		/// <summary>
		/// Entries that are not data series, including a failed lookup giving null, go to
		/// DrawNonSeriesLegendImage, where null draws nothing.
		/// </summary>
		public override void DrawLegendImage( Graphics g, Rectangle r, string s, int n )
		{
			int gi = 0;
			int si = 0;
			ILegendEntry entry = GetEntry(s,ref gi,ref si);

			if(entry is ChartDataSeries == false) 
			{
				DrawNonSeriesLegendImage(g,r,entry);
				return;
			}


			ChartDataSeries ds = entry as ChartDataSeries;

			// An XY plot shown with 3D depth, or a filled radar, gets the filled box swatch
			// instead of a line and symbol.
			Chart2DTypeEnum t = ds._group.ChartType;
			switch(t)
			{
				case Chart2DTypeEnum.XYPlot:
					if(ds._group.Is3DPlot && ds._group._chart.InternalChartArea.PlotAreaView.view3D.HasDepthEffect)
						t = Chart2DTypeEnum.Area;
					break;
				case Chart2DTypeEnum.Radar:
					if(ds._group.Radar.Filled)
						t = Chart2DTypeEnum.Area;
					break;
			}
			DrawDataSeriesEventArgs e = null;
			switch(t) 
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar:
				case Chart2DTypeEnum.Bubble:
				{
					// The draw-series event gets the swatch rectangle; if a handler sets a brush,
					// the line uses that brush at the series line thickness, otherwise the series
					// line style's own pen.
					e = new DrawDataSeriesEventArgs(gi,si,new RectangleF(r.X,r.Y,r.Width,r.Height),true);
					ds._group._chart.OnDrawDataSeries(ds,e);
					int ox=3;
					Pen p = null;
					if(e.Brush != null) 
						p = new Pen(e.Brush,ds.LineStyle.Thickness);
					else
						p = ds.LineStyle.CreatePen();
					if(p!=null)
					{
						// The line crosses the vertical middle, inset 3 pixels at each end: for a
						// box at X=10, 30 wide, it runs from 13 to 37.
						Point pt1 = new Point(r.X+ox,r.Y+r.Height/2);
						Point pt2 = new Point(r.X+r.Width-ox,r.Y+r.Height/2);
						g.DrawLine(p,pt1,pt2);
					}

					// The symbol is 60% of the legend font height, and any outline width is scaled
					// by fs over the series symbol size, e.g. width 2, size 10, fs 6 gives 2*6/10;
					// a size of zero or less falls back to width 1.
					int fs = asInt(this.Style.Font.GetHeight()*0.6);
					C1.Win.C1ChartBase.SymbolRenderer sp = new C1.Win.C1ChartBase.SymbolRenderer(
						(C1.Win.C1ChartBase.SymbolShapeEnum)(ds.SymbolStyle.Shape),
						ds.SymbolStyle.Color,
						fs );
					if(!ds.SymbolStyle.OutlineColor.IsEmpty) 
					{
						sp.OutlineColor = ds.SymbolStyle.OutlineColor;
						if(ds.SymbolStyle.Size > 0 ) 
							sp.OutlineWidth =  ds.SymbolStyle.OutlineWidth * fs / ds.SymbolStyle.Size;
						else
							sp.OutlineWidth = 1;
					}
					sp.Draw(g, new PointF(r.X+r.Width/2,r.Y+r.Height/2) );
					sp.ReleaseResources();
					if(p!=null)
						p.Dispose();
					break;
				}					
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Gantt:
				{
					// Filled-box types shrink the swatch by a fifth on each side: a 30x15 box
					// loses 6 and 3 pixels per side, leaving 18x9.
					r.Inflate(-r.Width/5,-r.Height/5);					
					e = new DrawDataSeriesEventArgs(gi,si,new RectangleF(r.X,r.Y,r.Width,r.Height),true);
					ds._group._chart.OnDrawDataSeries(ds,e);
					Brush b = null;
					SolidBrush b2 = null;
					// A handler's brush is only borrowed here and released at the end if
					// DisposeBrush is set; the fallback solid brush is created and disposed
					// locally.
					if(e.Brush != null) 
					{
						b = e.Brush as Brush;
					}
					else 
					{
						b2 = new SolidBrush(ds.LineStyle.Color);
						b = b2;
					}

					Pen p=new Pen(this.m_ChartStyle.ForeColor);
					g.FillRectangle(b,r);
					g.DrawRectangle(p,r);
					p.Dispose();
					if(b2 != null)
						b.Dispose();
					break;
				}
				// Candle swatches draw a 3-pixel line through the middle, then a box shrunk by a
				// quarter per side and filled in two halves.
				case Chart2DTypeEnum.Candle:
				{
					e = new DrawDataSeriesEventArgs(gi,si,new RectangleF(r.X,r.Y,r.Width,r.Height),true);
					ds._group._chart.OnDrawDataSeries(ds,e);
					int ox=3;
					Pen p = null;
					if(e.Brush != null) 
						p = new Pen(e.Brush,ox);
					else
						p = new Pen(ds.LineStyle.Color,ox);
					Point pt1 = new Point(r.X+ox,r.Y+r.Height/2);
					Point pt2 = new Point(r.X+r.Width-ox,r.Y+r.Height/2);
					g.DrawLine(p,pt1,pt2);

					// bc fills the left half and fc the right; bc is the plot area background when
					// fills are transparent, otherwise the symbol color, fc is the line color, and
					// the two are swapped when FillFalling is off.
					Color bc,fc;
					Color tmp;
					if(ds._group.HiLoData.FillTransparent)
						bc = ds._group._chart.ChartArea.PlotArea.plotAreaCore.Style.BackColor;
					else 
						bc = ds.SymbolStyle.Color;

					fc = ds.LineStyle.Color;

					if(!ds._group.HiLoData.FillFalling) 
					{
						tmp =bc;
						bc = fc;
						fc = tmp;
					}

					// For a 40x20 swatch, Inflate(-10,-5) leaves 20x10; the right half then starts
					// 10 pixels further right and is 10 wide.
					r.Inflate(-r.Width/4,-r.Height/4);					
					Brush b = null;
					SolidBrush sb = new SolidBrush(bc); 
					b = sb;
					g.FillRectangle(b,r);
					g.DrawRectangle(p,r);

					r.X += r.Width/2;
					r.Width /= 2;
					sb.Color = fc;
					g.FillRectangle(b,r);
					g.DrawRectangle(p,r);
					sb.Dispose();

					p.Dispose();
					break;
				}
			}
			// Releases a handler-supplied brush only when the handler asked for that through
			// DisposeBrush.
			if(e!=null && e.Brush != null && e.DisposeBrush ) 
				e.Brush.Dispose();
		}

		/// <summary>
		/// The flag is read when GetSeriesInfo builds a new entry list; setting it also calls
		/// NotifyChanges.
		/// </summary>
		public bool LegendReversed
		{
			get
			{
				return _Reversed;
			}
			set
			{
				_Reversed = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Copies the base legend state first, then the reversal flag.
		/// </summary>
		internal void CopyFrom(ChartLegend c)
		{
			base.CopyFrom(c);
			_Reversed = c._Reversed;
		}

		/// <summary>
		/// Trend lines and functions get a plain line from their own line style, inset 3 pixels
		/// like a series line; point styles are drawn like a series of their group's chart type;
		/// any other entry draws nothing.
		/// </summary>
		private void DrawNonSeriesLegendImage(Graphics g,Rectangle r, ILegendEntry e)
		{
			int ox=3;
			Pen p = null;

			if(e is TrendLine) 
			{
				TrendLine tl = (TrendLine)e;
				p = tl.LineStyle.CreatePen();
			}
			else if( e is FunctionBase)
			{
				FunctionBase fb = (FunctionBase)e;
				p = fb.LineStyle.CreatePen();
			}
			else if( e is PointStyle)
			{
				PointStyle ps = (PointStyle)e;
				DrawPointStyleLegendEntry(g,r,ps.PointStyles.Data.ChartGroup,ps.LineStyle, ps.SymbolStyle);
				return;
			}

			if(p!=null)
			{
				Point pt1 = new Point(r.X+ox,r.Y+r.Height/2);
				Point pt2 = new Point(r.X+r.Width-ox,r.Y+r.Height/2);
				g.DrawLine(p,pt1,pt2);
				p.Dispose();
			}
		}
		/// <summary>
		/// Repeats the data series drawing of DrawLegendImage for a point style, using its line and
		/// symbol styles and the owning group's chart type, but without raising the draw-series
		/// event.
		/// </summary>
		private void DrawPointStyleLegendEntry(Graphics g,Rectangle r, ChartGroup cg, ChartLineStyle ls, ChartSymbolStyle ss) 
		{
			Chart2DTypeEnum t = cg.ChartType;
			switch(t)
			{
				case Chart2DTypeEnum.XYPlot:
					if(cg.Is3DPlot && cg._chart.InternalChartArea.PlotAreaView.view3D.HasDepthEffect)
						t = Chart2DTypeEnum.Area;
					break;
				case Chart2DTypeEnum.Radar:
					if(cg.Radar.Filled)
						t = Chart2DTypeEnum.Area;
					break;
			}
			switch(t) 
			{
				case Chart2DTypeEnum.XYPlot:
				case Chart2DTypeEnum.Polar:
				case Chart2DTypeEnum.Radar:
				case Chart2DTypeEnum.Bubble:
				{
					int ox=3;
					Pen p = ls.CreatePen();
					if(p!=null)
					{
						Point pt1 = new Point(r.X+ox,r.Y+r.Height/2);
						Point pt2 = new Point(r.X+r.Width-ox,r.Y+r.Height/2);
						g.DrawLine(p,pt1,pt2);
					}

					int fs = asInt(this.Style.Font.GetHeight()*0.6);
					C1.Win.C1ChartBase.SymbolRenderer sp = new C1.Win.C1ChartBase.SymbolRenderer(
						(C1.Win.C1ChartBase.SymbolShapeEnum)(ss.Shape),
						ss.Color,
						fs );
					if(!ss.OutlineColor.IsEmpty) 
					{
						sp.OutlineColor = ss.OutlineColor;
						if(ss.Size > 0 ) 
							sp.OutlineWidth =  ss.OutlineWidth * fs / ss.Size;
						else
							sp.OutlineWidth = 1;
					}
					sp.Draw(g, new PointF(r.X+r.Width/2,r.Y+r.Height/2) );
					sp.ReleaseResources();
					if(p!=null)
						p.Dispose();
					break;
				}					
				case Chart2DTypeEnum.Pie:
				case Chart2DTypeEnum.Bar:
				case Chart2DTypeEnum.Area:
				case Chart2DTypeEnum.HiLo:
				case Chart2DTypeEnum.HiLoOpenClose:
				case Chart2DTypeEnum.Gantt:
				{
					r.Inflate(-r.Width/5,-r.Height/5);					

					SolidBrush b = new SolidBrush(ls.Color);
					Pen p=new Pen(this.m_ChartStyle.ForeColor);
					g.FillRectangle(b,r);
					g.DrawRectangle(p,r);
					p.Dispose();
					b.Dispose();

					break;
				}
				case Chart2DTypeEnum.Candle:
				{
					int ox=3;
					Pen p = new Pen(ls.Color,ox);
					Point pt1 = new Point(r.X+ox,r.Y+r.Height/2);
					Point pt2 = new Point(r.X+r.Width-ox,r.Y+r.Height/2);
					g.DrawLine(p,pt1,pt2);

					Color bc,fc;
					Color tmp;
					if(cg.HiLoData.FillTransparent)
						bc = cg._chart.ChartArea.PlotArea.plotAreaCore.Style.BackColor;
					else 
						bc = ss.Color;

					fc = ls.Color;

					if(!cg.HiLoData.FillFalling) 
					{
						tmp =bc;
						bc = fc;
						fc = tmp;
					}

					r.Inflate(-r.Width/4,-r.Height/4);
					SolidBrush b = new SolidBrush(bc); 
					g.FillRectangle(b,r);
					g.DrawRectangle(p,r);

					r.X += r.Width/2;
					r.Width /= 2;
					b.Color = fc;
					g.FillRectangle(b,r);
					g.DrawRectangle(p,r);
					b.Dispose();

					p.Dispose();
					break;
				}
			}
		}
		/// <summary>
		/// With draw-legend-entry handlers present, raises that event with the entry found from the
		/// unique label su and the current text color, draws the label in the color the handler
		/// leaves, then restores the original fore color so later labels are unaffected.
		/// </summary>
		protected override void DrawEntryLabel(Graphics g, Rectangle r, string s, string su) 
		{
			C1Chart cc = this.m_owner as C1Chart;
			if(cc != null && cc.HasDrawLegendEntryHandlers)
			{
				Color c = this.m_ChartStyle.ForeColor;
				DrawLegendEntryEventArgs le = new DrawLegendEntryEventArgs(GetEntry(su),c);
				cc.OnDrawLegendEntry(this,le);
				this.m_ChartStyle.ForeColor = le.TextColor;
				base.DrawEntryLabel(g,r,s,su);
				this.m_ChartStyle.ForeColor = c;
			}
			else
				base.DrawEntryLabel(g,r,s,su);
		}
	}

	/// <summary>
	/// Provides info about legend entry drawn.
	/// </summary>
	public class DrawLegendEntryEventArgs : System.EventArgs
	{
		private object m_entry = null;
		private Color m_color = Color.Empty;

		internal DrawLegendEntryEventArgs(object entry, Color fc)
		{
			m_entry = entry;
			m_color = fc;
		}

		/// <summary>
		/// Gets object which is the legend entry.
		/// </summary>
		[LocalizedDescription("Gets object which is the legend entry.")]
		public object Entry
		{
			get
			{
				return m_entry;
			}
		}

		/// <summary>
		/// Gets or sets a color of text for the legend entry.
		/// </summary>
		[LocalizedDescription("Gets or sets a color of text for the legend entry.")]
		public Color TextColor
		{
			get
			{
				return m_color;
			}
			set
			{
				m_color = value;
			}
		}
	}
}
