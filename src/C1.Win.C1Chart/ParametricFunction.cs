namespace C1.Win.C1Chart
{
	using System.Drawing;
	using System.Drawing.Design;
	using System.ComponentModel;
	using C1.Util.Localization;

	/// <summary>
	/// Represents a parametric type of function.
	/// </summary>
	public class ParametricFunction : FunctionBase
	{
		#region Public members...

		/// <summary>
		/// Class constructor. Performs object initialization.
		/// </summary>
		public ParametricFunction() : base()
		{
			// T runs from 0 to 1 by default, matching the DefaultValue attributes on Min and Max.
			this.min = 0;
			this.max = 1;
		}

		#endregion

		#region Private members...

		internal object compiledFunctionX;
		internal ISimpleFunction customFunctionX;

		private string codeTextx = "";
		private string codeText = "";

        /// <summary>
        /// Bounds passed to DP when choosing how many T samples GetPoints takes.
        /// </summary>
        private static int dataInterpolationMinPoints = 2;
        private static int dataInterpolationMaxPoints = 50;

		#endregion

		#region Properties...

		/// <summary>
		/// Determines if compiled function code is valid.
		/// </summary>
		/// <remarks>
		/// When this property is true, code can be calculated using compiled function code otherwise the
		/// CustomFunctionx and CustomFunction properties are used.
		/// </remarks>
		public override bool CodeValid
		{
			get
			{
				// Both X and Y must have compiled code. One side compiled while the other uses a
				// custom function or event does not count.
				return (this.compiledFunctionX != null && this.compiledFunction != null);
			}
		}

		/// <summary>
		/// Gets or sets the function code used to calculate X.
		/// </summary>
		[
		Browsable(false)
		]
		public string CodeTextX
		{
			get 
			{
				return this.codeTextx;
			}
			set
			{
				// Recompiles and notifies only on a real change, so assigning the same text again
				// does nothing.
				if (value != this.codeTextx)
				{
					this.codeTextx = value;
					// The code is compiled with t as the variable name.
					this.compiledFunctionX = CreateFunction(this.codeTextx, "t", "X: ");
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the function code used to calculate Y.
		/// </summary>
		[
		Browsable(false)
		]
		public string CodeTextY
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
					this.compiledFunction = CreateFunction(this.codeText, "t", "Y: ");
					NotifyChanges();
				}
			}
		}

		/// <summary>
		/// Gets or sets the function code used to calculate X. Useful for design-time support.
		/// </summary>
		[
		LocalizedCategory(   "Code"   ), 
		TypeConverter(typeof(System.ComponentModel.TypeConverter)), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		RefreshProperties(RefreshProperties.All)
		]
		public string[] CodeLinesX
		{
			get 
			{
				// Round-trips through CodeTextX, so setting lines goes through the same change
				// check and recompile.
				return TextToLines(this.CodeTextX);
			}
			set
			{
				this.CodeTextX = LinesToText(value);
			}
		}

		/// <summary>
		/// Gets or sets the function code used to calculate Y. Useful for design-time support. 
		/// </summary>
		[
		LocalizedCategory(   "Code"   ), 
		TypeConverter(typeof(System.ComponentModel.TypeConverter)), 
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		RefreshProperties(RefreshProperties.All)
		]
		public string[] CodeLinesY
		{
			get 
			{
				return TextToLines(this.CodeTextY);
			}
			set
			{
				this.CodeTextY = LinesToText(value);
			}
		}

		/// <summary>
		/// Gets or sets the custom function object used to calculate X in terms of T.
		/// </summary>
		/// <remarks>
		/// When this property is set to a object with an ISimpleFunction interface
		/// the function object is used for calculating function values <b>instead of</b> the codeTextx property or
		/// the calculatex event.
		/// </remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public ISimpleFunction CustomFunctionX
		{
			get 
			{
				return this.customFunctionX;
			}
			set
			{
				this.customFunctionX = value;
				NotifyChanges();
			}
		}

		/// <summary>
		/// Gets or sets the maximum value of T at which this function is calculated.
		/// </summary>
        [LocalizedCategory("Plot"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public double MaxT
		{
			// Alias of Max, so the T range and the base function range are one value.
			get					// "Plot"
			{
				return this.Max;
			}
			set
			{
				this.Max = value;
			}
		}

		/// <summary>
		/// Gets or sets the minimum value of T at which this function is calculated.
		/// </summary>
        [LocalizedCategory("Plot"),
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
		]
		public double MinT
		{
			get				// "Plot"
			{
				return this.Min;
			}
			set
			{
				this.Min = value;
			}
		}

		#region Ignored properties...

		/// <summary>
		/// Gets or sets the Max property value.
		/// </summary>
		[
		DefaultValue(1d)
		]
		public override double Max
		{
			get 
			{
				return base.Max;
			}
			set
			{
				base.Max = value;
			}
		}
		/// <summary>
		/// Gets or sets the Min property value.
		/// </summary>
		[
		DefaultValue(0d)
		]
		public override double Min
		{
			get 
			{
				return base.Min;
			}
			set
			{
				base.Min = value;
			}
		}
		/// <summary>
		/// Gets or sets the custom function object used to calculate Y in terms of X.
		/// </summary>
		/// <remarks>
		/// When this property is set to a object with an ISimpleFunction interface
		/// the function object is used for calculating function values <b>instead of</b> the codeText property or
		/// the calculate event.
		/// </remarks>
		[
		DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden), 
		Browsable(false)]
		public ISimpleFunction CustomFunctionY
		{
			get 
			{
				// Y uses the base class field customF, the same one GetY hands to CalcFunction.
				return this.customF;
			}
			set
			{
				this.customF = value;
				NotifyChanges();
			}
		}
		#endregion

		#endregion

		#region Public members...

		/// <summary>
		/// Returns the calculated value of X for the given argument T.
		/// </summary>
		/// <param name="t">Parameter value.</param>
		/// <returns>The value of X calculated using either the CodeTextx or, if CodeTextx is empty,
		/// the custom funtion X in CalculatX event or CustomFunctionx property.</returns>
		public double GetX(double t)
		{
			return CalcFunction(t, this.customFunctionX, this.compiledFunctionX, this.CalculateX);
		}

		/// <summary>
		/// Returns the calculated value of Y for the given argument T.
		/// </summary>
		/// <param name="t">Parameter value.</param>
		/// <returns>The value of Y calculated using either the CodeTextY or, if CodeTextY is empty,
		/// the custom funtion Y in CalculateY event or CustomFunction property.</returns>
		public double GetY(double t)
		{
			return CalcFunction(t, this.customF, this.compiledFunction, this.CalculateY);
		}

		#endregion

		#region Events...

		/// <summary>
		/// Occurs when needed to calculate a value for X at the specified value of T.
		/// </summary>
		/// <remarks>
		/// When <b>CustomFunctionx</b> is not set, this event is used for calculating X at the specified T value.
		/// Otherwise, when <b>CustomFunctionx</b> is set to an object with an <see cref="ISimpleFunction"/> interface,
		/// the event handler is not called.
		/// </remarks>
		public event CalculateFunctionEventHandler CalculateX;
		/// <summary>
		/// Occurs when needed to calculate a value for Y at the specified value of T.
		/// </summary>
		/// <remarks>
		/// When <b>CustomFunction</b> is not set, this event is used for calculating Y at the specified T value.
		/// Otherwise, when <b>CustomFunction</b> is set to an object with an <see cref="ISimpleFunction"/> interface,
		/// the event handler is not called.
		/// </remarks>
		public event CalculateFunctionEventHandler CalculateY;

		#endregion

		#region Protected members...

		/// <internalonly/>
		/// <summary>
		/// Calculates and returns an array of points that make up this function.
		/// </summary>
		/// <param name="screen">If set to false the points coordinates will be in terms of the axes values,
        /// if set to true the points coordinates will be screen points coordinates.</param>
		/// <remarks>
		/// When Screen is false, use the <see cref="C1Chart.ChartArea.ConvertPoint"/> method to convert the points to
		/// screen coordinates before using.
		/// </remarks>
		protected override PointF[] GetPoints(bool screen)
		{
			// If either side has code text but the code is not valid for both, nothing is drawn.
			// There is no fallback to custom functions or events.
			if (!this.CodeValid) if ( this.CodeTextX.Length > 0 || this.CodeTextY.Length > 0 ) return null;
			if (!this.CodeValid)
			{
				// Without valid code, X and Y each need their own custom function or event
				// handler.
				if (this.customF == null && this.CalculateY == null) return null;
				if (this.customFunctionX == null && this.CalculateX == null) return null;
			}

			// get data points count
            int npts = DP(dataInterpolationMinPoints, dataInterpolationMaxPoints);
			// For 50 points over 0 to 1 the step is 1/49, about 0.0204.
			double tdelta = (this.max - this.min) / (npts-1);

			// This also catches Max equal to or below Min, so a reversed T range produces no
			// points.
			if (tdelta <= 0)
			{
				return null;
			}

			PointF[] result = new PointF[npts];
			double tval = this.min;

			for (int i=0; i < npts; i++)
			{
				// T is advanced by adding the step, so the last sample can differ from Max by
				// rounding.
				if (i != 0) tval = tval + tdelta;
				double xval = this.GetX(tval);
				double yval = this.GetY(tval);

				// A bad X or Y turns the whole point into NaN instead of dropping it, so the array
				// keeps one entry per T sample.
				if (this.IsBadValue(xval) || this.IsBadValue(yval))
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
			}

			return result;
		}

		/// <internalonly/>
		/// <summary>
		/// Recompiles function code.
		/// </summary>
		protected internal override void Recompile()
		{
			// Rebuilds both sides unconditionally, unlike the setters.
			this.compiledFunctionX = CreateFunction(this.codeTextx, "t", "X: ");
			this.compiledFunction = CreateFunction(this.codeText, "t", "Y: ");
		}

		#endregion
	}
}
