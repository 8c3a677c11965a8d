using System;
using BELVIVAN.Document;

namespace BELVIVAN.Report
{
  /// <summary>
  /// Represents a collection of group objects of a report.
  /// </summary>
  public class GroupCollection : ReportObjectList<Group>
  {
    /// <summary>
    /// Sections 0 to 4 are fixed. Group i has its header at 5 + 2i and its footer just after it, so
    /// group 1 uses sections 7 and 8.
    /// </summary>
    private const int FirstGroupSection = 5;
    private const int SectionsPerGroup = 2;
    private const int LastFixedSection = 4;

    private FlexReport _owner;

    internal GroupCollection(FlexReport owner)
    {
      _owner = owner;
    }

    internal override void AddInt(Group item)
    {
      item.ParentReport = _owner;
      Items.Add(item);
    }

    internal override void RemoveAtInt(int index)
    {
      Items[index].ParentReport = null;
      Items.RemoveAt(index);
    }

    internal override void ClearInt()
    {
      foreach (Group item in Items)
      {
        item.ParentReport = null;
      }
      Items.Clear();
      // ReSharper disable once PossibleNullReferenceException
      _owner.Sections.Normalize(Count);
    }

    internal override void MoveInt(int index, int newIndex)
    {
      // update field types
      int iH = FirstGroupSection + SectionsPerGroup * index;
      int iF = iH + 1;
      int newH = FirstGroupSection + SectionsPerGroup * newIndex;
      int newF = newH + 1;
      var report = Report;
      for (int i = 0; i < report.FieldList.Count; i++)
      {
        // ReSharper disable once PossibleNullReferenceException
        FieldBase field = report.FieldList[i];
        int type = (int)field.Section;
        // Fields in fixed sections never change when groups are reordered.
        if (type < FirstGroupSection) continue;
        if (type == iH)
        {
          field._section = (SectionTypeEnum)newH;
        }
        else if (type == iF)
        {
          field._section = (SectionTypeEnum)newF;
        }
        else if (type > iF && type <= newF)
        {
          // Moving a group later shifts the groups in between down one slot. For example, moving
          // index 0 to 2 sends fields in sections 7 to 10 back by 2.
          field._section = (SectionTypeEnum)((int)field._section - SectionsPerGroup);
        }
        else if (type < iH && type >= newH)
        {
          // Moving a group earlier shifts the groups in between up one slot, so their fields go
          // forward by 2.
          field._section = (SectionTypeEnum)((int)field._section + SectionsPerGroup);
        }
      }
      // update sections: moved (not swapped) as the fields above, the header first when moving
      // earlier and the footer first when moving later, so the other index is still valid
      if (newIndex < index)
      {
        report.Sections.MoveItem(iH, newH);
        report.Sections.MoveItem(iF, newF);
      }
      else
      {
        report.Sections.MoveItem(iF, newF);
        report.Sections.MoveItem(iH, newH);
      }
      // The section list was reordered, so each group section's Type is reset to match its new
      // position.
      for (int i = FirstGroupSection; i < report.Sections.Count; i++)
      {
        // ReSharper disable once PossibleNullReferenceException
        report.Sections[i].Type = (SectionTypeEnum)i;
      }
      // The group list is reordered last, after fields and sections, so all three end up in the
      // same order.
      MoveItem(index, newIndex);
    }

    internal override void InternalAdd(Group item)
    {
      // A group can belong to only one report at a time.
      if (item.ParentReport != null)
      {
        throw new Exception(BELVIVAN.Document.Strings.ItemAlreadyHasOwner);
      }
      AddInt(item);
      _owner.Sections.Normalize(Count);
    }

    internal override void InternalRemoveAt(int index)
    {
      var iH = (SectionTypeEnum)(FirstGroupSection + SectionsPerGroup * index);
      var iF = (SectionTypeEnum)((int)iH + 1);

      // remove field items
      for (int i = _owner.FieldList.Count - 1; i >= 0; i--)
      {
        FieldBase item = _owner.FieldList[i];
        // Fields in later groups are renumbered down one slot. Fields in the removed group's
        // header or footer are dropped.
        if (item.Section > iF)
        {
          item.Section = (SectionTypeEnum)((int)item.Section - SectionsPerGroup);
          continue;
        }
        if (item.Section == iF || item.Section == iH)
        {
          _owner.FieldList[i].ParentReport = null;
          _owner.FieldList.RemoveAt(i);
        }
      }

      // update sections
      for (int i = ((int)iF + 1); i < _owner.Sections.Count; i++)
      {
        _owner.Sections[i].Type = (SectionTypeEnum)((int)_owner.Sections[i].Type - SectionsPerGroup);
      }
      // The footer is removed before the header, so the header's index is still valid.
      _owner.Sections.RemoveAtInt((int)iF);
      _owner.Sections.RemoveAtInt((int)iH);

      // remove
      RemoveAtInt(index);
      _owner.Sections.Normalize(Count);
    }

    internal override void InternalClear()
    {
      // remove field items
      for (int i = _owner.FieldList.Count - 1; i >= 0; i--)
      {
        if ((int)_owner.FieldList[i].Section <= LastFixedSection) continue;
        _owner.FieldList[i].ParentReport = null;
        _owner.FieldList.RemoveAt(i);
      }

      // Sections are removed from the end, down to the last fixed one, so the remaining indices
      // stay valid.
      for (int i = _owner.Sections.Items.Count - 1; i > LastFixedSection; i--)
      {
        _owner.Sections.RemoveAtInt(i);
      }

      // remove
      ClearInt();
      _owner.Sections.Normalize(Count);
    }

    internal GroupDefList GetGroupDefList()
    {
      GroupDefList list = new GroupDefList();
      for (int i = 0; i < Count; i++)
      {
        Group group = this[i];
        list.Add(new GroupDef()
        {
          Source = group,
          GroupName = group.Name,
          Expression = group.GroupBy,
          Sorting = group.Sort,
          SortExpression = group.SortExpression
        });
      }
      return list;
    }

    /// <summary>
    /// Adds new group to the collection.
    /// </summary>
    /// <param name="name">Group name.</param>
    /// <param name="groupBy">Group expression.</param>
    /// <param name="sort">Sorting direction.</param>
    public Group Add(string name, string groupBy, SortEnum sort)
    {
      var group = new Group
      {
        Name = name,
        GroupBy = groupBy,
        Sort = sort
      };
      InternalAdd(group);
      return group;
    }

    /// <summary>
    /// Removes the element at the specified index of the collection.
    /// </summary>
    /// <param name="index">Index of the element to remove.</param>
    public void RemoveAt(int index)
    {
      InternalRemoveAt(index);
    }

    /// <summary>
    /// Removes all elements from the collection.
    /// </summary>
    public void Clear()
    {
      InternalClear();
    }

    /// <summary>
    /// Gets the owner report of this collection. 
    /// </summary>
    public override FlexReport Report
    {
      get
      {
        return _owner;
      }
    }
  }
}
