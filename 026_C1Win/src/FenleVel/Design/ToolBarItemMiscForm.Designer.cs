namespace C1.Win.FenleVel.Design
{
    partial class ToolBarItemMiscForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox m_cmbRightToLeft;
        private System.Windows.Forms.CheckBox m_chkAutoToolTip;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox m_cmbAlignment;
        private System.Windows.Forms.Label label13;
        private System.Windows.Forms.ComboBox m_cmbOverflow;

        public ToolBarItemMiscForm()
            : base()
        {
            InitializeComponent();
            m_pbxImage.Image = FenleVelDesignerBase.s_imageProps;
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
        }

        public ToolBarItemMiscForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
            : this()
        {
            _itemInfo = itemInfo;
            m_lblFormCaption.Text = string.Format(m_lblFormCaption.Text, _itemInfo.PreviewAction);
        }
        protected override void ResetToDefault()
        {
            _resetProperty("AutoToolTip");
            _resetProperty("Alignment");
            _resetProperty("Overflow");
            _resetProperty("RightToLeft");
        }
        protected override void RefreshControlsState()
        {
            base.RefreshControlsState();
            m_lblResetToDefault.Enabled = _shouldSerializeProperty("AutoToolTip") ||
                                          _shouldSerializeProperty("Alignment") ||
                                          _shouldSerializeProperty("Overflow") ||
                                          _shouldSerializeProperty("RightToLeft");
        }
        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues();
            m_chkAutoToolTip.Checked = _itemInfo.Item.AutoToolTip;
            EnumValue_ComboInit(m_cmbAlignment, typeof(System.Windows.Forms.ToolStripItemAlignment), "Alignment");
            EnumValue_ComboInit(m_cmbOverflow, typeof(System.Windows.Forms.ToolStripItemOverflow), "Overflow");
            EnumValue_ComboInit(m_cmbRightToLeft, typeof(System.Windows.Forms.RightToLeft), "RightToLeft");
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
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
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.label13 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.m_cmbOverflow = new System.Windows.Forms.ComboBox();
            this.m_cmbAlignment = new System.Windows.Forms.ComboBox();
            this.m_cmbRightToLeft = new System.Windows.Forms.ComboBox();
            this.m_chkAutoToolTip = new System.Windows.Forms.CheckBox();
            this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblResetToDefault
            // 
            this.m_lblResetToDefault.Location = new System.Drawing.Point(3, 138);
            this.m_lblResetToDefault.TabIndex = 1;
            // 
            // m_pnlCaption
            // 
            this.m_pnlCaption.Size = new System.Drawing.Size(318, 23);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.groupBox1);
            this.m_pnlContent.Size = new System.Drawing.Size(318, 160);
            this.m_pnlContent.TabIndex = 0;
            this.m_pnlContent.Controls.SetChildIndex(this.m_lblResetToDefault, 0);
            this.m_pnlContent.Controls.SetChildIndex(this.groupBox1, 0);
            // 
            // m_lblFormCaption
            // 
            this.m_lblFormCaption.Size = new System.Drawing.Size(278, 17);
            this.m_lblFormCaption.TabIndex = 0;
            this.m_lblFormCaption.Text = "{0} - Properties";
            // 
            // m_btnClose
            // 
            this.m_btnClose.FlatAppearance.BorderSize = 0;
            this.m_btnClose.Location = new System.Drawing.Point(297, 3);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.label13);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.label3);
            this.groupBox1.Controls.Add(this.m_cmbOverflow);
            this.groupBox1.Controls.Add(this.m_cmbAlignment);
            this.groupBox1.Controls.Add(this.m_cmbRightToLeft);
            this.groupBox1.Controls.Add(this.m_chkAutoToolTip);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(294, 129);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Miscellaneous";
            // 
            // label13
            // 
            this.label13.AutoSize = true;
            this.label13.Location = new System.Drawing.Point(6, 74);
            this.label13.Name = "label13";
            this.label13.Size = new System.Drawing.Size(52, 13);
            this.label13.TabIndex = 3;
            this.label13.Text = "Overflow:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 47);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(56, 13);
            this.label4.TabIndex = 1;
            this.label4.Text = "Alignment:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(6, 101);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(66, 13);
            this.label3.TabIndex = 5;
            this.label3.Text = "RightToLeft:";
            // 
            // m_cmbOverflow
            // 
            this.m_cmbOverflow.FormattingEnabled = true;
            this.m_cmbOverflow.Location = new System.Drawing.Point(115, 71);
            this.m_cmbOverflow.Name = "m_cmbOverflow";
            this.m_cmbOverflow.Size = new System.Drawing.Size(170, 21);
            this.m_cmbOverflow.TabIndex = 4;
            this.m_cmbOverflow.SelectedIndexChanged += new System.EventHandler(this.m_cmbOverflow_SelectedIndexChanged);
            // 
            // m_cmbAlignment
            // 
            this.m_cmbAlignment.FormattingEnabled = true;
            this.m_cmbAlignment.Location = new System.Drawing.Point(115, 44);
            this.m_cmbAlignment.Name = "m_cmbAlignment";
            this.m_cmbAlignment.Size = new System.Drawing.Size(170, 21);
            this.m_cmbAlignment.TabIndex = 2;
            this.m_cmbAlignment.SelectedIndexChanged += new System.EventHandler(this.m_cmbAlignment_SelectedIndexChanged);
            // 
            // m_cmbRightToLeft
            // 
            this.m_cmbRightToLeft.FormattingEnabled = true;
            this.m_cmbRightToLeft.Location = new System.Drawing.Point(115, 98);
            this.m_cmbRightToLeft.Name = "m_cmbRightToLeft";
            this.m_cmbRightToLeft.Size = new System.Drawing.Size(170, 21);
            this.m_cmbRightToLeft.TabIndex = 6;
            this.m_cmbRightToLeft.SelectedIndexChanged += new System.EventHandler(this.m_cmbRightToLeft_SelectedIndexChanged);
            // 
            // m_chkAutoToolTip
            // 
            this.m_chkAutoToolTip.AutoSize = true;
            this.m_chkAutoToolTip.Location = new System.Drawing.Point(6, 19);
            this.m_chkAutoToolTip.Name = "m_chkAutoToolTip";
            this.m_chkAutoToolTip.Size = new System.Drawing.Size(84, 17);
            this.m_chkAutoToolTip.TabIndex = 0;
            this.m_chkAutoToolTip.Text = "AutoToolTip";
            this.m_chkAutoToolTip.UseVisualStyleBackColor = true;
            this.m_chkAutoToolTip.CheckedChanged += new System.EventHandler(this.m_chkAutoToolTip_CheckedChanged);
            // 
            // ToolBarItemMiscForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(318, 183);
            this.Name = "ToolBarItemMiscForm";
            this.m_pnlCaption.ResumeLayout(false);
            this.m_pnlContent.ResumeLayout(false);
            this.m_pnlContent.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
