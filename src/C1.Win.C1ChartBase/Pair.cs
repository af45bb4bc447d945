using System.Windows.Forms;

namespace C1.Win.C1ChartBase
{
	#region Pair class which holds two objects]

	/// <summary>
	/// Holds two objects.  
	/// </summary>
	public class Pair
	{
		#region Fields

		object _objFirst = null;
		object _objSecond = null;

		#endregion

		#region Properties

		/// <summary>
		/// Both slots are untyped and may hold null. Values are stored as given with no check, and
		/// either slot can be replaced at any time.
		/// </summary>
		public object First 
		{
			get { return _objFirst; }
			set { _objFirst = value; }
		}

		public object Second
		{
			get { return _objSecond; }
			set { _objSecond = value; }

		}

		#endregion

		#region Constructors

		/// <summary>
		/// Standard constructor wich creates a new Pair object
		/// </summary>
		public Pair()
		{
			_objFirst = null;
			_objSecond = null;
		}

		/// <summary>
		/// Creates a new Pair object containing the two objects passed in.
		/// </summary>
		/// <param name="first"></param>
		/// <param name="second"></param>
		public Pair(object first, object second)
		{
			_objFirst = first;
			_objSecond = second;
		}
		#endregion
	}
	#endregion
}
