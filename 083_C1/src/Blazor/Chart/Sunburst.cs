/*
 * Hierarchical pie (sunburst) chart built on `FlexPie`. Data flows into it through the
 * `IPieChart`/`ISunburst` members. Changing `ChildItemsPath` marks the data dirty and redraws.
 * Each pie getter calls `Bind` first when dirty. `Bind` passes the items source, value binding,
 * name binding and child path to the `SunburstRenderer` created by `CreateChartRenderer`. The
 * renderer fills the name, label and value lists and keeps the tree items that the remaining
 * members read back.
 */
using C1.Chart;
using Microsoft.AspNetCore.Components;
using System.ComponentModel;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.Chart
{
    /// <summary>
    /// The Sunburst control.
    /// </summary>
    [ToolboxItem(true)]
    [System.ComponentModel.LicenseProvider]
    public class Sunburst : FlexPie, ISunburst
    {
        private string _childItemsPath;

        /// <summary>
        /// Gets or sets the property path used to retrieve the values for hierarchical sunburst binding.
        /// </summary>
        [Parameter]
        public string ChildItemsPath
        {
            get { return _childItemsPath; }
            set
            {
                // Only an actual change marks the data dirty and redraws.
                if (_childItemsPath != value)
                {
                    _childItemsPath = value;
                    _dirty = true;
                    Redraw();
                }
            }
        }

        #region ISunburst Members
        /// <summary>
        /// Filled together through the out parameters of `PrepareHierarchicalItems` in `Bind`, and
        /// read back as arrays by the `IPieChart` getters.
        /// </summary>
        private List<string> _names;
        private List<string> _legendLabels;
        private List<double> _values;
        /// <summary>
        /// Each getter rebinds first when dirty, then returns a new array copy. The result is null
        /// if no successful bind has filled the list yet.
        /// </summary>
        string[] C1.Chart.IPieChart.GetLegendLabels()
        {
            if (_dirty)
            {
                Bind();
            }

            return _legendLabels == null ? null : _legendLabels.ToArray();
        }

        double[] C1.Chart.IPieChart.GetValues()
        {
            if (_dirty)
            {
                Bind();
            }

            return _values == null ? null : _values.ToArray();
        }

        string[] C1.Chart.IPieChart.GetNames()
        {
            if (_dirty)
            {
                Bind();
            }

            return _names == null ? null : _names.ToArray();
        }

        /// <summary>
        /// Does not check `_dirty`, so it reads whatever the renderer holds from the last bind.
        /// </summary>
        object C1.Chart.IPieChart.GetItem(int i)
        {
            return ((SunburstRenderer)_renderer).GetItem(ChildItemsPath, i);
        }

        TreeItem ISunburst.GetTreeItem(int i)
        {
            return ((SunburstRenderer)_renderer).GetTreeItem(i);
        }

        /// <summary>
        /// Default implementation of binding processing, invoked after ItemsSource and Binding properties has been changed.
        /// </summary>
        protected override void Bind()
        {
            var binding = Binding;
            var bName = BindingName;

            // Items that are already pie slices are always read through their `Value` and `Name`
            // properties, whatever `Binding` and `BindingName` say.
            if (ItemsSource is IEnumerable<FlexPieSlice>)
            {
                binding = "Value";
                bName = "Name";
            }

            // When the source or either binding is null, the lists keep their previous contents,
            // yet `_dirty` is still cleared below.
            if (ItemsSource != null && binding != null && bName != null)
            {
                ((SunburstRenderer)_renderer).PrepareHierarchicalItems(ItemsSource, binding, bName, ChildItemsPath, out _names, out _legendLabels, out _values);
            }

            _dirty = false;
        }
        #endregion
        internal override PieRenderer CreateChartRenderer()
        {
            return new SunburstRenderer(this);
        }

        /// <summary>
        /// Depth-first search. It checks the current level for an item whose `OriginalItem` or
        /// `OriginalFlatItems` is the same reference, then recurses into each child's `Items` in
        /// order. It returns the first match, or null.
        /// </summary>
        private TreeItem GetViewItem(List<TreeItem> items, object dataItem)
        {
            TreeItem result = null;
            result = items.Where(p => p.OriginalItem == dataItem || p.OriginalFlatItems == dataItem).FirstOrDefault();
            if (result == null)
            {
                foreach (var ti in items)
                {
                    result = GetViewItem(ti.Items, dataItem);
                    if (result != null)
                    {
                        break;
                    }
                }
            }

            return result;
        }

        internal List<TreeItem> CurrentItems
        {
            get => ((SunburstRenderer)_renderer).CurrentItems;
            // Replacing the renderer's current items redraws at once.
            set
            {
                ((SunburstRenderer)_renderer).CurrentItems = value;
                Redraw();
            }
        }

        internal List<TreeItem> OriginalItems
        {
            get => ((SunburstRenderer)_renderer).OriginalItems;
        }
    }
}
