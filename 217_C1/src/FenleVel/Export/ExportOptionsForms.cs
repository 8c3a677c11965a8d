/*
 * Two options dialogs built on ExportOptionsFormBase, one for saving as C1D and one for saving as
 * C1MDX, each laying out the OK, Cancel, document-info, preview and output-range controls that the
 * base form supplies. Each constructor builds the controls and then localizes them. The C1D form
 * adds a TrueType-font embedding checkbox and exposes its state and availability through two
 * virtual properties. The C1MDX form adds no controls, so it only repositions the inherited ones
 * and shrinks the client area.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;

using C1.Util.Win;

using C1.FenleVel;
using C1.FenleVel.Export;

using C1.FenleVel.Forms;

using C1.FenleVel.Localization;
using C1.Win.Localization;

namespace C1.FenleVel.Export
{   
	/// <summary>
	/// C1D Options Dialog. If you want a set non-default options for
	/// C1DExporter, create a new class derived from this one and reimplement
	/// <see cref="Exporter.OptionsFormClass"/> property
	/// and <see cref="Exporter.CopyPropertiesToOptionsForm(ExportOptionsFormBase)">CopyPropertiesToOptionsForm()</see> and 
	/// <see cref="Exporter.CopyPropertiesFromOptionsForm(ExportOptionsFormBase)">CopyPropertiesFromOptionsForm()</see> method of this class.
	/// </summary>
	[EndUserLocalizeOptions]
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1dOptionsForm : ExportOptionsFormBase
	{
		private global::System.ComponentModel.IContainer components;
		/// <summary>
		/// Embed TrueType Fonts checkbox.
		/// </summary>
		protected global::System.Windows.Forms.CheckBox m_chkEmbedFonts;

		/// <summary>
		/// Creates a new instance of <b>C1dOptionsForm</b> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1dOptionsForm()
		{
			// Localization runs after InitializeComponent so that every control, including the
			// embed-fonts checkbox, already exists when its text is replaced.
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1dOptionsForm));
		}

		#region " Windows Form Designer generated code "
		/// <summary>
		/// Gets or sets a value indicating is true type fonts should be embedded into exported document.
		/// </summary>
		[Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public virtual bool EmbedTrueTypeFonts
		{
			get
			{
				// No backing field is kept, so the value is always whatever the checkbox currently
				// shows.
				return m_chkEmbedFonts.Checked;
			}
			set
			{
				m_chkEmbedFonts.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating is Embed True Type Fonts option enabled.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool EmbedTrueTypeFontsEnabled
		{
			get
			{
				// Disabling the checkbox does not clear it, so EmbedTrueTypeFonts can still return
				// true while this returns false.
				return m_chkEmbedFonts.Enabled;
			}
			set
			{
				m_chkEmbedFonts.Enabled = value;
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// The buttons are anchored to the bottom so they follow that edge on resize. The checkbox
		/// sits at the top (y 12), above the preview checkbox (y 40). Each SetChildIndex(…, 0)
		/// moves a control to the front, so the last call leaves m_chkEmbedFonts frontmost.
		/// </summary>
		private void InitializeComponent()
		{
            m_chkEmbedFonts = new global::System.Windows.Forms.CheckBox();
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            this.m_btnOk.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOk.Location = new global::System.Drawing.Point(243, 37);
            this.m_btnOk.TabIndex = 2;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.Location = new global::System.Drawing.Point(243, 69);
            this.m_btnCancel.TabIndex = 3;
            // 
            // m_btnDocumentInfo
            // 
            this.m_btnDocumentInfo.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnDocumentInfo.Location = new global::System.Drawing.Point(12, 69);
            this.m_btnDocumentInfo.TabIndex = 5;
            // 
            // m_chkPreview
            // 
            this.m_chkPreview.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
            this.m_chkPreview.Location = new global::System.Drawing.Point(12, 40);
            this.m_chkPreview.TabIndex = 1;
            // 
            // m_btnOutputRange
            // 
            this.m_btnOutputRange.Anchor = ((global::System.Windows.Forms.AnchorStyles)((global::System.Windows.Forms.AnchorStyles.Bottom | global::System.Windows.Forms.AnchorStyles.Left)));
            this.m_btnOutputRange.Location = new global::System.Drawing.Point(12, 69);
            this.m_btnOutputRange.Visible = false;
            // 
            // m_chkEmbedFonts
            // 
            this.m_chkEmbedFonts.AutoSize = true;
            this.m_chkEmbedFonts.FlatStyle = global::System.Windows.Forms.FlatStyle.System;
            this.m_chkEmbedFonts.Location = new global::System.Drawing.Point(12, 12);
            this.m_chkEmbedFonts.Name = "m_chkEmbedFonts";
            this.m_chkEmbedFonts.Size = new global::System.Drawing.Size(140, 18);
            this.m_chkEmbedFonts.TabIndex = 0;
            this.m_chkEmbedFonts.Text = "Embed TrueType fonts";
            // 
            // C1dOptionsForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(330, 104);
            this.Controls.Add(this.m_chkEmbedFonts);
            this.Name = "C1dOptionsForm";
            this.Text = "Save as C1D";
            this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
            this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
            this.Controls.SetChildIndex(this.m_btnOk, 0);
            this.Controls.SetChildIndex(this.m_btnCancel, 0);
            this.Controls.SetChildIndex(this.m_chkPreview, 0);
            this.Controls.SetChildIndex(this.m_chkEmbedFonts, 0);
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
	
	/// <summary>
	/// C1MDX Options Dialog. If you want a set non-default options for
	/// C1MDXExporter, create a new class derived from this one and reimplement
	/// <see cref="Exporter.OptionsFormClass"/> property class and 
	/// <see cref="Exporter.CopyPropertiesToOptionsForm(ExportOptionsFormBase)">CopyPropertiesToOptionsForm()</see> and 
	/// <see cref="Exporter.CopyPropertiesFromOptionsForm(ExportOptionsFormBase)">CopyPropertiesFromOptionsForm()</see>
	/// </summary>
	[EndUserLocalizeOptions]
	[global::System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
    public class C1mdxOptionsForm : ExportOptionsFormBase
	{
		private global::System.ComponentModel.IContainer components;

		/// <summary>
		/// Creates a new instance of <b>C1mdxOptionsForm</b> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public C1mdxOptionsForm()
		{
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(C1mdxOptionsForm));
		}

		#region " Windows Form Designer generated code "
		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

        /// <summary>
        /// With no checkbox row, every inherited control sits 25 pixels higher than on the C1D form
        /// (OK 37→12, preview 40→15), and the client height drops from 104 to 78.
        /// </summary>
        private void InitializeComponent()
		{
            this.SuspendLayout();
            // 
            // m_btnOk
            // 
            this.m_btnOk.Location = new global::System.Drawing.Point(243, 12);
            this.m_btnOk.TabIndex = 2;
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Location = new global::System.Drawing.Point(243, 44);
            this.m_btnCancel.TabIndex = 3;
            // 
            // m_btnDocumentInfo
            // 
            this.m_btnDocumentInfo.Location = new global::System.Drawing.Point(12, 44);
            this.m_btnDocumentInfo.TabIndex = 5;
            // 
            // m_chkPreview
            // 
            this.m_chkPreview.Location = new global::System.Drawing.Point(12, 15);
            this.m_chkPreview.TabIndex = 1;
            // 
            // m_btnOutputRange
            // 
            this.m_btnOutputRange.Location = new global::System.Drawing.Point(12, 44);
            this.m_btnOutputRange.Visible = false;
            // 
            // C1mdxOptionsForm
            // 
            this.AutoScaleDimensions = new global::System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = global::System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new global::System.Drawing.Size(330, 78);
            this.Name = "C1dOptionsForm";
            this.Text = "Save as C1MDX";
            this.ResumeLayout(false);
            this.PerformLayout();
		}
		#endregion
	}
}
