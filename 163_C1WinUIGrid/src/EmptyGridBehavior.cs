#nullable enable
using C1.CodeGeneration;
using C1.WinUI.Core;
using Microsoft.UI.Xaml;
using System;
using System.Collections.Specialized;
#if DOTNET || NETCORE
using Microsoft.UI.Xaml.Controls;
#else
using Control = C1.WinUI.Core.ControlBase;
#endif

namespace C1.WinUI.Grid
{
    /// <summary>
    /// A FlexGrid behavior that handles empty FlexGrid scenarios,
    /// for instance when no data is bound to the grid.
    /// The EmptyGridView can be used, for instance, to display
    /// messages encouraging the user to start entering data.
    /// </summary>
    [C1BehaviorAttribute()]
    public class EmptyGridBehavior : C1Behavior<FlexGrid>, IDependencyObject
    {
        private FlexGrid Grid;
        #region Properties
        
        [C1DependencyPropertyAttribute("FrameworkElement")]
        public static readonly DependencyProperty EmptyViewProperty = 
            C1.WinUI.Core.DependencyPropertyEx.Register<EmptyGridBehavior, FrameworkElement>("EmptyView", null, 
                (c, o, n) =>
                {
                    c.OnEmptyViewChanged();
                });
        /// <summary>
        /// The view to show when the grid is empty.
        /// </summary>
        public FrameworkElement? EmptyView
        {
            get { return (FrameworkElement?)GetValue(EmptyViewProperty); }
            set { SetValue(EmptyViewProperty, value); }
        }
        private void OnEmptyViewChanged()
        {
            UpdateEmptyView();  
        }
        #endregion

    #region C1Behavior implementation
        protected override void OnAttachedTo(FlexGrid grid)
        {
            base.OnAttachedTo(grid);
            Grid = grid;
            InitializeGrid();
        }

        protected override void OnDetachingFrom(FlexGrid grid)
        {
            FinalizeGrid();
            Grid = null;
            base.OnDetachingFrom(grid);
        }
#endregion

        private void InitializeGrid()
        {
            Grid.ItemsSourceChanged += OnItemsSourceChanged;
            if (Grid.DataCollection != null)
            {
                Grid.DataCollection.CollectionChanged += OnDataCollectionChanged;
            }
            UpdateEmptyView();
        }

        private void FinalizeGrid()
        {
            Grid.ItemsSourceChanged -= OnItemsSourceChanged;
            if (Grid.DataCollection != null)
            {
                Grid.DataCollection.CollectionChanged -= OnDataCollectionChanged;
            }
        }

        private void OnItemsSourceChanged(object? sender, EventArgs e)
        {
            FinalizeGrid();
            InitializeGrid();
        }

        private void OnDataCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            UpdateEmptyView();
        }

        private void UpdateEmptyView()
        {
            if (EmptyView != null)
            {
                bool haveItems = HaveItems();
                if ((EmptyView.GetAlpha() == 1.0) == haveItems)
                {
                    EmptyView.SetAlpha(haveItems ? 0.0 : 1.0);
                    EmptyView.SetUserInteractionEnabled(!haveItems);
                }
                if (Grid != null && Grid.GetAlpha() == 1.0 != haveItems)
                {
                    Grid.SetAlpha(haveItems ? 1.0 : 0.0);
                }
            }
        }

        private bool HaveItems()
        {
            if (Grid == null)
                return false;
            if (Grid.DataCollection == null)
                return false;
            return Grid.DataCollection.Count > 0;
        }

    }
}
