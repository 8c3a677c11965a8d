/*
 * A scrollable, single-selection list for a popup, with ListBoxElement as its content. It tracks
 * one selected row and styles each row from the theme, using the selected colors for that row.
 * UpdateItems replaces the rows and keeps the selection by name. Next, previous and prefix search
 * each scroll the row into view and raise ItemSelected through the SelectedItem setter.
 * GetVisualHeight sizes the popup to at most nine rows.
 */
#nullable disable
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using C1.Util.Licensing;
using C1.Framework;

namespace C1.Win.ExpressionEditor.UI
{
    internal class ListBoxPanel : ScrollBarPanel
    {
        private ListBoxElement _listBoxElement;
        private ListBoxItem _selectedItem;
        /// <summary>
        /// Number of rows shown before scrolling; GetVisualHeight caps its count here.
        /// </summary>
        private int _visibleCount = 9;
        private int _defaultWidth = 200;
        public ListBoxPanel()
        {
            _listBoxElement = new ListBoxElement();
            ContentElement = _listBoxElement;
            ScrollBars = ScrollBars.Vertical;
        }

        #region EVENTS
        public event EventHandler ItemSelected;
        public void OnItemSelected(EventArgs e)
        {
            EventHandler handler = ItemSelected;
            handler?.Invoke(this, e);
        }
        #endregion

        #region PROPERTIES

        public ExpressionEditorTheme Theme { get; set; }
     
        /// <summary>
        /// Hit tests return a row's icon or text element, not the row itself, so a row is
        /// recognized through its parent. A hit on the row itself returns false.
        /// </summary>
        public bool IsItem(C1.Framework.Element el)
        {
            if (el != null && el.Parent is ListBoxItem)
            {
                return true;
            }
            return false;
        }

        public int DefaultWidth
        {
            get => _defaultWidth;
        }

        public int SelectedIndex
        {
            get
            {
                // When IndexOf reports -1 because nothing is selected, ScrollToNextItem moves to
                // index 0 and ScrollToPrevItem does nothing.
                return _listBoxElement.Children.IndexOf(SelectedItem);
            }
        }
        public ListBoxItem SelectedItem
        {
            get => _selectedItem;
            set
            {
                // Both the new and the old row are invalidated, so UpdateStyle repaints them in
                // selected and normal colors. ItemSelected fires on every set, even when the same
                // row is set again.
                var original = _selectedItem;
                _selectedItem = value;
                
                if (_selectedItem != null)
                {
                    _selectedItem.Invalidate();
                }
                if (original != null)
                {
                    original.Invalidate();
                }
                OnItemSelected(EventArgs.Empty);
            }
        }

        #endregion

        public void UpdateItems(List<ListBoxItem> items)
        {
            // Items is replaced before Rebuild copies it into Children, and the theme's styles are
            // then applied to the new rows.
            _listBoxElement.Items.Clear();
            _listBoxElement.Items.AddRange(items);
            ListBoxItem oldSelected = SelectedItem;
            _listBoxElement.Rebuild();
            UpdatePopupItemsStyle();
            // Selection is restored by name because the rows are new objects. With no prior
            // selection, nothing is selected afterwards.
            if (oldSelected != null)
            {
                var newItem = items.FirstOrDefault(x => x.Name == oldSelected.Name);
                if (newItem != null)
                {
                    SelectedItem = newItem;
                }
                else
                {
                    // Falls back to the first item, or to no selection if the new list is empty.
                    SelectedItem = items.FirstOrDefault();
                }
            }
        }

        public int GetVisualHeight()
        {
            int itemHeight = 0;
            if (_listBoxElement.Children.Count > 0)
            {
                itemHeight = _listBoxElement.Children[0].Height;
            }
            // Row height comes from the first row, so all rows are taken as equal. For example, 12
            // rows of height 20 give 9 × 20 = 180, plus the padding height and twice the border
            // height.
            return itemHeight *
                (_listBoxElement.Children.Count > _visibleCount ? _visibleCount : _listBoxElement.Children.Count) +
                Style.Padding.Height + (Style.Border.Height * 2);
        }

