/*
 * A list of bricks of one type that can also be used through IList<BrickBase>, so shared splitting
 * code can walk and edit any brick's children. Clone and AssignFrom deep-copy the list: each item
 * is asked for a fresh instance of its own type, filled from the source item and re-parented. The
 * explicit interface members cast their argument and forward to the typed List methods.
 */
namespace C1.Win.FlexReport.Rendering
{
	using System;
	using System.Collections.Generic;

	internal class BrickCollection<TItem> : List<TItem>, IList<BrickBase> where TItem : BrickBase
	{
		public BrickCollection<TItem> Clone(BrickBase parent)
		{
			BrickCollection<TItem> result = new BrickCollection<TItem>();
			result.AssignFrom(this, parent);
			return result;
		}

		/// <summary>
		/// Clears first, so earlier items are dropped rather than merged. Each copy gets the given
		/// parent, not the source item's parent.
		/// </summary>
		public void AssignFrom(BrickCollection<TItem> source, BrickBase parent)
		{
			Clear();
			foreach (TItem sc in source)
			{
				TItem tc = (TItem)sc.CreateSame();
				tc.AssignFrom(sc);
				tc.Parent = parent;
				Add(tc);
			}
		}

		#region Explicit implementation of ICollection<BrickBase> and IList<BrickBase>

		/// <summary>
		/// Members that take a BrickBase cast it to TItem. Passing a brick of another type throws
		/// InvalidCastException; it does not return -1 or false, and it is not ignored.
		/// </summary>
		int IList<BrickBase>.IndexOf(BrickBase item)
		{
			return this.IndexOf((TItem)item);
		}

		void IList<BrickBase>.Insert(int index, BrickBase item)
		{
			this.Insert(index, (TItem)item);
		}

		void IList<BrickBase>.RemoveAt(int index)
		{
			RemoveAt(index);
		}

		BrickBase IList<BrickBase>.this[int index]
		{
			get
			{
				return this[index];
			}
			set
			{
				this[index] = (TItem)value;
			}
		}

		void ICollection<BrickBase>.Add(BrickBase item)
		{
			this.Add((TItem)item);
		}

		void ICollection<BrickBase>.Clear()
		{
			Clear();
		}

		bool ICollection<BrickBase>.Contains(BrickBase item)
		{
			return this.Contains((TItem)item);
		}

		void ICollection<BrickBase>.CopyTo(BrickBase[] array, int arrayIndex)
		{
			// The non-generic copy takes any array that can hold the items, such as a BrickBase array.
			((System.Collections.ICollection)this).CopyTo(array, arrayIndex);
		}

		int ICollection<BrickBase>.Count
		{
			get
			{
				return Count;
			}
		}

		bool ICollection<BrickBase>.IsReadOnly
		{
			get { return false; }
		}

		bool ICollection<BrickBase>.Remove(BrickBase item)
		{
			return this.Remove((TItem)item);
		}

		IEnumerator<BrickBase> IEnumerable<BrickBase>.GetEnumerator()
		{
			return (IEnumerator<BrickBase>)this.GetEnumerator();
		}

		System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
		{
			return this.GetEnumerator();
		}

		#endregion
	}
}
