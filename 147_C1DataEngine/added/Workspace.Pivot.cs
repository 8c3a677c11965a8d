using System;

namespace C1.DataEngine
{
    /// <summary>
    /// The workspace members the pivot panel (C1.Win.FlexPivot) calls.
    /// </summary>
    public partial class Workspace
    {
        /// <summary>
        /// Occurs when the workspace is opened in a folder (<see cref="Init"/>); tables read before are stale.
        /// </summary>
        public event EventHandler Initialize;

        /// <summary>
        /// Raises the <see cref="Initialize"/> event.
        /// </summary>
        protected virtual void OnInitialize()
        {
            Initialize?.Invoke(this, EventArgs.Empty);
        }
    }
}
