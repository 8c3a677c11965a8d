#if REPORT_CHART
// What the chart style (src/Chart/ChartStyle.cs) needs to meet the document engine's chart style (075's, read from
// 095), which keeps GDI+ colours: the report's colours are WPF's.
namespace BELVIVAN.Report.Chart
{
    public partial class ChartStyle
    {
        /// <summary>A style whose font holder has no parent yet (a series sets it when attached to a field).</summary>
        internal ChartStyle(IStyleOwner owner)
            : this(owner, null)
        {
        }

        /// <summary>The GDI+ colour of a report (WPF) colour; null stays null (unset).</summary>
        static System.Drawing.Color? ToChartColor(System.Windows.Media.Color? color)
        {
            if (color == null)
                return null;
            return Document.Utils.ToWinColor(color.Value);
        }
    }
}
#endif
