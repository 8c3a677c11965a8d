/*
 * Keeps a List<T> as a sorted sequence without duplicates. InsertSorted places one item at its
 * ordered position, SetUniqueSequence replaces the contents from an array by sorting,
 * deduplicating and reporting whether anything changed, and Contains depends on the list already
 * being sorted for its binary search.
 */
using System;
using System.Collections.Generic;

namespace C1.CalendarView.Extensions
{
    internal static class DateTimeListExtension
    {
        /// <summary>
        /// Assumes dst is sorted ascending from fromIdx on; returns the insertion index, or -1 when
        /// src is null or an equal item is already present.
        /// </summary>
        internal static int InsertSorted<T>(this List<T> dst, T src, int fromIdx = 0) where T : IComparable<T>
        {
            if (src == null)
            {
                return -1;
            }

            for (int i = fromIdx; i < dst.Count; i++)
            {
                int result = dst[i].CompareTo(src);
                if (result >= 0)
                {
                    if (result == 0)
                    {
                        return -1;
                    }
                    dst.Insert(i, src);
                    return i;
                }
            }
            dst.Add(src);
            return dst.Count - 1;
        }

        internal static bool SetUniqueSequence<T>(this List<T> dst, T[] src, int maxLen = 0) where T : IEquatable<T>
        {
            bool changed = false;

            if (src == null || src.Length == 0)
            {
                // Clearing counts as a change only when there was something to remove.
                changed = dst.Count > 0;
                dst.Clear();
            }
            else
            {
                // Copying into a new list leaves the caller's array in its order, since the next
                // step sorts its input.
                List<T> list = new List<T>(src);
                changed = dst.UniqueCopyWithCompare(list, maxLen);
            }
            return changed;
        }

        internal static void UniqueCopy<T>(this List<T> dst, List<T> src, int maxLen = 0) where T : IEquatable<T>
        {
            src.Sort();
            dst.Clear();
            dst.Add(src[0]);
            for (int i = 1; i < src.Count; i++)
            {
                // With the default maxLen of 0 this never fires, because dst already holds one
                // item here, so the copy is unbounded.
                if (dst.Count == maxLen)
                {
                    break;
                }

                T curr = src[i];
                if (!dst[dst.Count - 1].Equals(curr))
                {
                    dst.Add(curr);
                }
            }
        }

        internal static bool UniqueCopyWithCompare<T>(this List<T> dst, List<T> src, int maxLen = 0) where T : IEquatable<T>
        {
            bool changed = false;

            // A length difference is reported as a change and takes the full rebuild path.
            if (dst.Count != src.Count)
            {
                changed = true;

                UniqueCopy(dst, src, maxLen);
            }
            else
            {
                int newIndexCount = 0;
                src.Sort();
                //first check existing indices with ini collection
                for (int i = 0; i < dst.Count; i++)
                {
                    var newIndex = src[i];

                    // Sorted duplicates are adjacent, so an item equal to the last kept one is
                    // skipped; e.g. src [1,1,2] over dst [1,2,3] keeps 1, skips the second 1,
                    // keeps 2, then trims dst to [1,2].
                    if (newIndexCount != 0 && dst[newIndexCount - 1].Equals(newIndex))// unique
                    {
                        continue;
                    }

                    if (!dst[newIndexCount].Equals(newIndex))
                    {
                        dst[newIndexCount] = newIndex;
                        changed = true;
                    }
                    newIndexCount++;
                }

                if (newIndexCount < src.Count)
                {
                    changed = true;
                    //src collection contains duplicates, drop the remaining tail
                    dst.RemoveRange(newIndexCount, src.Count - newIndexCount);
                }
            }
            return changed;
        }

        internal static bool Contains<T>(this List<T> dst, T item)
        {
            // BinarySearch answers correctly only when the list is sorted by the default comparer,
            // as the helpers above leave it.
            return dst.BinarySearch(item) >= 0;
        }
    }
}
