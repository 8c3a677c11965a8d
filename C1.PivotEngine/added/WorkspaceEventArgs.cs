using System;
using C1.DataEngine;

namespace C1.PivotEngine
{
    /// <summary>
    /// Data of the engine's DataEngineWorkspaceChanged event: the workspace replaced and the one set.
    /// </summary>
    public class WorkspaceEventArgs : EventArgs
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WorkspaceEventArgs"/> class.
        /// </summary>
        public WorkspaceEventArgs(Workspace oldWorkspace, Workspace newWorkspace)
        {
            OldWorkspace = oldWorkspace;
            NewWorkspace = newWorkspace;
        }

        /// <summary>
        /// Gets the workspace that was replaced, or null.
        /// </summary>
        public Workspace OldWorkspace { get; private set; }

        /// <summary>
        /// Gets the workspace now set, or null.
        /// </summary>
        public Workspace NewWorkspace { get; private set; }
    }
}
