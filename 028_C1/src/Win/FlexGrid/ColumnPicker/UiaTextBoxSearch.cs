/*
 * Exposes the column picker's search text box to UI Automation as an Edit element that supports
 * the Value pattern. The constructor subscribes to the box's selection, text, bounds, enabled and
 * focus events and turns each one into a UI Automation event raised through UiAutomationExt;
 * ReleaseResources removes the same six subscriptions. SetUiaParent must be called before the
 * element can report a parent, siblings or a non-empty bounding rectangle, because all of these go
 * through the list view stored there. Property, pattern and value queries read the wrapped box at
 * call time, so the enabled flag is the only state kept here.
 */
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using C1.Win.FlexGrid.Util;

namespace C1.Win.FlexGrid.ColumnPicker
{
    internal class UiaTextBoxSearch : IRawElementProviderFragment, IRawElementProviderSimple, IValueProvider
    {
        #region Fields

        private SearchTextBox _searchTextBox;
        private UiaColumnPickerListView _uiaParent;
        /// <summary>
        /// Enabled state last reported to UI Automation; it supplies the old value of the IsEnabled
        /// change event.
        /// </summary>
        private bool _lastEnabled;

        #endregion

        #region Internal properties

        /// <summary>
        /// Reads the wrapped box's focus state live; nothing in this class tracks focus.
        /// </summary>
        internal bool Focused
        {
            get { return _searchTextBox.Focused; }
        }

        #endregion

        #region Ctor

        internal UiaTextBoxSearch(SearchTextBox searchTextBox)
        {
            _searchTextBox = searchTextBox;
            // Captured before subscribing so the first EnabledChanged event has an old value to
            // report.
            _lastEnabled = searchTextBox.Enabled;
            _searchTextBox.SelectionChanged += SearchTextBox_SelectionChanged;
            _searchTextBox.TextChanged += SearchTextBox_TextChanged;
            _searchTextBox.BoundsChanged += SearchTextBox_BoundsChanged;
            _searchTextBox.EnabledChanged += SearchTextBox_EnabledChanged;
            _searchTextBox.GotFocus += SearchTextBox_GotFocus;
            // Focus loss is watched on the inner TextBox, while focus gain is watched on the
            // wrapper; ReleaseResources detaches from the same two objects.
            _searchTextBox.TextBox.LostFocus += SearchTextBox_LostFocus;

            // Announces the fixed Name with a null old value as soon as the provider exists; this
            // runs before SetUiaParent, so the element has no parent when the event is raised.
            UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(
                AutomationElementIdentifiers.NameProperty, null,
                GetPropertyValue(AutomationElementIdentifiers.NameProperty.Id)));
        }

        #endregion

        #region Event Handlers

        private void SearchTextBox_LostFocus(object sender, EventArgs e)
        {
            // Both focus handlers raise the same focus-changed event with no arguments, so gain
            // and loss look alike here.
            UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
        }

        private void SearchTextBox_GotFocus(object sender, EventArgs e)
        {
            UiAutomationExt.RaiseUiaEvent(this, AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
        }

        private void SearchTextBox_EnabledChanged(object sender, EventArgs e)
        {
            // The old and new values come from _lastEnabled rather than from the box, so each
            // event is taken as a flip: if the box starts enabled, the first event reports true to
            // false and the flag becomes false.
            UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(
                AutomationElementIdentifiers.IsEnabledProperty, _lastEnabled, !_lastEnabled));
            _lastEnabled = !_lastEnabled;
        }


