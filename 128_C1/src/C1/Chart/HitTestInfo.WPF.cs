/*
 * Builds the text of chart tooltips or labels for one hit-test result. Replace finds each {name}
 * or {name:format} placeholder, and GetVar resolves it from the hit point. Resolution tries the
 * built-in names first, then values stored through the indexer (seeded by the constructor), then a
 * property with that name on the data item. A placeholder that resolves to nothing becomes empty
 * text.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Text.RegularExpressions;
using System.Linq;

namespace C1.Chart
{
    internal class Keywords
    {
        private HitTestInfo _ht;
        private Dictionary<string, object> _words = new Dictionary<string, object>();

        /// <summary>
        /// Seeds the word table that GetVar falls back to. Series name, x and y are stored only
        /// when a series was hit, and pointIndex only for a non-negative index.
        /// </summary>
        public Keywords(HitTestInfo ht)
        {
            _ht = ht;

            if (ht.Series != null)
            {
                this["seriesName"] = ht.Series.Name;
                this["x"] = ht.X;
                this["value"] = this["y"] = ht.Y;
            }
            else
            {
                this["value"] = ht.Y;
            }
            if (ht.PointIndex >= 0)
            {
                this["pointIndex"] = ht.PointIndex;
            }
        }

        /// <summary>
        /// Reading a name that was never stored throws KeyNotFoundException, as Dictionary does;
        /// GetVar uses TryGetValue instead.
        /// </summary>
        internal object this[string name]
        {
            get
            {
                return _words[name];
            }

            set
            {
                _words[name] = value;
            }
        }

        private string GetVar(string name, string fmt)
        {
            var s = "";
            object val = null;
            switch (name)
            {
                case "x":
                    // With no format, x and y use the hit info's preformatted text; with a format,
                    // they use the raw value so the format can apply.
                    val = string.IsNullOrEmpty(fmt) ? _ht._xfmt : _ht.X;
                    break;
                case "y":
                case "value":
                    val = string.IsNullOrEmpty(fmt) ? _ht._yfmt : _ht.Y;
                    break;
                case "seriesName":
                    if (_ht.Series == null)
                        break;
                    val = _ht.Series.Name;
                    break;
                case "pointIndex":
                    if (_ht.PointIndex < 0)
                        break;
                    val = _ht.PointIndex;
                    break;
                case "name":
                    // Pie charts take the slice name at the point index, and an index outside the
                    // names array leaves the value unresolved. Other charts use X.
                    if (_ht.Chart is IPieChart)
                    {
                        var names = ((IPieChart)_ht.Chart).GetNames();
                        if (names == null || _ht.PointIndex < 0 || _ht.PointIndex >= names.Length)
                            break;
                        val = names[_ht.PointIndex];
                    }
                    else
                    {
                        val = string.IsNullOrEmpty(fmt) ? _ht._xfmt : _ht.X;
                    }
                    break;
                // Percentage of the point within its total: slice values 10, 30 and 60 give 30 for
                // index 1. Multi-pie charts with more than one group use the values of the hit
                // group, and sunbursts divide the item's value by the chart's sum. A zero sum
                // leaves the value unresolved.
                case "p":
                    {
                        var mp = RenderUtils.AsMultiPie(_ht.Chart);
                        if (mp != null && mp.NGroups > 1)
                        {
                            var vals = mp.GetValues(_ht.GroupIndex);
                            var sum = DataUtils.GetAbsSum(vals);
                            if (_ht.PointIndex >= 0 && _ht.PointIndex < vals.Length && sum != 0)
                            {
                                val = 100 * vals[_ht.PointIndex] / sum;
                            }
                        }
                        else if (_ht.Chart is ISunburst)
                        {
                            var item = (_ht.Chart as ISunburst).GetTreeItem(_ht.PointIndex);
                            if (item == null)
                                break;
                            var sum = (_ht.Chart as IPieChart).GetSum();
                            if (sum == 0)
                                break;
                            val = 100 * item.Value / sum;
                        }
                        else if (_ht.Chart is IPieChart)
                        {
                            var vals = (_ht.Chart as IPieChart).GetValues();
                            var sum = (_ht.Chart as IPieChart).GetSum();
                            if (_ht.PointIndex >= 0 && _ht.PointIndex < vals.Length && sum != 0)
                            {
                                val = 100 * vals[_ht.PointIndex] / sum;
                            }
                        }
                        break;
                    }
                // Sunburst only: the item's share of its parent, so siblings 20 and 30 give 40 for
                // the first. Top-level items are measured against the whole chart.
                case "P":
                    {
                        if (!(_ht.Chart is ISunburst))
                            break;
                        var item = (_ht.Chart as ISunburst).GetTreeItem(_ht.PointIndex);
                        if (item == null)
                            break;
                        if (item.ParentItem == null)
                        {
                            var sum = (_ht.Chart as IPieChart).GetSum();
                            if (sum == 0)
                                break;
                            val = 100 * item.Value / sum;
                        }
                        else
                        {
                            var sum = item.ParentItem.Items.Sum(i => i.Value);
                            if (sum == 0)
                                break;
                            val = 100 * item.Value / sum;
                        }
                        break;
                    }
                case "item":
                    val = _ht.Item;
                    break;
            }

            // Names not handled above, or left unresolved by them, fall back to the word table and
            // then to a same-named property of the data item.
            if (val == null)
                _words.TryGetValue(name, out val);

            if (val == null)
            {
                var item = _ht.Item;
                if (item != null)
                {
                    val = DataUtils.GetValue(item, name);
                }
            }

            if (val != null)
            {
                // A format is placed inside a composite format string, so {y:n2} formats y as
                // string.Format("{0:n2}", y) would.
                s = string.IsNullOrEmpty(fmt) ? val.ToString() : string.Format("{0:" + fmt + "}", val);
            }

            return s;
        }

        internal string Replace(string s)
        {
            if (string.IsNullOrEmpty(s))
                return s;
            // Group 1 is the name up to the first colon or closing brace; group 3 is the optional
            // format after the colon. "{seriesName}: {y:n1}" calls GetVar("seriesName", "") and
            // GetVar("y", "n1").
            var regex = new Regex(@"\{(.*?)(:(.*?))?\}");
            return regex.Replace(s, m => GetVar(m.Groups[1].Value, m.Groups[3].Value));
        }
    }
}
