/*
 * Edits Text and ToolTip of a RibbonGroup, RibbonTab or RibbonContextualTabGroup, held as a plain
 * Component. Reading uses a type check for each of these three types. Writing uses property
 * descriptors looked up by name, so one path serves all three. Typing sets _changed, and
 * UpdateItem commits both fields on Enter, on Validated, or when the form deactivates.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
	internal class TabGroupTextFloatieForm : BaseFloatieForm
	{
		System.ComponentModel.Component _item;
		bool _changed;
		private Label label1;
		private Label label2;
		private TextBox txtItemText;
		private TextBox txtItemToolTip;
		private GroupBox groupBox1;
		private System.ComponentModel.IContainer components;

		public TabGroupTextFloatieForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// init strings
			labFormCaption.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.TextSettings;
			label1.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.TextColon;
			label2.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.ToolTipColon;
		}

		public TabGroupTextFloatieForm(System.ComponentModel.Component item)
			: this()
		{
			this._item = item;
		}

		protected override void RefreshControlsValues()
		{
			// If the item is none of the three types, the text boxes keep their previous contents.
			if (_item is RibbonGroup)
			{
				RibbonGroup group = (RibbonGroup)_item;
				txtItemText.Text = group.Text;
				txtItemToolTip.Text = group.ToolTip;
			}
			else
				if (_item is RibbonTab)
				{
					RibbonTab tab = (RibbonTab)_item;
					txtItemText.Text = tab.Text;
					txtItemToolTip.Text = tab.ToolTip;
				}
				else
					if (_item is RibbonContextualTabGroup)
					{
						RibbonContextualTabGroup ctxGroup = (RibbonContextualTabGroup)_item;
						txtItemText.Text = ctxGroup.Text;
						txtItemToolTip.Text = ctxGroup.ToolTip;
					}

			// Filling the boxes raised TextChanged and set _changed, so it is cleared here;
			// otherwise merely opening the panel would write the values back.
			_changed = false;
		}

		protected override void OnDeactivate(System.EventArgs e)
		{
			if (_changed)
				UpdateItem();

			base.OnDeactivate(e);
		}

		private void UpdateItem()
		{
			// Both properties are written even if only one box changed.
			_changed = false;

			// No exception is caught here; a failing setter propagates to the event that triggered
			// the commit.
			_sh.GetDescriptor(_item, "Text").SetValue(_item, txtItemText.Text);
			_sh.GetDescriptor(_item, "ToolTip").SetValue(_item, txtItemToolTip.Text);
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

		/// <summary>
		/// Both text boxes share this handler.
		/// </summary>
		private void txtItemText_TextChanged(object sender, System.EventArgs e)
		{
			_changed = true;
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
			this.txtItemToolTip = new System.Windows.Forms.TextBox();
			this.label2 = new System.Windows.Forms.Label();
			this.label1 = new System.Windows.Forms.Label();
			this.txtItemText = new System.Windows.Forms.TextBox();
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
			this.panelContent.Size = new System.Drawing.Size(380, 111);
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
			this.groupBox1.Controls.Add(this.txtItemToolTip);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.txtItemText);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(355, 92);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// txtItemToolTip
			// 
			this.txtItemToolTip.Location = new System.Drawing.Point(74, 56);
			this.txtItemToolTip.Name = "txtItemToolTip";
			this.txtItemToolTip.Size = new System.Drawing.Size(266, 21);
			this.txtItemToolTip.TabIndex = 5;
			this.txtItemToolTip.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
			this.txtItemToolTip.Validated += new System.EventHandler(this.txtItem_Validated);
			this.txtItemToolTip.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(6, 59);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(45, 13);
			this.label2.TabIndex = 4;
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(6, 21);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(33, 13);
			this.label1.TabIndex = 0;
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
			// TabGroupTextFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(380, 130);
			this.Name = "TabGroupTextFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
	}
}
