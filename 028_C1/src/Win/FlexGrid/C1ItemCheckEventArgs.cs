using System;
using System.Windows.Forms;

namespace C1.Win.FlexGrid
{
    /// <summary>
    /// Arguments to the <see cref="C1ListBox.ItemCheck"/> event.
    /// </summary>
    internal class C1ItemCheckEventArgs : EventArgs
    {
        /// <summary>
        /// Gets the previous state of the item currently being checked.
        /// </summary>
        public readonly CheckState CurrentValue;
        /// <summary>
        /// Gets the new state of the item currently being checked.
        /// </summary>
        public readonly CheckState NewValue;
        /// <summary>
        /// Gets the zero-based index of the item to change.
        /// </summary>
        public readonly int Index;

        /// <summary>
        /// Initializes a new instance of the <see cref="C1ItemCheckEventArgs"/> class. 
        /// </summary>
        /// <param name="index">The index of the first item checked.</param>
        /// <param name="currentValue">One of the <see cref="CheckState"/> values, 
        /// representing the current check state of the item being checked.</param>
        /// <param name="newValue">One of the <see cref="CheckState"/> values representing the new check state 
        /// of the item being checked.</param>
        public C1ItemCheckEventArgs(int index, CheckState currentValue, CheckState newValue)
        {
            // CurrentValue is the state before the change and NewValue the state after, as passed
            // by SetItemCheckState.
            Index = index;
            CurrentValue = currentValue;
            NewValue = newValue;
        }
    }
}
