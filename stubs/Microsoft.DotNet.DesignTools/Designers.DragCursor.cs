// Stand-in members of the out-of-process WinForms designer SDK that the sizer's design server (part 004)
// calls, which NuGet does not serve: the drag notifications with the modifier keys held (by default the same
// as those without), the cursor request, and the parent designer's design-surface grid switch.
using System.Windows.Forms;

namespace Microsoft.DotNet.DesignTools.Designers
{
    public partial class ControlDesigner
    {
        protected internal virtual void OnMouseDragBegin(int x, int y, Keys modifierKeys) => OnMouseDragBegin(x, y);

        protected internal virtual void OnMouseDragEnd(bool cancel, Keys modifierKeys) => OnMouseDragEnd(cancel);

        /// <summary>Called when the mouse is over the control on the design surface, to set the cursor.</summary>
        protected virtual void OnSetCursor() { }
    }

    public partial class ParentControlDesigner
    {
        /// <summary>Whether the design surface draws its positioning grid on the control.</summary>
        protected virtual bool DrawGrid { get; set; } = true;
    }
}
