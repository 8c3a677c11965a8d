/*
 * Lets the user pick a chart's data source from a drop-down list. Index 0 is a default entry, and
 * the report's data source names follow it. Init records the field's current data source, fills
 * the list and selects the matching entry. DataSourceName maps the selection back: the default
 * entry becomes an empty string, no selection keeps the original value, and any other entry gives
 * its name. SelectedIndexChanged is forwarded unless Updating is set.
 */
using System;
using System.Windows.Forms;
using C1.Win.FlexReport.FlexDesigner;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    internal partial class DataSourceEditorControl : ChartEditorControl
    {
        private string _originalDataSource = "";

        public DataSourceEditorControl()
        {
            InitializeComponent();
        }

        public override void Init(IServiceProvider provider)
        {
            base.Init(provider);

            var field = Field;
            _originalDataSource = field.DataSource;
            FillDataSourceNames();
            // An empty or null data source maps to the default entry at index 0.
            if (String.IsNullOrEmpty(field.DataSource))
            {
                cmbDataSourceNames.SelectedIndex = 0;
            }

            cmbDataSourceNames.Text = field.DataSource;
            // The handler is attached after the initial selection, so setting up the list raises
            // no event.
            cmbDataSourceNames.SelectedIndexChanged += cmbDataSourceNames_SelectedIndexChanged;
        }

        public event EventHandler<EventArgs> SelectedIndexChanged;

        public int SelectedIndex
        {
            get { return cmbDataSourceNames.SelectedIndex; }
        }

        public string DataSourceName
        {
            get
            {
                // With no selection, the value the field had at Init is kept.
                if (cmbDataSourceNames.SelectedIndex == -1)
                    return _originalDataSource;
                if (cmbDataSourceNames.SelectedIndex == 0)
                    return "";
                return cmbDataSourceNames.Text;
            }
        }

        private void cmbDataSourceNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (Updating)
                return;

            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, EventArgs.Empty);
        }

        private void FillDataSourceNames()
        {
            cmbDataSourceNames.Items.Clear();
            cmbDataSourceNames.Items.Add(Strings.FieldDesigners.ChartField.DefaultDataSource);
            // Without a parent report, only the default entry is listed.
            if (Field.ParentReport == null) return;
            foreach (DataSource source in Field.ParentReport.DataSources)
            {
                cmbDataSourceNames.Items.Add(source.Name);
            }
        }
    }
}
