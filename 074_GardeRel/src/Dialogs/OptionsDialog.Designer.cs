namespace GardeRel.Dialogs
{
	partial class OptionsDialog
	{
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		private System.Windows.Forms.TabPage tpNotRemoved;
		private System.Windows.Forms.TabControl tcMain;
		
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.Button _btnThemeApply;
		private System.Windows.Forms.RadioButton _rbtThemeCustom;
		private System.Windows.Forms.RadioButton _rbtThemeBuiltIn;
		private System.Windows.Forms.ComboBox _cmbThemeCustom;
		private System.Windows.Forms.ComboBox _cmbThemeBuiltIn;
		private System.Windows.Forms.TabPage tpThemeTree;
        private C1.Win.Input.C1CheckBox ccbShowBaseThemePropertiesEditor;
		private System.Windows.Forms.TabPage tpPreview;
		private C1.Win.Input.C1CheckBox ccbExpandProductNodes;
		private C1.Win.Input.C1CheckBox ccbAutoPreview;
		private C1.Win.Input.C1CheckBox ccbActivePreview;
		private C1.Win.Input.C1CheckBox ccbShowDescription;
        private C1.Win.Input.C1Label c1Label1;
		private C1.Win.Input.C1ComboBox ccbDescriptionType;
		private Controls.ThemeTree.Editors.ColorEditor cePreviewAreaTextColor;
		private Controls.ThemeTree.Editors.ColorEditor cePreviewAreaColor;
        private C1.Win.Input.C1Label c1Label3;
        private C1.Win.Input.C1Label c1Label2;

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            btnOK = new System.Windows.Forms.Button();
            btnCancel = new System.Windows.Forms.Button();
            tpNotRemoved = new System.Windows.Forms.TabPage();
            ccbShowBaseThemePropertiesEditor = new C1.Win.Input.C1CheckBox();
            groupBox1 = new System.Windows.Forms.GroupBox();
            _btnThemeApply = new System.Windows.Forms.Button();
            _rbtThemeCustom = new System.Windows.Forms.RadioButton();
            _rbtThemeBuiltIn = new System.Windows.Forms.RadioButton();
            _cmbThemeCustom = new System.Windows.Forms.ComboBox();
            _cmbThemeBuiltIn = new System.Windows.Forms.ComboBox();
            tcMain = new System.Windows.Forms.TabControl();
            tpThemeTree = new System.Windows.Forms.TabPage();
            c1Label1 = new C1.Win.Input.C1Label();
            ccbDescriptionType = new C1.Win.Input.C1ComboBox();
            ccbShowDescription = new C1.Win.Input.C1CheckBox();
            ccbExpandProductNodes = new C1.Win.Input.C1CheckBox();
            tpPreview = new System.Windows.Forms.TabPage();
            cePreviewAreaTextColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
            cePreviewAreaColor = new GardeRel.Controls.ThemeTree.Editors.ColorEditor();
            c1Label3 = new C1.Win.Input.C1Label();
            c1Label2 = new C1.Win.Input.C1Label();
            ccbActivePreview = new C1.Win.Input.C1CheckBox();
            ccbAutoPreview = new C1.Win.Input.C1CheckBox();
            tpNotRemoved.SuspendLayout();
            groupBox1.SuspendLayout();
            tcMain.SuspendLayout();
            tpThemeTree.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(ccbDescriptionType)).BeginInit();
            tpPreview.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(cePreviewAreaTextColor)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(cePreviewAreaColor)).BeginInit();
            SuspendLayout();
            // 
            // btnOK
            // 
            btnOK.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnOK.Location = new System.Drawing.Point(416, 321);
            btnOK.Name = "btnOK";
            btnOK.Size = new System.Drawing.Size(75, 23);
            btnOK.TabIndex = 1;
            btnOK.Text = "OK";
            btnOK.UseVisualStyleBackColor = true;
            btnOK.Click += new System.EventHandler(btnOK_Click);
            // 
            // btnCancel
            // 
            btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
            btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            btnCancel.Location = new System.Drawing.Point(497, 321);
            btnCancel.Name = "btnCancel";
            btnCancel.Size = new System.Drawing.Size(75, 23);
            btnCancel.TabIndex = 2;
            btnCancel.Text = "Cancel";
            btnCancel.UseVisualStyleBackColor = true;
            // 
            // tpNotRemoved
            // 
            tpNotRemoved.Controls.Add(ccbShowBaseThemePropertiesEditor);
            tpNotRemoved.Controls.Add(groupBox1);
            tpNotRemoved.Location = new System.Drawing.Point(4, 22);
            tpNotRemoved.Name = "tpNotRemoved";
            tpNotRemoved.Padding = new System.Windows.Forms.Padding(3);
            tpNotRemoved.Size = new System.Drawing.Size(552, 277);
            tpNotRemoved.TabIndex = 0;
            tpNotRemoved.Text = "General";
            tpNotRemoved.UseVisualStyleBackColor = true;
            // 
            // ccbShowBaseThemePropertiesEditor
            // 
            ccbShowBaseThemePropertiesEditor.AutoSize = true;
            ccbShowBaseThemePropertiesEditor.Location = new System.Drawing.Point(6, 127);
            ccbShowBaseThemePropertiesEditor.Name = "ccbShowBaseThemePropertiesEditor";
            ccbShowBaseThemePropertiesEditor.Size = new System.Drawing.Size(225, 17);
            ccbShowBaseThemePropertiesEditor.TabIndex = 1;
            ccbShowBaseThemePropertiesEditor.Text = "Show Base Theme Properties (BTP) editor";
            ccbShowBaseThemePropertiesEditor.Value = null;
            // 
            // groupBox1
            // 
            groupBox1.Controls.Add(_btnThemeApply);
            groupBox1.Controls.Add(_rbtThemeCustom);
            groupBox1.Controls.Add(_rbtThemeBuiltIn);
            groupBox1.Controls.Add(_cmbThemeCustom);
            groupBox1.Controls.Add(_cmbThemeBuiltIn);
            groupBox1.Location = new System.Drawing.Point(6, 6);
            groupBox1.Name = "groupBox1";
            groupBox1.Size = new System.Drawing.Size(393, 104);
            groupBox1.TabIndex = 0;
            groupBox1.TabStop = false;
            groupBox1.Text = "Designer Theme";
            // 
            // _btnThemeApply
            // 
            _btnThemeApply.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            _btnThemeApply.Location = new System.Drawing.Point(228, 72);
            _btnThemeApply.Name = "_btnThemeApply";
            _btnThemeApply.Size = new System.Drawing.Size(159, 23);
            _btnThemeApply.TabIndex = 4;
            _btnThemeApply.Text = "Apply (cannot be undone)";
            _btnThemeApply.UseVisualStyleBackColor = true;
            _btnThemeApply.Click += new System.EventHandler(_btnThemeApply_Click);
            // 
            // _rbtThemeCustom
            // 
            _rbtThemeCustom.AutoSize = true;
            _rbtThemeCustom.Location = new System.Drawing.Point(6, 46);
            _rbtThemeCustom.Name = "_rbtThemeCustom";
            _rbtThemeCustom.Size = new System.Drawing.Size(95, 17);
            _rbtThemeCustom.TabIndex = 2;
            _rbtThemeCustom.TabStop = true;
            _rbtThemeCustom.Text = "Themes folder:";
            _rbtThemeCustom.UseVisualStyleBackColor = true;
            // 
            // _rbtThemeBuiltIn
            // 
            _rbtThemeBuiltIn.AutoSize = true;
            _rbtThemeBuiltIn.Location = new System.Drawing.Point(6, 19);
            _rbtThemeBuiltIn.Name = "_rbtThemeBuiltIn";
            _rbtThemeBuiltIn.Size = new System.Drawing.Size(59, 17);
            _rbtThemeBuiltIn.TabIndex = 0;
            _rbtThemeBuiltIn.TabStop = true;
            _rbtThemeBuiltIn.Text = "Built in:";
            _rbtThemeBuiltIn.UseVisualStyleBackColor = true;
            // 
            // _cmbThemeCustom
            // 
            _cmbThemeCustom.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            _cmbThemeCustom.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _cmbThemeCustom.FormattingEnabled = true;
            _cmbThemeCustom.Location = new System.Drawing.Point(129, 45);
            _cmbThemeCustom.Name = "_cmbThemeCustom";
            _cmbThemeCustom.Size = new System.Drawing.Size(258, 21);
            _cmbThemeCustom.TabIndex = 3;
            _cmbThemeCustom.SelectedIndexChanged += new System.EventHandler(_cmbThemeCustom_SelectedIndexChanged);
            // 
            // _cmbThemeBuiltIn
            // 
            _cmbThemeBuiltIn.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right;
            _cmbThemeBuiltIn.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            _cmbThemeBuiltIn.FormattingEnabled = true;
            _cmbThemeBuiltIn.Location = new System.Drawing.Point(129, 18);
            _cmbThemeBuiltIn.Name = "_cmbThemeBuiltIn";
            _cmbThemeBuiltIn.Size = new System.Drawing.Size(258, 21);
            _cmbThemeBuiltIn.TabIndex = 1;
            _cmbThemeBuiltIn.SelectedIndexChanged += new System.EventHandler(_cmbThemeBuiltIn_SelectedIndexChanged);
            // 
            // tcMain
            // 
            tcMain.Anchor = System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right;
            tcMain.Controls.Add(tpNotRemoved);
            tcMain.Controls.Add(tpThemeTree);
            tcMain.Controls.Add(tpPreview);
            tcMain.Location = new System.Drawing.Point(12, 12);
            tcMain.Name = "tcMain";
            tcMain.SelectedIndex = 0;
            tcMain.Size = new System.Drawing.Size(560, 303);
            tcMain.TabIndex = 0;
            // 
            // tpThemeTree
            // 
            tpThemeTree.Controls.Add(c1Label1);
            tpThemeTree.Controls.Add(ccbDescriptionType);
            tpThemeTree.Controls.Add(ccbShowDescription);
            tpThemeTree.Controls.Add(ccbExpandProductNodes);
            tpThemeTree.Location = new System.Drawing.Point(4, 22);
            tpThemeTree.Name = "tpThemeTree";
            tpThemeTree.Padding = new System.Windows.Forms.Padding(3);
            tpThemeTree.Size = new System.Drawing.Size(552, 277);
            tpThemeTree.TabIndex = 1;
            tpThemeTree.Text = "Theme Tree";
            tpThemeTree.UseVisualStyleBackColor = true;
            // 
            // c1Label1
            // 
            c1Label1.AutoSize = true;
            c1Label1.Location = new System.Drawing.Point(6, 55);
            c1Label1.Name = "c1Label1";
            c1Label1.Size = new System.Drawing.Size(102, 13);
            c1Label1.TabIndex = 3;
            c1Label1.Tag = null;
            c1Label1.Text = "Show in description:";
            // 
            // ccbDescriptionType
            // 
