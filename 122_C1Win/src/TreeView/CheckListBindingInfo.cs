using System;
using System.ComponentModel;
using C1.Win.TreeView.Localization;

namespace C1.Win.TreeView
{
    #region information
    // Lets the designer show these binding options as a nested, expandable group.
    [System.ComponentModel.TypeConverterAttribute(typeof(System.ComponentModel.ExpandableObjectConverter))]
    #endregion information
    /// <summary>
    /// Represents data binding options of C1CheckList manager.
    /// </summary>
    public class CheckListBindingInfo : INotifyPropertyChanged
    {
        #region ctor
        /// <summary>
        /// Created only inside the assembly. DataSource starts null and every member path starts as
        /// an empty string, matching the DefaultValue attributes.
        /// </summary>
        internal CheckListBindingInfo()
        { }
        #endregion ctor

        #region Public Properties

        /// <summary>
        /// Gets or sets the object used as the data source for the current <see cref="C1CheckList"/> control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.DataSource", "Gets or sets the object used as the data source for the current C1CheckList control.")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get { return _dataSource; }
            set
            {
                // The default equality comparer calls the source object's Equals, so a different
                // source that compares equal raises no notification.
                SetField<object>(ref _dataSource, value, "DataSource");
            }
        }

        /// <summary>
        ///     Gets or sets a name of a specific record set within the DataSource.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.DataMember", "Gets or sets a name of a specific record set within the DataSource.")]
        [DefaultValue("")]
        public string DataMember
        {
            get { return _dataMember; }
            set
            {
                // Strings compare by value, so setting the same name again raises nothing. Null is
                // accepted and counts as a change from the empty default.
                SetField<string>(ref _dataMember, value, "DataMember");
            }
        }

        /// <summary>
        /// Empty, not null, is the unset state and matches DefaultValue("").
        /// </summary>
        private string _dataMember = string.Empty;
        private object _dataSource = null;

        /// <summary>
        /// Gets or sets the name of the property used to control the check boxes placed next to each item.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.CheckedMemberPath", "Gets or sets the name of the property used to control the check boxes placed next to each item.")]
        [DefaultValue("")]
        public string CheckedMemberPath
        {
            get { return _checkedMemberPath; }
            set
            {
                SetField<string>(ref _checkedMemberPath, value, "CheckedMemberPath");
            }
        }

        /// <summary>
        /// Gets or sets the name of the property used to control the enable or disable status to each item.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.DisabledMemberPath", "Gets or sets the name of the property used to control the enable or disable status to each item.")]
        [DefaultValue("")]
        public string DisabledMemberPath
        {
            get { return _disabledMemberPath; }
            set
            {
                SetField<string>(ref _disabledMemberPath, value, "DisabledMemberPath");
            }
        }

        /// <summary>
        /// Gets or sets a path to a value on the source object to serve as the visual representation of the object.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.DisplayMemberPath", "Gets or sets a path to a value on the source object to serve as the visual representation of the object.")]
        [DefaultValue("")]
        public string DisplayMemberPath
        {
            get { return _displayMemberPath; }
            set
            {
                SetField<string>(ref _displayMemberPath, value, "DisplayMemberPath");
            }
        }

        /// <summary>
        /// The property path that is used to get the value of item in the <see cref="C1CheckList"/>.
        /// </summary>
        [C1Category("Data")]
        [C1Description("C1CheckList.ValueMemberPath", "The property path that is used to get the value of item in the C1CheckList.")]
        [DefaultValue("")]
        public string ValueMemberPath
        {
            get { return _valueMemberPath; }
            set
            {
                SetField<string>(ref _valueMemberPath, value, "ValueMemberPath");
            }
        }
        #endregion Public Properties

        #region event
        #region PropertyChanged
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// By the INotifyPropertyChanged convention, a null name tells listeners that any property
        /// may have changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion PropertyChanged

        #region SetField
        /// <summary>
        /// Returns true only when the value differed and PropertyChanged was raised.
        /// </summary>
        internal bool SetField<T>(ref T field, T value, string propertyName = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            OnPropertyChanged(propertyName);
            return true;
        }
        #endregion SetField
        #endregion event

        #region fields
        /// <summary>
        /// All paths start empty, matching their DefaultValue("") attributes.
        /// </summary>
        private string _checkedMemberPath = string.Empty;
        private string _displayMemberPath = string.Empty;
        private string _disabledMemberPath = string.Empty;
        private string _valueMemberPath = string.Empty;
        #endregion fields
    }
}
