namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputLabel.LinkClicked"/> event.
    /// </summary>
    public delegate void LinkClickedEventHandler(object sender, LinkClickedEventArgs e);
}
