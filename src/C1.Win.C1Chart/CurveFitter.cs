using System;

namespace C1.Win.C1Chart
{
	internal partial class CurveFitter
	{
		/// <summary>
		/// Least squares solution of m * c = y by Householder QR of the n x order design matrix
		/// (without normal equations). m and y are left intact.
		/// </summary>
		/// <returns>false when the columns of m are linearly dependent.</returns>
		public static bool SolveDirect(int n, int order, double[,] m, double[] y, double[] c)
		{
			// The work is done on copies, so m and y stay intact for CalculateStatistics, which
			// reuses m.
			double[,] a = (double[,])m.Clone();
			double[] b = new double[n];
			Array.Copy(y, b, n);
			double[] diagonal = new double[order];
			for (int k = 0; k < order; k++)
			{
				double columnNorm = 0.0;
				double norm = 0.0;
				for (int i = 0; i < n; i++)
				{
					// The norm of the whole original column makes the rank test relative to that
					// column's scale.
					columnNorm += m[i, k] * m[i, k];
					if (i >= k)
					{
						norm += a[i, k] * a[i, k];
					}
				}
				norm = Math.Sqrt(norm);
				// The column is dependent on earlier columns when the part still to be reduced is
				// negligible against its full norm.
				if (norm <= MatrixSolver.DefaultEpsilon * Math.Sqrt(columnNorm))
				{
					return false;
				}
				// alpha takes the sign opposite to a[k, k]. Then a[k, k] - alpha adds magnitudes
				// instead of cancelling.
				double alpha = (a[k, k] > 0.0) ? (-norm) : norm;
				a[k, k] -= alpha;
				// divisor equals half the squared length of the reflector v, so the reflection is
				// I - v v' / divisor.
				double divisor = -alpha * a[k, k];
				for (int j = k + 1; j < order; j++)
				{
					double sum = 0.0;
					for (int i = k; i < n; i++)
					{
						sum += a[i, k] * a[i, j];
					}
					sum /= divisor;
					for (int i = k; i < n; i++)
					{
						a[i, j] -= sum * a[i, k];
					}
				}
				double sumB = 0.0;
				for (int i = k; i < n; i++)
				{
					sumB += a[i, k] * b[i];
				}
				sumB /= divisor;
				for (int i = k; i < n; i++)
				{
					b[i] -= sumB * a[i, k];
				}
				// a[k, k] now holds the reflector, so the diagonal of R is kept apart.
				diagonal[k] = alpha;
			}
			// This is back substitution on R. The first order entries of b now hold Q' y.
			for (int k = order - 1; k >= 0; k--)
			{
				double sum = b[k];
				for (int j = k + 1; j < order; j++)
				{
					sum -= a[k, j] * c[j];
				}
				c[k] = sum / diagonal[k];
			}
			return true;
		}

		/// <summary>
		/// Fills predicted values and residuals (y - predicted) of the fit in the units of y, the standard error
		/// of the y estimate sqrt(SSE / (n - order)) and the coefficient of determination 1 - SSE / SST.
		/// c holds the coefficients before their back transformation, m the design matrix, factor the sign
		/// of the data transformed by logarithm (exponential and power fits).
		/// </summary>
		public static void CalculateStatistics(int n, int order, double factor, double[] y, double[] c, double[,] m, double[] res, double[] pred, ref double se, ref double r2, FitType ft)
		{
			double mean = 0.0;
			for (int i = 0; i < n; i++)
			{
				mean += y[i];
			}
			mean /= n;
			double sse = 0.0;
			double sst = 0.0;
			for (int i = 0; i < n; i++)
			{
				double value = 0.0;
				for (int j = 0; j < order; j++)
				{
					value += c[j] * m[i, j];
				}
				// These fits are solved in log space, and the prediction is mapped back with the
				// sign factor.
				if (ft == FitType.Exponential || ft == FitType.Power)
				{
					value = factor * Math.Exp(value);
				}
				pred[i] = value;
				res[i] = y[i] - value;
				sse += res[i] * res[i];
				sst += (y[i] - mean) * (y[i] - mean);
			}
			// n == order divides by zero here. A constant y makes sst zero.
			se = Math.Sqrt(sse / (n - order));
			r2 = 1.0 - sse / sst;
		}
	}
}
