using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.PivotEngine
{
    /// <summary>
    /// The filter's Top N condition (the WPF pivot's Top N filter editor sets it): only the <see cref="TopN"/> values of
    /// the field with the largest (or smallest) aggregate of a value field are kept. The engine ranks the values at
    /// the start of each update, over the items that pass the other filters.
    /// </summary>
    public partial class PivotFilter
    {
        private int _topN;
        private PivotField _topNValueField;
        private bool _topNBottom;
        // The kept values of this update, or null (ranked by the engine in PrepareTopN).
        private HashSet<object> _topNValues;

        /// <summary>
        /// Gets or sets how many of the field's values to keep, ranked by <see cref="TopNValueField"/>; 0 keeps all.
        /// </summary>
        public int TopN
        {
            get { return _topN; }
            set
            {
                if (value < 0)
                {
                    throw new ArgumentOutOfRangeException("value", "The number of values to keep can't be negative.");
                }
                if (_topN != value)
                {
                    _topN = value;
                    OnPropertyChanged("TopN");
                }
            }
        }

        /// <summary>
        /// Gets or sets the value field whose aggregate (by its <see cref="PivotField.Subtotal"/>) ranks the values;
        /// null ranks them by the engine's first value field.
        /// </summary>
        public PivotField TopNValueField
        {
            get { return _topNValueField; }
            set
            {
                if (_topNValueField != value)
                {
                    _topNValueField = value;
                    OnPropertyChanged("TopNValueField");
                }
            }
        }

        /// <summary>
        /// Gets or sets whether the values with the smallest aggregates are kept rather than the largest.
        /// </summary>
        public bool TopNBottom
        {
            get { return _topNBottom; }
            set
            {
                if (_topNBottom != value)
                {
                    _topNBottom = value;
                    OnPropertyChanged("TopNBottom");
                }
            }
        }

        /// <summary>
        /// Gets the checked state of each of the field's values as the value list shows them; on an error reading
        /// the values, an empty list and the error.
        /// </summary>
        internal Dictionary<string, bool> GetListBoxValues(out Exception exception)
        {
            exception = null;
            try
            {
                return GetListBoxValues();
            }
            catch (Exception e)
            {
                exception = e;
                return new Dictionary<string, bool>();
            }
        }

        // Whether a value is among the kept ones (always, while no ranking is in effect).
        bool ApplyTopN(object value)
        {
            return _topNValues == null || (value != null && _topNValues.Contains(value));
        }

        void CopyTopN(PivotFilter source)
        {
            TopN = source._topN;
            TopNValueField = source._topNValueField;
            TopNBottom = source._topNBottom;
        }

        void CloneTopN(PivotFilter result)
        {
            result._topN = _topN;
            result._topNValueField = _topNValueField;
            result._topNBottom = _topNBottom;
        }

        internal void SetTopNValues(HashSet<object> values)
        {
            _topNValues = values;
        }
    }

    public partial class C1PivotEngine
    {
        /// <summary>
        /// Ranks the values of the fields in view whose filter has a Top N condition: each value's aggregate of the
        /// ranking value field over the data items that pass all the other filters; the first N values are kept
        /// (ties at the boundary by the values' order).
        /// </summary>
        void PrepareTopN()
        {
            var ranked = new List<PivotField>();
            foreach (PivotField field in _fields)
            {
                field.Filter.SetTopNValues(null);
                if (field.ParentList != null && field.Filter.TopN > 0)
                {
                    ranked.Add(field);
                }
            }
            if (ranked.Count == 0 || _dataSource == null)
            {
                return;
            }

            var kept = new Dictionary<PivotField, HashSet<object>>();
            foreach (var field in ranked)
            {
                var filter = field.Filter;
                var valueField = filter.TopNValueField ?? (_valueFields.Count > 0 ? _valueFields[0] : null);
                var tallies = new Dictionary<object, PivotTally>();
                foreach (var item in _dataSource)
                {
                    var value = field.GetValue(item);
                    if (value == null || !ApplyFilterExcept(item, field))
                    {
                        continue;
                    }
                    PivotTally tally;
                    if (!tallies.TryGetValue(value, out tally))
                    {
                        tallies[value] = tally = new PivotTally();
                    }
                    if (valueField != null)
                    {
                        tally.AddValue(valueField.GetValue(item), valueField.GetWeight(item));
                    }
                    else
                    {
                        tally.AddValue(1.0);
                    }
                }
                var subtotal = valueField != null ? valueField.Subtotal : Subtotal.Sum;
                var order = tallies.Select(p => new KeyValuePair<object, double>(p.Key, p.Value.GetAggregate(subtotal)));
                order = filter.TopNBottom ? order.OrderBy(p => p.Value) : order.OrderByDescending(p => p.Value);
                kept[field] = new HashSet<object>(order.Take(filter.TopN).Select(p => p.Key));
            }
            foreach (var pair in kept)
            {
                pair.Key.Filter.SetTopNValues(pair.Value);
            }
        }

        // Whether an item passes the filters of the fields in view other than one (with no Top N ranking in effect).
        bool ApplyFilterExcept(object dataObject, PivotField except)
        {
            foreach (PivotField f in _fields)
            {
                if (f != except && f.ParentList != null && f.Filter.IsActive)
                {
                    if (!f.Filter.Apply(f.GetValue(dataObject)))
                    {
                        return false;
                    }
                }
            }
            return true;
        }
    }
}
