/*
 * Presents a C1RadialMenu itself as the top-level IMenuProvider. It forwards image, enabled state
 * and items to the owner. It reports no text, tooltip, check state, parent or style, and it cannot
 * be clicked.
 */
using System.Diagnostics.CodeAnalysis;

namespace C1.Win.Command.RadialMenu
{
    internal class RootMenuProxy : IMenuProvider
    {
        C1RadialMenu _owner;

        public RootMenuProxy(C1RadialMenu owner)
        {
            _owner = owner;
        }

        public string Name
        {
            get 
            {
                // Name is the designer site's name when the menu is sited, and empty otherwise.
                if (_owner == null)
                    return string.Empty;
                if (_owner.Site != null)
                    return _owner.Site.Name;

                return string.Empty; 
            }
        }

        public string Text
        {
            get { return string.Empty; }
        }

        public string ToolTip
        {
            get { return string.Empty; }
        }

        public System.Drawing.Image Image
        {
            get { return _owner.Image; }
        }

        public bool Checked
        {
            get { return false; }
        }

        public bool Enabled
        {
            get { return _owner.Enabled; }
        }

        public IMenuProvider Parent
        {
            get { return null; }
            // The root has no parent, and assignments are ignored.
            set { }
        }

        public int ItemsCount
        {
            get { return _owner.Items.Count; }
        }

        public IMenuProvider GetItem(int index)
        {
            // Bounds checking is left to the owner's Items collection.
            return _owner.Items[index];
        }

        public bool CanHandleClick
        {
            get { return false; }
        }

        public void HandleClick()
        {
        }

        public XItemStyle MergeStyle(XItemStyle menuItemStyle)
        {
            // Returns null rather than the incoming style, unlike CommandLinkProxy.
            return null;
        }

        public object UserItem
        {
            get { return _owner; }
        }
    }
}
