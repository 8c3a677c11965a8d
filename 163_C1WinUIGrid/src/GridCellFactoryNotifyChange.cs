using System;
using System.Collections.Generic;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Specifies information about the changes in the <see cref="GridCellFactory"/>.
    /// </summary>
    public class GridCellFactoryNotifyChange
    {
        /// <summary>
        /// Instances are only built through the static Create methods, so each action sets just the
        /// fields that apply to it; the rest stay at zero or false.
        /// </summary>
        private GridCellFactoryNotifyChange()
        {
        }

        /// <summary>
        /// Gets the value specifies the action that occurred.    
        /// </summary>
        /// <value>
        /// The value is in the <see cref="GridControlAdapterNotifyChangeAction"/> enumeration.
        /// </value>
        public GridControlAdapterNotifyChangeAction Action
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the value indicates whether the changes in the header.
        /// </summary>
        public bool IsHeader
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the value indicates whether the columns and rows of the cell factory is visible.
        /// </summary>
        /// <remarks>This value is only valid for the change that the value of the action is <see cref="GridControlAdapterNotifyChangeAction.Visibility"/>.</remarks>
        /// <value>
        /// If it is true,they are visible.Otherwise,they are hidden.
        /// </value>
        public bool IsVisible
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets a value that indicates whether to animate the change.
        /// </summary>
        public bool IsAnimated
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the count of the new items.
        /// </summary>
        public int NewItemsCount
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the index at which the new items was inserted.
        /// </summary>
        public int NewStartingIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// Gets the count of the old items.
        /// </summary>
        public int OldItemsCount
        {
            get;
            private set;
        }
        /// <summary>
        /// Gets the index at which the old items was deleted.
        /// </summary>
        public int OldStartingIndex
        {
            get;
            private set;
        }

        /// <summary>
        /// For an add, only the New* fields are filled; OldStartingIndex and OldItemsCount stay
        /// zero.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateAddChange(bool isHeader, int newStartingIndex, int count, bool isAnimated)
        {
            return new GridCellFactoryNotifyChange
            {
                Action = (GridControlAdapterNotifyChangeAction.Add),
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                NewStartingIndex = newStartingIndex,
                NewItemsCount = count
            };
        }
        public static GridCellFactoryNotifyChange CreateRemoveChange(bool isHeader, int oldStartingIndex, int count, bool isAnimated)
        {
            return new GridCellFactoryNotifyChange
            {
                Action = (GridControlAdapterNotifyChangeAction.Remove),
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                OldStartingIndex = oldStartingIndex,
                OldItemsCount = count
            };
        }
        /// <summary>
        /// A replace shares one starting index for old and new items, while the counts may differ,
        /// e.g. 2 old items at index 5 replaced by 3 new ones. It takes no animation flag, so
        /// IsAnimated stays false.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateReplaceChange(bool isHeader, int startingIndex, int oldItemsCount, int newItemsCount)
        {
            var change = new GridCellFactoryNotifyChange
            {
                Action = (GridControlAdapterNotifyChangeAction.Replace),
                IsHeader = isHeader
            };
            change.OldStartingIndex = change.NewStartingIndex = startingIndex;
            change.OldItemsCount = oldItemsCount;
            change.NewItemsCount = newItemsCount;
            return change;
        }
        /// <summary>
        /// A move keeps the item count unchanged, so the same count is stored as both the old and
        /// the new count.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateMoveChange(bool isHeader, int oldStartingIndex, int newStartingIndex, int count, bool isAnimated)
        {
            var change = new GridCellFactoryNotifyChange
            {
                Action = (GridControlAdapterNotifyChangeAction.Move),
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                OldStartingIndex = oldStartingIndex,
                NewStartingIndex = newStartingIndex
            };
            change.OldItemsCount = change.NewItemsCount = count;
            return change;
        }
        public static GridCellFactoryNotifyChange CreateResetChange(bool isHeader)
        {
            return new GridCellFactoryNotifyChange
            {
                Action = (GridControlAdapterNotifyChangeAction.Reset),
                IsHeader = isHeader
            };
        }
        /// <summary>
        /// Visibility changes reuse NewStartingIndex and NewItemsCount for the affected span;
        /// IsVisible gives its direction.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateVisibilityChange(bool isHeader, int startingIndex, int count, bool isVisible, bool isAnimated)
        {
            return new GridCellFactoryNotifyChange
            {
                Action = (GridControlAdapterNotifyChangeAction.Visibility),
                IsAnimated = isAnimated,
                IsHeader = isHeader,
                IsVisible = isVisible,
                NewStartingIndex = startingIndex,
                NewItemsCount = count
            };
        }
        /// <summary>
        /// A dimension change always concerns exactly one row or column, at NewStartingIndex.
        /// </summary>
        public static GridCellFactoryNotifyChange CreateDimensionChange(bool isHeader, int index)
        {
            return new GridCellFactoryNotifyChange
            {
                Action = (GridControlAdapterNotifyChangeAction.Dimension),
                IsHeader = isHeader,
                NewStartingIndex = index,
                NewItemsCount = 1 // single item index
            };
        }
    }
}
