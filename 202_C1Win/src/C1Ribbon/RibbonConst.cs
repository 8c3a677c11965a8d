/*
 * Holds the fixed numbers that the ribbon code shares: pixel sizes for layout, delays and
 * intervals for timers, and default values for control properties. The integral and decimal values
 * are compile-time constants. Size, Color, the localized text and the double limits cannot be
 * const, so they are static readonly fields, set once when the class is first used. The class is
 * partial, so other declarations of RibbonConst may add further members.
 */
using System;
using System.Drawing;

namespace C1.Win.C1Ribbon
{
	internal static partial class RibbonConst
	{
		/// <summary>
		/// Being const, each of these values is copied at compile time into every expression that
		/// uses it, so a change here takes effect only where the using code is rebuilt.
		/// </summary>
		internal const int AltKeyPress_DefaultDelay = 800;
		internal const int AppMenu_DefaultDropDownWidth = 350;
		internal const int AppMenu_RectButtonHeight = 23;
		internal const int Button_DefaultPressDelay = 0;
		internal const int Button_DefaultPressInterval = 150;
		internal const int ChildButton_Width = 22;
		internal const int ChildButton_Height = 22;
		internal const int ColorPicker_DefaultColorsPerRow = 5;
		internal const int ComboBox_DefaultMaxDropDownItems = 8;
		internal const int ComboBox_DropDownCellWidth = 14;
		internal const int ComboBox_ItemListMinHeight = 40;
		/// <summary>
		/// This has the same value as Ribbon_ContentAreaHeight below, but the two are separate
		/// constants, so editing one leaves the other at 102.
		/// </summary>
		internal const int ContentArea_Height = 102;
		internal const int DatePicker_DefaultWidth = 80;
		internal const int DatePicker_DropDownButtonWidth = 30;
		/// <summary>
		/// The allowed year range of 2 through 9998 sits one year inside DateTime's own range of 1
		/// through 9999 at each end.
		/// </summary>
		internal const int DatePicker_MaximumYear = 9998;
		internal const int DatePicker_MinimumYear = 2;
		internal const int Design_GroupTimerInterval = 100;
		internal const int Floatie_CloseButtonCrossHeight = 7;
		internal const int Floatie_CloseButtonCrossWidth = 8;
		internal const int Gallery_DefaultVisibleItems = 3;
		internal const int Gallery_DropDownButtonHeight = 22;
		internal const int Gallery_UpDownButtonHeight = 21;
		internal const int Gallery_UpDownButtonWidth = 15;
		internal const int Group_HotTransitionDelay = 250;
		internal const int GroupButton_Height = 98;
		internal const int Menu_DefaultMaxDropDownItems = 0;
		internal const int Menu_MinHeight = 72;
		internal const int MenuTimer_Interval = 100;
		internal const int NumericBox_DefaultWidth = 60;
		internal const int NumericBox_MaxDigitPlaces = 29;
		internal const int ProgressBar_DefaultHeight = 14;
		internal const int ProgressBar_DefaultMaximum = 100;
		internal const int ProgressBar_DefaultMinimum = 0;
		internal const int ProgressBar_DefaultStep = 10;
		internal const int ProgressBar_DefaultWidth = 100;
		internal const int ProgressBar_DefaultValue = 0;
		internal const int ProgressBar_MaxHeightOnRibbon = 24;
		internal const int ProgressBar_MaxHeightOnStatusBar = 21;
		internal const int ProgressBar_MinHeight = 5;
		internal const int Ribbon_ContentAreaHeight = 102;
		internal const int Ribbon_GroupCaptionTextHeight = 19;
		internal const int Ribbon_GroupHeight = 79;
		internal const int Ribbon_DefaultMinimumHeight = 0;
		internal const int Ribbon_DefaultMinimumWidth = 0;
		internal const int Ribbon_TextHeight = 20;
		internal const int ScrollBar_DefaultLargeChange = -1;
		internal const int ScrollBar_DefaultSmallChange = -1;
		internal const int SpinButton_DefaultPressDelay = 500;
		internal const int SpinButton_DefaultPressInterval = 150;
		internal const int StatusBar_Height = 23;
		internal const int StatusBar_LabelPadding = 6;
		internal const int StatusBar_MinLabelWidth = 30;
		internal const int StatusBar_RightPaneDesignWidth = 50;
		internal const int Tab_DefaultFullPadding = 20;
		internal const int Tab_ImagePadding = 6;
		// The sizes of an item's small and large images that the views scale (Util.Scale).
		internal const int RibbonItem_SmallImageSize = 16;
		internal const int RibbonItem_LargeImageSize = 32;
		internal const int Tab_MaxPadding = 12;
		internal const int Tab_MinPadding = 4;
		internal const int TabBottomArea_Height = 3;
		internal const int TabPopup_MinimumWidth = 100;
		internal const int TextArea_DefaultWidth = 80;
		internal const int TextBox_DefaultMaxLength = 250;
		internal const int TextBox_ElementHeight = 24;
		internal const int TextBox_MaxGapBeforeTextArea = 80;
		/// <summary>
		/// This is defined from TextBox_QSHeight, which is declared after it. C# resolves const
		/// references regardless of declaration order, so this evaluates to 20 + 2 = 22 and follows
		/// any change to TextBox_QSHeight.
		/// </summary>
		internal const int TextBox_OuterHeight = TextBox_QSHeight + 2;
		internal const int TextBox_QSHeight = 20;
		internal const int ThumbElement_MinHeight = 12;
		internal const int TimePicker_DefaultWidth = 70;
		internal const int ToolBar_DefaultMarginTop = 5;
		internal const int ToolBar_DefaultMarginBottom = 3;
		internal const int ToolTip_DefaultAutomaticDelay = 900;
		internal const int ToolTip_DefaultAutoPopDelay = 1000000;
		internal const int TrackBar_DefaultMaximum = 100;
		internal const int TrackBar_DefaultMinimum = 0;
		internal const int TrackBar_DefaultPressDelay = 500;
		internal const int TrackBar_DefaultPressInterval = 150;
		internal const int TrackBar_DefaultStepFrequency = 5;
		internal const int TrackBar_DefaultTickFrequency = 25;
		internal const int TrackBar_DefaultValue = 0;
		internal const int TrackBar_DefaultWidth = 120;
		internal const int TransitionTimer_Interval = 20;
		internal const int Window_CornerHitTestArea = 20;
		internal const int WindowButtons_Height = 27;
		internal const int WindowCaption_Height = 22;
		internal const int WindowCaption_MinimumWidth = 60;

