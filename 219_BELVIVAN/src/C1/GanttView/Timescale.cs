/*
 * Holds the three header tiers (top, middle, bottom) of a Gantt chart timescale, saves and loads
 * them as XML, and sets each tier's units, count, format and minimum width so that a requested
 * time span fits the chart width. AutoAdjust fits the lowest visible tier first, trying several
 * unit counts and, when none fits, moving to a coarser or finer unit. Each visible tier above is
 * then fitted against the day width of the tier below it, one unit level higher. Reset instead
 * puts the lowest visible tier on one day and stacks single units of each next level above it.
 * Both wrap their tier changes in SuspendZoomFactorChanged and ResumeZoomFactorChanged on the
 * view.
 */
using System;
using BELVIVAN.GanttView;
using C1.Schedule.Localization;
using System.ComponentModel;
using System.Globalization;
using System.Xml;

#nullable enable

namespace C1.GanttView
{
    public class Timescale 
    {
        /// <summary>
        /// Owning view; supplies the chart geometry, culture and zoom-notification suspension used
        /// when tiers are adjusted.
        /// </summary>
        private RenvaLin _view;
        private ScaleTier _topTier;
        private ScaleTier _middleTier;
        private ScaleTier _bottomTier;

        /// <summary>
        /// All three tiers always exist; visibility, not presence, decides which ones take part in
        /// adjustment.
        /// </summary>
        internal Timescale(RenvaLin view)
        {
            _view = view;
            _topTier = new ScaleTier(view);
            _middleTier = new ScaleTier(view);
            _bottomTier = new ScaleTier(view);
        }

        /// <summary>
        /// Writes one element named elementName with a child for each tier whose ShouldSerialize
        /// check passes, so a tier may be left out of the output.
        /// </summary>
        internal void Save(XmlWriter writer, string elementName)
        {
            writer.WriteStartElement(elementName);
            if (ShouldSerializeTopTier())
            {
                TopTier.Save(writer, "topTier");
            }
            if (ShouldSerializeMiddleTier())
            {
                MiddleTier.Save(writer, "middleTier");
            }
            if (ShouldSerializeBottomTier())
            {
                BottomTier.Save(writer, "bottomTier");
            }
            writer.WriteEndElement();
        }

        /// <summary>
        /// Looks up each tier's child element by its fixed name; these names must match the ones
        /// Save writes.
        /// </summary>
        internal void Load(XmlNode node)
        {
            TopTier.Load(XmlUtil.GetSubNode(node, "topTier"));
            MiddleTier.Load(XmlUtil.GetSubNode(node, "middleTier"));
            BottomTier.Load(XmlUtil.GetSubNode(node, "bottomTier"));
        }

