using System;
using System.ComponentModel;

namespace C1.Win.C1Chart
{
    /// <summary>
    /// The exception thrown for a failed conversion of chart data
    /// to double or float.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class C1ChartDataConverterException : Exception
    {
		
        #region data members & accessors
        
        /// <summary>
        /// Contains the object that caused the exception in ExceptionValue.
        /// </summary>
        public object ExceptionValue;
		
        #endregion
		
        #region construction

        /// <summary>
        /// Creates an exception object with the object that caused the exception embedded.
        /// </summary>
        public C1ChartDataConverterException (string msg, object val) : base(msg) 
        {
            // Keeps the value that failed conversion so handlers can inspect or report it, since
            // the message alone does not carry it.
            ExceptionValue = val;
        }
		
        #endregion

    }
}
