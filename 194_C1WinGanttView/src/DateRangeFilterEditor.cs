/*
 * Dialog that edits a date-range task filter. Initialize must run first: it stores the view and
 * filter and fills both date pickers from the filter's start and end. Pressing OK calls
 * ApplyChanges, which writes the picker values into the filter, and sets DialogResult, which
 * closes the form. OnClosing then runs a FilterCommand with the edited filter, but only when the
 * result is OK and Initialize has supplied a view.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using C1.Win.GanttView.Localization;

namespace C1.Win.GanttView
{
    internal class DateRangeFilterEditor : Form, ITaskFilterEditor
    {
        private RenvaLin _ganttView;
        private DateRangeFilter _filter;

        private IContainer components = null;
        private Button btnOk;
        private DateTimePicker dtpAfter;
        private Button btnCancel;
        private Label lblAfter;
        private DateTimePicker dtpBefore;
        private Label lblBefore;

        public DateRangeFilterEditor()
        {
            InitializeComponent();
            Localize();
        }

        private void Localize()
        {
            this.Text = Strings.Filter.Title_DateRangeFilter;
            btnOk.Text = Strings.Common.OK;
            btnCancel.Text = Strings.Common.Cancel;
            lblAfter.Text = Strings.Filter.ShowTasksAfter;
            lblBefore.Text = Strings.Filter.AndBefore;
        }

        #region ITaskFilterEditor
        public void Initialize(RenvaLin ganttView, BaseTaskFilter filter)
        {
            _ganttView = ganttView;
            this.Font = _ganttView.GetDialogFont();

            _filter = filter as DateRangeFilter;
            // DateTime.MinValue counts as an unset bound, so the picker keeps its default value
            // instead of being given MinValue.
            if (_filter.StartRange != DateTime.MinValue)
                dtpAfter.Value = _filter.StartRange;
            if (_filter.EndRange != DateTime.MinValue)
                dtpBefore.Value = _filter.EndRange;
        }

        public void ApplyChanges()
        {
            BaseTaskFilter currentFilter =_ganttView.FilterDefinition.CurrentFilter;
            // The filter that is currently applied is cloned rather than changed in place, so the
            // edit only reaches the view through the FilterCommand in OnClosing.
            if (_filter == currentFilter)
                _filter = _filter.Clone() as DateRangeFilter;

            _filter.StartRange = dtpAfter.Value;
            _filter.EndRange = dtpBefore.Value;
        }
        #endregion

        #region Event Handling

        protected override void OnClosing(CancelEventArgs e)
        {
            // The base handler runs first so that any Closing handler that sets Cancel stops the
            // command from running.
            base.OnClosing(e);
            if (!e.Cancel && this.DialogResult == DialogResult.OK && _ganttView != null)
            {
                FilterCommand cmd = new FilterCommand(_ganttView, _filter);
                cmd.Execute();
            }
        }

        private void btnOk_Click(object sender, System.EventArgs e)
        {
            ApplyChanges();
            // Setting DialogResult on a modal form closes it, which is what leads to OnClosing
            // running the command.
            this.DialogResult = DialogResult.OK;
        }

        #endregion

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.btnOk = new System.Windows.Forms.Button();
            this.dtpAfter = new System.Windows.Forms.DateTimePicker();
            this.btnCancel = new System.Windows.Forms.Button();
            this.lblAfter = new System.Windows.Forms.Label();
            this.dtpBefore = new System.Windows.Forms.DateTimePicker();
            this.lblBefore = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnOk.Location = new System.Drawing.Point(32, 117);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(87, 25);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // dtpAfter
            // 
            this.dtpAfter.CustomFormat = "ddd MM/dd/yyyy";
            this.dtpAfter.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpAfter.Location = new System.Drawing.Point(15, 35);
            this.dtpAfter.Name = "dtpAfter";
            this.dtpAfter.Size = new System.Drawing.Size(197, 23);
            this.dtpAfter.TabIndex = 1;
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(125, 117);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(87, 25);
            this.btnCancel.TabIndex = 0;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // lblAfter
            // 
            this.lblAfter.AutoSize = true;
            this.lblAfter.Location = new System.Drawing.Point(12, 13);
            this.lblAfter.Name = "lblAfter";
            this.lblAfter.Size = new System.Drawing.Size(191, 15);
            this.lblAfter.TabIndex = 2;
            this.lblAfter.Text = "Show tasks that start or finish after:";
            // 
            // dtpBefore
            // 
            this.dtpBefore.CustomFormat = "ddd MM/dd/yyyy";
            this.dtpBefore.Format = System.Windows.Forms.DateTimePickerFormat.Custom;
            this.dtpBefore.Location = new System.Drawing.Point(15, 82);
            this.dtpBefore.Name = "dtpBefore";
            this.dtpBefore.Size = new System.Drawing.Size(197, 23);
            this.dtpBefore.TabIndex = 1;
            // 
            // lblBefore
            // 
            this.lblBefore.AutoSize = true;
            this.lblBefore.Location = new System.Drawing.Point(12, 61);
            this.lblBefore.Name = "lblBefore";
            this.lblBefore.Size = new System.Drawing.Size(69, 15);
            this.lblBefore.TabIndex = 2;
            this.lblBefore.Text = "And before:";
            // 
            // DateRangeFilterEditor
            // 
            this.AcceptButton = this.btnOk;
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 15F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(222, 151);
            this.Controls.Add(this.lblBefore);
            this.Controls.Add(this.lblAfter);
            this.Controls.Add(this.dtpBefore);
            this.Controls.Add(this.dtpAfter);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DateRangeFilterEditor";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Date Range";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
