/*
 * Provides the design-time behavior of a C1SplitContainer. It seeds a new container with one
 * panel, offers smart-tag actions for adding and editing panels and setting splitter and header
 * properties, and lets the splitter be dragged on the design surface. Initialize hooks up an
 * Adorner that carries a SizingGlyph. The glyph and its behavior share drag state with this
 * designer through Splitter and SplitterMoving, and use BelongsToPS and ControlToAdornerOffset to
 * map adorner points into the container. Selection changes decide whether the standard commands
 * are revoked or restored by notification, and Dispose unhooks the handler, restores the commands
 * and removes the adorner.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using C1.Framework;
using C1.Win.Design.Protocol.Notifications.SplitContainer;
using C1.Win.Design.Server.Designers.Generic;
using C1.Win.SplitContainer.Design.Server.Glyphs;
using C1.Win.SplitContainer.Localization;
using Microsoft.DotNet.DesignTools.Designers;
using Microsoft.DotNet.DesignTools.Designers.Actions;
using Microsoft.DotNet.DesignTools.Designers.Behaviors;
using Microsoft.DotNet.DesignTools.Services;
using SmartAssembly.Attributes;

namespace C1.Win.SplitContainer.Design.Server.Designers
{
    internal class C1SplitContainerDesigner : C1ParentControlDesigner
    {
        /// <summary>
        /// Descriptor of the Panels property, looked up by AddPanel and passed to the change
        /// notifications it raises.
        /// </summary>
        PropertyDescriptor _propertyDescriptor;
        /// <summary>
        /// Designer host taken from the container's site in Initialize; it is null when the
        /// container is unsited and is cleared on dispose.
        /// </summary>
        IDesignerHost _host;

        public override void Initialize(IComponent component)
        {
            SplitContainer = (C1SplitContainer)component;
            base.Initialize(component);

            // Inherited read-only instances get no adorner, glyph or selection handler, so their
            // splitter cannot be dragged and their command state is never switched.
            if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly)
            {
                _adorner = new Adorner();
                BehaviorService.Adorners.Add(_adorner);
                _adorner.Glyphs.Add(new SizingGlyph(this));
                _host = SplitContainer.Site?.GetService<IDesignerHost>();
                SelectionService.SelectionChanged += SelectionService_SelectionChanged;
            }
        }

        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            // A freshly dropped container gets one panel, created through the designer host so
            // that it is sited, formatted with index 1, and added before the base initialization
            // runs.
            var host = SplitContainer.Site;
            if (host != null)
            {
                var service = (IDesignerHost)host.GetService(typeof(IDesignerHost));
                var panel = (C1SplitterPanel)service.CreateComponent(typeof(C1SplitterPanel));
                panel.Text = string.Format(DesignStrings.PanelName, 1);
                SplitContainer.Panels.Add(panel);
            }

            base.InitializeNewComponent(defaultValues);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (SelectionService != null)
                    SelectionService.SelectionChanged -= SelectionService_SelectionChanged;
                // Restores the standard commands in case a selected panel had revoked them.
                RestoreStdCommands();
                if (_adorner != null)
                {
                    BehaviorService.Adorners.Remove(_adorner);
                    _adorner = null;
                }
                _host = null;
                _propertyDescriptor = null;
            }
            base.Dispose(disposing);
        }

        Adorner _adorner;

        /// <summary>
        /// Only sited panels are reported, so they go along with the container in designer
        /// operations such as copy.
        /// </summary>
        public override IReadOnlyCollection<IComponent> AssociatedComponents =>
            SplitContainer.Panels.Where(p => p.Site != null).ToList();

        /// <summary>
        /// The point is in screen coordinates. Over a panel that is not selected, this returns true
        /// so the control itself takes the click. Once that panel is selected, it returns false and
        /// the designer handles the mouse. Points off every panel, or a missing selection service,
        /// fall back to the base rule.
        /// </summary>
        protected override bool GetHitTest(Point point)
        {
            if (SplitContainer != null)
            {
                var clientPoint = SplitContainer.PointToClient(point);
                var panel = SplitContainer.HitTestPanel(clientPoint);
                if (panel != null && SelectionService != null)
                {
                    var components = SelectionService.GetSelectedComponents();
                    if (components.Cast<object>().Any(o => ReferenceEquals(o, panel)))
                        return false;
                    return true;
                }
            }
            return base.GetHitTest(point);
        }

        /// <summary>
        /// Both overloads accept only splitter panels as children, so other controls cannot be
        /// dropped straight into the container.
        /// </summary>
        public override bool CanParent(ControlDesigner controlDesigner) => controlDesigner is C1SplitterPanelDesigner;

        public override bool CanParent(Control control) => control is C1SplitterPanel;

        internal C1SplitContainer SplitContainer { get; private set; }

        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // Base actions come first, followed by this container's own list.
                var actionList = new DesignerActionListCollection();
                actionList.AddRange(base.ActionLists);
                actionList.Add(new SplitContainerActionList(this));
                return actionList;
            }
        }

        /// <summary>
        /// Closes the smart-tag panel, then opens the property editor for Panels.
        /// </summary>
        private void EditPanels()
        {
            HideUI();
            base.InvokePropertyEditor("Panels");
        }

        /// <summary>
        /// Adds one panel as a single undoable transaction. Does nothing when the Panels property
        /// or the designer host cannot be found.
        /// </summary>
        private void AddPanel()
        {
            HideUI();
            _propertyDescriptor = GetProperty(SplitContainer, "Panels");
            var host = GetService<IDesignerHost>();
            if (_propertyDescriptor != null && host != null)
            {
                DesignerTransaction tran = null;
                try
                {
                    tran = host.CreateTransaction(DesignStrings.AddNewPanel);
                }
                catch (CheckoutException exception)
                {
                    // A checkout the user cancels ends the operation quietly; any other checkout
                    // failure propagates.
                    if (exception != CheckoutException.Canceled)
                        throw exception;
                    return;
                }

                try
                {
                    // The Changing and Changed calls around the edit report that Panels is being
                    // modified, so the change is recorded within the transaction.
                    RaiseComponentChanging(SplitContainer, _propertyDescriptor);
                    var page = (C1SplitterPanel)host.CreateComponent(typeof(C1SplitterPanel));
                    // The new panel's own designer runs its new-component setup with no default
                    // values.
                    if (host.GetDesigner(page) is IComponentInitializer initializer)
                        initializer.InitializeNewComponent(null);
                    // The number comes from the current count: with two panels, the new one is
                    // formatted with 3.
                    page.Text = string.Format(DesignStrings.PanelName, SplitContainer.Panels.Count + 1);
                    SplitContainer.Controls.Add(page);
                    SplitContainer.Panels.Add(page);
                    RaiseComponentChanged(SplitContainer, _propertyDescriptor);
                    // Setting the transaction to null after the commit means the finally block
                    // cancels it only when a step above threw.
                    tran.Commit();
                    tran = null;
                }
                finally
                {
                    tran?.Cancel();
                }
            }
        }

        /// <summary>
        /// Closes this container's smart-tag panel when the action UI service is available; an
        /// unsited container is left alone.
        /// </summary>
        private void HideUI()
        {
            var site = SplitContainer.Site;
            if (site == null)
                return;
            site.GetService<DesignerActionUIService>()?.HideUI(SplitContainer);
        }

        /// <summary>
        /// The first selected splitter panel decides the outcome. A panel of this container revokes
        /// the standard commands, and a panel of another container leaves the current state
        /// untouched. A selection with no panel restores the commands. For example, selecting a
        /// button together with this container's panel revokes them.
        /// </summary>
        private void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            bool revoke = false;
            foreach (var o in SelectionService.GetSelectedComponents())
            {
                var panel = o as C1SplitterPanel;
                if (panel != null)
                {
                    if (!ReferenceEquals(panel.SplitContainer, SplitContainer))
                        return;
                    revoke = true;
                    break;
                }
            }
            if (revoke)
                RevokeStdCommands();
            else
                RestoreStdCommands();
        }

        /// <summary>
        /// Sends the revoke notification for this component through the notification service.
        /// Returns quietly when the component or its site is missing.
        /// </summary>
        private void RevokeStdCommands()
        {
            if (Component == null)
                return;
            var site = Component.Site;
            if (site == null)
                return;
            var svc = site.GetRequiredService<INotificationService>();
            if (svc == null)
                return;
            svc.SendObjectNotification("SplitContainer/RevokeCommands", Component, RevokeCommandsNotification.Data.Empty);
        }

        /// <summary>
        /// Counterpart of RevokeStdCommands: sends the restore notification for the same component
        /// under the same conditions.
        /// </summary>
        private void RestoreStdCommands()
        {
            if (Component == null)
                return;
            var site = Component.Site;
            if (site == null)
                return;
            var svc = site.GetRequiredService<INotificationService>();
            if (svc == null)
                return;
            svc.SendObjectNotification("SplitContainer/RestoreCommands", Component, RestoreCommandsNotification.Data.Empty);
        }

        /// <summary>
        /// Container origin in adorner-window coordinates; the glyph subtracts it to turn adorner
        /// points into container client points.
        /// </summary>
        internal Point ControlToAdornerOffset => BehaviorService.ControlToAdornerWindow(SplitContainer);
        /// <summary>
        /// Splitter element found under the pointer by SizingGlyph and then driven by
        /// ScSizingBehavior; null when none is captured.
        /// </summary>
        internal Element Splitter { get; set; }

        /// <summary>
        /// Holds the container's resize mode for the captured splitter. The glyph keeps the
        /// splitter cursor, and the behavior forwards moves and button-ups, only while this is
        /// true.
        /// </summary>
        internal bool SplitterMoving { get; set; }

        /// <summary>
        /// Exposes the protected selection service to the glyph.
        /// </summary>
        internal IComponentSelectionService GetSelectionService() => SelectionService;

        /// <summary>
        /// Takes p in adorner coordinates. Returns true only when every control from the container
        /// up to, but not including, the top-level control is visible and has no sibling drawn over
        /// p.
        /// </summary>
        internal bool BelongsToPS(Point p)
        {
            for (Control c = SplitContainer; c.Parent != null; c = c.Parent)
                if (!c.Visible || HasControlsOver(c, p))
                    return false;
            return true;
        }
        /// <summary>
        /// Controls that come before ctrl in its parent's collection sit in front of it in z-order,
        /// so only those are checked, stopping at ctrl itself. Each visible control's bounds are
        /// moved to its adorner position and grown by 2 pixels on each side. A 100x50 control at
        /// (10,20) is tested as the rectangle at (8,18) with size 104x54.
        /// </summary>
        bool HasControlsOver(Control ctrl, Point p)
        {
            bool flag = false;
            foreach (Control c in ctrl.Parent.Controls)
            {
                if (ReferenceEquals(c, ctrl))
                    break;
                if (c.Visible)
                {
                    var o = BehaviorService.ControlToAdornerWindow(c);
                    var r = c.Bounds;
                    r.X = o.X;
                    r.Y = o.Y;
                    r.Inflate(2, 2);
                    if (r.Contains(p))
                    {
                        flag = true;
                        break;
                    }
                }
            }
            return flag;
        }

        /// <summary>
        /// Smart-tag list whose properties read straight from the container and write through the
        /// designer's SetPropertyValue as a named change.
        /// </summary>
        internal class SplitContainerActionList : DesignerActionList
        {
            readonly C1SplitContainerDesigner _designer;

            public SplitContainerActionList(C1SplitContainerDesigner designer) : base(designer.Component)
            {
                this._designer = designer;
            }

            C1SplitContainer SplitContainer => _designer.SplitContainer;

            /// <summary>
            /// The panel commands and the splitter and misc properties are always listed. The
            /// docking item depends on Dock: None offers docking, Fill offers undocking, and any
            /// other dock style offers neither.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                var actionItems = new DesignerActionItemCollection
                {
                   new DesignerActionMethodItem(this, nameof(AddPanel), DesignStrings.Actions.AddPanel,"Panels", true),
                   new DesignerActionMethodItem(this, nameof(EditPanels), DesignStrings.Actions.EditPanels,"Panels", true),
                   new DesignerActionPropertyItem(nameof(SplitterWidth), DesignStrings.Actions.SplitterWidth,"Splitter"),
                   new DesignerActionPropertyItem(nameof(SplitterColor), DesignStrings.Actions.SplitterColor,"Splitter"),
                   new DesignerActionPropertyItem(nameof(FixedLineColor), DesignStrings.Actions.FixedLineColor,"Misc"),
                   new DesignerActionPropertyItem(nameof(HeaderHeight), DesignStrings.Actions.HeaderHeight,"Misc"),
                   new DesignerActionPropertyItem(nameof(LineBelowHeader), DesignStrings.Actions.LineBelowHeader,"Misc"),
                };
                var result = actionItems;

                if (SplitContainer.Dock == DockStyle.None)
                    result.Add(new DesignerActionMethodItem(this, nameof(DockInParent), DesignStrings.Actions.DockInParentContainer, "Docking", false));
                else if (SplitContainer.Dock == DockStyle.Fill)
                    result.Add(new DesignerActionMethodItem(this, nameof(UndockInParent), DesignStrings.Actions.UndockInParentContainer, "Docking", false));

                return result;
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void AddPanel()
            {
                _designer.AddPanel();
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void EditPanels()
            {
                _designer.EditPanels();
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public int HeaderHeight
            {
                get { return SplitContainer.HeaderHeight; }
                set { _designer.SetPropertyValue(value, nameof(HeaderHeight), "Set HeaderHeight"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public bool LineBelowHeader
            {
                get { return SplitContainer.LineBelowHeader; }
                set { _designer.SetPropertyValue(value, nameof(LineBelowHeader), "Set LineBelowHeader"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public System.Drawing.Color FixedLineColor
            {
                get { return SplitContainer.FixedLineColor; }
                set { _designer.SetPropertyValue(value, nameof(FixedLineColor), "Set FixedLineColor"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public System.Drawing.Color SplitterColor
            {
                get { return SplitContainer.SplitterColor; }
                set { _designer.SetPropertyValue(value, nameof(SplitterColor), "Set SplitterColor"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public int SplitterWidth
            {
                get { return SplitContainer.SplitterWidth; }
                set { _designer.SetPropertyValue(value, nameof(SplitterWidth), "Set SplitterWidth"); }
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void DockInParent()
            {
                // Docking fills the parent and undocking sets Dock back to None, each as one named
                // property change.
                _designer.SetPropertyValue(DockStyle.Fill, nameof(C1SplitContainer.Dock), "Dock in parent");
            }

            [Obfuscation(Exclude = true)]
            [DoNotObfuscate]
            public void UndockInParent()
            {
                _designer.SetPropertyValue(DockStyle.None, nameof(C1SplitContainer.Dock), "Undock in parent");
            }
        }
    }
}
