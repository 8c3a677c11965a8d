/*
 * Provides design-time support for a C1StatusBar by wiring a ServiceHolder, an adorner with
 * glyphs, selection tracking, verbs and a smart-tag action list around the component. Floatie
 * owners are kept in one list with at most one owner per element, so every add first removes any
 * owner already attached to that element. Pane and item owners are created when a status bar is
 * dropped or when the bar or its items are selected, and their floaties are initialized once the
 * designer host finishes loading. ShowFloatieForm and FloatieFormClosed pair up to keep a single
 * open floatie form and to notify every owner before it shows and after it hides. Most
 * ribbon-specific client callbacks are empty, and the rest forward to the ServiceHolder.
 */
namespace C1.Win.C1Ribbon.Design
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.ComponentModel.Design;
    using System.Windows.Forms;
    using System.Windows.Forms.Design;
    using System.Windows.Forms.Design.Behavior;
    using System.Drawing;
    using System.Reflection;
    using SmartAssembly.Attributes;
    using C1.Framework;

    using static C1.Win.C1Ribbon.Localization.DesignStrings;
    using C1.Util.Licensing;
    using C1.Util.Design.ShowtimeService;
    using C1.Util.Design.Floaties;
    using C1.Util.Design.Behaviors;
    using C1.Win.Localization.Design;

    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1StatusBarDesigner : ControlDesigner, IRibbonClientDesigner, IRibbonDesigner
    {
        /// <summary>
        /// ServiceHolder created in Initialize. It stays null for an inherited read-only component
        /// or when creation fails, and Dispose sets it back to null, so most members test it to
        /// decide whether smart designer behavior is active.
        /// </summary>
        private ServiceHolder _sh;
        /// <summary>
        /// Adorner added to the behavior service in Initialize; it carries the glyphs and is
        /// removed again in Dispose.
        /// </summary>
        private Adorner _adorner;
        private C1StatusBar _statusBar;
        /// <summary>
        /// Created lazily by AddFloatieOwner, so it can be null until the first owner is added;
        /// Dispose sets it back to null after clearing it.
        /// </summary>
        private List<BaseFloatieOwner> _floatieOwners;
        /// <summary>
        /// The one floatie form currently open; ShowFloatieForm closes any previous form first, and
        /// FloatieFormClosed clears this field.
        /// </summary>
        private BaseFloatieForm _floatieForm;
        private InplaceTextForm _inplaceForm;
        private bool _initialized;
        /// <summary>
        /// Set by UpdateFloatieDeactivated and consumed by the next FloatieFormClosed, which then
        /// skips AfterHideFloatieForm once and resets the flag.
        /// </summary>
        private bool _floatieDeactivated;
        /// <summary>
        /// These three flags are plain state for IRibbonDesigner callers; of the three, this class
        /// itself only writes the shown flag, inside BeforeShowFloatieForm and
        /// AfterHideFloatieForm.
        /// </summary>
        private bool _floatieFormShown;
        private bool _dropDownVisible;
        private bool _inplaceFormVisible;

        #region IRibbonClientDesigner

        /// <summary>
        /// Becomes true near the end of Initialize, after the adorner, verbs and inplace form
        /// exist; it stays false for an inherited read-only component because Initialize returns
        /// early.
        /// </summary>
        bool IRibbonClientDesigner.Initialized
        {
            get { return _initialized; }
        }

        bool IRibbonClientDesigner.UndoInProgress
        {
            get
            {
                // The UndoEngine is looked up on every read, and the property reports false when
                // the host offers none.
                UndoEngine undoEng = (UndoEngine)_sh.DesignerHost.GetService(typeof(UndoEngine));
                return (undoEng != null && undoEng.UndoInProgress);
            }
        }

        IComponentChangeService IRibbonClientDesigner.ChangeService
        {
            get { return _sh.ChangeService; }
        }

        IDesignerHost IRibbonClientDesigner.DesignerHost
        {
            get { return _sh.DesignerHost; }
        }

        ISelectionService IRibbonClientDesigner.SelectionService
        {
            get { return _sh.SelectionService; }
        }

        bool IRibbonClientDesigner.Changing(Component component, PropertyDescriptor pd)
        {
            return _sh.Changing(component, pd);
        }

        void IRibbonClientDesigner.Changed(Component component, PropertyDescriptor pd)
        {
            _sh.Changed(component, pd);
        }

        void IRibbonClientDesigner.ResetGlyphsIfNotHovered()
        {
            _sh.ResetGlyphsIfNotHovered();
        }

        /// <summary>
        /// These ribbon-specific callbacks are left empty; this designer manages only status bar
        /// pane floaties and item floaties.
        /// </summary>
        void IRibbonClientDesigner.DeselectQatItem(object item)
        {
        }

        void IRibbonClientDesigner.SmartClear(RibbonGroup group)
        {
        }

        void IRibbonClientDesigner.SmartClear(RibbonTab tab)
        {
        }

        void IRibbonClientDesigner.SmartClear(RibbonContextualTabGroup tabGroup)
        {
        }

        void IRibbonClientDesigner.ClearFloatieOwners()
        {
            ClearFloatieOwners();
        }

        void IRibbonClientDesigner.AddQatFloatieOwner(RibbonQat qat)
        {
        }

        void IRibbonClientDesigner.AddConfigToolBarFloatieOwner(RibbonConfigToolBar configToolBar)
        {
        }

        void IRibbonClientDesigner.AddTopToolBarFloatieOwner(RibbonTopToolBar topToolBar)
        {
        }

        void IRibbonClientDesigner.AddBottomToolBarFloatieOwner(RibbonBottomToolBar bottomToolBar)
        {
        }

        void IRibbonClientDesigner.AddAppMenuFloatieOwner(RibbonApplicationMenu appMenu)
        {
        }

        void IRibbonClientDesigner.AddStatusBarPaneFloatieOwner(bool isRightPane)
        {
            AddStatusBarPaneFloatieOwner(isRightPane);
        }

        void IRibbonClientDesigner.AddTabGroupFloatieOwner(RibbonContextualTabGroup tabGroup)
        {
        }

        void IRibbonClientDesigner.AddTabFloatieOwner(RibbonTab tab)
        {
        }

        void IRibbonClientDesigner.AddGroupFloatieOwner(RibbonGroup group)
        {
        }

        void IRibbonClientDesigner.AddItemFloatieOwner(RibbonItem item)
        {
            AddItemFloatieOwner(item);
        }

        void IRibbonClientDesigner.RemoveFloatieOwner(object element)
        {
            // The argument is cast directly, so anything that is not a C1.Framework.Element throws
            // InvalidCastException.
            RemoveFloatieOwner((C1.Framework.Element)element);
        }

        #endregion

        #region IRibbonDesigner

        bool IRibbonDesigner.FloatieFormShown
        {
            get { return _floatieFormShown; }
            set { _floatieFormShown = value; }
        }

        bool IRibbonDesigner.DropDownVisible
        {
            get { return _dropDownVisible; }
            set { _dropDownVisible = value; }
        }

        bool IRibbonDesigner.InplaceFormVisible
        {
            get { return _inplaceFormVisible; }
            set { _inplaceFormVisible = value; }
        }

        InplaceTextForm IRibbonDesigner.InplaceForm
        {
            get { return _inplaceForm; }
        }

        void IRibbonDesigner.UpdateFloatieDeactivated()
        {
            _floatieDeactivated = true;
        }

        void IRibbonDesigner.HideMainFloatie()
        {
            // we need only pane floaties for C1StatusBar
        }

        void IRibbonDesigner.ShowError(Exception e)
        {
            // The exception message is appended to a localized prefix, and the designer's
            // localized name is used as the caption.
            MessageBox.Show(MiscStrings.UnableToChange + e.Message, MiscStrings.C1StatusBarDesigner);
        }

        /// <summary>
        /// Closes any open floatie form, anchors the new one below the floatie or below the given
        /// toolstrip item, and clamps it to the screen's working area.
        /// </summary>
        void IRibbonDesigner.ShowFloatieForm(FloatieBase floatie, ToolStripItem floatieItem, BaseFloatieForm form)
        {
            if (_floatieForm != null)
                _floatieForm.Close();

            Point pt = (floatieItem == null) ?
                new Point(floatie.Bounds.Left, floatie.Bounds.Bottom) :
                floatie.ToolStrip.PointToScreen(new Point(floatieItem.Bounds.Left, floatieItem.Bounds.Bottom));
            // Only the right and bottom edges are clamped; for example, with a working area whose
            // right edge is 1920, a form 300 wide and pt.X at 1800, pt.X becomes 1620.
            Rectangle workingRect = Screen.FromPoint(pt).WorkingArea;
            if (pt.X + form.Width > workingRect.Right)
                pt.X = workingRect.Right - form.Width;
            if (pt.Y + form.Height > workingRect.Bottom)
                pt.Y = workingRect.Bottom - form.Height;

            // The floatie must also be a Form for this cast to succeed; FloatieFormClosed later
            // reads Owner back to clear InOwnerDropDown.
            form.Owner = (Form)floatie;
            form.TopMost = true;
            floatie.InOwnerDropDown = true;

            _floatieForm = form;
            // The handler is detached again in FloatieFormClosed, so each shown form holds exactly
            // one subscription.
            _floatieForm.FormClosed += new FormClosedEventHandler(FloatieFormClosed);
            _floatieForm.Location = pt;
            // The form gets the service holder, and all owners are told a form is about to show,
            // before the form becomes visible.
            _floatieForm.InitFloatieForm(_sh);
            ((IRibbonDesigner)this).BeforeShowFloatieForm();
            _floatieForm.Show();
        }

        /// <summary>
        /// Runs for every way the form can close; it detaches itself, clears the owner's drop-down
        /// flag and forgets the form.
        /// </summary>
        private void FloatieFormClosed(object sender, FormClosedEventArgs e)
        {
            if (_floatieForm != null)
            {
                _floatieForm.FormClosed -= new FormClosedEventHandler(FloatieFormClosed);
                FloatieBase floatie = _floatieForm.Owner as FloatieBase;
                if (floatie != null)
                    floatie.InOwnerDropDown = false;
                _floatieForm = null;
                // Owners are told the form is hidden unless UpdateFloatieDeactivated was called
                // since the last close.
                if (!_floatieDeactivated)
                    ((IRibbonDesigner)this).AfterHideFloatieForm();
                _floatieDeactivated = false;
            }
        }

        void IRibbonDesigner.CloseFloatieForm()
        {
            if (_floatieForm != null)
            {
                // For a shown form, Close raises FormClosed, so FloatieFormClosed has already
                // reset state and notified owners by the time the field is cleared here.
                _floatieForm.Close();
                _floatieForm = null;
            }
        }

        void IRibbonDesigner.BeforeShowFloatieForm()
        {
            ((IRibbonDesigner)this).FloatieFormShown = true;
            // Every owner is notified, and then the behavior service is invalidated so the glyphs
            // repaint in their new state.
            if (_floatieOwners != null)
                for (int i = 0; i < _floatieOwners.Count; i++)
                    _floatieOwners[i].BeforeShowFloatieForm();
            _sh.BehaviorService.Invalidate();
        }

        void IRibbonDesigner.AfterHideFloatieForm()
        {
            ((IRibbonDesigner)this).FloatieFormShown = false;
            if (_floatieOwners != null)
                for (int i = 0; i < _floatieOwners.Count; i++)
                    _floatieOwners[i].AfterHideFloatieForm();
            _sh.BehaviorService.Invalidate();
        }
        #endregion

        #region Floatie owners
        /// <summary>
        /// Can be null when no owner has been added yet.
        /// </summary>
        internal List<BaseFloatieOwner> FloatieOwners
        {
            get { return _floatieOwners; }
        }
        
        /// <summary>
        /// Called from Initialize when the host is not loading, or from the LoadComplete handler
        /// otherwise; it refreshes the view area width and then initializes the floatie of each
        /// existing owner.
        /// </summary>
        internal void CreatePopupFloaties(ServiceHolder sh)
        {
            _statusBar.UpdateViewAreaWidth();

            if (_floatieOwners != null)
                for (int i = 0; i < _floatieOwners.Count; i++)
                    _floatieOwners[i].InitFloatie(sh);
        }

        internal void ClearFloatieOwners()
        {
            // Each owner is disposed before the list is emptied; the list instance itself is kept.
            if (_floatieOwners != null)
            {
                for (int i = 0; i < _floatieOwners.Count; i++)
                    _floatieOwners[i].Dispose();
                _floatieOwners.Clear();
            }
        }
        
        /// <summary>
        /// Linear search by reference equality on Element that returns the first match, or null
        /// when there is no match or no list.
        /// </summary>
        internal BaseFloatieOwner GetFloatieOwner(C1.Framework.Element element)
        {
            if (_floatieOwners != null)
                foreach (BaseFloatieOwner floatieOwner in _floatieOwners)
                    if (floatieOwner.Element == element)
                        return floatieOwner;
            return null;
        }

        /// <summary>
        /// Does nothing without a service holder, and replaces any owner already attached to the
        /// item's element. The type checks pick a specialized owner in the order shown, with
        /// ItemFloatieOwner as the fallback.
        /// </summary>
        internal void AddItemFloatieOwner(RibbonItem item)
        {
            if (_sh == null)
                return;

            RemoveFloatieOwner(item.XRibbonElement);

            BaseFloatieOwner floatieOwner;
            if (item is RibbonToggleGroup)
                floatieOwner = new ToggleGroupFloatieOwner((RibbonToggleGroup)item);
            else if (item is RibbonToolBar)
                floatieOwner = new ToolBarFloatieOwner((RibbonToolBar)item);
            else if (item is RibbonSeparator)
                floatieOwner = new SeparatorFloatieOwner((RibbonSeparator)item);
            else
                floatieOwner = new ItemFloatieOwner(item);

            AddFloatieOwner(floatieOwner);
            floatieOwner.InitFloatie(_sh);
        }

        internal void AddStatusBarPaneFloatieOwner(bool isRightPane)
        {
            if (_sh == null)
                return;

            // Picks the left or right pane area as the element whose existing owner is replaced.
            RemoveFloatieOwner(isRightPane ? _statusBar.XStatusBar.RightPaneArea : _statusBar.XStatusBar.LeftPaneArea);

            BaseFloatieOwner floatieOwner = new StatusBarPaneFloatieOwner(_statusBar, isRightPane);

            AddFloatieOwner(floatieOwner);
            floatieOwner.InitFloatie(_sh);
        }

        internal void AddFloatieOwner(BaseFloatieOwner floatieOwner)
        {
            if (_floatieOwners == null)
                _floatieOwners = new List<BaseFloatieOwner>();
            _floatieOwners.Add(floatieOwner);
        }

        /// <summary>
        /// Only the first owner with a matching element is disposed and removed, which is enough
        /// because the add paths keep one owner per element; when nothing matches, nothing happens.
        /// </summary>
        internal void RemoveFloatieOwner(C1.Framework.Element element)
        {
            if (_floatieOwners != null)
                for (int i = 0; i < _floatieOwners.Count; i++)
                {
                    if (_floatieOwners[i].Element == element)
                    {
                        _floatieOwners[i].Dispose();
                        _floatieOwners.RemoveAt(i);
                        break;
                    }
                }
        }
        #endregion

        #region Overridden

        /// <summary>
        /// A freshly dropped status bar gets left and right pane owners at once; both calls return
        /// early when there is no service holder.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues)
        {
            base.InitializeNewComponent(defaultValues);
            AddStatusBarPaneFloatieOwner(false);
            AddStatusBarPaneFloatieOwner(true);
            _statusBar.UpdateViewAreaWidth();
        }

        public override void Initialize(IComponent component)
        {
            _statusBar = (C1StatusBar)component;
            base.Initialize(component);

            // An inherited read-only status bar gets only base behavior: no service holder,
            // glyphs, verbs or floaties.
            if (InheritanceAttribute == InheritanceAttribute.InheritedReadOnly)
                return;

            _sh = ServiceHolder.CreateInstance(_statusBar, this);
            if (_sh == null)
                return;

            // The glyphs are added to an adorner that is registered with the behavior service, so
            // they are drawn over the design surface.
            _adorner = new Adorner();
            _sh.BehaviorService.Adorners.Add(_adorner);
            _adorner.Glyphs.Add(new ToggleGroupGlyph(_sh));
            _adorner.Glyphs.Add(new ToolBarGlyph(_sh));
            _adorner.Glyphs.Add(new StatusBarPaneGlyph(_sh));
            _adorner.Glyphs.Add(new SelectionGlyph(_sh));
            _adorner.Glyphs.Add(new StatusGlyph(_sh));

            _sh.SelectionService.SelectionChanged += new EventHandler(SelectionService_SelectionChanged);

            _inplaceForm = new InplaceTextForm(_sh);

            Verbs.Add(new DesignerVerb(MiscStrings.LoadSbTemplate, LoadStatusBarTemplate));
            Verbs.Add(new DesignerVerb(MiscStrings.SaveSbTemplate, SaveStatusBarTemplate));
            Verbs.Add(new DesignerVerb(MiscStrings.AboutC1StatusBar, ShowAboutBox));

            // Marked initialized before the timer starts and floaties are created.
            _initialized = true;
            _sh.InitTimer();

            // While the host is still loading, floatie creation waits for LoadComplete, so owners
            // added during loading are initialized only once loading has finished.
            if (!_sh.DesignerHost.Loading)
                CreatePopupFloaties(_sh);
            else
                _sh.DesignerHost.LoadComplete += new EventHandler(DesignerHost_LoadComplete);
        }

        private void DesignerHost_LoadComplete(object sender, EventArgs e)
        {
            // Dispose sets _sh to null, so a load that completes after disposal creates nothing.
            if (_sh != null)
                CreatePopupFloaties(_sh);
        }


        protected override void Dispose(bool disposing)
        {
            // Cleanup runs only on explicit disposal of a designer that has a service holder. The
            // timer stops first, then owners and forms are closed, the standard menu commands are
            // re-enabled, and the adorner and selection handler are removed before _sh is dropped.
            if (disposing && _sh != null)
            {
                _sh.KillTimer();

                if (_floatieOwners != null)
                {
                    ClearFloatieOwners();
                    _floatieOwners = null;
                }

                if (_inplaceForm != null)
                {
                    _inplaceForm.Close();
                    _inplaceForm = null;
                }

                if (_floatieForm != null)
                {
                    _floatieForm.Close();
                    _floatieForm = null;
                }

                _sh.EnableStandardMenuCommands();

                _sh.BehaviorService.Adorners.Remove(_adorner);
                _sh.SelectionService.SelectionChanged -= new EventHandler(SelectionService_SelectionChanged);

                _sh = null;
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Verbs handlers

        /// <summary>
        /// Loads a template only when the change service exists and the user confirms the dialog.
        /// The load is bracketed by component changing and changed notifications, so the host
        /// records the change.
        /// </summary>
        internal void LoadStatusBarTemplate(object sender, EventArgs e)
        {
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.DefaultExt = ".xml";
                ofd.Filter = MiscStrings.XmlFileMask;
                ofd.Title = MiscStrings.LoadSbTemplate;

                IComponentChangeService ccs = (IComponentChangeService)GetService(typeof(IComponentChangeService));
                if (ccs != null && ofd.ShowDialog() == DialogResult.OK)
                {
                    // When the changing notification fails, an error is shown and nothing is
                    // loaded.
                    if (!Changing(ccs))
                        return;
                    // A failed load shows a message, but the changed notification is still raised
                    // afterward.
                    if ( !_statusBar.Load(ofd.FileName) )
                        MessageBox.Show(MiscStrings.BadSbXml, ofd.Title);
                    Changed(ccs);
                }
            }
        }

        /// <summary>
        /// Saving does not modify the component, so no change notifications are raised. With the
        /// default file name and extension, the dialog proposes statusBar.xml.
        /// </summary>
        internal void SaveStatusBarTemplate(object sender, EventArgs e)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                sfd.DefaultExt = ".xml";
                sfd.FileName = "statusBar";
                sfd.Filter = MiscStrings.XmlFileMask;
                sfd.Title = MiscStrings.SaveSbTemplate;
                if (sfd.ShowDialog() == DialogResult.OK)
                {
                    _statusBar.Save(sfd.FileName);
                }
            }
        }

        internal void ShowAboutBox(object sender, EventArgs e)
        {
            // The smart tag panel is hidden before the about box opens.
            if (_sh != null)
                _sh.ActionUIService.HideUI(_statusBar);
            ProviderInfo.ShowAboutBox(Component);
        }

        /// <summary>
        /// Only InvalidOperationException is caught and reported; any other exception propagates to
        /// the caller.
        /// </summary>
        private bool Changing(IComponentChangeService ccs)
        {
            try
            {
                ccs.OnComponentChanging(this.Component, null);
                return true;
            }
            catch (InvalidOperationException e)
            {
                ((IRibbonDesigner)this).ShowError(e);
                return false;
            }
        }

        private void Changed(IComponentChangeService ccs)
        {
            // A null member descriptor reports the change as affecting the whole component.
            ccs.OnComponentChanged(this.Component, null, null, null);
        }
        #endregion

        #region Event handlers

        // fill smart actions, toggle standard actions.
        private void SelectionService_SelectionChanged(object sender, EventArgs e)
        {
            // Without a service holder the smart designer is inactive, so selection changes are
            // ignored.
            if (_sh == null)
                return;

            _sh.ActionUIService.HideUI(_statusBar);

            // Both selection lists are rebuilt from scratch on every selection change.
            _sh.Selection.Clear();
            _sh.AdornedSelection.Clear();

            foreach (IComponent comp in _sh.SelectionService.GetSelectedComponents())
            {
                IRibbonItem ri = comp as IRibbonItem;
                // Only items that belong to this status bar count, and the status bar itself is
                // excluded even though it is checked as an IRibbonItem.
                if (ri != null && ri.RibbonControl == _statusBar && ri != _statusBar)
                {
                    _sh.Selection.Add(ri);
                    _sh.AdornedSelection.Add(ri);
                    // An item gets a floatie owner the first time it is selected, if it does not
                    // already have one.
                    if (GetFloatieOwner(ri.ThisElement) == null && ri is RibbonItem)
                        AddItemFloatieOwner((RibbonItem)ri);
                }

                // Selecting the status bar restores any missing left or right pane owner.
                if (comp == _statusBar)
                {
                    if (GetFloatieOwner(_statusBar.XStatusBar.LeftPaneArea) == null)
                        AddStatusBarPaneFloatieOwner(false);
                    if (GetFloatieOwner(_statusBar.XStatusBar.RightPaneArea) == null)
                        AddStatusBarPaneFloatieOwner(true);
                }
            }

            _adorner.Invalidate();

            // Standard menu commands are disabled while any status bar item is selected and
            // re-enabled when none is.
            if (_sh.Selection.Count == 0)
                _sh.EnableStandardMenuCommands();
            else
                _sh.DisableStandardMenuCommands();

            _sh.ResetGlyphsIfNotHovered();

        }

        // this is needed to enable rearranging components with mouse.
        protected override void OnMouseDragBegin(int x, int y)
        {
            // With the smart designer active, starting a drag just selects the status bar instead
            // of beginning the base drag.
            if (_sh != null)
                _sh.SelectionService.SetSelectedComponents(new IComponent[] { Component });
            else
                base.OnMouseDragBegin(x, y);
        }

        protected override void OnMouseDragEnd(bool cancel)
        {
            // The base drag end runs only in the case where the base drag begin ran.
            if (_sh == null)
                base.OnMouseDragEnd(cancel);
        }

        #endregion

        #region Pre-filtered properties

        /// <summary>Enables the smart designer behavior.</summary>
        protected override void PreFilterProperties(IDictionary props)
        {
            base.PreFilterProperties(props);
 
            // The property is created on the designer type, so the grid reads and writes the
            // designer's EnableSmartDesigner. It is marked Hidden so it is never serialized, and
            // it is added only when a service holder exists.
            if (_sh != null)
                props["EnableSmartDesigner"] = TypeDescriptor.CreateProperty(this.GetType(), "EnableSmartDesigner", typeof(bool),
                     CategoryAttribute.Design, DesignOnlyAttribute.Yes, new DefaultValueAttribute(true),
                        new C1.Win.C1Ribbon.Localization.C1DescriptionAttribute("C1StatusBar.EnableSmartDesigner", "Specifies whether the smart designer behavior is enabled."),
                        new DesignerSerializationVisibilityAttribute(DesignerSerializationVisibility.Hidden));

        }

        public bool EnableSmartDesigner
        {
            // The value lives on the ServiceHolder type rather than on this instance, so changing
            // it affects every designer that reads it.
            get { return ServiceHolder.EnableSmartDesigner; }
            set { ServiceHolder.EnableSmartDesigner = value; }
        }
        #endregion

        public override SelectionRules SelectionRules
        {
            get
            {
                // The top edge is never offered as a sizing handle.
                return base.SelectionRules & ~SelectionRules.TopSizeable;
            }
        }

        public override ICollection AssociatedComponents
        {
            get
            {
                // The super tooltip, the image lists and all sited pane items are reported so the
                // designer treats them together with the status bar; unsited items are skipped.
                ArrayList associatedComponents = new ArrayList();

                if (_statusBar.SuperTooltip != null)
                    associatedComponents.Add(_statusBar.SuperTooltip);
                if (_statusBar.SmallImageList != null)
                    associatedComponents.Add(_statusBar.SmallImageList);
                if (_statusBar.LargeImageList != null)
                    associatedComponents.Add(_statusBar.LargeImageList);

                foreach (RibbonItem item in _statusBar.LeftPaneItems)
                    if (item.Site != null)
                        associatedComponents.Add(item);
                foreach (RibbonItem item in _statusBar.RightPaneItems)
                    if (item.Site != null)
                        associatedComponents.Add(item);

                return associatedComponents;
            }
        }

        // create own smart tag UI and add base 
        // smart tag items to make them visible
        public override DesignerActionListCollection ActionLists
        {
            get
            {
                // collect actions
                DesignerActionListCollection actions = new DesignerActionListCollection();
                // The custom list comes first so its items head the smart tag, followed by the
                // base lists and then the localization list.
                actions.Add(new StatusBarActionList(this, _sh));
                actions.AddRange(base.ActionLists);
                actions.Add(new LocalizeActionList(Control, this));

                return actions;
            }
        }

        /// <summary>
        /// Smart-tag list for the status bar that exposes template load and save, visual style, the
        /// smart designer toggle and the about box.
        /// </summary>
        [DoNotObfuscateType]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal class StatusBarActionList : DesignerActionList
        {
            private C1StatusBarDesigner _designer;
            private ServiceHolder _sh;

            #region Constructor

            /// <summary>
            /// The status bar becomes the list's component; the service holder passed in can be
            /// null.
            /// </summary>
            internal StatusBarActionList(C1StatusBarDesigner designer, ServiceHolder sh)
                : base(designer._statusBar)
            {
                _designer = designer;
                _sh = sh;
            }

            private C1StatusBar StatusBar
            {
                get { return _designer._statusBar; }
            }
            #endregion

            #region Override Abstract Methods

            /// <summary>
            /// Method and property items are bound by name, so each name must match a public member
            /// below. The smart designer toggle appears only when a service holder exists.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems()
            {
                DesignerActionItemCollection dacoll = new DesignerActionItemCollection();

                dacoll.Add(new DesignerActionMethodItem(this, "LoadStatusBarTemplate", MiscStrings.LoadSbTemplate, "XmlTemplate", false));
                dacoll.Add(new DesignerActionMethodItem(this, "SaveStatusBarTemplate", MiscStrings.SaveSbTemplate, "XmlTemplate", false));

                dacoll.Add(new DesignerActionPropertyItem("VisualStyle", MiscStrings.VisualStyleColon, "Appearance"));

                if (_sh != null)
                    dacoll.Add(new DesignerActionPropertyItem("EnableSmartDesigner", MiscStrings.EnableSmartDesigner, "SmartDesigner"));

                dacoll.Add(new DesignerActionMethodItem(this, "ShowAboutBox", MiscStrings.AboutC1StatusBar, "OtherCategory"));

                return dacoll;
            }

            #endregion

            #region Action members

            public VisualStyle VisualStyle
            {
                get { return StatusBar.VisualStyle; }
                set
                {
                    // Setting through the property descriptor lets the designer host see the
                    // change, unlike a direct assignment; if no such property is found, the value
                    // is silently ignored.
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(StatusBar)["VisualStyle"];
                    if (pd != null)
                        pd.SetValue(StatusBar, value);
                }
            }

            public bool EnableSmartDesigner
            {
                get { return ServiceHolder.EnableSmartDesigner; }
                set { ServiceHolder.EnableSmartDesigner = value; }
            }

            public void LoadStatusBarTemplate()
            {
                // Forwards to the designer's verb handler with a null sender, so the smart tag and
                // the verb share one code path.
                _designer.LoadStatusBarTemplate(null, EventArgs.Empty);
            }

            public void SaveStatusBarTemplate()
            {
                _designer.SaveStatusBarTemplate(null, EventArgs.Empty);
            }

            public void ShowAboutBox()
            {
                if (_sh != null)
                    _sh.ActionUIService.HideUI(StatusBar);
                ProviderInfo.ShowAboutBox(Component);
            }

            #endregion
        }
    }
}
