using System;
using BELVIVAN.FlexGrid;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Provides arguments to the BeforeGroupExpand and BeforeGroupCollapse events.
    /// </summary>
    public class GroupCellEventArgs : EventArgs
    {
        /// <summary>
        /// The range and action are set once in the constructor and exposed read-only, so handlers
        /// see exactly what the raising code passed.
        /// </summary>
        BELVIVAN.FlexGrid.CellRange _range;
        CollapseExpandAction _action;

        /// <summary>
        /// Initializes a new instance of GroupCellEventArgs class.
        /// </summary>
        /// <param name="rng">The range to expand or collapse</param>
        /// <param name="action">The action</param>
        public GroupCellEventArgs(BELVIVAN.FlexGrid.CellRange rng, CollapseExpandAction action)
        {
            // The range is stored as passed, with no check for an empty or invalid range.
            _range = rng;
            // The action is stored as passed, with no check that it matches the range.
            _action = action;
        }
        /// <summary>
        /// Gets an action to be performed.
        /// </summary>
        public CollapseExpandAction Action
        {
            get
            {
                return _action;
            }
        }
        /// <summary>
        /// Gets a cell range under expand/collapse operation.
        /// </summary>
        public BELVIVAN.FlexGrid.CellRange CellRange
        {
            get
            {
                return _range;
            }
        }
    }
}
