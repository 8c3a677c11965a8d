using System.Windows.Forms;

namespace C1.Win.FlexReport.Design
{
    // In no part (the component designer's "Load Report" action calls it).
    /// <summary>
    /// Picks a report definition file and, when it holds several reports, one of them (in this form), and loads it into
    /// the designer's report between the designer's change notifications.
    /// </summary>
    internal class LoadReportForm : Form
    {
        private readonly ListBox _reports = new ListBox { Dock = DockStyle.Fill };

        private LoadReportForm(string[] reportNames)
        {
            Text = DesignStrings.C1FlexReport.LoadReport;
            _reports.Items.AddRange(reportNames);
            _reports.SelectedIndex = 0;
            _reports.DoubleClick += (s, e) => DialogResult = DialogResult.OK;
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK, Dock = DockStyle.Bottom };
            Controls.Add(_reports);
            Controls.Add(ok);
            AcceptButton = ok;
            StartPosition = FormStartPosition.CenterParent;
        }

        internal static void DoLoadReport(C1FlexReportDesigner designer)
        {
            C1FlexReport report = (C1FlexReport)designer.Component;
            string fileName, reportName;
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Report definitions (*.flxr;*.xml)|*.flxr;*.xml|All files (*.*)|*.*";
                if (dialog.ShowDialog() != DialogResult.OK)
                    return;
                fileName = dialog.FileName;
            }
            string[] reportNames = C1FlexReport.GetReportList(fileName);
            if (reportNames == null || reportNames.Length == 0)
                return;
            reportName = reportNames[0];
            if (reportNames.Length > 1)
                using (LoadReportForm form = new LoadReportForm(reportNames))
                {
                    if (form.ShowDialog() != DialogResult.OK)
                        return;
                    reportName = (string)form._reports.SelectedItem;
                }
            designer.RaiseComponentChanging();
            report.Load(fileName, reportName);
            designer.RaiseComponentChanged();
        }
    }
}
