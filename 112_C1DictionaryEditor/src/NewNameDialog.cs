using System;
using System.Windows.Forms;

namespace C1DictionaryEditor
{
	/// <summary>
	/// Asks for the new name of a word list.
	/// </summary>
	public class NewNameDialog : System.Windows.Forms.Form
	{
		private System.Windows.Forms.Label _lblName;
		private System.Windows.Forms.TextBox _txtName;
		private System.Windows.Forms.Button _btnOK;
		private System.Windows.Forms.Button _btnCancel;

		public NewNameDialog()
		{
			InitializeComponent();
		}

		public string WordlistName
		{
			get { return _txtName.Text; }
			set { _txtName.Text = value; }
		}

		#region Windows Form Designer generated code
		private void InitializeComponent()
		{
			this._lblName = new System.Windows.Forms.Label();
			this._txtName = new System.Windows.Forms.TextBox();
			this._btnOK = new System.Windows.Forms.Button();
			this._btnCancel = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// _lblName
			// 
			this._lblName.AutoSize = true;
			this._lblName.Location = new System.Drawing.Point(12, 15);
			this._lblName.Name = "_lblName";
			this._lblName.Text = "&Name:";
			// 
			// _txtName
			// 
			this._txtName.Location = new System.Drawing.Point(80, 12);
			this._txtName.Name = "_txtName";
			this._txtName.Size = new System.Drawing.Size(180, 20);
			this._txtName.TabIndex = 0;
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
			// NewNameDialog
			// 
			this.AcceptButton = this._btnOK;
			this.CancelButton = this._btnCancel;
			this.ClientSize = new System.Drawing.Size(272, 79);
			this.Controls.Add(this._lblName);
			this.Controls.Add(this._txtName);
			this.Controls.Add(this._btnOK);
			this.Controls.Add(this._btnCancel);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "NewNameDialog";
			this.ShowInTaskbar = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "Rename Wordlist";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
		#endregion
	}
}
