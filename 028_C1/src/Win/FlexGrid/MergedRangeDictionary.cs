/*
 * Stores merged ranges in a jagged list, indexed by row (Point.Y) and then column (Point.X). Reads
 * outside the stored bounds return null; writes grow the lists with nulls and ignore negative
 * keys. Contains is true for any non-null entry. Remove, Keys, Values and enumeration throw
 * NotSupportedException, and Clear comes from ArrayList.
 */
using System;
using System.Collections;
using System.Drawing;

namespace C1.Win.FlexGrid
{
	public partial class C1FlexGrid
	{
		internal class MergedRangeDictionary : ArrayList, IDictionary
		{
			object IDictionary.this[object key]
			{
				get
				{
					Point p = (Point)key;
					if (p.Y >= Count || p.Y < 0) return null;
					ArrayList rows = this[p.Y] as ArrayList;
					if (rows == null || p.X >= rows.Count || p.X< 0) return null;
					return rows[p.X];
				}
				set
				{
					Point p = (Point)key;
					if (p.X < 0 || p.Y < 0) return;
					while (this.Count <= p.Y)
						Add(null);
					ArrayList ar = (ArrayList)this[p.Y];
					if (ar == null) this[p.Y] = ar = new ArrayList();
					while (ar.Count <= p.X)
						ar.Add(null);
					ar[p.X] = value;
				}
			}

			void IDictionary.Add(object key, object value) { ((IDictionary)this)[key] = value; }
			bool IDictionary.Contains(object key) { return ((IDictionary)this)[key] != null; }
			void IDictionary.Remove(object key) { throw new NotSupportedException(); }
			bool IDictionary.IsFixedSize { get { return false; } }
			bool IDictionary.IsReadOnly { get { return false; } }
			ICollection IDictionary.Keys { get { throw new NotSupportedException(); } }
			ICollection IDictionary.Values { get { throw new NotSupportedException(); } }
			IDictionaryEnumerator IDictionary.GetEnumerator() { throw new NotSupportedException(); }
		}
	}
}
