using System.ComponentModel;
using C1.Framework;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for <see cref="DropDownBox.UpDownButtonClick"/> event.
    /// </summary>
    /// <preliminary/>
    public class UpDownButtonClickEventArgs : HandledEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpDownButtonClickEventArgs"/> class.
        /// </summary>
        /// <param name="delta">An integral value indicating the direction <see cref="DropDownBox.SelectedIndex"/> of the drop-down will be incremented by.</param>
        /// <param name="handled">true if the button click is handled; otherwise, false.</param>
        /// <example>
        /// <para>This example behaves like spin button in NumericInput by increasing or decreasing the SelectedIndex by a custom value.</para>
        /// <code lang="CS" source="..\ControlExplorer\Input\DropDownBox\DropDownBox_UpDownButtonClick.cs"/>
        /// </example>
        public UpDownButtonClickEventArgs(int delta, bool handled = false) : base(handled)
        {
            // Delta is stored as given; the caller is expected to pass 1 or -1. Setting Handled
            // tells the control not to apply its own index change.
            Delta = delta;
        }

        /// <summary>
        /// Gets an integral value indicating the direction <see cref="DropDownBox.SelectedIndex"/> of the drop-down will be incremented by. The possible values are 1 up or -1 down.
        /// </summary>
        public int Delta { get; }
    }
}
