/*
 * Caches, per member path, numeric values read from every item of a data source, plus the runtime
 * type of those values, and reports source changes through a callback. A dimension index selects
 * one path; GetValues and GetDataType fill that slot lazily via BuildCache, InitBoundSeries,
 * BindValues and GetDoubleValues, and later reads reuse it until ClearCache or ResetAll drops it.
 * A CollectionHelper watches the source, sets the changed flag and calls the owner's callback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;


namespace BELVIVAN.Chart
{

    internal class BoundSeriesArrays : IDisposable
    {
        private string[] _memberPaths;
        private object _itemsSource;
        /// <summary>
        /// One array per dimension; a null slot means not yet read or not cacheable, and the field
        /// is null until the first read after construction or ResetAll.
        /// </summary>
        private double[][] _values;
        private System.Type[] _dataTypes;

        private CollectionHelper _collectionHelper;

        // Do not do the real process in this class. Just set the flag.
        // This handler is processed by the owning series, which refreshes the chart.
        private System.Action _processCollectionChanged;

        /// <summary>
        /// Cleared only when a different ItemsSource is assigned; the owner reads it through
        /// IsCollectionChanged to decide whether to reset.
        /// </summary>
        private bool _collectionChanged = false;

        public BoundSeriesArrays(string[] mp, object itemsSource, System.Action processCollectionChanged)
        {
            _memberPaths = mp;
            _itemsSource = itemsSource;
            if (_collectionHelper == null)
            {
                _collectionHelper = new CollectionHelper(_itemsSource);
                _collectionHelper.CollectionChanged += OnCollectionChanged;
            }
            this._processCollectionChanged = processCollectionChanged;
        }

        private void OnCollectionChanged(object sender, System.EventArgs e)
        {
            _collectionChanged = true;
            if (this._processCollectionChanged != null)
            {
                this._processCollectionChanged();
            }
        }

        public string[] MemberPaths
        {
            get
            {
                return _memberPaths;
            }
            set
            {
                _memberPaths = value;
            }
        }

        public object ItemsSource
        {
            get
            {
                return _itemsSource;
            }
            set
            {
                if (_itemsSource != value)
                {
                    _itemsSource = value;
                    // Cached arrays are not dropped here, so callers reset them before assigning a
                    // new source.
                    _collectionChanged = false;
                    _collectionHelper.ItemsSource = _itemsSource;
                }
            }
        }

        public bool IsCollectionChanged => _collectionChanged;

        public double[] GetValues(int dim)
        {
            if (!BuildCache(dim))
            {
                return null;
            }
            return _values[dim];
        }

        public System.Type GetDataType(int dim)
        {
            if (!BuildCache(dim))
            {
                return null;
            }

            return _dataTypes[dim];
        }

        /// <summary>
        /// Also clears MemberPaths, so it must be assigned again before the next read, since
        /// InitBoundSeries sizes its arrays from its length.
        /// </summary>
        public void ResetAll()
        {
            ClearCache();
        }

        private bool InitBoundSeries()
        {
            if (_itemsSource == null)
            {
                return false;
            }
            _values = new double[_memberPaths.Length][];
            _dataTypes = new System.Type[_memberPaths.Length];

            return true;
        }

        private void ClearCache()
        {
            _memberPaths = null;
            _values = null;
            _dataTypes = null;
        }

        /// <summary>
        /// Needs the arrays to exist and dim in range; the next read of this dim rebinds.
        /// </summary>
        public void ClearCache(int dim)
        {
            _values[dim] = null;
            _dataTypes[dim] = null;
        }

        private bool BuildCache(int dim)
        {
            if (_values == null && !InitBoundSeries())
            {
                return false;
            }

            if (dim < 0 || dim >= MemberPaths.Length)
            {
                return false;
            }

            if (_values[dim] == null)
            {
                BindValues(dim);
            }

            return true;
        }

        private bool BindValues(int dim)
        {
            _values[dim] = GetDoubleValues(_itemsSource, dim);
            // String data leaves the slot null, so each later read rebinds: GetValues returns null
            // while GetDataType still reports typeof(string).
            if (_dataTypes[dim] == typeof(string)) // don't cache for string data
            {
                _values[dim] = null;
            }

            return _values[dim] != null;
        }

        private double[] GetDoubleValues(object itemsSource, int dim)
        {
            var doubleList = new List<double>();
            System.Type type = null;
            if (itemsSource is IEnumerable enumerable)
            {
                var careMemberPath = _memberPaths[dim].Trim();
                // A blank path returns null before any item is read, leaving this dim's type
                // unchanged.
                if (string.IsNullOrEmpty(careMemberPath))
                {
                    return null; // To ColumnSeries, direction column should be supplied
                }

                foreach (var item in enumerable)
                {
                    if (item is INotifyPropertyChanged nItem && _collectionHelper != null)
                    {
                        _collectionHelper.AttachPropertyChangedEvent(nItem);
                    }

                    var value = C1.Chart.DataUtils.GetValue(item, careMemberPath);

                    if (value != null)
                    {
                        type = value.GetType();
                    }

                    doubleList.Add(C1.Chart.DataUtils.ToDouble(value));
                }

                // Type comes from the last non-null value: values 3, null, 5 give Int32 and three
                // doubles.
                _dataTypes[dim] = type;

                // A non-enumerable source also yields an empty array and leaves the type unset.
                if (type == null && dim == 1)
                {
                    // no y-axis value
                    doubleList.Clear();
                }
            }
            // if there is no itemsource/doublelist, simply don't draw this column
            if (doubleList == null)
            {
                return null;
            }
            return doubleList.ToArray();
        }

        public void Dispose()
        {
            if (_collectionHelper != null)
            {
                // Unsubscribing first keeps a late notification from reaching this instance.
                _collectionHelper.CollectionChanged -= OnCollectionChanged;
                _collectionHelper.Dispose();
                _collectionHelper = null;
            }
        }
    }
}
