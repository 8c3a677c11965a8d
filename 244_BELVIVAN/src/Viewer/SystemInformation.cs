/*
 * Fixed viewer constants shared as static values: scroll bar sizes, the smooth scroll step,
 * double-click limits, the auto search reset delay and link colours.
 */
using System.Windows.Media;

namespace BELVIVAN.Viewer
{
	internal class SystemInformation
	{
		public const int VerticalScrollBarWidth = 18;
		public const int HorizontalScrollBarHeight = 18;
		public const double SmoothScrollStep = 0.15;
		public const int DoubleClickTime = 400;
		public const double DoubleClickDistance = 4;
		public const int AutoSearchResetDelay = 400; //millisecond
		public static readonly Color LinkColor = Colors.Blue;
		public static readonly Color VisitedLinkColor = Colors.Purple;
	}
}
