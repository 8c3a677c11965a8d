/*
 * Holds the drag state of a layout control: the drag panel, mouse flag, last rectangle, drag type,
 * mouse points, dragged container and id, and the origin and current layouts. Assign copies all
 * ten fields from another instance and returns this instance.
 */
using System.Drawing;

namespace C1.Win.Layout
{
	internal class UtilVars
	{
		internal DragPanel DraggedPanel;
		internal bool LMouse;
		internal Rectangle LastRect;
		internal DragType CurrDragType;
		internal Point LastMouse;
		internal Point PrevMouse;
		internal object DraggedItemContainer;
		internal string DraggedId;
		internal C1DashboardLayout DragOrigin;
		internal C1DashboardLayout CurrentInstance;

		internal UtilVars Assign(UtilVars src)
		{
			this.DraggedPanel = src.DraggedPanel;
			this.LMouse = src.LMouse;
			this.LastRect = src.LastRect;
			this.CurrDragType = src.CurrDragType;
			this.LastMouse = src.LastMouse;
			this.PrevMouse = src.PrevMouse;
			this.DraggedItemContainer = src.DraggedItemContainer;
			this.DraggedId = src.DraggedId;
			this.DragOrigin = src.DragOrigin;
			this.CurrentInstance = src.CurrentInstance;
			return this;
		}
	}
}
