/*
 * Blazor treemap component that holds binding settings and a hierarchical data source, and hands
 * layout, drawing, hit testing and legend labels to a TreeMapRenderer. Most parameter setters
 * compare the new value and call Redraw only when it changed. ItemsSource moves
 * change-notification subscriptions from the old source to the new one, so edits to the data also
 * redraw. A click in point selection mode hit-tests and sets SelectedItem. During drawing the
 * renderer calls back through ITreeMap, which attaches tooltips and raises NodeRendering and
 * NodeRendered.
 */
using C1.Chart;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;
using System.Drawing;
using System.Xml.Linq;
using static C1.Chart.HitTestInfo;

namespace C1.Blazor.Chart
{
    [LicenseProvider]
    [ToolboxItem(true)]
    public class TreeMap : FlexChartBase, ITreeMap
    {
        /// <summary>
        /// Created once in the constructor and passed this chart, so every ITreeMap member below is
        /// reachable from the renderer.
        /// </summary>
        TreeMapRenderer _renderer;
        string _binding;
        string _bindingName;
        string _childItemsPath;
        object _dataSource;
        TreeMapType _chartType;
        DataLabel _dataLabel;
        object _selectedItem;
        /// <summary>
        /// Starts at 0 and is only stored here; the renderer is the code that interprets it.
        /// </summary>
        int _maxDepth;

        /// <summary>
        /// Initializes a new instance of the <see cref="TreeMap"/> class.
        /// </summary>
        public TreeMap() : base()
        {
            _renderer = new TreeMapRenderer(this);
            // By default labels are centred in each node and show the item name.
            _dataLabel = new DataLabel(this, LabelPosition.Center, "{name}");
            // The default tooltip template combines name and value; SetTooltip formats it through
            // GetContent.
            Tooltip = "{name} {value}";
        }

        #region object model

