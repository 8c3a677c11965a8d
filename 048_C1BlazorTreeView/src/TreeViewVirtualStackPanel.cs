/*
 * Virtualizes the tree's rows. It lays out a grid with one fixed-height row per item in the tree's
 * DisplayList, but creates TreeViewItemView components only for the items that overlap Viewport.
 * Assigning a different Viewport triggers Refresh, which re-renders. Each view receives its data,
 * styles, templates and callbacks from the owning C1TreeView in TreeView, and receives the tree
 * itself through a component reference capture. Nothing renders while the list is empty or the
 * viewport has no height.
 */
using System;
using C1.Blazor.Core;
using C1.DataCollection;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Rendering;

namespace C1.Blazor.TreeView
{
    public class TreeViewVirtualStackPanel : C1View
    {
        private C1Rect _viewport;
        internal C1Rect Viewport
        {
            get => _viewport;
            set
            {
                // An unchanged rectangle causes no re-render.
                if (_viewport == value) return;
                _viewport = value;
                Refresh();
            }
        }
        internal C1TreeView TreeView { get; set; }
        /// <summary>
        /// Null while no tree is assigned; the IsNotNullAndHasItems check then skips rendering.
        /// </summary>
        internal IDataCollection<TreeViewItem> Items => TreeView?.DisplayList;

        [Parameter]
        public EventCallback<TreeViewItem> OnClick { get; set; }

        [Parameter]
        public EventCallback<TreeViewItem> OnMouseDown { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            if (Items.IsNotNullAndHasItems())
            {
                // A zero-height viewport renders nothing.
                if (Viewport.Height > 0)
                {
                    double itemHeight = TreeView.ItemHeight;
                    builder.OpenElement(0, "div");
                    // The grid always spans every item, so the scroll extent is the full list
                    // height; for example, 1000 items at 30 px give 30000 px even though only a
                    // few rows exist in the DOM.
                    C1Style dynamicStyle = new C1Style
                    {
                        Display = C1StyleDisplay.Grid,
                        GridTemplateRows = $"repeat({Items.Count}, {new C1StyleLength(itemHeight, C1StyleLengthUnit.PX)})",
                        GridTemplateColumns = "1fr"
                    };
                    builder.AddAttribute(1, "class", "c1-tree-view-item-container" + (TreeView.AllowDragDrop ? " draggable-container" : ""));
                    builder.AddAttribute(2, "style", dynamicStyle);
                    builder.AddAttribute(2, "data-tree-id", TreeView.Id);
                    if (TreeView.IsRTL)
                    {
                        builder.AddAttribute(2, "dir", "rtl");
                    }
                    builder.AddAttribute(2, "rtl", dynamicStyle);
                    // The visible range is floor(Top/height) to ceil(Bottom/height), clamped to
                    // valid indexes. For example, Top 95 and Bottom 245 with 30 px rows give rows
                    // 3 through 9.
                    int firstItem = MathEx.Between(0, Items.Count - 1, (int)Math.Floor(Viewport.Top / itemHeight));
                    int lastItem = MathEx.Between(0, Items.Count - 1, (int)Math.Ceiling(Viewport.Bottom / itemHeight), true);
                    for (int r = firstItem; r <= lastItem; r++)
                    {
                        var itemData = Items[r];
                        builder.OpenComponent<TreeViewItemView>(1);
                        // Keying by the item lets Blazor keep the same view instance for an item
                        // when scrolling shifts which indexes are rendered.
                        builder.SetKey(itemData);
                        builder.AddAttribute(3, "Data", itemData);
                        builder.AddAttribute(4, "Header", itemData.Header);
                        builder.AddAttribute(5, "IsSelected", itemData.IsSelected);
                        builder.AddAttribute(6, "IsExpanded", itemData.IsExpanded);
                        builder.AddAttribute(7, "ExpandedIconStyle", this.TreeView.ExpandedIconStyle);
                        builder.AddAttribute(7, "CollapsedIconTemplate", this.TreeView.CollapsedIconTemplate);
                        builder.AddAttribute(8, "ExpandedIconTemplate", this.TreeView.ExpandedIconTemplate);
                        builder.AddAttribute(9, "Style", this.TreeView.ItemStyle);
                        builder.AddAttribute(10, "SelectedStyle", this.TreeView.SelectedItemStyle);
                        builder.AddAttribute(11, "ItemTemplate", this.TreeView.ItemTemplate);
                        builder.AddAttribute(12, "OnClick", this.OnClick);
                        builder.AddAttribute(13, "OnMouseDown", this.OnMouseDown);
                        // GridRow is r+1 because CSS grid rows start at 1, which puts each
                        // rendered view at its absolute position in the full-height grid.
                        C1Style itemStyle = new C1Style(this.TreeView.ItemStyle)
                        {
                            Display = C1StyleDisplay.Flex,
                            Height = itemHeight,
                            GridRow = (r + 1).ToString(),
                          
                            AlignItems = C1StyleAlignItems.Center
                        };
                        builder.AddAttribute(13, "Style", itemStyle);
                        builder.AddAttribute(14, "OnToggle", EventCallback.Factory.Create<TreeViewItem>(this, this.TreeView.HandleOnToggle));
                        // TreeView is not a parameter, so the owning tree is assigned to each view
                        // through its captured reference.
                        builder.AddComponentReferenceCapture(15, o => ((TreeViewItemView)o).TreeView = this.TreeView);
                        builder.CloseComponent();
                    }
                    builder.CloseElement();
                }
            }
        }

        /// <summary>
        /// Schedules a re-render of the panel, which recomputes the visible range from Viewport.
        /// </summary>
        internal void Refresh()
        {
            Invalidate();
        }

    }
}
