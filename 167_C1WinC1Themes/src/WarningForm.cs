/*
 * Modal dialog that shows a warning to the current user until they tick its checkbox. That choice
 * is stored as the default value "1" of an HKEY_CURRENT_USER registry key passed in by the caller.
 * ShowWarning reads the key, raises ShowingDialog, shows the form and writes the flag, while
 * IsWarningDisabled only reads it.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using C1.Win.Localization;
using SmartAssembly.Attributes;
using System.Reflection;

namespace C1.Win.C1Themes
{
  [EndUserLocalizeOptions()]
  [Obfuscation(Exclude = true, ApplyToMembers = true), DoNotObfuscateType]
  internal class WarningForm : Form
  {
    const string c_DisableValue = "1";

    /// <summary>
    /// Raised just before the dialog appears, with a null sender because the event is static.
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    static public event EventHandler ShowingDialog;
    private System.ComponentModel.IContainer components = null;

    protected CheckBox m_chkDisableWarning;
    protected Button m_btnOk;
    protected Label m_lblWarningText;

    public WarningForm()
    {
      InitializeComponent();
      // Runs after InitializeComponent so that the designer's default texts already exist when
      // they are replaced with localized ones.
      StringsManager.LocalizeControl(typeof(Strings), this, typeof(WarningForm));
    }

    static private void OnShowingDialog()
    {
      if (ShowingDialog != null)
        ShowingDialog(null, EventArgs.Empty);
    }

    /// <summary>
    /// Shows warning unless its disabled.
    /// </summary>
    /// <param name="warningText">Warning text.</param>
    /// <param name="warningDisableRegistryKey">Registry key for per-user warning enabling/disabling.</param>
    static public void ShowWarning(string warningText, string warningDisableRegistryKey)
    {
      RegistryKey regkey;
      try
      {
        // CreateSubKey creates the key if it is missing and opens it writable, so the same handle
        // can store the flag after the dialog closes.
        regkey = Registry.CurrentUser.CreateSubKey(warningDisableRegistryKey);
        string val = regkey.GetValue(string.Empty, null) as string;
        if (val == c_DisableValue)
          return; // warning disabled
      }
      catch
      {
        return; // do not show warning to avoid problems reading/writing registry in partial trust
      }

      using (WarningForm form = new WarningForm())
      {
        form.m_lblWarningText.Text = warningText;
        OnShowingDialog(); // hide splash if present
        form.ShowDialog();
        // The flag is written only when the box is checked; an unchecked box leaves the key as it
        // was.
        if (form.m_chkDisableWarning.Checked)
          regkey.SetValue(string.Empty, c_DisableValue);
      }
    }

    /// <summary>
    /// Determines whether the warning is disabled.
    /// </summary>
    /// <param name="warningDisableRegistryKey">Registry key for per-user warning enabling/disabling.</param>
    /// <returns>true if warning is disabled, otherwise false.</returns>
    static public bool IsWarningDisabled(string warningDisableRegistryKey)
    {
      try
      {
        // OpenSubKey does not create the key, so a missing key means the warning has never been
        // disabled.
        RegistryKey regkey = Registry.CurrentUser.OpenSubKey(warningDisableRegistryKey);
        if (regkey == null)
          return false;
        string val = regkey.GetValue(string.Empty, null) as string;
        return val == c_DisableValue;
      }
      catch
      {
        // A registry error counts as disabled, which matches ShowWarning showing nothing in that
        // case.
        return true;
      }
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
      this.m_chkDisableWarning = new System.Windows.Forms.CheckBox();
      this.m_btnOk = new System.Windows.Forms.Button();
      this.m_lblWarningText = new System.Windows.Forms.Label();
      this.SuspendLayout();
      // 
      // m_chkDisableWarning
      // 
      this.m_chkDisableWarning.Anchor = (((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right));
      this.m_chkDisableWarning.AutoSize = true;
      this.m_chkDisableWarning.FlatStyle = System.Windows.Forms.FlatStyle.System;
      this.m_chkDisableWarning.Location = new System.Drawing.Point(12, 131);
      this.m_chkDisableWarning.Name = "m_chkDisableWarning";
      this.m_chkDisableWarning.Size = new System.Drawing.Size(178, 18);
      this.m_chkDisableWarning.TabIndex = 0;
      this.m_chkDisableWarning.Text = "Don't show this message again";
      // 
      // m_btnOk
      // 
      this.m_btnOk.Anchor = (System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right);
      this.m_btnOk.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      this.m_btnOk.Location = new System.Drawing.Point(303, 128);
      this.m_btnOk.Name = "m_btnOk";
      this.m_btnOk.Size = new System.Drawing.Size(75, 23);
      this.m_btnOk.TabIndex = 1;
      this.m_btnOk.Text = "OK";
      // 
      // m_lblWarningText
      // 
      this.m_lblWarningText.Anchor = (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right);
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
      this.Text = DesignStrings.Warning;
      this.ResumeLayout(false);
      this.PerformLayout();

    }
    #endregion
  }
}
