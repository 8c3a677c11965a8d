/*
 * Binds the project's task collection to a data source through a TasksMappingCollection. The
 * constructor takes the control's project and makes its Tasks the storage's object collection, and
 * changes to the data source or data member reset that collection's bindings. It also gives
 * IMappingCollection the mappings' captions and the fixed caption "Task".
 */
using C1.Schedule;
using C1.Win.GanttView;
using C1.Win.GanttView.Localization;
using System;
using System.Collections.Generic;

namespace C1.GanttView
{
    /// <summary>
    /// A class containing information on how the RenvaLin objects are mapped to data sources.
    /// </summary>
    public class TasksStorage : BaseStorage<Task, TasksMappingCollection>, IMappingCollection
    {
        private Project _project;

        #region object model

        protected internal TasksStorage(StorageComponent storage, RenvaLin control)
            : base(storage)
        {
            _project = control.Project;
            this.Objects = (BaseCollection<Task>)_project.Tasks;
        }

        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);

            // Only the data-source path wraps the reset in BeginUpdate/EndUpdate on the project's
            // view; the data-member path resets without it.
            _project.View.BeginUpdate();
            _project.Tasks.ResetBindings();
            _project.View.EndUpdate();
        }

        /// <inheritdoc/>
        protected override void OnDataMemberChanged(EventArgs e)
        {
            base.OnDataMemberChanged(e);

            _project.Tasks.ResetBindings();
        }

        /// <inheritdoc/>
        Dictionary<MappingInfo, string> IMappingCollection.Captions => this.Mappings.Captions;

        /// <inheritdoc/>
        string IMappingCollection.Caption { get { return "Task"; } }

        #endregion
    }
}