        /// <summary>
        /// Gets or sets the name or index of the property to bind to values. 
        /// </summary>
        [Parameter]
        public string Binding
        {
            get { return _binding; }
            set
            {
                if (_binding != value)
                {
                    _binding = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property containing item names.
        /// </summary>
        [Parameter]
        public string BindingName
        {
            get { return _bindingName; }
            set
            {
                if (_bindingName != value)
                {
                    _bindingName = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the name of the property that stores child items.
        /// </summary>
        [Parameter]
        public string ChildItemsPath
        {
            get { return _childItemsPath; }
            set
            {
                if (_childItemsPath != value)
                {
                    _childItemsPath = value;
                    this.Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the data source for the chart.
        /// </summary>
        /// <remarks>
        ///  The data source property supports standard IEnumerable or IAsyncEnumerable objects.
        /// </remarks>
        [Parameter]
        public object ItemsSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                if (_dataSource != value)
                {
                    // The handlers are detached from the old source before the field is replaced.
                    // Otherwise changes to a source that is no longer shown would keep triggering
                    // redraws.
                    var coll = _dataSource as INotifyCollectionChanged;
                    if (coll != null)
                    {
                        coll.CollectionChanged -= CollectionChanged;
                    }
                    var bl = _dataSource as IBindingList;
                    if (bl != null)
                    {
                        bl.ListChanged -= ListChanged;
                    }
                    _dataSource = value;
                    // A source can implement both INotifyCollectionChanged and IBindingList, and
                    // then both handlers are attached.
                    coll = _dataSource as INotifyCollectionChanged;
                    if (coll != null)
                    {
                        coll.CollectionChanged += CollectionChanged;
                    }
                    bl = _dataSource as IBindingList;
                    if (bl != null)
                    {
                        bl.ListChanged += ListChanged;
                    }

                    //update chart
                    this.Redraw();
                }
            }
        }
        /// <summary>
        /// Gets or sets the chart type.
        /// </summary>
        [Parameter]
        public TreeMapType ChartType
        {
            get { return _chartType; }
            set
            {
                if (_chartType != value)
                {
                    _chartType = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the content of the <see cref="TreeMap"/> labels.
        /// </summary>
        public DataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }
            set
            {
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    // The assigned label is re-pointed at this chart. Unlike the other setters,
                    // this one does not call Redraw.
                    _dataLabel.Chart = this;
                }
            }
        }

        /// <summary>
        /// Gets or sets a content producing tree map label.
        /// </summary>
        [Parameter]
        public RenderFragment Label { get; set; }

        /// <summary>
        /// Gets or sets the selected data item.
        /// </summary>
        public object SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                if (_selectedItem != value)
                {
                    _selectedItem = value;
                    // Selection listeners run before the redraw, so they see the new SelectedItem
                    // first.
                    OnSelectionChanged(EventArgs.Empty);
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Gets or sets the maximum depth to display.
        /// </summary>
        [Parameter]
        public int MaxDepth
        {
            get { return _maxDepth; }
            set
            {
                if (_maxDepth != value)
                {
                    _maxDepth = value;
                    Redraw();
                }
            }
        }

        /// <summary>
        /// Occurs before a node is rendered.
        /// </summary>
        [Parameter]
        public EventHandler<RenderNodeEventArgs> NodeRendering { get; set; }

        /// <summary>
        /// Occurs after a node is rendered.
        /// </summary>
        [Parameter]
        public EventHandler<RenderNodeEventArgs> NodeRendered { get; set; }

        #endregion

        #region ITreeMap

        IEnumerable ITreeMap.Items
        {
            get
            {
                // A source that is not IEnumerable reaches the renderer as null.
                return ItemsSource as IEnumerable;
            }
        }

        string ITreeMap.Binding
        {
            get { return Binding; }
        }

        string ITreeMap.BindingName
        {
            get { return BindingName; }
        }

        IDataLabel ITreeMap.DataLabel
        {
            get
            {
                return this.DataLabel;
            }
        }

        string[] ITreeMap.GetLegendLabels()
        {
            return _renderer.GetLegendLabels();
        }

        #endregion

        #region Overrides

        public override HitTestInfo HitTest(System.Drawing.Point pt)
        {
            return _renderer.HitTest(new _Point(pt.X, pt.Y));
        }

        protected override void Render(IRenderEngine engine, int x, int y, int w, int h)
        {
            // The background is drawn first and the renderer then paints the nodes over it.
            RenderBackground(engine, x, y, w, h);

            _renderer.RenderChart(this, engine, x, y, w, h);
        }

        protected override void OnClick(_Point pt)
        {
            base.OnClick(pt);
            // Clicks still go to the base handler, but selection only changes in Point selection
            // mode.
            if (SelectionMode == ChartSelectionMode.Point)
            {
                HandleSelection((int)pt.X, (int)pt.Y);
            }
        }

        void HandleSelection(int x, int y)
        {
            var hti = this.HitTest(new System.Drawing.Point(x, y));

            // Distance under 2 means the click landed on or next to a node. A distance of 0
            // selects the item; a miss, or a distance of 5, clears the selection.
            if (hti.Item != null && hti.Distance < 2)
            {
                this.SelectedItem = hti.Item;
            }
            else
            {
                this.SelectedItem = null;
            }
        }

        protected override string GetContent(HitTestInfo hti, string s)
        {
            return _renderer.GetContent(hti, s);
        }

        /// <summary>
        /// Returning true lets every label render with its text unchanged.
        /// </summary>
        bool ITreeMap.OnLabelRendering(IRenderEngine engine, ref string text, object item, _Point pt)
        {
            return true;
        }

        void ITreeMap.OnLabelRendered(IRenderEngine engine, string text, object item, _Point pt)
        {
            // Attaches the tooltip to the label element just emitted, so hovering a label shows
            // the same text as hovering its node.
            SetTooltip(engine, item, pt);
        }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            // The generated SVG is injected as raw markup inside the host div. Host captures the
            // div element.
            builder.OpenElement(0, "div");
            builder.AddAttribute(1, "class", Class);
            builder.AddAttribute(2, "style", InlineStyle);
            builder.AddElementReferenceCapture(3, value => Host = value);
            builder.AddContent(5, (MarkupString)svg);
            // The TreeMap is cascaded into the Label fragment, so child components there can reach
            // this chart.
            builder.OpenComponent<CascadingValue<TreeMap>>(7);
            builder.AddAttribute(8, "Value", this);
            builder.AddAttribute(9, "ChildContent", (RenderFragment)(childBuilder =>
            {
                childBuilder.AddContent(11, Label);
            }));
            builder.CloseComponent();
            builder.CloseElement();
        }

        #endregion

        #region private and internal

        private void CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.Redraw();
        }

        private void ListChanged(object sender, ListChangedEventArgs e)
        {
            this.Redraw();
        }

        /// <summary>
        /// Searches depth-first: the current level is checked first, then each child list in order.
        /// It returns the first item whose OriginalItem or OriginalFlatItems is the same reference
        /// as dataItem, or null when nothing matches.
        /// </summary>
        private TreeItem GetViewItem(List<TreeItem> items, object dataItem)
        {
            TreeItem viewItem = null;

            //search on root level
            viewItem = items.Where(p => p.OriginalItem == dataItem || p.OriginalFlatItems == dataItem).FirstOrDefault();

            if (viewItem == null)
            {
                //search in children
                foreach (var item in items)
                {
                    viewItem = GetViewItem(item.Items, dataItem);
                    if (viewItem != null)
                    {
                        break;
                    }
                }
            }

            return viewItem;
        }

        void ITreeMap.OnNodeRendering(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
        {
            // Event arguments are only allocated when a handler is attached.
            if (NodeRendering != null)
            {
                var ea = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
                NodeRendering.Invoke(this, ea);
            }
        }

        void SetTooltip(IRenderEngine engine, object item, _Point pt)
        {
            // The tooltip goes onto the element the SVG engine added most recently. This method
            // must therefore run right after the node or label it describes is emitted.
            XElement elem = ((SvgRenderEngine)engine)._lastElement;
            string template = Tooltip;
            // Nothing is attached when no element exists yet or the template is empty. A template
            // that formats to empty text is also skipped.
            if (elem != null && !string.IsNullOrEmpty(template))
            {
                // A synthetic hit result carrying only the item is enough for GetContent to fill
                // the template.
                HitTestInfo hti = new HitTestInfo(this, pt, ChartElement.None);
                hti.Item = item;
                var text = GetContent(hti, template);
                if (!string.IsNullOrEmpty(text))
                {
                    SetTooltip(elem, text);
                }
            }
        }

        void ITreeMap.OnNodeRendered(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
        {
            // The tooltip is set before NodeRendered handlers run. Elements those handlers draw
            // would otherwise become the last element and receive it.
            SetTooltip(engine, item, new _Point(x, y));
            if (NodeRendered != null)
            {
                var ea = new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle);
                NodeRendered.Invoke(this, ea);
            }
        }

        internal List<TreeItem> ProcessedItems
        {
            get
            {
                return _renderer.ProcessedItems;
            }
        }

        /// <summary>
        /// Setting this replaces the renderer's working item list and redraws at once.
        /// </summary>
        internal List<TreeItem> CurrentItems
        {
            get
            {
                return _renderer.CurrentItems;
            }
            set
            {
                _renderer.CurrentItems = value;
                this.Redraw();
            }
        }

        #endregion
    }
    
    #region EventArgs    
    /// <summary>
    /// Provides information about the tree map rendering an item.
    /// </summary>
    public class RenderNodeEventArgs : RenderEventArgs
    {
        /// <summary>
        /// All values are captured at construction, and the public setters are private, so handlers
        /// only read them.
        /// </summary>
        internal RenderNodeEventArgs(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle) : base(engine)
        {
            this.Item = item;
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.Depth = depth;
            this.IsTitle = isTitle;
        }

        /// <summary>
        /// Gets node x-coordinate.
        /// </summary>
        public double X { get; private set; }

        /// <summary>
        /// Gets node y-coordinate.
        /// </summary>
        public double Y { get; private set; }

        /// <summary>
        /// Gets node width.
        /// </summary>
        public double Width { get; private set; }

        /// <summary>
        /// Gets node height.
        /// </summary>
        public double Height { get; private set; }

        /// <summary>
        /// Gets node item.
        /// </summary>
        public object Item { get; private set; }

        /// <summary>
        /// Gets node depth.
        /// </summary>
        public int Depth { get; private set; }

        /// <summary>
        /// Gets a value indicating if the current node is a title.
        /// </summary>
        public bool IsTitle { get; private set; }
    }
    #endregion

}
