/*
 * Edits a ribbon progress bar's Minimum, Maximum, Value, Width, Height and Enabled from a small
 * floating panel. Spinner edits are not written at once: they only set _changed, and
 * UpdateProperties writes all five numeric values in one batch when Enter is pressed, a spinner is
 * validated, or the form deactivates. The Enabled checkbox is written as soon as it is toggled.
 * _internalChange is raised while RefreshControlsValues loads the controls, so that loading does
 * not count as a user edit.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
	internal class ProgressBarFloatieForm : BaseFloatieForm
	{
		RibbonProgressBar _progressBar;
		/// <summary>
		/// _internalChange is true only while controls are being loaded from the bar; _changed
		/// marks spinner edits not yet written.
		/// </summary>
		bool _internalChange, _changed;
		private System.ComponentModel.IContainer components;
		private GroupBox groupBox1;
		private CheckBox chkEnabled;
		private Label label1;
		private NumericUpDown valueUpDown;
		private Label label3;
		private NumericUpDown maximumUpDown;
		private Label label2;
		private NumericUpDown minimumUpDown;
		private NumericUpDown widthUpDown;
		private Label label8;
		private NumericUpDown heightUpDown;
		private Label label4;

		public ProgressBarFloatieForm()
		{
			// This call is required by the Windows Form Designer.
			InitializeComponent();

			// init strings
			labFormCaption.Text = C1.Win.C1Ribbon.Localization.DesignStrings.MiscStrings.Miscellaneous;
		}

		public ProgressBarFloatieForm(RibbonProgressBar progressBar)
			: this()
		{
			this._progressBar = progressBar;
		}

		protected override void RefreshControlsValues()
		{
			// Each assignment below raises ValueChanged or CheckedChanged, and without this flag
			// loading would mark the form dirty and write Enabled back.
			_internalChange = true;

			minimumUpDown.Value = _progressBar.Minimum;
			maximumUpDown.Value = _progressBar.Maximum;
			valueUpDown.Value = _progressBar.Value;
			// The width spinner accepts 0 to 1000 and the height spinner keeps the NumericUpDown
			// default of 0 to 100, so a value outside these ranges throws
			// ArgumentOutOfRangeException here.
			widthUpDown.Value = _progressBar.Width;
			heightUpDown.Value = _progressBar.Height;
			chkEnabled.Checked = _progressBar.Enabled;

			_internalChange = false;
		}

		/// <summary>
		/// All five spinners share this handler.
		/// </summary>
		private void upDown_ValueChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange)
				_changed = true;
		}

		/// <summary>
		/// Enabled is written immediately, with no try/catch around the setter.
		/// </summary>
		private void chkEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_internalChange)
			{
				PropertyDescriptor propDesc = _sh.GetDescriptor(_progressBar, "Enabled");
				propDesc.SetValue(_progressBar, chkEnabled.Checked);
			}
		}

		protected override void OnDeactivate(System.EventArgs e)
		{
			if (_changed)
				UpdateProperties();

			base.OnDeactivate(e);
		}

		private void upDown_KeyPress(object sender, System.Windows.Forms.KeyPressEventArgs e)
		{
			// Enter commits the pending spinner edits, and Handled stops further processing of the
			// key.
			if (_changed && e.KeyChar == '\r')
			{
				UpdateProperties();
				e.Handled = true;
			}
		}

		private void upDown_Validated(object sender, System.EventArgs e)
		{
			if (_changed)
				UpdateProperties();
		}

		private void UpdateProperties()
		{
			_changed = false;

			int minimum, maximum, value;

			minimum = (int)minimumUpDown.Value;
			maximum = (int)maximumUpDown.Value;
			value = (int)valueUpDown.Value;

			// The values are clamped so that Minimum <= Value <= Maximum; for example, min 10, max
			// 5, value 20 becomes max 10, value 10.
			if (maximum < minimum)
				maximum = minimum;

			if (value < minimum)
				value = minimum;

			if (value > maximum)
				value = maximum;

			// Minimum is written before Maximum and Value. The first setter that throws skips the
			// remaining writes and shows the error.
			try
			{
				_sh.GetDescriptor(_progressBar, "Minimum").SetValue(_progressBar, minimum);
				_sh.GetDescriptor(_progressBar, "Maximum").SetValue(_progressBar, maximum);
				_sh.GetDescriptor(_progressBar, "Value").SetValue(_progressBar, value);
				_sh.GetDescriptor(_progressBar, "Width").SetValue(_progressBar, (int)widthUpDown.Value);
				_sh.GetDescriptor(_progressBar, "Height").SetValue(_progressBar, (int)heightUpDown.Value);
			}
			catch (System.Exception ex)
			{
				_sh.RibbonDesigner.ShowError(ex);
			}

			// Reloading shows the clamped or rejected values. It runs under _internalChange, so it
			// does not mark the form dirty again.
			RefreshControlsValues();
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
			this.heightUpDown = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
			this.widthUpDown = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.valueUpDown = new System.Windows.Forms.NumericUpDown();
			this.label3 = new System.Windows.Forms.Label();
			this.maximumUpDown = new System.Windows.Forms.NumericUpDown();
			this.label2 = new System.Windows.Forms.Label();
			this.minimumUpDown = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.chkEnabled = new System.Windows.Forms.CheckBox();
			this.panelCaption.SuspendLayout();
			this.panelContent.SuspendLayout();
			this.groupBox1.SuspendLayout();
			((System.ComponentModel.ISupportInitialize)(this.heightUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.widthUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.maximumUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.minimumUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(288, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(288, 139);
			this.panelContent.Controls.SetChildIndex(this.linkResetToDefault, 0);
			this.panelContent.Controls.SetChildIndex(this.groupBox1, 0);
			// 
			// linkResetToDefault
			// 
			this.linkResetToDefault.Visible = false;
			// 
			// labFormCaption
			// 
			this.labFormCaption.Size = new System.Drawing.Size(270, 15);
			this.labFormCaption.TabIndex = 1;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.heightUpDown);
			this.groupBox1.Controls.Add(this.label4);
			this.groupBox1.Controls.Add(this.widthUpDown);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.valueUpDown);
			this.groupBox1.Controls.Add(this.label3);
			this.groupBox1.Controls.Add(this.maximumUpDown);
			this.groupBox1.Controls.Add(this.label2);
			this.groupBox1.Controls.Add(this.minimumUpDown);
			this.groupBox1.Controls.Add(this.label1);
			this.groupBox1.Controls.Add(this.chkEnabled);
			this.groupBox1.FlatStyle = System.Windows.Forms.FlatStyle.System;
			this.groupBox1.Location = new System.Drawing.Point(12, 6);
			this.groupBox1.Name = "groupBox1";
			this.groupBox1.Size = new System.Drawing.Size(263, 121);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// heightUpDown
			// 
			this.heightUpDown.Location = new System.Drawing.Point(99, 85);
			this.heightUpDown.Name = "heightUpDown";
			this.heightUpDown.Size = new System.Drawing.Size(64, 21);
			this.heightUpDown.TabIndex = 9;
			this.heightUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.heightUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.heightUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(96, 69);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(42, 13);
			this.label4.TabIndex = 8;
			this.label4.Text = "Height:";
			// 
			// widthUpDown
			// 
			this.widthUpDown.Location = new System.Drawing.Point(11, 85);
			this.widthUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.widthUpDown.Name = "widthUpDown";
			this.widthUpDown.Size = new System.Drawing.Size(64, 21);
			this.widthUpDown.TabIndex = 7;
			this.widthUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.widthUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.widthUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(8, 69);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(39, 13);
			this.label8.TabIndex = 6;
			this.label8.Text = "Width:";
			// 
			// valueUpDown
			// 
			this.valueUpDown.Location = new System.Drawing.Point(187, 29);
			this.valueUpDown.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.valueUpDown.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
			this.valueUpDown.Name = "valueUpDown";
			this.valueUpDown.Size = new System.Drawing.Size(64, 21);
			this.valueUpDown.TabIndex = 5;
			this.valueUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.valueUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.valueUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(184, 13);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(37, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Value:";
			// 
			// maximumUpDown
			// 
			this.maximumUpDown.Location = new System.Drawing.Point(99, 29);
			this.maximumUpDown.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.maximumUpDown.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
			this.maximumUpDown.Name = "maximumUpDown";
			this.maximumUpDown.Size = new System.Drawing.Size(64, 21);
			this.maximumUpDown.TabIndex = 3;
			this.maximumUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.maximumUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.maximumUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(96, 13);
			this.label2.Name = "label2";
			this.label2.Size = new System.Drawing.Size(55, 13);
			this.label2.TabIndex = 2;
			this.label2.Text = "Maximum:";
			// 
			// minimumUpDown
			// 
			this.minimumUpDown.Location = new System.Drawing.Point(11, 29);
			this.minimumUpDown.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.minimumUpDown.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
			this.minimumUpDown.Name = "minimumUpDown";
			this.minimumUpDown.Size = new System.Drawing.Size(64, 21);
			this.minimumUpDown.TabIndex = 1;
			this.minimumUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.minimumUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.minimumUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label1
			// 
			this.label1.AutoSize = true;
			this.label1.Location = new System.Drawing.Point(8, 13);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(51, 13);
			this.label1.TabIndex = 0;
			this.label1.Text = "Minimum:";
			// 
			// chkEnabled
			// 
			this.chkEnabled.AutoSize = true;
			this.chkEnabled.Location = new System.Drawing.Point(187, 86);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(64, 17);
			this.chkEnabled.TabIndex = 10;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// ProgressBarFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(288, 158);
			this.Name = "ProgressBarFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.heightUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.widthUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.maximumUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.minimumUpDown)).EndInit();
			this.ResumeLayout(false);

		}
	}
}
