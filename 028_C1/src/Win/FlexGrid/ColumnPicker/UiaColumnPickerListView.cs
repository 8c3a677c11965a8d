/*
 * Serves the column picker list as the UI Automation fragment root over its children: the search
 * box provider when one exists, followed by one UiaCheckBoxButtonElement per column item.
 * Initialize builds those children and subscribes to the list's bounds, enabled, focus and scroll
 * events so it can raise matching UIA events. ReleaseResources undoes all of it and clears
 * Initialized, so the pair can run again. The search box provider may arrive after Initialize,
 * through SearchTextBox.UiaObjectCreated, and is then inserted at the front. Vertical scrolling is
 * exposed through the Scroll pattern by driving the list's vertical scrollbar.
 */
using C1.Win.FlexGrid.Util;
using System.Windows.Forms;
using System.Windows.Automation;
using System.Collections.Generic;
using System.Windows.Automation.Provider;
using System.Linq;
using System.Drawing;
using C1.Framework;

namespace C1.Win.FlexGrid.ColumnPicker
{
    class UiaColumnPickerListView : IRawElementProviderFragmentRoot, IScrollProvider
    {
        private UiaTextBoxSearch _uiaTextBoxSearch;
        private ColumnPickerListView _columnPickerListView;
        private IRawElementProviderFragment _uiaParent;
        private bool _lastEnabled;
        /// <summary>
        /// Holds every child in navigation order, with the search box provider, when present, at
        /// index 0. It drives sibling moves, first and last child, hit testing and the embedded
        /// roots. _columnUiaItems holds only the checkboxes, for offscreen checks and focus lookup.
        /// </summary>
        private List<IRawElementProviderFragment> _uiaItems;
        private List<UiaCheckBoxButtonElement> _columnUiaItems;

        internal bool Initialized { get; private set; }

        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        /// <summary>
        /// Null once the list is disposed, because its handle can no longer be used.
        /// </summary>
        public IRawElementProviderSimple HostRawElementProvider => _columnPickerListView.IsDisposed ? null : AutomationInteropProvider.HostProviderFromHandle(_columnPickerListView.Handle);

        /// <summary>
        /// Empty when no UIA parent was given; otherwise the list's whole client area in screen
        /// coordinates.
        /// </summary>
        public System.Windows.Rect BoundingRectangle => _uiaParent != null ? _columnPickerListView.RectangleToScreen(new Rectangle(Point.Empty, _columnPickerListView.Size)).ToRect() : System.Windows.Rect.Empty;

        public IRawElementProviderFragmentRoot FragmentRoot => this;

        /// <summary>
        /// -1 is the UIA value for no horizontal scrolling.
        /// </summary>
        public double HorizontalScrollPercent => -1;
        /// <summary>
        /// The scrollbar position as a share of its maximum; for example, Value 50 with Maximum 200
        /// gives 25.
        /// </summary>
        public double VerticalScrollPercent => ((double)_columnPickerListView.ScrollPanel.ScrollBarVertical.Value / _columnPickerListView.ScrollPanel.ScrollBarVertical.Maximum) * 100;

        public double HorizontalViewSize => 100;

        /// <summary>
        /// The visible panel height as a share of the full column area height; for example, a
        /// 150-pixel panel over 600 pixels of columns gives 25.
        /// </summary>
        public double VerticalViewSize => ((double)_columnPickerListView.ScrollPanel.Height / _columnPickerListView.GridColumns.Height) * 100;

        public bool HorizontallyScrollable => false;

        public bool VerticallyScrollable => true;

        internal UiaColumnPickerListView(ColumnPickerListView columnPickerListView, IRawElementProviderFragment uiaParent)
        {
            _uiaParent = uiaParent;
            _columnPickerListView = columnPickerListView;
            _columnUiaItems = new List<UiaCheckBoxButtonElement>();
            _uiaItems = new List<IRawElementProviderFragment>();
        }

