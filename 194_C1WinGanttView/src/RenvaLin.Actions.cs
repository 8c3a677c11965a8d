/*
 * Holds the internal actions behind the Gantt control's toolbar, menus and undo system. Commands
 * call paired methods such as MoveDownAction and UndoMoveDownAction, which change the task
 * collection, outline hierarchy, project settings, calendars, resources or timescale. Undo and
 * redo move commands between two stacks, _undoCommands and _redoCommands, and keep the Undo and
 * Redo buttons in step with them. Grid rows and chart rows are addressed by the same index, so row
 * visibility is always set through MarkRowVisibleState. Most state-changing actions run between
 * BeginUpdate and EndUpdate, and visibility, check-mark and toolbar refreshes follow changes to
 * filter, grouping, sorting or selection.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Reflection;
using System.Security.Permissions;
using System.Globalization;
using C1.Win.FlexGrid.Util.BaseControls;
using C1.Win.GanttView.Localization;
using C1.ScheduleCore;
using SYSEXPORT = System.IO.IsolatedStorage.IsolatedStorageFile;
using SYSWRITE = System.Xml;
using SYSDOC = System.Xml;
using System.ComponentModel.Design;

using System.IO.IsolatedStorage;
using System.Xml.Serialization;
using C1.Win.FlexGrid;
using System.ComponentModel.Design.Serialization;

namespace C1.Win.GanttView
{
	/// <summary>
	/// Provides a graphical diagram of schedule that helps in project management tasks.
	/// </summary>
	public partial class RenvaLin : UserControl, ISupportInitialize, ISite, IServiceProvider, Themes.Shared.IC1ThemeControl
	{
		#region Internal Methods

		/// <summary>
		/// Recomputes every row's visibility in three passes: filter state first, then summary rows
		/// when a filter is active, then collapsed ancestors. Index 0 is skipped in each pass, and
		/// only rows bound to a BaseTask are touched. Grid and chart updates are suspended for the
		/// whole recalculation, and toolbar state is refreshed afterwards.
		/// </summary>
		internal void UpdateCollapseStatus()
		{
			this._grid.BeginUpdate();
			this._chart.BeginUpdate();
			RowCollection rows = this._grid.Rows;
			RowCollection chartRows = this._chart.Rows;

			// First pass: a task row is shown exactly when its task passes the filter.
			for (int i = 1; i < rows.Count; i++)
			{
				if (rows[i].DataSource is BaseTask task)
				{
					MarkRowVisibleState(i, task.IsFilterd);
				}
			}

			var filterDef = this.FilterDefinition;
			if (filterDef.CurrentFilter != null)
			{
				// Walks from the bottom up. Outline children sit below their summary, so each
				// child's visibility, including that of nested summaries, is settled before its
				// summary is checked.
				for (int i = rows.Count - 1; i >= 1; i--)
				{
					var row = rows[i];
					if (row.DataSource is BaseTask task)
					{
						bool visible = row.Visible;
						if (task.Summary && task.OutlineChildren.Count > 0)
						{
							// A summary that failed the filter, or any group task, is shown only
							// if at least one child passed the filter or is already visible.
							// Unless ShowRelatedSummaryRows is on, or the task is a group or alias
							// task, show stays false and the row is hidden.
							if (!task.IsFilterd || task is GroupTask)
							{
								bool show = false;
								if (filterDef.ShowRelatedSummaryRows || task is GroupTask || task is AliasTask)
								{
									foreach (BaseTask child in task.OutlineChildren)
									{
										int index = this.IndexOfTask(child);

										if (child.IsFilterd || rows[index].Visible)
										{
											show = true;
											break;
										}
									}
								}

								visible = show;
							}
						}
						MarkRowVisibleState(i, visible);
					}
				}
			}

			// Last pass can only hide rows. A visible row is hidden when any ancestor is
			// collapsed, and rows already hidden by the filter stay hidden.
			for (int i = 1; i < rows.Count; i++)
			{
				var row = rows[i];
				if (row.DataSource is BaseTask task)
				{
					if (row.Visible)
					{
						MarkRowVisibleState(i, !task.AncestorIsCollapsed);
					}
				}
			}

			this._chart.EndUpdate();
			this._grid.EndUpdate();

			this.UpdateToolStripItemState();
		}

		/// <summary>
		/// Grouping is switched on exactly when at least one group item is defined. After the model
		/// refresh, the first data row is selected, or -1 when the grid has no rows past index 0.
		/// </summary>
		internal void RefreshTaskModel()
		{
			this.Grouping = this.GroupDefinition.Items.Count > 0;
			this._project.TaskModel.Refresh();
			this._grid.Row = this._grid.Rows.Count > 1 ? 1 : -1;
			this.CheckSelectedTask();
		}

		internal bool Undo()
		{
			return this.Undo(true);
		}

		/// <summary>
		/// Executes the command on top of the redo stack. Only on success is it moved to the undo
		/// stack; a failed command stays on the redo stack and false is returned. An empty stack
		/// returns true and leaves the buttons untouched.
		/// </summary>
		internal bool Redo()
		{
			var success = true;
			if (this._redoCommands.Count > 0)
			{
				var command = this._redoCommands.Peek();
				if (success = command.Execute(true))
				{
					this._redoCommands.Pop();
					this._undoCommands.Push(command);
				}

				this.tsbUndo.Enabled = this._undoCommands.Count > 0;
				this.tsbRedo.Enabled = this._redoCommands.Count > 0;
			}
			return success;
		}

		/// <summary>
		/// Clears every grouping menu check and then checks at most one. With zero or several group
		/// items, or a group type not listed here, all stay unchecked.
		/// </summary>
		private void UpdateGroupCheckMark()
		{
			this.tsmTaskMode.Checked = false;
			this.tsmTaskComplete.Checked = false;
			this.tsmDuration.Checked = false;
			this.tsmMilestones.Checked = false;
			this.tsmResource.Checked = false;
			this.tsmStatus.Checked = false;
			this.tsmConstraintType.Checked = false;
			if (this.GroupDefinition.Items.Count == 1)
			{
				BaseGroup group = this.GroupDefinition.Items[0];
				if (group is TaskModeGroup)
				{
					this.tsmTaskMode.Checked = true;
				}
				else if (group is TaskCompleteGroup)
				{
					this.tsmTaskComplete.Checked = true;
				}
				else if (group is DurationGroup)
				{
					this.tsmDuration.Checked = true;
				}
				else if (group is MilestonesGroup)
				{
					this.tsmMilestones.Checked = true;
				}
				else if (group is ResourceGroup)
				{
					this.tsmResource.Checked = true;
				}
				else if (group is StatusGroup)
				{
					this.tsmStatus.Checked = true;
				}
				else if (group is ConstraintTypeGroup)
				{
					this.tsmConstraintType.Checked = true;
				}
			}
		}

		/// <summary>
		/// No current filter checks "No Filter". A filter type not listed below leaves every item
		/// unchecked.
		/// </summary>
		private void UpdateFilterCheckMark()
		{
			this.tsmNoFilter.Checked = false;
			this.tsmCompletedTasksFilter.Checked = false;
			this.tsmDateRangeFilter.Checked = false;
			this.tsmIncompleteTasksFilter.Checked = false;
			this.tsmLateTasksFilter.Checked = false;
			this.tsmMilestonesFilter.Checked = false;
			this.tsmSummaryTasksFilter.Checked = false;
			this.tsmDurationOnlyTasksFilter.Checked = false;
			this.tsmUsingResourceFilter.Checked = false;
			this.tsmAdvancedFilter.Checked = false;

			BaseTaskFilter filter = this.FilterDefinition.CurrentFilter;
			if (filter != null)
			{
				if (filter is CompletedTasksFilter)
				{
					this.tsmCompletedTasksFilter.Checked = true;
				}
				else if (filter is DateRangeFilter)
				{
					this.tsmDateRangeFilter.Checked = true;
				}
				else if (filter is IncompleteTasksFilter)
				{
					this.tsmIncompleteTasksFilter.Checked = true;
				}
				else if (filter is LateTasksFilter)
				{
					this.tsmLateTasksFilter.Checked = true;
				}
				else if (filter is MilestoneTasksFilter)
				{
					this.tsmMilestonesFilter.Checked = true;
				}
				else if (filter is SummaryTasksFilter)
				{
					this.tsmSummaryTasksFilter.Checked = true;
				}
				else if (filter is DurationOnlyTasksFilter)
				{
					this.tsmDurationOnlyTasksFilter.Checked = true;
				}
				else if (filter is UsingResourceFilter)
				{
					this.tsmUsingResourceFilter.Checked = true;
				}
				else if (filter is AdvancedFilter)
				{
					this.tsmAdvancedFilter.Checked = true;
				}
			}
			else
			{
				this.tsmNoFilter.Checked = true;
			}
		}

		/// <summary>
		/// Checks a sort item only for a single-property ascending TaskComparer on Name, Duration,
		/// Start or Finish. Descending or multi-property sorts leave all four unchecked.
		/// </summary>
		private void UpdateSortCheckMark()
		{
			this.tsmSortByDuration.Checked = false;
			this.tsmSortByFinishDate.Checked = false;
			this.tsmSortByName.Checked = false;
			this.tsmSortByStartDate.Checked = false;

			var comparer = this.CurrentComparer as TaskComparer;
			if (comparer != null && comparer.Properties.Count == 1)
			{
				var property = comparer.Properties[0];
				var propName = property.PropertyDescriptor.Name;
				if (property.Direction == ListSortDirection.Ascending)
				{
					switch (propName)
					{
						case "Name":
							this.tsmSortByName.Checked = true;
							break;

						case "Duration":
							this.tsmSortByDuration.Checked = true;
							break;

						case "Start":
							this.tsmSortByStartDate.Checked = true;
							break;

						case "Finish":
							this.tsmSortByFinishDate.Checked = true;
							break;
					}
				}
			}
		}

		[Obfuscation(Exclude = true)]
		[SmartAssembly.Attributes.DoNotObfuscate]
		internal void ApplyCurrentFilter()
		{
			// When a filter exists and updates are not suppressed, handlers may cancel through
			// OnBeforeFilter. A cancel only resyncs the menu with the current filter definition,
			// while acceptance applies the filter and raises the after-filter event.
			if (this.FilterDefinition.CurrentFilter != null && !this.UpdatingSuppressed)
			{
				var args = new System.ComponentModel.CancelEventArgs();

				this.OnBeforeFilter(args);
				if (args.Cancel)
				{
					this.UpdateFilterCheckMark();
				}
				else
				{
					this.Filter.ApplyFilter();
					this.RaiseAfterFilter();
				}
			}
			else
			{
				this.UpdateFilterCheckMark();
			}

			this.UpdateToolStripItemState();
		}

		/// <summary>
		/// The grid row is always set. The chart row is set only while the chart is visible and has
		/// a row at that index, so a shorter chart row list is not indexed past its end.
		/// </summary>
		private void MarkRowVisibleState(int rowIndex, bool isVisible)
		{
			this._grid.Rows[rowIndex].Visible = isVisible;
			if (this._chartVisible && rowIndex < this._chart.Rows.Count)
			{
				this._chart.Rows[rowIndex].Visible = isVisible;
			}
		}

		/// <summary>
		/// True for a non-null task in an editable control, unless the task is an initialized
		/// AliasTask or GroupTask. For example, an initialized GroupTask gives false, while an
		/// uninitialized AliasTask gives true.
		/// </summary>
		private bool CanEditTask(BaseTask task)
		{
			var canEdit = task != null;
			var canEditTaskData = !(task != null && task.Initialized) || !(task is AliasTask || task is GroupTask);
			var projectNotReadOnly = !this.ReadOnly;
			return canEdit && projectNotReadOnly && canEditTaskData;
		}

		private void UpdateToolStripItemState()
		{
			// Nothing is changed in design mode.
			if (!this.DesignMode)
			{
				Task task = this.SelectedTask;
				Task[] tasks = this.GetSelectedTasks(true);
				Task[] tasksAll = this.GetSelectedTasks(false);

				// A task counts as present only if SelectedTask is set and GetSelectedTasks(false)
				// returns at least one task.
				bool hasTask = task != null && tasksAll.Length != 0;
				bool canEditTaskData = hasTask && task.Initialized;
				// True when the task data is not editable, or when the task is neither an alias
				// nor a group task. Only an initialized alias or group task blocks the sensitive
				// items.
				bool canEditTask = !canEditTaskData || !(task is AliasTask || task is GroupTask);
				bool notGrouping = !this.Grouping;
				bool projectNotReadOnly = !this.ReadOnly;

				//Task Operation Group
				bool operatableItems = projectNotReadOnly && notGrouping;
				// Moving, indenting and outdenting need a selected task, an editable control, and
				// no active grouping.
				bool operableItems = hasTask && operatableItems;
				bool sensitiveItems = hasTask && projectNotReadOnly && canEditTask;

				// The project summary row can never be moved up or down.
				this.tsbMoveTaskDown.Enabled = operableItems && task != this._project.ProjectSummary;
				this.tsbMoveTaskUp.Enabled = operableItems && task != this._project.ProjectSummary;

				this.tsbUndo.Enabled = this._undoCommands.Count > 0 & projectNotReadOnly;
				this.tsbRedo.Enabled = this._redoCommands.Count > 0 & projectNotReadOnly;


				this.tsbTaskInfo.Enabled = hasTask && canEditTask;
				this.tsbSplitTask.Enabled = projectNotReadOnly;
				this.tsbFieldStyles.Enabled = sensitiveItems;
				this.tsbAddTask.Enabled = operatableItems;
				this.tsbAddSummaryTask.Enabled = operatableItems;
				this.tsbAddBlankRow.Enabled = operatableItems;
				this.tsbDeleteTask.Enabled = sensitiveItems;

				this.tsbOutdentTask.Enabled = operableItems;
				this.tsbIndentTask.Enabled = operableItems;

				this.tsbProjectInfo.Enabled = projectNotReadOnly;
				this.tsbWorkingTime.Enabled = projectNotReadOnly;
				this.tsbResources.Enabled = projectNotReadOnly;
				this.tsbTimescale.Enabled = projectNotReadOnly;
				// Bar styles are edited for exactly one task, counted from GetSelectedTasks(true).
				this.tsbBarStyles.Enabled = projectNotReadOnly && canEditTaskData && tasks.Length == 1;

				this.tsbScrollToTask.Enabled = hasTask;
				this.tsbZoomSelectedTask.Enabled = this._chartVisible && canEditTaskData && hasTask;
				this.tsbShowProjectSummary.Enabled = notGrouping;

				this.tsbInactive.Enabled = hasTask && operatableItems && tasks.Length != 0 && task != this._project.ProjectSummary &&
					(task.Summary || task != null);
				// Reads task.Inactive only when the button is enabled, which already requires a
				// non-null task.
				this.tsbInactive.Checked = this.tsbInactive.Enabled && task.Inactive;
			}
		}

		/// <summary>
		/// Mirrors Redo: it unexecutes the top undo command and pops it only on success. When
		/// addToRedo is false the popped command is dropped instead of being pushed for redo, which
		/// AddTaskAction relies on when rolling back a cancelled form.
		/// </summary>
		private bool Undo(bool addToRedo)
		{
			var success = true;
			if (this._undoCommands.Count > 0)
			{
				var command = this._undoCommands.Peek();
				if (success = command.Unexecute(true))
				{
					this._undoCommands.Pop();
					if (addToRedo)
					{
						this._redoCommands.Push(command);
					}
				}

				this.tsbRedo.Enabled = this._redoCommands.Count > 0;
				this.tsbUndo.Enabled = this._undoCommands.Count > 0;
			}

			return success;
		}

		/// <summary>
		/// Each call creates a new Font instance.
		/// </summary>
		internal Font GetDialogFont()
		{
			return new System.Drawing.Font("Segoe UI", 9F);
		}

		internal void ShowSplitTaskSuperTooltip(BaseTask task, DateTime date)
		{
			// A split point exists when GetSubtaskToSplit returns an index of 0 or more. Otherwise
			// both the task name and date placeholders show the localized "none" text, and no task
			// member is read.
			var found = task != null ? task.GetSubtaskToSplit(date) > -1 : false;
			this._superTooltip.SetToolTip(_chart,
				string.Format(Strings.GanttView.SplitTaskHtml,
					found ? task.Name : Strings.Common.None,
					found ? date.ToString(Schedule.GetGridDateFormat(), CultureInfo) : Strings.Common.None));
		}

		internal void HideSplitTaskSuperTooltip()
		{
			this._superTooltip.RemoveAll();
			this._superTooltip.Hide();
		}

		internal bool SplittingTask
		{
			get;
			set;
		}

		/// <summary>
		/// Pushes a command without touching the redo stack; ClearRedo is a separate call.
		/// </summary>
		internal void AddCommand(BaseCommand cmd)
		{
			this._undoCommands.Push(cmd);
			this.tsbUndo.Enabled = true;
		}

		/// <summary>
		/// Pops the top undo command without unexecuting it.
		/// </summary>
		internal void RemoveCommand()
		{
			this._undoCommands.Pop();
			this.tsbUndo.Enabled = this._undoCommands.Count > 0;
			this.tsbRedo.Enabled = this._redoCommands.Count > 0;
		}

		internal void ClearRedo()
		{
			this._redoCommands.ClearAndDispose();
			this.tsbUndo.Enabled = this._undoCommands.Count > 0;
			this.tsbRedo.Enabled = false;
		}

		/// <summary>
		/// Replaces the whole column set in one update, so the grid redraws once.
		/// </summary>
		internal void ChangeColumnsAction(ICollection<BaseColumn> columns)
		{
			this.BeginUpdate(true);
			var cols = this.Columns;
			cols.Clear();
			foreach (BaseColumn col in columns)
			{
				cols.Add(col);
			}
			this.EndUpdate();
		}

		internal void MaintainHierarchyAction(bool maintain)
		{
			this.GroupDefinition.MaintainHierarchy = maintain;
		}

		/// <summary>
		/// Moving up is one step toward index 0. The undo of a move up moves one step back down and
		/// passes the recorded former parents.
		/// </summary>
		internal void MoveUpAction(Task[] tasks)
		{
			this.MoveTasks(tasks, -1);
		}

		internal void UndoMoveUpAction(Task[] tasks, Task[] oldParents)
		{
			this.MoveTasks(tasks, 1, oldParents);
		}

		internal void MoveDownAction(Task[] tasks)
		{
			this.MoveTasks(tasks, 1);
		}

		internal void UndoMoveDownAction(Task[] tasks, Task[] oldParents)
		{
			this.MoveTasks(tasks, -1, oldParents);
		}

		/// <summary>
		/// Overloads that pass null parents let MoveTasks choose each new parent from the task just
		/// above the insertion point.
		/// </summary>
		internal int MoveTasks(Task[] tasks, int steps)
		{
			return this.MoveTasks(tasks, steps, null);
		}

		internal int MoveTask(Task task, int steps)
		{
			return this.MoveTasks(new Task[] {task}, steps, null);
		}

		internal int MoveTask(Task task, int steps, Task parent)
		{
			return this.MoveTasks(new Task[] { task }, steps, new Task[] { parent });
		}

		/// <summary>
		/// Moves each task, together with its descendants and any uninitialized rows inside its
		/// block, by steps positions in the task collection, then re-parents it. It returns the
		/// grid row of the task that was current before the move. Zero steps or an empty array
		/// changes nothing and returns the current row.
		/// </summary>
		internal int MoveTasks(Task[] tasks, int steps, Task[] parents)
		{
			var taskCollection = this.Project.Tasks;
			if (steps != 0 && tasks.Length != 0)
			{
				var chart = this._chart;
				// Keeps the chart's scroll date: with XOffset 0, ScrollPosition.X -300 and
				// DayWidth 20, ScrollDate is BaseDate plus 15 days. A DayWidth of 0 or less is
				// skipped, which avoids a division by zero.
				if (chart.DayWidth > 0)
				{
					chart.ScrollDate = chart.BaseDate.AddDays((chart.XOffset - chart.ScrollPosition.X) / chart.DayWidth);
				}

				var queue = new Queue<Task>();
				this.BeginUpdate();
				taskCollection.StartMoving();
				Task topNode = this._grid.Rows[this._grid.Row].DataSource as Task;
				// Moving up processes the selection first to last, and moving down processes it
				// last to first. The leading task in the direction of travel therefore moves first
				// and the others follow behind it.
				int index = steps < 0 ? 0 : tasks.Length - 1;
				Task task;
				Task parent;
				int remaining;
				var parentTask = default(Task);

				while (true)
				{
					task = tasks[index];
					parent = parents != null ? parents[index] : null;
					int originalIndex = taskCollection.IndexOf(task);
					Task lastAncestor = taskCollection[task.GetFurthestChildIndexInTaskCollection()];
					int lastAncestorIndex = taskCollection.IndexOf(lastAncestor);

					// Walks the block from its last descendant back toward the task, removing and
					// queuing descendants and uninitialized rows. Removing from the end keeps the
					// lower indexes valid.
					for (int i = lastAncestorIndex; i > originalIndex; i--)
					{
						var relatedItem = taskCollection[i];
						if (task.IsAncestorOf(relatedItem) || !relatedItem.Initialized)
						{
							taskCollection.RemoveAt(i);
							queue.Enqueue(relatedItem);
						}
					}

					queue.Enqueue(task);
					taskCollection.RemoveAt(originalIndex);
					// The target index is computed after the block is removed and clamped to
					// 0..Count. Example: a task at 5 with children at 6 and 7 moved by -1 is
					// reinserted at 4 with its children at 5 and 6.
					remaining = Math.Max(originalIndex + steps, 0);
					remaining = Math.Min(remaining, taskCollection.Count);
					Task newParent = parent ?? this._project.ProjectSummary;
					// Without an explicit parent, the task just above the insertion point decides
					// the new parent: a summary adopts the task, otherwise that task's outline
					// parent does. At index 0, or with no outline parent, the project summary
					// adopts it.
					if (parent == null && remaining > 0)
					{
						parentTask = taskCollection[remaining - 1];
						if (parentTask.Summary)
						{
							newParent = parentTask;
						}
						else if (parentTask.OutlineParent != null)
						{
							newParent = parentTask.OutlineParent;
						}
					}
					// Every item is inserted at the same index, so the queue order reverses. For
					// example, the queue d3, d2, d1, task yields task, d1, d2, d3, with the task
					// back on top of its descendants.
					while (queue.Count > 0)
					{
						var valueToSel = queue.Dequeue();
						taskCollection.Insert(remaining, valueToSel);
					}
					newParent.AdoptChild(task);

					if (steps < 0)
					{
						index++;
						if (index == tasks.Length)
						{
							break;
						}
					}
					else
					{
						index--;
						if (index == -1)
						{
							break;
						}
					}
				}

				taskCollection.StopMoving();
				// Restores the grid selection to the task that was current before the move,
				// wherever it now sits.
				this._grid.Row = IndexOfTask(topNode);

				this.EndUpdate();
			}

			return this._grid.Row;
		}

		/// <summary>
		/// The first task's Indent(null) picks the new outline parent. Each later task is indented
		/// under that same parent, so a multi-selection ends up as siblings.
		/// </summary>
		internal void IndentTaskAction(int rowIndex, Task[] tasks)
		{
			var tasksColl = Tasks;
			var sorted = tasksColl.CurrentComparer != null;
			if (sorted)
			{
				BeginUpdate(true);
			}

			var outlineParent = default(BaseTask);
			foreach (var task in tasks)
			{
				if (outlineParent == null)
				{
					outlineParent = task.Indent(null);
				}
				else
				{
					task.Indent(outlineParent);
				}
			}

			// With an active comparer the collection is re-sorted and the grid row restored inside
			// one update. Without one, no update bracket is opened.
			if (sorted)
			{
				tasksColl.SortInternal();

				_grid.Row = rowIndex;
			}

			if (sorted)
			{
				EndUpdate();
			}

			// Scrolls only when Indent returned a parent.
			if (tasks.Length > 0 && outlineParent != null)
			{
				this.ScrollToTask(tasks[0]);
			}
		}

		/// <summary>
		/// A null former parent makes this a no-op. Otherwise the task is handed back to its former
		/// parent, and the collection is re-sorted if a comparer is active.
		/// </summary>
		internal void UndoIndentTaskAction(int rowIndex, Task task, Task oldOutlineParent)
		{
			if (oldOutlineParent == null)
			{
				return;
			}
			var tasksColl = this.Tasks;
			var sorted = tasksColl.CurrentComparer != null;
			if (sorted)
			{
				this.BeginUpdate(true);
			}

			oldOutlineParent.AdoptChild(task);
			if (sorted)
			{
				tasksColl.SortInternal();

				_grid.Row = rowIndex;
			}

			if (sorted)
			{
				this.EndUpdate();
			}
		}

		internal void AddTaskAction(int rowIndex, Task task, bool showForm)
		{
			this.IgnoreChartScrollingAdjust();
			this.AddTask(rowIndex, task);

			// Processes pending window messages before the new task's row index is looked up.
			Application.DoEvents();

			var actionIndex = this.IndexOfTask(task);
			this._grid.Row = actionIndex;

			// On a cancelled form, commands are undone without recording redo while the stack is
			// at least as large as it was before the form opened. That undoes everything the form
			// pushed plus the command already on top, stopping early if an undo fails. The task is
			// then disposed.
			if (showForm)
			{
				var commandCount = this._undoCommands.Count;
				if (this.ShowTaskForm(EditTaskMode.Default))
				{
					this._grid.Row = actionIndex;
				}
				else
				{
					while (this._undoCommands.Count >= commandCount && this.Undo(false))
					{
						;
					}
					task.Dispose();
				}
			}
		}

		internal void UndoAddTaskAction(Task task)
		{
			this.IgnoreChartScrollingAdjust();
			this.Tasks.Remove(task);
			this.CheckSelectedTask();
		}

		/// <summary>
		/// The control and the task model are both suspended around the removal, and the selection
		/// is rechecked once both have resumed.
		/// </summary>
		internal void DeleteTaskAction(Task[] tasks)
		{
			this.BeginUpdate(true);
			this.Project.TaskModel.BeginUpdate();
			this.Project.Tasks.RemoveTasks(tasks);
			this.Project.TaskModel.EndUpdate();
			this.EndUpdate();
			this.CheckSelectedTask();
		}

		internal void UndoDeleteTaskAction(DeletingTask[] deletedTasks)
		{
			var tasks = this.Tasks;
			var tasksList = this.Tasks.OriginalList;

			this.BeginUpdate();

			// update collection
			//sort by order on delete - ascending
			Array.Sort(deletedTasks, (a, b) =>
				{
					if (a.Index > b.Index)
					{
						return 1;
					}
					else if (a.Index < b.Index)
					{
						return -1;
					}
					return 0;
				}
				);

			for (int i = 0; i < deletedTasks.Length; i++)
			{
				var deletedIndex = deletedTasks[i].Index;
				var deletedTask = deletedTasks[i].Task;
				if (tasks.Count >= deletedIndex)
				{
					tasks.Insert(deletedIndex, deletedTask);
				}
				else
				{
					tasks.Add(deletedTask);
				}
			}

			//update OriginalList
			Array.Sort(deletedTasks, (a, b) =>
			{
				if (a.OrigIndex > b.OrigIndex)
				{
					return 1;
				}
				else if (a.OrigIndex < b.OrigIndex)
				{
					return -1;
				}
				return 0;
			}
			);

			for (int i = 0; i < deletedTasks.Length; i++)
			{
				tasksList.Insert(deletedTasks[i].OrigIndex, deletedTasks[i].Task);
			}

			//add all subtasks for summary taks
			foreach (var deleteTask in deletedTasks)
			{
				if (deleteTask.Parent != null)
				{
					deleteTask.Parent.AdoptChild(deleteTask.Task);
				}
			}
			this.EndUpdate();
		}

		internal void AddSummaryTaskAction(int rowIndex, Task summaryTask, Task subTask)
		{
			var taskCollection = this.Project.Tasks;
			var rows = this._grid.Rows;

			this.IgnoreChartScrollingAdjust();
			// The summary is placed above the task on the given row, or above the new subTask when
			// one is supplied. With neither, the summary is simply appended.
			Task bottomTask = rowIndex > -1 ? rows[rowIndex].DataSource as Task : null;
			if (subTask != null)
			{
				this.AddTask(rowIndex, subTask);
				bottomTask = subTask;
			}

			if (bottomTask != null)
			{
				// The summary takes the bottom task's outline parent and its position, then adopts
				// the bottom task as its child.
				var bottomTaskIndex = taskCollection.IndexOf(bottomTask.ID);
				summaryTask.OutlineParent = taskCollection[bottomTaskIndex].OutlineParent;
				taskCollection.Insert(bottomTaskIndex, summaryTask);

				summaryTask.AdoptChild(bottomTask);
			}
			else
			{
				taskCollection.Add(summaryTask);
			}

			if (this.CurrentComparer != null)
			{
				taskCollection.SortInternal();
			}

			this._grid.Row = IndexOfTask(summaryTask);
		}

		/// <summary>
		/// Removes the added subtask first, then hands every remaining child back to the summary's
		/// parent before the summary itself is removed.
		/// </summary>
		internal void UndoAddSummaryTaskAction(Task summaryTask, Task subTask)
		{
			var taskCollection = this.Tasks;

			if (subTask != null)
			{
				taskCollection.RemoveTask(subTask);
			}

			var parent = summaryTask.OutlineParent;
			var childs = summaryTask.OutlineChildren;
			// Always reads index 0, so the loop depends on AdoptChild taking the child out of the
			// summary's OutlineChildren.
			while (childs.Count > 0)
			{
				parent.AdoptChild(childs[0]);
			}

			taskCollection.RemoveTask(summaryTask);
		}

		internal void AddNewBlankRowAction(int rowIndex, Task task)
		{
			this.IgnoreChartScrollingAdjust();
			this.AddTask(rowIndex, task);
			this._grid.Row = IndexOfTask(task);
		}

		internal void UndoAddBlankRowAction(Task task)
		{
			this.Tasks.RemoveTask(task);
		}

		internal void OutdentTaskAction(int rowIndex, Task[] tasks)
		{
			var tasksColl = Tasks;
			var sorted = tasksColl.CurrentComparer != null;
			if (sorted)
			{
				this.BeginUpdate(true);
			}

			bool hasParent = false;
			foreach (var task in tasks)
			{
				// hasParent becomes true if any task's Outdent returns true, and only then is the
				// first task scrolled into view.
				hasParent |= task.Outdent();
			}

			if (sorted)
			{
				tasksColl.SortInternal();

				_grid.Row = rowIndex;
			}

			if (sorted)
			{
				EndUpdate();
			}
			if (tasks.Length > 0 && hasParent)
			{
				this.ScrollToTask(tasks[0]);
			}
		}

		/// <summary>
		/// A null former parent makes this a no-op. Otherwise the task returns under
		/// oldOutlineParent.
		/// </summary>
		internal void UndoOutdentTaskAction(int rowIndex, Task task, Task oldOutlineParent, List<Task> oldChildren)
		{
			if (oldOutlineParent == null)
			{
				return;
			}
			var tasksColl = this.Tasks;
			var sorted = tasksColl.CurrentComparer != null;

			if (sorted)
			{
				BeginUpdate(true);
			}

			oldOutlineParent.AdoptChild(task);

			var outlineChildren = task.OutlineChildren;
			// Any child the task did not have before the outdent goes back to oldOutlineParent.
			// Iterating from the end keeps the remaining indexes valid while children leave the
			// list.
			for (var i = outlineChildren.Count - 1; i >= 0; i--)
			{
				var child = outlineChildren[i] as Task;
				if (child != null && !oldChildren.Contains(child))
				{
					oldOutlineParent.AdoptChild(child); //Re-Adoption the children to keep the original hierarchy
				}
			}

			if (sorted)
			{
				tasksColl.SortInternal();

				_grid.Row = rowIndex;
			}

			if (sorted)
			{
				EndUpdate();
			}
		}

		internal void ShowRelatedSummaryRowsAction(bool value)
		{
			this.FilterDefinition.ShowRelatedSummaryRows = value;
		}

		/// <summary>
		/// Builds a single-property comparer from the Task property with the given name and runs a
		/// SortCommand with it.
		/// </summary>
		internal void CreateAndInvokeSortCommand(string propertyName, ListSortDirection direction)
		{
			var comparer = new TaskComparer(TypeDescriptor.GetProperties(typeof(Task))[propertyName], direction);

			var command = new SortCommand(this, comparer);
			command.Execute();
		}

		internal void ChangeProjectAction(ProjectState state)
		{
			this.BeginUpdate(true);

			var schedule = this.Schedule;

			// ScheduleFrom is applied first, then only the matching date: the start date when
			// scheduling from start, otherwise the finish date. The other date in the state is
			// ignored.
			this.ScheduleFrom = state.ScheduleFrom;
			if (state.ScheduleFrom == ProjectScheduleFrom.StartDate)
			{
				this.StartDate = state.StartDate;
			}
			else
			{
				this.FinishDate = state.FinishDate;
			}
			Util.UpdateWorkingTimes(schedule.DefaultWorkingTimes, state.DefaultWorkingTimes);
			schedule.DefaultDaysOff = state.DaysOff;
			schedule.FirstDayOfWeek = state.FirstDayOfWeek;
			schedule.DaysPerMonth = state.DaysPerMonth;
			schedule.HoursPerDay = state.HoursPerDay;
			schedule.HoursPerWeek = state.HoursPerWeek;
			schedule.GridDateFormat = state.GridDateFormat;
			schedule.ChartDateFormat = state.ChartDateFormat;
			schedule.FirstMonthOfFY = state.FirstMonthOfFY;
			schedule.UseStartingYearForFY = state.UseStartingYearForFY;
			this.Project.DurationUnitMasks = state.DurationUnitMasks;

			this.EndUpdate();
		}

		internal void ChangeWorkingTimeAction(WorkingTimeState state)
		{
			this.BeginUpdate(true);

			var workWeek = state.DefaultWorkWeek;
			// The saved work week is copied into the control's existing DefaultWorkWeek object,
			// not swapped in.
			workWeek.CopyTo(this.DefaultWorkWeek);

			//calendar exception
			var exceptions = this.CalendarExceptions;
			// Exceptions and custom calendars are cleared and refilled from the saved state, and
			// task calendar IDs are reassigned between the two steps.
			exceptions.Clear();
			foreach (CalendarException ex in state.Exceptions)
			{
				exceptions.Add(ex);
			}

			//task calendar id
			foreach (var info in state.TaskCalendarInfos)
			{
				info.Task.CalendarID = info.CalendarID;
			}

			//custom calendar
			var calendars = this.CustomCalendars;
			calendars.Clear();
			foreach (CustomCalendar calendar in state.CustomCalendars)
			{
				calendars.Add(calendar);
			}

			this.EndUpdate();
		}

		internal void ChangeProgressLineAction(ProgressLineState state)
		{
			this.BeginUpdate(true);

			var progressLine = this.ProgressLine;
			progressLine.StatusDate = state.StatusDate;
			progressLine.Visible = state.Visible;
			progressLine.LineStyle = state.LineStyle;
			progressLine.LineColor = state.LineColor;
			progressLine.UseAntialiasing = state.UseAntialiasing;
			progressLine.PointShape = state.PointShape;
			progressLine.PointColor = state.PointColor;

			this.EndUpdate();
		}

		/// <summary>
		/// Unlike the other Change actions, this runs without a BeginUpdate and EndUpdate bracket.
		/// </summary>
		internal void ChangeResourcesAction(ResourcesState state)
		{
			var resources = this.Resources;
			resources.Clear();
			foreach (Resource res in state.Resources)
			{
				resources.Add(res);
			}

			foreach (var relation in state.Relations)
			{
				var taskResources = relation.Task.ResourceRefs;
				var resRef = relation.ResRef;
				// Each saved relation either adds or removes a resource reference on its task, as
				// set by its Exist flag.
				if (relation.Exist)
				{
					taskResources.Add(resRef);
				}
				else
				{
					taskResources.Remove(resRef);
				}
			}
		}

		internal void ChangeTimescaleAction(TimescaleState state)
		{
			this.BeginUpdate(true);

			var timescale = this.Timescale;
			// The three tiers are updated in place from the saved tier settings.
			timescale.TopTier.UpdateFromTierSetting(state.TopTier);
			timescale.MiddleTier.UpdateFromTierSetting(state.MiddleTier);
			timescale.BottomTier.UpdateFromTierSetting(state.BottomTier);
			this.ShowToday = state.ShowToday;
			this.TodayLineColor = state.TodayLineColor;
			this.ShowNonworkingTime = state.ShowNonworkingTime;
			this.NonworkingTimeColor = state.NonworkingTimeColor;
			this.ShowStartFinish = state.ShowStartFinish;
			this.StartFinishLineColor = state.StartFinishLineColor;
			this.MarqueeColor = state.MarqueeColor;

			this.EndUpdate();
		}

		/// <summary>
		/// Replaces the contents of the task's existing FieldStyles collection, keeping the
		/// collection object itself.
		/// </summary>
		internal void ChangeFieldStylesAction(BaseTask task, ICollection<FieldStyle> fieldStyles)
		{
			var oldStyles = task.FieldStyles;
			oldStyles.Clear();
			foreach (var state in fieldStyles)
			{
				oldStyles.Add(state);
			}
		}

		#endregion Internal Methods
	}
}
