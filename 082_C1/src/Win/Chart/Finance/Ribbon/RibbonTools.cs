/*
 * Sets up a C1Ribbon as a single-tab command bar for a FinancialChart. InitRibbon hides the
 * application menu, tab header row, top toolbar and quick access toolbar, switches to simplified
 * view, and adds one Chart tab holding the chart type, settings, export and print groups.
 */
using System.ComponentModel;

namespace C1.Win.Chart.Finance.Ribbon
{
    /// <summary>
    /// Global functions to support FinancialChart.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never), System.Reflection.Obfuscation(ApplyToMembers = true, Exclude = true)]
    public class RibbonTools
    {
        /// <summary>
        /// Initializes the C1Ribbon control.
        /// </summary>
        /// <param name="o1">The C1.Win.C1Ribbon.C1Ribbon to be initialized.</param>
        /// <param name="o2">The target <see cref="FlexChart"/> control.</param>
        public static void InitRibbon(object o1, object o2)
        {
            C1.Win.Ribbon.C1Ribbon r = o1 as C1.Win.Ribbon.C1Ribbon;
            FinancialChart c = o2 as FinancialChart;

            // Both parameters are typed as object, so a wrong or null argument makes the call do
            // nothing rather than throw here.
            if (r != null && c != null)
            {
                // Holds back ribbon refreshes so every change below lands together at EndUpdate.
                r.BeginUpdate();

                r.HideAppMenuWithTHR = true;
                r.HideTabHeaderRow = true;

                r.ApplicationMenu.Visible = false;
                r.TopToolBar.Visible = false;
                r.Qat.Visible = false;

                r.ViewMode = C1.Win.Ribbon.ViewMode.Simplified;

                var tab = new C1.Win.Chart.Ribbon.ChartRibbonTab(c, "Chart");
                tab.Text = "Chart";

                r.Tabs.Add(tab);

                // Groups show left to right in the order they are added here.
                tab.Groups.Add(new FinancialChartTypeRibbonGroup());
                tab.Groups.Add(new C1.Win.Chart.Ribbon.ChartSettingsRibbonGroup());
                tab.Groups.Add(new C1.Win.Chart.Ribbon.ExportRibbonGroup());
                tab.Groups.Add(new C1.Win.Chart.Ribbon.PrintRibbonGroup());

                r.EndUpdate();
            }
        }
    }
}
