/*
 * Column-picker list view: a vertical panel with an optional search box above a scrollable grid of
 * check boxes, four to a row, one for each grid column except column 0. During Initialize the
 * presenter builds the content through this class's IColumnPickerListView methods, and check and
 * search events are passed back to it. The view also sets the keyboard order between the items and
 * the search box, creates a UI Automation provider when asked for one, raises scroll and bounds
 * events, and applies or resets theme colors. ReleaseResources disposes the styles it created and
 * clears the initialized and shown flags.
 */
namespace C1.Win.FlexGrid.ColumnPicker
{
    using C1.Framework;
    using C1.Win.Themes.Shared;
    using C1.Win.Util;
    using System.Collections.Generic;
    using System.Windows.Automation;
    using System.Windows.Automation.Provider;
    using System.Windows.Forms;
    using System.Linq;
    using System;
    using C1.UIA.ColumnPicker;
    using System.Drawing;
    using C1.Win.Shared.Themes;
    using Alignment = C1.Framework.Alignment; // both C1.Framework and C1.Win.Themes.Shared name an Alignment

    internal class ColumnPickerListView : XView, IColumnPickerListView
    {
        ColumnPickerListPresenter _presenter;

        /// <summary>
        /// Grid slot (X = column, Y = row) where AddItem places the next check box; it advances
        /// left to right and then down.
        /// </summary>
        Point _nextItemPos;
        ColumnPanelWithAutoHeight _commonPanel;
        /// <summary>
        /// Set at the end of Initialize and cleared by ReleaseResources;
        /// CreateUiaColumnPickerListView initializes the automation provider only while this is
        /// true.
        /// </summary>
        internal bool Initialized { get; private set; }
        internal UiaColumnPickerListView UiaColumnPickerListView { get; private set; }
        internal delegate void BoundsChangedHandler(object sender, BoundsChangedEventArgs e);
        internal event EventHandler ScrollChanged;
        internal event BoundsChangedHandler BoundsChanged;
        internal event EventHandler ColumnItemAdded;
        internal ListScrollBarPanel ScrollPanel { get; private set; }
        internal ColumnPickerSearch SearchPanel { get; private set; }
        internal GridPanel GridColumns { get; private set; }
        /// <summary>
        /// Maps each listed column to its check box; ColumnItem_CheckedChanged also searches it by
        /// value to find the column for a button.
        /// </summary>
        internal Dictionary<Column, CheckBoxButtonWithEvents> ColumnsItems { get; private set; }
        internal Point NextItemPos
        {
            get
            {
                return _nextItemPos;
            }
        }
        public Size ViewDefaultSize
        {
            get
            {
                // 446 x 214 logical pixels scaled to the control's DPI, e.g. 669 x 321 at 144 DPI.
                return LogicalToDeviceUnits(new Size(446, 214));
            }
        }
        C1FlexGridBase _flexGrid;

        internal ColumnPickerListView(C1FlexGridBase flexGrid)
        {
            _flexGrid = flexGrid;
            _presenter = new ColumnPickerListPresenter(this, _flexGrid);
        }

        /// <summary>
        /// The order matters. The common panel and scroll panel must exist before the presenter
        /// runs, because CreateSearchPanel inserts into _commonPanel and CreateGrid sets
        /// ScrollPanel.ContentElement. The theme is applied after the items exist so their
        /// selection colors get set. A null theme leaves the default styles.
        /// </summary>
        public void Initialize(object theme = null)
        {
            // A new item map and a reset position are created on each call, so items from an
            // earlier build are not reused.
            ColumnsItems = new Dictionary<Column, CheckBoxButtonWithEvents>();
            _nextItemPos = new Point();
            BorderStyle = BorderStyle.FixedSingle;
            AutoSizeElement = AutoSizeElement.Height;
            ScrollBars = ScrollBars.None;
            Dock = DockStyle.Fill;
            HandleElementFocus = true;

            // ViewBorderWidth and ViewDefaultSize give the panel what it needs to compute the
            // scroll area height in its Layout.
            _commonPanel = new ColumnPanelWithAutoHeight()
            {
                Style = new Style() { HorizontalAlignment = Alignment.Stretch },
                Orientation = Orientation.Vertical,
                ViewBorderWidth = DpiHelper.GetBorderSize(GetDeviceDpi()).Width,
                ViewDefaultSize = ViewDefaultSize
            };
            Element = _commonPanel;
            ScrollPanel = new ListScrollBarPanel()
            {
                Style = new Style() { HorizontalAlignment = Alignment.Stretch }
            };
            // Passed on as ScrollChanged to listeners outside the element tree.
            ScrollPanel.ScrollBarVertical.ValueChanged += ScrollBarVertical_ValueChanged;
            _commonPanel.Children.Add(ScrollPanel);
            _commonPanel.ScrollPanel = ScrollPanel;
            _presenter.Initialize();
            ApplyTheme(theme);

            // The provider exists here only if an automation request arrived before Initialize;
            // CreateUiaColumnPickerListView skipped its Initialize while Initialized was false, so
            // that step is done now.
            if (UiaColumnPickerListView != null)
            {
                UiaColumnPickerListView.Initialize();
            }
            Initialized = true;
        }

