// The 2D chart's property dialog by pages (see PropertyPageFlags.cs): a tab per page the flags select (named
// "tabControl1", as callers look it up), each with a property grid of the chart's object of that page, which the grid
// edits in place (the chart raises ChartChanged); OK or Cancel closes it.
using System;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;

namespace C1.Win.C1Chart
{
    /// <summary>Opens the 2D chart's property dialog.</summary>
    public static class ChartPropertiesExtensions
    {
        /// <summary>
        /// Shows the pages <paramref name="pages"/> selects in the given bounds (none when empty), and returns the bounds
        /// the dialog had when it closed.
        /// </summary>
        public static DialogResult ShowProperties(this C1Chart chart, PropertyPageFlags pages, ref Rectangle bounds)
        {
            if (chart == null)
                throw new ArgumentNullException(nameof(chart));
            using (ChartPropertiesDialog dialog = new ChartPropertiesDialog(chart, pages))
            {
                if (!bounds.IsEmpty)
                {
                    dialog.StartPosition = FormStartPosition.Manual;
                    dialog.Bounds = bounds;
                }
                DialogResult result = dialog.ShowDialog();
                bounds = dialog.Bounds;
                return result;
            }
        }
    }

    /// <summary>The 2D chart's property dialog: a tab with property grids for each selected page.</summary>
    internal class ChartPropertiesDialog : Form
    {
        private readonly TabControl tabControl1;

        public ChartPropertiesDialog(C1Chart chart, PropertyPageFlags pages)
        {
            Text = C1Localizer.GetString("Chart Properties");
            ClientSize = new Size(440, 420);
            StartPosition = FormStartPosition.CenterParent;
            ShowInTaskbar = false;

            tabControl1 = new TabControl();
            tabControl1.Name = "tabControl1";
            tabControl1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            tabControl1.Bounds = new Rectangle(8, 8, ClientSize.Width - 16, ClientSize.Height - 52);
            Controls.Add(tabControl1);

            ChartGroup group0 = chart.ChartGroups.Group0;
            ChartGroup group1 = chart.ChartGroups.Group1;
            if ((pages & PropertyPageFlags.ChartType) != 0)
                AddPage("tpChartType", "Chart Type", group0);
            if ((pages & PropertyPageFlags.ChartArea) != 0)
                AddPage("tpChartArea", "Chart Area", chart.ChartArea);
            if ((pages & PropertyPageFlags.Group0Data) != 0)
                AddPage("tpGroup0Data", "Data (Group 0)", group0.ChartData);
            if ((pages & PropertyPageFlags.Group0Series) != 0)
                AddPage("tpGroup0Series", "Series (Group 0)", group0.ChartData.SeriesList);
            if ((pages & PropertyPageFlags.Group1Data) != 0)
                AddPage("tpGroup1Data", "Data (Group 1)", group1.ChartData);
            if ((pages & PropertyPageFlags.Group1Series) != 0)
                AddPage("tpGroup1Series", "Series (Group 1)", group1.ChartData.SeriesList);
            if ((pages & PropertyPageFlags.Titles) != 0)
                AddPage("tpTitles", "Titles", chart.Header, chart.Footer);
            if ((pages & PropertyPageFlags.Legend) != 0)
                AddPage("tpLegend", "Legend", chart.Legend);

            Button btnOK = new Button();
            btnOK.Text = C1Localizer.GetString("OK");
            btnOK.DialogResult = DialogResult.OK;
            btnOK.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnOK.Bounds = new Rectangle(ClientSize.Width - 168, ClientSize.Height - 36, 75, 25);
            Button btnCancel = new Button();
            btnCancel.Text = C1Localizer.GetString("Cancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            btnCancel.Bounds = new Rectangle(ClientSize.Width - 85, ClientSize.Height - 36, 75, 25);
            Controls.Add(btnOK);
            Controls.Add(btnCancel);
            AcceptButton = btnOK;
            CancelButton = btnCancel;
        }

        /// <summary>The dialog's pages, one per selected flag.</summary>
        internal TabControl Pages
        {
            get { return tabControl1; }
        }

        private void AddPage(string name, string text, params object[] objects)
        {
            TabPage page = new TabPage(C1Localizer.GetString(text));
            page.Name = name;
            // One grid per object, stacked evenly down the page.
            TableLayoutPanel layout = new TableLayoutPanel();
            layout.Dock = DockStyle.Fill;
            layout.ColumnCount = 1;
            layout.RowCount = objects.Length;
            for (int i = 0; i < objects.Length; i++)
            {
                layout.RowStyles.Add(new RowStyle(SizeType.Percent, 100f / objects.Length));
                PropertyGrid grid = new PropertyGrid();
                grid.Dock = DockStyle.Fill;
                grid.ToolbarVisible = false;
                grid.SelectedObject = objects[i];
                layout.Controls.Add(grid, 0, i);
            }
            page.Controls.Add(layout);
            tabControl1.TabPages.Add(page);
        }
    }
}
