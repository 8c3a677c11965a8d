/*
 * Exposes the inner tree view of a check list as a flat list for accessibility clients. Its
 * children are an optional header object followed by one item object per entry in Nodes. When
 * ShowColumnHeaders is true, index 0 is the header and item indexes shift by one, and
 * GetChildCount adds one to match. Each GetChild call creates a new child object, so callers
 * receive a different instance every time.
 */
using System.Windows.Forms;
using static C1.Win.TreeView.C1CheckList;

namespace C1.Win.TreeView
{
	internal class CheckListInnerAccessibleObject : Control.ControlAccessibleObject
	{
        public CheckListInnerAccessibleObject(C1TreeViewInternal treeView) : base(treeView)
        {
            _treeView = treeView;
        }

        private C1TreeViewInternal _treeView;

        public override AccessibleRole Role
        {
            get
            {
                var result = Owner.AccessibleRole;
                // The owner's AccessibleRole wins unless it is left at Default, in which case the
                // control reports itself as a List.
                return result != AccessibleRole.Default ? result : AccessibleRole.List;
            }
        }

        public override string Name => "CheckListInner";

        public override AccessibleObject GetChild(int index)
        {
            if (_treeView != null)
            {
                var itemIndex = index;
                if (_treeView.ShowColumnHeaders)
                {
                    if (index == 0)
                    {
                        return GetHeaderAccessibleObject();
                    }

                    // Example: with headers shown, GetChild(3) decrements to 2 and returns the
                    // object for Nodes[2].
                    --itemIndex;
                }

                var items = _treeView.Nodes;
                if (items != null && 0 <= itemIndex && itemIndex < items.Count)
                {
                    return GetItemAccessibleObject(items[itemIndex]);
                }
            }

            // Out-of-range indexes, a null node collection and a null tree view all give null.
            return null;
        }

        public override int GetChildCount()
        {
            var result = 0;
            var items = _treeView?.Nodes;
            if (items != null)
            {
                result = items.Count;
                // The header counts as one extra child so the count agrees with GetChild; with a
                // null node collection the count stays zero even if headers are shown.
                if (_treeView.ShowColumnHeaders)
                {
                    result++;
                }
            }

            return result; 
        }

        private AccessibleObject GetHeaderAccessibleObject()
        {
            return new CheckListHeaderAccessibleObject(_treeView);
        }

        private AccessibleObject GetItemAccessibleObject(C1TreeNode node)
        {
            return new CheckListItemAccessibleObject(_treeView, node);
        }
    }
}
