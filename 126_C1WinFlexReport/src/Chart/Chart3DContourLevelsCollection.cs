using C1.Win.FlexReport.Base;
using System;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Same one-owner rule as the bar colour collection: a level may sit in only one collection,
  /// tracked through Parent.
  /// </summary>
  internal class Chart3DContourLevelsCollection : ChartObjectCollection<Chart3DContourLevel>
  {
    /// <summary>
    /// Deserialization.
    /// </summary>
    /// <param name="obj"></param>
    internal override void SerializeAdd(object obj)
    {
      // Loading path; the cast throws for any item that is not a Chart3DContourLevel.
      Chart3DContourLevel l = (Chart3DContourLevel)obj;
      this.InternalAdd(l);
    }

    internal override void OnInsertComplete(int index, Chart3DContourLevel level)
    {
      // A level that already has a Parent is rejected, so one instance is never shared between
      // collections.
      if (level.Parent != null)
        throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Chart3DContourLevel"));

      base.OnInsertComplete(index, level);

      // Ownership is recorded only after the base insert completes.
      level.Parent = this;
    }

    internal override void OnRemove(int index, Chart3DContourLevel level)
    {
      base.OnRemove(index, level);

      // Clearing Parent lets the removed level be added to another collection later.
      level.Parent = null;
    }

    internal override void OnClear()
    {
      base.OnClear();

      // Parents are released after the base clear; only items still enumerated here are detached.
      foreach (Chart3DContourLevel curLevel in this)
      {
        curLevel.Parent = null;
      }
    }

    #region ** public interface

    /// <summary>
    /// Adds a level to the collection.
    /// </summary>
    public void Add(Chart3DContourLevel level)
    {
      this.InternalAdd(level);
    }

    /// <summary>
    /// Adds a new level to the collection.
    /// </summary>
    public Chart3DContourLevel AddNewLevel()
    {
      Chart3DContourLevel level = new Chart3DContourLevel();
      this.Add(level);
      return level;
    }

    /// <summary>
    /// Removes a level from the collection by its index.
    /// </summary>
    /// <param name="index">The index of the item to remove.</param>
    public void RemoveAt(int index)
    {
      this.InternalRemoveAt(index);
    }

    /// <summary>
    /// Removes a level from the collection.
    /// </summary>
    /// <param name="level">The level to remove.</param>
    public void Remove(Chart3DContourLevel level)
    {
      // An unknown level is ignored; IndexOf returning -1 skips the removal.
      int pos = this.IndexOf(level);
      if (pos >= 0)
        this.RemoveAt(pos);
    }

    /// <summary>
    /// Removes all levels from the collection.
    /// </summary>
    public void Clear()
    {
      this.InternalClear();
    }
    #endregion
  }
}
