namespace GardeRel
{
    partial class MainForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.cchMain = new C1.Win.CalviNix.CalviNixHolder();
            this.cFileNew = new C1.Win.CalviNix.CalviNix();
            this.cFileOpen = new C1.Win.CalviNix.CalviNix();
            this.cFileSave = new C1.Win.CalviNix.CalviNix();
            this.cFileSaveAs = new C1.Win.CalviNix.CalviNix();
            this.cExit = new C1.Win.CalviNix.CalviNix();
            this.cAbout = new C1.Win.CalviNix.CalviNix();
            this.cOnlineHelp = new C1.Win.CalviNix.CalviNix();
            this.cFormPreviewForm = new C1.Win.CalviNix.CalviNix();
            this.cFormPreviewRibbon = new C1.Win.CalviNix.CalviNix();
            this.cFileClose = new C1.Win.CalviNix.CalviNix();
            this.cOptions = new C1.Win.CalviNix.CalviNix();
            this.ilMain = new System.Windows.Forms.ImageList(this.components);
            this.rbNew = new C1.Win.C1Ribbon.RibbonButton();
            this.rbOpen = new C1.Win.C1Ribbon.RibbonButton();
            this.rbSave = new C1.Win.C1Ribbon.RibbonButton();
            this.rbSaveAs = new C1.Win.C1Ribbon.RibbonButton();
            this.rbExit = new C1.Win.C1Ribbon.RibbonButton();
            this.rbClose = new C1.Win.C1Ribbon.RibbonButton();
            this.rbOptions = new C1.Win.C1Ribbon.RibbonButton();
            this.rbtnAbout = new C1.Win.C1Ribbon.RibbonButton();
            this.rbtnOnlineHelp = new C1.Win.C1Ribbon.RibbonButton();
            this.rbtnFormPreviewRibbon = new C1.Win.C1Ribbon.RibbonButton();
            this.rbtnFormPreviewForm = new C1.Win.C1Ribbon.RibbonButton();
            this.calviNixLink2 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink3 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink4 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink5 = new C1.Win.CalviNix.CalviNixLink();
            this.calviNixLink6 = new C1.Win.CalviNix.CalviNixLink();
            this.cdMain = new C1.Win.CalviNix.CalviNixDock();
            this.c1DockingTab1 = new C1.Win.CalviNix.C1DockingTab();
            this.dtpThemeTree = new C1.Win.CalviNix.C1DockingTabPage();
            this.ttcMain = new GardeRel.Controls.ThemeTree.ThemeTreeControl();
            this.rMain = new C1.Win.C1Ribbon.C1Ribbon();
            this.ramMain = new C1.Win.C1Ribbon.RibbonApplicationMenu();
            this.rbRecreate = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator6 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbThemeProperties = new C1.Win.C1Ribbon.RibbonButton();
            this.rilRecentThemes = new C1.Win.C1Ribbon.RibbonListItem();
            this.rilRecentThemesCaption = new C1.Win.C1Ribbon.RibbonLabel();
            this.ribbonSeparator1 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.ribbonBottomToolBar1 = new C1.Win.C1Ribbon.RibbonBottomToolBar();
            this.ribbonConfigToolBar1 = new C1.Win.C1Ribbon.RibbonConfigToolBar();
            this.rbMinimizeMaximize = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonMenu1 = new C1.Win.C1Ribbon.RibbonMenu();
            this.ilLarge = new System.Windows.Forms.ImageList(this.components);
            this.ribbonQat1 = new C1.Win.C1Ribbon.RibbonQat();
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            this.rtMain = new C1.Win.C1Ribbon.RibbonTab();
            this.rgNavigation = new C1.Win.C1Ribbon.RibbonGroup();
            this.rmThemeSection = new C1.Win.C1Ribbon.RibbonMenu();
            this.ribbonSeparator2 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbGoBack = new C1.Win.C1Ribbon.RibbonButton();
            this.rbGoForward = new C1.Win.C1Ribbon.RibbonButton();
            this.rgEdit = new C1.Win.C1Ribbon.RibbonGroup();
            this.rsbThemeItemInsert = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rbThemeItemInsertAfter = new C1.Win.C1Ribbon.RibbonButton();
            this.rbThemeItemInsertBefore = new C1.Win.C1Ribbon.RibbonButton();
            this.rbThemeItemInsertChild = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator9 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbThemeItemEdit = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator8 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbThemeItemReference = new C1.Win.C1Ribbon.RibbonButton();
            this.rbThemeItemClearValue = new C1.Win.C1Ribbon.RibbonButton();
            this.rbThemeItemResetValue = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator3 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rsbThemeItemPaste = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rbThemeItemPasteValue = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator5 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbThemeItemPasteAfter = new C1.Win.C1Ribbon.RibbonButton();
            this.rbThemeItemPasteBefore = new C1.Win.C1Ribbon.RibbonButton();
            this.rbThemeItemPasteChild = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator10 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbThemeItemCut = new C1.Win.C1Ribbon.RibbonButton();
            this.rbThemeItemCopy = new C1.Win.C1Ribbon.RibbonButton();
            this.rbThemeItemDelete = new C1.Win.C1Ribbon.RibbonButton();
            this.ribbonSeparator4 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rsbUndo = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rsbRedo = new C1.Win.C1Ribbon.RibbonSplitButton();
            this.rgSearch = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonToolBar1 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.rtbFindText = new C1.Win.C1Ribbon.RibbonTextBox();
            this.rlFindStatus = new C1.Win.C1Ribbon.RibbonLabel();
            this.rsFindStatus = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rbFindNext = new C1.Win.C1Ribbon.RibbonButton();
            this.rbFindPrev = new C1.Win.C1Ribbon.RibbonButton();
            this.rchkFindMatchCase = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.rchkFindMatchWholeWord = new C1.Win.C1Ribbon.RibbonCheckBox();
            this.rgFilter = new C1.Win.C1Ribbon.RibbonGroup();
            this.ribbonToolBar2 = new C1.Win.C1Ribbon.RibbonToolBar();
            this.ribbonSeparator7 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rmFilterOptions = new C1.Win.C1Ribbon.RibbonMenu();
            this.rtbFilterShowChildren = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.rmVisibleThemeSections = new C1.Win.C1Ribbon.RibbonMenu();
            this.rtbFilter = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.rgView = new C1.Win.C1Ribbon.RibbonGroup();
            this.rgPreview = new C1.Win.C1Ribbon.RibbonGroup();
            this.rtbShowBaseThemeProperties = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.rtbAutoSwitchPreview = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.rglrPreview = new C1.Win.C1Ribbon.RibbonGallery();
            this.ribbonSeparator11 = new C1.Win.C1Ribbon.RibbonSeparator();
            this.rtbActivePreview = new C1.Win.C1Ribbon.RibbonToggleButton();
            this.ribbonTopToolBar1 = new C1.Win.C1Ribbon.RibbonTopToolBar();
            this.pnlContent = new System.Windows.Forms.Panel();
            this.cscContent = new C1.Win.C1SplitContainer.C1SplitContainer();
            this.cspBaseThemeProperties = new C1.Win.C1SplitContainer.C1SplitterPanel();
            this.btpeMain = new GardeRel.Controls.DesignerControls.BTPD.BaseThemePropertiesEditor();
            this.cspPreview = new C1.Win.C1SplitContainer.C1SplitterPanel();
            this.pnlPreviewContainer = new System.Windows.Forms.Panel();
            this.sbMain = new C1.Win.C1Ribbon.C1StatusBar();
            this.rlblStatusText = new C1.Win.C1Ribbon.RibbonLabel();
            this.rtbFilterText = new C1.Win.C1Ribbon.RibbonTextBox();
            ((System.ComponentModel.ISupportInitialize)(this.cchMain)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.cdMain)).BeginInit();
            this.cdMain.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).BeginInit();
            this.c1DockingTab1.SuspendLayout();
            this.dtpThemeTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.rMain)).BeginInit();
            this.pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.cscContent)).BeginInit();
            this.cscContent.SuspendLayout();
            this.cspBaseThemeProperties.SuspendLayout();
            this.cspPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.sbMain)).BeginInit();
            this.SuspendLayout();
            // 
            // cchMain
            // 
            this.cchMain.Commands.Add(this.cFileNew);
            this.cchMain.Commands.Add(this.cFileOpen);
            this.cchMain.Commands.Add(this.cFileSave);
            this.cchMain.Commands.Add(this.cFileSaveAs);
            this.cchMain.Commands.Add(this.cExit);
            this.cchMain.Commands.Add(this.cAbout);
            this.cchMain.Commands.Add(this.cOnlineHelp);
            this.cchMain.Commands.Add(this.cFormPreviewForm);
            this.cchMain.Commands.Add(this.cFormPreviewRibbon);
            this.cchMain.Commands.Add(this.cFileClose);
            this.cchMain.Commands.Add(this.cOptions);
            this.cchMain.ImageList = this.ilMain;
            this.cchMain.Owner = this;
            // 
            // cFileNew
            // 
            this.cFileNew.ImageIndex = 0;
            this.cFileNew.Name = "cFileNew";
            this.cFileNew.ShortcutText = "";
            this.cFileNew.Text = "&New";
            // 
            // cFileOpen
            // 
            this.cFileOpen.ImageIndex = 1;
            this.cFileOpen.Name = "cFileOpen";
            this.cFileOpen.ShortcutText = "";
            this.cFileOpen.Text = "&Open";
            // 
            // cFileSave
            // 
            this.cFileSave.ImageIndex = 2;
            this.cFileSave.Name = "cFileSave";
            this.cFileSave.ShortcutText = "";
            this.cFileSave.Text = "&Save";
            // 
            // cFileSaveAs
            // 
            this.cFileSaveAs.ImageIndex = 3;
            this.cFileSaveAs.Name = "cFileSaveAs";
            this.cFileSaveAs.ShortcutText = "";
            this.cFileSaveAs.Text = "Save as...";
            // 
            // cExit
            // 
            this.cExit.Name = "cExit";
            this.cExit.ShortcutText = "";
            this.cExit.Text = "E&xit";
            // 
            // cAbout
            // 
            this.cAbout.Name = "cAbout";
            this.cAbout.ShortcutText = "";
            // 
            // cOnlineHelp
            // 
            this.cOnlineHelp.Name = "cOnlineHelp";
            this.cOnlineHelp.ShortcutText = "";
            // 
            // cFormPreviewForm
            // 
            this.cFormPreviewForm.Name = "cFormPreviewForm";
            this.cFormPreviewForm.ShortcutText = "";
            // 
            // cFormPreviewRibbon
            // 
            this.cFormPreviewRibbon.Name = "cFormPreviewRibbon";
            this.cFormPreviewRibbon.ShortcutText = "";
            // 
            // cFileClose
            // 
            this.cFileClose.ImageIndex = 4;
            this.cFileClose.Name = "cFileClose";
            this.cFileClose.ShortcutText = "";
            this.cFileClose.Text = "&Close";
            // 
            // cOptions
            // 
            this.cOptions.Name = "cOptions";
            this.cOptions.ShortcutText = "";
            // 
            // ilMain
            // 
            this.ilMain.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilMain.ImageStream")));
            this.ilMain.TransparentColor = System.Drawing.Color.Transparent;
            this.ilMain.Images.SetKeyName(0, "FileNew.png");
            this.ilMain.Images.SetKeyName(1, "FileOpen.png");
            this.ilMain.Images.SetKeyName(2, "FileSave.png");
            this.ilMain.Images.SetKeyName(3, "FileSaveAs.png");
            this.ilMain.Images.SetKeyName(4, "FileClose.png");
            // 
            // rbNew
            // 
            this.cchMain.SetCalviNix(this.rbNew, this.cFileNew);
            this.rbNew.LargeImageKey = "FileNew.png";
            this.rbNew.Name = "rbNew";
            this.rbNew.SmallImageKey = "FileNew.png";
            this.rbNew.Text = "&New...";
            this.rbNew.ToolTip = resources.GetString("rbNew.ToolTip");
            // 
            // rbOpen
            // 
            this.cchMain.SetCalviNix(this.rbOpen, this.cFileOpen);
            this.rbOpen.LargeImageKey = "FileOpen.png";
            this.rbOpen.Name = "rbOpen";
            this.rbOpen.SmallImageKey = "FileOpen.png";
            this.rbOpen.Text = "&Open...";
            this.rbOpen.ToolTip = resources.GetString("rbOpen.ToolTip");
            // 
            // rbSave
            // 
            this.cchMain.SetCalviNix(this.rbSave, this.cFileSave);
            this.rbSave.LargeImageKey = "FileSave.png";
            this.rbSave.Name = "rbSave";
            this.rbSave.SmallImageKey = "FileSave.png";
            this.rbSave.Text = "&Save";
            this.rbSave.ToolTip = resources.GetString("rbSave.ToolTip");
            // 
            // rbSaveAs
            // 
            this.cchMain.SetCalviNix(this.rbSaveAs, this.cFileSaveAs);
            this.rbSaveAs.LargeImageKey = "FileSaveAs.png";
            this.rbSaveAs.Name = "rbSaveAs";
            this.rbSaveAs.SmallImageKey = "FileSaveAs.png";
            this.rbSaveAs.Text = "Save &As...";
            this.rbSaveAs.ToolTip = resources.GetString("rbSaveAs.ToolTip");
            // 
            // rbExit
            // 
            this.cchMain.SetCalviNix(this.rbExit, this.cExit);
            this.rbExit.Name = "rbExit";
            this.rbExit.SmallImage = global::GardeRel.Properties.Resources.Close;
            this.rbExit.SmallImageKey = "(none)";
            this.rbExit.Text = "E&xit";
            // 
            // rbClose
            // 
            this.cchMain.SetCalviNix(this.rbClose, this.cFileClose);
            this.rbClose.LargeImageKey = "FileClose.png";
            this.rbClose.Name = "rbClose";
            this.rbClose.Text = "&Close";
            this.rbClose.ToolTip = resources.GetString("rbClose.ToolTip");
            // 
            // rbOptions
            // 
            this.cchMain.SetCalviNix(this.rbOptions, this.cOptions);
            this.rbOptions.Name = "rbOptions";
            this.rbOptions.SmallImage = global::GardeRel.Properties.Resources.OptionsSmall;
            this.rbOptions.SmallImageKey = "(none)";
            this.rbOptions.Text = "Op&tions...";
            // 
            // rbtnAbout
            // 
            this.cchMain.SetCalviNix(this.rbtnAbout, this.cAbout);
            this.rbtnAbout.Name = "rbtnAbout";
            this.rbtnAbout.Text = "&About GardeRel...";
            // 
            // rbtnOnlineHelp
            // 
            this.cchMain.SetCalviNix(this.rbtnOnlineHelp, this.cOnlineHelp);
            this.rbtnOnlineHelp.Name = "rbtnOnlineHelp";
            this.rbtnOnlineHelp.Text = "Online &help...";
            // 
            // rbtnFormPreviewRibbon
            // 
            this.cchMain.SetCalviNix(this.rbtnFormPreviewRibbon, this.cFormPreviewRibbon);
            this.rbtnFormPreviewRibbon.KeyTip = "PR";
            this.rbtnFormPreviewRibbon.LargeImage = global::GardeRel.Properties.Resources.PreviewRibbon32;
            this.rbtnFormPreviewRibbon.LargeImageKey = "(none)";
            this.rbtnFormPreviewRibbon.Name = "rbtnFormPreviewRibbon";
            this.rbtnFormPreviewRibbon.Text = "Ribbon Form";
            this.rbtnFormPreviewRibbon.ToolTip = resources.GetString("rbtnFormPreviewRibbon.ToolTip");
            // 
            // rbtnFormPreviewForm
            // 
            this.cchMain.SetCalviNix(this.rbtnFormPreviewForm, this.cFormPreviewForm);
            this.rbtnFormPreviewForm.KeyTip = "PP";
            this.rbtnFormPreviewForm.LargeImage = global::GardeRel.Properties.Resources.PreviewForm32;
            this.rbtnFormPreviewForm.LargeImageKey = "(none)";
            this.rbtnFormPreviewForm.Name = "rbtnFormPreviewForm";
            this.rbtnFormPreviewForm.Text = "Regular Form";
            this.rbtnFormPreviewForm.ToolTip = resources.GetString("rbtnFormPreviewForm.ToolTip");
            // 
            // calviNixLink2
            // 
            this.calviNixLink2.Command = this.cFileNew;
            // 
            // calviNixLink3
            // 
            this.calviNixLink3.Command = this.cFileOpen;
            this.calviNixLink3.SortOrder = 1;
            // 
            // calviNixLink4
            // 
            this.calviNixLink4.Command = this.cFileSave;
            this.calviNixLink4.SortOrder = 2;
            // 
            // calviNixLink5
            // 
            this.calviNixLink5.Command = this.cFileSaveAs;
            this.calviNixLink5.SortOrder = 3;
            // 
            // calviNixLink6
            // 
            this.calviNixLink6.Command = this.cExit;
            this.calviNixLink6.Delimiter = true;
            this.calviNixLink6.SortOrder = 4;
            // 
            // cdMain
            // 
            this.cdMain.AllowFloat = false;
            this.cdMain.Controls.Add(this.c1DockingTab1);
            this.cdMain.Dock = System.Windows.Forms.DockStyle.Left;
            this.cdMain.Id = 3;
            this.cdMain.Location = new System.Drawing.Point(0, 153);
            this.cdMain.Name = "cdMain";
            this.cdMain.Size = new System.Drawing.Size(364, 473);
            this.cdMain.Resize += new System.EventHandler(this.cdMain_Resize);
            // 
            // c1DockingTab1
            // 
            this.c1DockingTab1.Alignment = System.Windows.Forms.TabAlignment.Bottom;
            this.c1DockingTab1.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.c1DockingTab1.CanAutoHide = true;
            this.c1DockingTab1.CanMoveTabs = true;
            this.c1DockingTab1.Controls.Add(this.dtpThemeTree);
            this.c1DockingTab1.Location = new System.Drawing.Point(0, 0);
            this.c1DockingTab1.Name = "c1DockingTab1";
            this.c1DockingTab1.ShowCaption = true;
            this.c1DockingTab1.ShowSingleTab = false;
            this.c1DockingTab1.Size = new System.Drawing.Size(364, 473);
            this.c1DockingTab1.TabIndex = 0;
            this.c1DockingTab1.TabSizeMode = C1.Win.CalviNix.TabSizeModeEnum.Fit;
            this.c1DockingTab1.TabsSpacing = 5;
            this.c1DockingTab1.TabStyle = C1.Win.CalviNix.TabStyleEnum.Office2007;
            this.c1DockingTab1.VisualStyle = C1.Win.CalviNix.VisualStyle.Office2007Blue;
            this.c1DockingTab1.VisualStyleBase = C1.Win.CalviNix.VisualStyle.Office2007Blue;
            // 
            // dtpThemeTree
            // 
            this.dtpThemeTree.CaptionVisible = true;
            this.dtpThemeTree.Controls.Add(this.ttcMain);
            this.dtpThemeTree.Location = new System.Drawing.Point(0, 0);
            this.dtpThemeTree.Name = "dtpThemeTree";
            this.dtpThemeTree.Size = new System.Drawing.Size(361, 472);
            this.dtpThemeTree.TabIndex = 0;
            this.dtpThemeTree.Text = "Theme tree";
            // 
            // ttcMain
            // 
            this.ttcMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ttcMain.Location = new System.Drawing.Point(0, 24);
            this.ttcMain.Name = "ttcMain";
            this.ttcMain.Size = new System.Drawing.Size(361, 448);
            this.ttcMain.TabIndex = 0;
            this.ttcMain.FocusedItemChanged += new System.EventHandler(this.ttcMain_FocusedNodeChanged);
            // 
            // rMain
            // 
            this.rMain.ApplicationMenuHolder = this.ramMain;
            this.rMain.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.rMain.BottomToolBarHolder = this.ribbonBottomToolBar1;
            this.rMain.ConfigToolBarHolder = this.ribbonConfigToolBar1;
            this.rMain.LargeImageList = this.ilLarge;
            this.rMain.Location = new System.Drawing.Point(0, 0);
            this.rMain.Name = "rMain";
            this.rMain.QatHolder = this.ribbonQat1;
            this.rMain.Size = new System.Drawing.Size(1264, 153);
            this.rMain.SmallImageList = this.ilSmall;
            this.rMain.Tabs.Add(this.rtMain);
            this.rMain.TopToolBarHolder = this.ribbonTopToolBar1;
            this.rMain.MinimizedChanged += new System.EventHandler(this.rMain_MinimizedChanged);
            // 
            // ramMain
            // 
            this.ramMain.Appearance = default(C1.Win.C1Ribbon.AppMenuAppearance);
            this.ramMain.BottomPaneItems.Add(this.rbOptions);
            this.ramMain.BottomPaneItems.Add(this.rbExit);
            this.ramMain.KeyTip = "F";
            this.ramMain.LeftPaneItems.Add(this.rbNew);
            this.ramMain.LeftPaneItems.Add(this.rbOpen);
            this.ramMain.LeftPaneItems.Add(this.rbClose);
            this.ramMain.LeftPaneItems.Add(this.rbSave);
            this.ramMain.LeftPaneItems.Add(this.rbSaveAs);
            this.ramMain.LeftPaneItems.Add(this.rbRecreate);
            this.ramMain.LeftPaneItems.Add(this.ribbonSeparator6);
            this.ramMain.LeftPaneItems.Add(this.rbThemeProperties);
            this.ramMain.Name = "ramMain";
            this.ramMain.RightPaneItems.Add(this.rilRecentThemes);
            this.ramMain.Text = "FILE";
            // 
            // rbRecreate
            // 
            this.rbRecreate.Name = "rbRecreate";
            this.rbRecreate.Text = "Re-create themes";
            this.rbRecreate.Click += new System.EventHandler(this.rbRecreate_Click);
            // 
            // ribbonSeparator6
            // 
            this.ribbonSeparator6.Name = "ribbonSeparator6";
            // 
            // rbThemeProperties
            // 
            this.rbThemeProperties.LargeImageKey = "PropertySheet.png";
            this.rbThemeProperties.Name = "rbThemeProperties";
            this.rbThemeProperties.Text = "Theme &Properties...";
            this.rbThemeProperties.ToolTip = resources.GetString("rbThemeProperties.ToolTip");
            this.rbThemeProperties.Click += new System.EventHandler(this.rbThemeProperties_Click);
            // 
            // rilRecentThemes
            // 
            this.rilRecentThemes.Items.Add(this.rilRecentThemesCaption);
            this.rilRecentThemes.Items.Add(this.ribbonSeparator1);
            this.rilRecentThemes.Name = "rilRecentThemes";
            // 
            // rilRecentThemesCaption
            // 
            this.rilRecentThemesCaption.Name = "rilRecentThemesCaption";
            this.rilRecentThemesCaption.Text = "Recent themes";
            // 
            // ribbonSeparator1
            // 
            this.ribbonSeparator1.Name = "ribbonSeparator1";
            // 
            // ribbonBottomToolBar1
            // 
            this.ribbonBottomToolBar1.Name = "ribbonBottomToolBar1";
            // 
            // ribbonConfigToolBar1
            // 
            this.ribbonConfigToolBar1.Items.Add(this.rbMinimizeMaximize);
            this.ribbonConfigToolBar1.Items.Add(this.ribbonMenu1);
            this.ribbonConfigToolBar1.Name = "ribbonConfigToolBar1";
            // 
            // rbMinimizeMaximize
            // 
            this.rbMinimizeMaximize.Name = "rbMinimizeMaximize";
            this.rbMinimizeMaximize.SmallImageKey = "MinimizeRibbon.png";
            this.rbMinimizeMaximize.Click += new System.EventHandler(this.rbMinimizeMaximize_Click);
            // 
            // ribbonMenu1
            // 
            this.ribbonMenu1.Items.Add(this.rbtnAbout);
            this.ribbonMenu1.Items.Add(this.rbtnOnlineHelp);
            this.ribbonMenu1.KeyTip = "I";
            this.ribbonMenu1.Name = "ribbonMenu1";
            this.ribbonMenu1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonMenu1.SmallImage")));
            // 
            // ilLarge
            // 
            this.ilLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLarge.ImageStream")));
            this.ilLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.ilLarge.Images.SetKeyName(0, "FileNew.png");
            this.ilLarge.Images.SetKeyName(1, "FileOpen.png");
            this.ilLarge.Images.SetKeyName(2, "FileSave.png");
            this.ilLarge.Images.SetKeyName(3, "FileSaveAs.png");
            this.ilLarge.Images.SetKeyName(4, "FileClose.png");
            this.ilLarge.Images.SetKeyName(5, "PasteLarge.png");
            this.ilLarge.Images.SetKeyName(6, "PropertySheet.png");
            this.ilLarge.Images.SetKeyName(7, "ProductSelectLarge.png");
            this.ilLarge.Images.SetKeyName(8, "ZoomPrintPreviewExcel.png");
            this.ilLarge.Images.SetKeyName(9, "PictureStylesGallery.png");
            this.ilLarge.Images.SetKeyName(10, "WindowSwitchWindowsMenuWord.png");
            this.ilLarge.Images.SetKeyName(11, "SelectionPane.png");
            this.ilLarge.Images.SetKeyName(12, "ControlsGalleryLarge.png");
            this.ilLarge.Images.SetKeyName(13, "EditLarge.png");
            this.ilLarge.Images.SetKeyName(14, "AddPropertyLarge.png");
            this.ilLarge.Images.SetKeyName(15, "PreviewRibbon32.png");
            this.ilLarge.Images.SetKeyName(16, "PreviewForm32.png");
            this.ilLarge.Images.SetKeyName(17, "ShowBTP32.png");
            this.ilLarge.Images.SetKeyName(18, "AutoPreview32.png");
            this.ilLarge.Images.SetKeyName(19, "ActivePreview32.png");
            // 
            // ribbonQat1
            // 
            this.ribbonQat1.Name = "ribbonQat1";
            this.ribbonQat1.ToolTip = "Customize Quick Access Toolbar ";
            // 
            // ilSmall
            // 
            this.ilSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmall.ImageStream")));
            this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSmall.Images.SetKeyName(0, "FileExit.png");
            this.ilSmall.Images.SetKeyName(1, "ProductSelectSmall.png");
            this.ilSmall.Images.SetKeyName(2, "AddPropertySmall.png");
            this.ilSmall.Images.SetKeyName(3, "EditSmall.png");
            this.ilSmall.Images.SetKeyName(4, "MaximizeRibbon.png");
            this.ilSmall.Images.SetKeyName(5, "MinimizeRibbon.png");
            this.ilSmall.Images.SetKeyName(6, "SelectionPane.png");
            this.ilSmall.Images.SetKeyName(7, "FileNew.png");
            this.ilSmall.Images.SetKeyName(8, "FileOpen.png");
            this.ilSmall.Images.SetKeyName(9, "FileSave.png");
            this.ilSmall.Images.SetKeyName(10, "FileSaveAs.png");
            this.ilSmall.Images.SetKeyName(11, "ViewGoBack.png");
            this.ilSmall.Images.SetKeyName(12, "ViewGoForward.png");
            this.ilSmall.Images.SetKeyName(13, "CutSmall.png");
            this.ilSmall.Images.SetKeyName(14, "CopySmall.png");
            this.ilSmall.Images.SetKeyName(15, "DeleteSmall.png");
            this.ilSmall.Images.SetKeyName(16, "PasteSmall.png");
            this.ilSmall.Images.SetKeyName(17, "FilterSmall.png");
            this.ilSmall.Images.SetKeyName(18, "EditReferenceSmall.png");
            this.ilSmall.Images.SetKeyName(19, "ClearValueSmall.png");
            this.ilSmall.Images.SetKeyName(20, "ResetValueSmall.png");
            this.ilSmall.Images.SetKeyName(21, "OptionsSmall.png");
            this.ilSmall.Images.SetKeyName(22, "UndoSmall.png");
            this.ilSmall.Images.SetKeyName(23, "RedoSmall.png");
            this.ilSmall.Images.SetKeyName(24, "FindNextSmall.png");
            this.ilSmall.Images.SetKeyName(25, "FindPrevSmall.png");
            this.ilSmall.Images.SetKeyName(26, "FilterSectionsSmall.png");
            this.ilSmall.Images.SetKeyName(27, "FilterPropsSmall.png");
            // 
            // rtMain
            // 
            this.rtMain.Groups.Add(this.rgNavigation);
            this.rtMain.Groups.Add(this.rgEdit);
            this.rtMain.Groups.Add(this.rgSearch);
            this.rtMain.Groups.Add(this.rgFilter);
            this.rtMain.Groups.Add(this.rgView);
            this.rtMain.Groups.Add(this.rgPreview);
            this.rtMain.KeyTip = "H";
            this.rtMain.Name = "rtMain";
            this.rtMain.Text = "HOME";
            // 
            // rgNavigation
            // 
            this.rgNavigation.Image = ((System.Drawing.Image)(resources.GetObject("rgNavigation.Image")));
            this.rgNavigation.Items.Add(this.rmThemeSection);
            this.rgNavigation.Items.Add(this.ribbonSeparator2);
            this.rgNavigation.Items.Add(this.rbGoBack);
            this.rgNavigation.Items.Add(this.rbGoForward);
            this.rgNavigation.Name = "rgNavigation";
            this.rgNavigation.Text = "Navigation";
            // 
            // rmThemeSection
            // 
            this.rmThemeSection.KeyTip = "NS";
            this.rmThemeSection.LargeImage = global::GardeRel.Properties.Resources.ControlsGalleryLarge;
            this.rmThemeSection.LargeImageKey = "(none)";
            this.rmThemeSection.Name = "rmThemeSection";
            this.rmThemeSection.SmallImageKey = "(none)";
            this.rmThemeSection.Text = "Section";
            this.rmThemeSection.ToolTip = resources.GetString("rmThemeSection.ToolTip");
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Name = "ribbonSeparator2";
            // 
            // rbGoBack
            // 
            this.rbGoBack.KeyTip = "NP";
            this.rbGoBack.Name = "rbGoBack";
            this.rbGoBack.SmallImage = global::GardeRel.Properties.Resources.HistPrev_16x16;
            this.rbGoBack.SmallImageKey = "(none)";
            this.rbGoBack.Text = "Back";
            this.rbGoBack.ToolTip = resources.GetString("rbGoBack.ToolTip");
            this.rbGoBack.Click += new System.EventHandler(this.rbGoBack_Click);
            // 
            // rbGoForward
            // 
            this.rbGoForward.KeyTip = "NN";
            this.rbGoForward.Name = "rbGoForward";
            this.rbGoForward.SmallImage = global::GardeRel.Properties.Resources.HistNext_16x16;
            this.rbGoForward.SmallImageKey = "(none)";
            this.rbGoForward.Text = "Forward";
            this.rbGoForward.ToolTip = resources.GetString("rbGoForward.ToolTip");
            this.rbGoForward.Click += new System.EventHandler(this.rbGoForward_Click);
            // 
            // rgEdit
            // 
            this.rgEdit.Image = ((System.Drawing.Image)(resources.GetObject("rgEdit.Image")));
            this.rgEdit.Items.Add(this.rsbThemeItemInsert);
            this.rgEdit.Items.Add(this.ribbonSeparator9);
            this.rgEdit.Items.Add(this.rbThemeItemEdit);
            this.rgEdit.Items.Add(this.ribbonSeparator8);
            this.rgEdit.Items.Add(this.rbThemeItemReference);
            this.rgEdit.Items.Add(this.rbThemeItemClearValue);
            this.rgEdit.Items.Add(this.rbThemeItemResetValue);
            this.rgEdit.Items.Add(this.ribbonSeparator3);
            this.rgEdit.Items.Add(this.rsbThemeItemPaste);
            this.rgEdit.Items.Add(this.ribbonSeparator10);
            this.rgEdit.Items.Add(this.rbThemeItemCut);
            this.rgEdit.Items.Add(this.rbThemeItemCopy);
            this.rgEdit.Items.Add(this.rbThemeItemDelete);
            this.rgEdit.Items.Add(this.ribbonSeparator4);
            this.rgEdit.Items.Add(this.rsbUndo);
            this.rgEdit.Items.Add(this.rsbRedo);
            this.rgEdit.Name = "rgEdit";
            this.rgEdit.Text = "Edit";
            // 
            // rsbThemeItemInsert
            // 
            this.rsbThemeItemInsert.Items.Add(this.rbThemeItemInsertAfter);
            this.rsbThemeItemInsert.Items.Add(this.rbThemeItemInsertBefore);
            this.rsbThemeItemInsert.Items.Add(this.rbThemeItemInsertChild);
            this.rsbThemeItemInsert.KeyTip = "EA";
            this.rsbThemeItemInsert.LargeImage = global::GardeRel.Properties.Resources.AddPropertyLarge;
            this.rsbThemeItemInsert.LargeImageKey = "(none)";
            this.rsbThemeItemInsert.Name = "rsbThemeItemInsert";
            this.rsbThemeItemInsert.SmallImageKey = "(none)";
            this.rsbThemeItemInsert.Text = "Add";
            this.rsbThemeItemInsert.ToolTip = resources.GetString("rsbThemeItemInsert.ToolTip");
            this.rsbThemeItemInsert.Click += new System.EventHandler(this.rsbThemeItemInsert_Click);
            // 
            // rbThemeItemInsertAfter
            // 
            this.rbThemeItemInsertAfter.Name = "rbThemeItemInsertAfter";
            this.rbThemeItemInsertAfter.Text = "Below";
            this.rbThemeItemInsertAfter.ToolTip = resources.GetString("rbThemeItemInsertAfter.ToolTip");
            this.rbThemeItemInsertAfter.Click += new System.EventHandler(this.rbThemeItemInsertAfter_Click);
            // 
            // rbThemeItemInsertBefore
            // 
            this.rbThemeItemInsertBefore.Name = "rbThemeItemInsertBefore";
            this.rbThemeItemInsertBefore.Text = "Above";
            this.rbThemeItemInsertBefore.ToolTip = resources.GetString("rbThemeItemInsertBefore.ToolTip");
            this.rbThemeItemInsertBefore.Click += new System.EventHandler(this.rbThemeItemInsertBefore_Click);
            // 
            // rbThemeItemInsertChild
            // 
            this.rbThemeItemInsertChild.Name = "rbThemeItemInsertChild";
            this.rbThemeItemInsertChild.Text = "As Child";
            this.rbThemeItemInsertChild.ToolTip = resources.GetString("rbThemeItemInsertChild.ToolTip");
            this.rbThemeItemInsertChild.Click += new System.EventHandler(this.rbThemeItemInsertChild_Click);
            // 
            // ribbonSeparator9
            // 
            this.ribbonSeparator9.HiddenMode = true;
            this.ribbonSeparator9.Name = "ribbonSeparator9";
            // 
            // rbThemeItemEdit
            // 
            this.rbThemeItemEdit.KeyTip = "EE";
            this.rbThemeItemEdit.LargeImage = global::GardeRel.Properties.Resources.EditLarge;
            this.rbThemeItemEdit.LargeImageKey = "(none)";
            this.rbThemeItemEdit.Name = "rbThemeItemEdit";
            this.rbThemeItemEdit.SmallImageKey = "(none)";
            this.rbThemeItemEdit.Text = "Edit";
            this.rbThemeItemEdit.ToolTip = resources.GetString("rbThemeItemEdit.ToolTip");
            this.rbThemeItemEdit.Click += new System.EventHandler(this.rbThemeItemEdit_Click);
            // 
            // ribbonSeparator8
            // 
            this.ribbonSeparator8.HiddenMode = true;
            this.ribbonSeparator8.Name = "ribbonSeparator8";
            // 
            // rbThemeItemReference
            // 
            this.rbThemeItemReference.KeyTip = "ER";
            this.rbThemeItemReference.Name = "rbThemeItemReference";
            this.rbThemeItemReference.SmallImage = global::GardeRel.Properties.Resources.EditReferenceSmall;
            this.rbThemeItemReference.SmallImageKey = "(none)";
            this.rbThemeItemReference.Text = "Reference";
            this.rbThemeItemReference.ToolTip = resources.GetString("rbThemeItemReference.ToolTip");
            this.rbThemeItemReference.Click += new System.EventHandler(this.rbThemeItemReference_Click);
            // 
            // rbThemeItemClearValue
            // 
            this.rbThemeItemClearValue.KeyTip = "EC";
            this.rbThemeItemClearValue.Name = "rbThemeItemClearValue";
            this.rbThemeItemClearValue.SmallImage = global::GardeRel.Properties.Resources.ClearValueSmall;
            this.rbThemeItemClearValue.SmallImageKey = "(none)";
            this.rbThemeItemClearValue.Text = "Clear";
            this.rbThemeItemClearValue.ToolTip = resources.GetString("rbThemeItemClearValue.ToolTip");
            this.rbThemeItemClearValue.Click += new System.EventHandler(this.rbThemeItemValueMakeEmpty_Click);
            // 
            // rbThemeItemResetValue
            // 
            this.rbThemeItemResetValue.KeyTip = "ES";
            this.rbThemeItemResetValue.Name = "rbThemeItemResetValue";
            this.rbThemeItemResetValue.ShortcutKeyDisplayString = "Ctrl+R";
            this.rbThemeItemResetValue.SmallImage = global::GardeRel.Properties.Resources.ResetValueSmall;
            this.rbThemeItemResetValue.SmallImageKey = "(none)";
            this.rbThemeItemResetValue.Text = "Reset";
            this.rbThemeItemResetValue.ToolTip = resources.GetString("rbThemeItemResetValue.ToolTip");
            this.rbThemeItemResetValue.Click += new System.EventHandler(this.rbThemeItemCopyFromBaseTheme_Click);
            // 
            // ribbonSeparator3
            // 
            this.ribbonSeparator3.Name = "ribbonSeparator3";
            // 
            // rsbThemeItemPaste
            // 
            this.rsbThemeItemPaste.Items.Add(this.rbThemeItemPasteValue);
            this.rsbThemeItemPaste.Items.Add(this.ribbonSeparator5);
            this.rsbThemeItemPaste.Items.Add(this.rbThemeItemPasteAfter);
            this.rsbThemeItemPaste.Items.Add(this.rbThemeItemPasteBefore);
            this.rsbThemeItemPaste.Items.Add(this.rbThemeItemPasteChild);
            this.rsbThemeItemPaste.KeyTip = "V";
            this.rsbThemeItemPaste.LargeImageKey = "PasteLarge.png";
            this.rsbThemeItemPaste.Name = "rsbThemeItemPaste";
            this.rsbThemeItemPaste.SmallImage = global::GardeRel.Properties.Resources.Paste_16x16;
            this.rsbThemeItemPaste.SmallImageKey = "(none)";
            this.rsbThemeItemPaste.Text = "Paste";
            this.rsbThemeItemPaste.ToolTip = resources.GetString("rsbThemeItemPaste.ToolTip");
            this.rsbThemeItemPaste.Click += new System.EventHandler(this.rbThemeItemPaste_Click);
            // 
            // rbThemeItemPasteValue
            // 
            this.rbThemeItemPasteValue.Name = "rbThemeItemPasteValue";
            this.rbThemeItemPasteValue.Text = "Paste value";
            this.rbThemeItemPasteValue.ToolTip = resources.GetString("rbThemeItemPasteValue.ToolTip");
            this.rbThemeItemPasteValue.Click += new System.EventHandler(this.rbThemeItemPasteValue_Click);
            // 
            // ribbonSeparator5
            // 
            this.ribbonSeparator5.Name = "ribbonSeparator5";
            // 
            // rbThemeItemPasteAfter
            // 
            this.rbThemeItemPasteAfter.Name = "rbThemeItemPasteAfter";
            this.rbThemeItemPasteAfter.Text = "Paste after";
            this.rbThemeItemPasteAfter.ToolTip = resources.GetString("rbThemeItemPasteAfter.ToolTip");
            this.rbThemeItemPasteAfter.Click += new System.EventHandler(this.rbThemeItemPasteAfter_Click);
            // 
            // rbThemeItemPasteBefore
            // 
            this.rbThemeItemPasteBefore.Name = "rbThemeItemPasteBefore";
            this.rbThemeItemPasteBefore.Text = "Paste before";
            this.rbThemeItemPasteBefore.ToolTip = resources.GetString("rbThemeItemPasteBefore.ToolTip");
            this.rbThemeItemPasteBefore.Click += new System.EventHandler(this.rbThemeItemPasteBefore_Click);
            // 
            // rbThemeItemPasteChild
            // 
            this.rbThemeItemPasteChild.Name = "rbThemeItemPasteChild";
            this.rbThemeItemPasteChild.Text = "Paste as child";
            this.rbThemeItemPasteChild.ToolTip = resources.GetString("rbThemeItemPasteChild.ToolTip");
            this.rbThemeItemPasteChild.Click += new System.EventHandler(this.rbThemeItemPasteChild_Click);
            // 
            // ribbonSeparator10
            // 
            this.ribbonSeparator10.HiddenMode = true;
            this.ribbonSeparator10.Name = "ribbonSeparator10";
            // 
            // rbThemeItemCut
            // 
            this.rbThemeItemCut.KeyTip = "X";
            this.rbThemeItemCut.Name = "rbThemeItemCut";
            this.rbThemeItemCut.SmallImage = global::GardeRel.Properties.Resources.Cut_16x16;
            this.rbThemeItemCut.SmallImageKey = "(none)";
            this.rbThemeItemCut.Text = "Cut";
            this.rbThemeItemCut.ToolTip = resources.GetString("rbThemeItemCut.ToolTip");
            this.rbThemeItemCut.Click += new System.EventHandler(this.rbThemeItemCut_Click);
            // 
            // rbThemeItemCopy
            // 
            this.rbThemeItemCopy.KeyTip = "C";
            this.rbThemeItemCopy.Name = "rbThemeItemCopy";
            this.rbThemeItemCopy.SmallImage = global::GardeRel.Properties.Resources.Copy_16x16;
            this.rbThemeItemCopy.SmallImageKey = "(none)";
            this.rbThemeItemCopy.Text = "Copy";
            this.rbThemeItemCopy.ToolTip = resources.GetString("rbThemeItemCopy.ToolTip");
            this.rbThemeItemCopy.Click += new System.EventHandler(this.rbThemeItemCopy_Click);
            // 
            // rbThemeItemDelete
            // 
            this.rbThemeItemDelete.KeyTip = "D";
            this.rbThemeItemDelete.Name = "rbThemeItemDelete";
            this.rbThemeItemDelete.SmallImage = global::GardeRel.Properties.Resources.Delete_16x16;
            this.rbThemeItemDelete.SmallImageKey = "(none)";
            this.rbThemeItemDelete.Text = "Delete";
            this.rbThemeItemDelete.ToolTip = resources.GetString("rbThemeItemDelete.ToolTip");
            this.rbThemeItemDelete.Click += new System.EventHandler(this.rbThemeItemDelete_Click);
            // 
            // ribbonSeparator4
            // 
            this.ribbonSeparator4.Name = "ribbonSeparator4";
            // 
            // rsbUndo
            // 
            this.rsbUndo.KeyTip = "Z";
            this.rsbUndo.Name = "rsbUndo";
            this.rsbUndo.SmallImage = global::GardeRel.Properties.Resources.Undo_16x16;
            this.rsbUndo.SmallImageKey = "(none)";
            this.rsbUndo.Text = "Undo";
            this.rsbUndo.ToolTip = resources.GetString("rsbUndo.ToolTip");
            this.rsbUndo.Click += new System.EventHandler(this.rsbUndo_Click);
            // 
            // rsbRedo
            // 
            this.rsbRedo.KeyTip = "Y";
            this.rsbRedo.Name = "rsbRedo";
            this.rsbRedo.SmallImage = global::GardeRel.Properties.Resources.Redo_16x16;
            this.rsbRedo.SmallImageKey = "(none)";
            this.rsbRedo.Text = "Redo";
            this.rsbRedo.ToolTip = resources.GetString("rsbRedo.ToolTip");
            this.rsbRedo.Click += new System.EventHandler(this.rsbRedo_Click);
            // 
            // rgSearch
            // 
            this.rgSearch.Image = ((System.Drawing.Image)(resources.GetObject("rgSearch.Image")));
            this.rgSearch.Items.Add(this.ribbonToolBar1);
            this.rgSearch.Items.Add(this.rchkFindMatchCase);
            this.rgSearch.Items.Add(this.rchkFindMatchWholeWord);
            this.rgSearch.Name = "rgSearch";
            this.rgSearch.Text = "Find";
            // 
            // ribbonToolBar1
            // 
            this.ribbonToolBar1.Items.Add(this.rtbFindText);
            this.ribbonToolBar1.Items.Add(this.rlFindStatus);
            this.ribbonToolBar1.Items.Add(this.rsFindStatus);
            this.ribbonToolBar1.Items.Add(this.rbFindNext);
            this.ribbonToolBar1.Items.Add(this.rbFindPrev);
            this.ribbonToolBar1.MarginBottom = 0;
            this.ribbonToolBar1.MarginTop = 0;
            this.ribbonToolBar1.Name = "ribbonToolBar1";
            // 
            // rtbFindText
            // 
            this.rtbFindText.KeyTip = "FF";
            this.rtbFindText.Name = "rtbFindText";
            this.rtbFindText.TextAreaWidth = 120;
            this.rtbFindText.ToolTip = resources.GetString("rtbFindText.ToolTip");
            this.rtbFindText.TextChanged += new System.EventHandler(this.rtbFindText_TextChanged);
            // 
            // rlFindStatus
            // 
            this.rlFindStatus.MinTextWidth = 40;
            this.rlFindStatus.Name = "rlFindStatus";
            this.rlFindStatus.Text = "1/30";
            // 
            // rsFindStatus
            // 
            this.rsFindStatus.Name = "rsFindStatus";
            // 
            // rbFindNext
            // 
            this.rbFindNext.KeyTip = "FN";
            this.rbFindNext.Name = "rbFindNext";
            this.rbFindNext.SmallImage = global::GardeRel.Properties.Resources.FindNextSmall;
            this.rbFindNext.SmallImageKey = "(none)";
            this.rbFindNext.ToolTip = resources.GetString("rbFindNext.ToolTip");
            this.rbFindNext.Click += new System.EventHandler(this.rbFindNext_Click);
            // 
            // rbFindPrev
            // 
            this.rbFindPrev.KeyTip = "FP";
            this.rbFindPrev.Name = "rbFindPrev";
            this.rbFindPrev.SmallImage = global::GardeRel.Properties.Resources.FindPrevSmall;
            this.rbFindPrev.SmallImageKey = "(none)";
            this.rbFindPrev.ToolTip = resources.GetString("rbFindPrev.ToolTip");
            this.rbFindPrev.Click += new System.EventHandler(this.rbFindPrev_Click);
            // 
            // rchkFindMatchCase
            // 
            this.rchkFindMatchCase.KeyTip = "FC";
            this.rchkFindMatchCase.Name = "rchkFindMatchCase";
            this.rchkFindMatchCase.Text = "Match case";
            this.rchkFindMatchCase.CheckedChanged += new System.EventHandler(this.rchkFindMatchCase_CheckedChanged);
            // 
            // rchkFindMatchWholeWord
            // 
            this.rchkFindMatchWholeWord.KeyTip = "FW";
            this.rchkFindMatchWholeWord.Name = "rchkFindMatchWholeWord";
            this.rchkFindMatchWholeWord.Text = "Match whole word";
            this.rchkFindMatchWholeWord.CheckedChanged += new System.EventHandler(this.rchkFindMatchWholeWord_CheckedChanged);
            // 
            // rgFilter
            // 
            this.rgFilter.Image = ((System.Drawing.Image)(resources.GetObject("rgFilter.Image")));
            this.rgFilter.Items.Add(this.ribbonToolBar2);
            this.rgFilter.Items.Add(this.rmVisibleThemeSections);
            this.rgFilter.Items.Add(this.rtbFilter);
            this.rgFilter.Name = "rgFilter";
            this.rgFilter.Text = "Filter";
            // 
            // ribbonToolBar2
            // 
            this.ribbonToolBar2.Items.Add(this.rtbFilterText);
            this.ribbonToolBar2.Items.Add(this.ribbonSeparator7);
            this.ribbonToolBar2.Items.Add(this.rmFilterOptions);
            this.ribbonToolBar2.MarginBottom = 0;
            this.ribbonToolBar2.MarginTop = 0;
            this.ribbonToolBar2.Name = "ribbonToolBar2";
            // 
            // ribbonSeparator7
            // 
            this.ribbonSeparator7.HiddenMode = true;
            this.ribbonSeparator7.Name = "ribbonSeparator7";
            // 
            // rmFilterOptions
            // 
            this.rmFilterOptions.Items.Add(this.rtbFilterShowChildren);
            this.rmFilterOptions.KeyTip = "TO";
            this.rmFilterOptions.Name = "rmFilterOptions";
            this.rmFilterOptions.SmallImage = global::GardeRel.Properties.Resources.FilterPropsSmall;
            this.rmFilterOptions.SmallImageKey = "(none)";
            this.rmFilterOptions.ToolTip = resources.GetString("rmFilterOptions.ToolTip");
            // 
            // rtbFilterShowChildren
            // 
            this.rtbFilterShowChildren.Name = "rtbFilterShowChildren";
            this.rtbFilterShowChildren.Pressed = true;
            this.rtbFilterShowChildren.Text = "Show Children";
            this.rtbFilterShowChildren.ToolTip = resources.GetString("rtbFilterShowChildren.ToolTip");
            this.rtbFilterShowChildren.PressedChanged += new System.EventHandler(this.rtbFilterShowChildren_PressedChanged);
            // 
            // rmVisibleThemeSections
            // 
            this.rmVisibleThemeSections.KeyTip = "TS";
            this.rmVisibleThemeSections.Name = "rmVisibleThemeSections";
            this.rmVisibleThemeSections.SmallImage = global::GardeRel.Properties.Resources.FilterSectionsSmall;
            this.rmVisibleThemeSections.SmallImageKey = "(none)";
            this.rmVisibleThemeSections.Text = "Visible Sections";
            this.rmVisibleThemeSections.ToolTip = resources.GetString("rmVisibleThemeSections.ToolTip");
            // 
            // rtbFilter
            // 
            this.rtbFilter.KeyTip = "TF";
            this.rtbFilter.Name = "rtbFilter";
            this.rtbFilter.SmallImage = global::GardeRel.Properties.Resources.PropsFilter_16x16;
            this.rtbFilter.SmallImageKey = "(none)";
            this.rtbFilter.Text = "Filter";
            this.rtbFilter.ToolTip = resources.GetString("rtbFilter.ToolTip");
            this.rtbFilter.Click += new System.EventHandler(this.rtbFilter_Click);
            // 
            // rgView
            // 
            this.rgView.Image = ((System.Drawing.Image)(resources.GetObject("rgView.Image")));
            this.rgView.Items.Add(this.rbtnFormPreviewRibbon);
            this.rgView.Items.Add(this.rbtnFormPreviewForm);
            this.rgView.LauncherToolTip = "Preview current theme in a separate window";
            this.rgView.Name = "rgView";
            this.rgView.Text = "Form Preview";
            // 
            // rgPreview
            // 
            this.rgPreview.Image = ((System.Drawing.Image)(resources.GetObject("rgPreview.Image")));
            this.rgPreview.Items.Add(this.rtbShowBaseThemeProperties);
            this.rgPreview.Items.Add(this.rtbAutoSwitchPreview);
            this.rgPreview.Items.Add(this.rglrPreview);
            this.rgPreview.Items.Add(this.ribbonSeparator11);
            this.rgPreview.Items.Add(this.rtbActivePreview);
            this.rgPreview.LauncherToolTip = "Preview current theme as applied to various controls";
            this.rgPreview.Name = "rgPreview";
            this.rgPreview.Text = "Theme Preview";
            // 
            // rtbShowBaseThemeProperties
            // 
            this.rtbShowBaseThemeProperties.KeyTip = "PB";
            this.rtbShowBaseThemeProperties.LargeImage = global::GardeRel.Properties.Resources.ShowBTP32;
            this.rtbShowBaseThemeProperties.LargeImageKey = "(none)";
            this.rtbShowBaseThemeProperties.Name = "rtbShowBaseThemeProperties";
            this.rtbShowBaseThemeProperties.SupportedGroupSizing = C1.Win.C1Ribbon.SupportedGroupSizing.LargeImageOnly;
            this.rtbShowBaseThemeProperties.Text = "BTP Editor";
            this.rtbShowBaseThemeProperties.ToolTip = resources.GetString("rtbShowBaseThemeProperties.ToolTip");
            this.rtbShowBaseThemeProperties.Click += new System.EventHandler(this.rtbShowBaseThemeProperties_Click);
            // 
            // rtbAutoSwitchPreview
            // 
            this.rtbAutoSwitchPreview.KeyTip = "PA";
            this.rtbAutoSwitchPreview.LargeImage = global::GardeRel.Properties.Resources.AutoPreview32;
            this.rtbAutoSwitchPreview.LargeImageKey = "(none)";
            this.rtbAutoSwitchPreview.Name = "rtbAutoSwitchPreview";
            this.rtbAutoSwitchPreview.SupportedGroupSizing = C1.Win.C1Ribbon.SupportedGroupSizing.LargeImageOnly;
            this.rtbAutoSwitchPreview.Text = "Auto Preview";
            this.rtbAutoSwitchPreview.ToolTip = resources.GetString("rtbAutoSwitchPreview.ToolTip");
            this.rtbAutoSwitchPreview.Click += new System.EventHandler(this.rtbAutoSwitchPreview_Click);
            // 
            // rglrPreview
            // 
            this.rglrPreview.ItemSize = new System.Drawing.Size(144, 30);
            this.rglrPreview.KeyTip = "W";
            this.rglrPreview.Name = "rglrPreview";
            this.rglrPreview.Text = "Available Previews";
            this.rglrPreview.SelectedIndexChanged += new System.EventHandler(this.rglrPreview_SelectedIndexChanged);
            // 
            // ribbonSeparator11
            // 
            this.ribbonSeparator11.HiddenMode = true;
            this.ribbonSeparator11.Name = "ribbonSeparator11";
            // 
            // rtbActivePreview
            // 
            this.rtbActivePreview.KeyTip = "PC";
            this.rtbActivePreview.LargeImage = global::GardeRel.Properties.Resources.ActivePreview32;
            this.rtbActivePreview.LargeImageKey = "(none)";
            this.rtbActivePreview.Name = "rtbActivePreview";
            this.rtbActivePreview.SmallImageKey = "(none)";
            this.rtbActivePreview.Text = "Active Preview";
            this.rtbActivePreview.ToolTip = resources.GetString("rtbActivePreview.ToolTip");
            this.rtbActivePreview.Click += new System.EventHandler(this.rtbActivePreview_Click);
            // 
            // ribbonTopToolBar1
            // 
            this.ribbonTopToolBar1.Name = "ribbonTopToolBar1";
            // 
            // pnlContent
            // 
            this.pnlContent.Controls.Add(this.cscContent);
            this.pnlContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlContent.Location = new System.Drawing.Point(364, 153);
            this.pnlContent.Name = "pnlContent";
            this.pnlContent.Size = new System.Drawing.Size(900, 473);
            this.pnlContent.TabIndex = 5;
            // 
            // cscContent
            // 
            this.cscContent.AutoSizeElement = C1.Framework.AutoSizeElement.Both;
            this.cscContent.BackColor = System.Drawing.Color.FromArgb(207, 221, 238);
            this.cscContent.CollapsingAreaColor = System.Drawing.Color.FromArgb(240, 245, 250);
            this.cscContent.CollapsingToolTip = "Collapse {0}";
            this.cscContent.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cscContent.FixedLineColor = System.Drawing.Color.FromArgb(145, 166, 194);
            this.cscContent.ForeColor = System.Drawing.Color.FromArgb(30, 57, 91);
            this.cscContent.Location = new System.Drawing.Point(0, 0);
            this.cscContent.Name = "cscContent";
            this.cscContent.Panels.Add(this.cspBaseThemeProperties);
            this.cscContent.Panels.Add(this.cspPreview);
            this.cscContent.Size = new System.Drawing.Size(900, 473);
            this.cscContent.SplitterColor = System.Drawing.Color.FromArgb(145, 166, 194);
            this.cscContent.TabIndex = 0;
            this.cscContent.ToolTipGradient = C1.Win.C1SplitContainer.ToolTipGradient.Blue;
            // 
            // cspBaseThemeProperties
            // 
            this.cspBaseThemeProperties.Collapsible = true;
            this.cspBaseThemeProperties.Controls.Add(this.btpeMain);
            this.cspBaseThemeProperties.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Left;
            this.cspBaseThemeProperties.KeepRelativeSize = false;
            this.cspBaseThemeProperties.Location = new System.Drawing.Point(0, 0);
            this.cspBaseThemeProperties.Name = "cspBaseThemeProperties";
            this.cspBaseThemeProperties.Size = new System.Drawing.Size(206, 473);
            this.cspBaseThemeProperties.SizeRatio = 29.559;
            this.cspBaseThemeProperties.TabIndex = 0;
            this.cspBaseThemeProperties.Width = 213;
            this.cspBaseThemeProperties.Visible = false;
            this.cspBaseThemeProperties.VisibleChanged += new System.EventHandler(this.cspBaseThemeProperties_VisibleChanged);
            // 
            // btpeMain
            // 
            this.btpeMain.BackColor = System.Drawing.Color.AliceBlue;
            this.btpeMain.Dock = System.Windows.Forms.DockStyle.Fill;
            this.btpeMain.Location = new System.Drawing.Point(0, 0);
            this.btpeMain.Name = "btpeMain";
            this.btpeMain.Size = new System.Drawing.Size(206, 473);
            this.btpeMain.TabIndex = 0;
            this.btpeMain.VisualStyle = VisualStyle.Office2007Blue;
            this.btpeMain.CollapsedButtonClick += new System.EventHandler(this.btpeMain_CollapsedButtonClick);
            // 
            // cspPreview
            // 
            this.cspPreview.BackColor = System.Drawing.Color.DarkSlateGray;
            this.cspPreview.Controls.Add(this.pnlPreviewContainer);
            this.cspPreview.Dock = C1.Win.C1SplitContainer.PanelDockStyle.Right;
            this.cspPreview.HeaderBackColor = System.Drawing.Color.DarkSlateGray;
            this.cspPreview.HeaderForeColor = System.Drawing.Color.Gainsboro;
            this.cspPreview.HeaderLineColor = System.Drawing.Color.Gainsboro;
            this.cspPreview.Location = new System.Drawing.Point(217, 21);
            this.cspPreview.Name = "cspPreview";
            this.cspPreview.Padding = new System.Windows.Forms.Padding(6, 2, 2, 2);
            this.cspPreview.Size = new System.Drawing.Size(683, 452);
            this.cspPreview.TabIndex = 1;
            this.cspPreview.Text = "Theme preview: none";
            this.cspPreview.Width = 683;
            // 
            // pnlPreviewContainer
            // 
            this.pnlPreviewContainer.AutoScroll = true;
            this.pnlPreviewContainer.BackColor = System.Drawing.Color.White;
            this.pnlPreviewContainer.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlPreviewContainer.Location = new System.Drawing.Point(6, 2);
            this.pnlPreviewContainer.Name = "pnlPreviewContainer";
            this.pnlPreviewContainer.Size = new System.Drawing.Size(675, 448);
            this.pnlPreviewContainer.TabIndex = 0;
            // 
            // sbMain
            // 
            this.sbMain.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.sbMain.LeftPaneItems.Add(this.rlblStatusText);
            this.sbMain.Location = new System.Drawing.Point(0, 626);
            this.sbMain.Name = "sbMain";
            this.sbMain.Size = new System.Drawing.Size(1264, 23);
            // 
            // rlblStatusText
            // 
            this.rlblStatusText.Name = "rlblStatusText";
            this.rlblStatusText.Text = "Label";
            // 
            // rtbFilterText
            // 
            this.rtbFilterText.KeyTip = "TT";
            this.rtbFilterText.Name = "rtbFilterText";
            this.rtbFilterText.TextAreaWidth = 120;
            this.rtbFilterText.ToolTip = resources.GetString("rtbFilterText.ToolTip");
            this.rtbFilterText.TextChanged += new System.EventHandler(this.rtbFilterText_TextChanged);
            // 
            // MainForm
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.ClientSize = new System.Drawing.Size(1264, 649);
            this.Controls.Add(this.pnlContent);
            this.Controls.Add(this.cdMain);
            this.Controls.Add(this.rMain);
            this.Controls.Add(this.sbMain);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.KeyPreview = true;
            this.MinimumSize = new System.Drawing.Size(700, 600);
            this.Name = "MainForm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            this.Text = "Form1";
            this.VisualStyleHolder = C1.Win.C1Ribbon.VisualStyle.Office2010Blue;
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.Shown += new System.EventHandler(this.MainForm_Shown);
            ((System.ComponentModel.ISupportInitialize)(this.cchMain)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.cdMain)).EndInit();
            this.cdMain.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.c1DockingTab1)).EndInit();
            this.c1DockingTab1.ResumeLayout(false);
            this.dtpThemeTree.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.rMain)).EndInit();
            this.pnlContent.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.cscContent)).EndInit();
            this.cscContent.ResumeLayout(false);
            this.cspBaseThemeProperties.ResumeLayout(false);
            this.cspPreview.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.sbMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private C1.Win.CalviNix.CalviNixHolder cchMain;
        private C1.Win.CalviNix.CalviNixLink calviNixLink2;
        private C1.Win.CalviNix.CalviNix cFileOpen;
        private C1.Win.CalviNix.CalviNix cFileSave;
        private C1.Win.CalviNix.CalviNix cFileSaveAs;
        private C1.Win.CalviNix.CalviNix cExit;
        private C1.Win.CalviNix.CalviNixDock cdMain;
        private C1.Win.CalviNix.C1DockingTab c1DockingTab1;
        private C1.Win.CalviNix.CalviNix cFileNew;
        private C1.Win.CalviNix.C1DockingTabPage dtpThemeTree;
        private GardeRel.Controls.ThemeTree.ThemeTreeControl ttcMain;
        private C1.Win.CalviNix.CalviNixLink calviNixLink3;
        private C1.Win.CalviNix.CalviNixLink calviNixLink4;
        private C1.Win.CalviNix.CalviNixLink calviNixLink5;
        private C1.Win.CalviNix.CalviNixLink calviNixLink6;
        private System.Windows.Forms.ImageList ilMain;
        private C1.Win.C1Ribbon.C1Ribbon rMain;
        private C1.Win.C1Ribbon.RibbonApplicationMenu ramMain;
        private C1.Win.C1Ribbon.RibbonConfigToolBar ribbonConfigToolBar1;
        private C1.Win.C1Ribbon.RibbonQat ribbonQat1;
        private C1.Win.C1Ribbon.RibbonTab rtMain;
        private C1.Win.C1Ribbon.RibbonGroup rgNavigation;
        private System.Windows.Forms.ImageList ilLarge;
        private System.Windows.Forms.ImageList ilSmall;
        private C1.Win.C1Ribbon.RibbonButton rbNew;
        private C1.Win.C1Ribbon.RibbonButton rbOpen;
        private C1.Win.C1Ribbon.RibbonButton rbSave;
        private C1.Win.C1Ribbon.RibbonButton rbSaveAs;
        private C1.Win.C1Ribbon.RibbonButton rbExit;
        private C1.Win.C1Ribbon.RibbonButton rbOptions;
        private C1.Win.C1Ribbon.RibbonListItem rilRecentThemes;
        private C1.Win.C1Ribbon.RibbonLabel rilRecentThemesCaption;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator1;
        private C1.Win.C1Ribbon.RibbonMenu rmThemeSection;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator2;
        private C1.Win.C1Ribbon.RibbonButton rbGoBack;
        private C1.Win.C1Ribbon.RibbonButton rbGoForward;
        private C1.Win.C1Ribbon.RibbonGroup rgSearch;
        private C1.Win.C1Ribbon.RibbonGroup rgFilter;
        private C1.Win.C1Ribbon.RibbonGroup rgEdit;
        private C1.Win.C1Ribbon.RibbonSplitButton rsbThemeItemInsert;
        private C1.Win.C1Ribbon.RibbonSplitButton rsbThemeItemPaste;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemCut;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemCopy;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemDelete;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator3;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator4;
        private C1.Win.C1Ribbon.RibbonSplitButton rsbUndo;
        private C1.Win.C1Ribbon.RibbonSplitButton rsbRedo;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemReference;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemClearValue;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemEdit;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar1;
        private C1.Win.C1Ribbon.RibbonButton rbFindPrev;
        private C1.Win.C1Ribbon.RibbonButton rbFindNext;
        private C1.Win.C1Ribbon.RibbonCheckBox rchkFindMatchCase;
        private C1.Win.C1Ribbon.RibbonCheckBox rchkFindMatchWholeWord;
        private C1.Win.C1Ribbon.RibbonMenu rmVisibleThemeSections;
        private C1.Win.C1Ribbon.RibbonToggleButton rtbFilter;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.C1Ribbon.RibbonLabel rlFindStatus;
        private C1.Win.C1Ribbon.RibbonSeparator rsFindStatus;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemInsertAfter;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemInsertBefore;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemInsertChild;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemResetValue;
        private System.Windows.Forms.Panel pnlContent;
        private C1.Win.C1Ribbon.RibbonGroup rgPreview;
        private C1.Win.C1Ribbon.RibbonGallery rglrPreview;
        private C1.Win.C1Ribbon.RibbonMenu ribbonMenu1;
        private C1.Win.C1Ribbon.RibbonButton rbtnAbout;
        private C1.Win.CalviNix.CalviNix cAbout;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemPasteAfter;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemPasteBefore;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemPasteChild;
        private C1.Win.C1Ribbon.RibbonButton rbThemeItemPasteValue;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator5;
        private C1.Win.C1Ribbon.RibbonButton rbtnOnlineHelp;
        private C1.Win.CalviNix.CalviNix cOnlineHelp;
        private C1.Win.C1Ribbon.RibbonGroup rgView;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator6;
        private C1.Win.C1Ribbon.RibbonButton rbThemeProperties;
        private C1.Win.C1Ribbon.RibbonButton rbtnFormPreviewRibbon;
        private C1.Win.C1Ribbon.RibbonButton rbtnFormPreviewForm;
        private C1.Win.CalviNix.CalviNix cFormPreviewForm;
        private C1.Win.CalviNix.CalviNix cFormPreviewRibbon;
        private C1.Win.C1SplitContainer.C1SplitContainer cscContent;
        private C1.Win.C1SplitContainer.C1SplitterPanel cspBaseThemeProperties;
        [C1.Win.Localization.EndUserLocalizeOptions(true)]
        private C1.Win.C1SplitContainer.C1SplitterPanel cspPreview;
        private System.Windows.Forms.Panel pnlPreviewContainer;
        private GardeRel.Controls.DesignerControls.BTPD.BaseThemePropertiesEditor btpeMain;
        private C1.Win.C1Ribbon.RibbonToggleButton rtbShowBaseThemeProperties;
        private C1.Win.C1Ribbon.RibbonToggleButton rtbAutoSwitchPreview;
        private C1.Win.CalviNix.CalviNix cFileClose;
        private C1.Win.C1Ribbon.RibbonButton rbClose;
        private C1.Win.C1Ribbon.RibbonButton rbMinimizeMaximize;
        private C1.Win.C1Ribbon.RibbonToggleButton rtbActivePreview;
        private C1.Win.CalviNix.CalviNix cOptions;
        private C1.Win.C1Ribbon.C1StatusBar sbMain;
        private C1.Win.C1Ribbon.RibbonLabel rlblStatusText;
        private C1.Win.C1Ribbon.RibbonToolBar ribbonToolBar2;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator7;
        private C1.Win.C1Ribbon.RibbonMenu rmFilterOptions;
        private C1.Win.C1Ribbon.RibbonToggleButton rtbFilterShowChildren;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator9;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator8;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator10;
        private C1.Win.C1Ribbon.RibbonSeparator ribbonSeparator11;
        private C1.Win.C1Ribbon.RibbonButton rbRecreate;
        private C1.Win.C1Ribbon.RibbonBottomToolBar ribbonBottomToolBar1;
        private C1.Win.C1Ribbon.RibbonTextBox rtbFindText;
        private C1.Win.C1Ribbon.RibbonTopToolBar ribbonTopToolBar1;
        private C1.Win.C1Ribbon.RibbonTextBox rtbFilterText;
    }
}
