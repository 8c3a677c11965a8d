/*
 * Implements a dialog that shows the items of an IList in a list box, edits the selected item in a
 * property grid and draws a preview in a panel. Assigning List rebuilds the list box through Init,
 * with GetLabel giving each entry's text. Selection feeds the property grid, and both selection
 * changes and property edits repaint the panel. Subclasses customise it through GetLabel, Add,
 * PaintSelected, OnAccept and OnCancel; OK and Cancel call their hook before closing.
 */
using System;
using System.Drawing;
using System.Collections;
using System.ComponentModel;
using System.Windows.Forms;

using C1.Util.Localization;


namespace C1.Win.C1Chart.Designer
{
	internal class EditListForm : System.Windows.Forms.Form
	{
		private System.Windows.Forms.ListBox listBox1;
		private System.Windows.Forms.PropertyGrid propertyGrid1;
		private System.Windows.Forms.Button btnAdd;
		private System.Windows.Forms.Button btnRemove;
		private System.Windows.Forms.Button btnOK;
		private System.Windows.Forms.Button btnCancel;
		protected System.Windows.Forms.Panel panel1;

		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;
		/// <summary>
		/// The list is edited in place: Add, Remove and the property grid all act directly on it
		/// and its items.
		/// </summary>
		protected IList _list = null;

		public virtual IList List
		{
			get
			{
				return _list;
			}
			set
			{
				_list = value;
				// The value must be non-null, since Init reads its Count straight away.
				Init();
			}
		}

		public object SelectedObject
		{
			get
			{
				if (listBox1.SelectedIndex >= 0 && _list != null)
				{
					int selectedIndex = listBox1.SelectedIndex;
					return _list[selectedIndex];
				}
				return null;
			}
			set
			{
				// An object not found in the list (IndexOf -1) leaves the selection unchanged.
				int newIndex = this._list.IndexOf(value);
				if (newIndex >= 0)
				{
					listBox1.SelectedIndex = newIndex;
				}
			}
		}

		private void Init()
		{
			// The entries are rebuilt from scratch; selecting index 0 afterwards fires
			// SelectedIndexChanged, which loads the first item into the property grid.
			listBox1.Items.Clear();
			for (int i = 0; i < _list.Count; i++)
			{
				listBox1.Items.Add(GetLabel(i));
			}
			if (_list.Count > 0)
			{
				listBox1.SelectedIndex = 0;
			}
		}

		protected virtual string GetLabel(int i)
		{
			return _list[i].ToString();
		}
		
