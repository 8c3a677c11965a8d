/*
 * Holds the fixed default sizes, paddings, spacings, timings, distances and text-format flags of
 * the tile control as compile-time constants and static read-only values. Nothing here changes at
 * run time, so every user of these values shares the same defaults.
 */
using System.Windows.Forms;

namespace C1.Win.Tile
{
	internal static class Const
	{
		internal const float DefaultFontSize = 0.0f;
		internal const float DefaultGroupTextSize = 15.0f;
		internal const float DefaultTextSize = 24.0f;

		internal static readonly Padding DefaultPadding = new Padding(0, 60, 0, 0);
		internal static readonly Padding DefaultPanelPadding = Padding.Empty;
		/// <summary>
		/// Reuses DefaultTextY (15) for the left and right edges, so this padding is (15, 5, 15, 5)
		/// in left, top, right, bottom order.
		/// </summary>
		internal static readonly Padding DefaultSurfacePadding = new Padding(DefaultTextY, 5, DefaultTextY, 5);
		/// <summary>
		/// Reuses DefaultGroupTextX (20) for the sides, giving (20, 40, 20, 20). Because it reads a
		/// const, its value does not depend on the textual order of declarations.
		/// </summary>
		internal static readonly Padding DefaultGroupPadding = new Padding(DefaultGroupTextX, 40, DefaultGroupTextX, 20);
		internal static readonly Padding DefaultMargin = Padding.Empty;

		internal const double DefaultAcceleration = 0.5;
		internal const double DefaultMovingOpacity = 0.75;

		internal const int GroupMovingSpacing = 20;
		internal const int DefaultGroupSpacing = 0;
		internal const int DefaultGroupTextX = 20;
		internal const int DefaultGroupTextY = 5;
		internal const int DefaultCellSpacing = 10;
		internal const int DefaultCellSize = 100;
		internal const int DefaultTextX = 35;
		internal const int DefaultTextY = 15;
		internal const int DefaultChildSpacing = 5;

		internal const int InflateDeflatePause = 500000;
		internal const int PaneScrollDuration = 2000000;
		internal const int FirstScrollDelay = 6000000;
		internal const int SmallScrollDuration = 600000;
		internal const int LargeScrollDuration = 2000000;
		internal const int WheelScrollDuration = 2000000;
		internal const int ScrollToMargin = 5;
		internal const int TrackSBVisibleDuration = 7500000;
		internal const int MouseSBVisibleDuration = 20000000;

		internal const int ToolTipInitialDelay = 1000;
		internal const int ToolTipHideDelay = 7000;

		internal const int DefaultCheckDistance = 25;
		internal const int DefaultRearrangeDistance = 125;
		internal const int DefaultTransitionDuration = 1000;
		internal const int DefaultAdvanceSlideAfter = 5000;
		internal const int DefaultAdvanceVariance = 3000;

		internal const int TouchSB_Offset = 5;
		internal const int TouchSB_Size = 4;
		internal const int CheckMark_Offset = 4;
		internal const int CheckBorderWidth = 4;

		internal const int Win8SB_ArrowWidth = 20;
		internal const int Win8SB_FullHeight = 17;
		internal const int ViewportMinSize = 20;

		/// <summary>
		/// Inside this class, TextFormatFlags.X names the enum member, while a bare TextFormatFlags
		/// names this field.
		/// </summary>
		internal static readonly TextFormatFlags TextFormatFlags
			= TextFormatFlags.NoPrefix
			| TextFormatFlags.NoPadding
			| TextFormatFlags.PreserveGraphicsClipping
			| TextFormatFlags.PreserveGraphicsTranslateTransform;

		/// <summary>
		/// Extends the field above by adding ellipsis and single-line flags. It must stay declared
		/// after that field, because static initializers run in textual order and would otherwise
		/// read 0 from it.
		/// </summary>
		internal static readonly TextFormatFlags GroupTextFormatFlags
			= TextFormatFlags
			| TextFormatFlags.EndEllipsis
			| TextFormatFlags.SingleLine;

		internal const SlideTransition DefaultTransition = SlideTransition.PushFromBottom;
	}
}
