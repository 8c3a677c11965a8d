using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Security;
using C1.Win.C1Ribbon.Localization;

namespace C1.Win.C1Ribbon.Design
{
	/// <summary>
	/// A floatie form used to edit the ribbon visual style or the contextual tab group color.
	/// </summary>
	internal class ColorsFloatieForm : BaseFloatieForm
	{
		private System.ComponentModel.IContainer components;
        bool _internalChange = false;
        /// <summary>
        /// True for a C1Ribbon and false for any other component. It chooses whether VisualStyle or
        /// Color is edited.
        /// </summary>
        bool _ribbonMode = false;
		private GroupBox groupBox1;
		private Label label1;
		private ComboBox cbRibbonStyle;

		/// <summary>
		/// Constructor
		/// </summary>
		public ColorsFloatieForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			label1.Text = DesignStrings.MiscStrings.ColorScheme;
		}

		/// <summary>
		/// Constructor with object to be edited.
		/// </summary>
        /// <param name="component">Ribbon or ContextualTabGroup</param>
		public ColorsFloatieForm(Component component) : this()
		{
            _component = component;

            if (component is C1Ribbon)
            {
                _ribbonMode = true;
                // The list order must follow the property's integer values, because the selected
                // index is read and written as that integer. Here "Custom" stands for 0.
                cbRibbonStyle.Items.AddRange(new object[] {
                                                  "Custom",
                                                  "Office2007Black",
                                                  "Office2007Blue",
                                                  "Office2007Silver",
                                                  "Office2010Black",
                                                  "Office2010Blue",
                                                  "Office2010Silver",
                                                  "Windows7"
                                             });
            }
            else
            {
                _ribbonMode = false;
                // The same rule applies to Color: "Blue" is 0 and "Yellow" is 6.
                cbRibbonStyle.Items.AddRange(new object[] {
                                                  "Blue",
                                                  "Cyan",
                                                  "Green",
                                                  "Orange",
                                                  "Red",
                                                  "Violet",
                                                  "Yellow"
                                             });
            }
		}

		/// <summary>
		/// Sets the values of Caption property.
		/// </summary>
		internal override void InitCaption()
		{
            if (_ribbonMode)
            {
                labFormCaption.Text = DesignStrings.MiscStrings.VisualStyle;
            }
            else
            {
                labFormCaption.Text = DesignStrings.MiscStrings.ContextualColor;
            }
 		}

		/// <summary>
		/// Updates the controls on the right.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			// Keeps the SelectedIndexChanged handler from writing the value just read back to the
			// component.
			_internalChange = true;

            if (_ribbonMode)
            {
                // A value outside 0 to Items.Count - 1 throws here. In ribbon mode that range is 0
                // to 7, and otherwise 0 to 6.
                cbRibbonStyle.SelectedIndex = (int)GetValue("VisualStyle");
            }
            else
            {
                cbRibbonStyle.SelectedIndex = (int)GetValue("Color");
            }

			_internalChange = false;
		}

		/// <summary>
		/// Updates the control's state.
		/// </summary>
		protected override bool RefreshControlsState()
		{
            // The result depends only on whether the edited property can be reset.
            return CanResetValue(_ribbonMode ? "VisualStyle" : "Color");
		}

		/// <summary>
		/// Resets the edited property to its default value.
		/// </summary>
		protected override void ResetValuesToDefault()
		{
            ResetValue(_ribbonMode ? "VisualStyle" : "Color");
		}

		/// <summary>
		/// Handles the SelectedIndexChanged event of the cbRibbonStyle control.
		/// </summary>
		/// <param name="sender">The source of the event.</param>
		/// <param name="e">A <see cref="T:System.EventArgs"/> that contains the event data.</param>
		private void cbRibbonStyle_SelectedIndexChanged(object sender, EventArgs e)
		{
			if(!_internalChange)
            {
                if (_ribbonMode)
                    SetValue("VisualStyle", (VisualStyle)cbRibbonStyle.SelectedIndex);
                else
                    SetValue("Color", (ContextualTabColor)cbRibbonStyle.SelectedIndex);
			}
		}

		/// <summary> 
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.groupBox1 = new System.Windows.Forms.GroupBox();
			this.cbRibbonStyle = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(256, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(256, 76);
			this.panelContent.TabIndex = 0;
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Location = new System.Drawing.Point(3, 112);
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(238, 15);
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.cbRibbonStyle);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(11, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(231, 57);
			this.groupBox1.TabIndex = 1;
			this.groupBox1.TabStop = false;
			// 
			// cbRibbonStyle
			// 
			this.cbRibbonStyle.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.cbRibbonStyle.Location = new System.Drawing.Point(90, 20);
			this.cbRibbonStyle.Name = "cbRibbonStyle";
			this.cbRibbonStyle.Size = new System.Drawing.Size(128, 21);
			this.cbRibbonStyle.TabIndex = 4;
			this.cbRibbonStyle.SelectedIndexChanged += new System.EventHandler(this.cbRibbonStyle_SelectedIndexChanged);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 23);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(76, 13);
			this.label1.TabIndex = 3;
			// 
			// ColorsFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(256, 95);
			this.Name = "ColorsFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			this.ResumeLayout(false);

		}
		#endregion
	}
}
