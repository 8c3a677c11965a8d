using System.Windows.Input;
using C1.GanttView;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// The list of commands for ChartView context menu commands/items.
    /// </summary>
    public class ChartViewContextMenuViewModel : ContextMenuViewModel
    {
        private ICommand _taskInfo;
        private ICommand _workingTime;
        private ICommand _timescale;
        private ICommand _barStyle;
        private ICommand _zoom;
        private ICommand _layout;
        private ICommand _splitTask;
        private ICommand _progressLine;
        private ICommand _deleteTask;

        /// <summary>
        /// The gets a command to drive "Task Info..." menu item.
        /// </summary>
        public ICommand ShowTaskInfoDialogCommand
        {
            get { return _taskInfo; }
        }

        /// <summary>
        /// The gets a command to drive "Working Time..." menu item.
        /// </summary>
        public ICommand ShowWorkingTimeDialogCommand
        {
            get { return _workingTime; }
        }

        /// <summary>
        /// The gets a command to drive "Timescale..." menu item.
        /// </summary>
        public ICommand ShowTimescaleDialogCommand
        {
            get { return _timescale; }
        }

        /// <summary>
        /// The gets a command to drive "Bar Styles..." menu item.
        /// </summary>
        public ICommand ShowBarStylesDialogCommand
        {
            get { return _barStyle; }
        }

        /// <summary>
        /// The gets a command to drive "Zoom..." menu item.
        /// </summary>
        public ICommand ShowZoomDialogCommand
        {
            get { return _zoom; }
        }

        /// <summary>
        /// The gets a command to drive "Split Task" menu item.
        /// </summary>
        public ICommand SplitTaskCommand
        {
            get { return _splitTask; }
        }

        /// <summary>
        /// The gets a command to drive "Show Progress Lines..." menu item.
        /// </summary>
        public ICommand ShowProgressLineDialogCommand
        {
            get { return _progressLine; }
        }

        /// <summary>
        /// The gets a command to drive "Details..." menu item.
        /// </summary>
        public ICommand ShowLayoutDialogCommand
        {
            get { return _layout; }
        }

        /// <summary>
        /// The gets a command to drive "Delete Task" menu item.
        /// </summary>
        public ICommand DeleteTaskCommand
        {
            get { return _deleteTask; }
        }

        /// <summary>
        /// Every icon starts fully opaque until the first state refresh.
        /// </summary>
        private double showTaskInfoOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Show Task Info..." menu item's Icon.
        /// </summary>
        public double ShowTaskInfoOpacity
        {
            get { return showTaskInfoOpacity; }
            set
            {
                // The setter raises PropertyChanged only when the value actually changes.
                if (showTaskInfoOpacity != value)
                {
                    showTaskInfoOpacity = value;
                    RaisedPropertyChangedEvent("ShowTaskInfoOpacity");
                }
            }
        }

        private double showWorkingTimeOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Working Time..." menu item's Icon.
        /// </summary>
        public double ShowWorkingTimeOpacity
        {
            get { return showWorkingTimeOpacity; }
            set
            {
                if (showWorkingTimeOpacity != value)
                {
                    showWorkingTimeOpacity = value;
                    RaisedPropertyChangedEvent("ShowWorkingTimeOpacity");
                }
            }
        }

        private double showTimescaleOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Show Timescale..." menu item's Icon.
        /// </summary>
        public double ShowTimescaleOpacity
        {
            get { return showTimescaleOpacity; }
            set
            {
                if (showTimescaleOpacity != value)
                {
                    showTimescaleOpacity = value;
                    RaisedPropertyChangedEvent("ShowTimescaleOpacity");
                }
            }
        }

        private double showBarStylesOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Bar Styles..." menu item's Icon.
        /// </summary>
        public double ShowBarStylesOpacity
        {
            get { return showBarStylesOpacity; }
            set
            {
                if (showBarStylesOpacity != value)
                {
                    showBarStylesOpacity = value;
                    RaisedPropertyChangedEvent("ShowBarStylesOpacity");
                }
            }
        }

        private double splitTaskOpacity = 1;

        /// <summary>
        /// The gets a opacity value for "Split Task" menu item's Icon.
        /// </summary>
        public double SplitTaskOpacity
        {
            get { return splitTaskOpacity; }
            set
            {
                if (splitTaskOpacity != value)
                {
                    splitTaskOpacity = value;
                    RaisedPropertyChangedEvent("SplitTaskOpacity");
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

        public ChartViewContextMenuViewModel()
        {
            // Each lambda casts the command parameter to RenvaLin, so the menu must pass the
            // gantt view as CommandParameter.
            _taskInfo = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowTaskInfoDialog(EditTaskMode.Default);
            });
            _workingTime = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowWorkingTimeDialog();
            });
            _timescale = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowTimeScaleDialog();
            });
            // This calls the context-menu variant of the bar styles dialog, not the general one.
            _barStyle = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowContextMenuBarStylesDialog();
            });
            // Zoom, Progress Lines and Details are never disabled here and have no opacity
            // property, so they stay active even in read-only mode.
            _zoom = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowZoomDialog();
            });
            // Split acts on the chart position recorded by the last hit test, so it depends on
            // that hit-test state when it executes.
            _splitTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).SplitTask();
            });
            _progressLine = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowProgressLineDialog();
            });
            _layout = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).ShowLayoutDialog();
            });
            _deleteTask = new GanttViewCommand((ganttView) =>
            {
                (ganttView as RenvaLin).DeleteTask();
            });
        }

        /// <summary>
        /// This method is responsible for manage menu items based on the selected item.
        /// </summary>
        /// <param name="view">For managing the correct view</param>
        public override void ChangeContextMenuState(RenvaLin view)
        {
            // The chart menu ignores Grouping. Only read-only mode and the selected task decide
            // its state.
            Task task = view.SelectedTask;
            bool hasTask = task != null;
            // An uninitialized task can still enable Task Info and Delete through isEditMode, but
            // Bar Styles requires an initialized task.
            bool hasTaskInitialized = task != null && task.Initialized;
            // This is false only for an initialized AliasTask or GroupTask. It is the same rule
            // the grid menu uses, so the two menus agree on which tasks can be deleted or edited.
            bool isEditMode = !hasTaskInitialized || !(task is AliasTask || task is GroupTask);
            bool isntReadOnly = !view.ReadOnly;
            // Task Info and Delete need a selection and a writable view, and they exclude
            // initialized alias and group tasks.
            bool addedTaskOrSummary = hasTask && isntReadOnly && isEditMode;

            ((_taskInfo as GanttViewCommand)).CanExecute = addedTaskOrSummary;
            ((_workingTime as GanttViewCommand)).CanExecute = isntReadOnly;
            ((_timescale as GanttViewCommand)).CanExecute = isntReadOnly;
            ((_barStyle as GanttViewCommand)).CanExecute = isntReadOnly && hasTaskInitialized;
            ((_deleteTask as GanttViewCommand)).CanExecute = addedTaskOrSummary;
            ((_splitTask as GanttViewCommand)).CanExecute = isntReadOnly && view._hitTestChartInfo != null && task != null &&
                view._hitTestChartInfo.Task != null && task.GetSubtaskToSplit(view._hitTestChartInfo.CurrentDate) > -1;

            //For Menu Item Icon...
            this.ShowWorkingTimeOpacity = this.ShowTimescaleOpacity = isntReadOnly ? 1 : 0.5;
            this.ShowTaskInfoOpacity = this.DeleteTaskOpacity = (addedTaskOrSummary) ? 1.0 : 0.5;
            // This duplicates the bar styles CanExecute condition. Change both together.
            this.ShowBarStylesOpacity = isntReadOnly && hasTaskInitialized ? 1.0 : 0.5;
            // This reads back the CanExecute value set just above, so it must stay after the split
            // assignment. The icon then always matches the command.
            this.SplitTaskOpacity = ((_splitTask as GanttViewCommand)).CanExecute ? 1 : 0.5;
        }
    }
}
