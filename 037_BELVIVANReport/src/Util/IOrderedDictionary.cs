/*
 * Joins the non-generic ordered dictionary with the generic dictionary, adding typed index access,
 * an Add that returns an int, and Insert.
 */
using System.Collections;
using System.Collections.Generic;

namespace BELVIVAN.Report.Util
{
	/// <summary>
	/// Ordered dictionary providing array accessor.
	/// </summary>
	internal interface IOrderedDictionary<TKey, TValue> : System.Collections.Specialized.IOrderedDictionary, IDictionary<TKey, TValue>
	{
		new TValue this[int index] { get; set; }

		new int Add(TKey key, TValue value);
		void Insert(int index, TKey key, TValue value);
	}
}
