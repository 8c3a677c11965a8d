/*
 * Sunburst chart built on FlexPie that reads hierarchical data and lets the user drill into it and
 * back out. Bind hands the data source, the value and name bindings and ChildItemsPath to the
 * SunburstRenderer, which fills the name, legend-label and value lists. The IPieChart getters call
 * Bind first whenever _dirty is set, and setting ChildItemsPath sets it again. With Drilldown on,
 * mouse clicks change the renderer's CurrentItems: a left click descends into the clicked
 * segment's children, and a right click moves back up one level.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Chart;
using C1.Win.Chart;
using C1.Win.Chart.Localization;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a Sunburst chart control.
    /// </summary>
    [ToolboxItem(true),
    Designer("C1.Win.Design.C1ControlDesigner, C1.Win.Design.6, Version=6.0.20223.584"),
    #region bitmap
    ToolboxBitmap(typeof(FlexChart), "FlexChart.png"),
    #endregion bitmap
    C1Description("Sunburst", "Represents a Sunburst chart control.")]
    public class Sunburst : FlexPie, ISunburst
    {
        /// <summary>
        /// These lists are filled only by Bind through PrepareHierarchicalItems, and the getters
        /// hand out array copies of them.
        /// </summary>
        List<string> _names;
        List<string> _legendLabels;
        List<double> _values;
        string _childItemsPath;
        /// <summary>
        /// Gets or sets the name of the property (or properties) used to generate child items in hierarchical data. 
        /// Set this property to a string to specify the name of the property that contains an item's child items (e.g. Items).
        /// If items at different levels child items with different names, then set this property to an array containing the names of the properties.
        /// that contains child items at each level. (e.g. "accounts,checks,earnings")
        /// </summary>
        [C1Description("Sunburst.ChildItemsPath", "Gets or sets the name of the property (or properties) used to generate child items in hierarchical data. Set this property to a string to specify the name of the property that contains an item's child items (e.g. Items). If items at different levels child items with different names, then set this property to an array containing the names of the properties. that contains child items at each level. (e.g. \"accounts,checks,earnings\")")]
        public string ChildItemsPath
        {
            get { return _childItemsPath; }
            set
            {
                if (_childItemsPath != value)
                {
                    _childItemsPath = value;
                    // Marking the chart dirty makes the next getter call rebuild the lists with
                    // the new path before drawing.
                    _dirty = true;
                    Redraw();
                }
            }
        }
        #region ISunburst implementation
        string[] IPieChart.GetLegendLabels()
        {
            if (_dirty)
                Bind();
            if (_legendLabels != null)
                return _legendLabels.ToArray();
            return null;
        }

        double[] IPieChart.GetValues()
        {
            if (_dirty)
                Bind();
            if (_values != null)
                return _values.ToArray();
            return null;
        }
        string[] IPieChart.GetNames()
        {
            if (_dirty)
                Bind();
            if (_names != null)
            {
                return _names.ToArray();
            }
            return null;
        }
        object IPieChart.GetItem(int i)
        {
            return (_renderer as SunburstRenderer).GetItem(ChildItemsPath, i);
        }
        TreeItem ISunburst.GetTreeItem(int i)
        {
            return (_renderer as SunburstRenderer).GetTreeItem(i);
        }
        #endregion ISunburst implementation

        protected override void Bind()
        {
            string valueb = this.Binding;
            string nameb = this.BindingName;
            // Slice collections are always read through their Value and Name properties, ignoring
            // Binding and BindingName.
            if (DataSource is IEnumerable<FlexPieSlice>)
            {
                valueb = "Value";
                nameb = "Name";
            }
            // Without a source or either binding the previous lists are kept, but _dirty is still
            // cleared.
            if (this.DataSource != null && valueb != null && nameb != null)
            {
                (_renderer as SunburstRenderer).PrepareHierarchicalItems(DataSource, valueb, nameb, ChildItemsPath, out _names, out _legendLabels, out _values);
            }
            _dirty = false;
        }

        internal override PieRenderer CreateChartRenderer()
        {
            return new SunburstRenderer(this);
        }
        /// <summary>
        /// False by default, so no click handler is attached until Drilldown is set.
        /// </summary>
        bool drilldown;
        /// <summary>
        /// Gets or sets a value indicating whether enables drill-down and drill-up behavior when clicking on theSunburst's segments by mouse.
        /// </summary>
        public bool Drilldown
        {
            get { return this.drilldown; }
            set
            {
                if (this.drilldown != value)
                {
                    this.drilldown = value;
                    if (value)
                    {
                        // Removing the handler first ensures it is never attached twice.
                        this.MouseClick -= Sunburst_MouseClick;
                        this.MouseClick += Sunburst_MouseClick;
                    }
                    else
                    {
                        this.MouseClick -= Sunburst_MouseClick;
                    }
                }
            }
        }
        void Sunburst_MouseClick(object sender, MouseEventArgs e)
        {
            // Drilling is off whenever a selection mode is set, so clicks keep selecting segments.
            if (SelectionMode != ChartSelectionMode.None)
            {
                return;
            }
            if (e.Button == System.Windows.Forms.MouseButtons.Left)
            {
                var info = _renderer.HitTest(new C1.Chart._Point(e.X, e.Y));
                // A hit-test distance under 2 counts as a click on a segment, and only segments
                // that have children change the view.
                if (info.Distance < 2)
                {
                    var item = GetViewItem(CurrentItems, info.Item);
                    if (item != null && item.Items.Any())
                    {
                        this.CurrentItems = item.Items;
                    }
                }
            }
            else if (e.Button == System.Windows.Forms.MouseButtons.Right)
            {
                if (CurrentItems == OriginalItems)
                {
                    return;
                }
                // CurrentItems are the children of p.ParentItem, so that item's own parent holds
                // the list shown before the drill-down. Without such a parent the view returns to
                // the top level.
                var p = CurrentItems.FirstOrDefault();
                if (p != null && p.ParentItem != null && p.ParentItem.ParentItem != null && p.ParentItem.ParentItem.Items.Any())
                {
                    this.CurrentItems = p.ParentItem.ParentItem.Items;
                }
                else
                {
                    this.CurrentItems = OriginalItems;
                }
            }
        }
        /// <summary>
        /// Searches depth-first for the tree item whose original or flat item is the same reference
        /// as dataItem. Each level is scanned before recursing into the children, and null means no
        /// match.
        /// </summary>
        TreeItem GetViewItem(List<TreeItem> items, object dataItem)
        {
            TreeItem t = null;
            t = items.Where(p => p.OriginalItem == dataItem || p.OriginalFlatItems == dataItem).FirstOrDefault();
            if (t == null)
            {
                foreach (var i in items)
                {
                    t = GetViewItem(i.Items, dataItem);
                    if (t != null) break;
                }
            }
            return t;
        }

        internal List<TreeItem> CurrentItems
        {
            get { return ((SunburstRenderer)_renderer).CurrentItems; }
            set
            {
                ((SunburstRenderer)_renderer).CurrentItems = value;
                // Repaints so the chart shows the new level.
                Invalidate();
            }
        }
        internal List<TreeItem> OriginalItems
        {
            get { return ((SunburstRenderer)_renderer).OriginalItems; }
        }
    }
}
