/*
 * Event data with a single flag, false unless set, requesting cancellation.
 */
using System;

namespace C1.Win.C1ChartBase
{
	public class LongOpInProgressArgs  : EventArgs
	{
		public bool CancelIfPossible = false;
	}
}