#pragma warning disable 612
            ccbDescriptionType.AutoOpen = false;
#pragma warning restore 612
            ccbDescriptionType.Cursor = System.Windows.Forms.Cursors.Arrow;
            ccbDescriptionType.DropDownStyle = C1.Win.Input.DropDownStyle.ListOnly;
            ccbDescriptionType.GapHeight = 0;
            ccbDescriptionType.ItemsDisplayMember = "";
            ccbDescriptionType.ItemsValueMember = "";
            ccbDescriptionType.Location = new System.Drawing.Point(117, 52);
            ccbDescriptionType.Name = "ccbDescriptionType";
            ccbDescriptionType.Size = new System.Drawing.Size(210, 22);
            ccbDescriptionType.TabIndex = 2;
            ccbDescriptionType.Tag = null;
            // 
            // ccbShowDescription
            // 
            ccbShowDescription.AutoSize = true;
            ccbShowDescription.Location = new System.Drawing.Point(6, 29);
            ccbShowDescription.Name = "ccbShowDescription";
            ccbShowDescription.Size = new System.Drawing.Size(107, 17);
            ccbShowDescription.TabIndex = 1;
            ccbShowDescription.Text = "Show description";
            ccbShowDescription.Value = null;
            // 
            // ccbExpandProductNodes
            // 
            ccbExpandProductNodes.AutoSize = true;
            ccbExpandProductNodes.Location = new System.Drawing.Point(6, 6);
            ccbExpandProductNodes.Name = "ccbExpandProductNodes";
            ccbExpandProductNodes.Size = new System.Drawing.Size(267, 17);
            ccbExpandProductNodes.TabIndex = 0;
            ccbExpandProductNodes.Text = "Expand product nodes when opening a new theme";
            ccbExpandProductNodes.Value = null;
            // 
            // tpPreview
            // 
            tpPreview.Controls.Add(cePreviewAreaTextColor);
            tpPreview.Controls.Add(cePreviewAreaColor);
            tpPreview.Controls.Add(c1Label3);
            tpPreview.Controls.Add(c1Label2);
            tpPreview.Controls.Add(ccbActivePreview);
            tpPreview.Controls.Add(ccbAutoPreview);
            tpPreview.Location = new System.Drawing.Point(4, 22);
            tpPreview.Name = "tpPreview";
            tpPreview.Padding = new System.Windows.Forms.Padding(3);
            tpPreview.Size = new System.Drawing.Size(552, 277);
            tpPreview.TabIndex = 2;
            tpPreview.Text = "Preview";
            tpPreview.UseVisualStyleBackColor = true;
            // 
            // cePreviewAreaTextColor
            // 
