/*
 * Outlines the ribbon's config toolbar while the designer hovers an item inside it.
 * SelectionUpdated derives a proposed toolbar from the ServiceHolder's hover item and calls
 * UpdateStayMoment when the proposal changes. UpdateCurrent later makes the proposal current,
 * invalidating the previous and new rectangles. Paint draws the group glyph image into the stored
 * rectangle unless a drag is underway.
 */
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.Windows.Forms;

namespace C1.Win.C1Ribbon.Design
{
	internal class ConfigToolBarGlyph : Glyph
	{
		private ServiceHolder _sh;
		private RibbonConfigToolBar _proposed, _current;
		private Rectangle _rect = Rectangle.Empty;

		public ConfigToolBarGlyph(ServiceHolder sh)
			: base(null)
		{
			_sh = sh;
			_sh.ConfigToolBarGlyph = this;
		}

		internal RibbonConfigToolBar Current
		{
			get { return _current; }
		}

		public override Rectangle Bounds
		{
			get { return _rect; }
		}

		internal void SelectionUpdated()
		{
			IRibbonItem item = null;

			// Only an item hovered inside is considered: its owner, or failing that the owner's
			// owner, must be the RibbonConfigToolBar, so a button in a container in the toolbar
			// still matches.
			if ((_sh.Hovering != null) && (_sh.SelectionHoverInfo == SelectionHoverInfo.Inside))
			{
				// use owner only if it is the config toolbar
				item = _sh.Hovering.Owner;

				// climb up one more level of the hierarchy
				if (item != null && !(item is RibbonConfigToolBar))
				{
					item = item.Owner;

					if (!(item is RibbonConfigToolBar))
						item = null;
				}
			}
			if (item != _proposed)
			{
				_proposed = (RibbonConfigToolBar)item;
				_sh.UpdateStayMoment();
			}
		}

		internal void UpdateCurrent()
		{
			if (_proposed != _current)
			{
				// refresh areas
				RibbonConfigToolBar oldOne = _current;
				_current = _proposed;
				// Invalidating before _rect is overwritten erases the outline of the toolbar that
				// was current.
				if (oldOne != null)
					_sh.Invalidate(_rect);
				if (_current == null)
					_rect = Rectangle.Empty;
				else
				{
					_rect = _sh.GetConfigToolBarGlyphRect(_current, true);
					_sh.Invalidate(_rect);
				}
			}
		}

		public override void Paint(PaintEventArgs pe)
		{
			if (_sh.DragMode) return;
			Rectangle newRect = _rect;
			if (_current != null && newRect.IntersectsWith(pe.ClipRectangle))
				pe.Graphics.DrawImage(ImageUtil.GroupGlyph, newRect);
		}

		public override Cursor GetHitTest(Point p)
		{
			// Returning null keeps the glyph out of hit testing.
			return null;
		}
	}
}
