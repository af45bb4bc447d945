// Plain stand-in for the maker's print-document engine (C1PrintDocument), a separate
// product: the document-side interfaces named by Lib/C1.Win.C1Chart.cs and the
// converter helpers used by the ralbevik files. Only what those callers name.
namespace C1.C1PrintDocument
{
	/// <summary>Measurement result of a direct render.</summary>
	public interface IMeasureInfo
	{
	}

	/// <summary>Line definition.</summary>
	public interface ILineDef
	{
	}

	/// <summary>Image alignment definition.</summary>
	public interface IImageAlignDef
	{
	}

	/// <summary>Page header of a document.</summary>
	public interface IPageHeader
	{
	}

	/// <summary>Page footer of a document.</summary>
	public interface IPageFooter
	{
	}
}

namespace C1.C1PrintDocument.DocEngine.Render
{
	/// <summary>Collection of rendered pages.</summary>
	public interface IPages
	{
	}
}

namespace C1.C1PrintDocument.Export
{
	/// <summary>Available export providers.</summary>
	public interface IExportProviders
	{
	}
}

namespace C1.C1PrintDocument.ControlPrinters
{
	/// <summary>Information passed to a control printer when it is attached.</summary>
	public class ControlPrintInfoBase
	{
	}
}

namespace C1.C1PrintDocument.Util
{
	using System;
	using System.ComponentModel;
	using System.Globalization;

	/// <summary>
	/// Type converter to and from a string; subclasses give the two conversions.
	/// </summary>
	public abstract class TypeConverterBase : TypeConverter
	{
		/// <summary>Makes an object from its string form.</summary>
		protected abstract object ObjFromString(string str);
		/// <summary>Makes the string form of an object.</summary>
		protected abstract string StringFromObj(object o);

		public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType)
		{
			return sourceType == typeof(string) || base.CanConvertFrom(context, sourceType);
		}

		public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value)
		{
			string s = value as string;
			return s != null ? ObjFromString(s) : base.ConvertFrom(context, culture, value);
		}

		public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType)
		{
			if (destinationType == typeof(string) && value != null)
				return StringFromObj(value);
			return base.ConvertTo(context, culture, value, destinationType);
		}
	}

	/// <summary>
	/// Constants of the document xml form.
	/// </summary>
	public class XmlMisc
	{
		/// <summary>Delimiters of positional values such as "top,right,bottom,left".</summary>
		public static readonly char[] PositionalDelimChars = new char[] { ',' };
	}
}
