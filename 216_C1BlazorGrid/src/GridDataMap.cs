/*
 * Maps values in both directions between a key member and a display member of the items in an
 * items source. Assigning ItemsSource fires the dependency-property callback, which sets
 * DataCollection, either by reusing a source that already is an IDataCollection<object> or by
 * wrapping it in a C1DataCollection<object>. The lookup methods and the two projected views all
 * read DataCollection, so ItemsSource must be set before they can return matches. Each lookup is a
 * linear scan that stops at the first matching item.
 */
using C1.Blazor.Core;
using C1.DataCollection;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace C1.Blazor.Grid
{
    /// <summary>
    /// Represents the map for downward searching of 
    /// object and display string based on certain same value.
    /// </summary>
    public class GridDataMap : IDependencyObject
    {
        #region Dependency
        /// <summary>
        /// The change callback keeps DataCollection in step with ItemsSource. Without it,
        /// DataCollection would stay null and every lookup would find nothing.
        /// </summary>
        public static readonly DependencyProperty ItemsSourceProperty =
            DependencyPropertyEx.Register<GridDataMap, IEnumerable>(nameof(ItemsSource),
                null,
                null,
                (dm, o, n) =>
                {
                    dm.OnItemsSourceChanged();
                });

        public static readonly DependencyProperty SelectedValuePathProperty =
            DependencyPropertyEx.Register<GridDataMap, string>(nameof(SelectedValuePath),
                "");

        public static readonly DependencyProperty DisplayMemberPathProperty =
            DependencyPropertyEx.Register<GridDataMap, string>(nameof(DisplayMemberPath),
                "");
        #endregion Dependency

        #region Properties
        public IEnumerable ItemsSource
        {
            get => (IEnumerable)GetValue(ItemsSourceProperty);
            set => SetValue(ItemsSourceProperty, value);
        }

        public IDataCollection<object>? DataCollection { get; private set; }

        public string SelectedValuePath
        {
            get => (string)GetValue(SelectedValuePathProperty);
            set => SetValue(SelectedValuePathProperty, value);
        }

        public string DisplayMemberPath
        {
            get => (string)GetValue(DisplayMemberPathProperty);
            set => SetValue(DisplayMemberPathProperty, value);
        }
        #endregion Properties

        #region Cache
        /// <summary>
        /// Each read builds a new projection over DataCollection that reads the DisplayMemberPath
        /// value of each item, converted to a string. It assumes ItemsSource has already been
        /// assigned.
        /// </summary>
        internal IDataCollection<string?>? DisplayValues
        {
            get
            {
                return new C1SelectDataCollection<object, string?>(DataCollection!, (index, item) =>
                {
                    return item.GetPropertyValue<string>(DisplayMemberPath, new DefaultValueConverter());
                });
            }
        }
        /// <summary>
        /// Like DisplayValues, a new projection is built on every read, here yielding the
        /// SelectedValuePath value of each item.
        /// </summary>
        internal IDataCollection<object?>? KeyValues
        {
            get
            {
                return new C1SelectDataCollection<object, object?>(DataCollection!, (index, item) =>
                {
                    return item.GetPropertyValue<object>(SelectedValuePath);
                });
            }
        }
        #endregion Cache

        #region Implementations
        /// <summary>
        /// When the source is not already an IDataCollection&lt;object&gt;, it is wrapped in a
        /// C1DataCollection&lt;object&gt; so the lookups can run over one collection type.
        /// </summary>
        private void OnItemsSourceChanged()
        {
            DataCollection = ItemsSource as IDataCollection<object>;
            if (DataCollection == null)
            {
                DataCollection = new C1DataCollection<object>(ItemsSource);
            }
        }
        /// <summary>
        /// Gets the display value of the
        /// associated collection based on certain same value.
        /// </summary>
        /// <param name="value">The item containing
        /// provided value.</param>
        public object? GetDisplayValue(object? value)
        {
            if (value != null && DataCollection != null)
            {
                // Keys are compared with object.Equals, so a boxed int key 1 does not match a long
                // 1. Null items are skipped.
                var item = DataCollection!.FirstOrDefault(i => i != null && Equals(i!.GetPropertyValue<object>(SelectedValuePath), value));
                if (item != null)
                {
                    return item!.GetPropertyValue<object>(DisplayMemberPath);
                }
            }
            // Returns null when the value is null, no source is set, or no item has that key. For
            // example, with items {Id=1, Name="Red"}, SelectedValuePath "Id" and DisplayMemberPath
            // "Name", 1 gives "Red" and 2 gives null.
            return null;
        }
        /// <summary>
        /// Gets the key value of the
        /// associated collection based on certain same value.
        /// </summary>
        /// <param name="value">The item containing
        /// provided value.</param>
        public object? GetKeyValue(object? value)
        {
            if (value != null && DataCollection != null)
            {
                // This is the reverse of GetDisplayValue: it searches by display member and
                // returns the key.
                var item = DataCollection!.FirstOrDefault(i => i != null && Equals(i!.GetPropertyValue<object>(DisplayMemberPath), value));
                if (item != null)
                {
                    return item!.GetPropertyValue<object>(SelectedValuePath);
                }
            }
            // When nothing matches, the input itself is returned rather than null. With the items
            // above, "Red" gives 1, but "Blue" gives "Blue".
            return value;
        }
        #endregion Implementations

        void SetValue(DependencyProperty dp, object? value)
        {
            dp.SetValue(this, value, true);
        }

        object? GetValue(DependencyProperty dp)
        {
            return dp.GetValue(this);
        }
    }
}
