/*
 * A dialog that lists a caller-supplied set of forms and reports which one the user picked. The
 * caller assigns ChildForms before showing it. OnLoad wraps each form in a WindowItem and
 * preselects the form that is its MDI parent's active child. Each selection change updates
 * SelectedForm, and a double-click acts like pressing OK.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Win.Command.Localization;

namespace C1.Win.Command
{
	/// <summary>
	/// Summary description for C1SelectMdiChildForm.
	/// </summary>
	public class C1SelectMdiChildForm : Form
	{
		protected System.Windows.Forms.ListBox m_windowsList;
		protected System.Windows.Forms.Button m_btnOK;
		protected System.Windows.Forms.Button m_btnCancel;

        /// <summary>
        /// Read only in OnLoad, so assigning it after the dialog has loaded does not change the
        /// list.
        /// </summary>
        private Form[] _childForms;
        /// <summary>
        /// Kept in step with the list selection. It is null when nothing is selected or when the
        /// selected item wraps a null form.
        /// </summary>
        private Form _selectedForm;

		public C1SelectMdiChildForm()
		{
			InitializeComponent();

			// The localized strings replace the literal texts that InitializeComponent assigns, so
			// these lines must run after it.
			Text = Strings.MdiWindowListTitle;
			m_btnOK.Text = Strings.DialogOK;
			m_btnCancel.Text = Strings.DialogCancel;
		}

		protected override void Dispose( bool disposing )
		{
			base.Dispose( disposing );
		}

        private void InitializeComponent()
        {
            System.Resources.ResourceManager resources = new System.Resources.ResourceManager(typeof(C1SelectMdiChildForm));
            this.m_windowsList = new System.Windows.Forms.ListBox();
            this.m_btnOK = new System.Windows.Forms.Button();
            this.m_btnCancel = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // m_windowsList
            // 
            this.m_windowsList.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.m_windowsList.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.m_windowsList.Name = "m_windowsList";
            this.m_windowsList.Size = new System.Drawing.Size(220, 197);
            this.m_windowsList.TabIndex = 0;
            this.m_windowsList.DoubleClick += new System.EventHandler(this.m_windowsList_DoubleClick);
            this.m_windowsList.SelectedIndexChanged += new System.EventHandler(this.m_windowsList_SelectedIndexChanged);
            // 
            // m_btnOK
            // 
            this.m_btnOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.m_btnOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnOK.Location = new System.Drawing.Point(52, 208);
            this.m_btnOK.Name = "m_btnOK";
            this.m_btnOK.TabIndex = 1;
            this.m_btnOK.Text = "OK";
            // 
            // m_btnCancel
            // 
            this.m_btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.m_btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.m_btnCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.m_btnCancel.Location = new System.Drawing.Point(132, 208);
            this.m_btnCancel.Name = "m_btnCancel";
            this.m_btnCancel.TabIndex = 2;
            this.m_btnCancel.Text = "Cancel";
            // 
            // C1SelectMdiChildForm
            // 
            this.AcceptButton = this.m_btnOK;
            this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
            this.CancelButton = this.m_btnCancel;
            this.ClientSize = new System.Drawing.Size(220, 237);
            this.Controls.AddRange(new System.Windows.Forms.Control[] {
                                                                          this.m_btnCancel,
                                                                          this.m_btnOK,
                                                                          this.m_windowsList});
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.MinimumSize = new System.Drawing.Size(190, 200);
            this.Name = "C1SelectMdiChildForm";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Select Window";
            this.ResumeLayout(false);
        }

        public Form[] ChildForms
        {
            get
            {
                return _childForms;
            }
            set
            {
                _childForms = value;
            }
        }

        public Form SelectedForm
        {
            get
            {
                return _selectedForm;
            }
        }

        public ListBox WindowsList 
        {
            get
            {
                return m_windowsList;
            }
        }

        public Button ButtonOk 
        {
            get
            {
                return m_btnOK;
            }
        }

        public Button ButtonCancel
        {
            get
            {
                return m_btnCancel;
            }
        }

        protected override void OnLoad(EventArgs e)
        {	
            if ( _childForms != null )
            {
                foreach ( Form f in _childForms )
                {
                    // A null entry is still listed and shows the placeholder text from
                    // WindowItem.ToString.
                    m_windowsList.Items.Add(new WindowItem(f));
                    if ( f != null && f.MdiParent.ActiveMdiChild == f )
                    {
                        _selectedForm = f;
                        // The new item was just appended, so its index is Count - 1. Setting the
                        // index also raises SelectedIndexChanged, which writes the same form into
                        // _selectedForm.
                        m_windowsList.SelectedIndex = m_windowsList.Items.Count - 1;
                    }
                }
            }
            base.OnLoad (e);
        }

        private void m_windowsList_DoubleClick(object sender, EventArgs e)
        {
            // The OK button's DialogResult is OK, so clicking it closes a modal dialog with that
            // result.
            m_btnOK.PerformClick();
        }

        private void m_windowsList_SelectedIndexChanged(object sender, EventArgs e)
        {
            WindowItem item = m_windowsList.SelectedItem as WindowItem;
            if ( item != null && item.Form != null )
                _selectedForm = item.Form;
            else
                _selectedForm = null;
        }

		/// <summary>
		/// The ListBox shows each entry through ToString, so the form's caption is what the user
		/// sees.
		/// </summary>
		public class WindowItem
		{
			public Form Form;

			public WindowItem(Form f)
			{
				Form = f;
			}
			
			public override string ToString()
			{
				if(Form != null)
					return Form.Text;
				return Strings.NoneInParen;
			}
		}
	}
}
