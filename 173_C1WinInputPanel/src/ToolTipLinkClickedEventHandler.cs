namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputLabel.ToolTipLinkClicked"/> event.
    /// </summary>
    public delegate void ToolTipLinkClickedEventHandler(object sender, ToolTipLinkClickedEventArgs e);
}
