/*
 * Design-time mouse behavior for the gauge: a left-button press while the gauge is not selected
 * makes the selection service select the gauge, then the base behavior handles the press as usual.
 */
using System.Windows.Forms;
using System.Windows.Forms.Design.Behavior;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace C1.Win.Gauge.Design
{
	internal class C1GaugeBehavior : Behavior
	{
		private ServiceHolder _sh;

		public C1GaugeBehavior(ServiceHolder sh)
		{
			_sh = sh;
		}

		public override bool OnMouseDown(Glyph g, MouseButtons button, Point mouseLoc)
		{
			if ((_sh.ControlSelected == false) && ((button & MouseButtons.Left) == MouseButtons.Left))
			{
				_sh.SelectionService.SetSelectedComponents(new IComponent[] { _sh.C1Gauge }, SelectionTypes.Auto);
			}
			return base.OnMouseDown(g, button, mouseLoc);
		}
	}
}
