/*
 * Turns a series of Y values into the values drawn by a waterfall chart. It adds an optional start
 * value, intermediate totals at configured positions and an optional final total. UpdateXItems
 * inserts the matching category labels in the same order, so labels and values stay aligned.
 * GetValues must run for the Y dimension before GetYValues or IsIntermediateTotal, because it sets
 * the state those methods read. The legend methods map legend index 0 to Rising, 1 to Falling and
 * 2 to Total.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace C1.Chart
{
    class WaterfallHelper
    {
        IWaterfall _waterfall;
        /// <summary>
        /// This list runs parallel to the output values. Entries for data points hold the numbers
        /// themselves, inserted intermediate totals hold true, and the start and total hold false.
        /// </summary>
        List<object> _intermediateTotalPos = new List<object>();
        double[] _yValues;

        public WaterfallHelper(IWaterfall waterfall)
        {
            this._waterfall = waterfall;
        }

        /// <summary>
        /// A null input returns null, and dimensions other than 0 come back unchanged.
        /// </summary>
        public double[] GetValues(double[] original, int dim)
        {
            if (original == null)
            {
                return original;
            }
            if (dim == 0) // Y
            {
                // The position list is rebuilt on every Y call, so it always describes the latest
                // output.
                _intermediateTotalPos.Clear();
                if (_waterfall.RelativeData)
                {
                    double prev = 0;
                    double cur = 0;
                    _yValues = new double[original.Length];
                    for (int i = 0; i < _yValues.Length; i++)
                    {
                        cur = original[i];
                        _yValues[i] = prev + cur;
                        prev = cur;
                    }
                }
                else
                {
                    _yValues = original;
                }

                var yVals = _yValues.ToList();

                foreach (var dy in yVals)
                {
                    _intermediateTotalPos.Add(dy);
                }
                if (yVals.Count > 0)
                {
                    IList<int> pos = _waterfall.IntermediateTotalPositions;
                    int count = (pos == null) ? -1 : pos.Count;

                    if (_waterfall.ShowIntermediateTotal && count > 0)
                    {
                        // Insertion runs from the last position backward, so each position refers
                        // to an index in the original list. For Y [10,20,30] with positions [1,3],
                        // position 3 appends 30, giving [10,20,30,30]. Position 1 then inserts 10,
                        // giving [10,10,20,30,30].
                        for (int i = count - 1; i >= 0; i--)
                        {
                            int p = pos[i];
                            // A total repeats the value just before its position. Position 0
                            // repeats the first value, and positions past the end repeat the last
                            // value.
                            double val = p == 0 ? yVals[p] : yVals[Math.Min(p, yVals.Count) - 1];
                            if (yVals.Count > p)
                            {
                                yVals.Insert(p, val);
                                _intermediateTotalPos.Insert(p, true);
                            }
                            else
                            {
                                yVals.Add(val);
                                _intermediateTotalPos.Add(true);
                            }
                        }
                    }

                    // The start value is added after the intermediate totals, so their positions
                    // are counted without it.
                    if (_waterfall.Start.HasValue)
                    {
                        yVals.Insert(0, _waterfall.Start.Value);
                        _intermediateTotalPos.Insert(0, false);
                    }
                    if (_waterfall.ShowTotal)
                    {
                        // The final total repeats the last value in the list, which already
                        // includes any inserted totals.
                        yVals.Add(yVals[yVals.Count - 1]);
                        _intermediateTotalPos.Add(false);
                    }
                }

                _yValues = yVals.ToArray();
                return _yValues;
            }
            return original;
        }

        /// <summary>
        /// Applies the inserts from GetValues to the category labels in the same order, so each
        /// label lines up with its value.
        /// </summary>
        public void UpdateXItems(List<object> items)
        {
            var pos = _waterfall.IntermediateTotalPositions;
            int count = (pos == null) ? -1 : pos.Count;

            if (_waterfall.ShowIntermediateTotal && count > 0)
            {
                object o = _waterfall.IntermediateTotalLabels;
                if (o != null)
                {
                    int labelIndex = count - 1;
                    List<string> labels = new List<string>();
                    if (o is string)
                    {
                        // A string is split on commas without trimming. Any other type that is
                        // neither a string nor a string sequence leaves the label list empty.
                        labels = o.ToString().Split(',').ToList();
                    }
                    else if (o is IEnumerable<string>)
                    {
                        foreach (string label in (IEnumerable<string>)o)
                        {
                            labels.Add(label);
                        }
                    }
                    for (int i = count - 1; i >= 0; i--)
                    {
                        int p = _waterfall.IntermediateTotalPositions[i];
                        // The label list needs at least as many entries as there are positions.
                        // Label i goes to position i.
                        string label = labels[labelIndex];
                        if(items.Count > p)
                        {
                            items.Insert(p, label);
                        }
                        else
                        {
                            items.Add(label);
                        }
                        labelIndex--;
                    }
                }
            }
            if (_waterfall.Start.HasValue)
            {
                items.Insert(0, _waterfall.StartLabel);
            }
            if (_waterfall.ShowTotal)
            {
                items.Add(_waterfall.TotalLabel);
            }
        }

        public double[] GetYValues()
        {
            return _yValues;
        }

        /// <summary>
        /// Only entries stored as the boolean true count as intermediate totals. Numbers from data
        /// points and false for the start and total give false.
        /// </summary>
        public bool IsIntermediateTotal(int index)
        {
            object val = _intermediateTotalPos[index];
            return (val.GetType() == typeof(bool)) ? bool.Parse(val.ToString()) : false;
        }

        /// <summary>
        /// The legend shows Rising and Falling, plus Total when ShowTotal is set.
        /// </summary>
        public int GetLegendItemsCount()
        {
            return !(_waterfall.ShowTotal) ? 2 : 3;
        }

        public string GetLegendItemName(int index)
        {
            string result = string.Empty;
            if (_waterfall.Name != null)
            {
                string[] names = _waterfall.Name.Split(',');
                // Names come from the comma-separated Name property. An index past the last name
                // gives an empty string.
                if (names != null && (names.Length - 1) >= index)
                {
                    result = names[index].Trim();
                }
            }
            return result;
        }

        /// <summary>
        /// A negative index returns null, and any index above 1 maps to the Total style.
        /// </summary>
        public _Style GetLegendStyles(int index)
        {
            if (index < 0)
                return null;
            IStyleProvider sp = _waterfall;
            sp.GetStyle(null);

            if (index == 0)
                return sp.GetStyle("Rising");
            if (index == 1)
                return sp.GetStyle("Falling");
            return sp.GetStyle("Total");
        }
    }
}
