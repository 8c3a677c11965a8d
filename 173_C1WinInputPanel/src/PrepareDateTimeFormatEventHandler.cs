namespace C1.Win.InputPanel
{
    /// <summary>
    /// Represents the method that will handle the <see cref="IInputDateTimePicker.PrepareDateFormat"/> and <see cref="IInputDateTimePicker.PrepareTimeFormat"/> event.
    /// </summary>
    public delegate void PrepareDateTimeFormatEventHandler(object sender, PrepareDateTimeFormatEventArgs e);
}
