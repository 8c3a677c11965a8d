// Base of the rules manager's notifying objects (rules, ranges, styles, options, model); no part
// holds it. Written from its callers: SetProperty<T>(ref field, value, name) and OnPropertyChanged.
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.Win.RulesManager.Model
{
    /// <summary>
    /// Raises <see cref="PropertyChanged"/> when a property set through SetProperty changes.
    /// </summary>
    public abstract class BaseNotifyPropertyChanged : INotifyPropertyChanged
    {
        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        internal bool SetProperty<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

        internal void OnPropertyChanged(string propertyName)
        {
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Raises the <see cref="PropertyChanged"/> event.
        /// </summary>
        protected virtual void OnPropertyChanged(PropertyChangedEventArgs args)
        {
            PropertyChanged?.Invoke(this, args);
        }
    }
}
