using System;

namespace C1.Win.GanttView
{
	internal class TaskFilterHandler
	{
		private RenvaLin _ganttView;

		public TaskFilterHandler(RenvaLin ganttView)
		{
			_ganttView = ganttView;
		}

		public void ApplyFilter()
		{
			_ganttView.IgnoreChartScrollingAdjust();
			FilterDefinition filterDef = _ganttView.FilterDefinition;
			TaskModel taskProvider = _ganttView.Project.TaskModel;
			BaseTaskFilter currentFilter = filterDef.CurrentFilter;
			bool applyFilter = currentFilter != null;

			//Apply filter to project summary
			BaseTask projectSummaryTask = _ganttView.Project.ProjectSummary;
			if (applyFilter)
			{
				// Runs once, before the project summary and the task loop, so settings such as
				// custom-field condition types are ready for every task.
				currentFilter.Initialize(_ganttView);
				projectSummaryTask.IsFilterd = currentFilter.ApplyFilter(projectSummaryTask);
			}
			else
				projectSummaryTask.IsFilterd = true;

			//Apply filter to other task 
			for (int i = 0; i < taskProvider.Count; i++)
			{
				BaseTask task = taskProvider[i];
				bool isVisiable = true;
				if (applyFilter)
				{
					// Alias tasks are always hidden while any filter is active.
					if (task is AliasTask)
					{
						isVisiable = false;
					}
					else if (task.Initialized)
					{
						isVisiable = currentFilter.ApplyFilter(task);
					}
					else
					{
						// A task that is not initialized is shown only if no initialized task
						// follows it. Trailing blank rows stay visible, while blank rows between
						// real tasks are hidden.
						bool show = false;
						for (int j = i + 1; j < taskProvider.Count; j++)
						{
							BaseTask t = taskProvider[j];
							if (t != null && t.Initialized)
							{
								show = true;
								break;
							}
						}
						isVisiable = !show;
					}
				}
				// IsFilterd true means the task is shown.
				task.IsFilterd = isVisiable;
			}

			//Reset selected index to 0 after filtering.
			_ganttView.SelectedTaskIndex = 0;

			// Raised only after every task's visibility and the selection are updated.
			RaiseFiltered();
		}

		/// <summary>
		/// Occurs when the current GanttView has finished filtering.
		/// </summary>
		public event System.EventHandler Filtered;

		private void OnFiltered(EventArgs e)
		{
			if (Filtered != null)
				Filtered(this, e);
		}

		private void RaiseFiltered()
		{
			OnFiltered(EventArgs.Empty);
		}
	}
}
