using System;
using System.Collections.Generic;

namespace C1.LiveLinq
{
  /// <summary>
  /// Represents flexible buffer designed to keep collection of items.
  /// </summary>
  /// <typeparam name="T">Type of item.</typeparam>
  internal struct Buffer<T>
  {
    // total number of elements in array
    public readonly int Count;
    // the array containing elements
    public readonly T[] Items;

    /// <summary>
    /// Creates buffer.
    /// </summary>
    /// <param name="source">Items in <see cref="IEnumerable{T}"/>.</param>
    internal Buffer(IEnumerable<T> source)
    {
      // Items stays null for an empty source, so callers must check Count before touching Items.
      T[] items = null;
      int count = 0;

      var col = source as ICollection<T>;
      if (col != null)
      {
        count = col.Count;

        // An empty collection leaves items null instead of allocating a zero-length array.
        if (count > 0)
        {
          items = new T[count];
          col.CopyTo(items, 0);
        }
      }
      else
      {
        foreach (T item in source)
        {
          if (items == null)
          {
            // The first item allocates 4 slots; after that capacity doubles, so 9 items go through
            // sizes 4, 8 and 16.
            items = new T[4];
          }
          else if (items.Length == count)
          {
            //use x2 size for the new one
            var newItems = new T[count * 2];
            Array.Copy(items, 0, newItems, 0, count);
            items = newItems;
          }
          items[count] = item;
          count++;
        }
      }

      Items = items;
      Count = count;
    }

    /// <summary>
    /// Creates buffer.
    /// </summary>
    /// <param name="items">Items.</param>
    /// <param name="count">Count of items.</param>
    public Buffer(T[] items, int count)
    {
      Items = items;
      Count = count;
    }

    /// <summary>
    /// Copy current items to array.
    /// </summary>
    /// <returns>New array</returns>
    public T[] ToArray()
    {
      if (Count == 0)
        return new T[0];

      // When the array is exactly full it is returned as is, so the caller shares storage with
      // this buffer.
      if (Items.Length == Count)
        return Items;

      var result = new T[Count];
      Array.Copy(Items, 0, result, 0, Count);

      return result;
    }

    /// <summary>
    /// Sort items.
    /// </summary>
    /// <param name="comparer">Comparer</param>
    public void Sort(IComparer<T> comparer)
    {
      if (Items == null)
        return;

      // Only the first Count slots are sorted; spare capacity past Count is left alone.
      Array.Sort(Items, 0, Count, comparer);
    }
  }
}
