/*
 * A floatie form that edits a RibbonItem's large and small images, either by picking a preset from
 * two owner-drawn combo boxes or by importing one through the standard Image UITypeEditor.
 * RefreshControlsValues fills both combos from PresetImageManager, selects their first entries and
 * previews the current images, with _internalChange raised so those selections write nothing back.
 * A user selection or import then writes the property through SetValue. The form also acts as
 * service provider, type descriptor context and editor service, so the image editor can get
 * services, the edited property and a dialog host from it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.Windows.Forms.Design;
using System.Reflection;
using System.Collections.Generic;
using C1.Win.C1Ribbon.Localization;
using C1.Util.Win;
using System.Drawing.Design;

namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// A floatie form used to edit the images of a RibbonItem.
	/// </summary>
	internal class ButtonImageFloatieForm : BaseFloatieForm, IServiceProvider, ITypeDescriptorContext, IWindowsFormsEditorService
	{
		private System.ComponentModel.IContainer components;
		RibbonItem _item;
		private Label label1;
		private Label label3;
		private ComboBox largePresetImageCombo;
		private ComboBox smallPresetImageCombo;
		private GroupBox groupBox1;
		private GroupBox groupBox2;
		private PictureBox pictureBox1;
		private PictureBox pictureBox2;
		private Button btnLarge;
		private Button btnSmall;
		System.ComponentModel.PropertyDescriptor _pd;
		bool _internalChange = false;

		/// <summary>
		/// Constructor
		/// </summary>
		public ButtonImageFloatieForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// The texts are set after InitializeComponent, because the designer code leaves these
			// labels, buttons and group boxes without text.
			labFormCaption.Text = DesignStrings.MiscStrings.ChangeImage;
			label3.Text = DesignStrings.MiscStrings.SelectImage;
			label1.Text = DesignStrings.MiscStrings.Preview;
			groupBox1.Text = DesignStrings.MiscStrings.LargeImage;
			btnLarge.Text = DesignStrings.MiscStrings.Import;
			groupBox2.Text = DesignStrings.MiscStrings.SmallImage;
			btnSmall.Text = DesignStrings.MiscStrings.Import;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		public ButtonImageFloatieForm(RibbonItem item) : this()
		{
			// Every service method, the refresh and each handler read _item, so only this
			// constructor yields a usable editor.
			_item = item;
		}

		#region IServiceProvider
		/// <summary>
		/// Editor-service requests return this form, so editors host their dialogs through
		/// ShowDialog below. Other services come from the item's site, or null when the item is not
		/// sited.
		/// </summary>
		object IServiceProvider.GetService(Type serviceType)
		{
			if (serviceType == typeof(IWindowsFormsEditorService))
			{
				return this;
			}
			if (_item.Site != null)
			{
				return _item.Site.GetService(serviceType);
			}
			return null;
		}
		#endregion

		#region ITypeDescriptorContext

		/// <summary>
		/// Gets the component that gives access to the property.
		/// </summary>
		public object Instance
		{
			get
			{
				return _item;
			}
		}

		/// <summary>
		/// Gets the object corresponding to our current selected
		/// property.
		/// </summary>
		public System.ComponentModel.PropertyDescriptor PropertyDescriptor
		{
			get
			{
				return _pd;
			}
		}
		
		/// <summary>
		/// Raises the IComponentChangeService.OnComponentChanging event
		/// </summary>
		public bool OnComponentChanging()
		{
			// _pd names the property being changed. It is set by the import buttons, and it stays
			// null until one of them is clicked. The change is always allowed to proceed.
			_sh.ChangeService.OnComponentChanging(_item, _pd);
			return true;
		}

		/// <summary>
		/// Raises the IComponentChangeService.OnComponentChanged event
		/// </summary>
		public void OnComponentChanged()
		{
			_sh.ChangeService.OnComponentChanged(_item, _pd, null, null);
		}

		#endregion

		#region IWindowsFormsEditorService

		/// <summary>
		/// Both drop-down members do nothing, so an editor that asks for drop-down UI gets no
		/// drop-down from this form.
		/// </summary>
		void IWindowsFormsEditorService.DropDownControl(Control control)
		{
		}

		void IWindowsFormsEditorService.CloseDropDown()
		{
		}

		DialogResult IWindowsFormsEditorService.ShowDialog(Form dialog)
		{
			// Centers the dialog over the process main window. For example, a 1000x800 window at
			// (100,50) and a 400x300 dialog give ((1000-400)/2+100, (800-300)/2+50) = (400,300).
			// If GetWindowRect fails, the dialog keeps its own start position.
			IntPtr hWnd = Process.GetCurrentProcess().MainWindowHandle;
			Win32.RECT r = new Win32.RECT();
			if (Win32.GetWindowRect(hWnd, ref r))
			{
				dialog.StartPosition = FormStartPosition.Manual;
				dialog.Location = new Point(
					(r.Width - dialog.Width) / 2 + r.left,
					(r.Height - dialog.Height) / 2 + r.top);
			}
			return dialog.ShowDialog();
		}

		#endregion

		/// <summary>
		/// Updates the controls on the right.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			// Raised so the programmatic Clear, Add and SelectedIndex steps below do not reach
			// SetValue through the SelectedIndexChanged handlers.
			_internalChange = true;

			ComboBox.ObjectCollection coll;
			List<PresetImageItem> list = PresetImageManager.GetImageItems(true, _item.LargeImage);

			largePresetImageCombo.BeginUpdate();
			coll = this.largePresetImageCombo.Items;
			coll.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				coll.Add(list[i]);
			}
			largePresetImageCombo.EndUpdate();

			list = PresetImageManager.GetImageItems(false,_item.SmallImage);
			smallPresetImageCombo.BeginUpdate();
			coll = this.smallPresetImageCombo.Items;
			coll.Clear();
			for (int i = 0; i < list.Count; i++)
			{
				coll.Add(list[i]);
			}
			smallPresetImageCombo.EndUpdate();

			// Index 0 is selected in both combos, so each preset list needs at least one entry.
			this.largePresetImageCombo.SelectedIndex = 0;
			this.smallPresetImageCombo.SelectedIndex = 0;
			this.pictureBox1.Image = _item.LargeImage;
			this.pictureBox2.Image = _item.SmallImage;

			_internalChange = false;
		}

		private void largePresetImageCombo_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			PresetImageManager.DrawComboItem(largePresetImageCombo, e);
		}

		private void smallPresetImageCombo_DrawItem(object sender, System.Windows.Forms.DrawItemEventArgs e)
		{
			PresetImageManager.DrawComboItem(smallPresetImageCombo, e);
		}

		private void largePresetImageCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
			{
				PresetImageItem pIS = (PresetImageItem)largePresetImageCombo.SelectedItem;
				// An entry with ImageIndex 0 clears the property by writing null. Any other entry
				// writes its image.
				Image img = (pIS.ImageIndex != 0) ? pIS.Image : null;
				PropertyDescriptor pd = _sh.GetDescriptor(_item, "LargeImage");
				// The preview changes only when SetValue reports that the value was stored.
				if (!SetValue(_item, pd, img))
				{
					return;
				}
				pictureBox1.Image = img;
			}
		}

		private void smallPresetImageCombo_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (!_internalChange)
			{
				PresetImageItem pIS = (PresetImageItem)smallPresetImageCombo.SelectedItem;
				Image img = (pIS.ImageIndex != 0) ? pIS.Image : null;
				PropertyDescriptor pd = _sh.GetDescriptor(_item, "SmallImage");
				if (!SetValue(_item, pd, img))
				{
					return;
				}
				pictureBox2.Image = img;
			}
		}

		private void btnLarge_Click(object sender, EventArgs e)
		{
			// _pd is set before EditValue runs, so PropertyDescriptor and the change notifications
			// report LargeImage while the editor is open.
			_pd = TypeDescriptor.GetProperties(_item).Find("LargeImage", false);
			UITypeEditor editor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
			if (editor != null)
			{
				_sh.UpdateStatus(null);

				Image oldValue = _item.LargeImage;
				// This form is passed both as the context and as the service provider. Only a
				// different image object is written back.
				Image newValue = editor.EditValue(this, this, oldValue) as Image;

				if (newValue != oldValue)
				{
					SetValue(_item, _pd, newValue);
				}
			}
		}

		private void btnSmall_Click(object sender, EventArgs e)
		{
			// The same flow as btnLarge_Click, but for SmallImage.
			_pd = TypeDescriptor.GetProperties(_item).Find("SmallImage", false);
			UITypeEditor editor = TypeDescriptor.GetEditor(typeof(Image), typeof(UITypeEditor)) as UITypeEditor;
			if (editor != null)
			{
				_sh.UpdateStatus(null);

				Image oldValue = _item.SmallImage;
				Image newValue = editor.EditValue(this, this, oldValue) as Image;

				if (newValue != oldValue)
				{
					SetValue(_item, _pd, newValue);
				}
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

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.smallPresetImageCombo = new System.Windows.Forms.ComboBox();
			this.largePresetImageCombo = new System.Windows.Forms.ComboBox();
			this.label3 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.btnLarge = new System.Windows.Forms.Button();
			this.pictureBox1 = new System.Windows.Forms.PictureBox();
			this.groupBox2 = new System.Windows.Forms.GroupBox();
			this.btnSmall = new System.Windows.Forms.Button();
			this.pictureBox2 = new System.Windows.Forms.PictureBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
			this.groupBox2.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(400, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox2);
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(400, 183);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox2, 0);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(382, 15);
			this.labFormCaption.TabIndex = 0;
			// 
			// smallPresetImageCombo
			// 
			this.smallPresetImageCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.smallPresetImageCombo.DropDownHeight = 266;
			this.smallPresetImageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.smallPresetImageCombo.IntegralHeight = false;
			this.smallPresetImageCombo.ItemHeight = 22;
			this.smallPresetImageCombo.Location = new System.Drawing.Point(112, 26);
			this.smallPresetImageCombo.Name = "smallPresetImageCombo";
			this.smallPresetImageCombo.Size = new System.Drawing.Size(172, 28);
			this.smallPresetImageCombo.TabIndex = 3;
			this.smallPresetImageCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.smallPresetImageCombo_DrawItem);
			this.smallPresetImageCombo.SelectedIndexChanged += new System.EventHandler(this.smallPresetImageCombo_SelectedIndexChanged);
			// 
			// largePresetImageCombo
			// 
			this.largePresetImageCombo.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.largePresetImageCombo.DropDownHeight = 266;
			this.largePresetImageCombo.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.largePresetImageCombo.IntegralHeight = false;
			this.largePresetImageCombo.ItemHeight = 22;
			this.largePresetImageCombo.Location = new System.Drawing.Point(112, 37);
			this.largePresetImageCombo.Name = "largePresetImageCombo";
			this.largePresetImageCombo.Size = new System.Drawing.Size(172, 28);
			this.largePresetImageCombo.TabIndex = 5;
			this.largePresetImageCombo.DrawItem += new System.Windows.Forms.DrawItemEventHandler(this.largePresetImageCombo_DrawItem);
			this.largePresetImageCombo.SelectedIndexChanged += new System.EventHandler(this.largePresetImageCombo_SelectedIndexChanged);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(109, 17);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(0, 13);
			this.label3.TabIndex = 2;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(30, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(0, 13);
			this.label1.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.btnLarge);
			this.groupBox1.Controls.Add(this.pictureBox1);
			this.groupBox1.Controls.Add(this.largePresetImageCombo);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Location = new System.Drawing.Point(10, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(379, 87);
			this.groupBox1.TabIndex = 9;
			this.groupBox1.TabStop = false;
			// 
			// btnLarge
			// 
			this.btnLarge.AutoSize = true;
			this.btnLarge.Location = new System.Drawing.Point(299, 37);
			this.btnLarge.Name = "btnLarge";
			this.btnLarge.Size = new System.Drawing.Size(61, 23);
			this.btnLarge.TabIndex = 11;
			this.btnLarge.UseVisualStyleBackColor = true;
			this.btnLarge.Click += new System.EventHandler(this.btnLarge_Click);
			// 
			// pictureBox1
			// 
			this.pictureBox1.BackColor = System.Drawing.Color.White;
			this.pictureBox1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox1.Location = new System.Drawing.Point(36, 37);
			this.pictureBox1.Name = "pictureBox1";
			this.pictureBox1.Size = new System.Drawing.Size(34, 34);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox1.TabIndex = 9;
			this.pictureBox1.TabStop = false;
			// 
			// groupBox2
			// 
			this.groupBox2.Controls.Add(this.btnSmall);
			this.groupBox2.Controls.Add(this.pictureBox2);
			this.groupBox2.Controls.Add(this.smallPresetImageCombo);
			this.groupBox2.Location = new System.Drawing.Point(10, 99);
			this.groupBox2.Name = "groupBox2";
			this.groupBox2.Size = new System.Drawing.Size(379, 74);
			this.groupBox2.TabIndex = 10;
			this.groupBox2.TabStop = false;
			// 
			// btnSmall
			// 
			this.btnSmall.AutoSize = true;
			this.btnSmall.Location = new System.Drawing.Point(299, 26);
			this.btnSmall.Name = "btnSmall";
			this.btnSmall.Size = new System.Drawing.Size(61, 23);
			this.btnSmall.TabIndex = 5;
			this.btnSmall.UseVisualStyleBackColor = true;
			this.btnSmall.Click += new System.EventHandler(this.btnSmall_Click);
			// 
			// pictureBox2
			// 
			this.pictureBox2.BackColor = System.Drawing.Color.White;
			this.pictureBox2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.pictureBox2.Location = new System.Drawing.Point(42, 33);
			this.pictureBox2.Name = "pictureBox2";
			this.pictureBox2.Size = new System.Drawing.Size(18, 18);
			this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
			this.pictureBox2.TabIndex = 4;
			this.pictureBox2.TabStop = false;
			// 
			// ButtonImageFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(400, 202);
			this.Name = "ButtonImageFloatieForm";
			this.Text = "HostPaddingFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
			this.groupBox2.ResumeLayout(false);
			this.groupBox2.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		/// <summary>
		/// Uses the Container of this form as a component.
		/// </summary>
		IContainer ITypeDescriptorContext.Container { get { return this.Container; } }
	}
}
