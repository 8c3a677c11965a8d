// The ribbon's backstage view (C1.Win.Ribbon.C1BackstageView, in neither ribbon part, 202 nor 120), read for that
// name in the ribbon-365 primitive (ReadEdition.targets). Written from its calls: the component that takes the
// place of the ribbon's application menu (its left-pane and bottom-pane items, caption, key tip and tool tip)
// while it is attached to a ribbon (Owner); detached, the ribbon's application menu is its own again.
using System.Collections.ObjectModel;
using System.ComponentModel;
using C1.Win.Ribbon;

namespace GardeRel.Controls.Backstage
{
    public class C1BackstageView : Component
    {
        private C1Ribbon _owner;
        private string _menuText;
        private string _menuToolTip;
        private string _menuKeyTip;

        public C1BackstageView()
        {
            LeftPaneItems = new Collection<RibbonItem>();
            LeftBottomPaneItems = new Collection<RibbonItem>();
        }

        /// <summary>The commands of the view's left pane, top down.</summary>
        public Collection<RibbonItem> LeftPaneItems { get; private set; }

        /// <summary>The commands at the bottom of the left pane.</summary>
        public Collection<RibbonItem> LeftBottomPaneItems { get; private set; }

        public string Name { get; set; }

        /// <summary>The caption of the button that opens the view.</summary>
        public string Text { get; set; }

        public string ToolTip { get; set; }

        public string KeyTip { get; set; }

        /// <summary>
        /// The ribbon the view is attached to: its application button takes the view's caption, tool tip and key tip
        /// and its menu the view's items; setting another owner (or none) gives the former ribbon its own back.
        /// </summary>
        public C1Ribbon Owner
        {
            get { return _owner; }
            set
            {
                if (_owner == value)
                    return;
                if (_owner != null)
                    Detach(_owner);
                _owner = value;
                if (_owner != null)
                    Attach(_owner);
            }
        }

        private void Attach(C1Ribbon ribbon)
        {
            RibbonApplicationMenu menu = ribbon.ApplicationMenu;
            _menuText = menu.Text;
            _menuToolTip = menu.ToolTip;
            _menuKeyTip = menu.KeyTip;
            menu.Text = Text;
            menu.ToolTip = ToolTip;
            menu.KeyTip = KeyTip;
            foreach (RibbonItem item in LeftPaneItems)
                menu.LeftPaneItems.Add(item);
            foreach (RibbonItem item in LeftBottomPaneItems)
                menu.BottomPaneItems.Add(item);
        }

        private void Detach(C1Ribbon ribbon)
        {
            RibbonApplicationMenu menu = ribbon.ApplicationMenu;
            foreach (RibbonItem item in LeftPaneItems)
                menu.LeftPaneItems.Remove(item);
            foreach (RibbonItem item in LeftBottomPaneItems)
                menu.BottomPaneItems.Remove(item);
            menu.Text = _menuText;
            menu.ToolTip = _menuToolTip;
            menu.KeyTip = _menuKeyTip;
        }
    }
}
