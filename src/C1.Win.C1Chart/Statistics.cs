using System;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Static helpers over numeric arrays. Every public method throws ArgumentException on a null
	/// or empty array. The ChartDataArray overloads also throw ArgumentNullException on a null
	/// argument.
	/// </summary>
	internal class ArrayStatistics
	{
		public static double MeanOfChartArray(ChartDataArray arr)
		{
			if (arr == null)
			{
				throw new ArgumentNullException("arr");
			}
			// Reads the array through its parent's data store by index. Hole is converted to
			// double because holes are matched by exact double equality.
			double[] values = arr.m_parent.m_cpdata.GetArray(arr.m_arrayIndex);
			double hole = ToDouble(arr.Hole);
			return MeanExcludingHole(values, hole);
		}

		/// <summary>
		/// Calculate the simple average of an array, skipping holes.
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the average.</param>
		/// <param name="hole">Value which signifies an empty point.</param>
		/// <returns>An average of values in the range </returns>
		public static double MeanExcludingHole(double[] arr, double hole)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			double sum = 0.0;
			int length = arr.Length;
			int count = 0;
			for (int i = 0; i < length; i++)
			{
				double value = arr[i];
				// Holes are matched by exact equality. If hole is NaN, this test is always true,
				// so no value is skipped. Example: {1, -1, 3} with hole -1 gives (1 + 3) / 2 = 2.
				if (value != hole)
				{
					sum += value;
					count++;
				}
			}
			// When every element is a hole, this throws rather than returning 0/0.
			if (count == 0)
			{
				throw new ArgumentException();
			}
			return sum / count;
		}

		/// <summary>
		/// Calculate the simple average of an array without regard to filtering its values.
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the average.</param>
		public static double Mean(double[] arr)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			double sum = 0.0;
			int length = arr.Length;
			for (int i = 0; i < length; i++)
			{
				sum += arr[i];
			}
			// Divides by the full length, so hole values count as ordinary numbers here.
			return sum / length;
		}

		/// <summary>
		/// Calculate the simple average of an array without regard to filtering its values.
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the average.</param>
		public static double MeanOfArray(Array arr)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			double sum = 0.0;
			int length = arr.Length;
			for (int i = 0; i < length; i++)
			{
				sum += ToDouble(arr.GetValue(i));
			}
			return sum / length;
		}

		public static double MinOfChartArray(ChartDataArray arr)
		{
			if (arr == null)
			{
				throw new ArgumentNullException("arr");
			}
			double[] values = arr.m_parent.m_cpdata.GetArray(arr.m_arrayIndex);
			double hole = ToDouble(arr.Hole);
			return MinExcludingHole(values, hole);
		}

		/// <summary>
		/// Calculate the smallest value in a numeric dataset, ignoring holes (values coinciding with hole).
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the minimum.</param>
		/// <param name="hole">Value which signifies an empty point.</param>
		public static double MinExcludingHole(double[] arr, double hole)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			// Seeded with double.MaxValue, so an array made only of holes returns double.MaxValue
			// instead of throwing.
			double min = double.MaxValue;
			int length;
			int i;
			for (length = arr.Length, i = 0; i < length; i++)
			{
				double value = arr[i];
				if (value != hole && value < min)
				{
					min = value;
				}
			}
			return min;
		}

		/// <summary>
		/// Calculate the smallest value in a numeric dataset.
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the minimum.</param>
		public static double Minimum(double[] arr)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			// Seeded with the first element. Comparisons with NaN are false, so a NaN at index 0
			// is never replaced.
			double min = arr[0];
			int length;
			int i;
			for (length = arr.Length, i = 1; i < length; i++)
			{
				double value = arr[i];
				if (value < min)
				{
					min = value;
				}
			}
			return min;
		}

		/// <summary>
		/// Calculate the smallest value in a double dataset.
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the minimum.</param>
		public static double MinimumOfArray(Array arr)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			double min = ToDouble(arr.GetValue(0));
			int length;
			int i;
			for (length = arr.Length, i = 1; i < length; i++)
			{
				double value = ToDouble(arr.GetValue(i));
				if (value < min)
				{
					min = value;
				}
			}
			return min;
		}

		public static double MaxOfChartArray(ChartDataArray arr)
		{
			if (arr == null)
			{
				throw new ArgumentNullException("arr");
			}
			double[] values = arr.m_parent.m_cpdata.GetArray(arr.m_arrayIndex);
			double hole = ToDouble(arr.Hole);
			return MaxExcludingHole(values, hole);
		}

		/// <summary>
		/// Calculate the largest value in a numeric dataset, ignoring holes (values coinciding with hole).
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the maximum.</param>
		/// <param name="hole">Value which signifies an empty point.</param>
		public static double MaxExcludingHole(double[] arr, double hole)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			// Seeded with double.MinValue, the most negative finite double. An array made only of
			// holes returns that value.
			double max = double.MinValue;
			int length;
			int i;
			for (length = arr.Length, i = 0; i < length; i++)
			{
				double value = arr[i];
				if (value != hole && value > max)
				{
					max = value;
				}
			}
			return max;
		}

		/// <summary>
		/// Calculate the largest value in a numeric dataset.
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the maximum.</param>
		public static double Maximum(double[] arr)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			double max = arr[0];
			int length;
			int i;
			for (length = arr.Length, i = 1; i < length; i++)
			{
				double value = arr[i];
				if (value > max)
				{
					max = value;
				}
			}
			return max;
		}

		/// <summary>
		/// Calculate the largest value in a double dataset.
		/// </summary>
		/// <param name="arr">Array of the numbers for which you want the maximum.</param>
		public static double MaximumOfArray(Array arr)
		{
			if (arr == null || arr.Length == 0)
			{
				throw new ArgumentException();
			}
			double max = ToDouble(arr.GetValue(0));
			int length;
			int i;
			for (length = arr.Length, i = 1; i < length; i++)
			{
				double value = ToDouble(arr.GetValue(i));
				if (value > max)
				{
					max = value;
				}
			}
			return max;
		}

		public static double VarianceOfChartArray(ChartDataArray arr)
		{
			if (arr == null)
			{
				throw new ArgumentNullException("arr");
			}
			double[] values = arr.m_parent.m_cpdata.GetArray(arr.m_arrayIndex);
			double hole = ToDouble(arr.Hole);
			return VarianceExcludingHole(values, hole);
		}

		/// <summary>
		/// Calculate sample variance of an array without regard to filtering its values.
		/// </summary>
		public static double Variance(double[] arr)
		{
			return VarianceAgainst(arr, null);
		}

		/// <summary>
		/// Calculate sample variance of an array without regard to filtering its values.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate variance for.</param>
		/// <param name="arr2">Optional. Array representing Y values to calculate variance for. Default: null.</param>
		public static double VarianceAgainst(double[] arr1, double[] arr2)
		{
			if (arr1 == null || arr1.Length == 0)
			{
				throw new ArgumentException();
			}
			if (arr2 != null && arr1.Length != arr2.Length)
			{
				throw new ArgumentException();
			}
			// Without arr2 the reference is the mean. With arr2, each arr1[i] is compared to
			// arr2[i], so the result is the summed squared pairwise difference over n - 1.
			// Example: {1, 2, 3} has mean 2, squares sum to 2, and 2 / 2 = 1.
			double reference = ((arr2 == null) ? Mean(arr1) : 0.0);
			double sum = 0.0;
			int length = arr1.Length;
			double difference = 0.0;
			for (int i = 0; i < length; i++)
			{
				if (arr2 != null)
				{
					reference = arr2[i];
				}
				difference = reference - arr1[i];
				sum += difference * difference;
			}
			// Sample divisor n - 1. With one element this is a floating-point division by zero,
			// giving NaN or Infinity rather than an exception.
			sum /= length - 1;
			return sum;
		}

		public static double VarianceExcludingHole(double[] arr, double hole)
		{
			return VarianceExcludingHoleAgainst(arr, null, hole);
		}

		/// <summary>
		/// Calculate sample variance of an array considering holes.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate variance for.</param>
		/// <param name="arr2">Optional. Array representing Y values to calculate variance for. Default: null.</param>
		/// <param name="hole">Value which signifies an empty point.</param>
		public static double VarianceExcludingHoleAgainst(double[] arr1, double[] arr2, double hole)
		{
			if (arr1 == null || arr1.Length == 0)
			{
				throw new ArgumentException();
			}
			if (arr2 != null && arr1.Length != arr2.Length)
			{
				throw new ArgumentException();
			}
			// Throws here when every value is a hole, but only when arr2 is null.
			double reference = ((arr2 == null) ? MeanExcludingHole(arr1, hole) : 0.0);
			double sum = 0.0;
			int length = arr1.Length;
			int count = 0;
			double difference = 0.0;
			for (int i = 0; i < length; i++)
			{
				double value = arr1[i];
				if (value != hole)
				{
					if (arr2 != null)
					{
						// arr2 is paired by original index. Only arr1 is checked for holes.
						reference = arr2[i];
					}
					difference = reference - value;
					sum += difference * difference;
					count++;
				}
			}
			// Divides by the count of non-hole values minus one. A single non-hole value gives NaN
			// or Infinity.
			sum /= count - 1;
			return sum;
		}

		/// <summary>
		/// Calculate sample variance of an array without regard to filtering its values.
		/// </summary>
		/// <param name="arr">Array.</param>
		public static double VarianceOfArray(Array arr)
		{
			return VarianceOfArrayAgainst(arr, null);
		}

		/// <summary>
		/// Calculate sample variance of an array without regard to filtering its values.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate variance for.</param>
		/// <param name="arr2">Optional. Array representing Y values to calculate variance for. Default: null.</param>
		public static double VarianceOfArrayAgainst(Array arr1, Array arr2)
		{
			if (arr1 == null || arr1.Length == 0)
			{
				throw new ArgumentException();
			}
			if (arr2 != null && arr1.Length != arr2.Length)
			{
				throw new ArgumentException();
			}
			double reference = ((arr2 == null) ? MeanOfArray(arr1) : 0.0);
			double sum = 0.0;
			int length = arr1.Length;
			double difference = 0.0;
			for (int i = 0; i < length; i++)
			{
				if (arr2 != null)
				{
					reference = ToDouble(arr2.GetValue(i));
				}
				difference = reference - ToDouble(arr1.GetValue(i));
				sum += difference * difference;
			}
			sum /= length - 1;
			return sum;
		}

		public static double StdDevOfChartArray(ChartDataArray arr)
		{
			if (arr == null)
			{
				throw new ArgumentNullException("arr");
			}
			double[] values = arr.m_parent.m_cpdata.GetArray(arr.m_arrayIndex);
			double hole = ToDouble(arr.Hole);
			return StdDevExcludingHole(values, hole);
		}

		/// <summary>
		/// Calculate sample standard deviation of an array without regard to filtering its values.
		/// </summary>
		public static double StdDev(double[] arr)
		{
			return StdDevAgainst(arr, null);
		}

		/// <summary>
		/// Calculate sample standard deviation of an array without regard to filtering its values.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate variance for.</param>
		/// <param name="arr2">Optional. Array representing Y values to calculate variance for. Default: null.</param>
		public static double StdDevAgainst(double[] arr1, double[] arr2)
		{
			if (arr1 == null || arr1.Length == 0)
			{
				throw new ArgumentException();
			}
			double variance = VarianceAgainst(arr1, arr2);
			// The square root of a NaN or infinite variance propagates unchanged.
			return Math.Sqrt(variance);
		}

		public static double StdDevExcludingHole(double[] arr, double hole)
		{
			return StdDevExcludingHoleAgainst(arr, null, hole);
		}

		/// <summary>
		/// Calculate sample standard deviation of an array considering holes.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate variance for.</param>
		/// <param name="arr2">Optional. Array representing Y values to calculate variance for. Default: null.</param>
		/// <param name="hole">Value which signifies an empty point.</param>
		public static double StdDevExcludingHoleAgainst(double[] arr1, double[] arr2, double hole)
		{
			if (arr1 == null || arr1.Length == 0)
			{
				throw new ArgumentException();
			}
			double variance = VarianceExcludingHoleAgainst(arr1, arr2, hole);
			return Math.Sqrt(variance);
		}

		/// <summary>
		/// Calculate sample standard deviation of an array without regard to filtering its values.
		/// </summary>
		public static double StdDevOfArray(Array arr)
		{
			return StdDevOfArrayAgainst(arr, null);
		}

		/// <summary>
		/// Calculate sample standard deviation of an array without regard to filtering its values.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate variance for.</param>
		/// <param name="arr2">Optional. Array representing Y values to calculate variance for. Default: null.</param>
		public static double StdDevOfArrayAgainst(Array arr1, Array arr2)
		{
			if (arr1 == null || arr1.Length == 0)
			{
				throw new ArgumentException();
			}
			double variance = VarianceOfArrayAgainst(arr1, arr2);
			return Math.Sqrt(variance);
		}

		/// <summary>
		/// Converts to double.
		/// </summary>
		private static double ToDouble(object value)
		{
			return Convert.ToDouble(value);
		}

		/// <summary>
		/// Calculate slope.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate covariance for.</param>
		/// <param name="arr2">Required. Array representing Y values to calculate covariance for.</param>
		public static double LinearSlope(Array arr1, Array arr2)
		{
			// The averages computed by the callee are discarded here.
			double xAverage = 0.0;
			double yAverage = 0.0;
			return LinearRegressionSlope(arr1, arr2, ref xAverage, ref yAverage);
		}

		/// <summary>
		/// Calculate slope.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate covariance for.</param>
		/// <param name="arr2">Required. Array representing Y values to calculate covariance for.</param>
		/// <param name="xAverage">x average</param>
		/// <param name="yAverage">y average</param>
		public static double LinearRegressionSlope(Array arr1, Array arr2, ref double xAverage, ref double yAverage)
		{
			if (arr1 == null || arr1.Length == 0)
			{
				throw new ArgumentException();
			}
			if (arr2 == null || arr1.Length != arr2.Length)
			{
				throw new ArgumentException();
			}
			int length = arr1.Length;
			double sumX = 0.0;
			double sumY = 0.0;
			double sumXX = 0.0;
			double sumXY = 0.0;
			for (int i = 0; i < length; i++)
			{
				double x = ToDouble(arr1.GetValue(i));
				double y = ToDouble(arr2.GetValue(i));
				sumX += x;
				sumY += y;
				sumXX += x * x;
				sumXY += x * y;
			}
			// This is n·Σx² − (Σx)². It is zero when all x are equal, including the single-point
			// case.
			double denominator = (double)length * sumXX - sumX * sumX;
			if (denominator == 0.0)
			{
				throw new ArgumentException("Solution does not exist.");
			}
			// The averages are written only after the check passes, so on a throw the caller's ref
			// values stay untouched.
			xAverage = sumX / (double)length;
			yAverage = sumY / (double)length;
			// Least-squares slope (nΣxy − ΣxΣy) / (nΣx² − (Σx)²). Example: x {1,2,3}, y {2,4,6}
			// gives (84 − 72) / (42 − 36) = 2.
			return ((double)length * sumXY - sumX * sumY) / denominator;
		}

		/// <summary>
		/// Calculate y intercept.
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate covariance for.</param>
		/// <param name="arr2">Required. Array representing Y values to calculate covariance for.</param>
		public static double LinearRegressionIntercept(Array arr1, Array arr2)
		{
			double xAverage = 0.0;
			double yAverage = 0.0;
			double slope = LinearRegressionSlope(arr1, arr2, ref xAverage, ref yAverage);
			// Intercept = ȳ − b·x̄. For the example above this is 4 − 2·2 = 0.
			return yAverage - slope * xAverage;
		}

		/// <summary>
		/// Calculate the square of r (Pearson product-moment correlation coefficient.)
		/// </summary>
		/// <param name="arr1">Required. Array representing X values to calculate covariance for.</param>
		/// <param name="arr2">Required. Array representing Y values to calculate covariance for.</param>
		public static double RSquared(Array arr1, Array arr2)
		{
			if (arr1 == null || arr1.Length == 0)
			{
				throw new ArgumentException();
			}
			if (arr2 == null || arr1.Length != arr2.Length)
			{
				throw new ArgumentException();
			}
			int length = arr1.Length;
			double sumX = 0.0;
			double sumY = 0.0;
			double sumXX = 0.0;
			double sumYY = 0.0;
			double sumXY = 0.0;
			for (int i = 0; i < length; i++)
			{
				double x = ToDouble(arr1.GetValue(i));
				double y = ToDouble(arr2.GetValue(i));
				sumX += x;
				sumY += y;
				sumXX += x * x;
				sumYY += y * y;
				sumXY += x * y;
			}
			double numerator = (double)length * sumXY - sumX * sumY;
			// There is no zero guard. Constant x or constant y makes a factor zero, giving NaN or
			// Infinity. Example: x {1,2,3}, y {2,4,6} gives 144 / (6·24) = 1.
			return numerator * numerator / (((double)length * sumXX - sumX * sumX) * ((double)length * sumYY - sumY * sumY));
		}
	}
}
