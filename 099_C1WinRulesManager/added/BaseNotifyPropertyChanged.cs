// Base of the rules manager's notifying objects (rules, ranges, styles, options, model); no part
// holds it. Written from its callers: SetProperty<T>(ref field, value, name) and OnPropertyChanged;
// a notifying value's changes are the property's (RuleInfo.Match looks at a rule's Style.Gradient).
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

        // Per property, the handler that passes a notifying value's own changes on.
        private Dictionary<string, PropertyChangedEventHandler> _forwarders;

        internal bool SetProperty<T>(ref T field, T value, string propertyName)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return false;
            // A notifying value (a rule's style, a style's gradient) changed in place changes this
            // property too: the rules model sees the edited style and the grid repaints.
            if (_forwarders == null)
                _forwarders = new Dictionary<string, PropertyChangedEventHandler>();
            if (!_forwarders.TryGetValue(propertyName, out var forward))
                _forwarders[propertyName] = forward = (s, e) => OnPropertyChanged(propertyName);
            if (field is INotifyPropertyChanged oldValue)
                oldValue.PropertyChanged -= forward;
            if (value is INotifyPropertyChanged newValue)
                newValue.PropertyChanged += forward;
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
