/*
 * Base for calendar panels: holds the owning calendar and turns its orientation, view mode and
 * border widths into a CSS width string for the panel.
 */
using C1.Blazor.Core;

namespace C1.Blazor.Calendar
{
	internal abstract class CalendarPanel : C1View
	{
		public C1Calendar Calendar { get; set; }

		protected string CalculatePanelWidth()
		{
			return CalculatePanelWidth(Calendar);
		}

		public static string CalculatePanelWidth(C1Calendar c1Calendar)
		{
			if (c1Calendar?.Orientation == CalendarOrientation.Vertical)
				return "100%";

			if (c1Calendar?.ViewMode == CalendarViewMode.Year)
				return "100%";

			// A combined BorderWidth takes precedence and its right value is doubled, so 2 gives
			// calc(100% - 4px).
			if (c1Calendar?.Style?.BorderWidth != null)
				return $"calc(100% - {c1Calendar?.Style?.BorderWidth?.Right * 2}px)";

			// Otherwise the two side-specific border values are summed, with a missing side adding
			// 0, so 1 and 2 give calc(100% - 3px).
			double totalBorderRightWidth = 0;
			if (c1Calendar.Style?.BorderRightWidth != null)
			{
				totalBorderRightWidth += c1Calendar?.Style?.BorderRightWidth?.Right ?? 0;
			}
			if (c1Calendar.Style?.BorderLeftWidth != null)
			{
				totalBorderRightWidth += c1Calendar?.Style?.BorderLeftWidth?.Right ?? 0;
			}

			return $"calc(100% - {totalBorderRightWidth}px)";
		}

		public abstract void Refresh(bool keepSlotContent = false);
	}
}
