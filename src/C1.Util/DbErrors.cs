using System;
using System.Data;
using System.Reflection;

namespace C1.Util
{
	/// <summary>
	/// Allows to set a data rows error.
	/// </summary>
	/// <remarks>
	/// This class can be useful when it's necessary to set a particular field error.
	/// It supports DataRowView and objects that have appropriate interface kept in 
	/// <see cref="c1DataRowTypeName"/>;
	/// </remarks>
	public sealed class DbErrors
	{
		/// <summary>
		/// Name of a type that implements special interface allows to access to DataRow's API.
		/// </summary>
		private static readonly string c1DataRowTypeName = "C1.Data.C1DataRow"; 

		/// <summary>
		/// Sets an error for the specified field in the specified DataRow or object.
		/// </summary>
		/// <param name="row"><see cref="DataRow"/>, <see cref="DataRowView"/> or object that has C1DataItemDataRow interface.</param>
		/// <param name="fieldName">A field name in the data row.</param>
		/// <param name="errorText">Gets or sets the custom error for the column.</param>
		/// <returns>
		/// True if the error is successfully set or otherwise false.
		/// </returns>
		public static bool SetFieldError(object row, string fieldName, string errorText)
		{
			if (row == null)
				return false;
			// A DataRowView goes straight to its underlying DataRow. Other types fall through to
			// the reflection path.
			if (row is DataRowView)
			{
				((DataRowView)row).Row.SetColumnError(fieldName, errorText);
				return true;
			}
			// The type is looked up only in the row's own assembly. Passing false makes a missing
			// type return null instead of throwing.
			Type type = row.GetType().Assembly.GetType(c1DataRowTypeName, false);
			if ( type != null )
			{
				// FromDataItem must be a public static method taking object, because it is invoked
				// with a null target.
				MethodInfo fromDataItem = type.GetMethod("FromDataItem", new Type[] { typeof(object) });
				if (fromDataItem != null)
				{
					object rowObj = fromDataItem.Invoke(null, new object[]{ row });
					// A null result means the row is not recognised, and the method returns false.
					if (rowObj != null)
					{
						MethodInfo setFieldErrorStr = rowObj.GetType().GetMethod("SetFieldError", new Type[]{typeof(string), typeof(string)});
						// Exceptions thrown inside the invoked method propagate wrapped in
						// TargetInvocationException.
						setFieldErrorStr.Invoke(rowObj, new object[]{ fieldName, errorText });
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sets an error for the specified field in the specified DataRow or object.
		/// </summary>
		/// <param name="row"><see cref="DataRow"/>, <see cref="DataRowView"/> or object that has C1DataItemDataRow interface.</param>
		/// <param name="fieldIndex">A field index in the data row.</param>
		/// <param name="errorText">Gets or sets the custom error for the column.</param>
		/// <returns>
		/// True if the error is successfully set or otherwise false.
		/// </returns>
		public static bool SetFieldError(object row, int fieldIndex, string errorText)
		{
			if (row == null)
				return false;
			if (row is DataRowView)
			{
				((DataRowView)row).Row.SetColumnError(fieldIndex, errorText);
				return true;
			}
			// This is the same lookup as the string overload. Only the SetFieldError signature
			// searched for differs.
			Type type = row.GetType().Assembly.GetType(c1DataRowTypeName, false);
			if ( type != null )
			{
				MethodInfo fromDataItem = type.GetMethod("FromDataItem", new Type[] { typeof(object) });
				if (fromDataItem != null)
				{
					object rowObj = fromDataItem.Invoke(null, new object[]{ row });
					if (rowObj != null)
					{
						MethodInfo setFieldErrorInt = rowObj.GetType().GetMethod("SetFieldError", new Type[]{typeof(int), typeof(string)});
						setFieldErrorInt.Invoke(rowObj, new object[]{ fieldIndex, errorText });
						return true;
					}
				}
			}
			return false;
		}

		/// <summary>
		/// Sets an row error in the specified DataRow or object.
		/// </summary>
		/// <param name="row"><see cref="DataRow"/>, <see cref="DataRowView"/> or object that has C1DataItemDataRow interface.</param>
		/// <param name="errorText"></param>
		/// <returns>True if the error is successfully set or otherwise false.</returns>
		public static bool SetRowError(object row, string errorText)
		{
			if (row == null)
				return false;
			if (row is DataRowView)
			{
				((DataRowView)row).Row.RowError = errorText;
				return true;
			}
			Type type = row.GetType().Assembly.GetType(c1DataRowTypeName, false);
			if ( type != null )
			{
				MethodInfo fromDataItem = type.GetMethod("FromDataItem", new Type[] { typeof(object) });
				if (fromDataItem != null)
				{
					object rowObj = fromDataItem.Invoke(null, new object[]{ row });
					if (rowObj != null)
					{
						PropertyInfo rowError = rowObj.GetType().GetProperty("RowError");
						// RowError is a non-indexed property, so the index array is empty.
						rowError.SetValue(rowObj, errorText, new object[]{});
						return true;
					}
				}
			}
			return false;
		}
	}
}
