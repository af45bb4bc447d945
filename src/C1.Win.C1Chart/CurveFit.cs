using System;

namespace C1.Win.C1Chart
{
	internal partial class CurveFit
	{
		/// <summary>
		/// Fits the curve of FitKind (Order terms for polynomial and Fourier, 2 otherwise) to the points by least squares
		/// and fills rs (when given) with the statistics of the fit.
		/// With IncludeIntercept a polynomial goes through (0, Offset).
		/// </summary>
		/// <returns>false (and no coefficients) when the data can not be fitted: too few or incompatible points, singular system.</returns>
		public bool Calculate(double[] x, double[] y, RegressionStatistics rs)
		{
			xValues = x;
			yValues = y;
			isCalculated = false;
			coefficients = null;
			int n = x.Length;
			// Only polynomial fits pin the intercept. For them the fitter sees y shifted down by
			// offset, and coeffs[0] keeps offset.
			bool fixedIntercept = includeIntercept && fitKind == CurveKind.Polynomial;
			double[] yData = y;
			double[] res = null;
			double[] pred = null;
			double se = 0.0;
			double r2 = 0.0;
			double[] coeffs;
			try
			{
				coeffs = new double[(fitKind == CurveKind.Polynomial || fitKind == CurveKind.Fourier) ? order : 2];
				if (fixedIntercept)
				{
					coeffs[0] = offset;
					// A new array is used, so the caller's y is never changed.
					yData = new double[n];
					for (int i = 0; i < n; i++)
					{
						yData[i] = y[i] - offset;
					}
				}
				if (rs != null)
				{
					res = new double[n];
					pred = new double[n];
				}
				CurveFitter.FitCurveFull(n, x, yData, coeffs.Length, coeffs, (CurveFitter.FitType)fitKind, res, pred, ref se, ref r2, includeIntercept, true);
			}
			catch (Exception)
			{
				return false;
			}
			// coefficients are set only after a successful fit. On failure they stay null and
			// isCalculated stays false.
			coefficients = coeffs;
			isCalculated = true;
			if (rs != null)
			{
				// A pinned intercept is not estimated, so it does not count as a term. For
				// example, n = 10 with order 4 and a pinned intercept gives 3 terms and 7 degrees
				// of freedom.
				int terms = fixedIntercept ? coeffs.Length - 1 : coeffs.Length;
				double mean = 0.0;
				for (int i = 0; i < n; i++)
				{
					mean += yData[i];
				}
				// The mean is taken over the shifted data. n = 0 gives NaN here.
				mean /= n;
				double sse = 0.0;
				double ssr = 0.0;
				for (int i = 0; i < n; i++)
				{
					sse += res[i] * res[i];
					ssr += (pred[i] - mean) * (pred[i] - mean);
				}
				rs.coefficients = coeffs;
				rs.sumSquaresError = sse;
				rs.sumSquaresRegression = ssr;
				rs.standardError = se;
				rs.rSquared = r2;
				rs.degreesOfFreedom = n - terms;
				rs.fStatistic = (ssr / (coeffs.Length - 1)) / (sse / (n - terms));
			}
			return true;
		}
	}
}
