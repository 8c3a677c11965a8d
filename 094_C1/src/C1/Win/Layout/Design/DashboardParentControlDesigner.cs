/*
 * Provides Windows Forms design-time support for C1DashboardLayout. Initialize registers the
 * layout's three inner layout controls and its caption panel as nested components so they can be
 * selected on the design surface. It then hooks component-change, selection and undo events so the
 * layout's Undoing flag is true while an undo runs. When the layout itself is removed, all child
 * controls are destroyed and the nested parts are unregistered. An adorner glyph and its behavior
 * toggle the caption panel, and the smart-tag list offers the same toggle plus an about box. The
 * glyph is built at the end of Initialize because it reads DesignerCaptionPanel, which only exists
 * after CreateDesignerCaptionPanel has run.
 */
namespace C1.Win.Layout.Design
{
    using C1.Win.Layout;
    using System;
	using C1.Win.Layout.Localization;

    /// <summary>
    /// Designer for C1DashboardLayout. CanParent and CreateToolCore reject drops, so controls reach
    /// the inner layouts through their own nested designers rather than through this surface.
    /// </summary>
    internal class DashboardParentControlDesigner : System.Windows.Forms.Design.ParentControlDesigner
    {
        /// <summary>
        /// Fetched lazily on the first ComponentChanging event and subscribed once. Dispose
        /// unsubscribes it and clears it.
        /// </summary>
        private System.ComponentModel.Design.UndoEngine _undo;
        /// <summary>
        /// Holds the caption-panel toggle glyph. It is added to BehaviorService in Initialize and
        /// removed in Dispose.
        /// </summary>
        private System.Windows.Forms.Design.Behavior.Adorner _designerCaptionPanelAdorner;
        /// <summary>
        /// Reentrancy guard: SetSelectedComponents inside the selection handler raises
        /// SelectionChanging again, and this flag makes that nested call return at once.
        /// </summary>
        private bool _selecting;

        public override void Initialize(System.ComponentModel.IComponent component)
        {
            // Base initialization comes first, because DashboardLayout casts this.Control and
            // GetService needs the designer to be sited.
            base.Initialize(component);

            // host
            System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)GetService(typeof(System.ComponentModel.Design.IDesignerHost));
            // Each part is added to the nested container under a fixed name. _enableDesignMode
            // skips a component that is already present, so no duplicates are added.
            this._enableDesignMode(this.DashboardLayout.FlowLayoutControl, "FlowContentPanel");
            this._enableDesignMode(this.DashboardLayout.GridLayoutControl, "GridContentPanel");
            this._enableDesignMode(this.DashboardLayout.SplitLayoutControl, "SplitContentPanel");
            // Must run before the panel is registered and before the glyph below is constructed,
            // since both read DesignerCaptionPanel.
            DashboardLayout.CreateDesignerCaptionPanel();
            this._enableDesignMode(this.DashboardLayout.DesignerCaptionPanel, "CaptionPanel");
            // The panel starts hidden. Only the glyph click or the ShowHeaderElementsPanel action
            // shows it.
            this.DashboardLayout.DesignerCaptionPanel.Visible = false;

            System.ComponentModel.Design.IComponentChangeService cs = (System.ComponentModel.Design.IComponentChangeService)GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
            // Without the change service nothing is hooked, so _undo is never fetched and the
            // Undoing flag is never driven.
            if (cs != null)
            {
                cs.ComponentChanging += new System.ComponentModel.Design.ComponentChangingEventHandler(this.cs_ComponentChanging);
                cs.ComponentAdded += new System.ComponentModel.Design.ComponentEventHandler(this.cs_ComponentAdded);
                cs.ComponentRemoving += new System.ComponentModel.Design.ComponentEventHandler(this.cs_ComponentRemoving);
                cs.ComponentRemoved += new System.ComponentModel.Design.ComponentEventHandler(this.cs_ComponentRemoved);
            }

            System.ComponentModel.Design.ISelectionService s = GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;
            if (s != null)
            {
                s.SelectionChanging += this.SelectionService_SelectionChanging;
            }

