/*
 * Describes one change that the adapter reports to the grid. Instances come only from the static
 * Create methods, because the constructor and every setter are private, so the object is read-only
 * from outside. Each factory sets Action and fills only the index and count fields that fit that
 * action; the rest stay at zero or false. For example, a Reset change carries no indices, while a
 * Dimension change names exactly one item.
 */
using System;

#nullable enable
namespace C1.WinUI.Grid
{
    /// <summary>
    /// Represents change notification from the adapter to the grid.
    /// </summary>
    public class GridControlAdapterNotifyChange
    {
        /// <summary>
        /// Private so that instances can only be built by the factories below, which keep Action
        /// consistent with the fields they fill.
        /// </summary>
        private GridControlAdapterNotifyChange()
        {
        }

        /// <summary>
        /// Gets the action.
        /// </summary>
        public GridControlAdapterNotifyChangeAction Action { get; private set; }

        /// <summary>
        /// Gets the new visibility state of items.
        /// </summary>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Determines whether the change should be animated into view.
        /// </summary>
        public bool IsAnimated { get; private set; }

        /// <summary>
        /// Gets the new items count.
        /// </summary>
        public int NewItemsCount { get; private set; }

        /// <summary>
        /// Gets the new starting index.
        /// </summary>
        public int NewStartingIndex { get; private set; }

        /// <summary>
        /// Gets the old items count.
        /// </summary>
        public int OldItemsCount { get; private set; }

        /// <summary>
        /// Gets the old starting index.
        /// </summary>
        public int OldStartingIndex { get; private set; }

        /// <summary>
        /// Fills only the New fields and leaves the Old fields at zero. For example,
        /// CreateAddChange(5, 3, true) describes items 5 to 7 being inserted.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateAddChange(int newStartingIndex, int count, bool isAnimated) =>
            new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Add,
                IsAnimated = isAnimated,
                NewStartingIndex = newStartingIndex,
                NewItemsCount = count
            };

        /// <summary>
        /// Mirror of the add case: only the Old fields are set, so NewStartingIndex and
        /// NewItemsCount read as zero.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateRemoveChange(int oldStartingIndex, int count, bool isAnimated) =>
            new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Remove,
                IsAnimated = isAnimated,
                OldStartingIndex = oldStartingIndex,
                OldItemsCount = count
            };

        /// <summary>
        /// Uses one index for both the old and new starts, so the block stays in place while its
        /// size may change, e.g. 2 old items becoming 4 new ones at index 10. IsAnimated is never
        /// set here and stays false.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateReplaceChange(int startingIndex, int oldItemsCount, int newItemsCount) =>
            new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Replace,
                OldStartingIndex = startingIndex,
                NewStartingIndex = startingIndex,
                OldItemsCount = oldItemsCount,
                NewItemsCount = newItemsCount
            };

        /// <summary>
        /// Writes the same count on both sides because a move changes only the position of the
        /// items, not their number.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateMoveChange(int oldStartingIndex, int newStartingIndex, int count, bool isAnimated) =>
            new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Move,
                IsAnimated = isAnimated,
                OldStartingIndex = oldStartingIndex,
                NewStartingIndex = newStartingIndex,
                OldItemsCount = count,
                NewItemsCount = count
            };

        /// <summary>
        /// Carries only the action; every index and count stays zero, so a consumer cannot use them
        /// to limit the update.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateResetChange() =>
            new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Reset
            };

        /// <summary>
        /// Stores the affected block in the New fields together with the target IsVisible state;
        /// the Old fields stay zero.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateVisibilityChange(int startingIndex, int count, bool isVisible, bool isAnimated) =>
            new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Visibility,
                IsAnimated = isAnimated,
                IsVisible = isVisible,
                NewStartingIndex = startingIndex,
                NewItemsCount = count
            };

        /// <summary>
        /// Always covers exactly one item at the given index. GridControlEditHandler.FinishEditing
        /// passes one to OnRowsChanged for the row that was just edited.
        /// </summary>
        public static GridControlAdapterNotifyChange CreateDimensionChange(int index) =>
            new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Dimension,
                NewStartingIndex = index,
                NewItemsCount = 1
            };
    }
}
