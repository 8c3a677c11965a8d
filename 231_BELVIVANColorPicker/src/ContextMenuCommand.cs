/*
 * A minimal ICommand that runs a stored action and exposes a settable enabled state, used for the
 * hex box's cut, copy and paste.
 */
using System;
using System.Windows.Input;

namespace BELVIVAN.ColorPicker
{
    class ContextMenuCommand : ICommand
    {
        bool _canExecute;
        public bool CanExecute
        {
            get { return _canExecute; }
            // Every assignment, even of the same value, raises CanExecuteChanged so bound controls
            // re-query.
            set
            {
                _canExecute = value;
                if (CanExecuteChanged != null) CanExecuteChanged(this, EventArgs.Empty);
            }
        }

        Action<object> _parameterizedAction;
        Action _action;
        public ContextMenuCommand(Action<object> execute)
            : this()
        {
            _parameterizedAction = execute;
        }

        public ContextMenuCommand(Action execute) : this()
        {
            _action = execute;
        }

        public ContextMenuCommand()
        {
            // New commands start enabled.
            this._canExecute = true;
        }

        void DoExecute(object parameter)
        {
            // A parameterless action wins over a parameterized one; with neither set, execution
            // does nothing.
            if (_action != null)
            {
                _action();
                return;
            }
            if (_parameterizedAction != null)
            {
                _parameterizedAction(parameter);
                return;
            }
        }

        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// The parameter is ignored; the stored flag is reported.
        /// </summary>
        bool ICommand.CanExecute(object parameter)
        {
            return _canExecute;
        }

        void ICommand.Execute(object parameter)
        {
            DoExecute(parameter);
        }
    }
}
