namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputPanel.ContextMenuShowing"/> event.
    /// </summary>
    public delegate void ContextMenuShowingEventHandler(object sender, ContextMenuShowingEventArgs e);
}
