/*
 * Edits a chart border through a small drop-down editor. BorderPicker holds a border's style,
 * color, thickness, four corner radii and limits; a Style fills them in, and UpdateStyle writes
 * them back. Clicking the picker opens a BorderPickerForm. It applies the limits first, then the
 * current values, shows the form modally and reads the edited values back. Inside the form, the
 * type list, color picker, thickness and radius spinners and the two rounding check boxes drive
 * UpdateVisibility. They also repaint a live preview on the sample button, and clicking that
 * button closes the form.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using C1.Util.Localization;
using C1.Util.Styles;
using C1.Util.Styles.Borders;
using C1.Win.C1ChartBase;
using BorderStyleEnum = C1.Win.C1ChartBase.BorderStyleEnum;

namespace C1.Win.C1Chart.Designer
{
	using Label = System.Windows.Forms.Label;
	internal class BorderPickerForm : PanelForm
	{
		private ColorPicker btnColor;
		private ListButton btnType;
		private NumericUpDown udThickness;
		private Label label1;
		private NumericUpDown udR2;
		private NumericUpDown udR0;
		private NumericUpDown udR1;
		private NumericUpDown udR3;
		private Button btnSample;
		private CheckBox cbSameRounding;
		/// <summary>
		/// Re-entrancy guard for udThickness_ValueChanged. It is set while that handler copies udR0
		/// into the other radius spinners, so their own ValueChanged events return at once.
		/// </summary>
		private bool update;
		private CheckBox cbRounding;
		/// <summary>
		/// Required designer variable.
		/// </summary>
		private System.ComponentModel.Container components = null;

		internal BorderPickerForm(Control owner) : base(owner)
		{
			//
			// Required for Windows Form Designer support
			//
			InitializeComponent();
			// When the runtime reports version 1.0, the form is made one font height shorter;
			// other versions keep the designed size.
			Version OsVersion = Environment.Version;
			if(OsVersion.Major==1 && OsVersion.Minor==0)
			{
				Size= new System.Drawing.Size(Size.Width, Size.Height - FontHeight);
			}

			if (owner != null)
				baseChartUtils.PlaceForm(owner, this);

			// add border styles to drop-down lst of the button:
			foreach (BorderStyleEnum bs in Enum.GetValues(typeof(BorderStyleEnum)))
				if (bs != BorderStyleEnum.Empty) btnType.LBItems.Add(bs);
			AdjustDropDownControls();

			C1Localizer.LocalizeForm(this, components);
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose( bool disposing )
		{
			if( disposing )
			{
				if(components != null)
					components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Windows Form Designer generated code
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.udR2 = new System.Windows.Forms.NumericUpDown();
			this.btnColor = new C1.Win.C1Chart.Designer.ColorPicker();
			this.btnType = new C1.Win.C1Chart.Designer.ListButton();
			this.udThickness = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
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
			this.udR2.Location = new System.Drawing.Point(144, 208);
			this.udR2.Maximum = new Decimal(new int[] {
														  20,
														  0,
														  0,
														  0});
			this.udR2.Name = "udR2";
			this.udR2.Size = new System.Drawing.Size(40, 20);
			this.udR2.TabIndex = 1;
			this.udR2.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnColor
			// 
			this.btnColor.Location = new System.Drawing.Point(96, 112);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(88, 23);
			this.btnColor.TabIndex = 4;
			this.btnColor.Text = "Color";
			this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor.Click += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnType
			// 
			this.btnType.Location = new System.Drawing.Point(8, 112);
			this.btnType.Name = "btnType";
			this.btnType.Size = new System.Drawing.Size(80, 23);
			this.btnType.TabIndex = 5;
			this.btnType.Text = "Type";
			this.btnType.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnType.Value = null;
			this.btnType.Click += new System.EventHandler(this.btnType_Click);
			// 
			// udThickness
			// 
			this.udThickness.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udThickness.Location = new System.Drawing.Point(96, 144);
			this.udThickness.Maximum = new System.Decimal(new int[] {
																		100,
																		0,
																		0,
																		0});
			this.udThickness.Minimum = new System.Decimal(new int[] {
																		1,
																		0,
																		0,
																		0});
			this.udThickness.Name = "udThickness";
			this.udThickness.Size = new System.Drawing.Size(40, 20);
			this.udThickness.TabIndex = 6;
			this.udThickness.Value = new System.Decimal(new int[] {
																	  1,
																	  0,
																	  0,
																	  0});
			this.udThickness.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 144);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(56, 20);
			this.label1.TabIndex = 7;
			this.label1.Text = "Thickness";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udR0
			// 
			this.udR0.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR0.Location = new System.Drawing.Point(96, 176);
			this.udR0.Maximum = new Decimal(new int[] {
														  20,
														  0,
														  0,
														  0});
			this.udR0.Name = "udR0";
			this.udR0.Size = new System.Drawing.Size(40, 20);
			this.udR0.TabIndex = 8;
			this.udR0.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// udR1
			// 
			this.udR1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR1.Location = new System.Drawing.Point(144, 176);
			this.udR1.Maximum = new Decimal(new int[] {
														  20,
														  0,
														  0,
														  0});
			this.udR1.Name = "udR1";
			this.udR1.Size = new System.Drawing.Size(40, 20);
			this.udR1.TabIndex = 9;
			this.udR1.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// udR3
			// 
			this.udR3.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udR3.Location = new System.Drawing.Point(96, 208);
			this.udR3.Maximum = new Decimal(new int[] {
														  20,
														  0,
														  0,
														  0});
			this.udR3.Name = "udR3";
			this.udR3.Size = new System.Drawing.Size(40, 20);
			this.udR3.TabIndex = 10;
			this.udR3.ValueChanged += new System.EventHandler(this.udThickness_ValueChanged);
			// 
			// btnSample
			// 
			this.btnSample.Location = new System.Drawing.Point(8, 8);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(176, 96);
			this.btnSample.TabIndex = 11;
			this.btnSample.Text = "Sample border";
			this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
			this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
			// 
			// cbSameRounding
			// 
			this.cbSameRounding.Location = new System.Drawing.Point(8, 232);
			this.cbSameRounding.Name = "cbSameRounding";
			this.cbSameRounding.Size = new System.Drawing.Size(180, 20);
			this.cbSameRounding.TabIndex = 12;
			this.cbSameRounding.Text = "Same rounding for all corners";
			this.cbSameRounding.CheckedChanged += new System.EventHandler(this.cbSameRounding_CheckedChanged);
			// 
			// cbRounding
			// 
			this.cbRounding.Location = new System.Drawing.Point(8, 176);
			this.cbRounding.Name = "cbRounding";
			this.cbRounding.Size = new System.Drawing.Size(80, 20);
			this.cbRounding.TabIndex = 13;
			this.cbRounding.Text = "Rounding";
			this.cbRounding.CheckedChanged += new System.EventHandler(this.cbRounding_CheckedChanged);
			// 
			// BorderPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(190, 262);
			this.ControlBox = false;
			this.Controls.Add(this.cbRounding);
			this.Controls.Add(this.cbSameRounding);
			this.Controls.Add(this.btnSample);
			this.Controls.Add(this.udR3);
			this.Controls.Add(this.udR1);
			this.Controls.Add(this.udR0);
			this.Controls.Add(this.label1);
			this.Controls.Add(this.udThickness);
			this.Controls.Add(this.btnType);
			this.Controls.Add(this.btnColor);
			this.Controls.Add(this.udR2);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedToolWindow;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "BorderPickerForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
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
		/// Values of zero or less keep the designed maximums (thickness 100, radii 20), so
		/// BorderPicker's default of -1 changes nothing. Call this before setting Thickness or
		/// R0–R3, because those setters clamp to the current maximum.
		/// </summary>
		internal void setLimits(int thicknessLimit, int roundingLimit)
		{
			if (thicknessLimit > 0) udThickness.Maximum = thicknessLimit;
			if (roundingLimit > 0)
			{
				udR0.Maximum = roundingLimit;
				udR1.Maximum = roundingLimit;
				udR2.Maximum = roundingLimit;
				udR3.Maximum = roundingLimit;
			}
		}

		/// <summary>
		/// Clamps the value into the spinner's range before assignment. With a maximum of 20, a
		/// value of 35 becomes 20; for udThickness, a value of 0 becomes its minimum of 1.
		/// </summary>
		private int limitUpDown(NumericUpDown udc, int value)
		{
			if (value < udc.Minimum) value = (int)udc.Minimum;
			else if (value > udc.Maximum) value = (int)udc.Maximum;
			return value;
		}

		public BorderStyleEnum BorderStyle
		{
			get { return (BorderStyleEnum)btnType.Value; }
			set { btnType.Value = value; }
		}
		public Color Color
		{
			get { return btnColor.Color; }
			set { btnColor.Color = value; }
		}
		public int Thickness
		{
			get { return (int)udThickness.Value; }
			set { udThickness.Value = limitUpDown(udThickness, value); }
		}
		public int R0
		{
			get { return (int)udR0.Value; }
			set { udR0.Value = limitUpDown(udR0, value); }
		}
		public int R1
		{
			// While same rounding is checked, R1–R3 all report udR0 even if their own spinners
			// differ; R2 and R3 follow the same rule.
			get { return cbSameRounding.Checked?(int)udR0.Value:(int)udR1.Value; }
			set { udR1.Value = limitUpDown(udR1, value); }
		}
		public int R2
		{
			get { return cbSameRounding.Checked?(int)udR0.Value:(int)udR2.Value; }
			set { udR2.Value = limitUpDown(udR2, value); }
		}
		public int R3
		{
			get { return cbSameRounding.Checked?(int)udR0.Value:(int)udR3.Value; }
			set { udR3.Value = limitUpDown(udR3, value); }
		}
		
		public new DialogResult ShowDialog()
		{
			return base.ShowDialogInternal();
		}

		private void BorderPickerForm_Load(object sender, EventArgs e)
		{
			btnType.Text = btnType.Value.ToString();
			UpdateSampleText();
			UpdateVisibility();
		}

		protected override bool CanClose
		{
			get
			{
				// The form cannot close while the color or type button has its own popup open.
				return !btnColor.IsDialog && !btnType.IsDialog;
			}
		}
		/// <summary>
		/// Derives control states from the style and the current radii. If all four radii are equal
		/// and zero, rounding is unchecked and only the rounding check box stays enabled. If they
		/// are equal and nonzero, same rounding is checked and only udR0 is editable. Otherwise
		/// every corner is editable.
		/// </summary>
		private void UpdateVisibility()
		{
			BorderStyleEnum bs = (BorderStyleEnum)btnType.Value;
			// Inset, Raised, None and Empty styles take no color.
			if (bs==BorderStyleEnum.Inset || bs==BorderStyleEnum.Raised || bs == BorderStyleEnum.None || bs == BorderStyleEnum.Empty)
			{
				btnColor.Enabled = false;
			}
			else { btnColor.Enabled = true;}
			udThickness.Enabled = (bs != BorderStyleEnum.None);
			label1.Enabled = udThickness.Enabled;

			if (bs!=BorderStyleEnum.None)
			{
				cbRounding.Enabled = true;
				cbSameRounding.Enabled = true;
				if (udR0.Value == udR1.Value && udR1.Value == udR2.Value && udR2.Value == udR3.Value)
				{
					if (udR0.Value == 0)
					{
						// Setting Checked here can run cbRounding_CheckedChanged. The assignments
						// that follow then fix the final enabled states.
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
			else
			{
				cbRounding.Enabled = false;
				cbSameRounding.Enabled = false;
				udR0.Enabled = false;
				udR1.Enabled = false;
				udR2.Enabled = false;
				udR3.Enabled = false;
			}
		}

		private void btnType_Click(object sender, EventArgs e)
		{
			btnType.Text = btnType.Value.ToString();
			UpdateVisibility();
			UpdateSampleText();
			btnSample.Invalidate();
		}

		/// <summary>
		/// Shared by the thickness spinner, all four radius spinners and the color button's Click.
		/// It repaints the preview and, when same rounding is on, copies udR0 into udR1–udR3. For
		/// example, changing udR0 to 5 makes all four 5, and the nested events from those
		/// assignments stop at the update guard.
		/// </summary>
		private void udThickness_ValueChanged(object sender, EventArgs e)
		{
			if (update) return;
			update = true;
			btnSample.Invalidate();
			if (cbSameRounding.Checked)	udR3.Value = udR2.Value = udR1.Value = udR0.Value;
			update = false;
		}

		private void btnSample_Paint(object sender, PaintEventArgs e)
		{
			// Draws nothing until the type button holds a BorderStyleEnum value.
			if (btnType.Value is BorderStyleEnum)
			{
				C1.Util.Styles.Borders.Border border;
				if (cbRounding.Checked)
				{
					int r0, r1, r2, r3;
					if (cbSameRounding.Checked)
					{
						r0 = r1 = r2 = r3 = (int)udR0.Value;
					}
					else
					{
						r0 = (int)udR0.Value;
						r1 = (int)udR1.Value;
						r2 = (int)udR2.Value;
						r3 = (int)udR3.Value;
					}
					// The chart enum is cast by underlying value to the styles-library enum.
					border = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)btnType.Value, btnColor.Color, (int)udThickness.Value,
						r0, r1, r2, r3);
				}
				else border = AnyBorder.Create((C1.Util.Styles.Borders.BorderStyleEnum)btnType.Value, btnColor.Color, (int)udThickness.Value);
				
				Rectangle r = btnSample.ClientRectangle;
				// Leaves an 8-pixel margin on each side; a 176×96 client area gives a 160×80
				// rectangle at (8, 8).
				r.Inflate(-8, -8);
				border.Render(e.Graphics, r);
				// Each paint creates a fresh border and disposes it after rendering.
				border.Dispose();
			}
		}

		private void btnSample_Click(object sender, EventArgs e)
		{
			Close();
		}

		private void cbRounding_CheckedChanged(object sender, EventArgs e)
		{
			if (!cbRounding.Checked)
			{
				// Turning rounding off zeroes all four radii, so R0–R3 then report 0.
				udR0.Value = udR1.Value = udR2.Value = udR3.Value = 0;
			}
			cbSameRounding.Enabled = cbRounding.Checked;
			udR0.Enabled = cbRounding.Checked;
			bool ena = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Enabled = ena;
			udR2.Enabled = ena;
			udR3.Enabled = ena;
			btnSample.Invalidate();
		}

		private void cbSameRounding_CheckedChanged(object sender, EventArgs e)
		{
			bool ena = cbRounding.Checked && !cbSameRounding.Checked;
			udR1.Enabled = ena;
			udR2.Enabled = ena;
			udR3.Enabled = ena;
			// Copying udR0 keeps the spinners in line with what the getters and the preview
			// already use.
			if (cbSameRounding.Checked)
			{
				udR1.Value = udR0.Value;
				udR2.Value = udR0.Value;
				udR3.Value = udR0.Value;
			}
		}

		private void UpdateSampleText()
		{
			// None and Empty get their own caption, since no sample border is shown for them.
			if (this.BorderStyle == BorderStyleEnum.None) btnSample.Text = C1Localizer.GetString("No border");
			else if (this.BorderStyle == BorderStyleEnum.Empty) btnSample.Text = C1Localizer.GetString("Empty border");
			else btnSample.Text = C1Localizer.GetString("Sample border");
		}
	}

	internal class BorderPicker : DropDownButton
	{
        private Color _clr;
        private BorderStyleEnum _bs;
		/// <summary>
		/// _wMax and _rMax start at -1, which setLimits ignores, until a Style assigns them.
		/// </summary>
		private int _w, _r0, _r1, _r2, _r3, _wMax = -1, _rMax = -1;
   		
		public BorderPicker() : base()
		{
		}

		/// <summary>
		/// Radii map LeftTop, RightTop, RightBottom and LeftBottom to _r0–_r3, matching the form's
		/// R0–R3; the int casts drop any fraction.
		/// </summary>
		public Style Style
		{
			set
			{
				_clr = value.Border.Color;
				_bs = value.Border.BorderStyle;
				_w = value.Border.Thickness;
				_r0 = (int)value.Border.Rounding.LeftTop;
				_r1 = (int)value.Border.Rounding.RightTop;
				_r2 = (int)value.Border.Rounding.RightBottom;
				_r3 = (int)value.Border.Rounding.LeftBottom;
				_wMax = value.Border._thicknessMax;
				_rMax = value.Border._roundingMax;
				this.Text = C1Localizer.GetString("Border: ") + _bs.ToString();
			}
		}
		/// <summary>
		/// Writes back only the fields that differ from s and leaves equal ones untouched.
		/// </summary>
		public void UpdateStyle(Style s)
		{
			if (s.Border.Color != _clr) s.Border.Color = _clr;
			if (s.Border.BorderStyle != _bs) s.Border.BorderStyle = _bs;
			if (s.Border.Thickness != _w) s.Border.Thickness = _w;
			if (s.Border.Rounding.LeftTop != _r0) s.Border.Rounding.LeftTop = _r0;
			if (s.Border.Rounding.RightTop != _r1) s.Border.Rounding.RightTop = _r1;
			if (s.Border.Rounding.RightBottom != _r2) s.Border.Rounding.RightBottom = _r2;
			if (s.Border.Rounding.LeftBottom != _r3) s.Border.Rounding.LeftBottom = _r3;
		}

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint (e);
		}

		protected override void OnClick(EventArgs e)
		{
			// _isDialog stays true from opening the form until after base.OnClick.
			_isDialog = true;
			BorderPickerForm f = new BorderPickerForm(this);
			// Limits go first because the Thickness and R0–R3 setters clamp against the current
			// maximum.
			f.setLimits(_wMax, _rMax);
			f.Color = _clr;
			f.BorderStyle = _bs;
			f.Thickness = _w;
			f.R0 = _r0;
			f.R1 = _r1;
			f.R2 = _r2;
			f.R3 = _r3;
			// The values are read back however the form was closed; ShowDialog's result is not
			// used.
			f.ShowDialog();
			_clr = f.Color;
			_bs = f.BorderStyle;
			_r0 = f.R0;
			_r1 = f.R1;
			_r2 = f.R2;
			_r3 = f.R3;
			_w = f.Thickness;
			this.Text = C1Localizer.GetString("Border: ") + _bs.ToString();
			base.OnClick (e);
			_isDialog = false;
		}
	}
}
