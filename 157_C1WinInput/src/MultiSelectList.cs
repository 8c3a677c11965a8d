/*
 * Provides the check-list body of the multi-select drop-down and adds tag lookups by display text,
 * row filtering while typing, a single hot-item highlight, restyling of selected rows under the
 * mouse, and a hand-drawn focus rectangle. Tag operations find items by display text and toggle
 * Selected, wrapping multi-step changes in SuspendSelection/ResumeSelection. The search helpers
 * restart their scan just after the previous hit to skip selected, disabled or already-taken
 * items, so duplicate texts map to distinct items. Filtering and focusing treat the tree's first
 * root child as the header row and child i + 1 as the row of items[i].
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using C1.Win.TreeView;
using System.Drawing;
using C1.Win.TreeView.Styles;
using C1.Util.Win;
using C1.Framework;

namespace C1.Win.Input
{
    using C1TreeView = C1.Win.TreeView.C1TreeView;

    /// <summary> UI drop-down component of <see cref="C1.Win.Input.C1MultiSelect"/>.</summary>
    internal class MultiSelectList : C1CheckList
    {
        /// <summary>
        /// Item drawn with the Selected colours by OnApplyItemStyles; only SetItemHotState sets or
        /// clears it.
        /// </summary>
        private C1CheckListItem _hotItem;
        /// <summary>
        /// Cached first child control, filled lazily by TreeView.
        /// </summary>
        private C1TreeView _treeView;
        /// <summary>
        /// Selected node last restyled under the mouse, kept so its style can be reapplied when the
        /// pointer moves on or leaves.
        /// </summary>
        private C1TreeNode _previousHotSelectedNode;

        /// <summary> Initializes a new instance of the <see cref="MultiSelectList"/> class.</summary>
        public MultiSelectList()
        {
            TreeView.Paint += MultiSelectList_Paint;
            TreeView.MouseMove += TreeView_MouseMove;
            TreeView.MouseLeave += TreeView_MouseLeave;
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);

            // The child count check guards the Controls[0] read that TreeView makes when nothing
            // is cached yet.
            if (disposing && Controls.Count > 0)
            {
                TreeView.Paint -= MultiSelectList_Paint;
                TreeView.MouseMove -= TreeView_MouseMove;
                TreeView.MouseLeave -= TreeView_MouseLeave;
            }
        }

        /// <summary> Gets internal tree view control. </summary>
        internal C1TreeView TreeView
        {
            get
            {
                // While the cache is null, each access reads Controls[0] again; a first child that
                // is not a C1TreeView gives null.
                if (_treeView == null)
                {
                    _treeView = Controls[0] as C1TreeView;
                }

                return _treeView;
            }
        }

        /// <summary>
        /// Copies colours, fonts, alignment and wrapping, including the header's, from another
        /// check list. The six item-state styles go through ItemStyleEx.ApplyStyle instead of plain
        /// assignment.
        /// </summary>
        internal void ApplyStyles(C1CheckList checkList)
        {
            BackColor = checkList.BackColor;
            Font = checkList.Font;
            Styles.CheckBoxColor = checkList.Styles.CheckBoxColor;
            Styles.Font = checkList.Styles.Font;
            Styles.HorizontalAlign = checkList.Styles.HorizontalAlign;
            Styles.VerticalAlign = checkList.Styles.VerticalAlign;
            Styles.WordWrap = checkList.Styles.WordWrap;

            Styles.Header.BackColor = checkList.Styles.Header.BackColor;
            Styles.Header.Font = checkList.Styles.Header.Font;
            Styles.Header.ForeColor = checkList.Styles.Header.ForeColor;
            Styles.Header.HorizontalAlign = checkList.Styles.Header.HorizontalAlign;
            Styles.Header.VerticalAlign = checkList.Styles.Header.VerticalAlign;
            Styles.Header.WordWrap = checkList.Styles.Header.WordWrap;

            ItemStyleEx.ApplyStyle(Styles.Default, checkList.Styles.Default);
            ItemStyleEx.ApplyStyle(Styles.Disabled, checkList.Styles.Disabled);
            ItemStyleEx.ApplyStyle(Styles.Hot, checkList.Styles.Hot);
            ItemStyleEx.ApplyStyle(Styles.HotSelected, checkList.Styles.HotSelected);
            ItemStyleEx.ApplyStyle(Styles.Selected, checkList.Styles.Selected);
            ItemStyleEx.ApplyStyle(Styles.UnfocusedSelected, checkList.Styles.UnfocusedSelected);
        }

        /// <summary>
        /// Selects the first enabled, unselected item whose display text equals the tag exactly.
        /// With items "A", "A" and the first already selected, the second gets selected; with no
        /// such item nothing changes.
        /// </summary>
        internal void AddTagToSelection(string tag)
        {
            var newItem = GetNotSelectedEnabledItem(tag);
            if (newItem != null)
            {
                newItem.Selected = true;
            }
        }

        /// <summary>
        /// Deselects the first selected item with exactly that display text; nothing happens if
        /// none matches.
        /// </summary>
        internal void RemoveTagFromSelection(string tag)
        {
            var newItem = GetSelectedItem(tag);
            if (newItem != null)
            {
                newItem.Selected = false;
            }
        }

        internal void ReplaceTagInSelection(string oldTag, string newTag)
        {
            // Removing before adding means replacing a tag with itself on a single matching item
            // keeps it selected: it is deselected, found again as unselected, and reselected.
            SuspendSelection();
            RemoveTagFromSelection(oldTag);
            AddTagToSelection(newTag);
            ResumeSelection();
        }

        /// <summary>
        /// Rebuilds the whole selection. Each tag takes the first item with equal text not taken
        /// yet, so tags "A", "A" select two items when two exist and one item when only one exists.
        /// Unmatched tags are dropped, and Enabled is not checked here.
        /// </summary>
        internal void ResetTagsInSelection(string[] tags)
        {
            SuspendSelection();
            SelectedItems.Clear();

            List<C1CheckListItem> itemsForCheck = new List<C1CheckListItem>();
            foreach (string tag in tags)
            {
                var newItem = GetNotContainedItem(tag, itemsForCheck);
                if (newItem != null)
                {
                    itemsForCheck.Add(newItem);
                }
            }

            SelectedItems.AddRange(itemsForCheck);
            ResumeSelection();
        }

        internal bool FilterItems(string containedTextValue, C1CheckListItemCollection referencedItems, bool startWith = false)
        {
            // Null or empty text returns false and leaves row visibility as it was.
            if (!String.IsNullOrEmpty(containedTextValue))
            {
                int visibleCount = 0;
                C1CheckListItemCollection items = this.Items;
                Element treeElement = TreeView.Element;

                // Needs at least one row after the header element and a reference collection;
                // otherwise no row changes and the result is false.
                if (treeElement?.Children?.Count > 1 && referencedItems != null)
                {
                    ElementList elements = treeElement.Children;
                    for (int i = 0; i < items.Count; i++)
                    {
                        int index = items[i].IndexOfIgnoreCase(containedTextValue);
                        // Assumes element i + 1 is the row of items[i], and that referencedItems
                        // is index-aligned with Items.
                        Element element = elements[i + 1];//first element is a header

                        // A row shows when IndexOfIgnoreCase gives an index ≥ 0 (exactly 0 with
                        // startWith) and its referenced item is unselected and enabled. An index
                        // of 3 keeps the row only when startWith is false.
                        bool visibility = index > -1 && (!startWith || index == 0);
                        bool isSelectedOrDisabled = !referencedItems[i].Selected && referencedItems[i].Enabled;
                        element.Visible = visibility && isSelectedOrDisabled;
                        if (element.Visible) visibleCount++;
                    }
                }

                return 0 < visibleCount;
            }

            return false;
        }

        /// <summary>
        /// Repeats FindItem from just after the previous hit until an unselected item is reached,
        /// and returns null when matches run out.
        /// </summary>
        internal C1CheckListItem FindNotCheckedItem(string containedTextValue, bool startWith = false)
        {
            C1CheckListItem item = null;
            do
            {
                int startIndex = item == null ? 0 : (this.Items.IndexOf(item) + 1);
                item = FindItem(containedTextValue, startWith, startIndex);
            } while (item != null && item.Selected);
            return item;
        }

        /// <summary>
        /// Same resume-after-hit scan as FindNotCheckedItem, but with whole-text equality through
        /// GetItem, and it also skips disabled items.
        /// </summary>
        internal C1CheckListItem GetNotSelectedEnabledItem(string textValue, bool caseInsensitive = false)
        {
            C1CheckListItem newItem = null;
            do
            {
                int startIndex = newItem == null ? 0 : (this.Items.IndexOf(newItem) + 1);
                newItem = GetItem(textValue, startIndex, caseInsensitive);
            } while (newItem != null && (newItem.Selected || !newItem.Enabled));

            return newItem;
        }

        /// <summary>
        /// Searches the selected items only, in the order SelectedItems yields them, using exact or
        /// case-insensitive equality.
        /// </summary>
        internal C1CheckListItem GetSelectedItem(string textValue, bool caseInsensitive = false)
        {
            var selectedItems = this.SelectedItems;

            return SelectedItems.FirstOrDefault(x =>
            {
                if (!caseInsensitive)
                {
                    return x.DisplayText == textValue;
                }
                return x.EqualsIgnoreCase(textValue);
            });
        }

        /// <summary>
        /// Returns the first item with equal text that is not already in itemsForCheck, which lets
        /// ResetTagsInSelection give duplicate tags distinct items.
        /// </summary>
        internal C1CheckListItem GetNotContainedItem(string textValue, List<C1CheckListItem> itemsForCheck)
        {
            C1CheckListItem newItem = null;
            do
            {
                int startIndex = newItem == null ? 0 : (this.Items.IndexOf(newItem) + 1);
                newItem = GetItem(textValue, startIndex);
            } while (newItem != null && itemsForCheck.Contains(newItem));

            return newItem;
        }

        /// <summary>
        /// Linear scan from startIndex. A startIndex at or past Count gives null, which ends the
        /// callers' do-while loops.
        /// </summary>
        internal C1CheckListItem GetItem(string textValue, int startIndex = 0, bool caseInsensitive = false)
        {
            C1CheckListItemCollection items = this.Items;
            for (int i = startIndex; i < items.Count; i++)
            {
                if (caseInsensitive)
                {
                    if (items[i].EqualsIgnoreCase(textValue))
                        return items[i];
                }
                else
                {
                    if (items[i].DisplayText == textValue)
                        return items[i];
                }
            }

            return null;
        }

        /// <summary>
        /// Uses the same match rule as FilterItems, but returns the first matching item instead of
        /// changing visibility; null or empty text gives null.
        /// </summary>
        private C1CheckListItem FindItem(string containedTextValue, bool startWith = false, int startIndex = 0)
        {
            C1CheckListItemCollection items = this.Items;
            if (!String.IsNullOrEmpty(containedTextValue))
            {
                for (int i = startIndex; i < items.Count; i++)
                {
                    int index = items[i].IndexOfIgnoreCase(containedTextValue);
                    if (index > -1)
                    {
                        if (!startWith || index == 0)
                            return items[i];
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Resets every item's styles first, so at most one item keeps the hot look, and hot =
        /// false simply clears it. Raising ApplyItemStyles for the new item lets OnApplyItemStyles
        /// give it the Selected colours.
        /// </summary>
        internal void SetItemHotState(C1CheckListItem item, bool hot)
        {
            _hotItem = null;
            foreach (C1CheckListItem itemForReset in this.Items)
            {
                itemForReset.ResetStyles();
            }

            if (hot)
            {
                _hotItem = item;
                this.RaiseApplyItemStyles(item);
            }
        }

        protected override void OnApplyItemStyles(C1CheckListItemStylesEventArgs e)
        {
            // The colours are set before the base call, so whatever that call runs already sees
            // them.
            if (e.Item == _hotItem)
            {
                e.ItemStyles.Default.BackColor = this.Styles.Selected.BackColor;
                e.ItemStyles.Default.ForeColor = this.Styles.Selected.ForeColor;
            }

            base.OnApplyItemStyles(e);
        }

        internal C1TreeNode GetFocusedNode()
        {
            return TreeView.GetFocusedNode();
        }

        /// <summary>
        /// True when the focused element lies inside the column presenter; false when either one is
        /// missing.
        /// </summary>
        internal bool IsHeaderFocused
        {
            get
            {
                Element focusedElement = TreeView.FocusedElement;
                Element columnPresenter = this.GetColumnPresenter();
                return focusedElement != null && columnPresenter != null ? focusedElement.IsChildOf(columnPresenter) : false;
            }
        }

        /// <summary>
        /// Focuses the first item whose row is still visible after FilterItems, mapping items[i] to
        /// element i + 1. Nothing is focused when every row is hidden.
        /// </summary>
        internal void SetFirstItemFocus()
        {
            C1CheckListItemCollection items = this.Items;
            Element treeElement = TreeView.Element;

            if (treeElement != null)
            {
                if (treeElement.Children?.Count > 1)
                {
                    ElementList elements = treeElement.Children;
                    for (int i = 0; i < items.Count; i++)
                    {
                        if (elements[i + 1].Visible)
                        {
                            SetItemFocus(items[i]);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// A null item clears focus on the tree itself; any other item is focused through the base
        /// check list.
        /// </summary>
        internal void SetItemFocus(C1CheckListItem item)
        {
            if (item == null)
            {
                this.TreeView.Focus((Element)null);
            }
            else
            {
                base.Focus(item);
            }
        }

        internal void HandleKeyDown(KeyEventArgs e)
        {
            TreeView.RaiseKeyDown(e);
        }

        private void TreeView_MouseLeave(object sender, EventArgs e)
        {
            // Reapplies the node styles of the remembered selected node once the pointer leaves
            // the tree, then forgets it.
            if (_previousHotSelectedNode != null)
            {
                this.TreeView.RaiseApplyNodeStyles(_previousHotSelectedNode);
                _previousHotSelectedNode = null;
            }
        }

        private void TreeView_MouseMove(object sender, MouseEventArgs e)
        {
            // The previous node is restyled only while its ParentCollection is not null, that is,
            // while it still belongs to a collection; it is forgotten either way.
            if (_previousHotSelectedNode != null)
            {
                if (_previousHotSelectedNode.ParentCollection != null)
                {
                    this.TreeView.RaiseApplyNodeStyles(_previousHotSelectedNode);
                }
                _previousHotSelectedNode = null;
            }

            C1TreeNode nodeAtPoint = this.TreeView.GetNodeAtPoint(e.Location);

            // Only a selected node under the pointer is restyled and remembered; unselected nodes
            // are not tracked.
            if (nodeAtPoint != null && nodeAtPoint.Selected)
            {
                this.TreeView.RaiseApplyNodeStyles(nodeAtPoint);
                _previousHotSelectedNode = nodeAtPoint;
            }
        }

        private void MultiSelectList_Paint(object sender, PaintEventArgs e)
        {
            RenderFocusedRectangle(e);
        }

        /// <summary>
        /// Draws a focus rectangle around the tree's focused element on top of the tree's own
        /// painting.
        /// </summary>
        private void RenderFocusedRectangle(PaintEventArgs e)
        {
            Element focusedElement = TreeView.FocusedElement;
            if (focusedElement != null && focusedElement.HostControl != null)
            {
                Point location = focusedElement.Location;
                Element focusedElementParent = focusedElement.Parent;
                if (focusedElementParent != null)
                {
                    // The element's location is relative to its parent element, so it goes through
                    // screen coordinates into the tree's client coordinates.
                    location = this.TreeView.PointToClient(focusedElementParent.PointToScreen(location));
                }

                Point scrollOffset = this.TreeView.ScrollPosition;
                Rectangle excludeClipRect = Rectangle.Empty;
                Element columnPresenter = this.GetColumnPresenter();

                if (columnPresenter != null)
                {
                    // For a header element the vertical scroll offset is dropped. For any other
                    // element the header row's bounds are cut from the clip, so the rectangle is
                    // not drawn over the header.
                    if (focusedElement.IsChildOf(columnPresenter))
                    {
                        scrollOffset.Y = 0;
                    }
                    else
                    {
                        Element headerRow = this.GetHeaderTreeRow();
                        excludeClipRect = TreeView.GetBounds(headerRow);
                    }
                }

                Rectangle rect = new Rectangle(
                    new Point(scrollOffset.X + location.X, scrollOffset.Y + location.Y),
                    focusedElement.Size);

                Graphics g = e.Graphics;
                // The original clip is saved, narrowed only for this drawing, restored afterwards,
                // and the saved region is disposed by the using block.
                using (Region saveClip = g.Clip)
                {
                    g.ExcludeClip(excludeClipRect);
                    ControlPaint.DrawFocusRectangle(g, rect);
                    g.Clip = saveClip;
                }
            }
        }

        private Element GetColumnPresenter()
        {
            // The column presenter is taken as the first child of the header row, and null when
            // that row or its children are missing.
            Element headerRow = GetHeaderTreeRow();
            ElementList headerRowChildren = headerRow?.Children;
            if (headerRowChildren != null && headerRowChildren.Count > 0)
            {
                return headerRowChildren[0];
            }

            return null;
        }

        private Element GetHeaderTreeRow()
        {
            // The header row is taken as the first child of the tree's root element, and null when
            // the tree has no element or children.
            ElementList children = TreeView.Element?.Children;
            if (children != null && children.Count > 0)
            {
                return children[0];
            }

            return null;
        }
    }
}
