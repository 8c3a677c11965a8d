/*
 * A typed list of bricks that can also be used as a list of BrickBase, so code handling any
 * brick's Children can read and edit it. Each BrickBase-typed member forwards to the List<TItem>
 * member and casts items to TItem where needed. Clone and AssignFrom make deep copies whose items
 * point to a new parent.
 */
using System;
using C1.Win.Document;
using System.Collections.Generic;

namespace C1.Win.FlexReport.Rendering
{
	internal class BrickCollection<TItem> : List<TItem>, IList<BrickBase> where TItem : BrickBase
	{
		#region Overrides

		public BrickCollection<TItem> Clone(BrickBase parent)
		{
			BrickCollection<TItem> newCollection = new BrickCollection<TItem>();
			newCollection.AssignFrom(this, parent);
			return newCollection;
		}

		/// <summary>
		/// Clears this list, then copies each source item into it: CreateSame makes an empty item
		/// of the same type, AssignFrom copies the item's state, and Parent is reset so the copies
		/// belong to the new owner instead of the source's owner.
		/// </summary>
		public void AssignFrom(BrickCollection<TItem> source, BrickBase parent)
		{
			Clear();
			foreach (TItem item in source)
			{
				TItem newItem = (TItem)item.CreateSame();
				newItem.AssignFrom(item);
				newItem.Parent = parent;
				Add(newItem);
			}
		}

		#endregion

		#region IList<BrickBase> members
		/// <summary>
		/// If the BrickBase passed here is not a TItem, the cast throws InvalidCastException; the
		/// other BrickBase-typed members below cast the same way.
		/// </summary>
		int IList<BrickBase>.IndexOf(BrickBase item)
		{
			return IndexOf((TItem)item);
		}

		void IList<BrickBase>.Insert(int index, BrickBase item)
		{
			Insert(index, (TItem)item);
		}

		void IList<BrickBase>.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		BrickBase IList<BrickBase>.this[int index]
		{
			get { return this[index]; }
			set { this[index] = (TItem)value; }
		}
		#endregion

		#region ICollection<BrickBase> Members

		void ICollection<BrickBase>.Add(BrickBase item)
		{
			Add((TItem)item);
		}

		void ICollection<BrickBase>.Clear()
		{
			Clear();
		}

		bool ICollection<BrickBase>.Contains(BrickBase item)
		{
			return Contains((TItem)item);
		}

		void ICollection<BrickBase>.CopyTo(BrickBase[] array, int arrayIndex)
		{
			((System.Collections.ICollection)this).CopyTo(array, arrayIndex);
		}

		int ICollection<BrickBase>.Count
		{
			get { return Count; }
		}

		bool ICollection<BrickBase>.IsReadOnly
		{
			get { return false; }
		}

		bool ICollection<BrickBase>.Remove(BrickBase item)
		{
			return Remove((TItem)item);
		}

		#endregion

		#region IEnumerable<BrickBase> Members

		IEnumerator<BrickBase> IEnumerable<BrickBase>.GetEnumerator()
		{
			return GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}

		#endregion
	}
}
