using C1.Win.FlexReport.Base;
using System;

namespace C1.Win.FlexReport.Chart
{
  /// <summary>
  /// Keeps a one-owner rule: a colour belongs to at most one collection at a time, tracked through
  /// its Parent.
  /// </summary>
  public class Chart3DBarColorsCollection : ChartObjectCollection<Chart3DBarColor>
  {
    /// <summary>
    /// Deserialization.
    /// </summary>
    /// <param name="obj"></param>
    internal override void SerializeAdd(object obj)
    {
      // Called while loading a report; the cast throws if the item is not a Chart3DBarColor.
      Chart3DBarColor c = (Chart3DBarColor)obj;
      this.InternalAdd(c);
    }

    internal override void OnInsertComplete(int index, Chart3DBarColor color)
    {
      // Adding a colour that already belongs to a collection, including this one, throws rather
      // than sharing the instance.
      if (color.Parent != null)
        throw new ArgumentException(string.Format(Strings.ChartFieldExceptionItemNotBelong, "Chart3DBarColor"));

      base.OnInsertComplete(index, color);

      // Parent is set only after the base insert succeeds, so a failed insert leaves the item
      // unowned.
      color.Parent = this;
    }

    internal override void OnRemove(int index, Chart3DBarColor color)
    {
      base.OnRemove(index, color);

      color.Parent = null;
    }

    internal override void OnClear()
    {
      base.OnClear();

      // Parents are released after the base clear, so this loop only reaches items still
      // enumerable at that point.
      foreach (Chart3DBarColor curColor in this)
      {
        curColor.Parent = null;
      }
    }

    #region ** public interface

    /// <summary>
    /// Adds a color to the collection.
    /// </summary>
    public void Add(Chart3DBarColor color)
    {
      this.InternalAdd(color);
    }

    /// <summary>
    /// Adds a new color to the collection.
    /// </summary>
    public Chart3DBarColor AddNewColor()
    {
      Chart3DBarColor field = new Chart3DBarColor();
      this.Add(field);
      return field;
    }

    /// <summary>
    /// Removes a color from the collection by its index.
    /// </summary>
    /// <param name="index">The index of the item to remove.</param>
    public void RemoveAt(int index)
    {
      this.InternalRemoveAt(index);
    }

    /// <summary>
    /// Removes a color from the collection.
    /// </summary>
    /// <param name="color">The color to remove.</param>
    public void Remove(Chart3DBarColor color)
    {
      // Removing an item that is not in the collection does nothing instead of throwing.
      int pos = this.IndexOf(color);
      if (pos >= 0)
        this.RemoveAt(pos);
    }

    /// <summary>
    /// Removes all colors from the collection.
    /// </summary>
    public void Clear()
    {
      this.InternalClear();
    }
    #endregion
  }
}
