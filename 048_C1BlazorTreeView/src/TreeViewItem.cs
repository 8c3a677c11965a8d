/*
 * A Blazor component for one tree node. On initialization it adds itself to the
 * TreeViewItemsCollection cascaded from its container, and it cascades its own Items to its child
 * content, so nested items in markup join this item's collection. Parent, root status and
 * TreeLevel all derive from that cascaded collection's Parent.
 */
using Microsoft.AspNetCore.Components;
using System;
using System.Linq;

namespace C1.Blazor.TreeView
{
    public class TreeViewItem : ComponentBase, IDisposable
    {
        private TreeViewItemsCollection _items;
        private string _id;

        [Parameter] public bool? IsSelected { get; set; } = false;

        private bool _isExpanded;

        public TreeViewItem()
        {
            // A fresh GUID per instance gives the string Id that Lookup and the drag-and-drop
            // handlers match on.
            _id = Guid.NewGuid().ToString();
            _items = new TreeViewItemsCollection
            {
                Parent = this,
            };
        }

        public string Id => _id;

        public object DataItem { get; internal set; } = null;

        [Parameter]
        public bool IsExpanded
        {
            // A non-root item reports expanded only when its own flag is set and its parent
            // reports expanded, which recurses up to the root. The setter keeps the raw flag, so
            // reopening a collapsed ancestor shows the previously expanded children again.
            get => IsMaster ? _isExpanded : _isExpanded && Parent.IsExpanded;
            set => _isExpanded = value;
        }

        internal void SetIsIsExpanded(bool value) => IsExpanded = value;

        internal void SetIsIsSelected(bool? value) => IsSelected = value;

        [Parameter] public string Header { get; set; }

        [Parameter] public RenderFragment ChildContent { get; set; }

        [CascadingParameter] public TreeViewItemsCollection ParentCollection { get; set; }

        public TreeViewItem Parent => ParentCollection?.Parent;

        public TreeViewItemsCollection Items
        {
            get => _items;
            set
            {
                // The old collection loses its owner link before the new one gets it, so items
                // left in the old collection no longer report this item as Parent.
                if (_items != null)
                {
                    _items.Parent = null;
                }
                _items = value;
                if (_items != null)
                {
                    _items.Parent = this;
                }
            }
        }

        internal bool HasItems() => Items != null && Items.Any();

        internal bool IsLastChild() => this == ParentCollection.LastOrDefault();

        internal bool IsMaster => Parent is null;

        public int TreeLevel
        {
            get
            {
                var parent = Parent;
                if (parent == null)
                {
                    return 0;
                }
                // Roots are level 0, and each step down adds one, found by walking up the Parent
                // chain.
                return parent.TreeLevel + 1;
            }
        }

        protected override void OnInitialized()
        {
            ParentCollection.Add(this);
        }

        public void Dispose()
        {
            ParentCollection?.Remove(this);
        }

        protected override void BuildRenderTree(Microsoft.AspNetCore.Components.Rendering.RenderTreeBuilder builder)
        {
            // Sets the owner link again on every render, so the cascaded collection reports this
            // item as its Parent.
            Items.Parent = this;

            builder.OpenComponent<Microsoft.AspNetCore.Components.CascadingValue<TreeViewItemsCollection>>(1);
            builder.AddAttribute(2, "Value", Items);
            builder.AddAttribute(4, "ChildContent", (Microsoft.AspNetCore.Components.RenderFragment)ChildContent);
            builder.CloseComponent();
        }
    }
}
