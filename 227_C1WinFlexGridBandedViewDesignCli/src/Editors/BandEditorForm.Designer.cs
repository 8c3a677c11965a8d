using System.Windows.Forms;

namespace C1.Win.FlexGrid.BandedView.Design.Client.Editors
{
    partial class BandEditorForm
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

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(BandEditorForm));
            this.toolBar = new C1.Win.FlexGrid.BandedView.Design.Client.Editors.ToolBarPrimitive();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.splitContainer1 = new SplitContainer();
            this.settingsPrimitive1 = new C1.Win.FlexGrid.BandedView.Design.Client.Editors.SettingsPrimitive();
            this.treeView = new C1.Win.FlexGrid.BandedView.Design.Client.Editors.TreeViewPrimitive();
            this.btnCancel = new Button();
            this.btnOk = new Button();
            this.tableLayoutPanel1.SuspendLayout();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolBar
            // 
            this.toolBar.AllowAdd = true;
            this.toolBar.AllowAddChild = true;
            this.toolBar.AllowAddParent = true;
            this.toolBar.AllowRemove = true;
            this.toolBar.AutoSize = true;
            this.toolBar.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.toolBar.Dock = DockStyle.Top;
            this.toolBar.Location = new System.Drawing.Point(0, 0);
            this.toolBar.Name = "toolBar";
            this.toolBar.Size = new System.Drawing.Size(684, 33);
            this.toolBar.TabIndex = 1;
            this.toolBar.Add += new System.EventHandler(this.toolBar_Add);
            this.toolBar.AddChild += new System.EventHandler(this.toolBar_AddChild);
            this.toolBar.AddParent += new System.EventHandler(this.toolBar_AddParent);
            this.toolBar.Remove += new System.EventHandler(this.toolBar_Remove);
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = 3;
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.splitContainer1,0,0);
            this.tableLayoutPanel1.Controls.Add(this.btnCancel,2,1);
            this.tableLayoutPanel1.Controls.Add(this.btnOk,1,1);
            this.tableLayoutPanel1.Dock = DockStyle.Fill;
            this.tableLayoutPanel1.Location = new System.Drawing.Point(10, 10);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            this.tableLayoutPanel1.RowCount = 2;
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle(SizeType.Absolute, 20F));
            this.tableLayoutPanel1.Size = new System.Drawing.Size(1038, 641);
            this.tableLayoutPanel1.TabIndex = 3;
            // 
            // splitContainer1
            // 
            this.tableLayoutPanel1.SetColumnSpan(this.splitContainer1,3);
            this.splitContainer1.Dock = DockStyle.Fill;
            this.splitContainer1.Location = new System.Drawing.Point(3, 3);
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.settingsPrimitive1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.treeView);
            this.splitContainer1.Panel2.Controls.Add(this.toolBar);
            this.splitContainer1.Size = new System.Drawing.Size(1032, 589);
            this.splitContainer1.SplitterDistance = 344;
            this.splitContainer1.TabIndex = 0;
            // 
            // settingsPrimitive1
            // 
            this.settingsPrimitive1.Band = null;
            this.settingsPrimitive1.Dock = DockStyle.Fill;
            this.settingsPrimitive1.Location = new System.Drawing.Point(0, 0);
            this.settingsPrimitive1.Name = "settingsPrimitive1";
            this.settingsPrimitive1.PropertyChanged += SettingsPrimitive1_PropertyChanged;
            this.settingsPrimitive1.Size = new System.Drawing.Size(344, 589);
            this.settingsPrimitive1.TabIndex = 0;
            this.settingsPrimitive1.FieldsChanged += new System.Windows.Forms.ItemCheckedEventHandler(this.settingsPrimitive1_FieldsChanged);
            // 
            // treeView
            // 
            this.treeView.Dock = DockStyle.Fill;
            this.treeView.Location = new System.Drawing.Point(0, 33);
            this.treeView.Name = "flexGrid";
            this.treeView.Size = new System.Drawing.Size(684, 556);
            this.treeView.TabIndex = 0;
            this.treeView.AfterSelect += new System.Windows.Forms.TreeViewEventHandler(this.treeView_AfterSelect);
            //
            // btnCancel
            //
            this.btnCancel.AutoSize = true;
            this.btnCancel.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Dock = DockStyle.Fill;
            this.btnCancel.Location = new System.Drawing.Point(947, 598);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Padding = new Padding(10, 5, 10, 5);
            this.btnCancel.Size = new System.Drawing.Size(88, 40);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = @"Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnOk
            // 
            this.btnOk.AutoSize = true;
            this.btnOk.AutoSizeMode = AutoSizeMode.GrowAndShrink;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Dock = DockStyle.Fill;
            this.btnOk.Location = new System.Drawing.Point(854, 598);
            this.btnOk.Name = "btnOk";
            this.btnOk.Padding = new Padding(23, 5, 23, 5);
            this.btnOk.Size = new System.Drawing.Size(87, 40);
            this.btnOk.TabIndex = 2;
            this.btnOk.Text = @"OK";
            this.btnOk.UseVisualStyleBackColor = true;
            //
            // BandEditorForm
            //
            this.AutoScaleDimensions = new System.Drawing.SizeF(144F, 144F);
            this.AutoScaleMode = AutoScaleMode.Dpi;
            this.AcceptButton = this.btnOk;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(1058, 661);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = "BandEditorForm";
            this.Text = "EditBands";
            this.Padding = new Padding(10);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.Panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.ResumeLayout(false);
        }


        #endregion

        private ToolBarPrimitive toolBar;
        private TableLayoutPanel tableLayoutPanel1;
        private SplitContainer splitContainer1;
        private SettingsPrimitive settingsPrimitive1;
        private TreeViewPrimitive treeView;
        private Button btnCancel;
        private Button btnOk;
    }
}
