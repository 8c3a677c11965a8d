/*
 * Builds the drop-down panel that edits a border's style, color, thickness and corner rounding,
 * with a live preview painted on a large button. Callers set the properties, may call SetLimits,
 * then call ShowDialog, which shows the form and pumps messages until it closes; the properties
 * are read back afterwards. Every spinner and the color button share one handler that repaints the
 * preview and, while one rounding applies to all corners, copies udR0 into the other three.
 * UpdateVisibility runs on load and after each style pick, and it derives the enabled states and
 * both checkboxes from the style and the current rounding values.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using C1.Win.FlexReport;
using C1.Win.FlexReport.Chart;
using C1.Win.FlexReport.FlexDesigner;
using C1.Win.FlexReport.FlexObjectDesigners.Common;
using C1.Win.DX;

namespace C1.Win.FlexReport.FlexObjectDesigners.Chart {
	[System.Reflection.ObfuscationAttribute(ApplyToMembers = true, Exclude = true)]
	[SmartAssembly.Attributes.DoNotObfuscateType]
    internal class BorderPickerForm : PanelForm
	{
        /// <summary>
        /// Re-entry guard for udThickness_ValueChanged. Copying udR0 into the other rounding
        /// spinners raises that same handler again for each copy.
        /// </summary>
        private bool _updating;
        private C1.Win.FlexReport.FlexObjectDesigners.Common.ColorPickerButton btnColor;
        private C1.Win.FlexReport.FlexObjectDesigners.Common.ListButton btnType;
        private System.Windows.Forms.NumericUpDown udThickness;
        private System.Windows.Forms.Label lblThickness;
        private System.Windows.Forms.NumericUpDown udR2;
        private System.Windows.Forms.NumericUpDown udR0;
        private System.Windows.Forms.NumericUpDown udR1;
        private System.Windows.Forms.NumericUpDown udR3;
        private System.Windows.Forms.Button btnSample;
        private System.Windows.Forms.CheckBox cbSameRounding;
        private System.Windows.Forms.CheckBox cbRounding;
        private System.ComponentModel.Container components;

		internal BorderPickerForm() 
		{
			InitializeComponent();
		}

        /// <summary>
        /// Localizes the controls, places the panel against the owner, and fills the style list
        /// with every ChartBorderStyle except Default.
        /// </summary>
        internal BorderPickerForm(Control owner) : base(owner)
        {
            InitializeComponent();

            C1.Win.Localization.StringsManager.LocalizeControl(typeof(Strings), this, typeof(BorderPickerForm));

            // When the runtime reports version 1.0, the form is shortened by one font height.
            Version ver = System.Environment.Version;
            if (ver.Major == 1 && ver.Minor == 0)
                Size = new Size(Size.Width, Size.Height - FontHeight);

            if(owner != null)
                DropDownForm.PlaceForm(owner, this);

            foreach (ChartBorderStyle borderType in Enum.GetValues(typeof(ChartBorderStyle)))
            {
                if (borderType != ChartBorderStyle.Default) btnType.ListBoxItems.Add(borderType);
            }

            AdjustDropDownControls();
        }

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

		#region Designer generated code
		/// <summary>
		/// All four rounding spinners, the thickness spinner and the color button's Click are wired
		/// to udThickness_ValueChanged. The rounding spinners are capped at 20 and thickness starts
		/// at a minimum of 1.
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

        /// <summary>
        /// Only positive limits are applied. Zero or negative values, such as the -1 passed by
        /// BorderPickerButton, leave the current maxima in place. A rounding limit applies to all
        /// four corners alike.
        /// </summary>
        internal void SetLimits(double thicknessLimit, double roundingLimit)
        {
            if(thicknessLimit > 0)
                udThickness.Maximum = new decimal(thicknessLimit);

            if (roundingLimit > 0)
            {
                udR0.Maximum = new decimal(roundingLimit);
                udR1.Maximum = new decimal(roundingLimit);
                udR2.Maximum = new decimal(roundingLimit);
                udR3.Maximum = new decimal(roundingLimit);
            }
        }

        /// <summary>
        /// Clamps a value into the spinner's range before it is assigned, because
        /// NumericUpDown.Value throws ArgumentOutOfRangeException outside Minimum to Maximum. With
        /// udR0 capped at 20, 35 becomes 20; a thickness of 0 becomes the minimum of 1.
        /// </summary>
        private int LimitUpDown(NumericUpDown udc, int value)
        {
            if (value < udc.Minimum)
                value = (int)udc.Minimum;
            else if (value > udc.Maximum)
                value = (int)udc.Maximum;
            return value;
        }

        /// <summary>
        /// Stored as the list button's Value. The getter casts that Value, so this property must be
        /// set before the form loads.
        /// </summary>
        public ChartBorderStyle BorderStyle
        {
            get
            {
                return (ChartBorderStyle)(btnType.Value);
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

        /// <summary>
        /// The setter clamps through LimitUpDown, and the getter truncates the spinner's decimal to
        /// an int.
        /// </summary>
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
        /// While "same rounding" is checked, R1 to R3 report udR0, whatever their own spinners
        /// hold.
        /// </summary>
        public int R1
        {
            get
            {
                if (cbSameRounding.Checked) return (int)udR0.Value;
                return (int)udR1.Value;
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
                if (cbSameRounding.Checked) return (int)udR0.Value;
                return (int)udR2.Value;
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
                if (cbSameRounding.Checked) return (int)udR0.Value;
                return (int)udR3.Value;
            }
            set
            {
                udR3.Value = LimitUpDown(udR3, value);
            }
        }

        /// <summary>
        /// Hides Form.ShowDialog. The panel is shown modeless, and ShowDialogInternal loops on
        /// Application.DoEvents until the panel is no longer visible, so this call still blocks.
        /// </summary>
        public DialogResult ShowDialog()
        {
            return ShowDialogInternal();
        }

        /// <summary>
        /// btnType.Value is used directly here, so BorderStyle must already be set, as
        /// BorderPickerButton.OnClick does.
        /// </summary>
        private void BorderPickerForm_Load(object sender, EventArgs e)
        {
            btnType.Text = btnType.Value.ToString();

            UpdateSampleText();
            UpdateVisibility();
        }

        /// <summary>
        /// Opening the color or style drop-down deactivates this panel. Returning false while
        /// either is open stops PanelForm from closing the panel on deactivation or Escape.
        /// </summary>
        protected override bool CanClose
        {
            get
            {
                return !btnColor.IsDialog && !btnType.IsDialog;
            }
        }

        /// <summary>
        /// Raised, Sunken, None and Empty disable the color button, and None also disables
        /// thickness and all rounding controls. For other styles the checkboxes follow the
        /// spinners. All four at 0 means no rounding. All four equal and nonzero means one shared
        /// rounding edited in udR0. Any difference means rounding is edited per corner.
        /// </summary>
        private void UpdateVisibility()
        {
            ChartBorderStyle borderType = (ChartBorderStyle)btnType.Value;
            if (borderType == ChartBorderStyle.Raised ||
                borderType == ChartBorderStyle.Sunken ||
                borderType == ChartBorderStyle.None ||
                borderType == ChartBorderStyle.Empty)
            {
                btnColor.Enabled = false;
            }
            else
            {
                btnColor.Enabled = true;
            }
            udThickness.Enabled = (borderType != ChartBorderStyle.None);
            lblThickness.Enabled = udThickness.Enabled;
            if (borderType == ChartBorderStyle.None)
            {
                cbRounding.Enabled = false;
                cbSameRounding.Enabled = false;
                udR0.Enabled = false;
                udR1.Enabled = false;
                udR2.Enabled = false;
                udR3.Enabled = false;
            }
            else
            {
                // rounding
                cbRounding.Enabled = true;
                cbSameRounding.Enabled = true;

                if (udR0.Value == udR1.Value && udR1.Value == udR2.Value && udR2.Value == udR3.Value)
                {
                    if (udR0.Value == 0)
                    {
                        // CheckedChanged fires only on a real change, and its handlers also set
                        // enabled states. The explicit assignments after these lines fix the final
                        // state.
                        cbRounding.Checked = false;
                        cbSameRounding.Checked = true;
                        cbSameRounding.Enabled = false;
                        udR0.Enabled = false;
                        udR1.Enabled = false;
                        udR2.Enabled = false;
                        udR3.Enabled = false;
                    }
                    else
                    {
                        cbRounding.Checked = true;
                        cbSameRounding.Checked = true;
                        udR0.Enabled = true;
                        udR1.Enabled = false;
                        udR2.Enabled = false;
                        udR3.Enabled = false;
                    }
                }
                else
                {
                    cbSameRounding.Checked = false;
                    cbRounding.Checked = true;
                    udR0.Enabled = true;
                    udR1.Enabled = true;
                    udR2.Enabled = true;
                    udR3.Enabled = true;
                }
            }
        }

        /// <summary>
        /// ListButton raises Click after storing the picked item, so Value already holds the new
        /// style here.
        /// </summary>
        private void btnType_Click(object sender, EventArgs e)
        {
            btnType.Text = btnType.Value.ToString();
            UpdateVisibility();
            UpdateSampleText();
            btnSample.Invalidate();
        }

        /// <summary>
        /// Shared by every spinner and the color button: any edit repaints the preview.
        /// </summary>
        private void udThickness_ValueChanged(object sender, EventArgs e)
        {
            if (_updating)
                return;

            _updating = true;
            btnSample.Invalidate();
            // Keeps udR1 to udR3 equal to udR0 while one rounding applies to all corners.
            if (cbSameRounding.Checked)
            {
                udR1.Value = udR0.Value;
                udR2.Value = udR0.Value;
                udR3.Value = udR0.Value;
            }

            _updating = false;
        }

        private void btnSample_Paint(object sender, PaintEventArgs e)
        {
            // Nothing is drawn until a style has been assigned.
            if (!(btnType.Value is ChartBorderStyle))
                return;

            Border b = null;
            if (cbRounding.Checked)
            {
                int r0, r1, r2, r3;
                if (cbSameRounding.Checked)
                {
                    int r = (int)udR0.Value;
                    r0 = r;
                    r1 = r;
                    r2 = r;
                    r3 = r;
                }
                else
                {
                    r0 = (int)udR0.Value;
                    r1 = (int)udR1.Value;
                    r2 = (int)udR2.Value;
                    r3 = (int)udR3.Value;
                }
                // With rounding off, the three-argument overload is used, so the values in the
                // corner spinners are ignored.
                b = AnyBorder.Create((ChartBorderStyle)btnType.Value, btnColor.Color, (int)udThickness.Value, r0, r1, r2, r3);
            }
            else
            {
                b = AnyBorder.Create((ChartBorderStyle)btnType.Value, btnColor.Color, (int)udThickness.Value);
            }
            // Insets by 8 pixels on each side, so the 211 by 103 sample button draws its border in
            // a 195 by 87 rectangle.
            Rectangle sampleRect = btnSample.ClientRectangle;
            sampleRect.Inflate(-8, -8);
            b.Render(e.Graphics, sampleRect);
            // A new Border is created for each paint and disposed right after rendering.
            b.Dispose();
        }

        private void btnSample_Click(object sender, EventArgs e)
        {
            // Clicking the preview closes the panel and keeps the current values.
            Close();
        }

        /// <summary>
        /// Turning rounding off zeroes all four corners. Each change raises the shared value
        /// handler, which repaints the preview.
        /// </summary>
        private void cbRounding_CheckedChanged(object sender, EventArgs e)
        {
            if (!cbRounding.Checked)
            {
                udR0.Value = udR1.Value = udR2.Value = udR3.Value = 0;
            }

            cbSameRounding.Enabled = cbRounding.Checked;
            udR0.Enabled = cbRounding.Checked;
            // The per-corner spinners are usable only when rounding is on and "same rounding" is
            // off.
            bool enabled = cbRounding.Checked && !cbSameRounding.Checked;
            udR1.Enabled = enabled;
            udR2.Enabled = enabled;
            udR3.Enabled = enabled;
            btnSample.Invalidate();
        }

        private void cbSameRounding_CheckedChanged(object sender, EventArgs e)
        {
            bool enabled = cbRounding.Checked && !cbSameRounding.Checked;
            udR1.Enabled = enabled;
            udR2.Enabled = enabled;
            udR3.Enabled = enabled;
            // Each copy raises udThickness_ValueChanged, which repaints the preview and copies
            // udR0 again.
            if (cbSameRounding.Checked)
            {
                udR1.Value = udR0.Value;
                udR2.Value = udR0.Value;
                udR3.Value = udR0.Value;
            }
        }

        /// <summary>
        /// Called on load and after each style pick; BorderStyle reads btnType.Value.
        /// </summary>
        private void UpdateSampleText()
        {
            if (BorderStyle == ChartBorderStyle.None)
            {
                btnSample.Text = "No border";
            }
            else if (BorderStyle == ChartBorderStyle.Empty)
            {
                btnSample.Text = "Empty border";
            }
            else
            {
                btnSample.Text = "Sample border";
            }
        }
	}
}
