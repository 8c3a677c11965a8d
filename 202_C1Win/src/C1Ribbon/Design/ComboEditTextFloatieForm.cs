/*
 * Edits the label, text, tooltip and cue banner strings of one ribbon item in four text boxes and
 * commits them together through property descriptors. RefreshControlsValues copies the item's
 * strings into the boxes and clears the _changed flag, and typing in any box sets it again.
 * UpdateItem commits a pending edit when a box is validated, when Enter is pressed in a box, or
 * when the form is deactivated. It clears the flag first so the same edit is not written twice.
 */
using System;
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
    internal class ComboEditTextFloatieForm : BaseFloatieForm
    {
        private RibbonItem _item;
        /// <summary>
        /// Set by TextChanged on any of the four boxes; cleared at the end of a refresh and at the
        /// start of UpdateItem.
        /// </summary>
        private bool _changed;

        public ComboEditTextFloatieForm()
        {
            this.InitializeComponent();

            this.labFormCaption.Text = Localization.DesignStrings.MiscStrings.TextSettings;
            this.labelLabel.Text = Localization.DesignStrings.MiscStrings.LabelColon;
            this.labelText.Text = Localization.DesignStrings.MiscStrings.TextColon;
            this.labelToolTip.Text = Localization.DesignStrings.MiscStrings.ToolTipColon;
            this.labelCue.Text = Localization.DesignStrings.MiscStrings.CueBannerColon;
        }

        public ComboEditTextFloatieForm(RibbonItem item) : this()
        {
            _item = item;
        }

        protected override void RefreshControlsValues()
        {
            // Label, Text and CueBanner are read by casting to each supported item type in turn;
            // an item of any other type leaves those three boxes with their previous contents, and
            // only the tooltip is loaded.
            if (_item is RibbonComboBox)
            {
                RibbonComboBox item = (RibbonComboBox)_item;
                this.txtItemLabel.Text = item.Label;
                this.txtItemText.Text = item.Text;
                this.txtItemCue.Text = item.CueBanner;
            }
            else if (_item is RibbonDatePicker)
            {
                RibbonDatePicker item = (RibbonDatePicker)_item;
                this.txtItemLabel.Text = item.Label;
                this.txtItemText.Text = item.Text;
                this.txtItemCue.Text = item.CueBanner;
            }
            else if (_item is RibbonNumericBox)
            {
                RibbonNumericBox item = (RibbonNumericBox)_item;
                this.txtItemLabel.Text = item.Label;
                this.txtItemText.Text = item.Text;
                this.txtItemCue.Text = item.CueBanner;
            }
            else if (_item is RibbonTextBox)
            {
                RibbonTextBox item = (RibbonTextBox)_item;
                this.txtItemLabel.Text = item.Label;
                this.txtItemText.Text = item.Text;
                this.txtItemCue.Text = item.CueBanner;
            }
            else if (_item is RibbonTimePicker)
            {
                RibbonTimePicker item = (RibbonTimePicker)_item;
                this.txtItemLabel.Text = item.Label;
                this.txtItemText.Text = item.Text;
                this.txtItemCue.Text = item.CueBanner;
            }
            this.txtItemToolTip.Text = _item.ToolTip;
            // Assigning the box texts above raises TextChanged and sets the flag, so it is cleared
            // here or the loaded values would count as an edit.
            _changed = false;
        }

        /// <summary>
        /// Commits a pending edit when the form loses activation, so text typed without pressing
        /// Enter or leaving the box still reaches the item.
        /// </summary>
        protected override void OnDeactivate(EventArgs e)
        {
            if (_changed)
            {
                UpdateItem();
            }
            base.OnDeactivate(e);
        }

        private void txtItem_Validated(object sender, EventArgs e)
        {
            if (_changed)
            {
                UpdateItem();
            }
        }

        private void txtItem_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only Enter with a pending edit commits; marking the key handled stops Enter from
            // reaching the text box, while other keys pass through.
            if (_changed && e.KeyChar == '\r')
            {
                UpdateItem();
                e.Handled = true;
            }
        }

        private void txtItemText_TextChanged(object sender, EventArgs e)
        {
            _changed = true;
        }

        private void UpdateItem()
        {
            // Cleared first so that a commit trigger firing during or after this update, such as
            // Validated following Enter, finds nothing pending.
            _changed = false;

            // _sh comes from the base form. Label is written first: if its setter throws
            // InvalidOperationException, the error is shown and Text, ToolTip and CueBanner are
            // not written; because the flag is already clear, the edit is not retried until a box
            // changes again.
            PropertyDescriptor pdLabel = _sh.GetDescriptor(_item, "Label");
            try
            {
                pdLabel.SetValue(_item, txtItemLabel.Text);
            }
            catch (InvalidOperationException ex)
            {
                _sh.RibbonDesigner.ShowError(ex);
                return;
            }
            PropertyDescriptor pdText = _sh.GetDescriptor(_item, "Text");
            pdText.SetValue(_item, txtItemText.Text);
            PropertyDescriptor pdToolTip = _sh.GetDescriptor(_item, "ToolTip");
            pdToolTip.SetValue(_item, txtItemToolTip.Text);
            // The cue banner is written only when a CueBanner descriptor is found for the item;
            // the other three are set without that check.
            PropertyDescriptor pdCue = _sh.GetDescriptor(_item, "CueBanner");
            if (pdCue != null)
            {
                pdCue.SetValue(_item, txtItemCue.Text);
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
            this.labelLabel = new System.Windows.Forms.Label();
            this.txtItemLabel = new System.Windows.Forms.TextBox();
            this.labelText = new System.Windows.Forms.Label();
            this.txtItemText = new System.Windows.Forms.TextBox();
            this.labelToolTip = new System.Windows.Forms.Label();
            this.txtItemToolTip = new System.Windows.Forms.TextBox();
            this.labelCue = new System.Windows.Forms.Label();
            this.txtItemCue = new System.Windows.Forms.TextBox();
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
            this.panelContent.Size = new System.Drawing.Size(380, 187);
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
            this.groupBox1.Controls.Add(this.labelLabel);
            this.groupBox1.Controls.Add(this.txtItemLabel);
            this.groupBox1.Controls.Add(this.labelText);
            this.groupBox1.Controls.Add(this.txtItemText);
            this.groupBox1.Controls.Add(this.labelToolTip);
            this.groupBox1.Controls.Add(this.txtItemToolTip);
            this.groupBox1.Controls.Add(this.labelCue);
            this.groupBox1.Controls.Add(this.txtItemCue);
            this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.groupBox1.Location = new System.Drawing.Point(12, 6);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(355, 168);
            this.groupBox1.TabIndex = 1;
            this.groupBox1.TabStop = false;
            // 
            // labelLabel
            // 
            this.labelLabel.AutoSize = true;
            this.labelLabel.Location = new System.Drawing.Point(6, 21);
            this.labelLabel.Name = "labelLabel";
            this.labelLabel.Size = new System.Drawing.Size(33, 13);
            this.labelLabel.TabIndex = 0;
            // 
            // txtItemLabel
            // 
            this.txtItemLabel.Location = new System.Drawing.Point(74, 19);
            this.txtItemLabel.Name = "txtItemLabel";
            this.txtItemLabel.Size = new System.Drawing.Size(266, 21);
            this.txtItemLabel.TabIndex = 1;
            this.txtItemLabel.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
            this.txtItemLabel.Validated += new System.EventHandler(this.txtItem_Validated);
            this.txtItemLabel.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
            // 
            // labelText
            // 
            this.labelText.AutoSize = true;
            this.labelText.Location = new System.Drawing.Point(6, 59);
            this.labelText.Name = "labelText";
            this.labelText.Size = new System.Drawing.Size(64, 13);
            this.labelText.TabIndex = 2;
            // 
            // txtItemText
            // 
            this.txtItemText.Location = new System.Drawing.Point(74, 56);
            this.txtItemText.Name = "txtItemText";
            this.txtItemText.Size = new System.Drawing.Size(265, 21);
            this.txtItemText.TabIndex = 3;
            this.txtItemText.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
            this.txtItemText.Validated += new System.EventHandler(this.txtItem_Validated);
            this.txtItemText.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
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
            // labelCue
            // 
            this.labelCue.AutoSize = true;
            this.labelCue.Location = new System.Drawing.Point(6, 135);
            this.labelCue.Name = "labelCue";
            this.labelCue.Size = new System.Drawing.Size(68, 13);
            this.labelCue.TabIndex = 6;
            // 
            // txtItemCue
            // 
            this.txtItemCue.Location = new System.Drawing.Point(74, 132);
            this.txtItemCue.Name = "txtItemCue";
            this.txtItemCue.Size = new System.Drawing.Size(266, 21);
            this.txtItemCue.TabIndex = 7;
            this.txtItemCue.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.txtItem_KeyPress);
            this.txtItemCue.Validated += new System.EventHandler(this.txtItem_Validated);
            this.txtItemCue.TextChanged += new System.EventHandler(this.txtItemText_TextChanged);
            // 
            // ComboEditTextFloatieForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(380, 206);
            this.Name = "TextFloatieForm";
            this.panelCaption.ResumeLayout(false);
            this.panelContent.ResumeLayout(false);
            this.panelContent.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion

        private IContainer components;
        private GroupBox groupBox1;
        private Label labelLabel;
        private TextBox txtItemLabel;
        private Label labelText;
        private TextBox txtItemText;
        private Label labelToolTip;
        private TextBox txtItemToolTip;
        private Label labelCue;
        private TextBox txtItemCue;
    }
}
