#if WIN
namespace C1.Win.DataFilter.View.FilterElements.CheckListFilter
#else
namespace C1.Win.DataFilter.RT.View.FilterElements.CheckListFilter
#endif
{
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.Globalization;
    using System.Linq;
    using C1.DataFilter;
    using C1.Framework;
#if WIN
    using Styles;
#else
	using C1.Win.DataFilter.RT.Styles;
#endif

    internal class CheckListElement : BasePanel
    {
        private string _filterText;
        private int _maxCount;
        private bool _updating;
        private int _visibleCount;
        private bool _isMultiSelect;
        private bool _isMultiColumns;

        public CheckListElement()
        {
        }

        public bool MultiColumns
        {
            get
            {
                return _isMultiColumns;
            }

            set
            {
                if (_isMultiColumns != value)
                {
                    _isMultiColumns = value;
                    SetDirty(true);
                }
            }
        }

        public bool IsMultiselected
        {
            get
            {
                return _isMultiSelect;
            }

            set
            {
                if (_isMultiSelect != value)
                {
                    _isMultiSelect = value;
                    SetDirty(true);
                }
            }
        }

        public bool ShowAll { get; private set; }

        public int VisibleCount
        {
            get
            {
                return _visibleCount;
            }

            private set
            {
                if (value != _visibleCount)
                {
                    _visibleCount = value;
                    OnVisibleCountChanged();
                }
            }
        }

        public void ApplyStyle(DataFilterTheme theme)
        {
            foreach (CheckListItemElement item in Children)
            {
                item.ApplyStyle(theme);
            }
        }

        internal void ApplyFilter(string filterText)
        {
            _filterText = filterText?.ToLower(CultureInfo.CurrentCulture);
            SetVisibleItems();
        }

        private void SetVisibleItems()
        {
            int count = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                string text = ((CheckListItemElement)Children[i]).ItemText?.ToLower(CultureInfo.CurrentCulture);
                Children[i].Visible = (ShowAll || count < _maxCount) && 
                    (string.IsNullOrEmpty(_filterText) || text.Contains(_filterText));

                if (Children[i].Visible)
                {
                    count++;
                }
            }
        }

        public int CanShowItems()
        {
            int count = 0;
            for (int i = 0; i < Children.Count; i++)
            {
                string text = ((CheckListItemElement)Children[i]).ItemText?.ToLower(CultureInfo.CurrentCulture);
                if (string.IsNullOrEmpty(_filterText) || text.Contains(_filterText))
                {
                    count++;
                }
            }

            return count;
        }

        internal void ResetFilter()
        {
            _filterText = string.Empty;
            SetVisibleItems();
        }

        internal void SetItems(ChecklistFilter filter, int maxCount)
        {
            _maxCount = maxCount;
            foreach (CheckListItemElement item in Children)
            {
                item.CheckedChanged -= new EventHandler(Item_CheckedChanged);
                item.Item = null;
            }

            Children.Clear();
            foreach (ChecklistItem item in filter.Items)
            {
                var itemElement = new CheckListItemElement(this, filter, item);
                itemElement.CheckedChanged += new EventHandler(Item_CheckedChanged);
                Children.Add(itemElement);
            }

            SetVisibleItems();
            var parent = GetParentOfType(typeof(DataFilterView));
            if (parent != null)
            {
                var theme = ((DataFilterView)parent).Theme;
                this.ApplyStyle(theme);
            }
        }

        internal void ShowItems(bool more)
        {
            ShowAll = more;
            SetVisibleItems();
        }

        public void UpdateSummaries()
        {
            foreach (CheckListItemElement item in Children)
            {
                item.UpdateSummary();
            }
        }

        public event EventHandler SelectionChanged;

        private void OnSelectionChanged()
        {
            SelectionChanged?.Invoke(this, EventArgs.Empty);
        }

        private void Item_CheckedChanged(object sender, EventArgs e)
        {
            if (_updating)
            {
                return;
            }

            OnSelectionChanged();
        }

        public event EventHandler VisibleCountChanged;

        private void OnVisibleCountChanged()
        {
            VisibleCountChanged?.Invoke(this, EventArgs.Empty);
        }

        public override void Layout(Graphics g)
        {
            if (IsDirty)
            {
                base.Layout(g);
                VisibleCount = Children.ToArray().Count(x => ((Element)x).IsVisible);
            }
        }

        protected override void LayoutChildren(Graphics g)
        {
            if (IsDirty)
            {
                var rightToLeft = RightToLeft;
                var rect = ContentBounds;

                var scrollableHeight = 0;
                var parent = GetParentOfType(typeof(ListScrollBarPanel));
                if (parent != null)
                {
                    var panel = (ListScrollBarPanel)parent;
                    rect = panel.ContentBounds;
                    scrollableHeight = rect.Width;

                    var scroll = panel.ScrollBarVertical;
                    if (rightToLeft && scroll.IsVisible)
                    {
                        rect.Width -= scroll.Width;
                    }

                    if (scroll.IsVisible)
                    {
                        scrollableHeight -= scroll.Width;
                    }
                }

                var location = rect.Location;
                var topOffset = RenderStyle.Margins.Top + RenderStyle.Padding.Top;
                location.Y += topOffset;

                var style = RenderStyle;
                var spaceWidth = style.ChildSpacing.Width;
                var spaceHeight = style.ChildSpacing.Height;
                var columns = 1;

                var children = 0;
                var maxWidth = 0;

                foreach (Element child in Children)
                {
                    if (child.Visible)
                    {
                        children++;
                        child.Children[2].Width = -1;
                        child.Layout(g);
                        maxWidth = Math.Max(maxWidth, child.Width);
                    }
                }

                var maxItemWidth = maxWidth + spaceWidth;
                if (maxItemWidth > scrollableHeight)
                {
                    scrollableHeight = maxItemWidth;
                }

                if (MultiColumns && maxWidth > 0)
                {
                    columns = rect.Width / maxItemWidth;
                }

                if (columns == 0)
                {
                    columns++;
                }

                if (columns == 1)
                {
                    foreach (Element child in Children)
                    {
                        if (child.Visible)
                        {
                            var itemWidth = child.Width - child.Children[2].Width;
                            child.Children[2].Width = scrollableHeight - itemWidth;
                            child.Layout(g);
                        }
                    }
                }

                var itemsInColumn = (int)Math.Ceiling((double)children / columns);
                var columnItems = 0;
                if (!rightToLeft)
                {
                    foreach (Element child in Children)
                    {
                        if (child.Visible)
                        {
                            child.Layout(g);
                            if (columnItems >= itemsInColumn)
                            {
                                location.X += maxItemWidth;
                                location.Y = rect.Location.Y + topOffset;
                                columnItems = 0;
                            }

                            child.Location = location;
                            location.Y += spaceHeight + child.Height;
                            columnItems++;
                        }
                    }
                }
                else
                {
                    location.X += rect.Width - maxItemWidth;
                    int minX = location.X;
                    foreach (Element child in Children)
                    {
                        if (child.Visible)
                        {
                            child.Layout(g);
                            if (columnItems >= itemsInColumn)
                            {
                                location.X -= maxItemWidth;
                                location.Y = rect.Location.Y + topOffset;
                                columnItems = 0;
                            }

                            var childLocation = new Point((location.X + (maxItemWidth - child.Width)), location.Y);
                            child.Location = childLocation;
                            if (child.Location.X < minX)
                            {
                                minX = child.Location.X;
                            }

                            location.Y += spaceHeight + child.Height;
                            columnItems++;
                        }
                    }

                    if (this.AutoWidth)
                    {
                        int delta = rect.X - minX;
                        if (delta != 0)
                        {
                            foreach (Element child in Children)
                            {
                                if (child.Visible)
                                {
                                    child.Location = new Point(child.Left + delta, child.Top);
                                }
                            }
                        }
                    }
                }
                // The list takes the size of the items it placed (the element layer sizes a panel only when asked).
                SizeToContent(g, false);
            }
        }
    }

    internal class CheckListItemElement : CheckBoxElement
    {
        private TextElement _summary;
        private TextElement _text;
        private CheckListElement _owner;
        private ChecklistItem _item;
        private ChecklistFilter _filter;

        public CheckListItemElement(CheckListElement owner)
        {
            _owner = owner;
            var itemsPanel = new DockPanel();
            _text = new TextElement()
            {
                Style = new Style()
            };
            itemsPanel.AddChild(_text, System.Windows.Forms.DockStyle.Left);
            _summary = new TextElement()
            {
                Style = new Style()
            };
            itemsPanel.AddChild(_summary, System.Windows.Forms.DockStyle.Right);
            Children.Add(itemsPanel);
            Style = new Style();
            HitTestable = true;
            Focusable = true;
        }

        public CheckListItemElement(CheckListElement owner, ChecklistFilter filter, ChecklistItem item)
            : this(owner)
        {
            _filter = filter;
            this.Item = item;
        }

        public string ItemText
        {
            get
            {
                return _text.Text;
            }
        }

        public ChecklistItem Item
        {
            get
            {
                return _item;
            }

            set
            {
                if (_item != null)
                {
                    _item.PropertyChanged -= new PropertyChangedEventHandler(Item_PropertyChanged);
                }

                _item = value;
                if (_item != null)
                {
                    _text.Text = this.Item.DisplayValue;
                    this.Checked = this.Item.Selected;
                    UpdateSummary();
                    _item.PropertyChanged += new PropertyChangedEventHandler(Item_PropertyChanged);
                }
            }
        }

        public void UpdateSummary()
        {
            if (Item != null)
            {
                _summary.Text = _filter.FilterSummary.GetText(Item.SummaryValue);
            }
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(ChecklistItem.DisplayValue):
                    _text.Text = Item.DisplayValue;
                    return;
                case nameof(ChecklistItem.Selected):
                    this.Checked = Item.Selected;
                    return;
                }
        }

        public override bool IsRadio
        {
            get
            {
                return _owner != null && !_owner.IsMultiselected;
            }
        }
        public override void ApplyStyle(C1.Win.Themes.BaseStyle baseTheme)
        {
            DataFilterTheme theme = baseTheme as DataFilterTheme;
            base.ApplyStyle(theme);
            this.Style.Margins = new Thickness(Style.Margins.Width + 2,
                Style.Margins.Height);

            _text.Style.Margins = new Thickness(2, 0, 0, 0);
            _text.Style.FontPadding = true;

            _summary.Style.Margins = new Thickness(10, 0, 0, 0);
            _summary.Style.FontPadding = true;
        }

        protected override void OnClick()
        {
            if (!Checked || !IsRadio)
            {
                base.OnClick();
            }
        }

        protected override void OnCheckedChanged()
        {
            if (this.Item != null)
            {
                this.Item.SetSelected(this.Checked, true);
            }

            base.OnCheckedChanged();
        }

        public override string ToolTipText
        {
            get
            {
                if (Item != null)
                {
                    var dataFilterView = (DataFilterView)GetParentOfType(typeof(DataFilterView));
                    var filter = ((AccordionElement)GetParentOfType(typeof(AccordionElement))).Filter;
                    var e = new BeforeTooltipShowEventArgs(filter, Item.Value);
                    dataFilterView.RaiseBeforeTooltipShow(e);
                    if (e.Cancel)
                    {
                        return string.Empty;
                    }

                    return e.ToolTip;
                }

                return string.Empty;
            }
        }
    }
}
