/*
 * Designer glyph over the top toolstrip panel of the print preview control, showing a toolstrip
 * status text. It has no area when the designer's control is not a C1PrintPreviewControl or the
 * top panel is hidden.
 */
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.Drawing;

namespace C1.Win.FenleVel.Design
{
	internal class ToolBarPanelGlyph : DesignerAreaGlyph
	{
		#region Ctor
		public ToolBarPanelGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
		}
		#endregion

		#region Control
		/// <summary>
		/// Null when there is no designer or its control is of another type.
		/// </summary>
		public C1PrintPreviewControl Control
		{
			get
			{
				return Designer == null ? null : Designer.Control as C1PrintPreviewControl;
			}
		}
		#endregion

		#region Public
		public override string StatusText
		{
			get
			{
				return C1.Win.FenleVel.Design.DesignStrings.PrintPreviewControl.ToolStripStatus;
			}
		}
		#endregion

		protected override Rectangle[] GetAreas()
		{
			if (Control == null)
				return null;
			if (!this.Control.TopToolStripPanelVisible)
				return null;

			// The panel's bounds go to screen coordinates, then to the control's client space,
			// then to adorner window coordinates.
			Rectangle rcRet = ControlToAdornerWindow(Control.RectangleToClient(
				Control.TopToolStripPanel.RectangleToScreen(
				new Rectangle(Point.Empty, Control.TopToolStripPanel.Size))));

			return new Rectangle[] { rcRet };
		}
	}
}
