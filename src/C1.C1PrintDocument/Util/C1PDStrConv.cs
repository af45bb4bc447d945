using System;
using System.Globalization;
using System.ComponentModel;

namespace C1.C1PrintDocument.Util
{
	/// <summary>
	/// Static class helps to serialize and deserialize objects to/from a string.
	/// </summary>
	public class StrConv
	{
		public static object ValueFromString(Type type, string value)
		{
			if (value == null)
				return null;
			// Null input returns null without calling the converter. The invariant culture keeps
			// number formats independent of the machine locale.
			return TypeDescriptor.GetConverter(type).ConvertFromString(null, CultureInfo.InvariantCulture, value);
		}
	}
}
