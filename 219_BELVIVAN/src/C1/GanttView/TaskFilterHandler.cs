/*
 * Applies the view's current filter to the project summary and to each task in the model by
 * setting its IsFilterd flag, where true keeps the row shown. With no current filter, everything
 * is shown. Afterwards the selection moves to the first row and the Filtered event lets listeners
 * refresh.
 */
using System;
using BELVIVAN.GanttView;

namespace C1.GanttView
{
    internal class TaskFilterHandler
    {
        RenvaLin _ganttView;
        /// <summary>
        /// Raised once at the end of every ApplyFilter call.
        /// </summary>
        public event EventHandler Filtered;

        private void OnFiltered(EventArgs e)
        {
            if (Filtered != null)
            {
                Filtered(this, e);
            }
        }

        private void RaiseFiltered()
        {
            OnFiltered(EventArgs.Empty);
        }

        public TaskFilterHandler(RenvaLin ganttView)
        {
            _ganttView = ganttView;
        }

        /// <summary>
        /// Marks each task visible or hidden. The filter initializes before it is applied to the
        /// project summary, so custom field types hold for the summary and the task rows. Alias
        /// tasks are always hidden while a filter is active.
        /// </summary>
        public void ApplyFilter()
        {
            FilterDefinition filterDef = _ganttView.FilterDefinition;
            TaskModel model = _ganttView.Project.TaskModel;
            BaseTaskFilter filter = filterDef.CurrentFilter;
            bool usingFilter = (filter != null);

            BaseTask pojectSummary = _ganttView.Project.ProjectSummary;
            if (usingFilter)
            {
                filter.Initialize(this._ganttView);
                pojectSummary.IsFilterd = filter.ApplyFilter(pojectSummary);
            }
            else
            {
                pojectSummary.IsFilterd = true;
            }
            for (int i = 0; i < model.Count; i++)
            {
                BaseTask task = model[i];

                // Without a filter every task stays shown.
                bool isFiltered = true;
                if (usingFilter)
                {
                    if (task is AliasTask)
                    {
                        isFiltered = false;
                    }
                    else if (task.Initialized)
                    {
                        isFiltered = filter.ApplyFilter(task);
                    }
                    else
                    {
                        // A task that is not initialized is hidden when any initialized task
                        // follows it in the model, and shown otherwise. Example: for rows A,
                        // blank, B, blank, the first blank is hidden and the last is shown.
                        bool hasInitializedTask = false;
                        for (int j = i + 1; j < model.Count; j++)
                        {
                            BaseTask nextTask = model[j];
                            if (nextTask != null && nextTask.Initialized)
                            {
                                hasInitializedTask = true;
                                break;
                            }
                        }
                        isFiltered = !hasInitializedTask;
                    }
                }
                
                task.IsFilterd = isFiltered;
            }

            // The selection returns to index 0 after every pass, and Filtered is raised once all
            // flags are final.
            _ganttView.SelectedTaskIndex = 0;
            this.RaiseFiltered();
        }
    }
}