        private void SearchTextBox_BoundsChanged(object sender, BoundsChangedEventArgs e)
        {
            // The new bounds are converted to screen coordinates through the parent list view, so
            // this handler relies on SetUiaParent having been called before the box moves or
            // resizes; the old bounds are passed as given.
            UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(
                AutomationElementIdentifiers.BoundingRectangleProperty,
                e.OldValue.ToDouble(),
                _uiaParent.RectangleToScreen(e.NewValue).ToDouble())
            );
        }

        private void SearchTextBox_TextChanged(object sender, EventArgs e)
        {
            // Text and selection changes are forwarded as TextPattern events with null arguments,
            // carrying no detail of what changed.
            UiAutomationExt.RaiseUiaEvent(this, TextPatternIdentifiers.TextChangedEvent, null);
        }

        private void SearchTextBox_SelectionChanged(object sender, EventArgs e)
        {
            UiAutomationExt.RaiseUiaEvent(this, TextPatternIdentifiers.TextSelectionChangedEvent, null);
        }

        #endregion       

        #region Internal methods

        /// <summary>
        /// Detaches every handler added in the constructor; until it runs, the box's events keep
        /// referring to this provider. The parent reference is left in place.
        /// </summary>
        internal void ReleaseResources()
        {
            _searchTextBox.SelectionChanged -= SearchTextBox_SelectionChanged;
            _searchTextBox.TextChanged -= SearchTextBox_TextChanged;
            _searchTextBox.BoundsChanged -= SearchTextBox_BoundsChanged;
            _searchTextBox.EnabledChanged -= SearchTextBox_EnabledChanged;
            _searchTextBox.GotFocus -= SearchTextBox_GotFocus;
            _searchTextBox.TextBox.LostFocus -= SearchTextBox_LostFocus;
        }

        /// <summary>
        /// Stores the list view that acts as fragment root; Navigate, BoundingRectangle and the
        /// bounds handler all read it.
        /// </summary>
        internal void SetUiaParent(UiaColumnPickerListView uiaParent)
        {
            _uiaParent = uiaParent;
        }

        #endregion

        #region UIA methods

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        /// <summary>
        /// Only the Value pattern is supported, and this object serves it itself; any other pattern
        /// id yields null.
        /// </summary>
        public object GetPatternProvider(int patternId)
        {
            if (patternId == ValuePatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        /// <summary>
        /// Unknown property ids return null so UI Automation uses its defaults; the bounding
        /// rectangle is the only entry computed from live state.
        /// </summary>
        public object GetPropertyValue(int propertyId)
        {
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return "SearchBox";
            }

            if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                return ControlType.Edit.Id;
            }

            if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
            {
                return true;
            }

            if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            {
                return true;
            }

            if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
            {
                return BoundingRectangle;
            }

            if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return true;
            }

            if (propertyId == AutomationElementIdentifiers.IsPasswordProperty.Id)
            {
                return false;
            }

            return null;
        }

        public bool IsReadOnly
        {
            get { return _searchTextBox.TextBox.ReadOnly; }
        }

        /// <summary>
        /// Returns the same fixed two-element id for every instance.
        /// </summary>
        public int[] GetRuntimeId()
        {
            return new int[] { 3, 0 };
        }

        /// <summary>
        /// Parent is the fragment root; siblings are looked up by the parent list view and are null
        /// before SetUiaParent. Child directions fall to the default case, so the element has no
        /// children.
        /// </summary>
        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            switch (direction)
            {
                case NavigateDirection.Parent:
                    return FragmentRoot;
                case NavigateDirection.PreviousSibling:
                    return _uiaParent?.GetPrevSibling(this);
                case NavigateDirection.NextSibling:
                    return _uiaParent?.GetNextSibling(this);
                default:
                    return null;
            }
        }

        public void SetFocus()
        {
            _searchTextBox.Focus();
        }

        public string Value
        {
            get { return _searchTextBox.Text; }
        }

        /// <summary>
        /// The old text is read before the assignment and the new value is read back from the box
        /// afterwards, so the event reports what the box actually holds.
        /// </summary>
        public void SetValue(string value)
        {
            var oldValue = _searchTextBox.Text;
            _searchTextBox.Text = value;
            UiAutomationExt.RaiseUiaEvent(this, new AutomationPropertyChangedEventArgs(
                ValuePatternIdentifiers.ValueProperty, oldValue, _searchTextBox.Text));
        }

        /// <summary>
        /// Empty until a parent is set; otherwise the box bounds are converted to screen
        /// coordinates by the parent and then to a WPF Rect through ToRect.
        /// </summary>
        public Rect BoundingRectangle
        {
            get
            {
                if (_uiaParent == null)
                {
                    return Rect.Empty;
                }

                return _uiaParent.RectangleToScreen(_searchTextBox.Bounds).ToRect();
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot
        {
            get { return _uiaParent; }
        }

        public ProviderOptions ProviderOptions
        {
            get { return ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading; }
        }

        public IRawElementProviderSimple HostRawElementProvider
        {
            // A non-root fragment reports no host; the fragment root is reached through
            // FragmentRoot instead.
            get { return null; }
        }

        #endregion
    }
}
