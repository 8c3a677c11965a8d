using System.Collections;

namespace C1.Win.Command
{
    /// <summary>
    /// Implements the stack.
    /// </summary>
	public class C1Stack : ArrayList
	{
        /// <summary>
        /// Initializes a new instance of the <see cref="C1Stack"/> class.
        /// </summary>
		public C1Stack()
		{ }

        /// <summary>
        /// Adds an object to the stack.
        /// </summary>
        /// <param name="o">The object to add.</param>
		public void Push(object o)
		{
			Add(o);
		}

        /// <summary>
        /// Removes and returns the object at the beginning of the stack.
        /// </summary>
        /// <returns>The removed object.</returns>
		public object Pop()
		{
			// Top of the stack is the last element; calling Pop on an empty stack throws from the
			// indexer.
			int i = Count-1;
			object o = this[i];
			RemoveAt(i);
			return o;
		}

        /// <summary>
        /// Gets the object at the beginning of the stack.
        /// </summary>
        /// <returns>The object at the beginning of the stack.</returns>
		public object Peek()
		{
			int i = Count-1;
			// Returns null on an empty stack instead of throwing, so a stored null and an empty
			// stack look alike.
			if(i >= 0)
				return this[i];
			return null;
		}
		
        /// <summary>
        /// Gets the object on the top of the stack.
        /// </summary> 
		public object Top
		{
			get
			{
				return Peek();
			}
		}
		
        /// <summary>
        /// Gets the number of objects in the stack.
        /// </summary>
		public int Length
		{
			get
			{
				return Count;
			}
		}
		
        /// <summary>
        /// Gets a value indicating whether the stack is empty.
        /// </summary>
        public bool IsEmpty
		{
			get
			{
				return Count==0;
			}
		}
		
        /// <summary>
        /// Indicates whether the specified index is positioned within the bounds of the <see cref="C1Stack"/>.
        /// </summary>
        /// <param name="idx">The index to test.</param>
        /// <returns>True if the index is positioned within bounds, false otherwise.</returns>
		public bool IsIndexInBounds(int idx)
		{
			// Index 0 is the bottom of the stack and Count-1 the top.
			return idx >= 0 && idx < Count;
		}
		
	}
}
