/*
 * Base for color scales that give a value the color of the first interval containing it, and that
 * list each interval as a legend entry. Subclasses supply the intervals through GetIntervals,
 * which each member calls afresh.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;

namespace C1.Chart
{
    public abstract class DiscreteColorScaleBase : IColorScale, ILegendItemsProvider
    {
        protected abstract IList<IInterval> GetIntervals();

        int IColorScale.Convert(double value)
        {
            var intervals = GetIntervals();
            if (intervals != null)
            {
                for (int i = 0; i < intervals.Count; i++)
                {
                    var interval = intervals[i];
                    // Both bounds are inclusive and intervals are tried in list order, so a shared
                    // end goes to the earlier one: value 10 with [0,10] and [10,20] gets the first
                    // color.
                    if (value >= interval.Min && value <= interval.Max)
                    {
                        return interval.Color;
                    }
                }
            }

            // A value outside every interval, or a null list, yields 0, an ARGB value whose alpha
            // is zero.
            return 0;
        }

        IColorAxis IColorScale.Axis
        {
            // Discrete scales offer no color axis, so HeatmapHelper.GetAxes adds none for them.
            get { return null; }
        }

        int ILegendItemsProvider.GetLegendItemLength()
        {
            var intervals = GetIntervals();
            if (intervals == null)
            {
                return 0;
            }

            return intervals.Count;
        }

        string ILegendItemsProvider.GetLegendItemName(int index)
        {
            var intervals = GetIntervals();
            if (intervals == null || index >= intervals.Count)
            {
                return null;
            }

            return intervals[index].Name;
        }

        _Style ILegendItemsProvider.GetLegendItemStyle(int index)
        {
            var intervals = GetIntervals();
            if (intervals == null || index >= intervals.Count)
            {
                return null;
            }
            // The legend swatch is filled with the interval's own ARGB color.
            return new _Style()
            {
                Fill = intervals[index].Color,
                Stroke = unchecked((int)0xff000000)
            };
        }

        /// <summary>
        /// Abstract interface of interval used by DiscreteColorScaleBase.
        /// </summary>
        protected interface IInterval
        {
            double Min { get; }
            double Max { get; }
            int Color { get; }
            string Name { get; }
        }
    }
}
