namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputNumberBox.PrepareNumberFormat"/> event.
    /// </summary>
    public delegate void PrepareNumberFormatEventHandler(object sender, PrepareNumberFormatEventArgs e);
}
