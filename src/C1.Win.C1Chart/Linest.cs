/*
 * Fits least-squares curves to x/y data and evaluates the fitted curves. FitCurveFull turns
 * exponential, logarithmic and power data into a straight-line problem by taking logarithms.
 * PrepareDesignMatrix then checks the sizes, zeroes the coefficient array and fills one row of
 * basis values per point. The coefficients come either from the normal equations solved by
 * MatrixSolver.Solve or, when useDirectSolver is set, from SolveDirect. Finally they are mapped
 * back into the layout that Evaluate reads for the same FitType.
 */
using System;

namespace C1.Win.C1Chart
{
	internal partial class CurveFitter
	{
		public enum FitType
		{
			Polynomial,
			Exponential,
			Logarithmic,
			Power,
			Fourier,
		}

		/// <summary>
		/// Writes one column per term. With hasIntercept the constant column is left out, so the
		/// columns are x, x², x³…; without it they are 1, x, x²…. Each higher column is the one
		/// before times x: for x=3 and terms=3 without an intercept, the row is 1, 3, 9.
		/// </summary>
		private static void FillPolynomialMatrix(int count, int terms, double[] x, double[,] matrix, bool hasIntercept)
		{
			for (int i = 0; i < count; i++)
			{
				if (hasIntercept)
				{
					matrix[i, 0] = x[i];
					if (terms > 1)
					{
						matrix[i, 1] = x[i] * x[i];
					}
				}
				else
				{
					matrix[i, 0] = 1;
					if (terms > 1)
					{
						matrix[i, 1] = x[i];
					}
				}
				for (int j = 2; j < terms; j++)
				{
					matrix[i, j] = x[i] * matrix[i, j - 1];
				}
			}
		}

		/// <summary>
		/// After a constant column, the columns alternate cosine and sine of rising harmonics: 1,
		/// cos x, sin x, cos 2x, sin 2x…. The harmonic (j+1)/2 maps j=3 and j=4 to 2, and Evaluate
		/// uses the same layout.
		/// </summary>
		private static void FillFourierMatrix(int count, int terms, double[] x, double[,] matrix)
		{
			for (int i = 0; i < count; i++)
			{
				matrix[i, 0] = 1;
				if (terms > 1)
				{
					matrix[i, 1] = Math.Cos(x[i]);
				}
				if (terms > 2)
				{
					matrix[i, 2] = Math.Sin(x[i]);
				}
				for (int j = 3; j < terms; j++)
				{
					int harmonic = (j + 1) / 2;
					if (j % 2 == 1)
					{
						matrix[i, j] = Math.Cos(harmonic * x[i]);
					}
					else
					{
						matrix[i, j] = Math.Sin(harmonic * x[i]);
					}
				}
			}
		}

		/// <summary>
		/// Fits y = a·x^b as ln(s·y) = ln a + b·ln x. Here s is the sign of y[0], and it is
		/// returned so the caller can restore it. Example: y = {-2, -8} gives s = -1 and the logs
		/// of 2 and 8. Any y that is zero or has the other sign throws, as does any x that is not
		/// positive.
		/// </summary>
		private static double TransformPowerData(int count, double[] x, double[] y, double[] xOut, double[] yOut)
		{
			double sign = ((y[0] < 0.0) ? (-1) : 1);
			for (int i = 0; i < count; i++)
			{
				if (x[i] <= 0.0)
				{
					throw new Exception("Incompatible data: x values should be positive.");
				}
				double value = sign * y[i];
				if (value <= 0.0)
				{
					throw new Exception("Incompatible data: y values must all have the same sign.");
				}
				xOut[i] = Math.Log(x[i]);
				yOut[i] = Math.Log(value);
			}
			return sign;
		}

		private static void FillPowerMatrix(int count, double[] x, double[,] matrix)
		{
			for (int i = 0; i < count; i++)
			{
				matrix[i, 0] = 1;
				matrix[i, 1] = x[i];
			}
		}

		/// <summary>
		/// Fits y = a·e^(bx) as ln(s·y) = ln a + b·x. The x values are copied unchanged, and s, the
		/// sign of y[0], is returned so a can be restored.
		/// </summary>
		private static double TransformExponentialData(int count, double[] x, double[] y, double[] xOut, double[] yOut)
		{
			for (int i = 0; i < count; i++)
			{
				xOut[i] = x[i];
			}
			double sign = ((y[0] < 0.0) ? (-1) : 1);
			for (int j = 0; j < count; j++)
			{
				double value = sign * y[j];
				if (value <= 0.0)
				{
					throw new Exception("Incompatible data: for expo fit all Y values must have the same sign");
				}
				yOut[j] = Math.Log(value);
			}
			return sign;
		}

