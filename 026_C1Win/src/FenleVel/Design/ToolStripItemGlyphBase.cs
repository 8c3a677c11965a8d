/*
 * Abstract base for glyphs that sit on a single ToolStripItem. Subclasses supply the Item and a
 * caption, and the caption also fills the status text. The area is the item's bounds, carried from
 * its owning ToolStrip to the screen, then to the control's client area and the adorner window;
 * there is no area while the item is missing or hidden. The floatie is placed just below the area,
 * 2 pixels in from its left edge, at full opacity. By default, visibility edits go to Item.Visible
 * and nothing can be reset.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;

namespace C1.Win.FenleVel.Design
{
	internal abstract class ToolStripItemGlyphBase : PreviewGlyphBase
	{
		#region TollbarGlyph overridables

		public virtual void Reset()
		{ }

		public virtual bool AllowResetToDefault
		{
			get
			{
				return false;
			}
		}

		public virtual bool ItemVisible
		{
			get
			{
				return Item.Visible;
			}
			set
			{
				try
				{
					using (Designer.CreateChangePropertySection(this.Item, "Visible", null))
					{
						Item.Visible = value;
					}
				}
				catch (Exception e)
				{
					MessageBox.Show(e.Message);
				}
			}
		}
		#endregion

		#region TollbarGlyph properties

		public abstract string DropDownFormCaption
		{
			get;
		}

		public abstract ToolStripItem Item
		{
			get;
		}
		#endregion

		#region GlyphBase overrides

		protected override Point FloatiePosition
		{
			get
			{
				if (!HasAreas)
					return Point.Empty;

				int i = this.LastArea >= 0 ? this.LastArea : 0;
				Rectangle rect = this.Areas[i];
				// Bottom - 1 puts the floatie's top on the area's last pixel row. For example, an
				// area of (20, 5, 24, 22) gives (22, 26) before conversion to screen coordinates.
				Point p = new Point(rect.Left + GlyphUtil.c_ButtonImageSpacing, rect.Bottom - 1);
				p = AdornerWindowToScreen(p);
				return p;
			}
		}

		protected override double FloatieOpacity
		{
			get
			{
				return 1.0;
			}
		}

		#endregion

		#region GlyphBaseMembers
		public ToolStripItemGlyphBase(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}

		public override string StatusText
		{
			get
			{
				return string.Format(DesignStrings.PrintPreviewControl.ToolStripItemStatusFmt, DropDownFormCaption);
			}
		}
		#endregion

		#region Areas etc
		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			if (Item == null || !Item.Visible)
				return null;
			Rectangle r = ControlToAdornerWindow(Control.RectangleToClient(Item.Owner.RectangleToScreen(Item.Bounds)));
			return new Rectangle[] { r };
        }
        #endregion
	}
}