            _designerCaptionPanelAdorner = new System.Windows.Forms.Design.Behavior.Adorner();
            // Glyphs in an adorner are painted in the behavior service's adorner window above the
            // controls, so the toggle circle can overlap the layout's top edge.
            BehaviorService.Adorners.Add(_designerCaptionPanelAdorner);
            _designerCaptionPanelAdorner.Glyphs.Add(new DesignerCaptionPanelGlyph(this, BehaviorService));
        }

        /// <summary>
        /// Uses a direct cast, so it throws InvalidCastException if this designer is attached to
        /// anything other than a C1DashboardLayout.
        /// </summary>
        internal C1.Win.Layout.C1DashboardLayout DashboardLayout
        {
            get { return (C1.Win.Layout.C1DashboardLayout)this.Control; }
        }

        // help method for transfering focus from DesignerCaptionPanel after removing it from DashboardLayout.Controls
        private void SelectionService_SelectionChanging(object sender, EventArgs e)
        {
            if (_selecting)
                return;
            _selecting = true;
            // When the caption panel becomes the primary selection, the selection is replaced with
            // the layout control itself.
            if ((sender as System.ComponentModel.Design.ISelectionService).PrimarySelection ==
                    (this.Control as C1DashboardLayout).DesignerCaptionPanel)
            {
                (sender as System.ComponentModel.Design.ISelectionService).SetSelectedComponents(
                    new System.ComponentModel.IComponent[] { this.Control });
            }
            // Repainted on every selection change, because the glyph only paints while IsSelected
            // is true and that depends on the current selection.
            _designerCaptionPanelAdorner.Invalidate();
            _selecting = false;
        }

        public override void InitializeNewComponent(System.Collections.IDictionary defaultValues)
        {
            // InitializeNew runs only for a freshly created layout, not when an existing design is
            // loaded. Base initialization runs first.
            base.InitializeNewComponent(defaultValues);
            (this.Control as C1.Win.Layout.C1DashboardLayout).InitializeNew();
        }

        public override System.ComponentModel.Design.DesignerActionListCollection ActionLists
        {
            get
            {
                // A new collection is built on every read. This designer's items are added before
                // the base items, so they appear first on the smart-tag panel.
                System.ComponentModel.Design.DesignerActionListCollection actionLists = new System.ComponentModel.Design.DesignerActionListCollection();
                actionLists.Add(new DashboardLayoutActionList(this));
                actionLists.AddRange(base.ActionLists);
                return actionLists;
            }
        }