		private static void FillExponentialMatrix(int count, double[] x, double[,] matrix)
		{
			for (int i = 0; i < count; i++)
			{
				matrix[i, 0] = 1;
				matrix[i, 1] = x[i];
			}
		}

		/// <summary>
		/// Fits y = a·ln x + b by taking logs of x rather than y. The sign s of x[0] lets
		/// all-negative x be fitted as ln(-x).
		/// </summary>
		private static double TransformLogarithmicData(int count, double[] x, double[] y, double[] xOut, double[] yOut)
		{
			for (int i = 0; i < count; i++)
			{
				yOut[i] = y[i];
			}
			double sign = ((x[0] < 0.0) ? (-1) : 1);
			for (int j = 0; j < count; j++)
			{
				double value = sign * x[j];
				if (value <= 0.0)
				{
					throw new Exception("Incompatible data: for log fit all Y values must have the same sign");
				}
				xOut[j] = Math.Log(value);
			}
			return sign;
		}

		/// <summary>
		/// Unlike the power and exponential matrices, the log column comes first here, so arr[0] is
		/// the slope a and arr[1] is the constant b.
		/// </summary>
		private static void FillLogarithmicMatrix(int count, double[] x, double[,] matrix)
		{
			for (int i = 0; i < count; i++)
			{
				matrix[i, 0] = x[i];
				matrix[i, 1] = 1;
			}
		}

		/// <summary>
		/// The coefficients are zeroed here, so any value the caller stored in them must be read
		/// before this call.
		/// </summary>
		private static void PrepareDesignMatrix(int count, double[] x, double[] y, int terms, double[] coefficients, double[,] matrix, FitType fitType, bool hasIntercept)
		{
			if (count < 2)
			{
				throw new Exception("Incompatible data: Less than 2 data points");
			}
			if (terms < 1)
			{
				throw new Exception("Incompatible data: Less than 1 coefficient in the fit");
			}
			if (terms > count)
			{
				throw new Exception("Incompatible data: Number of data points less than number of terms");
			}
			for (int i = 0; i < terms; i++)
			{
				coefficients[i] = 0.0;
			}
			switch (fitType)
			{
			case FitType.Polynomial:
				FillPolynomialMatrix(count, terms, x, matrix, hasIntercept);
				break;
			case FitType.Power:
				FillPowerMatrix(count, x, matrix);
				break;
			case FitType.Exponential:
				FillExponentialMatrix(count, x, matrix);
				break;
			case FitType.Logarithmic:
				FillLogarithmicMatrix(count, x, matrix);
				break;
			case FitType.Fourier:
				FillFourierMatrix(count, terms, x, matrix);
				break;
			default:
				return;
			}
		}

		/// <summary>
		/// Builds the augmented system AᵀA·c = Aᵀy. Entry [i,k] is the dot product of columns i and
		/// k; it is computed once and mirrored, since the matrix is symmetric. Column terms holds
		/// the dot product of column i with y.
		/// </summary>
		private static void BuildNormalEquations(int count, int terms, double[,] matrix, double[] y, double[,] system)
		{
			for (int i = 0; i < terms; i++)
			{
				double sum = 0.0;
				for (int j = 0; j < count; j++)
				{
					sum += y[j] * matrix[j, i];
				}
				system[i, terms] = sum;
				for (int k = i; k < terms; k++)
				{
					sum = 0.0;
					for (int l = 0; l < count; l++)
					{
						sum += matrix[l, k] * matrix[l, i];
					}
					system[k, i] = sum;
					system[i, k] = sum;
				}
			}
		}

		private static void SolveNormalEquations(int count, int terms, double[,] matrix, double[] y, double[] coefficients)
		{
			// The extra column holds the right-hand side, as MatrixSolver.Solve expects. Passing
			// 0.0 selects its default pivot tolerance.
			double[,] system = new double[terms, terms + 1];
			BuildNormalEquations(count, terms, matrix, y, system);
			if (!MatrixSolver.Solve(system, coefficients, 0.0))
			{
				throw new Exception("Incompatible data: No solution");
			}
		}

		/// <summary>
		/// Common linear regression.
		/// </summary>
		public static void FitCurve(int n, double[] arr1, double[] arr2, int order, double[] arr, FitType ft, bool hasIntercept)
		{
			double standardError = 0.0;
			double coeffOfDetermination = 0.0;
			FitCurveFull(n, arr1, arr2, order, arr, ft, null, null, ref standardError, ref coeffOfDetermination, hasIntercept, false);
		}

