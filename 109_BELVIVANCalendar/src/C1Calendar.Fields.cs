/*
 * Holds the minimum panel size, the row and column counts of the year and decade grids, and the
 * three font objects that the constructor creates for the header, day-of-week and today fonts.
 */
using System.Windows;
using System.Windows.Controls;
using BELVIVAN.Core;

namespace BELVIVAN.Calendar
{
    partial class C1Calendar
    {
        #region render transform

        internal const double PanelMinWidth = 280;
        internal const double PanelMinHeight = 275;

        #endregion

        private const int YEAR_COLUMNS = 4;
        private const int YEAR_ROWS = 3;
        private const int DECADE_COLUMNS = 4;
        private const int DECADE_ROWS = 3;

        private C1Font _headerFont;
        private C1Font _dayOfWeekFont;
        private C1Font _todayFont;
    }
}
