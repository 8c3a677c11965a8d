/*
 * Exposes one checkbox item of the column picker list to UI Automation as a list-item fragment
 * under UiaColumnPickerListView. That parent creates one of these per column item, with a runtime
 * id counted from 1. The constructor subscribes to the item's focus and enabled events and turns
 * them into UIA events. ReleaseResources removes those handlers, and the parent calls it when it
 * releases its own resources. Sibling navigation, on-screen tests and scrolling are delegated to
 * the parent, which also calls CheckOffscreen on each scroll.
 */
using C1.Win.FlexGrid.Util;
using System;
using System.Windows;
using System.Windows.Automation;
using System.Windows.Automation.Provider;
using System.Windows.Forms;

namespace C1.Win.FlexGrid.ColumnPicker
{
    class UiaCheckBoxButtonElement : IRawElementProviderFragment, IRawElementProviderSimple, IToggleProvider, IScrollItemProvider
    {
        private UiaColumnPickerListView _uiaParent;
        private CheckBoxButtonWithEvents _checkBoxButtonElement;
        /// <summary>
        /// Starts from the item's real state; every EnabledChanged report refreshes it from the item.
        /// </summary>
        private bool _lastEnabled;
        private int _id;
        /// <summary>
        /// Starts false, so the first CheckOffscreen raises an event only if the item is already
        /// off screen.
        /// </summary>
        private bool _lastOffscreen;

        internal bool Focused => _checkBoxButtonElement.Focused;

        public ProviderOptions ProviderOptions => ProviderOptions.ServerSideProvider | ProviderOptions.UseComThreading;

        /// <summary>
        /// Null because this is a fragment inside the list's tree rather than a window-hosted root;
        /// the list root supplies the host provider.
        /// </summary>
        public IRawElementProviderSimple HostRawElementProvider => null;

        public ToggleState ToggleState => _checkBoxButtonElement.Checked ? ToggleState.On : ToggleState.Off;

        public Rect BoundingRectangle
        {
            get
            {
                // An item not placed in a host control has no screen position, so an empty rect is
                // reported.
                if (_checkBoxButtonElement.HostControl == null)
                {
                    return Rect.Empty;
                }

                // Item bounds are relative to the host control's client area, so they are
                // converted to screen coordinates. For example, bounds at (10, 40) in a control
                // whose client origin is at (300, 200) on screen become (310, 240).
                var rect = _checkBoxButtonElement.HostControl.RectangleToScreen(_checkBoxButtonElement.Bounds);
                return new Rect(rect.X, rect.Y, rect.Width, rect.Height);
            }
        }

        public IRawElementProviderFragmentRoot FragmentRoot => _uiaParent;

        public UiaCheckBoxButtonElement(CheckBoxButtonWithEvents checkBoxButtonElement, UiaColumnPickerListView parent, int id)
        {
            _checkBoxButtonElement = checkBoxButtonElement;
            _lastEnabled = _checkBoxButtonElement.Enabled;
            _checkBoxButtonElement.FocusChanged += CheckBoxButtonElement_FocusChanged;
            _checkBoxButtonElement.EnabledChanged += CheckBoxButtonElement_EnabledChanged;
            _id = id;

            _uiaParent = parent;
        }

