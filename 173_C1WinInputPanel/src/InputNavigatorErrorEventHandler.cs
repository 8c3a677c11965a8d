namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputNavigator.NavigatorError"/> event.
    /// </summary>
    public delegate void InputNavigatorErrorEventHandler(object sender, InputNavigatorErrorEventArgs e);
}
