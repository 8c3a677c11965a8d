using System;

namespace C1.Blazor.Core
{
    /// <summary>
    /// Specifies the selection mode to be used by a selector control.
    /// </summary>
    public enum C1SelectionMode
    {
        /// <summary>
        /// Selection is disabled.
        /// </summary>
        None,

        /// <summary>
        /// Only one element can be selected at a time.
        /// </summary>
        Single,

        /// <summary>
        /// Multiple elements can be selected by checking the corresponding item checkboxes.
        /// </summary>
        Multiple,

        /// <summary>
        /// Multiple elements can be selected by clicking the selection cells 
        /// while holding the Ctrl key and Shift key; or by dragging the mouse.
        /// </summary>
        Extended
    }
}