        public void ScrollToSelectedItem()
        {
            if (SelectedItem != null)
            {
                // Scrolls to the row's icon element, which lies inside the row.
                ScrollablePanel.ScrollIntoView(SelectedItem.ImageElement);
            }
        }

        public void SelectItemByCurrentString(string pattern)
        {
            // Picks the first row whose name begins with the typed text, ignoring case in the
            // current culture. With no match, row 0 is selected, and an empty pattern also selects
            // row 0.
            var foundItem = _listBoxElement.Items.FirstOrDefault(x => x.Name.StartsWith(pattern,
                StringComparison.CurrentCultureIgnoreCase));
            if (foundItem != null)
            {
                SelectedItem = foundItem;
            }
            else
            {
                if (_listBoxElement.Items.Count > 0)
                {
                    SelectedItem = _listBoxElement.Items[0];
                }
            }
        }

        public void ScrollToNextItem()
        {
            int nextIndex = SelectedIndex + 1;
            // The row is scrolled into view before the selection changes, so it is already visible
            // when ItemSelected handlers run.
            if (_listBoxElement.Items.Count > nextIndex)
            {
                var nextItem = _listBoxElement.Items[nextIndex];
                ScrollablePanel.ScrollIntoView(nextItem.ImageElement);
                SelectedItem = nextItem;
            }
        }
        public void ScrollToPrevItem()
        {
            int prevIndex = SelectedIndex - 1;
            if (prevIndex >= 0)
            {
                var prevItem = _listBoxElement.Items[prevIndex];
                ScrollablePanel.ScrollIntoView(prevItem.ImageElement);
                SelectedItem = prevItem;
            }
        }
        public void SetVisualWidth(int width)
        {
            _listBoxElement.Width = width;
        }

        #region private

        /// <summary>
        /// Copies only border, margins, padding and font; colors come from UpdateStyle at paint
        /// time. Does nothing until Theme is set.
        /// </summary>
        internal void UpdatePopupItemsStyle()
        {
            if (Theme != null)
            {
                var itemStyle = Theme.PopupItem;
                foreach (ListBoxItem item in _listBoxElement.Items)
                {
                    Element currentElement = item;
                    currentElement.Style.Border = itemStyle.Border;
                    currentElement.Style.Margins = itemStyle.Margins;
                    currentElement.Style.Padding = itemStyle.Padding;
                    currentElement.Style.Font = itemStyle.Font;
                }
            }
        }

        #endregion

        #region overrides

        protected override bool UpdateStyle(DynamicStyle ds, C1.Framework.Element targetElement)
        {
            if (targetElement is ListBoxItem)
            {
                ListBoxItem listBoxItem = (ListBoxItem)targetElement;
                // Theme is read without a null check here, so it must be set before any row is
                // painted.
                PopupItemStyle popupItemStyle = Theme.PopupItem;
                if (listBoxItem == SelectedItem)
                {
                    ds.ForeColor = popupItemStyle.Selected.ForeColor;
                    ds.BackBrushProvider = popupItemStyle.Selected.GetStyle().BackBrushProvider;
                    ds.BorderBrush = popupItemStyle.Selected.GetStyle().BorderBrush;
                }
                else
                {
                    ds.ForeColor = popupItemStyle.ForeColor;
                    ds.BackBrushProvider = popupItemStyle.GetStyle().BackBrushProvider;
                    ds.BorderBrush = popupItemStyle.GetStyle().BorderBrush;
                }
                return true;
            }
            return base.UpdateStyle(ds, targetElement);
        }

        public override void OnMouseDown(MouseEventArgs e)      
        {
            base.OnMouseDown(e);
            // A hit on a row's icon or text selects the row. Any other element that was hit
            // receives the mouse-down instead.
            Element element = HitTest(e.Location);
            if (IsItem(element))
            {
                SelectedItem = (ListBoxItem)element.Parent;
            }
            else
            {
                element?.OnMouseDown(e);
            }
        }

        #endregion
    }

}
