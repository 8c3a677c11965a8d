/*
 * Main window logic for a theme editor. It wires the file, help and form-preview commands to the
 * shared ThemeHandler and forwards ribbon actions to the theme tree control ttcMain, which does
 * the find, filter, insert, paste and value edits. On every idle pass it re-derives the enabled,
 * pressed and tooltip state of the ribbon items. As the focused tree item changes, it swaps
 * preview controls inside a scrolling panel and remembers the last preview chosen for each item.
 * ThemeHandler events rebuild the caption, the section and filter menus and the undo/redo
 * drop-downs. A start page covers the editor until it raises Done, and an unhandled-exception hook
 * tries to auto-save the theme to a numbered file before reporting the error.
 */
using System;
using System.Collections.Generic;
using C1.Win.Themes;

namespace GardeRel {
    using SmartAssembly.Attributes;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;
    using GardeRel.Classes;
    using GardeRel.Controls;
    using GardeRel.Controls.PreviewControls;
    using GardeRel.Controls.ThemeTree;
    using GardeRel.Dialogs;
    using GardeRel.Forms;
    using GardeRel.PreviewForm;
    using GardeRel.Utils;
    using C1.Win.Calendar;
    using C1.Win.Command;
    using C1.Win.Ribbon;
    using C1.Win.Localization;
    using CommandStateQueryEventArgs = C1.Win.Command.CommandStateQueryEventArgs;
    using CommandStateQueryEventHandler = C1.Win.Command.CommandStateQueryEventHandler;

    /// <summary>
    /// Theme Designer main window.
    /// </summary>
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    [EndUserLocalizeOptions]
    public partial class MainForm : BaseRibbonForm {
        /// <summary>
        /// Auto-save file name pattern: {0} is a sequence number and {1} the extension.
        /// CurrentDomain_UnhandledException formats it with a counter and "c1theme"; for example 1
        /// gives GardeRelAutoSave1.c1theme.
        /// </summary>
        const string c_ExceptionFileName = "GardeRelAutoSave{0}.{1}";

        const string tooltipHtml = @"<table><tr>
  <td><parm></parm></td>
  <td><b><parm>@-@caption@-@</parm></b></td>
</tr></table>
<parm></parm>
<div style='margin:1 12'><parm>@-@tooltip@-@</parm></div>
<parm></parm>
<table><tr>
  <td><parm></parm></td>
  <td><b><parm></parm></b></td>
</tr></table>";
        /// <summary>
        /// Selects which separate preview window DoPreview opens. It is also the key in
        /// _previewForms, so each kind of window is created at most once and then reused.
        /// </summary>
        enum PreviewType {
            CalviNix,
            C1Ribbon
        }
        public static MainForm Instance;
        private bool _activePreview;
        /// <summary>
        /// Remembers, per theme item, the preview last shown for it. Entries are written when focus
        /// leaves an item (or when auto-switch is turned off) and read back when that item is shown
        /// again.
        /// </summary>
        private Dictionary<ThemeItemDesignerInfo, PreviewInfo> _activePreviewHistory = new Dictionary<ThemeItemDesignerInfo, PreviewInfo>();
        private ThemeItemDesignerInfo _curThemeItemInfo;
        /// <summary>
        /// Preview whose control is currently shown, or about to be. ShowPreviewControl reads its
        /// Caption and Params, so it must be set before that call.
        /// </summary>
        private PreviewInfo _curPreviewInfo;
        /// <summary>
        /// Defaults to the first enum value, CalviNix, so that preview command reports itself as
        /// pressed even before any preview window has been opened.
        /// </summary>
        private PreviewType _lastPreviewType;
        private Dictionary<PreviewType, IPreviewForm> _previewForms = new Dictionary<PreviewType, IPreviewForm>();
        /// <summary>
        /// Smallest size the preview control is given. When pnlPreviewContainer is smaller, the
        /// control keeps this size and the panel's AutoScroll adds scroll bars.
        /// </summary>
        private Size _minPreviewAreaSize = new Size(850, 550);
        /// <summary>
        /// Re-entrancy guard for UpdateMinPreviewAreaSize. Calling SetBounds on the preview can
        /// raise Layout on its container, which would call the method again.
        /// </summary>
        private int _updateMinPreviewAreaSizeCounter;
        private PreviewMessageFilter _previewMessageFilter;
        /// <summary>
        /// True means the preview follows the focused tree item. False means the gallery lists
        /// every preview and the user picks one.
        /// </summary>
        private bool _autoSwitchPreview = true;
        private bool _showBaseThemePropertiesEditor;
        [EndUserLocalizeOptions(true)]
        private ThemePreviewBase _curPreviewControl;
        [EndUserLocalizeOptions(true)]
        private StartPageControl _startPageControl;
        /// <summary>
        /// Position used by the main Add button. Each successful insert with an explicit position
        /// replaces it, so the split button repeats the last position used; it starts as Any.
        /// </summary>
        private InsertActions _defaultNewThemeItemPosition = InsertActions.Any;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainForm"/> class.
        /// </summary>
        public MainForm() {
            // Designer fields must exist before localization and the event wiring below touch
            // them.
            InitializeComponent();
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(MainForm));

            // Each time the ribbon gives the find box's hosted TextBox a new parent, it is given a
            // fresh, empty custom autocomplete source in suggest-append mode. AddTextBoxText fills
            // that collection as the user searches.
            rtbFindText.TextBox.ParentChanged += (s, e) => {
                if (rtbFindText.TextBox.AutoCompleteCustomSource != null) {
                    rtbFindText.TextBox.AutoCompleteCustomSource = new AutoCompleteStringCollection();
                    rtbFindText.TextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    rtbFindText.TextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }
            };
            // Same autocomplete setup for the filter text box, whose entries are added by
            // DoUpdateFilter through AddTextBoxText.
            rtbFilterText.TextBox.ParentChanged += (s, e) => {
                if (rtbFilterText.TextBox.AutoCompleteCustomSource != null) {
                    rtbFilterText.TextBox.AutoCompleteCustomSource = new AutoCompleteStringCollection();
                    rtbFilterText.TextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    rtbFilterText.TextBox.AutoCompleteMode = AutoCompleteMode.SuggestAppend;
                }
            };


            // Hides the application menu item that starts the batch re-create loop in
            // rbRecreate_Click and TtcMain_FocusedItemChanged.
            rbRecreate.Visible = false;
            // With no theme loaded, the title shows the application caption.
            UpdateCaption();

            // The preview header reads "none" until ShowPreviewControl receives a control.
            cspPreview.Text = string.Format(Strings.MainForm.PreviewCaptionFmt, Strings.None);
            cscContent.CollapsedToolTip = Strings.MainForm.ExpandBTP;
            cscContent.CollapsingToolTip = Strings.MainForm.CollapseBTP;

            // Logger must exist before OnAfterThemeAction is subscribed, because that handler
            // forwards every action to it.
            Logger = new ThemeLogger();

            // Theme lifecycle events keep the caption, section menus and undo lists in step. Every
            // undo stack change rebuilds the undo/redo drop-downs.
            if (ThemeHandler != null) {
                ThemeHandler.AfterThemeAction += OnAfterThemeAction;
                ThemeHandler.UndoActionAdd += OnUndoActionAdd;
            }

            ttcMain.ThemeHandler = ThemeHandler;

            cFileNew.Click += (s, e) => DoCreateNewTheme();
            cFileOpen.Click += (s, e) => DoOpen();
            cFileSave.Click += (s, e) => DoSave();
            // Each CommandStateQuery is polled by the command framework. Save, Save as, Close and
            // both form previews are enabled only while a theme is loaded.
            cFileSave.CommandStateQuery += (s, e) => e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null;
            cFileSaveAs.Click += (s, e) => DoSaveAs();
            cFileSaveAs.CommandStateQuery += (s, e) => e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null;
            cExit.Click += (s, e) => Close();
            cOptions.Click += (s, e) => Options();
            cAbout.Click += (s, e) => new C1.Util.Licensing.AppAboutForm(Strings.MainForm.NameInAboutBox).ShowDialog(this);
            // Shell execution hands the help address to the system's default handler instead of
            // treating it as an executable.
            cOnlineHelp.Click += (s, e) => System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo {
                FileName = Strings.Urls.OnlineHelp,
                UseShellExecute = true
            });

            // Both preview commands record the chosen kind in _lastPreviewType before opening the
            // window. The state queries below use that field to mark which kind is pressed.
            cFormPreviewForm.Click += rbViewCalviNixBased_Click;
            cFormPreviewRibbon.Click += rbViewC1RibbonBased_Click;

