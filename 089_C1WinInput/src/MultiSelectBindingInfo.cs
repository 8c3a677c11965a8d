using System;
using System.Collections.Generic;
using System.ComponentModel;

using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input
{
    /// <summary>
    /// Represents a set of binding properties that are used to establish simple data binding.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class MultiSelectBindingInfo : INotifyPropertyChanged
    {
        #region ** fields

        /// <summary>
        /// The tag source and the drop-down source are held separately. Each has its own member
        /// path, so the tags and the list can be bound to different objects.
        /// </summary>
        private object _tagsDataSource;
        /// <summary>
        /// Member paths start empty rather than null, to match their DefaultValue(""). Assigning
        /// null is still accepted and counts as a change from "".
        /// </summary>
        private string _tagsMemberPath = string.Empty;
        private object _dataSource;
        private string _dataMember = string.Empty;
        private string _checkedMemberPath = string.Empty;
        private string _displayMemberPath = string.Empty;
        private string _disabledMemberPath = string.Empty;
        private string _valueMemberPath = string.Empty;

        #endregion

        #region ** ctor

        /// <summary>
        /// Code outside this assembly cannot construct this class directly. It is exposed as a
        /// nested property that the designer expands through ExpandableObjectConverter.
        /// </summary>
        internal MultiSelectBindingInfo()
        {
        }

        #endregion

        #region properties

        /// <summary>
        /// Gets or sets the object used as the data source for the tags of C1MultiSelect control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.TagsDataSource", "Gets or sets the object used as the data source for the tags of C1MultiSelect control.")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object TagsDataSource
        {
            get
            {
                return _tagsDataSource;
            }
            set
            {
                // No event is raised when the same source is assigned again. The comparison uses
                // the object's Equals.
                SetField(ref _tagsDataSource, value, "TagsDataSource");
            }
        }

        /// <summary>
        /// Gets or sets a path to a value on the source object for the tags of C1MultiSelect control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.TagsMemberPath", "Gets or sets a path to a value on the source object for the tags of C1MultiSelect control.")]
        [DefaultValue("")]
        public string TagsMemberPath
        {
            get
            {
                return _tagsMemberPath;
            }
            set
            {
                SetField(ref _tagsMemberPath, value, "TagsMemberPath");
            }
        }


        /// <summary>
        /// Gets or sets the object used as the data source for the drop-down part of C1MultiSelect control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.DataSource", "Gets or sets the object used as the data source for the drop-down part of C1MultiSelect control.")]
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
                SetField(ref _dataSource, value, "DataSource");
            }
        }

        /// <summary>
        /// Gets or sets a name of a specific record set within the DataSource.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.DataMember", "Gets or sets a name of a specific record set within the DataSource.")]
        [DefaultValue("")]
        public string DataMember
        {
            get
            {
                return _dataMember;
            }
            set
            {
                SetField(ref _dataMember, value, "DataMember");
            }
        }

        /// <summary>
        /// Gets or sets the name of the property used to control the check boxes placed next to each item.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.CheckedMemberPath", "Gets or sets the name of the property used to control the check boxes placed next to each item.")]
        [DefaultValue("")]
        public string CheckedMemberPath
        {
            get
            {
                return _checkedMemberPath;
            }
            set
            {
                SetField(ref _checkedMemberPath, value, "CheckedMemberPath");
            }
        }

        /// <summary>
        /// Gets or sets the name of the property used to control the enable or disable status to each item.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.DisabledMemberPath", "Gets or sets the name of the property used to control the enable or disable status to each item.")]
        [DefaultValue("")]
        public string DisabledMemberPath
        {
            get
            {
                return _disabledMemberPath;
            }
            set
            {
                SetField(ref _disabledMemberPath, value, "DisabledMemberPath");
            }
        }

        /// <summary>
        /// Gets or sets a path to a value on the source object to serve as the visual representation of the object.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.DisplayMemberPath", "Gets or sets a path to a value on the source object to serve as the visual representation of the object.")]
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

        /// <summary>
        /// The property path that is used to get the value of item in the C1MultiSelect.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1MultiSelect.ValueMemberPath", "The property path that is used to get the value of item in the C1MultiSelect.")]
        [DefaultValue("")]
        public string ValueMemberPath
        {
            get
            {
                return _valueMemberPath;
            }
            set
            {
                SetField(ref _valueMemberPath, value, "ValueMemberPath");
            }
        }

        #endregion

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
            // A null name is how INotifyPropertyChanged signals that every property changed. The
            // setters here always pass their own name.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Set new value for property.
        /// </summary>
        internal bool SetField<T>(ref T field, T value, string propertyName = null)
        {
            // EqualityComparer<T>.Default handles null on either side and compares strings by
            // value. Assigning "" over "" is a no-op, but null over "" is not.
            if (EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            // The field is stored before the event fires, so handlers that read the property see
            // the new value.
            field = value;
            OnPropertyChanged(propertyName);

            // The return value tells the caller whether anything changed. The property setters
            // here ignore it.
            return true;
        }

        #endregion
    }
}
