using C1.Win.Collections.ObjectModel;
using C1.Win.TreeView.Localization;
using System;
using System.ComponentModel;

namespace C1.Win.TreeView
{
    /// <summary>
    /// Represents a set of properties describing how to bind the <see cref="C1TreeView"/> to a data source.
    /// </summary>
    [TypeConverter(typeof(ExpandableObjectConverter))]
    public class BindingInfo : INotifyPropertyChanged
    {
        private object _dataSource;
        private BindingMode _bindingMode;
        private bool _autoGenerateColumns;

        /// <summary>
        /// Initializes a new instance of the <see cref="BindingInfo"/> class.
        /// </summary>
        public BindingInfo()
        {
            // Each path forwards both collection and item changes as PropertyChanged for its
            // string property. Listeners therefore see edits made through the path object, not
            // just through the string setter.
            this.DataMemberPath = new PropertyPath();
            this.DataMemberPath.CollectionChanged += (s, e) => this.OnPropertyChanged(nameof(DataMember));
            this.DataMemberPath.ItemChanged += (s, e) => this.OnPropertyChanged(nameof(DataMember));

            this.CheckedMemberPath = new PropertyPath();
            this.CheckedMemberPath.CollectionChanged += (s, e) => this.OnPropertyChanged(nameof(CheckedFieldName));
            this.CheckedMemberPath.ItemChanged += (s, e) => this.OnPropertyChanged(nameof(CheckedFieldName));

            this.DisabledMemberPath = new PropertyPath();
            this.DisabledMemberPath.CollectionChanged += (s, e) => this.OnPropertyChanged(nameof(DisabledFieldName));
            this.DisabledMemberPath.ItemChanged += (s, e) => this.OnPropertyChanged(nameof(DisabledFieldName));

            // These assignments run after the initializers on the KeyMemberPath and
            // ParentKeyMemberPath declarations. The instances created here are the ones that
            // remain and carry the handlers.
            this.KeyMemberPath = new PropertyPath();
            this.KeyMemberPath.CollectionChanged += (s, e) => this.OnPropertyChanged(nameof(KeyField));
            this.KeyMemberPath.ItemChanged += (s, e) => this.OnPropertyChanged(nameof(KeyField));

            this.ParentKeyMemberPath = new PropertyPath();
            this.ParentKeyMemberPath.CollectionChanged += (s, e) => this.OnPropertyChanged(nameof(ParentKeyField));
            this.ParentKeyMemberPath.ItemChanged += (s, e) => this.OnPropertyChanged(nameof(ParentKeyField));
        }
        /// <summary>
        /// Gets or sets a value indicating type of the bound mode.
        /// </summary>
        [C1Category("Data")]
        [C1Description("BindingInfo.BindingMode", "Gets or sets a value indicating type of the bound mode.")]
        [DefaultValue(BindingMode.OneWay)]
        public BindingMode BindingMode
        {
            get => this._bindingMode;
            // SetField raises PropertyChanged only when the value differs under
            // EqualityComparer<T>.Default. Assigning the current value is silent.
            set => this.SetField(ref this._bindingMode, value, nameof(BindingMode));
        }

        /// <summary>
        /// Gets or sets a value indicating whether bound fields are automatically created for each field in the data source.
        /// </summary>
        [C1Category("Data")]
        [C1Description("BindingInfo.AutoGenerateColumns", "Gets or sets a value indicating whether bound fields are automatically created for each field in the data source.")]
        [DefaultValue(false)]
        public bool AutoGenerateColumns
        {
            get => this._autoGenerateColumns;
            set => this.SetField(ref this._autoGenerateColumns, value, nameof(AutoGenerateColumns));
        }

        /// <summary>
        /// Gets or sets the object used as the data source for the current tree view control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("BindingInfo.DataSource", "Gets or sets the object used as the data source for the current tree view control.")]
        [DefaultValue(null)]
        [AttributeProvider(typeof(IListSource))]
        public object DataSource
        {
            get => this._dataSource;
            // The data source is compared with its type's Equals. Assigning the same object again
            // raises no event.
            set => this.SetField(ref this._dataSource, value, nameof(DataSource));
        }

