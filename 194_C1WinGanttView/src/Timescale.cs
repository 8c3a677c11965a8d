using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Reflection;
using System.Xml;
using C1.Win.GanttView.Localization;
using SmartAssembly.Attributes;

namespace C1.Win.GanttView
{
	/// <summary>
	/// The Timescale class represents the time scale at the Chart area header.
	/// </summary>
	public class Timescale
	{
		// The timescale settings are divided into three tiers. Here are the mappings between tier and layer:
		// TopTier == top layer, MiddleTier == middle layer, BottomTier == bottom layer.

		private RenvaLin _view;

		private ScaleTier _topTier;
		private ScaleTier _middleTier;
		private ScaleTier _bottomTier;

		internal Timescale(RenvaLin view)
		{
			_view = view;
			_topTier = new ScaleTier(view);
			_middleTier = new ScaleTier(view);
			_bottomTier = new ScaleTier(view);
		}

		/// <summary>
		/// Tiers are written only when ShouldSerializeObject reports them, but Load asks for all
		/// three element names regardless.
		/// </summary>
		internal void Save(XmlWriter writer, string elementName)
		{
			writer.WriteStartElement(elementName);

			// save top tier, if necessary
			if (ShouldSerializeTopTier())
			{
				TopTier.Save(writer, "topTier");
			}

			// save middle tier, if necessary
			if (ShouldSerializeMiddleTier())
			{
				MiddleTier.Save(writer, "middleTier");
			}

			// save bottom tier, if necessary
			if (ShouldSerializeBottomTier())
			{
				BottomTier.Save(writer, "bottomTier");
			}

			writer.WriteEndElement();
		}

		internal void Load(XmlNode node)
		{
			TopTier.Load(XmlUtil.GetSubNode(node, "topTier"));
			MiddleTier.Load(XmlUtil.GetSubNode(node, "middleTier"));
			BottomTier.Load(XmlUtil.GetSubNode(node, "bottomTier"));
		}

