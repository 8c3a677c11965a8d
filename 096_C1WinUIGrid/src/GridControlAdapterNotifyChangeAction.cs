namespace C1.WinUI.Grid
{
    /// <summary>
    /// Describes the action that caused the <see cref="GridControlAdapter.Notify"/> event to occur.
    /// </summary>
    public enum GridControlAdapterNotifyChangeAction
    {
        /// <summary>
        /// An item has been added to the list.
        /// </summary>
        Add,
        /// <summary>
        /// An item has been removed from the list.
        /// </summary>
        Remove,
        /// <summary>
        /// An item in the list has been replaced with a different item. This may mean that an item itself has changed.
        /// </summary>
        Replace,
        /// <summary>
        /// An item in the list has been repositioned to a different index.
        /// </summary>
        Move,
        /// <summary>
        /// Several actions have occurred at once (such as when the entire list is refreshed).
        /// </summary>
        Reset,
        /// <summary>
        /// Rows or columns have been hidden or shown.
        /// </summary>
        Visibility,
        /// <summary>
        /// Rows or columns height or width have been changed.
        /// </summary>
        Dimension
    }
}
