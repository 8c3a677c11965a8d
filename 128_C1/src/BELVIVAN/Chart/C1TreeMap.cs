/*
 * Implements a tree map chart control that hands layout and drawing to a TreeMapRenderer, which
 * the constructor creates and OnApplyTemplate attaches to the template canvas. Data and option
 * properties report changes to the base class handlers. ItemsSource changes go through a
 * CollectionHelper, whose change events mark the data as changed and request a redraw. Hit tests,
 * tooltip content and legend labels come from the renderer. A mouse click sets SelectedItem in
 * point selection mode or, when MaxDepth is nonzero, moves the renderer's CurrentItems into or out
 * of a node. SaveImage renders through the same renderer into SVG text or a Direct2D image, and
 * the ITreeMap node callbacks are passed on as NodeRendering and NodeRendered events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using C1.Chart;

namespace BELVIVAN.Chart
{
    /// <summary>
    /// Represents the C1TreeMap.
    /// </summary>  
    [TemplatePart(Name = CanvasElementName, Type = typeof(RenderCanvas))]

    public class C1TreeMap : FlexChartBase, ITreeMap
    {
        #region public members
        /// <summary>
        /// Stays null until OnApplyTemplate finds the template part; while it is null, Invalidate
        /// draws nothing.
        /// </summary>
        RenderCanvasBase _canvas;
        /// <summary>
        /// Must match the TemplatePart attribute and the element name in the control template, or
        /// OnApplyTemplate throws.
        /// </summary>
        internal const string CanvasElementName = "canvas";

        TreeMapRenderer _renderer;

        /// <summary>
        /// Created in the constructor with its Chart set to this control; the DataLabel setter
        /// links any replacement the same way.
        /// </summary>
        DataLabel _dataLabel;

        #region Dependency Properties

        /// <summary>
        /// Changes to BindingName and ChildItemsPath go to the base's DataPropertyChanged handler,
        /// while ChartType goes to the general PropertyChanged handler.
        /// </summary>
        public static readonly DependencyProperty BindingNameProperty =
            DependencyProperty.Register("BindingName", typeof(string), typeof(C1TreeMap),
                new PropertyMetadata("", new PropertyChangedCallback(FlexChartBase.DataPropertyChanged)));

        public static readonly DependencyProperty ChartTypeProperty =
            DependencyProperty.Register("ChartType", typeof(TreeMapType), typeof(C1TreeMap),
            new PropertyMetadata(TreeMapType.Squarified, new PropertyChangedCallback(FlexChartBase.PropertyChanged)));

        public static readonly DependencyProperty ChildItemsPathProperty =
            DependencyProperty.Register("ChildItemsPath", typeof(string), typeof(C1TreeMap),
                new PropertyMetadata(null, new PropertyChangedCallback(FlexChartBase.DataPropertyChanged)));

        /// <summary>
        /// The default of 0 leaves click drilldown off; MaxDepthPropertyChanged attaches the
        /// drilldown handler for any nonzero value.
        /// </summary>
        public static readonly DependencyProperty MaxDepthProperty =
           DependencyProperty.Register("MaxDepth", typeof(int), typeof(C1TreeMap),
                 new PropertyMetadata(0, MaxDepthPropertyChanged));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(object), typeof(C1TreeMap),
                new PropertyMetadata(null, OnSelectionChanged));

        /// <summary>
        /// Points WPF at the default style keyed on this type, which has to supply the canvas
        /// template part.
        /// </summary>
        static C1TreeMap()
        {
            FrameworkElement.DefaultStyleKeyProperty.OverrideMetadata(typeof(C1TreeMap), new FrameworkPropertyMetadata(typeof(C1TreeMap)));
        }

#endregion

        /// <summary>
        /// Because the renderer exists from construction, HitTest, GetContent and the CurrentItems
        /// accessors work even before a template is applied.
        /// </summary>
        public C1TreeMap()
        {
            _renderer = new TreeMapRenderer(this);
            _dataLabel = new DataLabel();
            _dataLabel.Chart = this;
        }

        public String BindingName
        {
            get { return (string)GetValue(BindingNameProperty); }
            set { SetValue(BindingNameProperty, value); }
        }

        public TreeMapType ChartType
        {
            get { return (TreeMapType)GetValue(ChartTypeProperty); }
            set { SetValue(ChartTypeProperty, value); }
        }

        public string ChildItemsPath
        {
            get { return (string)GetValue(ChildItemsPathProperty); }
            set { SetValue(ChildItemsPathProperty, value); }
        }

        public int MaxDepth
        {
            get { return (int)this.GetValue(MaxDepthProperty); }
            set { this.SetValue(MaxDepthProperty, value); }
        }

        public object SelectedItem
        {
            get { return GetValue(SelectedItemProperty); }
            set { SetValue(SelectedItemProperty, value); }
        }

        public DataLabel DataLabel
        {
            get
            {
                return _dataLabel;
            }

            set
            {
                // Assigning the same instance does nothing. Null is accepted and only skips
                // linking the label to the chart.
                if (_dataLabel != value)
                {
                    _dataLabel = value;
                    if (_dataLabel != null)
                    {
                        _dataLabel.Chart = this;
                    }

                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// Raised from ITreeMap.OnNodeRendering before each node is drawn; NodeRendered follows
        /// afterwards with the same geometry arguments.
        /// </summary>
        public event EventHandler<RenderNodeEventArgs> NodeRendering;

        public event EventHandler<RenderNodeEventArgs> NodeRendered;
        #endregion

        #region Base Class Overrides.

        /// <summary>
        /// Given a point in viewport coordinates (pixels), figure out what's at that point in the render engine.
        /// </summary>
        /// <param name="pt">Input point in viewport (pixels) relative to top-left corner.</param>
        /// <returns>Information about an object at the point.</returns>
        public override HitTestInfo HitTest(Point pt)
        {
            // Converts the WPF point into the renderer's _Point. The returned Item and Distance
            // drive both selection and drilldown below.
            return this._renderer.HitTest(new _Point(pt.X, pt.Y));
        }

        #endregion

        #region ITreeMap interface implementation

        IDataLabel ITreeMap.DataLabel
        {
            get
            {
                return this._dataLabel;
            }
        }

        IEnumerable ITreeMap.Items
        {
            get
            {
                // Null when ItemsSource is not enumerable.
                return ItemsSource as IEnumerable;
            }
        }

        /// <summary>
        /// Returns true, leaves the text unchanged and raises no label event.
        /// </summary>
        bool ITreeMap.OnLabelRendering(IRenderEngine engine, ref string text, object item, _Point pt)
        {
            return true;
        }

        void ITreeMap.OnLabelRendered(IRenderEngine engine, string text, object item, _Point pt)
        {
        }

        string[] ITreeMap.GetLegendLabels()
        {
            return this._renderer.GetLegendLabels();
        }
        #endregion

        #region Implementation.

        internal override Canvas RenderCanvas
        {
            get 
            { 
                return _canvas; 
            }
        }

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            // The canvas receives this control's renderer before the first Invalidate, so the
            // first draw already uses it.
            _canvas = this.GetTemplateChild(CanvasElementName) as RenderCanvasBase;
            if (_canvas != null)
            {
                _canvas.Renderer = this._renderer;
                this.Invalidate();
            }
            else
            {
                // A template without a RenderCanvasBase named by CanvasElementName cannot display
                // anything, so applying it fails at once.
                throw new Exception("Can't find render canvas");
            }
        }

        public override void Invalidate()
        {
            // Nothing is drawn while base updates are pending (_updating above zero) or before the
            // template supplies a canvas, so a later Invalidate is needed to show those changes.
            if (_updating == 0 && _canvas != null)
            {
                // The flag is cleared here; drawing is requested by marking the canvas dirty and
                // invalidating its arrange.
                if (_dataChanged)
                {
                    _dataChanged = false;
                }
                _canvas.Dirty = true;
                _canvas.InvalidateArrange();
            }
        }

        protected override void OnItemsSourceChanged(object oldValue)
        {
            // An existing helper is disposed and then pointed at the new source, keeping the
            // single CollectionChanged subscription made when it was created.
            if (this._collectionHelper != null)
            {
                _collectionHelper.Dispose();
                _collectionHelper.ItemsSource = this.ItemsSource;
            }
            else
            {
                // The first ItemsSource creates the helper and subscribes HandleCollectionChanged
                // exactly once.
                _collectionHelper = new CollectionHelper(this.ItemsSource);
                _collectionHelper.CollectionChanged += HandleCollectionChanged;
            }

            // Subscribes to property changes on each element only when the source is a sequence of
            // INotifyPropertyChanged objects. Through covariance, an ObservableCollection of such
            // items qualifies, while a List<object> does not.
            NotifyPropertyChanged(this.ItemsSource);

            base.OnItemsSourceChanged(oldValue);
        }

        private void NotifyPropertyChanged(object obj)
        {
            if (obj is IEnumerable<INotifyPropertyChanged>)
            {
                this.NotifyPropertyChanged(obj as IEnumerable<INotifyPropertyChanged>);
            }
        }

        private void NotifyPropertyChanged(IEnumerable<INotifyPropertyChanged> ipcs)
        {
            foreach (INotifyPropertyChanged ipc in ipcs)
            {
                _collectionHelper.AttachPropertyChangedEvent(ipc);
            }
        }

        /// <summary>
        /// Any collection or item change sets _dataChanged and requests a redraw.
        /// </summary>
        private void HandleCollectionChanged(object sender, EventArgs e)
        {
            _dataChanged = true;
            Invalidate();
        }

        private CollectionHelper _collectionHelper;

        protected override string GetContent(HitTestInfo hti, string template)
        {
            return this._renderer.GetContent(hti, template);
        }
        #endregion

        #region MouseDown for Selection
        protected override void OnMouseDown(MouseButtonEventArgs e)
        {
            base.OnMouseDown(e);

            // Only point selection is handled here; base.OnMouseDown runs first in every case.
            if(SelectionMode == ChartSelectionMode.Point)
            {
                Point pt = e.GetPosition(this);
                this.HandleSelection(pt);
            }
        }

        private void HandleSelection(Point pt)
        {
            var hitTest = this.HitTest(pt);

            // A hit needs both an item and a distance below 2. Any other click sets SelectedItem
            // to null, so clicking empty space clears the selection.
            if(hitTest.Item != null && hitTest.Distance < 2)
            {
                this.SelectedItem = hitTest.Item;
                return;
            }

            this.SelectedItem = null;
        }
        #endregion

        #region Image Saving
        /// <summary>
        /// Saves the chart to an image file or a Stream in a specified image format, and having specified width and height.
        /// </summary>
        /// <param name="stream">The stream the image is to be saved into.</param>
        /// <param name="fmt">The image format to use.</param>
        /// <param name="w">Width of the resulting image.</param>
        /// <param name="h">Height of the resulting image.</param>
        /// <param name="backColor">Background color of the resulting image.</param>
        public void SaveImage(Stream stream, ImageFormat fmt, int w = 0, int h = 0, System.Windows.Media.Color? backColor = null)
        {
            // Without a renderer, nothing is written to the stream.
            if (this._renderer != null)
            {
                // A zero width or height falls back to the control's actual size, truncated to
                // int. For example, w = 0 with ActualWidth 300.7 gives 300.
                int rw = (w == 0) ? (int)this.ActualWidth : w;
                int rh = (h == 0) ? (int)this.ActualHeight : h;
                // The background is chosen in this order: explicit backColor, this control's
                // Background, the canvas brush if it is a non-transparent solid color, the parent
                // Control's or Panel's Background, and otherwise this white default.
                Brush bgSave = new SolidColorBrush { Color = System.Windows.Media.Colors.White };
                Brush bgInCanvas = this._canvas != null ? this._canvas.Background : null;

                // Check if canvas' background color is transparent.
                System.Windows.Media.Color canvasBgColor = System.Windows.Media.Colors.Transparent;
                // Only a SolidColorBrush yields a color here. Any other canvas brush keeps
                // Transparent and is never chosen below.
                if (bgInCanvas is SolidColorBrush)
                    canvasBgColor = (bgInCanvas as SolidColorBrush).Color;

                // Determine background color for image
                if (backColor != null)
                    bgSave = new SolidColorBrush { Color = backColor.Value };
                else if (this.Background != null)
                    bgSave = this.Background;
                else if (this._canvas != null && bgInCanvas != null && canvasBgColor != System.Windows.Media.Colors.Transparent)
                    bgSave = this._canvas.Background;
                else
                {
                    if (this.Parent is Control && (this.Parent as Control).Background != null)
                        bgSave = (Brush)(this.Parent as Control).Background;
                    else if (this.Parent is Panel && (this.Parent as Panel).Background != null)
                        bgSave = (Brush)(this.Parent as Panel).Background;
                }
                // SVG output fills a full-size rectangle with the chosen background, clears the
                // fill, renders the tree map, and writes the markup to the stream as UTF-8 bytes.
                if (fmt == ImageFormat.Svg)
                {
                    SvgRenderEngine svg = new SvgRenderEngine(rw, rh);
                    svg.SetFill(bgSave);
                    svg.DrawRect(0, 0, rw, rh);
                    svg.SetFill(null);
                    this._renderer.Render(svg, rw, rh);
                    var header = Encoding.UTF8.GetBytes(svg.ToString());

                    // write to given stream
                    if (header != null && header.Length > 0)
                        stream.Write(header, 0, header.Length);
                    // Rewinds the stream so the caller can read the image from the start, which
                    // requires a stream that supports seeking.
                    stream.Seek(0, SeekOrigin.Begin);
                    return;
                }
                // Every other format draws into a Direct2D engine on a detached canvas of the
                // target size. BeginDraw applies the background, and SaveImage then encodes the
                // result in fmt.
                Direct2DRenderEngine d2d = new Direct2DRenderEngine(true);
                d2d.SetCanvas(new Canvas
                {
                    Width = rw,
                    Height = rh
                });
                d2d.BeginDraw(true, bgSave, new Size(rw, rh));
                this._renderer.Render(d2d, rw, rh);
                d2d.EndDraw();
                d2d.SaveImage(stream, fmt, rw, rh);
                // The engine is created and disposed within each call and never reused.
                d2d.Dispose();
                d2d = null;
                stream.Seek(0, SeekOrigin.Begin);
            }
        }

        #endregion

        /// <summary>
        /// MaxDepth is an int, so Convert.ToBoolean treats any nonzero value, negatives included,
        /// as true: 3 attaches Tree_MouseDown and 0 detaches it. Removing the handler first
        /// prevents a double subscription, and the base PropertyChanged runs on every change.
        /// </summary>
        protected static void MaxDepthPropertyChanged(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            var chart = (obj as C1TreeMap);
            if (chart != null)
            {
                if (Convert.ToBoolean(e.NewValue))
                {
                    chart.MouseDown -= chart.Tree_MouseDown;
                    chart.MouseDown += chart.Tree_MouseDown;
                }
                else
                {
                    chart.MouseDown -= chart.Tree_MouseDown;
                }
            }
            FlexChartBase.PropertyChanged(obj, e);
        }

        private void Tree_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                // zoom in
                var hit = HitTest(e.GetPosition(this));
                // Uses the same distance threshold as selection, and only nodes that have children
                // can be drilled into.
                if (hit.Distance < 2)
                {
                    // The search starts from the renderer's ProcessedItems tree, not from
                    // CurrentItems.
                    var item = GetViewItem(ProcessedItems, hit.Item);
                    if (item != null && item.Items.Any())
                    {
                        List<TreeItem> itemList = new List<TreeItem>();
                        // With MaxDepth below 2, the view becomes the node's children; otherwise
                        // it becomes a one-item list holding the node itself. For example,
                        // MaxDepth 1 and a node with three children shows those three, while
                        // MaxDepth 3 shows the node alone.
                        if (MaxDepth < 2 && item.Items != null && item.Items.Any())
                        {
                            itemList.AddRange(item.Items);
                        }
                        else
                        {
                            itemList.Add(item);
                        }
                        CurrentItems = itemList;
                    }
                }
            }
            else if (e.RightButton == MouseButtonState.Pressed)
            {
                // Null CurrentItems is the unzoomed state, so a right click there does nothing.
                if (CurrentItems == null)
                    return;
                // The first shown item stands in for the whole level when the parent is looked up.
                var item = CurrentItems.FirstOrDefault();
                if (item != null && item.ParentItem != null)
                {
                    List<TreeItem> itemList = new List<TreeItem>();
                    // Mirrors the left click. With MaxDepth below 2, the view goes to the
                    // grandparent's children, or to an empty list when there is no grandparent
                    // with children; otherwise the view becomes the parent alone. An item with no
                    // parent sets CurrentItems to null.
                    if (MaxDepth < 2)
                    {
                        if (item.ParentItem.ParentItem != null && item.ParentItem.ParentItem.Items.Any())
                        {
                            itemList.AddRange(item.ParentItem.ParentItem.Items);
                        }
                    }
                    else
                    {
                        itemList.Add(item.ParentItem);
                    }
                    // zoom out
                    CurrentItems = itemList;
            }
            else
            {
                // zoom out
                CurrentItems = null;
            }
        }
        }

        /// <summary>
        /// Matches the data object by reference against OriginalItem or OriginalFlatItems across
        /// this whole level first. It then recurses into each item's children in order, returning
        /// the first match or null.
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

        /// <summary>
        /// Called by the renderer for each node. Event arguments are allocated only when a handler
        /// is attached.
        /// </summary>
        void ITreeMap.OnNodeRendering(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
        {
            if (NodeRendering != null)
            {
                this.NodeRendering(this, new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle));
            }
        }

        void ITreeMap.OnNodeRendered(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
        {
            if (NodeRendered != null)
            {
                this.NodeRendered(this, new RenderNodeEventArgs(engine, item, x, y, width, height, depth, isTitle));
            }
        }

        /// <summary>
        /// Read-only access to the renderer's processed tree, which serves as the root of the
        /// drilldown search.
        /// </summary>
        internal List<TreeItem> ProcessedItems
        {
            get
            {
                return _renderer.ProcessedItems;
            }
        }

        internal List<TreeItem> CurrentItems
        {
            get
            {
                return _renderer.CurrentItems;
            }
            set
            {
                // Every assignment, null and empty lists included, triggers a redraw through
                // Invalidate.
                _renderer.CurrentItems = value;
                this.Invalidate();
            }
        }
    }

    /// <summary>
    /// Event that is raised before/after rendering the node in C1TreeMap.
    /// </summary>
    public class RenderNodeEventArgs : BaseRenderEventArgs
    {
        /// <summary>
        /// Internal, so only this assembly creates these arguments. Each value, depth and isTitle
        /// included, is passed through as received and cannot change after construction.
        /// </summary>
        internal RenderNodeEventArgs(IRenderEngine engine, object item, double x, double y, double width, double height, int depth, bool isTitle)
            : base(engine)
        {
            this.Item = item;
            this.X = x;
            this.Y = y;
            this.Width = width;
            this.Height = height;
            this.Depth = depth;
            this.IsTitle = isTitle;
        }

        public double X
        {
            get;
            private set;
        }

        public double Y
        {
            get;
            private set;
        }

        public double Width
        {
            get;
            private set;
        }

        public double Height
        {
            get;
            private set;
        }

        public object Item
        {
            get;
            private set;
        }

        public int Depth
        {
            get;
            private set;
        }

        public bool IsTitle
        {
            get;
            private set;
        }
    }
}
