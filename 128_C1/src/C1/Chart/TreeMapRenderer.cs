/*
 * Lays out and draws a hierarchical tree map. Each render binds the chart's items into a tree of
 * TreeItem nodes and sums leaf values upward, so each parent's value is the total of its children.
 * It then sorts siblings by descending value and mirrors the tree as TreeMapItem nodes that carry
 * labels, values and colors. Drawing reserves header, footer and legend space, has TreeMapUtils
 * split the remaining rectangle among nodes by value, draws the nodes recursively with one hit
 * region each, and places data labels over those regions. HitTest and GetContent reuse the regions
 * and the object-to-node dictionary, so they reflect the latest render.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
    /// <summary>
    /// Keeps the bound tree, the hit regions and the source-object lookup between calls to Render,
    /// HitTest and GetContent.
    /// </summary>
    internal class TreeMapRenderer : ChartRendererBase, IRenderer
    {
        private ITreeMap _treeMap;
        /// <summary>
        /// Area left for the tree after titles and legend; HitTest only searches hit regions when
        /// the point lies inside it.
        /// </summary>
        private _Rect _plotRect;

        /// <summary>
        /// After binding, this list and _values hold one entry per node in post-order, because
        /// GetTMItemsAndLabelsAndValues appends a parent only after recursing into its children.
        /// </summary>
        private List<string> _labels = new List<string>();
        private List<double> _values = new List<double>();

        /// <summary>
        /// Total of the top-level values, which is the value of the whole tree; stays 0 when
        /// nothing is bound.
        /// </summary>
        private double _sum;
        /// <summary>
        /// Deepest level reached while summing, where 1 means top-level nodes only.
        /// </summary>
        private int _depth = 1;
        private int _itemIndex;

        private List<TreeMapItem> _tmItems = new List<TreeMapItem>();
        /// <summary>
        /// Hit regions in the order nodes were drawn. A node's region is added after those of its
        /// children, so where a child's region lies inside its parent's, the child is found first
        /// in HitTest and is labelled first.
        /// </summary>
        private List<IHitArea> _areas = new List<IHitArea>();
        /// <summary>
        /// Maps each source object to its node. If the same object appears twice, the node created
        /// last wins.
        /// </summary>
        private Dictionary<object, TreeMapItem> _dict = new Dictionary<object, TreeMapItem>();

        /// <summary>
        /// Full tree from the last parse. BranchIndex looks up branch roots here even when
        /// _processedData holds only CurrentItems.
        /// </summary>
        private List<TreeItem> _processedDataCache = new List<TreeItem>();
        private List<TreeItem> _processedData = new List<TreeItem>();
        /// <summary>
        /// When set, RenderData lays out only this node and uses its value as the total.
        /// </summary>
        private TreeMapItem _currentItem;

        public TreeMapRenderer(ITreeMap treeMap)
        {
            // The same object is stored as the base class's chart and as the typed tree map.
            _chartBase = _treeMap = treeMap;
        }

        /// <summary>
        /// The chart argument is not used; the tree map given to the constructor is drawn.
        /// </summary>
        override public void RenderChart(IChartBase chart, IRenderEngine engine, double x, double y, double w, double h)
        {
            Render(engine, x, y, w, h);
        }

        public void Render(IRenderEngine engine, double w, double h)
        {
            Render(engine, 0, 0, w, h);
        }

        /// <summary>
        /// The order matters: titles and legend shrink the rectangle first, binding runs on every
        /// call so changes to Items or Binding show up, and the OnRendering and OnRendered
        /// callbacks bracket the data and the legend.
        /// </summary>
        public void Render(IRenderEngine engine, double x, double y, double w, double h)
        {
            // A zero width or height draws nothing at all, not even the titles.
            if (w == 0 || h == 0)
            {
                return;
            }

            _Rect rect = new _Rect(x, y, w, h);

            // Each DrawTitle returns the rectangle that remains below or above its title, so
            // header and footer space is taken in turn.
            rect = DrawTitle(engine, rect, _treeMap.Header, false);
            rect = DrawTitle(engine, rect, _treeMap.Footer, true);

            PerformBind();

            var legend = _treeMap.Legend;
            // Only an explicit legend position reserves space. None and Auto leave the plot
            // rectangle whole.
            if (legend.Position != Position.None && legend.Position != Position.Auto)
            {
                rect = MeasureLegend(engine, legend, rect);
            }

            _treeMap.OnRendering(engine, w, h);
            RenderData(engine, rect);
            _plotRect = rect;

            // Explicit positions draw into the measured legend rectangle, and None still calls the
            // legend with Position.None. Auto renders no legend here.
            if (legend.Position != Position.None && legend.Position != Position.Auto)
            {
                legend.Render(engine, legend.Position, _legendRect);
            }
            else if (legend.Position == Position.None)
            {
                legend.Render(engine, Position.None, _legendRect);
            }

            _treeMap.OnRendered(engine, w, h);    
        }

        /// <summary>
        /// Gets the legend labels of the tree map items.
        /// </summary>
        /// <returns></returns>
        public string[] GetLegendLabels()
        {
            // Only top-level nodes are returned, in the sorted order of descending value.
            return _tmItems.Select(item => item.Label).ToArray();
        }

        private void RenderData(IRenderEngine engine, _Rect rect)
        {
            _areas.Clear();
            _plotRect = rect;

            // A focused node is laid out alone over the whole rectangle. For example, a branch of
            // value 40 fills the plot just as the full tree of value _sum would.
            List<TreeMapItem> items = _currentItem != null ? new List<TreeMapItem>(new[] { _currentItem }) : _tmItems;
            // Values below 1 mean no depth limit, as CalculateItemRects shows.
            var depth = _treeMap.MaxDepth;
            var sum = _currentItem != null ? _currentItem.Value : _sum;
            RenderTreeMap(engine, rect, items, sum, depth);

            // Labels are placed after all shapes so text sits on top of the fills.
            RenderLabels(engine);
        }

        /// <summary>
        /// Indexes the top level of the tree being drawn. Out-of-range indexes return null rather
        /// than throwing.
        /// </summary>
        internal object GetItem(int i)
        {
            if (i >= 0 && i < _processedData.Count)
            {
                return _processedData[i].OriginalItem;
            }
            return null;
        }

        /// <summary>
        /// Resets per-bind state. _processedData and its cache are not touched here, because
        /// PerformBind decides whether to reuse them.
        /// </summary>
        private void InitData()
        {
            _sum = 0;
            _tmItems.Clear();
            _currentItem = null;

            _values.Clear();
            _labels.Clear();
            _depth = 1;

            _dict.Clear();
        }

        /// <summary>
        /// Rebuilds all node data from the chart's items. The order matters: values are summed
        /// before the sort that uses them, and colors are assigned after the node tree exists.
        /// </summary>
        private void PerformBind()
        {
            InitData();

            System.Collections.IEnumerable items = _treeMap.Items;
            if (items != null)
            {
                // A non-empty CurrentItems replaces the parsed tree, and the cache keeps the full
                // tree so BranchIndex can find the branch's root.
                if (this.CurrentItems != null && this.CurrentItems.Any())
                {
                    _processedData = this.CurrentItems;
                }
                else
                {
                    _processedData.Clear();
                    _processedDataCache.Clear();
                    // Both fields then refer to the same newly parsed list.
                    _processedDataCache = _processedData = HierarchicalUtils.ParseDataToHierarchical(items, _treeMap.Binding, _treeMap.BindingName, _treeMap.ChildItemsPath);                    
                }
            }

            // A null or empty tree leaves _sum at 0 with no nodes, and RenderTreeMap then draws
            // nothing.
            if (_processedData != null && _processedData.Count > 0)
            {
                _sum = CalculateValueAndDepth(_processedData, 1);
                SortData(_processedData);

                // Values collected while summing are dropped, so _values lines up entry for entry
                // with _labels.
                _values.Clear();

                GetTMItemsAndLabelsAndValues(_processedData, _tmItems, 1, null);
                CalculateColorForItems(_tmItems);
            }
        }

        /// <summary>
        /// Sorts depth-first, children before their own list, in descending Value. List.Sort is not
        /// stable, so siblings with equal values may end up in any order.
        /// </summary>
        private void SortData(List<TreeItem> list)
        {
            list.ForEach(d =>
            {
                if (d.HasItems)
                {
                    SortData(d.Items);
                }
            });

            list.Sort((a, b) =>
            {
                if (b.Value > a.Value)
                {
                    return 1;
                }
                else if (b.Value < a.Value)
                {
                    return -1;
                }
                return 0;
            });
        }

        /// <summary>
        /// Creates one TreeMapItem per TreeItem, links it to its parent, and registers its source
        /// object in _dict.
        /// </summary>
        private void GetTMItemsAndLabelsAndValues(List<TreeItem> items, List<TreeMapItem> treemapItems, int depth, TreeMapItem parentItem)
        {
            if (items != null && items.Count > 0)
            {
                items.ForEach(d =>
                {
                    // The second constructor argument depends only on whether data labels draw a
                    // border.
                    TreeMapItem tmItem = new TreeMapItem(_treeMap, _treeMap.DataLabel.Border ? 24 : 20);
                    tmItem.Parent = parentItem;
                    tmItem.Depth = depth;
                    // When a node has no OriginalItem, the first entry of OriginalFlatItems stands
                    // for it, so that list must then be non-empty.
                    tmItem.Item = d.OriginalItem != null ? d.OriginalItem : d.OriginalFlatItems[0];

                    if (tmItem.Item != null)
                    {
                        _dict[tmItem.Item] = tmItem;
                    }
                    
                    if (d.HasItems)
                    {
                        // Children are built before this node's label and value are set and before
                        // it is added to the list, which gives the post-order of _labels and
                        // _values.
                        GetTMItemsAndLabelsAndValues(d.Items, tmItem.Items, depth + 1, tmItem);
                    }

                    // A node without a name shows its value as text; for example, a value of 12.5
                    // becomes "12.5" in the current culture.
                    string text = !string.IsNullOrEmpty(d.Name)
                    ? d.Name
                    : d.Value.ToString();
                    tmItem.Label = text;
                    tmItem.Value = d.Value;

                    // The parent's Min and Max track the range of its direct children's values,
                    // starting from whatever TreeMapItem initialises them to.
                    if (parentItem != null)
                    {
                        if (d.Value > parentItem.Max)
                        {
                            parentItem.Max = d.Value;
                        }

                        if (d.Value < parentItem.Min)
                        {
                            parentItem.Min = d.Value;
                        }
                    }

                    treemapItems.Add(tmItem);
                    _labels.Add(text);
                    _values.Add(d.Value);
                });
            }
        }

        /// <summary>
        /// Returns the total of a sibling list and stores each parent's subtotal in its Value. For
        /// example, leaves 3 and 5 under one parent plus a top-level leaf of 2 give the parent 8
        /// and a result of 10, and _depth becomes 2.
        /// </summary>
        private double CalculateValueAndDepth(List<TreeItem> items, int depth)
        {
            double sum = 0;
            if (_depth < depth)
            {
                _depth = depth;
            }

            items.ForEach(v =>
            {
                double value = 0;
                if (v.HasItems)
                {
                    value = CalculateValueAndDepth(v.Items, depth + 1);
                    v.Value = value;
                    _values.Add(value);
                }
                else
                {
                    // A leaf's value is read from the TreeItem's own "Value" member.
                    value = GetBindData(v, _values, "Value");
                    v.Value = value;
                }

                sum += value;
            });

            return sum;
        }

        /// <summary>
        /// Reads the named member and converts it to a number; a null value gives 0. NaN and
        /// infinities become 0 and negatives are made positive, so -4 becomes 4. The result is also
        /// appended to the given list.
        /// </summary>
        private double GetBindData(object item, List<double> values, string binding)
        {
            object val = null;
            double num = 0;
            if (!string.IsNullOrEmpty(binding))
            {
                val = DataUtils.GetValue(item, binding);
            }
            if (val != null)
            {
                num = DataUtils.ToDouble(val);
            }
            if (double.IsNaN(num) || double.IsInfinity(num))
            {
                num = 0;
            }
            num = Math.Abs(num);
            values.Add(num);
            return num;
        }

        /// <summary>
        /// Only colors stored as Int32 get 70% opacity. Other fill objects are returned unchanged.
        /// </summary>
        protected object AddTransparency(object fill)
        {
            if (fill is Int32)
            {
                fill = RenderUtils.SetOpacity(fill, 0.7);
            }

            return fill;
        }

        /// <summary>
        /// Top-level nodes take a palette color by index, and every descendant inherits its
        /// top-level ancestor's color. Titles and strokes use the solid color, and fills use the
        /// transparent version.
        /// </summary>
        private void CalculateColorForItems(List<TreeMapItem> items, object color = null)
        {
            items.ForEach(item =>
            {
                // While a branch is focused, BranchIndex is its root's position in the full tree.
                // For example, a root third in the cache uses GetColor(2), so the branch keeps its
                // color when drilled into.
                var index = this.BranchIndex >= 0 ? this.BranchIndex : items.IndexOf(item);
                var tmpColor = color;
                if (item.Depth == 1)
                {
                    tmpColor = _treeMap.GetColor(index);
                }

                var nativeColor = tmpColor;
                var transparentColor = AddTransparency(nativeColor);

                item.TitleFill = nativeColor;
                item.TitleStroke = nativeColor;
                item.Fill = transparentColor;
                item.Stroke = nativeColor;

                if (item.Items.Count > 0)
                {
                    CalculateColorForItems(item.Items, tmpColor);
                }
            });
        }

        /// <summary>
        /// A total of 0 or less draws nothing. Rectangles are reset for the whole tree before
        /// layout, and drawing then walks the full top-level list, so nodes outside the laid-out
        /// set keep zero rectangles.
        /// </summary>
        private void RenderTreeMap(IRenderEngine engine, _Rect rect, List<TreeMapItem> items, double sum, int maxDepth)
        {
            if (sum > 0)
            {
                _itemIndex = 0;
                ResetItemRects(_tmItems);
                CalculateItemRects(rect, items, sum, 1, maxDepth);
                RenderHierarchicalTreeMapItems(engine, rect, _tmItems, sum, 1, maxDepth);
            }
        }

        /// <summary>
        /// Clears rectangles and title flags from the previous render, so nodes past MaxDepth or
        /// outside the focused branch are not drawn at stale positions.
        /// </summary>
        private void ResetItemRects(List<TreeMapItem> items)
        {
            items.ForEach(item =>
            {
                item.Rect = new _Rect(0, 0, 0, 0);
                item.IsTitle = false;
                item.Type = _treeMap.ChartType;

                if (item.Items.Count > 0)
                {
                    ResetItemRects(item.Items);
                }
            });
        }

        /// <summary>
        /// Lays out one sibling list inside the given rectangle, then recurses into children. A
        /// chart type not in the switch leaves the reset rectangles in place.
        /// </summary>
        private void CalculateItemRects(_Rect rect, List<TreeMapItem> items, double sum, int depth, int maxDepth)
        {
            switch (_treeMap.ChartType)
            {
                case TreeMapType.Horizontal:
                    TreeMapUtils.Horizontal(items, rect, sum);
                    break;
                case TreeMapType.Vertical:
                    TreeMapUtils.Vertical(items, rect, sum);
                    break;
                case TreeMapType.Squarified:
                    TreeMapUtils.Squarified(items, rect, sum);
                    break;
            }

            items.ForEach(item =>
            {
                // excludes when list is empty (has no sub item), at maximum depth
                if (item.Items.Count > 0 && depth != maxDepth)
                {
                    // includes with no specific max depth or depth is exactly at specific max depth
                    if (depth <= maxDepth || maxDepth < 1)
                    {
                        // IsTitle marks a node whose children are laid out inside its ItemsRect.
                        // With MaxDepth 2, depth-1 parents become titles, while depth-2 nodes stay
                        // plain even if they have children.
                        item.IsTitle = true;
                        // The child total is the parent's own value, so the children exactly fill
                        // ItemsRect.
                        CalculateItemRects(item.ItemsRect, item.Items, item.Value, depth + 1, maxDepth);
                    }
                }
            });
        }

        /// <summary>
        /// Draws every node and records its hit region; each sibling list ends with the selection
        /// outline. Because this runs in every recursive call, the outline is drawn once per
        /// sibling list visited, each time over what has been drawn so far.
        /// </summary>
        private void RenderHierarchicalTreeMapItems(IRenderEngine engine, _Rect rect, List<TreeMapItem> items, double sum, int depth, int maxDepth)
        {
            int num = items.Count;
            var type = _treeMap.ChartType;
            if (num == 0)
            {
                return; 
            }           
            
            for (int i = 0; i < num; i++)
            {
                TreeMapItem item = items[i];
                double val = Math.Abs(item.Value);
                _Rect rectVar = item.Rect;
                // A parent is drawn before its children, so the children paint over its area.
                item.Draw(engine);

                var r = new RectArea(rectVar);

                if (item.Items.Count > 0)
                {
                    RenderHierarchicalTreeMapItems(engine, item.ItemsRect, item.Items, val, depth + 1, maxDepth);
                }

                // The tag is the source object, which links a hit region back to its node through
                // _dict.
                r.Tag = item.Item;
                _areas.Add(r);

                _itemIndex++;
            }

            TreeMapItem tmItem;
            // The outline is drawn only in Point selection mode and only when the selected object
            // maps to a node from the last bind.
            if (_treeMap.SelectionMode == ChartSelectionMode.Point && _treeMap.SelectedItem != null 
                && _dict.TryGetValue(_treeMap.SelectedItem, out tmItem) && tmItem != null)
            {
                var _selection = ((IStyleProvider)_treeMap).GetStyle("Selected");
                if (_selection != null)
                {
                    engine.SetFill(_selection.Fill);
                    engine.SetStroke(_selection.Stroke);
                    engine.SetStrokeThickness(_selection.StrokeThickness);
                    engine.SetStrokePattern(_selection.StrokePattern);

                    // For a title node, both the title rectangle and the children's rectangle are
                    // outlined, each inset by 1 on every side.
                    if (tmItem.IsTitle)
                    {
                        var itemRect = tmItem.Rect;
                        engine.DrawRect(itemRect.Left + 1, itemRect.Top + 1, itemRect.Width- 2, itemRect.Height- 2);
                        itemRect = tmItem.ItemsRect;
                        engine.DrawRect(itemRect.Left + 1, itemRect.Top + 1, itemRect.Width - 2, itemRect.Height- 2);
                    }
                    else
                    {
                        var itemRect = tmItem.Rect;
                        engine.DrawRect(itemRect.Left + 1, itemRect.Top + 1, itemRect.Width- 2, itemRect.Height- 2);
                    }
                }
            }
        }

        /// <summary>
        /// Draws one label per hit region, using the label's text style. Each label is optionally
        /// shrunk for a border, trimmed or wrapped to fit, skipped when too tall, aligned by
        /// position, and drawn plain or rotated.
        /// </summary>
        private void RenderLabels(IRenderEngine engine)
        {
            IDataLabel label = _treeMap.DataLabel;
            if (label.Position == LabelPosition.None) return;

            bool connectingLine = label.ConnectingLine;
            int offset = label.Offset;
            // A connecting line with no offset gets a default offset of 8.
            if (connectingLine && offset == 0)
            {
                offset = 8;
            }

            var _lblStyle = ((IStyleProvider)label).GetStyle(null);
            // The style's Stroke is used as both fill and stroke, so text takes the stroke color.
            engine.SetFill(_lblStyle.Stroke);
            engine.SetStrokeThickness(_lblStyle.StrokeThickness);
            engine.SetStroke(_lblStyle.Stroke);
            engine.SetFont(_lblStyle.Font);

            _Style _border = label.Border ? ((IStyleProvider)label).GetStyle("Border") : null;

            // The loop index i is passed to the hit info as the point index, matching the index
            // HitTest reports for the same region.
            for (int j = _areas.Count, i = 0; i < j; i++)
            {
                var ra = _areas[i] as RectArea;
                if (ra != null)
                {
                    // _Rect is a struct, so the padding and swaps below change only this copy, not
                    // the stored hit region.
                    _Rect rect = ra.Rect;
                    _Point tooltipPt = new _Point(rect.Left + rect.Width / 2, rect.Top + rect.Height / 2);
                    HitTestInfo hit = new HitTestInfo(_treeMap, tooltipPt, ChartElement.None);
                    hit.SetData(null, i);
                    hit.Item = ra.Tag;
                    string str = GetContent(hit, label.Content);
                    // A label is skipped when its text is empty, when its region has zero size, or
                    // when the OnLabelRendering handler returns false. The handler may also change
                    // the text through the ref argument.
                    if (!string.IsNullOrEmpty(str) && rect.Width > 0 && rect.Height > 0 && _treeMap.OnLabelRendering(engine, ref str, hit.Item, tooltipPt))
                    {
                        int padding = 2;

                        // With a border, the text area shrinks by 2 on each side and is clamped at
                        // zero, so 30 by 10 becomes 26 by 6.
                        if (_border != null)
                        {
                            rect.Left += padding;
                            rect.Top += padding;
                            rect.Width -= 2 * padding;
                            rect.Height -= 2 * padding;
                            rect.Width = Math.Max(0, rect.Width);
                            rect.Height = Math.Max(0, rect.Height);
                        }

                        _Size size = engine.MeasureString(str);
                        bool rotate = false;

                        if (_treeMap.ChartType == TreeMapType.Horizontal)
                        {
                            TreeMapItem tmItem;
                            // In horizontal layout, labels of title nodes are turned 90 degrees.
                            // Width and height are swapped so fitting is checked along the turned
                            // direction.
                            if (_dict.TryGetValue(hit.Item, out tmItem)
                                && tmItem != null && tmItem.IsTitle)
                            {
                                rotate = true;

                                double tmp = rect.Width;
                                rect.Width = rect.Height;
                                rect.Height = tmp;
                            }
                        }

                        _Rect _drawBound = rect;
                        _drawBound.Left += 0;
                        _drawBound.Top += 0;

                        // ensure label text fits the bound
                        if (size.Width > rect.Width)
                        {
                            // Trim ends the text with an ellipsis, WordWrap breaks it into lines,
                            // and any other option keeps it as it is. The size is measured again
                            // in every case.
                            if (label.ContentOptions == ContentOptions.Trim)
                            {
                                str = RenderUtils.Compact(engine, str, rect.Width, EllipsisFormat.End);
                            }
                            else if (label.ContentOptions == ContentOptions.WordWrap)
                            {
                                str = RenderUtils.Wrap(engine, str, rect.Width, 0);
                            }
                            size = engine.MeasureString(str);
                        }

                        // A label taller than its area is skipped, not clipped.
                        if (size.Height > rect.Height)
                        {
                            continue;
                        }

                        // using position here
                        LabelPosition position = rotate ? LabelPosition.None : label.Position;
                        // Rotated labels use None, which matches no case, so no alignment offset
                        // is applied. For example, Center with width 100 and text width 40 moves
                        // Left by 30.
                        switch (position)
                        {
                            case LabelPosition.Center:
                                if (size.Width < rect.Width)
                                {
                                    _drawBound.Left = rect.Left + 0.5 * (rect.Width - size.Width);
                                }
                                if (size.Height < rect.Height)
                                {
                                    _drawBound.Top = rect.Top + 0.5 * (rect.Height - size.Height);
                                }
                                break;
                            // Left keeps the left edge and centers vertically, and Top keeps the
                            // top edge and centers horizontally. Right and Bottom push the text
                            // flush against that edge.
                            case LabelPosition.Left:
                                if (size.Height < rect.Height)
                                {
                                    _drawBound.Top = rect.Top + 0.5 * (rect.Height - size.Height);
                                }
                                break;
                            case LabelPosition.Right:
                                if (size.Width < rect.Width)
                                {
                                    _drawBound.Left = rect.Left + (rect.Width - size.Width);
                                }
                                if (size.Height < rect.Height)
                                {
                                    _drawBound.Top = rect.Top + 0.5 * (rect.Height - size.Height);
                                }
                                break;
                            case LabelPosition.Top:
                                if (size.Width < rect.Width)
                                {
                                    _drawBound.Left = rect.Left + 0.5 * (rect.Width - size.Width);
                                }
                                break;
                            case LabelPosition.Bottom:
                                if (size.Width < rect.Width)
                                {
                                    _drawBound.Left = rect.Left + 0.5 * (rect.Width - size.Width);
                                }
                                if (size.Height < rect.Height)
                                {
                                    _drawBound.Top = rect.Top + (rect.Height - size.Height);
                                }
                                break;
                        }

                        if (rotate)
                        {
                            // The bound is swapped back before its center is taken as the rotation
                            // point.
                            double tmp = _drawBound.Width;
                            _drawBound.Width = _drawBound.Height;
                            _drawBound.Height = tmp;

                            RenderUtils.RenderRotatedText(engine, str, _drawBound.Center, 1, 1, _drawBound.Center, 90, _lblStyle, _border);
                        }
                        else
                        {
                            // The border box surrounds the measured text with the padding on every
                            // side and is drawn before the text.
                            if (_border != null)
                            {
                                engine.MeasureString(str, size);
                                engine.SetFill(_border.Fill);
                                engine.SetStroke(_border.Stroke);
                                engine.SetStrokeThickness(_border.StrokeThickness);
                                engine.DrawRect(_drawBound.Left - padding, _drawBound.Top - padding, size.Width + 2 * padding, size.Height + 2 * padding);
                            }

                            // The text colors are set again because the border changed the fill
                            // and stroke.
                            if (_lblStyle != null)
                            {
                                engine.SetFill(_lblStyle.Stroke);
                                engine.SetStrokeThickness(_lblStyle.StrokeThickness);
                                engine.SetStroke(_lblStyle.Stroke);
                            }

                            engine.DrawString(str, new _Point(_drawBound.Left, _drawBound.Top));
                        }

                        // Called only for labels that were actually drawn.
                        _treeMap.OnLabelRendered(engine, str, hit.Item, tooltipPt);
                    }
                }
            }
        }

        /// <summary>
        /// Header, footer and plot area are checked in that order, and a point outside all three
        /// keeps ChartElement.None. Inside the plot, the first region containing the point wins;
        /// otherwise the nearest region by Distance is used, and NaN distances are ignored.
        /// </summary>
        internal HitTestInfo HitTest(_Point pt)
        {
            HitTestInfo hti = new HitTestInfo(_treeMap, pt, ChartElement.None);
            if (_headerRect.Contains(pt.X, pt.Y))
            {
                hti.ChartElement = ChartElement.Header;
            }
            else if (_footerRect.Contains(pt.X, pt.Y))
            {
                hti.ChartElement = ChartElement.Footer;
            }
            else if (_plotRect.Contains(pt.X, pt.Y))
            {
                int count = _areas.Count;

                double mind = Double.NaN;
                IHitArea clst = null;

                for (int index = 0; index < count; index++)
                {
                    _Point pt2 = pt;

                    IHitArea area = _areas[index];
                    if (area.Contains(pt2))
                    {
                        hti.SetData(null, index);
                        hti.Distance = 0;
                        hti.Item = area.Tag;
                        break;
                    }
                    else
                    {
                        double dist = area.Distance(pt2);
                        if (!Double.IsNaN(dist))
                        {
                            if (Double.IsNaN(mind) || dist < mind)
                            {
                                mind = dist;
                                clst = area;
                            }
                        }
                    }
                }

                // A containing match sets Distance to 0, which blocks this fallback to the nearest
                // region.
                if (hti.Distance != 0 && clst != null)
                {
                    hti.SetData(null, _areas.IndexOf(clst));
                    hti.Distance = mind;
                    hti.Item = clst.Tag;
                }

                hti.ChartElement = ChartElement.ChartArea;
            }
            return hti;
        }

        /// <summary>
        /// An empty template becomes the default. With no item, the template is returned without
        /// replacement. Otherwise "name" and "value" come from the node and the remaining keywords
        /// from Keywords.
        /// </summary>
        public string GetContent(HitTestInfo hti, string template)
        {
            if (string.IsNullOrEmpty(template))
            {
                template = "{seriesName}\n{y}";
            }

            if (hti.Item == null)
            {
                return template;
            }

            // The item must be a source object from the last bind, because the dictionary indexer
            // throws for unknown keys.
            var tmItem = _dict[hti.Item];
            Keywords keywords = new Keywords(hti);
            keywords["name"] = tmItem.Label;
            keywords["value"] = tmItem.Value;

            return keywords.Replace(template);
        }

        internal List<TreeItem> ProcessedItems
        {
            get { return _processedData; }
        }

        /// <summary>
        /// When non-empty, replaces the parsed tree at the next bind so that only this branch is
        /// drawn.
        /// </summary>
        internal List<TreeItem> CurrentItems{ get; set; }
        /// <summary>
        /// Index in the full parsed tree of the root above the first current item. For example, if
        /// that root is the third top-level item, the result is 2. The result is -1 when no branch
        /// is set or when the root is not in the cache.
        /// </summary>
        internal int BranchIndex
        {
            get
            {
                if (this.CurrentItems != null && this.CurrentItems.Any())
                {
                    TreeItem parent = this.GetParentItem(this.CurrentItems.FirstOrDefault());
                    return _processedDataCache.IndexOf(parent);
                }
                return -1;
            }
        }

        /// <summary>
        /// Follows ParentItem links up to the top and returns the item itself when it has no
        /// parent.
        /// </summary>
        private TreeItem GetParentItem(TreeItem item)
        {
            if (item.ParentItem != null)
            {
                return GetParentItem(item.ParentItem);
            }
            else
            {
                return item;
            }
        }
    }
}
