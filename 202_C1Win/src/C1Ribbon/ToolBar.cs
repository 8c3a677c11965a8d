/*
 * Internal enums for the states and styles of toolbar parts. None sets explicit values, so each
 * member's number is its declaration position from 0, and reordering members changes those
 * numbers.
 */
using System.Windows.Forms.VisualStyles;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;

namespace C1.Win.C1Ribbon
{
	#region ToolBarToggleButtonState

	internal enum ToolBarToggleButtonState
	{
		Normal,
		Hot,
		Pressing,
		Pressed,
		PressedHot,
		PressedDisabled,
	}

	#endregion

	#region ToolBarSplitButtonState

	/// <summary>
	/// Has no Normal member, so Hot is the zero default.
	/// </summary>
	internal enum ToolBarSplitButtonState
	{
		Hot,
		LightHot,
		Pressed,
	}

	#endregion

	#region ToolBarSplitDropDownState

	internal enum ToolBarSplitDropDownState
	{
		Hot,
		Pressed,
		Releasing,
	}

	#endregion

	#region ToolBarSplitOuterState

	internal enum ToolBarSplitOuterState
	{
		Normal,
		LightHot,
	}

	#endregion

	#region ToolBarButtonState

	internal enum ToolBarButtonState
	{
		Normal,
		Hot,
		Pressed,
	}

	#endregion

	#region ToolBarStyles

	/// <summary>
	/// Each name joins a part with a position. SplitButton has only Center and Left, and
	/// SplitDropDown has only Center and Right.
	/// </summary>
	internal enum ToolBarStyles
	{
		Item,
		ItemCenter,
		ItemLeft,
		ItemRight,
		Button,
		ButtonCenter,
		ButtonLeft,
		ButtonRight,
		Separator,
		SplitButtonCenter,
		SplitButtonLeft,
		SplitDropDownCenter,
		SplitDropDownRight,
	}

	#endregion
}
