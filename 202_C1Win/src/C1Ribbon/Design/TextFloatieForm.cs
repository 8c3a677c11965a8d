/*
 * Edits Text, Description and ToolTip of a RibbonItem, using the same scheme: typing sets
 * _changed, and UpdateItem commits on Enter, Validated or deactivation. Text is read and written
 * only through a property descriptor and is skipped when GetDescriptor returns null. Description
 * is written first, and an InvalidOperationException there aborts the commit after showing the
 * error.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
	internal class TextFloatieForm : BaseFloatieForm
	{
		RibbonItem _item;
		bool _changed;
		private GroupBox groupBox1;
		private Label labelToolTip;
		private TextBox txtItemToolTip;
		private Label labelDescription;
		private TextBox txtItemDescription;
		private Label labelText;
		private TextBox txtItemText;
		private System.ComponentModel.IContainer components;

		public TextFloatieForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// init strings
			labFormCaption.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.TextSettings;
			labelText.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.TextColon;
			labelDescription.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.DescriptionColon;
			labelToolTip.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.ToolTipColon;
		}

		public TextFloatieForm(RibbonItem item)
			: this()
		{
			this._item = item;
		}

		protected override void RefreshControlsValues()
		{
			// Text goes through a descriptor, so an item without one leaves the Text box
			// unchanged.
			PropertyDescriptor propDesc = _sh.GetDescriptor(_item, "Text");

			if (propDesc != null)
				txtItemText.Text = (string)propDesc.GetValue(_item);

			txtItemDescription.Text = _item.Description;
			txtItemToolTip.Text = _item.ToolTip;

			// The box assignments above raised TextChanged, so the flag is reset to avoid writing
			// unchanged values back.
			_changed = false;
		}

		protected override void OnDeactivate(System.EventArgs e)
		{
			if (_changed)
				UpdateItem();

			base.OnDeactivate(e);
		}

		private void txtItem_Validated(object sender, System.EventArgs e)
		{
			if (_changed)
				UpdateItem();
		}

		private void txtItem_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			if (_changed && e.KeyChar == '\r')
			{
				UpdateItem();
				e.Handled = true;
			}
		}

		private void txtItemText_TextChanged(object sender, System.EventArgs e)
		{
			_changed = true;
		}

		/// <summary>
		/// _changed is cleared before writing. If the Description write fails, Text and ToolTip are
		/// not written, and the edits are not retried until the user types again.
		/// </summary>
		private void UpdateItem()
		{
			_changed = false;

			PropertyDescriptor propDesc = _sh.GetDescriptor(_item, "Description");

			try
			{
				propDesc.SetValue(_item, txtItemDescription.Text);
			}
			catch (System.InvalidOperationException ex)
			{
				_sh.RibbonDesigner.ShowError(ex);
				return;
			}

			// Text is written only when the item has a Text descriptor.
			propDesc = _sh.GetDescriptor(_item, "Text");

			if (propDesc != null)
				propDesc.SetValue(_item, txtItemText.Text);

			propDesc = _sh.GetDescriptor(_item, "ToolTip");

			// Unlike Text, ToolTip is set without a null check on its descriptor and outside any
			// try/catch.
			propDesc.SetValue(_item, txtItemToolTip.Text);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if (components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.labelText = new System.Windows.Forms.Label();
			this.txtItemText = new System.Windows.Forms.TextBox();
			this.labelDescription = new System.Windows.Forms.Label();
			this.txtItemDescription = new System.Windows.Forms.TextBox();
			this.labelToolTip = new System.Windows.Forms.Label();
			this.txtItemToolTip = new System.Windows.Forms.TextBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(380, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(380, 149);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(362, 15);
			this.labFormCaption.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.labelText);
			this.groupBox1.Controls.Add(this.txtItemText);
			this.groupBox1.Controls.Add(this.labelDescription);
			this.groupBox1.Controls.Add(this.txtItemDescription);
			this.groupBox1.Controls.Add(this.labelToolTip);
			this.groupBox1.Controls.Add(this.txtItemToolTip);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(355, 130);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// labelText
			// 
			this.labelText.AutoSize = true;
			this.labelText.Location = new System.Drawing.Point(6, 21);
			this.labelText.Name = "labelText";
			this.labelText.Size = new System.Drawing.Size(33, 13);
			this.labelText.TabIndex = 0;
			// 
			// txtItemText
			// 
			this.txtItemText.Location = new System.Drawing.Point(74, 19);
			this.txtItemText.Name = "txtItemText";
			this.txtItemText.Size = new System.Drawing.Size(266, 21);
			this.txtItemText.TabIndex = 1;
			this.txtItemText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
			this.txtItemText.Validated += new System.EventHandler(this.txtItem_Validated);
			this.txtItemText.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
			// 
			// labelDescription
			// 
			this.labelDescription.AutoSize = true;
			this.labelDescription.Location = new System.Drawing.Point(6, 59);
			this.labelDescription.Name = "labelDescription";
			this.labelDescription.Size = new System.Drawing.Size(64, 13);
			this.labelDescription.TabIndex = 2;
			// 
			// txtItemDescription
			// 
			this.txtItemDescription.Location = new System.Drawing.Point(74, 56);
			this.txtItemDescription.Name = "txtItemDescription";
			this.txtItemDescription.Size = new System.Drawing.Size(265, 21);
			this.txtItemDescription.TabIndex = 3;
			this.txtItemDescription.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
			this.txtItemDescription.Validated += new System.EventHandler(this.txtItem_Validated);
			this.txtItemDescription.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
			// 
			// labelToolTip
			// 
			this.labelToolTip.AutoSize = true;
			this.labelToolTip.Location = new System.Drawing.Point(6, 97);
			this.labelToolTip.Name = "labelToolTip";
			this.labelToolTip.Size = new System.Drawing.Size(45, 13);
			this.labelToolTip.TabIndex = 4;
			// 
			// txtItemToolTip
			// 
			this.txtItemToolTip.Location = new System.Drawing.Point(74, 94);
			this.txtItemToolTip.Name = "txtItemToolTip";
			this.txtItemToolTip.Size = new System.Drawing.Size(266, 21);
			this.txtItemToolTip.TabIndex = 5;
			this.txtItemToolTip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
			this.txtItemToolTip.Validated += new System.EventHandler(this.txtItem_Validated);
			this.txtItemToolTip.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
			// 
			// TextFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 168);
			this.Name = "TextFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
