/*
 * Hosts a C1Ribbon (rMain) inside a preview user control, together with a large set of ribbon
 * items and one contextual tab group per previewed grid, schedule or chart control. Setup runs in
 * a fixed order: the constructor builds and localizes the items, then OnLoad fills two combo boxes
 * from enum types, calls UpdateProperties, shows the FlexGrid contextual group when settings tabs
 * are enabled, and sets the look of the minimize button. Contextual groups are shown or hidden by
 * comparing each group's string Tag with the name of a SettingsType value. Themes passed to
 * ApplyTheme reach the ribbon as well as the base control, and two delegate fields notify
 * subscribers of property changes and refresh clicks.
 */
using System;
using System.ComponentModel;
using System.Reflection;
using System.Windows.Forms;

using C1.Win.C1FlexGrid;
using C1.Win.C1Ribbon;
using C1.Win.C1Themes;
using SmartAssembly.Attributes;

namespace GardeRel.Controls.PreviewPrimitives
{
    [Obfuscation(Exclude = true, ApplyToMembers = true)]
    [DoNotObfuscateType]
    public partial class C1RibbonPrimitive : PreviewPrimitiveUserControl, IC1RibbonHolder
    {
        /// <summary>
        /// Default for _showRefreshButton; a const so the field initializer below and any other use
        /// share one value.
        /// </summary>
        private const bool c_DefShowRefreshButton = true;
        /// <summary>
        /// Default for _showSettingsTabs; while it stays true, OnLoad reveals the FlexGrid
        /// contextual tab group on first load.
        /// </summary>
        private const bool c_DefShowSettingsTabs = true;

        private C1FlexGridPrimitive _c1FlexGrid;
        private C1TrueDBGridPrimitive _c1TrueDBGrid;
        private C1SchedulePrimitive _c1Schedule;
        private C1ChartPrimitive _c1Chart;

        /// <summary>
        /// Last value given to SetSelectedSettings; it is stored even when no contextual group
        /// carries a matching Tag.
        /// </summary>
        private SettingsType _selectedSettings;

        /// <summary>
        /// Backing delegate for property-change notifications; OnPropertiesChanged invokes it only
        /// when it is non-null.
        /// </summary>
        private EventHandler _propertiesChanged;
        /// <summary>
        /// Backing delegate for refresh notifications, invoked by OnRefreshClick with this control
        /// as sender.
        /// </summary>
        private EventHandler _refreshClick;

        private bool _showRefreshButton = c_DefShowRefreshButton;
        /// <summary>
        /// When false, OnLoad skips SetSelectedSettings, so every contextual tab group keeps the
        /// visibility it was given at design time.
        /// </summary>
        private bool _showSettingsTabs = c_DefShowSettingsTabs;

