/*
 * Implements the designer drop-down dialog that edits a FenleVelOutlineView's appearance.
 * RefreshControlsValues copies the control's current properties into the editors. Each editor's
 * change handler writes its value back through SetValue, naming the target property as a string.
 * RefreshControlsState enables the reset link while any edited property differs from what the
 * reset handler restores. The reset handler wraps all of its assignments in a single
 * OnComponentChanging/OnComponentChanged pair and then calls FullRefresh.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// Dialog for FenleVelOutlineView appearance design.
	/// </summary>
	[
	Obfuscation(Exclude=true, ApplyToMembers=true),
	DoNotObfuscateType
	]
	internal class OutlineViewAppearanceForm : DropDownFormBase
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Localization runs after InitializeComponent, so the controls it translates already
		/// exist.
		/// </summary>
		public OutlineViewAppearanceForm():base()
		{
			InitializeComponent();
			m_pbxImage.Image = FenleVelDesignerBase.s_imagePreviewPaneAppearance;
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, this.GetType());
		}

		/// <summary>
		/// This assumes the base form was opened on a FenleVelOutlineView; any other control would
		/// fail this cast.
		/// </summary>
		public FenleVelOutlineView Control {get {return (FenleVelOutlineView)base.Control;}}

		/// <summary>
		/// Each term mirrors one assignment in m_lblResetToDefault_LinkClicked, so a property added
		/// to the reset also needs a term here. Font and RightToLeft are compared against the
		/// parent's values, which assumes the control has a Parent.
		/// </summary>
		protected override void RefreshControlsState()
		{
			this.m_lblResetToDefault.Enabled = Control.ShouldSerializeForeColor() ||
				Control.ShouldSerializeBackColor() ||
				Control.ShouldSerializeLineColor() ||
				Control.ExpandTree ||
				Control.ShouldSerializeItemHeight() ||
				Control.ShouldSerializeIndent() ||
				!Control.ShowLines ||
				!Control.ShowPlusMinus ||
				!Control.ShowRootLines ||
				Control.Font != Control.Parent.Font ||
				Control.BorderStyle != System.Windows.Forms.BorderStyle.Fixed3D ||
				Control.RightToLeft != Control.Parent.RightToLeft ||
				Control.RightToLeftLayout;
		}

		protected override void RefreshControlsValues()
		{
			base.RefreshControlsValues();

			this.m_cpikForeColor.Value = Control.ForeColor;
			this.m_cpikBackColor.Value = Control.BackColor;
			this.m_cpikLineColor.Value = Control.LineColor;
			// The checkbox reflects whether the first node is expanded, not the ExpandTree
			// property. An empty tree (Count 0) shows unchecked.
			this.m_chkExpandTree.Checked = (Control.Nodes.Count > 0) && (Control.Nodes[0].IsExpanded);

			// NumericUpDown.Value throws when given a value outside Minimum..Maximum.
			// InitializeComponent sets no bounds, so the default 0..100 applies; for example, an
			// ItemHeight of 120 would throw here.
			this.m_numItemHeight.Value = Control.ItemHeight;
			this.m_numIndent.Value = Control.Indent;
			this.m_chkShowLines.Checked = Control.ShowLines;
			this.m_chkShowPlusMinus.Checked = Control.ShowPlusMinus;
			this.m_chkShowRootLines.Checked = Control.ShowRootLines;

			this.m_fpikFont.Value = Control.Font;
			EnumValue_ComboInit(Control, this.m_cmbBorder, typeof(BorderStyle), "BorderStyle");
			EnumValue_ComboInit(Control, this.m_cmbRightToLeft, typeof(RightToLeft), "RightToLeft");

			this.m_chkRightToLeftLayout.Checked = Control.RightToLeftLayout;
		}

		#region Event handlers (private)
		private void m_lblResetToDefault_LinkClicked(object sender, System.Windows.Forms.LinkLabelLinkClickedEventArgs e)
		{
			// While UpdateLocked is set, the link click changes nothing.
			if(UpdateLocked)
				return;
			// If the change service rejects the change by throwing, its message is shown and no
			// property is touched.
			try{Designer.ComponentChangeService.OnComponentChanging(Control, null);}
			catch(Exception ex){MessageBox.Show(ex.Message); return;}

			//NOTE: reset to default:
			Control.ResetForeColor();
			Control.ResetBackColor();
			Control.ResetLineColor();
			Control.ExpandTree = false;

			Control.ResetItemHeight();
			Control.ResetIndent();
			Control.ShowLines = true;
			Control.ShowPlusMinus = true;
			Control.ShowRootLines = true;

			// A null Font makes the control use its parent's font again, which is what
			// RefreshControlsState compares against.
			Control.Font = null;
			Control.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			// Inherit takes the parent's RightToLeft, matching the comparison in
			// RefreshControlsState.
			Control.RightToLeft = RightToLeft.Inherit;
			Control.RightToLeftLayout = false;
			// Closing the pair after every reset lets the designer record all of these property
			// changes as one change.
			Designer.ComponentChangeService.OnComponentChanged(Control, null, null, null);

			FullRefresh();
		}

		private void m_cpikBackColor_ValueChanged(object sender, System.EventArgs e)
		{
			// The name passed to SetValue must match the FenleVelOutlineView property name
			// exactly, because it is a string.
			SetValue("BackColor", this.m_cpikBackColor.Value);
		}

		private void m_cpikForeColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("ForeColor", this.m_cpikForeColor.Value);
		}

		private void m_cpikLineColor_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("LineColor", this.m_cpikLineColor.Value);
		}

		private void m_fpikFont_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("Font", this.m_fpikFont.Value);
		}

		private void m_cmbBorder_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			// The selected item is passed as it stands, so the combo must hold values of the
			// BorderStyle enum as filled by EnumValue_ComboInit.
			SetValue("BorderStyle", this.m_cmbBorder.SelectedItem);
		}

		private void m_numItemHeight_ValueChanged(object sender, System.EventArgs e)
		{
			// The decimal is cast to int, which drops any fraction; with no DecimalPlaces set, the
			// editor only produces whole numbers.
			SetValue("ItemHeight", (int)this.m_numItemHeight.Value);
		}

		private void m_cmbRightToLeft_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			SetValue("RightToLeft", this.m_cmbRightToLeft.SelectedItem);
		}

		private void m_chkRightToLeftLayout_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("RightToLeftLayout", this.m_chkRightToLeftLayout.Checked);
		}

		private void m_numIndent_ValueChanged(object sender, System.EventArgs e)
		{
			SetValue("Indent", (int)this.m_numIndent.Value);
		}

		private void m_chkShowLines_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("ShowLines", this.m_chkShowLines.Checked);
		}

		private void m_chkShowPlusMinus_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("ShowPlusMinus", this.m_chkShowPlusMinus.Checked);
		}

		private void m_chkShowRootLines_CheckedChanged(object sender, System.EventArgs e)
		{
			SetValue("ShowRootLines", this.m_chkShowRootLines.Checked);
		}

		private void m_chkExpandTree_CheckedChanged(object sender, System.EventArgs e)
		{
			// This writes the ExpandTree property, while RefreshControlsValues reads the checkbox
			// state back from the first node's IsExpanded.
			SetValue("ExpandTree", this.m_chkExpandTree.Checked);
		}
		#endregion
		
		#region Disposing

		/// <summary>
		/// Disposes the owned container only on an explicit dispose, then lets the base form
		/// release the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		#endregion
		
		#region Component Designer generated code

		/// <summary>
		/// Builds three group boxes (colors, tree, miscellaneous) inside the base form's content
		/// panel and hooks each editor to its handler above. Both numeric editors start at 1.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_grpPagesPaddingSmall = new System.Windows.Forms.GroupBox();
			this.m_cpikBackColor = new C1.Util.Design.ColorPicker();
			this.label2 = new System.Windows.Forms.Label();
			this.label6 = new System.Windows.Forms.Label();
			this.label3 = new System.Windows.Forms.Label();
			this.m_cpikLineColor = new C1.Util.Design.ColorPicker();
			this.m_cpikForeColor = new C1.Util.Design.ColorPicker();
			this.m_lblPagesPaddingSmallHorizontal = new System.Windows.Forms.Label();
			this.m_numItemHeight = new System.Windows.Forms.NumericUpDown();
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_chkRightToLeftLayout = new System.Windows.Forms.CheckBox();
			this.m_fpikFont = new C1.Util.Design.FontPicker();
			this.m_cmbRightToLeft = new System.Windows.Forms.ComboBox();
			this.m_cmbBorder = new System.Windows.Forms.ComboBox();
			this.label4 = new System.Windows.Forms.Label();
			this.label5 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.m_chkShowRootLines = new System.Windows.Forms.CheckBox();
			this.m_chkShowPlusMinus = new System.Windows.Forms.CheckBox();
			this.m_chkShowLines = new System.Windows.Forms.CheckBox();
			this.label7 = new System.Windows.Forms.Label();
			this.m_numIndent = new System.Windows.Forms.NumericUpDown();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.m_chkExpandTree = new System.Windows.Forms.CheckBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
			this.m_grpPagesPaddingSmall.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numItemHeight)).BeginInit();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numIndent)).BeginInit();
			this.groupBox2.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size(298, 23);
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add(this.groupBox2);
			this.m_pnlContent.Controls.Add(this.groupBox1);
			this.m_pnlContent.Controls.Add(this.m_lblResetToDefault);
			this.m_pnlContent.Controls.Add(this.m_grpPagesPaddingSmall);
			this.m_pnlContent.Size = new System.Drawing.Size(298, 391);
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size(258, 17);
			this.m_lblFormCaption.TabIndex = 0;
			this.m_lblFormCaption.Text = "Appearance";
			// 
			// m_grpPagesPaddingSmall
			// 
			this.m_grpPagesPaddingSmall.Controls.Add(this.m_cpikBackColor);
			this.m_grpPagesPaddingSmall.Controls.Add(this.label2);
			this.m_grpPagesPaddingSmall.Controls.Add(this.label6);
			this.m_grpPagesPaddingSmall.Controls.Add(this.label3);
			this.m_grpPagesPaddingSmall.Controls.Add(this.m_cpikLineColor);
			this.m_grpPagesPaddingSmall.Controls.Add(this.m_cpikForeColor);
			this.m_grpPagesPaddingSmall.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpPagesPaddingSmall.Location = new System.Drawing.Point(12, 6);
			this.m_grpPagesPaddingSmall.Name = "m_grpPagesPaddingSmall";
			this.m_grpPagesPaddingSmall.Size = new System.Drawing.Size(274, 100);
			this.m_grpPagesPaddingSmall.TabIndex = 0;
			this.m_grpPagesPaddingSmall.TabStop = false;
			this.m_grpPagesPaddingSmall.Text = "Colors";
			// 
			// m_cpikBackColor
			// 
			this.m_cpikBackColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpikBackColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpikBackColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpikBackColor.FormattingEnabled = true;
			this.m_cpikBackColor.Location = new System.Drawing.Point(116, 19);
			this.m_cpikBackColor.Name = "m_cpikBackColor";
			this.m_cpikBackColor.Size = new System.Drawing.Size(152, 21);
			this.m_cpikBackColor.TabIndex = 1;
			this.m_cpikBackColor.ValueChanged += new System.EventHandler(this.m_cpikBackColor_ValueChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 22);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(94, 13);
			this.label2.TabIndex = 0;
			this.label2.Text = "Background color:";
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(6, 76);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(56, 13);
			this.label6.TabIndex = 4;
			this.label6.Text = "Line color:";
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(6, 49);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(57, 13);
			this.label3.TabIndex = 2;
			this.label3.Text = "Text color:";
			// 
			// m_cpikLineColor
			// 
			this.m_cpikLineColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpikLineColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpikLineColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpikLineColor.FormattingEnabled = true;
			this.m_cpikLineColor.Location = new System.Drawing.Point(116, 73);
			this.m_cpikLineColor.Name = "m_cpikLineColor";
			this.m_cpikLineColor.Size = new System.Drawing.Size(152, 21);
			this.m_cpikLineColor.TabIndex = 5;
			this.m_cpikLineColor.ValueChanged += new System.EventHandler(this.m_cpikLineColor_ValueChanged);
			// 
			// m_cpikForeColor
			// 
			this.m_cpikForeColor.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpikForeColor.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_cpikForeColor.EditorStyle = C1.Util.Design.ColorPicker.EditorStyleEnum.Office;
			this.m_cpikForeColor.FormattingEnabled = true;
			this.m_cpikForeColor.Location = new System.Drawing.Point(116, 46);
			this.m_cpikForeColor.Name = "m_cpikForeColor";
			this.m_cpikForeColor.Size = new System.Drawing.Size(152, 21);
			this.m_cpikForeColor.TabIndex = 3;
			this.m_cpikForeColor.ValueChanged += new System.EventHandler(this.m_cpikForeColor_ValueChanged);
			// 
			// m_lblPagesPaddingSmallHorizontal
			// 
			this.m_lblPagesPaddingSmallHorizontal.AutoSize = true;
			this.m_lblPagesPaddingSmallHorizontal.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblPagesPaddingSmallHorizontal.Location = new System.Drawing.Point(6, 39);
			this.m_lblPagesPaddingSmallHorizontal.Name = "m_lblPagesPaddingSmallHorizontal";
			this.m_lblPagesPaddingSmallHorizontal.Size = new System.Drawing.Size(62, 13);
			this.m_lblPagesPaddingSmallHorizontal.TabIndex = 1;
			this.m_lblPagesPaddingSmallHorizontal.Text = "Item height:";
			// 
			// m_numItemHeight
			// 
			this.m_numItemHeight.Location = new System.Drawing.Point(68, 37);
			this.m_numItemHeight.Name = "m_numItemHeight";
			this.m_numItemHeight.Size = new System.Drawing.Size(60, 20);
			this.m_numItemHeight.TabIndex = 2;
			this.m_numItemHeight.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_numItemHeight.ValueChanged += new System.EventHandler(this.m_numItemHeight_ValueChanged);
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point(9, 372);
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size(131, 13);
			this.m_lblResetToDefault.TabIndex = 3;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lblResetToDefault_LinkClicked);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.m_chkRightToLeftLayout);
			this.groupBox1.Controls.Add(this.m_fpikFont);
			this.groupBox1.Controls.Add(this.m_cmbRightToLeft);
			this.groupBox1.Controls.Add(this.m_cmbBorder);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 247);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(274, 122);
			this.groupBox1.TabIndex = 2;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Miscellaneous";
			// 
			// m_chkRightToLeftLayout
			// 
			this.m_chkRightToLeftLayout.AutoSize = true;
			this.m_chkRightToLeftLayout.Location = new System.Drawing.Point(116, 100);
			this.m_chkRightToLeftLayout.Name = "m_chkRightToLeftLayout";
			this.m_chkRightToLeftLayout.Size = new System.Drawing.Size(111, 17);
			this.m_chkRightToLeftLayout.TabIndex = 6;
			this.m_chkRightToLeftLayout.Text = "Right to left layout";
			this.m_chkRightToLeftLayout.UseVisualStyleBackColor = true;
			this.m_chkRightToLeftLayout.CheckedChanged += new System.EventHandler(this.m_chkRightToLeftLayout_CheckedChanged);
			// 
			// m_fpikFont
			// 
			this.m_fpikFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_fpikFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.m_fpikFont.FormattingEnabled = true;
			this.m_fpikFont.Location = new System.Drawing.Point(68, 19);
			this.m_fpikFont.Name = "m_fpikFont";
			this.m_fpikFont.Size = new System.Drawing.Size(200, 21);
			this.m_fpikFont.TabIndex = 1;
			this.m_fpikFont.ValueChanged += new System.EventHandler(this.m_fpikFont_ValueChanged);
			// 
			// m_cmbRightToLeft
			// 
			this.m_cmbRightToLeft.FormattingEnabled = true;
			this.m_cmbRightToLeft.Location = new System.Drawing.Point(116, 73);
			this.m_cmbRightToLeft.Name = "m_cmbRightToLeft";
			this.m_cmbRightToLeft.Size = new System.Drawing.Size(152, 21);
			this.m_cmbRightToLeft.TabIndex = 5;
			this.m_cmbRightToLeft.SelectedIndexChanged += new System.EventHandler(this.m_cmbRightToLeft_SelectedIndexChanged);
			// 
			// m_cmbBorder
			// 
			this.m_cmbBorder.FormattingEnabled = true;
			this.m_cmbBorder.Location = new System.Drawing.Point(116, 46);
			this.m_cmbBorder.Name = "m_cmbBorder";
			this.m_cmbBorder.Size = new System.Drawing.Size(152, 21);
			this.m_cmbBorder.TabIndex = 3;
			this.m_cmbBorder.SelectedIndexChanged += new System.EventHandler(this.m_cmbBorder_SelectedIndexChanged);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(6, 22);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(31, 13);
			this.label4.TabIndex = 0;
			this.label4.Text = "Font:";
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(6, 76);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(64, 13);
			this.label5.TabIndex = 4;
			this.label5.Text = "Right to left:";
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 49);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(65, 13);
			this.label1.TabIndex = 2;
			this.label1.Text = "Border style:";
			// 
			// m_chkShowRootLines
			// 
			this.m_chkShowRootLines.AutoSize = true;
			this.m_chkShowRootLines.Location = new System.Drawing.Point(6, 109);
			this.m_chkShowRootLines.Name = "m_chkShowRootLines";
			this.m_chkShowRootLines.Size = new System.Drawing.Size(98, 17);
			this.m_chkShowRootLines.TabIndex = 7;
			this.m_chkShowRootLines.Text = "Show root lines";
			this.m_chkShowRootLines.UseVisualStyleBackColor = true;
			this.m_chkShowRootLines.CheckedChanged += new System.EventHandler(this.m_chkShowRootLines_CheckedChanged);
			// 
			// m_chkShowPlusMinus
			// 
			this.m_chkShowPlusMinus.AutoSize = true;
			this.m_chkShowPlusMinus.Location = new System.Drawing.Point(6, 86);
			this.m_chkShowPlusMinus.Name = "m_chkShowPlusMinus";
			this.m_chkShowPlusMinus.Size = new System.Drawing.Size(107, 17);
			this.m_chkShowPlusMinus.TabIndex = 6;
			this.m_chkShowPlusMinus.Text = "Show plus/minus";
			this.m_chkShowPlusMinus.UseVisualStyleBackColor = true;
			this.m_chkShowPlusMinus.CheckedChanged += new System.EventHandler(this.m_chkShowPlusMinus_CheckedChanged);
			// 
			// m_chkShowLines
			// 
			this.m_chkShowLines.AutoSize = true;
			this.m_chkShowLines.Location = new System.Drawing.Point(6, 63);
			this.m_chkShowLines.Name = "m_chkShowLines";
			this.m_chkShowLines.Size = new System.Drawing.Size(77, 17);
			this.m_chkShowLines.TabIndex = 5;
			this.m_chkShowLines.Text = "Show lines";
			this.m_chkShowLines.UseVisualStyleBackColor = true;
			this.m_chkShowLines.CheckedChanged += new System.EventHandler(this.m_chkShowLines_CheckedChanged);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.label7.Location = new System.Drawing.Point(143, 39);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(40, 13);
			this.label7.TabIndex = 3;
			this.label7.Text = "Indent:";
			// 
			// m_numIndent
			// 
			this.m_numIndent.Location = new System.Drawing.Point(208, 37);
			this.m_numIndent.Name = "m_numIndent";
			this.m_numIndent.Size = new System.Drawing.Size(60, 20);
			this.m_numIndent.TabIndex = 4;
			this.m_numIndent.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.m_numIndent.ValueChanged += new System.EventHandler(this.m_numIndent_ValueChanged);
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.m_chkExpandTree);
			this.groupBox2.Controls.Add(this.m_numItemHeight);
			this.groupBox2.Controls.Add(this.m_chkShowRootLines);
			this.groupBox2.Controls.Add(this.m_lblPagesPaddingSmallHorizontal);
			this.groupBox2.Controls.Add(this.label7);
			this.groupBox2.Controls.Add(this.m_chkShowPlusMinus);
			this.groupBox2.Controls.Add(this.m_chkShowLines);
			this.groupBox2.Controls.Add(this.m_numIndent);
			this.groupBox2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox2.Location = new System.Drawing.Point(12, 112);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(274, 129);
			this.groupBox2.TabIndex = 1;
			this.groupBox2.TabStop = false;
			this.groupBox2.Text = "Tree";
			// 
			// m_chkExpandTree
			// 
			this.m_chkExpandTree.AutoSize = true;
			this.m_chkExpandTree.Location = new System.Drawing.Point(6, 19);
			this.m_chkExpandTree.Name = "m_chkExpandTree";
			this.m_chkExpandTree.Size = new System.Drawing.Size(83, 17);
			this.m_chkExpandTree.TabIndex = 0;
			this.m_chkExpandTree.Text = "Expand tree";
			this.m_chkExpandTree.UseVisualStyleBackColor = true;
			this.m_chkExpandTree.CheckedChanged += new System.EventHandler(this.m_chkExpandTree_CheckedChanged);
			// 
			// OutlineViewAppearanceForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(298, 414);
			this.Name = "OutlineViewAppearanceForm";
			this.m_pnlCaption.ResumeLayout(false);
			this.m_pnlContent.ResumeLayout(false);
			this.m_pnlContent.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
			this.m_grpPagesPaddingSmall.ResumeLayout(false);
			this.m_grpPagesPaddingSmall.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numItemHeight)).EndInit();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numIndent)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

		protected System.Windows.Forms.GroupBox m_grpPagesPaddingSmall;    // "Colors"
		protected System.Windows.Forms.Label m_lblPagesPaddingSmallHorizontal;    // "Item height:"
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;      // "Reset properties to default"
		private System.Windows.Forms.GroupBox groupBox1;
		private C1.Util.Design.ColorPicker m_cpikForeColor;
		private C1.Util.Design.ColorPicker m_cpikBackColor;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.ComboBox m_cmbBorder;
		private System.Windows.Forms.Label label1;
		private C1.Util.Design.FontPicker m_fpikFont;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown m_numItemHeight;
		private System.Windows.Forms.ComboBox m_cmbRightToLeft;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.CheckBox m_chkRightToLeftLayout;
		private System.Windows.Forms.GroupBox groupBox2;
		private System.Windows.Forms.Label label6;
		private C1.Util.Design.ColorPicker m_cpikLineColor;
		protected System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown m_numIndent;
		private System.Windows.Forms.CheckBox m_chkShowLines;
		private System.Windows.Forms.CheckBox m_chkShowRootLines;
		private System.Windows.Forms.CheckBox m_chkShowPlusMinus;
		private System.Windows.Forms.CheckBox m_chkExpandTree;
	}
}