        /// <summary>
        /// Gets or sets a name of a specific record set within the DataSource.
        /// </summary>
        [C1Category("Data")]
        [C1Description("BindingInfo.DataMember", "Gets or sets a name of a specific record set within the DataSource.")]
        [Editor("System.Windows.Forms.Design.DataMemberFieldEditor, System.Design.Core", typeof(System.Drawing.Design.UITypeEditor))]
        [DefaultValue("")]
        public string DataMember
        {
            // The string is never stored; it is rebuilt from DataMemberPath on every read.
            get => this.DataMemberPath.GetPathString();
            set
            {
                // Setting the text the path already produces leaves the path untouched, so no
                // change event is raised.
                if (this.DataMember != value)
                {
                    this.DataMemberPath.SetPath(value);
                }
            }
        }

        /// <summary>
        /// Hidden from the property grid and from designer serialization; the string DataMember is
        /// the persisted form.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyPath DataMemberPath { get; }

        /// <summary>
        /// Gets or sets the list of fields to be used for binding with checkboxes depending on the level of the node.
        /// </summary>
        [C1Category("Data")]
        [C1Description("BindingInfo.CheckedFieldName", "Gets or sets the list of fields to be used for binding with checkboxes depending on the level of the node.")]
        [DefaultValue("")]
        public string CheckedFieldName
        {
            get => this.CheckedMemberPath.GetPathString();
            set
            {
                if (this.CheckedFieldName != value)
                {
                    this.CheckedMemberPath.SetPath(value);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyPath CheckedMemberPath { get; }

        /// <summary>
        /// Gets or sets the list of fields to be used for binding with enabled properties depending on the level of the node.
        /// </summary>
        [C1Category("Data")]
        [C1Description("BindingInfo.DisabledFieldName", "Gets or sets the list of fields to be used for binding with enabled properties depending on the level of the node.")]
        [DefaultValue("")]
        public string DisabledFieldName
        {
            get => this.DisabledMemberPath.GetPathString();
            set
            {
                if (this.DisabledFieldName != value)
                {
                    this.DisabledMemberPath.SetPath(value);
                }
            }
        }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyPath DisabledMemberPath { get; }

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyPath KeyMemberPath { get; } = new PropertyPath();

        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public PropertyPath ParentKeyMemberPath { get; } = new PropertyPath();

        /// <summary>
        /// Gets or sets a value representing the data source field identifying the parent record in this data source.
        /// </summary>
        [C1Category("Data")]
        [C1Description("BindingInfo.ParentKeyField", "Gets or sets a value representing the data source field identifying the parent record in this data source.")]
        [DefaultValue("")]
        public string ParentKeyField
        {
            get => this.ParentKeyMemberPath.GetPathString();
            set
            {
                if (this.ParentKeyField != value)
                {
                    this.ParentKeyMemberPath.SetPath(value);
                }
            }
        }

        /// <summary>
        /// Gets or sets a value specifying the key field of the data source bound to the tree view control.
        /// </summary>
        [C1Category("Data")]
        [C1Description("BindingInfo.KeyField", "Gets or sets a value specifying the key field of the data source bound to the tree view control.")]
        [DefaultValue("")]
        public string KeyField
        {
            get => this.KeyMemberPath.GetPathString();
            set
            {
                if (this.KeyField != value)
                {
                    this.KeyMemberPath.SetPath(value);
                }
            }
        }

        [C1Category("Behavior")]
        [C1Description("BindingInfo.PropertyChanged", "Occurs when a property value changes.")]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// A null name is passed through as is. By the INotifyPropertyChanged convention, that
        /// means every property may have changed.
        /// </summary>
        protected void OnPropertyChanged(string propertyName = null)
        {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Returns true only when the field was replaced and the event was raised. Callers can use
        /// the result to skip follow-up work.
        /// </summary>
        internal bool SetField<T>(ref T field, T value, string propertyName = null)
        {
            if (System.Collections.Generic.EqualityComparer<T>.Default.Equals(field, value))
            {
                return false;
            }

            field = value;
            this.OnPropertyChanged(propertyName);
            return true;
        }
    }
}
