/*
 * Backs the XLSX export options dialog. It inherits every control, property and handler from
 * XlsOptionsForm and changes only the form name, title and localization resources. The base
 * constructor runs first, so the XLS controls already exist and are localized when this
 * InitializeComponent runs.
 */
using System.Windows.Forms;
using System.ComponentModel;

using C1.Win.Localization;

using C1.FenleVel;
using C1.FenleVel.Export;
using C1.FenleVel.Export.Xls;
using C1.FenleVel.Localization;


namespace C1.FenleVel.Export
{
    /// <summary>
    /// Represents the form of Xlsx Export Dialog.
    /// </summary>
	[EndUserLocalizeOptions]
	[global::System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
    [global::SmartAssembly.Attributes.DoNotObfuscateType]
	public class XlsxOptionsForm : XlsOptionsForm
	{
		private System.ComponentModel.IContainer components;

		/// <summary>
		/// Init XlsxOptionsForm.
		/// </summary>
         [EditorBrowsable(EditorBrowsableState.Never)]
		public XlsxOptionsForm()
		{
            // Adjusts the controls the base constructor already created.
            InitializeComponent();
			// Localizes again with this type's own resources, which override the base form's
			// strings.
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(XlsxOptionsForm));
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Releases this class's own container before the base form disposes its controls.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if( components != null )
					components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_grpDocContentType.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numFontScaling)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).BeginInit();
			this.SuspendLayout();
			// 
			// XlsxOptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(383, 336);
			this.Name = "XlsxOptionsForm";
			this.Text = "Save as XLSX";
			this.m_grpDocContentType.ResumeLayout(false);
			this.m_grpDocContentType.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.m_numFontScaling)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.m_numTolerance)).EndInit();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
    }
}
