/*
 * Shows a fixed-size modal dialog that asks whether to remove one occurrence or the whole series
 * of a recurring item. The caller shows it, checks the dialog result set by the OK and Cancel
 * buttons, then reads All to learn which option was chosen.
 */
namespace C1.Win.Schedule.Forms
{
    using C1.Win.Localization;
    using C1.Win.Schedule.Localization;
    using System.ComponentModel;
    using System.Drawing;
    using System.Reflection;
    using System.Windows.Forms;
    using SmartAssembly.Attributes;

    [Obfuscation(Exclude=true, ApplyToMembers=true), DoNotObfuscateType]
    [EndUserLocalizeOptions()]
    internal class QRemoveForm : Form
    {
        private IContainer components;
        private Button btnOk;
        private Button btnCancel;
        private RadioButton rb1;
        private RadioButton rb2;
        [EndUserLocalizeOptions(true)]
        private Label _messageLabel = null;
        private PictureBox pBox = null;

        internal QRemoveForm()
        {
            this.InitializeComponent();
            StringsManager.LocalizeControl(
                typeof(Strings), this, base.GetType());
        }

        /// <summary>
        /// Dereferences schedule, so it must not be null. Controls are localized with the
        /// schedule's calendar culture and follow its right-to-left setting.
        /// </summary>
        public QRemoveForm(C1Schedule schedule, string labelText)
        {
            this.InitializeComponent();
            this.RightToLeft = schedule.RightToLeft;
            StringsManager.LocalizeControl(
                typeof(Strings), this, base.GetType(),
                schedule.CalendarInfo.CultureInfo);
            this.pBox.Image = SystemIcons.Exclamation.ToBitmap();
            this._messageLabel.Text = labelText;
        }

        /// <summary>
        /// True only when the series option is chosen. The single-occurrence option starts checked,
        /// so this stays false unless the user switches.
        /// </summary>
        public bool All
        {
            get
            {
                return this.rb2.Checked;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
                this.components.Dispose();
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.RightToLeftLayout = true;
            this.btnOk = new Button();
            this.btnCancel = new Button();
            this.rb1 = new RadioButton();
            this.rb2 = new RadioButton();
            this._messageLabel = new Label();
            this.pBox = new PictureBox();
            ((System.ComponentModel.ISupportInitialize) this.pBox).BeginInit();
            base.SuspendLayout();
            this.btnOk.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnOk.DialogResult = DialogResult.OK;
            this.btnOk.Location = new Point(0x53, 0xac);
            this.btnOk.Margin = new Padding(2);
            this.btnOk.Name = "btnOk";
            this.btnOk.Size = new Size(80, 0x19);
            this.btnOk.TabIndex = 0;
            this.btnOk.Text = "&OK";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Location = new Point(0xbd, 0xac);
            this.btnCancel.Margin = new Padding(2);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new Size(80, 0x19);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "&Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.rb1.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.rb1.AutoSize = true;
            this.rb1.Checked = true;
            this.rb1.Location = new Point(0x53, 0x6a);
            this.rb1.Margin = new Padding(2);
            this.rb1.Name = "rb1";
            this.rb1.Size = new Size(0x90, 0x11);
            this.rb1.TabIndex = 2;
            this.rb1.TabStop = true;
            this.rb1.Text = "Remove &this occurrence.";
            this.rb1.UseVisualStyleBackColor = true;
            this.rb2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            this.rb2.AutoSize = true;
            this.rb2.Font = new Font("Tahoma", 8.25f);
            this.rb2.Location = new Point(0x53, 0x8b);
            this.rb2.Margin = new Padding(2);
            this.rb2.Name = "rb2";
            this.rb2.Size = new Size(0x76, 0x11);
            this.rb2.TabIndex = 3;
            this.rb2.TabStop = true;
            this.rb2.Text = "Remove the &series.";
            this.rb2.UseVisualStyleBackColor = true;
            this._messageLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this._messageLabel.Location = new Point(0x45, 11);
            this._messageLabel.Margin = new Padding(2, 0, 2, 0);
            this._messageLabel.Name = "_messageLabel";
            this._messageLabel.Size = new Size(0x110, 0x5d);
            this._messageLabel.TabIndex = 4;
            this.pBox.Location = new Point(15, 15);
            this.pBox.Margin = new Padding(2);
            this.pBox.Name = "pBox";
            this.pBox.Size = new Size(0x2e, 0x2e);
            this.pBox.TabIndex = 6;
            this.pBox.TabStop = false;
            base.AcceptButton = this.btnOk;
            base.CancelButton = this.btnCancel;
            base.ClientSize = new Size(0x162, 210);
            base.Controls.Add(this.pBox);
            base.Controls.Add(this._messageLabel);
            base.Controls.Add(this.rb2);
            base.Controls.Add(this.rb1);
            base.Controls.Add(this.btnCancel);
            base.Controls.Add(this.btnOk);
            this.Font = new Font("Tahoma", 8.25f);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            base.Margin = new Padding(2);
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "QRemoveForm";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Remove Recurring Item";
            ((System.ComponentModel.ISupportInitialize) this.pBox).EndInit();
            base.ResumeLayout(false);
            base.AutoScaleDimensions = new SizeF(96f, 96f);
            base.AutoScaleMode = AutoScaleMode.Dpi;
            base.PerformLayout();
        }
    }
}
