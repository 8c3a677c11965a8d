/*
 * Keeps a grid's grouping in step with a group panel. It edits the grid's GroupDescriptions by
 * copying the list, changing the copy and assigning it back. The grid then raises
 * AfterGroupUpdate. The handler compares the new list with a snapshot of the previous one, raises
 * GroupUpdated when they differ, and expands or collapses the outline. The panel's Text and
 * ShowClearButton settings are reported through PropertyChanged. Level commands walk the grid's
 * rows and flip the Collapsed flag on node rows.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using C1.Win.C1FlexGrid.Util;

namespace C1.Win.C1FlexGrid
{
  internal class GroupPanelModel : INotifyPropertyChanged, IDisposable
  {
    #region Fields

    /// <summary>
    /// Read only in FlexGrid_AfterGroupUpdate, so a change takes effect at the next group update
    /// and raises no event.
    /// </summary>
    private bool _autoExpandAllGroups = true;
    private C1FlexGrid _flexGrid;
    private bool _hideGroupedColumns;
    /// <summary>
    /// A negative value means unlimited: CanAddNewGroup allows any count, and UpdateMaxGroups trims
    /// nothing.
    /// </summary>
    private int _maxGroups = -1;
    /// <summary>
    /// Snapshot of the grouping seen at the last AfterGroupUpdate; it is null until the first one,
    /// so the first update always raises GroupUpdated.
    /// </summary>
    private IList<GroupDescription> _previousGroupDescriptions;
    private bool _showClearButton = true;
    private string _text = "Drag a column here to group by that column.";

    #endregion Fields

    #region Constructors

    public GroupPanelModel()
    {
    }

    #endregion Constructors

    #region Public properties

    public bool AutoExpandAllGroups
    {
      get { return _autoExpandAllGroups; }
      set
      {
        if (_autoExpandAllGroups != value)
        {
          _autoExpandAllGroups = value;
        }
      }
    }

    public C1FlexGrid FlexGrid
    {
      get { return _flexGrid; }
      // Goes through SetFlexGrid so the AfterGroupUpdate handler moves from the old grid to the
      // new one.
      set { SetFlexGrid(value); }
    }

    public bool HideGroupedColumns
    {
      get { return _hideGroupedColumns; }
      set
      {
        if (_hideGroupedColumns != value)
        {
          _hideGroupedColumns = value;
          // Forwarded only when a grid is attached at the moment the value changes.
          if (_flexGrid != null)
            _flexGrid.HideGroupedColumns = _hideGroupedColumns;
        }
      }
    }

    public int MaxGroups
    {
      get { return _maxGroups; }
      set
      {
        if (_maxGroups != value)
        {
          _maxGroups = value;
          // Lowering the limit below the current count trims the grid's grouping right away.
          UpdateMaxGroups();
        }
      }
    }

    public bool ShowClearButton
    {
      get { return _showClearButton; }
      set
      {
        if (_showClearButton != value)
        {
          _showClearButton = value;
          OnPropertyChanged("ShowClearButton");
        }
      }
    }

    public string Text
    {
      get { return _text; }
      set
      {
        if (_text != value)
        {
          _text = value;
          OnPropertyChanged("Text");
        }
      }
    }

    #endregion Public properties

    #region Public methods

    public void Dispose()
    {
      // Only detaches the event handler; the grid reference itself is kept.
      DetachFlexGridEventHandlers(_flexGrid);
    }

    public void RemoveGroupAt(int index)
    {
      if (_flexGrid != null)
      {
        IList<GroupDescription> list = null;
        if (_flexGrid.GroupDescriptions != null)
        {
          list = new List<GroupDescription>(_flexGrid.GroupDescriptions);
          // An index at or past the end leaves the list unchanged, but it is still reassigned to
          // the grid.
          if (list.Count > index)
            list.RemoveAt(index);
          // An emptied list is passed to the grid as null rather than as an empty list.
          if (list.Count == 0)
            list = null;
        }

        _flexGrid.GroupDescriptions = list;
      }
    }

    public event GroupUpdatedEventHandler GroupUpdated;

    #endregion Public methods

    #region Internal methods

    internal void AddGroup(string groupName, int newGroupPosition, IList<GroupDescription> previousGroupDescriptions)
    {
      if (!string.IsNullOrEmpty(groupName))
      {
        IList<GroupDescription> list = GetFlexGridGroupDescriptionsList();
        // Undo+redo adds groups when dragging Group lazyly
        if (previousGroupDescriptions.Count == list.Count - 1)
          list.RemoveAt(list.Count - 1);
        if (CanAddNewGroup(list))
        {
          int num = FindIndexOfGroupDescription(groupName);
          // A description that exists only for sorting (Group false) is replaced by a grouping
          // entry at the requested position.
          if (0 <= num && num < list.Count && !list[num].Group)
          {
            list.RemoveAt(num);
            num = -1;
          }

          // A name that is already grouped leaves the grid untouched.
          if (num < 0)
          {
            list.Insert(newGroupPosition, new GroupDescription(groupName, ListSortDirection.Ascending, true));
            _flexGrid.GroupDescriptions = list;
          }
        }
      }
    }

    /// <summary>
    /// Counts only entries with Group set, so sort-only descriptions don't use up the MaxGroups
    /// quota; for example, with a limit of 2 and entries [grouped, sort-only, grouped], the result
    /// is false.
    /// </summary>
    internal bool CanAddNewGroup(IList<GroupDescription> groupDescriptions)
    {
      var groups = 0;
      foreach (GroupDescription item in groupDescriptions)
      {
        if (item.Group)
          groups++;
      }
      return (_maxGroups < 0) || (groups < _maxGroups);
    }

    internal void CollapseLevel(int level)
    {
      RowCollection rows = FlexGrid?.Rows;
      if (rows == null)
        return;
      FlexGrid.BeginUpdate();
      for (int i = rows.Fixed; i < rows.Count; i++)
      {
        Row row = rows[i];
        if (row != null && row.IsNode)
        {
          var currentRowLevel = row.Node.Level;
          // Only nodes exactly at the given level are collapsed; deeper and shallower levels keep
          // their state.
          if (currentRowLevel >= 0 && currentRowLevel <= level && currentRowLevel == level)
          {
            row.Node.Collapsed = true;
          }
        }
      }
      FlexGrid.EndUpdate();
    }

    internal void ExpandLevel(int level)
    {
      RowCollection rows = FlexGrid?.Rows;
      if (rows == null)
        return;
      // BeginUpdate and EndUpdate bracket the loop so the grid redraws once, not once per row.
      FlexGrid.BeginUpdate();
      for (int i = rows.Fixed; i < rows.Count; i++)
      {
        Row row = rows[i];
        if (row != null && row.IsNode)
        {
          var currentRowLevel = row.Node.Level;
          // Unlike CollapseLevel, every node from level 0 up to the given level is expanded; for
          // example, ExpandLevel(1) opens levels 0 and 1.
          if (currentRowLevel >= 0 && currentRowLevel <= level)
          {
            row.Node.Collapsed = false;
          }
        }
      }
      FlexGrid.EndUpdate();
    }

    /// <summary>
    /// Searches the grid's current list, not any working copy, and matches on PropertyName; it
    /// returns -1 when there is no grid, no list or no match.
    /// </summary>
    internal int FindIndexOfGroupDescription(string propertyName)
    {
      if (_flexGrid?.GroupDescriptions != null)
      {
        for (int i = 0; i < _flexGrid.GroupDescriptions.Count; i++)
        {
          if (_flexGrid.GroupDescriptions[i].PropertyName == propertyName)
            return i;
        }
      }
      return -1;
    }

    internal void FullCollapse()
    {
      SetAllNodeState(true);
    }

    internal void FullExpand()
    {
      SetAllNodeState(false);
    }

    /// <summary>
    /// Returns a new list every time, never null, so callers can change it freely before assigning
    /// it back; it requires a grid to be attached.
    /// </summary>
    internal IList<GroupDescription> GetFlexGridGroupDescriptionsList()
    {
      if (_flexGrid.GroupDescriptions != null)
        return new List<GroupDescription>(_flexGrid.GroupDescriptions);
      else
        return new List<GroupDescription>();
    }

    /// <summary>
    /// Expects the group to be present; newGroupPosition is the insertion slot counted before the
    /// item is removed.
    /// </summary>
    internal void MoveGroupToNewPosition(string groupName, int newGroupPosition)
    {
      if (!string.IsNullOrEmpty(groupName))
      {
        var currentPositionGroup = FindIndexOfGroupDescription(groupName);
        if (currentPositionGroup != newGroupPosition)
        {
          IList<GroupDescription> list = GetFlexGridGroupDescriptionsList();

          var item = list[currentPositionGroup];
          list.RemoveAt(currentPositionGroup);
          // Removing first shifts later indices down by one. For example, moving A from 0 to slot
          // 2 in [A,B,C] gives [B,C], then an insert at 1 gives [B,A,C].
          if (currentPositionGroup < newGroupPosition)
            list.Insert(newGroupPosition - 1, item);
          else
            list.Insert(newGroupPosition, item);

          _flexGrid.GroupDescriptions = list;
        }
      }
    }

    internal void RemoveGroup(string groupName)
    {
      if (!string.IsNullOrEmpty(groupName))
      {
        var index = FindIndexOfGroupDescription(groupName);
        // A name that isn't found leaves the grid untouched.
        if (-1 < index)
        {
          IList<GroupDescription> list = GetFlexGridGroupDescriptionsList();
          list.RemoveAt(index);
          _flexGrid.GroupDescriptions = list;
        }
      }
    }

    private void FlexGrid_AfterGroupUpdate(object sender, EventArgs e)
    {
      C1FlexGrid flex = sender as C1FlexGrid;
      if (flex != null)
      {
        // The list is never null here, so an empty list stands for "no grouping".
        IList<GroupDescription> list = GetFlexGridGroupDescriptionsList();

        // Update: Raise GroupUpdated event if grouping has been changed
        if ((_previousGroupDescriptions == null && list != null)
          || (_previousGroupDescriptions != null && list == null)
          || (_previousGroupDescriptions != null && list != null && !AreListsEqual(_previousGroupDescriptions, list)))
        {
          var args = new GroupUpdatedEventArgs(list);
          OnGroupUpdated(args);
        }

        // Check auto expand groups option
        if (_autoExpandAllGroups)
        {
          // With auto-expand on, the number of group levels is passed to Tree.Show; with it off, 0
          // is passed.
          if (list != null)
            flex.Tree.Show(list.Count);
        }
        else
        {
          flex.Tree.Show(0);
        }

        // Copied so that later edits to the grid's list can't alter the snapshot used in the next
        // comparison.
        _previousGroupDescriptions = new List<GroupDescription>(list);
      }
    }

    #endregion Internal methods

    #region Private methods and eventhandlers

    /// <summary>
    /// Compares two IList objects.
    /// </summary>
    /// <param name="a">
    /// First list.
    /// </param>
    /// <param name="b">
    /// Second list.
    /// </param>
    /// <returns>
    /// True if lists are equals, False otherwise.
    /// </returns>
    internal static bool AreListsEqual(IList<GroupDescription> a, IList<GroupDescription> b)
    {
      if (a.Count != b.Count)
        return false;

      for (int idx = 0; idx < a.Count; idx++)
      {
        // Elements are compared pairwise with the != operator, in order, so the same groups in a
        // different order count as a change.
        if (a[idx] != b[idx])
          return false;
      }

      return true;
    }

    private void AttachFlexGridEventHandlers(C1FlexGrid flexGrid)
    {
      if (flexGrid != null)
      {
        flexGrid.AfterGroupUpdate += FlexGrid_AfterGroupUpdate;
      }
    }

    private void DetachFlexGridEventHandlers(C1FlexGrid flexGrid)
    {
      if (flexGrid != null)
      {
        flexGrid.AfterGroupUpdate -= FlexGrid_AfterGroupUpdate;
      }
    }

    private void OnGroupUpdated(GroupUpdatedEventArgs e)
    {
      GroupUpdated?.Invoke(this, e);
    }

    private void OnPropertyChanged(string propertyName)
    {
      OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
    }

    private void OnPropertyChanged(PropertyChangedEventArgs e)
    {
      PropertyChanged?.Invoke(this, e);
    }

    /// <summary>
    /// Assigning the same grid again does nothing, so the handler is never attached twice to one
    /// grid.
    /// </summary>
    private void SetFlexGrid(C1FlexGrid flexGrid)
    {
      if (_flexGrid != flexGrid)
      {
        DetachFlexGridEventHandlers(_flexGrid);
        _flexGrid = flexGrid;
        AttachFlexGridEventHandlers(_flexGrid);
      }
    }

    private void UpdateMaxGroups()
    {
      if (_flexGrid != null)
      {
        IList<GroupDescription> list = GetFlexGridGroupDescriptionsList();
        // Drops trailing descriptions until the count equals the limit. For example, with
        // MaxGroups 2 and four entries, the last two are removed. A limit of 0 removes all
        // entries, and an empty list is assigned to the grid.
        if (list != null && -1 < _maxGroups && _maxGroups < list.Count)
        {
          while (_maxGroups < list.Count)
          {
            list.RemoveAt(list.Count - 1);
          }
          _flexGrid.GroupDescriptions = list;
        }
      }
    }

    /// <summary>
    /// Applies the same Collapsed value to every node row with a non-negative level, inside one
    /// BeginUpdate/EndUpdate pair.
    /// </summary>
    private void SetAllNodeState(bool collapse)
    {
      RowCollection rows = FlexGrid?.Rows;
      if (rows == null)
        return;
      FlexGrid.BeginUpdate();
      for (int i = rows.Fixed; i < rows.Count; i++)
      {
        Row row = rows[i];
        if (row != null && row.IsNode)
        {
          if (row.Node.Level >= 0)
            row.Node.Collapsed = collapse;
        }
      }
      FlexGrid.EndUpdate();
    }

    #endregion Private methods and eventhandlers

    #region INotifyPropertyChanged

    public event PropertyChangedEventHandler PropertyChanged;

    #endregion INotifyPropertyChanged
  }
}
