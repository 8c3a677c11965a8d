/*
 * Moves tree items by drag and drop between C1TreeView instances kept in one static registry
 * shared by all trees. Each handler gets string ids for the dragged item, the drop target and
 * their trees, resolves the trees with GetTree and the items with Lookup on each tree's
 * DisplayList, raises the matching tree event and returns whether the step may go on. A tree is
 * found only after AddTree has registered it.
 */
using C1.Blazor.TreeView.EventArgs;
using Microsoft.AspNetCore.Components;
using Microsoft.JSInterop;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace C1.Blazor.TreeView
{
    internal class DragDropManager
    {
        /// <summary>
        /// Shared by every tree in the process; entries stay until RemoveTree takes them out.
        /// </summary>
        private static List<C1TreeView> TreeViews = new List<C1TreeView>();

        public static void AddTree(C1TreeView tree)
        {
            // Trees without AllowDragDrop are never registered, and a later tree whose Id is
            // already present is ignored, so GetTree returns the first one added.
            if (tree.AllowDragDrop && !TreeViews.Any(x => x.Id.Equals(tree.Id)))
            {
                TreeViews.Add(tree);
            }
        }

        /// <summary>
        /// A disposed tree is taken out again, so the registry no longer keeps it alive.
        /// </summary>
        public static void RemoveTree(C1TreeView tree)
        {
            TreeViews.Remove(tree);
        }

        public static Task OnDropHandlerAsync(string targetDragId
            , string targetDragTreeId, string targetDropId, string targetDropTreeId
            , string position)
        {
            var DragTree = GetTree(targetDragTreeId);
            var DropTree = GetTree(targetDropTreeId);

            if (DragTree == null || DropTree == null)
            {
                return Task.CompletedTask;
            }

            var DragItem = DragTree.DisplayList.Lookup(x => x.Id == targetDragId);
            var DropItem = DropTree.DisplayList.Lookup(x => x.Id == targetDropId);
            if (DragItem != null && DropItem != null)
            {
                var dragDropEventArgs = new TreeViewDragDropEventArgs(DragItem, DragTree, DropItem, DropTree, position);
                // The drop tree's handler sees the event before anything changes and can set
                // Cancel to stop the move.
                DropTree.OnDrop?.Invoke(DropTree, dragDropEventArgs);

                if (dragDropEventArgs.Cancel)
                {
                    return Task.CompletedTask;
                }

                // Dropping an item onto itself or one of its own descendants would put it inside
                // itself and detach the subtree, so the move is abandoned when the drag item is
                // the drop item or an ancestor of it.
                if (DragItem == DropItem)
                {
                    return Task.CompletedTask;
                }
                foreach (var item in DropTree.Navigator.GetParentChain(DropItem))
                {
                    if (item == DragItem)
                    {
                        return Task.CompletedTask;
                    }
                }

                // The item is taken out before the target index is read, so the index already
                // reflects the shift. With siblings A, B, C and A dropped after C, removal leaves
                // B, C; C is then at 1, and A goes in at 2, giving B, C, A.
                DragItem.ParentCollection.Remove(DragItem);

                // Any position other than inside or before is treated as after the drop item.
                if (position.Equals("inside"))
                {
                    DropItem.Items.Add(DragItem);
                }
                else
                {
                    var index = DropItem.ParentCollection.IndexOf(DropItem);
                    DropItem.ParentCollection.Insert(position.Equals("before") ? index : index + 1, DragItem);
                }
                // Both trees are refreshed; when they are the same tree, it is refreshed twice.
                DragTree.Refresh();
                DropTree.Refresh();
            }

            return Task.CompletedTask;
        }

        public static Task<bool> OnDragStartHandlerAsync(string targetDragId
            , string targetDragTreeId)
        {
            var DragTree = GetTree(targetDragTreeId);

            var DragItem = DragTree.DisplayList.Lookup(x => x.Id == targetDragId);

            if (DragItem == null)
            {
                return Task.FromResult(false);
            }
            var dragDropEventArgs = new TreeViewDragDropEventArgs(DragItem, DragTree);
            DragTree.OnDragStart?.Invoke(DragTree, dragDropEventArgs);
            return Task.FromResult(!dragDropEventArgs.Cancel);
        }

        public static Task<bool> OnDragOverHandlerAsync(string targetDragId
            , string targetDragTreeId, string targetDropId, string targetDropTreeId)
        {
            var DragTree = GetTree(targetDragTreeId);
            var DropTree = GetTree(targetDropTreeId);

            if (DropTree == null)
            {
                return Task.FromResult(false);
            }
            var DragItem = DragTree.DisplayList.Lookup(x => x.Id == targetDragId);
            var DropItem = DropTree.DisplayList.Lookup(x => x.Id == targetDropId);
            if (DragItem == null || DropItem == null)
            {
                return Task.FromResult(false);
            }

            var dragDropEventArgs = new TreeViewDragDropEventArgs(DragItem, DragTree, DropItem, DropTree);

            // Drags between different trees start out cancelled, but the drop tree's OnDragOver
            // handler runs afterwards and sees the flag, so it can change it.
            if (!DragTree.Id.Equals(DropTree.Id))
            {
                dragDropEventArgs.Cancel = true;
            }

            DropTree.OnDragOver?.Invoke(DropTree, dragDropEventArgs);
            return Task.FromResult(!dragDropEventArgs.Cancel);
        }

        public static Task<bool> OnCollapseHandlerAsync(string targetDragId
            , string targetDragTreeId)
        {
            var DragTree = GetTree(targetDragTreeId);

            var DragItem = DragTree.DisplayList.Lookup(x => x.Id == targetDragId);

            // Only an expanded item is toggled, so this handler can only collapse; the result
            // tells whether it did.
            if (DragItem !=null && DragItem.IsExpanded)
            {
                DragTree.HandleOnToggle(DragItem);
                return Task.FromResult(true);
            }

            return Task.FromResult(false);
        }

        public static C1TreeView GetTree(string id)
        {
            // Returns null when no registered tree has this Id.
            return TreeViews.FirstOrDefault(x => x.Id.Equals(id));
        }
    }
}
