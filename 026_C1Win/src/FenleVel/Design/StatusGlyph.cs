/*
 * Shows the status text of the glyph under the mouse in a translucent rounded box just below the
 * designer's control. It follows the manager's GlyphUnderMouseChanged event, ignoring itself, and
 * clears its text when a menu or form opens. Each text change recomputes the single area and
 * repaints both the old and the new box.
 */
using System;

using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;

using System.Drawing;
using System.Drawing.Design;


namespace C1.Win.FenleVel.Design
{
    internal class StatusGlyph : GlyphBase
	{
		protected string _text = string.Empty;

		#region Ctor

		public StatusGlyph(FenleVelDesignerBase designer, GlyphManager manager):
			base(designer,manager)
		{
			manager.GlyphUnderMouseChanged += new EventHandler(manager_GlyphUnderMouseChanged);
			manager.BeforeShowForm += new EventHandler(manager_BeforeShowForm);
		}

		private void manager_BeforeShowForm(object sender, EventArgs e)
		{
			Text = string.Empty;
		}

		private void manager_GlyphUnderMouseChanged(object sender, EventArgs e)
		{
			GlyphBase underMouse = Manager.GlyphUnderMouse;
			if(underMouse != this)
				Text = underMouse == null ? string.Empty : underMouse.StatusText;
		}
		#endregion

		public string Text
		{
			get { return _text; }
			set 
			{
				// Invalidates before and after UpdatePosition, so the old box is erased and the
				// new box drawn.
				if(_text != value)
				{
					this.Invalidate();
					_text = value;
					this.UpdatePosition();
					this.Invalidate();
				}
			}
		}

		protected override Rectangle[] GetAreas()
		{
			if(Control == null)
				return null;

			// An empty array gives HasAreas false, so nothing is hit-tested or painted.
			if(string.IsNullOrEmpty(Text))
				return new Rectangle[0];

			Rectangle r;
			SizeF measure;
			using(Graphics g = Control.CreateGraphics())
			{
				using(StringFormat format = MakeStringFormat())
				{
					measure = g.MeasureString(Text,Font,PointF.Empty, format);
				}
			}
			
			measure.Width += 2;
			measure.Height += 2;

			// For a text measuring 50x13, padding gives 52x15 at (2, Height+3). Inflating gives
			// (0, Height+1, 56, 19), which is then converted to adorner-window coordinates.
			r = new Rectangle(2,Control.Height + 3,(int)measure.Width,(int)measure.Height);
			r.Inflate(2,2);
			
			return new Rectangle[]{this.ControlToAdornerWindow(r)};
		}

		protected override void InternalPaint(PaintEventArgs pe)
		{
			if (!Visible || !Designer.EnableUI)
				return;

			PaintStatusBar(pe.Graphics);
		}

		private void PaintStatusBar(Graphics g)
		{
			if(string.IsNullOrEmpty(Text) || m_Areas == null || m_Areas.Length!=1)
				return;

			Rectangle r = m_Areas[0];
			// Undoes the 2-pixel inflate from GetAreas, so the box is drawn at the padded text
			// size.
			r.Inflate(-2,-2);

			using(SolidBrush background = new SolidBrush(Color.FromArgb(192,SystemColors.Window)))
			{
				GlyphUtil.DrawRoundRectangle(g,background,SystemPens.Highlight,(RectangleF)r,2);
			}

			using(StringFormat format = MakeStringFormat())
			{
				g.DrawString(Text,Font,SystemBrushes.ControlText,r,format);
			}
		}

		private static StringFormat MakeStringFormat()
		{
			return new StringFormat(){Alignment = StringAlignment.Center, LineAlignment = StringAlignment.Center};
		}

		private static Font Font
		{
			get { return System.Windows.Forms.Control.DefaultFont; }
		}
	}
}
