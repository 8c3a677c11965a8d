namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputNavigator.NavigatorButtonClicked"/> event.
    /// </summary>
    public delegate void InputNavigatorClickEventHandler(object sender, InputNavigatorClickEventArgs e);
}
