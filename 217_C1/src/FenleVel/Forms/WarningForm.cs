/*
 * Shows a warning dialog whose "don't show again" choice is stored as a default value of "1" in a
 * per-user registry subkey. ShowWarning shows nothing when the process is not interactive, when
 * that subkey marks the warning as off, or when the registry cannot be used. IsWarningDisabled
 * reads the same flag without creating the subkey.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using C1.FenleVel.Localization;
using C1.C1Pdf;
using C1.Win.Localization;

namespace C1.FenleVel.Forms
{
	[System.Reflection.Obfuscation(Exclude=true, ApplyToMembers=true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	[EndUserLocalizeOptions]
	public class WarningForm : BaseForm
	{
		private const string c_DisableValue = "1";

		private System.ComponentModel.IContainer components = null;
		
		protected CheckBox m_chkDisableWarning;
		protected Button m_btnOk;
		protected Label m_lblWarningText;

		[EditorBrowsable(EditorBrowsableState.Never)]
		public static event EventHandler ShowingDialog;

		public WarningForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();
			StringsManager.LocalizeControl(typeof(Strings), this, typeof(WarningForm));
		}

		private static void OnShowingDialog()
		{
			if (WarningForm.ShowingDialog != null)
			{
				WarningForm.ShowingDialog(null, EventArgs.Empty);
			}
		}

		public static void ShowWarning(string warningText, string warningDisableRegistryKey)
		{
			if (!C1PrintDocument.IsUserInteractive)
			{
				return;
			}
			RegistryKey key;
			try
			{
				// CreateSubKey opens or creates the subkey, so the key is ready for writing the
				// flag after the dialog closes.
				key = Registry.CurrentUser.CreateSubKey(warningDisableRegistryKey);
				if (key.GetValue(string.Empty, null) as string == c_DisableValue)
				{
					return;
				}
			}
			catch
			{
				// Any registry failure skips the warning entirely.
				return;
			}
			using (WarningForm f = new WarningForm())
			{
				f.m_lblWarningText.Text = warningText;
				OnShowingDialog();
				f.ShowDialog();
				if (f.m_chkDisableWarning.Checked)
				{
					key.SetValue(string.Empty, c_DisableValue);
				}
			}
		}

		public static bool IsWarningDisabled(string warningDisableRegistryKey)
		{
			try
			{
				// OpenSubKey does not create the subkey, so a missing subkey reads as not
				// disabled.
				RegistryKey key = Registry.CurrentUser.OpenSubKey(warningDisableRegistryKey);
				if (key == null)
				{
					return false;
				}
				return key.GetValue(string.Empty, null) as string == c_DisableValue;
			}
			catch
			{
				return true; // Registry disabled
			}
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this.m_chkDisableWarning = new System.Windows.Forms.CheckBox();
			this.m_btnOk = new System.Windows.Forms.Button();
			this.m_lblWarningText = new System.Windows.Forms.Label();
			this.SuspendLayout();
			// 
			// m_chkDisableWarning
			// 
			this.m_chkDisableWarning.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) | System.Windows.Forms.AnchorStyles.Right)));
			this.m_chkDisableWarning.AutoSize = true;
			this.m_chkDisableWarning.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.m_chkDisableWarning.Location = new System.Drawing.Point(12, 131);
			this.m_chkDisableWarning.Name = "m_chkDisableWarning";
			this.m_chkDisableWarning.Size = new System.Drawing.Size(178, 18);
			this.m_chkDisableWarning.TabIndex = 0;
			this.m_chkDisableWarning.Text = "Don\'t show this message again";
			// 
			// m_btnOk
			// 
			this.m_btnOk.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnOk.Location = new System.Drawing.Point(303, 128);
			this.m_btnOk.Name = "m_btnOk";
			this.m_btnOk.Size = new System.Drawing.Size(75, 23);
			this.m_btnOk.TabIndex = 1;
			this.m_btnOk.Text = "OK";
			// 
			// m_lblWarningText
			// 
			this.m_lblWarningText.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.m_lblWarningText.Location = new System.Drawing.Point(13, 13);
			this.m_lblWarningText.Name = "m_lblWarningText";
			this.m_lblWarningText.Size = new System.Drawing.Size(365, 100);
			this.m_lblWarningText.TabIndex = 2;
			this.m_lblWarningText.Text = "lblWarningText";
			// 
			// WarningForm
			// 
			this.AcceptButton = this.m_btnOk;
			this.CancelButton = this.m_btnOk;
			this.ClientSize = new System.Drawing.Size(390, 163);
			this.Controls.Add(this.m_lblWarningText);
			this.Controls.Add(this.m_btnOk);
			this.Controls.Add(this.m_chkDisableWarning);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "WarningForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "Warning";
			this.ResumeLayout(false);
			this.PerformLayout();

		}
		#endregion
	}
}
