/*
 * Draws a status label as a behavior-service glyph just below the gauge: a rounded rectangle with
 * a vertical white-to-grey gradient and centred text. ServiceHolder.UpdateStatus sets Text and
 * then calls UpdateBounds to measure the label and invalidate its area. The measured text is
 * cached on the gauge in CachedStatusText, so Paint and UpdateBounds remeasure only when the text
 * differs from it. The glyph never claims hit tests and so never takes mouse input.
 */
using System;
using System.ComponentModel.Design;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Windows.Forms.Design.Behavior;
using System.Windows.Forms.VisualStyles;
using System.Security.Permissions;
using C1.Win.Gauge;

namespace C1.Win.Gauge.Design
{
	internal class StatusGlyph : Glyph
	{
		private static readonly StringFormat _sf;
		/// <summary>
		/// This is true when the user has visual styles turned off, and the label then gets 6 extra
		/// pixels of width and 4 of height.
		/// </summary>
		private static readonly bool _largeMargins;
		private ServiceHolder _sh;
		private Rectangle _rect;
		private Rectangle _bounds;
		private string _text;

		static StatusGlyph()
		{
			StringFormat sf = new StringFormat();
			sf.LineAlignment = StringAlignment.Center;
			sf.Alignment = StringAlignment.Center;
			_sf = sf;

			if (!VisualStyleInformation.IsEnabledByUser)
			{
				_largeMargins = true;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="StatusGlyph" /> class.
		/// </summary>
		public StatusGlyph(ServiceHolder sh)
			: base(null)
		{
			// The glyph registers itself so ServiceHolder.UpdateStatus can reach it; base(null)
			// attaches no behavior.
			_sh = sh;
			_sh.StatusGlyph = this;
		}

		// Bounds: rectangle of the glyph in adorner window coordinates
		public override Rectangle Bounds
		{
			get { return _bounds; }
		}

		public override Cursor GetHitTest(Point p)
		{
			// Returning null means the glyph never claims the point, so mouse input goes to
			// whatever lies beneath it.
			return null;
		}

		// Paint
		public override void Paint(PaintEventArgs pe)
		{
			// Nothing is drawn before text is set or while the gauge suppresses its status.
			if ((_text == null) || _sh.C1Gauge.SuppressStatus)
			{
				return;
			}
			Graphics g = pe.Graphics;

			if (_text != _sh.C1Gauge.CachedStatusText)
			{
				UpdateBounds(g);
			}
			// The label is drawn in the measured _rect; Bounds may be wider than it.
			Rectangle rect = _rect;

			Color color1 = Color.White;
			Color color2 = Color.FromArgb(226, 227, 239);
			Brush brush = new LinearGradientBrush(rect, color1, color2, LinearGradientMode.Vertical);
			Pen pen = new Pen(Color.FromArgb(118, 118, 118));
			DrawRoundRectangle(g, brush, pen, rect, 2);
			brush.Dispose();
			pen.Dispose();

			brush = new SolidBrush(Color.FromArgb(67, 67, 67));
			g.DrawString(_text, SystemFonts.MessageBoxFont, brush, rect, _sf);
			brush.Dispose();
		}

		#region internal

		internal string Text
		{
			get { return _text; }
			set { _text = value; }
		}

		internal Rectangle UpdateBounds()
		{
			if ((_text != null) && (_text != _sh.C1Gauge.CachedStatusText))
			{
				using (Graphics g = _sh.C1Gauge.CreateGraphics())
				{
					UpdateBounds(g);
				}
			}
			return _bounds;
		}

		#endregion internal

		#region private absolute static helpers

		private void UpdateBounds(Graphics g)
		{
			// The size is measured at the origin and padded by 1×2 pixels, so text measuring
			// 80.4×15.2 becomes 81.4×17.2 and then 81×17 after truncation.
			SizeF size = g.MeasureString(_text, SystemFonts.MessageBoxFont, PointF.Empty, _sf);
			size.Width += 1;
			size.Height += 2;
			if (_largeMargins)
			{
				size.Width += 6;
				size.Height += 4;
			}

			// calculate rectangle fst
			_rect = new Rectangle(0, _sh.C1Gauge.Height+2, (int)size.Width, (int)size.Height);
			// The rectangle starts 2 pixels below the gauge in gauge coordinates and is shifted
			// into adorner coordinates; the bounds built next keep the largest width seen, so an
			// invalidation also covers longer earlier text.
			Point offset = _sh.ControlToAdornerOffset;
			_rect.X += offset.X;
			_rect.Y += offset.Y;

			// set bounds
			_bounds = new Rectangle(_rect.X, _rect.Y,
				Math.Max(_rect.Width, _bounds.Width), _rect.Height);

			// caching the measured text
			_sh.C1Gauge.CachedStatusText = _text;
		}

		private static void DrawRoundRectangle(Graphics g, Brush brush, Pen pen,
			Rectangle rect, int r)
		{
			using (GraphicsPath gp = new GraphicsPath())
			{
				// Corners are arcs of diameter 2r traced clockwise from the top-left with straight
				// edges between them, so with r = 2 each arc fits a 4×4 square.
				int d = r * 2;
				gp.AddArc(rect.Left, rect.Top, d, d, 180, 90);
				gp.AddLine(rect.Left + r, rect.Top, rect.Right - r, rect.Top);
				gp.AddArc(rect.Right - d, rect.Top, d, d, 270, 90);
				gp.AddLine(rect.Right, rect.Top + r, rect.Right, rect.Bottom - r);
				gp.AddArc(rect.Right - d, rect.Bottom - d, d, d, 0, 90);
				gp.AddLine(rect.Right - r, rect.Bottom, rect.Left + r, rect.Bottom);
				gp.AddArc(rect.Left, rect.Bottom - d, d, d, 90, 90);
				gp.AddLine(rect.Left, rect.Bottom - r, rect.Left, rect.Top + r);

				// Antialiasing is switched on only for this path, and the caller's mode is
				// restored afterwards.
				SmoothingMode sm = g.SmoothingMode;
				g.SmoothingMode = SmoothingMode.AntiAlias;

				if (brush != null)
				{
					g.FillPath(brush, gp);
				}

				if (pen != null)
				{
					g.DrawPath(pen, gp);
				}

				g.SmoothingMode = sm;
			}
		}

		#endregion private absolute static helpers
	}

}
