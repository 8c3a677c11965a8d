using System.Windows.Forms.VisualStyles;

namespace C1.Win.C1Ribbon
{
	/// <summary>
	/// Members take implicit values from zero in declaration order, so inserting or reordering one
	/// shifts every later value.
	/// </summary>
	internal enum StyleImagePalette
	{
		FormItem,
		RibbonItem,
		GalleryItem,
		DropDown,
		StatusBar,
	}

	#region SystemTheme

	// represents system theme as defined by uxTheme.dll
	internal enum SystemTheme
	{
		Aero,
		Basic,
		Classic,
		XP,
	}

	#endregion

	#region XCommonStyles

	/// <summary>
	/// Values are implicit and sequential. Add new slots at the end so existing ones keep their
	/// numbers.
	/// </summary>
	internal enum XCommonStyles
	{
		SpreadContents,
		CenteredText,
		NormalText,
		ConfigText,
		OuterText,
		OuterTextWithHotKey,
		InnerButtonImage,
		InnerButtonImageFlip,
		ButtonImage,
		ButtonImageFlip,
		DropDownToggleGroup,
		DropDownArrow,
		OuterDropDownArrow,
		ToolBar,
		ToolBarSeparator,
		ToolBarArrow,
		// Slots the style set fills that the views read (added at the end, numbering runs on).
		FarHContents,
		SpreadContentsIndent,
		ConfigButtonImage,
		ConfigButtonImageFlip,
		OuterButtonImage,
		OuterButtonImageFlip,
		MoreSpreadContents,
		// Names some views give to the image slots above (an image and its right-to-left flipped twin).
		ImageCenter = ButtonImage,
		ImageCenterRtl = ButtonImageFlip,
		ImageSpaceLeftConfig = ConfigButtonImage,
		ImageSpaceLeftOuter = OuterButtonImage,
		ImageSpaceRightConfig = ConfigButtonImageFlip,
		ImageSpaceRightOuter = OuterButtonImageFlip,
		LargeCenteredImageLTR = ButtonImage,
		LargeCenteredImageRTL = ButtonImageFlip,
		LargeImage = ButtonImage,
		LargeImageRtl = ButtonImageFlip,
		LargeImage_RTL = ButtonImageFlip,
		LeftGroupImage = ButtonImage,
		LeftImage = ButtonImage,
		LrgImgLtr = ButtonImage,
		LrgImgRtlReverse = ButtonImageFlip,
		MenuImage = ButtonImage,
		MenuImageRtl = ButtonImageFlip,
		NormalImage = ButtonImage,
		NormalMenuImage = ButtonImage,
		PressedImage = ButtonImage,
		PressedImageRtl = ButtonImageFlip,
		QsRibbonSmallImage = ButtonImage,
		QsRibbonSmallImageRtl = ButtonImageFlip,
		RightGroupImage = ButtonImageFlip,
		RightImage = ButtonImageFlip,
		RtlFlippedImage = ButtonImageFlip,
		RtlFlippedMenuImage = ButtonImageFlip,
		SmallCenteredImageLTR = ButtonImage,
		SmallCenteredImageRTL = ButtonImageFlip,
		SmallImage = ButtonImage,
		SmallImageLeft = ButtonImage,
		SmallImageRight = ButtonImageFlip,
		SmallImageRtl = ButtonImageFlip,
		SmallImage_RTL = ButtonImageFlip,
		SmallReadyImage = ButtonImage,
		SmallReadyImageRtl = ButtonImageFlip,
		SmlImgLtr = ButtonImage,
		SmlImgRtl = ButtonImageFlip,
		ToolBarImage = ButtonImage,
		ToolBarImageRtl = ButtonImageFlip,
		XObjectLeft = ButtonImage,
		XObjectRight = ButtonImageFlip,
		// The newer edition's names for a drop-down button's image (the simplified view's "more" button, 120).
		ButtonMenuImage = ButtonImage,
		ButtonMenuImageFlip = ButtonImageFlip,
	}

	#endregion

	#region XElementStyles

