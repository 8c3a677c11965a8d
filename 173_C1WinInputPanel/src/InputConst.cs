/*
 * Collects the fixed numbers the input elements share: default sizes, ranges and steps,
 * press-repeat delays and intervals, timer intervals, localized message texts and numeric limits.
 * Every member is static and either const or readonly, so the values stay the same for the life of
 * the process. The track bar, for example, takes its default range, step, tick spacing and button
 * press timing from the TrackBar_ entries.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.InputPanel
{
	internal static class InputConst
	{
		internal const int ComboBox_DefaultMaxDropDownItems = 8;
		internal const int ComboBox_DropDownCellWidth = 16;
		internal const int ComboBox_ItemListMinHeight = 40;

		internal const int DatePicker_DefaultWidth = 100;
		internal const int DatePicker_DropDownButtonWidth = 30;
		internal const int DatePicker_MaximumYear = 9998;
		internal const int DatePicker_MinimumYear = 2;

		internal const int ErrorFrame_DefaultThickness = 2;

		internal const int Group_DefaultIndent = 8;

		internal const int Menu_DefaultMaxDropDownItems = 0;
		internal const int Menu_MinHeight = 72;
		internal const int MenuItem_Height = 24;
		internal const int MenuItem_ImageCellWidth = 25;
		internal const int MenuTimer_Interval = 100;

		internal const int Navigator_DefaultPositionWidth = 50;
		internal const int Navigator_DefaultPressDelay = 500;
		internal const int Navigator_DefaultPressInterval = 150;

		internal const int NumericBox_DefaultWidth = 100;
		internal const int NumericBox_MaxDigitPlaces = 29;

		internal const int ProgressBar_DefaultElementWidth = 100;
		internal const int ProgressBar_DefaultElementHeight = 15;
		internal const int ProgressBar_DefaultHeight = 21;
		internal const int ProgressBar_DefaultMaximum = 100;
		internal const int ProgressBar_DefaultMinimum = 0;
		internal const int ProgressBar_DefaultStep = 10;
		internal const int ProgressBar_DefaultValue = 0;
		internal const int ProgressBar_DefaultWidth = 106;

		internal const int Separator_DefaultElementHeight = 1;
		internal const int Separator_DefaultHeight = 7;
		internal const int Separator_DefaultWidth = 300;

		internal const int ScrollingTimer_Interval = 80;

		internal const int SpinButton_DefaultPressDelay = 500;
		internal const int SpinButton_DefaultPressInterval = 150;
 
		internal const int TextBox_DefaultMaxLength = 250;
		internal const int TextBox_DefaultWidth = 100;

		internal const int ToolTip_DefaultAutomaticDelay = 500;
		internal const int ToolTip_DefaultAutoPopDelay = 5000;

		internal const int TrackBar_DefaultLength = 120;
		/// <summary>
		/// With these defaults the range is 0 to 10 and Value starts at 0. A tick frequency of 5 is
		/// below that range, so ticks go at 0, 5 and 10 when the pixel spacing allows.
		/// </summary>
		internal const int TrackBar_DefaultMaximum = 10;
		internal const int TrackBar_DefaultMinimum = 0;
		internal const int TrackBar_DefaultPressDelay = 500;
		internal const int TrackBar_DefaultPressInterval = 150;
		internal const int TrackBar_DefaultStepFrequency = 1;
		internal const int TrackBar_DefaultTickFrequency = 5;
		internal const int TrackBar_DefaultValue = 0;
		internal const int TrackBar_Thickness = 22;

		internal const int ThumbElement_MinSize = 14;

		internal const int UpDown_MinWidth = 20;

		internal const long DropDown_CloseUpInterval = 2000000;
		internal const long MenuItem_HoveringPause = 3200000;
		internal const long Option_MouseEnterPause = 1500000;

		/// <summary>
		/// Padding is a struct, so it can't be a const and is a static readonly field instead.
		/// </summary>
		internal static readonly Padding PanelDefaultPadding = new Padding(2);

		/// <summary>
		/// These texts are read from Localization.Strings once, when the class is first
		/// initialized. Later reads of the fields don't go back to Localization.Strings.
		/// </summary>
		internal static readonly string ComboBox_MismatchValueText = InputPanel.Localization.Strings.ValueOutOfScope;
		internal static readonly string DataNavigator_WrongPositionText = InputPanel.Localization.Strings.IncorrectPositionNumber;
		internal static readonly string NumericBox_OutOfRangeText = InputPanel.Localization.Strings.ValueOutOfBounds;
		internal static readonly string PatternNotSetText = InputPanel.Localization.Strings.DefaultItem;

		/// <summary>
		/// decimal's limits are converted to double and float here. The conversions round, so these
		/// are the nearest representable values, not exact copies of the decimal bounds.
		/// </summary>
		internal static readonly double NumericBoxD_MinValue = Convert.ToDouble(decimal.MinValue);
		internal static readonly double NumericBoxD_MaxValue = Convert.ToDouble(decimal.MaxValue);
		internal static readonly float NumericBoxF_MinValue = Convert.ToSingle(decimal.MinValue);
		internal static readonly float NumericBoxF_MaxValue = Convert.ToSingle(decimal.MaxValue);

		internal const decimal NumericBox_DefaultIncrement = decimal.One;
		internal const decimal NumericBox_DefaultMaximum = 100;
		internal const decimal NumericBox_DefaultMinimum = decimal.Zero;
	}
}
