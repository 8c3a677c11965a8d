/*
 * Implements a Windows Forms dialog for PDF export settings: general flags, document-open and
 * permissions passwords, encryption level, restriction flags and viewer preferences. Most public
 * properties read or write a designer-created control directly, so their values live in the
 * controls, while viewer preferences are held in _viewerPreferences and edited through a second
 * dialog. The OK handler checks that each password matches its confirmation and warns about
 * restrictions without a permissions password before closing. Checking the PDF/A box forces font
 * embedding on and locks it; unchecking restores the earlier choice.
 */
using System;
using System.Reflection;
using System.ComponentModel;
using System.Windows.Forms;

// ReSharper disable ArrangeThisQualifier
// ReSharper disable InconsistentNaming
namespace C1.FenleVel.Export
{
	/// <summary>
	/// Represents the PDF export options dialog.
	/// </summary>
	[C1.Win.Localization.EndUserLocalizeOptions]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[Obfuscation(Exclude = true, ApplyToMembers = true)]
	public class PdfOptionsForm : ExportOptionsFormBase
	{
		/// <summary>
		/// Null until assigned through ViewerPreferences or until the first OK in the viewer
		/// preferences dialog; after that, the same instance is updated in place with AssignFrom,
		/// so anyone holding the reference sees later edits.
		/// </summary>
		private PdfViewerPreferences _viewerPreferences;
		/// <summary>
		/// Embed-fonts choice to restore when PDF/A is turned off; captured in the constructor and
		/// again each time PDF/A is checked.
		/// </summary>
		private bool _previousEmbedFont;

