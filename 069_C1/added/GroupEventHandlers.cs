namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Handles a mouse event on a group of the group panel.
    /// </summary>
    internal delegate void GroupMouseEventHandler(object sender, GroupMouseEventArgs e);

    /// <summary>
    /// Handles a change of the group panel's groups.
    /// </summary>
    internal delegate void GroupUpdatedEventHandler(object sender, GroupUpdatedEventArgs e);
}
