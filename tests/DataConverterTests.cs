/*
 * Tests for C1ChartDataConverter, which stores any value as a double and turns it back into a
 * requested type, with DateTime kept as its OLE Automation date. A "hole" value marks a missing
 * point: it maps to each type's maximum and converts back to itself. The static
 * ConvertObjectToDouble, ConvertToSingle and ConvertFromSingle take two flags that decide whether
 * bad input becomes a hole, passes through or throws. Arrays convert element by element.
 */
using System;
using Xunit;

namespace C1.Win.C1Chart.Tests
{
	public class DataConverterTests
	{
		/// <summary>
		/// float.MaxValue widened to double, so the marker stays exact after a round trip through
		/// float.
		/// </summary>
		const double Hole = float.MaxValue;

		static double D(object o) { return new C1ChartDataConverter(o).DoubleVal; }
		static object As(double d, Type t) { return new C1ChartDataConverter(d).GetValueForType(t); }

		[Fact]
		public void ValuesRoundTripThroughStoredDouble()
		{
			DateTime date = new DateTime(2020, 3, 15, 12, 0, 0);
			// 43905.5 is the day count of 15 March 2020 plus half a day for noon, as ToOADate
			// gives it.
			Assert.Equal(43905.5, D(date));
			Assert.Equal(date, As(43905.5, typeof(DateTime)));
			Assert.Equal(date, new C1ChartDataConverter(43905.5).DateVal);
			Assert.Equal(43905.5, D(date.ToString()));
			// 2.6 gives 3, so conversion to int rounds rather than truncates.
			Assert.Equal(3, As(2.6, typeof(int)));
			Assert.Equal(42.0, D(42));
			// The float 0.1f reads back as the double 0.1, not its widened value 0.10000000149...,
			// and ConvertFromSingle below does the same.
			Assert.Equal(0.1, D(0.1f));
			Assert.Equal(2.5, D(2.5.ToString()));
			// 0.1 + 0.2 is 0.30000000000000004, so the string form must keep every digit for this
			// to hold.
			Assert.Equal(0.1 + 0.2, D(As(0.1 + 0.2, typeof(string))));
			Assert.Throws<C1ChartDataConverterException>(() => D("abc"));
		}

		[Fact]
		public void HoleSurvivesEveryType()
		{
			Assert.Equal(int.MaxValue, As(Hole, typeof(int)));
			Assert.Equal(DateTime.MaxValue, As(Hole, typeof(DateTime)));
			Assert.Equal(DateTime.MaxValue, new C1ChartDataConverter(Hole).DateVal);
			foreach (Type t in new[] { typeof(int), typeof(long), typeof(decimal), typeof(float), typeof(DateTime), typeof(string) })
				Assert.Equal(Hole, D(As(Hole, t)));
			Assert.Equal(Hole, D(null));
			// With both flags off, int.MaxValue stays a plain number instead of becoming a hole.
			Assert.Equal((double)int.MaxValue, C1ChartDataConverter.ConvertObjectToDouble(int.MaxValue, false, false));
		}

		[Fact]
		public void ObjectToDoubleFlags()
		{
			// Case by case: DBNull gives a hole with the first flag and NaN without it. null or
			// "abc" throws when the second flag is set, and "abc" gives a hole with only the
			// first.
			Assert.Equal(Hole, C1ChartDataConverter.ConvertObjectToDouble(DBNull.Value, true, true));
			Assert.True(double.IsNaN(C1ChartDataConverter.ConvertObjectToDouble(DBNull.Value, false, false)));
			Assert.Throws<C1ChartDataConverterException>(() => C1ChartDataConverter.ConvertObjectToDouble(null, false, true));
			Assert.Equal(Hole, C1ChartDataConverter.ConvertObjectToDouble("abc", true, false));
			Assert.Throws<C1ChartDataConverterException>(() => C1ChartDataConverter.ConvertObjectToDouble("abc", true, true));
		}

		[Fact]
		public void SingleConversionsKeepHoles()
		{
			Assert.Equal(float.MaxValue, C1ChartDataConverter.ConvertToSingle(Hole, true, false));
			Assert.Equal(float.MaxValue, C1ChartDataConverter.ConvertToSingle(1e300, true, false));
			Assert.Equal(float.PositiveInfinity, C1ChartDataConverter.ConvertToSingle(1e300, false, false));
			Assert.Throws<C1ChartDataConverterException>(() => C1ChartDataConverter.ConvertToSingle(-1e300, false, true));
			Assert.Equal(1.5f, C1ChartDataConverter.ConvertToSingle(1.5, false, true));

			Assert.Equal(0.1, C1ChartDataConverter.ConvertFromSingle(0.1f, true, false));
			Assert.Equal(Hole, C1ChartDataConverter.ConvertFromSingle(float.MaxValue, true, false));
			Assert.NotEqual(Hole, C1ChartDataConverter.ConvertFromSingle(float.MaxValue, false, false));
			Assert.Equal(Hole, C1ChartDataConverter.ConvertFromSingle(float.NegativeInfinity, true, true));
			Assert.Throws<C1ChartDataConverterException>(() => C1ChartDataConverter.ConvertFromSingle(float.PositiveInfinity, false, true));
		}

		[Fact]
		public void ArraysConvertElementwise()
		{
			DateTime date = new DateTime(2021, 1, 1);
			Assert.Equal(new[] { 1.0, 2.0, Hole }, new C1ChartDataConverter(new[] { 1, 2, int.MaxValue }).DoubleValArray);
			Assert.Equal(new[] { 0.1, Hole }, new C1ChartDataConverter(new[] { 0.1f, float.MaxValue }).DoubleValArray);
			Assert.Equal(new[] { date.ToOADate() }, new C1ChartDataConverter(new[] { date }).DoubleValArray);
			Assert.Equal(new[] { 1.5, Hole }, new C1ChartDataConverter(new[] { 1.5.ToString(), null }).DoubleValArray);

			double[] stored = { date.ToOADate(), Hole };
			// DoubleValArray hands back a new array, even when the source is already double[].
			Assert.NotSame(stored, new C1ChartDataConverter(stored).DoubleValArray);
			Assert.Equal(new[] { date, DateTime.MaxValue }, new C1ChartDataConverter(stored).GetValueForType(typeof(DateTime)));
			// 44197 is the OA date of 1 January 2021, and the hole becomes int.MaxValue.
			Assert.Equal(new[] { 44197, int.MaxValue }, new C1ChartDataConverter(stored).GetValueForType(typeof(int[])));
			Assert.Throws<C1ChartDataConverterException>(() => new C1ChartDataConverter(1.0).DoubleValArray);
		}
	}
}
