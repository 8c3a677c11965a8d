/*
 * Provides two WPF helpers for the expression editor: a one-way value converter that turns a
 * function item's arguments into bulleted description text, and a command that forwards its
 * parameter to a stored action. The command's executable state is fixed when it is constructed.
 */
using System;
using System.Windows.Data;
using C1.ExpressionEditor.Engine;
using System.Windows.Input;

namespace BELVIVAN.ExpressionEditor
{
    /// <summary>
    /// Converter, that returns description for arguments of function.
    /// </summary>
    public class ArgumentConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            var res = string.Empty;
            var item = value as ExpressionItem;
            // Only items whose ItemType value is greater than Field's get argument text; null or
            // any value that is not an ExpressionItem gives an empty string.
            if (item != null && (int)item.ItemType > (int)ItemType.Field)
            {
                foreach (var arg in item.Arguments)
                {
                    // Arguments with IsShowDescription false add nothing; each shown argument adds
                    // one line such as "  ● x - text".
                    res += arg.IsShowDescription ? "  ● " + arg.Name + " - " + arg.Description + "\n" : "";
                }
            }
            return res;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
        #endregion
    }

    /// <summary>
    /// Command that invokes an action.
    /// </summary>
    public class CommandHandler : ICommand
    {
        private Action<object> _action;
        private bool _canExecute;
        public CommandHandler(Action<object> action, bool canExecute)
        {
            _action = action;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Returns the flag given to the constructor and ignores the parameter.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            return _canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public void Execute(object parameter)
        {
            _action.Invoke(parameter);
        }
    }

}
