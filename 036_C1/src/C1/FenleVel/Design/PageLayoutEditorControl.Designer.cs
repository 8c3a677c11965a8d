namespace C1.FenleVel.Design
{
    partial class PageLayoutEditorControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnUseDefault;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.ComboBox cbPaperSize;
        private System.Windows.Forms.Button btnCustomizePaperSize;
        private System.Windows.Forms.CheckBox chkDefaultPaperSize;
        private System.Windows.Forms.GroupBox grpPaperSize;
        private System.Windows.Forms.GroupBox grpColumns;
        private System.Windows.Forms.CheckBox chkDefaultColumns;
        private System.Windows.Forms.NumericUpDown numColumnCount;
        private System.Windows.Forms.Label lblColumnCount;
        private System.Windows.Forms.Button btnOk;
        private System.Windows.Forms.Button btnInsert;
        private System.Windows.Forms.Button btnDelete;
        private System.Windows.Forms.Button btnDown;
        private System.Windows.Forms.Button btnUp;
        private System.Windows.Forms.DataGridView dgvColumns;
        private System.Windows.Forms.DataGridViewTextBoxColumn clWidth;
        private System.Windows.Forms.DataGridViewTextBoxColumn clSpacing;
        private System.Windows.Forms.CheckBox chkLandscape;
        private System.Windows.Forms.Label lblPaperSize;
        private System.Windows.Forms.CheckBox chkUsePrinterPaperSize;

        #region Component Designer generated code
        private void InitializeComponent()
        {
            this.btnUseDefault = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.cbPaperSize = new System.Windows.Forms.ComboBox();
            this.btnCustomizePaperSize = new System.Windows.Forms.Button();
            this.chkDefaultPaperSize = new System.Windows.Forms.CheckBox();
            this.grpPaperSize = new System.Windows.Forms.GroupBox();
            this.lblPaperSize = new System.Windows.Forms.Label();
            this.chkLandscape = new System.Windows.Forms.CheckBox();
            this.grpColumns = new System.Windows.Forms.GroupBox();
            this.btnInsert = new System.Windows.Forms.Button();
            this.btnDelete = new System.Windows.Forms.Button();
            this.btnDown = new System.Windows.Forms.Button();
            this.btnUp = new System.Windows.Forms.Button();
            this.dgvColumns = new System.Windows.Forms.DataGridView();
            this.clWidth = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.clSpacing = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.chkDefaultColumns = new System.Windows.Forms.CheckBox();
            this.numColumnCount = new System.Windows.Forms.NumericUpDown();
            this.lblColumnCount = new System.Windows.Forms.Label();
            this.btnOk = new System.Windows.Forms.Button();
            this.chkUsePrinterPaperSize = new System.Windows.Forms.CheckBox();
            this.grpPaperSize.SuspendLayout();
            this.grpColumns.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numColumnCount)).BeginInit();
            this.SuspendLayout();
            // 
            // btnUseDefault
            // 
            this.btnUseDefault.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnUseDefault.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUseDefault.Location = new System.Drawing.Point(31, 338);
            this.btnUseDefault.Name = "btnUseDefault";
            this.btnUseDefault.Size = new System.Drawing.Size(75, 23);
            this.btnUseDefault.TabIndex = 2;
            this.btnUseDefault.Text = "Use default";
            this.btnUseDefault.Click += new System.EventHandler(this.bUseDefault_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCancel.Location = new System.Drawing.Point(194, 338);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 23);
            this.btnCancel.TabIndex = 4;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // cbPaperSize
            // 
            this.cbPaperSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbPaperSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.cbPaperSize.FormattingEnabled = true;
            this.cbPaperSize.Location = new System.Drawing.Point(6, 62);
            this.cbPaperSize.Name = "cbPaperSize";
            this.cbPaperSize.Size = new System.Drawing.Size(170, 21);
            this.cbPaperSize.Sorted = true;
            this.cbPaperSize.TabIndex = 2;
            this.cbPaperSize.SelectedIndexChanged += new System.EventHandler(this.cbPaperSize_SelectedIndexChanged);
            // 
            // btnCustomizePaperSize
            // 
            this.btnCustomizePaperSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnCustomizePaperSize.Location = new System.Drawing.Point(182, 60);
            this.btnCustomizePaperSize.Name = "btnCustomizePaperSize";
            this.btnCustomizePaperSize.Size = new System.Drawing.Size(75, 23);
            this.btnCustomizePaperSize.TabIndex = 3;
            this.btnCustomizePaperSize.Text = "Customize...";
            this.btnCustomizePaperSize.UseVisualStyleBackColor = true;
            this.btnCustomizePaperSize.Click += new System.EventHandler(this.btnCustomizePaperSize_Click);
            // 
            // chkDefaultPaperSize
            // 
            this.chkDefaultPaperSize.AutoSize = true;
            this.chkDefaultPaperSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDefaultPaperSize.Location = new System.Drawing.Point(6, 112);
            this.chkDefaultPaperSize.Name = "chkDefaultPaperSize";
            this.chkDefaultPaperSize.Size = new System.Drawing.Size(86, 18);
            this.chkDefaultPaperSize.TabIndex = 5;
            this.chkDefaultPaperSize.Text = "Use default";
            this.chkDefaultPaperSize.UseVisualStyleBackColor = true;
            this.chkDefaultPaperSize.CheckedChanged += new System.EventHandler(this.cbtnDefaultPaperSize_CheckedChanged);
            // 
            // grpPaperSize
            // 
            this.grpPaperSize.Controls.Add(this.chkUsePrinterPaperSize);
            this.grpPaperSize.Controls.Add(this.lblPaperSize);
            this.grpPaperSize.Controls.Add(this.chkLandscape);
            this.grpPaperSize.Controls.Add(this.cbPaperSize);
            this.grpPaperSize.Controls.Add(this.chkDefaultPaperSize);
            this.grpPaperSize.Controls.Add(this.btnCustomizePaperSize);
            this.grpPaperSize.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpPaperSize.Location = new System.Drawing.Point(3, 3);
            this.grpPaperSize.Name = "grpPaperSize";
            this.grpPaperSize.Size = new System.Drawing.Size(263, 136);
            this.grpPaperSize.TabIndex = 0;
            this.grpPaperSize.TabStop = false;
            this.grpPaperSize.Text = " Paper size ";
            // 
            // lblPaperSize
            // 
            this.lblPaperSize.AutoSize = true;
            this.lblPaperSize.Location = new System.Drawing.Point(6, 46);
            this.lblPaperSize.Name = "lblPaperSize";
            this.lblPaperSize.Size = new System.Drawing.Size(65, 13);
            this.lblPaperSize.TabIndex = 1;
            this.lblPaperSize.Text = "lblPaperSize";
            // 
            // chkLandscape
            // 
            this.chkLandscape.AutoSize = true;
            this.chkLandscape.Location = new System.Drawing.Point(6, 89);
            this.chkLandscape.Name = "chkLandscape";
            this.chkLandscape.Size = new System.Drawing.Size(79, 17);
            this.chkLandscape.TabIndex = 4;
            this.chkLandscape.Text = "Landscape";
            this.chkLandscape.UseVisualStyleBackColor = true;
            this.chkLandscape.CheckedChanged += new System.EventHandler(this.cbtnLandscape_CheckedChanged);
            // 
            // grpColumns
            // 
            this.grpColumns.Controls.Add(this.btnInsert);
            this.grpColumns.Controls.Add(this.btnDelete);
            this.grpColumns.Controls.Add(this.btnDown);
            this.grpColumns.Controls.Add(this.btnUp);
            this.grpColumns.Controls.Add(this.dgvColumns);
            this.grpColumns.Controls.Add(this.chkDefaultColumns);
            this.grpColumns.Controls.Add(this.numColumnCount);
            this.grpColumns.Controls.Add(this.lblColumnCount);
            this.grpColumns.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.grpColumns.Location = new System.Drawing.Point(3, 145);
            this.grpColumns.Name = "grpColumns";
            this.grpColumns.Size = new System.Drawing.Size(263, 187);
            this.grpColumns.TabIndex = 1;
            this.grpColumns.TabStop = false;
            this.grpColumns.Text = " Columns";
            // 
            // btnInsert
            // 
            this.btnInsert.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnInsert.Location = new System.Drawing.Point(182, 103);
            this.btnInsert.Name = "btnInsert";
            this.btnInsert.Size = new System.Drawing.Size(75, 23);
            this.btnInsert.TabIndex = 6;
            this.btnInsert.TabStop = false;
            this.btnInsert.Text = "&Insert";
            this.btnInsert.UseVisualStyleBackColor = true;
            this.btnInsert.Click += new System.EventHandler(this.btnInsert_Click);
            // 
            // btnDelete
            // 
            this.btnDelete.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDelete.Location = new System.Drawing.Point(182, 132);
            this.btnDelete.Name = "btnDelete";
            this.btnDelete.Size = new System.Drawing.Size(75, 23);
            this.btnDelete.TabIndex = 7;
            this.btnDelete.TabStop = false;
            this.btnDelete.Text = "&Delete";
            this.btnDelete.UseVisualStyleBackColor = true;
            this.btnDelete.Click += new System.EventHandler(this.btnDelete_Click);
            // 
            // btnDown
            // 
            this.btnDown.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnDown.Location = new System.Drawing.Point(182, 74);
            this.btnDown.Name = "btnDown";
            this.btnDown.Size = new System.Drawing.Size(75, 23);
            this.btnDown.TabIndex = 5;
            this.btnDown.TabStop = false;
            this.btnDown.Text = "D&own";
            this.btnDown.UseVisualStyleBackColor = true;
            // 
            // btnUp
            // 
            this.btnUp.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnUp.Location = new System.Drawing.Point(182, 45);
            this.btnUp.Name = "btnUp";
            this.btnUp.Size = new System.Drawing.Size(75, 23);
            this.btnUp.TabIndex = 4;
            this.btnUp.TabStop = false;
            this.btnUp.Text = "&Up";
            this.btnUp.UseVisualStyleBackColor = true;
            // 
            // dgvColumns
            // 
            this.dgvColumns.AllowUserToResizeColumns = false;
            this.dgvColumns.AllowUserToResizeRows = false;
            this.dgvColumns.AutoSizeColumnsMode = System.Windows.Forms.DataGridViewAutoSizeColumnsMode.Fill;
            this.dgvColumns.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgvColumns.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.clWidth,
            this.clSpacing});
            this.dgvColumns.Location = new System.Drawing.Point(6, 45);
            this.dgvColumns.MultiSelect = false;
            this.dgvColumns.Name = "dgvColumns";
            this.dgvColumns.RowHeadersWidth = 24;
            this.dgvColumns.RowHeadersWidthSizeMode = System.Windows.Forms.DataGridViewRowHeadersWidthSizeMode.DisableResizing;
            this.dgvColumns.RowTemplate.Height = 19;
            this.dgvColumns.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
            this.dgvColumns.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.CellSelect;
            this.dgvColumns.Size = new System.Drawing.Size(170, 110);
            this.dgvColumns.TabIndex = 2;
            this.dgvColumns.VirtualMode = true;
            this.dgvColumns.CellValueNeeded += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvColumns_CellValueNeeded);
            this.dgvColumns.CellValidating += new System.Windows.Forms.DataGridViewCellValidatingEventHandler(this.dgvColumns_CellValidating);
            this.dgvColumns.CellValuePushed += new System.Windows.Forms.DataGridViewCellValueEventHandler(this.dgvColumns_CellValuePushed);
            this.dgvColumns.CurrentCellChanged += new System.EventHandler(this.dgvColumns_CurrentCellChanged);
            // 
            // clWidth
            // 
            this.clWidth.HeaderText = "Width";
            this.clWidth.Name = "clWidth";
            // 
            // clSpacing
            // 
            this.clSpacing.HeaderText = "Spacing";
            this.clSpacing.Name = "clSpacing";
            // 
            // chkDefaultColumns
            // 
            this.chkDefaultColumns.AutoSize = true;
            this.chkDefaultColumns.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.chkDefaultColumns.Location = new System.Drawing.Point(6, 161);
            this.chkDefaultColumns.Name = "chkDefaultColumns";
            this.chkDefaultColumns.Size = new System.Drawing.Size(86, 18);
            this.chkDefaultColumns.TabIndex = 3;
            this.chkDefaultColumns.Text = "Use default";
            this.chkDefaultColumns.UseVisualStyleBackColor = true;
            this.chkDefaultColumns.CheckedChanged += new System.EventHandler(this.cbtnDefaultColumns_CheckedChanged);
            // 
            // numColumnCount
            // 
            this.numColumnCount.Location = new System.Drawing.Point(120, 19);
            this.numColumnCount.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numColumnCount.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numColumnCount.Name = "numColumnCount";
            this.numColumnCount.Size = new System.Drawing.Size(56, 20);
            this.numColumnCount.TabIndex = 1;
            this.numColumnCount.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numColumnCount.ValueChanged += new System.EventHandler(this.nudColumnCount_ValueChanged);
            // 
            // lblColumnCount
            // 
            this.lblColumnCount.AutoSize = true;
            this.lblColumnCount.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.lblColumnCount.Location = new System.Drawing.Point(6, 21);
            this.lblColumnCount.Name = "lblColumnCount";
            this.lblColumnCount.Size = new System.Drawing.Size(92, 13);
            this.lblColumnCount.TabIndex = 0;
            this.lblColumnCount.Text = "Count of columns:";
            // 
            // btnOk
            // 
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.btnOk.Location = new System.Drawing.Point(113, 338);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new System.Drawing.Size(75, 23);
            this.btnOk.TabIndex = 3;
            this.btnOk.Text = "OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // chkUsePrinterPaperSize
            // 
            this.chkUsePrinterPaperSize.AutoSize = true;
            this.chkUsePrinterPaperSize.Location = new System.Drawing.Point(6, 19);
            this.chkUsePrinterPaperSize.Name = "chkUsePrinterPaperSize";
            this.chkUsePrinterPaperSize.Size = new System.Drawing.Size(128, 17);
            this.chkUsePrinterPaperSize.TabIndex = 0;
            this.chkUsePrinterPaperSize.Text = "Use printer paper size";
            this.chkUsePrinterPaperSize.UseVisualStyleBackColor = true;
            this.chkUsePrinterPaperSize.CheckedChanged += new System.EventHandler(this.chkUsePrinterPaperSize_CheckedChanged);
            // 
            // PageLayoutEditorControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.grpColumns);
            this.Controls.Add(this.grpPaperSize);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnUseDefault);
            this.Name = "PageLayoutEditorControl";
            this.Size = new System.Drawing.Size(269, 364);
            this.grpPaperSize.ResumeLayout(false);
            this.grpPaperSize.PerformLayout();
            this.grpColumns.ResumeLayout(false);
            this.grpColumns.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgvColumns)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numColumnCount)).EndInit();
            this.ResumeLayout(false);
        }
        #endregion
    }
}
