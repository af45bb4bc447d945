/*
 * Fits a trend line to one data series of a chart group, turns it into screen points, draws it,
 * and builds its legend text. The chart series comes from the owning collection's ChartData,
 * indexed by SeriesIndex, and the y values come from the array chosen by DataArray. Draw calls
 * GetPoints, which works out a moving average, a flat average, minimum or maximum line, a CurveFit
 * regression, or the points of a custom ICustomTrendLine. GetPoints, GetCoefficients, GetY and
 * RegressionStatistics all share one CurveFit instance, and any setter that changes the fit's
 * inputs calls SetDirty before NotifyChanges so that the next use fits the data again.
 * SeriesIndexConverter gives the designer the list of valid series indexes.
 */
namespace C1.Win.C1Chart
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.Text;
	using System.Windows.Forms;
	using System.Collections;
	using System.ComponentModel;
	using C1.Util.Localization;

	/// <summary>
	/// Represents a trendline object that can be added to the chart.
	/// </summary>
	/// <remarks>
	/// The <b>TrendLine</b> object has two basic functions: it calculates points of trend line and provides access
	/// to user-defined attributes of line tyle, text within legend, etc.
	/// <para>Trendline object calculates correct values to display lines within range of datasource for the range of data set automatically.
	/// If the user needs to expand the range out of datasource range then properties ForecastForward and ForecastBackward should be used.</para>
	/// <para>Trendline can use any predefined algorithm and also call the quated event method, if user
	/// initializes CustomTrendLine property with own instance of class that implements ICustomTrendline interface
	/// method.</para>
	/// <para> If own calculation method is used then ForecastBackward, ForecastForward and DataArray properties are
	/// ignored.</para>
	/// </remarks>
	/// <example>
	/// <code>
	/// TrendLine tl = new TrendLine();
	/// tl.TrendLineType = TrendLineTypeEnum.Polynom;
	/// tl.NumTerms = 2;
	/// tl.LineStyle.Thickness = 3;
	/// c1Chart1.ChartGroups[0].ExtraLines.Add(tl);
	/// </code>
	/// <code>
	/// Imports System
	/// Imports System.Drawing
	/// Imports System.Collections
	/// Imports System.Runtime.Serialization
	/// Imports System.Windows.Forms
	/// Imports System.Reflection
	/// Imports C1.Win.C1Chart
	/// 
	/// Me.C1Chart1.ChartGroups(0).ExtraLines.Add(New TrendLine(TrendLineTypeEnum.Polynom, 3))
	/// </code>
	/// </example>
	/// <seealso cref="TrendLinesCollection">TrendLinesCollection</seealso>
	/// <seealso cref="ICustomTrendLine">ICustomTrendLine</seealso>
	/// <seealso cref="RegressionOptions">RegressionOptions</seealso>
	/// <seealso cref="RegressionStatistics">RegressionStatistics</seealso>
	public sealed class TrendLine : ILegendEntry, iNotifyChanges
	{
		private int _order = 2;
		private int _period = 2;
		private string _text = "{#SHORTTRENDTYPE}.({#DSLABEL})";
		private double _back = 0;
		private double _forward = 0;
		private bool _legendEntry = true;
		private int _npoints = 200;
		private bool _overData = true;
		private TrendLineTypeEnum _trendType = TrendLineTypeEnum.Polynom;
		private DataArrayEnum _dataArray = DataArrayEnum.Y;
		private bool _visible = true;
		/// <summary>
		/// Index into the owner's series list. A value outside 0..Count-1, such as the -1 the
		/// converter offers, leaves _ds null, and then the line draws nothing.
		/// </summary>
		private int _si = 0;
		private ICustomTrendLine _custTL = null;
		private RegressionStatistics	_rs = null;
		private RegressionOptions	_ropts = null;

		private TrendLinesCollection	_tlcoll = null;
		/// <summary>
		/// Reused buffer for sampled curves of more than two points. GetPoints returns this same
		/// array, so a caller's points are overwritten on the next call.
		/// </summary>
		private PointF[] _pts;
		/// <summary>
		/// Legend template keywords, tried in this order. Each one found in the text is given the
		/// next positional index for string.Format.
		/// </summary>
		private static string[] _kwords = new string[] {"#DSLABEL","#TRENDTYPE","#SHORTTRENDTYPE","#NTERMS","#PERIOD"};
		private static string _kword_coeff = "#COEFF";
		private static string _kword_formula = "#FORMULA";
		/// <summary>
		/// Indexed by the numeric value of TrendLineTypeEnum, so its order must match the enum's
		/// order.
		/// </summary>
		private static string[] _shorttrend = new string[] {"Poly", "Expo", "Ln", "Pow", "Fourier", "MovAvg", "Avg", "Min", "Max"};
		
		/// <summary>
		/// Holds the fitted state shared by GetPoints, GetCoefficients, GetY and the statistics.
		/// SetDirty clears it.
		/// </summary>
		private CurveFit _regression = new CurveFit(); 
		
		private ChartLineStyle _lstyle = new ChartLineStyle();
		private PlotLinesMethodEnum _method = PlotLinesMethodEnum.Lines;

		/// <summary>
		/// Gets or sets the object that implements ICustomTrendLine interface.
		/// </summary>
		[LocalizedDescription("Gets or sets the object that implements ICustomTrendLine interface.")]
		[Browsable(false)]
		public ICustomTrendLine CustomTrendLine
		{
			get { return _custTL;}
			set
			{
				if(_custTL != value)
				{
					_custTL = value;
					NotifyChanges();
				}
			}
		}

		internal TrendLinesCollection OwnerCollection
		{
			get
			{
				return _tlcoll; 
			}
			set
			{
				_tlcoll = value;
			}
		}

		/// <summary>
		/// Resolves the series on every access, so it returns null when there is no owner or when
		/// the index falls out of range after series are removed.
		/// </summary>
		private ChartDataSeries _ds {get 
										{
											if (_tlcoll != null && _si >= 0 && _si < _tlcoll.ChartData.SeriesList.Count)
												return _tlcoll.ChartData[_si]; 
											return null;
										}}

		private ChartDataArray CDA {get 
									{
										if (_ds != null)
										{
											switch(_dataArray)
											{
												case DataArrayEnum.Y:
													return _ds.Y;
												case DataArrayEnum.Y1:
													return _ds.Y1;
												case DataArrayEnum.Y2:
													return _ds.Y2;
												case DataArrayEnum.Y3:
													return _ds.Y3;
											}
										}
										return null;
									}}
		
		private ChartAxis AxisX {get { return (_ds != null) ? _ds._group._chart.InternalChartArea.AxisX : null;} }
		/// <summary>
		/// Series in a group whose DrawingOrder is 0 map to AxisY; series in every other group map
		/// to AxisY2.
		/// </summary>
		private ChartAxis AxisY {get 
							 {
								 return (_ds != null) ? (_ds._group.DrawingOrder == 0 ? _ds._group._chart.InternalChartArea.AxisY : 
															_ds._group._chart.InternalChartArea.AxisY2) : null;
							 } }
		/// <summary>
		/// Default constructor.
		/// </summary>
		public TrendLine()
		{
			// RegressionOptions gets a reference to this line. SetNotifier hands this object to
			// the line style as its iNotifyChanges target.
			_ropts = new RegressionOptions(this);
			_lstyle.SetNotifier(this);
		}

		/// <summary>
		/// Sets a default color only while the line color is empty, so a color the user has set is
		/// kept. It takes the series line color if a line pattern is drawn, otherwise the symbol
		/// color if a symbol is drawn, and slightly darkens it; otherwise it uses black.
		/// </summary>
		internal void InitStyle()
		{
			if (_ds == null) return;
			Color c = _lstyle.Color;
			if (!c.IsEmpty)
				return;

			Color cc = Color.Empty;
			if (_ds.LineStyle.Pattern != LinePatternEnum.None)
				cc = _ds.LineStyle.Color;
			else if (_ds.SymbolStyle.Shape != C1.Win.C1ChartBase.SymbolShapeEnum.None)
				cc = _ds.SymbolStyle.Color;

			if (!cc.IsEmpty && cc != Color.Transparent)
				_lstyle.Color = ControlPaint.Dark(cc, 0.1f);
			else
				_lstyle.Color = Color.Black;
		}

		/// <summary>
		/// True when two points give the exact shape: a Polynom with two terms is a straight line,
		/// and Average, Minimum and Maximum are flat. GetPoints then samples only the two ends.
		/// </summary>
		private bool IsLine()
		{
			if (_custTL != null) return false;
			
			return TrendLineType == TrendLineTypeEnum.Polynom && _order == 2 ||
					TrendLineType == TrendLineTypeEnum.Average ||
					TrendLineType == TrendLineTypeEnum.Maximum ||
					TrendLineType == TrendLineTypeEnum.Minimum;
		}

		/// <summary>
		/// True for the types fitted by CurveFit. A custom trend line is never treated as a
		/// regression.
		/// </summary>
		private bool IsRegression()
		{
			if (_custTL != null) return false;

			return TrendLineType != TrendLineTypeEnum.MovingAverage &&
					TrendLineType != TrendLineTypeEnum.Average &&
					TrendLineType != TrendLineTypeEnum.Maximum &&
					TrendLineType != TrendLineTypeEnum.Minimum;
		}

		
		/// <summary>
		/// The forecast extension is clamped to the visible axis. For example, MaxX 10,
		/// ForecastForward 5 and an axis maximum of 12 give min(15, 12) = 12.
		/// </summary>
		private double GetMaxX(ChartGroup cg)
		{
			return Math.Min(_ds.MaxX + _forward, cg._chart.ChartArea.AxisX.Max);
		}

		private double GetMinX(ChartGroup cg)
		{
			return Math.Max(_ds.MinX - _back, cg._chart.ChartArea.AxisX.Min);
		}

		/// <summary>
		/// Cartesian plots map to float coordinates directly. Other plot caches go through
		/// DataCoordToCoord, which rounds to whole pixels.
		/// </summary>
		private void ConvertPoint(ChartGroup cg, ref PointF pt, double x, double y)
		{
			if (cg._plotCache is CartesianPlotCache)
			{
				CartesianPlotCache cc1 = (CartesianPlotCache)(cg._plotCache);
				pt = cc1.MapToPointF(x, y);
			}
			else
			{
				int ix = 0;
				int iy = 0;
				cg.DataCoordToCoord(x, y, ref ix, ref iy);
				pt.X = ix;
				pt.Y = iy;
			}
		}

		/// <summary>
		/// Both arrays are cut to the shorter length, and any pair where x or y is a hole is
		/// dropped so x and y stay aligned. An array is replaced only when its count changed. For
		/// example, x of length 5 and y of length 4 with no holes give a new x of length 4 and the
		/// same y.
		/// </summary>
		private void RemoveHoles(ref double[] x, ref double[] y)
		{
			int min = Math.Min(x.Length, y.Length);
			ChartDataSeries ds = _ds;
			ArrayList xout = new ArrayList(min);
			ArrayList yout = new ArrayList(min);
			for (int i = 0; i < min; i++)
			{
				if (!ds.IsHole(x[i]) && !ds.IsHole(y[i]))
				{
					xout.Add(x[i]);
					yout.Add(y[i]);
				}
			}
			if (xout.Count != x.Length)
			{
				x = new double[(int)xout.Count];
				xout.CopyTo(x);
			}
			if (yout.Count != y.Length)
			{
				y = new double[(int)yout.Count];
				yout.CopyTo(y);
			}
		}

		private PointF[] GetPointsMovingAverage(ChartGroup cg, double[] x0, double[] y0)
		{
			
			// Needs more points than the period. Note that 2 points with period 2 return null.
			if (x0.Length <= _period) return null;
			// Sorts x and moves each y with its x, so the window slides along increasing x.
			Array.Sort(x0, y0);
			// One output point per full window. For example, 5 points with period 2 give 4 points.
			PointF[] pts = new PointF[x0.Length - _period + 1];

			for (int i = 0; i < pts.Length; i++)
			{
				// Trailing average: point i sits at the last x of its window and averages y[i]
				// through y[i+period-1]. With period 2, point 0 is at x[1] with y (y[0]+y[1])/2.
				double dsx = x0[i + _period - 1];
				double dsy = y0[i + _period - 1];
				
				for (int j = 1; j < _period; j++)
				{
					dsy += y0[i + _period - j - 1];
				}
				dsy /= _period;
				ConvertPoint(cg, ref pts[i], dsx, dsy);
			}
			return pts;
		}

		internal PointF[] GetPointsCustom(double[] x0, double[] y0, ref bool ownClipping)
		{
			// The custom object computes its own values here. Forecast settings, point count and
			// type do not apply on this path.
			_custTL.Calculate(this, x0, y0);
			double[] x = _custTL.GetXValues();
			double[] y = _custTL.GetYValues();

			// Fewer than two points, or x and y of different lengths, give no line.
			if (x == null || y == null || x.Length < 2 || x.Length != y.Length) return null;

			PointF[] pts = new PointF[x.Length];
			
			//get minx and maxx from X values
			double minx = AxisX.Minimum, maxx = AxisX.Maximum, miny = AxisY.Minimum, maxy = AxisY.Maximum;
			for (int j = 0; j < pts.Length; j++) 
			{
				if (x[j] > maxx)
					maxx = x[j];
				if (x[j] < minx)
					minx = x[j];
				
				if (y[j] > maxy)
					maxy = y[j];
				if (y[j] < miny)
					miny = y[j];

				ConvertPoint(_ds._group, ref pts[j], x[j], y[j]);
			}
			// When the range is too large, Draw clips the polyline itself against the plot
			// rectangle.
			ownClipping = GeometryUtils.IsRangeTooLarge(minx, miny, maxx, maxy, AxisX, AxisY);
			return pts;
		}

		/// <summary>
		/// Works out the device points of the line, or returns null when there is nothing to draw.
		/// ownClipping is set only on the custom and regression paths.
		/// </summary>
		internal PointF[] GetPoints(ChartGroup cg, ref bool ownClipping)
		{
			double[] x0 = (double[])(_ds.X.CopyDataOut(typeof(double)));
			double[] y0 = (double[])(CDA.CopyDataOut(typeof(double)));
			if (x0 == null || y0 == null || x0.Length == 0 || y0.Length == 0) return null;

			// Holes are removed before any branch, so the custom, moving average, average and
			// regression paths all see paired, hole-free data.
			RemoveHoles(ref x0, ref y0);
			
			if (_custTL != null)
				return GetPointsCustom(x0, y0, ref ownClipping);

			switch (_trendType)
			{
				case TrendLineTypeEnum.MovingAverage:
					return GetPointsMovingAverage(cg, x0, y0);
				case TrendLineTypeEnum.Minimum:
				case TrendLineTypeEnum.Maximum:
				{
					// Uses the series' own MinY or MaxY. The line spans from GetMinX to GetMaxX.
					double my = (_trendType == TrendLineTypeEnum.Minimum) ? _ds.MinY : _ds.MaxY;
					
					PointF[] pts3 = new PointF[2];
					ConvertPoint(cg, ref pts3[0], GetMinX(cg), my);
					ConvertPoint(cg, ref pts3[1], GetMaxX(cg), my);
					return pts3;
				}
				case TrendLineTypeEnum.Average:
				{
					double avg = 0;
					int ncount = 0;
					for (int i = 0; i < x0.Length; i++)
					{
						if (!_ds.IsHole(x0[i]) && !_ds.IsHole(y0[i]))
						{
							avg += y0[i];
							ncount++;
						}
					}
					// With no valid values, break leads to null, which avoids dividing by zero.
					if (ncount > 0)
					{
						avg /= ncount;
						PointF[] pts2 = new PointF[2];
						ConvertPoint(cg, ref pts2[0], GetMinX(cg), avg);
						ConvertPoint(cg, ref pts2[1], GetMaxX(cg), avg);
						return pts2;
					}
					break;
				}
				default:
					try 
					{
						// The trend enum is cast straight to CurveFit.CurveKind, so the numeric
						// values of the two enums must line up.
						_regression.FitKind = (CurveFit.CurveKind)_trendType;
						_regression.Order = _order;

						// A fit that is still valid is reused. Otherwise Calculate also fills _rs
						// when statistics have been requested.
						if (_regression.IsCalculated || _regression.Calculate(x0, y0, _rs))
						{
							int NPOINTS = IsLine() ? 2 : _npoints;
							PointF[] pts;
							if (NPOINTS == 2)
								pts = new PointF[NPOINTS];
							else
							{
								if (_pts == null || _pts.Length != NPOINTS)
									_pts = new PointF[NPOINTS];
								pts = _pts;
							}
							double maxx = GetMaxX(cg);
							double minx = GetMinX(cg);
							// The step spreads NPOINTS samples evenly from min to max. For
							// example, min 0, max 10 and 200 points give a step of 10/199.
							double step = (maxx - minx) / (NPOINTS - 1);
							if (_trendType == TrendLineTypeEnum.Logarithmic ||
								_trendType == TrendLineTypeEnum.Power)
							{
								// Logarithmic and power fits cannot be evaluated at x <= 0.
								// Sampling then restarts at maxx/NPOINTS. For example, maxx 10 and
								// 200 points sample 0.05, 0.10, and so on up to 10.
								if (minx <= 0)				// special fix for log & pow trendlines
								{
									step = maxx / NPOINTS;
									minx = step;
								}
							}
							double curr = minx;

							// The y bounds start at the axis range and are widened by each
							// predicted value so that clipping can be decided.
							double miny = cg._chart.InternalChartArea.AxisY.Minimum;
							double maxy = cg._chart.InternalChartArea.AxisY.Maximum;

							for (int i = 0; i < NPOINTS; i++)
							{
								if (i != 0) curr += step;

								double cy = _regression.Predict(curr);

								if (cy > maxy)
									maxy = cy;
							
								if (cy < miny)
									miny = cy;
								
								ConvertPoint(cg, ref pts[i], curr, cy);
							}
							ownClipping = GeometryUtils.IsRangeTooLarge(minx, miny, maxx, maxy, cg._chart.InternalChartArea.AxisX, cg._chart.InternalChartArea.AxisY);
							return pts;
						}
					}
					catch (OverflowException) 
					{ 
					}
					catch (NullReferenceException)
					{
					}
				break;
			}
			return null;
		}

		/// <summary>
		/// Draws each segment on its own and skips any segment whose ends contain NaN, so one bad
		/// value breaks the line only locally.
		/// </summary>
		private void DrawSolidLines(Graphics g, Pen pen, PointF[] pts)
		{
			for (int i = 0; i < pts.Length - 1; i++ )
			{
				if (!float.IsNaN(pts[i].X) && !float.IsNaN(pts[i].Y) && 
					!float.IsNaN(pts[i + 1].X) && !float.IsNaN(pts[i + 1].Y))
					g.DrawLine(pen, pts[i], pts[i + 1]);
			}
		}

		internal void Draw(Graphics g, ChartGroup cg)
		{
			if (cg == null || _ds == null) return;
			
			bool ownClipping = false;
			PointF[] pts = GetPoints(cg, ref ownClipping);

			if (pts != null)
			{
				Pen pen = _lstyle.BuildPen(true);
				pen.LineJoin = LineJoin.Round;
				
				// A range that is too large is clipped to the plot rectangle first. Each remaining
				// piece is drawn the same way as an unclipped line.
				if (ownClipping) 
				{
					Array sliced_pts = GeometryUtils.ClipPolyline(cg._chart.InternalChartArea.PlotArea._rect, pts);
					if (sliced_pts != null) 
					{
						for (int i = 0; i < sliced_pts.Length; i++) 
						{
							PointF[] p = (PointF[])(sliced_pts.GetValue(i));
							if (_method == PlotLinesMethodEnum.Splines)
							{
								g.DrawCurve(pen, p);
								continue;
							}

							// Only thin solid pens take the segment-by-segment route that
							// tolerates NaN. Other pens draw the whole polyline at once.
							if (pen.Width == 1 && pen.DashStyle == DashStyle.Solid)
								DrawSolidLines(g, pen, p);
							else
								g.DrawLines(pen, p);
						}
					}
				}
				else if (_method == PlotLinesMethodEnum.Splines)
				{
					g.DrawCurve(pen, pts);
				}
				else
				{
					if (pen.Width == 1 && pen.DashStyle == DashStyle.Solid)
						DrawSolidLines(g, pen, pts);
					else
						g.DrawLines(pen, pts);
				}

				// The pen is built fresh on each draw, so it is disposed here.
				pen.Dispose();
			}
		}

		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Without an owning collection, a change only updates the property and nothing is
			// repainted.
			if (OwnerCollection != null)
				OwnerCollection.InvalidateChart();
		}

		/// <summary>
		/// Turns one template keyword into its value. "#COEFF" followed by a number returns that
		/// coefficient, or an empty string when the number does not parse or is past the last
		/// coefficient. Unknown keys give an empty string.
		/// </summary>
		private object GetKeyValue(string key)
		{
			if (key.StartsWith(_kword_coeff))
			{
				string n = key.Substring(_kword_coeff.Length);
				if (n.Length > 0)
				{
					int ncoef;
					try 
					{
						ncoef = int.Parse(n);
						double[] coefs = GetCoefficients();
						if (coefs != null && ncoef < coefs.Length)
							return coefs[ncoef];
						return string.Empty;
					} 
					catch (FormatException)
					{
						return string.Empty;
					}
				}
			}
			switch(key)
			{
				case "#DSLABEL":
					return _ds.Label;
				case "#TRENDTYPE":
					return _trendType.ToString();
				case "#SHORTTRENDTYPE":
					return _shorttrend[(int)_trendType];
				case "#NTERMS":
					return _order.ToString();
				case "#PERIOD":
					return _period.ToString();
			}
			return string.Empty;
		}

		/// <summary>
		/// The text is a composite format string. Each keyword is replaced by a positional index
		/// and then filled in by string.Format. For example, the default
		/// "{#SHORTTRENDTYPE}.({#DSLABEL})" becomes "{1}.({0})" and then "Poly.(label)".
		/// </summary>
		internal string GetLegendItem()
		{			
			if (_custTL != null)
				return _custTL.Text;
			
			if (_text == null || _text.Length == 0)
				return string.Empty;

			if (_ds == null)
				return _text;

			string fmt = _text;
			
			int ncoeff = 0;

			// The first pass only counts keywords, to size the argument array. The second pass
			// must find the same keywords in the same order.
			foreach(string s in _kwords)
				if (fmt.IndexOf(s) != -1)
					ncoeff++;

			// Only #COEFF0 up to #COEFF(NumTerms-1) are recognized.
			for (int i = 0; i < _order; i++)
				if (fmt.IndexOf(_kword_coeff + i.ToString()) != -1)
					ncoeff++;

			int ff = fmt.IndexOf(_kword_formula);
			int ef = -1;
			// #FORMULA counts only when a closing brace follows it, because its format suffix runs
			// up to that brace.
			if (ff != -1)
			{
				ef = fmt.IndexOf("}", ff);
				if (ef != -1)
					ncoeff++;
			}

			if (ncoeff > 0)
			{
				object[] myobj = (object[])Array.CreateInstance(typeof(object), ncoeff);
				ncoeff = 0;
				foreach(string key in _kwords)
				{
					if (fmt.IndexOf(key) != -1)
					{
						myobj[ncoeff] = GetKeyValue(key);
						fmt = fmt.Replace(key, ncoeff.ToString());
						ncoeff++;
					}
				}
				for (int i = 0; i < _order; i++)
				{
					string key = _kword_coeff + i.ToString();
					if (fmt.IndexOf(key) != -1)
					{
						myobj[ncoeff] = GetKeyValue(key);
						fmt = fmt.Replace(key, ncoeff.ToString());
						ncoeff++;
					}
				}
				try 
				{
					ff = fmt.IndexOf(_kword_formula);
					ef = (ff != -1) ? fmt.IndexOf("}", ff) : -1;
					if (ff != -1 && ef != -1)
					{
						// The text between #FORMULA and the brace is a numeric format. For
						// example, "{#FORMULA:0.00}" gives ":0.00", and the whole part is replaced
						// by "{n}".
						string frm = fmt.Substring(ff + _kword_formula.Length, ef - ff - _kword_formula.Length);
						myobj[ncoeff] = GetFormula(frm);
						fmt = fmt.Replace(_kword_formula + frm, ncoeff.ToString());
						ncoeff++;
					}
					fmt = string.Format(fmt, myobj);
				}
				catch (FormatException)
				{
					return _text;
				}
				catch (NullReferenceException)
				{
					return _text;
				}
			}

			return fmt;
		}
		
		/// <summary>
		/// Turns a formatted coefficient into a spaced operator term. For example, "-2.5" becomes "
		/// - 2.5" and "3" becomes " + 3".
		/// </summary>
		private string AddSign(string s)
		{
			if (!s.StartsWith("-"))
				s = " + " + s;
			else
				s = " - " + s.Substring(1);
			return s;
		}

		private string GetFormula(string fmt)
		{
			double[] coefs = GetCoefficients();
			StringBuilder sb = new StringBuilder();
			// Every coefficient is formatted with the user suffix. For example, ":0.0" gives
			// "{0:0.0}".
			string trend_form = "{0" + fmt + "}"; 
			switch(_trendType)
			{
				case TrendLineTypeEnum.Polynom:
					// For coefficients [1, -2, 3] with ":0.0", this produces "1.0 - 2.0*x +
					// 3.0*x^2".
					sb.AppendFormat(trend_form, coefs[0]);
					sb.Append(AddSign(string.Format(trend_form, coefs[1])));
					sb.Append("*x");
					for (int i = 2; i < coefs.Length; i++)
					{
						sb.Append(AddSign(string.Format(trend_form, coefs[i])));
						sb.Append("*x^");
						sb.Append(i);
					}
					break;
				case TrendLineTypeEnum.Logarithmic:
					sb.AppendFormat(trend_form, coefs[0]);
					sb.Append(" * ln(");
					sb.AppendFormat(trend_form, coefs[1]);
					sb.Append("*x)");
					break;
				case TrendLineTypeEnum.Exponent:
					sb.AppendFormat(trend_form, coefs[0]);
					sb.Append(" * exp(");
					sb.AppendFormat(trend_form, coefs[1]);
					sb.Append("*x)");
					break;
				case TrendLineTypeEnum.Power:
					sb.AppendFormat(trend_form, coefs[0]);
					sb.Append(" * x^");
					sb.AppendFormat(trend_form, coefs[1]);
					break;
				case TrendLineTypeEnum.Fourier:
					sb.AppendFormat(trend_form, coefs[0]);
					sb.Append(AddSign(string.Format(trend_form, coefs[1])));
					sb.Append("cos(x)");
					if (coefs.Length > 2)
					{
						sb.Append(AddSign(string.Format(trend_form, coefs[2])));
						sb.Append("sin(x)");
					}
					// After the first cos and sin terms, odd indexes add cos and even indexes add
					// sin at the harmonic (i+1)/2. For example, i=3 gives cos(2*x) and i=4 gives
					// sin(2*x).
					for (int i = 3; i < coefs.Length; i++)
					{
						sb.Append(AddSign(string.Format(trend_form, coefs[i])));
						int q = (i+1) / 2;
						if (i % 2 == 1)
							sb.AppendFormat("cos({0}*x)", q);
						else
							sb.AppendFormat("sin({0}*x)", q);
					}
					break;
				default:
					// Types without a closed formula show their enum name instead.
					return _trendType.ToString();
			}
			return sb.ToString();
		}

		/// <summary>
		/// Clears the cached fit. Only setters that change the fit's inputs call this. Forecast
		/// range, period and point count only affect sampling or moving averages.
		/// </summary>
		internal void SetDirty()
		{
			_regression.Invalidate();
		}

		/// <summary>
		/// Gets or sets type of trendline
		/// </summary>
		[LocalizedDescription("Gets or sets type of trendline")]
		[DefaultValue(TrendLineTypeEnum.Polynom)]
		public TrendLineTypeEnum TrendLineType
		{
			get { return _trendType; }
			set 
			{
				if (_trendType != value)
				{
					_trendType = value;
					SetDirty();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of terms in regression equation. Only for polynomial and fourier trends.
		/// </summary>
		[LocalizedDescription("Gets or sets the number of terms in regression equation. Only for polynomial and fourier trends.")]
		[EditorBrowsable(EditorBrowsableState.Never)]
		[DefaultValue(2)]
		[Browsable(false)]
		public int NumTerms
		{
			get { return _order; }
			set 
			{
				// No equality check here, so every assignment forces a refit and a repaint.
				_order = value;
				SetDirty();
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets period for Moving Average trendline.
		/// </summary>
		[LocalizedDescription("Gets or sets period for Moving Average trendline.")]
		[DefaultValue(2)]
		public int Period
		{
			get { return _period; }
			set 
			{
				_period = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the line style.
		/// </summary>
		[LocalizedCategory("Plot"), LocalizedDescription("Gets or sets the line style.")]
		public ChartLineStyle LineStyle
		{
			get { return _lstyle; }
			set
			{
				if (_lstyle != value)
				{
					_lstyle = value;
					if (_lstyle != null)
						_lstyle.SetNotifier(this);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets how long the trendline extends comparing series data minimum.
		/// </summary>
		[DefaultValue(0.0), LocalizedDescription("Gets or sets how long the trendline extends comparing series data minimum."), LocalizedCategory("Plot")]
		public double ForecastBackward
		{
			get { return _back; }
			set
			{
				if (_back != value)
				{
					_back = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets how long the trendline extends comparing series data maximum.
		/// </summary>
		[DefaultValue(0.0), LocalizedDescription("Gets or sets how long the trendline extends comparing series data maximum."), LocalizedCategory("Plot")]
		public double ForecastForward
		{
			get { return _forward; }
			set
			{
				if (_forward != value)
				{
					_forward = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the trendline is plotted over or behind data.
		/// </summary>
		[LocalizedDescription("Gets or sets whether the trendline is plotted over or behind data."), LocalizedCategory("Plot"), DefaultValue(true)]
		public bool PlotOverData
		{
			get { return _overData; }
			set
			{
				if (value != _overData)
				{
					_overData = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the trendline appears in the legend.
		/// </summary>
		[LocalizedDescription("Gets or sets whether the trendline appears in the legend."), DefaultValue(true)]
		public bool LegendEntry
		{
			get { return _legendEntry; }
			set
			{
				if (_legendEntry != value)
				{
					_legendEntry = value;
					NotifyChanges();
				}
			}
		}
		
		/// <summary>
		/// Gets or sets the text that will be shown in legend.
		/// </summary>
		[DefaultValue(""), LocalizedDescription("Gets or sets the text that will be shown in legend.")]
		public string Text
		{
			get 
			{
				if (_custTL != null)
					return _custTL.Text;

				return _text; 
			}
			set 
			{
				if (_text != value)
				{
					_text = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the array of y values that is used for trendline.
		/// </summary>
		[DefaultValue(DataArrayEnum.Y), LocalizedDescription("Gets or sets the array of y values that is used for trendline.")]
		public DataArrayEnum DataArray
		{
			get 
			{ return _dataArray; }
			set 
			{
				if (_dataArray != value)
				{
					_dataArray = value;
					SetDirty();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the number of points of trendline plotting.
		/// </summary>
		[Category("Plot"), LocalizedDescription("Gets or sets the number of points of trendline plotting."), DefaultValue(200)]
		public int PlotNumPoints
		{
			get 
			{ return _npoints; }
			set 
			{
				// Values outside 2..10000 are ignored without any error.
				if (_npoints != value && value > 1 && value <= 10000)
				{
					_npoints = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the method of trendline plotting.
		/// </summary>
		[LocalizedDescription("Gets or sets the method of trendline plotting."), Category("Plot"), DefaultValue(PlotLinesMethodEnum.Lines)]
		public PlotLinesMethodEnum PlotLinesMethod
		{
			get { return _method; }
			set 
			{
				if (value != _method)
				{
					_method = value;
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Gets or sets whether the trendline is visible.
		/// </summary>
		[DefaultValue(true), LocalizedCategory("Plot"), LocalizedDescription("Gets or sets whether the trendline is visible.")]
		public bool Visible
		{
			get { return _visible; }
			set 
			{
				if (value != _visible)
				{
					_visible = value;
					NotifyChanges();
				}
			}
		}

		
		/// <summary>
		/// Gets trendline label.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
		public string Label
		{
			get {return GetLegendItem();}
			// The label is always derived from the legend template, so any value assigned is
			// discarded.
			set {}
		}

		/// <summary>
		/// Gets or sets the data series index that is used for trendline plotting.
		/// </summary>
		[DefaultValue(0)]
		[TypeConverter(typeof(SeriesIndexConverter))]
		[RefreshProperties(System.ComponentModel.RefreshProperties.Repaint)]
		[LocalizedDescription("Gets or sets the data series index that is used for trendline plotting.")]
		public int SeriesIndex
		{
			get { return _si; }
			set
			{
				if (_si != value)
				{
					_si = value;
					SetDirty();
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Found by name through reflection by SeriesIndexConverter, which reads the property
		/// called SeriesIndex plus "Count".
		/// </summary>
		internal int SeriesIndexCount
		{
			get { return OwnerCollection.ChartData.SeriesList.Count; }
		}

		/// <summary>
		/// Gets the data series label that is used for trendline plotting.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the data series label that is used for trendline plotting.")]
		public string SeriesLabel
		{
			get
			{
				if (_ds != null)
					return _ds.Label;
				return "none";
			}
		}

		/// <summary>
		/// Gets the statistics information about regression.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the statistics information about regression.")]
		public RegressionStatistics RegressionStatistics
		{
			get 
			{
				if (IsRegression())
				{
					// The first read creates the statistics object and forces a refit so it is
					// filled. Later reads refit only when the fit has been invalidated. A failed
					// fit returns null.
					if (_rs == null || !_regression.IsCalculated)
					{
						bool result = false;
						if (_rs == null)
						{
							_rs = new RegressionStatistics();
							result = ResolveRegression(true);
						}
						else
							result = ResolveRegression();
						if (!result)
							return null;
					}
					return _rs;
				}
				return null;
			}
		}

		/// <summary>
		/// Gets the options for regression calculation.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[LocalizedDescription("Gets the options for regression calculation.")]
		public RegressionOptions RegressionOptions
		{
			get { return _ropts;}
		}

		/// <summary>
		/// Gets or set whether the trend line uses YIntercept property. Only for polynomial trend line.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(false)]
		[LocalizedDescription("Gets or set whether the trend line uses YIntercept property. Only for polynomial trend line.")]
		public bool UseYIntercept
		{
			get { return _regression.IncludeIntercept; }
			set
			{
				_regression.IncludeIntercept = value;
				// The value goes straight into CurveFit. A repaint is requested only for
				// regression types whose fit is currently not calculated.
				if (IsRegression() && !_regression.IsCalculated)
					NotifyChanges();
			}
		}
		/// <summary>
		/// Gets or set the value at which trend line intercepts x=0 line. Only for polynomial trend line.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		[Browsable(false)]
		[DefaultValue(0.0)]
		[LocalizedDescription("Gets or set the value at which trend line intercepts x=0 line. Only for polynomial trend line.")]
		public double YIntercept
		{
			get { return _regression.Offset; }
			set
			{
				_regression.Offset = value;
				if (IsRegression() && !_regression.IsCalculated)
					NotifyChanges();
			}
		}

		/// <summary>
		/// Gets the array of coeffficients of trendline equation.
		/// </summary>
		[Browsable(false)]
		[LocalizedDescription("Gets the array of coeffficients of trendline equation.")]
		public double[] GetCoefficients()
		{
			// Fits lazily on first use. Non-regression and custom types return null.
			if (IsRegression())
			{
				if (!_regression.IsCalculated)
					ResolveRegression();
				return _regression.Coefficients;
			}
			return null;
		}

		/// <summary>
		/// Gets value of the trendline equation at given X.
		/// </summary>
		/// <param name="x">The given double value as x.</param>
		/// <returns>The value of trendline equation at given x.</returns>
		public double GetY(double x)
		{
			// A custom trend line answers first. Non-regression types return 0.
			if (_custTL != null)
				return _custTL.GetY(x);
			
			if (IsRegression())
			{
				if (!_regression.IsCalculated)
					ResolveRegression();
				return _regression.Predict(x);
			}
			return 0;
		}

		/// <summary>
		/// Returns a representation of the <see cref="TrendLine"/> object 
		/// in string form.
		/// </summary>
		/// <returns>A <see cref="string"/> representing the <see cref="TrendLine"/>.</returns>
		public override string ToString()
		{			
			if (_text != null && _text.Length > 0)
				return GetLegendItem();
			return base.ToString ();
		}
		
		internal bool ResolveRegression()
		{
			return ResolveRegression(false);
		}

		/// <summary>
		/// Loads and cleans the data in the same way as GetPoints. force refits even when a fit is
		/// valid, so that a newly created statistics object gets filled.
		/// </summary>
		internal bool ResolveRegression(bool force)
		{
			double[] x0 = (double[])(_ds.X.CopyDataOut(typeof(double)));
			double[] y0 = (double[])(CDA.CopyDataOut(typeof(double)));
			if (x0 == null || y0 == null || x0.Length == 0 || y0.Length == 0) return false;

			RemoveHoles(ref x0, ref y0);

			_regression.FitKind = (CurveFit.CurveKind)_trendType;
			_regression.Order = _order;

			if (!_regression.IsCalculated || force)
				_regression.Calculate(x0, y0, _rs);
		
			return _regression.IsCalculated;
		}
	}

	/// <summary>
	/// Offers the designer a fixed drop-down of series indexes for SeriesIndex.
	/// </summary>
	internal class SeriesIndexConverter : Int32Converter
	{
		public override bool GetStandardValuesSupported(ITypeDescriptorContext ctx)
		{
			return true;
		}
		public override bool GetStandardValuesExclusive(ITypeDescriptorContext ctx)
		{
			return true;
		}
		public override StandardValuesCollection GetStandardValues(System.ComponentModel.ITypeDescriptorContext ctx)
		{
			int cnt = GetCount(ctx);
			if (cnt > 0)
			{
				// Includes -1 for no series. For example, 3 series give -1, 0, 1 and 2.
				int[] result = new int[cnt + 1];
				for (int i = 0; i < result.Length; i++)
					result[i] = i - 1;
				return new StandardValuesCollection(result);
			}
			return null;
		}

		private int GetCount(ITypeDescriptorContext ctx)
		{
			if (ctx.Instance != null)
			{
				// The count comes from a non-public instance property called after the edited
				// property with "Count" added. If there is no such property, the result is 0 and
				// no list is offered.
				string strName = ctx.PropertyDescriptor.Name + "Count";
				System.Reflection.PropertyInfo pi = 
					ctx.Instance.GetType().GetProperty(strName, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
				if (pi != null)
				{
					return (int)pi.GetValue(ctx.Instance, null);
				}
			}
			return 0;
		}
	}
}
