/*
 * Adds visibility, disposal, focused-control and form lookups to the dropdown control and dropdown
 * owner contracts.
 */
namespace C1.Win.Input.Utils
{
    internal interface IAutoOpenTimerHolder : C1.Win.Input.Base.IDropDownControlBase, C1.Framework.IDropDownOwner
    {
        bool Visible { get; }
        bool IsDisposed { get; }
        System.Windows.Forms.Control GetFocusedControl();
        System.Windows.Forms.Form FindForm();
    }
}
