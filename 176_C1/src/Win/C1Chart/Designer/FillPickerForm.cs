/*
 * A popup form for editing a fill: an Opaque check box, radio buttons for simple, gradient or
 * pattern fill, two color pickers with a swap button, and a list box of 64x64 preview swatches.
 * The caller sets the properties and then calls ShowDialog. On Load, the radio button is chosen
 * from whichever style is set, and UpdateImageList builds the previews. Picking a swatch stores
 * its style and closes the form. Each color click copies all values back to the owning FillPicker
 * so its face updates while the form stays open.
 */
using C1.Win.C1ChartBase;
using C1.Util.Localization;
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Chart.Designer
{
	internal class FillPickerForm : PanelForm
	{
		private ColorPicker btnColor1;
		private ColorPicker btnColor2;
		private ImageListBox lbFills;
		internal System.Windows.Forms.RadioButton rbSimple;
		internal System.Windows.Forms.RadioButton rbGradient;
		internal System.Windows.Forms.RadioButton rbPattern;
		private System.Windows.Forms.ImageList ilFills;
		private System.ComponentModel.IContainer components;
		private GradientStyleEnum _gs;
		private HatchStyleEnum _hs;
		private Button btnSwap;
		internal CheckBox cbOpaque;
		/// <summary>
		/// Set while UpdateImageList refills the list box, so selection changes it causes are not
		/// taken as user picks that would close the form.
		/// </summary>
		private bool updating;
		/// <summary>
		/// Kept only when a non-null owner is passed; btnColor1_Click reads it back as a
		/// FillPicker.
		/// </summary>
		Control _owner;

		public Color Color1
		{
			get { return btnColor1.Color; }
			set { btnColor1.Color = value; }
		}
		public Color Color2
		{
			get { return btnColor2.Color; }
			set { btnColor2.Color = value; }
		}
		public GradientStyleEnum GradientStyle
		{
			get { return _gs; }
			set { _gs = value; }
		}
		public HatchStyleEnum HathcStyle
		{
			get { return _hs; }
			set { _hs = value; }
		}
		public bool Opaque
		{
			get { return cbOpaque.Checked; }
			set { cbOpaque.Checked = value; }
		}

		/// <summary>
		/// Returns early when no fill kind is checked, as happens when FillPicker clears all three
		/// radio buttons for a Texture fill.
		/// </summary>
		void UpdateImageList()
		{
			if (!rbSimple.Checked
				&& !rbGradient.Checked
				&& !rbPattern.Checked) return;

			updating = true;
			// A simple fill needs no preview list or second color, so those controls are hidden
			// and the list contents are left as they were.
			if (rbSimple.Checked)
			{
				lbFills.Visible = false;
				btnColor2.Visible = false;
				btnSwap.Visible = false;
				updating = false;
				return;
			}
			else
			{
				lbFills.Visible = true;
				btnColor2.Visible = true;
				btnSwap.Visible = true;
			}
			// Images and items are added in pairs below, keeping both collections the same length
			// and order.
			ilFills.Images.Clear();
			lbFills.BeginUpdate();
			lbFills.Items.Clear();
			if (rbGradient.Checked)
			{
				foreach (GradientStyleEnum gs in Enum.GetValues(typeof(GradientStyleEnum)))
				{
					// None gets no swatch; a plain fill is chosen with the Simple button instead.
					if (gs == GradientStyleEnum.None) continue;
					Bitmap b = new Bitmap(ilFills.ImageSize.Width, ilFills.ImageSize.Height);
					Rectangle r = new Rectangle(Point.Empty, b.Size);
					Brush brush = baseChartUtils.CreateGradientBrush(Color1, Color2, r, (C1.Util.Styles.GradientStyleEnum)gs);
					if (brush == null) brush = new SolidBrush(Color1);
					Graphics g = Graphics.FromImage(b);
					g.FillRectangle(brush, r);
					g.Dispose();
					if (brush != null) brush.Dispose();
					ilFills.Images.Add(b);
					lbFills.Items.Add(gs);
				}
				// Preselects the current gradient; the SelectedIndexChanged this raises is ignored
				// because updating is set.
				if (_gs != GradientStyleEnum.None)
					lbFills.SelectedItem = _gs;
			}
			else if (rbPattern.Checked)
			{
				foreach (HatchStyleEnum hs in Enum.GetValues(typeof(HatchStyleEnum)))
				{
					if (hs != HatchStyleEnum.None)
					{
						Bitmap b = new Bitmap(ilFills.ImageSize.Width, ilFills.ImageSize.Height);
						Rectangle r = new Rectangle(Point.Empty, b.Size);
						// Same color order as FillPicker.OnPaint (Color2 foreground, Color1
						// background), so the swatches match the button face.
						Brush brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)hs, Color2, Color1);
						if (brush == null) brush = new SolidBrush(Color1);
						Graphics g = Graphics.FromImage(b);
						g.FillRectangle(brush, r);
						g.Dispose();
						if (brush != null) brush.Dispose();
						ilFills.Images.Add(b);
						lbFills.Items.Add(hs);
					}
					if (_hs != HatchStyleEnum.None)
						lbFills.SelectedItem = _hs;
				}
			}
			lbFills.EndUpdate();
			updating = false;
		}

		internal FillPickerForm(Control owner)
			: base(owner)
		{
			_hs = HatchStyleEnum.None;
			InitializeComponent();
			// Reduces the designed height by one line of the form's font height.
			Size = new Size(Size.Width, Size.Height - FontHeight);
			if (owner != null)
			{
				// StartPosition is Manual, so the form's location comes from this call relative to
				// the owner.
				baseChartUtils.PlaceForm(owner, this);
				_owner = owner;
			}
			AdjustDropDownControls();
			C1Localizer.LocalizeForm(this, components);

			btnSwap.FlatStyle = FlatStyle.System;
		}

		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Designer generated code

		private void InitializeComponent()
		{
			this.Font = new System.Drawing.Font("Tahoma", 8F);
			this.components = new System.ComponentModel.Container();
			this.rbSimple = new System.Windows.Forms.RadioButton();
			this.rbGradient = new System.Windows.Forms.RadioButton();
			this.rbPattern = new System.Windows.Forms.RadioButton();
			this.lbFills = new C1.Win.C1Chart.Designer.ImageListBox();
			this.ilFills = new System.Windows.Forms.ImageList(this.components);
			this.btnColor1 = new C1.Win.C1Chart.Designer.ColorPicker();
			this.btnColor2 = new C1.Win.C1Chart.Designer.ColorPicker();
			this.btnSwap = new System.Windows.Forms.Button();
			this.cbOpaque = new System.Windows.Forms.CheckBox();
			this.SuspendLayout();
			// 
			// rbSimple
			// 
			this.rbSimple.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbSimple.Location = new System.Drawing.Point(72, 4);
			this.rbSimple.Name = "rbSimple";
			this.rbSimple.Size = new System.Drawing.Size(64, 20);
			this.rbSimple.TabIndex = 0;
			this.rbSimple.Text = "Simple";
			this.rbSimple.CheckedChanged += new System.EventHandler(this.rbSimple_CheckedChanged);
			// 
			// rbGradient
			// 
			this.rbGradient.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbGradient.Location = new System.Drawing.Point(136, 4);
			this.rbGradient.Name = "rbGradient";
			this.rbGradient.Size = new System.Drawing.Size(90, 20);
			this.rbGradient.TabIndex = 1;
			this.rbGradient.Text = "Gradient";
			this.rbGradient.CheckedChanged += new System.EventHandler(this.rbSimple_CheckedChanged);
			// 
			// rbPattern
			// 
			this.rbPattern.FlatStyle = System.Windows.Forms.FlatStyle.Popup;
			this.rbPattern.Location = new System.Drawing.Point(226, 4);
			this.rbPattern.Name = "rbPattern";
			this.rbPattern.Size = new System.Drawing.Size(64, 20);
			this.rbPattern.TabIndex = 2;
			this.rbPattern.Text = "Pattern";
			this.rbPattern.CheckedChanged += new System.EventHandler(this.rbSimple_CheckedChanged);
			// 
			// lbFills
			// 
			this.lbFills.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.lbFills.ColumnWidth = 72;
			this.lbFills.DrawMode = System.Windows.Forms.DrawMode.OwnerDrawFixed;
			this.lbFills.ImageList = this.ilFills;
			this.lbFills.IntegralHeight = false;
			this.lbFills.ItemHeight = 72;
			this.lbFills.Location = new System.Drawing.Point(8, 64);
			this.lbFills.MultiColumn = true;
			this.lbFills.Name = "lbFills";
			this.lbFills.Size = new System.Drawing.Size(272, 168);
			this.lbFills.TabIndex = 3;
			this.lbFills.SelectedIndexChanged += new System.EventHandler(this.lbFills_SelectedIndexChanged);
			// 
			// ilFills
			// 
			this.ilFills.ColorDepth = System.Windows.Forms.ColorDepth.Depth24Bit;
			this.ilFills.ImageSize = new System.Drawing.Size(64, 64);
			this.ilFills.TransparentColor = System.Drawing.Color.Transparent;
			// 
			// btnColor1
			// 
			this.btnColor1.Color = System.Drawing.Color.Red;
			this.btnColor1.Location = new System.Drawing.Point(8, 34);
			this.btnColor1.Name = "btnColor1";
			this.btnColor1.Size = new System.Drawing.Size(100, 22);
			this.btnColor1.TabIndex = 4;
			this.btnColor1.Text = "Color1";
			this.btnColor1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor1.Click += new System.EventHandler(this.btnColor1_Click);
			// 
			// btnColor2
			// 
			this.btnColor2.Color = System.Drawing.Color.Red;
			this.btnColor2.Location = new System.Drawing.Point(180, 34);
			this.btnColor2.Name = "btnColor2";
			this.btnColor2.Size = new System.Drawing.Size(100, 22);
			this.btnColor2.TabIndex = 5;
			this.btnColor2.Text = "Color2";
			this.btnColor2.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor2.Click += new System.EventHandler(this.btnColor1_Click);
			// 
			// btnSwap
			// 
			this.btnSwap.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSwap.Location = new System.Drawing.Point(115, 34);
			this.btnSwap.Name = "btnSwap";
			this.btnSwap.Size = new System.Drawing.Size(58, 22);
			this.btnSwap.TabIndex = 6;
			this.btnSwap.Text = "Swap";
			this.btnSwap.Click += new System.EventHandler(this.btnSwap_Click);
			// 
			// cbOpaque
			// 
			this.cbOpaque.Location = new System.Drawing.Point(8, 4);
			this.cbOpaque.Name = "cbOpaque";
			this.cbOpaque.Size = new System.Drawing.Size(64, 20);
			this.cbOpaque.TabIndex = 7;
			this.cbOpaque.Text = "Opaque";
			this.cbOpaque.CheckedChanged += new System.EventHandler(this.cbOpaque_CheckedChanged);
			// 
			// FillPickerForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(274, 242);
			this.ControlBox = false;
			this.Controls.Add(this.cbOpaque);
			this.Controls.Add(this.btnSwap);
			this.Controls.Add(this.btnColor2);
			this.Controls.Add(this.btnColor1);
			this.Controls.Add(this.lbFills);
			this.Controls.Add(this.rbPattern);
			this.Controls.Add(this.rbGradient);
			this.Controls.Add(this.rbSimple);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(300, 248);
			this.Name = "FillPickerForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.FillPickerForm_Load);
			this.ResumeLayout(false);

		}
		#endregion
		#region ** methods

		/// <summary>
		/// Called by FillPicker.OnClick. After the inherited ShowDialogInternal returns, a checked
		/// Simple button means a plain fill, so any gradient or hatch left from browsing is
		/// discarded.
		/// </summary>
		public System.Windows.Forms.DialogResult ShowDialog()
		{
			ShowDialogInternal();
			// update HatchStyle and GradientStyle if Simple is selected
			if (rbSimple.Checked)
			{
				_hs = HatchStyleEnum.None;
				_gs = GradientStyleEnum.None;
			}
			return DialogResult;

		}

		protected override bool CanClose
		{
			get
			{
				// The popup may close only while neither color picker reports its own dialog as
				// open.
				return !btnColor1.IsDialog && !btnColor2.IsDialog;
			}
		}
		#endregion

		/// <summary>
		/// Wired to both color pickers. Rebuilds the previews in the current colors, then copies
		/// every value to the owning FillPicker and repaints it.
		/// </summary>
		void btnColor1_Click(object sender, EventArgs e)
		{
			UpdateImageList();			// highlight selection
			FillPicker fp = _owner as FillPicker;
			if (fp != null)
			{
				fp.Color1 = Color1;
				fp.Color2 = Color2;
				fp.Opaque = Opaque;
				fp.GradientStyle = GradientStyle;
				fp.HatchStyle = HathcStyle;
				fp.Invalidate();			// update FillPicker appearance
			}
		}

		void lbFills_SelectedIndexChanged(object sender, EventArgs e)
		{
			if (updating) return;
			// A user pick commits the style and closes the form; the other style is reset to None,
			// so at most one of gradient or hatch is set from here.
			if (lbFills.Items.Count > 0
				&& lbFills.SelectedIndex >= 0)
			{
				if (rbGradient.Checked)
					_gs = (GradientStyleEnum)lbFills.SelectedItem;
				else _gs = GradientStyleEnum.None;
				if (rbPattern.Checked)
					_hs = (HatchStyleEnum)lbFills.SelectedItem;
				else _hs = HatchStyleEnum.None;
				Close();
			}
		}

		private void FillPickerForm_Load(object sender, EventArgs e)
		{
			// Applies the opacity state to the controls before the fill kind is chosen; gradient
			// wins over hatch when both are set.
			cbOpaque_CheckedChanged(this, new EventArgs());
			if (_gs != GradientStyleEnum.None)
				rbGradient.Checked = true;
			else if (_hs != HatchStyleEnum.None)
				rbPattern.Checked = true;
			else rbSimple.Checked = true;
			UpdateImageList();
		}

		private void rbSimple_CheckedChanged(object sender, EventArgs e)
		{
			// Shared by all three radio buttons. Unchecking also raises the event, so only the
			// newly checked button acts.
			RadioButton rb = sender as RadioButton;
			if (rb != null && rb.Checked)
			{
				// Matched by the control Name assigned in InitializeComponent.
				if (rb.Name == "rbSimple")
				{
					_gs = GradientStyleEnum.None;
					_hs = HatchStyleEnum.None;
				}
				UpdateImageList();
			}
		}

		private void btnSwap_Click(object sender, EventArgs e)
		{
			// Swapping equal colors changes nothing, so the previews are rebuilt only when the
			// colors differ.
			if (Color1 != Color2)
			{
				Color c = Color1;
				Color1 = Color2;
				Color2 = c;
				UpdateImageList();
			}
		}

		private void cbOpaque_CheckedChanged(object sender, EventArgs e)
		{
			// Checked re-enables the fill controls and shows the list and second color unless
			// Simple is selected. Unchecked disables every fill control and hides the list.
			if (cbOpaque.Checked)
			{
				rbSimple.Enabled = true;
				rbGradient.Enabled = true;
				rbPattern.Enabled = true;
				btnColor1.Enabled = true;
				if (!rbSimple.Checked)
				{
					lbFills.Visible = true;
					btnColor2.Enabled = true;
					btnSwap.Enabled = true;
				}
			}
			else
			{
				rbSimple.Enabled = false;
				rbGradient.Enabled = false;
				rbPattern.Enabled = false;
				btnColor1.Enabled = false;
				lbFills.Visible = false;
				btnColor2.Enabled = false;
				btnSwap.Enabled = false;
			}
		}
	}
}
