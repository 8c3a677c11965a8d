/*
 * Lets the user pick the data source for a chart field from a drop-down. Entry 0 is a default
 * entry and the rest are the names of the parent report's data sources. Init fills the list from
 * the field, and DataSourceName turns the selection back into a name, where an empty string means
 * the default. SelectedIndexChanged is raised only for changes made by the user.
 */
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    using System;
    using System.ComponentModel;
    using System.Windows.Forms;
    using C1.Win.FlexReport.FlexDesigner;

    internal class DataSourceEditorControl : ChartEditorControl
    {
        /// <summary>
        /// The field's data source when Init ran. DataSourceName returns it when nothing in the
        /// drop-down is selected.
        /// </summary>
        string _originalDataSource = "";
        public DataSourceEditorControl()
        {
            InitializeComponent();
        }

        public override void Init(IServiceProvider provider)
        {
            base.Init(provider);
            ChartField field = (ChartField)Field;
            _originalDataSource = field.DataSource;
            FillDataSourceNames();
            // A field with no data source starts on the default entry at index 0.
            if(string.IsNullOrEmpty(field.DataSource))
            {
                cmbDataSourceNames.SelectedIndex = 0;
            }
            cmbDataSourceNames.Text = field.DataSource;
            // The handler is attached only after the initial selection is made, so setup does not
            // raise SelectedIndexChanged.
            cmbDataSourceNames.SelectedIndexChanged += new EventHandler(cmbDataSourceNames_SelectedIndexChanged);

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
                // With no selection the original value is kept, so a name missing from the list is
                // not lost.
                if (cmbDataSourceNames.SelectedIndex == -1)
                {
                    return _originalDataSource;
                }
                // Index 0 is the default entry, which stands for "no data source of its own" and
                // is returned as an empty string.
                if (cmbDataSourceNames.SelectedIndex == 0) return "";
                return cmbDataSourceNames.Text;
            }
        }

        private void cmbDataSourceNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            if(Updating) return;
            if(SelectedIndexChanged != null) SelectedIndexChanged(this, EventArgs.Empty);
        }
        private void FillDataSourceNames()
        {
            cmbDataSourceNames.Items.Clear();
            cmbDataSourceNames.Items.Add(Strings.FieldDesigners.ChartField.DefaultDataSource);
            // Without a parent report, only the default entry is listed.
            if(Field.ParentReport == null) return;

            foreach (DataSource item in Field.ParentReport.DataSources)
            {
                cmbDataSourceNames.Items.Add(item.Name);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.cmbDataSourceNames = new System.Windows.Forms.ComboBox();
            this.SuspendLayout();
            // 
            // cmbDataSourceNames
            // 
            this.cmbDataSourceNames.Dock = System.Windows.Forms.DockStyle.Fill;
            this.cmbDataSourceNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbDataSourceNames.FormattingEnabled = true;
            this.cmbDataSourceNames.Location = new System.Drawing.Point(0, 0);
            this.cmbDataSourceNames.Name = "cmbDataSourceNames";
            this.cmbDataSourceNames.Size = new System.Drawing.Size(287, 20);
            this.cmbDataSourceNames.TabIndex = 0;
            // 
            // DataSourceEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.cmbDataSourceNames);
            this.Name = "DataSourceEditorControl";
            this.Size = new System.Drawing.Size(287, 20);
            this.ResumeLayout(false);
        }
        #endregion

        private IContainer components;
        private ComboBox cmbDataSourceNames;
    }
}