		/// <summary>
		/// Gets the tier class associated with the top layer.
		/// </summary>
		[C1Description("Timescale.TopTier", "Specifies settings for the top level of the timescale.")]
		[TypeConverter(typeof(ScaleTierConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public ScaleTier TopTier
		{
			get
			{
				return _topTier;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeTopTier()
		{
			return Util.ShouldSerializeObject(_topTier);
		}

		/// <summary>
		/// Specifies settings for the middle level of the timescale.
		/// </summary>
		/// <value>An instance has type <see cref="ScaleTier"/>.</value>
		[C1Description("Timescale.MiddleTier", "Specifies settings for the middle level of the timescale.")]
		[TypeConverter(typeof(ScaleTierConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public ScaleTier MiddleTier
		{
			get
			{
				return _middleTier;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeMiddleTier()
		{
			return Util.ShouldSerializeObject(_middleTier);
		}

		/// <summary>
		/// Specifies settings for the bottom level of the timescale.
		/// </summary>
		/// <value>An instance has type <see cref="ScaleTier"/>.</value>
		[C1Description("Timescale.BottomTier", "Specifies settings for the bottom level of the timescale.")]
		[TypeConverter(typeof(ScaleTierConverter))]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1044:PropertiesShouldNotBeWriteOnly")]
		public ScaleTier BottomTier
		{
			get
			{
				return _bottomTier;
			}
		}

		[System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
		[Obfuscation(Exclude = true), DoNotObfuscate]
		private bool ShouldSerializeBottomTier()
		{
			return Util.ShouldSerializeObject(_bottomTier);
		}

		/// <summary>
		/// Returns null when all three tiers are hidden; AutoAdjust and Reset stop early in that
		/// case.
		/// </summary>
		internal ScaleTier GetLowestVisibleTier()
		{
			if (BottomTier.Visible)
			{
				return BottomTier;
			}
			else if (MiddleTier.Visible)
			{
				return MiddleTier;
			}
			else if (TopTier.Visible)
			{
				return TopTier;
			}
			else
			{
				return null;
			}
		}

		/// <summary>
		/// Hidden tiers are skipped, so the middle tier can be passed over. Returns null for the
		/// top tier, for a tier with nothing visible above it, or for a tier not owned here.
		/// </summary>
		internal ScaleTier GetHigherTier(ScaleTier scaleTier)
		{
			if (scaleTier == BottomTier)
			{
				if (MiddleTier.Visible)
					return MiddleTier;
				else if (TopTier.Visible)
					return TopTier;
			}
			else if (scaleTier == MiddleTier)
			{
				if (TopTier.Visible)
					return TopTier;
			}
			return null;
		}

		/// <summary>
		/// Anything that is not the bottom or middle tier maps to Top.
		/// </summary>
		internal TierLayer GetTierLayer(ScaleTier scaleTier)
		{
			if (scaleTier == BottomTier)
				return TierLayer.Bottom;
			else if (scaleTier == MiddleTier)
				return TierLayer.Middle;
			else
				return TierLayer.Top;
		}

		// For lowest tier, shows as many formatted date strings as possible in available ChartArea width
		private void AdjustLowestTier(ScaleTier tier, TimeSpan duration, TimescaleUnits selectedUnits, bool specificUnits)
		{
			// Searches units and counts until one block's pixel width lies between the label width
			// and twice that, and the whole duration fits in the chart.
			double chartWidth = (double)_view.Chart.ClientSize.Width;
			// True when the requested duration is longer than what is visible now, i.e. zooming
			// out. The search then moves to larger counts and coarser units; otherwise it moves to
			// smaller counts and finer units.
			bool ascLevel = _view.Chart.RightDate.Subtract(_view.Chart.LeftDate) < duration;

			TimescaleUnits units = tier.Units;
			TierLayer tierLayer = GetTierLayer(tier);

			bool isPerformedSpecificUnits = false;

			while (true)
			{
				// When specific units are requested for the lowest tier, the regular restraints are relaxed
				// by using 50 as the maximum count value, instead of applying "specific" counts
				int maxCount = 50;
				int[] countValues = null;
				if (specificUnits && selectedUnits == units) // ' time unit selected as bottom tier
				{
					countValues = Util.FiftyNumbers();
				}
				else
				{
					// ' otherwise, behave normally
					maxCount = Util.GetDefaultMaxCount(units);
					countValues = Util.GetCountSteps(units);
				}

				string format = Util.GetDefaultFormat(units, tierLayer, _view.CultureInfo);
				int minTestWidth = Util.GetUnitWidthFromFormat(format, _view.Font, _view.CultureInfo);
				int maxTestWidth = 2 * minTestWidth;

				// On the tier's current units the search starts at its current count. After a unit
				// change it starts at 1 when zooming out and at maxCount when zooming in.
				int count = 1;
				if (units == tier.Units)
				{
					count =  tier.Count;
				}
				else if (!ascLevel)
				{
					count = maxCount;
				}

				// Needs countValues sorted ascending. A count that is not one of the steps gives
				// the complement of its insertion index, so stepping continues from the nearest
				// neighbour.
				int ii = Array.BinarySearch(countValues, count);
				if (ii < 0)
				{
					ii = ~ii;
				}

				int unitCount = count;
				while (count > 0 && count <= maxCount)
				{
					unitCount = count;

					// Example: if Days with count 1 spans 1440 minutes, a 700 px chart showing a
					// 7-day duration (10080 minutes) gives 1440 * 700 / 10080 = 100 px.
					int timeBlockWidth = (int)Math.Floor(Util.TsToTimeSpan(units, count).TotalMinutes * chartWidth / duration.TotalMinutes);

					if (timeBlockWidth >= minTestWidth && timeBlockWidth <= maxTestWidth)
					{
						tier.Units = units;
						tier.Count = count;
						tier.Format = format;
						tier.MinWidth = timeBlockWidth;
						double colWidth = _view.Chart.CalcDayWidth(tier);
						// Trims MinWidth one pixel at a time while the duration would still not
						// fit at the resulting day width. It never goes below the label width.
						while (tier.MinWidth > minTestWidth && duration.TotalDays > chartWidth / colWidth) // ' Can we go any smaller?
						{
							tier.MinWidth = tier.MinWidth - 1;
							colWidth = _view.Chart.CalcDayWidth(tier);
						}

						// A fitting block width is accepted only when the full duration fits;
						// otherwise the next count is tried.
						if (duration.TotalDays <= chartWidth / colWidth)
						{
							return;
						}
					}
					if (ascLevel)
						ii++;
					else
						ii--;
					count = countValues[ii];
				}

				// LevelUp and LevelDown return the same unit at either end of the scale, which
				// marks that no coarser or finer unit is left.
				TimescaleUnits newUnits = ascLevel ? LevelUp(units) : LevelDown(units);
				if (newUnits == units)
				{
					if (!isPerformedSpecificUnits)
					{
						// The first time the end of the scale is reached, the search retries once
						// with selectedUnits set to these units. With specificUnits this switches
						// to the relaxed list of fifty counts.
						selectedUnits = units; /* lowest level unit, but not sufficient */
						isPerformedSpecificUnits = true;
						continue;
					}
					else
					{
						// if we're out of unit options,
						tier.Units = units;
						// The second time, it keeps the last count tried and stops trying to fit;
						// MinWidth becomes twice the label width.
						tier.Count = unitCount;
						tier.Format = format;
						tier.MinWidth = maxTestWidth;
						return;
					}
				}

				// for example, wished minute -> selected hour, hours are displayed
				units = newUnits;
			}
		}

		// Finds the tier metrics (for example the value count) that exactly fits the required day width
		private void AdjustHigherTier(ScaleTier tier, TimescaleUnits selectedUnits, TimeSpan duration)
		{
			ScaleTier bottomTier = GetLowestVisibleTier();
			// Higher tiers are fitted to the day width already set by the lowest visible tier, so
			// the lowest tier has to be adjusted first.
			double colWidth = _view.Chart.CalcDayWidth(bottomTier);
			int maxCount = 50;
			string format = Util.GetDefaultFormat(selectedUnits, GetTierLayer(tier), _view.CultureInfo);
			int minTestWidth = Util.GetUnitWidthFromFormat(format, _view.Font, _view.CultureInfo);

			for (int count = 1; count <= maxCount; count++)
			{
				TimeSpan unitSpan = Util.TsToTimeSpan(selectedUnits, count);
				// Example: at 100 px per day, a unit spanning 7 days is 700 px wide. The smallest
				// count wide enough for the label wins.
				int timeBlockWidth = (int)(Math.Floor(colWidth * unitSpan.TotalDays));

				if (timeBlockWidth >= minTestWidth)
				{
					tier.Units = selectedUnits;
					tier.Count = count;
					tier.Format = format;
					tier.MinWidth = timeBlockWidth; // ' Adjust for new day width
					double visualColWidth = _view.Chart.CalcDayWidth(tier);
					// Shrinks MinWidth until this tier no longer demands a wider day than the
					// lowest tier. If no count up to 50 fits, the tier is left unchanged.
					while (tier.MinWidth > minTestWidth && visualColWidth > colWidth)
					{
						tier.MinWidth = tier.MinWidth - 1;
						visualColWidth = _view.Chart.CalcDayWidth(tier);
					}
					if (visualColWidth <= colWidth)
					{
						return;
					}
				}
			}
		}

		internal void AutoAdjust(TimeSpan duration, TimescaleUnits selectedUnits, bool specificUnits)
		{
			ScaleTier lowestTier = GetLowestVisibleTier();
			if (lowestTier == null)
				return;

			// Zoom-factor notifications are held while all tiers change and released once at the
			// end.
			_view.SuspendZoomFactorChanged();

			AdjustLowestTier(lowestTier, duration, selectedUnits, specificUnits);

			ScaleTier higherTier = GetHigherTier(lowestTier);
			TimescaleUnits lowExtreme = lowestTier.Units;
			while (higherTier != null)
			{
				// Each higher tier gets the unit one level above the tier under it.
				AdjustHigherTier(higherTier, LevelUp(lowExtreme), duration);
				lowExtreme = higherTier.Units;
				higherTier = GetHigherTier(higherTier);
			}

			_view.ResumeZoomFactorChanged();
		}

		/// <summary>
		/// Indexed by the enum's integer value, so TimescaleUnits must be numbered 0, 1, 2, … from
		/// finest to coarsest.
		/// </summary>
		private static TimescaleUnits[] TimescaleLevel = (TimescaleUnits[])Enum.GetValues(typeof(TimescaleUnits));

		/// <summary>
		/// This method increases the level of the specified <see cref="TimescaleUnits"/>.
		/// </summary>
		/// <param name="timescaleUnits">The time unit.</param>
		/// <returns>Next value.</returns>
		internal TimescaleUnits LevelUp(TimescaleUnits timescaleUnits)
		{
			int tsUnits = (int)timescaleUnits;

			if (tsUnits == TimescaleLevel.Length - 1)
				return timescaleUnits;

			return TimescaleLevel[tsUnits + 1];
		}

		/// <summary>
		/// This method decreases the level of the specified <see cref="TimescaleUnits"/>.
		/// </summary>
		/// <param name="timescaleUnits">The time unit.</param>
		/// <returns>Previous value.</returns>
		internal TimescaleUnits LevelDown(TimescaleUnits timescaleUnits)
		{
			int tsUnits = (int)timescaleUnits;

			if (tsUnits == 0)
				return timescaleUnits;

			return TimescaleLevel[tsUnits - 1];
		}

		/// <summary>
		/// Resets the main timescale to the standard layout.
		/// </summary>
		internal void Reset()
		{
			ScaleTier lowestTier = GetLowestVisibleTier();
			if (lowestTier == null)
				return;

			_view.SuspendZoomFactorChanged();

			TierLayer layer = GetTierLayer(lowestTier);

			// The lowest visible tier goes back to single days. Every tier above takes the next
			// coarser unit, count 1, the default format for its layer and that format's label
			// width.
			lowestTier.Units = TimescaleUnits.Days;
			lowestTier.Count = 1;
			lowestTier.Format = Util.GetDefaultFormat(lowestTier.Units, layer, _view.CultureInfo);
			lowestTier.MinWidth = Util.GetUnitWidthFromFormat(lowestTier.Format, _view.Font, _view.CultureInfo);

			ScaleTier lower = lowestTier;
			ScaleTier higher = GetHigherTier(lower);
			while (higher != null)
			{
				layer = GetTierLayer(higher);

				higher.Units = LevelUp(lower.Units);
				higher.Count = 1;
				higher.Format = Util.GetDefaultFormat(higher.Units, layer, _view.CultureInfo);
				higher.MinWidth = Util.GetUnitWidthFromFormat(higher.Format, _view.Font, _view.CultureInfo);

				lower = higher;
				higher = GetHigherTier(higher);
			}

			_view.ResumeZoomFactorChanged();
			_view.IgnoreChartScrollingAdjust();

			_view.Chart.InitHeaderInfo();
		}
	}

	/// <summary>
	/// Represents a zoom range.
	/// </summary>
	[EditorBrowsable(EditorBrowsableState.Never)]
	public struct ZoomLevel
	{
		/// <summary>
		/// Specifies the time units.
		/// </summary>
		/// <value>Function type <see cref="TimescaleUnits"/></value>
		public TimescaleUnits Units;

		/// <summary>
		/// Specifies the unit count.
		/// </summary>
		public int Count;
		
		/// <summary>
		/// Specifies the format string.
		/// </summary>
		public string Format;

		/// <summary>
		/// Initializes a new instance of this class.
		/// </summary>
		/// <param name="unit">A value of type <see cref="TimescaleUnits"/>.</param>
		/// <param name="count">An integer value; default is 0.</param>
		/// <param name="format">A string value.</param>
		public ZoomLevel(TimescaleUnits unit, int count, string format)
		{
			Units = unit;
			Count = count;
			Format = format;
		}
	}
}
