/*
 * Stores values in a jagged grid keyed by a Point, where Y picks the row list and X the slot
 * within it, behind a partial IDictionary.
 */
using System;
using System.Collections;
namespace C1.Win.TrueDBGrid.Util
{
	/// <summary>
	/// MergedRange Dictionary
	/// </summary>
	internal class MergedRangeDictionary : ArrayList, IDictionary 
	{
		#region IDictionary Members

		object IDictionary.this[object key]
		{
			get
			{
				System.Drawing.Point pt = (System.Drawing.Point)key;
				// Out-of-range or negative coordinates read as null rather than throwing.
				if (pt.Y >= this.Count || pt.Y < 0)
					return null;
				ArrayList va = (this[pt.Y] as ArrayList);
				if( va == null || pt.X >= va.Count || pt.X < 0)
					return null;
				else 
					return va[pt.X];
			}
			set
			{
				System.Drawing.Point pt = (System.Drawing.Point)key;
				if (pt.X < 0 || pt.Y < 0)
					return;
				// Negative coordinates are ignored; otherwise rows and slots grow on demand, so
				// setting (2, 1) on an empty grid adds two rows and makes row 1 [null, null,
				// value].
				while(pt.Y >= this.Count)
					this.Add(new ArrayList());
				ArrayList va = (ArrayList)(this[pt.Y]);
				while(pt.X >= va.Count)
					va.Add(null);
				va[pt.X] = value;
			}
		}

		void IDictionary.Add(object key, object value)
		{
			((IDictionary)this)[key] = value;
		}

		bool IDictionary.Contains(object key)
		{
			// A stored null counts as absent.
			return ((IDictionary)this)[key] != null;
		}

		void IDictionary.Clear()
		{
			//removes all the rows
			this.Clear();
		}

		void IDictionary.Remove(object key)
		{
			//can't remove just one value, nulling value breaks positional bound access
			throw new NotSupportedException();
		}

		bool IDictionary.IsFixedSize
		{
			get { return false; }
		}

		bool IDictionary.IsReadOnly
		{
			get { return false; }
		}

		ICollection IDictionary.Keys
		{
			get { throw new NotSupportedException(); }
		}

		ICollection IDictionary.Values
		{
			get { throw new NotSupportedException(); }
		}

		IDictionaryEnumerator IDictionary.GetEnumerator()
		{
			throw new NotSupportedException();
		}

		#endregion
	}
}
