namespace C1.Win.FlexPivot
{
    /// <summary>
    /// Handles the check-state change of an item of the pivot list boxes.
    /// </summary>
    internal delegate void C1ItemCheckEventHandler(object sender, C1ItemCheckEventArgs e);
}
