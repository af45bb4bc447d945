using System;
using System.ComponentModel;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	internal partial class CurveFit
	{
		/// <summary>
		/// Values are cast to CurveFitter.FitType, so the first five must keep that order. Custom
		/// has no counterpart there, and Predict returns 0 for it.
		/// </summary>
		public enum CurveKind
		{
			Polynomial,
			Exponential,
			Logarithmic,
			Power,
			Fourier,
			Custom
		}

		private double[] xValues;

		private double[] yValues;

		private double[] coefficients;

		private CurveKind fitKind = CurveKind.Polynomial;

		private int order = 2;

		private bool isCalculated = false;

		private bool includeIntercept = false;

		private double offset = 0.0;

		/// <summary>
		/// Marks the coefficients stale. Coefficients then returns null until they are
		/// recalculated.
		/// </summary>
		internal void Invalidate()
		{
			isCalculated = false;
		}

		public CurveFit()
		{
		}

		public CurveFit(double[] xData, double[] yData, CurveKind ft)
			: this(xData, yData, ft, 2)
		{
		}

		public CurveFit(double[] xData, double[] yData, CurveKind ft, int order)
		{
			fitKind = ft;
			this.order = order;
			Calculate(xData, yData, null);
		}

		public CurveKind FitKind
		{
			get
			{
				return fitKind;
			}
			set
			{
				// Setting the same value keeps existing results. Only a change marks them stale.
				if (fitKind != value)
				{
					fitKind = value;
					isCalculated = false;
				}
			}
		}

		public int Order
		{
			get
			{
				return order;
			}
			set
			{
				if (order != value)
				{
					order = value;
					isCalculated = false;
				}
			}
		}

		public double[] Coefficients
		{
			get
			{
				// Stale results are hidden rather than returned.
				if (!isCalculated)
				{
					return null;
				}
				return coefficients;
			}
		}

		public bool IsCalculated
		{
			get
			{
				return isCalculated;
			}
		}

		public bool IncludeIntercept
		{
			get
			{
				return includeIntercept;
			}
			set
			{
				if (includeIntercept != value)
				{
					includeIntercept = value;
					isCalculated = false;
				}
			}
		}

		public double Offset
		{
			get
			{
				return offset;
			}
			set
			{
				if (offset != value)
				{
					offset = value;
					isCalculated = false;
				}
			}
		}

		public double Predict(double x)
		{
			// Checks the stored array rather than isCalculated, so after a setting change the
			// previous coefficients are still used.
			if (coefficients != null)
			{
				return CurveFitter.Evaluate((CurveFitter.FitType)fitKind, coefficients, x);
			}
			throw new Exception("Regression coefficients are not calculated");
		}
	}

	/// <summary>
	/// The converter lets these statistics expand as a nested object in a property grid. The fields
	/// are filled by fitting code inside the assembly.
	/// </summary>
	[TypeConverter(typeof(ExpandableObjectConverter))]
	public class RegressionStatistics
	{
		internal double[] coefficients;

		internal double sumSquaresRegression;

		internal double sumSquaresError;

		internal double standardError;

		internal double rSquared;

		internal int degreesOfFreedom;

		internal double fStatistic;

		/// <summary>
		/// The sum of squares due to regression (read-only). 
		/// Also known as the regression sum of squares to the mean of the observed data.
		/// </summary>
		[LocalizedDescription("Gets the sum of squares due to regression.")]
		public double Ssr
		{
			get
			{
				return sumSquaresRegression;
			}
		}

		/// <summary>
		/// The sum of squares due to error (read-only).
		/// Also known as the error sum of squares (SSE) or residual sum of squares.
		/// </summary>
		[LocalizedDescription("Gets the sum of squares due to error.")]
		public double Sse
		{
			get
			{
				return sumSquaresError;
			}
		}

		/// <summary>
		/// The standard error for the y estimate (read-only).
		/// </summary>
		[LocalizedDescription("Gets the standard error for the y estimate.")]
		public double Sey
		{
			get
			{
				return standardError;
			}
		}

		/// <summary>
		/// The coefficients of the regression equation (read-only).
		/// </summary>
		[LocalizedDescription("Gets the coefficients of regression equation.")]
		public double[] Coeffs
		{
			get
			{
				// Returns the internal array itself, so changes made by the caller alter the
				// stored coefficients.
				return coefficients;
			}
		}

		/// <summary>
		/// The degrees of freedom (read-only).
		/// </summary>
		[LocalizedDescription("Gets the degrees of freedom.")]
		public int DF
		{
			get
			{
				return degreesOfFreedom;
			}
		}

		/// <summary>
		/// The coefficient of determination usually referred to as R-squared (read-only). 
		/// It describes the amount of the total variation of dependent variable explained by the regression.
		/// </summary>
		[LocalizedDescription("Gets the coefficient of determination(R-squared).")]
		public double Rsq
		{
			get
			{
				return rSquared;
			}
		}

		/// <summary>
		/// The F-observed (F-statistic) value (read-only).
		/// </summary>
		[LocalizedDescription("Gets the F-observed(F-statistic) value.")]
		public double F
		{
			get
			{
				return fStatistic;
			}
		}

		public RegressionStatistics()
		{
		}
	}
}
