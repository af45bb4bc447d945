/*
 * Bundles a data array with its title, element type, a hole value and a delegate that tests
 * elements for holes. Both constructors derive the element type from an array type.
 */
namespace C1.Win.C1Chart.DataEditor 
{
	using System;
	
	internal class DataArrayEditor 
	{
		private string title_ = "";
		private object dataArray_ = null;
		private object hole_ = null;
		private Type type_ = null;
		private HoleTest isHole_ = null;

		internal DataArrayEditor(string title, object dataArray, object hole, HoleTest isHole)
		{
			title_ = title;
			dataArray_ = dataArray;
			// A non-array argument throws before the hole fields are set.
			type_ = dataArray_.GetType();
			if (type_.IsArray)
			{
				type_ = type_.GetElementType();
			}
			else
			{
				throw new Exception(C1.Util.Localization.LocalizationStrings.DI("DataEditor:  dataArray is not an array"));
			}
			isHole_ = isHole;
			hole_ = hole;
		}

		internal DataArrayEditor(string title, Type type, object hole, HoleTest isHole)
		{
			title_ = title;
			type_ = type;
			if (type_.IsArray)
			{
				type_ = type_.GetElementType();
			}
			// An array type is reduced to its element type first, so typeof(double[]) and
			// typeof(double) both yield an empty double[].
			dataArray_ = Array.CreateInstance(type_, 0);
			isHole_ = isHole;
			hole_ = hole;
		}

		//delegate for "hole" test; passed into constructor of DataArrayEditor
		internal delegate bool HoleTest(Object o);

		internal string Title
		{
			get { return title_; }
		}

		internal Type ElementType
		{
			get { return type_; }
		}

		internal object HoleValue
		{
			get { return hole_; }
			set { hole_ = value; }
		}

		internal bool IsHole(Object o) // calls the delegate isHole
		{
			// Defers entirely to the delegate given at construction; a null delegate throws here.
			return isHole_(o);
		}

		internal Array DataArray
		{
			get { return (Array)dataArray_; }
			set { dataArray_ = value; }
		}
	}


}
