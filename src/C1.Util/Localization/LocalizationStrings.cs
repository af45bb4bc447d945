using System;
using System.ComponentModel;

namespace C1.Util.Localization
{
	/// <summary>
	/// Localizes the strings of the chart: the English text is the key, and where
	/// no translation exists the English text itself is the result.
	/// </summary>
	internal class LocalizationStrings
	{
		/// <summary>
		/// Returns the localized text of a message.
		/// </summary>
		public static string GetString(string s)
		{
			// No translation table exists, so every text comes back unchanged.
			return s;
		}

		/// <summary>
		/// Returns the localized text of a designer string.
		/// </summary>
		public static string DI(string s)
		{
			return GetString(s);
		}
	}

	/// <summary>
	/// A <see cref="DescriptionAttribute"/> whose text is localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedDescriptionAttribute : DescriptionAttribute
	{
		public LocalizedDescriptionAttribute(string description)
			: base(LocalizationStrings.GetString(description))
		{
		}
	}

	/// <summary>
	/// A <see cref="CategoryAttribute"/> whose text is localized.
	/// </summary>
	[AttributeUsage(AttributeTargets.All)]
	internal class LocalizedCategoryAttribute : CategoryAttribute
	{
		/// <summary>
		/// Unlike the description, the category is passed as is; CategoryAttribute localizes it
		/// through GetLocalizedString when Category is first read.
		/// </summary>
		public LocalizedCategoryAttribute(string category)
			: base(category)
		{
		}

		protected override string GetLocalizedString(string value)
		{
			return LocalizationStrings.GetString(value);
		}
	}
}

// namespaces that files of the chart import with a using line
namespace C1.Util.Data { }
namespace C1.Util.Licensing { }
