using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace C1.BarCode
{
    /// <summary>
    /// Base class for all complex types
    /// </summary>
    public class ComplexProperty : INotifyPropertyChanged
    {

        /// <summary>
        /// INotify Property.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// when PropertyChanged raise form PropertyChangedEventHandler
        /// </summary>
        /// <param name="propertyName">The property name</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // With no subscribers the event is null, so it is checked before raising.
            if (PropertyChanged != null)
            {
                PropertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        /// <summary>
        /// Sets the field.
        /// </summary>
        /// <param name="field">The field.</param>
        /// <param name="value">The value.</param>
        /// <param name="propertyName">Name of the property.</param>
        protected bool SetField<T>(ref T field, T value, string propertyName)
        {
            // Returning false on an equal value means no PropertyChanged event is raised, so
            // listeners only see real changes.
            if (EqualityComparer<T>.Default.Equals(field, value)) return false;
            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }

    }

}
