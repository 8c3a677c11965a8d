using System.Globalization;
using System.Drawing.Text;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;

#if !DOTNET11
#endif

namespace C1.Win.C1Ribbon
{
	#region StyleGlyph

	/// <summary>
	/// Indicates the required <see cref="StyleGlyph"/> to be drawn.
	/// </summary>
	public enum StyleGlyph
	{
		/// <summary>
		/// None.
		/// </summary>
		None,

		/// <summary>
		/// Arrow right.
		/// </summary>
		ArrowRight,

		/// <summary>
		/// Arrow left.
		/// </summary>
		ArrowLeft,

		/// <summary>
		/// Arrow down.
		/// </summary>
		ArrowDown,

		/// <summary>
		/// Arrow up.
		/// </summary>
		ArrowUp,

		/// <summary>
		/// Calendar drop down.
		/// </summary>
		CalendarDropDown,

		/// <summary>
		/// Check mark.
		/// </summary>
		CheckMark,

		/// <summary>
		/// Close button.
		/// </summary>
		CloseButton,

		/// <summary>
		/// Customize Qat arrow.
		/// </summary>
		CustomizeQatArrow,

		/// <summary>
		/// Dialog launcher.
		/// </summary>
		DialogLauncher,

		/// <summary>
		/// Gallery bottom gripper.
		/// </summary>
		GalleryBottomGripper,

		/// <summary>
		/// Gallery top gripper.
		/// </summary>
		GalleryTopGripper,

		/// <summary>
		/// Help button.
		/// </summary>
		HelpButton,

		/// <summary>
		/// Maximize button.
		/// </summary>
		MaximizeButton,

		/// <summary>
		/// Menu check mark.
		/// </summary>
		MenuCheckMark,

		/// <summary>
		/// Minimize button.
		/// </summary>
		MinimizeButton,

		/// <summary>
		/// Minus button.
		/// </summary>
		MinusButton,

		/// <summary>
		/// Next month arrow.
		/// </summary>
		NextMonthArrow,

		/// <summary>
		/// Next year arrow.
		/// </summary>
		NextYearArrow,

		/// <summary>
		/// Plus button.
		/// </summary>
		PlusButton,

		/// <summary>
		/// Popup resize gripper.
		/// </summary>
		PopupResizeGripper,

		/// <summary>
		/// Previous month arrow.
		/// </summary>
		PrevMonthArrow,

		/// <summary>
		/// Previous year arrow.
		/// </summary>
		PrevYearArrow,

		/// <summary>
		/// Qat chevron.
		/// </summary>
		QatChevron,

		/// <summary>
		/// Restore button.
		/// </summary>
		RestoreButton,

		/// <summary>
		/// Small arrow down.
		/// </summary>
		SmallArrowDown,

		/// <summary>
		/// Small arrow left.
		/// </summary>
		SmallArrowLeft,

		/// <summary>
		/// Small arrow right.
		/// </summary>
		SmallArrowRight,

		/// <summary>
		/// Small arrow up.
		/// </summary>
		SmallArrowUp,

		/// <summary>
		/// Submenu arrow.
		/// </summary>
		SubmenuArrow,
		// Names views give to the arrows above (scroll, slide and calendar arrows drawn in a colour).
		ScrollBarUpArrow = ArrowUp,
		ScrollBarDownArrow = ArrowDown,
		SlideUpArrow = SmallArrowUp,
		SlideDownArrow = SmallArrowDown,
		PrevMonthArrowColored = PrevMonthArrow,
		NextMonthArrowColored = NextMonthArrow,
		PrevYearArrowColored = PrevYearArrow,
		NextYearArrowColored = NextYearArrow,
		// The newer edition's simplified-view glyphs (its "more" button and full/simplified switch), numbered on from
		// SubmenuArrow as the aliases above would restart the count; drawn in added/RibbonStyle.TabGlyphs.cs.
		/// <summary>
		/// More button of the simplified view.
		/// </summary>
		TabMore = SubmenuArrow + 1,
		/// <summary>
		/// Pin of the ribbon's view switch.
		/// </summary>
		TabPin,
		/// <summary>
		/// Arrow up of the ribbon's view switch.
		/// </summary>
		TabArrowUp,
		/// <summary>
		/// Arrow down of the ribbon's view switch.
		/// </summary>
		TabArrowDown,
	}

	#endregion

	#region WindowButtonImageState

	internal enum WindowButtonImageState
	{
		CloseNormal,
		CloseInactive,
		CloseHot,
		ClosePressed,
		CloseDisabled,

		HelpNormal,
		HelpInactive,
		HelpHot,
		HelpPressed,
		HelpDisabled,

		MaximizeNormal,
		MaximizeInactive,
		MaximizeHot,
		MaximizePressed,
		MaximizeDisabled,

		MinimizeNormal,
		MinimizeInactive,
		MinimizeHot,
		MinimizePressed,
		MinimizeDisabled,

		RestoreNormal,
		RestoreInactive,
		RestoreHot,
		RestorePressed,
		RestoreDisabled,
	}

	#endregion
}
