using System.Windows.Input;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// The list of commands for GridView context menu commands/items.
    /// </summary>
    public class GridViewContextMenuViewModel : ContextMenuViewModel
    {
        private ICommand _gridColumns;
        private ICommand _scrollToTask;
        private ICommand _addTask;
        private ICommand _deleteTask;
        private ICommand _addBlankRow;
        private ICommand _moveTaskUp;
        private ICommand _moveTaskDown;
        private ICommand _taskInfo;
        private ICommand _fieldStyle;
        private ICommand _addSummaryTask;

        /// <summary>
        /// The gets a command to drive "Show Grid Columns" menu item.
        /// </summary>
        public ICommand ShowGridColumnsDialogCommand
        {
            // The grid columns command is never disabled by ChangeContextMenuState and has no
            // opacity property, so it stays available in every state.
            get { return _gridColumns; }
        }

        /// <summary>
        /// he gets a command to drive "Scroll to Task" menu item.
        /// </summary>
        public ICommand ScrollToTaskCommand
        {
            get { return _scrollToTask; }
        }

        /// <summary>
        /// The gets a command to drive "Add Task" menu item.
        /// </summary>
        public ICommand AddTaskCommand
        {
            get { return _addTask; }
        }

        /// <summary>
        /// The gets a command to drive "Add Blank Row" menu item.
        /// </summary>
        public ICommand AddBlankRowCommand
        {
            get { return _addBlankRow; }
        }

        /// <summary>
        /// The gets a command to drive "Delete Task" menu item.
        /// </summary>
        public ICommand DeleteTaskCommand
        {
            get { return _deleteTask; }
        }

        /// <summary>
        /// The gets a command to drive "Move Task Up" menu item.
        /// </summary>
        public ICommand MoveTaskUpCommand
        {
            get { return _moveTaskUp; }
        }

        /// <summary>
        /// The gets a command to drive "Move Task Down" menu item.
        /// </summary>
        public ICommand MoveTaskDownCommand
        {
            get { return _moveTaskDown; }
        }

        /// <summary>
        /// The gets a command to drive "Task Info..." menu item.
        /// </summary>
        public ICommand ShowTaskInfoDialogCommand
        {
            get { return _taskInfo; }
        }

        /// <summary>
        /// The gets a command to drive "Field Styles..." menu item.
        /// </summary>
        public ICommand ShowFieldStylesDialogCommand
        {
            get { return _fieldStyle; }
        }

        /// <summary>
        /// The gets a command to drive "Add Summary Task" menu item.
        /// </summary>
        public ICommand AddSummaryTask
        {
            get { return _addSummaryTask; }
        }

        /// <summary>
        /// Every icon starts fully opaque until ChangeContextMenuState first runs.
        /// </summary>
        private double scrollToTaskOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Scroll to Task" menu item's Icon.
        /// </summary>
        public double ScrollToTaskOpacity
        {
            get { return scrollToTaskOpacity; }
            set
            {
                // The equality guard raises PropertyChanged only on a real change, so repeated
                // refreshes with the same state do not redraw the binding.
                if (scrollToTaskOpacity != value)
                {
                    scrollToTaskOpacity = value;
                    RaisedPropertyChangedEvent("ScrollToTaskOpacity");
                }
            }
        }

        private double addTaskOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Add Task" menu item's Icon.
        /// </summary>
        public double AddTaskOpacity
        {
            get { return addTaskOpacity; }
            set
            {
                if (addTaskOpacity != value)
                {
                    addTaskOpacity = value;
                    RaisedPropertyChangedEvent("AddTaskOpacity");
                }
            }
        }

        private double addBlackRowOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Add Blank Row" menu item's Icon.
        /// </summary>
        public double AddBlankRowOpacity
        {
            get { return addBlackRowOpacity; }
            set
            {
                if (addBlackRowOpacity != value)
                {
                    addBlackRowOpacity = value;
                    RaisedPropertyChangedEvent("AddBlankRowOpacity");
                }
            }
        }

        private double deleteTaskOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Delete Task" menu item's Icon.
        /// </summary>
        public double DeleteTaskOpacity
        {
            get { return deleteTaskOpacity; }
            set
            {
                if (deleteTaskOpacity != value)
                {
                    deleteTaskOpacity = value;
                    RaisedPropertyChangedEvent("DeleteTaskOpacity");
                }
            }
        }

        private double moveTaskUpOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Move Task Up" menu item's Icon.
        /// </summary>
        public double MoveTaskUpOpacity
        {
            get { return moveTaskUpOpacity; }
            set
            {
                if (moveTaskUpOpacity != value)
                {
                    moveTaskUpOpacity = value;
                    RaisedPropertyChangedEvent("MoveTaskUpOpacity");
                }
            }
        }

        private double moveTaskDownOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Move Task Down" menu item's Icon.
        /// </summary>
        public double MoveTaskDownOpacity
        {
            get { return moveTaskDownOpacity; }
            set
            {
                if (moveTaskDownOpacity != value)
                {
                    moveTaskDownOpacity = value;
                    RaisedPropertyChangedEvent("MoveTaskDownOpacity");
                }
            }
        }

        private double showTaskInfoOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Task Info..." menu item's Icon.
        /// </summary>
        public double ShowTaskInfoOpacity
        {
            get { return showTaskInfoOpacity; }
            set
            {
                if (showTaskInfoOpacity != value)
                {
                    showTaskInfoOpacity = value;
                    RaisedPropertyChangedEvent("ShowTaskInfoOpacity");
                }
            }
        }

        private double showFieldStylesOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Field Styles..." menu item's Icon.
        /// </summary>
        public double ShowFieldStylesOpacity
        {
            get { return showFieldStylesOpacity; }
            set
            {
                if (showFieldStylesOpacity != value)
                {
                    showFieldStylesOpacity = value;
                    RaisedPropertyChangedEvent("ShowFieldStylesOpacity");
                }
            }
        }

        private double addSummaryOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Add Summary Task" menu item's Icon.
        /// </summary>
        public double AddSummaryOpacity
        {
            get { return addSummaryOpacity; }
            set
            {
                if (addSummaryOpacity != value)
                {
                    addSummaryOpacity = value;
                    RaisedPropertyChangedEvent("AddSummaryOpacity");
                }
            }
        }

        public GridViewContextMenuViewModel()
        {
            // Each command receives the gantt view as its parameter and casts it to RenvaLin. A
            // parameter of another type gives null at the cast.
            _scrollToTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ScrollToTask((ganttView as RenvaLin).SelectedTask as BaseTask);
            });
            _addTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).AddTask();
            });
            _addBlankRow = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).AddBlankRow();
            });
            _deleteTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).DeleteTask();
            });
            _moveTaskUp = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).MoveTaskUp();
            });
            _moveTaskDown = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).MoveTaskDown();
            });
            _taskInfo = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowTaskInfoDialog(EditTaskMode.Default);
            });
            _gridColumns = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowGridColumnsDialog();
            });
            _fieldStyle = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowFieldStylesDialog();
            });
            _addSummaryTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).AddSummaryTask();
            });
        }

        /// <summary>
        /// This method is responsible for manage menu items based on the selected item.
        /// </summary>
        /// <param name="view">For managing the correct view</param>
        public override void ChangeContextMenuState(RenvaLin view)
        {
            // Every flag below comes from the selected task and the view's ReadOnly and Grouping
            // settings. They are recomputed each time this runs, so the menu state only reflects
            // the view as it was when the method was last called.
            Task task = view.SelectedTask;
            bool hasTask = task != null;
            // This is false only for an initialized AliasTask or GroupTask. With no task selected,
            // or with a task that is not yet initialized, it stays true, so the other flags still
            // have to check hasTask themselves.
            bool isEditMode = !(hasTask && task.Initialized) || !(task is AliasTask || task is GroupTask);
            bool isntGrouping = !view.Grouping;
            bool isntReadOnly = !view.ReadOnly;
            // Structural edits such as adding rows or tasks need both a writable view and no
            // grouping. For example, a grouped view that is not read-only still disables Add Task.
            bool isEditable = isntReadOnly && isntGrouping;
            bool hasPermission = hasTask && isEditable;

            // This ignores Grouping, so deleting a task or opening its dialogs is still allowed in
            // a grouped view when the task is not read-only, not an initialized alias task and not
            // an initialized group task.
            bool addedTaskOrSummary = hasTask && isntReadOnly && isEditMode;
            // The project summary task can never be moved, even when every other condition allows
            // editing.
            bool canMoveTask = hasPermission && ((task == view.ProjectSummary) == false);

            ((_addTask as GanttViewCommand)).CanExecute = isEditable;
            ((_deleteTask as GanttViewCommand)).CanExecute = addedTaskOrSummary;
            ((_addBlankRow as GanttViewCommand)).CanExecute = isEditable;
            ((_moveTaskUp as GanttViewCommand)).CanExecute = canMoveTask;
            ((_moveTaskDown as GanttViewCommand)).CanExecute = canMoveTask;
            ((_taskInfo as GanttViewCommand)).CanExecute = addedTaskOrSummary;
            ((_fieldStyle as GanttViewCommand)).CanExecute = addedTaskOrSummary;
            ((_addSummaryTask as GanttViewCommand)).CanExecute = isEditable;
            ((_scrollToTask as GanttViewCommand)).CanExecute = hasTask;

            //For Menu Item Icon...
            this.AddBlankRowOpacity = this.AddSummaryOpacity = isEditable ? 1 : 0.5;
            // Each icon opacity mirrors the matching CanExecute flag: 1 when enabled and 0.5 when
            // dimmed. Keep the two in step when changing a condition.
            this.AddTaskOpacity = (isEditable) ? 1.0 : 0.5;
            // Task Info and Field Styles share the delete condition, so all three dim together.
            this.ShowTaskInfoOpacity = this.ShowFieldStylesOpacity = addedTaskOrSummary ? 1.0 : 0.5;
            this.DeleteTaskOpacity = (addedTaskOrSummary) ? 1.0 : 0.5;
            // Move Up and Move Down always share one state. The view model does not check whether
            // the task is already first or last.
            this.MoveTaskUpOpacity = this.MoveTaskDownOpacity = (canMoveTask) ? 1.0 : 0.5;
            // Scroll to Task needs only a selection and stays active in read-only or grouped
            // views.
            this.ScrollToTaskOpacity = hasTask ? 1.0 : 0.5;
        }
    }
}
