/*
 * Presents the Series items of this collection to the chart engine as a list of ISeries. Each
 * explicit interface member forwards to the inherited Series collection, and ISeries arguments are
 * cast to Series on the way in.
 */
using System;
using System.Collections.Generic;

namespace C1.Win.Document.FlexChart
{
	/// <summary>
	/// Represents a collection of <see cref="FlexChart.Series"/> objects.
	/// </summary>
	public class SeriesCollection : OwnedCollection<Series>, System.Collections.Generic.IList<C1.Chart.ISeries>
	{
		#region IList

		C1.Chart.ISeries System.Collections.Generic.IList<C1.Chart.ISeries>.this[int index]
		{
			get { return this[index]; }
			// A non-null ISeries that is not a Series fails this cast with InvalidCastException;
			// the same cast is used by Add, Contains, IndexOf, Insert and Remove.
			set { this[index] = (Series)value; }
		}

		int System.Collections.Generic.ICollection<C1.Chart.ISeries>.Count
		{
			get { return this.Count; }
		}

		bool System.Collections.Generic.ICollection<C1.Chart.ISeries>.IsReadOnly
		{
			get { return false; }
		}

		void System.Collections.Generic.ICollection<C1.Chart.ISeries>.Add(C1.Chart.ISeries item)
		{
			base.Add((Series)item);
		}

		void System.Collections.Generic.ICollection<C1.Chart.ISeries>.Clear()
		{
			// Explicit members cannot be called by name, so this resolves to the collection's own
			// Clear rather than recursing.
			this.Clear();
		}

		bool System.Collections.Generic.ICollection<C1.Chart.ISeries>.Contains(C1.Chart.ISeries item)
		{
			return base.Contains((Series)item);
		}

		void System.Collections.Generic.ICollection<C1.Chart.ISeries>.CopyTo(C1.Chart.ISeries[] array, int arrayIndex)
		{
			// The target must have room from arrayIndex onward; with Count 3 and arrayIndex 2,
			// slots 2, 3 and 4 are filled.
			for (int i = 0; i < Count; i++)
			{
				array[i + arrayIndex] = this[i];
			}
		}

		System.Collections.Generic.IEnumerator<C1.Chart.ISeries> System.Collections.Generic.IEnumerable<C1.Chart.ISeries>.GetEnumerator()
		{
			// The returned Series enumerator is accepted as an ISeries enumerator because
			// IEnumerator<T> is covariant.
			return GetEnumerator();
		}

		int System.Collections.Generic.IList<C1.Chart.ISeries>.IndexOf(C1.Chart.ISeries item)
		{
			return base.IndexOf((Series)item);
		}

		void System.Collections.Generic.IList<C1.Chart.ISeries>.Insert(int index, C1.Chart.ISeries item)
		{
			base.Insert(index, (Series)item);
		}

		bool System.Collections.Generic.ICollection<C1.Chart.ISeries>.Remove(C1.Chart.ISeries item)
		{
			return base.Remove((Series)item);
		}

		void System.Collections.Generic.IList<C1.Chart.ISeries>.RemoveAt(int index)
		{
			this.RemoveAt(index);
		}

		#endregion
	}
}