#pragma warning disable 612
            cePreviewAreaTextColor.AutoOpen = false;
#pragma warning restore 612
            cePreviewAreaTextColor.Location = new System.Drawing.Point(159, 76);
            cePreviewAreaTextColor.Name = "cePreviewAreaTextColor";
            cePreviewAreaTextColor.Size = new System.Drawing.Size(200, 18);
            cePreviewAreaTextColor.TabIndex = 5;
            cePreviewAreaTextColor.Tag = null;
            // 
            // cePreviewAreaColor
            // 
#pragma warning disable 612
            cePreviewAreaColor.AutoOpen = false;
#pragma warning restore 612
            cePreviewAreaColor.Location = new System.Drawing.Point(159, 52);
            cePreviewAreaColor.Name = "cePreviewAreaColor";
            cePreviewAreaColor.Size = new System.Drawing.Size(200, 18);
            cePreviewAreaColor.TabIndex = 4;
            cePreviewAreaColor.Tag = null;
            // 
            // c1Label3
            // 
            c1Label3.Location = new System.Drawing.Point(6, 79);
            c1Label3.Name = "c1Label3";
            c1Label3.Size = new System.Drawing.Size(147, 13);
            c1Label3.TabIndex = 3;
            c1Label3.Tag = null;
            c1Label3.Text = "Preview area text color:";
            c1Label3.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // c1Label2
            // 
            c1Label2.Location = new System.Drawing.Point(6, 55);
            c1Label2.Name = "c1Label2";
            c1Label2.Size = new System.Drawing.Size(147, 13);
            c1Label2.TabIndex = 2;
            c1Label2.Tag = null;
            c1Label2.Text = "Preview area color:";
            c1Label2.TextAlign = System.Drawing.ContentAlignment.MiddleRight;
            // 
            // ccbActivePreview
            // 
            ccbActivePreview.AutoSize = true;
            ccbActivePreview.Location = new System.Drawing.Point(6, 29);
            ccbActivePreview.Name = "ccbActivePreview";
            ccbActivePreview.Size = new System.Drawing.Size(374, 17);
            ccbActivePreview.TabIndex = 1;
            ccbActivePreview.Text = "Highlight control under the mouse, jump to it on Ctrl+Click (Active Preview)";
            ccbActivePreview.Value = null;
            // 
            // ccbAutoPreview
            // 
            ccbAutoPreview.AutoSize = true;
            ccbAutoPreview.Location = new System.Drawing.Point(6, 6);
            ccbAutoPreview.Name = "ccbAutoPreview";
            ccbAutoPreview.Size = new System.Drawing.Size(353, 17);
            ccbAutoPreview.TabIndex = 0;
            ccbAutoPreview.Text = "Automatically show preview for the product selected in the theme tree";
            ccbAutoPreview.Value = null;
            // 
            // OptionsDialog
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            AcceptButton = btnOK;
            CancelButton = btnCancel;
            ClientSize = new System.Drawing.Size(584, 356);
            Controls.Add(btnCancel);
            Controls.Add(btnOK);
            Controls.Add(tcMain);
            FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "OptionsDialog";
            StartPosition = System.Windows.Forms.FormStartPosition.Manual;
            Text = "Options";
            tpNotRemoved.ResumeLayout(false);
            tpNotRemoved.PerformLayout();
            groupBox1.ResumeLayout(false);
            groupBox1.PerformLayout();
            tcMain.ResumeLayout(false);
            tpThemeTree.ResumeLayout(false);
            tpThemeTree.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(ccbDescriptionType)).EndInit();
            tpPreview.ResumeLayout(false);
            tpPreview.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(cePreviewAreaTextColor)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(cePreviewAreaColor)).EndInit();
            ResumeLayout(false);
        }

		#endregion
	}
}
