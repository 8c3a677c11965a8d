/*
 * Item glyph used as a child of a group glyph. It keeps the floatie and editing behavior of
 * ToolStripItemGlyph but paints only a dotted focus rectangle over each area. Nothing is drawn
 * when the item's flags are off in AvailablePreviewActions, when the glyph is inactive or when it
 * has no areas; ClipRect limits the drawing when it is set.
 */
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.FenleVel.Design
{
	internal class ToolStripItemInGroupGlyph : ToolStripItemGlyph
	{
		public ToolStripItemInGroupGlyph(FenleVelDesignerBase designer, GlyphManager manager, C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo itemInfo)
			: base(designer, manager, itemInfo)
		{
		}

		protected override void InternalPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			if (! ItemVisible || !Active || !HasAreas)
				return;

			Region oldClip = null;
			if (HasClip)
			{
				oldClip = pe.Graphics.Clip;
				pe.Graphics.SetClip(ClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
			}

			for (int i = 0; i < Areas.Length; ++i)
			{
				System.Windows.Forms.ControlPaint.DrawFocusRectangle(pe.Graphics, Areas[i]);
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
	}
}
