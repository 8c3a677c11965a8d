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
