/*
 * Provides a small panel dialog that edits a line's color, dash pattern and width through three
 * drop-down buttons, with a flat button at the top that paints a preview. Clicking any of the
 * three buttons repaints the preview, and clicking the preview closes the form. The public
 * properties read and write the buttons directly, so callers assign them before ShowDialog and
 * read them afterwards. LimitPen is shared with LineEditButton for drawing line samples.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
	internal class LineEditorForm : PanelForm
	{
		LinePatternButton btnLinePattern;
		ColorPicker	btnLineColor;
		LineWidthButton btnLineWidth;
		Button		button1;
		private System.ComponentModel.Container components = null;

		/// <summary>
		/// Order matters here: controls are built first, the height is then reduced by one font
		/// height, the form is placed next to the owner, and only then are the drop-downs adjusted
		/// and the texts localized.
		/// </summary>
		internal LineEditorForm(Control owner) : base(owner)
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

		private void InitializeComponent()
		{
			this.btnLinePattern = new LinePatternButton();
			this.btnLineColor = new ColorPicker();
			this.btnLineWidth = new LineWidthButton();
			this.button1 = new Button();
			this.SuspendLayout();
			// 
			// btnLinePattern
			// 
			this.btnLinePattern.Location = new System.Drawing.Point(8, 88);
			this.btnLinePattern.Name = "btnLinePattern";
			this.btnLinePattern.Size = new System.Drawing.Size(104, 23);
			this.btnLinePattern.TabIndex = 5;
			this.btnLinePattern.Text = "Pattern";
			this.btnLinePattern.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLinePattern.Value = null;
			this.btnLinePattern.Click += new System.EventHandler(this.btnLineColor_Click);
			// 
			// btnLineColor
			// 
			this.btnLineColor.Color = System.Drawing.Color.Red;
			this.btnLineColor.Location = new System.Drawing.Point(8, 56);
			this.btnLineColor.Name = "btnLineColor";
			this.btnLineColor.Size = new System.Drawing.Size(104, 23);
			this.btnLineColor.TabIndex = 3;
			this.btnLineColor.Text = "Color";
			this.btnLineColor.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLineColor.Click += new System.EventHandler(this.btnLineColor_Click);
			// 
			// btnLineWidth
			// 
			this.btnLineWidth.Location = new System.Drawing.Point(8, 120);
			this.btnLineWidth.Name = "btnLineWidth";
			this.btnLineWidth.Size = new System.Drawing.Size(104, 23);
			this.btnLineWidth.TabIndex = 4;
			this.btnLineWidth.Text = "Width";
			this.btnLineWidth.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
			this.btnLineWidth.Value = null;
			this.btnLineWidth.Click += new System.EventHandler(this.btnLineColor_Click);
			// 
			// button1
			// 
			this.button1.FlatStyle = FlatStyle.Flat;
			this.button1.Location = new System.Drawing.Point(8, 8);
			this.button1.Name = "button1";
			this.button1.Size = new System.Drawing.Size(104, 40);
			this.button1.TabIndex = 8;
			this.button1.Click += new System.EventHandler(this.button1_Click);
			this.button1.Paint += new System.Windows.Forms.PaintEventHandler(this.button1_Paint);
			// 
			// LineEditorForm
			// 
			this.AutoScaleBaseSize = new System.Drawing.Size(5, 13);
			this.ClientSize = new System.Drawing.Size(120, 150);
			this.ControlBox = false;
			this.Controls.AddRange(new System.Windows.Forms.Control[] {
					  this.button1,
					  this.btnLinePattern,
					  this.btnLineColor,
					  this.btnLineWidth});
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MinimumSize = new System.Drawing.Size(122, 152);
			this.Name = "LineEditorForm";
			this.ShowInTaskbar = false;
			this.ShowIcon = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.Manual;
			this.ResumeLayout(false);

		}

		#region (limit pen size, used for line sample and symbols)
		/// <summary>
		/// Applies only an upper bound. With a client height of 23, a width of 20 becomes 17 and a
		/// width of 3 stays 3. A control shorter than 6 pixels yields a negative cap.
		/// </summary>
		static internal int LimitPen(Control ctrl, int width)
		{
			// a line with width is drawn out of surface when size of surface smaller than 
			// the width of the line, it'll been cut off.
			// Here we limit pen size to fit the surface.
			if (width > ctrl.ClientSize.Height - ButtonPenClipping)
				width = ctrl.ClientSize.Height - ButtonPenClipping;
			return width;
		}
		private const int ButtonPenClipping = 6;
		#endregion (limit width)

		protected override bool CanClose
		{
			get
			{
				// Closing is refused while any of the three buttons has its own dialog open.
				return !btnLineColor.IsDialog && !btnLinePattern.IsDialog && !btnLineWidth.IsDialog;
			}
		}
		
		/// <summary>
		/// Shared Click handler for all three editor buttons; it only repaints the preview.
		/// </summary>
		private void btnLineColor_Click(object sender, System.EventArgs e)
		{
			button1.Invalidate();
		}
		public DialogResult ShowDialog()
		{
			return ShowDialogInternal();
		}
		public Color LineColor
		{
			get { return btnLineColor.Color; }
			set { btnLineColor.Color = value; }
		}
		public int LineWidth
		{
			// Unboxes Value, so a width must be assigned before it is read, as LineEditButton does
			// before showing the form.
			get { return (int)btnLineWidth.Value; }
			set { btnLineWidth.Value = value; }
		}
		public LinePatternEnum LinePattern
		{
			get
			{
				// A pattern button that holds no value is reported as None.
				if (btnLinePattern.Value != null)
					return (LinePatternEnum)btnLinePattern.Value;
				return LinePatternEnum.None;
			}
			set { btnLinePattern.Value = value; }
		}
		private void button1_Paint(object sender, System.Windows.Forms.PaintEventArgs e)
		{
			// No preview is drawn for the None pattern. Otherwise the line runs 5 pixels in from
			// each side, for example x=5 to x=99 on the 104-pixel button.
			if (LinePattern != LinePatternEnum.None)
			{
				int pw = LimitPen(sender as Control, LineWidth);
				Pen p = new Pen(LineColor, pw);
				p.DashStyle = (System.Drawing.Drawing2D.DashStyle)LinePattern;

				int ycenter = this.button1.ClientRectangle.Y + this.button1.ClientRectangle.Height/2;
				e.Graphics.DrawLine(p, this.button1.ClientRectangle.Left + 5, 
					ycenter, this.button1.ClientRectangle.Right - 5, ycenter);
				p.Dispose();
			}
		}
		private void button1_Click(object sender, System.EventArgs e)
		{
			this.Close();
		}
	}
}
