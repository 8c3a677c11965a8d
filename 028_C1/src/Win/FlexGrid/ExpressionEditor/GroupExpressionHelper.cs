/*
 * Evaluates an expression over a range of grid rows. GetGroupValue stores the inclusive start and
 * finish row indices, then attaches or refreshes the expression editor, stores the expression as a
 * method named Name, sets ItemContext and evaluates. While a start row is set, DataSource yields
 * only the rows in that range, and bound rows are replaced by their data items. The range stays
 * stored after the call, so later reads of DataSource stay filtered.
 */
using System.Collections;
using C1.Win.ExpressionEditor;

namespace C1.Win.FlexGrid.ExpressionEditor
{
  /// <summary>
  /// Provides a way to calculate group values when the grid is bound to data source
  /// </summary>
  class GroupExpressionHelper : BaseExpressionHelper
  {
    /// <summary>
    /// Provides method name.
    /// </summary>
    public string Name { get; private set; } = c_defaultName;

    private const string c_defaultName = "Group";

    private GridModel _owner;
    /// <summary>
    /// A value of -1 means no range, and DataSource then returns every grid row. Only _startRow is
    /// tested for this.
    /// </summary>
    private int _startRow = -1;
    private int _finishRow = -1;

    public GroupExpressionHelper(GridModel owner)
    {
      _owner = owner;
    }
    protected override object DataSource
    {
      get
      {
        if (_startRow != -1)
        {
          return GetFiltered(_owner._rows);
        }
        return _owner._rows;
      }
    }

    protected override string DataMember
    {
      get
      {
        return null;
      }
    }

    public override void OnExpressionEditorCollectionChanged(object collection)
    {
      Name = _owner?.View == null ? c_defaultName : _owner.View.Name + c_defaultName;
      base.OnExpressionEditorCollectionChanged(collection);
    }

    /// <summary>
    /// The index counts every element, so startRow 2 and finishRow 4 yield the third to fifth rows.
    /// Bound rows (DataIndex &gt; -1) yield their data object; any other element is yielded as it
    /// is.
    /// </summary>
    internal IEnumerable GetFiltered(object source)
    {
      IEnumerable coll = source as IEnumerable;
      if (coll == null)
      {
        yield return null;
      }

      int i = 0;
      foreach (var row in coll)
      {
        if (i >= _startRow && i <= _finishRow)
        {
          var dataItem = row as Row;
          if (dataItem != null && dataItem.DataIndex > -1)
          {
            yield return dataItem.DataSource;
          }
          else
          {
            yield return row;
          }
        }

        i++;
      }
    }

    public object GetGroupValue(object context, string expression, int startRow, int finishRow)
    {
      // The range is stored before the editor is attached or refreshed, because both read
      // DataSource, which depends on it.
      _startRow = startRow;
      _finishRow = finishRow;
      if (ExpressionEditors == null)
      {
        AttachExpressionEditor();
      }
      else
      {
        UpdateSource();
        UpdateDataMember();
      }

      UpdateMethod(Name, expression);

      SetProperty("ItemContext", context);

      return EvaluateMethod(Name);
    }
  }
}
