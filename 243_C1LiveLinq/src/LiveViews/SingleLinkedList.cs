/*
 * An append-only singly linked list that tracks both head and tail, so Add takes constant time and
 * enumeration yields values in insertion order; the class offers no removal.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;

namespace C1.LiveLinq.LiveViews
{
	[DebuggerTypeProxy(typeof(SequenceDebugView))]
	internal class SingleLinkedList<T> :
		IEnumerable<T>
	{
		private class Node
		{
			public readonly T Value;
			public Node Next;
			public Node(T value)
			{
				Value = value;
			}
		}

		private Node _head;
		private Node _tail;

		public virtual void Add(T value)
		{
			// On an empty list the first node becomes both head and tail; after that only the tail
			// moves.
			if (_tail != null)
				_tail = _tail.Next = new Node(value);
			else _head = _tail = new Node(value);
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		public IEnumerator<T> GetEnumerator()
		{
			Node node = _head;
			while (node != null)
			{
				yield return node.Value;
				node = node.Next;
			}
		}

		public bool IsEmpty { get { return _head == null; } }
	}
}
