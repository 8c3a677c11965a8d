/*
 * Covers the whole client rectangle of the preview pane with a single adorner-window area.
 * FenleVelPaneDesigner adds it before the more specific pane glyphs.
 */
using C1.Util.Design.Floaties;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Design;
using System.ComponentModel.Design;

namespace C1.Win.FenleVel.Design
{
	internal class PreviewPaneGlyph : GlyphBase
	{
		public PreviewPaneGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{

		}

		protected override Rectangle[] GetAreas()
		{
			// NOTE: use whole client rect
			if (Control == null) return null;
			return new Rectangle[] { ControlToAdornerWindow(Control.ClientRectangle) };
		}
	}
}
