/*
 * Edits a ribbon toggle button's ToggleGroupName, CanDepress, Pressed and Enabled values from a
 * small floating panel. RefreshControlsValues copies the button's values into the controls while
 * _internalChange is raised, so the change handlers ignore those loads. Check boxes write their
 * property at once through the descriptor returned by _sh. Typed text only sets _changed, and is
 * written when Enter is pressed, the text box is validated, or the form deactivates.
 */
namespace C1.Win.C1Ribbon.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using C1.Win.C1Ribbon.Localization;

	internal class ToggleButtonFloatieForm : BaseFloatieForm
	{
		/// <summary>
		/// Button being edited; only the second constructor sets it, so the parameterless one
		/// leaves it null.
		/// </summary>
		private RibbonToggleButton _toggleButton;
		/// <summary>
		/// True only while RefreshControlsValues loads values, so the handlers do not treat those
		/// loads as user edits.
		/// </summary>
		private bool _internalChange;
		/// <summary>
		/// Marks group name text that has been edited but not yet written to the button;
		/// UpdateToggleGroupName clears it.
		/// </summary>
		private bool _changed;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.CheckBox chkPressed;
		private System.Windows.Forms.CheckBox chkCanDepress;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.TextBox txtToggleGroupName;

		public ToggleButtonFloatieForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.labFormCaption.Text = DesignStrings.MiscStrings.Miscellaneous;
			this.groupBox1.Text = DesignStrings.MiscStrings.Properties;
		}
		public ToggleButtonFloatieForm(RibbonToggleButton toggleButton) : this()
		{
			_toggleButton = toggleButton;
		}

		#region Overrides

		protected override void RefreshControlsValues()
		{
			_internalChange = true;
			txtToggleGroupName.Text = _toggleButton.ToggleGroupName;
			chkCanDepress.Checked = _toggleButton.CanDepress;
			chkPressed.Checked = _toggleButton.Pressed;
			chkEnabled.Checked = _toggleButton.Enabled;

			// Inside a toggle group the name and CanDepress cannot be edited here, so both
			// controls are disabled. The else branch re-enables them because the same form can be
			// refreshed after the button's state has changed.
			if (_toggleButton.HostedInToggleGroup == true)
			{
				this.txtToggleGroupName.Enabled = false;
				this.chkCanDepress.Enabled = false;
			}
			else
			{
				this.txtToggleGroupName.Enabled = true;
				this.chkCanDepress.Enabled = true;
			}
			_internalChange = false;
		}
		#endregion Overrides

		#region Controls events handlers

		/// <summary>
		/// Only records the edit; UpdateToggleGroupName writes the name later.
		/// </summary>
		private void txtToggleGroupName_TextChanged(object sender, EventArgs e)
		{
			if (_internalChange == false)
			{
				_changed = true;
			}
		}
		
		/// <summary>
		/// Unlike the text box, check box edits go straight to the button.
		/// </summary>
		private void chkCanDepress_CheckedChanged(object sender, EventArgs e)
		{
			if (_internalChange == false)
			{
				_sh.GetDescriptor(_toggleButton, "CanDepress").SetValue(_toggleButton, chkCanDepress.Checked);
			}
		}
		private void chkPressed_CheckedChanged(object sender, EventArgs e)
		{
			if (_internalChange == false)
			{
				_sh.GetDescriptor(_toggleButton, "Pressed").SetValue(_toggleButton, chkPressed.Checked);
			}
		}
		private void chkEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_internalChange == false)
			{
				_sh.GetDescriptor(_toggleButton, "Enabled").SetValue(_toggleButton, chkEnabled.Checked);
			}
		}

		/// <summary>
		/// Commits a pending name before the base handles deactivation, so text typed but not
		/// confirmed with Enter is still stored when focus leaves the form.
		/// </summary>
		protected override void OnDeactivate(EventArgs e)
		{
			if (_changed)
			{
				UpdateToggleGroupName();
			}
			base.OnDeactivate (e);
		}
		/// <summary>
		/// Enter commits the pending name and is marked handled so the key is not processed
		/// further; with nothing pending, Enter passes through.
		/// </summary>
		private void txtToggleGroupName_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (_changed && e.KeyChar == '\r')
			{
				UpdateToggleGroupName();
				e.Handled = true;
			}
		}
		private void txtToggleGroupName_Validated(object sender, EventArgs e)
		{
			if (this._changed)
			{
				UpdateToggleGroupName();
			}
		}
		private void UpdateToggleGroupName()
		{
			// Cleared before writing, so a later trigger such as Validated or Deactivate does not
			// write the same text again.
			_changed = false;
			_sh.GetDescriptor(_toggleButton, "ToggleGroupName").SetValue(_toggleButton, txtToggleGroupName.Text);
		}

		#endregion Controls events handlers
		#region Windows Forms Designer generated code

		/// <summary>
		/// Releases the designer component container, then lets the base class release everything
		/// else.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing && components != null )
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Designer generated code

		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.txtToggleGroupName = new System.Windows.Forms.TextBox();
			this.label1 = new System.Windows.Forms.Label();
			this.chkCanDepress = new System.Windows.Forms.CheckBox();
			this.chkPressed = new System.Windows.Forms.CheckBox();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(224, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(224, 139);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(206, 15);
			this.labFormCaption.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.txtToggleGroupName);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.chkCanDepress);
			this.groupBox1.Controls.Add(this.chkPressed);
			this.groupBox1.Controls.Add(this.chkEnabled);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(200, 121);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// txtToggleGroupName
			// 
			this.txtToggleGroupName.Location = new System.Drawing.Point(13, 33);
			this.txtToggleGroupName.Name = "txtToggleGroupName";
			this.txtToggleGroupName.Size = new System.Drawing.Size(172, 21);
			this.txtToggleGroupName.TabIndex = 1;
			this.txtToggleGroupName.TextChanged += new System.EventHandler(this.txtToggleGroupName_TextChanged);
			this.txtToggleGroupName.Validated += new System.EventHandler(this.txtToggleGroupName_Validated);
			this.txtToggleGroupName.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtToggleGroupName_KeyPress);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(10, 17);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(99, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "ToggleGroupName:";
			// 
			// chkCanDepress
			// 
			this.chkCanDepress.AutoSize = true;
			this.chkCanDepress.Location = new System.Drawing.Point(13, 71);
			this.chkCanDepress.Name = "chkCanDepress";
			this.chkCanDepress.Size = new System.Drawing.Size(84, 17);
			this.chkCanDepress.TabIndex = 2;
			this.chkCanDepress.Text = "CanDepress";
			this.chkCanDepress.UseVisualStyleBackColor = true;
			this.chkCanDepress.CheckedChanged += new System.EventHandler(this.chkCanDepress_CheckedChanged);
			// 
			// chkPressed
			// 
			this.chkPressed.AutoSize = true;
			this.chkPressed.Location = new System.Drawing.Point(13, 94);
			this.chkPressed.Name = "chkPressed";
			this.chkPressed.Size = new System.Drawing.Size(64, 17);
			this.chkPressed.TabIndex = 3;
			this.chkPressed.Text = "Pressed";
			this.chkPressed.UseVisualStyleBackColor = true;
			this.chkPressed.CheckedChanged += new System.EventHandler(this.chkPressed_CheckedChanged);
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(121, 71);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(64, 17);
			this.chkEnabled.TabIndex = 4;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// ToggleButtonFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(224, 158);
			this.Name = "ToggleButtonFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
