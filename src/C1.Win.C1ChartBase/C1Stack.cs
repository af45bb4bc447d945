using System;
using System.Collections;

namespace C1.Win.C1ChartBase
{
	/// <summary>
	/// C1Stack is similar to a System.Collections.Stack, except you can request items
	/// randomly from the stack like an array and also use the Length property to determine
	/// the amount of elements on the stack.
	/// </summary>
	public class C1Stack : ArrayList
	{
        /// <summary>
        /// Pushes a value to the stack.
        /// </summary>
        /// <param name="o"></param>
        public void Push(object o)
        {
            Add(o);
        }

        /// <summary>
        /// Removes the top value from the stack and returns it.
        /// </summary>
        /// <returns></returns>
        public object Pop()
        {
            // Popping an empty stack makes i equal -1, so the indexer throws. Check IsEmpty first.
            // The top is always the last item added.
            int i = this.Count - 1;
            object o = this[i];
            this.RemoveAt(i);
            return o;
        }

        /// <summary>
        /// Gets the top item of the stack.
        /// </summary>
        /// <returns></returns>
        public object Peek()
        {
            int i = this.Count - 1;
            // Returns null on an empty stack, so a null result does not tell an empty stack apart
            // from a pushed null.
            if (i >= 0)
                return this[i];
            else
                return null;
        }

        /// <summary>
        /// Gets the top element of the stack.
        /// </summary>
        public object Top
        {
            get
            {
                return Peek();
            }
        }

        /// <summary>
        /// Gets the length of the stack.
        /// </summary>
        public int Length
        {
            get
            {
                return this.Count;
            }
        }

        /// <summary>
        /// Returns whether or not the stack is empty (has length 0).
        /// </summary>
        public bool IsEmpty
        {
            get
            {
                return (this.Count == 0);
            }
        }

        /// <summary>
        /// Checks to see if a valid index is passed in.
        /// </summary>
        /// <param name="idx"></param>
        /// <returns></returns>
		public bool IsIndexInBounds(int idx)
		{
			// Index 0 is the bottom (first pushed) and Count - 1 is the top, the same order the
			// indexer uses.
			return(idx >= 0 && idx < this.Count);
		}
	}
}
