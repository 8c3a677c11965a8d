namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputNavigator.EditingNavigatorRecord"/> event.
    /// </summary>
    public delegate void InputNavigatorEditingEventHandler(object sender, InputNavigatorEditingEventArgs e);
}
