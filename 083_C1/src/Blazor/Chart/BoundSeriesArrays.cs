/*
 * Turns an items source and two binding strings (an X binding and a value binding) into one double
 * array and one value type per binding name. The arrays are built only when asked for.
 * `initBoundSeries` splits the combined binding list into `_bindingNames` and allocates empty
 * slots. `buildCache` fills a single dimension through `bindValues`, which hands the work to
 * `ReflectedDoubles`. Setting `Binding`, `BindingX` or `ItemSource` clears every cache, so the
 * next read rebuilds from the new inputs. The item count is worked out once per cache lifetime and
 * kept in `_knownLength`.
 */
using C1.Chart;
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Blazor.Chart
{
    internal class BoundSeriesArrays
    {
        /// <summary>
        /// Value binding. It may hold several comma-separated names; it is joined after `_bindingX`
        /// when the name list is built.
        /// </summary>
        string _binding;
        string _bindingX;
        object _itemsSource;

        /// <summary>
        /// Set by `getCount` from `_itemsSource`. It stays null when the source is not an
        /// `IEnumerable`, such as a `DataTable` or `DataSet`.
        /// </summary>
        IEnumerable _itemsEnumerable;
        string[] _bindingNames;
        /// <summary>
        /// One slot per binding name. A null slot means that dimension has not been bound yet, or
        /// that it produced no usable values.
        /// </summary>
        double[][] _values;
        Type[] _dataType;
        /// <summary>
        /// Item count cache. -1 means not yet counted. It is reset to -1 by `clearCache`.
        /// </summary>
        int _knownLength = -1;

        public BoundSeriesArrays()
        {
        }
        public BoundSeriesArrays(string binding, string bindingX, object itemsSource)
        {
            _binding = binding;
            _bindingX = bindingX;
            _itemsSource = itemsSource;
        }


        #region internal methods
        /// <summary>
        /// Lazily builds the name list and the empty value/type slots. It returns false, leaving
        /// everything null, when there is no source or the value binding is blank.
        /// </summary>
        private bool initBoundSeries()
        {
            if (_itemsSource == null || string.IsNullOrWhiteSpace(_binding))
            {
                return false;
            }

            // The X binding comes first in the combined string. A blank X binding still leaves a
            // leading comma, so the value bindings keep their position after it.
            string bindingNames = (string.IsNullOrWhiteSpace(_bindingX) ? "" : _bindingX) + "," + (string.IsNullOrWhiteSpace(_binding) ? "" : _binding);

            _bindingNames = DataUtils.SplitBindings(bindingNames);

            // Swaps the first two split entries, so the entry that followed the X binding lands in
            // dimension 0 and the X entry moves to dimension 1.
            string s = _bindingNames[0];
            _bindingNames[0] = _bindingNames[1];
            _bindingNames[1] = s;

            _values = new double[_bindingNames.Length][];
            _dataType = new Type[_bindingNames.Length];

            return true;
        }

        /// <summary>
        /// Shared setter for both binding strings. An equal value changes nothing, so repeated
        /// assignment does not throw away built arrays.
        /// </summary>
        private void setBinding(ref string binding, string value)
        {
            if (binding != value)
            {
                binding = value;
                clearCache();
            }
        }
        #endregion internal methods

        #region public methods

        /// <summary>
        /// The binding of the series values,such as "Data[0]","Data[1]","YValues","XValue,"YValue","Y", etc.
        /// </summary>
        public string Binding { get => _binding;
            set
            {
                setBinding(ref _binding, value);
            }
        }

        /// <summary>
        /// The X binding of the series values,such as "value","date","XOffset","X", etc.
        /// </summary>
        public string BindingX
        {
            get => _bindingX;
            set
            {
                setBinding(ref _bindingX, value);
            }
        }

        /// <summary>
        /// Gets or sets a collection that is used to generate the content of the control.
        /// This can be any enumerable object, for example an <see cref="IList"/> or an <see cref="IQueryable"/> object.
        /// </summary>
        public object ItemSource
        {
            get { return this._itemsSource; }
            set
            {
                this._itemsSource = value;
                this.clearCache();
            }
        }

        /// <summary>
        /// Returns the number of binding field
        /// </summary>
        public int GetBindingCount()
        {
            // Triggers lazy initialisation. The result is 0 whenever there is no items source or
            // the value binding is blank.
            if (_bindingNames == null && !initBoundSeries())
            {
                return 0;
            }

            if (_bindingNames == null)
            {
                return 0;
            }

            return _bindingNames.Length;
        }

        /// <summary>
        /// Returns the double member specified by the index argument.
        /// </summary>
        /// <param name="dim">
        /// An zero-based integer that specifies the dimention to return.This number corresponds to the <see cref="GetBindingCount"/> method,
        /// so it must be in the range [0..GetBindingCount()-1].
        /// </param>
        public double[] GetValues(int dim)
        {
            // `buildCache` rejects an out-of-range `dim` or a missing source. It fills the slot on
            // first use, so later calls return the same array.
            if (!buildCache(dim))
            {
                return null;
            }

            return _values[dim];
        }

        /// <summary>
        /// Uses the same lazy path as `GetValues`. For a string-typed binding this still returns
        /// `typeof(string)` even though `GetValues` gives null for that dimension.
        /// </summary>
        public Type GetDataType(int dim)
        {
            if (!buildCache(dim))
            {
                return null;
            }

            return _dataType[dim];
        }

        public int GetCount()
        {
            return this.getCount();
        }

        /// <summary>
        /// With `fieldOnly`, everything up to the last '.' is dropped, so "Table.Sales" becomes
        /// "Sales". Names without a dot are returned unchanged.
        /// </summary>
        public string GetBinding(int dim, bool fieldOnly = false)
        {
            if (_bindingNames == null && !initBoundSeries())
            {
                return null;
            }

            if ((dim < 0) || (dim >= _bindingNames.Length))
            {
                return null;
            }

            string b = _bindingNames[dim];
            if (fieldOnly)
            {
                var i = b.LastIndexOf('.');
                if (i >= 0)
                {
                    b = b.Substring(i + 1);
                }
            }

            return b;
        }

        public string[] GetBindings(bool fieldsOnly)
        {
            if (_bindingNames == null && !initBoundSeries())
            {
                return null;
            }

            // Works on a copy, so stripping prefixes or caller edits never alter `_bindingNames`.
            var names = _bindingNames.Clone() as string[];
            if (fieldsOnly)
            {
                for (int i = 0; i < names.Length; i++)
                {
                    var s = names[i];

                    var n = s.LastIndexOf('.');
                    if (n >= 0)
                    {
                        names[i] = s.Substring(n + 1);
                    }
                }
            }

            return names;
        }

        /// <summary>
        /// Resets all the parameters
        /// </summary>
        public void ResetAll()
        {
            // After this call, `initBoundSeries` fails until both a source and a value binding are
            // set again.
            _binding = _bindingX = null;
            _itemsSource = null;
            clearCache();
        }

        /// <summary>
        /// Rebuilds all the parameters
        /// </summary>
        public void RebuildAll()
        {
            // Discards all arrays first, then re-reads the inputs and binds every dimension
            // eagerly instead of on demand.
            clearCache();

            if (_values == null && !initBoundSeries())
            {
                return;
            }

            for (int i = 0; i < _bindingNames.Length; i++)
            {
                buildCache(i);
            }
        }
        #endregion public methods

        #region internal 
        /// <summary>
        /// Clears names as well as values, because the names depend on `Binding` and `BindingX`,
        /// which may have changed.
        /// </summary>
        private void clearCache()
        { 
            _values = null;
            _bindingNames = null;
            _dataType = null;
            _itemsEnumerable = null;

            _knownLength = -1;
        }

        private bool buildCache(int dim)
        {
            if (_values == null && !initBoundSeries())
            {
                return false;
            }
            // Runs after initialisation so that `_bindingNames` is not null here.
            if ((dim < 0) || (dim >= _bindingNames.Length))
            {
                return false;
            }

            // A dimension whose previous bind produced null, for example a string column, is bound
            // again on every call.
            if (_values[dim] == null)
            {
                bindValues(dim);
            }

            return true;
        }

        /// <summary>
        /// Counts items once. `ICollection` exposes `Count` directly. Other sequences are
        /// enumerated: the -1 starting value is first raised to 0, then incremented per item, so
        /// three items give 3.
        /// </summary>
        int getCount()
        {
            // Re-read on every call, because `clearCache` nulls `_itemsEnumerable` while
            // `_itemsSource` stays set.
            if (_itemsSource is IEnumerable)
            {
                _itemsEnumerable = (IEnumerable)_itemsSource;
            }

            if (_itemsEnumerable != null && _knownLength < 0)
            {
                if (_itemsEnumerable is System.Collections.ICollection)
                {
                    _knownLength = ((System.Collections.ICollection)_itemsEnumerable).Count;
                }
                else
                {
                    _knownLength++;
                    foreach (object o in _itemsEnumerable)
                    {
                        _knownLength++;
                    }
                }
            }

            // Stays -1 for sources that are not `IEnumerable`. That value then reaches
            // `ReflectedDoubles` as its size estimate.
            return _knownLength;
        }

        private bool bindValues(int dim)
        {
            string binding = _bindingNames[dim];
            // An empty name, such as the blank X slot, produces no values and leaves the slot
            // null.
            if (binding.Length > 0)
            {
                // An enumerable source with no items yields nothing. Non-enumerable sources such
                // as a `DataTable` skip this check and are sized by `ReflectedDoubles` itself.
                if ((_itemsSource is IEnumerable) && getCount() <= 0)
                {
                    return false;
                }

                // The count serves as the estimate that decides whether compiled getters are used,
                // and as the array length for plain sequences.
                var rd = new ReflectedDoubles(_knownLength, binding);
                _values[dim] = rd.GetDoubleValues(_itemsSource, _knownLength);
                _dataType[dim] = rd.GetValueType();
                // String-typed results are dropped, so the dimension reads as having no values
                // while `_dataType` still records `typeof(string)`.
                if (_dataType[dim] == typeof(string))
                {
                    _values[dim] = null;
                }
            }

            return (_values[dim] != null);
        }
        #endregion internal
    }
}
