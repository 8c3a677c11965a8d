/*
 * Pushes the view's multi-row header and data-field layouts into the outer FlexGrid. UpdateGrid
 * wraps the base update in BeginUpdate and EndUpdate on the grid captured at entry. Unless the
 * view is itself updating, it copies both read-only collections into new arrays and assigns them
 * inside one MultiRow update batch.
 */
using C1.Win.FlexGrid.MultiRow;
using System.Collections.Generic;

namespace C1.Win.FlexGrid.View
{
  public abstract class C1FlexGridMultiRowViewBase : C1FlexGridExternalViewBase
  {
    protected abstract System.Collections.ObjectModel.ReadOnlyCollection<IMultiRowFieldInfo> Headers { get; }
    protected abstract System.Collections.ObjectModel.ReadOnlyCollection<IMultiRowFieldInfo> DataFields { get; }

    protected override void UpdateGrid()
    {
      // The grid is captured before base.UpdateGrid, so EndUpdate is called on the same grid as
      // BeginUpdate.
      C1FlexGrid outerGrid = FlexGrid;
      if (outerGrid != null)
        outerGrid.BeginUpdate();
      base.UpdateGrid();
      if (!IsUpdating && FlexGrid != null)
      {
        C1FlexGrid flex = FlexGrid;
        IMultiRowFieldInfo[] tmpHeaders, tmpDataFields;
        // New arrays are sized from the collections, so the grid receives arrays of its own rather
        // than the view's collections.
        tmpHeaders = new IMultiRowFieldInfo[Headers.Count];
        tmpDataFields = new IMultiRowFieldInfo[DataFields.Count];
        Headers.CopyTo(tmpHeaders, 0);
        DataFields.CopyTo(tmpDataFields, 0);
        FlexGrid.MultiRow.BeginUpdate();
        ((IFlexGridMultiRow)flex).Headers = tmpHeaders;
        ((IFlexGridMultiRow)flex).DataFields = tmpDataFields;
        FlexGrid.MultiRow.EndUpdate();
      }
      if (outerGrid != null)
        outerGrid.EndUpdate();
    }
  }
}
