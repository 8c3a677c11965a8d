using C1.Win.Chart.Toolbar;

namespace C1.Win.Chart.Ribbon
{
    /// <summary>
    /// Ribbon group for the chart's palette, legend position and data-label position.
    /// </summary>
    public class ChartSettingsRibbonGroup : ChartRibbonGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChartSettingsRibbonGroup"/> class.
        /// </summary>
        public ChartSettingsRibbonGroup() : base("Settings")
        {
            Items.Add(new ToolbarItemRibbonMenu(new PaletteMenuItem()));
            Items.Add(new ToolbarItemRibbonMenu(new LegendMenuItem()));
            Items.Add(new ToolbarItemRibbonMenu(new DataLabelMenuItem()));
        }
    }

    /// <summary>
    /// Ribbon group for saving the chart as a PNG, JPEG or SVG file chosen by the user.
    /// </summary>
    public class ExportRibbonGroup : ChartRibbonGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ExportRibbonGroup"/> class.
        /// </summary>
        public ExportRibbonGroup() : base("Export")
        {
            Items.Add(new ToolbarItemRibbonMenu(new ExportMenuItem()));
        }
    }

    /// <summary>
    /// Ribbon group for printing the chart on a printer chosen by the user.
    /// </summary>
    public class PrintRibbonGroup : ChartRibbonGroup
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PrintRibbonGroup"/> class.
        /// </summary>
        public PrintRibbonGroup() : base("Print")
        {
            Items.Add(new ToolbarItemRibbonButton(new PrintMenuItem()));
        }
    }
}
