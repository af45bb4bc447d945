using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing.Design;
using C1.Win.C1ChartBase;

#pragma warning disable 1591

namespace C1.Win.C1Chart
{
	public class DataTypeEditor : BaseEnumEditor
	{
		/// <summary>
		/// This order sets the drop-down order, and only System types survive the name round trip.
		/// </summary>
		internal static Type[] SupportedTypes=
			new Type[]
		{
			typeof(Single),
			typeof(System.Double),
			typeof(DateTime),
			typeof(Int16),
			typeof(Int32),
			typeof(Int64),
			typeof(Decimal),
		};

		string[] GetTypeNames()
		{
			string[] members = new string[SupportedTypes.Length];
			for (int i=0; i<SupportedTypes.Length; i++)
				members[i]= SupportedTypes[i].Name;
			return members;
		}

		override protected string stringFromObject(object o)
		{
			// Throws if the value is not a Type.
			Type t = (Type) o;
			return t.Name;
		}

		/// <summary>
		/// Creates the object corresponding to the string.
		/// </summary>
		/// <param name="s"></param>
		/// <returns></returns>
		override protected object objectFromString(string s)
		{
			// Only the short name is stored, so the namespace is restored first. Every supported
			// type lives in System in the core library, so Type.GetType finds it without an
			// assembly name; an unknown name gives null.
			if (!s.StartsWith("System."))
				s = "System." + s;
			return Type.GetType(s);
		}

		public DataTypeEditor()
			: base()
		{
		}

		/// <summary>
		/// An override to fill the list box with the supported data type names.
		/// </summary>
		/// <param name="box">The list box to fill.</param>
		/// <param name="context">The value editing context.</param>
		override protected void FillListBox(  
			ListBox box, ITypeDescriptorContext context)
		{
			// get field names
			string[] names = GetTypeNames();
			box.Items.AddRange(names);
		}

		/// <summary>
		/// Get edit style - prefer single click dropdown, unless this
		/// is a point array's property (which has fixed data type).
		/// </summary>
		/// <param name="context"></param>
		/// <returns></returns>
		override public UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			if ((context!=null) && (context.Instance!=null))
			{
				if (context.Instance is ChartDataArray)
				{
					ChartDataArray ar = (ChartDataArray)context.Instance;
					// Point arrays have a fixed data type, so no editor is offered.
					if (ar.m_arrayIndex==SeriesData.ArrayKind.Point)
						return UITypeEditorEditStyle.None;
				}
				return UITypeEditorEditStyle.DropDown;
			}
			return base.GetEditStyle(context);
		}
	}

}
