namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputNumberBox.SpinUpButtonClicked"/> and <see cref="IInputNumberBox.SpinDownButtonClicked"/> events.
    /// </summary>
    public delegate void SpinButtonClickEventHandler(object sender, SpinButtonClickEventArgs e);
}
