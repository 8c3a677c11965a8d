// Axis grouping of the category axis (Axis.GroupNames): no file holds it, so it is written from its caller
// in Series.GetValues. The items keep their order; each group name gives one level of labels, a run of
// items with equal values of that member becoming one range over their x positions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace C1.Chart
{
    internal static class AxisGroupingUtil
    {
        public static void PrepareHierarchicalItems(object source, string bindingX, string binding, string groupNames, string itemsPath,
            Action<object, List<IEnumerable<DoubleRange>>> done)
        {
            var items = new List<object>();
            var en = source as IEnumerable;
            if (en != null)
                foreach (var it in en)
                    items.Add(it);
            var levels = new List<IEnumerable<DoubleRange>>();
            foreach (var gname in groupNames.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries))
            {
                var name = gname.Trim();
                var ranges = new List<DoubleRange>();
                int start = 0;
                for (int i = 1; i <= items.Count; i++)
                {
                    object prev = DataUtils.GetValue(items[start], name);
                    if (i < items.Count && Equals(prev, DataUtils.GetValue(items[i], name)))
                        continue;
                    ranges.Add(new DoubleRange(prev == null ? null : prev.ToString(), start - 0.5, i - 0.5));
                    start = i;
                }
                levels.Add(ranges);
            }
            done(items, levels);
        }
    }
}
