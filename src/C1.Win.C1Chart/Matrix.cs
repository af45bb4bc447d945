using System;

namespace C1.Win.C1Chart
{
	internal class MatrixSolver
	{
		/// <summary>
		/// Relative pivot tolerance used when the caller passes no eps.
		/// </summary>
		internal const double DefaultEpsilon = 1e-12;

		/// <summary>
		/// Solves a square linear system by Gaussian elimination with partial pivoting.
		/// </summary>
		/// <param name="system">Augmented matrix size x (size + 1), the last column is the right side; it is overwritten.</param>
		/// <param name="coefficients">Receives the solution (size values).</param>
		/// <param name="eps">A pivot not larger than eps times the largest value it was computed from (its original entry
		/// or a term subtracted from it) is round-off and counts as zero; 0 uses DefaultEpsilon.</param>
		/// <returns>false when the system is singular.</returns>
		public static bool Solve(double[,] system, double[] coefficients, double eps)
		{
			int size = system.GetLength(0);
			if (eps <= 0.0)
			{
				eps = DefaultEpsilon;
			}
			// Largest absolute value that went into each coefficient so far, either its original
			// entry or a term later subtracted from it. The pivot test is measured against this,
			// not against the pivot alone.
			double[,] magnitude = new double[size, size];
			for (int i = 0; i < size; i++)
			{
				for (int j = 0; j < size; j++)
				{
					magnitude[i, j] = Math.Abs(system[i, j]);
				}
			}
			for (int k = 0; k < size; k++)
			{
				int pivot = k;
				for (int i = k + 1; i < size; i++)
				{
					if (Math.Abs(system[i, k]) > Math.Abs(system[pivot, k]))
					{
						pivot = i;
					}
				}
				// With eps 1e-12, a pivot of 1e-13 left after subtracting terms near 1 counts as
				// zero. An original entry of 1e-13 does not.
				if (Math.Abs(system[pivot, k]) <= eps * magnitude[pivot, k])
				{
					return false;
				}
				// The right-hand column (j == size) moves with the row. magnitude has no such
				// column.
				for (int j = k; j <= size; j++)
				{
					double temp = system[k, j];
					system[k, j] = system[pivot, j];
					system[pivot, j] = temp;
					if (j < size)
					{
						temp = magnitude[k, j];
						magnitude[k, j] = magnitude[pivot, j];
						magnitude[pivot, j] = temp;
					}
				}
				for (int i = k + 1; i < size; i++)
				{
					double factor = system[i, k] / system[k, k];
					for (int j = k; j <= size; j++)
					{
						double term = factor * system[k, j];
						system[i, j] -= term;
						if (j < size)
						{
							magnitude[i, j] = Math.Max(magnitude[i, j], Math.Abs(term));
						}
					}
				}
			}
			for (int k = size - 1; k >= 0; k--)
			{
				double sum = system[k, size];
				for (int j = k + 1; j < size; j++)
				{
					sum -= system[k, j] * coefficients[j];
				}
				coefficients[k] = sum / system[k, k];
			}
			return true;
		}
	}
}
