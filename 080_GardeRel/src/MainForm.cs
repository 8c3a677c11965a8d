/*
 * Main window of the theme designer. Ribbon commands and shortcuts call the DesignerData theme
 * handler and the theme tree control, and handler events update the caption, undo lists and
 * section menus. In auto-switch mode the tree's focused item chooses which preview control fills
 * the preview panel; otherwise the preview stays fixed on the one picked in the gallery. OnIdle
 * runs on every application idle pass and recomputes the Enabled and Pressed state of the ribbon
 * items. A start page covers the editor until a theme is created or opened, and again after a
 * close. LoadSettings and SaveSettings persist layout and preview choices.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

using C1.Framework;
using C1.Util.Licensing;
using C1.Win.CalviNix;
using C1.Win.C1Ribbon;
using C1.Win.C1SplitContainer;
using C1.Win.C1SuperTooltip;

using SmartAssembly.Attributes;

using C1.Win.Localization;
using System.Reflection;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;

using GardeRel.Classes;
using GardeRel.Controls;
using GardeRel.Controls.PreviewControls;
using GardeRel.Controls.ThemeTree;
using GardeRel.Dialogs;
using GardeRel.Forms;
using GardeRel.Utils;
using ThemeTree = GardeRel.Controls.ThemeTree;

using C1.Win.C1Themes;

namespace GardeRel
{
    // use Reflection to exclude class and its statement from obfuscation
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    [EndUserLocalizeOptions(new string[] { })]
    public partial class MainForm : BaseRibbonForm
    {
        // Autosave name format: the first placeholder takes a running index and the second the
        // extension, so index 2 with "c1theme" gives GardeRelAutoSave2.c1theme.
        private const string c_ExceptionFileName = "GardeRelAutoSave{0}.{1}";

        /// <summary>
        /// Singleton MainForm instance.
        /// </summary>
        public static MainForm Instance;

        /// <summary>
        /// Creates a new instance of MainForm.
        /// </summary>
        public MainForm()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();

            // Replaces control texts with localized strings from the Strings type. It needs the
            // controls that InitializeComponent created, and the lines below then set some texts
            // of their own from Strings.
            StringsManager.LocalizeControl(typeof(Strings), this, typeof(MainForm));

            // Whenever the ribbon gives the find text box a new parent, its suggestion list is
            // replaced by a new empty collection and suggest mode is set to the custom source
            // again. The history that AddTextBoxText builds therefore starts over after such a
            // move.
            rtbFindText.TextBox.ParentChanged += new EventHandler((s, e) =>
            {
                if (rtbFindText.TextBox.AutoCompleteCustomSource != null)
                {
                    rtbFindText.TextBox.AutoCompleteCustomSource = new AutoCompleteStringCollection();
                    rtbFindText.TextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    rtbFindText.TextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
                }
            });

            // Same reset for the filter text box, whose entered filters feed its own suggestion
            // list.
            rtbFilterText.TextBox.ParentChanged += new EventHandler((s, e) =>
            {
                if (rtbFilterText.TextBox.AutoCompleteCustomSource != null)
                {
                    rtbFilterText.TextBox.AutoCompleteCustomSource = new AutoCompleteStringCollection();
                    rtbFilterText.TextBox.AutoCompleteSource = AutoCompleteSource.CustomSource;
                    rtbFilterText.TextBox.AutoCompleteMode = AutoCompleteMode.Suggest;
                }
            });

            // hide unsupported functionality
            rbRecreate.Visible = false;

            // caption
            UpdateCaption();

            // preview
            cspPreview.Text = string.Format(Strings.MainForm.PreviewCaptionFmt, Strings.None);
            // Localized tooltips for the splitter's collapse and expand arrow replace the
            // designer's "Collapse {0}" format.
            cscContent.CollapsedToolTip = Strings.MainForm.ExpandBTP;
            cscContent.CollapsingToolTip = Strings.MainForm.CollapseBTP;

            // logger
            Logger = new ThemeLogger();

            // idle processing
            if (ThemeHandler != null)
            {
                // Theme actions refresh the caption, the logger and the section menus, and each
                // new undo entry rebuilds the undo and redo drop-downs. Both subscriptions are
                // skipped when DesignerData holds no handler.
                ThemeHandler.AfterThemeAction += OnAfterThemeAction;
                ThemeHandler.UndoActionAdd += OnUndoActionAdd;
            }
            // The tree and the base theme properties editor get the same handler instance that
            // this form reads from DesignerData, so all three act on one theme.
            ttcMain.ThemeHandler = ThemeHandler;
            btpeMain.ThemeHandler = ThemeHandler;

            // commands
            cFileNew.Click += (s, e) => { DoCreateNewTheme(); };
            cFileOpen.Click += (s, e) => { DoOpen(); };
            cFileSave.Click += (s, e) => { DoSave(); };
            // Save is enabled only while a theme is loaded. The command holder raises this query
            // to refresh the state of the ribbon buttons linked to the command.
            cFileSave.CommandStateQuery += (s, e) => { e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null; };
            cFileSaveAs.Click += (s, e) => { DoSaveAs(); };
            cFileSaveAs.CommandStateQuery += (s, e) => { e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null; };
            cExit.Click += (s, e) => { Close(); };
            cOptions.Click += (s, e) => { Options(); };
            // The About dialog is shown modally with this form as its owner.
            cAbout.Click += (s, e) => { new AppAboutForm(Strings.MainForm.NameInAboutBox).ShowDialog(this); };
            // Opens the help address with the shell's default handler for it.
            cOnlineHelp.Click += (s, e) => { Process.Start(Strings.Urls.OnlineHelp); };

            // Both form-preview commands end in DoPreview. Each click stores its type in
            // _lastPreviewType, and the two state queries below turn that field into the Pressed
            // state, so only the last used preview button shows as pressed.
            cFormPreviewForm.Click += rbViewCalviNixBased_Click;
            cFormPreviewRibbon.Click += rbViewC1RibbonBased_Click;
            cFormPreviewForm.CommandStateQuery += (s, e) =>
            {
                e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null;
                e.Pressed = _lastPreviewType == PreviewType.CalviNix;
            };
            cFormPreviewRibbon.CommandStateQuery += (s, e) =>
            {
                e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null;
                e.Pressed = _lastPreviewType == PreviewType.C1Ribbon;
            };

            // Close is enabled only while a theme is loaded, the same test DoClose repeats before
            // closing.
            cFileClose.CommandStateQuery += (s, e) => { e.Enabled = ThemeHandler != null && ThemeHandler.Theme != null; };
            cFileClose.Click += (s, e) => { DoClose(); };
            // app idle processing
            Application.Idle += OnIdle;

            // unhandled exception processing
            AppDomain.CurrentDomain.UnhandledException += CurrentDomain_UnhandledException;

            // Fills the recent-files pane once before subscribing, so the menu is correct even if
            // the list never changes during the session. Null arguments are fine because the
            // handler does not read them.
            OnRecentFilesChanged(null, null);
            DesignerData.RecentFilesChanged += OnRecentFilesChanged;

            // The message filter is given this form; HideHighlight is called on it whenever the
            // preview control is swapped or the start page is shown.
            _previewMessageFilter = new PreviewMessageFilter(this);

            // Applies the stored designer theme to this form's controls; SetDesignerTheme skips
            // the preview container.
            SetDesignerTheme(DesignerData.DesignerTheme);

            // status bar
            rlblStatusText.Text = Strings.Ready;
            // Every layout of the preview container re-runs the minimum size calculation without
            // force. The preview control grows with the panel but never gets smaller than
            // MinPreviewAreaSize.
            pnlPreviewContainer.Layout += new LayoutEventHandler(pnlPreviewContainer_Layout);
        }


        // The start page goes up first. Then, when the program parameters name a file, it is
        // opened with error display on. Nothing here removes the start page when that open fails.
        private void MainForm_Shown(object sender, EventArgs e)
        {
            ShowStartPage();

            if (DesignerData.ProgramParams != null &&
                !string.IsNullOrEmpty(DesignerData.ProgramParams.FileToOpen))
            {
                DoOpen(DesignerData.ProgramParams.FileToOpen, true);
            }
        }

        private void MainForm_Load(object sender, EventArgs e)
        {
            // The tree gets initial focus, and the minimize button's image and tooltip are matched
            // to the ribbon's current Minimized state.
            ActiveControl = ttcMain;
            UpdateMinimizeMaximize();
        }

        // When true, focusing a tree item picks the preview for it. When false, the gallery lists
        // every preview and the shown one changes only through the gallery.
        bool _autoSwitchPreview = true;
        // Designer info of the item whose previews are shown. It is null when auto-switch is off
        // or the focused item has no previews.
        ThemeItemDesignerInfo _curThemeItemInfo;
        // Preview currently shown; its ControlType picks the gallery selection, its Caption the
        // panel header and its Params go to the control.
        PreviewInfo _curPreviewInfo;
        // Remembers, per item info, the preview last shown for it. Returning to an item restores
        // that gallery choice instead of falling back to Previews[0].
        Dictionary<ThemeItemDesignerInfo, PreviewInfo> _activePreviewHistory = new Dictionary<ThemeItemDesignerInfo, PreviewInfo>();
        // Last preview form type opened; until a click sets it, it holds the enum's first value,
        // CalviNix.
        PreviewType _lastPreviewType;
        bool _activePreview;
        // Nonzero while UpdateMinPreviewAreaSize is resizing the preview. The Layout event that
        // SetBounds raises calls back into that method, and the guard turns that nested call into
        // a no-op.
        int _updateMinPreviewAreaSizeCounter;
        // Smallest size given to a preview control; when the container is smaller, the container
        // scrolls instead.
        Size _minPreviewAreaSize = new Size(850, 550);
        PreviewMessageFilter _previewMessageFilter;
        // Backing field, kept in step with the splitter panel's visibility by the setter below and
        // by cspBaseThemeProperties_VisibleChanged.
        bool _showBaseThemePropertiesEditor;

        // Preview control currently parented in pnlPreviewContainer, or null when no preview is
        // shown.
        [EndUserLocalizeOptions(true)]
        ThemePreviewBase _curPreviewControl;
        // Created on the first ShowStartPage and reused on every later one.
        [EndUserLocalizeOptions(true)]
        StartPageControl _startPageControl;

        /// <summary>
        /// Gets the <see cref="ThemeTreeControl">ThemeTree</see> control instance.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeTreeControl ThemeTreeControl
        {
            get { return ttcMain; }
        }

        /// <summary>
        /// Gets or sets whether the base theme properties editor form is visible or not.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ShowBaseThemePropertiesEditor
        {
            get
            {
                return _showBaseThemePropertiesEditor;
            }
            set
            {
                // The setter writes the field and the editor's Active flag itself. The panel's
                // VisibleChanged handler returns early while UpdateLocked is set, so it does not
                // overwrite them from the panel during this change.
                BeginUpdate();
                _showBaseThemePropertiesEditor = value;
                cspBaseThemeProperties.Visible = value;
                btpeMain.Active = value;
                EndUpdate();
            }
        }

        /// <summary>
        /// Gets or sets whether the product main and sub-sections auto-expanded after the theme loaded.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ExpandProductNodes
        {
            // Pure pass-through to the tree control; the form keeps no copy of this flag.
            get { return ttcMain.ExpandProductNodes; }
            set { ttcMain.ExpandProductNodes = value; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemeHandler ThemeHandler
        {
            // Read from DesignerData on every access, so it always reflects the handler stored
            // there at the time of the call.
            get { return DesignerData.ThemeHandler; }
        }

        // Created in the constructor, fed every theme action by OnAfterThemeAction, and asked to
        // save its data when the window actually closes.
        private ThemeLogger Logger { get; set; }

        /// <summary>
        /// Gets a value indicating whether the previews should be processed or not.
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool ActivePreview
        {
            get
            {
                return _activePreview;
            }
            set
            {
                // Turning the flag off clears the current preview's hot area, so no highlighted
                // region stays on screen. Turning it on changes nothing until the next hover.
                if (_activePreview == value)
                    return;

                _activePreview = value;
                if (!_activePreview && _curPreviewControl != null)
                {
                    _curPreviewControl.HotArea = PreviewArea.Empty;
                }
            }
        }


        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public bool AutoSwitchPreview
        {
            get
            {
                return _autoSwitchPreview;
            }
            set
            {
                if (_autoSwitchPreview == value)
                    return;

                _autoSwitchPreview = value;
                // Turning auto-switch on re-shows the preview for the focused item with force, so
                // it is rebuilt even when the item info has not changed. With no focused editor,
                // null clears both the preview and the gallery.
                if (_autoSwitchPreview)
                {
                    var ie = ttcMain.FocusedItemEditor;
                    if (ie == null)
                        ShowPreview(null, true);
                    else
                        ShowPreview(ie.ThemeItems[0].FullName, true);
                }
                else
                {
                    // Turning auto-switch off first stores the current item's chosen preview in
                    // the history, so that choice comes back when auto-switch is turned on again.
                    if (_curThemeItemInfo != null && _curPreviewControl != null)
                    {
                        _activePreviewHistory[_curThemeItemInfo] = _curPreviewInfo;
                    }

                    _curThemeItemInfo = null;

                    // Keeps the same kind of preview when the full list has one: if the current
                    // preview has control type T and AllPreviews holds an entry of type T, that
                    // entry becomes current. Otherwise, and also when nothing was shown, the first
                    // entry of AllPreviews is used.
                    if (_curPreviewInfo != null)
                    {
                        bool found = false;
                        foreach (var pi in DesignerData.AllPreviews)
                        {
                            if (pi.ControlType == _curPreviewInfo.ControlType)
                            {
                                found = true;
                                _curPreviewInfo = pi;
                                break;
                            }
                        }
                        if (!found)
                        {
                            _curPreviewInfo = DesignerData.AllPreviews[0];
                        }
                    }
                    else
                    {
                        _curPreviewInfo = DesignerData.AllPreviews[0];
                    }

                    // The gallery now lists all previews, with the matching one selected, before
                    // the control is swapped in.
                    UpdatePreviewGallery(DesignerData.AllPreviews);

                    ShowPreview(_curPreviewInfo);
                }
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public ThemePreviewBase CurPreviewControl
        {
            get { return _curPreviewControl; }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string StatusText
        {
            get
            {
                // After the form is disposed, the getter returns an empty string and the setter
                // does nothing, so late status updates do not touch a destroyed status bar.
                if (IsDisposed)
                    return string.Empty;

                return rlblStatusText.Text;
            }
            set
            {
                if (IsDisposed)
                    return;

                rlblStatusText.Text = value;
                // Update repaints the status bar at once, so text set just before long work on the
                // UI thread is visible without waiting for the message loop.
                sbMain.Update();
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color PreviewAreaColor
        {
            get
            {
                return cspPreview.BackColor;
            }
            set
            {
                // Body and header get the same color, so the header blends into the preview area
                // around the control.
                cspPreview.BackColor = value;
                cspPreview.HeaderBackColor = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Color PreviewAreaTextColor
        {
            get
            {
                return cspPreview.HeaderForeColor;
            }
            set
            {
                // Header text and the header's separator line share one color.
                cspPreview.HeaderForeColor = value;
                cspPreview.HeaderLineColor = value;
            }
        }

        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public Size MinPreviewAreaSize
        {
            get
            {
                return _minPreviewAreaSize;
            }
            set
            {
                // Setting the same size is ignored. Otherwise the preview is resized with force,
                // because the container's size may not have changed and a non-forced run would
                // then do nothing.
                if (_minPreviewAreaSize == value)
                    return;

                _minPreviewAreaSize = value;
                UpdateMinPreviewAreaSize(true);
            }
        }

        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            base.OnFormClosing(e);
            // Cancel is set from CheckModified after the base call, replacing whatever was set
            // before. When CheckModified returns false, the close is cancelled and the logger
            // saves nothing.
            e.Cancel = !ThemeHandler.CheckModified(this);
            if (!e.Cancel)
            {
                Logger.SaveData();
            }
        }

        // Ctrl+F arrives as character code 6. OnKeyDown already handles the key by focusing the
        // find box, so the character is consumed here and does not reach the focused control as
        // input.
        protected override void OnKeyPress(KeyPressEventArgs e)
        {
            // disable ctrl+F
            if (e.KeyChar == 6)
            {
                e.Handled = true;
            }
            else
                base.OnKeyPress(e);
        }

        // Because the designer sets KeyPreview, these shortcuts reach the form before the focused
        // control. Ctrl+S is marked handled even with no theme loaded, so it does nothing rather
        // than reaching the child. F3 and Ctrl+F3 act only while the find text box has focus and a
        // match exists in that direction; in every other case the key goes to the base handler.
        protected override void OnKeyDown(KeyEventArgs e)
        {
            // undo/redo
            if (e.KeyData == (Keys.Z | Keys.Control))
            {
                DoUndo();
                e.Handled = true;
            }
            else if (e.KeyData == (Keys.Y | Keys.Control))
            {
                DoRedo();
                e.Handled = true;
            }

            // new/open/save
            else if (e.KeyData == (Keys.N | Keys.Control))
            {
                DoCreateNewTheme();
                e.Handled = true;
            }
            else if (e.KeyData == (Keys.O | Keys.Control))
            {
                DoOpen();
                e.Handled = true;
            }
            else if (e.KeyData == (Keys.S | Keys.Control))
            {
                if (ThemeHandler != null && ThemeHandler.Theme != null)
                {
                    DoSave();
                }
                e.Handled = true;
            }

            // Find
            else if (e.KeyData == (Keys.F | Keys.Control))
            {
                DoFindStart();
                e.Handled = true;
            }
            else if (e.KeyData == Keys.F3 && ActiveControl == rtbFindText.TextBox && DoFindNextEnabled())
            {
                DoFindNext();
                e.Handled = true;
            }
            else if (e.KeyData == (Keys.F3 | Keys.Control) && ActiveControl == rtbFindText.TextBox && DoFindPrevEnabled())
            {
                // Ctrl+F3 calls the tree's FindPrev directly, which is all DoFindPrev does as
                // well.
                ttcMain.FindPrev();
                e.Handled = true;
            }
            else
                base.OnKeyDown(e);
        }

        protected virtual void OnUndoActionAdd(ThemeHandler sender, UndoActionAddEventArgs e)
        {
            // Every new undo entry rebuilds both drop-downs, because adding an action can also
            // drop the redo tail.
            UpdateUndoRedoLists();
        }

        protected virtual void OnAfterThemeAction(ThemeHandler sender, ThemeActionEventArgs e)
        {
            // The caption is refreshed on every action, so the theme name, the file name and the
            // modified marker stay current.
            UpdateCaption();
            Logger.OnAfterThemeAction(sender, e);
            switch (e.ActionType)
            {
                // Creating, opening or closing a theme replaces it, so the undo lists and both
                // section menus are rebuilt from scratch: base theme properties first, then each
                // product in DesignerData.Products order.
                case ThemeActionType.ThemeCreated:
                case ThemeActionType.ThemeOpened:
                case ThemeActionType.ThemeClosed:
                    UpdateUndoRedoLists();

                    BeginUpdate();
                    try
                    {
                        rmThemeSection.Items.BeginUpdate();
                        rmVisibleThemeSections.Items.BeginUpdate();

                        rmThemeSection.Items.Clear();
                        rmVisibleThemeSections.Items.Clear();

                        AddSectionElements(DesignerData.BaseThemeProperties);
                        foreach (var ps in DesignerData.Products)
                        {
                            AddSectionElements(ps);
                        }

                        rmThemeSection.Items.EndUpdate();
                        rmVisibleThemeSections.Items.EndUpdate();

                        // Find and filter text are cleared inside BeginUpdate. Their TextChanged
                        // handlers return early while UpdateLocked is set, so no find or filter
                        // runs against the new theme here.
                        rtbFindText.Text = string.Empty;
                        rtbFilterText.Text = string.Empty;
                    }
                    finally
                    {
                        EndUpdate();
                    }
                    break;
                // Undo and redo only move the stack position, so only the two drop-down lists need
                // rebuilding.
                case ThemeActionType.UndoRedo:
                    UpdateUndoRedoLists();
                    break;
            }
        }

        protected override void LoadSettings()
        {
            base.LoadSettings();

            // Each read passes the current value as its default, so a key missing from the
            // settings leaves the designer's value unchanged.
            PreviewAreaColor = this.GetValue<Color>("PreviewAreaColor", FormSettingsLevel.Doc, PreviewAreaColor);
            PreviewAreaTextColor = this.GetValue<Color>("PreviewAreaTextColor", FormSettingsLevel.Doc, PreviewAreaTextColor);

            cdMain.Width = this.GetValue<int>("ThemeTreeWidth", FormSettingsLevel.Form, cdMain.Width);
            // The tree stores its state under this form's settings path plus a "ttcMain\\" subkey,
            // the same path SaveSettings writes to.
            ttcMain.LoadState(AppSettings, AppSettings.GetFormSettingsPath(this, FormSettingsLevel.Form) + "ttcMain\\");

            cspBaseThemeProperties.Width = this.GetValue<int>("BaseThemePropertiesWidth", FormSettingsLevel.Form, cspBaseThemeProperties.Width);

            // These fields are set directly rather than through the properties, so no preview is
            // built and no hot area is cleared while settings load.
            _autoSwitchPreview = this.GetValue<bool>("AutoSwitchPreview", FormSettingsLevel.Doc, _autoSwitchPreview);
            rMain.Minimized = this.GetValue<bool>("RibbonMinimized", FormSettingsLevel.Doc, rMain.Minimized);
            _activePreview = this.GetValue<bool>("ActivePreview", FormSettingsLevel.Doc, _activePreview);

            // With auto-switch off the preview is fixed, so the first of all previews is chosen
            // and the gallery filled here. StartPageControl_Done shows that preview once the start
            // page closes.
            if (!_autoSwitchPreview)
            {
                _curThemeItemInfo = null;
                _curPreviewInfo = DesignerData.AllPreviews[0];
                UpdatePreviewGallery(DesignerData.AllPreviews);
            }
        }

        protected override void SaveSettings()
        {
            base.SaveSettings();

            // The keys and levels must match those read in LoadSettings, or saved values are never
            // read back.
            this.SetValue<Color>("PreviewAreaColor", FormSettingsLevel.Doc, PreviewAreaColor);
            this.SetValue<Color>("PreviewAreaTextColor", FormSettingsLevel.Doc, PreviewAreaTextColor);

            this.SetValue<int>("ThemeTreeWidth", FormSettingsLevel.Form, cdMain.Width);
            ttcMain.SaveState(AppSettings, AppSettings.GetFormSettingsPath(this, FormSettingsLevel.Form) + "ttcMain\\");

            this.SetValue<int>("BaseThemePropertiesWidth", FormSettingsLevel.Form, cspBaseThemeProperties.Width);

            this.SetValue<bool>("AutoSwitchPreview", FormSettingsLevel.Doc, AutoSwitchPreview);
            this.SetValue<bool>("RibbonMinimized", FormSettingsLevel.Doc, rMain.Minimized);
            this.SetValue<bool>("ActivePreview", FormSettingsLevel.Doc, ActivePreview);
        }

        #region File	

        void OnRecentFileClick(object sender, EventArgs e)
        {
            // The Tag holds the full path that OnRecentFilesChanged stored on the list item.
            string fn = ((RibbonItem)sender).Tag as string;
            DoOpenRecent(fn);
        }

        bool DoOpenRecent(string fileName)
        {
            // For a missing file the user is asked whether to drop it; only a Yes answer removes
            // it from the recent list, and in both cases the method returns false.
            if (File.Exists(fileName))
            {
                // OpenTheme's result is not checked here, so this branch returns true whenever the
                // file exists.
                ThemeHandler.OpenTheme(this, fileName, true);

                // Only while the tree has no root is it bound to the theme and focused on the
                // BaseThemeProperties item. The focus handler is then called directly so the
                // preview matches that item.
                if (ttcMain.RootItem == null)
                {
                    ttcMain.RootItem = ThemeHandler.Theme;
                    ttcMain.FocusedItemName = "BaseThemeProperties";
                    ttcMain_FocusedNodeChanged(null, EventArgs.Empty);
                }

                return true;
            }
            else
            {
                if (Utils.Utils.MMessage(this, string.Format(Strings.MainForm.ErrCannotOpenRecentFmt, fileName),
                    MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                {
                    DesignerData.RemoveRecentFile(fileName);
                }
                return false;
            }
        }

        void OnRecentFilesChanged(object sender, EventArgs e)
        {
            // Index 0 is the designer's "Recent themes" list item, so removal stops just above it.
            // Going backward keeps the remaining indices valid while items are removed, and each
            // removed item is unhooked and disposed.
            for (int i = ramMain.RightPaneItems.Count - 1; i > 0; i--)
            {
                RibbonListItem ri = (RibbonListItem)ramMain.RightPaneItems[i];
                ramMain.RightPaneItems.RemoveAt(i);
                ri.Click -= new EventHandler(OnRecentFileClick);
                ri.Dispose();
            }

            for (int i = 0; i < DesignerData.RecentFiles.Count; i++)
            {
                string fileName = DesignerData.RecentFiles[i];
                RibbonListItem ri = new RibbonListItem();
                ri.Click += new EventHandler(OnRecentFileClick);
                ri.Tag = fileName;

                RibbonLabel rl = new RibbonLabel();
                rl.MinTextWidth = 15;
                rl.MaxTextWidth = 15;
                // The first nine entries get "&1" to "&9" as access keys; the tenth gets "1&0", so
                // its key is 0. Later entries get an empty number label of the same 15-pixel
                // width, so the file names still line up.
                if (i < 9)
                {
                    rl.Text = "&" + (i + 1);
                }
                else if (i == 9)
                {
                    rl.Text = "1&0";
                }
                ri.Items.Add(rl);

                rl = new RibbonLabel();
                // A 1000-pixel label lets the file name take the rest of the row; the tooltip
                // shows the full path.
                rl.MinTextWidth = 1000;
                rl.MaxTextWidth = 1000;
                rl.Text = Path.GetFileName(fileName);
                ri.Items.Add(rl);

                ri.ToolTip = fileName;

                ramMain.RightPaneItems.Add(ri);
            }
        }

        /// <summary>
        /// Opens the theme from the specified file.
        /// </summary>
        /// <param name="fileName">File name to open the theme from.</param>
        /// <param name="showError">A value indicating whether to show a error dialog in failure case.</param>
        /// <returns>true if theme was opened successfully; false if theme was not opened or open was cancelled.</returns>
		bool DoOpen(string fileName, bool showError)
        {
            // A false result from OpenTheme, whether from failure or cancel, returns at once and
            // leaves the tree untouched.
            if (!ThemeHandler.OpenTheme(this, fileName, showError))
                return false;

            if (ttcMain.RootItem == null)
            {
                ttcMain.RootItem = ThemeHandler.Theme;
                ttcMain.FocusedItemName = "BaseThemeProperties";
                ttcMain_FocusedNodeChanged(null, EventArgs.Empty);
            }

            return true;
        }

        /// <summary>
        /// Opens the theme from the file user selected.
        /// </summary>
        /// <returns>true if theme was opened successfully; false if theme was not opened or open was cancelled.</returns>
		bool DoOpen()
        {
            // Same flow as the overload above, but the handler asks the user for the file.
            if (!ThemeHandler.OpenTheme(this))
                return false;

            if (ttcMain.RootItem == null)
            {
                ttcMain.RootItem = ThemeHandler.Theme;
                ttcMain.FocusedItemName = "BaseThemeProperties";
                ttcMain_FocusedNodeChanged(null, EventArgs.Empty);
            }

            return true;
        }

        bool DoSaveAs()
        {
            // Both save wrappers return the handler's result unchanged; the state queries and
            // Ctrl+S check first that a theme exists.
            return ThemeHandler.SaveThemeAs(this);
        }

        bool DoSave()
        {
            return ThemeHandler.SaveTheme(this);
        }

        bool DoClose()
        {
            // With no theme loaded this returns false. After a successful close, the start page
            // covers the editor again.
            if (ThemeHandler == null || ThemeHandler.Theme == null)
                return false;
            if (!ThemeHandler.CloseTheme(this))
                return false;
            ShowStartPage();

            return true;
        }

        bool DoCreateNewTheme()
        {
            // The tree is bound only when it has no root yet, the same rule the open paths follow.
            if (!ThemeHandler.NewTheme(this))
                return false;
            if (ttcMain.RootItem == null)
            {
                ttcMain.RootItem = ThemeHandler.Theme;
                ttcMain.FocusedItemName = "BaseThemeProperties";
                ttcMain_FocusedNodeChanged(null, EventArgs.Empty);
            }

            return true;
        }

        #endregion

        #region Navigation

        bool DoNavigateThemeSection(ThemeSectionBase ts)
        {
            // Finds the section's item in the current theme and focuses it in the tree. In
            // auto-switch mode that focus change also switches the preview. It always returns
            // true.
            ttcMain.SetFocusedItem(ts.GetThemeItem(ThemeHandler.Theme));
            return true;
        }

        #endregion

        #region Recreate

        // State of the re-create loop: the target folder and the index into
        // C1ThemeController.GetThemes().
        string _pathSaveThemes;
        int _themeIndex;

        // The button for this is hidden in the constructor. After a folder is picked, the tree's
        // focus change is subscribed and theme 0 is loaded. Each later focus change saves the
        // current theme and loads the next one, until the list runs out.
        private void rbRecreate_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog dlg = new FolderBrowserDialog();
            dlg.ShowNewFolderButton = true;
            dlg.Description = "Path to save themes";

            if (dlg.ShowDialog() == DialogResult.OK)
            {
                _pathSaveThemes = dlg.SelectedPath;
                ttcMain.FocusedItemChanged += new EventHandler(TtcMain_FocusedItemChanged);
                _themeIndex = 0;
                LoadTheme(_themeIndex);
            }
        }

        private void TtcMain_FocusedItemChanged(object sender, EventArgs e)
        {
            // The current theme is saved to the chosen folder before the index advances, so theme
            // k is written before theme k+1 loads.
            ThemeHandler.SaveThemeInBackground(_pathSaveThemes);
            _themeIndex++;

            var ts = C1ThemeController.GetThemes();

            // After the last theme the handler unsubscribes, so later focus changes no longer save
            // anything.
            if (_themeIndex < ts.Length)
            {
                LoadTheme(_themeIndex);
            }
            else
            {
                ttcMain.FocusedItemChanged -= TtcMain_FocusedItemChanged;
                MessageBox.Show("Re-creation is over!");
            }
        }

        void LoadTheme(int index)
        {
            // GetThemes is queried again on each call. Setting RootItem puts the newly created
            // theme into the tree.
            var ts = C1ThemeController.GetThemes();
            ThemeHandler.NewTheme(ts[index]);
            ttcMain.RootItem = ThemeHandler.Theme;
        }

        #endregion 


        #region Preview

        void UpdateMinPreviewAreaSize(bool force)
        {
            // Nothing is sized when no preview is shown, or while ShowPreviewControl is swapping
            // controls; that method clears the flag and then calls back with force.
            if (_curPreviewControl == null)
                return;

            if (_changingPreview)
                return;

            if (_updateMinPreviewAreaSizeCounter == 0)
            {
                // Without force, nothing happens unless the container's size changed since the
                // last run.
                if (force || _previousPreviewSize != pnlPreviewContainer.Size)
                {
                    _updateMinPreviewAreaSizeCounter++;
                    // Scrolling back to the origin before measuring keeps the SetBounds call at
                    // (0, 0) in line with the visible area.
                    pnlPreviewContainer.AutoScrollPosition = Point.Empty;
                    Size s = pnlPreviewContainer.ClientSize;
                    // ClientSize already leaves out a visible scroll bar. In the cases tested
                    // here, the bar's size is added back so the estimate starts from the area
                    // without it; the checks below subtract it again where it is still needed.
                    if (pnlPreviewContainer.VerticalScroll.Visible)
                    {
                        if (_minPreviewAreaSize.Height <= _previousPreviewSize.Height || _minPreviewAreaSize.Height >= s.Height)
                            s.Width += SystemInformation.VerticalScrollBarWidth;
                    }
                    if (pnlPreviewContainer.HorizontalScroll.Visible)
                    {
                        if (_minPreviewAreaSize.Width <= _previousPreviewSize.Width || _minPreviewAreaSize.Width >= s.Width)
                            s.Height += SystemInformation.HorizontalScrollBarHeight;
                    }
                    // A bar is reserved when the other dimension overflows. Example with the
                    // default 850x550, a client area of 675x448 with no bars yet, and 17-pixel
                    // system bars: 850 > 675, so height becomes 431; 550 > 431, so width becomes
                    // 658.
                    if (_minPreviewAreaSize.Width > s.Width)
                        s.Height -= SystemInformation.HorizontalScrollBarHeight;
                    if (_minPreviewAreaSize.Height > s.Height)
                        s.Width -= SystemInformation.VerticalScrollBarWidth;

                    // Continuing the example, the preview gets max(850, 658) by max(550, 431),
                    // which is 850x550, and the container scrolls both ways. A 1000x700 area with
                    // no bars instead gives the preview exactly 1000x700, filling the panel.
                    int w = Math.Max(_minPreviewAreaSize.Width, s.Width);
                    int h = Math.Max(_minPreviewAreaSize.Height, s.Height);
                    _curPreviewControl.SetBounds(0, 0, w, h);
                    // The size is stored after SetBounds. The Layout event that SetBounds triggers
                    // is blocked by the counter, and later runs see the same size and skip.
                    _previousPreviewSize = pnlPreviewContainer.Size;
                    _updateMinPreviewAreaSizeCounter--;
                }
            }
        }

        // Container size at the last resize, compared against the current size to skip runs that
        // would change nothing.
        Size _previousPreviewSize;
        // True while the preview control is being swapped; UpdateMinPreviewAreaSize ignores calls
        // while it is set.
        bool _changingPreview;


        void ShowPreviewControl(ThemePreviewBase tp)
        {
            // The swap runs only when the control differs. For the same control, only Params is
            // refreshed below.
            if (_curPreviewControl != tp)
            {
                try
                {
                    _changingPreview = true;
                    // The highlight is hidden and the old control's hot area cleared before it is
                    // detached, so no hover overlay outlives the control it belonged to.
                    _previewMessageFilter.HideHighlight();

                    if (_curPreviewControl != null)
                    {
                        _curPreviewControl.HotArea = PreviewArea.Empty;

                        _curPreviewControl.Parent = null;
                        _curPreviewControl.Active = false;
                    }

                    _curPreviewControl = tp;

                    if (_curPreviewControl != null)
                    {
                        // The new control stays hidden while it is parented and sized, and becomes
                        // visible only after UpdateMinPreviewAreaSize has given it its final
                        // bounds.
                        _curPreviewControl.Visible = false;

                        _curPreviewControl.Active = true;
                        _curPreviewControl.Parent = pnlPreviewContainer;

                        // The flag is cleared before this call because UpdateMinPreviewAreaSize
                        // returns early while it is set.
                        _changingPreview = false;
                        UpdateMinPreviewAreaSize(true);

                        _curPreviewControl.Visible = true;
                        _curPreviewControl.Activated();

                        // Callers set _curPreviewInfo before swapping in a non-null control, so
                        // the caption comes from the preview being shown.
                        cspPreview.Text = string.Format(Strings.MainForm.PreviewCaptionFmt, _curPreviewInfo.Caption);
                    }
                    else
                    {
                        cspPreview.Text = string.Format(Strings.MainForm.PreviewCaptionFmt, Strings.None);
                    }
                    // Focus goes back to the tree, so keyboard work continues there after a
                    // gallery click.
                    ThemeTreeControl.Focus();
                }
                finally
                {
                    // The flag is reset even if the swap throws, so later resizes are not blocked
                    // for good.
                    _changingPreview = false;
                }
            }

            if (_curPreviewControl != null)
            {
                // Params is applied on every call, even for the same control. Two gallery entries
                // that share one control but differ in Params therefore still switch.
                _curPreviewControl.Params = _curPreviewInfo.Params;
            }
        }

        private void pnlPreviewContainer_Layout(object sender, LayoutEventArgs e)
        {
            UpdateMinPreviewAreaSize(false);
        }

        // Rebuilds the gallery from the list and selects the entry whose ControlType matches
        // _curPreviewInfo, or none (-1) when nothing matches, so _curPreviewInfo must not be null.
        // SelectedIndex is set before EndUpdate, and the SelectedIndexChanged handler returns
        // early while UpdateLocked is set.
        void UpdatePreviewGallery(PreviewInfoList pil)
        {
            BeginUpdate();
            rglrPreview.Items.BeginUpdate();
            rglrPreview.Items.Clear();

            int selindex = -1;
            for (int i = 0; i < pil.Count; i++)
            {
                var pi = pil[i];
                var ri = new RibbonGalleryItem();
                ri.Text = pi.Caption;
                ri.Tag = pi;
                // The shared HTML tooltip template has its two placeholders replaced with the
                // preview's caption and tooltip text.
                ri.ToolTip = tooltipHtml.Replace("@-@caption@-@", pi.Caption).Replace("@-@tooltip@-@", pi.Tooltip);
                ri.VerticalLayout = false;
                if (_curPreviewInfo.ControlType == pi.ControlType)
                {
                    selindex = i;
                }
                rglrPreview.Items.Add(ri);
            }

            rglrPreview.Items.EndUpdate();

            rglrPreview.SelectedIndex = selindex;
            EndUpdate();
        }

        // Tooltip template for gallery items; the @-@caption@-@ and @-@tooltip@-@ tokens are
        // replaced per item.
        const string tooltipHtml = "<table><tr>\r\n  <td><parm></parm></td>\r\n  <td><b><parm>@-@caption@-@</parm></b></td>\r\n</tr></table>\r\n<parm></parm>\r\n<div style='margin:1 12'><parm>@-@tooltip@-@</parm></div>\r\n<parm></parm>\r\n<table><tr>\r\n  <td><parm></parm></td>\r\n  <td><b><parm></parm></b></td>\r\n</tr></table>";

        // Used when the preview is picked directly, from the gallery or with auto-switch off. The
        // control comes from DesignerData wired to OnPreviewAreaClick, so clicks on it focus the
        // matching tree item.
        public void ShowPreview(PreviewInfo previewInfo)
        {
            var tp = DesignerData.GetPreview(previewInfo, OnPreviewAreaClick);
            _curPreviewInfo = previewInfo;
            ShowPreviewControl(tp);
        }

        public void ShowPreview(string themeItemPath, bool force)
        {
            // Auto-switch path. The item path is mapped to designer info that has previews, which
            // may be null. Without force, the same info returns at once, so the current preview
            // and gallery stay as they are.
            var tidi = DesignerData.GetThemeItemDesignerInfoWithPreviews(themeItemPath);
            if (!force && tidi == _curThemeItemInfo)
                return;

            // The outgoing item's current preview is saved before switching, so coming back
            // restores it.
            if (_curThemeItemInfo != null && _curPreviewControl != null)
            {
                _activePreviewHistory[_curThemeItemInfo] = _curPreviewInfo;
            }

            _curThemeItemInfo = tidi;
            _curPreviewInfo = null;
            ThemePreviewBase tp = null;
            if (_curThemeItemInfo != null)
            {
                // A remembered choice wins; otherwise the item's first preview is used.
                if (!_activePreviewHistory.TryGetValue(_curThemeItemInfo, out _curPreviewInfo))
                {
                    _curPreviewInfo = _curThemeItemInfo.Previews[0];
                }

                tp = DesignerData.GetPreview(_curPreviewInfo, OnPreviewAreaClick);
                UpdatePreviewGallery(_curThemeItemInfo.Previews);
            }
            else
            {
                // No info means no previews: the gallery is emptied, and the null control makes
                // ShowPreviewControl show the "none" caption.
                rglrPreview.Items.Clear();
            }
            ShowPreviewControl(tp);
        }

        #endregion

        #region Designer theme

        public override void SetDesignerTheme(C1Theme theme)
        {
            // Applies the designer's own theme to the form's control tree, leaving out the control
            // named pnlPreviewContainer.
            C1ThemeController.ApplyThemeToControlTree(this, theme, ctrl => ctrl.Name != "pnlPreviewContainer");
        }

        public override bool Themeable
        {
            get { return true; }
        }

        #endregion

        #region Menu


        private void Options()
        {
            // The dialog receives this form both as its owner and as the object it edits.
            OptionsDialog.DoEdit(this, this);
        }

        #endregion

        #region Ribbon

        #region Form

        void UpdateMinimizeMaximize()
        {
            // The button shows the action it will perform: maximize while the ribbon is minimized,
            // minimize otherwise.
            if (rMain.Minimized)
            {
                rbMinimizeMaximize.SmallImageKey = "MaximizeRibbon.png";
                rbMinimizeMaximize.ToolTip = Utils.Utils.GetRibbonTooltip(Strings.MainForm.MaximizeRibbon, Strings.MainForm.MaximizeRibbonToolTip);
            }
            else
            {
                rbMinimizeMaximize.SmallImageKey = "MinimizeRibbon.png";
                rbMinimizeMaximize.ToolTip = Utils.Utils.GetRibbonTooltip(Strings.MainForm.MinimizeRibbon, Strings.MainForm.MinimizeRibbonToolTip);
            }
        }

        private void rbMinimizeMaximize_Click(object sender, EventArgs e)
        {
            // Toggles the ribbon, then syncs the button. rMain_MinimizedChanged also syncs it when
            // the ribbon is minimized in other ways.
            rMain.Minimized = !rMain.Minimized;
            UpdateMinimizeMaximize();
        }


        #endregion

        #region Home

        #region Filter



        private void rtbFilterShowChildren_PressedChanged(object sender, EventArgs e)
        {
            // Ignored during batch updates, so rebuilding menus does not re-filter the tree.
            if (UpdateLocked)
                return;
            DoUpdateFilter();
        }

        #endregion

        #endregion

        #endregion


        private void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Runs for any unhandled exception in the app domain. If a theme is open, it is saved
            // under the first free autosave name next to the settings file, or in the temp folder
            // when that path has no directory. The dialog then receives the saved path or a
            // message text in the same parameter.
            if (IsDisposed)
                return;

            string exceptionFileName = null;
            if (ThemeHandler == null || ThemeHandler.Theme == null)
            {
                exceptionFileName = "Theme data not available";
            }
            else
            {
                // autosave theme
                string dir = Path.GetDirectoryName(DesignerData.AppSettingsFileName);
                if (string.IsNullOrEmpty(dir))
                    dir = Path.GetTempPath();
                int i = 1;
                while (true)
                {
                    // The loop tries names with index 1, 2, 3 and so on until a file does not
                    // exist, so an earlier autosave is never overwritten. The first try is
                    // GardeRelAutoSave1.c1theme in the settings folder.
                    exceptionFileName = dir + "\\" + string.Format(c_ExceptionFileName, i, "c1theme");
                    if (!File.Exists(exceptionFileName))
                        break;
                    i++;
                }
                try
                {
                    ThemeHandler.Theme.Save(exceptionFileName);
                }
                catch
                {
                    // A failed autosave replaces the path with a message, so the dialog does not
                    // point to a file that was never written.
                    exceptionFileName = "Cannot save theme data.";
                }
            }
            UnhandledExceptionDialog.DoShowException(this, e.ExceptionObject, exceptionFileName);
        }

        // Records the box's text in its suggestion list. Typing "bor" one key at a time: "b" is
        // inserted; on "bo" the entry "b" is a prefix, so it is removed and "bo" inserted; on
        // "bor" the same happens, leaving only "bor".
        void AddTextBoxText(RibbonTextBox rtb)
        {
            if (string.IsNullOrEmpty(rtb.Text))
                return;
            string lowerText = rtb.Text.ToLower();
            bool found = false;
            var c = rtb.TextBox.AutoCompleteCustomSource;

            // Walking backward lets RemoveAt run without skipping entries. An exact
            // case-insensitive match ends the scan and nothing is added. Shorter entries that the
            // text starts with are dropped as partial typings.
            for (int j = c.Count - 1; j >= 0; j--)
            {
                string txt = c[j].ToLower();
                if (txt == lowerText)
                {
                    found = true;
                    break;
                }
                if (lowerText.StartsWith(txt))
                {
                    c.RemoveAt(j);
                }
            }
            if (!found)
                c.Insert(0, rtb.Text);
            // The caret is moved to the end, so typing continues after the existing text.
            rtb.TextBox.SelectionStart = rtb.TextBox.Text.Length;
        }

        #region Ribbon misc

        ThemeTree.FilterParams GetFilterParams()
        {
            var res = new ThemeTree.FilterParams();
            // The filter's name matching reuses the Find group's Match case and Match whole word
            // check boxes. Changing them only updates the find parameters; the filter picks them
            // up the next time it is applied.
            res.NameFilter = new ThemeTree.FindParams(rtbFilterText.Text, rchkFindMatchCase.Checked, rchkFindMatchWholeWord.Checked);
            res.ShowChildren = rtbFilterShowChildren.Pressed;
            foreach (RibbonItem ri in rmVisibleThemeSections.Items)
            {
                var ts = ri.Tag as ThemeSectionBase;
                // Only pressed toggle items tagged with a section count as visible sections.
                if (ts != null && ((RibbonToggleButton)ri).Pressed)
                {
                    res.VisibleSections.Add(ts);
                }
            }
            return res;
        }

        void SetPressed(RibbonToggleButton rtb, bool value)
        {
            // These setters assign only when the value differs, which skips redundant assignments
            // on each idle pass.
            if (rtb.Pressed != value)
                rtb.Pressed = value;
        }

        void SetEnabled(RibbonItem ri, bool enabled)
        {
            if (ri.Enabled != enabled)
                ri.Enabled = enabled;
        }

        void SetVisible(RibbonItem ri, bool value)
        {
            if (ri.Visible != value)
                ri.Visible = value;
        }

        void SetTooltip(RibbonItem ri, string caption, string text)
        {
            // The tooltip is rebuilt on every call and compared as a string, so it changes only
            // when the text does.
            var tooltip = Utils.Utils.GetRibbonTooltip(caption, text);
            if (ri.ToolTip != tooltip)
                ri.ToolTip = tooltip;
        }

        void SetText(RibbonLabel ri, string value)
        {
            if (ri.Text != value)
                ri.Text = value;
        }

        #endregion

        #region Control state processing


        // Runs on every application idle pass and recomputes the Enabled, Pressed and Visible
        // state and tooltips of all ribbon items from the theme, the tree and the undo stack.
        // Nearly every item needs a loaded theme.
        void OnIdle(object sender, EventArgs e)
        {
            if (IsDisposed)
                return;

            SetEnabled(rmThemeSection, ThemeHandler.Theme != null);

            SetEnabled(rbGoBack, ttcMain.GoBackEnabled());
            // The Back tooltip names the history entry just before the current position; Forward
            // names the one just after.
            SetTooltip(rbGoBack, Strings.MainForm.GoBack, ttcMain.GoBackEnabled() ? string.Format(Strings.MainForm.GoHistoryItemTextFmt, ttcMain.History[ttcMain.HistoryPosition - 1].Text) : Strings.MainForm.GoBackText);

            SetEnabled(rbGoForward, ttcMain.GoForwardEnabled());
            SetTooltip(rbGoForward, Strings.MainForm.GoForward, ttcMain.GoForwardEnabled() ? string.Format(Strings.MainForm.GoHistoryItemTextFmt, ttcMain.History[ttcMain.HistoryPosition + 1].Text) : Strings.MainForm.GoForwardText);

            // Find support
            if (string.IsNullOrEmpty(rtbFindText.Text))
            {
                SetVisible(rlFindStatus, false);
                SetVisible(rsFindStatus, false);
            }
            else
            {
                SetVisible(rlFindStatus, true);
                SetVisible(rsFindStatus, true);
                // FindPosition is zero-based: position 0 of 30 matches shows "1/30", and no
                // matches shows "0/0".
                if (ttcMain.FindCount == 0)
                    SetText(rlFindStatus, "0/0");
                else
                    SetText(rlFindStatus, string.Format("{0}/{1}", ttcMain.FindPosition + 1, ttcMain.FindCount));
            }

            SetEnabled(rtbFindText, ThemeHandler.Theme != null);
            SetEnabled(rbFindNext, DoFindNextEnabled());
            SetEnabled(rbFindPrev, DoFindPrevEnabled());
            SetEnabled(rchkFindMatchCase, ThemeHandler.Theme != null);
            SetEnabled(rchkFindMatchWholeWord, ThemeHandler.Theme != null);

            var fp = GetFilterParams();

            SetEnabled(rtbFilterText, ThemeHandler.Theme != null);
            SetEnabled(rmVisibleThemeSections, ThemeHandler.Theme != null);
            // The filter toggle is enabled only when the current settings would hide something,
            // and it shows as pressed while the tree's filter is active.
            SetEnabled(rtbFilter, ThemeHandler.Theme != null && !fp.MatchAllRows);
            SetPressed(rtbFilter, ThemeHandler.Theme != null && ttcMain.FilterActive);
            SetEnabled(rmFilterOptions, ThemeHandler.Theme != null);
            SetEnabled(rtbFilterShowChildren, ThemeHandler.Theme != null);

            var ia = ttcMain.GetAllowedInsertActions();
            // The split button is enabled if any insert position is allowed; each menu item checks
            // its own flag.
            SetEnabled(rsbThemeItemInsert, ia != ThemeTree.InsertActions.None);
            SetEnabled(rbThemeItemInsertAfter, (ia & ThemeTree.InsertActions.After) != 0);
            SetEnabled(rbThemeItemInsertBefore, (ia & ThemeTree.InsertActions.Before) != 0);
            SetEnabled(rbThemeItemInsertChild, (ia & ThemeTree.InsertActions.Child) != 0);

            SetEnabled(rbThemeItemEdit, ttcMain.EditItemEnabled());
            SetEnabled(rbThemeItemReference, ttcMain.EditReferenceEnabled());
            SetEnabled(rbThemeItemClearValue, ttcMain.ClearValueEnabled());
            SetEnabled(rbThemeItemResetValue, ttcMain.ResetValueEnabled());
            SetEnabled(rbThemeItemDelete, ttcMain.RemoveItemsEnabled());

            // Undo and redo are enabled only when at least one step exists in that direction.
            SetEnabled(rsbUndo, ThemeHandler.UndoStack.CanUndo(1));
            SetEnabled(rsbRedo, ThemeHandler.UndoStack.CanRedo(1));

            SetEnabled(rbThemeItemCopy, ttcMain.CopyToClipboardEnabled());
            SetEnabled(rbThemeItemCut, ttcMain.CutToClipboardEnabled());
            var pa = ttcMain.GetAllowedPasteActions();
            // Paste works the same way, with an extra flag for pasting just a value.
            SetEnabled(rsbThemeItemPaste, pa != ThemeTree.PasteActions.None);
            SetEnabled(rbThemeItemPasteAfter, (pa & ThemeTree.PasteActions.After) != 0);
            SetEnabled(rbThemeItemPasteBefore, (pa & ThemeTree.PasteActions.Before) != 0);
            SetEnabled(rbThemeItemPasteChild, (pa & ThemeTree.PasteActions.Child) != 0);
            SetEnabled(rbThemeItemPasteValue, (pa & ThemeTree.PasteActions.Value) != 0);

            SetEnabled(rbThemeProperties, ThemeHandler.Theme != null);

            SetEnabled(rglrPreview, ThemeHandler.Theme != null);
            SetEnabled(rtbShowBaseThemeProperties, ThemeHandler.Theme != null);
            SetPressed(rtbShowBaseThemeProperties, ShowBaseThemePropertiesEditor);
            SetEnabled(rtbAutoSwitchPreview, ThemeHandler.Theme != null);
            SetPressed(rtbAutoSwitchPreview, _autoSwitchPreview);
            SetEnabled(rtbActivePreview, ThemeHandler.Theme != null);
            SetPressed(rtbActivePreview, _activePreview);
        }

        void UpdateCaption()
        {
            // Example: a theme named "Blue", loaded from blue.c1theme with unsaved changes, gives
            // "Blue (blue.c1theme) *". An empty name uses the unnamed-theme text, and with no
            // theme the caption is the application name.
            if (ThemeHandler == null || ThemeHandler.Theme == null)
                this.Text = Strings.ApplicationCaption;
            else
            {
                string s = string.IsNullOrEmpty(ThemeHandler.Theme.Name) ? Strings.UnnamedTheme : ThemeHandler.Theme.Name;

                if (!string.IsNullOrEmpty(ThemeHandler.FileName))
                    s = s + " (" + ThemeHandler.FileName + ")";
                if (ThemeHandler.Modified)
                    s += " *";

                this.Text = s;
            }
        }
        #endregion


        #region Actions

        #region StartPage

        void ShowStartPage()
        {
            // The preview highlight is hidden before the start page covers the preview.
            _previewMessageFilter.HideHighlight();

            if (_startPageControl == null)
            {
                _startPageControl = new StartPageControl();
                // The start page calls back into this form's create, open and recent-open methods,
                // so its actions follow the same tree-binding rules as the ribbon.
                _startPageControl.CreateTheme = DoCreateNewTheme;
                _startPageControl.OpenTheme = DoOpen;
                _startPageControl.RecentFiles = DesignerData.RecentFiles;
                _startPageControl.OpenRecent = DoOpenRecent;
                _startPageControl.Done += new EventHandler(StartPageControl_Done);
            }
            // The handler is set on every show and cleared in StartPageControl_Done.
            _startPageControl.ThemeHandler = ThemeHandler;

            this.SuspendLayout();
            _startPageControl.Location = pnlContent.Location;
            // The start page takes the content area's place: the content panel and the tree dock
            // are hidden, and the page fills the form in front of the ribbon.
            pnlContent.Visible = false;
            cdMain.Visible = false;
            this.Controls.Add(_startPageControl);
            _startPageControl.Dock = DockStyle.Fill;
            _startPageControl.BringToFront();
            this.ResumeLayout();
            this.PerformLayout();
        }

        void StartPageControl_Done(object sender, EventArgs e)
        {
            // Reverses ShowStartPage: the handler is detached, the page removed and the editor
            // panels shown again.
            var spc = (StartPageControl)sender;
            spc.ThemeHandler = null;
            this.SuspendLayout();
            this.Controls.Remove(spc);
            pnlContent.Visible = true;
            cdMain.Visible = true;
            this.ResumeLayout();
            this.PerformLayout();
            // With auto-switch off, no tree focus change shows a preview, so the fixed preview is
            // shown here. With it on, focus changes already handle it.
            if (!_autoSwitchPreview)
                ShowPreview(_curPreviewInfo);
            ttcMain.Focus();
        }
        #endregion

        #region Filter

        bool DoUpdateFilter()
        {
            // The text is recorded in the suggestion list before the filter parameters are built
            // and handed to the tree.
            AddTextBoxText(rtbFilterText);
            var fp = GetFilterParams();
            return ttcMain.SetFilter(fp);
        }

        bool DoEnableDisableFilter()
        {
            // Toggles the tree's filter without changing its parameters; OnIdle shows the new
            // state on the toggle button.
            ttcMain.FilterActive = !ttcMain.FilterActive;
            return true;
        }

        bool DoGoForward()
        {
            return ttcMain.GoForward();
        }

        bool DoGoBack()
        {
            return ttcMain.GoBack();
        }

        #endregion

        #region Find

        bool DoFindStart()
        {
            // When the find box is not hosted or not visible, the Quick Access Toolbar's items are
            // searched for the same text box; if it is not found there, nothing gets focus. The
            // method always returns true.
            if (rtbFindText.TextBox.Parent == null || !rtbFindText.TextBox.Visible)
            {
                foreach (var oi in rMain.Qat.Items)
                {
                    RibbonTextBox srtb = oi as RibbonTextBox;
                    if (srtb != null && srtb == rtbFindText)
                    {
                        srtb.TextBox.Focus();
                        break;
                    }
                }
            }
            else
            {
                rtbFindText.TextBox.Focus();
            }
            return true;
        }

        bool DoSetFindParams()
        {
            // Runs on every text or check box change. Empty text returns false without touching
            // the tree's find state.
            if (string.IsNullOrEmpty(rtbFindText.Text))
                return false;

            var fp = new ThemeTree.FindParams(rtbFindText.Text, rchkFindMatchCase.Checked, rchkFindMatchWholeWord.Checked);
            AddTextBoxText(rtbFindText);
            return ttcMain.SetFindParams(fp);
        }

        bool DoFindNext()
        {
            return ttcMain.FindNext();
        }

        bool DoFindNextEnabled()
        {
            // Both enabled checks need a loaded theme as well as a match in that direction.
            return ThemeHandler.Theme != null && ttcMain.FindNextEnabled();
        }

        bool DoFindPrev()
        {
            return ttcMain.FindPrev();
        }

        bool DoFindPrevEnabled()
        {
            return ThemeHandler.Theme != null && ttcMain.FindPrevEnabled();
        }

        #endregion

        #region Ribbon misc

        // Insert position used by the split button's main part; it starts as Any and then follows
        // the last successful insert.
        ThemeTree.InsertActions _defaultNewThemeItemPosition = ThemeTree.InsertActions.Any;

        bool DoThemeItemInsert(ThemeTree.InsertActions position)
        {
            // The position is remembered only when the tree actually inserted an item.
            if (ttcMain.InsertItem(position) != null)
            {
                _defaultNewThemeItemPosition = position;
                return true;
            }
            return false;
        }

        bool DoThemeItemEdit()
        {
            return ttcMain.EditItem();
        }

        bool DoThemeItemReference()
        {
            return ttcMain.EditReference();
        }

        bool DoThemeItemClearValue()
        {
            return ttcMain.ClearValue();
        }

        bool DoThemeItemResetValue()
        {
            return ttcMain.ResetValue();
        }

        bool DoThemeItemDelete()
        {
            return ttcMain.RemoveItems();
        }

        bool DoUndo()
        {
            // Undo and redo move one step; the drop-down lists move several steps through
            // UndoItemClick and RedoItemClick.
            if (!ThemeHandler.UndoStack.CanUndo(1))
                return false;
            ThemeHandler.UndoStack.Undo(1);
            return true;
        }

        bool DoRedo()
        {
            if (!ThemeHandler.UndoStack.CanRedo(1))
                return false;
            ThemeHandler.UndoStack.Redo(1);
            return true;
        }


        void AddSectionElements(ThemeSectionBase ts)
        {
            // Adds two items per section. The navigation button's image is looked up in
            // DesignerData.SmallImages by the section's image key.
            RibbonButton ri = new RibbonButton();
            ri.Text = ts.Caption;
            ri.SmallImage = DesignerData.SmallImages.Images[ts.SmallImage.Key];
            ri.Tag = ts;
            // The handler reads the section from the sender's Tag rather than from the lambda's
            // ts.
            ri.Click += (s, e) => { DoNavigateThemeSection((ThemeSectionBase)((RibbonButton)s).Tag); };
            rmThemeSection.Items.Add(ri);

            RibbonToggleButton rtb = new RibbonToggleButton();
            rtb.Text = ts.Caption;
            // Filter toggles start pressed, so every section is visible until the user unchecks
            // one.
            rtb.Pressed = true;
            rtb.Tag = ts;
            rtb.Click += (s, e) => { DoUpdateFilter(); };
            rmVisibleThemeSections.Items.Add(rtb);
        }

        #endregion

        #region Undo/Redo

        private void UndoItemClick(object sender, EventArgs e)
        {
            RibbonItem ri = (RibbonItem)sender;
            // The Tag holds the number of steps to undo, as set in UpdateUndoRedoLists.
            ThemeHandler.UndoStack.Undo((int)ri.Tag);
        }

        private void RedoItemClick(object sender, EventArgs e)
        {
            RibbonItem ri = (RibbonItem)sender;
            ThemeHandler.UndoStack.Redo((int)ri.Tag);
        }

        // Example with Position 3 and five actions. The undo loop tags actions 0, 1 and 2 with 3,
        // 2 and 1 and inserts each at the top, giving [a2 (1), a1 (2), a0 (3)], so clicking a0
        // undoes three steps. The redo list becomes [a3 (1), a4 (2)].
        void UpdateUndoRedoLists()
        {
            rsbUndo.Items.BeginUpdate();
            rsbUndo.Items.Clear();
            for (int i = 0; i < ThemeHandler.UndoStack.Position; i++)
            {
                RibbonButton ri = new RibbonButton();
                ri.Text = ThemeHandler.UndoStack.Actions[i].Text;
                ri.Tag = ThemeHandler.UndoStack.Position - i;
                ri.Click += new EventHandler(UndoItemClick);
                rsbUndo.Items.Insert(0, ri);
            }
            rsbUndo.Items.EndUpdate();

            rsbRedo.Items.BeginUpdate();
            rsbRedo.Items.Clear();
            for (int i = ThemeHandler.UndoStack.Position; i < ThemeHandler.UndoStack.Actions.Count; i++)
            {
                RibbonButton ri = new RibbonButton();
                ri.Text = ThemeHandler.UndoStack.Actions[i].Text;
                ri.Tag = i - ThemeHandler.UndoStack.Position + 1;
                ri.Click += new EventHandler(RedoItemClick);
                rsbRedo.Items.Add(ri);
            }
            rsbRedo.Items.EndUpdate();
        }
        #endregion

        #region Clipboard
        void DoThemeItemCopy()
        {
            // The clipboard wrappers only forward to the tree; OnIdle decides from the tree's own
            // checks when they are enabled.
            ttcMain.CopyToClipboard();
        }

        void DoThemeItemPaste(ThemeTree.PasteActions actions)
        {
            ttcMain.PasteFromClipboard(actions);
        }

        void DoThemeItemPasteValue()
        {
            ttcMain.PasteValueFromClipboard();
        }

        void DoThemeItemCut()
        {
            ttcMain.CutToClipboard();
        }
        #endregion

        #endregion

        #region Generic event handling

        private void OnPreviewAreaClick(object sender, PreviewAreaClickEventArgs e)
        {
            // Maps the clicked preview area's path to the theme item, focuses it in the tree and
            // expands its editor. Handled is set only when the item was found.
            var ti = ThemeHandler == null ? null : ThemeHandler.Theme;
            if (ti == null)
                return;
            var curSelItem = ti.Children.GetItemByPath(e.PreviewArea.Path);
            if (curSelItem == null)
                return;
            ttcMain.SetFocusedItem(curSelItem);
            if (ttcMain.FocusedItemEditor != null)
                ttcMain.FocusedItemEditor.Expanded = true;

            e.Handled = true;
        }

        private void cdMain_Resize(object sender, EventArgs e)
        {

        }
        private void ttcMain_FocusedNodeChanged(object sender, EventArgs e)
        {
            // Only in auto-switch mode does focus change the preview. The non-forced call keeps
            // the current preview when the new item has the same designer info. The first theme
            // item's FullName serves as the path.
            var curEditor = ttcMain.FocusedItemEditor;
            if (_autoSwitchPreview)
            {
                if (curEditor == null)
                    ShowPreview(null, false);
                else
                    ShowPreview(curEditor.ThemeItems[0].FullName, false);
            }
        }

        #region Ribbon

        #region Navigation

        private void rbGoBack_Click(object sender, EventArgs e)
        {
            // Navigation buttons follow the tree's history; OnIdle disables them at either end.
            DoGoBack();
        }

        private void rbGoForward_Click(object sender, EventArgs e)
        {
            DoGoForward();
        }

        #endregion

        #region Find

        private void rbFindNext_Click(object sender, EventArgs e)
        {
            DoFindNext();
        }

        private void rbFindPrev_Click(object sender, EventArgs e)
        {
            DoFindPrev();
        }

        private void rtbFindText_TextChanged(object sender, EventArgs e)
        {
            // Each keystroke resets the find parameters and adds the text to the suggestion list,
            // unless a batch update is running.
            if (UpdateLocked)
                return;
            DoSetFindParams();
        }

        private void rchkFindMatchCase_CheckedChanged(object sender, EventArgs e)
        {
            // Changing a match option re-runs the find with the same text.
            DoSetFindParams();
        }

        private void rchkFindMatchWholeWord_CheckedChanged(object sender, EventArgs e)
        {
            DoSetFindParams();
        }

        #endregion

        #region Filter

        private void rtbFilterText_TextChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            // Each keystroke re-applies the whole filter, unless a batch update is running.
            DoUpdateFilter();
        }

        private void rtbFilter_Click(object sender, EventArgs e)
        {
            DoEnableDisableFilter();
        }

        #endregion

        #region Clipboard

        private void rbThemeItemCopy_Click(object sender, EventArgs e)
        {
            DoThemeItemCopy();
        }


        private void rbThemeItemPaste_Click(object sender, EventArgs e)
        {
            // The split button's main part passes every currently allowed paste action at once and
            // leaves the choice to the tree.
            var actions = ttcMain.GetAllowedPasteActions();
            DoThemeItemPaste(actions);
        }

        private void rbThemeItemPasteAfter_Click(object sender, EventArgs e)
        {
            DoThemeItemPaste(ThemeTree.PasteActions.After);
        }

        private void rbThemeItemPasteBefore_Click(object sender, EventArgs e)
        {
            DoThemeItemPaste(ThemeTree.PasteActions.Before);
        }

        private void rbThemeItemPasteChild_Click(object sender, EventArgs e)
        {
            DoThemeItemPaste(ThemeTree.PasteActions.Child);
        }

        private void rbThemeItemPasteValue_Click(object sender, EventArgs e)
        {
            DoThemeItemPasteValue();
        }

        private void rbThemeItemCut_Click(object sender, System.EventArgs e)
        {
            DoThemeItemCut();
        }

        private void rbThemeItemDelete_Click(object sender, EventArgs e)
        {
            DoThemeItemDelete();
        }

        #endregion

        #region Element

        private void rsbThemeItemInsert_Click(object sender, EventArgs e)
        {
            // The main part of the insert button repeats the last successful position, initially
            // Any.
            DoThemeItemInsert(_defaultNewThemeItemPosition);
        }

        private void rbThemeItemInsertAfter_Click(object sender, EventArgs e)
        {
            DoThemeItemInsert(ThemeTree.InsertActions.After);
        }

        private void rbThemeItemInsertBefore_Click(object sender, EventArgs e)
        {
            DoThemeItemInsert(ThemeTree.InsertActions.Before);
        }

        private void rbThemeItemInsertChild_Click(object sender, EventArgs e)
        {
            DoThemeItemInsert(ThemeTree.InsertActions.Child);
        }

        private void rbThemeItemEdit_Click(object sender, EventArgs e)
        {
            DoThemeItemEdit();
        }

        private void rbThemeItemReference_Click(object sender, EventArgs e)
        {
            DoThemeItemReference();
        }

        private void rbThemeItemValueMakeEmpty_Click(object sender, EventArgs e)
        {
            // Clear and Reset map to the tree's ClearValue and ResetValue, despite the handler
            // names.
            DoThemeItemClearValue();
        }

        private void rbThemeItemCopyFromBaseTheme_Click(object sender, EventArgs e)
        {
            DoThemeItemResetValue();
        }

        private void rsbUndo_Click(object sender, EventArgs e)
        {
            DoUndo();
        }

        private void rsbRedo_Click(object sender, EventArgs e)
        {
            DoRedo();
        }

        #endregion

        #region Preview

        private void rsbPreview_Click(object sender, EventArgs e)
        {
            // Reopens the form preview of the last type used.
            DoPreview(_lastPreviewType);
        }

        private void rglrPreview_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (UpdateLocked)
                return;
            // Ignored during gallery rebuilds and when nothing is selected.
            if (rglrPreview.SelectedIndex < 0)
                return;

            // Gallery items carry their PreviewInfo in Tag, as set by UpdatePreviewGallery.
            PreviewInfo pi = rglrPreview.Items[rglrPreview.SelectedIndex].Tag as PreviewInfo;
            if (pi == null)
                return;

            ShowPreview(pi);
        }

        private void rbViewCalviNixBased_Click(object sender, EventArgs e)
        {
            // The type is stored before opening, so the command state queries can mark the
            // matching button as pressed.
            _lastPreviewType = PreviewType.CalviNix;
            DoPreview(_lastPreviewType);
        }

        private void rbViewC1RibbonBased_Click(object sender, EventArgs e)
        {
            _lastPreviewType = PreviewType.C1Ribbon;
            DoPreview(_lastPreviewType);
        }

        enum PreviewType
        {
            CalviNix,
            C1Ribbon
        }
        // One form per preview type, created on first use and reused afterwards.
        Dictionary<PreviewType, IPreviewForm> _previewForms = new Dictionary<PreviewType, IPreviewForm>();

        // A new form receives the handler; a cached form instead gets the current theme applied.
        // Either way it is shown and brought to the front.
        void DoPreview(PreviewType previewType)
        {
            IPreviewForm pf;
            if (!_previewForms.TryGetValue(previewType, out pf))
            {
                switch (previewType)
                {
                    case PreviewType.CalviNix:
                        pf = new GardeRel.PreviewForm.CalviNixBasedPreviewForm();
                        pf.ThemeHandler = ThemeHandler;
                        break;
                    case PreviewType.C1Ribbon:
                        pf = new GardeRel.PreviewForm.C1RibbonBasedPreviewForm();
                        pf.ThemeHandler = ThemeHandler;
                        break;
                }
                _previewForms.Add(previewType, pf);
            }
            else
            {
                pf.ApplyTheme(ThemeHandler.Theme);
            }

            ((Form)pf).Show();
            ((Form)pf).BringToFront();
        }
        #endregion

        #region Theme Properties

        void rbThemeProperties_Click(object sender, EventArgs e)
        {
            // Theme properties are changed through the handler, with this form as the dialog
            // owner.
            ThemeHandler.ChangeThemeProperties(this);
        }
        #endregion

        #region Base theme properties

        private void btpeMain_CollapsedButtonClick(object sender, EventArgs e)
        {
            // The editor's collapse button hides it through the property, so the field, the panel
            // and the editor's Active flag change together.
            ShowBaseThemePropertiesEditor = false;
        }

        private void cspBaseThemeProperties_VisibleChanged(object sender, EventArgs e)
        {
            // Keeps the field and the editor's Active flag in step when the splitter hides or
            // shows the panel itself, outside the property setter.
            if (UpdateLocked)
                return;
            _showBaseThemePropertiesEditor = cspBaseThemeProperties.Visible;
            btpeMain.Active = cspBaseThemeProperties.Visible;
        }

        private void rtbShowBaseThemeProperties_Click(object sender, EventArgs e)
        {
            // The toggle flips the property; OnIdle mirrors the result in the button's Pressed
            // state.
            ShowBaseThemePropertiesEditor = !ShowBaseThemePropertiesEditor;
        }

        #endregion

        private void rtbAutoSwitchPreview_Click(object sender, EventArgs e)
        {
            // Going through the property stores or restores per-item choices and rebuilds the
            // preview.
            AutoSwitchPreview = !AutoSwitchPreview;
        }

        #region Form

        private void rMain_MinimizedChanged(object sender, EventArgs e)
        {
            // Keeps the minimize button in step however the ribbon was minimized.
            UpdateMinimizeMaximize();
        }

        #endregion

        private void rtbActivePreview_Click(object sender, EventArgs e)
        {
            // Going through the property clears the hot area when previews become inactive.
            ActivePreview = !ActivePreview;
        }
        #endregion

        #endregion
    }
}
