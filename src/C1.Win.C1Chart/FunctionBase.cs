namespace C1.Win.C1Chart
{
	using System;
	using System.Drawing;
	using System.Drawing.Drawing2D;
	using System.ComponentModel;
	using C1.Util.Localization;

	/// <summary>
	/// Provides data for the CalculateX and CalculateY events of the functions.
	/// </summary>
	public class CalculateFunctionEventArgs : EventArgs
	{
		private double parameter;
		private double result = double.NaN;

		/// <summary>
		/// Creates the event data for the given argument of the function.
		/// </summary>
		public CalculateFunctionEventArgs(double parameter)
		{
			this.parameter = parameter;
		}

		/// <summary>
		/// Gets the argument of the function (X for a <see cref="YFunction"/>, T for a <see cref="ParametricFunction"/>).
		/// </summary>
		public double Parameter
		{
			get { return this.parameter; }
		}

		/// <summary>
		/// Gets or sets the calculated value of the function. NaN (the default) leaves a gap in the curve.
		/// </summary>
		public double Result
		{
			get { return this.result; }
			set { this.result = value; }
		}
	}

	/// <summary>
	/// Base class of the functions (<see cref="YFunction"/>, <see cref="ParametricFunction"/>) plotted by a chart group.
	/// </summary>
	/// <remarks>
	/// A function is calculated by its custom function object, its compiled code or its calculate event,
	/// and is drawn as a line in the plot area of the chart.
	/// </remarks>
	public abstract class FunctionBase : ILegendEntry, iNotifyChanges
	{
		#region Fields...

		internal double min = 0;
		internal double max = 0;
		internal bool autoMin = true;
		internal bool autoMax = true;
		// custom function object and compiled code used by GetY (and GetX)
		internal ISimpleFunction customF = null;
		internal object compiledFunction = null;

		private string label = "";
		private bool visible = true;
		private bool legendEntry = true;
		private bool plotOverData = true;
		private ChartLineStyle lineStyle = new ChartLineStyle();
		private FunctionsCollection collection = null;
		private FunctionCompiler compiler = null;

		#endregion

		/// <summary>
		/// Class constructor. Performs object initialization.
		/// </summary>
		protected FunctionBase()
		{
			// New functions draw black. The notifier passes edits of the line style on to the
			// chart.
			this.lineStyle.ColorValue = Color.Black;
			this.lineStyle.SetNotifier(this);
		}

		#region Public properties...

		/// <summary>
		/// Gets or sets the text of the function in the legend.
		/// </summary>
		[LocalizedCategory("Legend"), DefaultValue(""), LocalizedDescription("Gets or sets the text of the function in the legend.")]
		public string Label
		{
			get { return this.label; }
			set
			{
				if (value != this.label)
				{
					this.label = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the function is drawn.
		/// </summary>
		[LocalizedCategory("Plot"), DefaultValue(true), LocalizedDescription("Gets or sets whether the function is drawn.")]
		public bool Visible
		{
			get { return this.visible; }
			set
			{
				if (value != this.visible)
				{
					this.visible = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the function appears in the legend.
		/// </summary>
		[LocalizedCategory("Legend"), DefaultValue(true), LocalizedDescription("Gets or sets whether the function appears in the legend.")]
		public bool LegendEntry
		{
			get { return this.legendEntry; }
			set
			{
				if (value != this.legendEntry)
				{
					this.legendEntry = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets whether the function is drawn over (true) or behind (false) the data.
		/// </summary>
		[LocalizedCategory("Plot"), DefaultValue(true), LocalizedDescription("Gets or sets whether the function is plotted over or behind data.")]
		public bool PlotOverData
		{
			get { return this.plotOverData; }
			set
			{
				if (value != this.plotOverData)
				{
					this.plotOverData = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the line style of the function.
		/// </summary>
		[LocalizedCategory("Plot"), LocalizedDescription("Gets or sets the line style.")]
		public ChartLineStyle LineStyle
		{
			get { return this.lineStyle; }
			set
			{
				if (value != this.lineStyle)
				{
					this.lineStyle = value;
					// A new style is hooked to this function so that its own edits notify. Null is
					// accepted, and Draw then draws nothing.
					if (this.lineStyle != null)
						this.lineStyle.SetNotifier(this);
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets whether the function code is compiled.
		/// </summary>
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool CodeValid
		{
			get { return this.compiledFunction != null; }
		}

		/// <summary>
		/// Gets or sets the maximum value of the argument at which the function is calculated.
		/// </summary>
		public virtual double Max
		{
			get { return this.max; }
			set
			{
				if (value != this.max)
				{
					this.max = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of the argument at which the function is calculated.
		/// </summary>
		public virtual double Min
		{
			get { return this.min; }
			set
			{
				if (value != this.min)
				{
					this.min = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Tells the chart that the function has changed.
		/// </summary>
		[Browsable(false), EditorBrowsable(EditorBrowsableState.Never)]
		public void NotifyChanges()
		{
			// Changes reach the chart only once the function is in a collection attached to a
			// ChartData.
			if (this.collection != null)
				this.collection.NotifyOwner();
		}

		#endregion

		#region Internal members...

		internal FunctionsCollection Collection
		{
			get { return this.collection; }
			set { this.collection = value; }
		}

		private ChartGroup Group
		{
			get
			{
				// Null until the function is in a collection and that collection has a ChartData.
				if (this.collection == null || this.collection.ChartDataSource == null)
					return null;
				return this.collection.ChartDataSource.ChartGroup;
			}
		}

		// the plot area of the chart the function is drawn in, null when the function is not in a chart
		internal Chart3DPlot axis
		{
			get
			{
				ChartGroup cg = this.Group;
				if (cg == null || cg._chart == null)
					return null;
				return cg._chart.InternalChartArea.PlotArea;
			}
		}

		/// <summary>
		/// Calculates and returns the points of the function, in axis values or (screen is true) in client coordinates.
		/// </summary>
		protected abstract PointF[] GetPoints(bool screen);

		/// <summary>
		/// Recompiles the function code.
		/// </summary>
		protected internal abstract void Recompile();

		internal static string[] TextToLines(string t)
		{
			// Splits on "\n" after turning "\r\n" into "\n", so "a\r\nb" gives {"a","b"}. Null or
			// "" gives an empty array, not one empty line.
			if (t == null || t.Length == 0)
				return new string[0];
			return t.Replace("\r\n", "\n").Split('\n');
		}

		internal static string LinesToText(string[] l)
		{
			// Joins with "\r\n", so text split by TextToLines comes back with CRLF line ends.
			if (l == null)
				return "";
			return string.Join("\r\n", l);
		}

		// compiles the code of the function; returns null when there is no code or it does not compile
		internal object CreateFunction(string code, string var, string prefix)
		{
			// Whitespace-only code counts as no code. The compiler is created once and reused for
			// later compiles.
			if (code == null || code.Trim().Length == 0)
				return null;
			if (this.compiler == null)
				this.compiler = new FunctionCompiler();
			return this.compiler.Compile(FunctionCodeLanguageEnum.CSharp, FunctionCodeTypeEnum.Formula, code, var, null, prefix, false);
		}

		// value of the function at x: the custom function object first, then the compiled code, then the event
		internal double CalcFunction(double x, ISimpleFunction f, object compiled, CalculateFunctionEventHandler h)
		{
			// The custom object wins even when compiled code exists. A handler that leaves Result
			// unset yields NaN, and with none of the three the result is NaN too.
			if (f != null)
				return f.Calculate(x);
			ISimpleFunction c = compiled as ISimpleFunction;
			if (c != null)
				return c.Calculate(x);
			if (h != null)
			{
				CalculateFunctionEventArgs e = new CalculateFunctionEventArgs(x);
				h(this, e);
				return e.Result;
			}
			return double.NaN;
		}

		// a value that cannot be plotted
		internal bool IsBadValue(double v)
		{
			// Values beyond float range could not become PointF coordinates; for example, 1e39
			// exceeds float.MaxValue (about 3.4e38).
			return double.IsNaN(v) || double.IsInfinity(v) || Math.Abs(v) > float.MaxValue;
		}

		// number of points to calculate: per major interval of the X axis, one point every 4 pixels,
		// but between min and max points; never many more points than pixels
		internal int DP(int min, int max)
		{
			Chart3DPlot plot = this.axis;
			if (plot == null)
				return max;
			ChartAxis ax = plot.ChartArea.AxisX;
			// A vertical X axis uses the plot height instead of the width.
			int len = ax.IsVertical ? plot._rect.Height : plot._rect.Width;
			// For example, a plot 400 pixels wide with an axis 0 to 10 and MajorUnit 2 gives 5
			// units and 400 / 5 / 4 = 20 points per unit. With min 5 and max 50 this stays 20, so
			// 5 * 20 + 1 = 101 points. The +1 adds the closing point of the last interval.
			double units = Math.Ceiling((ax.Maximum - ax.Minimum) / ax.MajorUnit);
			// The negated test also catches NaN, for example when MajorUnit is 0 and Maximum
			// equals Minimum.
			if (!(units >= 1))
				units = 1;
			int per = (int)Math.Min(max, Math.Max(min, len / units / 4));
			return (int)Math.Min(units * per, Math.Max(len, max)) + 1;
		}

		// maps axis values to client coordinates through the plot cache of the group, as the trend lines do
		internal PointF ConvertPoint(double x, double y)
		{
			ChartGroup cg = this.Group;
			if (cg == null)
				return new PointF(float.NaN, float.NaN);
			// Without a cartesian plot cache this falls back to the group's own mapping; a point
			// that cannot be mapped becomes NaN.
			CartesianPlotCache pc = cg._plotCache as CartesianPlotCache;
			if (pc != null)
				return pc.MapToPointF(x, y);
			int ix = 0, iy = 0;
			if (!cg.DataCoordToCoord(x, y, ref ix, ref iy))
				return new PointF(float.NaN, float.NaN);
			return new PointF(ix, iy);
		}

		// draws the function with its line style, clipped to the plot area; NaN points break the line
		internal void Draw(Graphics g)
		{
			Chart3DPlot plot = this.axis;
			if (plot == null || this.lineStyle == null)
				return;
			PointF[] pts = GetPoints(true);
			if (pts == null)
				return;
			// The pen is created for each draw and disposed at the end.
			Pen pen = this.lineStyle.CreatePen();
			if (pen == null)
				return;
			pen.LineJoin = LineJoin.Round;
			Array parts = GeometryUtils.ClipPolyline(plot._rect, pts);
			if (parts != null)
			{
				foreach (PointF[] p in parts)
				{
					// Graphics.DrawLines needs at least two points, so single-point pieces left by
					// clipping are skipped.
					if (p.Length > 1)
						g.DrawLines(pen, p);
				}
			}
			pen.Dispose();
		}

		// extends the ranges with the function, for the axes bounds of linear axes
		internal void GetGridRectMinMax(ref double minx, ref double miny, ref double maxx, ref double maxy)
		{
			AddRanges(ref minx, ref miny, ref maxx, ref maxy, false, false);
		}

		// extends the ranges with the function, for the fitted axes bounds of logarithmic axes:
		// only positive values count on a logarithmic axis
		internal void GetPlotRectMinMax(ref double minx, ref double miny, ref double maxx, ref double maxy)
		{
			Chart3DPlot plot = this.axis;
			if (plot == null)
				return;
			ChartGroup cg = this.Group;
			// A function of Group1 is measured on AxisY2, any other on AxisY. cg is not null here
			// because axis was not.
			ChartAxis ay = cg.Equals(cg._chart.ChartGroups.Group1) ? plot.ChartArea.AxisY2 : plot.ChartArea.AxisY;
			AddRanges(ref minx, ref miny, ref maxx, ref maxy, plot.ChartArea.AxisX.IsLogarithmic, ay.IsLogarithmic);
		}

		// A Y function whose range follows the X axis (AutoMin/AutoMax) gives no X range: it takes it from the axis.
		private void AddRanges(ref double minx, ref double miny, ref double maxx, ref double maxy, bool logX, bool logY)
		{
			if (this.axis == null)
				return;
			PointF[] pts = GetPoints(false);
			if (pts == null)
				return;
			bool yf = this is YFunction;
			foreach (PointF p in pts)
			{
				// NaN bounds mean nothing has been collected yet. NaN points (gaps) are skipped,
				// and on a logarithmic axis values of 0 or less are left out.
				if (float.IsNaN(p.X) || float.IsNaN(p.Y))
					continue;
				if (!logY || p.Y > 0)
				{
					if (double.IsNaN(miny) || p.Y < miny) miny = p.Y;
					if (double.IsNaN(maxy) || p.Y > maxy) maxy = p.Y;
				}
				if (!yf && (!logX || p.X > 0))
				{
					if (double.IsNaN(minx) || p.X < minx) minx = p.X;
					if (double.IsNaN(maxx) || p.X > maxx) maxx = p.X;
				}
			}
			// Explicit Min and Max widen the X range only when AutoMin or AutoMax is off and, on a
			// logarithmic axis, only when positive; Min = -1 on a logarithmic X axis is ignored.
			if (yf && !this.autoMin && (!logX || this.min > 0) && (double.IsNaN(minx) || this.min < minx))
				minx = this.min;
			if (yf && !this.autoMax && (!logX || this.max > 0) && (double.IsNaN(maxx) || this.max > maxx))
				maxx = this.max;
		}

		#endregion
	}
}