        internal void Initialize()
        {
            // Repeat calls are ignored until ReleaseResources clears Initialized, so handlers and
            // children are never added twice.
            if (Initialized)
            {
                return;
            }

            // Seeded before subscribing, because the enabled handler flips this value instead of
            // reading the list.
            _lastEnabled = _columnPickerListView.Enabled;
            _columnPickerListView.BoundsChanged += ColumnPickerListView_BoundsChanged;
            _columnPickerListView.EnabledChanged += ColumnPickerListView_EnabledChanged;
            _columnPickerListView.LostFocus += ColumnPickerListView_LostFocus;
            _columnPickerListView.GotFocus += ColumnPickerListView_GotFocus;
            _columnPickerListView.ScrollChanged += ColumnPickerListView_ScrollChanged;

            if (_columnPickerListView.SearchPanel != null)
            {
                var searchPanel = _columnPickerListView.SearchPanel.TextBoxSearch;

                _uiaTextBoxSearch = searchPanel.UiaTextBoxSearch;
                // If the search box has not produced its provider yet, it is attached later, when
                // UiaObjectCreated fires.
                if (_uiaTextBoxSearch != null)
                {
                    SetUiaTextBoxSearch(_uiaTextBoxSearch);
                }
                else
                {
                    searchPanel.UiaObjectCreated += TextBoxWithSearch_UiaObjectCreated;
                }
            }

            // Runtime ids count up from 1 in enumeration order and start again from 1 after each
            // ReleaseResources and Initialize.
            int tempId = 1;

            foreach (var item in _columnPickerListView.ColumnsItems)
            {
                var uiaItem = new UiaCheckBoxButtonElement(item.Value, this, tempId++);
                _columnUiaItems.Add(uiaItem);
                _uiaItems.Add(uiaItem);
                // Each new child is announced with a ChildAdded event and a Name change carrying
                // its text.
                this.RaiseUiaEvent(new StructureChangedEventArgs(StructureChangeType.ChildAdded, uiaItem.GetRuntimeId()));
                this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.NameProperty, null, item.Value.Text));
            }

