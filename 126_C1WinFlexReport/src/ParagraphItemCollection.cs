/*
 * Holds a ParagraphField's items and keeps each item's Owner in step with membership: adding sets
 * Owner to the field, and removing or clearing sets it to null. An item that already has an owner
 * is rejected, so one item cannot sit in two fields, or twice in one. Report is resolved through
 * the owner field and is null when there is no owner.
 */
using System;
namespace C1.Win.FlexReport
{
  public class ParagraphItemCollection : ReportObjectList<ParagraphItem>
  {
    private ParagraphField _owner;

    internal ParagraphItemCollection(ParagraphField owner)
    {
      this._owner = owner;
    }

    /// <summary>
    /// Owners are cleared before the list is emptied, so no removed item keeps a link to the field.
    /// </summary>
    internal override void ClearInt()
    {
      foreach (ParagraphItem paragraphItem in (ReportObjectList<ParagraphItem>) this)
        paragraphItem.Owner = (ParagraphField) null;
      this.Items.Clear();
    }

    internal override void AddInt(ParagraphItem item)
    {
      item.Owner = this._owner;
      this.Items.Add(item);
    }

    internal override void RemoveAtInt(int index)
    {
      this[index].Owner = (ParagraphField) null;
      this.Items.RemoveAt(index);
    }

    internal override void MoveInt(int index, int newIndex)
    {
      this.MoveItem(index, newIndex);
    }

    /// <summary>
    /// Throws if the item has any owner, including this field, so adding the same item a second
    /// time fails. Remove it from its current field first.
    /// </summary>
    internal override void InternalAdd(ParagraphItem item)
    {
      if (item.Owner != null)
        throw new Exception(Strings.ParagraphItemAlreadyHasParentParagraphField);
      base.InternalAdd(item);
    }

    public ParagraphText Add(string text)
    {
      ParagraphText paragraphText = new ParagraphText();
      paragraphText.Text.Value = (object) text;
      this.InternalAdd((ParagraphItem) paragraphText);
      return paragraphText;
    }

    public void Add(ParagraphItem item)
    {
      this.InternalAdd(item);
    }

    public void RemoveAt(int index)
    {
      this.InternalRemoveAt(index);
    }

    /// <summary>
    /// Removing an item that is not in the list does nothing.
    /// </summary>
    public void Remove(ParagraphItem item)
    {
      int index = this.IndexOf(item);
      if (index < 0)
        return;
      this.InternalRemoveAt(index);
    }

    public void Clear()
    {
      this.ClearInt();
    }

    public override C1FlexReport Report
    {
      get
      {
        return this._owner == null ? (C1FlexReport) null : this._owner.ParentReport;
      }
    }
  }
}