        /// <summary>
        /// Specifies settings for the top level of the timescale.
        /// </summary>
        [C1Description("Timescale.TopTier", "Specifies settings for the top level of the timescale.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ScaleTierConverter))]
        public ScaleTier TopTier
        {
            get { return _topTier; }
        }
        private bool ShouldSerializeTopTier()
        {
            return Util.ShouldSerializeObject(_topTier);
        }

        /// <summary>
        /// Specifies settings for the middle level of the timescale.
        /// </summary>
        [C1Description("Timescale.MiddleTier", "Specifies settings for the middle level of the timescale.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ScaleTierConverter))]
        public ScaleTier MiddleTier
        {
            get { return _middleTier; }
        }
        private bool ShouldSerializeMiddleTier()
        {
            return Util.ShouldSerializeObject(_middleTier);
        }

        /// <summary>
        /// Specifies settings for the bottom level of the timescale.
        /// </summary>
        [C1Description("Timescale.BottomTier", "Specifies settings for the bottom level of the timescale.")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        [TypeConverter(typeof(ScaleTierConverter))]
        public ScaleTier BottomTier
        {
            get { return _bottomTier; }
        }
        private bool ShouldSerializeBottomTier()
        {
            return Util.ShouldSerializeObject(_bottomTier);
        }

        /// <summary>
        /// Checks bottom, then middle, then top and returns the first visible tier; returns null
        /// when none is visible, which makes AutoAdjust and Reset do nothing.
        /// </summary>
        internal ScaleTier? GetLowestVisibleTier()
        {
            if (BottomTier.Visible)
            {
                return BottomTier;
            }
            if (MiddleTier.Visible)
            {
                return MiddleTier;
            }
            if (TopTier.Visible)
            {
                return TopTier;
            }
            return null;
        }

        /// <summary>
        /// Returns the nearest visible tier above the given one, skipping a hidden middle tier;
        /// e.g. bottom with middle hidden and top visible gives top. Returns null for the top tier,
        /// when nothing above is visible, and for an object that is none of the three.
        /// </summary>
        internal ScaleTier? GetHigherTier(ScaleTier scaleTier)
        {
            if (scaleTier == BottomTier)
            {
                if (MiddleTier.Visible)
                {
                    return MiddleTier;
                }
                if (TopTier.Visible)
                {
                    return TopTier;
                }
            }
            else if (scaleTier == MiddleTier)
            {
                if (TopTier.Visible)
                {
                    return TopTier;
                }
            }
            return null;
        }

        /// <summary>
        /// Matches by reference; any tier that is neither the bottom nor the middle one, including
        /// an unrelated object, maps to Top.
        /// </summary>
        internal TierLayer GetTierLayer(ScaleTier scaleTier)
        {
            if (scaleTier == BottomTier)
            {
                return TierLayer.Bottom;
            }
            else if (scaleTier == MiddleTier)
            {
                return TierLayer.Middle;
            }
            return TierLayer.Top;
        }

        /// <summary>
        /// All TimescaleUnits values in ascending order; LevelUp and LevelDown index this array by
        /// the numeric enum value, so they rely on each value equalling its position.
        /// </summary>
        private static TimescaleUnits[] TimescaleLevel = (TimescaleUnits[])Enum.GetValues(typeof(TimescaleUnits));

        /// <summary>
        /// Fits the lowest visible tier so that duration spans the chart's client width. forward is
        /// true when the range now shown is shorter than duration; counts are then searched upward
        /// and units move to coarser levels, otherwise counts go downward and units move finer. For
        /// each unit it walks the count list from a start count. It accepts the first count whose
        /// pixel width lies between the format's minimum width and twice that, provided the
        /// resulting day width lets duration fit. Tier properties set during a failed try stay set
        /// until a later try overwrites them.
        /// </summary>
        private void AdjustLowestTier(ScaleTier tier, TimeSpan duration, TimescaleUnits selectedUnits, bool specificUnits)
        {
            var adaptiveWidth = _view.Chart.ClientSize.Width;
            var leftDate = _view.Chart.LeftDate;
            var forward = TimeSpan.Compare(_view.Chart.RightDate.Subtract(leftDate), duration) < 0;
            var currentUnits = tier.Units;
            var tierLayer = GetTierLayer(tier);

            bool secondAttempt = false;
            while (true)
            {
                // With no specific units requested, or once the search has moved away from the
                // selected units, the counts and upper limit come from the per-unit Util tables;
                // only the selected units use Util.FiftyNumbers with a limit of 50.
                var step = 50;
                int[]? countSteps = null;
                if (!specificUnits || selectedUnits != currentUnits)
                {
                    step = Util.GetDefaultMaxCount(currentUnits);
                    countSteps = Util.GetCountSteps(currentUnits);
                }
                else
                {
                    countSteps = Util.FiftyNumbers();
                }

                var format = Util.GetDefaultFormat(currentUnits, tierLayer, _view.CultureInfo);
                var minWidth = Util.GetUnitWidthFromFormat(format, _view, _view.CultureInfo);
                var maxWidth = 2 * minWidth;
                // Start count: the tier's own Count while its units are unchanged, otherwise 1
                // when going up or the upper limit when going down.
                var k = 1;

                if (currentUnits == tier.Units)
                {
                    k = tier.Count;
                }
                else if (!forward)
                {
                    k = step;
                }
                // countSteps must be sorted for the binary search; a missing count gives the
                // complement of its insertion point, which is the index of the next larger entry.
                var index = Array.BinarySearch(countSteps, k);
                if (index < 0)
                {
                    index = ~index;// Next.
                }

                int lastK = k;
                while (k > 0 && k <= step)
                {
                    lastK = k;
                    // Pixel width of k units when duration fills adaptiveWidth. Example: Days with
                    // k = 1 (1440 minutes), a width of 1000 px and a duration of 20 days (28800
                    // minutes) gives floor(1440 * 1000 / 28800) = 50 px. With a minimum width of
                    // 40 the accepted range is 40 to 80, so 50 is accepted.
                    var unitWidth = (int)Math.Floor(Util.TsToTimeSpan(currentUnits, k).TotalMinutes * adaptiveWidth / duration.TotalMinutes);
                    if (unitWidth >= minWidth && unitWidth <= maxWidth)
                    {
                        tier.Units = currentUnits;
                        tier.Count = k;
                        tier.Format = format;
                        tier.MinWidth = unitWidth;

                        // The inner loop (dayWidth-related)
                        var dayWidth = _view.Chart.CalcDayWidth(tier);
                        // Lowers MinWidth one pixel at a time, recomputing the day width, until
                        // duration fits the width or MinWidth reaches the format minimum; if it
                        // still does not fit, the search goes on with the next count.
                        while (tier.MinWidth > minWidth && duration.TotalDays > adaptiveWidth / dayWidth)
                        {
                            tier.MinWidth--;
                            dayWidth = _view.Chart.CalcDayWidth(tier);
                        }

                        if (duration.TotalDays <= adaptiveWidth / dayWidth)
                        {
                            return;
                        }
                    }

                    // Redefine k.
                    if (forward)
                    {
                        ++index;
                    }
                    else
                    {
                        --index;
                    }
                    k = countSteps[index];
                }

                // Final step. When the stickiness algorithm didn't succeed, start over, adding one new level of scale.
                var newUnits = forward ? LevelUp(currentUnits) : LevelDown(currentUnits);
                // Except when currentUnits is already the greatest one we can change.
                if (newUnits == currentUnits)
                {
                    // At the last unit level the search is retried once with selectedUnits set to
                    // the current units; a second failure stores the last count tried, with
                    // MinWidth at twice the format minimum, and returns.
                    if (!secondAttempt)
                    {
                        selectedUnits = currentUnits;
                        secondAttempt = true;
                    }
                    else
                    {
                        tier.Units = currentUnits;
                        tier.Count = lastK;
                        tier.Format = format;
                        tier.MinWidth = maxWidth;
                        return;
                    }
                }
                currentUnits = newUnits;
                // Keep trying with the new scale units.
            }
        }

        /// <summary>
        /// Fits a tier above the lowest visible one to selectedUnits, measured in the lowest tier's
        /// day width instead of the chart width. It takes the first count from 1 to 50 whose width
        /// reaches the format minimum. It then shrinks MinWidth until the tier's day width no
        /// longer exceeds the lowest tier's. For example, with a lowest day width of 10 px, a unit
        /// spanning 7 days gives 70 px at k = 1. If the shrink fails, larger counts are tried; when
        /// none succeeds, the tier keeps the last values set.
        /// </summary>
        private void AdjustHigherTier(ScaleTier tier, TimescaleUnits selectedUnits, TimeSpan duration)
        {
            var lowestTier = GetLowestVisibleTier();
            var lowestDayWidth = _view.Chart.CalcDayWidth(lowestTier);
            var step = 50;
            var format = Util.GetDefaultFormat(selectedUnits, GetTierLayer(tier), _view.CultureInfo);
            var minWidth = Util.GetUnitWidthFromFormat(format, _view, _view.CultureInfo);
            for (var k = 1; k <= step; ++k)
            {
                var unitsDuration = Util.TsToTimeSpan(selectedUnits, k);
                var unitWidth = (int)Math.Floor(lowestDayWidth * unitsDuration.TotalDays);
                if (unitWidth >= minWidth)
                {
                    tier.Units = selectedUnits;
                    tier.Count = k;
                    tier.Format = format;
                    tier.MinWidth = unitWidth;

                    // The inner loop (dayWidth-related)
                    var dayWidth = _view.Chart.CalcDayWidth(tier);
                    while (tier.MinWidth > minWidth && dayWidth > lowestDayWidth)
                    {
                        tier.MinWidth--;
                        dayWidth = _view.Chart.CalcDayWidth(tier);
                    }
                    if (dayWidth <= lowestDayWidth)
                    {
                        return;
                    }
                }
            }
        }

        /// <summary>
        /// Needs at least one visible tier. The lowest tier is fitted first because every higher
        /// tier is sized from its day width; each tier above then gets the unit one level above the
        /// final units of the tier below it.
        /// </summary>
        internal void AutoAdjust(TimeSpan duration, TimescaleUnits selectedUnits, bool specificUnits)
        {
            var lowestTier = GetLowestVisibleTier();
            if (lowestTier == null)
            {
                return;
            }

            _view.SuspendZoomFactorChanged();

            AdjustLowestTier(lowestTier, duration, selectedUnits, specificUnits);

            var higherTier = GetHigherTier(lowestTier);
            var currentUnits = lowestTier.Units;
            while(higherTier != null)
            {
                AdjustHigherTier(higherTier, LevelUp(currentUnits), duration);
                currentUnits = higherTier.Units;
                higherTier = GetHigherTier(higherTier);
            }

            _view.ResumeZoomFactorChanged();
        }

        /// <summary>
        /// Returns the next coarser unit level, or the same value at the last level;
        /// AdjustLowestTier treats an unchanged result as having reached the end.
        /// </summary>
        internal TimescaleUnits LevelUp(TimescaleUnits timescaleUnits)
        {
            int ts = (int)timescaleUnits;
            if (ts == TimescaleLevel.Length - 1)
            {
                return timescaleUnits;
            }
            else
            {
                return TimescaleLevel[ts + 1];
            }
        }

        /// <summary>
        /// Returns the next finer unit level, or the same value at level 0.
        /// </summary>
        internal TimescaleUnits LevelDown(TimescaleUnits timescaleUnits)
        {
            int ts = (int)timescaleUnits;
            if (ts == 0)
            {
                return timescaleUnits;
            }
            else
            {
                return TimescaleLevel[ts - 1];
            }
        }

        /// <summary>
        /// Puts the lowest visible tier on one day per unit and each visible tier above on one unit
        /// of the next level, each with its default format and width; InitHeaderInfo runs after
        /// notifications resume, so it sees the final tier settings.
        /// </summary>
        internal void Reset()
        {
            var lowestTier = GetLowestVisibleTier();
            if (lowestTier == null)
            {
                return;
            }

            _view.SuspendZoomFactorChanged();
            var tierLayer = GetTierLayer(lowestTier);

            lowestTier.Units = TimescaleUnits.Days;
            lowestTier.Count = 1;
            lowestTier.Format = Util.GetDefaultFormat(lowestTier.Units, tierLayer, _view.CultureInfo);
            lowestTier.MinWidth = Util.GetUnitWidthFromFormat(lowestTier.Format, _view, _view.CultureInfo);

            var tier = lowestTier;
            var higherTier = GetHigherTier(tier);
            while (higherTier != null)
            {
                tierLayer = GetTierLayer(higherTier);
                higherTier.Units = LevelUp(tier.Units);
                higherTier.Count = 1;
                higherTier.Format = Util.GetDefaultFormat(higherTier.Units, tierLayer, _view.CultureInfo);
                higherTier.MinWidth = Util.GetUnitWidthFromFormat(higherTier.Format, _view, _view.CultureInfo);
                tier = higherTier;
                higherTier = GetHigherTier(tier);
            }
            _view.ResumeZoomFactorChanged();

            _view.Chart.InitHeaderInfo();
        }

    }

    /// <summary>
    /// Groups the units, count and format of one tier setting.
    /// </summary>
    internal struct ZoomLevel
    {
        internal TimescaleUnits Units;
        internal int Count;
        internal string Format;

        internal ZoomLevel(TimescaleUnits unit, int count, string format)
        {
            Units = unit;
            Count = count;
            Format = format;
        }
    }
}
