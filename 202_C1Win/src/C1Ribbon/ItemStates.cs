/*
 * Internal state enums with no explicit values, so each member's number is its declaration
 * position, starting at 0.
 */
namespace C1.Win.C1Ribbon
{
	#region SubMenuArrowState

	internal enum SubMenuArrowState
	{
		Normal,
		Disabled,
	}

	#endregion

	#region TextAreaState

	internal enum TextAreaState
	{
		Normal,
		Active,
		Disabled,
	}

	#endregion

	#region ToggleButtonState

	/// <summary>
	/// Has no Normal member, so Hot is the zero default.
	/// </summary>
	internal enum ToggleButtonState
	{
		Hot,
		Pressing,
		Pressed,
		PressedHot,
		PressedDisabled,
	}

	#endregion

	#region TipSourceKey

	internal enum TipSourceKey
	{
		None,
		Alt,
		F10,
	}

	#endregion
}
