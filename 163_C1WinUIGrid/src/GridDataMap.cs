using C1.DataCollection;
using C1.WinUI.Core;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.UI.Xaml;

namespace C1.WinUI.Grid
{
    /// <summary>
    /// Provides a way to generate row headers and cell contents based on data.
    /// </summary>
    public class GridDataMap : DependencyObject
    {
        #region Public Interface

        /// <summary>
        /// Gets or sets an enumerable collection that is used to generate the row's contents.
        /// </summary>
        public IEnumerable ItemsSource
        {
            get { return (IEnumerable)GetValue(ItemsSourceProperty); }
            set { SetValue(ItemsSourceProperty, value); }
        }

        /// <summary>
        /// Gets a wrapped IDataCollection based on the ItemsSourceProperty.
        /// </summary>
        public IDataCollection<object> DataCollection { get; private set; }

        /// <summary>
        /// Gets or sets the name or path of the property that is used as the unique key.
        /// </summary>
        public string SelectedValuePath
        {
            get { return (string)GetValue(SelectedValuePathProperty); }
            set { SetValue(SelectedValuePathProperty, value); }
        }

        /// <summary>
        /// Gets or sets the name or path of the property that is displayed.
        /// </summary>
        public string DisplayMemberPath
        {
            get { return (string)GetValue(DisplayMemberPathProperty); }
            set { SetValue(DisplayMemberPathProperty, value); }
        }

        /// <summary>
        /// Gets the value that is displayed given the unique key value.
        /// </summary>
        public object GetDisplayValue(object value)
        {
            if (value != null && DataCollection != null)
            {
                // Returns the display member of the first item whose key equals the value, so with
                // duplicate keys only the first match is used. A null value, or no match, gives
                // null.
                var item = DataCollection.FirstOrDefault(i => i != null && object.Equals(i.GetPropertyValue<object>(SelectedValuePath, null), value));
                if (item != null)
                    return item.GetPropertyValue<object>(DisplayMemberPath, null);
            }

            return null;
        }

        /// <summary>
        /// Gets the unique key given the value that is displayed.
        /// </summary>
        public object GetKeyValue(object value)
        {
            if (value != null && DataCollection != null)
            {
                // The reverse lookup also takes the first match, so two items with the same
                // display text always map back to the first one's key.
                var item = DataCollection.FirstOrDefault(i => i != null && object.Equals(i.GetPropertyValue<object>(DisplayMemberPath, null), value));
                if (item != null)
                    return item.GetPropertyValue<object>(SelectedValuePath, null);
            }

            // Unlike GetDisplayValue, a value with no match is returned unchanged rather than
            // null, so text typed by the user that is not in the list passes through as its own
            // key.
            return value;
        }

        #endregion Public Interface

        #region Internal Interface

        /// <summary>
        /// Gets an enumerable collection that provides the data to be displayed.
        /// </summary>
        internal IDataCollection<string> DisplayValues
        {
            get
            {
                // A new projection over DataCollection is built on every read, so it reflects the
                // current items but should not be read repeatedly in a loop.
                return new C1SelectDataCollection<object, string>(DataCollection, (index, item) => { return item.GetPropertyValue<string>(DisplayMemberPath, new DefaultValueConverter()); });
            }
        }

        /// <summary>
        /// Gets an enumerable collection that provides the key values of the items.
        /// </summary>
        internal IDataCollection<object> KeyValues
        {
            get
            {
                return new C1SelectDataCollection<object, object>(DataCollection, (index, item) => { return item.GetPropertyValue<object>(SelectedValuePath, null); });
            }
        }

        #endregion Internal Interface

        #region Implementation

        private void OnItemsSourceChanged()
        {
            // A source that already implements IDataCollection is used directly; anything else is
            // wrapped, so DataCollection stays non-null after any assignment.
            DataCollection = ItemsSource as IDataCollection<object>;
            if (DataCollection == null)
            {
                DataCollection = new C1DataCollection<object>(ItemsSource);
            }
        }

        #endregion Implementation

        #region Implementation: Dependency Properties

        /// <summary>
        /// Identifies the ItemsSource dependency property.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<GridDataMap, IEnumerable>("ItemsSource", null, null, (dm, o, n) => dm.OnItemsSourceChanged());

        /// <summary>
        /// Identifies the SelectedValuePath dependency property.
        /// </summary>
        public static readonly DependencyProperty SelectedValuePathProperty =
            DependencyPropertyEx.Register<GridDataMap, string>("SelectedValuePath", "", null, null);

        /// <summary>
        /// Identifies the DisplayMemberPath dependency property.
        /// </summary>
        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyPropertyEx.Register<GridDataMap, string>("DisplayMemberPath", "", null, null);

        #endregion Implementation: Dependency Properties
    }
}
