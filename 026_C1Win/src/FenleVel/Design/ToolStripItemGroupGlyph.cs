/*
 * Glyph that outlines a group of toolbar items as one rectangle; the constructor adds a
 * ToolStripItemInGroupGlyph child for each item. GetAreas takes the union of the visible items'
 * bounds, converts it through the first item's owning ToolStrip to adorner-window coordinates, and
 * returns null when no item is visible. PreviewAction is the first item's flag, or None for an
 * empty group.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace C1.Win.FenleVel.Design
{
    internal class ToolStripItemGroupGlyph : DesignerAreaGlyph
	{
		private C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo[] _items;

		public ToolStripItemGroupGlyph(FenleVelDesignerBase designer, GlyphManager manager, C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo[] items)
			: base(designer, manager)
		{
			_items = items;
			foreach (C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo i in _items)
			{
				Children.Add(new ToolStripItemInGroupGlyph(this.Designer, this.Manager, i));
			}
		}


		#region Glyph protected overrides

		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			int left = int.MaxValue;
			int top = int.MaxValue;
			int right = int.MinValue;
			int bottom = int.MinValue;

			foreach(C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo i in _items)
			{
				if (i.Item.Visible)
				{
					left   = Math.Min(left,   i.Item.Bounds.Left);
					top    = Math.Min(top,    i.Item.Bounds.Top);
					right  = Math.Max(right,  i.Item.Bounds.Right);
					bottom = Math.Max(bottom, i.Item.Bounds.Bottom);
				}
			}
			
			// A left still at int.MaxValue means no item was visible. For example, items spanning
			// 10..30 and 32..55 horizontally yield a single rectangle from 10 to 55.
			if (left == int.MaxValue)
				return null;

			Rectangle r = ControlToAdornerWindow(Control.RectangleToClient(_items[0].Item.Owner.RectangleToScreen(
				Rectangle.FromLTRB(left, top, right, bottom))));
			return new Rectangle[] { r };
		}

		#endregion

		public FenleVelActionFlags PreviewAction
		{
			get
			{
				return _items.Length > 0 ? _items[0].PreviewAction : FenleVelActionFlags.None;
			}
		}

		public C1PrintPreviewControl.PreviewToolBar.ToolStripItemInfo[] Items
		{
			get
			{
				return _items;
			}
		}
	}
}
