using System;
using System.Collections.Generic;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents a runtime change of the <see cref="C1GridControlAdapter"/>, 
    /// which invoked a full or partial refresh, or otherwise affected the <see cref="C1GridControl"/>.
    /// </summary>
    public class GridControlAdapterNotifyChange
    {
        /// <summary>
        /// Hide default.
        /// </summary>
        private GridControlAdapterNotifyChange() { }

        /// <summary>
        /// Gets the action, which caused this change in the <see cref="C1GridControlAdapter"/>
        /// </summary>
        public GridControlAdapterNotifyChangeAction Action { get; private set; }

        /// <summary>
        /// Gets value indicating whether the change concerns setting the visibility.
        /// </summary>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Gets value indicating whether the change should be animated in the UI if possible.
        /// </summary>
        public bool IsAnimated { get; private set; }

        /// <summary>
        /// Gets value indicating the number of new items when <see cref="GridCollectionAction.Add"/>, <see cref="GridCollectionAction.Replace"/> are fired.
        /// For <see cref="GridCollectionAction.Visibility"/>, returns the number of rows/column to operate.
        /// </summary>
        public int NewItemsCount { get; private set; }

        /// <summary>
        /// Gets value indicating the starting index of the new range when <see cref="GridCollectionAction.Add"/>, <see cref="GridCollectionAction.Replace"/> or <see cref="GridCollectionAction.Move"/> are fired.
        /// For <see cref="GridCollectionAction.Visibility"/>, returns the starting index of rows/column to operate.
        /// </summary>
        public int NewStartingIndex { get; private set; }

        /// <summary>
        /// Gets value indicating the number of old items when <see cref="GridCollectionAction.Remove"/>, <see cref="GridCollectionAction.Replace"/> or <see cref="GridCollectionAction.Move"/> are fired.
        /// </summary>
        public int OldItemsCount { get; private set; }

        /// <summary>
        /// Gets value indicating the starting index of the old range when <see cref="GridCollectionAction.Remove"/>, <see cref="GridCollectionAction.Replace"/> or <see cref="GridCollectionAction.Move"/> are fired.
        /// </summary>
        public int OldStartingIndex { get; private set; }

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlAdapterNotifyChange"/> class that describes an insert change with the specified starting index and number of inserted items.
        /// </summary>
        /// <param name="newStartingIndex">The index at which the inserted items are located.</param>
        /// <param name="count">The number of items being inserted.</param>
        /// <param name="isAnimated">A value indicating whether the UI should animate the change.</param>
        /// <returns>A descriptor of the insert change.</returns>
        public static GridControlAdapterNotifyChange CreateAddChange(int newStartingIndex, int count, bool isAnimated)
        {
            // An add change fills only the New* pair. OldStartingIndex and OldItemsCount stay 0,
            // and IsVisible stays false.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Add,
                IsAnimated = isAnimated,
                NewStartingIndex = newStartingIndex,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlAdapterNotifyChange"/> class that describes a remove change with the specified starting index and number of removed items.
        /// </summary>
        /// <param name="oldStartingIndex">The index at which the removed items are located.</param>
        /// <param name="count">The number of items being removed.</param>
        /// <param name="isAnimated">A value indicating whether the UI should animate the change.</param>
        /// <returns>A descriptor of the remove change.</returns>
        public static GridControlAdapterNotifyChange CreateRemoveChange(int oldStartingIndex, int count, bool isAnimated)
        {
            // A remove change fills only the Old* pair. Code reading NewStartingIndex or
            // NewItemsCount here gets 0.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Remove,
                IsAnimated = isAnimated,
                OldStartingIndex = oldStartingIndex,
                OldItemsCount = count
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlAdapterNotifyChange"/> class that describes a replace change with the specified starting index and number of replaced items.
        /// </summary>
        /// <param name="startingIndex">The index at which the changed items are located.</param>
        /// <param name="oldItemsCount">The number of old items in the replaced range.</param>
        /// <param name="newItemsCount">The number of new items in the replaced range.</param>
        /// <returns>A descriptor of the replace change.</returns>
        public static GridControlAdapterNotifyChange CreateReplaceChange(int startingIndex, int oldItemsCount, int newItemsCount)
        {
            // There is no isAnimated parameter, so a replace change is never animated. Old and new
            // ranges share one start but the counts may differ. For example, start 4, old 2, new 3
            // means items 4-5 are replaced by items 4-6.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Replace,
                OldStartingIndex = startingIndex,
                NewStartingIndex = startingIndex,
                OldItemsCount = oldItemsCount,
                NewItemsCount = newItemsCount
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlAdapterNotifyChange"/> class that describes a move change with the specified starting index and count.
        /// </summary>
        /// <param name="oldStartingIndex">The old index for the moved items.</param>
        /// <param name="newStartingIndex">The new index for the moved item.</param>
        /// <param name="count">The number of moved items (always be the same).</param>
        /// <param name="isAnimated">A value indicating whether the UI should animate the change.</param>
        /// <returns>A descriptor of the move change.</returns>
        public static GridControlAdapterNotifyChange CreateMoveChange(int oldStartingIndex, int newStartingIndex, int count, bool isAnimated)
        {
            // A move neither adds nor removes items, so both counts get the same value. For
            // example, old 2, new 7, count 3 describes items 2-4 ending up at 7-9.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Move,
                IsAnimated = isAnimated,
                OldStartingIndex = oldStartingIndex,
                NewStartingIndex = newStartingIndex,
                OldItemsCount = count,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlAdapterNotifyChange"/> class that describes a reset change.
        /// </summary>
        /// <returns>A descriptor of the reset change.</returns>
        public static GridControlAdapterNotifyChange CreateResetChange()
        {
            // A reset carries no range: every start and count is 0. Consumers must treat it as a
            // full refresh rather than an empty range.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Reset,
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlAdapterNotifyChange"/> class that describes a visibility change with the specified information.
        /// </summary>
        /// <param name="startingIndex">The starting index of items being shown/hidden.</param>
        /// <param name="count">The count of items being shown/hidden.</param>
        /// <param name="isVisible">A value indicating whether the items are visible after the operation.</param>
        /// <param name="isAnimated">A value indicating whether the UI should animate the change.</param>
        /// <returns>A descriptor of the visibility change.</returns>
        public static GridControlAdapterNotifyChange CreateVisibilityChange(int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            // Visibility reuses the New* pair to carry the affected range, and IsVisible says
            // whether that range ends up shown or hidden. The Old* pair stays 0.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Visibility,
                IsAnimated = isAnimated,
                IsVisible = isVisible,
                NewStartingIndex = startingIndex,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Creates a new instance of the <see cref="GridControlAdapterNotifyChange"/> class that describes a dimension change with the specified information.
        /// </summary>
        /// <param name="index">The index of row or column.</param>
        /// <returns>A descriptor of the dimension change.</returns>
        public static GridControlAdapterNotifyChange CreateDimensionChange(int index)
        {
            // A dimension change always covers exactly one row or column (NewItemsCount 1) and is
            // never animated.
            return new GridControlAdapterNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Dimension,
                NewStartingIndex = index,
                NewItemsCount = 1
            };
        }
    }
}
