// Written from the callers in this part: the command and list items the dialogs' view models bind to.
using System;
using System.Windows.Input;
using System.Windows.Media;

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// A command that runs an action of a view model (with or without the command's parameter); <see cref="CanExecute"/> is set by the view model and
    /// raises <see cref="CanExecuteChanged"/> when it changes.
    /// </summary>
    public class GanttViewCommand : ICommand
    {
        private readonly Action<object> _execute;
        private bool _canExecute = true;

        public GanttViewCommand(Action execute)
        {
            _execute = parameter => execute();
        }

        /// <summary>
        /// A command whose action gets the command's parameter (for example the dialog it closes).
        /// </summary>
        public GanttViewCommand(Action<object> execute)
        {
            _execute = execute;
        }

        public bool CanExecute
        {
            get { return _canExecute; }
            set
            {
                if (_canExecute != value)
                {
                    _canExecute = value;
                    CanExecuteChanged?.Invoke(this, EventArgs.Empty);
                }
            }
        }

        public event EventHandler CanExecuteChanged;

        bool ICommand.CanExecute(object parameter)
        {
            return _canExecute;
        }

        public void Execute(object parameter)
        {
            if (_canExecute)
                _execute(parameter);
        }
    }

    /// <summary>
    /// An enum value (or other value) with the text a list shows for it.
    /// </summary>
    public class GanttViewEnumItem
    {
        public string Name { get; set; }
        public object Value { get; set; }

        public override string ToString()
        {
            return Name;
        }
    }

    /// <summary>
    /// A value with the drawing a list shows for it (bar shapes, patterns, line styles).
    /// </summary>
    public class GanttViewVisualEnumItem
    {
        public object Value { get; set; }
        public Brush Visual { get; set; }
    }
}

namespace BELVIVAN.GanttView
{
    /// <summary>
    /// The choice of the zoom dialog: a fixed span, the entire project, the selected tasks or a custom number of days.
    /// </summary>
    internal enum ZoomDialogSelectMode
    {
        OneWeek,
        TwoWeeks,
        OneMonth,
        ThreeMonths,
        Entrie,
        Selected,
        Custom
    }
}
