using System;

namespace C1.Win.Input
{
    /// <summary>
    /// Provides data for the <see cref="SplitButton.ItemClicked"/> event.
    /// </summary>
    public class ItemClickedEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ItemClickedEventArgs"/> class.
        /// </summary>
        /// <param name="clickedItem">The SplitButtonItem that the user clicked.</param>
        public ItemClickedEventArgs(SplitButtonItem clickedItem)
        {
            // The clicked item, stored as given, including null.
            ClickedItem = clickedItem;
        }

        /// <summary>
        /// Gets the SplitButtonItem that the user clicked.
        /// </summary>
        public SplitButtonItem ClickedItem { get; }
    }
}
