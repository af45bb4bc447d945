using System;


namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// This attribute is used to decorate the member fields and properties of a class
	/// with the TypeSerialization value used when they are serialized.
	/// </summary>
	[ AttributeUsage( AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false ) ]
	public class TypeSerializationAttribute : Attribute
	{
		/// <summary>
		/// AllowMultiple is false, so a member carries at most one TypeSerialization value.
		/// </summary>
		private TypeSerialization _typeSerialization;
		
		/// <summary>
		/// constructor.
		/// </summary>
		/// <param name="ts">The TypeSerialization value of the member.
		/// </param>
		public TypeSerializationAttribute( TypeSerialization ts )
		{
			_typeSerialization = ts;
		}

		/// <summary>
		/// This value is fixed when the attribute is applied, and ToString reports it as text.
		/// </summary>
		public TypeSerialization TypeSerialization
		{
			get
			{
				return _typeSerialization;
			}
		}

		public override string ToString()
		{
			return _typeSerialization.ToString();
		}
	}


	/// <summary>
	/// This attribute is used for members with collection type to specify the element
	/// type of the collection.
	/// </summary>
	[ AttributeUsage( AttributeTargets.Field | AttributeTargets.Property, AllowMultiple = false ) ]
	public class CollectionElementTypeAttribute : Attribute
	{
		/// <summary>
		/// This stays null when the attribute is applied with a null type.
		/// </summary>
		Type _elementType = null;
		public CollectionElementTypeAttribute( Type type )
		{
			_elementType = type;
		}

		public Type CollectionElementType
		{
			get
			{
				return _elementType;
			}
		}
	}
}
