namespace C1.Win.FenleVel.Design
{
    partial class ToolBarItemTextForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.GroupBox groupBox1;
        private C1.Util.Design.EscTextBox m_txtToolTip;
        private C1.Util.Design.EscTextBox m_txtItemText;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox m_cmbDisplayStyle;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox m_cmbTextAlign;
        private System.Windows.Forms.ComboBox m_cmbTextDirection;
        private System.Windows.Forms.ComboBox m_cmbTextImageRelation;
        private System.Windows.Forms.Label label8;
        private System.Windows.Forms.Label label7;
        private C1.Util.Design.FontPicker m_fpicFont;
        private System.Windows.Forms.LinkLabel m_lnkResetFont;
        private System.Windows.Forms.Label label1;

        public ToolBarItemTextForm()
            : base()
        {
            InitializeComponent();
            m_pbxImage.Image = FenleVelDesignerBase.s_imageText;
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(DesignStrings), this, GetType());
        }

        public ToolBarItemTextForm(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
            : this()
        {
            _itemInfo = itemInfo;
            m_lblFormCaption.Text = string.Format(m_lblFormCaption.Text, _itemInfo.PreviewAction);
        }
		
        protected override void ResetToDefault()
        {
            _itemInfo.State.ResetProperty(_itemInfo.ToolBar.DesignerHost, "Text");
            _itemInfo.State.ResetProperty(_itemInfo.ToolBar.DesignerHost, "ToolTipText");
            _resetProperty("DisplayStyle");
            _resetProperty("TextAlign");
            _resetProperty("TextDirection");
            _resetProperty("TextImageRelation");
            _resetProperty("Font");
        }
        protected override void RefreshControlsState()
        {
            base.RefreshControlsState();
            m_lblResetToDefault.Enabled = !_itemInfo.State.IsPropertyEqual("Text") ||
                                          !_itemInfo.State.IsPropertyEqual("ToolTipText") ||
                                          _shouldSerializeProperty("DisplayStyle") ||
                                          _shouldSerializeProperty("TextAlign") ||
                                          _shouldSerializeProperty("TextDirection") ||
                                          _shouldSerializeProperty("TextImageRelation") ||
                                          _shouldSerializeProperty("Font");
            m_lnkResetFont.Enabled = _shouldSerializeProperty("Font");
        }
        protected override void RefreshControlsValues()
        {
            base.RefreshControlsValues();
            m_txtItemText.Text = _itemInfo.Item.Text;
            m_txtToolTip.Text = _itemInfo.Item.ToolTipText;
            EnumValue_ComboInit(m_cmbDisplayStyle, typeof(System.Windows.Forms.ToolStripItemDisplayStyle), "DisplayStyle");
            EnumValue_ComboInit(m_cmbTextAlign, typeof(System.Drawing.ContentAlignment), "TextAlign");
            EnumValue_ComboInit(m_cmbTextDirection, typeof(System.Windows.Forms.ToolStripTextDirection), "TextDirection");
            EnumValue_ComboInit(m_cmbTextImageRelation, typeof(System.Windows.Forms.TextImageRelation), "TextImageRelation");
            m_fpicFont.Value = _itemInfo.Item.Font;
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
            this.m_lnkResetFont = new System.Windows.Forms.LinkLabel();
            this.m_fpicFont = new C1.Util.Design.FontPicker();
            this.label1 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.label8 = new System.Windows.Forms.Label();
            this.label7 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.m_cmbTextAlign = new System.Windows.Forms.ComboBox();
            this.m_cmbTextDirection = new System.Windows.Forms.ComboBox();
            this.m_cmbTextImageRelation = new System.Windows.Forms.ComboBox();
            this.m_txtToolTip = new C1.Util.Design.EscTextBox();
            this.m_txtItemText = new C1.Util.Design.EscTextBox();
            this.m_cmbDisplayStyle = new System.Windows.Forms.ComboBox();
            this.label3 = new System.Windows.Forms.Label();
            this.m_pnlCaption.SuspendLayout();
            this.m_pnlContent.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.m_pbxImage)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_lblResetToDefault
            // 
            this.m_lblResetToDefault.Location = new System.Drawing.Point(3, 233);
            this.m_lblResetToDefault.TabIndex = 3;
            // 
            // m_pnlCaption
            // 
            this.m_pnlCaption.Size = new System.Drawing.Size(318, 23);
            // 
            // m_pnlContent
            // 
            this.m_pnlContent.Controls.Add(this.label3);
            this.m_pnlContent.Controls.Add(this.m_cmbDisplayStyle);
            this.m_pnlContent.Controls.Add(this.groupBox1);
            this.m_pnlContent.Size = new System.Drawing.Size(318, 255);
            this.m_pnlContent.TabIndex = 0;
            this.m_pnlContent.Controls.SetChildIndex(this.m_lblResetToDefault, 0);
            this.m_pnlContent.Controls.SetChildIndex(this.groupBox1, 0);
            this.m_pnlContent.Controls.SetChildIndex(this.m_cmbDisplayStyle, 0);
            this.m_pnlContent.Controls.SetChildIndex(this.label3, 0);
            // 
            // m_lblFormCaption
            // 
            this.m_lblFormCaption.Size = new System.Drawing.Size(278, 17);
            this.m_lblFormCaption.Text = "{0} - Text";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.m_lnkResetFont);
            this.groupBox1.Controls.Add(this.m_fpicFont);
            this.groupBox1.Controls.Add(this.label1);
            this.groupBox1.Controls.Add(this.label6);
            this.groupBox1.Controls.Add(this.label8);
            this.groupBox1.Controls.Add(this.label7);
            this.groupBox1.Controls.Add(this.label5);
            this.groupBox1.Controls.Add(this.label4);
            this.groupBox1.Controls.Add(this.m_cmbTextAlign);
            this.groupBox1.Controls.Add(this.m_cmbTextDirection);
            this.groupBox1.Controls.Add(this.m_cmbTextImageRelation);
            this.groupBox1.Controls.Add(this.m_txtToolTip);
            this.groupBox1.Controls.Add(this.m_txtItemText);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 33);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(294, 196);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Text";
            // 
            // m_lnkResetFont
            // 
            this.m_lnkResetFont.AutoSize = true;
            this.m_lnkResetFont.Location = new System.Drawing.Point(71, 176);
            this.m_lnkResetFont.Name = "m_lnkResetFont";
            this.m_lnkResetFont.Size = new System.Drawing.Size(56, 13);
            this.m_lnkResetFont.TabIndex = 12;
            this.m_lnkResetFont.TabStop = true;
            this.m_lnkResetFont.Text = "Reset font";
            this.m_lnkResetFont.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.m_lnkResetFont_LinkClicked);

            // 
            // m_fpicFont
            // 
            this.m_fpicFont.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
            this.m_fpicFont.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.m_fpicFont.FormattingEnabled = true;
            this.m_fpicFont.Location = new System.Drawing.Point(74, 152);
            this.m_fpicFont.Name = "m_fpicFont";
            this.m_fpicFont.Size = new System.Drawing.Size(214, 21);
            this.m_fpicFont.TabIndex = 11;
            this.m_fpicFont.ValueChanged += new System.EventHandler(this.m_fpicFont_ValueChanged);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(6, 155);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(31, 13);
            this.label1.TabIndex = 10;
            this.label1.Text = "Font:";
            
            // 
            // label6
            // 
            this.label6.AutoSize = true;
            this.label6.Location = new System.Drawing.Point(6, 128);
            this.label6.Name = "label6";
            this.label6.Size = new System.Drawing.Size(79, 13);
            this.label6.TabIndex = 8;
            this.label6.Text = "Text alignment:";
            // 
            // label8
            // 
            this.label8.AutoSize = true;
            this.label8.Location = new System.Drawing.Point(6, 48);
            this.label8.Name = "label8";
            this.label8.Size = new System.Drawing.Size(46, 13);
            this.label8.TabIndex = 2;
            this.label8.Text = "ToolTip:";
            // 
            // label7
            // 
            this.label7.AutoSize = true;
            this.label7.Location = new System.Drawing.Point(6, 21);
            this.label7.Name = "label7";
            this.label7.Size = new System.Drawing.Size(31, 13);
            this.label7.TabIndex = 0;
            this.label7.Text = "Text:";
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Location = new System.Drawing.Point(6, 101);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(74, 13);
            this.label5.TabIndex = 6;
            this.label5.Text = "Text direction:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(6, 74);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(102, 13);
            this.label4.TabIndex = 4;
            this.label4.Text = "Text/Image relation:";
            // 
            // m_cmbTextAlign
            // 
            this.m_cmbTextAlign.FormattingEnabled = true;
            this.m_cmbTextAlign.Location = new System.Drawing.Point(148, 125);
            this.m_cmbTextAlign.Name = "m_cmbTextAlign";
            this.m_cmbTextAlign.Size = new System.Drawing.Size(140, 21);
            this.m_cmbTextAlign.TabIndex = 9;
            this.m_cmbTextAlign.SelectedIndexChanged += new System.EventHandler(this.m_cmbTextAlign_SelectedIndexChanged);
            // 
            // m_cmbTextDirection
            // 
            this.m_cmbTextDirection.FormattingEnabled = true;
            this.m_cmbTextDirection.Location = new System.Drawing.Point(148, 98);
            this.m_cmbTextDirection.Name = "m_cmbTextDirection";
            this.m_cmbTextDirection.Size = new System.Drawing.Size(140, 21);
            this.m_cmbTextDirection.TabIndex = 7;
            this.m_cmbTextDirection.SelectedIndexChanged += new System.EventHandler(this.m_cmbTextDirection_SelectedIndexChanged);
            // 
            // m_cmbTextImageRelation
            // 
            this.m_cmbTextImageRelation.FormattingEnabled = true;
            this.m_cmbTextImageRelation.Location = new System.Drawing.Point(148, 71);
            this.m_cmbTextImageRelation.Name = "m_cmbTextImageRelation";
            this.m_cmbTextImageRelation.Size = new System.Drawing.Size(140, 21);
            this.m_cmbTextImageRelation.TabIndex = 5;
            this.m_cmbTextImageRelation.SelectedIndexChanged += new System.EventHandler(this.m_cmbTextImageRelation_SelectedIndexChanged);
            // 
            // m_txtToolTip
            // 
            this.m_txtToolTip.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_txtToolTip.Location = new System.Drawing.Point(74, 46);
            this.m_txtToolTip.Name = "m_txtToolTip";
            this.m_txtToolTip.Size = new System.Drawing.Size(214, 20);
            this.m_txtToolTip.TabIndex = 3;
            this.m_txtToolTip.Validated += new System.EventHandler(this.m_txtToolTip_Validated);
            // 
            // m_txtItemText
            // 
            this.m_txtItemText.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_txtItemText.Location = new System.Drawing.Point(74, 19);
            this.m_txtItemText.Name = "m_txtItemText";
            this.m_txtItemText.Size = new System.Drawing.Size(214, 20);
            this.m_txtItemText.TabIndex = 1;
            this.m_txtItemText.Validated += new System.EventHandler(this.m_txtItemText_Validated);
            // 
            // m_cmbDisplayStyle
            // 
            this.m_cmbDisplayStyle.FormattingEnabled = true;
            this.m_cmbDisplayStyle.Location = new System.Drawing.Point(86, 6);
            this.m_cmbDisplayStyle.Name = "m_cmbDisplayStyle";
            this.m_cmbDisplayStyle.Size = new System.Drawing.Size(220, 21);
            this.m_cmbDisplayStyle.TabIndex = 1;
            this.m_cmbDisplayStyle.SelectedIndexChanged += new System.EventHandler(this.m_cmbDisplayStyle_SelectedIndexChanged);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(12, 9);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(68, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Display style:";
            // 
            // ToolBarItemTextForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(318, 278);
            this.Name = "ToolBarItemTextForm";
            this.Tag = "{0} - Text";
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
