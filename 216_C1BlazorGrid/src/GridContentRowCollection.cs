/*
 * Wraps a GridContentRowDataCollection as the grid's content rows and forwards new-row, grouping,
 * details and data-source calls to it.
 */
using System;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    internal class GridContentRowCollection : GridRowCollection
    {
        private GridContentRowDataCollection Items;

        /// <summary>
        /// Items already exists when this body runs, because the base constructor reads
        /// DataCollection, which creates it. Grid is assigned here and not there, because the grid
        /// reference is stored only after the base constructor returns.
        /// </summary>
        public GridContentRowCollection(FlexGrid grid) : base(grid)
        {
            Items.Grid = Grid;
        }

        internal GridNewRow NewRow => Items.NewRow;

        protected override IDataCollection<GridRow> DataCollection => Items ?? (this.Items = new GridContentRowDataCollection());

        internal int MaxGroupLevel => Items.MaxGroupLevel;

        internal void SetItemsSource(IDataCollection<object> view)
        {
            Items.UpdateDataSource(view);
        }

        internal void UpdateNewRowVisibility() => Items.UpdateNewRowVisibility();

        internal void UpdateGroupRowPosition() => Items.UpdateGroupRowPosition();

        internal void SetCreateDetails(Func<GridRow, GridRow> createDetails) => Items.SetCreateDetails(createDetails);

        internal void Dispose()
        {
            Items.Dispose();
            Items = null;
        }
    }
}
