/*
 * Edits one chart data group through a name box, four expression editors, a sort-type combo and a
 * "filter out" checkbox with its text box. SetGroup stores the group and calls UpdateUI, and
 * InternalUpdateUI copies the group's values into the controls, or clears and disables them all
 * when there is no group. InternalApplyChanges looks at which control sent the change and writes
 * back only that control's value. A name change also renames the expression editors' scripts and
 * raises GroupNameChanged. Init must receive the service provider before the expression editors
 * are used.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	using Chart = C1.Win.FlexReport.Chart;

	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	internal class ChartDataGroupEditorControl : ChartEditorControl
	{
		/// <summary>
		/// Group being edited. Null means nothing is selected: the controls are cleared and
		/// disabled, and InternalApplyChanges writes nothing.
		/// </summary>
		private Chart.ChartDataGroup _group;

		private System.ComponentModel.IContainer components;
		private Label lblName;
		private TextBox txtName;
		private Label lblGroupBy;
		private ExpressionEditorControl expGroupBy;
		private ExpressionEditorControl expSortBy;
		private Label lblSortBy;
		private ExpressionEditorControl expLabelBy;
		private Label lblLabelBy;
		private ExpressionEditorControl expFilterBy;
		private Label lblFilterBy;
		private Label lblSortType;
		private TextBox txtFilterOut;
		private CheckBox chkFilterOut;
		private ComboBox cmbSortType;
		private GroupBox groupBox1;

		/// <summary>
		/// Raised only after the group's Name was really changed from txtName, so a host can
		/// refresh the captions it shows for the group.
		/// </summary>
		public event EventHandler<EventArgs> GroupNameChanged;

		public ChartDataGroupEditorControl()
		{
			InitializeComponent();

            // localize control
            Localization.StringsManager.LocalizeControl(typeof(FlexDesigner.Strings), this, typeof(ChartDataGroupEditorControl));

			// Item order matters: the selected index is cast straight to and from ChartSortType.
			// Index 0 is ascending, 1 descending, 2 original order and 3 no sorting, so the enum's
			// numeric values must follow this order.
			this.InitSortType();

			// Text boxes and expression editors commit on Validating, when focus leaves them. The
			// checkbox and combo commit as soon as their value changes.
			txtName.Validating += OnEditorValueChanged;
			chkFilterOut.CheckedChanged += OnEditorValueChanged;
			cmbSortType.SelectedIndexChanged += OnEditorValueChanged;
			txtFilterOut.Validating += OnEditorValueChanged;
			expFilterBy.Validating += OnEditorValueChanged;
			expGroupBy.Validating += OnEditorValueChanged;
			expLabelBy.Validating += OnEditorValueChanged;
			expSortBy.Validating += OnEditorValueChanged;
		}

		private void InitSortType()
		{
			cmbSortType.Items.Add(FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.Combobox_InAscendingOrder);
			cmbSortType.Items.Add(FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.Combobox_InDescendingOrder);
			cmbSortType.Items.Add(FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.Combobox_InOriginalOrder);
			cmbSortType.Items.Add(FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.Combobox_DoesNotSort);
		}

		public override void Init(IServiceProvider provider)
		{
			base.Init(provider);

            #region tool tips

            Tooltip.SetToolTip(this.txtName, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_TextName);

            Tooltip.SetToolTip(this.expGroupBy, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ExpressionGroupBy);
            Tooltip.SetToolTip(this.expSortBy, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ExpressionSortBy);
            Tooltip.SetToolTip(this.expLabelBy, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ExpressionLabelBy);
            Tooltip.SetToolTip(this.expFilterBy, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ExpressionFilterBy);

            Tooltip.SetToolTip(this.txtFilterOut, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_TextFilterOut);
            Tooltip.SetToolTip(this.chkFilterOut, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_CheckboxFilterOut);

            Tooltip.SetToolTip(this.cmbSortType, FlexDesigner.Strings.FieldDesigners.ChartField.DataGroupEditor.ToolTip_ComboboxSortType);
            
            #endregion
            
            // Each expression editor gets the same provider as this control.
            this.expFilterBy.Init(provider);
			this.expGroupBy.Init(provider);
			this.expLabelBy.Init(provider);
			this.expSortBy.Init(provider);
		}

		/// <summary>
		/// A null group is accepted; it puts the editor into its disabled, empty state.
		/// </summary>
		public void SetGroup(Chart.ChartDataGroup group)
		{
			_group = group;
			UpdateUI(false);
		}

		protected override void InternalUpdateUI(bool refreshData)
		{
			base.InternalUpdateUI(refreshData);
			if (_group == null)
			{
				this.Enabled = false;

				this.txtName.Text = "";
				this.txtFilterOut.Text = "";

				this.expFilterBy.Expression = "";
				this.expGroupBy.Expression = "";
				this.expLabelBy.Expression = "";
				this.expSortBy.Expression = "";

				this.chkFilterOut.Checked = false;

				// -1 leaves the combo with no selection instead of showing a stale sort type.
				this.cmbSortType.SelectedIndex = -1;
				return;
			}

			this.Enabled = true;

			this.txtName.Text = _group.Name;
			this.txtFilterOut.Text = _group.FilterOutName;

			this.expFilterBy.Expression = _group.FilterExpression;
			this.expGroupBy.Expression = _group.GroupExpression;
			this.expLabelBy.Expression = _group.LabelExpression;
			this.expSortBy.Expression = _group.SortExpression;

			// The checkbox is derived rather than stored: a FilterOutName of "Others" checks it
			// and enables the text box, while null or "" leaves it unchecked and the text box
			// disabled.
			this.chkFilterOut.Checked = !String.IsNullOrEmpty(_group.FilterOutName);
			this.txtFilterOut.Enabled = this.chkFilterOut.Checked;

			this.cmbSortType.SelectedIndex = (int)_group.SortType;

			// Only reached with a non-null group, which UpdateScriptNames dereferences.
			UpdateScriptNames();
		}

		protected override void InternalApplyChanges(object sender)
		{
			base.InternalApplyChanges(sender);

			if (_group == null)
				return;

			// Dispatch is by sender, so one edit touches only its own property. A sender that
			// matches no branch changes nothing.
			if (sender == txtName)
			{
				string oldName = txtName.Text;

				// Leaving the name box without editing gives the same text, so no rename happens
				// and no event is raised.
				if (_group.Name != oldName)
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
				_group.SortType = (Chart.ChartSortType)cmbSortType.SelectedIndex;
			}
			else if (sender == chkFilterOut || sender == txtFilterOut)
			{
				this.txtFilterOut.Enabled = this.chkFilterOut.Checked;
				// Unchecking stores "" while the typed text stays in the box. On the next refresh,
				// "" reads back as unchecked.
				_group.FilterOutName = this.chkFilterOut.Checked ? txtFilterOut.Text : "";
			}
		}

		public override Size GetPreferredSize(Size proposedSize)
		{
			// Height reaches the bottom of the last control plus a 10-pixel margin; the proposed
			// width is kept.
			int h = this.txtFilterOut.Bottom + 10;
			return new Size(proposedSize.Width, h);
		}

		private void UpdateScriptNames()
		{
			// For a group named "Region" the editors get "Group (Region)", "GroupSort (Region)"
			// and so on. An empty or null name gives the bare prefixes, such as "Group".
			string name = String.IsNullOrEmpty(_group.Name) ? "" : " (" + _group.Name + ")";
			expFilterBy.ScriptName = "GroupFilter" + name;
			expGroupBy.ScriptName = "Group" + name;
			expLabelBy.ScriptName = "GroupLabel" + name;
			expSortBy.ScriptName = "GroupSort" + name;
		}

		private void OnGroupNameChanged()
		{
			// While the inherited Updating flag is set, both the script rename and the
			// notification are skipped.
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
			this.lblName = new Label();
			this.txtName = new TextBox();
			this.lblGroupBy = new Label();
			this.expGroupBy = new ExpressionEditorControl();
			this.expSortBy = new ExpressionEditorControl();
			this.lblSortBy = new Label();
			this.expLabelBy = new ExpressionEditorControl();
			this.lblLabelBy = new Label();
			this.expFilterBy = new ExpressionEditorControl();
			this.lblFilterBy = new Label();
			this.lblSortType = new Label();
			this.txtFilterOut = new TextBox();
			this.chkFilterOut = new CheckBox();
			this.cmbSortType = new ComboBox();
			this.groupBox1 = new GroupBox();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblName
			// 
			this.lblName.AutoSize = true;
			this.lblName.Location = new Point(8, 17);
			this.lblName.Name = "lblName";
			this.lblName.Size = new Size(35, 12);
			this.lblName.TabIndex = 0;
			this.lblName.Text = "Name:";
			// 
			// txtName
			// 
			this.txtName.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtName.Location = new Point(10, 32);
			this.txtName.Name = "txtName";
			this.txtName.Size = new Size(408, 21);
			this.txtName.TabIndex = 1;
			// 
			// lblGroupBy
			// 
			this.lblGroupBy.AutoSize = true;
			this.lblGroupBy.Location = new Point(8, 79);
			this.lblGroupBy.Name = "lblGroupBy";
			this.lblGroupBy.Size = new Size(59, 12);
			this.lblGroupBy.TabIndex = 2;
			this.lblGroupBy.Text = "Group By:";
			// 
			// expGroupBy
			// 
			this.expGroupBy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.expGroupBy.Location = new Point(10, 94);
			this.expGroupBy.Name = "expGroupBy";
			this.expGroupBy.Size = new Size(408, 22);
			this.expGroupBy.TabIndex = 3;
			// 
			// expSortBy
			// 
			this.expSortBy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.expSortBy.Location = new Point(10, 191);
			this.expSortBy.Name = "expSortBy";
			this.expSortBy.Size = new Size(408, 22);
			this.expSortBy.TabIndex = 7;
			// 
			// lblSortBy
			// 
			this.lblSortBy.AutoSize = true;
			this.lblSortBy.Location = new Point(8, 176);
			this.lblSortBy.Name = "lblSortBy";
			this.lblSortBy.Size = new Size(53, 12);
			this.lblSortBy.TabIndex = 6;
			this.lblSortBy.Text = "Sort By:";
			// 
			// expLabelBy
			// 
			this.expLabelBy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.expLabelBy.Location = new Point(10, 144);
			this.expLabelBy.Name = "expLabelBy";
			this.expLabelBy.Size = new Size(408, 22);
			this.expLabelBy.TabIndex = 5;
			// 
			// lblLabelBy
			// 
			this.lblLabelBy.AutoSize = true;
			this.lblLabelBy.Location = new Point(8, 129);
			this.lblLabelBy.Name = "lblLabelBy";
			this.lblLabelBy.Size = new Size(59, 12);
			this.lblLabelBy.TabIndex = 4;
			this.lblLabelBy.Text = "Label by:";
			// 
			// expFilterBy
			// 
			this.expFilterBy.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.expFilterBy.Location = new Point(10, 293);
			this.expFilterBy.Name = "expFilterBy";
			this.expFilterBy.Size = new Size(408, 22);
			this.expFilterBy.TabIndex = 11;
			// 
			// lblFilterBy
			// 
			this.lblFilterBy.AutoSize = true;
			this.lblFilterBy.Location = new Point(8, 278);
			this.lblFilterBy.Name = "lblFilterBy";
			this.lblFilterBy.Size = new Size(65, 12);
			this.lblFilterBy.TabIndex = 10;
			this.lblFilterBy.Text = "Filter By:";
			// 
			// lblSortType
			// 
			this.lblSortType.AutoSize = true;
			this.lblSortType.Location = new Point(8, 226);
			this.lblSortType.Name = "lblSortType";
			this.lblSortType.Size = new Size(65, 12);
			this.lblSortType.TabIndex = 8;
			this.lblSortType.Text = "Sort Type:";
			// 
			// txtFilterOut
			// 
			this.txtFilterOut.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.txtFilterOut.Location = new Point(10, 355);
			this.txtFilterOut.Name = "txtFilterOut";
			this.txtFilterOut.Size = new Size(408, 21);
			this.txtFilterOut.TabIndex = 13;
			// 
			// chkFilterOut
			// 
			this.chkFilterOut.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.chkFilterOut.AutoSize = true;
			this.chkFilterOut.Location = new Point(10, 333);
			this.chkFilterOut.Name = "chkFilterOut";
			this.chkFilterOut.Size = new Size(192, 16);
			this.chkFilterOut.TabIndex = 12;
			this.chkFilterOut.Text = "Keep filtered out groups in:";
			this.chkFilterOut.UseVisualStyleBackColor = true;
			// 
			// cmbSortType
			// 
			this.cmbSortType.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
			this.cmbSortType.DropDownStyle = ComboBoxStyle.DropDownList;
			this.cmbSortType.FormattingEnabled = true;
			this.cmbSortType.Location = new Point(10, 241);
			this.cmbSortType.Name = "cmbSortType";
			this.cmbSortType.Size = new Size(408, 20);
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
			this.groupBox1.Dock = DockStyle.Fill;
			this.groupBox1.Location = new Point(0, 0);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new Size(428, 393);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// ChartDataGroupEditorControl
			// 
			this.AutoScaleDimensions = new SizeF(6F, 12F);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.Controls.Add(this.groupBox1);
			this.Name = "ChartDataGroupEditorControl";
			this.Size = new Size(428, 393);
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);
		}
	}
}
