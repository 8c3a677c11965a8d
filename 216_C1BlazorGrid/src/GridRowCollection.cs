/*
 * Holds grid rows and ties each loaded row to this collection through its Rows property. Default,
 * group, minimum and maximum row sizes not set here are resolved against the owning grid.
 */
using System;
using System.Collections.ObjectModel;
using C1.DataCollection;

namespace C1.Blazor.Grid
{
    public class GridRowCollection : GridRowColCollection<GridRow>
    {
        private GridLength? _defaultGroupSize;
        /// <summary>
        /// Held weakly, so Grid returns null once the grid has been collected.
        /// </summary>
        private WeakReference<FlexGrid> _gridReference;

        internal GridRowCollection(FlexGrid grid)
        {
            _gridReference = new WeakReference<FlexGrid>(grid);
        }

        internal FlexGrid Grid
        {
            get
            {
                FlexGrid grid = null;
                _gridReference.TryGetTarget(out grid);
                return grid;
            }
        }

        public GridLength? DefaultGroupSize
        {
            get
            {
                return _defaultGroupSize;
            }
            set
            {
                _defaultGroupSize = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// An explicit DefaultSize wins. Otherwise the grid's main Rows collection uses the default
        /// row height, and any other row collection uses the column-header row height.
        /// </summary>
        internal GridLength ActualDefaultSize => DefaultSize ?? (Grid != null && this == Grid.Rows ? Grid.ActualDefaultRowHeight : Grid.ActualDefaultColumnHeaderRowHeight);

        internal GridLength ActualDefaultGroupSize => DefaultGroupSize ?? Grid.ActualDefaultGroupRowHeight;

        /// <summary>
        /// A negative MinSize or MaxSize means unset: the main Rows collection then takes the
        /// grid's limits, and other collections take 0 and infinity.
        /// </summary>
        internal double ActualMinSize => MinSize >= 0 ? MinSize : (Grid == null || this != Grid.Rows ? 0 : Grid.ActualMinRowHeight);

        internal double ActualMaxSize => MaxSize >= 0 ? MaxSize : (Grid == null || this != Grid.Rows ? double.PositiveInfinity : Grid.ActualMaxRowHeight);

        protected override IDataCollection<GridRow> DataCollection
        {
            get
            {
                return new ObservableCollection<GridRow>().AsDataCollection();
            }
        }

        internal override void OnItemLoaded(GridRow item)
        {
            item.Rows = this;
            base.OnItemLoaded(item);
        }

        internal override void OnItemUnloaded(GridRow item)
        {
            item.Rows = null;
            base.OnItemUnloaded(item);
        }
    }
}
