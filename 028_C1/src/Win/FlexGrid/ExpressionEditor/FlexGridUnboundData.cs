/*
 * Reports the grid's row count, fixed rows included, to the expression engine, or zero when there
 * is no owner.
 */
using C1.Win.ExpressionEditor;

namespace C1.Win.FlexGrid.ExpressionEditor
{
  class FlexGridUnboundData : UnboundData
  {
    private GridModel _owner;

    public FlexGridUnboundData(GridModel owner)
    {
      _owner = owner;
    }

    public override int RowCount
    {
      get
      {
        if (_owner == null)
        {
          return 0;
        }
        return _owner._rows.Count;
      }
    }
  }
}
