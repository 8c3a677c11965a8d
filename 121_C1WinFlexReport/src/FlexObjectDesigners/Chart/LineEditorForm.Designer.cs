using System.Windows.Forms;
using SmartAssembly.Attributes;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using ChartLp = C1.Win.FlexReport.Chart.ChartLinePattern;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	partial class LineEditorForm
	{
    }
}
