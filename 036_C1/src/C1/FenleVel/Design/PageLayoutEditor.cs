using System;
using System.Windows.Forms;

namespace C1.FenleVel.Design
{
    /// <summary>
    /// Allows to edit the <see cref="PageLayout"/>.
    /// </summary>
    [System.ComponentModel.EditorBrowsable(System.ComponentModel.EditorBrowsableState.Never)]
    public class PageLayoutEditor : DropDownEditorBase
    {
        /// <summary>
        /// Gets an instance creator for edited value.
        /// </summary>
        protected override Type GetControlType()
        {
            // The drop-down editor creates the editor control from this type.
            return typeof(PageLayoutEditorControl);
        }
    }
}
