// RenvaLin's events and the methods that raise them (no part holds them), written from their
// callers: the commands ask the view before and after a change (a cancelled Before... event or a
// false After... answer rolls the command back), the chart asks for a bar's tooltip and reports bar
// clicks and day painting, the filter, zoom, culture and selection report their changes.
using System;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Forms;

namespace C1.Win.GanttView
{
    /// <summary>
    /// Provides data for the events about one task; set Cancel to refuse the change.
    /// </summary>
    public class TaskEventArgs : CancelEventArgs
    {
        public TaskEventArgs(BaseTask task)
        {
            Task = task;
        }

        /// <summary>The task that changes.</summary>
        public BaseTask Task { get; private set; }
    }

    /// <summary>
    /// Provides data for the events about moving tasks; set Cancel to refuse the move.
    /// </summary>
    public class TasksEventArgs : CancelEventArgs
    {
        public TasksEventArgs(Task[] tasks)
        {
            Tasks = tasks;
        }

        /// <summary>The tasks that move.</summary>
        public Task[] Tasks { get; private set; }
    }

    public partial class RenvaLin
    {
        /// <summary>Occurs before a task is changed.</summary>
        public event EventHandler<TaskEventArgs> BeforeEditTask;
        /// <summary>Occurs after a task is changed; set Cancel to undo the change.</summary>
        public event EventHandler<TaskEventArgs> AfterEditTask;
        /// <summary>Occurs before a task is added.</summary>
        public event EventHandler<TaskEventArgs> BeforeAddTask;
        /// <summary>Occurs before a task is removed.</summary>
        public event EventHandler<TaskEventArgs> BeforeRemoveTask;
        /// <summary>Occurs before tasks are moved.</summary>
        public event EventHandler<TasksEventArgs> BeforeMoveTasks;
        /// <summary>Occurs after tasks are moved; set Cancel to undo the move.</summary>
        public event EventHandler<TasksEventArgs> AfterMoveTasks;
        /// <summary>Occurs before a filter is applied.</summary>
        public event CancelEventHandler BeforeFilter;
        /// <summary>Occurs after a filter is applied.</summary>
        public event EventHandler AfterFilter;
        /// <summary>Occurs before the chart's zoom factor changes.</summary>
        public event CancelEventHandler BeforeZoomFactorChange;
        /// <summary>Occurs after the chart's zoom factor changed.</summary>
        public event EventHandler ZoomFactorChanged;
        /// <summary>Occurs when the culture of the view changed.</summary>
        public event EventHandler CultureInfoChanged;
        /// <summary>Occurs when a task bar is clicked.</summary>
        public event EventHandler<TaskBarClickEventArgs> TaskBarClick;
        /// <summary>Occurs before the tooltip of a task bar is shown; the handler may change it.</summary>
        public event EventHandler<TaskBarTooltipEventArgs> TaskBarTooltip;
        /// <summary>Occurs when a day of the chart is painted.</summary>
        public event EventHandler<PaintDayEventArgs> PaintDay;
        /// <summary>Occurs before the view shows a dialog; set Cancel to show none.</summary>
        public event EventHandler<ShowDialogEventArgs> ShowDialog;
        /// <summary>Occurs before the view is printed.</summary>
        public event CancelEventHandler BeforePrint;
        /// <summary>Occurs before the print preview is shown.</summary>
        public event CancelEventHandler BeforePrintPreview;
        /// <summary>Occurs when the selected row of the grid changed.</summary>
        public event EventHandler SelectedIndexChanged;

        internal bool RaiseBeforeEditTask(BaseTask task)
        {
            return RaiseTaskEvent(BeforeEditTask, task);
        }

        internal bool RaiseAfterEditTask(BaseTask task)
        {
            return RaiseTaskEvent(AfterEditTask, task);
        }

        internal bool RaiseBeforeAddTask(BaseTask task)
        {
            return RaiseTaskEvent(BeforeAddTask, task);
        }

        internal bool RaiseBeforeRemoveTask(BaseTask task)
        {
            return RaiseTaskEvent(BeforeRemoveTask, task);
        }

        internal bool RaiseBeforeMoveTasks(Task[] tasks)
        {
            return RaiseTasksEvent(BeforeMoveTasks, tasks);
        }

        internal bool RaiseAfterMoveTasks(Task[] tasks)
        {
            return RaiseTasksEvent(AfterMoveTasks, tasks);
        }

        private bool RaiseTaskEvent(EventHandler<TaskEventArgs> handler, BaseTask task)
        {
            if (handler == null)
                return true;
            TaskEventArgs e = new TaskEventArgs(task);
            handler(this, e);
            return !e.Cancel;
        }

        private bool RaiseTasksEvent(EventHandler<TasksEventArgs> handler, Task[] tasks)
        {
            if (handler == null)
                return true;
            TasksEventArgs e = new TasksEventArgs(tasks);
            handler(this, e);
            return !e.Cancel;
        }

        protected virtual void OnBeforeFilter(CancelEventArgs e)
        {
            if (BeforeFilter != null)
                BeforeFilter(this, e);
        }

        internal void RaiseAfterFilter()
        {
            if (AfterFilter != null)
                AfterFilter(this, EventArgs.Empty);
        }

        /// <summary>Returns false when a handler cancels the zoom change.</summary>
        internal bool RaiseBeforeZoomFactorChange()
        {
            if (BeforeZoomFactorChange == null)
                return true;
            CancelEventArgs e = new CancelEventArgs();
            BeforeZoomFactorChange(this, e);
            return !e.Cancel;
        }

        internal void RaiseZoomFactorChanged()
        {
            if (ZoomFactorChanged != null)
                ZoomFactorChanged(this, EventArgs.Empty);
        }

        internal void RaiseCultureInfoChanged()
        {
            if (CultureInfoChanged != null)
                CultureInfoChanged(this, EventArgs.Empty);
        }

        internal void RaiseTaskBarClick(BaseTask task, MouseEventArgs e)
        {
            if (TaskBarClick != null)
                TaskBarClick(this, new TaskBarClickEventArgs(task, e));
        }

        /// <summary>The tooltip of a task bar, as the handlers leave it.</summary>
        internal string RaiseTaskBarTooltip(BaseTask task, string tooltip)
        {
            if (TaskBarTooltip == null)
                return tooltip;
            TaskBarTooltipEventArgs e = new TaskBarTooltipEventArgs(task, tooltip);
            TaskBarTooltip(this, e);
            return e.Tooltip;
        }

        internal void OnPaintDay(PaintDayEventArgs e)
        {
            if (PaintDay != null)
                PaintDay(this, e);
        }

        protected virtual void OnShowDialog(ShowDialogEventArgs e)
        {
            if (ShowDialog != null)
                ShowDialog(this, e);
        }

        protected virtual void OnBeforePrint(CancelEventArgs e)
        {
            if (BeforePrint != null)
                BeforePrint(this, e);
        }

        protected virtual void OnBeforePrintPreview(CancelEventArgs e)
        {
            if (BeforePrintPreview != null)
                BeforePrintPreview(this, e);
        }

        internal void RaiseSelectedIndexChanged()
        {
            if (SelectedIndexChanged != null)
                SelectedIndexChanged(this, EventArgs.Empty);
        }
    }
}
