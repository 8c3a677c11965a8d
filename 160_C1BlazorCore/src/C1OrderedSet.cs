using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.Core
{
  /// <summary>
  /// Represents an ordered set of non-repeated ints.
  /// </summary>
  public class C1OrderedSet : IOrderedSet<int>
  {
    /// <summary>
    /// The ranges are kept sorted and non-overlapping by Coalesce and JoinRanges. Indexing, Count
    /// and enumeration all assume this.
    /// </summary>
    private List<Range<int>> ranges;

    /// <summary>
    /// Initializes a new instance of the <see cref="C1OrderedSet"/> class.
    /// </summary>
    public C1OrderedSet()
    {
      ranges = new List<Range<int>>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="C1OrderedSet"/> class from another <see cref="C1OrderedSet"/>.
    /// </summary>
    /// <param name="set">Set used to populate the current instance.</param>
    public C1OrderedSet(C1OrderedSet set) : this()
    {
      foreach (Range<int> r in set.ranges)
      {
        // Copies each range, so the two sets do not share Range instances.
        ranges.Add(new Range<int>(r.LowerBound, r.UpperBound));
      }
    }

    /// <summary>
    ///  Initializes a new instance of the <see cref="C1OrderedSet"/> class from forward range.
    /// </summary>
    /// <param name="lowerBound">Lower bound of the range.</param>
    /// <param name="upperBound">Upper bound of the range.</param>
    public C1OrderedSet(int lowerBound, int upperBound) : this()
    {
      ranges.Add(new Range<int>(lowerBound, upperBound));
    }

    /// <summary>
    /// Gets an int at a given index in the <see cref="C1OrderedSet"/>.
    /// </summary>
    /// <param name="index">Index of the int in the <see cref="C1OrderedSet"/>.</param>
    /// <returns>Int contained in <see cref="C1OrderedSet"/> at the given index.</returns>
    public int this[int index] 
    {
      // The lookup is linear in the number of ranges. Example: with ranges [2,4] and [8,9], index
      // 3 gives 8. An index past the end gives -1.
      get
      {
        int iterated = 0;
        foreach (Range<int> range in ranges)
        {
          int length = range.Length;
          if (iterated + length > index)
          {
            return index - iterated + range.LowerBound;
          }
          iterated += length;
        }
        return -1;
      }
    }

    #region ICollection
    /// <summary>
    /// Adds an int to the <see cref="C1OrderedSet"/>.
    /// </summary>
    /// <param name="item">Ints to be added to the <see cref="C1OrderedSet"/>.</param>
    public void Add(int item)
    {
      Add(new Range<int>(item, item));
    }

    internal void Add(Range<int> range)
    {
      ranges.Add(range);

      // Coalesce sorts and merges overlaps first. JoinRanges then merges ranges that touch, such
      // as [1,2] and [3,5].
      Coalesce();
      JoinRanges();
    }

    /// <summary>
    /// Adds all the numbers in a <see cref="C1OrderedSet"/> object
    /// to the current instance.
    /// </summary>
    /// <param name="set"><see cref="C1OrderedSet"/> used to populate the current instance.</param>
    public void Add(C1OrderedSet set)
    {
      foreach (Range<int> item in set.ranges)
      {
        Add(item);
      }
    }

    /// <summary>
    /// Adds a forward range of ints delimited between from and to to the <see cref="C1OrderedSet"/>
    /// (including the from and to numbers).
    /// </summary>
    /// <param name="from">Lower bound of the range.</param>
    /// <param name="to">Upper bound of the range.</param>
    public void AddRange(int from, int to)
    {
      // Bounds are swapped if given in reverse. The new range is not coalesced first, but
      // JoinRanges calls Coalesce at its end.
      ranges.Add(from < to ? new Range<int>(from, to) : new Range<int>(to, from));
      JoinRanges();
    }

    /// <summary>
    /// Removes all the ints from the <see cref="C1OrderedSet"/>.
    /// </summary>
    public void Clear()
    {
      ranges.Clear();
    }

    /// <summary>
    /// Determines whether the <see cref="C1OrderedSet"/> contains a specific int.
    /// </summary>
    /// <param name="item">Int to be located in the <see cref="C1OrderedSet"/>.</param>
    /// <returns>true if the int is found in the <see cref="C1OrderedSet"/>; otherwise, false.</returns>
    public bool Contains(int item)
    {
      foreach (Range<int> r in ranges)
      {
        if ((item.CompareTo(r.LowerBound) >= 0) && (item.CompareTo(r.UpperBound) <= 0))
        {
          return true;
        }
      }
      return false;
    }

    /// <summary>
    /// Copies the ints of the <see cref="C1OrderedSet"/> to an Array,
    /// starting at a particular Array index.
    /// </summary>
    /// <param name="array">Array to which the ints contained in <see cref="C1OrderedSet"/> 
    /// should be copied.</param>
    /// <param name="arrayIndex">Index on the array where the copy operation should start.</param>
    public void CopyTo(int[] array, int arrayIndex)
    {
      int j = arrayIndex;
      // Enumerating uses the indexer for each element, so the copy costs ranges times elements.
      // Values that do not fit in the array are dropped without an error.
      foreach (int i in this)
      {
        if (j < array.Length)
        {
          array[j++] = i;
        }
      }
    }

    /// <summary>
    /// Gets the number of ints contained in the <see cref="C1OrderedSet"/>.
    /// </summary>
    /// <remarks>Number of ints contained in the <see cref="C1OrderedSet"/>.</remarks>
    public int Count
    {
      get
      {
        int n = 0;
        foreach (Range<int> range in ranges)
        {
          // Both bounds are inclusive, so [3,5] counts 3.
          n += range.UpperBound - range.LowerBound + 1;
        }

        return n;
      }
    }

    /// <summary>
    /// Gets if the <see cref="C1OrderedSet"/> is read-only.
    /// </summary>
    /// <remarks>true if the <see cref="C1OrderedSet"/> is read-only; otherwise, false.</remarks>
    public bool IsReadOnly
    {
      get
      {
        return false;
      }
    }

    /// <summary>
    /// Removes a specific int from the <see cref="C1OrderedSet"/>.
    /// </summary>
    /// <param name="item">The ints to remove from the <see cref="C1OrderedSet"/>.</param>
    /// <returns>true if the int is successfully removed from the <see cref="C1OrderedSet"/>;
    /// otherwise, false. This method also returns false if the item is not found in the
    /// original C1OrderedSet.</returns>
    public bool Remove(int item)
    {
      return Remove(new Range<int>(item, item));
    }

    /// <summary>
    /// Removes a range of ints from the <see cref="C1OrderedSet"/>.
    /// forwards, delimited by from and to (including from and to), from the <see cref="C1OrderedSet"/>.
    /// </summary>
    /// <param name="from">Lower bound of the range.</param>
    /// <param name="to">Upper bound of the range.</param>
    /// <returns>true if all ints were successfully removed from the <see cref="C1OrderedSet"/>;
    /// otherwise, false. This method also returns false if the item is not found in the
    /// original C1OrderedSet.</returns>
    public bool RemoveRange(int from, int to)
    {
      return Remove(new Range<int>(from, to));
    }

    /// <summary>
    /// Removes a specific int from the <see cref="C1OrderedSet"/>.
    /// </summary>
    /// <remarks>
    /// This internal method role is to allow the programmer to use a <see cref="Range{T}"/>
    /// to perform an update on the <see cref="C1OrderedSet"/>.
    /// </remarks>
    /// <param name="addedRange">The ints to remove from the <see cref="C1OrderedSet"/>.</param>
    /// <returns>true if the int is successfully removed from the <see cref="C1OrderedSet"/>;
    /// otherwise, false. This method also returns false if the item is not found in the
    /// original C1OrderedSet.</returns>
    internal bool Remove(Range<int> addedRange)
    {

      int i = 0;
      while (i < ranges.Count)
      {
        // Subtract may return zero, one or two pieces. The pieces are reinserted at i and i is
        // advanced past them, so every range is visited once.
        var bufferList = ranges[i].Substract(addedRange, (number) => { return ++number; }, (number) => { return --number; });
        Range<int>[] bufferArray = bufferList.ToArray();
        ranges.RemoveAt(i);
        foreach (Range<int> buffRange in bufferArray)
        {
          ranges.Insert(i++, buffRange);
        }
      }

      // This always returns true, even when nothing was removed.
      return true;
    }

    /// <summary>
    /// Removes a C1OrderedSet from the current set.
    /// </summary>
    /// <param name="removedItems">The C1OrderedSet to remove from the current set.</param>
    /// <returns>true if the ints from the provided C1OrderedSet were successfully removed
    /// from the current set.</returns>
    public bool Remove(C1OrderedSet removedItems)
    {

      // Ranges are removed one at a time. Each removal rescans the whole list.
      if (removedItems.ranges.Count > 0)
      {
        foreach (Range<int> range in removedItems.ranges)
        {
          this.Remove(range);
        }
      }

      return true;
    }

    #endregion

    /// <summary>
    /// Shifts all ints on the set after <see paramref="index"/> by 1.
    /// </summary>
    /// <param name="from">The lower bound for the range being shifted.</param>
    /// <param name="to">The upper bound for the range being shifted.</param>
    internal void Shift(int from, int to)
    {
      // Every range ending at or after from is pushed up by range.Length. A range straddling from
      // is split. Example: with [3,7], Shift(5,5) gives [3,4] and [6,8]. No join runs afterwards,
      // so adjacent pieces stay separate.
      Range<int> range = new Range<int>(from, to);

      // In order to shift the rows, we will take every range where the bottom is lower than
      // rowIndex and remove it.
      int i = 0;
      while (i < this.ranges.Count)
      {
        Range<int> selectedRange = this.ranges[i];
        // Reinserted pieces are stepped over by i, so they are not shifted a second time.
        if (selectedRange.UpperBound >= range.LowerBound)
        {
          this.ranges.RemoveAt(i);

          Range<int>[] bufferArray;

          // Then, we check to see if it overlaps with rowIndex, in which case we split it into two.
          if (selectedRange.LowerBound < range.LowerBound)
          {
            bufferArray = new Range<int>[] { new Range<int>(selectedRange.LowerBound, range.LowerBound - 1), new Range<int>(range.UpperBound + 1, range.UpperBound + 1 + (selectedRange.UpperBound - range.LowerBound)) };
          }
          else
          {
            // And if it is above rowIndex and thus has to be shifted, we'll add it back after shifting it,
            // by the same amount we're deleting.
            bufferArray = new Range<int>[] { new Range<int>(selectedRange.LowerBound + range.Length, selectedRange.UpperBound + range.Length) };
          }

          foreach (Range<int> buffRange in bufferArray)
          {
            this.ranges.Insert(i, buffRange);
            i++;
          }
        }
        else { i++; }
      }
    }

    /// <summary>
    /// Shrinks all ints on the set after <see paramref="index"/> by 1.
    /// </summary>
    /// <param name="from">The lower bound for the range being shifted.</param>
    /// <param name="to">The upper bound for the range being shifted.</param>
    internal void Shrink(int from, int to)
    {
      // This removes the indices from..to and pulls higher indices down by its length. Example:
      // with [3,9], Shrink(5,6) gives [3,7].
      Range<int> range = new Range<int>(from, to);

      // In order to shift the rows, we will take every range where the bottom is lower than
      // rowIndex and remove it.
      int i = 0;
      while (i < this.ranges.Count)
      {
        Range<int> selectedRange = this.ranges[i];
        if (selectedRange.UpperBound >= range.LowerBound)
        {
          this.ranges.RemoveAt(i);

          Range<int>[] bufferArray;

          // Then, we check to see if it overlaps with rowIndex, in which case we split it into two.
          if (selectedRange.LowerBound < range.LowerBound)
          {
            // A range that ends inside from..to is cut just below from, which drops the removed part.
            if (selectedRange.UpperBound <= range.UpperBound)
            {
              bufferArray = new Range<int>[] {new Range<int>(selectedRange.LowerBound, range.LowerBound - 1)};
            }
            else
            {
              bufferArray = new Range<int>[] {new Range<int>(selectedRange.LowerBound, selectedRange.UpperBound - range.Length)};
            }

          }
          else if (selectedRange.LowerBound <= range.UpperBound)
          {
            if (selectedRange.UpperBound <= range.UpperBound)
            {
              bufferArray = new Range<int>[] {};
            }
            else
            {
              // Chopped.
              bufferArray = new Range<int>[] { new Range<int>(range.LowerBound, range.LowerBound + (selectedRange.UpperBound - range.UpperBound - 1))};
            }
          }
          else
          {
            // And if it is above rowIndex and thus has to be shifted, we'll add it back after shifting it,
            // by the same amount we're deleting.
            bufferArray = new Range<int>[] { new Range<int>(selectedRange.LowerBound - range.Length, selectedRange.UpperBound - range.Length) };
          }

          foreach (Range<int> buffRange in bufferArray)
          {
            this.ranges.Insert(i, buffRange);
            i++;
          }
        }
        else { i++; }
      }

      // Shrinking can leave ranges touching, so they are merged again here.
      JoinRanges();
    }

    public IEnumerator<int> GetEnumerator()
    {
      return new OrderedSetEnumerator(this);
    }

    IEnumerator IEnumerable.GetEnumerator()
    {
      return GetEnumerator();
    }

    #region private_methods
    /// <summary>
    /// Join together contiguous ranges in the set.
    /// </summary>
    private void Coalesce()
    {

      Range<int> range = null;

      // Sorting by Range's ordering puts merge candidates next to each other. The loop runs over a
      // snapshot because the list is edited inside it.
      ranges.Sort();
      foreach (Range<int> thisRange in ranges.ToArray())
      {
        if (range == null)
        {
          range = thisRange;
        }
        else
        {
          if (range.IsContiguousWith(thisRange))
          {
            Range<int> combinedRange = range | thisRange;
            int index = ranges.IndexOf(range);
            ranges.Remove(range);
            ranges.Remove(thisRange);
            ranges.Insert(index, combinedRange);
            range = combinedRange;
          }
          else
          {
            range = thisRange;
          }
        }
      }
    }

    /// <summary>
    /// Intersperses ranges that are joinable. In this case, joinable means that if you
    /// join the has two numbers, they will create a sequence. For example, [3,5] --> [5,8]
    /// are joinable. So are [5,7] --> [10,15], [20,25] --> [15.18].
    /// </summary>
    /// <param name="range1">First range to be used on the joining order.</param>
    /// <param name="range2">First range to be used on the joining order.</param>
    /// <returns>The joiner range of [range1, range2] or [range2, range1] if the range1 is contiguous to 
    /// range2.</returns>
    private static Range<int> Join(Range<int> range1, Range<int> range2)
    {
      // This assumes the two ranges touch. Otherwise it returns range2's start to range1's end.
      if (range1.UpperBound + 1 == range2.LowerBound)
      {
        return new Range<int>(range1.LowerBound, range2.UpperBound);
      }
      else return new Range<int>(range2.LowerBound, range1.UpperBound);
    }

    /// <summary>
    /// Determines whether the specified ranges can be joined based on the result or their
    /// added limits. Checks if two sets of numbers will produce a sequence when interwining.
    /// </summary>
    /// <param name="range1">First range to be checked.</param>
    /// <param name="range2">Second range to be checked.</param>
    /// <returns>True of the ranges can be joined.</returns>
    private static bool IsJoinableWith(Range<int> range1, Range<int> range2)
    {
      return (range1.UpperBound + 1 == range2.LowerBound) || (range2.UpperBound + 1 == range1.LowerBound);
    }

    /// <summary>
    /// Loops the range checking for each range contiguity, then joining the ranges.
    /// </summary>
    private void JoinRanges()
    {
      for (int i = 0; i < this.ranges.Count; i++)
      {
        Range<int> currentRange = this.ranges[i];
        int j = i + 1;
        while (j < this.ranges.Count)
        {
          Range<int> nextRange = this.ranges[j];
          if (IsJoinableWith(currentRange, nextRange))
          {
            // Positions are looked up again because earlier removals may have moved the items. j
            // is not advanced after a join, so the merged range is tested against the next
            // neighbour.
            int currentRangeIndex = this.ranges.IndexOf(currentRange);
            int nextRangeIndex = this.ranges.IndexOf(nextRange);
            Range<int> range = Join(currentRange, nextRange);
            this.ranges.RemoveAt(nextRangeIndex);
            this.ranges.RemoveAt(currentRangeIndex);
            this.ranges.Insert(currentRangeIndex, range);
            currentRange = range;
          }
          else
          {
            j++;
          }
        }
      }

      // Coalesce the other numbers on the list.
      Coalesce();
    }

    #endregion

    /// <summary>
    /// Gets the ints that are contained in the <see cref="String"/>.
    /// </summary>
    /// <param name="text">Text containing the ints separated according to this convention:
    /// "n{,nRange}*" where nRange = n1-n2.</param>
    /// <returns> <see cref="C1OrderedSet"/> containing the parsed ints. Throws an Exception
    /// if the string could not be parsed.</returns>
    public static C1OrderedSet Parse(string text)
    {
      string message;
      C1OrderedSet orderedSet = new C1OrderedSet();

      // The set allocated just above is always replaced by the out argument.
      if (!C1OrderedSet.TryParse(text, out message, out orderedSet))
      {
        throw new Exception(message);
      }

      return orderedSet;
    }

    /// <summary>
    /// Returns, if possible, the <see cref="C1OrderedSet"/> representation of the given string.
    /// </summary>
    /// <param name="text">Text containing the ints separated according to this convention:
    /// "n{,nRange}*" where nRange = n1-n2.</param>
    /// <param name="orderedSet">When successful, contains the <see cref="C1OrderedSet"/> 
    /// representation of the given string.</param>
    /// <returns>A value which holds whether the String was successfully parsed into a 
    /// <see cref="C1OrderedSet"/>.</returns>
    public static bool TryParse(string text, out C1OrderedSet orderedSet)
    {
      string message;
      return TryParse(text, out message, out orderedSet);
    }

    /// <summary>
    /// Returns, if possible, the <see cref="C1OrderedSet"/> representation of the given string.
    /// </summary>
    /// <param name="text">Text containing the ints separated according to this convention:
    /// "n{,nRange}*" where nRange = n1-n2.</param>
    /// <param name="message">
    /// When case of failure, the message describing the problem with the data.
    /// </param>
    /// <param name="orderedSet">When successful, contains the <see cref="C1OrderedSet"/> 
    /// representation of the given String.</param>
    /// <returns>A value which holds whether the String was successfully parsed into a 
    /// <see cref="C1OrderedSet"/>.</returns>
    private static bool TryParse(string text, out string message, out C1OrderedSet orderedSet)
    {
      orderedSet = new C1OrderedSet();

      // Empty entries such as in "1,,2" are skipped. Example: "1,3-5" yields 1,3,4,5.
      foreach (string numberSet in text.Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
      {
        // a single entry
        if (!numberSet.Contains('-'))
        {
          int n = 0;
          if (!int.TryParse(numberSet, out n))
          {
            message = "Some entry in the range being evaluated is not a valid integer. [" + text + "]";
            return false;
          }
          // Negative single values are rejected. A leading minus inside a range splits into more
          // than two parts, so it is reported as malformed.
          if (n < 0)
          {
            message = "Some entry in the range being evaluated is negative. [" + text + "]";
            return false;
          }
          if (orderedSet.Contains(n))
          {
            message = "Some entry in the range being evaluated is duplicated. [" + text + "]";
            return false;
          }
          orderedSet.Add(n);
          continue;
        }

        var ranges = numberSet.Split(new char[] { '-' }).ToList();
        // a-b-c or malformed range numbers
        if (ranges.Count != 2)
        {
          message = "Some inclusive range in the range being evaluated is malformed. [" + text + "]";
          return false;
        }
        
        int range1, range2;
        bool firstParsed = int.TryParse(ranges[0], out range1);
        bool secondParsed = int.TryParse(ranges[1], out range2);
        if (!(firstParsed && secondParsed))
        {
          message = "Some inclusive range in the range being evaluated has some indexes that are not valid "
            + "integers. [" + text + "]";
          return false;
        }
        // Only the two endpoints are checked for duplicates. An earlier value strictly inside the
        // new range is merged in without an error.
        if (orderedSet.Contains(range1) || orderedSet.Contains(range2))
        {
          message = "Some inclusive range in the range being evaluated has some indexes that are duplicates. "
            + "[" + text + "]";
          return false;
        }
        orderedSet.AddRange(range1, range2);
      }

      message = null;
      return true;
    }

    #region implicit_casts
    /// <summary>
    /// Gets a text representation of the data contained in the <see cref="C1OrderedSet"/>.
    /// </summary>
    /// <returns>Textual representation of the data contained in <see cref="C1OrderedSet"/>.</returns>
    public override string ToString()
    {
      string text = "";
      int i = 0;
      foreach (int set in this)
      {
        if (i > 0)
        {
          text += ",";
        }
        // Too much data, just show the succession.
        if (i > 10)
        {
          text += "-";
          break;
        }
        text += set.ToString();
        i++;
      }

      return text;
    }

    /// <summary>
    /// Implicitly builds an C1OrderedSet from a string, handling exceptions internally.
    /// </summary>
    /// <param name="text">Text containing the ints separated according to this convention:
    /// "n{,nRange}*" where nRange = n1-n2.</param>
    /// <returns><see cref="C1OrderedSet"/> built from the given string.</returns>
    public static implicit operator C1OrderedSet(string text)
    {
      C1OrderedSet orderedSet;
      if (C1OrderedSet.TryParse(text, out orderedSet))
      {
        return orderedSet;
      }
      // Unparsable text gives an empty set instead of throwing.
      return new C1OrderedSet();
    }
    #endregion

  }

  internal class OrderedSetEnumerator : IEnumerator<int>
  {
    C1OrderedSet _set;
    int _current = -1;

    public OrderedSetEnumerator(C1OrderedSet set)
    {
      _set = set;
    }

    public int Current 
    { 
      get
      {
        // Before the first MoveNext, Current reports -1. Each step costs a walk through the ranges
        // via the indexer.
        if (_current >= 0)
        {
          return _set[_current];
        }
        return -1;
      }
    }

    public void Dispose() { }

    object IEnumerator.Current
    {
      get
      {
        return Current;
      }
    }

    public bool MoveNext()
    {
      // Count is read on every step, so changing the set during enumeration changes where
      // iteration stops.
      if (_current + 1 < _set.Count)
      {
        _current++;
        return true;
      }
      return false;
    }

    public void Reset() 
    { 
      _current = -1;
    }
  }
}
