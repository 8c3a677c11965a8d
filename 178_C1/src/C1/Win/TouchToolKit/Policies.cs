/*
 * A catch-all policy for any Control using every ZoomPolicy default, and an abstract policy that
 * keeps a control's font out of zooming.
 */
namespace C1.Win.TouchToolKit
{
	using System;
	using System.Collections.Generic;
	using System.Drawing;
	using System.Drawing.Design;
	using System.Windows.Forms;
	using System.Drawing.Drawing2D;

	#region NoZoom

	internal class GenericZoomPolicy : ZoomPolicy
	{
		public override Type TargetType
		{
			get { return typeof(Control); }
		}
	}

	public abstract class NoZoomFontZoomPolicy : ZoomPolicy
	{
		private Dictionary<Control, Font> fonts = new Dictionary<Control, Font>();

		protected NoZoomFontZoomPolicy()
		{
		}

		public override void ZoomFont(Control control, ZoomFontInfo infos)
		{
		}

		public override void Initialize(Control control)
		{
			// The original font is kept for Terminate, and the control gets its own copy to hold
			// while the rest is zoomed; each Initialize needs one Terminate, as the dictionary
			// throws on a repeated add or a missing key.
			fonts.Add(control, control.Font);
			control.Font = control.Font.Clone() as Font;
			base.Initialize(control);
		}

		public override void Terminate(Control control)
		{
			control.Font = fonts[control];
			fonts.Remove(control);
			base.Terminate(control);
		}
	}

	#endregion NoZoom
}
