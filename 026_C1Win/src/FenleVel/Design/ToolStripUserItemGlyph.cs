/*
 * Glyph for an arbitrary ToolStripItem passed in directly. The component offered for selection at
 * any mouse point is that item itself. When active, the glyph paints as its base does; otherwise
 * it draws a plain black frame only while the item is the designer's primary selection. Its
 * caption is the item's site name, or the item's type name when the item is not sited.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FenleVel.Design
{
	internal class ToolStripUserItemGlyph : ToolStripItemGlyphBase
	{
		private ToolStripItem _item;

		public ToolStripUserItemGlyph(FenleVelDesignerBase designer, GlyphManager manager, ToolStripItem item)
			: base(designer, manager)
		{
			_item = item;
		}
		
		protected override System.ComponentModel.Component GetComponentForSelection(System.Drawing.Point mouseLoc)
		{
			return _item;
		}
		
		protected override void InternalPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			if (!HasAreas)
				return;
			if (Active)
			{
				base.InternalPaint(pe);
				return;
			}
			if (Designer.PrimarySelection == _item)
			{
				Region oldClip = null;
				if (HasClip)
				{
					oldClip = pe.Graphics.Clip;
					pe.Graphics.SetClip(ClipRect, System.Drawing.Drawing2D.CombineMode.Intersect);
				}

				for (int i = 0; i < Areas.Length; ++i)
				{
					// Width and Height minus one keep the outline inside the area, because
					// DrawRectangle covers one extra pixel on the right and bottom.
					pe.Graphics.DrawRectangle(Pens.Black, Areas[i].Left,Areas[i].Top,Areas[i].Width - 1 ,Areas[i].Height - 1);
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
		
		public override ToolStripItem Item
		{
			get
			{
				return _item;
			}
		}
		
		public override string DropDownFormCaption
		{
			get
			{
				return _item.Site != null ? _item.Site.Name : _item.GetType().Name;
			}
		}
	}
}
