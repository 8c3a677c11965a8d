/*
 * Shows the column header and every data cell as a centred CheckBox. Binding reads each value from
 * the grid and tags the checkbox with its row index, so the shared click handler can tell header
 * from cell and find the row. Clicks and SetCellValue both go through OnCellChecked, which first
 * raises the cancellable CellChecked event. If it is not cancelled, a header change is written to
 * every data item, walking any grouping levels, and the grid refreshes. A cell change instead
 * selects the cell and starts editing, so the value passes through the active editor.
 */
using System;
using System.Collections.Generic;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using System.Linq;

using C1.DataCollection;
using C1.WinUI.Core;

#nullable enable

namespace C1.WinUI.Grid
{
  internal class GridCheckBoxColumn : GridColumn
  {
    public GridCheckBoxColumn()
    {
      HeaderHorizontalAlignment = HorizontalAlignmentEx.Center;
      HorizontalAlignment = HorizontalAlignmentEx.Center;
    }

    /// <summary>
    /// The header checkbox spans all header rows, from row 0 to ColumnHeaderRowsCount - 1; with two
    /// header rows the merged range covers rows 0 to 1.
    /// </summary>
    protected internal override GridCellRange GetMergedRange(GridCellType cellType, GridCellRange range, GridRow row)
    {
      if (cellType == GridCellType.ColumnHeader)
      {
        return new GridCellRange(0, range.Column, Grid!.CellFactory.ColumnHeaderRowsCount - 1, range.Column2);
      }

      return base.GetMergedRange(cellType, range, row);
    }

    protected internal override object? GetCellContentType(GridCellType cellType, GridRow row)
    {
      return typeof(CheckBox);
    }

    protected internal override FrameworkElement CreateCellContent(GridCellType cellType, object? cellContentType, GridRow row)
    {
      var c = new CheckBox
      {
        MinWidth = 20,
        Width = 20,
        Margin = new Thickness(6, 0, 6, 0),
        HorizontalAlignment = HorizontalAlignment.Center,
        HorizontalContentAlignment = HorizontalAlignment.Center,
        IsTabStop = false,
      };

      c.SetAlignments(HorizontalAlignmentEx.Center, VerticalAlignmentEx.Center);

      return c;
    }

    protected internal override void BindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
    {
      if (cellContent is CheckBox checkBox)
      {
        var isChecked = Grid!.GetCellValue(cellType, row, this);
        // A value that is neither null nor bool leaves the checkbox state as it was.
        if (isChecked == null || isChecked is bool)
        {
          checkBox.IsChecked = (bool?)isChecked;
        }

        checkBox.SetAlignments(HorizontalAlignment, VerticalAlignmentEx.Center);
        checkBox.IsEnabled = !ActualIsReadOnly;

        // Header rows are stored as -(index + 1), so header row 0 becomes -1 and can't clash with
        // cell row 0; header row 1 becomes -2 and decodes back to 1.
        cellContent.Tag = cellType == GridCellType.ColumnHeader ? -(row.Index + 1) : row.Index;
        // Must stay paired with RemoveCheckedListener in UnbindCellContent.
        checkBox.AddCheckedListener(OnCheckBoxChecked);
      }
      else
      {
        base.BindCellContent(cellContent, cellType, row);
      }
    }

    protected internal override void UnbindCellContent(FrameworkElement cellContent, GridCellType cellType, GridRow row)
    {
      if (cellContent is CheckBox checkBox)
      {
        checkBox.RemoveCheckedListener(OnCheckBoxChecked);
      }
      else
      {
        base.UnbindCellContent(cellContent, cellType, row);
      }
    }

    public override object? GetCellValue(GridCellType cellType, GridRow row)
    {
      if (cellType == GridCellType.ColumnHeader)
      {
        // GetDataItems returns null without a collection, which makes both tests false, so the
        // header reads as null. An empty collection passes All and reads as true.
        if (GetDataItems(Grid!.DataCollection)?.All(dataItem => true.Equals(GetCellValue(dataItem))) == true)
        {
          return true;
        }
        else if (GetDataItems(Grid!.DataCollection)?.All(dataItem => false.Equals(GetCellValue(dataItem))) == true)
        {
          return false;
        }

        return null;
      }

      return base.GetCellValue(cellType, row);
    }

    public override void SetCellValue(GridCellType cellType, GridRow row, object? value)
    {
      // Goes through the same path as a click rather than writing the value; null or non-bool
      // input becomes false.
      OnCellChecked(cellType, new GridCellRange(row.Index, Index), (value as bool?) ?? false);
    }

    private async void OnCheckBoxChecked(object sender, RoutedEventArgs e)
    {
      var checkBox = (CheckBox)sender;
      var isChecked = checkBox.IsChecked;
      // Negative tags mark header checkboxes, and the same negation recovers the row.
      var cellType = Math.Sign((int)checkBox.Tag) < 0 ? GridCellType.ColumnHeader : GridCellType.Cell;
      int row = cellType == GridCellType.Cell ? (int)checkBox.Tag : -((int)checkBox.Tag + 1);

      OnCellChecked(cellType, new GridCellRange(row, Index), isChecked);
    }

    private async void OnCellChecked(GridCellType cellType, GridCellRange range, bool? isChecked)
    {
      var eventArgs = new GridCellCheckedEventArgs(true, cellType, range, isChecked);
      OnCellChecked(eventArgs);

      if (eventArgs.Cancel)
      {
        return;
      }

      if (cellType == GridCellType.ColumnHeader)
      {
        // An indeterminate (null) header changes nothing. Pending edits must finish before any
        // item is written.
        if (isChecked != null && Grid!.FinishEditing(false) && Grid.DataCollection != null)
        {
          foreach (var dataItem in GetDataItems(Grid.DataCollection))
          {
            SetCellValue(dataItem, isChecked);
          }

          Grid.Refresh();
        }
      }
      else if (cellType == GridCellType.Cell)
      {
        // start editing even in case of turning off the checkbox
        Grid!.Select(range);
        // The value reaches the cell only through the editor checkbox. If editing does not start,
        // nothing is set.
        if (await Grid.StartEditingAsync(range.Row, range.Column))
        {
          if (Grid.ActiveEditor is CheckBox c)
          {
            c.IsChecked = isChecked;
          }
        }
      }
    }

    /// <summary>
    /// Flattens the items under every group; the depth to descend equals the number of group
    /// descriptions.
    /// </summary>
    private IEnumerable<object>? GetDataItems(IDataCollection<object> collection)
    {
      if (collection == null)
        return null;
      return GetDataItems(collection, IDataCollectionEx.GetGroupDescriptions(collection).Count, 0);
    }

    private IEnumerable<object> GetDataItems(IDataCollection<object> collection, int groupsCount, int level)
    {
      // At the leaf level the elements are data items; above it each element is itself a group
      // collection. With two group descriptions, levels 0 and 1 walk groups and level 2 yields
      // items.
      if (groupsCount == level)
      {
        foreach (var item in collection)
        {
          yield return item;
        }
      }
      else
      {
        foreach (var group in collection as IEnumerable<object>)
        {
          foreach (var item in GetDataItems((IDataCollection<object>)group, groupsCount, level + 1))
          {
            yield return item;
          }
        }
      }
    }

    /// <summary>
    /// Raised before any value changes; a handler setting Cancel stops the whole update.
    /// </summary>
    public event EventHandler<GridCellCheckedEventArgs>? CellChecked;

    protected void OnCellChecked(GridCellCheckedEventArgs e)
    {
      CellChecked?.Invoke(this, e);
    }
  }
}
