/*
 * A plain bag of fields with no logic besides Assign, which copies every field from another
 * instance so that one object can take over another's state.
 */
using System.Drawing;

namespace C1.Win.Layout
{
    /// <summary>
    /// Holds variables, references.
    /// </summary>
    class UtilVars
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

        /// <summary>
        /// Copies all ten fields by plain assignment, so reference fields then point to the same
        /// objects in both instances; returns this.
        /// </summary>
        internal UtilVars Assign(UtilVars src)
        {
            DraggedPanel = src.DraggedPanel;
            LMouse = src.LMouse;
            LastRect = src.LastRect;
            CurrDragType = src.CurrDragType;
            LastMouse = src.LastMouse;
            PrevMouse = src.PrevMouse;
            DraggedItemContainer = src.DraggedItemContainer;
            DraggedId = src.DraggedId;
            DragOrigin = src.DragOrigin;
            CurrentInstance = src.CurrentInstance;
            return this;
        }
    }
}
