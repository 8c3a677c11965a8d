/*
 * Internal enums for window frame parts by active or inactive state, each numbered from 0 in
 * declaration order.
 */
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon
{
	internal enum WindowSideBorderStyle
	{
		LeftActive,
		LeftInactive,
		RightActive,
		RightInactive
	}

	internal enum WindowTopBottomBorderStyle
	{
		Active,
		Inactive
	}

	internal enum WindowCaptionBackgroundState
	{
		Active,
		Inactive,
	}

	/// <summary>
	/// The close button keeps its own three states, separate from the generic ones. Inactive has
	/// the single value 6.
	/// </summary>
	internal enum WindowButtonBackgroundState
	{
		Normal,
		Hot,
		Pressed,
		CloseNormal,
		CloseHot,
		ClosePressed,
		Inactive
	}

	internal enum WindowCornerStyle
	{
		LeftActive,
		LeftInactive,
		RightActive,
		RightInactive
	}
}