		/// <summary>
		/// These pauses and intervals are typed long rather than int, so code reading them gets
		/// 64-bit values even though each one would fit in an int.
		/// </summary>
		internal const long DropDown_CloseUpInterval = 1000000;
		internal const long Group_HoveringPause = 3000000;
		internal const long Item_MouseEnterPause = 1500000;
		internal const long MenuItem_HoveringPause = 4000000;

		/// <summary>
		/// A localized string cannot be const, so it is read once during type initialization and
		/// kept; every later read returns that same string.
		/// </summary>
		internal static readonly string PatternNotSetText = Localization.Strings.MiscStrings.PaDefault;

		/// <summary>
		/// Size is a struct, so these are static readonly rather than const, and each read gives
		/// the caller a copy that it can change without affecting the shared value.
		/// </summary>
		internal static readonly Size AppMenuImageCell_Size = new Size(32, 32);
		internal static readonly Size AppMenuRoundButton_Size = new Size(46, 44);
		internal static readonly Size ComboBoxItemImageCell_Size = new Size(16, 16);
		internal static readonly Size ComboBoxDropArrow_Size = new Size(5, 4);
		internal static readonly Size DropDownArrow_Size = new Size(5, 4);
		internal static readonly Size Gallery_DefaultItemSize = new Size(72, 60);
		/// <summary>
		/// Size.Empty is 0 by 0, so the default gallery item spacing is zero in both directions.
		/// </summary>
		internal static readonly Size Gallery_DefaultItemSpacing = Size.Empty;
		internal static readonly Size MenuImageCell_Size = new Size(25, 24);
		internal static readonly Size QatDropDown_Size = new Size(13, 22);
		internal static readonly Size SubMenuArrow_Size = new Size(12, 22);
		internal static readonly Size TitleBarSeparator_Size = new Size(7, 22);
		internal static readonly Size TrackBarButton_Size = new Size(17, 16);

		internal static readonly Color ColorPicker_DefaultDefaultColor = Color.Red;
		internal static readonly Color ColorPicker_DefaultAutomaticColor = Color.Black;

		/// <summary>
		/// These are the decimal limits converted to double. A double holds only about 15 to 17
		/// significant digits, so these are the nearest double values, not the exact 29-digit
		/// decimal bounds.
		/// </summary>
		internal static readonly double NumericBox_MinValue = Convert.ToDouble(decimal.MinValue);
		internal static readonly double NumericBox_MaxValue = Convert.ToDouble(decimal.MaxValue);
		/// <summary>
		/// Unlike double, decimal allows const, so the default range of 0 to 100 with an increment
		/// of 1 is held exactly.
		/// </summary>
		internal const decimal NumericBox_DefaultIncrement = 1m;
		internal const decimal NumericBox_DefaultMaximum = 100m;
		internal const decimal NumericBox_DefaultMinimum = 0m;
	}
}
