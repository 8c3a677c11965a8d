/*
 * Exposes the command bars and docking tabs to Windows Forms accessibility clients as a tree of
 * AccessibleObject nodes. Each command link gets a CommandLinkAccessibleObject, and its children
 * are the links of the popup menu it opens. Main menus, toolbars and popup menu forms share
 * MainBarAccessibleObject, whose children are the bar's visible links. AccessibilityHelper
 * supplies the two pieces of logic that links and bars share: finding a bar's accessible parent
 * and moving between links. A docking tab lists one header node and one page node per page, and
 * header nodes are built anew, holding only an index, each time GetChild, HitTest or Navigate
 * returns one.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using SmartAssembly.Attributes;

namespace C1.Win.Command
{
    using AccessibleControl = System.Windows.Forms.Control.ControlAccessibleObject;

    #region CommandLinkAccessibleObject

    [ObfuscateControlFlow]
    [EncodeStrings]
    internal class CommandLinkAccessibleObject : AccessibleObject
    {
        /// <summary>
        /// Every property reads from this link at call time, so text, state and bounds changes show
        /// up without any refresh.
        /// </summary>
        private CalviNixLink _commandLink;

        public CommandLinkAccessibleObject(CalviNixLink commandLink)
        {
            _commandLink = commandLink;
        }

        /// <summary>
        /// Removes every ampersand, so "&amp;File" reads "File"; an escaped "&amp;&amp;" loses both
        /// characters.
        /// </summary>
        private string PureText
        {
            get { return _commandLink.Text.Replace("&", string.Empty); }
        }

        /// <summary>
        /// Only the Hot state raises an event: a Focus notification through the parent control's
        /// accessible object, which lets screen readers follow keyboard or mouse tracking.
        /// </summary>
        public void NotifyClients(ItemStateEnum val)
        {
            // A link with no hosting control has no window through which events can be raised.
            if (_commandLink.ParentControl == null)
            {
                return;
            }

            switch (_commandLink.State)
            {
                case ItemStateEnum.Hot:
                    {
                        // The parent can also be a popup's link object or a non-control object,
                        // and then no event is sent, because only ControlAccessibleObject offers
                        // NotifyClients.
                        var ctrlObj = Parent as AccessibleControl;
                        if (ctrlObj != null)
                        {
                            // The child id is the link's position in the bar's CommandLinks; for
                            // example, the third link sends 2.
                            int index = _commandLink.Bar.CommandLinks.IndexOf(_commandLink);
                            ctrlObj.NotifyClients(
                                AccessibleEvents.Focus,
                                index);
                        }
                    }
                    break;
            }
        }

        public override Rectangle Bounds
        {
            get
            {
                Control parentControl = _commandLink.ParentControl;
                if (parentControl == null)
                {
                    return Rectangle.Empty;
                }
                // Link bounds are client coordinates of the hosting control, and accessibility
                // clients expect screen coordinates; a link that isn't hosted reports an empty
                // rectangle.
                return parentControl.RectangleToScreen(_commandLink.Bounds);
            }
        }

        public override string Name
        {
            get { return PureText; }
            // Stores the value unchanged, so any ampersand in it becomes a mnemonic marker again.
            set { _commandLink.Text = value; }
        }

        public override string DefaultAction
        {
            get { return "Press"; }
        }

        public override string Description
        {
            get
            {
                // The tooltip wins over the text. For example, "&Open" with no tooltip on a
                // C1ToolBar gives "Toolbar item Open"; on any other bar type the scope stays empty
                // and the result starts with a space.
                string description = string.IsNullOrEmpty(_commandLink.ToolTipText) ? PureText : _commandLink.ToolTipText;
                string scope = string.Empty;
                if (_commandLink.Bar is C1MainMenu)
                {
                    scope = "Main menu";
                }
                else if (_commandLink.Bar is CalviNixMenu)
                {
                    scope = "Menu";
                }
                else if (_commandLink.Bar is C1ToolBar)
                {
                    scope = "Toolbar";
                }
                return string.Format("{0} item {1}", scope, description);
            }
        }

        public override string Help
        {
            get { return Description; }
        }

        public override string KeyboardShortcut
        {
            get
            {
                // Only the first ampersand counts, and the character after it is kept as written:
                // "E&xit" gives "ALT+x", while a trailing "&" gives an empty string.
                int ampIdx = _commandLink.Text.IndexOf('&');
                if (ampIdx >= 0 && ampIdx + 1 < _commandLink.Text.Length)
                {
                    char accessKey = _commandLink.Text[ampIdx + 1];
                    return string.Format("ALT+{0}", accessKey);
                }
                return string.Empty;
            }
        }

        public override AccessibleObject Parent
        {
            get
            {
                // Resolves through the link's bar, so a link in a nested popup climbs one menu
                // level per call; if the bar has no accessible object, the base parent is used.
                AccessibleObject parentObj = AccessibilityHelper.GetBarAccessibleObject(_commandLink.Bar);
                if (parentObj != null)
                {
                    return parentObj;
                }
                return base.Parent;
            }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.MenuItem; }
        }

        public override AccessibleStates State
        {
            get
            {
                // Every link is reported as Focusable. Hot and Pressed also add Focused, and
                // states not listed add nothing more.
                AccessibleStates state = AccessibleStates.Focusable;

                switch (_commandLink.State)
                {
                    case ItemStateEnum.Dragged:
                        state |= AccessibleStates.Busy;
                        break;
                    case ItemStateEnum.Hot:
                        state |= AccessibleStates.HotTracked | AccessibleStates.Focused;
                        break;
                    case ItemStateEnum.Open:
                        state |= AccessibleStates.Expanded;
                        break;
                    case ItemStateEnum.Pressed:
                        state |= AccessibleStates.Pressed | AccessibleStates.Focused;
                        break;
                }

                return state;
            }
        }

        public override void DoDefaultAction()
        {
            // Activation goes through the bar's add-in as if the link were triggered by a key
            // press.
            _commandLink.Bar.BarAddIn.InvokeCommandLink(_commandLink, BarAddIn.InvokedBy.KeyDown);
        }

        public override AccessibleObject GetChild(int index)
        {
            // Children exist only when the link's command is a CalviNixMenu; they are that popup's
            // CommandLinks, and an index outside 0..Count-1 returns null.
            var pop = _commandLink.Command as CalviNixMenu;
            if (pop == null || index < 0 || index >= pop.CommandLinks.Count)
            {
                return null;
            }
            return pop.CommandLinks[index].AccessibilityObject;
        }

        public override int GetChildCount()
        {
            var pop = _commandLink.Command as CalviNixMenu;
            if (pop == null)
            {
                return 0;
            }
            return pop.CommandLinks.Count;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // The link's own screen bounds are checked first. After that, the point may fall on an
            // item of the submenu it opens, which the popup's add-in locates.
            if (Bounds.Contains(x, y))
            {
                return this;
            }

            var pop = _commandLink.Command as CalviNixMenu;
            if (pop == null)
            {
                return null;
            }

            CalviNixLink cl = ((IBarInternal)pop).BarAddIn.CommandLinkAtScreenPoint(x, y);
            if (cl != null)
            {
                return cl.AccessibilityObject;
            }

            return null;
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            return AccessibilityHelper.Navigate(_commandLink, navdir);
        }
    }

    #endregion

    #region AccessibilityHelper

    internal static class AccessibilityHelper
    {
        /// <summary>
        /// Tries the hosting control, then the menu form, then, for a popup opened from exactly one
        /// link, that link's parent, which is the bar containing the opening link. A popup linked
        /// from none or from several links has no single parent and yields null.
        /// </summary>
        public static AccessibleObject GetBarAccessibleObject(IBarInternal bar)
        {
            if (bar == null)
            {
                return null;
            }

            if (bar.Control != null)
            {
                return bar.Control.AccessibilityObject;
            }

            if (bar.MenuForm != null)
            {
                return bar.MenuForm.AccessibilityObject;
            }

            var pop = bar as CalviNixMenu;
            if (pop != null && pop.LinkedCommandLinks.Count == 1)
            {
                return ((CalviNixLink)pop.LinkedCommandLinks[0]).AccessibilityObject.Parent;
            }

            return null;
        }

        /// <summary>
        /// Down, FirstChild and LastChild enter the link's own submenu. Left and Right step through
        /// the bar's VisibleLinks, while Next and Previous step by index through the full
        /// CommandLinks list. Up and any other direction give null.
        /// </summary>
        public static AccessibleObject Navigate(CalviNixLink currentLink, AccessibleNavigation navdir)
        {
            if (currentLink == null)
            {
                return null;
            }

            IBarInternal bar = currentLink.Bar;
            // On an empty bar every direction returns null, including the submenu directions.
            if (bar == null || bar.CommandLinks.Count == 0)
            {
                return null;
            }

            var popup = currentLink.Command as CalviNixMenu;

            CalviNixLink result = null;

            switch (navdir)
            {
                case AccessibleNavigation.Down:
                    if (popup != null && popup.CommandLinks.Count > 0)
                    {
                        result = popup.CommandLinks[0];
                    }
                    break;
                case AccessibleNavigation.FirstChild:
                    if (popup != null && popup.CommandLinks.Count > 0)
                    {
                        result = popup.CommandLinks[0];
                    }
                    break;
                case AccessibleNavigation.LastChild:
                    if (popup != null && popup.CommandLinks.Count > 0)
                    {
                        result = popup.CommandLinks[popup.CommandLinks.Count - 1];
                    }
                    break;
                case AccessibleNavigation.Left:
                    result = bar.VisibleLinks.Prev(currentLink);
                    break;
                case AccessibleNavigation.Next:
                    {
                        int idx = bar.CommandLinks.IndexOf(currentLink);
                        // There is no wrap-around: with 4 links and the current one at index 3 the
                        // result is null. An index of -1, meaning the link wasn't found, also
                        // gives null in both directions.
                        if (idx >= 0 && idx + 1 < bar.CommandLinks.Count)
                        {
                            result = bar.CommandLinks[idx + 1];
                        }
                    }
                    break;
                case AccessibleNavigation.Previous:
                    {
                        int idx = bar.CommandLinks.IndexOf(currentLink);
                        if (idx > 0)
                        {
                            result = bar.CommandLinks[idx - 1];
                        }
                    }
                    break;
                case AccessibleNavigation.Right:
                    result = bar.VisibleLinks.Next(currentLink);
                    break;
                case AccessibleNavigation.Up:
                    break;
            }

            if (result != null)
            {
                return result.AccessibilityObject;
            }

            return null;
        }
    }

    #endregion

    #region CommandMenuAccessibleObject

    /// <summary>
    /// Wraps a popup menu's form. The control given to the base owns the window, while the children
    /// come from the separate bar; role and texts are fixed for popups.
    /// </summary>
    internal class CommandMenuAccessibleObject : MainBarAccessibleObject
    {
        public CommandMenuAccessibleObject(Control menuForm, IBarInternal bar)
            : base(menuForm, bar, "Menu")
        {
        }

        public override string Description
        {
            get { return "Menu"; }
        }

        public override string Help
        {
            get { return "Menu"; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.MenuPopup; }
        }
    }

    #endregion

    #region DockingTabAccessibleObject

    /// <summary>
    /// Children are twice the page count: indices 0..n-1 are tab headers and n..2n-1 are the pages'
    /// own accessible objects. With 3 pages, index 1 is the second header and index 4 is the second
    /// page.
    /// </summary>
    internal class DockingTabAccessibleObject : AccessibleControl
    {
        private C1DockingTab _dockingTab;

        public DockingTabAccessibleObject(C1DockingTab dockingTab)
            : base(dockingTab)
        {
            _dockingTab = dockingTab;
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.PageTabList; }
        }

        public override AccessibleStates State
        {
            get
            {
                return base.State;
            }
        }

        public override string Value
        {
            get { return null; }
            set { }
        }

        public override int GetChildCount()
        {
            return _dockingTab.TabPages.Count * 2; // header and composite UI for each page
        }

        public override AccessibleObject GetChild(int index)
        {
            int numPages = _dockingTab.TabPages.Count;
            if (index < numPages)
            {
                // tab header
                return new DockingTabTabAccessibleObject(_dockingTab, index);
            }

            // composite UI page
            return _dockingTab.TabPages[index - numPages].AccessibilityObject;
        }

        /// <summary>
        /// With no selected tab, focus is reported on the tab control itself.
        /// </summary>
        public override AccessibleObject GetFocused()
        {
            if (_dockingTab.SelectedTab != null)
            {
                return _dockingTab.SelectedTab.AccessibilityObject;
            }
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // Converts the screen point to client coordinates. A visible, non-transparent child
            // control wins over the header strip, then the header rectangles are tested in page
            // order, and the base handles the rest.
            Point pt = _dockingTab.PointToClient(new Point(x, y));
            Control child = _dockingTab.GetChildAtPoint(pt, GetChildAtPointSkip.Invisible | GetChildAtPointSkip.Transparent);
            if (child != null)
            {
                return child.AccessibilityObject;
            }

            int numPages = _dockingTab.TabPages.Count;
            for (int i = 0; i < numPages; i++)
            {
                if (_dockingTab.TabPages[i].TabBounds.Contains(pt))
                {
                    return new DockingTabTabAccessibleObject(_dockingTab, i);
                }
            }

            return base.HitTest(x, y);
        }

        /// <summary>
        /// FirstChild and LastChild land on the first or last header rather than a page; with no
        /// pages, and for every other direction, the base decides.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            int index = -1;
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (_dockingTab.TabPages.Count > 0)
                    {
                        index = 0;
                    }
                    break;
                case AccessibleNavigation.LastChild:
                    if (_dockingTab.TabPages.Count > 0)
                    {
                        index = _dockingTab.TabPages.Count - 1;
                    }
                    break;
            }

            if (index != -1)
            {
                // tab header
                return new DockingTabTabAccessibleObject(_dockingTab, index);
            }

            return base.Navigate(navdir);
        }
    }

    #endregion

    #region DockingTabTabAccessibleObject

    /// <summary>
    /// Holds only the tab control and an index; TabPage looks the page up at that index on every
    /// access, so the node describes whichever page currently sits there.
    /// </summary>
    internal class DockingTabTabAccessibleObject : AccessibleObject
    {
        private C1DockingTab _dockingTab;
        private int _index = -1;

        public DockingTabTabAccessibleObject(C1DockingTab dockingTab, int index)
        {
            _dockingTab = dockingTab;
            _index = index;
        }

        private C1DockingTabPage TabPage
        {
            get { return _dockingTab.TabPages[_index]; }
        }

        private string PureText
        {
            get { return TabPage.Text.Replace("&", string.Empty); }
        }

        public override Rectangle Bounds
        {
            get
            {
                Rectangle tabBounds = TabPage.TabBounds;
                // Header bounds are client coordinates of the tab control, converted for
                // screen-based clients.
                return _dockingTab.RectangleToScreen(tabBounds);
            }
        }

        public override string DefaultAction
        {
            get { return "Press"; }
        }

        public override string Description
        {
            get { return "Page tab"; }
        }

        public override string Help
        {
            get { return "Page tab"; }
        }

        public override string Name
        {
            get { return PureText; }
            // Writes the raw value, so an ampersand becomes a mnemonic again.
            set { TabPage.Text = value; }
        }

        public override AccessibleObject Parent
        {
            get { return _dockingTab.AccessibilityObject; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.PageTab; }
        }

        public override AccessibleStates State
        {
            get
            {
                // Every header is Focusable and Selectable; only the selected page's header adds
                // Selected and Focused.
                AccessibleStates state = AccessibleStates.Focusable | AccessibleStates.Selectable;
                if (TabPage.IsSelected)
                {
                    state |= AccessibleStates.Selected | AccessibleStates.Focused;
                }
                return state;
            }
        }

        public override string Value
        {
            get { return null; }
            set { }
        }

        public override void DoDefaultAction()
        {
            // Pressing a header selects its page by index.
            _dockingTab.SelectedIndex = _index;
        }

        public override int GetChildCount()
        {
            return 0;
        }

        public override AccessibleObject GetChild(int index)
        {
            return null;
        }

        public override AccessibleObject GetFocused()
        {
            return this;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            if (Bounds.Contains(x, y))
            {
                return this;
            }

            return base.HitTest(x, y);
        }

        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            // FirstChild and LastChild both enter the page under this header. Previous and Next
            // move to the adjacent header, and past either end they fall through to the base.
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                case AccessibleNavigation.LastChild:
                    // composite UI page
                    return TabPage.AccessibilityObject;

                case AccessibleNavigation.Previous:
                    if (_index > 0)
                    {
                        return new DockingTabTabAccessibleObject(_dockingTab, _index - 1);
                    }
                    break;
                case AccessibleNavigation.Next:
                    if (_index < _dockingTab.TabPages.Count - 1)
                    {
                        return new DockingTabTabAccessibleObject(_dockingTab, _index + 1);
                    }
                    break;
            }

            return base.Navigate(navdir);
        }
    }

    #endregion

    #region MainBarAccessibleObject

    /// <summary>
    /// Base for bar-level nodes. The two-argument constructor requires the control itself to
    /// implement IBarInternal, since the cast throws otherwise. The three-argument form is for a
    /// popup, whose window control and bar are separate objects.
    /// </summary>
    internal abstract class MainBarAccessibleObject : AccessibleControl
    {
        private IBarInternal _bar;

        public MainBarAccessibleObject(Control bar, string name)
            : base(bar)
        {
            Name = name;

            _bar = (IBarInternal)bar;
        }

        public MainBarAccessibleObject(Control ctrl, IBarInternal bar, string name)
            : base(ctrl)
        {
            Name = name;

            _bar = bar;
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.MenuBar; }
        }

        public override AccessibleStates State
        {
            get
            {
                AccessibleStates state = base.State;
                // The bar counts as focused and hot only while its control is the top entry of the
                // current CalviNixStack.
                if (CalviNixStack.CurrentStack.Top == Owner)
                {
                    // focused
                    state |= AccessibleStates.HotTracked | AccessibleStates.Focused;
                }
                return state;
            }
        }

        public override string Value
        {
            get { return null; }
            set { }
        }

        public override int GetChildCount()
        {
            // Only visible links are counted, and GetChild indexes the same collection, so the two
            // stay consistent.
            return _bar.VisibleLinks.Count;
        }

        public override AccessibleObject GetChild(int index)
        {
            return _bar.VisibleLinks[index].AccessibilityObject;
        }

        /// <summary>
        /// A bar absent from the stack has no focus, and the top bar reports itself. A bar lower in
        /// the stack, with a submenu open above it, reports the add-in's current link.
        /// </summary>
        public override AccessibleObject GetFocused()
        {
            if (!CalviNixStack.CurrentStack.Contains(Owner))
            {
                return null;
            }

            if (CalviNixStack.CurrentStack.Top == Owner)
            {
                return this;
            }

            CalviNixLink cl = ((IBarInternal)Owner).BarAddIn.CurrentCL;
            if (cl != null)
            {
                return cl.AccessibilityObject;
            }

            return null;
        }

        public override AccessibleObject HitTest(int x, int y)
        {
            // The add-in maps the screen point to a link; points between links fall through to the
            // base.
            CalviNixLink cl = _bar.BarAddIn.CommandLinkAtScreenPoint(x, y);
            if (cl != null)
            {
                return cl.AccessibilityObject;
            }

            return base.HitTest(x, y);
        }

        /// <summary>
        /// FirstChild and LastChild use the full CommandLinks list rather than VisibleLinks; with
        /// no links, and for other directions, the base decides.
        /// </summary>
        public override AccessibleObject Navigate(AccessibleNavigation navdir)
        {
            CalviNixLink cl = null;
            switch (navdir)
            {
                case AccessibleNavigation.FirstChild:
                    if (_bar.CommandLinks.Count > 0)
                    {
                        cl = _bar.CommandLinks[0];
                    }
                    break;
                case AccessibleNavigation.LastChild:
                    if (_bar.CommandLinks.Count > 0)
                    {
                        cl = _bar.CommandLinks[_bar.CommandLinks.Count - 1];
                    }
                    break;
            }

            if (cl != null)
            {
                return cl.AccessibilityObject;
            }
            return base.Navigate(navdir);
        }
    }

    #endregion

    #region MainMenuAccessibleObject

    /// <summary>
    /// Main menu node with fixed name, description and help text.
    /// </summary>
    internal class MainMenuAccessibleObject : MainBarAccessibleObject
    {
        public MainMenuAccessibleObject(C1MainMenu mainMenu)
            : base(mainMenu, "Menu Bar")
        {
        }

        public override string Description
        {
            get { return "Menu Bar"; }
        }

        public override string Help
        {
            get { return "Menu Bar"; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.MenuBar; }
        }
    }

    #endregion

    #region ToolBarAccessibleObject

    /// <summary>
    /// Toolbar node; it differs from the base only by its ToolBar role and fixed texts.
    /// </summary>
    internal class ToolBarAccessibleObject : MainBarAccessibleObject
    {
        public ToolBarAccessibleObject(C1ToolBar toolBar)
            : base(toolBar, "Tool Bar")
        {
        }

        public override string Description
        {
            get { return "Tool Bar"; }
        }

        public override string Help
        {
            get { return "Tool Bar"; }
        }

        public override AccessibleRole Role
        {
            get { return AccessibleRole.ToolBar; }
        }
    }

    #endregion


}
