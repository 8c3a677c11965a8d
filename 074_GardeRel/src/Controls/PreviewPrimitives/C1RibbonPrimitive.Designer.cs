namespace GardeRel.Controls.PreviewPrimitives
{
    partial class C1RibbonPrimitive
    {
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(C1RibbonPrimitive));
            this.ilSmall = new System.Windows.Forms.ImageList(this.components);
            this.ilLarge = new System.Windows.Forms.ImageList(this.components);
            this.rMain = new C1.Win.Ribbon.C1Ribbon();
            this.appMenu = new C1.Win.Ribbon.RibbonApplicationMenu();
            this.optionsButton = new C1.Win.Ribbon.RibbonButton();
            this.exitButton = new C1.Win.Ribbon.RibbonButton();
            this.newButton = new C1.Win.Ribbon.RibbonButton();
            this.openButton = new C1.Win.Ribbon.RibbonButton();
            this.saveButton = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator9 = new C1.Win.Ribbon.RibbonSeparator();
            this.printSplitButton = new C1.Win.Ribbon.RibbonSplitButton();
            this.printMenuLabel = new C1.Win.Ribbon.RibbonLabel();
            this.printButton = new C1.Win.Ribbon.RibbonButton();
            this.quickPrintButton = new C1.Win.Ribbon.RibbonButton();
            this.previewButton = new C1.Win.Ribbon.RibbonButton();
            this.prepareMenu = new C1.Win.Ribbon.RibbonMenu();
            this.prepareMenuLabel = new C1.Win.Ribbon.RibbonLabel();
            this.propertiesButton = new C1.Win.Ribbon.RibbonButton();
            this.inspectDocumentButton = new C1.Win.Ribbon.RibbonButton();
            this.encryptDocumentButton = new C1.Win.Ribbon.RibbonButton();
            this.restrictPermissionMenu = new C1.Win.Ribbon.RibbonMenu();
            this.unrestrictedAccessToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.restrictedAccessToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonSeparator11 = new C1.Win.Ribbon.RibbonSeparator();
            this.manageCredentialsButton = new C1.Win.Ribbon.RibbonButton();
            this.addSignatureButton = new C1.Win.Ribbon.RibbonButton();
            this.markAsFinalButton = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator10 = new C1.Win.Ribbon.RibbonSeparator();
            this.closeButton = new C1.Win.Ribbon.RibbonButton();
            this.ribbonListItem1 = new C1.Win.Ribbon.RibbonListItem();
            this.recentDocumentsLabel = new C1.Win.Ribbon.RibbonLabel();
            this.ribbonListItem2 = new C1.Win.Ribbon.RibbonListItem();
            this.ribbonSeparator12 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonListItem3 = new C1.Win.Ribbon.RibbonListItem();
            this.rcListLabel1 = new C1.Win.Ribbon.RibbonLabel();
            this.rcListPinButton1 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonListItem4 = new C1.Win.Ribbon.RibbonListItem();
            this.rcListLabel2 = new C1.Win.Ribbon.RibbonLabel();
            this.rcListPinButton2 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonBottomToolBar1 = new C1.Win.Ribbon.RibbonBottomToolBar();
            this.configToolBar = new C1.Win.Ribbon.RibbonConfigToolBar();
            this.colorSchemeMenu = new C1.Win.Ribbon.RibbonMenu();
            this.blue2007Button = new C1.Win.Ribbon.RibbonToggleButton();
            this.silver2007Button = new C1.Win.Ribbon.RibbonToggleButton();
            this.black2007Button = new C1.Win.Ribbon.RibbonToggleButton();
            this.blue2010Button = new C1.Win.Ribbon.RibbonToggleButton();
            this.silver2010Button = new C1.Win.Ribbon.RibbonToggleButton();
            this.black2010Button = new C1.Win.Ribbon.RibbonToggleButton();
            this.windows7Button = new C1.Win.Ribbon.RibbonToggleButton();
            this.customButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.minimizeRibbonButton = new C1.Win.Ribbon.RibbonButton();
            this.expandRibbonButton = new C1.Win.Ribbon.RibbonButton();
            this.helpConfigButton = new C1.Win.Ribbon.RibbonButton();
            this.rctgBlue = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtBlue = new C1.Win.Ribbon.RibbonTab();
            this.rctgCyan = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtCyan = new C1.Win.Ribbon.RibbonTab();
            this.rctgGreen = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtGreen = new C1.Win.Ribbon.RibbonTab();
            this.rctgOrange = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtOrange = new C1.Win.Ribbon.RibbonTab();
            this.rctgRed = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtRed = new C1.Win.Ribbon.RibbonTab();
            this.rctgViolet = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtViolet = new C1.Win.Ribbon.RibbonTab();
            this.rctgYellow = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtYellow = new C1.Win.Ribbon.RibbonTab();
            this.rctgC1FlexGrid = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtC1FlexGrid = new C1.Win.Ribbon.RibbonTab();
            this.rgCFGPreview = new C1.Win.Ribbon.RibbonGroup();
            this.rbCFGRefresh = new C1.Win.Ribbon.RibbonButton();
            this.rgCFGView = new C1.Win.Ribbon.RibbonGroup();
            this.rglrCFGView = new C1.Win.Ribbon.RibbonGallery();
            this.rgiCFGViewNormal = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCFGViewTree = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCFGViewSubtotals = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgCFGOptions = new C1.Win.Ribbon.RibbonGroup();
            this.rnbCFGFixedColCount = new C1.Win.Ribbon.RibbonNumericBox();
            this.rnbCFGFixedRowCount = new C1.Win.Ribbon.RibbonNumericBox();
            this.ribbonSeparator13 = new C1.Win.Ribbon.RibbonSeparator();
            this.rcbCFGSelectionMode = new C1.Win.Ribbon.RibbonComboBox();
            this.rcbCFGFocusRect = new C1.Win.Ribbon.RibbonComboBox();
            this.ribbonSeparator15 = new C1.Win.Ribbon.RibbonSeparator();
            this.rcbCFGShowCursor = new C1.Win.Ribbon.RibbonCheckBox();
            this.rctgC1TrueDBGrid = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtC1TrueDBGrid = new C1.Win.Ribbon.RibbonTab();
            this.rgCTDBPreview = new C1.Win.Ribbon.RibbonGroup();
            this.rbCTDBRefresh = new C1.Win.Ribbon.RibbonButton();
            this.rgCTDBGView = new C1.Win.Ribbon.RibbonGroup();
            this.rglrCTDBGView = new C1.Win.Ribbon.RibbonGallery();
            this.rgiCTDBGViewNormal = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCTDBGViewInverted = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCTDBGViewForm = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCTDBGViewGroupBy = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCTDBGViewMultipleLines = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCTDBGViewHierarchical = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgCTDBGOptions = new C1.Win.Ribbon.RibbonGroup();
            this.rcbCTDBGShowCaption = new C1.Win.Ribbon.RibbonCheckBox();
            this.rcbCTDBGShowFilterBar = new C1.Win.Ribbon.RibbonCheckBox();
            this.rctgC1Schedule = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtC1Schedule = new C1.Win.Ribbon.RibbonTab();
            this.rgCSPreview = new C1.Win.Ribbon.RibbonGroup();
            this.rbCSRefresh = new C1.Win.Ribbon.RibbonButton();
            this.rgCSView = new C1.Win.Ribbon.RibbonGroup();
            this.rglrCSView = new C1.Win.Ribbon.RibbonGallery();
            this.rgiCSViewDay = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCSViewWorkWeek = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCSViewWeek = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCSViewMonth = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCSViewTimeLine = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgCSOptions = new C1.Win.Ribbon.RibbonGroup();
            this.rcbCSEnableGrouping = new C1.Win.Ribbon.RibbonCheckBox();
            this.rcbCSOffice2003WeekView = new C1.Win.Ribbon.RibbonCheckBox();
            this.rctgC1Chart = new C1.Win.Ribbon.RibbonContextualTabGroup();
            this.rtC1Chart = new C1.Win.Ribbon.RibbonTab();
            this.rgCHPreview = new C1.Win.Ribbon.RibbonGroup();
            this.rbCHRefresh = new C1.Win.Ribbon.RibbonButton();
            this.rgCHCommon = new C1.Win.Ribbon.RibbonGroup();
            this.rcbCHVertical = new C1.Win.Ribbon.RibbonCheckBox();
            this.rgCHChart2D = new C1.Win.Ribbon.RibbonGroup();
            this.rglrCHView2D = new C1.Win.Ribbon.RibbonGallery();
            this.rgiCHView2DXYPlot = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCHView2DBar = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCHView2DBar3D = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rcbCHHeaderVisible2D = new C1.Win.Ribbon.RibbonCheckBox();
            this.rcbCHFooterVisible2D = new C1.Win.Ribbon.RibbonCheckBox();
            this.rcbCHLegendVisible2D = new C1.Win.Ribbon.RibbonCheckBox();
            this.rgCHChart3D = new C1.Win.Ribbon.RibbonGroup();
            this.rglrCHView3D = new C1.Win.Ribbon.RibbonGallery();
            this.rgiCHView3DBar = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rgiCHView3DScatter = new C1.Win.Ribbon.RibbonGalleryItem();
            this.rcbCHHeaderVisible3D = new C1.Win.Ribbon.RibbonCheckBox();
            this.rcbCHFooterVisible3D = new C1.Win.Ribbon.RibbonCheckBox();
            this.qat = new C1.Win.Ribbon.RibbonQat();
            this.undoSplitButton = new C1.Win.Ribbon.RibbonSplitButton();
            this.redoButton = new C1.Win.Ribbon.RibbonButton();
            this.homeTab = new C1.Win.Ribbon.RibbonTab();
            this.rgPreview1 = new C1.Win.Ribbon.RibbonGroup();
            this.rbRefresh1 = new C1.Win.Ribbon.RibbonButton();
            this.clipboardGroup = new C1.Win.Ribbon.RibbonGroup();
            this.pasteSplitButton = new C1.Win.Ribbon.RibbonSplitButton();
            this.pasteButton = new C1.Win.Ribbon.RibbonButton();
            this.pasteSpecialButton = new C1.Win.Ribbon.RibbonButton();
            this.cutButton = new C1.Win.Ribbon.RibbonButton();
            this.copyButton = new C1.Win.Ribbon.RibbonButton();
            this.formatPainterButton = new C1.Win.Ribbon.RibbonButton();
            this.fontGroup = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonToolBar1 = new C1.Win.Ribbon.RibbonToolBar();
            this.fontComboBox = new C1.Win.Ribbon.RibbonFontComboBox();
            this.fontSizeComboBox = new C1.Win.Ribbon.RibbonComboBox();
            this.size8Button = new C1.Win.Ribbon.RibbonButton();
            this.size9Button = new C1.Win.Ribbon.RibbonButton();
            this.size10Button = new C1.Win.Ribbon.RibbonButton();
            this.size11Button = new C1.Win.Ribbon.RibbonButton();
            this.size12Button = new C1.Win.Ribbon.RibbonButton();
            this.size14Button = new C1.Win.Ribbon.RibbonButton();
            this.size16Button = new C1.Win.Ribbon.RibbonButton();
            this.size18Button = new C1.Win.Ribbon.RibbonButton();
            this.size20Button = new C1.Win.Ribbon.RibbonButton();
            this.size22Button = new C1.Win.Ribbon.RibbonButton();
            this.size24Button = new C1.Win.Ribbon.RibbonButton();
            this.size26Button = new C1.Win.Ribbon.RibbonButton();
            this.size28Button = new C1.Win.Ribbon.RibbonButton();
            this.size36Button = new C1.Win.Ribbon.RibbonButton();
            this.size48Button = new C1.Win.Ribbon.RibbonButton();
            this.size72Button = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator2 = new C1.Win.Ribbon.RibbonSeparator();
            this.growFontButton = new C1.Win.Ribbon.RibbonButton();
            this.shrinkFontButton = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator3 = new C1.Win.Ribbon.RibbonSeparator();
            this.clearFormattingButton = new C1.Win.Ribbon.RibbonButton();
            this.ribbonToolBar2 = new C1.Win.Ribbon.RibbonToolBar();
            this.boldToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.italicToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.underlineSplitButton = new C1.Win.Ribbon.RibbonSplitButton();
            this.subscriptToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.superscriptToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.changeCaseMenu = new C1.Win.Ribbon.RibbonMenu();
            this.caseMenuOption1 = new C1.Win.Ribbon.RibbonButton();
            this.caseMenuOption2 = new C1.Win.Ribbon.RibbonButton();
            this.caseMenuOption3 = new C1.Win.Ribbon.RibbonButton();
            this.caseMenuOption4 = new C1.Win.Ribbon.RibbonButton();
            this.caseMenuOption5 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator16 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonButton4 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator4 = new C1.Win.Ribbon.RibbonSeparator();
            this.highlightColorSplitButton = new C1.Win.Ribbon.RibbonSplitButton();
            this.highlightTextColorPickerItem = new C1.Win.Ribbon.RibbonColorPickerItem();
            this.ribbonSeparator14 = new C1.Win.Ribbon.RibbonSeparator();
            this.noColorToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.fontColorPicker = new C1.Win.Ribbon.RibbonColorPicker();
            this.alignmentGroup = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonToolBar3 = new C1.Win.Ribbon.RibbonToolBar();
            this.topAlignToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.middleAlignToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.bottomAlignToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonSeparator5 = new C1.Win.Ribbon.RibbonSeparator();
            this.orientationMenu = new C1.Win.Ribbon.RibbonMenu();
            this.ribbonToolBar4 = new C1.Win.Ribbon.RibbonToolBar();
            this.alignLeftToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.centerToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.alignRightToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonSeparator6 = new C1.Win.Ribbon.RibbonSeparator();
            this.decreaseIndentButton = new C1.Win.Ribbon.RibbonButton();
            this.increaseIndentButton = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator7 = new C1.Win.Ribbon.RibbonSeparator();
            this.wrapTextToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.mergeSplitButton = new C1.Win.Ribbon.RibbonSplitButton();
            this.mergeAndCenterButton = new C1.Win.Ribbon.RibbonButton();
            this.mergeCellsButton = new C1.Win.Ribbon.RibbonButton();
            this.unmergeCellsButton = new C1.Win.Ribbon.RibbonButton();
            this.viewTab = new C1.Win.Ribbon.RibbonTab();
            this.rgPreview2 = new C1.Win.Ribbon.RibbonGroup();
            this.rbRefresh2 = new C1.Win.Ribbon.RibbonButton();
            this.viewsGroup = new C1.Win.Ribbon.RibbonGroup();
            this.printLayoutToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.fullScreenToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.hideShowGroup = new C1.Win.Ribbon.RibbonGroup();
            this.rulerCheckBox = new C1.Win.Ribbon.RibbonCheckBox();
            this.gridlinesCheckBox = new C1.Win.Ribbon.RibbonCheckBox();
            this.messageBarCheckBox = new C1.Win.Ribbon.RibbonCheckBox();
            this.zoomGroup = new C1.Win.Ribbon.RibbonGroup();
            this.zoomButton = new C1.Win.Ribbon.RibbonButton();
            this.onePageButton = new C1.Win.Ribbon.RibbonButton();
            this.twoPagesButton = new C1.Win.Ribbon.RibbonButton();
            this.pageWidthButton = new C1.Win.Ribbon.RibbonButton();
            this.windowGroup = new C1.Win.Ribbon.RibbonGroup();
            this.newWindowButton = new C1.Win.Ribbon.RibbonButton();
            this.arrangeAllButton = new C1.Win.Ribbon.RibbonButton();
            this.splitWindowButton = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator8 = new C1.Win.Ribbon.RibbonSeparator();
            this.switchWindowsMenu = new C1.Win.Ribbon.RibbonMenu();
            this.appMenuGroup = new C1.Win.Ribbon.RibbonGroup();
            this.wholeFormToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.dropDownToggleButton = new C1.Win.Ribbon.RibbonToggleButton();
            this.rtControls = new C1.Win.Ribbon.RibbonTab();
            this.rgPreview3 = new C1.Win.Ribbon.RibbonGroup();
            this.rbRefresh3 = new C1.Win.Ribbon.RibbonButton();
            this.rgControlsNormal = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonButton2 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton3 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonToolBar5 = new C1.Win.Ribbon.RibbonToolBar();
            this.ribbonToggleButton4 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonToggleButton5 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonToggleButton6 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonColorPicker1 = new C1.Win.Ribbon.RibbonColorPicker();
            this.ribbonSplitButton1 = new C1.Win.Ribbon.RibbonSplitButton();
            this.ribbonButton5 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton6 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton7 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton8 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator17 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonCheckBox1 = new C1.Win.Ribbon.RibbonCheckBox();
            this.ribbonCheckBox2 = new C1.Win.Ribbon.RibbonCheckBox();
            this.ribbonSeparator18 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonComboBox1 = new C1.Win.Ribbon.RibbonComboBox();
            this.ribbonButton9 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton10 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonDatePicker1 = new C1.Win.Ribbon.RibbonDatePicker();
            this.ribbonNumericBox1 = new C1.Win.Ribbon.RibbonNumericBox();
            this.ribbonTextBox1 = new C1.Win.Ribbon.RibbonTextBox();
            this.ribbonTimePicker1 = new C1.Win.Ribbon.RibbonTimePicker();
            this.ribbonSeparator19 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonProgressBar1 = new C1.Win.Ribbon.RibbonProgressBar();
            this.ribbonTrackBar2 = new C1.Win.Ribbon.RibbonTrackBar();
            this.rgControlsDisabled = new C1.Win.Ribbon.RibbonGroup();
            this.ribbonButton21 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton31 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonToolBar51 = new C1.Win.Ribbon.RibbonToolBar();
            this.ribbonToggleButton41 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonToggleButton51 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonToggleButton61 = new C1.Win.Ribbon.RibbonToggleButton();
            this.ribbonColorPicker11 = new C1.Win.Ribbon.RibbonColorPicker();
            this.ribbonSplitButton11 = new C1.Win.Ribbon.RibbonSplitButton();
            this.ribbonButton51 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton61 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton71 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton81 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonSeparator171 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonCheckBox11 = new C1.Win.Ribbon.RibbonCheckBox();
            this.ribbonCheckBox21 = new C1.Win.Ribbon.RibbonCheckBox();
            this.ribbonSeparator181 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonComboBox11 = new C1.Win.Ribbon.RibbonComboBox();
            this.ribbonButton91 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonButton101 = new C1.Win.Ribbon.RibbonButton();
            this.ribbonDatePicker11 = new C1.Win.Ribbon.RibbonDatePicker();
            this.ribbonNumericBox11 = new C1.Win.Ribbon.RibbonNumericBox();
            this.ribbonTextBox11 = new C1.Win.Ribbon.RibbonTextBox();
            this.ribbonTimePicker11 = new C1.Win.Ribbon.RibbonTimePicker();
            this.ribbonSeparator191 = new C1.Win.Ribbon.RibbonSeparator();
            this.ribbonProgressBar11 = new C1.Win.Ribbon.RibbonProgressBar();
            this.ribbonTrackBar21 = new C1.Win.Ribbon.RibbonTrackBar();
            this.ribbonTopToolBar1 = new C1.Win.Ribbon.RibbonTopToolBar();
            ((System.ComponentModel.ISupportInitialize)(this.rMain)).BeginInit();
            this.SuspendLayout();
            // 
            // ilSmall
            // 
            this.ilSmall.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilSmall.ImageStream")));
            this.ilSmall.TransparentColor = System.Drawing.Color.Transparent;
            this.ilSmall.Images.SetKeyName(0, "FileNew.png");
            this.ilSmall.Images.SetKeyName(1, "DatabaseQueryNew.png");
            this.ilSmall.Images.SetKeyName(2, "FileOpen.png");
            this.ilSmall.Images.SetKeyName(3, "FileClose.png");
            this.ilSmall.Images.SetKeyName(4, "FileSave.png");
            this.ilSmall.Images.SetKeyName(5, "FileSaveAs.png");
            this.ilSmall.Images.SetKeyName(6, "FilePrint.png");
            this.ilSmall.Images.SetKeyName(7, "Undo.png");
            this.ilSmall.Images.SetKeyName(8, "Redo.png");
            this.ilSmall.Images.SetKeyName(9, "Cut.png");
            this.ilSmall.Images.SetKeyName(10, "Copy.png");
            this.ilSmall.Images.SetKeyName(11, "Paste.png");
            this.ilSmall.Images.SetKeyName(12, "SlicerDelete.png");
            this.ilSmall.Images.SetKeyName(13, "FindDialogExcel.png");
            this.ilSmall.Images.SetKeyName(14, "FontBold.PNG");
            this.ilSmall.Images.SetKeyName(15, "FontItalic_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(16, "FontUnderline_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(17, "FontStrikeout_SmallImage.PNG");
            this.ilSmall.Images.SetKeyName(18, "AlignLeft.png");
            this.ilSmall.Images.SetKeyName(19, "AlignCenter.png");
            this.ilSmall.Images.SetKeyName(20, "AlignRight.png");
            this.ilSmall.Images.SetKeyName(21, "AlignJustify.png");
            this.ilSmall.Images.SetKeyName(22, "FontDialog.png");
            this.ilSmall.Images.SetKeyName(23, "FontColorCycle.png");
            this.ilSmall.Images.SetKeyName(24, "MacroRecord.png");
            this.ilSmall.Images.SetKeyName(25, "ViewNormalViewExcel.png");
            this.ilSmall.Images.SetKeyName(26, "ViewDraftView.png");
            this.ilSmall.Images.SetKeyName(27, "ViewOutlineView.png");
            this.ilSmall.Images.SetKeyName(28, "Normal.png");
            this.ilSmall.Images.SetKeyName(29, "Inverted.png");
            this.ilSmall.Images.SetKeyName(30, "FormView.png");
            this.ilSmall.Images.SetKeyName(31, "GroupBy.png");
            this.ilSmall.Images.SetKeyName(32, "Multiline.png");
            this.ilSmall.Images.SetKeyName(33, "Hierarchical.png");
            this.ilSmall.Images.SetKeyName(34, "TableInsertGallery.png");
            this.ilSmall.Images.SetKeyName(35, "tree.png");
            this.ilSmall.Images.SetKeyName(36, "OutlineSubtotals.png");
            this.ilSmall.Images.SetKeyName(37, "DailyView.png");
            this.ilSmall.Images.SetKeyName(38, "WeeklyView.png");
            this.ilSmall.Images.SetKeyName(39, "WorkWeek.png");
            this.ilSmall.Images.SetKeyName(40, "MonthlyView.png");
            this.ilSmall.Images.SetKeyName(41, "BorderBottom.png");
            this.ilSmall.Images.SetKeyName(42, "BorderTop.png");
            this.ilSmall.Images.SetKeyName(43, "BorderLeft.png");
            this.ilSmall.Images.SetKeyName(44, "BorderRight.png");
            this.ilSmall.Images.SetKeyName(45, "C1TopicBarSmall.png");
            this.ilSmall.Images.SetKeyName(46, "SlicerSettings.png");
            this.ilSmall.Images.SetKeyName(47, "TimeScaleMenu.png");
            this.ilSmall.Images.SetKeyName(48, "Refresh.png");
            this.ilSmall.Images.SetKeyName(49, "MinimizeRibbon.png");
            this.ilSmall.Images.SetKeyName(50, "MaximizeRibbon.png");
            // 
            // ilLarge
            // 
            this.ilLarge.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("ilLarge.ImageStream")));
            this.ilLarge.TransparentColor = System.Drawing.Color.Transparent;
            this.ilLarge.Images.SetKeyName(0, "TableInsertGallery.png");
            this.ilLarge.Images.SetKeyName(1, "tree.png");
            this.ilLarge.Images.SetKeyName(2, "OutlineSubtotals.png");
            this.ilLarge.Images.SetKeyName(3, "NormalLarge.png");
            this.ilLarge.Images.SetKeyName(4, "InvertedLarge.png");
            this.ilLarge.Images.SetKeyName(5, "FormViewLarge.png");
            this.ilLarge.Images.SetKeyName(6, "GroupByLarge.png");
            this.ilLarge.Images.SetKeyName(7, "MultilineLarge.png");
            this.ilLarge.Images.SetKeyName(8, "HierarchicalLarge.png");
            this.ilLarge.Images.SetKeyName(9, "DailyView.png");
            this.ilLarge.Images.SetKeyName(10, "WeeklyView.png");
            this.ilLarge.Images.SetKeyName(11, "WorkWeek.png");
            this.ilLarge.Images.SetKeyName(12, "MonthlyView.png");
            this.ilLarge.Images.SetKeyName(13, "TimeScaleMenu.png");
            this.ilLarge.Images.SetKeyName(14, "Refresh.png");
            // 
            // rMain
            // 
            this.rMain.ApplicationMenuHolder = this.appMenu;
            this.rMain.AutoSizeElement = C1.Framework.AutoSizeElement.Width;
            this.rMain.BottomToolBarHolder = this.ribbonBottomToolBar1;
            this.rMain.ConfigToolBarHolder = this.configToolBar;
            this.rMain.ContextualTabGroups.AddRange(new C1.Win.Ribbon.RibbonContextualTabGroup[] {
            this.rctgBlue,
            this.rctgCyan,
            this.rctgGreen,
            this.rctgOrange,
            this.rctgRed,
            this.rctgViolet,
            this.rctgYellow,
            this.rctgC1FlexGrid,
            this.rctgC1TrueDBGrid,
            this.rctgC1Schedule,
            this.rctgC1Chart});
            this.rMain.LargeImageList = this.ilLarge;
            this.rMain.Location = new System.Drawing.Point(0, 0);
            this.rMain.MinimumWidth = 700;
            this.rMain.Name = "rMain";
            this.rMain.QatHolder = this.qat;
            this.rMain.QatItemsHolder.Add(this.undoSplitButton);
            this.rMain.QatItemsHolder.Add(this.redoButton);
            this.rMain.Size = new System.Drawing.Size(0, 156);
            this.rMain.SmallImageList = this.ilSmall;
            this.rMain.Tabs.AddRange(new C1.Win.Ribbon.RibbonTab[] {
            this.homeTab,
            this.viewTab,
            this.rtControls});
            this.rMain.TopToolBarHolder = this.ribbonTopToolBar1;
            this.rMain.MinimizedChanged += new System.EventHandler(this.rMain_MinimizedChanged);
            // 
            // appMenu
            // 
            this.appMenu.BottomPaneItems.Add(this.optionsButton);
            this.appMenu.BottomPaneItems.Add(this.exitButton);
            this.appMenu.DropDownWidth = 394;
            this.appMenu.KeyTip = "F";
            this.appMenu.LeftPaneItems.Add(this.newButton);
            this.appMenu.LeftPaneItems.Add(this.openButton);
            this.appMenu.LeftPaneItems.Add(this.saveButton);
            this.appMenu.LeftPaneItems.Add(this.ribbonSeparator9);
            this.appMenu.LeftPaneItems.Add(this.printSplitButton);
            this.appMenu.LeftPaneItems.Add(this.prepareMenu);
            this.appMenu.LeftPaneItems.Add(this.ribbonSeparator10);
            this.appMenu.LeftPaneItems.Add(this.closeButton);
            this.appMenu.Name = "appMenu";
            this.appMenu.RightPaneItems.Add(this.ribbonListItem1);
            this.appMenu.RightPaneItems.Add(this.ribbonListItem2);
            this.appMenu.RightPaneItems.Add(this.ribbonListItem3);
            this.appMenu.RightPaneItems.Add(this.ribbonListItem4);
            this.appMenu.Text = "FILE";
            this.appMenu.ToolTip = "Application Button";
            // 
            // optionsButton
            // 
            this.optionsButton.Name = "optionsButton";
            this.optionsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("optionsButton.SmallImage")));
            this.optionsButton.Text = "Opt&ions";
            // 
            // exitButton
            // 
            this.exitButton.Name = "exitButton";
            this.exitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("exitButton.SmallImage")));
            this.exitButton.Text = "E&xit";
            // 
            // newButton
            // 
            this.newButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("newButton.LargeImage")));
            this.newButton.Name = "newButton";
            this.newButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("newButton.SmallImage")));
            this.newButton.Text = "&New";
            this.newButton.ToolTip = "New (Ctrl+P)";
            // 
            // openButton
            // 
            this.openButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("openButton.LargeImage")));
            this.openButton.Name = "openButton";
            this.openButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("openButton.SmallImage")));
            this.openButton.Text = "&Open";
            this.openButton.ToolTip = "Open (Ctrl+O)";
            // 
            // saveButton
            // 
            this.saveButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("saveButton.LargeImage")));
            this.saveButton.Name = "saveButton";
            this.saveButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.S)));
            this.saveButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("saveButton.SmallImage")));
            this.saveButton.Text = "&Save";
            this.saveButton.ToolTip = "Save (Ctrl+S)";
            // 
            // ribbonSeparator9
            // 
            this.ribbonSeparator9.Name = "ribbonSeparator9";
            // 
            // printSplitButton
            // 
            this.printSplitButton.Items.Add(this.printMenuLabel);
            this.printSplitButton.Items.Add(this.printButton);
            this.printSplitButton.Items.Add(this.quickPrintButton);
            this.printSplitButton.Items.Add(this.previewButton);
            this.printSplitButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("printSplitButton.LargeImage")));
            this.printSplitButton.Name = "printSplitButton";
            this.printSplitButton.Text = "&Print";
            // 
            // printMenuLabel
            // 
            this.printMenuLabel.Name = "printMenuLabel";
            this.printMenuLabel.Text = "Preview and print the document";
            // 
            // printButton
            // 
            this.printButton.Description = "Select a printer, number of copies, and other options before printing.";
            this.printButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("printButton.LargeImage")));
            this.printButton.Name = "printButton";
            this.printButton.Text = "&Print";
            // 
            // quickPrintButton
            // 
            this.quickPrintButton.Description = "Send the document directly to the default printer without making changes.";
            this.quickPrintButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("quickPrintButton.LargeImage")));
            this.quickPrintButton.Name = "quickPrintButton";
            this.quickPrintButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("quickPrintButton.SmallImage")));
            this.quickPrintButton.Text = "&Quick Print";
            // 
            // previewButton
            // 
            this.previewButton.Description = "Preview and make changes to pages before printing.";
            this.previewButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("previewButton.LargeImage")));
            this.previewButton.Name = "previewButton";
            this.previewButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("previewButton.SmallImage")));
            this.previewButton.Text = "Print Pre&view";
            // 
            // prepareMenu
            // 
            this.prepareMenu.Items.Add(this.prepareMenuLabel);
            this.prepareMenu.Items.Add(this.propertiesButton);
            this.prepareMenu.Items.Add(this.inspectDocumentButton);
            this.prepareMenu.Items.Add(this.encryptDocumentButton);
            this.prepareMenu.Items.Add(this.restrictPermissionMenu);
            this.prepareMenu.Items.Add(this.addSignatureButton);
            this.prepareMenu.Items.Add(this.markAsFinalButton);
            this.prepareMenu.LargeImage = ((System.Drawing.Image)(resources.GetObject("prepareMenu.LargeImage")));
            this.prepareMenu.Name = "prepareMenu";
            this.prepareMenu.Text = "Pr&epare";
            // 
            // prepareMenuLabel
            // 
            this.prepareMenuLabel.Name = "prepareMenuLabel";
            this.prepareMenuLabel.Text = "Prepare the document for distribution";
            // 
            // propertiesButton
            // 
            this.propertiesButton.Description = "View and edit document properties, such as Title, Author, and Keywords.";
            this.propertiesButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("propertiesButton.LargeImage")));
            this.propertiesButton.Name = "propertiesButton";
            this.propertiesButton.Text = "&Properties";
            // 
            // inspectDocumentButton
            // 
            this.inspectDocumentButton.Description = "Check the document for hidden metadata or personal information.";
            this.inspectDocumentButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("inspectDocumentButton.LargeImage")));
            this.inspectDocumentButton.Name = "inspectDocumentButton";
            this.inspectDocumentButton.Text = "&Inspect Document";
            // 
            // encryptDocumentButton
            // 
            this.encryptDocumentButton.Description = "Increase the security of the document by adding encryption.";
            this.encryptDocumentButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("encryptDocumentButton.LargeImage")));
            this.encryptDocumentButton.Name = "encryptDocumentButton";
            this.encryptDocumentButton.Text = "&Encrypt Document";
            // 
            // restrictPermissionMenu
            // 
            this.restrictPermissionMenu.Description = "Grant people access with restricting their ability to edit, copy, and print.";
            this.restrictPermissionMenu.Items.Add(this.unrestrictedAccessToggleButton);
            this.restrictPermissionMenu.Items.Add(this.restrictedAccessToggleButton);
            this.restrictPermissionMenu.Items.Add(this.ribbonSeparator11);
            this.restrictPermissionMenu.Items.Add(this.manageCredentialsButton);
            this.restrictPermissionMenu.LargeImage = ((System.Drawing.Image)(resources.GetObject("restrictPermissionMenu.LargeImage")));
            this.restrictPermissionMenu.Name = "restrictPermissionMenu";
            this.restrictPermissionMenu.Text = "&Restrict Permission";
            // 
            // unrestrictedAccessToggleButton
            // 
            this.unrestrictedAccessToggleButton.CanDepress = false;
            this.unrestrictedAccessToggleButton.Name = "unrestrictedAccessToggleButton";
            this.unrestrictedAccessToggleButton.Pressed = true;
            this.unrestrictedAccessToggleButton.Text = "&Unrestricted Access";
            this.unrestrictedAccessToggleButton.ToggleGroupName = "accessGroup";
            // 
            // restrictedAccessToggleButton
            // 
            this.restrictedAccessToggleButton.CanDepress = false;
            this.restrictedAccessToggleButton.Name = "restrictedAccessToggleButton";
            this.restrictedAccessToggleButton.Text = "&Restricted Access";
            this.restrictedAccessToggleButton.ToggleGroupName = "accessGroup";
            // 
            // ribbonSeparator11
            // 
            this.ribbonSeparator11.Name = "ribbonSeparator11";
            // 
            // manageCredentialsButton
            // 
            this.manageCredentialsButton.Name = "manageCredentialsButton";
            this.manageCredentialsButton.Text = "&Manage Credentials";
            // 
            // addSignatureButton
            // 
            this.addSignatureButton.Description = "Insure the integrity of the document by adding an invisible digital signature.";
            this.addSignatureButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("addSignatureButton.LargeImage")));
            this.addSignatureButton.Name = "addSignatureButton";
            this.addSignatureButton.Text = "Add a Digital &Signature";
            // 
            // markAsFinalButton
            // 
            this.markAsFinalButton.Description = "Let readers know the document is final and make it read-only.";
            this.markAsFinalButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("markAsFinalButton.LargeImage")));
            this.markAsFinalButton.Name = "markAsFinalButton";
            this.markAsFinalButton.Text = "Mark as &Final";
            // 
            // ribbonSeparator10
            // 
            this.ribbonSeparator10.Name = "ribbonSeparator10";
            // 
            // closeButton
            // 
            this.closeButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("closeButton.LargeImage")));
            this.closeButton.Name = "closeButton";
            this.closeButton.Text = "&Close";
            // 
            // ribbonListItem1
            // 
            this.ribbonListItem1.AllowSelection = false;
            this.ribbonListItem1.Items.Add(this.recentDocumentsLabel);
            this.ribbonListItem1.Name = "ribbonListItem1";
            // 
            // recentDocumentsLabel
            // 
            this.recentDocumentsLabel.Name = "recentDocumentsLabel";
            this.recentDocumentsLabel.Text = "Recent Documents";
            // 
            // ribbonListItem2
            // 
            this.ribbonListItem2.Items.Add(this.ribbonSeparator12);
            this.ribbonListItem2.Name = "ribbonListItem2";
            // 
            // ribbonSeparator12
            // 
            this.ribbonSeparator12.Name = "ribbonSeparator12";
            // 
            // ribbonListItem3
            // 
            this.ribbonListItem3.Items.Add(this.rcListLabel1);
            this.ribbonListItem3.Items.Add(this.rcListPinButton1);
            this.ribbonListItem3.Name = "ribbonListItem3";
            // 
            // rcListLabel1
            // 
            this.rcListLabel1.Name = "rcListLabel1";
            this.rcListLabel1.Text = "&1  C# Language Specification.doc";
            // 
            // rcListPinButton1
            // 
            this.rcListPinButton1.KeyTip = "Y1";
            this.rcListPinButton1.Name = "rcListPinButton1";
            this.rcListPinButton1.Pressed = true;
            this.rcListPinButton1.SelectableInListItem = true;
            // 
            // ribbonListItem4
            // 
            this.ribbonListItem4.Items.Add(this.rcListLabel2);
            this.ribbonListItem4.Items.Add(this.rcListPinButton2);
            this.ribbonListItem4.Name = "ribbonListItem4";
            // 
            // rcListLabel2
            // 
            this.rcListLabel2.Name = "rcListLabel2";
            this.rcListLabel2.Text = "&2  Readme.doc";
            // 
            // rcListPinButton2
            // 
            this.rcListPinButton2.KeyTip = "Y2";
            this.rcListPinButton2.Name = "rcListPinButton2";
            this.rcListPinButton2.SelectableInListItem = true;
            // 
            // ribbonBottomToolBar1
            // 
            this.ribbonBottomToolBar1.Name = "ribbonBottomToolBar1";
            // 
            // configToolBar
            // 
            this.configToolBar.Items.Add(this.colorSchemeMenu);
            this.configToolBar.Items.Add(this.minimizeRibbonButton);
            this.configToolBar.Items.Add(this.expandRibbonButton);
            this.configToolBar.Items.Add(this.helpConfigButton);
            this.configToolBar.Name = "configToolBar";
            // 
            // colorSchemeMenu
            // 
            this.colorSchemeMenu.Items.Add(this.blue2007Button);
            this.colorSchemeMenu.Items.Add(this.silver2007Button);
            this.colorSchemeMenu.Items.Add(this.black2007Button);
            this.colorSchemeMenu.Items.Add(this.blue2010Button);
            this.colorSchemeMenu.Items.Add(this.silver2010Button);
            this.colorSchemeMenu.Items.Add(this.black2010Button);
            this.colorSchemeMenu.Items.Add(this.windows7Button);
            this.colorSchemeMenu.Items.Add(this.customButton);
            this.colorSchemeMenu.KeyTip = "S";
            this.colorSchemeMenu.Name = "colorSchemeMenu";
            this.colorSchemeMenu.SmallImage = ((System.Drawing.Image)(resources.GetObject("colorSchemeMenu.SmallImage")));
            this.colorSchemeMenu.Text = "Style";
            this.colorSchemeMenu.ToolTip = "Color Scheme";
            // 
            // blue2007Button
            // 
            this.blue2007Button.CanDepress = false;
            this.blue2007Button.KeyTip = "1";
            this.blue2007Button.Name = "blue2007Button";
            this.blue2007Button.Text = "Blue2007";
            this.blue2007Button.ToggleGroupName = "visualStyle";
            // 
            // silver2007Button
            // 
            this.silver2007Button.CanDepress = false;
            this.silver2007Button.KeyTip = "2";
            this.silver2007Button.Name = "silver2007Button";
            this.silver2007Button.Text = "Silver2007";
            this.silver2007Button.ToggleGroupName = "visualStyle";
            // 
            // black2007Button
            // 
            this.black2007Button.CanDepress = false;
            this.black2007Button.KeyTip = "3";
            this.black2007Button.Name = "black2007Button";
            this.black2007Button.Text = "Black2007";
            this.black2007Button.ToggleGroupName = "visualStyle";
            // 
            // blue2010Button
            // 
            this.blue2010Button.CanDepress = false;
            this.blue2010Button.KeyTip = "4";
            this.blue2010Button.Name = "blue2010Button";
            this.blue2010Button.Text = "Blue2010";
            this.blue2010Button.ToggleGroupName = "visualStyle";
            // 
            // silver2010Button
            // 
            this.silver2010Button.CanDepress = false;
            this.silver2010Button.KeyTip = "5";
            this.silver2010Button.Name = "silver2010Button";
            this.silver2010Button.Text = "Silver2010";
            this.silver2010Button.ToggleGroupName = "visualStyle";
            // 
            // black2010Button
            // 
            this.black2010Button.CanDepress = false;
            this.black2010Button.KeyTip = "6";
            this.black2010Button.Name = "black2010Button";
            this.black2010Button.Text = "Black2010";
            this.black2010Button.ToggleGroupName = "visualStyle";
            // 
            // windows7Button
            // 
            this.windows7Button.CanDepress = false;
            this.windows7Button.KeyTip = "7";
            this.windows7Button.Name = "windows7Button";
            this.windows7Button.Text = "Windows7";
            this.windows7Button.ToggleGroupName = "visualStyle";
            // 
            // customButton
            // 
            this.customButton.CanDepress = false;
            this.customButton.KeyTip = "8";
            this.customButton.Name = "customButton";
            this.customButton.Text = "Custom";
            this.customButton.ToggleGroupName = "visualStyle";
            // 
            // minimizeRibbonButton
            // 
            this.minimizeRibbonButton.KeyTip = "M";
            this.minimizeRibbonButton.Name = "minimizeRibbonButton";
            this.minimizeRibbonButton.ToolTip = "Minimize the Ribbon";
            this.minimizeRibbonButton.Click += new System.EventHandler(this.minimizeRibbonButton_Click);
            // 
            // expandRibbonButton
            // 
            this.expandRibbonButton.KeyTip = "M";
            this.expandRibbonButton.Name = "expandRibbonButton";
            this.expandRibbonButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("expandRibbonButton.SmallImage")));
            this.expandRibbonButton.ToolTip = "Expand the Ribbon";
            this.expandRibbonButton.Visible = false;
            // 
            // helpConfigButton
            // 
            this.helpConfigButton.Name = "helpConfigButton";
            this.helpConfigButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("helpConfigButton.SmallImage")));
            this.helpConfigButton.ToolTip = "Help";
            // 
            // rctgBlue
            // 
            this.rctgBlue.Color = C1.Win.Ribbon.ContextualTabColor.Blue;
            this.rctgBlue.Name = "rctgBlue";
            this.rctgBlue.Tabs.Add(this.rtBlue);
            this.rctgBlue.Text = "Blue";
            // 
            // rtBlue
            // 
            this.rtBlue.Name = "rtBlue";
            this.rtBlue.Text = "Blue";
            // 
            // rctgCyan
            // 
            this.rctgCyan.Color = C1.Win.Ribbon.ContextualTabColor.Cyan;
            this.rctgCyan.Name = "rctgCyan";
            this.rctgCyan.Tabs.Add(this.rtCyan);
            this.rctgCyan.Text = "Cyan";
            // 
            // rtCyan
            // 
            this.rtCyan.Name = "rtCyan";
            this.rtCyan.Text = "Cyan";
            // 
            // rctgGreen
            // 
            this.rctgGreen.Color = C1.Win.Ribbon.ContextualTabColor.Green;
            this.rctgGreen.Name = "rctgGreen";
            this.rctgGreen.Tabs.Add(this.rtGreen);
            this.rctgGreen.Text = "Green";
            // 
            // rtGreen
            // 
            this.rtGreen.Name = "rtGreen";
            this.rtGreen.Text = "Green";
            // 
            // rctgOrange
            // 
            this.rctgOrange.Name = "rctgOrange";
            this.rctgOrange.Tabs.Add(this.rtOrange);
            this.rctgOrange.Text = "Orange";
            // 
            // rtOrange
            // 
            this.rtOrange.Name = "rtOrange";
            this.rtOrange.Text = "Orange";
            // 
            // rctgRed
            // 
            this.rctgRed.Color = C1.Win.Ribbon.ContextualTabColor.Red;
            this.rctgRed.Name = "rctgRed";
            this.rctgRed.Tabs.Add(this.rtRed);
            this.rctgRed.Text = "Red";
            // 
            // rtRed
            // 
            this.rtRed.Name = "rtRed";
            this.rtRed.Text = "Red";
            // 
            // rctgViolet
            // 
            this.rctgViolet.Color = C1.Win.Ribbon.ContextualTabColor.Violet;
            this.rctgViolet.Name = "rctgViolet";
            this.rctgViolet.Tabs.Add(this.rtViolet);
            this.rctgViolet.Text = "Violet";
            // 
            // rtViolet
            // 
            this.rtViolet.Name = "rtViolet";
            this.rtViolet.Text = "Violet";
            // 
            // rctgYellow
            // 
            this.rctgYellow.Color = C1.Win.Ribbon.ContextualTabColor.Yellow;
            this.rctgYellow.Name = "rctgYellow";
            this.rctgYellow.Tabs.Add(this.rtYellow);
            this.rctgYellow.Text = "Yellow";
            // 
            // rtYellow
            // 
            this.rtYellow.Name = "rtYellow";
            this.rtYellow.Text = "Yellow";
            // 
            // rctgC1FlexGrid
            // 
            this.rctgC1FlexGrid.Color = C1.Win.Ribbon.ContextualTabColor.Blue;
            this.rctgC1FlexGrid.Name = "rctgC1FlexGrid";
            this.rctgC1FlexGrid.Tabs.Add(this.rtC1FlexGrid);
            this.rctgC1FlexGrid.Tag = "C1FlexGrid";
            this.rctgC1FlexGrid.Text = "C1FlexGrid";
            // 
            // rtC1FlexGrid
            // 
            this.rtC1FlexGrid.Groups.Add(this.rgCFGPreview);
            this.rtC1FlexGrid.Groups.Add(this.rgCFGView);
            this.rtC1FlexGrid.Groups.Add(this.rgCFGOptions);
            this.rtC1FlexGrid.KeyTip = "F";
            this.rtC1FlexGrid.Name = "rtC1FlexGrid";
            this.rtC1FlexGrid.Text = "C1FlexGrid";
            // 
            // rgCFGPreview
            // 
            this.rgCFGPreview.Items.Add(this.rbCFGRefresh);
            this.rgCFGPreview.Name = "rgCFGPreview";
            this.rgCFGPreview.Text = "Preview";
            // 
            // rbCFGRefresh
            // 
            this.rbCFGRefresh.LargeImage = global::GardeRel.Properties.Resources.refresh_32x32;
            this.rbCFGRefresh.Name = "rbCFGRefresh";
            this.rbCFGRefresh.Text = "Refresh";
            this.rbCFGRefresh.ToolTip = resources.GetString("rbCFGRefresh.ToolTip");
            this.rbCFGRefresh.Click += new System.EventHandler(this.rbRefresh1_Click);
            // 
            // rgCFGView
            // 
            this.rgCFGView.Items.Add(this.rglrCFGView);
            this.rgCFGView.Name = "rgCFGView";
            this.rgCFGView.Text = "View";
            // 
            // rglrCFGView
            // 
            this.rglrCFGView.Items.Add(this.rgiCFGViewNormal);
            this.rglrCFGView.Items.Add(this.rgiCFGViewTree);
            this.rglrCFGView.Items.Add(this.rgiCFGViewSubtotals);
            this.rglrCFGView.Name = "rglrCFGView";
            this.rglrCFGView.Text = "C1FlexGrid View";
            this.rglrCFGView.SelectedIndexChanged += new System.EventHandler(this.rglrCFGView_SelectedIndexChanged);
            // 
            // rgiCFGViewNormal
            // 
            this.rgiCFGViewNormal.Name = "rgiCFGViewNormal";
            this.rgiCFGViewNormal.Tag = "Normal";
            this.rgiCFGViewNormal.Text = "Normal";
            // 
            // rgiCFGViewTree
            // 
            this.rgiCFGViewTree.Name = "rgiCFGViewTree";
            this.rgiCFGViewTree.Tag = "Tree";
            this.rgiCFGViewTree.Text = "Tree";
            // 
            // rgiCFGViewSubtotals
            // 
            this.rgiCFGViewSubtotals.Name = "rgiCFGViewSubtotals";
            this.rgiCFGViewSubtotals.Tag = "Subtotals";
            this.rgiCFGViewSubtotals.Text = "Subtotals";
            // 
            // rgCFGOptions
            // 
            this.rgCFGOptions.Items.Add(this.rnbCFGFixedColCount);
            this.rgCFGOptions.Items.Add(this.rnbCFGFixedRowCount);
            this.rgCFGOptions.Items.Add(this.ribbonSeparator13);
            this.rgCFGOptions.Items.Add(this.rcbCFGSelectionMode);
            this.rgCFGOptions.Items.Add(this.rcbCFGFocusRect);
            this.rgCFGOptions.Items.Add(this.ribbonSeparator15);
            this.rgCFGOptions.Items.Add(this.rcbCFGShowCursor);
            this.rgCFGOptions.Name = "rgCFGOptions";
            this.rgCFGOptions.Text = "Options";
            // 
            // rnbCFGFixedColCount
            // 
            this.rnbCFGFixedColCount.Label = "Fixed column count:";
            this.rnbCFGFixedColCount.LabelWidth = 122;
            this.rnbCFGFixedColCount.Name = "rnbCFGFixedColCount";
            this.rnbCFGFixedColCount.ValueChanged += new System.EventHandler(this.rnbCFGFixedColCount_ValueChanged);
            // 
            // rnbCFGFixedRowCount
            // 
            this.rnbCFGFixedRowCount.Label = "Fixed row count:";
            this.rnbCFGFixedRowCount.LabelWidth = 122;
            this.rnbCFGFixedRowCount.Name = "rnbCFGFixedRowCount";
            this.rnbCFGFixedRowCount.ValueChanged += new System.EventHandler(this.rnbCFGFixedRowCount_ValueChanged);
            // 
            // ribbonSeparator13
            // 
            this.ribbonSeparator13.Name = "ribbonSeparator13";
            // 
            // rcbCFGSelectionMode
            // 
            this.rcbCFGSelectionMode.DropDownStyle = C1.Win.Ribbon.RibbonComboBoxStyle.DropDownList;
            this.rcbCFGSelectionMode.Label = "Selection mode:";
            this.rcbCFGSelectionMode.LabelWidth = 100;
            this.rcbCFGSelectionMode.Name = "rcbCFGSelectionMode";
            this.rcbCFGSelectionMode.SelectedIndexChanged += new System.EventHandler(this.rcbCFGSelectionMode_SelectedIndexChanged);
            // 
            // rcbCFGFocusRect
            // 
            this.rcbCFGFocusRect.DropDownStyle = C1.Win.Ribbon.RibbonComboBoxStyle.DropDownList;
            this.rcbCFGFocusRect.Label = "Focus Rect:";
            this.rcbCFGFocusRect.LabelWidth = 100;
            this.rcbCFGFocusRect.Name = "rcbCFGFocusRect";
            this.rcbCFGFocusRect.SelectedIndexChanged += new System.EventHandler(this.rcbCFGFocusRect_SelectedIndexChanged);
            // 
            // ribbonSeparator15
            // 
            this.ribbonSeparator15.Name = "ribbonSeparator15";
            // 
            // rcbCFGShowCursor
            // 
            this.rcbCFGShowCursor.Name = "rcbCFGShowCursor";
            this.rcbCFGShowCursor.Text = "Show Cursor";
            this.rcbCFGShowCursor.CheckedChanged += new System.EventHandler(this.rcbCFGShowCursor_CheckedChanged);
            // 
            // rctgC1TrueDBGrid
            // 
            this.rctgC1TrueDBGrid.Color = C1.Win.Ribbon.ContextualTabColor.Blue;
            this.rctgC1TrueDBGrid.Name = "rctgC1TrueDBGrid";
            this.rctgC1TrueDBGrid.Tabs.Add(this.rtC1TrueDBGrid);
            this.rctgC1TrueDBGrid.Tag = "C1TrueDBGrid";
            this.rctgC1TrueDBGrid.Text = "C1TrueDBGrid";
            // 
            // rtC1TrueDBGrid
            // 
            this.rtC1TrueDBGrid.Groups.Add(this.rgCTDBPreview);
            this.rtC1TrueDBGrid.Groups.Add(this.rgCTDBGView);
            this.rtC1TrueDBGrid.Groups.Add(this.rgCTDBGOptions);
            this.rtC1TrueDBGrid.Name = "rtC1TrueDBGrid";
            this.rtC1TrueDBGrid.Text = "C1TrueDBGrid";
            // 
            // rgCTDBPreview
            // 
            this.rgCTDBPreview.Items.Add(this.rbCTDBRefresh);
            this.rgCTDBPreview.Name = "rgCTDBPreview";
            this.rgCTDBPreview.Text = "Preview";
            // 
            // rbCTDBRefresh
            // 
            this.rbCTDBRefresh.LargeImage = global::GardeRel.Properties.Resources.refresh_32x32;
            this.rbCTDBRefresh.Name = "rbCTDBRefresh";
            this.rbCTDBRefresh.Text = "Refresh";
            this.rbCTDBRefresh.ToolTip = resources.GetString("rbCTDBRefresh.ToolTip");
            this.rbCTDBRefresh.Click += new System.EventHandler(this.rbRefresh1_Click);
            // 
            // rgCTDBGView
            // 
            this.rgCTDBGView.Items.Add(this.rglrCTDBGView);
            this.rgCTDBGView.Name = "rgCTDBGView";
            this.rgCTDBGView.Text = "View";
            // 
            // rglrCTDBGView
            // 
            this.rglrCTDBGView.Items.Add(this.rgiCTDBGViewNormal);
            this.rglrCTDBGView.Items.Add(this.rgiCTDBGViewInverted);
            this.rglrCTDBGView.Items.Add(this.rgiCTDBGViewForm);
            this.rglrCTDBGView.Items.Add(this.rgiCTDBGViewGroupBy);
            this.rglrCTDBGView.Items.Add(this.rgiCTDBGViewMultipleLines);
            this.rglrCTDBGView.Items.Add(this.rgiCTDBGViewHierarchical);
            this.rglrCTDBGView.Name = "rglrCTDBGView";
            this.rglrCTDBGView.Text = "Gallery";
            this.rglrCTDBGView.VisibleItems = 6;
            this.rglrCTDBGView.SelectedIndexChanged += new System.EventHandler(this.rglrCTDBGView_SelectedIndexChanged);
            // 
            // rgiCTDBGViewNormal
            // 
            this.rgiCTDBGViewNormal.Name = "rgiCTDBGViewNormal";
            this.rgiCTDBGViewNormal.Tag = "Normal";
            this.rgiCTDBGViewNormal.Text = "Normal";
            this.rgiCTDBGViewNormal.LargeImage = this.ilLarge.Images["NormalLarge.png"];
            // 
            // rgiCTDBGViewInverted
            // 
            this.rgiCTDBGViewInverted.Name = "rgiCTDBGViewInverted";
            this.rgiCTDBGViewInverted.Tag = "Inverted";
            this.rgiCTDBGViewInverted.Text = "Inverted";
            this.rgiCTDBGViewInverted.LargeImage = this.ilLarge.Images["InvertedLarge.png"];
            // 
            // rgiCTDBGViewForm
            // 
            this.rgiCTDBGViewForm.Name = "rgiCTDBGViewForm";
            this.rgiCTDBGViewForm.Tag = "Form";
            this.rgiCTDBGViewForm.Text = "Form";
            this.rgiCTDBGViewForm.LargeImage = this.ilLarge.Images["FormViewLarge.png"];
            // 
            // rgiCTDBGViewGroupBy
            // 
            this.rgiCTDBGViewGroupBy.Name = "rgiCTDBGViewGroupBy";
            this.rgiCTDBGViewGroupBy.Tag = "GroupBy";
            this.rgiCTDBGViewGroupBy.Text = "Grouped";
            this.rgiCTDBGViewGroupBy.LargeImage = this.ilLarge.Images["GroupByLarge.png"];
            // 
            // rgiCTDBGViewMultipleLines
            // 
            this.rgiCTDBGViewMultipleLines.Name = "rgiCTDBGViewMultipleLines";
            this.rgiCTDBGViewMultipleLines.Tag = "MultipleLines";
            this.rgiCTDBGViewMultipleLines.Text = "Multiple";
            this.rgiCTDBGViewMultipleLines.LargeImage = this.ilLarge.Images["MultilineLarge.png"];
            // 
            // rgiCTDBGViewHierarchical
            // 
            this.rgiCTDBGViewHierarchical.Name = "rgiCTDBGViewHierarchical";
            this.rgiCTDBGViewHierarchical.Tag = "Hierarchical";
            this.rgiCTDBGViewHierarchical.Text = "Hierarchical";
            this.rgiCTDBGViewHierarchical.LargeImage = this.ilLarge.Images["HierarchicalLarge.png"];
            // 
            // rgCTDBGOptions
            // 
            this.rgCTDBGOptions.Items.Add(this.rcbCTDBGShowCaption);
            this.rgCTDBGOptions.Items.Add(this.rcbCTDBGShowFilterBar);
            this.rgCTDBGOptions.Name = "rgCTDBGOptions";
            this.rgCTDBGOptions.Text = "Options";
            // 
            // rcbCTDBGShowCaption
            // 
            this.rcbCTDBGShowCaption.Name = "rcbCTDBGShowCaption";
            this.rcbCTDBGShowCaption.Text = "Show Caption";
            this.rcbCTDBGShowCaption.CheckedChanged += new System.EventHandler(this.rcbCTDBGShowCaption_CheckedChanged);
            // 
            // rcbCTDBGShowFilterBar
            // 
            this.rcbCTDBGShowFilterBar.Name = "rcbCTDBGShowFilterBar";
            this.rcbCTDBGShowFilterBar.Text = "Show Filter Bar";
            this.rcbCTDBGShowFilterBar.CheckedChanged += new System.EventHandler(this.rcbCTDBGShowFilterBar_CheckedChanged);
            // 
            // rctgC1Schedule
            // 
            this.rctgC1Schedule.Color = C1.Win.Ribbon.ContextualTabColor.Blue;
            this.rctgC1Schedule.Name = "rctgC1Schedule";
            this.rctgC1Schedule.Tabs.Add(this.rtC1Schedule);
            this.rctgC1Schedule.Tag = "C1Schedule";
            this.rctgC1Schedule.Text = "C1Schedule";
            // 
            // rtC1Schedule
            // 
            this.rtC1Schedule.Groups.Add(this.rgCSPreview);
            this.rtC1Schedule.Groups.Add(this.rgCSView);
            this.rtC1Schedule.Groups.Add(this.rgCSOptions);
            this.rtC1Schedule.Name = "rtC1Schedule";
            this.rtC1Schedule.Text = "C1Schedule";
            // 
            // rgCSPreview
            // 
            this.rgCSPreview.Items.Add(this.rbCSRefresh);
            this.rgCSPreview.Name = "rgCSPreview";
            this.rgCSPreview.Text = "Preview";
            // 
            // rbCSRefresh
            // 
            this.rbCSRefresh.LargeImage = global::GardeRel.Properties.Resources.refresh_32x32;
            this.rbCSRefresh.Name = "rbCSRefresh";
            this.rbCSRefresh.Text = "Refresh";
            this.rbCSRefresh.ToolTip = resources.GetString("rbCSRefresh.ToolTip");
            this.rbCSRefresh.Click += new System.EventHandler(this.rbRefresh1_Click);
            // 
            // rgCSView
            // 
            this.rgCSView.Items.Add(this.rglrCSView);
            this.rgCSView.Name = "rgCSView";
            this.rgCSView.Text = "View";
            // 
            // rglrCSView
            // 
            this.rglrCSView.Items.Add(this.rgiCSViewDay);
            this.rglrCSView.Items.Add(this.rgiCSViewWorkWeek);
            this.rglrCSView.Items.Add(this.rgiCSViewWeek);
            this.rglrCSView.Items.Add(this.rgiCSViewMonth);
            this.rglrCSView.Items.Add(this.rgiCSViewTimeLine);
            this.rglrCSView.Name = "rglrCSView";
            this.rglrCSView.Text = "Gallery";
            this.rglrCSView.VisibleItems = 5;
            this.rglrCSView.SelectedIndexChanged += new System.EventHandler(this.rglrCSView_SelectedIndexChanged);
            // 
            // rgiCSViewDay
            // 
            this.rgiCSViewDay.Name = "rgiCSViewDay";
            this.rgiCSViewDay.Tag = "DayView";
            this.rgiCSViewDay.Text = "Day";
            this.rgiCSViewDay.LargeImage = this.ilLarge.Images["DailyView.png"];
            // 
            // rgiCSViewWorkWeek
            // 
            this.rgiCSViewWorkWeek.Name = "rgiCSViewWorkWeek";
            this.rgiCSViewWorkWeek.Tag = "WorkWeekView";
            this.rgiCSViewWorkWeek.Text = "Work Week";
            this.rgiCSViewWorkWeek.LargeImage = this.ilLarge.Images["WorkWeek.png"];
            // 
            // rgiCSViewWeek
            // 
            this.rgiCSViewWeek.Name = "rgiCSViewWeek";
            this.rgiCSViewWeek.Tag = "WeekView";
            this.rgiCSViewWeek.Text = "Week";
            this.rgiCSViewWeek.LargeImage = this.ilLarge.Images["WeeklyView.png"];
            // 
            // rgiCSViewMonth
            // 
            this.rgiCSViewMonth.Name = "rgiCSViewMonth";
            this.rgiCSViewMonth.Tag = "MonthView";
            this.rgiCSViewMonth.Text = "Month";
            this.rgiCSViewMonth.LargeImage = this.ilLarge.Images["MonthlyView.png"];
            // 
            // rgiCSViewTimeLine
            // 
            this.rgiCSViewTimeLine.Name = "rgiCSViewTimeLine";
            this.rgiCSViewTimeLine.Tag = "TimeLineView";
            this.rgiCSViewTimeLine.Text = "Time Line";
            this.rgiCSViewTimeLine.LargeImage = this.ilLarge.Images["TimeScaleMenu.png"];
            // 
            // rgCSOptions
            // 
            this.rgCSOptions.Items.Add(this.rcbCSEnableGrouping);
            this.rgCSOptions.Items.Add(this.rcbCSOffice2003WeekView);
            this.rgCSOptions.Name = "rgCSOptions";
            this.rgCSOptions.Text = "Options";
            // 
            // rcbCSEnableGrouping
            // 
            this.rcbCSEnableGrouping.Name = "rcbCSEnableGrouping";
            this.rcbCSEnableGrouping.Text = "Enable Grouping";
            this.rcbCSEnableGrouping.CheckedChanged += new System.EventHandler(this.rcbCSEnableGrouping_CheckedChanged);
            // 
            // rcbCSOffice2003WeekView
            // 
            this.rcbCSOffice2003WeekView.Name = "rcbCSOffice2003WeekView";
            this.rcbCSOffice2003WeekView.Text = "Office 2003 Week View";
            this.rcbCSOffice2003WeekView.CheckedChanged += new System.EventHandler(this.rcbCSOffice2003WeekView_CheckedChanged);
            // 
            // rctgC1Chart
            // 
            this.rctgC1Chart.Color = C1.Win.Ribbon.ContextualTabColor.Blue;
            this.rctgC1Chart.Name = "rctgC1Chart";
            this.rctgC1Chart.Tabs.Add(this.rtC1Chart);
            this.rctgC1Chart.Tag = "C1Chart";
            this.rctgC1Chart.Text = "FlexChart";
            // 
            // rtC1Chart
            // 
            this.rtC1Chart.Groups.Add(this.rgCHPreview);
            this.rtC1Chart.Groups.Add(this.rgCHCommon);
            this.rtC1Chart.Groups.Add(this.rgCHChart2D);
            this.rtC1Chart.Groups.Add(this.rgCHChart3D);
            this.rtC1Chart.Name = "rtC1Chart";
            this.rtC1Chart.Text = "FlexChart";
            // 
            // rgCHPreview
            // 
            this.rgCHPreview.Items.Add(this.rbCHRefresh);
            this.rgCHPreview.Name = "rgCHPreview";
            this.rgCHPreview.Text = "Preview";
            // 
            // rbCHRefresh
            // 
            this.rbCHRefresh.LargeImage = global::GardeRel.Properties.Resources.refresh_32x32;
            this.rbCHRefresh.Name = "rbCHRefresh";
            this.rbCHRefresh.Text = "Refresh";
            this.rbCHRefresh.ToolTip = resources.GetString("rbCHRefresh.ToolTip");
            this.rbCHRefresh.Click += new System.EventHandler(this.rbRefresh1_Click);
            // 
            // rgCHCommon
            // 
            this.rgCHCommon.Items.Add(this.rcbCHVertical);
            this.rgCHCommon.Name = "rgCHCommon";
            this.rgCHCommon.Text = "Common";
            // 
            // rcbCHVertical
            // 
            this.rcbCHVertical.Name = "rcbCHVertical";
            this.rcbCHVertical.Text = "Show charts side by side";
            this.rcbCHVertical.CheckedChanged += new System.EventHandler(this.rcbCHVertical_CheckedChanged);
            // 
            // rgCHChart2D
            // 
            this.rgCHChart2D.Items.Add(this.rglrCHView2D);
            this.rgCHChart2D.Items.Add(this.rcbCHHeaderVisible2D);
            this.rgCHChart2D.Items.Add(this.rcbCHFooterVisible2D);
            this.rgCHChart2D.Items.Add(this.rcbCHLegendVisible2D);
            this.rgCHChart2D.Name = "rgCHChart2D";
            this.rgCHChart2D.Text = "FlexChart";
            // 
            // rglrCHView2D
            // 
            this.rglrCHView2D.Items.Add(this.rgiCHView2DXYPlot);
            this.rglrCHView2D.Items.Add(this.rgiCHView2DBar);
            this.rglrCHView2D.Items.Add(this.rgiCHView2DBar3D);
            this.rglrCHView2D.Name = "rglrCHView2D";
            this.rglrCHView2D.Text = "Gallery";
            this.rglrCHView2D.SelectedIndexChanged += new System.EventHandler(this.rglrCHView2D_SelectedIndexChanged);
            // 
            // rgiCHView2DXYPlot
            // 
            this.rgiCHView2DXYPlot.Name = "rgiCHView2DXYPlot";
            this.rgiCHView2DXYPlot.Tag = "Area";
            this.rgiCHView2DXYPlot.Text = "Area Chart";
            // 
            // rgiCHView2DBar
            // 
            this.rgiCHView2DBar.Name = "rgiCHView2DBar";
            this.rgiCHView2DBar.Tag = "Bar";
            this.rgiCHView2DBar.Text = "Bar Chart";
            // 
            // rgiCHView2DBar3D
            // 
            this.rgiCHView2DBar3D.Name = "rgiCHView2DBar3D";
            this.rgiCHView2DBar3D.Tag = "Scatter";
            this.rgiCHView2DBar3D.Text = "Scatter Chart";
            // 
            // rcbCHHeaderVisible2D
            // 
            this.rcbCHHeaderVisible2D.Name = "rcbCHHeaderVisible2D";
            this.rcbCHHeaderVisible2D.Text = "Show Header";
            this.rcbCHHeaderVisible2D.CheckedChanged += new System.EventHandler(this.rcbCHHeaderVisible2D_CheckedChanged);
            // 
            // rcbCHFooterVisible2D
            // 
            this.rcbCHFooterVisible2D.Name = "rcbCHFooterVisible2D";
            this.rcbCHFooterVisible2D.Text = "Show Footer";
            this.rcbCHFooterVisible2D.CheckedChanged += new System.EventHandler(this.rcbCHFooterVisible2D_CheckedChanged);
            // 
            // rcbCHLegendVisible2D
            // 
            this.rcbCHLegendVisible2D.Name = "rcbCHLegendVisible2D";
            this.rcbCHLegendVisible2D.Text = "Show Legend";
            this.rcbCHLegendVisible2D.CheckedChanged += new System.EventHandler(this.rcbCHLegendVisible2D_CheckedChanged);
            // 
            // rgCHChart3D
            // 
            this.rgCHChart3D.Items.Add(this.rglrCHView3D);
            this.rgCHChart3D.Items.Add(this.rcbCHHeaderVisible3D);
            this.rgCHChart3D.Items.Add(this.rcbCHFooterVisible3D);
            this.rgCHChart3D.Name = "rgCHChart3D";
            this.rgCHChart3D.Text = "FlexPie";
            // 
            // rglrCHView3D
            // 
            this.rglrCHView3D.Items.Add(this.rgiCHView3DBar);
            this.rglrCHView3D.Items.Add(this.rgiCHView3DScatter);
            this.rglrCHView3D.Name = "rglrCHView3D";
            this.rglrCHView3D.Text = "Gallery";
            this.rglrCHView3D.SelectedIndexChanged += new System.EventHandler(this.rglrCHView3D_SelectedIndexChanged);
            // 
            // rgiCHView3DBar
            // 
            this.rgiCHView3DBar.Name = "rgiCHView3DBar";
            this.rgiCHView3DBar.Tag = "Doughnut";
            this.rgiCHView3DBar.Text = "Doughnut";
            // 
            // rgiCHView3DScatter
            // 
            this.rgiCHView3DScatter.Name = "rgiCHView3DScatter";
            this.rgiCHView3DScatter.Tag = "Pie";
            this.rgiCHView3DScatter.Text = "Pie";
            // 
            // rcbCHHeaderVisible3D
            // 
            this.rcbCHHeaderVisible3D.Name = "rcbCHHeaderVisible3D";
            this.rcbCHHeaderVisible3D.Text = "Show Header";
            this.rcbCHHeaderVisible3D.CheckedChanged += new System.EventHandler(this.rcbCHHeaderVisible3D_CheckedChanged);
            // 
            // rcbCHFooterVisible3D
            // 
            this.rcbCHFooterVisible3D.Name = "rcbCHFooterVisible3D";
            this.rcbCHFooterVisible3D.Text = "Show Footer";
            this.rcbCHFooterVisible3D.CheckedChanged += new System.EventHandler(this.rcbCHFooterVisible3D_CheckedChanged);
            // 
            // qat
            // 
            this.qat.HotItemLinks.Add(this.newButton);
            this.qat.HotItemLinks.Add(this.openButton);
            this.qat.HotItemLinks.Add(this.saveButton);
            this.qat.HotItemLinks.Add(this.quickPrintButton);
            this.qat.HotItemLinks.Add(this.previewButton);
            this.qat.ItemLinks.Add(this.saveButton);
            this.qat.Name = "qat";
            this.qat.ToolTip = "Customize Quick Access Toolbar ";
            // 
            // undoSplitButton
            // 
            this.undoSplitButton.Name = "undoSplitButton";
            this.undoSplitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("undoSplitButton.SmallImage")));
            this.undoSplitButton.Text = "Undo";
            this.undoSplitButton.ToolTip = "Undo (Ctrl+Z)";
            // 
            // redoButton
            // 
            this.redoButton.Name = "redoButton";
            this.redoButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("redoButton.SmallImage")));
            this.redoButton.Text = "Redo";
            this.redoButton.ToolTip = "Redo (Ctrl+Y)";
            // 
            // homeTab
            // 
            this.homeTab.Groups.Add(this.rgPreview1);
            this.homeTab.Groups.Add(this.clipboardGroup);
            this.homeTab.Groups.Add(this.fontGroup);
            this.homeTab.Groups.Add(this.alignmentGroup);
            this.homeTab.KeyTip = "H";
            this.homeTab.Name = "homeTab";
            this.homeTab.Text = "HOME";
            // 
            // rgPreview1
            // 
            this.rgPreview1.Items.Add(this.rbRefresh1);
            this.rgPreview1.Name = "rgPreview1";
            this.rgPreview1.Text = "Preview";
            // 
            // rbRefresh1
            // 
            this.rbRefresh1.LargeImage = global::GardeRel.Properties.Resources.refresh_32x32;
            this.rbRefresh1.Name = "rbRefresh1";
            this.rbRefresh1.Text = "Refresh Preview";
            this.rbRefresh1.ToolTip = resources.GetString("rbRefresh1.ToolTip");
            this.rbRefresh1.Click += new System.EventHandler(this.rbRefresh1_Click);
            // 
            // clipboardGroup
            // 
            this.clipboardGroup.GroupKeyTip = "ZO";
            this.clipboardGroup.HasLauncherButton = true;
            this.clipboardGroup.Image = ((System.Drawing.Image)(resources.GetObject("clipboardGroup.Image")));
            this.clipboardGroup.Items.Add(this.pasteSplitButton);
            this.clipboardGroup.Items.Add(this.cutButton);
            this.clipboardGroup.Items.Add(this.copyButton);
            this.clipboardGroup.Items.Add(this.formatPainterButton);
            this.clipboardGroup.LauncherKeyTip = "FO";
            this.clipboardGroup.Name = "clipboardGroup";
            this.clipboardGroup.Text = "Clipboard";
            // 
            // pasteSplitButton
            // 
            this.pasteSplitButton.Items.Add(this.pasteButton);
            this.pasteSplitButton.Items.Add(this.pasteSpecialButton);
            this.pasteSplitButton.KeyTip = "V";
            this.pasteSplitButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("pasteSplitButton.LargeImage")));
            this.pasteSplitButton.Name = "pasteSplitButton";
            this.pasteSplitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("pasteSplitButton.SmallImage")));
            this.pasteSplitButton.SupportedGroupSizing = C1.Win.Ribbon.SupportedGroupSizing.LargeImageOnly;
            this.pasteSplitButton.Text = "Paste";
            this.pasteSplitButton.ToggleOnClick = true;
            // 
            // pasteButton
            // 
            this.pasteButton.KeyTip = "T";
            this.pasteButton.Name = "pasteButton";
            this.pasteButton.ShortcutKeyDisplayString = "UU";
            this.pasteButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("pasteButton.SmallImage")));
            this.pasteButton.Text = "Paste";
            // 
            // pasteSpecialButton
            // 
            this.pasteSpecialButton.KeyTip = "S";
            this.pasteSpecialButton.Name = "pasteSpecialButton";
            this.pasteSpecialButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("pasteSpecialButton.SmallImage")));
            this.pasteSpecialButton.Text = "Paste Special...";
            // 
            // cutButton
            // 
            this.cutButton.KeyTip = "X";
            this.cutButton.Name = "cutButton";
            this.cutButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.X)));
            this.cutButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("cutButton.SmallImage")));
            this.cutButton.Text = "Cut";
            this.cutButton.ToolTip = "Cut (Ctrl+X)";
            // 
            // copyButton
            // 
            this.copyButton.KeyTip = "C";
            this.copyButton.Name = "copyButton";
            this.copyButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.C)));
            this.copyButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("copyButton.SmallImage")));
            this.copyButton.Text = "Copy";
            this.copyButton.ToolTip = "Copy (Ctrl+C)";
            // 
            // formatPainterButton
            // 
            this.formatPainterButton.KeyTip = "FP";
            this.formatPainterButton.Name = "formatPainterButton";
            this.formatPainterButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("formatPainterButton.SmallImage")));
            this.formatPainterButton.Text = "Format Painter";
            this.formatPainterButton.ToolTip = "Format Painter";
            // 
            // fontGroup
            // 
            this.fontGroup.GroupKeyTip = "ZF";
            this.fontGroup.HasLauncherButton = true;
            this.fontGroup.Image = ((System.Drawing.Image)(resources.GetObject("fontGroup.Image")));
            this.fontGroup.Items.Add(this.ribbonToolBar1);
            this.fontGroup.Items.Add(this.ribbonToolBar2);
            this.fontGroup.LauncherKeyTip = "FN";
            this.fontGroup.LauncherToolTip = "Launcher Tooltip";
            this.fontGroup.Name = "fontGroup";
            this.fontGroup.Text = "Font";
            // 
            // ribbonToolBar1
            // 
            this.ribbonToolBar1.Items.Add(this.fontComboBox);
            this.ribbonToolBar1.Items.Add(this.fontSizeComboBox);
            this.ribbonToolBar1.Items.Add(this.ribbonSeparator2);
            this.ribbonToolBar1.Items.Add(this.growFontButton);
            this.ribbonToolBar1.Items.Add(this.shrinkFontButton);
            this.ribbonToolBar1.Items.Add(this.ribbonSeparator3);
            this.ribbonToolBar1.Items.Add(this.clearFormattingButton);
            this.ribbonToolBar1.Name = "ribbonToolBar1";
            // 
            // fontComboBox
            // 
            this.fontComboBox.GripHandleVisible = true;
            this.fontComboBox.KeyTip = "FF";
            this.fontComboBox.MaxDropDownItems = 16;
            this.fontComboBox.Name = "fontComboBox";
            this.fontComboBox.Text = "Arial";
            this.fontComboBox.TextAreaWidth = 90;
            this.fontComboBox.ToolTip = "Font";
            // 
            // fontSizeComboBox
            // 
            this.fontSizeComboBox.GripHandleVisible = true;
            this.fontSizeComboBox.Items.Add(this.size8Button);
            this.fontSizeComboBox.Items.Add(this.size9Button);
            this.fontSizeComboBox.Items.Add(this.size10Button);
            this.fontSizeComboBox.Items.Add(this.size11Button);
            this.fontSizeComboBox.Items.Add(this.size12Button);
            this.fontSizeComboBox.Items.Add(this.size14Button);
            this.fontSizeComboBox.Items.Add(this.size16Button);
            this.fontSizeComboBox.Items.Add(this.size18Button);
            this.fontSizeComboBox.Items.Add(this.size20Button);
            this.fontSizeComboBox.Items.Add(this.size22Button);
            this.fontSizeComboBox.Items.Add(this.size24Button);
            this.fontSizeComboBox.Items.Add(this.size26Button);
            this.fontSizeComboBox.Items.Add(this.size28Button);
            this.fontSizeComboBox.Items.Add(this.size36Button);
            this.fontSizeComboBox.Items.Add(this.size48Button);
            this.fontSizeComboBox.Items.Add(this.size72Button);
            this.fontSizeComboBox.KeyTip = "FS";
            this.fontSizeComboBox.MaxDropDownItems = 100;
            this.fontSizeComboBox.Name = "fontSizeComboBox";
            this.fontSizeComboBox.Text = "12";
            this.fontSizeComboBox.TextAreaWidth = 30;
            this.fontSizeComboBox.ToolTip = "Font Size";
            // 
            // size8Button
            // 
            this.size8Button.Name = "size8Button";
            this.size8Button.Text = "8";
            // 
            // size9Button
            // 
            this.size9Button.Name = "size9Button";
            this.size9Button.Text = "9";
            // 
            // size10Button
            // 
            this.size10Button.Name = "size10Button";
            this.size10Button.Text = "10";
            // 
            // size11Button
            // 
            this.size11Button.Name = "size11Button";
            this.size11Button.Text = "11";
            // 
            // size12Button
            // 
            this.size12Button.Name = "size12Button";
            this.size12Button.Text = "12";
            // 
            // size14Button
            // 
            this.size14Button.Name = "size14Button";
            this.size14Button.Text = "14";
            // 
            // size16Button
            // 
            this.size16Button.Name = "size16Button";
            this.size16Button.Text = "16";
            // 
            // size18Button
            // 
            this.size18Button.Name = "size18Button";
            this.size18Button.Text = "18";
            // 
            // size20Button
            // 
            this.size20Button.Name = "size20Button";
            this.size20Button.Text = "20";
            // 
            // size22Button
            // 
            this.size22Button.Name = "size22Button";
            this.size22Button.Text = "22";
            // 
            // size24Button
            // 
            this.size24Button.Name = "size24Button";
            this.size24Button.Text = "24";
            // 
            // size26Button
            // 
            this.size26Button.Name = "size26Button";
            this.size26Button.Text = "26";
            // 
            // size28Button
            // 
            this.size28Button.Name = "size28Button";
            this.size28Button.Text = "28";
            // 
            // size36Button
            // 
            this.size36Button.Name = "size36Button";
            this.size36Button.Text = "36";
            // 
            // size48Button
            // 
            this.size48Button.Name = "size48Button";
            this.size48Button.Text = "48";
            // 
            // size72Button
            // 
            this.size72Button.Name = "size72Button";
            this.size72Button.Text = "72";
            // 
            // ribbonSeparator2
            // 
            this.ribbonSeparator2.Name = "ribbonSeparator2";
            // 
            // growFontButton
            // 
            this.growFontButton.KeyTip = "FG";
            this.growFontButton.Name = "growFontButton";
            this.growFontButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("growFontButton.SmallImage")));
            this.growFontButton.ToolTip = "Grow Font";
            // 
            // shrinkFontButton
            // 
            this.shrinkFontButton.KeyTip = "FK";
            this.shrinkFontButton.Name = "shrinkFontButton";
            this.shrinkFontButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("shrinkFontButton.SmallImage")));
            this.shrinkFontButton.ToolTip = "Shrink Font";
            // 
            // ribbonSeparator3
            // 
            this.ribbonSeparator3.Name = "ribbonSeparator3";
            // 
            // clearFormattingButton
            // 
            this.clearFormattingButton.KeyTip = "E";
            this.clearFormattingButton.Name = "clearFormattingButton";
            this.clearFormattingButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("clearFormattingButton.SmallImage")));
            this.clearFormattingButton.ToolTip = "Clear Formatting";
            // 
            // ribbonToolBar2
            // 
            this.ribbonToolBar2.Items.Add(this.boldToggleButton);
            this.ribbonToolBar2.Items.Add(this.italicToggleButton);
            this.ribbonToolBar2.Items.Add(this.underlineSplitButton);
            this.ribbonToolBar2.Items.Add(this.subscriptToggleButton);
            this.ribbonToolBar2.Items.Add(this.superscriptToggleButton);
            this.ribbonToolBar2.Items.Add(this.changeCaseMenu);
            this.ribbonToolBar2.Items.Add(this.ribbonSeparator4);
            this.ribbonToolBar2.Items.Add(this.highlightColorSplitButton);
            this.ribbonToolBar2.Items.Add(this.fontColorPicker);
            this.ribbonToolBar2.Name = "ribbonToolBar2";
            // 
            // boldToggleButton
            // 
            this.boldToggleButton.KeyTip = "1";
            this.boldToggleButton.Name = "boldToggleButton";
            this.boldToggleButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.B)));
            this.boldToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("boldToggleButton.SmallImage")));
            this.boldToggleButton.ToolTip = "Bold";
            // 
            // italicToggleButton
            // 
            this.italicToggleButton.KeyTip = "2";
            this.italicToggleButton.Name = "italicToggleButton";
            this.italicToggleButton.ShortcutKeys = ((System.Windows.Forms.Keys)((System.Windows.Forms.Keys.Control | System.Windows.Forms.Keys.I)));
            this.italicToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("italicToggleButton.SmallImage")));
            this.italicToggleButton.ToolTip = "Italic";
            // 
            // underlineSplitButton
            // 
            this.underlineSplitButton.KeyTip = "3";
            this.underlineSplitButton.Name = "underlineSplitButton";
            this.underlineSplitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("underlineSplitButton.SmallImage")));
            this.underlineSplitButton.ToolTip = "Underline";
            // 
            // subscriptToggleButton
            // 
            this.subscriptToggleButton.KeyTip = "5";
            this.subscriptToggleButton.Name = "subscriptToggleButton";
            this.subscriptToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("subscriptToggleButton.SmallImage")));
            this.subscriptToggleButton.ToggleGroupName = "scriptsGroup";
            this.subscriptToggleButton.ToolTip = "Subscript";
            // 
            // superscriptToggleButton
            // 
            this.superscriptToggleButton.KeyTip = "6";
            this.superscriptToggleButton.Name = "superscriptToggleButton";
            this.superscriptToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("superscriptToggleButton.SmallImage")));
            this.superscriptToggleButton.ToggleGroupName = "scriptsGroup";
            this.superscriptToggleButton.ToolTip = "Superscript";
            // 
            // changeCaseMenu
            // 
            this.changeCaseMenu.Items.Add(this.caseMenuOption1);
            this.changeCaseMenu.Items.Add(this.caseMenuOption2);
            this.changeCaseMenu.Items.Add(this.caseMenuOption3);
            this.changeCaseMenu.Items.Add(this.caseMenuOption4);
            this.changeCaseMenu.Items.Add(this.caseMenuOption5);
            this.changeCaseMenu.Items.Add(this.ribbonSeparator16);
            this.changeCaseMenu.Items.Add(this.ribbonButton4);
            this.changeCaseMenu.KeyTip = "7";
            this.changeCaseMenu.Name = "changeCaseMenu";
            this.changeCaseMenu.SmallImage = ((System.Drawing.Image)(resources.GetObject("changeCaseMenu.SmallImage")));
            this.changeCaseMenu.ToolTip = "Change Case";
            // 
            // caseMenuOption1
            // 
            this.caseMenuOption1.Name = "caseMenuOption1";
            this.caseMenuOption1.Text = "&Sentence case.";
            // 
            // caseMenuOption2
            // 
            this.caseMenuOption2.Name = "caseMenuOption2";
            this.caseMenuOption2.Text = "&lowercase";
            // 
            // caseMenuOption3
            // 
            this.caseMenuOption3.Name = "caseMenuOption3";
            this.caseMenuOption3.Text = "&UPPERCASE";
            // 
            // caseMenuOption4
            // 
            this.caseMenuOption4.Name = "caseMenuOption4";
            this.caseMenuOption4.Text = "&Capitalize Each Word";
            // 
            // caseMenuOption5
            // 
            this.caseMenuOption5.Name = "caseMenuOption5";
            this.caseMenuOption5.Text = "&tOGGLE cASE";
            // 
            // ribbonSeparator16
            // 
            this.ribbonSeparator16.Name = "ribbonSeparator16";
            // 
            // ribbonButton4
            // 
            this.ribbonButton4.Name = "ribbonButton4";
            this.ribbonButton4.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton4.SmallImage")));
            this.ribbonButton4.Text = "Button";
            // 
            // ribbonSeparator4
            // 
            this.ribbonSeparator4.Name = "ribbonSeparator4";
            // 
            // highlightColorSplitButton
            // 
            this.highlightColorSplitButton.Items.Add(this.highlightTextColorPickerItem);
            this.highlightColorSplitButton.Items.Add(this.ribbonSeparator14);
            this.highlightColorSplitButton.Items.Add(this.noColorToggleButton);
            this.highlightColorSplitButton.KeyTip = "I";
            this.highlightColorSplitButton.Name = "highlightColorSplitButton";
            this.highlightColorSplitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("highlightColorSplitButton.SmallImage")));
            this.highlightColorSplitButton.ToolTip = "Text Highlight Color";
            // 
            // highlightTextColorPickerItem
            // 
            this.highlightTextColorPickerItem.Name = "highlightTextColorPickerItem";
            // 
            // ribbonSeparator14
            // 
            this.ribbonSeparator14.Name = "ribbonSeparator14";
            // 
            // noColorToggleButton
            // 
            this.noColorToggleButton.Name = "noColorToggleButton";
            this.noColorToggleButton.Text = "&No Color";
            // 
            // fontColorPicker
            // 
            this.fontColorPicker.KeyTip = "FC";
            this.fontColorPicker.Name = "fontColorPicker";
            this.fontColorPicker.SmallImage = ((System.Drawing.Image)(resources.GetObject("fontColorPicker.SmallImage")));
            this.fontColorPicker.ToolTip = "Font Color";
            // 
            // alignmentGroup
            // 
            this.alignmentGroup.GroupKeyTip = "ZA";
            this.alignmentGroup.HasLauncherButton = true;
            this.alignmentGroup.Image = ((System.Drawing.Image)(resources.GetObject("alignmentGroup.Image")));
            this.alignmentGroup.Items.Add(this.ribbonToolBar3);
            this.alignmentGroup.Items.Add(this.ribbonToolBar4);
            this.alignmentGroup.Items.Add(this.ribbonSeparator7);
            this.alignmentGroup.Items.Add(this.wrapTextToggleButton);
            this.alignmentGroup.Items.Add(this.mergeSplitButton);
            this.alignmentGroup.LauncherKeyTip = "FA";
            this.alignmentGroup.Name = "alignmentGroup";
            this.alignmentGroup.Text = "Alignment";
            // 
            // ribbonToolBar3
            // 
            this.ribbonToolBar3.Items.Add(this.topAlignToggleButton);
            this.ribbonToolBar3.Items.Add(this.middleAlignToggleButton);
            this.ribbonToolBar3.Items.Add(this.bottomAlignToggleButton);
            this.ribbonToolBar3.Items.Add(this.ribbonSeparator5);
            this.ribbonToolBar3.Items.Add(this.orientationMenu);
            this.ribbonToolBar3.Name = "ribbonToolBar3";
            // 
            // topAlignToggleButton
            // 
            this.topAlignToggleButton.KeyTip = "AT";
            this.topAlignToggleButton.Name = "topAlignToggleButton";
            this.topAlignToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("topAlignToggleButton.SmallImage")));
            this.topAlignToggleButton.ToggleGroupName = "verticalAlign";
            this.topAlignToggleButton.ToolTip = "Top Align";
            // 
            // middleAlignToggleButton
            // 
            this.middleAlignToggleButton.KeyTip = "AM";
            this.middleAlignToggleButton.Name = "middleAlignToggleButton";
            this.middleAlignToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("middleAlignToggleButton.SmallImage")));
            this.middleAlignToggleButton.ToggleGroupName = "verticalAlign";
            this.middleAlignToggleButton.ToolTip = "Middle Align";
            // 
            // bottomAlignToggleButton
            // 
            this.bottomAlignToggleButton.KeyTip = "AB";
            this.bottomAlignToggleButton.Name = "bottomAlignToggleButton";
            this.bottomAlignToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("bottomAlignToggleButton.SmallImage")));
            this.bottomAlignToggleButton.ToggleGroupName = "verticalAlign";
            this.bottomAlignToggleButton.ToolTip = "Bottom Align";
            // 
            // ribbonSeparator5
            // 
            this.ribbonSeparator5.Name = "ribbonSeparator5";
            // 
            // orientationMenu
            // 
            this.orientationMenu.KeyTip = "FQ";
            this.orientationMenu.Name = "orientationMenu";
            this.orientationMenu.SmallImage = ((System.Drawing.Image)(resources.GetObject("orientationMenu.SmallImage")));
            this.orientationMenu.ToolTip = "Orientation";
            // 
            // ribbonToolBar4
            // 
            this.ribbonToolBar4.Items.Add(this.alignLeftToggleButton);
            this.ribbonToolBar4.Items.Add(this.centerToggleButton);
            this.ribbonToolBar4.Items.Add(this.alignRightToggleButton);
            this.ribbonToolBar4.Items.Add(this.ribbonSeparator6);
            this.ribbonToolBar4.Items.Add(this.decreaseIndentButton);
            this.ribbonToolBar4.Items.Add(this.increaseIndentButton);
            this.ribbonToolBar4.Name = "ribbonToolBar4";
            // 
            // alignLeftToggleButton
            // 
            this.alignLeftToggleButton.KeyTip = "AL";
            this.alignLeftToggleButton.Name = "alignLeftToggleButton";
            this.alignLeftToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("alignLeftToggleButton.SmallImage")));
            this.alignLeftToggleButton.ToggleGroupName = "horzAlign";
            this.alignLeftToggleButton.ToolTip = "Align Text Left";
            // 
            // centerToggleButton
            // 
            this.centerToggleButton.KeyTip = "AC";
            this.centerToggleButton.Name = "centerToggleButton";
            this.centerToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("centerToggleButton.SmallImage")));
            this.centerToggleButton.ToggleGroupName = "horzAlign";
            this.centerToggleButton.ToolTip = "Center";
            // 
            // alignRightToggleButton
            // 
            this.alignRightToggleButton.KeyTip = "AR";
            this.alignRightToggleButton.Name = "alignRightToggleButton";
            this.alignRightToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("alignRightToggleButton.SmallImage")));
            this.alignRightToggleButton.ToggleGroupName = "horzAlign";
            this.alignRightToggleButton.ToolTip = "Align Text Right";
            // 
            // ribbonSeparator6
            // 
            this.ribbonSeparator6.Name = "ribbonSeparator6";
            // 
            // decreaseIndentButton
            // 
            this.decreaseIndentButton.KeyTip = "AO";
            this.decreaseIndentButton.Name = "decreaseIndentButton";
            this.decreaseIndentButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("decreaseIndentButton.SmallImage")));
            this.decreaseIndentButton.ToolTip = "Decrease Indent";
            // 
            // increaseIndentButton
            // 
            this.increaseIndentButton.KeyTip = "AI";
            this.increaseIndentButton.Name = "increaseIndentButton";
            this.increaseIndentButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("increaseIndentButton.SmallImage")));
            this.increaseIndentButton.ToolTip = "Increase Indent";
            // 
            // ribbonSeparator7
            // 
            this.ribbonSeparator7.Name = "ribbonSeparator7";
            // 
            // wrapTextToggleButton
            // 
            this.wrapTextToggleButton.KeyTip = "W";
            this.wrapTextToggleButton.Name = "wrapTextToggleButton";
            this.wrapTextToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("wrapTextToggleButton.SmallImage")));
            this.wrapTextToggleButton.Text = "Wrap Text";
            this.wrapTextToggleButton.ToolTip = "Wrap Text";
            // 
            // mergeSplitButton
            // 
            this.mergeSplitButton.Items.Add(this.mergeAndCenterButton);
            this.mergeSplitButton.Items.Add(this.mergeCellsButton);
            this.mergeSplitButton.Items.Add(this.unmergeCellsButton);
            this.mergeSplitButton.KeyTip = "M";
            this.mergeSplitButton.Name = "mergeSplitButton";
            this.mergeSplitButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("mergeSplitButton.SmallImage")));
            this.mergeSplitButton.Text = "Merge && Center";
            this.mergeSplitButton.ToolTip = "Merge && Center";
            // 
            // mergeAndCenterButton
            // 
            this.mergeAndCenterButton.Name = "mergeAndCenterButton";
            this.mergeAndCenterButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("mergeAndCenterButton.SmallImage")));
            this.mergeAndCenterButton.Text = "Merge && &Center";
            // 
            // mergeCellsButton
            // 
            this.mergeCellsButton.Name = "mergeCellsButton";
            this.mergeCellsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("mergeCellsButton.SmallImage")));
            this.mergeCellsButton.Text = "&Merge Cells";
            // 
            // unmergeCellsButton
            // 
            this.unmergeCellsButton.Name = "unmergeCellsButton";
            this.unmergeCellsButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("unmergeCellsButton.SmallImage")));
            this.unmergeCellsButton.Text = "&Unmerge Cells";
            // 
            // viewTab
            // 
            this.viewTab.Groups.Add(this.rgPreview2);
            this.viewTab.Groups.Add(this.viewsGroup);
            this.viewTab.Groups.Add(this.hideShowGroup);
            this.viewTab.Groups.Add(this.zoomGroup);
            this.viewTab.Groups.Add(this.windowGroup);
            this.viewTab.Groups.Add(this.appMenuGroup);
            this.viewTab.KeyTip = "W";
            this.viewTab.Name = "viewTab";
            this.viewTab.Text = "VIEW";
            // 
            // rgPreview2
            // 
            this.rgPreview2.Items.Add(this.rbRefresh2);
            this.rgPreview2.Name = "rgPreview2";
            this.rgPreview2.Text = "Preview";
            // 
            // rbRefresh2
            // 
            this.rbRefresh2.LargeImage = global::GardeRel.Properties.Resources.refresh_32x32;
            this.rbRefresh2.Name = "rbRefresh2";
            this.rbRefresh2.Text = "Refresh";
            this.rbRefresh2.ToolTip = resources.GetString("rbRefresh2.ToolTip");
            this.rbRefresh2.Click += new System.EventHandler(this.rbRefresh1_Click);
            // 
            // viewsGroup
            // 
            this.viewsGroup.GroupKeyTip = "ZV";
            this.viewsGroup.Image = ((System.Drawing.Image)(resources.GetObject("viewsGroup.Image")));
            this.viewsGroup.Items.Add(this.printLayoutToggleButton);
            this.viewsGroup.Items.Add(this.fullScreenToggleButton);
            this.viewsGroup.Name = "viewsGroup";
            this.viewsGroup.Text = "Document Views";
            // 
            // printLayoutToggleButton
            // 
            this.printLayoutToggleButton.KeyTip = "P";
            this.printLayoutToggleButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("printLayoutToggleButton.LargeImage")));
            this.printLayoutToggleButton.Name = "printLayoutToggleButton";
            this.printLayoutToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("printLayoutToggleButton.SmallImage")));
            this.printLayoutToggleButton.SupportedGroupSizing = C1.Win.Ribbon.SupportedGroupSizing.LargeImageOnly;
            this.printLayoutToggleButton.Text = "Print Layout";
            this.printLayoutToggleButton.ToggleGroupName = "viewsGroup";
            // 
            // fullScreenToggleButton
            // 
            this.fullScreenToggleButton.KeyTip = "F";
            this.fullScreenToggleButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("fullScreenToggleButton.LargeImage")));
            this.fullScreenToggleButton.Name = "fullScreenToggleButton";
            this.fullScreenToggleButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("fullScreenToggleButton.SmallImage")));
            this.fullScreenToggleButton.SupportedGroupSizing = C1.Win.Ribbon.SupportedGroupSizing.LargeImageOnly;
            this.fullScreenToggleButton.Text = "Full Screen Reading";
            this.fullScreenToggleButton.ToggleGroupName = "viewsGroup";
            // 
            // hideShowGroup
            // 
            this.hideShowGroup.GroupKeyTip = "ZS";
            this.hideShowGroup.Image = ((System.Drawing.Image)(resources.GetObject("hideShowGroup.Image")));
            this.hideShowGroup.Items.Add(this.rulerCheckBox);
            this.hideShowGroup.Items.Add(this.gridlinesCheckBox);
            this.hideShowGroup.Items.Add(this.messageBarCheckBox);
            this.hideShowGroup.Name = "hideShowGroup";
            this.hideShowGroup.Text = "Hide/Show";
            // 
            // rulerCheckBox
            // 
            this.rulerCheckBox.KeyTip = "R";
            this.rulerCheckBox.Name = "rulerCheckBox";
            this.rulerCheckBox.Text = "Ruler";
            // 
            // gridlinesCheckBox
            // 
            this.gridlinesCheckBox.KeyTip = "G";
            this.gridlinesCheckBox.Name = "gridlinesCheckBox";
            this.gridlinesCheckBox.SmallImage = ((System.Drawing.Image)(resources.GetObject("gridlinesCheckBox.SmallImage")));
            this.gridlinesCheckBox.Text = "Gridlines";
            // 
            // messageBarCheckBox
            // 
            this.messageBarCheckBox.Enabled = false;
            this.messageBarCheckBox.KeyTip = "M";
            this.messageBarCheckBox.Name = "messageBarCheckBox";
            this.messageBarCheckBox.Text = "Message Bar";
            // 
            // zoomGroup
            // 
            this.zoomGroup.GroupKeyTip = "ZZ";
            this.zoomGroup.Image = ((System.Drawing.Image)(resources.GetObject("zoomGroup.Image")));
            this.zoomGroup.Items.Add(this.zoomButton);
            this.zoomGroup.Items.Add(this.onePageButton);
            this.zoomGroup.Items.Add(this.twoPagesButton);
            this.zoomGroup.Items.Add(this.pageWidthButton);
            this.zoomGroup.Name = "zoomGroup";
            this.zoomGroup.Text = "Zoom";
            // 
            // zoomButton
            // 
            this.zoomButton.KeyTip = "Q";
            this.zoomButton.LargeImage = ((System.Drawing.Image)(resources.GetObject("zoomButton.LargeImage")));
            this.zoomButton.Name = "zoomButton";
            this.zoomButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("zoomButton.SmallImage")));
            this.zoomButton.SupportedGroupSizing = C1.Win.Ribbon.SupportedGroupSizing.LargeImageOnly;
            this.zoomButton.Text = "Zoom";
            this.zoomButton.ToolTip = "Zoom";
            // 
            // onePageButton
            // 
            this.onePageButton.KeyTip = "1";
            this.onePageButton.Name = "onePageButton";
            this.onePageButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("onePageButton.SmallImage")));
            this.onePageButton.Text = "One Page";
            // 
            // twoPagesButton
            // 
            this.twoPagesButton.KeyTip = "2";
            this.twoPagesButton.Name = "twoPagesButton";
            this.twoPagesButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("twoPagesButton.SmallImage")));
            this.twoPagesButton.Text = "Two Pages";
            // 
            // pageWidthButton
            // 
            this.pageWidthButton.KeyTip = "I";
            this.pageWidthButton.Name = "pageWidthButton";
            this.pageWidthButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("pageWidthButton.SmallImage")));
            this.pageWidthButton.Text = "Page Width";
            // 
            // windowGroup
            // 
            this.windowGroup.GroupKeyTip = "ZW";
            this.windowGroup.Image = ((System.Drawing.Image)(resources.GetObject("windowGroup.Image")));
            this.windowGroup.Items.Add(this.newWindowButton);
            this.windowGroup.Items.Add(this.arrangeAllButton);
            this.windowGroup.Items.Add(this.splitWindowButton);
            this.windowGroup.Items.Add(this.ribbonSeparator8);
            this.windowGroup.Items.Add(this.switchWindowsMenu);
            this.windowGroup.Name = "windowGroup";
            this.windowGroup.Text = "Window";
            // 
            // newWindowButton
            // 
            this.newWindowButton.KeyTip = "N";
            this.newWindowButton.Name = "newWindowButton";
            this.newWindowButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("newWindowButton.SmallImage")));
            this.newWindowButton.Text = "New Window";
            // 
            // arrangeAllButton
            // 
            this.arrangeAllButton.KeyTip = "A";
            this.arrangeAllButton.Name = "arrangeAllButton";
            this.arrangeAllButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("arrangeAllButton.SmallImage")));
            this.arrangeAllButton.Text = "Arrange All";
            // 
            // splitWindowButton
            // 
            this.splitWindowButton.KeyTip = "S";
            this.splitWindowButton.Name = "splitWindowButton";
            this.splitWindowButton.SmallImage = ((System.Drawing.Image)(resources.GetObject("splitWindowButton.SmallImage")));
            this.splitWindowButton.Text = "Split";
            this.splitWindowButton.ToolTip = "Split Window";
            // 
            // ribbonSeparator8
            // 
            this.ribbonSeparator8.Name = "ribbonSeparator8";
            // 
            // switchWindowsMenu
            // 
            this.switchWindowsMenu.Enabled = false;
            this.switchWindowsMenu.KeyTip = "W";
            this.switchWindowsMenu.LargeImage = ((System.Drawing.Image)(resources.GetObject("switchWindowsMenu.LargeImage")));
            this.switchWindowsMenu.Name = "switchWindowsMenu";
            this.switchWindowsMenu.SmallImage = ((System.Drawing.Image)(resources.GetObject("switchWindowsMenu.SmallImage")));
            this.switchWindowsMenu.SupportedGroupSizing = C1.Win.Ribbon.SupportedGroupSizing.LargeImageOnly;
            this.switchWindowsMenu.Text = "Switch Windows";
            // 
            // appMenuGroup
            // 
            this.appMenuGroup.GroupKeyTip = "ZA";
            this.appMenuGroup.Items.Add(this.wholeFormToggleButton);
            this.appMenuGroup.Items.Add(this.dropDownToggleButton);
            this.appMenuGroup.Name = "appMenuGroup";
            this.appMenuGroup.Text = "AppMenu";
            // 
            // wholeFormToggleButton
            // 
            this.wholeFormToggleButton.KeyTip = "WF";
            this.wholeFormToggleButton.Name = "wholeFormToggleButton";
            this.wholeFormToggleButton.Text = "Whole Form";
            this.wholeFormToggleButton.ToggleGroupName = "AppMenuAppearance";
            this.wholeFormToggleButton.ToolTip = "Whole Form Appearance";
            this.wholeFormToggleButton.Click += new System.EventHandler(this.wholeFormToggleButton_Click);
            // 
            // dropDownToggleButton
            // 
            this.dropDownToggleButton.KeyTip = "DD";
            this.dropDownToggleButton.Name = "dropDownToggleButton";
            this.dropDownToggleButton.Text = "Drop Down";
            this.dropDownToggleButton.ToggleGroupName = "AppMenuAppearance";
            this.dropDownToggleButton.ToolTip = "Drop Down Appearance";
            this.dropDownToggleButton.Pressed = true;
            this.dropDownToggleButton.Click += new System.EventHandler(this.dropDownToggleButton_Click);
            // 
            // rtControls
            // 
            this.rtControls.Groups.Add(this.rgPreview3);
            this.rtControls.Groups.Add(this.rgControlsNormal);
            this.rtControls.Groups.Add(this.rgControlsDisabled);
            this.rtControls.Name = "rtControls";
            this.rtControls.Text = "CONTROLS";
            // 
            // rgPreview3
            // 
            this.rgPreview3.Items.Add(this.rbRefresh3);
            this.rgPreview3.Name = "rgPreview3";
            this.rgPreview3.Text = "Preview";
            // 
            // rbRefresh3
            // 
            this.rbRefresh3.LargeImage = global::GardeRel.Properties.Resources.refresh_32x32;
            this.rbRefresh3.Name = "rbRefresh3";
            this.rbRefresh3.Text = "Refresh Preview";
            this.rbRefresh3.ToolTip = resources.GetString("rbRefresh3.ToolTip");
            this.rbRefresh3.Click += new System.EventHandler(this.rbRefresh1_Click);
            // 
            // rgControlsNormal
            // 
            this.rgControlsNormal.Items.Add(this.ribbonButton2);
            this.rgControlsNormal.Items.Add(this.ribbonButton3);
            this.rgControlsNormal.Items.Add(this.ribbonToolBar5);
            this.rgControlsNormal.Items.Add(this.ribbonColorPicker1);
            this.rgControlsNormal.Items.Add(this.ribbonSplitButton1);
            this.rgControlsNormal.Items.Add(this.ribbonSeparator17);
            this.rgControlsNormal.Items.Add(this.ribbonCheckBox1);
            this.rgControlsNormal.Items.Add(this.ribbonCheckBox2);
            this.rgControlsNormal.Items.Add(this.ribbonSeparator18);
            this.rgControlsNormal.Items.Add(this.ribbonComboBox1);
            this.rgControlsNormal.Items.Add(this.ribbonDatePicker1);
            this.rgControlsNormal.Items.Add(this.ribbonNumericBox1);
            this.rgControlsNormal.Items.Add(this.ribbonTextBox1);
            this.rgControlsNormal.Items.Add(this.ribbonTimePicker1);
            this.rgControlsNormal.Items.Add(this.ribbonSeparator19);
            this.rgControlsNormal.Items.Add(this.ribbonProgressBar1);
            this.rgControlsNormal.Items.Add(this.ribbonTrackBar2);
            this.rgControlsNormal.Name = "rgControlsNormal";
            this.rgControlsNormal.Text = "Normal State";
            // 
            // ribbonButton2
            // 
            this.ribbonButton2.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton2.LargeImage")));
            this.ribbonButton2.Name = "ribbonButton2";
            this.ribbonButton2.Text = "Large Button";
            // 
            // ribbonButton3
            // 
            this.ribbonButton3.Name = "ribbonButton3";
            this.ribbonButton3.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton3.SmallImage")));
            this.ribbonButton3.Text = "Small Button";
            // 
            // ribbonToolBar5
            // 
            this.ribbonToolBar5.Items.Add(this.ribbonToggleButton4);
            this.ribbonToolBar5.Items.Add(this.ribbonToggleButton5);
            this.ribbonToolBar5.Items.Add(this.ribbonToggleButton6);
            this.ribbonToolBar5.Name = "ribbonToolBar5";
            // 
            // ribbonToggleButton4
            // 
            this.ribbonToggleButton4.Name = "ribbonToggleButton4";
            this.ribbonToggleButton4.Pressed = true;
            this.ribbonToggleButton4.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButton4.SmallImage")));
            this.ribbonToggleButton4.ToggleGroupName = "2";
            // 
            // ribbonToggleButton5
            // 
            this.ribbonToggleButton5.Name = "ribbonToggleButton5";
            this.ribbonToggleButton5.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButton5.SmallImage")));
            this.ribbonToggleButton5.ToggleGroupName = "2";
            // 
            // ribbonToggleButton6
            // 
            this.ribbonToggleButton6.Name = "ribbonToggleButton6";
            this.ribbonToggleButton6.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButton6.SmallImage")));
            this.ribbonToggleButton6.ToggleGroupName = "2";
            // 
            // ribbonColorPicker1
            // 
            this.ribbonColorPicker1.Name = "ribbonColorPicker1";
            this.ribbonColorPicker1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonColorPicker1.SmallImage")));
            // 
            // ribbonSplitButton1
            // 
            this.ribbonSplitButton1.Items.Add(this.ribbonButton5);
            this.ribbonSplitButton1.Items.Add(this.ribbonButton6);
            this.ribbonSplitButton1.Items.Add(this.ribbonButton7);
            this.ribbonSplitButton1.Items.Add(this.ribbonButton8);
            this.ribbonSplitButton1.Name = "ribbonSplitButton1";
            this.ribbonSplitButton1.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonSplitButton1.SmallImage")));
            this.ribbonSplitButton1.Text = "Split Button";
            // 
            // ribbonButton5
            // 
            this.ribbonButton5.Name = "ribbonButton5";
            this.ribbonButton5.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton5.SmallImage")));
            this.ribbonButton5.Text = "Item1";
            // 
            // ribbonButton6
            // 
            this.ribbonButton6.Name = "ribbonButton6";
            this.ribbonButton6.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton6.SmallImage")));
            this.ribbonButton6.Text = "Item2";
            // 
            // ribbonButton7
            // 
            this.ribbonButton7.Name = "ribbonButton7";
            this.ribbonButton7.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton7.SmallImage")));
            this.ribbonButton7.Text = "Item3";
            // 
            // ribbonButton8
            // 
            this.ribbonButton8.Enabled = false;
            this.ribbonButton8.Name = "ribbonButton8";
            this.ribbonButton8.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton8.SmallImage")));
            this.ribbonButton8.Text = "Disabled Item";
            // 
            // ribbonSeparator17
            // 
            this.ribbonSeparator17.Name = "ribbonSeparator17";
            // 
            // ribbonCheckBox1
            // 
            this.ribbonCheckBox1.Checked = true;
            this.ribbonCheckBox1.Name = "ribbonCheckBox1";
            this.ribbonCheckBox1.Text = "Checked";
            // 
            // ribbonCheckBox2
            // 
            this.ribbonCheckBox2.Name = "ribbonCheckBox2";
            this.ribbonCheckBox2.Text = "Unchecked";
            // 
            // ribbonSeparator18
            // 
            this.ribbonSeparator18.Name = "ribbonSeparator18";
            // 
            // ribbonComboBox1
            // 
            this.ribbonComboBox1.Items.Add(this.ribbonButton9);
            this.ribbonComboBox1.Items.Add(this.ribbonButton10);
            this.ribbonComboBox1.Label = "Combo";
            this.ribbonComboBox1.LabelWidth = 50;
            this.ribbonComboBox1.Name = "ribbonComboBox1";
            this.ribbonComboBox1.Text = "ComboBox";
            // 
            // ribbonButton9
            // 
            this.ribbonButton9.Name = "ribbonButton9";
            this.ribbonButton9.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton9.SmallImage")));
            this.ribbonButton9.Text = "Item1";
            // 
            // ribbonButton10
            // 
            this.ribbonButton10.Name = "ribbonButton10";
            this.ribbonButton10.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton10.SmallImage")));
            this.ribbonButton10.Text = "Item2";
            // 
            // ribbonDatePicker1
            // 
            this.ribbonDatePicker1.Label = "Date";
            this.ribbonDatePicker1.LabelWidth = 50;
            this.ribbonDatePicker1.Name = "ribbonDatePicker1";
            this.ribbonDatePicker1.TextAreaWidth = 80;
            this.ribbonDatePicker1.Value = new System.DateTime(2013, 11, 2, 0, 0, 0, 0);
            // 
            // ribbonNumericBox1
            // 
            this.ribbonNumericBox1.Label = "Numeric";
            this.ribbonNumericBox1.LabelWidth = 50;
            this.ribbonNumericBox1.Name = "ribbonNumericBox1";
            this.ribbonNumericBox1.Value = 50m;
            // 
            // ribbonTextBox1
            // 
            this.ribbonTextBox1.Label = "Text";
            this.ribbonTextBox1.LabelWidth = 40;
            this.ribbonTextBox1.Name = "ribbonTextBox1";
            this.ribbonTextBox1.Text = "TextBox";
            // 
            // ribbonTimePicker1
            // 
            this.ribbonTimePicker1.Label = "Time";
            this.ribbonTimePicker1.LabelWidth = 40;
            this.ribbonTimePicker1.Name = "ribbonTimePicker1";
            this.ribbonTimePicker1.Value = System.TimeSpan.Parse("10:53:08");
            // 
            // ribbonSeparator19
            // 
            this.ribbonSeparator19.Name = "ribbonSeparator19";
            // 
            // ribbonProgressBar1
            // 
            this.ribbonProgressBar1.Name = "ribbonProgressBar1";
            this.ribbonProgressBar1.Value = 30;
            // 
            // ribbonTrackBar2
            // 
            this.ribbonTrackBar2.Name = "ribbonTrackBar2";
            this.ribbonTrackBar2.Value = 50;
            // 
            // rgControlsDisabled
            // 
            this.rgControlsDisabled.Items.Add(this.ribbonButton21);
            this.rgControlsDisabled.Items.Add(this.ribbonButton31);
            this.rgControlsDisabled.Items.Add(this.ribbonToolBar51);
            this.rgControlsDisabled.Items.Add(this.ribbonColorPicker11);
            this.rgControlsDisabled.Items.Add(this.ribbonSplitButton11);
            this.rgControlsDisabled.Items.Add(this.ribbonSeparator171);
            this.rgControlsDisabled.Items.Add(this.ribbonCheckBox11);
            this.rgControlsDisabled.Items.Add(this.ribbonCheckBox21);
            this.rgControlsDisabled.Items.Add(this.ribbonSeparator181);
            this.rgControlsDisabled.Items.Add(this.ribbonComboBox11);
            this.rgControlsDisabled.Items.Add(this.ribbonDatePicker11);
            this.rgControlsDisabled.Items.Add(this.ribbonNumericBox11);
            this.rgControlsDisabled.Items.Add(this.ribbonTextBox11);
            this.rgControlsDisabled.Items.Add(this.ribbonTimePicker11);
            this.rgControlsDisabled.Items.Add(this.ribbonSeparator191);
            this.rgControlsDisabled.Items.Add(this.ribbonProgressBar11);
            this.rgControlsDisabled.Items.Add(this.ribbonTrackBar21);
            this.rgControlsDisabled.Name = "rgControlsDisabled";
            this.rgControlsDisabled.Text = "Disabled State";
            // 
            // ribbonButton21
            // 
            this.ribbonButton21.Enabled = false;
            this.ribbonButton21.LargeImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton21.LargeImage")));
            this.ribbonButton21.Name = "ribbonButton21";
            this.ribbonButton21.Text = "Large Button";
            // 
            // ribbonButton31
            // 
            this.ribbonButton31.Enabled = false;
            this.ribbonButton31.Name = "ribbonButton31";
            this.ribbonButton31.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton31.SmallImage")));
            this.ribbonButton31.Text = "Small Button";
            // 
            // ribbonToolBar51
            // 
            this.ribbonToolBar51.Enabled = false;
            this.ribbonToolBar51.Items.Add(this.ribbonToggleButton41);
            this.ribbonToolBar51.Items.Add(this.ribbonToggleButton51);
            this.ribbonToolBar51.Items.Add(this.ribbonToggleButton61);
            this.ribbonToolBar51.Name = "ribbonToolBar51";
            // 
            // ribbonToggleButton41
            // 
            this.ribbonToggleButton41.Name = "ribbonToggleButton41";
            this.ribbonToggleButton41.Pressed = true;
            this.ribbonToggleButton41.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButton41.SmallImage")));
            this.ribbonToggleButton41.ToggleGroupName = "2";
            // 
            // ribbonToggleButton51
            // 
            this.ribbonToggleButton51.Name = "ribbonToggleButton51";
            this.ribbonToggleButton51.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButton51.SmallImage")));
            this.ribbonToggleButton51.ToggleGroupName = "2";
            // 
            // ribbonToggleButton61
            // 
            this.ribbonToggleButton61.Name = "ribbonToggleButton61";
            this.ribbonToggleButton61.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonToggleButton61.SmallImage")));
            this.ribbonToggleButton61.ToggleGroupName = "2";
            // 
            // ribbonColorPicker11
            // 
            this.ribbonColorPicker11.Enabled = false;
            this.ribbonColorPicker11.Name = "ribbonColorPicker11";
            this.ribbonColorPicker11.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonColorPicker11.SmallImage")));
            // 
            // ribbonSplitButton11
            // 
            this.ribbonSplitButton11.Enabled = false;
            this.ribbonSplitButton11.Items.Add(this.ribbonButton51);
            this.ribbonSplitButton11.Items.Add(this.ribbonButton61);
            this.ribbonSplitButton11.Items.Add(this.ribbonButton71);
            this.ribbonSplitButton11.Items.Add(this.ribbonButton81);
            this.ribbonSplitButton11.Name = "ribbonSplitButton11";
            this.ribbonSplitButton11.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonSplitButton11.SmallImage")));
            this.ribbonSplitButton11.Text = "Split Button";
            // 
            // ribbonButton51
            // 
            this.ribbonButton51.Name = "ribbonButton51";
            this.ribbonButton51.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton51.SmallImage")));
            this.ribbonButton51.Text = "Item1";
            // 
            // ribbonButton61
            // 
            this.ribbonButton61.Name = "ribbonButton61";
            this.ribbonButton61.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton61.SmallImage")));
            this.ribbonButton61.Text = "Item2";
            // 
            // ribbonButton71
            // 
            this.ribbonButton71.Name = "ribbonButton71";
            this.ribbonButton71.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton71.SmallImage")));
            this.ribbonButton71.Text = "Item3";
            // 
            // ribbonButton81
            // 
            this.ribbonButton81.Name = "ribbonButton81";
            this.ribbonButton81.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton81.SmallImage")));
            this.ribbonButton81.Text = "Disabled Item";
            // 
            // ribbonSeparator171
            // 
            this.ribbonSeparator171.Name = "ribbonSeparator171";
            // 
            // ribbonCheckBox11
            // 
            this.ribbonCheckBox11.Checked = true;
            this.ribbonCheckBox11.Enabled = false;
            this.ribbonCheckBox11.Name = "ribbonCheckBox11";
            this.ribbonCheckBox11.Text = "Checked";
            // 
            // ribbonCheckBox21
            // 
            this.ribbonCheckBox21.Enabled = false;
            this.ribbonCheckBox21.Name = "ribbonCheckBox21";
            this.ribbonCheckBox21.Text = "Unchecked";
            // 
            // ribbonSeparator181
            // 
            this.ribbonSeparator181.Name = "ribbonSeparator181";
            // 
            // ribbonComboBox11
            // 
            this.ribbonComboBox11.Enabled = false;
            this.ribbonComboBox11.Items.Add(this.ribbonButton91);
            this.ribbonComboBox11.Items.Add(this.ribbonButton101);
            this.ribbonComboBox11.Label = "Combo";
            this.ribbonComboBox11.LabelWidth = 50;
            this.ribbonComboBox11.Name = "ribbonComboBox11";
            this.ribbonComboBox11.Text = "ComboBox";
            // 
            // ribbonButton91
            // 
            this.ribbonButton91.Name = "ribbonButton91";
            this.ribbonButton91.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton91.SmallImage")));
            this.ribbonButton91.Text = "Item1";
            // 
            // ribbonButton101
            // 
            this.ribbonButton101.Name = "ribbonButton101";
            this.ribbonButton101.SmallImage = ((System.Drawing.Image)(resources.GetObject("ribbonButton101.SmallImage")));
            this.ribbonButton101.Text = "Item2";
            // 
            // ribbonDatePicker11
            // 
            this.ribbonDatePicker11.Enabled = false;
            this.ribbonDatePicker11.Label = "Date";
            this.ribbonDatePicker11.LabelWidth = 50;
            this.ribbonDatePicker11.Name = "ribbonDatePicker11";
            this.ribbonDatePicker11.TextAreaWidth = 80;
            this.ribbonDatePicker11.Value = new System.DateTime(2013, 11, 2, 0, 0, 0, 0);
            // 
            // ribbonNumericBox11
            // 
            this.ribbonNumericBox11.Enabled = false;
            this.ribbonNumericBox11.Label = "Numeric";
            this.ribbonNumericBox11.LabelWidth = 50;
            this.ribbonNumericBox11.Name = "ribbonNumericBox11";
            this.ribbonNumericBox11.Value = 50m;
            // 
            // ribbonTextBox11
            // 
            this.ribbonTextBox11.Enabled = false;
            this.ribbonTextBox11.Label = "Text";
            this.ribbonTextBox11.LabelWidth = 40;
            this.ribbonTextBox11.Name = "ribbonTextBox11";
            this.ribbonTextBox11.Text = "TextBox";
            // 
            // ribbonTimePicker11
            // 
            this.ribbonTimePicker11.Enabled = false;
            this.ribbonTimePicker11.Label = "Time";
            this.ribbonTimePicker11.LabelWidth = 40;
            this.ribbonTimePicker11.Name = "ribbonTimePicker11";
            this.ribbonTimePicker11.Value = System.TimeSpan.Parse("10:53:37");
            // 
            // ribbonSeparator191
            // 
            this.ribbonSeparator191.Name = "ribbonSeparator191";
            // 
            // ribbonProgressBar11
            // 
            this.ribbonProgressBar11.Enabled = false;
            this.ribbonProgressBar11.Name = "ribbonProgressBar11";
            this.ribbonProgressBar11.Value = 30;
            // 
            // ribbonTrackBar21
            // 
            this.ribbonTrackBar21.Enabled = false;
            this.ribbonTrackBar21.Name = "ribbonTrackBar21";
            this.ribbonTrackBar21.Value = 50;
            // 
            // ribbonTopToolBar1
            // 
            this.ribbonTopToolBar1.Name = "ribbonTopToolBar1";
            // 
            // C1RibbonPrimitive
            // 
            this.AutoSize = true;
            this.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.Controls.Add(this.rMain);
            this.Name = "C1RibbonPrimitive";
            this.Size = new System.Drawing.Size(0, 156);
            ((System.ComponentModel.ISupportInitialize)(this.rMain)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
