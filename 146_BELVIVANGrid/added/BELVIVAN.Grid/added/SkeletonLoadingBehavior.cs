// Written for the build: the grid behaviour that 133's design tables name (hidden from the toolbox, with its
// SkeletonLoading property in the behaviours panel) and no part holds. Written from those callers on the pattern of
// 163's EmptyGridBehavior: the SkeletonLoading element (placeholder rows, for example) is shown in place of the grid
// while the grid has no items yet and its data collection still has items to load.
using System;
using System.Collections.Specialized;
using System.Windows;
using BELVIVAN.Core;
using C1.DataCollection;

namespace BELVIVAN.Grid
{
    /// <summary>
    /// Shows a placeholder element instead of the grid while its first items are being loaded.
    /// </summary>
    public class SkeletonLoadingBehavior : C1Behavior<FlexGrid>
    {
        private FlexGrid _grid;
        private IDataCollection<object> _dataCollection;

        /// <summary>
        /// Identifies the <see cref="SkeletonLoading"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty SkeletonLoadingProperty = DependencyProperty.Register(
            nameof(SkeletonLoading), typeof(FrameworkElement), typeof(SkeletonLoadingBehavior),
            new PropertyMetadata(null, (d, e) => ((SkeletonLoadingBehavior)d).UpdateSkeletonLoading()));

        /// <summary>
        /// Gets or sets the element shown while the grid's items are loading.
        /// </summary>
        public FrameworkElement SkeletonLoading
        {
            get { return (FrameworkElement)GetValue(SkeletonLoadingProperty); }
            set { SetValue(SkeletonLoadingProperty, value); }
        }

        /// <summary>
        /// Whether the grid has no items yet and its data collection has more to load.
        /// </summary>
        internal bool IsLoading
        {
            get
            {
                var collection = _grid?.DataCollection;
                return collection != null && collection.Count == 0 && collection.CanLoadMoreItems();
            }
        }

        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            _grid = grid;
            InitializeGrid();
        }

        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            _grid = null;
            base.OnDetachingFrom(grid);
        }

        private void InitializeGrid()
        {
            _grid.ItemsSourceChanged += OnItemsSourceChanged;
            _dataCollection = _grid.DataCollection;
            if (_dataCollection != null)
            {
                _dataCollection.CollectionChanged += OnDataCollectionChanged;
            }
            UpdateSkeletonLoading();
        }

        private void FinalizeGrid()
        {
            _grid.ItemsSourceChanged -= OnItemsSourceChanged;
            if (_dataCollection != null)
            {
                _dataCollection.CollectionChanged -= OnDataCollectionChanged;
                _dataCollection = null;
            }
        }

        private void OnItemsSourceChanged(object sender, EventArgs e)
        {
            FinalizeGrid();
            InitializeGrid();
        }

        private void OnDataCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateSkeletonLoading();
        }

        private void UpdateSkeletonLoading()
        {
            var skeleton = SkeletonLoading;
            if (skeleton == null)
                return;
            bool loading = IsLoading;
            skeleton.Opacity = loading ? 1.0 : 0.0;
            skeleton.IsHitTestVisible = loading;
            if (_grid != null)
            {
                _grid.Opacity = loading ? 0.0 : 1.0;
            }
        }
    }
}
