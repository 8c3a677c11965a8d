/*
 * Shared numeric defaults and limits for bars, rows, grid width, time scale and the work calendar,
 * plus window styles and the text-formatting flag sets used when drawing and printing.
 */
using System.Windows.Forms;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Defines RenvaLin constants
	/// </summary>
	internal static class Const
	{
		internal const int BarCount = 10;
		// Extended window styles of the drag notification window (Win32 WS_EX_TOPMOST, WS_EX_NOACTIVATE).
		internal const int WS_EX_TOPMOST = 0x00000008;
		internal const int WS_EX_NOACTIVATE = 0x08000000;
		/// <summary>
		/// The default bar height of 11 lies inside the MinBarHeight..MaxBarHeight range of 6 to
		/// 50.
		/// </summary>
		internal const int BarHeight = 11;
		internal const int MinBarHeight = 6;
		internal const int MaxBarHeight = 50;
		internal const int CurrentVersion = 1;
		internal const int DefaultDaysPerMonth = 20;
		internal const int DefaultGridWidth = 300;
		internal const int DefaultMinScaleWidth = 18;
		internal const int DefaultPointShape = 4;
		internal const int DefaultRowHeight = 19;
		internal const int FilledShapeCount = 26;
		internal const int MinGridWidth = 80;
		internal const int PercentMarqueeHeight = 4;
		internal const int ShapeCount = 26;
		internal const int ViewFinishMargin = 18;
		internal const int ViewStartMargin = 6;
		internal const double DefaultHoursPerDay = 8;
		internal const double DefaultHoursPerWeek = 40;
        internal const double Delta = .0006;
        internal static readonly TextFormatFlags DrawTextFlags = TextFormatFlags.Left | TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping;
        /// <summary>
        /// Same as DrawTextFlags except that Left is omitted and PreserveGraphicsTranslateTransform
        /// is added. Left is zero in TextFormatFlags, so the only real change is that TextRenderer
        /// honours a translation on the printing Graphics.
        /// </summary>
        internal static readonly TextFormatFlags PrintTextFlags = TextFormatFlags.VerticalCenter | TextFormatFlags.NoPrefix | TextFormatFlags.TextBoxControl | TextFormatFlags.PreserveGraphicsClipping | TextFormatFlags.PreserveGraphicsTranslateTransform;
	}
}
