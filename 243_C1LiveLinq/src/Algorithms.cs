/*
 * Sorting, binary-search and join helpers used across the library, mostly as extension methods on
 * IList<T> and arrays. QuickSort sorts a list in place. The BinarySearch overloads return the
 * index of a match, or the bitwise complement of the insertion point when there is none. The
 * BinarySearchForInsert, FixPositionOfOrderedList and BinarySearchWithNonUniqueKeys methods build
 * on that result, and all of them assume the searched range is already sorted by the same
 * comparer. MergeJoin sorts both inputs into arrays and walks them in step. RBGroupBy and
 * RBGroupMergeJoin group items into red-black trees keyed by the selected key and read the groups
 * back in key order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using C1.LiveLinq.Comparers;
using C1.LiveLinq.DataStructures;
using SmartAssembly.Attributes;

namespace C1.LiveLinq
{
	[DoNotObfuscate, DoNotPrune]
	static class Algorithms
	{
		/// <summary>
		/// Sorts with Comparer&lt;T&gt;.Default; the order is not stable, so equal items may change
		/// their relative order.
		/// </summary>
		public static void QuickSort<T>(this IList<T> list)
		{
			QuickSort(list, Comparer<T>.Default);
		}

		public static void QuickSort<T>(this IList<T> list, IComparer<T> comparer)
		{
			Argument.NotNull(list, "list");
			Argument.NotNull(comparer, "comparer");

			// Lists of zero or one element are already sorted, and returning here keeps the
			// recursive overload from ever seeing right = -1.
			if (list.Count < 2)
				return;

			QuickSort(list, comparer, 0, list.Count - 1);
		}

		/// <summary>
		/// Recursive quicksort over the inclusive range [left, right], using the middle element as
		/// pivot and Hoare-style partitioning.
		/// </summary>
		internal static void QuickSort<T>(this IList<T> list, IComparer<T> comparer, int left, int right)
		{
			if (left == right)
				return;

			int i = left,
				j = right,
				pivotIndex = i + ((j - i) >> 1);
			T pivot = list[pivotIndex];

			while (i < j)
			{
				// These scans need no bounds check, because the pivot value itself stops each scan
				// before it can leave the range.
				while (comparer.Compare(list[i], pivot) < 0)
					i += 1;
				while (comparer.Compare(list[j], pivot) > 0)
					j -= 1;

				// After a swap both indices step past the swapped pair, so once i and j cross,
				// [left, j] holds values no greater than the pivot and [i, right] values no
				// smaller.
				if (i <= j)
				{
					T temp = list[i];
					list[i] = list[j];
					list[j] = temp;
					i += 1;
					j -= 1;
				}
			}

			if (left < j)
				QuickSort(list, comparer, left, j);

			if (i < right)
				QuickSort(list, comparer, i, right);
		}

		/// <summary>
		/// Materializes and sorts a sequence; the count is returned separately and bounds every
		/// later loop over the array rather than its length.
		/// </summary>
		static void ToSortedArray<T>(this IEnumerable<T> sequence, IComparer<T> comparer, out T[] array, out int count)
		{
			var buffer = new Buffer<T>(sequence);
			buffer.Sort(comparer);
			array = buffer.Items;
			count = buffer.Count;
		}

		/// <summary>
		/// Turns a failed search result back into an insertion index. For [10, 20, 30] and item 25
		/// the search returns ~2, so this returns 2; a match returns the matching index itself.
		/// </summary>
		internal static int BinarySearchForInsert<T>(this T[] array, int startAt, int count, IComparer<T> comparer, T item)
		{
			int rc = array.BinarySearch(startAt, count, comparer, item);
			if (rc < 0)
				rc = ~rc;
			return rc;
		}

		internal static int BinarySearch<T>(this T[] array, int startAt, int count, IComparer<T> comparer, T item)
		{
			if (count < 1)
				return ~startAt;

			int left = startAt;
			int right = startAt + count - 1;
			// Comparing with the last element first lets an item beyond the end of the range, the
			// usual case when appending, return ~(right + 1) at once without the loop.
			int result = comparer.Compare(item, array[right]);
			if (result > 0)
				return ~(right + 1);

			while (left <= right)
			{
				var mid = left + ((right - left) >> 1);
				result = comparer.Compare(item, array[mid]);
				if (result == 0)
					return mid;
				if (result > 0)
					left = mid + 1;
				else
					right = mid - 1;
			}

			// When the loop ends, left is the first index whose element is greater than the item,
			// which is where the item would be inserted.
			return ~left;
		}

		internal static int BinarySearchForInsert<T>(this IList<T> list, T item)
		{
			return list.BinarySearchForInsert(Comparer<T>.Default, item);
		}

		[DoNotObfuscate, DoNotPrune]
		internal static int BinarySearchForInsert<T>(this IList<T> list, IComparer<T> comparer, T item)
		{
			return list.BinarySearchForInsert(0, list.Count, comparer, item);
		}

		internal static int BinarySearchForInsert<T>(this IList<T> list, int startAt, int count, IComparer<T> comparer, T item)
		{
			int rc = list.BinarySearch(startAt, count, comparer, item);
			if (rc < 0)
				rc = ~rc;
			return rc;
		}

		/// <summary>Applies a binary search for the specified target on keys extracted from the elements of a list using the specified key selector function.</summary>
		/// <remarks>The specified key selector function projects the elements in the list to key values.</remarks>
		[DoNotObfuscate, DoNotPrune]
		internal static int BinarySearch<T, TKey>(this IList<T> list, TKey key, Func<T, TKey> keySelector)
		{
			var comparer = Comparer<TKey>.Default;
			return list.BinarySearch(0, list.Count, x => comparer.Compare(key, keySelector(x)));
		}

		internal static int BinarySearch<T>(this IList<T> list, IComparer<T> comparer, T item)
		{
			return list.BinarySearch(0, list.Count, comparer, item);
		}

		internal static int BinarySearch<T>(this IList<T> list, int startAt, int count, IComparer<T> comparer, T item)
		{
			return list.BinarySearch(startAt, count, x =>
				comparer.Compare(item, x));
		}

		/// <summary>
		/// Core search. The compare delegate returns the sign of (target compared with element), so
		/// a positive result means the target lies to the right; an empty range returns ~startAt.
		/// </summary>
		internal static int BinarySearch<T>(this IList<T> list, int startAt, int count, Func<T, int> compare)
		{
			if (count < 1)
				return ~startAt;

			int left = startAt;
			int right = startAt + count - 1;
			int result = compare(list[right]);
			if (result > 0)
				return ~(right + 1);

			while (left <= right)
			{
				var mid = left + ((right - left) >> 1);
				result = compare(list[mid]);
				if (result == 0)
					return mid;
				if (result > 0)
					left = mid + 1;
				else
					right = mid - 1;
			}

			return ~left;
		}

		internal static int BinarySearchWithNonUniqueKeys<T>(this IList<T> list, IComparer<T> comparer, T item)
		{
			return list.BinarySearchWithNonUniqueKeys(0, list.Count, comparer, item);
		}

		internal static int BinarySearchWithNonUniqueKeys<T>(this IList<T> list, int startAt, int count, IComparer<T> comparer, T item)
		{
			return list.BinarySearchWithNonUniqueKeys(startAt, count, comparer, item, EqualityComparer<T>.Default);
		}

		/// <summary>
		/// Finds the exact item when several elements compare equal to it: the binary search lands
		/// on one of the equal run, and the two loops scan that run forwards and then backwards
		/// with the equality comparer. Returns -1, not a complement, when the item is absent.
		/// </summary>
		internal static int BinarySearchWithNonUniqueKeys<T>(this IList<T> list, int startAt, int count, IComparer<T> comparer, T item, IEqualityComparer<T> equalityComparer)
		{
			// do a binary search down to where we find the desired item, or there are no more items that compare the same
			int i = list.BinarySearch(startAt, count, comparer, item);
			if (i < 0)
				return -1;

			// search forwards for the desired item
			for (int j = i; ; )
			{
				if (equalityComparer.Equals(list[j], item))
					return j;
				// The forward scan stops at the end of the range or at the first element that no
				// longer compares equal, so only the run of equal keys is examined.
				if (++j >= startAt + count || comparer.Compare(list[j], item) != 0)
					break;
			}

			// search backwards for the desired item
			for(int j = i - 1; j >= startAt; )
			{
				if(equalityComparer.Equals(list[j], item))
					return j;
				// The backward scan starts just before the binary-search hit, so that element is
				// not tested twice.
				if(--j < startAt || comparer.Compare(list[j], item) != 0)
					break;
			}
			return -1;
		}

		/// <summary>
		/// Restores order after the element at ordinal has changed. It is left in place if it still
		/// sits between its neighbours; otherwise it is removed and reinserted by binary search,
		/// which relies on the rest of the list staying sorted. Returns the element's new index.
		/// </summary>
		internal static int FixPositionOfOrderedList<T>(this IList<T> list, int ordinal, IComparer<T> comparer)
		{
			var value = list[ordinal];
			if ((ordinal > 0 && comparer.Compare(value, list[ordinal - 1]) < 0)
				|| (ordinal < list.Count - 1 && comparer.Compare(value, list[ordinal + 1]) > 0))
			{
				list.RemoveAt(ordinal);
				ordinal = list.BinarySearchForInsert(comparer, value);
				list.Insert(ordinal, value);
			}
			return ordinal;
		}

		public static IEnumerable<TResult> MergeJoin<T1, T2, TKey, TResult>(this IEnumerable<T1> source1, IEnumerable<T2> source2, Func<T1, TKey> keySelector1, Func<T2, TKey> keySelector2, IComparer<TKey> keyComparer, bool ascending, Func<T1, T2, TResult> resultSelector)
		{
			// The key comparer is projected onto each item type so that each source can be sorted
			// by its own key selector.
			var itemComparer1 = ComparerExtensions.Project(keyComparer, keySelector1);
			var itemComparer2 = ComparerExtensions.Project(keyComparer, keySelector2);
			if (!ascending)
				return SequenceMergeJoinDescending(source1, keySelector1, itemComparer1, source2, keySelector2, itemComparer2, keyComparer, resultSelector);
			return SequenceMergeJoinAscending(source1, keySelector1, itemComparer1, source2, keySelector2, itemComparer2, keyComparer, resultSelector);
		}

		/// <summary>
		/// Inner join of two sorted arrays in ascending key order. For keys [1, 2, 2] and [2, 2, 3]
		/// it skips 1 and then pairs each 2 on the left with both 2s on the right, yielding four
		/// results.
		/// </summary>
		static IEnumerable<TResult> SequenceMergeJoinAscending<T1, T2, TKey, TResult>(IEnumerable<T1> source1, Func<T1, TKey> keySelector1, IComparer<T1> itemComparer1, IEnumerable<T2> source2, Func<T2, TKey> keySelector2, IComparer<T2> itemComparer2, IComparer<TKey> keyComparer, Func<T1, T2, TResult> resultSelector)
		{
			T1[] items1;
			int itemCount1;
			source1.ToSortedArray(itemComparer1, out items1, out itemCount1);
			T2[] items2;
			int itemCount2;
			source2.ToSortedArray(itemComparer2, out items2, out itemCount2);

			// An inner join with an empty side yields nothing.
			if (itemCount1 == 0 || itemCount2 == 0)
				yield break;

			int i = 0;
			int j = 0;
			do
			{
				TKey key1 = keySelector1(items1[i]);
				TKey key2 = keySelector2(items2[j]);
				int result = keyComparer.Compare(key1, key2);

				// advance the sequence with the smaller key until the keys match
				while (result != 0)
				{
					if (result < 0)
					{
						if (++i >= itemCount1)
							yield break;
						key1 = keySelector1(items1[i]);
					}
					else
					{
						if (++j >= itemCount2)
							yield break;
						key2 = keySelector2(items2[j]);
					}
					result = keyComparer.Compare(key1, key2);
				}

				// join the current item with all matching items of the second sequence
				for (int k = j; ; )
				{
					yield return resultSelector(items1[i], items2[k]);
					if (++k >= itemCount2)
						break;
					key2 = keySelector2(items2[k]);
					if (keyComparer.Compare(key1, key2) != 0)
						break;
				}
			}
			while (++i < itemCount1);
		}

		/// <summary>
		/// Mirror of the ascending join: it walks both sorted arrays from the end, so results come
		/// out in descending key order.
		/// </summary>
		static IEnumerable<TResult> SequenceMergeJoinDescending<T1, T2, TKey, TResult>(IEnumerable<T1> source1, Func<T1, TKey> keySelector1, IComparer<T1> itemComparer1, IEnumerable<T2> source2, Func<T2, TKey> keySelector2, IComparer<T2> itemComparer2, IComparer<TKey> keyComparer, Func<T1, T2, TResult> resultSelector)
		{
			T1[] items1;
			int itemCount1;
			source1.ToSortedArray(itemComparer1, out items1, out itemCount1);
			T2[] items2;
			int itemCount2;
			source2.ToSortedArray(itemComparer2, out items2, out itemCount2);

			if (itemCount1 == 0 || itemCount2 == 0)
				yield break;

			int i = itemCount1 - 1;
			int j = itemCount2 - 1;
			do
			{
				TKey key1 = keySelector1(items1[i]);
				TKey key2 = keySelector2(items2[j]);
				int result = keyComparer.Compare(key1, key2);

				// move back in the sequence with the greater key until the keys match
				while (result != 0)
				{
					// Here the greater key is the one that is skipped, moving back towards smaller
					// keys.
					if (result > 0)
					{
						if (--i < 0)
							yield break;
						key1 = keySelector1(items1[i]);
					}
					else
					{
						if (--j < 0)
							yield break;
						key2 = keySelector2(items2[j]);
					}
					result = keyComparer.Compare(key1, key2);
				}

				// join the current item with all matching items of the second sequence
				for (int k = j; ; )
				{
					yield return resultSelector(items1[i], items2[k]);
					if (--k < 0)
						break;
					key2 = keySelector2(items2[k]);
					if (keyComparer.Compare(key1, key2) != 0)
						break;
				}
			}
			while (--i >= 0);
		}

		/// <summary>
		/// Argument checks run here because RBGroupByIterator is an iterator; a null argument is
		/// reported at call time, not at the first enumeration.
		/// </summary>
		public static IEnumerable<TResult> RBGroupBy<TKey, TElement, TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector, Order order, IComparer<TKey> keyComparer, Func<TKey, IEnumerable<TElement>, TResult> resultSelector)
		{
			Argument.NotNull(source, "source");
			Argument.NotNull(keySelector, "keySelector");
			Argument.NotNull(elementSelector, "elementSelector");
			return RBGroupByIterator(source, keySelector, elementSelector, order, keyComparer, resultSelector);
		}

		static IEnumerable<TResult> RBGroupByIterator<TKey, TElement, TSource, TResult>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector, Func<TSource, TElement> elementSelector, Order order, IComparer<TKey> keyComparer, Func<TKey, IEnumerable<TElement>, TResult> resultSelector)
		{
			// Each distinct key gets one tree node whose value is the list of its elements in
			// source order. The tree uses the given comparer, so keys equal under it share a
			// group.
			var tree = new RBTree<TKey, List<TElement>>(keyComparer);
			foreach (var item in source)
			{
				var node = tree.FindOrCreateNode(keySelector(item)) as RBNode<TKey, List<TElement>>;
				if (node.Value == null)
					node.Value = new List<TElement>();
				node.Value.Add(elementSelector(item));
			}

			// Groups are produced in key order, ascending or descending as given by order.
			foreach (RBNode<TKey, List<TElement>> node in tree.Nodes(order))
				yield return resultSelector(node.Key, node.Value);
		}

		/// <summary>
		/// Left group-join: both sources are grouped into trees and walked in key order. Each item
		/// of source1 yields one result, together with every source2 item sharing its key, or an
		/// empty sequence when no source2 key matches.
		/// </summary>
		public static IEnumerable<TResult> RBGroupMergeJoin<T1, T2, TKey, TResult>(this IEnumerable<T1> source1, IEnumerable<T2> source2, Func<T1, TKey> keySelector1, Func<T2, TKey> keySelector2, IComparer<TKey> keyComparer, bool ascending, Func<T1, IEnumerable<T2>, TResult> resultSelector)
		{
			var tree1 = ToListTree(keyComparer, source1, keySelector1);
			var tree2 = ToListTree(keyComparer, source2, keySelector2);
			IEnumerable<T2> empty = Enumerable.Empty<T2>();

			foreach (RBTreeBase<TKey>.NodePair pair in tree1.LeftMergeJoinNodes(tree2, ascending))
			{
				var node1 = pair.Node1 as RBNode<TKey, List<T1>>;
				IEnumerable<T2> itemSource2;
				// A null second node means this key occurs only in source1.
				if (pair.Node2 == null)
					itemSource2 = empty;
				else
					itemSource2 = (pair.Node2 as RBNode<TKey, List<T2>>).Value;

				for (int i = 0; i < node1.Value.Count; i++)
					yield return resultSelector(node1.Value[i], itemSource2);
			}
		}

		/// <summary>
		/// Groups a source by key into a red-black tree, one list per distinct key, keeping items
		/// in source order within each list.
		/// </summary>
		static RBTree<TKey, List<T1>> ToListTree<TKey, T1>(IComparer<TKey> keyComparer, IEnumerable<T1> source, Func<T1, TKey> keySelector)
		{
			var tree = new RBTree<TKey, List<T1>>(keyComparer);
			foreach (var item in source)
			{
				var node = tree.FindOrCreateNode(keySelector(item)) as RBNode<TKey, List<T1>>;
				if (node.Value == null)
					node.Value = new List<T1>();
				node.Value.Add(item);
			}
			return tree;
		}
	}
}
