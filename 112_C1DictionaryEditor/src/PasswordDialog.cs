using System;
using System.Windows.Forms;

namespace C1DictionaryEditor
{
	/// <summary>
	/// Asks for the dictionary password. An empty password means none.
	/// </summary>
	public class PasswordDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _lblPassword;
		private System.Windows.Forms.TextBox _txtPassword;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.Button _btnCancel;

		public PasswordDialog()
		{
			InitializeComponent();
		}

		public string Password
		{
			get { return _txtPassword.Text; }
			set { _txtPassword.Text = value; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._lblPassword = new System.Windows.Forms.Label();
			this._txtPassword = new System.Windows.Forms.TextBox();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lblPassword
			// 
			this._lblPassword.AutoSize = true;
			this._lblPassword.Location = new System.Drawing.Point(12, 15);
			this._lblPassword.Name = "_lblPassword";
			this._lblPassword.Text = "&Password:";
			// 
			// _txtPassword
			// 
			this._txtPassword.Location = new System.Drawing.Point(80, 12);
			this._txtPassword.Name = "_txtPassword";
			this._txtPassword.Size = new System.Drawing.Size(180, 20);
			this._txtPassword.TabIndex = 0;
			this._txtPassword.UseSystemPasswordChar = true;
			// 
			// _btnOK
			// 
			this._btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this._btnOK.Location = new System.Drawing.Point(104, 44);
			this._btnOK.Name = "_btnOK";
			this._btnOK.TabIndex = 1;
			this._btnOK.Text = "OK";
			// 
			// _btnCancel
			// 
			this._btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this._btnCancel.Location = new System.Drawing.Point(185, 44);
			this._btnCancel.Name = "_btnCancel";
			this._btnCancel.TabIndex = 2;
			this._btnCancel.Text = "Cancel";
			// 
			// PasswordDialog
			// 
			this.AcceptButton = this._btnOK;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(272, 79);
			this.Controls.Add(this._lblPassword);
			this.Controls.Add(this._txtPassword);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "PasswordDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Dictionary Password";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