	/// <summary>
	/// Members are grouped by control with blank lines, but numbering runs straight on. For
	/// example, ProgressBarOuter is 5 and LargeButton is 8.
	/// </summary>
	internal enum XElementStyles
	{
		TrackBarOuter,
		TrackBarInner,
		TrackBarButton,
		TrackBarSlider,
		TrackBarThumb,

		ProgressBarOuter,
		ProgressBarInner,
		ProgressBarProgress,

		LargeButton,
		SmallButton,
		VerticalButton,
		Text2ArrowCell,
		CheckBoxImage,

		LargeSplit,
		LargeSplitButton,
		LargeSplitDropDown,
		VerticalSplitButton,
		VerticalSplitDropDown,

		SmallSplit,
		SmallSplitButton,
		SmallSplitDropDown,

		ToolBarSplit,
		ToolBarButton,
		ToolBarSplitButton,
		ToolBarSplitDropDown,
		// Slots the style set fills that the views read (added at the end, numbering runs on).
		MediumButton,
		MoreButton,
		MediumSplit,
		MediumSplitButton,
		MediumSplitDropDown,
	}

	#endregion

	#region XRibbonStyles

	/// <summary>
	/// Blank lines only group members and add no gaps. TabPopup follows TabContentArea directly as
	/// 12.
	/// </summary>
	internal enum XRibbonStyles
	{
		Ribbon,
		RibbonHeaderArea,
		RibbonBottomArea,
		ContextTabGroup,
		ContextTabPlace,
		TabGroupText,
		TabArea,
		Tab,
		TabText,
		TabImage,
		TabPagesArea,
		TabContentArea,

		TabPopup,
		GroupPopup,

		ConfigToolBar,
		ChildButtonArea,
		TopToolBar,
		BottomToolBar,
		// Slots the style set fills that the views read (added at the end, numbering runs on).
		TabScrollableArea,
		TabHotText,
		TabArrowPanel,
		TabArrow,
		TabArrowButton,
	}

	#endregion

	#region XFormAreaStyles

	internal enum XFormAreaStyles
	{
		FormIcon,
		FormIconArea,
		WindowCaptionArea,
		WindowButtonArea,
		WindowButton,
	}

	#endregion

	#region XQatStyles

	/// <summary>
	/// The blank-line groups share one continuous numbering, so BottomQat is 7.
	/// </summary>
	internal enum XQatStyles
	{
		TopQatArea,
		QatRowPanel,
		QatDropDownRowPanel,
		QatDropDownOuter,
		QatDropDown,
		QatShevron,
		QatDropDownArrow,

		BottomQat,
		QatOuter,
		QatLeftRightCell,

		ShevronPane,
		ShevronScrollableStack,

		Separator,
		QatText,
		// Slots the style set fills that the views read (added at the end, numbering runs on).
		QatButtonImage,
		QatButtonImageFlip,
	}

	#endregion

	#region XGroupStyles

	internal enum XGroupStyles
	{
		GroupButtonOuter,
		GroupButtonInner,
		GroupImageBox,
		GroupButtonText,

		GroupSeparator,

		CenterGroupPane,
		GroupContentArea,
		GroupItemSeparator,
		HiddenItemSeparator,
		GroupCaptionArea,

		GroupLabelArea,
		TrimmedLabelArea,
		GroupLabelText,

		LauncherOuter,
		LauncherInner,
		// Slots the style set fills that the views read (added at the end, numbering runs on).
		GroupImage,
	}

	#endregion

	#region XDropDownStyles

	/// <summary>
	/// Panel and PanelSeparator take the last two values, 13 and 14.
	/// </summary>
	internal enum XDropDownStyles
	{
		ScrollArrow,

		ScrollBar,
		ScrollBarButton,
		ScrollBarThumb,
		ScrollBarPage,

		ComboGripPanel,
		ComboGripTopPanel,
		ComboGripHandle,

		ComboItem,
		ComboItemText,

		OptionalImageCell,
		ComboLabelCell,
		ComboLabel2Cell,

		Panel, // undocumented
		PanelSeparator, // undocumented
	}

	#endregion

