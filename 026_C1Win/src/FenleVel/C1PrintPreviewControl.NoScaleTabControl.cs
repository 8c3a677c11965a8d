/*
 * Tab control for the navigation pane that passes scaling on to the base only when every bound is
 * specified and ignores partial scaling requests.
 */
using System.Windows.Forms;
using System.Drawing;

namespace C1.Win.FenleVel
{
	public partial class C1PrintPreviewControl
	{
		internal class NoScaleTabControl : TabControl
		{
			protected override void ScaleControl(System.Drawing.SizeF factor, System.Windows.Forms.BoundsSpecified specified)
			{
				if (specified == System.Windows.Forms.BoundsSpecified.All)
				{
					base.ScaleControl(factor, specified);
				}
			}
		}
	}
}
