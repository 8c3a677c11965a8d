/*
 * Edits a ribbon track bar from a floating panel: its range, value, step and tick frequency,
 * width, button press delay and interval, and its Enabled state. RefreshControlsValues loads the
 * track bar into the controls while _internalChange is raised, so the shared up-down handlers
 * ignore those loads. An edit to any up-down only sets _changed. All eight numeric properties are
 * then written together by UpdateProperties when Enter is pressed, an up-down is validated, or the
 * form deactivates. The Enabled check box is written at once.
 */
namespace C1.Win.C1Ribbon.Design
{
	using System;
	using System.ComponentModel;
	using System.Drawing;
	using System.Windows.Forms;

	using C1.Win.C1Ribbon.Localization;


	internal class TrackBarFloatieForm : BaseFloatieForm
	{
		/// <summary>
		/// Track bar being edited; only the second constructor sets it.
		/// </summary>
		private RibbonTrackBar _trackBar;
		/// <summary>
		/// True only while RefreshControlsValues loads values, so the loads do not count as edits.
		/// </summary>
		private bool _internalChange;
		/// <summary>
		/// Marks up-down edits that have not yet been written; UpdateProperties clears it.
		/// </summary>
		private bool _changed;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBox1;
		private System.Windows.Forms.CheckBox chkEnabled;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.NumericUpDown valueUpDown;
		private System.Windows.Forms.Label label3;
		private System.Windows.Forms.NumericUpDown maximumUpDown;
		private System.Windows.Forms.Label label2;
		private System.Windows.Forms.NumericUpDown minimumUpDown;
		private System.Windows.Forms.NumericUpDown tickUpDown;
		private System.Windows.Forms.Label label5;
		private System.Windows.Forms.NumericUpDown stepUpDown;
		private System.Windows.Forms.Label label4;
		private System.Windows.Forms.NumericUpDown intervalUpDown;
		private System.Windows.Forms.Label label7;
		private System.Windows.Forms.NumericUpDown delayUpDown;
		private System.Windows.Forms.Label label6;
		private System.Windows.Forms.NumericUpDown widthUpDown;
		private System.Windows.Forms.Label label8;

		public TrackBarFloatieForm()
		{
			// This call is required by the Windows.Forms Designer.
			InitializeComponent();

			this.labFormCaption.Text = DesignStrings.MiscStrings.Miscellaneous;
		}
		public TrackBarFloatieForm(RibbonTrackBar trackBar) : this()
		{
			_trackBar = trackBar;
		}

		#region Overrides

		/// <summary>
		/// Also runs at the end of UpdateProperties, so the controls show what the track bar
		/// actually holds after a write.
		/// </summary>
		protected override void RefreshControlsValues()
		{
			_internalChange = true;
			minimumUpDown.Value = _trackBar.Minimum;
			maximumUpDown.Value = _trackBar.Maximum;
			valueUpDown.Value = _trackBar.Value;
			stepUpDown.Value = _trackBar.StepFrequency;
			tickUpDown.Value = _trackBar.TickFrequency;
			widthUpDown.Value = _trackBar.Width;
			delayUpDown.Value = _trackBar.ButtonPressDelay;
			intervalUpDown.Value = _trackBar.ButtonPressInterval;
			chkEnabled.Checked = _trackBar.Enabled;
			_internalChange = false;
		}
		#endregion Overrides

		#region Controls events handlers

		/// <summary>
		/// Shared by all eight up-downs; it only flags a pending edit so that the whole set can be
		/// written in one pass.
		/// </summary>
		private void upDown_ValueChanged(object sender, EventArgs e)
		{
			if (_internalChange == false)
			{
				_changed = true;
			}
		}
		private void chkEnabled_CheckedChanged(object sender, System.EventArgs e)
		{
			if (_internalChange == false)
			{
				_sh.GetDescriptor(_trackBar, "Enabled").SetValue(_trackBar, chkEnabled.Checked);
			}
		}

