using System.ComponentModel;
using C1.Framework;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="ButtonBase.TooltipShowing"/> event.
    /// </summary>
    /// <preliminary/>
    public class TooltipShowingEventArgs : CancelEventArgs
    {
        /// <summary>
        /// value defaults to null when the element carries no value; Cancel, inherited from
        /// CancelEventArgs, suppresses the tooltip.
        /// </summary>
        internal TooltipShowingEventArgs(string name, string text, object value = null)
        {
            Name = name;
            ToolTip = text;
            Value = value;
        }

        /// <summary>
        /// Gets the value of the clicked element, or <see cref="C1NumericBox.Value"/> when a value label is clicked.
        /// </summary>
        public object Value { get; }

        /// <summary>
        /// Gets or sets the tooltip for the element being shown.
        /// </summary>
        public string ToolTip { get; set; }

        /// <summary>
        /// Gets the name of the element being shown for.
        /// </summary>
        public string Name { get; }
    }
}
