using System;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Represents a method that handles events raised by 
	/// controls that derive from the <see cref="RibbonBase"/> 
	/// class and deal with ribbon items.
	/// </summary>
	/// <param name="sender">The event source.</param>
	/// <param name="e">An <see cref="RibbonEventArgs"/> that contains the event data.</param>
    public delegate void RibbonEventHandler(
		object sender, RibbonEventArgs e);

	/// <summary>
	/// Specifies which ribbon item was the source of a ribbon event.
	/// </summary>
	public enum RibbonEventType
	{
		/// <summary>
		/// Occurs when the value of the <c>Checked</c> property 
		/// is changed.
		/// </summary>
		CheckedChanged = 0,

		/// <summary>
		/// Occurs when an item is clicked.
		/// </summary>
		Click = 1,

		/// <summary>
		/// Occurs when an item is double-clicked.
		/// </summary>
		DoubleClick = 2,

		/// <summary>
		/// Occurs when the dialog launcher is clicked.
		/// </summary>
		DialogLauncherClick = 3,

		/// <summary>
		/// Occurs when the drop-down menu is shown.
		/// </summary>
		DropDown = 4,

		/// <summary>
		/// Occurs when the drop-down menu is closed.
		/// </summary>
		DropDownClosed = 5,

		/// <summary>
		/// Occurs when a new item becomes focused.
		/// </summary>
		GotFocus = 6,

		/// <summary>
		/// Occurs when an item stops being focused.
		/// </summary>
		LostFocus = 7,

		/// <summary>
		/// Occurs when the mouse pointer enters the item.
		/// </summary>
		MouseEnter = 8,

		/// <summary>
		/// Occurs when the mouse pointer leaves the item.
		/// </summary>
		MouseLeave = 9,

		/// <summary>
		/// Occurs when the value of the <c>Pressed</c> property 
		/// is changed.
		/// </summary>
		PressedChanged = 10,

		/// <summary>
		/// Occurs when the value of the <c>PressedButton</c> 
		/// property is changed.
		/// </summary>
		PressedButtonChanged = 11,

		/// <summary>
		/// Occurs when the quick access toolbar items are changed.
		/// </summary>
		QatItemsChanged = 12,

		/// <summary>
		/// Occurs when the quick access toolbar location is changed.
		/// </summary>
		QatPositionChanged = 13,

		/// <summary>
		/// Occurs when the selected index for an item is changed.
		/// </summary>
		SelectedIndexChanged = 14,

		/// <summary>
		/// Occurs when the selected color of an item is changed.
		/// </summary>
		SelectedColorChanged = 15,

		/// <summary>
		/// Occurs when the highlighted index for an item is changed.
		/// </summary>
		HighlightedIndexChanged = 16,

		/// <summary>
		/// Occurs when a tab is selected.
		/// </summary>
		SelectTab = 17,

		/// <summary>
		/// Occurs when a tab is deselected.
		/// </summary>
		DeselectTab = 18,

		/// <summary>
		/// Occurs when the value of the <c>Text</c> 
		/// property is changed.
		/// </summary>
		TextChanged = 19,

		/// <summary>
		/// Occurs when user edits are posted.
		/// </summary>
		ChangeCommitted = 20,

		/// <summary>
		/// Occurs when user edits are cancelled.
		/// </summary>
		ChangeCanceled = 21,

		/// <summary>
		/// Occurs when the <c>Value</c> property is changed.
		/// </summary>
		ValueChanged = 22,
	}

	/// <summary>
	/// Specifies the type of a ribbon item.
	/// </summary>
	internal enum RibbonItemTypeCode
	{
		// NOTE: the order of enum values can not be changed!!!
		/// <summary>
		/// Represents the base <see cref="RibbonItem"/> class.
		/// </summary>
		Abstract = 0,
		/// <summary>
		/// Represents the <see cref="RibbonApplicationMenu"/> class.
		/// </summary>
		AppMenu = 1,
		/// <summary>
		/// Represents the <see cref="RibbonAppMenuTab"/> class.
		/// </summary>
		AppMenuTab = 2,
		/// <summary>
		/// Represents the <see cref="RibbonBottomToolBar"/> class.
		/// </summary>
		BottomToolBar = 3,
		/// <summary>
		/// Represents the <see cref="RibbonButton"/> class.
		/// </summary>
		Button = 4,
		/// <summary>
		/// Represents the <see cref="RibbonCheckBox"/> class.
		/// </summary>
		CheckBox = 5,
		/// <summary>
		/// Represents the <see cref="RibbonColorPicker"/> class.
		/// </summary>
		ColorPicker = 6,
		/// <summary>
		/// Represents an item of a color picker.
		/// </summary>
		ColorPickerItem = 7,
		/// <summary>
		/// Represents the <see cref="RibbonComboBox"/> class.
		/// </summary>
		ComboBox = 8,
		/// <summary>
		/// Represents the <see cref="RibbonConfigToolBar"/> class.
		/// </summary>
		ConfigToolBar = 9,
		/// <summary>
		/// Represents the <see cref="RibbonContextualTabGroup"/> class.
		/// </summary>
		ContextualTabGroup = 10,
		/// <summary>
		/// Represents the <see cref="RibbonControlHost"/> class.
		/// </summary>
		ControlHost = 11,
		/// <summary>
		/// Represents the <see cref="RibbonDateTimePicker"/> class.
		/// </summary>
		DatePicker = 12,
		/// <summary>
		/// Represents the <see cref="RibbonFontComboBox"/> class.
		/// </summary>
		FontComboBox = 13,
		/// <summary>
		/// Represents the <see cref="RibbonGallery"/> class.
		/// </summary>
		Gallery = 14,
		/// <summary>
		/// Represents the <see cref="RibbonGalleryItem"/> class.
		/// </summary>
		GalleryItem = 15,
		/// <summary>
		/// Represents the <see cref="RibbonGalleryLabel"/> class.
		/// </summary>
		GalleryLabel = 16,
		/// <summary>
		/// Represents the <see cref="RibbonGroup"/> class.
		/// </summary>
		Group = 17,
		/// <summary>
		/// Represents the <see cref="RibbonLabel"/> class.
		/// </summary>
		Label = 18,
		/// <summary>
		/// Represents the <see cref="RibbonListItem"/> class.
		/// </summary>
		ListItem = 19,
		/// <summary>
		/// Represents the <see cref="RibbonMenu"/> class.
		/// </summary>
		Menu = 20,
		/// <summary>
		/// Represents the <see cref="RibbonNumericBox"/> class.
		/// </summary>
		NumericBox = 21,
		/// <summary>
		/// Represents the <see cref="RibbonProgressBar"/> class.
		/// </summary>
		ProgressBar = 22,
		/// <summary>
		/// Represents the <see cref="RibbonQat"/> class.
		/// </summary>
		Qat = 23,
		/// <summary>
		/// Represents the <see cref="RibbonQatGroupButton"/> class.
		/// </summary>
		QatGroupButton = 24,
		/// <summary>
		/// Represents the <see cref="C1Ribbon"/> class.
		/// </summary>
		Ribbon = 25,
		/// <summary>
		/// Represents the <see cref="RibbonSeparator"/> class.
		/// </summary>
		Separator = 26,
		/// <summary>
		/// Represents the <see cref="RibbonSplitButton"/> class.
		/// </summary>
		SplitButton = 27,
		/// <summary>
		/// Represents the <see cref="RibbonStatusBar"/> class.
		/// </summary>
		StatusBar = 28,
		/// <summary>
		/// Represents the <see cref="RibbonTab"/> class.
		/// </summary>
		Tab = 29,
		/// <summary>
		/// Represents the <see cref="RibbonTextBox"/> class.
		/// </summary>
		TextBox = 30,
		/// <summary>
		/// Represents the <see cref="RibbonDateTimePicker"/> class. 
		/// With <see cref="RibbonDateTimePickerMode.Time"/> mode.
		/// </summary>
		TimePicker = 31,
		/// <summary>
		/// Represents the <see cref="RibbonToggleButton"/> class.
		/// </summary>
		ToggleButton = 32,
		/// <summary>
		/// Represents the <see cref="RibbonToggleGroup"/> class.
		/// </summary>
		ToggleGroup = 33,
		/// <summary>
		/// Represents the <see cref="RibbonToolBar"/> class.
		/// </summary>
		ToolBar = 34,
		/// <summary>
		/// Represents the <see cref="RibbonTopToolBar"/> class.
		/// </summary>
		TopToolBar = 35,
		/// <summary>
		/// Represents the <see cref="RibbonTrackBar"/> class.
		/// </summary>
		TrackBar = 36
	}

	/// <summary>
	/// Enumerates list types.
	/// </summary>
	internal enum ItemListType
	{
		/// <summary>
		/// Items type.
		/// </summary>
		Items = 0,

		/// <summary>
		/// Right pane items type.
		/// </summary>
		RightPaneItems = 1,

		/// <summary>
		/// Extra items type.
		/// </summary>
		ExtraItems = 2,
		// Names the editors give to the main item list.
		MainItems = Items,
		List = Items,
		RibbonConfigToolBarItemsEditor = Items,
	}

	/// <summary>
	/// Represents values that indicate the state of a keytip background.
	/// </summary>
	internal enum KeyTipBackgroundState : int
	{
		/// <summary>
		/// The keytip background state is normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// The keytip background state is disabled.
		/// </summary>
		Disabled = 1,
		/// <summary>
		/// The keytip background state is layered.
		/// </summary>
		Layered = 2
	};

	/// <summary>
	/// Represents values that indicate how typed keys match a keytip.
	/// </summary>
	internal enum KeyTipMatch : int
	{
		/// <summary>
		/// The keys do not match the keytip.
		/// </summary>
		None = 0,
		/// <summary>
		/// The keys match the beginning of the keytip.
		/// </summary>
		Partial = 1,
		/// <summary>
		/// The keys match the whole keytip.
		/// </summary>
		Full = 2
	};

	/// <summary>
	/// Represents styles of an item.
	/// </summary>
	internal enum RibbonStyles : int
	{
		/// <summary>
		/// Ribbon style.
		/// </summary>
		Ribbon = 0,
		/// <summary>
		/// App 7 menu area style.
		/// </summary>
		App7MenuArea = 1,
		/// <summary>
		/// App 7 menu button style.
		/// </summary>
		App7MenuButton = 2,
		/// <summary>
		/// App 7 menu pressed button style.
		/// </summary>
		App7MenuPressedButton = 3,
		/// <summary>
		/// App menu panel style.
		/// </summary>
		AppMenuPanel = 4,
		/// <summary>
		/// App menu style.
		/// </summary>
		AppMenu = 5,
		/// <summary>
		/// App menu Image style.
		/// </summary>
		AppMenuImage = 6,
		/// <summary>
		/// Top Quick Access ToolBar area style.
		/// </summary>
		TopQatArea = 7,
		/// <summary>
		/// Quick Access ToolBar style.
		/// </summary>
		QuickAccessToolbar = 8,
		/// <summary>
		/// Qat left right cell style.
		/// </summary>
		QatLeftRightCell = 9,
		/// <summary>
		/// Qat outer style for 2010 theme.
		/// </summary>
		QatOuter2010 = 10,
		/// <summary>
		/// Qat left right cell for 2010 theme style.
		/// </summary>
		QatLeftRightCell2010 = 11,
		/// <summary>
		/// Qat shevron arrow style.
		/// </summary>
		QatShevronArrow = 12,
		/// <summary>
		/// Qat drop down arrow style.
		/// </summary>
		QatDropDownArrow = 13,
		/// <summary>
		/// Qat drop down outer style.
		/// </summary>
		QatDropDownOuter = 14,
		/// <summary>
		/// Qat drop down style.
		/// </summary>
		QatDropDown = 15,
		/// <summary>
		/// Qat group button image style.
		/// </summary>
		QatGroupButtonImage = 16,
		/// <summary>
		/// Window caption area style.
		/// </summary>
		WindowCaptionArea = 17,
		/// <summary>
		/// Window button area style.
		/// </summary>
		WindowButtonArea = 18,
		/// <summary>
		/// Child window button area style.
		/// </summary>
		ChildWindowButtonArea = 19,
		/// <summary>
		/// Child window button style.
		/// </summary>
		ChildWindowButton = 20,
		/// <summary>
		/// Config ToolBar style.
		/// </summary>
		ConfigToolBar = 21,
		/// <summary>
		/// Bottom area style.
		/// </summary>
		BottomArea = 22,
		/// <summary>
		/// Contextual tab group style.
		/// </summary>
		ContextualTabGroup = 23,
		/// <summary>
		/// Contextual tab place style.
		/// </summary>
		ContextualTabPlace = 24,
		/// <summary>
		/// Tab style.
		/// </summary>
		Tab = 25,
		/// <summary>
		/// Tab image style.
		/// </summary>
		TabImage = 26,
		/// <summary>
		/// Tab text style.
		/// </summary>
		TabText = 27,
		/// <summary>
		/// Tab area style.
		/// </summary>
		TabArea = 28,
		/// <summary>
		/// Ribbon header area style.
		/// </summary>
		RibbonHeaderArea = 29,
		/// <summary>
		/// Content area style.
		/// </summary>
		ContentArea = 30,
		/// <summary>
		/// Tab bottom area style.
		/// </summary>
		TabBottomArea = 31,
		/// <summary>
		/// Button image style.
		/// </summary>
		ButtonImage = 32,
		/// <summary>
		/// Button image flip style.
		/// </summary>
		ButtonImageFlip = 33,
		/// <summary>
		/// Split button image style.
		/// </summary>
		SplitButtonImage = 34,
		/// <summary>
		/// SplitButton image flip style.
		/// </summary>
		SplitButtonImageFlip = 35,
		/// <summary>
		/// Large button image style.
		/// </summary>
		LargeButtonImage = 36,
		/// <summary>
		/// Large button image flip style.
		/// </summary>
		LargeButtonImageFlip = 37,
		/// <summary>
		/// Outer element style.
		/// </summary>
		OuterElement = 38,
		/// <summary>
		/// Large button outer style.
		/// </summary>
		LargeButtonOuter = 39,
		/// <summary>
		/// Button inner style.
		/// </summary>
		ButtonInner = 40,
		/// <summary>
		/// Large button inner style.
		/// </summary>
		LargeButtonInner = 41,
		/// <summary>
		/// Large split button style.
		/// </summary>
		LargeSplitButton = 42,
		/// <summary>
		/// Large split drop down style.
		/// </summary>
		LargeSplitDropDown = 43,
		/// <summary>
		/// Small split button style.
		/// </summary>
		SmallSplitButton = 44,
		/// <summary>
		/// Small split drop down style.
		/// </summary>
		SmallSplitDropDown = 45,
		/// <summary>
		/// Text 2 arrow cell style.
		/// </summary>
		Text2ArrowCell = 46,
		/// <summary>
		/// Group item separator style.
		/// </summary>
		GroupItemSeparator = 47,
		/// <summary>
		/// Outer bar separator style.
		/// </summary>
		OuterBarSeparator = 48,
		/// <summary>
		/// Win 7 icon style.
		/// </summary>
		Win7Icon = 49,
		/// <summary>
		/// Win 7 icon area style.
		/// </summary>
		Win7IconArea = 50,
		/// <summary>
		/// Check box style.
		/// </summary>
		CheckBox = 51,
		/// <summary>
		/// Check box image style.
		/// </summary>
		CheckBoxImage = 52,
		/// <summary>
		/// Text box outer style.
		/// </summary>
		TextBoxOuter = 53,
		/// <summary>
		/// Text box inner style.
		/// </summary>
		TextBoxInner = 54,
		/// <summary>
		/// Text box on glass style.
		/// </summary>
		TextBoxOnGlass = 55,
		/// <summary>
		/// Combo box style.
		/// </summary>
		ComboBox = 56,
		/// <summary>
		/// Spin up arrow style.
		/// </summary>
		SpinUpArrow = 57,
		/// <summary>
		/// Spin down arrow style.
		/// </summary>
		SpinDownArrow = 58,
		/// <summary>
		/// Spin up button style.
		/// </summary>
		SpinUpButton = 59,
		/// <summary>
		/// Spin down button style.
		/// </summary>
		SpinDownButton = 60,
		/// <summary>
		/// Content style.
		/// </summary>
		Content = 61,
		/// <summary>
		/// Menu content style.
		/// </summary>
		MenuContent = 62,
		/// <summary>
		/// Content 2 style.
		/// </summary>
		Content2 = 63,
		/// <summary>
		/// Inner text style.
		/// </summary>
		InnerText = 64,
		/// <summary>
		/// Outer text style.
		/// </summary>
		OuterText = 65,
		/// <summary>
		/// Label style.
		/// </summary>
		Label = 66,
		/// <summary>
		/// Drop down style.
		/// </summary>
		DropDown = 67,
		/// <summary>
		/// ToolBar style.
		/// </summary>
		ToolBar = 68,
		/// <summary>
		/// Win button area style.
		/// </summary>
		WinButtonArea = 69,
		/// <summary>
		/// Top host style.
		/// </summary>
		TopHost = 70,
		/// <summary>
		/// Top ToolBar style.
		/// </summary>
		TopToolBar = 71,
		/// <summary>
		/// Bottom ToolBar style.
		/// </summary>
		BottomToolBar = 72,
		/// <summary>
		/// Status bar style.
		/// </summary>
		StatusBar = 73,
		// Names some views give to the image styles above (an image and its right-to-left flipped twin).
		SmallImage = ButtonImage,
		SmallImageRtl = ButtonImageFlip,
		SmallImage_RTL = ButtonImageFlip,
		LargeImage = LargeButtonImage,
		LargeImageRtl = LargeButtonImageFlip,
		LargeImage_RTL = LargeButtonImageFlip,
		GroupNormalLargeImage = LargeButtonImage,
		GroupNormalLargeImageRtl = LargeButtonImageFlip,
		LargeButtonImageCenteredLTR = LargeButtonImage,
		LargeButtonImageCenteredRTL = LargeButtonImageFlip,
		SmallButtonImageCenteredLTR = ButtonImage,
		SmallButtonImageCenteredRTL = ButtonImageFlip,
		ImageCenter = SplitButtonImage,
		ImageCenterRtl = SplitButtonImageFlip,
		MenuImage = SplitButtonImage,
		MenuImageRtl = SplitButtonImageFlip,
		ImageSpaceLeft = ButtonImage,
		ImageSpaceRight = ButtonImageFlip,
		LeftImage = ButtonImage,
		RightImage = ButtonImageFlip,
		TextElementNormalImage = ButtonImage,
		TextElementRtlFlippedImage = ButtonImageFlip,
		XObjectLeft = ButtonImage,
		XObjectRight = ButtonImageFlip,
	};

	/// <summary>
	/// Menu outer styles.
	/// </summary>
	internal enum OuterStyles : int
	{
		/// <summary>
		///  A menu item.
		/// </summary>
		Item = 0,
		/// <summary>
		/// A menu button.
		/// </summary>
		Button = 1,
		/// <summary>
		/// A menu separator.
		/// </summary>
		Separator = 2,
		/// <summary>
		///	A split menu button.
		/// </summary>
		SplitButton = 3,
		/// <summary>
		/// A split menu drop down.
		/// </summary>
		SplitDropDown = 4
	};

	/// <summary>
	/// Represents styles of a list item.
	/// </summary>
	internal enum ListItemStyles : int
	{
		/// <summary>
		/// A list item.
		/// </summary>
		ListItem = 0,
		/// <summary>
		/// A list label.
		/// </summary>
		Label = 1,
		/// <summary>
		/// A list button.
		/// </summary>
		Button = 2,
		/// <summary>
		/// A list separator.
		/// </summary>
		Separator = 3
	};

	/// <summary>
	/// Represents values that indicate the style of an image cell.
	/// </summary>
	internal enum ImageCellStyle : int
	{
		/// <summary>
		/// The normal image cell.
		/// </summary>
		Normal,
		/// <summary>
		/// The pressed hot image image cell.
		/// </summary>
		PressedHotImage,
		/// <summary>
		/// The pressed image image cell.
		/// </summary>
		PressedImage,
		/// <summary>
		/// The pressed image image cell.
		/// </summary>
		PressedDisabledImage,
		/// <summary>
		/// The pressed no image image cell.
		/// </summary>
		PressedHotNoImage,
		/// <summary>
		/// The pressed no image image cell.
		/// </summary>
		PressedNoImage,
		/// <summary>
		/// The pressed no image image cell.
		/// </summary>
		PressedDisabledNoImage,
		/// <summary>
		/// The pressed rtl no image image cell.
		/// </summary>
		PressedRtlHotNoImage,
		/// <summary>
		/// The pressed rtl no image image cell.
		/// </summary>
		PressedRtlNoImage,
		/// <summary>
		/// The pressed rtl no image image cell.
		/// </summary>
		PressedRtlDisabledNoImage,
		/// <summary>
		/// The pressed disabled button image image cell.
		/// </summary>
		PressedDisabledButtonImage,
		/// <summary>
		/// The pressed disabled button no image image cell.
		/// </summary>
		PressedDisabledButtonNoImage,
		/// <summary>
		/// The pressed rtl disabled button no image image cell.
		/// </summary>
		PressedRtlDisabledButtonNoImage
	};

	/// <summary>
	/// Represents values that indicate the state of a spin up arrow cell.
	/// </summary>
	internal enum SpinUpDownArrowState : int
	{
		/// <summary>
		/// The up spin arrow cell state is normal.
		/// </summary>
		UpNormal = 0,
		/// <summary>
		/// The up spin arrow cell state is hot.
		/// </summary>
		UpHot = 1,
		/// <summary>
		/// The up spin arrow cell state is disabled.
		/// </summary>
		UpDisabled = 2,
		/// <summary>
		/// The down spin arrow cell state is normal.
		/// </summary>
		DownNormal = 3,
		/// <summary>
		/// The down spin arrow cell state is hot.
		/// </summary>
		DownHot = 4,
		/// <summary>
		/// The down spin arrow cell state is disabled.
		/// </summary>
		DownDisabled = 5
	};

	/// <summary>
	/// Represents values that indicate the state of a spin button cell.
	/// </summary>
	internal enum SpinUpDownButtonState : int
	{
		/// <summary>
		/// The state of the up spin button cell is hot.
		/// </summary>
		UpHot = 0,
		/// <summary>
		/// The state of the up spin button cell is editor hot.
		/// </summary>
		UpEditorHot = 1,
		/// <summary>
		/// The state of the up spin button cell is pressed.
		/// </summary>
		UpPressed = 2,
		/// <summary>
		/// The state of the down spin button cell is hot.
		/// </summary>
		DownHot = 3,
		/// <summary>
		/// The state of the down spin button cell is editor hot.
		/// </summary>
		DownEditorHot = 4,
		/// <summary>
		/// The state of the down spin button cell is pressed.
		/// </summary>
		DownPressed = 5
	};

	/// <summary>
	/// Represents values that indicate the state of a progress bar cell.
	/// </summary>
	internal enum ProgressBarProgressState : int
	{
		/// <summary>
		/// A progress bar state is normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// A progress bar state is disabled.
		/// </summary>
		Disabled = 1
	};

	/// <summary>
	/// Represents styles of a progress bar.
	/// </summary>
	internal enum ProgressBarStyles : int
	{
		/// <summary>
		/// The progress bar element style.
		/// </summary>
		Element = 0,
		/// <summary>
		/// The progress bar style.
		/// </summary>
		ProgressBar = 1,
		/// <summary>
		/// The progress indicator style.
		/// </summary>
		Progress = 2
	};

	/// <summary>
	/// Represents values that indicate the state of a split dropdown cell.
	/// </summary>
	internal enum SplitDropDownState : int
	{
		/// <summary>
		/// A split drop down state is hot.
		/// </summary>
		Hot = 0,
		/// <summary>
		/// A split drop down state is pressed.
		/// </summary>
		Pressed = 1,
		/// <summary>
		/// A split drop down state is releasing.
		/// </summary>
		Releasing = 2
	};

	/// <summary>
	/// Represents values that indicate the state of a split button cell.
	/// </summary>
	internal enum SplitButtonState : int
	{
		/// <summary>
		/// A split button state is hot.
		/// </summary>
		Hot = 0,
		/// <summary>
		/// A split button state is light hot.
		/// </summary>
		LightHot = 1,
		/// <summary>
		/// A split button state is pressed.
		/// </summary>
		Pressed = 2
	};

	/// <summary>
	/// Represents values that indicate the state of a split large dropdown cell.
	/// </summary>
	internal enum SplitLargeDropDownState : int
	{
		/// <summary>
		/// A split large drop down state is hot.
		/// </summary>
		Hot = 0,
		/// <summary>
		/// A split large drop down state is light hot.
		/// </summary>
		LightHot = 1,
		/// <summary>
		/// A split large drop down state is pressed.
		/// </summary>
		Pressed = 2,
		/// <summary>
		/// A split large drop down state is releasing.
		/// </summary>
		Releasing = 3
	};

	/// <summary>
	/// Represents values that indicate the part of a quick access toolbar image.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum QatItem : int
	{
		/// <summary>
		/// Represents the background image of quick access toolbar
		/// with an application button.
		/// </summary>
		AppButtonQatBackground,
		/// <summary>
		/// Represents the background image of quick access toolbar.
		/// </summary>
		QatBackground,
		/// <summary>
		/// Represents the left part of quick access toolbar.
		/// </summary>
		QatLeft,
		/// <summary>
		/// Represents the left part of quick access toolbar in Win7 theme.
		/// </summary>
		QatLeftWin7,
		/// <summary>
		/// Represents the right part of quick access toolbar.
		/// </summary>
		QatRight
	};

	/// <summary>
	/// Represents values that indicate the style of a qat shevron arrow.
	/// </summary>
	internal enum QatShevronArrowState : int
	{
		/// <summary>
		/// A qat shevron arrow state is normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// A qat shevron arrow state is pressed.
		/// </summary>
		Pressed = 1
	};

	/// <summary>
	/// Represents values that indicate the style of a qat drop down arrow.
	/// </summary>
	internal enum QatDropDownArrowState : int
	{
		/// <summary>
		/// A qat drop down arrow state is normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// A qat drop down arrow state is pressed.
		/// </summary>
		Pressed = 1
	};

	/// <summary>
	/// Represents values that indicate the state of a tab cell.
	/// </summary>
	internal enum RibbonTabState : int
	{
		/// <summary>
		/// A tab state is hot.
		/// </summary>
		Hot = 0,
		/// <summary>
		/// A tab state is highlighted.
		/// </summary>
		Highlighted = 1,
		/// <summary>
		/// A tab state is selected.
		/// </summary>
		Selected = 2,
		/// <summary>
		/// A tab state is hot selected.
		/// </summary>
		HotSelected = 3,
		/// <summary>
		/// A tab state is post selected.
		/// </summary>
		PostSelected = 4
	};

	/// <summary>
	/// Represents values that indicate the state of a minimize button cell.
	/// </summary>
	internal enum RibbonMinimizeButtonState : int
	{
		/// <summary>
		/// The normal state of a minimize button.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// The pressed state of a minimize button.
		/// </summary>
		Pressed = 1
	};

	/// <summary>
	/// Represents values that indicate the color of a tab group.
	/// </summary>
	public enum RibbonTabColor : int
	{
		/// <summary>
		/// The default tab group color.
		/// </summary>
		Default = 0,
		/// <summary>
		/// The blue tab group color.
		/// </summary>
		Blue = 1,
		/// <summary>
		/// The cyan tab group color.
		/// </summary>
		Cyan = 2,
		/// <summary>
		/// The green tab group color.
		/// </summary>
		Green = 3,
		/// <summary>
		/// The orange tab group color.
		/// </summary>
		Orange = 4,
		/// <summary>
		/// The red tab group color.
		/// </summary>
		Red = 5,
		/// <summary>
		/// The violet tab group color.
		/// </summary>
		Violet = 6,
		/// <summary>
		/// The yellow tab group color.
		/// </summary>
		Yellow = 7,
		// Names views give to the default (uncoloured) tab.
		None = Default,
		Normal = Default,
	};

	/// <summary>
	/// Represents values that indicate the style of a status bar cell.
	/// </summary>
	internal enum StatusBarStyles : int
	{
		/// <summary>
		/// A status bar button outer.
		/// </summary>
		ButtonOuter = 0,
		/// <summary>
		/// A status bar button inner.
		/// </summary>
		ButtonInner = 1,
		/// <summary>
		/// A status bar small split button.
		/// </summary>
		SmallSplitButton = 2,
		/// <summary>
		/// A status bar small split drop down.
		/// </summary>
		SmallSplitDropDown = 3,
		/// <summary>
		/// A status bar inner text box.
		/// </summary>
		TextBoxInner = 4,
		/// <summary>
		/// A status bar combo box.
		/// </summary>
		ComboBox = 5,
		/// <summary>
		/// A status bar notifications area.
		/// </summary>
		NotificationsArea = 6,
		/// <summary>
		/// A status bar text area.
		/// </summary>
		TextArea = 7,
		/// <summary>
		/// A status bar text cell.
		/// </summary>
		TextCell = 8,
		/// <summary>
		/// A status bar item separator cell.
		/// </summary>
		ItemSeparator = 9,
		/// <summary>
		/// A status bar area separator cell.
		/// </summary>
		AreaSeparator = 10,
		/// <summary>
		/// A status bar view controls area.
		/// </summary>
		ViewControlsArea = 11,
		/// <summary>
		/// A status bar sizing grip area.
		/// </summary>
		SizingGripArea = 12,
		/// <summary>
		/// A status bar sizing grip outer.
		/// </summary>
		SizingGrip = 13
	};

	/// <summary>
	/// Represents values that indicate the theme style of the quick access toolbar.
	/// </summary>
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal enum QatStyle : int
	{
		/// <summary>
		/// The aero theme qat.
		/// </summary>
		Aero = 0,
		/// <summary>
		/// The black theme qat.
		/// </summary>
		Black,
		/// <summary>
		/// The blue theme qat.
		/// </summary>
		Blue,
		/// <summary>
		/// The silver theme qat.
		/// </summary>
		Silver
	};

	/// <summary>
	/// Represents values that indicate the action that caused the 
	///	<see cref="C1.Win.C1Ribbon.C1Ribbon.QatItemsChanged"/> event.
	/// </summary>
	public enum QatItemAction
	{
		/// <summary>
		/// An item was added to the <see cref="RibbonQat"/>.
		/// </summary>
		ItemAdded = 0,

		/// <summary>
		/// An item was removed from the <see cref="RibbonQat"/>.
		/// </summary>
		ItemRemoved = 1,

		/// <summary>
		/// The <see cref="RibbonQat"/> was cleared - 
		/// e.g. when reading designer state.
		/// </summary>
		Reset = 2
	}

	/// <summary>
	/// Represents values that indicate the state of a tab scroll cell.
	/// </summary>
	internal enum StackScrollButtonState : int
	{
		/// <summary>
		/// The normal state of a tab scroll button.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// The hot state of a tab scroll button.
		/// </summary>
		Hot = 1
	};

	/// <summary>
	/// Represents values that indicate the state of a stack scroll arrow.
	/// </summary>
	internal enum StackScrollArrowState : int
	{
		/// <summary>
		/// The near arrow state is normal.
		/// </summary>
		NearNormal = 0,
		/// <summary>
		/// The near arrow state is hot.
		/// </summary>
		NearHot = 1,
		/// <summary>
		/// The far arrow state is normal.
		/// </summary>
		FarNormal = 2,
		/// <summary>
		/// The far arrow state is hot.
		/// </summary>
		FarHot = 3
	};

	/// <summary>
	/// Represents values that indicate the state of a scroll bar arrow.
	/// </summary>
	internal enum ScrollBarArrowState : int
	{
		/// <summary>
		/// The up arrow state is normal.
		/// </summary>
		UpNormal = 0,
		/// <summary>
		/// The up arrow state is disabled.
		/// </summary>
		UpDisabled = 1,
		/// <summary>
		/// The down arrow state is normal.
		/// </summary>
		DownNormal = 2,
		/// <summary>
		/// The down arrow state is disabled.
		/// </summary>
		DownDisabled = 3
	};

	/// <summary>
	/// Represents values that indicate the state of a scroll bar button.
	/// </summary>
	internal enum ScrollBarButtonState : int
	{
		/// <summary>
		/// The scroll bar button state is normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// The scroll bar button state is hot.
		/// </summary>
		Hot = 1,
		/// <summary>
		/// The scroll bar under the button is hot.
		/// </summary>
		ScrollBarHot = 2,
		/// <summary>
		/// The scroll bar button state is pressed.
		/// </summary>
		Pressed = 3,
		/// <summary>
		/// The scroll bar button state is disabled.
		/// </summary>
		Disabled = 4
	};

	/// <summary>
	/// Represents values that indicate the state of a scroll bar gripper.
	/// </summary>
	internal enum ScrollBarGripperState : int
	{
		/// <summary>
		/// The gripper state is normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// The thumb of the gripper is hot.
		/// </summary>
		ThumbHot = 1,
		/// <summary>
		/// The scroll bar of the gripper is hot.
		/// </summary>
		ScrollBarHot = 2,
		/// <summary>
		/// The gripper state is pressed.
		/// </summary>
		Pressed = 3
	};

	/// <summary>
	/// Represents values that indicate the state of a scroll bar thumb.
	/// </summary>
	internal enum ScrollBarThumbState : int
	{
		/// <summary>
		/// The thumb state is normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// The thumb state is hot.
		/// </summary>
		Hot = 1,
		/// <summary>
		/// The scroll bar of the thumb is hot.
		/// </summary>
		ScrollBarHot = 2,
		/// <summary>
		/// The thumb state is pressed.
		/// </summary>
		Pressed = 3
	};

	/// <summary>
	/// Represents values that indicate the state of a scroll bar track.
	/// </summary>
	internal enum ScrollBarTrackState : int
	{
		/// <summary>
		/// The track state is normal.
		/// </summary>
		Normal = 0,
		/// <summary>
		/// The track state is pressed.
		/// </summary>
		Pressed = 1
	};

	/// <summary>
	/// Represents values that indicate the state of a calendar arrow glyph.
	/// </summary>
	internal enum MonthYearButtonState : int
	{
		/// <summary>
		/// A calendar arrow glyph state is previous.
		/// </summary>
		Prev = 0,
		/// <summary>
		/// A calendar arrow glyph state is previous hot.
		/// </summary>
		PrevHot = 1,
		/// <summary>
		/// A calendar arrow glyph state is next.
		/// </summary>
		Next = 2,
		/// <summary>
		/// A calendar arrow glyph state is next hot.
		/// </summary>
		NextHot = 3
	};

	/// <summary>
	/// Represents values that indicate the state of a maximized mdi button.
	/// </summary>
	internal enum MaximizedMdiButton : int
	{
		/// <summary>
		/// A maximized mdi button state is minimize.
		/// <remarks>When Mdi child window in maximized state display this button near a caption bar text.</remarks>
		/// </summary>
		Minimize = 0,
		/// <summary>
		/// A maximized mdi button state is restore.
		/// <remarks>When Mdi child window in maximized state display this button near a caption bar text.</remarks>
		/// </summary>
		Restore = 1,
		/// <summary>
		/// A maximized mdi button state is close.
		/// <remarks>When Mdi child window in maximized state display this button near a caption bar text.</remarks>
		/// </summary>
		Close = 2
	};

	/// <summary>
	/// Represents values that indicate the style of a slider cell.
	/// </summary>
	internal enum SliderButtonState : int
	{
		/// <summary>
		/// A slider button state is prev normal.
		/// </summary>
		PrevNormal = 0,
		/// <summary>
		/// A slider button state is prev hot.
		/// </summary>
		PrevHot = 1,
		/// <summary>
		/// A slider button state is prev pressed.
		/// </summary>
		PrevPressed = 2,
		/// <summary>
		/// A slider button state is prev disabled.
		/// </summary>
		PrevDisabled = 3,
		/// <summary>
		/// A slider button state is next normal.
		/// </summary>
		NextNormal = 4,
		/// <summary>
		/// A slider button state is next hot.
		/// </summary>
		NextHot = 5,
		/// <summary>
		/// A slider button state is next pressed.
		/// </summary>
		NextPressed = 6,
		/// <summary>
		/// A slider button state is next disabled.
		/// </summary>
		NextDisabled = 7,
	};

	/// <summary>
	/// Represents values that indicate the style of a slider thumb.
	/// </summary>
	internal enum SliderThumbState : int
	{
		/// <summary>
		/// A slider thumb state is top normal.
		/// </summary>
		TopNormal = 0,
		/// <summary>
		/// A slider thumb state is top hot.
		/// </summary>
		TopHot = 1,
		/// <summary>
		/// A slider thumb state is top pressed.
		/// </summary>
		TopPressed = 2,
		/// <summary>
		/// A slider thumb state is bottom normal.
		/// </summary>
		BottomNormal = 3,
		/// <summary>
		/// A slider thumb state is bottom hot.
		/// </summary>
		BottomHot = 4,
		/// <summary>
		/// A slider thumb state is bottom pressed.
		/// </summary>
		BottomPressed = 5,
		/// <summary>
		/// A slider thumb state is both normal.
		/// </summary>
		BothNormal = 6,
		/// <summary>
		/// A slider thumb state is both hot.
		/// </summary>
		BothHot = 7,
		/// <summary>
		/// A slider thumb state is both pressed.
		/// </summary>
		BothPressed = 8
	};

	/// <summary>
	/// Represents a method that handles the event determining whether a font should be drawn.
	/// </summary>
	public delegate void ShouldDrawFontEventHandler(
		object sender,
		ShouldDrawFontEventArgs e);

	/// <summary>
	/// Represents a method that handles a spin button click event raised by 
	/// the controls that derive from the <see cref="RibbonBase"/> class.
	/// </summary>
	/// <param name="sender">The event source.</param>
	/// <param name="e">
	///		A <see cref="SpinButtonClickEventArgs"/> 
	///		that contains the event data.
	///	</param>
	public delegate void SpinButtonClickEventHandler(
		object sender, SpinButtonClickEventArgs e);

	/// <summary>
	/// Represents the method that will handle the MeasureItem 
	/// event of a <see cref="C1Ribbon"/>.
	/// </summary>
	/// <param name="sender">The event source.</param>
	/// <param name="e">
	///		A <see cref="MeasureItemEventArgs"/>
	///		that contains the event data.
	///	</param>
	public delegate void MeasureItemEventHandler(object sender, MeasureItemEventArgs e);

	/// <summary>
	/// Represents the method that will handle the preparation
	/// of the date/time format in the Date/Time Picker.
	/// </summary>
	/// <param name="sender">The event source.</param>
	/// <param name="e">
	///		A <see cref="PrepareDateTimeFormatEventArgs"/>
	///		that contains the event data.
	///	</param>
	public delegate void PrepareDateTimeFormatEventHandler(
		object sender,
		PrepareDateTimeFormatEventArgs e);

	/// <summary>
	/// Represents the method that will handle the preparation
	/// of the number format in the numeric box.
	/// </summary>
	/// <param name="sender">The event source.</param>
	/// <param name="e">
	///		A <see cref="PrepareNumberFormatEventArgs"/>
	///		that contains the event data.
	///	</param>
	public delegate void PrepareNumberFormatEventHandler(
		object sender,
		PrepareNumberFormatEventArgs e);

	/// <summary>
	/// Represents a method that handles a QatItemsChanged event raised by 
	/// the controls that derive from the <see cref="RibbonBase"/> class.
	/// </summary>
	/// <param name="sender">The event source.</param>
	/// <param name="e">
	///		A <see cref="QatItemsChangedEventArgs"/> 
	///		that contains the event data.
	///	</param>
	public delegate void QatItemsChangedEventHandler(object sender,
		QatItemsChangedEventArgs e);

	/// <summary>
	/// Specifies available styles of a combo box.
	/// </summary>
	public enum RibbonComboBoxStyle
	{
		/// <summary>
		/// A drop down combo box.
		/// </summary>
		DropDown = 0,
		/// <summary>
		/// A drop down list combo box.
		/// </summary>
		DropDownList = 1
	}

	/// <summary>
	/// Specifies the format of a formatted date string.
	/// </summary>
	public enum RibbonDateFormat
	{
		/// <summary>
		/// Uses standard Short Date format. For the invariant culture,
		/// short dates are formatted like this: MM/dd/yyyy (for example, 03/05/2008).
		/// </summary>
		ShortDate = 0,
		/// <summary>
		/// Uses standard Long Date format. For the invariant culture,
		/// long dates are formatted like this: dddd, dd MMMM yyyy (for example, Monday , 03 May 2008).
		/// </summary>
		LongDate = 1,
		/// <summary>
		/// Uses standard Month Day format. For the invariant culture,
		/// dates are formatted like this: MMMM dd (for example, May 03).
		/// </summary>
		MonthDay = 2,
		/// <summary>
		/// Uses standard Year Month format. For the invariant culture,
		/// dates are formatted like this: yyyy MMMM (for example, 2008 may).
		/// </summary>
		YearMonth = 3,
		/// <summary>
		/// A custom format that may be provided using <see cref="RibbonDateTimePicker.CustomDateFormat"/>.
		/// Uses Short Date format by default.
		/// </summary>
		Custom = 4
	}

	/// <summary>
	/// Specifies the format of a formatted time string.
	/// </summary>
	public enum RibbonTimeFormat
	{
		/// <summary>
		/// Uses standard Short Time format. For the invariant culture,
		/// short times are formatted like this: 04:55
		/// </summary>
		ShortTime = 0,
		/// <summary>
		/// Uses standard Long Time format. For the invariant culture,
		/// long times are formatted like this: 04:55:59
		/// </summary>
		LongTime = 1,
		/// <summary>
		/// A custom format that may be provided using <see cref="RibbonDateTimePicker.CustomTimeFormat"/>.
		/// Uses Short Time format by default.
		/// </summary>
		Custom = 2
	}

	/// <summary>
	/// Specifies how number string is formatted.
	/// </summary>
	public enum RibbonNumberFormat
	{
		/// <summary>
		/// Currency format determines by <see cref="RibbonNumericBox.DecimalPlaces"/>.
		/// </summary>
		Currency = 0,
		/// <summary>
		/// Decimal format. Converts a number to string of decimal digits (0 through 9),
		/// preceded by a minus sign if the number is negative. Format string: [-]digits.
		/// </summary>
		Decimal = 1,
		/// <summary>
		/// Scientific format. 
		/// Format string: [-]d.ddddde+ddd or [-]d.ddddde-ddd
		/// </summary>
		Scientific = 2,
		/// <summary>
		/// Fixed-point format. 
		/// Format string: [-]ddd.ddd.....
		/// </summary>
		FixedPoint = 3,
		/// <summary>
		/// Automatically chooses either fixed point or scientific notation.
		/// </summary>
		General = 4,
		/// <summary>
		/// Uses thousand separator to separate large numbers. 
		/// Format string: [-]d,ddd,ddd.ddd.....
		/// </summary>
		Number = 5,
		/// <summary>
		/// Percentage format. Converts a number to a string
		/// representing a percentage.
		/// Format string: [-] d,ddd,ddd.ddd.....%
		/// </summary>
		Percent = 6,
		/// <summary>
		/// Represents a numeric value as a hexadecimal string. The format string consists of the
		/// prefix "0x" followed by a sequence of hexadecimal digits. 
		/// Format string: 0x[-]digits
		/// </summary>
		Hexadecimal = 7,
		/// <summary>
		/// A custom format that may be provided using <see cref="RibbonNumericBox.CustomFormat"/>.
		/// Uses Currency format by default.
		/// </summary>
		Custom = 8
	}

	/// <summary>
	/// Specifies a brush used by a visual style.
	/// </summary>
	public enum StyleBrush : int
	{
		/// <summary>
		/// A brush that is not defined.
		/// </summary>
		None,
		/// <summary>
		/// Members after None carry no explicit values, so each takes the previous value plus one:
		/// FormBackground2 is 1, FormTitle is 2, and so on down the list. Inserting, removing or
		/// reordering a member renumbers every member after it.
		/// </summary>
		FormBackground2,
		FormTitle,
		FormHotButton,
		FormAppMenuHotButton,
		FormPressedButton,
		FormAppMenuPressedButton,
		/// <summary>
		/// The status bar brushes form their own run (normal, hot, pressed), separate from the Form
		/// brushes above. The state suffixes follow the same order here as in the tool bar, gallery
		/// and scroll bar runs below.
		/// </summary>
		StatusBar,
		StatusBarHotItem,
		StatusBarPressedItem,
		/// <summary>
		/// AppButton brushes follow a base, Disabled, Pressed, Hot order. That differs from the
		/// Hot, Pressed order used by GroupButton and ToolBar, so code cannot assume one suffix
		/// order across runs.
		/// </summary>
		AppButton,
		AppButtonDisabled,
		AppButtonPressed,
		AppButtonHot,
		TabBackground2,
		GroupPopupBackground,
		GroupButton,
		GroupButtonHot,
		GroupButtonPressed,
		GroupButtonBox,
		ToolBarHot,
		ToolBarPressed,
		ToolBarToggled,
		Hot,
		Pressed,
		Toggled,
		CheckBox,
		CheckBoxDisabled,
		/// <summary>
		/// Progress brushes come in Ribbon and Status pairs, each with a disabled twin.
		/// StatusProgress is 29 and StatusDisabledProgress is 30.
		/// </summary>
		RibbonProgress,
		RibbonDisabledProgress,
		StatusProgress,
		StatusDisabledProgress,
		CalendarHeader,
		CalendarHotDay,
		CalendarPressedDay,
		CalendarToggledDay,
		GalleryItem,
		GalleryItemHot,
		GalleryItemPressed,
		DropDownHotItem,
		DropDownPressedItem,
		AppMenuHotItem,
		AppMenuPressedItem,
		MenuHeader,
		MenuCheckBox,
		/// <summary>
		/// Scroll bar brushes list the thumb states first, then the button states, then a single
		/// track brush. There is no disabled thumb or button brush.
		/// </summary>
		ScrollBarThumb,
		ScrollBarThumbHot,
		ScrollBarThumbPressed,
		ScrollBarButton,
		ScrollBarButtonHot,
		ScrollBarButtonPressed,
		ScrollBarTrack,
		/// <summary>
		/// These seven members follow the same colour order as RibbonTabColor Blue through Yellow.
		/// TabGroup_Blue is 52 and TabGroup_Yellow is 58. Any mapping that adds a RibbonTabColor
		/// offset to TabGroup_Blue relies on both enums keeping this order, with no member inserted
		/// between them.
		/// </summary>
		TabGroup_Blue,
		TabGroup_Cyan,
		TabGroup_Green,
		TabGroup_Orange,
		TabGroup_Red,
		TabGroup_Violet,
		TabGroup_Yellow,
		// Names views and the style set give to the brushes above (Empty is the stub slot 0).
		Empty = None,
		FormBackground3 = FormBackground2,
		PressedHot = Pressed,
		ToggledButtonHot = Toggled,
		ToolBarPressedHot = ToolBarPressed,
		ToolBarToggledButtonHot = ToolBarToggled,
	};

	/// <summary>
	/// Represents a color which is used as a style.
	/// </summary>
	public enum StyleColor : int
	{
		/// <summary>
		/// A color that is not defined.
		/// </summary>
		None,
		/// <summary>
		/// Numbering again starts right after None, so FormBackground is 1. The same renumbering
		/// rule applies as for StyleBrush: every member below shifts if one is inserted above it.
		/// </summary>
		FormBackground,
		/// <summary>
		/// Active and Inactive members come in pairs for the form border, title text and glyphs.
		/// Code that picks one of a pair by window activation depends on both being present.
		/// </summary>
		FormActiveBorder,
		FormInactiveBorder,
		FormActiveTitleText,
		FormInactiveTitleText,
		FormTitleLine,
		FormActiveAppMenuTitleText,
		FormInactiveAppMenuTitleText,
		/// <summary>
		/// The form glyph colours run Active, Inactive, Disabled, Hot, Pressed. The AppMenu glyph
		/// run below repeats that exact order, so both runs span five consecutive values.
		/// </summary>
		FormActiveGlyph,
		FormInactiveGlyph,
		FormDisabledGlyph,
		FormHotGlyph,
		FormPressedGlyph,
		FormAppMenuActiveGlyph,
		FormAppMenuInactiveGlyph,
		FormAppMenuDisabledGlyph,
		FormAppMenuHotGlyph,
		FormAppMenuPressedGlyph,
		/// <summary>
		/// FormItemImageRecolor, StatusBarImageRecolor, RibbonItemImageRecolor,
		/// GalleryItemImageRecolor and DropDownImageRecolor are separate slots, one per area. An
		/// area's images are recoloured only through its own slot.
		/// </summary>
		FormItemText,
		FormItemDisabledText,
		FormItemImageRecolor,
		StatusBarText,
		StatusBarDisabledText,
		StatusBarHotText,
		StatusBarPressedText,
		StatusBarImageRecolor,
		AppButtonText,
		AppButtonDisabledText,
		AppButtonHotText,
		AppButtonPressedText,
		/// <summary>
		/// The tab colours cover background, border and four text states. TabGroupTabText is
		/// separate from the coloured TabGroupText_ members further down.
		/// </summary>
		TabBackground,
		HotTabBackground,
		TabBorder,
		TabGroupTabText,
		TabText,
		DisabledTabText,
		SelectedTabText,
		HotTabText,
		/// <summary>
		/// The tool bar text and arrow runs each list Disabled, Hot and Pressed after the base
		/// colour. The toggled border and toggled text follow the arrows rather than sitting with
		/// the text colours.
		/// </summary>
		ToolBarText,
		ToolBarDisabledText,
		ToolBarHotText,
		ToolBarPressedText,
		ToolBarArrow,
		ToolBarArrowDisabled,
		ToolBarArrowHot,
		ToolBarArrowPressed,
		ToolBarHotToggledBorder,
		ToolBarToggledText,
		/// <summary>
		/// These plain Text members hold the generic item text colours. ToggledText has no matching
		/// disabled-toggled entry.
		/// </summary>
		Text,
		DisabledText,
		HotText,
		PressedText,
		ToggledText,
		RibbonItemImageRecolor,
		GalleryItemText,
		GalleryItemHotText,
		GalleryItemPressedText,
		GalleryItemImageRecolor,
		/// <summary>
		/// The group colours cover the button box border, popup border, separator line and caption
		/// text. Only the caption has a disabled variant.
		/// </summary>
		GroupButtonBoxBorder,
		GroupPopupBorder,
		GroupSeparator,
		GroupCaptionText,
		GroupCaptionDisabledText,
		ItemSeparator,
		StatusBarSeparator,
		/// <summary>
		/// ButtonBox borders cover normal, Disabled, Hot and Pressed. HotToggledBorder covers the
		/// combined hot-and-toggled state, and no separate toggled border exists.
		/// </summary>
		ButtonBoxBorder,
		ButtonBoxDisabledBorder,
		ButtonBoxHotBorder,
		ButtonBoxPressedBorder,
		HotToggledBorder,
		/// <summary>
		/// The Box members describe edit boxes. BoxSuggestedText is a text colour separate from
		/// BoxText and BoxDisabledText, and there is no hot or pressed Box text.
		/// </summary>
		BoxBackground,
		BoxDisabledBackground,
		BoxBorder,
		BoxDisabledBorder,
		BoxHotBorder,
		BoxText,
		BoxSuggestedText,
		BoxDisabledText,
		/// <summary>
		/// Check box borders have no Pressed variant, while CheckMark does. A pressed check box
		/// therefore takes its border from another state.
		/// </summary>
		CheckBoxBorder,
		CheckBoxDisabledBorder,
		CheckBoxHotBorder,
		CheckMark,
		CheckMarkDisabled,
		CheckMarkHot,
		CheckMarkPressed,
		/// <summary>
		/// Drop-down arrow colours repeat per area: plain, Box, Form, Menu and Status. Only the
		/// plain and Status runs include Hot and Pressed; the Box, Form and Menu runs stop at
		/// Disabled.
		/// </summary>
		DropDownArrow,
		DropDownArrowDisabled,
		DropDownArrowHot,
		DropDownArrowPressed,
		BoxDropDownArrow,
		BoxDropDownArrowDisabled,
		FormDropDownArrow,
		FormDropDownArrowDisabled,
		MenuDropDownArrow,
		MenuDropDownArrowDisabled,
		StatusDropDownArrow,
		StatusDropDownArrowDisabled,
		StatusDropDownArrowHot,
		StatusDropDownArrowPressed,
		/// <summary>
		/// The Glyph run lists Hot, Pressed and Disabled before the base Glyph, the reverse of most
		/// runs here. Offsets taken from other runs do not apply to it.
		/// </summary>
		GlyphHot,
		GlyphPressed,
		GlyphDisabled,
		Glyph,
		/// <summary>
		/// Progress borders come in Ribbon and Status pairs with disabled twins, matching the
		/// RibbonProgress and StatusProgress brushes in StyleBrush.
		/// </summary>
		RibbonProgressBorder,
		RibbonProgressDisabledBorder,
		StatusProgressBorder,
		StatusProgressDisabledBorder,
		/// <summary>
		/// Each track bar area, Ribbon and Status, has six consecutive members: bar, disabled bar,
		/// glyph, disabled glyph, hot glyph and pressed glyph. RibbonTrackBar is 108 and
		/// StatusTrackBar is 114, exactly six apart.
		/// </summary>
		RibbonTrackBar,
		RibbonTrackBarDisabled,
		RibbonTrackBarGlyph,
		RibbonTrackBarDisabledGlyph,
		RibbonTrackBarHotGlyph,
		RibbonTrackBarPressedGlyph,
		StatusTrackBar,
		StatusTrackBarDisabled,
		StatusTrackBarGlyph,
		StatusTrackBarDisabledGlyph,
		StatusTrackBarHotGlyph,
		StatusTrackBarPressedGlyph,
		/// <summary>
		/// The key tip and tooltip colours are the only StyleColor members for those popups.
		/// Tooltip border and rounding are controlled through StyleFlag instead.
		/// </summary>
		KeyTipBackground,
		KeyTipText,
		TooltipBackground,
		TooltipBorder,
		TooltipText,
		/// <summary>
		/// The calendar colours include an arrow glyph run (normal, Hot, Pressed), text for the
		/// current and inactive days, and a separate border for today's day.
		/// </summary>
		CalendarArrowGlyph,
		CalendarArrowGlyphHot,
		CalendarArrowGlyphPressed,
		CalendarHeaderText,
		CalendarText,
		CalendarTextInactive,
		CalendarHotToggledBorder,
		DayTodayBorder,
		/// <summary>
		/// The colour picker cells have four border colours. ColorInnerHotBorder is drawn in
		/// addition to ColorHotBorder, not as a replacement for it.
		/// </summary>
		ColorBorder,
		ColorHotBorder,
		ColorPressedBorder,
		ColorInnerHotBorder,
		GalleryResizeGripper,
		MenuResizeGripper,
		/// <summary>
		/// The drop-down text run (normal, Disabled, Hot, Pressed) is mirrored by AppMenuItemText,
		/// so menus in the application menu can be coloured apart from ordinary drop-downs.
		/// </summary>
		DropDownBackground,
		DropDownBorder,
		DropDownItemSeparator,
		DropDownText,
		DropDownDisabledText,
		DropDownHotText,
		DropDownPressedText,
		AppMenuItemText,
		AppMenuItemDisabledText,
		AppMenuItemHotText,
		AppMenuItemPressedText,
		DropDownImageRecolor,
		MenuHeaderText,
		MenuBoldText,
		MenuCheckBoxBorder,
		MenuCheckMark,
		/// <summary>
		/// The submenu arrow runs list the base colour first, then Disabled, Hot and Pressed. The
		/// AppMenu copy keeps the same order.
		/// </summary>
		SubmenuArrow,
		DisabledSubmenuArrow,
		HotSubmenuArrow,
		PressedSubmenuArrow,
		AppMenuSubmenuArrow,
		AppMenuDisabledSubmenuArrow,
		AppMenuHotSubmenuArrow,
		AppMenuPressedSubmenuArrow,
		StackScrollArrow,
		StackScrollHotArrow,
		/// <summary>
		/// Scroll bar borders are listed Hot, Pressed and then normal, alternating thumb and
		/// button. This order differs from the brush order in StyleBrush, so the two enums cannot
		/// be indexed in parallel.
		/// </summary>
		ScrollBarThumbHotBorder,
		ScrollBarButtonHotBorder,
		ScrollBarThumbPressedBorder,
		ScrollBarButtonPressedBorder,
		ScrollBarThumbBorder,
		ScrollBarButtonBorder,
		ScrollBarArrow,
		/// <summary>
		/// The three coloured runs below each follow RibbonTabColor Blue through Yellow.
		/// SelectedTabText_Blue is 172, TabGroupText_Blue is 179 and TabGroupLine_Blue is 186. Each
		/// run is seven wide, so run start plus seven gives the next run's start.
		/// </summary>
		SelectedTabText_Blue,
		SelectedTabText_Cyan,
		SelectedTabText_Green,
		SelectedTabText_Orange,
		SelectedTabText_Red,
		SelectedTabText_Violet,
		SelectedTabText_Yellow,
		/// <summary>
		/// TabGroupText_Blue is 179, exactly seven after SelectedTabText_Blue. Inserting a member
		/// inside any of these runs breaks that spacing.
		/// </summary>
		TabGroupText_Blue,
		TabGroupText_Cyan,
		TabGroupText_Green,
		TabGroupText_Orange,
		TabGroupText_Red,
		TabGroupText_Violet,
		TabGroupText_Yellow,
		/// <summary>
		/// TabGroupLine_Yellow, at 192, is the highest StyleColor value. Any table sized from this
		/// enum must hold at least 193 entries, counting None.
		/// </summary>
		TabGroupLine_Blue,
		TabGroupLine_Cyan,
		TabGroupLine_Green,
		TabGroupLine_Orange,
		TabGroupLine_Red,
		TabGroupLine_Violet,
		TabGroupLine_Yellow,
		// Names views and the style set give to the colours above (Empty is the stub slot 0).
		Empty = None,
		AeroConfigArrow = ToolBarArrow,
		AeroConfigArrowDisabled = ToolBarArrowDisabled,
		AeroConfigText = ToolBarText,
		AeroConfigDisabledText = ToolBarDisabledText,
		AppMenuTabLine = ItemSeparator,
		StatusBarBorder = StatusBarSeparator,
		BoxArrow = BoxDropDownArrow,
		BoxDisabledArrow = BoxDropDownArrowDisabled,
		BoxArrowHot = DropDownArrowHot,
		BoxHotArrow = DropDownArrowHot,
		BoxArrowPressed = DropDownArrowPressed,
		BoxPressedArrow = DropDownArrowPressed,
		BoxHotText = HotText,
		BoxPressedText = PressedText,
		ButtonBoxFooterBorder = ButtonBoxDisabledBorder,
		ConfigText = ToolBarText,
		DisabledTab = ToolBarDisabledText,
		ContextualTabGroupText = TabGroupTabText,
		ControlText = BoxText,
		HotControlText = BoxText,
		DownControlText = BoxText,
		DropDownArrowOnBar = ToolBarArrow,
		DropDownArrowOnBarDisabled = ToolBarArrowDisabled,
		DropDownArrowOnRibbonShevron = DropDownArrow,
		DropDownArrowOnRibbonShevronDisabled = DropDownArrowDisabled,
		DropDownArrowPressedDisabled = DropDownArrowDisabled,
		EnhancedToolBarText = ToolBarText,
		EnhancedToolBarDisabledText = ToolBarDisabledText,
		TopBarText = ToolBarText,
		TopBarDisabledText = ToolBarDisabledText,
		FontHigh = StackScrollArrow,
		Highlight = StackScrollHotArrow,
		SmallArrow = StackScrollArrow,
		SmallArrowHot = StackScrollHotArrow,
		FormAppMenuNormalGlyph = FormAppMenuActiveGlyph,
		FormNormalGlyph = FormActiveGlyph,
		FormEnabledGlyph = FormActiveGlyph,
		FormCaption = FormActiveTitleText,
		FormCaptionActive = FormActiveTitleText,
		FormCaptionInactive = FormInactiveTitleText,
		FormTextActive = FormActiveTitleText,
		FormTextInactive = FormInactiveTitleText,
		FormGlowActive = FormActiveBorder,
		FormGlowInactive = FormInactiveBorder,
		GroupCaptionTextNormal = GroupCaptionText,
		GroupCaptionTextDisabled = GroupCaptionDisabledText,
		OuterBarMainText = Text,
		OuterBarMainDisabled = DisabledText,
		OuterBarMenuText = DropDownText,
		OuterBarMenuDisabled = DropDownDisabledText,
		QatArrow = ToolBarArrow,
		QatArrowDisabled = ToolBarArrowDisabled,
		QatText = ToolBarText,
		QatDisabledText = ToolBarDisabledText,
		QatDropDownArrow = ToolBarArrow,
		QatDropDownArrowDisabled = ToolBarArrowDisabled,
		QatToolBarText = ToolBarText,
		QatToolBarDisabledText = ToolBarDisabledText,
		QatOverflowText = DropDownText,
		QatOverflowDisabledText = DropDownDisabledText,
		QatOverflowDropDownArrow = DropDownArrow,
		QatOverflowDropDownArrowDisabled = DropDownArrowDisabled,
		ShevronBarText = DropDownText,
		ShevronBarDisabledText = DropDownDisabledText,
		ToolBarDropDownArrow = ToolBarArrow,
		ToolBarDropDownArrowDisabled = ToolBarArrowDisabled,
	};

	/// <summary>
	/// Specifies a numeric constant used by a visual style.
	/// </summary>
	public enum StyleConst : int
	{
		/// <summary>
		/// A constant that is not defined.
		/// </summary>
		None,
		/// <summary>
		/// Numbering starts right after None, so FormIconOffsetX is 1 and TooltipGradient is 40.
		/// Like the other style enums, this one is public, so its values are fixed for compiled
		/// callers.
		/// </summary>
		FormIconOffsetX,
		FormIconOffsetY,
		FormTextOffsetX,
		FormTextOffsetY,
		FormButtonOffsetY,
		/// <summary>
		/// The form button width and height are separate constants from MdiChildButtonWidth. Child
		/// window buttons can therefore be sized without changing the main caption buttons.
		/// </summary>
		FormButtonWidth,
		FormButtonHeight,
		MdiChildButtonWidth,
		FormTitleHeight,
		/// <summary>
		/// WatermarkOpacity shares the integer type of the pixel sizes around it, so its scale is
		/// whatever the reader of the constant applies.
		/// </summary>
		WatermarkOpacity,
		/// <summary>
		/// The status bar constants cover its height, the area and item separator widths, and
		/// separator padding on each axis. SizingGripAreaWidth matches the SizingGripArea cell in
		/// StatusBarStyles.
		/// </summary>
		StatusBarHeight,
		StatusBarAreaSeparatorWidth,
		StatusBarSeparatorWidth,
		StatusBarSeparatorVerticalPadding,
		StatusBarSeparatorHorizontalPadding,
		SizingGripAreaWidth,
		/// <summary>
		/// The tab group line height and bottom padding are constants for contextual tab groups.
		/// They are listed apart from TabAreaHeight and ContentAreaHeight.
		/// </summary>
		TabGroupTopLineHeight,
		TabGroupBottomPadding,
		TabAreaHeight,
		ContentAreaHeight,
		GroupButtonBoxSize,
		/// <summary>
		/// Small and large item heights are separate constants. QatItemHeight, further down, is a
		/// third height that is independent of both.
		/// </summary>
		SmallItemHeight,
		LargeItemHeight,
		CheckBoxSize,
		ItemSeparatorWidth,
		QatItemHeight,
		ProgressBarPadding,
		/// <summary>
		/// The track bar thumb and tick sizes are each given as a width and height pair, in that
		/// order.
		/// </summary>
		TrackBarThumbWidth,
		TrackBarThumbHeight,
		TrackBarTickWidth,
		TrackBarTickHeight,
		GripPanelHeight,
		StackScrollButtonHeight,
		/// <summary>
		/// The expanded gallery height and padding are listed apart from GalleryButtonWidth, which
		/// sizes the gallery's side buttons.
		/// </summary>
		ExpandedGalleryHeight,
		ExpandedGalleryPadding,
		GalleryButtonWidth,
		/// <summary>
		/// The two separator paddings apply to ordinary and large menus. Which one is used depends
		/// on the menu's item size, not on the separator.
		/// </summary>
		MenuSeparatorLeftPadding,
		LargeMenuSeparatorLeftPadding,
		QatIndent,
		/// <summary>
		/// TooltipGradient is stored as a numeric constant, unlike the on or off tooltip settings
		/// kept in StyleFlag.
		/// </summary>
		TooltipGradient,
		// Names views and the style set give to the constants above (Empty is the stub slot 0).
		Empty = None,
		AppMenuButtonHeight = TabAreaHeight,
		AppMenuButtonHeightHideTabHeaderRow = FormTitleHeight,
		ApplicationMenuBarHeight = SmallItemHeight,
		QuickAccessBarHeight = QatItemHeight,
		InnerOuterBoxHeight = SmallItemHeight,
		InnerOuterSmallItemHeight = QatItemHeight,
		SimplifiedContentAreaHeight = ContentAreaHeight,
	};

	/// <summary>
	/// Specifies a flag used by a visual style.
	/// </summary>
	public enum StyleFlag : int
	{
		/// <summary>
		/// A flag that is not defined.
		/// </summary>
		None,
		/// <summary>
		/// Numbering starts right after None, so TooltipBorder is 1 and MenuHeaderFontPadding is
		/// 11.
		/// </summary>
		TooltipBorder,
		TooltipShadow,
		TooltipRoundedCorners,
		TooltipUseFading,
		/// <summary>
		/// The FontPadding flags pair by name with StyleFont members: Text, AppButtonText,
		/// TabGroup, TabText, GroupText, MenuBold and MenuHeader.
		/// </summary>
		TextFontPadding,
		AppButtonTextFontPadding,
		TabGroupFontPadding,
		TabTextFontPadding,
		GroupTextFontPadding,
		MenuBoldFontPadding,
		MenuHeaderFontPadding,
		// The stub slot 0.
		Empty = None,
	};

	/// <summary>
	/// Specifies a font used by a visual style.
	/// </summary>
	public enum StyleFont : int
	{
		/// <summary>
		/// A font that is not defined.
		/// </summary>
		None,
		/// <summary>
		/// Numbering starts right after None, so FormTitle is 1 and FontSample is 10. Seven of
		/// these fonts have a matching FontPadding flag in StyleFlag.
		/// </summary>
		FormTitle,
		Text,
		AppButtonText,
		TabGroup,
		TabText,
		GroupText,
		MenuBold,
		MenuHeader,
		Tooltip,
		/// <summary>
		/// FontSample is the last member and has no FontPadding flag in StyleFlag.
		/// </summary>
		FontSample,
		// Names the style set gives to the fonts above (Empty is the stub slot 0).
		Empty = None,
		AppButtonHotText = AppButtonText,
		TabHotText = TabText,
	};

	/// <summary>
	/// Specifies built-in color themes for the Office2007 renderer.
	/// </summary>
	public enum Office2007ColorThemes
	{
		/// <summary>
		/// Use the standard set of appearance properties.
		/// </summary>
		Standard = 0,
		/// <summary>
		/// Highlight the ribbon with a bright color.
		/// </summary>
		Highlight = 1,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2007.
		/// </summary>
		Office = 2,
		/// <summary>
		/// Use a palette of grayscale colors.
		/// </summary>
		GrayScale = 3,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010.
		/// </summary>
		Apex = 4,
		/// <summary>
		/// Use Aspect custom color theme.
		/// </summary>
		Aspect = 5,
		/// <summary>
		/// Use Civic custom color theme.
		/// </summary>
		Civic = 6,
		/// <summary>
		/// Use Concourse custom color theme.
		/// </summary>
		Concourse = 7,
		/// <summary>
		/// Use Equity custom color theme.
		/// </summary>
		Equity = 8,
		/// <summary>
		/// Use Flow custom color theme.
		/// </summary>
		Flow = 9,
		/// <summary>
		/// Use Foundry custom color theme.
		/// </summary>
		Foundry = 10,
		/// <summary>
		/// Use Median custom color theme.
		/// </summary>
		Median = 11,
		/// <summary>
		/// Use Metro custom color theme.
		/// </summary>
		Metro = 12,
		/// <summary>
		/// Use Module custom color theme.
		/// </summary>
		Module = 13,
		/// <summary>
		/// Use Opulent custom color theme.
		/// </summary>
		Opulent = 14,
		/// <summary>
		/// Use Oriel custom color theme.
		/// </summary>
		Oriel = 15,
		/// <summary>
		/// Use Origin custom color theme.
		/// </summary>
		Origin = 16,
		/// <summary>
		/// Use Paper custom color theme.
		/// </summary>
		Paper = 17,
		/// <summary>
		/// Use Solstice custom color theme.
		/// </summary>
		Solstice = 18,
		/// <summary>
		/// Use Technic custom color theme.
		/// </summary>
		Technic = 19,
		/// <summary>
		/// Use Trek custom color theme.
		/// </summary>
		Trek = 20,
		/// <summary>
		/// Use Urban custom color theme.
		/// </summary>
		Urban = 21,
		/// <summary>
		/// Use Verve custom color theme.
		/// </summary>
		Verve = 22
	}

	/// <summary>
	/// Specifies built-in Office color theme.
	/// </summary>
	public enum OfficeColorPalette
	{
		/// <summary>
		/// Use the standard set of appearance properties.
		/// </summary>
		Standard,
		/// <summary>
		/// Highlight the ribbon with a bright color.
		/// </summary>
		Highlight,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2007.
		/// </summary>
		Office,
		/// <summary>
		/// Use a palette of grayscale colors.
		/// </summary>
		GrayScale,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010.
		/// </summary>
		Apex,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Aspect theme.
		/// </summary>
		Aspect,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Civic theme.
		/// </summary>
		Civic,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2013 Concourse theme.
		/// </summary>
		Concourse,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2013 Equity theme.
		/// </summary>
		Equity,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2013 Flow theme.
		/// </summary>
		Flow,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Foundry theme.
		/// </summary>
		Foundry,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Median theme.
		/// </summary>
		Median,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Metro theme.
		/// </summary>
		Metro,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Module theme.
		/// </summary>
		Module,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Opulent theme.
		/// </summary>
		Opulent,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2013 Oriel theme.
		/// </summary>
		Oriel,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Origin theme.
		/// </summary>
		Origin,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Paper theme.
		/// </summary>
		Paper,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2013 Solstice theme.
		/// </summary>
		Solstice,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Technic theme.
		/// </summary>
		Technic,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Trek theme.
		/// </summary>
		Trek,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2013 Urban theme.
		/// </summary>
		Urban,
		/// <summary>
		/// Use colors that mimic Microsoft Office 2010 Verve theme.
		/// </summary>
		Verve
	}
}
