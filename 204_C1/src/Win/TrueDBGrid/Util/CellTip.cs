/*
 * Sizes and paints a tooltip-like popup for a grid cell. ReadyDisplay copies the caller's style
 * without its foreground image or border, measures the text, and sets the popup's bounds and Text.
 * OnPaint then draws that Text with the stored style, so ReadyDisplay has to run before the popup
 * is shown.
 */
namespace C1.Win.TrueDBGrid.Util
{
	internal class CellTip : C1.Util.BaseControls.PopUpControl
	{
		private Styles.BaseStyle m_style;

		internal CellTip():base()
		{
			BackColor = System.Drawing.SystemColors.Info;
			this.SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer,true);
			this.SetStyle(System.Windows.Forms.ControlStyles.Selectable, false);
			Padding = new System.Windows.Forms.Padding(3);
		}

		internal void ReadyDisplay(string text, System.Drawing.Point p, Styles.BaseStyle style, System.Drawing.SizeF layout)
		{
			ReadyDisplay(text, p, style, layout, 0, 0, false);
		}

		internal void ReadyDisplay(string text, System.Drawing.Point p, Styles.BaseStyle style, System.Drawing.SizeF layout, int minwidth, int tipwidth, bool wrap)
		{
			if(style != null)
			{
				// The style is cloned so that stripping its image and border leaves the caller's
				// style untouched; when style is null, m_style keeps whatever an earlier call
				// stored.
				m_style = (Styles.BaseStyle)style.Clone();
				m_style.RemoveAttribute(Styles.AttributeFlags.ForegroundImage);
				m_style.SetAttribute(Styles.AttributeFlags.ForegroundImagePos, ForeGroundPicturePositionEnum.TextOnly);
				m_style.RemoveAttribute(Styles.AttributeFlags.Border);
			}
			using(System.Drawing.Graphics g = CreateGraphics())
			{
				// Example: a measured 40.2 x 13.5 becomes 41 x 14; with minwidth 50 the width
				// becomes 50, and the 3-pixel padding on every side then adds 6 to each, giving 56
				// x 20.
				System.Drawing.Size ds = System.Drawing.Size.Ceiling(BaseGrid.View.MeasureCellTip(g, style, text, layout, tipwidth, wrap, this.Font));
				if(tipwidth > 0)
					ds.Width = tipwidth;
				if(minwidth != 0)
				{
					if(ds.Width < minwidth)
						ds.Width = minwidth;
				}
				ds.Width = ds.Width + Padding.Horizontal;
				ds.Height = ds.Height + Padding.Vertical;
				SetBounds(p.X, p.Y, ds.Width, ds.Height);
				Text = text;
			}
		}

		internal Styles.BaseStyle Style
		{
			get
			{
				return m_style;
			}
		}

		protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
		{
			if(m_style != null)
				m_style.Render(e.Graphics, GetPaddedRectangle(), Text, Styles.DrawCellFlags.All);
		}

		private System.Drawing.Rectangle GetPaddedRectangle()
		{
			// Rendering starts one pixel in from each edge of the client area.
			System.Drawing.Rectangle r = ClientRectangle;
			System.Windows.Forms.Padding p = new System.Windows.Forms.Padding(1);
			return new System.Drawing.Rectangle(r.X + p.Left, 
				r.Y + p.Top, 
				r.Width - (p.Left + p.Right), 
				r.Height - (p.Top + p.Bottom));
		}
	}
}
