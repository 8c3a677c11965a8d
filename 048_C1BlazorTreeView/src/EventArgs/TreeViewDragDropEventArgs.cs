/*
 * Carries the details of a tree drag-and-drop operation: the dragged item and the tree it comes
 * from, and optionally the drop item, the drop tree and where the item lands relative to it. The
 * three constructors fill in progressively more of these values. Properties a constructor does not
 * set stay null, or at the enum default for DropPosition. Inheriting from CancelEventArgs gives
 * handlers a Cancel flag.
 */
using System.ComponentModel;

namespace C1.Blazor.TreeView.EventArgs  
{
    public enum Position
    {
        Before,
        Inside,
        After
    }

    public class TreeViewDragDropEventArgs : CancelEventArgs
    {
        public TreeViewItem DragItem { get; private set; }
        public TreeViewItem TargetDropItem { get; private set; }
        public C1TreeView TargetDragTree { get; private set; }
        public C1TreeView TargetDropTree { get; private set; }
        public Position DropPosition { get; private set; }

        public TreeViewDragDropEventArgs(TreeViewItem dragItem, C1TreeView targetDragTree)
        {
            DragItem = dragItem;
            TargetDragTree = targetDragTree;
        }

        public TreeViewDragDropEventArgs(TreeViewItem dragItem, C1TreeView targetDragTree, TreeViewItem targetDropItem, C1TreeView targetDropTree)
        {
            DragItem = dragItem;
            TargetDragTree = targetDragTree;
            TargetDropItem = targetDropItem;
            TargetDropTree = targetDropTree;
        }

        public TreeViewDragDropEventArgs(TreeViewItem dragItem, C1TreeView targetDragTree, TreeViewItem targetDropItem, C1TreeView targetDropTree, string position)
        {
            DragItem = dragItem;
            TargetDragTree = targetDragTree;
            TargetDropItem = targetDropItem;
            TargetDropTree = targetDropTree;

            // The cases are the lower-case strings that TreeViewItemView writes into data-position
            // attributes. Any other string, including null or different casing, matches no case
            // and leaves DropPosition at its default, Before, because Before is the first enum
            // member.
            switch (position)
            {
                case "before":
                    DropPosition = Position.Before;
                    break;
                case "after":
                    DropPosition = Position.After;
                    break;
                case "inside":
                    DropPosition = Position.Inside;
                    break;
            }
        }
    }
}
