using System;
using System.Windows.Documents;
using System.Windows.Input;
using C1.ExpressionEditor.Engine;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Represents the method that will handle the events of the <see cref="ExpressionTextBox"/> class,
    /// that provides data related to element in expression with UI surface location (position in pixels on the screen).
    /// </summary>
    /// <param name="sender">The event source.</param>
    /// <param name="e">Data for the event.</param>
    public delegate void WordLocationEventHandler(object sender, WordLocationEventArgs e);

    /// <summary>
    /// Represents the method that will handle the events of the <see cref="ExpressionTextBox"/> class,
    /// that provides data related to element in expression.
    /// </summary>
    /// <param name="sender">The event source.</param>
    /// <param name="e">Data for the event.</param>
    public delegate void WordEventHandler(object sender, WordEventArgs e);

    /// <summary>
    /// Represents all categories supported by the expression editor.
    /// </summary>
    public enum CategoryType
    {
        /// <summary>
        /// None.
        /// </summary>
        None = 0,

        /// <summary>
        /// Field item.
        /// </summary>
        Field = 1 << 1,

        /// <summary>
        /// Constant item.
        /// </summary>
        Constant = 1 << 2,

        /// <summary>
        /// Operator item.
        /// </summary>
        Operator = 1 << 3,

        /// <summary>
        /// Aggregate functions item.
        /// </summary>
        AggregateFuncs = 1 << 4,

        /// <summary>
        /// Text functions item.
        /// </summary>
        TextFuncs = 1 << 5,

        /// <summary>
        /// Datetime functions item.
        /// </summary>
        DateTimeFuncs = 1 << 6,

        /// <summary>
        /// Logical functions item.
        /// </summary>
        LogicalFuncs = 1 << 7,

        /// <summary>
        /// Math functions item.
        /// </summary>
        MathFuncs = 1 << 8,

        /// <summary>
        /// Convert functions item.
        /// </summary>
        ConvertFuncs = 1 << 9,

        /// <summary>
        /// All categories.
        /// </summary>
        Functions = Field | Constant | Operator | AggregateFuncs | TextFuncs | DateTimeFuncs | LogicalFuncs | MathFuncs | ConvertFuncs
    }

    /// <summary>
    /// Text editor contract the expression editor works through, covering text, caret, hover events
    /// and description tool tips.
    /// </summary>
    internal interface IExpressionTextEditor
    {
        string Text { get; set; }
        /// <summary>
        /// Caret position is a WPF text pointer into the document rather than a character index.
        /// </summary>
        TextPointer CaretPosition { get; set; }

        event KeyEventHandler KeyDown;
        /// <summary>
        /// Raised when the mouse enters a word, carrying its on-screen position so a tool tip can
        /// be placed there.
        /// </summary>
        event WordLocationEventHandler WordMouseEnter;
        /// <summary>
        /// Carries no word data; the handler is expected to hide whatever the matching enter event
        /// showed.
        /// </summary>
        event EventHandler WordMouseLeave;

        /// <summary>
        /// Coordinates are screen positions in pixels, matching the location reported by the word
        /// enter event.
        /// </summary>
        void ShowDescriptionToolTip(ExpressionItem item, double x, double y);
        /// <summary>
        /// The overload with an argument number lets the tool tip single out one function argument,
        /// such as the one under the caret.
        /// </summary>
        void ShowDescriptionToolTip(ExpressionItem item, double x, double y, int argNum);
        void HideDescriptionToolTip();
    }
}
