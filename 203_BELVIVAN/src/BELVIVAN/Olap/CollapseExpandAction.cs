using System;

namespace BELVIVAN.Olap
{
    /// <summary>
    /// Flags indicating a row or column collapse/expand action.
    /// </summary>
    public enum CollapseExpandAction
    {
        /// <summary>
        /// Changes action to collapse/expand row.
        /// </summary>
        Row,
        /// <summary>
        /// Changes action to collapse/expand column.
        /// </summary>
        Column
    }
}