	#region XComboEditStyles

	internal enum XComboEditStyles
	{
		ComboEdit,
		TextBoxPanel,
		ComboPanel,
		ComboTextPanel,
		ComboDropDown,
		CalendarDropDown,

		UpDownOuterPanel,
		UpDownTextPanel,
		SpinPanel,
		SpinUpButton,
		SpinDownButton,
		BoxText,
		SpinUpArrow,
		SpinDownArrow,
		MenuComboBox,
		// Slots the style set fills that the views read (added at the end, numbering runs on).
		MorePaneComboBox,
	}

	#endregion

	#region XGalleryStyles

	internal enum XGalleryStyles
	{
		Gallery,

		OuterPanel,
		UpScrollButton,
		DownScrollButton,
		DropDownButton,
		GripHandle,
		GripPanel,
		TopGripPanel,

		ItemOuter,
		ItemInner,
	}

	#endregion

	#region XMenuStyles

	internal enum XMenuStyles
	{
		MenuItem,

		MenuImageCell,
		MenuToggleImageCell,
		MenuLabelCell,
		MenuShortcutCell,
		SubmenuArrowCell,
		SubmenuArrowElement,

		MenuSplit,
		MenuSplitButton,
		MenuSplitDropDown,

		LabelText,
		MenuText,
		BoldText,
		HeaderText,

		HeaderPanel,

		ScrollableStack,

		StackScrollButton,
		StackScrollArrowHPrev,
		StackScrollArrowHNext,
		StackScrollArrowVPrev,
		StackScrollArrowVNext,

		LargeImagePanel,
		LargeLabelCell,

		DescriptionCell,
		DescriptionElement,

		ItemSeparator,
		LargeItemSeparator,
		// Slots the style set fills that the views read (added at the end, numbering runs on).
		AppSubButtonImage,
		AppSubButtonImageFlip,
		AppSubSplitButton,
		MenuButtonImage,
		MenuButtonImageFlip,
		// Names some views give to the image slots above (an image and its right-to-left flipped twin).
		MenuImage = MenuButtonImage,
		MenuImage_RI = MenuButtonImageFlip,
	}

	#endregion

	#region XStatusBarStyles

	/// <summary>
	/// ItemSeparator and TextArea also appear in other enums. They are distinct types with
	/// unrelated values, so they are never interchangeable.
	/// </summary>
	internal enum XStatusBarStyles
	{
		StatusBar,
		NotificationsArea,
		ViewControlsArea,
		AreaSeparator,
		SizingGrip,
		SizingGripArea,

		StatusButton,
		StatusSplit,
		StatusSplitButton,
		StatusSplitDropDown,

		ItemSeparator,

		TextArea,
	}

	#endregion

	#region XAppMenuStyles

	/// <summary>
	/// Separate groups still number on: AppButtonText is 4 and ListItem is 15.
	/// </summary>
	internal enum XAppMenuStyles
	{
		AppMenu,
		AppMenuArea,
		AppButton,
		AppPaneButton,

		AppButtonText,
		AppButtonImage,

		AppMenuTopArea,
		AppMenuMiddleArea,

		AppMenuLeftPane,
		AppMenuLeftRightPane,
		AppMenuVerticalBorder,
		AppMenuItemSeparator,

		AppMenuBottomArea,
		AppMenuBottomPane,
		BottomButton,

		ListItem,
		ListItemSeparator,
		ListItemHeaderLabel,
		ListItemLabel,
		ListItemButton,
		// Slots the style set fills that the views read (added at the end, numbering runs on).
		AppButtonHotText,
	}

	#endregion

	#region XCalendarStyles

	/// <summary>
	/// The last member has no trailing comma. A new member needs one added before it.
	/// </summary>
	internal enum XCalendarStyles
	{
		PaneGrid,
		Header,
		HeaderText,
		PrevButton,
		NextButton,
		PrevNextArrow,

		DayHeader,
		Day,
		DayToday,
		DayTrail,
		DayCell,
		DayCellFocused,

		BottomCell,

		TodayDemo,
		TodayDemoText
	}

	#endregion
}
