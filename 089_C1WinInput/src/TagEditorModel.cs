/*
 * Holds a tag editor's display settings and its tag list, and raises PropertyChanged for each
 * setting whose value changes. RefreshBinding rebuilds Tags from DataSource when that source is an
 * IList, turning each item into text with GetDisplayValue. LockUpdateBinding is true only while
 * that rebuild clears the tags, so a listener that mirrors tags back into the source can skip the
 * clear.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;

using C1.Win.Input.MultiSelect.Localization;

namespace C1.Win.Input
{
    internal class TagEditorModel : INotifyPropertyChanged
    {
        #region ** fields
        private string _headerFormat = "{count} items selected";
        private int _maxHeaderItems = -1;
        private string _placeholder = "";
        private string _separator = ",";
        private bool _showRemoveButton = true;

        #endregion fields

        #region * constructor

        public TagEditorModel()
        {
            Tags = new TagCollection();
        }

        #endregion constructor
        #region ** properties

        /// <summary>
        /// Setting a new source raises PropertyChanged but does not rebuild Tags by itself;
        /// RefreshBinding does that.
        /// </summary>
        public object DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                if (_dataSource != value)
                {
                    _dataSource = value;
                    OnPropertyChanged("DataSource");
                }
            }
        }

        public string DisplayMemberPath
        {
            get
            {
                return _displayMember;
            }
            set
            {
                if (_displayMember != value)
                {
                    _displayMember = value;
                    OnPropertyChanged("DisplayMemberPath");
                }
            }
        }

        public DisplayMode DisplayMode
        {
            get
            {
                return _displayMode;
            }
            set
            {
                if (_displayMode != value)
                {
                    _displayMode = value;
                    OnPropertyChanged("DisplayMode");
                }
            }
        }

        public string HeaderFormat
        {
            get
            {
                return _headerFormat;
            }
            set
            {
                if (_headerFormat != value)
                {
                    _headerFormat = value;
                    OnPropertyChanged("HeaderFormat");
                }
            }
        }

        /// <summary>
        /// Written only by RefreshBinding, around its Clear call.
        /// </summary>
        public bool LockUpdateBinding
        {
            get;
            private set;
        }

        public int MaxHeaderItems
        {
            get
            {
                return _maxHeaderItems;
            }
            set
            {
                if (_maxHeaderItems != value)
                {
                    _maxHeaderItems = value;
                    OnPropertyChanged("MaxHeaderItems");
                }
            }
        }

        public string Placeholder
        {
            get
            {
                return _placeholder;
            }
            set
            {
                if (_placeholder != value)
                {
                    _placeholder = value;
                    OnPropertyChanged("Placeholder");
                }
            }
        }

        public string Separator
        {
            get
            {
                return _separator;
            }
            set
            {
                // Null or empty is rejected with an ArgumentException, so the separator is never
                // empty.
                if (string.IsNullOrEmpty(value))
                {
                    throw new ArgumentException(Strings.SeparatorMustBeNotEmptyString);
                }
                if (_separator != value)
                {
                    _separator = value;
                    OnPropertyChanged("Separator");
                }
            }
        }

        public bool ShowRemoveButton
        {
            get
            {
                return _showRemoveButton;
            }
            set
            {
                if (value != _showRemoveButton)
                {
                    _showRemoveButton = value;
                    OnPropertyChanged("ShowRemoveButton");
                }
            }
        }

        /// <summary>
        /// Created once in the constructor and get-only, so handlers attached to it once keep
        /// receiving changes for the model's lifetime.
        /// </summary>
        public TagCollection Tags { get; }

        public bool TagWrap
        {
            get
            {
                return _tagWrap;
            }
            set
            {
                if (value != _tagWrap)
                {
                    _tagWrap = value;
                    OnPropertyChanged("TagWrap");
                }
            }
        }

        public bool ReadOnly
        {
            get
            {
                return _readOnly;
            }
            set
            {
                if (value != _readOnly)
                {
                    _readOnly = value;
                    OnPropertyChanged("ReadOnly");
                }
            }
        }

        #endregion
        #region ** Public Method

        public void RefreshBinding()
        {
            TagCollection tags = Tags;
            // The clear is flagged so that a listener which mirrors tags into the source skips it
            // instead of emptying the source.
            LockUpdateBinding = true;
            tags.Clear();
            LockUpdateBinding = false;

            // Tags stay empty when DataSource is null or is not an IList; an IListSource is not
            // unwrapped here.
            if (!(DataSource is IList list))
            {
                return;
            }

            // Display values are gathered first and then added in one AddRange call.
            List<string> values = new List<string>();
            foreach (object item in list)
            {
                values.Add(GetDisplayValue(item));
            }

            tags.AddRange(values);
        }

        /// <summary>
        /// Example: with DisplayMemberPath "Name" and an item whose Name property is "red", the
        /// result is "red". A null property value gives null rather than falling back to ToString.
        /// With no path, or when no such property or column exists, the result is item.ToString().
        /// </summary>
        public string GetDisplayValue(object item)
        {
            string pathName = DisplayMemberPath;
            if (!string.IsNullOrEmpty(pathName))
            {
                PropertyInfo pi = item.GetType().GetProperty(pathName);
                if (pi != null)
                {
                    return pi.GetValue(item, null)?.ToString();
                }

                if (item is DataRowView)
                {
                    DataRowView rowView = item as DataRowView;
                    if (rowView.Row.Table.Columns.Contains(pathName))
                    {
                        return rowView[pathName]?.ToString();
                    }
                }
            }
            return item.ToString();
        }

        #endregion
        #region ** NotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills the name only when it is omitted; every setter here passes the
        /// name explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
        #region ** fields
        private object _dataSource;
        private string _displayMember;
        private DisplayMode _displayMode;
        private bool _tagWrap;
        private bool _readOnly;
        #endregion fields
    }
}
