/*
 * Adapts a CalviNixLink to IMenuProvider. Text and tooltip come from the link, while name, image,
 * checked and enabled state and click handling come from the link's command. When the command is a
 * CalviNixMenu, the constructor wraps each of its links recursively. The whole submenu tree is
 * therefore built once, and later changes to the menu's links are not seen.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Win.Command.RadialMenu
{
    /// <summary>
    /// Wrapper over CalviNixLink.
    /// </summary>
    internal class CommandLinkProxy : IMenuProvider
    {
        private CalviNixLink _link;
        /// <summary>
        /// Stays null when the command is not a CalviNixMenu; ItemsCount and GetItem treat that as
        /// having no children.
        /// </summary>
        List<CommandLinkProxy> _items;
        public CommandLinkProxy(CalviNixLink link)
        {
            _link = link;

            var menu = _link.Command as CalviNixMenu;
            if (menu != null)
            {
                _items = new List<CommandLinkProxy>(menu.CommandLinks.Count);
                foreach (CalviNixLink l in menu.CommandLinks)
                {
                    _items.Add(new CommandLinkProxy(l));
                }
            }
        }
        #region IMenuProvider Members

        /// <summary>
        /// Not assigned by this class, including for the child proxies it creates.
        /// </summary>
        public IMenuProvider Parent { get; set; }

        public string Name
        {
            get { return _link.Command.Name; }
        }

        public string Text
        {
            get { return _link.Text;  }
        }

        public string ToolTip
        {
            get { return _link.ToolTipText; }
        }

        public System.Drawing.Image Image
        {
            get { return _link.Command.Image; }
        }

        public bool Checked
        {
            get { return _link.Command.Checked; }
        }

        public bool Enabled
        {
            get { return _link.Command.Enabled; }
        }

        public int ItemsCount
        {
            get { return _items == null ? 0 : _items.Count; }
        }

        public IMenuProvider GetItem(int index)
        {
            // Any index outside 0..Count-1 returns null instead of throwing.
            if (_items == null || index < 0 || index > _items.Count - 1)
                return null;

            return _items[index];
        }

        public bool CanHandleClick
        {
            // Parent commands report false, which leaves HandleClick to leaf commands.
            get { return !_link.Command.IsParent; }
        }

        public void HandleClick()
        {
            _link.Command.PerformClick();
        }

        public XItemStyle MergeStyle(XItemStyle menuItemStyle)
        {
            // Returns the menu's style unchanged; links add no style of their own.
            return menuItemStyle;

        }

        public object UserItem
        {
            get { return _link; }
        }

        #endregion
    }
}