		/// <summary>
		/// Common linear regression.
		/// </summary>
		public static void FitCurveFull(int n, double[] arr1, double[] arr2, int order, double[] arr, FitType ft, double[] arrRes, double[] predicted, ref double standardError, ref double coeffOfDetermination, bool hasIntercept, bool useDirectSolver)
		{
			double factor = 0.0;
			double[] xValues = arr1;
			double[] yValues = arr2;
			// These three kinds always fit a two-term line, whatever order was passed. The fit
			// runs on transformed values written into new arrays.
			if (ft == FitType.Exponential || ft == FitType.Logarithmic || ft == FitType.Power)
			{
				order = 2;
				xValues = new double[n];
				yValues = new double[n];
				switch (ft)
				{
				case FitType.Power:
					factor = TransformPowerData(n, arr1, arr2, xValues, yValues);
					break;
				case FitType.Exponential:
					factor = TransformExponentialData(n, arr1, arr2, xValues, yValues);
					break;
				case FitType.Logarithmic:
					factor = TransformLogarithmicData(n, arr1, arr2, xValues, yValues);
					break;
				}
			}
			// With a fixed intercept, arr[0] supplies the intercept value. It is read here, before
			// PrepareDesignMatrix zeroes arr, and one fewer term is solved.
			bool fixedIntercept = hasIntercept && ft == FitType.Polynomial;
			if (fixedIntercept)
			{
				factor = arr[0];
				order--;
			}
			double[,] matrix = new double[n, order];
			PrepareDesignMatrix(n, xValues, yValues, order, arr, matrix, ft, hasIntercept);
			if (useDirectSolver)
			{
				if (!SolveDirect(n, order, matrix, yValues, arr))
				{
					throw new Exception("Incompatible data: No solution");
				}
			}
			else
			{
				SolveNormalEquations(n, order, matrix, yValues, arr);
			}
			if (arrRes != null && predicted != null)
			{
				CalculateStatistics(n, order, factor, arr2, arr, matrix, arrRes, predicted, ref standardError, ref coeffOfDetermination, ft);
			}
			// Maps the linear coefficients back. For power and exponential, arr[0] becomes s·e^(ln
			// a). For logarithmic, a·ln x + b is rewritten as a·ln(x·e^(b/a)), so Evaluate reads
			// arr[1] as a multiplier of x.
			switch (ft)
			{
			case FitType.Power:
				arr[0] = factor * Math.Exp(arr[0]);
				break;
			case FitType.Exponential:
				arr[0] = factor * Math.Exp(arr[0]);
				break;
			case FitType.Logarithmic:
				arr[1] = factor * Math.Exp(arr[1] / arr[0]);
				break;
			case FitType.Polynomial:
				if (hasIntercept)
				{
					// Shifts the solved coefficients up one place and puts the fixed intercept
					// back in arr[0]. For example, intercept 5 with solved {2, 3} yields {5, 2,
					// 3}.
					for (int j = arr.Length - 1; j > 0; j--)
					{
						arr[j] = arr[j - 1];
					}
					arr[0] = factor;
				}
				break;
			}
		}

		public static double Evaluate(FitType ft, double[] arr, double x)
		{
			double result = 0.0;
			switch (ft)
			{
			case FitType.Polynomial:
			{
				// The power is built by repeated multiplication, so term j is arr[j]·x^j. For
				// example, arr {1, 3, 4} at x=2 gives 1 + 6 + 16 = 23.
				double power = 1.0;
				for (int j = 0; j < arr.Length; j++)
				{
					if (j > 0)
					{
						power *= x;
					}
					result += arr[j] * power;
				}
				break;
			}
			case FitType.Power:
				result = arr[0] * Math.Pow(x, arr[1]);
				break;
			case FitType.Exponential:
				result = arr[0] * Math.Exp(x * arr[1]);
				break;
			case FitType.Logarithmic:
				result = arr[0] * Math.Log(x * arr[1]);
				break;
			case FitType.Fourier:
			{
				result = arr[0];
				for (int i = 1; i < arr.Length; i++)
				{
					int harmonic = (i + 1) / 2;
					if (i % 2 == 1)
					{
						result += arr[i] * Math.Cos(harmonic * x);
					}
					else
					{
						result += arr[i] * Math.Sin(harmonic * x);
					}
				}
				break;
			}
			}
			return result;
		}
	}
}
