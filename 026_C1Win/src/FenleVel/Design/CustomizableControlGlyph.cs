/*
 * Glyph base that covers one whole control. GetAreas returns the control's full client-size
 * rectangle in adorner-window coordinates, or null when the control is missing or hidden. The
 * inherited frame is not painted while the control is the primary selection, unless the
 * constructor found that the control sits inside a parent preview control.
 */
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.FenleVel.Design
{
	/// <summary>
	/// The Base Glyph class for PrintPreivewControl
	/// </summary>
	internal abstract class CustomizableControlGlyph : CustomizableAreaGlyph
	{
		public CustomizableControlGlyph(FenleVelDesignerBase designer, GlyphManager manager)
			: base(designer, manager)
		{
			_insidePreviewControl = (Util.GetParentPreviewControl(Control) != null);
		}

		#region Glyph protected overrides

		protected override void InternalPaint(System.Windows.Forms.PaintEventArgs pe)
		{
			if (_insidePreviewControl || Designer.SelectionService == null || !(Designer.SelectionService.PrimarySelection == Control))
				base.InternalPaint(pe);
		}

		protected override Rectangle[] GetAreas()
		{
			if (Control == null || !Control.Visible)
				return null;
			return new Rectangle[]{ControlToAdornerWindow(new Rectangle(Point.Empty, Control.Size))};

		}

		#endregion

		#region	Protected members

		bool _insidePreviewControl;

		#endregion		
	
	}
}
