namespace C1.Win.Input.Pickers.Styles
{
    using C1.Framework;
    using C1.Win.Input.Styles;
    using C1.Win.Themes;

    /// <summary>
    /// Lets you get or set style for the PickerEditorStyle.
    /// </summary>
    public class PickerEditorStyle : TextBoxStyles
    { }
}
