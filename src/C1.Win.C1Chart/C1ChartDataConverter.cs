using System;
using System.Globalization;
using System.Reflection;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
	/// <summary>
	/// Converts chart data values (numbers, dates, strings and arrays of them) to and from
	/// the doubles the chart stores. Dates are stored as OLE automation dates (ToOADate).
	/// The hole is float.MaxValue (the default of ChartData.Hole); a type that cannot hold it
	/// shows it as its MaxValue (int.MaxValue, DateTime.MaxValue...), which converts back to the hole.
	/// </summary>
	/// <remarks>
	/// In the static conversions <c>holes</c> makes missing values (null, DBNull), values out of
	/// the target's range and a type's MaxValue become the hole instead of converting literally;
	/// <c>exceptions</c> makes a value that has no number throw a <see cref="C1ChartDataConverterException"/>
	/// instead of giving NaN (or infinity).
	/// </remarks>
	public class C1ChartDataConverter
	{
		internal const double Hole = float.MaxValue;

		private object m_value;

		/// <summary>
		/// Creates a converter for a value or an array of values.
		/// </summary>
		public C1ChartDataConverter(object v)
		{
			m_value = v;
		}

		/// <summary>
		/// Sets the value to convert.
		/// </summary>
		public void SetValueFromObject(object o)
		{
			m_value = o;
		}

		/// <summary>
		/// Gets the value as the double the chart stores; null is the hole.
		/// </summary>
		public double DoubleVal
		{
			get { return ConvertObjectToDouble(m_value, true, true); }
		}

		/// <summary>
		/// Gets the value as a date; a value out of the date range (the hole) is DateTime.MaxValue.
		/// </summary>
		public DateTime DateVal
		{
			get { return (DateTime)ToType(DoubleVal, typeof(DateTime)); }
		}

		/// <summary>
		/// Gets the array value (of any element type) as an array of doubles.
		/// </summary>
		public double[] DoubleValArray
		{
			get
			{
				Array a = m_value as Array;
				if (a == null)
					throw new C1ChartDataConverterException(LocalizationStrings.DI("An array is required"), m_value);
				// A double[] is handed back as a copy, so writing to the result cannot change the
				// array held in m_value.
				if (a is double[])
					return (double[])a.Clone();
				double[] result = new double[a.Length];
				int i = 0;
				foreach (object o in a)
					result[i++] = ConvertObjectToDouble(o, true, true);
				return result;
			}
		}

		/// <summary>
		/// Gets the value as the given type; an array value gives an array of that element type.
		/// </summary>
		public object GetValueForType(Type t)
		{
			if (!(m_value is Array))
				return ToType(DoubleVal, t);
			Type et = t.IsArray ? t.GetElementType() : t;
			double[] d = DoubleValArray;
			Array result = Array.CreateInstance(et, d.Length);
			for (int i = 0; i < d.Length; i++)
				result.SetValue(ToType(d[i], et), i);
			return result;
		}

		/// <summary>
		/// Converts a double to float; with holes a value beyond the float range is the float hole (float.MaxValue).
		/// </summary>
		public static float ConvertToSingle(double d, bool holes, bool exceptions)
		{
			// NaN, and anything within plus or minus float.MaxValue, is cast directly. For
			// example, 1e40 becomes the float hole when holes is set, and throws when only
			// exceptions is set.
			if (double.IsNaN(d) || Math.Abs(d) <= float.MaxValue)
				return (float)d;
			if (holes)
				return float.MaxValue;
			if (exceptions)
				throw new C1ChartDataConverterException(LocalizationStrings.DI("Value is out of the float range"), d);
			return (float)d;
		}

		/// <summary>
		/// Converts a float to the double of its shortest decimal form (0.1f gives 0.1);
		/// with holes the float hole and infinities give the hole exactly.
		/// </summary>
		public static double ConvertFromSingle(float f, bool holes, bool exceptions)
		{
			// This check comes before the NaN and infinity test, so with holes an infinity becomes
			// the hole and never throws.
			if (holes && (f == float.MaxValue || float.IsInfinity(f)))
				return Hole;
			if (float.IsNaN(f) || float.IsInfinity(f))
			{
				// NaN never throws; only an infinity can.
				if (exceptions && !float.IsNaN(f))
					throw new C1ChartDataConverterException(LocalizationStrings.DI("Value is infinite"), f);
				return f;
			}
			// The "R" round-trip text gives the shortest decimal form. A direct widening cast
			// would turn 0.1f into 0.100000001490116.
			return double.Parse(f.ToString("R", CultureInfo.InvariantCulture), CultureInfo.InvariantCulture);
		}

		/// <summary>
		/// Converts a number, date (as OADate), numeric or date string, null or DBNull to a double.
		/// </summary>
		public static double ConvertObjectToDouble(object o, bool holes, bool exceptions)
		{
			if (o == null || o is DBNull)
				return holes ? Hole : Fail(o, false, exceptions);
			if (o is double)
				return (double)o;
			if (o is float)
				return ConvertFromSingle((float)o, holes, exceptions);
			// This runs after the double and float cases, so double.MaxValue is never treated as
			// the hole. It runs before DateTime, so DateTime.MaxValue becomes the hole instead of
			// its OADate.
			if (holes && IsMaxValue(o))
				return Hole;
			if (o is DateTime)
				return ((DateTime)o).ToOADate();
			string s = o as string;
			if (s != null)
			{
				double d;
				DateTime dt;
				// A string is tried as a number before it is tried as a date, using the current
				// culture, so "12" gives 12.
				if (double.TryParse(s, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.CurrentCulture, out d))
					return d;
				if (DateTime.TryParse(s, CultureInfo.CurrentCulture, DateTimeStyles.None, out dt))
					return dt.ToOADate();
			}
			else if (o is IConvertible)
			{
				try { return Convert.ToDouble(o, CultureInfo.CurrentCulture); }
				catch (InvalidCastException) { }
			}
			return Fail(o, holes, exceptions);
		}

		private static double Fail(object o, bool holes, bool exceptions)
		{
			if (exceptions)
				throw new C1ChartDataConverterException(LocalizationStrings.DI("Value cannot be converted to double"), o);
			return holes ? Hole : double.NaN;
		}

		private static bool IsMaxValue(object o)
		{
			// Only a public static field named MaxValue counts, so types without one never match.
			FieldInfo fi = o.GetType().GetField("MaxValue", BindingFlags.Public | BindingFlags.Static);
			return fi != null && o.Equals(fi.GetValue(null));
		}

		private static object ToType(double d, Type t)
		{
			t = Nullable.GetUnderlyingType(t) ?? t;
			if (t == typeof(double) || t == typeof(object))
				return d;
			if (t == typeof(float))
				return ConvertToSingle(d, true, false);
			// Values outside this open range, the hole included, give DateTime.MaxValue instead of
			// letting FromOADate throw.
			if (t == typeof(DateTime))
				return d > -657435.0 && d < 2958466.0 ? DateTime.FromOADate(d) : DateTime.MaxValue;
			if (t == typeof(string))
				return d.ToString("R", CultureInfo.CurrentCulture);
			try
			{
				return Convert.ChangeType(d, t, CultureInfo.CurrentCulture);
			}
			catch (OverflowException)
			{
				// A double that overflows the target becomes that type's MaxValue.
				// ConvertObjectToDouble maps that back to the hole when holes is set.
				return t.GetField("MaxValue", BindingFlags.Public | BindingFlags.Static).GetValue(null);
			}
			catch (InvalidCastException)
			{
				throw new C1ChartDataConverterException(LocalizationStrings.DI("Value cannot be converted to ") + t.Name, d);
			}
		}
	}
}
