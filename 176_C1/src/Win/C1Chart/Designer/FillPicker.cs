/*
 * A designer drop-down button that holds a fill (two colors, a hatch style, a gradient style and
 * an opacity flag), draws a swatch of it on its face, and edits it through a FillPickerForm popup.
 * Values come in through the Style setter, are changed in OnClick by the form, and are written
 * back to a Style by UpdateStyle. While the form is open, it pushes its current values back into
 * this control, so the swatch follows edits live.
 */
using System;
using System.Text;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Drawing;
using System.Drawing.Design;
using System.CodeDom;
using System.Windows.Forms;
using C1.Win.C1ChartBase;
using C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
	internal class FillPicker : DropDownButton
	{
		/// <summary>
		/// Both colors start as red, the same initial color the form's two color pickers get in
		/// InitializeComponent.
		/// </summary>
		private Color _clr1 = Color.Red;
		private Color _clr2 = Color.Red;
		private HatchStyleEnum _hs = HatchStyleEnum.None;
		private GradientStyleEnum _gs = GradientStyleEnum.None;
		/// <summary>
		/// Changing it through the Opaque property also switches the button text; when false,
		/// OnPaint draws no swatch.
		/// </summary>
		private bool _opaque = true;
		private FillStyle _fillStyle;

		#region ** public members

		/// <summary>
		/// Gets or sets the main fill color.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color Color1
		{
			get { return _clr1; }
			set { _clr1 = value; }
		}

		/// <summary>
		/// Gets or sets the secondary gradient color.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public Color Color2
		{
			get { return _clr2; }
			set { _clr2 = value; }
		}
		/// <summary>
		/// Gets or sets the fill gradient style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public GradientStyleEnum GradientStyle
		{
			get { return _gs; }
			set { _gs = value; }
		}
		/// <summary>
		/// Gets or sets the fill hatch pattern style.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public HatchStyleEnum HatchStyle
		{
			get { return _hs; }
			set { _hs = value; }
		}

		/// <summary>
		/// Gets or set if the fill is opaque.
		/// </summary>
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		[Browsable(false)]
		public bool Opaque
		{
			get { return _opaque; }
			set
			{
				_opaque = value;
				if (_opaque)
					Text = C1Localizer.GetString("Fill");
				else Text = C1Localizer.GetString("No fill");
			}
		}

		/// <summary>
		/// When set, OnClick hides the form's opacity check box. A Texture fill type also clears
		/// all three fill-kind radio buttons, so the form opens with no kind selected.
		/// </summary>
		public FillStyle FillStyle
		{
			get { return _fillStyle; }
			set
			{
				_fillStyle = value;
			}
		}

		/// <summary>
		/// Write-only; copies the fill settings out of a Style. Opaque goes through its property so
		/// the button text updates, then the control repaints.
		/// </summary>
		public Style Style
		{
			set
			{
				_clr1 = value.BackColor;
				_clr2 = value.BackColor2;
				_hs = value.HatchStyle;
				_gs = value.GradientStyle;
				Opaque = value.Opaque;
				Invalidate();
			}
		}

		/// <summary>
		/// Assigns each Style property only when it differs from the picker's value, so unchanged
		/// properties are never written.
		/// </summary>
		public void UpdateStyle(Style s)
		{
			if (s.BackColor != _clr1)
				s.BackColor = _clr1;
			if (s.BackColor2 != _clr2)
				s.BackColor2 = _clr2;

			if (s.HatchStyle != _hs)
				s.HatchStyle = _hs;
			if (s.GradientStyle != _gs)
				s.GradientStyle = _gs;
			if (s.Opaque != _opaque)
				s.Opaque = _opaque;
		}

		#endregion

		#region ** constructors

		public FillPicker()
		{
		}
		#endregion

		#region ** overrides

		protected override void OnPaint(PaintEventArgs e)
		{
			base.OnPaint(e);
			if (_opaque)
			{
				// The swatch is 30 pixels wide, starts 53 pixels left of the right edge and is
				// inset 5 pixels top and bottom; a 100x24 client area gives the rectangle (47, 5,
				// 30, 14).
				Rectangle r = new Rectangle(ClientRectangle.Right - 53,
					ClientRectangle.Top + 5, 30, ClientRectangle.Height - 10);
				Brush brush = null;
				// Gradient takes precedence over hatch. The enum values are cast by number into
				// the gradient helper's enum and the GDI+ HatchStyle; for hatches Color2 is the
				// foreground and Color1 the background.
				if (_gs != GradientStyleEnum.None)
					brush = baseChartUtils.CreateGradientBrush(Color1, Color2, r, (C1.Util.Styles.GradientStyleEnum)_gs);
				else if (_hs != HatchStyleEnum.None)
					brush = new System.Drawing.Drawing2D.HatchBrush((System.Drawing.Drawing2D.HatchStyle)_hs, Color2, Color1);
				// Falls back to a solid Color1 brush when neither style applies or the gradient
				// helper returns null.
				if (brush == null)
				{
					brush = new SolidBrush(Color1);
				}
				e.Graphics.FillRectangle(brush, r);
				if (brush != null) brush.Dispose();
			}
		}

		protected override void OnClick(EventArgs e)
		{
			_isDialog = true;
			// show dialog
			FillPickerForm fpf = new FillPickerForm(this);
			fpf.Color1 = _clr1;
			fpf.Color2 = _clr2;
			fpf.HathcStyle = _hs;
			fpf.GradientStyle = _gs;
			fpf.Opaque = _opaque;
			if (_fillStyle != null)
			{
				fpf.cbOpaque.Visible = false;
				if (_fillStyle.FillType == FillTypeEnum.Texture)
				{
					fpf.rbGradient.Checked = false;
					fpf.rbPattern.Checked = false;
					fpf.rbSimple.Checked = false;
				}
			}

			// Blocks until the form closes; the values read back afterwards are kept whether the
			// user picked a swatch or simply closed the popup.
			fpf.ShowDialog();

			// set values we got from dialog
			_clr1 = fpf.Color1;
			_clr2 = fpf.Color2;
			_hs = fpf.HathcStyle;
			_gs = fpf.GradientStyle;
			Opaque = fpf.Opaque;

			// Click subscribers run only after the new values are stored, so they can read them,
			// for example through UpdateStyle.
			base.OnClick(e);

			Invalidate();
			_isDialog = false;
		}

		#endregion
	}
}
