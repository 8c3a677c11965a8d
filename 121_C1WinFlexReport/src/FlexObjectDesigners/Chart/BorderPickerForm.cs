/*
 * A drop-down panel edits a chart border's type, color, thickness and per-corner rounding, and a
 * sample button paints a preview of the result. The owner sets the properties, may call SetLimits,
 * then calls ShowDialog and reads the properties back. Setters clamp into each spinner's range,
 * and the value and checkbox handlers keep the spinners, their enabled states and the preview in
 * step. The _updating flag stops the rounding-copy handler from re-entering itself.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using C1.Win.FlexReport.Chart;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart
{
	[System.Reflection.Obfuscation(Exclude = true, ApplyToMembers = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
	internal class BorderPickerForm : PanelForm
	{
		#region Private Fields
		
		/// <summary>
		/// Re-entry guard for udThickness_ValueChanged, which also handles every rounding spinner
		/// and clicks on the color button.
		/// </summary>
		private bool _updating = false;
		private ColorPickerButton btnColor;
		private ListButton btnType;
		private NumericUpDown udThickness;
		private Label lblThickness;
		private NumericUpDown udR2;
		private NumericUpDown udR0;
		private NumericUpDown udR1;
		private NumericUpDown udR3;
		private Button btnSample;
		private CheckBox cbSameRounding;
		private CheckBox cbRounding;
		private System.ComponentModel.Container components = null;
		#endregion
		
		#region Ctor
        internal BorderPickerForm()
        {
            InitializeComponent();
        }

        internal BorderPickerForm(Control owner)
            : base(owner)
        {
            InitializeComponent();
            C1.Win.Localization.StringsManager.LocalizeControl(typeof(C1.Win.FlexReport.FlexDesigner.Strings), this, typeof(BorderPickerForm));

            // restore font height for Net 1.0
            Version ver = Environment.Version;
            if (ver.Major == 1 && ver.Minor == 0)
                Size = new Size(Size.Width, Size.Height - this.FontHeight);
            
            // Positions the panel relative to the owner control when one is given.
            if (owner != null)
                DropDownForm.PlaceForm(owner, this);

            // Fill combos
            ChartBorderStyle[] borders = (ChartBorderStyle[])System.Enum.GetValues(typeof(ChartBorderStyle));
            foreach (ChartBorderStyle border in borders)
                if (border != default(ChartBorderStyle))
                    btnType.ListBoxItems.Add(border);

            AdjustDropDownControls();
        }
		#endregion
		
		#region Clean up

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();

			base.Dispose(disposing);
		}
		#endregion

		#region Component Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.udR2 = new System.Windows.Forms.NumericUpDown();
			this.btnColor = new C1.Win.FlexReport.FlexObjectDesigners.Common.ColorPickerButton();
			this.btnType = new C1.Win.FlexReport.FlexObjectDesigners.Common.ListButton();
			this.udThickness = new System.Windows.Forms.NumericUpDown();
			this.lblThickness = new System.Windows.Forms.Label();
			this.udR0 = new System.Windows.Forms.NumericUpDown();
			this.udR1 = new System.Windows.Forms.NumericUpDown();
			this.udR3 = new System.Windows.Forms.NumericUpDown();
			this.btnSample = new System.Windows.Forms.Button();
			this.cbSameRounding = new System.Windows.Forms.CheckBox();
			this.cbRounding = new System.Windows.Forms.CheckBox();
			((System.ComponentModel.ISupportInitialize)(this.udR2)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udThickness)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR0)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR1)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udR3)).BeginInit();
			this.SuspendLayout();
			// 
			// udR2
			// 
			this.udR2.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR2.Location = new System.Drawing.Point(173, 224);
			this.udR2.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.udR2.Name = "udR2";
			this.udR2.Size = new System.Drawing.Size(48, 21);
			this.udR2.TabIndex = 9;
			this.udR2.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnColor
			// 
			this.btnColor.Location = new System.Drawing.Point(115, 121);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(106, 24);
			this.btnColor.TabIndex = 2;
			this.btnColor.Text = "Color";
			this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor.Click += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnType
			// 
			this.btnType.Location = new System.Drawing.Point(10, 121);
			this.btnType.Name = "btnType";
			this.btnType.Size = new System.Drawing.Size(96, 24);
			this.btnType.TabIndex = 1;
			this.btnType.Text = "Type";
			this.btnType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnType.Value = null;
			this.btnType.Click += new System.EventHandler(this.btnType_Click);
			// 
			// udThickness
			// 
			this.udThickness.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udThickness.Location = new System.Drawing.Point(115, 155);
			this.udThickness.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udThickness.Name = "udThickness";
			this.udThickness.Size = new System.Drawing.Size(48, 21);
			this.udThickness.TabIndex = 4;
			this.udThickness.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
			this.udThickness.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// lblThickness
			// 
			this.lblThickness.Location = new System.Drawing.Point(10, 155);
			this.lblThickness.Name = "lblThickness";
			this.lblThickness.Size = new System.Drawing.Size(67, 22);
			this.lblThickness.TabIndex = 3;
			this.lblThickness.Text = "Thickness";
			this.lblThickness.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udR0
			// 
			this.udR0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR0.Location = new System.Drawing.Point(115, 190);
			this.udR0.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.udR0.Name = "udR0";
			this.udR0.Size = new System.Drawing.Size(48, 21);
			this.udR0.TabIndex = 6;
			this.udR0.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// udR1
			// 
			this.udR1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR1.Location = new System.Drawing.Point(173, 190);
			this.udR1.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.udR1.Name = "udR1";
			this.udR1.Size = new System.Drawing.Size(48, 21);
			this.udR1.TabIndex = 7;
			this.udR1.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// udR3
			// 
			this.udR3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR3.Location = new System.Drawing.Point(115, 224);
			this.udR3.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
			this.udR3.Name = "udR3";
			this.udR3.Size = new System.Drawing.Size(48, 21);
			this.udR3.TabIndex = 8;
			this.udR3.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnSample
			// 
			this.btnSample.Location = new System.Drawing.Point(10, 9);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(211, 103);
			this.btnSample.TabIndex = 0;
			this.btnSample.Text = "Sample border";
			this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
			this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
			// 
			// cbSameRounding
			// 
			this.cbSameRounding.Location = new System.Drawing.Point(10, 250);
			this.cbSameRounding.Name = "cbSameRounding";
			this.cbSameRounding.Size = new System.Drawing.Size(216, 21);
			this.cbSameRounding.TabIndex = 10;
			this.cbSameRounding.Text = "Same rounding for all corners";
			this.cbSameRounding.CheckedChanged += new System.EventHandler(this.cbSameRounding_CheckedChanged);
			// 
			// cbRounding
			// 
			this.cbRounding.Location = new System.Drawing.Point(10, 190);
			this.cbRounding.Name = "cbRounding";
			this.cbRounding.Size = new System.Drawing.Size(96, 21);
			this.cbRounding.TabIndex = 5;
			this.cbRounding.Text = "Rounding";
			this.cbRounding.CheckedChanged += new System.EventHandler(this.cbRounding_CheckedChanged);
			// 
			// BorderPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(6, 14);
			this.ClientSize = new System.Drawing.Size(229, 276);
			this.Controls.Add(this.cbRounding);
			this.Controls.Add(this.cbSameRounding);
			this.Controls.Add(this.btnSample);
			this.Controls.Add(this.udR3);
			this.Controls.Add(this.udR1);
			this.Controls.Add(this.udR0);
			this.Controls.Add(this.lblThickness);
			this.Controls.Add(this.udThickness);
			this.Controls.Add(this.btnType);
			this.Controls.Add(this.btnColor);
			this.Controls.Add(this.udR2);
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BorderPickerForm";
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.Load += new System.EventHandler(this.BorderPickerForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.udR2)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udThickness)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR0)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR1)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udR3)).EndInit();
			this.ResumeLayout(false);

		}
		#endregion
		
		#region Public API
		/// <summary>
		/// Non-positive limits are ignored, so the designer maxima stay; for example SetLimits(-1,
		/// -1) keeps each corner spinner's maximum at 20.
		/// </summary>
		internal void SetLimits(double thicknessLimit, double roundingLimit)
		{
			if (thicknessLimit > 0)
				udThickness.Maximum = (decimal)thicknessLimit;

			if (roundingLimit > 0)
			{
				udR0.Maximum = (decimal)roundingLimit;
				udR1.Maximum = (decimal)roundingLimit;
				udR2.Maximum = (decimal)roundingLimit;
				udR3.Maximum = (decimal)roundingLimit;
			}
		}
		
		/// <summary>
		/// Clamps into the spinner's Minimum..Maximum so assigning Value stays in range; for
		/// udThickness, whose minimum is 1, a value of 0 becomes 1.
		/// </summary>
		private int LimitUpDown(NumericUpDown udc, int value)
		{
			if (value < udc.Minimum)
				value = (int)udc.Minimum;
			else if (value > udc.Maximum)
				value = (int)udc.Maximum;
			return value;
		}
	
		public ChartBorderStyle BorderStyle
		{
			get
			{
				return (ChartBorderStyle)btnType.Value;
			}
			set
			{
				btnType.Value = value;
			}
		}
		
		public Color Color
		{
			get
			{
				return btnColor.Color;
			}
			set 
			{ 
				btnColor.Color = value;
			}
		}
		
		public int Thickness
		{
			get
			{
				return (int)udThickness.Value;
			}
			set
			{
				udThickness.Value = LimitUpDown(udThickness, value);
			}
		}
		
		public int R0
		{
			get
			{
				return (int)udR0.Value;
			}
			set
			{
				udR0.Value = LimitUpDown(udR0, value);
			}
		}
		
		/// <summary>
		/// When same rounding is checked, R1, R2 and R3 report udR0's value regardless of their own
		/// spinners.
		/// </summary>
		public int R1
		{
			get
			{
				return cbSameRounding.Checked ? (int)udR0.Value : (int)udR1.Value;
			}
			set
			{
				udR1.Value = LimitUpDown(udR1, value);
			}
		}
		
		public int R2
		{
			get
			{
				return cbSameRounding.Checked ? (int)udR0.Value : (int)udR2.Value;
			}
			set
			{
				udR2.Value = LimitUpDown(udR2, value);
			}
		}
		
		public int R3
		{
			get
			{
				return cbSameRounding.Checked ? (int)udR0.Value : (int)udR3.Value;
			}
			set
			{
				udR3.Value = LimitUpDown(udR3, value);
			}
		}
		
		public DialogResult ShowDialog()
		{
			return base.ShowDialogInternal();
		}
		#endregion

		#region Events
		/// <summary>
		/// Syncs the type caption, sample text and enabled states once the caller's property values
		/// are in place.
		/// </summary>
		private void BorderPickerForm_Load(object sender, EventArgs e)
		{
			btnType.Text = btnType.Value.ToString();
			UpdateSampleText();
			UpdateVisibility();
		}

		/// <summary>
		/// Keeps the panel open while its color or type picker has its own dialog open.
		/// </summary>
		protected override bool CanClose
		{
			get
			{
				return !btnColor.IsDialog && !btnType.IsDialog;
			}
		}
		
		/// <summary>
		/// Derives checkbox and enabled states from the type and current radii. None disables
		/// everything rounding-related. Four equal zero radii mean no rounding. Four equal non-zero
		/// radii mean same rounding with only udR0 editable. Otherwise every corner is editable.
		/// </summary>
		private void UpdateVisibility()
		{
			ChartBorderStyle style = (ChartBorderStyle)btnType.Value;
			if (style == ChartBorderStyle.Undefined || style == ChartBorderStyle.Any || style == ChartBorderStyle.None || style == ChartBorderStyle.Empty)
				btnColor.Enabled = false;
			else
				btnColor.Enabled = true;

			udThickness.Enabled = style != ChartBorderStyle.None;
			lblThickness.Enabled = udThickness.Visible;

			if (style != ChartBorderStyle.None)
			{
				cbRounding.Enabled = true;
				cbSameRounding.Enabled = true;
				if (udR0.Value == udR1.Value && udR1.Value == udR2.Value && udR2.Value == udR3.Value)
				{
					if (udR0.Value == 0)
					{
						// Setting Checked can raise cbRounding_CheckedChanged, so the enabled
						// states are set after it and the method returns before the later
						// branches.
						cbRounding.Checked = false;
						cbSameRounding.Checked = true;
						cbSameRounding.Enabled = false;
						udR0.Enabled = udR1.Enabled = udR2.Enabled = udR3.Enabled = false;
						return;
					}

					cbRounding.Checked = true;
					cbSameRounding.Checked = true;
					udR0.Enabled = true;
					udR1.Enabled = udR2.Enabled = udR3.Enabled = false;
				}
				else
				{
					cbSameRounding.Checked = false;
					cbRounding.Checked = true;
					udR0.Enabled = true;
					udR1.Enabled = udR2.Enabled = udR3.Enabled = true;
				}
			}
			else
			{
				cbRounding.Enabled = cbSameRounding.Enabled = false;
				udR0.Enabled = udR1.Enabled = udR2.Enabled = udR3.Enabled = false;
			}
		}

		private void btnType_Click(object sender, EventArgs e)
		{
			btnType.Text = btnType.Value.ToString();
			UpdateVisibility();
			UpdateSampleText();
			btnSample.Invalidate();
		}

		private void udThickness_ValueChanged(object sender, EventArgs e)
		{
			// Copying udR0 into the other spinners raises this handler again, and the flag makes
			// those nested calls return early; with same rounding on, setting udR0 to 5 sets udR1
			// to udR3 to 5 once.
			if (_updating)
				return;
			_updating = true;
			btnSample.Invalidate();
			if (cbSameRounding.Checked)
				udR3.Value = udR2.Value = udR1.Value = udR0.Value;
			_updating = false;
		}

        private void btnSample_Paint(object sender, PaintEventArgs e)
		{
			// Nothing is drawn unless the type list's value is a ChartBorderStyle.
			if (btnType.Value is ChartBorderStyle)
			{
				Border border;
				if (cbRounding.Checked)
				{
					int round0, round1, round2, round3;
					if (cbSameRounding.Checked)
					{
						int round = (int)udR0.Value;
						round0 = round;
						round1 = round;
						round2 = round;
						round3 = round;
					}
					else
					{
						round0 = (int)udR0.Value;
						round1 = (int)udR1.Value;
						round2 = (int)udR2.Value;
						round3 = (int)udR3.Value;
					}
				
					border = AnyBorder.Create((ChartBorderStyle)btnType.Value, btnColor.Color, (int)udThickness.Value, round0, round1, round2, round3);
				}
				else
					border = AnyBorder.Create((ChartBorderStyle)btnType.Value, btnColor.Color, (int)udThickness.Value);

				Rectangle rc = btnSample.ClientRectangle;
				// The border is drawn 8 pixels inside each edge of the button, and the Border is
				// disposed after rendering.
				rc.Inflate(-8, -8);
				border.Render(e.Graphics, rc);
				border.Dispose();
			}
		}

		private void btnSample_Click(object sender, EventArgs e)
		{
			this.Close();
		}

		private void cbRounding_CheckedChanged(object sender, EventArgs e)
		{
			// Turning rounding off zeroes every radius, so the R properties then read back 0.
			if (!cbRounding.Checked)
				udR0.Value = udR1.Value = udR2.Value = udR3.Value = 0;
			cbSameRounding.Enabled = cbRounding.Checked;
			udR0.Enabled = cbRounding.Checked;
			bool state = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Enabled = state;
			udR2.Enabled = state;
			udR3.Enabled = state;
			btnSample.Invalidate();
		}

		private void cbSameRounding_CheckedChanged(object sender, EventArgs e)
		{
			bool state = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Enabled = state;
			udR2.Enabled = state;
			udR3.Enabled = state;

			// Copies udR0 into the other corners; any assignment that changes a value runs
			// udThickness_ValueChanged, which redraws the sample.
			if (cbSameRounding.Checked)
			{
				udR1.Value = udR0.Value;
				udR2.Value = udR0.Value;
				udR3.Value = udR0.Value;
			}
		}

		private void UpdateSampleText()
		{
			if (BorderStyle == ChartBorderStyle.None)
				btnSample.Text = "No border";
			else if (BorderStyle == ChartBorderStyle.Empty)
				btnSample.Text = "Empty border";
			else
				btnSample.Text = "Sample border";
		}
		#endregion
	}
}
