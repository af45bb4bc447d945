namespace C1.Win.C1Chart
{
	using System;
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using C1.Util.Localization;

	/// <summary>
	/// Represents a Y = F(x) type of function.
	/// </summary>
	public class YFunction : FunctionBase
	{
		#region Constructors...

		/// <summary>
		/// Class constructor. Performs object initialization.
		/// </summary>
		public YFunction() : base()
		{
		}

		#endregion

		#region Public properties...

		/// <summary>
		/// Determines whether the function and its Max property are automatically updated when the maximum value of 
		/// the <see cref="C1Chart.ChartArea.AxisX"/> changes. 
		/// </summary>
		/// <remarks>
		/// Either the <b>AutoMax</b> property is set to true or the specified Max value is used for the x axis function plotting. 
		/// </remarks>
        [LocalizedCategory("Plot"), DefaultValue(true), RefreshProperties(RefreshProperties.All)]
		public bool AutoMax
		{
			get 
			{
				return this.autoMax;
			}
			set
			{
				if (value != this.autoMax)
				{
					if (!value)
					{
						// Must run before autoMax changes: Max still reads the axis here, so the
						// current axis maximum is frozen and the plot does not jump.
						this.max = this.Max;
					}
					this.autoMax = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Determines whether the function and its Min property are automatically updated when the minimum value of 
		/// the <see cref="C1Chart.ChartArea.AxisX"/> changes. 
		/// </summary>
		/// <remarks>
		/// Either the <b>AutoMin</b> property is set to true or the specified Min value is used for the x axis function plotting. 
		/// </remarks>
        [LocalizedCategory("Plot"), DefaultValue(true), RefreshProperties(RefreshProperties.All)]
		public bool AutoMin
		{
			get 
			{
				return this.autoMin;
			}
			set
			{
				if (value != this.autoMin)
				{
					if (!value)
					{
						// Same ordering as AutoMax: freeze the axis minimum before turning auto
						// off.
						this.min = this.Min;
					}
					this.autoMin = value;
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the function code.
		/// </summary>
		[
		Browsable(false)
		]
		public string CodeText
		{
			get 
			{
				return this.codeText;
			}
			set
			{
				if (value != this.codeText)
				{
					this.codeText = value;
					this.compiledFunction = CreateFunction(this.codeText, "x", "");
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the function code. Useful for design-time and XML persistence support.
		/// </summary>
		[
		LocalizedCategory(   "Code"   ), 
		EditorBrowsable(EditorBrowsableState.Never), 
		TypeConverter(typeof(System.ComponentModel.TypeConverter)), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		RefreshProperties(RefreshProperties.All)
		]
		public string[] CodeLines
		{
			get 
			{
				return TextToLines(this.CodeText);
			}
			set
			{
				// Goes through CodeText so the code is recompiled and the chart notified.
				this.CodeText = LinesToText(value);
			}
		}

		/// <summary>
		/// Gets or sets the custom function object used to calculate Y in terms of X. 
		/// </summary>
		/// <remarks>
		/// When this property is set to an object with an <see cref="ISimpleFunction"/> interface, the function
		/// object is used for calculating function values <b>instead of</b> the <b>CodeText</b> property or the
		/// <see cref="YFunction.CalculateY"/> event. 
		/// </remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public ISimpleFunction CustomFunction
		{
			get 
			{
				return this.customF;
			}
			set
			{
				this.customF = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of X at which this function is calculated.
		/// </summary>
        [LocalizedCategory("Plot"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        RefreshProperties(RefreshProperties.All)]
		public double MaxX
		{
			get					// "Plot" group
			{
				return this.Max;
			}
			set
			{
				this.Max = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of X at which this function is calculated.
		/// </summary>
        [LocalizedCategory("Plot"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden),
        RefreshProperties(RefreshProperties.All)]
		public double MinX
		{
			get			// group "Plot"
			{
				return this.Min;
			}
			set
			{
				this.Min = value;
			}
		}

		#region ignored properties

		/// <summary>
		/// Gets or sets the Max property value.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override double Max
		{
			get 
			{
				// While auto and attached to an axis, the stored max is ignored.
				if (this.autoMax && this.axis != null)
				{
					return this.axis.ChartArea.AxisX.Maximum;
				}
				else
				{
					return base.Max;
				}
			}
			set
			{
				// Setting even the same value while auto is on still switches auto off.
				if (value != this.max || this.autoMax)
				{
					double dif = 0;
					// The span is taken before the fields change, since Max and Min may read the
					// axis. Example: Min 0, Max 10, set Max -5: the span 10 is kept, so Min
					// becomes -15.
					if (value < this.Min) dif = this.Max-this.Min;
					this.max = value;
					this.autoMax = false;
					if (dif > 0)
					{
						this.min = this.max - dif;
						this.autoMin = false;
					}
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Determines whether the <b>Max</b> property value should be persisted for serialization.
		/// </summary>
		/// <returns>True if the <b>Max</b> property should be persisted; otherwise, false.</returns>
		[
		EditorBrowsable(EditorBrowsableState.Never),
		Browsable(false)
		]
		public bool ShouldSerializeMax()
		{
			return !this.autoMax;
		}

		/// <summary>
		/// Gets or sets the Min property value.
		/// </summary>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never)
		]
		public override double Min
		{
			get 
			{
				if (this.autoMin && this.axis != null)
				{
					return this.axis.ChartArea.AxisX.Minimum;
				}
				else
				{
					return base.Min;
				}
			}
			set
			{
				if (value != this.min || this.autoMin)
				{
					double dif = 0;
					// Mirror of Max: with Min 0 and Max 10, setting Min 20 moves Max to 30.
					if (value > this.Max) dif = this.Max-this.Min;
					this.min = value;
					this.autoMin = false;
					if (dif > 0)
					{
						this.max = this.min + dif;
						this.autoMax = false;
					}
					NotifyChanges();
				}
			}
		}
		/// <summary>
		/// Determines whether the <b>Min</b> property value should be persisted for serialization.
		/// </summary>
		/// <returns>True if the <b>Min</b> property should be persisted; otherwise, false.</returns>
		[
		Browsable(false),
		EditorBrowsable(EditorBrowsableState.Never),
		]
		public bool ShouldSerializeMin()
		{
			return !this.autoMin;
		}

		#endregion

		#endregion

		#region Public methods...

		/// <summary>
		/// Calculates the value of Y for the given value of X.
		/// </summary>
		/// <returns>The Y value.</returns>
		public double GetY(double x)
		{
            return CalcFunction(x, this.customF, this.compiledFunction, this.CalculateY);
		}

		#endregion

		#region Public events...

		/// <summary>
		/// Occurs when needed to calculate a value for Y at the specified value of X.
		/// </summary>
		/// <remarks>
		/// When CustomFunction is not set,this event is used for calculating Y value at the specified X value.
		/// Otherwise, when <b>CustomFunction</b> is set to an object with an ISimpleFunction interface,
		/// the event handler is not called.
		/// </remarks>
		public event CalculateFunctionEventHandler CalculateY;

		#endregion

		#region Protected...

		private string codeText = "";

        private static int dataInterpolationMinPoints = 3;
        private static int dataInterpolationMaxPoints = 20;

		/// <internalonly/>
		/// <summary>
		/// Calculates and returns an array of points that make up this function.
		/// </summary>
		/// <param name="screen">If set to false the points coordinates will be in terms of the axes values,
        /// if set to true the points coordinates will be screen points coordinates.</param>
		/// <remarks>
		/// When <b>Screen</b> is false, use the <see cref="C1Chart.ChartArea.ConvertPoint"/> method to
        /// convert the points to screen coordinates before using.
		/// </remarks>
		protected override PointF[] GetPoints(bool screen)
		{
			// Non-empty code that is not valid draws nothing, even when CustomFunction or
			// CalculateY is set.
			if (!this.CodeValid && this.CodeText.Length > 0) return null;
            if (!this.CodeValid && this.customF == null && this.CalculateY == null) return null;

			double maxx = autoMax ? axis.ChartArea.AxisX.Maximum : this.max;
			double minx = autoMin ? axis.ChartArea.AxisX.Minimum : this.min;
			// Manual bounds can still cross when the axis limits change; each manual bound then
			// reverts to auto permanently, not just for this draw.
			if (minx > maxx)
			{
				if (!this.autoMax)
				{
					this.autoMax = true;
					maxx = axis.ChartArea.AxisX.Maximum;
				}
				if (!this.autoMin)
				{
					this.autoMin = true;
					minx = axis.ChartArea.AxisX.Minimum;
				}
			}
			
			// get add'l data points count
            int npts = DP( dataInterpolationMinPoints, dataInterpolationMaxPoints );
			// Example: range 0..10 with 11 points gives xdelta 1. An empty or reversed range makes
			// xdelta <= 0 and nothing is drawn.
			double xdelta = (maxx - minx) / (npts-1);

			if (xdelta <= 0)
			{
				return null;
			}

			PointF[] result = new PointF[npts];
			double xval = minx;
			double prevx = 0, prevy = 0;

			for (int i=0; i < npts; i++)
			{
				// Accumulated addition, so the last x can differ slightly from maxx by rounding.
				if (i != 0) xval = xval + xdelta;
				double yval = this.GetY(xval);
				
				int action = 0;
				if (i != 0) action = DY(prevx, prevy, xval, yval);
				// -1 blanks the previous sample and 1 the current one, so points on either side of
				// a detected jump are not both kept.
				if (action == -1)
				{
					result[i-1].X = float.NaN;
					result[i-1].Y = float.NaN;
				}

				if (this.IsBadValue(xval) || this.IsBadValue(yval) || action == 1)
				{
					result[i].X = float.NaN;
					result[i].Y = float.NaN;
				}
				else
				{
					if ( screen )
						result[i] = ConvertPoint( xval, yval );
					else
					{
						result[i].X = (float)xval;
						result[i].Y = (float)yval;
					}
				}
				prevx = xval;
				prevy = yval;
			}

			return result;
		}

		/// <internalonly/>
		/// <summary>
		/// Recompiles the function code.
		/// </summary>
		protected internal override void Recompile()
		{
			this.compiledFunction = CreateFunction(this.codeText, "x", "");
		}

		/// <summary>
		/// Returns 0 for a continuous crossing, -1 or 1 for a jump, testing only samples whose y
		/// changes sign.
		/// </summary>
		private int DY(double prevx, double prevy, double xval,  double yval)
		{
			if (IsBadValue(prevx) || IsBadValue(prevy)) return 0;
			if ((prevy > 0 && yval < 0) || (prevy < 0 && yval > 0) )
			{
				double orig = Math.Abs(yval-prevy);
				double low = prevx;
				double hi = xval;
				int counter = 0;
				while (true)
				{
					// Bisects the interval. A midpoint that narrows the gap (including y exactly
					// 0, which matches neither sign) means continuous; a bad midpoint or no
					// narrowing after six halvings means a jump, blamed on the sample farther from
					// the midpoint.
					double current = (hi+low)*0.5;
					double curval = this.GetY(current);
					if (IsBadValue(curval) || counter > 5)
					{
						if (curval-prevy < yval-curval) return -1;
						else return 1;
					}
					double newd = 0;
					if (Math.Sign(curval) == Math.Sign(prevy))
					{
						newd = Math.Abs(yval - curval);
						low = current;
					}
					if (Math.Sign(curval) == Math.Sign(yval))
					{
						newd = Math.Abs(curval - prevy);
						hi = current;
					}
					if (newd < orig) break;
					counter++;
				}
			}
			return 0;
		}
		#endregion
	}
}
