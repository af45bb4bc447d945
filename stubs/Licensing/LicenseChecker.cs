// Stand-in for the maker's licensing engine (not part of this project's sources).
// It always refuses: it grants no licence, reads and accepts no key, and every
// answer it gives is the evaluation one. No key, setting or class turns it into
// a licensed run.
namespace C1.Win
{
	using System;
	using System.ComponentModel;
	using System.Reflection;
	using System.Windows.Forms;

	/// <summary>
	/// Source of a parsed licence; the stand-in only knows evaluation sources.
	/// </summary>
	internal enum ColorSchemeEnum
	{
		/// <summary>Evaluation (trial) copy.</summary>
		trial,
		/// <summary>Unspecified source, treated as evaluation.</summary>
		unspecifiedTestingOnly
	}

	/// <summary>
	/// Stand-in for the maker's licence checker: always gives the evaluation licence.
	/// </summary>
	internal static class LicenseChecker
	{
		/// <summary>
		/// Gives the evaluation licence; the key passed is not read.
		/// </summary>
		internal static License GetLicense(Assembly assembly, LicenseContext context, Type type, object instance, string licenseKey)
		{
			return new LicenseInfo(LicenseConstants.EvalValue);
		}

		/// <summary>
		/// Gives an unlicensed evaluation result; the key passed is not read.
		/// </summary>
		internal static ParsedLicense GetLicense(Type type, object instance, string licenseKey)
		{
			return Refused();
		}

		/// <summary>
		/// No run-time licence is ever recognised.
		/// </summary>
		internal static bool IsRunTimeLicense(Assembly assembly, LicenseContext context, LicensedProductAttribute productInfo)
		{
			return false;
		}

		/// <summary>
		/// Gives an unlicensed evaluation result; the key passed is not read.
		/// </summary>
		internal static ParsedLicense ParseLicenseKey(string licenseKey, Assembly assembly, object instance, bool runTime)
		{
			return Refused();
		}

		/// <summary>
		/// Shows a plain box naming the product and saying it is an evaluation copy.
		/// </summary>
		internal static void ShowAbout(object instance)
		{
			Assembly assembly = typeof(LicenseChecker).Assembly;
			AssemblyProductAttribute product = (AssemblyProductAttribute)Attribute.GetCustomAttribute(assembly, typeof(AssemblyProductAttribute));
			string name = product != null ? product.Product : assembly.GetName().Name;
			MessageBox.Show(name + "\n\nThis is an evaluation copy.", "About " + name,
				MessageBoxButtons.OK, MessageBoxIcon.Information);
		}

		static ParsedLicense Refused()
		{
			ParsedLicense pl = new ParsedLicense();
			pl.Source = ColorSchemeEnum.trial;
			pl.IsLicensed = false;
			pl.IsEvaluation = true;
			return pl;
		}
	}
}
