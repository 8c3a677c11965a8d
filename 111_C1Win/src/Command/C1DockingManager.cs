using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Windows.Forms;
using C1.Win.Command.Docking;
using C1.Win.Command.Resizer;
using C1.Win.Command.Localization;
using System.Linq;

namespace C1.Win.Command
{
    /// <summary>
    /// Supports customized docking behavior of associated <see cref="C1DockingTab"/> or <see cref="C1DockingTabPage"/> control.
    /// </summary>
    [ToolboxItem(true)]
    [ToolboxBitmap(typeof(C1DockingManager), "C1DockingManager.png")]
    [Designer("C1.Win.Design.C1ComponentDesigner")]
    [C1Description("C1DockingManager", "Supports customized docking behavior of associated C1DockingTab or C1DockingTabPage control.")]
    public class C1DockingManager : Component, ISupportInitialize
    {
        private ContainerControl _parentContainer;
        private Resizer.Resizer _resizer;
        #region Constructors

        /// <summary>
        /// Instantiates a new instance of the <see cref="C1DockingManager" /> class.
        /// </summary>
        public C1DockingManager()
        {
            ProviderInfo.Validate(typeof(C1DockingManager), this);

            InitializeComponent();
        }

        /// <summary>
        /// Instantiates a new instance of the <see cref="C1DockingManager" /> class with the specified container.
        /// </summary>
        /// <param name="container">A component container.</param>
        public C1DockingManager(IContainer container)
        {
            // Unlike the parameterless constructor, this one skips ProviderInfo.Validate.
            InitializeComponent();

            container.Add(this);
        }

        /// <summary>
        /// Registering in the global list here means every constructed manager is visible to For.
        /// It must be balanced by the removal in Dispose.
        /// </summary>
        private void InitializeComponent()
        {
            DockingManagers.Add(this);

            AllowFloat = true;
            _resizer = new Resizer.Resizer();
            FloatingWindowOptions = new FloatingWindowOptions();

        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets or sets the parent container of the control.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ContainerControl ParentContainer
        {
            get
            {
                return _parentContainer;
            }
            set
            {
                // The resizer is only re-pointed when the container actually changes. A non-Form
                // container gives it null, so form resizing only works when the parent is a Form.
                if (value != _parentContainer)
                {
                    _resizer.Form = value as Form;
                }

                _parentContainer = value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Removing the manager first stops it from taking part in further notifications
                // while its container is being cleared.
                DockingManagers.Remove(this);
                ParentContainer = null;
                // Setting ParentContainer to null already clears the resizer's form when a
                // container was set. This line also clears it when the container was already null.
                _resizer.Form = null;
            }

            base.Dispose(disposing);
        }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            SetUpParentContainer();
        }

        /// <summary>
        /// Fills in the parent only when none is set, and only at design time from the designer's
        /// root Form. At run time the host must set ParentContainer itself, or
        /// For(ContainerControl) will never match this manager.
        /// </summary>
        void SetUpParentContainer()
        {
            if (ParentContainer != null)
            {
                return;
            }
            if (Site != null)
            {
                var host = Site.GetService(typeof(IDesignerHost)) as IDesignerHost;
                if (host != null && (host.RootComponent is Form))
                {
                    ParentContainer = (Form)host.RootComponent;
                }
            }
        }

        public override ISite Site
        {
            get
            {
                return base.Site;
            }
            set
            {
                base.Site = value;
                // The site is assigned during designer setup, so the root form is picked up as
                // early as possible. EndInit retries the same lookup.
                SetUpParentContainer();
            }
        }

        internal DockingManagers DockingManagers
        {
            get
            {
                // Every manager shares a single process-wide registry.
                return DockingManagers.Instance;
            }
        }
        #endregion

        /// <summary>
        /// Indicates whether to allow floating.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.AllowFloat", "Indicates whether to allow floating.")]
        [DefaultValue(true)]
        public bool AllowFloat
        {
            get;
            set;
        }

        /// <summary>
        /// Defines the form resizing mode.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.ResizingMode", "Defines the form resizing mode.")]
        [DefaultValue(ResizingMode.Default)]
        public ResizingMode ResizingMode
        {
            get
            {
                return _resizer.ResizingMode;
            }
            set
            {
                _resizer.ResizingMode = value;
            }
        }

