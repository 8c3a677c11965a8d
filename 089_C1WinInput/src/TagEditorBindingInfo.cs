using System.Collections.Generic;
using System.ComponentModel;

using C1.Win.Input.MultiSelect.Localization;
using System;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a set of binding properties of the C1TagEditor control.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class TagEditorBindingInfo : INotifyPropertyChanged
    {
        #region ** fields

        private object _dataSource;
        private string _displayMemberPath = string.Empty;

        #endregion

        #region ** ctor

        /// <summary>
        /// Code outside this assembly cannot construct this class directly; it is edited as an
        /// expandable nested property.
        /// </summary>
        internal TagEditorBindingInfo()
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the object used as the data source for the current C1TagEditor control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TagEditor.DataSource", "Gets or sets the object used as the data source for the current C1TagEditor control.")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                // Assigning an equal source raises no PropertyChanged. Listeners only react to
                // real changes.
                SetField(ref _dataSource, value, "DataSource");
            }
        }

        /// <summary>
        /// Gets or sets a path to display value on the source object.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1TagEditor.DisplayMemberPath", "Gets or sets a path to display value on the source object.")]
        [DefaultValue("")]
        public string DisplayMemberPath
        {
            get
            {
                return _displayMemberPath;
            }
            set
            {
                SetField(ref _displayMemberPath, value, "DisplayMemberPath");
            }
        }

        #endregion properties

        #region ** NotifyPropertyChanged

        /// <summary>
        /// Event that raised when value of a property is changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raise evet NotifyPropertyChanged.
        /// </summary>
        protected void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Set new value for property.
        /// </summary>
        internal bool SetField<T>(ref T field, T value, string propertyName = null)
        {
            // Null is handled on both sides. Strings compare by value, so setting the same path
            // text twice is ignored.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is assigned before the event, so handlers observe the new value.
            field = value;
            OnPropertyChanged(propertyName);

            return true;
        }

        #endregion
    }
}
