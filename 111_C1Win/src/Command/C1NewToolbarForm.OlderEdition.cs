/*
 * Dialog that asks for a toolbar name in a single text box preset to "Name". ToolbarName reads and
 * writes that box, and the OK and Cancel buttons close the dialog with DialogResult.OK or
 * DialogResult.Cancel.
 */
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.Command
{
	/// <summary>
	/// The dialog for creating a new toolbar.
	/// </summary>
	public class C1NewToolbarForm : System.Windows.Forms.Form
	{
		protected GroupBox m_groupBox1;
		protected Button m_btnOK;
		protected Button m_btnCancel;
		protected TextBox m_txtName;

		public C1NewToolbarForm()
		{
			InitializeComponent();
		}

		public string ToolbarName
		{
			get { return m_txtName.Text; }
			set { m_txtName.Text = value; }
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}
		private void InitializeComponent()
		{
			this.m_groupBox1 = new System.Windows.Forms.GroupBox();
			this.m_btnOK = new System.Windows.Forms.Button();
			this.m_btnCancel = new System.Windows.Forms.Button();
			this.m_txtName = new System.Windows.Forms.TextBox();
			this.m_groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// m_groupBox1
			// 
			this.m_groupBox1.Controls.Add(this.m_btnOK);
			this.m_groupBox1.Controls.Add(this.m_btnCancel);
			this.m_groupBox1.Controls.Add(this.m_txtName);
			this.m_groupBox1.Dock = System.Windows.Forms.DockStyle.Top;
			this.m_groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_groupBox1.Location = new System.Drawing.Point(4, 2);
			this.m_groupBox1.Name = "m_groupBox1";
			this.m_groupBox1.Size = new System.Drawing.Size(384, 90);
			this.m_groupBox1.TabIndex = 0;
			this.m_groupBox1.TabStop = false;
			// 
			// m_btnOK
			// 
			this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
			this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_btnOK.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnOK.Location = new System.Drawing.Point(152, 58);
			this.m_btnOK.Name = "m_btnOK";
			this.m_btnOK.Size = new System.Drawing.Size(72, 28);
			this.m_btnOK.TabIndex = 2;
			this.m_btnOK.Text = "OK";
			// 
			// m_btnCancel
			// 
			this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.m_btnCancel.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_btnCancel.Location = new System.Drawing.Point(56, 58);
			this.m_btnCancel.Name = "m_btnCancel";
			this.m_btnCancel.Size = new System.Drawing.Size(71, 28);
			this.m_btnCancel.TabIndex = 1;
			this.m_btnCancel.Text = "Cancel";
			// 
			// m_txtName
			// 
			this.m_txtName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.m_txtName.ImeMode = System.Windows.Forms.ImeMode.NoControl;
			this.m_txtName.Location = new System.Drawing.Point(16, 24);
			this.m_txtName.Name = "m_txtName";
			this.m_txtName.Size = new System.Drawing.Size(352, 21);
			this.m_txtName.TabIndex = 0;
			this.m_txtName.Text = "Name";
			// 
			// C1NewToolbarForm
			// 
			this.AcceptButton = this.m_btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 15);
			this.ClientSize = new System.Drawing.Size(392, 98);
			this.Controls.Add(this.m_groupBox1);
			this.DockPadding.All = 2;
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "C1NewToolbarForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
			this.Text = "New Toolbar";
			this.m_groupBox1.ResumeLayout(false);
			this.ResumeLayout(false);

		}
		#endregion
	}
}
