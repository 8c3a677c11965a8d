/*
 * Adapts two delegates to ICommand, an action and an optional predicate. With no predicate, the
 * command can run exactly when an action exists. CanExecuteChanged fires only when
 * OnCanExecuteChanged is called.
 */
using System;
using System.Windows.Input;

namespace BELVIVAN.Viewer
{
    // Summary:
    //     Command.
    internal class Command : ICommand
    {
        private Predicate<object> _canExecute;
        private EventHandler _canExecuteChangedDelegate;
        private Action<object> _execute;

        public Command( Action<object> execute )
        {
            _execute = execute;
        }
        public Command(Action<object> execute, Predicate<object> canExecute)
        {
            _canExecute = canExecute;
            _execute = execute;
        }

        bool ICommand.CanExecute(object parameter)
        {
            return _canExecute != null ? _canExecute(parameter) : _execute != null;
        }

        void ICommand.Execute(object parameter)
        {
            // The predicate is checked again here, so a caller that skips CanExecute still cannot
            // run a disabled command.
            if (_canExecute == null || _canExecute(parameter))
            {
                if (_execute != null)
                    _execute(parameter);
            }
        }

        event System.EventHandler ICommand.CanExecuteChanged
        {
            add { _canExecuteChangedDelegate += value; }
            remove { _canExecuteChangedDelegate -= value; }
        }

        public void OnCanExecuteChanged()
        {
            if (_canExecuteChangedDelegate != null)
            {
                _canExecuteChangedDelegate(this, EventArgs.Empty);
            }
        }
    }
}
