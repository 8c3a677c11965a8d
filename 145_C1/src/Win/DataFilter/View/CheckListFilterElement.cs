/*
 * Builds the checklist filter panel: a search box, a select-all check box, a scrollable check list
 * and a More/Less button, stacked top to bottom with 6 pixels between them. The panel listens to
 * the filter's PropertyChanged and SummaryValueChanged events and to its children's events. Each
 * handler reruns the shared Update helpers, so the button's visibility, the select-all visibility
 * and the select-all check state stay in step with the list. The constructor attaches its
 * handlers, then loads items with SetItems, then runs the three helpers once so the first display
 * matches the filter. GetFocusableElements returns the visible parts in visual order for keyboard
 * navigation.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.DataFilter.Styles;
using C1.Win.DataFilter.View;
using C1.Win.DataFilter.View.FilterElements.CheckListFilter;
using C1.Win.Themes;
using RuntimeStrings = C1.Win.DataFilter.Localization.RtStrings.RuntimeStrings;

namespace C1.Win.DataFilter.View
{
    internal class CheckListFilterElement : ColumnPanel, IElementWithStyle, IFocusContainer
    {
        private readonly SearchEditor _searchEditor;
        private readonly CheckListElement _checkList;
        private readonly ButtonElement _moreLessButton;
        private readonly CheckBoxElement _selectAll;
        private readonly ListScrollBarPanel _scrollBarPanel;
        private readonly ChecklistFilter _filter;

        public CheckListFilterElement(ChecklistFilter filter)
        {
            _filter = filter;
            // Filter changes go through these two handlers: summaries are refreshed in place, and
            // other properties are sent to Filter_PropertyChanged by property name.
            _filter.PropertyChanged += Filter_PropertyChanged;
            _filter.SummaryValueChanged += Filter_SummaryValueChanged;

            Style = new Style
            {
                HorizontalAlignment = Alignment.Stretch,
                ChildSpacing = new Size(0, 6),
            };

            // The search box's visibility follows ShowSearchBox, and each edit narrows the list
            // through SearchEditor_TextChanged.
            _searchEditor = new SearchEditor
            {
                Visible = _filter.ShowSearchBox
            };
            _searchEditor.TextChanged += SearchEditor_TextChanged;
            Children.Add(_searchEditor);

            // Flow layout maps to a multi-column list, and Multiple selection mode maps to a
            // multi-select list; Filter_PropertyChanged keeps both in step later.
            _checkList = new CheckListElement
            {
                MultiColumns = _filter.LayoutType == C1.DataFilter.LayoutType.Flow,
                IsMultiselected = _filter.SelectionMode == C1.DataFilter.SelectionMode.Multiple
            };
            _checkList.SelectionChanged += CheckList_SelectionChanged;
            _checkList.VisibleCountChanged += CheckList_VisibleCountChanged;

            // The select-all row is bound to the check list but added to this panel. Its text is
            // set before CheckedChanged is subscribed, so setting it here cannot reach
            // SelectAll_CheckedChanged.
            _selectAll = new CheckListItemElement(_checkList);
            UpdateSelectAllText();
            _selectAll.CheckedChanged += SelectAll_CheckedChanged;
            Children.Add(_selectAll);

            // The check list scrolls inside this panel, whose height limit comes from the filter's
            // MaxHeight and is updated when that property changes.
            _scrollBarPanel = new ListScrollBarPanel
            {
                ContentElement = _checkList,
                MaxHeight = _filter.MaxHeight,
            };
            Children.Add(_scrollBarPanel);

            var row = new RowPanel();
            // The caption starts as More and alternates with Less in MoreLessButton_Click.
            _moreLessButton = new ButtonElement
            {
                Focusable = true,
                HitTestable = true,
                Text = RuntimeStrings.More,
                Style = new Style
                {
                    Hot = new Style(),
                    Pressed = new Style(),
                }
            };

            _moreLessButton.GetTextElement().Style = new Style { FontPadding = true };
            _moreLessButton.Click += MoreLessButton_Click;
            row.Children.Add(_moreLessButton);

            Children.Add(row);

            // Items are loaded only after every child exists, because the update helpers below
            // read the list's counts and children.
            _checkList.SetItems(_filter, _filter.DisplayedItems);
            UpdateMoreLessButtonVisible();
            UpdateSelectAllVisible();
            UpdateSelectAllState();
        }

        /// <summary>
        /// When the list is expanded, the button stays visible while the list could show more than
        /// it does now or more than DisplayedItems, so the user can collapse it again. When
        /// collapsed, the button needs more items than are visible, a visible count equal to the
        /// DisplayedItems limit, and room to show more. Example: 20 items, DisplayedItems 5,
        /// VisibleCount 5, CanShowItems 20 gives 20 &gt; 5, 5 == 5 and 20 &gt; 5, so the button is
        /// shown. If a search leaves 3 visible, 3 != 5 and the button is hidden.
        /// </summary>
        private void UpdateMoreLessButtonVisible()
        {
            var visibleCount = _checkList.VisibleCount;
            var canShow = _checkList.CanShowItems();

            if (_checkList.ShowAll)
                _moreLessButton.Visible = canShow > visibleCount || canShow > _filter.DisplayedItems;
            else
                _moreLessButton.Visible = _filter.Items.Count > visibleCount && visibleCount == _filter.DisplayedItems && canShow > visibleCount;
        }

        /// <summary>
        /// Every list child is scanned, hidden ones included, so the state reflects the whole list
        /// and not only the current search matches.
        /// </summary>
        private void UpdateSelectAllState()
        {
            bool hasUnselected = false, hasSelected = false;

            foreach (CheckListItemElement item in _checkList.Children)
            {
                if (item.Item.Selected)
                    hasSelected = true;
                if (!item.Item.Selected)
                    hasUnselected = true;
            }

            // In multi-select mode a mix of selected and unselected items gives Indeterminate, all
            // selected gives Checked, and none gives Unchecked. An empty list sets neither flag
            // and ends Unchecked.
            if (_checkList.IsMultiselected)
            {
                if (hasUnselected && hasSelected)
                    _selectAll.CheckState = CheckState.Indeterminate;
                else if (hasSelected)
                    _selectAll.CheckState = CheckState.Checked;
                else
                    _selectAll.CheckState = CheckState.Unchecked;
            }
            else
            {
                // In single-select mode the box acts as an "All" choice: it is checked only while
                // no item is selected, and an empty list therefore shows it checked.
                if (hasSelected)
                    _selectAll.CheckState = CheckState.Unchecked;
                else
                    _selectAll.CheckState = CheckState.Checked;
            }
        }

        /// <summary>
        /// Multiple mode offers UnselectAll while the box is checked and SelectAll otherwise;
        /// single mode always shows the All caption.
        /// </summary>
        private void UpdateSelectAllText()
        {
            if (_filter.SelectionMode == C1.DataFilter.SelectionMode.Multiple)
                _selectAll.Text = _selectAll.Checked ? RuntimeStrings.UnselectAll : RuntimeStrings.SelectAll;
            else
                _selectAll.Text = RuntimeStrings.All;
        }

        /// <summary>
        /// Select-all is shown only when ShowSelectAll is set and no list child is hidden, so an
        /// active search that hides any item also hides it. An empty list counts 0 of 0 and still
        /// shows it when ShowSelectAll is true.
        /// </summary>
        private void UpdateSelectAllVisible()
        {
            var count = 0;
            foreach (Element child in _checkList.Children)
            {
                if (child.Visible)
                    count++;
            }

            bool allVisible = _checkList.Children.Count == count;
            _selectAll.Visible = _filter.ShowSelectAll && allVisible;
        }

        /// <summary>
        /// The button's base look is applied to the normal, hot and pressed styles first, and then
        /// the Hot and Pressed overrides are laid over their own style. Because of this order, any
        /// property the override leaves unset keeps the base button value. SetDirty calls then
        /// force a fresh layout with the new styles.
        /// </summary>
        public void ApplyStyle(BaseStyle baseTheme)
        {
            var theme = baseTheme as DataFilterTheme;

            theme.Button.ApplyToStyle(_moreLessButton.Style);
            theme.Button.ApplyToStyle(_moreLessButton.Style.Hot);
            theme.Button.Hot.ApplyToStyle(_moreLessButton.Style.Hot);
            theme.Button.ApplyToStyle(_moreLessButton.Style.Pressed);
            theme.Button.Pressed.ApplyToStyle(_moreLessButton.Style.Pressed);
            _moreLessButton.SetDirty();
            _searchEditor.ApplyStyle(theme);
            _checkList.ApplyStyle(theme);
            _selectAll.ApplyStyle(theme);
            _scrollBarPanel.ApplyStyle(theme);
            SetDirty();
        }

        private void Filter_SummaryValueChanged(object sender, EventArgs e)
        {
            _checkList.UpdateSummaries();
        }

        /// <summary>
        /// Property names are matched as literal strings. They must equal the filter's property
        /// names exactly, and any name not listed is ignored.
        /// </summary>
        private void Filter_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case "FilterSummary":
                    _checkList.UpdateSummaries();
                    break;
                case "LayoutType":
                    _checkList.MultiColumns = _filter.LayoutType == C1.DataFilter.LayoutType.Flow;
                    break;
                // A mode switch changes what the select-all box means (see UpdateSelectAllState),
                // so its visibility and state are recomputed and it is marked for redraw.
                case "SelectionMode":
                    _checkList.IsMultiselected = _filter.SelectionMode == C1.DataFilter.SelectionMode.Multiple;
                    UpdateSelectAllVisible();
                    UpdateSelectAllState();
                    _selectAll.SetDirty();
                    break;
                case "ShowSelectAll":
                    UpdateSelectAllVisible();
                    break;
                case "ShowSearchBox":
                    _searchEditor.Visible = _filter.ShowSearchBox;
                    // Hiding the search box also clears its text and resets the list's filter.
                    // Otherwise items could stay hidden by a search the user can no longer see or
                    // edit.
                    if (!_searchEditor.Visible)
                    {
                        _searchEditor.Text = string.Empty;
                        _checkList.ResetFilter();
                        UpdateMoreLessButtonVisible();
                    }
                    break;
                case "MaxHeight":
                    _scrollBarPanel.MaxHeight = _filter.MaxHeight;
                    break;
                // Any change to the item source or its member paths rebuilds the list items from
                // the filter and then refreshes the button and select-all visibility.
                case "Items":
                case "ItemsSource":
                case "DisplayMemberPath":
                case "ValueMemberPath":
                    _checkList.SetItems(_filter, _filter.DisplayedItems);
                    UpdateMoreLessButtonVisible();
                    UpdateSelectAllVisible();
                    break;
            }
        }

        private void CheckList_VisibleCountChanged(object sender, EventArgs e)
        {
            UpdateMoreLessButtonVisible();
            UpdateSelectAllVisible();
        }

        /// <summary>
        /// In multi-select mode Checked selects every item and Unchecked clears them all. In
        /// single-select mode checking "All" clears the selection and unchecking does nothing.
        /// Indeterminate only occurs when it is set from UpdateSelectAllState, and it triggers no
        /// action.
        /// </summary>
        private void SelectAll_CheckedChanged(object sender, EventArgs e)
        {
            UpdateSelectAllText();
            switch (_selectAll.CheckState)
            {
                case CheckState.Checked:
                    if (_checkList.IsMultiselected)
                        _filter.SelectAll(true);
                    else
                        _filter.UnselectAll(true);
                    break;
                case CheckState.Unchecked:
                    if (_checkList.IsMultiselected)
                        _filter.UnselectAll(true);
                    break;
                case CheckState.Indeterminate:
                    break;
            }
        }

        private void CheckList_SelectionChanged(object sender, System.EventArgs e)
        {
            UpdateSelectAllState();
        }

        private void SearchEditor_TextChanged(object sender, EventArgs e)
        {
            _checkList.ApplyFilter(_searchEditor.Text);
            UpdateMoreLessButtonVisible();
            UpdateSelectAllVisible();
        }

        /// <summary>
        /// Toggling ShowAll changes which list children are visible, so the caption, the select-all
        /// state and the select-all visibility are all refreshed afterward.
        /// </summary>
        private void MoreLessButton_Click(object sender, EventArgs e)
        {
            _checkList.ShowItems(!_checkList.ShowAll);
            _moreLessButton.Text = _checkList.ShowAll ? RuntimeStrings.Less : RuntimeStrings.More;
            UpdateSelectAllState();
            UpdateSelectAllVisible();
        }

        /// <summary>
        /// Focus order is search box, select-all, then each visible and enabled list item, then the
        /// More/Less button. Hidden parts are left out, so tabbing never lands on something unseen.
        /// </summary>
        public List<Element> GetFocusableElements()
        {
            var focusableElements = new List<Element>();

            if (_searchEditor.Visible)
                focusableElements.Add(_searchEditor);

            if (_selectAll.Visible)
                focusableElements.Add(_selectAll);

            var visibleChildren =
                _checkList.Children.ToArray().Cast<Element>().Where(e => e.Visible && e.Enabled);
            focusableElements.AddRange(visibleChildren.ToList());

            if (_moreLessButton.Visible)
                focusableElements.Add(_moreLessButton);

            return focusableElements;
        }
    }
}