        /// <summary>
        /// Determines whether and how to adjust the control sizes after dragging.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.DragSizingMode", "Determines whether and how to adjust the control sizes after dragging.")]
        [DefaultValue(ResizingMode.Default)]
        public ResizingMode DragSizingMode
        {
            get;
            set;
        }
        /// <summary>
        /// Floating windows options.
        /// </summary>
        [C1Description("C1DockingManager.FloatingWindowOptions", "Floating windows options.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public FloatingWindowOptions FloatingWindowOptions
        {
            get;
            private set;
        }

        /// <summary>
        /// Indicates whether the <see cref="FloatingWindowOptions"/> should be serialized.
        /// </summary>
        /// <returns>If the value of <see cref="FloatingWindowOptions"/> is not default, the return value will be true, vice versa.</returns>
        protected bool ShouldSerializeFloatingWindowOptions()
        {
            // Serialized only when some option differs from its default, which keeps designer
            // output minimal.
            return !FloatingWindowOptions.IsDefault();
        }

        /// <summary>
        /// Reset the <see cref="FloatingWindowOptions"/>.
        /// </summary>
        protected void ResetFloatingWindowOptions()
        {
            FloatingWindowOptions.Reset();
        }

        #region Public Custom Events		

        /// <summary>
        /// Notifies that a <see cref="C1DockingTab"/> or a <see cref="C1DockingTabPage"/> changed state to floating.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.FloatingWindowCreated", "Notifies that a C1DockingTab or a C1DockingTabPage changed state to floating.")]
        public event FloatingWindowCreatedEventHandler FloatingWindowCreated;

        /// <summary>
        /// Occurs when a <see cref="C1DockingTab"/> or a <see cref="C1DockingTabPage"/> changed state to floating.  
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="FloatingWindowCreated"/> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="FloatingWindowCreatedEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual void OnFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
        {
            if (FloatingWindowCreated != null)
                FloatingWindowCreated(this, e);
        }

        /// <summary>
        /// Notifies that a <see cref="C1DockingTab"/> or a <see cref="C1DockingTabPage"/> is changing state to floating.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Floating", "Notifies that a C1DockingTab or a C1DockingTabPage is changing state to floating.")]
        public event FloatingEventHandler Floating;

        /// <summary>
        /// Occurs when a <see cref="C1DockingTab"/> or a <see cref="C1DockingTabPage"/> changing state to floating.  
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="Floating"/> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="FloatingEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual void OnFloating(FloatingEventArgs e)
        {
            if (Floating != null)
                Floating(this, e);
        }

        /// <summary>
        /// Occurs during a docking operation and enables the source to determine whether it can be dropped into the target place.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.QueryAllowDrop", "Occurs during a docking operation and enables the source to determine whether it can be dropped into the target place.")]
        public event AllowDropTargetEventHandler QueryAllowDrop;

        /// <summary>
        /// Occurs during a docking operation and enables the source to determine whether it can be dropped into the target place. 
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="QueryAllowDrop" /> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="AllowDropEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual void OnQueryAllowDrop(AllowDropEventArgs e)
        {
            if (QueryAllowDrop != null)
                QueryAllowDrop(this, e);
        }
        
        /// <summary>
        /// Occurs during a docking operation and enables the source to determine docking anchors that should be disabled.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.QueryEnabledAnchors", "Occurs during a docking operation and enables the source to determine docking anchors that should be disabled.")]
        public event DockingAnchorsEventHandler QueryEnabledAnchors;

        /// <summary>
        /// Occurs during a docking operation and enables the source to determine docking anchors that should be disabled.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="QueryEnabledAnchors" /> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="DockingAnchorsEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual void OnQueryEnabledAnchors(DockingAnchorsEventArgs e)
        {
            if (QueryEnabledAnchors != null)
                QueryEnabledAnchors(this, e);
        }
        
        /// <summary>
        /// Occurs after a page has been closed.
        /// </summary>
        [C1Description("C1DockingManager.TabPageClosed", "Occurs after a page has been closed.")]
        public event TabPageEventHandler TabPageClosed;

        /// <summary>
        /// Occurs after a page has been closed.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="TabPageClosed" /> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="TabPageEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual void OnTabPageClosed(TabPageEventArgs e)
        {
            if (TabPageClosed != null)
                TabPageClosed(this, e);
        }
        
        /// <summary>
        /// Occurs when the currently selected page is about to be closed by the user.  Allows to cancel closing the page.
        /// </summary>
        [C1Description("C1DockingManager.TabPageClosing", "Occurs when the currently selected page is about to be closed by the user. Allows to cancel closing the page.")]
        public event TabPageCancelEventHandler TabPageClosing;

        /// <summary>
        /// Occurs when the currently selected page is about to be closed by the user.  Allows to cancel closing the page.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="TabPageClosing" /> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="TabPageCancelEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual bool OnTabPageClosing(TabPageCancelEventArgs e)
        {
            if (TabPageClosing != null)
                TabPageClosing(this, e);
            // The cancel flag is returned so callers can stop without reading the args back.
            return e.Cancel;
        }

        /// <summary>
        /// Occurs when the tab is moved by the user
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.TabPageMoved", "Occurs when the tab is moved by the user")]
        public event TabPageMovedEventHandler TabPageMoved;

        /// <summary>
        /// Occurs when the tab is moved by the user
        /// </summary>
        protected internal virtual void OnTabPageMoved(TabPageMovedEventArgs e)
        {
            if (TabPageMoved != null)
                TabPageMoved(this, e);
        }

        /// <summary>
        /// Occurs when the user starts to drag a <see cref="C1DockingTab"/> or a <see cref="C1DockingTabPage"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Dragging", "Occurs when the user starts to drag a C1DockingTab or a C1DockingTabPage.")]
        public event FloatingEventHandler Dragging;

        /// <summary>
        /// Occurs when the user starts to drag a <see cref="C1DockingTab"/>.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="Dragging"/> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="FloatingEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual void OnDragging(FloatingEventArgs e)
        {
            if (Dragging != null)
                Dragging(this, e);
        }

        /// <summary>
        /// Occurs when the user starts to resize a <see cref="C1DockingTab"/> or a <see cref="CalviNixDock"/> using the splitter.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Resizing", "Occurs when the user starts to resize a C1DockingTab or a CalviNixDock using the splitter.")]
        public event ResizingEventHandler Resizing;

        /// <summary>
        /// Occurs when the user starts to resize a <see cref="C1DockingTab"/> or a <see cref="CalviNixDock"/> using the splitter.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="Resizing"/> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="ResizingEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual void OnResizing(ResizingEventArgs e)
        {
            if (Resizing != null)
                Resizing(this, e);            
        }

        /// <summary>
        /// Occurs when the user releases the splitter after resizing a <see cref="C1DockingTab"/> or a <see cref="CalviNixDock"/>.
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Resize", "Occurs when the user releases the splitter after resizing a C1DockingTab or a CalviNixDock.")]
        public event ResizeEventHandler Resize;

        /// <summary>
        /// Occurs when the user releases the splitter after resizing a <see cref="C1DockingTab"/> or a <see cref="CalviNixDock"/>.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="Resize"/> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="ResizeEventArgs"/> that contains the event data. 
        /// </param>                
        protected internal virtual void OnResize(ResizeEventArgs e)
        {            
            if (Resize != null)            
                Resize(this, e);
        }
        
        /// <summary>
        /// Occurs after <see cref="C1DockingTab"/> or <see cref="C1DockingTabPage"/> is dragged. 
        /// </summary>
        [C1Category("Behavior")]
        [C1Description("C1DockingManager.Dragged", "Occurs after C1DockingTab or C1DockingTabPage is dragged.")]        
        public event EventHandler<DraggedEventArgs> Dragged;

        /// <summary>
        /// Called when the user releases the mouse button after the dragging process.
        /// </summary>
        /// <remarks>
        /// Raises the <see cref="Dragged"/> event.
        /// </remarks>
        /// <param name="e">
        /// A <see cref="DraggedEventArgs"/> that contains the event data. 
        /// </param>
        protected internal virtual void OnDragged(DraggedEventArgs e)
        {
            // Subscribers run before the resize, so a handler sees the tab at the size it had when
            // dropped.
            if (Dragged != null)
                Dragged(this, e);

            // Only a drop into a CalviNixDock qualifies for resizing; any other parent makes
            // targetDock null, which IsSizeAdjustmentRequired treats as "no adjustment".
            CalviNixDock targetDock = e.DockingTab.Parent as CalviNixDock;
            if (IsSizeAdjustmentRequired(targetDock, e))
            {
                // The dragged tab's current size is the basis for the adjustment, applied along
                // the side the target dock is docked to.
                _resizer.AdjustSizes(e.DockingTab.Size, DragSizingMode, targetDock.Dock);
            }
        }

        /// <summary>
        /// Decides whether panel sizes should be adjusted after a drag. Adjustment happens only
        /// when the target dock was auto-created, and either the source dock was not auto-created
        /// or the two docks lie on perpendicular-compatible sides as checked below.
        /// </summary>
        private bool IsSizeAdjustmentRequired(CalviNixDock targetDock, DraggedEventArgs e)
        {
            if (targetDock == null || e.SourceDock == null)
            {
                return false;
            }
            // A dock placed by the host (not auto-created) keeps its own size, so nothing is
            // adjusted regardless of the source.
            if (!targetDock.AutoCreated)
            {
                return false;
            }
            // Moving from a host-placed dock into an auto-created one always adjusts, whatever the
            // dock sides.
            if (!e.SourceDock.AutoCreated)
            {
                return true;
            }
            // Same side on both ends, for example Left to Left, means the tab kept its
            // orientation, so its size already fits.
            if (targetDock.Dock == e.SourceDock.Dock)
            {
                return false;
            }
            // Left/Right targets adjust unless the source was Top or Bottom, and Top/Bottom
            // targets adjust unless the source was Left or Right. For example Left to Right
            // adjusts, Top to Left does not. Fill, None or any other target side falls through to
            // false.
            switch (targetDock.Dock)
            {
                case DockStyle.Left:
                case DockStyle.Right:
                    {
                        return
                            e.SourceDock.Dock != DockStyle.Top &&
                            e.SourceDock.Dock != DockStyle.Bottom;
                    }
                case DockStyle.Top:
                case DockStyle.Bottom:
                    {
                        return
                            e.SourceDock.Dock != DockStyle.Left &&
                            e.SourceDock.Dock != DockStyle.Right;
                    }
            }
            return false;
        }
        #endregion
    }

    /// <summary>
    /// Process-wide registry of every live C1DockingManager, plus per-window subsets built by For.
    /// Managers add themselves in InitializeComponent and remove themselves in Dispose, so an
    /// undisposed manager stays listed and keeps receiving notifications.
    /// </summary>
    internal sealed class DockingManagers : List<C1DockingManager>
    {
        private static readonly object SyncRoot = new object();
        private static volatile DockingManagers _instance;

        private DockingManagers() { }

        public static DockingManagers Instance
        {            
            get
            {
                // The lock guards lazy creation only. The list itself is not locked when managers
                // are added, removed or enumerated, so those calls are expected on one thread.
                lock (SyncRoot)
                {
                    if (_instance == null)
                        _instance = new DockingManagers();
                }
                return _instance;
            }
        }
        
        /// <summary>
        /// Returns a new list, so callers can iterate it while managers are added to or removed
        /// from Instance.
        /// </summary>
        internal static DockingManagers For(ContainerControl parentContainer)
        {
            DockingManagers dockingManagers = new DockingManagers();
            foreach (C1DockingManager dockingManager in Instance)
                if (dockingManager.ParentContainer == parentContainer)
                    dockingManagers.Add(dockingManager);
            return dockingManagers;                        
        }

        /// <summary>
        /// A floating DockingTabDragger window is its own form. The managers of the window it came
        /// from (MasterContainer) are added as well, so floating panels still obey the host
        /// window's managers. A null control, or one not on any form, yields an empty list.
        /// </summary>
        internal static DockingManagers For(Control control)
        {
            DockingManagers dockingManagers = new DockingManagers();
            if (control != null)
            {
                Form parentForm = control.FindForm();
				if (parentForm != null)
					dockingManagers.AddRange(For(parentForm));
                
                DockingTabDragger dragger = parentForm as DockingTabDragger;
                if (dragger != null)
                {
                    ContainerControl masterContainer = dragger.MasterContainer;
                    if (masterContainer != null)
                    {
                        dockingManagers.AddRange(For(masterContainer));
                    }
                }
            }
            return dockingManagers;
        }
        
        internal void OnFloatingWindowCreated(FloatingWindowCreatedEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
                dockingManager.OnFloatingWindowCreated(e);
        }
        /// <summary>
        /// Runs in two passes. Any manager on the window with AllowFloat false cancels floating
        /// before any Floating handler runs, so handlers never see a request that is blocked
        /// anyway.
        /// </summary>
        internal bool OnFloating(FloatingEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                if (!dockingManager.AllowFloat)
                {
                    e.Cancel = true;
                    return false;
                }
            }
            foreach (C1DockingManager dockingManager in this)
            {                
                // Each manager overwrites the border style and maximize box before raising its own
                // event, so when several managers share a window the last one that does not cancel
                // sets what the floating window gets.
                e.FormBorderStyle = dockingManager.FloatingWindowOptions.FormBorderStyle;
                e.MaximizeBox = dockingManager.FloatingWindowOptions.MaximizeBox;
                dockingManager.OnFloating(e);
                // The first manager whose handler cancels stops the chain, and later managers are
                // not notified.
                if (e.Cancel)
                    return false;
            }
            return true;
        }

        internal void OnTabPageClosed(TabPageEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
                dockingManager.OnTabPageClosed(e);
        }
        
        /// <summary>
        /// Shared cancellation pattern: every handler gets the same args, and the first cancel
        /// returns false without notifying the rest. With no managers the result is true, so the
        /// action is allowed.
        /// </summary>
        internal bool OnTabPageClosing(TabPageCancelEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnTabPageClosing(e);
                if (e.Cancel)
                    return false;
            }
            return true;
        }
        
