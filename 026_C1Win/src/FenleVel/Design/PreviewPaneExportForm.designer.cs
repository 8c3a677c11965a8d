namespace C1.Win.FenleVel.Design {
	partial class PreviewPaneExportForm {
		/// <summary>
		///Required designer variable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		#region Component Designer generated codes
		protected System.Windows.Forms.LinkLabel m_lblResetToDefault;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckedListBox m_chklExporters;
		private System.Windows.Forms.GroupBox m_grpSelectedExporter;
		private System.Windows.Forms.CheckBox m_chkPreview;
		private System.Windows.Forms.CheckBox m_chkShowOptions;
		private C1.Util.Design.ExternalEditorWrapper m_cpicOptionsDialogClassName;
		private System.Windows.Forms.Label m_lblOptionsDialogClassName;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		/// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
		protected override void Dispose( bool disposing ) {
			if( disposing && ( components != null ) ) {
				components.Dispose();
			}
			base.Dispose( disposing );
		}


		#region Windows Form Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			this.m_lblResetToDefault = new System.Windows.Forms.LinkLabel();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_chklExporters = new System.Windows.Forms.CheckedListBox();
			this.m_grpSelectedExporter = new System.Windows.Forms.GroupBox();
			this.m_lblOptionsDialogClassName = new System.Windows.Forms.Label();
			this.m_cpicOptionsDialogClassName = new C1.Util.Design.ExternalEditorWrapper();
			this.m_chkShowOptions = new System.Windows.Forms.CheckBox();
			this.m_chkPreview = new System.Windows.Forms.CheckBox();
			this.m_pnlCaption.SuspendLayout();
			this.m_pnlContent.SuspendLayout();
			( (System.ComponentModel.ISupportInitialize)( this.m_pbxImage ) ).BeginInit();
			this.groupBox1.SuspendLayout();
			this.m_grpSelectedExporter.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_pnlCaption
			// 
			this.m_pnlCaption.Size = new System.Drawing.Size( 298, 23 );
			// 
			// m_pnlContent
			// 
			this.m_pnlContent.Controls.Add( this.m_grpSelectedExporter );
			this.m_pnlContent.Controls.Add( this.groupBox1 );
			this.m_pnlContent.Controls.Add( this.m_lblResetToDefault );
			this.m_pnlContent.Size = new System.Drawing.Size( 298, 378 );
			// 
			// m_lblFormCaption
			// 
			this.m_lblFormCaption.Size = new System.Drawing.Size( 258, 17 );
			this.m_lblFormCaption.TabIndex = 0;
			this.m_lblFormCaption.Text = "Export";
			// 
			// m_lblResetToDefault
			// 
			this.m_lblResetToDefault.AutoSize = true;
			this.m_lblResetToDefault.Location = new System.Drawing.Point( 9, 358 );
			this.m_lblResetToDefault.Name = "m_lblResetToDefault";
			this.m_lblResetToDefault.Size = new System.Drawing.Size( 131, 13 );
			this.m_lblResetToDefault.TabIndex = 2;
			this.m_lblResetToDefault.TabStop = true;
			this.m_lblResetToDefault.Text = "Reset properties to default";
			this.m_lblResetToDefault.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler( this.m_lblResetToDefault_LinkClicked );
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add( this.m_chklExporters );
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point( 12, 6 );
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size( 274, 238 );
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			this.groupBox1.Text = "Export formats";
			// 
			// m_chklExporters
			// 
			this.m_chklExporters.BorderStyle = System.Windows.Forms.BorderStyle.None;
			this.m_chklExporters.FormattingEnabled = true;
			this.m_chklExporters.Location = new System.Drawing.Point( 6, 19 );
			this.m_chklExporters.Name = "m_chklExporters";
			this.m_chklExporters.Size = new System.Drawing.Size( 262, 210 );
			this.m_chklExporters.TabIndex = 0;
			this.m_chklExporters.SelectedIndexChanged += new System.EventHandler( this.m_chklExporters_SelectedIndexChanged );
			this.m_chklExporters.ItemCheck += new System.Windows.Forms.ItemCheckEventHandler( this.m_chklExporters_ItemCheck );
			// 
			// m_grpSelectedExporter
			// 
			this.m_grpSelectedExporter.Controls.Add( this.m_lblOptionsDialogClassName );
			this.m_grpSelectedExporter.Controls.Add( this.m_cpicOptionsDialogClassName );
			this.m_grpSelectedExporter.Controls.Add( this.m_chkShowOptions );
			this.m_grpSelectedExporter.Controls.Add( this.m_chkPreview );
			this.m_grpSelectedExporter.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_grpSelectedExporter.Location = new System.Drawing.Point( 12, 250 );
			this.m_grpSelectedExporter.Name = "m_grpSelectedExporter";
			this.m_grpSelectedExporter.Size = new System.Drawing.Size( 274, 105 );
			this.m_grpSelectedExporter.TabIndex = 1;
			this.m_grpSelectedExporter.TabStop = false;
			this.m_grpSelectedExporter.Text = "Selected Exporter";
			// 
			// m_lblOptionsDialogClassName
			// 
			this.m_lblOptionsDialogClassName.AutoSize = true;
			this.m_lblOptionsDialogClassName.Location = new System.Drawing.Point( 7, 62 );
			this.m_lblOptionsDialogClassName.Name = "m_lblOptionsDialogClassName";
			this.m_lblOptionsDialogClassName.Size = new System.Drawing.Size( 164, 13 );
			this.m_lblOptionsDialogClassName.TabIndex = 2;
			this.m_lblOptionsDialogClassName.Text = "Export options dialog class name:";
			// 
			// m_cpicOptionsDialogClassName
			// 
			this.m_cpicOptionsDialogClassName.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.m_cpicOptionsDialogClassName.FormattingEnabled = true;
			this.m_cpicOptionsDialogClassName.Location = new System.Drawing.Point( 6, 78 );
			this.m_cpicOptionsDialogClassName.Name = "m_cpicOptionsDialogClassName";
			this.m_cpicOptionsDialogClassName.Size = new System.Drawing.Size( 262, 21 );
			this.m_cpicOptionsDialogClassName.TabIndex = 3;
			this.m_cpicOptionsDialogClassName.Value = null;
			this.m_cpicOptionsDialogClassName.ValueChanged += new System.EventHandler( this.m_cpicOptionsDialogClassName_ValueChanged );
			// 
			// m_chkShowOptions
			// 
			this.m_chkShowOptions.AutoSize = true;
			this.m_chkShowOptions.Location = new System.Drawing.Point( 6, 42 );
			this.m_chkShowOptions.Name = "m_chkShowOptions";
			this.m_chkShowOptions.Size = new System.Drawing.Size( 153, 17 );
			this.m_chkShowOptions.TabIndex = 1;
			this.m_chkShowOptions.Text = "Show export options dialog";
			this.m_chkShowOptions.UseVisualStyleBackColor = true;
			this.m_chkShowOptions.CheckedChanged += new System.EventHandler( this.m_chkShowOptions_CheckedChanged );
			// 
			// m_chkPreview
			// 
			this.m_chkPreview.AutoSize = true;
			this.m_chkPreview.Location = new System.Drawing.Point( 6, 19 );
			this.m_chkPreview.Name = "m_chkPreview";
			this.m_chkPreview.Size = new System.Drawing.Size( 211, 17 );
			this.m_chkPreview.TabIndex = 0;
			this.m_chkPreview.Text = "Preview (open) the exported document";
			this.m_chkPreview.UseVisualStyleBackColor = true;
			this.m_chkPreview.CheckedChanged += new System.EventHandler( this.m_chkPreview_CheckedChanged );
			// 
			// PreviewPaneExportForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF( 6F, 13F );
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size( 298, 401 );
			this.Name = "PreviewPaneExportForm";
			this.m_pnlCaption.ResumeLayout( false );
			this.m_pnlContent.ResumeLayout( false );
			this.m_pnlContent.PerformLayout();
			( (System.ComponentModel.ISupportInitialize)( this.m_pbxImage ) ).EndInit();
			this.groupBox1.ResumeLayout( false );
			this.m_grpSelectedExporter.ResumeLayout( false );
			this.m_grpSelectedExporter.PerformLayout();
			this.ResumeLayout( false );

		}
		#endregion

		#endregion
	}
}
