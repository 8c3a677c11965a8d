// The editor of the "using resource" filter (no part holds it), made like DateRangeFilterEditor:
// a dialog listing the project's resources; OK applies the filter with the chosen resource.
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    internal class UsingResourceFilterEditor : Form, ITaskFilterEditor
    {
        private RenvaLin _ganttView;
        private UsingResourceFilter _filter;
        private readonly Label lblResource = new Label();
        private readonly ComboBox cmbResource = new ComboBox();
        private readonly Button btnOk = new Button();
        private readonly Button btnCancel = new Button();

        public UsingResourceFilterEditor()
        {
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(260, 100);
            lblResource.SetBounds(12, 12, 236, 18);
            cmbResource.SetBounds(12, 32, 236, 21);
            cmbResource.DropDownStyle = ComboBoxStyle.DropDownList;
            cmbResource.DisplayMember = "Name";
            btnOk.SetBounds(80, 66, 80, 25);
            btnCancel.SetBounds(168, 66, 80, 25);
            btnCancel.DialogResult = DialogResult.Cancel;
            btnOk.Click += btnOk_Click;
            Controls.AddRange(new Control[] { lblResource, cmbResource, btnOk, btnCancel });
            AcceptButton = btnOk;
            CancelButton = btnCancel;
            Text = Strings.Filter.Title_UsingResource;
            lblResource.Text = Strings.Filter.ShowTasksUsing;
            btnOk.Text = Strings.Common.OK;
            btnCancel.Text = Strings.Common.Cancel;
        }

        public void Initialize(RenvaLin ganttView, BaseTaskFilter filter)
        {
            _ganttView = ganttView;
            Font = _ganttView.GetDialogFont();
            _filter = filter as UsingResourceFilter;
            cmbResource.Items.Clear();
            foreach (Resource resource in _ganttView.Project.Resources)
                cmbResource.Items.Add(resource);
            if (_filter != null && _filter.Resource != null)
                cmbResource.SelectedItem = _filter.Resource;
        }

        public void ApplyChanges()
        {
            if (_filter == _ganttView.FilterDefinition.CurrentFilter)
                _filter = _filter.Clone() as UsingResourceFilter;
            _filter.Resource = cmbResource.SelectedItem as Resource;
        }

        protected override void OnClosing(CancelEventArgs e)
        {
            base.OnClosing(e);
            if (!e.Cancel && DialogResult == DialogResult.OK && _ganttView != null)
                new FilterCommand(_ganttView, _filter).Execute();
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            ApplyChanges();
            DialogResult = DialogResult.OK;
        }
    }
}
