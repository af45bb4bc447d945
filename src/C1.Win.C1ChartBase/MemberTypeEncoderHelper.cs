using System;


namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// helper class for those types that can't be directly seriliazed.
	/// This class can help them convert to string and convert back to
	/// type.Only stores the basic type information, but for those custom 
	/// class, it's necessary to convert own type data to string.
	/// </summary>
	public class MemberTypeEncoderHelper : IMemberTypeEncoder
	{
		/// <summary>
		/// Each row pairs a Type in column 0 with its string name in column 1; both lookups scan
		/// rows in order.
		/// </summary>
		private object [,] _memberTypes;

		public MemberTypeEncoderHelper(Object[,] namedTypes)
		{
			_memberTypes = namedTypes;
		}

		#region IMemberTypeEncoder Members

		public string TypeToString(object o)
		{
			for (int i = _memberTypes.GetLowerBound(0); i <= _memberTypes.GetUpperBound(0); i ++)
			{
				// Only the exact runtime type matches, so a subclass of a listed type gets null.
				// The first matching row wins, and a null o throws.
				if (((Type)_memberTypes[i, 0]).Equals(o.GetType()))
				{
					return (string)_memberTypes[i, 1];
				}
			}

			return null;
		}

		public Type StringToType(string str)
		{
			for (int i = _memberTypes.GetLowerBound(0); i <= _memberTypes.GetUpperBound(0); i ++)
			{
				// Strings compare by value and case-sensitively; an unknown name returns null.
				if ((string)_memberTypes[i, 1] == str)
					return (Type)_memberTypes[i, 0];
			}

			return null;
		}

		#endregion
	}
}
