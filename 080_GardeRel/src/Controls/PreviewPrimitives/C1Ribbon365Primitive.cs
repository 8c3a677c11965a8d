/*
 * A preview control that hosts a C1Ribbon (rMain) and implements IC1RibbonHolder. On load it fills
 * two FlexGrid option combo boxes from enum types and calls UpdateProperties. When settings tabs
 * are enabled, it then passes C1FlexGrid to SetSelectedSettings, which shows only the contextual
 * tab group whose Tag string matches that name. Finally it sets the minimize button's tooltip to
 * match the ribbon's current state. Property-change and refresh notifications go through private
 * delegate fields. A theme is applied to the base control first and then forwarded to the ribbon.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using C1.Win.Ribbon;
using C1.Win.C1FlexGrid;
using C1.Win.C1TrueDBGrid;
using C1.Win.C1Schedule;

namespace GardeRel.Controls.PreviewPrimitives
{
	/// <summary>
	/// Implementation of C1Ribbon primitive control.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	public partial class C1Ribbon365Primitive : PreviewPrimitiveUserControl, IC1RibbonHolder
	{
		#region ** constructor/ destructor
		/// <summary>
		/// Initializes a new instance of the C1Ribbon365Primitive class.
		/// </summary>
		public C1Ribbon365Primitive()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();
			// This runs after InitializeComponent so that the ribbon items created there already
			// exist and can be localized along with this control. The third argument is the
			// C1RibbonPrimitive type, not this class's own type.
			C1.Win.Localization.StringsManager.LocalizeControl(
				typeof(Strings),
				this,
				typeof(C1RibbonPrimitive));
		}
		#endregion

		#region IC1RibbonHolder

		private C1FlexGridPrimitive _c1FlexGrid;
		private C1TrueDBGridPrimitive _c1TrueDBGrid;
		private C1SchedulePrimitive _c1Schedule;
		private C1ChartPrimitive _c1Chart;

		/// <summary>
		/// Stores the choice in _selectedSettings, then compares each contextual tab group's Tag
		/// (read as a string) with the enum value's name. For example, with value C1FlexGrid, a
		/// group tagged "C1FlexGrid" becomes visible and one tagged "C1Chart" is hidden. Groups
		/// whose Tag is null, empty or not a string are skipped, so they keep whatever visibility
		/// they already had.
		/// </summary>
		private void SetSelectedSettings(SettingsType value)
		{
			_selectedSettings = value;
			foreach (RibbonContextualTabGroup g in rMain.ContextualTabGroups)
			{
				string s = g.Tag as string;
				if (!string.IsNullOrEmpty(s))
				{
					g.Visible = s == value.ToString();
				}
			}
		}

		/// <summary>
		/// The tooltip describes what the button would do next, not the current state. A minimized
		/// ribbon gets the MaximizeRibbon text and an expanded one gets MinimizeRibbon. It only
		/// reflects rMain.Minimized at the moment of the call, so it must be called again whenever
		/// that state changes.
		/// </summary>
		private void UpdateMinimizeMaximize()
		{
			if (rMain.Minimized)
			{
				minimizeRibbonButton.ToolTip = Strings.MainForm.MaximizeRibbon;
			}
			else
			{
				minimizeRibbonButton.ToolTip = Strings.MainForm.MinimizeRibbon;
			}
		}

		/// <summary>
		/// Rebuilds the combo box from an enum type: one RibbonButton per enum member, with the
		/// member name as its text and the boxed enum value in its Tag. Enum.GetValues and
		/// Enum.GetNames list members in the same order, so index i pairs each name with its own
		/// value. The Clear call means repeated calls replace the items rather than appending to
		/// them.
		/// </summary>
		private void FillItems(RibbonComboBox rcb, Type type)
		{
			rcb.Items.Clear();
			Array values = Enum.GetValues(type);
			string[] names = Enum.GetNames(type);
			for (int i = 0; i < values.Length; i++)
			{
				RibbonButton item = new RibbonButton(names[i]);
				item.Tag = values.GetValue(i);
				rcb.Items.Add(item);
			}
		}

		/// <summary>
		/// Gallery items are matched by string. Each Tag is cast to string and compared with
		/// v.ToString(), so for an enum value the Tag must hold the member name. A Tag that is not
		/// a string throws InvalidCastException. The first match wins, and if nothing matches the
		/// current selection is left unchanged.
		/// </summary>
		private void SelectItem(RibbonGallery rg, object v)
		{
			for (int i = 0; i < rg.Items.Count; i++)
			{
				if ((string)rg.Items[i].Tag == v.ToString())
				{
					rg.SelectedIndex = i;
					return;
				}
			}
		}

		/// <summary>
		/// Combo items are matched with Equals against the boxed enum values that FillItems stored
		/// in each Tag. A value of another enum type, or the raw integer, does not match, because
		/// Enum.Equals requires the same type. An item with a null Tag throws
		/// NullReferenceException. If no item matches, SelectedIndex keeps its previous value.
		/// </summary>
		private void SelectItem(RibbonComboBox rcb, object v)
		{
			for (int i = 0; i < rcb.Items.Count; i++)
			{
				if (rcb.Items[i].Tag.Equals(v))
				{
					rcb.SelectedIndex = i;
					return;
				}
			}
		}
		#endregion

		#region Properties

		/// <summary>
		/// Both flags start as true through their constants. _showSettingsTabs decides in OnLoad
		/// whether SetSelectedSettings runs at all.
		/// </summary>
		private bool _showRefreshButton = c_DefShowRefreshButton;
		private const bool c_DefShowRefreshButton = true;
		private bool _showSettingsTabs = c_DefShowSettingsTabs;
		private const bool c_DefShowSettingsTabs = true;
		/// <summary>
		/// Holds the last value passed to SetSelectedSettings; nothing else shown here writes it.
		/// </summary>
		private SettingsType _selectedSettings;

		#endregion

		#region Events

		/// <summary>
		/// Backing delegate for property-change notification. OnPropertiesChanged raises it with
		/// EventArgs.Empty, and the null check means nothing happens when there are no subscribers.
		/// </summary>
		private EventHandler _propertiesChanged;

		protected virtual void OnPropertiesChanged()
		{
			if (_propertiesChanged != null)
				_propertiesChanged(this, EventArgs.Empty);
		}

		/// <summary>
		/// Backing delegate for refresh notification, raised by OnRefreshClick in the same way:
		/// skipped when there are no subscribers, otherwise called with this control as sender.
		/// </summary>
		private EventHandler _refreshClick;

		protected virtual void OnRefreshClick()
		{
			if (_refreshClick != null)
				_refreshClick(this, EventArgs.Empty);
		}
		#endregion
		#region UserControl overrides

		/// <summary>
		/// Overrides the OnLoad method.
		/// </summary>
		/// <param name="e">A <see cref="T:System.EventArgs"></see> containing the event data.</param>
		protected override void OnLoad(EventArgs e)
		{
			// The base call raises the Load event first, so Load subscribers run before the combo
			// boxes are filled.
			base.OnLoad(e);
			// Both combo boxes are filled before UpdateProperties runs, so their enum-tagged items
			// already exist when it is called.
			FillItems(rcbCFGSelectionMode, typeof(SelectionModeEnum));
			FillItems(rcbCFGFocusRect, typeof(FocusRectEnum));
			UpdateProperties();
			// When settings tabs are turned off, SetSelectedSettings is not called here, and every
			// contextual group keeps the visibility set in the designer.
			if (_showSettingsTabs)
			{
				SetSelectedSettings(SettingsType.C1FlexGrid);
			}
			// Sets the tooltip once to match the ribbon's initial minimized state.
			UpdateMinimizeMaximize();
		}

		/// <summary>
		/// Sets the specified theme and applies it to the child controls. 
		/// </summary>
		/// <param name="theme">The theme to apply.</param>
		public override void ApplyTheme(C1.Win.C1Themes.C1Theme theme)
		{
			// The base control receives the theme first; rMain then gets the same theme through
			// ThemeChanged.
			base.ApplyTheme(theme);
			rMain.ThemeChanged(theme);
		}
		#endregion

		#region Designer fields

		/// <summary>
		/// Designer container for components; the fields below are the ribbon items created in
		/// InitializeComponent.
		/// </summary>
		private IContainer components;
		private ImageList ilSmall;
		private ImageList ilLarge;
		private C1Ribbon rMain;
		private RibbonApplicationMenu appMenu;
		private C1BackstageView c1BackstageView1;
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
		/// <summary>
		/// This button's ToolTip is the only property of it set in the code shown, by
		/// UpdateMinimizeMaximize.
		/// </summary>
		private RibbonButton minimizeRibbonButton;
		private RibbonButton expandRibbonButton;
		private RibbonButton helpConfigButton;
		/// <summary>
		/// These colored contextual groups, like the control-specific groups further down, are
		/// shown or hidden by SetSelectedSettings only when their Tag string equals a SettingsType
		/// name.
		/// </summary>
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
		/// <summary>
		/// This contextual group is the one SetSelectedSettings targets on load when settings tabs
		/// are enabled, if its Tag is the string "C1FlexGrid".
		/// </summary>
		private RibbonContextualTabGroup rctgC1FlexGrid;
		private RibbonTab rtC1FlexGrid;
		private RibbonGroup rgCFGPreview;
		private RibbonButton rbCFGRefresh;
		private RibbonGroup rgCFGView;
		/// <summary>
		/// The gallery overload of SelectItem selects items in galleries like this one by comparing
		/// each item's string Tag with a value's text.
		/// </summary>
		private RibbonGallery rglrCFGView;
		private RibbonGalleryItem rgiCFGViewNormal;
		private RibbonGalleryItem rgiCFGViewTree;
		private RibbonGalleryItem rgiCFGViewSubtotals;
		private RibbonGroup rgCFGOptions;
		private RibbonNumericBox rnbCFGFixedColCount;
		private RibbonNumericBox rnbCFGFixedRowCount;
		private RibbonSeparator ribbonSeparator13;
		/// <summary>
		/// Filled in OnLoad from SelectionModeEnum; each item's Tag holds the enum value, which the
		/// combo overload of SelectItem matches with Equals.
		/// </summary>
		private RibbonComboBox rcbCFGSelectionMode;
		/// <summary>
		/// Filled in OnLoad from FocusRectEnum in the same way: item text is the member name and
		/// the Tag is the boxed value.
		/// </summary>
		private RibbonComboBox rcbCFGFocusRect;
		private RibbonSeparator ribbonSeparator15;
		private RibbonCheckBox rcbCFGShowCursor;
		private RibbonContextualTabGroup rctgC1TrueDBGrid;
		private RibbonTab rtC1TrueDBGrid;
		private RibbonGroup rgCTDBPreview;
		private RibbonButton rbCTDBRefresh;
		private RibbonGroup rgCTDBGView;
		/// <summary>
		/// Gallery of TrueDBGrid view items; the gallery overload of SelectItem can select one by
		/// matching its string Tag.
		/// </summary>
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
		/// <summary>
		/// Gallery of schedule view items; selecting one by value also goes through string
		/// comparison of the Tags.
		/// </summary>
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
		/// <summary>
		/// The 2D and 3D chart galleries are separate RibbonGallery fields, so each one needs its
		/// own SelectItem call.
		/// </summary>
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
		/// <summary>
		/// This group has the same item layout as rgControlsNormal above, with field names that end
		/// in an extra "1".
		/// </summary>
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

		#endregion
	}
}
