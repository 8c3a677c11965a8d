using System;

namespace C1.DataFilter
{
    /// <summary>
    /// Specifies how many values can be selected.
    /// </summary>
    public enum SelectionMode
    {
        /// <summary>
        /// Several values can be selected.
        /// </summary>
        Multiple,
        /// <summary>
        /// Only one value can be selected.
        /// </summary>
        Single,
    }
}
