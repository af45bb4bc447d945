/*
 * Checks CurveFit and CurveFitter against data with known answers. Points taken from exact curves
 * must give their coefficients back with a perfect fit, and a four-point linear fit must give
 * hand-computed statistics. A fixed intercept must be kept, large date-sized x values must still
 * fit, and a singular system must fail without leaving coefficients.
 */
using System;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class RegressionTests
	{
		/// <summary>
		/// Gives the model value for each curve kind; any other kind, Polynomial included, falls
		/// through to the cubic at the end, so c needs four entries there.
		/// </summary>
		static double Curve(CurveFit.CurveKind kind, double[] c, double x)
		{
			switch (kind)
			{
				case CurveFit.CurveKind.Exponential: return c[0] * Math.Exp(c[1] * x);
				case CurveFit.CurveKind.Logarithmic: return c[0] * Math.Log(c[1] * x);
				case CurveFit.CurveKind.Power: return c[0] * Math.Pow(x, c[1]);
				case CurveFit.CurveKind.Fourier:
					return c[0] + c[1] * Math.Cos(x) + c[2] * Math.Sin(x) + c[3] * Math.Cos(2 * x) + c[4] * Math.Sin(2 * x);
			}
			return c[0] + c[1] * x + c[2] * x * x + c[3] * x * x * x;
		}

		[Theory]
		[InlineData((int)CurveFit.CurveKind.Polynomial, new double[] { 1, -2, 0.5, 0.25 })]
		[InlineData((int)CurveFit.CurveKind.Exponential, new double[] { -2, 0.3 })]
		[InlineData((int)CurveFit.CurveKind.Logarithmic, new double[] { 2, 3 })]
		[InlineData((int)CurveFit.CurveKind.Power, new double[] { 1.5, 0.7 })]
		[InlineData((int)CurveFit.CurveKind.Fourier, new double[] { 1, 0.5, -2, 0.3, 0.7 })]
		public void PointsOfKnownCurveGiveItsCoefficientsBack(int curveKind, double[] expected)
		{
			CurveFit.CurveKind kind = (CurveFit.CurveKind)curveKind;
			double[] x = new double[10], y = new double[10];
			for (int i = 0; i < x.Length; i++)
			{
				// x runs 0.5, 1.0 … 5.0, all positive, so Log and Pow are defined at every point.
				x[i] = 0.5 * (i + 1);
				y[i] = Curve(kind, expected, x[i]);
			}
			// Order is the number of coefficients: 4 for the cubic, 2 for Exponential, Logarithmic
			// and Power, and 5 for Fourier.
			CurveFit fit = new CurveFit { FitKind = kind, Order = expected.Length };
			RegressionStatistics rs = new RegressionStatistics();

			Assert.True(fit.Calculate(x, y, rs));
			Assert.Equal(expected.Length, fit.Coefficients.Length);
			for (int i = 0; i < expected.Length; i++)
				Assert.Equal(expected[i], fit.Coefficients[i], 9);
			Assert.Equal(1.0, rs.Rsq, 9);
			Assert.Equal(0.0, rs.Sse, 9);
			// The degrees of freedom are the 10 points less the number of coefficients.
			Assert.Equal(10 - expected.Length, rs.DF);
		}

		[Fact]
		public void StatisticsOfLinearFitMatchHandComputedValues()
		{
			CurveFit fit = new CurveFit();
			RegressionStatistics rs = new RegressionStatistics();

			// By hand: the means of x and y are both 2.5, Sxy = 4 and Sxx = 5, so the slope is 0.8
			// and the intercept is 2.5 - 2 = 0.5; the residuals -0.3, 0.9, -0.9, 0.3 give SSE 1.8,
			// SST is 5, so SSR is 3.2, R² is 0.64, Sey is √(1.8/2) and F is 3.2 / 0.9.
			Assert.True(fit.Calculate(new double[] { 1, 2, 3, 4 }, new double[] { 1, 3, 2, 4 }, rs));
			Assert.Equal(0.5, rs.Coeffs[0], 12);
			Assert.Equal(0.8, rs.Coeffs[1], 12);
			Assert.Equal(1.8, rs.Sse, 12);
			Assert.Equal(3.2, rs.Ssr, 12);
			Assert.Equal(0.64, rs.Rsq, 12);
			Assert.Equal(2, rs.DF);
			Assert.Equal(Math.Sqrt(0.9), rs.Sey, 12);
			Assert.Equal(3.2 / 0.9, rs.F, 12);
		}

		[Fact]
		public void FixedInterceptPolynomialPassesThroughOffset()
		{
			// y = 1 + 2x forced through (0, 3): slope of (y - 3) on x through the origin = 40 / 30
			CurveFit fit = new CurveFit { IncludeIntercept = true, Offset = 3 };

			Assert.True(fit.Calculate(new double[] { 1, 2, 3, 4 }, new double[] { 3, 5, 7, 9 }, null));
			Assert.Equal(3.0, fit.Coefficients[0], 12);
			Assert.Equal(4.0 / 3.0, fit.Coefficients[1], 12);
		}

		[Fact]
		public void NormalEquationsFitLineOnDateValues()
		{
			// x as OLE dates: large sums cancel, yet the system is far from singular
			double[] x = { 45000, 45001, 45002, 45003, 45004, 45005 }, y = new double[6], c = new double[2];
			for (int i = 0; i < x.Length; i++)
				y[i] = 7 - 0.25 * (x[i] - 45000);

			// The exact intercept is 7 + 0.25·45000 = 11257, a large number, so it is checked to 3
			// places while the slope is checked to 8.
			CurveFitter.FitCurve(x.Length, x, y, 2, c, CurveFitter.FitType.Polynomial, false);
			Assert.Equal(7 + 0.25 * 45000, c[0], 3);
			Assert.Equal(-0.25, c[1], 8);
		}

		[Fact]
		public void SingularSystemHasNoSolution()
		{
			// all x alike: the linear term can not be told from the constant (sums carry round-off)
			double[] x = { 0.1, 0.1, 0.1, 0.1 }, y = { 1, 2, 3, 4 };
			CurveFit fit = new CurveFit();

			Assert.False(fit.Calculate(x, y, new RegressionStatistics()));
			Assert.False(fit.IsCalculated);
			Assert.Null(fit.Coefficients);
			// The lower-level fitter reports a singular system by throwing a plain Exception with
			// this message, where CurveFit.Calculate returns false.
			Exception e = Assert.Throws<Exception>(() => CurveFitter.FitCurve(4, x, y, 2, new double[2], CurveFitter.FitType.Polynomial, false));
			Assert.Equal("Incompatible data: No solution", e.Message);
		}
	}
}
