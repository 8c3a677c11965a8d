/*
 * Builds and caches the look of the ribbon for one VisualStyle. The constructor records the style,
 * fills a table of text brushes, and loads many images from the style's ThemeImages instance into
 * fields and locals. It then creates one Style array per style-element enum and fills each slot
 * through the typed indexers, usually as a normal style with Hot, Pressed, HotPressed or Disabled
 * sub-styles attached. GetRibbonTheme creates at most one instance per VisualStyle under a lock
 * and keeps it in a static array. The remaining getters hand out the stored images, brushes and
 * styles, or fetch a few images and colours on demand.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using C1.Framework;

namespace C1.Win.C1Ribbon
{
	// UI theme
	internal class RibbonTheme : C1.Framework.Theme
	{
		/// <summary>
		/// Runs the whole theme build in a fixed order: style field, brushes, images, table
		/// allocation, then style entries. Each step reads what the one before it produced. The
		/// VisualStyle's ToString text is passed to the base constructor. GetRibbonTheme calls this
		/// while holding RibbonUtil.RibbonLock, so everything here runs under that lock when
		/// reached through it.
		/// </summary>
		public RibbonTheme(VisualStyle ribbonStyle)
			: base(ribbonStyle.ToString())
		{
			// This must be set before LoadTextBrushes runs, because that method switches on
			// _visualStyle. It is also needed before the app menu pane switches further down. If
			// it were set later, every brush slot would stay null.
			_visualStyle = ribbonStyle;
			// One ThemeImages instance per style supplies almost every image below. It is also
			// kept in _themeImages so that a few getters at the end of the class can fetch images
			// when they are read rather than here.
			ThemeImages tr = ThemeImages.GetInstance(ribbonStyle);
			_themeImages = tr;

			// These three flags drive every style-specific branch below. is2010 selects shared
			// Default-position toolbar images instead of per-position ones. is2007Style adds round
			// app-button images and different app-menu padding and spacing. is7Style drops the
			// tab-bottom image. is2010 is computed here from three enum values, while the 2007
			// test is delegated to RibbonUtil.
			bool is2007Style = RibbonUtil.Is2007Style(ribbonStyle);
			bool is2010 = ribbonStyle == VisualStyle.Office2010Black ||
				ribbonStyle == VisualStyle.Office2010Blue ||
				ribbonStyle == VisualStyle.Office2010Silver;
			bool is7Style = ribbonStyle == VisualStyle.Windows7;
			// Fills _brushes, so it has to come before the GetBrush calls that read defaultInner,
			// defaultOuter and disabled further down. Brush slots that this call leaves unset come
			// back null from GetBrush.
			LoadTextBrushes();

			// buttons
			Image hSmallBtnImage = tr.GetSmallButton(ButtonState.Hot);
			// These images are fetched once into locals and then assigned to many styles. For
			// example, the small hot and pressed button images serve the QAT drop-down,
			// ButtonInner, ComboBox, status bar, list item and several menu styles. As a result,
			// many Style objects refer to the same Image objects.
			Image pSmallBtnImage = tr.GetSmallButton(ButtonState.Pressed);
			Image hLargeBtnImage = tr.GetLargeButton(ButtonState.Hot);
			Image pLargeBtnImage = tr.GetLargeButton(ButtonState.Pressed);
			Image hSmallSplitBtnImage = tr.GetSmallSplitButton(SplitButtonState.Hot);
			Image hSmallSplitDropDownImage = tr.GetSmallSplitDropDown(SplitDropDownState.Hot);
			// For the 2010 styles the toolbar hot and pressed images come from the Default
			// position; for the others they come from Single. The same pair is later used by
			// ChildWindowButton, the base toolbar Button and OuterStyles.Button.
			Image hTbBtnImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Single, ToolBarButtonState.Hot);
			Image pTbBtnImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Single, ToolBarButtonState.Pressed);
			// imgCell is the normal background for menu image cells. The three pressed-hot
			// variants (with image, without image, and right-to-left without image) become
			// HotPressed images for toggle cells in drop-downs. In the app menus and sub-menus
			// they serve as both Pressed and HotPressed.
			Image imgCell = tr.GetImageCell(ImageCellStyle.Normal);
			Image ppImageCell = tr.GetImageCell(ImageCellStyle.PressedHotImage);
			Image ppNoImageCell = tr.GetImageCell(ImageCellStyle.PressedHotNoImage);
			Image ppRtlNoImageCell = tr.GetImageCell(ImageCellStyle.PressedRtlHotNoImage);

			// checkbox icons
			_checkBoxImages = new Image[(int)CheckBoxState.MixedDisabled + 1];
			_checkBoxImages[(int)CheckBoxState.UncheckedNormal] = tr.GetCheckBox(0);
			_checkBoxImages[(int)CheckBoxState.UncheckedHot] = tr.GetCheckBox(1);
			_checkBoxImages[(int)CheckBoxState.UncheckedPressed] = tr.GetCheckBox(2);
			_checkBoxImages[(int)CheckBoxState.UncheckedDisabled] = tr.GetCheckBox(3);
			_checkBoxImages[(int)CheckBoxState.CheckedNormal] = tr.GetCheckBox(4);
			_checkBoxImages[(int)CheckBoxState.CheckedHot] = tr.GetCheckBox(5);
			_checkBoxImages[(int)CheckBoxState.CheckedPressed] = tr.GetCheckBox(6);
			_checkBoxImages[(int)CheckBoxState.CheckedDisabled] = tr.GetCheckBox(7);
			_checkBoxImages[(int)CheckBoxState.MixedNormal] = tr.GetCheckBox(8);
			_checkBoxImages[(int)CheckBoxState.MixedHot] = tr.GetCheckBox(9);
			_checkBoxImages[(int)CheckBoxState.MixedPressed] = tr.GetCheckBox(10);
			_checkBoxImages[(int)CheckBoxState.MixedDisabled] = tr.GetCheckBox(11);

			// split buttons
			_largeSplitOuterLightHot = tr.GetLargeSplitOuter();
			_largeSplitButtonLightHot = tr.GetLargeSplitButton(SplitButtonState.LightHot);
			_largeSplitDropDownLightHot = tr.GetLargeSplitDropDown(SplitLargeDropDownState.LightHot);
			_smallSplitOuterLightHot = tr.GetSmallSplitOuter();
			_smallSplitButtonLightHot = tr.GetSmallSplitButton(SplitButtonState.LightHot);

			// disabled button
			_disabledButtonImage = tr.GetImageCell(ImageCellStyle.PressedDisabledButtonImage);
			_disabledButtonNoImage = tr.GetImageCell(ImageCellStyle.PressedDisabledButtonNoImage);
			_rtlDisabledButtonNoImage = tr.GetImageCell(ImageCellStyle.PressedRtlDisabledButtonNoImage);

			// toolbar split buttons
			if (is2010)
			{
				// For the 2010 styles a single Default-position image serves every position. The
				// four normal outer fields share one Image, the four light-hot outer fields share
				// another, and the two split-button fields share a third. Callers that choose by
				// First, Last, Middle or Single therefore get identical images.
				_tbSplitOuterFirstNormal = tr.GetToolBarSplitOuter(ToolBarItemPosition.Default, ToolBarSplitOuterState.Normal);
				_tbSplitOuterLastNormal = _tbSplitOuterFirstNormal;
				_tbSplitOuterMiddleNormal = _tbSplitOuterFirstNormal;
				_tbSplitOuterSingleNormal = _tbSplitOuterFirstNormal;
				_tbSplitOuterFirstLightHot = tr.GetToolBarSplitOuter(ToolBarItemPosition.Default, ToolBarSplitOuterState.LightHot);
				_tbSplitOuterLastLightHot = _tbSplitOuterFirstLightHot;
				_tbSplitOuterMiddleLightHot = _tbSplitOuterFirstLightHot;
				_tbSplitOuterSingleLightHot = _tbSplitOuterFirstLightHot;
				_tbSplitButtonFirstLightHot = tr.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.LightHot);
				_tbSplitButtonMiddleLightHot = _tbSplitButtonFirstLightHot;
			}
			else
			{
				// For the other styles each position gets its own outer image in both normal and
				// light-hot states. Only First and Middle split-button images are loaded, since no
				// Last or Single split-button field exists.
				_tbSplitOuterFirstNormal = tr.GetToolBarSplitOuter(ToolBarItemPosition.First, ToolBarSplitOuterState.Normal);
				_tbSplitOuterLastNormal = tr.GetToolBarSplitOuter(ToolBarItemPosition.Last, ToolBarSplitOuterState.Normal);
				_tbSplitOuterMiddleNormal = tr.GetToolBarSplitOuter(ToolBarItemPosition.Middle, ToolBarSplitOuterState.Normal);
				_tbSplitOuterSingleNormal = tr.GetToolBarSplitOuter(ToolBarItemPosition.Single, ToolBarSplitOuterState.Normal);
				_tbSplitOuterFirstLightHot = tr.GetToolBarSplitOuter(ToolBarItemPosition.First, ToolBarSplitOuterState.LightHot);
				_tbSplitOuterLastLightHot = tr.GetToolBarSplitOuter(ToolBarItemPosition.Last, ToolBarSplitOuterState.LightHot);
				_tbSplitOuterMiddleLightHot = tr.GetToolBarSplitOuter(ToolBarItemPosition.Middle, ToolBarSplitOuterState.LightHot);
				_tbSplitOuterSingleLightHot = tr.GetToolBarSplitOuter(ToolBarItemPosition.Single, ToolBarSplitOuterState.LightHot);
				_tbSplitButtonFirstLightHot = tr.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.LightHot);
				_tbSplitButtonMiddleLightHot = tr.GetToolBarSplitButton(ToolBarItemPosition.Middle, ToolBarSplitButtonState.LightHot);
			}

			// child window buttons
			_childWindowClose = tr.GetMaximizedMdiButton(MaximizedMdiButton.Close);
			_childWindowMinimize = tr.GetMaximizedMdiButton(MaximizedMdiButton.Minimize);
			_childWindowRestore = tr.GetMaximizedMdiButton(MaximizedMdiButton.Restore);

			// child window buttons for RightToLeft
			_childWindowCloseRtl = tr.GetMaximizedMdiButton(MaximizedMdiButton.Close);
			_childWindowCloseRtl.RotateFlip(RotateFlipType.RotateNoneFlipX);
			_childWindowMinimizeRtl = tr.GetMaximizedMdiButton(MaximizedMdiButton.Minimize);
			_childWindowMinimizeRtl.RotateFlip(RotateFlipType.RotateNoneFlipX);
			_childWindowRestoreRtl = tr.GetMaximizedMdiButton(MaximizedMdiButton.Restore);
			_childWindowRestoreRtl.RotateFlip(RotateFlipType.RotateNoneFlipX);

			// arrows and others
			_app7DropDownArrow = ImageUtil.AppMenuArrow;
			// _dropDownArrow and _dropDownArrowDisabled are reused by
			// ComboTextStyles.DropDownArrow below. That style's hot image is fetched separately
			// with ComboBoxHotPressed rather than taken from _dropDownArrowHot, which uses
			// HotPressed.
			_dropDownArrow = tr.GetDropDownArrow(DropDownArrowState.Normal);
			_dropDownArrowOuter = tr.GetDropDownArrow(DropDownArrowState.SplitButtonHotOnQat);
			_dropDownArrowDisabled = tr.GetDropDownArrow(DropDownArrowState.Disabled);
			_dropDownArrowHot = tr.GetDropDownArrow(DropDownArrowState.HotPressed);
			// The normal button and thumb images are reused by the drop-down scroll bar styles.
			// The hot fields here use the ScrollBarHot state, while those styles fetch separate
			// Hot and Pressed images of their own.
			_scrollBarButtonNormal = tr.GetScrollBarButton(ScrollBarButtonState.Normal);
			_scrollBarButtonHot = tr.GetScrollBarButton(ScrollBarButtonState.ScrollBarHot);
			_scrollBarThumbNormal = tr.GetScrollBarThumb(ScrollBarThumbState.Normal);
			_scrollBarThumbHot = tr.GetScrollBarThumb(ScrollBarThumbState.ScrollBarHot);
			_thumbGripperNormal = tr.GetScrollBarGripper(ScrollBarGripperState.Normal);
			// _comboBoxItemHot and the ComboBoxDropDown images are only exposed through
			// properties; no Style in this constructor refers to them.
			_comboBoxItemHot = tr.GetComboBoxItemSelection();
			_comboBoxDropDown = tr.GetComboBoxDropDown(ComboBoxDropDownState.Normal);
			_comboBoxDropDownDisabled = tr.GetComboBoxDropDown(ComboBoxDropDownState.Disabled);
			_comboBoxDropDownEditorHot = tr.GetComboBoxDropDown(ComboBoxDropDownState.EditorHot);
			_comboBoxDropDownHot = tr.GetComboBoxDropDown(ComboBoxDropDownState.Hot);
			_comboBoxDropDownPressed = tr.GetComboBoxDropDown(ComboBoxDropDownState.Pressed);
			// These are a parallel set of combo-box drop-down images for the OnSB variant, fetched
			// with the same five states as the plain set above.
			_comboBoxDropDownOnSB = tr.GetComboBoxDropDownOnSB(ComboBoxDropDownState.Normal);
			_comboBoxDropDownOnSBDisabled = tr.GetComboBoxDropDownOnSB(ComboBoxDropDownState.Disabled);
			_comboBoxDropDownOnSBEditorHot = tr.GetComboBoxDropDownOnSB(ComboBoxDropDownState.EditorHot);
			_comboBoxDropDownOnSBHot = tr.GetComboBoxDropDownOnSB(ComboBoxDropDownState.Hot);
			_comboBoxDropDownOnSBPressed = tr.GetComboBoxDropDownOnSB(ComboBoxDropDownState.Pressed);
			// The text-area images are stored as fields because styles further down read them
			// back. ComboBoxInnerPanel uses the plain set, ComboBoxInnerPanelQS uses the OnSB set,
			// and NumericBoxOuterPanel, TextBoxPanel and the disabled RibbonStyles.TextBoxInner
			// use the text-box set.
			_comboBoxTextArea = tr.GetComboBoxTextArea(TextAreaState.Normal);
			_comboBoxTextAreaDisabled = tr.GetComboBoxTextArea(TextAreaState.Disabled);
			_comboBoxTextAreaHot = tr.GetComboBoxTextArea(TextAreaState.Active);
			_comboBoxTextAreaOnSB = tr.GetComboBoxTextAreaOnSB(TextAreaState.Normal);
			_comboBoxTextAreaOnSBDisabled = tr.GetComboBoxTextAreaOnSB(TextAreaState.Disabled);
			_comboBoxTextAreaOnSBHot = tr.GetComboBoxTextAreaOnSB(TextAreaState.Active);
			_textBoxArea = tr.GetTextBoxTextArea(TextAreaState.Normal);
			_textBoxAreaDisabled = tr.GetTextBoxTextArea(TextAreaState.Disabled);
			_textBoxAreaHot = tr.GetTextBoxTextArea(TextAreaState.Active);
			// Spin-button images are only exposed through properties. The SpinUpButton and
			// SpinDownButton styles below attach no images of their own.
			_spinUpHot = tr.GetSpinUpDownButton(SpinUpDownButtonState.UpHot);
			_spinUpLightHot = tr.GetSpinUpDownButton(SpinUpDownButtonState.UpEditorHot);
			_spinUpPressed = tr.GetSpinUpDownButton(SpinUpDownButtonState.UpPressed);
			_spinDownHot = tr.GetSpinUpDownButton(SpinUpDownButtonState.DownHot);
			_spinDownLightHot = tr.GetSpinUpDownButton(SpinUpDownButtonState.DownEditorHot);
			_spinDownPressed = tr.GetSpinUpDownButton(SpinUpDownButtonState.DownPressed);
			// Key-tip backgrounds in three states. They are exposed through properties and used by
			// no style here.
			_keyTipNormal = tr.GetKeyTipBackground(KeyTipBackgroundState.Normal);
			_keyTipDisabled = tr.GetKeyTipBackground(KeyTipBackgroundState.Disabled);
			_keyTipLayered = tr.GetKeyTipBackground(KeyTipBackgroundState.Layered);
			// base text brush
			Brush defaultInner = GetBrush(ThemeTextBrush.DefaultInner);
			Brush defaultOuter = GetBrush(ThemeTextBrush.DefaultOuter);
			Brush disabled = GetBrush(ThemeTextBrush.Disabled);
			// names is used only to count the members of each style enum. Each table gets one slot
			// per enum name. The indexers cast enum values to int, so the scheme works as long as
			// every value of each enum is below its name count, for example 0 to n-1. A value
			// outside that range would throw on indexer access.
			string[] names;

			// styles

			// ribbon
			names = Enum.GetNames(typeof(RibbonStyles));
			_ribbonStyles = new C1.Framework.Style[names.Length];

			// group
			names = Enum.GetNames(typeof(GroupStyles));
			_groupStyles = new C1.Framework.Style[names.Length];

			// tool bar
			names = Enum.GetNames(typeof(ToolBarStyles));
			_toolBarStyles = new C1.Framework.Style[names.Length];

			// outer items and buttons
			names = Enum.GetNames(typeof(OuterStyles));
			_outerStyles = new C1.Framework.Style[names.Length];

			// status bar
			names = Enum.GetNames(typeof(Win.C1Ribbon.StatusBarStyles));
			_statusBarStyles = new C1.Framework.Style[names.Length];

			// combo box and editor
			names = Enum.GetNames(typeof(ComboTextStyles));
			_comboTextStyles = new C1.Framework.Style[names.Length];

			// drop down
			names = Enum.GetNames(typeof(DropDownStyles));
			_dropDownStyles = new C1.Framework.Style[names.Length];

			// app menu
			names = Enum.GetNames(typeof(AppMenuStyles));
			_appMenuStyles = new C1.Framework.Style[names.Length];

			// app submenu
			names = Enum.GetNames(typeof(AppSubMenuStyles));
			_appSubMenuStyles = new C1.Framework.Style[names.Length];

			// list item
			names = Enum.GetNames(typeof(ListItemStyles));
			_listItemStyles = new C1.Framework.Style[names.Length];

			// track bar
			names = Enum.GetNames(typeof(TrackBarStyles));
			_trackBarStyles = new C1.Framework.Style[names.Length];

			// progress bar
			names = Enum.GetNames(typeof(ProgressBarStyles));
			_progressBarStyles = new C1.Framework.Style[names.Length];

			// gallery
			names = Enum.GetNames(typeof(GalleryStyles));
			_galleryStyles = new C1.Framework.Style[names.Length];

			// calendar
			names = Enum.GetNames(typeof(CalendarStyles));
			_calendarStyles = new C1.Framework.Style[names.Length];

			// ribbon
			Style sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			this[RibbonStyles.Ribbon] = sBase;

			// 7 app menu area
			sBase = new Style();
			// App7MenuArea only gets padding. The padding is scaled through Util.ThickScale, like
			// every thickness and spacing value in this constructor.
			sBase.Padding = Util.ThickScale(0, 0, 1, 0);
			this[RibbonStyles.App7MenuArea] = sBase;

			// 7 app menu button
			Style s7AppMenuBase = new Style();
			s7AppMenuBase.ForeColor = Color.White;
			s7AppMenuBase.HorizontalAlignment = Alignment.Center;
			s7AppMenuBase.VerticalAlignment = Alignment.Center;
			s7AppMenuBase.ChildSpacing = Util.SizeScale(4, 0);
			s7AppMenuBase.Padding = Util.ThickScale(9, 1, 8, 1);
			s7AppMenuBase.BackImageScaling = ImageScaling.EdgesLeftRight;

			// The normal App7MenuButton entry is a clone of the template. Its Hot sub-style is
			// cloned before the normal BackImage is assigned. Disabled is cloned afterwards and
			// then given the disabled brush.
			sBase = s7AppMenuBase.Clone();
			this[RibbonStyles.App7MenuButton] = sBase;

			Style sBaseHot = sBase.Clone();
			// GetColoredAppButton is called on the ThemeImages type rather than on tr. ribbonStyle
			// is not passed to it, so the coloured button images are chosen only by
			// ColoredButton.Default and the button state.
			sBaseHot.BackImage = ThemeImages.GetColoredAppButton(ColoredButton.Default, AppButtonState.Hot);
			sBase.BackImage = ThemeImages.GetColoredAppButton(ColoredButton.Default, AppButtonState.Normal);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;

			// The pressed entry takes the template object itself instead of a clone. Nothing is
			// cloned from s7AppMenuBase after this point, so assigning its BackImage here affects
			// only App7MenuPressedButton.
			sBase = s7AppMenuBase;
			sBase.BackImage = ThemeImages.GetColoredAppButton(ColoredButton.Default, AppButtonState.Pressed);
			this[RibbonStyles.App7MenuPressedButton] = sBase;

			// 2010 panel
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Near;
			sBase.BackImageAlignment = ImageAlignment.Tile;
			sBase.BackImageScaling = ImageScaling.None;
			sBase.Padding = Util.ThickScale(0, 0, 0, 1);
			this[RibbonStyles.AppMenuPanel] = sBase;

			// menu button
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Near;
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			sBase.Margins = Util.ThickScale(4, 3, 4, 3);
			this[RibbonStyles.AppMenu] = sBase;

			if (is2007Style)
			{
				// Hot and Pressed are cloned before the normal round-button image is assigned, and
				// each then gets its own state image. Disabled is cloned after the normal image is
				// set and only has its text brush changed.
				sBaseHot = sBase.Clone();
				sBaseHot.BackImage = tr.GetAppRoundButton(AppButtonState.Hot);
				Style sBasePressed = sBase.Clone();
				sBasePressed.BackImage = tr.GetAppRoundButton(AppButtonState.Pressed);

				sBase.BackImage = tr.GetAppRoundButton(AppButtonState.Normal);
				sBase.Disabled = sBase.Clone();
				sBase.Disabled.ForeBrush = disabled;
				sBase.Hot = sBaseHot;
				sBase.Pressed = sBasePressed;
			}

			// menu button image
			sBase = new Style();
			sBase.ImageAlignment = ImageAlignment.Middle;
			this[RibbonStyles.AppMenuImage] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// TopQatArea
			sBase = new Style();
			sBase.BackImageAlignment = ImageAlignment.Tile;
			this[RibbonStyles.TopQatArea] = sBase;

			// QAT panel
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Padding = Util.ThickScale(0, 0, 0, 2);
			this[RibbonStyles.QuickAccessToolbar] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// QAT left right
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.QatLeftRightCell] = sBase;

			// QAT outer 2010
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			this[RibbonStyles.QatOuter2010] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// QAT left right 2010
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Margins = Util.ThickScale(2, 0);
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.QatLeftRightCell2010] = sBase;

			// QAT shevron
			sBase = new Style();
			this[RibbonStyles.QatShevronArrow] = sBase;
			sBase.BackImageScaling = ImageScaling.HorSides;
			sBase.Pressed = sBase.Clone();
			sBase.BackImage = tr.GetQatShevronArrow(QatShevronArrowState.Normal);
			sBase.Pressed.BackImage = tr.GetQatShevronArrow(QatShevronArrowState.Pressed);

			// QAT drop-down
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.QatDropDownArrow] = sBase;
			sBase.Pressed = sBase.Clone();
			sBase.BackImage = tr.GetQatDropDownArrow(QatDropDownArrowState.Normal);
			sBase.Pressed.BackImage = tr.GetQatDropDownArrow(QatDropDownArrowState.Pressed);

			// QAT split drop-down outer
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Near;
			this[RibbonStyles.QatDropDownOuter] = sBase;

			// QAT split drop-down
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			this[RibbonStyles.QatDropDown] = sBase;

			// The QAT split drop-down shows the shared small-button hot and pressed images in its
			// Hot and Pressed states and has no Disabled sub-style.
			sBaseHot = sBase.Clone();
			Style sBasePp = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBasePp.BackImage = pSmallBtnImage;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// QAT group button image
			sBase = new Style();
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.ImageScaling = ImageScaling.Fit;
			sBase.Padding = Util.ThickScale(3);
			this[RibbonStyles.QatGroupButtonImage] = sBase;

			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = tr.GetGroupOnQat(GroupOnQatState.Hot);
			sBasePp.BackImage = tr.GetGroupOnQat(GroupOnQatState.Pressed);

			sBase.BackImage = tr.GetGroupOnQat(GroupOnQatState.Normal);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// WindowCaptionArea
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Spread;
			this[RibbonStyles.WindowCaptionArea] = sBase;

			// WindowButtonArea
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(0, 0, 0, 2);
			this[RibbonStyles.WindowButtonArea] = sBase;

			// ChildWindowButtonArea
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Margins = Util.ThickScale(1, 0, 0, 2);
			this[RibbonStyles.ChildWindowButtonArea] = sBase;

			// ChildWindowButton
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			this[RibbonStyles.ChildWindowButton] = sBase;

			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = hTbBtnImage;
			sBasePp.BackImage = pTbBtnImage;

			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// ConfigToolBar
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Margins = Util.ThickScale(0, 0, 0, 2);
			this[RibbonStyles.ConfigToolBar] = sBase;

			// BottomArea
			sBase = new Style();
			sBase.Padding = Util.ThickScale(0, 2, 1, 0);
			sBase.BackImage = tr.GetQatBelowRibbonBackground();
			this[RibbonStyles.BottomArea] = sBase;

			// contextual tab group
			sBase = new Style();
			sBase.ForeBrush = defaultOuter;
			sBase.Padding = Util.ThickScale(6, 2, 6, 2);
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			this[RibbonStyles.ContextualTabGroup] = sBase;

			// contextual tab group place
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			sBase.VerticalAlignment = Alignment.Spread;
			this[RibbonStyles.ContextualTabPlace] = sBase;

			// tab
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(10, 2, 10, 2);
			sBase.ChildSpacing = Util.SizeScale(2, 0);
			sBase.VerticalAlignment = Alignment.Center;
			this[RibbonStyles.Tab] = sBase;

			Style sHotTab;
			// sPressedTab is cloned while ForeBrush is still defaultInner. ForeBrush is then
			// switched to defaultOuter, and sHotTab is cloned after that switch. sHotSelectedTab
			// is cloned from sPressedTab. So the Pressed and HotPressed states are built from the
			// defaultInner settings, while the normal and Hot states are built from defaultOuter.
			Style sPressedTab = sBase.Clone();
			Style sHotSelectedTab;
			sBase.ForeBrush = defaultOuter;

			sHotTab = sBase.Clone();
			sHotTab.BackImage = tr.GetTab(RibbonTabColor.Default, RibbonTabState.Hot);
			sPressedTab.BackImage = tr.GetTab(RibbonTabColor.Default, RibbonTabState.Selected);
			sHotSelectedTab = sPressedTab.Clone();
			sHotSelectedTab.BackImage = tr.GetTab(RibbonTabColor.Default, RibbonTabState.HotSelected);
			sBase.Hot = sHotTab;
			sBase.Pressed = sPressedTab;
			sBase.HotPressed = sHotSelectedTab;

			// tab image
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Margins = Util.ThickScale(1, 2, 1, 2);
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.ImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.TabImage] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// tab text
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(1, 0, 0, 0);
			sBase.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			sBase.WordWrap = false;
			this[RibbonStyles.TabText] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// tab area
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Spread;
			this[RibbonStyles.TabArea] = sBase;

			// header of active application
			sBase = new Style();
			sBase.BackImage = tr.GetTabArea(RibbonTabColor.Default);
			sBase.BackImageAlignment = ImageAlignment.Zoom;
			this[RibbonStyles.RibbonHeaderArea] = sBase;

			// content
			sBase = new Style();
			sBase.BackImage = tr.GetTabPage(RibbonTabColor.Default);
			this[RibbonStyles.ContentArea] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// tab bottom
			sBase = new Style();
			if (!is7Style)
			{
				sBase.BackImage = tr.GetTabBottom(RibbonTabColor.Default);
				sBase.BackImageScaling = ImageScaling.EdgesBoth;
			}
			this[RibbonStyles.TabBottomArea] = sBase;

			// button image
			sBase = new Style();
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.ImageScaling = ImageScaling.None;
			this[RibbonStyles.ButtonImage] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// button image flip
			sBase = new Style();
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.ImageScaling = ImageScaling.None;
			sBase.ImageAllowFlip = true;
			this[RibbonStyles.ButtonImageFlip] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// split button image
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.SplitButtonImage] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// split button image flip
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.HorSides;
			sBase.ImageAllowFlip = true;
			this[RibbonStyles.SplitButtonImageFlip] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// large button image
			sBase = new Style();
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.ImageScaling = ImageScaling.None;
			sBase.Margins = Util.ThickScale(0, 0, 0, 1);
			this[RibbonStyles.LargeButtonImage] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// large button image flip
			sBase = new Style();
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.ImageScaling = ImageScaling.None;
			sBase.ImageAllowFlip = true;
			sBase.Margins = Util.ThickScale(0, 0, 0, 1);
			this[RibbonStyles.LargeButtonImageFlip] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// outer element (instead of text element)
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Spread;
			this[RibbonStyles.OuterElement] = sBase;

			// large button outer
			sBase = sBase.Clone();
			sBase.Margins = Util.ThickScale(0, 1, 0, 0);
			sBase.ChildSpacing = Util.SizeScale(0, 0);
			this[RibbonStyles.LargeButtonOuter] = sBase;
			
			// child elements
			Style sBaseChild = new Style();
			sBaseChild.ForeBrush = defaultInner;
			sBaseChild.HorizontalAlignment = Alignment.Center;
			sBaseChild.VerticalAlignment = Alignment.Center;
			sBaseChild.ChildSpacing = Util.SizeScale(3, 0);

			// button inner
			sBase = sBaseChild.Clone();
			sBase.Padding = Util.ThickScale(3, 2, 3, 2);
			this[RibbonStyles.ButtonInner] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBasePp.BackImage = pSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// large button inner
			sBase = sBaseChild.Clone();
			sBase.Padding = Util.ThickScale(2, 2, 2, 0);
			this[RibbonStyles.LargeButtonInner] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = hLargeBtnImage;
			sBasePp.BackImage = pLargeBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// CheckBox
			sBase = sBaseChild.Clone();
			sBase.ForeBrush = defaultInner;
			sBase.ChildSpacing = Util.SizeScale(5, 0);
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(3, 1);
			this[RibbonStyles.CheckBox] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// CheckBox image
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.CheckBoxImage] = sBase;

			// large split button
			sBase = sBaseChild.Clone();
			sBase.Padding = Util.ThickScale(2, 2, 2, 1);
			this[RibbonStyles.LargeSplitButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = tr.GetLargeSplitButton(SplitButtonState.Hot);
			sBasePp.BackImage = tr.GetLargeSplitButton(SplitButtonState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// large split drop-down
			sBase = sBaseChild.Clone();
			sBase.Padding = Util.ThickScale(2, 0);
			this[RibbonStyles.LargeSplitDropDown] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = tr.GetLargeSplitDropDown(SplitLargeDropDownState.Hot);
			sBasePp.BackImage = tr.GetLargeSplitDropDown(SplitLargeDropDownState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// small split button
			sBase = sBaseChild.Clone();
			sBase.Padding = Util.ThickScale(3, 2);
			this[RibbonStyles.SmallSplitButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitBtnImage;
			sBasePp.BackImage = tr.GetSmallSplitButton(SplitButtonState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// small split drop-down
			sBase = sBaseChild.Clone();
			sBase.Padding = Util.ThickScale(2, 2, 4, 2);
			this[RibbonStyles.SmallSplitDropDown] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitDropDownImage;
			sBasePp.BackImage = tr.GetSmallSplitDropDown(SplitDropDownState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// text with down arrow
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.ChildSpacing = Util.SizeScale(2, 0);
			this[RibbonStyles.Text2ArrowCell] = sBase;

			// group item separator
			sBase = new Style();
			sBase.BackImage = tr.GetGroupItemSeparator();
			sBase.Margins = Util.ThickScale(1, 8, 1, 10);
			this[RibbonStyles.GroupItemSeparator] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// 7 icon
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.Win7Icon] = sBase;

			// 7 icon area
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(2, 3, 0, 0);
			this[RibbonStyles.Win7IconArea] = sBase;

			// text box outer
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(3, 0);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			this[RibbonStyles.TextBoxOuter] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// text box inner
			sBase = new Style();
			sBase.WordWrap = false;
			this[RibbonStyles.TextBoxInner] = sBase;

			sBaseHot = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Disabled.BackImage = _textBoxAreaDisabled;
			sBase.Hot = sBaseHot;

			// text box inner on aero glass
			sBase = new Style();
			sBase.ForeBrush = Brushes.White;
			sBase.BackBrush = Brushes.Black;
			sBase.Padding = Util.ThickScale(1, 1, 1, 1);
			sBase.WordWrap = false;
			this[RibbonStyles.TextBoxOnGlass] = sBase;
			sBaseHot = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;

			// combo box outer
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			this[RibbonStyles.ComboBox] = sBase;

			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBasePp.BackImage = pSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// spin up arrow
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.SpinUpArrow] = sBase;
			sBase.Disabled = sBase.Clone();

			sBase.BackImage = tr.GetSpinUpDownArrow(SpinUpDownArrowState.UpNormal);
			sBase.Disabled.BackImage = tr.GetSpinUpDownArrow(SpinUpDownArrowState.UpDisabled);

			// spin down arrow
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[RibbonStyles.SpinDownArrow] = sBase;
			sBase.Disabled = sBase.Clone();

			sBase.BackImage = tr.GetSpinUpDownArrow(SpinUpDownArrowState.DownNormal);
			sBase.Disabled.BackImage = tr.GetSpinUpDownArrow(SpinUpDownArrowState.DownDisabled);

			// spin up outer button
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			this[RibbonStyles.SpinUpButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();

			sBase.Disabled = sBase.Clone();
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// spin down outer button
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			this[RibbonStyles.SpinDownButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();

			sBase.Disabled = sBase.Clone();
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// content
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Center;
			sBase.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			sBase.WordWrap = false;
			this[RibbonStyles.Content] = sBase;
			Style sBaseContent = sBase;

			// menu content
			sBase = sBaseContent.Clone();
			sBase.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Show;
			this[RibbonStyles.MenuContent] = sBase;

			// content 2
			sBase = sBaseContent.Clone();
			sBase.VerticalAlignment = Alignment.Near;
			this[RibbonStyles.Content2] = sBase;

			// component area text
			sBase = sBaseContent.Clone();
			sBase.ForeBrush = defaultInner;
			this[RibbonStyles.InnerText] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase = sBaseContent.Clone();
			sBase.ForeBrush = defaultOuter;
			this[RibbonStyles.OuterText] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// label area
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(3, 1, 4, 2);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Center;
			this[RibbonStyles.Label] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// drop down
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.HorSides;
			sBase.Padding = Util.ThickScale(1);
			this[RibbonStyles.DropDown] = sBase;

			// tool bar
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			this[RibbonStyles.ToolBar] = sBase;

			// win button area
			sBase = new Style();
			this[RibbonStyles.WinButtonArea] = sBase;

			// top host
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			this[RibbonStyles.TopHost] = sBase;

			// top tool bar
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			this[RibbonStyles.TopToolBar] = sBase;

			// bottom component tool bar
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Padding = Util.ThickScale(0, 0, 1, 2);
			this[RibbonStyles.BottomToolBar] = sBase;

			// status bar
			sBase = new Style();
			this[RibbonStyles.StatusBar] = sBase;

			// base bar group
			sBase = new Style();
			sBase.Margins = Util.ThickScale(1, 1, 0, 0);
			this[GroupStyles.PopupGroup] = sBase;

			// first group
			sBase = new Style();
			sBase.Margins = Util.ThickScale(3, 2, 1, 1);
			this[GroupStyles.FirstGroup] = sBase;

			// next group
			sBase = new Style();
			sBase.Margins = Util.ThickScale(0, 2, 1, 1);
			this[GroupStyles.NextGroup] = sBase;

			// center pane
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			this[GroupStyles.CenterPane] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = tr.GetExpandedGroup(RibbonTabColor.Default, ExpandedGroupState.Hot);
			sBase.BackImage = tr.GetExpandedGroup(RibbonTabColor.Default, ExpandedGroupState.Normal);
			sBase.Hot = sBaseHot;

			// content area
			sBase = new Style();
			sBase.Padding = Util.ThickScale(5, 2, 6, 0);
			sBase.VerticalAlignment = Alignment.Center;
			sBase.ChildSpacing = Util.SizeScale(2, 1);
			this[GroupStyles.ContentArea] = sBase;

			// caption area
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Far;
			sBase.Padding = Util.ThickScale(3, 0);
			this[GroupStyles.CaptionArea] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = tr.GetGroupCaption(RibbonTabColor.Default, ExpandedGroupState.Hot);
			sBase.BackImage = tr.GetGroupCaption(RibbonTabColor.Default, ExpandedGroupState.Normal);
			sBase.Hot = sBaseHot;

			// label area
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(1, 0, 1, 1);
			this[GroupStyles.LabelArea] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// label area trimmed
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.Padding = Util.ThickScale(1, 0, 1, 1);
			this[GroupStyles.LabelAreaTrimmed] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// label
			sBase = new Style();
			sBase.ForeBrush = GetBrush(ThemeTextBrush.GroupLabel);
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			sBase.WordWrap = false;
			this[GroupStyles.Label] = sBase;
			sBase.Disabled = sBase.Clone();
			if (ribbonStyle == VisualStyle.Office2007Black)
				sBase.Disabled.ForeBrush = Brushes.LightGray;
			else
				sBase.Disabled.ForeBrush = disabled;

			// launcher outer
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Far;
			sBase.Padding = Util.ThickScale(0, 0, 0, 3);
			this[GroupStyles.LauncherOuter] = sBase;

			// launcher inner
			sBase = new Style();
			sBase.BackImage = tr.GetDialogLauncher(DialogLauncherState.Normal);
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[GroupStyles.LauncherInner] = sBase;

			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = tr.GetDialogLauncher(DialogLauncherState.Hot);
			sBasePp = sBase.Clone();
			sBasePp.BackImage = tr.GetDialogLauncher(DialogLauncherState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetDialogLauncher(DialogLauncherState.Disabled);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// first button outer
			sBase = new Style();
			sBase.Margins = Util.ThickScale(3, 2, 2, 2);
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Near;
			this[GroupStyles.FirstButtonOuter] = sBase;

			// next button outer
			sBase = new Style();
			sBase.Margins = Util.ThickScale(1, 2, 2, 2);
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Near;
			this[GroupStyles.NextButtonOuter] = sBase;

			// button inner
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(4, 3, 4, 4);
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Near;
			this[GroupStyles.ButtonInner] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = tr.GetCollapsedGroup(RibbonTabColor.Default, CollapsedGroupState.Hot);
			sBasePp = sBase.Clone();
			sBasePp.BackImage = tr.GetCollapsedGroup(RibbonTabColor.Default, CollapsedGroupState.Pressed);
			sBase.BackImage = tr.GetCollapsedGroup(RibbonTabColor.Default, CollapsedGroupState.Normal);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// button icon
			sBase = new Style();
			sBase.Margins = Util.ThickScale(4, 2, 4, 0);
			sBase.Padding = Util.ThickScale(7, 5, 8, 10);
			sBase.ImageAlignment = ImageAlignment.Stretch;
			sBase.ImageScaling = ImageScaling.Fit;
			sBase.BackImage = tr.GetGroupImageBox();
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.Fit;
			this[GroupStyles.ButtonImage] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// tool bar inner

			// base
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(4, 1);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			sBase.VerticalAlignment = Alignment.Center;
			sBase.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Single, ToolBarButtonState.Normal);
			this[ToolBarStyles.Item] = sBase;
			Style sBaseCenter = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			// The Button entry is a clone of Item taken after Item's Disabled was attached. It
			// then gets fresh Hot, Pressed and Disabled sub-styles, so its Disabled slot is
			// reassigned rather than shared.
			sBase = sBase.Clone();
			this[ToolBarStyles.Button] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hTbBtnImage;
			sBasePp = sBase.Clone();
			sBasePp.BackImage = pTbBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// center item and button
			sBase = sBaseCenter.Clone();
			sBase.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Center, ToolBarButtonState.Normal);
			this[ToolBarStyles.ItemCenter] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase = sBase.Clone();
			this[ToolBarStyles.ButtonCenter] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Center, ToolBarButtonState.Hot);
			sBasePp = sBase.Clone();
			sBasePp.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Center, ToolBarButtonState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// left item and button
			sBase = sBaseCenter.Clone();
			sBase.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.First, ToolBarButtonState.Normal);
			this[ToolBarStyles.ItemLeft] = sBase;

			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase = sBase.Clone();
			this[ToolBarStyles.ButtonLeft] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.First, ToolBarButtonState.Hot);
			sBasePp = sBase.Clone();
			sBasePp.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.First, ToolBarButtonState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// right item and button
			sBase = sBaseCenter.Clone();
			sBase.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Last, ToolBarButtonState.Normal);
			this[ToolBarStyles.ItemRight] = sBase;

			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase = sBase.Clone();
			this[ToolBarStyles.ButtonRight] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Last, ToolBarButtonState.Hot);
			sBasePp = sBase.Clone();
			sBasePp.BackImage = tr.GetToolBarButton(is2010 ? ToolBarItemPosition.Default : ToolBarItemPosition.Last, ToolBarButtonState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// split button
			sBase = sBaseCenter.Clone();
			sBase.BackImage = null;
			sBase.Padding = Util.ThickScale(4, 2, 3, 2);
			this[ToolBarStyles.SplitButtonCenter] = sBase;

			// sBaseChild is reused here as the template for SplitButtonLeft. It is cloned before
			// Hot and Pressed are attached to SplitButtonCenter.
			sBaseChild = sBase.Clone();
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			// The hot and pressed split-button images use the Middle position for the center
			// entry, or Default for 2010. The left entry below uses First instead.
			if (is2010)
			{
				sBaseHot.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Pressed);
			}
			else
			{
				sBaseHot.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.Middle, ToolBarSplitButtonState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.Middle, ToolBarSplitButtonState.Pressed);
			}
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			sBase = sBaseChild.Clone();
			this[ToolBarStyles.SplitButtonLeft] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			if (is2010)
			{
				sBaseHot.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Pressed);
			}
			else
			{
				sBaseHot.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.Pressed);
			}
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// split drop-down
			sBase = sBaseChild.Clone();
			sBase.Padding = Util.ThickScale(2, 2, 4, 2);
			this[ToolBarStyles.SplitDropDownCenter] = sBase;

			sBaseChild = sBase.Clone();
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			if (is2010)
			{
				sBaseHot.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Pressed);
			}
			else
			{
				sBaseHot.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Middle, ToolBarSplitDropDownState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Middle, ToolBarSplitDropDownState.Pressed);
			}
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// The right drop-down part uses the Last position, or Default for 2010, matching the
			// left split button's First.
			sBase = sBaseChild.Clone();
			this[ToolBarStyles.SplitDropDownRight] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			if (is2010)
			{
				sBaseHot.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Pressed);
			}
			else
			{
				sBaseHot.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Last, ToolBarSplitDropDownState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Last, ToolBarSplitDropDownState.Pressed);
			}
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// separator
			sBase = new Style();
			sBase.BackImage = tr.GetToolBarItemSeparator();
			this[ToolBarStyles.Separator] = sBase;

			// outer element base item
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(3, 1);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			this[OuterStyles.Item] = sBase;
			Style sBaseItem = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.ForeBrush = defaultOuter;

			// button
			sBase = sBaseItem.Clone();
			this[OuterStyles.Button] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hTbBtnImage;
			sBasePp = sBase.Clone();
			sBasePp.BackImage = pTbBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.ForeBrush = defaultOuter;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// separator
			sBase = new Style();
			sBase.BackImage = tr.GetTitleBarSeparator();
			sBase.Margins = Util.ThickScale(2, 0);
			this[OuterStyles.Separator] = sBase;

			// split button
			sBase = sBaseItem.Clone();
			this[OuterStyles.SplitButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			if (is2010)
			{
				sBaseHot.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.Default, ToolBarSplitButtonState.Pressed);
			}
			else
			{
				sBaseHot.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitButton(ToolBarItemPosition.First, ToolBarSplitButtonState.Pressed);
			}
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.ForeBrush = defaultOuter;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// split drop-down
			sBase = sBaseItem.Clone();
			this[OuterStyles.SplitDropDown] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			if (is2010)
			{
				sBaseHot.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Default, ToolBarSplitDropDownState.Pressed);
			}
			else
			{
				sBaseHot.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Last, ToolBarSplitDropDownState.Hot);
				sBasePp.BackImage = tr.GetToolBarSplitDropDown(ToolBarItemPosition.Last, ToolBarSplitDropDownState.Pressed);
			}
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.ForeBrush = defaultOuter;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// status bar button
			// base
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Margins = Util.ThickScale(0, 1, 0, 0);
			this[StatusBarStyles.ButtonOuter] = sBase;

			// Status bar inner buttons, split buttons, drop-downs and combo boxes all use the same
			// order: Hot, Pressed and Disabled are cloned while ForeBrush is defaultInner, then
			// the normal style switches to defaultOuter.
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(3, 0);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			this[StatusBarStyles.ButtonInner] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBasePp = sBase.Clone();
			sBasePp.BackImage = pSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.ForeBrush = defaultOuter;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// split button
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(4, 0, 3, 0);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			this[StatusBarStyles.SmallSplitButton] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitBtnImage;
			sBasePp = sBase.Clone();
			sBasePp.BackImage = tr.GetSmallSplitButton(SplitButtonState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.ForeBrush = defaultOuter;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// split drop-down
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 0, 3, 0);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			this[StatusBarStyles.SmallSplitDropDown] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitDropDownImage;
			sBasePp = sBase.Clone();
			sBasePp.BackImage = tr.GetSmallSplitDropDown(SplitDropDownState.Pressed);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.ForeBrush = defaultOuter;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// status bar text box
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(3, 0, 0, 0);
			sBase.BackBrush = Brushes.White;
			sBase.Border = Util.ThickScale(1, 1, 1, 1);
			sBase.BorderBrush = Brushes.LightSteelBlue;
			sBase.WordWrap = false;
			this[StatusBarStyles.TextBoxInner] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BorderBrush = Brushes.SteelBlue;

			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;

			// status bar combo box
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(3, 0, 4, 0);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			this[StatusBarStyles.ComboBox] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBasePp = sBase.Clone();
			sBasePp.BackImage = pSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.ForeBrush = defaultOuter;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// notifications area
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Center;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.BackImage = tr.GetStatusBarNotificationsArea();
			this[StatusBarStyles.NotificationsArea] = sBase;

			// text area
			sBase = new Style();
			sBase.ForeBrush = defaultOuter;
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(3, 0);
			sBase.Margins = Util.ThickScale(0, 0, 0, 1);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			this[StatusBarStyles.TextArea] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// text cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Padding = Util.ThickScale(0, 1, 0, 1);
			sBase.Margins = Util.ThickScale(0, 0, 0, 1);
			this[StatusBarStyles.TextCell] = sBase;

			// item separator
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Margins = Util.ThickScale(1, 0);
			sBase.BackImage = tr.GetStatusBarItemSeparator();
			this[StatusBarStyles.ItemSeparator] = sBase;

			// area separator
			sBase = new Style();
			sBase.BackImage = tr.GetStatusBarAreaSeparator();
			this[StatusBarStyles.AreaSeparator] = sBase;

			// view controls area
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Center;
			sBase.BackImage = tr.GetStatusBarControlsArea();
			this[StatusBarStyles.ViewControlsArea] = sBase;

			// sizing grip area
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Far;
			sBase.HorizontalAlignment = Alignment.Far;
			sBase.BackImage = tr.GetStatusBarControlsArea();
			this[StatusBarStyles.SizingGripArea] = sBase;

			// sizing grip
			sBase = new Style();
			sBase.BackImage = tr.GetResizeGripper();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[StatusBarStyles.SizingGrip] = sBase;

			// combo box text
			// inner panel
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			sBase.Padding = Util.ThickScale(3, 0, 1, 0);
			sBase.VerticalAlignment = Alignment.Center;
			this[ComboTextStyles.ComboBoxInnerPanel] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = _comboBoxTextAreaHot;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = _comboBoxTextAreaDisabled;
			sBase.BackImage = _comboBoxTextArea;
			sBase.Hot = sBaseHot;

			// inner panel
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			sBase.Padding = Util.ThickScale(3, 0, 1, 0);
			sBase.VerticalAlignment = Alignment.Center;
			this[ComboTextStyles.ComboBoxInnerPanelQS] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = _comboBoxTextAreaOnSBHot;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = _comboBoxTextAreaOnSBDisabled;
			sBase.BackImage = _comboBoxTextAreaOnSB;
			sBase.Hot = sBaseHot;

			// outer panel
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Spread;
			this[ComboTextStyles.ComboBoxOuterPanel] = sBase;

			// combo editor
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(3, 0, 1, 0);
			sBase.ChildSpacing = Util.SizeScale(3, 0);
			this[ComboTextStyles.ComboEditBox] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase = sBase.Clone();
			sBase.ForeBrush = defaultOuter;
			this[ComboTextStyles.ComboEditBoxOuter] = sBase;

			// combo text
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			sBase.WordWrap = false;
			this[ComboTextStyles.ComboText] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// combo drop-down arrow
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[ComboTextStyles.DropDownArrow] = sBase;
			sBaseHot = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = _dropDownArrowDisabled;
			sBase.BackImage = _dropDownArrow;
			sBaseHot.BackImage = tr.GetDropDownArrow(DropDownArrowState.ComboBoxHotPressed);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot;

			// combo box button
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(4, 0, 0, 0);
			this[ComboTextStyles.DropDownButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// date picker drop-down
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[ComboTextStyles.DropDownDateArrow] = sBase;
			sBaseHot = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.Disabled);
			sBase.BackImage = tr.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.Normal);
			sBaseHot.BackImage = tr.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.HotPressed);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot;

			// RTL date picker drop-down
			sBase = new Style();
			this[ComboTextStyles.DropDownDateArrowRtl] = sBase;
			sBaseHot = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.DisabledRtl);
			sBase.BackImage = tr.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.NormalRtl);
			sBaseHot.BackImage = tr.GetDatePickerDropDownArrow(DatePickerDropDownArrowState.HotPressedRtl);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot;

			// menu combo box
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(0, 0, 2, 0);
			sBase.ChildSpacing = Util.SizeScale(6, 0);
			this[ComboTextStyles.MenuComboBox] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;

			// menu image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 3, 4);
			sBase.BackImageAlignment = ImageAlignment.Middle;
			this[ComboTextStyles.MenuImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBase.BackImage = imgCell;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// numeric box panel
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			sBase.Padding = Util.ThickScale(3, 0, 2, 0);
			sBase.VerticalAlignment = Alignment.Center;
			this[ComboTextStyles.NumericBoxOuterPanel] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = _textBoxAreaHot;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = _textBoxAreaDisabled;
			sBase.BackImage = _textBoxArea;
			sBase.Hot = sBaseHot;

			// numeric box text panel
			sBase = new Style();
			sBase.ChildSpacing = Util.SizeScale(1, 0);
			sBase.VerticalAlignment = Alignment.Center;
			this[ComboTextStyles.NumericBoxTextPanel] = sBase;

			// text box inner
			sBase = new Style();
			sBase.ForeBrush = GetBrush(ThemeTextBrush.DefaultTextBox);
			sBase.WordWrap = false;
			this[ComboTextStyles.TextBoxInner] = sBase;

			sBaseHot = sBase.Clone();
			sBaseHot.BackBrush = GetBrush(ThemeTextBrush.TextAreaHot);

			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackBrush = GetBrush(ThemeTextBrush.TextAreaDisabled);
			sBase.Disabled.ForeBrush = disabled;
			sBase.BackBrush = GetBrush(ThemeTextBrush.TextArea);
			sBase.Hot = sBaseHot;

			// text box inner on aero glass
			sBase = new Style();
			sBase.ForeBrush = Brushes.White;
			sBase.BackBrush = Brushes.Black;
			sBase.WordWrap = false;
			this[ComboTextStyles.TextBoxInnerOnGlass] = sBase;
			sBaseHot = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;

			// text box panel
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			sBase.Padding = Util.ThickScale(3, 0);
			sBase.VerticalAlignment = Alignment.Center;
			this[ComboTextStyles.TextBoxPanel] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = _textBoxAreaHot;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = _textBoxAreaDisabled;
			sBase.BackImage = _textBoxArea;
			sBase.Hot = sBaseHot;

			// drop-down

			// image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 3, 4);
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.ImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBase.BackImage = imgCell;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBasePp.Clone();

			// option image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(3, 2, 1, 2);
			sBase.ImageAlignment = ImageAlignment.Middle;
			this[DropDownStyles.OptionImageCell] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// toggle button image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 3, 4);
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.ToggleButtonImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			Style sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = tr.GetImageCell(ImageCellStyle.PressedImage);
			sBaseHotPressed.BackImage = ppImageCell;
			sBase.BackImage = imgCell;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetImageCell(ImageCellStyle.PressedDisabledImage);
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// toggle button no image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 3, 4);
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.ToggleButtonNoImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = tr.GetImageCell(ImageCellStyle.PressedNoImage);
			sBaseHotPressed.BackImage = ppNoImageCell;
			sBase.BackImage = imgCell;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetImageCell(ImageCellStyle.PressedDisabledNoImage);
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// RTL toggle button no image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 3, 4);
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.ToggleButtonRtlNoImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = tr.GetImageCell(ImageCellStyle.PressedRtlNoImage);
			sBaseHotPressed.BackImage = ppRtlNoImageCell;
			sBase.BackImage = imgCell;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetImageCell(ImageCellStyle.PressedRtlDisabledNoImage);
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// label cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(6, 0, 8, 0);
			this[DropDownStyles.LabelCell] = sBase;

			// option label cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(4, 0, 3, 1);
			this[DropDownStyles.OptionLabelCell] = sBase;

			// short cut cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Far;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(10, 0, 0, 0);
			sBase.WordWrap = false;
			this[DropDownStyles.ShortcutCell] = sBase;

			// arrow cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 0, 0, 0);
			this[DropDownStyles.ArrowCell] = sBase;

			// arrow element
			sBase = new Style();
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			sBase.Margins = Util.ThickScale(4, 7, 4, 8);
			this[DropDownStyles.ArrowElement] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetSubMenuArrow(SubMenuArrowState.Disabled);
			sBase.BackImage = tr.GetSubMenuArrow(SubMenuArrowState.Normal);

			// button image
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.ButtonImage] = sBase;

			// button image flip
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.HorSides;
			sBase.ImageAllowFlip = true;
			this[DropDownStyles.ButtonImageFlip] = sBase;

			// text cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Far;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(6, 0, 3, 0);
			this[DropDownStyles.TextCell] = sBase;

			// text box
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(3, 1, 0, 1);
			sBase.BackBrush = Brushes.White;
			sBase.Border = Util.ThickScale(1, 1, 1, 1);
			sBase.BorderBrush = Brushes.LightSteelBlue;
			sBase.WordWrap = false;
			this[DropDownStyles.TextBox] = sBase;

			sBaseHot = sBase.Clone();
			sBaseHot.BorderBrush = Brushes.SteelBlue;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;

			// popup panel separator
			sBase = new Style();
			sBase.BackImage = tr.GetPopupPanelSeparator();
			this[DropDownStyles.PopupPanelSeparator] = sBase;

			// color picker item
			sBase = new Style();
			sBase.BackBrush = Brushes.White;
			this[DropDownStyles.ColorPickerItem] = sBase;

			// combo grip panel
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(0, 4, 0, 0);
			sBase.BackImage = tr.GetPopupGripPanel(GripPanelStyle.Bottom);
			sBase.Cursor = Cursors.SizeNS;
			this[DropDownStyles.ComboGripPanel] = sBase;

			// combo drop-down grip panel
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(0, 2, 0, 0);
			sBase.BackImage = tr.GetPopupGripPanel(GripPanelStyle.Top);
			sBase.Cursor = Cursors.SizeNS;
			this[DropDownStyles.ComboGripTopPanel] = sBase;

			// combo grip handle
			sBase = new Style();
			sBase.BackImage = tr.GetPopupResizeGripper();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.ComboGripHandle] = sBase;

			// menu grip panel
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(0, 4, 0, 0);
			sBase.BackImage = tr.GetPopupGripPanel(GripPanelStyle.Bottom);
			sBase.Cursor = Cursors.SizeNS;
			this[DropDownStyles.MenuGripPanel] = sBase;

			// menu drop-down grip panel
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(0, 2, 0, 0);
			sBase.BackImage = tr.GetPopupGripPanel(GripPanelStyle.Top);
			sBase.Cursor = Cursors.SizeNS;
			this[DropDownStyles.MenuGripTopPanel] = sBase;

			// menu grip handle
			sBase = new Style();
			sBase.BackImage = tr.GetPopupResizeGripper();
			this[DropDownStyles.MenuGripHandle] = sBase;

			// separator
			sBase = new Style();
			sBase.BackImage = tr.GetMenuSeparator();
			sBase.Margins = new Thickness(Util.Scale(6), 0, 0, 0);
			this[DropDownStyles.Separator] = sBase;

			// label
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(6, 1, 5, 1);
			sBase.Margins = Util.ThickScale(0, 1);
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.BackImage = tr.GetMenuLabel();
			this[DropDownStyles.Label] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// button
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Padding = Util.ThickScale(0, 0, 3, 0);
			this[DropDownStyles.ButtonInner] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot.Clone();

			// split button
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			this[DropDownStyles.SplitButton] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot.Clone();

			// split drop-down
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 0, 3, 0);
			this[DropDownStyles.SplitDropDown] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitDropDownImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot.Clone();

			// toggle group
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			this[DropDownStyles.ToggleGroup] = sBase;

			// scroll bar panel
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			this[DropDownStyles.ScrollBarPanel] = sBase;

			// scroll small arrow up
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.ScrollArrowUp] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetScrollBarArrow(ScrollBarArrowState.UpDisabled);
			sBase.BackImage = tr.GetScrollBarArrow(ScrollBarArrowState.UpNormal);

			// scroll small arrow down
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.ScrollArrowDown] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetScrollBarArrow(ScrollBarArrowState.DownDisabled);
			sBase.BackImage = tr.GetScrollBarArrow(ScrollBarArrowState.DownNormal);

			// popup scroll button
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			this[DropDownStyles.ScrollBarButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			Style sBaseDis = sBase.Clone();
			sBase.BackImage = _scrollBarButtonNormal;
			sBaseHot.BackImage = tr.GetScrollBarButton(ScrollBarButtonState.Hot);
			sBasePp.BackImage = tr.GetScrollBarButton(ScrollBarButtonState.Pressed);
			sBaseDis.BackImage = tr.GetScrollBarButton(ScrollBarButtonState.Disabled);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.Disabled = sBaseDis;

			// popup scroll page track
			sBase = new Style();
			this[DropDownStyles.ScrollBarPage] = sBase;
			sBase.Pressed = sBase.Clone();
			sBase.Pressed.BackImage = tr.GetScrollBarTrack(ScrollBarTrackState.Pressed);
			sBase.BackImage = tr.GetScrollBarTrack(ScrollBarTrackState.Normal);

			// popup scroll thumb
			sBase = new Style();
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.BackImageAllowFlip = false;
			this[DropDownStyles.ScrollBarThumb] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBase.BackImage = _scrollBarThumbNormal;
			sBaseHot.BackImage = tr.GetScrollBarThumb(ScrollBarThumbState.Hot);
			sBasePp.BackImage = tr.GetScrollBarThumb(ScrollBarThumbState.Pressed);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// stacked panel
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			this[DropDownStyles.ScrollableStackH] = sBase;
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Near;
			this[DropDownStyles.ScrollableStackV] = sBase;
			// The stack scroll button's Pressed state reuses the Hot image through
			// sBaseHot.BackImage, so pressing looks like hovering.
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			this[DropDownStyles.StackScrollButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBase.BackImage = tr.GetStackScrollButton(StackScrollButtonState.Normal);
			sBaseHot.BackImage = tr.GetStackScrollButton(StackScrollButtonState.Hot);
			sBasePp.BackImage = sBaseHot.BackImage;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// horizontal stack scroll arrow near end
			sBase = new Style();
			sBase.BackImage = tr.GetStackScrollArrowH(StackScrollArrowState.NearNormal);
			this[DropDownStyles.StackScrollArrowHPrev] = sBase;

			// horizontal stack scroll arrow far end
			sBase = new Style();
			sBase.Margins = Util.ThickScale(2, 0, 0, 0);
			sBase.BackImage = tr.GetStackScrollArrowH(StackScrollArrowState.FarNormal);
			this[DropDownStyles.StackScrollArrowHNext] = sBase;

			// vertical stack scroll arrow near end
			sBase = new Style();
			sBase.BackImage = tr.GetStackScrollArrowV(StackScrollArrowState.NearNormal);
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.StackScrollArrowVPrev] = sBase;

			// vertical stack scroll arrow far end
			sBase = new Style();
			sBase.Margins = Util.ThickScale(0, 2, 0, 0);
			sBase.BackImage = tr.GetStackScrollArrowV(StackScrollArrowState.FarNormal);
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[DropDownStyles.StackScrollArrowVNext] = sBase;

			// menu
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			this[DropDownStyles.Menu] = sBase;

			// TabPopup uses the same tab-page background as ContentArea, so a popped-up tab
			// matches the in-place one.
			sBase = new Style();
			sBase.BackImage = tr.GetTabPage(RibbonTabColor.Default);
			this[DropDownStyles.TabPopup] = sBase;

			// Shevron popup panel
			sBase = new Style();
			sBase.BackImage = tr.GetQatShevronPopupBackground();
			sBase.Padding = Util.ThickScale(2);
			this[DropDownStyles.Shevron] = sBase;

			// App menu
			// app menu
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			this[AppMenuStyles.AppMenu] = sBase;

			// top area
			sBase = new Style();
			sBase.BackImage = tr.GetAppMenuTop();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Near;
			this[AppMenuStyles.TopArea] = sBase;

			// middle area
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.HorizontalAlignment = Alignment.Spread;
			this[AppMenuStyles.MiddleArea] = sBase;

			// bottom area
			sBase = new Style();
			sBase.BackImage = tr.GetAppMenuBottom();
			// The 2007 styles pad the app menu bottom area with ThickScale(0, 5, 0, 4), while the
			// others use ThickScale(0, 3).
			if (is2007Style)
				sBase.Padding = Util.ThickScale(0, 5, 0, 4);
			else
				sBase.Padding = Util.ThickScale(0, 3);
			sBase.HorizontalAlignment = Alignment.Far;
			sBase.VerticalAlignment = Alignment.Spread;
			this[AppMenuStyles.BottomArea] = sBase;

			// app button
			sBase = new Style();
			// Only the 2007 styles give the app button in the menu a zoomed round pressed-bottom
			// image and padding. For the others the entry stays empty apart from the Disabled
			// sub-style.
			if (is2007Style)
			{
				sBase.BackImage = tr.GetAppRoundPressedBottom();
				sBase.BackImageAlignment = ImageAlignment.Zoom;
				sBase.BackImageScaling = ImageScaling.HorSides;
				sBase.Padding = Util.ThickScale(4, 0, 4, 0);
			}
			this[AppMenuStyles.AppButton] = sBase;

			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// app menu image
			sBase = new Style();
			sBase.ImageAlignment = ImageAlignment.Stretch;
			sBase.ImageScaling = ImageScaling.None;
			this[AppMenuStyles.AppButtonImage] = sBase;

			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// left border
			sBase = new Style();
			sBase.BackImage = tr.GetAppMenuBorder(AppMenuBorder.LeftBorder);
			sBase.BackImageScaling = ImageScaling.Unscaled;
			this[AppMenuStyles.LeftBorder] = sBase;

			// right border
			sBase = new Style();
			sBase.BackImage = tr.GetAppMenuBorder(AppMenuBorder.RightBorder);
			sBase.BackImageScaling = ImageScaling.Unscaled;
			this[AppMenuStyles.RightBorder] = sBase;

			// panel separator
			sBase = new Style();
			sBase.BackImage = tr.GetAppMenuPanelSeparator();
			sBase.BackImageScaling = ImageScaling.Unscaled;
			this[AppMenuStyles.PanelSeparator] = sBase;

			// left pane
			sBase = new Style();
			// For the 2007 styles the left pane colour comes from the per-theme colour lookups;
			// for 2010 and Windows7 it comes from fixed RGB values. Any VisualStyle not listed
			// leaves BackColor unset.
			switch (_visualStyle)
			{
				case VisualStyle.Office2007Black:
					sBase.BackColor = ThemeImages.GetBlackThemeColor(ThemeBrushColor.AppMenuLeftPane);
					break;
				case VisualStyle.Office2007Blue:
					sBase.BackColor = ThemeImages.GetBlueThemeColor(ThemeBrushColor.AppMenuLeftPane);
					break;
				case VisualStyle.Office2007Silver:
					sBase.BackColor = ThemeImages.GetSilverThemeColor(ThemeBrushColor.AppMenuLeftPane);
					break;
				case VisualStyle.Office2010Black:
					sBase.BackColor = Color.FromArgb(215, 215, 215);
					break;
				case VisualStyle.Office2010Blue:
					sBase.BackColor = Color.FromArgb(222, 236, 252);
					break;
				case VisualStyle.Office2010Silver:
					sBase.BackColor = Color.FromArgb(254, 254, 254);
					break;
				case VisualStyle.Windows7:
					sBase.BackColor = Color.FromArgb(252, 252, 252);
					break;
			}

			sBase.HorizontalAlignment = Alignment.Spread;
			this[AppMenuStyles.LeftPane] = sBase;

			// right pane
			sBase = new Style();
			// The right pane uses the same switch shape. All three 2010 styles share one fixed
			// colour, and Windows7 has its own.
			switch (_visualStyle)
			{
				case VisualStyle.Office2007Black:
					sBase.BackColor = ThemeImages.GetBlackThemeColor(ThemeBrushColor.AppMenuRightPane);
					break;
				case VisualStyle.Office2007Blue:
					sBase.BackColor = ThemeImages.GetBlueThemeColor(ThemeBrushColor.AppMenuRightPane);
					break;
				case VisualStyle.Office2007Silver:
					sBase.BackColor = ThemeImages.GetSilverThemeColor(ThemeBrushColor.AppMenuRightPane);
					break;
				case VisualStyle.Office2010Black:
					sBase.BackColor = Color.FromArgb(254, 254, 254);
					break;
				case VisualStyle.Office2010Blue:
					sBase.BackColor = Color.FromArgb(254, 254, 254);
					break;
				case VisualStyle.Office2010Silver:
					sBase.BackColor = Color.FromArgb(254, 254, 254);
					break;
				case VisualStyle.Windows7:
					sBase.BackColor = Color.FromArgb(239, 245, 250);
					break;
			}
			sBase.HorizontalAlignment = Alignment.Spread;
			this[AppMenuStyles.RightPane] = sBase;

			// bottom pane
			sBase = new Style();
			// In the bottom pane, the 2007 styles get ThickScale(0, 0, 5, 0) margins and
			// SizeScale(4, 0) spacing, and the others get ThickScale(0, 0, 3, 0) and SizeScale(2,
			// 0).
			if (is2007Style)
			{
				sBase.Margins = Util.ThickScale(0, 0, 5, 0);
				sBase.ChildSpacing = Util.SizeScale(4, 0);
			}
			else
			{
				sBase.Margins = Util.ThickScale(0, 0, 3, 0);
				sBase.ChildSpacing = Util.SizeScale(2, 0);
			}
			this[AppMenuStyles.BottomPane] = sBase;

			// bottom button inner
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(5, 2, 5, 1);
			sBase.ChildSpacing = Util.SizeScale(4, 0);
			sBase.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.Hide;
			sBase.WordWrap = false;
			this[AppMenuStyles.BottomButtonInner] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHot.BackImage = tr.GetAppMenuBottomButton(AppMenuBottomButtonState.Hot);
			sBasePp.BackImage = tr.GetAppMenuBottomButton(AppMenuBottomButtonState.Pressed);
			sBase.BackImage = tr.GetAppMenuBottomButton(AppMenuBottomButtonState.Normal);
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// button
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(1, 1, 0, 1);
			this[AppMenuStyles.ButtonInner] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot.Clone();

			// image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 5, 4);
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.HorizontalAlignment = Alignment.Spread;
			this[AppMenuStyles.ImageCell] = sBase;
			sBase.Pressed = sBase.Clone();
			sBase.HotPressed = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// button image
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.None;
			sBase.ImageAlignment = ImageAlignment.Middle;
			this[AppMenuStyles.ButtonImage] = sBase;

			// button image flip
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.None;
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.ImageAllowFlip = true;
			this[AppMenuStyles.ButtonImageFlip] = sBase;

			// label cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 0, 8, 0);
			this[AppMenuStyles.LabelCell] = sBase;

			// separator
			sBase = new Style();
			sBase.BackImage = tr.GetAppMenuSeparator();
			this[AppMenuStyles.Separator] = sBase;

			// split button
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Padding = Util.ThickScale(1, 1, 0, 1);
			this[AppMenuStyles.SplitButton] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot.Clone();

			// split drop-down
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 1, 3, 1);
			this[AppMenuStyles.SplitDropDown] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitDropDownImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot.Clone();

			// arrow cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 0, 3, 0);
			this[AppMenuStyles.ArrowCell] = sBase;

			// arrow element
			sBase = new Style();
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			sBase.Margins = Util.ThickScale(4, 7, 4, 8);
			this[AppMenuStyles.ArrowElement] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetSubMenuArrow(SubMenuArrowState.Disabled);
			sBase.BackImage = tr.GetSubMenuArrow(SubMenuArrowState.Normal);

			// toggle drop-down
			sBase = new Style();
			sBase.Padding = Util.ThickScale(2);
			sBase.BackImageAlignment = ImageAlignment.Middle;
			this[AppMenuStyles.ToggleButtonImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = ppImageCell;
			sBaseHotPressed.BackImage = ppImageCell;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// toggle drop-down no image
			sBase = new Style();
			sBase.Padding = Util.ThickScale(2);
			sBase.BackImageAlignment = ImageAlignment.Middle;
			this[AppMenuStyles.ToggleButtonNoImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = ppNoImageCell;
			sBaseHotPressed.BackImage = ppNoImageCell;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// toggle drop-down RTL no image
			sBase = new Style();
			sBase.Padding = Util.ThickScale(2);
			sBase.BackImageAlignment = ImageAlignment.Middle;
			this[AppMenuStyles.ToggleButtonRtlNoImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = ppRtlNoImageCell;
			sBaseHotPressed.BackImage = ppRtlNoImageCell;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// menu

			// sub menu button inner
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(1);
			this[AppSubMenuStyles.ButtonInner] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.BackImage = hSmallBtnImage;
			sBase.Pressed = sBase.Hot.Clone();

			// image panel
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Near;
			this[AppSubMenuStyles.ImagePanel] = sBase;

			// image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 5, 4);
			this[AppSubMenuStyles.ImageCell] = sBase;
			sBase.Pressed = sBase.Clone();
			sBase.HotPressed = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// toggle button image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 5, 4);
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.BackImageAlignment = ImageAlignment.Middle;
			this[AppSubMenuStyles.ToggleButtonImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = ppImageCell;
			sBaseHotPressed.BackImage = ppImageCell;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// toggle button no image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 5, 4);
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[AppSubMenuStyles.ToggleButtonNoImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = ppNoImageCell;
			sBaseHotPressed.BackImage = ppNoImageCell;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// RTL toggle button no image cell
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 4, 5, 4);
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[AppSubMenuStyles.ToggleButtonRtlNoImageCell] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBaseHotPressed = sBase.Clone();
			sBasePp.BackImage = ppRtlNoImageCell;
			sBaseHotPressed.BackImage = ppRtlNoImageCell;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.HotPressed = sBaseHotPressed;

			// button image
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.None;
			sBase.ImageAlignment = ImageAlignment.Middle;
			this[AppSubMenuStyles.ButtonImage] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// button image flip
			sBase = new Style();
			sBase.ImageScaling = ImageScaling.None;
			sBase.ImageAlignment = ImageAlignment.Middle;
			sBase.ImageAllowFlip = true;
			this[AppSubMenuStyles.ButtonImageFlip] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// label cell
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 3, 8, 2);
			this[AppSubMenuStyles.LabelCell] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// description cell
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(2, 0, 2, 4);
			this[AppSubMenuStyles.DescriptionCell] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// description element
			sBase = new Style();
			sBase.HotkeyPrefix = System.Drawing.Text.HotkeyPrefix.None;
			sBase.WordWrap = true;
			this[AppSubMenuStyles.DescriptionElement] = sBase;

			// separator
			sBase = new Style();
			sBase.BackImage = tr.GetAppMenuSeparator();
			this[AppSubMenuStyles.Separator] = sBase;

			// split button
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Spread;
			sBase.Padding = Util.ThickScale(1, 1, 0, 1);
			this[AppSubMenuStyles.SplitButton] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot.Clone();

			// split drop-down
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 1, 4, 1);
			this[AppSubMenuStyles.SplitDropDown] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallSplitDropDownImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBaseHot.Clone();

			// arrow cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 0, 3, 0);
			this[AppSubMenuStyles.ArrowCell] = sBase;

			// arrow
			sBase = new Style();
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.HorSides;
			sBase.Margins = Util.ThickScale(4, 7, 4, 8);
			this[AppSubMenuStyles.ArrowElement] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetSubMenuArrow(SubMenuArrowState.Disabled);
			sBase.BackImage = tr.GetSubMenuArrow(SubMenuArrowState.Normal);

			// list

			// list item
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Near;
			this[ListItemStyles.ListItem] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;

			// list label
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(4, 1, 4, 0);
			sBase.ChildSpacing = Util.SizeScale(4, 0);
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			this[ListItemStyles.Label] = sBase;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// list button
			sBase = new Style();
			sBase.ForeBrush = defaultInner;
			sBase.Padding = Util.ThickScale(4, 2, 4, 1);
			sBase.ChildSpacing = Util.SizeScale(4, 0);
			sBase.HorizontalAlignment = Alignment.Near;
			sBase.VerticalAlignment = Alignment.Center;
			this[ListItemStyles.Button] = sBase;
			sBaseHot = sBase.Clone();
			sBaseHot.BackImage = hSmallBtnImage;
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;
			sBase.Hot = sBaseHot;

			// list separator
			sBase = new Style();
			// A 5 by 2 pixel bitmap is drawn in code. Row 0 gets a LightGray line from x 0 to 4
			// and row 1 a White line, giving a two-tone rule stretched with EdgesBoth. The
			// Graphics is disposed, but the bitmap stays referenced by the style.
			Bitmap b = new Bitmap(5, 2);
			Graphics g = Graphics.FromImage(b);
			g.DrawLine(Pens.LightGray, 0, 0, 4, 0);
			g.DrawLine(Pens.White, 0, 1, 4, 1);
			g.Dispose();
			sBase.BackImage = b;
			sBase.Padding = Util.ThickScale(3, 4);
			sBase.BackImageScaling = ImageScaling.EdgesBoth;
			this[ListItemStyles.Separator] = sBase;

			// slider

			// minus
			sBase = new Style();
			// For the slider minus button, Disabled is cloned before any image is set. The normal,
			// disabled, hot and pressed Prev images are then assigned to four independent styles.
			sBase.Margins = Util.ThickScale(0, 0, 1, 0);
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[TrackBarStyles.Minus] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();

			sBase.Disabled = sBase.Clone();
			sBase.BackImage = tr.GetSliderButton(SliderButtonState.PrevNormal);
			sBase.Disabled.BackImage = tr.GetSliderButton(SliderButtonState.PrevDisabled);
			sBaseHot.BackImage = tr.GetSliderButton(SliderButtonState.PrevHot);
			sBasePp.BackImage = tr.GetSliderButton(SliderButtonState.PrevPressed);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// plus
			sBase = new Style();
			// The plus button repeats the minus pattern with the Next images and the margin on the
			// opposite ThickScale argument.
			sBase.Margins = Util.ThickScale(1, 0, 0, 0);
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[TrackBarStyles.Plus] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();

			sBase.Disabled = sBase.Clone();
			sBase.BackImage = tr.GetSliderButton(SliderButtonState.NextNormal);
			sBase.Disabled.BackImage = tr.GetSliderButton(SliderButtonState.NextDisabled);
			sBaseHot.BackImage = tr.GetSliderButton(SliderButtonState.NextHot);
			sBasePp.BackImage = tr.GetSliderButton(SliderButtonState.NextPressed);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// track bar
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Spread;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Padding = Util.ThickScale(2, 3, 2, 2);
			this[TrackBarStyles.TrackBar] = sBase;

			// dock panel
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Spread;
			this[TrackBarStyles.DockPanel] = sBase;

			// slider
			sBase = new Style();
			sBase.BackImage = tr.GetSliderTrack();
			sBase.BackImageScaling = ImageScaling.EdgesBoth;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.HorizontalAlignment = Alignment.Near;
			this[TrackBarStyles.Slider] = sBase;

			// thumb
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[TrackBarStyles.Thumb] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			sBase.Disabled = sBase.Clone();
			sBase.BackImage = tr.GetSliderThumb(SliderThumbState.BottomNormal);
			// The disabled thumb has a null BackImage, so no thumb image is drawn while disabled.
			sBase.Disabled.BackImage = null;
			sBaseHot.BackImage = tr.GetSliderThumb(SliderThumbState.BottomHot);
			sBasePp.BackImage = tr.GetSliderThumb(SliderThumbState.BottomPressed);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;

			// progress bar
			// background
			sBase = new Style();
			sBase.Padding = Util.ThickScale(0, 1, 0, 0);
			this[ProgressBarStyles.Element] = sBase;

			// progress bar
			sBase = new Style();
			// The progress bar frame uses a themed image with uniform scaled padding. Its Disabled
			// sub-style only changes the text brush.
			sBase.BackImage = tr.GetProgressBar();
			sBase.Padding = Util.ThickScale(2, 2, 2, 2);
			this[ProgressBarStyles.ProgressBar] = sBase;

			sBase.Disabled = sBase.Clone();
			sBase.Disabled.ForeBrush = disabled;

			// progress
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			this[ProgressBarStyles.Progress] = sBase;

			// Disabled is cloned before the normal fill image is set, and gets its own Disabled
			// progress image.
			sBase.Disabled = sBase.Clone();
			sBase.Disabled.BackImage = tr.GetProgressBarProgress(ProgressBarProgressState.Disabled);
			sBase.BackImage = tr.GetProgressBarProgress(ProgressBarProgressState.Normal);

			// gallery

			// gallery
			sBase = new Style();
			this[GalleryStyles.Gallery] = sBase;

			// gallery outer panel
			sBase = new Style();
			this[GalleryStyles.GalleryOuterPanel] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.BackImage = tr.GetGalleryBackground(GalleryBackgroundState.Normal);
			sBase.Hot.BackImage = tr.GetGalleryBackground(GalleryBackgroundState.Hot);

			// gallery item
			sBase = new Style();
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			this[GalleryStyles.GalleryItemOuter] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.BackImage = tr.GetLargeToggleButton(ToggleButtonState.Hot);
			// The gallery item's Pressed is cloned from Hot and then replaced with the Pressing
			// image.
			sBase.Pressed = sBase.Hot.Clone();
			sBase.Pressed.BackImage = tr.GetLargeToggleButton(ToggleButtonState.Pressing);

			// gallery item when selected
			sBase = new Style();
			sBase.BackImageAlignment = ImageAlignment.Middle;
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			// For a selected gallery item, the normal state shows the Pressed toggle image and
			// hover shows PressedHot.
			this[GalleryStyles.GalleryItemOuterSelected] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.BackImage = tr.GetLargeToggleButton(ToggleButtonState.PressedHot);
			sBase.BackImage = tr.GetLargeToggleButton(ToggleButtonState.Pressed);

			// gallery item inner
			sBase = new Style();
			sBase.BackColor = Color.White;
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.ChildSpacing = Util.SizeScale(2, 0);
			sBase.Margins = Util.ThickScale(4, 4, 4, 4);
			this[GalleryStyles.GalleryItemInner] = sBase;
			sBase.Pressed = sBase.Clone();
			// Setting the pressed BackColor to Color.Empty stops the inner white fill while
			// pressed, letting the outer pressed image show through.
			sBase.Pressed.BackColor = Color.Empty;

			// scroll up button
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[GalleryStyles.UpScrollButton] = sBase;
			sBaseHot = sBase.Clone();
			sBasePp = sBase.Clone();
			// The up scroll button has four independent state styles cloned before any image is
			// assigned.
			Style sBaseDis2 = sBase.Clone();
			sBase.BackImage = tr.GetGalleryUpScrollButton(GalleryButtonState.Normal);
			sBaseHot.BackImage = tr.GetGalleryUpScrollButton(GalleryButtonState.Hot);
			sBasePp.BackImage = tr.GetGalleryUpScrollButton(GalleryButtonState.Pressed);
			sBaseDis2.BackImage = tr.GetGalleryUpScrollButton(GalleryButtonState.Disabled);
			sBase.Hot = sBaseHot;
			sBase.Pressed = sBasePp;
			sBase.Disabled = sBaseDis2;

			// scroll down button
			sBase = sBase.Clone();
			sBase.BackImage = tr.GetGalleryDownScrollButton(GalleryButtonState.Normal);
			sBase.Hot.BackImage = tr.GetGalleryDownScrollButton(GalleryButtonState.Hot);
			sBase.Pressed.BackImage = tr.GetGalleryDownScrollButton(GalleryButtonState.Pressed);
			sBase.Disabled.BackImage = tr.GetGalleryDownScrollButton(GalleryButtonState.Disabled);
			this[GalleryStyles.DownScrollButton] = sBase;

			// drop-down button
			sBase = sBase.Clone();
			sBase.BackImage = tr.GetGalleryDropDownButton(GalleryButtonState.Normal);
			sBase.Hot.BackImage = tr.GetGalleryDropDownButton(GalleryButtonState.Hot);
			sBase.Pressed.BackImage = tr.GetGalleryDropDownButton(GalleryButtonState.Pressed);
			sBase.Disabled.BackImage = tr.GetGalleryDropDownButton(GalleryButtonState.Disabled);
			this[GalleryStyles.DropDownButton] = sBase;

			// gallery grip panel bottom
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Far;
			sBase.VerticalAlignment = Alignment.Far;
			sBase.Padding = Util.ThickScale(0, 1, 2, 1);
			sBase.BackImage = tr.GetGalleryGripPanel(GripPanelStyle.Bottom);
			this[GalleryStyles.GalleryGripPanelBottom] = sBase;

			// gallery grip panel top
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Far;
			sBase.VerticalAlignment = Alignment.Near;
			sBase.Padding = Util.ThickScale(0, 2, 2, 1);
			sBase.BackImage = tr.GetGalleryGripPanel(GripPanelStyle.Top);
			this[GalleryStyles.GalleryGripPanelTop] = sBase;

			// gallery grip handle bottom
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			sBase.BackImage = tr.GetGalleryResizeGripper(GalleryResizeGripperStyle.Bottom);
			// The bottom handle uses a SizeNWSE cursor and the top handle a SizeNESW cursor,
			// matching their diagonal resize directions.
			sBase.Cursor = Cursors.SizeNWSE;
			this[GalleryStyles.GalleryGripHandleBottom] = sBase;

			// gallery grip handle top
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			sBase.BackImage = tr.GetGalleryResizeGripper(GalleryResizeGripperStyle.Top);
			sBase.Cursor = Cursors.SizeNESW;
			this[GalleryStyles.GalleryGripHandleTop] = sBase;

			// calendar

			// day
			Style sBaseDay = new Style();
			sBaseDay.Padding = Util.ThickScale(0, 2, 4, 2);
			sBaseDay.HorizontalAlignment = Alignment.Far;
			sBaseDay.VerticalAlignment = Alignment.Center;
			sBaseDay.WordWrap = false;

			// day cell
			Style sBaseDayCell = new Style();
			sBaseDayCell.HorizontalAlignment = Alignment.Spread;
			sBaseDayCell.VerticalAlignment = Alignment.Spread;

			// Two new SolidBrush objects with fixed RGB colours are created for each theme
			// instance and shared by the Day, DayToday and DayTrail hot states.
			Brush brHot = new SolidBrush(Color.FromArgb(0, 102, 204));
			Brush brTrail = new SolidBrush(Color.FromArgb(177, 197, 252));

			Image imgFocusCell = tr.GetDayCell(DayCellState.Focused);
			Image imgHotCell = tr.GetDayCell(DayCellState.Hot);
			Image imgHotSelCell = tr.GetDayCell(DayCellState.HotSelected);
			Image imgSelCell = tr.GetDayCell(DayCellState.Selected);
			Image imgTodayCell = tr.GetDayCell(DayCellState.Today);

			// A plain Day shows brHot text on hover.
			sBase = sBaseDay.Clone();
			this[CalendarStyles.Day] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.ForeBrush = brHot;

			// The trailing-day Hot is cloned before the normal brush is set to disabled. So hover
			// uses brTrail, and the normal state uses the theme's disabled brush.
			sBase = sBaseDay.Clone();
			this[CalendarStyles.DayTrail] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.ForeBrush = brTrail;
			sBase.ForeBrush = disabled;

			// Today's date carries the Today cell image in its normal state, and its Hot clone
			// keeps that image while changing the text brush.
			sBase = sBaseDay.Clone();
			sBase.BackImage = imgTodayCell;
			this[CalendarStyles.DayToday] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.ForeBrush = brHot;

			// A plain DayCell only gets a background on hover.
			sBase = sBaseDayCell.Clone();
			this[CalendarStyles.DayCell] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.BackImage = imgHotCell;

			// Focused and selected cells both show imgHotSelCell on hover. Their Hot is cloned
			// before the normal image and brush are set.
			sBase = sBaseDayCell.Clone();
			this[CalendarStyles.DayCellFocused] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.BackImage = imgHotSelCell;
			sBase.BackImage = imgFocusCell;
			sBase.ForeBrush = defaultInner;

			sBase = sBaseDayCell.Clone();
			this[CalendarStyles.DayCellSelected] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.Hot.BackImage = imgHotSelCell;
			sBase.BackImage = imgSelCell;
			sBase.ForeBrush = defaultInner;

			// header
			sBase = new Style();
			sBase.Margins = Util.ThickScale(0, 0, 0, 3);
			sBase.Padding = Util.ThickScale(0, 3);
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Far;
			sBase.BackImage = tr.GetCalendarHeader();
			sBase.BackImageScaling = ImageScaling.EdgesLeftRight;
			sBase.ChildSpacing = Util.SizeScale(6, 0);
			this[CalendarStyles.Header] = sBase;

			// day header
			sBase = new Style();
			sBase.Padding = Util.ThickScale(4, 1);
			sBase.HorizontalAlignment = Alignment.Far;
			sBase.VerticalAlignment = Alignment.Center;
			sBase.Border = Util.ThickScale(0, 0, 0, 1);
			sBase.BorderBrush = Brushes.LightGray;
			sBase.WordWrap = false;
			this[CalendarStyles.DayHeader] = sBase;

			// image cell
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			sBase.VerticalAlignment = Alignment.Center;
			this[CalendarStyles.ImageCell] = sBase;

			// month caption
			sBase = new Style();
			sBase.HorizontalAlignment = Alignment.Center;
			this[CalendarStyles.MonthCaption] = sBase;

			// prev month
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[CalendarStyles.PrevMonth] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.BackImage = tr.GetMonthButton(MonthYearButtonState.Prev);
			sBase.Hot.BackImage = tr.GetMonthButton(MonthYearButtonState.PrevHot);

			// next month
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[CalendarStyles.NextMonth] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.BackImage = tr.GetMonthButton(MonthYearButtonState.Next);
			sBase.Hot.BackImage = tr.GetMonthButton(MonthYearButtonState.NextHot);

			// prev year
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[CalendarStyles.PrevYear] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.BackImage = tr.GetYearButton(MonthYearButtonState.Prev);
			sBase.Hot.BackImage = tr.GetYearButton(MonthYearButtonState.PrevHot);

			// next year
			sBase = new Style();
			sBase.BackImageScaling = ImageScaling.HorSides;
			this[CalendarStyles.NextYear] = sBase;
			sBase.Hot = sBase.Clone();
			sBase.BackImage = tr.GetYearButton(MonthYearButtonState.Next);
			sBase.Hot.BackImage = tr.GetYearButton(MonthYearButtonState.NextHot);

			// bottom cell
			sBase = new Style();
			sBase.Border = Util.ThickScale(0, 1, 0, 0);
			sBase.BorderBrush = Brushes.LightGray;
			sBase.Padding = Util.ThickScale(0, 3, 0, 0);
			sBase.HorizontalAlignment = Alignment.Center;
			this[CalendarStyles.BottomCell] = sBase;

			// demo
			sBase = new Style();
			sBase.VerticalAlignment = Alignment.Center;
			sBase.ChildSpacing = Util.SizeScale(6, 0);
			this[CalendarStyles.TodayDemo] = sBase;

			// grid
			sBase = new Style();
			sBase.Padding = Util.ThickScale(2, 2, 2, 2);
			// Rebuilding the colour from its ARGB value gives a plain Color instead of the
			// SystemColors entry. The grid keeps the WindowText value read when this theme is
			// built and does not follow later system colour changes.
			sBase.ForeColor = Color.FromArgb(SystemColors.WindowText.ToArgb());
			this[CalendarStyles.PaneGrid] = sBase;
		}

		/// <summary>
		/// Supplies a fixed component-type string to the base Theme.
		/// </summary>
		protected override string ComponentType { get { return "C1Ribbon"; } }

		internal VisualStyle VisualStyle { get { return _visualStyle; } }

		/// <summary>
		/// Both flags are worked out through RibbonUtil on every read, from the stored
		/// _visualStyle.
		/// </summary>
		internal bool IsOffice2007Style { get { return RibbonUtil.Is2007Style(_visualStyle); } }
		internal bool IsOffice2010Style { get { return RibbonUtil.Is2010Style(_visualStyle); } }

		/// <summary>
		/// Indexes the array filled in the constructor. A state whose int value is above
		/// CheckBoxState.MixedDisabled would be out of range and throw.
		/// </summary>
		internal Image GetCheckBoxImage(CheckBoxState state) { return _checkBoxImages[(int)state]; }
		/// <summary>
		/// These getters return Image objects loaded once in the constructor, so every caller
		/// receives the same instances.
		/// </summary>
		internal Image LargeSplitOuterLightHot { get { return _largeSplitOuterLightHot; } }
		internal Image LargeSplitButtonLightHot { get { return _largeSplitButtonLightHot; } }
		internal Image LargeSplitDropDownLightHot { get { return _largeSplitDropDownLightHot; } }
		internal Image SmallSplitOuterLightHot { get { return _smallSplitOuterLightHot; } }
		internal Image SmallSplitButtonLightHot { get { return _smallSplitButtonLightHot; } }
		internal Image DisabledButtonImage { get { return _disabledButtonImage; } }
		internal Image DisabledButtonNoImage { get { return _disabledButtonNoImage; } }
		internal Image RtlDisabledButtonNoImage { get { return _rtlDisabledButtonNoImage; } }
		/// <summary>
		/// For the 2010 styles several of these return the same Image object, because the
		/// constructor gives all positions one Default-position image.
		/// </summary>
		internal Image ToolBarSplitOuterFirstNormal { get { return _tbSplitOuterFirstNormal; } }
		internal Image ToolBarSplitOuterLastNormal { get { return _tbSplitOuterLastNormal; } }
		internal Image ToolBarSplitOuterMiddleNormal { get { return _tbSplitOuterMiddleNormal; } }
		internal Image ToolBarSplitOuterSingleNormal { get { return _tbSplitOuterSingleNormal; } }
		internal Image ToolBarSplitOuterFirstLightHot { get { return _tbSplitOuterFirstLightHot; } }
		internal Image ToolBarSplitOuterLastLightHot { get { return _tbSplitOuterLastLightHot; } }
		internal Image ToolBarSplitOuterMiddleLightHot { get { return _tbSplitOuterMiddleLightHot; } }
		internal Image ToolBarSplitOuterSingleLightHot { get { return _tbSplitOuterSingleLightHot; } }
		internal Image ToolBarSplitButtonFirstLightHot { get { return _tbSplitButtonFirstLightHot; } }
		internal Image ToolBarSplitButtonMiddleLightHot { get { return _tbSplitButtonMiddleLightHot; } }
		internal Image ChildWindowClose { get { return _childWindowClose; } }
		internal Image ChildWindowMinimize { get { return _childWindowMinimize; } }
		internal Image ChildWindowRestore { get { return _childWindowRestore; } }
		/// <summary>
		/// The Rtl getters return the images mirrored by RotateFlip in the constructor.
		/// </summary>
		internal Image ChildWindowCloseRtl { get { return _childWindowCloseRtl; } }
		internal Image ChildWindowMinimizeRtl { get { return _childWindowMinimizeRtl; } }
		internal Image ChildWindowRestoreRtl { get { return _childWindowRestoreRtl; } }
		/// <summary>
		/// Unlike the stored images, these two call _themeImages on every access, so the image is
		/// fetched each time the property is read.
		/// </summary>
		internal Image GroupButtonDefaultImage { get { return _themeImages.GetGroupButtonImage(); } }
		internal Image SliderTick { get { return _themeImages.GetSliderTick(); } }
		internal Image App7DropDownArrow { get { return _app7DropDownArrow; } }
		internal Image DropDownArrow { get { return _dropDownArrow; } }
		internal Image DropDownArrowOuter { get { return _dropDownArrowOuter; } }
		internal Image DropDownArrowDisabled { get { return _dropDownArrowDisabled; } }
		internal Image DropDownArrowHot { get { return _dropDownArrowHot; } }
		internal Image ScrollBarButtonNormal { get { return _scrollBarButtonNormal; } }
		internal Image ScrollBarButtonHot { get { return _scrollBarButtonHot; } }
		internal Image ScrollBarThumbNormal { get { return _scrollBarThumbNormal; } }
		internal Image ScrollBarThumbHot { get { return _scrollBarThumbHot; } }
		internal Image ThumbGripperNormal { get { return _thumbGripperNormal; } }
		internal Image ComboBoxItemHot { get { return _comboBoxItemHot; } }
		internal Image ComboBoxDropDown { get { return _comboBoxDropDown; } }
		internal Image ComboBoxDropDownDisabled { get { return _comboBoxDropDownDisabled; } }
		internal Image ComboBoxDropDownEditorHot { get { return _comboBoxDropDownEditorHot; } }
		internal Image ComboBoxDropDownHot { get { return _comboBoxDropDownHot; } }
		internal Image ComboBoxDropDownPressed { get { return _comboBoxDropDownPressed; } }
		internal Image ComboBoxDropDownOnSB { get { return _comboBoxDropDownOnSB; } }
		internal Image ComboBoxDropDownOnSBDisabled { get { return _comboBoxDropDownOnSBDisabled; } }
		internal Image ComboBoxDropDownOnSBEditorHot { get { return _comboBoxDropDownOnSBEditorHot; } }
		internal Image ComboBoxDropDownOnSBHot { get { return _comboBoxDropDownOnSBHot; } }
		internal Image ComboBoxDropDownOnSBPressed { get { return _comboBoxDropDownOnSBPressed; } }
		internal Image ComboBoxTextArea { get { return _comboBoxTextArea; } }
		internal Image ComboBoxTextAreaDisabled { get { return _comboBoxTextAreaDisabled; } }
		internal Image ComboBoxTextAreaHot { get { return _comboBoxTextAreaHot; } }
		internal Image ComboBoxTextAreaOnSB { get { return _comboBoxTextAreaOnSB; } }
		internal Image ComboBoxTextAreaOnSBDisabled { get { return _comboBoxTextAreaOnSBDisabled; } }
		internal Image ComboBoxTextAreaOnSBHot { get { return _comboBoxTextAreaOnSBHot; } }
		internal Image TextBoxArea { get { return _textBoxArea; } }
		internal Image TextBoxAreaDisabled { get { return _textBoxAreaDisabled; } }
		internal Image TextBoxAreaHot { get { return _textBoxAreaHot; } }
		internal Image SpinUpHot { get { return _spinUpHot; } }
		internal Image SpinUpLightHot { get { return _spinUpLightHot; } }
		internal Image SpinUpPressed { get { return _spinUpPressed; } }
		internal Image SpinDownHot { get { return _spinDownHot; } }
		internal Image SpinDownLightHot { get { return _spinDownLightHot; } }
		internal Image SpinDownPressed { get { return _spinDownPressed; } }
		internal Image KeyTipNormal { get { return _keyTipNormal; } }
		internal Image KeyTipDisabled { get { return _keyTipDisabled; } }
		internal Image KeyTipLayered { get { return _keyTipLayered; } }
		/// <summary>
		/// The popup backgrounds are also fetched from _themeImages on each access rather than held
		/// in fields.
		/// </summary>
		internal Image ComboBoxPopupBackground { get { return _themeImages.GetComboBoxPopupBackground(); } }
		internal Image GalleryPopupBackground { get { return _themeImages.GetGalleryPopupBackground(); } }
		internal Image MenuPopupBackground { get { return _themeImages.GetMenuPopupBackground(); } }
		/// <summary>
		/// The caption colours are looked up through FormUtil with the stored VisualStyle on every
		/// read.
		/// </summary>
		internal Color ParentFormCaptionColor { get { return FormUtil.GetParentFormCaptionColor(_visualStyle); } }
		internal Color ChildFormCaptionColor { get { return FormUtil.GetChildFormCaptionColor(_visualStyle); } }
		internal Color InactiveFormCaptionColor { get { return FormUtil.GetInactiveFormCaptionColor(_visualStyle); } }

		/// <summary>
		/// Returns the static cache array itself. Entries stay null until GetRibbonTheme builds the
		/// theme for that style.
		/// </summary>
		internal static RibbonTheme[] Themes { get { return _themes; } }

		/// <summary>
		/// Returns the single cached theme for a VisualStyle, creating it on first request. A first
		/// call for Office2007Blue finds slot (int)Office2007Blue empty, takes the lock, checks
		/// again, builds the theme and stores it. Later calls return it from the fast path without
		/// locking.
		/// </summary>
		public static RibbonTheme GetRibbonTheme(VisualStyle visualStyle)
		{
			// The enum value is used directly as an index into _themes. That array has one slot
			// per VisualStyle name, so a value above that count would throw here.
			int i = (int)visualStyle;
			RibbonTheme ui = _themes[i];
			// This unlocked read is the fast path. A null result only means the theme may still
			// need building, which is why the slot is checked again inside the lock.
			if (ui == null)
			{
				// The RibbonUtil global-lock calls bracket the lock statement, all with the same
				// argument 25.
				RibbonUtil.EnterGlobalLockEx(25);
				lock (RibbonUtil.RibbonLock)
				{
					RibbonUtil.GlobalLockEntered(25);
					// recheck.
					ui = _themes[i];
					if (ui == null)
					{
						// The whole constructor runs while RibbonLock is held, so other threads
						// needing any theme wait until it finishes.
						ui = new RibbonTheme(visualStyle);
						_themes[i] = ui;
					}
				}
				RibbonUtil.ExitGlobalLock(25);
			}
			return ui;
		}

		/// <summary>
		/// Allocates one brush slot per ThemeTextBrush name and fills eight of them for the current
		/// _visualStyle. A VisualStyle with no case leaves every slot null.
		/// </summary>
		private void LoadTextBrushes()
		{
			string[] names = Enum.GetNames(typeof(ThemeTextBrush));
			_brushes = new Brush[names.Length];

			switch (_visualStyle)
			{
				// The three 2007 styles take every brush colour from the matching ThemeImages
				// colour lookup, creating a new SolidBrush for each.
				case VisualStyle.Office2007Black:
					{
						SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.InnerText)));
						SetBrush(ThemeTextBrush.DefaultOuter, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.OuterText)));
						SetBrush(ThemeTextBrush.DefaultTextBox, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.TextBoxText)));
						SetBrush(ThemeTextBrush.Disabled, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.DisabledText)));
						SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.GroupLabelText)));
						SetBrush(ThemeTextBrush.TextArea, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.TextArea)));
						SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.TextAreaDisabled)));
						SetBrush(ThemeTextBrush.TextAreaHot, new SolidBrush(ThemeImages.GetBlackThemeColor(ThemeBrushColor.TextAreaHot)));
						break;
					}
				case VisualStyle.Office2007Blue:
					{
						SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.InnerText)));
						SetBrush(ThemeTextBrush.DefaultOuter, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.OuterText)));
						SetBrush(ThemeTextBrush.DefaultTextBox, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.TextBoxText)));
						SetBrush(ThemeTextBrush.Disabled, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.DisabledText)));
						SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.GroupLabelText)));
						SetBrush(ThemeTextBrush.TextArea, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.TextArea)));
						SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.TextAreaDisabled)));
						SetBrush(ThemeTextBrush.TextAreaHot, new SolidBrush(ThemeImages.GetBlueThemeColor(ThemeBrushColor.TextAreaHot)));
						break;
					}
				case VisualStyle.Office2007Silver:
					{
						SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.InnerText)));
						SetBrush(ThemeTextBrush.DefaultOuter, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.OuterText)));
						SetBrush(ThemeTextBrush.DefaultTextBox, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.TextBoxText)));
						SetBrush(ThemeTextBrush.Disabled, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.DisabledText)));
						SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.GroupLabelText)));
						SetBrush(ThemeTextBrush.TextArea, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.TextArea)));
						SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.TextAreaDisabled)));
						SetBrush(ThemeTextBrush.TextAreaHot, new SolidBrush(ThemeImages.GetSilverThemeColor(ThemeBrushColor.TextAreaHot)));
						break;
					}
				// The 2010 and Windows7 cases use fixed RGB values, and in places shared system
				// brushes such as Brushes.Black and Brushes.White, instead of the ThemeImages
				// colour lookups.
				case VisualStyle.Office2010Black:
					{
						SetBrush(ThemeTextBrush.DefaultInner, Brushes.Black);
						SetBrush(ThemeTextBrush.DefaultOuter, new SolidBrush(Color.FromArgb(226, 226, 226)));
						SetBrush(ThemeTextBrush.DefaultTextBox, Brushes.Black);
						SetBrush(ThemeTextBrush.Disabled, new SolidBrush(Color.FromArgb(94, 94, 94)));
						SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(Color.FromArgb(36, 36, 36)));
						SetBrush(ThemeTextBrush.TextArea, new SolidBrush(Color.FromArgb(204, 204, 204)));
						SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(176, 176, 176)));
						SetBrush(ThemeTextBrush.TextAreaHot, Brushes.White);
					}
					break;
				case VisualStyle.Office2010Blue:
					{
						SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
						// DefaultOuter is set to the same Brush object as DefaultInner. This only
						// works because DefaultInner was set one line earlier; with the order
						// swapped, DefaultOuter would be null.
						SetBrush(ThemeTextBrush.DefaultOuter, GetBrush(ThemeTextBrush.DefaultInner));
						SetBrush(ThemeTextBrush.DefaultTextBox, Brushes.Black);
						SetBrush(ThemeTextBrush.Disabled, new SolidBrush(Color.FromArgb(135, 146, 159)));
						SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(Color.FromArgb(56, 78, 115)));
						SetBrush(ThemeTextBrush.TextArea, new SolidBrush(Color.FromArgb(237, 245, 253)));
						SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(237, 245, 253)));
						SetBrush(ThemeTextBrush.TextAreaHot, Brushes.White);
					}
					break;
				case VisualStyle.Office2010Silver:
					{
						SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(Color.FromArgb(59, 59, 59)));
						SetBrush(ThemeTextBrush.DefaultOuter, GetBrush(ThemeTextBrush.DefaultInner));
						SetBrush(ThemeTextBrush.DefaultTextBox, Brushes.Black);
						SetBrush(ThemeTextBrush.Disabled, new SolidBrush(Color.FromArgb(152, 152, 152)));
						SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(Color.FromArgb(102, 109, 124)));
						SetBrush(ThemeTextBrush.TextArea, new SolidBrush(Color.FromArgb(254, 254, 254)));
						SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250, 250, 250)));
						SetBrush(ThemeTextBrush.TextAreaHot, Brushes.White);
					}
					break;
				case VisualStyle.Windows7:
					{
						SetBrush(ThemeTextBrush.DefaultInner, new SolidBrush(Color.FromArgb(30, 57, 91)));
						SetBrush(ThemeTextBrush.DefaultOuter, GetBrush(ThemeTextBrush.DefaultInner));
						SetBrush(ThemeTextBrush.DefaultTextBox, new SolidBrush(Color.FromArgb(19, 37, 64)));
						SetBrush(ThemeTextBrush.Disabled, new SolidBrush(Color.FromArgb(141, 141, 141)));
						SetBrush(ThemeTextBrush.GroupLabel, new SolidBrush(Color.FromArgb(115, 131, 153)));
						SetBrush(ThemeTextBrush.TextArea, new SolidBrush(Color.FromArgb(243, 247, 252)));
						SetBrush(ThemeTextBrush.TextAreaDisabled, new SolidBrush(Color.FromArgb(250, 250, 250)));
						SetBrush(ThemeTextBrush.TextAreaHot, Brushes.White);
					}
					break;
			}
		}
		/// <summary>
		/// Reads the slot by the enum's int value, returning null if LoadTextBrushes left it unset.
		/// </summary>
		internal Brush GetBrush(ThemeTextBrush themeBrush) { return _brushes[(int)themeBrush]; }
		private void SetBrush(ThemeTextBrush themeBrush, Brush brush) { _brushes[(int)themeBrush] = brush; }

		/// <summary>
		/// Each indexer maps one style enum onto its own array by casting the value to int. These
		/// arrays are allocated in the constructor before the first write.
		/// </summary>
		internal Style this[RibbonStyles styleElement]
		{
			get { return _ribbonStyles[(int)styleElement]; }
			set { _ribbonStyles[(int)styleElement] = value; }
		}
		internal Style this[GroupStyles styleElement]
		{
			get { return _groupStyles[(int)styleElement]; }
			set { _groupStyles[(int)styleElement] = value; }
		}
		internal Style this[ToolBarStyles styleElement]
		{
			get { return _toolBarStyles[(int)styleElement]; }
			set { _toolBarStyles[(int)styleElement] = value; }
		}
		internal Style this[OuterStyles styleElement]
		{
			get { return _outerStyles[(int)styleElement]; }
			set { _outerStyles[(int)styleElement] = value; }
		}
		internal Style this[StatusBarStyles styleElement]
		{
			get { return _statusBarStyles[(int)styleElement]; }
			set { _statusBarStyles[(int)styleElement] = value; }
		}
		internal Style this[ComboTextStyles styleElement]
		{
			get { return _comboTextStyles[(int)styleElement]; }
			set { _comboTextStyles[(int)styleElement] = value; }
		}
		internal Style this[DropDownStyles styleElement]
		{
			get { return _dropDownStyles[(int)styleElement]; }
			set { _dropDownStyles[(int)styleElement] = value; }
		}
		internal Style this[AppMenuStyles styleElement]
		{
			get { return _appMenuStyles[(int)styleElement]; }
			set { _appMenuStyles[(int)styleElement] = value; }
		}
		internal Style this[AppSubMenuStyles styleElement]
		{
			get { return _appSubMenuStyles[(int)styleElement]; }
			set { _appSubMenuStyles[(int)styleElement] = value; }
		}
		internal Style this[ListItemStyles styleElement]
		{
			get { return _listItemStyles[(int)styleElement]; }
			set { _listItemStyles[(int)styleElement] = value; }
		}
		internal Style this[TrackBarStyles styleElement]
		{
			get { return _trackBarStyles[(int)styleElement]; }
			set { _trackBarStyles[(int)styleElement] = value; }
		}
		internal Style this[ProgressBarStyles styleElement]
		{
			get { return _progressBarStyles[(int)styleElement]; }
			set { _progressBarStyles[(int)styleElement] = value; }
		}
		internal Style this[GalleryStyles styleElement]
		{
			get { return _galleryStyles[(int)styleElement]; }
			set { _galleryStyles[(int)styleElement] = value; }
		}
		internal Style this[CalendarStyles styleElement]
		{
			get { return _calendarStyles[(int)styleElement]; }
			set { _calendarStyles[(int)styleElement] = value; }
		}

		/// <summary>
		/// An instance field with a fixed RGB value, initialised for every theme before the
		/// constructor body runs.
		/// </summary>
		internal Color PopupBackColor = Color.FromArgb(250, 250, 250);
		/// <summary>
		/// A compile-time constant naming Office2007Blue as the default VisualStyle.
		/// </summary>
		internal const VisualStyle DefaultVisualStyle = VisualStyle.Office2007Blue;
		/// <summary>
		/// The per-style cache used by GetRibbonTheme, with one slot per VisualStyle name. It is
		/// created once when the class is initialised, and each slot is filled at most once under
		/// the lock.
		/// </summary>
		private static RibbonTheme[] _themes = new RibbonTheme[Enum.GetNames(typeof(VisualStyle)).Length];

		private VisualStyle _visualStyle;
		/// <summary>
		/// Kept so that getters such as SliderTick and MenuPopupBackground can fetch images after
		/// construction.
		/// </summary>
		private ThemeImages _themeImages;

		// styles
		private Style[] _ribbonStyles;
		/// <summary>
		/// The tables filled by the constructor, each reached only through its typed indexer.
		/// </summary>
		private Style[] _groupStyles;
		private Style[] _toolBarStyles;
		private Style[] _outerStyles;
		private Style[] _statusBarStyles;
		private Style[] _comboTextStyles;
		private Style[] _dropDownStyles;
		private Style[] _appMenuStyles;
		private Style[] _appSubMenuStyles;
		private Style[] _listItemStyles;
		private Style[] _trackBarStyles;
		private Style[] _progressBarStyles;
		private Style[] _galleryStyles;
		private Style[] _calendarStyles;

		// custom brushes
		private Brush[] _brushes;

		// images

		// check box icons
		private Image[] _checkBoxImages;

		// split button images
		private Image _largeSplitOuterLightHot;
		/// <summary>
		/// The split-button LightHot images are exposed only through properties; no style in the
		/// constructor uses them.
		/// </summary>
		private Image _largeSplitButtonLightHot;
		private Image _largeSplitDropDownLightHot;
		private Image _smallSplitOuterLightHot;
		private Image _smallSplitButtonLightHot;

		// disabled button
		private Image _disabledButtonImage;
		private Image _disabledButtonNoImage;
		private Image _rtlDisabledButtonNoImage;

		// toolbar split button
		private Image _tbSplitOuterFirstNormal;
		/// <summary>
		/// For the 2010 styles these fields share Image objects, as set in the constructor's is2010
		/// branch.
		/// </summary>
		private Image _tbSplitOuterLastNormal;
		private Image _tbSplitOuterMiddleNormal;
		private Image _tbSplitOuterSingleNormal;
		private Image _tbSplitOuterFirstLightHot;
		private Image _tbSplitOuterLastLightHot;
		private Image _tbSplitOuterMiddleLightHot;
		private Image _tbSplitOuterSingleLightHot;
		private Image _tbSplitButtonFirstLightHot;
		private Image _tbSplitButtonMiddleLightHot;

		// child window buttons
		private Image _childWindowClose;
		private Image _childWindowMinimize;
		private Image _childWindowRestore;

		// child window buttons
		private Image _childWindowCloseRtl;
		/// <summary>
		/// These hold the horizontally mirrored images created in the constructor.
		/// </summary>
		private Image _childWindowMinimizeRtl;
		private Image _childWindowRestoreRtl;

		// arrows and others
		private Image _app7DropDownArrow;
		/// <summary>
		/// Most of these are handed out by the matching getters. The text-area and drop-down arrow
		/// fields are also read back by styles built later in the constructor.
		/// </summary>
		private Image _dropDownArrow;
		private Image _dropDownArrowOuter;
		private Image _dropDownArrowDisabled;
		private Image _dropDownArrowHot;
		private Image _scrollBarButtonNormal;
		private Image _scrollBarButtonHot;
		private Image _scrollBarThumbNormal;
		private Image _scrollBarThumbHot;
		private Image _thumbGripperNormal;
		private Image _comboBoxItemHot;
		private Image _comboBoxDropDown;
		private Image _comboBoxDropDownDisabled;
		private Image _comboBoxDropDownEditorHot;
		private Image _comboBoxDropDownHot;
		private Image _comboBoxDropDownPressed;
		private Image _comboBoxDropDownOnSB;
		private Image _comboBoxDropDownOnSBDisabled;
		private Image _comboBoxDropDownOnSBEditorHot;
		private Image _comboBoxDropDownOnSBHot;
		private Image _comboBoxDropDownOnSBPressed;
		private Image _comboBoxTextArea;
		private Image _comboBoxTextAreaDisabled;
		private Image _comboBoxTextAreaHot;
		private Image _comboBoxTextAreaOnSB;
		private Image _comboBoxTextAreaOnSBDisabled;
		private Image _comboBoxTextAreaOnSBHot;
		private Image _textBoxArea;
		private Image _textBoxAreaDisabled;
		private Image _textBoxAreaHot;
		private Image _spinUpHot;
		private Image _spinUpLightHot;
		private Image _spinUpPressed;
		private Image _spinDownHot;
		private Image _spinDownLightHot;
		private Image _spinDownPressed;

		// key tip images
		private Image _keyTipNormal;
		/// <summary>
		/// Key-tip backgrounds are loaded once per theme and exposed only through their getters.
		/// </summary>
		private Image _keyTipDisabled;
		private Image _keyTipLayered;
	}
}
