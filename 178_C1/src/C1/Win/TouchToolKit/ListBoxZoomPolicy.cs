/*
 * Zooms a multi-column ListBox's explicit column width, then zooms bounds through the
 * zoomfactor-aware base policy. A zero width is left alone, and a control that is not a ListBox is
 * skipped entirely, base call included.
 */
using System;
using System.Windows.Forms;

namespace C1.Win.TouchToolKit
{
	public class ListBoxZoomPolicy : ControlZoomPolicy
	{
		public ListBoxZoomPolicy() { }

		public override Type TargetType
		{
			get { return typeof(ListBox); }
		}

		public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
		{
			ListBox lb = control as ListBox;
			if (lb == null)
				return;
			if (lb.MultiColumn && lb.ColumnWidth > 0)
				lb.ColumnWidth = infos.Zoom(lb.ColumnWidth);
			base.ZoomBounds(control, infos);
		}
	}
}