        /// <summary>
        /// Container for designer-created components such as the two image lists.
        /// </summary>
        private IContainer components;
        private ImageList ilSmall;
        private ImageList ilLarge;
        /// <summary>
        /// The ribbon that every other ribbon field below belongs to; SetSelectedSettings,
        /// UpdateMinimizeMaximize and ApplyTheme all work through it.
        /// </summary>
        private C1Ribbon rMain;
        private RibbonApplicationMenu appMenu;
        private RibbonConfigToolBar configToolBar;
        private RibbonQat qat;
        private RibbonButton optionsButton;
        private RibbonButton exitButton;
        private RibbonButton newButton;
        private RibbonButton openButton;
        private RibbonButton saveButton;
        private RibbonSeparator ribbonSeparator9;
        private RibbonSplitButton printSplitButton;
        private RibbonLabel printMenuLabel;
        private RibbonButton printButton;
        private RibbonButton quickPrintButton;
        private RibbonButton previewButton;
        private RibbonMenu prepareMenu;
        private RibbonLabel prepareMenuLabel;
        private RibbonButton propertiesButton;
        private RibbonButton inspectDocumentButton;
        private RibbonButton encryptDocumentButton;
        private RibbonMenu restrictPermissionMenu;
        private RibbonToggleButton unrestrictedAccessToggleButton;
        private RibbonToggleButton restrictedAccessToggleButton;
        private RibbonSeparator ribbonSeparator11;
        private RibbonButton manageCredentialsButton;
        private RibbonButton addSignatureButton;
        private RibbonButton markAsFinalButton;
        private RibbonSeparator ribbonSeparator10;
        private RibbonButton closeButton;
        private RibbonListItem ribbonListItem1;
        private RibbonLabel recentDocumentsLabel;
        private RibbonListItem ribbonListItem2;
        private RibbonSeparator ribbonSeparator12;
        private RibbonListItem ribbonListItem3;
        private RibbonLabel rcListLabel1;
        private RibbonToggleButton rcListPinButton1;
        private RibbonListItem ribbonListItem4;
        private RibbonLabel rcListLabel2;
        private RibbonToggleButton rcListPinButton2;
        private RibbonMenu colorSchemeMenu;
        private RibbonToggleButton blue2007Button;
        private RibbonToggleButton silver2007Button;
        private RibbonToggleButton black2007Button;
        private RibbonToggleButton blue2010Button;
        private RibbonToggleButton silver2010Button;
        private RibbonToggleButton black2010Button;
        private RibbonToggleButton windows7Button;
        private RibbonToggleButton customButton;
        private RibbonButton minimizeRibbonButton;
        private RibbonButton expandRibbonButton;
        private RibbonButton helpConfigButton;
        private RibbonContextualTabGroup rctgBlue;
        private RibbonTab rtBlue;
        private RibbonContextualTabGroup rctgCyan;
        private RibbonTab rtCyan;
        private RibbonContextualTabGroup rctgGreen;
        private RibbonTab rtGreen;
        private RibbonContextualTabGroup rctgOrange;
        private RibbonTab rtOrange;
        private RibbonContextualTabGroup rctgRed;
        private RibbonTab rtRed;
        private RibbonContextualTabGroup rctgViolet;
        private RibbonTab rtViolet;
        private RibbonContextualTabGroup rctgYellow;
        private RibbonTab rtYellow;
        private RibbonContextualTabGroup rctgC1FlexGrid;
        private RibbonTab rtC1FlexGrid;
        private RibbonGroup rgCFGPreview;
        private RibbonButton rbCFGRefresh;
        private RibbonGroup rgCFGView;
        private RibbonGallery rglrCFGView;
        private RibbonGalleryItem rgiCFGViewNormal;
        private RibbonGalleryItem rgiCFGViewTree;
        private RibbonGalleryItem rgiCFGViewSubtotals;
        private RibbonGroup rgCFGOptions;
        private RibbonNumericBox rnbCFGFixedColCount;
        private RibbonNumericBox rnbCFGFixedRowCount;
        private RibbonSeparator ribbonSeparator13;
        private RibbonComboBox rcbCFGSelectionMode;
        private RibbonComboBox rcbCFGFocusRect;
        private RibbonSeparator ribbonSeparator15;
        private RibbonCheckBox rcbCFGShowCursor;
        private RibbonContextualTabGroup rctgC1TrueDBGrid;
        private RibbonTab rtC1TrueDBGrid;
        private RibbonGroup rgCTDBPreview;
        private RibbonButton rbCTDBRefresh;
        private RibbonGroup rgCTDBGView;
        private RibbonGallery rglrCTDBGView;
        private RibbonGalleryItem rgiCTDBGViewNormal;
        private RibbonGalleryItem rgiCTDBGViewInverted;
        private RibbonGalleryItem rgiCTDBGViewForm;
        private RibbonGalleryItem rgiCTDBGViewGroupBy;
        private RibbonGalleryItem rgiCTDBGViewMultipleLines;
        private RibbonGalleryItem rgiCTDBGViewHierarchical;
        private RibbonGroup rgCTDBGOptions;
        private RibbonCheckBox rcbCTDBGShowCaption;
        private RibbonCheckBox rcbCTDBGShowFilterBar;
        private RibbonContextualTabGroup rctgC1Schedule;
        private RibbonTab rtC1Schedule;
        private RibbonGroup rgCSPreview;
        private RibbonButton rbCSRefresh;
        private RibbonGroup rgCSView;
        private RibbonGallery rglrCSView;
        private RibbonGalleryItem rgiCSViewDay;
        private RibbonGalleryItem rgiCSViewWorkWeek;
        private RibbonGalleryItem rgiCSViewWeek;
        private RibbonGalleryItem rgiCSViewMonth;
        private RibbonGalleryItem rgiCSViewTimeLine;
        private RibbonGroup rgCSOptions;
        private RibbonCheckBox rcbCSEnableGrouping;
        private RibbonCheckBox rcbCSOffice2003WeekView;
        private RibbonContextualTabGroup rctgC1Chart;
        private RibbonTab rtC1Chart;
        private RibbonGroup rgCHCommon;
        private RibbonCheckBox rcbCHVertical;
        private RibbonGroup rgCHChart2D;
        private RibbonGallery rglrCHView2D;
        private RibbonGalleryItem rgiCHView2DXYPlot;
        private RibbonGalleryItem rgiCHView2DBar;
        private RibbonGalleryItem rgiCHView2DBar3D;
        private RibbonCheckBox rcbCHHeaderVisible2D;
        private RibbonCheckBox rcbCHFooterVisible2D;
        private RibbonCheckBox rcbCHLegendVisible2D;
        private RibbonGroup rgCHChart3D;
        private RibbonGallery rglrCHView3D;
        private RibbonGalleryItem rgiCHView3DSurface;
        private RibbonGalleryItem rgiCHView3DBar;
        private RibbonGalleryItem rgiCHView3DScatter;
        private RibbonCheckBox rcbCHHeaderVisible3D;
        private RibbonCheckBox rcbCHFooterVisible3D;
        private RibbonCheckBox rcbCHLegendVisible3D;
        private RibbonButton rbRefresh1;
        private RibbonSplitButton undoSplitButton;
        private RibbonButton redoButton;
        private RibbonTab homeTab;
        private RibbonGroup rgPreview1;
        private RibbonGroup clipboardGroup;
        private RibbonSplitButton pasteSplitButton;
        private RibbonButton pasteButton;
        private RibbonButton pasteSpecialButton;
        private RibbonButton cutButton;
        private RibbonButton copyButton;
        private RibbonButton formatPainterButton;
        private RibbonGroup fontGroup;
        private RibbonToolBar ribbonToolBar1;
        private RibbonFontComboBox fontComboBox;
        private RibbonComboBox fontSizeComboBox;
        private RibbonButton size8Button;
        private RibbonButton size9Button;
        private RibbonButton size10Button;
        private RibbonButton size11Button;
        private RibbonButton size12Button;
        private RibbonButton size14Button;
        private RibbonButton size16Button;
        private RibbonButton size18Button;
        private RibbonButton size20Button;
        private RibbonButton size22Button;
        private RibbonButton size24Button;
        private RibbonButton size26Button;
        private RibbonButton size28Button;
        private RibbonButton size36Button;
        private RibbonButton size48Button;
        private RibbonButton size72Button;
        private RibbonSeparator ribbonSeparator2;
        private RibbonButton growFontButton;
        private RibbonButton shrinkFontButton;
        private RibbonSeparator ribbonSeparator3;
        private RibbonButton clearFormattingButton;
        private RibbonToolBar ribbonToolBar2;
        private RibbonToggleButton boldToggleButton;
        private RibbonToggleButton italicToggleButton;
        private RibbonSplitButton underlineSplitButton;
        private RibbonToggleButton subscriptToggleButton;
        private RibbonToggleButton superscriptToggleButton;
        private RibbonMenu changeCaseMenu;
        private RibbonButton caseMenuOption1;
        private RibbonButton caseMenuOption2;
        private RibbonButton caseMenuOption3;
        private RibbonButton caseMenuOption4;
        private RibbonButton caseMenuOption5;
        private RibbonSeparator ribbonSeparator16;
        private RibbonButton ribbonButton4;
        private RibbonSeparator ribbonSeparator4;
        private RibbonSplitButton highlightColorSplitButton;
        private RibbonColorPickerItem highlightTextColorPickerItem;
        private RibbonSeparator ribbonSeparator14;
        private RibbonToggleButton noColorToggleButton;
        private RibbonColorPicker fontColorPicker;
        private RibbonGroup alignmentGroup;
        private RibbonToolBar ribbonToolBar3;
        private RibbonToggleButton topAlignToggleButton;
        private RibbonToggleButton middleAlignToggleButton;
        private RibbonToggleButton bottomAlignToggleButton;
        private RibbonSeparator ribbonSeparator5;
        private RibbonMenu orientationMenu;
        private RibbonToolBar ribbonToolBar4;
        private RibbonToggleButton alignLeftToggleButton;
        private RibbonToggleButton centerToggleButton;
        private RibbonToggleButton alignRightToggleButton;
        private RibbonSeparator ribbonSeparator6;
        private RibbonButton decreaseIndentButton;
        private RibbonButton increaseIndentButton;
        private RibbonSeparator ribbonSeparator7;
        private RibbonToggleButton wrapTextToggleButton;
        private RibbonSplitButton mergeSplitButton;
        private RibbonButton mergeAndCenterButton;
        private RibbonButton mergeCellsButton;
        private RibbonButton unmergeCellsButton;
        private RibbonTab viewTab;
        private RibbonGroup rgPreview2;
        private RibbonButton rbRefresh2;
        private RibbonGroup viewsGroup;
        private RibbonToggleButton printLayoutToggleButton;
        private RibbonToggleButton fullScreenToggleButton;
        private RibbonGroup hideShowGroup;
        private RibbonCheckBox rulerCheckBox;
        private RibbonCheckBox gridlinesCheckBox;
        private RibbonCheckBox messageBarCheckBox;
        private RibbonGroup zoomGroup;
        private RibbonButton zoomButton;
        private RibbonButton onePageButton;
        private RibbonButton twoPagesButton;
        private RibbonButton pageWidthButton;
        private RibbonGroup windowGroup;
        private RibbonButton newWindowButton;
        private RibbonButton arrangeAllButton;
        private RibbonButton splitWindowButton;
        private RibbonSeparator ribbonSeparator8;
        private RibbonMenu switchWindowsMenu;
        private RibbonTab rtControls;
        private RibbonGroup rgControlsNormal;
        private RibbonButton ribbonButton2;
        private RibbonButton ribbonButton3;
        private RibbonToolBar ribbonToolBar5;
        private RibbonToggleButton ribbonToggleButton4;
        private RibbonToggleButton ribbonToggleButton5;
        private RibbonToggleButton ribbonToggleButton6;
        private RibbonColorPicker ribbonColorPicker1;
        private RibbonSplitButton ribbonSplitButton1;
        private RibbonButton ribbonButton5;
        private RibbonButton ribbonButton6;
        private RibbonButton ribbonButton7;
        private RibbonButton ribbonButton8;
        private RibbonSeparator ribbonSeparator17;
        private RibbonCheckBox ribbonCheckBox1;
        private RibbonCheckBox ribbonCheckBox2;
        private RibbonSeparator ribbonSeparator18;
        private RibbonComboBox ribbonComboBox1;
        private RibbonButton ribbonButton9;
        private RibbonButton ribbonButton10;
        private RibbonDatePicker ribbonDatePicker1;
        private RibbonNumericBox ribbonNumericBox1;
        private RibbonTextBox ribbonTextBox1;
        private RibbonTimePicker ribbonTimePicker1;
        private RibbonSeparator ribbonSeparator19;
        private RibbonProgressBar ribbonProgressBar1;
        private RibbonTrackBar ribbonTrackBar2;
        private RibbonGroup rgControlsDisabled;
        private RibbonButton ribbonButton21;
        private RibbonButton ribbonButton31;
        private RibbonToolBar ribbonToolBar51;
        private RibbonToggleButton ribbonToggleButton41;
        private RibbonToggleButton ribbonToggleButton51;
        private RibbonToggleButton ribbonToggleButton61;
        private RibbonColorPicker ribbonColorPicker11;
        private RibbonSplitButton ribbonSplitButton11;
        private RibbonButton ribbonButton51;
        private RibbonButton ribbonButton61;
        private RibbonButton ribbonButton71;
        private RibbonButton ribbonButton81;
        private RibbonSeparator ribbonSeparator171;
        private RibbonCheckBox ribbonCheckBox11;
        private RibbonCheckBox ribbonCheckBox21;
        private RibbonSeparator ribbonSeparator181;
        private RibbonComboBox ribbonComboBox11;
        private RibbonButton ribbonButton91;
        private RibbonButton ribbonButton101;
        private RibbonDatePicker ribbonDatePicker11;
        private RibbonNumericBox ribbonNumericBox11;
        private RibbonTextBox ribbonTextBox11;
        private RibbonTimePicker ribbonTimePicker11;
        private RibbonSeparator ribbonSeparator191;
        private RibbonProgressBar ribbonProgressBar11;
        private RibbonTrackBar ribbonTrackBar21;
        private RibbonGroup rgCHPreview;
        private RibbonButton rbCHRefresh;
        private RibbonGroup rgPreview3;
        private RibbonButton rbRefresh3;
        private RibbonBottomToolBar ribbonBottomToolBar1;
        private RibbonGroup appMenuGroup;
        private RibbonTopToolBar ribbonTopToolBar1;
        private RibbonToggleButton wholeFormToggleButton;
        private RibbonToggleButton dropDownToggleButton;

