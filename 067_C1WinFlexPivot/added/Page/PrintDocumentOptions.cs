// The report options dialog of the pivot print document (C1FlexPivotPrintDocument.ShowOptions), in no part, written
// from its caller: it shows the document's header and footer (with the preset texts of Strings), what the report
// holds (grid, chart, raw data) and how the grids are scaled, and the page orientation; OK writes them back.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.FlexGrid;
using C1.Win.FlexPivot.Localization;

namespace C1.Win.FlexPivot
{
    internal class PrintDocumentOptions : Form
    {
        private C1FlexPivotPrintDocument _document;
        private readonly ComboBox _header = NewTextCombo("_header");
        private readonly ComboBox _footer = NewTextCombo("_footer");
        private readonly CheckBox _headerSeparator = NewCheckBox("_headerSeparator", "Line below the header");
        private readonly CheckBox _footerSeparator = NewCheckBox("_footerSeparator", "Line above the footer");
        private readonly CheckBox _showGrid = NewCheckBox("_showGrid", "Grid");
        private readonly ComboBox _gridScaling = NewScalingCombo("_gridScaling");
        private readonly CheckBox _showChart = NewCheckBox("_showChart", "Chart");
        private readonly CheckBox _chartFillsPage = NewCheckBox("_chartFillsPage", "Chart fills the page");
        private readonly CheckBox _showRawData = NewCheckBox("_showRawData", "Raw data");
        private readonly ComboBox _rawDataScaling = NewScalingCombo("_rawDataScaling");
        private readonly CheckBox _landscape = NewCheckBox("_landscape", "Landscape");

        // The grid scalings offered, in the order of the scaling lists.
        private static readonly PrintGridFlags[] s_scalings = { PrintGridFlags.ActualSize, PrintGridFlags.FitToPageWidth, PrintGridFlags.FitToPage };
        private const PrintGridFlags c_scalingMask = PrintGridFlags.FitToPageWidth | PrintGridFlags.FitToPage;

        public PrintDocumentOptions()
        {
            Text = "Report Options";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MinimizeBox = MaximizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            AutoSize = true;
            AutoSizeMode = AutoSizeMode.GrowAndShrink;

            var table = new TableLayoutPanel { Name = "_table", ColumnCount = 2, AutoSize = true, Dock = DockStyle.Fill, Padding = new Padding(8) };
            AddRow(table, NewLabel("Header"), _header);
            AddRow(table, null, _headerSeparator);
            AddRow(table, NewLabel("Footer"), _footer);
            AddRow(table, null, _footerSeparator);
            AddRow(table, _showGrid, _gridScaling);
            AddRow(table, _showChart, _chartFillsPage);
            AddRow(table, _showRawData, _rawDataScaling);
            AddRow(table, null, _landscape);

            var ok = new Button { Name = "_btnOK", Text = "OK", DialogResult = DialogResult.OK };
            var cancel = new Button { Name = "_btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };
            ok.Click += Ok_Click;
            var buttons = new FlowLayoutPanel { Name = "_buttons", FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Dock = DockStyle.Fill };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            AddRow(table, null, buttons);
            Controls.Add(table);
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>Gets or sets the document whose options are shown; OK writes them back to it.</summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public C1FlexPivotPrintDocument Document
        {
            get { return _document; }
            set
            {
                _document = value;
                if (value != null)
                {
                    ReadDocument(value);
                }
            }
        }

        /// <summary>Applies a theme (an object the shared theme proxy wraps) to the dialog and its controls.</summary>
        public void ApplyTheme(object theme)
        {
            if (theme != null)
            {
                new C1.Win.Themes.Shared.C1ThemeProxy(theme).ApplyThemeToControlTree(this);
            }
        }

        void ReadDocument(C1FlexPivotPrintDocument doc)
        {
            _header.Text = doc.HeaderText ?? string.Empty;
            _footer.Text = doc.FooterText ?? string.Empty;
            _headerSeparator.Checked = doc.HeaderSeparator;
            _footerSeparator.Checked = doc.FooterSeparator;
            _showGrid.Checked = doc.ShowGrid;
            _gridScaling.SelectedIndex = ScalingIndex(doc.GridOptions);
            _showChart.Checked = doc.ShowChart;
            _chartFillsPage.Checked = doc.ChartFillsPage;
            _showRawData.Checked = doc.ShowRawData;
            _rawDataScaling.SelectedIndex = ScalingIndex(doc.RawDataOptions);
            // Page settings are read from the printer: with none installed the orientation is not offered.
            _landscape.Enabled = doc.PrinterSettings.IsValid;
            _landscape.Checked = _landscape.Enabled && doc.DefaultPageSettings.Landscape;
            // Parts the document cannot print are not offered.
            _showChart.Enabled = _chartFillsPage.Enabled = doc.FlexPivotChart != null;
            _showRawData.Enabled = _rawDataScaling.Enabled = doc.RawDataGrid != null;
        }

        void Ok_Click(object sender, EventArgs e)
        {
            var doc = _document;
            if (doc == null)
            {
                return;
            }
            doc.HeaderText = _header.Text;
            doc.FooterText = _footer.Text;
            doc.HeaderSeparator = _headerSeparator.Checked;
            doc.FooterSeparator = _footerSeparator.Checked;
            doc.ShowGrid = _showGrid.Checked;
            doc.GridOptions = WithScaling(doc.GridOptions, _gridScaling.SelectedIndex);
            doc.ShowChart = _showChart.Checked;
            doc.ChartFillsPage = _chartFillsPage.Checked;
            doc.ShowRawData = _showRawData.Checked;
            doc.RawDataOptions = WithScaling(doc.RawDataOptions, _rawDataScaling.SelectedIndex);
            if (_landscape.Enabled)
            {
                doc.DefaultPageSettings.Landscape = _landscape.Checked;
            }
        }

        // FitToPage wins over FitToPageWidth, as in the renderer.
        static int ScalingIndex(PrintGridFlags flags)
        {
            if ((flags & PrintGridFlags.FitToPage) != 0)
                return 2;
            return (flags & PrintGridFlags.FitToPageWidth) != 0 ? 1 : 0;
        }

        // The other flags (highlight, last column) are kept.
        static PrintGridFlags WithScaling(PrintGridFlags flags, int index)
        {
            return (flags & ~c_scalingMask) | s_scalings[Math.Max(0, index)];
        }

        static void AddRow(TableLayoutPanel table, Control left, Control right)
        {
            int row = table.RowCount++;
            if (left != null)
                table.Controls.Add(left, 0, row);
            table.Controls.Add(right, 1, row);
        }

        static Label NewLabel(string text)
        {
            return new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left };
        }

        static CheckBox NewCheckBox(string name, string text)
        {
            return new CheckBox { Name = name, Text = text, AutoSize = true };
        }

        static ComboBox NewTextCombo(string name)
        {
            var combo = new ComboBox { Name = name, Width = 320 };
            combo.Items.AddRange(new object[] { Strings.DefaultHeader, Strings.PresetConfidential, Strings.PresetPageNo, Strings.PresetPreparedBy, string.Empty });
            return combo;
        }

        static ComboBox NewScalingCombo(string name)
        {
            var combo = new ComboBox { Name = name, DropDownStyle = ComboBoxStyle.DropDownList, Width = 200 };
            combo.Items.AddRange(new object[] { "Actual size", "Fit to page width", "Fit to page" });
            combo.SelectedIndex = 0;
            return combo;
        }
    }
}
