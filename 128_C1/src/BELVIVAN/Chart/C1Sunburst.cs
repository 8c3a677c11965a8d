/*
 * Draws a sunburst chart on top of FlexPie. CreateChartRenderer creates a SunburstRenderer, and
 * every later call goes through it. Bind turns the hierarchical ItemsSource into name,
 * legend-label and value lists, and the IPieChart getters hand these back as arrays. When
 * Drilldown is on, a left click replaces the renderer's CurrentItems with the clicked node's
 * children and a right click moves back up a level. Each change to CurrentItems redraws the chart.
 * Bind, GetItem, GetTreeItem and the drilldown members all use _render without a null check, so
 * the renderer must be created before any of them run.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using C1.Chart;
using System.Windows.Input;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents the C1Sunburst chart control.  
    /// </summary>    
    public class C1Sunburst : FlexPie, IPieChart, ISunburst
    {
        /// <summary>
        /// Assigned only in CreateChartRenderer and dereferenced without a null check by Bind,
        /// GetItem, GetTreeItem, CurrentItems and OriginalItems.
        /// </summary>
        SunburstRenderer _render;
        /// <summary>
        /// Filled together with _legendLabels and _values by Bind through out parameters. All three
        /// stay null until the first Bind, and the IPieChart getters return null until then.
        /// </summary>
        List<String> _names;
        List<string> _legendLabels;
        List<double> _values;

        /// <summary>
        /// Identifies the <see cref="C1Sunburst.Drilldown"/> dependency property.
        /// </summary>
        public static readonly DependencyProperty DrilldownProperty =
            DependencyProperty.Register(
            "Drilldown", typeof(bool), typeof(C1Sunburst), new PropertyMetadata(false, (o, e) =>
            {
                var chart = o as C1Sunburst;
                if (chart!=null)
                {
                    // Removing the handler before adding it keeps it attached at most once, so a
                    // single click never runs the drilldown twice.
                    if (Convert.ToBoolean(e.NewValue))
                    {
                        chart.MouseDown -= chart.Sun_MouseDown;
                        chart.MouseDown += chart.Sun_MouseDown;
                    }
                    else
                    {
                        chart.MouseDown -= chart.Sun_MouseDown;
                    }
                   
                }
            }));

        /// <summary>
        ///     Identifies the <see cref="ChildItemsPath"/> DependencyProperty
        /// </summary>
        public static readonly DependencyProperty ChildItemsPathProperty =
            DependencyProperty.Register(
                "ChildItemsPath",
                typeof(string),
                typeof(C1Sunburst),
                new PropertyMetadata(string.Empty));

        /// <summary>
        /// Initializes a new instance of the <see cref="C1Sunburst"/> class.
        /// </summary>
        public C1Sunburst()
        {
        }

        /// <summary>
        /// Gets or sets whether to enable drilldown functionality or not.
        /// </summary>
        public bool Drilldown
        {
            get { return (bool)GetValue(DrilldownProperty); }
            set { SetValue(DrilldownProperty, value); }
        }

        /// <summary>
        /// Gets or sets an item indicates the Path of ChildItems 
        /// </summary>
        public string ChildItemsPath
        {
            get { return (string)GetValue(ChildItemsPathProperty); }
            set { SetValue(ChildItemsPathProperty, value); }
        }

        string[] IPieChart.GetLegendLabels()
        {            
            // ToArray returns a new array on each call, so callers cannot change the cached list
            // through it.
            if (_legendLabels != null)
                return _legendLabels.ToArray();
            return null;
        }


        double[] IPieChart.GetValues()
        {
            if (_values != null)
                return _values.ToArray();
            return null;
        }

        string[] IPieChart.GetNames()
        {
            if (_names != null)
                return _names.ToArray();
            return null;
        }

        object IPieChart.GetItem(int i)
        {
            // The renderer resolves the i-th item using the current ChildItemsPath, which is an
            // empty string by default.
            return _render.GetItem(ChildItemsPath, i);
        }

        TreeItem ISunburst.GetTreeItem(int i)
        {
            return _render.GetTreeItem(i);
        }

        protected override void Bind()
        {                        
            // Rebuilds all three cached lists in one call from ItemsSource, Binding, BindingName
            // and ChildItemsPath, replacing the output of any earlier Bind.
            _render.PrepareHierarchicalItems(ItemsSource, Binding, BindingName, ChildItemsPath,
                out _names, out _legendLabels, out _values);            
        }

        internal override PieRenderer CreateChartRenderer()
        {
            _render = new SunburstRenderer(this);
            return _render;
        }

        private void Sun_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Drilldown is ignored while any selection mode is active, which leaves clicks to
            // selection handling.
            if (SelectionMode != ChartSelectionMode.None)
                return;
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // zoom in
                var hit = HitTest(e.GetPosition(this));
                // A click counts as a hit only when the reported distance to a segment is below 2.
                if (hit.Distance < 2)
                {
                    // The hit gives back the data object. GetViewItem finds the TreeItem that
                    // wraps it, and a leaf with no children leaves the view unchanged.
                    var item = GetViewItem(CurrentItems, hit.Item);
                    if (item!=null && item.Items.Any())
                    {
                        CurrentItems = item.Items;
                    }
                }
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                // This is a reference comparison: when the top level is already shown there is
                // nothing to go back from.
                if (CurrentItems == OriginalItems)
                    return;
                var item = CurrentItems.FirstOrDefault();
                // The shown items are children of one parent, so that parent's parent's Items is
                // the level one step up. For example, with B's children shown and B under A, a
                // right click shows A's children, B among them. Without such a grandparent, the
                // view resets to the original top level.
                if (item != null && item.ParentItem != null && item.ParentItem.ParentItem!=null && 
                    item.ParentItem.ParentItem.Items.Any())
                {
                    CurrentItems = item.ParentItem.ParentItem.Items;
                }
                else
                {
                    // zoom out
                    CurrentItems = OriginalItems;
                }
            }
        }

        /// <summary>
        /// Checks every item at this level first, matching the data object by reference against
        /// OriginalItem or OriginalFlatItems. It then recurses into each child list in order and
        /// stops at the first match. It returns null when nothing in the subtree matches.
        /// </summary>
        TreeItem GetViewItem(List<TreeItem> items, object dataItem)
        {
            TreeItem result = null;
            result = items.Where(p => p.OriginalItem == dataItem || p.OriginalFlatItems == dataItem).FirstOrDefault();
            if (result == null)
            {
                foreach (var item in items)
                {
                    result = GetViewItem(item.Items, dataItem);
                    if (result != null)
                        break;
                }
            }
            return result;
        }

        internal List<TreeItem> CurrentItems
        {
            get
            {
                return _render.CurrentItems;
            }
            set
            {
                _render.CurrentItems = value;
                // Setting the list on the renderer alone does not redraw; Invalidate makes the new
                // level appear.
                this.Invalidate();
            }
        }

        internal List<TreeItem> OriginalItems
        {
            get
            {
                // The full top-level list built by the renderer, which a right click falls back
                // to.
                return _render.OriginalItems;
            }
        }
    }
}
