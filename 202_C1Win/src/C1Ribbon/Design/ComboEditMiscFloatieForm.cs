/*
 * Edits the text area width, text alignment, maximum text length, editable style and enabled state
 * of one ribbon item, reading and writing each value through a property descriptor rather than the
 * item's property directly. InitFloatieForm looks the descriptors up once from the service holder.
 * RefreshControlsValues copies the item's current values into the controls, and each control's
 * change handler writes its new value back through the matching descriptor. The _internalChange
 * flag links these two directions: it is raised during a refresh so the handlers do not write
 * freshly loaded values back into the item. For a RibbonTextBox no drop-down style descriptor is
 * fetched and the Editable check box is hidden.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Design;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.Drawing;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using C1.Design;

namespace C1.Win.C1Ribbon.Design
{
    internal class ComboEditMiscFloatieForm : BaseFloatieForm
    {
        /// <summary>
        /// The item being edited, set only by the item constructor; every descriptor read and write
        /// passes it as the target.
        /// </summary>
        private RibbonItem _item;
        private PropertyDescriptor _pdTextAreaWidth;
        private PropertyDescriptor _pdTextAlign;
        private PropertyDescriptor _pdMaxLength;
        /// <summary>
        /// Stays null when the item is a RibbonTextBox; both the refresh and
        /// chkEditable_CheckedChanged test for null before using it.
        /// </summary>
        private PropertyDescriptor _pdDropDownStyle;
        private PropertyDescriptor _pdEnabled;
        /// <summary>
        /// True only while RefreshControlsValues is loading the controls; each change handler
        /// checks it and does nothing while it is set.
        /// </summary>
        private bool _internalChange;

        public ComboEditMiscFloatieForm()
        {
            this.InitializeComponent();

            this.labFormCaption.Text = Localization.DesignStrings.MiscStrings.Miscellaneous;
            this.groupBox1.Text = Localization.DesignStrings.MiscStrings.Properties;
            this.labelTextAreaWidth.Text = Localization.DesignStrings.MiscStrings.TextAreaWidth;
            this.labelAlignment.Text = Localization.DesignStrings.MiscStrings.HorizontalAlignment;
            this.labelMaxLength.Text = Localization.DesignStrings.MiscStrings.MaxTextLength;
            this.chkEditable.Text = Localization.DesignStrings.MiscStrings.Editable;
        }

        public ComboEditMiscFloatieForm(RibbonItem item) : this()
        {
            _item = item;
        }

        /// <summary>
        /// The descriptors are fetched before the base call, so they are already in place for
        /// anything the base initialization does with this form.
        /// </summary>
        internal override void InitFloatieForm(ServiceHolder sh)
        {
            _pdTextAreaWidth = sh.GetDescriptor(_item, "TextAreaWidth");
            _pdTextAlign = sh.GetDescriptor(_item, "TextAlign");
            _pdMaxLength = sh.GetDescriptor(_item, "MaxLength");
            // A text box has no drop-down style, so its Editable box is hidden and
            // _pdDropDownStyle is left null.
            if (_item is RibbonTextBox)
            {
                this.chkEditable.Visible = false;
            }
            else
            {
                _pdDropDownStyle = sh.GetDescriptor(_item, "DropDownStyle");
            }
            _pdEnabled = sh.GetDescriptor(_item, "Enabled");

            base.InitFloatieForm(sh);
        }

        protected override void RefreshControlsValues()
        {
            _internalChange = true;

            // The control accepts 2 to 10000 in steps of 2, so the item's width is expected to lie
            // in that range here.
            numTextAreaWidth.Value = (int)_pdTextAreaWidth.GetValue(_item);

            // Follows the combo's item order Left, Right, Center, giving indexes 0, 1 and 2; any
            // other alignment value leaves the selection unchanged.
            switch ((HorizontalAlignment)_pdTextAlign.GetValue(_item))
            {
                case HorizontalAlignment.Left:
                    this.cbAlignment.SelectedIndex = 0;
                    break;
                case HorizontalAlignment.Right:
                    this.cbAlignment.SelectedIndex = 1;
                    break;
                case HorizontalAlignment.Center:
                    this.cbAlignment.SelectedIndex = 2;
                    break;
            }

            // The length control allows 0 to 32767; an item value above that is shown as the maximum.
            this.numMaxLength.Value = Math.Min((int)_pdMaxLength.GetValue(_item), this.numMaxLength.Maximum);

            if (_pdDropDownStyle != null)
            {
                // Checked means DropDown; any other style, such as DropDownList, shows as
                // unchecked.
                this.chkEditable.Checked = (RibbonComboBoxStyle)_pdDropDownStyle.GetValue(_item) == RibbonComboBoxStyle.DropDown;
            }
            this.chkEnabled.Checked = (bool)_pdEnabled.GetValue(_item);

            _internalChange = false;
        }

        private void numTextAreaWidth_ValueChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                _pdTextAreaWidth.SetValue(_item, (int)numTextAreaWidth.Value);
            }
        }

        private void cbAlignment_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                HorizontalAlignment alignment;
                // Inverse of the refresh mapping: index 0 gives Left, 1 gives Right, and any other
                // index, including -1 when nothing is selected, falls to Center.
                switch (this.cbAlignment.SelectedIndex)
                {
                    case 0:
                        alignment = HorizontalAlignment.Left;
                        break;
                    case 1:
                        alignment = HorizontalAlignment.Right;
                        break;
                    default:
                        alignment = HorizontalAlignment.Center;
                        break;
                }

                _pdTextAlign.SetValue(_item, alignment);
            }
        }

        private void numMaxLength_ValueChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                // The control runs from 0 to 32767, so the value written never exceeds 32767, even
                // if the item held a larger one before.
                _pdMaxLength.SetValue(_item, (int)numMaxLength.Value);
            }
        }

        private void chkEditable_CheckedChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                if (_pdDropDownStyle != null)
                {
                    // Checking writes DropDown and unchecking writes DropDownList, the same pair
                    // the refresh reads back.
                    _pdDropDownStyle.SetValue(_item, chkEditable.Checked ? RibbonComboBoxStyle.DropDown : RibbonComboBoxStyle.DropDownList);
                }
            }
        }

        private void chkEnabled_CheckedChanged(object sender, EventArgs e)
        {
            if (!_internalChange)
            {
                _pdEnabled.SetValue(_item, chkEnabled.Checked);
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

        #region Designer Generated Code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.labelTextAreaWidth = new System.Windows.Forms.Label();
            this.numTextAreaWidth = new System.Windows.Forms.NumericUpDown();
            this.labelAlignment = new System.Windows.Forms.Label();
            this.cbAlignment = new System.Windows.Forms.ComboBox();
            this.labelMaxLength = new System.Windows.Forms.Label();
            this.numMaxLength = new System.Windows.Forms.NumericUpDown();
            this.chkEditable = new System.Windows.Forms.CheckBox();
            this.chkEnabled = new System.Windows.Forms.CheckBox();
            this.panelCaption.SuspendLayout();
            this.panelContent.SuspendLayout();
            this.groupBox1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTextAreaWidth)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxLength)).BeginInit();
            this.SuspendLayout();
            // 
            // panelCaption
            // 
            this.panelCaption.Size = new System.Drawing.Size(310, 19);
            // 
            // panelContent
            // 
            this.panelContent.Controls.Add(this.groupBox1);
            this.panelContent.Size = new System.Drawing.Size(310, 144);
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
            this.labFormCaption.Size = new System.Drawing.Size(292, 15);
            this.labFormCaption.TabIndex = 0;
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.labelTextAreaWidth);
            this.groupBox1.Controls.Add(this.numTextAreaWidth);
            this.groupBox1.Controls.Add(this.labelAlignment);
            this.groupBox1.Controls.Add(this.cbAlignment);
            this.groupBox1.Controls.Add(this.labelMaxLength);
            this.groupBox1.Controls.Add(this.numMaxLength);
            this.groupBox1.Controls.Add(this.chkEditable);
            this.groupBox1.Controls.Add(this.chkEnabled);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(284, 124);
            this.groupBox1.TabIndex = 0;
            this.groupBox1.TabStop = false;
            // 
            // labelTextAreaWidth
            // 
            this.labelTextAreaWidth.AutoSize = true;
            this.labelTextAreaWidth.Location = new System.Drawing.Point(11, 17);
            this.labelTextAreaWidth.Name = "labelTextAreaWidth";
            this.labelTextAreaWidth.Size = new System.Drawing.Size(0, 13);
            this.labelTextAreaWidth.TabIndex = 0;
            // 
            // numTextAreaWidth
            // 
            this.numTextAreaWidth.Increment = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numTextAreaWidth.Location = new System.Drawing.Point(14, 33);
            this.numTextAreaWidth.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
            this.numTextAreaWidth.Minimum = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numTextAreaWidth.Name = "numTextAreaWidth";
            this.numTextAreaWidth.Size = new System.Drawing.Size(121, 21);
            this.numTextAreaWidth.TabIndex = 1;
            this.numTextAreaWidth.Value = new decimal(new int[] {
            2,
            0,
            0,
            0});
            this.numTextAreaWidth.ValueChanged += new System.EventHandler(this.numTextAreaWidth_ValueChanged);
            // 
            // labelAlignment
            // 
            this.labelAlignment.AutoSize = true;
            this.labelAlignment.Location = new System.Drawing.Point(147, 17);
            this.labelAlignment.Name = "labelAlignment";
            this.labelAlignment.Size = new System.Drawing.Size(0, 13);
            this.labelAlignment.TabIndex = 2;
            // 
            // cbAlignment
            // 
            this.cbAlignment.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbAlignment.FormattingEnabled = true;
            this.cbAlignment.Items.AddRange(new object[] {
            "Left",
            "Right",
            "Center"});
            this.cbAlignment.Location = new System.Drawing.Point(150, 33);
            this.cbAlignment.Name = "cbAlignment";
            this.cbAlignment.Size = new System.Drawing.Size(121, 21);
            this.cbAlignment.TabIndex = 3;
            this.cbAlignment.SelectedIndexChanged += new System.EventHandler(this.cbAlignment_SelectedIndexChanged);
            // 
            // labelMaxLength
            // 
            this.labelMaxLength.AutoSize = true;
            this.labelMaxLength.Location = new System.Drawing.Point(11, 69);
            this.labelMaxLength.Name = "labelMaxLength";
            this.labelMaxLength.Size = new System.Drawing.Size(0, 13);
            this.labelMaxLength.TabIndex = 4;
            // 
            // numMaxLength
            // 
            this.numMaxLength.Location = new System.Drawing.Point(14, 85);
            this.numMaxLength.Maximum = new decimal(new int[] {
            32767,
            0,
            0,
            0});
            this.numMaxLength.Name = "numMaxLength";
            this.numMaxLength.Size = new System.Drawing.Size(121, 21);
            this.numMaxLength.TabIndex = 5;
            this.numMaxLength.ValueChanged += new System.EventHandler(this.numMaxLength_ValueChanged);
            // 
            // chkEditable
            // 
            this.chkEditable.AutoSize = true;
            this.chkEditable.Location = new System.Drawing.Point(150, 69);
            this.chkEditable.Name = "chkEditable";
            this.chkEditable.Size = new System.Drawing.Size(15, 14);
            this.chkEditable.TabIndex = 6;
            this.chkEditable.UseVisualStyleBackColor = true;
            this.chkEditable.CheckedChanged += new System.EventHandler(this.chkEditable_CheckedChanged);
            // 
            // chkEnabled
            // 
            this.chkEnabled.AutoSize = true;
            this.chkEnabled.Location = new System.Drawing.Point(150, 92);
            this.chkEnabled.Name = "chkEnabled";
            this.chkEnabled.Size = new System.Drawing.Size(64, 17);
            this.chkEnabled.TabIndex = 7;
            this.chkEnabled.Text = "Enabled";
            this.chkEnabled.UseVisualStyleBackColor = true;
            this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
            // 
            // ComboEditMiscFloatieForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(310, 163);
            this.Name = "ComboEditMiscFloatieForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numTextAreaWidth)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxLength)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private GroupBox groupBox1;
        private Label labelTextAreaWidth;
        private NumericUpDown numTextAreaWidth;
        private Label labelAlignment;
        private ComboBox cbAlignment;
        private Label labelMaxLength;
        private NumericUpDown numMaxLength;
        private CheckBox chkEditable;
        private CheckBox chkEnabled;
    }
}
