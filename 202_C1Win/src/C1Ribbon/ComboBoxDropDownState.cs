/*
 * Combo box drop-down states, with a distinct state for a hot editor.
 */
namespace C1.Win.C1Ribbon
{
    internal enum ComboBoxDropDownState
    {
        Normal,
        Hot,
        EditorHot,
        Pressed,
        Disabled
    }
}
