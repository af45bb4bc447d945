using System;
using System.Collections;

namespace C1.Util
{
	/// <summary>
	/// Implements a simple stack array. 
	/// </summary>
	/// <remarks>
	/// 
	/// A Stack is like an open  ended cistern; it grows with every 
	/// element pushed on the stack and shrinks with every element 
	/// popped off the stack. This class methods are very simple: 
	/// Push, Pop, and Peek. Common operations for checking for empty 
	/// stacks and for clearing all elements are also included. 
	/// 
	/// <code>
	/// C1Stack stack = new C1Stack();    // construct a new stack 
	/// InitializeStack(stack);           // initialize as desired 
	/// Dump(stack);                      // dump the stack 
	/// 
	/// C1Stack stackCopy = new C1Stack(stack);
	/// Trace.WriteLine("\nDump the cloned stack: ");
	/// Dump(stackCopy);                  // dump the cloned stack 
	/// 
	/// PropertyCollection p1 = (PropertyCollection)stack.Pop();    // pop the top item 
	/// p1.Clear();                       // clear all entries in this stack. 
	/// PropertyCollection p2 = (PropertyCollection)stack.Pop();    // pop the top item 
	/// 
	/// // get popped items 
	/// Trace.WriteLine("\nPopped " + p1.GetType().ToString() + " with Count = " + p1.Count.ToString() + " and " + 
	/// 	p2.GetType().ToString() + " with Count = " + p2.Count.ToString());
	/// 
	/// // dump the current stack 
	/// Trace.WriteLine("\nCurrent stack: ");
	/// Dump(stack);
	/// 
	/// // peek at the top item 
	/// Trace.WriteLine("\nPeek at the " + stack.Peek().GetType().Name);
	/// Dump(stack); 
	/// 
	/// // copy stack to an array (from bottom to top) 
	/// PropertyCollection[] items = new PropertyCollection[stack.Count];
	/// stack.CopyTo(items, 0);
	/// 
	/// // dump array 
	/// Trace.WriteLine("\nDump array of stack contents just copied: ");
	/// for (int i = 0; i < items.Length; i++)
	/// {
	/// 	Trace.Write("       " + "Item[" + i.ToString() + "]: "); 
	/// 	Dump(items[i]);
	/// }
	/// </code>
	/// </remarks>
	public class C1Stack : ArrayList
	{
		/// <summary>
		/// Push an object onto the top of the stack. 
		/// </summary>
		/// <param name="o"></param>
		public void Push(object  o)
		{
			// The end of the list is the top, so index 0 is the bottom and CopyTo yields items
			// from bottom to top.
			Add(o);
		}
		/// <summary>
		/// Pop an object from the top of the stack. 
		/// </summary>
		/// <returns></returns>
		public object  Pop()
		{
			// On an empty stack i is -1 and the indexer throws ArgumentOutOfRangeException. Peek
			// returns null instead.
			int i = Count - 1;
			object  o =this [i];
			RemoveAt(i);
			return  o;
		}
		/// <summary>
		/// Retrieve the object at the top of the stack without removing it. 
		/// </summary>
		/// <returns></returns>
		public object Peek()
		{
			// Null comes back both for an empty stack and for a pushed null. Check IsEmpty to tell
			// them apart.
			int i = Count - 1;
			if (i >= 0)
				return this[i];
			return null;
		}

		/// <summary>
		/// Gets an object at the top of the stack, Null if Stack is empty.
		/// </summary>
		public object Top
		{
			get { return Peek(); }
		}
		/// <summary>
		/// Gets length of a stack.
		/// </summary>
		public int Length
		{
			get { return Count; }
		}

		/// <summary>
		/// Gets a value indicating whether the stack is empty.
		/// </summary>
		public bool IsEmpty
		{
			get { return (Count == 0); }
		}

		/// <summary>
		/// Checks whether the stack has at least one element with specified index.
		/// </summary>
		/// <param name="idx"></param>
		/// <returns></returns>
		public bool IsIndexInBounds(int idx)
		{
			// Indexes count from the bottom. With three items, 0 to 2 are in bounds and 2 is the
			// top.
			return idx >= 0 && idx < Count;
		}
	}
}
