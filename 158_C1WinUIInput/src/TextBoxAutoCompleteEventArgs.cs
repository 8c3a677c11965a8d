using C1.WinUI.Core;

namespace C1.WinUI.Input
{
    /// <summary>
    /// Asynchronous changing event description.
    /// </summary>
    public class TextBoxAutoCompleteEventArgs : AsyncEventArgs
    {
        #region Ctor

        /// <summary>
        /// Initialize new event description.
        /// </summary>
        /// <param name="text">Text value.</param>
        internal TextBoxAutoCompleteEventArgs(string text)
        {
            // Handlers may replace Text; the replacement is written back to the box when the event
            // completes.
            this.Text = text;
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets text content.
        /// </summary>
        public string Text { get; set; }
        
        /// <summary>
        /// Gets the string that should appear after the end of the TextBox value.
        /// This is the string that will be replaced if the user inputs more text.
        /// </summary>
        public string AutoComplete { get; set; }
        #endregion //Properties
    }
}
