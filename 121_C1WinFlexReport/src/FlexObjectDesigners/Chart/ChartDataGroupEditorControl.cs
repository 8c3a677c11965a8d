/*
 * Edits one chart data group through a form: SetGroup stores the group and refreshes the UI, and
 * InternalUpdateUI copies the group's name, expressions, sort type and filter-out name into the
 * controls. When the user edits a control, its change goes through the base class to
 * InternalApplyChanges, which writes only the field tied to the control that raised it. A rename
 * also refreshes the script names of the four expression editors and raises GroupNameChanged so a
 * host can redraw its list. With no group set, the control is disabled and its fields are blanked.
 */
using C1.Win.FlexReport.Chart;
using System;
using System.Drawing;
using System.Windows.Forms;
namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
    [System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [SmartAssembly.Attributes.DoNotObfuscateType]
    internal class ChartDataGroupEditorControl : ChartEditorControl
    {
        /// <summary>
        /// Raised after a real rename of the group, so a host list can show the new name.
        /// </summary>
        public event EventHandler<EventArgs> GroupNameChanged;
        /// <summary>
        /// Text and expression editors commit on Validating, which WinForms raises when focus
        /// leaves, while the checkbox and combobox commit as soon as their value changes; all of
        /// them go to the base's OnEditorValueChanged.
        /// </summary>
        public ChartDataGroupEditorControl()
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(FlexDesigner.Strings), this, typeof(ChartDataGroupEditorControl));
            InitSortType();
            txtName.Validating += OnEditorValueChanged;
            chkFilterOut.CheckedChanged += OnEditorValueChanged;
            cmbSortType.SelectedIndexChanged += OnEditorValueChanged;
            txtFilterOut.Validating += OnEditorValueChanged;
            expFilterBy.Validating += OnEditorValueChanged;
            expGroupBy.Validating += OnEditorValueChanged;
            expLabelBy.Validating += OnEditorValueChanged;
            expSortBy.Validating += OnEditorValueChanged;
        }
        /// <summary>
        /// The order of these items is the mapping to ChartSortType: ascending is index 0,
        /// descending 1, original 2 and no sort 3, since both directions are plain int casts of
        /// SelectedIndex.
        /// </summary>
        private void InitSortType()
        {
            cmbSortType.Items.Add(FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.Combobox_InAscendingOrder);
            cmbSortType.Items.Add(FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.Combobox_InDescendingOrder);
            cmbSortType.Items.Add(FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.Combobox_InOriginalOrder);
            cmbSortType.Items.Add(FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.Combobox_DoesNotSort);
        }
        /// <summary>
        /// Needs a service provider before the expression editors can be used; it attaches the
        /// localized tooltips and passes the provider on to each expression editor.
        /// </summary>
        public override void Init(IServiceProvider provider)
        {
            base.Init(provider);
            Tooltip.SetToolTip(txtName, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_TextName);
            Tooltip.SetToolTip(expGroupBy, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ExpressionGroupBy);
            Tooltip.SetToolTip(expSortBy, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ExpressionSortBy);
            Tooltip.SetToolTip(expLabelBy, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ExpressionLabelBy);
            Tooltip.SetToolTip(expFilterBy, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ExpressionFilterBy);
            Tooltip.SetToolTip(txtFilterOut, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_TextFilterOut);
            Tooltip.SetToolTip(chkFilterOut, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_CheckboxFilterOut);
            Tooltip.SetToolTip(cmbSortType, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ComboboxSortType);
            expFilterBy.Init(provider);
            expGroupBy.Init(provider);
            expLabelBy.Init(provider);
            expSortBy.Init(provider);
        }
        /// <summary>
        /// Passing null clears and disables the form; the refresh uses false, so only the controls
        /// are reloaded from the group.
        /// </summary>
        public void SetGroup(ChartDataGroup group)
        {
            _group = group;
            UpdateUI(false);
        }
        protected override void InternalUpdateUI(bool refreshData)
        {
            base.InternalUpdateUI(refreshData);
            // Any change events raised while the controls are blanked reach InternalApplyChanges,
            // which returns at once because _group is null.
            if (_group == null)
            {
                Enabled = false;
                txtName.Text = "";
                txtFilterOut.Text = "";
                expFilterBy.Expression = "";
                expGroupBy.Expression = "";
                expLabelBy.Expression = "";
                expSortBy.Expression = "";
                chkFilterOut.Checked = false;
                cmbSortType.SelectedIndex = -1;
            }
            else
            {
                Enabled = true;
                txtName.Text = _group.Name;
                txtFilterOut.Text = _group.FilterOutName;
                expFilterBy.Expression = _group.FilterExpression;
                expGroupBy.Expression = _group.GroupExpression;
                expLabelBy.Expression = _group.LabelExpression;
                expSortBy.Expression = _group.SortExpression;
                // The checkbox state is derived, not stored: FilterOutName "Other" gives checked
                // with the text box enabled, while null or "" gives unchecked with it disabled.
                chkFilterOut.Checked = !string.IsNullOrEmpty(_group.FilterOutName);
                txtFilterOut.Enabled = chkFilterOut.Checked;
                cmbSortType.SelectedIndex = (int)_group.SortType;
                UpdateScriptNames();
            }
        }
        /// <summary>
        /// sender is the control that raised the change, and only the group field bound to it is
        /// written.
        /// </summary>
        protected override void InternalApplyChanges(object sender)
        {
            base.InternalApplyChanges(sender);
            if (_group == null)
                return;
            if (sender == txtName)
            {
                var oldValue = txtName.Text;
                // A Validating caused only by leaving the box with unchanged text writes nothing
                // and raises no event.
                if (_group.Name != oldValue)
                {
                    _group.Name = txtName.Text;
                    OnGroupNameChanged();
                }
            }
            else if (sender == expFilterBy)
            {
                _group.FilterExpression = expFilterBy.Expression;
            }
            else if (sender == expGroupBy)
            {
                _group.GroupExpression = expGroupBy.Expression;
            }
            else if (sender == expLabelBy)
            {
                _group.LabelExpression = expLabelBy.Expression;
            }
            else if (sender == expSortBy)
            {
                _group.SortExpression = expSortBy.Expression;
            }
            else if (sender == cmbSortType)
            {
                // Relies on the item order added in InitSortType matching ChartSortType values.
                _group.SortType = (ChartSortType)cmbSortType.SelectedIndex;
            }
            else if (sender == chkFilterOut || sender == txtFilterOut)
            {
                // Unchecking stores "" as FilterOutName but leaves the typed text in the box, so
                // checking again writes that text back.
                txtFilterOut.Enabled = chkFilterOut.Checked;
                _group.FilterOutName = chkFilterOut.Checked ? txtFilterOut.Text : "";
            }
        }
        /// <summary>
        /// Height ends 10 pixels under the filter-out text box; with the designer layout that is
        /// 355 + 21 + 10 = 386, and the proposed width is kept.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            int height = txtFilterOut.Bottom + 10;
            return new Size(proposedSize.Width, height);
        }
        /// <summary>
        /// The group name is appended in parentheses: Name "Sales" gives "GroupFilter (Sales)",
        /// "Group (Sales)" and so on, while an empty name gives the bare prefixes.
        /// </summary>
        private void UpdateScriptNames()
        {
            var txt = String.IsNullOrEmpty(_group.Name) ? "" : " (" + _group.Name + ")";
            expFilterBy.ScriptName = "GroupFilter" + txt;
            expGroupBy.ScriptName = "Group" + txt;
            expLabelBy.ScriptName = "GroupLabel" + txt;
            expSortBy.ScriptName = "GroupSort" + txt;
        }
        /// <summary>
        /// Skipped while the base's Updating flag is set, so loading a group into the form does not
        /// count as a rename.
        /// </summary>
        private void OnGroupNameChanged()
        {
            if (Updating)
                return;
            UpdateScriptNames();
            if (GroupNameChanged != null)
                GroupNameChanged(this, new EventArgs());
        }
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
            this.lblName = new System.Windows.Forms.Label();
            this.txtName = new System.Windows.Forms.TextBox();
            this.lblGroupBy = new System.Windows.Forms.Label();
            this.expGroupBy = new ExpressionEditorControl();
            this.expSortBy = new ExpressionEditorControl();
            this.lblSortBy = new System.Windows.Forms.Label();
            this.expLabelBy = new ExpressionEditorControl();
            this.lblLabelBy = new System.Windows.Forms.Label();
            this.expFilterBy = new ExpressionEditorControl();
            this.lblFilterBy = new System.Windows.Forms.Label();
            this.lblSortType = new System.Windows.Forms.Label();
            this.txtFilterOut = new System.Windows.Forms.TextBox();
            this.chkFilterOut = new System.Windows.Forms.CheckBox();
            this.cmbSortType = new System.Windows.Forms.ComboBox();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // lblName
            // 
            this.lblName.AutoSize = true;
            this.lblName.Location = new System.Drawing.Point(8, 17);
            this.lblName.Name = "lblName";
            this.lblName.Size = new System.Drawing.Size(35, 12);
            this.lblName.TabIndex = 0;
            this.lblName.Text = "Name:";
            // 
            // txtName
            // 
            this.txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtName.Location = new System.Drawing.Point(10, 32);
            this.txtName.Name = "txtName";
            this.txtName.Size = new System.Drawing.Size(408, 21);
            this.txtName.TabIndex = 1;
            // 
            // lblGroupBy
            // 
            this.lblGroupBy.AutoSize = true;
            this.lblGroupBy.Location = new System.Drawing.Point(8, 79);
            this.lblGroupBy.Name = "lblGroupBy";
            this.lblGroupBy.Size = new System.Drawing.Size(59, 12);
            this.lblGroupBy.TabIndex = 2;
            this.lblGroupBy.Text = "Group By:";
            // 
            // expGroupBy
            // 
            this.expGroupBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expGroupBy.Location = new System.Drawing.Point(10, 94);
            this.expGroupBy.Name = "expGroupBy";
            this.expGroupBy.Size = new System.Drawing.Size(408, 22);
            this.expGroupBy.TabIndex = 3;
            // 
            // expSortBy
            // 
            this.expSortBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expSortBy.Location = new System.Drawing.Point(10, 191);
            this.expSortBy.Name = "expSortBy";
            this.expSortBy.Size = new System.Drawing.Size(408, 22);
            this.expSortBy.TabIndex = 7;
            // 
            // lblSortBy
            // 
            this.lblSortBy.AutoSize = true;
            this.lblSortBy.Location = new System.Drawing.Point(8, 176);
            this.lblSortBy.Name = "lblSortBy";
            this.lblSortBy.Size = new System.Drawing.Size(53, 12);
            this.lblSortBy.TabIndex = 6;
            this.lblSortBy.Text = "Sort By:";
            // 
            // expLabelBy
            // 
            this.expLabelBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expLabelBy.Location = new System.Drawing.Point(10, 144);
            this.expLabelBy.Name = "expLabelBy";
            this.expLabelBy.Size = new System.Drawing.Size(408, 22);
            this.expLabelBy.TabIndex = 5;
            // 
            // lblLabelBy
            // 
            this.lblLabelBy.AutoSize = true;
            this.lblLabelBy.Location = new System.Drawing.Point(8, 129);
            this.lblLabelBy.Name = "lblLabelBy";
            this.lblLabelBy.Size = new System.Drawing.Size(59, 12);
            this.lblLabelBy.TabIndex = 4;
            this.lblLabelBy.Text = "Label by:";
            // 
            // expFilterBy
            // 
            this.expFilterBy.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.expFilterBy.Location = new System.Drawing.Point(10, 293);
            this.expFilterBy.Name = "expFilterBy";
            this.expFilterBy.Size = new System.Drawing.Size(408, 22);
            this.expFilterBy.TabIndex = 11;
            // 
            // lblFilterBy
            // 
            this.lblFilterBy.AutoSize = true;
            this.lblFilterBy.Location = new System.Drawing.Point(8, 278);
            this.lblFilterBy.Name = "lblFilterBy";
            this.lblFilterBy.Size = new System.Drawing.Size(65, 12);
            this.lblFilterBy.TabIndex = 10;
            this.lblFilterBy.Text = "Filter By:";
            // 
            // lblSortType
            // 
            this.lblSortType.AutoSize = true;
            this.lblSortType.Location = new System.Drawing.Point(8, 226);
            this.lblSortType.Name = "lblSortType";
            this.lblSortType.Size = new System.Drawing.Size(65, 12);
            this.lblSortType.TabIndex = 8;
            this.lblSortType.Text = "Sort Type:";
            // 
            // txtFilterOut
            // 
            this.txtFilterOut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFilterOut.Location = new System.Drawing.Point(10, 355);
            this.txtFilterOut.Name = "txtFilterOut";
            this.txtFilterOut.Size = new System.Drawing.Size(408, 21);
            this.txtFilterOut.TabIndex = 13;
            // 
            // chkFilterOut
            // 
            this.chkFilterOut.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.chkFilterOut.AutoSize = true;
            this.chkFilterOut.Location = new System.Drawing.Point(10, 333);
            this.chkFilterOut.Name = "chkFilterOut";
            this.chkFilterOut.Size = new System.Drawing.Size(192, 16);
            this.chkFilterOut.TabIndex = 12;
            this.chkFilterOut.Text = "Keep filtered out groups in:";
            this.chkFilterOut.UseVisualStyleBackColor = true;
            // 
            // cmbSortType
            // 
            this.cmbSortType.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.cmbSortType.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cmbSortType.FormattingEnabled = true;
            this.cmbSortType.Location = new System.Drawing.Point(10, 241);
            this.cmbSortType.Name = "cmbSortType";
            this.cmbSortType.Size = new System.Drawing.Size(408, 20);
            this.cmbSortType.TabIndex = 9;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.lblName);
            this.groupBox1.Controls.Add(this.cmbSortType);
            this.groupBox1.Controls.Add(this.txtName);
            this.groupBox1.Controls.Add(this.chkFilterOut);
            this.groupBox1.Controls.Add(this.lblGroupBy);
            this.groupBox1.Controls.Add(this.txtFilterOut);
            this.groupBox1.Controls.Add(this.expGroupBy);
            this.groupBox1.Controls.Add(this.lblSortType);
            this.groupBox1.Controls.Add(this.lblSortBy);
            this.groupBox1.Controls.Add(this.expFilterBy);
            this.groupBox1.Controls.Add(this.expSortBy);
            this.groupBox1.Controls.Add(this.lblFilterBy);
            this.groupBox1.Controls.Add(this.lblLabelBy);
            this.groupBox1.Controls.Add(this.expLabelBy);
            this.groupBox1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.groupBox1.Location = new System.Drawing.Point(0, 0);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(428, 393);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // ChartDataGroupEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Name = "ChartDataGroupEditorControl";
            this.Size = new System.Drawing.Size(428, 393);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        private System.ComponentModel.IContainer components;

        ChartDataGroup _group;//存储图表column分组数据的类
        private System.Windows.Forms.Label lblName;
        private System.Windows.Forms.TextBox txtName;
        private System.Windows.Forms.Label lblGroupBy;
        private ExpressionEditorControl expGroupBy;
        private ExpressionEditorControl expSortBy;
        private System.Windows.Forms.Label lblSortBy;
        private ExpressionEditorControl expLabelBy;
        private System.Windows.Forms.Label lblLabelBy;
        private ExpressionEditorControl expFilterBy;
        private System.Windows.Forms.Label lblFilterBy;
        private System.Windows.Forms.Label lblSortType;
        private System.Windows.Forms.TextBox txtFilterOut;
        private System.Windows.Forms.CheckBox chkFilterOut;
        private System.Windows.Forms.ComboBox cmbSortType;
        private System.Windows.Forms.GroupBox groupBox1;
    }
}