		protected override void OnDeactivate(EventArgs e)
		{
			if (_changed)
			{
				UpdateProperties();
			}
			base.OnDeactivate (e);
		}
		/// <summary>
		/// Enter commits all pending numbers and is marked handled; with nothing pending, the key
		/// passes through.
		/// </summary>
		private void upDown_KeyPress(object sender, KeyPressEventArgs e)
		{
			if (_changed && e.KeyChar == '\r')
			{
				UpdateProperties();
				e.Handled = true;
			}
		}
		private void upDown_Validated(object sender, EventArgs e)
		{
			if (_changed)
			{
				UpdateProperties();
			}
		}
		/// <summary>
		/// Writes every numeric field, not only the edited one, because _changed does not record
		/// which control changed.
		/// </summary>
		private void UpdateProperties()
		{
			_changed = false;
			int min = (int)minimumUpDown.Value;
			int max = (int)maximumUpDown.Value;
			int val = (int)valueUpDown.Value;
			// Clamps the values so that min <= value <= max. For example, min 10, max 5, value 20
			// becomes max 10 and value 10. With min 0, max 100, value -5 becomes 0.
			if (max < min)
				max = min;
			if (val < min)
				val = min;
			if (val > max)
				val = max;

			try
			{
				// Minimum is written first, then Maximum, then Value, so Value is written after
				// the range that has to contain it.
				_sh.GetDescriptor(_trackBar, "Minimum").SetValue(_trackBar, min);
				_sh.GetDescriptor(_trackBar, "Maximum").SetValue(_trackBar, max);
				_sh.GetDescriptor(_trackBar, "Value").SetValue(_trackBar, val);
				_sh.GetDescriptor(_trackBar, "StepFrequency").SetValue(_trackBar, (int)stepUpDown.Value);
				_sh.GetDescriptor(_trackBar, "TickFrequency").SetValue(_trackBar, (int)tickUpDown.Value);
				_sh.GetDescriptor(_trackBar, "Width").SetValue(_trackBar, (int)widthUpDown.Value);
				_sh.GetDescriptor(_trackBar, "ButtonPressDelay").SetValue(_trackBar, (int)delayUpDown.Value);
				_sh.GetDescriptor(_trackBar, "ButtonPressInterval").SetValue(_trackBar, (int)intervalUpDown.Value);
			}
			catch (Exception ex)
			{
				// A failing setter skips every write after it; the error is shown rather than
				// rethrown.
				_sh.RibbonDesigner.ShowError(ex);
			}

			// Reloads the controls from the track bar, so clamped values, or values a failed write
			// left unchanged, replace what was typed.
			RefreshControlsValues();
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
			this.widthUpDown = new System.Windows.Forms.NumericUpDown();
			this.label8 = new System.Windows.Forms.Label();
			this.intervalUpDown = new System.Windows.Forms.NumericUpDown();
			this.label7 = new System.Windows.Forms.Label();
			this.delayUpDown = new System.Windows.Forms.NumericUpDown();
			this.label6 = new System.Windows.Forms.Label();
			this.tickUpDown = new System.Windows.Forms.NumericUpDown();
			this.label5 = new System.Windows.Forms.Label();
			this.stepUpDown = new System.Windows.Forms.NumericUpDown();
			this.label4 = new System.Windows.Forms.Label();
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
			((System.ComponentModel.ISupportInitialize)(this.widthUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.delayUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.tickUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.stepUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.maximumUpDown)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.minimumUpDown)).BeginInit();
			this.SuspendLayout();
			// 
			// panelCaption
			// 
			this.panelCaption.Size = new System.Drawing.Size(346, 19);
			// 
			// panelContent
			// 
			this.panelContent.Controls.Add(this.groupBox1);
			this.panelContent.Size = new System.Drawing.Size(346, 191);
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
			this.labFormCaption.Size = new System.Drawing.Size(328, 15);
			this.labFormCaption.TabIndex = 0;
			// 
			// groupBox1
			// 
			this.groupBox1.Controls.Add(this.widthUpDown);
			this.groupBox1.Controls.Add(this.label8);
			this.groupBox1.Controls.Add(this.intervalUpDown);
			this.groupBox1.Controls.Add(this.label7);
			this.groupBox1.Controls.Add(this.delayUpDown);
			this.groupBox1.Controls.Add(this.label6);
			this.groupBox1.Controls.Add(this.tickUpDown);
			this.groupBox1.Controls.Add(this.label5);
			this.groupBox1.Controls.Add(this.stepUpDown);
			this.groupBox1.Controls.Add(this.label4);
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
			this.groupBox1.Size = new System.Drawing.Size(321, 174);
			this.groupBox1.TabIndex = 0;
			this.groupBox1.TabStop = false;
			// 
			// widthUpDown
			// 
			this.widthUpDown.Location = new System.Drawing.Point(227, 84);
			this.widthUpDown.Maximum = new decimal(new int[] {
            1000,
            0,
            0,
            0});
			this.widthUpDown.Name = "widthUpDown";
			this.widthUpDown.Size = new System.Drawing.Size(80, 21);
			this.widthUpDown.TabIndex = 11;
			this.widthUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.widthUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.widthUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label8
			// 
			this.label8.AutoSize = true;
			this.label8.Location = new System.Drawing.Point(224, 68);
			this.label8.Name = "label8";
			this.label8.Size = new System.Drawing.Size(39, 13);
			this.label8.TabIndex = 10;
			this.label8.Text = "Width:";
			// 
			// intervalUpDown
			// 
			this.intervalUpDown.Location = new System.Drawing.Point(119, 139);
			this.intervalUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.intervalUpDown.Name = "intervalUpDown";
			this.intervalUpDown.Size = new System.Drawing.Size(80, 21);
			this.intervalUpDown.TabIndex = 15;
			this.intervalUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.intervalUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.intervalUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label7
			// 
			this.label7.AutoSize = true;
			this.label7.Location = new System.Drawing.Point(116, 123);
			this.label7.Name = "label7";
			this.label7.Size = new System.Drawing.Size(107, 13);
			this.label7.TabIndex = 14;
			this.label7.Text = "ButtonPressInterval:";
			// 
			// delayUpDown
			// 
			this.delayUpDown.Location = new System.Drawing.Point(11, 139);
			this.delayUpDown.Maximum = new decimal(new int[] {
            10000,
            0,
            0,
            0});
			this.delayUpDown.Name = "delayUpDown";
			this.delayUpDown.Size = new System.Drawing.Size(80, 21);
			this.delayUpDown.TabIndex = 13;
			this.delayUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.delayUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.delayUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label6
			// 
			this.label6.AutoSize = true;
			this.label6.Location = new System.Drawing.Point(8, 123);
			this.label6.Name = "label6";
			this.label6.Size = new System.Drawing.Size(96, 13);
			this.label6.TabIndex = 12;
			this.label6.Text = "ButtonPressDelay:";
			// 
			// tickUpDown
			// 
			this.tickUpDown.Location = new System.Drawing.Point(119, 84);
			this.tickUpDown.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.tickUpDown.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
			this.tickUpDown.Name = "tickUpDown";
			this.tickUpDown.Size = new System.Drawing.Size(80, 21);
			this.tickUpDown.TabIndex = 9;
			this.tickUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.tickUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.tickUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label5
			// 
			this.label5.AutoSize = true;
			this.label5.Location = new System.Drawing.Point(116, 68);
			this.label5.Name = "label5";
			this.label5.Size = new System.Drawing.Size(80, 13);
			this.label5.TabIndex = 8;
			this.label5.Text = "TickFrequency:";
			// 
			// stepUpDown
			// 
			this.stepUpDown.Location = new System.Drawing.Point(11, 84);
			this.stepUpDown.Maximum = new decimal(new int[] {
            1000000000,
            0,
            0,
            0});
			this.stepUpDown.Minimum = new decimal(new int[] {
            1000000000,
            0,
            0,
            -2147483648});
			this.stepUpDown.Name = "stepUpDown";
			this.stepUpDown.Size = new System.Drawing.Size(80, 21);
			this.stepUpDown.TabIndex = 7;
			this.stepUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.stepUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.stepUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label4
			// 
			this.label4.AutoSize = true;
			this.label4.Location = new System.Drawing.Point(8, 68);
			this.label4.Name = "label4";
			this.label4.Size = new System.Drawing.Size(84, 13);
			this.label4.TabIndex = 6;
			this.label4.Text = "StepFrequency:";
			// 
			// valueUpDown
			// 
			this.valueUpDown.Location = new System.Drawing.Point(227, 29);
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
			this.valueUpDown.Size = new System.Drawing.Size(80, 21);
			this.valueUpDown.TabIndex = 5;
			this.valueUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.valueUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.valueUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label3
			// 
			this.label3.AutoSize = true;
			this.label3.Location = new System.Drawing.Point(224, 13);
			this.label3.Name = "label3";
			this.label3.Size = new System.Drawing.Size(37, 13);
			this.label3.TabIndex = 4;
			this.label3.Text = "Value:";
			// 
			// maximumUpDown
			// 
			this.maximumUpDown.Location = new System.Drawing.Point(119, 29);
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
			this.maximumUpDown.Size = new System.Drawing.Size(80, 21);
			this.maximumUpDown.TabIndex = 3;
			this.maximumUpDown.ValueChanged += new System.EventHandler(this.upDown_ValueChanged);
			this.maximumUpDown.Validated += new System.EventHandler(this.upDown_Validated);
			this.maximumUpDown.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.upDown_KeyPress);
			// 
			// label2
			// 
			this.label2.AutoSize = true;
			this.label2.Location = new System.Drawing.Point(116, 13);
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
			this.minimumUpDown.Size = new System.Drawing.Size(80, 21);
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
			this.chkEnabled.Location = new System.Drawing.Point(237, 143);
			this.chkEnabled.Name = "chkEnabled";
			this.chkEnabled.Size = new System.Drawing.Size(64, 17);
			this.chkEnabled.TabIndex = 16;
			this.chkEnabled.Text = "Enabled";
			this.chkEnabled.UseVisualStyleBackColor = true;
			this.chkEnabled.CheckedChanged += new System.EventHandler(this.chkEnabled_CheckedChanged);
			// 
			// TrackBarFloatieForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(346, 210);
			this.Name = "TrackBarFloatieForm";
			this.panelCaption.ResumeLayout(false);
			this.panelContent.ResumeLayout(false);
			this.panelContent.PerformLayout();
			this.groupBox1.ResumeLayout(false);
			this.groupBox1.PerformLayout();
			((System.ComponentModel.ISupportInitialize)(this.widthUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.intervalUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.delayUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.tickUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.stepUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.valueUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.maximumUpDown)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.minimumUpDown)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion

		#endregion
	}
}
