/*
 * Turns an arbitrary data object into a list of doubles with its minimum and maximum for the
 * sparkline renderers. ProcessData builds the list first and then the two extremes from it; it
 * runs on construction and again whenever an observable source reports a change, after which the
 * engine is asked to redraw. Dispose detaches from the source's CollectionChanged event.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Globalization;
using System.Linq;

namespace C1.Win.Sparkline
{
    internal class DataProvider : IDisposable
    {
        #region Fields

        private bool _disposed;
        private object _data;
        private SparklineEngine _sparklineEngine;
        private List<double> _absoluteValues;
        private double _absoluteMin;
        private double _absoluteMax;

        #endregion Fields

        #region Constructors

        public DataProvider(object data, SparklineEngine sparklineEngine)
        {
            _data = data;
            _sparklineEngine = sparklineEngine;
            // Only sources implementing INotifyCollectionChanged are watched; other data is read
            // once, at construction.
            var notifyData = _data as INotifyCollectionChanged;
            if (notifyData != null)
            {
                notifyData.CollectionChanged += INotifyCollectionChangedData_CollectionChanged;
            }

            ProcessData();
        }

        #endregion Constructors

        #region Destructor

        ~DataProvider()
        {
            Dispose(false);
        }

        #endregion Destructor

        #region Properties

        public double AbsoluteMax
        {
            get { return _absoluteMax; }
        }

        public double AbsoluteMin
        {
            get { return _absoluteMin; }
        }

        /// <summary>
        /// Each recalculation replaces the list with a new one, so a reference taken before a
        /// collection change keeps the old values.
        /// </summary>
        public List<double> AbsoluteValues
        {
            get { return _absoluteValues; }
        }

        #endregion Properties

        #region Methods

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Unsubscribes only on an explicit Dispose; from the finalizer it just sets the flag. A
        /// second call returns at once.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (_disposed)
            {
                return;
            }

            if (disposing)
            {
                var notifyData = _data as INotifyCollectionChanged;
                if (notifyData != null)
                {
                    notifyData.CollectionChanged -= INotifyCollectionChangedData_CollectionChanged;
                }
            }

            _disposed = true;
        }

        /// <summary>
        /// Non-enumerable data yields an empty list. Items are kept only if they are boxed numeric
        /// types, converted with the invariant culture, or DateTime values, stored as their tick
        /// count; strings, nulls and other objects are skipped, so the list can be shorter than the
        /// source.
        /// </summary>
        private void CalculateAbsoluteValues()
        {
            _absoluteValues = new List<double>();
            var collection = _data as IEnumerable;
            if (collection != null)
            {
                foreach (var obj in collection)
                {
                    if (IsNumber(obj))
                    {
                        _absoluteValues.Add(Convert.ToDouble(obj, CultureInfo.InvariantCulture));
                    }
                    else
                    {
                        var objDateTime = obj as DateTime?;
                        if (objDateTime.HasValue)
                        {
                            _absoluteValues.Add(objDateTime.Value.Ticks);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// An empty list yields 0 for both extremes.
        /// </summary>
        private void CalculateAbsoluteMax()
        {
            if (_absoluteValues.Count > 0)
            {
                _absoluteMax = _absoluteValues.Max();
            }
            else
            {
                _absoluteMax = 0;
            }
        }

        private void CalculateAbsoluteMin()
        {
            if (_absoluteValues.Count > 0)
            {
                _absoluteMin = _absoluteValues.Min();
            }
            else
            {
                _absoluteMin = 0;
            }
        }

        /// <summary>
        /// Char, bool and enum values are not in the list, so they are dropped; long, ulong and
        /// decimal values may lose precision once converted to double.
        /// </summary>
        private static bool IsNumber(object value)
        {
            return value is sbyte
                || value is byte
                || value is short
                || value is ushort
                || value is int
                || value is uint
                || value is long
                || value is ulong
                || value is float
                || value is double
                || value is decimal;
        }

        /// <summary>
        /// Min and max read the list, so they must run after CalculateAbsoluteValues.
        /// </summary>
        private void ProcessData()
        {
            CalculateAbsoluteValues();
            CalculateAbsoluteMin();
            CalculateAbsoluteMax();
        }

        /// <summary>
        /// Every kind of change rebuilds the values from the whole source rather than applying the
        /// event's items, then asks the engine to invalidate.
        /// </summary>
        private void INotifyCollectionChangedData_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            ProcessData();
            _sparklineEngine.OnInvalidate();
        }

        #endregion Methods
    }
}