		/// <summary>
		/// Initializes a new instance of the <see cref="PdfOptionsForm"/> class.
		/// </summary>
		[EditorBrowsable(EditorBrowsableState.Never)]
		public PdfOptionsForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Must come after InitializeComponent so the checkbox exists; the designer sets no
			// Checked value, so this starts as false.
			this._previousEmbedFont = this.EmbedTrueTypeFonts;
			// Runs after the controls are created, so every control built above can be localized.
			C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.FenleVel.Localization.Strings), this, typeof(PdfOptionsForm));
		}

		/// <summary>
		/// Initializes options forms options.
		/// </summary>
		protected override void Init()
		{
			// Adds nothing to the base initialisation.
			base.Init();
		}

		#region Properties

		/// <summary>
		/// Indicates whether document output with compression.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool UseCompression 
		{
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
		/// Indicates whether document output as PDF/A compatible.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool PdfACompatible
		{
			get
			{
				return m_chkPdfA2b.Checked;
			}
			set
			{
				m_chkPdfA2b.Checked = value;
			}
		}

		/// <summary>
		/// Indicates whether embedding of TrueType fonts to PDF should be performed.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool EmbedTrueTypeFonts 
		{
			get
			{
				return m_chkEmbedFonts.Checked;
			}
			set
			{
				m_chkEmbedFonts.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets password to encrypt PDF file.
		/// </summary>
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
				// The confirmation box gets the same text so that a password set in code passes
				// the mismatch check in m_btnOk_Click.
				m_txtSecurityOwnerPassword.Text = value;
				m_txtSecurityConfirmOwnerPassword.Text = value;
			}
		}
		/// <summary>
		/// Gets or sets password to encrypt PDF file.
		/// </summary>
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
				// Same pairing as the owner password: without it, a value set in code would fail
				// the confirmation check on OK.
				m_txtSecurityUserPassword.Text = value;
				m_txtSecurityConfirmUserPassword.Text = value;
			}
		}
		/// <summary>
		/// Gets or sets algoritm to encrypt PDF file.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual PdfSecurity.EncryptionType Encryption 
		{
			get
			{
				// Radio buttons are tested in order, and AES_128 is also the fallback when none is
				// checked, for example before the setter has ever run.
				if(m_rbtEncryptionRC4_40.Checked)
					return PdfSecurity.EncryptionType.RC4_40;
				if(m_rbtEncryptionRC4_128.Checked)
					return PdfSecurity.EncryptionType.RC4_128;
				if(m_rbtEncryptionAES_128.Checked)
					return PdfSecurity.EncryptionType.AES_128;
				return PdfSecurity.EncryptionType.AES_128;
			}
			set
			{
				// Radio buttons sharing m_EncryptionGroupBox uncheck one another automatically; a
				// value outside these three cases leaves the current selection as it is.
				switch(value)
				{
					case PdfSecurity.EncryptionType.RC4_40:
						m_rbtEncryptionRC4_40.Checked = true;
						break;
					case PdfSecurity.EncryptionType.RC4_128:
						m_rbtEncryptionRC4_128.Checked = true;
						break;
					case PdfSecurity.EncryptionType.AES_128:
						m_rbtEncryptionAES_128.Checked = true;
						break;
				}
			}
		}
		/// <summary>
		/// Allow printing of restricted PDF file.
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
		/// Allow content copying of restricted PDF file.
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
		/// Allow content editing of restricted PDF file.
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
		/// Allow editing annotations of restricted PDF file.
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
		/// Creates form fields if present
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public virtual bool FormFields
		{
			get
			{
				return m_chkFormFields.Checked;
			}
			set
			{
				m_chkFormFields.Checked = value;
			}
		}

		/// <summary>
		/// Gets or sets viewer preferences applied to created PDF document.
		/// </summary>
		[Browsable(false)]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public PdfViewerPreferences ViewerPreferences
		{
			get
			{
				return _viewerPreferences;
			}
			set
			{
				_viewerPreferences = value;
			}
		}

		/// <summary>
		/// Gets exporter associated with options.
		/// </summary>
		[Browsable(false)]
		public new PdfExporter Exporter
		{
			get
			{
				// Null passes through the cast, but an exporter of another type throws
				// InvalidCastException.
				return (PdfExporter)base.Exporter;
			}
		}
		#endregion

		private void m_btnOk_Click(object sender, EventArgs e)
		{
			// On a mismatch, focus moves to the primary box rather than the confirmation box.
			if(m_txtSecurityConfirmOwnerPassword.Text != m_txtSecurityOwnerPassword.Text)
			{
				this.ActiveControl = m_txtSecurityOwnerPassword;
				MessageBox.Show(this, C1.FenleVel.Localization.Strings.PdfOptionsForm.ErrorOwnerPwdMismatch, C1.FenleVel.Localization.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			if(m_txtSecurityConfirmUserPassword.Text != m_txtSecurityUserPassword.Text)
			{
				this.ActiveControl = m_txtSecurityUserPassword;
				MessageBox.Show(this, C1.FenleVel.Localization.Strings.PdfOptionsForm.ErrorUserPwdMismatch, C1.FenleVel.Localization.Strings.Error, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// With no permissions password, any cleared restriction triggers a Yes/No prompt. For
			// example, an empty owner password with Allow printing unchecked shows the warning: No
			// returns focus to the owner password, and Yes goes on to close. Form fields,
			// compression and PDF/A are not consulted.
			if(m_txtSecurityOwnerPassword.Text == null || m_txtSecurityOwnerPassword.Text.Length == 0)
			{
				if(!m_chkSecurityAllowCopyContent.Checked || !m_chkSecurityAllowEditAnnotations.Checked 
					|| !m_chkSecurityAllowEditContent.Checked || !m_chkSecurityAllowPrint.Checked)
				{
					if(MessageBox.Show(this, C1.FenleVel.Localization.Strings.PdfOptionsForm.RestrictionsWarning, C1.FenleVel.Localization.Strings.Warning,
						MessageBoxButtons.YesNo, MessageBoxIcon.Warning) == DialogResult.No)
					{
						this.ActiveControl = m_txtSecurityOwnerPassword;
						return;
					}
				}
			}
			// Assigning DialogResult on a modal form closes it with this result.
			DialogResult = DialogResult.OK;
			
		}

		private void m_btnViewerPreferences_Click(object sender, EventArgs e)
		{
			// The dialog is built from the exporter's configured form class, with
			// PdfViewerPreferencesForm as the second argument; the using block disposes it in
			// every case.
			using(PdfViewerPreferencesForm dlg = C1.FenleVel.Export.PdfViewerPreferencesForm.CreateForm(this.Exporter.PdfViewerPreferencesFormClass, typeof(PdfViewerPreferencesForm)))
			{
				// Seeds the dialog with the current preferences, if any exist, so edits start from
				// them.
				if(_viewerPreferences != null)
				{
					dlg.SetViewerPreferences(_viewerPreferences);
				}
				// Cancel leaves _viewerPreferences exactly as it was.
				if(dlg.ShowDialog() == DialogResult.OK)
				{
					if(this._viewerPreferences == null)
					{
						this._viewerPreferences = dlg.BuildViewerPreferences();
					}
					else
					{
						// Copies into the existing object instead of replacing it, keeping the
						// reference seen by ViewerPreferences callers.
						this._viewerPreferences.AssignFrom(dlg.BuildViewerPreferences());
					}
				}
			}
		}

		/// <summary>
		/// Also fires when PdfACompatible is set in code, because that setter changes Checked.
		/// </summary>
		private void m_chkPdfA2b_CheckedChanged(object sender, EventArgs e)
		{
			if (this.m_chkPdfA2b.Checked)
			{
				// Saved before forcing, so the user's own choice survives the override.
				this._previousEmbedFont = this.EmbedTrueTypeFonts;
				this.EmbedTrueTypeFonts = true;
				// Disabled so embedding cannot be turned off while PDF/A is on.
				this.m_chkEmbedFonts.Enabled = false;
			}
			else
			{
				// Example: embedding off, then PDF/A checked, saves false and forces true;
				// unchecking PDF/A sets embedding back to false and re-enables the box.
				this.EmbedTrueTypeFonts = this._previousEmbedFont;
				this.m_chkEmbedFonts.Enabled = true;
			}
		}

		#region Controls

		/// <summary>
		/// Controls are protected so subclasses can reach them; the properties above read and write
		/// them directly.
		/// </summary>
		protected System.Windows.Forms.CheckBox m_chkEmbedFonts;
		protected System.Windows.Forms.TextBox m_txtSecurityConfirmUserPassword;
		protected System.Windows.Forms.TextBox m_txtSecurityUserPassword;
		protected System.Windows.Forms.CheckBox m_chkSecurityAllowEditAnnotations;
		protected System.Windows.Forms.CheckBox m_chkSecurityAllowEditContent;
		protected System.Windows.Forms.CheckBox m_chkSecurityAllowCopyContent;
		protected System.Windows.Forms.CheckBox m_chkSecurityAllowPrint;
		protected System.Windows.Forms.CheckBox m_chkCompress;
		protected System.Windows.Forms.TextBox m_txtSecurityConfirmOwnerPassword;
		protected System.Windows.Forms.TextBox m_txtSecurityOwnerPassword;
		protected System.Windows.Forms.GroupBox m_SecurityGroupBox;
		protected System.Windows.Forms.GroupBox m_RestrictionsGroupBox;
		protected System.Windows.Forms.Label m_lblOwnerPwd;
		protected System.Windows.Forms.Label m_lblOwnerPwd2;
		protected System.Windows.Forms.Label m_lblUserPwd;
		protected System.Windows.Forms.Label m_lblUserPwd2;
		private System.ComponentModel.IContainer components;
		protected System.Windows.Forms.Button m_btnViewerPreferences;
		protected System.Windows.Forms.CheckBox m_chkFormFields;
		protected System.Windows.Forms.GroupBox m_GeneralGroupBox;
		protected System.Windows.Forms.RadioButton m_rbtEncryptionAES_128;
		protected System.Windows.Forms.RadioButton m_rbtEncryptionRC4_128;
		protected System.Windows.Forms.RadioButton m_rbtEncryptionRC4_40;
		protected System.Windows.Forms.GroupBox m_EncryptionGroupBox;
		protected System.Windows.Forms.CheckBox m_chkPdfA2b;

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			// components is disposed only on an explicit Dispose call, not from a finalizer.
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			// The base dispose runs whether or not disposing is true.
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// This method is required for Windows Form Designer support.
		/// </summary>
		private void InitializeComponent() {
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
			this.m_chkFormFields = new System.Windows.Forms.CheckBox();
			this.m_GeneralGroupBox = new System.Windows.Forms.GroupBox();
			this.m_chkPdfA2b = new System.Windows.Forms.CheckBox();
			this.m_SecurityGroupBox.SuspendLayout();
			this.m_EncryptionGroupBox.SuspendLayout();
			this.m_RestrictionsGroupBox.SuspendLayout();
			this.m_GeneralGroupBox.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.None;
			this.m_btnOk.Location = new System.Drawing.Point(362, 336);
			this.m_btnOk.TabIndex = 7;
			this.m_btnOk.Click += new System.EventHandler(this.m_btnOk_Click);
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right))));
			this.m_btnCancel.Location = new System.Drawing.Point(443, 336);
			this.m_btnCancel.TabIndex = 8;
			// 
			// m_btnDocumentInfo
			// 
			this.m_btnDocumentInfo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.m_btnDocumentInfo.Location = new System.Drawing.Point(7, 336);
			this.m_btnDocumentInfo.TabIndex = 4;
			// 
			// m_chkPreview
			// 
			this.m_chkPreview.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.m_chkPreview.Location = new System.Drawing.Point(12, 312);
			this.m_chkPreview.Size = new System.Drawing.Size(193, 18);
			this.m_chkPreview.Text = "Preview in Adobe Acrobat Reader";
			// 
			// m_btnOutputRange
			// 
			this.m_btnOutputRange.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.m_btnOutputRange.Location = new System.Drawing.Point(109, 336);
			this.m_btnOutputRange.TabIndex = 5;
			// 
			// m_chkEmbedFonts
			// 
			this.m_chkEmbedFonts.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkEmbedFonts.Location = new System.Drawing.Point(0, 44);
			this.m_chkEmbedFonts.Name = "m_chkEmbedFonts";
			this.m_chkEmbedFonts.Size = new System.Drawing.Size(232, 24);
			this.m_chkEmbedFonts.TabIndex = 1;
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
			this.m_SecurityGroupBox.Text = "Password security:";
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
			this.m_RestrictionsGroupBox.Text = "Document restrictions:";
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
			this.m_btnViewerPreferences.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left))));
			this.m_btnViewerPreferences.Location = new System.Drawing.Point(211, 336);
			this.m_btnViewerPreferences.Name = "m_btnViewerPreferences";
			this.m_btnViewerPreferences.Size = new System.Drawing.Size(124, 23);
			this.m_btnViewerPreferences.TabIndex = 6;
			this.m_btnViewerPreferences.Text = "Viewer preferences...";
			this.m_btnViewerPreferences.UseVisualStyleBackColor = true;
			this.m_btnViewerPreferences.Click += new System.EventHandler(this.m_btnViewerPreferences_Click);
			// 
			// m_chkFormFields
			// 
			this.m_chkFormFields.Location = new System.Drawing.Point(268, 44);
			this.m_chkFormFields.Name = "m_chkFormFields";
			this.m_chkFormFields.Size = new System.Drawing.Size(232, 24);
			this.m_chkFormFields.TabIndex = 3;
			this.m_chkFormFields.Text = "Create form fields";
			this.m_chkFormFields.UseVisualStyleBackColor = true;
			// 
			// m_GeneralGroupBox
			// 
			this.m_GeneralGroupBox.Controls.Add(this.m_chkPdfA2b);
			this.m_GeneralGroupBox.Controls.Add(this.m_chkEmbedFonts);
			this.m_GeneralGroupBox.Controls.Add(this.m_chkFormFields);
			this.m_GeneralGroupBox.Controls.Add(this.m_chkCompress);
			this.m_GeneralGroupBox.Location = new System.Drawing.Point(12, 12);
			this.m_GeneralGroupBox.Name = "m_GeneralGroupBox";
			this.m_GeneralGroupBox.Size = new System.Drawing.Size(506, 74);
			this.m_GeneralGroupBox.TabIndex = 0;
			this.m_GeneralGroupBox.TabStop = false;
			this.m_GeneralGroupBox.Text = "General:";
			// 
			// m_chkPdfA2b
			// 
			this.m_chkPdfA2b.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkPdfA2b.Location = new System.Drawing.Point(0, 19);
			this.m_chkPdfA2b.Name = "m_chkPdfA2b";
			this.m_chkPdfA2b.Size = new System.Drawing.Size(232, 24);
			this.m_chkPdfA2b.TabIndex = 0;
			this.m_chkPdfA2b.Text = "PDF/A compatible (level 2B)";
			this.m_chkPdfA2b.CheckedChanged += new System.EventHandler(this.m_chkPdfA2b_CheckedChanged);
			// 
			// PdfOptionsForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(530, 369);
			this.Controls.Add(this.m_GeneralGroupBox);
			this.Controls.Add(this.m_btnViewerPreferences);
			this.Controls.Add(this.m_SecurityGroupBox);
			this.Controls.Add(this.m_RestrictionsGroupBox);
			this.Name = "PdfOptionsForm";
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
		#endregion
	}
}
