/*
 * Glyph that marks one preview toolbar. Its area is the toolbar's ToolStrip rectangle, carried to
 * screen coordinates, then to the control's client space, then to the adorner window. No area is
 * reported when the control is missing or the ToolStrip is hidden.
 */
using System.Drawing;

namespace C1.Win.FenleVel.Design
{
	internal class ToolBarGlyph : GlyphBase
	{
		private C1PrintPreviewControl.PreviewToolBar _toolBar;

		public ToolBarGlyph(FenleVelDesignerBase designer, GlyphManager manager, C1PrintPreviewControl.PreviewToolBar toolBar)
			: base(designer, manager)
		{
			_toolBar = toolBar;
		}

		public C1PrintPreviewControl.PreviewToolBar ToolBar
		{
			get
			{
				return _toolBar;
			}
		}
		#region Glyph protected overrides
		
		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			if (! _toolBar.ToolStrip.Visible)
				return null;
			Rectangle r = this.ControlToAdornerWindow(
				Control.RectangleToClient(_toolBar.ToolStrip.RectangleToScreen(
				new Rectangle(Point.Empty, _toolBar.ToolStrip.Size))));
			return new Rectangle[] { r };
		}

		#endregion
	}
}
