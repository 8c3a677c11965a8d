/*
 * Provides a panel dialog that edits a symbol's fill color, shape and size, plus an optional
 * outline with its own color and width. A flat sample button at the top paints the current symbol
 * and closes the form when clicked. Most editors route to btnShape_Click, which repaints the
 * sample. Whether there is an outline is carried by the outline color itself: an empty color means
 * none, and the check box switches between empty and a real color. The public properties read and
 * write the controls directly.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
	using Label = System.Windows.Forms.Label;
	internal class SymbolEditorForm : PanelForm
	{
		ColorPicker btnColor;
		CheckBox	cbOutline;
		ColorPicker	btnOutlineColor;
		Label	label1;
		SymbolShapeButton btnShape;
		private System.Windows.Forms.Button btnSample;
		private System.Windows.Forms.NumericUpDown udSize;
		private System.Windows.Forms.NumericUpDown udOutlineWidth;
		private System.Windows.Forms.Label lblOutlineWidth;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// The constructor builds the controls, shrinks the form by one font height, places it next
		/// to the owner, adjusts the drop-downs and localizes, in that order.
		/// </summary>
		internal SymbolEditorForm(Control owner) : base(owner)
		{
			InitializeComponent();

			// Size adjusting: this'll make all parts visible.
			this.Size = new Size(Size.Width, Size.Height - this.FontHeight);

			if (owner != null)
				Utils.PlaceForm(owner, this);
			AdjustDropDownControls();
			C1Localizer.LocalizeForm(this, components);
		}
		protected override void Dispose(bool disposing)
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
		public Color Color
		{
			get { return btnColor.Color; }
			set { btnColor.Color = value; }
		}
		public Color OutlineColor
		{
			get { return btnOutlineColor.Color; }
			set { btnOutlineColor.Color = value; }
		}
		public int SymbolSize
		{
			get { return (int)udSize.Value; }
			// Minimum and Maximum keep the NumericUpDown defaults of 0 to 100, and assigning a
			// value outside that range throws ArgumentOutOfRangeException.
			set { udSize.Value = value; }
		}
		public int OutlineWidth
		{
			get { return (int)udOutlineWidth.Value; }
			set { udOutlineWidth.Value = value; }
		}
		public SymbolShapeEnum Shape
		{
			get 
			{
				// A shape button holding no value is reported as None.
				if (btnShape.Value == null)
					return SymbolShapeEnum.None;
				return (SymbolShapeEnum)btnShape.Value;
			}
			set { btnShape.Value = value; }
		}
		private void InitializeComponent()
		{
			this.btnColor = new ColorPicker();
			this.cbOutline = new System.Windows.Forms.CheckBox();
			this.btnOutlineColor = new ColorPicker();
			this.btnSample = new System.Windows.Forms.Button();
			this.udSize = new System.Windows.Forms.NumericUpDown();
			this.label1 = new System.Windows.Forms.Label();
			this.btnShape = new SymbolShapeButton();
			this.lblOutlineWidth = new System.Windows.Forms.Label();
			this.udOutlineWidth = new System.Windows.Forms.NumericUpDown();
			((System.ComponentModel.ISupportInitialize)(this.udSize)).BeginInit();
			((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).BeginInit();
			this.SuspendLayout();
			// 
			// btnColor
			// 
			this.btnColor.Color = System.Drawing.Color.Red;
			this.btnColor.Location = new System.Drawing.Point(8, 62);
			this.btnColor.Name = "btnColor";
			this.btnColor.Size = new System.Drawing.Size(96, 22);
			this.btnColor.TabIndex = 4;
			this.btnColor.Text = "Color";
			this.btnColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnColor.Click += new System.EventHandler(this.btnShape_Click);
			// 
			// cbOutline
			// 
			this.cbOutline.Location = new System.Drawing.Point(8, 144);
			this.cbOutline.Name = "cbOutline";
			this.cbOutline.Size = new System.Drawing.Size(80, 20);
			this.cbOutline.TabIndex = 5;
			this.cbOutline.Text = "Outline";
			this.cbOutline.CheckedChanged += new System.EventHandler(this.cbOutline_CheckedChanged);
			// 
			// btnOutlineColor
			// 
			this.btnOutlineColor.Color = System.Drawing.Color.Red;
			this.btnOutlineColor.Location = new System.Drawing.Point(8, 166);
			this.btnOutlineColor.Name = "btnOutlineColor";
			this.btnOutlineColor.Size = new System.Drawing.Size(96, 22);
			this.btnOutlineColor.TabIndex = 6;
			this.btnOutlineColor.Text = "Color";
			this.btnOutlineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnOutlineColor.Click += new System.EventHandler(this.btnShape_Click);
			// 
			// btnSample
			// 
			this.btnSample.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
			this.btnSample.Location = new System.Drawing.Point(8, 8);
			this.btnSample.Name = "btnSample";
			this.btnSample.Size = new System.Drawing.Size(96, 48);
			this.btnSample.TabIndex = 7;
			this.btnSample.Click += new System.EventHandler(this.btnSample_Click);
			this.btnSample.Paint += new System.Windows.Forms.PaintEventHandler(this.btnSample_Paint);
			// 
			// udSize
			// 
			this.udSize.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udSize.Location = new System.Drawing.Point(64, 114);
			this.udSize.Name = "udSize";
			this.udSize.Size = new System.Drawing.Size(40, 20);
			this.udSize.TabIndex = 8;
			this.udSize.ValueChanged += new System.EventHandler(this.btnShape_Click);
			// 
			// label1
			// 
			this.label1.Location = new System.Drawing.Point(8, 114);
			this.label1.Name = "label1";
			this.label1.Size = new System.Drawing.Size(48, 20);
			this.label1.TabIndex = 9;
			this.label1.Text = "Size:";
			this.label1.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// btnShape
			// 
			this.btnShape.Location = new System.Drawing.Point(8, 88);
			this.btnShape.Name = "btnShape";
			this.btnShape.Size = new System.Drawing.Size(96, 22);
			this.btnShape.TabIndex = 10;
			this.btnShape.Text = "Shape";
			this.btnShape.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnShape.Value = null;
			this.btnShape.Click += new System.EventHandler(this.btnShape_Click);
			// 
			// lblOutlineWidth
			// 
			this.lblOutlineWidth.Location = new System.Drawing.Point(8, 192);
			this.lblOutlineWidth.Name = "lblOutlineWidth";
			this.lblOutlineWidth.Size = new System.Drawing.Size(48, 20);
			this.lblOutlineWidth.TabIndex = 12;
			this.lblOutlineWidth.Text = "Width:";
			this.lblOutlineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			// 
			// udOutlineWidth
			// 
			this.udOutlineWidth.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			this.udOutlineWidth.Location = new System.Drawing.Point(64, 192);
			this.udOutlineWidth.Name = "udOutlineWidth";
			this.udOutlineWidth.Size = new System.Drawing.Size(40, 20);
			this.udOutlineWidth.TabIndex = 11;
			this.udOutlineWidth.Click += new System.EventHandler(this.btnShape_Click);
			// 
			// SymbolEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(114, 216);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
																	  this.lblOutlineWidth,
																	  this.udOutlineWidth,
																	  this.btnShape,
					  this.label1,
					  this.udSize,
					  this.btnSample,
					  this.btnOutlineColor,
					  this.cbOutline,
					  this.btnColor});
			this.MinimumSize = new System.Drawing.Size(122, 224);
			this.Name = "SymbolEditorForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.Load += new System.EventHandler(this.SymbolEditorForm_Load);
			((System.ComponentModel.ISupportInitialize)(this.udSize)).EndInit();
			((System.ComponentModel.ISupportInitialize)(this.udOutlineWidth)).EndInit();
			this.ResumeLayout(false);

		}

		protected override bool CanClose
		{
			get { return !btnColor.IsDialog && !btnOutlineColor.IsDialog && !btnShape.IsDialog; }
		}

		public DialogResult ShowDialog()
		{
			return ShowDialogInternal();
		}

		/// <summary>
		/// The check box starts unchecked, so an empty outline leaves Checked unchanged and raises
		/// no CheckedChanged. The explicit call below ensures the outline controls are disabled in
		/// that case.
		/// </summary>
		private void SymbolEditorForm_Load(object sender, System.EventArgs e)
		{
			this.cbOutline.Checked = !OutlineColor.IsEmpty;
			cbOutline_CheckedChanged(this, new EventArgs());
		}

		private void btnSample_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			if (this.Shape != SymbolShapeEnum.None)
			{
				C1.Win.C1ChartBase.baseSymbolDraw s = new C1.Win.C1ChartBase.baseSymbolDraw(
					(C1.Win.C1ChartBase.SymbolShapeEnum)Shape, this.Color, this.SymbolSize);
				if (!OutlineColor.IsEmpty)
				{
					s.Color2 = OutlineColor;
					s.Size2 = OutlineWidth;
				}
				// limit symbol sample size to the surface
				// see baseSymbolTable.draw
				if (s.Size > 30)
					s.Size = 30;
				if (s.Size2 > 5)
					s.Size2 = 5;
				// The sample is drawn at the centre of the button, which is (48, 24) for a 96x48
				// button.
				s.Draw(e.Graphics, new PointF(
					btnSample.ClientRectangle.Location.X + btnSample.ClientRectangle.Width/2,
					btnSample.ClientRectangle.Location.Y + btnSample.ClientRectangle.Height/2));
				s.Dispose();
			}
		}

		/// <summary>
		/// Shared repaint handler for the color buttons, the shape button, the size ValueChanged
		/// event and the outline width Click event.
		/// </summary>
		private void btnShape_Click(object sender, System.EventArgs e)
		{
			btnSample.Invalidate();
		}

		private void cbOutline_CheckedChanged(object sender, System.EventArgs e)
		{
			btnOutlineColor.Enabled = cbOutline.Checked;
			udOutlineWidth.Enabled = cbOutline.Checked;
			lblOutlineWidth.Enabled = cbOutline.Checked;
			// When checked, an existing outline color is kept, or Black is used if there is none.
			// When unchecked, the color becomes Empty, which is what OutlineColor then returns to
			// the caller as "no outline".
			if (cbOutline.Checked)
			{
				if (!OutlineColor.IsEmpty)
					btnOutlineColor.Color = OutlineColor;
				else
					btnOutlineColor.Color = Color.Black;
			}
			else
				btnOutlineColor.Color = Color.Empty;
			btnSample.Invalidate();
		}

		private void btnSample_Click(object sender, System.EventArgs e)
		{
			Close();
		}
	}
}
