/*
 * Implements a Windows Forms dialog that collects PDF export settings: compression, outlines,
 * PDF/A, font embedding, user and owner passwords, encryption level and four permission flags.
 * Most public properties have no backing field and read and write the dialog's controls directly,
 * so callers set them before showing the dialog and read them after it closes. The OK handler
 * checks that each password matches its confirmation and warns when permissions are restricted
 * without an owner password; only then does it set DialogResult to OK. Checking PDF/A forces font
 * embedding on and remembers the earlier choice so it can be restored when PDF/A is unchecked.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Reflection;
using SmartAssembly.Attributes;
using C1.Win.Document;

namespace C1.Win.Document.Export
{
	/// <summary>
	/// PDF options form. 
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	[DoNotObfuscateType]
	public class PdfOptionsFormBase : ExportOptionsFormBase
	{
		#region Constructors
		/// <summary>
		/// Default constructor.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfOptionsFormBase()
		{
			// The controls must exist before the next line hides the viewer preferences button and
			// before any property is touched, because every property dereferences a control.
			InitializeComponent();
			m_btnViewerPreferences.Visible = false;
			// Localization runs last, once every control it may reach has been created.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.Document.Export.FormStrings), this, typeof(PdfOptionsFormBase));
		}
		#endregion
		#region Public properties

		/// <summary>
		/// Gets or sets a value indicating whether to compress PDF.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool UseCompression
		{
			// The value lives only in the checkbox, so it is the state shown to the user at the
			// moment it is read.
			get
			{
				return m_chkCompress.Checked;
			}
			set
			{
				m_chkCompress.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to add outlines to exported PDF.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool UseOutlines
		{
			get
			{
				return m_chkOutlines.Checked;
			}
			set
			{
				m_chkOutlines.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether to make PDF compatible with PDF/A standard.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool PdfACompatible
		{
			get
			{
				return m_chkPdfACompatible.Checked;
			}
			set
			{
				m_chkPdfACompatible.Checked = value;
			}
		}


		/// <summary>
		/// Gets or sets a value indicating whether to embed fonts to PDF.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool EmbedFonts
		{
			get
			{
				return m_chkEmbedFonts.Checked;
			}
			set
			{
				 // While PDF/A is checked the checkbox is disabled, but this setter still changes
				 // it; a later uncheck of PDF/A then overwrites it with the remembered earlier
				 // value.
				 m_chkEmbedFonts.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates owner password.
		/// </summary>
		/// <remarks>
		/// The Owner password of an encrypted PDF allows you to remove security restrictions.
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SecurityOwnerPassword
		{
			get
			{
				return m_txtSecurityOwnerPassword.Text;
			}
			set
			{
				// Both the entry box and its confirmation box are filled so that a password set in
				// code passes the match check in the OK handler; the getter reads only the entry
				// box.
				m_txtSecurityOwnerPassword.Text = value;
				m_txtSecurityConfirmOwnerPassword.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates user password.
		/// </summary>
		/// <remarks>
		/// End user must provide this password to open the encrypted PDF. 
		/// </remarks>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual string SecurityUserPassword
		{
			get
			{
				return m_txtSecurityUserPassword.Text;
			}
			set
			{
				// As with the owner password, the confirmation box is filled too, so the OK
				// handler sees a match.
				m_txtSecurityUserPassword.Text = value;
				m_txtSecurityConfirmUserPassword.Text = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates the encryption type which will be applied when exporting PDF.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual PdfEncryptionType EncryptionType
		{
			get
			{
				// Buttons are tested in the order RC4 40, RC4 128, AES 128, and the first checked
				// one wins; if none is checked, Standard40 is returned.
				if (this.m_rbtEncryptionRC4_40.Checked)
				{
					return PdfEncryptionType.Standard40;
				}
				else if (this.m_rbtEncryptionRC4_128.Checked)
				{
					return PdfEncryptionType.Standard128;
				}
				else if (this.m_rbtEncryptionAES_128.Checked)
				{
					return PdfEncryptionType.Aes128;
				}
				return PdfEncryptionType.Standard40;
			}
			set
			{
				// The three buttons share one group box, so checking one unchecks the others; any
				// other enum value leaves the current selection unchanged.
				switch (value)
				{
					case PdfEncryptionType.Standard40:
						m_rbtEncryptionRC4_40.Checked = true;
						break;
					case PdfEncryptionType.Standard128:
						this.m_rbtEncryptionRC4_128.Checked = true;
						break;
					case PdfEncryptionType.Aes128:
						this.m_rbtEncryptionAES_128.Checked = true;
						break;
					default:
						break;
				}
			}
		}
		/// <summary>
		/// Gets or sets a value that indicates whether to allow printing.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SecurityAllowPrint
		{
			get
			{
				return m_chkSecurityAllowPrint.Checked;
			}
			set
			{
				m_chkSecurityAllowPrint.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether to allow copying content.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SecurityAllowCopyContent
		{
			get
			{
				return m_chkSecurityAllowCopyContent.Checked;
			}
			set
			{
				m_chkSecurityAllowCopyContent.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether to allow editing content.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SecurityAllowEditContent
		{
			get
			{
				return m_chkSecurityAllowEditContent.Checked;
			}
			set
			{
				m_chkSecurityAllowEditContent.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates whether to allow editing annotations.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool SecurityAllowEditAnnotations
		{
			get
			{
				return m_chkSecurityAllowEditAnnotations.Checked;
			}
			set
			{
				m_chkSecurityAllowEditAnnotations.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets a value that indicates viewer preferences
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal GrapeCity.Documents.Pdf.ViewerPreferences ViewerPreferences
		{
			// Plain storage that no control on this form reads or writes.
			get;
			set;
		}

		/// <summary>
		/// Gets or sets a value that indicates viewer preferences
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		internal C1.Pdf.PdfViewerPreferences ViewerPreferencesC1Pdf
		{
			// A second viewer preferences value of a different type, stored beside the first and
			// likewise not shown in any control.
			get;
			set;
		}

		#endregion
		#region Implementation
		/// <summary>
		/// The designer sets the OK button's DialogResult to None, so the form stays open unless
		/// this handler reaches the assignment at its end. The owner password pair is checked
		/// before the user password pair.
		/// </summary>
		private void m_btnOk_Click(object sender, System.EventArgs e)
		{
			if (m_txtSecurityConfirmOwnerPassword.Text != m_txtSecurityOwnerPassword.Text)
			{
				// Focus moves to the field to fix before the modal message appears, so it is ready
				// when the box closes.
				ActiveControl = m_txtSecurityOwnerPassword;
				MessageBox.Show(this, Strings.PdfOptionsErrorOwnerPwdMismatch, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else if (m_txtSecurityConfirmUserPassword.Text != m_txtSecurityUserPassword.Text)
			{
				ActiveControl = m_txtSecurityUserPassword;
				MessageBox.Show(this, Strings.PdfOptionsErrorUserPwdMismatch, Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
			}
			else
			{
				// The warning appears only when the owner password is empty and at least one of
				// the four permission boxes is cleared; for example, an empty owner password with
				// printing unchecked prompts Yes/No, where No keeps the dialog open and Yes closes
				// it with OK.
				if ((m_txtSecurityOwnerPassword.Text == null || m_txtSecurityOwnerPassword.Text.Length == 0)
					&& (!m_chkSecurityAllowCopyContent.Checked || !m_chkSecurityAllowEditAnnotations.Checked
					|| !m_chkSecurityAllowEditContent.Checked || !m_chkSecurityAllowPrint.Checked))
				{
					if (MessageBox.Show(this, Strings.PdfOptionsRestrictionsWarning, Strings.Warning, MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					{
						ActiveControl = m_txtSecurityOwnerPassword;
						return;
					}
				}
				DialogResult = DialogResult.OK;
			}
		}

		/// <summary>
		/// Holds the font embedding choice from just before PDF/A was checked; it starts as false.
		/// </summary>
		bool _previousEmbedFont;
		private void m_chkPdfACompatible_CheckedChanged(object sender, EventArgs e)
		{
			// This handler also runs when PdfACompatible is set in code. Example: with embedding
			// off, checking PDF/A saves false, sets embedding on and disables the box; unchecking
			// sets embedding back to false and re-enables the box.
			if (m_chkPdfACompatible.Checked)
			{
				_previousEmbedFont = this.EmbedFonts;
				this.EmbedFonts = true;
				m_chkEmbedFonts.Enabled = false;
			}
			else
			{
				this.EmbedFonts = _previousEmbedFont;
				m_chkEmbedFonts.Enabled = true;
			}
		}

		/// <summary>
		/// Clean up all resources.
		/// </summary>
		/// <param name="disposing">A value indicating whether the managed objects should be disposed.</param>
		protected override void Dispose(bool disposing)
		{
			// Only on an explicit dispose are the managed designer components released; the base
			// class then completes the disposal.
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
		/// Designer container released in Dispose; it is never assigned in this code, so the null
		/// check there skips it.
		/// </summary>
		private System.ComponentModel.Container components = null;

		#region Designer generated code
		/// <summary>
		/// Besides creating and placing the controls, this sets the OK button's DialogResult to
		/// None so the Click handler decides whether to close, limits each password box to 32
		/// characters, wires the PDF/A CheckedChanged handler, and orders the child controls with
		/// SetChildIndex between suspended and resumed layout.
		/// </summary>
		private void InitializeComponent()
		{
			this.m_chkEmbedFonts = new System.Windows.Forms.CheckBox();
			this.m_SecurityGroupBox = new System.Windows.Forms.GroupBox();
			this.m_EncryptionGroupBox = new System.Windows.Forms.GroupBox();
			this.m_rbtEncryptionRC4_128 = new System.Windows.Forms.RadioButton();
			this.m_rbtEncryptionAES_128 = new System.Windows.Forms.RadioButton();
			this.m_rbtEncryptionRC4_40 = new System.Windows.Forms.RadioButton();
			this.m_txtSecurityConfirmOwnerPassword = new System.Windows.Forms.TextBox();
			this.m_txtSecurityConfirmUserPassword = new System.Windows.Forms.TextBox();
			this.m_txtSecurityOwnerPassword = new System.Windows.Forms.TextBox();
			this.m_txtSecurityUserPassword = new System.Windows.Forms.TextBox();
			this.m_lblOwnerPwd2 = new System.Windows.Forms.Label();
			this.m_lblUserPwd2 = new System.Windows.Forms.Label();
			this.m_lblOwnerPwd = new System.Windows.Forms.Label();
			this.m_lblUserPwd = new System.Windows.Forms.Label();
			this.m_RestrictionsGroupBox = new System.Windows.Forms.GroupBox();
			this.m_chkSecurityAllowEditAnnotations = new System.Windows.Forms.CheckBox();
			this.m_chkSecurityAllowEditContent = new System.Windows.Forms.CheckBox();
			this.m_chkSecurityAllowCopyContent = new System.Windows.Forms.CheckBox();
			this.m_chkSecurityAllowPrint = new System.Windows.Forms.CheckBox();
			this.m_chkCompress = new System.Windows.Forms.CheckBox();
			this.m_btnViewerPreferences = new System.Windows.Forms.Button();
			this.m_GeneralGroupBox = new System.Windows.Forms.GroupBox();
			this.m_chkOutlines = new System.Windows.Forms.CheckBox();
			this.m_chkPdfACompatible = new System.Windows.Forms.CheckBox();
			this.m_SecurityGroupBox.SuspendLayout();
			this.m_EncryptionGroupBox.SuspendLayout();
			this.m_RestrictionsGroupBox.SuspendLayout();
			this.m_GeneralGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
			this.m_btnOk.Location = new System.Drawing.Point(362, 336);
			this.m_btnOk.TabIndex = 7;
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right;
			this.m_btnCancel.Location = new System.Drawing.Point(443, 336);
			this.m_btnCancel.TabIndex = 8;
			// 
			// m_btnDocumentInfo
			// 
			this.m_btnDocumentInfo.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.m_btnDocumentInfo.Location = new System.Drawing.Point(7, 336);
			this.m_btnDocumentInfo.TabIndex = 4;
			// 
			// m_chkPreview
			// 
			this.m_chkPreview.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.m_chkPreview.Location = new System.Drawing.Point(12, 312);
			this.m_chkPreview.Size = new System.Drawing.Size(193, 18);
			// 
			// m_btnOutputRange
			// 
			this.m_btnOutputRange.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.m_btnOutputRange.Location = new System.Drawing.Point(109, 336);
			this.m_btnOutputRange.TabIndex = 5;
			// 
			// m_chkEmbedFonts
			// 
			this.m_chkEmbedFonts.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkEmbedFonts.Location = new System.Drawing.Point(6, 44);
			this.m_chkEmbedFonts.Name = "m_chkEmbedFonts";
			this.m_chkEmbedFonts.Size = new System.Drawing.Size(232, 24);
			this.m_chkEmbedFonts.TabIndex = 0;
			this.m_chkEmbedFonts.Text = "Embed TrueType fonts";
			// 
			// m_SecurityGroupBox
			// 
			this.m_SecurityGroupBox.Controls.Add(this.m_EncryptionGroupBox);
			this.m_SecurityGroupBox.Controls.Add(this.m_txtSecurityConfirmOwnerPassword);
			this.m_SecurityGroupBox.Controls.Add(this.m_txtSecurityConfirmUserPassword);
			this.m_SecurityGroupBox.Controls.Add(this.m_txtSecurityOwnerPassword);
			this.m_SecurityGroupBox.Controls.Add(this.m_txtSecurityUserPassword);
			this.m_SecurityGroupBox.Controls.Add(this.m_lblOwnerPwd2);
			this.m_SecurityGroupBox.Controls.Add(this.m_lblUserPwd2);
			this.m_SecurityGroupBox.Controls.Add(this.m_lblOwnerPwd);
			this.m_SecurityGroupBox.Controls.Add(this.m_lblUserPwd);
			this.m_SecurityGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_SecurityGroupBox.Location = new System.Drawing.Point(12, 92);
			this.m_SecurityGroupBox.Name = "m_SecurityGroupBox";
			this.m_SecurityGroupBox.Size = new System.Drawing.Size(506, 127);
			this.m_SecurityGroupBox.TabIndex = 1;
			this.m_SecurityGroupBox.TabStop = false;
			this.m_SecurityGroupBox.Text = "Password security";
			// 
			// m_EncryptionGroupBox
			// 
			this.m_EncryptionGroupBox.Controls.Add(this.m_rbtEncryptionRC4_128);
			this.m_EncryptionGroupBox.Controls.Add(this.m_rbtEncryptionAES_128);
			this.m_EncryptionGroupBox.Controls.Add(this.m_rbtEncryptionRC4_40);
			this.m_EncryptionGroupBox.Location = new System.Drawing.Point(340, 19);
			this.m_EncryptionGroupBox.Name = "m_EncryptionGroupBox";
			this.m_EncryptionGroupBox.Size = new System.Drawing.Size(160, 98);
			this.m_EncryptionGroupBox.TabIndex = 8;
			this.m_EncryptionGroupBox.TabStop = false;
			this.m_EncryptionGroupBox.Text = "Encryption level:";
			// 
			// m_rbtEncryptionRC4_128
			// 
			this.m_rbtEncryptionRC4_128.AutoSize = true;
			this.m_rbtEncryptionRC4_128.Location = new System.Drawing.Point(6, 42);
			this.m_rbtEncryptionRC4_128.Name = "m_rbtEncryptionRC4_128";
			this.m_rbtEncryptionRC4_128.Size = new System.Drawing.Size(81, 17);
			this.m_rbtEncryptionRC4_128.TabIndex = 1;
			this.m_rbtEncryptionRC4_128.TabStop = true;
			this.m_rbtEncryptionRC4_128.Text = "RC4 128 bit";
			this.m_rbtEncryptionRC4_128.UseVisualStyleBackColor = true;
			// 
			// m_rbtEncryptionAES_128
			// 
			this.m_rbtEncryptionAES_128.AutoSize = true;
			this.m_rbtEncryptionAES_128.Location = new System.Drawing.Point(6, 65);
			this.m_rbtEncryptionAES_128.Name = "m_rbtEncryptionAES_128";
			this.m_rbtEncryptionAES_128.Size = new System.Drawing.Size(81, 17);
			this.m_rbtEncryptionAES_128.TabIndex = 2;
			this.m_rbtEncryptionAES_128.TabStop = true;
			this.m_rbtEncryptionAES_128.Text = "AES 128 bit";
			this.m_rbtEncryptionAES_128.UseVisualStyleBackColor = true;
			// 
			// m_rbtEncryptionRC4_40
			// 
			this.m_rbtEncryptionRC4_40.AutoSize = true;
			this.m_rbtEncryptionRC4_40.Location = new System.Drawing.Point(6, 19);
			this.m_rbtEncryptionRC4_40.Name = "m_rbtEncryptionRC4_40";
			this.m_rbtEncryptionRC4_40.Size = new System.Drawing.Size(75, 17);
			this.m_rbtEncryptionRC4_40.TabIndex = 0;
			this.m_rbtEncryptionRC4_40.TabStop = true;
			this.m_rbtEncryptionRC4_40.Text = "RC4 40 bit";
			this.m_rbtEncryptionRC4_40.UseVisualStyleBackColor = true;
			// 
			// m_txtSecurityConfirmOwnerPassword
			// 
			this.m_txtSecurityConfirmOwnerPassword.Location = new System.Drawing.Point(199, 101);
			this.m_txtSecurityConfirmOwnerPassword.MaxLength = 32;
			this.m_txtSecurityConfirmOwnerPassword.Name = "m_txtSecurityConfirmOwnerPassword";
			this.m_txtSecurityConfirmOwnerPassword.PasswordChar = '*';
			this.m_txtSecurityConfirmOwnerPassword.Size = new System.Drawing.Size(100, 20);
			this.m_txtSecurityConfirmOwnerPassword.TabIndex = 7;
			// 
			// m_txtSecurityConfirmUserPassword
			// 
			this.m_txtSecurityConfirmUserPassword.Location = new System.Drawing.Point(199, 41);
			this.m_txtSecurityConfirmUserPassword.MaxLength = 32;
			this.m_txtSecurityConfirmUserPassword.Name = "m_txtSecurityConfirmUserPassword";
			this.m_txtSecurityConfirmUserPassword.PasswordChar = '*';
			this.m_txtSecurityConfirmUserPassword.Size = new System.Drawing.Size(100, 20);
			this.m_txtSecurityConfirmUserPassword.TabIndex = 3;
			// 
			// m_txtSecurityOwnerPassword
			// 
			this.m_txtSecurityOwnerPassword.Location = new System.Drawing.Point(199, 77);
			this.m_txtSecurityOwnerPassword.MaxLength = 32;
			this.m_txtSecurityOwnerPassword.Name = "m_txtSecurityOwnerPassword";
			this.m_txtSecurityOwnerPassword.PasswordChar = '*';
			this.m_txtSecurityOwnerPassword.Size = new System.Drawing.Size(100, 20);
			this.m_txtSecurityOwnerPassword.TabIndex = 5;
			// 
			// m_txtSecurityUserPassword
			// 
			this.m_txtSecurityUserPassword.Location = new System.Drawing.Point(199, 17);
			this.m_txtSecurityUserPassword.MaxLength = 32;
			this.m_txtSecurityUserPassword.Name = "m_txtSecurityUserPassword";
			this.m_txtSecurityUserPassword.PasswordChar = '*';
			this.m_txtSecurityUserPassword.Size = new System.Drawing.Size(100, 20);
			this.m_txtSecurityUserPassword.TabIndex = 1;
			// 
			// m_lblOwnerPwd2
			// 
			this.m_lblOwnerPwd2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblOwnerPwd2.Location = new System.Drawing.Point(16, 103);
			this.m_lblOwnerPwd2.Name = "m_lblOwnerPwd2";
			this.m_lblOwnerPwd2.Size = new System.Drawing.Size(177, 14);
			this.m_lblOwnerPwd2.TabIndex = 6;
			this.m_lblOwnerPwd2.Text = "Confirm permissions password:";
			this.m_lblOwnerPwd2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblUserPwd2
			// 
			this.m_lblUserPwd2.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblUserPwd2.Location = new System.Drawing.Point(16, 43);
			this.m_lblUserPwd2.Name = "m_lblUserPwd2";
			this.m_lblUserPwd2.Size = new System.Drawing.Size(177, 14);
			this.m_lblUserPwd2.TabIndex = 2;
			this.m_lblUserPwd2.Text = "Confirm document open password:";
			this.m_lblUserPwd2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblOwnerPwd
			// 
			this.m_lblOwnerPwd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblOwnerPwd.Location = new System.Drawing.Point(16, 79);
			this.m_lblOwnerPwd.Name = "m_lblOwnerPwd";
			this.m_lblOwnerPwd.Size = new System.Drawing.Size(177, 14);
			this.m_lblOwnerPwd.TabIndex = 4;
			this.m_lblOwnerPwd.Text = "Permissions (owner) password:";
			this.m_lblOwnerPwd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_lblUserPwd
			// 
			this.m_lblUserPwd.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_lblUserPwd.Location = new System.Drawing.Point(16, 19);
			this.m_lblUserPwd.Name = "m_lblUserPwd";
			this.m_lblUserPwd.Size = new System.Drawing.Size(177, 14);
			this.m_lblUserPwd.TabIndex = 0;
			this.m_lblUserPwd.Text = "Document open (user) password:";
			this.m_lblUserPwd.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// m_RestrictionsGroupBox
			// 
			this.m_RestrictionsGroupBox.Controls.Add(this.m_chkSecurityAllowEditAnnotations);
			this.m_RestrictionsGroupBox.Controls.Add(this.m_chkSecurityAllowEditContent);
			this.m_RestrictionsGroupBox.Controls.Add(this.m_chkSecurityAllowCopyContent);
			this.m_RestrictionsGroupBox.Controls.Add(this.m_chkSecurityAllowPrint);
			this.m_RestrictionsGroupBox.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_RestrictionsGroupBox.Location = new System.Drawing.Point(12, 225);
			this.m_RestrictionsGroupBox.Name = "m_RestrictionsGroupBox";
			this.m_RestrictionsGroupBox.Size = new System.Drawing.Size(506, 74);
			this.m_RestrictionsGroupBox.TabIndex = 2;
			this.m_RestrictionsGroupBox.TabStop = false;
			this.m_RestrictionsGroupBox.Text = "Document restrictions";
			// 
			// m_chkSecurityAllowEditAnnotations
			// 
			this.m_chkSecurityAllowEditAnnotations.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkSecurityAllowEditAnnotations.Location = new System.Drawing.Point(284, 43);
			this.m_chkSecurityAllowEditAnnotations.Name = "m_chkSecurityAllowEditAnnotations";
			this.m_chkSecurityAllowEditAnnotations.Size = new System.Drawing.Size(216, 24);
			this.m_chkSecurityAllowEditAnnotations.TabIndex = 3;
			this.m_chkSecurityAllowEditAnnotations.Text = "Allow annotations editing";
			// 
			// m_chkSecurityAllowEditContent
			// 
			this.m_chkSecurityAllowEditContent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkSecurityAllowEditContent.Location = new System.Drawing.Point(284, 19);
			this.m_chkSecurityAllowEditContent.Name = "m_chkSecurityAllowEditContent";
			this.m_chkSecurityAllowEditContent.Size = new System.Drawing.Size(216, 24);
			this.m_chkSecurityAllowEditContent.TabIndex = 2;
			this.m_chkSecurityAllowEditContent.Text = "Allow content editing";
			// 
			// m_chkSecurityAllowCopyContent
			// 
			this.m_chkSecurityAllowCopyContent.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkSecurityAllowCopyContent.Location = new System.Drawing.Point(6, 43);
			this.m_chkSecurityAllowCopyContent.Name = "m_chkSecurityAllowCopyContent";
			this.m_chkSecurityAllowCopyContent.Size = new System.Drawing.Size(216, 24);
			this.m_chkSecurityAllowCopyContent.TabIndex = 1;
			this.m_chkSecurityAllowCopyContent.Text = "Allow content copying or extraction";
			// 
			// m_chkSecurityAllowPrint
			// 
			this.m_chkSecurityAllowPrint.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkSecurityAllowPrint.Location = new System.Drawing.Point(6, 19);
			this.m_chkSecurityAllowPrint.Name = "m_chkSecurityAllowPrint";
			this.m_chkSecurityAllowPrint.Size = new System.Drawing.Size(216, 24);
			this.m_chkSecurityAllowPrint.TabIndex = 0;
			this.m_chkSecurityAllowPrint.Text = "Allow printing";
			// 
			// m_chkCompress
			// 
			this.m_chkCompress.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkCompress.Location = new System.Drawing.Point(268, 19);
			this.m_chkCompress.Name = "m_chkCompress";
			this.m_chkCompress.Size = new System.Drawing.Size(232, 24);
			this.m_chkCompress.TabIndex = 2;
			this.m_chkCompress.Text = "Use compression";
			// 
			// m_btnViewerPreferences
			// 
			this.m_btnViewerPreferences.Anchor = System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left;
			this.m_btnViewerPreferences.Location = new System.Drawing.Point(211, 336);
			this.m_btnViewerPreferences.Name = "m_btnViewerPreferences";
			this.m_btnViewerPreferences.Size = new System.Drawing.Size(124, 23);
			this.m_btnViewerPreferences.TabIndex = 6;
			this.m_btnViewerPreferences.Text = "Viewer preferences...";
			this.m_btnViewerPreferences.UseVisualStyleBackColor = true;
			// 
			// m_GeneralGroupBox
			// 
			this.m_GeneralGroupBox.Controls.Add(this.m_chkPdfACompatible);
			this.m_GeneralGroupBox.Controls.Add(this.m_chkOutlines);
			this.m_GeneralGroupBox.Controls.Add(this.m_chkEmbedFonts);
			this.m_GeneralGroupBox.Controls.Add(this.m_chkCompress);
			this.m_GeneralGroupBox.Location = new System.Drawing.Point(12, 12);
			this.m_GeneralGroupBox.Name = "m_GeneralGroupBox";
			this.m_GeneralGroupBox.Size = new System.Drawing.Size(506, 74);
			this.m_GeneralGroupBox.TabIndex = 0;
			this.m_GeneralGroupBox.TabStop = false;
			this.m_GeneralGroupBox.Text = "General";
			// 
			// m_chkOutlines
			// 
			this.m_chkOutlines.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkOutlines.Location = new System.Drawing.Point(268, 44);
			this.m_chkOutlines.Name = "m_chkOutlines";
			this.m_chkOutlines.Size = new System.Drawing.Size(232, 24);
			this.m_chkOutlines.TabIndex = 3;
			this.m_chkOutlines.Text = "Generate outlines";
			// 
			// m_chkPdfACompatible
			// 
			this.m_chkPdfACompatible.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkPdfACompatible.Location = new System.Drawing.Point(6, 19);
			this.m_chkPdfACompatible.Name = "m_chkPdfACompatible";
			this.m_chkPdfACompatible.Size = new System.Drawing.Size(232, 24);
			this.m_chkPdfACompatible.TabIndex = 4;
			this.m_chkPdfACompatible.Text = "PDF/A compatible (level 2B)";
			this.m_chkPdfACompatible.CheckedChanged += new System.EventHandler(this.m_chkPdfACompatible_CheckedChanged);
			// 
			// PdfOptionsFormBase
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(530, 369);
			this.Controls.Add(this.m_GeneralGroupBox);
			this.Controls.Add(this.m_btnViewerPreferences);
			this.Controls.Add(this.m_SecurityGroupBox);
			this.Controls.Add(this.m_RestrictionsGroupBox);
			this.Name = "PdfOptionsFormBase";
			this.Text = "Save as PDF";
			this.Controls.SetChildIndex(this.m_btnOk, 0);
			this.Controls.SetChildIndex(this.m_btnOutputRange, 0);
			this.Controls.SetChildIndex(this.m_RestrictionsGroupBox, 0);
			this.Controls.SetChildIndex(this.m_btnCancel, 0);
			this.Controls.SetChildIndex(this.m_chkPreview, 0);
			this.Controls.SetChildIndex(this.m_SecurityGroupBox, 0);
			this.Controls.SetChildIndex(this.m_btnDocumentInfo, 0);
			this.Controls.SetChildIndex(this.m_btnViewerPreferences, 0);
			this.Controls.SetChildIndex(this.m_GeneralGroupBox, 0);
			this.m_SecurityGroupBox.ResumeLayout(false);
			this.m_SecurityGroupBox.PerformLayout();
			this.m_EncryptionGroupBox.ResumeLayout(false);
			this.m_EncryptionGroupBox.PerformLayout();
			this.m_RestrictionsGroupBox.ResumeLayout(false);
			this.m_GeneralGroupBox.ResumeLayout(false);
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
		/// <summary>
		/// Embed fonts check box control.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkEmbedFonts;
		/// <summary>
		/// Confirm user password textbox.
		/// </summary>
		protected System.Windows.Forms.TextBox m_txtSecurityConfirmUserPassword;
		/// <summary>
		/// User password textbox.
		/// </summary>
		protected System.Windows.Forms.TextBox m_txtSecurityUserPassword;
		/// <summary>
		/// Allow edit annotations checkbox.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkSecurityAllowEditAnnotations;
		/// <summary>
		/// Allow edit content checkbox.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkSecurityAllowEditContent;
		/// <summary>
		/// Allow copy content checkbox.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkSecurityAllowCopyContent;
		/// <summary>
		/// Allow print checkbox.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkSecurityAllowPrint;
		/// <summary>
		/// Compress checkbox.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkCompress;
		/// <summary>
		/// Confirm owner password textbox.
		/// </summary>
		protected System.Windows.Forms.TextBox m_txtSecurityConfirmOwnerPassword;
		/// <summary>
		/// Owner password textbox.
		/// </summary>
		protected System.Windows.Forms.TextBox m_txtSecurityOwnerPassword;
		/// <summary>
		/// Security groupbox.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_SecurityGroupBox;
		/// <summary>
		/// Restrictions groupbox.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_RestrictionsGroupBox;
		/// <summary>
		/// Lable for owner password textbox.
		/// </summary>
		protected System.Windows.Forms.Label m_lblOwnerPwd;
		/// <summary>
		/// Label for confirm owner password textbox.
		/// </summary>
		protected System.Windows.Forms.Label m_lblOwnerPwd2;
		/// <summary>
		/// Label for user password textbox.
		/// </summary>
		protected System.Windows.Forms.Label m_lblUserPwd;
		/// <summary>
		/// Label for confirm user password textbox.
		/// </summary>
		protected System.Windows.Forms.Label m_lblUserPwd2;
		/// <summary>
		/// Viewer preferences button.
		/// </summary>
		protected System.Windows.Forms.Button m_btnViewerPreferences;
		/// <summary>
		/// General groupBox.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_GeneralGroupBox;
		/// <summary>
		/// The AES radio button is read and written only through EncryptionType, which maps it to
		/// PdfEncryptionType.Aes128.
		/// </summary>
		protected System.Windows.Forms.RadioButton m_rbtEncryptionAES_128;
		protected System.Windows.Forms.RadioButton m_rbtEncryptionRC4_128;
		protected System.Windows.Forms.RadioButton m_rbtEncryptionRC4_40;
		/// <summary>
		/// Parent of the three encryption radio buttons, which gives them their one-of-three
		/// behavior.
		/// </summary>
		protected System.Windows.Forms.GroupBox m_EncryptionGroupBox;
		protected System.Windows.Forms.CheckBox m_chkOutlines;
		/// <summary>
		/// Its CheckedChanged handler forces and locks m_chkEmbedFonts while it is checked.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkPdfACompatible;
		#endregion
	}
}
