/*
 * Sorts arrays and lists in place with an insertion sort or an iterative quicksort, each driven by
 * a Comparison delegate. The IComparable overloads wrap CompareTo in that delegate. The List
 * overloads copy the list to an array, sort it, then clear and refill the same list instance. Both
 * core routines sort the inclusive range start..end.
 */
using System.Collections.Generic;

namespace C1.Win.C1ChartBase
{
    internal class AlternateSortMethods
	{
		public static void InsertionSort(System.IComparable[] arr)
		{
			_insertionSort(arr, 0, arr.Length - 1, 
				delegate(System.IComparable x, System.IComparable y)
			{return x.CompareTo(y);});
		}
		public static void InsertionSort<T>(T[] arr) where T : System.IComparable
		{
			_insertionSort(arr, 0, arr.Length - 1, 
				delegate(T x, T y)
			{return x.CompareTo(y);});
		}
		public static void InsertionSort<T>(List<T> list) where T : System.IComparable
		{
			T[] arr = list.ToArray();
			InsertionSort(arr);
			list.Clear();
			list.AddRange(arr);
		}
		public static void InsertionSort<T>(List<T> list, System.Comparison<T> compare)
		{
			T[] arr = list.ToArray();
			_insertionSort(arr, 0, arr.Length - 1, compare);
			list.Clear();
			list.AddRange(arr);
		}
		/// <summary>
		/// Shifts each element left past every earlier one that compares strictly greater, so equal
		/// elements keep their order. For [3,1,2], i=1 moves 1 to the front giving [1,3,2], and i=2
		/// moves 2 between them giving [1,2,3]. With zero or one element the loop does not run.
		/// </summary>
		private static void _insertionSort<T>(T[] data, int start, int end, System.Comparison<T> compare)
		{
			for(int i=start+1; i<=end; ++i)
			{
				if (compare(data[i-1], data[i])>0)
				{
					T k = data[i];
					int j = i-1;
					data[i] = data[j];
					// data[i] already holds the old data[i-1], so the scan starts one slot lower
					// and stops at start, never reading before the range.
					for(; j>start && compare(data[j-1], k)>0; --j)
					{
						data[j] = data[j-1];
					}
					data[j] = k;
				}
			}
		}
		public static void QuickSort(System.IComparable[] arr)
		{
			if(arr == null || arr.Length == 0) return;
			_quickSort(arr, 0, arr.Length - 1, 
				delegate(System.IComparable x, System.IComparable y)
				{return x.CompareTo(y);});
		}
		public static void QuickSort<T>(T[] arr) where T : System.IComparable
		{
			if(arr == null || arr.Length == 0) return;
			_quickSort(arr, 0, arr.Length - 1, 
				delegate(T x, T y)
				{return x.CompareTo(y);});
		}
		public static void QuickSort<T>(T[] arr, System.Comparison<T> compare)
		{
			if (arr == null || arr.Length == 0) return;
			_quickSort(arr, 0, arr.Length - 1, compare);
		}
		public static void QuickSort<T>(List<T> list) where T : System.IComparable
		{
			T[] arr = list.ToArray();
			QuickSort(arr);
			list.Clear();
			list.AddRange(arr);
		}
		public static void QuickSort<T>(List<T> list, System.Comparison<T> compare)
		{
			T[] arr = list.ToArray();
			QuickSort(arr, compare);
			list.Clear();
			list.AddRange(arr);
		}
		/// <summary>
		/// Swaps the middle element to first and uses it as pivot, moves lo up and hi down swapping
		/// out-of-place pairs, then puts the pivot at lo-1 and returns that index; items left of it
		/// compare no greater, items right of it no smaller. For [5,1,4,2,3] the pivot 4 ends at
		/// index 3 and the array becomes [2,1,3,4,5].
		/// </summary>
		private static int _partition<T>(T[] data, int first, int last, System.Comparison<T> compare)
		{
			int lo, hi;
			int mid;
			T midVal;
			T temp;

			lo = first + 1;
			hi = last;
			mid = (first + last) / 2;

			midVal = data[mid];
			data[mid] = data[first];
			data[first] = midVal;

			do
			{
				while(hi >= lo && compare(data[hi], midVal)>0) hi--;
				while(lo <= hi && compare(data[lo], midVal)<0) lo++;

				if (lo <= hi)
				{
					temp = data[lo];
					data[lo] = data[hi];
					data[hi] = temp;
					hi--;
					lo++;
				}
			}
			while(lo <= hi);

			hi = lo - 1;
			data[first] = data[hi];
			data[hi] = midVal;
			return hi;
		}
		/// <summary>
		/// Replaces recursion with an explicit stack of left/right pairs, popping right before
		/// left; each pass partitions one range and pushes its non-empty sides. An empty range (end
		/// before start) is skipped entirely.
		/// </summary>
		private static void _quickSort<T>(T[] data, int start, int end, System.Comparison<T> compare)
		{
			int sp; // stack pointer
			int[] stk =  new int[100];
			int p;  // pivot index

			int left, right;

            if (end - start >= 0)
			{
				sp = -1;
				stk[++sp] = start;
				stk[++sp] = end;

				while(sp >= 0)
				{
					right = stk[sp--];
					left = stk[sp--];
					p = _partition(data, left, right, compare);

					int sizeLeft = p - left;
					int sizeRight = right - p;
					// The smaller side is pushed last, so it is popped and partitioned next while
					// the larger one waits on the stack.
					if (sizeRight < sizeLeft)
					{
						// sort small first
						if (sizeLeft > 0)
						{
							stk[++sp] = left;
							stk[++sp] = p - 1;
						}
						if (sizeRight > 0)
						{
							stk[++sp] = p + 1;
							stk[++sp] = right;
						}
					}
					else
					{
						// sort small first
						if (sizeRight > 0)
						{
							stk[++sp] = p + 1;
							stk[++sp] = right;

						}
						if (sizeLeft > 0)
						{
							stk[++sp] = left;
							stk[++sp] = p - 1;
						}
					}
				}
			}
		}
	}
}
