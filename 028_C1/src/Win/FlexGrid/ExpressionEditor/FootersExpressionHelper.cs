/*
 * Evaluates a footer expression against grid data. GetFooterValue attaches the expression editor
 * on first use, or refreshes its source and data member on later calls. It then stores the
 * expression as a method under Name, sets ItemContext and evaluates that method. Without a bound
 * data source, the grid's non-fixed rows that are neither group nodes nor footers are enumerated
 * instead. Name gets the view's name as a prefix whenever the editor collection changes.
 */
using System.Collections;
using C1.Win.ExpressionEditor;


namespace C1.Win.FlexGrid.ExpressionEditor
{
  /// <summary>
  /// Provides a way to calculate footers values when the grid is bound to data source
  /// </summary>
  internal class FootersExpressionHelper : BaseExpressionHelper
  {
    /// <summary>
    /// Provides method name.
    /// </summary>
    public string Name { get; private set; } = c_defaultName;

    private const string c_defaultName = "Footer";
    private GridModel _owner = null;

    public FootersExpressionHelper(GridModel owner)
    {
      _owner = owner;
    }
    protected override object DataSource
    {
      get
      {
        return _owner.GetDataSource() ?? GetUnbound();
      }
    }

    protected override string DataMember
    {
      get
      {
        return _owner.GetDataMember();
      }
    }

    public override void OnExpressionEditorCollectionChanged(object collection)
    {
      Name = _owner?.View == null ? c_defaultName : _owner.View.Name + c_defaultName;
      base.OnExpressionEditorCollectionChanged(collection);
    }

    public object GetFooterValue(object context, string expression)
    {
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

    /// <summary>
    /// The counter i counts every row, so the fixed-row test uses the row's position in
    /// _owner._rows. The enumeration is lazy and reads the rows as they stand when it is
    /// enumerated.
    /// </summary>
    private IEnumerable GetUnbound()
    {
      int i = 0;

      foreach (Row row in _owner._rows)
      {
        if (i >= _owner.View.Rows.Fixed && !row.IsNode && !row.IsFooter)
        {
          yield return row;
        }
        i++;
      }
    }
  }
}