        private void cs_ComponentRemoving(object sender, System.ComponentModel.Design.ComponentEventArgs e)
        {
            // Reacts only when this designer's own layout is being removed. Removal of any other
            // component is ignored here.
            if (e.Component == this.Component)
            { // Component being removed
                C1.Win.Layout.C1DashboardLayout dbl = this.Control as C1.Win.Layout.C1DashboardLayout;
                System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)GetService(typeof(System.ComponentModel.Design.IDesignerHost));

                // Always destroys Controls[0] instead of enumerating, so the collection is never
                // changed during enumeration. The loop relies on each DestroyComponent call taking
                // the child out of Controls, so that Count falls to zero.
                while (dbl.FlowLayoutControl.Controls.Count > 0)
                {
                    host.DestroyComponent(dbl.FlowLayoutControl.Controls[0]);
                }
                while (dbl.GridLayoutControl.Controls.Count > 0)
                {
                    host.DestroyComponent(dbl.GridLayoutControl.Controls[0]);
                }
                while (dbl.SplitLayoutControl.Controls.Count > 0)
                {
                    host.DestroyComponent(dbl.SplitLayoutControl.Controls[0]);
                }

                // Once the children are gone, all four nested parts, including the caption panel,
                // leave the nested container.
                this._disableDesignMode(dbl.FlowLayoutControl);
                this._disableDesignMode(dbl.GridLayoutControl);
                this._disableDesignMode(dbl.SplitLayoutControl);
                this._disableDesignMode(dbl.DesignerCaptionPanel);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // Unhooks exactly the handlers added in Initialize. Removing a newly built
                // delegate works because delegate equality compares the target and the method.
                System.ComponentModel.Design.IComponentChangeService cs = (System.ComponentModel.Design.IComponentChangeService)GetService(typeof(System.ComponentModel.Design.IComponentChangeService));
                if (cs != null)
                {
                    cs.ComponentChanging -= new System.ComponentModel.Design.ComponentChangingEventHandler(this.cs_ComponentChanging);
                    cs.ComponentAdded -= new System.ComponentModel.Design.ComponentEventHandler(this.cs_ComponentAdded);
                    cs.ComponentRemoving -= new System.ComponentModel.Design.ComponentEventHandler(this.cs_ComponentRemoving);
                    cs.ComponentRemoved -= new System.ComponentModel.Design.ComponentEventHandler(this.cs_ComponentRemoved);
                }
                System.ComponentModel.Design.ISelectionService ss = GetService(typeof(System.ComponentModel.Design.ISelectionService)) as System.ComponentModel.Design.ISelectionService;
                if (ss != null)
                {
                    ss.SelectionChanging -= this.SelectionService_SelectionChanging;
                }
                // The undo handlers exist only if cs_ComponentChanging managed to fetch the
                // UndoEngine.
                if (this._undo != null)
                {
                    this._undo.Undoing -= new EventHandler(this._undo_Undoing);
                    this._undo.Undone -= new EventHandler(this._undo_Undone);
                    this._undo = null;
                }
                // in case of removing control from DashboardLayout.Controls
                if (_designerCaptionPanelAdorner != null)
                {
                    // BehaviorService may already be null during teardown, in which case the
                    // adorner is left in place.
                    System.Windows.Forms.Design.Behavior.BehaviorService s = base.BehaviorService;
                    if (s != null)
                    {
                        s.Adorners.Remove(_designerCaptionPanelAdorner);
                    }
                }
            }
            base.Dispose(disposing);
        }

        private void cs_ComponentChanging(object sender, System.ComponentModel.Design.ComponentChangingEventArgs e)
        {
            if (this._undo == null)
            {
                // If the UndoEngine service is absent, _undo stays null and the lookup is tried
                // again on each later change.
                this._undo = (System.ComponentModel.Design.UndoEngine)GetService(typeof(System.ComponentModel.Design.UndoEngine));
                if (this._undo != null)
                {
                    this._undo.Undoing += new EventHandler(this._undo_Undoing);
                    this._undo.Undone += new EventHandler(this._undo_Undone);
                }
            }
        }

        private void cs_ComponentAdded(object sender, System.ComponentModel.Design.ComponentEventArgs e)
        {
            C1.Win.Layout.C1DashboardLayout dl = e.Component as C1.Win.Layout.C1DashboardLayout;
            // A layout added while UndoEngine.UndoInProgress is true is marked Undoing at once.
            // This covers components that the undo itself recreates.
            if (dl != null && this._undo != null && this._undo.UndoInProgress)
            {
                dl.Undoing = true;
            }
        }

        private void cs_ComponentRemoved(object sender, System.ComponentModel.Design.ComponentEventArgs e)
        {
        }

        private void _undo_Undone(object sender, EventArgs e)
        {
            // Together with _undo_Undoing, this brackets each undo, so the layout's Undoing flag
            // is true from the Undoing event until the Undone event.
            C1.Win.Layout.C1DashboardLayout dl = this.Control as C1.Win.Layout.C1DashboardLayout;
            if (dl != null)
                dl.Undoing = false;
        }

        private void _undo_Undoing(object sender, EventArgs e)
        {
            C1.Win.Layout.C1DashboardLayout dl = this.Control as C1.Win.Layout.C1DashboardLayout;
            if (dl != null)
                dl.Undoing = true;
        }

        protected override System.ComponentModel.IComponent[] CreateToolCore(System.Drawing.Design.ToolboxItem tool, int x, int y, int width, int height, bool hasLocation, bool hasSize)
        {
            // Returning null means a toolbox item dropped on the layout surface creates no
            // components.
            return null;
        }

        public override bool CanParent(System.Windows.Forms.Control control)
        {
            // No control may be dragged directly onto the layout surface.
            return false;
        }

        internal bool IsSelected
        {
            get
            {
                // Walks up the Parent chain from the primary selection until it reaches a
                // C1DashboardLayout. For example, a control nested anywhere under a layout gives
                // true. This matches any layout, not only this designer's, and gives true when
                // there is no selection service.
                System.ComponentModel.Design.ISelectionService s = (System.ComponentModel.Design.ISelectionService)GetService(typeof(System.ComponentModel.Design.ISelectionService));
                if (s != null)
                {
                    System.Windows.Forms.Control c = s.PrimarySelection as System.Windows.Forms.Control;
                    // This loop has an empty body. It stops at the first control that is a
                    // C1DashboardLayout, or at null.
                    for (; c != null && (c as C1DashboardLayout) == null; c = c.Parent) ;
                    return c != null;
                }
                return true;
            }
        }

        /// <summary>
        /// Adds a nested component to the designer's nested container
        /// </summary>
        /// <param name="c"></param>
        private void _enableDesignMode(System.ComponentModel.IComponent c, string name)
        {
            // Without an INestedContainer service nothing is registered. The scan compares
            // references, so the same instance is never added twice.
            System.ComponentModel.INestedContainer container = this.GetService(typeof(System.ComponentModel.INestedContainer)) as System.ComponentModel.INestedContainer;
            if (container == null)
                return;
            foreach (System.ComponentModel.IComponent component in container.Components)
            {
                if (component == c)
                {
                    return; // Already there, no need to re-add
                }
            }
            container.Add(c, name);
        }

        private void _disableDesignMode(System.ComponentModel.IComponent c)
        {
            // This mirrors _enableDesignMode: the component is removed only if the same instance
            // is found in the container, otherwise nothing happens.
            System.ComponentModel.INestedContainer container = this.GetService(typeof(System.ComponentModel.INestedContainer)) as System.ComponentModel.INestedContainer;
            if (container == null)
                return;
            foreach (System.ComponentModel.IComponent component in container.Components)
            {
                if (component == c)
                {
                    container.Remove(c);
                    return;
                }
            }
        }
    }
    
    /// <summary>
    /// Smart-tag list for the layout. DesignerActionMethodItem finds its methods by name through
    /// reflection, so ShowAboutBox and ShowHeaderElementsPanel must stay public and keep their
    /// exact names. Both items use the "Info" category and are also exposed as designer verbs.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true), SmartAssembly.Attributes.DoNotObfuscateType]
    internal class DashboardLayoutActionList : System.ComponentModel.Design.DesignerActionList
    {
        private DashboardParentControlDesigner _designer;
        private C1.Win.Layout.C1DashboardLayout _dashboardLayout;
        private System.ComponentModel.Design.DesignerActionMethodItem _showAboutBox;
		private System.ComponentModel.Design.DesignerActionMethodItem _showHeaderElementsPanel;

		internal DashboardLayoutActionList(DashboardParentControlDesigner designer)
            : base(designer.Control)
        {
            this._designer = designer;
            // This is null if the designer's control is not a C1DashboardLayout, and both actions
            // would then throw.
            this._dashboardLayout = designer.Control as C1DashboardLayout;

            this._showAboutBox = new System.ComponentModel.Design.DesignerActionMethodItem(this, "ShowAboutBox",
                          DesignStrings.Actions.About, "Info", true);
			this._showHeaderElementsPanel = new System.ComponentModel.Design.DesignerActionMethodItem(this, "ShowHeaderElementsPanel",
							DesignStrings.Actions.ShowHideHeaderElementsPanel, "Info", true);
		}

        public override System.ComponentModel.Design.DesignerActionItemCollection GetSortedActionItems()
        {
            System.ComponentModel.Design.DesignerActionItemCollection items = new System.ComponentModel.Design.DesignerActionItemCollection();
			// The panel toggle is listed above About.
			items.Add(this._showHeaderElementsPanel);
            items.Add(this._showAboutBox);
            return items;
        }
        
        public void ShowAboutBox()
        {
            System.ComponentModel.LicenseContext lc = null;
            // Outside design-time usage mode, a DesigntimeLicenseContext is swapped in for the
            // about box and the previous context is restored afterwards. When already in design
            // time, lc stays null and nothing is restored.
            if (System.ComponentModel.LicenseManager.UsageMode != System.ComponentModel.LicenseUsageMode.Designtime)
            {
                lc = System.ComponentModel.LicenseManager.CurrentContext;
                System.ComponentModel.LicenseManager.CurrentContext = new System.ComponentModel.Design.DesigntimeLicenseContext();
            }
            this._dashboardLayout.ShowAboutBox();
            if (lc != null)
                System.ComponentModel.LicenseManager.CurrentContext = lc;
        }
        
        public void ShowHeaderElementsPanel()
        {
            // Does the same flip as a glyph click. Invalidate repaints the layout so the panel and
            // the glyph arrow update.
            _dashboardLayout.DesignerCaptionPanel.Visible = !_dashboardLayout.DesignerCaptionPanel.Visible;
            _dashboardLayout.Invalidate();
        }
    }

    /// <summary>
    /// Collection editor whose Add button offers only IconBox. The overrides that just call base
    /// change nothing.
    /// </summary>
    internal class CustomElementsEditor : System.ComponentModel.Design.CollectionEditor
    {
        public CustomElementsEditor(Type type)
            : base(type)
        {
        }

        override protected Type CreateCollectionItemType()
        {
            return base.CreateCollectionItemType();
        }
        protected override Type[] CreateNewItemTypes()
        {
            return new Type[] { typeof(IconBox) };
        }

        override protected object[] GetItems(Object editValue)
        {
            return base.GetItems(editValue);
        }
        override protected Object CreateInstance(Type itemType)
        {
            // Fires only for exactly the Control type, not for subclasses. Instead of constructing
            // a new control, it lets the user pick an existing non-Form control from the designer
            // host's container.
            if (itemType == typeof(System.Windows.Forms.Control))
            {
                System.ComponentModel.Design.IDesignerHost host = (System.ComponentModel.Design.IDesignerHost)GetService(typeof(System.ComponentModel.Design.IDesignerHost));
                System.Collections.Generic.List<System.Windows.Forms.Control> controls = new System.Collections.Generic.List<System.Windows.Forms.Control>();

                foreach (System.ComponentModel.IComponent c in host.Container.Components)
                {
                    if ((c is System.Windows.Forms.Control) && !(c is System.Windows.Forms.Form))
                        controls.Add(c as System.Windows.Forms.Control);
                }

                // With nothing to pick, no item is created.
                if (controls.Count == 0)
                    return null;

                // The picker is a 600×600 form with a 400×400 list bound to the candidates. The
                // dialog result is not checked, so whatever item is selected when the dialog
                // closes is returned.
                using (System.Windows.Forms.Form selector = new System.Windows.Forms.Form{Size = new System.Drawing.Size(600, 600)})
                {
                    System.Windows.Forms.ListBox listBox = new System.Windows.Forms.ListBox() { Size = new System.Drawing.Size(400, 400) };
                    listBox.DataSource = controls;
                    selector.Controls.Add(listBox);
                    selector.ShowDialog();

                    return listBox.SelectedItem as System.Windows.Forms.Control;
                }
            }
            else
                return base.CreateInstance(itemType);
        }

        override protected void DestroyInstance(Object instance)
        {
            // Only IconBox items are destroyed. Existing controls picked into the collection stay
            // on the form when they are removed from it.
            if (instance is IconBox)
                base.DestroyInstance(instance);
        }

        override protected Object SetItems(Object editValue, Object[] value)
        {
            return base.SetItems(editValue, value);
        }
    }

    /// <summary>
    /// Handles mouse input for the caption-panel glyph. A click flips the panel's visibility, and
    /// hovering shows a tooltip that names the next action.
    /// </summary>
    internal class DesignerCaptionPanelBehavior : System.Windows.Forms.Design.Behavior.Behavior
    {
        private C1.Win.Layout.C1DashboardLayout _dashboardLayout;
        private System.Windows.Forms.Control _control;
        private System.Windows.Forms.ToolTip _toolTip;

        public DesignerCaptionPanelBehavior(DashboardParentControlDesigner designer, System.Windows.Forms.Design.Behavior.BehaviorService behaviorService)
            : base(true, behaviorService)
        {
            _dashboardLayout = designer.DashboardLayout;
            // The panel reference is captured once. This works because the behavior is built in
            // Initialize after CreateDesignerCaptionPanel.
            _control = _dashboardLayout.DesignerCaptionPanel;
            _toolTip = new System.Windows.Forms.ToolTip();
        }

        public override bool OnMouseUp(System.Windows.Forms.Design.Behavior.Glyph g, System.Windows.Forms.MouseButtons button)
        {
            _control.Visible = !_control.Visible;
            _dashboardLayout.Invalidate();
            return base.OnMouseUp(g, button);
        }

        public override bool OnMouseEnter(System.Windows.Forms.Design.Behavior.Glyph g)
        {
            // The cursor is converted to panel client coordinates. The tooltip appears 20 px to
            // its right for 2000 ms and reads "Hide" while the panel is visible and "Show"
            // otherwise.
            var pt = _control.PointToClient(System.Windows.Forms.Cursor.Position);
            _toolTip.Show(_control.Visible ? 
                DesignStrings.Actions.HideHeaderElementsPanel :
				DesignStrings.Actions.ShowHeaderElementsPanel, 
				_control, new System.Drawing.Point(pt.X + 20, pt.Y), 2000);
            return base.OnMouseEnter(g);
        }

        public override bool OnMouseLeave(System.Windows.Forms.Design.Behavior.Glyph g)
        {
            _toolTip.Hide(_control);
            return base.OnMouseLeave(g);
        }
    }

    /// <summary>
    /// A 20×20 circular toggle centered horizontally on the layout. It sits at the layout's top
    /// edge, or just below the caption panel when the panel is visible.
    /// </summary>
    internal class DesignerCaptionPanelGlyph : System.Windows.Forms.Design.Behavior.Glyph
    {
        private System.Windows.Forms.Design.Behavior.BehaviorService _behaviorSvc;
        private DashboardParentControlDesigner _designer;
        private C1.Win.Layout.C1DashboardLayout _dashboardLayout;
        private System.Windows.Forms.Control _control;

        public DesignerCaptionPanelGlyph(DashboardParentControlDesigner designer, System.Windows.Forms.Design.Behavior.BehaviorService behaviorSvc)
            :base (new DesignerCaptionPanelBehavior(designer, behaviorSvc))
        {
            _behaviorSvc = behaviorSvc;
            _designer = designer;
            _dashboardLayout = designer.DashboardLayout;
            _control = _dashboardLayout.DesignerCaptionPanel;
        }

        public override System.Drawing.Rectangle Bounds
        {
            get
            {
                // Recomputed on each access. For example, a layout at adorner point (100,50) with
                // width 300 and a visible 40 px panel gives X = 100 + 150 − 10 = 240 and Y = 90,
                // so the circle is centered at x = 250.
                var p = _behaviorSvc.ControlToAdornerWindow(_dashboardLayout);
                var y = _control.Visible ? p.Y + _control.Height : p.Y;
                return new System.Drawing.Rectangle(p.X + _dashboardLayout.Width / 2 - 10, y, 20, 20);
            }
        }

        public override System.Windows.Forms.Cursor GetHitTest(System.Drawing.Point p)
        {
            // Shows the hand cursor inside Bounds. Returning null means no hit, so other glyphs
            // handle the point.
            if (Bounds.Contains(p))
                return System.Windows.Forms.Cursors.Hand;
            return null;
        }

        public override void Paint(System.Windows.Forms.PaintEventArgs pe)
        {
            // Painted only while the selection lies inside a dashboard layout. It is filled with
            // the layout's Common BackColor and outlined in the panel's ForeColor.
            if (_designer.IsSelected)
            {
                // draw circle on DashboardLayout control
                using (System.Drawing.SolidBrush b = new System.Drawing.SolidBrush(_dashboardLayout.Styles.Common.BackColor))
                {
                    pe.Graphics.FillEllipse(b, Bounds);
                }
                var cx = Bounds.Left + Bounds.Width / 2;
                var cy = Bounds.Top + Bounds.Height / 2;
                
                // draw triangle
                var p2Y = _control.Visible ? cy + 2 : cy - 2;
                var p3Y = _control.Visible ? cy - 4 : cy + 4;
                var p1 = new System.Drawing.Point(cx - 4, p2Y);
                var p2 = new System.Drawing.Point(cx + 4, p2Y);
                var p3 = new System.Drawing.Point(cx, p3Y);
                var points = new System.Drawing.Point[] { p1, p2, p3 };
                using (System.Drawing.SolidBrush sb = new System.Drawing.SolidBrush(_control.ForeColor))
                {
                    pe.Graphics.FillPolygon(sb, points);
                }
                using (System.Drawing.Pen p = new System.Drawing.Pen(_control.ForeColor))
                {
                    pe.Graphics.DrawEllipse(p, Bounds);
                    pe.Graphics.DrawPolygon(p, points);
                }
            }
        }
    }
}
