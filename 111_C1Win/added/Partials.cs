// Members of the command library's own classes that their callers use and no file holds: constructors
// (whose initialisation the classes' InitInternal/DefineMaster/StartTimer methods already carry), the MDI
// window-list command, the recent-link comparers, and a few helpers. Written from the callers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.Command.Docking.Drawing;

namespace C1.Win.Command
{
    public partial class C1DockingTab
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="C1DockingTab"/> class.
        /// </summary>
        public C1DockingTab()
        {
            ProviderInfo.Validate(typeof(C1DockingTab), this);
            _rows = new List<TabRow>();
            _scrollW = ScrollButtonWidth;
            InitDefaults();
            InitInternal();
        }

        /// <summary>A tab the library creates itself (floating and dragged pages).</summary>
        internal C1DockingTab(bool autoCreated)
        {
            _rows = new List<TabRow>();
            _scrollW = ScrollButtonWidth;
            InitDefaults();
            InitInternal();
        }

        // Width of each tab-scroll button (the layout's comments count with 16).
        private const int ScrollButtonWidth = 16;

        // The fields behind the properties' declared defaults (DefaultValue, Reset methods).
        private void InitDefaults()
        {
            _locked = true; // AutoHiding, its inverse, is off
            _showTabs = true;
            _showSingleTab = true;
            _tabsCanFocus = true;
            _acceptsCtrlTab = true;
            _splitterWidth = 3;
            _tabAreaSpacing = 2;
            _indent = 5;
            _borderStyle = BorderStyle.FixedSingle;
            _tabLayout = ButtonLayoutEnum.TextOnRight;
            _tabsSpacing = c_emptyTabSpacing;
            _padding = new Point(6, 3);
        }
    }

    public partial class CalviNixDock
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="CalviNixDock"/> class.
        /// </summary>
        public CalviNixDock()
        {
            _autoSize = true;
            InitInternal();
        }

        /// <summary>A dock created on a form side for the root dock.</summary>
        internal CalviNixDock(CalviNixDock rootDock, PredefinedDock predefinedDock) : this()
        {
            _rootDock = rootDock;
            _predefinedDock = predefinedDock;
            Dock = predefinedDock.Dock;
            rootDock._autoDocks.Add(this);
        }
    }

    internal sealed partial class DockingTabDragger
    {
        /// <summary>The window that follows the mouse while a tab or page is dragged.</summary>
        internal DockingTabDragger(C1DockingTab sourceTab, CalviNixDock sourceDock, C1DockingTab startTab, Point startPoint)
        {
            _sourceTab = sourceTab;
            _startTab = startTab;
            _startPoint = startPoint;
            _8pp = new Point[8];
            _4pp = new Point[4];
            FormBorderStyle = FormBorderStyle.None;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.Manual;
            DefineMaster(sourceDock);
            StartTimer(false);
        }

        /// <summary>The floating window of a tab, at a screen location, of the given size when useSize.</summary>
        internal DockingTabDragger(C1DockingTab tab, Point location, CalviNixDock dock, bool useSize, Size size, C1DockingTab creator = null)
            : this(tab, dock, tab, location)
        {
            _creator = creator;
            Location = location;
            Size = useSize ? size : tab.Size;
        }
    }

    public partial class CalviNixHolder
    {
        /// <summary>Whether the owner is a top-level control (a form, or a control with no parent).</summary>
        private static bool OwnerIsTop(Control owner)
        {
            return owner is Form || owner.Parent == null;
        }

        /// <summary>
        /// Takes the system commands of the previously active MDI child off the main menu; the
        /// merge that follows puts back those of the child now active.
        /// </summary>
        private void KillSystemMenu()
        {
            if (_mainMenu != null && _mainMenu.SysMDIMenu != null)
                _mainMenu.SysMDIMenu.HideSysCommands();
        }
    }

    internal abstract partial class VisualStyleDescriptor
    {
        private static int _calcBitsPerPixel()
        {
            Screen s = Screen.PrimaryScreen;
            return s != null ? s.BitsPerPixel : 32;
        }
    }

    /// <summary>
    /// A command that stands for the list of the owner form's MDI child windows in a menu.
    /// </summary>
    public class CalviNixMdiList : CalviNix
    {
        internal bool IsEmpty()
        {
            Form f = Owner == null ? null : Owner.Owner as Form;
            return f == null || f.MdiChildren.Length == 0;
        }
    }

    /// <summary>Orders links by recent use, most used first.</summary>
    internal class RecentComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((CalviNixLink)y).Percent.CompareTo(((CalviNixLink)x).Percent);
        }
    }

    /// <summary>Orders links by their place in the bar's collection.</summary>
    internal class IndexComparer : IComparer
    {
        public int Compare(object x, object y)
        {
            return ((CalviNixLink)x).Index.CompareTo(((CalviNixLink)y).Index);
        }
    }

    /// <summary>Non-client hit-test results the docking window tells apart.</summary>
    internal enum WmNcHitTestValues
    {
        HTSYSMENU = 3,
        HTMINBUTTON = 8,
        HTMAXBUTTON = 9,
    }

    /// <summary>What the docking tab's designer does on a click of a tab.</summary>
    internal interface IDockingTabDesigner
    {
        void OnMouseDownLeft(int pageIndex);
    }
}
