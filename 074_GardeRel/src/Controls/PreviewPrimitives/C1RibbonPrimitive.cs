/*
 * Hosts a ribbon whose contextual tabs expose view and option settings for up to four preview
 * primitives: a flex grid, a true DB grid, a schedule and a chart. UpdateProperties reads the
 * current state of each attached primitive into the ribbon's galleries, check boxes, numeric boxes
 * and combo boxes, and disables every control whose primitive is null. On load the enum-backed
 * combo boxes are filled first, then the ribbon is synchronised, then the flex grid's contextual
 * tab group is made the only visible tagged group. Property changes and refresh clicks are
 * reported to listeners through two delegate fields raised by OnPropertiesChanged and
 * OnRefreshClick. ApplyTheme forwards themes to the ribbon after the base control handles them.
 */
#region

#region using

using System;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using C1.Win.Themes;

#endregion

#endregion

namespace GardeRel.Controls.PreviewPrimitives {
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public partial class C1RibbonPrimitive : PreviewPrimitiveUserControl, C1.Win.Ribbon.IC1RibbonHolder{
		#region Fields

		#region Private

		/// <summary>
		/// Starting value of _showRefreshButton.
		/// </summary>
		private const bool c_DefShowRefreshButton = true;
		/// <summary>
		/// Starting value of _showSettingsTabs; while true, OnLoad calls SetSelectedSettings so
		/// only the flex grid's tagged tab group is visible.
		/// </summary>
		private const bool c_DefShowSettingsTabs = true;

		/// <summary>
		/// Flex grid whose settings the CFG controls mirror; null disables those controls in
		/// UpdateProperties.
		/// </summary>
		private C1FlexGridPrimitive _c1FlexGrid;

		/// <summary>
		/// Starts as c_DefShowRefreshButton.
		/// </summary>
		private bool _showRefreshButton = c_DefShowRefreshButton;
		/// <summary>
		/// Read once in OnLoad; when false, the contextual tab groups keep their designer
		/// visibility.
		/// </summary>
		private bool _showSettingsTabs = c_DefShowSettingsTabs;

		/// <summary>
		/// True DB grid mirrored by the CTDB controls; null disables them in UpdateProperties.
		/// </summary>
		private C1TrueDBGridPrimitive _c1TrueDBGrid;

		/// <summary>
		/// Schedule mirrored by the CS controls; null disables them in UpdateProperties.
		/// </summary>
		private C1SchedulePrimitive _c1Schedule;

		/// <summary>
		/// Chart mirrored by the CH controls; null disables them in UpdateProperties.
		/// </summary>
		private C1ChartPrimitive _c1Chart;

		/// <summary>
		/// Last value passed to SetSelectedSettings; it stays at the enum's default until that
		/// method runs.
		/// </summary>
		private SettingsType _selectedSettings;

		/// <summary>
		/// Handlers invoked by OnPropertiesChanged with this control as sender.
		/// </summary>
		private EventHandler _propertiesChanged;

		/// <summary>
		/// Handlers invoked by OnRefreshClick with this control as sender.
		/// </summary>
		private EventHandler _refreshClick;

		#endregion

		#region Designer

		/// <summary>
		/// Designer controls below are created by InitializeComponent, so they are null until the
		/// constructor has called it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private ImageList ilSmall;
		private ImageList ilLarge;
		/// <summary>
		/// Main ribbon; its ContextualTabGroups are searched by Tag in SetSelectedSettings, and its
		/// Minimized state drives the tooltip in UpdateMinimizeMaximize.
		/// </summary>
		private C1.Win.Ribbon.C1Ribbon rMain;
		private C1.Win.Ribbon.RibbonApplicationMenu appMenu;
		private C1.Win.Ribbon.RibbonConfigToolBar configToolBar;
		private C1.Win.Ribbon.RibbonQat qat;
		private C1.Win.Ribbon.RibbonButton optionsButton;
		private C1.Win.Ribbon.RibbonButton exitButton;
		private C1.Win.Ribbon.RibbonButton newButton;
		private C1.Win.Ribbon.RibbonButton openButton;
		private C1.Win.Ribbon.RibbonButton saveButton;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator9;
		private C1.Win.Ribbon.RibbonSplitButton printSplitButton;
		private C1.Win.Ribbon.RibbonLabel printMenuLabel;
		private C1.Win.Ribbon.RibbonButton printButton;
		private C1.Win.Ribbon.RibbonButton quickPrintButton;
		private C1.Win.Ribbon.RibbonButton previewButton;
		private C1.Win.Ribbon.RibbonMenu prepareMenu;
		private C1.Win.Ribbon.RibbonLabel prepareMenuLabel;
		private C1.Win.Ribbon.RibbonButton propertiesButton;
		private C1.Win.Ribbon.RibbonButton inspectDocumentButton;
		private C1.Win.Ribbon.RibbonButton encryptDocumentButton;
		private C1.Win.Ribbon.RibbonMenu restrictPermissionMenu;
		private C1.Win.Ribbon.RibbonToggleButton unrestrictedAccessToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton restrictedAccessToggleButton;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator11;
		private C1.Win.Ribbon.RibbonButton manageCredentialsButton;
		private C1.Win.Ribbon.RibbonButton addSignatureButton;
		private C1.Win.Ribbon.RibbonButton markAsFinalButton;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator10;
		private C1.Win.Ribbon.RibbonButton closeButton;
		private C1.Win.Ribbon.RibbonListItem ribbonListItem1;
		private C1.Win.Ribbon.RibbonLabel recentDocumentsLabel;
		private C1.Win.Ribbon.RibbonListItem ribbonListItem2;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator12;
		private C1.Win.Ribbon.RibbonListItem ribbonListItem3;
		private C1.Win.Ribbon.RibbonLabel rcListLabel1;
		private C1.Win.Ribbon.RibbonToggleButton rcListPinButton1;
		private C1.Win.Ribbon.RibbonListItem ribbonListItem4;
		private C1.Win.Ribbon.RibbonLabel rcListLabel2;
		private C1.Win.Ribbon.RibbonToggleButton rcListPinButton2;
		private C1.Win.Ribbon.RibbonMenu colorSchemeMenu;
		private C1.Win.Ribbon.RibbonToggleButton blue2007Button;
		private C1.Win.Ribbon.RibbonToggleButton silver2007Button;
		private C1.Win.Ribbon.RibbonToggleButton black2007Button;
		private C1.Win.Ribbon.RibbonToggleButton blue2010Button;
		private C1.Win.Ribbon.RibbonToggleButton silver2010Button;
		private C1.Win.Ribbon.RibbonToggleButton black2010Button;
		private C1.Win.Ribbon.RibbonToggleButton windows7Button;
		private C1.Win.Ribbon.RibbonToggleButton customButton;
		/// <summary>
		/// Tooltip switches between maximize and minimize text in UpdateMinimizeMaximize.
		/// </summary>
		private C1.Win.Ribbon.RibbonButton minimizeRibbonButton;
		private C1.Win.Ribbon.RibbonButton expandRibbonButton;
		private C1.Win.Ribbon.RibbonButton helpConfigButton;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgBlue;
		private C1.Win.Ribbon.RibbonTab rtBlue;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgCyan;
		private C1.Win.Ribbon.RibbonTab rtCyan;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgGreen;
		private C1.Win.Ribbon.RibbonTab rtGreen;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgOrange;
		private C1.Win.Ribbon.RibbonTab rtOrange;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgRed;
		private C1.Win.Ribbon.RibbonTab rtRed;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgViolet;
		private C1.Win.Ribbon.RibbonTab rtViolet;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgYellow;
		private C1.Win.Ribbon.RibbonTab rtYellow;
		/// <summary>
		/// Contextual tab groups whose Tag is a non-empty string are shown or hidden by
		/// SetSelectedSettings; the Tag must equal a SettingsType member name to be shown.
		/// </summary>
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgC1FlexGrid;
		private C1.Win.Ribbon.RibbonTab rtC1FlexGrid;
		private C1.Win.Ribbon.RibbonGroup rgCFGPreview;
		private C1.Win.Ribbon.RibbonButton rbCFGRefresh;
		private C1.Win.Ribbon.RibbonGroup rgCFGView;
		/// <summary>
		/// Gallery items must carry string Tags equal to the ViewMode names, because SelectItem for
		/// galleries casts each Tag to string and compares it with the value's ToString.
		/// </summary>
		private C1.Win.Ribbon.RibbonGallery rglrCFGView;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCFGViewNormal;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCFGViewTree;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCFGViewSubtotals;
		private C1.Win.Ribbon.RibbonGroup rgCFGOptions;
		/// <summary>
		/// Maximum is reset to the grid's column count on each UpdateProperties call.
		/// </summary>
		private C1.Win.Ribbon.RibbonNumericBox rnbCFGFixedColCount;
		private C1.Win.Ribbon.RibbonNumericBox rnbCFGFixedRowCount;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator13;
		/// <summary>
		/// Items are built from SelectionModeEnum by FillItems in OnLoad, each with the boxed enum
		/// value as Tag.
		/// </summary>
		private C1.Win.Ribbon.RibbonComboBox rcbCFGSelectionMode;
		/// <summary>
		/// Items are built from FocusRectEnum by FillItems in OnLoad.
		/// </summary>
		private C1.Win.Ribbon.RibbonComboBox rcbCFGFocusRect;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator15;
		private C1.Win.Ribbon.RibbonCheckBox rcbCFGShowCursor;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgC1TrueDBGrid;
		private C1.Win.Ribbon.RibbonTab rtC1TrueDBGrid;
		private C1.Win.Ribbon.RibbonGroup rgCTDBPreview;
		private C1.Win.Ribbon.RibbonButton rbCTDBRefresh;
		private C1.Win.Ribbon.RibbonGroup rgCTDBGView;
		private C1.Win.Ribbon.RibbonGallery rglrCTDBGView;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCTDBGViewNormal;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCTDBGViewInverted;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCTDBGViewForm;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCTDBGViewGroupBy;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCTDBGViewMultipleLines;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCTDBGViewHierarchical;
		private C1.Win.Ribbon.RibbonGroup rgCTDBGOptions;
		private C1.Win.Ribbon.RibbonCheckBox rcbCTDBGShowCaption;
		private C1.Win.Ribbon.RibbonCheckBox rcbCTDBGShowFilterBar;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgC1Schedule;
		private C1.Win.Ribbon.RibbonTab rtC1Schedule;
		private C1.Win.Ribbon.RibbonGroup rgCSPreview;
		private C1.Win.Ribbon.RibbonButton rbCSRefresh;
		private C1.Win.Ribbon.RibbonGroup rgCSView;
		private C1.Win.Ribbon.RibbonGallery rglrCSView;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCSViewDay;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCSViewWorkWeek;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCSViewWeek;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCSViewMonth;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCSViewTimeLine;
		private C1.Win.Ribbon.RibbonGroup rgCSOptions;
		private C1.Win.Ribbon.RibbonCheckBox rcbCSEnableGrouping;
		private C1.Win.Ribbon.RibbonCheckBox rcbCSOffice2003WeekView;
		private C1.Win.Ribbon.RibbonContextualTabGroup rctgC1Chart;
		private C1.Win.Ribbon.RibbonTab rtC1Chart;
		private C1.Win.Ribbon.RibbonGroup rgCHCommon;
		private C1.Win.Ribbon.RibbonCheckBox rcbCHVertical;
		private C1.Win.Ribbon.RibbonGroup rgCHChart2D;
		private C1.Win.Ribbon.RibbonGallery rglrCHView2D;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCHView2DXYPlot;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCHView2DBar;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCHView2DBar3D;
		private C1.Win.Ribbon.RibbonCheckBox rcbCHHeaderVisible2D;
		private C1.Win.Ribbon.RibbonCheckBox rcbCHFooterVisible2D;
		private C1.Win.Ribbon.RibbonCheckBox rcbCHLegendVisible2D;
		private C1.Win.Ribbon.RibbonGroup rgCHChart3D;
		private C1.Win.Ribbon.RibbonGallery rglrCHView3D;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCHView3DBar;
		private C1.Win.Ribbon.RibbonGalleryItem rgiCHView3DScatter;
		private C1.Win.Ribbon.RibbonCheckBox rcbCHHeaderVisible3D;
		private C1.Win.Ribbon.RibbonCheckBox rcbCHFooterVisible3D;
		private C1.Win.Ribbon.RibbonButton rbRefresh1;
		private C1.Win.Ribbon.RibbonSplitButton undoSplitButton;
		private C1.Win.Ribbon.RibbonButton redoButton;
		private C1.Win.Ribbon.RibbonTab homeTab;
		private C1.Win.Ribbon.RibbonGroup rgPreview1;
		private C1.Win.Ribbon.RibbonGroup clipboardGroup;
		private C1.Win.Ribbon.RibbonSplitButton pasteSplitButton;
		private C1.Win.Ribbon.RibbonButton pasteButton;
		private C1.Win.Ribbon.RibbonButton pasteSpecialButton;
		private C1.Win.Ribbon.RibbonButton cutButton;
		private C1.Win.Ribbon.RibbonButton copyButton;
		private C1.Win.Ribbon.RibbonButton formatPainterButton;
		private C1.Win.Ribbon.RibbonGroup fontGroup;
		private C1.Win.Ribbon.RibbonToolBar ribbonToolBar1;
		private C1.Win.Ribbon.RibbonFontComboBox fontComboBox;
		private C1.Win.Ribbon.RibbonComboBox fontSizeComboBox;
		private C1.Win.Ribbon.RibbonButton size8Button;
		private C1.Win.Ribbon.RibbonButton size9Button;
		private C1.Win.Ribbon.RibbonButton size10Button;
		private C1.Win.Ribbon.RibbonButton size11Button;
		private C1.Win.Ribbon.RibbonButton size12Button;
		private C1.Win.Ribbon.RibbonButton size14Button;
		private C1.Win.Ribbon.RibbonButton size16Button;
		private C1.Win.Ribbon.RibbonButton size18Button;
		private C1.Win.Ribbon.RibbonButton size20Button;
		private C1.Win.Ribbon.RibbonButton size22Button;
		private C1.Win.Ribbon.RibbonButton size24Button;
		private C1.Win.Ribbon.RibbonButton size26Button;
		private C1.Win.Ribbon.RibbonButton size28Button;
		private C1.Win.Ribbon.RibbonButton size36Button;
		private C1.Win.Ribbon.RibbonButton size48Button;
		private C1.Win.Ribbon.RibbonButton size72Button;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator2;
		private C1.Win.Ribbon.RibbonButton growFontButton;
		private C1.Win.Ribbon.RibbonButton shrinkFontButton;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator3;
		private C1.Win.Ribbon.RibbonButton clearFormattingButton;
		private C1.Win.Ribbon.RibbonToolBar ribbonToolBar2;
		private C1.Win.Ribbon.RibbonToggleButton boldToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton italicToggleButton;
		private C1.Win.Ribbon.RibbonSplitButton underlineSplitButton;
		private C1.Win.Ribbon.RibbonToggleButton subscriptToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton superscriptToggleButton;
		private C1.Win.Ribbon.RibbonMenu changeCaseMenu;
		private C1.Win.Ribbon.RibbonButton caseMenuOption1;
		private C1.Win.Ribbon.RibbonButton caseMenuOption2;
		private C1.Win.Ribbon.RibbonButton caseMenuOption3;
		private C1.Win.Ribbon.RibbonButton caseMenuOption4;
		private C1.Win.Ribbon.RibbonButton caseMenuOption5;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator16;
		private C1.Win.Ribbon.RibbonButton ribbonButton4;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator4;
		private C1.Win.Ribbon.RibbonSplitButton highlightColorSplitButton;
		private C1.Win.Ribbon.RibbonColorPickerItem highlightTextColorPickerItem;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator14;
		private C1.Win.Ribbon.RibbonToggleButton noColorToggleButton;
		private C1.Win.Ribbon.RibbonColorPicker fontColorPicker;
		private C1.Win.Ribbon.RibbonGroup alignmentGroup;
		private C1.Win.Ribbon.RibbonToolBar ribbonToolBar3;
		private C1.Win.Ribbon.RibbonToggleButton topAlignToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton middleAlignToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton bottomAlignToggleButton;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator5;
		private C1.Win.Ribbon.RibbonMenu orientationMenu;
		private C1.Win.Ribbon.RibbonToolBar ribbonToolBar4;
		private C1.Win.Ribbon.RibbonToggleButton alignLeftToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton centerToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton alignRightToggleButton;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator6;
		private C1.Win.Ribbon.RibbonButton decreaseIndentButton;
		private C1.Win.Ribbon.RibbonButton increaseIndentButton;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator7;
		private C1.Win.Ribbon.RibbonToggleButton wrapTextToggleButton;
		private C1.Win.Ribbon.RibbonSplitButton mergeSplitButton;
		private C1.Win.Ribbon.RibbonButton mergeAndCenterButton;
		private C1.Win.Ribbon.RibbonButton mergeCellsButton;
		private C1.Win.Ribbon.RibbonButton unmergeCellsButton;
		private C1.Win.Ribbon.RibbonTab viewTab;
		private C1.Win.Ribbon.RibbonGroup rgPreview2;
		private C1.Win.Ribbon.RibbonButton rbRefresh2;
		private C1.Win.Ribbon.RibbonGroup viewsGroup;
		private C1.Win.Ribbon.RibbonToggleButton printLayoutToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton fullScreenToggleButton;
		private C1.Win.Ribbon.RibbonGroup hideShowGroup;
		private C1.Win.Ribbon.RibbonCheckBox rulerCheckBox;
		private C1.Win.Ribbon.RibbonCheckBox gridlinesCheckBox;
		private C1.Win.Ribbon.RibbonCheckBox messageBarCheckBox;
		private C1.Win.Ribbon.RibbonGroup zoomGroup;
		private C1.Win.Ribbon.RibbonButton zoomButton;
		private C1.Win.Ribbon.RibbonButton onePageButton;
		private C1.Win.Ribbon.RibbonButton twoPagesButton;
		private C1.Win.Ribbon.RibbonButton pageWidthButton;
		private C1.Win.Ribbon.RibbonGroup windowGroup;
		private C1.Win.Ribbon.RibbonButton newWindowButton;
		private C1.Win.Ribbon.RibbonButton arrangeAllButton;
		private C1.Win.Ribbon.RibbonButton splitWindowButton;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator8;
		private C1.Win.Ribbon.RibbonMenu switchWindowsMenu;
		private C1.Win.Ribbon.RibbonTab rtControls;
		private C1.Win.Ribbon.RibbonGroup rgControlsNormal;
		private C1.Win.Ribbon.RibbonButton ribbonButton2;
		private C1.Win.Ribbon.RibbonButton ribbonButton3;
		private C1.Win.Ribbon.RibbonToolBar ribbonToolBar5;
		private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton4;
		private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton5;
		private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton6;
		private C1.Win.Ribbon.RibbonColorPicker ribbonColorPicker1;
		private C1.Win.Ribbon.RibbonSplitButton ribbonSplitButton1;
		private C1.Win.Ribbon.RibbonButton ribbonButton5;
		private C1.Win.Ribbon.RibbonButton ribbonButton6;
		private C1.Win.Ribbon.RibbonButton ribbonButton7;
		private C1.Win.Ribbon.RibbonButton ribbonButton8;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator17;
		private C1.Win.Ribbon.RibbonCheckBox ribbonCheckBox1;
		private C1.Win.Ribbon.RibbonCheckBox ribbonCheckBox2;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator18;
		private C1.Win.Ribbon.RibbonComboBox ribbonComboBox1;
		private C1.Win.Ribbon.RibbonButton ribbonButton9;
		private C1.Win.Ribbon.RibbonButton ribbonButton10;
		private C1.Win.Ribbon.RibbonDatePicker ribbonDatePicker1;
		private C1.Win.Ribbon.RibbonNumericBox ribbonNumericBox1;
		private C1.Win.Ribbon.RibbonTextBox ribbonTextBox1;
		private C1.Win.Ribbon.RibbonTimePicker ribbonTimePicker1;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator19;
		private C1.Win.Ribbon.RibbonProgressBar ribbonProgressBar1;
		private C1.Win.Ribbon.RibbonTrackBar ribbonTrackBar2;
		private C1.Win.Ribbon.RibbonGroup rgControlsDisabled;
		private C1.Win.Ribbon.RibbonButton ribbonButton21;
		private C1.Win.Ribbon.RibbonButton ribbonButton31;
		private C1.Win.Ribbon.RibbonToolBar ribbonToolBar51;
		private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton41;
		private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton51;
		private C1.Win.Ribbon.RibbonToggleButton ribbonToggleButton61;
		private C1.Win.Ribbon.RibbonColorPicker ribbonColorPicker11;
		private C1.Win.Ribbon.RibbonSplitButton ribbonSplitButton11;
		private C1.Win.Ribbon.RibbonButton ribbonButton51;
		private C1.Win.Ribbon.RibbonButton ribbonButton61;
		private C1.Win.Ribbon.RibbonButton ribbonButton71;
		private C1.Win.Ribbon.RibbonButton ribbonButton81;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator171;
		private C1.Win.Ribbon.RibbonCheckBox ribbonCheckBox11;
		private C1.Win.Ribbon.RibbonCheckBox ribbonCheckBox21;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator181;
		private C1.Win.Ribbon.RibbonComboBox ribbonComboBox11;
		private C1.Win.Ribbon.RibbonButton ribbonButton91;
		private C1.Win.Ribbon.RibbonButton ribbonButton101;
		private C1.Win.Ribbon.RibbonDatePicker ribbonDatePicker11;
		private C1.Win.Ribbon.RibbonNumericBox ribbonNumericBox11;
		private C1.Win.Ribbon.RibbonTextBox ribbonTextBox11;
		private C1.Win.Ribbon.RibbonTimePicker ribbonTimePicker11;
		private C1.Win.Ribbon.RibbonSeparator ribbonSeparator191;
		private C1.Win.Ribbon.RibbonProgressBar ribbonProgressBar11;
		private C1.Win.Ribbon.RibbonTrackBar ribbonTrackBar21;
		private C1.Win.Ribbon.RibbonGroup rgCHPreview;
		private C1.Win.Ribbon.RibbonButton rbCHRefresh;
		private C1.Win.Ribbon.RibbonGroup rgPreview3;
		private C1.Win.Ribbon.RibbonButton rbRefresh3;
		private C1.Win.Ribbon.RibbonBottomToolBar ribbonBottomToolBar1;
		private C1.Win.Ribbon.RibbonGroup appMenuGroup;
		private C1.Win.Ribbon.RibbonTopToolBar ribbonTopToolBar1;
		private C1.Win.Ribbon.RibbonToggleButton wholeFormToggleButton;
		private C1.Win.Ribbon.RibbonToggleButton dropDownToggleButton;

		#endregion

		#region Protected

		#endregion

		#endregion

		#region Properties

		#region Public

		/// <summary>
		/// The setter only stores the reference; the ribbon does not reflect the new grid until
		/// UpdateProperties is called.
		/// </summary>
		public C1FlexGridPrimitive C1FlexGrid { get { return _c1FlexGrid; } set { _c1FlexGrid = value; } }

		#endregion

		#region Public

		#endregion

		#region Protected

		#endregion

		#endregion

		#region Constructor

		/// <summary>
		/// InitializeComponent must run before localization, since LocalizeControl works on the
		/// controls it creates.
		/// </summary>
		public C1RibbonPrimitive(){
			this.InitializeComponent();

			C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1RibbonPrimitive));
		}

		#endregion

		#region Methods

		#region Event-calls

		#endregion

		#region Methods

		#region Public

		/// <summary>
		/// Shows only the contextual tab groups whose string Tag equals the enum name of value and
		/// hides the other tagged groups; groups with a null, non-string or empty Tag are left as
		/// they are. For example, value SettingsType.C1FlexGrid shows a group tagged "C1FlexGrid"
		/// and hides one tagged "C1Chart".
		/// </summary>
		private void SetSelectedSettings(SettingsType value){
			_selectedSettings = value;

			foreach (C1.Win.Ribbon.RibbonContextualTabGroup ctg in rMain.ContextualTabGroups){
				var tag = ctg.Tag as string;

				if (!string.IsNullOrEmpty(tag)){
					ctg.Visible = tag == value.ToString();
				}
			}
		}

		/// <summary>
		/// The tooltip offers the opposite of the current state: when the ribbon is minimized it
		/// offers to maximize, otherwise to minimize.
		/// </summary>
		private void UpdateMinimizeMaximize(){
			if (rMain.Minimized){
				minimizeRibbonButton.ToolTip = Strings.MainForm.MaximizeRibbon;
			} else{
				minimizeRibbonButton.ToolTip = Strings.MainForm.MinimizeRibbon;
			}
		}

		/// <summary>
		/// Replaces the combo box items with one RibbonButton per enum member, using the member
		/// name as text and the boxed value as Tag. GetNames and GetValues return members in the
		/// same order, so index i pairs a name with its own value; for a three-member enum this
		/// adds three buttons.
		/// </summary>
		private void FillItems(C1.Win.Ribbon.RibbonComboBox rcb, Type type){
			// Clearing first keeps repeated calls from stacking duplicate items.
			rcb.Items.Clear();

			var values = Enum.GetValues(type);
			var names = Enum.GetNames(type);

			for (var i = 0; i < values.Length; i++){
				var rb = new C1.Win.Ribbon.RibbonButton(names[i]);
				rb.Tag = values.GetValue(i);
				rcb.Items.Add(rb);
			}
		}

		/// <summary>
		/// Selects the first gallery item whose Tag, cast to string, equals v.ToString(); for an
		/// enum value that is the member name. If nothing matches, the current selection is left as
		/// it is. v must not be null, and each Tag checked before a match must be a string or null.
		/// </summary>
		private void SelectItem(C1.Win.Ribbon.RibbonGallery rg, object v){
			for (var i = 0; i < rg.Items.Count; i++){
				if ((string)rg.Items[i].Tag == v.ToString()){
					rg.SelectedIndex = i;

					return;
				}
			}
		}

		/// <summary>
		/// Selects the first combo item whose Tag equals v, which for the boxed enum Tags set by
		/// FillItems means the same enum type and value; an integer with the same number does not
		/// match. If nothing matches, the selection is unchanged. Every Tag checked before a match
		/// must be non-null.
		/// </summary>
		private void SelectItem(C1.Win.Ribbon.RibbonComboBox rcb, object v){
			for (var i = 0; i < rcb.Items.Count; i++){
				if (rcb.Items[i].Tag.Equals(v)){
					rcb.SelectedIndex = i;

					return;
				}
			}
		}

		#endregion

		#region Protected

		/// <summary>
		/// Raises the properties-changed notification; with no handlers attached nothing happens.
		/// </summary>
		protected virtual void OnPropertiesChanged() {
			if (_propertiesChanged != null){
				_propertiesChanged(this, EventArgs.Empty);
			}
		}

		/// <summary>
		/// Raises the refresh notification; with no handlers attached nothing happens.
		/// </summary>
		protected virtual void OnRefreshClick() {
			if (_refreshClick != null){
				_refreshClick(this, EventArgs.Empty);
			}
		}

		#endregion

		#endregion

		#region Overrides

		/// <summary>
		/// The combo boxes are filled before UpdateProperties, because SelectItem can only select
		/// items that already exist; in the other order the selection mode and focus rectangle
		/// combos would stay unselected on first load.
		/// </summary>
		protected override void OnLoad(EventArgs e){
			base.OnLoad(e);

			FillItems(rcbCFGSelectionMode, typeof(SelectionModeEnum));
			FillItems(rcbCFGFocusRect, typeof(FocusRectEnum));

			UpdateProperties();

			// When the flag is off, the tagged tab groups are not touched here.
			if (_showSettingsTabs) {
				SetSelectedSettings(SettingsType.C1FlexGrid);
			}

			UpdateMinimizeMaximize();
		}

		/// <summary>
		/// The base control is themed first, then the same theme is passed to the ribbon.
		/// </summary>
		public override void ApplyTheme(C1Theme theme){
			base.ApplyTheme(theme);

			rMain.ThemeChanged(theme);
		}

		#endregion

		#region IC1ThemeSharedProps

		/// <summary>
		/// Copies the state of each attached primitive into its ribbon controls, bracketed by
		/// BeginUpdate and EndUpdate. For each primitive, its controls are enabled only when it is
		/// non-null, and their values are written only in that case, so a disabled control keeps
		/// whatever value it last showed.
		/// </summary>
		public void UpdateProperties(){
			BeginUpdate();

			rglrCFGView.Enabled = _c1FlexGrid != null;
			rnbCFGFixedColCount.Enabled = _c1FlexGrid != null;
			rnbCFGFixedRowCount.Enabled = _c1FlexGrid != null;
			rcbCFGSelectionMode.Enabled = _c1FlexGrid != null;
			rcbCFGFocusRect.Enabled = _c1FlexGrid != null;
			rcbCFGShowCursor.Enabled = _c1FlexGrid != null;

			// Bounds are set before the values so each value is applied within the current range;
			// a grid with 5 columns allows a fixed column count from 0 to 5.
			if (_c1FlexGrid != null){
				rnbCFGFixedColCount.Minimum = 0;
				rnbCFGFixedColCount.Maximum = _c1FlexGrid.Grid.Cols.Count;
				rnbCFGFixedRowCount.Minimum = 0;
				rnbCFGFixedRowCount.Maximum = _c1FlexGrid.Grid.Rows.Count;

				// Gallery selection matches by the ViewMode name against the item Tags.
				SelectItem(rglrCFGView, _c1FlexGrid.ViewMode);
				rnbCFGFixedColCount.Value = _c1FlexGrid.FrozenColCount;
				rnbCFGFixedRowCount.Value = _c1FlexGrid.FrozenRowCount;
				// Combo selection needs the items added by FillItems in OnLoad; before they exist
				// no item is selected.
				SelectItem(rcbCFGSelectionMode, _c1FlexGrid.SelectionMode);
				SelectItem(rcbCFGFocusRect, _c1FlexGrid.FocusRect);
				rcbCFGShowCursor.Checked = _c1FlexGrid.ShowCursor;
			}

			rglrCTDBGView.Enabled = _c1TrueDBGrid != null;
			rcbCTDBGShowCaption.Enabled = _c1TrueDBGrid != null;
			rcbCTDBGShowFilterBar.Enabled = _c1TrueDBGrid != null;

			// The data view is matched against the gallery Tags by its name.
			if (_c1TrueDBGrid != null){
				SelectItem(rglrCTDBGView, _c1TrueDBGrid.DataView);
				rcbCTDBGShowCaption.Checked = _c1TrueDBGrid.ShowCaption;
				rcbCTDBGShowFilterBar.Checked = _c1TrueDBGrid.ShowFilterBar;
			}

			rglrCSView.Enabled = _c1Schedule != null;
			rcbCSEnableGrouping.Enabled = _c1Schedule != null;
			rcbCSOffice2003WeekView.Enabled = _c1Schedule != null;

			// The schedule view type is matched against the gallery Tags by its name.
			if (_c1Schedule != null){
				SelectItem(rglrCSView, _c1Schedule.ViewType);
				rcbCSEnableGrouping.Checked = _c1Schedule.EnableGrouping;
				rcbCSOffice2003WeekView.Checked = _c1Schedule.Office2003WeekView;
			}

			rcbCHVertical.Enabled = _c1Chart != null;
			rglrCHView2D.Enabled = _c1Chart != null;
			rcbCHHeaderVisible2D.Enabled = _c1Chart != null;
			rcbCHFooterVisible2D.Enabled = _c1Chart != null;
			rcbCHLegendVisible2D.Enabled = _c1Chart != null;
			rglrCHView3D.Enabled = _c1Chart != null;
			rcbCHHeaderVisible3D.Enabled = _c1Chart != null;
			rcbCHFooterVisible3D.Enabled = _c1Chart != null;

			// The vertical check box mirrors SideBySide; the 2D and 3D galleries are each matched
			// by name against their own item Tags.
			if (_c1Chart != null){
				rcbCHVertical.Checked = _c1Chart.SideBySide;
				SelectItem(rglrCHView2D, _c1Chart.View2D);
				rcbCHHeaderVisible2D.Checked = _c1Chart.HeaderVisible2D;
				rcbCHFooterVisible2D.Checked = _c1Chart.FooterVisible2D;
				rcbCHLegendVisible2D.Checked = _c1Chart.LegendVisible2D;
				SelectItem(rglrCHView3D, _c1Chart.View3D);
				rcbCHHeaderVisible3D.Checked = _c1Chart.HeaderVisible3D;
				rcbCHFooterVisible3D.Checked = _c1Chart.FooterVisible3D;
			}

			// Ends the update that BeginUpdate started at the top of this method, so every return
			// path must still reach this call.
			EndUpdate();
		}

		#endregion

		#endregion


	} // class C1RibbonPrimitive
} // namespace GardeRel.Controls.PreviewPrimitives
