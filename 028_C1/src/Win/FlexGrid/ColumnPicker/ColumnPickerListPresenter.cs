/*
 * Presenter that fills the column-picker list view from the grid's columns and reacts to its
 * input. Initialize must run before any search. It asks the view for a search panel when a search
 * mode is set, sizes the grid, and then adds one item for each column except index 0. Checking an
 * item toggles that column's Visible flag. A search highlights every caption that contains the
 * trimmed text and scrolls to the first match.
 */
namespace C1.Win.FlexGrid.ColumnPicker
{
    using System;
    using System.Collections.Generic;

    internal class ColumnPickerListPresenter
    {
        IColumnPickerListView _view;
        C1FlexGridBase _flexGrid;

        internal List<Column> Columns { get; private set; }

        internal ColumnPickerListPresenter(IColumnPickerListView view, C1FlexGridBase flexGrid)
        {
            _view = view;
            _flexGrid = flexGrid;
        }

        internal void Initialize()
        {
            if (_flexGrid.ColumnPickerInfo.SearchMode != ColumnPickerSearchMode.None)
            {
                _view.CreateSearchPanel();
            }

            Columns = new List<Column>();
            // Count - 1 because column 0 is skipped below.
            _view.CreateGrid(_flexGrid.Cols.Count - 1);
            foreach (Column column in _flexGrid.Cols)
            {
                if (column.Index != 0)
                {
                    Columns.Add(column);
                    _view.AddItem(column);
                }
            }
        }

        internal void OnItemChecked(Column column)
        {
            column.Visible = !column.Visible;
        }

        internal void OnSearchColumns(string value)
        {
            var scrolled = false;
            foreach (var column in Columns)
            {
                if (value.Trim().Length == 0)
                {
                    _view.SetItemSelected(column, false);
                }
                else if (column.Caption.IndexOf(value.Trim(), StringComparison.InvariantCultureIgnoreCase) >= 0)
                {
                    _view.SetItemSelected(column, true);
                    if (!scrolled)
                    {
                        _view.ScrollToElement(column);
                        scrolled = true;
                    }
                }    
                else
                {
                    _view.SetItemSelected(column, false);
                }
            }

        }
    }
}
