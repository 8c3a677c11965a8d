using System;

namespace C1.Win.InputPanel
{
    /// <summary>
    /// Specifies the different parts of input navigator.
    /// </summary>
    [Flags]
    public enum InputNavigatorItems
    {
        /// <summary>
		/// No items will be drawn.
        /// </summary>
        None = 0x000,
        /// <summary>
		/// The “MoveFirst” button.
        /// </summary>
        MoveFirstButton = 0x001,
        /// <summary>
		/// The “MovePrevious” button.
        /// </summary>
        MovePreviousButton = 0x002,
        /// <summary>
        /// The number position text box.
        /// </summary>
        PositionInputBox = 0x004,
        /// <summary>
        /// The label with the number of items.
        /// </summary>
        CountLabel = 0x008,
        /// <summary>
		/// The “MoveNext” button.
        /// </summary>
        MoveNextButton = 0x010,
        /// <summary>
		/// The “MoveLast” button.
        /// </summary>
        MoveLastButton = 0x020,
        /// <summary>
		/// The “AddNew” button.
        /// </summary>
        AddNewButton = 0x040,
        /// <summary>
		/// The “Delete” button.
        /// </summary>
        DeleteButton = 0x080,
        /// <summary>
		/// The “Apply” button.
        /// </summary>
        ApplyButton = 0x100,
        /// <summary>
		/// The “Cancel” button.
        /// </summary>
        CancelButton = 0x200,
        /// <summary>
        /// All parts of navigator.
        /// </summary>
        All = MoveFirstButton | MovePreviousButton | PositionInputBox | CountLabel | MoveNextButton | MoveLastButton | AddNewButton | DeleteButton | ApplyButton | CancelButton
    }
}
