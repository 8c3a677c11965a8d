#pragma warning disable 1591
using System;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents changes on grid cell factory.
    /// </summary>
    public class GridCellFactoryNotifyChange
    {
        /// <summary>
        /// Private so instances come only from the Create factory methods, which fill in the fields
        /// that fit each action.
        /// </summary>
        private GridCellFactoryNotifyChange()
        {
        }

        /// <summary>
        /// Gets the <see cref="GridControlAdapterNotifyChangeAction"/> that caused the event.
        /// </summary>
        public GridControlAdapterNotifyChangeAction Action { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this cell change occured on column headers of the <see cref="FlexGrid"/>.
        /// </summary>
        public bool IsHeader { get; private set; }

        /// <summary>
        /// Gets a value indicating whether this cell change will cause column or row visibility change.
        /// </summary>
        public bool IsVisible { get; private set; }

        /// <summary>
        /// Gets a value indicating whether the change is animated, 
        /// for example shows sliding or fading in/out animations of the row or column.
        /// </summary>
        public bool IsAnimated { get; private set; }

        /// <summary>
        /// Gets the number of items affected by the change.
        /// </summary>
        public int NewItemsCount { get; private set; }

        /// <summary>
        /// Gets the new index at which the change occurred. For example the index of 
        /// a newly inserted item.
        /// </summary>
        public int NewStartingIndex { get; private set; }

        /// <summary>
        /// Gets the number of items affected by the change.
        /// </summary>
        public int OldItemsCount { get; private set; }

        /// <summary>
        /// Gets the old index at which the change occurred. For example the index of 
        /// a removed item.
        /// </summary>
        public int OldStartingIndex { get; private set; }

        /// <summary>
        /// Describes a block of count rows or columns inserted at newStartingIndex; the Old fields
        /// stay zero.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateAddChange(
            bool isHeader, int newStartingIndex, int count, bool isAnimated)
        {
            return new GridCellFactoryNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Add,
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                NewStartingIndex = newStartingIndex,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// Describes count rows or columns removed from oldStartingIndex; the New fields stay zero.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateRemoveChange(
            bool isHeader, int oldStartingIndex, int count, bool isAnimated)
        {
            return new GridCellFactoryNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Remove,
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                OldStartingIndex = oldStartingIndex,
                OldItemsCount = count
            };
        }

        /// <summary>
        /// A replace keeps its position, so both starting indexes share one value while the old and
        /// new counts may differ. It is never animated.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateReplaceChange(bool isHeader, 
            int startingIndex, int oldItemsCount, int newItemsCount)
        {
            var change = new GridCellFactoryNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Replace,
                IsHeader = isHeader
            };
            change.OldStartingIndex = change.NewStartingIndex = startingIndex;
            change.OldItemsCount = oldItemsCount;
            change.NewItemsCount = newItemsCount;
            return change;
        }

        /// <summary>
        /// A move keeps the count unchanged, so the old and new counts are the same value, e.g.
        /// moving 2 columns from 5 to 1 gives OldStartingIndex 5, NewStartingIndex 1 and both
        /// counts 2.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateMoveChange(bool isHeader, 
            int oldStartingIndex, int newStartingIndex, int count, bool isAnimated)
        {
            var change = new GridCellFactoryNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Move,
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                OldStartingIndex = oldStartingIndex,
                NewStartingIndex = newStartingIndex
            };
            change.OldItemsCount = change.NewItemsCount = count;
            return change;
        }

        /// <summary>
        /// Only the action and the header flag are set; a reset carries no index or count.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateResetChange(bool isHeader)
        {
            return new GridCellFactoryNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Reset,
                IsHeader = isHeader
            };
        }

        /// <summary>
        /// IsVisible tells whether the block starting at startingIndex is being shown or hidden.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateVisibilityChange(
            bool isHeader, int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            return new GridCellFactoryNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Visibility,
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                IsVisible = isVisible,
                NewStartingIndex = startingIndex,
                NewItemsCount = count
            };
        }

        /// <summary>
        /// A size change always affects exactly one row or column, at index.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateDimensionChange(bool isHeader, int index)
        {
            return new GridCellFactoryNotifyChange()
            {
                Action = GridControlAdapterNotifyChangeAction.Dimension,
                IsHeader = isHeader,
                NewStartingIndex = index,
                NewItemsCount = 1
            };
        }
    }
}
