/*
 * Draws a selection frame and grab handles around each area of a glyph, and invalidates the
 * matching region through the behavior service. InternalPaint makes two passes: frames clipped to
 * ClipRect, then handles clipped to ClipRect inflated by 3 pixels, so handles centred on the frame
 * edge are not cut off. Invalidate unions every area, each inflated the same way, so both frames
 * and handles are repainted. GetRepaintMask names the Active and Visible states.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.FenleVel.Design
{
	internal abstract class DesignerAreaGlyph : GlyphBase
	{
		internal static Pen s_SelectionPen = Pens.Black;
		internal static Brush s_SelectionBrush = Brushes.White;

		public DesignerAreaGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}

		private Rectangle InflateForSelectionAdornments(Rectangle rect)
		{
			return GlyphUtil.InflateForBorder(rect);
		}

		private void DrawSelection(System.Drawing.Graphics graphics, Rectangle bounds)
		{
			// The one-pixel shrink keeps the right and bottom edges inside the area, because
			// DrawRectangle covers Width+1 by Height+1 pixels.
			bounds.Width--;
			bounds.Height--;
			graphics.DrawRectangle(s_SelectionPen, bounds);
		}

		private void DrawSelectionAdornments(System.Drawing.Graphics graphics, Rectangle bounds)
		{
			Pen pen = s_SelectionPen;
			Brush brush = s_SelectionBrush;

			bounds.Width--;
			bounds.Height--;
			// After the shrink, an area 4 pixels or smaller in either direction gets no handles at
			// all.
			if (bounds.Width <= 4 || bounds.Height <= 4)
				return;

			// top left
			if (!HasClip || this.ClipRect.Contains(bounds.Left, bounds.Top))
				GlyphUtil.DrawSmallRect(graphics, bounds.Left, bounds.Top, brush, pen);

			// top right
			if (!HasClip || this.ClipRect.Contains(bounds.Right, bounds.Top))
				GlyphUtil.DrawSmallRect(graphics, bounds.Right, bounds.Top, brush, pen);

			// bottom right
			if (!HasClip || this.ClipRect.Contains(bounds.Right, bounds.Bottom))
				GlyphUtil.DrawSmallRect(graphics, bounds.Right, bounds.Bottom, brush, pen);

			// bottom left
			if (!HasClip || this.ClipRect.Contains(bounds.Left, bounds.Bottom))
				GlyphUtil.DrawSmallRect(graphics, bounds.Left, bounds.Bottom, brush, pen);

			// Mid-edge handles appear only on sides longer than 12 pixels. For example, a 30-by-10
			// area (29-by-9 after the shrink) gets mid-top and mid-bottom handles at X+14, but no
			// mid-left or mid-right handles.
			if (bounds.Width > 12)
			{
				int midTop = bounds.X + bounds.Width / 2;
				// mid top
				if (!HasClip || this.ClipRect.Contains(midTop, bounds.Top))
					GlyphUtil.DrawSmallRect(graphics, midTop, bounds.Top, brush, pen);

				// mid bottom
				if (!HasClip || this.ClipRect.Contains(midTop, bounds.Bottom))
					GlyphUtil.DrawSmallRect(graphics, midTop, bounds.Bottom, brush, pen);
			}

			if (bounds.Height > 12)
			{
				// Despite its name, this is the vertical midpoint, and it is used for both the
				// right-side and left-side handles.
				int midRight = bounds.Y + bounds.Height / 2;

				// mid right
				if (!HasClip || this.ClipRect.Contains(bounds.Right, midRight))
					GlyphUtil.DrawSmallRect(graphics, bounds.Right, midRight, brush, pen);

				// mid left
				if (!HasClip || this.ClipRect.Contains(bounds.Left, midRight))
					GlyphUtil.DrawSmallRect(graphics, bounds.Left, midRight, brush, pen);

			}
		}

		protected override GlyphStateEnum GetRepaintMask()
		{
			return GlyphStateEnum.Active | GlyphStateEnum.Visible;
		}

		protected override void InternalPaint(PaintEventArgs pe)
		{
			if (!Active)
				return;
			if (!HasAreas)
				return;

			Region oldClip = null;
			if (HasClip)
			{
				// Graphics.Clip returns a new Region, so the saved copy is restored after the pass
				// and then disposed.
				oldClip = pe.Graphics.Clip;
				pe.Graphics.SetClip(ClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
			}

			for (int i = 0; i < Areas.Length; ++i)
			{
				DrawSelection(pe.Graphics, Areas[i]);
			}
			
			if (HasClip)
			{
				pe.Graphics.Clip = oldClip;
				if (oldClip != null)
				{
					oldClip.Dispose();
					oldClip = null;
				}
			}
			if (HasClip)
			{
				oldClip = pe.Graphics.Clip;
				pe.Graphics.SetClip(InflateForSelectionAdornments(ClipRect), System.Drawing.Drawing2D.CombineMode.Intersect);
			}

			for (int i = 0; i < Areas.Length; ++i)
			{
				DrawSelectionAdornments(pe.Graphics, Areas[i]);
			}

			if (HasClip)
			{
				pe.Graphics.Clip = oldClip;
				if (oldClip != null)
				{
					oldClip.Dispose();
					oldClip = null;
				}
			}
		}

		public override void Invalidate()
		{
			if (!HasAreas)
				return;

			// Areas[0] seeds the region and the remaining areas are unioned in. Each area is
			// inflated by 3 pixels to cover handles drawn outside the frame.
			using (Region region = new Region(GlyphUtil.InflateForBorder(Areas[0])))
			{
				for (int i = 1; i < Areas.Length; i++)
				{
					region.Union(GlyphUtil.InflateForBorder(Areas[i]));
				}
				if (HasClip)
					region.Intersect(InflateForSelectionAdornments(this.ClipRect));
				Designer.BehaviorService.Invalidate(region);
			}
		}
	}
}
