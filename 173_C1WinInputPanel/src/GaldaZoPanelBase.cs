/*
 * Base view for the panel, kept out of the toolbox; its ScrollPosition is hidden from editor
 * listings and can be read but not written.
 */
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
namespace C1.Win.InputPanel
{
	[ToolboxItem(false)]
	public class GaldaZoPanelBase : C1.Framework.XView
	{
		[EditorBrowsable(EditorBrowsableState.Never)]
		public override System.Drawing.Point ScrollPosition
		{
			get
			{
				return base.ScrollPosition;
			}
			set
			{
			}
		}
	}
}
