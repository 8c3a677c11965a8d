/*
 * Builds and lays out the navigator's visual elements from a model of items and a data source
 * giving record position and count. Update builds one element per item, plus a more button, into a
 * row or column panel chosen by orientation. It also records which elements move backward or
 * forward, so UpdatePosition can enable or disable them. Each layout first shows the elements,
 * lays them out, hides those that overflow and lays out again; the more button lists fresh copies
 * of the hidden items. BeginUpdate and EndUpdate defer rebuilding until the outermost batch ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using C1.Framework;
using C1.Framework.Accessibility;
using C1.Win.Input.DbNavigator.Items;
using C1.Win.Input.DbNavigator.Styles;
using C1.Win.Input.DbNavigator.Util;
using System.Drawing;
using C1.Win.Input.DbNavigator.Model;

namespace C1.Win.Input.DbNavigator.View
{
    using Model;

    /// <summary>
    /// Class NavView
    /// </summary>
    class NavView : StackPanel, INavView, IStyleElement, IAccessibleElementsHolder
    {
        /// <summary>
        /// Applied to every element made by AddElement. Copies built for the more button's list use
        /// true instead.
        /// </summary>
        private bool _autoSize;

        /// <summary>
        /// Where the current record was at the last UpdatePosition call. Its default value, First,
        /// is the state before any call.
        /// </summary>
        private enum Position
        {
            First,
            Middle,
            Last,
        }
        
        /// <summary>
        /// _update counts open BeginUpdate calls. _updating is set while Update runs, so a nested
        /// Update returns at once.
        /// </summary>
        private int _update;
        private bool _updating;
        
        /// <summary>
        /// Maps each model item, including the more button, to its element. The visibility and
        /// accessibility code walks it in the dictionary's enumeration order.
        /// </summary>
        private IDictionary<NavItem, NavElement> _views
            = new Dictionary<NavItem, NavElement>();
        
        /// <summary>
        /// Holds the elements for first and previous items, and the list below holds next and last
        /// items, so each group can be enabled or disabled together.
        /// </summary>
        private IList<NavElement> _prevButtons
            = new List<NavElement>();

        private IList<NavElement> _nextButtons
            = new List<NavElement>();

        private Position _lastPos;
        
        private INavModel _model;
        private INavDataSource _dataSource;
        
        private BasePanel _panel;
        private INavPanel _navPanel;
        private DbNavigatorStyles _styles;
        private NavMoreButton _moreButton;
        private NavMoreButtonElement _moreButtonElement;

        /// <summary>
        /// Update runs before any styles are given, so the first build applies no styles until
        /// ApplyStyle is called.
        /// </summary>
        public NavView(INavModel model, INavDataSource dataSource)
        {
            _model = model;
            _dataSource = dataSource;

            _moreButton = new NavMoreButton();
            Style = new Style();

            Update();
        }

        #region Update visual

        private void UpdatePrevButtons(bool enabled)
        {
            _prevButtons.ForEach(view => view.Enabled = enabled);
        }

        private void UpdateNextButtons(bool enabled)
        {
            _nextButtons.ForEach(view => view.Enabled = enabled);
        }

        /// <summary>
        /// Must run after _panel is created, because the element is added to it. The item is also
        /// the dictionary key, so adding the same item twice throws ArgumentException.
        /// </summary>
        private void AddElement(NavItem item)
        {
            NavElement view = item.CreateView(_model.Orientation);
            view.ControlAutoSize = _autoSize;
            UpdateText(item, view);
            _views.Add(item, view);

            if (IsPrevButton(item))
            {
                _prevButtons.Add(view);
            }
            if (IsNextButton(item))
            {
                _nextButtons.Add(view);
            }

            _panel.Children.Add(view);
        }

        /// <summary>
        /// Builds new views for the items layout has hidden, instead of moving the hidden ones.
        /// Their enabled state is set directly from the data source. Example: at position 4 of 5
        /// records, the previous buttons are enabled (4 &gt; 0) and the next buttons disabled (4
        /// &lt; 4 is false).
        /// </summary>
        private void PopulateMoreButton()
        {
            Dictionary<NavItem, NavElement> items =
                    new Dictionary<NavItem, NavElement>();

            bool enablePrev = _dataSource.RecordPosition > 0;
            bool enableNext = _dataSource.RecordPosition < _dataSource.RecordCount - 1;
            _views.ForEach((item, e) =>
            {
                if (!e.Visible)
                {
                    NavElement view = item.CreateView(_model.Orientation);
                    view.ControlAutoSize = true;
                    UpdateText(item, view);

                    if (IsPrevButton(item))
                    {
                        view.Enabled = enablePrev;
                    }
                    if (IsNextButton(item))
                    {
                        view.Enabled = enableNext;
                    }

                    items.Add(item, view);
                }
            });

            _moreButtonElement.UpdateItems(items);
        }

        /// <summary>
        /// Only items whose model Visible is true are changed, so an item the model hides stays
        /// hidden after a layout reset.
        /// </summary>
        private void SetVisiblitiy(bool visible, NavItem item, NavElement view)
        {
            if (item.Visible)
            {
                view.Visible = visible;
            }
        }

        private void ResetVisiblitiy(NavItem item, NavElement view)
        {
            SetVisiblitiy(true, item, view);
        }

        private C1.Framework.Element GetFirstVisible()
        {
            foreach (var item in _views)
            {
                if (item.Key.Visible && !(item.Value is NavMoreButtonElement))
                {
                    return item.Value;
                }
            }
            return null;
        }

        /// <summary>
        /// Returns the last matching entry in enumeration order, or null when no visible item
        /// exists.
        /// </summary>
        private C1.Framework.Element GetLastVisible()
        {
            var visibleItems = _views.Where(x => x.Key.Visible && !(x.Value is NavMoreButtonElement));
            if (visibleItems != null && visibleItems.Count() > 0)
            {
                return visibleItems.Last().Value;
            }
            return null;
        }

        private void UpdateVisibility(Graphics g)
        {
            if (!_panel.HasChildren || _views.Count == 0)
            {
                return;
            }

            bool isMoreBtnVisible = false;

            if (_model.Orientation == Orientation.Horizontal)
            {
                //horizontal
                var lastVisible = GetLastVisible();
                int right = ContentBounds.Width;

                if (lastVisible != null && lastVisible.Bounds.Right > right)
                {
                    isMoreBtnVisible = true;
                    // Elements whose right edge ends before the space kept for the more button
                    // stay visible. Example: content width 200, more button 20 wide and spacing 2
                    // give a threshold of 178; an element ending at 170 stays, and one ending at
                    // 180 is hidden.
                    int treshold =
                        right - _moreButtonElement.Width - _panel.Style.ChildSpacing.Width;
                    _views.ForEach((x, e) =>
                    {
                        if (e != _moreButtonElement)
                        {
                            SetVisiblitiy(
                              e.Bounds.Right < treshold, x, e);
                        }
                    });
                }
            }
            else
            {
                //vertical
                var lastVisible = GetLastVisible();
                int delta = lastVisible != null ? lastVisible.Bounds.Bottom : 0;

                int spacing = _panel.Style.ChildSpacing.Height;
                // Overflow counts only when the last bottom passes the panel height plus room for
                // the more button and one spacing.
                if (delta > _panel.Height + _moreButtonElement.Height + spacing)
                {
                    isMoreBtnVisible = true;
                    // delta becomes how far the content overruns. Visibility is decided before
                    // each element's height plus spacing is subtracted, so elements are hidden in
                    // enumeration order until the overrun is covered. Example: bottom 300, content
                    // height 200, elements 40 high, spacing 2: delta 100, 58 and 16 hide three
                    // elements, and at -26 the rest stay.
                    delta = delta - ContentBounds.Height;
                    _views.ForEach((x, e) =>
                    {
                        if (e != _moreButtonElement)
                        {
                            SetVisiblitiy(
                                delta < 0, x, e);
                            delta = delta - (e.Height + spacing);
                        }
                    });
                }
            }
            // When nothing overflowed, the more button is hidden. Otherwise it keeps the
            // visibility given by the reset in LayoutChildren.
            if (!isMoreBtnVisible)
            {
                _moreButtonElement.Visible = false;
            }
        }

        /// <summary>
        /// Item text is a composite format string: {0} gets the 1-based record position and {1} the
        /// record count. So "{0} of {1}" at position 2 with 10 records gives "3 of 10". A
        /// placeholder index above 1 makes String.Format throw FormatException.
        /// </summary>
        private void UpdateText(NavItem item, NavElement view)
        {
            string text = item.Text ?? String.Empty;
            view.Text = String.Format(text,
                _dataSource.RecordPosition + 1, _dataSource.RecordCount);
        }

        private BasePanel CreatePanel(Orientation orientation)
        {
            return orientation == Orientation.Horizontal
                       ? (BasePanel) new NavRowPanel()
                       : (BasePanel) new NavColumnPanel();
        }

        private bool IsNextButton(NavItem model)
        {
            return model is NavNextButton || model is NavLastButton;
        }

        private bool IsPrevButton(NavItem model)
        {
            return model is NavPrevButton || model is NavFirstButton;
        }
        #endregion

        #region Overrides
        /// <summary>
        /// Each layout first shows all model-visible items, sizes the panel to this element's inner
        /// area and lays out. UpdateVisibility then hides what overflows, and the second layout
        /// runs with those elements hidden.
        /// </summary>
        protected override void LayoutChildren(Graphics g)
        {
            _views.ForEach(ResetVisiblitiy);

            _panel.Width = this.GetInnerWidth();
            _panel.Height = this.GetInnerHeight();

            base.LayoutChildren(g);
            UpdateVisibility(g);
            base.LayoutChildren(g);
        }
        #endregion

        #region INavView implementation
        /// <summary>
        /// Returns at once while a batch is open or a rebuild is running. Otherwise it discards all
        /// elements and builds new ones, and UpdatePosition sets their enabled state again.
        /// </summary>
        public void Update()
        {
            if (_updating || _update != 0)
                return;
            _updating = true;

            _views.Clear();
            _prevButtons.Clear();
            _nextButtons.Clear();
            Children.Clear();

            _panel = CreatePanel(_model.Orientation);
            _navPanel = _panel as INavPanel;
            // In a row the more button comes last. In a column it is added first, followed by the
            // items in reverse order.
            if (_model.Orientation == Orientation.Horizontal)
            {
                _model.Items.ForEach(AddElement);
                AddElement(_moreButton);
            }
            else
            {
                //ReverseOrder
                AddElement(_moreButton);

				for (int i = _model.Items.Count - 1; i >= 0; i--)
                {
                    AddElement(_model.Items[i]);
                }
            }
            // Looked up after adding, so it refers to the element created in this rebuild.
            _moreButtonElement =  _views[_moreButton] as NavMoreButtonElement;
            UpdatePosition();

            // Reapplies the styles kept from the last ApplyStyle call, so a rebuild keeps the
            // current look.
            ApplyStyle(_styles);

            Children.Add(_panel);
            Invalidate();
            _updating = false;
        }

        public void ResetHeight()
        {
            _navPanel.ResetSize();            
        }

        public void UpdateText()
        {
            _views.ForEach(UpdateText);
        }

        /// <summary>
        /// Disables the backward buttons at the first record and the forward buttons at the last.
        /// When the position moves off First or Last, it re-enables the side left behind. Example:
        /// moving from record 0 to 3 of 10 changes First to Middle and enables first and previous
        /// again.
        /// </summary>
        public void UpdatePosition()
        {
            Position newPos = Position.Middle;
            if (_dataSource.RecordPosition == 0)
            {
                newPos = Position.First;
                UpdatePrevButtons(false);
            }
            else if (_dataSource.RecordPosition == _dataSource.RecordCount - 1)
            {
                newPos = Position.Last;
                UpdateNextButtons(false);
            }

            if (newPos != _lastPos)
            {
                if (_lastPos == Position.First)
                {
                    UpdatePrevButtons(true);
                }
                else if (_lastPos == Position.Last)
                {
                    UpdateNextButtons(true);
                }
            }
            
            _lastPos = newPos;
        }

        public bool ControlAutoSize
        {
            get
            {
                return _autoSize;
            }
            set
            {
                if (_autoSize != value)
                {
                    _autoSize = value;
                    // Existing children are updated here when no batch is open; inside a batch the
                    // Update at EndUpdate creates new elements with the new value.
                    if (_update == 0)
                    {
                        foreach (NavElement view in _panel.Children)
                        {
                            view.ControlAutoSize = value;
                        }
                    }
                    SetDirty(true);
                }
            }
        }

        /// <summary>
        /// Copies of the hidden items are built only when opening, so they match the current layout
        /// and record position; closing just toggles.
        /// </summary>
        public void ClickMoreButton()
        {
            if (!_moreButtonElement.IsDroppedDown)
            {
                PopulateMoreButton();
            }
            _moreButtonElement.IsDroppedDown = !_moreButtonElement.IsDroppedDown;
        }

        /// <summary>
        /// The styles are stored even when null, and a later Update reapplies whatever is stored.
        /// Common is applied to this element's own style before the panel and each element get
        /// theirs.
        /// </summary>
        public void ApplyStyle(DbNavigatorStyles styles)
        {
            _styles = styles;

            if (styles == null)
                return;
            styles.Common.ApplyToStyle(this.Style); // mainly to fill back color
            _navPanel.ApplyStyle(styles);

            _views.ForEach((item, view) =>
            {
                view.ApplyStyle(styles);
            });
        }

        /// <summary>
        /// True during a batch or while Update runs.
        /// </summary>
        public bool Updating { get { return this._updating || this._update != 0; } }
        public void BeginUpdate()
        {
            _update++;
        }

        /// <summary>
        /// Only the call that brings the count back to zero rebuilds. An EndUpdate without a
        /// matching BeginUpdate resets the count to zero without rebuilding.
        /// </summary>
        public void EndUpdate()
        {
            if (--_update == 0)
            {
                Update();
            }
            else if (_update < 0)
            {
                _update = 0;
            }
        }
        #endregion

        /// <summary>
        /// Returns the element for every entry in _views, including elements hidden by layout and
        /// the more button, skipping null values.
        /// </summary>
        List<IAccessibleElement> IAccessibleElementsHolder.GetAccessibleElements()
        {
            List<IAccessibleElement> elements = new List<IAccessibleElement>();
            foreach (KeyValuePair<NavItem, NavElement> item in _views)
            {
                IAccessibleElement element = item.Value;
                if (element != null)
                    elements.Add(element);
            }
            return elements;
        }
    }
}
