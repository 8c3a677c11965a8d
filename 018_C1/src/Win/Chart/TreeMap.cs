/*
 * A tree map chart control that supplies data, bindings, labels and node events to a
 * TreeMapRenderer through the ITreeMap interface, and draws it with a render engine. The data
 * source can be any enumerable, and a source that raises collection or list change notifications
 * triggers a redraw when it changes. OnPaint binds the shared GraphicsRenderEngine to the paint
 * Graphics and renders at client size, while SaveImage renders the same tree into a fresh SVG or
 * bitmap engine. Clicks either select a data item by hit test, or, when MaxDepth is positive,
 * drill down and up by replacing the renderer's CurrentItems, which repaints the control.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.Chart.Localization;
using ImageFormat = C1.Chart.ImageFormat;

namespace C1.Win.Chart
{
    /// <summary>
    /// Represents a TreeMap chart control.
    /// </summary>
    [ToolboxItem(true), ToolboxBitmap(typeof(TreeMap), "FlexChart.png")]
    [C1Description("TreeMap", "Represents a TreeMap chart control.")]
    [Designer("C1.Win.Chart.Design.TreeMapDesigner, C1.Win.FlexChart.6.Design.Server, Version=6.0.20223.584")]
    public class TreeMap : FlexChartBase, C1.Chart.ITreeMap
    {
        #region fields
        /// <summary>
        /// Reused for every paint; OnPaint rebinds it to that paint's Graphics before rendering, so
        /// it holds no drawing surface between paints.
        /// </summary>
        private GraphicsRenderEngine _engine;
        /// <summary>
        /// Also assigned to the base Renderer property. It owns the processed tree and the current
        /// drill-down view that ProcessedItems and CurrentItems expose.
        /// </summary>
        private C1.Chart.TreeMapRenderer _renderer;
        private string _binding;
        private string _bindingName;
        private string _childItemsPath;
        private object _dataSource;
        private C1.Chart.TreeMapType _chartType;
        private DataLabel _dataLabel;
        /// <summary>
        /// Holds a data item, not a tree node, and changes are detected by reference comparison.
        /// </summary>
        private object _selectedItem;
        /// <summary>
        /// A positive value attaches the click handler that drills down and up; zero or negative
        /// detaches it.
        /// </summary>
        private int _maxDepth;
        /// <summary>
        /// Built once on first use, and returned only in design mode while DataSource is null.
        /// </summary>
        private object[] _designTimeData;
        #endregion

        #region ctors / dtor
        /// <summary>
        /// Initializes a new instance of the <see cref="TreeMap"/> class.
        /// </summary>
        public TreeMap()
        {
            C1.Util.Licensing.ProviderInfo.Validate(typeof(TreeMap), this);

            _engine = new GraphicsRenderEngine();
            // The renderer is created with this control as its ITreeMap, so it reads Items,
            // Binding and BindingName from here and calls back into the node and label rendering
            // hooks.
            this.Renderer = _renderer = new C1.Chart.TreeMapRenderer(this);
            // Defaults: a centered label with the "{name}" format and a tooltip with "{value}";
            // both strings are handed to the chart as is.
            _dataLabel = new DataLabel(this, C1.Chart.LabelPosition.Center, "{name}");
            this.ToolTip.Content = "{value}";
        }
        #endregion

        #region public API

        /// <summary>
        /// Gets or sets the name of the property of the data item that contains the chart value.
        /// </summary>
        [C1Description("TreeMap.Binding", "Gets or sets the name of the property of the data item that contains the chart value.")]
        public string Binding
        {
            get
            {
                return _binding;
            }
            set
            {
                // Strings compare by value, so assigning an equal name skips the redraw.
                if (_binding != value)
                {
                    _binding = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that contains the name of the data item.
        /// </summary>
        [C1Description("TreeMap.BindingName", "Gets or sets the name of the property that contains the name of the data item.")]
        public string BindingName
        {
            get
            {
                return _bindingName;
            }
            set
            {
                if (_bindingName != value)
                {
                    _bindingName = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property of collection that contains child items.
        /// </summary>
        [C1Description("TreeMap.ChildItemsPath", "Gets or sets the name of the property of collection that contains child items.")]
        public string ChildItemsPath
        {
            get
            {
                return _childItemsPath;
            }
            set
            {
                if (_childItemsPath != value)
                {
                    _childItemsPath = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the collection of objects that contains the data for tree map chart.
        /// </summary>
        [C1Description("TreeMap.DataSource", "Gets or sets the collection of objects that contains the data for tree map chart.")]
        [TypeConverter(typeof(DataSourceConverter))]
        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                // Object comparison is by reference, so assigning the same collection again does
                // nothing and never subscribes twice.
                if (_dataSource != value)
                {

                    // Handlers are removed from the old source before it is replaced, so its later
                    // changes stop redrawing this chart. A source that implements both interfaces
                    // gets both handlers.
                    System.Collections.Specialized.INotifyCollectionChanged col = _dataSource as System.Collections.Specialized.INotifyCollectionChanged;
                    if (col != null)
                    {
                        col.CollectionChanged -= CollectionChanged;
                    }
                    System.ComponentModel.IBindingList bl = _dataSource as System.ComponentModel.IBindingList;
                    if (bl != null)
                    {
                        bl.ListChanged -= ListChanged;
                    }

                    _dataSource = value;

                    col = _dataSource as System.Collections.Specialized.INotifyCollectionChanged;
                    if (col != null)
                    {
                        col.CollectionChanged += CollectionChanged;
                    }
                    bl = _dataSource as System.ComponentModel.IBindingList;
                    if (bl != null)
                    {
                        bl.ListChanged += ListChanged;
                    }

                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the chart type.
        /// </summary>
        [C1Description("TreeMap.ChartType", "Gets or sets the chart type.")]
        public C1.Chart.TreeMapType ChartType
        {
            get
            {
                return _chartType;
            }
            set
            {
                if(_chartType != value)
                {
                    _chartType = value;
                    Redraw();
                }
            }
        }


        /// <summary>
        /// Gets the data label for data items.
        /// </summary>
        [C1Description("TreeMap.DataLabel", "Gets the data label for data items.")]
        public DataLabel DataLabel
        {
            get 
            { 
                return _dataLabel; 
            }
        }

        /// <summary>
        /// Gets or sets the selected data item.
        /// </summary>
        [C1Description("TreeMap.SelectedItem", "Gets or sets the selected data item.")]
        [Browsable(false)]
        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                // SelectionChanged is raised before the redraw, and only when the reference
                // differs; assigning null clears the selection.
                if(_selectedItem != value)
                {
                    _selectedItem = value;
                    OnSelectionChanged(EventArgs.Empty);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum number of displayed node levels.
        /// </summary>
        [C1Description("TreeMap.MaxDepth", "Gets or sets the maximum number of displayed node levels.")]
        public int MaxDepth
        {
            get
            {
                return _maxDepth;
            }
            set
            {
                if (_maxDepth != value)
                {
                    _maxDepth = value;

                    // Removing before adding keeps exactly one registration when MaxDepth moves
                    // between positive values, for example from 2 to 3. Removing a handler that is
                    // not attached has no effect.
                    if(_maxDepth > 0)
                    {
                        MouseClick -= TreeMap_MouseClick;
                        MouseClick += TreeMap_MouseClick;
                    }
                    else
                    {
                        MouseClick -= TreeMap_MouseClick;
                    }
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Fires before rendering node.
        /// </summary>
        [C1Description("TreeMap.NodeRendering", "Fires before rendering node.")]
        public event EventHandler<RenderNodeEventArgs> NodeRendering;

        /// <summary>
        /// Fires after rendering node.
        /// </summary>
        [C1Description("TreeMap.NodeRendered", "Fires after rendering node.")]
        public event EventHandler<RenderNodeEventArgs> NodeRendered;
        #endregion

        #region overrides
        IEnumerable C1.Chart.ITreeMap.Items
        {
            get
            {
                // Only in the designer with no DataSource: three sample items with Name and Value
                // properties, so the design surface shows something.
                if (DesignMode && DataSource == null)
                {
                    if (_designTimeData == null)
                    {
                        _designTimeData = new[] { new { Name = "Group1", Value = "15" }, new { Name = "Group2", Value = "12" }, new { Name = "Group3", Value = "8" } };
                    }
                    return _designTimeData;
                }
                // A DataSource that is not IEnumerable yields null here.
                return DataSource as IEnumerable;
            }
        }
        string C1.Chart.ITreeMap.Binding
        {
            get
            {
                // The design-time fallback "Value" matches the sample items' value property.
                if (DesignMode && string.IsNullOrEmpty(Binding))
                {
                    return "Value";
                }
                return Binding;
            }
        }
        string C1.Chart.ITreeMap.BindingName
        {
            get
            {
                // Falls back to "Name" under the same condition as the Binding fallback, which is
                // an empty Binding, matching the sample items' name property.
                if (DesignMode && string.IsNullOrEmpty(Binding))
                {
                    return "Name";
                }
                return BindingName;
            }
        }
        C1.Chart.IDataLabel C1.Chart.ITreeMap.DataLabel
        {
            get
            {
                return this.DataLabel;
            }
        }
        string[] C1.Chart.ITreeMap.GetLegendLabels()
        {
            return _renderer.GetLegendLabels(); 
        }
        /// <summary>
        /// Hit test method that returns information about point and series.
        /// </summary>
        public override C1.Chart.HitTestInfo HitTest(Point pt)
        {
            // Converts the WinForms point to the chart point type and delegates the whole hit test
            // to the renderer.
            return _renderer.HitTest(new C1.Chart._Point(pt.X, pt.Y));
        }
        /// <summary>
        /// Overridden event handler for control drawing and layout adjustment.
        /// </summary>
        /// <param name="pe"></param>
        protected override void OnPaint(PaintEventArgs pe)
        {
            base.OnPaint(pe);
            // base.OnPaint runs first; the engine is then bound to this Graphics before anything
            // is rendered.
            _engine.SetGraphics(pe.Graphics);

            // Only HighSpeed turns smoothing off; every other mode draws antialiased.
            if (this.SmoothingMode == ChartSmoothingMode.HighSpeed)
            {
                pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.None;
            }
            else
            {
                pe.Graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            }

            _renderer.Render(_engine, ClientSize.Width, ClientSize.Height);
        }
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The layout depends on the client size, so the whole control is repainted after a
            // resize.
            this.Invalidate();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            // Clicks select items only in Point selection mode; in other modes the click raises
            // the event and nothing else happens.
            if(this.SelectionMode == C1.Chart.ChartSelectionMode.Point)
            {
                HandleSelection(e.X, e.Y);
            }
        }

        void HandleSelection(int x, int y)
        {
            var res = this.HitTest(new Point(x, y));
            // A hit counts only when its distance is below 2. For example, a distance of 0 selects
            // res.Item, a distance of 5 sets SelectedItem to null, and a miss therefore clears any
            // selection.
            if (res.Item != null && res.Distance < 2)
            {
                SelectedItem = res.Item;
            }
            else 
            {
                SelectedItem = null;
            }
        }

        protected override string GetContent(C1.Chart.HitTestInfo hti, string s)
        {
            // Expanding the tooltip text for a hit is left entirely to the renderer.
            return _renderer.GetContent(hti, s);
        }

        /// <summary>
        /// Always lets the label draw and leaves its text unchanged.
        /// </summary>
        bool C1.Chart.ITreeMap.OnLabelRendering(C1.Chart.IRenderEngine engine, ref string text, object item, C1.Chart._Point pt)
        {
            return true;
        }
        void C1.Chart.ITreeMap.OnLabelRendered(C1.Chart.IRenderEngine engine, string text, object item, C1.Chart._Point pt)
        {
            // nop
        }

        // notifications from the list on changes                
        private void CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // Any kind of change (add, remove, reset) redraws the whole chart; no incremental
            // update is attempted.
            Redraw();
        }
        private void ListChanged(object sender, ListChangedEventArgs e)
        {
            Redraw();
        }
        #endregion

        #region image saving
        /// <summary>
        /// Saves image to stream.
        /// </summary>
        /// <param name="stream">Stream.</param>
        /// <param name="fmt">Format.</param>
        /// <param name="w">Image width.</param>
        /// <param name="h">Image height.</param>
        public void SaveImage(Stream stream, ImageFormat fmt, int w, int h)
        {
            // The SVG path paints a background rectangle in BackColor, clears the fill so the tree
            // shapes are not filled with it, renders, then writes the SVG text. Disposing the
            // StreamWriter also closes the caller's stream.
            if (fmt == ImageFormat.Svg)
            {
                var engine = new SvgRenderEngine(w, h);
                using (var brush = new SolidBrush(this.BackColor))
                {
                    engine.SetFill(brush);
                    engine.DrawRect(0, 0, w, h);
                    engine.SetFill(null);
                }
                _renderer.Render(engine, w, h);
                using (StreamWriter tw = new StreamWriter(stream))
                {
                    tw.Write(engine.ToString());
                }
            }
            else
            {
                // The raster path fills the bitmap with BackColor and renders through a separate
                // engine, so the control's paint engine is not rebound. The Graphics is disposed
                // before saving, and a format other than Png or Jpg writes nothing.
                var bmp = new Bitmap(w, h);
                using (Graphics g = Graphics.FromImage(bmp))
                {
                    using (var brush = new SolidBrush(this.BackColor))
                    {
                        g.FillRectangle(brush, 0, 0, w, h);
                    }
                    var engine = new GraphicsRenderEngine();
                    engine.SetGraphics(g);
                    _renderer.Render(engine, w, h);
                }
                if (fmt == ImageFormat.Png) bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Png);
                else if (fmt == ImageFormat.Jpg) bmp.Save(stream, System.Drawing.Imaging.ImageFormat.Jpeg);                
            }
        }
        #endregion

        #region Helpers

        /// <summary>
        /// Left click drills down. The hit's data item is mapped to its node in the processed tree,
        /// and only nodes with children react. With MaxDepth below 2 (here 1, since the handler
        /// needs a positive MaxDepth), the node's children become the view; otherwise the node
        /// itself does. Example: MaxDepth 1 and a group with 3 children gives a view of those 3
        /// nodes.
        /// </summary>
        private void TreeMap_MouseClick(object sender, MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                var hitRes = _renderer.HitTest(new C1.Chart._Point(e.X, e.Y));
                if (hitRes.Distance < 2)
                {
                    C1.Chart.TreeItem item = GetViewItem(this.ProcessedItems, hitRes.Item);
                    if (item != null && item.Items.Any())
                    {

                        var items = new List<C1.Chart.TreeItem>();
                        if (MaxDepth < 2 && item.Items != null && item.Items.Any())
                        {
                            items.AddRange(item.Items);
                        }
                        else
                        {
                            items.Add(item);
                        }
                        this.CurrentItems = items;
                        return;
                    }
                }
            }
            // Right click goes up one level, starting from the first node of the current view;
            // with no current view it does nothing.
            if (e.Button == MouseButtons.Right)
            {
                {
                    if (this.CurrentItems == null)
                        return;
                    var item = this.CurrentItems.FirstOrDefault();
                    if (item != null && item.ParentItem != null)
                    {
                        var items = new List<C1.Chart.TreeItem>();
                        // With MaxDepth below 2 the view becomes the grandparent's children, the
                        // level that holds the parent. If the grandparent is missing or has no
                        // children, an empty list is still assigned.
                        if (MaxDepth < 2)
                        {
                            if (item.ParentItem.ParentItem != null && item.ParentItem.ParentItem.Items.Any())
                            {
                                items.AddRange(item.ParentItem.ParentItem.Items);
                            }
                        }
                        else
                        {
                            items.Add(item.ParentItem);
                        }
                        this.CurrentItems = items;
                        return;
                    }
                    // The first node has no parent, so the view is cleared to null.
                    this.CurrentItems = null;
                }
            }
        }

        /// <summary>
        /// Depth-first search. It first looks for a node at this level whose OriginalItem or
        /// OriginalFlatItems equals dataItem by reference, then recurses into each node's children
        /// in order. It returns the first match, or null when none is found.
        /// </summary>
        C1.Chart.TreeItem GetViewItem(List<C1.Chart.TreeItem> items, object dataItem)
        {
            C1.Chart.TreeItem result = null;
            result = items.Where(p => p.OriginalItem == dataItem || p.OriginalFlatItems == dataItem).FirstOrDefault();
            if (result == null)
            {
                foreach (var parentItem in items)
                {
                    result = GetViewItem(parentItem.Items, dataItem);
                    if (result != null)
                        break;
                }
            }
            return result;
        }
        #endregion

        #region node rendering
        void C1.Chart.ITreeMap.OnNodeRendering(C1.Chart.IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
        {
            // Event args are only allocated when a handler is attached, so plain rendering creates
            // no object per node.
            if (NodeRendering != null)
            {
                // Handlers receive the renderer's engine, so they can draw on the same surface
                // before the node is drawn.
                var ea = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
                this.NodeRendering(this, ea);
            }
        }

        void C1.Chart.ITreeMap.OnNodeRendered(C1.Chart.IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
        {
            if (NodeRendered != null)
            {
                // Raised after the node is drawn, with the same rectangle, depth and title flag as
                // NodeRendering.
                var ea = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
                this.NodeRendered(this, ea);
            }
        }
        #endregion

        internal List<C1.Chart.TreeItem> ProcessedItems
        {
            get
            {
                return this._renderer.ProcessedItems;
            }
        }

        internal List<C1.Chart.TreeItem> CurrentItems
        {
            get
            {                
                return this._renderer.CurrentItems;
            }
            set
            {
                // The view state lives in the renderer; the control is invalidated so the new
                // level paints at once.
                this._renderer.CurrentItems = value;
                this.Invalidate();
            }
        }
    }
}