            cFormPreviewForm.CommandStateQuery += (s, e) => {
                e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null;
                e.Pressed = _lastPreviewType == PreviewType.CalviNix;
            };

            cFormPreviewRibbon.CommandStateQuery += (s, e) => {
                e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null;
                e.Pressed = _lastPreviewType == PreviewType.C1Ribbon;
            };

            cFileClose.CommandStateQuery += (s, e) => e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null;
            cFileClose.Click += (s, e) => { DoClose(); };

            // OnIdle refreshes all ribbon item states after each burst of UI messages. The
            // unhandled-exception hook tries to auto-save the theme before showing the error
            // dialog.
            Application.Idle += OnIdle;
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // One direct call with null arguments builds the recent-file list at startup; the
            // handler ignores its arguments.
            OnRecentFilesChanged(null, null);
            // We don't remove this event because this instance of MainForm will be used till the end of application execution
            DesignerData.RecentFilesChanged += OnRecentFilesChanged;

            // Must be created before ShowStartPage or ShowPreviewControl run, since both call
            // HideHighlight on it.
            _previewMessageFilter = new PreviewMessageFilter(this);

            SetDesignerTheme(DesignerData.DesignerTheme);
            rlblStatusText.Text = Strings.Ready;

            // Every layout pass of the preview host re-checks the preview control's size. The call
            // is not forced, so it returns early when the panel size has not changed.
            pnlPreviewContainer.Layout += pnlPreviewContainer_Layout;
        }

        private void MainForm_Shown(object sender, EventArgs e) {
            // The start page is shown first. A file named on the command line is then opened with
            // error display on, and the tree is attached to it if it is still empty.
            ShowStartPage();

            if (DesignerData.ProgramParams != null && !string.IsNullOrEmpty(DesignerData.ProgramParams.FileToOpen)) {
                DoOpen(DesignerData.ProgramParams.FileToOpen, true);
            }
        }

        private void MainForm_Load(object sender, EventArgs e) {
            // Puts keyboard focus in the theme tree and sets the minimize/maximize tooltip to
            // match the ribbon's current Minimized state.
            ActiveControl = ttcMain;
            UpdateMinimizeMaximize();
        }

        /// <summary>
        /// Shows the specified preview.
        /// </summary>
        /// <param name="previewInfo">Name of the preview.</param>
        public void ShowPreview(PreviewInfo previewInfo) {
            // Switches to a specific preview without changing _curThemeItemInfo or the history.
            // The gallery, StartPageControl_Done and the AutoSwitchPreview setter use it.
            var previewControl = DesignerData.GetPreview(previewInfo, OnPreviewAreaClick);
            _curPreviewInfo = previewInfo;
            ShowPreviewControl(previewControl);
        }

        /// <summary>
        /// Shows the specified preview.
        /// </summary>
        /// <param name="themeItemPath">Theme item path</param>
        /// <param name="force">Force UI update</param>
        public void ShowPreview(string themeItemPath, bool force) {
            // Acts only when forced or when the path maps to a different item info. The outgoing
            // item's preview goes into the history only if a control was actually shown. Example:
            // on item A the user picks its second preview, then focuses B. history[A] becomes that
            // preview and B gets Previews[0]. Focusing A again restores its second preview.
            var newThemeItemInfo = DesignerData.GetThemeItemDesignerInfoWithPreviews(themeItemPath);
            if ( force || newThemeItemInfo != _curThemeItemInfo ) {
                if ( _curThemeItemInfo != null && _curPreviewControl != null) {
                    _activePreviewHistory[_curThemeItemInfo] = _curPreviewInfo;
                }

                _curThemeItemInfo = newThemeItemInfo;

                // Cleared first because TryGetValue overwrites it anyway, with null when the item
                // has no history entry.
                _curPreviewInfo = null;
                ThemePreviewBase previewControl = null;
                if ( _curThemeItemInfo != null ) {
                    bool hasValue = _activePreviewHistory.TryGetValue(_curThemeItemInfo, out _curPreviewInfo);
                    if ( !hasValue ) {
                        // Items without history start at their first preview, so an item info's
                        // Previews list is expected to be non-empty.
                        _curPreviewInfo = _curThemeItemInfo.Previews[0];
                    }

                    previewControl = DesignerData.GetPreview(_curPreviewInfo, OnPreviewAreaClick);
                    UpdatePreviewGallery(_curThemeItemInfo.Previews);
                } else {
                    // With no item info, the gallery is emptied and ShowPreviewControl(null)
                    // detaches the current preview and resets the header to "none".
                    rglrPreview.Items.Clear();
                }

                ShowPreviewControl(previewControl);
            }
        }

        /// <summary>
        /// Applies designer theme.
        /// </summary>
        /// <param name="theme">The theme.</param>
        public override void SetDesignerTheme(C1Theme theme) {
            // Applies the designer's own theme to the form's control tree. The predicate skips the
            // control named pnlPreviewContainer, which hosts the preview of the theme being
            // edited.
            C1ThemeController.ApplyThemeToControlTree(this, theme, ctrl => ctrl.Name != "pnlPreviewContainer", false);
        }

        /// <summary>
        /// Gets a value indicating whether form is able to display theme.
        /// </summary>
        /// <value></value>
        public override bool Themeable {
            get {
                return true;
            }
        }

        /// <summary>
        /// Theme tree control.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeTreeControl ThemeTreeControl {
            get {
                return ttcMain;
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether BTP editor is shown.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowBaseThemePropertiesEditor {
            get {
                return _showBaseThemePropertiesEditor;
            }
            set {
                // The flag change is bracketed by BeginUpdate and EndUpdate, the same calls this
                // form uses around its other bulk ribbon changes.
                BeginUpdate();
                _showBaseThemePropertiesEditor = value;
                EndUpdate();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to expand product nodes in the theme tree.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ExpandProductNodes {
            get {
                return ttcMain.ExpandProductNodes;
            }
            set {
                // Pass-through to the tree control, so the setting is stored by ttcMain rather
                // than by this form.
                ttcMain.ExpandProductNodes = value;
            }
        }

        /// <summary>
        /// Gets the theme handler.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeHandler ThemeHandler {
            get {
                // Comes from the shared DesignerData. The tree, the start page and the preview
                // windows therefore all receive the same handler instance.
                return DesignerData.ThemeHandler;
            }
        }

        private ThemeLogger Logger {
            get;
            set;
        }

        /// <summary>
        /// Gets or sets a value indicating whether preview is active (has highlights etc).
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ActivePreview {
            get {
                return _activePreview;
            }
            set {
                // Switching the active preview off also clears the current preview's hot area, so
                // no highlight is left behind.
                if ( _activePreview == value ) return;
                _activePreview = value;
                if ( !_activePreview && _curPreviewControl != null ) {
                    _curPreviewControl.HotArea = PreviewArea.Empty;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether preview should be auto-switched.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoSwitchPreview {
            get {
                return _autoSwitchPreview;
            }
            set {
                // Turning auto-switch on forces a rebuild for the focused tree item, even if it
                // equals the remembered one. Turning it off stores the current item's preview in
                // the history and drops the item link. The preview then maps to the first entry in
                // AllPreviews with the same ControlType, or to AllPreviews[0], and the gallery is
                // refilled with every preview.
                if ( _autoSwitchPreview == value ) return;
                _autoSwitchPreview = value;
                if ( _autoSwitchPreview ) {
                    var ti = ttcMain.FocusedItemEditor;
                    if (ti == null) {
                        // The string cast picks the path overload; a bare null would be ambiguous
                        // with the PreviewInfo overload.
                        ShowPreview((string)null, true);
                    }
                    else {
                        ShowPreview(ti.ThemeItems[0].FullName, true);
                    }
                }
                else {
                    if ( _curThemeItemInfo != null && _curPreviewControl != null ) {
                        _activePreviewHistory[_curThemeItemInfo] = _curPreviewInfo;
                    }
                    _curThemeItemInfo = null;

                    if ( _curPreviewInfo != null ) {
                        bool found = false;
                        // The item-specific PreviewInfo is replaced by the matching instance from
                        // AllPreviews. This keeps the same control type, and its Params then come
                        // from that global entry.
                        foreach ( var previewInfo in DesignerData.AllPreviews ) {
                            if ( previewInfo.ControlType == _curPreviewInfo.ControlType ) {
                                found = true;
                                _curPreviewInfo = previewInfo;
                                break;
                            }
                        }
                        if ( !found ) {
                            _curPreviewInfo = DesignerData.AllPreviews[0];
                        }
                    }
                    else {
                        _curPreviewInfo = DesignerData.AllPreviews[0];
                    }

                    UpdatePreviewGallery(DesignerData.AllPreviews);
                    ShowPreview(_curPreviewInfo);
                }
            }
        }

        /// <summary>
        /// Gets the current preview control.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemePreviewBase CurPreviewControl {
            get {
                return _curPreviewControl;
            }
        }

        /// <summary>
        /// Gets or sets the status text.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StatusText {
            get {
                // Reads return empty and writes are ignored once the form is disposed, so late
                // status updates during shutdown do nothing.
                if ( IsDisposed ) {
                    return string.Empty;
                }
                return rlblStatusText.Text;
            }
            set {
                if ( IsDisposed ) {
                    return;
                }
                rlblStatusText.Text = value;
                // Update repaints the status bar at once, so the text appears even while the UI
                // thread stays busy with the current operation.
                sbMain.Update();
            }
        }

        /// <summary>
        /// Gets or sets the preview area color.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color PreviewAreaColor {
            get {
                return cspPreview.BackColor;
            }
            set {
                // The preview panel body and its header share one background color.
                cspPreview.BackColor = value;
                cspPreview.HeaderBackColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the preview area text color.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color PreviewAreaTextColor {
            get {
                return cspPreview.HeaderForeColor;
            }
            set {
                // The header text and header line share one color.
                cspPreview.HeaderForeColor = value;
                cspPreview.HeaderLineColor = value;
            }
        }

        /// <summary>
        /// Gets or sets the min size of preview area.
        /// </summary>
        [Browsable(false),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size MinPreviewAreaSize {
            get {
                return _minPreviewAreaSize;
            }
            set {
                // A changed minimum forces a resize of the preview control even though the panel
                // size is unchanged.
                if (_minPreviewAreaSize == value) return;
                _minPreviewAreaSize = value;
                UpdateMinPreviewAreaSize(true);
            }
        }

        #region Event handlers

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Form.Closing"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.ComponentModel.CancelEventArgs"/> that contains the event data.</param>
        protected override void OnFormClosing(FormClosingEventArgs e) {
            // The base call comes first, so FormClosing subscribers run before the modified-theme
            // check. Closing is cancelled when CheckModified returns false, and logger data is
            // saved only when the close goes ahead.
            base.OnFormClosing(e);
            e.Cancel = !ThemeHandler.CheckModified(this);
            if ( !e.Cancel ) {
                Logger.SaveData();
            }
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.KeyPress"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyPressEventArgs"/> that contains the event data.</param>
        protected override void OnKeyPress(KeyPressEventArgs e) {
            // Ctrl+F arrives as the control character 6 after OnKeyDown has already started the
            // find. Marking it handled keeps that character from reaching the focused control.
            if ( e.KeyChar == (char)6 /* Ctrl-F */ ) {
                e.Handled = true;
                return;
            }
            base.OnKeyPress(e);
        }

        /// <summary>
        /// Raises the <see cref="E:System.Windows.Forms.Control.KeyDown"/> event.
        /// </summary>
        /// <param name="e">A <see cref="T:System.Windows.Forms.KeyEventArgs"/> that contains the event data.</param>
        protected override void OnKeyDown(KeyEventArgs e) {
            // KeyPreview is on, so these shortcuts reach the form before the focused control. Each
            // matched shortcut is marked handled.
            if ( e.KeyData == (Keys.Control | Keys.Z) ) {
                DoUndo();
                e.Handled = true;
            }
            else if ( e.KeyData == (Keys.Control | Keys.Y) ) {
                DoRedo();
                e.Handled = true;
            }
            else if ( e.KeyData == (Keys.Control | Keys.N) ) {
                DoCreateNewTheme();
                e.Handled = true;
            }
            else if ( e.KeyData == (Keys.Control | Keys.O) ) {
                DoOpen();
                e.Handled = true;
            }
            else if ( e.KeyData == (Keys.Control | Keys.S) ) {
                // Ctrl+S is consumed even with no theme loaded; saving only happens when a theme
                // exists.
                if ( ThemeHandler != null && ThemeHandler.Theme != null ) {
                    DoSave();
                }
                e.Handled = true;
            }
            else if ( e.KeyData == (Keys.Control | Keys.F) ) {
                DoFindStart();
                e.Handled = true;
            }
            else if ( e.KeyData == Keys.F3 && ActiveControl == rtbFindText.TextBox && DoFindNextEnabled() ) {
                DoFindNext();
                e.Handled = true;
            }
            else if ( e.KeyData == (Keys.Control | Keys.F3) && ActiveControl == rtbFindText.TextBox && DoFindPrevEnabled() ) {
                ttcMain.FindPrev();
                e.Handled = true;
            }
            else {
                base.OnKeyDown(e);
            }
        }

        /// <summary>
        /// Handles UndoActionAdd event.
        /// </summary>
        protected virtual void OnUndoActionAdd(ThemeHandler sender, UndoActionAddEventArgs e) {
            // Any push onto the undo stack rebuilds both drop-downs so their step counts stay
            // correct.
            UpdateUndoRedoLists();
        }

        /// <summary>
        /// Handles AfterThemeAction event of the ThemeHandler (called when a theme is processed).
        /// </summary>
        protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e) {
            // The caption and the logger are updated for every action type. Only create, open and
            // close rebuild the section menus. Base theme properties come first, then each product
            // section; every filter toggle starts pressed, so after a reload all sections are
            // visible again.
            UpdateCaption();
            Logger.OnAfterThemeAction(sender, e);
            switch ( e.ActionType ) {
            case ThemeActionType.ThemeCreated:
            case ThemeActionType.ThemeOpened:
            case ThemeActionType.ThemeClosed:
                UpdateUndoRedoLists();

                BeginUpdate();
                try {
                    rmThemeSection.Items.BeginUpdate();
                    rmVisibleThemeSections.Items.BeginUpdate();
                    rmThemeSection.Items.Clear();
                    rmVisibleThemeSections.Items.Clear();

                    AddSectionElements(DesignerData.BaseThemeProperties);
                    foreach ( var productSection in DesignerData.Products ) {
                        AddSectionElements(productSection);
                    }

                    rmThemeSection.Items.EndUpdate();
                    rmVisibleThemeSections.Items.EndUpdate();

                    // The find and filter boxes are cleared between BeginUpdate and EndUpdate.
                    // Their TextChanged handlers return early while UpdateLocked is set.
                    rtbFindText.Text = string.Empty;
                    rtbFilterText.Text = string.Empty;
                }
                finally {
                    EndUpdate();
                }
                break;
            case ThemeActionType.UndoRedo:
                // Undo and redo move the stack position, which changes the split between the undo
                // and redo lists.
                UpdateUndoRedoLists();
                break;
            case ThemeActionType.ThemeSaved:
                break;
            case ThemeActionType.ThemePropertiesChanged:
                break;
            }
        }

        /// <summary>
        /// Loads the settings.
        /// </summary>
        protected override void LoadSettings() {
            // Each stored value falls back to its current value when the setting is missing. The
            // private fields are set directly, bypassing the property setters, so no preview
            // switching happens while settings load.
            base.LoadSettings();

            // Document settings
            PreviewAreaColor = this.GetValue<Color>("PreviewAreaColor", FormSettingsLevel.Doc, PreviewAreaColor);
            PreviewAreaTextColor = this.GetValue<Color>("PreviewAreaTextColor", FormSettingsLevel.Doc, PreviewAreaTextColor);

            // Form settings
            cdMain.Width = this.GetValue<int>("ThemeTreeWidth", FormSettingsLevel.Form, cdMain.Width);
            ttcMain.LoadState(AppSettings, AppSettings.GetFormSettingsPath(this, FormSettingsLevel.Form) + "ttcMain\\");

            _autoSwitchPreview = this.GetValue<bool>("AutoSwitchPreview", FormSettingsLevel.Doc, _autoSwitchPreview);
            rMain.Minimized = this.GetValue<bool>("RibbonMinimized", FormSettingsLevel.Doc, rMain.Minimized);
            _activePreview = this.GetValue<bool>("ActivePreview", FormSettingsLevel.Doc, _activePreview);

            // In manual mode, only the gallery and the current preview info are prepared here.
            // StartPageControl_Done later shows the preview. AllPreviews must hold at least one
            // entry.
            if ( !_autoSwitchPreview ) {
                _curThemeItemInfo = null;
                _curPreviewInfo = DesignerData.AllPreviews[0];
                UpdatePreviewGallery(DesignerData.AllPreviews);
            }
        }

        /// <summary>
        /// Saves the settings.
        /// </summary>
        protected override void SaveSettings() {
            // Mirrors LoadSettings key for key and level for level. Stored names and levels must
            // match on both sides for values to round-trip.
            base.SaveSettings();

            // Document settings
            this.SetValue("PreviewAreaColor", FormSettingsLevel.Doc, PreviewAreaColor);
            this.SetValue("PreviewAreaTextColor", FormSettingsLevel.Doc, PreviewAreaTextColor);

            // Form settings
            this.SetValue("ThemeTreeWidth", FormSettingsLevel.Form, cdMain.Width);
            ttcMain.SaveState(AppSettings, AppSettings.GetFormSettingsPath(this, FormSettingsLevel.Form) + "ttcMain\\");

            this.SetValue("AutoSwitchPreview", FormSettingsLevel.Doc, AutoSwitchPreview);
            this.SetValue("RibbonMinimized", FormSettingsLevel.Doc, rMain.Minimized);
            this.SetValue("ActivePreview", FormSettingsLevel.Doc, ActivePreview);
        }

        #endregion

        /// <summary>
        /// Handles DesignerData.RecentFilesChanged event.
        /// </summary>
        private void OnRecentFilesChanged(object sender, EventArgs e) {
            // Remove recent files from the menu
            for ( var i = ramMain.RightPaneItems.Count - 1; i > 0; i-- ) {
                // The loop counts down and stops above index 0. Removal by index then never skips
                // an entry, and slot 0 (the caption list item) is kept. Click handlers are
                // detached before each item is disposed.
                var ri = (RibbonListItem)ramMain.RightPaneItems[i];
                ramMain.RightPaneItems.RemoveAt(i);
                ri.Click -= OnRecentFileClick;
                ri.Dispose();
            }

            for ( var i = 0; i < DesignerData.RecentFiles.Count; i++ ) {
                var fileName = DesignerData.RecentFiles[i];
                var ri = new RibbonListItem();
                ri.Click += OnRecentFileClick;
                ri.Tag = fileName;

                var rl = new RibbonLabel();
                rl.MinTextWidth = 15;
                rl.MaxTextWidth = 15;
                // Access keys: files 1 to 9 get "&1" to "&9", and the tenth gets "1&0", so 0 is
                // its key. Files after the tenth get an empty number label.
                if ( i < 9 ) {
                    rl.Text = "&" + (i + 1).ToString();
                }
                else if ( i == 9 ) {
                    rl.Text = "1&0";
                }
                ri.Items.Add(rl);
                rl = new RibbonLabel();
                rl.MinTextWidth = 1000;
                // The name label is fixed at 1000 pixels wide; only the file name is shown, and
                // the full path goes into the tooltip.
                rl.MaxTextWidth = 1000;
                rl.Text = Path.GetFileName(fileName);
                ri.Items.Add(rl);

                ri.ToolTip = fileName;

                ramMain.RightPaneItems.Add(ri);
            }
        }

        private void OnRecentFileClick(object sender, EventArgs e) {
            // Tag holds the full path stored when the list was built.
            var fileName = ((RibbonItem)sender).Tag as string;
            DoOpenRecent(fileName);
        }

        private bool DoOpenRecent(string fileName) {
            // The result reports whether the file existed; OpenTheme's own result is not checked.
            // As in DoOpen, the tree is attached only when it has no root yet.
            if ( File.Exists(fileName) ) {
                ThemeHandler.OpenTheme(this, fileName, true);
                if ( ttcMain.RootItem == null ) {
                    ttcMain.RootItem = ThemeHandler.Theme;
                    ttcMain.FocusedItemName = "BaseThemeProperties";
                    ttcMain_FocusedNodeChanged(null, EventArgs.Empty);
                }
                return true;
            }
            else {
                // For a missing file, the user is asked whether to drop it; answering Yes removes
                // it from the recent list.
                if ( Utils.Utils.MMessage(this, string.Format(Strings.MainForm.ErrCannotOpenRecentFmt, fileName), MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes ) {
                    DesignerData.RemoveRecentFile(fileName);
                }
            }
            return false;
        }

        // File loading

        private bool DoOpen(string fileName, bool showError) {
            // Opens the given file, optionally showing errors, and returns false without touching
            // the tree when the open fails.
            var opened = ThemeHandler.OpenTheme(this, fileName, showError);
            if ( !opened ) { return false; }

            // An empty tree gets the new theme as its root with BaseThemeProperties focused. The
            // focus handler is then called directly so the preview matches that item right away.
            if ( ttcMain.RootItem == null ) {
                ttcMain.RootItem = ThemeHandler.Theme;
                ttcMain.FocusedItemName = "BaseThemeProperties";
                ttcMain_FocusedNodeChanged(null, EventArgs.Empty);
            }
            return true;
        }
        private bool DoOpen() {
            // The parameterless OpenTheme overload is used for the Open command, Ctrl+O and the
            // start page's OpenTheme delegate.
            var opened = ThemeHandler.OpenTheme(this);
            if ( !opened ) { return false; }

            if ( ttcMain.RootItem == null ) {
                ttcMain.RootItem = ThemeHandler.Theme;
                ttcMain.FocusedItemName = "BaseThemeProperties";
                ttcMain_FocusedNodeChanged(null, EventArgs.Empty);
            }
            return true;
        }

        private bool DoSaveAs() {
            return ThemeHandler.SaveThemeAs(this);
        }

        private bool DoSave() {
            return ThemeHandler.SaveTheme(this);
        }

        private bool DoClose() {
            // Returns false when nothing is loaded or the close was refused. Only a completed
            // close brings the start page back.
            if ( ThemeHandler == null || ThemeHandler.Theme == null ) { return false; }
            if ( !ThemeHandler.CloseTheme(this) ) { return false; }
            ShowStartPage();
            return true;
        }

        // File creation

        private bool DoCreateNewTheme() {
            // Same attach-on-empty-tree pattern as DoOpen, after ThemeHandler creates the theme.
            var created = ThemeHandler.NewTheme(this);
            if ( !created ) { return false; }

            if ( ttcMain.RootItem == null ) {
                ttcMain.RootItem = ThemeHandler.Theme;
                ttcMain.FocusedItemName = "BaseThemeProperties";
                ttcMain_FocusedNodeChanged(null, EventArgs.Empty);
            }

            return true;
        }

        // Section navigation

        private bool DoNavigateThemeSection(ThemeSectionBase ts) {
            // Resolves the section to its item in the current theme and focuses it in the tree.
            // With auto-switch on, the preview follows through the focus handler.
            ttcMain.SetFocusedItem(ts.GetThemeItem(ThemeHandler.Theme));
            return true;
        }

        private void LoadTheme(int index) {
            // Builds a new theme from the built-in theme name at the given index and roots the
            // tree at it. The index must be below the length of the GetThemes array.
            string[] themes = C1ThemeController.GetThemes();
            ThemeHandler.NewTheme(themes[index]);
            ttcMain.RootItem = ThemeHandler.Theme;
        }

        private void UpdateMinPreviewAreaSize(bool force) {
            // Skipped when there is no preview, while ShowPreviewControl is swapping controls, on
            // re-entry, or (unless forced) when the panel size has not changed since the last run.
            if ( _curPreviewControl == null || _changingPreview ) { return; }
            if ( _updateMinPreviewAreaSizeCounter > 0 ) { return; }
            if ( !force && _previousPreviewSize == pnlPreviewContainer.Size ) { return; }

            _updateMinPreviewAreaSizeCounter++;
            try {
                // Scrolling back to the origin first makes SetBounds(0, 0, ...) place the preview
                // at the panel's true top-left.
                pnlPreviewContainer.AutoScrollPosition = System.Drawing.Point.Empty;
                Size cs = pnlPreviewContainer.ClientSize;
                // ClientSize excludes visible scroll bars. A visible bar's thickness is added back
                // when the minimum already fitted the previous panel size, or when the minimum is
                // at least the client extent.
                if ( pnlPreviewContainer.VerticalScroll.Visible && (_minPreviewAreaSize.Height <= _previousPreviewSize.Height || _minPreviewAreaSize.Height >= cs.Height) ) {
                    cs.Width += SystemInformation.VerticalScrollBarWidth;
                }
                if ( pnlPreviewContainer.HorizontalScroll.Visible && (_minPreviewAreaSize.Width <= _previousPreviewSize.Width || _minPreviewAreaSize.Width >= cs.Width) ) {
                    cs.Height += SystemInformation.HorizontalScrollBarHeight;
                }
                // When the minimum is wider than the space, a horizontal bar will appear, so its
                // height is taken from the usable height. The same applies to height and the
                // vertical bar. Example with 17-pixel bars: min 850x550 in a 675x448 client gives
                // 431 height, then 658 width, and the control gets 850x550 with both bars.
                if ( _minPreviewAreaSize.Width > cs.Width ) {
                    cs.Height -= SystemInformation.HorizontalScrollBarHeight;
                }
                if ( _minPreviewAreaSize.Height > cs.Height ) {
                    cs.Width -= SystemInformation.VerticalScrollBarWidth;
                }

                // The preview fills the panel when the panel is larger than the minimum. For
                // example, a 1000x700 client gives a 1000x700 control.
                var width = Math.Max(_minPreviewAreaSize.Width, cs.Width);
                var height = Math.Max(_minPreviewAreaSize.Height, cs.Height);
                _curPreviewControl.SetBounds(0, 0, width, height);

                // Recording the size lets later layout passes with the same size return early.
                _previousPreviewSize = pnlPreviewContainer.Size;
            }
            finally {
                _updateMinPreviewAreaSizeCounter--;
            }
        }

        private Size _previousPreviewSize;
        /// <summary>
        /// True while a preview control is being swapped in ShowPreviewControl. Setting Parent
        /// triggers layouts that must not resize a half-attached control.
        /// </summary>
        private bool _changingPreview;
        private void ShowPreviewControl(ThemePreviewBase tp) {
            // The swap happens only when the control changes. The old control loses its hot area,
            // parent and active state. The new one is attached hidden and sized with the guard
            // cleared, then made visible and notified, so it first appears at its final size.
            // Focus goes back to the theme tree either way.
            if ( _curPreviewControl != tp ) {
                try {
                    _changingPreview = true;
                    _previewMessageFilter.HideHighlight();
                    if ( _curPreviewControl != null ) {
                        _curPreviewControl.HotArea = PreviewArea.Empty;
                        _curPreviewControl.Parent = null;
                        _curPreviewControl.Active = false;
                    }
                    _curPreviewControl = tp;
                    if ( _curPreviewControl != null ) {
                        _curPreviewControl.Visible = false;
                        _curPreviewControl.Active = true;
                        _curPreviewControl.Parent = pnlPreviewContainer;
                        _changingPreview = false;
                        UpdateMinPreviewAreaSize(true);
                        _curPreviewControl.Visible = true;
                        _curPreviewControl.Activated();
                        cspPreview.Text = string.Format(Strings.MainForm.PreviewCaptionFmt, _curPreviewInfo.Caption);
                    }
                    else {
                        cspPreview.Text = string.Format(Strings.MainForm.PreviewCaptionFmt, Strings.None);
                    }
                    ThemeTreeControl.Focus();
                }
                finally {
                    // The finally block clears the guard even if attaching throws, so later layout
                    // passes can resize again.
                    _changingPreview = false;
                }
            }
            if ( _curPreviewControl != null ) {
                // Params are pushed on every call, including when tp is already current. A
                // different PreviewInfo that yields the same control still updates its parameters.
                _curPreviewControl.Params = this._curPreviewInfo.Params;
            }
        }

        private void pnlPreviewContainer_Layout(object sender, LayoutEventArgs e) {
            UpdateMinPreviewAreaSize(false);
        }

        /// <summary>
        /// Rebuilds the gallery from the given list and selects the first entry whose ControlType
        /// matches _curPreviewInfo, or -1 if none matches. _curPreviewInfo must not be null here.
        /// The selection is set before EndUpdate, and rglrPreview_SelectedIndexChanged returns
        /// early while UpdateLocked is set.
        /// </summary>
        private void UpdatePreviewGallery(PreviewInfoList pil) {
            BeginUpdate();
            rglrPreview.Items.BeginUpdate();
            rglrPreview.Items.Clear();
            var index = -1;
            for ( var i = 0; i < pil.Count; i++ ) {
                var pi = pil[i];
                var gi = new RibbonGalleryItem();
                gi.Text = pi.Caption;
                gi.Tag = pi;
                gi.ToolTip = tooltipHtml.Replace("@-@caption@-@", pi.Caption).Replace("@-@tooltip@-@", pi.Tooltip);
                if ( _curPreviewInfo.ControlType == pi.ControlType ) {
                    index = i;
                }
                rglrPreview.Items.Add(gi);
            }
            rglrPreview.Items.EndUpdate();
            rglrPreview.SelectedIndex = index;
            EndUpdate();
        }

        private void DoPreview(PreviewType previewType) {
            IPreviewForm previewForm;
            // The first request for a kind creates its window and hands it the shared
            // ThemeHandler. Later requests reuse the window and re-apply the current theme. Either
            // way it is shown and brought to the front.
            if ( !_previewForms.TryGetValue(previewType, out previewForm) ) {
                switch ( previewType ) {
                case PreviewType.CalviNix:
                    previewForm = new CalviNixBasedPreviewForm();
                    previewForm.ThemeHandler = ThemeHandler;
                    break;
                case PreviewType.C1Ribbon:
                    previewForm = new C1RibbonBasedPreviewForm();
                    previewForm.ThemeHandler = ThemeHandler;
                    break;
                }
                _previewForms.Add(previewType, previewForm);
            }
            else {
                previewForm.ApplyTheme(ThemeHandler.Theme);
            }
            ((Form)previewForm).Show();
            ((Form)previewForm).BringToFront();
        }

        // Options

        private void Options() {
            OptionsDialog.DoEdit(this, this);
        }

        /// <summary>
        /// The tooltip describes the action the button will take, based on the ribbon's current
        /// Minimized state.
        /// </summary>
        private void UpdateMinimizeMaximize() {
            if ( rMain.Minimized ) {
                rbMinimizeMaximize.ToolTip = Strings.MainForm.MaximizeRibbon.GetRibbonTooltip(Strings.MainForm.MaximizeRibbonToolTip);
            }
            else {
                rbMinimizeMaximize.ToolTip = Strings.MainForm.MinimizeRibbon.GetRibbonTooltip(Strings.MainForm.MinimizeRibbonToolTip);
            }
        }

        // Exception handling

        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e) {
            // Runs on the unhandled-exception path, so it does nothing once the form is disposed.
            if ( IsDisposed ) return;

            string autoSaveFileName;
            if ( ThemeHandler == null || ThemeHandler.Theme == null ) {
                autoSaveFileName = "Theme data not available";
            }
            else {
                // Saves next to the settings file, or in the temp folder when that path has no
                // directory part. The loop takes the first free number; for example, with
                // AutoSave1 and AutoSave2 present, it writes AutoSave3.
                var dirName = Path.GetDirectoryName(DesignerData.AppSettingsFileName);
                if ( string.IsNullOrEmpty(dirName) ) {
                    dirName = Path.GetTempPath();
                }
                int num;
                num = 1;
                while ( true ) {
                    autoSaveFileName = dirName + "\\" + string.Format(c_ExceptionFileName, num, "c1theme");
                    if ( !File.Exists(autoSaveFileName) ) { break; }
                    num++;
                }
                try {
                    ThemeHandler.Theme.Save(autoSaveFileName);
                }
                catch {
                    // A failed save is reported to the dialog as text in place of a path, so the
                    // exception dialog always receives something to show.
                    autoSaveFileName = "Cannot save theme data.";
                }
            }
            UnhandledExceptionDialog.DoShowException(this, e.ExceptionObject, autoSaveFileName);
        }


        /// <summary>
        /// Records text for autocompletion, comparing case-insensitively. Index 0 holds the newest
        /// entry, and the scan runs from the oldest, removing entries that are prefixes of the new
        /// text. Typing "a", "ab", "abc" one character at a time therefore leaves only "abc". An
        /// exact match stops the scan and nothing is inserted, so that entry keeps its place.
        /// </summary>
        private void AddTextBoxText(RibbonTextBox rtb) {
            if ( string.IsNullOrEmpty(rtb.Text) ) { return; }

            // Add text for autocompletion
            var text = rtb.Text.ToLower();
            var exists = false;
            var items = rtb.TextBox.AutoCompleteCustomSource;
            for ( var j = items.Count - 1; j >= 0; j-- ) {
                var val = items[j].ToLower();
                // Check if the value has been added already
                if ( val == text ) {
                    exists = true;
                    break; // Avoid removing items with the same prefix
                }
                if ( text.StartsWith(val) ) {
                    items.RemoveAt(j);
                }
            }
            if ( !exists ) {
                items.Insert(0, rtb.Text);
            }
            // Leaves the caret after the last character so suggest-append does not leave the
            // user's typing selected.
            rtb.TextBox.SelectionStart = rtb.TextBox.Text.Length;
        }

        // Filter

        private FilterParams GetFilterParams() {
            // The name filter reuses the Find group's match-case and whole-word check boxes.
            // Visible sections are the pressed toggles whose Tag holds a section, so the menu's
            // order decides the list order.
            var result = new FilterParams();
            result.NameFilter = new FindParams(rtbFilterText.Text, rchkFindMatchCase.Checked, rchkFindMatchWholeWord.Checked);
            result.ShowChildren = rtbFilterShowChildren.Pressed;
            foreach ( RibbonItem item in rmVisibleThemeSections.Items ) {
                var ts = item.Tag as ThemeSectionBase;
                if ( ts != null && ((RibbonToggleButton)item).Pressed ) {
                    result.VisibleSections.Add(ts);
                }
            }

            return result;
        }

        // Helper functions

        private void SetPressed(RibbonToggleButton rtb, bool value) {
            // These helpers write only when the value differs, because OnIdle calls them on every
            // idle pass.
            if ( rtb.Pressed != value ) {
                rtb.Pressed = value;
            }
        }

        private void SetEnabled(RibbonItem ri, bool enabled) {
            if ( ri.Enabled != enabled ) {
                ri.Enabled = enabled;
            }
        }

        private void SetVisible(RibbonItem ri, bool value) {
            if ( ri.Visible != value ) {
                ri.Visible = value;
            }
        }

        private void SetTooltip(RibbonItem ri, string caption, string text) {
            var tooltip = caption.GetRibbonTooltip(text);
            if ( ri.ToolTip != tooltip ) {
                ri.ToolTip = tooltip;
            }
        }

        private void SetText(RibbonLabel ri, string value) {
            if ( ri.Text != value ) {
                ri.Text = value;
            }
        }

        /// <summary>
        /// Recomputes every ribbon item's state from the tree and the theme handler, so command
        /// availability never needs to be pushed from the places that change it.
        /// </summary>
        private void OnIdle(object sender, EventArgs e) {
            if ( IsDisposed ) { return; }

            // Menus

            SetEnabled(rmThemeSection, ThemeHandler.Theme != null);

            SetEnabled(rbGoBack, ttcMain.GoBackEnabled());
            // The back and forward tooltips name the neighbouring history entry. History is
            // indexed only when the matching step is enabled, so the ±1 index stays inside the
            // list.
            SetTooltip(rbGoBack, Strings.MainForm.GoBack, ttcMain.GoBackEnabled() ? string.Format(Strings.MainForm.GoHistoryItemTextFmt, ttcMain.History[ttcMain.HistoryPosition - 1].Text) : Strings.MainForm.GoBackText);
            SetEnabled(rbGoForward, ttcMain.GoForwardEnabled());
            SetTooltip(rbGoForward, Strings.MainForm.GoForward, ttcMain.GoForwardEnabled() ? string.Format(Strings.MainForm.GoHistoryItemTextFmt, ttcMain.History[ttcMain.HistoryPosition + 1].Text) : Strings.MainForm.GoForwardText);

            if ( string.IsNullOrEmpty(rtbFindText.Text) ) {
                SetVisible(rlFindStatus, false);
                SetVisible(rsFindStatus, false);
            }
            else {
                SetVisible(rlFindStatus, true);
                SetVisible(rsFindStatus, true);
                // Find status is one-based: FindPosition 0 with FindCount 30 shows "1/30", and no
                // matches show "0/0". The label and its separator are hidden while the find text
                // is empty.
                if ( ttcMain.FindCount == 0 ) {
                    SetText(rlFindStatus, "0/0");
                }
                else {
                    SetText(rlFindStatus, string.Format("{0}/{1}", ttcMain.FindPosition + 1, ttcMain.FindCount));
                }
            }

            SetEnabled(rtbFindText, ThemeHandler.Theme != null);
            SetEnabled(rbFindNext, DoFindNextEnabled());
            SetEnabled(rbFindPrev, DoFindPrevEnabled());
            SetEnabled(rchkFindMatchCase, ThemeHandler.Theme != null);
            SetEnabled(rchkFindMatchWholeWord, ThemeHandler.Theme != null);

            var filterParams = GetFilterParams();
            SetEnabled(rtbFilterText, ThemeHandler.Theme != null);
            SetEnabled(rmVisibleThemeSections, ThemeHandler.Theme != null);
            // The filter toggle is enabled only when the current parameters would actually hide
            // rows; its pressed state mirrors the tree's FilterActive.
            SetEnabled(rtbFilter, ThemeHandler.Theme != null && !filterParams.MatchAllRows);
            SetPressed(rtbFilter, ThemeHandler.Theme != null && ttcMain.FilterActive);
            SetEnabled(rmFilterOptions, ThemeHandler.Theme != null);
            SetEnabled(rtbFilterShowChildren, ThemeHandler.Theme != null);

            // The insert and paste action values are used as bit flags. The split buttons are
            // enabled when any flag is set, and each sub-item when its own flag is set.
            var allowedInsertActions = ttcMain.GetAllowedInsertActions();
            SetEnabled(rsbThemeItemInsert, allowedInsertActions != InsertActions.None);
            SetEnabled(rbThemeItemInsertAfter, (allowedInsertActions & InsertActions.After) != 0);
            SetEnabled(rbThemeItemInsertBefore, (allowedInsertActions & InsertActions.Before) != 0);
            SetEnabled(rbThemeItemInsertChild, (allowedInsertActions & InsertActions.Child) != 0);

            SetEnabled(rbThemeItemEdit, ttcMain.EditItemEnabled());
            SetEnabled(rbThemeItemReference, ttcMain.EditReferenceEnabled());
            SetEnabled(rbThemeItemClearValue, ttcMain.ClearValueEnabled());
            SetEnabled(rbThemeItemResetValue, ttcMain.ResetValueEnabled());
            SetEnabled(rbThemeItemDelete, ttcMain.RemoveItemsEnabled());

            SetEnabled(rsbUndo, ThemeHandler.UndoStack.CanUndo(1));
            SetEnabled(rsbRedo, ThemeHandler.UndoStack.CanRedo(1));

            SetEnabled(rbThemeItemCopy, ttcMain.CopyToClipboardEnabled());
            SetEnabled(rbThemeItemCut, ttcMain.CutToClipboardEnabled());
            var allowedPasteActions = ttcMain.GetAllowedPasteActions();
            SetEnabled(rsbThemeItemPaste, allowedPasteActions != PasteActions.None);
            SetEnabled(rbThemeItemPasteAfter, (allowedPasteActions & PasteActions.After) != 0);
            SetEnabled(rbThemeItemPasteBefore, (allowedPasteActions & PasteActions.Before) != 0);
            SetEnabled(rbThemeItemPasteChild, (allowedPasteActions & PasteActions.Child) != 0);
            SetEnabled(rbThemeItemPasteValue, (allowedPasteActions & PasteActions.Value) != 0);

            SetEnabled(rbThemeProperties, ThemeHandler.Theme != null);

            SetEnabled(rglrPreview, ThemeHandler.Theme != null);

            // The BTP editor toggle is forced hidden on every pass, while its enabled and pressed
            // states are still kept current.
            rtbShowBaseThemeProperties.Visible = false;
            SetEnabled(rtbShowBaseThemeProperties, ThemeHandler.Theme != null);
            SetPressed(rtbShowBaseThemeProperties, ShowBaseThemePropertiesEditor);

            SetEnabled(rtbAutoSwitchPreview, ThemeHandler.Theme != null);
            SetPressed(rtbAutoSwitchPreview, _autoSwitchPreview);

            SetEnabled(rtbActivePreview, ThemeHandler.Theme != null);
            SetPressed(rtbActivePreview, _activePreview);
        }

        /// <summary>
        /// Builds the title as name, file in parentheses, then " *" when modified. For example:
        /// "Ocean (ocean.c1theme) *". An empty name shows the unnamed-theme text.
        /// </summary>
        private void UpdateCaption() {
            if ( ThemeHandler == null || ThemeHandler.Theme == null ) {
                Text = Strings.ApplicationCaption;
            }
            else {
                string caption;
                if ( string.IsNullOrEmpty(ThemeHandler.Theme.Name) ) {
                    caption = Strings.UnnamedTheme;
                }
                else {
                    caption = ThemeHandler.Theme.Name;
                }
                if ( !string.IsNullOrEmpty(ThemeHandler.FileName) ) {
                    caption += " (" + ThemeHandler.FileName + ")";
                }
                if ( ThemeHandler.Modified ) {
                    caption += " *";
                }

                Text = caption;
            }
        }

        /// <summary>
        /// The start page is built once, with delegates to this form's create/open/recent methods,
        /// and reused. Its handler is refreshed on every show. It covers the form by hiding the
        /// content panel and the tree dock.
        /// </summary>
        private void ShowStartPage() {
            _previewMessageFilter.HideHighlight();

            if ( _startPageControl == null ) {
                _startPageControl = new StartPageControl();
                _startPageControl.CreateTheme = DoCreateNewTheme;
                _startPageControl.OpenTheme = DoOpen;
                _startPageControl.RecentFiles = DesignerData.RecentFiles;
                _startPageControl.OpenRecent = DoOpenRecent;
                _startPageControl.Done += StartPageControl_Done;
            }
            _startPageControl.ThemeHandler = ThemeHandler;

            SuspendLayout(); {
                _startPageControl.Location = pnlContent.Location;
                pnlContent.Visible = false;
                cdMain.Visible = false;
                Controls.Add(_startPageControl);
                _startPageControl.Dock = DockStyle.Fill;
                _startPageControl.BringToFront();
            }
            ResumeLayout();
            PerformLayout();
        }

        /// <summary>
        /// The page is removed but not disposed, so ShowStartPage can reuse it. In manual preview
        /// mode, the preview prepared by LoadSettings is shown now. Focus then moves to the tree.
        /// </summary>
        private void StartPageControl_Done(object sender, EventArgs e) {
            var spc = (StartPageControl)sender;
            spc.ThemeHandler = null;
            SuspendLayout(); {
                Controls.Remove(spc);
                pnlContent.Visible = true;
                cdMain.Visible = true;
            }
            ResumeLayout();
            PerformLayout();

            if ( !_autoSwitchPreview ) {
                ShowPreview(_curPreviewInfo);
            }

            ttcMain.Focus();
        }

        #region Commands

        /// <summary>
        /// Called by filter text changes, section toggles and the show-children option. The text is
        /// recorded for autocompletion before the new parameters go to the tree.
        /// </summary>
        private bool DoUpdateFilter() {
            AddTextBoxText(rtbFilterText);
            var filterParams = GetFilterParams();
            var result = ttcMain.SetFilter(filterParams);
            return result;
        }

        private bool DoEnableDisableFilter() {
            ttcMain.FilterActive = !ttcMain.FilterActive;
            return true;
        }

        private bool DoGoForward() {
            return ttcMain.GoForward();
        }

        private bool DoGoBack() {
            return ttcMain.GoBack();
        }

        private bool DoFindStart() {
            // When the ribbon's find box is not hosted or not visible, it is focused only if the
            // same item is found among the Quick Access Toolbar items. The method returns true
            // either way.
            if ( rtbFindText.TextBox.Parent == null || !rtbFindText.TextBox.Visible ) {
                foreach ( var ri in rMain.Qat.Items ) {
                    var rtb = ri as RibbonTextBox;
                    if ( rtb != null ) {
                        if ( rtb == rtbFindText ) {
                            rtb.TextBox.Focus();
                            break;
                        }
                    }
                }
            }
            else {
                rtbFindText.TextBox.Focus();
            }
            return true;
        }

        private bool DoSetFindParams() {
            // Empty text returns false and leaves the tree's find parameters unchanged. Otherwise
            // the text is recorded for autocompletion and handed to the tree with the match
            // options.
            if ( string.IsNullOrEmpty(rtbFindText.Text) ) {
                return false;
            }
            var findParams = new FindParams(rtbFindText.Text, rchkFindMatchCase.Checked, rchkFindMatchWholeWord.Checked);
            AddTextBoxText(rtbFindText);
            return ttcMain.SetFindParams(findParams);
        }

        private bool DoFindNext() {
            return ttcMain.FindNext();
        }

        private bool DoFindNextEnabled() {
            return ThemeHandler.Theme != null && ttcMain.FindNextEnabled();
        }

        private bool DoFindPrev() {
            return ttcMain.FindPrev();
        }

        private bool DoFindPrevEnabled() {
            return ThemeHandler.Theme != null && ttcMain.FindPrevEnabled();
        }

        private bool DoThemeItemInsert(InsertActions position) {
            // Only a successful insert updates the Add button's default position.
            var ti = ttcMain.InsertItem(position);
            if ( ti != null ) {
                _defaultNewThemeItemPosition = position;
                return true;
            }
            return false;
        }

        private bool DoThemeItemEdit() {
            return ttcMain.EditItem();
        }

        private bool DoThemeItemReference() {
            return ttcMain.EditReference();
        }

        private bool DoThemeItemClearValue() {
            return ttcMain.ClearValue();
        }

        private bool DoThemeItemResetValue() {
            return ttcMain.ResetValue();
        }

        private bool DoThemeItemDelete() {
            return ttcMain.RemoveItems();
        }

        private bool DoUndo() {
            // Each undo or redo goes one step, and only when the stack allows it.
            if ( !ThemeHandler.UndoStack.CanUndo(1) ) { return false; }
            ThemeHandler.UndoStack.Undo(1);
            return true;
        }

        private bool DoRedo() {
            if ( !ThemeHandler.UndoStack.CanRedo(1) ) { return false; }
            ThemeHandler.UndoStack.Redo(1);
            return true;
        }

        /// <summary>
        /// Each section gets two ribbon items sharing one Tag: a navigation button and a filter
        /// toggle. Both click handlers read the section back from that Tag. The image is looked up
        /// by the section's small-image key in DesignerData.SmallImages.
        /// </summary>
        private void AddSectionElements(ThemeSectionBase ts) {
            // Items in the "Section" menu
            var rb = new RibbonButton();
            rb.Text = ts.Caption;
            rb.SmallImage = DesignerData.SmallImages.Images[ts.SmallImage.Key];
            rb.Tag = ts;
            rb.Click += (s, e) => DoNavigateThemeSection((ThemeSectionBase)((RibbonButton)s).Tag);
            rmThemeSection.Items.Add(rb);

            // Fields of the "Filter" menu
            var rtb = new RibbonToggleButton();
            rtb.Text = ts.Caption;
            rtb.Pressed = true;
            rtb.Tag = ts;
            rtb.Click += (s, e) => DoUpdateFilter();
            rmVisibleThemeSections.Items.Add(rtb);
        }

        private void UndoItemClick(object sender, EventArgs e) {
            var ri = (RibbonItem)sender;
            // Tag holds how many steps to undo to reach that entry, as set by UpdateUndoRedoLists.
            ThemeHandler.UndoStack.Undo((int)ri.Tag);
        }

        private void RedoItemClick(object sender, EventArgs e) {
            var ri = (RibbonItem)sender;
            ThemeHandler.UndoStack.Redo((int)ri.Tag);
        }

        /// <summary>
        /// Update undo and redo drop-down lists.
        /// </summary>
        private void UpdateUndoRedoLists() {
            rsbUndo.Items.BeginUpdate();
            rsbUndo.Items.Clear();
            for ( var i = 0; i < ThemeHandler.UndoStack.Position; i++ ) {
                var rb = new RibbonButton();
                rb.Text = ThemeHandler.UndoStack.Actions[i].Text;
                rb.Tag = ThemeHandler.UndoStack.Position - i;
                rb.Click += UndoItemClick;
                rsbUndo.Items.Insert(0, rb);
            }
            rsbUndo.Items.EndUpdate();

            rsbRedo.Items.BeginUpdate();
            rsbRedo.Items.Clear();
            for ( var i = ThemeHandler.UndoStack.Position; i < ThemeHandler.UndoStack.Actions.Count; i++ ) {
                var rb = new RibbonButton();
                rb.Text = ThemeHandler.UndoStack.Actions[i].Text;
                rb.Tag = i - ThemeHandler.UndoStack.Position + 1;
                rb.Click += RedoItemClick;
                rsbRedo.Items.Add(rb);
            }
            rsbRedo.Items.EndUpdate();
        }

        private void DoThemeItemCopy() {
            ttcMain.CopyToClipboard();
        }

        private void DoThemeItemPaste(PasteActions actions) {
            ttcMain.PasteFromClipboard(actions);
        }

        private void DoThemeItemPasteValue() {
            ttcMain.PasteValueFromClipboard();
        }

        private void DoThemeItemCut() {
            ttcMain.CutToClipboard();
        }

        /// <summary>
        /// Maps a clicked preview area to the theme item with the same path, focuses it in the tree
        /// and expands its editor. The click is marked handled only when such an item exists.
        /// </summary>
        private void OnPreviewAreaClick(object sender, PreviewAreaClickEventArgs e) {
            var theme = ThemeHandler == null ? null : ThemeHandler.Theme;
            if ( theme == null ) { return; }
            var ti = theme.Children.GetItemByPath(e.PreviewArea.Path);
            if ( ti == null ) { return; }
            ttcMain.SetFocusedItem(ti);
            if ( ttcMain.FocusedItemEditor != null ) {
                ttcMain.FocusedItemEditor.Expanded = true;
            }
            e.Handled = true;
        }
        #endregion

        #region Event handlers

        private void cdMain_Resize(object sender, EventArgs e) {
        }

        #region Ribbon



        // Event handlers

        string _pathSaveThemes;
        /// <summary>
        /// Position in the built-in theme list for the batch re-create loop.
        /// </summary>
        int _themeIndex = 0;
        /// <summary>
        /// Each FocusedItemChanged event during the loop saves the current theme in the background
        /// to the chosen folder and loads the next built-in theme. After the last one, the handler
        /// unsubscribes itself and reports completion.
        /// </summary>
        void TtcMain_FocusedItemChanged(object sender, EventArgs e) {
            this.ThemeHandler.SaveThemeInBackground(_pathSaveThemes);
            _themeIndex++;

            string[] themes = C1ThemeController.GetThemes();
            if( _themeIndex < themes.Length ) {
                LoadTheme(_themeIndex);
            }
            else {
                this.ttcMain.FocusedItemChanged -= this.TtcMain_FocusedItemChanged;
                System.Windows.Forms.MessageBox.Show("Re-creation is over!");
            }
 
        }

        /// <summary>
        /// Wired to the tree's FocusedItemChanged and also called directly after a theme is
        /// attached. The call is not forced, so refocusing the same item info does nothing.
        /// </summary>
        private void ttcMain_FocusedNodeChanged(object sender, EventArgs e) {
            var ti = ttcMain.FocusedItemEditor;
            if ( _autoSwitchPreview ) {
                if ( ti == null ) {
                    ShowPreview((string)null, false);
                }
                else {
                    ShowPreview((ti.ThemeItems[0].FullName), false);
                }
            }
        }

        private void rbGoBack_Click(object sender, EventArgs e) {
            DoGoBack();
        }

        private void rbGoForward_Click(object sender, EventArgs e) {
            DoGoForward();
        }

        private void rbFindNext_Click(object sender, EventArgs e) {
            DoFindNext();
        }

        private void rbFindPrev_Click(object sender, EventArgs e) {
            DoFindPrev();
        }

        private void rtbFindText_TextChanged(object sender, EventArgs e) {
            // Skipped while UpdateLocked is set, such as when OnAfterThemeAction clears the box.
            if ( UpdateLocked ) { return; }
            DoSetFindParams();
        }

        private void rchkFindMatchCase_CheckedChanged(object sender, EventArgs e) {
            // The match options re-run the find. The filter reads the same check boxes, but only
            // picks them up on its next update.
            DoSetFindParams();
        }

        private void rchkFindMatchWholeWord_CheckedChanged(object sender, EventArgs e) {
            DoSetFindParams();
        }

        private void rtbFilterText_TextChanged(object sender, EventArgs e) {
            if ( UpdateLocked ) { return; }
            DoUpdateFilter();
        }

        private void rtbFilter_Click(object sender, EventArgs e) {
            DoEnableDisableFilter();
        }

        private void rsbThemeItemInsert_Click(object sender, EventArgs e) {
            // The split button's main part repeats the last successful insert position.
            DoThemeItemInsert(_defaultNewThemeItemPosition);
        }

        private void rbThemeItemInsertAfter_Click(object sender, EventArgs e) {
            DoThemeItemInsert(InsertActions.After);
        }

        private void rbThemeItemInsertBefore_Click(object sender, EventArgs e) {
            DoThemeItemInsert(InsertActions.Before);
        }

        private void rbThemeItemInsertChild_Click(object sender, EventArgs e) {
            DoThemeItemInsert(InsertActions.Child);
        }

        private void rbThemeItemEdit_Click(object sender, EventArgs e) {
            DoThemeItemEdit();
        }

        private void rbThemeItemReference_Click(object sender, EventArgs e) {
            DoThemeItemReference();
        }

        /// <summary>
        /// Wired to the Clear button.
        /// </summary>
        private void rbThemeItemValueMakeEmpty_Click(object sender, EventArgs e) {
            DoThemeItemClearValue();
        }

        /// <summary>
        /// Wired to the Reset button.
        /// </summary>
        private void rbThemeItemCopyFromBaseTheme_Click(object sender, EventArgs e) {
            DoThemeItemResetValue();
        }

        private void rbThemeItemDelete_Click(object sender, EventArgs e) {
            DoThemeItemDelete();
        }

        private void rsbUndo_Click(object sender, EventArgs e) {
            DoUndo();
        }

        private void rsbRedo_Click(object sender, EventArgs e) {
            DoRedo();
        }

        private void rglrPreview_SelectedIndexChanged(object sender, EventArgs e) {
            if ( UpdateLocked ) { return; }

            // Returns early for no selection (-1, which UpdatePreviewGallery sets when nothing
            // matches) and for items without a PreviewInfo tag.
            if ( rglrPreview.SelectedIndex < 0 ) { return; }
            var pi = rglrPreview.Items[rglrPreview.SelectedIndex].Tag as PreviewInfo;
            if ( pi == null ) { return; }
            ShowPreview(pi);
        }

        // Event handlers

        private void rbThemeItemCopy_Click(object sender, EventArgs e) {
            DoThemeItemCopy();
        }

        private void rbThemeItemPaste_Click(object sender, EventArgs e) {
            // The main Paste part passes every allowed flag at once, leaving the choice of
            // placement to the tree.
            var pa = ttcMain.GetAllowedPasteActions();
            DoThemeItemPaste(pa); // Support all actions for regular Paste button
        }

        private void rbThemeItemPasteAfter_Click(object sender, EventArgs e) {
            DoThemeItemPaste(PasteActions.After);
        }

        private void rbThemeItemPasteBefore_Click(object sender, EventArgs e) {
            DoThemeItemPaste(PasteActions.Before);
        }

        private void rbThemeItemPasteChild_Click(object sender, EventArgs e) {
            DoThemeItemPaste(PasteActions.Child);
        }

        private void rbThemeItemPasteValue_Click(object sender, EventArgs e) {
            DoThemeItemPasteValue();
        }

        private void rbThemeItemCut_Click(object sender, EventArgs e) {
            DoThemeItemCut();
        }

        private void rsbPreview_Click(object sender, EventArgs e) {
            DoPreview(_lastPreviewType);
        }

        private void rbViewCalviNixBased_Click(object sender, System.EventArgs e) {
            _lastPreviewType = PreviewType.CalviNix;
            DoPreview(_lastPreviewType);
        }

        private void rbViewC1RibbonBased_Click(object sender, System.EventArgs e) {
            _lastPreviewType = PreviewType.C1Ribbon;
            DoPreview(_lastPreviewType);
        }

        private void rbThemeProperties_Click(object sender, EventArgs e) {
            ThemeHandler.ChangeThemeProperties(this);
        }

        private void rtbShowBaseThemeProperties_Click(object sender, EventArgs e) {
            ShowBaseThemePropertiesEditor = !ShowBaseThemePropertiesEditor;
        }

        private void rtbAutoSwitchPreview_Click(object sender, EventArgs e) {
            AutoSwitchPreview = !AutoSwitchPreview;
        }

        private void rbMinimizeMaximize_Click(object sender, EventArgs e) {
            // MinimizedChanged also refreshes the tooltip, so the direct call keeps it right even
            // if that event does not fire.
            rMain.Minimized = !rMain.Minimized;
            UpdateMinimizeMaximize();
        }

        private void rtbActivePreview_Click(object sender, EventArgs e) {
            ActivePreview = !ActivePreview;
        }

        private void rtbFilterShowChildren_PressedChanged(object sender, EventArgs e) {
            if ( UpdateLocked ) { return; }
            DoUpdateFilter();
        }

        private void rMain_MinimizedChanged(object sender, EventArgs e) {
            UpdateMinimizeMaximize();
        }

        #endregion

        #endregion

        private void rbRecreate_Click(object sender, EventArgs e) {
            // After a folder is chosen, the loop handler is subscribed before the first theme
            // loads, and the index restarts at zero. Each later focus change in the tree then
            // advances the loop.
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.Description = "Path to save themes";

            if(dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK) {
                _pathSaveThemes = dlg.SelectedPath;
                ttcMain.FocusedItemChanged += TtcMain_FocusedItemChanged;
                _themeIndex = 0;
                LoadTheme(_themeIndex);
            }
        }
    }
}