        private void ScrollBarVertical_ValueChanged(object sender, EventArgs e)
        {
            ScrollChanged?.Invoke(this, EventArgs.Empty);
        }

        private void TextBoxSearch_TextChanged(object sender, EventArgs e)
        {
            SearchColumns(SearchPanel.TextBoxSearch.Text);
        }

        /// <summary>
        /// A focused check box is scrolled into view only when it is not fully inside the visible
        /// content, so an item that is already visible does not move the list.
        /// </summary>
        private void ColumnItem_GotFocus(object sender, EventArgs e)
        {
            CheckBoxButtonElement columnItem = (CheckBoxButtonElement)sender;
            if(!IsElementOnScreen(columnItem))
            {
                ScrollToElement(columnItem);
            }
        }
        
        private void ColumnItem_CheckedChanged(object sender, EventArgs e)
        {
            CheckBoxButtonElement columnItem = (CheckBoxButtonElement)sender;
            // Reverse lookup by value, a linear scan over all items.
            Column column = ColumnsItems.FirstOrDefault(x => x.Value == columnItem).Key;
            _presenter.OnItemChecked(column);
        }

        private void SearchColumns(string value)
        {
            _presenter.OnSearchColumns(value);
        }

        /// <summary>
        /// Makes focus placement happen only on the first paint after Initialize: the search box
        /// gets focus if it exists, otherwise the first check box does. ReleaseResources clears it
        /// so the next showing does the same.
        /// </summary>
        bool _viewShown;
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!_viewShown)
            {
                if (SearchPanel != null)
                {
                    SearchPanel.TextBoxSearch.Focus();
                }
                else if (ColumnsItems.Count > 0)
                {
                    ColumnsItems.First().Value.Focus();
                }
                _viewShown = true;
            }
        }

        protected override void OnRightToLeftChanged(EventArgs e)
        {
            base.OnRightToLeftChanged(e);
            // The element tree keeps its own right-to-left flag, copied here from the control's
            // setting.
            Element.RightToLeft = RightToLeft == RightToLeft.Yes;
        }

        protected override void WndProc(ref Message m)
        {
            // Answers the automation root-object request with this view's provider, creating it
            // first, but only when accessibility level 1 is on and the control is not in design
            // mode. LParam passes through long and an unchecked int cast so that a 64-bit value is
            // truncated instead of raising an overflow. All other messages go to the base.
            if (m.Msg == 0x3D && unchecked((int)(long)m.LParam) == UiaCoreApi.UiaRootObjectId && AccessibilityImprovements.Level1 && !DesignMode)
            {
                CreateUiaColumnPickerListView();
                m.Result = AutomationInteropProvider.ReturnRawElementProvider(Handle, m.WParam, m.LParam, UiaColumnPickerListView);
                return;
            }
            base.WndProc(ref m);
        }

        protected override void SetBoundsCore(int x, int y, int width, int height, BoundsSpecified specified)
        {
            // The old bounds are taken before the base call so BoundsChanged can report both the
            // old and the new bounds.
            Rectangle oldBounds = Bounds;
            base.SetBoundsCore(x, y, width, height, specified);
            BoundsChanged?.Invoke(this, new BoundsChangedEventArgs(oldBounds, Bounds));
        }

        /// <summary>
        /// Sets the tab order. The items form a ring that runs row by row through the grid. When a
        /// search box exists, moving past the last item or before the first one lands on the search
        /// box instead of wrapping. From the search box, forward goes to the first child of the
        /// first row and backward to the last child of the last row. Moves within a row, and
        /// elements not placed directly in a grid row, use the base order.
        /// </summary>
        protected override Element GetNextElement(Element e, bool forward, bool tabStopOnly, bool nested, bool wrap)
        {
            Element next = null;
            if (SearchPanel != null && e == SearchPanel.TextBoxSearch)
            {
                if (forward)
                {
                    next = GridColumns.Children[0].Children[0];
                }
                else
                {
                    var lastRow = GridColumns.Children[GridColumns.Children.Count - 1];
                    next = lastRow.Children[lastRow.Children.Count - 1];
                }
            }
            else if (e != null && e.Parent != null)
            {
                if (e.Parent is GridRow row)
                {
                    if (forward)
                    {
                        if (row.Children.IndexOf(e) == row.Children.Count - 1)
                        {
                            Element nextRow = null;
                            // On the last row, focus goes to the search box if there is one;
                            // otherwise it wraps to the first row.
                            if (row.Parent.Children.IndexOf(row) == row.Parent.Children.Count - 1)
                            {
                                if (SearchPanel != null)
                                    return SearchPanel.TextBoxSearch;
                                nextRow = row.Parent.Children[0];
                            }
                            else
                            {
                                nextRow = row.Parent.Children[row.Parent.Children.IndexOf(row) + 1];
                            }
                            next = nextRow.Children[0];
                        }
                        else
                        {
                            next = base.GetNextElement(e, forward, tabStopOnly, nested, wrap);
                        }
                    }
                    else
                    {
                        if (row.Children.IndexOf(e) == 0)
                        {
                            Element prevRow = null;
                            // On the first row, focus goes to the search box if there is one;
                            // otherwise it wraps to the last row.
                            if (row.Parent.Children.IndexOf(row) == 0)
                            {
                                if (SearchPanel != null)
                                    return SearchPanel.TextBoxSearch;
                                prevRow = row.Parent.Children[row.Parent.Children.Count - 1];
                            }
                            else
                            {
                                prevRow = row.Parent.Children[row.Parent.Children.IndexOf(row) - 1];
                            }
                            next = prevRow.Children[prevRow.Children.Count - 1];
                        }
                        else
                        {
                            next = base.GetNextElement(e, forward, tabStopOnly, nested, wrap);
                        }
                    }
                }
                else
                {
                    next = base.GetNextElement(e, forward, tabStopOnly, nested, wrap);
                }
            }
            else
            {
                next = base.GetNextElement(e, forward, tabStopOnly, nested, wrap);
            }
            return next;
        }

        /// <summary>
        /// The provider is created once and tied to the grid's own automation element; it is
        /// initialized again on every call made after the view has been initialized.
        /// </summary>
        internal void CreateUiaColumnPickerListView()
        {
            if (UiaColumnPickerListView == null)
            {
                UiaColumnPickerListView = new UiaColumnPickerListView(this, _flexGrid.GridUiaElement);
            }
            if (Initialized)
            {
                UiaColumnPickerListView.Initialize();
            }
        }

        #region IColumnPickerListView interface implementation

        /// <summary>
        /// The bounds are offset by the grid's Top and the parent row's Top before they are
        /// compared with the scroll panel's content bounds, e.g. an item at Y 0 in a row at Top 60
        /// inside a grid at Top 0 is checked at Y 60. By default the whole item must be inside;
        /// with partOfElement any overlap is enough.
        /// </summary>
        public bool IsElementOnScreen(Element element, bool partOfElement = false)
        {
            Rectangle elementBounds = element.Bounds;
            elementBounds.Offset(0, GridColumns.Top);
            elementBounds.Offset(0, element.Parent.Top);
            var contains = ScrollPanel.ContentBounds.Contains(elementBounds);
            if (partOfElement)
            {
                var intersects = ScrollPanel.ContentBounds.IntersectsWith(elementBounds);
                return contains || intersects;
            }
            return contains;
        }

        public void ScrollToElement(CheckBoxButtonElement gridItem)
        {
            ScrollPanel.ScrollablePanel.ScrollIntoView(gridItem);
        }

        public void ScrollToElement(Column column)
        {
            Element element = ColumnsItems[column];
            ScrollToElement((CheckBoxButtonElement)element);
        }

        /// <summary>
        /// Values outside 0 to 100 are ignored. For example, Maximum 500 and 40 percent give Value
        /// 200, and any fraction is truncated toward zero.
        /// </summary>
        public void SetScrollPercent(double percent)
        {
            if (percent >= 0 && percent <= 100)
            {
                ScrollPanel.ScrollBarVertical.Value = (int)(ScrollPanel.ScrollBarVertical.Maximum * percent / 100);
            }
        }

        /// <summary>
        /// Inserted at index 0 so the search box sits above the scroll panel in the vertical panel;
        /// it is also given to the common panel for its height calculation.
        /// </summary>
        public void CreateSearchPanel()
        {
            SearchPanel = new ColumnPickerSearch();
            SearchPanel.Initialize();
            _commonPanel.Children.Insert(0, SearchPanel);
            _commonPanel.SearchPanel = SearchPanel;
            SearchPanel.TextBoxSearch.TextChanged += TextBoxSearch_TextChanged;
        }

        public void CreateGrid(int columnsCount)
        {
            // Four columns with rows = ceiling(count / 4), e.g. 10 columns give 3 rows, and the
            // last row holds 2 items.
            GridColumns = new GridPanel((int)Math.Ceiling(columnsCount / 4D), 4)
            {
                HitTestable = true
            };
            ScrollPanel.ContentElement = GridColumns;
        }

        /// <summary>
        /// Must run after CreateGrid. The check box is placed at _nextItemPos, which then advances:
        /// after column 3, X returns to 0 and Y moves to the next row. Adding the same column twice
        /// throws from Dictionary.Add.
        /// </summary>
        public void AddItem(Column column)
        {
            CheckBoxButtonWithEvents button = new CheckBoxButtonWithEvents()
            {
                Style = new Style()
                {
                    HorizontalAlignment = Alignment.Left,
                    VerticalAlignment = Alignment.Center,
                    Margins = LogicalToDeviceUnits(5)
                },
                
                Checked = column.Visible,
                Text = column.Caption,
                Focusable = true
            };
            button.GotFocus += ColumnItem_GotFocus;
            // The text element gets its own SelectionStyle; SetItemSelected and the theme methods
            // cast it back to that type.
            button.GetTextElement().Style = new SelectionStyle() { Margins = LogicalToDeviceUnits(2) };
            button.CheckedChanged += ColumnItem_CheckedChanged;
            ColumnsItems.Add(column, button);
            GridColumns[_nextItemPos.Y, _nextItemPos.X].Element = button;
            if (_nextItemPos.X == GridColumns.Columns.Count - 1)
            {
                _nextItemPos.X = 0;
                _nextItemPos.Y++;
            }
            else
            {
                _nextItemPos.X++;
            }
            // The sender is the new button, not the view.
            ColumnItemAdded?.Invoke(button, EventArgs.Empty);
        }

        /// <summary>
        /// The column must be one added by AddItem. The caption is highlighted or cleared through
        /// its selection style, and only that text element is invalidated for repaint.
        /// </summary>
        public void SetItemSelected(Column column, bool value)
        {
            var button = ColumnsItems[column];
            var element = (Element)button.GetTextElement();
            var style = (SelectionStyle)element.Style;
            style.SetSelected(value);
            element.Invalidate();
        }

        /// <summary>
        /// Disposes the styles the view created, drops the root element, detaches the item focus
        /// handlers and releases the automation provider. It then clears Initialized and _viewShown
        /// so that a later Initialize and first paint behave as they did the first time.
        /// </summary>
        public void ReleaseResources()
        {
            Element.Style?.Dispose();
            // While Element is null, ApplyTheme and ResetStyles return without doing anything.
            Element = null;
            ScrollPanel.Style?.Dispose();
            SearchPanel?.Style?.Dispose();
            SearchPanel?.TextBoxSearch.Style?.Dispose();
            SearchPanel?.Children.Clear();
            foreach (var item in ColumnsItems.Values)
            {
                item.GotFocus -= ColumnItem_GotFocus;
                item.GetTextElement().Style?.Dispose();
                item.Style?.Dispose();
            }
            ScrollPanel.ScrollBarVertical.Children.Cast<Element>().ToList().ForEach(x => x.Style?.Dispose());
            UiaColumnPickerListView?.ReleaseResources();
            UiaColumnPickerListView = null;
            Initialized = false;
            _viewShown = false;
        }

        /// <summary>
        /// Reads colors and the font from the theme by path, falling back to system colors and the
        /// default control font; with no theme or no root element nothing changes. The search panel
        /// copies the resulting container colors and the border color. The scroll bar's part styles
        /// are disposed and rebuilt from the theme's scroll bar section. Each item's selection
        /// colors come from the grid's column menu and highlight theme entries.
        /// </summary>
        public void ApplyTheme(object theme)
        {
            if (theme == null)
            {
                return;
            }
            var helper = new C1ThemeProxy(theme);
            if (helper == null)
            {
                return;
            }
            if (Element == null)
            {
                return;
            }
            BorderColor = helper.GetColor($@"BaseThemeProperties\Styles\Content\BorderColor", SystemColors.ActiveBorder);
            Element.Style.BackColor = helper.GetColor($@"WinForms\Containers\BackColor", SystemColors.Control);
            Element.Style.ForeColor = helper.GetColor($@"WinForms\Containers\ForeColor", SystemColors.ControlText);
            _commonPanel.Style.Font = helper.GetFont($@"WinForms\Containers\Font", Control.DefaultFont);

            if (SearchPanel != null)
            {
                SearchPanel.Style.BackColor = Element.Style.BackColor;
                SearchPanel.Style.ForeColor = Element.Style.ForeColor;
                SearchPanel.Style.BorderColor = BorderColor;
            }
            // The scroll bar part styles are disposed before the new ones are applied.
            ScrollPanel.ScrollBarVertical.Children.Cast<Element>().ToList().ForEach(x => x.Style?.Dispose());
            ScrollBarElementStyles scrollBarElementStyles = new ScrollBarElementStyles();
            scrollBarElementStyles.StoreScrollBarElementStyles(theme, $@"BaseThemeProperties\ScrollBars");
            scrollBarElementStyles.ApplyScrollBarElementStyles(ScrollPanel.ScrollBarVertical);
            foreach (var item in ColumnsItems.Values)
            {
                ((SelectionStyle)item.GetTextElement().Style).SetSelectionColors(helper.GetColor("C1FlexGrid\\ColumnContextMenu\\MenuItem\\SelectedBackColor",
                    SystemColors.Highlight), helper.GetColor("BaseThemeProperties\\Styles\\Highlight\\ForeColor",
                        SystemColors.HighlightText));
            }
        }

        /// <summary>
        /// Restores system colors and the default font without a theme, applying a new scroll bar
        /// style set that has no theme stored in it.
        /// </summary>
        public void ResetStyles()
        {
            if (Element == null)
            {
                return;
            }
            Element.Style.BackColor = SystemColors.Control;
            Element.Style.ForeColor = SystemColors.ControlText;

            if (SearchPanel != null)
            {
                SearchPanel.Style.BackColor = Element.Style.BackColor;
                SearchPanel.Style.ForeColor = Element.Style.ForeColor;
                SearchPanel.Style.Font = Control.DefaultFont;
            }

            ScrollPanel.ScrollBarVertical.Children.Cast<Element>().ToList().ForEach(x => x.Style?.Dispose());
            ScrollBarElementStyles scrollBarElementStyles = new ScrollBarElementStyles();
            scrollBarElementStyles.ApplyScrollBarElementStyles(ScrollPanel.ScrollBarVertical);
            foreach (var item in ColumnsItems.Values)
            {
                var style = (SelectionStyle)item.GetTextElement().Style;
                style.Font = Control.DefaultFont;
                style.SetSelectionColors(SystemColors.Highlight, SystemColors.HighlightText);
            }
        }

        #endregion
    }
}