        /// <summary>
        /// Auto-implemented property with its own storage, separate from the _c1FlexGrid field
        /// above.
        /// </summary>
        public C1FlexGridPrimitive C1FlexGrid { get; set; }

        /// <summary>
        /// Creates an instance of the control.
        /// </summary>
        public C1RibbonPrimitive()
        {
            // This call is required by the Windows Form Designer.
            InitializeComponent();
            // Runs after InitializeComponent because localization walks the items that call has
            // just created; run earlier, it would find nothing to translate.
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1RibbonPrimitive));
        }

        #region Methods

        /// <summary>
        /// Shows only the contextual tab group whose Tag names the chosen settings type. Groups
        /// with a null, empty or non-string Tag are skipped and keep their current visibility.
        /// </summary>
        private void SetSelectedSettings(SettingsType value)
        {
            _selectedSettings = value;

            // Every tagged group is visited, so showing one group hides all other tagged groups in
            // the same pass.
            foreach (RibbonContextualTabGroup ctg in rMain.ContextualTabGroups)
            {
                // The as-cast gives null for a Tag that is not a string, and the empty check below
                // then skips that group.
                string tag = ctg.Tag as string;
                if (!string.IsNullOrEmpty(tag))
                {
                    // Compares with the enum member's name. Example: for SettingsType.C1FlexGrid
                    // the text is "C1FlexGrid", so a group tagged "C1FlexGrid" becomes visible and
                    // one tagged "C1Schedule" is hidden. The comparison is ordinal and
                    // case-sensitive.
                    ctg.Visible = tag == value.ToString();
                }
            }
        }

        /// <summary>
        /// Syncs the minimize button with the ribbon's current state. It must be called again
        /// whenever rMain.Minimized changes, because nothing in this method reacts to that change.
        /// </summary>
        private void UpdateMinimizeMaximize()
        {
            // The button offers the opposite of the current state: a minimized ribbon shows the
            // maximize image and tooltip.
            if (rMain.Minimized)
            {
                // The image key has to match an entry in the ribbon's image list. An unknown key
                // leaves the button without an image rather than raising an error.
                minimizeRibbonButton.SmallImageKey = "MaximizeRibbon.png";
                minimizeRibbonButton.ToolTip = Strings.MainForm.MaximizeRibbon;
            }
            else
            {
                minimizeRibbonButton.SmallImageKey = "MinimizeRibbon.png";
                minimizeRibbonButton.ToolTip = Strings.MainForm.MinimizeRibbon;
            }
        }

        /// <summary>
        /// Replaces a combo box's items with one RibbonButton per member of an enum type, captioned
        /// with the member name. The type must be an enum, or Enum.GetValues throws
        /// ArgumentException.
        /// </summary>
        private void FillItems(RibbonComboBox rcb, Type type)
        {
            // Clearing first lets the method run more than once without duplicating items.
            rcb.Items.Clear();

            Array values = Enum.GetValues(type);
            // GetNames and GetValues return members in the same order, sorted by underlying value,
            // so index i pairs each name with its own value.
            string[] names = Enum.GetNames(type);
            for (int i = 0; i < values.Length; i++)
            {
                RibbonButton button = new RibbonButton(names[i]);
                // Stores the boxed enum value, not its name. SelectItem(RibbonComboBox, object)
                // later matches against this Tag with Equals.
                button.Tag = values.GetValue(i);
                rcb.Items.Add(button);
            }
        }

        /// <summary>
        /// Selects the first gallery item whose Tag text equals v.ToString(). Example: for an enum
        /// value whose name is "Tree", the item tagged "Tree" is selected. If nothing matches,
        /// SelectedIndex keeps its old value.
        /// </summary>
        private void SelectItem(RibbonGallery rg, object v)
        {
            for (int i = 0; i < rg.Items.Count; i++)
            {
                // The cast throws InvalidCastException if an item's Tag is not a string. A null
                // Tag simply fails to match, and a null v throws on ToString.
                if ((string)rg.Items[i].Tag == v.ToString())
                {
                    rg.SelectedIndex = i;
                    // Stopping here means that with duplicate tags the first matching item wins.
                    break;
                }
            }
        }

        /// <summary>
        /// Selects the first combo item whose Tag equals v. This works for items built by
        /// FillItems, whose tags are boxed enum values; the combo must be filled first or there is
        /// nothing to match.
        /// </summary>
        private void SelectItem(RibbonComboBox rcb, object v)
        {
            for (int i = 0; i < rcb.Items.Count; i++)
            {
                // A boxed enum equals only a value of the same enum type, so passing the
                // underlying int (for example 1 in place of the enum member) finds no match. An
                // item with a null Tag throws NullReferenceException here.
                if (rcb.Items[i].Tag.Equals(v))
                {
                    rcb.SelectedIndex = i;
                    break;
                }
            }
        }

        /// <summary>
        /// Raises the property-change notification with this control as sender and empty arguments.
        /// Being protected virtual, a derived class can add work around it or suppress it.
        /// </summary>
        protected virtual void OnPropertiesChanged()
        {
            // Guards against invoking a delegate that has no subscribers, which would throw
            // NullReferenceException.
            if (_propertiesChanged != null)
            {
                _propertiesChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Raises the refresh notification the same way OnPropertiesChanged does, with this control
        /// as sender.
        /// </summary>
        protected virtual void OnRefreshClick()
        {
            if (_refreshClick != null)
            {
                _refreshClick(this, EventArgs.Empty);
            }
        }

        #endregion

        #region Events

        #region Overrides

        /// <summary>
        /// Load-time setup. Its steps run in order: fill the combo boxes, apply the current
        /// properties, pick the visible settings group, then sync the minimize button.
        /// </summary>
        protected override void OnLoad(EventArgs e)
        {
            // The base handler runs first, so Load subscribers see the control before this class
            // changes the ribbon.
            base.OnLoad(e);

            // The combos are filled before UpdateProperties so that any SelectItem call on them
            // finds the tagged enum items.
            FillItems(rcbCFGSelectionMode, typeof(SelectionModeEnum));
            FillItems(rcbCFGFocusRect, typeof(FocusRectEnum));

            UpdateProperties();

            if (_showSettingsTabs)
            {
                // Starts with the FlexGrid contextual group visible. Tagged groups for the other
                // previewed controls are hidden in the same call.
                SetSelectedSettings(SettingsType.C1FlexGrid);
            }

            // Runs last so the button reflects the ribbon's state after load.
            UpdateMinimizeMaximize();
        }

        /// <summary>
        /// Passes the theme to the base control and also to the ribbon, which is notified
        /// explicitly through ThemeChanged.
        /// </summary>
        public override void ApplyTheme(C1Theme theme)
        {
            base.ApplyTheme(theme);

            // Called after the base so the ribbon is re-themed once the hosting control has
            // already taken the new theme.
            rMain.ThemeChanged(theme);
        }

        #endregion

        #endregion
    }
}