		public EditListForm()
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// Localized captions are set after InitializeComponent so they replace the designer's
			// text.
			this.Text = C1Localizer.GetString("Edit labels");
			btnAdd.Text = C1Localizer.GetString("Add");
			btnRemove.Text = C1Localizer.GetString("Remove");
			btnOK.Text = C1Localizer.GetString("OK");
			btnCancel.Text = C1Localizer.GetString("Cancel");
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if( disposing )
			{
				if (components != null) 
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.listBox1 = new System.Windows.Forms.ListBox();
			this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
			this.btnAdd = new System.Windows.Forms.Button();
			this.btnRemove = new System.Windows.Forms.Button();
			this.btnOK = new System.Windows.Forms.Button();
			this.btnCancel = new System.Windows.Forms.Button();
			this.panel1 = new System.Windows.Forms.Panel();
			this.SuspendLayout();
			// 
			// listBox1
			// 
			this.listBox1.Anchor = ((System.Windows.Forms.AnchorStyles) (((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left)));
			this.listBox1.IntegralHeight = false;
			this.listBox1.Location = new System.Drawing.Point(8, 16);
			this.listBox1.Name = "listBox1";
			this.listBox1.Size = new System.Drawing.Size(160, 147);
			this.listBox1.TabIndex = 0;
			this.listBox1.SelectedIndexChanged += new System.EventHandler(this.listBox1_SelectedIndexChanged);
			// 
			// propertyGrid1
			// 
			this.propertyGrid1.Anchor = ((System.Windows.Forms.AnchorStyles) ((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
				| System.Windows.Forms.AnchorStyles.Left) 
				| System.Windows.Forms.AnchorStyles.Right)));
			this.propertyGrid1.CommandsVisibleIfAvailable = true;
			this.propertyGrid1.LargeButtons = false;
			this.propertyGrid1.LineColor = System.Drawing.SystemColors.ScrollBar;
			this.propertyGrid1.Location = new System.Drawing.Point(192, 16);
			this.propertyGrid1.Name = "propertyGrid1";
			this.propertyGrid1.Size = new System.Drawing.Size(200, 248);
			this.propertyGrid1.TabIndex = 1;
			this.propertyGrid1.Text = "propertyGrid1";
			this.propertyGrid1.ToolbarVisible = false;
			this.propertyGrid1.ViewBackColor = System.Drawing.SystemColors.Window;
			this.propertyGrid1.ViewForeColor = System.Drawing.SystemColors.WindowText;
			this.propertyGrid1.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.propertyGrid1_PropertyValueChanged);
			// 
			// btnAdd
			// 
			this.btnAdd.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnAdd.Location = new System.Drawing.Point(8, 240);
			this.btnAdd.Name = "btnAdd";
			this.btnAdd.TabIndex = 2;
			this.btnAdd.Text = "Add";
			this.btnAdd.Click += new System.EventHandler(this.btnAdd_Click);
			// 
			// btnRemove
			// 
			this.btnRemove.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.btnRemove.Location = new System.Drawing.Point(96, 240);
			this.btnRemove.Name = "btnRemove";
			this.btnRemove.TabIndex = 3;
			this.btnRemove.Text = "Remove";
			this.btnRemove.Click += new System.EventHandler(this.btnRemove_Click);
			// 
			// btnOK
			// 
			this.btnOK.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnOK.Location = new System.Drawing.Point(230, 272);
			this.btnOK.Name = "btnOK";
			this.btnOK.TabIndex = 5;
			this.btnOK.Text = "OK";
			this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
			// 
			// btnCancel
			// 
			this.btnCancel.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
			this.btnCancel.Location = new System.Drawing.Point(315, 272);
			this.btnCancel.Name = "btnCancel";
			this.btnCancel.TabIndex = 6;
			this.btnCancel.Text = "Cancel";
			this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
			// 
			// panel1
			// 
			this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)));
			this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.panel1.Location = new System.Drawing.Point(8, 176);
			this.panel1.Name = "panel1";
			this.panel1.Size = new System.Drawing.Size(160, 56);
			this.panel1.TabIndex = 4;
			this.panel1.Paint += new System.Windows.Forms.PaintEventHandler(this.panel1_Paint);
			// 
			// EditLabelsForm
			// 
			this.AcceptButton = this.btnOK;
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.CancelButton = this.btnCancel;
			this.ClientSize = new System.Drawing.Size(400, 304);
			this.Controls.Add(this.panel1);
			this.Controls.Add(this.btnCancel);
			this.Controls.Add(this.btnOK);
			this.Controls.Add(this.btnRemove);
			this.Controls.Add(this.btnAdd);
			this.Controls.Add(this.propertyGrid1);
			this.Controls.Add(this.listBox1);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "EditLabelsForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.Text = "Edit labels";
			this.ResumeLayout(false);

		}
		#endregion

		private void listBox1_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (listBox1.SelectedIndex >= 0)
			{
				// The grid is given the list element itself, so edits change the item in the list
				// directly.
				propertyGrid1.SelectedObject = _list[listBox1.SelectedIndex];
			}
			else
			{
				propertyGrid1.SelectedObject = null;
			}
			panel1.Invalidate();
		}

		private void btnAdd_Click(object sender, System.EventArgs e)
		{
			// After Add the list box is rebuilt and the new item selected; the base Add returns
			// null, so IndexOf gives -1 and the selection is cleared.
			object l = Add();
			Init();
			listBox1.SelectedIndex = _list.IndexOf(l);
		}

		protected virtual object Add()
		{
			return null;
		}

		private void btnRemove_Click(object sender, System.EventArgs e)
		{
			int i = listBox1.SelectedIndex;
			if (i >= 0)
			{
				_list.RemoveAt(i);
				Init();
				// Selection moves to the previous item, e.g. removing index 2 of 4 selects index
				// 1; removing index 0 keeps the first item that Init selected, if any remain.
				if (i > 0)
				{
					listBox1.SelectedIndex = i - 1;
				}
			}
			// Once the list is empty nothing is selected, so the grid is cleared here.
			if (listBox1.SelectedIndex < 0)
			{
				propertyGrid1.SelectedObject = null;
			}
		}

		private void btnOK_Click(object sender, System.EventArgs e)
		{
			OnAccept(sender);
			this.Close();
		}

		private void btnCancel_Click(object sender, System.EventArgs e)
		{
			OnCancel(sender);
			this.Close();
		}

		protected virtual void OnAccept(object sender)
		{
		}

		protected virtual void OnCancel(object sender)
		{
		}

		private void panel1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			PaintSelected(e);
		}

		protected virtual void PaintSelected(PaintEventArgs e)
		{
		}

		private void propertyGrid1_PropertyValueChanged(object s, System.Windows.Forms.PropertyValueChangedEventArgs e)
		{
			panel1.Invalidate();
		}
	}
}