        private void CheckBoxButtonElement_EnabledChanged(object sender, EventArgs e)
        {
            var newEnabled = _checkBoxButtonElement.Enabled;
            // Reports the stored previous value and the current one, then stores the current value
            // so the next report starts from it.
            this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsEnabledProperty, _lastEnabled, newEnabled));
            _lastEnabled = newEnabled;
        }

        private void CheckBoxButtonElement_FocusChanged(object sender, EventArgs e)
        {
            this.RaiseUiaEvent(AutomationElementIdentifiers.AutomationFocusChangedEvent, null);
        }

        internal void ReleaseResources()
        {
            _checkBoxButtonElement.FocusChanged -= CheckBoxButtonElement_FocusChanged;
            _checkBoxButtonElement.EnabledChanged -= CheckBoxButtonElement_EnabledChanged;
        }

        internal void CheckOffscreen()
        {
            // Only a change from the last reported state raises an event, so repeated scroll
            // notifications stay quiet.
            var newOffscreen = !_uiaParent.IsElementOnScreen(_checkBoxButtonElement);

            if (newOffscreen != _lastOffscreen)
            {
                this.RaiseUiaEvent(new AutomationPropertyChangedEventArgs(AutomationElementIdentifiers.IsOffscreenProperty, _lastOffscreen, newOffscreen));
                _lastOffscreen = newOffscreen;
            }
        }

        public object GetPatternProvider(int patternId)
        {
            // This class implements both the Toggle and ScrollItem patterns itself; every other
            // pattern gets null.
            if (patternId == TogglePatternIdentifiers.Pattern.Id ||
                patternId == ScrollItemPatternIdentifiers.Pattern.Id)
            {
                return this;
            }

            return null;
        }

        public object GetPropertyValue(int propertyId)
        {
            // Properties not listed here return null, so UIA uses its defaults for them.
            if (propertyId == AutomationElementIdentifiers.NameProperty.Id)
            {
                return _checkBoxButtonElement.Text;
            }
            else if (propertyId == AutomationElementIdentifiers.ControlTypeProperty.Id)
            {
                // Reported as a list item; the checkbox nature shows in ItemType and through the
                // Toggle pattern.
                return ControlType.ListItem.Id;
            }
            else if (propertyId == AutomationElementIdentifiers.ItemTypeProperty.Id)
            {
                return ControlType.CheckBox.Id;
            }
            else if (propertyId == AutomationElementIdentifiers.IsEnabledProperty.Id)
            {
                return _checkBoxButtonElement.Enabled;
            }
            else if (propertyId == AutomationElementIdentifiers.IsContentElementProperty.Id)
            {
                return true;
            }
            else if (propertyId == AutomationElementIdentifiers.IsControlElementProperty.Id)
            {
                return true;
            }
            else if (propertyId == AutomationElementIdentifiers.BoundingRectangleProperty.Id)
            {
                return BoundingRectangle;
            }
            else if (propertyId == AutomationElementIdentifiers.IsKeyboardFocusableProperty.Id)
            {
                return true;
            }
            else if (propertyId == AutomationElementIdentifiers.IsTogglePatternAvailableProperty.Id)
            {
                return true;
            }

            return null;
        }

        public void Toggle()
        {
            // Flips the item's checked state. ToggleState reads the same property, so it reflects
            // the change at once.
            _checkBoxButtonElement.Checked = !_checkBoxButtonElement.Checked;
        }

        public IRawElementProviderFragment Navigate(NavigateDirection direction)
        {
            // Only parent and sibling moves are answered. Items have no children, so FirstChild
            // and LastChild return null.
            switch (direction)
            {
                case NavigateDirection.Parent:
                    {
                        return FragmentRoot;
                    }

                case NavigateDirection.PreviousSibling:
                    {
                        // Siblings come from the parent's ordered child list, where the search box
                        // comes first once it is known. The first checkbox's previous sibling can
                        // therefore be the search box.
                        return _uiaParent?.GetPrevSibling(this);
                    }

                case NavigateDirection.NextSibling:
                    {
                        return _uiaParent?.GetNextSibling(this);
                    }
                default:
                    return null;
            }
        }

        /// <summary>
        /// Distinct per item only within this list, because ids are assigned 1, 2, 3 and so on in
        /// the order the parent enumerates the column items.
        /// </summary>
        public int[] GetRuntimeId() => new int[] { 3, _id };

        public IRawElementProviderSimple[] GetEmbeddedFragmentRoots()
        {
            return null;
        }

        public void ScrollIntoView()
        {
            // Scrolls the list's panel until this item is visible.
            _uiaParent.ScrollToElement(_checkBoxButtonElement);
        }

        public void SetFocus()
        {
            _checkBoxButtonElement.Focus();
        }
    }
}
