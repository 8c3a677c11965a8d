/*
 * Keeps an auto-scrolled control's scroll offset across a zoom. Initialize records a nonzero
 * AutoScrollPosition and scrolls back to the origin. The zoom calls record a scale factor, and
 * Terminate restores the offset multiplied by it.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.TouchToolKit
{
	public class ScrollableControlZoomPolicy : ControlZoomPolicy
	{
		Dictionary<ScrollableControl, Point> positions = new Dictionary<ScrollableControl, Point>();
		/// <summary>
		/// Whichever of ZoomBounds or ZoomFont ran last sets this value for Terminate.
		/// </summary>
		float factor = 1f;

		public ScrollableControlZoomPolicy()
		{
		}

		public override Type TargetType
		{
			get { return typeof(ScrollableControl); }
		}

		public override void Initialize(Control control)
		{
			ScrollableControl sc = control as ScrollableControl;
			if (sc.AutoScroll && sc.AutoScrollPosition != Point.Empty)
			{
				positions.Add(sc, sc.AutoScrollPosition);
				sc.AutoScrollPosition = Point.Empty;
				factor = 1f;
			}
			base.Initialize(control);
		}

		public override void Terminate(Control control)
		{
			base.Terminate(control);
			ScrollableControl sc = control as ScrollableControl;
			if (positions.ContainsKey(sc))
			{
				Point p = positions[sc];
				// AutoScrollPosition reads back negative but is set with positive values, hence
				// the negation: a saved (-40,-20) with factor 1.5 becomes (60,30).
				sc.AutoScrollPosition = new Point((int)(-p.X * factor), (int)(-p.Y * factor));
				positions.Remove(sc);
			}
		}

		public override void ZoomBounds(Control control, ZoomBoundsInfo infos)
		{
			// Zoom AutoScrollPosition
			factor = infos.TargetFactor / infos.CurrentFactor;
			base.ZoomBounds(control, infos);
		}

		public override void ZoomFont(Control control, ZoomFontInfo infos)
		{
			// Zoom AutoScrollPosition
			factor = infos.DeltaFactor;
			base.ZoomFont(control, infos);
		}
	}
}
