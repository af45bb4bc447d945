using System;

namespace C1.Util
{
	/// <summary>
	/// Class represents a set a parameters that can be used with long running 
	/// operation events.
	/// </summary>
	/// <remarks>
	/// Events based on this class uses cancelIfPossible responce to notify it's 
	/// subscribers that long running operation can be canceled. Subsciber from 
	/// it's part can set cancelIfPossible value to false to indicate that 
	/// the operation can not be any more canceled.
	/// </remarks>
	public class LongOpInProgressArgs : EventArgs 
	{
		/// <summary>
		/// Indicates that a long running operation can be canceled.
		/// </summary>
		public bool CancelIfPossible = false;
	}
}
