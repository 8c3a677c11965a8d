/*
 * Connects a GridModel to the expression machinery of its GridExpressionHelper base. The overrides
 * supply the grid's data source and data member, write evaluated values back into cells, read
 * column expressions, and repaint the grid after a value is evaluated or an expression changes. A
 * column counts as unbound when the data source has no property with its name, and only non-fixed
 * unbound columns allow expression editing. When ColumnCaptionAsAlias is on, column captions are
 * registered once each as aliases of column names. The alias list is cleared and rebuilt when the
 * editor collection changes, and refreshed after source or data member updates.
 */
using System;
using System.Collections.Generic;
using C1.Win.ExpressionEditor;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.ExpressionEditor
{
  class FlexGridExpressionHelper : GridExpressionHelper
  {
    private GridModel _owner;
    private bool _captionAsAlias;
    /// <summary>
    /// Captions already registered as aliases. AddAlias checks this list, so a caption shared by
    /// two columns, or met again on a later refresh, is registered only for the first column that
    /// reaches it.
    /// </summary>
    private List<string> _aliases;

    public FlexGridExpressionHelper(GridModel owner)
    {
      _owner = owner;
      ReservedNames = new List<string>();
      UnboundCalcData = new FlexGridUnboundData(owner);
    }

    private List<string> Aliases
    {
      get
      {
        if (_aliases == null)
        {
          _aliases = new List<string>();
        }
        return _aliases;
      }
    }

    /// <summary>
    /// A changed value triggers UpdateAliases. Turning the option off leaves already registered
    /// aliases in place, because UpdateAliases does nothing while the option is false.
    /// </summary>
    public bool ColumnCaptionAsAlias
    {
      get { return _captionAsAlias; }
      set
      {
        if (_captionAsAlias != value)
        {
          _captionAsAlias = value;
          UpdateAliases();
        }
      }
    }

    public bool IsColumnExpressionEditable(int col)
    {
      return IsExpressionSupported
          && _owner._cols[col].AllowExpressionEditing
          && IsUnboundColumn(col);
    }

    /// <summary>
    /// Fixed columns are never treated as unbound. With one fixed column, col 0 returns false and
    /// col 1 goes on to the data-source check.
    /// </summary>
    public bool IsUnboundColumn(int col)
    {
      if (col < _owner._cols.Fixed)
      {
        return false;
      }
      return IsUnboundColumn(_owner._cols[col]);
    }

    public bool IsUnboundColumn(Column column)
    {
      // The column is unbound when the source's property table has no entry for its name. It is
      // also unbound when there is no property table at all.
      return _owner.DataSource._props?[column.Name] == null;
    }

    public void OpenExpressionEditorForm(int col)
    {
      if (IsExpressionSupported)
      {
        // The editor collection's OpenExpressionEditorForm is looked up by reflection. If the
        // collection's type has no such method, the call does nothing.
        MethodInfo method = ExpressionEditors.GetType().GetMethod("OpenExpressionEditorForm");
        if (method != null)
        {
          Column column = _owner._cols[col];

          string columnName = column.Name;
          if (IsValidColumnName(columnName))
          {
            // A column the unbound data doesn't yet know has its expression registered through
            // UpdateExpression before the form opens.
            if (UnboundCalcData == null || UnboundCalcData.Contains(columnName) == false)
            {
              UpdateExpression(column);
            }

            string caption = String.Format("Edit Expression of the {0} column", columnName);
            Point point = new Point(Cursor.Position.X, Cursor.Position.Y);

            // The form gets the column name, a caption, false and the current cursor position. A
            // null result is stored as an empty expression.
            string expression = (string)method.Invoke(ExpressionEditors, new object[] { columnName, caption, false, point });
            _owner._cols[col].Expression = expression != null ? expression : "";
          }
          else
          {
            throw new ExpressionException(RuntimeStrings.Errors.InvalidExpressionColumnName);
          }
        }
      }
    }

    public void UpdateAliases()
    {
      // captions of columns may be changed
      // we need to recheck
      if (ColumnCaptionAsAlias)
      {
        foreach (Column column in _owner._cols)
        {
          AddAlias(column);
        }
      }
    }

    public void UpdateExpression(Column column)
    {
      UpdateExpression(column.Name);
    }

    public void AddAlias(Column column)
    {
      if (ColumnCaptionAsAlias && !Aliases.Contains(column.Caption))
      {
        Aliases.Add(column.Caption);
        AddAlias(column.Name, column.Caption);
      }
    }

    public bool Rename(string oldName, Column newColumn)
    {
      if (!Rename(oldName, newColumn.Name))
        return false;

      AddAlias(newColumn);
      return true;
    }

    protected override object DataSource
    {
      get { return _owner.GetDataSource(); }
    }

    protected override string DataMember
    {
      get { return _owner.GetDataMember(); }
    }

    protected override void SetGridData(int row, string columnName, object value)
    {
      _owner.SetData(row, _owner._cols.IndexOf(columnName, true), value);
    }

    /// <summary>
    /// Only rows bound to a data item (DataIndex &gt; -1) report their data object. Any other row
    /// returns false with a null value.
    /// </summary>
    protected override bool TryGetGridRowData(int row, out object value)
    {
      Row gridRow = _owner._rows[row];
      if (gridRow.DataIndex > -1)
      {
        value = gridRow.DataSource;
        return true;
      }

      value = null;
      return false;
    }

    protected override string GetColumnExpression(string column)
    {
      return _owner._cols[column].Expression;
    }

    protected override bool IsExpressionColumn(string column)
    {
      return _owner._cols[column].IsExpressionColumn;
    }

    protected override bool IsUnboundColumn(string column)
    {
      return IsUnboundColumn(_owner._cols[column]);
    }

    public override void UpdateExpressions()
    {
      foreach (Column column in _owner._cols)
      {
        if (column.IsExpressionColumn)
        {
          UpdateExpression(column);
        }
      }
    }

    /// <summary>
    /// Repaints only the evaluated cell, while OnExpressionUpdated repaints the whole grid.
    /// </summary>
    protected override void OnEvaluated(int row, string columnName)
    {
      _owner.NotifyViews(GridChangedTypeEnum.RepaintRange, row, _owner._cols[columnName].Index);
    }

    protected override void OnExpressionUpdated(string columnName)
    {
      _owner.NotifyViews(GridChangedTypeEnum.RepaintGrid);
    }

    /// <summary>
    /// Only error code 0 is turned into an exception; other codes pass without action.
    /// </summary>
    protected override void OnError(int errorCode)
    {
      if (errorCode == 0)
      {
        throw new ExpressionException(RuntimeStrings.Errors.InvalidExpressionColumnName);
      }
    }

    public override void OnExpressionEditorCollectionChanged(object collection)
    {
      // Setting the same collection again does nothing. Otherwise the alias list is cleared first,
      // so every caption is registered again with the new collection.
      if (ExpressionEditors != collection)
      {
        base.OnExpressionEditorCollectionChanged(collection);

        if (_aliases != null)
          _aliases.Clear();

        UpdateAliases();
        UpdateExpressions();
      }
    }

    protected override void OnUpdateSource()
    {
      base.OnUpdateSource();
      UpdateAliases();
    }

    protected override void OnUpdateDataMember()
    {
      base.OnUpdateDataMember();
      UpdateAliases();
    }
  }
}
