/*
 * Exposes the base chart library's hatch style editor in this namespace for Style.HatchStyle.
 */
using System.Windows.Forms;
using C1.Util.Localization;
using System.Drawing.Design;

namespace C1.Win.C1Chart3D
{
	/// <summary>
	/// Internal usage only.
	/// </summary>
	class HatchStyleEditor : C1.Win.C1ChartBase.HatchStyleEditor
	{
		public HatchStyleEditor() : base()
		{
		}
	}
}
