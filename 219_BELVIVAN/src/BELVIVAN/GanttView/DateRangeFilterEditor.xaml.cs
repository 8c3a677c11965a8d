/*
 * Hosts a dialog for filtering tasks by a date range. Its view model copies the gantt view's
 * current date range into a working DateRangeFilter and exposes the start and end dates for
 * binding. On apply it runs a FilterCommand with that filter and then closes. The gantt-view
 * constructor waits for the Loaded event before it builds the view model through Initialize. A
 * close request first collapses any open date picker dropdown, and OnClose refreshes the view's
 * filter check mark.
 */
using C1.GanttView;
using BELVIVAN.Core;
using BELVIVAN.DateTimeEditors;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// UI for DateRangeFilter.
    /// </summary>
    public partial class DateRangeFilterEditor : UserControl, ITaskFilterEditor, IThemeDialogContent
    {
        internal DateRangeFilterEditor()
        {
            this.InitializeComponent();
        }

        internal DateRangeFilterEditor(RenvaLin ganttView)
            : this()
        {
            // Initialize runs on every Loaded event, so a reload replaces the DataContext with a
            // fresh view model; null is passed as the filter argument.
            this.Loaded += (sender, e) =>
            {
                this.Initialize(ganttView, null);
            };
        }

        /// <summary>
        /// Applies the changes
        /// </summary>
        public void ApplyChanges()
        {
            (this.DataContext as DateRangeFilterDialogViewModel).ApplyCommand.Execute(this);
        }

        /// <summary>
        /// Initializes the filter, for example for storing the GanttView given.
        /// </summary>
        /// <param name="ganttView">GanttView</param>
        /// <param name="filter">Filter</param>
        public void Initialize(RenvaLin ganttView, BaseTaskFilter filter)
        {
            // Each call discards any unapplied edits by seeding a new view model from the view's
            // current filter.
            this.DataContext = new DateRangeFilterDialogViewModel(ganttView);
        }

        void IThemeDialogContent.OnApplyDialogTheme(ResourceDictionary theme)
        {
            // Merging into Root's resources lets the theme's styles reach the dialog's children; a
            // null theme leaves the resources unchanged.
            if (theme != null)
                this.Root.Resources.MergedDictionaries.Add(theme);
        }
    }

    /// <summary>
    /// Edits a private filter, so the gantt view's filtering changes only when the apply command
    /// runs FilterCommand.
    /// </summary>
    internal class DateRangeFilterDialogViewModel : GanttViewDialogViewModel
    {
        private DateRangeFilter filter;

        public DateTime StartDate
        {
            get
            {
                // A bound at DateTime.MinValue or MaxValue counts as unset and is shown as today,
                // so the picker opens on a usable date while the stored value stays as it is.
                return (this.filter.StartRange == DateTime.MinValue || this.filter.StartRange == DateTime.MaxValue) ? DateTime.Today : this.filter.StartRange;
            }

            set
            {
                // The comparison is against the stored value, not the displayed one, so picking
                // today while StartRange is MinValue still writes and raises the change.
                if (this.filter.StartRange != value)
                {
                    this.filter.StartRange = value;
                    this.RaisePropertyChanged("StartDate");
                }
            }
        }

        public DateTime EndDate
        {
            get
            {
                // Same unset rule as StartDate, applied to the end of the range.
                return (this.filter.EndRange == DateTime.MinValue || this.filter.EndRange == DateTime.MaxValue) ? DateTime.Today : this.filter.EndRange;
            }

            set
            {
                if (this.filter.EndRange != value)
                {
                    this.filter.EndRange = value;
                    this.RaisePropertyChanged("EndDate");
                }
            }
        }

        public DateRangeFilterDialogViewModel(RenvaLin ganttView)
            : base(ganttView)
        {
            // The view's current date range is copied into a new filter that is edited until applied;
            // any other current filter type starts a new, empty range filter.
            var current = view.FilterDefinition.CurrentFilter as DateRangeFilter;
            // Because the range is copied into a new object, closing without applying leaves the
            // view's active filter untouched.
            this.filter = current != null ? new DateRangeFilter(current.StartRange, current.EndRange) : new DateRangeFilter();
        }

        internal override void ExcuteApplyCommand(object dialog)
        {
            // The filter is applied before the close, so OnClose's check-mark refresh sees the new
            // filter.
            new FilterCommand(this.view, this.filter).Execute();
            this.CloseCommand.Execute(dialog);
        }

        internal override bool CanBeClosed(UserControl dialog)
        {
            // At most one picker is handled per request: the first open dropdown is closed and
            // false is returned, so the close needs a second request.
            var list = (dialog as DateRangeFilterEditor).GetChildren<C1DatePicker>().Where<C1DatePicker>(datePicker => datePicker.IsDropDownOpen == true);
            foreach (C1DatePicker datePicker in list)
            {
                datePicker.IsDropDownOpen = false;
                return false;
            }

            return true;
        }

        internal override void OnClose()
        {
            // Runs on close whether or not the filter was applied.
            this.view.UpdateFilterCheckMark();
        }
    }
}
