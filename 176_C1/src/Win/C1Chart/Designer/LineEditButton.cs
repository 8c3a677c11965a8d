/*
 * Shows the current line setting (color, dash pattern, width) as a caption and a short sample
 * line, and edits that setting through LineEditorForm when clicked. A click copies the three
 * values into the form, shows it modally, then copies them back and repaints. Color and LineColor
 * read and write the same field.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using System.ComponentModel;
using System.ComponentModel.Design.Serialization;
using System.CodeDom;

using C1.Util.Localization;

namespace C1.Win.C1Chart.Designer
{
	internal class LineEditButton : DropDownButton
	{
		/// <summary>
		/// Created from the starting color in the constructor and released in Dispose.
		/// </summary>
		SolidBrush	_sb;
		// line
		private Color _clr = Color.Red;
		private int	_w;
		LinePatternEnum	_pat;
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color Color
		{
			get
			{
				return _clr;
			}
			set
			{
				_clr = value;
				Invalidate();
			}
		}
		/// <summary>
		/// Captions are shared by all instances and are fetched from the localizer only on the
		/// first construction.
		/// </summary>
		static string _sNoLine, _sLine;
		public LineEditButton() : base()
		{
			if (_sNoLine == null)
			{
				_sNoLine = C1Localizer.GetString("No line");
				_sLine = C1Localizer.GetString("Line");
			}
			_sb = new SolidBrush(_clr);
		}
		private Pen CreatePen()
		{
			// The pattern value is cast directly to DashStyle. The None pattern means no line, and
			// CreatePen then returns null.
			if (_pat != LinePatternEnum.None)
			{
				// Caps the pen width at the client height minus 6, so a thick line is not clipped
				// by the button.
				int pw = LineEditorForm.LimitPen(this, _w);
				return new Pen(_clr, pw) { DashStyle = (System.Drawing.Drawing2D.DashStyle)_pat };
			}
			return null;
		}
		protected override void OnPaint(PaintEventArgs e)
		{
			// The caption is set before base.OnPaint so that the base drawing shows the updated
			// text.
			if (_pat == LinePatternEnum.None)
				Text = _sNoLine;
			else
				Text = _sLine;

			base.OnPaint (e);

			Pen p = CreatePen();
			if (p != null)
			{
				int ycenter = this.ClientRectangle.Y + this.ClientRectangle.Height/2;
				// The sample spans the 30 pixels between 53 and 23 pixels from the right edge. For
				// a 104-pixel-wide button that is x=51 to x=81, at mid height.
				e.Graphics.DrawLine(p, ClientRectangle.Right - 53, ycenter, ClientRectangle.Right-23, ycenter);
				p.Dispose();
			}
		}
		protected override void OnClick(EventArgs e)
		{
			// Passing this button as owner makes the form open positioned next to it.
			LineEditorForm f = new LineEditorForm(this);
			f.LineColor = _clr;
			f.LinePattern = _pat;
			f.LineWidth = _w;
			
			f.ShowDialog();

			// The values are copied back however the dialog was closed.
			_clr = f.LineColor;
			_pat = f.LinePattern;
			_w = f.LineWidth;
			
			// base.OnClick runs after the fields are updated, so Click subscribers see the new
			// values.
			base.OnClick (e);
			Invalidate();
		}
		protected override void Dispose(bool disposing)
		{
			if (disposing && _sb != null)
			{
				_sb.Dispose();
				_sb = null;
			}
			base.Dispose (disposing);
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public Color LineColor 
		{
			get
			{
				return _clr;
			}
			set
			{
				_clr = value;
				Invalidate();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public int LineWidth
		{
			get
			{
				return _w;
			}
			set
			{
				_w = value;
				Invalidate();
			}
		}
		[Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
		public LinePatternEnum LinePattern
		{
			get
			{
				return _pat;
			}
			set
			{
				_pat = value;
				Invalidate();
			}
		}
	}
}