            // Once the children are built, the root reports itself as coming on screen.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, true, false));
            Initialized = true;
        }

        private void ColumnPickerListView_GotFocus(object sender, System.EventArgs e)
        {
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
        }

        private void ColumnPickerListView_LostFocus(object sender, System.EventArgs e)
        {
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
        }

        private void ColumnPickerListView_EnabledChanged(object sender, System.EventArgs e)
        {
            // Treats each notification as a real flip: it reports the stored value and its
            // opposite, then stores the opposite.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, _lastEnabled, !_lastEnabled));
            _lastEnabled = !_lastEnabled;
        }

        private void ColumnPickerListView_BoundsChanged(object sender, BoundsChangedEventArgs e)
        {
            // The old rectangle is taken from the event as given; the new one is recomputed as the
            // list's client area in screen coordinates.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.BoundingRectangleProperty, e.OldValue.ToDouble(), _columnPickerListView.RectangleToScreen(new Rectangle(Point.Empty, _columnPickerListView.Size)).ToDouble()));
        }

        private void TextBoxWithSearch_UiaObjectCreated(object sender, System.EventArgs e)
        {
            var textBox = (SearchTextBox)sender;
            // Unsubscribes first, so the provider is inserted only once even if the event fires
            // again.
            textBox.UiaObjectCreated -= TextBoxWithSearch_UiaObjectCreated;
            SetUiaTextBoxSearch(textBox.UiaTextBoxSearch);
        }

        private void SetUiaTextBoxSearch(UiaTextBoxSearch uiaTextBoxSearch)
        {
            _uiaTextBoxSearch = uiaTextBoxSearch;
            // Inserted at the front so the search box precedes the column items in navigation,
            // whether it arrives before or after they were built.
            _uiaItems.Insert(0, _uiaTextBoxSearch);
            this.RaiseUiaEvent(new StructureChangedEventArgs(StructureChangeType.ChildAdded, _uiaTextBoxSearch.GetRuntimeId()));

            _uiaTextBoxSearch.SetUiaParent(this);
        }

        private void ColumnPickerListView_ScrollChanged(object sender, System.EventArgs e)
        {
            // Every checkbox re-tests its visibility, and only those whose state changed raise
            // IsOffscreen events.
            _columnUiaItems.ForEach(x => x.CheckOffscreen());
        }

        internal IRawElementProviderFragment GetNextSibling(IRawElementProviderFragment current)
        {
            // Skips past current and returns the child after it, or null when current is last or
            // not a child. For example, in [search, A, B] the next sibling of A is B.
            return _uiaItems.SkipWhile(x => x != current).Skip(1).FirstOrDefault();
        }

        internal IRawElementProviderFragment GetPrevSibling(IRawElementProviderFragment current)
        {
            // Returns the child just before current. For example, in [search, A, B] the previous
            // sibling of A is the search box, and that of the search box is null.
            return _uiaItems.TakeWhile(x => x != current).LastOrDefault();
        }

        internal IRawElementProviderFragment GetFirstChild() => _uiaItems?.FirstOrDefault();

        internal IRawElementProviderFragment GetLastChild() => _uiaItems?.LastOrDefault();

        internal Rectangle RectangleToScreen(Rectangle bounds)
        {
            return _columnPickerListView.RectangleToScreen(bounds);
        }

        internal bool IsElementOnScreen(Element element) => _columnPickerListView.IsElementOnScreen(element, true);

        internal void ScrollToElement(CheckBoxButtonElement element)
        {
            _columnPickerListView.ScrollToElement(element);
        }

        /// <summary>
        /// Detaches from the list and its items and drops the search box provider, so the next
        /// Initialize subscribes cleanly; the child lists are cleared so they are rebuilt.
        /// </summary>
        internal void ReleaseResources()
        {
            _columnPickerListView.BoundsChanged -= ColumnPickerListView_BoundsChanged;
            _columnPickerListView.EnabledChanged -= ColumnPickerListView_EnabledChanged;
            _columnPickerListView.LostFocus -= ColumnPickerListView_LostFocus;
            _columnPickerListView.GotFocus -= ColumnPickerListView_GotFocus;
            _columnPickerListView.ScrollChanged -= ColumnPickerListView_ScrollChanged;

            if (_columnPickerListView.SearchPanel != null)
            {
                // The search box provider is released and dropped, so the next UIA request builds
                // a fresh one and raises UiaObjectCreated again.
                _columnPickerListView.SearchPanel.TextBoxSearch.UiaObjectCreated -= TextBoxWithSearch_UiaObjectCreated;
                _columnPickerListView.SearchPanel.TextBoxSearch.UiaTextBoxSearch?.ReleaseResources();
                _columnPickerListView.SearchPanel.TextBoxSearch.UiaTextBoxSearch = null;
            }

            // Checkbox providers detach from their items before both lists are cleared.
            _columnUiaItems.ForEach(x => x.ReleaseResources());
            _columnUiaItems.Clear();
            _uiaItems.Clear();

            Initialized = false;
        }

        public object GetPatternProvider(int patternId)
        {
            // Only the Scroll pattern is served; the root has no other patterns.
            if (patternId == ScrollPatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            // Uses a fixed name. Properties not listed here return null, so UIA uses its defaults.
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return "ColumnPicker";
            }
            else if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Group.Id;
            }
            else if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            {
                return true;
            }
            else if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
            {
                return true;
            }
            else if (propertyId == AutomationElementIdentifiers.ClickablePointProperty.Id)
            {
                return new Point(0, 0);
            }
            else if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                return _columnPickerListView.Enabled;
            }
            else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return true;
            }

            return null;
        }

        public IRawElementProviderFragment ElementProviderFromPoint(double x, double y)
        {
            // Hit testing returns the first child whose screen rectangle contains the point. A
            // point on empty space in the list gives null rather than this root.
            return _uiaItems.FirstOrDefault(z => z.BoundingRectangle.Contains(x, y));
        }

        public IRawElementProviderFragment GetFocus()
        {
            // The search box is checked first, then the first focused checkbox; null is returned
            // when focus is elsewhere.
            if (_uiaTextBoxSearch != null && _uiaTextBoxSearch.Focused)
            {
                return _uiaTextBoxSearch;
            }

            return _columnUiaItems.FirstOrDefault(x => x.Focused);
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            // As the root, this answers only parent, first child and last child; sibling moves
            // return null.
            switch (direction)
            {
                case NavigateDirection.Parent:
                    {
                        return _uiaParent;
                    }

                case NavigateDirection.FirstChild:
                    {
                        return GetFirstChild();
                    }

                case NavigateDirection.LastChild:
                    {
                        return GetLastChild();
                    }
                default:
                    return null;
            }
        }

        public int[] GetRuntimeId() => null;

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return _uiaItems.ToArray();
        }

        public void SetFocus()
        {
            _columnPickerListView.Focus();
        }

        public void Scroll(ScrollAmount horizontalAmount, ScrollAmount verticalAmount)
        {
            // The horizontal amount is ignored, matching HorizontallyScrollable being false.
            // NoAmount leaves the scrollbar unchanged.
            switch (verticalAmount)
            {
                case ScrollAmount.LargeDecrement:
                    {
                        _columnPickerListView.ScrollPanel.ScrollBarVertical.Value -= _columnPickerListView.ScrollPanel.ScrollBarVertical.LargeChange;
                        break;
                    }
                case ScrollAmount.LargeIncrement:
                    {
                        _columnPickerListView.ScrollPanel.ScrollBarVertical.Value += _columnPickerListView.ScrollPanel.ScrollBarVertical.LargeChange;
                        break;
                    }
                case ScrollAmount.SmallDecrement:
                    {
                        _columnPickerListView.ScrollPanel.ScrollBarVertical.Value -= _columnPickerListView.ScrollPanel.ScrollBarVertical.SmallChange;
                        break;
                    }
                case ScrollAmount.SmallIncrement:
                    {
                        _columnPickerListView.ScrollPanel.ScrollBarVertical.Value += _columnPickerListView.ScrollPanel.ScrollBarVertical.SmallChange;
                        break;
                    }
            }
        }

        public void SetScrollPercent(double horizontalPercent, double verticalPercent)
        {
            // The horizontal percent is ignored, and the vertical percent is passed straight to
            // the list.
            _columnPickerListView.SetScrollPercent(verticalPercent);
        }
    }
}