        internal void OnTabPageMoved(TabPageMovedEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
                dockingManager.OnTabPageMoved(e);
        }
        
        internal bool OnResizing(ResizingEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnResizing(e);
                if (e.Cancel)
                    return false;
            }
            return true;
        }
        
        internal bool OnResize(ResizeEventArgs e)
        {
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnResize(e);
                if (e.Cancel)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Asks every manager on the window whether the drop is allowed. A single cancel refuses
        /// it, and an empty list allows it.
        /// </summary>
        internal bool CanDrop(CalviNixDock targetDock, C1DockingTab targetDockingTab, Rectangle targetBounds, DockStyle targetDockStyle, C1DockingTab sourceTab, C1DockingTabPage sourceTabPage)
        {
            AllowDropEventArgs e = new AllowDropEventArgs(targetDock, targetDockingTab, targetBounds, targetDockStyle, sourceTab, sourceTabPage);
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnQueryAllowDrop(e);
                if (e.Cancel)
                    return false;
            }
            return true;
        }
        
        /// <summary>
        /// Each manager can only narrow the set of anchors. Results are combined with bitwise AND,
        /// so an anchor disabled by any handler stays disabled. The same event args are reused, so
        /// a later handler starts from the Anchors value the earlier one left, not from the
        /// original set.
        /// </summary>
        internal Anchors QueryEnabledAnchors(C1DockingTab sourceTab, C1DockingTabPage sourceTabPage, Point screenPoint, CalviNixDock commandDockUnderCursor, C1DockingTab dockingTabUnderCursor, Anchors enabledAnchors)
        {
            DockingAnchorsEventArgs e = new DockingAnchorsEventArgs(sourceTab, sourceTabPage, screenPoint, commandDockUnderCursor, dockingTabUnderCursor, enabledAnchors);
            Anchors result = enabledAnchors;
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnQueryEnabledAnchors(e);
                result &= e.Anchors;
            }
            // The final AND with the input keeps a handler from enabling an anchor that was not
            // offered in the first place. With no managers the input is returned unchanged.
            return enabledAnchors & result;
        }
        
        /// <summary>
        /// Raises Dragging on each manager in order. A single cancel refuses the drag, and an empty
        /// list allows it.
        /// </summary>
        internal bool CanDrag(C1DockingTab sourceTab, C1DockingTabPage sourceTabPage)
        {
            FloatingEventArgs e = new FloatingEventArgs(sourceTab, sourceTabPage);
            foreach (C1DockingManager dockingManager in this)
            {
                dockingManager.OnDragging(e);
                if (e.Cancel)
                    return false;
            }
            return true;
        }
        internal void Dragged(C1DockingTab tab, CalviNixDock sourceDock)
        {
            DraggedEventArgs e = new DraggedEventArgs(tab, sourceDock);
            foreach (C1DockingManager dockingManager in this)
                dockingManager.OnDragged(e);            
        }

        /// <summary>
        /// True if any manager on the window asks for it.
        /// </summary>
        internal bool CloseSingleTab
        {
            get { return this.Any(x => x.FloatingWindowOptions.CloseSingleTab); }
        }
    }
}
