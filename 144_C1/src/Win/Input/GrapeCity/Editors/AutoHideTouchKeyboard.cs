/*
 * Touch keyboard choices: none, auto-hide, or hide and then reshow.
 */
namespace C1.Win.Input.GrapeCity.Editors
{
    internal enum AutoHideTouchKeyboard
    {
        None,
        AutoHide,
        HideAndReshow
    }
}
