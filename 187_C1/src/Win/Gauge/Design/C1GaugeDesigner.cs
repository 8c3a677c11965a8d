/*
 * Design-time support for the gauge container control. Initialize wires adorner glyphs, verbs and
 * smart-tag actions, and each action hides the UI, suppresses status display and wraps its model
 * change in a designer transaction that is committed or cancelled. A selection handler records
 * which owned gauges are selected. When only gauges are selected, or only the container is, it
 * swaps the host's Paste, Delete, Copy, Cut, Cancel, BringToFront and SendToBack commands for its
 * own, keeping each displaced command so it can be restored. Copy and Paste move gauges through a
 * private clipboard format as a serialized list prefixed by its count. The designer is also its
 * own service provider, type-descriptor context and editor service, so collection editors can run
 * against the property held in _pd.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Reflection;
using System.Runtime.Serialization.Formatters.Binary;
using System.Drawing.Design;
using System.Xml;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using SmartAssembly.Attributes;
using C1.Win.Gauge.Design;
using PelteVex.Design.C1Gauge;
using C1.Win.Gauge.Localization;

namespace C1.Win.Gauge.Design
{
    [DoNotObfuscateType]
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    internal class C1GaugeDesigner : ControlDesigner, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService {
        /// <summary>
        /// Property key that marks a menu command as a replacement made by a gauge designer. It
        /// lets a designer that finds another replacement in the menu service reach the real
        /// original through StdRef instead of saving the replacement.
        /// </summary>
        private const string OwnerRef = "c1owner";
        /// <summary>
        /// Property key under which each replacement command stores the host command it displaced,
        /// so revoking can add that command back.
        /// </summary>
        private const string StdRef = "vsstd";
        /// <summary>
        /// The host designer's own component clipboard format. PasteItems hands data in this format
        /// back to the displaced host Paste command instead of decoding it.
        /// </summary>
        private const string VisualStudio_ClipboardFormat = "CF_DESIGNERCOMPONENTS_V2";
        /// <summary>
        /// Private clipboard format holding serialized gauges. CopySelectedItems writes it, and
        /// PasteItems and the paste commands' ShouldEnable check for it.
        /// </summary>
        private const string Gauges_ClipboardFormat = "CF_DESIGNERC1GAUGES";

        private C1Gauge _container;
        private PropertyDescriptor _pd;

        private ServiceHolder _sh;
        private DesignerVerb _launchEditorVerb;
        private Adorner _adorner;

        private PasteMenuCommand _newPasteCommand;
        private PanelPasteCommand _newPanelPasteCommand;

        private MenuCommand _newDeleteCommand;
        private MenuCommand _newCopyCommand;
        private MenuCommand _newCutCommand;
        private MenuCommand _newKeyCancelCommand;
        private BringToFrontCommand _newBringToFrontCommand;
        private SendToBackCommand _newSendToBackCommand;

        /// <summary>
        /// Static, so one flag is shared by every instance of this designer. DeleteSelectedItems
        /// raises it while it resets the selection, which stops all handlers from clearing the
        /// gauge selection list it is about to iterate.
        /// </summary>
        private static bool _ignoreSelectionChanges;

        /// <summary>
        /// The container's events are hooked before base initialization. When the component is
        /// inherited read-only, no glyphs, selection handler or verbs are set up, so the verb
        /// handlers and selection logic see a null _sh and do nothing.
        /// </summary>
        public override void Initialize(IComponent component) {
            _container = (C1Gauge)component;
            _container.LaunchEditor += new EventHandler(LaunchEditor);
            _container.HotElementChanged += new EventHandler(C1Gauge_HotElementChanged);
            _container.StatusSuppressed += new EventHandler(C1Gauge_StatusSuppressed);
            base.Initialize(component);
            // Everything below depends on ServiceHolder.CreateInstance returning non-null. A null
            // result leaves the designer with no adorner, no verbs and no command swapping.
            if (InheritanceAttribute != InheritanceAttribute.InheritedReadOnly) {
                _sh = ServiceHolder.CreateInstance(_container, this);
                if (_sh != null) {
                    _adorner = new Adorner();
                    _sh.BehaviorService.Adorners.Add(_adorner);
                    _adorner.Glyphs.Add(new C1GaugeGlyph(_sh));
                    _adorner.Glyphs.Add(new SelectionGlyph(_sh));
                    _adorner.Glyphs.Add(new StatusGlyph(_sh));
                    _sh.SelectionService.SelectionChanged += new EventHandler(SelectionService_SelectionChanged);

                    // Starts disabled. C1Gauge_HotElementChanged enables it only while the control
                    // reports a hot element, which is the item LaunchEditor would open.
                    _launchEditorVerb = new DesignerVerb(DesignStrings.Action.LaunchItemEditor, LaunchEditor);
                    Verbs.Add(_launchEditorVerb);
                    _launchEditorVerb.Enabled = false;

                    Verbs.Add(new DesignerVerb(DesignStrings.Action.AddNewGauge, AddNewGauge));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.EditFaceShapes, EditFaceShapes));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.EditCoverShapes, EditCoverShapes));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.EditGauges, EditGauges));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.LoadFromTemplate, LoadXml));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.SaveToXml, SaveXml));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.LoadAppearance, LoadView));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.SaveAppearance, SaveView));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.ClearAndReset, ClearAndReset));
                    Verbs.Add(new DesignerVerb(DesignStrings.Action.AboutC1Gauge, ShowAboutBox));
                }
            }
        }

        /// <summary>
        /// Keeps the launch-editor verb in step with HotElement. The null check covers designers
        /// whose verbs were never created.
        /// </summary>
        private void C1Gauge_HotElementChanged(object sender, System.EventArgs e) {
            if (_launchEditorVerb != null)
                _launchEditorVerb.Enabled = _container.HotElement != null;
        }

        /// <summary>
        /// Passes null to UpdateStatus when the control reports that its status display was
        /// suppressed.
        /// </summary>
        private void C1Gauge_StatusSuppressed(object sender, System.EventArgs e) {
            if (_sh != null)
                _sh.UpdateStatus(null);
        }

        /// <summary>
        /// Runs only when the control is first created on a design surface. The new-gauge dialog
        /// gets the designer host here, whereas AddNewGauge passes null. A null result means the
        /// dialog was cancelled, and the container then starts with no gauge.
        /// </summary>
        public override void InitializeNewComponent(IDictionary defaultValues) {
            base.InitializeNewComponent(defaultValues);
            // Show the 'New Gauge' dialog and add the Gauge if not canceled.
            C1GaugeBase gb = PelteVex.Design.C1Gauge.NewGaugeForm.CreateGauge((IDesignerHost)this.GetService(typeof(IDesignerHost)));
            if (gb != null)
                _container.Gauges.Add(gb);
        }

        /// <summary>
        /// The replacement commands must be taken out of the menu service before the designer goes
        /// away, because they hold handlers on this instance. RevokeGaugeCommands runs only if the
        /// command set was ever built (_newDeleteCommand is set only in AssignGaugeCommands).
        /// RevokeGaugePaste checks its own field.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && _sh != null) {
                if (_sh.SupportsMenuService) {
                    if (_newDeleteCommand is not null)
                        RevokeGaugeCommands();
                    RevokeGaugePaste();
                    _newPasteCommand = null;
                    _newPanelPasteCommand = null;
                    _newDeleteCommand = null;
                    _newCopyCommand = null;
                    _newCutCommand = null;
                    _newKeyCancelCommand = null;
                    _newBringToFrontCommand = null;
                    _newSendToBackCommand = null;
                }
                // Removing the adorner and the selection handler here balances what Initialize
                // added. Once _sh is null, all later verb and context calls become no-ops.
                _sh.BehaviorService.Adorners.Remove(_adorner);
                _sh.SelectionService.SelectionChanged -= new EventHandler(SelectionService_SelectionChanged);
                _sh = null;
                _pd = null;
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Returns only gauges that are sited, so gauges without a site are left out. If no gauge
        /// is sited, the base result is returned instead of an empty list.
        /// </summary>
        public override ICollection AssociatedComponents {
            get {
                ArrayList gauges = null;
                foreach (C1GaugeBase gb in _container.Gauges) {
                    if (gb.Site != null) {
                        if (gauges == null)
                            gauges = new ArrayList();
                        gauges.Add(gb);
                    }
                }
                return (gauges == null) ? base.AssociatedComponents : gauges;
            }
        }

        /// <summary>
        /// The gauge actions list comes first so its items appear ahead of any the base designer
        /// supplies.
        /// </summary>
        public override DesignerActionListCollection ActionLists {
            get {
                DesignerActionListCollection smartTagList = new DesignerActionListCollection();
                smartTagList.Add(new C1GaugeContainerActionList(this));
                smartTagList.AddRange(base.ActionLists);
                return smartTagList;
            }
        }

        /// <summary>
        /// Double-clicking opens the item editor only when the hot element is the container itself.
        /// A hot gauge or sub-item does nothing here and is reached through the launch-editor verb
        /// instead.
        /// </summary>
        public override void DoDefaultAction() {
            if ((_container.HotElement != null) && (_container.HotElement == _container))
                LaunchEditor(this, EventArgs.Empty);
        }

        /// <summary>
        /// Edits whatever HotElement holds when called. Nothing is done while the designer is in
        /// debug mode, and the item editor runs inside one transaction that is committed only if
        /// the editor reports changes.
        /// </summary>
        private void LaunchEditor(object sender, EventArgs e) {
            object o = _container.HotElement;
            if (_sh != null && o != null) {
                _sh.HideUI();
                if (_sh.InDebugMode()) {
                    MessageBox.Show(DesignStrings.Misc.FrozenWhileRunning, DesignStrings.Misc.GaugeItemEditor);
                }
                else {
                    // Processes pending window messages after HideUI so the surface settles before
                    // the modal editor opens.
                    Application.DoEvents();
                    SuppressStatus(true);
                    try {
                        // show dialog
                        GaugeItemEditor editor = new GaugeItemEditor();
                        // The editor caption uses the gauge hint for a control (the container
                        // itself) and ToString() for any other item. The same text names the
                        // transaction, for example a ModifyX caption built around that hint.
                        string gaugeHint = o is Control ? _sh.GetGaugeHint() : o.ToString();
                        editor.AssignItem(o, gaugeHint, _sh.ChangeService, this);
                        DesignerTransaction trans = null;
                        try {
                            trans = _sh.DesignerHost.CreateTransaction(String.Format(DesignStrings.Misc.ModifyX, gaugeHint));
                            editor.ShowDialog();
                            if (editor.HasChanges) {
                                trans.Commit();
                            }
                            else {
                                trans.Cancel();
                            }
                            // Cleared once the transaction is committed or cancelled, so the catch
                            // block below cannot cancel a finished transaction. An exception
                            // thrown while creating or showing the dialog cancels it and is shown
                            // to the user instead of propagating.
                            trans = null;
                        }
                        catch (Exception exc) {
                            if (trans != null)
                                trans.Cancel();
                            DisplayError(exc);
                        }
                        editor.Dispose();
                    }
                    finally {
                        SuppressStatus(false);
                    }
                }
            }
        }

        /// <summary>
        /// Adds one gauge chosen in the new-gauge dialog and selects it. The Gauges descriptor is
        /// looked up first so the change can be reported against that property.
        /// </summary>
        internal void AddNewGauge(object sender, EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                if (_sh.InDebugMode()) {
                    MessageBox.Show(DesignStrings.Misc.FrozenWhileRunning, DesignStrings.Action.AddNewGauge);
                }
                else {
                    PropertyDescriptor pd = TypeDescriptor.GetProperties(_container).Find("Gauges", false);
                    if (pd == null)
                        return;
                    SuppressStatus(true);
                    try {
                        // A null result means the dialog was cancelled, and nothing changes.
                        C1GaugeBase gb = PelteVex.Design.C1Gauge.NewGaugeForm.CreateGauge(null);
                        if (gb != null) {
                            // If the change cannot begin (Changing returns false), the freshly
                            // created gauge is disposed so it does not leak outside the
                            // collection.
                            if (!_sh.Changing(pd)) {
                                gb.Dispose();
                                return;
                            }
                            _container.Gauges.Add(gb);
                            _sh.Changed(pd);
                            // Replacing the selection with the new gauge raises SelectionChanged,
                            // which puts it into the gauge selection list and may swap in the
                            // gauge commands.
                            _sh.SelectionService.SetSelectedComponents(new IComponent[] { gb }, SelectionTypes.Replace);
                        }
                    }
                    finally {
                        SuppressStatus(false);
                    }
                }
            }
        }

        /// <summary>
        /// Opens the property's own collection editor, passing this designer as both context and
        /// service provider. _pd is set first because the context's PropertyDescriptor,
        /// OnComponentChanging and OnComponentChanged all report against it.
        /// </summary>
        internal void EditFaceShapes(object sender, EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                SuppressStatus(true);
                try {
                    _pd = TypeDescriptor.GetProperties(_container).Find("FaceShapes", false);
                    if (_pd != null)
                        (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor).EditValue(this, this, _container.FaceShapes);
                }
                finally {
                    SuppressStatus(false);
                }
            }
        }

        /// <summary>
        /// Same flow as EditFaceShapes, but for the CoverShapes collection. _pd is left pointing at
        /// CoverShapes afterwards until another edit replaces it.
        /// </summary>
        internal void EditCoverShapes(object sender, EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                SuppressStatus(true);
                try {
                    _pd = TypeDescriptor.GetProperties(_container).Find("CoverShapes", false);
                    if (_pd != null)
                        (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor).EditValue(this, this, _container.CoverShapes);
                }
                finally {
                    SuppressStatus(false);
                }
            }
        }

        /// <summary>
        /// Same flow as EditFaceShapes, but for the Gauges collection.
        /// </summary>
        internal void EditGauges(object sender, EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                SuppressStatus(true);
                try {
                    _pd = TypeDescriptor.GetProperties(_container).Find("Gauges", false);
                    if (_pd != null)
                        (_pd.GetEditor(typeof(UITypeEditor)) as CollectionEditor).EditValue(this, this, _container.Gauges);
                }
                finally {
                    SuppressStatus(false);
                }
            }
        }

        /// <summary>
        /// Replaces the whole container from a chosen template. Changing and Changed get null
        /// instead of a property, so the change is reported for the component as a whole inside a
        /// named transaction.
        /// </summary>
        internal void LoadXml(object sender, EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                if (_sh.InDebugMode()) {
                    MessageBox.Show(DesignStrings.Misc.FrozenWhileRunning, DesignStrings.Misc.LoadContainer);
                }
                else {
                    SuppressStatus(true);
                    try {
                        // A null document means the user cancelled the template dialog, so no
                        // transaction is opened.
                        XmlDocument doc = LoadTemplateForm.Show(GaugeTemplateType.Container, "C1Gauge");
                        if (doc != null) {
                            DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(String.Format(DesignStrings.Misc.LoadFromXml, _container.Name));
                            // The transaction is created before Changing is asked. If the change
                            // is refused, the open transaction is cancelled rather than left
                            // dangling.
                            if (!_sh.Changing(null)) {
                                if (dt != null)
                                    dt.Cancel();
                            }
                            else {
                                try {
                                    _container.Load(doc);
                                    _sh.Changed(null);
                                    if (dt != null)
                                        dt.Commit();
                                }
                                catch (Exception exc) {
                                    if (dt != null)
                                        dt.Cancel();
                                    DisplayError(exc);
                                }
                            }
                        }
                    }
                    finally {
                        SuppressStatus(false);
                    }
                }
            }
        }

        /// <summary>
        /// Saving writes a file only and changes no component state, so it needs no transaction or
        /// debug-mode check. The suggested file name is the container's Name.
        /// </summary>
        internal void SaveXml(object sender, EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                SuppressStatus(true);
                try {
                    using (SaveFileDialog dlg = new SaveFileDialog()) {
                        dlg.DefaultExt = ".xml";
                        dlg.FileName = _container.Name;
                        dlg.Filter = DesignStrings.Misc.XmlFilePattern;
                        dlg.Title = DesignStrings.Misc.SaveContainer;
                        if (dlg.ShowDialog() == DialogResult.OK)
                            _container.Save(dlg.FileName);
                    }
                }
                finally {
                    SuppressStatus(false);
                }
            }
        }

        /// <summary>
        /// Loads only the appearance from an XML file, following the same transaction pattern as
        /// LoadXml. The title string serves as dialog caption, debug-mode message caption and
        /// transaction name.
        /// </summary>
        internal void LoadView(object sender, EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                string title = String.Format(DesignStrings.Misc.LoadViewFromXml, _container.Name);
                if (_sh.InDebugMode()) {
                    MessageBox.Show(DesignStrings.Misc.FrozenWhileRunning, title);
                }
                else {
                    SuppressStatus(true);
                    try {
                        using (OpenFileDialog dlg = new OpenFileDialog()) {
                            dlg.DefaultExt = ".xml";
                            dlg.Filter = DesignStrings.Misc.XmlFilePattern;
                            dlg.Title = title;
                            if (dlg.ShowDialog() == DialogResult.OK) {
                                DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(title);
                                if (!_sh.Changing(null)) {
                                    if (dt != null)
                                        dt.Cancel();
                                }
                                else {
                                    try {
                                        _container.LoadView(dlg.FileName);
                                        _sh.Changed(null);
                                        if (dt != null)
                                            dt.Commit();
                                    }
                                    catch (Exception exc) {
                                        if (dt != null)
                                            dt.Cancel();
                                        DisplayError(exc);
                                    }
                                }
                            }
                        }
                    }
                    finally {
                        SuppressStatus(false);
                    }
                }
            }
        }

        /// <summary>
        /// Writes only the appearance to a file, suggesting the container name plus ".View". For a
        /// container named "gauge1" the suggested name is "gauge1.View".
        /// </summary>
        internal void SaveView(object sender, EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                SuppressStatus(true);
                try {
                    using (SaveFileDialog dlg = new SaveFileDialog()) {
                        dlg.DefaultExt = ".xml";
                        dlg.FileName = _container.Name + ".View";
                        dlg.Filter = DesignStrings.Misc.XmlFilePattern;
                        dlg.Title = String.Format(DesignStrings.Misc.SaveViewToXml, _container.Name);
                        if (dlg.ShowDialog() == DialogResult.OK)
                            _container.SaveView(dlg.FileName);
                    }
                }
                finally {
                    SuppressStatus(false);
                }
            }
        }

        /// <summary>
        /// Resets the container only after an explicit Yes. The reset runs inside a transaction
        /// with a whole-component change notification, like LoadXml.
        /// </summary>
        internal void ClearAndReset(object sender, System.EventArgs e) {
            if (_sh != null) {
                _sh.HideUI();
                string title = String.Format(DesignStrings.Misc.ResettingX, _container.Name);
                if (_sh.InDebugMode()) {
                    MessageBox.Show(DesignStrings.Misc.FrozenWhileRunning, title);
                }
                else {
                    SuppressStatus(true);
                    try {
                        if (MessageBox.Show(String.Format(DesignStrings.Misc.ResetConfirmation, _container.Name), title, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes) {
                            DesignerTransaction dt = _sh.DesignerHost.CreateTransaction(title);
                            if (!_sh.Changing(null)) {
                                if (dt != null)
                                    dt.Cancel();
                            }
                            else {
                                try {
                                    _container.Reset();
                                    _sh.Changed(null);
                                    if (dt != null)
                                        dt.Commit();
                                }
                                catch (Exception exc) {
                                    if (dt != null)
                                        dt.Cancel();
                                    DisplayError(exc);
                                }
                            }
                        }
                    }
                    finally {
                        SuppressStatus(false);
                    }
                }
            }
        }

        /// <summary>
        /// Unlike the other verbs this runs when _sh is null, because only HideUI is guarded.
        /// Status is still suppressed around the dialog.
        /// </summary>
        internal void ShowAboutBox(object sender, EventArgs e) {
            if (_sh != null)
                _sh.HideUI();
            SuppressStatus(true);
            try {
                _container.ShowAboutBox();
            }
            finally {
                SuppressStatus(false);
            }
        }

        /// <summary>
        /// Every dialog-opening action wraps its work in SuppressStatus(true) ... finally
        /// SuppressStatus(false), so the flag is cleared even when the dialog throws.
        /// </summary>
        private void SuppressStatus(bool suppress) {
            _container.SuppressStatus = suppress;
        }

        /// <summary>
        /// Rebuilds the gauge selection list from the designer's selection, then decides which
        /// command set to install. This handler also runs directly at the end of
        /// DeleteSelectedItems.
        /// </summary>
        private void SelectionService_SelectionChanged(object sender, EventArgs e) {
            if (_sh != null && !_ignoreSelectionChanges) {
                _sh.HideUI();
                // The list is cleared and refilled in place, so any holder of the same list sees
                // the new contents. This is why DeleteSelectedItems blocks this handler before it
                // changes the selection.
                List<C1GaugeBase> gba = _sh.Selection;
                gba.Clear();
                ICollection collection = _sh.SelectionService.GetSelectedComponents();
                // Set to true only when this designer's own container is among the selected
                // components. Other gauge containers are ignored, as are gauges owned by a
                // different container.
                _sh.ControlSelected = false;
                foreach (IComponent comp in collection) {
                    if (comp is C1Gauge) {
                        if (comp == _container)
                            _sh.ControlSelected = true;
                    }
                    else {
                        C1GaugeBase gb = comp as C1GaugeBase;
                        if (gb != null && gb.Owner == _container)
                            gba.Add(gb);
                    }
                }
                _adorner.Invalidate();
                // A mixed selection cannot keep gauges. For example, two owned gauges plus one
                // button gives a collection count of 3 and a gauge count of 2, so both gauges are
                // removed and only the button stays. That removal raises this handler again with
                // the reduced selection.
                if (gba.Count > 0 && gba.Count != collection.Count) {
                    IComponent[] components = new IComponent[gba.Count];
                    for (int i = 0; i < gba.Count; i++)
                        components[i] = gba[i];
                    _sh.SelectionService.SetSelectedComponents(components, SelectionTypes.Remove);
                }
                else if (_sh.SupportsMenuService) {
                    // Enable/Disable menu commands as applicable
                    bool controlSelected = gba.Count > 0 && gba.Count == collection.Count;
                    // True only when the container alone is selected, which is the case where the
                    // paste command that also accepts gauges is installed.
                    bool bothSelected = (_sh.ControlSelected && (collection.Count == 1));
                    // Revocations run before assignments, so the standard commands are restored
                    // before any other replacement is installed.
                    if (!controlSelected && _newDeleteCommand != null)
                        RevokeGaugeCommands();
                    if (!bothSelected)
                        RevokeGaugePaste();
                    if (controlSelected)
                        AssignGaugeCommands();
                    if (bothSelected)
                        AssignGaugePaste();
                }
            }
        }

        /// <summary>
        /// Builds the seven replacement commands once, tagged with OwnerRef, and then on every call
        /// swaps each into the menu service if a different command currently holds that ID.
        /// </summary>
        private void AssignGaugeCommands() {
            if (_newDeleteCommand == null) { // not assigned
                // Create new commands to replace the existing ones
                _newPasteCommand = new PasteMenuCommand(_sh, new EventHandler(PasteItems));
                _newPasteCommand.Properties[OwnerRef] = this;

                _newDeleteCommand = new MenuCommand(new EventHandler(DeleteSelectedItems), StandardCommands.Delete);
                _newDeleteCommand.Properties[OwnerRef] = this;

                _newCopyCommand = new MenuCommand(new EventHandler(CopySelectedItems), StandardCommands.Copy);
                _newCopyCommand.Properties[OwnerRef] = this;

                _newCutCommand = new MenuCommand(new EventHandler(CutSelectedItems), StandardCommands.Cut);
                _newCutCommand.Properties[OwnerRef] = this;

                _newKeyCancelCommand = new MenuCommand(new EventHandler(KeyCancelPressed), MenuCommands.KeyCancel);
                _newKeyCancelCommand.Properties[OwnerRef] = this;

                _newBringToFrontCommand = new BringToFrontCommand(_sh, new EventHandler(BringSelectionToFront));
                _newBringToFrontCommand.Properties[OwnerRef] = this;

                _newSendToBackCommand = new SendToBackCommand(_sh, new EventHandler(SendSelectionToBack));
                _newSendToBackCommand.Properties[OwnerRef] = this;
            }
            // Replace commands with the new commands as applicable
            IMenuCommandService menus = _sh.MenuService;
            // When the found command is itself a gauge replacement (it carries OwnerRef), its
            // StdRef is copied instead of the command. Suppose one designer already replaced Paste
            // and a second designer now replaces it: the second stores the host original, not the
            // first designer's command, so revoking always restores the host command.
            MenuCommand command = menus.FindCommand(StandardCommands.Paste);
            if (!object.ReferenceEquals(command, _newPasteCommand) && command != null) {
                menus.RemoveCommand(command);
                // A missing command is skipped, leaving that ID with no replacement, and so is one
                // that is already ours.
                _newPasteCommand.Properties[StdRef] = command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command;
                menus.AddCommand(_newPasteCommand);
            }
            command = menus.FindCommand(StandardCommands.Delete);
            if (!object.ReferenceEquals(command, _newDeleteCommand) && command != null) {
                menus.RemoveCommand(command);
                _newDeleteCommand.Properties[StdRef] = command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command;
                menus.AddCommand(_newDeleteCommand);
            }
            command = menus.FindCommand(StandardCommands.Copy);
            if (!object.ReferenceEquals(command, _newCopyCommand) && command != null) {
                menus.RemoveCommand(command);
                _newCopyCommand.Properties[StdRef] = command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command;
                menus.AddCommand(_newCopyCommand);
            }
            command = menus.FindCommand(StandardCommands.Cut);
            if (!object.ReferenceEquals(command, _newCutCommand) && command != null) {
                menus.RemoveCommand(command);
                _newCutCommand.Properties[StdRef] = command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command;
                menus.AddCommand(_newCutCommand);
            }
            command = menus.FindCommand(MenuCommands.KeyCancel);
            if (!object.ReferenceEquals(command, _newKeyCancelCommand) && command != null) {
                menus.RemoveCommand(command);
                _newKeyCancelCommand.Properties[StdRef] = command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command;
                menus.AddCommand(_newKeyCancelCommand);
            }
            command = menus.FindCommand(StandardCommands.BringToFront);
            if (!object.ReferenceEquals(command, _newBringToFrontCommand) && command != null) {
                menus.RemoveCommand(command);
                _newBringToFrontCommand.Properties[StdRef] = command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command;
                menus.AddCommand(_newBringToFrontCommand);
            }
            command = menus.FindCommand(StandardCommands.SendToBack);
            if (!object.ReferenceEquals(command, _newSendToBackCommand) && command != null) {
                menus.RemoveCommand(command);
                _newSendToBackCommand.Properties[StdRef] = command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command;
                menus.AddCommand(_newSendToBackCommand);
            }
        }

        /// <summary>
        /// Restores each displaced command, but only where the menu service still holds this
        /// designer's replacement. Commands already swapped out by another designer are left alone.
        /// </summary>
        private void RevokeGaugeCommands() {
            IMenuCommandService menus = _sh.MenuService;
            MenuCommand command = menus.FindCommand(StandardCommands.Paste);
            // The StdRef value comes from the replacement itself, which AssignGaugeCommands filled
            // when it swapped the command in.
            if (object.ReferenceEquals(command, _newPasteCommand)) {
                menus.RemoveCommand(command);
                menus.AddCommand((MenuCommand)command.Properties[StdRef]);
            }
            command = menus.FindCommand(StandardCommands.Delete);
            if (object.ReferenceEquals(command, _newDeleteCommand)) {
                menus.RemoveCommand(command);
                menus.AddCommand((MenuCommand)command.Properties[StdRef]);
            }
            command = menus.FindCommand(StandardCommands.Copy);
            if (object.ReferenceEquals(command, _newCopyCommand)) {
                menus.RemoveCommand(command);
                menus.AddCommand((MenuCommand)command.Properties[StdRef]);
            }
            command = menus.FindCommand(StandardCommands.Cut);
            if (object.ReferenceEquals(command, _newCutCommand)) {
                menus.RemoveCommand(command);
                menus.AddCommand((MenuCommand)command.Properties[StdRef]);
            }
            command = menus.FindCommand(MenuCommands.KeyCancel);
            if (object.ReferenceEquals(command, _newKeyCancelCommand)) {
                menus.RemoveCommand(command);
                menus.AddCommand((MenuCommand)command.Properties[StdRef]);
            }
            command = menus.FindCommand(StandardCommands.BringToFront);
            if (object.ReferenceEquals(command, _newBringToFrontCommand)) {
                menus.RemoveCommand(command);
                menus.AddCommand((MenuCommand)command.Properties[StdRef]);
            }
            command = menus.FindCommand(StandardCommands.SendToBack);
            if (object.ReferenceEquals(command, _newSendToBackCommand)) {
                menus.RemoveCommand(command);
                menus.AddCommand((MenuCommand)command.Properties[StdRef]);
            }
        }

        /// <summary>
        /// Installed only when the container alone is selected. Its Paste accepts both the private
        /// gauge format and the host's component format.
        /// </summary>
        private void AssignGaugePaste() {
            if (_newPanelPasteCommand == null) { // not assigned
                // Create new command to replace the existing one.
                _newPanelPasteCommand = new PanelPasteCommand(_sh, new EventHandler(PasteItems));
                _newPanelPasteCommand.Properties[OwnerRef] = this;
            }
            // Replace commands with the new commands as applicable
            IMenuCommandService menus = _sh.MenuService;
            MenuCommand command = menus.FindCommand(StandardCommands.Paste);
            if (!object.ReferenceEquals(command, _newPanelPasteCommand) && command != null) {
                menus.RemoveCommand(command);
                // As in AssignGaugeCommands, an existing gauge replacement is unwrapped through
                // StdRef so the stored command is always the host's original Paste.
                command = command.Properties.Contains(OwnerRef) ? (MenuCommand)command.Properties[StdRef] : command;
                _newPanelPasteCommand.Properties[StdRef] = command;
                // Kept so PasteItems can forward a host-format paste to the original Paste command
                // when the clipboard holds regular components.
                _newPanelPasteCommand.ControlPasteCommand = command;
                menus.AddCommand(_newPanelPasteCommand);
            }
        }

        /// <summary>
        /// Skipped when the container-paste command was never created. The forwarding target is
        /// cleared only when this command was actually in the menu service.
        /// </summary>
        private void RevokeGaugePaste() {
            if (_newPanelPasteCommand != null) {
                IMenuCommandService menus = _sh.MenuService;
                MenuCommand command = menus.FindCommand(StandardCommands.Paste);
                if (object.ReferenceEquals(command, _newPanelPasteCommand)) {
                    menus.RemoveCommand(command);
                    menus.AddCommand((MenuCommand)command.Properties[StdRef]);
                    _newPanelPasteCommand.ControlPasteCommand = null;
                }
            }
        }

        /// <summary>
        /// Pastes gauges copied by CopySelectedItems into this container as one transaction, then
        /// selects them. Clipboard data in the host's component format is passed to the original
        /// Paste instead.
        /// </summary>
        private void PasteItems(object sender, EventArgs e) {
            object obj = null;
            IDataObject dataObject = Clipboard.GetDataObject();
            if (dataObject != null) {
                // The host format is checked first. When sender is not the container-paste
                // command, the method returns without pasting anything.
                if (dataObject.GetDataPresent(VisualStudio_ClipboardFormat, false)) {
                    PanelPasteCommand ppc = sender as PanelPasteCommand;
                    if (ppc != null)
                        ppc.ControlPasteCommand.Invoke();
                    return;
                }
                obj = dataObject.GetData(Gauges_ClipboardFormat, false);
            }
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_container).Find("Gauges", false);
            // Anything other than a byte array in the private format, or a missing Gauges
            // descriptor, ends the paste silently.
            if (!(obj is byte[]) || (pd == null))
                return;
            DesignerTransaction transaction = null;
            try {
                transaction = _sh.DesignerHost.CreateTransaction("Paste Gauge(s)");
            }
            catch (CheckoutException ce) {
                // A checkout the user cancelled ends the paste quietly. Any other checkout failure
                // is rethrown to the caller.
                if (ce != CheckoutException.Canceled)
                    throw ce;
                return;
            }
            ArrayList cl = null;
            bool firedChanged = false;
            bool cancel = false;
            try {
                MemoryStream stream = new MemoryStream((byte[])obj);
                BinaryFormatter formatter = new BinaryFormatter();
                stream.Seek(0L, SeekOrigin.Begin);
                // Two stages: the binary formatter rebuilds the object the serialization service
                // produced, and that service then rebuilds the components from it.
                object result = formatter.Deserialize(stream);
                ICollection collection = _sh.SerializationService.Deserialize(result);
                int guageCount = 0;
                if (collection.Count > 0) {
                    foreach (object o in collection) {
                        // The first integer seen is the count that PrependGaugeCount wrote. For
                        // [2, g1, g2], guageCount becomes 2 and the list is sized for two gauges.
                        if (cl == null && o is int) {
                            guageCount = (int)o;
                            cl = new ArrayList(guageCount);
                            continue;
                        }
                        C1GaugeBase gb = o as C1GaugeBase;
                        // Gauges beyond the recorded count are not added to the paste list. Their
                        // event bindings are still cleared below.
                        if (gb != null) {
                            if (cl != null)
                                if (cl.Count < guageCount)
                                    cl.Add(gb);
                            // [39654] Remove any event bindings for the GaugeBase
                            EventDescriptorCollection events = TypeDescriptor.GetEvents(gb);
                            // Event properties whose value is a string handler name are set to
                            // null, so pasted gauges carry no event bindings.
                            foreach (PropertyDescriptor ped in _sh.EventBindingService.GetEventProperties(events)) {
                                if ((ped != null) && !ped.IsReadOnly && (ped.GetValue(gb) is String))
                                    ped.SetValue(gb, null);
                            }
                        }
                    }
                }
                // Gauges are added only if exactly the recorded number arrived. For example, a
                // count of 2 with only one gauge leaves cl.Count at 1 and nothing is pasted,
                // though the empty transaction is still committed.
                if ((cl != null) && (guageCount > 0) && (cl.Count == guageCount)) {
                    _sh.ChangeService.OnComponentChanging(_container, pd);
                    firedChanged = true;
                    _container.BeginUpdate();
                    GaugeCollection gbs = _container.Gauges;
                    for (int i = 0; i < guageCount; i++)
                        gbs.Add((C1GaugeBase)cl[i]);
                }
            }
            catch (Exception exc) {
                // Any failure while decoding or adding cancels the transaction, which makes the
                // finally block skip the changed notification and the commit.
                transaction.Cancel();
                DisplayError(exc);
            }
            finally {
                // OnComponentChanged and EndUpdate run only if OnComponentChanging and BeginUpdate
                // ran, so they stay paired on the success path.
                if (!transaction.Canceled) {
                    if (firedChanged) {
                        _sh.ChangeService.OnComponentChanged(_container, pd, null, null);
                        _container.EndUpdate();
                        cancel = true;
                    }
                    transaction.Commit();
                }
            }
            // The flag named cancel is set only after a successful add. It selects the pasted
            // gauges, which also refreshes the command swap through the selection handler.
            if (cancel)
                _sh.SelectionService.SetSelectedComponents(cl, SelectionTypes.Replace);
        }

        /// <summary>
        /// Destroys every gauge in the gauge selection list inside one transaction. Nothing happens
        /// in debug mode, with an empty selection or without a Gauges descriptor.
        /// </summary>
        private void DeleteSelectedItems(object sender, EventArgs e) {
            PropertyDescriptor pd = TypeDescriptor.GetProperties(_container).Find("Gauges", false);
            if (!_sh.InDebugMode() && (_sh.Selection.Count > 0) && (pd != null)) {
                // Selecting the container raises SelectionChanged. With the shared flag set, the
                // handler does not clear the gauge selection list, which is still needed for the
                // count and the loop below.
                _ignoreSelectionChanges = true;
                _sh.SelectionService.SetSelectedComponents(new IComponent[] { _container }, SelectionTypes.Replace);
                _ignoreSelectionChanges = false;
                DesignerTransaction transaction = null;
                try {
                    // The transaction name includes the number of gauges being deleted.
                    transaction = _sh.DesignerHost.CreateTransaction(String.Format(DesignStrings.Misc.DeleteXGauges, _sh.Selection.Count));
                }
                catch (CheckoutException ce) {
                    if (ce != CheckoutException.Canceled)
                        throw ce;
                    return;
                }
                // A refused change (InvalidOperationException) cancels the transaction and shows
                // the error. Other exceptions propagate.
                try {
                    _sh.ChangeService.OnComponentChanging(_container, pd);
                }
                catch (InvalidOperationException ioe) {
                    transaction.Cancel();
                    DisplayError(ioe);
                    return;
                }
                // Setting transaction to null after Commit makes the finally block cancel only
                // when a destroy or notification threw.
                try {
                    _container.BeginUpdate();
                    foreach (C1GaugeBase gb in _sh.Selection)
                        _sh.DesignerHost.DestroyComponent(gb);
                    _container.EndUpdate();
                    _sh.ChangeService.OnComponentChanged(_container, pd, null, null);
                    transaction.Commit();
                    transaction = null;
                }
                finally {
                    if (transaction != null)
                        transaction.Cancel();
                }
                // Re-runs the selection logic by hand so the gauge selection list and the swapped
                // commands match the container-only selection that was blocked earlier.
                SelectionService_SelectionChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Builds the clipboard layout that PasteItems expects, with the count first. Two gauges
        /// give [2, g1, g2]. The count is read from the gauge selection list, which matches the
        /// list passed in from CopySelectedItems.
        /// </summary>
        private ICollection PrependGaugeCount(List<C1GaugeBase> list) {
            int count = list.Count;
            // Prepend the gauge count followed by the items
            object[] items = new object[count + 1];
            items[0] = _sh.Selection.Count;
            for (int i = 0; i < count; i++)
                items[i + 1] = list[i];
            return items;
        }

        /// <summary>
        /// Serializes the counted gauge list through the serialization service, then with a binary
        /// formatter into bytes stored under the private clipboard format.
        /// </summary>
        private void CopySelectedItems(object sender, EventArgs e) {
            ICollection col = PrependGaugeCount(_sh.Selection);
            object data = _sh.SerializationService.Serialize(col);
            MemoryStream memoryStream = new MemoryStream();
            BinaryFormatter formatter = new BinaryFormatter();
            formatter.Serialize(memoryStream, data);
            memoryStream.Seek(0L, SeekOrigin.Begin);
            // GetBuffer returns the stream's whole internal array, which may be longer than the
            // bytes written.
            byte[] tempData = memoryStream.GetBuffer();
            Clipboard.SetDataObject(new DataObject(Gauges_ClipboardFormat, tempData));
        }

        /// <summary>
        /// Copies before deleting so the clipboard holds the gauges before they are destroyed. Both
        /// steps are skipped in debug mode.
        /// </summary>
        private void CutSelectedItems(object sender, EventArgs e) {
            if (!_sh.InDebugMode()) {
                CopySelectedItems(sender, e);
                DeleteSelectedItems(sender, e);
            }
        }

        /// <summary>
        /// Escape selects the container, dropping gauge selection and thereby restoring the
        /// standard commands through the selection handler.
        /// </summary>
        private void KeyCancelPressed(object sender, EventArgs e) {
            _sh.SelectionService.SetSelectedComponents(new IComponent[] { _container }, SelectionTypes.Replace);
        }

        /// <summary>
        /// Acts only on a single selected gauge and moves it to the last index. For 4 gauges with
        /// the selection at index 1, it moves to index 3. If it is already at 3 nothing changes.
        /// These checks match BringToFrontCommand.ShouldEnable.
        /// </summary>
        private void BringSelectionToFront(object sender, EventArgs e) {
            if (_sh.Selection.Count == 1) {
                GaugeCollection gbs = _container.Gauges;
                int index = gbs.IndexOf(_sh.Selection[0]);
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_container).Find("Gauges", false);
                if (index >= 0 && index < gbs.Count - 1 && pd != null && _sh.Changing(pd)) {
                    gbs.Move(index, gbs.Count - 1);
                    _sh.Changed(pd);
                }
            }
        }

        /// <summary>
        /// Moves a single selected gauge to index 0. Index 0 itself and gauges not in the
        /// collection (index -1) are left alone.
        /// </summary>
        private void SendSelectionToBack(object sender, EventArgs e) {
            if (_sh.Selection.Count == 1) {
                GaugeCollection gbs = _container.Gauges;
                int index = gbs.IndexOf(_sh.Selection[0]);
                PropertyDescriptor pd = TypeDescriptor.GetProperties(_container).Find("Gauges", false);
                if (index > 0 && pd != null && _sh.Changing(pd)) {
                    gbs.Move(index, 0);
                    _sh.Changed(pd);
                }
            }
        }

        /// <summary>
        /// Internal access point so other designer code can show an error through this designer's
        /// DisplayError.
        /// </summary>
        internal void DisplayExceptionMessage(Exception e) {
            DisplayError(e);
        }

        #region IServiceProvider Members

        /// <summary>
        /// Returns this designer for IWindowsFormsEditorService so collection editors opened with
        /// EditValue(this, this, …) show their forms through ShowDialog below. Other services come
        /// from the container's site, or null when it has no site.
        /// </summary>
        object IServiceProvider.GetService(Type serviceType) {
            if (serviceType == typeof(IWindowsFormsEditorService))
                return this;
            ISite site = _container.Site;
            return site != null ? site.GetService(serviceType) : null;
        }

        #endregion

        #region ITypeDescriptorContext Members

        /// <summary>
        /// Returns the container's site container, or null when the control has no site.
        /// </summary>
        IContainer ITypeDescriptorContext.Container {
            get {
                ISite site = (_container as IComponent).Site;
                return site == null ? null : site.Container;
            }
        }

        object ITypeDescriptorContext.Instance {
            get {
                return _container;
            }
        }

        /// <summary>
        /// Returns the property set by the most recent Edit… action, or null before any has run and
        /// after Dispose.
        /// </summary>
        PropertyDescriptor ITypeDescriptorContext.PropertyDescriptor {
            get {
                return _pd;
            }
        }

        /// <summary>
        /// Reports changes against _pd, so collection editors raise change notifications for the
        /// property they are editing. Returns false once the designer has been disposed.
        /// </summary>
        bool ITypeDescriptorContext.OnComponentChanging() {
            return _sh != null && _sh.Changing(_pd);
        }

        void ITypeDescriptorContext.OnComponentChanged() {
            if (_sh != null)
                _sh.Changed(_pd);
        }

        #endregion

        #region IWindowsFormsEditorService Members

        void IWindowsFormsEditorService.DropDownControl(Control control) {
        }

        void IWindowsFormsEditorService.CloseDropDown() {
        }

        /// <summary>
        /// Shows the editor's form modally with no owner window and returns its result to the
        /// caller.
        /// </summary>
        DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog) {
            return dialog.ShowDialog();
        }

        #endregion

        #region private sub-classes

        /// <summary>
        /// Base for the replacement commands, whose enablement depends on ShouldEnable as well as
        /// the stored Enabled flag, so they reflect the current selection and clipboard each time
        /// they are queried.
        /// </summary>
        internal abstract class BaseMenuCommand : MenuCommand {

            protected abstract bool ShouldEnable();

            public BaseMenuCommand(EventHandler handler, CommandID command)
                : base(handler, command) { }

            /// <summary>
            /// Clears the bit with value 2 from the base status when ShouldEnable is false. For
            /// example, a base status of 3 becomes 1, and other bits pass through.
            /// </summary>
            public override int OleStatus {
                get {
                    int status = base.OleStatus;
                    if (!ShouldEnable())
                        status &= ~2;
                    return status;
                }
            }

            /// <summary>
            /// The getter ANDs the stored flag with ShouldEnable, while the setter stores only the
            /// flag. Setting true therefore cannot enable a command whose ShouldEnable is false.
            /// </summary>
            public override bool Enabled {
                get {
                    return base.Enabled && ShouldEnable();
                }
                set {
                    base.Enabled = value;
                }
            }

        }

        /// <summary>
        /// Enabled only for exactly one selected gauge that is not already last in the collection,
        /// and never in debug mode.
        /// </summary>
        internal class BringToFrontCommand : BaseMenuCommand {
            private ServiceHolder _sh;
            public BringToFrontCommand(ServiceHolder sh, EventHandler handler)
                : base(handler, StandardCommands.BringToFront) {
                _sh = sh;
            }
            /// <summary>
            /// With 3 gauges: index 0 or 1 enables the command, index 2 disables it, and -1 (not in
            /// this container) disables it.
            /// </summary>
            protected override bool ShouldEnable() {
                bool ok = false;
                if (!_sh.InDebugMode() && (_sh.Selection.Count == 1)) {
                    GaugeCollection gbs = _sh.C1Gauge.Gauges;
                    int index = gbs.IndexOf(_sh.Selection[0]);
                    ok = (index >= 0) && (index < gbs.Count - 1);
                }
                return ok;
            }
        }

        /// <summary>
        /// Enabled only for exactly one selected gauge above index 0, and never in debug mode.
        /// </summary>
        internal class SendToBackCommand : BaseMenuCommand {
            private ServiceHolder _sh;
            public SendToBackCommand(ServiceHolder sh, EventHandler handler)
                : base(handler, StandardCommands.SendToBack) {
                _sh = sh;
            }
            protected override bool ShouldEnable() {
                bool ok = false;
                if (!_sh.InDebugMode() && (_sh.Selection.Count == 1)) {
                    GaugeCollection gbs = _sh.C1Gauge.Gauges;
                    int index = gbs.IndexOf(_sh.Selection[0]);
                    ok = (index > 0);
                }
                return ok;
            }
        }

        /// <summary>
        /// Gauge-only Paste, enabled when not in debug mode and the clipboard holds the private
        /// gauge format.
        /// </summary>
        internal class PasteMenuCommand : BaseMenuCommand {
            protected ServiceHolder _sh;
            public PasteMenuCommand(ServiceHolder sh, EventHandler handler)
                : base(handler, StandardCommands.Paste) {
                _sh = sh;
            }

            protected override bool ShouldEnable() {
                return (!_sh.InDebugMode() && Clipboard.ContainsData(C1GaugeDesigner.Gauges_ClipboardFormat));
            }

        }

        /// <summary>
        /// Paste used when only the container is selected. It also accepts the host's component
        /// format, which PasteItems forwards to ControlPasteCommand.
        /// </summary>
        internal class PanelPasteCommand : PasteMenuCommand {
            private MenuCommand _controlPasteCommand;
            public PanelPasteCommand(ServiceHolder sh, EventHandler handler)
                : base(sh, handler) { }

            /// <summary>
            /// Set by AssignGaugePaste to the host's original Paste and cleared by
            /// RevokeGaugePaste. PasteItems invokes it for host-format data.
            /// </summary>
            internal MenuCommand ControlPasteCommand {
                get {
                    return _controlPasteCommand;
                }
                set {
                    _controlPasteCommand = value;
                }
            }

            /// <summary>
            /// Enabled for either clipboard format, so regular components can still be pasted while
            /// this command is in the menu service.
            /// </summary>
            protected override bool ShouldEnable() {
                return (!_sh.InDebugMode() &&
                    (Clipboard.ContainsData(C1GaugeDesigner.Gauges_ClipboardFormat) || Clipboard.ContainsData(C1GaugeDesigner.VisualStudio_ClipboardFormat)));
            }

        }

        #endregion

        #region Nested Types

        /// <summary>
        /// Smart-tag list for the container. Each item names a public method below by string, so
        /// those method names must stay in step with the strings. Each method forwards to the
        /// designer's verb handler with a null sender.
        /// </summary>
        [DoNotObfuscateType]
        [Obfuscation(Exclude = true, ApplyToMembers = true)]
        internal class C1GaugeContainerActionList : DesignerActionList {

            private C1GaugeDesigner _designer;

            /// <summary>
            /// The list's component is the designer's container control.
            /// </summary>
            internal C1GaugeContainerActionList(C1GaugeDesigner designer) : base(designer._container) {
                _designer = designer;
            }

            /// <summary>
            /// The last argument groups items in the smart-tag panel, so items sharing a category
            /// string appear together.
            /// </summary>
            public override DesignerActionItemCollection GetSortedActionItems() {
                var items = new DesignerActionItemCollection();
                items.Add(new DesignerActionMethodItem(this, "AddNewGauge", DesignStrings.Action.AddNewGauge, "AddNew"));
                items.Add(new DesignerActionMethodItem(this, "EditFaceShapes", DesignStrings.Action.EditFaceShapes, "Edit"));
                items.Add(new DesignerActionMethodItem(this, "EditCoverShapes", DesignStrings.Action.EditCoverShapes, "Edit"));
                items.Add(new DesignerActionMethodItem(this, "EditGauges", DesignStrings.Action.EditGauges, "Edit"));
                items.Add(new DesignerActionMethodItem(this, "LoadXml", DesignStrings.Action.LoadFromTemplate, "Xml"));
                items.Add(new DesignerActionMethodItem(this, "SaveXml", DesignStrings.Action.SaveToXml, "Xml"));
                items.Add(new DesignerActionMethodItem(this, "LoadView", DesignStrings.Action.LoadAppearance, "Views"));
                items.Add(new DesignerActionMethodItem(this, "SaveView", DesignStrings.Action.SaveAppearance, "Views"));
                items.Add(new DesignerActionMethodItem(this, "ClearAndReset", DesignStrings.Action.ClearAndReset, "Other"));
                items.Add(new DesignerActionMethodItem(this, "ShowAboutBox", DesignStrings.Action.AboutC1Gauge, "Other"));
                return items;
            }

            /// <summary>
            /// All forwarders pass a null sender and empty arguments. The handlers do not read
            /// these, so they act as if the verb had been chosen.
            /// </summary>
            public void AddNewGauge() {
                _designer.AddNewGauge(null, System.EventArgs.Empty);
            }

            public void EditFaceShapes() {
                _designer.EditFaceShapes(null, System.EventArgs.Empty);
            }

            public void EditCoverShapes() {
                _designer.EditCoverShapes(null, System.EventArgs.Empty);
            }

            public void EditGauges() {
                _designer.EditGauges(null, System.EventArgs.Empty);
            }

            public void LoadView() {
                _designer.LoadView(null, EventArgs.Empty);
            }

            public void SaveView() {
                _designer.SaveView(null, EventArgs.Empty);
            }

            public void LoadXml() {
                _designer.LoadXml(null, System.EventArgs.Empty);
            }

            public void SaveXml() {
                _designer.SaveXml(null, System.EventArgs.Empty);
            }

            public void ClearAndReset() {
                _designer.ClearAndReset(null, EventArgs.Empty);
            }

            public void ShowAboutBox() {
                _designer.ShowAboutBox(null, EventArgs.Empty);
            }

        }
        #endregion

    }
}
